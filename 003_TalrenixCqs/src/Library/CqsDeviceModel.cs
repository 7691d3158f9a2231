/*
 * Models one device that has one or more channels: it opens a TCP, serial or USB connection,
 * exchanges request and response instructions with the device, and keeps the latest device, input
 * and output settings in a shared memory object. Responses parsed in the background reach
 * OnObjectParsed, which updates that memory and the matching channel, then posts the object to the
 * UI thread. OnObjectParsedInvoked then applies curve results to channels and drops repeated
 * results. Connection polling runs from construction and is paused while images keep arriving,
 * then resumed by a 5 second idle timer. Logging state changes go through UpdateState, which
 * raises LogStateChanged on the UI thread, and the log path is saved in the per-device registry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Timers;
using System.Xml.Serialization;
using Talrenix.Cfm.Imaging;
using Talrenix.Cqs.Protocol;
using Talrenix.Communications;
using Talrenix.Imaging;
using Talrenix.Communications.Logging;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using Talrenix.Utilities;
using Timer=System.Timers.Timer;

namespace Talrenix.Cqs.Library
{
    /// <summary>
    /// Holds the channel list, the registry and the device memory. The channel list is locked by
    /// the methods that add, remove, log or translate channels.
    /// </summary>
    public class CqsDeviceModel : BaseModel, IDisposable, ITranslatable
    {
        /// <summary>
        /// Opens a model that is not read-only, so connection polling starts at once.
        /// </summary>
        public CqsDeviceModel(int id) : this(id, false)
        {
        }

        /// <summary>
        /// Restarted on each new curve image and fires 5000 ms after the last one; its handler
        /// stops it and resumes connection polling.
        /// </summary>
        public System.Timers.Timer IdleTimer = new Timer();

        public bool IsInteropOwner
        {
            get { return _isInteropOwner; }
            private set { _isInteropOwner = value; }
        }

        /// <summary>
        /// Shares another model's open connection and device settings with this model. Nothing
        /// changes when that model has no connection.
        /// </summary>
        public void SetConnection(CqsDeviceModel model)
        {
            if (model.Connection == null)
            {
                return;
            }
            Connection = model.Connection;
            this._idresponse = model.Memory.DeviceSettings;
            this._memory.DeviceSettings = model.Memory.DeviceSettings;
            // Marks the connection as borrowed so Disconnect leaves it open for its owner.
            _manualconnection = true;
            // Only Tcp selects the network style; every other connection type, TcpLogParse
            // included, selects serial.
            this.ProtocolStyle = model.ConnectionArgs.ConnectionType == ConnectionType.Tcp ? ProtocolStyle.Network : ProtocolStyle.Serial;
        }


        public bool UserDisconnected { get; set; }
        #region Interface

        #region Events

        public event TypedEventHandler<CfmLogState> LogStateChanged;
        public event TypedEventHandler<IChannelSettings> ChannelSettingsWritten;

        #endregion
        /// <summary>
        /// settings
        /// note: to change settings call routines below
        /// </summary>
        public override XmlSettings Settings
        {
            get { return _registry; }
        }

        public CqsRegistry Registry
        {
            get { return _registry; }
        }

        /// <summary>
        /// number of channels, light sources
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<CqsChannel> Channels
        {
            get { return _readonlyChannels; }
        }

        /// <summary>
        /// all device settings are here, values may be stale, depending on HardwarePolling flag
        /// </summary>
        public CqsMemory Memory
        {
            get { return _memory; }
        }
        /// <summary>
        /// set by computer interop 
        /// </summary>
        public bool IsConfigDisabled
        {
            get { return _disableConfig; }
            private set { _disableConfig = value; }
        }
        /// <summary>
        /// protocol verson - not same as firmware
        /// </summary>
        public ushort ProtocolVersion
        {
            // Returns 0 until device settings have been read or parsed.
            get { return (_memory.DeviceSettings == null) ? (ushort)0 : _memory.DeviceSettings.ProtocolVersion; }
        }
        public ProtocolStyle ProtocolStyle
        {
            get { return _style; }
            private set { _style = value; }
        }

        /// <summary>
        /// server is continuously polling hardware for updates
        /// </summary>
        public bool HardwarePolling
        {
            get { return _pollingHardware; }
            internal set { _pollingHardware = value; }
        }

        /// <summary>
        /// current state, logging or not logging
        /// </summary>
        public CqsState State
        {
            get { return _state; }
        }

        /// <summary>
        /// Indexes the channel list from 0, so channel number n is at index n - 1.
        /// </summary>
        public override object this[int index]
        {
            get { return _channels[index]; }
        }

        public override string FirmwareVersion
        {
            get { return (_memory.DeviceSettings == null) ? null : _memory.DeviceSettings.Firmware; }
        }

        public override int ChannelCount
        {
            get { return _channels.Count; }
        }

        public override string ToString()
        {
            if (Connection != null)
            {
                return string.Format("CQS-{0} [{1}]", Id, Connection.ToString());
            }
            return string.Format("CQS-{0} [Offline]", Id);
        }

        #endregion


        /// <summary>
        /// Resumes connection polling once images have stopped for the timer interval, unless the
        /// hardware is already being polled.
        /// </summary>
        void OnTimerIdle_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The handler stops the timer itself, so it fires once per burst of images rather than
            // every interval.
            IdleTimer.Stop();
            if (!HardwarePolling)
            {
                StartConnPolling();
            }
        }

        #region Private Members


        //nested object links, this object has Channels and Memory objects
        readonly CqsRegistry _registry;
        /// <summary>
        /// Read-only view of _channels, so channels added later still show through it.
        /// </summary>
        readonly ReadOnlyCollection<CqsChannel> _readonlyChannels;
        private List<CqsChannel> _channels = new List<CqsChannel>();
        private bool _pollingHardware;
        private bool _disableConfig;

        private CqsMemory _memory = new CqsMemory();

        //server events and conditions
        private CqsState _state = new CqsState();
        private ProtocolStyle _style;

        #endregion
        private bool _isInteropOwner;
        /// <summary>
        /// Writes the active log. Its Path is also the file that LogOpen opens for viewing.
        /// </summary>
        internal readonly CqsDbLog _logger = new CqsDbLog(string.Empty);
        /// <summary>
        /// Set by SetConnection; while true, Disconnect neither disposes the connection nor clears
        /// memory.
        /// </summary>
        private bool _manualconnection;
        #region Constructor

        public CqsDeviceModel(int id, bool readOnly) : base(id)
        {
            // The view wraps the live list, so it has to be built only once, here.
            _readonlyChannels = new ReadOnlyCollection<CqsChannel>(_channels);

            _registry = new CqsRegistry(id);
            // Loads the saved channel and log settings before channels are added, so AddChannel
            // can bind to existing entries.
            _registry.Reload();

            ConnectionArgsChanged += OnConnectionArgsChanged;
            if (!readOnly)
            {
                // A read-only model never polls for a connection. Other models start polling
                // before the idle timer is wired up.
                StartConnPolling(); 
            }
            IdleTimer.Elapsed += OnTimerIdle_Elapsed;
            IdleTimer.Interval = 5000;
        }

        /// <summary>
        /// Each arriving image stops connection polling and restarts the 5 second idle countdown,
        /// so polling resumes only after a quiet gap.
        /// </summary>
        public void OnNewImageArrival(object sender, object value)
        {
            StopConnPolling();
            IdleTimer.Stop();
            IdleTimer.Start();
        }

        public void StartConnPolling()
        {
            base.StartPollThread();
        }

        public void StopConnPolling()
        {
            base.StopPollThread();
        }

        public bool IsUserConnSelected { get; set; }

        /// <summary>
        /// Counts as a user selection whenever connection arguments are present.
        /// </summary>
        private void OnConnectionArgsChanged(object sender, EventArgs e)
        {
            IsUserConnSelected = (ConnectionArgs != null);
        }


        /// <summary>
        /// Clears event subscribers before disposing channels, so no handler runs on a
        /// half-disposed model. The registry is saved last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            LogStateChanged = null;
            ChannelSettingsWritten = null;
            IdleTimer.Dispose();
            lock (_channels)
            {
                foreach (var channel in _channels)
                {
                    channel.Dispose();
                }
                _channels.Clear();
            }
            _logger.Dispose();

            _registry.Save();
        }

        /// <summary>
        /// With a borrowed connection only logging stops. An owned connection is disposed and the
        /// cached device memory is cleared.
        /// </summary>
        protected override void Disconnect()
        {
            if (!_manualconnection)
            {
                if (Connection != null)
                {
                    Connection.Dispose();
                }
                Connection = null;
                _memory.Nullify(); 
            }
            LogStop(false);
        }

        #endregion

        #region Channel functions

        /// <summary>
        /// Binds the channel to this model and to the registry entry at the same position, and adds
        /// registry entries when the list is longer than the saved settings.
        /// </summary>
        public void AddChannel(CqsChannel channel)
        {
            lock (_channels)
            {
                channel._model = this;
                _channels.Add(channel);

                //maintain length, load in settings if needed
                while (_registry.ChannelSettings.Count < _channels.Count)
                {
                    _registry.ChannelSettings.Add(new CQSChannelRegistry());
                }

                // For example, adding a third channel when the registry holds two entries adds one
                // entry and binds the channel to index 2.
                channel._registry = _registry.ChannelSettings[_channels.Count - 1];
                channel.ProfileName = Path.GetFileNameWithoutExtension(_registry.ProfilePath);
                // Removing before adding keeps a single subscription when the same channel is
                // added twice.
                StatusPoll -= channel.OnStatusPoll;
                StatusPoll += channel.OnStatusPoll;
            }
        }

        public void RemoveChannel(CqsChannel channel)
        {
            lock (_channels)
            {
                _channels.Remove(channel);
                StatusPoll -= channel.OnStatusPoll;
                channel.Dispose();
            }
        }

        #endregion

        #region Connection Logic

        /// <summary>
        /// Builds the connection for the requested type. Any exception, or an unknown type, gives
        /// null.
        /// </summary>
        protected override Connection GetConnection(ConnectEventArgs e)
        {
            Connection connection = null;
            // Serial is the default; only the TCP cases switch to network style.
            ProtocolStyle = ProtocolStyle.Serial;

            try
            {
                switch (e.ConnectionType)
                {
                    case ConnectionType.Tcp:
                    case ConnectionType.TcpLogParse:
                        connection = ConnectionFactory.CreateTcpConnection(
                            e.ConnectionInfo.IPAddress,
                            e.ConnectionInfo.TcpPort);
                        // TCP waits 3000 ms for a reply; serial and USB wait 1000 ms, and USB also
                        // sets 115200 baud.
                        connection.ReceiveTimeout = 3000;
                        ProtocolStyle = ProtocolStyle.Network;
                        break;
                    case ConnectionType.Serial:
                        var serial = ConnectionFactory.CreateSerialConnection(
                            e.ConnectionInfo.ComPort,
                            (uint)e.ConnectionInfo.BaudRate,
                            SerialConnection.ReceiveMode.Manual);
                        if (serial != null)
                            serial.ReceiveTimeout = 1000;
                        connection = serial;
                        break;
                    case ConnectionType.Usb:
                        UsbConnection usb = ConnectionFactory.CreateUsbConnection(e.ConnectionInfo.UsbSerialNumber);
                        usb.ReceiveTimeout = 1000;
                        usb.BaudRate = 115200;
                        connection = usb;
                        break;
                }

                // Every connection shares the protocol buffer handler and a 5000 ms send timeout.
                if (connection != null)
                {
                    connection.BufferHandler = CommHandlers.BufferHandler;
                    connection.SendTimeout = 5000;
                }
            }
            catch
            { }

            return connection;
        }

        /// <summary>
        /// A connection is accepted only if the device answers a device-settings read.
        /// </summary>
        protected override bool VerifyConnection()
        {
            IDeviceSettings id = ReadDeviceSettings();
            if (id != null)
                return true;
            return false;
        }

        #endregion

        #region Request functions

        /// <summary>
        /// write any type of setting, caller must do interface checking
        /// </summary>
        public bool Write(ISettings s)
        {
            // Dispatches on the type the settings report, not on the interface the object
            // implements. Unknown types return false without sending anything.
            switch (s.GetSettingsType())
            {
                case SettingsType.Input:
                    return Write(s as IInputSettings);
                case SettingsType.Output:
                    return Write(s as IOutputSettings);
                case SettingsType.Channel:
                    return Write(s as IChannelSettings);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Clears the modified flag before sending, so a failed write still leaves the settings
        /// marked unmodified. Exceptions give false.
        /// </summary>
        public bool Write(IChannelSettings cs)
        {
            try
            {
                cs.ResetModified();
                Instruction instruction = InstructionGenerator.WriteChannelSettings(cs);
                if (CommHandlers.Process(Connection, instruction))
                {
                    // Raised only after the device acknowledges the instruction.
                    if (ChannelSettingsWritten != null)
                    {
                        ChannelSettingsWritten(this, cs);
                    }
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        public bool Write(IInputSettings ins)
        {
            try
            {
                ins.ResetModified();
                Instruction instruction = InstructionGenerator.WriteInputSettings(ins);
                if (CommHandlers.Process(Connection, instruction))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        public bool Write(IOutputSettings os)
        {
            try
            {
                os.ResetModified();
                Instruction instruction = InstructionGenerator.WriteOutputSettings(os);
                if (CommHandlers.Process(Connection, instruction))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// On success the reply also replaces the cached device settings. A failed exchange or an
        /// unexpected reply type gives null.
        /// </summary>
        public IDeviceSettings ReadDeviceSettings()
        {
            try
            {
                Instruction instruction = InstructionGenerator.ReadDeviceSettings();
                if (CommHandlers.Process(Connection, instruction))
                {
                    var ds = instruction.Tag as DeviceSettingsResponse;
                    if (ds != null)
                    {
                        _memory.DeviceSettings = ds.Settings;
                        return ds.Settings;
                    }
                }
            }
            catch
            { }
            return null;
        }

        public IInputSettings ReadInputSettings()
        {
            try
            {
                Instruction instruction = InstructionGenerator.ReadInputSettings();
                if (CommHandlers.Process(Connection, instruction))
                {
                    var ins = instruction.Tag as InputSettingsResponse;
                    if (ins != null)
                    {
                        _memory.InputSettings = ins.Settings;
                        return ins.Settings;
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        public IOutputSettings ReadOutputSettings()
        {
            try
            {
                Instruction instruction = InstructionGenerator.ReadOutputSettings();
                if (CommHandlers.Process(Connection, instruction))
                {
                    var os = instruction.Tag as OutputSettingsResponse;
                    if (os != null)
                    {
                        _memory.OutputSettings = os.Settings;
                        return os.Settings;
                    }
                }
            }
            catch
            {
            }
            return null;
        }


        /// <summary>
        /// Base-class hook; success means device settings came back.
        /// </summary>
        protected override bool ReadId(out object response)
        {
            response = ReadId();
            return (response != null);
        }

        /// <summary>
        /// Same exchange as ReadDeviceSettings, but goes through the Process overload that reports
        /// an error value. That value is not used here.
        /// </summary>
        public IDeviceSettings ReadId()
        {
            try
            {
                Instruction instruction = InstructionGenerator.ReadDeviceSettings();
                ProcessError err;
                if (CommHandlers.Process(Connection, instruction, out err))
                {
                    var ds = instruction.Tag as DeviceSettingsResponse;
                    if (ds != null)
                    {
                        _memory.DeviceSettings = ds.Settings;
                    }
                    else return null;

                    return ds.Settings;
                }
            }
            catch
            {

            }
            return null;
        }



        public bool StartRealtimeMode(bool start = true)
        {

            return false;
        }

        #endregion

        #region Log

        /// <summary>
        /// open log for review
        /// </summary>
        /// <param name="path"></param>
        /// <param name="sender"></param>
        /// <param name="query"></param>
        /// <param name="numRecs"></param>
        /// <param name="maxRecs"></param>
        /// <param name="channels"></param>
        /// <param name="logHeader"></param>
        /// <returns></returns>
        public List<CqsLogEntry> LogOpen(string path, object sender, string query, int numRecs, out int maxRecs, out CqsChannel[] channels, out LogHeader logHeader)
        {
            return LogOpen(path, sender, query, numRecs, false, out maxRecs, out channels, out logHeader);
        }

        /// <summary>
        /// Reads a log file for review and spreads its entries over channels by the 1-based channel
        /// number in each entry. Channels the log needs are created and returned through channels.
        /// </summary>
        public List<CqsLogEntry> LogOpen(string path, object sender, string query, int numRecs, bool isLogAnalysisMode, out int maxRecs, out CqsChannel[] channels, out LogHeader logHeader)
        {
            maxRecs = 0;
            // Monitor is reentrant, so the AddChannel calls below can take the same lock on this
            // thread.
            Monitor.Enter(_channels);
            try
            {
                List<CqsLogEntry> list = CqsLogger.Read(path, true, out logHeader, out maxRecs, query, sender, numRecs);
                List<CqsChannel> chans = new List<CqsChannel>();
                // An empty result keeps the current channels and their entries, but the state
                // still changes to Viewing.
                if ((list.Count > 0))
                {
                    foreach (CqsChannel c in _channels)
                    {
                        c.LoggedEntries.Clear();
                    }

                    foreach (CqsLogEntry le in list)
                    {
                        ICurveResponse cr = le.RunCurve;
                        if (cr == null)
                        {
                            continue;
                        }

                        // For example, an entry on channel 3 while one channel exists creates
                        // channels 2 and 3 before the entry is stored.
                        while ((_channels.Count < cr.Channel))
                        {
                            CqsChannel c = new CqsChannel((byte)(_channels.Count + 1), isLogAnalysisMode);
                            chans.Add(c);
                            AddChannel(c);
                        }

                        // Entries without a curve were skipped above, so only curve entries reach
                        // the channels.
                        _channels[cr.Channel - 1].LoggedEntries.Add(le);
                    }

                    if ((_channels.Count > 0)
                        && (list.Count > 0)
                        && (_channels[0].CqsModel.Memory.DeviceSettings != null))
                    {
                        // Takes the device settings stored in the first log entry, but only when
                        // the first channel's model already holds device settings.
                        _channels[0].CqsModel.Memory.DeviceSettings = list[0].DeviceSettings;
                    }

                    foreach (CqsChannel cc in _channels)
                    {
                        foreach (TrendGraph tg in cc.Trends)
                        {
                            tg.Decorators +=
                                TrendGraphDecorators.DrawReadingLabels;
                            tg.Decorators +=
                                TrendGraphDecorators.DrawPointLabelsValue;
                            tg.Decorators +=
                                TrendGraphDecorators.DrawLogLine;
                        }
                        //translate
                        if (CfmOps.RM != null)
                        {
                            cc.Translate(CfmOps.RM, ResourceManager.CultureInfo);
                        }
                    }
                }

                // Holds only the channels created by this call, not the ones that already existed.
                channels = chans.ToArray();
                UpdateState(CfmLogState.Viewing);
                _logger.Path = path;
                return list;
            }
            finally
            {
                Monitor.Exit(_channels);
            }
        }

        /// start logging
        public void LogStart(string path)
        {
             LogStart(path, null);
        }

        /// <summary>
        /// Writes a new log header and restarts the logger at path. Nothing happens before device
        /// settings are known.
        /// </summary>
        public void LogStart(string path, CqsChannel cfmChan, bool isInteropOwner = false)
        {
            IsInteropOwner = isInteropOwner;
            
            if (_memory != null && _memory.DeviceSettings != null)
            {
                LogHeader lh = LogHeaderObject;
                lh.DateStamp = System.DateTime.Now.ToString("yyyy-MMM-dd h:mm tt");
                lh.FirmwareVersion = _memory.DeviceSettings.Firmware;
                lh.PartNumber = cfmChan != null ? cfmChan.ProfileName : null;
                // With a channel given, the protocol version comes from that channel's model
                // instead of this one.
                lh.ProtocolVersion = cfmChan != null
                    ? cfmChan.CqsModel.Memory.DeviceSettings.ProtocolVersion.ToString()
                    : _memory.DeviceSettings.ProtocolVersion.ToString();
                var ver = System.Reflection.Assembly.GetCallingAssembly().GetName().Version;
                lh.SoftwareVersion = ver.ToString();

                _logger.Path = path;
                _registry.LogPath = path;
                _registry.Save();
                // Stopping first lets a log that is already running restart cleanly on the new
                // path.
                _logger.Stop();
                _logger.Start();
                _logger.WriteHeader();

                UpdateState(CfmLogState.Logging);
            }
        }



        /// stop logging
        public void LogStop(bool clearpath, bool isInteropOwner = false)
        {
            // Clearing the saved path means the next session does not reopen this log.
            if (clearpath)
            {
                _registry.LogPath = null;
                _registry.Save();
            }

            // Only the log-line decorator is removed; the label decorators added by LogOpen stay
            // on the trend graphs.
            UpdateState(CfmLogState.Off);

            lock (_channels)
            {
                // unsubscribe trend decorators
                foreach (CqsChannel c in _channels)
                {
                    foreach (TrendGraph tg in c.Trends)
                    {
                        tg.Decorators -=
                            TrendGraphDecorators.DrawLogLine;
                    }
                }
            }

            if (_logger.State != LogState.Off)
            {
                _logger.Stop();
            }
        }

        /// append logging to log file
        public void LogAppend(string path)
        {
            // Resumes writing to an existing file instead of starting a new one with a header,
            // then records the path like LogStart does.
            _logger.Path = path;
            _logger.Resume();
            _registry.LogPath = path;
            _registry.Save();

            UpdateState(CfmLogState.Logging);
        }

        /// update comments for on-disk log file
        public void LogUpdateComments(params ILogComment[] entries)
        {
            // Updates comments in the file at the logger's current path. While a log state other
            // than Off is set, the same update is applied again to that path.
            string s = _logger.Path;
            if (!string.IsNullOrEmpty(s))
            {
                CqsDbLog.UpdateComments(s, entries);
            }

            if (_state.LogState != CfmLogState.Off)
            {
                s = _logger.Path;
                if (!string.IsNullOrEmpty(s))
                {
                    CqsDbLog.UpdateComments(s, entries);
                }
            }
        }

        public void AppendComment(string comment, byte channel)
        {
            // Comments are kept only while actively logging; in Viewing or Off they are dropped.
            if (_state.LogState != CfmLogState.Logging)
            {
                return;
            }
            
            _logger.Append(comment, channel);
        }

        public string LogPath
        {
            get
            {
                return _logger.Path;
            }
        }

        /// <summary>
        /// Marshals to the UI control's thread when needed, so LogStateChanged handlers always run
        /// there when a control exists.
        /// </summary>
        private void UpdateState(CfmLogState state)
        {
            if (CfmOps.Control != null && CfmOps.Control.InvokeRequired)
            {
                CfmOps.Control.BeginInvoke(new Action<CfmLogState>(UpdateState), state);
                return;
            }

            // Subscribers are notified before _state changes, so reading State inside a handler
            // still gives the previous value.
            if (LogStateChanged != null)
            {
                LogStateChanged(this, state);
            }
            _state.LogState = state;
        }

        #endregion

        #region Misc
        /// <summary>
        /// COMMAND: Reset all device settings to factory defaults
        /// </summary>
        public bool ResetToDefaults()
        {
            // The original timeout is restored in finally, whether the reset succeeds or throws.
            int originalTimeout = Connection.ReceiveTimeout;
            try
            {
                // Scales the receive timeout by the Channel value in the header of the cached
                // device settings response. For example, 1000 ms with a value of 2 waits 2000 ms.
                Connection.ReceiveTimeout *= _memory.DeviceSettings.Response.Header.Channel;
                Instruction i = InstructionGenerator.ResetDefaults();
                return CommHandlers.Process(Connection, i);
            }
            catch
            { }
            finally
            {
                Connection.ReceiveTimeout = originalTimeout;
            }
            return false;
        }

      /// <summary>
      /// Returns the device's realtime info reply, or null when the exchange fails, throws or
      /// returns another reply type.
      /// </summary>
      public RealtimeInfoResponse SendRealtimeStart(int channel, int sampleTime, bool waitTrigger)
        {
            try
            {
                #region

                Instruction i = InstructionGenerator.StartRealtimeMode(channel, sampleTime, waitTrigger);
                if (CommHandlers.Process(Connection, i))
                {
                    return i.Tag as RealtimeInfoResponse;
                }

                #endregion
            }
            catch
            {

                //v2 Consume exception for network connection
            }
            return null;
        }

      /// <summary>
      /// Sends the acknowledgment without waiting for a reply and without catching exceptions.
      /// </summary>
      public void SendRealtimeAck(uint samplesRemaining)
      {
          Instruction i = InstructionGenerator.RealtimeAcknowledgment(samplesRemaining);
          Connection.SendPacket(i.Command);
      }

      /// <summary>
      /// Returns whether the device acknowledged the stop. Exceptions give false.
      /// </summary>
      public bool SendRealtimeEnd(int channel)
        {
            try
            {
                #region

                Instruction i = InstructionGenerator.StopRealtimeMode(channel);
                return CommHandlers.Process(Connection, i);

                #endregion
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Passes the translation to every channel under the channel lock.
        /// </summary>
        public void Translate(ResourceManager resources, CultureInfo culture)
        {
            lock (_channels)
            {
                foreach (CqsChannel channel in _channels)
                {
                    channel.Translate(resources, culture); 
                }
            }
        }

        #endregion


        #region Incoming response parsing

        /// <summary>
        /// Runs where the base class delivers parsed objects. It updates memory and channel state,
        /// then posts the object to the UI thread for the rest of the handling.
        /// </summary>
        protected override void OnObjectParsed(object sender, object obj)
        {
            // With no channels, parsed objects are ignored, even settings replies that would
            // update memory.
            if (_channels.Count == 0)
            {
                return;
            }

            int chan = -1;
            try
            {
                BinaryCurveResponse bcr = obj as BinaryCurveResponse;
                if (bcr != null)
                {
                    chan = bcr.Channel;

                    // A curve reply triggers a hardware poll status event for subscribers.
                    TriggerPollStatusEvent(PollStatus.PollHardware);
                }

                ChannelSettingsResponse csr = obj as ChannelSettingsResponse;
                if (csr != null)
                {
                    chan = csr.Settings.Channel;
                    // This index is not range-checked. An out-of-range channel throws, and the
                    // catch below ends handling of this object.
                    _channels[chan - 1].IncomingParse(csr);
                }

                DeviceSettingsResponse dsr = obj as DeviceSettingsResponse;
                if (dsr != null)
                {
                    _memory.DeviceSettings = dsr.Settings;

                    // Device settings are passed to the first two channels only, and each
                    // refreshes its sensor-connected display.
                    _channels[0].TriggerObjectParsed(obj);
                    _channels[0].CurveImage.UpdateConnectionStatus(_channels[0].IsSensorConnected());

                    if (_channels.Count > 1)
                    {
                        _channels[1].TriggerObjectParsed(obj);
                        _channels[1].CurveImage.UpdateConnectionStatus(_channels[1].IsSensorConnected());
                    }
                   
                }

                InputSettingsResponse isr = obj as InputSettingsResponse;
                if (isr != null)
                {
                    _memory.InputSettings = isr.Settings;
                }

                OutputSettingsResponse osr = obj as OutputSettingsResponse;
                if (osr != null)
                {
                    _memory.OutputSettings = osr.Settings;
                }

                // Channel-specific objects go only to a channel that exists, numbered from 1 to
                // the channel count.
                if (chan >= 1 && chan <= _channels.Count)
                {
                    _channels[chan - 1].TriggerObjectParsed(obj);
                }

                // Posting needs a window handle; before one exists, the UI step is skipped.
                if (CfmOps.Control.IsHandleCreated)
                {
                    CfmOps.Control.BeginInvoke(new Action<object>(OnObjectParsedInvoked), obj);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// invoked by the OnObjectParsed, called on UI thread
        /// </summary>
        private void OnObjectParsedInvoked(object obj)
        {
            // Runs on the UI thread. Curve results reset the idle timer and update the target
            // channel; channel settings go to their channel.
            int chan = -1;
            try
            {
                var icr = obj as ICurveResponse;
                if (icr != null)
                {
                    chan = icr.Channel;

                    #region
                    //Notify the CqsDeviceModel that a image has just arrived
                    //to optimize the rate of connection polling 
                    OnNewImageArrival(this, this);
       

                    if (chan >= 1 && chan <= _channels.Count)
                    {

                        //Discard the old test result that has just arrived from the async buffer
                        ulong previousCnt = 0;
                        // For a Capture message the expected count is fail plus pass. For example,
                        // 3 fails and 7 passes give 10.
                        if (icr.MsgIndex == MessageIndex.Capture)
                        {
                            previousCnt = icr.CtrFail + icr.CtrPass;
                        }

                        // A result whose count equals the channel's current cycle count is treated
                        // as already seen and dropped. For a message other than Capture that means
                        // a cycle count of 0.
                        if (_channels[chan - 1].CycleCount != previousCnt)
                        {
                            _channels[chan - 1].TriggerObjectParsedInvoked(obj);
                            _channels[chan - 1].IncomingParseInvoked(icr);
                            _channels[chan - 1].CurveImage.UpdateHappyFace(!(icr.TestResult == Protocol.TestResult.Fail)); 
                        }
                    }
                    #endregion


                }

                // Channel settings are also handed to their channel on the UI thread, after the
                // range check.
                ChannelSettingsResponse csr = obj as ChannelSettingsResponse;
                if (csr != null)
                {
                    chan = csr.Settings.Channel;
                    if (chan >= 1 && chan <= _channels.Count)
                    {
                        _channels[chan - 1].IncomingParseInvoked(csr);
                    }
                }
            }
            catch
            { }
        }
        #endregion
    }
}
