/*
 * Shows a dialog that lists the profile files with one extension from the configured profile
 * folder. Depending on the mode, it applies the chosen file to the main form, returns a name and
 * path for saving, or, in Advanced mode, copies and deletes files between that folder and a folder
 * picked in an explorer tree. The constructor builds the controls and binds two BindingLists to
 * the two list boxes, so each Clear or Add on a list redraws its box. It then fills the local list
 * and, in Advanced mode, roots the tree on the executable's drive and listens for path changes.
 * OnFormLoad sizes the window and shows the buttons for the mode. Callers read the outcome from
 * ProfilePath and DialogResult: OK after applying or save-and-apply, Yes after save only.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CQSView
{
    using Talrenix.Cqs.Library;
    using Talrenix.Utilities;

    /// <summary>
    /// Summary description for ProfileSelectionForm.
    /// </summary>
    public class ProfileSelectionForm : Form, ITranslatable
    {
        #region Fields

        /// <summary>
        /// Profile mode field
        /// </summary>
        private ProfileMode _profileMode;

        /// <summary>
        /// Remote file path field
        /// </summary>
        private string _remotePath;

        /// <summary>
        /// Default file path field
        /// </summary>
        private string _defaultPath;

        /// <summary>
        /// File extension filter field
        /// </summary>
        private string _extFilter;

        /// <summary>
        /// Parent control
        /// </summary>
        private FormMain _parent;

        /// <summary>
        /// Local profile binding list
        /// </summary>
        private BindingList<FileList> _localFileArray;

        /// <summary>
        /// Remote profile binding list
        /// </summary>
        private BindingList<FileList> _remoteFileArray;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// _cmdApply serves as Apply in Load mode, Load in Modify mode and Save-and-Apply in Save
        /// mode; its Tag "SaveApply" is what OnApply reads to choose DialogResult.OK.
        /// </summary>
        private Button _cmdApply;
        private Label _lblDefaultPath;
        private Label _lblPath;
        private ListBox _lstProfileList;
        private SplitContainer _spltContainer;
        private Label _lblExport;
        private Button _cmdExport;
        private Label _lblImport;
        private Label _lblRemoteFiles;
        private Button _cmdImport;
        private Button _cmdDeleteLocal;
        private Button _cmdClose;
        private TextBox _txtProfileName;
        private SplitContainer splitContainer1;
        private WindowsExplorer.ExplorerTree _explorerTree;
        private ListBox _lstRemoteFiles;
        private Button _cmdDeleteRemote;
        private Button _cmdSave;

        #endregion

        #region Contructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileSelectionForm"/> class.
        /// </summary>
        /// <param name="parent">Form parent</param>
        /// <param name="extFilter">File extension</param>
        /// <param name="profileMode">Profile mode</param>
        public ProfileSelectionForm(Form parent, string extFilter, ProfileMode profileMode = ProfileMode.Load)
        {
            // Must run first because InitializeCustomComponents binds the list boxes that
            // InitializeComponent creates.
            InitializeComponent();
            // Must precede PopulateFileList, which adds to _localFileArray; before this call that
            // list is null.
            InitializeCustomComponents();

            Program.SetIcon(this, Properties.Resources.Icon.ToBitmap());
            _profileMode = profileMode;
            // Stays null when the caller is not a FormMain, and OnApplyProfile then returns
            // without doing anything.
            _parent = parent as FormMain;

            // The folder is passed directly because _defaultPath is only assigned below;
            // _profileMode is already set because PopulateFileList reads it to decide whether to
            // enable _cmdApply.
            PopulateFileList(Program.Settings.ProfileFolder, extFilter);

            // The Save button and the name box are only offered when a new profile is being saved.
            _cmdSave.Visible = profileMode == ProfileMode.Save;
            _txtProfileName.Visible = profileMode == ProfileMode.Save;

            // Without the name box, the list grows by the box height plus a 7-pixel gap to take
            // over its space.
            if (profileMode != ProfileMode.Save)
                _lstProfileList.Height += _txtProfileName.Height + 7;

            _defaultPath = Program.Settings.ProfileFolder;
            // Shortens the path so it fits the label width; OnResize repeats this whenever the
            // label changes size.
            _lblDefaultPath.Text = Program.GetCompactedString(_defaultPath, _lblDefaultPath.Font, _lblDefaultPath.Width);
            // Must be set before Translate, which picks the window caption from this extension.
            _extFilter = extFilter;

            // Advanced mode adds the remote side: the explorer tree and its file list, used for
            // import and export.
            if (profileMode == ProfileMode.Advanced)
            {
                // Get the drive where the executable is located
                string driveLetter = Directory.GetDirectoryRoot(AppDomain.CurrentDomain.BaseDirectory);
                // Tree, home path and _remotePath all start at the root of the executable's drive,
                // for example "C:\" when the program runs from C.
                _explorerTree.SetCurrentPath(driveLetter);
                _explorerTree.DefaultHomePath = driveLetter;
                _remotePath = driveLetter;
                // Fills the remote list once here; after that, OnPathChanged refills it on every
                // navigation.
                PopulateExplorerFileList(driveLetter, extFilter);
                // Attached after the initial setup, so from now on each change of folder in the
                // tree refreshes the remote list.
                _explorerTree.PathChanged += OnPathChanged;
            }

            // Translate the different controls
            Translate(Program.RM, ResourceManager.CultureInfo);
        }

        #endregion

        #region Events

        /// <summary>
        /// Gets or sets the selected profile.
        /// </summary>
        public string ProfileSeleced { get; set; }

        /// <summary>
        /// Gets or sets the profile path.
        /// </summary>
        /// <value>The profile path.</value>
        public string ProfilePath { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Called when [path changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnPathChanged(object sender, EventArgs e)
        {
            // Only ExplorerTree senders are handled; any other sender is ignored.
            var expTrv = sender as WindowsExplorer.ExplorerTree;

            if (expTrv != null)
            {
                // _remotePath follows the tree, since it is both the export destination and the
                // import source.
                _remotePath = expTrv.SelectedPath;
                PopulateExplorerFileList(expTrv.SelectedPath, _extFilter);
            }
        }

        /// <summary>
        /// Initializes the custom components.
        /// </summary>
        private void InitializeCustomComponents()
        {
            // Initialize all the bindings
            InitializeBindingList();

            // Initialize the listbox instances
            InitializeListBox();
        }

        /// <summary>
        /// Initializes the binding list.
        /// </summary>
        private void InitializeBindingList()
        {
            // Created once and never replaced; the list boxes stay bound to these instances, so
            // every refresh clears and refills them in place.
            _localFileArray = new BindingList<FileList>();
            _remoteFileArray = new BindingList<FileList>();      
        }

        /// <summary>
        /// Initializes the list box control.
        /// </summary>
        private void InitializeListBox()
        {
            // Each FileList is shown by its ProfileName property.
            _lstProfileList.DataSource = _localFileArray;
            _lstProfileList.DisplayMember = "ProfileName";
            _lstProfileList.Sorted = true;

            _lstRemoteFiles.DataSource = _remoteFileArray;
            _lstRemoteFiles.DisplayMember = "ProfileName";
            _lstRemoteFiles.Sorted = true;
        }

        /// <summary>
        /// Called when [form loaded].
        /// </summary>
        /// <param name="sender">Sender is the source of the event.</param>
        /// <param name="e">Event arguments that are passed by the event sender.</param>
        private void OnFormLoad(object sender, EventArgs e)
        {
            if (_profileMode == ProfileMode.Advanced)
            {
                // Advanced mode allows several local files to be selected at once for export or
                // delete, and shows the remote panel in a wider window.
                _lstProfileList.SelectionMode = SelectionMode.MultiExtended;
                _spltContainer.Panel2Collapsed = false;
                Width = 950;
            }
            else
            {
                // The other modes hide the remote panel and allow one selection, since only one
                // profile can be applied or saved.
                Width = 450;
                _lstProfileList.SelectionMode = SelectionMode.One;
                _spltContainer.Panel2Collapsed = true;
                // Changing the width raises the label's Resize event, so OnResize compacts the
                // path again for the narrower label.
                _lblDefaultPath.Width = _lstProfileList.Width;
            }

            // Export and both delete buttons exist only in Advanced mode; Apply is shown in every
            // other mode.
            _cmdExport.Visible = _profileMode == ProfileMode.Advanced;
            _cmdDeleteLocal.Visible = _profileMode == ProfileMode.Advanced;
            _cmdDeleteRemote.Visible = _profileMode == ProfileMode.Advanced;
            _cmdApply.Visible = _profileMode != ProfileMode.Advanced;

            if (_profileMode == ProfileMode.Save)
            {
                // Putting focus on the name box makes OnProfileNameEnter clear the "..."
                // placeholder, so the user can type a new name at once.
                ActiveControl = _txtProfileName;
                _txtProfileName.SelectAll();
            }
        }

        /// <summary>
        /// Populates the file list.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="extFilter">The extention filter.</param>
        private void PopulateFileList(string filePath, string extFilter)
        {
            // A null or empty folder leaves the list and buttons exactly as they were.
            if (string.IsNullOrEmpty(filePath))
                return;

            // Cleared before the rescan so deleted files disappear and nothing is listed twice.
            _localFileArray.Clear();

            // A missing profile folder is created, so the branch below normally finds it.
            if (!Directory.Exists(filePath))
                Directory.CreateDirectory(filePath);

            if (Directory.Exists(filePath))
            {
                // Retrieve the folder's files
                var foundFiles = Directory.GetFiles(filePath, "*" + extFilter);

                foreach (var file in foundFiles)
                {
                    var newFile = new FileList(file);
                    _localFileArray.Add(newFile);
                }

                // In Save mode, whether Apply is enabled depends on the name box, handled in
                // OnProfileNameTextChanged.
                if (_profileMode != ProfileMode.Save)
                    _cmdApply.Enabled = _localFileArray.Count > 0;
                // An empty folder disables Delete, because there is nothing to remove.
                _cmdDeleteLocal.Enabled = _localFileArray.Count > 0;
            }

            else
            {
                // Profiles path not found or inaccessible !
                CqsMessages.ProfilePathNotFound();
            }
        }

        /// <summary>
        /// Populates the explorer file list.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="extFilter">The extention filter.</param>
        private void PopulateExplorerFileList(string filePath, string extFilter)
        {
            // Null or empty paths are ignored, for example if the tree reports no selected path.
            if (string.IsNullOrEmpty(filePath))
                return;

            if (_remoteFileArray == null)
                return;

            // Cleared first; if the folder does not exist, the list stays empty and the Delete
            // button keeps its previous state.
            _remoteFileArray.Clear();

            if (Directory.Exists(filePath))
            {
                // Retrieve the folder's files
                string[] foundFiles = Directory.GetFiles(filePath, "*" + extFilter);

                foreach (string file in foundFiles)
                {
                    var newFile = new FileList(file);
                    _remoteFileArray.Add(newFile);
                }

                // Delete is only offered while the current remote folder holds matching files.
                _cmdDeleteRemote.Enabled = _remoteFileArray.Count > 0;
            }
        }

        /// <summary>
        /// Called when [export].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnExport(object sender, EventArgs e)
        {
            // The wait cursor covers the copy loop and is reset after it, whether or not the copy
            // succeeds.
            Cursor = Cursors.WaitCursor;

            try
            {
                // Each selected local profile is copied into the folder currently open in the
                // tree.
                foreach (FileList item in _lstProfileList.SelectedItems)
                {
                    string selectedFile = Path.GetFileName(item.ProfilePath);
                    string destinationPath = Path.Combine(_remotePath, selectedFile);

                    // Counter for the " - Copy (n)" suffix; it stays 0 when the plain name is
                    // free.
                    int indexFile = 0;

                    // If the file already exists then create a copy (1)
                    while (File.Exists(destinationPath))
                    {
                        indexFile++;
                        string profileName = item.ProfileName;
                        profileName += " - Copy (" + indexFile + ")" + Path.GetExtension(item.ProfilePath);
                        destinationPath = Path.Combine(_remotePath, profileName);
                    }

                    // The loop above has already picked a name that did not exist when checked, so
                    // existing remote files are not replaced.
                    File.Copy(item.ProfilePath, destinationPath, true);

                    var copiedItem = new FileList(destinationPath);
                    // The new file is added and selected in the remote list directly rather than
                    // rescanning the folder.
                    _remoteFileArray.Add(copiedItem);
                    _lstRemoteFiles.SelectedItem = copiedItem;
                }
            }

            catch
            {
            }

            // Any exception in a copy stops the remaining items and is discarded; files copied
            // before it stay on disk and in the list.
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Called when [import].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnImport(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                // Clears the local selection so only the files imported in this call end up
                // selected.
                _lstProfileList.SelectedIndex = -1;
                _lstProfileList.ClearSelected();
                string remoteFile;

                foreach (FileList item in _lstRemoteFiles.SelectedItems)
                {
                    // ProfileFile is used as a bare file name and combined with the current remote
                    // folder.
                    string selectedFile = item.ProfileFile;
                    string extention = Path.GetExtension(selectedFile);

                    // The extension match ignores case, so ".MACHINE" passes for ".machine"; files
                    // with any other extension are skipped.
                    if (_extFilter.ToLower() != extention.ToLower())
                        continue;

                    remoteFile = Path.Combine(_remotePath, selectedFile);
                    // Imports always land in the default profile folder, not in a folder chosen by
                    // the user.
                    string destinationPath = Path.Combine(_defaultPath, selectedFile);

                    // Counter for the " - Copy (n)" suffix; it stays 0 when the plain name is free
                    // in the local folder.
                    int indexFile = 0;

                    // If the file already exists then create a copy (1)
                    while (File.Exists(destinationPath))
                    {
                        indexFile++;
                        string profileName = Path.GetFileNameWithoutExtension(selectedFile);
                        profileName += " - Copy (" + indexFile + ")" + extention;
                        destinationPath = Path.Combine(_defaultPath, profileName);
                    }

                    File.Copy(remoteFile, destinationPath, true);

                    var copiedItem = new FileList(destinationPath);
                    _localFileArray.Add(copiedItem);
                    // Each copy joins the local list and becomes selected, which also updates the
                    // Delete, Export and Apply buttons through OnListSelectionChanged.
                    _lstProfileList.SelectedItem = copiedItem;
                }
            }

            catch
            {
            }

            // As with export, a failed copy ends the loop silently; earlier imports remain.
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Event handler for the mouse double click 
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Modify and Save go through the Apply button so that OnApply receives a Button sender
            // and can read its Tag.
            if (_profileMode == ProfileMode.Modify || _profileMode == ProfileMode.Save)
            {
                // Click the apply button
                _cmdApply.PerformClick();
                return;
            }

            // Load mode applies directly, with the list box as sender; a double-click in Advanced
            // mode does nothing.
            if (_profileMode != ProfileMode.Advanced)
                OnApplyProfile(sender, null);
        }

        /// <summary>
        /// Event handler for the key down event 
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Keys.Return and Keys.Enter share one value, so the KeyCode test accepts Enter with
            // or without modifier keys.
            if (e.KeyCode == Keys.Return || e.KeyData == Keys.Enter)
            {
                if (_profileMode == ProfileMode.Modify || _profileMode == ProfileMode.Save)
                {
                    // Click the apply button
                    _cmdApply.PerformClick();
                    return;
                }

                // Same routing as a double-click: Load applies from the list, and Advanced ignores
                // Enter.
                if (_profileMode != ProfileMode.Advanced)
                    OnApplyProfile(sender, null);
            }
        }

        /// <summary>
        /// Called when [apply profile].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnApplyProfile(object sender, EventArgs e)
        {
            // Applying needs a FormMain parent to hand the profile to.
            if (_parent == null)
                return;

            // Users without the configuration right get a message, and the dialog stays open.
            if (!Program.User.Configuration)
            {
                CqsMessages.Unauthorized();
                return;
            }

            // The sender must be the list box; OnApply passes _lstProfileList, and the mouse and
            // key handlers pass the list that raised them.
            var list = sender as ListBox;
            if (list != null)
            {
                var profile = list.SelectedItem as FileList;

                // The file is checked on disk again, because it may have been removed since the
                // list was filled.
                if (profile != null && File.Exists(profile.ProfilePath))
                {
                    ProfilePath = profile.ProfilePath;
                    // The parent receives the chosen path before the dialog closes with OK, and
                    // the path is also kept in ProfilePath.
                    _parent.OnSettingsSave(profile.ProfilePath, false);

                    DialogResult = DialogResult.OK;
                    Close();
                }

                else
                    CqsMessages.ProfilePathNotFound();
            }
        }

        /// <summary>
        /// Called when [apply click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnApply(object sender, EventArgs e)
        {
            // Only a Button sender is handled, because its Tag decides the result in Save mode.
            var btn = sender as Button;
            if (btn == null)
                return;

            // The path is the default folder plus the name plus the extension: "D:\Profiles",
            // "PartA" and ".machine" give "D:\Profiles\PartA.machine". The Tag "SaveApply" on
            // _cmdApply yields OK, and the Tag "Save" on _cmdSave yields Yes.
            if (_profileMode == ProfileMode.Modify || _profileMode == ProfileMode.Save)
            {
                // Whether we are modifying a part number or saving a new one
                if (_profileMode == ProfileMode.Modify)
                {
                    // In Modify mode the name comes from the selected item; with nothing selected,
                    // the click is ignored and the dialog stays open.
                    var selectedProfile = _lstProfileList.SelectedItem as FileList;

                    if (selectedProfile != null)
                        _txtProfileName.Text = selectedProfile.ProfileName;
                    else
                        return;
                }

                // Profiles are saved inside the "Profiles" folder set in the global options
                ProfilePath = Path.Combine(_defaultPath, _txtProfileName.Text + _extFilter);
                // Save and apply returns OK, save only returns Yes
                DialogResult = (string)btn.Tag == "SaveApply" ? DialogResult.OK : DialogResult.Yes;

                // This form must be closed
                Close();
                Cursor = Cursors.Default;
                return;
            }

            // Load and Advanced modes apply the item selected in the local list.
            OnApplyProfile(_lstProfileList, null);
        }

        /// <summary>
        /// Called when [delete file].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnDeleteLocal(object sender, EventArgs e)
        {
            // Only an explicit No cancels; any other answer deletes every selected file that still
            // exists.
            if (CqsMessages.DeleteFiles() == DialogResult.No)
                return;

            foreach (FileList item in _lstProfileList.SelectedItems)
            {
                if (item != null && File.Exists(item.ProfilePath))
                    File.Delete(item.ProfilePath);
            }

            // The folder is rescanned so the list and button states match the disk after the
            // deletions.
            PopulateFileList(_defaultPath, _extFilter);
        }

        /// <summary>
        /// Executes the translation of all the controls
        /// </summary>
        /// <param name="resources">The resource manager.</param>
        /// <param name="culture">The culture.</param>
        public void Translate(ResourceManager resources, System.Globalization.CultureInfo culture)
        {
            // Translate the control caption properly
            if (_extFilter == ".machine")
                Text = resources.GetString("CQS_ConfigManager", culture);

            else if (_extFilter == ".settings")
                Text = resources.GetString("CQS_PartsManager", culture);

            // Load/Save button 
            switch (_profileMode)
            {
                // Load mode offers Apply and Cancel.
                case ProfileMode.Load:
                    _cmdApply.Text = resources.GetString("CQS_Apply", culture);
                    _cmdClose.Text = resources.GetString("CQS_Cancel", culture);
                    break;
                // Modify mode labels the Apply button for loading a part number.
                case ProfileMode.Modify:
                    _cmdApply.Text = resources.GetString("CQS_LoadPartNum", culture);
                    _cmdClose.Text = resources.GetString("CQS_Cancel", culture);
                    break;
                // Save mode shows both Save and Save-and-Apply.
                case ProfileMode.Save:
                    _cmdSave.Text = resources.GetString("CQS_Save", culture);
                    _cmdApply.Text = resources.GetString("CQS_SaveApply", culture);
                    _cmdClose.Text = resources.GetString("CQS_Cancel", culture);
                    break;

                // Advanced and any other mode show Apply with Close instead of Cancel.
                default:
                    _cmdApply.Text = resources.GetString("CQS_Apply", culture);
                    _cmdClose.Text = resources.GetString("CQS_Close", culture);
                    break;
            }

            // Delete button
            _cmdDeleteLocal.Text = resources.GetString("CQS_Delete", culture);
            _cmdDeleteRemote.Text = resources.GetString("CQS_Delete");

            // Export Button
            _cmdExport.Text = resources.GetString("CQS_Export");

            // Import Button
            _cmdImport.Text = resources.GetString("CQS_Import");

            // Local dir label. 
            _lblExport.Text = resources.GetString("CQS_LocalFiles");

            // Remote dir label
            _lblImport.Text = resources.GetString("CQS_RemoteFiles");

            // Default pathLabel 
            _lblPath.Text = resources.GetString("CQS_DefaultProfilePath");

            // Remote dir label
            _lblRemoteFiles.Text = resources.GetString("CQS_ImportInstr");

            // Enter part number textbox string
            _txtProfileName.Text = resources.GetString("CQS_EnterPartHere") + "...";
        }

        /// <summary>
        /// Called when [list selection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnListSelectionChanged(object sender, EventArgs e)
        {
            var list = sender as ListBox; 
            if (list != null)
            {
                // Delete and Export follow whether anything is selected in the local list.
                _cmdDeleteLocal.Enabled = list.SelectedIndices.Count > 0;
                _cmdExport.Enabled = _cmdDeleteLocal.Enabled;

                // In Save mode, the Apply state depends only on the name box text.
                if (_profileMode != ProfileMode.Save)
                    _cmdApply.Enabled = _cmdDeleteLocal.Enabled;

                // Fill up the text box with the selected machine file name
                var selectedFile = list.SelectedItem as FileList;
                // Copies the selected name into the box, so saving under it targets the same file;
                // focus moves there for editing.
                if (selectedFile != null)
                {
                    _txtProfileName.Text = selectedFile.ProfileName;
                    _txtProfileName.Focus();
                }
            }
        }

        /// <summary>
        /// Called when [remote list selection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnRemoteListSelectionChanged(object sender, EventArgs e)
        {
            var list = sender as ListBox;
            if (list != null)
            {
                // Import and remote Delete need at least one selected remote file.
                _cmdDeleteRemote.Enabled = list.SelectedIndices.Count > 0;
                _cmdImport.Enabled = _cmdDeleteRemote.Enabled;
            }
        }

        /// <summary>
        /// Event handler for the control enter event 
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnProfileNameEnter(object sender, EventArgs e)
        {
            var txt = sender as TextBox;
            // Text containing "..." counts as the placeholder that Translate sets, so it is
            // cleared on entry; a typed name containing "..." is cleared as well.
            if (txt != null && txt.Text.Contains("..."))
                txt.Text = "";
        }

        /// <summary>
        /// Called when [profile name text changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnProfileNameTextChanged(object sender, EventArgs e)
        {
            var txt = sender as TextBox;
            // The box is only visible in Save mode, so the other modes never change the buttons
            // from here.
            if (txt != null && txt.Visible)
            {                
                // For example, "PartA" enables Save and Apply, while an empty box or the
                // placeholder disables both.
                _cmdApply.Enabled = txt.Text.Length > 0 && !txt.Text.Contains("...");
                _cmdSave.Enabled = _cmdApply.Enabled;
            }
        }

        /// <summary>
        /// Called when the enter keys is pressed 
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnProfileNameKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TextBox)
            {
                // Enter in the name box acts like Save-and-Apply, so the dialog closes with OK.
                if (e.KeyCode == Keys.Return || e.KeyData == Keys.Enter)
                    _cmdApply.PerformClick();
            }
        }

        /// <summary>
        /// Called when a label is resized.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnResize(object sender, EventArgs e)
        {
            // Also wired to the form's Resize event; a Form sender is not a Label, so only the
            // path label is recompacted.
            var lbl = sender as Label;
            if (lbl != null && !string.IsNullOrEmpty(_defaultPath))
                lbl.Text = Program.GetCompactedString(_defaultPath, lbl.Font, lbl.Width);
        }

        /// <summary>
        /// Called when [delete file].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnDeleteRemote(object sender, EventArgs e)
        {
            // Only an explicit No cancels; the selected remote files that still exist are then
            // deleted.
            if (CqsMessages.DeleteFiles() == DialogResult.No)
                return;

            foreach (FileList item in _lstRemoteFiles.SelectedItems)
            {
                if (item != null && File.Exists(item.ProfilePath))
                    File.Delete(item.ProfilePath);
            }

            // Rescans the folder shown in the tree so the remote list drops the deleted files.
            PopulateExplorerFileList(_explorerTree.SelectedPath, _extFilter);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            // The base Form disposes the controls it holds, including the lists and buttons
            // created in InitializeComponent.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            _cmdApply = new Button();
            _lblDefaultPath = new Label();
            _lblPath = new Label();
            _lstProfileList = new ListBox();
            _spltContainer = new SplitContainer();
            _txtProfileName = new TextBox();
            _cmdDeleteLocal = new Button();
            _lblExport = new Label();
            _cmdExport = new Button();
            _cmdDeleteRemote = new Button();
            splitContainer1 = new SplitContainer();
            _explorerTree = new WindowsExplorer.ExplorerTree();
            _lstRemoteFiles = new ListBox();
            _lblImport = new Label();
            _lblRemoteFiles = new Label();
            _cmdImport = new Button();
            _cmdClose = new Button();
            _cmdSave = new Button();
            _spltContainer.Panel1.SuspendLayout();
            _spltContainer.Panel2.SuspendLayout();
            _spltContainer.SuspendLayout();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            SuspendLayout();
            // 
            // _cmdApply
            // 
            _cmdApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _cmdApply.AutoSize = true;
            _cmdApply.Enabled = false;
            _cmdApply.Font = new Font("Trebuchet MS", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _cmdApply.Image = Properties.Resources.tick;
            _cmdApply.Location = new Point(530, 393);
            _cmdApply.Name = "_cmdApply";
            _cmdApply.Size = new Size(162, 30);
            _cmdApply.TabIndex = 1;
            _cmdApply.Tag = "SaveApply";
            _cmdApply.Text = "Save and Apply";
            _cmdApply.TextAlign = ContentAlignment.MiddleRight;
            _cmdApply.TextImageRelation = TextImageRelation.ImageBeforeText;
            _cmdApply.UseVisualStyleBackColor = true;
            _cmdApply.Click += OnApply;
            // 
            // _lblDefaultPath
            // 
            _lblDefaultPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _lblDefaultPath.BorderStyle = BorderStyle.Fixed3D;
            _lblDefaultPath.Font = new Font("Trebuchet MS", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _lblDefaultPath.Location = new Point(13, 47);
            _lblDefaultPath.Name = "_lblDefaultPath";
            _lblDefaultPath.Size = new Size(367, 26);
            _lblDefaultPath.TabIndex = 2;
            _lblDefaultPath.Text = "label1";
            _lblDefaultPath.Resize += OnResize;
            // 
            // _lblPath
            // 
            _lblPath.AutoSize = true;
            _lblPath.Location = new Point(11, 29);
            _lblPath.Name = "_lblPath";
            _lblPath.Size = new Size(122, 18);
            _lblPath.TabIndex = 1;
            _lblPath.Text = "Default Profile Path";
            // 
            // _lstProfileList
            // 
            _lstProfileList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _lstProfileList.FormattingEnabled = true;
            _lstProfileList.IntegralHeight = false;
            _lstProfileList.ItemHeight = 18;
            _lstProfileList.Location = new Point(14, 77);
            _lstProfileList.Name = "_lstProfileList";
            _lstProfileList.Size = new Size(367, 274);
            _lstProfileList.Sorted = true;
            _lstProfileList.TabIndex = 3;
            _lstProfileList.SelectedIndexChanged += OnListSelectionChanged;
            _lstProfileList.KeyDown += OnKeyDown;
            _lstProfileList.MouseDoubleClick += OnMouseDoubleClick;
            // 
            // _spltContainer
            // 
            _spltContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _spltContainer.BorderStyle = BorderStyle.FixedSingle;
            _spltContainer.Location = new Point(0, 0);
            _spltContainer.Name = "_spltContainer";
            // 
            // _spltContainer.Panel1
            // 
            _spltContainer.Panel1.Controls.Add(_txtProfileName);
            _spltContainer.Panel1.Controls.Add(_cmdDeleteLocal);
            _spltContainer.Panel1.Controls.Add(_lblExport);
            _spltContainer.Panel1.Controls.Add(_cmdExport);
            _spltContainer.Panel1.Controls.Add(_lstProfileList);
            _spltContainer.Panel1.Controls.Add(_lblPath);
            _spltContainer.Panel1.Controls.Add(_lblDefaultPath);
            _spltContainer.Panel1MinSize = 100;
            // 
            // _spltContainer.Panel2
            // 
            _spltContainer.Panel2.Controls.Add(_cmdDeleteRemote);
            _spltContainer.Panel2.Controls.Add(splitContainer1);
            _spltContainer.Panel2.Controls.Add(_lblImport);
            _spltContainer.Panel2.Controls.Add(_lblRemoteFiles);
            _spltContainer.Panel2.Controls.Add(_cmdImport);
            _spltContainer.Panel2MinSize = 100;
            _spltContainer.Size = new Size(812, 387);
            _spltContainer.SplitterDistance = 397;
            _spltContainer.TabIndex = 0;
            // 
            // _txtProfileName
            // 
            _txtProfileName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _txtProfileName.BackColor = Color.Yellow;
            _txtProfileName.Location = new Point(14, 357);
            _txtProfileName.Name = "_txtProfileName";
            _txtProfileName.Size = new Size(366, 23);
            _txtProfileName.TabIndex = 6;
            _txtProfileName.Text = "Enter Profile name here...";
            _txtProfileName.TextChanged += OnProfileNameTextChanged;
            _txtProfileName.Enter += OnProfileNameEnter;
            _txtProfileName.KeyDown += OnProfileNameKeyDown;
            // 
            // _cmdDeleteLocal
            // 
            _cmdDeleteLocal.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _cmdDeleteLocal.Enabled = false;
            _cmdDeleteLocal.Font = new Font("Trebuchet MS", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _cmdDeleteLocal.Image = Properties.Resources.delete;
            _cmdDeleteLocal.Location = new Point(186, 3);
            _cmdDeleteLocal.Name = "_cmdDeleteLocal";
            _cmdDeleteLocal.Size = new Size(95, 28);
            _cmdDeleteLocal.TabIndex = 4;
            _cmdDeleteLocal.Text = "Delete";
            _cmdDeleteLocal.TextAlign = ContentAlignment.MiddleRight;
            _cmdDeleteLocal.TextImageRelation = TextImageRelation.ImageBeforeText;
            _cmdDeleteLocal.UseVisualStyleBackColor = true;
            _cmdDeleteLocal.Click += OnDeleteLocal;
            // 
            // _lblExport
            // 
            _lblExport.AutoSize = true;
            _lblExport.Font = new Font("Trebuchet MS", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _lblExport.Location = new Point(11, 7);
            _lblExport.Name = "_lblExport";
            _lblExport.Size = new Size(73, 18);
            _lblExport.TabIndex = 0;
            _lblExport.Text = "Local Files";
            // 
            // _cmdExport
            // 
            _cmdExport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _cmdExport.Font = new Font("Trebuchet MS", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _cmdExport.Image = Properties.Resources.arrow_right;
            _cmdExport.Location = new Point(287, 3);
            _cmdExport.Name = "_cmdExport";
            _cmdExport.Size = new Size(94, 28);
            _cmdExport.TabIndex = 5;
            _cmdExport.Text = "Export";
            _cmdExport.TextAlign = ContentAlignment.MiddleRight;
            _cmdExport.TextImageRelation = TextImageRelation.TextBeforeImage;
            _cmdExport.UseVisualStyleBackColor = true;
            _cmdExport.Click += OnExport;
            // 
            // _cmdDeleteRemote
            // 
            _cmdDeleteRemote.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _cmdDeleteRemote.Enabled = false;
            _cmdDeleteRemote.Font = new Font("Trebuchet MS", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _cmdDeleteRemote.Image = Properties.Resources.delete;
            _cmdDeleteRemote.Location = new Point(211, 3);
            _cmdDeleteRemote.Name = "_cmdDeleteRemote";
            _cmdDeleteRemote.Size = new Size(95, 28);
            _cmdDeleteRemote.TabIndex = 2;
            _cmdDeleteRemote.Text = "Delete";
            _cmdDeleteRemote.TextAlign = ContentAlignment.MiddleRight;
            _cmdDeleteRemote.TextImageRelation = TextImageRelation.ImageBeforeText;
            _cmdDeleteRemote.UseVisualStyleBackColor = true;
            _cmdDeleteRemote.Click += OnDeleteRemote;
            // 
            // splitContainer1
            // 
            splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            splitContainer1.Location = new Point(3, 47);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(_explorerTree);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(_lstRemoteFiles);
            splitContainer1.Size = new Size(402, 335);
            splitContainer1.SplitterDistance = 243;
            splitContainer1.TabIndex = 6;
            // 
            // _explorerTree
            // 
            _explorerTree.BackColor = Color.White;
            _explorerTree.BorderStyle = BorderStyle.Fixed3D;
            _explorerTree.DefaultHomePath = "C:\\Program Files (x86)\\Microsoft Visual Studio 12.0\\Common7\\IDE";
            _explorerTree.Dock = DockStyle.Fill;
            _explorerTree.Location = new Point(0, 0);
            _explorerTree.Name = "_explorerTree";
            _explorerTree.SelectedPath = "C:\\Program Files (x86)\\Microsoft Visual Studio 12.0\\Common7\\IDE";
            _explorerTree.ShowAddressbar = true;
            _explorerTree.ShowMyDocuments = true;
            _explorerTree.ShowMyFavorites = true;
            _explorerTree.ShowMyNetwork = true;
            _explorerTree.ShowToolbar = true;
            _explorerTree.Size = new Size(243, 335);
            _explorerTree.TabIndex = 0;
            // 
            // _lstRemoteFiles
            // 
            _lstRemoteFiles.Dock = DockStyle.Fill;
            _lstRemoteFiles.FormattingEnabled = true;
            _lstRemoteFiles.IntegralHeight = false;
            _lstRemoteFiles.ItemHeight = 18;
            _lstRemoteFiles.Location = new Point(0, 0);
            _lstRemoteFiles.Name = "_lstRemoteFiles";
            _lstRemoteFiles.SelectionMode = SelectionMode.MultiExtended;
            _lstRemoteFiles.Size = new Size(155, 335);
            _lstRemoteFiles.TabIndex = 0;
            _lstRemoteFiles.SelectedIndexChanged += OnRemoteListSelectionChanged;
            // 
            // _lblImport
            // 
            _lblImport.AutoSize = true;
            _lblImport.Font = new Font("Trebuchet MS", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _lblImport.Location = new Point(3, 7);
            _lblImport.Name = "_lblImport";
            _lblImport.Size = new Size(86, 18);
            _lblImport.TabIndex = 0;
            _lblImport.Text = "Remote Files";
            // 
            // _lblRemoteFiles
            // 
            _lblRemoteFiles.AutoSize = true;
            _lblRemoteFiles.Location = new Point(3, 29);
            _lblRemoteFiles.Name = "_lblRemoteFiles";
            _lblRemoteFiles.Size = new Size(282, 18);
            _lblRemoteFiles.TabIndex = 1;
            _lblRemoteFiles.Text = "Select local files and click Import to transfer...";
            // 
            // _cmdImport
            // 
            _cmdImport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _cmdImport.Font = new Font("Trebuchet MS", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _cmdImport.Image = Properties.Resources.arrow_left;
            _cmdImport.Location = new Point(312, 3);
            _cmdImport.Name = "_cmdImport";
            _cmdImport.Size = new Size(94, 28);
            _cmdImport.TabIndex = 3;
            _cmdImport.Text = "Import";
            _cmdImport.TextAlign = ContentAlignment.MiddleRight;
            _cmdImport.TextImageRelation = TextImageRelation.ImageBeforeText;
            _cmdImport.UseVisualStyleBackColor = true;
            _cmdImport.Click += OnImport;
            // 
            // _cmdClose
            // 
            _cmdClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _cmdClose.DialogResult = DialogResult.Cancel;
            _cmdClose.Font = new Font("Trebuchet MS", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _cmdClose.Image = Properties.Resources.cross;
            _cmdClose.Location = new Point(698, 393);
            _cmdClose.Name = "_cmdClose";
            _cmdClose.Size = new Size(103, 30);
            _cmdClose.TabIndex = 2;
            _cmdClose.Tag = "Close";
            _cmdClose.Text = "Close";
            _cmdClose.TextAlign = ContentAlignment.MiddleRight;
            _cmdClose.TextImageRelation = TextImageRelation.ImageBeforeText;
            _cmdClose.UseVisualStyleBackColor = true;
            // 
            // _cmdSave
            // 
            _cmdSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _cmdSave.DialogResult = DialogResult.Cancel;
            _cmdSave.Font = new Font("Trebuchet MS", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _cmdSave.Image = Properties.Resources.tick;
            _cmdSave.Location = new Point(421, 393);
            _cmdSave.Name = "_cmdSave";
            _cmdSave.Size = new Size(103, 30);
            _cmdSave.TabIndex = 3;
            _cmdSave.Tag = "Save";
            _cmdSave.Text = "Save";
            _cmdSave.TextAlign = ContentAlignment.MiddleRight;
            _cmdSave.TextImageRelation = TextImageRelation.ImageBeforeText;
            _cmdSave.UseVisualStyleBackColor = true;
            _cmdSave.Click += OnApply;
            // 
            // ProfileSelectionForm
            // 
            AutoScaleDimensions = new SizeF(7F, 18F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = _cmdClose;
            ClientSize = new Size(813, 433);
            Controls.Add(_cmdSave);
            Controls.Add(_cmdClose);
            Controls.Add(_spltContainer);
            Controls.Add(_cmdApply);
            Font = new Font("Trebuchet MS", 9.75F);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Margin = new Padding(3, 4, 3, 4);
            MinimumSize = new Size(400, 400);
            Name = "ProfileSelectionForm";
            Text = "CFM Part Numbers";
            Load += OnFormLoad;
            Resize += OnResize;
            _spltContainer.Panel1.ResumeLayout(false);
            _spltContainer.Panel1.PerformLayout();
            _spltContainer.Panel2.ResumeLayout(false);
            _spltContainer.Panel2.PerformLayout();
            _spltContainer.ResumeLayout(false);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
