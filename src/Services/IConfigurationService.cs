/*
 * Declares what view models use to share the position configuration: the model itself, requests to
 * load and save it, Stop, read-only change and validity flags, and PositionSettingsReceived when a
 * new model arrives.
 */
using System;
using Console_Configuration_Tool.Models;
using Telex.CAS.Common.Messages.Client.Model;

namespace Console_Configuration_Tool.Services
{
    public interface IConfigurationService
    {
        event EventHandler<PositionSettingsEventArgs> PositionSettingsReceived;

        void SendPositionConfigurationRequest();
        void SendSaveConfigurationRequest();
        void Stop();

        bool IsModelChanged { get; }
        bool IsModelValid { get; }
        PositionConfigurationModel ConfigurationModel { get; set; }


    }
}
