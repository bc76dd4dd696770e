/*
 * Runs the licence decision flow behind the splash screen. Initialize loads the stored key and
 * tests connectivity, then ProcessDecisionTree runs on a pool thread. Each pass stops any
 * countdown, clears ButtonCollection and rebuilds it from three facts: whether a key is present,
 * whether the machine is online, and what the licence check returns. Most buttons change
 * LicenseKey or Connected and run the tree again. Bound changes go through Dispatcher.Invoke, and
 * the one DispatcherTimer in _currentTimer can count down to an automatic launch.
 */
using System;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Threading;
using NLog;
using Dymbrary.Utils;
using Bellabex.LicenseCheck;
using Bellabex.LicenseCheck.Rights;
using Bellabex.Modules.SplashScreen.Models;
using Bellabex.Modules.SplashScreen.ViewModels;

namespace MediaView.ViewModel
{
    public class SplashScreenViewModel : AbstractSplashScreenViewModel
    {
        /// <summary>
        /// Holds the running countdown, or null when none runs; only StartTimer and StopTimer
        /// change it.
        /// </summary>
        DispatcherTimer _currentTimer;
        private bool _dataDownloaded = false;
        public SplashScreenViewModel()
        {
            _welcomeText = "Bonjour";
            ButtonCollection = new System.Collections.ObjectModel.ObservableCollection<ButtonViewModel>();
            IconSource = "/MediaView;component/Resources/MediaView.ico";
            BackgroundSource = "../Resources/SplashScreenMediaView.png";
        }

        public override void Initialize()
        {
            // An empty key sends the tree to the key-needed branch.
            LicenseKey = Utils.DecryptAndGetMediaViewKey();
            Connected = Common.CheckInternetConnection(10);
            Task.Run(() => ProcessDecisionTree()).ContinueWith((e) =>
            {
                WelcomeText = WelcomeText;
                // Half a second after the tree finishes, whether or not it threw, the greeting
                // changes to "MediaView".
                Task.Delay(500).ContinueWith((m) => WelcomeText = "MediaView");
            });
        }

        private void ProcessDecisionTree()
        {
            // Stopping first keeps a countdown from an earlier pass from launching the app while
            // the screen is rebuilt.
            StopTimer();
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // ButtonCollection is a bound ObservableCollection, so it is changed on the
                // dispatcher thread rather than on this pool thread.
                ButtonCollection.Clear();
                DownloadPossible = false;
                IsLoading = false;
            });
            // Convert.ToBoolean turns a missing setting (null) into false. Text other than true or
            // false, in any letter case, throws FormatException.
            var showDownloadDemo = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["ShowDownloadDemo"]);
            var showSplash = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["ShowSplashScreen"]);
            // With no key, KeyNeeded is set. Offline, only a connection retry and the evaluation
            // version are offered, and the pass ends. Online, the apply-key buttons are offered.
            if (String.IsNullOrEmpty(LicenseKey))
            {
                LicenseActive = false;
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    DownloadPossible = false;
                    KeyNeeded = true;
                });
                LicenseStatus = SplashScreenMessage.Key_Needed;
                if (!Connected)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        LicenseStatus = SplashScreenMessage.Connection_Failed;
                        ButtonCollection.Insert(0, new ButtonViewModel(() =>
                          {
                              Connected = Common.CheckInternetConnection(10);
                              // The retry re-tests the connection on the thread that runs the
                              // button, then reruns the whole tree on a pool thread.
                              Task.Run(() => ProcessDecisionTree());
                          }, "Vérifier la connexion"));
                        ButtonCollection.Add(new ButtonViewModel(() => OnLaunchRequested(), "Version d'évaluation"));
                    });
                    return;
                }
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    ButtonCollection.Add(new ButtonViewModel(() => OnApplyKey(), "Appliquer la clé"));
                    if (showDownloadDemo)
                    {
                        ButtonCollection.Add(new ButtonViewModel(() => OnApplyKeyAndDownload(), "Appliquer la clé et télécharger les données de démo"));
                    }
                    ButtonCollection.Add(new ButtonViewModel(() => OnLaunchRequested(), "Version d'évaluation"));
                    // A key can still be read from storage while LicenseKey is empty, for example
                    // after a failed subscription cleared only the in-memory key. "Annuler" then
                    // reloads the stored key and re-evaluates off the UI thread.
                    if (!String.IsNullOrEmpty(Utils.DecryptAndGetMediaViewKey()))
                    {
                        ButtonCollection.Add(new ButtonViewModel(() =>
                          {
                              LicenseKey = Utils.DecryptAndGetMediaViewKey();
                              Task.Run(() =>
                            {
                                Connected = Common.CheckInternetConnection(10);
                                ProcessDecisionTree();
                            });
                          }, "Annuler"));
                    }
                });
                return;
            }
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                KeyNeeded = false;
            });
            if (Connected)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    LicenseStatus = SplashScreenMessage.Key_Check;
                    IsLoading = true;
                });
                // Runs the remote check synchronously on this pool thread. It sets LicenseStatus
                // and may clear both the in-memory and the stored key.
                CheckLicense();
                // With ShowSplashScreen false, the app launches as soon as the check returns,
                // without showing any buttons.
                if (!showSplash)
                {
                    LicenseStatus = "";
                    OnLaunchRequested();
                }
                else if (!Connected)
                {
                    NLog.LogManager.GetCurrentClassLogger().Info("Check retourne erreur");
                    LicenseStatus = SplashScreenMessage.Connection_Failed;
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        ButtonCollection.Add(new ButtonViewModel(() => OnLaunchRequested(), "Continuer"));
                        ButtonCollection.Add(new ButtonViewModel(() =>
                          {
                              Connected = Common.CheckInternetConnection(10);
                              Task.Run(() => ProcessDecisionTree());
                          }, "Vérifier la connexion"));
                    });
                }
                else
                {
                    // This branch shows Key_Valid, a 10-second countdown to launch, and buttons to
                    // launch, unsubscribe the key or quit.
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        LicenseStatus = SplashScreenMessage.Key_Valid;
                        StartTimer(10, OnLaunchRequested);
                        ButtonCollection.Add(new ButtonViewModel(() => OnLaunchRequested(), "Lancer l'application"));
                        ButtonCollection.Add(new ButtonViewModel(() => UnSubscribeLicense(), "Désinscrire la clé"));
                        ButtonCollection.Add(new ButtonViewModel(() => Application.Current.Shutdown(), "Quitter"));
                    });
                }
                return;
            }
            // With a key present but no connection, the licence is taken as active without a
            // remote check. The app launches by itself after 30 seconds unless a retry or
            // "Continuer" comes first.
            LicenseActive = true;
            LicenseStatus = SplashScreenMessage.Connection_Failed;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                IsLoading = false;
                StartTimer(30, OnLaunchRequested);
                ButtonCollection.Add(new ButtonViewModel(() => OnLaunchRequested(), "Continuer"));
                ButtonCollection.Add(new ButtonViewModel(() =>
                  {
                      Connected = Common.CheckInternetConnection(10);
                      Task.Run(() => ProcessDecisionTree());
                  }, "Vérifier la connexion"));
            });
        }

        /// <summary>
        /// The timer ticks once per second on the dispatcher of the thread that creates it, and
        /// both callers here run inside Dispatcher.Invoke. TimerValue drops by one each tick and
        /// the action runs when it reaches zero, so a duration of 10 launches after about 10
        /// seconds. A duration of 0 goes below zero and never fires.
        /// </summary>
        private void StartTimer(int duration, Action action)
        {
            // A timer left by an overlapping run is stopped first, so only one countdown runs.
            StopTimer();
            var timer = new DispatcherTimer
            {
                Interval = new TimeSpan(0, 0, 0, 1)
            };
            TimerValue = duration;
            TimerVisible = true;
            timer.Tick += new EventHandler((sender, args) =>
            {
                TimerValue -= 1;
                if (TimerValue == 0)
                {
                    action();
                    // Stopping after the action clears _currentTimer and hides the countdown, so
                    // the action runs once.
                    StopTimer();
                }
            });
            _currentTimer = timer;
            timer.Start();
        }

        /// <summary>
        /// Does nothing when no countdown is running, so it can be called repeatedly.
        /// </summary>
        private void StopTimer()
        {
            if (_currentTimer != null)
            {
                _currentTimer.Stop();
                TimerVisible = false;
                _currentTimer = null;
            }
        }

        /// <summary>
        /// Online, this shows the subscribing status and starts SubscribeLicense; no tree pass
        /// follows it in this method.
        /// </summary>
        private void OnApplyKeyAndDownload()
        {
            StopTimer();
            Connected = Common.CheckInternetConnection(10);
            if (!Connected)
            {
                // Even offline the subscription is attempted, and the tree then reruns to redraw
                // the buttons from the result.
                LicenseStatus = SplashScreenMessage.Connection_Failed;
                _ = Task.Run(() => SubscribeLicense(LicenseKey)).ContinueWith((e) =>
                  {
                      _ = Task.Run(() => ProcessDecisionTree());
                  });
                return;
            }
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                LicenseStatus = SplashScreenMessage.Key_Subscribe;
                IsLoading = true;
            });

            Task.Run(() => SubscribeLicense(LicenseKey));
        }

        private void OnApplyKey()
        {
            StopTimer();
            Connected = Common.CheckInternetConnection(10);
            if (!Connected)
            {
                LicenseStatus = SplashScreenMessage.Connection_Failed;
                _ = Task.Run(() => SubscribeLicense(LicenseKey)).ContinueWith((e) =>
                  {
                      _ = Task.Run(() => ProcessDecisionTree());
                  });
                return;
            }
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                LicenseStatus = SplashScreenMessage.Key_Subscribe;
                IsLoading = true;
            });

            // The tree reruns after the subscription whatever its outcome. A failure, which
            // empties LicenseKey, leads back to the key-needed buttons, and a success leads to the
            // licence check.
            _ = Task.Run(() => SubscribeLicense(LicenseKey)).ContinueWith((e) =>
              {
                  _ = Task.Run(() => ProcessDecisionTree());
              });
            ;
        }

        public override void OnLaunchCompleted()
        {
            throw new System.NotSupportedException();
        }

        public override void SubscribeLicense(string licenseKey)
        {
            var res = (MediaViewRights)LicenseManager.SubscribeToUnlimitedDevices<MediaViewRights>(licenseKey);
            // A null result leaves LicenseActive, LicenseKey and the status unchanged.
            if (res == null) return;
            LicenseActive = res.Success;
            if (res.Success)
            {
                // If saving fails, the licence stays active for this session but the status
                // reports the write error.
                if (!Utils.SaveAndEncryptMediaViewKey(licenseKey))
                {
                        LicenseStatus = SplashScreenMessage.Licence_ErrorEcriture;
                }
            }
            else
            {
                // Only the in-memory key is cleared; any previously stored key remains.
                LicenseKey = String.Empty;
                SetLicenseStatus(res);
            }
        }

        public override void UnSubscribeLicense()
        {
            var res = (MediaViewRights)LicenseManager.UnSubscribe<MediaViewRights>(LicenseKey);
            if (res != null)
            {
                if(res.Success)
                {
                    Utils.CheckAndDeleteMediaViewKey();
                }
                else
                {
                    // Error 5, which SetLicenseStatus shows as Licence_ErrorAlreadyUse, also
                    // removes the stored key; other errors keep it.
                    if(res.ErrorNumber==5)
                    {
                        Utils.CheckAndDeleteMediaViewKey();
                    }
                    SetLicenseStatus(res);
                }
                // After any non-null result the licence is inactive and the in-memory key is
                // empty, so the rerun below lands in the key-needed branch. With a null result the
                // key is kept and the tree reruns with it.
                LicenseActive = false;
                LicenseKey = string.Empty;
            }
            // Runs synchronously on the caller's thread; when that is the UI thread, the
            // Dispatcher.Invoke calls inside it run directly.
            ProcessDecisionTree();
        }

        public override void CheckLicense()
        {
            var res = (MediaViewRights)LicenseManager.CheckRights<MediaViewRights>(LicenseKey);
            LicenseActive = res.Success;
            // A failed check deletes the stored key as well as the in-memory one, so the next
            // start also goes to the key-needed branch.
            if (!res.Success)
            {
                Utils.CheckAndDeleteMediaViewKey();
                LicenseKey = string.Empty;
            }
            SetLicenseStatus(res);
        }

        /// <summary>
        /// Turns a rights result's error number into a status message; 1 and any unlisted number
        /// share Licence_Error1.
        /// </summary>
        private void SetLicenseStatus(MediaViewRights res)
        {
            switch (res.ErrorNumber)
            {
                case -2:
                    LicenseStatus = SplashScreenMessage.Licence_ErrorLogToWebsite;
                    break;
                case 1:
                    LicenseStatus = SplashScreenMessage.Licence_Error1;
                    break;
                case 2:
                    LicenseStatus = SplashScreenMessage.Licence_ErrorInvalide;
                    break;
                case 3:
                    LicenseStatus = SplashScreenMessage.Licence_ErrorApp;
                    break;
                case 5:
                    LicenseStatus = SplashScreenMessage.Licence_ErrorAlreadyUse;
                    break;
                default:
                    LicenseStatus = SplashScreenMessage.Licence_Error1;
                    break;
            }
        }
    }
}
