/*
 * Builds a media view model from a file path by its extension, and copies layout settings from one
 * explorer item onto another.
 */
using System.Windows;
using MediaView.ViewModel;

namespace MediaView.Helper
{
    public static class ItemHelper
    {
        public static AMediaViewModel ResolveExtension(string path)
        {
            AMediaViewModel result = null;
            // The three checks are independent and run in order, so a path matching more than one
            // ends with the later match. A path matching none gives null.
            if (Dymbrary.Utils.PathCheck.IsPdf(path))
            {
                result = new PdfViewModel(path);
            }
            if (Dymbrary.Utils.PathCheck.IsImage(path))
            {
                result = new ImageViewModel() { MediaPath = path };
            }
            if (Dymbrary.Utils.PathCheck.IsVideo(path))
            {
                result = new VideoViewModel() { MediaPath = path };
            }
            return result;
        }

        
        public static void CloneItem(this IExploryonItem cloneable, IExploryonItem newItem)
        {
            // The copy sits 50 units to the right of the source at the same height. Movement,
            // scaling, size and orientation are copied as they are.
            newItem.Center = new Point(cloneable.Center.X + 50, cloneable.Center.Y);
            newItem.CanMove = cloneable.CanMove;
            newItem.CanScale = cloneable.CanScale;
            newItem.Width = cloneable.Width;
            newItem.Height = cloneable.Height;
            newItem.Orientation = cloneable.Orientation;
        }
    }
}
