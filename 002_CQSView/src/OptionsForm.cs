/*
 * Shows the program settings held in Program.Settings and writes them back when the user applies.
 * The constructor copies each setting into a control, keeps the three folder paths in fields, and
 * shows a width-compacted form of each path in its read-only text box. That compacted form is
 * rebuilt on resize and after browsing. OnApply copies every control back from those fields and
 * controls, then saves, resets the idle timer and shows a restart notice. Translate runs last in
 * the constructor so its captions replace the designer's.
 */
using System;
using System.Windows.Forms;
using System.Media;
using Talrenix.Utilities;
using System.Globalization;
using System.Drawing;

namespace CQSView {
    public partial class OptionsForm : Form, ITranslatable {
        /// <summary>
        /// One tooltip shared by the three path boxes; because a box may hold only a shortened
        /// path, hovering shows the full path from the matching field.
        /// </summary>
        private ToolTip _pathTip = new ToolTip();
        /// <summary>
        /// Full profile folder path; OnApply saves this field, not the box text, since the box text
        /// may be compacted.
        /// </summary>
        private string _pathProfile;
        private string _pathLogFile;
        private string _pathAutoLogFile;

        /// <summary>
        /// InitializeComponent must run first so every control exists before the settings are
        /// loaded into it.
        /// </summary>
        public OptionsForm() {
            InitializeComponent();

            Program.SetIcon(this, Properties.Resources.Icon.ToBitmap());
            Resize += new EventHandler(OptionsForm_Resize);

            //Gross Change Limit
            _numGrossChgLimits.Minimum = 5;
            // The range is set in code before Value is assigned, so the designer's default of 30
            // still falls inside it.
            _numGrossChgLimits.Maximum = 60;
            // NumericUpDown throws when Value is set outside Minimum..Maximum, so the stored limit
            // is clamped first and written back to Settings. For example, a stored 80 becomes 60
            // and a stored 2 becomes 5.
            if (Program.Settings.UserGrossChgLimits < _numGrossChgLimits.Minimum) Program.Settings.UserGrossChgLimits = (int)_numGrossChgLimits.Minimum;
            else if (Program.Settings.UserGrossChgLimits > _numGrossChgLimits.Maximum) Program.Settings.UserGrossChgLimits = (int)_numGrossChgLimits.Maximum;
            _numGrossChgLimits.Value = Program.Settings.UserGrossChgLimits;

            //Background Logging days
            _numDaysDelete.Value = Program.Settings.BackgroundLogHistorDays;

            //Default Unit Name
            _txtDefaultUnitName.Text = Program.Settings.DefaultUnitName;

            //Single Popup Mode
            _chkSinglePopup.Checked = Program.Settings.SinglePopupWindow;

            //Disable Popup
            _chkDisablePopup.Checked = Program.Settings.IsPopupDisabled;

            //Auto-Sign Out (in seconds)
            _numAutoSignOut.Value = Program.Settings.AutoSignOutInterval / 1000;

            //Auto Startup in popup
            _chkAutoPopup.Checked = Program.Settings.AutoStartupPopupMode;

            //HidePopupBorder
            _chkHidePopupBorder.Checked = Program.Settings.HidePopupBorder;

            //Minimize to system tray
            _chkMinimizeToTray.Checked = Program.Settings.MinimizeToSystemTray;

            //Start program in systemtray
            _chkStartInSystemTray.Checked = Program.Settings.StartInSystemTray;

            //PermissionToRestoreSystemTray
            _chkPermissionToRestoreSysTray.Checked = Program.Settings.PermissionToRestoreSystemTray;

            //Last Recorded popup window size and opacity
            _txtPopupHeight.Text = Program.Settings.SinglePopupWindowSize.Height.ToString();
            // Size and location go into plain text boxes; OnApply parses them back as integers.
            _txtPopupWidth.Text = Program.Settings.SinglePopupWindowSize.Width.ToString();
            _txtPopupLeft.Text = Program.Settings.SinglePopupWindowLocation.X.ToString();
            _txtPopupTop.Text = Program.Settings.SinglePopupWindowLocation.Y.ToString();
            // The opacity is stored as a double and shown as a decimal. The designer limits this
            // box to 25..100, with 100 as the upper bound by default.
            _numOpacity.Value = (decimal)Program.Settings.PopupOpacity;

            // Delays are in milliseconds: the tip appears after 0.5 s and stays up for 15 s.
            _pathTip.AutoPopDelay = 15000;
            _pathTip.InitialDelay = 500;
            _pathTip.ReshowDelay = 500;

            _pathProfile = Program.Settings.ProfileFolder;
            // The shown text is derived from the full path, the box's font and its current pixel
            // width.
            _txtProfDir.Text = Program.GetCompactedString(_pathProfile, _txtProfDir.Font, _txtProfDir.Width);
            // The handler reads _pathProfile when the mouse hovers, so a path chosen later through
            // Browse is shown without subscribing again.
            _txtProfDir.MouseHover += delegate(object a, EventArgs b) { _pathTip.SetToolTip(_txtProfDir, _pathProfile); };

            _pathLogFile = Program.Settings.LogFolderPath;
            _txtLogDir.Text = Program.GetCompactedString(_pathLogFile, _txtLogDir.Font, _txtLogDir.Width);
            _txtLogDir.MouseHover += delegate(object a, EventArgs b) { _pathTip.SetToolTip(_txtLogDir, _pathLogFile); };

            // This check box is hidden by the designer, but its value is still loaded here and
            // saved again in OnApply.
            _chkDisableAutoLog.Checked = Program.Settings.DisableAutoLog;

            _pathAutoLogFile = Program.Settings.AutoLogFolderPath;
            _txtAutoLogDir.Text = Program.GetCompactedString(_pathAutoLogFile, _txtAutoLogDir.Font, _txtAutoLogDir.Width);
            _txtAutoLogDir.MouseHover += delegate (object a, EventArgs b) { _pathTip.SetToolTip(_txtAutoLogDir, _pathAutoLogFile); };

            // Because this call comes last, the translated captions overwrite the designer's text.
            Translate(Program.RM, ResourceManager.CultureInfo);
        }

        /// <summary>
        /// The path boxes are anchored left and right, so their width changes with the form; the
        /// compacted text is recomputed from the stored full paths.
        /// </summary>
        private void OptionsForm_Resize(object sender, EventArgs e)
        {
            _txtProfDir.Text = Program.GetCompactedString(_pathProfile, _txtProfDir.Font, _txtProfDir.Width);
            _txtLogDir.Text = Program.GetCompactedString(_pathLogFile, _txtLogDir.Font, _txtLogDir.Width);
            _txtAutoLogDir.Text = Program.GetCompactedString(_pathAutoLogFile, _txtAutoLogDir.Font, _txtAutoLogDir.Width);
        }


        /// <summary>
        /// This handler is attached to both Apply buttons, and both have DialogResult OK, so a
        /// modal form closes as OK once it returns. AutoSignOutInterval is kept in milliseconds and
        /// shown in seconds: 90 in the box is saved as 90000, and the constructor divides by 1000
        /// again.
        /// </summary>
        private void OnApply(Object sender, EventArgs e) {

            //Default Unit Name
            Program.Settings.DefaultUnitName = _txtDefaultUnitName.Text;

            //Auto-Sign Out
            Program.Settings.AutoSignOutInterval = (int)_numAutoSignOut.Value * 1000;

            //Gross Change Limit and Auto Startup in popup
            Program.Settings.UserGrossChgLimits = (int)_numGrossChgLimits.Value;
            Program.Settings.AutoStartupPopupMode = _chkAutoPopup.Checked;

            //Single Popup Mode
            Program.Settings.SinglePopupWindow = _chkSinglePopup.Checked;

            //popup disable
            Program.Settings.IsPopupDisabled = _chkDisablePopup.Checked;

            //HidePopupBorder
            Program.Settings.HidePopupBorder = _chkHidePopupBorder.Checked;

            //Popup opacity
            Program.Settings.PopupOpacity = (double)_numOpacity.Value;

            //Profile Folder Path
            Program.Settings.ProfileFolder = _pathProfile;

            //Log Folder Path
            Program.Settings.LogFolderPath = _pathLogFile;

            //Auto Log Folder Path
            Program.Settings.AutoLogFolderPath = _pathAutoLogFile;

            //Disable Auto Logging
            Program.Settings.DisableAutoLog = _chkDisableAutoLog.Checked;

            //Background log days
            Program.Settings.BackgroundLogHistorDays = (int)_numDaysDelete.Value;

            //Minimize to tray
            Program.Settings.MinimizeToSystemTray = _chkMinimizeToTray.Checked;

            //Start Program in system tray
            Program.Settings.StartInSystemTray = _chkStartInSystemTray.Checked;

            //PermissionToRestoreSystemTray
            Program.Settings.PermissionToRestoreSystemTray = _chkPermissionToRestoreSysTray.Checked;

            //Popup window top, left, height, and width
            int height, width = 0;
            // TryParse sets its out value to 0 on failure; these start values are not used for
            // anything else.
            int top = 0;
            int left = 0;

            // The size is saved only when both height and width parse. Because && short-circuits,
            // width is not parsed when height fails. Input "300" and "abc" leaves the stored size
            // unchanged.
            if (Int32.TryParse(_txtPopupHeight.Text, out height) && Int32.TryParse(_txtPopupWidth.Text, out width))
                Program.Settings.SinglePopupWindowSize = new System.Drawing.Size(width, height);

            // The location is updated the same way: both left and top must parse as Int32, or the
            // stored location is kept.
            if (Int32.TryParse(_txtPopupLeft.Text, out left) && Int32.TryParse(_txtPopupTop.Text, out top))            
                Program.Settings.SinglePopupWindowLocation = new System.Drawing.Point(left, top);

            // Settings are saved first, then the idle timer takes the new millisecond interval.
            Program.Settings.Save();
            //reset idle timer interval
            Program.IdleTimer.Interval = Program.Settings.AutoSignOutInterval;
            //Notify user that settings can only be applied after re-starting program
            MessageBox.Show("You must restart the application for this setting to take effect.", "CQSView", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        #region ITranslatable Members

        /// <summary>
        /// Load interface elements with language selected resources
        /// </summary>
        /// <param name="resources">program resources</param>
        /// <param name="culture">language selected</param>
        public void Translate(ResourceManager resources, CultureInfo culture) {
            // Only this title lookup passes the culture explicitly; the other lookups use
            // GetString with the key alone.
            Text = resources.GetString("CQS_ProgramOptions", culture);
            _btnApply.Text = resources.GetString("CQS_Apply");
            _btnCancel.Text = resources.GetString("CQS_Cancel");
            _lblAutoSignout.Text = resources.GetString("CQS_AutoSignOut");
            _lblDefaultUnitName.Text = resources.GetString("CQS_DefaultUnitName");
            _chkAutoPopup.Text = resources.GetString("CQS_StartPopup");
            _chkSinglePopup.Text = resources.GetString("CQS_SinglePopup");
            _chkDisablePopup.Text = resources.GetString("CQS_DisablePopup");
            _chkHidePopupBorder.Text = resources.GetString("CQS_HidePopupBorder");
            _chkMinimizeToTray.Text = resources.GetString("CQS_MinimizeSystemTray");
            _chkStartInSystemTray.Text = resources.GetString("CQS_StartInSystemTray");
            _chkPermissionToRestoreSysTray.Text = resources.GetString("CQS_PermRestoreSysTray");
            _grpPopup.Text = resources.GetString("CQS_PopSizePosition");
            _lblHeight.Text = resources.GetString("CQS_Height");
            _lblWidth.Text = resources.GetString("CQS_Width");
            _lblTop.Text = resources.GetString("CQS_Top");
            _lblLeft.Text = resources.GetString("CQS_Left");
            _lblGrossChgLimit.Text = resources.GetString("CQS_GrossChgLimit");
            _lblProfileLocation.Text = resources.GetString("CQS_FolderLocation");
            _lblLogFileLocation.Text = resources.GetString("CQS_LogFolderLocation");
            _btnBrowseProfPath.Text = resources.GetString("CQS_Browse");
            _btnBrowseLogPath.Text = resources.GetString("CQS_Browse");
            // A literal " (%)" is added after the translated text to mark the unit.
            _lblPopupOpac.Text = resources.GetString("CQS_PopupOpacity") + " (%)";
        }

        #endregion

        /// <summary>
        /// Acts only when sender is a TextBox. It writes the chosen folder straight into that box's
        /// Text and leaves the path fields unchanged.
        /// </summary>
        private void OnBrowseFolder(object sender, EventArgs e) {
            TextBox tb = sender as TextBox;

            if (tb != null)//only accepts textbox inputs
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog()) {
                    if (dialog.ShowDialog() == DialogResult.OK) {
                        tb.Text = dialog.SelectedPath;
                    }
                }
            }
        }

        /// <summary>
        /// The dialog opens at the current profile path. On OK, both the full-path field and its
        /// compacted display are updated; on Cancel, neither changes.
        /// </summary>
        private void OnBrowseProfPath(object sender, EventArgs e) {
            if (sender is Button) {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog()) {
                    dialog.SelectedPath = _pathProfile;
                    if (dialog.ShowDialog() == DialogResult.OK) {
                        _pathProfile = dialog.SelectedPath;
                        _txtProfDir.Text = Program.GetCompactedString(_pathProfile, _txtProfDir.Font, _txtProfDir.Width);
                    }
                }
            }
        }

        /// <summary>
        /// Does the same as OnBrowseProfPath, but for the log folder path and its box.
        /// </summary>
        private void OnBrowseLogPath(object sender, EventArgs e) {
            if (sender is Button) {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog()) {
                    dialog.SelectedPath = _pathLogFile;
                    if (dialog.ShowDialog() == DialogResult.OK) {
                        _pathLogFile = dialog.SelectedPath;
                        _txtLogDir.Text = Program.GetCompactedString(_pathLogFile, _txtLogDir.Font, _txtLogDir.Width);
                    }
                }
            }
        }

        //disable minimize to system tray when start in system tray is checked.
        private void _chkStartInSystemTray_CheckedChanged(object sender, EventArgs e)
        {
            // This handler also fires in the constructor when the stored StartInSystemTray value
            // checks the box, so the lock below applies as soon as the form loads.
            if ((sender as CheckBox).Checked)
            {
                // Starting in the tray forces minimize-to-tray on and locks it. Unchecking only
                // unlocks the box and leaves it checked.
                _chkMinimizeToTray.Checked = true;
                _chkMinimizeToTray.Enabled = false;
            }
            else
                _chkMinimizeToTray.Enabled = true;
        }
    }
}
