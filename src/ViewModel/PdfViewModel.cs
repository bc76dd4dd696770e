/*
 * Renders a PDF into page images for a book-style reader. Initialize writes every page at 150 dpi
 * as a numbered JPEG into a per-document folder under CacheManager.CurrentCache, or reuses that
 * folder if it already exists. Page paths go into ImageSourceCollection, and BookReader is
 * refreshed in batches. A separate in-memory path rasterizes single pages to Bitmap objects,
 * converts them to BitmapImage on the dispatcher, and keeps a three-slot ImageList window that
 * ProcessImage slides while scrolling.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Bellabex.Modules.PdfReader.ViewModel;
using Norbezo;
using Norbezo.Utils;
using Ghostscript.NET;
using Ghostscript.NET.Rasterizer;
using Prism.Commands;
using WPFMitsuControls;

namespace MediaView.ViewModel
{
    public class PdfViewModel:AMediaViewModel
    {
        /// <summary>
        /// ImageList holds in-memory page images for the sliding window. ImageSourceCollection
        /// holds the paths of cached JPEG pages.
        /// </summary>
        public ObservableCollection<BitmapSource> ImageList { get; set; }
        public ObservableCollection<string> ImageSourceCollection { get; set; }
         public string PdfDirectory { get; set; }
         public event EventHandler<int> ScrollEvent;
         public ICommand OnPdfSelectionCommand { get; set; }
         /// <summary>
         /// Init assigns this field directly, so no BookReader change notification is raised for
         /// the initial reader.
         /// </summary>
         private BookReaderViewModel _bookReader;
         private BookDisplayMode _displayMode;
         public BookReaderViewModel BookReader
         {
             get => _bookReader;
             set { _bookReader = value;
                 OnPropertyChanged("BookReader");}
         }
         
         private const int DesiredXDpi = 150; //set the desired X dpi
         private const int DesiredYDpi = 150; // set the desired Y dpi

         /// <summary>
         /// The library path is resolved against the current working directory when the object is
         /// created, not against the executable's folder.
         /// </summary>
         private readonly GhostscriptVersionInfo _dllInfo =
             new GhostscriptVersionInfo(Directory.GetCurrentDirectory() + "\\gsdll32.dll");
         /// <summary>
         /// Set from the rasterizer's page count, or from the number of files in a reused cache
         /// folder.
         /// </summary>
         public int NumberOfPage;
         public int CurrentPage;
         public int CurrentIndex;
         
         public PdfViewModel(string mediaPath)
         {
             Init(mediaPath);
         }
         /// <summary>
         /// MediaPath must be set before Initialize because the cache folder name is derived from
         /// it. Initialize works synchronously, so construction returns only after every page has
         /// been rendered or read from the cache.
         /// </summary>
         public void Init(string mediaPath)
         {
             ImageList = new ObservableCollection<BitmapSource>();
             ImageSourceCollection = new ObservableCollection<string>();
             _bookReader = new BookReaderViewModel();
             MediaPath = mediaPath;
             OnPdfSelectionCommand = new DelegateCommand(OnPdfSelection);
             Initialize();
         }

         
      private void OnPdfSelection()
      {
          
      }
         
         public override void Initialize()
         {
             // The cache folder is keyed on the file name without extension and a hash of the full
             // path, so two PDFs with the same name in different folders get their own cache.
             PdfDirectory = Path.Combine(CacheManager.CurrentCache,Path.GetFileNameWithoutExtension(MediaPath) + "_" + MediaPath.GetHashCode().ToString("x8"));
             // The folder's existence alone decides between rendering and reusing. In the reuse
             // branch, the page count is simply the file count.
             if (!Directory.Exists(PdfDirectory))
             {
                 Directory.CreateDirectory(PdfDirectory);
                 try
                 {
                     PdfToImageList(MediaPath);
                 }
                 catch (FormatException)
                 {
                     // The copy gets a random name in the temp MediaView folder but still renders
                     // into the same PdfDirectory. MainWindowViewModel deletes that temp folder
                     // when it is next constructed.
                     if (!Directory.Exists(Path.GetTempPath()+"MediaView\\"))
                     { 
                         Directory.CreateDirectory(Path.GetTempPath()+"MediaView\\");
                     }

                     string tempPath = Path.GetTempPath() + "MediaView\\"+Path.GetRandomFileName()+".pdf";
                     File.Copy(MediaPath, tempPath);
                     PdfToImageList(tempPath);
                 }
             }
             else
             {
                 try
                 {
                     // With 25 files, the loop adds 1.jpeg through 25.jpeg and calls AddToReader
                     // at i = 10, 20 and 25. Exceptions are printed, leaving the collection partly
                     // filled.
                     NumberOfPage = Directory.GetFiles(PdfDirectory).Length;
                     for (int i = 1; i < NumberOfPage +1; i++)
                     {
                         var filename = Path.Combine(PdfDirectory, (i + ".jpeg"));
                         Application.Current.Dispatcher.Invoke(() =>
                         {
                             ImageSourceCollection.Add(filename);
                         });
                         if (i % 10 == 0 || i == NumberOfPage)
                         {
                             Application.Current.Dispatcher.Invoke(() =>
                             {
                                 _bookReader.AddToReader(PdfDirectory);
                             });
                         }
                     }
                 }
                 catch (Exception e)
                 {
                         Console.WriteLine(e);
                 }
             }
         }
         
         
         
         /// <summary>
         /// Adds files in whatever order Directory.GetFiles returns, with no sort by page number.
         /// </summary>
         private void LoadImageCollection(string pdfDirectory)
         {
             var fileCollection = Directory.GetFiles(pdfDirectory);
             
             foreach (var file in fileCollection)
             {
                 Application.Current.Dispatcher.Invoke(() =>
                 {
                     ImageSourceCollection.Add(file);
                 });
             }
         }

         /// <summary>
         /// Pages are 1-based. A page whose JPEG already exists is not rendered again, but its path
         /// is still added. Dispatcher.Invoke blocks, so paths reach the collection in page order.
         /// </summary>
         private void PdfToImageList(string mediaPath)
         {
            
             using (var rasterizer = new GhostscriptRasterizer()) 
             {
                 rasterizer.Open(mediaPath, _dllInfo, true);
           
                 NumberOfPage = rasterizer.PageCount;
                 for (int i = 1; i < NumberOfPage +1; i++)
                 {
                     
                     var filename = Path.Combine(PdfDirectory, (i + ".jpeg"));

                     if (!File.Exists(filename))
                     {
                         var rasterizedPage = rasterizer.GetPage(DesiredXDpi, DesiredYDpi, i); //Call GetPage() to fetch the desired page

                         rasterizedPage.Save(filename, ImageFormat.Jpeg); //save the file to disk  
                         rasterizedPage.Dispose();
                     }
                     
                     Application.Current.Dispatcher.Invoke(() =>
                     {
                         ImageSourceCollection.Add(filename);
                     });
                     
                     if (i%10 == 0 || i == NumberOfPage)
                     {
                         Application.Current.Dispatcher.Invoke(() =>
                         {
                             _bookReader.AddToReader(PdfDirectory);
                         });
                     }
                     
                     
                     
                     
                 }
                 
             }
         }
         
         /// <summary>
         /// Renders at most the first three pages and queues each to BitmapUiThreadTask, which
         /// appends them to ImageList. For a 10-page document, progress is 20, 30 and 40.
         /// </summary>
         private void LoadPdfDocument(string mediaPath)
         {
             using (var rasterizer = new GhostscriptRasterizer()) 
             {
                 rasterizer.Open(mediaPath, _dllInfo, false); 
           
                 NumberOfPage = rasterizer.PageCount;
                 for (int i = 1; i < Math.Min(4,NumberOfPage + 1); i++)
                 {
                     // The page is cloned so the bitmap outlives the rasterizer and can be used on
                     // the UI thread; the rasterizer's own page is disposed.
                     var page = rasterizer.GetPage(DesiredXDpi, DesiredYDpi, i); //Call GetPage() to fetch the desired page
                     var rasterizedPage = (Bitmap)page.Clone();
                     page.Dispose();
                     int progress = 100 * (i + 1) / NumberOfPage;
                     BitmapThreadDelegate del = new BitmapThreadDelegate(BitmapUiThreadTask);
                     Application.Current.Dispatcher.BeginInvoke(
                         DispatcherPriority.Background, 
                         del, rasterizedPage, i, progress); 
                 }
                 rasterizer.Close();
             }
         }

         /// <summary>
         /// Runs on the UI thread because it appends to ImageList. CacheOption OnLoad decodes the
         /// image during EndInit, so the memory stream can be disposed afterwards. This method
         /// disposes the Bitmap it receives.
         /// </summary>
         public void BitmapUiThreadTask(Bitmap bitmap, int pageNr, int progress)
         {
             
             BitmapImage bi = new BitmapImage();
             
             using (MemoryStream ms = new MemoryStream())
             {
                 bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                 ms.Position = 0;
 
                 bi.BeginInit();
 
                 bi.StreamSource = ms;
                 bi.CacheOption = BitmapCacheOption.OnLoad;
                 bi.EndInit();
             }
             
             bitmap.Dispose();
             
             ImageList.Add(bi);

         }
 
         /// <summary>
         /// Does the same conversion but overwrites an existing slot, so ImageList must already
         /// hold at least index + 1 items.
         /// </summary>
         public void LoadThread(Bitmap bitmap, int index)
         {
             BitmapImage bi = new BitmapImage();
             
             using (MemoryStream ms = new MemoryStream())
             {
                 bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                 ms.Position = 0;
 
                 bi.BeginInit();
 
                 
                 bi.StreamSource = ms;
                 bi.CacheOption = BitmapCacheOption.OnLoad;
                 bi.EndInit();
             }
             bitmap.Dispose();
             GC.Collect();
             ImageList[index] = bi;
         }

         
         /// <summary>
         /// Each slot spans 800 units of offset: 1700 maps to slot 2 and 500 to slot 0. At slot 2,
         /// slots 1 and 2 shift down, page index CurrentPage + 3 fills slot 2, and CurrentPage
         /// advances. At slot 0 with CurrentPage above 0, slot 1 moves to slot 2 and slot 1 is
         /// reloaded. At the top, page indices 1 and then 0 are rendered into slot 0. Slot 1 only
         /// updates CurrentIndex.
         /// </summary>
         public void ProcessImage(double verticalOffset)
         {
             
             int newIndex = (int) (verticalOffset / 800);
             
             if (newIndex != CurrentIndex)
             {
                 if (newIndex == 2)
                 {
                     ImageList[0] = ImageList[1];
                     ImageList[1] = ImageList[2];
                     
                     LoadPdfPage(CurrentPage + newIndex+1,  2);
                     if (ScrollEvent != null)
                         ScrollEvent(this, newIndex);
                     CurrentPage++;

                     
                 }

                 if (newIndex == 0)
                 {
                     if (CurrentPage> 0)
                     {
                      ImageList[2] = ImageList[1];
                             
                      if (ScrollEvent != null)
                          ScrollEvent(this, newIndex);
                             
                      LoadPdfPage(CurrentPage, 1);
                     }
                     else
                     {
                         LoadPdfPage(1,  0);
                         LoadPdfPage(0,  0);
                     }
                     
                      CurrentPage = Math.Max(0, CurrentPage - 1);
                 }
                 CurrentIndex = newIndex;
             }
         
         }

         /// <summary>
         /// index is zero-based, since GetPage receives index + 1. Every call reopens the PDF and
         /// renders one page synchronously on the calling thread. LoadThread then disposes the
         /// cloned Bitmap on the dispatcher.
         /// </summary>
         private void LoadPdfPage(int index, int pos)
         {
             
             using (var rasterizer = new GhostscriptRasterizer())
             {
                 rasterizer.Open(MediaPath, _dllInfo, false);
                 var page = rasterizer.GetPage(DesiredXDpi, DesiredYDpi, index + 1);
                 var rasterizedPage = (Bitmap)page.Clone();
                 page.Dispose();
                 rasterizer.Close();
                 LoadThreadDelegate handler = new LoadThreadDelegate(LoadThread);
                 Application.Current.Dispatcher.BeginInvoke(
                     DispatcherPriority.Background,
                     handler,
                     rasterizedPage,
                     pos);
             }
         }

         // defines the signature of the delegate method
         private delegate void BitmapThreadDelegate(Bitmap bitmap, int pageNr, int progress);
         private delegate void LoadThreadDelegate(Bitmap bitmap, int index);
    }
}
