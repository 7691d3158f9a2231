/*
 * Provides a modal dialog for editing per-channel device settings through two stacked controller
 * pages, with save, apply, load and save of profile files, and a read-only mode that steps through
 * logged entries. When the dialog opens, InitShowDialog rebuilds the channel tabs and copies each
 * channel's settings into _cs. OnChannelChanged then keeps the page controls and _cs in step: it
 * writes the controls into the channel being left and loads the channel being entered. OnSave
 * sends the modified copies to the device through the model. OnLoadConfig and OnSaveConfig move
 * one channel between the controls and a ".settings" file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Talrenix.Communications;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Utilities;
using Talrenix.Cqs.Controller;
using Talrenix.Cqs.Interop2;
using CQSView.Settings;

namespace CQSView
{
    public class SettingsForm : Form, ITranslatable
    {
        private ResourceManager _resManager;
        private CultureInfo _culture;

        private CqsDeviceModel _model;

        /// <summary>
        /// Page controllers in list order; index 0 is the signature analysis page and index 1 the
        /// capture page. _lstSettings is bound to this list, so list box indexes map directly onto
        /// it.
        /// </summary>
        private readonly IList<IController> _settings = new List<IController>();

        /// <summary>
        /// Logged entries of the selected channel, used only while the model is logging;
        /// OnScrollChanged reads entry Value-1 from it.
        /// </summary>
        private IList<CqsLogEntry> _logentries;

        /// <summary>
        /// Result of the last OnSave: true when either controller reported a user change to its
        /// values.
        /// </summary>
        private bool _isUserModified;

        /// <summary>
        /// Set by OnSaveConfig when the user chose save-and-apply. It stops OnSave from clearing
        /// the profile name that was just written.
        /// </summary>
        private bool _isSaveApply;

        // ReSharper disable SuspiciousTypeConversion.Global

        private CQSView.Settings.SignatureCaptureControl _cap = new CQSView.Settings.SignatureCaptureControl();
        private CQSView.Settings.SignatureAnalysisControl _sig = new CQSView.Settings.SignatureAnalysisControl();

        // ReSharper restore SuspiciousTypeConversion.Global

        private IChannelSettings[] _cs;

        /// <summary>
        /// Device settings taken from model memory when the dialog opens; OnSaveConfig writes them
        /// to the profile file alongside the channel settings.
        /// </summary>
        private IDeviceSettings _ds;

        /// <summary>
        /// Index into _cs of the channel whose values the page controls hold, or -1 before any
        /// channel has been loaded.
        /// </summary>
        private int _previousIndex = -1;

        private IController _previousControl;

        public event Action<Pair<bool, CqsDeviceModel>> SettingsSaved;

        public event Action<Pair<bool, CqsDeviceModel>> SettingsSaving;

        public string RangeUnits { get; set; }

        public int Channel { get; set; }

        public string ProfilePath { get; set; }

        public SettingsForm()
        {
            InitializeComponent();

            CancelButton = _btnCancel;

            Program.SetIcon(this, Properties.Resources.Icon.ToBitmap());

            IsModifiedByFile = false;

            // Replaces the initial empty list; the order set here decides list box order and the
            // default page.
            _settings = new List<IController>(new IController[] { _sig, _cap });

            foreach (var cont in _settings)
            {
                // Each controller's host control fills the group box. All pages sit stacked in the
                // box, and OnSettingsChanged brings the chosen one to the front.
                var userControl = cont.Controller.ParentControl as UserControl;
                userControl.AutoScroll = true;
                userControl.Dock = DockStyle.Fill;
                _group.Controls.Add(userControl);
            }

            _previousControl = _settings[0];

            _tabChannels.SelectedIndexChanged += OnChannelChanged;
            _lstSettings.SelectedIndexChanged += OnSettingsChanged;
            // each page is listed by its controller's name (a DisplayMember of the two control types fails under Mono)
            _lstSettings.Format += (s, e) => e.Value = ((IController)e.ListItem).Controller.ToString();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
             
            // Pushes the form font to every page host and to both page controls so they scale with
            // the dialog.
            foreach (var setting in _settings)
            { 
                setting.Controller.ParentControl.Font = Font;
            }

            _cap.Font = Font;
            _sig.Font = Font;
        }

        private void OnSettingsChanged(object sender, EventArgs e)
        {
            var box = sender as ListBox;

            // SelectedIndex is -1 while the list is being rebound, so only a real selection
            // switches the page.
            if (box != null && box.SelectedIndex > -1)
            {
                _previousControl = _settings[box.SelectedIndex];
                _previousControl.Controller.ParentControl.BringToFront();
                _group.Text = (box.SelectedItem as IController).Controller.ToString();
            }
        }

        private void OnChannelChanged(object sender, EventArgs e)
        {
            // While logging, a channel change swaps the log that the scrollbar browses instead of
            // committing edits. Example: 25 entries give LargeChange 2, Minimum 1 and Maximum 27.
            // Values above 25 are clamped back in OnScrollChanged.
            if (_model.State.LogState == CfmLogState.Logging)
            {
                if (_tabChannels.SelectedIndex < _model.ChannelCount)
                {
                    _logentries = _model.Channels[_tabChannels.SelectedIndex].LoggedEntries;

                    _scrollbar.LargeChange = _logentries.Count / 10;
                    _scrollbar.Minimum = 1;
                    _scrollbar.Maximum = _logentries.Count + _scrollbar.LargeChange;

                    // Fewer than 10 entries make Count/10 zero, so the step is raised to 1 to keep
                    // the scrollbar moving.
                    if (_scrollbar.LargeChange == 0)
                    {
                        _scrollbar.LargeChange = 1;
                    }

                    OnScrollChanged(null, null);
                } 
            }
            else
            {
                // A selected index past the channel list raises the tab control over the page
                // area; otherwise it goes behind so the list box and group box stay visible above
                // it.
                if (_tabChannels.SelectedIndex >= _model.Channels.Count )
                {
                    _tabChannels.BringToFront();
                }
                else
                {
                    _tabChannels.SendToBack();
                }

                // The channel being left is committed first: the controls are written into its _cs
                // copy before they are reloaded, or the edits would be lost. When called with the
                // same selection, this just flushes the current channel and reloads it.
                if (_previousIndex < _model.ChannelCount && _previousIndex != -1)
                {
                    UpdateValues(_cs[_previousIndex]);
                    Channel = _previousIndex;
                }

                if (_tabChannels.SelectedIndex < _model.ChannelCount && _tabChannels.SelectedIndex != -1)
                {
                    _previousIndex = _tabChannels.SelectedIndex;

                    LoadValues(_cs[_previousIndex]);
                    Channel = _previousIndex;
                }
            }
        }

        public void Translate(ResourceManager resources, CultureInfo culture)
        {
            _btnCancel.Text = resources.GetString("CQS_Cancel", culture);
            _btnApply.Text = resources.GetString("CQS_Apply");
            Text = resources.GetString("CQS_Configuration");
            _btnLoadCfg.Text = resources.GetString("CQS_Load") + @"...";
            _btnSaveCfg.Text = resources.GetString("CQS_Save") + @"...";
            _btnProfManager.Text = resources.GetString("CQS_PartsManager");
            _btnHelp.Text = resources.GetString("CQS_Help");

            _culture = culture;
            _resManager = resources;

            foreach (var controller in _settings)
            { 
                controller.Controller.Translate(resources, culture);
            }
        }

        /// <summary>
        /// Setup runs before LoadValues for each controller, so each page knows the model before it
        /// takes the channel's values.
        /// </summary>
        public void LoadValues(IChannelSettings cs)
        {
            foreach (var controller in _settings)
            {
                controller.Controller.Setup(_model);
                controller.Controller.LoadValues(cs);
            }
        }

        /// <summary>
        /// Copies the current control values into cs. This is how edits reach the working copies in
        /// _cs.
        /// </summary>
        public void UpdateValues(IChannelSettings cs)
        {
            foreach (var controller in _settings)
            { 
                controller.Controller.UpdateValues(cs);
            }
        }

        /// <summary>
        /// Builds working copies so edits leave model memory alone until OnSave writes them. A
        /// channel with no stored settings starts from ChannelSettings.Default.
        /// </summary>
        private void InitShowDialogMemory()
        {
            _cs = new IChannelSettings[_model.Channels.Count];
            _ds = _model.Memory.DeviceSettings;

            for (int i = 0; i < _model.Channels.Count; ++i)
            {
                var channel = _model.Channels[i];

                if (channel.Memory.ChannelSettings != null)
                {
                    _cs[i] = channel.Memory.ChannelSettings.Clone();
                }
                else
                {
                    _cs[i] = ChannelSettings.Default;
                }
            }
        }

        private void InitShowDialog(CqsDeviceModel model)
        {
            _model = model;

            // Keeps the remembered channel valid for a model with fewer channels. Example: index 3
            // against a 2-channel model becomes 1. -1 becomes 0.
            if (_previousIndex >= _model.Channels.Count)
            {
                _previousIndex = _model.Channels.Count - 1;
            }
            else if (_previousIndex == -1)
            {
                _previousIndex = 0;
            }
            InitShowDialogMemory();
            // The handler is detached while the tabs are rebuilt, so clearing and adding pages
            // does not trigger commits against half-built state.
            _tabChannels.SelectedIndexChanged -= OnChannelChanged;
            _tabChannels.TabPages.Clear();
            foreach (var channel in _model.Channels)
            {
                _tabChannels.TabPages.Add(Program.NameOf(channel));
            }
            _tabChannels.SelectedIndexChanged += OnChannelChanged;
            if (_lstSettings.SelectedIndex >= _settings.Count)
            {
                _lstSettings.SelectedIndex = _settings.Count - 1;
            }

            // The DataSource is cleared and set again so the list box rebinds to _settings each
            // time the dialog opens.
            _lstSettings.DataSource = null;
            _lstSettings.Items.Clear();
            _lstSettings.DataSource = _settings;

            if (_lstSettings.SelectedIndex == -1)
            {
                _lstSettings.SelectedIndex = 0;
            }

            LoadValues(_cs[_previousIndex]);

            foreach (IController c in _settings)
            {
                c.Controller.Setup(model);
            }

            // Apply needs a connected device and is hidden in log viewing. The log counter and
            // scrollbar are shown only while logging.
            _btnApply.Enabled = model.Connected;
            _btnApply.Visible = (model.State.LogState != CfmLogState.Logging);
            _lblLogCount.Visible = (model.State.LogState == CfmLogState.Logging);
            _scrollbar.Visible = (model.State.LogState == CfmLogState.Logging);

            _tabChannels.SendToBack();

            // Runs the channel logic once for the current tab. In log mode this sets up the
            // scrollbar; otherwise it flushes and loads the current channel.
            OnChannelChanged(null, null);

            Translate(Program.RM, ResourceManager.CultureInfo);
        }

        /// <summary>
        /// Show dialog to change settings.
        /// </summary>
        /// <param name="model">The model to base settings.</param>
        /// <param name="channelIndex">Index of the channel; otherwise primary channel</param>
        /// <returns>
        /// The result of the dialog.
        /// </returns>
        public DialogResult ShowDialog(FormMain parentForm, CqsDeviceModel model, int channelIndex)
        {
            // Setting SelectedIndex after InitShowDialog fires OnChannelChanged when the index
            // differs, which commits the old channel and loads the requested one.
            _parentForm = parentForm;
            InitShowDialog(model);
            _tabChannels.SelectedIndex = channelIndex;
            _btnLoadCfg.Enabled = true;
            
            return ShowDialog();
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="channelIndex">Index of the channel.</param>
        /// <param name="logentry">The log entry</param>
        /// <returns>
        /// The result of the dialog.
        /// </returns>
        public DialogResult ShowDialog(CqsDeviceModel model, int channelIndex, int logentry)
        {
            // Log-viewing entry point. The model is expected to be logging, so setting the
            // scrollbar value loads the chosen entry through OnScrollChanged. Loading a profile is
            // disabled here.
            _parentForm = null;
            InitShowDialog(model);
            _tabChannels.SelectedIndex = channelIndex;
            _logentries = model.Channels[channelIndex].LoggedEntries;
            _scrollbar.Value = logentry;
            
            _btnLoadCfg.Enabled = false;

            return ShowDialog();
        }

        /// <summary>
        /// Runs the same setup as the dialog but returns the group box with the page controls, so
        /// they can be hosted elsewhere without showing this form.
        /// </summary>
        public Control GetSettingControl(CqsDeviceModel model, int channelIndex)
        {
            InitShowDialog(model);
            _tabChannels.SelectedIndex = channelIndex;
            _btnLoadCfg.Enabled = true;
            return _group;
        }

        /// <summary>
        /// Apply handler. It disables Apply, flushes the current channel into _cs and collects the
        /// channels to write. A file load marks every channel for writing. The dialog always closes
        /// with OK, even when nothing was written or a write failed.
        /// </summary>
        private void OnSave(object sender, EventArgs e)
        {
            bool success;
            _btnApply.Enabled = false;
            OnChannelChanged(null, null);

            var list = new List<ISettings>();

            for (int i = 0; i < _cs.Length; ++i)
            {
                if (_cs[i].Modified || IsModifiedByFile)
                {
                    list.Add(_cs[i]);
                }
            }

            if (list.Count > 0)
            {
                IsUserModified = false;

                // IsUserModified is rebuilt as the OR of the two controllers' own flags.
                // Controllers of other types do not count.
                foreach (IController ic in _settings)
                {
                    var signature = ic.Controller as Talrenix.Cqs.Controller.SignatureAnalysisController;
                    if (signature != null)
                    {
                        IsUserModified |= signature.IsUserModified;
                    }
                    else
                    {
                        var signatureCapture = ic.Controller as Talrenix.Cqs.Controller.SignatureCaptureController;
                        if (signatureCapture != null)
                        {
                            IsUserModified |= signatureCapture.IsUserModified;
                        }
                    }
                }

                // Values edited by hand no longer match a stored profile, so the channel's profile
                // name and the path are cleared. A save-and-apply keeps the profile it has just
                // saved.
                if (IsUserModified && !_isSaveApply  )
                {
                    _model.Channels[Channel].ProfileName = "";
                    ProfilePath = "";

                }

                _model.Registry.ProfilePath = ProfilePath;
                _model.Registry.Save();

                Cursor = Cursors.WaitCursor;
                success = true;

                // Every setting is tried even after a failure. SettingsSaved fires only if all
                // writes succeed; otherwise one error message is shown.
                foreach (ISettings settings in list)
                {
                    if (!_model.Write(settings))
                    {
                        success = false;
                    }
                }

                if (success && SettingsSaved != null)
                {
                    SettingsSaved(new Pair<bool, CqsDeviceModel>(success, _model));
                }
                else if (!success)
                {
                    CqsMessages.CannotWriteSettings();
                }
            }
            Cursor = Cursors.Default;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Compares the public properties of a's runtime type on both objects, skipping "Response".
        /// Example: Gain 5 against 4 adds "Gain was different. Intended = 5, Unit = 4". A property
        /// that throws on read, or whose value in a is null, is passed over by the empty catch.
        /// </summary>
        private static IList<string> GetDifferences(object a, object b)
        {
            Type type = a.GetType();

            var list = new List<string>();

            foreach (PropertyInfo info in type.GetProperties())
            {
                try
                {
                    if (info.Name == "Response")
                    {
                        continue;
                    }

                    object oa = info.GetValue(a, null);

                    object ob = info.GetValue(b, null);

                    if (!oa.Equals(ob))
                    {
                        list.Add(string.Format("{0} was different. Intended = {1}, Unit = {2}", info.Name, oa, ob));
                    }
                }
                catch { }
            }

            return list;
        }

        /// <summary>
        /// Reads each written setting back from the device and compares it field by field. An
        /// object that implements several of these interfaces is checked once per interface.
        /// Channel settings are read back from channel 0.
        /// </summary>
        private static void VerifySettings(CqsDeviceModel model, List<ISettings> list)
        {
            var errors = new List<string>();

            foreach (ISettings settings in list)
            {
                var dev = settings as IDeviceSettings;

                if (dev != null)
                {
                    var deviceSettings = model.ReadDeviceSettings();
                    errors.AddRange(GetDifferences(dev, deviceSettings));
                }

                var chan = settings as IChannelSettings;

                if (chan != null)
                {
                    var channelSettings = model.Channels[0].ReadChannelSettings();
                    errors.AddRange(GetDifferences(chan, channelSettings));
                }

                var outputs = settings as IOutputSettings;

                if (outputs != null)
                {
                    var outputSettings = model.ReadOutputSettings();
                    errors.AddRange(GetDifferences(outputs, outputSettings));
                }

                var input = settings as IInputSettings;

                if (input != null)
                {
                    var inputSettings = model.ReadInputSettings();
                    errors.AddRange(GetDifferences(input, inputSettings));
                }
            }

            // The result is shown through BeginInvoke on the main form, so the message box runs on
            // that form's UI thread whatever thread called this.
            Program.FormMain.BeginInvoke((MethodInvoker)(() =>
                {
                    if (errors.Count > 0)
                    {
                        var sb = new StringBuilder();

                        foreach (string error in errors)
                        {
                            sb.Append(error + "\n");
                        }

                        MessageBox.Show(sb.ToString());
                    }
                    else
                    {
                        MessageBox.Show("All match!");
                    }
                }));
        }

        /// <summary>
        /// The scrollbar starts at 1, so Value maps to entry Value-1. Example: value 7 of 125 shows
        /// "0007/0125" and loads entry 6. With no entries, only the counter is updated.
        /// </summary>
        void OnScrollChanged(object sender, EventArgs e)
        {
            if (_scrollbar.Value > _logentries.Count)
            {
                _scrollbar.Value = _logentries.Count;
            }

            _lblLogCount.Text = _scrollbar.Value.ToString().PadLeft(4, '0') + "/" + _logentries.Count.ToString().PadLeft(4, '0');

            if (_logentries.Count > 0)
            {
                CqsLogEntry entry = _logentries[_scrollbar.Value - 1];
                LoadValues(entry.ChannelSettings);
            }
        }

        public bool IsUserModified
        {
            get
            {
                return _isUserModified;
            }
            set
            {
                _isUserModified = value;
            }
        }

        /// <summary>
        /// Load a profile into the selected channel. An Interop2 session without configuration
        /// rights raises an event instead of the normal authorization prompt.
        /// </summary>
        private void OnLoadConfig(object sender, EventArgs e)
        {
            // add interop2 check if the authorization is OFF
            if (!Program.User.Configuration && CqsViewRegistry.Interop2)
            {
                Interop2.TriggerEvent(EventCode.CssNotAuthorized, Program.RM.GetString("CQS_NotAuthLoadConfig"));
                return;
            }

            if (!Program.CheckAuthorization(Program.User.Configuration))
            {
                return;
            }

            // With Interop2, a profile already loaded on channel 0 needs confirmation before it is
            // replaced.
            if (CqsViewRegistry.Interop2 && !string.IsNullOrEmpty(Interop2.IsProfileLoaded(_model.Channels[0])))
            {
                if (Interop2.LoadProfileAnyways() != DialogResult.Yes)
                {
                    return;
                }
            }

            // The confirmation is asked only on multi-channel devices and names the channel
            // 1-based, matching channelSel.
            if (_cs.Length > 1)
            {
                string loadLabel = Program.RM.GetString("CQS_Load");
                string message = Program.RM.GetString("msg_LoadConfigSetting");
                message = string.Format("{0} {1}", message, _previousIndex + 1);

                if (MessageBox.Show(message, loadLabel, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    return;
                }
            }

            var channelSel = (ushort)(_previousIndex + 1);

            using (var form = new ProfileSelectionForm(_parentForm, ".settings", ProfileMode.Modify))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // A device that disconnected while the picker was open ends the load without
                    // changes.
                    if (!_model.Connected)
                    {
                        return;
                    }

                    IChannelSettings channel;
                    IDeviceSettings device;

                    CqsFiles.LoadSettings(form.ProfilePath, channelSel, out channel, out device);

                    // This flag makes OnSave write every channel, not only those marked Modified.
                    IsModifiedByFile = true;

                    // The file's values go into the controls only. They reach _cs when
                    // OnChannelChanged next flushes, which OnSave does first.
                    LoadValues(channel);

                    // The capture controller's flag is cleared next; OnSave ORs that flag, so it
                    // would otherwise count toward clearing the profile name just set here.
                    _model.Channels[Channel].ProfileName = Path.GetFileNameWithoutExtension(form.ProfilePath);
                    ProfilePath = form.ProfilePath;

                    ((SignatureCaptureController)_cap.Controller).IsUserModified = false;

                    CqsMessages.SettingsLoaded();
                }
            }
        }

        /// <summary>
        /// Save the selected channel to a profile file. Yes from the picker only saves; OK also
        /// applies the settings through OnSave, which closes the dialog.
        /// </summary>
        private void OnSaveConfig(object sender, EventArgs e)
        {
            // add interop2 check if the authorization is OFF
            if (!Program.User.Configuration && CqsViewRegistry.Interop2)
            {
                Interop2.TriggerEvent(EventCode.CssNotAuthorized, Program.RM.GetString("CQS_NotAuthSaveConfig"));
                return;
            }

            if (!Program.CheckAuthorization(Program.User.Configuration))
            {
                return;
            }

            if (_cs.Length > 1)
            {
                string saveLabel = Program.RM.GetString("CQS_Save");
                string message = Program.RM.GetString("msg_SaveConfigSetting");
                message = string.Format("{0} {1}", message, _previousIndex + 1);

                if (MessageBox.Show(message, saveLabel, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    return;
                }
            }

            using (var form = new ProfileSelectionForm(this, ".settings", ProfileMode.Save))
            {
                DialogResult dr = form.ShowDialog();

                if (dr == DialogResult.Yes || dr == DialogResult.OK)
                {
                    // An unset or stale channel index falls back to channel 0. The controls are
                    // flushed into that channel before it is written.
                    int chidx = _previousIndex;
                    if (chidx < 0 || chidx >= _cs.Length)
                    {
                        chidx = 0;
                    }

                    UpdateValues(_cs[chidx]);

                    bool success = false;
                    // Only paths containing ".settings" are written. Any other path leaves success
                    // false and reports a write error.
                    if (form.ProfilePath.Contains(".settings"))
                    {
                        success = CqsFiles.SaveSettings(form.ProfilePath, _cs[chidx], _ds);
                    }


                    if (success)
                    {
                        CqsMessages.SettingsSaved();

                        _isSaveApply = (dr == DialogResult.OK);

                        if (_isSaveApply)
                        {
                            ProfilePath = form.ProfilePath;

                            OnSave(null, null);
                        }
                    }
                    else
                    {
                        CqsMessages.CannotWriteSettings();
                    }
                }
            }
        }

        /// <summary>
        /// Every item in the enumeration must be a Control; the foreach cast throws otherwise.
        /// </summary>
        internal static void DisposeFonts(IEnumerable controls)
        {
            foreach (Control control in controls)
            {
                control.Font.Dispose();
            }
        }

        /// <summary>
        /// Gives every control the same Font instance.
        /// </summary>
        internal static void SetFonts(Font f, IEnumerable controls)
        {
            foreach (Control control in controls)
            {
                control.Font = f;
            }
        }

        /// <summary>
        /// Descends recursively from control to the deepest child under a screen point. It returns
        /// control itself when no child is at that point.
        /// </summary>
        private static Control GetControlAt(Control control, Point point)
        {
            Control cc = control.GetChildAtPoint(control.PointToClient(point));

            return cc == null ? control : GetControlAt(cc, point);
        }

        /// <summary>
        /// Resetting to defaults is handled by the parent form; the dialog closes with OK only when
        /// it reports a reset.
        /// </summary>
        private void OnDefaultsAll(object sender, EventArgs e)
        {
            if (_parentForm.ResetToDefaults(sender, e))
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Opens the profile manager after the authorization check; its result is not used.
        /// </summary>
        private void OnImportExport(object sender, EventArgs e)
        {
            if (!Program.CheckAuthorization(Program.User.Configuration))
            {
                return;
            }

            using (var form = new ProfileSelectionForm(this, ".settings", ProfileMode.Advanced))
            {
                form.ShowDialog();
            }
        }

        public bool IsModifiedByFile { get; set; }

        private FormMain _parentForm;

        private IContainer components;
        private Button _btnCancel;
        private Button _btnApply;
        private ListBox _lstSettings;
        private GroupBox _group;
        private HScrollBar _scrollbar;
        private Label _lblLogCount;
        private TabControl _tabChannels;
        private Button _btnHelp;
        private Button _btnProfManager;
        private Button _btnLoadCfg;
        private Button _btnSaveCfg;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the Apply, Load, Save and profile-manager click handlers and
        /// the scrollbar's ValueChanged handler. Cancel closes through its DialogResult. The
        /// scrollbar starts at 1 to match the Minimum that OnChannelChanged sets.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(SettingsForm));
            _btnCancel = new Button();
            _btnApply = new Button();
            _lstSettings = new ListBox();
            _group = new GroupBox();
            _scrollbar = new HScrollBar();
            _lblLogCount = new Label();
            _tabChannels = new TabControl();
            _btnHelp = new Button();
            _btnProfManager = new Button();
            _btnLoadCfg = new Button();
            _btnSaveCfg = new Button();
            SuspendLayout();
            // 
            // _btnCancel
            // 
            _btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _btnCancel.DialogResult = DialogResult.Cancel;
            _btnCancel.Font = new Font("Trebuchet MS", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _btnCancel.Image = Properties.Resources.cross;
            _btnCancel.Location = new Point(526, 442);
            _btnCancel.Margin = new Padding(3, 4, 3, 4);
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Size = new Size(117, 32);
            _btnCancel.TabIndex = 3;
            _btnCancel.Text = "Cancel";
            _btnCancel.TextAlign = ContentAlignment.MiddleRight;
            _btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            _btnCancel.UseVisualStyleBackColor = true;
            // 
            // _btnApply
            // 
            _btnApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _btnApply.Font = new Font("Trebuchet MS", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _btnApply.Image = Properties.Resources.tick;
            _btnApply.Location = new Point(403, 442);
            _btnApply.Margin = new Padding(3, 4, 3, 4);
            _btnApply.Name = "_btnApply";
            _btnApply.Size = new Size(117, 32);
            _btnApply.TabIndex = 2;
            _btnApply.Text = "Apply";
            _btnApply.TextAlign = ContentAlignment.MiddleRight;
            _btnApply.TextImageRelation = TextImageRelation.ImageBeforeText;
            _btnApply.UseVisualStyleBackColor = true;
            _btnApply.Click += OnSave;
            // 
            // _lstSettings
            // 
            _lstSettings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            _lstSettings.FormattingEnabled = true;
            _lstSettings.IntegralHeight = false;
            _lstSettings.ItemHeight = 23;
            _lstSettings.Location = new Point(18, 94);
            _lstSettings.Margin = new Padding(3, 4, 3, 4);
            _lstSettings.Name = "_lstSettings";
            _lstSettings.Size = new Size(184, 312);
            _lstSettings.TabIndex = 8;
            // 
            // _group
            // 
            _group.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _group.Location = new Point(208, 94);
            _group.Margin = new Padding(3, 4, 3, 4);
            _group.Name = "_group";
            _group.Padding = new Padding(7, 11, 3, 4);
            _group.Size = new Size(428, 312);
            _group.TabIndex = 1;
            _group.TabStop = false;
            // 
            // _scrollbar
            // 
            _scrollbar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _scrollbar.Location = new Point(12, 418);
            _scrollbar.Name = "_scrollbar";
            _scrollbar.Size = new Size(557, 20);
            _scrollbar.TabIndex = 10;
            _scrollbar.Value = 1;
            _scrollbar.Visible = false;
            _scrollbar.ValueChanged += OnScrollChanged;
            // 
            // _lblLogCount
            // 
            _lblLogCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _lblLogCount.AutoSize = true;
            _lblLogCount.Location = new Point(572, 420);
            _lblLogCount.Name = "_lblLogCount";
            _lblLogCount.Size = new Size(91, 23);
            _lblLogCount.TabIndex = 11;
            _lblLogCount.Text = "0000/0000";
            _lblLogCount.TextAlign = ContentAlignment.MiddleRight;
            _lblLogCount.Visible = false;
            // 
            // _tabChannels
            // 
            _tabChannels.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _tabChannels.HotTrack = true;
            _tabChannels.Location = new Point(12, 50);
            _tabChannels.Margin = new Padding(2);
            _tabChannels.Name = "_tabChannels";
            _tabChannels.SelectedIndex = 0;
            _tabChannels.Size = new Size(633, 366);
            _tabChannels.TabIndex = 0;
            // 
            // _btnHelp
            // 
            _btnHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _btnHelp.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _btnHelp.Image = Properties.Resources.help;
            _btnHelp.Location = new Point(563, 12);
            _btnHelp.Name = "_btnHelp";
            _btnHelp.Size = new Size(80, 33);
            _btnHelp.TabIndex = 7;
            _btnHelp.Text = "Help";
            _btnHelp.TextAlign = ContentAlignment.MiddleRight;
            _btnHelp.TextImageRelation = TextImageRelation.ImageBeforeText;
            _btnHelp.UseVisualStyleBackColor = true;
            _btnHelp.Visible = false;
            // 
            // _btnProfManager
            // 
            _btnProfManager.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _btnProfManager.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _btnProfManager.Image = (Image)resources.GetObject("_btnProfManager.Image");
            _btnProfManager.Location = new Point(354, 12);
            _btnProfManager.Name = "_btnProfManager";
            _btnProfManager.Size = new Size(203, 33);
            _btnProfManager.TabIndex = 6;
            _btnProfManager.Text = "Profile Manager...";
            _btnProfManager.TextAlign = ContentAlignment.MiddleRight;
            _btnProfManager.TextImageRelation = TextImageRelation.ImageBeforeText;
            _btnProfManager.UseVisualStyleBackColor = true;
            _btnProfManager.Click += OnImportExport;
            // 
            // _btnLoadCfg
            // 
            _btnLoadCfg.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _btnLoadCfg.Image = (Image)resources.GetObject("_btnLoadCfg.Image");
            _btnLoadCfg.Location = new Point(12, 12);
            _btnLoadCfg.Name = "_btnLoadCfg";
            _btnLoadCfg.Size = new Size(161, 33);
            _btnLoadCfg.TabIndex = 4;
            _btnLoadCfg.Text = "Load...";
            _btnLoadCfg.TextAlign = ContentAlignment.MiddleRight;
            _btnLoadCfg.TextImageRelation = TextImageRelation.ImageBeforeText;
            _btnLoadCfg.UseVisualStyleBackColor = true;
            _btnLoadCfg.Click += OnLoadConfig;
            // 
            // _btnSaveCfg
            // 
            _btnSaveCfg.Font = new Font("Trebuchet MS", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _btnSaveCfg.Image = (Image)resources.GetObject("_btnSaveCfg.Image");
            _btnSaveCfg.Location = new Point(179, 12);
            _btnSaveCfg.Name = "_btnSaveCfg";
            _btnSaveCfg.Size = new Size(169, 33);
            _btnSaveCfg.TabIndex = 5;
            _btnSaveCfg.Tag = "Save";
            _btnSaveCfg.Text = "Save...";
            _btnSaveCfg.TextAlign = ContentAlignment.MiddleRight;
            _btnSaveCfg.TextImageRelation = TextImageRelation.ImageBeforeText;
            _btnSaveCfg.UseVisualStyleBackColor = true;
            _btnSaveCfg.Click += OnSaveConfig;
            // 
            // SettingsForm
            // 
            AutoScaleDimensions = new SizeF(9F, 23F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(655, 487);
            Controls.Add(_btnHelp);
            Controls.Add(_btnProfManager);
            Controls.Add(_btnLoadCfg);
            Controls.Add(_btnSaveCfg);
            Controls.Add(_scrollbar);
            Controls.Add(_lblLogCount);
            Controls.Add(_btnCancel);
            Controls.Add(_group);
            Controls.Add(_btnApply);
            Controls.Add(_lstSettings);
            Controls.Add(_tabChannels);
            Font = new Font("Trebuchet MS", 10F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(3, 4, 3, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SettingsForm";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
