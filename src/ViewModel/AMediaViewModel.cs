using System.IO;
using System.Windows;
using Norbezo.ViewModels;

namespace MediaView.ViewModel
{
    /// <summary>
    /// Base of the media items (image, video, PDF) shown in the slideshow and the browser.
    /// </summary>
    public abstract class AMediaViewModel : BaseViewModel, IExploryonItem
    {
        private string _mediaPath;

        public string MediaPath
        {
            get => _mediaPath;
            set
            {
                _mediaPath = value;
                OnPropertyChanged("MediaPath");
            }
        }

        /// <summary>
        /// File name shown by the overview strip's default template.
        /// </summary>
        public string Name => Path.GetFileName(MediaPath);

        public Point Center { get; set; }
        public bool CanMove { get; set; }
        public bool CanScale { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Orientation { get; set; }

        public abstract void Initialize();
    }
}
