/*
 * Checks that the thumbnail converter scales an image file down and keeps its proportions.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using MediaView.Converter;
using Xunit;

namespace MediaView.Tests
{
    public class FilePathToThumbnailConverterTests
    {
        [WpfFact]
        public void AnImageFileGivesAThumbnailScaledIntoTheBox()
        {
            var path = Path.Combine(TempFolder.Create(), "wide.png");
            using (var image = new Bitmap(1000, 500))
            {
                image.Save(path, ImageFormat.Png);
            }

            var thumb = (BitmapSource)FilePathToThumbnailConverter.Instance.Convert(path, null, null, null);

            // 1000 by 500 is 2:1, so a width of 140 gives a height of 70.
            Assert.Equal(140, thumb.PixelWidth);
            Assert.Equal(70, thumb.PixelHeight);
        }
    }
}
