/*
 * Nests a cart type enum; the value 0 matches neither of its members.
 */
namespace NorraLix.Models.Services.Enums
{
    public class ShoppingCartItemModel
    {
        public enum ShoppingCartType
        {
            ShoppingCart = 1,
            Wishlist = 2
        }
    }
}
