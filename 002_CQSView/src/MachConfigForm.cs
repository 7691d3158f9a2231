/*
 * Lets the user edit a device's settings in a modal dialog and write them back to a
 * CqsDeviceModel. Each ShowDialog overload, and GetSettingControl, calls InitShowDialog. It clones
 * the model's stored device, input and output settings into _ds, _is and _os, rebuilds the I/O tab
 * unless the log state is LogNoMemory, and loads those copies into the interface controller. Apply
 * (OnSave) collects changed settings from the controller, writes each one to the model, and raises
 * SettingsSaved only if every write succeeded. Load replaces the working copies from a profile
 * file and sets IsModifiedByFile. Save writes them to a profile, and when the profile dialog
 * returns OK it also runs OnSave.
 */
using System;
using Talrenix.Cqs.Controller;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Utilities;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using CQSView.Settings;
using System.Windows.Forms;
using CQSView.Properties;
using Talrenix.Communications;
using System.Collections;

namespace CQSView
{
    /// <summary>
    /// Form that allows the user to edit configuration settings for a Channel
    /// on a CQS device.
    /// </summary>
    /// <remarks>
    /// Channel-Settings Configuration Dialog
    /// </remarks>
    public partial class MachConfigForm :
        Form,
        ITranslatable
    {
        #region Fields {priv}
        private ResourceManager _resManager;
        private CultureInfo _culture;
        private CqsDeviceModel _model;
        private InterfaceSettingsControl _intfSettingsControl;
        private InterfaceController _iocontroller;
        /// <summary>
        /// Set by OnSaveConfig after a successful profile save: true when the profile dialog
        /// returned OK, false when it returned Yes. OnSave passes it to GetChanges together with
        /// IsModifiedByFile.
        /// </summary>
        private bool _isSaveApply;
        /// <summary>
        /// Working copies of the device, output and input settings. InitShowDialogMemory fills
        /// them, OnLoadConfig replaces them, and OnSaveConfig writes them to a file.
        /// </summary>
        private IDeviceSettings _ds;
        private IOutputSettings _os;
        private IInputSettings _is;
        /// <summary>
        /// Null when the dialog is opened through the log-entry overload of ShowDialog.
        /// </summary>
        private FormMain _parentForm;
        #endregion Fields

        #region Events

        /// <summary>
        /// Raised by OnSave only when every write succeeded, so the bool in the pair is always
        /// true.
        /// </summary>
        public event Action<Pair<bool, CqsDeviceModel>> SettingsSaved;

        public event Action<Pair<bool, CqsDeviceModel>> SettingsSaving;

        #endregion Events

        #region Constructor {pub}

        /// <summary>
        /// Initializes a new instance of the <see cref="MachConfigForm"/> class.
        /// </summary>
        public MachConfigForm()
        {
            Program.SetIcon(this, Resources.Icon.ToBitmap());

            this.InitializeComponent();

            // Escape closes the dialog through _btnCancel, whose DialogResult is Cancel.
            this.CancelButton = _btnCancel;
            this.IsModifiedByFile = false;
        }

        #endregion Constructor

        #region Properties {pub}

        public string RangeUnits { get; set; }

        public int Channel { get; set; }

        #endregion Properties

        #region MyRegion {priv}

        #region Form Event Handling {priv}
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // _iocontroller exists only after InitializeIOTabs has run.
            if (_iocontroller != null)
            {
                _iocontroller.Control.Font = this.Font;
            }
        }
        #endregion Form Event Handling

        #endregion MyRegion

        /// <summary>
        /// Sets the button and title texts. It keeps the resources and culture in fields, and
        /// appends "..." to Load and Save because both open a further dialog.
        /// </summary>
        public void Translate(ResourceManager resources, CultureInfo culture)
        {
            _btnCancel.Text = resources.GetString("CQS_Cancel", culture);
            _btnApply.Text = resources.GetString("CQS_Apply", culture);
            this.Text = resources.GetString("CQS_Configuration", culture);
            _btnLoadCfg.Text = resources.GetString("CQS_Load", culture) + "...";
            _btnSaveCfg.Text = resources.GetString("CQS_Save", culture) + "...";
            _btnProfManager.Text = resources.GetString("CQS_FileManager", culture);
            _btnHelp.Text = resources.GetString("CQS_Help", culture);

            _culture =culture;
            _resManager = resources;

        }

        /// <summary>
        /// Clones each stored setting so that edits in the dialog leave the model's memory
        /// untouched until OnSave writes them. A null entry falls back to the type's Default.
        /// </summary>
        private void InitShowDialogMemory()
        {
            if (_model.Memory.DeviceSettings != null)
            {
                _ds = _model.Memory.DeviceSettings.Clone();
            }
            else
            {
                _ds = DeviceSettings.Default;
            }

            if (_model.Memory.InputSettings != null)
            {
                _is = _model.Memory.InputSettings.Clone();
            }
            else
            {
                _is = InputSettings.Default;
            }

            if (_model.Memory.OutputSettings != null)
            {
                _os = _model.Memory.OutputSettings.Clone();
            }
            else
            {
                _os = OutputSettings.Default;
            }
        }

        private void InitShowDialog(CqsDeviceModel model)
        {
            _model = model;

            InitShowDialogMemory();

            _tabChannels.TabPages.Clear();

            // With LogNoMemory no I/O tab is built, and Apply is hidden below.
            if (model.State.LogState != CfmLogState.LogNoMemory)
            {
                InitializeIOTabs(model);

                if (_iocontroller != null)
                {
                    _iocontroller.LoadValues(_is, _os);
                }
            }

            // Apply is enabled only while the device is connected, because OnSave writes straight
            // to the model.
            _btnApply.Enabled = model.Connected;
            _btnApply.Visible = model.State.LogState != CfmLogState.LogNoMemory;

            _tabChannels.SendToBack();

            // Translate runs after the tab is built, so a language change made since the last
            // showing is applied on every open.
            Translate(Program.RM, ResourceManager.CultureInfo);

        }

        /// <summary>
        /// The parent form becomes the owner of the profile selection dialog in OnLoadConfig, and
        /// loading from file is enabled.
        /// </summary>
        public DialogResult ShowDialog(FormMain parentForm, CqsDeviceModel model, int channelIndex)
        {
            _parentForm = parentForm;
            this.InitShowDialog(model);

            _tabChannels.SelectedIndex = channelIndex;

            _btnLoadCfg.Enabled = true;

            return this.ShowDialog();
        }

        /// <summary>
        /// Clears the parent form and disables Load, so this overload only edits and applies.
        /// </summary>
        public DialogResult ShowDialog(CqsDeviceModel model, int channelIndex, int logentry)
        {
            _parentForm = null;
            this.InitShowDialog(model);

            _tabChannels.SelectedIndex = channelIndex;

            _btnLoadCfg.Enabled = false;
            return this.ShowDialog();
        }

        /// <summary>
        /// Runs the same initialization as ShowDialog but returns the controller's control for
        /// embedding elsewhere, without showing the dialog.
        /// </summary>
        public Control GetSettingControl(CqsDeviceModel model, int channelIndex)
        {
            this.InitShowDialog(model);

            _btnLoadCfg.Enabled = true;

            return _iocontroller.Control;
        }

        private void InitializeIOTabs(CqsDeviceModel model)
        {
            _intfSettingsControl = new InterfaceSettingsControl(model);
            _intfSettingsControl.Font = this.Font;
            _intfSettingsControl.Dock = DockStyle.Fill;

            var tab = new TabPage(CfmOps.RM.GetString("CQS_ioSettings"));
            tab.Controls.Add(_intfSettingsControl);

            _tabChannels.TabPages.Add(tab);
            _iocontroller = _intfSettingsControl.Controller;
        }

        /// <summary>
        /// Disables Apply to block a second click, then gathers changes from the controller. When
        /// the settings came from a file or a saved profile it passes true to GetChanges. It then
        /// writes each setting to the model.
        /// </summary>
        private void OnSave(object sender, EventArgs e)
        {
            _btnApply.Enabled = false;

            List<ISettings> settings = new List<ISettings>();
            IList <Control> list = null;
            if (_iocontroller != null)
            {
                _iocontroller.GetChanges(settings, this.IsModifiedByFile || _isSaveApply);
                list = _iocontroller.GetControls();
            }

            if (settings.Count > 0)
            {
                bool isContainingModifiedIO = false;
                if (list != null)
                {
                    foreach (Control c in list)
                    {
                        if (c.GetType() == typeof(InputSettingsControl))
                        {
                            isContainingModifiedIO |= (c as InputSettingsControl).Controller.IsUserModified;
                        }
                        else if (c.GetType() == typeof(OutputSettingsControl))
                        {
                            isContainingModifiedIO |= (c as OutputSettingsControl).Controller.IsUserModified;
                        }
                    }
                }

                Cursor = Cursors.WaitCursor;
                bool allSaved = true;
                // Writing goes on after a failure, so every setting is attempted. A single failure
                // is enough to report the error instead of raising SettingsSaved.
                foreach (var item in settings)
                {
                    if (!_model.Write(item))
                    {
                        allSaved = false;
                    }
                }
                if (allSaved && (SettingsSaved != null))
                {
                    SettingsSaved(new Pair<bool, CqsDeviceModel>(allSaved, _model));
                    // IsModifiedByFile is cleared only when a subscriber was notified.
                    this.IsModifiedByFile = false;
                }
                else if (!allSaved)
                {
                    CqsMessages.CannotWriteSettings();
                }
            }

            Cursor = Cursors.Default;

            // Setting DialogResult closes the modal dialog with OK, even when nothing changed or a
            // write failed.
            base.DialogResult = DialogResult.OK;
        }

        public bool IsModifiedByFile { get; set; }

        /// <summary>
        /// Loads a profile file into the working copies and the controls. The device is written
        /// only later, when Apply is pressed.
        /// </summary>
        private void OnLoadConfig(object sender, EventArgs e)
        {
            // Under Interop2, a user without configuration rights causes a permission-deny event
            // and no prompt.
            if (!Program.User.Configuration && CqsViewRegistry.Interop2)
            {
                Interop2.TriggerEvent(Talrenix.Cqs.Interop2.EventCode.CqsViewPermissionDeny,
                    Program.RM.GetString("CQS_NotAuthLoadConfig"));
                return;
            }

            if (!Program.CheckAuthorization(Program.User.Configuration))
            {
                return;
            }

            if (CqsViewRegistry.Interop2)
            {
                // When a profile is already loaded on the first channel, the user must confirm
                // with Yes before loading over it.
                var fileName = Interop2.IsProfileLoaded(_model.Channels[0]);

                if (!string.IsNullOrEmpty(fileName) &&
                    Interop2.LoadProfileAnyways() != DialogResult.Yes)
                {
                    return;
                }
            }

            // Settings are always read for channel 1 of the profile.
            ushort chNo = 1;

            using (ProfileSelectionForm profileForm = new ProfileSelectionForm(
                _parentForm, ".machine", ProfileMode.Modify))
            {
                if (profileForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // If the device disconnected while the selection dialog was open, nothing is
                    // loaded.
                    if (!_model.Connected)
                    {
                        return;
                    }

                    // The out parameters replace all three working copies at once.
                    CqsFiles.LoadSettings(profileForm.ProfilePath, chNo, out _ds, out _is, out _os);

                    // Makes the next OnSave pass true to GetChanges.
                    this.IsModifiedByFile = true;

                    if (_iocontroller != null)
                    {
                        _iocontroller.LoadValues(_is, _os);
                    }

                    CqsMessages.SettingsLoaded();
                }
            }
        }

        /// <summary>
        /// Saves the current dialog values to a profile. A result of OK also applies them to the
        /// device and closes the dialog, while Yes only saves.
        /// </summary>
        private void OnSaveConfig(object sender, EventArgs e)
        {
            if (!Program.User.Configuration && CqsViewRegistry.Interop2)
            {
                Interop2.TriggerEvent(Talrenix.Cqs.Interop2.EventCode.CqsViewPermissionDeny,
                    Program.RM.GetString("CQS_NotAuthSaveConfig"));
                return;
            }

            if (!Program.CheckAuthorization(Program.User.Configuration))
            {
                return;
            }

            using (ProfileSelectionForm form = new ProfileSelectionForm(
                this, ".machine", ProfileMode.Save))
            {
                var result = form.ShowDialog();

                if (result == DialogResult.OK || result == DialogResult.Yes)
                {
                    List<ISettings> settings = new List<ISettings>();
                    if (_iocontroller != null)
                    {
                        // Passes false, unlike OnSave, so only the changes the controller reports
                        // are taken.
                        _iocontroller.GetChanges(settings, false);
                    }
                    // Input and output copies are overwritten by the controller's values when
                    // present. _ds stays as loaded from memory or from the last file.
                    foreach (var s in settings)
                    {
                        if (s is IInputSettings)
                        {
                            _is = s as IInputSettings;
                        }
                        else if (s is IOutputSettings)
                        {
                            _os = s as IOutputSettings;
                        }
                    }

                    // A path without the profile extension is neither saved nor reported.
                    if (form.ProfilePath.Contains(".machine"))
                    {
                        if (CqsFiles.SaveSettings(form.ProfilePath, _ds, _is, _os))
                        {
                            CqsMessages.SettingsSaved();
                            // For example, the dialog returns OK: _isSaveApply becomes true and
                            // OnSave writes and closes. With Yes the dialog stays open.
                            _isSaveApply = (result == DialogResult.OK);

                            if (_isSaveApply)
                            {
                                this.OnSave(null, null);
                            }

                            return;
                        }
                        CqsMessages.CannotWriteSettings();
                    }
                }
            }
        }

        /// <summary>
        /// Disposes each control's current Font object. A font shared through SetFonts is then
        /// disposed once per control that holds it.
        /// </summary>
        internal static void DisposeFonts(IEnumerable controls)
        {
            foreach (Control c in controls)
            {
                c.Font.Dispose();
            }
        }

        /// <summary>
        /// Gives every control the same Font instance.
        /// </summary>
        internal static void SetFonts(Font f, IEnumerable controls)
        {
            foreach (Control c in controls)
            {
                c.Font = f;
            }
        }

        /// <summary>
        /// Returns the deepest descendant under a screen point. The point is converted into each
        /// level's client coordinates, and the search stops when no child is hit. For example,
        /// form, then tab control, then a page with no child there returns the page.
        /// </summary>
        private static Control GetControlAt(Control control, Point point)
        {
            var actual = control.GetChildAtPoint(
                control.PointToClient(point));

            if (actual == null)
            {
                return control;
            }
            return GetControlAt(actual, point);
        }

        private void OnDefaultsAll(object sender, EventArgs e)
        {
            // Closes with OK only when the parent form reports that the reset was done.
            if (_parentForm.ResetToDefaults(sender, e))
            {
                base.DialogResult = DialogResult.OK;
            }
        }

        private void OnImportExport(object sender, EventArgs e)
        {
            if (!Program.CheckAuthorization(Program.User.Configuration))
            {
                return;
            }

            // Opens the profile dialog in Advanced mode. Its result is ignored and the dialog's
            // settings are not changed.
            using (ProfileSelectionForm form = new ProfileSelectionForm(this, ".machine", ProfileMode.Advanced))
            {
                form.ShowDialog();
            }
        }
    }
}
