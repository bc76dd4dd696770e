/*
 * Code-behind of the main window; its browse handler opens a browser window.
 */
using System.Windows;
using MediaView.ViewModel;

namespace MediaView.View
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void OnBrowseClick(object sender, RoutedEventArgs e)
        {
            // Each click opens another browser window with a fresh view model, owned by this
            // window.
            new ItemWindow { Owner = this, DataContext = new ItemWindowViewModel() }.Show();
        }
    }
}
