using System;
using NorraLix.ViewModels;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.BO.ServiceProposal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceProposalList : ContentPage
    {
        ServiceProposalWithCategoryWorkFlow _myBO = new ServiceProposalWithCategoryWorkFlow();
        public ServiceProposalList()
        {
            InitializeComponent();

            // The factory runs once for each card the list creates, so every control below is new
            // per item. Each card's labels get their values from the item bound to that card.
            DataTemplate loadTemplate = new DataTemplate(() =>
             {

                 #region shadow
                 Sharpnado.Shades.SingleShadeExtension grdShadow = new Sharpnado.Shades.SingleShadeExtension()
                 {
                     Offset = (Point)new PointTypeConverter().ConvertFromInvariantString("0,1"),
                     Opacity = 0.9,
                     Color = new Color(0.8705882430076599, 0.8705882430076599, 0.8705882430076599, 1),
                     BlurRadius = 50,
                 };
                 Sharpnado.Shades.Shadows shadows = new Sharpnado.Shades.Shadows
                 {
                     Shades = grdShadow.ProvideValue(null),
                     HorizontalOptions = LayoutOptions.FillAndExpand,
                     VerticalOptions = LayoutOptions.End
                 };
                 #endregion

                 //tarih
                 Label lblDateDaily = new Label()
                 {
                     TextColor = new Color(0.2705882489681244, 0.3529411852359772, 0.4901960790157318, 1),
                     VerticalOptions = LayoutOptions.CenterAndExpand,
                     HorizontalOptions = LayoutOptions.Start,
                     FontSize = 12,
                 };
                 // This is a dynamic resource, so the font follows whatever "Roboto-Bold" resolves
                 // to in the resource chain at runtime. If the key is missing, the label keeps its
                 // default font.
                 lblDateDaily.SetDynamicResource(Label.FontFamilyProperty, "Roboto-Bold");
                 // Only the day of CreatedDate is shown here. Month and year come from the two
                 // labels that follow.
                 lblDateDaily.SetBinding(Label.TextProperty, new Binding() { StringFormat = "{0:dd}", Path = "CreatedDate" });
                 //ay
                 Label lblDateMounthly = new Label()
                 {
                     TextColor = new Color(0.2705882489681244, 0.3529411852359772, 0.4901960790157318, 1),
                     VerticalOptions = LayoutOptions.CenterAndExpand,
                     HorizontalOptions = LayoutOptions.Start,
                     FontSize = 12,
                 };
                 lblDateMounthly.SetDynamicResource(Label.FontFamilyProperty, "Roboto-Bold");
                 // "MMMM" gives the full month name in the current culture, so a date of 5 March
                 // 2021 shows as "05", the month name and "2021" side by side.
                 lblDateMounthly.SetBinding(Label.TextProperty, new Binding() { StringFormat = "{0:MMMM}", Path = "CreatedDate" });
                 //yıl
                 Label lblDateYearly = new Label()
                 {
                     TextColor = new Color(0.2705882489681244, 0.3529411852359772, 0.4901960790157318, 1),
                     VerticalOptions = LayoutOptions.CenterAndExpand,
                     HorizontalOptions = LayoutOptions.Start,
                     FontSize = 12,
                 };
                 lblDateYearly.SetDynamicResource(Label.FontFamilyProperty, "Roboto-Bold");
                 lblDateYearly.SetBinding(Label.TextProperty, new Binding() { StringFormat = "{0:yyyy}", Path = "CreatedDate" });
                 // The three date parts sit in one horizontal row with 2 units of spacing, so they
                 // read as a single date.
                 StackLayout stkDate = new StackLayout() { Orientation = StackOrientation.Horizontal, Spacing = 2, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(0, 0), Children = { lblDateDaily, lblDateMounthly, lblDateYearly } };

                 Label lblCounterpartyFirmName = new Label()
                 {
                     HorizontalTextAlignment = TextAlignment.Start,
                     HorizontalOptions = LayoutOptions.StartAndExpand,
                     Style = (Style)this.Resources["LabelStyle"],
                     TextColor = new Color(0.2235294133424759, 0.29411765933036804, 0.4156862795352936, 1)
                 };
                 lblCounterpartyFirmName.SetDynamicResource(Label.FontFamilyProperty, "Roboto-Bold");
                 // This path goes through Vendor. If an item's Vendor is null, the binding yields
                 // no value and the label stays empty rather than throwing.
                 lblCounterpartyFirmName.SetBinding(Label.TextProperty, new Binding() { Path = "Vendor.Name" });

                 Label lblVendorFirm = new Label()
                 {
                     HorizontalTextAlignment = TextAlignment.Start,
                     HorizontalOptions = LayoutOptions.StartAndExpand,
                     Style = (Style)this.Resources["LabelStyle"],
                     TextColor = new Color(0.2235294133424759, 0.29411765933036804, 0.4156862795352936, 1)
                 };
                 lblVendorFirm.SetDynamicResource(Label.FontFamilyProperty, "Roboto-Bold");
                 // This path goes through ServiceRequest, with the same empty result when
                 // ServiceRequest is null.
                 lblVendorFirm.SetBinding(Label.TextProperty, new Binding() { Path = "ServiceRequest.SubCategoryName" });

                 Label lblServiceProposalNrText = new Label()
                 {
                     HorizontalTextAlignment = TextAlignment.Start,
                     HorizontalOptions = LayoutOptions.Start,
                     TextColor = new Color(0.2235294133424759, 0.29411765933036804, 0.4156862795352936, 1),
                     Style = (Style)this.Resources["LabelStyle"],
                     Text = "Teklif Numarası:"
                 };
                 Grid.SetColumn(lblServiceProposalNrText, 1);
                 Label lblServiceProposalNr = new Label()
                 {
                     HorizontalTextAlignment = TextAlignment.Start,
                     HorizontalOptions = LayoutOptions.StartAndExpand,
                     Style = (Style)this.Resources["LabelStyle"],
                     TextColor = new Color(0.2235294133424759, 0.29411765933036804, 0.4156862795352936, 1)
                 };
                 Grid.SetColumn(lblServiceProposalNr, 1);
                 lblServiceProposalNr.SetDynamicResource(Label.FontFamilyProperty, "Roboto-Bold");
                 lblServiceProposalNr.SetBinding(Label.TextProperty, new Binding() { Path = "ServicePropsaolNo" });
                 StackLayout stkServiceProposal = new StackLayout()
                 {
                     Orientation = StackOrientation.Horizontal,
                     Spacing = 5,
                     Children = { lblServiceProposalNrText, lblServiceProposalNr }
                 };

                 Label lblMinAmountText = new Label()
                 {
                     HorizontalTextAlignment = TextAlignment.Start,
                     HorizontalOptions = LayoutOptions.Start,
                     TextColor = new Color(0.2235294133424759, 0.29411765933036804, 0.4156862795352936, 1),
                     Style = (Style)this.Resources["LabelStyle"],
                     Text = "Min:"
                 };
                 Grid.SetColumn(lblMinAmountText, 1);
                 Label lblMinAmount = new Label()
                 {
                     HorizontalTextAlignment = TextAlignment.Start,
                     HorizontalOptions = LayoutOptions.StartAndExpand,
                     Style = (Style)this.Resources["LabelStyle"],
                     TextColor = new Color(0.2235294133424759, 0.29411765933036804, 0.4156862795352936, 1)
                 };
                 Grid.SetColumn(lblMinAmount, 1);
                 lblMinAmount.SetDynamicResource(Label.FontFamilyProperty, "Roboto-Bold");
                 // The raw amount is shown with the lira sign after it and no number format. A
                 // value of 1500.5 shows as "1500.5 ₺", not rounded.
                 lblMinAmount.SetBinding(Label.TextProperty, new Binding() { StringFormat = "{0} ₺", Path = "MinAmount" });
                 StackLayout stkMinAmount = new StackLayout()
                 {
                     Orientation = StackOrientation.Horizontal,
                     Spacing = 5,
                     Children = { lblMinAmountText, lblMinAmount }
                 };
                 Label lblMaxAmountText = new Label()
                 {
                     HorizontalTextAlignment = TextAlignment.Start,
                     HorizontalOptions = LayoutOptions.Start,
                     TextColor = new Color(0.2235294133424759, 0.29411765933036804, 0.4156862795352936, 1),
                     Style = (Style)this.Resources["LabelStyle"],
                     Text = "Max:"
                 };
                 Grid.SetColumn(lblMaxAmountText, 1);
                 Label lblMaxAmount = new Label()
                 {
                     HorizontalTextAlignment = TextAlignment.Start,
                     HorizontalOptions = LayoutOptions.StartAndExpand,
                     Style = (Style)this.Resources["LabelStyle"],
                     TextColor = new Color(0.2235294133424759, 0.29411765933036804, 0.4156862795352936, 1)
                 };
                 Grid.SetColumn(lblMaxAmount, 1);
                 lblMaxAmount.SetDynamicResource(Label.FontFamilyProperty, "Roboto-Bold");
                 // The same format is used as for MinAmount, so both ends of the range look alike.
                 lblMaxAmount.SetBinding(Label.TextProperty, new Binding() { StringFormat = "{0} ₺", Path = "MaxAmount" });
                 StackLayout stkMaxAmount = new StackLayout()
                 {
                     Orientation = StackOrientation.Horizontal,
                     Spacing = 5,
                     Children = { lblMaxAmountText, lblMaxAmount }
                 };
                 // Min and Max are nested in one horizontal row so the range reads on a single
                 // line under the proposal number.
                 StackLayout stkAmountRange = new StackLayout()
                 {
                     Orientation = StackOrientation.Horizontal,
                     Spacing = 5,
                     Children = {stkMinAmount,stkMaxAmount }
                 };

                 Label lblArrow = new Label()
                 {
                     HorizontalOptions = LayoutOptions.End,
                     Text = "\uF054",
                     Margin = new Thickness(0, 0, 15, 0),
                     IsVisible = true,
                     VerticalOptions = LayoutOptions.CenterAndExpand,
                     FontSize = 20,
                     TextColor = new Color(0.2705882489681244, 0.3529411852359772, 0.4901960790157318, 1),
                     FontAttributes = FontAttributes.None,
                 };
                 // The arrow glyph only renders correctly with the "FontAwesomeSolid" resource.
                 // With another font it shows as a placeholder character.
                 lblArrow.SetDynamicResource(Label.FontFamilyProperty, "FontAwesomeSolid");

                 // The star column gives the text block all the width the arrow does not take. The
                 // Auto column is sized to the arrow label alone.
                 Grid grdList = new Grid()
                 {
                     RowSpacing = 0,
                     ColumnSpacing = 0,
                     ColumnDefinitions = { new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") }, new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") } },
                     Children = {
                        { new StackLayout()
                          {
                              Orientation = StackOrientation.Vertical, Spacing = 5,
                              HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand,
                              Padding = new Thickness(10, 10),
                              Children = {
                                                stkDate,
                                                lblCounterpartyFirmName,
                                                lblVendorFirm,
                                                stkServiceProposal,
                                                stkAmountRange

                            }}, 0, 0 },
                        { lblArrow, 1, 0 }
                    }
                 };
                 // The border clips the card to 5-unit rounded corners on a white background. Its
                 // own shadow is turned off because the outer Shadows view supplies the shadow.
                 SfBorder bdr = new SfBorder()
                 {
                     CornerRadius = new Thickness(5),
                     HasShadow = false,
                     BorderWidth = 0,
                     Padding = new Thickness(0),
                     BackgroundColor = new Color(1, 1, 1, 1),
                     Content = grdList
                 };
                 // The top and bottom margins separate consecutive cards inside the list, so
                 // changing them changes the gap between items.
                 Grid grd = new Grid()
                 {
                     RowSpacing = 0,
                     VerticalOptions = LayoutOptions.FillAndExpand,

                     Margin = new Thickness(0, 5, 0, 10),
                     Children = { bdr }
                 };
                 shadows.Content = grd;

                 // The shadow wrapper is the card's root view, so the shadow is drawn around the
                 // whole rounded card, including its outer margin grid.
                 return shadows;
             });
            // The page binds to the workflow object created with the page, so the list's items and
            // the refresh state come from the same instance for the page's whole lifetime.
            this.BindingContext = _myBO;

            try
            {
                // The template is applied only when the XAML-generated list exists. Any exception
                // while assigning it is logged and not rethrown, so the page still opens, just
                // without the custom cards.
                if (myList != null)
                    myList.ItemTemplate = loadTemplate;

            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }

            // Handlers are attached on every Appearing and removed on every Disappearing, so each
            // visible period has exactly one subscription. Attaching them once in the constructor
            // while still removing them here would leave the page without tap and refresh handling
            // after the first time it is hidden and shown again.
            this.Appearing += (s, a) =>
            {
                try
                {
                    myList.ItemTapped += OnListItemSendProposalButtonClicked;
                    myPullToRefresh.Refreshing += OnServiceProposalPullToRefresh;

                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            };
            // This mirrors the Appearing handler. Every += there needs a matching -= here, or a
            // page shown twice would run the tap and refresh handlers twice.
            this.Disappearing += (s, a) =>
            {
                myList.ItemTapped -= OnListItemSendProposalButtonClicked;
                myPullToRefresh.Refreshing -= OnServiceProposalPullToRefresh;
            };

        }
    }
}
