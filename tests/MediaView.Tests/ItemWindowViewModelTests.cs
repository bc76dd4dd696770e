/*
 * Drives the browser view model through its commands: it opens a folder, an image and a drive
 * root, and it goes up.
 */
using System.IO;
using System.Linq;
using MediaView.Model;
using MediaView.ViewModel;
using Xunit;

namespace MediaView.Tests
{
    public class ItemWindowViewModelTests
    {
        /// <summary>
        /// xUnit builds this anew for each test, so each test starts on the list of drives.
        /// </summary>
        private readonly ItemWindowViewModel _viewModel = new ItemWindowViewModel();

        private static string FolderWithAnAlbumAndAPhoto()
        {
            var folder = TempFolder.Create();
            Directory.CreateDirectory(Path.Combine(folder, "Albums"));
            File.WriteAllText(Path.Combine(folder, "photo.png"), "");
            return folder;
        }

        [Fact]
        public void AnOpenedFolderListsItsEntriesAndUpGoesToItsParent()
        {
            var folder = FolderWithAnAlbumAndAPhoto();

            _viewModel.OpenCommand.Execute(new FileSystemItem(folder));
            // Entries are ordered by name, so the folder Albums comes before photo.png, and each
            // entry gets its kind from its path.
            Assert.Equal(new[] { ("Albums", ItemType.Folder), ("photo.png", ItemType.Image) },
                _viewModel.Items.Select(i => (i.Name, i.Type)));

            _viewModel.UpCommand.Execute(null);
            // A temporary folder is not a drive root, so Up lists its parent.
            Assert.Equal(Path.GetDirectoryName(folder), _viewModel.CurrentPath);
        }

        [WpfFact]
        public void AnOpenedImageIsShown()
        {
            _viewModel.OpenCommand.Execute(new FileSystemItem(FolderWithAnAlbumAndAPhoto()));

            // After the name ordering, index 1 is photo.png.
            _viewModel.OpenCommand.Execute(_viewModel.Items[1]);

            Assert.IsType<ImageViewModel>(_viewModel.Media);
            Assert.Equal(_viewModel.Items[1].FullPath, _viewModel.Media.MediaPath);
        }

        [Fact]
        public void UpFromADriveRootGoesBackToTheDrives()
        {
            var drives = _viewModel.Items.Select(i => i.FullPath).ToArray();
            // First throws when no listed entry is classed as a drive, and the test then fails on
            // that machine.
            var drive = _viewModel.Items.First(i => i.Type == ItemType.HardDrive || i.Type == ItemType.OtherDrive);

            _viewModel.OpenCommand.Execute(drive);
            Assert.Equal(drive.FullPath, _viewModel.CurrentPath);
            _viewModel.UpCommand.Execute(null);

            // PathCheck.IsFolder is false for a drive root, so Up goes back to the drives, listed
            // in the same order.
            Assert.Null(_viewModel.CurrentPath);
            Assert.Equal(drives, _viewModel.Items.Select(i => i.FullPath));
        }
    }
}
