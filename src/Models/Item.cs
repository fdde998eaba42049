/*
 * A plain item with a string Id and Text; MockDataStore matches items by Id.
 */
namespace NorraLix.Models
{
    public class Item
    {
        public string Id { get; set; }

        public string Text { get; set; }
    }
}
