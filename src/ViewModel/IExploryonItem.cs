using System.Windows;

namespace MediaView.ViewModel
{
    /// <summary>
    /// Placement of an item on a surface, as ItemHelper.CloneItem copies it.
    /// </summary>
    public interface IExploryonItem
    {
        Point Center { get; set; }
        bool CanMove { get; set; }
        bool CanScale { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        double Orientation { get; set; }
    }
}
