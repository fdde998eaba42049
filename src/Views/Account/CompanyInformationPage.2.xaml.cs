using Syncfusion.XForms.Buttons;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Account
{
    public partial class CompanyInformationPage : ContentPage
    {
        /// <summary>
        /// Loads the page's markup at runtime and then fills the skip button field; the field is
        /// only set after loading, so reading it before this method runs gives null.
        /// </summary>
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(CompanyInformationPage));
            btnSkip = this.FindByName<SfButton>("btnSkip");
        }

        /// <summary>
        /// Returns a new view tree on each call, so every list row gets its own label.
        /// </summary>
        private static object LoadLargeNameItemTemplate()
        {
            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromRgb(45, 123, 173),
                FontSize = 15d
            };
            // Binds to a "Name" property on each item's binding context; an item without one
            // leaves the label empty instead of throwing.
            label.SetBinding(Label.TextProperty, "Name");

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(5d),
                Children = { label }
            };
        }

        /// <summary>
        /// Same layout as the large variant but leaves the label at its default font size.
        /// </summary>
        private static object LoadNameItemTemplate()
        {
            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromRgb(45, 123, 173)
            };
            label.SetBinding(Label.TextProperty, "Name");

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(5d),
                Children = { label }
            };
        }
    }
}
