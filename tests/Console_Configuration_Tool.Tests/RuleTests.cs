/*
 * Theories pin the boundaries of each page's validation: port and TTL ranges, text rules for
 * addresses, credentials and paths, and how the radio commands treat unknown tags. Every case
 * builds a fresh view model on the shared ServiceFixture, sets one or two properties, and checks
 * either HasErrors or the exact GetErrors list for one property. AssertErrors compares messages in
 * order, so both wording and order matter, and a null error list counts as no errors.
 */
using System.Collections;
using Console_Configuration_Tool.ViewModels;
using Telex.CAS.Common.Utilities.Definitions;
using Xunit;

namespace Console_Configuration_Tool.Tests
{
    /// <summary>The validation rules and branches that the page jobs rest on, one theory per rule.</summary>
    [Collection("service")]
    public class RuleTests
    {
        private readonly ServiceFixture fixture;

        public RuleTests(ServiceFixture fixture)
        {
            this.fixture = fixture;
            fixture.LoadStoredModel();
        }

        /// <summary>Expected messages are separated by '|'; an empty string means no error.</summary>
        private static void AssertErrors(string expected, IEnumerable errors) =>
            Assert.Equal(expected.Split('|', StringSplitOptions.RemoveEmptyEntries), errors?.Cast<string>().ToArray() ?? new string[0]);

        /// <summary>
        /// 1053/1054 and 65535/65536 bracket both ends, so the accepted CMS port range is 1054
        /// through 65535.
        /// </summary>
        [Theory]
        [InlineData(1053, false)]
        [InlineData(1054, true)]
        [InlineData(65535, true)]
        [InlineData(65536, false)]
        public void CmsPort_Range(int port, bool valid)
        {
            var cms = new CmsViewModel(fixture.Service) { Port = port };
            Assert.Equal(valid, !cms.HasErrors);
        }

        /// <summary>
        /// An empty address is accepted, so the field is optional. A three-part dotted address and
        /// a name with a space are rejected.
        /// </summary>
        [Theory]
        [InlineData("", true)]
        [InlineData("192.168.10.20", true)]
        [InlineData("cms.example.com", true)]
        [InlineData("1.2.3", false)]
        [InlineData("cms example", false)]
        public void CmsAddress_IpOrHostName(string address, bool valid)
        {
            var cms = new CmsViewModel(fixture.Service) { Address = address };
            Assert.Equal(valid, !cms.HasErrors);
        }

        /// <summary>
        /// User names must have 4 to 32 characters: "abc" has 3, and the alphabet-plus-seven string
        /// has 33. "1abc" breaks two rules, and both messages are expected in this order.
        /// </summary>
        [Theory]
        [InlineData("", "Field is required")]
        [InlineData("abc", "User names must have at least 4 characters")]
        [InlineData("abcdefghijklmnopqrstuvwxyzabcdefg", "User names can have a maximum of 32 characters")]
        [InlineData("1abc", "User names must start with a letter|User names can only contain the special characters '_' and '-'.")]
        [InlineData("ab c", "User names can only contain the special characters '_' and '-'.")]
        [InlineData("op_er-1", "")]
        public void DesignUsername_Rules(string username, string expected)
        {
            var design = new DesignManagementViewModel(fixture.Service) { Username = username };
            AssertErrors(expected, design.GetErrors("Username"));
        }

        /// <summary>
        /// Passwords need at least 6 characters ("Ab1!x" has 5), at most 64, and all four character
        /// kinds. The case with a space is expected to fail the composition rule even though it
        /// contains '!'.
        /// </summary>
        [Theory]
        [InlineData("", "Field is required")]
        [InlineData("Ab1!x", "Passwords must have a minimum of 6 characters")]
        [InlineData("Ab1!xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx", "Passwords can have a maximum of 64 characters")]
        [InlineData("abcdef1!", "Password must contain at least one uppercase letter, one lowercase letter, one number, and one special character")]
        [InlineData("Abcdef1 !", "Password must contain at least one uppercase letter, one lowercase letter, one number, and one special character")]
        [InlineData("Abcdef1!", "")]
        public void DesignPassword_Rules(string password, string expected)
        {
            var design = new DesignManagementViewModel(fixture.Service) { Password = password };
            AssertErrors(expected, design.GetErrors("Password"));
        }

        /// <summary>
        /// Tags that name no enum member, here "Role" and the empty string, must leave the values
        /// that the valid tags set before them.
        /// </summary>
        [Fact]
        public void DesignRadioTags_UnknownOrEmptyTagKeepsTheSetting()
        {
            var design = new DesignManagementViewModel(fixture.Service);
            design.LoginModeCommand.Execute("RoleAndPIN");
            design.BackupModeCommand.Execute("ShowListOfLocalDesigns");
            design.LoginModeCommand.Execute("Role");
            design.BackupModeCommand.Execute("");
            Assert.Equal(LoginOption.RoleAndPIN, design.Login);
            Assert.Equal(FailoverBehaviorSetting.ShowListOfLocalDesigns, design.FailoverBehavior);
        }

        /// <summary>
        /// An empty path gets the "valid directory" message rather than the existence one. "."
        /// joined to the new temporary folder is that folder, which exists.
        /// </summary>
        [Theory]
        [InlineData("", "Field requires a valid directory")]
        [InlineData("missing", "Entered directory does not exist")]
        [InlineData(".", "")]
        public void Directory_MustExist(string relative, string expected)
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            var path = relative == "" ? "" : Path.Combine(folder, relative);
            var directories = new DirectoriesViewModel(fixture.Service) { ImageDirectory = path };
            AssertErrors(expected, directories.GetErrors("ImageDirectory"));
        }

        /// <summary>
        /// "mutes.TXT" is created yet rejected, so the .txt check is expected to be case-sensitive.
        /// "missing.csv" gets the existence message before the extension one.
        /// </summary>
        [Theory]
        [InlineData("", false, "Field requires a valid file name")]
        [InlineData("missing.csv", false, "Entered file name does not exist|Field requires a .txt file")]
        [InlineData("mutes.TXT", true, "Field requires a .txt file")]
        [InlineData("mutes.txt", true, "")]
        public void CrossmuteFile_MustExistAsTxt(string name, bool create, string expected)
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            var path = name == "" ? "" : Path.Combine(folder, name);
            if (create)
                File.WriteAllText(path, "");
            var directories = new DirectoriesViewModel(fixture.Service) { CrossmutePath = path };
            AssertErrors(expected, directories.GetErrors("CrossmutePath"));
        }

        [Theory]
        [InlineData("Username", "", "Field is required")]
        [InlineData("Username", "abcdefghijklmnopqrstu", "User names can have a maximum of 20 characters")]
        [InlineData("Password", "Abc1!xx", "Passwords must have a minimum of 8 characters")]
        [InlineData("Password", "Abc1!xxxxxxxxxxxxxxxx", "Passwords can have a maximum of 20 characters")]
        [InlineData("Password", "Abcdefg1", "Password must contain at least one uppercase letter, one lowercase letter, one number, and one special character")]
        [InlineData("Password", "abcdef1!", "Password must contain at least one uppercase letter, one lowercase letter, one number, and one special character")]
        [InlineData("DetectionMulticast", "", "Field is required")]
        [InlineData("DetectionMulticast", "239.1.2", "Entered IP Address is not valid")]
        [InlineData("DetectionMulticast", "239.256.1.1", "Entered IP Address is not valid")]
        public void TsmText_Rules(string property, string value, string expected)
        {
            var tsm = new TsmViewModel(fixture.Service);
            // Reflection sets the named string property, so one theory covers three properties.
            typeof(TsmViewModel).GetProperty(property).SetValue(tsm, value);
            AssertErrors(expected, tsm.GetErrors(property));
        }

        /// <summary>
        /// Ports share the CMS range 1054 to 65535, TTLs run from 1 to 128, and a null TTL is
        /// invalid. Each invalid case breaks only one of the two values, so HasErrors points at
        /// that one.
        /// </summary>
        [Theory]
        [InlineData(1053, 1, false)]
        [InlineData(1054, 1, true)]
        [InlineData(65535, 128, true)]
        [InlineData(65536, 1, false)]
        [InlineData(5000, 0, false)]
        [InlineData(5000, 129, false)]
        [InlineData(5000, null, false)]
        public void TsmNumbers_Ranges(int port, int? ttl, bool valid)
        {
            var tsm = new TsmViewModel(fixture.Service) { DetectionPort = port, ResponseTtl = ttl };
            Assert.Equal(valid, !tsm.HasErrors);
        }
    }
}
