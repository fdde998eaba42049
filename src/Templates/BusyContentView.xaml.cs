/*
 * Content view holding a bindable boolean IsBusy, stored through the bindable property system
 * rather than in a field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusyContentView : ContentView
    {
        /// <summary>
        /// Defaults to false, and two-way mode pushes values set on the view back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty =
          BindableProperty.Create("IsBusy", typeof(bool), typeof(bool), false, BindingMode.TwoWay);

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }
        public BusyContentView()
        {
            InitializeComponent();
        }
    }
}
