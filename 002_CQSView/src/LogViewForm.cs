/*
 * Shows a loaded measurement log, one tab per channel, with the file header above the tabs. The
 * constructor stores the model, header and log path, then translates the labels. LoadLog must run
 * next: it builds a LogChannelControl and tab for each channel and keeps the controls in
 * _channelControls in tab order. The selected tab index then picks the control for the settings
 * dialog and, plus one, the log number for CSV export. On closing, comments from every channel
 * control go back through the model in one call, and disposing the form also disposes the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Talrenix.Cqs.Interop2;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Utilities;
using Talrenix.Cqs;
using Talrenix.Communications.Logging;
using CQSView.Properties;

namespace CQSView
{
    public class LogViewForm : Form, ITranslatable
    {
        /// <summary>
        /// Filled by LoadLog in the same order as the tabs, so a tab index is also an index into
        /// this list; entries drop out when their control is disposed.
        /// </summary>
        private readonly List<LogChannelControl> _channelControls = new List<LogChannelControl>();
        private readonly Timer _timerReceive = new Timer();
        private readonly Timer _timerTransmit = new Timer();
        /// <summary>
        /// Set to the first channel by LoadLog and updated on tab change; OnShowAdvancedSPC stops
        /// early while it is null.
        /// </summary>
        private CqsChannel _currentChannel;
        private CqsDeviceModel _model;

        private IContainer components;

        private ToolStrip _toolStripMain;
        private ToolStripContainer _toolStripContainer;
        private ToolStripButton _tsConfig;
        private TabControl _tabChannels;
        private ToolStripButton _tsExportLog;
        private LogHeader _logHeader;
        private Label _lblFirmware;
        private GroupBox groupBox1;
        private Label _lblProtocol;
        private Label _lblSoftware;
        private Label _lblProdID;
        private Label _lblFileDate;
        private IChannelSettings _cs;
        private string _logFilePath;


        public LogViewForm(CqsDeviceModel model, List<CqsLogEntry> listLogEntry, LogHeader logHeader, string logPath)
        {
            // Settings come from the first entry, so the list must hold at least one entry.
            _cs = listLogEntry[0].ChannelSettings;
            _model = model;
            _logFilePath = logPath;
            _logHeader = logHeader;
            // Fields are set before InitializeComponent, and Translate runs after it, because
            // Translate writes to the designer labels and reads _logHeader.
            InitializeComponent();

            Program.SetIcon(this, Resources.Icon.ToBitmap());

            _tabChannels.SelectedIndexChanged += _tabChannels_SelectedIndexChanged;
            Translate(Program.RM, ResourceManager.CultureInfo);

            Activated += LogViewForm_Activated;
        }


        private void LogViewForm_Activated(object sender, EventArgs e)
        {

        }


        private void _tabChannels_SelectedIndexChanged(object sender, EventArgs e)
        {
            var tab = sender as TabControl;
            // SelectedIndex is -1 when no tab is selected, and the guard skips that case and an
            // empty channel list.
            if (tab != null && tab.SelectedIndex != -1 && _model.Channels.Count > 0)
            {
                // The tab index is used directly as an index into the model's channels.
                _currentChannel = _model.Channels[tab.SelectedIndex];
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            var list = new List<CqsLogEntry>();
            foreach (var control in _channelControls)
            {
                list.AddRange(control.CommentsList);
            }
            // The model is only called when at least one channel control supplied comments.
            if (list.Count > 0)
            {
                _model.LogUpdateComments(list.ToArray());
            }
            base.OnClosing(e);
        }

        public void Translate(ResourceManager resources, System.Globalization.CultureInfo culture)
        {
            _tsConfig.Text = resources.GetString("CQS_Config", culture);
            _tsExportLog.Text = resources.GetString("CQS_LogExporter") + "...";
            // Without a header, the labels keep their designer text, such as "File Date:".
            if (_logHeader != null)
            {
                _lblFileDate.Text = resources.GetString("CQS_FileDate") + ": " + _logHeader.DateStamp;
                _lblFirmware.Text = resources.GetString("CQS_Firmware") + ": " + _logHeader.FirmwareVersion;
                _lblProtocol.Text = resources.GetString("CQS_Protocol") + ": " + _logHeader.ProtocolVersion;
                _lblSoftware.Text = resources.GetString("CQS_Software") + ": " + _logHeader.SoftwareVersion;
                _lblProdID.Text = resources.GetString("CQS_ProdID") + ": " + _logHeader.ProductID;
            }
            _model.Translate(resources,culture);
            foreach (var c in _channelControls)
            {
                c.Translate(resources, culture);
            }

        }

        private int _maxRecCount;
        public int MaxRecCount
        {
            get { return _maxRecCount; }
            set { _maxRecCount = value; }
        }

        public void LoadLog(CqsChannel[] channels, string logPath, LogHeader logHeader)
        {
            foreach (var channel in channels)
            {
                var control = new LogChannelControl(channel, logPath, logHeader) { Dock = DockStyle.Fill };
                // The handler removes the control from _channelControls, so a disposed control is
                // never asked for comments on close.
                control.Disposed += OnChannelControlDisposed;
                control.LoadLog(channel.LoggedEntries);

                _channelControls.Add(control);

                var tab = new TabPage(Program.RM.GetString("CQS_Channel") + " " + channel.Number) 
                            { ImageIndex = 0, Controls = { control }, Parent = _tabChannels };

                Program.MakePretty(channel,true);

                foreach (var g in channel.Trends)
                {
                    g.CanDrag = false; // disable dragging of the trends
                }
            }
            if (channels.Length > 0)
            {
                // The first tab is selected by default, so the current channel starts as the first
                // channel.
                _currentChannel = channels[0];
            }

            // The title uses the file name from the program's shared open dialog, not the logPath
            // argument.
            Text = Program.RM.GetString("CQS_LogViewer") + " - " + Program.OpenFileDialog.FileName;
        }

        private void OnShowAdvancedSPC(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button == null)
            {
                return;
            }
            var trend = button.Parent as Talrenix.Imaging.TrendGraph;
            if (trend == null)
            {
                return;
            }

            if (_currentChannel == null)
            {
                return;
            }
            var readings = ((Talrenix.Imaging.TrendGraphState)trend.State).Readings.Count;
        }

        private void OnChannelControlDisposed(object o, EventArgs e)
        {
            _channelControls.Remove(o as LogChannelControl);
        }

        private void OnConfig(object sender, EventArgs e)
        {
            var index = _tabChannels.SelectedIndex;
            if (index < 0)
                return;
            // The selected tab index picks both the channel in the model and the matching control
            // in _channelControls.
            Program.SettingsForm.ShowDialog(_model, index,_channelControls[index].CurrentLogValue);
        }

        private void OnExportLog(object sender, EventArgs e)
        {
            // Tab indexes start at 0 but the export form takes a 1-based log number, so the first
            // tab exports log 1.
            var logIdx = _tabChannels.SelectedIndex + 1;
            using (var exportLogForm = new ExportCsvForm(_logFilePath, Path.GetDirectoryName(_logFilePath), logIdx))
            {
                exportLogForm.StartPosition = FormStartPosition.CenterParent;
                exportLogForm.ShowDialog();
            }
        }

        protected override void Dispose(bool disposing)
        {
            _model.Dispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            System.Windows.Forms.ToolStrip toolStrip2;
            System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
            System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
            System.Windows.Forms.ImageList imageList;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LogViewForm));
            System.Windows.Forms.Panel panel;
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._lblProtocol = new System.Windows.Forms.Label();
            this._lblSoftware = new System.Windows.Forms.Label();
            this._lblProdID = new System.Windows.Forms.Label();
            this._lblFileDate = new System.Windows.Forms.Label();
            this._lblFirmware = new System.Windows.Forms.Label();
            this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this._tabChannels = new System.Windows.Forms.TabControl();
            this._toolStripMain = new System.Windows.Forms.ToolStrip();
            this._tsConfig = new System.Windows.Forms.ToolStripButton();
            this._tsExportLog = new System.Windows.Forms.ToolStripButton();
            toolStrip2 = new System.Windows.Forms.ToolStrip();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            imageList = new System.Windows.Forms.ImageList(this.components);
            panel = new System.Windows.Forms.Panel();
            toolStrip2.SuspendLayout();
            panel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this._toolStripContainer.BottomToolStripPanel.SuspendLayout();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.TopToolStripPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            this._toolStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip2
            // 
            toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
            toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripSeparator1});
            toolStrip2.Location = new System.Drawing.Point(0, 0);
            toolStrip2.Name = "toolStrip2";
            toolStrip2.Size = new System.Drawing.Size(830, 25);
            toolStrip2.Stretch = true;
            toolStrip2.TabIndex = 0;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            toolStripSeparator1.Visible = false;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 29);
            toolStripSeparator2.Visible = false;
            // 
            // imageList
            // 
            imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            imageList.TransparentColor = System.Drawing.Color.Transparent;
            imageList.Images.SetKeyName(0, "drive.png");
            // 
            // panel
            // 
            panel.Controls.Add(this.groupBox1);
            panel.Location = new System.Drawing.Point(0, -17);
            panel.Name = "panel";
            panel.Size = new System.Drawing.Size(827, 76);
            panel.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._lblProtocol);
            this.groupBox1.Controls.Add(this._lblSoftware);
            this.groupBox1.Controls.Add(this._lblProdID);
            this.groupBox1.Controls.Add(this._lblFileDate);
            this.groupBox1.Controls.Add(this._lblFirmware);
            this.groupBox1.Location = new System.Drawing.Point(3, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(815, 57);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            // 
            // _lblProtocol
            // 
            this._lblProtocol.AutoSize = true;
            this._lblProtocol.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblProtocol.Location = new System.Drawing.Point(307, 38);
            this._lblProtocol.Name = "_lblProtocol";
            this._lblProtocol.Size = new System.Drawing.Size(53, 16);
            this._lblProtocol.TabIndex = 10;
            this._lblProtocol.Text = "Protocol:";
            // 
            // _lblSoftware
            // 
            this._lblSoftware.AutoSize = true;
            this._lblSoftware.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblSoftware.Location = new System.Drawing.Point(6, 38);
            this._lblSoftware.Name = "_lblSoftware";
            this._lblSoftware.Size = new System.Drawing.Size(57, 16);
            this._lblSoftware.TabIndex = 10;
            this._lblSoftware.Text = "Software:";
            // 
            // _lblProdID
            // 
            this._lblProdID.AutoSize = true;
            this._lblProdID.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblProdID.Location = new System.Drawing.Point(307, 13);
            this._lblProdID.Name = "_lblProdID";
            this._lblProdID.Size = new System.Drawing.Size(65, 16);
            this._lblProdID.TabIndex = 10;
            this._lblProdID.Text = "Product ID:";
            // 
            // _lblFileDate
            // 
            this._lblFileDate.AutoSize = true;
            this._lblFileDate.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblFileDate.Location = new System.Drawing.Point(6, 13);
            this._lblFileDate.Name = "_lblFileDate";
            this._lblFileDate.Size = new System.Drawing.Size(56, 16);
            this._lblFileDate.TabIndex = 10;
            this._lblFileDate.Text = "File Date:";
            // 
            // _lblFirmware
            // 
            this._lblFirmware.AutoSize = true;
            this._lblFirmware.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblFirmware.Location = new System.Drawing.Point(171, 38);
            this._lblFirmware.Name = "_lblFirmware";
            this._lblFirmware.Size = new System.Drawing.Size(59, 16);
            this._lblFirmware.TabIndex = 10;
            this._lblFirmware.Text = "Firmware:";
            // 
            // _toolStripContainer
            // 
            this._toolStripContainer.BottomToolStripPanel.Controls.Add(toolStrip2);
            // 
            // _toolStripContainer.ContentPanel
            // 
            this._toolStripContainer.ContentPanel.Controls.Add(this._tabChannels);
            this._toolStripContainer.ContentPanel.Controls.Add(panel);
            this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(830, 558);
            this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this._toolStripContainer.Name = "_toolStripContainer";
            this._toolStripContainer.Size = new System.Drawing.Size(830, 612);
            this._toolStripContainer.TabIndex = 5;
            this._toolStripContainer.Text = "toolStripContainer1";
            // 
            // _toolStripContainer.TopToolStripPanel
            // 
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripMain);
            // 
            // _tabChannels
            // 
            this._tabChannels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this._tabChannels.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._tabChannels.ImageList = imageList;
            this._tabChannels.Location = new System.Drawing.Point(0, 60);
            this._tabChannels.Multiline = true;
            this._tabChannels.Name = "_tabChannels";
            this._tabChannels.SelectedIndex = 0;
            this._tabChannels.Size = new System.Drawing.Size(830, 495);
            this._tabChannels.TabIndex = 0;
            // 
            // _toolStripMain
            // 
            this._toolStripMain.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripSeparator2,
            this._tsConfig,
            this._tsExportLog});
            this._toolStripMain.Location = new System.Drawing.Point(0, 0);
            this._toolStripMain.Name = "_toolStripMain";
            this._toolStripMain.Size = new System.Drawing.Size(830, 29);
            this._toolStripMain.Stretch = true;
            this._toolStripMain.TabIndex = 0;
            // 
            // _tsConfig
            // 
            this._tsConfig.Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._tsConfig.Image = global::CQSView.Properties.Resources.wrench_orange;
            this._tsConfig.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._tsConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._tsConfig.Name = "_tsConfig";
            this._tsConfig.Size = new System.Drawing.Size(76, 26);
            this._tsConfig.Text = "Config";
            this._tsConfig.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._tsConfig.Click += new System.EventHandler(this.OnConfig);
            // 
            // _tsExportLog
            // 
            this._tsExportLog.Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._tsExportLog.Image = global::CQSView.Properties.Resources.page_white_copy;
            this._tsExportLog.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._tsExportLog.Name = "_tsExportLog";
            this._tsExportLog.Size = new System.Drawing.Size(125, 26);
            this._tsExportLog.Text = "Export Log...";
            this._tsExportLog.Click += new System.EventHandler(this.OnExportLog);
            // 
            // LogViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(830, 612);
            this.Controls.Add(this._toolStripContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "LogViewForm";
            this.Text = "Log Viewer";
            toolStrip2.ResumeLayout(false);
            toolStrip2.PerformLayout();
            panel.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this._toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            this._toolStripContainer.BottomToolStripPanel.PerformLayout();
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.PerformLayout();
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            this._toolStripMain.ResumeLayout(false);
            this._toolStripMain.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
