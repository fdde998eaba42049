// The phone's devices behind the stand-ins: dialogs, toasts and the loading overlay on the screen, the photo picker
// and camera (a picture's file path read from the next input line), the dialer, launcher, browser, maps, vibration
// and sound as printed lines.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Messaging;
using Plugin.SimpleAudioPlayer;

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
        }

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
            public bool CanMakePhoneCall => true;
            public void MakePhoneCall(string number, string name = null) => host.Print("[call] " + number);
        }

        class AudioPlayer : ISimpleAudioPlayer
        {
            readonly Host host;
            string file;
            public AudioPlayer(Host host) { this.host = host; }
            public bool Load(string fileName) { file = fileName; return true; }
            public void Play() => host.Print("[sound] " + file);
        }
    }
}
