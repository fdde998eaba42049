// Stand-in for the Xamarin.Forms.Maps package (geocoding only), written from the app's callers in src/.
// No geocoding service is here: the host turns an address into positions through Host; unset, there is no result.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.Maps
{
    public class Geocoder
    {
        public static Func<string, IEnumerable<Position>> Host;

        public Task<IEnumerable<Position>> GetPositionsForAddressAsync(string address) =>
            Task.FromResult(Host?.Invoke(address) ?? Enumerable.Empty<Position>());
    }

    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }
}
