/*
 * Runs the main window: one tab per device channel after a first tab that tiles them all, with
 * menus and status bars tied to each device model's connection, logging, settings, popup and
 * sign-in state. OnAddDevice and AutoStartDevices give every model two channels, and AddChannel
 * subscribes to the model's events and inserts a ChannelControl tab sorted by model id and channel
 * number. ConnectionStateChanged drives CommOnline, status boxes and CommOffline, which raises
 * RaiseEvent_PromptToConnect. Most actions use _currentChannel, set by OnTabChannelChanged;
 * _models is shared under a lock with each model's Disposed handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Talrenix.Communications;
using Talrenix.Cqs.Interop2;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Database;
using Talrenix.Imaging;
using Talrenix.PcControls;
using Talrenix.Utilities;

namespace CQSView
{
    /// <summary>
    /// Main application form.
    /// </summary>
    public class FormMain : Form
    {
        /// <summary>
        /// Defines connection delegate to accommodate for different connection types.
        /// </summary>
        public delegate void PromptToConnect(string lpaName, List<CommConnection> connStrings);

        #region Events

        /// <summary>
        /// Delegate to prompt user to connect to serial number.
        /// </summary>
        /// <param name="connStrings">Connection strings.</param>
        public event PromptToConnect RaiseEvent_PromptToConnect;

        #endregion

        #region Members

        /// <summary>
        /// The bullet images are held in static fields so the reference comparisons in
        /// OnRawDataReceived and OnRawDataSent test against the same instances that were assigned
        /// to the labels. If a label were given a freshly loaded image, the "already red" or
        /// "already green" test would fail and the timer would never be restarted.
        /// </summary>
        private static readonly Image _imgwhite = Properties.Resources.bullet_white;
        private static readonly Image _imgred = Properties.Resources.bullet_red;
        private static readonly Image _imggreen = Properties.Resources.bullet_green;
        private static readonly Image _imgtick = Properties.Resources.tick;
        private static readonly Image _imgrefresh = Properties.Resources.arrow_refresh;
        private static readonly Image _imgcross = Properties.Resources.cross;

        /// <summary>
        /// Hourly timer that LoggerTimeCheck replaces with a new instance on each start and sets to
        /// null on stop. DisposeAllDevices(true) disposes whichever instance is current.
        /// </summary>
        private System.Timers.Timer _timeDateCheck = new System.Timers.Timer();
        /// <summary>
        /// Holds one ChannelControl per channel tab. Each control removes itself from this list in
        /// its own Disposed handler, which AddChannel attaches, so disposing a tab page keeps the
        /// list in step with the tabs.
        /// </summary>
        private readonly List<ChannelControl> _channelControls = new List<ChannelControl>();
        /// <summary>
        /// Holds each distinct device model once. AddChannel adds a model under a lock on this list
        /// and attaches a Disposed handler that removes it, also under the lock. DisposeAllDevices
        /// and RemoveSelectedDevice depend on that removal to see the count drop.
        /// </summary>
        private readonly List<CqsDeviceModel> _models = new List<CqsDeviceModel>();
        private readonly ResourceCounter _rc = new ResourceCounter();
        /// <summary>
        /// Holds the connection options built by the latest CommOffline. OnSplashFormDisposed hands
        /// this list to the prompt when CommOffline had to wait for the splash screen to close.
        /// </summary>
        private List<CommConnection> _connStrings = new List<CommConnection>();
        /// <summary>
        /// Both traffic timers fire 250 ms after their last restart and post the white bullet back
        /// to their label. They run only after OnRawDataSent or OnRawDataReceived restarts them.
        /// </summary>
        private System.Timers.Timer _timerTransmit = new System.Timers.Timer();
        private System.Timers.Timer _timerReceive = new System.Timers.Timer();
        /// <summary>
        /// Set once in the constructor with the Ethernet and USB connect handlers. It is passed to
        /// Program.GenerateConnectOptions by OnPortsChanged and CommOffline.
        /// </summary>
        private readonly ConnectHandlers _ch;

        /// <summary>
        /// Compared against _tabChannels.TabCount, which includes the tiled tab. For example, 5
        /// tabs (tiled plus 4 channels) is above 4, so the tiled view uses a scrolling row of
        /// miniviews. With 4 tabs (3 channels) it uses TileContainers sized by OnTableTiledResized.
        /// </summary>
        private const int HorizontalCountThreshold = 4;
        /// <summary>
        /// The channel that menu actions act on. OnTabChannelChanged, ShowAnalysisSetup and
        /// GenerateCqsChannelControl set it. It keeps its last value while the tiled tab is shown.
        /// </summary>
        private CqsChannel _currentChannel;
        /// <summary>
        /// Set by OnFormClosing and by DisposeAllDevices(true), and cleared by
        /// InitTransmitReceiveTimers. While it is true, traffic events no longer touch the
        /// indicators or timers, and a log switching off does not hide the comment group.
        /// </summary>
        private bool _closing;

        private RealtimeForm _realtimeForm;

        /// <summary>
        /// These delegates are built once in the constructor so that timer and connection
        /// callbacks, which can run off the UI thread, can post label image changes with
        /// BeginInvoke.
        /// </summary>
        private readonly Action<Image> _delInvokedReceive;
        private readonly Action<Image> _delInvokedTransmit;

        /// <summary>
        /// Allows only one connection-failure status box at a time. PromptCommFailStatusBox sets it
        /// from the result of ShowConnectionStatusBox. It is cleared on Ready, in CommOnline, in
        /// ClearConnectionArgs and before OnConnectDevice goes offline.
        /// </summary>
        private bool _connFailPromptIssued;
        /// <summary>
        /// A UI-thread timer that NotifyStatus creates lazily. Its Tick clears the status label and
        /// stops the timer.
        /// </summary>
        private System.Windows.Forms.Timer _timer;

        /// <summary>
        /// The connect-option dialog kept between prompts. OnPromptToConnect creates it when it is
        /// null, refreshes its list on every call, and closes, disposes and nulls it after a modal
        /// run.
        /// </summary>
        private FormConnectOption _connDlg = null;
        #endregion

        #region Constructor

        /// <summary>
        /// Instantiates this object.
        /// </summary>
        public FormMain()
        {
            Program.SetIcon(this, Properties.Resources.Icon.ToBitmap());

            _rc.Enter();

            // The handlers are set before InitializeComponent and before any device exists, so _ch
            // is ready whenever connect options are generated.
            _ch = new ConnectHandlers {
                Ethernet = OnConnectEthernet,
                Usb = OnConnectUsb
            };

            AutoGenRequestClose = false;

            // Must run before the lines below, because they read designer controls such as
            // _tsSideBarMenu, _tableTiled and the transmit and receive labels.
            InitializeComponent();
            CfmOps.CallLogViewer += Program.OnCallLogViewer;

            _tsSideBarMenu.BackColor = Util.LogoBlueLight(255);

            // On disposal, DisposeAllDevices(true) unhooks global events, disposes the timers and
            // disposes every model.
            Disposed += OnDisposed;

            SubscribeSettingsForms();

            _tableTiled.Resize += OnTableTiledResized;

            // The lambdas read _tsReceive and _tsTransmit each time they run, so they always set
            // the image on the current label instances.
            _delInvokedReceive = img => { _tsReceive.Image = img; };
            _delInvokedTransmit = img => { _tsTransmit.Image = img; };

            InitTransmitReceiveTimers();
            // With enable set to false, every command-bar item is disabled except _tsName, whose
            // state depends only on tiled being false. The bar stays this way until a device is
            // added.
            EnableCommandBar(false, false, false);
        }
        #endregion

        #region Public

        /// <summary>
        /// Gets or sets a value indicating whether we are disabling the Config menu item and button.
        /// </summary>
        /// <value><c>true</c> if configuration is disabled; otherwise, <c>false</c>.</value>
        public bool IsConfigDisabled
        { get; set; }

        internal CqsChannel CurrentChannel
        {
            get { return _currentChannel; }
        }

        internal CqsDeviceModel CurrentModel
        {
            // Returns null when no channel has been chosen yet. OnPortsChanged and
            // ClearConnectionArgs check for this, but most menu handlers assume a model exists.
            get { return _currentChannel != null ? _currentChannel.CqsModel : null;  }
        }

        internal List<ChannelControl> ChannelControls
        {
            get { return _channelControls; }
        }

        internal ChannelControl ActiveChannelControl
        {
            get
            { 
                // Returns null on the tiled tab. Otherwise it relies on AddChannel having stored
                // the ChannelControl in the TabPage's Tag.
                return (_tabChannels.SelectedTab != _tpTiled) ? (_tabChannels.SelectedTab.Tag as ChannelControl) : null;
            }
        }

        internal ChannelControl GetChannelControl(int modelId, int channelNumber)
        {
            // A linear search matching both the model id and the channel number. It returns the
            // first match, or null when the channel has no tab.
            foreach (ChannelControl cc in _channelControls)
            {
                if (cc.CqsChannel.CqsModel.Id == modelId && cc.CqsChannel.Number == channelNumber)
                {
                    return cc;
                }
            }

            return null;
        }

        internal IEnumerable<Control> TiledControls
        {
            get
            {
                // A deferred iterator: the tiled panel's children are read when the caller
                // enumerates, not when the property is fetched.
                foreach (Control ctrl in _tableTiled.Controls)
                {
                    yield return ctrl;
                }
            }
        }    
        #endregion

        #region Public members

        public bool AutoGenRequestClose { get; set;  }

        #endregion

        #region Private Setting Methods

        /// <summary>
        /// The settings forms can raise this off the UI thread, so the method re-posts itself and
        /// returns. It restores the cursor set by OnSettingsFormSaving, then shows the success
        /// status when pair.A is true and the write-error message otherwise.
        /// </summary>
        private void OnSettingsFormSaved(Pair<bool, CqsDeviceModel> pair)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<Pair<bool, CqsDeviceModel>>(OnSettingsFormSaved), pair);
                return;
            }

            Cursor = Cursors.Default;

            if (pair.A)
                NotifyStatus(Program.RM.GetString("msg_SettingsWritten"));
            else
                CqsMessages.CannotWriteSettings();
        }

        /// <summary>
        /// Pairs with OnSettingsFormSaved: it shows the wait cursor and a status message until the
        /// Saved event resets them.
        /// </summary>
        private void OnSettingsFormSaving(Pair<bool, CqsDeviceModel> pair)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<Pair<bool, CqsDeviceModel>>(OnSettingsFormSaving), pair);
                return;
            }

            Cursor = Cursors.WaitCursor;
            NotifyStatus(Program.RM.GetString("msg_SettingsWriting"));
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // Languages must be loaded first, because TranslateTo in LoadSettings ticks the
            // language menu item whose Tag matches the saved culture.
            LoadLanguages();
            LoadSettings();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Instantiate Transmit, Receive timers.
        /// </summary>
        private void InitTransmitReceiveTimers()
        {
            // Reset here so the traffic handlers work again once timers have been set up.
            _closing = false;
   
            // System.Timers.Timer raises Elapsed on a pool thread, so the image change is posted
            // to the UI thread. The handle and disposal check skips the post on a dead form, and
            // the empty catch absorbs the race where the form closes between the check and
            // BeginInvoke.
            _timerReceive.Interval = 250;
            _timerReceive.Elapsed +=
                (a, b) => {
                    try
                    {
                        if (IsHandleCreated && !IsDisposed)
                            BeginInvoke(_delInvokedReceive, _imgwhite);
                    }
                    catch { }
                };

            _timerTransmit.Interval = 250;
            _timerTransmit.Elapsed +=
                (a, b) => {
                    try
                    {
                        if (IsHandleCreated && !IsDisposed)
                            BeginInvoke(_delInvokedTransmit, _imgwhite);
                    }
                    catch { }
                };
        }



        private void LoadLanguages()
        {
            // Adds one menu item per culture, with the CultureInfo stored in the Tag. The shared
            // click lambda reads the culture back from the clicked item, so the same handler
            // serves every language.
            foreach (var culture in ResourceManager.GetCultures(Program.RM))
            {
                var item = new ToolStripMenuItem(culture.NativeName);
                item.Tag = culture;
                item.Click += (sender, e) => {
                    var chosen = (sender as ToolStripMenuItem).Tag as System.Globalization.CultureInfo;
                    TranslateTo(chosen);
                };

                _tsViewLanguage.DropDownItems.Add(item);
            }
        }

        internal void LoadSettings()
        {
            // Reloads the persisted settings, then applies the saved language.
            // Program.Settings.Language holds an LCID, which SaveSettings writes, so it is
            // resolved with GetCultureInfo(int).
            Properties.Settings.Default.Reload();
            TranslateTo(System.Globalization.CultureInfo.GetCultureInfo(Program.Settings.Language));
        }

        private void SaveSettings()
        {
            // Stores the active culture as its LCID so LoadSettings can restore it. OnFormClosing
            // calls this method.
            Program.Settings.Language = ResourceManager.CultureInfo.LCID;
            Program.Settings.ShowStatusBar = _statusStrip.Visible;
            Program.Settings.Save();
        }

        internal void TranslateTo(System.Globalization.CultureInfo culture)
        {
            // Only the item whose Tag equals the culture stays checked. Items with no Tag are left
            // as they are.
            foreach (var dropDownItem in _tsViewLanguage.DropDownItems)
            {
                var item = dropDownItem as ToolStripMenuItem;
                if (item != null && item.Tag != null)
                    item.Checked = item.Tag.Equals(culture);
            }

            // The shared culture is set before Translate runs, because Translate and the menu-text
            // helpers read ResourceManager.CultureInfo.
            ResourceManager.CultureInfo = culture;
            Translate(Program.RM, ResourceManager.CultureInfo);
        }

        private void OnTableTiledResized(object sender, EventArgs e)
        {
            var flp = sender as FlowLayoutPanel;
            if (flp == null)
                return;

            // Resizes tiles only when the first child is a TileContainer; miniviews keep their
            // fixed 160x280 size. Each tile gets the full width and 95% of an equal share of the
            // height. For example, 3 tiles in a 410-pixel panel: 410/3 = 136 by integer division,
            // times 0.95 is 129.2, truncated to 129.
            if (flp.Controls.Count > 1)
            {
                if (flp.Controls[0] is TileContainer)
                {
                    foreach (Control cont in flp.Controls)
                    {
                        cont.Size =
                            new Size(flp.Width, (int)((flp.Height / flp.Controls.Count) * 0.95));
                    }
                }
            }
            else if (flp.Controls.Count == 1)
            {
                // A single child gets the full width and half the panel height.
                flp.Controls[0].Size = new Size(flp.Width, flp.Height/2);
            }
        }

        private void OnSplashFormDisposed(object sender, EventArgs e)
        {
            // Attached by CommOffline when the splash screen was still visible, so the connect
            // prompt appears after the splash closes. It shows only if the current model still has
            // no connection arguments and the user has not disconnected, and it uses the options
            // CommOffline stored in _connStrings.
            if (CurrentModel.ConnectionArgs == null && 
                !CurrentModel.UserDisconnected && 
                RaiseEvent_PromptToConnect != null)
            {
                RaiseEvent_PromptToConnect(Program.NameOf(_currentChannel), _connStrings);
            }
        }
        #endregion

        #region OnDisposed

        private void OnDisposed(object sender, EventArgs e)
        {
            DisposeAllDevices(true);
        }

        #endregion

        #region Delegate Handlers

        private void SubscribeSettingsForms()
        {
            // The analysis settings form and the machine configuration form share the same saved
            // and saving handlers. DisposeAllDevices removes these subscriptions and OnRunAutoGen
            // adds them back.
            Program.SettingsForm.SettingsSaved += OnSettingsFormSaved;
            Program.SettingsForm.SettingsSaving += OnSettingsFormSaving;

            Program.MachConfigForm.SettingsSaved += OnSettingsFormSaved;
            Program.MachConfigForm.SettingsSaving += OnSettingsFormSaving;
        }

        private void DisposeAllDevices(bool closing = false)
        {
            // Unhooks the form from global and settings-form events so none of them call into it
            // after teardown.
            Program.PortsChanged -= OnPortsChanged;
            RaiseEvent_PromptToConnect -= OnPromptToConnect;
            Program.SettingsForm.SettingsSaved -= OnSettingsFormSaved;
            Program.SettingsForm.SettingsSaving -= OnSettingsFormSaving;
            Program.MachConfigForm.SettingsSaved -= OnSettingsFormSaved;
            Program.MachConfigForm.SettingsSaving -= OnSettingsFormSaving;

            // Only a real close disposes the timers. OnRunAutoGen passes false, so the indicators
            // keep working after devices are rebuilt.
            if (closing) 
            {
                _closing = true;
                _timerTransmit.Dispose();
                _timerReceive.Dispose();
                _timeDateCheck.Dispose();
                _rc.Dispose();
            }

            // This loop ends only because disposing a model runs the Disposed handler added in
            // AddChannel, which removes that model from _models. Listeners are cleared before the
            // dispose so no traffic callbacks reach the form during teardown.
            while (_models.Count > 0)
            {
                ClearListeners(_models[0].Connection);
                _models[0].Dispose();
            }
        }

        #endregion

        #region Channel Control & Net Manipulation Methods

        internal void SetSelectedTab(TabPage tp)
        {
            // Selecting a tab raises SelectedIndexChanged, so OnTabChannelChanged updates
            // _currentChannel before the form is brought forward.
            _tabChannels.SelectedTab = tp;
            BringToFront();
        }

        internal CqsDeviceModel GetFreeModel()
        {
            // Returns the model of the first channel control, in list order, whose model is not
            // connected. Returns null when every model is connected or there are no controls.
            foreach (var cc in _channelControls)
            {
                if (!cc.CqsChannel.CqsModel.Connected)
                    return cc.CqsChannel.CqsModel;
            }

            return null;
        }

        private void ShowNewChannel(CqsDeviceModel model)
        {
            // The tab control starts hidden in the designer and is shown once the first device
            // appears.
            _tabChannels.Show();
            AutoConnect(model);
        }

        private void AutoConnect(CqsDeviceModel model)
        {
            // Skipped when the model is already connected or the user has already chosen a
            // connection. If Registry.AC.Enabled is set, the stored connection type selects which
            // stored fields form the ConnectionInfo. Otherwise CommOffline runs, which may prompt
            // for a connection.
            if (!model.Connected && !model.IsUserConnSelected)
            {
                if (model.Registry.AC.Enabled)
                {
                    var connType = (ConnectionType) model.Registry.AC.ConnectionType;
                    ConnectionInfo ci;

                    switch (connType)
                    {
                        case ConnectionType.Serial:
                            // The registry holds the connection type and baud rate as numbers,
                            // which are cast to their enums here.
                            ci = new ConnectionInfo(model.Registry.AC.ComPort, (SerialBaudRate) model.Registry.AC.BaudRate);
                            break;
                        case ConnectionType.Ethernet:
                        case ConnectionType.SocketRelay:
                            // IPAddress.Parse throws a FormatException if the stored address text
                            // is not a valid IP address.
                            ci = new ConnectionInfo(IPAddress.Parse(model.Registry.AC.IPAddress), model.Registry.AC.TcpPort);
                            ci.DeviceNumber = model.Registry.AC.DeviceNumber;
                            break;
                        case ConnectionType.USB:
                            // USB uses the fixed rate 115200, the same as OnConnectUsb.
                            ci = new ConnectionInfo(model.Registry.AC.UsbSerialNumber, 115200);
                            break;
                        default:
                            ci = new ConnectionInfo();
                            break;
                    }

                    var cea = new ConnectEventArgs(connType, ci, true);
                    // ignoreauth is true, so automatic connection does not require the signed-in
                    // user to have the connection right.
                    SetConnection(model, cea, true);
                }
                else
                {
                    CommOffline(model);
                }
            }
        }
        #endregion            

        #region AddChannel

        /// <summary>
        /// Raised at the end of AddChannel, after the tab and the model list are updated.
        /// </summary>
        internal static event TypedEventHandler<CqsChannel> ChannelAdded;

        public void AddChannel(CqsChannel channel)
        {
            AddChannel(channel, false);
        }

        public void AddChannel(CqsChannel channel, bool select)
        {
            // Each handler is removed before it is added. ReadAllCurvesAndSettings can call
            // AddChannel again for the same model's channels, and this keeps any handler from
            // being attached twice.
            channel.CqsModel.LogStateChanged -= OnLogStateChanged;
            channel.CqsModel.LogStateChanged += OnLogStateChanged;

            channel.CqsModel.ConnectionStateChanged -= OnModelConnectionStateChanged;
            channel.CqsModel.ConnectionStateChanged += OnModelConnectionStateChanged;

            channel.CqsModel.Disposed -= OnModelDisposed;
            channel.CqsModel.Disposed += OnModelDisposed;

            channel.CqsModel.StatusPoll -= OnModelStatusPoll;
            channel.CqsModel.StatusPoll += OnModelStatusPoll;

            channel.Disposed -= OnChannelDisposed;
            channel.Disposed += OnChannelDisposed;

            Program.MakePretty(channel, false);
            // Only the first trend's drag is routed to OnDraggedLimit, and this subscription is
            // not paired with a removal.
            channel.Trends[0].Dragged += OnDraggedLimit;

            var cc = new ChannelControl(channel) { Dock = DockStyle.Fill };
            // When the tab page is disposed (see OnChannelDisposed), the control is disposed with
            // it and drops out of _channelControls.
            cc.Disposed += 
                (sender, e) =>
                {
                    _channelControls.Remove(sender as ChannelControl);
                };

            _channelControls.Add(cc);

            var tp = new TabPage();
            tp.Padding = new Padding(0);
            tp.Margin = new Padding(0);
            tp.ImageIndex = 0;
            tp.Controls.Add(cc);
            // The Tag link is what ActiveChannelControl, InsertIntoTabs, SynchronizeTabNames and
            // OnTabChannelChanged use to find a page's channel.
            tp.Tag = cc;
            
            InsertIntoTabs(tp);
            
            if (select)
                _tabChannels.SelectedTab = tp;

            SynchronizeTabNames();

            CfmOps.Synchronize(channel.CurveImage, CQSSettings.Instance);
            // The Contains test keeps each model in the list once even though each of its channels
            // passes through here. The removal handler is attached only on that first add.
            lock (_models)
            {
                if (!_models.Contains(channel.CqsModel))
                {
                    channel.CqsModel.Disposed += (sender, e) => { lock (_models) { _models.Remove(sender as CqsDeviceModel); } };
                    _models.Add(channel.CqsModel);
                }
            }

            if (ChannelAdded != null)
                ChannelAdded(this, channel);

            if (CqsViewRegistry.Interop2)
                Interop2.AddChannel(channel);
        }

        private void OnDraggedLimit(object o, Talrenix.Imaging.DragEventArgs e)
        {
            // The drag is cancelled by default, so the line snaps back unless the user confirms
            // the new limits. In Interop2 mode a user lacking both the SPC gross-adjust and
            // configuration rights gets a NotAuthorized event instead of a dialog. After
            // confirmation, Cancel is cleared once the tolerance write has been attempted.
            e.Cancel = true;
            if (!Program.User.SPCGrossAdj && !Program.User.Configuration && CqsViewRegistry.Interop2)
            {
                Interop2.TriggerEvent(EventCode.NotAuthorized, Program.RM.GetString("CQS_NotAuthChangeLimit"));
                return;
            }

            if (Program.CheckAuthorization(Program.User.SPCGrossAdj || Program.User.Configuration ))
            {
                string lower, upper;
                IChannelSettings cs;
                CfmOps.GetDraggedHRNumbers(_currentChannel, e, out lower, out upper, out cs);
                if (cs != null && CqsMessages.UpdateToleranceTo(lower, upper) == DialogResult.Yes)
                {
                    BeginSendTolerances(cs);
                    e.Cancel = false;
                }
            }
        }

        private void BeginSendTolerances(IChannelSettings cs)
        {
            // Write returns whether the device accepted the settings, and nothing is refreshed on
            // failure. On success, the profile name is cleared and the channel settings are
            // re-read on a pool thread, while the counter graphics of the current channel are
            // updated at once from the new settings.
            if (CurrentModel.Write(cs))
            {
                ThreadPool.QueueUserWorkItem(a => {
                    UpdateProfileName(_currentChannel, "");
                    _currentChannel.ReadChannelSettings();
                });

                foreach (ChannelControl cc in _channelControls)
                {
                    if (cc.CqsChannel == _currentChannel)
                        cc.CounterGraphic.UpdateSettings(cs, null, _currentChannel.Number);
                }

                NotifyStatus(Program.RM.GetString("msg_ToleranceUpdated"));
            }
        }

        private void OnModelDisposed(object sender, EventArgs e)
        {
            // Releases the log path that Paths.Add reserved, so the file can be chosen again.
            Paths.Remove((sender as CqsDeviceModel).LogPath);
        }
    
        private void OnChannelDisposed(object sender, EventArgs e)
        {
            // FindAll returns a copy. Disposing the parent TabPage disposes the ChannelControl,
            // whose handler removes it from _channelControls, and iterating the copy keeps that
            // removal from disturbing the loop.
            foreach (ChannelControl cc in _channelControls.FindAll(cc => cc.CqsChannel == sender))
                cc.Parent.Dispose();
        }

        private void InsertIntoTabs(TabPage tp)
        {
            // Finds the insert index that keeps channel tabs ordered by model id, then channel
            // number, while skipping the tiled tab. Every other page must carry a ChannelControl
            // in its Tag. For example, inserting model 2 channel 2 into [Tiled, m1c1, m1c2, m2c1]
            // passes every page, so i reaches TabCount and the page is appended. Inserting model 1
            // channel 1 into [Tiled, m2c1] stops at index 1, because 1 <= 2.
            var i = 0;
            while (i < _tabChannels.TabCount)
            {
                var ptp = _tabChannels.TabPages[i];

                if (ptp == _tpTiled)
                {
                    i++;
                    continue;
                }

                var target = tp.Tag as ChannelControl;
                var targetModelId = target.CqsChannel.CqsModel.Id;

                var source = ptp.Tag as ChannelControl;
                var sourceModelId = source.CqsChannel.CqsModel.Id;

                if (targetModelId == sourceModelId)
                {
                    if (target.CqsChannel.Number <= source.CqsChannel.Number)
                    {
                        break;
                    }

                    i++;
                    continue;
                }

                // target has different model id

                if (targetModelId <= sourceModelId)
                    break;

                i++;
            }

            if (i == _tabChannels.TabCount)
            {
                _tabChannels.TabPages.Add(tp);
                return;
            }

            _tabChannels.TabPages.Insert(i, tp);
        }

        #endregion

        #region Analysis Setup

        public void OnSettingsConfig(object sender, EventArgs e)
        {
            // Opens analysis setup for the channel currently chosen, which is null when no channel
            // exists.
            ShowAnalysisSetup(_currentChannel);
        }

        internal void ShowAnalysisSetup(CqsChannel channel)
        {
            // A second request while the settings dialog is open is ignored.
            if (Program.SettingsForm.Visible)
            {
                return;
            }

            if (!Program.User.Configuration && CqsViewRegistry.Interop2)
            {
                Interop2.TriggerEvent(EventCode.NotAuthorized, Program.RM.GetString("CQS_NotAuthConfiguration"));
                return;
            }

            // The channel becomes current even when the authorization check below fails.
            _currentChannel = channel;
            if (Program.CheckAuthorization(Program.User.Configuration))
            {
                // The config button is disabled and popups lose top-most so the modal dialog stays
                // in front. The device read runs on a pool thread, and the dialog is posted back
                // to the UI thread with a zero-based channel index (channel 1 gives 0). On OK the
                // model is re-read, trend units and targets are refreshed, and the profile name is
                // taken from the saved profile file name.
                _tsConfig.Enabled = false;
                Program.SetAllPopupsTopMost(false);

                _rc.Enter();
                ThreadPool.QueueUserWorkItem(a => {
                    var model = channel.CqsModel;
                    ReadAllCurvesAndSettings(model, true);

                    BeginInvoke(new MethodInvoker(() => {
                        if (Program.SettingsForm.ShowDialog(this, model, channel.Number - 1) == DialogResult.OK)
                        {
                            ReadAllCurvesAndSettings(model, true);
                            UpdateTrendUnits(model);

                            var memory = channel.Memory.Clone() as ChannelMemory;
                            if (memory != null) 
                            {
                                channel.SetLogTrendTargets(memory);
                            }

                            var name = Path.GetFileNameWithoutExtension(Program.SettingsForm.ProfilePath);
                            UpdateProfileName(channel, name);

                            // take out star indicating changed from file
                            Program.SettingsForm.IsModifiedByFile = false;
                        }

                        Program.SetAllPopupsTopMost(true);
                        _tsConfig.Enabled = true;
                        _rc.Exit();
                    }));
                });
            }
            else
            {
                Program.SetAllPopupsTopMost(true);
                _tsConfig.Enabled = true;
            }
        }


        internal void CloseConfig(bool isSave, CqsChannel channel)
        {
            // Only acts while the settings dialog is visible. The work is queued to the pool and
            // then posted to the UI thread, so it runs after the current message finishes. When
            // isSave is true it applies the same refresh as the OK path in ShowAnalysisSetup, but
            // uses the channel's stored ProfileName. In both cases it restores the button and the
            // popups.
            if (!Program.SettingsForm.Visible)
            {
                return;
            }           

            ThreadPool.QueueUserWorkItem(a => {
                BeginInvoke(new MethodInvoker(() => {
                    if (isSave)
                    {
                        var model = channel.CqsModel;
                        ReadAllCurvesAndSettings(model, true);
                        UpdateTrendUnits(model);

                        var memory = channel.Memory.Clone() as ChannelMemory;
                        if (memory != null) 
                        {
                            channel.SetLogTrendTargets(memory);
                        }

                        UpdateProfileName(channel, channel.ProfileName);
                    }

                    Program.SetAllPopupsTopMost(true);
                    _tsConfig.Enabled = true;
                    _rc.Exit();
                }));
            });
        }

        /// <summary>
        /// A null result from ReadDeviceSettings means the device did not answer, and the method
        /// returns early; the finally block still runs. Creating missing channel tabs must happen
        /// on the UI thread, so Invoke blocks the caller until it finishes. When the caller is
        /// already on the UI thread, Invoke runs the delegate inline. Any exception from the reads
        /// becomes a communication-error status message.
        /// </summary>
        private void ReadAllCurvesAndSettings(CqsDeviceModel model, bool onlysettings)
        {
            try {
                _rc.Enter();
                // proceed only if there is response from device
                if (model.ReadDeviceSettings() != null)
                {
                    this.Invoke(new MethodInvoker(() => {
                        foreach (CqsChannel ch in model.Channels)
                        {
                            // A channel that already has a control is only re-translated. A new
                            // channel gets a tab through AddChannel and is then translated.
                            bool addchannel = true;
                            foreach (ChannelControl cc in _channelControls)
                            {
                                if (cc.CqsChannel == ch)
                                {
                                    addchannel = false;
                                    if (CfmOps.RM != null)
                                        ch.Translate(CfmOps.RM, ResourceManager.CultureInfo);
                                }
                            }

                            if (addchannel)
                            {
                                AddChannel(ch);
                                ch.Translate(CfmOps.RM, ResourceManager.CultureInfo); 
                            }
                        }
                    }));
                }
                else
                    return;

                // Input, output and per-channel settings are read only after the channel tabs
                // exist.
                model.ReadInputSettings();

                model.ReadOutputSettings();

                foreach (CqsChannel ch in model.Channels)
                {
                    ch.ReadChannelSettings();
                }

            }
            catch { NotifyStatus(Program.RM.GetString("CQS_CommError")); }
            finally
            {
                _rc.Exit();
            }
        }

        internal void OnMiniViewExpanded(object sender, EventArgs e)
        {
            // Expects the sender to be a MiniView. Selecting the tab of the matching channel also
            // runs OnTabChannelChanged.
            var mini = sender as MiniView;
            foreach (ChannelControl cc in _channelControls)
            {
                if (mini.CqsChannel == cc.CqsChannel)
                {
                    SetSelectedTab(cc.Parent as TabPage);
                    break;
                }
            }
        }

        private void UpdateTrendUnits(CqsDeviceModel model)
        {
            // Copies the model's RangeUnits into every trend of every channel and repaints each
            // trend.
            for (int i = 0; i < model.ChannelCount; i++)
            {
                CqsChannel channel = model.Channels[i];

                foreach (TrendGraph cv in channel.Trends)
                {
                    cv.RangeUnits = channel.CqsModel.Registry.RangeUnits;
                    cv.Invalidate();
                }
            }
        }

        /// <summary>
        /// Function to set trending graphs dragging lines solely for CQS_Config purposes when no model is passed in
        /// else enable SPC allowed limits dragging.
        /// </summary>
        /// <param name="cqsModel">CQS device model.</param>
        public void SetTrendDraggingLimits(CqsDeviceModel cqsModel = null)
        {
            CqsDeviceModel model;
            if (cqsModel != null)
                model = cqsModel;
            else
                model = CurrentModel;

            if (model == null)
                return;

            for (int i = 0; i < model.ChannelCount; i++)
            {
                CqsChannel channel = model.Channels[i];
                foreach (TrendGraph tg in channel.Trends)
                {
                    // UseGrossChgLimit is true only for a user with the SPC gross-adjust right and
                    // without configuration; otherwise InitialTarget is reset to 0. Either right
                    // allows dragging unless the model has configuration disabled, but only
                    // configuration allows tolerance editing. For example, SPCGrossAdj=true,
                    // Configuration=false and config enabled gives UseGrossChgLimit true, CanDrag
                    // true and EnableTolEdit false.
                    tg.GrossChgLimit = Program.Settings.UserGrossChgLimits;
                    tg.UseGrossChgLimit = Program.User.SPCGrossAdj && !Program.User.Configuration;

                    if (!tg.UseGrossChgLimit)
                        tg.InitialTarget = 0;

                    tg.CanDrag = false;
                    if (!(channel.CqsModel.IsConfigDisabled) && (Program.User.SPCGrossAdj || Program.User.Configuration))
                        tg.CanDrag = true;

                    tg.State.EnableTolEdit = !(channel.CqsModel.IsConfigDisabled) && Program.User.Configuration;
                }
            }
        }

        private void OnPortsChanged()
        {
            // Raised by Program when ports change; OnAddDevice subscribes it when the first model
            // is added. The null test comes before the UI-thread hop so nothing is posted when no
            // device exists.
            if (CurrentModel == null)
            {
                return;
            }

            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(OnPortsChanged));
                return;
            }

            if (CurrentModel.ConnectionArgs == null)
            {
                // check to see the available ethernet connect usb/serial port prompt
                List<CommConnection> connStrings;
                // Rebuilds the connect options for the new set of ports. The prompt condition is
                // checked again after the rebuild, so it reflects any connection made meanwhile.
                Program.GenerateConnectOptions(_ch, out connStrings);

                // only prompt if there is no current connection
                if (CurrentModel.ConnectionArgs == null && !CurrentModel.UserDisconnected && RaiseEvent_PromptToConnect != null)
                    RaiseEvent_PromptToConnect(Program.NameOf(_currentChannel), connStrings);
            }
        }

        public void OnSettingsSave(string saveFile, bool overwrite = false)
        {
            try
            {
                // Loads the profile file saveFile into the current channel through
                // AutoProfiler.LoadProfile. On a multi-channel model the user first confirms the
                // target channel number, and No returns before the cursor changes. The result
                // dialogs are posted, and any exception shows the invalid-file message before the
                // cursor is reset.
                if (CurrentModel.ChannelCount > 1)
                {
                    string msg = string.Empty;
                    var caption = Program.RM.GetString("CQS_PartNumber");
                    msg = Program.RM.GetString("msg_LoadProfilePrompt");
                    msg = string.Format("{0} {1}", msg, _currentChannel.Number);
                    if (MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        return;
                }

                Cursor = Cursors.WaitCursor;

                if (AutoProfiler.LoadProfile(saveFile, CurrentModel, _currentChannel.Number, true) == AutoProfiler.LoadProfileError.None)
                {
                    BeginInvoke(new MethodInvoker(() => CqsMessages.ProfileWritten()));
                }
                else
                {
                    BeginInvoke(new MethodInvoker(() => CqsMessages.CannotWriteProfile()));
                }
            }
            catch { CqsMessages.InvalidFile(); }
            Cursor = Cursors.Default;
        }

        public void ClearConnectionArgs()
        {
            if (CurrentModel != null)
            {
                // UserDisconnected stops OnPortsChanged and CommOffline from prompting again.
                // Arguments are cleared and the failure-prompt flag is reset before polling
                // restarts.
                CurrentModel.UserDisconnected = true;
                _connFailPromptIssued = false;
                CurrentModel.ConnectionArgs = null;
                CurrentModel.StartConnPolling();
            }
        }
        #endregion

        #region Refresh

        /// <summary>
        /// Called to language the GUI into the selected culture.
        /// </summary>
        /// <param name="resources">CQS resources location.</param>
        /// <param name="culture">Culture selected.</param>
        private void Translate(ResourceManager resources, System.Globalization.CultureInfo culture)
        {
            // Sets every menu, button and label text from the resources for the given culture.
            // Several items get a trailing "..." because they open a dialog.
            _tsVersion.Text = resources.GetString("CQS_Version", culture) + ": " + Program.Version;
            _tsLogOpen.Text = resources.GetString("CQS_OpenLogFile", culture) + "...";
            _tsSecurity.Text = resources.GetString("CQS_Security", culture);
            _tsSecurityChangePassword.Text = resources.GetString("CQS_SecurityChangePassword", culture) + "...";
            _tsSecurityManager.Text = resources.GetString("CQS_SecurityManager", culture) + "...";
            _tsSecuritySignIn.Text = resources.GetString("CQS_SecuritySignIn", culture) + "...";
            _tsSecuritySignOut.Text = resources.GetString("CQS_SecuritySignOut", culture) + "...";
            _tsSystem.Text = resources.GetString("CQS_File", culture);
            _tsSystemExit.Text = resources.GetString("CQS_SystemExit", culture);
            _tsSystemNew.Text = resources.GetString("CQS_AddDevice", culture);
            _tsTools.Text = resources.GetString("CQS_Tools", culture);
            _tsOptions.Text = resources.GetString("CQS_Options", culture);
            _tsOptionsProgram.Text = resources.GetString("CQS_ProgramOptions", culture) + "...";
            _tsToolsExporter.Text = resources.GetString("CQS_LogExporter", culture) + "...";
            _tsToolsAutogen.Text = resources.GetString("CQS_ToolsAutogen", culture) + "...";
            _tsViewLanguage.Text = resources.GetString("CQS_ViewLanguage", culture);
            _tsScreenCapture.Text = resources.GetString("CQS_ToolsScreenCap", culture) + "...";
            _tsHelp.Text = resources.GetString("CQS_Help", culture);
            _tsHelpAbout.Text = resources.GetString("CQS_HelpAbout", culture);
            _tsUserGuide.Text = resources.GetString("CQS_CQSViewHelp", culture);
            _tsCfmDevice.Text = resources.GetString("CQS_CqsDevice", culture);
            _tsConfig.Text = resources.GetString("CQS_Config", culture);
            _tsReceive.Text = resources.GetString("CQS_Receive", culture);
            _tsTransmit.Text = resources.GetString("CQS_Transmit", culture);
            _tsName.Text = resources.GetString("CQS_Name", culture);
            // Page 0 is the tiled tab, which the designer adds first and InsertIntoTabs never
            // displaces.
            _tabChannels.TabPages[0].Text = resources.GetString("CQS_Tiled", culture);
            _tsRemoveDevice.Text = resources.GetString("CQS_RemoveDevice", culture);
            _tsLogging.Text = resources.GetString("CQS_Logging", culture);
            _tsLogNew.Text = resources.GetString("CQS_NewLog", culture) + "...";
            _tsLogAppend.Text = resources.GetString("CQS_AppendLog", culture) + "...";
            _tsLogStop.Text = resources.GetString("CQS_StopLog", culture);
            _tsMachineConfig.Text = resources.GetString("CQS_MachConfig", culture);
            _tsConnectDevice.Text = Program.RM.GetString("CQS_Connect", culture) + "...";
            _tsHardwareStatus.Text = resources.GetString("CQS_HardwareStatus", culture) + "...";
            _tsRealtime.Text = resources.GetString("CQS_RealtimeTool", culture) + "...";
            _tsGlobalDefaults.Text = resources.GetString("CQS_FactDef", culture);
            _tsClearCounterAll.Text = resources.GetString("CQS_ClearAllCounters", culture);
            _tsClearCounter.Text = resources.GetString("CQS_ClearCounters", culture);
            _tsClearTrendAll.Text = resources.GetString("CQS_ClearAllTrends", culture);
            _tsClearTrend.Text = resources.GetString("CQS_ClearTrends", culture);

            _tsConfig.ToolTipText = resources.GetString("CQS_Configuration", culture);
            _tsLogging.ToolTipText = resources.GetString("CQS_CreateLogFiles", culture);
            _tsCFM.ToolTipText = resources.GetString("CQS_CqsDevice", culture);
            _tsClear.ToolTipText = resources.GetString("CQS_ClearData", culture);
            _tsMaintenance.ToolTipText = resources.GetString("CQS_HardwareTools", culture);
            _tbPopupMode.ToolTipText = resources.GetString("CQS_PopupMode", culture);
            // The popup button is hidden while popups are disabled in settings.
            _tbPopupMode.Visible = !(Program.Settings.IsPopupDisabled);

            // Device texts are re-translated only when a channel is chosen. Otherwise only the
            // title is reset to the product name.
            if (CurrentChannel != null && CurrentModel != null)
            {
                lock (_models)
                {
                    foreach (CqsDeviceModel m in _models)
                    {
                        m.Translate(resources, culture);
                    }
                }

                foreach (ChannelControl cc in _channelControls)
                {
                    cc.Translate(resources, culture);
                }

                if (CurrentModel != null)
                {
                    var connected = CurrentModel.Connected;
                }

                // Rebuilds the profile title, the window title and the log status so they appear
                // in the new language.
                UpdateProfileName(CurrentChannel, CurrentChannel.ProfileName);
                UpdateText(true, true);
                OnLogStateChanged(CurrentModel, CurrentModel.State.LogState);
            }
            else
            {
                UpdateText(false, false);
            }

            // Assigns the current user back to itself so the Program.User setter runs again for
            // the same user.
            if (Program.User != null)
                Program.User = Program.User;

            // Each translation restarts the hourly history check unless auto log is disabled.
            if (!Program.Settings.DisableAutoLog)
                LoggerTimeCheck();
        }
        #endregion

        #region LoggerTimeCheck

        public void LoggerTimeCheck(bool start = true)
        {
            if (start)
            {
                // Starting disposes the previous timer and creates one with 1000*60*60 = 3,600,000
                // ms. The check runs once at once on the caller's thread, then hourly on pool
                // threads. Stopping disposes the timer and leaves the field null.
                if (_timeDateCheck != null)
                    _timeDateCheck.Dispose();
                _timeDateCheck = new System.Timers.Timer(1000 * 60 * 60); // Every Hour
                _timeDateCheck.Elapsed -= OnTimeDateCheck;
                _timeDateCheck.Elapsed += OnTimeDateCheck;
                OnTimeDateCheck(this, null);
                _timeDateCheck.Start();
            }
            else
            {
                _timeDateCheck.Stop();
                _timeDateCheck.Dispose();
                _timeDateCheck = null;
            }
        }

        private void OnTimeDateCheck(object sender, ElapsedEventArgs e)
        {
            // Runs Program.ClearBackgroundHistoryByDate once for each timer tick, and once
            // directly when LoggerTimeCheck starts.
            Program.ClearBackgroundHistoryByDate();
        }
        #endregion

        #region UpdateProfileName

        internal void UpdateProfileName(CqsChannel channel, string profileName)
        {
            // Callable from worker threads (for example the pool item in BeginSendTolerances), so
            // it re-posts itself onto the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => UpdateProfileName(channel, profileName)));
                return;
            }

            var matches = false;
            channel.ProfileName = profileName;
            // A null or empty name shows the "no current profile" text and marks the title as not
            // matching. Otherwise the part-number label and the name are joined with ":  ".
            matches = !String.IsNullOrEmpty(profileName);

            string currentProfileTitle;
            if (!matches)
            {
                currentProfileTitle = Program.RM.GetString("CQS_NoCurrentProfile");
            }
            else
            {
                currentProfileTitle = String.Format("{0}:  {1}", Program.RM.GetString("CQS_PartNumber"), profileName);
            }

            ChannelControl cc = null;
            cc = GetChannelControl(channel.CqsModel.Id, channel.Number);
            if (cc != null)
            {
                // The popup's control is cast to MiniView, which is the type ShowPopup creates.
                // Free-standing miniviews in Program.Miniviews get the same name.
                cc.UpdatedProfileTitle(currentProfileTitle, matches);
                if (cc.PopupForm != null)
                    ((MiniView)cc.PopupForm.PopupControl).UpdatedProfileTitle(profileName);
            }

            foreach (MiniView mini in Program.Miniviews.FindAll(m => m.CqsChannel == channel))
                mini.UpdatedProfileTitle(profileName);
        }
        #endregion

        #region Log

        internal void OnLogNew(object sender, EventArgs e)
        {
            Program.SaveFileDialog.Filter = "CQSView Database|*.cqs";
            Program.SaveFileDialog.FileName = CurrentChannel.ProfileName;

            // Falls back to the personal documents folder when no log folder is saved.
            if (String.IsNullOrEmpty(Program.Settings.LogFolderPath))
            {
                Program.Settings.LogFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            Program.SaveFileDialog.InitialDirectory = Program.Settings.LogFolderPath;
            if (Program.SaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                var path = Program.SaveFileDialog.FileName;
                // A false result from Paths.Add shows the path-in-use message, as it does in
                // OnLogAppend. An existing file is deleted so the new log starts empty; if the
                // delete fails, the method shows the message and returns. After the log starts,
                // the folder is remembered and every channel control of the current model enters
                // log mode.
                if (Paths.Add(path))
                {
                    if (File.Exists(path))
                    {
                        try
                        {
                            File.Delete(path);
                        }
                        catch
                        {
                            CqsMessages.PathAlreadyInUse();
                            return;
                        }
                    }

                    CurrentModel.LogStart(path, CurrentChannel, false);
                    Program.Settings.LogFolderPath = Path.GetDirectoryName(path);
                    foreach (ChannelControl ch in _channelControls)
                    {
                        if (ch.CqsChannel.CqsModel == CurrentModel)
                            ch.StartLogMode();
                    }
                }
                else
                {
                    CqsMessages.PathAlreadyInUse();
                }
            }
        }

        internal void OnLogAppend(object sender, EventArgs e)
        {
            Program.OpenFileDialog.Filter = "CQSView Database|*.cqs";
            Program.OpenFileDialog.FileName = "";
            if (String.IsNullOrEmpty(Program.Settings.LogFolderPath))
            {
                Program.Settings.LogFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            Program.OpenFileDialog.InitialDirectory = Program.Settings.LogFolderPath;

            if (Program.OpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                var path = Program.OpenFileDialog.FileName;

                // The file is reserved in Paths before the compatibility check. AppendLogCheck
                // releases it again when the file does not match.
                if (Paths.Add(path))
                {
                    if (AppendLogCheck(CurrentModel, path) == false)
                        CqsMessages.IncompatibleLog();
                }
                else
                {
                    CqsMessages.PathAlreadyInUse();
                }
            }
        }

        private bool AppendLogCheck(CqsDeviceModel model, string path)
        {
            bool compatible = true;
            // An empty log (count 0) is always accepted. Otherwise the file must match the model's
            // protocol version. When it does not match, the path reservation is released and no
            // control enters log mode.
            if (CqsDbLog.Count(path) > 0)
                compatible = CqsDbLog.IsLogFileCompatible(path, model.ProtocolVersion);

            if (compatible)
                model.LogAppend(path);
            else
                Paths.Remove(path);

            foreach (ChannelControl ch in _channelControls)
            {
                if (compatible && ch.CqsChannel.CqsModel == model)
                    ch.StartLogMode();
            }

            return compatible;
        }

        internal void OnLogClose(object sender, EventArgs e)
        {
            var model = CurrentModel;
            // The path is released before logging stops, so the same file can be picked again at
            // once.
            Paths.Remove(model.LogPath);
            model.LogStop(true, false);
        }

        private void OnLogStateChanged(object sender, CfmLogState state)
        {
            // Every channel control gets the new log state, not only those of the sender model.
            UpdateLogButtons(state);

            foreach (ChannelControl ch in _channelControls)
            {
                ch.SetLogMode(state);
            }

            var model = sender as CqsDeviceModel;
            if (model != null) 
            {
                var path = Path.GetFileName(model.LogPath);
                switch (state)
                {
                    case CfmLogState.Off: 
                        _tsLogStatus.Text = Program.RM.GetString("CQS_LogStatusOff");

                        // Skipped while closing, because the active channel control may already be
                        // going away.
                        if (!_closing && ActiveChannelControl != null)
                        {
                            ActiveChannelControl.ShowCommentGroup(false);
                        }

                        break;
                    case CfmLogState.On:
                        _tsLogStatus.Text = String.Format("{0}  [ {1} ]", Program.RM.GetString("CQS_LogStatusOn"), path);

                        if (ActiveChannelControl != null)
                        {
                            ActiveChannelControl.ShowCommentGroup(true);
                        }

                        break;
                }
            }
            else 
            {
                // A sender that is not a device model leaves the log status blank.
                _tsLogStatus.Text = "";
            }

        }
        #endregion

        #region UpdateText

        private void UpdateText(bool isDeviceExist = true, bool isConnected = true)
        {
            // With no device, the title is just the product name. Otherwise it appends " | ", the
            // device label, the model id, " : ", the channel label and the channel number,
            // followed by " : " and the endpoint when connected. For example, model 3, channel 2
            // on serial appends "... 3 : ... 2 : " plus the COM port name. Other connection types
            // add " : " with no endpoint.
            Text = Application.ProductName;
            if (!isDeviceExist)
                return;

            Text = Text;
            var sb = new System.Text.StringBuilder();
            sb.Append(" | ");
            sb.Append(Program.RM.GetString("CQS_CqsDevice"));
            sb.Append(" ");
            sb.Append(CurrentModel.Id);
            sb.Append(" : ");
            sb.Append(Program.RM.GetString("CQS_Channel"));
            sb.Append(" ");
            sb.Append(_currentChannel.Number);

            if (isConnected)
            {
                var cea = CurrentModel.ConnectionArgs;
                if (cea != null)
                {
                    sb.Append(" : ");
                    switch (cea.ConnectionType)
                    {
                        case ConnectionType.Ethernet:
                            sb.Append(cea.ConnectionInfo.IPAddress.ToString());
                            break;
                        case ConnectionType.Serial:
                            sb.Append(cea.ConnectionInfo.ComPort);
                            break;
                        case ConnectionType.USB:
                            sb.Append(cea.ConnectionInfo.UsbSerialNumber);
                            break;
                    }
                }
            }

            Text += sb.ToString();
        }
        #endregion

        #region Private Help Methods

        public void OnHelpAbout(object sender, EventArgs e)
        {
            string fw = string.Empty;
            // The firmware text is filled only once device settings have been read; otherwise it
            // is empty.
            if (_currentChannel != null && _currentChannel != null && _currentChannel.CqsModel.Memory.DeviceSettings != null)
                fw = _currentChannel.CqsModel.Memory.DeviceSettings.Firmware;

            using (AboutForm aboutBox = new AboutForm(Application.ProductName, fw, false, CqsViewRegistry.Interop2))
            {
                aboutBox.StartPosition = FormStartPosition.CenterParent;
                aboutBox.ShowDialog();
            }
        }

        private void OnLogNewHandler(object sender, EventArgs e)
        {
            OnLogNew(sender, e);
        }

        private void OnLogAppendHandler(object sender, EventArgs e)
        {
            OnLogAppend(sender, e);
        }

        private void OnLogCloseHandler(object sender, EventArgs e)
        {
            OnLogClose(sender, e);
        }

        private void OnDeviceName(object sender, EventArgs e)
        {
            if (!Program.User.Connection && CqsViewRegistry.Interop2)
            {
                Interop2.TriggerEvent(EventCode.NotAuthorized, Program.RM.GetString("CQS_NotAuthEditName"));
                return;
            }

            if (Program.CheckAuthorization(Program.User.Connection))
            {
                // The menu item is disabled while the name editor is open so it cannot be opened
                // twice.
                _tsName.Enabled = false;
                Program.EditName(_currentChannel);
                _tsName.Enabled = true;
            }
        }

        private void OnMachConfig(object sender, EventArgs e)
        {
            if (!Program.User.Configuration && CqsViewRegistry.Interop2)
            {
                Interop2.TriggerEvent(EventCode.NotAuthorized, Program.RM.GetString("CQS_NotAuthConfiguration"));
                return;
            }

            if (Program.CheckAuthorization(Program.User.Configuration))
            {
                // Works like ShowAnalysisSetup without the device read: the model is captured on a
                // pool thread and the dialog is posted to the UI thread with a zero-based channel
                // index. The button and the popups are restored when the dialog closes.
                _tsMachineConfig.Enabled = false;
                Program.SetAllPopupsTopMost(false);

                _rc.Enter();
                ThreadPool.QueueUserWorkItem(a => {
                    var model = CurrentModel;
                    BeginInvoke(new MethodInvoker(() => {
                        Program.MachConfigForm.ShowDialog(this, model, _currentChannel.Number - 1);

                        Program.SetAllPopupsTopMost(true);
                        _tsMachineConfig.Enabled = true;
                        _rc.Exit();
                    }));
                });
            }
            else
            {
                Program.SetAllPopupsTopMost(true);
                _tsMachineConfig.Enabled = true;
            }
        }

        private void OnConnectDevice(object sender, EventArgs e)
        {
            var confirmDisconnect = false;

            if (!Program.User.Connection && CqsViewRegistry.Interop2)
            {
                Interop2.TriggerEvent(EventCode.NotAuthorized, Program.RM.GetString("CQS_NotAuthSetConnection"));
                return;
            }

            if (Program.CheckAuthorization(Program.User.Connection))
            {
                // Acts as a connect/disconnect toggle. If connected, the user must confirm; on Yes
                // the arguments are cleared, auto-connect is enabled, and the model goes offline.
                // If arguments exist but the model is not connected, the pending arguments are
                // dropped and the model goes offline, which prompts. With no arguments it just
                // clears the user-disconnect flag and goes offline. A No on the confirmation
                // changes nothing.
                if (CurrentModel.ConnectionArgs != null)
                {
                    if (CurrentModel.Connected)
                        confirmDisconnect = (CqsMessages.DisconnectCFM() == DialogResult.Yes);
                    else
                    {
                        CurrentModel.UserDisconnected = false;
                        CurrentModel.ConnectionArgs = null;
                    }

                    if (confirmDisconnect)
                    {
                        ClearConnectionArgs();
                        CurrentModel.Registry.AC.Enabled = true;
                    }
                }
                else
                    CurrentModel.UserDisconnected = false;

                if ((confirmDisconnect || !CurrentModel.Connected))
                {
                    _connFailPromptIssued = false;

                    Program.DestroyStatusBox(this);

                    CommOffline(CurrentModel);
                }
            }
        }

        private void OnDeviceRemove(object sender, EventArgs e)
        {
            var confirm = false;
            var noCommSelected = false;

            if (!Program.User.Connection && CqsViewRegistry.Interop2)
            {
                Interop2.TriggerEvent(EventCode.NotAuthorized, Program.RM.GetString("CQS_NotAuthRemoveDevice"));
                return;
            }

            // OnPromptToConnect passes the string "NoCommSelected" as the sender when the user
            // cancels. That path skips the purge confirmation and only stops polling.
            var s = sender as string;
            if (s != null)
                noCommSelected = (s == "NoCommSelected");

            if (Program.CheckAuthorization(Program.User.Connection))
            {
                if (!noCommSelected)
                {
                    // The registry is captured before RemoveSelectedDevice disposes the model. It
                    // is deleted only after the removal succeeds.
                    var registry = CurrentChannel.CqsModel.Registry;
                    
                    if (CqsMessages.SurePurgeDevice() == DialogResult.Yes)
                    {
                        if (RemoveSelectedDevice())
                        {
                            confirm = true;
                            registry.Delete();
                        }
                    }
                }

                if (noCommSelected || confirm)
                {
                    Program.StopPolling();
                    if (confirm)
                        EnableCommandBar(false, false, false);
                }

                // Resets the window title to the product name.
                UpdateText(false);
            }
        }

        private void OnHardwareStatus(object sender, EventArgs e)
        {
            // Skipped when the model is already polling hardware. Traffic listeners and connection
            // polling stay off while the hardware dialog is modal, and both are restored in
            // reverse order afterwards.
            if (!_currentChannel.CqsModel.HardwarePolling)
            {
                Program.SetAllPopupsTopMost(false);
                ClearListeners(_currentChannel.Connection);
                    
                CurrentModel.StopConnPolling();

                using(HardwareForm hf = new HardwareForm(_currentChannel.CqsModel))
                { 
                    hf.StartPosition = FormStartPosition.CenterScreen;
                    hf.ShowDialog();
                }

                InitializeListeners(_currentChannel.Connection);
                CurrentModel.StartConnPolling();

                Program.SetAllPopupsTopMost(true);
            }
        }

        private void OnGlobalDefaults(object sender, EventArgs e)
        {
            ResetToDefaults(sender, e);
        }

        private void OnUserGuide(object sender, EventArgs e)
        {
            Program.OpenHelpManual();
        }

        public bool RemoveSelectedDevice()
        {
            // "Tile View" tab selected?
            if (_tabChannels.SelectedTab == _tpTiled)
            {
                CqsMessages.CannotDeleteTiled();
                return false;
            }

            // The tab-change handler is detached while the model is disposed, so tab removals do
            // not run OnTabChannelChanged during the teardown. It is reattached before returning.
            _tabChannels.SelectedIndexChanged -= OnTabChannelChanged;

            (_tabChannels.SelectedTab.Tag as ChannelControl).CqsChannel.CqsModel.Dispose();

            // Disposing the model runs its Disposed handler, which removes it from _models. With
            // none left the tabs are hidden; otherwise the last tab is selected and the handler is
            // called by hand because it was detached.
            if (_models.Count == 0)
            {
                _tabChannels.Hide();
            }
            else
            {
                // go to last tab page to view device that was there before
                _tabChannels.SelectedIndex = (_tabChannels.TabCount - 1);
                OnTabChannelChanged(_tabChannels, null);
            }
            _tabChannels.SelectedIndexChanged += OnTabChannelChanged;

            return true;
        }

        internal void OnTabChannelChanged(object ctrl, EventArgs e)
        {
            var tc = ctrl as TabControl;
            if (tc == null)
                return;

            // Index 0 is the tiled tab. Channel controls get their parts back and trend dragging
            // is switched off, then the old tiles are disposed; each Dispose removes the tile from
            // the panel, so the while loop ends.
            if (tc.SelectedIndex == 0)// Tiled Mode
            {
                lock (_channelControls)
                {
                    foreach (ChannelControl cc in _channelControls)
                    {
                        cc.RestoreParentControls();
                        for (int i = 0; i < cc.CqsChannel.Trends.Count; i++)
                            cc.CqsChannel.Trends[i].CanDrag = false;
                    }
                }

                while (_tableTiled.Controls.Count > 0)
                    _tableTiled.Controls[0].Dispose();

                // More than four tabs (the tiled tab plus four or more channels) uses fixed
                // 160x280 miniviews in a scrolling row. Fewer tabs use TileContainers with status
                // overlays, flagged when a run curve exists and its test did not pass, and then
                // sized by OnTableTiledResized.
                if (tc.TabCount > HorizontalCountThreshold)
                { // show containers in one row
                    _tableTiled.AutoScroll = true;
                 
                    for (int i = 1; i < tc.TabCount; i++)
                    {
                        var channelControl = tc.TabPages[i].Tag as ChannelControl;
                        var mini = Program.InitializeNewMiniview(channelControl.CqsChannel);

                        mini.Expanded += OnMiniViewExpanded;
                        mini.Size = new Size(160, 280);
                        _tableTiled.Controls.Add(mini);
                    }
                }
                else
                { // show containers in two rows
                    _tableTiled.AutoScroll = false;
                
                    for (int i = 1; i < tc.TabCount; i++)
                    {
                        var cc = tc.TabPages[i].Tag as ChannelControl;
                        var container = new TileContainer(cc.CqsChannel);
                        var flagTP = cc.CqsChannel.Memory.RunCurve != null && cc.CqsChannel.Memory.RunCurve.TestResult != TestResult.Pass;
                        cc.CqsChannel.CurveImage.AddStatusPictureBoxCtrls(flagTP, cc.CqsChannel.IsSensorConnected());
                        _tableTiled.Controls.Add(container);
                    }

                    OnTableTiledResized(_tableTiled, null);
                }
            }
            else
            {
                // On a channel tab, overlays are removed and drag rules are reapplied for every
                // channel. The current channel becomes the one on the selected tab, and the
                // profile title, connect menu and window title are refreshed.
                _tsSideBarMenu.Enabled = true;

                foreach (ChannelControl cc in _channelControls)
                {
                    cc.RestoreParentControls();
                    cc.CqsChannel.CurveImage.RemoveStatusPictureBoxCtrls();
                    SetTrendDraggingLimits(cc.CqsChannel.CqsModel);
                }

                if (tc.SelectedTab.Controls.Count > 0)
                {
                    _currentChannel = (tc.SelectedTab.Controls[0] as ChannelControl).CqsChannel;
                    UpdateProfileName(_currentChannel, _currentChannel.ProfileName);
                    SetConnectMenuText();
                    UpdateText();
                }
            }

            SetForTileMode(tc.SelectedTab == _tpTiled);
            // CurrentModel must be non-null here. On the tiled tab it is the model of the channel
            // chosen last.
            EnableCommandBar(CurrentModel.Connected, true, tc.SelectedTab == _tpTiled);
        }

        private void SetForTileMode(bool tiled)
        {
            // Only stores the model's config-disabled flag in IsConfigDisabled.
            ShowHideConfig(CurrentModel.IsConfigDisabled);

            // Runs before EnableCommandBar in OnTabChannelChanged, so EnableCommandBar's later
            // values for hardware status and global defaults win. Only the remove-device item
            // keeps the value set here.
            UpdateMonitorMenus(!tiled);
            UpdateClearOptions(!tiled);

            if (!tiled)
            {
                OnLogStateChanged(CurrentModel, CurrentModel.State.LogState);
            }
        }

        internal void EnableCommandBar(bool connected, bool enable = true, bool tiled = false)
        {
            // For example, connected=false, enable=true and tiled=false enables config, logging,
            // the device menu, maintenance, popup mode and connect. Clear, hardware status and
            // global defaults stay off, and _tsName follows only tiled.
            _tsConfig.Enabled = enable && !tiled;
            _tsLogging.Enabled = enable;
            _tsCFM.Enabled = enable && !tiled;
            _tsClear.Enabled = enable && connected;
            _tsHardwareStatus.Enabled = enable && connected && !tiled;
            _tsGlobalDefaults.Enabled = enable && connected && !tiled;
            _tsMaintenance.Enabled = enable;
            _tbPopupMode.Enabled = enable;
            _tsConnectDevice.Enabled = enable;
            _tsName.Enabled = !tiled;
        }

        internal void ShowHideConfig(bool disableConfig)
        {
            IsConfigDisabled = disableConfig;
        }

        internal void UpdateMonitorMenus(bool enabled)
        {
            _tsHardwareStatus.Enabled = enabled;
            _tsGlobalDefaults.Enabled = enabled;
            _tsRemoveDevice.Enabled = enabled;        
        }

        internal void UpdateClearOptions(bool value)
        {
            _tsClearCounter.Enabled = value;
            _tsClearTrend.Enabled = value;
        }

        internal void UpdateLogButtons(bool value)
        {
            _tsLogAppend.Enabled = value;
            _tsLogNew.Enabled = value;
            _tsLogStop.Enabled = value;
        }

        internal void UpdateLogButtons(CfmLogState state)
        {
            // While logging, only Stop is available; New and Append are available only when
            // logging is off.
            _tsLogStop.Enabled = state != CfmLogState.Off;
            _tsLogAppend.Enabled = state == CfmLogState.Off;
            _tsLogNew.Enabled = state == CfmLogState.Off;
        }

        public bool ResetToDefaults(object sender, EventArgs e)
        {
            // Returns true only after the user confirms the reset. The active channel control
            // resets the device, all memory is re-read synchronously, trend targets are refreshed
            // from a clone of channel memory, and the profile name is cleared.
            if (!Program.User.ResetDefaults && CqsViewRegistry.Interop2)
            {
                Interop2.TriggerEvent(EventCode.NotAuthorized, Program.RM.GetString("CQS_NotAuthResetToDefaults"));
                return false;
            }

            if (Program.CheckAuthorization(Program.User.ResetDefaults))
            {
                if (CqsMessages.ResetAllDefaults() == DialogResult.Yes)
                {
                    // reset device
                    var cc = ActiveChannelControl;
                    if (cc != null)
                    {
                        cc.OnResetDefaults(null, null);
                    }

                    // read all memory again
                    ReadAllCurvesAndSettings(CurrentModel, false);

                    var memory = CurrentChannel.Memory.Clone() as ChannelMemory;
                    if (memory != null)
                    {
                        CurrentChannel.SetLogTrendTargets(memory);

                        foreach (TrendGraph tg in CurrentChannel.Trends)
                            tg.Invalidate();
                    }

                    UpdateProfileName(CurrentChannel, "");
                        
                    return true;
                }
            }

            return false;
        }

        internal void RefreshLabels()
        {
            // Marshals to the UI thread, then updates tab names and refreshes every popup.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(RefreshLabels));
                return;
            }

            SynchronizeTabNames();

            foreach (var popup in Program.FindPopups())
                popup.Refresh();
        }

        internal void SynchronizeTabNames()
        {
            foreach (TabPage tp in _tabChannels.TabPages)
            {
                // The tiled tab has no ChannelControl in its Tag and is skipped.
                var channelContainer = tp.Tag as ChannelControl;
                if (channelContainer != null)
                {
                    tp.Text = Program.NameOf(channelContainer.CqsChannel);
                    channelContainer.CqsChannel.CurveImage.Invalidate();
                }
            }
        }
        #endregion

        #region Win - Common events

        private void OnModelStatusPoll(object sender, PollStatus status)
        {
            var model = sender as CqsDeviceModel;

            // if device has been unplugged and firing a poll failed event, check if there is a port disconnection
            if (status == PollStatus.Failed)
            {
                var cea = model.ConnectionArgs;
                if (cea != null)
                {
                    if (cea.ConnectionType == ConnectionType.Serial)
                    {
                        SerialConnection.PortExists(cea.ConnectionInfo.ComPort);
                    }
                }

                // A poll failure with ConnectError.Reconnect shows a fatal message box; the
                // application does not try to reconnect here.
                if (model.ConnError == ConnectError.Reconnect)
                {
                    MessageBox.Show("USB device connection has been lost causing an unexpected fatal error. Please restart CQSView to re-establish connections.", 
                    "CQSView Error Detected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void OnModelConnectionStateChanged(object sender, ConnectionStateEventArgs e)
        {
            // ConnectionArgs is dereferenced in the AlreadyInUse, DeviceNumber and ConnectFailed
            // branches, so those errors expect arguments to be set.
            var model = sender as CqsDeviceModel;
            var cea = model.ConnectionArgs;
            var msg = "";

            switch (e.ConnectionState)
            {
                case ConnectionState.Disconnected:
                    switch (e.ConnectError)
                    {
                        case ConnectError.CommNotSelected:
                            // purposely no retries
                            break;

                        case ConnectError.AlreadyInUse:
                            // purposely no retries
                            cea.ConnectRetryCount++;
                            // The count was just incremented, so this test is always true: the
                            // first AlreadyInUse disconnect prompts and the count is reset.
                            if (cea.ConnectRetryCount > 0) { 
                                msg = Program.RM.GetString("msg_AlreadyInUse");
                                PromptCommFailStatusBox(model, msg);
                                cea.ConnectRetryCount = 0;
                            }
                            break;

                        case ConnectError.DeviceNumber:
                            cea.ConnectRetryCount++;
                            // DeviceNumber and ConnectFailed prompt on the sixth consecutive
                            // failure (count 6 > 5), then reset the count to 0, so a lasting fault
                            // prompts every sixth attempt.
                            if (cea.ConnectRetryCount > 5) {
                                msg = Program.RM.GetString("msg_ConnectionInvalid");
                                PromptCommFailStatusBox(model, msg);
                                cea.ConnectRetryCount = 0;
                            }
                            break;

                        case ConnectError.ConnectFailed:
                            cea.ConnectRetryCount++;
                            if (cea.ConnectRetryCount > 5)
                            {
                                msg = Program.RM.GetString("msg_ConnectionInvalid");
                                PromptCommFailStatusBox(model, msg);
                                cea.ConnectRetryCount = 0;
                            }
                            break;
                    }
                    break;

                case ConnectionState.Ready:

                    if (CqsViewRegistry.Interface || CqsViewRegistry.Interop2)
                    {
                        if (CqsViewRegistry.Interop2)
                            Interop2.TriggerEvent(model, EventCode.DeviceConnected);
                    }

                    // On Ready the failure prompt is cleared and CommOnline is posted. Settings
                    // are then read on this thread before the UI updates are posted.
                    _connFailPromptIssued = false;
                    Program.DestroyStatusBox(this);
                    CommOnline(model);
                    _rc.Enter();
                    ReadAllCurvesAndSettings(model, false);
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        EnableCommandBar(model.Connected);
                        _tsSideBarMenu.Visible = true;
                        foreach (CqsChannel ch in model.Channels)
                        {
                            ch.EnabledTrends(ch.IsBasicMode, true);
                        }

                        // If the registry names an existing log file, logging resumes by appending
                        // to it through the same compatibility check as OnLogAppend.
                        var logPath = model.Registry.LogPath;
                        if (!String.IsNullOrEmpty(logPath) &&
                            File.Exists(logPath))
                        {
                            Paths.Add(logPath);
                            AppendLogCheck(model, logPath);
                        }

                        if (Program.Settings.IsPopupModeEnabled && Program.Settings.AutoStartupPopupMode)
                        {
                            OnPopupMode(null, null);
                        }
                    }));
                    _rc.Exit();
                    break;

                case ConnectionState.NotResponding:
                    msg = Program.RM.GetString("msg_NotResponding");
                    PromptCommFailStatusBox(model, msg);
                    break;

                default:
                    break;
            }

            // Runs for every state change so the connect menu always shows the current endpoint.
            SetConnectMenuText();
        }

        internal void OnPopupMode(object sender, EventArgs e)
        {
            // The window is minimized in both cases. Popups are shown and the enabled state is
            // saved only when popups are not disabled.
            if (Program.Settings.IsPopupDisabled)
            {
                WindowState = FormWindowState.Minimized;
                return;
            }

            WindowState = FormWindowState.Minimized;

            Program.Settings.IsPopupModeEnabled = true;
            Program.Settings.Save();

            Program.ShowAllPopups(true);
            Program.SetAllPopupsTopMost(true);

            if (CqsViewRegistry.Interop2)
                Interop2.TriggerEvent(EventCode.PopupMode, "");
        }

        private void PromptCommFailStatusBox(CqsDeviceModel model, string status)
        {
            var cea = model.ConnectionArgs;

            if (cea != null) 
            {
                if (!_connFailPromptIssued)
                {
                    // Builds "<channel 1 name> & <channel 2 name>: <status> [<endpoint>]". The
                    // endpoint is the COM port, else the USB serial number, else the IP address.
                    // For example, channels A and B on COM3 give "A & B: <status> [COM3]". Once a
                    // box is shown, later calls only re-prompt it.
                    var names = new System.Text.StringBuilder();
                    names.Append(Program.NameOf(model.Channels[0]));
                    if (model.Channels.Count > 1) {
                        names.Append(" & ");
                        names.Append(Program.NameOf(model.Channels[1]));
                    }

                    names.Append(": ");

                    var msg = names.ToString();

                    var suffix = "";
                    if (!String.IsNullOrEmpty(cea.ConnectionInfo.ComPort))
                        suffix = cea.ConnectionInfo.ComPort;
                    else if (!String.IsNullOrEmpty(cea.ConnectionInfo.UsbSerialNumber))
                        suffix = cea.ConnectionInfo.UsbSerialNumber;
                    else if (!String.IsNullOrEmpty(cea.ConnectionInfo.IPAddress.ToString()))
                        suffix = cea.ConnectionInfo.IPAddress.ToString();

                    if (!(String.IsNullOrEmpty(suffix)))
                        suffix = " [" + suffix + "]";

                    _connFailPromptIssued = Program.ShowConnectionStatusBox(this, model, msg + status + suffix);
                }

                if (_connFailPromptIssued)
                {
                    Program.RepromptMsgBox(this);
                }
            }
        }

        private void CommOnline(CqsDeviceModel model)
        {
            // Marshals to the UI thread. It attaches traffic listeners, clears any status box, and
            // updates the title and connect menu. The firmware text is shown only when device
            // settings are available.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<CqsDeviceModel>(CommOnline), model);
                return;
            }

            InitializeListeners(model.Connection);
            Program.DestroyStatusBox(this);

            _connFailPromptIssued = false;
            UpdateText();
            SetConnectMenuText();

            if (model.Memory.DeviceSettings != null)
            {
                _tsFirmware.Text = "FW: " + model.Memory.DeviceSettings.Firmware;
                _tsVersion.Text = string.Format("CQS {0}: {1}  FW: {2}", Program.RM.GetString("CQS_Version"), Program.Version, model.Memory.DeviceSettings.Firmware);
            }

            _tsHardwareStatus.Enabled = true;
        }

        internal void CommOffline(CqsDeviceModel model)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<CqsDeviceModel>(CommOffline), model);
                 return;
            }

            // only prompt if there is no current connection
            _connStrings.Clear();
            // The connect options are rebuilt before the prompt condition is checked, and are
            // stored in _connStrings for the deferred splash-screen prompt.
            List<CommConnection> connStrings;
            Program.GenerateConnectOptions(_ch, out connStrings);

            ClearListeners(model.Connection);

 	        // When the given model has no connection, any stale arguments on the current model are
 	        // cleared, so the title and connect menu show it as unconnected.
 	        if (model.Connection == null && CurrentModel.ConnectionArgs != null)
                CurrentModel.ConnectionArgs = null;

	        CurrentModel.TriggerPollStatusEvent(PollStatus.Disconnected);

	        UpdateText(true, false);
	        SetConnectMenuText();
	        // With the default arguments this keeps the non-connection items enabled and disables
	        // only clear, hardware status and global defaults.
	        EnableCommandBar(false);

            _connStrings = connStrings;

	        // Prompts when the current model has no arguments and was not disconnected by the
	        // user, or whenever the user has not chosen a connection. While the splash screen is
	        // visible, the prompt waits for the splash's Disposed event instead.
	        if ((CurrentModel.ConnectionArgs == null && !CurrentModel.UserDisconnected) || !CurrentModel.IsUserConnSelected) 
            {
	            if (Program.SplashForm != null && Program.SplashForm.Visible)
	            {
  	                Program.SplashForm.Disposed += OnSplashFormDisposed;
		            return;
	            }

	            if (RaiseEvent_PromptToConnect != null)
	                RaiseEvent_PromptToConnect(Program.NameOf(_currentChannel), connStrings);
	        }

        }

        private void SetConnectMenuText()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetConnectMenuText()));
                return;
            }

            string connStr = "";
     	    if (CurrentModel.ConnectionArgs != null)
            {
      	        // The endpoint is the COM port, else the IP address, else the USB serial number,
      	        // shown in parentheses after the disconnect text.
      	        if (CurrentModel.ConnectionArgs.ConnectionInfo.ComPort != null)
      		        connStr = CurrentModel.ConnectionArgs.ConnectionInfo.ComPort;
      	        else if (CurrentModel.ConnectionArgs.ConnectionInfo.IPAddress != null)
                    connStr = CurrentModel.ConnectionArgs.ConnectionInfo.IPAddress.ToString();
                else if (CurrentModel.ConnectionArgs.ConnectionInfo.UsbSerialNumber != null)
                    connStr = CurrentModel.ConnectionArgs.ConnectionInfo.UsbSerialNumber.ToString();

      	        if (!String.IsNullOrEmpty(connStr))
        	        connStr = " (" + connStr + ")";
           
                _tsConnectDevice.Image = Properties.Resources.disconnect;
                _tsConnectDevice.Text = Program.RM.GetString("CQS_CommDisconnect", ResourceManager.CultureInfo) + connStr;
            }
            else
            {
                _tsConnectDevice.Image = Properties.Resources.connect;
                _tsConnectDevice.Text = Program.RM.GetString("CQS_Connect", ResourceManager.CultureInfo) + "...";
            }
        }

        #endregion
        #region Win - Connection Event

        public void InitializeListeners(Connection c)
        {
            if (c != null)
            {
                // Clearing first keeps repeated calls (each Ready, and the return from the
                // hardware dialog) from stacking handlers. Removing a handler that was never added
                // has no effect.
                ClearListeners(c);
                c.RawDataReceived += OnRawDataReceived;
                c.RawDataSent += OnRawDataSent;
            }
        }

        public void ClearListeners(Connection c)
        {
            if (c != null)
            {
                c.RawDataReceived -= OnRawDataReceived;
                c.RawDataSent -= OnRawDataSent;
            }
        }

        private void OnRawDataReceived(object sender, BufferEventArgs e)
        {
            if (!_closing)
            {
                // The first event sets the red bullet and does not start the timer. A later event,
                // arriving while the label is red, restarts it. For example, packets at 0 ms and
                // 100 ms leave the label red until about 350 ms, when the timer posts the white
                // bullet.
                if (_tsReceive.Image != _imgred)
                {
                    try
                    {
                        BeginInvoke(_delInvokedReceive, _imgred);
                    }
                    catch { }
                }
                else
                {
                    _timerReceive.Stop();
                    _timerReceive.Start();
                }
            }
        }

        private void OnRawDataSent(object sender, BufferEventArgs e)
        {
            if (!_closing)
            {
                // Same scheme as OnRawDataReceived, with the green bullet and the transmit timer.
                if (_tsTransmit.Image != _imggreen)
                {
                    try
                    {
                        BeginInvoke(_delInvokedTransmit, _imggreen);
                    }
                    catch { }
                }
                else
                {
                    _timerTransmit.Stop();
                    _timerTransmit.Start();
                }
            }
        }
        #endregion

        private void OnConnectEthernet(object o, EventArgs e)
        {
            using (var ctrl = new TcpIPControl())
            {
                // Raised through _ch when Ethernet is chosen from the generated connect options.
                // SetConnection applies the sign-in check.
                if (ctrl.ShowDialog() == DialogResult.OK &&
                    ctrl.ConnectionArgs != null)
                {
                    SetConnection(CurrentModel, ctrl.ConnectionArgs);
                }
            }
        }

        private void OnConnectUsb(object o, EventArgs e)
        {
            // Expects the sender to be a ToolStripMenuItem whose Tag holds an FT_DeviceInfo. It
            // connects at a fixed rate of 115200.
            var info = (FT_DeviceInfo)(o as ToolStripMenuItem).Tag;
            var cea = new ConnectEventArgs(ConnectionType.USB, new ConnectionInfo(info.SerialNumber, 115200), true);
            SetConnection(CurrentModel, cea);
        }
        #region PopupMode

        internal void ShowPopup(ChannelControl cc, bool show, bool save)
        {
            if (show)
            {
                // A channel has at most one popup. Saved size and location are reused only when a
                // location was stored earlier; otherwise the form's default start position
                // applies. After Show, the actual placement is written back to the channel's
                // registry.
                if (cc.PopupForm != null)
                    return;

                var channel = cc.CqsChannel;
                channel.Registry.PopupOpacity = Program.Settings.PopupOpacity;

                var mini = new MiniView(channel);
                    
                cc.PopupForm = new PopupForm(mini, channel.Registry, OnMiniViewExpanded);

                if (channel.Registry.PopupLocation != Point.Empty)
                {
                    cc.PopupForm.Size = channel.Registry.PopupSize;
                    cc.PopupForm.Location = channel.Registry.PopupLocation;
                    cc.PopupForm.StartPosition = FormStartPosition.Manual;
                }

                cc.PopupForm.Disposed += cc.OnPopupDisposed;
                cc.PopupForm.Text = Program.NameOf(channel);
                cc.PopupForm.CanMove = Program.User.MovePopups;
                cc.PopupForm.ControlBox = false;
                cc.PopupForm.FormBorderStyle = Program.Settings.PopupBorderStyle;
                cc.PopupForm.Show();

                if (CqsViewRegistry.Interop2)
                    Interop2.AddPopup(cc.PopupForm, channel);

                channel.Registry.PopupLocation = cc.PopupForm.Location;
                channel.Registry.PopupSize = cc.PopupForm.Size;
            }
            else
            {
                if (cc.PopupForm != null)
                {
                    // Geometry is saved only when the popup is not at its alternate size. The
                    // border style is kept in settings for the next popup.
                    if (!cc.PopupForm.PopupControl.IsOtherSize)
                    {
                        cc.PopupForm.PopupSettings.PopupSize = cc.PopupForm.Size;
                        cc.PopupForm.PopupSettings.PopupLocation = cc.PopupForm.Location;
                    }

                    Program.Settings.PopupBorderStyle = cc.PopupForm.FormBorderStyle;
                    cc.PopupForm.Terminate(save);
                }
            }
       
        }

        #endregion

        #region Connection
        private void DisposeAllTiledControls()
        {
            // Channel controls get their parts back through RestoreParentControls before the tiled
            // panel is cleared, the same order OnTabChannelChanged uses.
            foreach (var cc in _channelControls)
            {
                cc.RestoreParentControls();
            }

            while (_tableTiled.Controls.Count > 0)
            {
                _tableTiled.Controls[0].Dispose();
                _tableTiled.Controls.RemoveAt(0);
            }
        }

        internal void SetConnection(CqsDeviceModel model, ConnectEventArgs cea)
        {
            SetConnection(model, cea, false);
        }

        internal void SetConnection(CqsDeviceModel model, ConnectEventArgs cea, bool ignoreauth)
        {
            // Interop2 mode without the connection right raises NotAuthorized instead of showing
            // the sign-in check.
            if (!ignoreauth)
            {
                if (!Program.User.Connection && CqsViewRegistry.Interop2)
                {
                    Interop2.TriggerEvent(EventCode.NotAuthorized, Program.RM.GetString("CQS_NotAuthSetConnection"));
                    return;
                }

                if (!Program.CheckAuthorization(Program.User.Connection))
                {
                    return;
                }
            }

            // Only model state is set here: the new arguments, and UserDisconnected cleared so the
            // prompt logic treats the model as wanting a connection. No connection call is made in
            // this method.
            model.ConnectionArgs = cea;
            model.UserDisconnected = false;
        }
        #endregion

        #region Security

        private void OnSecuritySignIn(object sender, EventArgs e)
        {
            // Rights are applied only when the login dialog returns OK.
            if (Program.ShowLoginDialog() == DialogResult.OK)
                SignedIn();
        }

        /// <summary>
        /// Gives the signed-in user's rights to the trends and the firmware menu (Sign In, and a sign-in when asked).
        /// </summary>
        internal void SignedIn()
        {
            // enable dragging on trend tolerance lines
            foreach (CqsDeviceModel model in Program.GetAllDeviceModels())
                SetTrendDraggingLimits(model);

            // The delete-firmware item is visible only for a username exactly equal to "admin".
            // This test is case-sensitive, unlike the ordinal ignore-case test in the User setter.
            _tsDeleteFirmware.Visible = Program.User.Username == "admin";
        }

        internal void OnSecuritySignOut(object sender, EventArgs e)
        {
            // Signing out falls back to the "operator" user, reapplies drag rules to every model,
            // and hides the firmware delete item.
            Program.User = Program.UserDatabase.GetUser("operator");

            // disable dragging on trend tolerance lines
            foreach (CqsDeviceModel model in Program.GetAllDeviceModels())
                SetTrendDraggingLimits(model);

            _tsDeleteFirmware.Visible = false;
        }

        private void OnSecurityManager(object sender, EventArgs e)
        {
            using (var usermgr = new UserManager(Program.UserDatabase))
            {
                // Drag rules are reapplied only after the user manager returns OK.
                if (usermgr.ShowDialog() == DialogResult.OK)
                {
                    // enable dragging on trend tolerance lines
                    foreach (CqsDeviceModel model in Program.GetAllDeviceModels())
                        SetTrendDraggingLimits(model);
                }
            }
        }

        internal CqsUser User
        {
            set
            {
                // Appends ": " when the resource text has no colon; for example "User" becomes
                // "User: ". Any name other than "operator" (ignoring case) counts as signed in and
                // enables sign-out and change password. Only "admin" (ignoring case) enables the
                // user manager.
                var prefix = Program.RM.GetString("CQS_CurrentUser", ResourceManager.CultureInfo);
                if (!prefix.Contains(":"))
                    prefix = prefix.Trim() + ": ";

                var signedIn = !String.Equals(value.Username, "operator", StringComparison.OrdinalIgnoreCase);
                _tsUserLabel.Text = prefix + value.Username;

                _tsSecuritySignIn.Enabled = !signedIn;
                _tsSecuritySignOut.Enabled = signedIn;
                _tsSecurityChangePassword.Enabled = signedIn;
                _tsSecurityManager.Enabled = String.Equals(value.Username, "admin", StringComparison.OrdinalIgnoreCase);
            }
        }
        #endregion

        #region Custom Clear Data

        internal void OnClearTrendsAll(object sender, EventArgs e)
        {
            // Clears the readings of every trend on every channel tab. No authorization check is
            // made.
            foreach (ChannelControl cc in ChannelControls)
            {
                foreach (TrendGraph cv in cc.CqsChannel.Trends)
                {
                    cv.ClearReadings();
                }
            }
        }

        internal void OnClearTrendsCurrent(object sender, EventArgs e)
        {
            foreach (var tg in CurrentChannel.Trends)
            {
                tg.ClearReadings();
            }
        }

        internal void OnClearCountersCurrent(object sender, EventArgs e)
        {
            if (!Program.User.Counters && CqsViewRegistry.Interop2)
            {
                Interop2.TriggerEvent(EventCode.NotAuthorized, Program.RM.GetString("CQS_NotAuthClearCounters"));
                return;
            }

            if (Program.CheckAuthorization(Program.User.Counters))
            {
                // CurrentChannel is read when the work item runs, not when the menu was clicked.
                // The counter display is cleared only if the device reports success.
                ThreadPool.QueueUserWorkItem(a => {
                    if (CurrentChannel.ClearCounters(CurrentChannel.Number))
                    {
                        // updates counter display
                        var cc = GetChannelControl(CurrentChannel.CqsModel.Id, CurrentChannel.Number);
                        if (cc != null)
                            cc.CounterGraphic.ClearCounters();
                    }
                });
            }
        }

        internal void OnClearCountersAll(object sender, EventArgs e)
        {
            if (!Program.User.Counters && CqsViewRegistry.Interop2)
            {
                Interop2.TriggerEvent(EventCode.NotAuthorized, Program.RM.GetString("CQS_NotAuthClearCounters"));
                return;
            }

            if (Program.CheckAuthorization(Program.User.Counters))
            {
                // Clears each channel in turn on one pool thread. Each display is updated only for
                // channels whose clear succeeded.
                ThreadPool.QueueUserWorkItem(a => {
                    foreach (ChannelControl cc in ChannelControls)
                    {
                        if (cc.CqsChannel.ClearCounters(cc.CqsChannel.Number))
                        {
                            // updates counter display
                            cc.CounterGraphic.ClearCounters();
                        }
                    }
                });
            }
        }
        #endregion

        #region Status Indicator

        private void NotifyStatus(string message)
        {
            // Uses a default timeout of 5000 ms.
            NotifyStatus(message, 5000);
        }

        private void NotifyStatus(string message, int timeout)
        {
            // The timer is created on first use. Each message restarts it, so the latest message
            // gets the full timeout; for example, message A at 0 ms and message B at 3000 ms leave
            // B shown until about 8000 ms.
            if (_timer == null)
            {
                _timer = new System.Windows.Forms.Timer();
                _timer.Tick += (a, b) => {
                    _tsStatusLabel.Text = "";
                    _timer.Stop();
                };
            }

            _rc.Enter();
            BeginInvoke(new MethodInvoker(() => {
                _timer.Interval = timeout;
                _timer.Stop();
                _timer.Start();

                _tsStatusLabel.Text = message;
                _rc.Exit();
            }));
        }
        #endregion

        #region CFM Device

        private void OnAddDevice(object sender, EventArgs e)
        {
            if (Program.CheckAuthorization(Program.User.Connection))
            {
                var cmodel = Program.InitializeNewModel();
                if (cmodel != null)
                {
                    // PortsChanged is subscribed only when the first model is added. The prompt
                    // handler is attached only when no handler is attached yet, so neither is
                    // added twice.
                    if (_models.Count == 0)
                    {
                        Program.PortsChanged += OnPortsChanged;
                    }

                    if (RaiseEvent_PromptToConnect == null)
    					RaiseEvent_PromptToConnect += OnPromptToConnect;
                
                    GenerateCqsChannelControl(cmodel);
                    ShowNewChannel(cmodel);
                    EnableCommandBar(cmodel.Connected);
                }
            }
        }

        private void OnPromptToConnect(string channelName, List<CommConnection> connStrings)
        {
            // The dialog is reused while it exists, and its list is refreshed on every call. If it
            // is already showing, the refreshed list is the only change.
            if (_connDlg == null)
            {
                _connDlg = new FormConnectOption(channelName);
            }

            _connDlg.UpdateListView(connStrings);
           
            if (!_connDlg.Visible)
            {
                if (_connDlg.ShowDialog() == DialogResult.OK)
                {
                    ConnectEventArgs connectionArgs = null;
                    var connString = _connDlg.SelectedConnection;
                    if (connString.ConnType == ConnectionType.Ethernet)
                    {
                        var ipAssigned = true;

                        // Repeats the TCP/IP dialog until an address not yet assigned is entered
                        // or the dialog is cancelled. An assigned address shows a message and
                        // opens the dialog again.
                        while (ipAssigned)
                        {
                            using (var ethctrl = new TcpIPControl())
                            {
                                ethctrl.StartPosition = FormStartPosition.CenterScreen;
                                if (ethctrl.ShowDialog() == DialogResult.OK)
                                {
                                    ipAssigned = Program.IsIPAssigned(ethctrl.ConnectionArgs.ConnectionInfo.IPAddress.ToString());
                                    if (!ipAssigned)
                                    {
                                        SetConnection(CurrentModel, ethctrl.ConnectionArgs);
                                        break;
                                    }

                                    CqsMessages.IPAlreadyAssigned();
                                    continue;
                                }
                                break;
                            }
                        }
                    }
                    else if (connString.ConnType == ConnectionType.USB)
                    {
                        var info = (FT_DeviceInfo) connString.Tag;
                        // USB here uses a rate of 460800 and takes the auto-connect flag from the
                        // current model's registry.
                        connectionArgs = new ConnectEventArgs(ConnectionType.USB, new ConnectionInfo(info.SerialNumber, 460800), _currentChannel.CqsModel.Registry.AC.Enabled);
                        SetConnection(CurrentModel, connectionArgs);
                    }
                    else if (connString.ConnType == ConnectionType.Serial)
                    {
                        connectionArgs = new ConnectEventArgs(ConnectionType.Serial, new ConnectionInfo(connString.ConnString), true);
                        SetConnection(CurrentModel, connectionArgs);
                    }
                }
                else
                {
                  // device connect cancelled
                    CurrentModel.UserDisconnected = true;
                    // On cancel, the model is marked as user-disconnected and OnDeviceRemove runs
                    // with the "NoCommSelected" sender, which stops polling without purging the
                    // device.
                    var noCommSelected = "NoCommSelected";
                    OnDeviceRemove(noCommSelected, null);
                }

                if (_connDlg != null)
                {
                    _connDlg.Close();
                    _connDlg.Dispose();
                    _connDlg = null;
                }
            }
        }

        internal void GenerateCqsChannelControl(CqsDeviceModel model)
        {
            // Every model gets exactly two channels, numbered 1 and 2. Channel 1's tab is selected
            // and becomes the current channel, then drag rules are applied to both.
            var channel1 = new CqsChannel(1);
            model.AddChannel(channel1);
            AddChannel(channel1, true);
            _currentChannel = channel1;

            var channel2 = new CqsChannel(2);
            model.AddChannel(channel2);
            AddChannel(channel2);

            SetTrendDraggingLimits(model);
        }
        #endregion

        #region Form Events

        private void OnShown(object sender, EventArgs e)
        {
            // Devices are started before the splash countdown and the port poller.
            AutoStartDevices();
            
            if (Program.SplashForm != null)
                Program.SplashForm.StartTimerToDestruction();
        
            InitPortPoller();
        }

        public void AutoStartDevices()
        {
            var ids = new List<int>();

            var ctrlQueue = new Queue<ConnectEventArgs>();
            // Socket-relay entries get ids 255, 256 and so on, each paired in queue order with its
            // arguments. Without relay entries, registry ids of 255 or more are dropped; for
            // example, ids [1, 3, 255] become [1, 3].
            var devno = 255;
            foreach (var arg in Program.SocketRelayAutoConnectList)
            {
                ctrlQueue.Enqueue(arg);
                ids.Add(devno++);
            }

            // if there are no socket relay connections 
            // then load the registry ids
            if (ctrlQueue.Count == 0)
            {
                ids.AddRange(CqsRegistry.GetDeviceIds());
                ids.RemoveAll (delegate (int value) {
                    return value >= 255;
                });
            }

            foreach (var id in ids)
            {
                var registry = new CqsRegistry(id);
                registry.Reload();
                // Relay ids always get a model. Registry ids get one only when auto-connect is
                // enabled. A relay model's registry is filled from its queued arguments before the
                // channels are built.
                if (id >= 255 || registry.AC.Enabled)
                {
                    var model = Program.InitializeNewModel(id);
                    if (id >= 255 && ctrlQueue.Count > 0) {
                        XmlSettings.SetRegistry(model.Registry, ctrlQueue.Dequeue());
                    }
                    

                    if (RaiseEvent_PromptToConnect == null)
    					RaiseEvent_PromptToConnect += OnPromptToConnect;
                
                    GenerateCqsChannelControl(model);
                    ShowNewChannel(model);
                }
            }

            // The attached handler means at least one model was started, so the command bar moves
            // to its not-connected state.
            if (RaiseEvent_PromptToConnect != null)
                EnableCommandBar(false);
        }

        private void InitPortPoller()
        {
            // Disable available serial port checks until app has started
            PortPoller.PollInterval = 2000;
            PortPoller.CheckSerialPortAvailable = false;
            PortPoller.CheckForUSBAvaliable = false;
            // The first start runs with the serial and USB availability checks off. Afterwards
            // only the serial check is turned back on before CheckForChanges runs.
            PortPoller.Start(0); // Show serial port and usb connection notification

            // Re-enable available serial port checks
            PortPoller.CheckSerialPortAvailable = true;
            PortPoller.CheckForChanges();
        }
        #endregion

        #region Security Change Password

        private void OnSecurityChangePassword(object sender, EventArgs e)
        {
            using (var changePasswordForm = new ChangePasswordForm(ChangePasswordHandler, Program.RM, ResourceManager.CultureInfo))
            {
                changePasswordForm.ShowDialog();
            }
        }

        private bool ChangePasswordHandler(string oldpassword, string newpassword, string confirmpassword)
        {
            // The old password is compared ordinally, case-sensitive. If the new and confirmation
            // entries also match, the user record is queued and committed. Either mismatch shows
            // its message and returns false.
            if (String.Equals(Program.User.Password, oldpassword, StringComparison.Ordinal))
            {
                if (String.Equals(newpassword, confirmpassword))
                {
                    Program.User.Password = newpassword;
                    Program.UserDatabase.QueueUpdate(Program.User);
                    Program.UserDatabase.Commit();
                    return true;
                }

                CqsMessages.PassMismatchNew();
                return false;
            }

            CqsMessages.PassMismatchOld();
            return false;
        }
        #endregion

        #region Options           

        private void OnSwitchToPopupMode(object sender, EventArgs e)
        {
            OnPopupMode(sender, e);
        }

        private void OnProgramOptions(object sender, EventArgs e)
        {
            if (Program.CheckAuthorization(Program.User.ProgramOptions))
            {
                using (var form = new OptionsForm())
                {
                    form.StartPosition = FormStartPosition.CenterParent;
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // Labels are refreshed at once. Translation and drag rules are posted, so
                        // they run after this handler returns.
                        RefreshLabels();

                        BeginInvoke(new MethodInvoker(() => {
                            Translate(Program.RM, ResourceManager.CultureInfo);
                            SetTrendDraggingLimits();
                        }));
                    }
                }
            }
        }

        private void OnAutoLogOpen(object sender, EventArgs e)
        {
        }

        private void OnLogOpen(object sender, EventArgs e)
        {
            // The menu item is disabled while Program.LogOpen runs so it cannot be opened twice.
            _tsLogOpen.Enabled = false;
            Program.OpenFileDialog.Filter = "CQSView Log File|*.cqs";
            Program.LogOpen(Program.Settings.PrevLogFolderPath);
            _tsLogOpen.Enabled = true;
        }


        private void OnLogExporter(object sender, EventArgs e)
        {
            using (var form = new ExportCsvForm(null, Program.Settings.PrevLogFolderPath, 1))
            {
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog();
            }
        }

        private void OnRunAutoGen(object sender, EventArgs e)
        {
            if (Program.CheckAuthorization(Program.User.Autogen))
            {
                // Warns when channels exist. Devices are then disposed without a close, so timers
                // remain, and every tab except the one named "_tpTiled" is disposed. After the
                // modal tool closes, the settings-form subscriptions are restored and devices are
                // started again.
                if (_channelControls.Count > 0)
                {
                    MessageBox.Show("All devices are going to be automatically closed.", "CQSView", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                DisposeAllDevices(false);
                foreach (TabPage tp in _tabChannels.TabPages)
                {
                    if (tp.Name != "_tpTiled")
                        tp.Dispose();
                }

                using (var autogen = new AutogenNET.AutogenForm(new string[0]))
                {
                    autogen.StartPosition = FormStartPosition.CenterParent;
                    autogen.ShowDialog();
                }

                SubscribeSettingsForms(); // DisposeAllDevices dropped them
                AutoStartDevices();
            }
        }
        #endregion

        #region Exit

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // The flag is set first so traffic handlers stop during shutdown. In Interop2 mode a
            // user close is accepted only with exactly Control and Alt held. Otherwise a user
            // close needs the connection right. Other close reasons are always allowed.
            _closing = true;

            var allowClose = true;

            if (CqsViewRegistry.Interop2)
            { 
                if (e.CloseReason == CloseReason.UserClosing && Control.ModifierKeys != (Keys.Control | Keys.Alt))
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                if (e.CloseReason == CloseReason.UserClosing)
                    allowClose = Program.CheckAuthorization(Program.User.Connection);                
            }

            if (!allowClose)
            {
                e.Cancel = true;
                return;
            }

            // The port poller is stopped and settings are saved before the idle-timer hook and the
            // status box are removed.
            PortPoller.Stop();
            SaveSettings();

            Deactivate -= Program.OnResetIdleTimer;

            if (CqsViewRegistry.Interop2)
                Interop2.TriggerEvent(Talrenix.Cqs.Interop2.EventCode.AppTerminate, "");

            Program.DestroyStatusBox(this);
        }
        #endregion

        #region Firmware


        private void OnDeleteFirmware(object sender, EventArgs e)
        {
            // Requires a connected device, and the confirmation defaults to No. The delete runs on
            // a pool thread for the current channel.
            if (CurrentModel.Connected)
            {
                if (MessageBox.Show("This action cannot be undone! Are you sure you want to delete the firmware?","CQSView - Delete Firmware", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
					ThreadPool.QueueUserWorkItem(a => {
                        CurrentChannel.DeleteFirmware();
                    });
                }
            }
            else
            {
                MessageBox.Show("Please connect to the CQS device.", "CQSView - Delete Firmware", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        private void OnScreenCapture(object sender, EventArgs e)
        {
            ScreenCapture sc = new ScreenCapture();
   
            // The save dialog defaults to a JPEG file. After OK, the form's own window is captured
            // by its handle and written as JPEG.
            sc.CaptureScreen();

            Program.SaveFileDialog.Title = "Save Image As...";
            Program.SaveFileDialog.FileName = "ForceViewCapture.jpg";
            Program.SaveFileDialog.Filter = "JPeg Image Format|*.jpg";

            // InitialDirectory is set here only when no log folder was saved.
            if (String.IsNullOrEmpty(Program.Settings.LogFolderPath))
            {
                Program.Settings.LogFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                Program.SaveFileDialog.InitialDirectory = Program.Settings.LogFolderPath;
            }

            if (Program.SaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                sc.CaptureWindowToFile(this.Handle, Program.SaveFileDialog.FileName, ImageFormat.Jpeg);              
            }
        }

        #region Real-time
        private void OnRealTimeMode(object sender, EventArgs e)
        {
            // The channel control's OnRealtimeMode decides whether to go on. Only one real-time
            // form exists; its Disposed handler clears the field and brings the main form forward.
            // An existing form is restored if minimized and activated.
            if (!GetChannelControl(CurrentModel.Id, CurrentChannel.Number).OnRealtimeMode(sender, e))
                return;

            if (_realtimeForm == null)
            {
                _realtimeForm = new RealtimeForm(CurrentModel, CurrentChannel.Number);
                _realtimeForm.Disposed += (a, b) => { _realtimeForm = null; BringToFront(); };
            }

            if (_realtimeForm != null)
            {
                _realtimeForm.Show();
                _realtimeForm.BringToFront();
                if (_realtimeForm.WindowState == FormWindowState.Minimized)
                    _realtimeForm.WindowState = FormWindowState.Normal;
                _realtimeForm.Activate();
            }
        }
        #endregion

        private void OnMainClose(object sender, EventArgs e)
        {
            Close();
        }

        #region InitializeComponent

        /// <summary>
        /// Container for designer components, disposed by the Dispose override.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose, not from a
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private ToolStripMenuItem _tsSystem;
        private ToolStripMenuItem _tsLogOpen;
        private ToolStripMenuItem _tsToolsExporter;
        private ToolStripMenuItem _tsSystemExit;
        private ToolStripMenuItem _tsCfmDevice;
        private ToolStripMenuItem _tsSystemNew;
        private ToolStripMenuItem _tsTools;
        private ToolStripMenuItem _tsSecurity;
        private ToolStripMenuItem _tsSecuritySignIn;
        private ToolStripMenuItem _tsSecuritySignOut;
        private ToolStripMenuItem _tsSecurityChangePassword;
        private ToolStripMenuItem _tsSecurityManager;
        private ToolStripMenuItem _tsViewLanguage;
        private ToolStripMenuItem _tsToolsAutogen;
        private ToolStripMenuItem _tsScreenCapture;
        private ToolStripMenuItem _tsOptions;
        private ToolStripMenuItem _tsOptionsProgram;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem _tsHelp;
        private ToolStripMenuItem _tsUserGuide;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem _tsHelpAbout;
        private StatusStrip _statusStrip;
        private ToolStripStatusLabel _tsUserLabel;
        private ToolStripStatusLabel _tsVersion;
        private Panel panel1;
        private ToolStrip _tsSideBarMenu;
        private ToolStripButton _tsConfig;
        private ToolStripDropDownButton _tsLogging;
        private ToolStripMenuItem _tsLogNew;
        private ToolStripMenuItem _tsLogAppend;
        private ToolStripMenuItem _tsLogStop;
        private ToolStripDropDownButton _tsCFM;
        private ToolStripMenuItem _tsName;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem _tsMachineConfig;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem _tsConnectDevice;
        private ToolStripMenuItem _tsRemoveDevice;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem _tsFirmware;
        private ToolStripDropDownButton _tsClear;
        private ToolStripMenuItem _tsClearCounter;
        private ToolStripMenuItem _tsClearCounterAll;
        private ToolStripMenuItem _tsClearTrend;
        private ToolStripMenuItem _tsClearTrendAll;
        private ToolStripDropDownButton _tsMaintenance;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem _tsGlobalDefaults;
        private ToolStripButton _tbPopupMode;
        private ToolStripLabel _tsTransmit;
        private ToolStripLabel _tsReceive;
        private ToolStripLabel _tsLogStatus;
        private TabControl _tabChannels;
        private ToolStripContainer toolStripContainer;
        private TabPage _tpTiled;
        private FlowLayoutPanel _tableTiled;
        private ToolStripStatusLabel _tsStatusLabel;
        private ToolStripMenuItem _tsDeleteFirmware;
        private ToolStripMenuItem _tsRealtime;
        private ToolStripMenuItem _tsHardwareStatus;

        /// <summary>
        /// Builds the menus, side bar, traffic and log strip, tabs and status strip, and wires
        /// their click handlers. The tiled page is added as the first tab, which Translate and
        /// OnTabChannelChanged rely on. The tab control starts hidden and most side-bar buttons
        /// start disabled until a device exists. Sign-out, change password and the user manager
        /// start disabled until the User setter runs.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            var menuStrip = new MenuStrip();
            _tsSystem = new ToolStripMenuItem();
            _tsLogOpen = new ToolStripMenuItem();
            _tsToolsExporter = new ToolStripMenuItem();
            var toolStripSeparator1 = new ToolStripSeparator();
            _tsSystemExit = new ToolStripMenuItem();
            _tsCfmDevice = new ToolStripMenuItem();
            _tsSystemNew = new ToolStripMenuItem();
            _tsTools = new ToolStripMenuItem();
            _tsSecurity = new ToolStripMenuItem();
            _tsSecuritySignIn = new ToolStripMenuItem();
            _tsSecuritySignOut = new ToolStripMenuItem();
            _tsSecurityChangePassword = new ToolStripMenuItem();
            var toolStripMenuItem3 = new ToolStripSeparator();
            _tsSecurityManager = new ToolStripMenuItem();
            _tsViewLanguage = new ToolStripMenuItem();
            _tsToolsAutogen = new ToolStripMenuItem();
            _tsScreenCapture = new ToolStripMenuItem();
            _tsOptions = new ToolStripMenuItem();
            _tsOptionsProgram = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            _tsDeleteFirmware = new ToolStripMenuItem();
            _tsHelp = new ToolStripMenuItem();
            _tsUserGuide = new ToolStripMenuItem();
            toolStripSeparator8 = new ToolStripSeparator();
            _tsHelpAbout = new ToolStripMenuItem();
            _tsTransmit = new ToolStripLabel();
            _tsReceive = new ToolStripLabel();
            var toolStripSeparator9 = new ToolStripSeparator();
            _tsLogStatus = new ToolStripLabel();
            var deviceStatus = new ToolStrip();
            _tsSideBarMenu = new ToolStrip();
            _tsConfig = new ToolStripButton();
            _tsLogging = new ToolStripDropDownButton();
            _tsLogNew = new ToolStripMenuItem();
            _tsLogAppend = new ToolStripMenuItem();
            _tsLogStop = new ToolStripMenuItem();
            _tsCFM = new ToolStripDropDownButton();
            _tsName = new ToolStripMenuItem();
            toolStripSeparator4 = new ToolStripSeparator();
            _tsMachineConfig = new ToolStripMenuItem();
            toolStripSeparator5 = new ToolStripSeparator();
            _tsConnectDevice = new ToolStripMenuItem();
            _tsRemoveDevice = new ToolStripMenuItem();
            toolStripSeparator6 = new ToolStripSeparator();
            _tsFirmware = new ToolStripMenuItem();
            _tsClear = new ToolStripDropDownButton();
            _tsClearCounter = new ToolStripMenuItem();
            _tsClearCounterAll = new ToolStripMenuItem();
            var toolStripMenuItem1 = new ToolStripSeparator();
            _tsClearTrend = new ToolStripMenuItem();
            _tsClearTrendAll = new ToolStripMenuItem();
            _tsMaintenance = new ToolStripDropDownButton();
            _tsRealtime = new ToolStripMenuItem();
            _tsHardwareStatus = new ToolStripMenuItem();
            toolStripSeparator7 = new ToolStripSeparator();
            _tsGlobalDefaults = new ToolStripMenuItem();
            _tbPopupMode = new ToolStripButton();
            _tabChannels = new TabControl();
            _tpTiled = new TabPage();
            _tableTiled = new FlowLayoutPanel();
            _statusStrip = new StatusStrip();
            _tsUserLabel = new ToolStripStatusLabel();
            _tsStatusLabel = new ToolStripStatusLabel();
            _tsVersion = new ToolStripStatusLabel();
            panel1 = new Panel();
            toolStripContainer = new ToolStripContainer();
            menuStrip.SuspendLayout();
            deviceStatus.SuspendLayout();
            _tsSideBarMenu.SuspendLayout();
            _tabChannels.SuspendLayout();
            _tpTiled.SuspendLayout();
            _statusStrip.SuspendLayout();
            toolStripContainer.ContentPanel.SuspendLayout();
            toolStripContainer.SuspendLayout();
            SuspendLayout();
            // 
            // menuStrip
            // 
            menuStrip.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            menuStrip.Items.AddRange(new ToolStripItem[] {_tsSystem, _tsCfmDevice, _tsTools, _tsHelp});
            menuStrip.Location = new Point(0, 0);
            menuStrip.Name = "menuStrip";
            menuStrip.Padding = new Padding(9, 3, 0, 3);
            menuStrip.Size = new Size(898, 32);
            menuStrip.TabIndex = 3;
            menuStrip.Text = "MenuStrip";
            // 
            // _tsSystem
            // 
            _tsSystem.DropDownItems.AddRange(new ToolStripItem[] {_tsLogOpen, _tsToolsExporter, toolStripSeparator1, _tsSystemExit});
            _tsSystem.Image = Properties.Resources.server;
            _tsSystem.ImageTransparentColor = SystemColors.ActiveBorder;
            _tsSystem.Name = "_tsSystem";
            _tsSystem.Size = new Size(64, 26);
            _tsSystem.Text = "&File";
            // 
            // _tsLogOpen
            // 
            _tsLogOpen.Image = Properties.Resources.book_open;
            _tsLogOpen.ImageTransparentColor = Color.Magenta;
            _tsLogOpen.Name = "_tsLogOpen";
            _tsLogOpen.Size = new Size(195, 26);
            _tsLogOpen.Text = "Open Log File";
            _tsLogOpen.Click += OnLogOpen;
            // 
            // _tsToolsExporter
            // 
            _tsToolsExporter.Image = Properties.Resources.script_go;
            _tsToolsExporter.Name = "_tsToolsExporter";
            _tsToolsExporter.Size = new Size(195, 26);
            _tsToolsExporter.Text = "Log Exporter ...";
            _tsToolsExporter.Click += OnLogExporter;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(192, 6);
            // 
            // _tsSystemExit
            // 
            _tsSystemExit.Image = Properties.Resources.door_open;
            _tsSystemExit.Name = "_tsSystemExit";
            _tsSystemExit.Size = new Size(195, 26);
            _tsSystemExit.Text = "E&xit";
            _tsSystemExit.Click += OnMainClose;
            // 
            // _tsCfmDevice
            // 
            _tsCfmDevice.DropDownItems.AddRange(new ToolStripItem[] {_tsSystemNew});
            _tsCfmDevice.Image = Properties.Resources.CQS_deviceX60;
            _tsCfmDevice.Name = "_tsCfmDevice";
            _tsCfmDevice.Size = new Size(122, 26);
            _tsCfmDevice.Text = "CQS Device";
            // 
            // _tsSystemNew
            // 
            _tsSystemNew.Image = Properties.Resources.CQS_deviceAddX16;
            _tsSystemNew.Name = "_tsSystemNew";
            _tsSystemNew.ShortcutKeys = ((Keys)((Keys.Control | Keys.N)));
            _tsSystemNew.Size = new Size(216, 26);
            _tsSystemNew.Text = "&Add Device";
            _tsSystemNew.Click += OnAddDevice;
            // 
            // _tsTools
            // 
            _tsTools.DropDownItems.AddRange(new ToolStripItem[] {_tsSecurity, _tsViewLanguage, _tsToolsAutogen, _tsScreenCapture, _tsOptions, toolStripSeparator2, _tsDeleteFirmware});
            _tsTools.Image = Properties.Resources.cog;
            _tsTools.Name = "_tsTools";
            _tsTools.Size = new Size(73, 26);
            _tsTools.Text = "&Tools";
            // 
            // _tsSecurity
            // 
            _tsSecurity.DropDownItems.AddRange(new ToolStripItem[] {_tsSecuritySignIn, _tsSecuritySignOut, _tsSecurityChangePassword, toolStripMenuItem3, _tsSecurityManager});
            _tsSecurity.Image = (Image)resources.GetObject("_tsSecurity.Image");
            _tsSecurity.Name = "_tsSecurity";
            _tsSecurity.Size = new Size(251, 26);
            _tsSecurity.Text = "Security";
            // 
            // _tsSecuritySignIn
            // 
            _tsSecuritySignIn.Image = Properties.Resources.user_add;
            _tsSecuritySignIn.Name = "_tsSecuritySignIn";
            _tsSecuritySignIn.Size = new Size(225, 26);
            _tsSecuritySignIn.Text = "Sign In ...";
            _tsSecuritySignIn.Click += OnSecuritySignIn;
            // 
            // _tsSecuritySignOut
            // 
            _tsSecuritySignOut.Enabled = false;
            _tsSecuritySignOut.Image = Properties.Resources.user_delete;
            _tsSecuritySignOut.Name = "_tsSecuritySignOut";
            _tsSecuritySignOut.Size = new Size(225, 26);
            _tsSecuritySignOut.Text = "Sign Out";
            _tsSecuritySignOut.Click += OnSecuritySignOut;
            // 
            // _tsSecurityChangePassword
            // 
            _tsSecurityChangePassword.Enabled = false;
            _tsSecurityChangePassword.Image = Properties.Resources.user_edit;
            _tsSecurityChangePassword.Name = "_tsSecurityChangePassword";
            _tsSecurityChangePassword.Size = new Size(225, 26);
            _tsSecurityChangePassword.Text = "Change Password ...";
            _tsSecurityChangePassword.Click += OnSecurityChangePassword;
            // 
            // toolStripMenuItem3
            // 
            toolStripMenuItem3.Name = "toolStripMenuItem3";
            toolStripMenuItem3.Size = new Size(222, 6);
            // 
            // _tsSecurityManager
            // 
            _tsSecurityManager.Enabled = false;
            _tsSecurityManager.Image = Properties.Resources.user_suit;
            _tsSecurityManager.Name = "_tsSecurityManager";
            _tsSecurityManager.Size = new Size(225, 26);
            _tsSecurityManager.Text = "User Manager ...";
            _tsSecurityManager.Click += OnSecurityManager;
            // 
            // _tsViewLanguage
            // 
            _tsViewLanguage.Image = Properties.Resources.flag_blue;
            _tsViewLanguage.Name = "_tsViewLanguage";
            _tsViewLanguage.Size = new Size(251, 26);
            _tsViewLanguage.Text = "Language";
            // 
            // _tsToolsAutogen
            // 
            _tsToolsAutogen.Image = Properties.Resources.lightning;
            _tsToolsAutogen.Name = "_tsToolsAutogen";
            _tsToolsAutogen.Size = new Size(251, 26);
            _tsToolsAutogen.Text = "Autogen Programmer ...";
            _tsToolsAutogen.Click += OnRunAutoGen;
            // 
            // _tsScreenCapture
            // 
            _tsScreenCapture.Image = Properties.Resources.picture_save1;
            _tsScreenCapture.Name = "_tsScreenCapture";
            _tsScreenCapture.ShortcutKeys = ((Keys)((Keys.F12)));
            _tsScreenCapture.Size = new Size(251, 26);
            _tsScreenCapture.Text = "Screen Capture";
            _tsScreenCapture.Click += OnScreenCapture;
            // 
            // _tsOptions
            // 
            _tsOptions.DropDownItems.AddRange(new ToolStripItem[] {_tsOptionsProgram});
            _tsOptions.Image = Properties.Resources.chart_organisation;
            _tsOptions.Name = "_tsOptions";
            _tsOptions.Size = new Size(251, 26);
            _tsOptions.Text = "Options";
            // 
            // _tsOptionsProgram
            // 
            _tsOptionsProgram.Image = Properties.Resources.brick;
            _tsOptionsProgram.Name = "_tsOptionsProgram";
            _tsOptionsProgram.Size = new Size(138, 26);
            _tsOptionsProgram.Text = "Program";
            _tsOptionsProgram.Click += OnProgramOptions;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(248, 6);
            toolStripSeparator2.Visible = false;
            // 
            // _tsDeleteFirmware
            // 
            _tsDeleteFirmware.Name = "_tsDeleteFirmware";
            _tsDeleteFirmware.Size = new Size(251, 26);
            _tsDeleteFirmware.Text = "Delete Firmware...";
            _tsDeleteFirmware.Visible = false;
            _tsDeleteFirmware.Click += OnDeleteFirmware;
            // 
            // _tsHelp
            // 
            _tsHelp.DropDownItems.AddRange(new ToolStripItem[] {_tsUserGuide, toolStripSeparator8, _tsHelpAbout});
            _tsHelp.Image = Properties.Resources.help;
            _tsHelp.Name = "_tsHelp";
            _tsHelp.Size = new Size(70, 26);
            _tsHelp.Text = "Help";
            // 
            // _tsUserGuide
            // 
            _tsUserGuide.Image = Properties.Resources.help;
            _tsUserGuide.Name = "_tsUserGuide";
            _tsUserGuide.ShortcutKeys = ((Keys)((Keys.F1)));
            _tsUserGuide.Size = new Size(236, 26);
            _tsUserGuide.Text = "CQS User Guide...";
            _tsUserGuide.Click += OnUserGuide;
            // 
            // toolStripSeparator8
            // 
            toolStripSeparator8.Name = "toolStripSeparator8";
            toolStripSeparator8.Size = new Size(233, 6);
            // 
            // _tsHelpAbout
            // 
            _tsHelpAbout.Image = Properties.Resources.information;
            _tsHelpAbout.Name = "_tsHelpAbout";
            _tsHelpAbout.Size = new Size(236, 26);
            _tsHelpAbout.Text = "About";
            _tsHelpAbout.Click += OnHelpAbout;
            // 
            // deviceStatus
            // 
            deviceStatus.Dock = DockStyle.Bottom;
            deviceStatus.GripStyle = ToolStripGripStyle.Hidden;
            deviceStatus.Items.AddRange(new ToolStripItem[] {_tsTransmit, _tsReceive, toolStripSeparator9, _tsLogStatus});
            deviceStatus.Location = new Point(0, 500);
            deviceStatus.Name = "_tsDeviceStatus";
            deviceStatus.Size = new Size(898, 25);
            deviceStatus.Stretch = true;
            deviceStatus.TabIndex = 6;
            // 
            // _tsTransmit
            // 
            _tsTransmit.Image = Properties.Resources.bullet_white;
            _tsTransmit.Name = "_tsTransmit";
            _tsTransmit.Size = new Size(69, 22);
            _tsTransmit.Text = "Transmit";
            // 
            // _tsReceive
            // 
            _tsReceive.Image = Properties.Resources.bullet_white;
            _tsReceive.Name = "_tsReceive";
            _tsReceive.Size = new Size(63, 22);
            _tsReceive.Text = "Receive";
            // 
            // toolStripSeparator9
            // 
            toolStripSeparator9.Name = "toolStripSeparator9";
            toolStripSeparator9.Size = new Size(6, 25);
            // 
            // _tsLogStatus
            // 
            _tsLogStatus.Image = Properties.Resources.book;
            _tsLogStatus.Name = "_tsLogStatus";
            _tsLogStatus.Size = new Size(90, 22);
            _tsLogStatus.Text = "Logging: Off";
            // 
            // _tsSideBarMenu
            // 
            _tsSideBarMenu.Dock = DockStyle.Left;
            _tsSideBarMenu.Font = new Font("Trebuchet MS", 8F);
            _tsSideBarMenu.GripMargin = new Padding(0);
            _tsSideBarMenu.GripStyle = ToolStripGripStyle.Hidden;
            _tsSideBarMenu.Items.AddRange(new ToolStripItem[] {_tsConfig, _tsLogging, _tsCFM, _tsClear, _tsMaintenance, _tbPopupMode});
            _tsSideBarMenu.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            _tsSideBarMenu.Location = new Point(0, 0);
            _tsSideBarMenu.Name = "_tsSideBarMenu";
            _tsSideBarMenu.Padding = new Padding(0);
            _tsSideBarMenu.Size = new Size(73, 443);
            _tsSideBarMenu.Stretch = true;
            _tsSideBarMenu.TabIndex = 1;
            // 
            // _tsConfig
            // 
            _tsConfig.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _tsConfig.Enabled = false;
            _tsConfig.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _tsConfig.Image = Properties.Resources.analysis3;
            _tsConfig.ImageScaling = ToolStripItemImageScaling.None;
            _tsConfig.ImageTransparentColor = Color.Magenta;
            _tsConfig.Name = "_tsConfig";
            _tsConfig.Size = new Size(72, 64);
            _tsConfig.Text = "Config";
            _tsConfig.Click += OnSettingsConfig;
            // 
            // _tsLogging
            // 
            _tsLogging.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _tsLogging.DropDownItems.AddRange(new ToolStripItem[] {_tsLogNew, _tsLogAppend, _tsLogStop});
            _tsLogging.Enabled = false;
            _tsLogging.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _tsLogging.Image = Properties.Resources.DataLog;
            _tsLogging.ImageScaling = ToolStripItemImageScaling.None;
            _tsLogging.ImageTransparentColor = Color.Magenta;
            _tsLogging.Name = "_tsLogging";
            _tsLogging.Size = new Size(72, 64);
            // 
            // _tsLogNew
            // 
            _tsLogNew.Image = Properties.Resources.book_add;
            _tsLogNew.Name = "_tsLogNew";
            _tsLogNew.Size = new Size(180, 26);
            _tsLogNew.Text = "New...";
            _tsLogNew.Click += OnLogNewHandler;
            // 
            // _tsLogAppend
            // 
            _tsLogAppend.Image = Properties.Resources.book_link;
            _tsLogAppend.Name = "_tsLogAppend";
            _tsLogAppend.Size = new Size(180, 26);
            _tsLogAppend.Text = "Append...";
            _tsLogAppend.Click += OnLogAppend;
            // 
            // _tsLogStop
            // 
            _tsLogStop.Image = Properties.Resources.stop;
            _tsLogStop.Name = "_tsLogStop";
            _tsLogStop.Size = new Size(180, 26);
            _tsLogStop.Text = "Stop";
            _tsLogStop.Click += OnLogCloseHandler;
            // 
            // _tsCFM
            // 
            _tsCFM.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _tsCFM.DropDownItems.AddRange(new ToolStripItem[] {_tsName, toolStripSeparator4, _tsMachineConfig, toolStripSeparator5, _tsConnectDevice, _tsRemoveDevice, toolStripSeparator6, _tsFirmware});
            _tsCFM.Enabled = false;
            _tsCFM.Image = Properties.Resources.CQS_deviceX60;
            _tsCFM.ImageScaling = ToolStripItemImageScaling.None;
            _tsCFM.ImageTransparentColor = Color.Magenta;
            _tsCFM.Name = "_tsCFM";
            _tsCFM.Size = new Size(72, 64);
            // 
            // _tsName
            // 
            _tsName.Font = new Font("Trebuchet MS", 12F);
            _tsName.Image = Properties.Resources.Tag_icon;
            _tsName.ImageTransparentColor = Color.Magenta;
            _tsName.Name = "_tsName";
            _tsName.Size = new Size(237, 26);
            _tsName.Text = "Name";
            _tsName.Click += OnDeviceName;
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(234, 6);
            // 
            // _tsMachineConfig
            // 
            _tsMachineConfig.Font = new Font("Trebuchet MS", 12F);
            _tsMachineConfig.Image = Properties.Resources.wrench_orange;
            _tsMachineConfig.ImageTransparentColor = Color.Magenta;
            _tsMachineConfig.Name = "_tsMachineConfig";
            _tsMachineConfig.Size = new Size(237, 26);
            _tsMachineConfig.Text = "Machine Configuration";
            _tsMachineConfig.Click += OnMachConfig;
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new Size(234, 6);
            // 
            // _tsConnectDevice
            // 
            _tsConnectDevice.Font = new Font("Trebuchet MS", 12F);
            _tsConnectDevice.Image = Properties.Resources.connect;
            _tsConnectDevice.ImageTransparentColor = Color.Magenta;
            _tsConnectDevice.Name = "_tsConnectDevice";
            _tsConnectDevice.Size = new Size(237, 26);
            _tsConnectDevice.Text = "Connect Device";
            _tsConnectDevice.Click += OnConnectDevice;
            // 
            // _tsRemoveDevice
            // 
            _tsRemoveDevice.Font = new Font("Trebuchet MS", 12F);
            _tsRemoveDevice.Image = Properties.Resources.delete;
            _tsRemoveDevice.ImageTransparentColor = Color.Magenta;
            _tsRemoveDevice.Name = "_tsRemoveDevice";
            _tsRemoveDevice.Size = new Size(237, 26);
            _tsRemoveDevice.Text = "Remove Device";
            _tsRemoveDevice.Click += OnDeviceRemove;
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new Size(234, 6);
            // 
            // _tsFirmware
            // 
            _tsFirmware.Enabled = false;
            _tsFirmware.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _tsFirmware.Name = "_tsFirmware";
            _tsFirmware.Size = new Size(237, 26);
            _tsFirmware.Text = "Firmware";
            // 
            // _tsClear
            // 
            _tsClear.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _tsClear.DropDownItems.AddRange(new ToolStripItem[] {_tsClearCounter, _tsClearCounterAll, toolStripMenuItem1, _tsClearTrend, _tsClearTrendAll});
            _tsClear.Enabled = false;
            _tsClear.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _tsClear.Image = Properties.Resources.clean;
            _tsClear.ImageScaling = ToolStripItemImageScaling.None;
            _tsClear.ImageTransparentColor = Color.Magenta;
            _tsClear.Name = "_tsClear";
            _tsClear.Size = new Size(72, 64);
            _tsClear.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _tsClearCounter
            // 
            _tsClearCounter.Image = Properties.Resources.chart_bar_delete;
            _tsClearCounter.Name = "_tsClearCounter";
            _tsClearCounter.Size = new Size(164, 26);
            _tsClearCounter.Text = "Counters";
            _tsClearCounter.Click += OnClearCountersCurrent;
            // 
            // _tsClearCounterAll
            // 
            _tsClearCounterAll.Image = Properties.Resources.chart_bar_delete;
            _tsClearCounterAll.Name = "_tsClearCounterAll";
            _tsClearCounterAll.Size = new Size(164, 26);
            _tsClearCounterAll.Text = "All Counters";
            _tsClearCounterAll.Click += OnClearCountersAll;
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new Size(161, 6);
            // 
            // _tsClearTrend
            // 
            _tsClearTrend.Image = Properties.Resources.chart_bar_delete;
            _tsClearTrend.Name = "_tsClearTrend";
            _tsClearTrend.Size = new Size(164, 26);
            _tsClearTrend.Text = "Trend";
            _tsClearTrend.Click += OnClearTrendsCurrent;
            // 
            // _tsClearTrendAll
            // 
            _tsClearTrendAll.Image = Properties.Resources.chart_bar_delete;
            _tsClearTrendAll.Name = "_tsClearTrendAll";
            _tsClearTrendAll.Size = new Size(164, 26);
            _tsClearTrendAll.Text = "All Trends";
            _tsClearTrendAll.Click += OnClearTrendsAll;
            // 
            // _tsMaintenance
            // 
            _tsMaintenance.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _tsMaintenance.DropDownItems.AddRange(new ToolStripItem[] {_tsRealtime, _tsHardwareStatus, toolStripSeparator7, _tsGlobalDefaults});
            _tsMaintenance.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _tsMaintenance.Image = Properties.Resources.tools;
            _tsMaintenance.ImageScaling = ToolStripItemImageScaling.None;
            _tsMaintenance.ImageTransparentColor = Color.Black;
            _tsMaintenance.Name = "_tsMaintenance";
            _tsMaintenance.Size = new Size(72, 64);
            // 
            // _tsRealtime
            // 
            _tsRealtime.Image = Properties.Resources.camera;
            _tsRealtime.Name = "_tsRealtime";
            _tsRealtime.Size = new Size(214, 26);
            _tsRealtime.Text = "Real-time...";
            _tsRealtime.Click += OnRealTimeMode;
            // 
            // _tsHardwareStatus
            // 
            _tsHardwareStatus.Image = Properties.Resources.chart_organisation;
            _tsHardwareStatus.Name = "_tsHardwareStatus";
            _tsHardwareStatus.Size = new Size(214, 26);
            _tsHardwareStatus.Text = "Hardware Status...";
            _tsHardwareStatus.Click += OnHardwareStatus;
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new Size(211, 6);
            // 
            // _tsGlobalDefaults
            // 
            _tsGlobalDefaults.Image = Properties.Resources.global_reset;
            _tsGlobalDefaults.Name = "_tsGlobalDefaults";
            _tsGlobalDefaults.Size = new Size(214, 26);
            _tsGlobalDefaults.Text = "Global Defaults...";
            _tsGlobalDefaults.Click += OnGlobalDefaults;
            // 
            // _tbPopupMode
            // 
            _tbPopupMode.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _tbPopupMode.Enabled = false;
            _tbPopupMode.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _tbPopupMode.Image = Properties.Resources.SwitchToPopup;
            _tbPopupMode.ImageScaling = ToolStripItemImageScaling.None;
            _tbPopupMode.ImageTransparentColor = Color.Fuchsia;
            _tbPopupMode.Name = "_tbPopupMode";
            _tbPopupMode.Size = new Size(72, 68);
            _tbPopupMode.Text = "Popup Mode";
            _tbPopupMode.Click += OnSwitchToPopupMode;
            // 
            // _tabChannels
            // 
            _tabChannels.Controls.Add(_tpTiled);
            _tabChannels.Dock = DockStyle.Fill;
            _tabChannels.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _tabChannels.Location = new Point(73, 0);
            _tabChannels.Margin = new Padding(0);
            _tabChannels.Name = "_tabChannels";
            _tabChannels.Padding = new Point(0, 0);
            _tabChannels.SelectedIndex = 0;
            _tabChannels.Size = new Size(825, 443);
            _tabChannels.TabIndex = 2;
            _tabChannels.Visible = false;
            _tabChannels.SelectedIndexChanged += OnTabChannelChanged;
            // 
            // _tpTiled
            // 
            _tpTiled.Controls.Add(_tableTiled);
            _tpTiled.Location = new Point(4, 29);
            _tpTiled.Margin = new Padding(0);
            _tpTiled.Name = "_tpTiled";
            _tpTiled.Size = new Size(817, 410);
            _tpTiled.TabIndex = 0;
            _tpTiled.Text = "Tile View";
            _tpTiled.UseVisualStyleBackColor = true;
            // 
            // _tableTiled
            // 
            _tableTiled.Dock = DockStyle.Fill;
            _tableTiled.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _tableTiled.Location = new Point(0, 0);
            _tableTiled.Margin = new Padding(0);
            _tableTiled.Name = "_tableTiled";
            _tableTiled.Size = new Size(817, 410);
            _tableTiled.TabIndex = 0;
            // 
            // statusStrip
            // 
            _statusStrip.Items.AddRange(new ToolStripItem[] {_tsUserLabel, _tsStatusLabel, _tsVersion});
            _statusStrip.Location = new Point(0, 525);
            _statusStrip.Name = "_statusStrip";
            _statusStrip.Padding = new Padding(2, 0, 21, 0);
            _statusStrip.Size = new Size(898, 22);
            _statusStrip.TabIndex = 4;
            _statusStrip.Text = "StatusStrip";
            // 
            // _tsUserLabel
            // 
            _tsUserLabel.Name = "_tsUserLabel";
            _tsUserLabel.Size = new Size(116, 17);
            _tsUserLabel.Text = "Current User: default";
            // 
            // _tsStatusLabel
            // 
            _tsStatusLabel.Name = "_tsStatusLabel";
            _tsStatusLabel.Size = new Size(379, 17);
            _tsStatusLabel.Spring = true;
            // 
            // _tsVersion
            // 
            _tsVersion.AutoSize = false;
            _tsVersion.Name = "_tsVersion";
            _tsVersion.RightToLeft = RightToLeft.Yes;
            _tsVersion.Size = new Size(379, 17);
            _tsVersion.Spring = true;
            _tsVersion.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 32);
            panel1.Margin = new Padding(4, 5, 4, 5);
            panel1.Name = "panel1";
            panel1.Size = new Size(898, 493);
            panel1.TabIndex = 5;
            // 
            // toolStripContainer
            // 
            // 
            // toolStripContainer.ContentPanel
            // 
            toolStripContainer.ContentPanel.Controls.Add(_tabChannels);
            toolStripContainer.ContentPanel.Controls.Add(_tsSideBarMenu);
            toolStripContainer.ContentPanel.Size = new Size(898, 443);
            toolStripContainer.Dock = DockStyle.Fill;
            toolStripContainer.Location = new Point(0, 32);
            toolStripContainer.Name = "toolStripContainer";
            toolStripContainer.Size = new Size(898, 468);
            toolStripContainer.TabIndex = 7;
            toolStripContainer.Text = "toolStripContainer1";
            // 
            // FormMain
            // 
            AutoScaleDimensions = new SizeF(9F, 22F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(898, 547);
            Controls.Add(toolStripContainer);
            Controls.Add(deviceStatus);
            Controls.Add(panel1);
            Controls.Add(_statusStrip);
            Controls.Add(menuStrip);
            Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            Margin = new Padding(4, 5, 4, 5);
            Name = "FormMain";
            Text = "Form1";
            FormClosing += OnFormClosing;
            Load += FormMain_Load;
            Shown += OnShown;
            menuStrip.ResumeLayout(false);
            menuStrip.PerformLayout();
            deviceStatus.ResumeLayout(false);
            deviceStatus.PerformLayout();
            _tsSideBarMenu.ResumeLayout(false);
            _tsSideBarMenu.PerformLayout();
            _tabChannels.ResumeLayout(false);
            _tpTiled.ResumeLayout(false);
            _statusStrip.ResumeLayout(false);
            _statusStrip.PerformLayout();
            toolStripContainer.ContentPanel.ResumeLayout(false);
            toolStripContainer.ContentPanel.PerformLayout();
            toolStripContainer.ResumeLayout(false);
            toolStripContainer.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
