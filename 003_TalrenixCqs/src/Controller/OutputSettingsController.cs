/*
 * Binds four rows of controls, each holding one output's assigned channel, mode, relay state and
 * pulse duration, to an IOutputSettings object. The constructor fills the combos with enum values
 * and limits every duration box to 0 to 50000. It then leaves each combo and duration box with one
 * change handler that sets IsUserModified. LoadValues copies the settings in with handlers
 * detached and clamps durations to the box range. UpdateValues writes them back through indexed
 * setters, with outputs 1 to 4 mapping to indices 0 to 3. LoadValues must run first, since
 * UpdateValues and HasChanges use the settings object it stores.
 */
using System;
using System.Windows.Forms;
using Talrenix.Utilities;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;


namespace Talrenix.Cqs.Controller
{
    /// <summary>
    /// No line here assigns the control fields. The constructor passes this and the parent to
    /// ReflectionCache.SetFields before using them, and later code uses them without null checks.
    /// </summary>
    public class OutputSettingsController : ITranslatable
    {
        #region Controls =================================================

        private Label _lblChannel = null;
        private Label _lblOutputMode = null;
        private Label _lblRelayState = null;
        private Label _lblPulseDuration = null;

        private Label _lblOutput1 = null;
        private Label _lblOutput2 = null;
        private Label _lblOutput3 = null;
        private Label _lblOutput4 = null;
              
        private ComboBox _cboOP1Chan = null;
        private ComboBox _cboOP2Chan = null;
        private ComboBox _cboOP3Chan = null;
        private ComboBox _cboOP4Chan = null;

        private ComboBox _cboOP1Mode = null;
        private ComboBox _cboOP2Mode = null;
        private ComboBox _cboOP3Mode = null;
        private ComboBox _cboOP4Mode = null;

        private ComboBox _cboOP1State = null;
        private ComboBox _cboOP2State = null;
        private ComboBox _cboOP3State = null;
        private ComboBox _cboOP4State = null;

        /// <summary>
        /// Each box is limited to 0 to 50000 in the constructor. LoadValues clamps stored durations
        /// into that range, and UpdateValues casts the box value straight to UInt32.
        /// </summary>
        private NumericUpDown _numOP1Duration = null;
        private NumericUpDown _numOP2Duration = null;
        private NumericUpDown _numOP3Duration = null;
        private NumericUpDown _numOP4Duration = null;

        #endregion =======================================================
       
        private Control _parent = null;
        private int _number = -1;
        /// <summary>
        /// Settings object from the most recent LoadValues call, null before it; UpdateValues and
        /// HasChanges both read it.
        /// </summary>
        private IOutputSettings _os = null;
        /// <summary>
        /// Set by any handled control change and cleared when IsUserModified is read.
        /// </summary>
        private bool _isUserModified = false;

        public int Number
        {
            get { return _number; }
        }
        public Control Control
        {
            get { return _parent; }
        }
        public IOutputSettings Settings
        {
            get { return _os; }
        }

        public override string ToString()
        {
            return CfmOps.RM.GetString("CQS_OutputSettings");
        }

        public OutputSettingsController(Control parent, int number, CqsDeviceModel model)
        {

        	// Must stay first, because every control field is used straight after it.
        	ReflectionCache.SetFields(this, parent);

            _parent = parent;
            _number = number;

            // Init output channel combo boxes.
            _cboOP1Chan.AddComboEnumItems(typeof(AssignedChannel));
            _cboOP2Chan.AddComboEnumItems(typeof(AssignedChannel));
            _cboOP3Chan.AddComboEnumItems(typeof(AssignedChannel));
            _cboOP4Chan.AddComboEnumItems(typeof(AssignedChannel));

            // Init Output mode combo boxes.
            _cboOP1Mode.AddComboEnumItems(typeof(OutputMode));
            _cboOP2Mode.AddComboEnumItems(typeof(OutputMode));
            _cboOP3Mode.AddComboEnumItems(typeof(OutputMode));
            _cboOP4Mode.AddComboEnumItems(typeof(OutputMode));

            // Init Output relay state combo boxes.
            _cboOP1State.AddComboEnumItems(typeof(RelayState));
            _cboOP2State.AddComboEnumItems(typeof(RelayState));
            _cboOP3State.AddComboEnumItems(typeof(RelayState));
            _cboOP4State.AddComboEnumItems(typeof(RelayState));

            // These subscriptions are removed by the DisableEventHandlers() call further down and
            // then added again by DisableEventHandlers(false), so each combo ends with a single
            // subscription.
            _cboOP1Chan.SelectedIndexChanged += OnSelectedIndexChanged;
            _cboOP2Chan.SelectedIndexChanged += OnSelectedIndexChanged;
            _cboOP3Chan.SelectedIndexChanged += OnSelectedIndexChanged;
            _cboOP4Chan.SelectedIndexChanged += OnSelectedIndexChanged;

            _cboOP1Mode.SelectedIndexChanged += OnSelectedIndexChanged;
            _cboOP2Mode.SelectedIndexChanged += OnSelectedIndexChanged;
            _cboOP3Mode.SelectedIndexChanged += OnSelectedIndexChanged;
            _cboOP4Mode.SelectedIndexChanged += OnSelectedIndexChanged;

            _cboOP1State.SelectedIndexChanged += OnSelectedIndexChanged;
            _cboOP2State.SelectedIndexChanged += OnSelectedIndexChanged;
            _cboOP3State.SelectedIndexChanged += OnSelectedIndexChanged;
            _cboOP4State.SelectedIndexChanged += OnSelectedIndexChanged;

            // Init pulse duration boxes.
            _numOP1Duration.Minimum = 0;
            // Ranges are set before any ValueChanged handler is attached, so a value adjustment
            // caused by the new range is not counted as a user edit.
            _numOP1Duration.Maximum = 50000;

            _numOP2Duration.Minimum = 0;
            _numOP2Duration.Maximum = 50000;

            _numOP3Duration.Minimum = 0;
            _numOP3Duration.Maximum = 50000;

            _numOP4Duration.Minimum = 0;
            _numOP4Duration.Maximum = 50000;
            
            // Removes the combo handlers added above. The duration boxes have none yet, and
            // removing an unattached handler does nothing.
            DisableEventHandlers();
            // Attaches all sixteen handlers, leaving exactly one subscription per control from
            // this constructor.
            DisableEventHandlers(false);
            // Only label text and tags change here, so running after the handlers are attached
            // does not set IsUserModified.
            Translate(CfmOps.RM, ResourceManager.CultureInfo);
        }

        /// <summary>
        /// Reading returns the flag and resets it; for example, after the user edits a duration the
        /// first read returns true and an immediate second read returns false.
        /// </summary>
        public bool IsUserModified
        {
            get
            {
                bool ismodified = _isUserModified;
                _isUserModified = false;
                return ismodified;
            }
            set
            {
                _isUserModified = value;
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            IsUserModified = true;
        }

        /// <summary>
        /// Attached to the four duration boxes' ValueChanged events.
        /// </summary>
        private void OnUpDownValueChanged(object sender, EventArgs e)
        {
            IsUserModified = true;
        }

        private void OnCheckedChanged(object sender, EventArgs e)
        {
            IsUserModified = true;
        }

        /// <summary>
        /// The default argument is true, so a bare call detaches all sixteen handlers. Calls should
        /// alternate, because a second attach subscribes each handler twice, while detaching an
        /// unattached handler does nothing.
        /// </summary>
        private void DisableEventHandlers(bool disable = true)
        {
            if (disable)
            {
                _numOP1Duration.ValueChanged -= OnUpDownValueChanged;
                _numOP2Duration.ValueChanged -= OnUpDownValueChanged;
                _numOP3Duration.ValueChanged -= OnUpDownValueChanged;
                _numOP4Duration.ValueChanged -= OnUpDownValueChanged;

                _cboOP1Chan.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboOP2Chan.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboOP3Chan.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboOP4Chan.SelectedIndexChanged -= OnSelectedIndexChanged;

                _cboOP1Mode.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboOP2Mode.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboOP3Mode.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboOP4Mode.SelectedIndexChanged -= OnSelectedIndexChanged;

                _cboOP1State.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboOP2State.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboOP3State.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboOP4State.SelectedIndexChanged -= OnSelectedIndexChanged;
            }else{
                _numOP1Duration.ValueChanged += OnUpDownValueChanged;
                _numOP2Duration.ValueChanged += OnUpDownValueChanged;
                _numOP3Duration.ValueChanged += OnUpDownValueChanged;
                _numOP4Duration.ValueChanged += OnUpDownValueChanged;

                _cboOP1Chan.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboOP2Chan.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboOP3Chan.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboOP4Chan.SelectedIndexChanged += OnSelectedIndexChanged;

                _cboOP1Mode.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboOP2Mode.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboOP3Mode.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboOP4Mode.SelectedIndexChanged += OnSelectedIndexChanged;

                _cboOP1State.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboOP2State.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboOP3State.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboOP4State.SelectedIndexChanged += OnSelectedIndexChanged;
            }
        }

        [ExcludeFromCodeCoverage]
        public void LoadValues(IOutputSettings os)
        {
            // Thread integrity.
            if (_parent.InvokeRequired)
            {
                // On a non-UI thread the method re-runs itself on the parent control's thread
                // through Invoke, which waits for it to finish, and this call then returns without
                // touching any control.
                _parent.Invoke(new Action<OutputSettings>(LoadValues), new object[] { os });
                return;
            }

            try
            {
                // Detached so that the programmatic loads below do not set IsUserModified; the
                // finally block reattaches them even if an assignment throws and the catch
                // swallows it.
                DisableEventHandlers();

                // Replaced first, so even if an assignment below fails, UpdateValues and
                // HasChanges afterwards use this new object.
                _os = os;

                // Durations are clamped to the box range. A stored 60000 therefore shows as 50000,
                // and the next UpdateValues writes 50000 back even if the user changed nothing.
                SetValue(_numOP1Duration, os.Output1_PulseDuration);
                SetValue(_numOP2Duration, os.Output2_PulseDuration);
                SetValue(_numOP3Duration, os.Output3_PulseDuration);
                SetValue(_numOP4Duration, os.Output4_PulseDuration);

                _cboOP1Chan.SelectedItem = os.Output1_AssignedChannel;
                _cboOP2Chan.SelectedItem = os.Output2_AssignedChannel;
                _cboOP3Chan.SelectedItem = os.Output3_AssignedChannel;
                _cboOP4Chan.SelectedItem = os.Output4_AssignedChannel;

                _cboOP1Mode.SelectedItem = os.Output1_Mode;
                _cboOP2Mode.SelectedItem = os.Output2_Mode;
                _cboOP3Mode.SelectedItem = os.Output3_Mode;
                _cboOP4Mode.SelectedItem = os.Output4_Mode;

                _cboOP1State.SelectedItem = os.Output1_RelayState;
                _cboOP2State.SelectedItem = os.Output2_RelayState;
                _cboOP3State.SelectedItem = os.Output3_RelayState;
                _cboOP4State.SelectedItem = os.Output4_RelayState;
            }
            catch { }
            finally
            {
                DisableEventHandlers(false);
            }
           
        }

        /// <summary>
        /// For each output in turn, writes the pulse duration, then the channel, mode and relay
        /// state. A combo with no selection is skipped and its stored value is kept. If a cast or
        /// setter throws, the writes already made stay applied and the remaining ones are skipped,
        /// so a failure on output 3's mode leaves outputs 1 and 2, plus output 3's duration and
        /// channel, written.
        /// </summary>
        public void UpdateValues()
        {
            try
            {
                // The duration is written on every call, with no selection check. The
                // decimal-to-UInt32 cast drops any fraction, so 12.7 becomes 12, and the 0 to
                // 50000 range always fits.
                _os.SetPulseDuration(0, (UInt32)_numOP1Duration.Value);
                if (_cboOP1Chan.SelectedItem != null)
                    _os.SetAssignedChannel(0, (AssignedChannel)_cboOP1Chan.SelectedItem);
                if (_cboOP1Mode.SelectedItem != null)
                    _os.SetOutputMode(0, (OutputMode)_cboOP1Mode.SelectedItem);
                if (_cboOP1State.SelectedItem != null)
                    _os.SetRelayState(0, (RelayState)_cboOP1State.SelectedItem);

                _os.SetPulseDuration(1, (UInt32)_numOP2Duration.Value);
                if (_cboOP2Chan.SelectedItem != null)
                    _os.SetAssignedChannel(1, (AssignedChannel)_cboOP2Chan.SelectedItem);
                if (_cboOP2Mode.SelectedItem != null)
                    _os.SetOutputMode(1, (OutputMode)_cboOP2Mode.SelectedItem);
                if (_cboOP2State.SelectedItem != null)
                    _os.SetRelayState(1, (RelayState)_cboOP2State.SelectedItem);

                _os.SetPulseDuration(2, (UInt32)_numOP3Duration.Value);
                if (_cboOP3Chan.SelectedItem != null)
                    _os.SetAssignedChannel(2, (AssignedChannel)_cboOP3Chan.SelectedItem);
                if (_cboOP3Mode.SelectedItem != null)
                    _os.SetOutputMode(2, (OutputMode)_cboOP3Mode.SelectedItem);
                if (_cboOP3State.SelectedItem != null)
                    _os.SetRelayState(2, (RelayState)_cboOP3State.SelectedItem);

                _os.SetPulseDuration(3, (UInt32)_numOP4Duration.Value);
                if (_cboOP4Chan.SelectedItem != null)
                    _os.SetAssignedChannel(3, (AssignedChannel)_cboOP4Chan.SelectedItem);
                if (_cboOP4Mode.SelectedItem != null)
                    _os.SetOutputMode(3, (OutputMode)_cboOP4Mode.SelectedItem);
                if (_cboOP4State.SelectedItem != null)
                    _os.SetRelayState(3, (RelayState)_cboOP4State.SelectedItem);
            }
            catch
            {
                // Any issues setting the values will be quietly ignored.
            }
        }

        /// <summary>
        /// Clamps before assigning, because NumericUpDown.Value throws ArgumentOutOfRangeException
        /// outside Minimum to Maximum; with the 0 to 50000 range set in the constructor, 60000
        /// becomes 50000 and -1 becomes 0.
        /// </summary>
        public static void SetValue(NumericUpDown numericCtrl, decimal value)
        {
            if (value > numericCtrl.Maximum)
            {
                numericCtrl.Value = numericCtrl.Maximum;
            }
            else if (value < numericCtrl.Minimum)
            {
                numericCtrl.Value = numericCtrl.Minimum;
            }
            else
            {
                numericCtrl.Value = value;
            }
        }

        /// <summary>
        /// Reads the settings object's own Modified flag. This is separate from IsUserModified and
        /// is not reset by reading it here.
        /// </summary>
        public bool HasChanges
        {
            get { return _os.Modified; }
        }

        /// <summary>
        /// Row labels get the looked-up word plus their row number, so a lookup result of "Output"
        /// gives "Output 1" to "Output 4". The four column labels only receive resource key names
        /// in Tag before the controller is passed to ControllerBase.TranslateLabels.
        /// </summary>
        public void Translate(ResourceManager resources, CultureInfo culture)
        {
            string output = resources.GetString("CQS_Output", culture);
            _lblOutput1.Text = output + " 1";
            _lblOutput2.Text = output + " 2";
            _lblOutput3.Text = output + " 3";
            _lblOutput4.Text = output + " 4";

            _lblChannel.Tag = "CQS_Channel";
            _lblOutputMode.Tag = "CQS_OutputMode";
            _lblPulseDuration.Tag = "CQS_Duration";
            _lblRelayState.Tag = "CQS_RelayState";

            ControllerBase.TranslateLabels(resources, culture, this);
        }
    }
}
