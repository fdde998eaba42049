/*
 * Checks the public service request pages: the list's order and filters, the filter drawer,
 * pull-to-refresh, and the add button for each kind of user. It also covers the request detail,
 * proposals and their checks, the creation wizard, and the photo popup. Request posts published
 * requests for a fresh Company and returns their number, and Row turns that number into the text a
 * list row shows. Every screen read goes through Do. Do waits 300 ms and joins what the first
 * printout had before its "==== " marker with a fresh "show". The checks therefore see both what
 * the command produced and the settled screen.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.Views.ServiceProposal;
using NorraLix.Views.ServiceRequest;
using Xamarin.Forms;
using Xunit;

namespace NorraLix.Tests
{
    public class RequestTests
    {
        // A member with a company and that company's id.
        static (string User, string Password, int CustomerId, int VendorId) Company()
        {
            // A fresh vendor member. Its vendor id is looked up by username so that requests and
            // vendor filters can use it.
            var m = Backend.Member(vendor: true);
            var vendorId = (int)Backend.Send("GET", "/api/getcustomerbyusername/" + m.User, null)["customers"][0]["vendor_id"];
            return (m.User, m.Password, m.CustomerId, vendorId);
        }

        // A published request posted as the back office does; returns its number.
        static string Request((string, string, int CustomerId, int VendorId) by, int subCategory, string date, string comment = "Açıklama", bool image = false) =>
            (string)Backend.Send("POST", "/api/servicerequests", null, new
            {
                service_request = new
                {
                    subcategory_id = subCategory, comment, customer_id = by.CustomerId, vendor_id = by.VendorId, careated_date = date, published = true,
                    images = image ? new[] { new { attachment = Convert.ToBase64String(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }), mime_type = "image/jpg", name = "foto" } } : new object[0]
                }
            })["service_requests"][0]["service_request_no"];

        // Pushes a page as its opener does (then sends the opener's message) and returns the settled screen.
        static string Open(Phone.Host host, Func<Page> page, Action after = null)
        {
            // Settles anything still pending before the push, so the screen returned afterwards
            // belongs to the new page.
            Do(host, "show");
            // The message, if any, is sent on the main thread only after the push has finished.
            // This matches how openers send their category after pushing.
            host.Main.Invoke(async () => { await Application.Current.MainPage.Navigation.PushAsync(page()); after?.Invoke(); });
            return Do(host, "show");
        }

        // The phone stand-in can print the screen between an HTTP answer's arrival and its handling (it stops
        // counting the request before the body is read); a second look a moment later settles it.
        static string Do(Phone.Host host, string command)
        {
            var printed = host.Do(command);
            System.Threading.Thread.Sleep(300);
            // The first printout must contain "==== ", because the text before it is kept. Without
            // the marker, IndexOf gives -1 and Substring throws.
            return printed.Substring(0, printed.IndexOf("==== ")) + host.Do("show");
        }


        static string Row(string no) => "Talep Numarası: | " + no;

        [Fact]
        public void PublishedListIsNewestFirstWithoutJobPostings()
        {
            var c = Company();
            var older = Request(c, 631, "2031-01-01T10:00:00");
            var newer = Request(c, 641, "2031-02-01T10:00:00");
            var job = Request(c, 1066, "2031-03-01T10:00:00");
            var host = TestApp.Start();

            // As the vendor page and the wizard open it: (0, 0), no message.
            var screen = Open(host, () => new ServiceRequestListPage(0, 0));

            // Checking IndexOf >= 0 first matters. A missing newer row gives -1, which would
            // otherwise pass as "before" the older one.
            Assert.True(screen.IndexOf(Row(newer)) >= 0 && screen.IndexOf(Row(newer)) < screen.IndexOf(Row(older)), screen);
            // The job posting (subcategory 1066) has a later date than the others but still does
            // not appear in the general list.
            Assert.DoesNotContain(Row(job), screen);
        }

        [Fact]
        public void JobPostingsTileListsOnlyJobPostings()
        {
            var c = Company();
            var request = Request(c, 631, "2031-01-02T10:00:00");
            var job = Request(c, 1065, "2031-01-03T10:00:00");
            var host = TestApp.Start();

            // Sending category 1064 switches the list to job postings only. Then 1065 shows and
            // 631 does not, and the drawer offers no "Tüm Kategoriler" choice.
            var screen = Open(host, () => new ServiceRequestListPage(0, 0),
                () => MessagingCenter.Send(new Category { id = 1064, Name = "İş İlanları - Genel" }, "Category"));

            Assert.Contains(Row(job), screen);
            Assert.DoesNotContain(Row(request), screen);
            Assert.DoesNotContain("Tüm Kategoriler", Do(host, "tap <U+F0B0>"));
        }

        [Fact]
        public void ListOpenedForACategoryShowsThatCategoryOnly()
        {
            var c = Company();
            var paint = Request(c, 621, "2031-01-04T10:00:00");
            var cleaning = Request(c, 631, "2031-01-05T10:00:00");
            var host = TestApp.Start();

            // Passing 620 as the first argument opens the list for that category. It shows 621 and
            // hides 631.
            var screen = Open(host, () => new ServiceRequestListPage(620, 0));

            Assert.Contains(Row(paint), screen);
            Assert.DoesNotContain(Row(cleaning), screen);
        }

        [Fact]
        public void FilterDrawerDrillsDownFrom616AndFiltersByVendor()
        {
            var a = Company();
            var b = Company();
            var office = Request(a, 632, "2031-01-06T10:00:00");
            var home = Request(a, 631, "2031-01-07T10:00:00");
            var officeOfB = Request(b, 632, "2031-01-08T10:00:00");
            var host = TestApp.Start();
            // Opens as the 616 message would. The drawer then drills from "Tüm Kategoriler"
            // through "Temizlik" to the leaf "Ofis Temizliği".
            Open(host, () => new ServiceRequestListPage(0, 0),
                () => MessagingCenter.Send(new Category { id = 616, Name = "Tüm Kategoriler" }, "Category"));

            Do(host, "tap <U+F0B0>");
            Assert.Contains("Tadilat", Do(host, "tap Tüm Kategoriler"));
            Assert.Contains("Ofis Temizliği", Do(host, "tap Temizlik"));
            var screen = Do(host, "tap Ofis Temizliği");
            // The leaf filter keeps both vendors' 632 requests and drops the 631 one.
            Assert.Contains(Row(office), screen);
            Assert.Contains(Row(officeOfB), screen);
            Assert.DoesNotContain(Row(home), screen);

            var vendorName = (string)Backend.Send("GET", "/api/vendors/" + a.VendorId, null)["vendors"][0]["name"];
            Do(host, "tap Firma | Seçilmedi");
            // Adding vendor a's filter on top of the leaf narrows the list to a's office request.
            screen = Do(host, "tap " + vendorName);
            Assert.Contains(Row(office), screen);
            Assert.DoesNotContain(Row(officeOfB), screen);
            Assert.Contains("Firma | " + vendorName, screen);
        }

        [Fact]
        public void PullToRefreshShowsANewRequest()
        {
            var c = Company();
            var first = Request(c, 621, "2031-01-09T10:00:00");
            var host = TestApp.Start();
            Open(host, () => new ServiceRequestListPage(0, 0));

            // Posted after the list loaded, so it is missing until the pull on the first row
            // reloads the list.
            var added = Request(c, 622, "2031-01-10T10:00:00");
            Assert.DoesNotContain(Row(added), Do(host, "show"));
            Assert.Contains(Row(added), Do(host, "swipe " + Row(first) + " down"));
        }

        [Fact]
        public void IlanEkleAsksAGuestToLogInAMemberForACompanyAndOpensTheFormForACompany()
        {
            var guest = TestApp.Start();
            Open(guest, () => new ServiceRequestListPage(0, 0));
            // Each user kind gets a separate session and list. The same "İlan Ekle" tap leads to
            // login, to company information, or to the request form.
            Do(guest, "tap <U+F055> | İlan Ekle");
            Assert.IsType<Views.Forms.LoginPage>(guest.Top());

            var member = Backend.Member();
            var customer = TestApp.Start(member.User, member.Password);
            Open(customer, () => new ServiceRequestListPage(0, 0));
            Do(customer, "tap <U+F055> | İlan Ekle");
            Assert.IsType<Views.Account.CompanyInformationPage>(customer.Top());

            var c = Company();
            var company = TestApp.Start(c.User, c.Password);
            Open(company, () => new ServiceRequestListPage(0, 0));
            Do(company, "tap <U+F055> | İlan Ekle");
            Assert.IsType<Views.BO.ServiceRequest.ServiceRequestCreateOrUpdatePage>(company.Top());
        }

        [Fact]
        public void TappingARequestShowsItsDescriptionImagesVendorAndAlbum()
        {
            var c = Company();
            var no = Request(c, 623, "2031-01-11T10:00:00", "Mutfak su kaçırıyor.", image: true);
            var host = TestApp.Start();
            Open(host, () => new ServiceRequestListPage(0, 0));

            var screen = Do(host, "tap " + Row(no));
            Assert.Contains("Mutfak su kaçırıyor.", screen);
            // The detail prints the image's address, which contains "/img/". That text is tapped
            // next to open the album.
            Assert.Contains("/img/", screen);
            Assert.Contains("Teklif Ver", screen);

            Do(host, "tap /img/");
            var album = Assert.IsType<ServiceRequestAlbumPopupPage>(host.Top());
            // The album's cvImages carousel holds exactly the one image posted with the request.
            Assert.Single((IEnumerable)album.FindByName<CarouselView>("cvImages").ItemsSource);
            Do(host, "tap <U+F00D>");

            var vendorName = (string)Backend.Send("GET", "/api/vendors/" + c.VendorId, null)["vendors"][0]["name"];
            // The poster's vendor name, looked up through the API, links to VendorDetailPage.
            Do(host, "tap " + vendorName);
            Assert.IsType<Views.Vendor.VendorDetailPage>(host.Top());
        }

        [Fact]
        public void TeklifVerSendsAGuestToLogin()
        {
            var no = Request(Company(), 621, "2031-01-12T10:00:00");
            var host = TestApp.Start();
            Open(host, () => new ServiceRequestListPage(0, 0));
            Do(host, "tap " + Row(no));

            // A guest sees "Teklif Ver" but is sent to LoginPage on tapping it.
            Do(host, "tap Teklif Ver");

            Assert.IsType<Views.Forms.LoginPage>(host.Top());
        }

        [Fact]
        public void TheOwnerSeesNoTeklifVer()
        {
            var c = Company();
            var no = Request(c, 621, "2031-01-13T10:00:00", "Kendi ilanım.");
            var host = TestApp.Start(c.User, c.Password);
            Open(host, () => new ServiceRequestListPage(0, 0));

            var screen = Do(host, "tap " + Row(no));

            Assert.Contains("Kendi ilanım.", screen);
            // Signed in as the poster's own company, the detail has no "Teklif Ver".
            Assert.DoesNotContain("Teklif Ver", screen);
        }

        [Fact]
        public void AProposalOnAJobPostingHasNoPrices()
        {
            // The job posting is made by one company and viewed by another, so "Teklif Ver" is
            // offered.
            var job = Request(Company(), 1067, "2031-01-14T10:00:00");
            var c = Company();
            var host = TestApp.Start(c.User, c.Password);
            Open(host, () => new ServiceRequestListPage(0, 0),
                () => MessagingCenter.Send(new Category { id = 1064, Name = "İş İlanları - Genel" }, "Category"));
            Do(host, "tap " + Row(job));

            var screen = Do(host, "tap Teklif Ver");

            Assert.Contains("AÇIKLAMA", screen);
            // A proposal on a job posting asks only for a description, with no amount fields.
            Assert.DoesNotContain("MİN TUTAR", screen);
            Assert.DoesNotContain("MAX TUTAR", screen);
        }

        [Fact]
        public void AProposalNeedsCommentMinimumAndMaximumAndIsSent()
        {
            var owner = Company();
            var no = Request(owner, 631, "2031-01-15T10:00:00");
            // The test treats the request number as its id for the proposals query and the delete
            // below.
            var id = int.Parse(no);
            var c = Company();
            var host = TestApp.Start(c.User, c.Password);
            Open(host, () => new ServiceRequestListPage(0, 0));
            Do(host, "tap " + Row(no));
            Do(host, "tap Teklif Ver");

            // On the proposal form, the same "Teklif Ver" tap submits. The checks come in order:
            // comment, then minimum, then maximum.
            Assert.Contains("Lütfen yorum kısmını boş geçmeyiniz...", Do(host, "tap Teklif Ver"));
            Do(host, "tap Tamam");
            Do(host, "type Teklifiniz hakkında teslim türü, ek bedel vb. tüm detay ve açıklamaları yazınız. Yarın gelebilirim.");
            Assert.Contains("Lütfen minimum teklif tutarınızı belirtiniz.", Do(host, "tap Teklif Ver"));
            Do(host, "tap Tamam");
            Do(host, "type 2 100");
            Assert.Contains("Lütfen maximum teklif tutarınızı belirtiniz.", Do(host, "tap Teklif Ver"));
            Do(host, "tap Tamam");
            Do(host, "type 3 250");
            Assert.Contains("Teklifiniz ulaşmıştır.", Do(host, "tap Teklif Ver"));
            // After a successful send, the detail page is back on top.
            Assert.IsType<ServiceRequestDetailPage>(host.Top());

            var sent = Backend.Send("GET", "/api/serviceproposals?serviceRequestId=" + id, null)["service_proposals"].Single();
            Assert.Equal("Yarın gelebilirim.", (string)sent["comment"]);
            Assert.Equal(100m, (decimal)sent["min_amount"]);
            Assert.Equal(250m, (decimal)sent["max_amount"]);
            // The proposal is stored with the typed amounts, 100 and 250, and with the sending
            // company's vendor id.
            Assert.Equal(c.VendorId, (int)sent["vendor_id"]);

            // A proposal the backend refuses (the request was deleted meanwhile) is not reported as sent.
            Do(host, "tap Tamam");
            Do(host, "tap Teklif Ver");
            Do(host, "type Teklifiniz hakkında teslim türü, ek bedel vb. tüm detay ve açıklamaları yazınız. Yine gelirim.");
            Do(host, "type 2 100");
            Do(host, "type 3 250");
            // The request is deleted after the form is filled but before it is sent.
            Backend.Send("DELETE", "/api/servicerequests/" + id, null);
            var refused = Do(host, "tap Teklif Ver");
            Assert.Contains("Bir problem oluştu. Lütfen daha sonra tekrar deneyiniz.", refused);
            Assert.DoesNotContain("Teklifiniz ulaşmıştır.", refused);
            // The refused proposal leaves the form open rather than returning to the detail.
            Assert.IsType<CreateServiceProposalPage>(host.Top());
        }

        [Fact]
        public void TheWizardPostsTheRequestWithItsPhotoAndOpensTheList()
        {
            var c = Company();
            var photo = Path.Combine(Path.GetTempPath(), "norralix-wizard.jpg");
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            var host = TestApp.Start(c.User, c.Password);

            // Nothing in the app opens the wizard's first step; it is pushed here as a page would.
            Open(host, () => new CreateServiceRequestStep1());
            Do(host, "tap Tadilat");
            // The drill from "Tadilat" to "Elektrik Tesisatı" is saved as subcategory 622.
            Do(host, "tap Elektrik Tesisatı");
            Do(host, "type Lütfen detaylı bir açıklama yazınız... Priz değişecek.");
            Do(host, "tap Fotoğraf Ekle");
            host.Do("tap Fotoğraf Seç");      // the next line is the picture's path
            Do(host, photo);
            // After "İlan Oluştur", the wizard leaves the list on top. This screen is that list's.
            var screen = Do(host, "tap İlan Oluştur");

            // The only request of this company is the one the wizard posted.
            var created = Backend.Send("GET", "/api/servicerequests?vendorId=" + c.VendorId, null)["service_requests"].Single();
            Assert.Equal(622, (int)created["subcategory_id"]);
            Assert.Equal("Priz değişecek.", (string)created["comment"]);
            Assert.Single(created["images"]);
            // The wizard sends no published value: the request is kept out of the public list it opens.
            Assert.Equal(Newtonsoft.Json.Linq.JTokenType.Null, created["published"].Type);
            Assert.IsType<ServiceRequestListPage>(host.Top());
            Assert.DoesNotContain(Row((string)created["service_request_no"]), screen);
        }

        [Fact]
        public void ThePhotoPopupDeletesAPhotoOfTheProductForm()
        {
            var host = TestApp.Start();
            var photo = new TicketImage { ImageSource = ImageSource.FromFile("foto.jpg") };
            // The form's view model is built directly. The photo is added to its Resources on the
            // main thread.
            var form = new ViewModels.BO.Products.CreateProductPageViewModel();
            host.Main.Invoke(() => form.Resources.Add(photo));
            // The form is reachable only as the BindingContext of the page under the popup. The
            // popup itself is given just the photo.
            Open(host, () => new ContentPage { BindingContext = form });
            host.Main.Invoke(() => Application.Current.MainPage.Navigation.PushModalAsync(new ImagePopup(photo)));
            Do(host, "show");

            Do(host, "tap Sil");

            // "Sil" must remove that exact photo from the form's Resources and close the popup.
            Assert.Empty(form.Resources);
            Assert.IsNotType<ImagePopup>(host.Top());
        }
    }
}
