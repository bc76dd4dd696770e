/*
 * Checks that a new MainWindowViewModel fills an empty data folder with the demo data and leaves a
 * non-empty one alone. It also checks that slideshow navigation wraps at both ends.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using MediaView.ViewModel;
using Norbezo.Models;
using Xunit;

namespace MediaView.Tests
{
    public class MainWindowViewModelTests
    {
        private static readonly string DemoDatas = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "DemoDatas");

        public MainWindowViewModelTests()
        {
            // ManageDemo reads Resources\DemoDatas from the working directory, the program's folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // Both folders are static, so each test sets fresh ones; the trailing separator lets
            // the tests join names by plain concatenation.
            MainWindowViewModel.TempFolder = TempFolder.Create() + Path.DirectorySeparatorChar;
            MainWindowViewModel.DataFolder = TempFolder.Create() + Path.DirectorySeparatorChar;
        }

        private static string[] Entries(string folder)
        {
            // Gives each entry's path relative to the folder, sorted. TrimStart removes the
            // separator left after DemoDatas, which has no trailing one, so DemoDatas\X\a.jpg
            // becomes X\a.jpg.
            return Directory.GetFileSystemEntries(folder, "*", SearchOption.AllDirectories)
                .Select(e => e.Substring(folder.Length).TrimStart(Path.DirectorySeparatorChar)).OrderBy(e => e).ToArray();
        }

        [Fact]
        public void AFirstRunCopiesTheDemoFoldersAndAddsTheGuideInDemo()
        {
            new MainWindowViewModel(true);

            // Makes sure there are demo folders to copy, so the comparison below checks a real
            // copy.
            Assert.NotEmpty(Directory.GetDirectories(DemoDatas));
            // Demo mode adds one top-level Guide entry beside the copied demo entries.
            Assert.Equal(Entries(DemoDatas).Concat(new[] { "Guide" }).OrderBy(e => e),
                Entries(MainWindowViewModel.DataFolder));
        }

        [Fact]
        public void AFolderThatHoldsAFileIsLeftAsItWas()
        {
            File.WriteAllText(MainWindowViewModel.DataFolder + "mine.txt", "");

            new MainWindowViewModel(false);

            Assert.Equal(new[] { "mine.txt" }, Entries(MainWindowViewModel.DataFolder));
        }

        [Fact]
        public void NavigationWrapsAroundBothEnds()
        {
            var viewModel = new MainWindowViewModel(false)
            {
                MediaList = new ObservableCollection<AMediaViewModel> { new ImageViewModel(), new ImageViewModel(), new ImageViewModel() },
                SelectedIndex = 2
            };

            // With three items, Right from the last index, 2, wraps to 0, and Left from 0 wraps
            // back to 2.
            viewModel.NavigationCommand.Execute(EDirection.Right);
            Assert.Equal(0, viewModel.SelectedIndex);
            viewModel.NavigationCommand.Execute(EDirection.Left);
            Assert.Equal(2, viewModel.SelectedIndex);
        }
    }
}
