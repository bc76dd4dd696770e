/*
 * Builds the main media view from files on disk. The constructor resets the cache, deletes the
 * MediaView temp folder, seeds an empty data folder with demo content and scans the data folder on
 * a worker thread. Subfolders become FolderItem entries, and the files of one folder become media
 * view models that are added to MediaList on the dispatcher. Selecting a folder clears the list
 * and rescans. _currentFolder discards additions still queued from an earlier scan.
 * NavigationCommand moves SelectedIndex with wrap-around and reports each change through
 * SelectedIndexChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Norbezo.Models;
using Norbezo.Utils;
using Norbezo.ViewModels;
using MediaView.Helper;
using MediaView.Model;
using Prism.Commands;

namespace MediaView.ViewModel
{
    public class MainWindowViewModel:BaseViewModel
    {
        /// <summary>
        /// Hard-coded backslashes make these Windows paths. DataFolder ends in a separator so that
        /// ManageDemo can append child names by plain concatenation.
        /// </summary>
        public static string TempFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                          "\\Bellabex\\MediaView\\Temp\\";

        public static string DataFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                                          "\\MediaView\\";
        /// <summary>
        /// Raised by the SelectedIndex setter on every assignment, even when the value has not
        /// changed.
        /// </summary>
        public event EventHandler<int> SelectedIndexChanged;
        public ICommand OnSelectionFolderChange { get; set; }

        private int _selectedIndex;
        private bool _onLoading;
        private ObservableCollection<AMediaViewModel> _mediaList;
        private ObservableCollection<FolderItem> _folders;
        private bool _isEmpty;
        private bool _onDemo;

        public bool OnDemo
        {
            get => _onDemo;
            set
            {
                _onDemo = value;
                OnPropertyChanged("OnDemo");
            } 
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
                SelectedIndexChanged?.Invoke(this, value);
            }
        }

        public ICommand NavigationCommand { get; set; }

        public ObservableCollection<AMediaViewModel> MediaList
        {
            get { return _mediaList; }
            set
            {
                _mediaList = value;
                OnPropertyChanged("MediaList");
            }
        }

        public ObservableCollection<FolderItem> Folders
        {
            get => _folders;
            set
            {
                _folders = value;
                OnPropertyChanged("Folders");
            }
        }

        public bool IsEmpty
        {
            get { return _isEmpty; }
            set
            {
                _isEmpty = value;
                OnPropertyChanged("IsEmpty");
            }
        }

        public bool OnLoading
        {
            get { return _onLoading; }
            set
            {
                _onLoading = value;
                OnPropertyChanged("OnLoading");
            }
        }

        private bool _isScrollable;

        public bool IsScrollable
        {
            get => _isScrollable;
            set
            {
                _isScrollable = value;
                OnPropertyChanged("IsScrollable");
            }
        }
        
        
        /// <summary>
        /// Read by the queued callbacks in PopulateWithFiles, so items from a folder that is no
        /// longer selected are dropped when they reach the UI thread.
        /// </summary>
        private string _currentFolder;

        /// <summary>
        /// OnDemo is stored before ManageDemo runs because ManageDemo reads it. ManageDemo runs
        /// synchronously before the scan starts, so the scan finds any files it seeded.
        /// </summary>
        public MainWindowViewModel(bool onDemo)
        {
            CacheManager.Initialize(TempFolder);
            CacheManager.SetNewCache();

            // Clears the PDF copies that PdfViewModel writes here when rasterizing the original
            // path throws FormatException.
            if (Directory.Exists(Path.GetTempPath()+"MediaView\\"))
            {
                Directory.Delete(Path.GetTempPath()+"MediaView\\",true);
            }
            
            MediaList = new ObservableCollection<AMediaViewModel>();
            NavigationCommand = new DelegateCommand<EDirection?>(OnNavigationRequested);
            
            
            
            OnDemo = onDemo;
            
            ManageDemo();
            OnLoading = true;
            
            
            // The scan runs on a thread-pool thread. Collection changes go through
            // Dispatcher.BeginInvoke, while property setters such as OnLoading are called directly
            // from this thread.
            Task.Run(() =>
            {
                if (Directory.Exists(DataFolder))
                {
                     string[] folderCollection = Directory.GetDirectories(DataFolder);
                    // Two or more subfolders build the folder bar. Exactly one subfolder loads its
                    // files without tabs. No subfolders loads the files directly in DataFolder
                    // under an empty name, which makes PopulateWithFiles skip the folder filter.
                    if (folderCollection.Length>1)
                    {
                        Folders = new ObservableCollection<FolderItem>();
                        for (int i = 0, length = folderCollection.Length; i < length; i++)
                        {
                            FolderItem fi = new FolderItem
                            {
                                Name = Path.GetFileName(folderCollection[i]),
                            };

                            // The last index is tested first. With two folders, index 0 is First
                            // and index 1 is Last, and middle folders keep the default Rank. Only
                            // index 0 starts selected.
                            if (i == length-1)
                            {
                                fi.Rank = EButtonState.Last;
                            }else if (i == 0)
                            {
                                fi.Rank = EButtonState.First;
                                fi.IsSelected = true;
                            }
                            
                            
                            Application.Current.Dispatcher.BeginInvoke(
                                DispatcherPriority.Background,
                                new Action(() =>
                                {
                                    Folders.Add(fi);
                                }));
                        }

                        _currentFolder = Path.GetFileName(folderCollection[0]);
                        PopulateWithFiles(Directory.GetFiles(folderCollection[0]),Path.GetFileName(folderCollection[0]));
                    }
                    else if (folderCollection.Length == 1)
                    {
                        _currentFolder = Path.GetFileName(folderCollection[0]);
                        PopulateWithFiles(Directory.GetFiles(folderCollection[0]), Path.GetFileName(folderCollection[0]));
                    }
                    else
                    {
                        PopulateWithFiles(Directory.GetFiles(DataFolder), string.Empty);
                    }

                    OnLoading = false;
                }
                else
                {
                    IsEmpty = true;
                    Directory.CreateDirectory(DataFolder);
                }
            });

            OnSelectionFolderChange = new DelegateCommand<FolderItem>(OnFolderSelection);
        }

        /// <summary>
        /// Seeds DataFolder from Resources\DemoDatas, relative to the working directory, only when
        /// DataFolder has no files and no subfolders. Each demo subfolder is copied file by file,
        /// skipping files that already exist. The Guide folder is ensured whenever OnDemo is set,
        /// whether or not seeding happened.
        /// </summary>
        private void ManageDemo()
        {
            if (!Directory.Exists(DataFolder))
            {
                Directory.CreateDirectory(DataFolder);
            }

            var directories = Directory.GetDirectories(DataFolder);
            
            if (Directory.GetFiles(DataFolder).Length == 0 && directories.Length == 0)
            {
                foreach (var d in Directory.GetDirectories("Resources\\DemoDatas"))
                {
                    var folderName = Path.GetFileName(d);
                    if (!Directory.Exists(DataFolder + folderName))
                    {
                        Directory.CreateDirectory(DataFolder + folderName);
                    }
                    foreach (var f in Directory.GetFiles(d))
                    {
                        if (!File.Exists(DataFolder + folderName +"\\"+Path.GetFileName(f)))
                        {
                            File.Copy(f,DataFolder + folderName+"\\"+Path.GetFileName(f));
                        }
                    }
                }

                foreach (var f in Directory.GetFiles("Resources\\DemoDatas"))
                {
                    if (!File.Exists(DataFolder + "DemoDatas\\" + Path.GetFileName(f)))
                    {
                        File.Copy(f,DataFolder + Path.GetFileName(f));
                    }
                }
            }

            if (OnDemo && !Directory.Exists(DataFolder + "Guide"))
            {
                Directory.CreateDirectory(DataFolder + "Guide");
            }
        }
        
        /// <summary>
        /// When this runs as a command on the UI thread, the callbacks queued by the new scan
        /// cannot run until _currentFolder has been updated below. Only items from the new folder
        /// are therefore added. The loop selects every folder whose Name matches.
        /// </summary>
        private void OnFolderSelection(FolderItem folder)
        {
            OnLoading = true;
            IsEmpty = false;
            MediaList.Clear();
            Task.Run(() =>
            {
                PopulateWithFiles(Directory.GetFiles(Path.Combine(DataFolder, folder.Name)), folder.Name);
                OnLoading = false;
            });
            foreach(FolderItem fi in Folders)
            {
                fi.IsSelected = false;
                if (fi.Name == folder.Name)
                {
                    fi.IsSelected = true;
                }
            }

            _currentFolder = folder.Name;

        }
        
        /// <summary>
        /// Files are sorted by name and resolved on the calling thread through
        /// ItemHelper.ResolveExtension, and null results are skipped. Each callback adds an item
        /// only if its MediaPath is not already in MediaList and the name still matches
        /// _currentFolder or is empty. SelectedIndex is reset to 0 immediately, usually before the
        /// queued additions run.
        /// </summary>
        private void PopulateWithFiles(string[] files, string name)
        {
            files = files.OrderBy(Path.GetFileName).ToArray();

            // IsEmpty is only ever set true here. If every file resolves to null, the list stays
            // empty while IsEmpty remains false.
            if (files.Length == 0)
            {
                IsEmpty = true;
            }
            
            foreach (var file in files)
            {
                var media = ItemHelper.ResolveExtension(file);
                if (media != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(
                        DispatcherPriority.Background,
                        new Action(() =>
                        {
                            if (MediaList.FirstOrDefault(m => m.MediaPath == media.MediaPath)==null)
                            {
                                if (name == _currentFolder ||name == string.Empty)
                                {
                                    MediaList.Add(media);    
                                }
                            }
                            
                        }));
                }
            }

            SelectedIndex = 0;
        }
        
        /// <summary>
        /// With 5 items, Left at index 0 gives 4 and Right at index 4 gives 0. A null direction or
        /// any other value changes nothing. On an empty list, Left gives -1 and Right gives 0.
        /// </summary>
        private void OnNavigationRequested(EDirection? direction)
        {
            if (direction == null)
                return;

            if (direction == EDirection.Left)
            {
                SelectedIndex = SelectedIndex - 1 < 0 ? MediaList.Count - 1 : SelectedIndex - 1;
            }
            else if (direction == EDirection.Right)
            {
                SelectedIndex = SelectedIndex + 1 > MediaList.Count - 1 ? 0 : SelectedIndex + 1;
            }
        }
    }
}
