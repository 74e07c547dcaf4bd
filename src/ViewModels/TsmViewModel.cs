/*
 * Exposes the TSM login and detection settings of the shared position configuration for binding,
 * and checks each value as it is set. Each setter writes straight into the service's
 * ConfigurationModel.TSM, reruns that property's validator, raises PropertyChanged and then sends
 * a messenger PropertyChangedMessage tagged tsm that carries whether the whole view model is free
 * of errors. Validation results live in propErrors, keyed by property name, and reach the view
 * through INotifyDataErrorInfo. Each validator clears its own key and adds at most one message,
 * raising ErrorsChanged for each step that changes the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Console_Configuration_Tool.Services;
using Console_Configuration_Tool.ViewModel.Messages;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using Telex.CAS.Common.Messages.Client.Model;

namespace Console_Configuration_Tool.ViewModels
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class TsmViewModel : ViewModelBase, INotifyDataErrorInfo
    {
        /// <summary>
        /// Every getter and setter goes through _clientService.ConfigurationModel.TSM on each
        /// access, so no copy is kept here and a model replaced by the service is seen on the next
        /// read. A null ConfigurationModel or TSM makes these accesses throw
        /// NullReferenceException.
        /// </summary>
        private readonly IConfigurationService _clientService;
        private NLog.ILogger logger;
        /// <summary>
        /// Maps a property name to its error messages. A key is present only while that property
        /// has at least one message, because ClearErrors removes the key outright and AddError
        /// creates it just before adding. HasErrors depends on this.
        /// </summary>
        readonly Dictionary<string, List<string>> propErrors = new Dictionary<string, List<string>>();

        /// <summary>
        /// Initializes a new instance of the TsmViewModel class.
        /// </summary>
        public TsmViewModel(IConfigurationService client)
        {
            // Stores the service only. No validation runs here, so values loaded from the service
            // show no errors until a setter is called.
            _clientService = client;
        }


        #region Public members

        public string Username
        {

            get => _clientService.ConfigurationModel.TSM.Username;
            set
            {
                // The model is written first so the validator, which reads back through the
                // getter, checks the new value. Validation runs before the message is sent so the
                // sent flag reflects it. The other setters follow the same order.
                _clientService.ConfigurationModel.TSM.Username = value;
                ValidateUsername();
                RaisePropertyChanged();
                SendPropertyChangedMessage();
            }
        }
        public string Password
        {

            get => _clientService.ConfigurationModel.TSM.Password;
            set
            {
                _clientService.ConfigurationModel.TSM.Password = value;
                ValidatePassword();
                RaisePropertyChanged();
                SendPropertyChangedMessage();
            }
        }

        public string DetectionMulticast
        {

            get => _clientService.ConfigurationModel.TSM.PingMulticast;
            set
            {
                _clientService.ConfigurationModel.TSM.PingMulticast = value;
                ValidateIpAddress();
                RaisePropertyChanged();
                SendPropertyChangedMessage();
            }
        }

        public int DetectionPort
        {

            get => _clientService.ConfigurationModel.TSM.PingPort;
            set
            {
                _clientService.ConfigurationModel.TSM.PingPort = value;
                ValidatePort();
                RaisePropertyChanged();
                SendPropertyChangedMessage();
            }
        }

        public int? ResponseTtl
        {

            get => _clientService.ConfigurationModel.TSM.PingResponseTTL;
            set
            {
                // A cleared field arrives as null and is stored as 0, which ValidateTtl then flags
                // as below its minimum of 1.
                _clientService.ConfigurationModel.TSM.PingResponseTTL = value ?? 0;
                ValidateTtl();
                RaisePropertyChanged();
                SendPropertyChangedMessage();
            }
        }
        #endregion

        #region Validation
        /// <summary>
        /// Adds at most one message. An empty name gets only the required error; otherwise names
        /// over 20 characters are flagged, so 21 characters fails and 20 passes.
        /// </summary>
        private void ValidateUsername()
        {
            ClearErrors(nameof(Username));
            if (string.IsNullOrEmpty(Username))
            {
                AddError(nameof(Username),"Field is required");
                return;
            }
            if (Username.Length > 20)
                    AddError(nameof(Username), "User names can have a maximum of 20 characters");
        }

        private void ValidatePassword()
        {
            ClearErrors(nameof(Password));
            if (string.IsNullOrEmpty(Password))
            {
                AddError(nameof(Password), "Field is required");
                return;
            }
            // The length checks return early, so only passwords of 8 to 20 characters reach the
            // character-class test, and each run leaves at most one message.
            if (Password.Length < 8)
            {
                AddError(nameof(Password), "Passwords must have a minimum of 8 characters");
                return;
            }

            if (Password.Length > 20)
            {
                AddError(nameof(Password), "Passwords can have a maximum of 20 characters");
                return;
            }
            // The pattern matches, and so rejects, a password when one alternative covers the
            // whole string: no digit, no uppercase letter, no lowercase letter, or only letters
            // and digits. For example Abcdefg1 matches the last alternative and is rejected, while
            // Abcdef1! matches none and passes.
            var regex = new System.Text.RegularExpressions.Regex(@"^(.{0,7}|[^0-9]*|[^A-Z]*|[^a-z]*|[a-zA-Z0-9]*)$");
            if (regex.IsMatch(Password))
                AddError(nameof(Password), "Password must contain at least one uppercase letter, one lowercase letter, one number, and one special character");
        }

        private void ValidateIpAddress()
        {
            ClearErrors(nameof(DetectionMulticast));
            if (string.IsNullOrEmpty(DetectionMulticast))
            {
                AddError(nameof(DetectionMulticast), "Field is required");
                return;
            }
            
            //validate input as four dot-separated byte values
            if (!ValidateIPv4(DetectionMulticast))
                AddError(nameof(DetectionMulticast), "Entered IP Address is not valid");
        }
        private bool ValidateIPv4(string ipString)
        {
            if (string.IsNullOrWhiteSpace(ipString))
            {
                return false;
            }

            string[] splitValues = ipString.Split('.');
            if (splitValues.Length != 4)
            {
                return false;
            }

            return splitValues.All(r => byte.TryParse(r, NumberStyles.None, CultureInfo.InvariantCulture, out _));
        }

        private void ValidatePort()
        {
            ClearErrors(nameof(DetectionPort));
            // Bounds are inclusive: 1053 is flagged, while 1054 and 65535 pass.
            if (DetectionPort < 1054 || DetectionPort > 65535)
                    AddError(nameof(DetectionPort), "Detection Port must have a value betweeen 1054 and 65535");
        }
        private void ValidateTtl()
        {
            ClearErrors(nameof(ResponseTtl));
            // The comparison is lifted over int?, so a null value is false for both bounds and
            // adds no error. 0 and 129 are flagged, while 1 and 128 pass.
            if (ResponseTtl < 1 || ResponseTtl > 128)
                    AddError(nameof(ResponseTtl), "Response TTL must have a value between 1 and 128");
        }

        /// <summary>
        /// Sends the Property Changed Message Through the Messenger to the mainviewmodel
        /// </summary>
        private void SendPropertyChangedMessage()
        {
            // HasErrors spans all five properties, so one invalid field keeps the sent flag false
            // while a different field is edited.
            Messenger.Default.Send(new PropertyChangedMessage("tsm", !HasErrors));
        }
        #endregion



        #region Validation ViewModel Commands
        /// <summary>
        /// Event raised when the errors of a property change
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        private void OnErrorsChanged(string p)
        {
            // Raised per property name so bound controls query GetErrors again for that property.
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(p));
        }

        /// <summary>
        /// Indicates whether there are any errors listed in the dictionary
        /// </summary>
        public bool HasErrors
        {
            get
            {
                // True exactly when some property has a message, which relies on keys being
                // removed as soon as a property's errors are cleared.
                return propErrors.Any();
            }
        }


        /// <summary>
        /// Fetches the errors currently associated with the property that has been passed in
        /// </summary>
        /// <param name="propertyName">Name of the Property being referenced</param>
        /// <returns></returns>
        public IEnumerable GetErrors(string propertyName)
        {
            //If the property doesn't exist in the dictionary we aren't concerned with it, return null.
            if (!propErrors.ContainsKey(propertyName))
                return null;
            // Returns the stored list itself, not a copy. A null name makes ContainsKey throw
            // ArgumentNullException, and names without errors get null.
            return propErrors[propertyName];
        }


        /// <summary>
        /// Add an error to the errors dictionary with the reference 'propertyName'
        /// </summary>
        /// <param name="propertyName">Name of the Property being referenced</param>
        /// <param name="error">Error detail to be shown</param>
        private void AddError(string propertyName, string error)
        {
            //If the dictionary doesn't already have an existing errors list for 'propertyName', create one
            if (!propErrors.ContainsKey(propertyName))
            {
                propErrors[propertyName] = new List<string>();
            }

            //Add error for propertyName, and call OnErrorsChanged only if the message is a new error (Message for reference name doesn't already exist)
            if (!propErrors[propertyName].Contains(error))
            {
                // A message already listed is neither added again nor announced through
                // ErrorsChanged.
                propErrors[propertyName].Add(error);
                OnErrorsChanged(propertyName);
            }
        }

        /// <summary>
        /// Remove any existing errors associated with 'propertyName' within the errors dictionary
        /// </summary>
        /// <param name="propertyName">Name of the Property being referenced</param>
        private void ClearErrors(string propertyName)
        {
            //Delete any existing error list in the errors dictionary and call OnErrorsChanged
            if (!propErrors.ContainsKey(propertyName)) return;
            // The key is removed rather than emptied, which keeps HasErrors correct. No event is
            // raised when the property had no errors.
            propErrors.Remove(propertyName);
            OnErrorsChanged(propertyName);
        }

        #endregion
    }
}
