// Stand-in for the Xamarin.Essentials package (its netstandard build throws off-phone), written from the app's
// callers in src/: vibration, launcher, browser, maps and connectivity. The device part is the host's:
// each call hands PhoneHost.Perform a verb and its detail, and the host sets the network state.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class PhoneHost
    {
        /// <summary>(verb, detail): ("vibrate", ms), ("open", url), ("browser", url), ("map", "lat,lon").</summary>
        public static Action<string, string> Perform;
    }

    public static class Vibration
    {
        public static void Vibrate(double duration) =>
            PhoneHost.Perform?.Invoke("vibrate", duration.ToString(CultureInfo.InvariantCulture));
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            PhoneHost.Perform?.Invoke("open", uri);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri) => OpenAsync(uri.OriginalString);
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            PhoneHost.Perform?.Invoke("browser", uri);
            return Task.CompletedTask;
        }
    }

    public static class Map
    {
        public static Task OpenAsync(Location location, MapLaunchOptions options)
        {
            PhoneHost.Perform?.Invoke("map", string.Format(CultureInfo.InvariantCulture, "{0},{1}", location.Latitude, location.Longitude));
            return Task.CompletedTask;
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class MapLaunchOptions
    {
        public NavigationMode NavigationMode { get; set; }
    }

    public enum NavigationMode
    {
        Driving
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; private set; } = NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>The host sets the network state; the app hears of it through ConnectivityChanged.</summary>
        public static void SetNetworkAccess(NetworkAccess access)
        {
            NetworkAccess = access;
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access));
        }
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;

        public NetworkAccess NetworkAccess { get; }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public class FeatureNotSupportedException : Exception
    {
    }

    public class PermissionException : Exception
    {
    }
}
