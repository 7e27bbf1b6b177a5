/*
 * Discovers devices on the local network over UDP port 0xFFFF and keeps a list of those that
 * answered. StartList clears the list, opens the sockets and arms a one-shot 20 ms timer. Each
 * tick either reads one pending reply and adds its sender, or, when nothing is waiting, sends the
 * next probe. Probes go first to each listed device in turn, then out as up to four broadcast "Y"
 * and four broadcast "X" messages, after which Completed is raised and the timer is no longer
 * re-armed. Found devices are exposed through Devices and announced through NewDevice, and
 * StopList ends the scan at the next tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Net;

namespace PressRightLib
{
    public class GenericComm
    {
        
        /// <summary>
        /// Immutable carriers for per-device values keyed by MAC text; like the classes below, it
        /// sets its properties only in its constructor.
        /// </summary>
        public class NewPortEventArgs { 
                public string MAC { get; private set; }
            public string Owner { get; private set; }
            public string Device { get; private set; }
            public NewPortEventArgs(string IndirizzoMAC, string Prop,string Dev) {
                this.MAC = IndirizzoMAC;
                this.Owner = Prop;
                this.Device = Dev;
            }
        }
        public class NewIPEventArgs
        {
            public string MAC { get; private set; }
            public string IP { get; private set; }
            public NewIPEventArgs(string MACaddress, string IPaddress)
            {
                this.MAC = MACaddress;
                this.IP = IPaddress;
            }
        }

        public class NewSubnetMaskEventArgs
        {
            public string MAC { get; private set; }
            public string SubnetMask { get; private set; }
            public NewSubnetMaskEventArgs(string MACaddress, string SubnetMask1)
            {
                this.MAC = MACaddress;
                this.SubnetMask = SubnetMask1;
            }
        }
        
        public class NewGatewayIPEventArgs
        {
            public string MAC { get; private set; }
            public string GatewayIP { get; private set; }
            public NewGatewayIPEventArgs(string MACaddress, string GatewayIP1)
            {
                this.MAC = MACaddress;
                this.GatewayIP = GatewayIP1;
            }
        }

        public class NewPortNumberEventArgs
        {
            public string MAC { get; private set; }
            public string Port { get; private set; }
            public NewPortNumberEventArgs(string MACaddress, string PortNumber)
            {
                this.MAC = MACaddress;
                this.Port = PortNumber;
            }
        }

        public class NewErrorEventArgs
        {
            
            public string MAC { get; private set; }
            public string Descr { get; private set; }
            public int Code { get; private set; }
            public NewErrorEventArgs(string MACaddress, string Error,int ErrCode)
            {
                this.MAC = MACaddress;
                this.Descr = Error;
                this.Code = ErrCode;
            }
        }

        public class LanvotroNetPort
        {
            /// <summary>
            /// One discovered device, filled from a parsed reply. verFirm, numBuild and Hardware
            /// stay 0 when the reply carried no such fields, and XYdiretto always starts false.
            /// </summary>
            public class DeviceInfo
            {
                public System.Net.NetworkInformation.PhysicalAddress MAC;
                public string IP;
                public string Owner;
                public string DeviceType;
                public int verFirm;
                public int numBuild;
                public int Hardware;
                public bool isTibbo;
                public bool XYdiretto;
                /// <summary>
                /// Formats the MAC as hyphen-separated hex pairs, so bytes 0,4,163,1,2,3 give
                /// "00-04-A3-01-02-03"; throws if MAC is null.
                /// </summary>
                public string MACstring { get { return System.BitConverter.ToString(MAC.GetAddressBytes()); } }
                public DeviceInfo(System.Net.NetworkInformation.PhysicalAddress MAC,string IP, bool TibboType, string Owner, string Device,int verFirm,int verBuild, int Hardware)
                {
                    this.MAC = MAC;
                    this.IP = IP;
                    isTibbo = TibboType;
                    this.Owner = Owner;
                    DeviceType = Device;
                    this.verFirm = verFirm;
                    this.numBuild = verBuild;
                    this.Hardware = Hardware;
                    XYdiretto = false;
                }
            }


            public  delegate void NewGatewayIPEventHandler(object sender, NewGatewayIPEventArgs e);
            public event NewDeviceEventHandler NewDevice;
            public event NewErrorEventHandler NewError;
            public  delegate void NewIPEventHandler(object sender, NewIPEventArgs e);

            public  delegate void NewPortEventHandler(object sender, NewPortEventArgs e);

            public  delegate void NewPortNumberEventHandler(object sender, NewPortNumberEventArgs e);

            public  delegate void NewSubnetMaskEventHandler(object sender, NewSubnetMaskEventArgs e);

            public  delegate void NewErrorEventHandler(object sender, NewErrorEventArgs e);
            public delegate void NewDeviceEventHandler(object sender, DeviceInfo e);

            public event EventHandler Completed;
            public event EventHandler StartScanning;

            /// <summary>
            /// Probe progress for one scan. Indirizzati is the index of the next listed device to
            /// probe directly, and Xinviate and Yinviate count the broadcast probes sent. StartList
            /// resets all three.
            /// </summary>
            int Indirizzati=0;
            int Xinviate=0;
            int Yinviate=0;
            List<DeviceInfo> DevicesList;
            /// <summary>
            /// Kept for the object's lifetime; StartList reconnects it at the start of every scan.
            /// </summary>
            SocketUDP SocketTX = new SocketUDP();
            System.Timers.Timer Timer1 = new System.Timers.Timer();
            /// <summary>
            /// Read on timer threads and written by StopList from the caller's thread, so it is
            /// volatile and a stop is seen at the next tick.
            /// </summary>
            volatile bool running;

            public bool Running { get { return running; } private set { running = value; } }
            public List<DeviceInfo> Devices { get { return DevicesList; } }
            public LanvotroNetPort() {
                DevicesList = new List<DeviceInfo>();
                Timer1.Elapsed += Timer1_Tick;
            }
            /// <summary>
            /// The resets must come before StartComm, because the first tick reads Indirizzati, the
            /// counters and the list, and a stale list would be probed again.
            /// </summary>
            public void StartList() {
              Indirizzati=0;
              Xinviate=0;
              Yinviate=0;
              DevicesList.Clear();
              RaiseStartScanning();
              // Creates fresh sockets. The discovery address here is only the socket's default
              // target, because every probe below passes its own endpoint.
              SocketTX.Connect(IPAddress.Parse(MiraLix.Properties.Settings.Default.DiscoveryAddress), 0xFFFF);
              StartComm();
            }
            /// <summary>
            /// Only clears the flag. A tick already running finishes without sending or re-arming
            /// the timer, a tick already armed sends nothing, and Completed is not raised on this
            /// path.
            /// </summary>
            public void StopList() {
                if (Running) {
                    Running = false;
                }
            }
            protected virtual void RaiseStartScanning()
            {
                StartScanning?.Invoke(this, new EventArgs());
            }
            
            protected virtual void RaiseCompleted()
            {
                Completed?.Invoke(this, new EventArgs());
            }
            protected virtual void RaiseNewError(string MACaddress,string Error, int ErrCode)
            {
                NewError?.Invoke(this, new NewErrorEventArgs(MACaddress, Error,ErrCode));
            }

            private void Timer1_Tick(object sender, System.Timers.ElapsedEventArgs e)
            {
                // Stopped first and restarted only at the end, so ticks never overlap even when
                // one takes longer than the interval.
                Timer1.Stop();
                IPEndPoint EndPointIn = new IPEndPoint(IPAddress.Any, 0xFFFF);
                byte[] ReadTemp = new byte[0];
                SocketTX.ReadTimeout = 10;
                // Non-blocking: ReadTemp becomes the next waiting datagram and EndPointIn its
                // sender; ReadTemp stays empty if none is pending. Any socket error is treated as
                // no reply.
                try { SocketTX.ReadBytes(ref ReadTemp, 1, ref EndPointIn); }
                catch (Exception ex) { }
                if (ReadTemp.Length != 0) {
                    // A reply whose MAC or numbers do not parse is dropped, and the scan goes on.
                    try {
                        // A reply is a tag byte followed by '/'-separated ASCII fields. Field 0 is the
                        // MAC as dot-separated decimal bytes, and fields 4 and 5 are the owner and
                        // device type. For example "A0.4.163.1.2.3/a/b/c/Own/Dev" splits into six
                        // parts and adds MAC 00-04-A3-01-02-03 with isTibbo true and all versions 0.
                        if (ReadTemp[0] == Convert.ToByte('A')) {
                            string[] Parti = System.Text.Encoding.ASCII.GetString(ReadTemp, 1, ReadTemp.Length - 1).Split('/');
                            if (Parti.Length > 5) {
                                byte[] MACa = Array.ConvertAll(Parti[0].Split('.'), byte.Parse);
                                AddNewDevice(new PhysicalAddress(MACa), EndPointIn.Address.ToString(), true, Parti[4], Parti[5],0,0,0);
                            }
                        }
                        // 'B' replies also carry firmware in field 2, plus build in field 6 and
                        // hardware in field 7 when at least eight fields are present. So
                        // "B0.4.163.1.2.3/a/12/b/Own/Dev/345/2" gives verFirm 12, numBuild 345 and
                        // Hardware 2, while a six- or seven-field reply leaves build and hardware at
                        // 0.
                        if (ReadTemp[0] == Convert.ToByte('B'))
                        {
                            string[] Parti = System.Text.Encoding.ASCII.GetString(ReadTemp, 1, ReadTemp.Length - 1).Split('/');
                            if (Parti.Length > 7)
                            {
                                byte[] MACa = Array.ConvertAll(Parti[0].Split('.'), byte.Parse);
                                AddNewDevice(new PhysicalAddress(MACa), EndPointIn.Address.ToString(), false, Parti[4], Parti[5], Convert.ToInt16(Parti[2]),Convert.ToInt16(Parti[6]), Convert.ToInt16(Parti[7]));
                            }
                            else if (Parti.Length > 5)
                            {
                                byte[] MACa = Array.ConvertAll(Parti[0].Split('.'), byte.Parse);
                                AddNewDevice(new PhysicalAddress(MACa), EndPointIn.Address.ToString(), false, Parti[4], Parti[5], Convert.ToInt16(Parti[2]), 0,0);
                            }
                        }
                    }
                    catch (Exception ex) { }
                }
                else
                {
                    // Probes go out only on ticks with no reply waiting, so pending replies are
                    // drained one per tick before the scan moves on.
                    if (Running) {
                        byte[] WriteBuffer = new byte[0];
                        IPEndPoint EndPoint = new IPEndPoint(IPAddress.Parse(MiraLix.Properties.Settings.Default.DiscoveryAddress), 0xFFFF);
                        // Listed devices are probed one at a time at their own IP: X for isTibbo
                        // devices, Y for the others. Devices found during the broadcast phase grow
                        // the list and are probed next, before broadcasting resumes.
                        if (DevicesList.Count > Indirizzati)
                        {
                            if (DevicesList[Indirizzati].isTibbo) WriteBuffer = System.Text.Encoding.ASCII.GetBytes("X");
                            else WriteBuffer = System.Text.Encoding.ASCII.GetBytes("Y");
                            EndPoint = new IPEndPoint(IPAddress.Parse(DevicesList[Indirizzati].IP), 0xFFFF);
                            Indirizzati++;
                        }
                        else
                        {
                            // With no devices found, the quiet ticks send Y four times, then X
                            // four times, and the ninth tick raises Completed. An empty scan
                            // therefore takes at least nine ticks of 20 ms.
                            if (Yinviate < 4)
                            {
                                WriteBuffer = System.Text.Encoding.ASCII.GetBytes("Y");
                                Yinviate++;
                            }
                            else if (Xinviate < 4)
                            {
                                WriteBuffer = System.Text.Encoding.ASCII.GetBytes("X");
                                Xinviate++;
                            }
                            else
                            {
                                RaiseCompleted();
                                Running = false;
                            }
                        }
                        // Skips the tick that just raised Completed, where WriteBuffer is still
                        // empty and nothing is to be sent.
                        if (Running)
                        {
                            try { SocketTX.Send(WriteBuffer, WriteBuffer.Length, EndPoint); }
                            catch (Exception ex) { }
                        }
                    }
                }
                // The only place the timer is re-armed, so the scan loop lives entirely in this
                // chain of one-shot ticks.
                if (Running)Timer1.Start();
            }
            private void StartComm(string Opzione="") {
                Running = true;
                Timer1.Interval = 20;
                // One-shot timer; Timer1_Tick re-arms it itself for as long as Running stays true.
                Timer1.AutoReset = false;
                Timer1.Start();
            }

            /// <summary>
            /// Linear search comparing MAC bytes. Info is left unchanged and false is returned when
            /// no listed device matches.
            /// </summary>
            public bool GetDeviceInfo(PhysicalAddress MAC, ref DeviceInfo Info) {
                foreach (DeviceInfo el in DevicesList) {
                    if (el.MAC.Equals(MAC)) {
                        Info = el;
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// The first reply from a MAC wins. Later replies from the same MAC, even from another
            /// IP, are ignored and raise no event. NewDevice handlers run on the timer thread.
            /// </summary>
            void AddNewDevice(PhysicalAddress MAC,string IP,bool Tibbo,string Owner,string Device,int verFirm,int verBuild,int Hardware ) {
                bool Found = false;
                foreach (DeviceInfo el in DevicesList) {
                    if (el.MAC.Equals(MAC)) Found = true;
                }
                if (!Found) {
                    DeviceInfo el = new DeviceInfo(MAC, IP, Tibbo, Owner, Device, verFirm, verBuild,Hardware);
                    DevicesList.Add(el);
                    NewDevice?.Invoke(this, el);
                }

            }
        }
    }
}
