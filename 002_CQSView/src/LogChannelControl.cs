/*
 * Shows one channel's log as a window of up to MAXRECS entries. A scrollbar picks the entry on
 * display, and the First/Prev/Next/Last buttons and a goto dialog load other windows from the log
 * database. Each navigation request builds a query string and sets direction flags, a
 * BackgroundWorker runs CqsLogger.Read with that query, and the completion handler passes the rows
 * to LoadLog and then to SetNavigationCtrls, which read those flags to place the scrollbar and
 * enable the buttons. Each scroll change fills the comment box, the counter graphics, the
 * timestamp, firmware and part-number title, and passes the position to the channel. Hovering the
 * trend graphs draws a marker line, clicking a graph moves the scrollbar, and edited comments are
 * sent back through the channel's device model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

using Talrenix.Cqs.Library;
using Talrenix.Cqs.Controls;
using Talrenix.Cqs.Interop2;
using Talrenix.Cqs.Protocol;

using Talrenix.Communications.Logging;
using Talrenix.Imaging;
using Talrenix.Utilities;

namespace CQSView
{
    public partial class LogChannelControl : UserControl, ITranslatable
    {
        /// <summary>
        /// Row limit handed to CqsLogger.Read by the worker; it starts at -1 and is set to MAXRECS
        /// before each query that OnNext or OnGotoEntry starts.
        /// </summary>
        int _numRecs = -1;
        private CqsChannel _channel = null;
        /// <summary>
        /// The loaded window, indexed by scrollbar position minus one, so Value 1 shows
        /// _logentries[0].
        /// </summary>
        private List<CqsLogEntry> _logentries = null;

        /// <summary>
        /// Reading slot under the mouse as computed by OnTrendMouseMove; -1 means no marker line is
        /// drawn, and it returns to -1 on mouse leave and after a click.
        /// </summary>
        private int _highlightlogentry = -1;
        /// <summary>
        /// Every entry whose comment was saved is appended here, and OnSetComment sends the whole
        /// list to the device model on each save.
        /// </summary>
        private List<CqsLogEntry> _commentslist = new List<CqsLogEntry>();
        
        /// <summary>
        /// m_oWorker is used on background thread
        /// </summary>
        private System.ComponentModel.BackgroundWorker m_oWorker;
        /// <summary>
        /// ProgressCancelButton is used by User in UI thread
        /// </summary>
        private Button ProgressCancelButton;
        
        /// <summary>
        /// Storage
        /// </summary>
        private ProgressForm _dlgProgressStatus = null;
        private string _logPath = string.Empty;
        /// <summary>
        /// Date offered to the goto dialog; it starts as the current time and then keeps the last
        /// date chosen there.
        /// </summary>
        private DateTime _curRecDate;
        private bool _isReloaded = false;
        /// <summary>
        /// Replaced by the header the worker's read returns through its out parameter.
        /// </summary>
        private LogHeader _logHeader;
        /// <summary>
        /// Direction flags for database queries
        /// </summary>
        private bool _searchByDate = true;
        /// <summary>
        /// True when the last query asked for rows in descending order (Prev, Last), so LoadLog
        /// reverses them before storing.
        /// </summary>
        private bool _orderByDESC = false;    // default sql query orderby to ASC
        /// <summary>
        /// Set by First or Last; SetNavigationCtrls then moves the scrollbar to that end and
        /// disables the buttons pointing toward it.
        /// </summary>
        private bool _jumpBOF = false;
        private bool _jumpEOF = false;
        /// <summary>
        /// Direction of the last paging request; combined with a short or empty result it decides
        /// _isEOF and _isBOF.
        /// </summary>
        private bool _isFwd = false;
        private bool _isBak = false;
        /// <summary>
        /// End markers recomputed by SetNavigationCtrls after every completed read.
        /// </summary>
        private bool _isEOF = false;
        private bool _isBOF = false;
        /// <summary>
        /// make log entry window
        /// </summary>
        private const int MAXRECS = 1000;
        /// <summary>
        /// Channel state
        /// </summary>
        private bool _mouseovertrend = false;
        /// <summary>
        /// Last record ID and hour string chosen in the goto dialog, passed back into the next
        /// dialog.
        /// </summary>
        private int _lastRecIdSelected = -1;
        private string _lastTimeSelected = string.Empty;
        private bool _isMouseScrollMove = false;

        /// <summary>
        /// Total count reported by the worker's last read; LoadLog fills it from the window size
        /// only when it holds -1.
        /// </summary>
        public int MaxRecCount { get; set; }            /// Log log count, the entire log count of database. 

        private bool _jmpSkip;
        private bool _enteredClassCbo = false;      // sensor class control state
        /// <summary>
        /// True only while the user is in the comment box, so that text set by OnScrollChanged does
        /// not count as an edit.
        /// </summary>
        private bool _enteredCommentField = false;
        private bool _isCommentDirty = false;
        /// <summary>
        /// provides read access to the channel
        /// </summary>
        internal CqsChannel CfmChannel
        {
            get { return _channel; }
        }
        /// <summary>
        /// provides read access to the current log value index
        /// </summary>
        internal int CurrentLogValue
        {
            // One-based: it runs from 1 to the number of loaded entries.
            get { return _hScroll.Value; }
        }
        internal List<CqsLogEntry> CommentsList
        {
            get { return _commentslist; }
        }
        public LogChannelControl(CqsChannel channel, string logPath, LogHeader logHeader)
        {
            InitializeComponent();

            _channel = channel;
            _logPath = logPath;
            _curRecDate = DateTime.Now;
            _logHeader = logHeader;

            // Initialize all the controls with the channel
            for (int i = 0; i < channel.Trends.Count; ++i)
            {
                // Each trend fills its cell with a one-pixel margin; the handlers attached below
                // drive the hover marker and click-to-jump.
                channel.Trends[i].Dock = DockStyle.Fill;
                channel.Trends[i].Padding = new Padding(0);
                channel.Trends[i].Margin = new Padding(1);

                // To paint only on this user control
                channel.Trends[i].Decorators += new EventHandler<DecoratorEventArgs>(DrawHoverLogLine);

                // To handle all user ctrl mouse events such as MouseOver, MouseClick
                channel.Trends[i].MouseEnter += new EventHandler(OnTrendMouseEnter);
                channel.Trends[i].MouseLeave += new EventHandler(OnTrendMouseLeave);
                channel.Trends[i].MouseMove += new MouseEventHandler(OnTrendMouseMove);
                channel.Trends[i].Click += new EventHandler(OnTrendClick);
            }

            // Initialize our lo utility control with the channel
            channel.CurveImage.Dock = DockStyle.Fill;
            channel.CurveImage.Padding = new Padding(0);
            channel.CurveImage.Margin = new Padding(1);

            // The curve image goes in column 0 from row 1, spanning rows 1 and 2, so it sits
            // beside Trends[0] in column 1 and the comment panel below it; Trends[0] must exist,
            // and only the first trend is placed in the table although every trend gets the
            // handlers.
            _tableLayoutPanel.Controls.Add(channel.CurveImage, 0, 1);
            _tableLayoutPanel.SetRowSpan(channel.CurveImage, 2);
            _tableLayoutPanel.Controls.Add(channel.Trends[0], 1, 1);

            // Force current control to read the settings
            CfmOps.Synchronize(channel.CurveImage, CQSSettings.Instance);

            // Update RM Text
            Translate(Program.RM, ResourceManager.CultureInfo);

            // Profile title
            _lblProfile.Visible = false; // Changes made to allow Log profile title changes.
            // The profile label is drawn by OnLabelProfile_Paint with a gradient instead of its
            // plain BackColor.
            _lblProfile.Paint += new PaintEventHandler(OnLabelProfile_Paint);

            // Log navigation
            if (m_oWorker == null)
            {
                // The worker reports progress and can be cancelled; OnNext and OnGotoEntry pass
                // the query string as its argument.
                m_oWorker = new System.ComponentModel.BackgroundWorker();
                m_oWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(OnWorker_DoWork);
                m_oWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(OnWorker_ProgressChanged);
                m_oWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(OnWorker_RunWorkerCompleted);
                m_oWorker.WorkerReportsProgress = true;
                m_oWorker.WorkerSupportsCancellation = true;
            }
        }

        /// <summary>
        /// Update progress from BackgroundWorker to ProgressForm
        /// </summary>
        private void OnWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Forwards the worker's percentage to the progress window managed by CfmOps.
            CfmOps.UpdateProgress(e.ProgressPercentage);
        }

        /// <summary>
        /// Read the log entries on the background thread
        /// </summary>
        private void OnWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            int count;
            string strSqlQuery = (string)e.Argument;
            // Read the number of records based on the query
            List<CqsLogEntry> entries = CqsLogger.Read(_logPath, true, out _logHeader, out count, strSqlQuery, sender, _numRecs);
            e.Result = entries;
            MaxRecCount = count;

            BackgroundWorker worker = sender as BackgroundWorker;
            // Cancellation is checked only after Read returns; with e.Cancel set, the completion
            // handler discards the rows.
            if (worker != null && worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs when the read ends, whether cancelled or not: it restores the cursor set by OnNext
        /// or the cancel button, unhooks and closes the progress window, then hands the rows on.
        /// </summary>
        private void OnWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Remove the wait cursor
            this.Cursor = Cursors.Default;
            // Remove ProgressStatus
            if (_dlgProgressStatus != null)
                _dlgProgressStatus.CancelButton.Click -= new EventHandler(OnProgressCancelButton_Click);
            CfmOps.DisposeProgressForm();

            // A cancelled read leaves the current window, position and button states as they were;
            // testing Cancelled first also avoids reading e.Result, which throws for a cancelled
            // worker.
            if (e.Cancelled)
            {
                // do nothing
            }
            else
            {
                // A failed read is handled like an empty one: LoadLog ignores null, and
                // SetNavigationCtrls(0) marks the end in the current direction.
                List<CqsLogEntry> entries = e.Error == null ? e.Result as List<CqsLogEntry> : null;
                LoadLog(entries);   // Changes made to support Log Navigation

                SetNavigationCtrls(entries == null ? 0 : entries.Count); // set proper file navigation control states
            }
        }

        /// <summary>
        /// set navigation controls (cmd buttons and hsrcollbar) states and/or positions
        /// </summary>
        /// <param name="count">current log read count = number of rows in result set</param>
        public void SetNavigationCtrls(int count)
        {
            // A non-empty window shorter than MAXRECS means the read ran out of rows in the
            // direction travelled; e.g. Next returning 400 rows sets _isEOF and disables Next and
            // Last. A full 1000 rows leaves the flag clear, and an empty following read sets it in
            // the else branch.
            if (count > 0)
            {
                _isEOF = (_isFwd == true && count < LogChannelControl.MAXRECS);
                _isBOF = (_isBak == true && count < LogChannelControl.MAXRECS);
                // OnScrollChanged is attached again by now, so these assignments update the
                // display; they override LoadLog's choice, e.g. First sets _isBak so LoadLog picks
                // the last row, then _jumpBOF moves back to row 1.
                if (this._jumpEOF)
                    _hScroll.Value = _hScroll.Maximum;
                else if (this._jumpBOF)
                    _hScroll.Value = _hScroll.Minimum;
            }
            else
            {
                // An empty read means the end in the direction travelled has been reached.
                _isBOF = _isBak;
                _isEOF = _isFwd;

                // Only date searches set _isReloaded (in BuildQueryByDateTime), so only they can
                // show the no-entries message.
                if (_isReloaded)
                    CqsMessages.NoEntries();
            }

            // Buttons that point at an end just jumped to or reached stay disabled; First and Prev
            // also start disabled in the designer.
            _cmdFirst.Enabled = (!_jumpBOF && !_isBOF);
            _cmdPrev.Enabled = (!_jumpBOF && !_isBOF);
            _cmdLast.Enabled = (!_jumpEOF && !_isEOF);
            _cmdNext.Enabled = (!_jumpEOF && !_isEOF);

            _hScroll.Focus();
        }

        /// <summary>
        /// delete BackgroundWorker instance
        /// </summary>
        private void DisposeBackgroundWorker()
        {
            if (m_oWorker != null)
            {
                // The handlers are removed before Dispose, so a read still pending cannot reach
                // LoadLog on this control.
                m_oWorker.CancelAsync();
                m_oWorker.DoWork -= new System.ComponentModel.DoWorkEventHandler(OnWorker_DoWork);
                m_oWorker.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(OnWorker_RunWorkerCompleted);
                m_oWorker.Dispose();
                m_oWorker = null;
            }
        }

        private void OnLabelProfile_Paint(object sender, PaintEventArgs e)
        {
            Label lbl = sender as Label;
            if (lbl != null)
            {
                // colors depend on state of landlabel
                Color back1, back2, fore;
                // An enabled label gets a white to logo-blue gradient with black text, a disabled
                // one a white to gray gradient with gray text.
                if (lbl.Enabled == true)
                {
                    back1 = Color.White;
                    back2 = Util.LogoBlue(255);
                    fore = Color.Black;
                }
                else
                {
                    back1 = Color.White;
                    back2 = Color.Gray;
                    fore = Color.Gray;
                }

                Rectangle rc = lbl.ClientRectangle;
                // Angle 0 runs the gradient left to right across the label.
                using (LinearGradientBrush brush = new LinearGradientBrush(rc, back1,
                                back2, 0f, false))
                {
                    e.Graphics.FillRectangle(brush, rc);
                }

                using (Brush textBrush = new SolidBrush(fore))
                {
                    e.Graphics.DrawString(lbl.Text, lbl.Font, textBrush,
                            rc, ImagingOps.MiddleLeft);
                }
            }
        }

        public void UpdatedProfileTitle(string profileName, bool enable = true)
        {
            // Off the UI thread, BeginInvoke queues the same call on the UI thread and returns
            // before the title changes.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    UpdatedProfileTitle(profileName, enable);
                }));
                return;
            }
            _lblProfile.Text = profileName;
            _lblProfile.Enabled = enable;
            // Invalidate makes OnLabelProfile_Paint redraw in the colours for the new enabled
            // state.
            _lblProfile.Invalidate();
        }

        private void OnTrendClick(object sender, EventArgs e)
        {
            if (_mouseovertrend == true)
            {
                TrendGraphState state = (sender as TrendGraph).State as TrendGraphState;

                // Moves the position by the gap between the hovered slot and LogLineReading; e.g.
                // Value 50, LogLineReading 9 and hovered slot 6 give 50 - (9 - 6) = 47. A result
                // outside Minimum..Maximum is ignored.
                int idx = _hScroll.Value - (state.Positions.LogLineReading - _highlightlogentry);
                _highlightlogentry = -1;

                if (idx <= _hScroll.Maximum && idx >= _hScroll.Minimum)
                    _hScroll.Value = idx;
            }
        }

        private void OnTrendMouseMove(object sender, MouseEventArgs e)
        {
            TrendGraph tg = (sender as TrendGraph);
            TrendGraphState state = tg.State as TrendGraphState;

            if (_mouseovertrend == true)
            {
                // Converts mouse X from control pixels to bitmap pixels, then to a slot right of
                // the separator; e.g. bitmap 600 wide, separator 100 and 10 readings give an
                // interval of 50, and X 200 on a 300-pixel control gives 400, so slot (400 - 100)
                // / 50 = 6.
                int width = state.Bitmap.Width - state.Positions.SeperatorPosition;
                float interval = (float)width / (float)state.Parameters.ReadingCount;
                float imageposx = (float)e.X / (float)tg.Width * (float)state.Bitmap.Width;

                // The int cast truncates toward zero, so points less than one interval left of the
                // separator map to slot 0, and points further left give negative slots that
                // DrawHoverLogLine skips.
                _highlightlogentry = (int)((imageposx - state.Positions.SeperatorPosition) / interval);

                // All trends repaint so their Decorators draw the marker on every graph at once.
                foreach (TrendGraph trend in _channel.Trends)
                    trend.Invalidate();
            }
        }

        private void OnTrendMouseLeave(object sender, EventArgs e)
        {
            _highlightlogentry = -1;
            _mouseovertrend = false;

            foreach (TrendGraph trend in _channel.Trends)
                trend.Invalidate();
        }

        private void OnTrendMouseEnter(object sender, EventArgs e)
        {
            _mouseovertrend = true;
        }

        private void DrawHoverLogLine(object sender, DecoratorEventArgs e)
        {
            if (_highlightlogentry > -1)
            {
                TrendGraphState state = e.State as TrendGraphState;

                // Adding 0.5 before the cast rounds the offset; e.g. separator 100, XInterval 50,
                // slot 6 and BarWidth 10 give 100 + (int)310.5 = 410.
                int pos = state.Positions.SeperatorPosition + (int)((state.Positions.XInterval * _highlightlogentry) + state.Positions.BarWidth + 0.5f);
                state.Graphics.DrawLine(Pens.Orange, pos, 0, pos, state.Bitmap.Height);
            }
        }

        public void Translate(ResourceManager resources, CultureInfo culture)
        {
            _btnGotoEntry.Text = resources.GetString("CQS_GotoEntry", culture);
            _btnSet.Text = resources.GetString("CQS_Set");
            _lblComment.Text = resources.GetString("CQS_Comment");
            // OnScrollChanged replaces this caption with the caption plus the entry's timestamp.
            _lblDateTime.Text = resources.GetString("CQS_Timestamp");
        }

        public void LoadLog(List<CqsLogEntry> entries)
        {
            // A null or empty read leaves the current window, position and scroll handler as they
            // were.
            if (entries == null || entries.Count == 0)
                return;

            // Suspend the scroll event handler while updating related fields
            _hScroll.ValueChanged -= new EventHandler(OnScrollChanged);
            // Starts the new window at its first entry; OnScrollChanged was detached just above,
            // so this raises no display update.
            _hScroll.Value = 1;

            if (_logentries == null || _logentries.Count == 0)
            {
                // The first window is stored as given, sharing the list object from the worker
                // result.
                _logentries = entries;
            }
            else
            {
                // Descending queries return rows newest first; reversing restores log order before
                // the old contents are replaced.
                if (_orderByDESC == true)
                    entries.Reverse(); // restore log sequence

                _logentries.Clear();
                _logentries.AddRange(entries);
            }

            if (MaxRecCount == -1)
                MaxRecCount = _logentries.Count;

            // With LargeChange 1 the scrollbar can reach Maximum, so Value runs from 1 to Count
            // and maps to index Value - 1; e.g. 1000 entries give positions 1 to 1000.
            _hScroll.LargeChange = 1;
            _hScroll.Minimum = 1;
            _hScroll.Maximum = _logentries.Count;

            // Paging backward starts on the last entry of the new window.
            if (_isBak == true)// Changes made to support Log Navigation.
                _hScroll.Value = _logentries.Count;

            // Force the update of the _txtComment and KValue only if there is some
            // information in the _logentries otherwise it can throw an exception and
            // crashes.
            // This can happen when the last _hScroll state is Last and you change the part number.
            if (entries.Count > 0)
            {
                // The direct call refreshes the display, since the Value changes above raised no
                // event; removing the handler before adding it keeps one subscription across
                // repeated loads.
                OnScrollChanged(_hScroll, null);
                _hScroll.ValueChanged += new EventHandler(OnScrollChanged);
            }
        }

        private void OnScrollChanged(object sender, EventArgs e)
        {
            ScrollBar scroll = sender as ScrollBar;
            // Value is below 1 only when no window has been loaded, so no index is computed.
            if (scroll == null || scroll.Value < 1) // avoid index out of range when log is empty !!!
                return;

            if (scroll.Value <= _logentries.Count)
            {

                // Positions are one-based; the counter then reads e.g. 0007/0250 for entry 7 of
                // 250, and PadLeft only widens, so counts above 9999 show every digit.
                CqsLogEntry entry = _logentries[scroll.Value - 1];
                _txtComment.Text = entry.Comment;
                // update log record counter below graph
                _lblLogCount.Text = scroll.Value.ToString().PadLeft(4, '0') + "/" + _logentries.Count.ToString().PadLeft(4, '0');

                // The counter graphics take their settings and counters from the selected entry.
                _ctrlCounterGraphics.UpdateSettings(entry.ChannelSettings, null, entry.ChannelSettings.Channel);
                _ctrlCounterGraphics.UpdateCounters(entry.RunCurve);
                // Passes the one-based position on to the channel.
                _channel.RefreshToLog(scroll.Value);

                // Update the labels below the Log Signature control with information about the date, time and firmware version currently selected
                _lblDateTime.Text = CfmOps.RM.GetString("CQS_Timestamp") + ": " + entry.DateTime.ToString();
                // Entries without device settings show "?" for the firmware.
                if (entry.DeviceSettings == null)
                    _lblFirmware.Text = CfmOps.RM.GetString("CQS_Firmware") + ": " + "?";
                else
                    _lblFirmware.Text = CfmOps.RM.GetString("CQS_Firmware") + ": " + entry.DeviceSettings.Firmware;

                bool enable = false;
                // A non-empty part number enables the title with its blue gradient; otherwise the
                // gray title shows the no-profile text.
                enable = !String.IsNullOrEmpty(entry.PartNumber);

                string partNumber;
                // This profile exists and therefore we can display its number
                if (!enable)
                {
                    partNumber = Program.RM.GetString("CQS_NoCurrentProfile");
                }
                else
                {
                    partNumber = String.Format("{0}:  {1}", Program.RM.GetString("CQS_PartNumber"), entry.PartNumber);
                }
                UpdatedProfileTitle(partNumber, enable);
            }
        }

        private void OnSetComment(object sender, EventArgs e)
        {
            // Only edits typed while the box was entered set the dirty flag, so unchanged comments
            // are not written.
            if (_isCommentDirty == false)
                return;

            // Writes into the entry at the current position, so the save must happen before the
            // scrollbar moves; an entry saved twice is appended twice.
            CqsLogEntry entry = _logentries[_hScroll.Value - 1];
            entry.Comment = _txtComment.Text;

            _commentslist.Add(entry);
            _isCommentDirty = false;          // reset flag

            // update comments in log database and log entry list
            CqsDeviceModel model = _channel.CqsModel;
            // The array of edited entries is passed to the model as ILogComment items, and the
            // model updates the log database with them.
            ILogComment[] comments = _commentslist.ToArray();
            model.LogUpdateComments(comments);
        }
        /// <summary>
        /// Increment log
        /// </summary>
        /// <param name="loop"></param>
        /// <returns></returns>
        internal bool IncrementLog(bool loop)
        {
            // At the last entry it either wraps to position 1 or returns false; e.g. with 5
            // entries, Value 5 and loop true moves to 1. Each change raises OnScrollChanged.
            if (_hScroll.Value >= _logentries.Count)
            {
                if (!loop)
                    return false;

                _hScroll.Value = _hScroll.Minimum;
            }
            else
                ++_hScroll.Value;

            return true;
        }
        /// <summary>
        /// Decrement log
        /// </summary>
        /// <param name="loop"></param>
        /// <returns></returns>
        internal bool DecrementLog(bool loop)
        {
            // At position 1 it either wraps to the last entry or returns false.
            if (_hScroll.Value - 1 < _hScroll.Minimum)
            {
                if (!loop)
                    return false;

                _hScroll.Value = _logentries.Count;
            }
            else
                --_hScroll.Value;

            return true;
        }
        private void OnGotoEntry(object sender, EventArgs e)
        {
            // The dialog opens with the last date, hour and record ID chosen.
            using (LogGotoForm dlg = new LogGotoForm(_curRecDate, _lastTimeSelected, _lastRecIdSelected))
            {
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.SearchByDate = this._searchByDate;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    int recID = -1;

                    _searchByDate = dlg.SearchByDate;

                    if (_searchByDate == false)
                    {
                        // An ID search keeps the chosen ID; a date search leaves recID at -1 so
                        // the lookup matches by hour.
                        recID = dlg.RecIDSelected;
                        _lastRecIdSelected = recID;
                    }

                    // Minutes and seconds are dropped: the time becomes the start of its hour,
                    // e.g. 14:37 becomes 14:00:00.
                    string dateSelected = dlg.DateSelected.ToString("yyyy-MM-dd");
                    string timeSelected = dlg.TimeSelected.ToString("HH") + ":00:00";
                    _lastTimeSelected = timeSelected;

                    _curRecDate = dlg.DateSelected;

                    // find current control for selected entry if possible
                    int index = this.FindLogEntryByDate(dateSelected + " " + timeSelected, recID);

                    // A negative index means the loaded window does not contain the target, so a
                    // new window is read.
                    if (index < 0)
                    {
                        // scroll window no found, get new entries
                        int chanNumber = this._channel.Number;
                        int recLimit = MAXRECS;
                        _numRecs = LogChannelControl.MAXRECS;

                        string qry = string.Empty;

                        // A date search resets all direction flags; an ID search passes greater
                        // and equalto as true, so _orderByDESC is false.
                        if (this._searchByDate == true)
                            qry = this.BuildQueryByDateTime(dateSelected + " " + timeSelected, recLimit, chanNumber);
                        else
                            qry = this.BuildQueryByID(recID, recLimit, chanNumber, true, true);

                        // While the worker is busy the request is dropped.
                        if (m_oWorker != null && !m_oWorker.IsBusy)
                        {
                            if (!CfmOps.IsProgressVisible())
                            {
                                m_oWorker.RunWorkerAsync(qry);
                            }
                            // Show ProgressStatus as an unblocking modeless window
                            _dlgProgressStatus = CfmOps.ShowProgressStatus(this.ParentForm);
                            _dlgProgressStatus.CancelButton.Click += new EventHandler(OnProgressCancelButton_Click);
                        }
                    }
                    else
                    {
                        // current control has the entry set the scroll position
                        _hScroll.Value = index + 1;
                    }
                }
            }
        }

        private void OnProgressCancelButton_Click(object sender, EventArgs e)
        {
            // This only requests cancellation; the wait cursor stays until the completion handler
            // restores the default one.
            if (m_oWorker != null)
            {
                m_oWorker.CancelAsync();

                this.Cursor = Cursors.WaitCursor;
                if (_dlgProgressStatus != null)
                {
                    _dlgProgressStatus.StatusMessage = Program.RM.GetString("CP_Cancel", ResourceManager.CultureInfo) + "...";
                    _dlgProgressStatus.Cursor = Cursors.WaitCursor;
                }
            }
        }

        private string BuildQueryGetFirstLast(int recLimit, int chanNumber, bool first = true)
        {
            // First reads in ascending order and Last in descending order; the jump flag tells
            // SetNavigationCtrls which end to show.
            this._jumpBOF = first;
            this._jumpEOF = !first;
            this._orderByDESC = !first;  // switch this to sort either ASC or DESC

            return CqsDbLog.BuildQueryGetFirstLast(recLimit, chanNumber, first);
        }

        private string BuildQueryByID(int idOffset, int recLimit, int chanNumber, bool greater = true, bool equalto = false)
        {
            // Clears the end and jump flags but keeps _isFwd and _isBak from OnNext; greater false
            // selects descending order, which LoadLog later reverses.
            this._isBOF = false;
            this._isEOF = false;
            this._jumpBOF = false;
            this._jumpEOF = false;
            this._orderByDESC = !greater;  // prepare db query flags

            return CqsDbLog.BuildQueryByID(idOffset, recLimit, chanNumber, greater, equalto);
        }

        private string BuildQueryByDateTime(string datestring, int recLimit, int chanNumber)
        {
            // Resets every navigation flag and marks the read as a reload, so an empty result
            // shows the no-entries message.
            this._isBak = false;
            this._isFwd = false;
            this._isBOF = false;
            this._isEOF = false;
            this._jumpBOF = false;
            this._jumpEOF = false;
            this._orderByDESC = false;
            this._isReloaded = true;

            return CqsDbLog.BuildQueryByDateTime(datestring, recLimit, chanNumber);
        }

        /// <summary>
        /// Given a recID or a string containing date and time determine if the log entry exists in the cached copy
        /// or if it is needed to re-query the database.
        /// </summary>
        /// <param name="dateTime">date and time in the format yyyy-MM-dd HH:mm:ss, unless recID is not -1 this parameter is ignored</param>
        /// <param name="recID">if -1, this parameter is ignored and querying is based upon the first parameter</param>
        /// <returns>if the log entry exists in the cache index, otherwise -1.</returns>
        private int FindLogEntryByDate(string dateTime, int recID = -1)
        {
            int pos = -1;

            if (recID < 0)
            {
                DateTime dt;
                // Exact format with the en culture; a string that fails to parse returns -1, and
                // OnGotoEntry then reads a new window.
                if (DateTime.TryParseExact(dateTime, "yyyy-MM-dd HH:mm:ss",
                        new CultureInfo("en"), DateTimeStyles.None, out dt))
                {
                    for (int i = 0; i < this._logentries.Count; ++i)
                    {
                        // The first cached entry inside [dt, dt + 1 hour) is taken; e.g. 14:00:00
                        // matches 14:00:00 up to 14:59:59.
                        if (this._logentries[i].DateTime >= dt &&
                            this._logentries[i].DateTime < dt.AddHours(1.0))
                        {
                            pos = i;
                            break;
                        }
                    }
                }
            }
            else
            {
                // find entry in loaded entities
                for (int i = 0; i < this._logentries.Count; ++i)
                {
                    // ID lookups return the index of the first entry with that Id.
                    if (this._logentries[i].Id == recID)
                    {
                        pos = i;
                        break;
                    }
                }
            }

            return pos;
        }

        private void OnScrolling(object sender, ScrollEventArgs e)
        {
            _isMouseScrollMove = true;
        }

        private void OnScrollMouseLeave(object sender, EventArgs e)
        {
            _isMouseScrollMove = false;
        }

        private void OnNext(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            // Buttons are told apart by their Tag strings; a tag matching none of the four leaves
            // qry null, so no query runs.
            if (btn == null) return;

            // set query and flags for db queries
            int recLimit = LogChannelControl.MAXRECS;
            _numRecs = LogChannelControl.MAXRECS;

            String qry = null;
            // Changes made to support Log Navigation.
            if ((string)btn.Tag == "Next")
            {
                _isFwd = true;
                _isBak = false;
                // Next continues after the ID of the last loaded entry and Prev before the first,
                // so a non-empty window must already be loaded.
                int curRecID = _logentries[_logentries.Count - 1].Id;
                qry = this.BuildQueryByID(curRecID, recLimit, _channel.Number, true, false);
            }
            else if ((string)btn.Tag == "Prev")
            {
                _isFwd = false;
                _isBak = true;
                int curRecID = _logentries[0].Id;
                qry = this.BuildQueryByID(curRecID, recLimit, _channel.Number, false, false);
            }
            else if ((string)btn.Tag == "First")
            {
                // First counts as moving backward and Last as moving forward, so short results set
                // the end flag for the direction taken.
                _isFwd = false;
                _isBak = true;
                qry = this.BuildQueryGetFirstLast(recLimit, _channel.Number, true);
            }
            else if ((string)btn.Tag == "Last")
            {
                _isFwd = true;
                _isBak = false;
                qry = this.BuildQueryGetFirstLast(recLimit, _channel.Number, false);
            }

            if (!String.IsNullOrEmpty(qry) &&
                m_oWorker != null && !m_oWorker.IsBusy)
            {
                // The wait cursor stays until the completion handler restores the default one.
                this.Cursor = Cursors.WaitCursor;
                m_oWorker.RunWorkerAsync(qry);

                // Show ProgressStatus as an unblocking modeless window
                _dlgProgressStatus = CfmOps.ShowProgressStatus(this.ParentForm);
                _dlgProgressStatus.CancelButton.Click += new EventHandler(OnProgressCancelButton_Click);
            }
        }

        private void OnEnteringCommentField(object sender, EventArgs e)
        {
            if (sender is TextBox)
            {
                // From here on, text changes count as edits.
                _enteredCommentField = true;
            }
        }

        private void OnLeavingCommentField(object sender, EventArgs e)
        {
            TextBox txt = sender as TextBox;
            if (txt != null)
            {
                // Focus moves to the parent before saving; a dirty comment is written through
                // OnSetComment.
                txt.Parent.Focus();     // move focus away from txt region
                _enteredCommentField = false;

                if (_isCommentDirty == true)
                {
                    OnSetComment(null, null);
                }
            }
        }

        private void OnCommentTextChanged(object sender, EventArgs e)
        {
            // Text set by OnScrollChanged while the box is not entered does not mark the comment
            // dirty.
            if (sender is TextBox && _enteredCommentField == true)
            {
                _isCommentDirty = true;
            }
        }

        private void OnMouseLeavingCommentField(object sender, EventArgs e)
        {
            TextBox txt = sender as TextBox;
            if (txt != null)
            {
                // Moving the mouse off the box also ends editing and saves, even if keyboard focus
                // has not moved.
                _enteredCommentField = false;
                txt.Parent.Focus();     // move focus away from txt region

                if (_isCommentDirty == true)
                {
                    OnSetComment(null, null);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The counter graphics control is disposed whatever the value of disposing.
            _ctrlCounterGraphics.Dispose();
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }
    }
}
