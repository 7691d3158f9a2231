/*
 * Polls the serial port names and the FTDI device list on a timer and raises PortsChanged only
 * when either list differs from the last one stored. Each tick first asks every PredicateHandler
 * delegate and skips the poll unless one returns true. The lists are compared in order, by port
 * name and by USB serial number. The first listing always counts as a change. Nothing is polled
 * until Start is called, though CheckForChanges can also be called directly.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using FTD2XX_NET;

namespace Talrenix.Communications
{
    /// <summary>
    /// Watches the serial ports and FTDI USB devices of the computer and tells when the lists change.
    /// </summary>
    public static class PortPoller
    {
        private static readonly object _sync = new object();
        /// <summary>
        /// Created with no due time, so it stays idle until Start. Stop disarms it without
        /// disposing it, so it can be started again.
        /// </summary>
        private static readonly Timer _timer = new Timer(delegate { Poll(); });
        private static List<string> _ports;
        private static List<FT_DeviceInfo> _devices;

        /// <summary>
        /// Read only when Start is called; a later change leaves a running timer's period as it
        /// was.
        /// </summary>
        public static int PollInterval { get; set; } = 2000;

        /// <summary>
        /// list only the serial ports that can be opened
        /// </summary>
        public static bool CheckSerialPortAvailable { get; set; }

        /// <summary>
        /// list only the USB devices that can be opened
        /// </summary>
        public static bool CheckForUSBAvaliable { get; set; }

        public static event Action<IList<string>, IList<FT_DeviceInfo>> PortsChanged;

        /// <summary>
        /// polls while a handler returns true (or none is attached)
        /// </summary>
        public static event Func<bool> PredicateHandler;

        public static void Start(int initialDelayMs)
        {
            _timer.Change(initialDelayMs, PollInterval);
        }

        public static void Stop()
        {
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Lists the ports now and raises PortsChanged when a list changed.
        /// </summary>
        public static void CheckForChanges()
        {
            // Both lists are built outside the lock, since opening each port can be slow; the lock
            // guards only the comparison and the swap of the stored lists.
            List<string> ports = ListSerialPorts();
            List<FT_DeviceInfo> devices = ListUsbDevices();
            Action<IList<string>, IList<FT_DeviceInfo>> h;
            lock (_sync)
            {
                // _ports is null until the first call, so that call always stores the lists and
                // raises the event.
                if (_ports != null && SameList(_ports, ports, p => p)
                    && SameList(_devices, devices, d => d.SerialNumber))
                {
                    return;
                }
                _ports = ports;
                _devices = devices;
                h = PortsChanged;
            }
            // Raised outside the lock, on the timer's pool thread when it comes from a poll.
            if (h != null)
            {
                h(ports, devices);
            }
        }

        private static void Poll()
        {
            var predicate = PredicateHandler;
            if (predicate != null)
            {
                bool wanted = false;
                // Each delegate is called on its own, because a multicast invoke would return only
                // the last result; a single true keeps the poll going.
                foreach (Func<bool> p in predicate.GetInvocationList())
                {
                    wanted |= p();
                }
                if (!wanted)
                {
                    return;
                }
            }
            // Listing errors are swallowed so they don't escape the timer callback; the next tick
            // tries again.
            try
            {
                CheckForChanges();
            }
            catch
            {
            }
        }

        private static List<string> ListSerialPorts()
        {
            var ports = new List<string>(SerialPort.GetPortNames());
            // An ordinal sort keeps the positional comparison in SameList from seeing a change
            // when only the system's ordering differs.
            ports.Sort(StringComparer.Ordinal);
            if (CheckSerialPortAvailable)
            {
                // With the check on, a port stays in the list only if it can be opened and closed
                // right now, so a port held by another program drops out.
                ports.RemoveAll(name =>
                {
                    try
                    {
                        using (var port = new SerialPort(name))
                        {
                            port.Open();
                        }
                        return false;
                    }
                    catch
                    {
                        return true;
                    }
                });
            }
            return ports;
        }

        private static List<FT_DeviceInfo> ListUsbDevices()
        {
            var list = new List<FT_DeviceInfo>();
            var ftdi = new FTDI();
            uint count = 0;
            // A failed count or zero devices gives an empty list.
            if (ftdi.GetNumberOfDevices(ref count) != FTDI.FT_STATUS.FT_OK || count == 0)
            {
                return list;
            }
            var nodes = new FTDI.FT_DEVICE_INFO_NODE[count];
            if (ftdi.GetDeviceList(nodes) != FTDI.FT_STATUS.FT_OK)
            {
                return list;
            }
            foreach (var node in nodes)
            {
                // Null entries of the array are skipped.
                if (node == null || (CheckForUSBAvaliable && (node.Flags & 1) != 0))
                {
                    continue; // bit 0: opened by another handle
                }
                list.Add(new FT_DeviceInfo { SerialNumber = node.SerialNumber, Description = node.Description });
            }
            return list;
        }

        private static bool SameList<T>(List<T> a, List<T> b, Func<T, string> key)
        {
            // The comparison is positional by key, so the same items in a different order count as
            // a change.
            if (a.Count != b.Count)
            {
                return false;
            }
            for (int i = 0; i < a.Count; i++)
            {
                if (key(a[i]) != key(b[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
