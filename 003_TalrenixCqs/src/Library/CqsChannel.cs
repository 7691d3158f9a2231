using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Threading;

using Talrenix.Cqs.Protocol;
using Talrenix.Cqs.Imaging;
using Talrenix.Imaging;
using Talrenix.Cfm.Imaging;
using Talrenix.Database;
using Talrenix.Communications;
using Talrenix.Utilities;

namespace Talrenix.Cqs.Library
{
    /// <summary>
    /// The CQS Channel.
    /// A channel holds the curve image, the trend graphs and the channel memories
    /// of one channel of a CQS device.
    /// </summary>
    public class CqsChannel : IDisposable, ITranslatable, INotifyPropertyChanged
    {
        public event TypedEventHandler<Object> ReadingListUpdate;
        public event TypedEventHandler<Object> ObjectParsed;
        public event TypedEventHandler<Object> ObjectParsedInvoked;
        public event EventHandler Disposed;

        /// <summary>
        /// Invoked when a run has started.
        /// </summary>
        public event EventHandler Run;
        /// <summary>
        /// Invoked when the run has failed on the device.
        /// </summary>
        public event EventHandler RunFailed;
        /// <summary>
        /// Invoked when a new run result has been received.
        /// </summary>
        public event EventHandler ResultsReceived;

        public Boolean IsLogAnalysis { get; set; }

        /// <summary>
        /// The number of channel memories that are retained. A channel memory
        /// stores the channel and run curve settings of a run.
        /// </summary>
        public const int MemoryCount = 20;

        private Boolean _disposed = false;

        /// <summary>
        /// The underlying curve image. The trends are maintained by
        /// the registry, from which another curve graph should never be
        /// drawn. Think of the trends as being a portable decoration, something
        /// that just adds to the curve image, not the other way around.
        /// </summary>
        private CurveImage _curveImg;

        /// <summary>
        /// The curve image.
        /// </summary>
        public CurveImage CurveImage
        {
            get { return _curveImg; }
        }


        /// <summary>
        /// The trend images.
        /// </summary>
        public IList<TrendGraph> Trends { get { return _trends; } }

        /// <summary>
        /// The trend graphs of the channel.
        /// </summary>
        private TrendGraph[] _trends = new TrendGraph[CqsRegistry.NumTrends];

        public List<CqsLogEntry> LoggedEntries { get { return _logged; } }

        /// <summary>
        /// A general logged entries list. This is used instead of the SQLite
        /// logger's entries when logging is turned off, so that the user can
        /// still review the logged data.
        /// </summary>
        private List<CqsLogEntry> _logged = new List<CqsLogEntry>();

        /// <summary>
        /// Gets the channel memory queue.
        /// </summary>
        private List<ChannelMemory> _memlist = new List<ChannelMemory>();


        /// <summary>
        /// Gets the channel registry.
        /// </summary>
        public CQSChannelRegistry Registry
        {
            get { return _registry; }
        }

        internal CQSChannelRegistry _registry;

        private List<TrendGraphReading> _readingList = new List<TrendGraphReading>();
        public List<TrendGraphReading> GetTrendReadings() { return _readingList; }

        /// <summary>
        /// Gets the current channel memory object.
        /// </summary>
        public ChannelMemory Memory
        {
            get { return _memory; }
        }

        /// <summary>
        /// Device memory methods for inquiry.
        /// </summary>
        public ChannelMemory MemoryPeek
        {
            get {
                if (_memlist.Count == 0)
                    return null;
                return _memlist[_memlist.Count - 1];
            }
        }

        /// <summary>
        /// the channel memory object
        /// </summary>
        private ChannelMemory _memory = new ChannelMemory();

        /// <summary>
        /// Gets the channel number.
        /// </summary>
        public byte Number
        {
            get { return _number; }
        }

        /// <summary>
        /// A 1-based index to represent the channel.
        /// </summary>
        private byte _number;

        /// <summary>
        /// Gets the connection object for poll status detection.
        /// </summary>
        public Connection Connection
        {
            get { return _model.Connection; }
        }

        /// <summary>
        /// Gets whether the device is connected.
        /// </summary>
        public Boolean Connected
        {
            get { return _model != null && _model.Connected; }
        }

        internal CqsDeviceModel _model;

        /// <summary>
        /// A reference to the device representing the channel.
        /// </summary>
        public CqsDeviceModel CqsModel
        {
            get { return _model; }
        }

        /// <summary>
        /// Gets the boolean value indicating whether the channel should ignore the draw method. 
        /// </summary>
        public Boolean IgnoreDraw
        {
            get { return _ignoredraw; }
            set { _ignoredraw = value; }
        }

        public Boolean IsBasicMode { get; set; }

        /// <summary>
        /// The number of cycles counted at the last recorded run.
        /// </summary>
        public ulong CycleCount { get; set; }
        
        /// <summary>
        /// A private value for IgnoreDraw
        /// </summary>
        private Boolean _ignoredraw;

        /// <summary>
        /// The profile name for the machine type currently attached to the device 
        /// in the CQS Direct software. The profile name is set in the SetMachine 
        /// method, with a default of "" in the constructor. 
        /// </summary>
        public String ProfileName
        {
            get { return _profileName; }
            set
            {
                if (value != _profileName)
                {
                    _profileName = value;
                    // Property notification! :)
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ProfileName"));
                }
            }
        }

        /// <summary>
        /// Holds the gross change limit specified by the user for error detection
        /// in the run. 
        /// </summary>
        public Int32 UserGrossChgLimit { get; set; }

        /// <summary>
        /// The profile name.
        /// </summary>
        private String _profileName;

        /// <summary>
        /// The property changed event handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        public CqsChannel(byte number)
            : this(number, false ,null) {
        }


        public CqsChannel(byte number, Boolean isLogAnalysisMode, CurveImage curve = null)
        {
            _number = number;
            ProfileName = "";
            IsLogAnalysis = isLogAnalysisMode;
            InitializeCurveAndTrends(curve);
            if (CfmOps.RM != null) Translate(CfmOps.RM, ResourceManager.CultureInfo);
        }

        public void Dispose()
        {
            if (_disposed) { return; }
            _disposed = true;

            _logged.Clear();
            DisposeInvoked();

            ObjectParsed = null;
            ObjectParsedInvoked = null;

            if (PropertyChanged != null) { PropertyChanged = null; }
            GC.SuppressFinalize(this);
        }

        private void DisposeInvoked()
        {
            if (CfmOps.Control != null && CfmOps.Control.InvokeRequired) {
                CfmOps.Control.BeginInvoke(new ThreadStart(DisposeInvoked));
                return;
            }
            _curveImg.Dispose();
            foreach (TrendGraph t in _trends)
                t.Dispose();
            if (Disposed != null) {
                Disposed(this, null);
                Disposed = null;
            }
        }

        public override string ToString()
        {
            return _model.ToString() + " :: " + Number;
        }

        public void ResetLearnedMemory()
        {
            _readingList.Clear();
        }

 
        /// <summary>
        /// Performs initialization methods on the curve object.
        /// </summary>
        /// <param name="curve">the curve reference to establish as default</param>
        private void InitializeCurveAndTrends(CurveImage curve)
        {
            if (curve == null)
            {
                curve = new CurveImage(this);

                curve.Dock = DockStyle.Fill;
                curve.Padding = new Padding(0);
                curve.Margin = new Padding(0);
            }
            _curveImg = curve;
            _curveImg.PreDecorators += CurveDecorators.DrawSampleStartStopLines;
            _curveImg.Decorators += CurveDecorators.DrawOptimization;
            _curveImg.Decorators += CurveDecorators.DrawTrigSensitivityLine;
            _curveImg.Decorators += CurveDecorators.DrawCaptureTime;
            _curveImg.Decorators += CurveDecorators.DrawTriggerAlignment;
            _curveImg.Decorators += CurveDecorators.DrawCaptureHiLo;
            _curveImg.Decorators += CurveDecorators.DrawErrorMessage;
            _curveImg.Decorators += CurveDecorators.DrawRegionIndicators;

            TrendGraph peakTrend =
                new TrendGraph(new CfmTrendGraphState(), "CQS Conductor Quality Sensor");
            peakTrend.SetTitleBackgroundColour(Color.Gray);
            peakTrend.TrendGraphType = TrendGraphType.Normal;
            peakTrend.IsDataNormalised = true;
            peakTrend.DragAlwaysUpper = true;
            peakTrend.Decorators += CfmTrendGraphDecorators.DrawYRegionAxis;
            peakTrend.SetDragLimits(0, 50000, 0, 50000);

            _trends[0] = peakTrend;


            foreach (TrendGraph t in _trends)
            {
                t.Decorators += TrendGraphDecorators.DrawToleranceLines;
                t.Decorators += TrendGraphDecorators.DrawLowerTicks;
                t.Decorators += TrendGraphDecorators.DrawUpperTicks;
                var state = t.State as TrendGraphState;
                state.Fonts.YAxis.Dispose();
                state.Fonts.YAxis = new Font(FontFamily.GenericSansSerif, 6.0f, FontStyle.Regular);
                state.Parameters.SeperatorSpace = 22.0f;
                state.IsLogAnalysis = IsLogAnalysis;
            }
        }

        public void BringToFront()
        {
            foreach (TrendGraph t in _trends)
                t.BringToFront();
        }

        /// <summary>
        /// Causes a reorder of loaded data after the data has already been loaded.
        /// If 'refresh' is specified as True, the log will refresh after the data
        /// has been reordered. 
        /// </summary>
        /// <param name="listIDs"></param>
        /// <param name="number"></param>
        /// <param name="refresh"></param>
        public void ReOrderLoggedData(List<int> listIDs, int number, bool refresh)
        {
            List<CqsLogEntry> reordered = new List<CqsLogEntry>(listIDs.Count);

            for (int ix = 0; ix < listIDs.Count; ix++)
            {
                int id = listIDs[ix];

                foreach (CqsLogEntry entry in _logged)
                {
                    if (entry.Id == id)
                    {
                        reordered.Add(entry);
                        break;
                    }
                }
            }

            _logged.Clear();
            _logged.AddRange(reordered);

            if (refresh)
                RefreshToLog(number);
        }

        /// <summary>
        /// Draws one of the trends based on range.
        /// </summary>
        /// <param name="index">The index indicating the specific trend to be drawn on, should
        /// always be 0</param>
        /// <param name="range">The range of data to draw</param>
        /// <param name="maxNumber">The maximum number of readings</param>
        public void DrawSingleTrend(int index, List<TrendGraphReading> range, int maxNumber)
        {
            TrendGraph g = Trends[index];
            g.SetRange(range, maxNumber);
            g.Refresh();
        }

        /// <summary>
        /// Draws the trend images based on the log entries and the number.
        /// </summary>
        /// <param name="logEntry">the log entries</param>
        /// <param name="maxNumber">the maximum number of readings to draw for</param>
        private void DrawAllTrends(List<CqsLogEntry> logEntry, int maxNumber)
        {
            int size = ((TrendGraphState)_trends[0].State).Parameters.ReadingCount;
            int start = maxNumber - size;

            if (start < 0)
            {
                start = 0;
                size = maxNumber;
            }

            DrawSingleTrend(0,
                CfmOps.GetHRTrendRange(logEntry, start, size), maxNumber);
        }

        /// <summary>
        /// Redraws all the trend images on the channel given the current collection 
        /// for reference.
        /// </summary>
        /// <param name="maxNumber">the current maximum number of readings</param>
        public void DrawAllTrends(int maxNumber)
        {
            int size = ((TrendGraphState)_trends[0].State).Parameters.ReadingCount;
            int start = 0;

            DrawSingleTrend(0,
                CfmOps.GetHRTrendRange(_memlist, start, size), maxNumber);
        }

        /// <summary>
        /// Sets the trend targets and channel responses from the specified responses.
        /// </summary>
        /// <param name="responses"></param>
        public void SetLogTrendTargets(IChannelResponses responses)
        {
            CfmOps.SetHRTargets(_trends[0], responses.ChannelSettings);

            foreach (TrendGraph t in _trends)
                ((CfmTrendGraphState)t.State).ChannelResponses = responses;
        }

        public Boolean DeleteFirmware() {
            Instruction i = InstructionGenerator.DeleteFirmware();
            return CommHandlers.Process(Connection, i);
        }

        public Boolean ClearCounters(int chanNumber)
        {
            Instruction i = InstructionGenerator.ClearCounters(chanNumber);
            if (CommHandlers.Process(Connection, i)) { CycleCount = 0; return true; }
            else return false;
        }

        public Boolean ReadRunCurveData()
        {
            try {
                Instruction inst = InstructionGenerator.ReadLastRunCurveData(_number);
                if (CommHandlers.Process(Connection, inst)) {
                    var cs = inst.Tag as BinaryCurveResponse;
                    _memory.RunCurve = cs;
                    return (cs != null);
                }
            } catch { }
            return false;
        }
        
        public IChannelSettings ReadChannelSettings() {
            try {
                Instruction inst = InstructionGenerator.ReadChannelSettings(_number);
                if (CommHandlers.Process(Connection, inst)) {
                    var cs = inst.Tag as ChannelSettingsResponse;
                    _memory.ChannelSettings = cs.Settings;
                    return cs.Settings;
                }
            } catch { }
            return null;
        }

        /// <summary>
        /// An incoming object has been parsed as a channel settings response.
        /// </summary>
        internal void IncomingParseInvoked(ChannelSettingsResponse csr)
        {
            InvalidateTrends();
        }

        /// <summary>
        /// Checks whether the sensor of this channel is connected.
        /// </summary>
        public bool IsSensorConnected()
        {
            var connected = false;
            if (_model.Memory.DeviceSettings != null) {
                var sensors = _model.Memory.DeviceSettings.StatusSensors;

                connected = (((1 << Number-1) & sensors)>0);

    
            }

            return connected; 
        }
        
        /// <summary>
        /// Parses incoming response data that is a type of response curve.
        /// </summary>
        ///<param name="cr"></param>
        internal void IncomingParseInvoked(ICurveResponse cr)
        {
            _memory.Header = cr.Header;
            _memory.RunCurve = cr;
            // Make sure there is a channel response and a run curve to work from.
            if (!_ignoredraw)
            {
                _curveImg.RunCurve = cr;
            }

            if (_memory.RunCurve != null)
            {
                var newmm = _memory.Clone() as ChannelMemory;

                uint NumberOfCycles = cr.CtrFail + cr.CtrPass;
                if (CycleCount != NumberOfCycles && NumberOfCycles > 0)
                {
                    TrendGraphReading tgr
                        = CfmOps.AppendReading(newmm,
                        _trends);
                    
                    _readingList.Add(tgr);
                    tgr.Index = _readingList.Count;
                    
                    if(ReadingListUpdate != null ){
                         ReadingListUpdate(this, cr);
                    }

                }
                else if (CycleCount == NumberOfCycles)
                {
                    TrendGraphReading tgr
                      = CfmOps.AppendReading(newmm,
                      _trends);
                    _readingList.Add(tgr);
                    tgr.Index = _readingList.Count;
                    
                    if (ReadingListUpdate != null)
                    {
                        ReadingListUpdate(this, cr);
                    }
                }
               

                foreach (TrendGraph tg in _trends)
                {
                    var tgs = ((CfmTrendGraphState)tg.State);
                    tgs.ChannelResponses = newmm;
                }

                InvalidateTrends();

                // Memory operations only if the number of cycles has incremented, ignore
                // this update if it is just a getlastruncurve response command.
                if ((CycleCount != NumberOfCycles) && (NumberOfCycles > 0))
                {
                    _memlist.Add(newmm);

                    if (_memlist.Count > MemoryCount)
                    {
                        _memlist.RemoveAt(0);
                    }

                    if (_model.State.LogState == CfmLogState.Logging)
                    {
                        var entry = new CqsLogEntry(_model.Memory, newmm);
                        string chanName = _model.Channels[cr.Channel - 1].Registry.Name;
                        if (String.IsNullOrEmpty(chanName))
                            chanName = "CQS " + _model.Id;
                        entry.ChannelName = chanName;
                        entry.PartNumber = _model.Channels[cr.Channel - 1].ProfileName;
                        _model._logger.Append(entry);
                        newmm.Id = entry.Id;
                    }

                    CycleCount = NumberOfCycles;
                }
            }

            if (!_ignoredraw)
            {
                ((CurveImageState)_curveImg.State).ErrorMessages = 
                    CfmOps.GetErrorMessages( cr.TestResult);
                _curveImg.Invalidate();
            }
        }

        /// <summary>
        /// An incoming object has been parsed as a channel settings response.
        /// </summary>
        /// <param name="csr"></param>
        internal void IncomingParse(ChannelSettingsResponse csr)
        {

            _memory.ChannelSettings = csr.Settings;
        }

        /// <summary>
        /// Invalidates the trend controls.
        /// </summary>
        private void InvalidateTrends()
        {
            foreach (TrendGraph t in _trends)
                t.Invalidate();
        }

        internal void TriggerObjectParsedInvoked(object obj)
        {
            if (ObjectParsedInvoked != null)
                ObjectParsedInvoked(this, obj);
        }
        
        internal void TriggerObjectParsed(object obj)
        {
            if (ObjectParsed != null)
                ObjectParsed(this, obj);
        }

        /// <summary>
        /// Gets a collection of whatever channel memories exist currently. If 
        /// nothing exists, then the list will be empty. However, if channel
        /// memories do exist, the collection will be truncated to the maximum
        /// number allowable for display.
        /// </summary>
        /// <returns></returns>
        public List<ChannelMemory> GetMemoryCollection()
        {
            var amount = MemoryCount;
            if (amount > _memlist.Count) amount = _memlist.Count;
            int start = _memlist.Count - amount;
            return _memlist.GetRange(start, amount);
        }

        /// <summary>
        /// Clears all the items in the current collection.
        /// </summary>
        public void ClearMemoryCollection()
        {
            _memlist.Clear();
        }

        /// <summary>
        /// Refreshes to a specific channel memory stored in a list.
        /// </summary>
        /// <param name="number">the channel memory to move to</param>
        /// <param name="memlist">the memory list</param>
        public void RefreshToMemory(int number, List<ChannelMemory> memlist)
        {
            if (number < 1 || number > memlist.Count) return;
            var newmem = memlist[number - 1];
            RefreshToMemory(newmem);
        }

        public void RefreshToMemory(ChannelMemory cm)
        {
        }

        /// <summary>
        /// Refreshes the elements of the channel to the specified log entry.
        /// </summary>
        /// <param name="number"></param>
        public void RefreshToLog(int number)
        {
            
            if (_logged.Count == 0) return;

            // Error checks
            if (number > _logged.Count) number = _logged.Count;
            if (number < 1) number = 1;

            int index = number - 1;

            var clog = _logged[index];

            _curveImg.RunCurve = clog.RunCurve;
            _curveImg.Refresh();

            // Set the index for the trend line.
            ((TrendGraphState)_trends[0].State).IsLogViewMode = true;
            int curSize = ((TrendGraphState)_trends[0].State).Parameters.ReadingCount;

            foreach (TrendGraph tg in _trends)
            {
                TrendGraphState state = (TrendGraphState)tg.State;
                state.Positions.LogLineReading =
                    ((index + 1) <= curSize) ? index : curSize - 1;
                state.IsLogViewMode = true;
            }


            // Set the appropriate target numbers for the channel responses.
            if (!IsLogAnalysis)
                SetLogTrendTargets(clog);

            // Draw the appropriate trend range.
            DrawAllTrends(_logged, (index + 1) <= curSize ? curSize : (index + 1));

            // Make sure the memory also updates to the sensor state that this
            // entry was recorded during.
            UpdateMemory(clog);
        }

        /// <summary>
        /// Sets the trend range units to be displayed in all trend graphs.
        /// </summary>
        /// <param name="rangeUnits">the new range units</param>
        public void SetTrendRangeUnits(string rangeUnits)
        {
            foreach(TrendGraph t in _trends)
                t.RangeUnits = rangeUnits;
        }

        /// <summary>
        /// Copies the specified log entry into the channel memory.
        /// </summary>
        /// <param name="entry"></param>
        public void UpdateMemory(CqsLogEntry entry)
        {
            _memory.ChannelSettings = entry.ChannelSettings;
            _memory.RunCurve = entry.RunCurve;
            if (entry.DeviceSettings != null)
            {
                _model.Memory.DeviceSettings = entry.DeviceSettings;
            }
        }

        /// <summary>
        /// Enables the trends when channel settings exist or the log is being viewed.
        /// </summary>
        /// <param name="basicMode"></param>
        /// <param name="enabled"></param>
        public void EnabledTrends(bool basicMode, bool enabled)
        {
            if (_memory.ChannelSettings != null
                || _model != null
                && _model.State.LogState == CfmLogState.Viewing)
            {
                foreach (TrendGraph t in _trends)
                {
                    t.Enabled = true;
                }
            }
            else
            {
                foreach (TrendGraph t in _trends)
                    t.Enabled = false;
            }

            foreach (TrendGraph t in _trends)
                ( t.State as TrendGraphState ).TrendDisabled = !t.Enabled;
            
            InvalidateTrends();
        }

        /// <summary>
        /// Translate all descriptive words to the target culture.
        /// </summary>
        /// <param name="resources"></param>
        /// <param name="culture"></param>
        public void Translate(ResourceManager resources, CultureInfo culture)
        {
            _trends[0].Title = resources.GetString("CQS_Peak", culture).ToUpper();
            InvalidateTrends();
        }

        public void SetChannelHolding(bool holding)
        {
        }

        /// <summary>
        /// [Experimental]
        /// Handles the disconnection and connection of a CQS device based on the status poll.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="status"></param>
        internal void OnStatusPoll(object sender, PollStatus status)
        {
            _curveImg.Decorators -= CurveDecorators.DrawPollStatusConnectFail;
            _curveImg.Decorators -= CurveDecorators.DrawPollStatusOffline;
            _curveImg.Decorators -= CurveDecorators.DrawPollStatusPollFail;
            
            switch (status)
            {
                case PollStatus.ConnectFail:
                    _curveImg.Decorators += CurveDecorators.DrawPollStatusConnectFail;
                    break;
                case PollStatus.Offline:
                    _curveImg.Decorators += CurveDecorators.DrawPollStatusOffline;
                    break;
                case PollStatus.PollFail:
                    _curveImg.Decorators += CurveDecorators.DrawPollStatusPollFail;
                    break;
                default:
                    break;
            }

            if (_curveImg.InvokeRequired)
            {
                _curveImg.BeginInvoke(new ThreadStart(_curveImg.Invalidate));
                return;
            }
            _curveImg.Invalidate();
        }
    }
}
