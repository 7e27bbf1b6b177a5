/*
 * Exercises the static instrument list in BackupWorker: turning port names into the IP form,
 * adding, finding, renaming and removing entries, and saving the list with the destination
 * settings to TOML and loading it back. Each test begins from an empty list and default settings.
 */
using System.IO;
using System.Net.NetworkInformation;
using VelraTia;
using Xunit;

namespace AutoCopy.Tests
{
    public class BackupWorkerTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this reset of the shared static list and
        /// settings runs before every test.
        /// </summary>
        public BackupWorkerTests()
        {
            BackupWorker.Instruments.Clear();
            AutoCopyData.Settings = new AutoCopyData.DatiAutoCopy();
        }

        [Fact]
        public void Instrument_list_rules()
        {
            // A dotted address, bare or with a lowercase prefix, comes back as "IP:" plus the
            // address. A USB port or a host name gives an empty string.
            Assert.Equal("IP:192.168.1.7", BackupWorker.FormatPortName("192.168.1.7"));
            Assert.Equal("IP:10.0.0.1", BackupWorker.FormatPortName("ip:10.0.0.1"));
            Assert.Equal("", BackupWorker.FormatPortName("USB:MR6123"));
            Assert.Equal("", BackupWorker.FormatPortName("IP:press"));

            Assert.True(BackupWorker.AddIntrument("IP:10.0.0.1"));
            // The bare address is refused because its IP form is already in the list. "IP:press"
            // is refused because it has no IP form.
            Assert.False(BackupWorker.AddIntrument("10.0.0.1"));
            Assert.False(BackupWorker.AddIntrument("IP:press"));
            // The lookup matches a lowercase "ip:" prefix.
            Assert.True(BackupWorker.TestIntrumentExist("ip:10.0.0.1"));

            AutoCopyData.Settings.RootDestinationFolder = "relative";
            Assert.False(BackupWorker.ChangeFolderName("IP:10.0.0.1", "Line 1"));
            AutoCopyData.Settings.RootDestinationFolder = "/srv/backup";
            Assert.True(BackupWorker.ChangeFolderName("IP:10.0.0.1", "Line 1"));
            Assert.Equal("Line 1", BackupWorker.FindIntrument("IP:10.0.0.1").FolderName);
            Assert.False(BackupWorker.ChangeFolderName("IP:10.0.0.2", "Line 2"));

            Assert.True(BackupWorker.RemoveIntrument("IP:10.0.0.1"));
            // The second removal finds nothing, so it returns false.
            Assert.False(BackupWorker.RemoveIntrument("IP:10.0.0.1"));
            Assert.Empty(BackupWorker.Instruments);

            // A bare address is kept in the IP form, so it can be backed up and is not added twice.
            Assert.True(BackupWorker.AddIntrument("10.0.0.5"));
            // IpAddress gives the address without the "IP:" prefix.
            Assert.Equal("10.0.0.5", BackupWorker.Instruments[0].IpAddress());
            Assert.False(BackupWorker.AddIntrument("IP:10.0.0.5"));
        }

        [Fact]
        public void Instruments_and_destination_settings_survive_save_and_load()
        {
            string toml = Path.Combine(Dati.NuovaCartella(), "AutoCopy.toml");
            BackupWorker.AddIntrument("IP:10.0.0.1");
            BackupWorker.AddIntrument("IP:10.0.0.2");
            var strumento = BackupWorker.Instruments[0];
            strumento.FolderName = "Line 1";
            strumento.InstrumentName = "Press 4";
            strumento.MAC = PhysicalAddress.Parse("00-04-A3-01-02-03");
            strumento.Type = DeviceType.PressRight2;
            AutoCopyData.Settings.RootDestinationFolder = "/srv/backup";
            AutoCopyData.Settings.MoveFiles = false;
            AutoCopyData.Settings.NoSubFolder = false;
            BackupWorker.SaveSettings(toml);

            // The settings go back to their defaults before loading, so the checks below show
            // values that came from the file.
            AutoCopyData.Settings = new AutoCopyData.DatiAutoCopy();
            BackupWorker.LoadSettings(toml);

            Assert.Equal(2, BackupWorker.Instruments.Count);
            var letto = BackupWorker.Instruments[0];
            Assert.Equal("IP:10.0.0.1", letto.CommPort);
            Assert.Equal("Line 1", letto.FolderName);
            Assert.Equal("Press 4", letto.InstrumentName);
            Assert.Equal("00-04-A3-01-02-03", letto.MACstring);
            Assert.Equal(DeviceType.PressRight2, letto.Type);
            // The status is not taken from the file: every loaded instrument starts out Searching.
            Assert.Equal(DeviceStatus.Searching, letto.Status);
            // An instrument saved without a MAC reads back as an empty MACstring.
            Assert.Equal("", BackupWorker.Instruments[1].MACstring);
            Assert.Equal("/srv/backup", AutoCopyData.Settings.RootDestinationFolder);
            Assert.False(AutoCopyData.Settings.MoveFiles);
            Assert.False(AutoCopyData.Settings.NoSubFolder);

            // An entry with no MAC, folder or name is loaded and saved again.
            File.WriteAllText(toml, "[[Devices.Instrument]]\nPort = \"IP:10.0.0.3\"\n");
            // Single below holds only if loading replaces the list of two with the file's one
            // entry rather than appending to it.
            BackupWorker.LoadSettings(toml);
            BackupWorker.SaveSettings(toml);
            BackupWorker.LoadSettings(toml);
            Assert.Equal("", Assert.Single(BackupWorker.Instruments).MACstring);

            // A missing file gives an empty list and no exception.
            BackupWorker.LoadSettings(toml + ".missing");
            Assert.Empty(BackupWorker.Instruments);
        }
    }
}
