/*
 * Shows one channel's latest result as a compact popup tile: a happy or sad face, a contact-time
 * bar against its threshold limit, the profile name and a connection icon. The constructor
 * subscribes to the channel's parse events. Each parsed curve recolors the face, starts a short
 * white flash driven by a timer, and invalidates the bar panel, whose paint handler rereads the
 * channel's memory and redraws. Handlers that may be raised off the UI thread re-post themselves
 * with BeginInvoke. Disposing the channel disposes the tile, and the expand button leaves popup
 * mode through the program's shared settings.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Utilities;
using Talrenix.Cqs.Interop2;
using Talrenix.Imaging;
using Talrenix.Communications;

namespace CQSView
{
    public partial class MiniView : UserControl, Talrenix.PcControls.IPopupControl
    {
        //--------------------------------------------------------------------
        // Data
        //--------------------------------------------------------------------
        private CqsChannel _channel = null;
        private bool _isOtherSize = false;
        private bool _flashToggle = false;
        private Timer _flashTimer = new Timer();
        /// <summary>
        /// Face color chosen by the last result; the flash alternates white with it and always ends
        /// on it.
        /// </summary>
        private Color _defaultColor;
        private int _flashCount = 0;
        private const int FLASH_MAX = 1;

        //--------------------------------------------------------------------
        // Events
        //--------------------------------------------------------------------
        public event EventHandler Expanded;
        public event EventHandler OtherSizeChanged;

        //--------------------------------------------------------------------
        // Popup control
        //--------------------------------------------------------------------
        public CqsChannel CqsChannel
        {
            get { return _channel; }
        } // CqsChannel

        public bool IsOtherSize
        {
            get { return _isOtherSize; }
        } // IsOtherSize

        public UserControl Control
        {
            get { return this; }
        } // Control

        public bool ButtonsVisible
        {
            // Part of the popup interface; this tile has no button row, so the getter reports
            // false and the setter does nothing.
            get { return false; }
            set { }
        } // ButtonsVisible

        public void SetProfileName(string profName)
        {
        } // SetProfileName

        public void ShowLockButton(bool fShow)
        {
        } // ShowLockButton

        public void SetOpacity(double value)
        {
        } // SetOpacity

        public Color ContainerBackColor
        {
            get { return this.BackColor; }
            set { this.BackColor = value; }
        } // ContainerBackColor

        //--------------------------------------------------------------------
        // Construction
        //--------------------------------------------------------------------
        public MiniView(CqsChannel channel)
        {
            InitializeComponent();
            Translate();

            _channel = channel;
            _channel.Disposed += new EventHandler(OnCfmChannelDisposed);
            _panHRTol.Paint += OnPanHRTol_Paint;
            _lblProfile.Paint += OnProfileLabelPaint;

            _channel.CqsModel.StatusPoll += CfmModel_StatusPoll;
            _channel.ObjectParsedInvoked += ObjectParsedInvoked;
            _channel.ObjectParsed += ObjectParsed;
            // Passing no value makes the handler fall back to the channel's stored run curve, so
            // an existing result shows as soon as the tile is built; with none stored it returns
            // without drawing.
            ObjectParsedInvoked(null, null);
            UpdatedProfileTitle(channel.ProfileName);

            // Writes the border style into the shared settings, where OnHideBorder later reads it
            // when restyling the parent form.
            if (Program.Settings.HidePopupBorder)
                Program.Settings.PopupBorderStyle = FormBorderStyle.None;
            else
                Program.Settings.PopupBorderStyle = FormBorderStyle.SizableToolWindow;

            _flashTimer.Interval = 150;
            _flashTimer.Enabled = false;
            _flashTimer.Tick += new EventHandler(OnFlashTimer_Tick);
        } // constructor

        void OnFlashTimer_Tick(object sender, EventArgs e)
        {
            FlashFace();
        } // OnFlashTimer_Tick

        /// <summary>
        /// Example from a fresh start (toggle false, count 0): the direct call turns the face white
        /// and sets count to 1. The first tick restores the default color and sets count to 2. The
        /// second tick turns it white, finds 2 above FLASH_MAX, restores the default color, stops
        /// the timer and resets the count.
        /// </summary>
        void FlashFace()
        {
            _flashToggle = ! _flashToggle;
            _picFace.BackColor = _flashToggle ? Color.White : _defaultColor;
            if (_flashCount > FLASH_MAX)
            {
                _picFace.BackColor = _defaultColor;
                _flashTimer.Stop();
                _flashCount = 0;
            }
            else
                ++_flashCount;
        } // FlashFace

		public void UpdatedProfileTitle(string profileName)
		{
			// Can be called from a non-UI thread; it re-posts itself to the UI thread and returns,
			// so the label is only touched there.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(() => UpdatedProfileTitle(profileName)));
				return;
			} // if

			// A null or empty name shows the localized no-profile text and disables the label,
			// which the paint handler then draws in gray.
			bool fExists = !string.IsNullOrEmpty(profileName);
			string s;
			if (!fExists)
				s = Program.RM.GetString("CQS_NoCurrentProfile");
			else
				s = string.Format("{0}", profileName);

			_lblProfile.Text = s;
			_lblProfile.Enabled = fExists;
		} // UpdatedProfileTitle

		/// <summary>
		/// Replaces the label's default painting with a horizontal white-to-color gradient and
		/// centered text: enabled labels fade to the logo blue with black text, disabled ones fade
		/// to gray with gray text.
		/// </summary>
		private void OnProfileLabelPaint(object sender, PaintEventArgs e)
		{
			Label lbl = sender as Label;
			if (lbl != null)
			{
				Color c1, c2, foreColor;
				if (lbl.Enabled)
				{
					c1 = Color.White;
					c2 = Util.LogoBlue();
					foreColor = Color.Black;
				}
				else
				{
					c1 = Color.White;
					c2 = Color.Gray;
					foreColor = Color.Gray;
				}
				Rectangle rc = lbl.ClientRectangle;
				using (var lgb = new LinearGradientBrush(rc, c1, c2, 0f, false))
					e.Graphics.FillRectangle(lgb, rc);
				using (var brush = new SolidBrush(foreColor))
					e.Graphics.DrawString(lbl.Text, lbl.Font, brush, rc, ImagingOps.MiddleCenter);
			}
		} // OnProfileLabelPaint

		/// <summary>
		/// Only an ICurveResponse value is used; anything else, including null, falls back to the
		/// channel's stored run curve.
		/// </summary>
		private void ObjectParsedInvoked(object sender, object value)
		{
			ICurveResponse cr = value as ICurveResponse;
			if (cr == null)
			{
				cr = _channel.Memory.RunCurve;
				if (cr == null)
					return;
			}

			// Order matters: UpdateGraphics sets the default color and starts the timer before
			// FlashFace takes the first step, and the invalidate repaints the bar from current
			// memory.
			UpdateGraphics(cr);
			FlashFace();
			_panHRTol.Invalidate();
		} // ObjectParsedInvoked

		private void ObjectParsed(object sender, object value)
		{
			UpdateStatus(_channel.IsSensorConnected());
		} // ObjectParsed

		public void UpdateStatus(bool isConnected)
		{
			// Marshals to the UI thread only once the handle exists, since BeginInvoke needs a
			// window handle.
			if (this.InvokeRequired && this.IsHandleCreated)
			{
				this.BeginInvoke(new MethodInvoker(() => UpdateStatus(isConnected)));
				return;
			} // if

			_picConnStatus.Image = isConnected ? Properties.Resources.Connected : Properties.Resources.NotConnected;
		} // UpdateStatus

		private void Translate()
		{
		}

		private void UpdateGraphics(ICurveResponse response)
		{
			if (response != null)
			{
				// A result within the upper limit shows the happy face on lime; any other result
				// shows the sad face on red.
				if (CfmOps.GetTestResult(TestResult.InUpperEccLimit, response.TestResult))
				{
					_picFace.Image = Properties.Resources.FaceHappy;
					_picFace.BackColor = Color.Lime;
				}
				else
				{
					_picFace.Image = Properties.Resources.FaceSad;
					_picFace.BackColor = Color.Red;
				}
				_defaultColor = _picFace.BackColor;
				_flashTimer.Start();
			} // if
		} // UpdatedGraphics

		private void CfmModel_StatusPoll(object sender, PollStatus value)
		{
		} // CfmModel_StatusPoll

		private void OnMiniCurveResize(object sender, EventArgs e)
		{
			_panHRTol.Invalidate();
		} // OnMiniCurveResize

		public override string ToString()
		{
			return _channel.ToString();
		} // ToString

		/// <summary>
		/// Ties the tile's lifetime to its channel.
		/// </summary>
		private void OnCfmChannelDisposed(object sender, EventArgs e)
		{
			this.Dispose();
		} // OnCfmChannelDisposed

		private void OnExpand(object sender, EventArgs e)
		{
			// In tray mode the main view is opened and the method returns without raising
			// Expanded. Otherwise popup mode is switched off, popups are hidden, the setting is
			// saved and, when interop is active, the change is announced before Expanded is
			// raised.
			if (Program.Settings.MinimizeToSystemTray)
			{
				Program.OpenCQSView();
				return;
			}
			else
			{
				Program.FormMain.WindowState = FormWindowState.Normal;
				Program.FormMain.BringToFront();
				Program.ShowAllPopups(show: false);
				Program.Settings.IsPopupModeEnabled = false;
				Program.Settings.Save();
				if (CqsViewRegistry.Interop2)
					Interop2.TriggerEvent(EventCode.PopupModeStatus, "");
			} // else
			if (Expanded != null)
				Expanded(this, e);
		} // OnExpand

	  /// <summary>
	  /// Walks up to the control whose parent has no parent and returns it as a Form; returns null
	  /// when the control has no parent or the top-level control is not a Form.
	  /// </summary>
	  private Form GetParentForm(Control c)
	  {
		if (c.Parent != null)
		{
		  if (c.Parent.Parent == null)
			return (c.Parent as Form);
		  else
			return GetParentForm(c.Parent);
		} // if
		return null;
	  } // GetParentForm

	  private void OnHideBorder(object sender, EventArgs e)
	  {
		Form f = GetParentForm(this);
		if (f != null)
		{
		  // The size is captured and reapplied so the form keeps its size across the border
		  // change.
		  Size size = f.Size;
		  f.FormBorderStyle = Program.Settings.PopupBorderStyle;
		  f.Size = size;
		} // if
		Program.Settings.Save();
	  } // OnHideBorder

	  /// <summary>
	  /// Draws the contact-time bar on the panel and updates the value and limit labels; with no
	  /// curve or no settings it shows No Data and draws nothing, because max stays 0.
	  /// </summary>
	  private void UpdateTolPanel(object sender, PaintEventArgs e, ICurveResponse capture, IChannelSettings cs)
	  {
		Panel pan = sender as Panel;
		if (pan != null)
		{
		  var outlinePen = new Pen(Color.Black, 2);
		  var tolColor = Color.Red;
		  var inTolColor = Color.LimeGreen;

		    SolidBrush sb = null;
			float value = 0.0f;
			float limit = 0.0f;
			float max = 0.0f;
			if (capture != null && cs != null)
			{
				if (CfmOps.GetTestResult(TestResult.InUpperEccLimit, capture.TestResult))
					sb = new SolidBrush(inTolColor);
				else
					sb = new SolidBrush(tolColor);

			// Values are stored in tenths: a ContactTime of 450 gives 45.0% and a ThresholdLimit
			// of 500 gives 50.0%.
			value = capture.ContactTime / 10f; // HR %
			limit = cs.ThresholdLimit / 10f;   // HR% Limit
			// The scale tops out 20% above the limit, so a 50.0% limit gives 60.0% at full height.
			max = limit + (limit * 0.2f); // HR range: 0-120% of limit; HR% Limit
			_lblThreshLimit.Text = string.Format("{0:F1}% Limit", limit);
			_lblContactTime.Text = string.Format("{0:F1}%", value);

		} // if
		else
		{
			_lblThreshLimit.Text = "";
			_lblContactTime.Text = "No" + Environment.NewLine + "Data";
		} // else

		Graphics g = e.Graphics;
		float height = pan.Height;
		// ratio of the max value to the panel height
		float heightToMax = max / height;

		// Example: on a 144-pixel panel with max 60, heightToMax is 60/144; a 45.0% value gives a
		// bar 108 pixels tall starting at y 36, and a 50.0% limit puts the marker at y 24. The max
		// check keeps the zero ratio of the no-data case out of the division.
		if (sb != null && max > 0)
		  g.FillRectangle(sb, 0, height - value / heightToMax, pan.Width, value / heightToMax);

		// put the marker at the threshold limit, measured from the panel bottom.
		if (max > 0)
		  lblMarker.Location = new Point (0, (int)(height - limit / heightToMax));

		if (sb != null)
		  sb.Dispose();
		outlinePen.Dispose();
		} // if
	  } // UpdateTolPanel

	  /// <summary>
	  /// Rereads the run curve and channel settings on every paint, so invalidating the panel is
	  /// enough to refresh the bar.
	  /// </summary>
	  private void OnPanHRTol_Paint(object sender, PaintEventArgs e)
	  {
		ICurveResponse crv = _channel.Memory.RunCurve;
		IChannelSettings cs = _channel.Memory.ChannelSettings;
		UpdateTolPanel(sender, e, crv, cs);
	  } // OnPanHRTol_Paint

	}
}
