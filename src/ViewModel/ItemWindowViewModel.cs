using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Dymbrary.Utils;
using MediaView.Helper;
using MediaView.Manager;
using MediaView.Model;
using Norbezo.ViewModels;
using Prism.Commands;

namespace MediaView.ViewModel
{
    /// <summary>
    /// View model for the browser window: starts on the machine's drives, lists the entries of an
    /// opened drive or folder and shows an opened media file.
    /// </summary>
    public class ItemWindowViewModel : BaseViewModel
    {
        private ObservableCollection<FileSystemItem> _items;
        private string _currentPath;
        private AMediaViewModel _media;

        public ObservableCollection<FileSystemItem> Items
        {
            get => _items;
            set { _items = value; OnPropertyChanged("Items"); }
        }

        /// <summary>
        /// The listed drive or folder; null while the drives are listed.
        /// </summary>
        public string CurrentPath
        {
            get => _currentPath;
            set { _currentPath = value; OnPropertyChanged("CurrentPath"); }
        }

        public AMediaViewModel Media
        {
            get => _media;
            set { _media = value; OnPropertyChanged("Media"); }
        }

        public ICommand OpenCommand { get; set; }
        public ICommand UpCommand { get; set; }

        public ItemWindowViewModel()
        {
            OpenCommand = new DelegateCommand<FileSystemItem>(Open);
            UpCommand = new DelegateCommand(Up);
            ShowDrives();
        }

        private void ShowDrives()
        {
            CurrentPath = null;
            Items = new ObservableCollection<FileSystemItem>(DriveInfo.GetDrives().Select(d => new FileSystemItem(d.Name)));
        }

        private void List(string path)
        {
            CurrentPath = path;
            Items = new ObservableCollection<FileSystemItem>(Directory.GetFileSystemEntries(path).OrderBy(Path.GetFileName).Select(p => new FileSystemItem(p)));
        }

        /// <summary>
        /// A drive or folder is listed; another supported entry is shown when ItemHelper knows its
        /// media type.
        /// </summary>
        private void Open(FileSystemItem item)
        {
            // A double-click beside the entries gives no item.
            if (item == null) return;
            if (FileSystemItemManager.IsExplorable(item.Type))
            {
                List(item.FullPath);
            }
            else if (item.IsSupported)
            {
                Media = ItemHelper.ResolveExtension(item.FullPath);
            }
        }

        /// <summary>
        /// Goes to the parent folder; from a drive's root back to the drives.
        /// </summary>
        private void Up()
        {
            if (CurrentPath == null) return;
            if (PathCheck.IsFolder(CurrentPath)) List(Directory.GetParent(CurrentPath).FullName);
            else ShowDrives();
        }
    }
}
