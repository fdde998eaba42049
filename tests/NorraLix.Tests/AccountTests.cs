/*
 * Drives the app's account screens through a Phone.Host, whose text commands such as "tap",
 * "type", "back" and "show" return the screen as text, and checks the outcome both on screen and
 * in the backend through Backend. Each test makes its own member with Backend.Member and starts
 * the app with TestApp.Start, signed in when given credentials. Most tests then open MyAccountPage
 * as the main page through AtMyAccount. Backend-bound steps go through Wait, and alerts are read
 * and closed with Alert. App.CurrentCustomer, App.CurrentVendor and Settings are read afterwards
 * to check the session.
 */
using System;
using System.Linq;
using System.Threading;
using NorraLix.Helpers;
using NorraLix.Views.Account;
using Xamarin.Forms;
using Xunit;

namespace NorraLix.Tests
{
    public class AccountTests
    {
        // A step that waits for an answer looks again until the text shows.
        static string Wait(Phone.Host host, string command, string text)
        {
            var screen = host.Do(command);
            // Tries "show" up to 50 times 100 ms apart, about five seconds in all, and returns
            // every reading joined, so a text that showed in any reading is found even if the
            // screen has moved on.
            for (var i = 0; i < 50 && !screen.Contains(text); i++)
            {
                Thread.Sleep(100);
                screen += host.Do("show");
            }
            return screen;
        }

        // What the bottom bar's "Hesabım" does, once the start page has opened home.
        static Phone.Host AtMyAccount(string user = null, string password = null)
        {
            var host = TestApp.Start(user, password);
            // Replaces the page TestApp.Start showed with MyAccountPage inside a NavigationPage,
            // set through host.Main.
            host.Main.Invoke(() => Application.Current.MainPage = new NavigationPage(new MyAccountPage()));
            host.Do("show");
            return host;
        }

        static void Alert(Phone.Host host, string command, string message)
        {
            // Fails the test if the message, preceded by "| ", is not seen within Wait's tries;
            // tapping Tamam then closes the alert before the next step.
            Assert.Contains("| " + message, Wait(host, command, "| " + message));
            host.Do("tap Tamam");
        }

        [Fact]
        public void SignUpShowsEachCheckInOrderThenCreatesTheMember()
        {
            var taken = Backend.Member();
            // A number the backend has not seen: "59" plus the last eight digits of the clock
            // ticks. For example, ticks ending 0012345678 give 5912345678, ten digits with no
            // leading 0.
            var user = "59" + (DateTime.Now.Ticks % 100000000).ToString("00000000");
            var host = AtMyAccount();
            host.Do("tap Kayıt Ol");
            // The steps build on each other: each types one field and keeps what earlier steps
            // typed, and the value typed gets the form past the previous check. The list therefore
            // follows the form's order of checks, and a reordered step would meet another message.
            // The email built from taken.User is expected to count as registered.
            var steps = new (string Type, string Message)[]
            {
                (null, "GSM alanı boş geçilemez."),
                ("type 2 0532111223", "GSM numarasını başında 0 olmadan giriniz"),
                ("type 2 532111223", "Email alanı boş geçilemez."),
                ("type 3 uye" + taken.User + "@example.com", "Lütfen GSM numaranızı kontrol ediniz."),
                ("type 2 " + taken.User, "İsim alanı boş geçilemez."),
                ("type 4 Ali", "Soyisim alanı boş geçilemez."),
                ("type 5 Veli", "Şifreniz uyuşmamaktadır."),
                ("type 6 123", "Şifre uzunluğu minimum 6 karakter olmalıdır."),
                ("type 6 123456", "Bu telefon numarası sisteme kayıtlıdır."),
                ("type 2 " + user, "Bu e-posta adresi sisteme kayıtlıdır. Lütfen başka bir e-posta adresi belirtiniz."),
                ("type 3 ali.veli." + user + "@example.com", "Tebrikler... Kaydınız oluşturuldu."),
            };
            foreach (var step in steps)
            {
                if (step.Type != null) host.Do(step.Type);
                Alert(host, "tap Üye Ol", step.Message);
            }

            // The backend gives a token for the new number with password 123456, so the member was
            // really created.
            Assert.Contains("Giriş Yap", host.Do("show"));
            Assert.NotNull(Backend.Token(user, "123456"));
        }

        [Fact]
        public void LogInRefusesAWrongPasswordThenOpensHomeAsTheMember()
        {
            var member = Backend.Member();
            var host = AtMyAccount();
            host.Do("tap Giriş Yap");
            // The three alerts come in this order: empty number, empty password, then a refused
            // wrong password, which leaves no customer set.
            Alert(host, "tap 5", "GSM numarası boş geçilemez.");
            host.Do("type 2 " + member.User);
            Alert(host, "tap 5", "Şifre boş geçilemez.");
            host.Do("type 3 Yanlis1");
            Alert(host, "tap 5", "Giriş yapılamadı. Lütfen bilgilerinizi kontrol ediniz.");
            Assert.Null(App.CurrentCustomer);

            host.Do("type 3 " + member.Password);
            // The "[sound] graceful.mp3" line in the screen text is the sign waited on that login
            // has finished.
            Wait(host, "tap 5", "[sound] graceful.mp3");

            Assert.Equal(member.CustomerId, App.CurrentCustomer.id);
            Assert.Equal(member.User, Settings.UserName);
            Assert.NotEqual("", Settings.Token);
            // No modal page may be left on the main page's stack.
            host.Main.Invoke(() => Assert.Empty(Application.Current.MainPage.Navigation.ModalStack));
        }

        [Fact]
        public void LogOutClearsTheSessionAndShowsTheGuestBlock()
        {
            var member = Backend.Member();
            var host = AtMyAccount(member.User, member.Password);
            var screen = host.Do("show");
            Assert.Contains("Çıkış Yap", screen);
            Assert.DoesNotContain("Kayıt Ol", screen);

            host.Do("tap Çıkış Yap");
            // The page is built again after logout, so the assertions read a page made with the
            // cleared session.
            host.Main.Invoke(() => Application.Current.MainPage = new NavigationPage(new MyAccountPage()));
            screen = host.Do("show");

            Assert.Null(App.CurrentCustomer);
            // Logout leaves Settings.Token an empty string, not null.
            Assert.Equal("", Settings.Token);
            Assert.Contains("Kayıt Ol", screen);
            Assert.DoesNotContain("Çıkış Yap", screen);
        }

        [Fact]
        public void CompanyIsPostedWithItsChecksThenUpdated()
        {
            var member = Backend.Member();
            var host = AtMyAccount(member.User, member.Password);
            host.Do("tap Firma Bilgilerim");
            // Tapping 7 before a city is picked gives only a toast, so no Tamam follows.
            Assert.Contains("[toast] Lütfen il seçiniz", host.Do("tap 7"));
            // As in sign-up, each step fills one more field; the messages give the order of the
            // required checks.
            var steps = new (string Type, string Message)[]
            {
                (null, "Firma Adı alanı zorunludur."),
                ("type Firma Adı Ali Tesisat", "Telefon alanı zorunludur."),
                ("type Telefon 5321112233", "İş Açıklama alanı zorunludur."),
                ("type İş Açıklama Su tesisatı", "Adres alanı zorunludur."),
                ("type Adres Merkez Mah. 1", "İl alanı zorunludur."),
            };
            foreach (var step in steps)
            {
                if (step.Type != null) host.Do(step.Type);
                Alert(host, "tap Kaydet", step.Message);
            }
            // Each list is waited for before its entry is tapped; 7 and 8 are handled the same
            // way.
            Wait(host, "tap 6", "Ankara");
            host.Do("tap Ankara");
            Alert(host, "tap Kaydet", "İlçe alanı zorunludur.");
            Wait(host, "tap 7", "Çankaya");
            host.Do("tap Çankaya");
            Wait(host, "tap 8", "Tadilat");
            var screen = host.Do("tap Tadilat");
            Assert.Contains("İl | Ankara", screen);
            Assert.Contains("İlçe | Çankaya", screen);
            Assert.Contains("Kategori | Tadilat", screen);

            // The first save posts the company: vendor_id becomes non-zero and App.CurrentVendor
            // holds the same id.
            Alert(host, "tap Kaydet", "Bilgileriniz Kaydedildi.");
            var vendorId = App.CurrentCustomer.vendor_id;
            Assert.NotEqual(0, vendorId);
            Assert.Equal(vendorId, App.CurrentVendor.Id);

            // A second save updates: the message changes, vendor_id stays, and the backend holds
            // the new phone and the district.
            host.Do("type Telefon 5320000000");
            Alert(host, "tap Kaydet", "Bilgileriniz Güncellendi.");
            Assert.Equal(vendorId, App.CurrentCustomer.vendor_id);
            var saved = Backend.Send("GET", "/api/vendors/" + vendorId, null)["vendors"][0];
            Assert.Equal("5320000000", (string)saved["phone"]);
            Assert.Equal("Çankaya", (string)saved["district_name"]);
            Assert.Contains("Kurumsal", host.Do("back"));
        }

        [Fact]
        public void ANewCityClearsTheDistrictUntilOneIsPicked()
        {
            var member = Backend.Member(vendor: true);
            var host = AtMyAccount(member.User, member.Password);
            Wait(host, "tap Firma Bilgilerim", "Firma Adı: Firma");
            Wait(host, "tap 6", "İzmir");
            var screen = host.Do("tap İzmir");
            // A new city resets the district to Seçiniz, so saving stops at the district check
            // instead of keeping the old one.
            Assert.Contains("İlçe | Seçiniz", screen);

            Alert(host, "tap Kaydet", "İlçe alanı zorunludur.");
        }

        [Fact]
        public void CompanyCheckOpensTheFormWithItsPickersForAMemberWithoutOne()
        {
            var member = Backend.Member();
            var host = TestApp.Start(member.User, member.Password);
            // The check that request pages run before sending (internal, so reached by name).
            host.Main.Post(() => typeof(NorraLix.ViewModels.BaseViewModel).GetMethod("CheckCompanyInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(new NorraLix.ViewModels.Account.MyAccountPageViewModel(), null));
            Assert.Contains("Firma bilgisine ulaşılamadı. Hızlıca ekleme yapmak ister misiniz?", host.Do("show"));
            host.Do("tap Evet");
            Assert.Contains("FİRMA BİLGİLERİM", host.Do("show"));

            Assert.Contains("İzmir", Wait(host, "tap 6", "İzmir"));
            Assert.Contains("İl | İzmir", host.Do("tap İzmir"));
        }

        [Fact]
        public void ProfileIsCheckedAndSaved()
        {
            var member = Backend.Member();
            var host = AtMyAccount(member.User, member.Password);
            Wait(host, "tap Profilim", ": Üye");
            // "type 2" with no text empties field 2.
            host.Do("type 2");
            Assert.Contains("[toast] Ad alanı boş bırakılamaz", host.Do("tap Kaydet"));

            host.Do("type 2 Ahmet");
            host.Do("type 4 ahmet" + member.User + "@example.com");
            // Wait stops at the first toast, which must be the success one.
            Assert.Contains("[toast] Bilgileriniz güncellendi.", Wait(host, "tap Kaydet", "[toast]"));

            var saved = Backend.Send("GET", "/api/getcustomerbyusername/" + member.User, null)["customers"][0];
            Assert.Equal("Ahmet", (string)saved["first_name"]);
            Assert.Equal("Ahmet", App.CurrentCustomer.first_name);
        }

        [Fact]
        public void PasswordChangeChecksTheFormAndTheOldPassword()
        {
            var member = Backend.Member();
            var host = AtMyAccount(member.User, member.Password);
            host.Do("tap Şifre Değişikliği");
            // The local checks come in this order: new password empty, old password empty, new
            // passwords not matching; the wrong old password is refused later, so that step uses
            // Wait.
            Assert.Contains("[toast] Yeni şifre alanı boş geçilmez", host.Do("tap Kaydet"));
            host.Do("type 3 Yeni123");
            Assert.Contains("[toast] Eski şifre alanı boş geçilmez", host.Do("tap Kaydet"));
            host.Do("type 2 Yanlis1");
            Assert.Contains("[toast] Yeni şifreleriniz uyuşmuyor", host.Do("tap Kaydet"));
            host.Do("type 4 Yeni123");
            Assert.Contains("[toast] Var olan şifrenizi hatalı girdiniz.", Wait(host, "tap Kaydet", "[toast]"));

            host.Do("type 2 " + member.Password);
            // Success returns to the account page, waited for by its Çıkış Yap.
            var screen = Wait(host, "tap Kaydet", "Çıkış Yap");

            Assert.Contains("[toast] Şifre değiştirme işlemi başarılı", screen);
            Assert.Contains("Çıkış Yap", screen);
            Assert.NotNull(Backend.Token(member.User, "Yeni123"));
            Assert.Null(Backend.Token(member.User, member.Password));
        }

        [Fact]
        public void AnUnauthorisedPutLogsTheMemberOut()
        {
            var member = Backend.Member(vendor: true);
            var host = AtMyAccount(member.User, member.Password);
            Wait(host, "tap Profilim", ": Üye");
            // The token is replaced after the profile has loaded, so the save goes out with a
            // token the backend refuses.
            Settings.Token = "gecersiz";

            var screen = Wait(host, "tap Kaydet", "[toast]");

            // The refusal ends the whole session and leaves HomePage as the navigation page's
            // current page.
            Assert.Contains("[toast] Lütfen sisteme giriş yapınız.", screen);
            Assert.Null(App.CurrentCustomer);
            Assert.Null(App.CurrentVendor);
            Assert.Equal("", Settings.CustomerInfo);
            host.Main.Invoke(() => Assert.IsType<NorraLix.Views.Home.HomePage>(((NavigationPage)Application.Current.MainPage).CurrentPage));
        }

        [Fact]
        public void AboutUsAndTheApplicationPagesOpen()
        {
            var member = Backend.Member();
            var host = AtMyAccount(member.User, member.Password);
            Assert.Contains("Genç LANREZO", host.Do("tap Hakkımızda"));
            Assert.Contains("Başvuru Formu", host.Do("tap 1"));
            // Links are checked through the "[open]" lines the taps add to the screen text.
            Assert.Contains("[open] http://forms.youth-association.example/form/3", host.Do("tap Başvuru Formu"));
            Assert.Contains("[open] http://forms.youth-association.example", host.Do("tap E-Hizmetler"));
            Assert.Contains("[open] http://www.youth-association.example", host.Do("tap Web Sitesi"));

            string source = null;
            // The page is built directly, and its single FormsWebView is read from the first child
            // of its content, so a change to that layout breaks these casts.
            host.Main.Invoke(() => source = ((StackLayout)((StackLayout)new ApplicationToBelvoZaPage().Content).Children[0]).Children
                .OfType<Xam.Plugin.WebView.Abstractions.FormsWebView>().Single().Source);
            Assert.Equal("http://forms.example", source);
        }
    }
}
