/*
 * Drives a dialog that exports a .cqs log to a CSV file. The user picks a log, and a target name
 * is proposed that does not collide with an existing file. Export then hands both paths, the data
 * choice, the auto-split flag and a channel number to a CqsLogExporter. The exporter's EntryParsed
 * and Finished events update the record counter and restore the buttons. _exporter is nulled on
 * finish or cancel so that late progress events are ignored, and closing during a running export
 * asks for confirmation first.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using Talrenix.Cqs.Library;
using Talrenix.Utilities;
using System.Collections.Generic;
using Talrenix.Communications.Logging;

namespace Talrenix.Cqs.Controls
{
    /// <summary>
    /// A controller for a form that saves the values in a Log (.cqs) file to a CSV file.
    /// </summary>
    public class ExportCsvController : ITranslatable
    {
        private ProgressBar _progress;
        private Label _lblProgress;
        private Button _btnBrowseCsv;
        private Button _btnBrowseLog;
        private Button _btnClose;
        private Button _btnExport;
        private Button _btnCancel;
        private TextBox _txtCsvPath, _txtLogPath, _txtChanNum;
        private Label _lblTargetCsv;
        private Label _lblLogFile;
        private Label _lblProgValue;
        private Label _lblChannel;

        private RadioButton _rdoLogData;
        private RadioButton _rdoCurveData;
        private CheckBox _chkAutoSplit;
        private GroupBox _groupOptions;

        private string _initDir;
        private string _logPath;
        private string _csvPath;

        private List<CqsLogEntry> _entries;

        /// <summary>
        /// Non-null only between Export and either Finished or Cancel; OnCancel, OnClose and the
        /// EntryParsed handler all check it.
        /// </summary>
        private CqsLogExporter _exporter;

        private Control _parent;

        private LogHeader _logHeader;

        #region ExportSuccess
        public event EventHandler LogBegin;
        public event EventHandler LogEnd;
        public event EventHandler ExportSuccess;
        #endregion

        #region init
        public ExportCsvController(Control parent,  string sourceFile, string initDir, int channelNum)
        {
            ReflectionCache.SetFields(this, parent);

            _parent = parent;

            parent.Disposed += OnClose;

            _btnBrowseCsv.Click += OnBrowseCsv;
            _btnBrowseLog.Click += OnBrowseLog;
            _btnClose.Click += OnClose;
            _btnExport.Click += OnExport;
            _btnCancel.Click += OnCancel;

            // Progress widgets and the Cancel button stay hidden until an export starts.
            _lblProgValue.Text = "";
            _lblProgValue.Visible = false;
            _lblProgress.Visible = false;
            _progress.Visible = false;
            _btnCancel.Visible = false;
            _txtChanNum.Text = channelNum.ToString();

            _initDir = initDir;
            if (!string.IsNullOrEmpty(sourceFile))
            {
                _txtLogPath.Text = Path.GetFileName(sourceFile);
                // Path.Combine returns sourceFile unchanged when it is already rooted, so both a
                // bare name and a full path work. The CSV path is not set here, so a target must
                // still be chosen before exporting.
                _logPath = Path.Combine(initDir, sourceFile);
                _btnBrowseCsv.Enabled = _logPath.Length > 0;
            }

            Translate(CfmOps.RM, ResourceManager.CultureInfo);
        }
        #endregion

        #region Controller

        void OnCancel(object sender, EventArgs e)
        {
            if (_exporter != null)
            {
                _exporter.Cancel();
                _progress.Visible = false;
                _btnCancel.Visible = false;
                _btnExport.Enabled = true;
                _exporter = null;
            }
        }

        void OnClose(object sender, EventArgs e)
        {
            // Only a running export needs confirmation; otherwise the parent is disposed at once.
            if (_exporter != null && _exporter.IsRunning)
            {
                // Answering No sets DialogResult to None, which keeps a modal form open, and
                // returns without cancelling the export; the cast requires the parent to be a
                // Form.
                if (MessageBox.Show(CfmOps.RM.GetString("EX_msgExporting"), "", 
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
                        MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    ((Form)_parent).DialogResult = DialogResult.None;
                    return;
                }

                _exporter.Cancel();
            }

            _parent.Dispose();
        }

        void OnExport(object sender, EventArgs e)
        {
            // Disabled first so that a second click cannot start another exporter. It is
            // re-enabled on the missing-path branch, in Finished, and in OnCancel.
            _btnExport.Enabled = false;

            if (string.IsNullOrEmpty(_logPath) || string.IsNullOrEmpty(_csvPath))
            {
                MessageBox.Show(CfmOps.RM.GetString("EX_msgNoPaths"), 
                    "CQSView", MessageBoxButtons.OK, 
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

                _btnExport.Enabled = true;
            }
            else
            {
                _progress.Visible = true;
                _lblProgValue.Visible = true;
                _lblProgress.Visible = true;
                _btnCancel.Visible = true;

                _exporter = new CqsLogExporter(_logPath, _csvPath, _entries, _logHeader, _parent);

                // The record label is read once and reused for every update; for example,
                // CurrentIndex 1200 shows "1200" followed by a space and that text.
                string recs = CfmOps.RM.GetString("EX_records");

                _exporter.EntryParsed += delegate {

                    // The null check drops updates that arrive after Cancel or Finished has
                    // released the exporter.
                    if (_exporter != null)
                    {
                        _lblProgValue.Text = string.Format("{0} {1}", _exporter.CurrentIndex, recs);
                    }
                };

                _exporter.Finished += delegate
                {
                    _progress.Visible = false;
                    _btnCancel.Visible = false;
                    MessageBox.Show(CfmOps.RM.GetString("EX_msgSuccess"), 
                        "CQSView", MessageBoxButtons.OK, 
                        MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    _btnExport.Enabled = true;
                    _exporter = null;

                    if (ExportSuccess != null)
                    {
                        // Raised with a null sender and null args, so subscribers cannot tell
                        // which controller finished.
                        ExportSuccess(null, null);
                    }

                    // Opening the target folder is best-effort; any failure is swallowed so that a
                    // completed export is not reported as an error.
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(_csvPath))
                        {
                            Stubs.Shell.OpenFolder(Path.GetDirectoryName(_csvPath));
                        }
                    }
                    catch { }
                };

                int chanNo;
                // Empty or non-numeric text falls back to channel 1 and rewrites the box, so "abc"
                // becomes "1"; valid text is parsed a second time below.
                if (string.IsNullOrWhiteSpace(_txtChanNum.Text) || !int.TryParse(_txtChanNum.Text, out chanNo))
                {
                    _txtChanNum.Text = "1";
                    chanNo = 1;
                }
                else
                {
                    chanNo = int.Parse(_txtChanNum.Text);
                    
                }

                // Zero is also mapped to 1, but the box keeps showing 0; negative numbers pass
                // through unchanged.
                if (chanNo == 0) chanNo = 1;

                _exporter.Start(_rdoLogData.Checked, _chkAutoSplit.Checked, chanNo);
            }
        }

        void OnBrowseLog(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.InitialDirectory = _initDir;
                dlg.Filter = "CQSView Log File|*.cqs";

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    _logPath = dlg.FileName;
                    _btnBrowseCsv.Enabled = _logPath.Length > 0;
                    string dir = Path.GetDirectoryName(_logPath);
                    string fileName = Path.GetFileNameWithoutExtension(_logPath);

                    _txtLogPath.Text = fileName;
                    // Counts existing CSVs whose names start with the log name to choose a free
                    // target. With run.cqs, run.csv and run(1).csv, files.Length is 2 and the
                    // target is run(2).csv. If that exists too, the loop tries run(3).csv and so
                    // on until File.Exists is false.
                    string[] files = Directory.GetFiles(dir, fileName + "*.csv");

                    string targ = fileName + ".csv";
                    if (files.Length > 0)
                    {
                        // The wildcard also matches names such as runner.csv, which only raises
                        // the starting number.
                        targ = string.Format("{0}({1}).csv", fileName, files.Length);
                    }
                    for (int n = files.Length + 1; File.Exists(Path.Combine(dir, targ)); n++)
                        targ = string.Format("{0}({1}).csv", fileName, n);
                    _csvPath = Path.Combine(dir, targ);
                    _txtCsvPath.Text = targ;
                    _btnExport.Enabled = true;
                }
            }
        }

        void OnBrowseCsv(object sender, EventArgs e)
        {
            using (var dlg = new SaveFileDialog())
            {
                dlg.Filter = "Comma Separated Value|*.csv";

                dlg.FileName = Path.GetFileNameWithoutExtension(_txtLogPath.Text) + ".csv";
                // Set before the dialog opens, so even if the user cancels, _csvPath points at the
                // suggested name in the log's folder.
                _csvPath = Path.Combine(Path.GetDirectoryName(_logPath), dlg.FileName);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    _csvPath = dlg.FileName;
                    // Only the file name is shown; the full chosen path stays in _csvPath.
                    _txtCsvPath.Text = Path.GetFileName(_csvPath);
                    _btnExport.Enabled = true;
                }
            }
        }
        #endregion

        #region ITranslatable Members

        public void Translate(ResourceManager resources, System.Globalization.CultureInfo culture)
        {
            // Captions come from resource keys, and the Save As caption gets an ellipsis appended.
            _btnBrowseCsv.Text = resources.GetString("CQS_SaveAs", culture) + "...";
            _btnBrowseLog.Text = resources.GetString("CQS_Browse");
            _btnClose.Text = resources.GetString("CQS_Close");
            _btnExport.Text = resources.GetString("CQS_Export");
            _lblLogFile.Text = resources.GetString("CQS_LogFile");
            _lblProgress.Text = resources.GetString("CQS_Progress");
            _lblTargetCsv.Text = resources.GetString("CQS_TargetCsvFile");
            _groupOptions.Text = resources.GetString("CQS_DataToExport");
            _rdoLogData.Text = resources.GetString("CQS_LogData");
            _chkAutoSplit.Text = resources.GetString("CQS_AutoSplit");
            _parent.Text = resources.GetString("CQS_LogExporter");
        }
        #endregion
    }
}
