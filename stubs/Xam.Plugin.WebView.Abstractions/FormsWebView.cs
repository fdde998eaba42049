// Stand-in for the Xam.Plugin.WebView package (assembly Xam.Plugin.WebView.Abstractions), written from the app's
// callers in src/: a view that holds the address it shows and the kind of content it is.
using Xamarin.Forms;

namespace Xam.Plugin.WebView.Abstractions
{
    public class FormsWebView : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(FormsWebView));

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public WebViewContentType ContentType { get; set; }
    }

    public enum WebViewContentType
    {
        Internet
    }
}

namespace Xam.Plugin.WebView.Abstractions.Delegates
{
    /// <summary>Gives the namespace HomePage imports a type; nothing uses it.</summary>
    public static class ImportMarker
    {
    }
}
