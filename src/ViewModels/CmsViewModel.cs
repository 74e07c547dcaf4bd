/*
 * Exposes the CMS connection settings of the shared configuration model for binding, checks the
 * address and port, and reports whether they are valid. Each setter writes straight through to the
 * model, reruns that property's check and raises change notification. It then broadcasts a message
 * over the default Messenger carrying !HasErrors. Errors are kept in propErrors, keyed by property
 * name, and reach WPF through INotifyDataErrorInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using Console_Configuration_Tool.Services;
using Console_Configuration_Tool.ViewModel.Messages;

namespace Console_Configuration_Tool.ViewModels
{
    public class CmsViewModel : ViewModelBase, INotifyDataErrorInfo
    {
        private readonly IConfigurationService _clientService;
        private ILogger logger;
        /// <summary>
        /// Only properties with at least one error have a key here. ClearErrors removes the key, so
        /// HasErrors is simply whether any key exists.
        /// </summary>
        readonly Dictionary<string, List<string>> propErrors = new Dictionary<string, List<string>>();


        public CmsViewModel(IConfigurationService client)
        {
            _clientService = client;
            // Blocks the constructing thread, polling every 100 ms, until the model's CMS section
            // is set, because every property below dereferences it.
            while (_clientService.ConfigurationModel.CMS == null)
            {
                Thread.Sleep(100);
            }
        }

        public bool ConnectToCMS
        {
            get { return _clientService.ConfigurationModel.CMS.ConnectToCMS; }

            set
            {
                _clientService.ConfigurationModel.CMS.ConnectToCMS = value;
                RaisePropertyChanged("ConnectToCMS");
                // No check runs for this flag, so the message reflects the errors left by the last
                // address and port checks.
                SendPropertyChangedMessage();
            }
        }

        public string Address
        {
            get { return _clientService.ConfigurationModel.CMS.Address; }


            set
            {
                _clientService.ConfigurationModel.CMS.Address = value;
                // The check runs before the message is sent, so the message's IsValid already
                // includes this entry.
                ValidateAddress();
                RaisePropertyChanged("Address");
                SendPropertyChangedMessage();
            }
        }

        public int Port
        {
            get { return _clientService.ConfigurationModel.CMS.AtlasPort; }
            set
            {
                _clientService.ConfigurationModel.CMS.AtlasPort = value;
                ValidatePort();
                RaisePropertyChanged("Port");
                SendPropertyChangedMessage();
            }
        }

        private void ValidateAddress()
        {
            ClearErrors("Address");
            // An empty address is accepted: its errors were just cleared and none is added.
            if (string.IsNullOrEmpty(Address))
                return;

            // Accepts either four dot-separated groups of one to three digits, or a host name of
            // dot-separated labels.
            var rg = new Regex(@"^((\b\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}\b)|((([a-zA-Z]|[a-zA-Z][a-zA-Z0-9-]*[a-zA-Z0-9])\.)*([A-Za-z]|[A-Za-z][A-Za-z0-9-]*[A-Za-z0-9])))$");
            if (!rg.IsMatch(Address))
                AddError("Address", "Entered IP Address/Host name is not valid");
        }

        private void ValidatePort()
        {
            ClearErrors("Port");
            // The valid range is 1054 to 65535 inclusive. For example, 0 and 1053 each get an
            // error, while 1054 does not.
            if (Port < 1054 || Port > 65535)
                AddError("Port", "Entered Port must have a value betweeen 1054 and 65535");
        }
        /// <summary>
        /// Send a message telling whether the application settings are valid
        /// </summary>
        private void SendPropertyChangedMessage()
        {
            // Sent on every setter call, valid or not, tagged "cms" so the receiver can tell which
            // view model it came from.
            Messenger.Default.Send(new PropertyChangedMessage("cms", !HasErrors));
        }


        private void OnErrorsChanged(string p)
        {
            if (ErrorsChanged != null)
                ErrorsChanged(this, new DataErrorsChangedEventArgs(p));
        }

        public bool HasErrors
        {
            get { return propErrors.Any(); }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public IEnumerable GetErrors(string propertyName)
        {
            // Returns null rather than an empty list for a property with no recorded errors.
            if (!propErrors.ContainsKey(propertyName))
                return null;

            return propErrors[propertyName];
        }

        private void AddError(string propertyName, string error)
        {
            if (!propErrors.ContainsKey(propertyName))
                propErrors[propertyName] = new List<string>();

            // A duplicate message is skipped and raises no ErrorsChanged.
            if (!propErrors[propertyName].Contains(error))
            {
                propErrors[propertyName].Add(error);
                OnErrorsChanged(propertyName);
            }
        }

        private void ClearErrors(string propertyName)
        {
            // Raises ErrorsChanged only when a key was actually removed.
            if (propErrors.ContainsKey(propertyName))
            {
                propErrors.Remove(propertyName);
                OnErrorsChanged(propertyName);
            }
        }
    }
}
