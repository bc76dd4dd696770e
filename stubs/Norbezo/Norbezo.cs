// Stand-in for Norbezo (the same library as Dymbrary under another name): the view-model base,
// the button and direction enums, and the cache folder manager.
using System;
using System.ComponentModel;
using System.IO;

namespace Norbezo.ViewModels
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public enum EButtonState
    {
        Normal,
        First,
        Last
    }
}

namespace Norbezo.Models
{
    public enum EDirection
    {
        Left,
        Right
    }
}

namespace Norbezo.Utils
{
    public static class CacheManager
    {
        private static string _root;

        public static string CurrentCache { get; private set; }

        public static void Initialize(string root)
        {
            _root = root;
        }

        /// <summary>Creates a new empty folder under the root and makes it the current cache.</summary>
        public static void SetNewCache()
        {
            CurrentCache = Directory.CreateDirectory(Path.Combine(_root, Guid.NewGuid().ToString("N"))).FullName;
        }
    }
}
