/*
 * Tests the main window as a user would drive it, each test on a list file of its own. Every test
 * gets a new window over a TOML path in a folder of its own. The constructor clears the static
 * instrument list and the CSV configuration, and points the destination root at a fresh folder.
 * Tests call the window's methods and read the returned refusal text, the grid or the status text.
 * Persistence is checked with BackupWorker.LoadSettings, which reloads the list file into the
 * static BackupWorker.Instruments. Settings that a test changes in Impostazioni.Default are
 * restored in a finally block.
 */
using System;
using System.IO;
using MiraLix;
using VelraTia;
using Xunit;
using Impostazioni = MiraLix.Properties.Settings;

namespace AutoCopy.Tests
{
    /// <summary>
    /// The main window as Program.Main opens it, on a list file of the test's own.
    /// </summary>
    public class FinestraPrincipaleTests : IDisposable
    {
        /// <summary>
        /// xunit makes a new class instance for each test, so each test builds its own path for the
        /// list file.
        /// </summary>
        readonly string toml = Path.Combine(Dati.NuovaCartella(), "AutoCopy.toml");
        readonly FinestraPrincipale finestra;

        public FinestraPrincipaleTests()
        {
            // BackupWorker.Instruments and AutoCopyData.Settings are static and outlive a test.
            // Without this reset, instruments added by an earlier test would break the single-row
            // grid check.
            SelbeTro.CoreCsvFile.SetConfig("");
            BackupWorker.Instruments.Clear();
            AutoCopyData.Settings = new AutoCopyData.DatiAutoCopy { RootDestinationFolder = Dati.NuovaCartella() };
            // The window reads and writes the list at this path, which is the one LoadSettings
            // reloads later.
            finestra = new FinestraPrincipale(toml);
            finestra.Show();
        }

        public void Dispose()
        {
            finestra.Close();
        }

        [Fact]
        public void Added_instruments_are_shown_and_saved_and_refusals_explained()
        {
            // A null return means the instrument was accepted; otherwise the refusal text comes
            // back. A port without the "IP:" prefix gets AddressError, and "IP:" followed by
            // something that is not an address gets AddInstrumentError.
            Assert.Null(finestra.AggiungiStrumento("IP:10.0.0.1"));
            Assert.Equal(Text.GetText(Text.IDText.AddressError), finestra.AggiungiStrumento("10.0.0.1"));
            Assert.Equal(Text.GetText(Text.IDText.AddInstrumentError), finestra.AggiungiStrumento("IP:press"));

            var griglia = (System.Windows.Forms.DataGridView)finestra.Controls["dataGridViewStrumenti"];
            // Only the first call added a row, so the grid holds exactly one.
            var riga = Assert.Single((System.Collections.IEnumerable)griglia.Rows) as System.Windows.Forms.DataGridViewRow;
            Assert.Equal(new object[] { "<Auto>", "<Unknow>", "IP:10.0.0.1", "", "Unknow" },
                new[] { riga.Cells[0].Value, riga.Cells[1].Value, riga.Cells[2].Value, riga.Cells[3].Value, riga.Cells[4].Value });

            // Reloading replaces the static list from the file, which proves AggiungiStrumento
            // saved the instrument.
            BackupWorker.LoadSettings(toml);
            Assert.Equal("IP:10.0.0.1", Assert.Single(BackupWorker.Instruments).CommPort);
        }

        [Fact]
        public void Folder_edit_and_remove_change_the_saved_list()
        {
            finestra.AggiungiStrumento("IP:10.0.0.1");
            var strumento = BackupWorker.Instruments[0];
            Assert.Null(finestra.CambiaCartella(strumento, "Line 1"));
            AutoCopyData.Settings.RootDestinationFolder = "relative";
            Assert.Equal(Text.GetText(Text.IDText.InvalidFolderName), finestra.CambiaCartella(strumento, "Line 2"));
            BackupWorker.LoadSettings(toml);
            Assert.Equal("Line 1", BackupWorker.Instruments[0].FolderName);

            // Removing the instrument rewrites the list without it, so the reload finds none.
            finestra.RimuoviStrumento(BackupWorker.Instruments[0]);
            BackupWorker.LoadSettings(toml);
            Assert.Empty(BackupWorker.Instruments);
        }

        [Fact]
        public void Errors_are_logged_and_shown_in_the_status_cell_and_new_names_kept()
        {
            finestra.AggiungiStrumento("IP:10.0.0.3");
            var strumento = BackupWorker.Instruments[0];
            string log = AutoCopyCore.LogFileFullName(strumento);
            // Deleting any earlier log lets the Contains check see only what this test writes.
            if (File.Exists(log)) File.Delete(log);

            // The status text keeps the message exactly as given. The log line gets an "Error: "
            // prefix and has its newline replaced by a space, so "file \n/JobA" becomes "file
            // /JobA" with two spaces.
            finestra.NuovoErrore(strumento, "Error opening file \n/JobA/F1/C1.prv");
            Assert.Equal("Error opening file \n/JobA/F1/C1.prv", finestra.TestoStato(strumento));
            Assert.Contains("Error: Error opening file  /JobA/F1/C1.prv", File.ReadAllText(log));

            // A rename is written to the list file, as the reload shows.
            finestra.NuovoNomeStrumento(strumento, "Press 4");
            BackupWorker.LoadSettings(toml);
            Assert.Equal("Press 4", BackupWorker.Instruments[0].InstrumentName);
        }

        [Fact]
        public void Saved_settings_come_back_untouched_ones_included()
        {
            // Saving 17, changing the value to 60 in memory and reloading must bring back the
            // saved 17. JsonServerIP, which this test never sets, must also come back unchanged.
            Impostazioni.Default.ScanTime = 17;
            Impostazioni.Default.Save();
            Impostazioni.Default.ScanTime = 60;
            Impostazioni.Default.Reload();
            try
            {
                Assert.Equal(17, Impostazioni.Default.ScanTime);
                Assert.Equal("127.0.0.1", Impostazioni.Default.JsonServerIP);
            }
            finally
            {
                // Reset returns every setting to its default, so later tests do not see 17.
                Impostazioni.Default.Reset();
            }
        }

        [Fact]
        public void A_transferred_file_is_exported_as_the_settings_ask_and_a_refusal_returned()
        {
            string radice = AutoCopyData.Settings.RootDestinationFolder;
            // The destination tree is root, instrument folder, job and phase folder; the event
            // arguments below describe the same layout.
            string sotto = Path.Combine(radice, "Press 4 - 127.0.0.1", "JobA", "F1");
            Directory.CreateDirectory(sotto);
            File.Copy(Dati.File("piece.prv"), Path.Combine(sotto, "C1.prv"));
            Impostazioni.Default.CreaFileCsvOfPiece = true;
            Impostazioni.Default.CreateFileCsvOfJob = true;
            Impostazioni.Default.NoSubFolderCsv = false;
            // JSON sending is off, so no server is needed for this test.
            Impostazioni.Default.SendFileJson = false;
            try
            {
                var e = new BackupWorker.NewfiletransferedEventArgs
                {
                    instrumentIpAddress = "127.0.0.1", nomeCompleto = Path.Combine(sotto, "C1.prv"), backupFolder = radice,
                    instrumentFolder = "Press 4 - 127.0.0.1", subFolder = "/JobA/F1/", fileName = "C1"
                };
                // The handler reports its result in e.lastError, where an empty string means
                // success. The piece CSV is written beside the .prv file, and the job CSV at the
                // instrument folder level.
                finestra.NuovoFileTrasferito(null, e);
                Assert.Equal("", e.lastError);
                Assert.True(File.Exists(Path.Combine(sotto, "C1.csv")));
                Assert.Equal(2, File.ReadAllLines(Path.Combine(radice, "Press 4 - 127.0.0.1", "Job_A.csv")).Length);

                // A file that cannot be parsed is refused, and the message names its full path.
                File.WriteAllText(Path.Combine(sotto, "C2.prv"), "not curve data");
                e.nomeCompleto = Path.Combine(sotto, "C2.prv");
                finestra.NuovoFileTrasferito(null, e);
                Assert.Equal("The file " + e.nomeCompleto + " could not be opened", e.lastError);
            }
            finally
            {
                Impostazioni.Default.CreaFileCsvOfPiece = false;
                Impostazioni.Default.CreateFileCsvOfJob = false;
            }
        }
    }
}
