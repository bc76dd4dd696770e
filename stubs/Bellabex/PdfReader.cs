// Stand-in for the Bellabex PDF reader module: the book reader keeps the list of page images.
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Bellabex.Modules.PdfReader.ViewModel
{
    public class BookReaderViewModel
    {
        public ObservableCollection<string> Pages { get; } = new ObservableCollection<string>();

        /// <summary>
        /// Reloads the pages from the images of the folder, named 1.jpeg, 2.jpeg, ... in page order.
        /// </summary>
        public void AddToReader(string folder)
        {
            Pages.Clear();
            foreach (var page in Directory.GetFiles(folder)
                         .OrderBy(f => int.TryParse(Path.GetFileNameWithoutExtension(f), out var n) ? n : int.MaxValue))
            {
                Pages.Add(page);
            }
        }
    }
}
