// Stand-in for the Telex.CAS position configuration model: only the members the app uses.
using System.Collections.Generic;
using Telex.CAS.Common.Network;
using Telex.CAS.Common.Utilities.Definitions;

namespace Telex.CAS.Common.Utilities.Definitions
{
    public enum LoginOption { UsernameAndPassword, AutoLogin, RoleAndPIN }

    public enum FailoverBehaviorSetting { ShowListOfLocalDesigns, UseLastLaunchedDesign }
}

namespace Telex.CAS.Common.Network
{
    public class AdapterInterface
    {
        public string Name { get; set; }
    }
}

namespace Telex.CAS.Common.Messages.Client.Model
{
    /// <summary>A new model has every section unset until a service fills it.</summary>
    public class PositionConfigurationModel
    {
        public CmsConfiguration CMS { get; set; }
        public LaunchConfiguration Launch { get; set; }
        public DirectoryConfiguration Directory { get; set; }
        public HardwareConfiguration Hardware { get; set; }
        public TsmConfiguration TSM { get; set; }
    }

    public class CmsConfiguration
    {
        public bool ConnectToCMS { get; set; }
        public string Address { get; set; }
        public int AtlasPort { get; set; }
    }

    public class LaunchConfiguration
    {
        public bool ShowLocalDesigns { get; set; }
        public CmsLaunchSettings CMSLaunchSettings { get; set; } = new CmsLaunchSettings();
    }

    public class CmsLaunchSettings
    {
        public bool Enabled { get; set; }
        public LoginOption Login { get; set; }
        public FailoverBehaviorSetting FailoverBehavior { get; set; }
        public AutoLoginSettings AutoLogin { get; set; } = new AutoLoginSettings();
    }

    public class AutoLoginSettings
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class DirectoryConfiguration
    {
        public string AudioRecordingDirectory { get; set; }
        public string GpsDirectory { get; set; }
        public string ImageDirectory { get; set; }
        public string SoundsDirectory { get; set; }
        public string CrossmutePath { get; set; }
    }

    public class HardwareConfiguration
    {
        public NetworkConfiguration Network { get; set; } = new NetworkConfiguration();
    }

    public class NetworkConfiguration
    {
        public List<AdapterInterface> AdapterInterfaces { get; set; } = new List<AdapterInterface>();
        public string PrimaryAdapterName { get; set; }
        public string PositionName { get; set; }
    }

    public class TsmConfiguration
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string PingMulticast { get; set; }
        public int PingPort { get; set; }
        public int PingResponseTTL { get; set; }
    }
}
