/*
 * Wraps two UDP endpoints. A raw Socket reads datagrams into a byte queue and serves them byte by
 * byte under a timeout, while a UdpClient handles sends to an explicit endpoint and non-blocking
 * whole-datagram reads. Connect must be called first, because it creates both and sets the default
 * EndPoint used by the two-argument Send and by Receive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Timers;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;

namespace PressRightLib
{
    public class SocketUDP
    {

        Socket socket;
        UdpClient noCoreSocket;
        IPEndPoint EndPoint;
        private int _ReadTimeout = 1000;
        public int ReadTimeout { get { return _ReadTimeout; } set { _ReadTimeout = value; } }

        /// <summary>
        /// Receive copies at most 128 bytes of each datagram into BufferTemp, and the read methods
        /// dequeue from there, so bytes one read leaves over are returned by the next.
        /// </summary>
        byte[] ReciveBuffer = new byte[128];
        Queue<byte> BufferTemp = new Queue<byte>();
        public SocketUDP() { }
        public void Connect(IPAddress IP, int Port) {
            EndPoint = new IPEndPoint(IP, Port);
            socket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, ProtocolType.Udp);
            socket.EnableBroadcast = true;
            noCoreSocket = new UdpClient();
        }

        public void Send(byte[] buffer, int count) {
            ManualResetEvent WaitEvent = new ManualResetEvent(false);
            SocketAsyncEventArgs SockArgs = new();
            SockArgs.RemoteEndPoint = EndPoint;
            SockArgs.Completed += (s, e) => { WaitEvent.Set(); };
            SockArgs.SetBuffer(buffer, 0, count);
            if (!socket.SendToAsync(SockArgs)) WaitEvent.Set();
            // Waits at most 10 ms for the Completed callback, or none when the send completed at
            // once, then returns whether or not the send has finished.
            WaitEvent.WaitOne(10);
        }

        public void Send(byte[] buffer, int count, IPEndPoint EndPoint)
        {
            noCoreSocket.Send(buffer, count, EndPoint);
        }

        public byte ReadByte()
        {
            Stopwatch ST = Stopwatch.StartNew();
            // Each Receive can itself wait a full _ReadTimeout, so the exception can come up to
            // about twice the timeout after the call. The socket is closed and replaced by a new
            // broadcast-enabled one before throwing.
            if (socket != null) while (BufferTemp.Count == 0) {
                Receive(ref EndPoint);
                if (ST.ElapsedMilliseconds > _ReadTimeout) {
                    socket.Dispose();
                    socket = new Socket(AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, ProtocolType.Udp) { EnableBroadcast = true };
                    throw new TimeoutException("ReadByte timeout in SocketUDP Exception");
                }
            }
            return BufferTemp.Dequeue();
        }
        public void ReadBytes(byte[] Buffer, int Count)
        {
            Stopwatch ST = Stopwatch.StartNew(); 
            int I = 0;
            // Fills Buffer[0..Count) from the queue, receiving as needed. For example, a 10-byte
            // datagram read with Count 4 leaves 6 bytes queued. On timeout, the bytes already
            // copied stay in Buffer.
            if (socket != null) while (I < Count) {
                if(BufferTemp.Count == 0) Receive(ref EndPoint);
                if (BufferTemp.Count > 0) Buffer[I++] = BufferTemp.Dequeue();
                if (ST.ElapsedMilliseconds > _ReadTimeout) {
                    socket.Dispose();
                    socket = new Socket(AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, ProtocolType.Udp) { EnableBroadcast = true };
                    throw new TimeoutException("ReadByte in SocketUDP Exception");
                }
            }
        }
        /// <summary>
        /// Returns at once: when a datagram is waiting, buffer becomes all of it and EndPoint its
        /// sender; otherwise buffer is an empty array.
        /// </summary>
        public void ReadBytes(ref byte[] buffer, int Count, ref IPEndPoint EndPoint)
        {
            if(noCoreSocket.Available > 0)
                buffer = noCoreSocket.Receive(ref EndPoint);
            else
                buffer = new byte[0];
        }
        public void DiscardInBuffer()
        {
            // Reads until ReadByte throws, which with an open socket happens on a timeout, so
            // draining takes at least one read timeout.
            while (true)
            {
                try
                {
                    ReadByte();
                }
                catch (Exception ex)
                {
                    break;
                }
            }
            BufferTemp.Clear();
        }
        
        public void Close()
        {
            if(socket != null) socket.Dispose();
            socket = null;
            noCoreSocket?.Close();
            noCoreSocket = null;
        }

        public bool IsOpen { get { return socket != null; } }

        void Receive(ref IPEndPoint EndPoint)
        {
            // The callback sets WaitEvent, and so does a receive that completes at once. After at
            // most _ReadTimeout, the bytes received so far are queued, which may be none.
            ManualResetEvent WaitEvent = new ManualResetEvent(false);
            SocketAsyncEventArgs sae = new SocketAsyncEventArgs();
            sae.RemoteEndPoint = EndPoint;
            sae.SetBuffer(ReciveBuffer, 0, ReciveBuffer.Length);
            sae.Completed += (s, e) => { WaitEvent.Set(); };
            if (!socket.ReceiveFromAsync(sae)) WaitEvent.Set();
            WaitEvent.WaitOne(_ReadTimeout);
            for (int I = 0; I < sae.BytesTransferred; I++) BufferTemp.Enqueue(sae.Buffer.ElementAt(sae.Offset + I));
        }
    }
}
