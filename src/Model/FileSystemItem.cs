/*
 * Holds one bindable file-system entry: its path, classified type, display name and whether that
 * type is supported. Setters go through SetProperty, which raises PropertyChanged only when the
 * value actually changes.
 */
using System.Linq;
using System.IO;
using Prism.Mvvm;
using MediaView.Manager;

namespace MediaView.Model
{
    public class FileSystemItem : BindableBase
    {
        #region FIELD
        private string _name;
        private ItemType _type;
        private string _fullPath;
        private bool? _isOpened;
        private bool _isSupported;
        #endregion

        #region PROPERTIES
        public string Name { get => _name; set => SetProperty(ref _name, value); }
        public ItemType Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }
        public string FullPath
        {
            get => _fullPath;
            set => SetProperty(ref _fullPath, value);
        }
        public bool? IsOpened
        {
            get => _isOpened;
            set => SetProperty(ref _isOpened, value);
        }
        public bool IsSupported
        {
            get => _isSupported;
            set => SetProperty(ref _isSupported, value);
        }
        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Without an explicit type, the path is classified by FileSystemItemManager.
        /// </summary>
        public FileSystemItem(string fullPath) : this(fullPath, FileSystemItemManager.GetItemType(fullPath)) { }

        public FileSystemItem(string fullPath, ItemType type)
        {
            FullPath = fullPath;
            Type = type;
            Name = GetLastFolder(fullPath);
            // Only ItemType.Unknown counts as unsupported.
            IsSupported = Type == ItemType.Unknown ? false : true;
        }

        #endregion

        #region PRIVATE METHODS
        private static string GetLastFolder(string path)
        {
            // Trailing separators are removed first so a folder path still yields its own name.
            // "C:\Photos\" becomes "C:\Photos" and then "Photos", while a drive root "C:\" yields
            // "C:".
            path = path.TrimEnd(Path.DirectorySeparatorChar);
            string[] result = path.Split(Path.DirectorySeparatorChar);
            return result.Any() ? result[result.Count() - 1] : string.Empty;
        }
        #endregion
    }
}
