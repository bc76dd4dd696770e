/*
 * Checks how FileSystemItemManager classifies paths into ItemType kinds, and how FileSystemItem
 * gets its name and support flag, using empty files in a new temporary folder.
 */
using System.IO;
using MediaView.Manager;
using MediaView.Model;
using Xunit;

namespace MediaView.Tests
{
    public class ClassificationTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty folder.
        /// </summary>
        private readonly string _folder = TempFolder.Create();

        [Fact]
        public void AnExistingFolderIsAnExplorableFolder()
        {
            Assert.Equal(ItemType.Folder, FileSystemItemManager.GetItemType(_folder));
            Assert.True(FileSystemItemManager.IsExplorable(ItemType.Folder));
        }

        /// <summary>
        /// The upper-case name expects the same kind as the lower-case one, so extension matching
        /// must ignore case.
        /// </summary>
        [Theory]
        [InlineData("photo.jpg", ItemType.Image)]
        [InlineData("PHOTO.PNG", ItemType.Image)]
        [InlineData("film.mp4", ItemType.Video)]
        [InlineData("guide.pdf", ItemType.Pdf)]
        [InlineData("lettre.docx", ItemType.Doc)]
        [InlineData("comptes.xlsx", ItemType.Excel)]
        [InlineData("notes.txt", ItemType.Note)]
        [InlineData("piece.stl", ItemType.ThreeD)]
        [InlineData("page.html", ItemType.Web)]
        [InlineData("archive.xyz", ItemType.Unknown)]
        public void AFileGetsTheKindOfItsExtension(string name, ItemType expected)
        {
            var path = Path.Combine(_folder, name);
            // The file is empty, so the expected kind rests on the name's extension alone.
            File.WriteAllText(path, "");

            Assert.Equal(expected, FileSystemItemManager.GetItemType(path));
            // No file kind, Unknown included, opens as a listing.
            Assert.False(FileSystemItemManager.IsExplorable(expected));
        }

        [Fact]
        public void AnItemIsNamedAfterItsLastSegmentAndSupportedUnlessUnknown()
        {
            // The trailing separator must not give an empty name; the expected name is the
            // folder's last segment.
            var folder = new FileSystemItem(_folder + Path.DirectorySeparatorChar);
            var unknown = new FileSystemItem(Path.Combine(_folder, "archive.xyz"), ItemType.Unknown);

            Assert.Equal(Path.GetFileName(_folder), folder.Name);
            Assert.Equal(ItemType.Folder, folder.Type);
            Assert.True(folder.IsSupported);
            Assert.False(unknown.IsSupported);
        }
    }
}
