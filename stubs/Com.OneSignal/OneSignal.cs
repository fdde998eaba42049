// Stand-in for the Com.OneSignal package, written from the app's callers in src/ (App.xaml.cs, StartPageViewModel).
// No push service is here: tags are kept in memory (Tags), and the host delivers an opened notification with
// Open, which reaches the handler given to HandleNotificationOpened.
using System;
using System.Collections.Generic;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal
{
    public static class OneSignal
    {
        static readonly Dictionary<string, string> tags = new Dictionary<string, string>();
        internal static Action<OSNotificationOpenedResult> opened;

        public static IOneSignal Current { get; } = new Client();

        public static IReadOnlyDictionary<string, string> Tags => tags;

        public static void Open(OSNotificationOpenedResult result) => opened?.Invoke(result);

        class Client : IOneSignal
        {
            public void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel) { }

            public OneSignalBuilder StartInit(string appId) => new OneSignalBuilder();

            public void RegisterForPushNotifications() { }

            /// <summary>
            /// Tags are merged into the in-memory Tags dictionary, with a later value replacing an
            /// earlier one for the same key. The real SDK sends them to the OneSignal server
            /// instead.
            /// </summary>
            public void SendTags(IDictionary<string, string> keyValues)
            {
                foreach (var pair in keyValues)
                    tags[pair.Key] = pair.Value;
            }
        }
    }
}

namespace Com.OneSignal.Abstractions
{
    public interface IOneSignal
    {
        void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel);
        OneSignalBuilder StartInit(string appId);
        void RegisterForPushNotifications();
        void SendTags(IDictionary<string, string> keyValues);
    }

    public class OneSignalBuilder
    {
        Action<OSNotificationOpenedResult> opened;

        /// <summary>
        /// This stub ignores the settings and the in-focus display option from the next method. The
        /// real builder applies them when EndInit starts the SDK.
        /// </summary>
        public OneSignalBuilder Settings(Dictionary<string, bool> settings) => this;

        public OneSignalBuilder InFocusDisplaying(OSInFocusDisplayOption display) => this;

        public OneSignalBuilder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler)
        {
            opened = handler;
            return this;
        }

        public void EndInit() => OneSignal.opened = opened;
    }

    public enum LOG_LEVEL
    {
        NONE,
        VERBOSE
    }

    public enum OSInFocusDisplayOption
    {
        Notification
    }

    public static class IOSSettings
    {
        public const string kOSSettingsKeyAutoPrompt = "kOSSettingsKeyAutoPrompt";
        public const string kOSSettingsKeyInAppLaunchURL = "kOSSettingsKeyInAppLaunchURL";
    }

    public class OSNotificationOpenedResult
    {
        public OSNotificationAction action { get; set; }
        public OSNotification notification { get; set; }
    }

    public class OSNotificationAction
    {
        public string actionID { get; set; }
    }

    public class OSNotification
    {
        public OSNotificationPayload payload { get; set; }
    }

    public class OSNotificationPayload
    {
        public Dictionary<string, object> additionalData { get; set; }
    }
}
