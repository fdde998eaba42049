using Xamarin.Forms;

namespace NorraLix.Views.ServiceRequest
{
	public partial class ServiceRequestPage : ContentPage
	{
		private DataTemplate NameItemTemplate
		{
			get { return new DataTemplate(LoadNameItemTemplate); }
		}

		private DataTemplate KeyItemTemplate
		{
			get { return new DataTemplate(LoadKeyItemTemplate); }
		}

		private object LoadNameItemTemplate()
		{
			StackLayout layout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Padding = new Thickness(5d)
			};
			Label label = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				FontFamily = LookupFontFamily("Roboto-Light"),
				FontSize = 13d
			};
			label.SetBinding(Label.TextProperty, new Binding("Name"));
			layout.Children.Add(label);
			return layout;
		}

		private object LoadKeyItemTemplate()
		{
			StackLayout layout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Padding = new Thickness(5d)
			};
			Label label = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				FontFamily = LookupFontFamily("Roboto-Light"),
				FontSize = 13d
			};
			label.SetBinding(Label.TextProperty, new Binding("Key"));
			layout.Children.Add(label);
			return layout;
		}

		private string LookupFontFamily(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as string;
			if (Application.Current != null && Application.Current.Resources != null
				&& Application.Current.Resources.TryGetValue(key, out value))
				return value as string;
			return null;
		}
	}
}
