/*
 * Renders sets of integer curves onto a fixed 750 by 1000 off-screen bitmap and stretches that
 * bitmap over the control when it paints. Callers register coloured curve groups through
 * InitializeCurveSet or SetCurves. They then either draw single curves at once with DrawCurve or
 * queue a full render with Draw, which runs DrawThread on the thread pool, applies each selected
 * Calculation to every group and then asks the UI thread to repaint. Drawing on the bitmap is
 * serialized by locking _graphics. Curves drawn one by one are remembered in _linemem, which has
 * its own lock and is taken after _graphics whenever both are held. Hovering finds a remembered
 * curve near the pointer and paints it highlighted until a timer clears it, and a right-click can
 * remove that curve's data from its group.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using Talrenix.Communications;
using Talrenix.Imaging;
using Talrenix.Utilities;
using Font = System.Drawing.Font;
using Pen = System.Drawing.Pen;
using Timer = System.Windows.Forms.Timer;

#endregion

namespace Talrenix.Cqs.Imaging {
	public class OverlappedCurve : Control {
		/// <summary>
		/// The Size of the Mouse Box.
		/// </summary>
		private const int MouseBoxWidth = 10;

		#region Constructor

		/// <summary>
		/// Every drawing routine works in the 750 by 1000 bitmap's pixel space. _srcRect and _size
		/// mirror that bitmap so OnPaint and the coordinate conversions can scale between it and
		/// the control's current size.
		/// </summary>
		public OverlappedCurve() {
			_bitmap = new Bitmap( 750, 1000 );
			_graphics = Graphics.FromImage( _bitmap );
			_srcRect = new Rectangle( 0, 0, _bitmap.Width, _bitmap.Height );
			_size = new Size( _bitmap.Width, _bitmap.Height );
			// A highlight lasts until this 3000 ms timer ticks once; ClearHighlightTick turns the
			// timer off again, so it acts as a one-shot.
			_clearhighlighttimer.Interval = 3000;
			_clearhighlighttimer.Tick += ClearHighlightTick;
		}

		#endregion

		#region Public Fields and Properties

		#region Members

		/// <summary>
		/// Fires when a curve is removed from the Control with a Right-Click and Ok.
		/// </summary>
		public event EventHandler CurveRemoved;

		/// <summary>
		/// The unique key of the CurveGroup currently being added to.
		/// </summary>
		public int CurrentGroupKey {
			get { return _currentkey; }
		}

		/// <summary>
		/// The dictionary of CurveGroups for this control.
		/// </summary>
		public Dictionary<int, CurveGroup> CurveGroups {
			// Returns the field itself, so changes the caller makes to the dictionary affect what
			// later draws and removals see.
			get { return _curvegroups; }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Set to true to allow a curve to be highlighted when the mouse hovers over it.
		/// </summary>
		public bool HighlightEnabled {
			get { return _highlightenabled; }
			set { _highlightenabled = value; }
		}

		#endregion

		#endregion

		#region Public Functions

		/// <summary>
		/// Clears the control of all curves and optionally refreshes the control.
		/// </summary>
		/// <param name="invalidate">True to refresh the control.</param>
		public void ClearSurface(bool invalidate) {
			// Takes _graphics before _linemem, the same order DrawThread and DrawLines use. It
			// wipes both the remembered hover curves and the bitmap, so hover lookups no longer
			// find curves that are gone from the bitmap.
			Monitor.Enter( _graphics );
			Monitor.Enter( _linemem );
			_linemem.Clear();
			_graphics.Clear( BackColor );
			if( invalidate ) {
				Invalidate();
			}
			Monitor.PulseAll( _graphics );
			Monitor.Exit( _graphics );
			Monitor.Exit( _linemem );
		}

		/// <summary>
		/// Plots a wave form.
		/// </summary>
		/// <param name="data">The list of values to plot.</param>
		/// <param name="maxheight">The scale of the drawn curve</param>
		public void DrawCurve( IList<int> data, int maxheight ) {
			// Requires a current group from InitializeCurveSet, because the dictionary indexer
			// throws KeyNotFoundException if _currentkey has no entry. Points are computed before
			// locking because GeneratePoints touches only its arguments.
			PointF[] points = GeneratePoints( data, _size, maxheight );
			CurveGroup cg = _curvegroups[_currentkey];
			Monitor.Enter( _graphics );
			using( var p = new Pen( cg.Color ) ) {
				p.Width = cg.PenWidth;
				_graphics.DrawLines( p, points );
			}
			// The group records the data through Parse. The curve is painted on the bitmap but not
			// added to _linemem, so hovering does not find it.
			_curvegroups[_currentkey].Parse( data, maxheight );
			Monitor.Exit( _graphics );
			Invalidate();
		}

		/// <summary>
		/// Converts a list of Integers to List of Unsigned Shorts.
		/// </summary>
		/// <param name="data">The list of Integers.</param>
		/// <returns>A list of Unsigned Shorts.</returns>
		public static IList<ushort> IntToUShort( IList<int> data ) {
			// Each value is cast straight to ushort with no clamping, so inputs outside 0 to 65535
			// do not keep their value.
			var list = new ushort[data.Count];
			for( int i = 0; i < list.Length; i++ ) {
				list[i] = (ushort)data[i];
			}
			return list;
		}

		/// <summary>
		/// Converts a list of Unsigned Shorts to a list of Integers.
		/// </summary>
		/// <param name="data">The input list.</param>
		/// <returns>A list of Integers.</returns>
		public static int[] UShortToInt( IList<ushort> data ) {
			return UShortToInt( data, false );
		}

		/// <summary>
		/// Converts a list of Unsigned Shorts to a list of Integers and can estimate new points between sampled points by specifying fill.
		/// </summary>
		/// <param name="data">The Unsigned Shorts.</param>
		/// <param name="fill">True to estimate the curve.</param>
		/// <returns>The list of Integers.</returns>
		public static int[] UShortToInt( IList<ushort> data, bool fill ) {
			int[] list;
			// With fill, each gap between neighbouring samples is split into FillCount steps of
			// straight-line interpolation, so the output holds FillCount entries per input sample.
			if( fill ) {
				list = new int[data.Count * FillCount];
				int i = 0;
				// Each pass writes slots i through i + FillCount. The last of these is overwritten
				// as the first slot of the next pass, so adjacent segments share their endpoint.
				for( int x = 0; x + 1 < data.Count; x++ ) {
					ushort cur = data[x];
					ushort next = data[x + 1];
					int length = next - cur;
					// Rising pair, e.g. cur 2 and next 10 with FillCount 4: length 8 gives 2, 4,
					// 6, 8, 10.
					if( length > 0 ) {
						list[i] = cur;
						for( int n = 1; n < FillCount; n++ ) {
							list[i + n] = (int)( cur + length * (double)n / FillCount );
						}
						list[i + FillCount] = next;
					} else {
						// Falling or flat pair: slots are filled backwards from next. E.g. cur 10
						// and next 2 give length -8, and n = 1, 2, 3 write 4, 6, 8 into slots 3,
						// 2, 1, producing 10, 8, 6, 4, 2. Working up from the lower value makes
						// truncation lean toward the smaller end, as in the rising branch.
						list[i] = cur;
						for( int n = 1; n < FillCount; n++ ) {
							list[i + ( FillCount - n )] = (int)( next - length * (double)n / FillCount );
						}
						list[i + FillCount] = next;
					}
					i += FillCount;
				}
			} else {
				list = new int[data.Count];
				for( int i = 0; i < list.Length; i++ ) {
					list[i] = data[i];
				}
			}
			return list;
		}

		#endregion

		#region Private Members

		#region Fields

		/// <summary>
		/// Maps keys from InitializeCurveSet or SetCurves to their groups. Keys come from _keygen
		/// and only restart when SetCurves resets it.
		/// </summary>
		private readonly Dictionary<int, CurveGroup> _curvegroups = new Dictionary<int, CurveGroup>();
		private readonly Timer _clearhighlighttimer = new Timer();
		private Bitmap _bitmap;
		/// <summary>
		/// Curves drawn one by one in DrawLines, kept in bitmap coordinates so FindCurve can
		/// hit-test them. The list is locked on itself.
		/// </summary>
		private List<Triplet> _linemem = new List<Triplet>();
		/// <summary>
		/// Every write to the bitmap goes through this Graphics. The object is also the lock that
		/// serializes drawing between the UI thread and the thread-pool render.
		/// </summary>
		private Graphics _graphics;
		private Size _size;
		private int _currentkey;
		/// <summary>
		/// Starts at int.MinValue and is pre-incremented, so the first key handed out is
		/// int.MinValue + 1.
		/// </summary>
		private int _keygen = int.MinValue;
		private bool _highlightenabled;
		private Rectangle _srcRect;
		/// <summary>
		/// Set only in OnResize, so it stays empty until the control first gets a positive size.
		/// </summary>
		private Rectangle _destRect;
		private bool _mouseover;
		/// <summary>
		/// The curve currently highlighted; a default value with null Points means none.
		/// </summary>
		private Triplet _prevTriplet;
		/// <summary>
		/// Highlighted curve already scaled to control pixels, painted on top of the bitmap in
		/// OnPaint.
		/// </summary>
		private PointF[] _highlightcurve;

		#endregion

		#region Helper Methods

		#region Event Handlers

		/// <summary>
		/// Stops the timer before clearing, so each hover hit clears its highlight once.
		/// </summary>
		private void ClearHighlightTick( object sender, EventArgs e ) {
			_clearhighlighttimer.Enabled = false;
			ClearHighlight();
		}

		#endregion

		#region Constants

		/// <summary>
		/// Number of output entries each input gap expands to in UShortToInt.
		/// </summary>
		private const int FillCount = 4;

		#endregion

		#region Structs

		/// <summary>
		/// Bundles what FindRegions compares: the min and max envelopes of the reference group
		/// (suffix 1) and of the group being compared (suffix 2), both as values and as bitmap
		/// points. It also holds the reference curve, whose length sets the index scale in
		/// CountCurves.
		/// </summary>
		private struct RegionHelper {
			public List<int> Min1;
			public List<int> Min2;
			public List<int> Max1;
			public List<int> Max2;
			public PointF[] PointsMin1;
			public PointF[] PointsMin2;
			public PointF[] PointsMax1;
			public PointF[] PointsMax2;
			public List<IList<int>> Curves1;
			public List<IList<int>> Curves2;
			public IList<int> RefCurve;
			public Size Size;
		}
		#endregion

		/// <summary>
		/// Maps sample i to x = i * width / count and measures the value's height up from the
		/// bottom, since bitmap y grows downward. E.g. on 750 by 1000 with 3 samples and maxheight
		/// 500, value 250 gives x 0, 250, 500 and y = 1000 - 500 = 500. The last point sits one
		/// step short of the right edge, and values above maxheight land above the top.
		/// </summary>
		private static PointF[] GeneratePoints( IList<int> data, Size size, int maxheight ) {
			var points = new PointF[data.Count];
			float step = (float)size.Width / data.Count;
			int i = 0;
			foreach( int value in data ) {
				float height = (float)size.Height * value / maxheight;
				points[i] = new PointF( step * i, size.Height - height );
				i++;
			}
			return points;
		}

		/// <summary>
		/// Plots signed values around the vertical centre, unscaled: y = middle + value, so
		/// positive values go below the centre line. E.g. height 1000 gives middle 500, and value
		/// 30 lands at y 530. x is truncated to whole pixels.
		/// </summary>
		private static PointF[] GenerateMidPoints( IList<int> values, Size size ) {
			int middle = size.Height / 2;
			var points = new PointF[values.Count];
			for( int i = 0; i < points.Length; i++ ) {
				int x = (int)( (float)i / points.Length * size.Width );
				points[i] = new PointF( x, middle + values[i] );
			}
			return points;
		}

		#endregion

		#region Overridden Methods

		protected override void Dispose( bool disposing ) {
			_bitmap.Dispose();
			_graphics.Dispose();
			_clearhighlighttimer.Dispose();
			base.Dispose( disposing );
		}

		protected override void OnResize( EventArgs e ) {
			// Skipping zero sizes keeps the last usable _destRect. The highlight is cleared
			// because its points were scaled to the old size.
			if( Width > 0 && Height > 0 ) {
				_destRect = new Rectangle( 0, 0, Width, Height );
				ClearHighlight();
			}
			base.OnResize( e );
		}

		protected override void OnMouseEnter( EventArgs e ) {
			// Hover tracking is armed only if HighlightEnabled is true at the moment the pointer
			// enters.
			if( _highlightenabled ) {
				_mouseover = true;
			}
			base.OnMouseEnter( e );
		}

		protected override void OnMouseLeave( EventArgs e ) {
			_mouseover = false;
			base.OnMouseLeave( e );
		}

		protected override void OnMouseMove( MouseEventArgs e ) {
			if( _mouseover ) {
				// Builds a 20 by 20 box centred on the pointer in control pixels, then moves only
				// its corner into bitmap pixels, so the box stays 20 pixels wide in bitmap space.
				// E.g. on a 375-wide control, X 100 maps to 100 / 375 * 750 = 200.
				var mousebox = new RectangleF {
					X = e.X - MouseBoxWidth,
					Width = MouseBoxWidth*2,
					Y = e.Y - MouseBoxWidth,
					Height = MouseBoxWidth*2
				};
				mousebox.X = (int)( mousebox.X / Width * _size.Width );
				mousebox.Y = (int)( mousebox.Y / Height * _size.Height );
				// The timer and the repaint start only when FindCurve reports a new curve, so
				// moving over the curve already highlighted does nothing.
				if( FindCurve( mousebox ) ) {
					_clearhighlighttimer.Enabled = true;
					Invalidate();
				}
			}
			base.OnMouseMove( e );
		}

		/// <summary>
		/// Hit-tests remembered curves in insertion order and takes the first one with any point
		/// inside the box. Returns false when nothing is hit, or when the hit curve is already
		/// highlighted, compared by array reference.
		/// </summary>
		private bool FindCurve( RectangleF mousebox ) {
			lock( _linemem ) {
				foreach( var triplet in _linemem ) {
					var line = triplet.Points;
					foreach( var p in line ) {
						if( mousebox.Contains( p ) ) {
							if( _prevTriplet.Points == line ) {
								return false;
							}
							_prevTriplet = triplet;
							//
							// We need to scale the highlighted curve back to Control size.
							//
							_highlightcurve = new PointF[line.Length];
							for( int j = 0; j < line.Length; j++ ) {
								// Bitmap coordinates are divided by the bitmap size and multiplied
								// by the control size, then truncated. E.g. x 375 on a 375-wide
								// control gives 375 / 750 * 375 = 187.
								_highlightcurve[j].X = (int)( line[j].X / _size.Width * Width );
								_highlightcurve[j].Y = (int)( line[j].Y / _size.Height * Height );
							}
							return true;
						}
					}
				}
				return false;
			}
		}


		/// <summary>
		/// Left empty so the background is not erased before OnPaint draws the stretched bitmap
		/// over _destRect.
		/// </summary>
		protected override void OnPaintBackground( PaintEventArgs pevent ) {

		}

		protected override void OnPaint( PaintEventArgs e ) {
			// Locking _graphics stops the bitmap from being copied while DrawThread draws into it;
			// the UI thread waits until the render finishes.
			lock( _graphics ) {
				e.Graphics.DrawImage( _bitmap, _destRect, _srcRect, GraphicsUnit.Pixel );
			}
			// A 6-wide line in the inverted curve colour, with a 3-wide line in the inverted
			// background colour on top, forms an outlined highlight. Highlights of two points or
			// fewer are not drawn.
			if( _highlightcurve != null && _highlightcurve.Length > 2 ) {
				using( var p = new Pen( Util.Invert( _prevTriplet.Color ) ) ) {
					p.Width = 6;
					e.Graphics.DrawLines( p, _highlightcurve );
					p.Width = 3;
					p.Color = Util.Invert( BackColor );
					e.Graphics.DrawLines( p, _highlightcurve );
				}
			}
			base.OnPaint( e );
		}

		/// <summary>
		/// Also resets _prevTriplet so FindCurve treats the next hit as new.
		/// </summary>
		public void ClearHighlight() {
			_highlightcurve = null;
			_prevTriplet = default( Triplet );
			Invalidate();
		}

		protected override void OnMouseDown( MouseEventArgs e ) {
			base.OnMouseDown( e );
			// Acts only on a right-click while a highlight is showing and the user answers Yes; No
			// and Cancel leave everything unchanged.
			if( e.Button == MouseButtons.Right && _highlightcurve != null && MessageBox.Show( "Would you like to remove " + "the previously highlighted curve?", "ForceView", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question ) == DialogResult.Yes ) {
				Monitor.Enter( _graphics );
				// Removes the highlighted curve's data list from every group holding it and raises
				// CurveRemoved once per removal. The bitmap is not redrawn here, so the removed
				// curve stays visible until the bitmap is drawn again.
				foreach( var v in _curvegroups.Values ) {
					if( v.Curves.Remove( _prevTriplet.Data ) ) {
						if( CurveRemoved != null ) {
							CurveRemoved.Invoke( this, null );
						}
						ClearHighlight();
					}
				}
				Monitor.Exit( _graphics );
			}
		}

		#endregion
		#endregion


		/// <summary>
		/// This is the heart of the OverlappedCurve Class, all new Properties and Calculation should be applied here.
		/// </summary>
		/// <param name="dp">A structure with all the draw parameters</param>
		public void Draw( DrawParameters dp ) {
			// The lock is held only while queuing. DrawThread takes _graphics again on a pool
			// thread, so Draw returns without waiting for the render.
			lock( _graphics ) {
				ThreadPool.QueueUserWorkItem( DrawThread, dp );
			}
		}

		/// <summary>
		/// Holds _graphics for the whole render, so ClearSurface, DrawCurve, OnPaint and other
		/// renders do not interleave with it.
		/// </summary>
		private void DrawThread( object state ) {
			Monitor.Enter( _graphics );

			var dp = (DrawParameters)state;

			var calcs = dp.Calculations;


			bool align = CommOps.Contains( Calculation.Align, calcs );
			bool alignpeak = CommOps.Contains( Calculation.AlignPeak, calcs );

			// The reference curve is the first curve of the first group. Alignment needs it, so
			// both alignment modes are turned off when it is missing.
			IList<int> rc = null;
			if( dp.CurveGroups.Count > 0 && dp.CurveGroups[0].Curves.Count > 0 ) {
				rc = dp.CurveGroups[0].Curves[0];
			} else {
				align = alignpeak = false;
			}

			// Marks the reference peak with a white vertical line at width * peakIndex / count in
			// integer math. E.g. a peak at 50 of 150 samples gives x 250 on the 750-wide bitmap.
			if( alignpeak ) {
				using( var p = new Pen( Color.White ) ) {
					int peakIndex;
					Calculate.Max( rc, out peakIndex );
					float x = _size.Width * peakIndex / rc.Count;
					_graphics.DrawLine( p, x, 0, x, _size.Height );
				}
			}

			// SamplePrefix collects one newline per printed line and is passed by ref, so each
			// group's sample-count text starts below the previous group's.
			dp.SamplePrefix = "";

			foreach( var cg in dp.CurveGroups ) {
				List<IList<int>> curves;
				if( align ) {
					// Draws the alignment level as a horizontal line in the group's colour:
					// AlignPercentage of the reference peak, rescaled to the bitmap height. E.g.
					// peak 800 at 50% gives length 400 and y = 1000 * 400 / 800 = 500, drawn at
					// 1000 - 500.
					using( var p = new Pen( cg.Color ) ) {
						int max = Calculate.Max( rc );
						int length = dp.AlignPercentage * max / 100;
						float y = (float)_size.Height * length / max;
						_graphics.DrawLine( p, 0, _size.Height - y, _size.Width, _size.Height - y );
					}
				}

				// Alignment produces shifted curves for the group. Without it the group's own list
				// is used, and every later step works on whichever set was chosen.
				if( align ) {
					curves = Calculate.Align( rc, cg, dp );
				} else if( alignpeak ) {
					curves = Calculate.AlignPeak( rc, cg );
				} else {
					curves = cg.Curves;
				}

				// Each selected calculation draws on top of what earlier ones left, in this fixed
				// order.
				if( CommOps.Contains( Calculation.AllCurves, calcs ) ) {
					DrawLines( curves, cg, dp );
				}
				if( CommOps.Contains( Calculation.Average, calcs ) ) {
					DrawAverage( curves, cg );
				}
				if( CommOps.Contains( Calculation.HeightDiff, calcs ) ) {
					DrawHeightDiff( curves, cg, dp );
				}
				if( CommOps.Contains( Calculation.Area, calcs ) ) {
					DrawArea( curves, cg, dp );
				}
				if( CommOps.Contains( Calculation.Slope, calcs ) ) {
					DrawSlope( curves, cg, dp );
				}
				if( CommOps.Contains( Calculation.AverageArea, calcs ) ) {
					DrawAverageArea( curves, cg );
				}
				if( CommOps.Contains( Calculation.SampleCounts, calcs ) ) {
					PrintSampleCounts( curves, cg, ref dp );
				}
			}
			// Region analysis needs the reference curve, so it runs only when one exists, and once
			// after all groups are drawn.
			if( CommOps.Contains( Calculation.Regions, calcs ) && rc != null ) {
				FindRegions( dp );
			}
			// These comparisons read only the first two groups and draw nothing when there are
			// fewer than two.
			if( CommOps.Contains( Calculation.PeakSampleRatio, calcs ) ) {
				PrintSampleToPeakRatio( ref dp );
			}
			if( CommOps.Contains( Calculation.PeakSampleArea, calcs ) ) {
				PrintSamplePeakArea( ref dp );
			}
			if( CommOps.Contains( Calculation.PeakSampleRatioPartial, calcs ) ) {
				PrintSampleToPeakRatioPartial( ref dp );
			}
			// The repaint goes through BeginInvoke because this runs off the UI thread, so the
			// control's handle must exist by then.
			Monitor.PulseAll( _graphics );
			Monitor.Exit( _graphics );
			BeginInvoke( new MethodInvoker( Invalidate ) );
		}

		public void SetCurves( IEnumerable<CurveGroup> groups ) {
			// Replaces all groups, restarting keys at int.MinValue + 1 in enumeration order, and
			// forgets the remembered hover curves. The bitmap is left as it is.
			_curvegroups.Clear();
			_linemem.Clear();
			_keygen = int.MinValue;
			foreach( var cg in groups ) {
				_curvegroups.Add( ++_keygen, cg );
			}
		}

		#region Calculations

		/// <summary>
		/// Initializes a CurveGroup to a color in the graph.
		/// </summary>
		/// <param name="color">The unique color to assign to a CurveGroup.</param>
		/// <returns>A unique key that can be used to access the CurveGroup's properties or add curves to the group.</returns>
		public int InitializeCurveSet( Color color ) {
			// A colour already in use returns that group's key and makes it current, so each
			// colour maps to a single group.
			foreach( var e in _curvegroups ) {
				if( e.Value.Color == color ) {
					_currentkey = e.Key;
					return e.Key;
				}
			}

			var group = new CurveGroup( color );
			// New keys come from pre-incrementing _keygen.
			_curvegroups[++_keygen] = group;
			_currentkey = _keygen;

			return _currentkey;
		}

		/// <summary>
		/// Joins points1 left to right with the reversed points2 running back right to left into
		/// one closed outline, optionally filled. points2 is reversed in place, so the caller's
		/// array changes.
		/// </summary>
		private void DrawMinMaxLines( PointF[] points1, PointF[] points2, CurveGroup cg, DrawParameters dp ) {
			Array.Reverse( points2 );
			var polygon = new PointF[points1.Length + points2.Length];
			Array.Copy( points1, 0, polygon, 0, points1.Length );
			Array.Copy( points2, 0, polygon, points1.Length, points1.Length );
			// Fewer than three vertices cannot form a polygon, so nothing is drawn then.
			if( polygon.Length > 2 ) {
				if( dp.Fill ) {
					using( Brush b = new SolidBrush( cg.Color ) ) {
						_graphics.FillPolygon( b, polygon );
					}
				}
				using( var p = new Pen( cg.Color ) ) {
					_graphics.DrawLines( p, points1 );
					_graphics.DrawLines( p, points2 );
				}
			}
			Invalidate();
		}

		/// <summary>
		/// Envelope mode draws only the min-max band and remembers nothing. Otherwise each curve is
		/// drawn and stored as a Triplet, which is what makes it hoverable.
		/// </summary>
		private void DrawLines( List<IList<int>> curves, CurveGroup cg, DrawParameters dp ) {
			Monitor.Enter( _linemem );
			if( dp.Fill || dp.MinMax ) {
				List<int> min, max;
				Calculate.MinMax( curves, out min, out max );
				var p1 = GeneratePoints( min, _size, cg.MaxHeight );
				var p2 = GeneratePoints( max, _size, cg.MaxHeight );
				DrawMinMaxLines( p1, p2, cg, dp );
			} else {
				using( var p = new Pen( cg.Color ) ) {
					p.Width = cg.PenWidth;
					foreach( var curve in curves ) {
						var points = GeneratePoints( curve, _size, cg.MaxHeight );
						// A single point cannot make a line, so such curves are neither drawn nor
						// remembered.
						if( points.Length > 1 ) {
							_graphics.DrawLines( p, points );
							var triplet = new Triplet {Data = curve, Points = points, Color = cg.Color};
							_linemem.Add( triplet );
						}
					}
				}
			}
			Monitor.Exit( _linemem );
		}

		/// <summary>
		/// Draws the series from Calculate.Average on the group's own vertical scale.
		/// </summary>
		private void DrawAverage( List<IList<int>> curves, CurveGroup cg ) {
			List<int> avg;
			Calculate.Average( curves, out avg );
			var points = GeneratePoints( avg, _size, cg.MaxHeight );
			if( points.Length > 1 ) {
				using( var p = new Pen( cg.Color ) ) {
					_graphics.DrawLines( p, points );
				}
			}
		}

		/// <summary>
		/// Each curve's HeightDiff series is computed with the interval from dp and a fixed 0.5
		/// factor, then drawn around the centre line. Series with only one value are dropped.
		/// </summary>
		private void DrawHeightDiff( List<IList<int>> curves, CurveGroup cg, DrawParameters dp ) {
			var lines = new List<IList<int>>();
			foreach( var curve in curves ) {
				IList<int> heightdiff;
				Calculate.HeightDiff( curve, out heightdiff, dp.HeightDiffInterval, 0.5f );
				if( heightdiff.Count > 1 ) {
					lines.Add( heightdiff );
				}
			}
			DrawMiddleLines( cg, dp, lines );
		}

		/// <summary>
		/// Works like DrawHeightDiff, but the series is the derivative amplified by SlopeAmplify.
		/// </summary>
		private void DrawSlope( List<IList<int>> curves, CurveGroup cg, DrawParameters dp ) {
			var lines = new List<IList<int>>();
			foreach( var curve in curves ) {
				IList<int> slopes;
				Calculate.Derivative( curve, dp.SlopeAmplify, out slopes );
				if( slopes.Count > 1 ) {
					lines.Add( slopes );
				}
			}
			DrawMiddleLines( cg, dp, lines );
		}

		/// <summary>
		/// Shared by height-difference and slope output. Their values are signed offsets, so they
		/// go through GenerateMidPoints rather than GeneratePoints.
		/// </summary>
		private void DrawMiddleLines( CurveGroup cg, DrawParameters dp, List<IList<int>> lines ) {
			using( var p = new Pen( cg.Color ) ) {
				if( dp.Fill || dp.MinMax ) {
					List<int> min, max;
					Calculate.MinMax( lines, out min, out max );
					var p1 = GenerateMidPoints( min, _size );
					var p2 = GenerateMidPoints( max, _size );
					DrawMinMaxLines( p1, p2, cg, dp );
				} else {
					foreach( var curve in lines ) {
						var l = GenerateMidPoints( curve, _size );
						_graphics.DrawLines( p, l );
					}
				}
			}
		}

		/// <summary>
		/// Calculate.Area returns the area curves and one maximum, which becomes the vertical scale
		/// shared by all of the group's area curves.
		/// </summary>
		private void DrawArea( List<IList<int>> curves, CurveGroup cg, DrawParameters dp ) {
			List<IList<int>> areacurves;
			int maxval;
			Calculate.Area( curves, out areacurves, out maxval );
			using( var p = new Pen( cg.Color ) ) {
				if( dp.MinMax || dp.Fill ) {
					List<int> min, max;
					Calculate.MinMax( areacurves, out min, out max );
					var p1 = GeneratePoints( min, _size, maxval );
					var p2 = GeneratePoints( max, _size, maxval );
					DrawMinMaxLines( p1, p2, cg, dp );
				} else {
					foreach( var curve in areacurves ) {
						var pts = GeneratePoints( curve, _size, maxval );
						_graphics.DrawLines( p, pts );
					}
				}
			}
		}

		/// <summary>
		/// Averages the area curves and plots the result on the same scale DrawArea uses.
		/// </summary>
		private void DrawAverageArea( List<IList<int>> curves, CurveGroup cg ) {
			List<IList<int>> areacurves;
			int maxval;
			Calculate.Area( curves, out areacurves, out maxval );
			List<int> avg;
			Calculate.Average( areacurves, out avg );
			var points = GeneratePoints( avg, _size, maxval );
			if( points.Length > 1 ) {
				using( var p = new Pen( cg.Color ) ) {
					_graphics.DrawLines( p, points );
				}
			}
		}

		/// <summary>
		/// Prints one line for each threshold 5, 10, ..., 95 percent, 19 in all. It then plots the
		/// minima, averages and maxima as three 19-point lines on a fixed scale of 1000.
		/// </summary>
		private void PrintSampleCounts( List<IList<int>> curves, CurveGroup cg, ref DrawParameters dp ) {
			var maxs = new List<int>();
			var mins = new List<int>();
			var avgs = new List<int>();
			using( var bb = new SolidBrush( cg.Color ) ) {
				using( Font f = new Font( FontFamily.GenericMonospace, 10 ) ) {
					for( int i = 5; i < 100; i += 5 ) {
						int min;
						int max;
						int avg;
						Calculate.SampleCount( curves, cg, i, out min, out max, out avg );
						// Text is drawn at the origin, and the newlines in the prefix push each
						// line below the previous one. Numbers are zero-padded, e.g. 5 becomes 05
						// and 42 becomes 042.
						_graphics.DrawString( dp.SamplePrefix + String.Format( "{0}%:  minimum = {1}, maximum = {2}, " +
						                                                "average = {3}",
						                                                i.ToString().PadLeft( 2, '0' ),
						                                                min.ToString().PadLeft( 3, '0' ),
						                                                max.ToString().PadLeft( 3, '0' ),
						                                                avg.ToString().PadLeft( 3, '0' ) ), f, bb,
						               0, 0 );
						dp.SamplePrefix += "\n";
						avgs.Add( avg );
						mins.Add( min );
						maxs.Add( max );
					}
				}
			}
			var avgpts = GeneratePoints( avgs, _size, 1000 );
			var minpts = GeneratePoints( mins, _size, 1000 );
			var maxpts = GeneratePoints( maxs, _size, 1000 );
			using( var p = new Pen( cg.Color ) ) {
				_graphics.DrawLines( p, avgpts );
				_graphics.DrawLines( p, minpts );
				_graphics.DrawLines( p, maxpts );
			}
		}

		/// <summary>
		/// For each curve of the first group, sums the values from the left index SampleCount finds
		/// at the given percent up to the sample before the peak. The smallest and largest sums
		/// form a band, and each group is then scored by how many of its curves fall outside it.
		/// </summary>
		private void PrintSamplePeakArea( ref DrawParameters dp ) {
			if( dp.CurveGroups.Count > 1 ) {
				CurveGroup g1 = dp.CurveGroups[0];
				CurveGroup g2 = dp.CurveGroups[1];

				int pc = dp.PeakSampleRatioPercent;

				double amin = double.MaxValue;
				double amax = double.MinValue;
				foreach( var c in g1.Curves ) {
					int peakIndex;
					Calculate.Max( c, out peakIndex );
					int leftIndex, rightIndex;
					Calculate.SampleCount( c, g1, pc, out leftIndex, out rightIndex );
					double area = 0;
					for( int i = leftIndex; i < peakIndex; i++ ) {
						area += c[i];
					}
					if( area > amax ) {
						amax = area;
					}
					if( area < amin ) {
						amin = area;
					}
				}

				// Leading newlines start this caption several lines down the bitmap.
				string caption = "\n\n\n\n\n\n\n\n\n\n\n\n\n";

				caption += "\nCurve 1 Min Peak Sample Area: " + amin;
				caption += "\nCurve 1 Max Peak Sample Area: " + amax;


				int g1s = CountSamplePeakAreaFails( g1, pc, amin, amax );

				// The rate is the count over the group size as a percentage rounded to two places,
				// e.g. 3 of 40 gives 7.5.
				caption += String.Format( "\nGood Detection Rate: ( {1} / {2} )   {0}%",
				                          Math.Round( 100f * g1s / g1.Curves.Count, 2 ),
				                          g1s.ToString().PadLeft( 3, '0' ),
				                          g1.Curves.Count.ToString().PadLeft( 3, '0' ) );

				int g2s = CountSamplePeakAreaFails( g2, pc, amin, amax );

				caption += String.Format( "\n Bad Detection Rate: ( {1} / {2} )   {0}%",
				                          Math.Round( 100f * g2s / g2.Curves.Count, 2 ),
				                          g2s.ToString().PadLeft( 3, '0' ),
				                          g2.Curves.Count.ToString().PadLeft( 3, '0' ) );

				using( Font f = new Font( FontFamily.GenericMonospace, 10 ) ) {
					_graphics.DrawString( caption, f, Brushes.White, 0, 0 );
				}

				DrawSamplePeakLines( g1, pc );
			}
		}

		/// <summary>
		/// Recomputes the same pre-peak sum per curve and counts those outside the band. Math.Min
		/// and Math.Max make the order of the two bounds irrelevant.
		/// </summary>
		private static int CountSamplePeakAreaFails( CurveGroup cg, int percent, double areamin, double areamax ) {
			int fail = 0;
			foreach( var c in cg.Curves ) {
				int peakIndex;
				Calculate.Max( c, out peakIndex );
				int leftIndex, rightIndex;
				Calculate.SampleCount( c, cg, percent, out leftIndex, out rightIndex );
				double area = 0;
				for( int i = leftIndex; i < peakIndex; i++ ) {
					area += c[i];
				}
				if( area < Math.Min( areamin, areamax ) || area > Math.Max( areamin, areamax ) ) {
					fail++;
				}
			}
			return fail;
		}

		/// <summary>
		/// Draws a horizontal line at the percent level, e.g. 30 percent on a 1000-high bitmap
		/// gives y 700. Vertical lines go at the left and right indices SampleCount finds on the
		/// group's first curve, each index times width over sample count.
		/// </summary>
		private void DrawSamplePeakLines( CurveGroup cg, int percent ) {
			float y = _size.Height - percent / 100f * _size.Height;
			_graphics.DrawLine( Pens.White, 0, y, _size.Width, y );
			float x = (float)_size.Width / cg.Curves[0].Count;
			int leftIndex, rightIndex;
			Calculate.SampleCount( cg.Curves[0], cg, percent, out leftIndex, out rightIndex );
			_graphics.DrawLine( Pens.White, x * leftIndex, 0, x * leftIndex, _size.Height );
			_graphics.DrawLine( Pens.White, x * rightIndex, 0, x * rightIndex, _size.Height );
		}

		/// <summary>
		/// Works like PrintSampleToPeakRatio, but the ratio is the rise from the value at the left
		/// index to the peak, divided by the sample count. E.g. peak 600, left value 200 and count
		/// 40 give 10.
		/// </summary>
		private void PrintSampleToPeakRatioPartial( ref DrawParameters dp ) {
			if( dp.CurveGroups.Count > 1 ) {
				CurveGroup g1 = dp.CurveGroups[0];
				CurveGroup g2 = dp.CurveGroups[1];

				int pc = dp.PeakSampleRatioPercent;

				float rmin = float.MaxValue;
				float rmax = float.MinValue;
				foreach( var c in g1.Curves ) {
					int max = Calculate.Max( c );
					int leftIndex, rightIndex;
					int count = Calculate.SampleCount( c, g1, pc, out leftIndex, out rightIndex );
					float ratio = (float)( max - c[leftIndex] ) / count;
					if( ratio < rmin ) {
						rmin = ratio;
					}
					if( ratio > rmax ) {
						rmax = ratio;
					}
				}

				string caption = "\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n";

				caption += "\nCurve 1 Min Partial Peak to Sample Count: " + rmin;
				caption += "\nCurve 1 Max Partial Peak to Sample Count: " + rmax;


				int g1s = CountSamplePartialPeakRatioFails( g1, pc, rmin, rmax );

				caption += String.Format( "\nGood Detection Rate: ( {1} / {2} )   {0}%",
				                          Math.Round( 100f * g1s / g1.Curves.Count, 2 ),
				                          g1s.ToString().PadLeft( 3, '0' ),
				                          g1.Curves.Count.ToString().PadLeft( 3, '0' ) );

				int g2s = CountSamplePartialPeakRatioFails( g2, pc, rmin, rmax );

				caption += String.Format( "\n Bad Detection Rate: ( {1} / {2} )   {0}%",
				                          Math.Round( 100f * g2s / g2.Curves.Count, 2 ),
				                          g2s.ToString().PadLeft( 3, '0' ),
				                          g2.Curves.Count.ToString().PadLeft( 3, '0' ) );

				using( Font f = new Font( FontFamily.GenericMonospace, 10 ) ) {
					_graphics.DrawString( caption, f, Brushes.White, 0, 0 );
				}

				DrawSamplePeakLines( g1, pc );
			}
		}

		private static int CountSamplePartialPeakRatioFails( CurveGroup cg, int percent, float minratio,
		                                                     float maxratio ) {
			int fail = 0;
			foreach( var c in cg.Curves ) {
				int max = Calculate.Max( c );
				int leftIndex, rightIndex;
				int count = Calculate.SampleCount( c, cg, percent, out leftIndex, out rightIndex );
				float ratio = (float)( max - c[leftIndex] ) / count;

				if( ratio < Math.Min( minratio, maxratio ) || ratio > Math.Max( minratio, maxratio ) ) {
					fail++;
				}
			}
			return fail;
		}

		/// <summary>
		/// The ratio is the peak over the sample count, e.g. 600 over 40 gives 15. The first
		/// group's smallest and largest ratios form the band that both groups are scored against.
		/// </summary>
		private void PrintSampleToPeakRatio( ref DrawParameters dp ) {
			if( dp.CurveGroups.Count > 1 ) {
				CurveGroup g1 = dp.CurveGroups[0];
				CurveGroup g2 = dp.CurveGroups[1];

				int pc = dp.PeakSampleRatioPercent;

				float rmin = float.MaxValue;
				float rmax = float.MinValue;
				foreach( var c in g1.Curves ) {
					int max = Calculate.Max( c );
					int count = Calculate.SampleCount( c, g1, pc );
					float ratio = (float)max / count;
					if( ratio < rmin ) {
						rmin = ratio;
					}
					if( ratio > rmax ) {
						rmax = ratio;
					}
				}

				// Without leading newlines this caption starts on the top text line.
				string caption = "";

				caption += "\nCurve 1 Min Peak to Sample Count: " + rmin;
				caption += "\nCurve 1 Max Peak to Sample Count: " + rmax;


				int g1s = CountSamplePeakRatioFails( g1, pc, rmin, rmax );

				caption += String.Format( "\nGood Detection Rate: ( {1} / {2} )   {0}%",
				                          Math.Round( 100f * g1s / g1.Curves.Count, 2 ),
				                          g1s.ToString().PadLeft( 3, '0' ),
				                          g1.Curves.Count.ToString().PadLeft( 3, '0' ) );

				int g2s = CountSamplePeakRatioFails( g2, pc, rmin, rmax );

				caption += String.Format( "\n Bad Detection Rate: ( {1} / {2} )   {0}%",
				                          Math.Round( 100f * g2s / g2.Curves.Count, 2 ),
				                          g2s.ToString().PadLeft( 3, '0' ),
				                          g2.Curves.Count.ToString().PadLeft( 3, '0' ) );

				using( Font f = new Font( FontFamily.GenericMonospace, 10 ) ) {
					_graphics.DrawString( caption, f, Brushes.White, 0, 0 );
				}

				DrawSamplePeakLines( g1, pc );
			}
		}

		/// <summary>
		/// Counts curves whose peak-to-count ratio falls outside the band, in either bound order.
		/// </summary>
		private static int CountSamplePeakRatioFails( CurveGroup cg, int percent, float minratio, float maxratio ) {
			int fail = 0;
			foreach( var c in cg.Curves ) {
				int max = Calculate.Max( c );
				int midspan = Calculate.SampleCount( c, cg, percent );
				float ratio = (float)max / midspan;

				if( ratio < Math.Min( minratio, maxratio ) || ratio > Math.Max( minratio, maxratio ) ) {
					fail++;
				}
			}
			return fail;
		}

		#endregion

		/// <summary>
		/// Compares the first group's envelope with that of every other group. For each envelope
		/// pairing, it boxes the spans between the points Calculate.InflectionPoints returns and
		/// splits the boxes into front and back by whether they end past the higher peak. Boxes are
		/// weighted by the share of compared curves outside the reference envelope. The weighted
		/// averages give one VR box and one HR box, whose accuracy is printed.
		/// </summary>
		private void FindRegions( DrawParameters dp ) {
			var align = CommOps.Contains( Calculation.Align, dp.Calculations );

			RegionHelper rh = new RegionHelper {
				Size = _size,
				RefCurve = dp.CurveGroups[0].Curves[0]
			};
			// With Align, the reference group is aligned against its own first curve, as
			// DrawThread aligns groups.
			rh.Curves1 = align ? Calculate.Align( rh.RefCurve, dp.CurveGroups[0], dp ) : dp.CurveGroups[0].Curves;
			Calculate.MinMax( rh.Curves1, out rh.Min1, out rh.Max1 );
			rh.PointsMin1 = GeneratePoints( rh.Min1, _size, dp.CurveGroups[0].MaxHeight );
			rh.PointsMax1 = GeneratePoints( rh.Max1, _size, dp.CurveGroups[0].MaxHeight );

			Color cin = Color.Red;
			Color cout = Color.Orange;
			Color cinout = Color.Violet;
			Color coutin = Color.LightBlue;

			var frontregions = new List<RectangleF>();
			var backregions = new List<RectangleF>();

			PointF[] points;
			List<RectangleF> rects;
			var frontpercentages = new List<Pair<RectangleF, float>>();
			var backpercentages = new List<Pair<RectangleF, float>>();

			string caption = "";

			//
			// compare each curve with it's counterpart to figure out the regions
			//
			for( int i = 1; i < dp.CurveGroups.Count; i++ ) {
				rh.Curves2 = align ? Calculate.Align( rh.RefCurve, dp.CurveGroups[i], dp ) : dp.CurveGroups[i].Curves;
				Calculate.MinMax( rh.Curves2, out rh.Min2, out rh.Max2 );
				rh.PointsMin2 = GeneratePoints( rh.Min2, _size, dp.CurveGroups[i].MaxHeight );
				rh.PointsMax2 = GeneratePoints( rh.Max2, _size, dp.CurveGroups[i].MaxHeight );

				// Four pairings are examined, each in its own colour: min against min, max against
				// max, reference max against compared min, and reference min against compared max.
				Calculate.InflectionPoints( rh.PointsMin1, rh.PointsMin2, out points );
				DrawRegionBoxes( points, cin, out rects );
				Sort( rects, MaxIndexOf( rh.Min1, rh.Min2 ), rh.RefCurve.Count, frontregions, backregions );
				caption = PrintPercentage( rh, rects, cin, caption );

				Calculate.InflectionPoints( rh.PointsMax1, rh.PointsMax2, out points );
				DrawRegionBoxes( points, cout, out rects );
				Sort( rects, MaxIndexOf( rh.Max1, rh.Max2 ), rh.RefCurve.Count, frontregions, backregions );
				caption = PrintPercentage( rh, rects, cout, caption );

				Calculate.InflectionPoints( rh.PointsMax1, rh.PointsMin2, out points );
				DrawRegionBoxes( points, cinout, out rects );
				Sort( rects, MaxIndexOf( rh.Max1, rh.Min2 ), rh.RefCurve.Count, frontregions, backregions );
				caption = PrintPercentage( rh, rects, cinout, caption );

				Calculate.InflectionPoints( rh.PointsMin1, rh.PointsMax2, out points );
				DrawRegionBoxes( points, coutin, out rects );
				Sort( rects, MaxIndexOf( rh.Min1, rh.Max2 ), rh.RefCurve.Count, frontregions, backregions );
				caption = PrintPercentage( rh, rects, coutin, caption );

				CalculatePercentages( rh, frontregions, frontpercentages );
				CalculatePercentages( rh, backregions, backpercentages );
			}

			// Empty comes back when no box has a nonzero weight, and the drawing below treats that
			// as no region found.
			RectangleF front = WeightedAverage( frontpercentages );
			RectangleF back = WeightedAverage( backpercentages );


			// For the final accuracy figures the compared set is every curve from all groups after
			// the first, without alignment.
			List<IList<int>> curves = new List<IList<int>>();
			for( int i = 1; i < dp.CurveGroups.Count; i++ ) {
				curves.AddRange( dp.CurveGroups[i].Curves );
			}
			rh.Curves2 = curves;

			using( Pen p = new Pen( Color.White ) ) {
				using( Brush b = new SolidBrush( p.Color ) ) {
					using( Font f = new Font( FontFamily.GenericMonospace, 12 ) ) {
						// Captions go in a 40-pixel strip across the top, placed with
						// ImagingOps.TopRight.
						var acl = new RectangleF( 0, 0, _size.Width, 40 );
						//
						// draw VR
						//
						p.Width = 4;
						p.DashStyle = DashStyle.DashDotDot;
						// VR: dashed lines at the averaged front box's left and right edges.
						// Accuracy is 100 minus the percent of curves outside the envelope at the
						// box's midpoint, e.g. 3 of 20 outside gives 85.
						if( front != RectangleF.Empty ) {
							_graphics.DrawLine( p, front.X, 0, front.X, _size.Height );
							_graphics.DrawLine( p, front.X + front.Width, 0, front.X + front.Width, _size.Height );
							int countout = CountCurves( rh, front.X + front.Width / 2 );
							float et = 100f - 100f * countout / rh.Curves2.Count;
							_graphics.DrawString( String.Format(
								"VR Estimated Detection Accuracy: {0}%",
								Math.Round( et, 2 ) ), f, b, acl, ImagingOps.TopRight );
						} else {
							_graphics.DrawString( "Unable to find a significant VR!", f, b, acl, ImagingOps.TopRight );
						}
						//
						// draw HR
						//
						if( back != RectangleF.Empty ) {
							// HR: one line at the averaged back box's bottom edge and one at the
							// highest point of the reference max envelope, found as the smallest y
							// because bitmap y grows downward. The leading newline puts this text
							// on the strip's second line.
							_graphics.DrawLine( p, 0, back.Y + back.Height, _size.Width, back.Y + back.Height );
							int minindex = 0;
							float minval = float.MaxValue;
							for( int i = 0; i < rh.PointsMax1.Length; i++ ) {
								if( rh.PointsMax1[i].Y < minval ) {
									minval = rh.PointsMax1[i].Y;
									minindex = i;
								}
							}
							_graphics.DrawLine( p, 0, rh.PointsMax1[minindex].Y, _size.Width,
							             rh.PointsMax1[minindex].Y );
							int countout = CountCurves( rh, back.X + back.Width / 2 );
							float et = 100f - 100f * countout / rh.Curves2.Count;
							_graphics.DrawString( String.Format( "\nHR Estimated Detection Accuracy: {0}%", Math.Round( et, 2 ) ),
							               f, b, acl, ImagingOps.TopRight );
						} else {
							_graphics.DrawString( "\nUnable to find a significant HR!", f, b, acl, ImagingOps.TopRight );
						}
					}
				}
			}
		}

		/// <summary>
		/// Averages position and size, weighted by each box's percentage. E.g. X 100 with weight 20
		/// and X 200 with weight 60 give (2000 + 12000) / 80 = 175. Boxes with weight 0 do not move
		/// the result.
		/// </summary>
		private static RectangleF WeightedAverage( List<Pair<RectangleF, float>> percentages ) {
			float width = 0;
			float y = 0;
			float h = 0;
			float total = 0;
			float x = 0;
			foreach( var pair in percentages ) {
				var rect = pair.A;
				x += rect.X * pair.B;
				y += rect.Y * pair.B;
				width += rect.Width * pair.B;
				h += rect.Height * pair.B;
				total += pair.B;
			}
			// A zero total, from no boxes or all-zero weights, yields Empty instead of dividing by
			// zero.
			if( total > 0 ) {
				return new RectangleF {
					X = x / total,
					Y = y / total,
					Width = width / total,
					Height = h / total
				};
			}
			return RectangleF.Empty;
		}

		#region Region Calculations

		/// <summary>
		/// For each box, prints the percent of compared curves outside the reference envelope at
		/// the box's middle column, one line per box below the text already in prefix. Returns the
		/// grown prefix so the next call continues underneath.
		/// </summary>
		private string PrintPercentage( RegionHelper rh, IList<RectangleF> rects, Color color, string prefix ) {
			using( SolidBrush b = new SolidBrush( color ) ) {
				using( Font f = new Font( FontFamily.GenericMonospace, 12 ) ) {
					foreach( RectangleF rect in rects ) {
						float midpt = rect.X + rect.Width / 2;
						int countout = CountCurves( rh, midpt );
						_graphics.DrawString( prefix + String.Format( "Percentage Outside: {0}%",
						                                       Math.Round( 100 * (double)countout / rh.Curves2.Count,
						                                                   2 ) ), f, b, 0, 0 );
						prefix += "\n";
					}
				}
			}
			return prefix;
		}

		/// <summary>
		/// Stores each box with its outside percentage, which WeightedAverage uses as the box's
		/// weight.
		/// </summary>
		private static void CalculatePercentages( RegionHelper rh, IList<RectangleF> rects,
		                                          List<Pair<RectangleF, float>> percentages ) {
			foreach( RectangleF rect in rects ) {
				float midpt = rect.X + rect.Width / 2;
				int countout = CountCurves( rh, midpt );
				var pair = new Pair<RectangleF, float> {A = rect, B = 100f * countout / rh.Curves2.Count};
				percentages.Add( pair );
			}
		}


		/// <summary>
		/// Converts a box's right edge to a sample index. Boxes ending past maxindex go to back,
		/// and all others, including those ending exactly at it, go to front. E.g. right edge 500
		/// on the 750-wide bitmap with 150 samples gives index 100.
		/// </summary>
		private void Sort( IList<RectangleF> rects, int maxindex, int curvecount, List<RectangleF> frontrects,
		                   List<RectangleF> backrects ) {
			foreach( RectangleF rect in rects ) {
				int curveloc = (int)( ( rect.X + rect.Width ) / _size.Width * curvecount );
				if( curveloc > maxindex ) {
					backrects.Add( rect );
				} else {
					frontrects.Add( rect );
				}
			}
		}

		/// <summary>
		/// Returns the peak index of whichever series has the larger maximum; on a tie the second
		/// series wins.
		/// </summary>
		private static int MaxIndexOf( IList<int> curve1, IList<int> curve2 ) {
			int index1;
			float maxval1 = Calculate.Max( curve1, out index1 );
			int index2;
			float maxval2 = Calculate.Max( curve2, out index2 );
			if( maxval1 > maxval2 ) {
				return index1;
			}
			return index2;
		}

		/// <summary>
		/// Maps bitmap x to a sample index on the reference curve, e.g. x 375 of 750 with 150
		/// samples gives 75. It then counts compared curves at or below the reference minimum or at
		/// or above the reference maximum there. Every compared curve and both envelopes need more
		/// samples than that index.
		/// </summary>
		private static int CountCurves( RegionHelper rh, float x ) {
			var i = (int)( x / rh.Size.Width * rh.RefCurve.Count );
			int countout = 0;

			foreach( var curve2 in rh.Curves2 ) {
				if( curve2[i] <= rh.Min1[i] ) {
					countout++;
				} else if( curve2[i] >= rh.Max1[i] ) {
					countout++;
				}
			}
			return countout;
		}

		/// <summary>
		/// Treats each consecutive pair of points as opposite corners of a box and keeps only boxes
		/// larger than 0.5 percent of the bitmap area, 3750 square pixels on 750 by 1000. Each kept
		/// box is outlined solid, with a dash-dot-dot line down its middle.
		/// </summary>
		private void DrawRegionBoxes( PointF[] points, Color color, out List<RectangleF> rectangles ) {
			using( Pen p = new Pen( color ) ) {
				rectangles = new List<RectangleF>();
				for( int i = 0; i + 1 < points.Length; i++ ) {
					float w = Math.Abs( points[i].X - points[i + 1].X );
					float h = Math.Abs( points[i].Y - points[i + 1].Y );
					float area = w * h;
					float minarea = 0.005f * _size.Width * _size.Height;
					if( area > minarea ) {
						float x = Math.Min( points[i].X, points[i + 1].X );
						float y = Math.Min( points[i].Y, points[i + 1].Y );
						float midx = x + w / 2;
						p.DashStyle = DashStyle.Solid;
						_graphics.DrawRectangle( p, x, y, w, h );
						p.DashStyle = DashStyle.DashDotDot;
						_graphics.DrawLine( p, midx, y, midx, y + h );
						rectangles.Add( new RectangleF( x, y, w, h ) );
					}
				}
			}
		}

		#endregion
		#region Helper Structs

		/// <summary>
		/// Links a drawn curve's source data, its bitmap points and its colour, so hover can
		/// highlight it and removal can find its data in the groups.
		/// </summary>
		private struct Triplet {
			public IList<int> Data;
			public PointF[] Points;
			public Color Color;
		}

		#endregion
	}
}
