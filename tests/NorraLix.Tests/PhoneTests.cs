using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace NorraLix.Tests
{
    /// <summary>The phone stand-in's own program, driven by a piped script as a person at a terminal would.</summary>
    public class PhoneTests
    {
        [Fact]
        public void ScriptedTapsAndTypingReachThePageFromTheFirstScreen()
        {
            var start = new ProcessStartInfo("dotnet", typeof(Phone.Host).Assembly.Location)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.Environment["NORRALIX_API"] = Backend.Url;
            start.Environment["NORRALIX_SETTINGS"] = Path.Combine(Path.GetTempPath(), $"norralix-phone-{Guid.NewGuid():N}.json");
            using (var phone = Process.Start(start))
            {
                // Sign-up's button checks the GSM first, then the e-mail: typing the GSM moves it on.
                phone.StandardInput.Write("tap Üye Ol\ntap Üye Ol\ntap 1\ntype 2 5321112233\ntap Üye Ol\n");
                phone.StandardInput.Close();
                var output = phone.StandardOutput.ReadToEnd();
                Assert.True(phone.WaitForExit(60000));

                var home = output.IndexOf("Merhaba!");
                var gsm = output.IndexOf("GSM alanı boş geçilemez.");
                var email = output.IndexOf("Email alanı boş geçilemez.");
                Assert.True(home >= 0 && gsm > home && email > gsm, output);
            }
        }
    }
}
