/*
 * Picks the thumbnail template for a FileSystemItem according to its ItemType. Each template is
 * found by a ComponentResourceKey under ItemWindow, starting from the container's resources. Hard
 * drives, folders, other drives and images have their own keys, and every other type falls back to
 * "FileThumb".
 */
using System.Windows;
using System.Windows.Controls;
using MediaView.Model;
using MediaView.View;

namespace MediaView.DataTemplateSelector
{
    public class ThumbSelector:System.Windows.Controls.DataTemplateSelector
    {
        public DataTemplate HardDriveThumb { get; set; }
        public DataTemplate FolderThumb { get; set; }
        public DataTemplate FileThumb { get; set; } 
        public DataTemplate UsbThumb { get; set; }
        

        /// <summary>
        /// Templates are looked up as resources keyed on ItemWindow, not read from the properties
        /// above.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FileSystemItem thumb = item as FileSystemItem;
            FrameworkElement element = container as FrameworkElement;
            if(element==null)
            {
                return null;
            }
            // Items that are not FileSystemItem objects, null included, get the folder template.
            if (thumb == null)
            {
                return element.FindResource(new ComponentResourceKey(typeof(ItemWindow), "FolderThumb")) as DataTemplate;
            }
            switch (thumb.Type)
            {
                case ItemType.HardDrive:
                    return element.FindResource(new ComponentResourceKey(typeof(ItemWindow), "HardDriveThumb")) as DataTemplate; 
                case ItemType.Folder:
                    return element.FindResource(new ComponentResourceKey(typeof(ItemWindow), "FolderThumb")) as DataTemplate;
                case ItemType.OtherDrive:
                    return element.FindResource(new ComponentResourceKey(typeof(ItemWindow), "UsbThumb")) as DataTemplate;
                case ItemType.Image:
                    // "ImageThumb" has no matching property on this class; it exists only as a
                    // resource key.
                    return element.FindResource(new ComponentResourceKey(typeof(ItemWindow), "ImageThumb")) as DataTemplate;
                default:
                    // Covers documents, PDFs, videos, Unknown and any other value.
                    return element.FindResource(new ComponentResourceKey(typeof(ItemWindow), "FileThumb")) as DataTemplate;
            }
            
        }
    }

    
}
