/*
 * Header bar view built from compiled XAML, exposing a bindable flag for its back button and
 * pressing back pops the top page off the application's main navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderBar : ContentView
    {
        /// <summary>
        /// Defaults to false with one-way binding, so a page's bound value flows into the bar but
        /// never back.
        /// </summary>
        public static readonly BindableProperty DisplayBackButtonProperty = BindableProperty.Create(propertyName: nameof(DisplayBackButton), returnType: typeof(bool), declaringType: typeof(bool), defaultValue: false, defaultBindingMode: BindingMode.OneWay);

        public bool DisplayBackButton
        {
            get { return (bool)GetValue(DisplayBackButtonProperty); }
            set { SetValue(DisplayBackButtonProperty, value); }
        }

        public HeaderBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Uses Application.Current.MainPage rather than the hosting page's own navigation.
        /// </summary>
        void BackToPreviousPage(object sender, EventArgs e)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }

        void CloseWizard(object sender, EventArgs e)
        {

        }
    }
}
