// The phone's devices behind the stand-ins: dialogs, toasts and the loading overlay on the screen, the photo picker
// and camera (a picture's file path read from the next input line), the dialer, launcher, browser, maps, vibration
// and sound as printed lines, and the geocoder for the places stubs/Api knows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Messaging;
using Plugin.SimpleAudioPlayer;
using Xamarin.Forms.Maps;

namespace Phone
{
    static class Devices
    {
        public static void Install(Host host)
        {
            UserDialogs.Instance = new Dialogs(host);
            CrossMedia.Current = new Media(host);
            CrossMessaging.Current = new Messaging(host);
            CrossSimpleAudioPlayer.Current = new AudioPlayer(host);
            Xamarin.Essentials.PhoneHost.Perform = (verb, detail) => host.Print($"[{verb}] {detail}");
            Geocoder.Host = address => Places.Where(p => address.EndsWith(p.Key)).OrderByDescending(p => p.Key.Length).Select(p => p.Value).Take(1);
        }

        /// <summary>The phone's geocoding service, for the districts and cities of stubs/Api/seed.json at their real
        /// positions: an address ending "District/City" gets its district's position, else one ending in a known city gets
        /// the city's; any other address gets no result.</summary>
        static readonly Dictionary<string, Position> Places = new Dictionary<string, Position>
        {
            ["Ankara"] = new Position(39.93, 32.86),
            ["Çankaya/Ankara"] = new Position(39.91, 32.85),
            ["Keçiören/Ankara"] = new Position(39.98, 32.87),
            ["Yenimahalle/Ankara"] = new Position(39.97, 32.81),
            ["İstanbul"] = new Position(41.01, 28.98),
            ["Kadıköy/İstanbul"] = new Position(40.99, 29.03),
            ["Beşiktaş/İstanbul"] = new Position(41.04, 29.01),
            ["Üsküdar/İstanbul"] = new Position(41.02, 29.02),
            ["Şişli/İstanbul"] = new Position(41.06, 28.99),
            ["İzmir"] = new Position(38.42, 27.14),
            ["Konak/İzmir"] = new Position(38.42, 27.13),
            ["Karşıyaka/İzmir"] = new Position(38.46, 27.11),
            ["Bornova/İzmir"] = new Position(38.47, 27.22),
        };

        class Closer : IDisposable
        {
            readonly Action close;
            public Closer(Action close) { this.close = close; }
            public void Dispose() => close();
        }

        class Dialogs : IUserDialogs
        {
            readonly Host host;
            public Dialogs(Host host) { this.host = host; }

            IDisposable Show(string title, string message, params (string, Action)[] choices)
            {
                var dialog = new Host.Dialog { Text = string.Join("\n", new[] { title, message }.Where(s => !string.IsNullOrEmpty(s))) };
                dialog.Choices.AddRange(choices);
                host.Main.Post(() => host.Dialogs.Add(dialog));
                return new Closer(() => host.Main.Post(() => host.Dialogs.Remove(dialog)));
            }

            public IDisposable Alert(string message, string title = null, string okText = null) =>
                Show(title, message, (okText ?? "Tamam", null));

            /// <summary>
            /// This stub ignores the cancel token. Acr.UserDialogs instead closes the dialog when
            /// the token is cancelled.
            /// </summary>
            public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
            {
                var answer = new TaskCompletionSource<bool>();
                Show(title, message, (okText ?? "Tamam", () => answer.SetResult(true)), (cancelText ?? "İptal", () => answer.SetResult(false)));
                return answer.Task;
            }

            public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null) =>
                ConfirmAsync(config.Message, config.Title, config.OkText, config.CancelText, cancelToken);

            public IDisposable ActionSheet(ActionSheetConfig config) =>
                Show(config.Title, null, config.Options.Concat(config.Cancel == null ? new ActionSheetOption[0] : new[] { config.Cancel })
                                                       .Select(o => (o.Text, o.Action)).ToArray());

            /// <summary>
            /// This stub ignores the dismiss timer and only prints the toast. Acr.UserDialogs shows
            /// the toast on screen for that time.
            /// </summary>
            public void Toast(string message, TimeSpan? dismissTimer = null) => host.Print("[toast] " + message);
            public void Toast(ToastConfig config) => Toast(config.Message);
            public void ShowLoading(string title = null) => host.Main.Post(() => host.Loading = title ?? "");
            public void HideLoading() => host.Main.Post(() => host.Loading = null);
        }

        class Media : IMedia
        {
            readonly Host host;
            public Media(Host host) { this.host = host; }

            Task<MediaFile> Picture(string from)
            {
                var path = new TaskCompletionSource<string>();
                host.Print($"[{from}]");
                host.Main.Post(() => host.PathRequest = path);
                return path.Task.ContinueWith(t => t.Result == "" ? null : new MediaFile(t.Result, () => File.OpenRead(t.Result)));
            }

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Picture("gallery");
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Picture("camera");
        }

        class Messaging : IMessaging, IPhoneCallTask
        {
            readonly Host host;
            public Messaging(Host host) { this.host = host; }
            public IPhoneCallTask PhoneDialer => this;
            /// <summary>
            /// This stub always reports true. The real plugin checks whether the device can place
            /// calls.
            /// </summary>
            public bool CanMakePhoneCall => true;
            public void MakePhoneCall(string number, string name = null) => host.Print("[call] " + number);
        }

        class AudioPlayer : ISimpleAudioPlayer
        {
            readonly Host host;
            string file;
            public AudioPlayer(Host host) { this.host = host; }
            /// <summary>
            /// This stub only stores the name and reports success without reading the file. The
            /// real player returns false when the file cannot be loaded.
            /// </summary>
            public bool Load(string fileName) { file = fileName; return true; }
            public void Play() => host.Print("[sound] " + file);
        }
    }
}
