/*
 * The total-price method returns 0 every time and reads no cart data.
 */
namespace NorraLix.Helpers
{
    public class ShoppingCartHelper
    {
        #region Public Methods

        public static double CalculateShoppingCartTotalPrice()
        {
            double shoppingCartPrice = 0;

            return shoppingCartPrice;
        }

        #endregion Public Methods
    }
}
