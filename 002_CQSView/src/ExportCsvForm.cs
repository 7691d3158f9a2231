/*
 * The log exporter dialog: the controls for choosing a log file, a target CSV file, the channel and
 * what to export, with the progress of the export. ExportCsvController takes these controls by
 * field name and does the work; the form only lays them out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Talrenix.Cqs.Controls;
using Talrenix.Utilities;

namespace CQSView
{
    public class ExportCsvForm : Form, ITranslatable
    {
        /// <summary>
        /// Starts as a marquee, which shows activity without a known end.
        /// </summary>
        private ProgressBar _progress;
        private Label _lblProgress;
        private Label _lblTargetCsv;
        private Label _lblLogFile;
        private Label _lblProgValue;
        private Label _lblChannel;
        private Button _btnBrowseCsv;
        private Button _btnBrowseLog;
        private Button _btnClose;
        private Button _btnExport;
        private Button _btnCancel;
        private TextBox _txtCsvPath;
        private TextBox _txtLogPath;
        private TextBox _txtChanNum;
        private RadioButton _rdoLogData;
        private RadioButton _rdoCurveData;
        private CheckBox _chkAutoSplit;
        private GroupBox _groupOptions;

        private ExportCsvController _controller;
        /// <summary>
        /// Set once the real disposal starts, so any later Dispose call returns at once.
        /// </summary>
        private bool _disposing;

        public ExportCsvForm(string sourceLog, string initialDir, int channel)
        {
            InitializeComponent();
            Program.SetIcon(this, Properties.Resources.table_save);
            Translate(Program.RM, ResourceManager.CultureInfo);
            // Created after InitializeComponent and Translate, because it takes this form's
            // control fields, which are null before InitializeComponent runs.
            _controller = new ExportCsvController(this, sourceLog, initialDir, channel);
        }

        /// <summary>
        /// The texts the controller does not set.
        /// </summary>
        public void Translate(ResourceManager resources, System.Globalization.CultureInfo culture)
        {
            // Each text comes from the program's resources under its key, in the given culture.
            _lblChannel.Text = resources.GetString("CQS_Channel", culture);
            _rdoCurveData.Text = resources.GetString("CQS_CurveData", culture);
            _btnCancel.Text = resources.GetString("CQS_Cancel", culture);
        }

        // The controller disposes the form from its Close button, and again when the form is disposed.
        // A dialog disposed while it is shown leaves its owner disabled under Mono, so it is closed
        // first and disposed by the caller after ShowDialog; the second call must not start over.
        protected override void Dispose(bool disposing)
        {
            if (_disposing)
                return;
            // Modal is true only while ShowDialog runs; setting DialogResult then ends the dialog,
            // and the caller's later Dispose, made with Modal false, gets past this check.
            if (disposing && Modal)
            {
                DialogResult = DialogResult.Cancel;
                return;
            }
            // Raised before base.Dispose, so a Dispose call reached again from inside it returns
            // immediately.
            _disposing = true;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only lays out the controls: no event handlers are wired here, and most texts stay empty
        /// until the controller and Translate fill them.
        /// </summary>
        private void InitializeComponent()
        {
            _lblLogFile = new Label();
            _txtLogPath = new TextBox();
            _btnBrowseLog = new Button();
            _lblTargetCsv = new Label();
            _txtCsvPath = new TextBox();
            _btnBrowseCsv = new Button();
            _lblChannel = new Label();
            _txtChanNum = new TextBox();
            _groupOptions = new GroupBox();
            _rdoLogData = new RadioButton();
            _rdoCurveData = new RadioButton();
            _chkAutoSplit = new CheckBox();
            _lblProgress = new Label();
            _progress = new ProgressBar();
            _lblProgValue = new Label();
            _btnExport = new Button();
            _btnCancel = new Button();
            _btnClose = new Button();
            _groupOptions.SuspendLayout();
            SuspendLayout();
            // 
            // _lblLogFile
            // 
            _lblLogFile.AutoSize = true;
            _lblLogFile.Location = new Point(12, 15);
            _lblLogFile.Name = "_lblLogFile";
            // 
            // _txtLogPath
            // 
            _txtLogPath.Location = new Point(110, 12);
            _txtLogPath.Name = "_txtLogPath";
            _txtLogPath.ReadOnly = true;
            _txtLogPath.Size = new Size(220, 20);
            _txtLogPath.TabIndex = 0;
            // 
            // _btnBrowseLog
            // 
            _btnBrowseLog.Location = new Point(336, 10);
            _btnBrowseLog.Name = "_btnBrowseLog";
            _btnBrowseLog.Size = new Size(90, 24);
            _btnBrowseLog.TabIndex = 1;
            // 
            // _lblTargetCsv
            // 
            _lblTargetCsv.AutoSize = true;
            _lblTargetCsv.Location = new Point(12, 45);
            _lblTargetCsv.Name = "_lblTargetCsv";
            // 
            // _txtCsvPath
            // 
            _txtCsvPath.Location = new Point(110, 42);
            _txtCsvPath.Name = "_txtCsvPath";
            _txtCsvPath.ReadOnly = true;
            _txtCsvPath.Size = new Size(220, 20);
            _txtCsvPath.TabIndex = 2;
            // 
            // _btnBrowseCsv
            // 
            _btnBrowseCsv.Enabled = false;
            _btnBrowseCsv.Location = new Point(336, 40);
            _btnBrowseCsv.Name = "_btnBrowseCsv";
            _btnBrowseCsv.Size = new Size(90, 24);
            _btnBrowseCsv.TabIndex = 3;
            // 
            // _lblChannel
            // 
            _lblChannel.AutoSize = true;
            _lblChannel.Location = new Point(12, 75);
            _lblChannel.Name = "_lblChannel";
            // 
            // _txtChanNum
            // 
            _txtChanNum.Location = new Point(110, 72);
            _txtChanNum.Name = "_txtChanNum";
            _txtChanNum.Size = new Size(40, 20);
            _txtChanNum.TabIndex = 4;
            // 
            // _rdoLogData
            // 
            _rdoLogData.AutoSize = true;
            _rdoLogData.Checked = true;
            _rdoLogData.Location = new Point(12, 22);
            _rdoLogData.Name = "_rdoLogData";
            _rdoLogData.TabIndex = 0;
            // 
            // _rdoCurveData
            // 
            _rdoCurveData.AutoSize = true;
            _rdoCurveData.Location = new Point(150, 22);
            _rdoCurveData.Name = "_rdoCurveData";
            _rdoCurveData.TabIndex = 1;
            // 
            // _chkAutoSplit
            // 
            _chkAutoSplit.AutoSize = true;
            _chkAutoSplit.Location = new Point(12, 48);
            _chkAutoSplit.Name = "_chkAutoSplit";
            _chkAutoSplit.TabIndex = 2;
            // 
            // _groupOptions
            // 
            _groupOptions.Controls.Add(_rdoLogData);
            _groupOptions.Controls.Add(_rdoCurveData);
            _groupOptions.Controls.Add(_chkAutoSplit);
            _groupOptions.Location = new Point(12, 102);
            _groupOptions.Name = "_groupOptions";
            _groupOptions.Size = new Size(414, 76);
            _groupOptions.TabIndex = 5;
            _groupOptions.TabStop = false;
            // 
            // _lblProgress
            // 
            _lblProgress.AutoSize = true;
            _lblProgress.Location = new Point(12, 190);
            _lblProgress.Name = "_lblProgress";
            // 
            // _progress
            // 
            _progress.Location = new Point(110, 188);
            _progress.Name = "_progress";
            _progress.Size = new Size(180, 18);
            _progress.Style = ProgressBarStyle.Marquee;
            // 
            // _lblProgValue
            // 
            _lblProgValue.AutoSize = true;
            _lblProgValue.Location = new Point(296, 190);
            _lblProgValue.Name = "_lblProgValue";
            // 
            // _btnExport
            // 
            _btnExport.Enabled = false;
            _btnExport.Location = new Point(174, 218);
            _btnExport.Name = "_btnExport";
            _btnExport.Size = new Size(80, 25);
            _btnExport.TabIndex = 6;
            // 
            // _btnCancel
            // 
            _btnCancel.Location = new Point(260, 218);
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Size = new Size(80, 25);
            _btnCancel.TabIndex = 7;
            // 
            // _btnClose
            // 
            _btnClose.Location = new Point(346, 218);
            _btnClose.Name = "_btnClose";
            _btnClose.Size = new Size(80, 25);
            _btnClose.TabIndex = 8;
            // 
            // ExportCsvForm
            // 
            ClientSize = new Size(438, 255);
            Controls.Add(_lblLogFile);
            Controls.Add(_txtLogPath);
            Controls.Add(_btnBrowseLog);
            Controls.Add(_lblTargetCsv);
            Controls.Add(_txtCsvPath);
            Controls.Add(_btnBrowseCsv);
            Controls.Add(_lblChannel);
            Controls.Add(_txtChanNum);
            Controls.Add(_groupOptions);
            Controls.Add(_lblProgress);
            Controls.Add(_progress);
            Controls.Add(_lblProgValue);
            Controls.Add(_btnExport);
            Controls.Add(_btnCancel);
            Controls.Add(_btnClose);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ExportCsvForm";
            ShowInTaskbar = false;
            _groupOptions.ResumeLayout(false);
            _groupOptions.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
