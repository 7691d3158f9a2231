using System;
using System.Windows.Forms;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;

namespace Talrenix.Cqs.Controller
{
  public class SignatureAnalysisController : ControllerBase
  {
    private System.Windows.Forms.Label _lblLimit;
    private System.Windows.Forms.Label _lblSensitivity;
    private System.Windows.Forms.Label _lblAutoSens;
    private System.Windows.Forms.CheckBox _chkAutoSens;
    private System.Windows.Forms.NumericUpDown _numLimit;
    private System.Windows.Forms.ComboBox _cboSensitivity;

    private Boolean _isUserModified;
    private bool _evntHndlrsDisabled;

    public SignatureAnalysisController(Control parent)
      : base(parent)
    {
      _numLimit.Minimum = 0;
      _numLimit.Maximum = Cqs_Limits.ThreshLimitMax / 10;
      for (int i = 1; i <= 20; i++)
      {
        _cboSensitivity.Items.Add(string.Format("{0}", i));
      }
      _chkAutoSens.CheckedChanged += OnAutoSens_CheckedChanged;

      //
      // Attach event handlers to dialog box controls.
      //
      DisableEventHandlers(false);
    }

    /// <summary>
    /// Mark the dialog box dirty if user COMBO selection changes.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnSelectedIndexChanged(object sender, System.EventArgs e)
    {
      var dlg = sender as ComboBox;
      if (dlg != null && !_evntHndlrsDisabled)
      {
        IsUserModified = true;
      }
    }

    /// <summary>
    /// Mark the dialog box dirty if user NUM UP DOWN CTRL selection changes.
    /// </summary>
    private void OnUpDownValueChanged(object sender, System.EventArgs e)
    {
      var dlg = sender as NumericUpDown;
      if (dlg != null && !_evntHndlrsDisabled)
      {
        IsUserModified = true;
      }
    } /* OnUpDownValueChanged */

    /// <summary>
    /// Called from owner dialog box to determine when to prompt for save
    /// on Cancel and Close events.
    /// </summary>
    public Boolean IsUserModified
    {
      get
      {
        Boolean dirty = _isUserModified;
        _isUserModified = false; // clear after one read.
        return dirty;
      }

      set
      {
        _isUserModified = value;
      }
    }

    /// <summary>
    /// Detach the event handlers so that the dialog box values
    /// can be loaded without setting the dialog dirty bit flag.
    /// </summary>
    private void DisableEventHandlers(bool disable = true)
    {
      if (disable)
      {
        _numLimit.ValueChanged -= new System.EventHandler(this.OnUpDownValueChanged);
        _cboSensitivity.SelectedIndexChanged -= new System.EventHandler(this.OnSelectedIndexChanged);
      }
      else
      {
        _numLimit.ValueChanged += new System.EventHandler(this.OnUpDownValueChanged);
        _cboSensitivity.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
      }

      _evntHndlrsDisabled = disable;
    }
    private void OnAutoSens_CheckedChanged(object sender, EventArgs e)
    {
      var chk = sender as CheckBox;
      if (chk != null)
      {
        //  Disable sensitivity selection.
        _cboSensitivity.Enabled = !chk.Checked;
      }
    }

    public override string ToString()
    {
      return CfmOps.RM.GetString("CQS_SignatureAnalysis");
    }

    protected override void SetLabelTags()
    {
      this._lblLimit.Tag = "CQS_LimitThreshold";
      this._lblSensitivity.Tag = "CQS_SensTrigger";
      this._lblAutoSens.Tag = "CQS_AutoSens";
    }

    public override void LoadValues(IChannelSettings cs)
    {
      try
      {
        DisableEventHandlers();

        //  Set limit.
        SetValue(_numLimit, (decimal)(cs.ThresholdLimit / 10.0f));

        //  Our index into sensitivy array is zero based but protocol uses index one based.
        int i = cs.Sensitivity == 0 ? 0 : cs.Sensitivity - 1;
        //  Load sensitivity.
        _cboSensitivity.SelectedIndex = i;

        //  Set autosensitivity.
        _chkAutoSens.Checked = cs.AutoSensitivity != 0;

        OnSelectedIndexChanged(_cboSensitivity, null);
      }
      catch (Exception e)
      {
        TriggerExceptionThrownException(e);
      }
      finally
      {
        DisableEventHandlers(false);
      }
    }

    public override void UpdateValues(IChannelSettings cs)
    {
      try
      {
        cs.ThresholdLimit = (uint)Math.Round(((double)_numLimit.Value) * 10);

        //  Our index into sensitivy array is zero based but protocol uses index one based.
        cs.Sensitivity = (ushort)(_cboSensitivity.SelectedIndex + 1);

        cs.AutoSensitivity = (byte)(_chkAutoSens.Checked ? 1 : 0);
      }
      catch (Exception e)
      {
        TriggerExceptionThrownException(e);
      }
    }
  }
}
