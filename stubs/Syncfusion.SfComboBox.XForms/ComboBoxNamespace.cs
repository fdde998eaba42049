// Stand-in for the Syncfusion.SfComboBox.XForms assembly, written from the app's callers in src/:
// Views/Vendor/VendorDetailPage.CarouselTemplate.cs imports the namespace Syncfusion.SfComboBox.XForms and names no type from it.
namespace Syncfusion.SfComboBox.XForms
{
    /// <summary>Gives the imported namespace a type; nothing uses it.</summary>
    public static class ComboBoxNamespace
    {
    }
}
