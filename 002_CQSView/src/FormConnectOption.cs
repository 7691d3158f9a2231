/*
 * Asks how a device is to be connected: the caller fills the list with the connections found
 * (Ethernet, then each USB device) and may refresh it while the dialog is open. OK returns the
 * selected connection in SelectedConnection; Cancel leaves the device unconnected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Talrenix.Utilities;

namespace CQSView
{
    /// <summary>
    /// A modal picker over a ListBox that shows each connection by its ConnString. The OK button is
    /// enabled only while the list has a selection, kept in step by UpdateListView and by the
    /// SelectedIndexChanged handler. A double-click on a selected item closes the dialog with OK,
    /// the same as the button. SelectedConnection reads the list's current item, so the caller
    /// should read it before the next UpdateListView replaces the items.
    /// </summary>
    public class FormConnectOption : Form, ITranslatable
    {
        private readonly string _channelName;

        private Label _lblSelect;
        private ListBox _lstConnections;
        private Button _btnOK;
        private Button _btnCancel;

        public FormConnectOption(string channelName)
        {
            _channelName = channelName;
            InitializeComponent();
            Program.SetIcon(this, Properties.Resources.connect);
            Translate(Program.RM, ResourceManager.CultureInfo);
        }

        /// <summary>
        /// The connection picked when the dialog closed with OK.
        /// </summary>
        public CommConnection SelectedConnection
        {
            get { return _lstConnections.SelectedItem as CommConnection; }
        }

        /// <summary>
        /// Shows these connections; the selected one stays selected if it is still offered.
        /// </summary>
        public void UpdateListView(List<CommConnection> items)
        {
            // This is read before the list is cleared, because Clear drops the selection and this
            // saved reference is what carries it across the refresh.
            CommConnection selected = SelectedConnection;

            _lstConnections.BeginUpdate();
            _lstConnections.Items.Clear();
            foreach (CommConnection item in items)
            {
                _lstConnections.Items.Add(item);
                // Matching is by ConnString, not by reference, since each refresh passes new
                // objects. For example, a USB device listed again stays highlighted. If two items
                // share a ConnString, the later one ends up selected.
                if (selected != null && item.ConnString == selected.ConnString)
                    _lstConnections.SelectedItem = item;
            }
            // If nothing matched (the first fill, or the chosen connection is gone), the first
            // entry is picked. An empty list is left with no selection.
            if (_lstConnections.SelectedIndex < 0 && _lstConnections.Items.Count > 0)
                _lstConnections.SelectedIndex = 0;
            _lstConnections.EndUpdate();

            // OK is set from the final selection directly, so it holds even when the list's events
            // during the update left it stale.
            _btnOK.Enabled = _lstConnections.SelectedIndex >= 0;
        }

        public void Translate(ResourceManager resources, System.Globalization.CultureInfo culture)
        {
            // The channel name is appended to the title to tell apart dialogs opened for different
            // channels.
            Text = resources.GetString("CQS_Connect", culture) + " - " + _channelName;
            _lblSelect.Text = resources.GetString("CQS_SelectConnection", culture);
            _btnOK.Text = resources.GetString("CQS_OK", culture);
            _btnCancel.Text = resources.GetString("CQS_Cancel", culture);
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            _btnOK.Enabled = _lstConnections.SelectedIndex >= 0;
        }

        private void OnDoubleClick(object sender, EventArgs e)
        {
            // A double-click with nothing selected does nothing. On a modal form, setting
            // DialogResult closes it.
            if (_lstConnections.SelectedIndex >= 0)
                DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            _lblSelect = new Label();
            _lstConnections = new ListBox();
            _btnOK = new Button();
            _btnCancel = new Button();
            SuspendLayout();
            // 
            // _lblSelect
            // 
            _lblSelect.AutoSize = true;
            _lblSelect.Location = new Point(12, 12);
            _lblSelect.Name = "_lblSelect";
            // 
            // _lstConnections
            // 
            _lstConnections.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _lstConnections.DisplayMember = "ConnString";
            _lstConnections.IntegralHeight = false;
            _lstConnections.Location = new Point(12, 34);
            _lstConnections.Name = "_lstConnections";
            _lstConnections.Size = new Size(300, 130);
            _lstConnections.TabIndex = 0;
            _lstConnections.SelectedIndexChanged += OnSelectedIndexChanged;
            _lstConnections.DoubleClick += OnDoubleClick;
            // 
            // _btnOK
            // 
            _btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _btnOK.DialogResult = DialogResult.OK;
            _btnOK.Enabled = false;
            _btnOK.Location = new Point(156, 174);
            _btnOK.Name = "_btnOK";
            _btnOK.Size = new Size(75, 25);
            _btnOK.TabIndex = 1;
            // 
            // _btnCancel
            // 
            _btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _btnCancel.DialogResult = DialogResult.Cancel;
            _btnCancel.Location = new Point(237, 174);
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Size = new Size(75, 25);
            _btnCancel.TabIndex = 2;
            // 
            // FormConnectOption
            // 
            AcceptButton = _btnOK;
            CancelButton = _btnCancel;
            ClientSize = new Size(324, 211);
            Controls.Add(_lblSelect);
            Controls.Add(_lstConnections);
            Controls.Add(_btnOK);
            Controls.Add(_btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormConnectOption";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
