/*
 * Runs a four-step modal wizard that collects a channel, a sample time and a wait-for-trigger
 * choice. Each step has its own panel. The caller sets ChannelCount, Channel, SampleTime and
 * WaitTrigger before showing the form, and Load copies them into the controls. Next, Back and the
 * Enter, Right and Left keys move _wizIndex, and SetWizardPanel then shows that step's panel,
 * title and description. OnStart writes the control values back into the properties and sets
 * DialogResult to OK, while the Cancel button returns Cancel.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Talrenix.Cqs.Library;

namespace Talrenix.Cqs.Controller
{
  public class RealtimeWizard : Form
  {

    /// <summary>
    /// Steps are numbered by their declared order, and _wizIndex is cast straight to this enum, so
    /// reordering the members reorders the wizard.
    /// </summary>
    private enum CtrlWiz
    {
      Channel,
      SampleTime,
      WaitTrigger,
      Start,
      /// <summary>
      /// Holds the number of steps rather than a step, so the last real step, Start, is CtrlCount -
      /// 1.
      /// </summary>
      CtrlCount
    };

    /// <summary>
    /// Current step, kept between 0 (Channel) and 3 (Start) by OnNext and OnBack.
    /// </summary>
    private int _wizIndex;

    private RealtimeController _parent;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button _cmdNext;
    private System.Windows.Forms.Label _lblInstructions;
    private System.Windows.Forms.Button _cmdBack;
    private System.Windows.Forms.Panel _panTitle;
    private System.Windows.Forms.Panel _panStep1;
    private System.Windows.Forms.Panel _panStep2;
    private System.Windows.Forms.Panel _panStep3;
    private System.Windows.Forms.Panel _panStep4;
    private System.Windows.Forms.Label _lblChannel;
    private System.Windows.Forms.ComboBox _cmbChannel;
    private System.Windows.Forms.Label _lblSampleTime;
    private System.Windows.Forms.NumericUpDown _numSampleTime;
    private System.Windows.Forms.Label _unitSampleTime;
    private System.Windows.Forms.CheckBox _chkTrigger;
    private System.Windows.Forms.Button _btnStart;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label _lblDescription;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Label _lblSelTrigger;
    private System.Windows.Forms.Label _lblSelSampTime;
    private System.Windows.Forms.Label _lblSelChan;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.PictureBox pictureBox2;
    private System.Windows.Forms.Button _btnCancel;
    private System.Windows.Forms.PictureBox pictureBox3;

    public int ChannelCount { get; set; }

    public int Channel { get; set; }

    public int SampleTime { get; set; }

    public Boolean WaitTrigger { get; set; }

    public RealtimeWizard(RealtimeController parent)
    {
      _parent = parent;
      InitializeComponent();
      // Minimum and Maximum are set before Value, because NumericUpDown rejects a Value outside
      // its range.
      _numSampleTime.Minimum = 1;
      _numSampleTime.Maximum = 30;
      _numSampleTime.Value = 5;
      // Both handlers call SetWizardPanel, and Shown also sets the starting state of the
      // navigation buttons.
      Load += new EventHandler(RealtimeWizard_Load);
      Shown += new EventHandler(RealtimeWizard_Shown);
    }

    private void RealtimeWizard_Load(object sender, EventArgs e)
    {
      UpdateControls();
      SetWizardPanel();
    }

    /// <summary>
    /// Update the controls to display the current state of the underlying object
    /// </summary>
    private void UpdateControls()
    {
      // Only adds items and never removes them. For example, ChannelCount 3 gives the entries
      // "<Channel> 1", "<Channel> 2" and "<Channel> 3".
      while (_cmbChannel.Items.Count < ChannelCount)
      {
        _cmbChannel.Items.Add(CfmOps.RM.GetString("CQS_Channel") + " " + (_cmbChannel.Items.Count + 1));
      }
      // Channel is 1-based, so it must lie between 1 and ChannelCount. The value 0 clears the
      // selection, and any other value outside that range throws.
      _cmbChannel.SelectedIndex = this.Channel - 1;
      // SampleTime must lie between 1 and 30, or the assignment throws. This includes the default
      // of 0.
      _numSampleTime.Value = SampleTime;
      _chkTrigger.Checked = WaitTrigger;

    }

    /// <summary>
    /// Show the current step  of the wizard
    /// </summary>
    private void SetWizardPanel()
    {
      switch ((CtrlWiz)_wizIndex)
      {
        case CtrlWiz.Channel:
          // Panels shown in earlier steps stay Visible, so BringToFront is what puts the current
          // step's panel on top of them.
          _panStep1.Dock = DockStyle.Fill;
          _panStep1.Visible = true;
          _panStep1.BringToFront();
          _cmbChannel.Focus();
          break;
        case CtrlWiz.SampleTime:
          _panStep2.Dock = DockStyle.Fill;
          _panStep2.Visible = true;
          _panStep2.BringToFront();
          _numSampleTime.Focus();
          break;
        case CtrlWiz.Start:
          _panStep4.Dock = DockStyle.Fill;
          _panStep4.Visible = true;
          _panStep4.BringToFront();
          _btnStart.Focus();
          break;
        case CtrlWiz.WaitTrigger:
          _panStep3.Dock = DockStyle.Fill;
          _panStep3.Visible = true;
          _panStep3.BringToFront();
          _chkTrigger.Focus();
          break;
      }

      // GetInstruction returns the description and passes the title back through its out
      // parameter.
      _lblDescription.Text = GetInstruction((CtrlWiz)_wizIndex, out var stepTitle);
      _lblInstructions.Text = stepTitle;
    }

    private string GetInstruction(CtrlWiz step, out String stepTitle)
    {
      String desc = null;
      stepTitle = null;

      switch (step)
      {
        case CtrlWiz.Channel:
          desc = CfmOps.RM.GetString("CQS_WizSelChannel");
          stepTitle = CfmOps.RM.GetString("CQS_WizChannelSelect");
          break;
        case CtrlWiz.SampleTime:
          desc = CfmOps.RM.GetString("CQS_WizSampleTime");
          stepTitle = CfmOps.RM.GetString("CQS_WizEnterTime");
          break;
        case CtrlWiz.Start:
          desc = CfmOps.RM.GetString("CQS_WizClickStart");
          stepTitle = CfmOps.RM.GetString("CQS_WizReadyStart");
          break;
        case CtrlWiz.WaitTrigger:
          desc = CfmOps.RM.GetString("CQS_WizTrigger");
          stepTitle = CfmOps.RM.GetString("CQS_WizEnableTrigger");
          break;
      }

      return (desc);
    }

    /// <summary>
    /// On Show event, set navigation buttons state
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void RealtimeWizard_Shown(object sender, EventArgs e)
    {
      SetWizardPanel();
      _cmdNext.Enabled = true;
      _cmdBack.Enabled = false;
    }

    private void OnNext(object sender, EventArgs e)
    {
      // ProcessCmdKey passes _cmdNext as the sender, so keyboard navigation also gets past this
      // check.
      var btn = sender as Button;

      if (btn != null)
      {

        // These tests run before the index is incremented, so leaving a step reveals its summary
        // line. For example, leaving step 0 shows only the channel line.
        _lblSelChan.Visible = (_wizIndex >= (int)CtrlWiz.Channel);
        _lblSelSampTime.Visible = (_wizIndex >= (int)CtrlWiz.SampleTime);
        _lblSelTrigger.Visible = (_wizIndex >= (int)CtrlWiz.WaitTrigger);

        // The leading spaces keep the text clear of the image each summary label aligns to the
        // left. For example, SelectedIndex 2 gives "<Channel>: 3".
        _lblSelChan.Text = string.Format("      {1}: {0}", _cmbChannel.SelectedIndex + 1, CfmOps.RM.GetString("CQS_Channel"));
        _lblSelSampTime.Text = string.Format("      {1}: {0} seconds", _numSampleTime.Value.ToString(), CfmOps.RM.GetString("CQS_WizEnterTime"));
        _lblSelTrigger.Text = _chkTrigger.Checked ? ("      " + CfmOps.RM.GetString("CQS_WizWaitTrigger")) : ("      " + CfmOps.RM.GetString("CQS_WizStartImmediate"));

        ++_wizIndex;
        // Moving onto step 3 (Start) disables Next, and any earlier step enables Back.
        if (_wizIndex < (int)CtrlWiz.CtrlCount - 1)
        {
          _cmdBack.Enabled = true;
        }
        else
        {
          btn.Enabled = false;
        }

        SetWizardPanel();
      }
    }

    /// <summary>
    /// Back one step on the wizard
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnBack(object sender, EventArgs e)
    {
      Button btn = sender as Button;

      if (btn != null)
      {
        _wizIndex--;

        if (_wizIndex < 0)
        {
          _wizIndex = 0;
        }
        SetWizardPanel();
        _cmdNext.Enabled = true;
        // Back is disabled only on the first step.
        btn.Enabled = (_wizIndex != 0);
      }
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // Once Next is disabled on the Start step, Enter or Right runs OnStart instead.
      if (keyData == Keys.Enter || keyData == Keys.Return || keyData == Keys.Right)
      {
        if (_cmdNext.Enabled)
        {
          OnNext(_cmdNext, null);
        }
        else
        {
          OnStart(null, null);
        }
        return true;
      }
      else if (keyData == Keys.Left)
      {
        // OnBack clamps the index at 0, so pressing Left on the first step only redraws it.
        OnBack(_cmdBack, null);
        return true;
      }
      else
      {
        return base.ProcessCmdKey(ref msg, keyData);
      }

    }
    private void OnStart(object sender, EventArgs e)
    {
      // Converts the zero-based selection back to a 1-based channel, so an empty selection yields
      // 0.
      Channel = this._cmbChannel.SelectedIndex + 1;
      SampleTime = (int)_numSampleTime.Value;
      WaitTrigger = _chkTrigger.Checked;
      // Setting DialogResult closes a form shown with ShowDialog and hands the result to the
      // caller.
      DialogResult = DialogResult.OK;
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
    /// Step panels start hidden and are shown one at a time by SetWizardPanel. Start, Next and Back
    /// are wired to their handlers here, and _btnCancel, as the CancelButton, also answers the
    /// Escape key.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RealtimeWizard));
      this._lblInstructions = new System.Windows.Forms.Label();
      this._panTitle = new System.Windows.Forms.Panel();
      this._panStep1 = new System.Windows.Forms.Panel();
      this.pictureBox3 = new System.Windows.Forms.PictureBox();
      this._lblChannel = new System.Windows.Forms.Label();
      this._cmbChannel = new System.Windows.Forms.ComboBox();
      this._panStep2 = new System.Windows.Forms.Panel();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this._numSampleTime = new System.Windows.Forms.NumericUpDown();
      this._unitSampleTime = new System.Windows.Forms.Label();
      this._lblSampleTime = new System.Windows.Forms.Label();
      this._panStep3 = new System.Windows.Forms.Panel();
      this.pictureBox2 = new System.Windows.Forms.PictureBox();
      this._chkTrigger = new System.Windows.Forms.CheckBox();
      this._panStep4 = new System.Windows.Forms.Panel();
      this._btnStart = new System.Windows.Forms.Button();
      this.panel1 = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this._lblSelTrigger = new System.Windows.Forms.Label();
      this._lblSelSampTime = new System.Windows.Forms.Label();
      this._lblSelChan = new System.Windows.Forms.Label();
      this._lblDescription = new System.Windows.Forms.Label();
      this._btnCancel = new System.Windows.Forms.Button();
      this._cmdBack = new System.Windows.Forms.Button();
      this._cmdNext = new System.Windows.Forms.Button();
      this._panTitle.SuspendLayout();
      this._panStep1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
      this._panStep2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._numSampleTime)).BeginInit();
      this._panStep3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
      this._panStep4.SuspendLayout();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.SuspendLayout();
      //
      // _lblInstructions
      //
      this._lblInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this._lblInstructions.Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._lblInstructions.ForeColor = System.Drawing.Color.White;
      this._lblInstructions.Location = new System.Drawing.Point(8, 0);
      this._lblInstructions.Name = "_lblInstructions";
      this._lblInstructions.Size = new System.Drawing.Size(535, 33);
      this._lblInstructions.TabIndex = 7;
      this._lblInstructions.Text = "label1";
      this._lblInstructions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // _panTitle
      //
      this._panTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this._panTitle.BackColor = System.Drawing.Color.SteelBlue;
      this._panTitle.Controls.Add(this._lblInstructions);
      this._panTitle.Location = new System.Drawing.Point(0, 12);
      this._panTitle.Name = "_panTitle";
      this._panTitle.Size = new System.Drawing.Size(556, 34);
      this._panTitle.TabIndex = 9;
      //
      // _panStep1
      //
      this._panStep1.Controls.Add(this.pictureBox3);
      this._panStep1.Controls.Add(this._lblChannel);
      this._panStep1.Controls.Add(this._cmbChannel);
      this._panStep1.Location = new System.Drawing.Point(14, 47);
      this._panStep1.Name = "_panStep1";
      this._panStep1.Size = new System.Drawing.Size(152, 126);
      this._panStep1.TabIndex = 10;
      this._panStep1.Visible = false;
      //
      // pictureBox3
      //
      this.pictureBox3.Image = global::Talrenix.Cqs.Properties.Resources.connect_icon;
      this.pictureBox3.Location = new System.Drawing.Point(16, 71);
      this.pictureBox3.Name = "pictureBox3";
      this.pictureBox3.Size = new System.Drawing.Size(50, 47);
      this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.pictureBox3.TabIndex = 3;
      this.pictureBox3.TabStop = false;
      //
      // _lblChannel
      //
      this._lblChannel.AutoSize = true;
      this._lblChannel.Location = new System.Drawing.Point(3, 17);
      this._lblChannel.Name = "_lblChannel";
      this._lblChannel.Size = new System.Drawing.Size(70, 23);
      this._lblChannel.TabIndex = 2;
      this._lblChannel.Text = "Channel";
      //
      // _cmbChannel
      //
      this._cmbChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._cmbChannel.FormattingEnabled = true;
      this._cmbChannel.Location = new System.Drawing.Point(3, 38);
      this._cmbChannel.Name = "_cmbChannel";
      this._cmbChannel.Size = new System.Drawing.Size(140, 30);
      this._cmbChannel.TabIndex = 1;
      //
      // _panStep2
      //
      this._panStep2.Controls.Add(this.pictureBox1);
      this._panStep2.Controls.Add(this._numSampleTime);
      this._panStep2.Controls.Add(this._unitSampleTime);
      this._panStep2.Controls.Add(this._lblSampleTime);
      this._panStep2.Location = new System.Drawing.Point(29, 17);
      this._panStep2.Name = "_panStep2";
      this._panStep2.Size = new System.Drawing.Size(134, 126);
      this._panStep2.TabIndex = 11;
      this._panStep2.Visible = false;
      //
      // pictureBox1
      //
      this.pictureBox1.Image = global::Talrenix.Cqs.Properties.Resources.chronometer_icon48;
      this.pictureBox1.Location = new System.Drawing.Point(9, 68);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(71, 55);
      this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.pictureBox1.TabIndex = 11;
      this.pictureBox1.TabStop = false;
      //
      // _numSampleTime
      //
      this._numSampleTime.Location = new System.Drawing.Point(6, 39);
      this._numSampleTime.Name = "_numSampleTime";
      this._numSampleTime.Size = new System.Drawing.Size(87, 26);
      this._numSampleTime.TabIndex = 9;
      //
      // _unitSampleTime
      //
      this._unitSampleTime.AutoSize = true;
      this._unitSampleTime.Location = new System.Drawing.Point(99, 41);
      this._unitSampleTime.Name = "_unitSampleTime";
      this._unitSampleTime.Size = new System.Drawing.Size(18, 23);
      this._unitSampleTime.TabIndex = 10;
      this._unitSampleTime.Text = "s";
      //
      // _lblSampleTime
      //
      this._lblSampleTime.AutoSize = true;
      this._lblSampleTime.Location = new System.Drawing.Point(3, 21);
      this._lblSampleTime.Name = "_lblSampleTime";
      this._lblSampleTime.Size = new System.Drawing.Size(106, 23);
      this._lblSampleTime.TabIndex = 3;
      this._lblSampleTime.Text = "Sample Time";
      //
      // _panStep3
      //
      this._panStep3.Controls.Add(this.pictureBox2);
      this._panStep3.Controls.Add(this._chkTrigger);
      this._panStep3.Location = new System.Drawing.Point(20, 29);
      this._panStep3.Name = "_panStep3";
      this._panStep3.Size = new System.Drawing.Size(131, 121);
      this._panStep3.TabIndex = 12;
      this._panStep3.Visible = false;
      //
      // pictureBox2
      //
      this.pictureBox2.Image = global::Talrenix.Cqs.Properties.Resources.wait_icon;
      this.pictureBox2.Location = new System.Drawing.Point(9, 70);
      this.pictureBox2.Name = "pictureBox2";
      this.pictureBox2.Size = new System.Drawing.Size(62, 48);
      this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.pictureBox2.TabIndex = 15;
      this.pictureBox2.TabStop = false;
      //
      // _chkTrigger
      //
      this._chkTrigger.AutoSize = true;
      this._chkTrigger.Checked = true;
      this._chkTrigger.CheckState = System.Windows.Forms.CheckState.Checked;
      this._chkTrigger.Location = new System.Drawing.Point(3, 39);
      this._chkTrigger.Name = "_chkTrigger";
      this._chkTrigger.Size = new System.Drawing.Size(153, 27);
      this._chkTrigger.TabIndex = 14;
      this._chkTrigger.Text = "Wait for Trigger";
      this._chkTrigger.UseVisualStyleBackColor = true;
      //
      // _panStep4
      //
      this._panStep4.Controls.Add(this._btnStart);
      this._panStep4.Location = new System.Drawing.Point(41, 4);
      this._panStep4.Name = "_panStep4";
      this._panStep4.Size = new System.Drawing.Size(125, 110);
      this._panStep4.TabIndex = 13;
      this._panStep4.Visible = false;
      //
      // _btnStart
      //
      this._btnStart.Image = global::Talrenix.Cqs.Properties.Resources.arrow_right_go;
      this._btnStart.Location = new System.Drawing.Point(3, 43);
      this._btnStart.Name = "_btnStart";
      this._btnStart.Size = new System.Drawing.Size(89, 59);
      this._btnStart.TabIndex = 13;
      this._btnStart.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
      this._btnStart.UseVisualStyleBackColor = true;
      this._btnStart.Click += new System.EventHandler(this.OnStart);
      //
      // panel1
      //
      this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.panel1.Controls.Add(this._panStep3);
      this.panel1.Controls.Add(this._panStep1);
      this.panel1.Controls.Add(this._panStep4);
      this.panel1.Controls.Add(this._panStep2);
      this.panel1.Controls.Add(this.panel2);
      this.panel1.Location = new System.Drawing.Point(45, 51);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(498, 168);
      this.panel1.TabIndex = 14;
      //
      // panel2
      //
      this.panel2.Controls.Add(this._lblSelTrigger);
      this.panel2.Controls.Add(this._lblSelSampTime);
      this.panel2.Controls.Add(this._lblSelChan);
      this.panel2.Controls.Add(this._lblDescription);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
      this.panel2.Location = new System.Drawing.Point(201, 0);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(297, 168);
      this.panel2.TabIndex = 15;
      //
      // _lblSelTrigger
      //
      this._lblSelTrigger.AutoSize = true;
      this._lblSelTrigger.Image = ((System.Drawing.Image)(resources.GetObject("_lblSelTrigger.Image")));
      this._lblSelTrigger.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this._lblSelTrigger.Location = new System.Drawing.Point(10, 132);
      this._lblSelTrigger.Name = "_lblSelTrigger";
      this._lblSelTrigger.Size = new System.Drawing.Size(121, 23);
      this._lblSelTrigger.TabIndex = 17;
      this._lblSelTrigger.Text = "_chkSelTrigger";
      this._lblSelTrigger.Visible = false;
      //
      // _lblSelSampTime
      //
      this._lblSelSampTime.AutoSize = true;
      this._lblSelSampTime.Image = ((System.Drawing.Image)(resources.GetObject("_lblSelSampTime.Image")));
      this._lblSelSampTime.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this._lblSelSampTime.Location = new System.Drawing.Point(10, 114);
      this._lblSelSampTime.Name = "_lblSelSampTime";
      this._lblSelSampTime.Size = new System.Drawing.Size(137, 23);
      this._lblSelSampTime.TabIndex = 16;
      this._lblSelSampTime.Text = "_lblSelSampTime";
      this._lblSelSampTime.Visible = false;
      //
      // _lblSelChan
      //
      this._lblSelChan.AutoSize = true;
      this._lblSelChan.Image = global::Talrenix.Cqs.Properties.Resources.tick;
      this._lblSelChan.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this._lblSelChan.Location = new System.Drawing.Point(10, 96);
      this._lblSelChan.Name = "_lblSelChan";
      this._lblSelChan.Size = new System.Drawing.Size(97, 23);
      this._lblSelChan.TabIndex = 15;
      this._lblSelChan.Text = "_lblSelChan";
      this._lblSelChan.Visible = false;
      //
      // _lblDescription
      //
      this._lblDescription.Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._lblDescription.ForeColor = System.Drawing.Color.SteelBlue;
      this._lblDescription.Location = new System.Drawing.Point(5, 14);
      this._lblDescription.Name = "_lblDescription";
      this._lblDescription.Size = new System.Drawing.Size(289, 71);
      this._lblDescription.TabIndex = 14;
      this._lblDescription.Text = "Description";
      this._lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // _btnCancel
      //
      this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this._btnCancel.FlatAppearance.BorderSize = 0;
      this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this._btnCancel.Image = global::Talrenix.Cqs.Properties.Resources.Cancel_24;
      this._btnCancel.Location = new System.Drawing.Point(495, 220);
      this._btnCancel.Name = "_btnCancel";
      this._btnCancel.Size = new System.Drawing.Size(48, 50);
      this._btnCancel.TabIndex = 15;
      this._btnCancel.UseVisualStyleBackColor = true;
      //
      // _cmdBack
      //
      this._cmdBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._cmdBack.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this._cmdBack.FlatAppearance.BorderSize = 0;
      this._cmdBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this._cmdBack.Image = global::Talrenix.Cqs.Properties.Resources.arrow_go_back;
      this._cmdBack.Location = new System.Drawing.Point(203, 226);
      this._cmdBack.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this._cmdBack.Name = "_cmdBack";
      this._cmdBack.Size = new System.Drawing.Size(71, 38);
      this._cmdBack.TabIndex = 8;
      this._cmdBack.UseVisualStyleBackColor = true;
      this._cmdBack.Click += new System.EventHandler(this.OnBack);
      //
      // _cmdNext
      //
      this._cmdNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._cmdNext.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this._cmdNext.FlatAppearance.BorderSize = 0;
      this._cmdNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this._cmdNext.Image = global::Talrenix.Cqs.Properties.Resources.arrow_go_next;
      this._cmdNext.Location = new System.Drawing.Point(280, 226);
      this._cmdNext.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this._cmdNext.Name = "_cmdNext";
      this._cmdNext.Size = new System.Drawing.Size(71, 38);
      this._cmdNext.TabIndex = 6;
      this._cmdNext.UseVisualStyleBackColor = false;
      this._cmdNext.Click += new System.EventHandler(this.OnNext);
      //
      // RealtimeWizard
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 22F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.CancelButton = this._btnCancel;
      this.ClientSize = new System.Drawing.Size(555, 277);
      this.Controls.Add(this._btnCancel);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this._panTitle);
      this.Controls.Add(this._cmdBack);
      this.Controls.Add(this._cmdNext);
      this.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "RealtimeWizard";
      this.Text = "Realtime Wizard";
      this.TopMost = true;
      this._panTitle.ResumeLayout(false);
      this._panStep1.ResumeLayout(false);
      this._panStep1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
      this._panStep2.ResumeLayout(false);
      this._panStep2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._numSampleTime)).EndInit();
      this._panStep3.ResumeLayout(false);
      this._panStep3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
      this._panStep4.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.ResumeLayout(false);
    }

  }
}
