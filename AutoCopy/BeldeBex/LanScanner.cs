/*
 * Finds instruments on the local IPv4 networks by UDP broadcast, on a background thread. StartScan
 * launches ScanNetwork, which clears the found list and then handles each usable interface address
 * in turn: it binds a fresh UdpClient to that address, broadcasts "Y" and "X" probes, polls for
 * replies for about a second and closes the socket. Each parsed reply is added to the shared list
 * under lockObj, once per MAC, and is reported through NewDevice. Completed fires when all
 * interfaces are done, and both events are raised on the scan thread. StopScan signals stopEvent
 * and waits for that thread to end.
 */
using CallaNo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

namespace BeldeBex
{
    /// <summary>
    /// Ethernet Lan scanner using UDP broadcast
    /// </summary>
    public class LanScanner
    {
        public delegate void NewDeviceEventHandler(object sender, LanDeviceInfo e);

        /// <summary>
        /// Holds the replies of the current or last scan, one entry per MAC. It is read and written
        /// under lockObj because the scan thread fills it while callers read it.
        /// </summary>
        private List<LanDeviceInfo> devices = new List<LanDeviceInfo>();
        private readonly object lockObj = new object();

        public event NewDeviceEventHandler NewDevice;
        public event EventHandler Completed;

        private Thread scanThread;
        /// <summary>
        /// Set by StopScan and polled only between interface addresses, so a stop takes effect
        /// after the address being probed finishes.
        /// </summary>
        private ManualResetEvent stopEvent;

        private UdpClient udpClient;
        /// <summary>
        /// True from StartScan until the scan thread has visited every address or StopScan returns;
        /// while it is true, StartScan does not start a second scan.
        /// </summary>
        private bool scanning = false;

        private const int LocalPort = 53475;

        public LanScanner()
        {
            // Connect closes this socket and binds a new one for each interface address before
            // anything is sent.
            udpClient = new UdpClient();
            stopEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Restituisce la lista di tutti i dispositivi trovati
        /// </summary>
        public List<LanDeviceInfo> GetDevices()
        {
            lock (lockObj)
            {
                // The copy lets callers enumerate it while the scan thread keeps adding entries.
                return new List<LanDeviceInfo>(devices); // Restituisce una copia della lista
            }
        }

        /// <summary>
        /// Restituisce il numero di dispositivi trovati
        /// </summary>
        public int GetDevicesCount()
        {
            lock (lockObj)
            {
                return devices.Count;
            }
        }

        /// <summary>
        /// Restituisce il dispositivo in posizione index o null se index non è presente
        /// </summary>
        public LanDeviceInfo SelectDeviceAt(int index)
        {
            lock (lockObj)
            {
                if (index >= 0 && index < devices.Count)
                {
                    return devices[index];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Restituisce il dispositivo con fisico MAC o null se non è presente
        /// </summary>
        public bool GetDeviceInfo(PhysicalAddress MAC, out LanDeviceInfo Info)
        {
            lock (lockObj)
            {
                foreach (LanDeviceInfo oggetto in devices)
                {
                    // The static Equals compares the addresses by value and returns false for a
                    // null MAC instead of throwing.
                    if (Equals(oggetto.MacAddress, MAC))
                    {
                        Info = oggetto;
                        return true;
                    }
                }
                Info = null;
                return false;
            }
        }

        /// <summary>
        /// Start network scan operation in non blocking thread
        /// Use Completed to See end of operation
        /// </summary>
        public void StartScan()
        {
            if (scanning)
                return; // Evita l'avvio di più scansioni simultanee

            scanning = true;
            // Cleared so that a stop signalled for an earlier scan does not end this one at its
            // first check.
            stopEvent.Reset();
            scanThread = new Thread(ScanNetwork);
            // A background thread does not keep the process alive if the application exits
            // mid-scan.
            scanThread.IsBackground = true;
            scanThread.Start();
        }

        /// <summary>
        /// Stop network scan operation
        /// </summary>
        public void StopScan()
        {
            if (scanning)
            {
                stopEvent.Set();
                if (scanThread != null && scanThread.IsAlive)
                {
                    // Blocks the caller until the current address finishes its probe cycle of
                    // about 1.2 s; when called from the UI thread, the window does not respond
                    // meanwhile.
                    scanThread.Join(); // Attende la fine del thread
                }
                scanning = false;
            }
        }

        public bool IsScanning => scanning;

        /// <summary>
        /// Método que realiza la exploración de la red (ejecutado en un thread separado)
        /// </summary>
        private void ScanNetwork()
        {
            lock (lockObj)
            {
                // Because the list starts empty, a device missing from it after Completed did not
                // answer during this pass.
                devices.Clear();
            }

            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (stopEvent.WaitOne(0)) break;

                foreach (UnicastIPAddressInformation ipAddress in networkInterface.GetIPProperties().UnicastAddresses)
                {
                    if (stopEvent.WaitOne(0)) break;

                    if (IsBroadcastCapable(networkInterface, ipAddress))
                    {
                        try
                        {
                            // Any exception from binding, sending or parsing a reply abandons only
                            // this address. Disconnect is then skipped, and the next Connect
                            // closes the leftover socket.
                            Connect(ipAddress);
                            DiscoverDevices(ipAddress);
                            Disconnect();
                        }
                        catch
                        { }
                    }
                }
            }

            // Cleared before Completed, so handlers already see IsScanning as false and may start
            // another scan.
            scanning = false;
            Completed?.Invoke(this, new EventArgs());
        }

        private static bool IsBroadcastCapable(NetworkInterface networkInterface, UnicastIPAddressInformation ipAddress)
        {
            // Accepts only an IPv4 address on an interface that is up, supports multicast and is
            // not the loopback interface.
            if ((networkInterface.OperationalStatus == OperationalStatus.Up) &&
                networkInterface.SupportsMulticast &&
                (networkInterface.GetIPProperties().GetIPv4Properties() is not null) &&
                (NetworkInterface.LoopbackInterfaceIndex != networkInterface.GetIPProperties().GetIPv4Properties().Index) &&
                (ipAddress.Address.AddressFamily == AddressFamily.InterNetwork))
            {
                return true;
            }

            return false;
        }

        private bool DiscoverDevices(UnicastIPAddressInformation ip)
        {
            // invia messaggio di scan e cerca i devices presenti sulla rete
            for (int i = 0; i < 4; i = i + 1)
            {
                SendMessage("Y", new IPEndPoint(IPAddress.Parse(MiraLix.Properties.Settings.Default.DiscoveryAddress), 65535));
                WaitForResponse();
            }
            for (int i = 0; i < 4; i = i + 1)
            {
                SendMessage("X", new IPEndPoint(IPAddress.Parse(MiraLix.Properties.Settings.Default.DiscoveryAddress), 65535));
                WaitForResponse();
            }
            // save message for 1 second to capture all
            for (int i = 0; i < 50; i = i + 1)
            {
                // Each WaitForResponse sleeps 20 ms and reads at most one datagram. These 50 calls
                // therefore take about 1 s, and the whole cycle of 58 calls takes about 1.16 s and
                // reads at most 58 replies per address.
                WaitForResponse();
            }

            return true;
        }

        private void DiscoverDevicesGPT(UnicastIPAddressInformation ip)
        {
            IPEndPoint GW;
            GW = new IPEndPoint(GetBroadcastAddress(ip.Address, ip.IPv4Mask), 65535);
            for (int i = 0; i < 4; i++)
            {
                SendMessage("Y", GW);
                WaitForResponse();
            }
            for (int i = 0; i < 4; i = i + 1)
            {
                SendMessage("X", GW);
                WaitForResponse();
            }
        }

        private bool WaitForResponse()
        {
            byte[] data;
            System.Net.IPEndPoint Remote = new IPEndPoint(IPAddress.Any, 65535);

            // The pause gives replies time to arrive, because Receive does not wait and returns an
            // empty array when nothing is queued.
            Thread.Sleep(20);
            try
            {
                data = Receive(ref Remote);
            }
            catch
            {
                return false;
            }
            if (data.Length > 0)
            {
                // A reply is 'A' or 'B' followed by ASCII fields separated by '/'; a reply with
                // fewer than six fields is ignored.
                if ((data[0] == Convert.ToByte('A')) || (data[0] == Convert.ToByte('B')))
                {
                    string[] fields = System.Text.Encoding.ASCII.GetString(data, 1, data.Length - 1).Split('/');
                    if (fields.Length >= 6)
                    {
                        // Field 0 is the MAC as dot-separated decimal bytes, so "0.36.119.1.2.3"
                        // becomes 00-24-77-01-02-03. A part outside 0 to 255, or one that is not a
                        // number, throws out of this method to the catch in ScanNetwork.
                        PhysicalAddress mac = new PhysicalAddress(Array.ConvertAll(fields[0].Split('.'), byte.Parse));
                        string ip = Remote.Address.ToString();
                        bool isTibbo = (data[0] == Convert.ToByte('A'));
                        string owner = fields[4];
                        string deviceName = fields[5];
                        // Field 2 is read as firmware only in 'B' replies. Fields 6 and 7 are read
                        // only if present, otherwise 0, and Convert.ToInt16 throws on text or on
                        // values outside -32768 to 32767. Example:
                        // B0.36.119.1.2.3/a/12/c/owner/VP2/5/3 gives Owner "owner", Device VP2,
                        // firmware 12, build 5 and hardware 3.
                        int firmware = (data[0] == Convert.ToByte('B')) ? Convert.ToInt16(fields[2]) : 0;
                        int build = (fields.Length > 6) ? Convert.ToInt16(fields[6]) : 0;
                        int hardware = (fields.Length > 7) ? Convert.ToInt16(fields[7]) : 0;

                        LanDeviceInfo info = new LanDeviceInfo(mac, ip, isTibbo, owner, deviceName, firmware, build, hardware);
                        lock (lockObj)
                        {
                            bool exists = false;
                            foreach (LanDeviceInfo d in devices)
                            {
                                // PhysicalAddress equality compares the bytes, so for repeated
                                // replies from one instrument the first entry is kept.
                                if (d.MacAddress.Equals(info.MacAddress))
                                {
                                    exists = true;
                                    break;
                                }
                            }
                            if (!exists)
                            {
                                devices.Add(info);
                            }
                        }

                        // Raised outside the lock for every valid reply, including repeats already
                        // in the list, so subscribers must drop duplicates themselves.
                        NewDevice?.Invoke(this, info);

                        return true;
                    }
                }
            }
            return false;
        }

        private bool SendMessage(string message, IPEndPoint destination)
        {
            byte[] sendbytes;

            sendbytes = System.Text.Encoding.ASCII.GetBytes(message);
            try
            {
                udpClient.Send(sendbytes, sendbytes.Length, destination);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        private byte[] Receive(ref IPEndPoint sender)
        {
            // Checking Available first keeps the scan thread from blocking when no datagram is
            // waiting.
            if (udpClient.Available > 0)
                return udpClient.Receive(ref sender);
            else
                return new byte[0];
        }

        private byte[] yyyReceive(ref IPEndPoint sender)
        {
            // Attendiamo una risposta
            udpClient.Client.ReceiveTimeout = 100;  // waiting answer

            try
            {
                return udpClient.Receive(ref sender);
            }
            catch (SocketException)
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// Get a new UDP socket bound to the interface address, with broadcast enabled.
        /// </summary>
        private void Connect(UnicastIPAddressInformation ip)
        {
            // Chiude la connesione corrente ed apro la nuova
            udpClient?.Close();

            // Binding to the interface address makes that address and port 53475 the source of the
            // probes. Broadcasts then leave through that interface, and replies addressed back to
            // that source reach this socket.
            var ep = new IPEndPoint(ip.Address, LocalPort);
            udpClient = new UdpClient(ep)
            {
                EnableBroadcast = true
            };
            udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontRoute, false);
        }

        /// <summary>
        /// disconnect udp socket
        /// </summary>
        private void Disconnect()
        {
            udpClient?.Close();
        }

        /// <summary>
        /// Get Gobal Broadcast IPAdress for a device
        /// </summary>
        private IPAddress GetBroadcastAddress(IPAddress address, IPAddress subnetMask)
        {
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new ArgumentException("IP address and subnet mask lengths do not match.");

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];

            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] | (subnetMaskBytes[i] ^ 255));
            }

            return new IPAddress(broadcastAddress);
        }

        /// <summary>
        /// Informazioni sul dispositivo trovato
        /// </summary>
        public class LanDeviceInfo
        {
            public PhysicalAddress MacAddress { get; }
            public string IpAddress { get; }
            public string Owner { get; }
            public string Device { get; }
            /// <summary>
            /// Zero when the reply did not carry the field; FirmwareVersion is also zero for every
            /// 'A' reply.
            /// </summary>
            public int FirmwareVersion { get; }
            public int BuildNumber { get; }
            public int HardwareVersion { get; }
            /// <summary>
            /// True when the reply began with 'A', false for 'B'.
            /// </summary>
            public bool IsTibbo { get; }

            /// <summary>
            /// The bytes as uppercase hex joined by dashes, e.g. 00-24-77-01-02-03. The form uses
            /// this in row tags and in saved-description keys, and PhysicalAddress.Parse reads it
            /// back.
            /// </summary>
            public string MACstring
            {
                get => BitConverter.ToString(MacAddress.GetAddressBytes());
            }

            public LanDeviceInfo(PhysicalAddress mac, string ip, bool isTibbo,
                string owner, string deviceName, int firmware, int build, int hardware)
            {
                MacAddress = mac;
                IpAddress = ip;
                IsTibbo = isTibbo;
                Owner = owner;
                Device = deviceName;
                FirmwareVersion = firmware;
                BuildNumber = build;
                HardwareVersion = hardware;
            }
        }
    }
}
