/*
 * Shows pass, fail, total and scrap counters, a contact-time and threshold readout, a
 * sensor-connection image and a pass/fail face image, laid out by the designer half of this
 * partial class. UpdateSettings, UpdateCounters and ClearCounters re-post themselves to the UI
 * thread with BeginInvoke when called from another thread. UpdateCounters also calls
 * UpdateEmoticon, which colours the face and starts a 150 ms timer that briefly flashes it white.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Properties;
using Talrenix.Cqs.Protocol;
using Talrenix.Shared;
using Forms = System.Windows.Forms;
using RM = Talrenix.Utilities.ResourceManager;

namespace Talrenix.Cqs.Imaging
{
    /// <summary>
    /// Summary description for CounterGraphicsCtrl.
    /// </summary>
    public partial class CounterGraphicsCtrl : UserControl
    {
		private uint _lastCTime = 0;
		private Forms.Timer _flashTimer = new Forms.Timer();
		private bool _flashToggle = false;
		private Color _defaultColor;
		private int _flashCount = 0;
		/// <summary>
		/// FlashFace stops once the count exceeds this, so one update gives about three colour
		/// steps over about 300 ms.
		/// </summary>
		private const int FLASH_MAX = 1;

		public string SensorUnits { get; set; }
		public uint CDA_Limit { get; set; }

		public CounterGraphicsCtrl()
        {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.Translate(CfmOps.RM, RM.CultureInfo);
			
			// Setup flash timer
			_flashTimer.Interval = 150;
			_flashTimer.Enabled = false;
			_flashTimer.Tick += new EventHandler(OnFlashTimer_Tick);
			this.Resize += new EventHandler(OnResize);
		}

		void OnResize(object sender, EventArgs e)
		{
			try
			{
				if ((Width > 0) && (Height > 0))
				{
					// The font scales with width: 1012 px gives a size of 12.65. Any failure here
					// is silently ignored.
					Font newfont = new System.Drawing.Font("Trebuchet MS", (Width / 80f), FontStyle.Bold);
					Font oldfont = Font;
					Font = new Font(newfont.Name, newfont.Size);
					// The old font is disposed only after the new one has been assigned.
					oldfont.Dispose();
					newfont.Dispose();
				}
			}
			catch
			{
			}
		}

		public void UpdateSettings(IChannelSettings cs, IDeviceSettings ds, int channelNum)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(() => { UpdateSettings(cs, ds, channelNum); }));
				return;
			}

			if (cs != null)
			{
				// The setting is in tenths: 125 shows as "12.5 %".
				float threshold = cs.ThresholdLimit / 10f;
				_lblThreshold.Text = String.Format("{0:0.0} %", threshold);
			}

			if (ds != null)
			{
				// Channels are numbered from 1 here: channel 3 tests bit mask 4.
				if ((ds.StatusSensors & (1 << (channelNum -1))) > 0)
				{
					_picConnStatus.Image = Resources.Connected;
				}
				else
				{
					_picConnStatus.Image = Resources.NotConnected;
				}
			}
		}

		public void UpdateCounters(ICurveResponse c)
		{
			if (c == null)
				return;

			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(() => { UpdateCounters(c); }));
				return;
			}

			_lblPasses.Text = c.CtrPass.ToString();
			_lblFails.Text = c.CtrFail.ToString();
			ulong total = c.CtrPass + c.CtrFail;
			_lblTotal.Text = total.ToString();
			float scrap = 0;
			// Stays 0.0% when there are no parts. For example, 3 fails out of 60 gives 5.0%.
			if (total > 0) scrap = (c.CtrFail / (float)total) * 100;
			_lblScrap.Text = String.Format("{0:F1}%", scrap);
			UpdateEmoticon(c);

			// Contact time
			double contact = Math.Round(c.ContactTime / 10d, 1);
			_lblContactTime.Text = String.Format("{0:F1} %", contact);
		}

		public void UpdateEmoticon(ICurveResponse c)
		{
			// Emoticon panel
			if (CfmOps.GetTestResult(TestResult.Fail, c.TestResult) == true)
			{
				_picFace.Image = Resources.FaceHappy;
				_picFace.BackColor = Color.Lime;
			}
			else
			{
				_picFace.Image = Resources.FaceSad;
				_picFace.BackColor = Color.Red;
			}
			// Saved so FlashFace can restore this colour after showing white.
			_defaultColor = _picFace.BackColor;
			FlashFace();
			_flashTimer.Start();
		}

		private void OnFlashTimer_Tick(object sender, EventArgs e)
		{
			FlashFace();
		}

		private void FlashFace()
		{
			// The toggle is never reset, so consecutive updates start on alternating phases.
			_flashToggle = !_flashToggle;
			_picFace.BackColor = _flashToggle ? Color.White : _defaultColor;
			if (_flashCount > FLASH_MAX)
			{
				_picFace.BackColor = _defaultColor;
				_flashTimer.Stop();
				_flashCount = 0;
			}
			else
				++_flashCount;
		}

		public void Translate(RM resources, System.Globalization.CultureInfo culture)
		{ }

		public void HideSensorStatus(bool show = false)
		{
			_picConnStatus.Visible = show;
		}

		public void ClearCounters()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(() => { ClearCounters(); }));
				return;
			}

			_lblPasses.Text = "0";
			_lblFails.Text = "0";
			_lblTotal.Text = "0";
			_lblScrap.Text = "0";
		}
	}
}
