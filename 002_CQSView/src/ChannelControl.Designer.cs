using System;
using System.Windows.Forms;

using Talrenix.Utilities;
using Talrenix.Imaging;


namespace CQSView
{
  partial class ChannelControl
  {

    protected override void Dispose(bool disposing)
    {
      if (PopupForm != null)
      {
        PopupForm.Dispose();
      }
      _toolTip.RemoveAll();
      _toolTip.Dispose();
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }   // Dispose

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this._groupComment = new System.Windows.Forms.GroupBox();
      this._btnSet = new System.Windows.Forms.Button();
      this._txtComment = new System.Windows.Forms.TextBox();
      this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this._lblProfile = new System.Windows.Forms.Label();
      this._ctrlCounterGraphics = new Talrenix.Cqs.Imaging.CounterGraphicsCtrl();
      this._appTitlePanel = new AppTitlePanel();

      var _commentPanel = new System.Windows.Forms.Panel();
      _commentPanel.SuspendLayout();
      this._groupComment.SuspendLayout();
      this._tableLayoutPanel.SuspendLayout();
      this.SuspendLayout();

      // 
      // _commentPanel
      // 
      _commentPanel.Controls.Add(_appTitlePanel);
      _commentPanel.Controls.Add(_groupComment);
      _commentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      _commentPanel.Location = new System.Drawing.Point(502, 265);
      _commentPanel.Name = "_commentPanel";
      _commentPanel.Size = new System.Drawing.Size(323, 141);
      _commentPanel.TabIndex = 14;
      // 
      // _groupComment
      // 
      this._groupComment.Controls.Add(this._btnSet);
      this._groupComment.Controls.Add(this._txtComment);

      this._groupComment.Font = new System.Drawing.Font(
        "Trebuchet MS", 8.25F, 
        System.Drawing.FontStyle.Regular, 
        System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._groupComment.ForeColor = System.Drawing.SystemColors.HotTrack;
      this._groupComment.Location = new System.Drawing.Point(29, 3);
      this._groupComment.Name = "_groupComment";
      this._groupComment.Padding = new System.Windows.Forms.Padding(5, 5, 65, 5);
      this._groupComment.Size = new System.Drawing.Size(264, 92);
      this._groupComment.TabIndex = 12;
      this._groupComment.TabStop = false;
      this._groupComment.Text = "Comment";
      // 
      // _btnSet
      // 
      this._btnSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._btnSet.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this._btnSet.Image = global::CQSView.Properties.Resources.comment_edit;
      this._btnSet.Location = new System.Drawing.Point(160, 63);
      this._btnSet.Margin = new System.Windows.Forms.Padding(0);
      this._btnSet.Name = "_btnSet";
      this._btnSet.Size = new System.Drawing.Size(96, 24);
      this._btnSet.TabIndex = 4;
      this._btnSet.Text = "Set";
      this._btnSet.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this._btnSet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this._btnSet.UseVisualStyleBackColor = true;
      this._btnSet.Click += new System.EventHandler(this.OnSetComment);
      // 
      // _txtComment
      // 
      this._txtComment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this._txtComment.HideSelection = false;
      this._txtComment.Location = new System.Drawing.Point(5, 18);
      this._txtComment.Margin = new System.Windows.Forms.Padding(0);
      this._txtComment.Multiline = true;
      this._txtComment.Name = "_txtComment";
      this._txtComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this._txtComment.Size = new System.Drawing.Size(251, 42);
      this._txtComment.TabIndex = 2;
      this._txtComment.KeyUp += new System.Windows.Forms.KeyEventHandler(this._txtComment_KeyUp);
      this._txtComment.Leave += new System.EventHandler(this._txtComment_Leave);
      // 
      // _tableLayoutPanel
      // 
      this._tableLayoutPanel.BackColor = System.Drawing.Color.White;
      this._tableLayoutPanel.ColumnCount = 2;
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60.28986F));
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 39.71014F));

      this._tableLayoutPanel.Controls.Add(this._ctrlCounterGraphics, 0, 3);

      this._tableLayoutPanel.Controls.Add(_commentPanel, 1, 2);



      this._tableLayoutPanel.Controls.Add(this._lblProfile, 1, 0);



      this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanel.Font = new System.Drawing.Font(
        "Trebuchet MS", 11.25F, 
        System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
      this._tableLayoutPanel.Name = "_tableLayoutPanel";
      this._tableLayoutPanel.RowCount = 4;
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.74088F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 47.59068F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 29.88186F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.78658F));
      this._tableLayoutPanel.Size = new System.Drawing.Size(828, 492);
      this._tableLayoutPanel.TabIndex = 9;


      // 
      // _lblProfile
      // 
      _lblProfile.BackColor = System.Drawing.Color.LightSteelBlue;
      _lblProfile.Dock = System.Windows.Forms.DockStyle.Fill;
      _lblProfile.Enabled = false;
      _lblProfile.Font = new System.Drawing.Font(
        "Trebuchet MS", 14F, 
        System.Drawing.FontStyle.Regular, 
        System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._lblProfile.Location = new System.Drawing.Point(499, 0);
      this._lblProfile.Margin = new System.Windows.Forms.Padding(0);
      this._lblProfile.Name = "_lblProfile";
      this._lblProfile.Size = new System.Drawing.Size(329, 28);
      this._lblProfile.TabIndex = 17;
      this._lblProfile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

      // 
      // _ctrlCounterGraphics
      // 
      this._ctrlCounterGraphics.CDA_Limit = ((uint)(0u));
      this._tableLayoutPanel.SetColumnSpan(this._ctrlCounterGraphics, 2);
      this._ctrlCounterGraphics.Dock = System.Windows.Forms.DockStyle.Fill;
      this._ctrlCounterGraphics.Font = new System.Drawing.Font("Trebuchet MS", 10.35F);
      this._ctrlCounterGraphics.Location = new System.Drawing.Point(0, 409);
      this._ctrlCounterGraphics.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
      this._ctrlCounterGraphics.Name = "_ctrlCounterGraphics";
      this._ctrlCounterGraphics.SensorUnits = null;
      this._ctrlCounterGraphics.Size = new System.Drawing.Size(828, 83);
      this._ctrlCounterGraphics.TabIndex = 18;
      this._ctrlCounterGraphics.Load += new System.EventHandler(this._ctrlCounterGraphics_Load);
      //
      // _appTitlePanel
      // 

      _appTitlePanel.BackColor = System.Drawing.Color.White;
      _appTitlePanel.Location = new System.Drawing.Point(4, 69);
      _appTitlePanel.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
      _appTitlePanel.Name = "_appTitlePanel";
      _appTitlePanel.Size = new System.Drawing.Size(379, 95);
      _appTitlePanel.TabIndex = 13;

      // 
      // ChannelControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._tableLayoutPanel);
      this.Font = new System.Drawing.Font("Trebuchet MS", 8F);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.MinimumSize = new System.Drawing.Size(450, 200);
      this.Name = "ChannelControl";
      this.Size = new System.Drawing.Size(828, 492);

      _commentPanel.ResumeLayout(false);
      this._groupComment.ResumeLayout(false);
      this._groupComment.PerformLayout();
      this._tableLayoutPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }   // InitializeComponent


    #endregion

    #region Interface Fields (13) 

    private System.ComponentModel.IContainer components;
    private GroupBox _groupComment;
    private Button _btnSet;
    private TextBox _txtComment;
    private TableLayoutPanel _tableLayoutPanel;
    private Talrenix.Cqs.Imaging.CounterGraphicsCtrl _ctrlCounterGraphics;
    private Label _lblProfile;
    private AppTitlePanel _appTitlePanel;

    #endregion
  }
}
