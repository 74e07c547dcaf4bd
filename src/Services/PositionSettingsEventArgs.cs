/*
 * Carries a received PositionConfigurationModel to PositionSettingsReceived handlers.
 * ConfigurationService passes the same object it has just stored as its ConfigurationModel.
 */
using System;
using Console_Configuration_Tool.Models;
using Telex.CAS.Common.Messages.Client.Model;

namespace Console_Configuration_Tool.Services
{
    public class PositionSettingsEventArgs : EventArgs
    {
        public PositionConfigurationModel UpdatedSettings { get; set; }

        public PositionSettingsEventArgs(PositionConfigurationModel newSettings)
        {
            UpdatedSettings = newSettings;
        }
        /// <summary>
        /// Leaves UpdatedSettings null.
        /// </summary>
        public PositionSettingsEventArgs() { }
    }
}
