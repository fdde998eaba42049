/*
 * Supplies the shared test fixtures. Backend starts the Api assembly once per process on a free
 * loopback port and seeds members, tokens and records over HTTP. Reading Backend.Url runs its
 * static initializer, which points Constraints.BaseUrl and NORRALIX_API at the server before app
 * code runs. TestApp.Start points Settings at a new file, clears the App statics, optionally
 * writes what a login saves, then shows until home is up; Top reads the visible page on the main
 * thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NorraLix.Helpers;
using Xamarin.Forms;

namespace NorraLix.Tests
{
    /// <summary>stubs/Api started in-process on a free loopback port; the app's Constraints.BaseUrl points at it.</summary>
    public static class Backend
    {
        /// <summary>
        /// This is initialised by Start on first use of Backend, and every later read returns the
        /// same address.
        /// </summary>
        public static readonly string Url = Start();
        static int members;

        static string Start()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the OS choose a free port. The listener is stopped so that the API can
            // bind that port itself.
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            var entry = System.Reflection.Assembly.Load("Api").EntryPoint;
            // A background thread keeps the blocking entry point from holding the test process
            // open, and the log-level argument limits server output to warnings.
            new Thread(() => entry.Invoke(null, new object[] { new[] { "--urls", url, "--Logging:LogLevel:Default=Warning" } })) { IsBackground = true }.Start();
            using (var client = new HttpClient())
                for (var i = 0; ; i++)
                {
                    // Polls until the server answers with success. Connection errors come wrapped
                    // in AggregateException from .Result and are retried every 50 ms up to 200
                    // times, about ten seconds; after that the exception escapes.
                    try { if (client.GetAsync(url).Result.IsSuccessStatusCode) break; }
                    catch (AggregateException) when (i < 200) { Thread.Sleep(50); }
                }
            Environment.SetEnvironmentVariable("NORRALIX_API", url);
            Constraints.BaseUrl = url;
            return url;
        }

        /// <summary>A new member signed up through the API; with vendor, also a saved company.</summary>
        public static (string User, string Password, int CustomerId) Member(bool vendor = false)
        {
            var n = Interlocked.Increment(ref members);
            // User names have ten digits. For example, process id 12345 and the 7th member give 5,
            // then 345, then 000007: 5345000007.
            var user = $"5{Environment.ProcessId % 1000:000}{n:000000}";
            var customer = Send("POST", "/api/customers", null, new { customer = new { username = user, email = $"uye{user}@example.com", first_name = "Üye", last_name = n.ToString(), password = "Sifre123", active = true } });
            var id = (int)customer["customers"][0]["id"];
            // The company is applied for with the new member's own token.
            if (vendor)
                Send("POST", "/api/apply_vendor", Token(user, "Sifre123"), new { name = $"Firma {n}", phone = "5321112233", address = "Atatürk Cad. 1", description = "Tadilat işleri", city_id = 6, district_id = 601, category_id = 620 });
            return (user, "Sifre123", id);
        }

        public static string Token(string user, string password)
        {
            using (var client = new HttpClient())
            {
                // Sends a password grant as form data, and reads access_token from the JSON reply.
                var form = new StringContent($"grant_type=password&username={user}&password={password}", Encoding.UTF8, "application/x-www-form-urlencoded");
                return (string)JObject.Parse(client.PostAsync(Url + "/token", form).Result.Content.ReadAsStringAsync().Result)["access_token"];
            }
        }

        public static JObject Send(string method, string path, string token, object body = null)
        {
            using (var client = new HttpClient())
            {
                var request = new HttpRequestMessage(new HttpMethod(method), Url + path);
                if (token != null) request.Headers.Authorization = new AuthenticationHeaderValue("bearer", token);
                if (body != null) request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                var response = client.SendAsync(request).Result;
                // Any non-success status throws, so a failed seed stops the test at this call.
                response.EnsureSuccessStatusCode();
                var json = response.Content.ReadAsStringAsync().Result;
                // A reply that is not a JSON object, such as an empty body or an array, gives
                // null.
                return json.StartsWith("{") ? JObject.Parse(json) : null;
            }
        }
    }

    /// <summary>Starts the app in the phone stand-in, as a guest or with a saved session.</summary>
    public static class TestApp
    {
        public static Phone.Host Start(string user = null, string password = null)
        {
            _ = Backend.Url;
            // Each start uses a new settings file name, so a test does not see the previous test's
            // stored session.
            Environment.SetEnvironmentVariable("NORRALIX_SETTINGS", Path.Combine(Path.GetTempPath(), $"norralix-test-{Guid.NewGuid():N}.json"));
            App.CurrentCustomer = null;
            App.CurrentVendor = null;
            if (user != null)
            {
                // What a login leaves behind: the token, the user name and the customer's JSON.
                Settings.Token = Backend.Token(user, password);
                Settings.UserName = user;
                // The customer record is fetched by user name and stored on one line, as a login
                // would leave it.
                Settings.CustomerInfo = Backend.Send("GET", "/api/getcustomerbyusername/" + user, null)["customers"][0].ToString(Formatting.None);
            }
            var host = new Phone.Host();
            host.Start();
            // The start page opens home once the saved session has loaded: a test begins there.
            for (var i = 0; i < 50 && !(Application.Current.MainPage is NavigationPage page && page.RootPage is Views.Home.HomePage); i++)
                host.Do("show");
            return host;
        }

        /// <summary>The page on top: the last modal page, else the navigation stack's top.</summary>
        public static Page Top(this Phone.Host host)
        {
            Page top = null;
            // A modal page sits above the navigation stack, so it is returned first.
            // NavigationStack.Last throws if that stack is empty.
            host.Main.Invoke(() => top = Application.Current.MainPage.Navigation.ModalStack.LastOrDefault()
                                         ?? Application.Current.MainPage.Navigation.NavigationStack.Last());
            return top;
        }
    }
}
