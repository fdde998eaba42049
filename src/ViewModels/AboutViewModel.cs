/*
 * Supplies the About screen's title and a command that opens a fixed web page in the device
 * browser.
 */
using System;
using System.Windows.Input;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorraLix.ViewModels {
    public class AboutViewModel : BaseViewModel {
        public AboutViewModel() {
            Title = "About";

            OpenWebCommand = new Command(async () => await Browser.OpenAsync("https://xamarin.com"));
        }

        public ICommand OpenWebCommand { get; }
    }
}
