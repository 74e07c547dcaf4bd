/*
 * Backs the design management page by reading and writing the launch and console management
 * settings held in the shared configuration service's model, so this class keeps no copy of those
 * values. Radio button commands set the login mode and failover behavior, and property setters
 * write the auto-login credentials and the on/off flags. Each edit follows the same order: write
 * the model, validate if the field has rules, raise the property change, then broadcast a
 * "designManagement" message whose validity flag means no error is recorded. Errors are kept per
 * property name and exposed through INotifyDataErrorInfo so bound controls can show them.
 */
using Console_Configuration_Tool.Services;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using Telex.CAS.Common.Messages.Client.Model;
using Telex.CAS.Common.Utilities.Definitions;
using Console_Configuration_Tool.ViewModel.Messages;

namespace Console_Configuration_Tool.ViewModels
{
    public class DesignManagementViewModel : ViewModelBase, INotifyDataErrorInfo
    {
        private readonly IConfigurationService _clientService;
        private ILogger logger;
        /// <summary>
        /// Maps a property name to its current error messages. A key exists only while that
        /// property has at least one message, because ClearErrors removes the whole key and
        /// AddError always adds to a newly created list, so HasErrors only needs to test for any
        /// key.
        /// </summary>
        private readonly Dictionary<string, List<string>> propErrors = new Dictionary<string, List<string>>();

        public DesignManagementViewModel(IConfigurationService client)
        {
            // Both commands take the clicked radio button's string tag as their parameter, and the
            // handlers below map it onto the enum.
            LoginModeCommand = new RelayCommand<string>(OnLoginRadioButtonClicked);
            BackupModeCommand = new RelayCommand<string>(OnBackupRadioButtonClicked);
            
            _clientService = client;
        }

        private void OnLoginRadioButtonClicked(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // The tag must match a case exactly. A nonempty tag that matches no case, such as
                // "Role", keeps the current login setting but still raises the notification and
                // the message; null or empty does nothing.
                switch (value)
                {
                    case "UsernameAndPassword":
                        _clientService.ConfigurationModel.Launch.CMSLaunchSettings.Login = LoginOption.UsernameAndPassword;
                        break;
                    case "AutoLogin":
                        _clientService.ConfigurationModel.Launch.CMSLaunchSettings.Login = LoginOption.AutoLogin;
                        break;
                    case "RoleAndPIN":
                        _clientService.ConfigurationModel.Launch.CMSLaunchSettings.Login = LoginOption.RoleAndPIN;
                        break;
                }
                // Login has no setter, so the change is raised by name here to make radio buttons
                // bound to it refresh.
                RaisePropertyChanged("Login");
                SendPropertyChangedMessage();
            }
        }

        private void OnBackupRadioButtonClicked(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Same mapping as the login handler; any other nonempty tag leaves the failover
                // setting as it was.
                switch (value)
                {
                    case "ShowListOfLocalDesigns":
                        _clientService.ConfigurationModel.Launch.CMSLaunchSettings.FailoverBehavior = FailoverBehaviorSetting.ShowListOfLocalDesigns;
                        break;
                    case "UseLastLaunchedDesign":
                        _clientService.ConfigurationModel.Launch.CMSLaunchSettings.FailoverBehavior = FailoverBehaviorSetting.UseLastLaunchedDesign;
                        break;
                }
                RaisePropertyChanged("FailoverBehavior");
                SendPropertyChangedMessage();
            }
        }

        #region Bindable properties

        public bool UseDesignManagement
        {
            get { return _clientService.ConfigurationModel.Launch.CMSLaunchSettings.Enabled; }
            set
            {
                 _clientService.ConfigurationModel.Launch.CMSLaunchSettings.Enabled = value;
                RaisePropertyChanged("UseDesignManagement");
                SendPropertyChangedMessage();
            }
        }

        public LoginOption Login
        {
            get { return _clientService.ConfigurationModel.Launch.CMSLaunchSettings.Login; }
        }

        public string Username
        {
            get { return _clientService.ConfigurationModel.Launch.CMSLaunchSettings.AutoLogin.Username; }
            set
            {
                _clientService.ConfigurationModel.Launch.CMSLaunchSettings.AutoLogin.Username = value;
                // Validation runs before the message so the validity flag sent below reflects this
                // new value.
                ValidateUsername();
                RaisePropertyChanged("Username");
                SendPropertyChangedMessage();
            }
        }

        public string Password
        {
            get { return _clientService.ConfigurationModel.Launch.CMSLaunchSettings.AutoLogin.Password; }
            set
            {
                _clientService.ConfigurationModel.Launch.CMSLaunchSettings.AutoLogin.Password = value;
                ValidatePassword();
                RaisePropertyChanged("Password");
                SendPropertyChangedMessage();
            }
        }

        public FailoverBehaviorSetting FailoverBehavior
        {
            get { return _clientService.ConfigurationModel.Launch.CMSLaunchSettings.FailoverBehavior; }
        }

        public bool ShowLocalDesigns
        {
            get { return _clientService.ConfigurationModel.Launch.ShowLocalDesigns; }
            set
            {
                _clientService.ConfigurationModel.Launch.ShowLocalDesigns = value;
                RaisePropertyChanged("ShowLocalDesigns");
                SendPropertyChangedMessage();
            }

        }
        public bool ConnectToCMS
        {
            get { return _clientService.ConfigurationModel.CMS.ConnectToCMS; }
            set
            {
                _clientService.ConfigurationModel.CMS.ConnectToCMS = value;
                RaisePropertyChanged("ConnectToCMS");
                SendPropertyChangedMessage();
            }
        }
        #endregion Binding Properties

        // Validations

        private void ValidateUsername()
        {
            // The checks do not stop at the first failure, so one name can collect several
            // messages: "1a" gets the length, first-letter and character-set messages, while "ab"
            // gets only the length one. Username[0] is reached only after the empty case has been
            // handled.
            ClearErrors("Username");
            if (string.IsNullOrEmpty(Username))
            {
                AddError("Username", "Field is required");
            }
            else
            {
                if (Username.Length < 4)
                {
                    AddError("Username", "User names must have at least 4 characters");
                }

                if (Username.Length > 32)
                {
                    AddError("Username", "User names can have a maximum of 32 characters");
                }

                if (!char.IsLetter(Username[0]))
                {
                    AddError("Username", "User names must start with a letter");
                }

                // Requires one or more ASCII letters first, then only word characters, '_' or '-'.
                // char.IsLetter above also accepts letters such as 'É', so a name starting with
                // one passes that test but fails this pattern.
                Regex regex = new Regex(@"^[a-zA-Z]+[\w_-]*$");
                if (!regex.IsMatch(Username))
                {
                    AddError("Username", "User names can only contain the special characters '_' and '-'.");
                }
            }
        }

        private void ValidatePassword()
        {
            // Each failed check returns, so at most one password message is shown at a time, and
            // the length limits are reported before the composition rule.
            ClearErrors("Password");
            if (string.IsNullOrEmpty(Password))
            {
                AddError("Password", "Field is required");
                return;
            }

            if (Password.Length < 6)
            {
                AddError("Password", "Passwords must have a minimum of 6 characters");
                return;
            }

            if (Password.Length > 64)
            {
                AddError("Password", "Passwords can have a maximum of 64 characters");
                return;
            }

            // Lookaheads demand at least one lowercase letter, one uppercase letter, one digit and
            // one symbol from the listed set, and every character must be a letter, a digit or one
            // of those symbols. "Abcdef1!" passes, "abcdef1!" fails for lack of an uppercase
            // letter, and any space fails.
            Regex regex = new Regex(@"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d)(?=.*[~!@#$%^&*;:,._+\-=|()\[\]\/\\\<\>?{}'""])[A-Za-z\d~!@#$%^&*;:,._+\-=|()\[\]\/\\\<\>?{}'""]{6,64}$");
            if (!regex.IsMatch(Password))
            {
                AddError("Password", "Password must contain at least one uppercase letter, one lowercase letter, one number, and one special character");
            }
        }

        // Commands
        public RelayCommand<string> LoginModeCommand { get; private set; }
        public RelayCommand<string> BackupModeCommand { get; private set; }

        #region Messages

        // messages
        private void SendPropertyChangedMessage()
        {
            // HasErrors covers every property of this view model, not only the edited one, so
            // toggling a flag while the password is invalid still reports the page as invalid. The
            // name must match an entry in MainViewModel's state list.
            Messenger.Default.Send(new PropertyChangedMessage("designManagement", !HasErrors));
        }
        #endregion Messages

        #region INotifyDataErrorInfo implementation
        private void OnErrorsChanged(string p)
        {
            // The event is raised only when a listener is attached; the binding engine then calls
            // GetErrors for that property.
            if (ErrorsChanged != null)
            {
                ErrorsChanged(this, new DataErrorsChangedEventArgs(p));
            }
        }

        public bool HasErrors
        {
            get
            {
                return propErrors.Any();
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public IEnumerable GetErrors(string propertyName)
        {
            // WPF reads a null result as the property having no errors.
            if (!propErrors.ContainsKey(propertyName))
            {
                return null;
            }

            return propErrors[propertyName];
        }

        private void AddError(string propertyName, string error)
        {
            if (!propErrors.ContainsKey(propertyName))
            {
                propErrors[propertyName] = new List<string>();
            }

            // A repeated message is ignored, so validating the same bad value twice neither
            // duplicates the text nor raises the event again.
            if (!propErrors[propertyName].Contains(error))
            {
                propErrors[propertyName].Add(error);
                OnErrorsChanged(propertyName);
            }
        }

        private void ClearErrors(string propertyName)
        {
            if (propErrors.ContainsKey(propertyName))
            {
                propErrors.Remove(propertyName);
                OnErrorsChanged(propertyName);
            }
        }
        #endregion INotifyDataErrorInfo implementation
    }
}
