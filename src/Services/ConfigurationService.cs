/*
 * Holds the position configuration and keeps it in step with a background service through a
 * ServiceClient. The constructor starts with an empty model, wires the client events and begins
 * connecting. Each completed connection sends a PositionConfigurationRequest, and a
 * PositionConfigurationResponse replaces ConfigurationModel and then raises
 * PositionSettingsReceived on the WPF dispatcher. Saving sends the current model object back in a
 * ChangePositionConfigurationRequest. Both requests go out only while client.Connected is true;
 * otherwise they are just logged.
 */
using System;
using Console_Configuration_Tool.Models;
using NLog;
using Telex.CAS.Client;
using Telex.CAS.Common.Messages.Client;
using Telex.CAS.Common.Messages.Client.Model;
using Telex.CAS.Common.Messages.Common;
using Telex.CAS.Common.Utilities.Definitions;

namespace Console_Configuration_Tool.Services
{
    class ConfigurationService : IConfigurationService
    {
        private NLog.ILogger logger;
        private readonly ServiceClient client;
        private bool _isChanged;
        private bool _isValid;
        public event EventHandler<PositionSettingsEventArgs> PositionSettingsReceived;

        public PositionConfigurationModel ConfigurationModel { get; set; }

        public ConfigurationService()
        {
            logger = LogManager.GetCurrentClassLogger();
            client = new ServiceClient(logger);
            ConfigurationModel = new PositionConfigurationModel();
            _isChanged = false;
            _isValid = true;

            // Handlers are attached before ConnectAsync starts, so a quick connection cannot
            // complete before OnConnectionCompleted is listening.
            client.AutoReconnect = true;
            client.MessageReceived += OnMessageReceived;
            client.SocketStateChanged += OnSocketStateChangedAsync;
            client.ConnectionCompleted += OnConnectionCompleted;
            ConnectAsync();
        }

        /// <summary>
        /// Being async void, it returns to the constructor at the first await. Connection failures
        /// are caught and logged here because no caller can observe them.
        /// </summary>
        public async void ConnectAsync()
        {
            try
            {
                logger.Info($"Attempting to connect to service...");
                await client.ConnectAsync();
            }
            catch (Exception e)
            {
                logger.Error(e, "Unable to Connect!");
            }
        }

        private void OnConnectionCompleted(object sender, EventArgs e)
        {
            logger.Info("Connected to service");
            SendPositionConfigurationRequest();
        }

        public void SendPositionConfigurationRequest()
        {
            if (client.Connected)
            {
                logger.Info($"Sending PositionConfigurationRequest...");
                var request = new PositionConfigurationRequest();
                client.Send(request);
            }
            else
            {
                logger.Error($"Unable to send PositionConfigurationRequest request.  Service not detected!");
            }

        }

        public void SendSaveConfigurationRequest()
        {

            if (client.Connected)
            {
                if (ConfigurationModel != null)
                {
                    logger.Info($"Sending ChangePositionConfigurationRequest...");
                    // The model is sent by reference, as the same object the view models edit
                    // through their setters.
                    var request = new ChangePositionConfigurationRequest() { Model = ConfigurationModel };
                    client.Send(request);
                }
                else
                    logger.Error($"Unable to send ChangePositionConfigurationRequest request.  Parameters are invalid!");
            }
            else
            {
                logger.Error($"Unable to send ChangePositionConfigurationRequest request.  Service not detected!");
            }

        }
        private void OnSocketStateChangedAsync(object sender, ClientConnectionState e)
        {
            logger.Warn("Socket State Changed to {0}", e.ToString());
        }

        private void OnMessageReceived(object sender, MessageEventArgs e)
        {
            var message = e.Message;

            switch (message)
            {
                case PositionConfigurationResponse presponse:
                    logger.Info($"Received PositionConfigurationResponse{Environment.NewLine}{presponse.Model?.ToString()}");
                    // The new model is stored before the dispatcher call, so any reader of
                    // ConfigurationModel sees it at once. Handlers run later on the UI thread
                    // through BeginInvoke, which needs Application.Current to exist. Other message
                    // types are ignored.
                    ConfigurationModel = presponse.Model;
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => 
                            PositionSettingsReceived?.Invoke(this, new PositionSettingsEventArgs(presponse.Model)) // Update UI
                        ));                    
                    break;
            }
        }


        public void Stop()
        {
            // Close is called only when connected, so Stop on a disconnected client does nothing.
            if (client.Connected)
                client.Close();
        }

        public bool IsModelChanged => _isChanged;
        public bool IsModelValid => _isValid;


    }
}
