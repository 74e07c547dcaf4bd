/*
 * Each test drives one page view model on the shared ServiceFixture: it sets properties, checks
 * that they land in the service's ConfigurationModel, then sets bad values and checks HasErrors or
 * GetErrors; Load and Save are checked through the server's log and file. xUnit makes a new
 * JobTests for every test, so the constructor reloads the model from the server's file each time
 * and unsaved edits from one test are gone in the next. Only the Save test here writes the file,
 * and its new position name stays for the tests after it.
 */
using Console_Configuration_Tool.ViewModel.Messages;
using Console_Configuration_Tool.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using Telex.CAS.Common.Utilities.Definitions;
using Xunit;

namespace Console_Configuration_Tool.Tests
{
    /// <summary>One test per job of the app, through its own view models and service.</summary>
    [Collection("service")]
    public class JobTests
    {
        private readonly ServiceFixture fixture;

        public JobTests(ServiceFixture fixture)
        {
            this.fixture = fixture;
            fixture.LoadStoredModel();
        }

        /// <summary>
        /// Read afresh on each access, so it follows whatever model LoadStoredModel last put on the
        /// service.
        /// </summary>
        private Telex.CAS.Common.Messages.Client.Model.PositionConfigurationModel Model => fixture.Service.ConfigurationModel;

        [Fact]
        public void Load_ConnectsAndRequestsTheConfiguration()
        {
            // The server logs "HH:mm:ss TypeName", so the leading space keeps
            // ChangePositionConfigurationRequest from matching. 1054 is the AtlasPort in the
            // server's DefaultModel.
            Assert.Contains(fixture.ServerOutput, l => l.EndsWith(" PositionConfigurationRequest"));
            Assert.Equal(1054, fixture.Locator.Cms.Port);
        }

        [Fact]
        public void CmsPage_WritesModelAndReportsErrors()
        {
            var cms = new CmsViewModel(fixture.Service) { ConnectToCMS = true, Address = "10.1.2.3", Port = 5000 };
            Assert.True(Model.CMS.ConnectToCMS);
            Assert.Equal("10.1.2.3", Model.CMS.Address);
            Assert.Equal(5000, Model.CMS.AtlasPort);
            Assert.False(cms.HasErrors);

            // 1053 is one below the lowest port RuleTests accepts, and the address contains a
            // space, which RuleTests also rejects.
            cms.Port = 1053;
            cms.Address = "bad address!";
            Assert.NotNull(cms.GetErrors("Port"));
            Assert.NotNull(cms.GetErrors("Address"));
        }

        [Fact]
        public void DesignManagementPage_WritesModelAndRejectsBadCredentials()
        {
            var design = new DesignManagementViewModel(fixture.Service)
            {
                UseDesignManagement = true, ShowLocalDesigns = true, ConnectToCMS = true, Username = "operator", Password = "Abcdef1!"
            };
            // The commands take an enum member name as a string, as a radio button tag would pass
            // it.
            design.LoginModeCommand.Execute("AutoLogin");
            design.BackupModeCommand.Execute("UseLastLaunchedDesign");

            var launch = Model.Launch.CMSLaunchSettings;
            Assert.True(launch.Enabled && Model.Launch.ShowLocalDesigns && Model.CMS.ConnectToCMS);
            Assert.Equal(LoginOption.AutoLogin, launch.Login);
            Assert.Equal(FailoverBehaviorSetting.UseLastLaunchedDesign, launch.FailoverBehavior);
            Assert.Equal(("operator", "Abcdef1!"), (launch.AutoLogin.Username, launch.AutoLogin.Password));
            Assert.False(design.HasErrors);

            design.Username = "1a";
            design.Password = "abcdef1!";
            Assert.NotNull(design.GetErrors("Username"));
            Assert.NotNull(design.GetErrors("Password"));
        }

        [Fact]
        public void DirectoriesPage_WritesModelAndChecksTheFileSystem()
        {
            // A new temporary folder exists, so the existence checks pass. mutes.txt is created
            // empty because the crossmute path must name an existing .txt file.
            var folder = Directory.CreateTempSubdirectory().FullName;
            var mutes = Path.Combine(folder, "mutes.txt");
            File.WriteAllText(mutes, "");
            var directories = new DirectoriesViewModel(fixture.Service)
            {
                AudioRecordingDirectory = folder, GpsDirectory = folder, ImageDirectory = folder, SoundsDirectory = folder, CrossmutePath = mutes
            };
            var model = Model.Directory;
            Assert.All(new[] { model.AudioRecordingDirectory, model.GpsDirectory, model.ImageDirectory, model.SoundsDirectory }, d => Assert.Equal(folder, d));
            Assert.Equal(mutes, model.CrossmutePath);
            Assert.False(directories.HasErrors);

            directories.SoundsDirectory = Path.Combine(folder, "missing");
            // mutes.csv is created, so only the extension message is expected. The missing .csv
            // case in RuleTests gets both messages.
            File.WriteAllText(Path.Combine(folder, "mutes.csv"), "");
            directories.CrossmutePath = Path.Combine(folder, "mutes.csv");
            Assert.Equal(new[] { "Entered directory does not exist" }, directories.GetErrors("SoundsDirectory"));
            Assert.Equal(new[] { "Field requires a .txt file" }, directories.GetErrors("CrossmutePath"));
        }

        [Fact]
        public void HardwarePage_ListsAdaptersAndChecksPositionName()
        {
            var hardware = new HardwareViewModel(fixture.Service);
            // These names come from the file the server wrote from this machine's network
            // interfaces, and the page must list them in the same order.
            var names = Model.Hardware.Network.AdapterInterfaces.Select(a => a.Name).ToList();
            Assert.NotEmpty(names);
            Assert.Equal(names, hardware.NetworkAdapters.Select(a => a.Name));

            hardware.PrimaryAdapterName = names.Last();
            // 39 characters are accepted and 40 rejected, so the position name limit lies between
            // them. An empty name gives only the required message.
            hardware.PositionName = new string('p', 39);
            Assert.Equal(names.Last(), Model.Hardware.Network.PrimaryAdapterName);
            Assert.False(hardware.HasErrors);

            hardware.PositionName = new string('p', 40);
            Assert.True(hardware.HasErrors);
            hardware.PositionName = "";
            Assert.Equal(new[] { "Field is required" }, hardware.GetErrors("PositionName"));
        }

        [Fact]
        public void TsmPage_WritesModelAndValidates()
        {
            var tsm = new TsmViewModel(fixture.Service)
            {
                Username = "manager", Password = "Abcdef1!", DetectionMulticast = "239.1.2.3", DetectionPort = 5000, ResponseTtl = 32
            };
            var model = Model.TSM;
            Assert.Equal(("manager", "Abcdef1!", "239.1.2.3", 5000, 32), (model.Username, model.Password, model.PingMulticast, model.PingPort, model.PingResponseTTL));
            Assert.False(tsm.HasErrors);

            tsm.DetectionPort = 80;
            Assert.NotNull(tsm.GetErrors("DetectionPort"));
        }

        [Fact]
        public void Save_SendsTheChangedModelAndTheServiceStoresIt()
        {
            // Eight hex digits of a new GUID give a name that no earlier run or test can have left
            // in the file.
            var name = "Position " + Guid.NewGuid().ToString("N").Substring(0, 8);
            new HardwareViewModel(fixture.Service).PositionName = name;

            fixture.Service.SendSaveConfigurationRequest();

            // The request goes out over TCP without waiting, so the file is polled. The server
            // logs each message before storing it, so once the name is in the file the log line is
            // already there.
            ServiceFixture.WaitFor(() => File.ReadAllText(fixture.ConfigurationPath).Contains(name));
            Assert.Contains(fixture.ServerOutput, l => l.EndsWith(" ChangePositionConfigurationRequest"));
        }

        [Fact]
        public void Messages_ReachTheDefaultMessengerWithPageNameAndValidity()
        {
            var received = new List<(string, bool)>();
            var recipient = new object();
            // A fresh recipient object lets Unregister in the finally block remove just this
            // handler, even if a setter throws.
            Messenger.Default.Register<PropertyChangedMessage>(recipient, m => received.Add((m.ViewModelName, m.IsValid)));
            try
            {
                // Each line makes one change. Port 1, an empty directory and TTL 200 are invalid,
                // and the other two values are valid. The list is checked in this order straight
                // after, so each change is expected to send one message synchronously.
                new CmsViewModel(fixture.Service).Port = 1;
                new DesignManagementViewModel(fixture.Service).Username = "operator";
                new DirectoriesViewModel(fixture.Service).GpsDirectory = "";
                new HardwareViewModel(fixture.Service).PositionName = "desk 1";
                new TsmViewModel(fixture.Service).ResponseTtl = 200;
            }
            finally
            {
                Messenger.Default.Unregister(recipient);
            }

            Assert.Equal(new[] { ("cms", false), ("designManagement", true), ("directories", false), ("hardware", true), ("tsm", false) }, received);
        }
    }
}
