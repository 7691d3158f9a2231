/*
 * Binds a channel's signature-capture settings to five numeric up-downs and a sync-pulse combo
 * box. The constructor sets each up-down's range from Cqs_Limits and then attaches change handlers
 * that raise a modified flag on user edits. IsUserModified hands that flag out once and clears it.
 * LoadValues detaches the handlers while it copies an IChannelSettings into the controls, so its
 * own writes are not counted as edits, and reattaches them afterwards. UpdateValues copies the
 * controls back, and both pass any exception to TriggerExceptionThrownException instead of letting
 * it escape.
 */
using Talrenix.Cqs.Protocol;
using Talrenix.Cqs.Library;
using System;
using System.Windows.Forms;
using System.Text;

namespace Talrenix.Cqs.Controller
{
    public class SignatureCaptureController: ControllerBase
    {
        #region private storage

        /// <summary>
        /// These labels' Tag values hold the resource keys assigned in SetLabelTags.
        /// </summary>
        private Label _lblAnalysisDelay;
        private Label _lblCapDurTarg;
        private Label _lblPreTrigger;
        private Label _lblSyncPulseCount;
        private Label _lblSyncPulseTimeout;
        private Label _lblFirePulseTimeout;
        private NumericUpDown _numDuration;
        private NumericUpDown _numPreTrig;
        private NumericUpDown _numDelay;
        private NumericUpDown _numSyncTimeout;
        private NumericUpDown _numFireTimeout;

        /// <summary>
        /// The selected index is used as the SyncPulseCount value itself, so the item order must
        /// follow the count.
        /// </summary>
        private ComboBox _cboSyncPulseCount;

        /// <summary>
        /// Edits set this flag, and reading IsUserModified clears it.
        /// </summary>
        private bool _isUserModified;
        /// <summary>
        /// This is true while the change handlers are detached, and both handlers check it as well.
        /// </summary>
        bool _evntHndlrsDisabled;
        #endregion

        #region constructors and destructor

        public SignatureCaptureController(Control parent)
            : base(parent)
        {
            // The controls are used right after base(parent), so they must already exist by then.
            // Every range starts at 0.
            _numDelay.Minimum = 0;
            _numDelay.Maximum = Cqs_Limits.AnalysisDelayMax;
            _numDuration.Minimum = 0;
            _numDuration.Maximum = Cqs_Limits.CaptureDurationMax;
            _numPreTrig.Minimum = 0;
            _numPreTrig.Maximum = Cqs_Limits.PreTriggerMax;
            _numSyncTimeout.Minimum = 0;
            _numSyncTimeout.Maximum = Cqs_Limits.TriggerTimeoutMax;
            _numFireTimeout.Minimum = 0;
            _numFireTimeout.Maximum = Cqs_Limits.TriggerTimeoutMax;

            // The handlers are attached only after the ranges are set, so changes made during
            // setup are not counted as user edits.
            DisableEventHandlers(false);
        }


        #endregion

        #region Event Handlers
        void OnUpDownValueChanged(object sender, EventArgs e)
        {
            if ((sender is NumericUpDown) && (!_evntHndlrsDisabled))
            {
                IsUserModified = true;
            }
        }

        /// <summary>
        /// Reading returns the flag and clears it. After one edit the first read gives true and the
        /// next gives false, until another edit happens.
        /// </summary>
        public bool IsUserModified
        {
            get
            {
                bool isModified = _isUserModified;

                // clear it since we are getting the data
                _isUserModified = false;
                return isModified;
            }
            set { _isUserModified = value; }
        }

        /// <summary>
        /// Pass true to detach and false to attach. Each call with false adds the handlers again,
        /// so the calls must stay paired as they are in LoadValues.
        /// </summary>
        private void DisableEventHandlers(bool disable = true)
        {
            if (disable)
            {
                _numDuration.ValueChanged -= OnUpDownValueChanged;
                _numPreTrig.ValueChanged -= OnUpDownValueChanged;
                _numDelay.ValueChanged -= OnUpDownValueChanged;
                _numSyncTimeout.ValueChanged -= OnUpDownValueChanged;
                _numFireTimeout.ValueChanged -= OnUpDownValueChanged;
                _cboSyncPulseCount.SelectedIndexChanged -= OnSelectedIndexChanged;
            }
            else
            {
                _numDuration.ValueChanged += OnUpDownValueChanged;
                _numPreTrig.ValueChanged += OnUpDownValueChanged;
                _numDelay.ValueChanged += OnUpDownValueChanged;
                _numSyncTimeout.ValueChanged += OnUpDownValueChanged;
                _numFireTimeout.ValueChanged += OnUpDownValueChanged;
                _cboSyncPulseCount.SelectedIndexChanged += OnSelectedIndexChanged;
            }
            _evntHndlrsDisabled = disable;
        }

        void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if ((sender is ComboBox) && (!_evntHndlrsDisabled))
            {
                IsUserModified = true;
            }
        }
        #endregion

        #region public interface

        public override string ToString()
        {
            // The display name is looked up under the resource key CQS_SignatureCapture.
            return CfmOps.RM.GetString("CQS_SignatureCapture");
        }

        // used in design view only to get tags on screen
        protected override void SetLabelTags()
        {
            _lblAnalysisDelay.Tag = "CQS_AnalysisDelay";
            _lblCapDurTarg.Tag = "CQS_CapDurTarg";
            _lblPreTrigger.Tag = "CQS_PreTrigger";
            _lblSyncPulseCount.Tag = "CQS_SyncPulseCount";
            _lblSyncPulseTimeout.Tag = "CQS_SyncPulseTimeout";
            _lblFirePulseTimeout.Tag = "CQS_FirePulseTimeout";
        }


        /// <summary>Loads our GUI with values from the Settings obj.</summary>
        public override void LoadValues(IChannelSettings cs)
        {
            try
            {
                DisableEventHandlers(true); // disable handlers so modified is not set to true

                SetValue(_numDuration, cs.CaptureDurationTarget);
                SetValue(_numPreTrig, cs.PreTrigger);
                SetValue(_numDelay, cs.AnalysisDelay);
                SetValue(_numSyncTimeout, cs.SyncPulseTimeout);
                SetValue(_numFireTimeout, cs.FirePulseTimeout);

                // The byte count becomes the item index, so 2 selects the third item. An index
                // beyond the item list throws, the catch reports it, and the up-downs filled
                // before this line keep their new values.
                _cboSyncPulseCount.SelectedIndex = cs.SyncPulseCount;
            }
            catch (Exception ex)
            {
                TriggerExceptionThrownException(ex);
            }
            finally
            {
                // The handlers are reattached in finally, so edits are still tracked after a
                // failed load.
                DisableEventHandlers(false);
            }
        }

        public override void UpdateValues(IChannelSettings cs)
        {
            try
            {
                // Casting a decimal to uint truncates, so 2.7 becomes 2. The next three lines use
                // Math.Round, which by default rounds halves to even, so 2.5 becomes 2 and 3.5
                // becomes 4.
                cs.CaptureDurationTarget = (uint)_numDuration.Value;
                cs.PreTrigger = (uint)_numPreTrig.Value;
                cs.AnalysisDelay = (uint)Math.Round(_numDelay.Value);
                cs.SyncPulseTimeout = (uint)Math.Round(_numSyncTimeout.Value);
                cs.FirePulseTimeout = (uint)Math.Round(_numFireTimeout.Value);
                // An index of -1 means nothing is selected, and in that case SyncPulseCount keeps
                // its previous value.
                if (_cboSyncPulseCount.SelectedIndex != -1)
                {
                    cs.SyncPulseCount = (byte)_cboSyncPulseCount.SelectedIndex;
                }
            }
            catch (Exception ex)
            {
                // A setter that throws stops the copy there, so later fields keep their old
                // values.
                TriggerExceptionThrownException(ex);
            }
        }

        #endregion
    }
}
