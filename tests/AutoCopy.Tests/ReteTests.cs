/*
 * Tests the network side against an instrument answering on the loopback address. Covered are
 * discovery and refresh, the LAN scanner and the chooser window, the FTP client, and LanvotroFtp
 * backups in copy and move mode. Also covered are the clock folder, stopping a backup, sending
 * JSON over TCP and the main window's transfer cycle. The constructor points discovery at loopback
 * and clears the CSV configuration and the static instrument list. Tests put files on the
 * instrument side under radice and read backups from backup, a fresh folder for each test
 * instance. The Backup helper runs one synchronous LanvotroFtp backup and collects its events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BeldeBex;
using CallaNo;
using MiraLix;
using PressRightLib;
using RenveZo;
using VelraTia;
using Xunit;
using ZalleRia;
using Impostazioni = MiraLix.Properties.Settings;

namespace AutoCopy.Tests
{
    /// <summary>
    /// Against the stand-in instrument on 127.0.0.1 (stubs/instrument/start.sh).
    /// </summary>
    public class ReteTests
    {
        /// <summary>
        /// The backup copier is built with this MAC, which is the one the discovery test expects
        /// the instrument to report.
        /// </summary>
        static readonly PhysicalAddress Mac = PhysicalAddress.Parse("00-04-A3-01-02-03");
        /// <summary>
        /// This is the folder behind the instrument's FTP root: files written here appear in FTP
        /// listings, and uploads land here.
        /// </summary>
        readonly string radice = Dati.RadiceStrumento();
        readonly string backup = Dati.NuovaCartella();

        public ReteTests()
        {
            // Discovery must reach the instrument on loopback; the setting is only changed in
            // memory, not saved.
            Impostazioni.Default.DiscoveryAddress = "127.0.0.1";
            SelbeTro.CoreCsvFile.SetConfig("");
            BackupWorker.Instruments.Clear();
        }

        /// <summary>
        /// Sposta selects move mode, which deletes files from the instrument after copying.
        /// NoSubFolder defaults to true, so the caller has to pass false to get the job subfolders.
        /// </summary>
        static LanvotroFtp.Settings Modo(string cartella, bool sposta, bool noSubFolder = true)
            => new LanvotroFtp.Settings { BackupFolder = cartella, Sposta = sposta, NoSubFolder = noSubFolder };

        static List<LanvotroFtp.FileTransferredEventArgs> Backup(LanvotroFtp.Settings modo, List<string> errori = null)
        {
            var trasferiti = new List<LanvotroFtp.FileTransferredEventArgs>();
            var copiatore = new LanvotroFtp("", Mac, "127.0.0.1");
            // The handlers are attached before Backup because Backup runs synchronously and raises
            // its events during the call.
            copiatore.FileTransferred += (s, e) => trasferiti.Add(e);
            if (errori != null) copiatore.NewError += errori.Add;
            copiatore.Backup(modo);
            return trasferiti;
        }

        [Fact]
        public async Task Refresh_finds_the_stand_in_and_marks_a_silent_address_not_found()
        {
            // The discovery list is built first, and GetDeviceFromIP then looks the device up by
            // address.
            await LanvotroIP.CreateAvailableDevicesListAsync();
            var trovato = LanvotroIP.GetDeviceFromIP("127.0.0.1");
            Assert.Equal("00-04-A3-01-02-03", trovato.MACstring);
            Assert.Equal(new object[] { "PR", 12, 345, 2 }, new object[] { trovato.DeviceType, trovato.verFirm, trovato.numBuild, trovato.Hardware });

            BackupWorker.AddIntrument("IP:127.0.0.1");
            BackupWorker.AddIntrument("IP:127.0.0.9");
            // RefreshList updates each listed instrument. The answering address becomes OnLine
            // with its type and MAC filled in, and the silent one becomes NotFound.
            await BackupWorker.RefreshList();
            Assert.Equal(DeviceStatus.OnLine, BackupWorker.Instruments[0].Status);
            Assert.Equal(DeviceType.PressRight1, BackupWorker.Instruments[0].Type);
            Assert.Equal("00-04-A3-01-02-03", BackupWorker.Instruments[0].MACstring);
            Assert.Equal(DeviceStatus.NotFound, BackupWorker.Instruments[1].Status);
        }

        [Fact]
        public void Discovery_goes_on_past_a_reply_it_cannot_read()
        {
            Impostazioni.Default.DiscoveryAddress = "127.0.0.4";
            // This UdpClient plays the instrument on a second loopback address. It receives the
            // discovery request and answers with a reply the parser cannot read.
            using (var strumento = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.4"), 65535)))
            {
                // The receive timeout makes the test fail, not hang, if no request arrives.
                strumento.Client.ReceiveTimeout = 5000;
                var ricerca = new GenericComm.LanvotroNetPort();
                var fine = new ManualResetEvent(false);
                ricerca.Completed += (s, e) => fine.Set();
                ricerca.StartList();
                var mittente = new IPEndPoint(IPAddress.Any, 0);
                // Receive fills mittente with the request's source endpoint, so the reply goes
                // back to the searching socket.
                strumento.Receive(ref mittente);
                byte[] risposta = Encoding.ASCII.GetBytes("B0.4.x.1.2.3/127.0.0.4/12/0/Own/PR");
                strumento.Send(risposta, risposta.Length, mittente);
                // Discovery must still raise Completed within five seconds and list no device from
                // the bad reply.
                Assert.True(fine.WaitOne(5000));
                Assert.Empty(ricerca.Devices);
            }

            var socket = new SocketUDP();
            // After Connect, Close must leave the socket reported as not open.
            socket.Connect(IPAddress.Loopback, 65535);
            socket.Close();
            Assert.False(socket.IsOpen);
        }

        [Fact]
        public void Closing_the_chooser_while_its_scan_reports_does_not_hang()
        {
            var chiuso = new ManualResetEvent(false);
            // The chooser window needs an STA thread of its own. Making the thread a background
            // thread means a hang cannot keep the test process alive.
            var finestra = new Thread(() =>
            {
                using (var scelta = new SceltaStrumento { PortaEthernet = true })
                {
                    scelta.Show();
                    // The scan reports while this thread pumps no messages, then the close waits for it.
                    Thread.Sleep(500);
                    scelta.Close();
                }
                chiuso.Set();
            });
            finestra.IsBackground = true;
            finestra.SetApartmentState(ApartmentState.STA);
            finestra.Start();
            // If closing the chooser deadlocks with its scan, the ten-second wait fails the test.
            Assert.True(chiuso.WaitOne(10000));
        }

        [Fact]
        public void The_chooser_scan_lists_the_stand_in()
        {
            var scanner = new LanScanner();
            var fine = new ManualResetEvent(false);
            scanner.Completed += (s, e) => fine.Set();
            scanner.StartScan();
            // The scan must complete within twenty seconds and list exactly one device with these
            // fields.
            Assert.True(fine.WaitOne(20000));
            var strumento = Assert.Single(scanner.GetDevices());
            Assert.Equal("00-04-A3-01-02-03", strumento.MACstring);
            Assert.Equal("127.0.0.1", strumento.IpAddress);
            Assert.Equal("PR", strumento.Device);
            Assert.Equal("Lanvotro", strumento.Owner);
        }

        [Fact]
        public void Ftp_client_lists_uploads_downloads_and_deletes()
        {
            var client = new JalvizoFtp("127.0.0.1");
            // The instrument accepts empty credentials.
            client.Login("", "");
            string locale = Path.Combine(backup, "a.prv");
            File.WriteAllText(locale, "12345");

            Assert.True(client.CreateFolder("/Job 1"));
            // A folder created with a leading slash is reachable by the upload's relative path.
            Assert.True(client.Upload(locale, "Job 1/a.prv"));
            var cartella = Assert.Single(client.GetList("/"));
            Assert.True(cartella.IsFolder);
            Assert.Equal("Job 1", cartella.Name);
            var voce = Assert.Single(client.GetList("/Job 1/"));
            Assert.True(voce.IsFile);
            // The size is 5 because the uploaded text is "12345".
            Assert.Equal(5, voce.Size);
            // The listing carries the time only to the minute, so the two times are compared in
            // that format.
            Assert.Equal(File.GetLastWriteTime(Path.Combine(radice, "Job 1", "a.prv")).ToString("yyMMddHHmm"), voce.ModifyDate.ToString("yyMMddHHmm"));
            // Listed as 12:30AM.
            File.SetLastWriteTime(Path.Combine(radice, "Job 1", "a.prv"), new DateTime(2026, 3, 4, 0, 30, 0));
            // Exact equality also checks that the listed time has zero seconds.
            Assert.Equal(new DateTime(2026, 3, 4, 0, 30, 0), Assert.Single(client.GetList("/Job 1/")).ModifyDate);

            Assert.True(client.Download("/Job 1/a.prv", locale + "2"));
            Assert.Equal("12345", File.ReadAllText(locale + "2"));
            Assert.True(client.DeleteFile("/Job 1/a.prv"));
            // After the delete, a download fails and returns false instead of throwing.
            Assert.False(client.Download("/Job 1/a.prv", locale + "3"));
            Assert.Empty(client.GetList("/Job 1/"));
            Assert.True(client.DeleteFolder("/Job 1"));
            // An empty folder lists as empty, while a deleted folder lists as null.
            Assert.Null(client.GetList("/Job 1/"));
        }

        [Fact]
        public void Copy_mode_keeps_the_instrument_folders_and_copies_a_file_once()
        {
            Dati.SulloStrumento(radice, "JobA/F12/C1.prv", "piece.prv");
            Dati.SulloStrumento(radice, "JobA/F12/C2.prv", "good.prv");
            Dati.SulloStrumento(radice, "JobA/F12/notes.prv", "good.prv");
            Dati.SulloStrumento(radice, "JobA/Other/C3.prv", "good.prv");

            // In this tree only C1 and C2 are transferred. notes.prv in the same folder and C3
            // under Other are skipped.
            var trasferiti = Backup(Modo(backup, false));
            Assert.Equal(new[] { "C1", "C2" }, trasferiti.Select(e => e.fileName).OrderBy(n => n).ToArray());
            // Copy mode keeps the instrument's own path below a folder named after the instrument
            // and its address.
            string copia = Path.Combine(backup, "Press 4 - 127.0.0.1", "JobA", "F12", "C1.prv");
            Assert.True(File.Exists(copia));
            // The copy keeps the last write time carried by the source file.
            Assert.Equal(new DateTime(2026, 3, 4, 10, 20, 30), File.GetLastWriteTime(copia));
            Assert.False(Directory.Exists(Path.Combine(backup, "Press 4 - 127.0.0.1", "JobA", "Other")));
            // Copy mode leaves the source on the instrument.
            Assert.True(File.Exists(Path.Combine(radice, "JobA", "F12", "C1.prv")));

            // A second run finds every file already copied and transfers nothing.
            Assert.Empty(Backup(Modo(backup, false)));
        }

        [Fact]
        public void Move_mode_renames_deletes_from_the_instrument_and_reports_bad_files()
        {
            Dati.SulloStrumento(radice, "JobA/FAB12/C0042.prv", "piece.prv");
            Dati.SulloStrumento(radice, "JobA/F07/C0003.prv", "good.prv");
            File.WriteAllText(Path.Combine(radice, "JobA", "F07", "C0004.prv"), "not curve data");
            var errori = new List<string>();

            // The unreadable C0004 is not counted, so only the two good files are transferred.
            Assert.Equal(2, Backup(Modo(backup, true, false), errori).Count);
            // With a piece code: job/order/SN/<code>-<phase name>-<repetition>.
            Assert.True(File.Exists(Path.Combine(backup, "Press 4", "Job_A", "ORD7", "SN", "A-12-Insert-02.prv")));
            // Without: job/C<folder number><file number>.
            Assert.True(File.Exists(Path.Combine(backup, "Press 4", "Job B", "C00070003.prv")));
            Assert.False(File.Exists(Path.Combine(radice, "JobA", "F07", "C0003.prv")));
            // The file that failed to open stays on the instrument and is reported through
            // NewError.
            Assert.True(File.Exists(Path.Combine(radice, "JobA", "F07", "C0004.prv")));
            Assert.Contains(errori, e => e.StartsWith("Error opening file") && e.EndsWith("/JobA/F07/C0004.prv"));

            Dati.SulloStrumento(radice, "JobA/F07/C0003.prv", "good.prv");
            // With NoSubFolder set, the renamed file goes straight into the instrument folder.
            Backup(Modo(backup, true, true));
            Assert.True(File.Exists(Path.Combine(backup, "Press 4", "C00070003.prv")));
        }

        [Fact]
        public void The_clock_folder_is_made_once()
        {
            var copiatore = new LanvotroFtp("", Mac, "127.0.0.1");
            copiatore.SetClock();
            // SetClock creates one folder whose name starts with SET_ORA- and today's date.
            string orologio = Assert.Single(Directory.GetDirectories(radice));
            Assert.StartsWith("SET_ORA-" + DateTime.Now.ToString("yyyy-MM-dd"), Path.GetFileName(orologio));

            // A clock folder already there, even first in the listing, is left alone.
            Directory.Delete(orologio);
            Directory.CreateDirectory(Path.Combine(radice, "SET_ORA-2020-01-01-00-00-00"));
            copiatore.SetClock();
            Assert.Single(Directory.GetDirectories(radice));
        }

        [Fact]
        public async Task Stop_ends_a_backup_after_its_current_file()
        {
            // Three files give the stop test more than one file to transfer.
            for (int i = 1; i <= 3; i++) Dati.SulloStrumento(radice, "JobA/F12/C" + i + ".prv", "good.prv");
            AutoCopyData.Settings = new AutoCopyData.DatiAutoCopy { RootDestinationFolder = backup, MoveFiles = false };
            BackupWorker.AddIntrument("IP:127.0.0.1");
            int trasferiti = 0;
            // The handler stops the process on the first file, so the count must stay at 1.
            EventHandler<BackupWorker.NewfiletransferedEventArgs> ferma = (s, e) => { trasferiti++; BackupWorker.StopProcess(); };
            BackupWorker.NewFileTransferred += ferma;
            try
            {
                await BackupWorker.BackupInstrumentAsync("IP:127.0.0.1");
            }
            finally
            {
                // NewFileTransferred is static, so each handler is removed in finally, or it would
                // fire in later tests.
                BackupWorker.NewFileTransferred -= ferma;
            }
            Assert.Equal(1, trasferiti);
            Assert.False(BackupWorker.BackupRunning);

            // A backup that throws still ends the run.
            EventHandler<BackupWorker.NewfiletransferedEventArgs> guasto = (s, e) => throw new IOException("network down");
            BackupWorker.NewFileTransferred += guasto;
            try
            {
                // An exception from a handler reaches the caller, and BackupRunning is still
                // cleared afterward.
                await Assert.ThrowsAsync<IOException>(() => BackupWorker.BackupInstrumentAsync("IP:127.0.0.1"));
            }
            finally
            {
                BackupWorker.NewFileTransferred -= guasto;
            }
            Assert.False(BackupWorker.BackupRunning);

            // A copier stopped mid-walk starts its next backup from the root.
            string altro = Dati.NuovaCartella();
            var copiatore = new LanvotroFtp("", Mac, "127.0.0.1");
            // Each run cancels after its first new file. The first run copies one file, the second
            // skips that one and copies another, for two in all.
            copiatore.FileTransferred += (s, e) => copiatore.CancelBackup();
            copiatore.Backup(Modo(altro, false));
            copiatore.Backup(Modo(altro, false));
            Assert.Equal(2, Directory.GetFiles(altro, "*.prv", SearchOption.AllDirectories).Length);
        }

        [Fact]
        public void Json_goes_to_the_tcp_server_between_the_before_and_after_texts()
        {
            var file = new LanvotroFile(Dati.File("piece.prv"));
            // Port 0 lets the system pick a free port.
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            int porta = ((IPEndPoint)server.LocalEndpoint).Port;
            // The settings hold backslash escapes as plain text plus a <name> placeholder. The
            // received text shows them turned into control characters and the placeholder replaced
            // by the instrument name.
            Impostazioni.Default.BeforeJson = "\\x02<name>\\n";
            Impostazioni.Default.AfterJson = "\\x03";
            try
            {
                var ricevuto = Task.Run(() =>
                {
                    using (var client = server.AcceptTcpClient())
                        return new StreamReader(client.GetStream()).ReadToEnd();
                });
                Assert.True(AutoCopyCore.SendFileJson(file, "127.0.0.1", porta));
                string testo = ricevuto.Result;
                Assert.StartsWith("\x02Press 4\n{", testo);
                Assert.EndsWith("}" + Environment.NewLine + "\x03", testo);
                // A quote inside the serial number is escaped in the JSON.
                Assert.Contains("\"SerialNumber\":\"A\\\"12\"", testo);

                // A file that cannot be read is refused, not sent.
                Impostazioni.Default.SendFileJson = true;
                Impostazioni.Default.JsonServerPort = porta;
                string rotto = Path.Combine(backup, "C2.prv");
                File.WriteAllText(rotto, "not curve data");
                // With SendFileJson on, an unreadable file gets the refusal message before
                // anything is sent.
                Assert.Equal("The file " + rotto + " could not be opened", AutoCopyCore.EstraiDatiNuovoFile(null, rotto, backup, "x", "", "C2"));
                server.Stop();
                // With the server stopped, sending fails, and the return is a non-empty error for
                // a good file.
                Assert.NotEqual("", AutoCopyCore.EstraiDatiNuovoFile(null, Dati.File("piece.prv"), backup, "x", "", "piece"));
            }
            finally
            {
                server.Stop();
                Impostazioni.Default.BeforeJson = "";
                Impostazioni.Default.AfterJson = "";
                Impostazioni.Default.SendFileJson = false;
            }
        }

        [Fact]
        public void With_AutoStart_the_transfer_starts_when_the_window_opens()
        {
            Impostazioni.Default.AutoStart = true;
            var finestra = new FinestraPrincipale(Path.Combine(backup, "AutoCopy.toml"));
            try
            {
                finestra.Show();
                // With no synchronization context, the window's awaits continue in the thread pool
                // instead of waiting on this thread's message queue.
                SynchronizationContext.SetSynchronizationContext(null);
                // Messages are pumped for up to 50 rounds of 10 ms while the window starts the
                // transfer on its own.
                for (int i = 0; i < 50 && !finestra.TrasferimentoAttivo; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.True(finestra.TrasferimentoAttivo);
                finestra.FermaTrasferimento();
            }
            finally
            {
                // AutoStart is reset before closing, so later windows do not start a transfer.
                Impostazioni.Default.AutoStart = false;
                finestra.Close();
            }
        }

        [Fact]
        public void The_main_window_cycle_backs_up_online_instruments_and_exports_their_files()
        {
            Dati.SulloStrumento(radice, "JobA/F12/C1.prv", "piece.prv");
            AutoCopyData.Settings = new AutoCopyData.DatiAutoCopy { RootDestinationFolder = backup, MoveFiles = false };
            Impostazioni.Default.CreaFileCsvOfPiece = true;
            var finestra = new FinestraPrincipale(Path.Combine(backup, "AutoCopy.toml"));
            finestra.Show();
            // The cycle's awaits then go on in the pool: xunit may run this on another thread than
            // the one whose message queue the window context posts to.
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                finestra.AggiungiStrumento("IP:127.0.0.1");
                // The second address never answers; it checks that one silent instrument does not
                // stop the cycle for the other.
                finestra.AggiungiStrumento("IP:127.0.0.9");
                var strumento = BackupWorker.Instruments[0];
                finestra.AvviaTrasferimento();
                var attesa = System.Diagnostics.Stopwatch.StartNew();
                // Messages are pumped until the reachable instrument reports BackupCompleted,
                // giving up after 30 seconds.
                while (strumento.Status != DeviceStatus.BackupCompleted && attesa.Elapsed.TotalSeconds < 30)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                finestra.FermaTrasferimento();

                Assert.Equal(DeviceStatus.BackupCompleted, strumento.Status);
                Assert.Equal(DeviceStatus.NotFound, BackupWorker.Instruments[1].Status);
                // The cycle learns the instrument's name from the instrument itself.
                Assert.Equal("Press 4", strumento.InstrumentName);
                Assert.True(File.Exists(Path.Combine(backup, "Press 4 - 127.0.0.1", "JobA", "F12", "C1.csv")));
                // The cycle sets the instrument clock, which leaves exactly one SET_ORA folder on
                // the instrument.
                Assert.Single(Directory.GetDirectories(radice, "SET_ORA-*"));
            }
            finally
            {
                Impostazioni.Default.CreaFileCsvOfPiece = false;
                finestra.Close();
            }
        }
    }
}
