// Stand-in for the FFImageLoading package's FFImageLoading.Helpers namespace, written from the app's callers in src/:
// two view models import it (using) and use nothing of it.
namespace FFImageLoading.Helpers
{
    /// <summary>Gives the imported namespace a type; nothing uses it.</summary>
    public static class ImportMarker
    {
    }
}
