/*
 * Tests whether a host answers one ICMP echo within 100 ms. PingHost returns false on any other
 * reply status or on a PingException, and always disposes the Ping.
 */
using System.Net.NetworkInformation;

namespace BeldeBex
{
    internal class LanTools
    {
        public static bool PingHost(string nameOrAddress)
        { 
            bool pingable = false;
            Ping pinger = null;

            try
            {
                pinger = new Ping();
                // The timeout is in milliseconds, so a reachable host that answers more slowly
                // also counts as not pingable.
                PingReply reply = pinger.Send(nameOrAddress, 100);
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
    }
}
