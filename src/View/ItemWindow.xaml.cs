/*
 * Code-behind of the browser window; MainWindow sets its view model.
 */
using System.Windows;

namespace MediaView.View
{
    public partial class ItemWindow : Window
    {
        public ItemWindow()
        {
            InitializeComponent();
        }
    }
}
