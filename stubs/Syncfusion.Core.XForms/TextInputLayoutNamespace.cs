// Stand-in for the Syncfusion.Core.XForms assembly, written from the app's callers in src/:
// the namespace Syncfusion.XForms.TextInputLayout is imported (xmlns and using) but no type of it is used.
namespace Syncfusion.XForms.TextInputLayout
{
    /// <summary>Gives the imported namespace a type; nothing uses it.</summary>
    public static class TextInputLayoutNamespace
    {
    }
}
