/*
 * Each call to ToPositionConfigurationModel builds and returns a new PositionConfigurationModel
 * with that type's default values.
 */
using Telex.CAS.Common.Messages.Client.Model;

namespace Console_Configuration_Tool.Models
{
    public class ConfigurationModel
    {
        public ConfigurationModel(PositionConfigurationModel pcm)
        {

        }

        public PositionConfigurationModel ToPositionConfigurationModel()
        {
            PositionConfigurationModel pcm = new PositionConfigurationModel();
            return pcm;
        }
    }
}
