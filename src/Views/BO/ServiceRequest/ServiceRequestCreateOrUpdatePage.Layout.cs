/*
 * Builds the page's view tree in code: a header, a scrolling form bound to a new view model, image
 * lists and an add-photo tap target, then remove and save buttons wired to handlers elsewhere in
 * the class.
 */
using NorraLix.Converters;
using NorraLix.Templates;
using NorraLix.ViewModels.BO.ServiceRequest;
using Sharpnado.Shades;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.BO.ServiceRequest
{
    public partial class ServiceRequestCreateOrUpdatePage : ContentPage
    {
        private Label chooseCategory;
        private Editor txtDescription;
        private SfListView lstImages;

        private void InitializeComponent()
        {
            var accentColor = Color.FromHex("#455A7D");
            var textColor = Color.FromHex("#575757");

            Resources = new ResourceDictionary
            {
                { "boolValueReverseConverter", new BoolValueReverseConverter() }
            };
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.FromHex("#F0F2F5");
            BindingContext = new ServiceRequestCreateOrUpdatePageViewModel();

            var headerBar = new HeaderBar();
            headerBar.SetValue(HeaderBar.DisplayBackButtonProperty, true);

            var categoryLabel = new Label
            {
                Style = FromResources<Style>("LabelStyle"),
                FontFamily = FromResources<string>("Roboto-Bold"),
                TextColor = accentColor
            };
            categoryLabel.SetBinding(Label.TextProperty, "ServiceRequestModel.CategoryName");

            var categorySeparator = new Label
            {
                Style = FromResources<Style>("LabelStyle"),
                FontFamily = FromResources<string>("Roboto-Bold"),
                TextColor = accentColor,
                Text = ">"
            };

            var subCategoryLabel = new Label
            {
                Style = FromResources<Style>("LabelStyle"),
                FontFamily = FromResources<string>("Roboto-Bold"),
                TextColor = accentColor
            };
            subCategoryLabel.SetBinding(Label.TextProperty, "ServiceRequestModel.SubCategoryName");

            var categoryPath = new StackLayout
            {
                IsVisible = false,
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Spacing = 10,
                Children = { categoryLabel, categorySeparator, subCategoryLabel }
            };

            var titleLabel = new Label
            {
                Text = "İLAN EKLE",
                Margin = new Thickness(5, 0, 0, 0),
                Style = FromResources<Style>("LabelStyle"),
                FontFamily = FromResources<string>("Roboto-Bold"),
                FontSize = 30,
                TextColor = Color.FromHex("#B89788")
            };

            var categoryCaption = new Label
            {
                Text = "İlan Kategorisi",
                Margin = new Thickness(5, 10, 0, 5),
                FontFamily = FromResources<string>("Roboto-Bold"),
                Style = FromResources<Style>("LabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = textColor
            };

            var captionSeparator = new Label
            {
                Style = FromResources<Style>("LabelStyle"),
                FontFamily = FromResources<string>("Roboto-Bold"),
                Margin = new Thickness(0, 10, 0, 0),
                TextColor = accentColor,
                Text = ">"
            };

            var selectedCategoryLabel = new Label
            {
                FontFamily = FromResources<string>("Roboto-Medium"),
                Margin = new Thickness(0, 10, 0, 0)
            };
            selectedCategoryLabel.SetBinding(Label.TextProperty, new Binding("SelectedCategory.Name") { FallbackValue = "Seçilmedi" });

            chooseCategory = new Label
            {
                Text = "Seç",
                BackgroundColor = accentColor,
                TextColor = Color.White,
                FontFamily = FromResources<string>("Roboto-Medium")
            };
            var categoryTap = new TapGestureRecognizer();
            categoryTap.Tapped += CategorySelect;
            chooseCategory.GestureRecognizers.Add(categoryTap);

            var chooseCategoryBorder = new SfBorder
            {
                Padding = new Thickness(10, 2),
                CornerRadius = new Thickness(20),
                HasShadow = false,
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = accentColor,
                Content = chooseCategory
            };

            var categoryRow = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 15),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                Children = { categoryCaption, captionSeparator, selectedCategoryLabel, chooseCategoryBorder }
            };

            var publishedLabel = new Label
            {
                Text = "İlan yayınlansın mı?",
                FontFamily = FromResources<string>("Roboto-Bold"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = FromResources<Style>("LabelStyle"),
                TextColor = textColor
            };

            var publishedCheckBox = new CheckBox
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = textColor
            };
            publishedCheckBox.SetBinding(CheckBox.IsCheckedProperty, "ServiceRequestModel.Published");

            var publishedRow = new StackLayout
            {
                Margin = new Thickness(5, 10, 0, 15),
                Orientation = StackOrientation.Horizontal,
                Children = { publishedLabel, publishedCheckBox }
            };

            var descriptionCaption = new Label
            {
                Text = "Açıklama",
                Margin = new Thickness(5, 10, 0, 5),
                FontFamily = FromResources<string>("Roboto-Bold"),
                Style = FromResources<Style>("LabelStyle"),
                TextColor = textColor
            };

            txtDescription = new Editor
            {
                HeightRequest = 200,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(5, 0),
                TextColor = accentColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 13,
                AutoSize = EditorAutoSizeOption.TextChanges,
                FontFamily = FromResources<string>("Roboto-Light"),
                PlaceholderColor = accentColor,
                Placeholder = "Lütfen detaylı bir açıklama yazınız...",
                Keyboard = Keyboard.Chat,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            txtDescription.SetBinding(Editor.TextProperty, "ServiceRequestModel.Comment");

            var descriptionFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(5, 0),
                CornerRadius = 5,
                Content = txtDescription
            };

            var formStack = new StackLayout
            {
                Children = { categoryPath, titleLabel, categoryRow, publishedRow, descriptionCaption, descriptionFrame }
            };

            var formGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = { formStack }
            };

            lstImages = new SfListView
            {
                HeightRequest = 130,
                VerticalOptions = LayoutOptions.Start,
                AutoFitMode = AutoFitMode.Height,
                SelectionBackgroundColor = Color.Transparent,
                ItemTemplate = new DataTemplate(CreateUploadedPictureItem),
                LayoutManager = new GridLayout { SpanCount = 5 }
            };
            Grid.SetRow(lstImages, 3);
            lstImages.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(10, 0));
            lstImages.SetBinding(SfListView.ItemsSourceProperty, "ServiceRequestModel.Images");

            var imagesStack = new StackLayout
            {
                Children = { lstImages }
            };

            var resourcesList = new SfListView
            {
                HeightRequest = 120,
                VerticalOptions = LayoutOptions.Start,
                AutoFitMode = AutoFitMode.Height,
                SelectionBackgroundColor = Color.Transparent,
                ItemTemplate = CreateNotUploadedPictureTemplate(),
                LayoutManager = new GridLayout { SpanCount = 5 }
            };
            Grid.SetRow(resourcesList, 3);
            resourcesList.SetBinding(SfListView.ItemsSourceProperty, new Binding("Resources", BindingMode.TwoWay));

            var resourcesStack = new StackLayout
            {
                Children = { resourcesList }
            };

            var addPhotoIcon = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = "\uF067",
                IsVisible = true,
                FontSize = 30,
                FontFamily = FromResources<string>("FontAwesomeSolid"),
                TextColor = accentColor,
                FontAttributes = FontAttributes.None,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(addPhotoIcon, 3);

            var addPhotoLabel = new Label
            {
                Text = "Fotoğraf Ekle",
                TextColor = textColor,
                Style = FromResources<Style>("LabelStyle")
            };

            var addPhotoBorder = new SfBorder
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                CornerRadius = new Thickness(10),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BorderWidth = 0,
                Content = new StackLayout
                {
                    Spacing = 10,
                    Children = { addPhotoIcon, addPhotoLabel }
                }
            };
            Grid.SetRow(addPhotoBorder, 4);
            var addPhotoTap = new TapGestureRecognizer();
            addPhotoTap.Tapped += OptionMedia;
            addPhotoBorder.GestureRecognizers.Add(addPhotoTap);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#F2F2F2"),
                Content = new StackLayout
                {
                    Padding = new Thickness(15),
                    Children = { formGrid, imagesStack, resourcesStack, addPhotoBorder }
                }
            };

            var removeButton = new SfButton
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 20, 0, 10),
                Padding = new Thickness(10),
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#DC3545"),
                Text = "İlanı Kaldır"
            };
            removeButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNewServiceRequest", converter: (IValueConverter)Resources["boolValueReverseConverter"]));
            removeButton.Clicked += RemoveServiceRequest;

            var saveButton = new SfButton
            {
                Text = "Kaydet",
                TextColor = Color.White,
                Padding = new Thickness(0, 20),
                Style = FromResources<Style>("BtnSuccess")
            };
            saveButton.Clicked += SaveRequest;

            var saveShadow = new Shadows
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Shades = new[]
                {
                    new Shade
                    {
                        Offset = new Point(0, 1),
                        Opacity = 0.9,
                        Color = textColor,
                        BlurRadius = 50
                    }
                },
                Margin = Device.RuntimePlatform == Device.iOS
                    ? new Thickness(30, 0, 30, 30)
                    : Device.RuntimePlatform == Device.Android
                        ? new Thickness(30, 0, 30, 20)
                        : default(Thickness),
                Content = saveButton
            };

            Content = new StackLayout
            {
                Children = { headerBar, scrollView, removeButton, saveShadow }
            };
        }

        private static T FromResources<T>(string key)
        {
            var value = Application.Current.Resources[key];
            // Platform-specific resources are converted implicitly to the value for the running
            // platform; anything else is cast directly.
            if (value is OnPlatform<T> platformValue)
                return platformValue;
            return (T)value;
        }
    }
}
