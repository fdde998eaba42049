/*
 * Drives the app from a cold start to its home screen. Backend seeds members and records over
 * HTTP, TestApp.Start launches the app, and host.Do sends commands and returns the screen text
 * that the tests search. The tests cover a guest home, a restored or rejected saved session,
 * OnStart restoring the saved customer, a notification opening news, the create-request button
 * routing by role, and offline handling. Page stacks are read on host.Main, and each test starts
 * from the App and Settings statics that TestApp.Start resets.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorraLix.Helpers;
using NorraLix.ViewModels.Home;
using NorraLix.Views.Account;
using NorraLix.Views.BO.ServiceRequest;
using NorraLix.Views.Common;
using NorraLix.Views.Forms;
using NorraLix.Views.Home;
using NorraLix.Views.News;
using Xamarin.Forms;
using Xunit;

namespace NorraLix.Tests
{
    public class StartHomeTests
    {

        [Fact]
        public void GuestStartReachesHomeWithPublishedProductsAndRequests()
        {
            var vendor = Backend.Member(vendor: true);
            var token = Backend.Token(vendor.User, vendor.Password);
            // The home page asks for a random page 1..4 of six products: 19 make every page hold one.
            for (var i = 0; i < 19; i++)
                Backend.Send("POST", "/api/products", token, new { product = new { name = $"Zeytinyağı {i}", category_id = 1071, price = 100, published = true } });
            // The request id is read from the create response, and the home screen must show it as
            // #id after the category path.
            var requestId = (int)Backend.Send("POST", "/api/servicerequests", token, new { service_request = new { category_id = 620, subcategory_id = 621, customer_id = vendor.CustomerId, comment = "Salon boyanacak", published = true } })["service_requests"][0]["id"];

            var host = TestApp.Start();
            var screen = host.Do("show");

            Assert.Null(App.CurrentCustomer);
            var home = Assert.IsType<HomePage>(host.Top());
            var vm = (HomePageViewModel)home.BindingContext;
            Assert.NotEmpty(vm.Products);
            // The product page shown is random, so the expected row is built from the view model's
            // first product rather than from a fixed name.
            Assert.Contains("Kuru Gıda | " + vm.Products[0].name, screen);
            Assert.Contains($"Tadilat | Boya Badana | #{requestId}", screen);
            // Üye Ol appears only without a session; the member checks below assert that it is
            // absent.
            Assert.Contains("Üye Ol", screen);
        }

        [Fact]
        public void StoredSessionIsRestoredAtStart()
        {
            var vendor = Backend.Member(vendor: true);

            var host = TestApp.Start(vendor.User, vendor.Password);

            Assert.IsType<HomePage>(host.Top());
            Assert.Equal(vendor.CustomerId, App.CurrentCustomer.id);
            Assert.Equal(App.CurrentCustomer.vendor_id, App.CurrentVendor.Id);
            Assert.Equal(vendor.User, Settings.UserName);
            Assert.DoesNotContain("Üye Ol", host.Do("show"));

            // A session the backend no longer knows (its store was reset) ends at the next start: home opens for a guest.
            Settings.UserName = "5999999999";
            // A new host without TestApp.Start keeps the stored token and customer JSON, so only
            // the unknown user name differs. Its start text is joined with a show so the label can
            // be found in either.
            host = new Phone.Host();
            var screen = host.Start() + host.Do("show");
            Assert.Contains("Üye Ol", screen);
            Assert.IsType<HomePage>(host.Top());
            Assert.Null(App.CurrentCustomer);
            // Rejecting the session also empties the stored token.
            Assert.True(string.IsNullOrEmpty(Settings.Token));
        }

        [Fact]
        public async Task OnStartRestoresTheCustomerSavedAtLogin()
        {
            var member = Backend.Member();
            var host = TestApp.Start();
            var app = (App)Application.Current;
            Task load = null;
            // LoadCustomerInfo is called on the main thread, but its task is kept and awaited
            // outside Invoke so the test thread does not block that thread.
            host.Main.Invoke(() => { Settings.UserName = member.User; load = app.LoadCustomerInfo(); });
            await load;

            // With the in-memory customer cleared, SendStart must rebuild it from what
            // LoadCustomerInfo stored. The asserts follow at once, with no wait.
            host.Main.Invoke(() => { App.CurrentCustomer = null; app.SendStart(); });

            Assert.Equal(member.CustomerId, App.CurrentCustomer.id);
            Assert.Equal(member.User, App.CurrentCustomer.username);
        }

        [Fact]
        public void NewsPushOpensTheNewsListOverHome()
        {
            var host = TestApp.Start();
            // A notification for anything else opens nothing, and nothing crashes.
            host.Do("push id=7");
            // A push without page=news must leave the stack alone and log no crash event.
            Assert.DoesNotContain(host.Events, e => e.StartsWith("[crash]"));

            host.Do("push page=news");

            IReadOnlyList<Page> stack = null;
            // The stack is read on the main thread: index 0 must be home and index 1 the pushed
            // news list.
            host.Main.Invoke(() => stack = Application.Current.MainPage.Navigation.NavigationStack);
            Assert.IsType<HomePage>(stack[0]);
            Assert.IsType<NewsListPage>(stack[1]);
        }

        [Theory]
        [InlineData(null)]
        [InlineData(false)]
        [InlineData(true)]
        public void CreateRequestSendsGuestToLoginMemberToCompanyAndVendorToTheForm(bool? vendor)
        {
            Phone.Host host;
            // Null starts a guest; false and true start a signed-in member without or with a saved
            // company.
            if (vendor == null) host = TestApp.Start();
            else { var m = Backend.Member(vendor.Value); host = TestApp.Start(m.User, m.Password); }

            host.Do("tap Talep Oluştur");

            var top = host.Top();
            if (vendor == null) Assert.IsType<LoginPage>(top);
            else if (vendor == false) Assert.IsType<CompanyInformationPage>(top);
            else Assert.IsType<ServiceRequestCreateOrUpdatePage>(top);
        }

        [Fact]
        public void LostConnectionToastsAndNoInternetShowsItsPage()
        {
            var host = TestApp.Start();
            try
            {
                host.Do("network off");
                // One toast, however many view models have been made.
                Assert.Single(host.Events, e => e == "[toast] Lütfen bağlantınızı kontrol ediniz.");

                host.Do("tap Hesabım");
                host.Do("tap Giriş Yap");
                host.Do("tap Giriş Yap");
                // The check is on MainPage itself, so the no-internet page replaces the root
                // rather than being pushed.
                Assert.IsType<NoInternetPage>(Application.Current.MainPage);
            }
            finally
            {
                // This runs even when an assertion fails, so the network is not left off.
                host.Do("network on");
            }
        }
    }
}
