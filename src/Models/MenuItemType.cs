/*
 * Menu item kinds; by default numbering, Browse is 0 and About is 1.
 */
namespace NorraLix.Models
{
    public enum MenuItemType
    {
        Browse,
        About
    }
}
