// Stand-in for the Sharpnado.Shadows package (namespace Sharpnado.Shades), written from the app's callers in src/:
// a ContentView that holds its Shades (also set as an attached value on other views) and CornerRadius.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sharpnado.Shades
{
    public class Shadows : ContentView
    {
        public static readonly BindableProperty ShadesProperty =
            BindableProperty.Create(nameof(Shades), typeof(IEnumerable<Shade>), typeof(Shadows));

        public IEnumerable<Shade> Shades
        {
            get => (IEnumerable<Shade>)GetValue(ShadesProperty);
            set => SetValue(ShadesProperty, value);
        }

        public int CornerRadius { get; set; }
    }

    public class Shade
    {
        public Point Offset { get; set; }
        public double Opacity { get; set; }
        public Color Color { get; set; }
        public double BlurRadius { get; set; }
    }

    // Used in XAML as sh:SingleShade; gives one Shade as the Shades collection.
    public class SingleShadeExtension : IMarkupExtension<ReadOnlyCollection<Shade>>
    {
        public Point Offset { get; set; }
        public double Opacity { get; set; }
        public Color Color { get; set; }
        public double BlurRadius { get; set; }

        public ReadOnlyCollection<Shade> ProvideValue(IServiceProvider serviceProvider) =>
            new ReadOnlyCollection<Shade>(new[] { new Shade { Offset = Offset, Opacity = Opacity, Color = Color, BlurRadius = BlurRadius } });

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
