/*
 * Turns an image file path into a small WPF BitmapImage for XAML bindings. Convert opens the file
 * and ComputeThumbnailSize picks a size within 140x110 that keeps the aspect ratio. GDI+ then
 * renders the thumbnail, and GetImageStream re-encodes it as PNG in memory and loads it into a
 * BitmapImage. The file stream and GDI+ images are released before Convert returns, so the
 * returned bitmap must already hold its own pixels. ProvideValue returns the object itself, so one
 * instance serves as both markup extension and converter.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.IO;
using System.Drawing;
using System.Windows.Media.Imaging;

namespace MediaView.Converter
{
    public class FilePathToThumbnailConverter : MarkupExtension, IValueConverter
    {
        public static FilePathToThumbnailConverter Instance { get; } = new FilePathToThumbnailConverter();
        private FilePathToThumbnailConverter() { }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        /// <summary>
        /// Scales down to fit 140x110 keeping aspect ratio, driven by the tighter bound; smaller
        /// images keep their size. For example 1000x500 becomes 140x70, and 300x600 becomes 55x110.
        /// </summary>
        private void ComputeThumbnailSize(Image img, out int width, out int height)
        {
            /* Default width and height */
            int defaultwidth = 140;
            int defaultheight = 110;

            /* Original width and height of image file */
            width = img.Width;
            height = img.Height;

            /* Change the width and height only if image is above 140x110 */
            if (img.Height > defaultheight || img.Width > defaultwidth)
            {
                // Compares aspect ratios by cross-multiplying instead of dividing; it is true when
                // height/width is at least 110/140, so height is the limiting side. For 300x600,
                // 600*140 = 84000 >= 300*110 = 33000 takes the height branch; for 1000x500, 70000
                // < 110000 takes the width branch.
                if (img.Height * defaultwidth >= img.Width * defaultheight)
                {
                    var ratio = img.Height / (double)defaultheight;
                    height = defaultheight;
                    // The cast truncates toward zero. For example, 500x700 gives ratio 700/110 ≈
                    // 6.36, and 500/6.36 ≈ 78.6 becomes width 78.
                    width = (int)(img.Width / ratio);
                }
                else
                {
                    var ratio = img.Width / (double)defaultwidth;
                    width = defaultwidth;
                    height = (int)(img.Height / ratio);
                }
            }
        }

        private BitmapImage GetImageStream(Image thumb)
        {
            using (var thumbstream = new MemoryStream())
            {
                thumb.Save(thumbstream, System.Drawing.Imaging.ImageFormat.Png);
                // Save leaves the position at the end of the stream, so it is rewound before
                // BitmapImage reads it.
                thumbstream.Position = 0;

                var bitmapImage = new System.Windows.Media.Imaging.BitmapImage();

                bitmapImage.BeginInit();
                // OnLoad makes EndInit read the whole stream at once, so the bitmap stays usable
                // after the using block disposes the MemoryStream.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = thumbstream;
                bitmapImage.EndInit();

                return bitmapImage;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast happens before the try, so a non-string value throws to the caller. A null
            // string instead fails inside the try when the FileStream is built, and Convert
            // returns null.
            string path = (string)value;
            FileStream fileStream = null;
            Image image = null, thumb = null;

            try
            {
                fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);

                image = Image.FromStream(fileStream);
                ComputeThumbnailSize(image, out int width, out int height);

                thumb = image.GetThumbnailImage(width, height, null, new System.IntPtr());
                
                return GetImageStream(thumb);
            }
            catch (Exception)
            {
                // Any failure, such as a missing file or an undecodable image, gives the binding
                // null instead of an exception.
                return null;
            }
            finally
            {
                // Runs after both the return and the catch. The BitmapImage was fully loaded in
                // GetImageStream, so disposing image and thumb here leaves it intact.
                fileStream?.Close();
                image?.Dispose();
                thumb?.Dispose();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
