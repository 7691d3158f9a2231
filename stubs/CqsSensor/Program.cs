/*
 * Stand-in for the CQS crimp sensor on its Ethernet port (this machine has no sensor): listens on 127.0.0.1 and
 * answers the protocol of 003_TalrenixCqs/src/Protocol.
 *   mono CqsSensor.exe <port> [<seconds between pushed crimp results, default 2>]
 * Several clients may be connected at once; they share the one sensor (settings, counters, firmware), each gets
 * the pushed crimp results, and real-time capture and the hardware monitor belong to the client that asked.
 * Tests may host it in-process: new SensorServer(0, ms) (port 0 = a free port, see Port), Start(), Dispose().
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CqsSensor
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            double seconds = 2;
            if (args.Length < 1 || !int.TryParse(args[0], out port)
                || (args.Length > 1 && !double.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)))
            {
                Console.Error.WriteLine("usage: CqsSensor.exe <port> [<seconds between crimp results>]");
                return 2;
            }
            using (var server = new SensorServer(port, (int)(seconds * 1000)))
            {
                server.Start();
                Console.WriteLine("CQS sensor stand-in listening on 127.0.0.1:{0}", server.Port);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }

    public sealed class SensorServer : IDisposable
    {
        internal readonly Device Device = new Device();
        private readonly TcpListener _listener;
        private readonly int _intervalMs;
        private readonly List<Client> _clients = new List<Client>();
        private readonly ManualResetEvent _stopped = new ManualResetEvent(false);

        public SensorServer(int port, int intervalMs = 2000)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _intervalMs = Math.Max(50, intervalMs);
        }

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public void Start()
        {
            _listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "CqsSensor.Accept" }.Start();
            new Thread(PushLoop) { IsBackground = true, Name = "CqsSensor.Push" }.Start();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                Socket socket;
                try { socket = _listener.AcceptSocket(); }
                catch (Exception) { return; } // listener stopped
                var client = new Client(this, socket);
                lock (_clients) _clients.Add(client);
                client.Start();
            }
        }

        // Every interval, one crimp per channel with a sensor, sent to every client not in real-time mode.
        private void PushLoop()
        {
            while (!_stopped.WaitOne(_intervalMs))
            {
                Client[] clients;
                lock (_clients) clients = _clients.ToArray();
                if (clients.Length == 0) continue;
                for (int channel = 1; channel <= 2; channel++)
                {
                    var frame = Device.Crimp(channel);
                    if (frame == null) continue;
                    foreach (var c in clients)
                        if (!c.Realtime) c.Send(frame);
                }
            }
        }

        internal void Remove(Client client)
        {
            lock (_clients) _clients.Remove(client);
        }

        public void Dispose()
        {
            _stopped.Set();
            _listener.Stop();
            Client[] clients;
            lock (_clients) clients = _clients.ToArray();
            foreach (var c in clients) c.Close();
        }
    }

    internal sealed class Client
    {
        private readonly SensorServer _server;
        private readonly Device _device;
        private readonly Socket _socket;
        private readonly object _sendLock = new object();
        private int _realtimeRun, _monitorRun; // incremented to cancel the running real-time capture / monitor
        private volatile bool _closed;

        public Client(SensorServer server, Socket socket)
        {
            _server = server;
            _device = server.Device;
            _socket = socket;
        }

        public volatile bool Realtime;

        public void Start()
        {
            new Thread(ReadLoop) { IsBackground = true, Name = "CqsSensor.Client" }.Start();
        }

        // Whole frames only, one at a time, so a pushed frame never splits a reply.
        public void Send(byte[] frame)
        {
            try
            {
                lock (_sendLock) _socket.Send(frame);
            }
            catch (Exception) { Close(); }
        }

        public void Close()
        {
            _closed = true;
            Interlocked.Increment(ref _realtimeRun);
            Interlocked.Increment(ref _monitorRun);
            _server.Remove(this);
            try { _socket.Close(); } catch (Exception) { }
        }

        private void ReadLoop()
        {
            var pending = new List<byte>();
            var buffer = new byte[4096];
            try
            {
                int n;
                while ((n = _socket.Receive(buffer)) > 0)
                {
                    for (int i = 0; i < n; i++)
                    {
                        pending.Add(buffer[i]);
                        if (buffer[i] != 0x0D) continue;
                        var frame = pending.ToArray();
                        pending.Clear();
                        // Frames without STX or with a bad checksum are dropped.
                        if (frame.Length >= 8 && frame[0] == 0x02 && frame[frame.Length - 2] == Frames.Checksum(frame, frame.Length - 2))
                            Handle(Encoding.ASCII.GetString(frame, 0, frame.Length - 2));
                    }
                }
            }
            catch (Exception) { }
            Close();
        }

        // text = STX · cmd 2 · type · index · channel digit · data. Unknown commands get no reply.
        private void Handle(string text)
        {
            int channel = text[5] >= '0' && text[5] <= '9' ? text[5] - '0' : -1;
            bool known = channel == 1 || channel == 2;
            string data = text.Substring(6);
            switch (text.Substring(1, 4))
            {
                case "PF00":
                    Send(Frames.Text("PF", '0', '0', 2, _device.DeviceSettings()));
                    break;
                case "PF01":
                    if (known) lock (_device.Sync) Send(Frames.Text("PF", '0', '1', channel, _device.Channels[channel - 1]));
                    else Send(Frames.General(1, "2NAK channel"));
                    break;
                case "PF02":
                    lock (_device.Sync) Send(Frames.Text("PF", '0', '2', 4, _device.Outputs));
                    break;
                case "PF03":
                    lock (_device.Sync) Send(Frames.Text("PF", '0', '3', 4, _device.Inputs));
                    break;
                case "PF11":
                    if (!known || !Frames.IsHex(data, 28)) Send(Frames.General(1, "2NAK channel settings"));
                    else lock (_device.Sync) Send(Frames.Text("PF", '2', '1', channel, _device.Channels[channel - 1] = data));
                    break;
                case "PF12":
                    if (!Frames.IsHex(data, 28)) Send(Frames.General(1, "2NAK output settings"));
                    else lock (_device.Sync) Send(Frames.Text("PF", '2', '2', 4, _device.Outputs = data));
                    break;
                case "PF13":
                    if (!Frames.IsHex(data, 12)) Send(Frames.General(1, "2NAK input settings"));
                    else lock (_device.Sync) Send(Frames.Text("PF", '2', '3', 4, _device.Inputs = data));
                    break;
                case "PF15":
                    if (data == "01") _device.ResetDefaults();
                    else if (data == "10" && known) _device.ClearCounters(channel);
                    else { Send(Frames.General(1, "2NAK")); break; }
                    Send(Frames.General(Math.Max(channel, 1), "0OK"));
                    break;
                case "PF17":
                    Send(Frames.General(1, _device.Download.Handle(data)));
                    break;
                case "RF16":
                    HardwareMonitor(data == "1");
                    break;
                case "RF18":
                    if (known && data.Length >= 6) RealtimeMode(channel, data);
                    break;
            }
        }

        // Start: status with Start = 1, then device settings every 200 ms (the hardware view's lights) until stop.
        private void HardwareMonitor(bool start)
        {
            int run = Interlocked.Increment(ref _monitorRun);
            Send(Frames.Text("RF", '0', '6', 1, _device.HardwareStatus(start)));
            if (!start) return;
            new Thread(() =>
            {
                while (!_closed && run == _monitorRun)
                {
                    Thread.Sleep(200);
                    if (run == _monitorRun) Send(Frames.Text("PF", '0', '0', 2, _device.DeviceSettings()));
                }
            }) { IsBackground = true }.Start();
        }

        // data = run '1'/'0' · trigger '1' (wait for the external trigger) / '0' · capture ms (hex).
        private void RealtimeMode(int channel, string data)
        {
            int run = Interlocked.Increment(ref _realtimeRun), ms;
            bool waitTrigger = data[1] == '1';
            if (data[0] != '1' || !int.TryParse(data.Substring(2), NumberStyles.HexNumber, null, out ms))
            {
                Realtime = false;
                Send(Frames.Text("RF", '0', '8', channel, "00" + "0000"));
                return;
            }
            Realtime = true;
            string info = (waitTrigger ? "1" : "0") + ms.ToString("X4"); // trigger · sample time
            Send(Frames.Text("RF", '0', '8', channel, (waitTrigger ? "1" : "2") + info)); // idle or run
            new Thread(() =>
            {
                if (waitTrigger)
                {
                    Thread.Sleep(1000); // the external trigger arrives
                    if (run != _realtimeRun) return;
                    Send(Frames.Text("RF", '0', '8', channel, "2" + info));
                }
                Thread.Sleep(ms);
                foreach (var packet in _device.RealtimePackets(channel, ms, waitTrigger))
                {
                    if (run != _realtimeRun) return;
                    Send(packet);
                }
            }) { IsBackground = true }.Start();
        }
    }
}
