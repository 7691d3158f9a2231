/*
 * A window showing realtime capture for one channel of a CQS device. The constructor stores the
 * device model and channel number, builds the controls and, on screens at least 1024 pixels wide,
 * switches to a larger font. The RealtimeController is created only when the form is first shown,
 * and it receives the form, model and channel. Some controls start hidden or disabled, including
 * the preview panel, the capture labels, the analysis buttons and the monitor menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Talrenix.Cqs.Controller;
using Talrenix.Cqs.Imaging;
using Talrenix.Cqs.Library;
using CQSView.Properties;
using Talrenix.Cqs.Interop2;

namespace CQSView
{
    public class RealtimeForm : Form
    {
        private RealtimeController _c;
 
        /// <summary>
        /// Returns null until the Shown event has run, because _c is assigned only in
        /// RealtimeForm_Shown.
        /// </summary>
        public RealtimeController Controller
        {
            get
            {
                return _c;
            }
        }

        private CqsDeviceModel _model;
        private int _channel;

        private IContainer components;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem _mSystemClose;
        private ZoomSpecificPreviewArea _zoomSpecific;
        private ToolStripMenuItem _mSystemMonitorAll;
        private ToolStripMenuItem _mSystemLoad;
        private ToolStripMenuItem _mSystem;
        private ToolStripMenuItem _mSystemSave;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem _mSystemMonitor;
        private ToolStripMenuItem _mSystemMonitorSelected;
        private Button _btnStop;
        private Button _btnQuickZoomSmaller;
        private ZoomPulsePreviewArea _zoomPulse;
        private GroupBox _groupZoom;
        private Button _btnQuickZoomBigger;
        private Button _btnStart;
        private ProgressBar _progress;
        private Label _lblDescription;
        private TextBox _txtDescription;
        private Label _lblTimestamp;
        private GroupBox _groupRealtimeInfo;
        private GroupBox _groupAnalysis;
        private Label _lblDelay;
        private Label _lblTriggerSens;
        private MenuStrip _menuStrip;
        private Panel _panelPreview;
        private Button _btnClose;
        private RealtimePreview _preview;
        private Button _btnRecapture;
        private Button _btnQuickZoomDefault;
        private Panel panel1;
        private Label _lblSelTrigger;
        private Label _lblSelSampTime;
        private Label _lblSelChan;
        private Button _btnSetCaptureParms;
        private GroupBox _groupCapture;
        private TableLayoutPanel tableLayoutPanel1;
        private Button _btnSendMonitor;
        private Label _lblDateTime;
        private Button _cmdClearAnalysis;

        public RealtimeForm(CqsDeviceModel model, int channel)
        {
            InitializeComponent();
            Program.SetIcon(this, Resources.camera);
            this._model = model;
            this._channel = channel;
            this.Shown += RealtimeForm_Shown;
            // On wide screens the designer's 8.25-point font becomes 11-point, and the menu strip
            // is given the same font explicitly.
            if (Screen.PrimaryScreen.Bounds.Width >= 1024)
            {
                this.Font = new System.Drawing.Font("Trebuchet MS", 11F);
                this._menuStrip.Font = this.Font;
            }
        }

        /// <summary>
        /// Shown is raised only the first time the form is displayed, so each form gets exactly one
        /// controller, built after its controls are visible.
        /// </summary>
        void RealtimeForm_Shown(object sender, EventArgs e)
        {
            this.Show();
            this._c = new RealtimeController(this, this._model, this._channel);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on every container before setup and resumed at the end, so the
        /// anchors and the three equal table columns are calculated once.
        /// </summary>
        private void InitializeComponent()
        {
            this._groupZoom = new System.Windows.Forms.GroupBox();
            this._panelPreview = new System.Windows.Forms.Panel();
            this._progress = new System.Windows.Forms.ProgressBar();
            this._btnStop = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this._btnQuickZoomDefault = new System.Windows.Forms.Button();
            this._btnQuickZoomBigger = new System.Windows.Forms.Button();
            this._zoomPulse = new Talrenix.Cqs.Imaging.ZoomPulsePreviewArea();
            this._btnQuickZoomSmaller = new System.Windows.Forms.Button();
            this._zoomSpecific = new Talrenix.Cqs.Imaging.ZoomSpecificPreviewArea();
            this._lblDescription = new System.Windows.Forms.Label();
            this._txtDescription = new System.Windows.Forms.TextBox();
            this._lblTimestamp = new System.Windows.Forms.Label();
            this._groupRealtimeInfo = new System.Windows.Forms.GroupBox();
            this._lblDateTime = new System.Windows.Forms.Label();
            this._groupAnalysis = new System.Windows.Forms.GroupBox();
            this._cmdClearAnalysis = new System.Windows.Forms.Button();
            this._btnSendMonitor = new System.Windows.Forms.Button();
            this._lblDelay = new System.Windows.Forms.Label();
            this._lblTriggerSens = new System.Windows.Forms.Label();
            this._menuStrip = new System.Windows.Forms.MenuStrip();
            this._mSystem = new System.Windows.Forms.ToolStripMenuItem();
            this._mSystemLoad = new System.Windows.Forms.ToolStripMenuItem();
            this._mSystemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this._mSystemMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this._mSystemMonitorSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this._mSystemMonitorAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this._mSystemClose = new System.Windows.Forms.ToolStripMenuItem();
            this._lblSelTrigger = new System.Windows.Forms.Label();
            this._lblSelSampTime = new System.Windows.Forms.Label();
            this._lblSelChan = new System.Windows.Forms.Label();
            this._groupCapture = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._btnSetCaptureParms = new System.Windows.Forms.Button();
            this._btnRecapture = new System.Windows.Forms.Button();
            this._btnClose = new System.Windows.Forms.Button();
            this._btnStart = new System.Windows.Forms.Button();
            this._preview = new Talrenix.Cqs.Imaging.RealtimePreview();
            this._groupZoom.SuspendLayout();
            this._panelPreview.SuspendLayout();
            this.panel1.SuspendLayout();
            this._groupRealtimeInfo.SuspendLayout();
            this._groupAnalysis.SuspendLayout();
            this._menuStrip.SuspendLayout();
            this._groupCapture.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _groupZoom
            // 
            this._groupZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._groupZoom.Controls.Add(this._panelPreview);
            this._groupZoom.Controls.Add(this.panel1);
            this._groupZoom.Location = new System.Drawing.Point(12, 27);
            this._groupZoom.Name = "_groupZoom";
            this._groupZoom.Size = new System.Drawing.Size(799, 263);
            this._groupZoom.TabIndex = 4;
            this._groupZoom.TabStop = false;
            // 
            // _panelPreview
            // 
            this._panelPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._panelPreview.BackColor = System.Drawing.Color.Transparent;
            this._panelPreview.Controls.Add(this._preview);
            this._panelPreview.Controls.Add(this._progress);
            this._panelPreview.Controls.Add(this._btnStop);
            this._panelPreview.Location = new System.Drawing.Point(22, 26);
            this._panelPreview.Name = "_panelPreview";
            this._panelPreview.Size = new System.Drawing.Size(709, 221);
            this._panelPreview.TabIndex = 42;
            this._panelPreview.Visible = false;
            // 
            // _progress
            // 
            this._progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._progress.Location = new System.Drawing.Point(3, 184);
            this._progress.Name = "_progress";
            this._progress.Size = new System.Drawing.Size(657, 24);
            this._progress.TabIndex = 2;
            this._progress.Visible = false;
            // 
            // _btnStop
            // 
            this._btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnStop.BackColor = System.Drawing.Color.White;
            this._btnStop.FlatAppearance.BorderSize = 0;
            this._btnStop.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this._btnStop.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this._btnStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnStop.Image = global::CQSView.Properties.Resources.Close32;
            this._btnStop.Location = new System.Drawing.Point(654, 173);
            this._btnStop.Name = "_btnStop";
            this._btnStop.Size = new System.Drawing.Size(51, 45);
            this._btnStop.TabIndex = 12;
            this._btnStop.UseVisualStyleBackColor = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this._btnQuickZoomDefault);
            this.panel1.Controls.Add(this._btnQuickZoomBigger);
            this.panel1.Controls.Add(this._zoomPulse);
            this.panel1.Controls.Add(this._btnQuickZoomSmaller);
            this.panel1.Controls.Add(this._zoomSpecific);
            this.panel1.Location = new System.Drawing.Point(18, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(775, 233);
            this.panel1.TabIndex = 31;
            // 
            // _btnQuickZoomDefault
            // 
            this._btnQuickZoomDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnQuickZoomDefault.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._btnQuickZoomDefault.FlatAppearance.BorderSize = 0;
            this._btnQuickZoomDefault.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnQuickZoomDefault.Image = global::CQSView.Properties.Resources.ZoomDef;
            this._btnQuickZoomDefault.Location = new System.Drawing.Point(715, 118);
            this._btnQuickZoomDefault.Name = "_btnQuickZoomDefault";
            this._btnQuickZoomDefault.Size = new System.Drawing.Size(57, 53);
            this._btnQuickZoomDefault.TabIndex = 2;
            this._btnQuickZoomDefault.UseVisualStyleBackColor = false;
            // 
            // _btnQuickZoomBigger
            // 
            this._btnQuickZoomBigger.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnQuickZoomBigger.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._btnQuickZoomBigger.FlatAppearance.BorderSize = 0;
            this._btnQuickZoomBigger.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnQuickZoomBigger.Image = global::CQSView.Properties.Resources.ZoomIn;
            this._btnQuickZoomBigger.Location = new System.Drawing.Point(715, 59);
            this._btnQuickZoomBigger.Name = "_btnQuickZoomBigger";
            this._btnQuickZoomBigger.Size = new System.Drawing.Size(57, 53);
            this._btnQuickZoomBigger.TabIndex = 1;
            this._btnQuickZoomBigger.UseVisualStyleBackColor = false;
            // 
            // _zoomPulse
            // 
            this._zoomPulse.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._zoomPulse.BackColor = System.Drawing.Color.White;
            this._zoomPulse.Count = 0;
            this._zoomPulse.Index = 0;
            this._zoomPulse.Location = new System.Drawing.Point(1, 190);
            this._zoomPulse.MouseDragMode = Talrenix.Cqs.Imaging.DragMode.None;
            this._zoomPulse.Name = "_zoomPulse";
            this._zoomPulse.Size = new System.Drawing.Size(708, 38);
            this._zoomPulse.TabIndex = 1;
            this._zoomPulse.Text = "zoomPulsePreviewArea1";
            this._zoomPulse.ToolIndex = 0;
            // 
            // _btnQuickZoomSmaller
            // 
            this._btnQuickZoomSmaller.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnQuickZoomSmaller.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._btnQuickZoomSmaller.FlatAppearance.BorderSize = 0;
            this._btnQuickZoomSmaller.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnQuickZoomSmaller.Image = global::CQSView.Properties.Resources.ZoomOut;
            this._btnQuickZoomSmaller.Location = new System.Drawing.Point(715, 0);
            this._btnQuickZoomSmaller.Name = "_btnQuickZoomSmaller";
            this._btnQuickZoomSmaller.Size = new System.Drawing.Size(57, 53);
            this._btnQuickZoomSmaller.TabIndex = 0;
            this._btnQuickZoomSmaller.UseVisualStyleBackColor = false;
            // 
            // _zoomSpecific
            // 
            this._zoomSpecific.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._zoomSpecific.BackColor = System.Drawing.Color.White;
            this._zoomSpecific.Count = 0;
            this._zoomSpecific.Freeze = false;
            this._zoomSpecific.Index = 0;
            this._zoomSpecific.Location = new System.Drawing.Point(1, 3);
            this._zoomSpecific.Name = "_zoomSpecific";
            this._zoomSpecific.Ratio = 1F;
            this._zoomSpecific.Size = new System.Drawing.Size(708, 183);
            this._zoomSpecific.StartIndex = 0;
            this._zoomSpecific.TabIndex = 0;
            this._zoomSpecific.Text = "zoomSpecificPreviewArea1";
            this._zoomSpecific.TimePerSample = 0F;
            this._zoomSpecific.ToolIndex = 0;
            this._zoomSpecific.TriggerLines = Talrenix.Cqs.Imaging.TriggerLine.None;
            this._zoomSpecific.TriggerLocIndex = 0;
            // 
            // _lblDescription
            // 
            this._lblDescription.AutoSize = true;
            this._lblDescription.Location = new System.Drawing.Point(6, 36);
            this._lblDescription.Name = "_lblDescription";
            this._lblDescription.Size = new System.Drawing.Size(81, 18);
            this._lblDescription.TabIndex = 2;
            this._lblDescription.Text = "Description";
            // 
            // _txtDescription
            // 
            this._txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._txtDescription.Location = new System.Drawing.Point(9, 55);
            this._txtDescription.Multiline = true;
            this._txtDescription.Name = "_txtDescription";
            this._txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._txtDescription.Size = new System.Drawing.Size(193, 44);
            this._txtDescription.TabIndex = 19;
            // 
            // _lblTimestamp
            // 
            this._lblTimestamp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblTimestamp.Location = new System.Drawing.Point(6, 20);
            this._lblTimestamp.Name = "_lblTimestamp";
            this._lblTimestamp.Size = new System.Drawing.Size(67, 17);
            this._lblTimestamp.TabIndex = 18;
            this._lblTimestamp.Text = "Timestamp";
            // 
            // _groupRealtimeInfo
            // 
            this._groupRealtimeInfo.Controls.Add(this._lblDateTime);
            this._groupRealtimeInfo.Controls.Add(this._lblTimestamp);
            this._groupRealtimeInfo.Controls.Add(this._lblDescription);
            this._groupRealtimeInfo.Controls.Add(this._txtDescription);
            this._groupRealtimeInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupRealtimeInfo.Location = new System.Drawing.Point(435, 3);
            this._groupRealtimeInfo.Name = "_groupRealtimeInfo";
            this._groupRealtimeInfo.Size = new System.Drawing.Size(211, 109);
            this._groupRealtimeInfo.TabIndex = 2;
            this._groupRealtimeInfo.TabStop = false;
            this._groupRealtimeInfo.Text = "Realtime Info";
            // 
            // _lblDateTime
            // 
            this._lblDateTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._lblDateTime.Location = new System.Drawing.Point(88, 20);
            this._lblDateTime.Name = "_lblDateTime";
            this._lblDateTime.Size = new System.Drawing.Size(114, 17);
            this._lblDateTime.TabIndex = 20;
            // 
            // _groupAnalysis
            // 
            this._groupAnalysis.Controls.Add(this._cmdClearAnalysis);
            this._groupAnalysis.Controls.Add(this._btnSendMonitor);
            this._groupAnalysis.Controls.Add(this._lblDelay);
            this._groupAnalysis.Controls.Add(this._lblTriggerSens);
            this._groupAnalysis.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupAnalysis.Location = new System.Drawing.Point(219, 3);
            this._groupAnalysis.Name = "_groupAnalysis";
            this._groupAnalysis.Size = new System.Drawing.Size(210, 109);
            this._groupAnalysis.TabIndex = 1;
            this._groupAnalysis.TabStop = false;
            this._groupAnalysis.Text = "Analysis Settings";
            // 
            // _cmdClearAnalysis
            // 
            this._cmdClearAnalysis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._cmdClearAnalysis.Enabled = false;
            this._cmdClearAnalysis.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._cmdClearAnalysis.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._cmdClearAnalysis.Image = global::CQSView.Properties.Resources.cross;
            this._cmdClearAnalysis.Location = new System.Drawing.Point(9, 76);
            this._cmdClearAnalysis.Name = "_cmdClearAnalysis";
            this._cmdClearAnalysis.Size = new System.Drawing.Size(27, 27);
            this._cmdClearAnalysis.TabIndex = 17;
            this._cmdClearAnalysis.Tag = "";
            this._cmdClearAnalysis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._cmdClearAnalysis.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._cmdClearAnalysis.UseVisualStyleBackColor = true;
            // 
            // _btnSendMonitor
            // 
            this._btnSendMonitor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._btnSendMonitor.Enabled = false;
            this._btnSendMonitor.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._btnSendMonitor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnSendMonitor.Image = global::CQSView.Properties.Resources.tick;
            this._btnSendMonitor.Location = new System.Drawing.Point(42, 76);
            this._btnSendMonitor.Name = "_btnSendMonitor";
            this._btnSendMonitor.Size = new System.Drawing.Size(162, 27);
            this._btnSendMonitor.TabIndex = 0;
            this._btnSendMonitor.Tag = "";
            this._btnSendMonitor.Text = "Apply To CQS";
            this._btnSendMonitor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnSendMonitor.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnSendMonitor.UseVisualStyleBackColor = true;
            // 
            // _lblDelay
            // 
            this._lblDelay.AutoSize = true;
            this._lblDelay.Location = new System.Drawing.Point(6, 58);
            this._lblDelay.Name = "_lblDelay";
            this._lblDelay.Size = new System.Drawing.Size(73, 18);
            this._lblDelay.TabIndex = 16;
            this._lblDelay.Text = "Delay (ms)";
            // 
            // _lblTriggerSens
            // 
            this._lblTriggerSens.AutoSize = true;
            this._lblTriggerSens.Location = new System.Drawing.Point(6, 27);
            this._lblTriggerSens.Name = "_lblTriggerSens";
            this._lblTriggerSens.Size = new System.Drawing.Size(108, 18);
            this._lblTriggerSens.TabIndex = 12;
            this._lblTriggerSens.Text = "Trigger Level (v)";
            // 
            // _menuStrip
            // 
            this._menuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this._menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._mSystem});
            this._menuStrip.Location = new System.Drawing.Point(0, 0);
            this._menuStrip.Name = "_menuStrip";
            this._menuStrip.Padding = new System.Windows.Forms.Padding(5, 2, 0, 2);
            this._menuStrip.Size = new System.Drawing.Size(824, 28);
            this._menuStrip.TabIndex = 39;
            this._menuStrip.Text = "menuStrip1";
            // 
            // _mSystem
            // 
            this._mSystem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._mSystemLoad,
            this._mSystemSave,
            this.toolStripMenuItem1,
            this._mSystemMonitor,
            this.toolStripMenuItem2,
            this._mSystemClose});
            this._mSystem.Image = global::CQSView.Properties.Resources.server;
            this._mSystem.Name = "_mSystem";
            this._mSystem.Size = new System.Drawing.Size(88, 24);
            this._mSystem.Text = "System";
            // 
            // _mSystemLoad
            // 
            this._mSystemLoad.Image = global::CQSView.Properties.Resources.folder;
            this._mSystemLoad.Name = "_mSystemLoad";
            this._mSystemLoad.Size = new System.Drawing.Size(229, 26);
            this._mSystemLoad.Text = "Load Realtime Data ...";
            // 
            // _mSystemSave
            // 
            this._mSystemSave.Image = global::CQSView.Properties.Resources.picture_save1;
            this._mSystemSave.Name = "_mSystemSave";
            this._mSystemSave.Size = new System.Drawing.Size(229, 26);
            this._mSystemSave.Text = "Save Realtime Data ...";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(226, 6);
            // 
            // _mSystemMonitor
            // 
            this._mSystemMonitor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._mSystemMonitorSelected,
            this.toolStripMenuItem3,
            this._mSystemMonitorAll});
            this._mSystemMonitor.Enabled = false;
            this._mSystemMonitor.Name = "_mSystemMonitor";
            this._mSystemMonitor.Size = new System.Drawing.Size(229, 26);
            this._mSystemMonitor.Text = "Send to Monitor";
            // 
            // _mSystemMonitorSelected
            // 
            this._mSystemMonitorSelected.Name = "_mSystemMonitorSelected";
            this._mSystemMonitorSelected.Size = new System.Drawing.Size(198, 26);
            this._mSystemMonitorSelected.Text = "Selected Channel";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(195, 6);
            // 
            // _mSystemMonitorAll
            // 
            this._mSystemMonitorAll.Name = "_mSystemMonitorAll";
            this._mSystemMonitorAll.Size = new System.Drawing.Size(198, 26);
            this._mSystemMonitorAll.Text = "All Channels";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(226, 6);
            // 
            // _mSystemClose
            // 
            this._mSystemClose.Image = global::CQSView.Properties.Resources.door_open;
            this._mSystemClose.Name = "_mSystemClose";
            this._mSystemClose.Size = new System.Drawing.Size(229, 26);
            this._mSystemClose.Text = "Close";
            // 
            // _lblSelTrigger
            // 
            this._lblSelTrigger.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._lblSelTrigger.AutoSize = true;
            this._lblSelTrigger.Location = new System.Drawing.Point(6, 83);
            this._lblSelTrigger.Name = "_lblSelTrigger";
            this._lblSelTrigger.Size = new System.Drawing.Size(104, 18);
            this._lblSelTrigger.TabIndex = 47;
            this._lblSelTrigger.Text = "Wait for Trigger";
            this._lblSelTrigger.Visible = false;
            // 
            // _lblSelSampTime
            // 
            this._lblSelSampTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._lblSelSampTime.AutoSize = true;
            this._lblSelSampTime.Location = new System.Drawing.Point(6, 52);
            this._lblSelSampTime.Name = "_lblSelSampTime";
            this._lblSelSampTime.Size = new System.Drawing.Size(86, 18);
            this._lblSelSampTime.TabIndex = 46;
            this._lblSelSampTime.Text = "Sample Time";
            this._lblSelSampTime.Visible = false;
            // 
            // _lblSelChan
            // 
            this._lblSelChan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._lblSelChan.AutoSize = true;
            this._lblSelChan.Location = new System.Drawing.Point(6, 21);
            this._lblSelChan.Name = "_lblSelChan";
            this._lblSelChan.Size = new System.Drawing.Size(58, 18);
            this._lblSelChan.TabIndex = 45;
            this._lblSelChan.Text = "Channel";
            this._lblSelChan.Visible = false;
            // 
            // _groupCapture
            // 
            this._groupCapture.Controls.Add(this._lblSelSampTime);
            this._groupCapture.Controls.Add(this._lblSelChan);
            this._groupCapture.Controls.Add(this._lblSelTrigger);
            this._groupCapture.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupCapture.Location = new System.Drawing.Point(3, 3);
            this._groupCapture.Name = "_groupCapture";
            this._groupCapture.Size = new System.Drawing.Size(210, 109);
            this._groupCapture.TabIndex = 0;
            this._groupCapture.TabStop = false;
            this._groupCapture.Text = "Capture Settings";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this._groupRealtimeInfo, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this._groupCapture, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._groupAnalysis, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(162, 296);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 115F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(649, 115);
            this.tableLayoutPanel1.TabIndex = 50;
            // 
            // _btnSetCaptureParms
            // 
            this._btnSetCaptureParms.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnSetCaptureParms.Enabled = false;
            this._btnSetCaptureParms.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._btnSetCaptureParms.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnSetCaptureParms.Image = global::CQSView.Properties.Resources.graphics_icon_24;
            this._btnSetCaptureParms.Location = new System.Drawing.Point(12, 372);
            this._btnSetCaptureParms.Name = "_btnSetCaptureParms";
            this._btnSetCaptureParms.Size = new System.Drawing.Size(140, 35);
            this._btnSetCaptureParms.TabIndex = 2;
            this._btnSetCaptureParms.Tag = "";
            this._btnSetCaptureParms.Text = "Set Analysis";
            this._btnSetCaptureParms.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnSetCaptureParms.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnSetCaptureParms.UseVisualStyleBackColor = true;
            // 
            // _btnRecapture
            // 
            this._btnRecapture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnRecapture.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._btnRecapture.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnRecapture.Image = global::CQSView.Properties.Resources.refresh_go_24;
            this._btnRecapture.Location = new System.Drawing.Point(12, 334);
            this._btnRecapture.Name = "_btnRecapture";
            this._btnRecapture.Size = new System.Drawing.Size(140, 35);
            this._btnRecapture.TabIndex = 1;
            this._btnRecapture.Tag = "Recapture";
            this._btnRecapture.Text = "Re-capture";
            this._btnRecapture.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnRecapture.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnRecapture.UseVisualStyleBackColor = true;
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClose.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnClose.Image = global::CQSView.Properties.Resources.door_open;
            this._btnClose.Location = new System.Drawing.Point(717, 417);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(94, 35);
            this._btnClose.TabIndex = 3;
            this._btnClose.Text = "Close";
            this._btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnClose.UseVisualStyleBackColor = true;
            // 
            // _btnStart
            // 
            this._btnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnStart.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._btnStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnStart.Image = global::CQSView.Properties.Resources.arrow_right_go_24;
            this._btnStart.Location = new System.Drawing.Point(12, 296);
            this._btnStart.Name = "_btnStart";
            this._btnStart.Size = new System.Drawing.Size(140, 35);
            this._btnStart.TabIndex = 0;
            this._btnStart.Text = "Start";
            this._btnStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._btnStart.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnStart.UseVisualStyleBackColor = true;
            // 
            // _preview
            // 
            this._preview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._preview.BackColor = System.Drawing.Color.White;
            this._preview.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._preview.Location = new System.Drawing.Point(27, 16);
            this._preview.MaxValue = ((uint)(1u));
            this._preview.Name = "_preview";
            this._preview.Size = new System.Drawing.Size(633, 148);
            this._preview.TabIndex = 3;
            // 
            // RealtimeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(824, 464);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this._btnSetCaptureParms);
            this.Controls.Add(this._btnRecapture);
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._groupZoom);
            this.Controls.Add(this._btnStart);
            this.Controls.Add(this._menuStrip);
            this.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(600, 318);
            this.Name = "RealtimeForm";
            this.Text = "RealtimeForm";
            this._groupZoom.ResumeLayout(false);
            this._panelPreview.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this._groupRealtimeInfo.ResumeLayout(false);
            this._groupRealtimeInfo.PerformLayout();
            this._groupAnalysis.ResumeLayout(false);
            this._groupAnalysis.PerformLayout();
            this._menuStrip.ResumeLayout(false);
            this._menuStrip.PerformLayout();
            this._groupCapture.ResumeLayout(false);
            this._groupCapture.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
