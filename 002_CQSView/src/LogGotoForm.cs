/*
 * Asks where to jump in a log: to a date and hour, or to a record number. The dialog starts on the
 * given date, on the last hour chosen ("HH:00:00", or the date's hour when empty) and on the last
 * record number chosen (-1 = none). SearchByDate tells which of the two the user picked.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Talrenix.Utilities;

namespace CQSView
{
    /// <summary>
    /// Two radio buttons choose between a date-and-hour search and a record-number search, and
    /// OnSearchChanged enables only the inputs of the chosen one. The caller reads the answer
    /// through the properties after the dialog closes with OK. DateSelected and TimeSelected come
    /// from the same date picker, so TimeSelected is always DateSelected plus the chosen hour.
    /// </summary>
    public class LogGotoForm : Form, ITranslatable
    {
        private RadioButton _rdoDate;
        private RadioButton _rdoRecord;
        private DateTimePicker _dtpDate;
        private Label _lblHour;
        private NumericUpDown _numHour;
        private NumericUpDown _numRecord;
        private Button _btnOK;
        private Button _btnCancel;

        public LogGotoForm(DateTime currentDate, string lastTime, int lastRecId)
        {
            InitializeComponent();
            Program.SetIcon(this, Properties.Resources.arrow_right_go);

            DateTime time;
            // lastTime is parsed strictly as 24-hour "HH:mm:ss". For example, "14:00:00" gives 14,
            // while an empty or malformed string falls back to currentDate's hour.
            int hour = DateTime.TryParseExact(lastTime, "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
                ? time.Hour : currentDate.Hour;

            _dtpDate.Value = currentDate.Date;
            _numHour.Value = hour;
            // Only positive ids are applied, so -1 or 0 leave _numRecord at its Minimum of 1.
            // Assigning a value below the Minimum would throw.
            if (lastRecId > 0)
                _numRecord.Value = lastRecId;

            Translate(Program.RM, ResourceManager.CultureInfo);
        }

        public bool SearchByDate
        {
            get { return _rdoDate.Checked; }
            // Each assignment raises CheckedChanged, so OnSearchChanged enables the matching
            // inputs.
            set { _rdoDate.Checked = value; _rdoRecord.Checked = !value; }
        }

        public DateTime DateSelected
        {
            get { return _dtpDate.Value.Date; }
        }

        /// <summary>
        /// The chosen hour on the chosen date; only the hour is meant.
        /// </summary>
        public DateTime TimeSelected
        {
            // For example, 3 May with hour 14 gives 3 May 14:00. _numHour's range of 0 to 23 keeps
            // the result on the same day.
            get { return _dtpDate.Value.Date.AddHours((double)_numHour.Value); }
        }

        public int RecIDSelected
        {
            // The cast is exact because _numRecord keeps no decimal places and its Maximum is
            // int.MaxValue.
            get { return (int)_numRecord.Value; }
        }

        public void Translate(ResourceManager resources, CultureInfo culture)
        {
            Text = resources.GetString("CQS_GotoEntry", culture);
            _rdoDate.Text = resources.GetString("CQS_GotoByDate", culture);
            _lblHour.Text = resources.GetString("CQS_Hour", culture);
            _rdoRecord.Text = resources.GetString("CQS_GotoByRecord", culture);
            _btnOK.Text = resources.GetString("CQS_OK", culture);
            _btnCancel.Text = resources.GetString("CQS_Cancel", culture);
        }

        private void OnSearchChanged(object sender, EventArgs e)
        {
            // Both radios call this handler. It reads their Checked state rather than the sender,
            // so the order of their two events does not matter.
            _dtpDate.Enabled = _numHour.Enabled = _rdoDate.Checked;
            _numRecord.Enabled = _rdoRecord.Checked;
        }

        private void InitializeComponent()
        {
            _rdoDate = new RadioButton();
            _rdoRecord = new RadioButton();
            _dtpDate = new DateTimePicker();
            _lblHour = new Label();
            _numHour = new NumericUpDown();
            _numRecord = new NumericUpDown();
            _btnOK = new Button();
            _btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(_numHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_numRecord)).BeginInit();
            SuspendLayout();
            // 
            // _rdoDate
            // 
            _rdoDate.AutoSize = true;
            _rdoDate.Checked = true;
            _rdoDate.Location = new Point(12, 12);
            _rdoDate.Name = "_rdoDate";
            _rdoDate.TabIndex = 0;
            _rdoDate.CheckedChanged += OnSearchChanged;
            // 
            // _dtpDate
            // 
            _dtpDate.Format = DateTimePickerFormat.Short;
            _dtpDate.Location = new Point(30, 38);
            _dtpDate.Name = "_dtpDate";
            _dtpDate.Size = new Size(120, 20);
            _dtpDate.TabIndex = 1;
            // 
            // _lblHour
            // 
            _lblHour.AutoSize = true;
            _lblHour.Location = new Point(160, 41);
            _lblHour.Name = "_lblHour";
            // 
            // _numHour
            // 
            _numHour.Location = new Point(210, 38);
            _numHour.Maximum = 23;
            _numHour.Name = "_numHour";
            _numHour.Size = new Size(50, 20);
            _numHour.TabIndex = 2;
            // 
            // _rdoRecord
            // 
            _rdoRecord.AutoSize = true;
            _rdoRecord.Location = new Point(12, 70);
            _rdoRecord.Name = "_rdoRecord";
            _rdoRecord.TabIndex = 3;
            _rdoRecord.CheckedChanged += OnSearchChanged;
            // 
            // _numRecord
            // 
            _numRecord.Enabled = false;
            _numRecord.Location = new Point(30, 96);
            _numRecord.Maximum = int.MaxValue;
            _numRecord.Minimum = 1;
            _numRecord.Name = "_numRecord";
            _numRecord.Size = new Size(120, 20);
            _numRecord.TabIndex = 4;
            // 
            // _btnOK
            // 
            _btnOK.DialogResult = DialogResult.OK;
            _btnOK.Location = new Point(104, 132);
            _btnOK.Name = "_btnOK";
            _btnOK.Size = new Size(75, 25);
            _btnOK.TabIndex = 5;
            // 
            // _btnCancel
            // 
            _btnCancel.DialogResult = DialogResult.Cancel;
            _btnCancel.Location = new Point(185, 132);
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Size = new Size(75, 25);
            _btnCancel.TabIndex = 6;
            // 
            // LogGotoForm
            // 
            AcceptButton = _btnOK;
            CancelButton = _btnCancel;
            ClientSize = new Size(272, 169);
            Controls.Add(_rdoDate);
            Controls.Add(_dtpDate);
            Controls.Add(_lblHour);
            Controls.Add(_numHour);
            Controls.Add(_rdoRecord);
            Controls.Add(_numRecord);
            Controls.Add(_btnOK);
            Controls.Add(_btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LogGotoForm";
            ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(_numHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_numRecord)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
