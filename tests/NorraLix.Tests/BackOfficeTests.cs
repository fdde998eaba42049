/*
 * Exercises the back-office pages: the product list and form, the service request form and list,
 * the proposal lists, and campaign pictures. A phone host is driven by text commands, and the
 * checks read both the printed screen and the backend's REST records. xUnit builds a new instance
 * for each fact, so each test gets its own vendor member, logged in by the constructor. Data is
 * seeded with Backend.Send and read back through Products and Requests, which filter by that
 * vendor's id. Pages are pushed on the main thread by Open and then driven by Do, which polls the
 * screen until the expected text shows.
 */
using System;
using System.IO;
using System.Linq;
using NorraLix.Views.BO.Products;
using NorraLix.Views.BO.ServiceProposal;
using NorraLix.Views.BO.ServiceRequest;
using NorraLix.Views.BO.VendorSlider;
using Xamarin.Forms;
using Xunit;

namespace NorraLix.Tests
{
    // A member whose company is saved, in the back office pages (opened as MyAccountPage and SelectActionPage open them).
    public class BackOfficeTests
    {
        /// <summary>
        /// Created with vendor: true for every test instance. Because of this, Products().Single()
        /// and Assert.Empty(Products()) see only the rows this test made.
        /// </summary>
        readonly (string User, string Password, int CustomerId) member = Backend.Member(vendor: true);
        readonly Phone.Host host;
        readonly int vendorId;

        /// <summary>
        /// Logs the member in before anything else runs.
        /// </summary>
        public BackOfficeTests()
        {
            host = TestApp.Start(member.User, member.Password);
            // Read only after TestApp.Start has returned, so it comes from the app's current
            // customer for this member. Every seeding call and API query below uses it.
            vendorId = App.CurrentCustomer.vendor_id;
        }

        // The phone settles on a quiet main thread; an answer still on its way (loaded machine) is waited for by its text.
        string Do(string command, string expect = null) => Do(command, s => expect == null || s.Contains(expect));

        /// <summary>
        /// Sends the command once, then reprints with "show" until done accepts the screen. "show"
        /// does not repeat the command. The wait is at most 40 tries, 100 ms apart, about four
        /// seconds. The last screen is returned even if done never held, so the caller's Assert
        /// reports what was actually shown.
        /// </summary>
        string Do(string command, Func<string, bool> done)
        {
            var screen = host.Do(command);
            for (var i = 0; !done(screen) && i < 40; i++) { System.Threading.Thread.Sleep(100); screen = host.Do("show"); }
            return screen;
        }

        /// <summary>
        /// The page factory runs inside the main-thread lambda, so the page is built there as well
        /// as pushed there. The screen is then awaited like any other command.
        /// </summary>
        string Open(Func<Page> page, string expect = null)
        {
            host.Main.Invoke(() => Application.Current.MainPage.Navigation.PushAsync(page()));
            return Do("show", expect);
        }


        /// <summary>
        /// Writes the same four bytes to one fixed temp path on every call and returns that path.
        /// The tests type the path as the command that follows "tap Fotoğraf Seç", which makes it
        /// the picked picture.
        /// </summary>
        static string Photo()
        {
            var path = Path.Combine(Path.GetTempPath(), "norralix-bo-test.jpg");
            File.WriteAllBytes(path, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            return path;
        }

        /// <summary>
        /// Posts a product with fixed category 1071, price 10 and old price 20, and no images. Only
        /// the name and the published flag vary between calls.
        /// </summary>
        void Product(string name, bool published = true) =>
            Backend.Send("POST", "/api/products", null, new { product = new { name, full_description = "Açıklama", vendor_id = vendorId, category_id = 1071, price = 10, old_price = 20, published } });

        /// <summary>
        /// Both readers cast a wrapped property of the response to JArray. This lets tests call
        /// Single, Empty or index on this vendor's rows directly.
        /// </summary>
        Newtonsoft.Json.Linq.JArray Products() => (Newtonsoft.Json.Linq.JArray)Backend.Send("GET", $"/api/products?vendorId={vendorId}", null)["products"];

        Newtonsoft.Json.Linq.JArray Requests() => (Newtonsoft.Json.Linq.JArray)Backend.Send("GET", $"/api/servicerequests?vendorId={vendorId}", null)["service_requests"];

        [Fact]
        public void MyProductsNewestFirstWithStatusMoreOnSwipeAndTapOpensTheProduct()
        {
            // Seeds 51 products. The even-numbered ones are published, so "Ürün 51" is unpublished
            // and "Ürün 50" is published.
            for (var i = 1; i <= 51; i++) Product("Ürün " + i, i % 2 == 0);

            var screen = Open(() => new ProductListPage(), "Ürün 51");
            // The newest product must come before the next one. The trailing " |" keeps "Ürün 50"
            // from matching inside longer names.
            Assert.True(screen.IndexOf("Ürün 51 | Yayında Değil") < screen.IndexOf("Ürün 50 | Yayında |"));
            // With 51 products the first page does not reach the oldest one. "Ürün 1 |" is used so
            // that "Ürün 10" through "Ürün 19" do not match.
            Assert.DoesNotContain("Ürün 1 |", screen);

            // A single swipe up from the newest row must load further pages until the oldest
            // product appears. Product 1 is odd, so it shows as unpublished.
            screen = Do("swipe Ürün 51 up", "Ürün 1 |");
            Assert.Contains("Ürün 1 | Yayında Değil", screen);

            // Tapping a row opens CreateProductPage filled with that product. It also shows the
            // remove button, which is what marks it as editing an existing product.
            screen = Do("tap Ürün 50", "Ürün adı: Ürün 50");
            Assert.IsType<CreateProductPage>(host.Top());
            Assert.Contains("Ürün adı: Ürün 50", screen);
            Assert.Contains("Ürünü Kaldır", screen);
        }

        [Fact]
        public void ProductListReloadStartsPagingAgain()
        {
            for (var i = 1; i <= 51; i++) Product("Ürün " + i);
            Open(() => new ProductListPage(), "Ürün 51");
            Do("swipe Ürün 51 up", "Ürün 1 |");
            Do("tap Ürün 51", "Ürünü Kaldır");
            // Besides "Ürün 51", the predicate also requires "Ürün 1 |" to be gone. That proves
            // the list really dropped back to its first page, not just that it is on screen again.
            Do("tap 1", s => s.Contains("Ürün 51") && !s.Contains("Ürün 1 |"));   // back to the list, which reloads page 1

            var screen = Do("swipe Ürün 51 up", "Ürün 1 |");
            // Exactly one "Ürün 1 |" row after paging again. If old rows were kept and the pages
            // appended again, the oldest product would be listed twice.
            Assert.Single(screen.Split('\n'), l => l.Contains("Ürün 1 |"));
        }

        [Fact]
        public void CreateProductWithCategoryAndPhoto()
        {
            // An id of 0 opens the form for a new product. The edit tests pass a real id instead.
            Open(() => new CreateProductPage(0));
            Do("type Ürün adı Elma");
            Do("type Lütfen detaylı bir açıklama yazınız... Taze elma");
            Do("type Fiyat 100");
            Do("type Eski fiyat 120");
            Do("tap check box");
            // "tap 7" opens the category picker. The next two taps drill from "Gıda" into the leaf
            // "Kuru Gıda", and the wait checks that the leaf now shows beside the picker control.
            Do("tap 7", "Gıda");
            Do("tap Gıda", "Kuru Gıda");
            Do("tap Kuru Gıda", "Kuru Gıda\n[7] Seç");
            Do("tap Fotoğraf Ekle");
            Do("tap Fotoğraf Seç");
            // Typing the picture's path attaches it. "<U+F00D>" appears on the form once a picture
            // is attached, so it is used as the signal to wait for.
            Do(Photo(), "<U+F00D>");

            Assert.Contains("İşlem Tamamlandı", Do("tap Kaydet", "İşlem Tamamlandı"));
            var product = Products().Single();
            Assert.Equal("Elma", (string)product["name"]);
            // The leaf picked through the two levels is saved as category 1071. The old price of
            // 120 typed into the form is stored as well.
            Assert.Equal(1071, (int)product["category_id"]);
            Assert.Equal(120m, (decimal)product["old_price"]);
            // The test expects published true after the check box tap.
            Assert.True((bool)product["published"]);
            Assert.Single(product["images"]);
        }

        [Fact]
        public void ProductChecksComeInOrder()
        {
            Open(() => new CreateProductPage(0));
            // Each failed save shows one message, and the checks run in a fixed order: name, then
            // description, then category, then the price rule. Every message is dismissed with
            // Tamam before the next field is filled.
            Assert.Contains("Ürün adı boş geçilmez", Do("tap Kaydet"));
            Do("tap Tamam");
            Do("type Ürün adı Elma");
            Assert.Contains("Ürün açıklaması boş geçilmez", Do("tap Kaydet"));
            Do("tap Tamam");
            Do("type Lütfen detaylı bir açıklama yazınız... Taze elma");
            Assert.Contains("Kategori boş geçilmez", Do("tap Kaydet"));
            Do("tap Tamam");
            Do("tap 7", "Gıda");
            Do("tap Gıda", "Kuru Gıda");
            Do("tap Kuru Gıda", "Kuru Gıda\n[7] Seç");
            Do("type Fiyat 100");
            Do("type Eski fiyat 90");
            // With price 100 and old price 90, the old price is below the price, so the save is
            // refused.
            Assert.Contains("İndirimli fiyat, ana ürün fiyatından yüksek olamaz.", Do("tap Kaydet"));
            // Confirms the refused save posted nothing to the backend.
            Assert.Empty(Products());
            // An old price of 0 is no discount: the product is saved.
            Do("tap Tamam");
            Do("type Eski fiyat 0");
            Assert.Contains("İşlem Tamamlandı", Do("tap Kaydet", "İşlem Tamamlandı"));
            Assert.Equal(0m, (decimal)Products().Single()["old_price"]);
        }

        [Fact]
        public void EditProductRemovesAnUploadedImageThenDeletes()
        {
            // Seeds a product with one image sent as a base64 attachment, so the form opens with
            // an image already uploaded.
            Backend.Send("POST", "/api/products", null, new { product = new { name = "Elma", full_description = "Taze", vendor_id = vendorId, category_id = 1071, price = 10, old_price = 20,
                images = new[] { new { attachment = Convert.ToBase64String(new byte[] { 1, 2 }), mime_type = "image/jpg", name = "a" } } } });
            var id = (int)Products().Single()["id"];
            // "<U+F00D>" is awaited here because it only shows once the loaded image is on the
            // form.
            Open(() => new CreateProductPage(id), "<U+F00D>");
            Do("tap <U+F00D>");
            // Removing an image needs confirmation. The removal reaches the backend only with the
            // next save.
            Do("tap Evet");
            Do("type Ürün adı Yeşil Elma");
            Assert.Contains("İşlem Tamamlandı", Do("tap Kaydet", "İşlem Tamamlandı"));
            Assert.Equal("Yeşil Elma", (string)Products().Single()["name"]);
            // After saving, the name change and the image removal are both stored.
            Assert.Empty(Products().Single()["images"]);

            Do("tap Tamam");
            // Reopening the same id shows "Ürünü Kaldır". Tapping it deletes the product, which
            // leaves this vendor with no products.
            Open(() => new CreateProductPage(id), "Ürünü Kaldır");
            Assert.Contains("Ürün Kaldırıldı", Do("tap Ürünü Kaldır", "Ürün Kaldırıldı"));
            Assert.Empty(Products());
        }

        [Fact]
        public void BackFromANewProductAsksFirst()
        {
            Open(() => new CreateProductPage(0));
            // Leaving an unsaved new product asks first. "Vazgeç" keeps the form on top; "Evet"
            // pops it.
            Assert.Contains("Yaptığınız değişiklikler geri alınamayacaktır. Emin misiniz?", Do("tap 1"));
            Do("tap Vazgeç");
            Assert.IsType<CreateProductPage>(host.Top());
            Do("tap 1");
            Do("tap Evet");
            Assert.IsNotType<CreateProductPage>(host.Top());
        }

        [Fact]
        public void CreateServiceRequestThenEditAndDeleteFromMyRequests()
        {
            // A null argument opens the form for a new request. The edit later reaches the same
            // page from the list row.
            Open(() => new ServiceRequestCreateOrUpdatePage(null));
            Do("type Lütfen detaylı bir açıklama yazınız... Kapı tamiri");
            Do("tap 2", "Tadilat");
            Do("tap Tadilat", "Boya Badana");
            Do("tap Boya Badana", "Boya Badana\n[2] Seç");
            Do("tap Fotoğraf Ekle");
            Do("tap Fotoğraf Seç");
            Do(Photo(), "<U+F00D>");
            // The saved request keeps the subcategory picked in the drill-down and the one
            // attached picture.
            Assert.Contains("İlanınız eklenmiştir.", Do("tap Kaydet", "İlanınız eklenmiştir."));
            Assert.Equal("Boya Badana", (string)Requests().Single()["subcategory_name"]);
            Assert.Single(Requests().Single()["images"]);

            Do("tap Tamam");
            // The list shows "#Belirsiz" for the new request. PublishedToStatusConverter gives
            // that text for a null status.
            Assert.Contains("#Belirsiz", Open(() => new ServiceRequestListPage(), "Boya Badana"));
            Do("tap Boya Badana", "İlanı Kaldır");
            Do("tap <U+F00D>");
            Do("tap Evet");
            // The stored comment afterwards equals exactly the new text, so typing replaces the
            // field rather than appending to it.
            Do("type Lütfen detaylı bir açıklama yazınız... Kapı ve pencere");
            Assert.Contains("İlanınız düzenlenmiştir.", Do("tap Kaydet", "İlanınız düzenlenmiştir."));
            Assert.Equal("Kapı ve pencere", (string)Requests().Single()["comment"]);
            Assert.Empty(Requests().Single()["images"]);

            // Tamam after an edit goes back to the list, which is why the wait is for the row's
            // text.
            Do("tap Tamam", "Boya Badana");
            Do("tap Boya Badana", "İlanı Kaldır");
            Do("tap İlanı Kaldır");
            Assert.Contains("İlan Kaldırıldı.", Do("tap Evet", "İlan Kaldırıldı."));
            // The predicate waits for the row to disappear, because a deleted row may take a
            // moment to leave the list.
            Assert.DoesNotContain("Boya Badana", Do("tap Tamam", s => !s.Contains("Boya Badana")));
            Assert.Empty(Requests());
        }

        [Fact]
        public void JobPostingTakesTheCategoryItsOpenerSends()
        {
            // Pushes the form without animation, then sends a Category message the way an opener
            // would.
            host.Main.Invoke(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ServiceRequestCreateOrUpdatePage(null), false);
                MessagingCenter.Send(new NorraLix.Models.Services.Category { id = 1065, Name = "İş İlanları - Genel" }, "Category");
            });
            var screen = Do("show", "İş İlanları - Genel");
            Assert.Contains("İş İlanları - Genel", screen);
            // No picker label ending in "] Seç" is shown. The category came from the message, and
            // the saved subcategory_id below is the 1065 that was sent.
            Assert.DoesNotContain("] Seç", screen);
            Do("type Lütfen detaylı bir açıklama yazınız... Garson aranıyor");

            Assert.Contains("İlanınız eklenmiştir.", Do("tap Kaydet", "İlanınız eklenmiştir."));
            Assert.Equal(1065, (int)Requests().Single()["subcategory_id"]);
        }

        [Fact]
        public void ReceivedProposalOpensItsDetailAndAGivenOneCanBeDeleted()
        {
            // Two vendors each post a request, and each proposes on the other's. The member
            // therefore has one proposal received and one given.
            var other = Backend.Member(vendor: true);
            var otherVendor = (int)Backend.Send("GET", "/api/getcustomerbyusername/" + other.User, null)["customers"][0]["vendor_id"];
            var mine = (int)Backend.Send("POST", "/api/servicerequests", null, new { service_request = new { subcategory_id = 630, customer_id = member.CustomerId, vendor_id = vendorId, comment = "Ofis temizliği" } })["service_requests"][0]["id"];
            var theirs = (int)Backend.Send("POST", "/api/servicerequests", null, new { service_request = new { subcategory_id = 640, customer_id = other.CustomerId, vendor_id = otherVendor, comment = "Taşınma" } })["service_requests"][0]["id"];
            Backend.Send("POST", "/api/serviceproposals", null, new { service_proposal = new { service_request_id = mine, customer_id = other.CustomerId, vendor_id = otherVendor, min_amount = 300, max_amount = 400, comment = "Yaparız" } });
            Backend.Send("POST", "/api/serviceproposals", null, new { service_proposal = new { service_request_id = theirs, customer_id = member.CustomerId, vendor_id = vendorId, min_amount = 100, max_amount = 200, comment = "Taşırız" } });

            // The received tab shows only the proposal on the member's own request, "Temizlik". It
            // does not show the request the member proposed on, "Nakliyat".
            var screen = Open(() => new ServiceProposalList(), "Temizlik");
            Assert.Contains("Temizlik", screen);
            Assert.DoesNotContain("Nakliyat", screen);
            // The detail shows the other vendor's amounts. The min_amount of 300 appears as "Min:
            // 300 ₺".
            screen = Do("tap Temizlik", "Min: 300");
            Assert.IsType<ServiceProposalDetailPage>(host.Top());
            Assert.Contains("Min: 300 ₺", screen);
            Do("tap Teklif Veren Firma");
            Assert.IsType<NorraLix.Views.Vendor.VendorDetailPage>(host.Top());
            Do("back");
            // "tap 1" leaves the detail. The wait for "Verilen Teklifler" confirms the list with
            // its tabs is back.
            Do("tap 1", "Verilen Teklifler");

            screen = Do("tap Verilen Teklifler", "Nakliyat");
            Assert.Contains("Nakliyat | Teklif Numarası:", screen);
            Do("tap Nakliyat");
            Assert.IsType<NorraLix.Views.ServiceRequest.ServiceRequestDetailPage>(host.Top());
            // Back from the request detail, the given tab is awaited by "<U+F1F8>", the control
            // tapped next to delete the proposal.
            Do("back", "<U+F1F8>");

            Do("tap <U+F1F8>", "[toast]");
            // The deletion is reported as a toast that the host records in Events rather than on
            // the screen.
            Assert.Contains("[toast] Teklifiniz kaldırılmıştır.", host.Events);
            // Only the member's own proposal was made with this customer id, so an empty list
            // means it was deleted.
            Assert.Empty(Backend.Send("GET", $"/api/serviceproposals?customerId={member.CustomerId}", null)["service_proposals"]);
        }

        [Fact]
        public void CampaignPictureAddedThenDeletedAfterConfirm()
        {
            Assert.Contains("Herhangi bir kampanya bulunmamaktadır.", Open(() => new VendorSliderListPage(), "Yeni Kampanya Ekle"));
            Do("tap Yeni Kampanya Ekle");
            Do("tap Fotoğraf Seç");
            // Picking a picture saves the campaign at once; no separate save step follows.
            Assert.Contains("İşlem Başarılı", Do(Photo(), "İşlem Başarılı"));
            Assert.Contains("] Sil", Do("tap Tamam", "] Sil"));

            Do("tap Sil");
            // Cancelling the delete leaves the row with its "] Sil" button.
            Assert.Contains("] Sil", Do("tap Vazgeç"));
            Do("tap Sil");
            Do("tap Evet", "İşlem Başarılı");
            Assert.Contains("Herhangi bir kampanya bulunmamaktadır.", Do("tap Tamam", "Herhangi bir kampanya"));
            // Read with a plain HttpClient against Backend.Url. This endpoint's body is a
            // top-level JSON array, which is why the deserialized object is cast to JArray with no
            // wrapping property.
            Assert.Empty((Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.JsonConvert.DeserializeObject(new System.Net.Http.HttpClient().GetStringAsync($"{Backend.Url}/api/vendor_pictures?vendorId={vendorId}").Result));
        }
    }
}
