/*
 * Checks how ItemHelper maps a path to a media view model, and how CloneItem copies placement from
 * one item to another.
 */
using System.Windows;
using MediaView.Helper;
using MediaView.ViewModel;
using Xunit;

namespace MediaView.Tests
{
    public class ItemHelperTests
    {
        [WpfFact]
        public void AnImageOrAVideoGetsItsViewModelAndOtherFilesNone()
        {
            // The upper-case extension still resolves to an image, and MediaPath keeps the path
            // exactly as it was given.
            var image = ItemHelper.ResolveExtension("photo.JPG");
            var video = ItemHelper.ResolveExtension("film.mp4");

            Assert.IsType<ImageViewModel>(image);
            Assert.Equal("photo.JPG", image.MediaPath);
            Assert.IsType<VideoViewModel>(video);
            Assert.Equal("film.mp4", video.MediaPath);
            // A note file has no media view model, so ResolveExtension returns null.
            Assert.Null(ItemHelper.ResolveExtension("notes.txt"));
        }

        [Fact]
        public void ACloneIsPlaced50ToTheRightWithTheSameSettings()
        {
            var source = new ImageViewModel
            {
                Center = new Point(10, 20), CanMove = true, CanScale = true, Width = 300, Height = 200, Orientation = 90
            };
            var clone = new ImageViewModel();

            source.CloneItem(clone);

            // Only the centre changes: x goes from 10 to 60 and y stays 20, while the other
            // settings are copied unchanged.
            Assert.Equal(new Point(60, 20), clone.Center);
            Assert.True(clone.CanMove);
            Assert.True(clone.CanScale);
            Assert.Equal(300, clone.Width);
            Assert.Equal(200, clone.Height);
            Assert.Equal(90, clone.Orientation);
        }
    }
}
