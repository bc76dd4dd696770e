// Stand-in for the Bellabex splash screen module: the view-model plumbing the licence splash
// screen derives from, its buttons and its status texts.
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;

namespace Bellabex.Modules.SplashScreen.ViewModels
{
    public abstract class AbstractSplashScreenViewModel : BindableBase
    {
        protected string _welcomeText;
        private ObservableCollection<ButtonViewModel> _buttonCollection;
        private string _iconSource;
        private string _backgroundSource;
        private string _licenseKey;
        private bool _connected;
        private bool _downloadPossible;
        private bool _isLoading;
        private bool _keyNeeded;
        private bool _licenseActive;
        private string _licenseStatus;
        private int _timerValue;
        private bool _timerVisible;

        /// <summary>Raised by OnLaunchRequested; the program's start opens the main window.</summary>
        public event EventHandler LaunchRequested;

        public string WelcomeText { get => _welcomeText; set => SetProperty(ref _welcomeText, value); }
        public ObservableCollection<ButtonViewModel> ButtonCollection { get => _buttonCollection; set => SetProperty(ref _buttonCollection, value); }
        public string IconSource { get => _iconSource; set => SetProperty(ref _iconSource, value); }
        public string BackgroundSource { get => _backgroundSource; set => SetProperty(ref _backgroundSource, value); }
        public string LicenseKey { get => _licenseKey; set => SetProperty(ref _licenseKey, value); }
        public bool Connected { get => _connected; set => SetProperty(ref _connected, value); }
        public bool DownloadPossible { get => _downloadPossible; set => SetProperty(ref _downloadPossible, value); }
        public bool IsLoading { get => _isLoading; set => SetProperty(ref _isLoading, value); }
        public bool KeyNeeded { get => _keyNeeded; set => SetProperty(ref _keyNeeded, value); }
        public bool LicenseActive { get => _licenseActive; set => SetProperty(ref _licenseActive, value); }
        public string LicenseStatus { get => _licenseStatus; set => SetProperty(ref _licenseStatus, value); }
        public int TimerValue { get => _timerValue; set => SetProperty(ref _timerValue, value); }
        public bool TimerVisible { get => _timerVisible; set => SetProperty(ref _timerVisible, value); }

        public abstract void Initialize();
        public abstract void OnLaunchCompleted();
        public abstract void SubscribeLicense(string licenseKey);
        public abstract void UnSubscribeLicense();
        public abstract void CheckLicense();

        public void OnLaunchRequested()
        {
            LaunchRequested?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ButtonViewModel
    {
        public ButtonViewModel(Action action, string text)
        {
            Command = new DelegateCommand(action);
            Text = text;
        }

        public string Text { get; }
        public ICommand Command { get; }
    }
}

namespace Bellabex.Modules.SplashScreen.Models
{
    public static class SplashScreenMessage
    {
        public const string Key_Needed = "Veuillez saisir votre clé de licence.";
        public const string Key_Check = "Vérification de la clé...";
        public const string Key_Valid = "Clé valide.";
        public const string Key_Subscribe = "Enregistrement de la clé...";
        public const string Connection_Failed = "Connexion impossible.";
        public const string Licence_ErrorEcriture = "La clé n'a pas pu être enregistrée.";
        public const string Licence_ErrorLogToWebsite = "Connectez-vous au site pour gérer votre licence.";
        public const string Licence_Error1 = "Erreur de licence.";
        public const string Licence_ErrorInvalide = "Clé invalide.";
        public const string Licence_ErrorApp = "Cette clé ne concerne pas cette application.";
        public const string Licence_ErrorAlreadyUse = "Cette clé est déjà utilisée.";
    }
}
