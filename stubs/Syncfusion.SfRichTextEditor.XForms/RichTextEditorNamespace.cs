// Stand-in for the Syncfusion.SfRichTextEditor.XForms assembly, written from the app's callers in src/:
// Views/Product/ProductDetailPage.xaml.cs only imports the namespace Syncfusion.XForms.RichTextEditor and names no type from it.
namespace Syncfusion.XForms.RichTextEditor
{
    /// <summary>Gives the imported namespace a type; nothing uses it.</summary>
    public static class RichTextEditorNamespace
    {
    }
}
