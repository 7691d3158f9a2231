/*
 * Runs a realtime capture screen for one device channel. Buttons and menu items on a parent form
 * are wired to handlers here, which ask the device model to start and stop realtime mode and
 * receive parsed responses from the connection. Packet responses are collected in arrival order,
 * and when the last one arrives they are converted into sample arrays for two zoomable chart
 * controls. Connection callbacks are posted to the form's thread with BeginInvoke, while a
 * low-priority background thread ends a transfer whose packets stop arriving. A parameter wizard
 * then steps the user through placing trigger lines, whose positions become a trigger sensitivity
 * and an analysis delay that can be written to one channel or to all of them; captures can also be
 * saved to and loaded from files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Talrenix.Communications;
using Talrenix.Cqs.Imaging;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Imaging;
using Talrenix.Utilities;
using Timer = System.Timers.Timer;

namespace Talrenix.Cqs.Controller
{
    /// <summary>
    /// Holds the capture state (channel, sample time, trigger mode, received packets, analysis
    /// indices) together with the controls taken from the parent form; the fixed Guid gives the
    /// type a stable COM identity.
    /// </summary>
    [Guid("4DF04897-7CEA-4A09-95CE-C080BF1E5281")]
    public class RealtimeController
    {
        /// <summary>
        /// Created on the first Run status response and disposed and nulled in OnStop. Null means
        /// no countdown is running, which is how OnObjectParsedInvoked avoids starting a second
        /// timer.
        /// </summary>
        private Timer _sampleTimer;
        /// <summary>
        /// Capture length in seconds, as chosen in the wizard; it is also the value the countdown
        /// starts from.
        /// </summary>
        private int _samplingTime = 5; // default capturing time
        /// <summary>
        /// Countdown tick counter; SampleCountReset sets it back to 1.
        /// </summary>
        private int _sampleTimeCount;
        /// <summary>
        /// One-based channel number; every lookup uses Channels[_channel - 1].
        /// </summary>
        private int _channel = 1;

        /// <summary>
        /// Sent to the device with the start request, shown on the preview, and checked by
        /// OnSetCaptureParms to decide whether the pretrigger line is placed automatically.
        /// </summary>
        public bool WaitForTrigger { get; set; }

        /// <summary>
        /// Cached in the constructor so that OnObjectParsed can hand the same delegate to
        /// BeginInvoke on every callback.
        /// </summary>
        private readonly TypedEventHandler<object> _delObjectParsed;
        /// <summary>
        /// The product of an int and a float is a float, and the cast truncates it: 250 samples at
        /// 0.4 gives 100.
        /// </summary>
        internal static ulong SampleToMilliseconds(int samples, float sampleTime)
        {
            return (ulong)(samples * sampleTime);
        }

        /// <summary>
        /// Unless it was raised by the Recapture button, this shows the wizard first, and a cancel
        /// returns without capturing. It then clears the previous packets, disables the capture
        /// buttons and sends the start request on a pool thread.
        /// </summary>
        protected void OnStart(object sender, EventArgs e)
        {
            // Polling stays paused for the whole capture. The wizard-cancel path, the failed-start
            // path and a successful OnStop restart it.
            _model.StopConnPolling();
            _configs.Clear();
            ResetChartData();

            // Chart interaction stays off until InitializeRealtimeControls re-enables it with new
            // data.
            _zoomPulse.DisableMouseEvents();
            _zoomSpecific.DisableMouseEvents();
            _btnQuickZoomBigger.Enabled = false;
            _btnQuickZoomDefault.Enabled = false;
            _btnQuickZoomSmaller.Enabled = false;

            var recapture = false;
            var btnRecapture = sender as Button;

            // OnRecapture passes its button through as sender, so a Tag of "Recapture" skips the
            // wizard and reuses the current channel, sample time and trigger mode. A null sender,
            // as the constructor passes, always shows the wizard.
            if (btnRecapture != null && btnRecapture.Tag is string)
            {
                var method = (string)btnRecapture.Tag;
                if (!string.IsNullOrEmpty(method))
                {
                    recapture = method == "Recapture";
                }
            }
            if (!recapture)
            {
                // wizard initialize channel value
                var realWiz = new RealtimeWizard(this)
                {
                    Channel = _channel,
                    ChannelCount = _model.ChannelCount,
                    SampleTime = _samplingTime,
                    WaitTrigger = WaitForTrigger,
                    TopMost = true,
                    StartPosition = FormStartPosition.CenterScreen
                };

                // Only OK copies the wizard values. Any other result restores polling and leaves
                // the previous settings in place.
                if (realWiz.ShowDialog() == DialogResult.OK)
                {
                    _channel = realWiz.Channel;
                    _samplingTime = realWiz.SampleTime;
                    WaitForTrigger = realWiz.WaitTrigger;
                }
                else
                {
                    _model.StartConnPolling();
                    return;
                }
                realWiz.Close();
                realWiz.Dispose();
            }

            // Both are reset so that the progress arithmetic and the later conversion see only
            // packets from this capture.
            _total = 0;
            _packets.Clear();

            // Disable Sample button
            _btnStart.Enabled = false;
            _btnRecapture.Enabled = false;
            _btnSetCaptureParms.Enabled = false;
            _btnSendMonitor.Enabled = false;

            // SendRealtimeStart runs off the form thread, and each control change is posted back
            // with BeginInvoke. A null response means the start was refused.
            ThreadPool.QueueUserWorkItem(a =>
            {
                // Get capture parms
                _info = _model.SendRealtimeStart(_channel, _samplingTime, WaitForTrigger);
                try
                {
                    if (_info != null)
                    {
                        // On success, the countdown is reset, Start and Recapture are disabled,
                        // and the preview panel is shown in its waiting state.
                        _parent.BeginInvoke((ThreadStart)(() =>
                        {
                            SampleCountReset();

                            _zoomSpecific.ResetLines();
                            SetInit(false);

                            _panelPreview.Visible = true;
                            _panelPreview.BringToFront();
                            _panelPreview.Refresh();

                            _preview.WaitingForTrigger = WaitForTrigger;
                            _preview.Retrieving = false;
                            _preview.MaxValue = 255;
                            _preview.Invalidate();
                            UpdateCaptureParms();
                        }));
                    }
                    else
                    {
                        // On refusal, polling resumes and the buttons disabled above are enabled
                        // again; the Send button stays disabled.
                        _model.StartConnPolling();
                        _parent.BeginInvoke((ThreadStart)(() =>
                        {
                            _btnSetCaptureParms.Enabled = true;
                            _btnRecapture.Enabled = true;
                            _btnStart.Enabled = true;
                        }));
                    }
                }
                catch
                {
                    // If any error pops up, ignore it
                }
                // Cleared so that the first Run status response in OnObjectParsedInvoked takes the
                // preview out of its waiting-for-trigger state.
                _triggered = false;
            });
        }

        /// <summary>
        /// A System.Timers.Timer with no synchronizing object raises this on a pool thread. The
        /// counter cycles: with 5 seconds and the count at 1, the display shows 4, 3, 2, 1 and 0.
        /// When the count reaches 6 it resets to 1, so the next tick shows 4 again.
        /// </summary>
        void _sampleTime_Elapsed(object sender, ElapsedEventArgs e)
        {
            _preview.SecondsRemaining(_samplingTime - _sampleTimeCount++);
            _preview.Invalidate();

            if (_sampleTimeCount > _samplingTime)
            {
                SampleCountReset();
            }
        }

        /// <summary>
        /// Shows zero and restarts the count at 1, which puts the first tick at one second less
        /// than the full time.
        /// </summary>
        private void SampleCountReset()
        {
            _preview.SecondsRemaining(0);
            _sampleTimeCount = 1;
        }

        /// <summary>
        /// All cleanup depends on the device acknowledging the end request. If SendRealtimeEnd
        /// returns false, the timer, the transfer flag and the UI stay as they are. This is called
        /// from the Stop button, after the last packet, from the failsafe thread's posted action,
        /// and from OnClose.
        /// </summary>
        private void OnStop(object sender, EventArgs e)
        {
            var channel = _channel;
            // stop realtime mode
            if (_model.SendRealtimeEnd(channel))
            {
                try
                {
                    _model.StartConnPolling();
                    if (_sampleTimer != null)
                    {
                        _sampleTimer.Stop();
                        _sampleTimer.Dispose();
                        _sampleTimer = null;
                    }
                    _transferring = false;
                    // This releases the FailsafeThread wait at once; because _transferring is
                    // already false, its loop then ends.
                    _failsafeEvt.Set();
                    _parent.BeginInvoke((ThreadStart)(() =>
                    {
                        _preview.WaitingForTrigger = false;
                        _preview.Invalidate();

                        _panelPreview.Visible = false;
                        _progress.Visible = false;
                        _progress.Value = 0;

                        SetInit(true);
                    }));
                }
                catch { }
            }
        }

        /// <summary>
        /// Both overloads parse with the current culture and the default number styles of their
        /// type.
        /// </summary>
        private static bool TryParse(string text, out double value)
        {
            return double.TryParse(text, out value);
        }
        private static bool TryParse(string text, out uint value)
        {
            return uint.TryParse(text, out value);
        }

        /// <summary>
        /// Send analysis parameters settings to all channels
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSendtoAllChannels(object sender, EventArgs e)
        {
            // The sensitivity is rounded away from zero (7.5 gives 8) and written to every channel
            // on a pool thread. The confirmation appears only if every write succeeded; a failure
            // shows nothing.
            ThreadPool.QueueUserWorkItem(a =>
            {
                var triggerlevel = (int)Math.Round(_triggerSens, 0, MidpointRounding.AwayFromZero);
                if (SendUsing(triggerlevel, _analysisDelay, _model.Channels))
                {
                    _parent.BeginInvoke((ThreadStart)(() =>
                        MessageBox.Show(CfmOps.RM.GetString("msg_SettingsWritten"), "CQSView",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk)));
                }
            });
        }

        /// <summary>
        /// The right-hand side of &amp;= is always evaluated, so one failed write makes the result
        /// false but the remaining channels are still written.
        /// </summary>
        private bool SendUsing(double triggerlevel, uint delay, IEnumerable<CqsChannel> channels)
        {
            var success = true;
            foreach (var channel in channels)
            {
                // The cloned settings keep the stored threshold limit, so only the sensitivity and
                // the analysis delay differ from what the channel already holds.
                var limit = channel.Memory.ChannelSettings.ThresholdLimit;

                // Copy the channel's settings
                var settings = channel.Memory.ChannelSettings.Clone();
                // Reassign threshold limit
                settings.ThresholdLimit = limit;
                // Reassign sensitivity level
                settings.Sensitivity = (ushort)Math.Round(triggerlevel, 1);
                // The delay is the millisecond value RefreshValues computed from the Delay line.
                settings.AnalysisDelay = delay;

                // Write to device
                success &= channel.CqsModel.Write(settings);
            }

            return success;
        }

        /// <summary>
        /// The zero-based index is taken before queuing, so the work item writes to the channel
        /// that was selected at click time.
        /// </summary>
        private void OnSendtoMonitor(object sender, EventArgs e)
        {
            var index = _channel - 1;
            ThreadPool.QueueUserWorkItem(a =>
            {
                var model = _model.Channels[index];
                var triggerlevel = (int)Math.Round(_triggerSens, 0, MidpointRounding.AwayFromZero);
                var success = SendUsing(triggerlevel, _analysisDelay, new[] { model });

                try
                {
                    _parent.BeginInvoke((ThreadStart)(() =>
                    {
                        if (success)
                        {
                            MessageBox.Show(CfmOps.RM.GetString("msg_SettingsWritten"), "CQSView",
                                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }));
                }
                catch { }
            });
        }

        /// <summary>
        /// Raised by the connection, possibly on a thread other than the form's. All handling is
        /// posted to OnObjectParsedInvoked on the form thread.
        /// </summary>
        protected void OnObjectParsed(object sender, object obj)
        {
            _parent.BeginInvoke(_delObjectParsed, sender, obj);
        }

        /// <summary>
        /// Set by a successful start or by loading a file; a non-null value lets RefreshValues and
        /// OnSaveRealtimeData run.
        /// </summary>
        RealtimeInfoResponse _info;

        /// <summary>
        /// Every parsed object goes to the model first. A Run status starts the one-second
        /// countdown once and leaves the waiting state. Packets drive the transfer: the first one
        /// starts it, each one updates the progress bar, and the last one ends the capture and
        /// builds the charts. Any exception is swallowed.
        /// </summary>
        private void OnObjectParsedInvoked(object sender, object obj)
        {
            try
            {
                _model.OnNewImageArrival(sender, obj);

                var response = obj as RealtimeInfoResponse;
                if (response != null)
                {
                    // The null check keeps a single countdown timer running across repeated Run
                    // responses.
                    if (response.CommandStatus == Mode.Run && _sampleTimer == null)
                    {
                        _sampleTimer = new Timer(1000);
                        _sampleTimer.Elapsed += _sampleTime_Elapsed;
                        _sampleTimer.Start();
                    }
                    if (!_triggered && response.CommandStatus == Mode.Run)
                    {
                        _triggered = true;
                        _preview.WaitingForTrigger = false;
                        _panelPreview.Refresh();
                    }
                }
                var packet = obj as RealtimePacketResponse;
                if (packet != null)
                {

                    // The first packet of a transfer records the announced packet count, clears
                    // the preview and starts the watchdog thread.
                    if (!_transferring)
                    {
                        _transferring = true;
                        _total = packet.NumPackets;

                        _preview.ClearPoints();
                        _preview.Retrieving = true;
                        _panelPreview.Refresh();

                        // As a background thread it does not keep the process alive, and it ends
                        // on its own once _transferring is false.
                        var wdt = new Thread(FailsafeThread)
                        {
                            Name = "RealtimeController.FailsafeThread",
                            IsBackground = true,
                            Priority = ThreadPriority.Lowest
                        };
                        wdt.Start();
                    }

                    // Example: with 40 packets in total, packet 10 leaves 30 remaining, which
                    // gives 100 - 3000/40 = 25 percent. Packet 40 gives 100 percent and ends the
                    // capture. The range check keeps out-of-range values from reaching the
                    // progress bar.
                    var remaining = _total - packet.PacketNumber;
                    _progress.Visible = true;
                    var val = 100 - (int)(remaining * 100 / _total);
                    if (val <= _progress.Maximum && val > -1)
                    {
                        _progress.Value = val;
                    }
                    // Order matters: the conversion takes the pretrigger index from the first
                    // packet and the sample time from the last.
                    _packets.Add(packet);
                    if (remaining <= 0)
                    {
                        // After stopping, the collected packets become the charts, stamped with
                        // the current time.
                        OnStop(null, null);
                        InitializeRealtimeControls(DateTime.Now);
                    }
                    // Setting the event on every packet restarts the watchdog's wait.
                    _failsafeEvt.Set();
                }
            }
            catch { }
        }

        /// <summary>
        /// Waits on the auto-reset event while a transfer runs. Each Set, from a packet or from
        /// OnStop, releases one wait and restarts the timeout. A timeout clears the transfer flag,
        /// posts a stop, and asks whether to build charts from the packets received so far.
        /// </summary>
        private void FailsafeThread()
        {
            try
            {
                while (_transferring)
                {
                    var timeout = 5000; // first timeout: 5 seconds
                    if (_packets.Count > 0)
                    {
                        // give additional 5 seconds for transferring, otherwise terminate the transfer
                        timeout = _packets[0].SampleTime + 5000;
                    }
                    // if we failed to connect to CQS, we would expect that the thread will reset every 5 seconds
                    if (!_failsafeEvt.WaitOne(timeout, false))
                    {
                        // This is cleared before posting, so the loop exits even though the posted
                        // work runs later on the form thread.
                        _transferring = false;
                        _parent.BeginInvoke((ThreadStart)(() =>
                        {
                            OnStop(null, null);
                            if (MessageBox.Show(CfmOps.RM.GetString("CQS_msgRecover"), "CQSView", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                            {
                                InitializeRealtimeControls(DateTime.Now);
                            }
                        }));
                    }
                }
            }
            catch { }
        }

        #region Controller Events

        public event TypedEventHandler<Pair<IList<ushort>, RealtimeInfoResponse>> AutoCalculateRequested;



        #endregion

        #region Controller Fields

        /// <summary>
        /// _transferring runs from the first packet until a stop or a watchdog timeout and is read
        /// by both the form thread and the watchdog thread. _triggered records that a Run status
        /// has already cleared the waiting state.
        /// </summary>
        private bool _transferring, _triggered;
        /// <summary>
        /// It starts signalled, so the watchdog's first wait returns at once and the real timeout
        /// begins on the next loop.
        /// </summary>
        private readonly AutoResetEvent _failsafeEvt = new AutoResetEvent(true);
        /// <summary>
        /// While this is false, OnPositionChanged ignores every position change.
        /// </summary>
        private bool _zooming = true;
        /// <summary>
        /// While this is true, OnToolChanged returns at once; OnZoomModeChanged sets it only around
        /// its ToolIndex assignments.
        /// </summary>
        private bool _ignoreTool;
        /// <summary>
        /// The number of converted samples; it is the upper limit for every zoom window.
        /// </summary>
        private int _datalength;
        /// <summary>
        /// The packet count announced by the first packet of a transfer.
        /// </summary>
        private uint _total;
        /// <summary>
        /// The smallest zoom window, in samples, unless the data itself is shorter.
        /// </summary>
        private const int MinZoomCount = 20;

        // Packet is a special structure that stores part of a sample in a realtime-sampling operation
        private List<RealtimePacketResponse> _packets = new List<RealtimePacketResponse>();
        /// <summary>
        /// Analysis index sets that are saved with a capture. They are cleared on start and
        /// whenever the parameter wizard opens.
        /// </summary>
        private List<RealtimeIndices> _configs = new List<RealtimeIndices>();

        #endregion

        /// <summary>
        /// Field filling must come first, because every control field used below is null until
        /// ReflectionCache has copied it from the form. With a connected model, the capture wizard
        /// opens straight from the constructor.
        /// </summary>
        public RealtimeController(Form parent, CqsDeviceModel model, int channel)
        {
            //
            //  Get the Windows Forms controls from the parent WF Form.
            //  Those are bound to this class's fields by name.
            //
            ReflectionCache.SetFields(this, parent);

            _delObjectParsed = OnObjectParsedInvoked;

            //
            //  Attach the Form's controls to this class' controller methods.
            //
            _btnClose.Click += OnClose;
            _btnQuickZoomBigger.Click += OnQuickZoomBigger;
            _btnQuickZoomSmaller.Click += OnQuickZoomSmaller;
            _btnQuickZoomDefault.Click += OnQuickZoomDefault;
            _btnStart.Click += OnStart;
            _btnRecapture.Click += OnRecapture;
            _btnSetCaptureParms.Click += OnSetCaptureParms;
            _btnStop.Click += OnStop;
            _btnSendMonitor.Click += OnSendtoMonitor;
            _mSystemClose.Click += OnClose;
            _mSystemLoad.Click += OnLoadRealtimeData;
            _mSystemMonitorSelected.Click += OnSendtoMonitor;
            _mSystemMonitorAll.Click += OnSendtoAllChannels;
            _mSystemSave.Click += OnSaveRealtimeData;
            _cmdClearAnalysis.Click += OnClearAnalysis;

            _model = model;

            // Without a connection no parsed objects are received, so no capture data can arrive.
            if (_model.Connection != null)
            {
                _model.Connection.ObjectParsed += OnObjectParsed;
            }

            _parent = parent;
            _parent.Resize += OnResized;
            // Form teardown closes the watchdog event, the wizard and the timer. If the model is
            // still connected, it also resumes polling, unsubscribes, and ends realtime mode on
            // each channel.
            _parent.Disposed += (a, b) =>
            {
                _failsafeEvt.Close();
                if (_paramWiz != null) _paramWiz.Close();
                if (_sampleTimer != null) _sampleTimer.Dispose();
                if (_model.Connected)
                {
                    _model.StartConnPolling();
                    _model.Connection.ObjectParsed -= OnObjectParsed;
                    foreach (var c in _model.Channels)
                    {
                        _model.SendRealtimeEnd(c.Number);
                    }
                }
            };

            // The chart's starting height is recorded once and passed to every later Initialize
            // call.
            _initHeight = _zoomSpecific.Height;

            Translate(CfmOps.RM, ResourceManager.CultureInfo);
            UpdateCaptureParms();

            // Start and Recapture are usable only when the device is connected.
            SetInit(_model.Connected);

            if (_model.Connected)
            {
                OnStart(null, null);
            }

        }

        /// <summary>
        /// Removes the analysis lines from both charts, then lets RefreshValues rebuild the labels
        /// and the send buttons from whichever lines remain selected.
        /// </summary>
        private void OnClearAnalysis(object sender, EventArgs e)
        {
            _zoomSpecific.ResetLines();
            _zoomPulse.ResetLines();
            RefreshValues(null, null);
        }

        /// <summary>
        /// The channel, time and trigger labels always reflect the local settings. Sensitivity and
        /// delay come from the device's stored channel settings when connected and loaded;
        /// otherwise they show "---".
        /// </summary>
        private void UpdateCaptureParms()
        {
            _lblSelChan.Visible = true;
            _lblSelChan.Text = string.Format(@"Channel: {0}", _channel);
            _lblSelSampTime.Visible = true;
            _lblSelSampTime.Text = string.Format(@"Sample Time: {0} seconds", _samplingTime.ToString());
            _lblSelTrigger.Visible = true;
            _lblSelTrigger.Text = WaitForTrigger ? "Wait for Trigger" : "Start Immediately";

            if (_model.Connected && _model.Channels[_channel - 1].Memory.ChannelSettings != null)
            {
                var tl = _model.Channels[_channel - 1].Memory.ChannelSettings.Sensitivity;
                _lblTriggerSens.Text = string.Format("{1}: {0}", tl, CfmOps.RM.GetString("CQS_SensTrigger"));
                var delay = _model.Channels[_channel - 1].Memory.ChannelSettings.AnalysisDelay;
                _lblDelay.Text = string.Format("{1}: {0} ms", delay, CfmOps.RM.GetString("CQS_AnalysisDelay"));
            }
            else
            {
                _lblTriggerSens.Text = CfmOps.RM.GetString("CQS_SensTrigger") + " ---";
                _lblDelay.Text = CfmOps.RM.GetString("CQS_AnalysisDelay") + " (ms) ---";
            }
        }


        /// <summary>
        /// Non-null only while the parameter wizard is open; its Disposed handler resets this to
        /// null, and the handlers below check for that.
        /// </summary>
        private RealParmsWizard _paramWiz;

        /// <summary>
        /// Only a Button sender is handled. The wizard is created once per opening; its Disposed
        /// handler re-enables the buttons and drops the lines if the wizard was cancelled. The
        /// wizard sits at the parent's top right, 10 pixels in, with x clamped at 0: a parent right
        /// edge of 800 and a width of 300 give x = 490. Indices, lines and configs are then
        /// cleared, and OnZoomModeChanged applies the first wizard step.
        /// </summary>
        private void OnSetCaptureParms(object sender, EventArgs e)
        {
            var btnSetAnalysis = sender as Button;
            if (btnSetAnalysis != null)
            {
                btnSetAnalysis.Enabled = false;
                if (_paramWiz == null)
                {
                    _paramWiz = new RealParmsWizard();
                    _paramWiz.Disposed += (a, b) =>
                    {
                        btnSetAnalysis.Enabled = true;
                        _btnStart.Enabled = true;
                        _btnRecapture.Enabled = true;
                        _zoomPulse.MouseDragMode = DragMode.None;
                        if (_paramWiz.DialogResult == DialogResult.Cancel)
                        {
                            _zoomSpecific.ResetLines();
                            _zoomPulse.ResetLines();
                        }
                        _zoomSpecific.Cursor = Cursors.Default;
                        _zoomSpecific.TriggerLines = TriggerLine.None;
                        _zoomSpecific.MouseUp -= OnAreaCycleMouseUp;
                        _zoomSpecific.Invalidate();
                        _paramWiz = null;
                    };
                }
                _btnRecapture.Enabled = false;
                _btnStart.Enabled = false;

                var pos = new Point();
                var pos_x = _parent.Right - _paramWiz.Width - 10;
                pos.X = pos_x < 0 ? 0 : pos_x;
                pos.Y = _parent.Top;

                _paramWiz.Location = pos;
                _paramWiz.TopMost = true;
                _paramWiz.Show();

                _zoomSpecific.ResetCurrentIndices();
                _zoomSpecific.ResetLines();
                _zoomPulse.ResetLines();
                _configs.Clear();

                OnZoomModeChanged(null, null);

                if (WaitForTrigger)
                {
                    // Converts the trigger sample index to a pixel column, rounded to nearest:
                    // index 500 at ratio 2.5 gives 200.5 + 0.5, truncated to 201.
                    var x = (int)(_zoomSpecific.TriggerLocIndex / _zoomSpecific.Ratio + 0.5f);
                    var args = new MouseEventArgs(MouseButtons.Left,
                        1,
                        x,
                        0,
                        0);

                    _zoomSpecific.OnMouseDown(null, args);
                    Thread.Sleep(100);
                    _zoomSpecific.OnMouseUp(null, args);
                    // After the synthetic click places the pretrigger line, the wizard moves past
                    // that step and the tool is reapplied.
                    ++_paramWiz.WizardIndex;
                    OnZoomModeChanged(null, null);
                }

            }
        }

        /// <summary>
        /// Passes the button on, so OnStart sees its Tag and skips the wizard.
        /// </summary>
        private void OnRecapture(object sender, EventArgs e)
        {
            OnStart(sender, null);
        }

        private void SetInit(bool enabled)
        {
            _btnStart.Enabled = enabled;
            _btnRecapture.Enabled = enabled;
        }

        /// <summary>
        /// _triggerSens holds the sensitivity from the SensLev line before rounding, and
        /// _analysisDelay holds the delay in milliseconds; both are sent by the Send handlers.
        /// </summary>
        private float _triggerSens;
        private uint _analysisDelay;

        /// <summary>
        /// Runs on each chart mouse move. The delay shows only when both the PreTrig and Delay
        /// lines are present: 10 samples at 1.25 ms each give 12.5 + 0.5, truncated to 13 ms. The
        /// sensitivity maps the line's pixel level onto 20 down to 0: level 0 gives 20, level 51 on
        /// a 255-pixel chart gives 20 - 4 = 16, and a level equal to Height gives 0. Sending is
        /// enabled only when the SensLev line exists and the device is connected.
        /// </summary>
        protected void RefreshValues(object sender, MouseEventArgs e)
        {
            if (_info != null)
            {
                int triggerLevel, delay;
                _zoomSpecific.ExtractValues(out triggerLevel, out delay, false);
                var tl = _zoomSpecific.SelectedTriggerLines;

                if (CommOps.Contains(TriggerLine.PreTrig, tl) && CommOps.Contains(TriggerLine.Delay, tl))
                {
                    var ts = _zoomSpecific.TimePerSample;
                    _analysisDelay = (uint)(delay * ts + 0.5f);
                    _lblDelay.Text = string.Format("{1}: {0} ms", _analysisDelay, CfmOps.RM.GetString("CQS_AnalysisDelay"));
                }
                else
                {
                    _lblDelay.Text = CfmOps.RM.GetString("CQS_AnalysisDelay") + " (ms) ---";
                }

                if (CommOps.Contains(TriggerLine.SensLev, tl))
                {
                    _triggerSens = (float)triggerLevel * 255f / _zoomSpecific.Height;
                    _triggerSens *= 0.078431375f;
                    _triggerSens = 20 - _triggerSens;
                    var val = (int)Math.Round(_triggerSens, 0, MidpointRounding.AwayFromZero);
                    _lblTriggerSens.Text = string.Format("{1}: {0}", val, CfmOps.RM.GetString("CQS_SensTrigger"));
                    _cmdClearAnalysis.Enabled = _model.Connected;
                    _btnSendMonitor.Enabled = _model.Connected;
                    _mSystemMonitor.Enabled = _model.Connected;
                }
                else
                {
                    _lblTriggerSens.Text = CfmOps.RM.GetString("CQS_SensTrigger") + " ---";
                    _cmdClearAnalysis.Enabled = false;
                    _btnSendMonitor.Enabled = false;
                    _mSystemMonitor.Enabled = false;
                }
            }
        }

        /// <summary>
        /// The count is clamped to MinZoomCount first and then to _datalength, so data shorter than
        /// 20 samples still limits the window. With 1000 samples a count of 5 becomes 20; with 12
        /// samples it becomes 12. The start index is passed on unchanged.
        /// </summary>
        protected void OnPositionChanged(object sender, HightlightEventArgs e)
        {
            if (!_zooming) return;
            int count = e.Count;
            if (count < MinZoomCount)
                count = MinZoomCount;
            if (count > _datalength)
                count = _datalength;
            var zp = sender as ZoomPulsePreviewArea;
            if (zp != null)
            {
                zp.Index = e.StartIndex;
                zp.Count = count;
                PositionLoadConfig(sender);
                zp.Invalidate();
            }

            var sp = sender as ZoomSpecificPreviewArea;
            if (sp != null)
            {
                sp.Index = e.StartIndex;
                sp.Count = count;
                PositionLoadConfig(sender);
                sp.Invalidate();
            }
        }

        /// <summary>
        /// The labels are always updated, but with no packets the charts keep their old data.
        /// Handlers are removed before they are added, so repeated calls never leave a duplicate
        /// subscription.
        /// </summary>
        protected void InitializeRealtimeControls(DateTime time, string description = null)
        {

            _lblTimestamp.Text = CfmOps.RM.GetString("CQS_RealDate");
            // OnSaveRealtimeData parses this label back into a DateTime, so saved times keep only
            // minute precision.
            _lblDateTime.Text = string.Format(@"{0:yyyy-MM-dd h:mm tt}", time);
            _txtDescription.Text = description;

            if (_packets.Count == 0) return;

            int delay;

            CfmOps.Convert(_packets, out _adcValues, out delay, out _inputLev);
            _zoomSpecific.TriggerLocIndex = _packets[0].PretriggerIndex;
            _zoomSpecific.Initialize(_adcValues, _initHeight, (uint)delay, _packets[_packets.Count - 1].SampleTime);
            _zoomPulse.Initialize(_inputLev);
            _zoomSpecific.Invalidate();
            _zoomPulse.Invalidate();

            _zoomSpecific.PositionChanged -= OnPositionChanged;
            _zoomSpecific.PositionChanged += OnPositionChanged;

            _zoomPulse.SetSpecificPreviewCtrl(_zoomSpecific);
            _zoomPulse.PositionChanged -= OnPositionChanged;
            _zoomPulse.PositionChanged += OnPositionChanged;

            _zoomSpecific.EnableMouseEvents();
            _zoomPulse.EnableMouseEvents();
            _zoomSpecific.MouseMove -= RefreshValues;
            _zoomSpecific.MouseMove += RefreshValues;

            _btnQuickZoomBigger.Enabled = true;
            _btnQuickZoomDefault.Enabled = true;
            _btnQuickZoomSmaller.Enabled = true;
            _btnSetCaptureParms.Enabled = _model.Connected;

            // This must be set before the OnPositionChanged calls below, because they clamp
            // against it.
            _datalength = _adcValues.Length;
            OnZoomModeChanged(null, null);
            OnPositionChanged(_zoomSpecific, new HightlightEventArgs(0, _datalength));
            OnPositionChanged(_zoomPulse, new HightlightEventArgs(0, _datalength));
            _parent.Focus();
        }

        /// <summary>
        /// Runs only once capture info exists. If no config was recorded, the current chart
        /// selection is added first; OnConfigAdd skips a selection that starts at 0.
        /// </summary>
        protected void OnSaveRealtimeData(object sender, EventArgs e)
        {
            if (_info != null)
            {
                if (_configs.Count == 0)
                    OnConfigAdd(null, null);
                using (var sfd = new SaveFileDialog())
                {
                    sfd.Filter = "Real-time File|*.realtime";
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        var time = DateTime.Parse(_lblDateTime.Text);
                        CqsFiles.SaveRealtime(sfd.FileName, _txtDescription.Text, time, _info, _packets, _configs);
                    }
                }
            }
        }

        protected void OnLoadRealtimeData(object sender, EventArgs e)
        {
            string realFilePath = null;
            using (var ofd = new OpenFileDialog())
            {
                ofd.Filter = "Real-time File|*.realtime";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    realFilePath = ofd.FileName;
                }
            }
            if (String.IsNullOrEmpty(realFilePath))
                return;

            LoadRealtimeData(realFilePath);

            Thread.Sleep(100);
        }

        /// <summary>
        /// Replaces _info, _packets and _configs with the file's contents, rebuilds the charts, and
        /// then refreshes the labels, which now run because _info is set. Chart mouse input is off
        /// during the rebuild.
        /// </summary>
        protected void LoadRealtimeData(string path)
        {
            if (string.IsNullOrEmpty(path)) return;

            _zoomPulse.DisableMouseEvents();
            _zoomSpecific.DisableMouseEvents();

            DateTime time;
            string description;
            CqsFiles.LoadRealtime(path, out time, out description, out _info, out _packets, out _configs);
            InitializeRealtimeControls(time, description);
            RefreshValues(null, null);

            _zoomPulse.EnableMouseEvents();
            _zoomSpecific.EnableMouseEvents();
        }

        /// <summary>
        /// Reapplies each chart's current window so that it is clamped and redrawn at the new size.
        /// </summary>
        void OnResized(object sender, EventArgs e)
        {
            OnPositionChanged(_zoomSpecific, new HightlightEventArgs(_zoomSpecific.Index, _zoomSpecific.Count));
            OnPositionChanged(_zoomPulse, new HightlightEventArgs(_zoomPulse.Index, _zoomPulse.Count));
        }

        public void Reload()
        {
            _zoomSpecific.Load(_zoomSpecific.CurrentIndices);
        }

        /// <summary>
        /// Callers in this class run it only while _paramWiz is set. The first block sets the
        /// cursor for the wizard step. At the SendCQS step it asks for confirmation, clicks Send,
        /// and then advances the wizard, which can close it.
        /// </summary>
        void OnToolChanged(object sender, EventArgs e)
        {
            if (_ignoreTool) return;
            if (_paramWiz.WizardIndex == ParamterWiz.PreTrig)
                _zoomSpecific.Cursor = Cursors.VSplit;
            else if (_paramWiz.WizardIndex == ParamterWiz.DelayStart)
                _zoomSpecific.Cursor = Cursors.VSplit;
            else if (_paramWiz.WizardIndex == ParamterWiz.SensLev)
                _zoomSpecific.Cursor = Cursors.HSplit;
            else if (_paramWiz.WizardIndex == ParamterWiz.SendCQS)
            {
                if (MessageBox.Show(CfmOps.RM.GetString("msg_SendtoCQS") + Environment.NewLine + Environment.NewLine + _lblTriggerSens.Text + Environment.NewLine + _lblDelay.Text, "CQSView",
                                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                {
                    _btnSendMonitor.PerformClick();
                }
                OnAreaCycleMouseUp(null, null);
            }

            // The null check matters here, because OnAreaCycleMouseUp above may have closed the
            // wizard, and its Disposed handler then nulls the field.
            if (_paramWiz != null)
            {
                // Tool indices 0, 1 and 2 pair with the PreTrig, Delay and SensLev lines; the
                // pulse chart drags a vertical line for the first two and a horizontal line for
                // sensitivity.
                if (_paramWiz.WizardIndex == ParamterWiz.PreTrig)
                {
                    _zoomSpecific.ToolIndex = 0;
                    _zoomSpecific.TriggerLines = TriggerLine.PreTrig;
                    _zoomPulse.ToolIndex = 0;
                    _zoomPulse.MouseDragMode = DragMode.VerticalLine;
                }
                else if (_paramWiz.WizardIndex == ParamterWiz.DelayStart)
                {
                    _zoomSpecific.ToolIndex = 1;
                    _zoomSpecific.TriggerLines = TriggerLine.Delay;
                    _zoomPulse.ToolIndex = 1;
                    _zoomPulse.MouseDragMode = DragMode.VerticalLine;
                }
                else if (_paramWiz.WizardIndex == ParamterWiz.SensLev)
                {
                    _zoomSpecific.ToolIndex = 2;
                    _zoomSpecific.TriggerLines = TriggerLine.SensLev;
                    _zoomPulse.ToolIndex = 2;
                    _zoomPulse.MouseDragMode = DragMode.HorizontalLine;
                }
            }
            _zoomSpecific.Invalidate();
            _zoomPulse.Invalidate();
        }

        /// <summary>
        /// Uses the supplied culture for every control caption and for the form title.
        /// </summary>
        public void Translate(ResourceManager resources, CultureInfo culture)
        {
            _btnClose.Text = resources.GetString("CQS_Close", culture);
            _btnRecapture.Text = resources.GetString("CQS_Recapture", culture);
            _btnStart.Text = resources.GetString("CQS_WizStart", culture);
            _btnSendMonitor.Text = resources.GetString("CQS_SendToCqs", culture);
            _btnSetCaptureParms.Text = resources.GetString("CQS_SetAnalysis", culture);
            _groupAnalysis.Text = resources.GetString("CQS_AnalysisSettings", culture);
            _groupRealtimeInfo.Text = resources.GetString("CQS_RealtimeInfo", culture);
            _groupCapture.Text = resources.GetString("CQS_CaptureSettings", culture);
            _groupZoom.Text = resources.GetString("CQS_SampleData", culture);
            _lblDescription.Text = resources.GetString("CQS_Description", culture);
            _lblTimestamp.Text = resources.GetString("CQS_RealDate", culture);
            _mSystem.Text = resources.GetString("CQS_File", culture);
            _mSystemClose.Text = resources.GetString("CQS_Close", culture);
            _mSystemLoad.Text = resources.GetString("CQS_LoadRealData", culture);
            _mSystemSave.Text = resources.GetString("CQS_SaveRealData", culture);
            _mSystemMonitor.Text = resources.GetString("CQS_SendToCqs", culture);
            _mSystemMonitorAll.Text = resources.GetString("CQS_AllChannels", culture);
            _mSystemMonitorSelected.Text = resources.GetString("CQS_SelectedChannel", culture);
            _parent.Text = resources.GetString("CQS_RealtimeAnalyser", culture);
        }

        /// <summary>
        /// With recorded configs, both charts load all of them; otherwise both load the specific
        /// chart's current indices.
        /// </summary>
        private void PositionLoadConfig(object o)
        {
            if (o is int)
            {
                _zoomSpecific.Load(_configs[0]);
                _zoomPulse.Load(_configs[0]);
            }
            else
            {
                if (_configs.Count > 0)
                {
                    _zoomSpecific.Load(_configs);
                    _zoomPulse.Load(_configs);
                }
                else
                {
                    _zoomSpecific.Load(_zoomSpecific.CurrentIndices);
                    _zoomPulse.Load(_zoomSpecific.CurrentIndices);
                }
            }
        }

        private void OnClear(object sender, EventArgs e)
        {
            _zoomSpecific.ResetLines();
        }

        /// <summary>
        /// Clears both charts before a new capture begins.
        /// </summary>
        private void ResetChartData()
        {
            _zoomSpecific.ResetChartData();
            _zoomPulse.ResetChartData();
        }

        /// <summary>
        /// The mouse-up handler is always detached first, so it is attached at most once. With the
        /// wizard open, both charts' tool index is set to the wizard step while _ignoreTool is
        /// true, and the tool is then applied.
        /// </summary>
        void OnZoomModeChanged(object sender, EventArgs e)
        {
            _zoomSpecific.MouseUp -= OnAreaCycleMouseUp;

            _zoomSpecific.TriggerLines = TriggerLine.None;
            _zoomSpecific.Cursor = Cursors.Default;

            if (_paramWiz != null)
            {
                _ignoreTool = true;
                _zoomSpecific.ToolIndex = (int)_paramWiz.WizardIndex; // should be the same
                _zoomPulse.ToolIndex = (int)_paramWiz.WizardIndex; // should be the same
                _ignoreTool = false;
                _zoomSpecific.MouseUp += OnAreaCycleMouseUp;
                OnToolChanged(null, null);
            }
        }

        /// <summary>
        /// Each mouse release on the chart advances the wizard one step. At or beyond ZoomOut it
        /// closes with OK, which keeps the placed lines.
        /// </summary>
        void OnAreaCycleMouseUp(object sender, MouseEventArgs e)
        {
            if (_paramWiz != null)
            {
                ++_paramWiz.WizardIndex;
                if (_paramWiz.WizardIndex >= ParamterWiz.ZoomOut)
                {
                    _paramWiz.DialogResult = DialogResult.OK;
                    _paramWiz.Close();
                }
                else
                {
                    if (_paramWiz.WizardIndex == ParamterWiz.PreTrig)
                    {
                        OnToolChanged(null, null);
                    }
                    else if (_paramWiz.WizardIndex == ParamterWiz.DelayStart)
                    {
                        OnToolChanged(null, null);
                    }
                    else if (_paramWiz.WizardIndex == ParamterWiz.SensLev)
                    {
                        OnToolChanged(null, null);
                    }
                    else if (_paramWiz.WizardIndex == ParamterWiz.SendCQS)
                    {
                        OnToolChanged(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Halves the window and moves its start by half the new count, so the new window stays
        /// centred on the old one: index 100 with count 400 becomes index 200 with count 200, both
        /// centred on 300.
        /// </summary>
        void OnQuickZoomBigger(object sender, EventArgs e)
        {
            var count = _zoomSpecific.Count / 2;
            if (count < MinZoomCount)
                count = MinZoomCount;
            if (count > _datalength)
                count = _datalength;
            var index = _zoomSpecific.Index + count / 2;
            OnPositionChanged(_zoomSpecific, new HightlightEventArgs(index, count));
            OnPositionChanged(_zoomPulse, new HightlightEventArgs(index, count));
        }

        /// <summary>
        /// Doubles the window around its centre. If the start falls below zero, the overshoot is
        /// taken off the count: index 50 with count 200 gives -50 and 400, which becomes 0 and 350.
        /// </summary>
        void OnQuickZoomSmaller(object sender, EventArgs e)
        {
            var index = _zoomSpecific.Index - _zoomSpecific.Count / 2;
            var count = _zoomSpecific.Count * 2;
            if (index < 0)
            {
                count += index;
                index = 0;
                if (count > _datalength)
                    count = _datalength;
            }
            OnPositionChanged(_zoomSpecific, new HightlightEventArgs(index, count));
            OnPositionChanged(_zoomPulse, new HightlightEventArgs(index, count));
        }

        void OnQuickZoomDefault(object sender, EventArgs e)
        {
            OnPositionChanged(_zoomSpecific, new HightlightEventArgs(0, _datalength));
            OnPositionChanged(_zoomPulse, new HightlightEventArgs(0, _datalength));
        }

        /// <summary>
        /// Shows a window twice the config's length, centred on it: Start 100 and End 140 give
        /// index 80 and count 80. Nothing here keeps the index from going below zero.
        /// </summary>
        private void Center(RealtimeIndices config)
        {
            var index = config.Start;
            var count = config.End - config.Start;

            index -= count / 2;
            count *= 2;

            OnPositionChanged(_zoomSpecific, new HightlightEventArgs(index, count));
            OnPositionChanged(_zoomPulse, new HightlightEventArgs(index, count));
        }

        /// <summary>
        /// A selection that starts at 0 counts as empty, and a selection already in the list is not
        /// added twice.
        /// </summary>
        void OnConfigAdd(object sender, EventArgs e)
        {
            var config = _zoomSpecific.CurrentIndices;
            if (config.Start != 0 && !_configs.Contains(config))
                _configs.Add(config);
        }

        /// <summary>
        /// Disposing the top-level form also disposes the parent, which runs the Disposed cleanup
        /// set up in the constructor.
        /// </summary>
        void OnClose(object sender, EventArgs e)
        {
            OnStop(null, null);
            _parent.TopLevelControl.Dispose();
        }

        #region UI Controls

        /// <summary>
        /// The form that supplies every control field and receives all posted UI work.
        /// </summary>
        private readonly Form _parent;

        /// <summary>
        /// The device model, shared with the channel list, the connection and the polling control.
        /// </summary>
        private readonly CqsDeviceModel _model;
        private GroupBox _groupAnalysis;
        private GroupBox _groupRealtimeInfo;
        private GroupBox _groupCapture;
        private GroupBox _groupZoom;
        private ToolStripMenuItem _mSystem;
        private ToolStripMenuItem _mSystemLoad;
        private ToolStripMenuItem _mSystemSave;
        private ToolStripMenuItem _mSystemMonitor;
        private ToolStripMenuItem _mSystemMonitorSelected;
        private ToolStripMenuItem _mSystemMonitorAll;
        private ToolStripMenuItem _mSystemClose;
        private Button _cmdClearAnalysis;
        private Button _btnSendMonitor;
        private Button _btnSetCaptureParms;
        private Button _btnRecapture;
        private Button _btnClose;
        private Button _btnStart;
        private Button _btnStop;
        private Button _btnQuickZoomSmaller;
        private Button _btnQuickZoomBigger;
        private Button _btnQuickZoomDefault;
        private ProgressBar _progress;
        private Label _lblDescription;
        private Label _lblSelChan;
        private Label _lblSelSampTime;
        private Label _lblSelTrigger;
        private Label _lblDelay;
        private Label _lblTriggerSens;
        private Label _lblTimestamp;
        private Label _lblDateTime;
        private TextBox _txtDescription;

        private RealtimePreview _preview;
        private ZoomSpecificPreviewArea _zoomSpecific;
        private ZoomPulsePreviewArea _zoomPulse;
        private Panel _panelPreview;
        /// <summary>
        /// The specific chart's starting height, recorded in the constructor.
        /// </summary>
        private int _initHeight;

        #endregion

        /// <summary>
        /// Produced from the packets by CfmOps.Convert. _adcValues feeds the specific chart and
        /// sets _datalength; _inputLev feeds the pulse chart.
        /// </summary>
        private ushort[] _adcValues;
        private ushort[] _inputLev;
    }
}
