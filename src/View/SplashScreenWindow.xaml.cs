/*
 * Code-behind of the splash screen; App sets its view model and closes it.
 */
using System.Windows;

namespace MediaView.View
{
    public partial class SplashScreenWindow : Window
    {
        public SplashScreenWindow()
        {
            InitializeComponent();
        }
    }
}
