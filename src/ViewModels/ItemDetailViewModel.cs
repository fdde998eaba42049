/*
 * Wraps one Item for a detail page, using its Text as the title; a null item leaves both null.
 */
using NorraLix.Models;

namespace NorraLix.ViewModels
{
    public class ItemDetailViewModel : BaseViewModel
    {
        public Item Item { get; set; }
        public ItemDetailViewModel(Item item = null)
        {
            Title = item?.Text;
            Item = item;
        }
    }
}
