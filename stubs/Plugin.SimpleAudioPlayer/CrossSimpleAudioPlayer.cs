// Stand-in for the Plugin.SimpleAudioPlayer package, written from the app's callers in src/: load a sound by file
// name and play it. The speaker is the host's: it sets Current to its own ISimpleAudioPlayer.
namespace Plugin.SimpleAudioPlayer
{
    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer Current { get; set; }
    }

    public interface ISimpleAudioPlayer
    {
        bool Load(string fileName);
        void Play();
    }
}
