/*
 * Checks drawing and hit-testing of the imaging controls without a sensor or main window; xUnit
 * builds a new instance per test, so each gets its own form, device model and channel 1. Curve
 * builds frames byte by byte, and Arrive hands them to the model's private response handler by
 * reflection, so readings reach the trend and the curve image by the program's own path. Controls
 * are then refreshed, and their positions, readings and bitmap pixels are compared. Mouse input is
 * simulated by calling the protected OnMouse* methods, and Dispose stops the model's idle timer
 * and disposes the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Talrenix.Cfm.Imaging;
using Talrenix.Cqs.Imaging;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Imaging;
using Talrenix.Utilities;
using Xunit;

namespace CQSView.Tests.Imaging
{
    public class ImagingTests : IDisposable
    {
        readonly Form _form = new Form { ClientSize = new Size(400, 200) };
        readonly CqsDeviceModel _model = new CqsDeviceModel(1, true);
        readonly CqsChannel _channel = new CqsChannel(1);

        public ImagingTests()
        {
            // The channel is added to the model before any response arrives, so parsed curves have
            // a channel to go to.
            _model.AddChannel(_channel);
            // Showing the form gives the controls added later a handle and a real size to render
            // into.
            _form.Show();
        }

        public void Dispose()
        {
            // Stops the model's idle timer before the form goes, so the timer does not keep firing
            // after the test.
            _model.IdleTimer.Stop();
            _form.Dispose();
        }

        /// <summary>A binary run curve frame of channel 1, as the sensor sends it: header, fixed block, samples, 2 trailing bytes.</summary>
        static BinaryCurveResponse Curve(ushort contactTime, uint passes, byte[] samples)
        {
            // The header bytes are used as they stand. Add then writes each value big-endian, most
            // significant byte first, in the given number of bytes.
            var bytes = new List<byte> { 2, (byte)'C', (byte)'F', (byte)'0', (byte)'4', (byte)'1' };
            // For example, Add(300, 2) appends 0x01 then 0x2C.
            void Add(long value, int size) { for (int i = size - 1; i >= 0; i--) bytes.Add((byte)(value >> (8 * i))); }
            // The fixed block holds the sample count, 10, the contact time, a zero byte, the pass
            // number and four zero bytes. Then come two zero bytes and the sample count minus one
            // twice, which is 99 for 100 samples.
            Add(samples.Length, 2); Add(10, 2); Add(contactTime, 2); Add(0, 1); Add(passes, 4); Add(0, 4);
            Add(0, 2); Add(samples.Length - 1, 2); Add(samples.Length - 1, 2);
            bytes.AddRange(samples);
            // Two trailing bytes, the last one 0x0D, close the frame after the samples.
            bytes.Add(0); bytes.Add(0x0D);
            return new BinaryCurveResponse(bytes.ToArray());
        }

        /// <summary>Hands a parsed response to the model on the UI thread, as its communication thread does.</summary>
        void Arrive(object response)
        {
            typeof(CqsDeviceModel).GetMethod("OnObjectParsedInvoked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_model, new[] { response });
        }

        static void Mouse(Control c, string method, int y, int? x = null)
        {
            // x defaults to the control's horizontal middle, so callers usually give only y.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x ?? c.Width / 2, y, 0) });
        }

        [Fact]
        public void TrendDrawsABarForEachArrivedCurve()
        {
            TrendGraph trend = _channel.Trends[0];
            trend.Dock = DockStyle.Fill;
            _form.Controls.Add(trend);
            // The first Refresh renders the empty trend; blank copies that bitmap before any
            // reading arrives, for pixel comparison.
            trend.Refresh();
            TrendGraphState s = trend.State;
            var blank = new Bitmap(s.Bitmap);

            for (uint n = 1; n <= 3; n++)
                Arrive(Curve(300, n, new byte[100]));
            trend.Refresh();

            Assert.Equal(3, s.Readings.Count);
            // y is 3 pixels above TargetPosition + LowerPixelCount, a row that must change
            // wherever a bar is drawn.
            int y = s.Positions.TargetPosition + s.Positions.LowerPixelCount - 3;
            for (int i = 0; i < 3; i++)
            {
                // Bar i is sampled at the separator plus i intervals plus one bar width, and each
                // of the three must differ from the blank image.
                int x = (int)(s.Positions.SeperatorPosition + s.Positions.XInterval * i + s.Positions.BarWidth);
                Assert.NotEqual(blank.GetPixel(x, y), s.Bitmap.GetPixel(x, y));
            }
            // Slot 10 has no reading, so its pixel must match the blank image, showing that bars
            // appear only for arrived curves.
            int empty = (int)(s.Positions.SeperatorPosition + s.Positions.XInterval * 10 + s.Positions.BarWidth);
            Assert.Equal(blank.GetPixel(empty, y), s.Bitmap.GetPixel(empty, y));
        }

        [Fact]
        public void HoverOverTheTrendTellsTheReadingUnderTheCursor()
        {
            // Program.RM is swapped for ResourceManager.Singleton only while the ChannelControl is
            // built and then put back, so other tests keep their setting.
            ResourceManager texts = Program.RM;
            Program.RM = ResourceManager.Singleton;
            var view = new ChannelControl(_channel) { Dock = DockStyle.Fill };
            Program.RM = texts;
            _form.ClientSize = new Size(1000, 500);
            _form.Controls.Add(view);
            for (uint n = 1; n <= 3; n++)
                Arrive(Curve((ushort)(100 * n), n, new byte[100]));
            TrendGraph trend = _channel.Trends[0];
            trend.Refresh();

            var p = trend.State.Positions;
            typeof(Control).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(trend, new object[] { EventArgs.Empty });
            // x = separator + 1.5 intervals falls in the middle of the second slot. The tip must
            // therefore describe reading index 2, whose contact time of 200 shows as 20.0 %.
            Mouse(trend, "OnMouseMove", trend.Height / 2, (int)(p.SeperatorPosition + p.XInterval * 1.5f));
            trend.Refresh();

            // The tip text is read from ChannelControl's private _toolTip, as set for the trend
            // control.
            string tip = ((ToolTip)typeof(ChannelControl).GetField("_toolTip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view)).GetToolTip(trend);
            Assert.Contains("Index: 2", tip);
            Assert.Contains("Contact: 20.0 %", tip);
        }

        [Fact]
        public void DraggingTheLimitLineReportsTheValueUnderTheCursorAndCancelRestoresIt()
        {
            TrendGraph trend = _channel.Trends[0];
            trend.Dock = DockStyle.Fill;
            _form.Controls.Add(trend);
            trend.SetTarget(0, 0, 200);
            trend.CanDrag = true;
            trend.Refresh();
            // Both rows are read once after the first render and reused for both drags.
            int line = trend.State.Positions.TolerancePosition;
            int lower = trend.State.Positions.TargetPosition + trend.State.Positions.LowerPixelCount;
            var cancel = false;
            int dragged = -1;
            // The handler keeps e.Upper, the value reported at release, and cancels the drag while
            // cancel is set.
            trend.Dragged += (o, e) => { dragged = e.Upper; e.Cancel = cancel; };

            Mouse(trend, "OnMouseDown", line);
            Mouse(trend, "OnMouseUp", (line + lower) / 2);
            Assert.Equal(100, dragged);
            Assert.Equal(100, trend.State.Values.UpperLimit);
            Assert.True(trend.IsDraggingCommitted);

            // With cancel set, the report (50) still arrives, but UpperLimit must stay at 100.
            cancel = true;
            trend.Refresh();
            Mouse(trend, "OnMouseDown", line);
            Mouse(trend, "OnMouseUp", (line + lower) / 2);
            Assert.Equal(50, dragged);
            Assert.Equal(100, trend.State.Values.UpperLimit);
        }

        [Fact]
        public void CurveImageDrawsTheCurveThatArrivedForItsChannel()
        {
            var image = _channel.CurveImage;
            _form.Controls.Add(image);
            var samples = new byte[100];
            for (int i = 0; i < samples.Length; i++)
                samples[i] = (byte)(200 - Math.Abs(i - 50) * 4);

            Arrive(Curve(300, 1, samples));
            image.Refresh();

            var s = image.State;
            Assert.Equal(50, s.RunData.PeakIndex);
            foreach (int i in new[] { 10, 50, 80 })
                Assert.Equal(s.Colors.RunCurve.ToArgb(), s.Bitmap.GetPixel(s.RunData.Points[i].X, s.RunData.Points[i].Y).ToArgb());
        }

        [Fact]
        public void PeakAlignmentAlignsEveryCurveOfTheGroup()
        {
            var group = new CurveGroup(Color.Red);
            group.Curves.Add(new List<int> { 0, 5, 9, 5, 0, 0 });
            group.Curves.Add(new List<int> { 0, 0, 5, 9, 5, 0 });
            // The group's curves peak (9) at indexes 2 and 3, and the reference peaks at 4, so
            // alignment must move every curve's peak to index 4.
            var reference = new List<int> { 0, 0, 0, 5, 9, 5 };

            var aligned = Calculate.AlignPeak(reference, group);

            // One aligned curve comes back for each curve in the group.
            Assert.Equal(2, aligned.Count);
            foreach (var curve in aligned)
                Assert.Equal(4, curve.IndexOf(9));
        }

        [Fact]
        public void PeakAlignmentWithAnEmptyFirstGroupDrawsTheOtherGroups()
        {
            var overlapped = new OverlappedCurve { Dock = DockStyle.Fill };
            _form.Controls.Add(overlapped);
            var group = new CurveGroup(Color.Red);
            // Only the red group has a curve; the blue group placed first stays empty, which is
            // the case being checked.
            group.Parse(new List<int> { 0, 5, 9, 5, 0 }, 10);
            var dp = new DrawParameters
            {
                CurveGroups = new List<CurveGroup> { new CurveGroup(Color.Blue), group },
                Calculations = Calculation.AlignPeak | Calculation.AllCurves
            };

            // the pool thread's work of Draw, run here so that a throw fails the test instead of ending the process
            typeof(OverlappedCurve).GetMethod("DrawThread", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(overlapped, new object[] { dp });
            // Processes pending messages so that anything DrawThread posted to the control is
            // handled before _linemem is read.
            Application.DoEvents();

            var lines = (System.Collections.IList)typeof(OverlappedCurve).GetField("_linemem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(overlapped);
            // Exactly one stored line: the non-empty group is drawn and the empty group adds none.
            Assert.Equal(1, lines.Count);
        }

        [Fact]
        public void SigmaRegionDrawsWhenAnEarlierReadingHasNoExtraData()
        {
            TrendGraph trend = _channel.Trends[0];
            trend.Dock = DockStyle.Fill;
            _form.Controls.Add(trend);
            for (uint n = 1; n <= 3; n++)
                Arrive(Curve(300, n, new byte[100]));
            trend.SetTarget(0, 100, 200);
            trend.Refresh();
            TrendGraphState s = trend.State;
            // The first reading's Other is nulled after the refresh. DrawSigmaRegion must run over
            // it without throwing; with no assert, finishing counts as the pass.
            s.Readings[0].Other = null;

            CfmTrendGraphDecorators.DrawSigmaRegion(trend, new DecoratorEventArgs(s));
        }

        [Fact]
        public void VRIndexesEndOnTheLastPointWhenTheCurveNeverReachesTheThirdBoundary()
        {
            // Ten zero samples whose points are spread 20 px apart on x, so point i sits at x = 20
            // * i.
            var data = new CurveData { Curve = Curve(300, 1, new byte[10]), Points = new Point[10] };
            for (int i = 0; i < data.Points.Length; i++)
                data.Points[i] = new Point(i * 20, 0);

            // With these bounds the first two indexes land on 2 and 5. Because no point reaches
            // the third bound, VIndex3 takes the last point, 9.
            CurveImageState.FindVRIndexes(data, 0, 40, 100, 1000, 0);

            Assert.Equal(2, data.VIndex1);
            Assert.Equal(5, data.VIndex2);
            Assert.Equal(9, data.VIndex3);
        }
    }
}
