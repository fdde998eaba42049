// Stand-in for the Syncfusion.Licensing assembly, written from the app's callers in src/ (App.xaml.cs).
using System;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        static bool told;

        /// <summary>No key is valid here: every call leaves the controls unlicensed, and the first one says so.</summary>
        public static void RegisterLicense(string licenseKey)
        {
            if (told)
                return;
            told = true;
            Console.WriteLine("Syncfusion bileşenleri lisanssız çalışıyor / Syncfusion controls are unlicensed.");
        }
    }
}
