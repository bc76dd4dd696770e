namespace MediaView.ViewModel
{
    /// <summary>
    /// Image viewer model with no setup of its own; MediaPath is set by ItemHelper.
    /// </summary>
    public class ImageViewModel : AMediaViewModel
    {
        public override void Initialize()
        {
        }
    }
}
