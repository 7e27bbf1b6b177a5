/*
 * Keeps a shared, static list of network instruments, checks each one by discovery and ping, and
 * runs a file backup from one instrument at a time through a LanvotroFtp copier. Each instrument is
 * found by its port text, which is normalized to the "IP:address" form before comparison. The list
 * and the destination settings in AutoCopyData.Settings are read from and written to a TOML file.
 * BackupInstrumentAsync runs the blocking backup on a worker thread. While it runs, DeviceBackup
 * and copiatore hold the current instrument and copier, so the copier's events are forwarded as
 * the static events of BackupWorker with that instrument attached.
 */
using System.Net;
using System.Net.NetworkInformation;
using ZalleRia;
using Tommy;
using static PressRightLib.GenericComm;

namespace VelraTia
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

        /// <summary>
        /// State for one instrument: its port, identity, destination subfolder and last backup
        /// outcome. The UI and the worker read and update it.
        /// </summary>
        public class DatiPortaBackup
        {
            /// <summary>
            /// Expected in the form "IP:address". IpAddress() returns null for any other form, and
            /// then the instrument cannot be backed up.
            /// </summary>
            public string CommPort { get; set; }
            public PhysicalAddress MAC { get; set; }
            /// <summary>
            /// An all-zero MAC turns into an empty string, so SaveSettings writes "" for a MAC that
            /// is not known. Any other MAC gives hyphen-separated hex pairs from BitConverter, for
            /// example "00-1A-2B-3C-4D-5E".
            /// </summary>
            public string MACstring
            {
                get
                {
                    var mac = MAC.GetAddressBytes();
                    if (mac.All(y => y == 0x0)) return "";
                    return BitConverter.ToString(mac);
                }
            } 
            public string FolderName { get; set; }
            public string InstrumentName { get; set; }
            /// <summary>
            /// Set to the load time when a name comes from the settings file. Set to the date
            /// reported by the copier when a different name is reported.
            /// </summary>
            public DateTime LastInstrumentName { get; set; }
            public DeviceType Type { get; set; }
            public DeviceStatus Status { get; set; }
            public string StatusString => Text.GetDeviceStatusText(Status);
            /// <summary>
            /// Starts at DateTime.MinValue, so the first backup in a session always sets the
            /// instrument clock.
            /// </summary>
            public DateTime LastSincClock { get; set; }
            public string LastError { get; set; } = string.Empty;
            public string LastTransferredFile { get; set; } = string.Empty;

            /// <summary>
            /// Starts a 3-second one-shot timer: the Elapsed handler stops that same timer. Each call
            /// replaces the earlier timer.
            /// </summary>
            public void StartTimerErrore()
            {
                timerErrore = new System.Timers.Timer(3000);
                timerErrore.Elapsed += (sender, e) =>
                {
                    ((System.Timers.Timer)sender).Stop();
                    return;
                };
                timerErrore.Start();
            }

            /// <summary>
            /// True only while the timer from StartTimerErrore is running, that is, for about 3
            /// seconds after the last call. False if the timer was never started.
            /// </summary>
            public bool MantieniErrore
            {
                get
                {
                    if (timerErrore!=null && timerErrore.Enabled)
                    {
                        return true;
                    }
                    return false;
                }
            }
        private System.Timers.Timer? timerErrore = null;

        /// <summary>
        /// For a port that is not IP, IpAddress() is null and the name becomes "Log .txt".
        /// </summary>
        public string LogFileName()
            {
                return "Log " + IpAddress() + ".txt";
            }

            public string? IpAddress()
            {
                string[] a = CommPort.Split(':');
                if (a.Length == 2 && a[0].Equals("ip", StringComparison.CurrentCultureIgnoreCase) )
                {
                    return a[1];
                }

                return null;
            }
        }

        public static class BackupWorker
    {
        #region Fields

        /// <summary>
        /// Set by StopProcess, and cleared both before and after a run in BackupInstrumentAsync.
        /// </summary>
        private static bool Annulla = false;
        /// <summary>
        /// The copier of the latest run. It stays referenced after the run, so StopProcess can
        /// always call CancelBackup on it.
        /// </summary>
        private static ZalleRia.LanvotroFtp? copiatore = null;
        public static List<DatiPortaBackup> Instruments = new List<DatiPortaBackup>();
        /// <summary>
        /// The instrument being backed up. The copier event handlers read it to tag the events they
        /// forward.
        /// </summary>
        private static DatiPortaBackup? DeviceBackup = null;

        /// <summary>
        /// Guards BackupInstrumentAsync, so a call made while a backup is running returns without
        /// doing anything.
        /// </summary>
        public static bool BackupRunning { get; private set; }

        public static string LastError { get; internal set; }
        #endregion

        #region Events
        public static event EventHandler<NewfiletransferedEventArgs>? NewFileTransferred;

        public static event Action<DatiPortaBackup, string>? Progress;

        public static event Action<DatiPortaBackup, string>? NewInstrumentName;

        public static event Action<DatiPortaBackup, string>? NewError;

        /// <summary>
        /// Passed to NewFileTransferred subscribers. Whatever a subscriber puts in lastError is
        /// copied back to the copier's event arguments.
        /// </summary>
        public class NewfiletransferedEventArgs : EventArgs
        {
            public string instrumentIpAddress { get; set; }
            public string nomeCompleto { get; set; }
            public string backupFolder { get; set; }
            public string instrumentFolder { get; set; }
            public string subFolder { get; set; }
            public string fileName { get; set; }
            public bool deleteFile { get; set; }
            public bool error { get; set; }
            public string lastError { get; set; }
        }


        #endregion

        public static string FormatPortName(string Port)
        {
            string[] address = Port.Split(':');
            if (address.Length == 2)
            {
                IPAddress ip;
                if (address[0].Equals("ip", StringComparison.CurrentCultureIgnoreCase) && IPAddress.TryParse(address[1], out ip))
                {
                    return "IP:" + ip.ToString();
                }
            }
            else if (address.Length == 1)
            {
                IPAddress ip;
                if (IPAddress.TryParse(address[0], out ip))
                {
                    return "IP:" + ip.ToString();
                }
            }

            return "";
        }

        /// <summary>
        /// A port is valid only if it normalizes to an IP form and no listed instrument already has
        /// that normalized port. USB ports therefore always fail here.
        /// </summary>
        private static bool TestIsValidNewPort(string Port)
        {
            string Port2 = FormatPortName(Port);
            bool ValidoPerAggiunta = Port2 != "";
            if (ValidoPerAggiunta)
            {
                foreach (var item in Instruments)
                {
                    if (item.CommPort.Equals(Port2, StringComparison.CurrentCultureIgnoreCase))
                        ValidoPerAggiunta = false;
                }
            }

            return ValidoPerAggiunta;
        }
        /// <summary>
        /// Unlike FormatPortName, this leaves text it does not recognize unchanged, an "ip:" entry
        /// whose address is malformed included, and also handles "USB:".
        /// </summary>
        private static string FormatPortNameFile(string PortaDaFile)
        {
            string porta = PortaDaFile;

            string[] address = PortaDaFile.Split(':');
            if (address.Length == 2)
            {
                if (address[0].Equals("ip", StringComparison.CurrentCultureIgnoreCase) && IPAddress.TryParse(address[1], out IPAddress ip))
                {
                    porta = "IP:" + ip;
                }
                if (address[0].Equals("usb", StringComparison.CurrentCultureIgnoreCase))
                {
                    porta = "USB:" + address[1].Trim();
                }
            }
            return porta;
        }

        /// <summary>
        /// Asks the copier of the latest run to cancel. It has an effect only if a copier has been
        /// created.
        /// </summary>
        public static void StopProcess()
        {
            Annulla = true;
            copiatore?.CancelBackup();
        }

        /// <summary>
        /// The validity check and the new entry both use the normalized "IP:address" form. An
        /// all-zero MAC marks the MAC as not known.
        /// </summary>
        public static bool AddIntrument(string CommPort)
        {
            if (TestIsValidNewPort(CommPort))
            {
                var datiStrumento = new DatiPortaBackup
                {
                    FolderName = "",
                    InstrumentName = "",
                    MAC = PhysicalAddress.Parse("00-00-00-00-00-00"),
                    Type = DeviceType.Unknow,
                    CommPort = FormatPortName(CommPort)
                };
                Instruments.Add(datiStrumento);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false if the combined path is malformed, is not rooted, or no instrument matches
        /// the port. If newFolderName is itself an absolute path, Path.Combine returns it
        /// unchanged.
        /// </summary>
        public static bool ChangeFolderName(string CommPort, string newFolderName)
        {
            bool ok = true;
            var fullpath = Path.Combine(AutoCopyData.Settings.RootDestinationFolder, newFolderName);
            try
            {
                Path.GetFullPath(fullpath);
            }
            catch
            {
                ok = false;
            }

            // A relative RootDestinationFolder makes the combined path relative, so the rename is
            // refused.
            if (ok && !Path.IsPathRooted(fullpath))
                ok = false;

            if (ok)
            {
                
                string Port = FormatPortNameFile(CommPort);
                foreach (var i in Instruments)
                {
                    if (i.CommPort.Equals(Port, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Stores the folder name as given, not the combined path. BackupInstrument
                        // later passes it to the copier together with the root folder.
                        i.FolderName = newFolderName;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the instrument's name when one is known. Otherwise, and also when no instrument
        /// matches, it returns the normalized port text.
        /// </summary>
        public static string FriendlyName(string CommPort)
        {
            string Port = FormatPortNameFile(CommPort);
            foreach (var i in Instruments)
            {
                if (i.CommPort.Equals(Port, StringComparison.CurrentCultureIgnoreCase))
                {
                    Port = i.InstrumentName;
                    if (Port != "") break;
                    Port = FormatPortNameFile(CommPort);
                    break;
                }
            }
            return Port;
        }

        public static DatiPortaBackup? FindIntrument(string CommPort)
        {
            string Port = FormatPortNameFile(CommPort);
            foreach (var i in Instruments)
            {
                if (i.CommPort.Equals(Port, StringComparison.CurrentCultureIgnoreCase)) return i;
            }
            return null;
        }

        /// <summary>
        /// Matches the port the same way FindIntrument does. It removes only the first matching
        /// entry.
        /// </summary>
        public static bool RemoveIntrument(string CommPort)
        {
            DatiPortaBackup? dati = FindIntrument(CommPort);
            if (dati != null)
            {
                Instruments.Remove(dati);
                return true;
            }
            return false;
        }

        public static bool TestIntrumentExist(string CommPort)
        {
            string Port = FormatPortNameFile(CommPort);
            foreach (var i in Instruments)
            {
                if (i.CommPort.Equals(Port, StringComparison.CurrentCultureIgnoreCase)) return true;
            }
            return false;
        }

        /// <summary>
        /// Runs discovery once, then pings each IP instrument in turn, so a full refresh takes
        /// about 100 ms per unreachable address. Non-IP entries are marked WrongPort without being
        /// contacted.
        /// </summary>
        public static async Task RefreshList()
        {
            await LanvotroIP.CreateAvailableDevicesListAsync(); // nó fa una ricerca udp e i risultati sussistono nell'istanza 

            for (int i = 0; i < Instruments.Count; i++)
            {
                var ipAddress = Instruments[i].IpAddress();
                if (ipAddress != null)
                {
                    var port = Instruments[i].CommPort;
                    var Device = LanvotroIP.GetDeviceFromIP(ipAddress);
                    // Ping.Send blocks, so it runs on the thread pool to keep the awaiting caller
                    // responsive.
                    Task<bool> Pingable = Task.Run(() => { return PingHost(ipAddress); });
                    await Pingable;
                    // The list may have shrunk during the await. The update then finds the
                    // instrument by port, not by index, so a shifted list does not update the
                    // wrong entry.
                    if (i < Instruments.Count)
                        UpdateInstrumentInfo(port, Device, Pingable.Result);
                }
                else
                {
                    Instruments[i].Status = DeviceStatus.WrongPort;
                }
            }
        }

        /// <summary>
        /// Fills in type and MAC only when discovery found the device. Status depends on both
        /// checks: found and pingable gives OnLine, found but not pingable gives NotReachable,
        /// pingable only gives OnLine, and neither gives NotFound.
        /// </summary>
        private static void UpdateInstrumentInfo(string port, LanvotroNetPort.DeviceInfo? Device, bool pingable)
        {
            foreach (var item in Instruments)
            {
                // An exact, case-sensitive match, unlike the case-insensitive lookups elsewhere in
                // the class.
                if (item.CommPort == port)
                {
                    if (Device != null)
                    {
                        if (Device.DeviceType.Equals("PR2", StringComparison.CurrentCultureIgnoreCase)) 
                            item.Type = DeviceType.PressRight2;
                        else if (Device.DeviceType.Equals("PR", StringComparison.CurrentCultureIgnoreCase))
                            item.Type = DeviceType.PressRight1;
                        else
                            item.Type = DeviceType.Unknow;
                        item.MAC = Device.MAC;
                        if (pingable) 
                            item.Status = DeviceStatus.OnLine; // c'è l'ip e risponde alla ricerca
                        else
                            item.Status = DeviceStatus.NotReachable; // c'è l'ip ma non risponde al ping
                    }
                    else
                    {
                        if (pingable) // c'è l'ip e risponde al ping ma non alla ricerca
                            item.Status = DeviceStatus.OnLine;
                        else
                            item.Status = DeviceStatus.NotFound; // ip non risponde ne alla ricerca ne al ping
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Waits at most 100 ms for a reply. Only IPStatus.Success counts as reachable, and a
        /// PingException counts as not reachable.
        /// </summary>
        static private bool PingHost(string nameOrAddress)
        {
            bool pingable = false;
            Ping? pinger = null;

            try
            {
                pinger = new Ping();
                PingReply reply = pinger.Send(nameOrAddress,100);
                pingable = reply.Status == IPStatus.Success;

            }
            catch (PingException)
            {
                // Discard PingExceptions and return false;
            }
            finally
            {
                if (pinger != null)
                {
                    pinger.Dispose();
                }
            }

            return pingable;
        }

        /// <summary>
        /// The list is cleared first, so a missing or unreadable file leaves it empty. The settings
        /// keep their earlier values for keys that were not read. Any exception ends the load
        /// quietly, keeping the instruments already added.
        /// </summary>
        public static void LoadSettings(string fileName)
        {
            Instruments.Clear();
            try
            {
                var tomlFile = File.OpenRead(fileName);
                using (var reader = new StreamReader(tomlFile))
                {
                    var input = TOML.Parse(reader);

                    if (input["AutoCopy"]["DestinationFolder"].HasValue)
                        AutoCopyData.Settings.RootDestinationFolder = input["AutoCopy"]["DestinationFolder"];
                    if (input["AutoCopy"]["MoveFile"].HasValue)
                        AutoCopyData.Settings.MoveFiles = input["AutoCopy"]["MoveFile"].AsBoolean;
                    if (input["AutoCopy"]["NoSubFolder"].HasValue)
                        AutoCopyData.Settings.NoSubFolder = input["AutoCopy"]["NoSubFolder"].AsBoolean;

                    foreach (TomlTable data in input["Devices"]["Instrument"])
                    {
                        if (data["Port"].HasValue)
                        {
                            string porta = FormatPortNameFile(data["Port"]);
                            // Only IP ports that are not already listed are kept. Duplicate and
                            // USB entries in the file are dropped.
                            if (TestIsValidNewPort(porta))
                            {
                                // Keys missing from the file keep the values AddIntrument gives.
                                var datiStrumento = new DatiPortaBackup
                                {
                                    CommPort = porta,
                                    FolderName = "",
                                    InstrumentName = "",
                                    MAC = PhysicalAddress.Parse("00-00-00-00-00-00"),
                                };
                                if (data["Folder"].HasValue) datiStrumento.FolderName = data["Folder"].AsString;
                                if (data["Name"].HasValue)
                                {
                                    // Marks the stored name as current as of the load, since the
                                    // file holds no date for it.
                                    datiStrumento.LastInstrumentName = DateTime.Now;
                                    datiStrumento.InstrumentName = data["Name"];
                                }
                                if (data["MacAddress"].HasValue)
                                    try
                                    {
                                        datiStrumento.MAC = PhysicalAddress.Parse(data["MacAddress"]);
                                    }
                                    catch
                                    {
                                        // A MAC that does not parse becomes all zero, which
                                        // MACstring then reports as "".
                                        datiStrumento.MAC = new PhysicalAddress(new byte[4]);
                                    }
                                if (data["Type"].HasValue)
                                    datiStrumento.Type = (DeviceType)data["Type"].AsInteger.Value;

                                // Searching stays until RefreshList sets the real status.
                                datiStrumento.Status = DeviceStatus.Searching;

                                Instruments.Add(datiStrumento);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends a timestamped line to AutoCopyLog.txt on the desktop. Any failure to write is
        /// ignored.
        /// </summary>
        static void AppendDebugLog(string text)
        {
            try
            {
                string filePath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                    "AutoCopyLog.txt");

                string line = $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] {text}{Environment.NewLine}";

                File.AppendAllText(filePath, line);
            }
            catch (Exception)
            {
                // Ignora o gestisci l'errore se non riesci a salvare il log
            }
        }

        /// <summary>
        /// Writes the same keys that LoadSettings reads. The file is rebuilt from scratch each
        /// time, so instruments no longer in the list disappear from it.
        /// </summary>
        public static void SaveSettings(string fileName)
        {
            TomlTable root = new TomlTable();
            root["AutoCopy"]["DestinationFolder"] = AutoCopyData.Settings.RootDestinationFolder;
            root["AutoCopy"]["MoveFile"] = AutoCopyData.Settings.MoveFiles;
            root["AutoCopy"]["NoSubFolder"] = AutoCopyData.Settings.NoSubFolder;
            TomlArray array = new();
            array.IsTableArray = true;
            foreach (var item in Instruments)
            {
                TomlTable device = new TomlTable();
                device["Port"] = item.CommPort;
                device["Folder"] = item.FolderName;
                device["Name"] = item.InstrumentName;
                device["MacAddress"] = item.MACstring;
                device["Type"] = (int)item.Type;
                array.Add(device);
            }
            root["Devices"]["Instrument"] = array;

            string? folderPath = Path.GetDirectoryName(fileName);
            try
            {
                // A failure to create the folder is ignored. If the folder is missing, the later
                // open throws to the caller.
                Directory.CreateDirectory(folderPath + "\\");
            }
            catch
            {
            }
            // Deleting first matters because File.OpenWrite does not truncate. Without it, a
            // shorter new text would leave the tail of the old file behind.
            File.Delete(fileName);
            var tomlFile = File.OpenWrite(fileName);
            using (StreamWriter sw = new StreamWriter(tomlFile))
            {
                root.WriteTo(sw);
            }
        }

        /// <summary>
        /// LastError is cleared even when the call is skipped because a backup is already running.
        /// Annulla and BackupRunning go back to false once the worker thread finishes, also when it
        /// throws. If the port matches no instrument, nothing is copied.
        /// </summary>
        public static async Task BackupInstrumentAsync(string port)
        {
            LastError = string.Empty;
            if (!BackupRunning)
            {
                Annulla = false;
                BackupRunning = true;
                try
                {
                    DatiPortaBackup? dati = DatiPerBackup(port);
                    if (dati!=null)
                    {
                        await Task.Run(() => { BackupInstrument(dati); });
                    }
                }
                finally
                {
                    Annulla = false;
                    BackupRunning = false;
                }
            }
        }

        /// <summary>
        /// Returns the first instrument whose "IP:" port holds the same address as port. Non-IP
        /// entries never match.
        /// </summary>
        static DatiPortaBackup? DatiPerBackup(string port)
        {
            foreach (var item in Instruments)
            {
                if (ComparePorts(port, item.CommPort))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Does nothing for non-IP instruments. Otherwise it builds copier settings from
        /// AutoCopyData.Settings, attaches the forwarding handlers, runs the backup and then checks
        /// the clock.
        /// </summary>
        static void BackupInstrument(DatiPortaBackup Strumento)
        {
            // Must be set before any copier event fires, because every forwarding handler reads
            // it.
            DeviceBackup = Strumento;
            DeviceBackup.LastError= string.Empty;

            var address = DeviceBackup.IpAddress();

            if (address != null)
            {
                LanvotroFtp.Settings s = new LanvotroFtp.Settings();
                s.BackupFolder = AutoCopyData.Settings.RootDestinationFolder;
                s.Sposta = AutoCopyData.Settings.MoveFiles;
                s.NoSubFolder = AutoCopyData.Settings.NoSubFolder;

                copiatore = new LanvotroFtp(DeviceBackup.FolderName, DeviceBackup.MAC, address);
                copiatore.NewError += Copiatore_NewError;
                copiatore.NewStatus += Copiatore_NewStatus;
                copiatore.NewInstrumentName += Copiatore_NewName;

                copiatore.FileTransferred += Copiatore_FileTransferred;

                copiatore.Backup(s);

                var oggi = DateTime.Now;
                // For example, with the last sync at 10:00 and a backup at 10:25, the gap is 25
                // minutes, which is over 20, so the clock is set and 10:25 is stored. A backup at
                // 10:15 would skip it.
                if (oggi.Subtract(DeviceBackup.LastSincClock).TotalMinutes > 20)
                {
                    copiatore.SetClock();
                    DeviceBackup.LastSincClock = oggi;
                }

                // Handlers are detached so that the copier left in copiatore forwards no more
                // events.
                copiatore.NewInstrumentName -= Copiatore_NewName;
                copiatore.FileTransferred -= Copiatore_FileTransferred;
                copiatore.NewStatus -= Copiatore_NewStatus;
                copiatore.NewError -= Copiatore_NewError;
            }
        }

        /// <summary>
        /// Forwards each transferred file with a null sender. deleteFile and error are left at
        /// false. With no subscriber, e.lastError stays empty.
        /// </summary>
        private static void Copiatore_FileTransferred(object? sender, LanvotroFtp.FileTransferredEventArgs e)
        {
            e.lastError = string.Empty;
            if (NewFileTransferred != null)
            {
                var ea = new NewfiletransferedEventArgs();
                ea.instrumentIpAddress = e.instrumentIpAddress;
                ea.nomeCompleto = e.nomeCompleto;
                ea.backupFolder = e.backupFolder;
                ea.instrumentFolder = e.instrumentFolder;
                ea.subFolder = e.subFolder;
                ea.fileName = e.fileName;
                ea.lastError = string.Empty;
                NewFileTransferred(null, ea);
                // Returns a subscriber's error text to the copier through the shared event
                // arguments.
                e.lastError = ea.lastError;
            }
        }

        private static void Copiatore_NewError(string text)
        {
            NewError?.Invoke(DeviceBackup, text);
        }

        /// <summary>
        /// Raises NewInstrumentName only when the reported name differs. InstrumentName is not
        /// changed here, so the event repeats until a handler stores the new name.
        /// </summary>
        private static void Copiatore_NewName(string name, DateTime nameDate)
        {
            if (DeviceBackup.InstrumentName!=name)
            {
                NewInstrumentName?.Invoke(DeviceBackup, name);
                DeviceBackup.LastInstrumentName = nameDate;
            }    
        }

        private static void Copiatore_NewStatus(string Folder)
        {
            Progress?.Invoke(DeviceBackup, Folder);
        }

        /// <summary>
        /// Only port2 in "IP:address" form can match. Every other form gives false before any
        /// parsing.
        /// </summary>
        public static bool ComparePorts(string port1, string port2)
        {
            // confronta le due stringhe in base come tipo di "porta" 
            string[] a = port2.Split(':');
            if (a.Length == 2 && a[0].Equals("ip", StringComparison.CurrentCultureIgnoreCase))
            {
                if (ComparePortAddressIp(port1, a[1])) return true;
            }

            return false;
        }

        public static bool ComparePortAddressIp(string port, string ipAddress)
        {
            // confronta porta con stringa contenente ip address, 
            // supporta le varie forme abbreviate
            string[] a = port.Split(':');
            if (a.Length == 2 && a[0].Equals("ip", StringComparison.CurrentCultureIgnoreCase) &&
                IPAddress.Parse(a[1]).ToString()==IPAddress.Parse(ipAddress).ToString())
            {
                return true;
            }

            return false;
        }
    }
}
