/*
 * Displays one CqsChannel: its curve image and first trend graph are placed into the table layout
 * next to a counter graphic, a painted profile label and a panel that shows either the comment
 * group or the title panel. The constructor subscribes to the channel's two parse events and hooks
 * mouse and decorator handlers onto every trend. Moving the mouse over a trend converts the
 * pointer position into a reading index stored in _highlightlogentry, then repaints all trends so
 * OnDrawHoverLogLine can build a tooltip for that reading. Typed comment text is sent to the model
 * by the Set button, when the box loses focus, or before the next invoked parse result is handled.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Data;
using System.Globalization;

using Talrenix.Utilities;
using Talrenix.Communications;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Talrenix.Cqs.Interop2;
using Talrenix.Imaging;


namespace CQSView
{
  public partial class ChannelControl : UserControl, ITranslatable
  {
    // FIELDS /////////////////////////////////////////////////////////////////
    #region Fields (4) 

    private readonly CqsChannel _channel;
    /// <summary>
    /// Disposed by Dispose when not null; OnPopupDisposed sets it back to null.
    /// </summary>
    internal Talrenix.PcControls.PopupForm PopupForm;
    private ToolTip _toolTip = new ToolTip();

    /// <summary>
    /// Only true between MouseEnter and MouseLeave, and only then does mouse movement compute a
    /// highlighted reading.
    /// </summary>
    private bool _mouseovertrend;
    /// <summary>
    /// Index into the trend's Readings of the reading under the pointer; -1 means none.
    /// </summary>
    private int _highlightlogentry = -1;
    /// <summary>
    /// Reading the tooltip was last built for; setting it to -1 forces the next decorator pass to
    /// rebuild it.
    /// </summary>
    private int _lastlogentry = -1;

    #endregion  // Fields


    // INTERFACE //////////////////////////////////////////////////////////////
    #region Interface During Construction And Deletion (2) 

    internal void OnPopupDisposed(
      object sender,
      EventArgs e)
    {
      // Keeps Dispose from disposing a popup that is already gone.
      PopupForm = null;
    }   // OnPopupDisposed

    public ChannelControl(CqsChannel channel)
    {
      InitializeComponent();

      // SET STATE //////////////////////////////////////////////////////////////
      _channel = channel;
      // OnObjectParsedInvoked handles curve data and comment flushing; OnObjectParsed handles
      // settings responses.
      _channel.ObjectParsedInvoked += OnObjectParsedInvoked;
      _channel.ObjectParsed += OnObjectParsed;
      _lblProfile.Paint += OnLabelProfile_Paint;

      // INITIALIZE TO KNOWN STATES /////////////////////////////////////////////
      RestoreParentControls();
      // Must follow RestoreParentControls, which already uses Trends[0].
      InitializeTrendControls();
      // Starts with the title panel filling the comment cell and the comment group hidden.
      ShowCommentGroup(false);
      _lblProfile.Visible = true;
      _lblProfile.Paint += OnLabelProfile_Paint;
      

      // TRANSLATE FOR LANGUAGE /////////////////////////////////////////////////
      Translate(Program.RM, ResourceManager.CultureInfo);
    }   // ChannelControl

    internal CqsChannel CqsChannel { get { return _channel; } }
    internal Talrenix.Cqs.Imaging.CounterGraphicsCtrl CounterGraphic { get { return _ctrlCounterGraphics; } }
    #endregion

    #region Interface During Trend Graphics (4) 

    /// <summary>
    /// Each handler is removed before it is added, so calling this again leaves exactly one
    /// subscription per trend instead of stacking duplicates.
    /// </summary>
    public void InitializeTrendControls()
    {
      for (int i = 0; i < _channel.Trends.Count; i++)
      {
        _channel.Trends[i].Dock = DockStyle.Fill;
        _channel.Trends[i].Padding = new Padding(0);
        _channel.Trends[i].Margin = new Padding(0);
        _channel.Trends[i].Decorators -= TrendGraphDecorators.DrawReadingLabels;
        _channel.Trends[i].Decorators -= OnDrawHoverLogLine;
        _channel.Trends[i].MouseEnter -= OnTrendMouseEnter;
        _channel.Trends[i].MouseLeave -= OnTrendMouseLeave;
        _channel.Trends[i].MouseMove -= OnTrendMouseMove;
        _channel.Trends[i].MouseDown -= OnTrendMouseDown;
        _channel.Trends[i].Decorators += TrendGraphDecorators.DrawReadingLabels;
        _channel.Trends[i].Decorators += OnDrawHoverLogLine;
        _channel.Trends[i].MouseEnter += OnTrendMouseEnter;
        _channel.Trends[i].MouseLeave += OnTrendMouseLeave;
        _channel.Trends[i].MouseMove += OnTrendMouseMove;
        _channel.Trends[i].MouseDown += OnTrendMouseDown;
      }
    }   // InitializeTrendControls

    private void OnTrendMouseDown(
      object sender,
      EventArgs e)
    {
      // Resetting _lastlogentry lets the next repaint rebuild the tooltip that was just cleared.
      _toolTip.RemoveAll();
      _lastlogentry = -1;
    }   // OnTrendMouseDown

    private void OnTrendMouseMove(
      object sender,
      MouseEventArgs e)
    {
      var ctrl = sender as TrendGraph;
      var state = ctrl.State as TrendGraphState;

      if (_mouseovertrend)
      {
        // Width of one reading in bitmap pixels: a bitmap 1000 wide with the separator at 200 and
        // 40 readings gives 20.
        float xpadding =
          (float) (state.Bitmap.Width - state.Positions.SeperatorPosition) / state.Parameters.ReadingCount;
        // Scales the control coordinate to bitmap coordinates: e.X 150 on a 500-wide control gives
        // 300, so the index below is (300 - 200) / 20 = 5.
        float mousex =
          (((float) e.X) / ctrl.Width) * state.Bitmap.Width;
        _highlightlogentry =
          (int) ((mousex - state.Positions.SeperatorPosition) / xpadding);

        // All trends are repainted so their decorators, including OnDrawHoverLogLine, see the new
        // index.
        foreach (var trend in _channel.Trends)
        {
          trend.Invalidate();
        }
      }
    }   // OnTrendMouseMove

    private void OnTrendMouseLeave(
      object sender,
      EventArgs e)
    {
      // Clears the highlight and tooltip so nothing stays marked once the pointer is off the
      // trend.
      _toolTip.RemoveAll();
      _highlightlogentry = -1;
      _lastlogentry = -1;
      _mouseovertrend = false;
    }   // OnTrendMouseLeave

    private void OnTrendMouseEnter(
      object sender,
      EventArgs e)
    {
      _mouseovertrend = true;
    }   // OnTrendMouseEnter

    /// <summary>
    /// Runs as a decorator on every trend repaint; because _lastlogentry is shared, only the first
    /// trend drawn after the index changes rebuilds the tooltip and the rest return early.
    /// </summary>
    private void OnDrawHoverLogLine(
      object sender,
      DecoratorEventArgs e)
    {
      if (_lastlogentry == _highlightlogentry)
      {
        return;
      }

      _lastlogentry = _highlightlogentry;

      var logtrend = sender as TrendGraph;
      var state = logtrend.State as TrendGraphState;
      // Out-of-range indexes, including -1, leave any existing tooltip unchanged.
      if (_highlightlogentry > -1 &&
          _highlightlogentry < state.Readings.Count)
      {
        // Default is the 1-based position in the window; advanced view uses the reading's own
        // Index instead.
        int index = _highlightlogentry + 1;

        if (logtrend.DisplayAdvancedView)
        {
          index = state.Readings[_highlightlogentry].Index;
        }
        else if (state.Positions.ReadingLabelUpper > state.Parameters.ReadingCount)
        {
          // When the window is scrolled past the first ReadingCount readings, it adds the offset:
          // upper label 150, count 100, highlight 5 gives 150 - 100 + 5 + 1 = 56.
          index = (state.Positions.ReadingLabelUpper - state.Parameters.ReadingCount) + _highlightlogentry + 1;
        }

        var sb = new StringBuilder();
        sb.Append(
          state.Readings[_highlightlogentry].TimeStamp.ToString("MMM dd"));
        sb.Append(Environment.NewLine);
        sb.Append(
          state.Readings[_highlightlogentry].TimeStamp.ToString("h:mm:ss tt"));
        sb.Append(Environment.NewLine);
        
        sb.Append("Index: ");
        sb.Append(index.ToString());
        sb.Append(Environment.NewLine);

        // Value1 is divided by ten and rounded to one decimal, so 873 shows as 87.3 %.
        var value = Math.Round(state.Readings[_highlightlogentry].Value1 / 10.0, 1);
        // Scales the byte Other[0] linearly onto 0 to 3.30: 255 gives 3.30, 128 gives about 1.66,
        // shown as 1.7 V.
        var threshold =
          (((float)state.Readings[_highlightlogentry].Other[0]) / 255.0f) * 3.30f;
        
        sb.Append("Contact: ");
        sb.Append(string.Format("{0:F1} %", value));
        sb.Append(Environment.NewLine);

        sb.Append("Threshold: ");
        sb.Append(string.Format("{0:F1} V", threshold));


        // Keeps the tooltip up for 60 seconds.
        _toolTip.AutoPopDelay = 60000;
        _toolTip.SetToolTip(logtrend, sb.ToString());
      }
    }   // OnDrawHoverLogLine

    #endregion  // Interface During Trend Graphics


    // IMPLEMENTATION /////////////////////////////////////////////////////////
    #region Implementation Support (5) 

    void OnLabelProfile_Paint(object sender, PaintEventArgs e)
    {
      var label = sender as Label;
      if (label != null)
      {
        Color bg1;
        Color bg2;
        Color fg;
        if (label.Enabled)
        {
          bg1 = Color.White;
          bg2 = Util.LogoBlue(255);
          fg = Util.LogoBlue(255);
        }
        else
        {
          bg1 = Color.White;
          bg2 = Color.Gray;
          fg = Color.Gray;
        }
        var rect = label.ClientRectangle;
        // Angle 0 makes the gradient run left to right from white to bg2, and filling the whole
        // client area covers the label's own drawing, so the text is drawn again below.
        using (var gradbrush = new LinearGradientBrush(
          rect, bg1, bg2, 0.0f, false))
        {
          e.Graphics.FillRectangle(gradbrush, rect);
        }
        using (var brush = new SolidBrush(fg))
        {
          e.Graphics.DrawString(label.Text,
            label.Font, brush, rect, ImagingOps.MiddleLeft);
        }
      }
    }   // OnLabelProfile_Paint

    /// <summary>
    /// Each block scopes its own response variable so both casts can use the same name.
    /// </summary>
    private void OnObjectParsed(
      object sender,
      object parsed)
    {
      {
        var response = parsed as ChannelSettingsResponse;
        if (response != null)
        {
          // Only channel settings arrive here, so device settings are passed as null.
          _ctrlCounterGraphics.UpdateSettings(response.Settings, null, CqsChannel.Number);


          // SetLogTrendTargets receives a clone, and is skipped if the clone is not a
          // ChannelMemory.
          var memory = _channel.Memory.Clone() as ChannelMemory;
          if (memory != null) _channel.SetLogTrendTargets(memory);
        }
      }
      {
        var response = parsed as DeviceSettingsResponse;
        if (response != null)
        {
          // Combines the new device settings with the channel settings already held in memory.
          _ctrlCounterGraphics.UpdateSettings(
            CqsChannel.Memory.ChannelSettings, response.Settings, CqsChannel.Number);
        }
      }
    }   // OnObjectParsed

    public void UpdatedProfileTitle(string profileName, bool enable = true)
    {
      // Off the UI thread the call is reposted with BeginInvoke and returns at once, so the label
      // changes later, not before this returns.
      if (InvokeRequired)
      {
        BeginInvoke((MethodInvoker)delegate
        {
          UpdatedProfileTitle(profileName, enable);
        });
        return;
      }

      _lblProfile.Text = profileName;
      _lblProfile.Enabled = enable;


      // The Paint handler picks its colours from Enabled, so a repaint is forced after Enabled
      // changes.
      _lblProfile.Invalidate();
    }   // UpdatedProfileTitle

    /// <summary>
    /// Exactly one of the two panels is visible and docked to fill the shared cell.
    /// </summary>
    public void ShowCommentGroup(bool show = true)
    {
      if (show)
      {
        _groupComment.Dock = DockStyle.Fill;
        _appTitlePanel.Dock = DockStyle.None;
      }
      else
      {
        _groupComment.Dock = DockStyle.None;
        _appTitlePanel.Dock = DockStyle.Fill;
      }
      _groupComment.Visible = show;
      _appTitlePanel.Visible = !show;
    }   // ShowCommentGroup

    private void OnObjectParsedInvoked(
      object sender,
      object parsed)
    {
      // Sends pending typed text first, so the ResetText further down cannot discard an unsent
      // comment.
      if (_newComment && _txtComment.Text.Length > 0)
      {
        _btnSet.PerformClick();
      }

      var channel = sender as CqsChannel;
      if (channel != null)
      {
        var curveData = parsed as ICurveResponse;
        if (curveData != null)
        {
          // FINISHED LOG MODE //////////////////////////////////////////
          if (channel.CqsModel.State.LogState == CfmLogState.Finished)
          {
            // A finished log makes the comment group editable again after StartLogMode or
            // SetLogMode disabled it.
            _groupComment.Visible = true;
            _txtComment.Enabled = true;
            _btnSet.Enabled = true;
          }
          if (curveData.MsgIndex == '4')
          {
            // Trends are flagged and redrawn only when at least one pass or fail has been counted;
            // Refresh repaints synchronously.
            if (curveData.CtrFail + curveData.CtrPass > 0)
            {
              foreach (var logTrend in CqsChannel.Trends)
              {
                ((TrendGraphState)logTrend.State).NewCurveData = true;
                logTrend.Refresh();
              }
            }
            _txtComment.ResetText();
            _ctrlCounterGraphics.UpdateCounters(curveData);
          }
        }
      }
    }   // OnObjectParsedInvoked

    /// <summary>
    /// Adding a control to this layout takes it out of any other parent; the curve image spans
    /// three rows of the left column, and Trends[0] must exist.
    /// </summary>
    public void RestoreParentControls()
    {
      _tableLayoutPanel.Controls.Add(_channel.CurveImage, 0, 0);
      _tableLayoutPanel.SetRowSpan(_channel.CurveImage, 3);

      _tableLayoutPanel.Controls.Add(_channel.Trends[0], 1, 1);
    }   // RestoreParentControls

    public void RestoreTrendData()
    {
      // Redraws every trend at the position the first trend currently shows.
      int previousState =
                  (this.CqsChannel.Trends[0].State as TrendGraphState).Positions.ReadingLabelUpper;

      _channel.DrawAllTrends(previousState);

    }   // RestoreTrendData

    internal void OnHardwareStatus(
      object sender, 
      EventArgs e)
    {
    }   // OnHardwareStatus

    /// <summary>
    /// Walks up the Parent chain recursively; it must be called on a control that sits under a
    /// FormMain, or it reaches a null parent and throws.
    /// </summary>
    FormMain GetDeviceForm(Control c)
    {
      var form = c as FormMain;

      return (form == null) ? GetDeviceForm(c.Parent) : form;
    }   // GetDeviceForm

    internal bool OnRealtimeMode(
      object sender,
      EventArgs e)
    {
      // NOT AUTHORIZED AND LOG DEVICE ////////////////////////////////////////
      if (Program.User.Realtime == false &&
          Talrenix.Cqs.Library.CqsViewRegistry.Interop2 == true)
      {
        Interop2.TriggerEvent(
          Talrenix.Cqs.Interop2.EventCode.UserSecurity,
          Program.RM.GetString("CQS_AuthNoRealTimeMode"));
        return false;
      }

      return Program.CheckAuthorization(Program.User.Realtime);
    }   // OnRealtimeMode

    internal void OnResetDefaults(
      object sender,
      EventArgs e)
    {
      // Popups lose top-most status around the reset; ResetSuccess is posted with BeginInvoke, so
      // it may show after they are top-most again.
      Program.SetAllPopupsTopMost(false);
      if (_channel.Connected)
      {
        if (_channel.CqsModel.ResetToDefaults())
        {
          BeginInvoke((MethodInvoker)delegate
          {
            CqsMessages.ResetSuccess();
          });
        }
      }
      else
      {
        CqsMessages.NoConnection();
      }
      Program.SetAllPopupsTopMost(true);
    }   // OnResetDefaults

    public void SetLogMode(CfmLogState state)
    {
      // Only Started disables commenting; other states leave the controls as they are.
      if (state == CfmLogState.Started)
      {
        _btnSet.Enabled = false;
        _txtComment.Enabled = false;
      }
    }   // SetLogMode

    public void StartLogMode()
    {
      _txtComment.Enabled = false;
      _btnSet.Enabled = false;
    }   // StartLogMode

    private void OnSetComment(
      object sender,
      EventArgs e)
    {
      // The button stays disabled while the comment is appended, so it cannot be clicked again
      // mid-call.
      _btnSet.Enabled = false;

      // APPEND COMMENT ///////////////////////////////////////////////////////
      string comment = _txtComment.Text;
      // The model takes a zero-based channel byte: channel 1 is sent as 0.
      _channel.CqsModel.AppendComment(_txtComment.Text, (byte)(_channel.Number - 1));
      if (_channel.MemoryPeek != null)
      {
        _channel.MemoryPeek.Comment = comment;
      }
      // Clears the pending flag so the next invoked parse does not send the same text again.
      _newComment = false;
      _txtComment.SelectAll();

      _btnSet.Enabled = true;
    }   // OnSetComment

    #endregion  // Implementation Support


    // ITRANSLATABLE //////////////////////////////////////////////////////////
    #region ITranslatable Members

    public void Translate(ResourceManager resources, CultureInfo culture)
    {
      _ctrlCounterGraphics.Translate(resources, culture);

      _btnSet.Text     = resources.GetString("CQS_Set", culture);
      _groupComment.Text = resources.GetString("CQS_Comment");
    }   // Translate

    #endregion  // ITranslatable Members

    private void _txtComment_Leave(object sender, EventArgs e)
    {
      
      // Invoke runs the check synchronously; any non-empty text is sent on leaving, whether or not
      // it was sent already.
      Invoke((MethodInvoker)delegate
      {
        var ctrl = sender as TextBox;

        if (ctrl != null &&
          string.IsNullOrEmpty(ctrl.Text) == false)
        {

          _btnSet.PerformClick();
        }
      });
    }

    private void _txtComment_KeyUp(object sender, KeyEventArgs e)
    {
      // Any key release marks the text as an unsent comment.
      _newComment = true;
    }
    private bool _newComment = false;
    private void _ctrlCounterGraphics_Load(object sender, EventArgs e)
    {

    }
  }   // ChannelControl
}   // CQSView
