/*
 * Keeps one device scanner shared by the whole process, runs its scan to the end and finds a
 * scanned device's MAC string by IP.
 */
using static PressRightLib.GenericComm;
using System.Net;
using System.Net.NetworkInformation;

namespace ZalleRia
{
    public class LanvotroIP
    {

        private static LanvotroNetPort Ethernet = new LanvotroNetPort();

        public static List<LanvotroNetPort.DeviceInfo> Devices => Ethernet.Devices;

        /// <summary>
        /// Starts a scan only if none is running, then polls every 20 ms until it stops.
        /// </summary>
        public static async Task CreateAvailableDevicesListAsync()
        {
            if (!Ethernet.Running)
            {
                Ethernet.StartList();
            }
            while (Ethernet.Running)
            {
                await Task.Delay(20).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Parsing both sides lets different spellings of one address match; a bad address throws,
        /// and null means no device matched.
        /// </summary>
        public static LanvotroNetPort.DeviceInfo GetDeviceFromIP(string address)
        {
            IPAddress b = IPAddress.Parse(address);
            foreach (LanvotroNetPort.DeviceInfo dev in Devices)
            {
                if (IPAddress.Parse(dev.IP).ToString() == b.ToString())
                {
                    return dev;
                }
            }
            return null;
        }

        public static string GetMacAddress(string address)
        {
            var dev = GetDeviceFromIP(address);
            if (dev != null)
            {
                return dev.MACstring;
            }
            return "";
        }
    }
}
