/*
 * Defines the video media view model; its Initialize does nothing, so its state is whatever
 * AMediaViewModel and the caller set, such as MediaPath.
 */
namespace MediaView.ViewModel
{
    public class VideoViewModel : AMediaViewModel
    {
        public override void Initialize()
        {
        }
    }
}
