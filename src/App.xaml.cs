using System.Windows;
using MediaView.View;
using MediaView.ViewModel;

namespace MediaView
{
    /// <summary>
    /// The start: shows the licence splash screen, then on its first launch request the main
    /// window, in demo mode when the licence is not active.
    /// </summary>
    public partial class App : Application
    {
        private bool _launched;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var splashViewModel = new SplashScreenViewModel();
            var splash = new SplashScreenWindow { DataContext = splashViewModel };
            // A launch may be requested from a worker thread (config) or a timer; a later request
            // does nothing.
            splashViewModel.LaunchRequested += (sender, args) => Dispatcher.Invoke(() =>
            {
                if (_launched) return;
                _launched = true;
                MainWindow = new MainWindow { DataContext = new MainWindowViewModel(!splashViewModel.LicenseActive) };
                MainWindow.Show();
                splash.Close();
            });
            splash.Show();
            splashViewModel.Initialize();
        }
    }
}
