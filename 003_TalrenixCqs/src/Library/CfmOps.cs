/*
 * Static helpers for the CQS screens. They turn channel responses, log entries and channel memory
 * into trend-graph readings. They map display settings onto curve decorators, clamp dragged
 * threshold values and split realtime packet bytes. They also load a log file in the background.
 * Log loading is a chain: LogOpen stores the path and query in static fields and starts one shared
 * BackgroundWorker. The worker runs CqsDeviceModel.LogOpen, which fills MaxRecCount,
 * LogChannelsFound and LogHeader. On completion the progress dialog closes and CallLogViewer
 * receives the entries. All of this state is static and shared, and RM must be set before the
 * progress dialog is shown.
 */
using System;
using System.ComponentModel;

using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using System.Collections;
using System.Collections.Generic;

using Talrenix.Utilities;

using Talrenix.Imaging;
using Talrenix.Communications;
using Talrenix.Communications.Logging;

using Talrenix.Cfm.Imaging;

using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Cqs.Controls;

namespace Talrenix.Cqs.Library
{
	//Logging run tests
	public static class CfmOps
	{
		public delegate void OpenLogViewer(List<CqsLogEntry> entries, string logPath, LogHeader logHeader, FormWindowState windowState);
		public static event OpenLogViewer	CallLogViewer;
		public static CqsDeviceModel					LogDeviceModel = null;
		public static CqsChannel[]						LogChannelsFound = null;
		static Talrenix.Communications.Logging.LogHeader		LogHeader = null;
		static BackgroundWorker		m_oWorker = null;
		static ProgressForm			_dlgProgStatus = null;
		public static int			MaxRecCount = -1;
		internal static string		CurLogPath = null;
		internal static string			CurLogQuery = null;
		internal static int         CurNumRecs = -1;                      
		static Form					_parent = null;
		public static ResourceManager RM;
		public static Control	Control = null;
		internal static long _cycleCntr = -1;

		static CfmOps()
		{
			// A static constructor runs before the first use of any CfmOps member, so this code
			// page 1252 setting is in place before any log or protocol work starts here.
			Talrenix.Communications.CommOps.Encoding = Encoding.GetEncoding(1252);
		}

		/// <summary>
		/// Returns true when result and instance share no set bits. Called with TestResult.Fail, it
		/// yields true exactly when instance lacks the Fail bits.
		/// </summary>
		public static bool GetTestResult(TestResult result, TestResult instance)
		{
			// fail if NOT equal instance...
			return (result & instance) == 0;
		}

		public static List<string>		GetErrorMessages(TestResult testResult)
		{
			List<string> errs = new List<string>();
			// When testResult does not include every bit of Fail, the strings
			// EnumKeyReader.ValuesOf gives for it are added. Otherwise the returned list is empty.
			if((testResult & TestResult.Fail) != TestResult.Fail)
				errs.AddRange(EnumKeyReader.ValuesOf(testResult));
			return errs;
		}

		internal static List<TrendGraphReading> GetHRTrendRange(List<CqsLogEntry> entries, int index, int count)
		{
			List<TrendGraphReading>	trRanges = new List<TrendGraphReading>();
			// The window is clamped to the list end. For example, with 10 entries, index 8 and
			// count 5, only entries 8 and 9 are read. An index past the end gives an empty list.
			for(int i = index; (i < index + count) && (i < entries.Count); i++)
			{

				TrendGraphReading trend = GetHRReading(entries[i]);
				trRanges.Add(trend);
			}
			return trRanges;
		}
		
		/// <summary>
		/// Same windowing as the log-entry overload, over channel memory; each element is converted
		/// through GetHRReading.
		/// </summary>
		public static List<TrendGraphReading>		GetHRTrendRange(List<ChannelMemory> memory, int index, int count)
		{
			List<TrendGraphReading>	trRanges = new List<TrendGraphReading>();
			for(int i = index; (i < index + count) && (i < memory.Count); i++)
			{
				TrendGraphReading trend = GetHRReading(memory[i]);
				trRanges.Add(trend);
			}
			return trRanges;
		}

		internal static TrendGraphReading GetHRReading(IChannelResponses responses)
		{
			ICurveResponse cr = responses.RunCurve;
			TrendGraphReading tr = new TrendGraphReading();
			// The timestamp is the conversion time, not the capture time. The capture time travels
			// in Other[0], and the other three slots stay 0.
			tr.TimeStamp = DateTime.Now;
			tr.Other = new int[4];
			tr.Other[0] = responses.RunCurve.CaptureTime;
			tr.Pass	= GetTestResult(TestResult.Fail, cr.TestResult);
			tr.Value1 = cr.ContactTime;
			tr.Value2 = 0;
			tr.Learning = false;
			tr.Learned = false;
			tr.CMMFail = false;
			return tr;
		}

		/// <summary>
		/// Expresses the tolerance in parts per thousand of the target, rounded. For example,
		/// tolerance 25 and target 200 give 25/200*1000+0.5 = 125.5, truncated to 125. A target of
		/// zero or below gives 0 instead of dividing by it.
		/// </summary>
		internal static uint ConvertPeakEuToPercent(uint tolerance, int target)
		{
			if(target > 0)
				return (uint)((double)tolerance / (double)target * 1000 + 0.5);
			return 0;
		}

		/// <summary>
		/// Inverse of ConvertPeakEuToPercent: percent 125 and target 200 give 125/1000*200+0.5 =
		/// 25.5, truncated to 25.
		/// </summary>
		internal static uint ConvertPeakPercentToEu(uint percent, int target)
		{
			if(target > 0)
				return (uint)(percent / 1000.0 * target + 0.5);
			return 0;
		}

		internal static void SetHRTargets(TrendGraph hrGraph, IChannelSettings settings)
		{
			if(settings != null)
			{
				// Only target slot (0,0) is set, from ThresholdLimit. With null settings the graph
				// keeps its previous target.
				hrGraph.SetTarget(0,0, (int)settings.ThresholdLimit);
			}
		}

		internal static TrendGraphReading AppendReading(IChannelResponses responses, IList<TrendGraph> trends)
		{
			// trends needs at least one graph, and only trends[0] is used. Its target is refreshed
			// from the response's settings before each reading is added.
			SetHRTargets(trends[0], responses.ChannelSettings);
			
			// single graph; may have four responses (if Binary), but still only one set of bounds...
			TrendGraphReading graphReading = GetHRReading(responses);

			// Add second parameter being 'true' for all readings...
			// No matter what, the performance issue with a data set of several hundred points is
			// so minimal that it is hardly worth measuring, as it takes up mere milliseconds,
			// fraction thereof, even when the data is readded and the Trend Graph redrawn...
			trends[0].AddReading(graphReading, true);
			return graphReading;
		}
		
		internal static void SetDecorator( TrendGraph trend, EventHandler<Talrenix.Imaging.DecoratorEventArgs> handler, bool enabled )
		{
			// Removing first means enabling never attaches the handler twice. Invalidate then
			// forces a repaint with the new decorator set.
			trend.Decorators -= handler;
			if ( enabled == true )
				trend.Decorators += handler;
			else
				trend.Decorators -= handler;
				
			trend.Invalidate();
		}
		
		public static void SwapMenuItemPair(object menuItem, ref bool setting)
		{
			// menuItem must be a MenuItem; otherwise the as-cast yields null and reading Checked
			// throws. The toggled state is copied back into setting.
			MenuItem mi = menuItem as MenuItem;
			mi.Checked = !mi.Checked;
			setting = mi.Checked;
		}

		public static void		Synchronize(Talrenix.Cfm.Imaging.CurveImage ci, CQSSettings settings)
		{
			// Only the vertical region lines go to the post-draw Decorators; the rest go to
			// PreDecorators. DrawYAxes is synced twice, first by YAxisEuLegend and then by YGrid,
			// so YGrid decides its final state. The graph boundary is always on.
			Sync(ci, CurveDecorators.DrawVRegionLines, settings.VRegionLines);
			PreSync(ci, CurveDecorators.DrawXPercent, settings.XAxisPercent);
			PreSync(ci, CurveDecorators.DrawXSamples, settings.XAxisSamples);
			PreSync(ci, CurveDecorators.DrawYGrid, settings.YGrid);
			PreSync(ci, CurveDecorators.DrawXGrid, settings.XGrid);
			PreSync(ci, CurveDecorators.DrawYAxes, settings.YAxisEuLegend);
			PreSync(ci, CurveDecorators.DrawYAxes, settings.YGrid);
			ci.RunCurve = ci.RunCurve;
			PreSync(ci, CurveDecorators.DrawGraphBoundary, true);
			ci.Invalidate();
		}

		static void Sync(Talrenix.Cfm.Imaging.CurveImage ci, EventHandler<DecoratorEventArgs> handler, bool setting)
		{
			// Remove-then-add keeps repeated true calls from stacking extra copies of the handler.
			if(setting)
			{
				ci.Decorators -= handler;
				ci.Decorators += handler;
			}
			else
				ci.Decorators -= handler;
		}

		static void PreSync(Talrenix.Cfm.Imaging.CurveImage ci, EventHandler<DecoratorEventArgs> handler, bool setting)
		{
			if(setting)
			{
				ci.PreDecorators -= handler;
				ci.PreDecorators += handler;
			}
			else
				ci.PreDecorators -= handler;
		}

		static uint DragCheck(uint value, uint min, uint max)
		{
			// Clamps into [min, max]. For example, value 150 with min 10 and max 100 returns 100.
			if(value < min) value = min;
			if(value > max) value = max;
			return value;
		}

		public static void GetDraggedHRNumbers(CqsChannel channel, Talrenix.Imaging.DragEventArgs e, out string number1, out string number2, out IChannelSettings cs)
		{
			cs = null;
			number1 = null;
			number2 = null;
			// Without channel settings, all three outputs stay null.
			if(channel.Memory.ChannelSettings == null) return;

			// The change is made on a clone, so the channel's stored settings are untouched until
			// the caller applies cs.
			cs = channel.Memory.ChannelSettings.Clone();
			cs.ThresholdLimit = DragCheck((uint)e.Upper, Cqs_Limits.ThreshLimitMin, Cqs_Limits.ThreshLimitMax);
			// number2 shows the dragged value in tenths with one decimal; for example, Upper 1234
			// gives "123.4". number1 is always left null.
			number2 = System.Math.Round(e.Upper / 10.0, 1).ToString();
		}

		internal static void Convert(List<RealtimePacketResponse> packets, out ushort[] adcValues, out int maxADC, out ushort[] inputLev)
		{
			maxADC = 0;
			int length = 0;
			// The first pass sums the data lengths so that both arrays are sized exactly. Packets
			// with null Data are skipped in both passes.
			for(int i = 0; i < packets.Count; i++)
				if(packets[i].Data != null)
					length += packets[i].Data.Length;
			adcValues = new ushort[length];
			inputLev = new ushort[length];
			int index = 0;
			for(int i = 0; i < packets.Count; i++)
			{
				if(packets[i].Data != null)
				{
					byte[] data = packets[i].Data;
					for (int j = 0; j < data.Length; j++)
					{
						// inputLev keeps only the low two bits (0–3) of each byte. adcValues keeps
						// the whole byte, so maxADC never exceeds 255, and it stays 0 when there
						// is no data.
						inputLev[index] = (byte)(data[j] & 0x03);
						adcValues[index] = data[j];
                        if (adcValues[index] > maxADC)
                        {
                            maxADC = adcValues[index];
                        }
						index++;
					}
				}
			}
		}

		public static void LogOpen( Form parent,
								    string path, 
								    string query = null, 
								    int cqsDeviceCount = 0 )
		{
			//store data needed to load log... (class-wide)
			CurLogPath = path;
			CurLogQuery = query;
			_parent = parent;
			
			// BackgroundWorker for long-running report process...
			if (m_oWorker == null)
			{
				// The worker is created once and reused across loads, so its handlers are attached
				// only here.
				m_oWorker = new BackgroundWorker();
				m_oWorker.DoWork += new DoWorkEventHandler(OnWorker_DoWork);
				m_oWorker.ProgressChanged += new ProgressChangedEventHandler(OnWorker_ProgressChanged);
				m_oWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnWorker_RunWorkerCompleted);
    			m_oWorker.WorkerReportsProgress = true;
	    		m_oWorker.WorkerSupportsCancellation = true;
	  		}

	  		CqsDeviceModel dm = new CqsDeviceModel(cqsDeviceCount, true);
	  		// An existing progress dialog is taken to mean a load is running. In that case no
	  		// worker is started and LogDeviceModel is not replaced; the dialog is only shown
	  		// again.
	  		if (IsProgressVisible() == false)
	  		{
	  			// RunWorkerAsync throws while the worker is busy, hence this check.
	  			if ((!m_oWorker.CancellationPending) && (!m_oWorker.IsBusy))
	                m_oWorker.RunWorkerAsync(dm);
    			LogDeviceModel = dm; // for cutting off other work if user closes form...
			}

			ShowProgressStatus(parent);
		}

		public static bool IsProgressVisible()
		{
  			return (_dlgProgStatus != null);
		}

		public static ProgressForm ShowProgressStatus(Form parent) 
		{
			if (_dlgProgStatus == null)
			{
				_dlgProgStatus = new ProgressForm(RM.GetString("log_Initializing", ResourceManager.CultureInfo) + "...");
				_dlgProgStatus.Owner = parent;
				_dlgProgStatus.StartPosition = FormStartPosition.Manual;
				// Centres the dialog horizontally and offsets it by a quarter of the height. For
				// example, a parent 800x600 at (0,0) with a 300x100 dialog gives (250, 125).
				_dlgProgStatus.Location = new Point(
												parent.Width / 2 - _dlgProgStatus.Width / 2 + parent.Left, 
												parent.Height / 4 - _dlgProgStatus.Height / 4+parent.Top);
 				_dlgProgStatus.CancelButton.Text = RM.GetString("CP_Cancel"); //e.g. Stop Report
 				// Detaching before attaching keeps the click from being handled twice.
 				_dlgProgStatus.CancelButton.Click -= OnCancelButton_Click;
  				_dlgProgStatus.CancelButton.Click += OnCancelButton_Click;
			}
			_dlgProgStatus.Show();
			return _dlgProgStatus;
		}

		static void OnCancelButton_Click(object sender, EventArgs e)
		{
			if (m_oWorker != null)
			{
                // This only requests cancellation. DoWork checks CancellationPending after the
                // load returns, and the completion handler then discards the result.
                m_oWorker.CancelAsync();

                if (_dlgProgStatus != null)
                    _dlgProgStatus.StatusMessage = RM.GetString("CP_Cancel") + "...";
			}
		}

		static void OnWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			CqsDeviceModel dm = e.Argument as CqsDeviceModel;
			if(dm != null)
			{
				// Runs on the worker thread. The static out fields are written here and read later
				// by the completion handler.
				List<CqsLogEntry> entries = dm.LogOpen(CfmOps.CurLogPath, sender, CfmOps.CurLogQuery, CfmOps.CurNumRecs, out CfmOps.MaxRecCount, out CfmOps.LogChannelsFound, out CfmOps.LogHeader);
				e.Result = entries;
				BackgroundWorker worker = sender as BackgroundWorker;
				if(worker != null && worker.CancellationPending)
				{
					e.Cancel = true;
				}
			}
		}

		public static void DisposeProgressForm()
		{
			if (_dlgProgStatus != null)
			{
				// Nulling the field makes IsProgressVisible false, so the next ShowProgressStatus
				// builds a fresh dialog.
				_dlgProgStatus.Close();
				_dlgProgStatus.Dispose();
				_dlgProgStatus = null;
			}
		}

		//user defined
		public static void UpdateProgress(int percentage)
		{
			if(_dlgProgStatus != null) _dlgProgStatus.ProgressPercent = percentage;
		}

		static void OnWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// BackgroundWorker raises ProgressChanged through the synchronization context it was
			// started from, so the dialog is updated from that context.
			UpdateProgress(e.ProgressPercentage);
		}

		static void OnWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The dialog is closed on every outcome, including cancel and error.
			CfmOps.DisposeProgressForm();
			// Cancellation is handled first because reading e.Result on a cancelled run throws.
			if (e.Cancelled == true)
			{
				return;
			}

			// Error is checked before Result because Result rethrows the worker's exception. Both
			// an error and an empty list end in NoEntries.
			List<CqsLogEntry> entries = e.Error == null ? e.Result as List<CqsLogEntry> : null;
			if (entries == null || (entries != null && entries.Count == 0))
			{
				CqsMessages.NoEntries();
                return;
			}
			else if (CallLogViewer != null)
				CallLogViewer(entries, CurLogPath, LogHeader, FormWindowState.Normal);
			return;
		}

		public static void DisposeBackgroundWorker()
		{
			if (m_oWorker != null)
			{
				// Cancels, detaches and disposes the worker; the next LogOpen builds a new one.
				m_oWorker.CancelAsync();
				m_oWorker.DoWork -= OnWorker_DoWork;
				m_oWorker.ProgressChanged -= OnWorker_ProgressChanged;
				m_oWorker.RunWorkerCompleted -= OnWorker_RunWorkerCompleted;
				m_oWorker.Dispose();
				m_oWorker = null;
			}
		}
	}
}
