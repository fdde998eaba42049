// Stand-in for the Plugin.Messaging package (Xam.Plugins.Messaging), written from the app's caller in src/
// (VendorDetailPage): the phone dialer. The dialer is the host's: it sets Current to its own IMessaging.
namespace Plugin.Messaging
{
    public static class CrossMessaging
    {
        public static IMessaging Current { get; set; }
    }

    public interface IMessaging
    {
        IPhoneCallTask PhoneDialer { get; }
    }

    public interface IPhoneCallTask
    {
        bool CanMakePhoneCall { get; }
        void MakePhoneCall(string number, string name = null);
    }
}
