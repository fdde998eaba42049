/*
 * A text-and-value pair, both strings, with no JSON names attached.
 */
namespace NorraLix.Models
{
    public class SelectListItemModel
    {
        public string Text { get; set; }

        public string Value { get; set; }
    }
}
