/*
 * Backs the hardware page by listing the network adapters from the shared configuration model and
 * binding the primary adapter and position names to it. Setters write the model, raise the change
 * and broadcast a "hardware" message whose validity flag is false while any property has an error.
 * Only the position name is validated; the adapter name is stored as chosen.
 */
using Console_Configuration_Tool.Services;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Telex.CAS.Common.Network;
using Console_Configuration_Tool.ViewModel.Messages;

namespace Console_Configuration_Tool.ViewModels
{
    public class HardwareViewModel : ViewModelBase, INotifyDataErrorInfo
    {
        private readonly IConfigurationService _clientService;
        private ILogger logger;
        /// <summary>
        /// Property name to current messages; keys exist only while they hold at least one message.
        /// </summary>
        private readonly Dictionary<string, List<string>> propErrors = new Dictionary<string, List<string>>();

        public HardwareViewModel(IConfigurationService client)
        {
            _clientService = client;
        }

        #region Bindable Properties
        public ObservableCollection<AdapterInterface> NetworkAdapters
        {
            // A new collection is built on every read, so adding or removing items in it leaves
            // the model's adapter list unchanged.
            get { return new ObservableCollection<AdapterInterface>(_clientService.ConfigurationModel.Hardware.Network.AdapterInterfaces); }
        }

        public string PrimaryAdapterName
        {
            get { return _clientService.ConfigurationModel.Hardware.Network.PrimaryAdapterName; }
            set
            {
                // Nothing is validated here, so the message sent next reflects only whatever
                // errors the position name already holds.
                _clientService.ConfigurationModel.Hardware.Network.PrimaryAdapterName = value;
                RaisePropertyChanged("PrimaryAdapterName");
                SendPropertyChangedMessage();
            }
        }

        public string PositionName
        {
            get { return _clientService.ConfigurationModel.Hardware.Network.PositionName; }
            set
            {
                _clientService.ConfigurationModel.Hardware.Network.PositionName = value;
                ValidatePositionName();
                RaisePropertyChanged("PositionName");
                SendPropertyChangedMessage();
            }
        }
        #endregion Bindable Properties

        #region Validation

        private void ValidatePositionName()
        {
            // Rules are required and at most 39 characters: an empty name gets only the required
            // message, and a 40-character name gets only the length message.
            ClearErrors("PositionName");
            if (string.IsNullOrEmpty(PositionName))
            {
                AddError("PositionName", "Field is required");
            }
            else
            {
                if (PositionName.Length > 39)
                {
                    AddError("PositionName", "Position name can have a maximum of 39 characters");
                }
            }
        }
        #endregion Validation

        #region Messages

        // messages
        private void SendPropertyChangedMessage()
        {
            // The name "hardware" must match an entry in MainViewModel's state list.
            Messenger.Default.Send(new PropertyChangedMessage("hardware", !HasErrors));
        }
        #endregion Messages

        #region INotifyDataErrorInfo implementation
        private void OnErrorsChanged(string p)
        {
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

            // Duplicate messages are skipped, so revalidating an unchanged bad value raises no
            // extra event.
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
