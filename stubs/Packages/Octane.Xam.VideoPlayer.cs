// Stand-in for the Octane.Xam.VideoPlayer package: a plain view; no video is played here.
namespace Octane.Xam.VideoPlayer
{
    public class VideoPlayer : Xamarin.Forms.View
    {
        public bool DisplayControls { get; set; }
    }
}
