using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;

namespace Talrenix.Cqs.Interop2
{
    /// <summary>
    /// Gives the outside program the devices of CQSView: their state, counters and last results, logging,
    /// machine files, and each new result pushed to the registered IChannelEvents handlers. Channels are
    /// numbered from 1. An unknown device or channel gives false, or an ArgumentException where the call
    /// returns nothing.
    /// </summary>
    [ProgId(ProgIds.Device)]
    [Guid("BEED0565-CD91-4529-8DA6-16FCC11862E1")]
    [ClassInterface(ClassInterfaceType.None)]
    public class DeviceManager : BaseManager, IDeviceManager
    {
        private Talrenix.Utilities.Func<CqsDeviceModel, int> _getModel;
        private Talrenix.Utilities.Action<int, int> _showConfiguration;
        private Action _shutDown;
        private Talrenix.Utilities.Func<bool, int> _disconnectDevice;
        private Talrenix.Utilities.Func<FormWindowState> _getWindowState;
        private Action<FormWindowState> _setWindowState;

        private readonly Dictionary<int, IChannelEvents> _handlers = new Dictionary<int, IChannelEvents>();
        private int _nextHandle = 1;

        /// <param name="getModel">the device model with that id, or null</param>
        /// <param name="showConfiguration">opens the configuration dialog of device id, channel</param>
        /// <param name="shutDown">closes CQSView</param>
        /// <param name="disconnectDevice">disconnects and removes device id; false if there is none</param>
        /// <param name="getWindowState">the main window's state</param>
        /// <param name="setWindowState">sets the main window's state</param>
        public DeviceManager(Talrenix.Utilities.Func<CqsDeviceModel, int> getModel, Talrenix.Utilities.Action<int, int> showConfiguration,
            Action shutDown, Talrenix.Utilities.Func<bool, int> disconnectDevice,
            Talrenix.Utilities.Func<FormWindowState> getWindowState, Action<FormWindowState> setWindowState)
            : base(typeof(IDeviceManager))
        {
            _getModel = getModel;
            _showConfiguration = showConfiguration;
            _shutDown = shutDown;
            _disconnectDevice = disconnectDevice;
            _getWindowState = getWindowState;
            _setWindowState = setWindowState;
        }

        /// <summary>
        /// Pushes each new result of the channel to the registered handlers.
        /// </summary>
        public void AddChannel(CqsChannel channel)
        {
            channel.ReadingListUpdate += OnResult;
        }

        private void OnResult(object sender, object value)
        {
            var channel = (CqsChannel)sender;
            var curve = value as ICurveResponse;
            if (curve == null)
                return;

            List<KeyValuePair<int, IChannelEvents>> handlers;
            lock (_handlers)
                handlers = new List<KeyValuePair<int, IChannelEvents>>(_handlers);

            foreach (var h in handlers)
            {
                string threshold, contactTime;
                try
                {
                    h.Value.ResultReceived(channel.CqsModel.Id, channel.Number, IsPass(curve), out threshold, out contactTime);
                }
                catch (Exception)
                {
                    // A client that has gone away is dropped, as COM drops a dead connection.
                    ((IDeviceManager)this).RemoveDeviceEventHandler(h.Key);
                }
            }
        }

        private static bool IsPass(ICurveResponse curve)
        {
            return (curve.TestResult & TestResult.Fail) != TestResult.Fail;
        }

        private CqsDeviceModel Model(int id)
        {
            var model = _getModel(id);
            if (model == null)
                throw new ArgumentException("No device " + id + ".");
            return model;
        }

        private CqsChannel Channel(int id, int channel)
        {
            var model = Model(id);
            if (channel < 1 || channel > model.ChannelCount)
                throw new ArgumentException("No channel " + channel + " on device " + id + ".");
            return model.Channels[channel - 1];
        }

        #region IDeviceManager Members

        void IDeviceManager.GetDeviceList(out int[] numbers, out string[] descriptions)
        {
            AutoProfiler.GetDeviceList(out numbers, out descriptions);
        }

        string IDeviceManager.GetConnectionInfo(int id)
        {
            var model = _getModel(id);
            return model != null && model.Connection != null ? model.Connection.ToString() : string.Empty;
        }

        void IDeviceManager.ShowConfiguration(int id, int channel)
        {
            Channel(id, channel);
            _showConfiguration(id, channel);
        }

        void IDeviceManager.ShutDown()
        {
            _shutDown();
        }

        void IDeviceManager.GetChannelCount(int id, out int numChannel)
        {
            numChannel = Model(id).ChannelCount;
        }

        void IDeviceManager.GetDeviceState(int id, out bool isConnected)
        {
            var model = _getModel(id);
            isConnected = model != null && model.Connected;
        }

        void IDeviceManager.GetChannelCounter(int id, int channel, out int pass, out int fail)
        {
            var curve = Channel(id, channel).Memory.RunCurve;
            pass = curve != null ? (int)curve.CtrPass : 0;
            fail = curve != null ? (int)curve.CtrFail : 0;
        }

        void IDeviceManager.GetChannelData(int id, int channel, out bool isPass, out string threshold, out string contactTime)
        {
            var memory = Channel(id, channel).Memory;
            var curve = memory.RunCurve;
            isPass = curve != null && IsPass(curve);
            threshold = memory.ChannelSettings != null ? String.Format("{0:0.0} %", memory.ChannelSettings.ThresholdLimit / 10f) : string.Empty;
            contactTime = curve != null ? String.Format("{0:F1} %", Math.Round(curve.ContactTime / 10d, 1)) : string.Empty;
        }

        void IDeviceManager.ResetChannelCounter(int id, int channel)
        {
            var c = Channel(id, channel);
            c.ClearCounters(c.Number);
        }

        void IDeviceManager.ResetDeviceCounter(int id)
        {
            foreach (var c in Model(id).Channels)
                c.ClearCounters(c.Number);
        }

        bool IDeviceManager.StartLogging(int id, int channel, string filePath, out Exception exception)
        {
            exception = null;
            try
            {
                var c = Channel(id, channel);
                c.CqsModel.LogStart(filePath, c, true);
                return c.CqsModel.LogPath == filePath;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        bool IDeviceManager.StopLogging(int id, int channel)
        {
            var model = _getModel(id);
            if (model == null)
                return false;
            model.LogStop(true, true);
            return true;
        }

        bool IDeviceManager.DisconnectDevice(int id)
        {
            return _getModel(id) != null && _disconnectDevice(id);
        }

        FormWindowState IDeviceManager.GetWindowState()
        {
            return _getWindowState();
        }

        void IDeviceManager.SetWindowState(FormWindowState state)
        {
            _setWindowState(state);
        }

        bool IDeviceManager.LoadMachineConfiguration(string settingPath, int id, int channel)
        {
            var model = _getModel(id);
            if (model == null || !model.Connected || !File.Exists(settingPath))
                return false;

            IDeviceSettings ds;
            IInputSettings inputs;
            IOutputSettings outputs;
            CqsFiles.LoadSettings(settingPath, (ushort)channel, out ds, out inputs, out outputs);
            return inputs != null && outputs != null && model.Write(inputs) && model.Write(outputs);
        }

        int IDeviceManager.AddDeviceEventHandler(IChannelEvents handler)
        {
            lock (_handlers)
            {
                int handle = _nextHandle++;
                _handlers.Add(handle, handler);
                return handle;
            }
        }

        void IDeviceManager.RemoveDeviceEventHandler(int handle)
        {
            lock (_handlers)
                _handlers.Remove(handle);
        }

        #endregion
    }
}
