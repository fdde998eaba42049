/*
 * Checks the public catalog: paging and filters on the product list, the filter drawer's category
 * and vendor pickers, and favourites. It also covers the add-product button for each kind of user,
 * the product detail page, and the news list. Data is made through the API with fresh vendors, and
 * product names carry a random Tag. The home list shows every vendor's products, so Count looks
 * only at rows starting with that tag. The list is entered as the app enters it: Go pushes
 * ProductListPage and then sends a MessagingCenter message. Screens are read once with host.Do,
 * with no polling loop.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using NorraLix.Helpers;
using NorraLix.Models.Services;
using NorraLix.Views.Product;
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;
using Xunit;

namespace NorraLix.Tests
{
    public class CatalogTests
    {
        // ---- data made through the API, as a vendor's app would ----

        static (int Id, string Name) Vendor()
        {
            // Makes a fresh vendor member. Its vendor id is looked up by username, and the name is
            // then looked up by that id.
            var member = Backend.Member(vendor: true);
            var id = (int)Backend.Send("GET", "/api/getcustomerbyusername/" + member.User, null)["customers"][0]["vendor_id"];
            return (id, (string)Backend.Send("GET", "/api/vendors/" + id, null)["vendors"][0]["name"]);
        }

        /// <summary>
        /// Every product gets price 100 and old price 120, which the detail test checks. An image
        /// is sent as a src URL; without one, the images array is empty. Returns the new product's
        /// id.
        /// </summary>
        static int Product(string name, int vendorId, int categoryId = 1071, bool published = true, string image = null) =>
            (int)Backend.Send("POST", "/api/products", null, new
            {
                product = new
                {
                    name, full_description = name + " açıklaması", price = 100, old_price = 120, published, vendor_id = vendorId, category_id = categoryId,
                    images = image == null ? new object[0] : new object[] { new { src = image } }
                }
            })["products"][0]["id"];

        /// <summary>
        /// "U" plus the first six hex digits of a new Guid. The result is short enough to type in
        /// tap and swipe commands and unlikely to repeat across tests.
        /// </summary>
        static string Tag() => "U" + Guid.NewGuid().ToString("N").Substring(0, 6);

        // ---- the entries the app has into the product list ----

        /// <summary>The home page's product tile: push the list, then send "all categories" (HomePage.ToProductListPage).</summary>
        static string FromHome(Phone.Host host) => Go(host, () => MessagingCenter.Send(new Category { id = 1063, Name = "Tüm Kategoriler" }, "Category"));

        /// <summary>A vendor's "Ürünler": push the list, then send the vendor (VendorDetailPage.GoProductPage).</summary>
        static string FromVendor(Phone.Host host, VendorModel vendor) => Go(host, () => MessagingCenter.Send(vendor, "Vendor"));

        static string Go(Phone.Host host, Action send)
        {
            // Post queues the work on the main thread and returns. Inside, the message is sent
            // only after PushAsync completes, so the list is already on the stack when it arrives.
            host.Main.Post(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ProductListPage());
                send();
            });
            return host.Do("show");
        }


        /// <summary>
        /// Counts lines that start with "[number] " followed by the tag and "-". Each listed
        /// product of this test adds one, and other tests' rows are ignored.
        /// </summary>
        static int Count(string screen, string tag) => Regex.Matches(screen, @"^\[\d+\] " + tag + "-", RegexOptions.Multiline).Count;

        // ---- jobs ----

        [Fact]
        public void ProductListFromHomeShowsTenPublishedProductsAPageAndMoreOnSwipeUp()
        {
            var tag = Tag();
            var vendor = Vendor();
            // Twelve published products are created in order, 01 to 12, plus one draft.
            for (int i = 1; i <= 12; i++) Product($"{tag}-{i:00}", vendor.Id);
            Product($"{tag}-taslak", vendor.Id, published: false);
            var host = TestApp.Start();

            var screen = FromHome(host);
            // A page holds 10 rows. Newest first, they are 12 down to 03, so 02 is not yet loaded
            // and the draft is never shown.
            Assert.Equal(10, Count(screen, tag));
            Assert.Contains($"{tag}-12", screen);
            Assert.DoesNotContain($"{tag}-02", screen);
            Assert.DoesNotContain($"{tag}-taslak", screen);

            // One swipe loads the second page. It adds 02 and 01 for 12 rows in all.
            screen = host.Do($"swipe {tag}-12 up");
            Assert.Equal(12, Count(screen, tag));
            Assert.Contains($"{tag}-01", screen);
        }

        [Fact]
        public void ProductListFromAVendorShowsOnlyThatVendorsProducts()
        {
            var tag = Tag();
            var mine = Vendor();
            var other = Vendor();
            Product($"{tag}-a", mine.Id);
            Product($"{tag}-b", mine.Id);
            Product($"{tag}-x", other.Id);
            var host = TestApp.Start();

            var screen = FromVendor(host, new VendorModel { Id = mine.Id, Name = mine.Name });

            Assert.Equal(2, Count(screen, tag));
            Assert.DoesNotContain($"{tag}-x", screen);
            // "U+F0B0" opens the filter drawer. It shows the vendor the list was opened with as
            // the selected company.
            Assert.Contains("Firma | " + mine.Name, host.Do("tap U+F0B0"));
        }

        [Fact]
        public void CategoryPickerDrillsDownAndALeafFiltersTheList()
        {
            var tag = Tag();
            var vendor = Vendor();
            // Two products in different categories, so filtering by the leaf shows exactly one of
            // them.
            Product($"{tag}-gomlek", vendor.Id, categoryId: 1082);
            Product($"{tag}-bulgur", vendor.Id, categoryId: 1071);
            var host = TestApp.Start();
            FromHome(host);
            host.Do("tap U+F0B0");

            var screen = host.Do("tap Tüm Kategoriler");
            Assert.Contains("Gıda", screen);
            // Giyim has children (/api/categories/count > 0): another picker opens.
            screen = host.Do("tap Giyim");
            Assert.IsType<FilterCategoryPage>(host.Top());
            Assert.Contains("Tüm Giyim Ürünlerini Göster", screen);
            // Erkek Giyim has none: back on the list, filtered by it.
            screen = host.Do("tap Erkek Giyim");

            Assert.IsType<ProductListPage>(host.Top());
            Assert.Contains($"{tag}-gomlek", screen);
            Assert.DoesNotContain($"{tag}-bulgur", screen);
            // The chosen leaf's name appears on the list as the active filter.
            Assert.Contains("Erkek Giyim", screen);
        }

        [Fact]
        public void VendorPickerFiltersTheListAndAllClearsIt()
        {
            var tag = Tag();
            var mine = Vendor();
            var other = Vendor();
            Product($"{tag}-a", mine.Id);
            Product($"{tag}-x", other.Id);
            var host = TestApp.Start();
            FromHome(host);
            host.Do("tap U+F0B0");

            // The vendor picker is opened from the "Firma | Seçilmedi" row. Choosing a vendor
            // filters the list and renames the row to "Firma | " plus that vendor's name.
            host.Do("tap Firma | Seçilmedi");
            var screen = host.Do("tap " + mine.Name);
            Assert.Contains($"{tag}-a", screen);
            Assert.DoesNotContain($"{tag}-x", screen);
            Assert.Contains("Firma | " + mine.Name, screen);

            host.Do("tap Firma | " + mine.Name);
            // "Tüm Satıcı Ürünlerini Göster" drops the vendor filter. The other vendor's product
            // returns and the row reads "Seçilmedi" again.
            screen = host.Do("tap Tüm Satıcı Ürünlerini Göster");
            Assert.Contains($"{tag}-x", screen);
            Assert.Contains("Firma | Seçilmedi", screen);
        }

        [Fact]
        public void FavoriteProductsShowsTheSavedOnesAndNothingWhenNoneAreSaved()
        {
            var tag = Tag();
            var vendor = Vendor();
            var id = Product($"{tag}-fav", vendor.Id);
            var host = TestApp.Start();
            FromHome(host);
            host.Do("tap U+F0B0");

            var screen = host.Do("tap Favori Ürünlerim");
            // With no favourites for this tag, the page must open without the host reporting a
            // crash and must list none of this test's products.
            Assert.DoesNotContain("[crash]", screen);
            Assert.Equal(0, Count(screen, tag));

            // Adds the favourite directly through the helper and reopens the list to see it. No UI
            // path is used to add it.
            FavoriteProductHelper.AddFavorite(new ProductModel { id = id, name = $"{tag}-fav" });
            screen = host.Do("tap Favori Ürünlerim");
            Assert.Equal(1, Count(screen, tag));
        }

        [Fact]
        public void AddProductSendsAGuestToLoginAMemberToCompanyInformationAndAVendorToCreateProduct()
        {
            // Three fresh sessions in one test: a guest (no credentials), a member without a
            // company, and a vendor member. "U+F055" sends them to LoginPage,
            // CompanyInformationPage and CreateProductPage respectively.
            var host = TestApp.Start();
            FromHome(host);
            host.Do("tap U+F055");
            Assert.IsType<NorraLix.Views.Forms.LoginPage>(host.Top());

            var member = Backend.Member();
            host = TestApp.Start(member.User, member.Password);
            FromHome(host);
            host.Do("tap U+F055");
            Assert.IsType<NorraLix.Views.Account.CompanyInformationPage>(host.Top());

            var vendor = Backend.Member(vendor: true);
            host = TestApp.Start(vendor.User, vendor.Password);
            FromHome(host);
            host.Do("tap U+F055");
            Assert.IsType<NorraLix.Views.BO.Products.CreateProductPage>(host.Top());
        }

        [Fact]
        public void ProductDetailShowsTheProductLinksItsVendorAndAddsItToFavourites()
        {
            var tag = Tag();
            var vendor = Vendor();
            var id = Product($"{tag}-detay", vendor.Id, image: Backend.Url + "/img/1");
            var host = TestApp.Start();
            FromHome(host);

            var screen = host.Do($"tap {tag}-detay");
            var page = Assert.IsType<ProductDetailPage>(host.Top());
            Assert.Contains("100 ₺", screen);
            Assert.Contains("120 ₺", screen);
            Assert.Contains($"{tag}-detay açıklaması", screen);
            // The old price is found as the one label whose text is "120 ₺" and must be drawn
            // struck through.
            var oldPrice = page.Descendants().OfType<Label>().Single(l => l.Text == "120 ₺");
            Assert.Equal(TextDecorations.Strikethrough, oldPrice.TextDecorations);
            // Only the visible CarouselView is checked. Its items must be exactly the one image
            // whose src was sent when the product was created.
            Assert.Equal(Backend.Url + "/img/1", page.Descendants().OfType<CarouselView>().Single(c => c.IsVisible).ItemsSource
                .Cast<NorraLix.Models.Services.Response.ImageModel>().Single().Src);

            // Tapping "Favorilere Ekle" stores the product through FavoriteProductHelper, which is
            // checked directly.
            Assert.Contains("Ürün favorilere eklendi", host.Do("tap Favorilere Ekle"));
            Assert.True(FavoriteProductHelper.IsHasProduct(id));
            host.Do("tap Tamam");

            host.Do("tap Firma Bilgileri");
            Assert.IsType<NorraLix.Views.Vendor.VendorDetailPage>(host.Top());
        }

        [Fact]
        public void NewsListShowsTheNewsStopsRefreshingAfterAPullAndOpensAnItem()
        {
            var host = TestApp.Start();
            host.Main.Post(() => Application.Current.MainPage.Navigation.PushAsync(new NorraLix.Views.News.NewsListPage()));
            var screen = host.Do("show");
            Assert.Contains("Uygulamamız yenilendi | 01 Mart 2024", screen);

            host.Do("swipe Uygulamamız down");
            bool refreshing = true;
            // The flag starts true and is read on the main thread. The assert can pass only if
            // that read ran and found refreshing stopped after the pull.
            host.Main.Invoke(() => refreshing = host.Top().FindByName<SfPullToRefresh>("pullToRefresh").IsRefreshing);
            Assert.False(refreshing);

            screen = host.Do("tap İş ilanları yayında");
            Assert.IsType<NorraLix.Views.News.NewsDetailPage>(host.Top());
            Assert.Contains("Firmalar artık iş ilanı verebilir", screen);
            // A downward swipe on the detail page returns to the news list.
            host.Do("swipe down");
            Assert.IsType<NorraLix.Views.News.NewsListPage>(host.Top());
        }

        // ---- rules the jobs rest on ----

        [Fact]
        public void AFilterChangeStartsPagingAgainFromTheFirstPage()
        {
            var tag = Tag();
            var vendor = Vendor();
            for (int i = 1; i <= 12; i++) Product($"{tag}-{i:00}", vendor.Id, categoryId: 1072);
            var host = TestApp.Start();
            FromHome(host);
            // The list is paged to its second page before the filter changes.
            host.Do($"swipe {tag}-12 up");

            // The category message changes the filter while the list already holds 12 rows. The
            // list then shows only the first page of 10.
            host.Main.Post(() => MessagingCenter.Send(new Category { id = 1072, Name = "Süt Ürünleri" }, "Category"));
            Assert.Equal(10, Count(host.Do("show"), tag));
            var screen = host.Do($"swipe {tag}-12 up");

            // One swipe again reaches all 12, so the new filter's paging started from the first
            // page.
            Assert.Equal(12, Count(screen, tag));
        }

        [Fact]
        public void TheFavouriteButtonRemovesAProductThatIsAlreadyAFavourite()
        {
            var tag = Tag();
            var vendor = Vendor();
            var id = Product($"{tag}-fav", vendor.Id);
            var host = TestApp.Start();
            // The product is made a favourite before its detail page is opened. The same
            // "Favorilere Ekle" button then removes it instead of adding it.
            FavoriteProductHelper.AddFavorite(new ProductModel { id = id, name = $"{tag}-fav" });
            host.Main.Post(() => Application.Current.MainPage.Navigation.PushAsync(new ProductDetailPage(id)));
            host.Do("show");

            Assert.Contains("Ürün favorilerden çıkartıldı", host.Do("tap Favorilere Ekle"));
            Assert.False(FavoriteProductHelper.IsHasProduct(id));
        }
    }
}
