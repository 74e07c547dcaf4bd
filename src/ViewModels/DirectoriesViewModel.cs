/*
 * Backs the directories page by binding the recording, GPS, image and sound folders and the
 * crossmute file path directly to the shared configuration model. Each setter writes the model,
 * checks the new value against the local file system, raises the change and then broadcasts a
 * "directories" message carrying whether any error remains. Validation runs only from the setters,
 * so paths loaded from the service are not checked until they are edited. Errors are held per
 * property and exposed through INotifyDataErrorInfo.
 */
using Console_Configuration_Tool.Services;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Console_Configuration_Tool.ViewModel.Messages;

namespace Console_Configuration_Tool.ViewModels
{
    public class DirectoriesViewModel : ViewModelBase, INotifyDataErrorInfo
    {
        private readonly IConfigurationService _clientService;
        private ILogger logger;
        /// <summary>
        /// Property name to current messages; a key is present only while that property has at
        /// least one message, which is what HasErrors relies on.
        /// </summary>
        private readonly Dictionary<string, List<string>> propErrors = new Dictionary<string, List<string>>();

        public DirectoriesViewModel(IConfigurationService client)
        {
            _clientService = client;
        }

        #region Bindable properties

        public string AudioRecordingDirectory
        {
            get { return _clientService.ConfigurationModel.Directory.AudioRecordingDirectory; }
            set
            {
                _clientService.ConfigurationModel.Directory.AudioRecordingDirectory = value;
                // Validating before the message keeps the sent validity flag in step with the
                // value just written.
                ValidateAudioRecordingDirectory();
                RaisePropertyChanged("AudioRecordingDirectory");
                SendPropertyChangedMessage();
            }
        }

        public string GpsDirectory
        {
            get { return _clientService.ConfigurationModel.Directory.GpsDirectory; }
            set
            {
                _clientService.ConfigurationModel.Directory.GpsDirectory = value;
                ValidateGpsDirectory();
                RaisePropertyChanged("GpsDirectory");
                SendPropertyChangedMessage();
            }
        }

        public string ImageDirectory
        {
            get { return _clientService.ConfigurationModel.Directory.ImageDirectory; }
            set
            {
                _clientService.ConfigurationModel.Directory.ImageDirectory = value;
                ValidateImageDirectory();
                RaisePropertyChanged("ImageDirectory");
                SendPropertyChangedMessage();
            }
        }

        public string SoundsDirectory
        {
            get { return _clientService.ConfigurationModel.Directory.SoundsDirectory; }
            set
            {
                _clientService.ConfigurationModel.Directory.SoundsDirectory = value;
                ValidateSoundsDirectory();
                RaisePropertyChanged("SoundsDirectory");
                SendPropertyChangedMessage();
            }
        }

        public string CrossmutePath
        {
            get { return _clientService.ConfigurationModel.Directory.CrossmutePath; }
            set
            {
                _clientService.ConfigurationModel.Directory.CrossmutePath = value;
                ValidateCrossmutePath();
                RaisePropertyChanged("CrossmutePath");
                SendPropertyChangedMessage();
            }
        }
        #endregion Bindable Properties

        #region Messages

        // messages
        private void SendPropertyChangedMessage()
        {
            // The flag is false while any property on this page has an error, not only the one
            // just edited.
            Messenger.Default.Send(new PropertyChangedMessage("directories", !HasErrors));
        }
        #endregion Messages

        #region Validation
        private void ValidateAudioRecordingDirectory()
        {
            ClearErrors("AudioRecordingDirectory");
            // An empty path stops here with one message. Otherwise existence is checked, and
            // Directory.Exists also returns false for a malformed path or one the process cannot
            // access, so those cases show the does-not-exist message too.
            if (string.IsNullOrEmpty(AudioRecordingDirectory))
            {
                AddError("AudioRecordingDirectory", "Field requires a valid directory");
                return;
            }

            if (!Directory.Exists(AudioRecordingDirectory))
            {
                AddError("AudioRecordingDirectory", "Entered directory does not exist");
            }
        }

        private void ValidateGpsDirectory()
        {
            // Same two-step check as the audio folder: empty first, then existence on disk.
            ClearErrors("GpsDirectory");
            if (string.IsNullOrEmpty(GpsDirectory))
            {
                AddError("GpsDirectory", "Field requires a valid directory");
                return;
            }

            if (!Directory.Exists(GpsDirectory))
            {
                AddError("GpsDirectory", "Entered directory does not exist");
            }
        }

        private void ValidateImageDirectory()
        {
            ClearErrors("ImageDirectory");
            if (string.IsNullOrEmpty(ImageDirectory))
            {
                AddError("ImageDirectory", "Field requires a valid directory");
                return;
            }

            if (!Directory.Exists(ImageDirectory))
            {
                AddError("ImageDirectory", "Entered directory does not exist");
            }
        }

        private void ValidateSoundsDirectory()
        {
            ClearErrors("SoundsDirectory");
            if (string.IsNullOrEmpty(SoundsDirectory))
            {
                AddError("SoundsDirectory", "Field requires a valid directory");
                return;
            }

            if (!Directory.Exists(SoundsDirectory))
            {
                AddError("SoundsDirectory", "Entered directory does not exist");
            }
        }

        private void ValidateCrossmutePath()
        {
            ClearErrors("CrossmutePath");
            if (string.IsNullOrEmpty(CrossmutePath))
            {
                AddError("CrossmutePath", "Field requires a valid file name");
                return;
            }

            // The existence and extension checks both run, so a missing file named "mutes.csv"
            // gets two messages.
            if (!File.Exists(CrossmutePath))
            {
                AddError("CrossmutePath", "Entered file name does not exist");
            }

            // The comparison is case-sensitive, so "mutes.TXT" is rejected even when the file
            // exists.
            if (Path.GetExtension(CrossmutePath) != ".txt")
            {
                AddError("CrossmutePath", "Field requires a .txt file");
            }
        }
        #endregion Validation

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
            // A null result tells the binding engine that the property has no errors.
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

            // Skipping duplicates stops the same message from piling up and avoids raising the
            // event again.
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
                // Dropping the key, rather than emptying the list, is what lets HasErrors turn
                // false once every property is clean.
                propErrors.Remove(propertyName);
                OnErrorsChanged(propertyName);
            }
        }
        #endregion  INotifyDataErrorInfo implementation
    }
}
