/*
 * Tests the vendor list and detail screens end to end. NewVendor saves a company through the API
 * under a run-unique name, and OpenList starts a guest app and pushes the list page. Because the
 * app loads data off the main thread, Until repeats show until the screen text passes a check. The
 * tests search, filter through drawer rows numbered on screen and located by Row, pull to refresh,
 * use the detail actions and catch MessagingCenter's Vendor message. They assert on screen text,
 * host.Events and view model state.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using NorraLix.Models.Services;
using NorraLix.ViewModels.Vendor;
using NorraLix.Views.Vendor;
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;
using Xunit;

namespace NorraLix.Tests
{
    public class VendorTests
    {
        /// <summary>
        /// Shared by every NewVendor call and incremented atomically, so company names stay
        /// distinct within the run.
        /// </summary>
        static int count;

        /// <summary>A company saved through the API by a new member; its name is unique in the run.</summary>
        static (string Name, int Id) NewVendor(string phone = "05321234567", string address = "Atatürk Cad. 5", int city = 6, int district = 601, int category = 620, string website = "norra.com.tr")
        {
            // For example, process id 12345 and the third call give Norra Boya 345x3.
            var name = $"Norra Boya {Environment.ProcessId % 1000}x{Interlocked.Increment(ref count)}";
            var m = Backend.Member();
            // A null website is sent as JSON null. The saved vendor's id is read from the reply.
            var saved = Backend.Send("POST", "/api/apply_vendor", Backend.Token(m.User, m.Password), new { name, phone, address, website, description = name + " açıklaması", city_id = city, district_id = district, category_id = category });
            return (name, (int)saved["vendors"][0]["id"]);
        }

        /// <summary>Runs the command, then shows the screen again until it is what the test waits for (the app's
        /// loads finish off the main thread).</summary>
        static string Until(Phone.Host host, string command, Func<string, bool> done)
        {
            var screen = host.Do(command);
            // Tries at most 150 shows 200 ms apart, about 30 seconds. The last screen is returned
            // even if done never held, leaving the failure to the caller's asserts.
            for (var i = 0; i < 150 && !done(screen); i++) { Thread.Sleep(200); screen = host.Do("show"); }
            return screen;
        }

        static Phone.Host OpenList(string waitFor)
        {
            var host = TestApp.Start();
            // PushAsync is not awaited; waiting for a known vendor name shows that the list has
            // loaded.
            host.Main.Invoke(() => Application.Current.MainPage.Navigation.PushAsync(new VendorListPage()));
            Until(host, "show", s => s.Contains(waitFor));
            return host;
        }


        [Fact]
        public void ListSearchesByNameAndOpensTheVendorWithItsDetails()
        {
            var vendor = NewVendor();
            var other = NewVendor();
            // Gives the vendor one picture, which is counted at the end through the detail view
            // model.
            Backend.Send("POST", "/api/vendor_pictures", null, new { vendor_picture_mapping = new { vendor_id = vendor.Id, image = new { attachment = "iVBORw0KGgo=", mime_type = "image/png" } } });
            var host = OpenList(other.Name);

            // For Norra Boya 345x3 the typed text is boya 345x3: lower case and without the first
            // word. The search must therefore ignore case and match inside names.
            var screen = Until(host, "type Firma Adı... " + vendor.Name.ToLower().Substring(6), s => !s.Contains(other.Name));
            Assert.Contains(vendor.Name + " | Tadilat | Ankara | / | Çankaya", screen);
            Assert.DoesNotContain(other.Name, screen);

            screen = Until(host, "tap " + vendor.Name, s => s.Contains("açıklaması"));
            Assert.Contains(vendor.Name + " açıklaması", screen);
            Assert.Contains("Ara | 05321234567", screen);
            Assert.Contains("Web Sitesi | norra.com.tr", screen);
            Assert.Contains("Yol Tarifi | Atatürk Cad. 5 | Çankaya | / | Ankara", screen);
            // Pictures arrive after the text, so the test waits for the slider flag before
            // counting them.
            Until(host, "show", s => ((VendorDetailPageViewModel)host.Top().BindingContext).HasSlider);
            Assert.Single(((VendorDetailPageViewModel)host.Top().BindingContext).VendorPictures);
        }

        [Fact]
        public void DrawerFiltersByCityDistrictAndCategoryAndTumuClears()
        {
            var ankara = NewVendor();
            var izmir = NewVendor(city: 35, district: 3501, category: 630);
            var cleanAnkara = NewVendor(category: 630);
            var host = OpenList(ankara.Name);
            // After this tap the screen lists the drawer rows as [n] text, which Row reads.
            host.Do("tap 2");

            // The second unselected row opens the city list, recognised by İzmir appearing in it.
            Until(host, "tap " + Row(host.Do("show"), "Seçilmedi", 1), s => s.Contains("İzmir"));
            var screen = Until(host, "tap İzmir", s => !s.Contains(ankara.Name));
            Assert.Contains(izmir.Name, screen);

            Until(host, "tap " + Row(screen, "Seçilmedi", 1), s => s.Contains("Konak"));
            // ] Konak marks the district row now showing the choice, not just the list entry.
            screen = Until(host, "tap Konak", s => s.Contains("] Konak"));
            Assert.Contains(izmir.Name, screen);

            // With city and district chosen, only the category row still reads Seçilmedi.
            Until(host, "tap Seçilmedi", s => s.Contains("Temizlik"));
            screen = Until(host, "tap Temizlik", s => s.Contains("] Temizlik"));
            Assert.Contains(izmir.Name, screen);

            // The row now showing İzmir reopens the city list, whose Tümü entry clears the city.
            Until(host, "tap " + Row(screen, "İzmir", 0), s => s.Contains("Tümü"));
            screen = Until(host, "tap Tümü", s => s.Contains(cleanAnkara.Name));
            Assert.Contains(izmir.Name, screen);
            Assert.DoesNotContain(ankara.Name, screen);     // the category still holds
            // Clearing the city also clears the district, so two rows read Seçilmedi while the
            // category keeps Temizlik. cleanAnkara, which shares izmir's category 630, now shows.
            Assert.Equal(2, Regex.Matches(screen, @"\] Seçilmedi").Count);
        }

        /// <summary>The number of the drawer row showing text (the k-th such row).</summary>
        static string Row(string screen, string text, int k) =>
            Regex.Matches(screen, @"\[(\d+)\] " + text + "\r?\n")[k].Groups[1].Value;

        [Fact]
        public void DistrictBeforeCityAsksForTheCity()
        {
            var host = OpenList(NewVendor().Name);
            var screen = host.Do("tap 2");

            // The third unselected row is the district. With no city chosen, a toast asks for the
            // city and the list page stays on top.
            host.Do("tap " + Row(screen, "Seçilmedi", 2));

            Assert.Contains("[toast] Lütfen il seçiniz", host.Events);
            Assert.IsType<VendorListPage>(host.Top());
        }

        [Fact]
        public void PullToRefreshReloadsAndStops()
        {
            var first = NewVendor();
            var host = OpenList(first.Name);
            // The only SfPullToRefresh is found under the drawer's content view; Single throws
            // unless there is exactly one. The second vendor is saved after the list loaded, so it
            // can appear only after a refresh.
            var refresh = ((Layout<View>)((Syncfusion.SfNavigationDrawer.XForms.SfNavigationDrawer)((ContentPage)host.Top()).Content).ContentView).Descendants().OfType<SfPullToRefresh>().Single();
            var added = NewVendor();

            // Waits both for the new vendor and for the refresh indicator to stop.
            Until(host, "swipe " + first.Name + " down", s => s.Contains(added.Name) && !refresh.IsRefreshing);

            Assert.False(refresh.IsRefreshing);
        }

        [Fact]
        public void DetailCallsOpensTheSiteAndDirectionsAndReachesProductsAndRequests()
        {
            var vendor = NewVendor();
            var host = OpenList(vendor.Name);
            Until(host, "tap " + vendor.Name, s => s.Contains("açıklaması"));
            VendorModel sent = null;
            // MessagingCenter is static, so the subscription is removed in finally even when an
            // assertion fails.
            MessagingCenter.Subscribe<VendorModel>(this, "Vendor", v => sent = v);
            try
            {
                host.Do("tap Ara");
                host.Do("tap WhatsApp");
                host.Do("tap Web Sitesi");
                host.Do("tap Yol Tarifi");
                // The stored 05321234567 is dialled as +90 (532) 123 45 67, with the leading zero
                // dropped and the country code added. WhatsApp gets the digits 905321234567.
                Assert.Contains("[call] +90 (532) 123 45 67", host.Events);
                Assert.Contains("[open] whatsapp://send?phone=905321234567", host.Events);
                Assert.Contains("[open] http://norra.com.tr", host.Events);
                Assert.Contains("[map] 39.91,32.85", host.Events);     // the phone's geocoder: Çankaya/Ankara

                host.Do("tap Ürünler");
                Assert.IsType<NorraLix.Views.Product.ProductListPage>(host.Top());
                Assert.Equal(vendor.Id, sent.Id);
                host.Do("back");
                // Cleared so that the next assert proves a second message was sent.
                sent = null;
                host.Do("tap Hizmet Talepleri");
                Assert.IsType<NorraLix.Views.ServiceRequest.ServiceRequestListPage>(host.Top());
                Assert.Equal(vendor.Id, sent.Id);
            }
            finally
            {
                MessagingCenter.Unsubscribe<VendorModel>(this, "Vendor");
            }
        }

        [Fact]
        public void DetailWithoutPhoneAddressOrWebSiteSaysSo()
        {
            // An empty phone, an empty address and a null website must each give their toast
            // instead of acting.
            var vendor = NewVendor(phone: "", address: "", website: null);
            // City and district 0 give an address the geocoder cannot place. This vendor is also
            // the name OpenList waits for.
            var unplaced = NewVendor(city: 0, district: 0);
            var host = OpenList(unplaced.Name);
            Until(host, "tap " + vendor.Name, s => s.Contains("açıklaması"));

            host.Do("tap Ara");
            host.Do("tap Yol Tarifi");
            host.Do("tap Web Sitesi");

            Assert.Contains("[toast] Telefon numarası tanımlanmamıştır.", host.Events);
            Assert.Contains("[toast] Adres tanımlanmamıştır.", host.Events);
            Assert.Contains("[toast] Web sitesi tanımlanmamıştır.", host.Events);
            // None of the three taps may call, open a map or a link, or crash.
            Assert.DoesNotContain(host.Events, e => e.StartsWith("[call]") || e.StartsWith("[map]") || e.StartsWith("[open]") || e.StartsWith("[crash]"));

            // An address the geocoder can't place (no city or district saved) opens no map.
            host.Do("back");
            Until(host, "tap " + unplaced.Name, s => s.Contains("açıklaması"));
            host.Do("tap Yol Tarifi");
            Assert.Contains("[toast] Adres haritada bulunamadı.", host.Events);
            Assert.DoesNotContain(host.Events, e => e.StartsWith("[map]"));
        }

        [Fact]
        public void ContractedBrandsListTheSavedCompanies()
        {
            var vendor = NewVendor();
            var host = TestApp.Start();

            // The text returned by the tap must list the newly saved company.
            Assert.Contains(vendor.Name, host.Do("tap Anlaşmalı Markalar"));
        }
    }
}
