/*
 * Holds the drawing state for curve images: learned and running curve data, colours, grid
 * settings, error messages, and the pens, brushes and fonts built from those colours. Setting
 * Colors disposes the current pens and brushes and builds new ones, so any Pen or Brush reference
 * taken earlier must be fetched again. FindVRIndexes scans a curve's points to find where X first
 * reaches each VR threshold and stores those indexes on the CurveData. CurveImageFonts.AutoSize
 * rebuilds most fonts from a width. Dispose on the state clears the error messages and passes the
 * object to ImagingOps.Disposer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Talrenix.Cqs.Protocol;
using Talrenix.Imaging;

namespace Talrenix.Cfm.Imaging
{
	public class CurveData
	{
		/// <summary>
		/// FindVRIndexes does nothing unless Points is non-empty and Curve is set.
		/// </summary>
		public bool ContainsData { get { return (this.Points != null) && (this.Points.Length > 0) && (this.Curve != null); } }
		public Int32 VIndex1;
		public Int32 VIndex2;
		public Int32 VIndex3;
		public Int32 VR0, VR1, VR2, VR3;
		public Int32 VR100;
		public ICurveResponse Curve;
		public Int32 PeakIndex;
		public Point[] Points;
		public Point[] IOPoints;
		public Rectangle VRRectangle1;
		public Rectangle VRRectangle2;
		public Rectangle VRRectangle3;
	}
	public class CurveImageState : State, IDisposable
	{
		public CurveImageColors Colors
		{
			get
			{
				return _colors;
			}
			set
			{
				_colors = value;

				// The new colours are stored first so the rebuilt pens and brushes use them; the
				// old ones are disposed before being replaced.
				this.Pens.Dispose();
				this.Pens = new CurveImagePens(_colors);
				this.Brushes.Dispose();
				this.Brushes = new CurveImageBrushes(_colors);
			}
		}
		public Boolean BasicMode { get; set; }

		public Int32 AlignmentHeight { get; set; }
		public Int32 TriggerSensitivity { get; set; }
		public Boolean IsLearning { get; set; }

		/// <summary>
		/// Reading this property resets it to false, so a set value of true is reported only once;
		/// a second read, even in a debugger watch, returns false.
		/// </summary>
		public Boolean IsJustLearned
		{
			get
			{
				Boolean answer = _isJustLearned;
				_isJustLearned = false;
				return answer;
			}
			set
			{
				_isJustLearned = value;
			}
		}
		public Int32 ActualHeight;
		public Int32 DifferenceHeight;
		public Point[] Difference;
		public CurveImagePens Pens;
		public CurveImageBrushes Brushes;

		/// <summary>
		/// Sets up indexes to the VRs using the current curve.
		/// </summary>
		public static void FindVRIndexes(CurveData data, Int32 vr0, Int32 vr1, Int32 vr2, Int32 vr3, Int32 vr100)
		{
			if (data.ContainsData == true)
			{
				data.VR0 = vr0;
				data.VR1 = vr1;
				data.VR2 = vr2;
				data.VR3 = vr3;
				data.VR100 = vr100;

				Point[] points = data.Points;

				Int32 vr1Index = 0;
				Int32 vr2Index = 0;
				Int32 vr3Index = 0;
				// Each search starts from the index found before it, so Points are expected in
				// ascending X order. For example, with X values 0, 10, 20, 30 and vr1 = 15, vr2 =
				// 25, vr3 = 100, the scans give 2, then 3, and no match for vr3. If vr1 is never
				// reached, vr1Index stays 0 and the vr2 search starts again from the first point.
				for (Int32 loop = vr1Index; loop < points.Length; loop++)
				{
					if (points[loop].X >= vr1)
					{
						vr1Index = loop;
						break;
					}
				}
				for (Int32 loop = vr1Index; loop < points.Length; loop++)
				{
					if (points[loop].X >= vr2)
					{
						vr2Index = loop;
						break;
					}
				}
				for (Int32 loop = vr2Index; loop < points.Length; loop++)
				{
					if (points[loop].X >= vr3)
					{
						vr3Index = loop;
						break;
					}
				}
				// A zero index, whether no point reached vr3 or the first point already did,
				// becomes the last index. In the example above, vr3Index becomes 3.
				if (vr3Index == 0)
				{
					vr3Index = points.Length - 1;
				}

				data.VIndex1 = vr1Index;
				data.VIndex2 = vr2Index;
				data.VIndex3 = vr3Index;
			}
		}

		private CurveImageColors _colors = new CurveImageColors();
		/// <summary>
		/// These instances are readonly and are filled in place, so references to them stay valid
		/// for the life of the state.
		/// </summary>
		public readonly CurveData LearnData = new CurveData();
		public readonly CurveData RunData = new CurveData();
		public IList<String> ErrorMessages = new List<String>();
		public Int32 YGridCount = 5;
		public Int32 XSampleCount = 5;
		public Int32 PenWidth = 1;
		public readonly CurveImageFonts Fonts = new CurveImageFonts();
		Boolean _isJustLearned;

		public CurveImageState()
		{
			// The Colors setter disposes the existing pens and brushes, so they must exist before
			// it is first used.
			this.Pens = new CurveImagePens(this.Colors);
			this.Brushes = new CurveImageBrushes(this.Colors);
		}

		public void Dispose()
		{
			this.ErrorMessages.Clear();
			ImagingOps.Disposer(this);
		}
	}

	/// <summary>
	/// Pens used in Curve signals drawing.
	/// </summary>
	public class CurveImagePens : IDisposable
	{
		public Pen HRegionLine;
		public Pen VRegionLine;
		public Pen HRegionRect;
		public Pen VRegionRect;
		public Pen Alignment;
		public Pen TriggerLevel;
		public Pen YAxis;
		public Pen Grid;

		public CurveImagePens(CurveImageColors colors)
		{
			this.HRegionLine = new Pen(colors.HRegion);
			this.VRegionLine = new Pen(colors.VRegion);
			this.HRegionRect = new Pen(colors.HRegion);
			// The rectangle, alignment and grid pens are dashed, while the region lines, trigger
			// level and Y axis pens stay solid.
			this.HRegionRect.DashStyle = DashStyle.Dash;
			this.VRegionRect = new Pen(colors.VRegion);
			this.VRegionRect.DashStyle = DashStyle.Dash;
			this.Alignment = new Pen(colors.LearnCurve);
			this.Alignment.DashStyle = DashStyle.Dash;
			this.TriggerLevel = new Pen(colors.HRegion);
			this.YAxis = new Pen(colors.YAxis);
			this.Grid = new Pen(colors.Grid);
			this.Grid.DashStyle = DashStyle.Dash;
		}

		public void Dispose()
		{
			ImagingOps.Disposer(this);
		}
	}

	/// <summary>
	/// Brushes used in Curve signals drawing.
	/// </summary>
	public class CurveImageBrushes : IDisposable
	{
		public SolidBrush XAxis;
		public SolidBrush YAxis;
		public SolidBrush Learn;
		public SolidBrush CommStatus;
		public SolidBrush InsulationFail;
		public SolidBrush SigmaFail;
		public SolidBrush GrossFail;
		public SolidBrush HRegion;
		public SolidBrush VRegion;
		public SolidBrush Peak;
		public SolidBrush TrigLevel;

		public CurveImageBrushes(CurveImageColors colors)
		{
			this.XAxis = new SolidBrush(colors.XAxis);
			this.YAxis = new SolidBrush(colors.YAxis);
			this.Learn = new SolidBrush(colors.ModeText);
			this.CommStatus = new SolidBrush(colors.CommStatus);
			this.InsulationFail = new SolidBrush(colors.RunCurveInsulationFail);
			this.SigmaFail = new SolidBrush(colors.RunCurveSigmaFail);
			this.GrossFail = new SolidBrush(colors.RunCurveGrossFail);
			this.HRegion = new SolidBrush(colors.HRegion);
			this.VRegion = new SolidBrush(colors.VRegion);
			this.Peak = new SolidBrush(colors.Peak);
			// The trigger level brush is always black and does not follow the colours.
			this.TrigLevel = new SolidBrush(Color.Black);
		}

		public void Dispose()
		{
			ImagingOps.Disposer(this);
		}
	}

	/// <summary>
	/// Fonts used in Curve signals drawing and consistant autosizing routines.
	/// </summary>
	public class CurveImageFonts : IDisposable
	{
		/// <summary>
		/// AutoSize replaces the size 1 fonts. TrigLevel keeps its size of 10 because AutoSize does
		/// not rebuild it.
		/// </summary>
		public Font Axis = new Font("Verdana", 1, FontStyle.Regular);
		public Font Mode = new Font("Verdana", 1, FontStyle.Regular);
		public Font Error = new Font("Verdana", 1, FontStyle.Italic);
		public Font CommStatus = new Font("Verdana", 1, FontStyle.Bold | FontStyle.Italic);
		public Font Tolerance = new Font("Verdana", 1, FontStyle.Bold);
		public Font TrigLevel = new Font("Verdana", 10, FontStyle.Regular);

		/// <summary>
		/// These values divide the width to give point sizes. A width of 700 gives Axis 10,
		/// Tolerance about 14.7, Error and CommStatus about 23.3, and Mode about 46.7.
		/// </summary>
		private const Single AFAxis = 70f;
		private const Single AFTolerance = 47.5f;
		private const Single AFError = 30f;
		private const Single AFLearn = 15f;
		private const Single AFCommStatus = 30f;
		private const Single AFTrigLevel = 60f;

		public void Dispose()
		{
			ImagingOps.Disposer(this);
		}

		/// <summary>
		/// Based on how big the signal's width allows for our string, new up all of our Fonts at the greatest size possible.
		/// Should be called any time our width changes (we start, we're resized, etc.).
		/// </summary>
		internal void AutoSize(Size size)
		{
			// The old fonts are kept here so their names and styles can be reused. They are
			// disposed only after their replacements exist. The width must be positive, because
			// the Font constructor rejects a size of zero or less.
			Font[] fonts = new Font[] { this.Axis, this.Tolerance, this.Error, this.Mode, this.CommStatus };

			this.Axis = new Font(fonts[0].Name, size.Width / AFAxis, fonts[0].Style);
			this.Tolerance = new Font(fonts[1].Name, size.Width / AFTolerance, fonts[1].Style);
			this.Error = new Font(fonts[2].Name, size.Width / AFError, fonts[2].Style);
			this.Mode = new Font(fonts[3].Name, size.Width / AFLearn, fonts[3].Style);
			this.CommStatus = new Font(fonts[4].Name, size.Width / AFCommStatus, fonts[4].Style);

			foreach (Font font in fonts)
			{
				if (font != null)
				{
					font.Dispose();
				}
			}
		}
	}
}
