/*
 * Drives the main window: it holds the navigation bar, swaps the page shown in the content panel,
 * handles the window buttons and decides when saving is allowed. The page view models report each
 * edit through the messenger, and this class keeps one state per page name and enables saving only
 * when at least one page has changed and every page is valid. Saving asks the shared configuration
 * service to send the configuration and clears the flag. Closing stops the service, then shuts
 * down logging and closes the window.
 */
using Console_Configuration_Tool.Models;
using Console_Configuration_Tool.Services;
using Console_Configuration_Tool.Views;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Telex.CAS.Common.Messages.Client.Model;
using System.Timers;
using Console_Configuration_Tool.ViewModel.Messages;

namespace Console_Configuration_Tool.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        private readonly IConfigurationService _clientService;
        /// <summary>
        /// Latest settings delivered by the service's PositionSettingsReceived event.
        /// </summary>
        private PositionConfigurationModel _settings;

        private List<NavigationBarItem> navBarList;
        private NavigationBarItem selectedItem;
        private bool _isMaximized;
        private bool _isChanged;

        /// <summary>
        /// One entry per page that can report edits. The names must match the names the page view
        /// models put in their messages, such as "designManagement", "directories" and "hardware".
        /// </summary>
        private List<ViewModelState> _viewModelStates;

        private bool isBusy;
        private Uri panelSource;

        private ILogger logger;

        private string busyText = "";

        /// <summary>
        /// AutoReset is set to false in the constructor, so once started the timer fires a single
        /// time and its handler clears the busy indicator.
        /// </summary>
        private Timer busyTimer = new System.Timers.Timer();

        public MainViewModel(IConfigurationService client)
        {
            logger = LogManager.GetCurrentClassLogger();
            _clientService = client;
            _clientService.PositionSettingsReceived += _clientService_PositionSettingsReceived;

            MinimizeWindowCommand = new RelayCommand(MinimizeWindow);
            MaximizeWindowCommand = new RelayCommand(MaximizeWindow);
            CloseWindowCommand = new RelayCommand<Window>(CloseWindow);
            NavigationBarCommand = new RelayCommand<NavigationBarItem>(OnNavigationBarClicked);

            SaveChangesCommand = new RelayCommand(OnSaveChanges);

            IsMaximized = false;
            IsChanged = false;

            busyTimer.Elapsed += OnBusyTimerExpired;
            busyTimer.AutoReset = false;

            navBarList = new List<NavigationBarItem>
            {
                new NavigationBarItem() { Text = "Console Management System", Icon="/Resources/Images/rack.png"},
                new NavigationBarItem() { Text = "Design Management", Icon ="/Resources/Images/design_32x32.png"},
                new NavigationBarItem() { Text="Directories", Icon="/Resources/Images/folder_32x32.png"},
                new NavigationBarItem() { Text="Hardware", Icon ="/Resources/Images/network_48x48.png"},
                new NavigationBarItem() { Text="System Manager", Icon ="/Resources/Images/configuration.png"},
                new NavigationBarItem() { Text="About", Icon = "/Resources/Images/info.png"}
            };

            _viewModelStates = new List<ViewModelState>
            {
                new ViewModelState("cms"),
                new ViewModelState("designManagement"),
                new ViewModelState("directories"),
                new ViewModelState("hardware"),
                new ViewModelState("tsm")
            };

            // Starts on the first bar item and its page, so the selection and the panel agree at
            // launch.
            selectedItem = navBarList.FirstOrDefault();
            PanelSource = new Uri("/Views/CmsView.xaml", UriKind.Relative);
            // Every PropertyChangedMessage sent through the default messenger, from any page,
            // arrives in OnPropertyChangedMessage.
            Messenger.Default.Register<PropertyChangedMessage>(this, action => OnPropertyChangedMessage(action));
        }

        private void _clientService_PositionSettingsReceived(object sender, PositionSettingsEventArgs e)
        {
            _settings = e.UpdatedSettings;
        }

        #region Timer handlers
        private void OnBusyTimerExpired(object sender, ElapsedEventArgs e)
        {
            IsBusy = false;
            BusyText = "";
        }
        #endregion Timer

        #region Message handlers
        private void OnPropertyChangedMessage(PropertyChangedMessage action)
        {
            // find the state of the view model that sent the message and update it
            ViewModelState state = _viewModelStates.Find(x => x.ViewModelName == action.ViewModelName);
            // A page stays marked as changed from its first edit on; nothing here resets it,
            // including saving.
            state.IsChanged = true;
            state.IsValid = action.IsValid;

            // if any view model has been changed and all are valid, set IsChanged so save button is enabled
            IsChanged = _viewModelStates.Any(x => x.IsChanged) && _viewModelStates.All(x => x.IsValid);
        }
        #endregion Message handlers

        #region Handlers
        private void OnNavigationBarClicked(NavigationBarItem item)
        {
            if (item != null)
            {
                // Dispatch is on the item's display text, so renaming an entry in navBarList means
                // updating its case here; any unmatched text shows the design management page.
                switch (item.Text)
                {
                    case "Console Management System":
                        PanelSource = new Uri("/Views/CmsView.xaml", UriKind.Relative);
                        break;
                    case "Design Management":
                        PanelSource = new Uri("/Views/DesignManagementView.xaml", UriKind.Relative);
                        break;
                    case "Directories":
                        PanelSource = new Uri("/Views/DirectoriesView.xaml", UriKind.Relative);
                        break;
                    case "Hardware":
                        PanelSource = new Uri("/Views/HardwareView.xaml", UriKind.Relative);
                        break;
                    case "System Manager":
                        PanelSource = new Uri("/Views/TsmView.xaml", UriKind.Relative);
                        break;
                    case "About":
                        PanelSource = new Uri("/Views/AboutView.xaml", UriKind.Relative);
                        break;
                    default:
                        PanelSource = new Uri("/Views/DesignManagementView.xaml", UriKind.Relative);
                        break;
                }
            }
        }

        private void OnSaveChanges()
        {
            _clientService.SendSaveConfigurationRequest();
            // Clears the save flag at once, without waiting for a reply. The per-page change flags
            // stay set, so the next edit anywhere enables saving again if all pages are valid.
            IsChanged = false;
        }

        private void MinimizeWindow()
        {
            Application.Current.MainWindow.WindowState = WindowState.Minimized;
        }

        private void MaximizeWindow()
        {
            // _isMaximized records the state set through this button, and updating the property
            // lets bindings see the new state.
            if (_isMaximized)
            {
                Application.Current.MainWindow.WindowState = WindowState.Normal;
                IsMaximized = false;
            }
            else
            {
                Application.Current.MainWindow.WindowState = WindowState.Maximized;
                IsMaximized = true;
            }
        }

        private void CloseWindow(Window window)
        {
            // The service is stopped even when no window is passed. Logging is shut down before
            // the window closes, so the exit line is flushed first.
            _clientService.Stop();                  // stop client service
            if (window != null)
            {
                logger.Info("Closing application..");    // log the exit
                LogManager.Shutdown();                   // close log out
                window.Close();
            }
        }
        #endregion Handlers

        #region Bindable Properties
        public bool IsMaximized
        {
            get { return _isMaximized; }

            set
            {
                _isMaximized = value;
                RaisePropertyChanged("IsMaximized");
            }
        }

        public bool IsChanged
        {
            get { return _isChanged; }
            set
            {
                _isChanged = value;
                RaisePropertyChanged("IsChanged");
            }
        }

        public Uri PanelSource
        {
            get
            {
                return panelSource;
            }

            set
            {
                panelSource = value;
                RaisePropertyChanged("PanelSource");
            }
        }

        public ICollection<NavigationBarItem> NavigationBar
        {
            get
            {
                return navBarList;
            }
        }

        public NavigationBarItem SelectedItem
        {
            get
            {
                return selectedItem;
            }

            set
            {
                selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        public bool IsBusy
        {
            get
            {
                return isBusy;
            }

            set
            {
                isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        public string BusyText
        {
            get
            {
                return busyText;
            }

            set
            {
                busyText = value;
                RaisePropertyChanged("BusyText");
            }
        }
        #endregion Bindable Properties

        #region Command Binding Bound Properties
        public RelayCommand MinimizeWindowCommand { get; private set; }
        public RelayCommand MaximizeWindowCommand { get; private set; }
        public RelayCommand<Window> CloseWindowCommand { get; private set; }
        public RelayCommand<NavigationBarItem> NavigationBarCommand { get; private set; }
        public RelayCommand SaveChangesCommand { get; private set; }
        #endregion Command Binding Bound Properties
    }
}
