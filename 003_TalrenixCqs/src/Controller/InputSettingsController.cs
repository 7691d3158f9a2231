/*
 * Binds four rows of combo boxes, each row being one input's channel, mode and edge detection, to
 * an IInputSettings object. LoadValues copies the settings into the combos with change tracking
 * switched off. User edits then set IsUserModified through the SelectedIndexChanged handlers.
 * UpdateValues writes the selections back through indexed setters, with inputs 1 to 4 mapping to
 * indices 0 to 3. The settings object stored by LoadValues is the one UpdateValues and HasChanges
 * later use, so LoadValues has to run before either of them.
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
    /// No line in this class assigns the control fields. The constructor passes this and the parent
    /// to ReflectionCache.SetFields before touching them, and every method afterwards uses them
    /// with no null checks.
    /// </summary>
    public class InputSettingsController : ITranslatable
    {
        #region Controls =================================================

        private TableLayoutPanel _tlpInputs = null;

        private Label _lblChannel = null;
        private Label _lblInputMode = null;
        private Label _lblInputEdge = null;

        private Label _lblInput1 = null;
        private Label _lblInput2 = null;
        private Label _lblInput3 = null;
        private Label _lblInput4 = null;

        private ComboBox _cboIP1Chan = null;
        private ComboBox _cboIP2Chan = null;
        private ComboBox _cboIP3Chan = null;
        private ComboBox _cboIP4Chan = null;

        private ComboBox _cboIP1Mode = null;
        private ComboBox _cboIP2Mode = null;
        private ComboBox _cboIP3Mode = null;
        private ComboBox _cboIP4Mode = null;

        private ComboBox _cboIP1Edge = null;
        private ComboBox _cboIP2Edge = null;
        private ComboBox _cboIP3Edge = null;
        private ComboBox _cboIP4Edge = null;
      
        #endregion =======================================================

        private Control _parent = null;
        private int _number = -1;
        /// <summary>
        /// Settings object from the most recent LoadValues call, null until then; both UpdateValues
        /// and HasChanges read it.
        /// </summary>
        private IInputSettings _is = null;
        /// <summary>
        /// Set by the change handlers and cleared when IsUserModified is read, so it records
        /// whether a combo changed since the flag was last read.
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
        public IInputSettings Settings
        {
            get { return _is; }
        }

        public override string ToString()
        {
            return CfmOps.RM.GetString("CQS_InputSettings");
        }

        /// <summary>
        /// Reading returns the flag and resets it, so only the first reader after an edit sees
        /// true; for example, after the user picks a new edge the getter returns true, and an
        /// immediate second read returns false.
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


        /// <summary>
        /// Order matters here: the combos are filled before the handlers are attached at the end,
        /// so any selection change made while filling them is not counted as a user edit.
        /// </summary>
        public InputSettingsController(Control parent, int number)
        {
        	// Must stay first, because the combo and label fields are used straight after it.
        	ReflectionCache.SetFields(this, parent);

            _parent = parent;
            _number = number;

            // Init input channel combo boxes.
            _cboIP1Chan.AddComboEnumItems(typeof(AssignedChannel));
            _cboIP2Chan.AddComboEnumItems(typeof(AssignedChannel));
            _cboIP3Chan.AddComboEnumItems(typeof(AssignedChannel));
            _cboIP4Chan.AddComboEnumItems(typeof(AssignedChannel));

            // Init input mode combo boxes.
            _cboIP1Mode.AddComboEnumItems(typeof(InputMode));
            _cboIP2Mode.AddComboEnumItems(typeof(InputMode));
            _cboIP3Mode.AddComboEnumItems(typeof(InputMode));
            _cboIP4Mode.AddComboEnumItems(typeof(InputMode));

            // Init input edge combo boxes.
            _cboIP1Edge.AddComboEnumItems(typeof(InputEdge));
            _cboIP2Edge.AddComboEnumItems(typeof(InputEdge));
            _cboIP3Edge.AddComboEnumItems(typeof(InputEdge));
            _cboIP4Edge.AddComboEnumItems(typeof(InputEdge));

            // Fills the row labels and hands the tagged labels on, using the culture from
            // ResourceManager.CultureInfo.
            Translate(CfmOps.RM, ResourceManager.CultureInfo);
            // Attaches OnSelectedIndexChanged to all twelve combos once; a second
            // DisableEventHandlers(false) call without a true call in between would add a second
            // subscription per combo.
            DisableEventHandlers(false);
        }

        [ExcludeFromCodeCoverage]
        public void LoadValues(IInputSettings ins)
        {
            // Thread integrity.
            if (_parent.InvokeRequired)
            {
                // On a non-UI thread the method re-runs itself on the parent control's thread
                // through Invoke, which waits for it to finish, and the original call then returns
                // without touching any control.
                _parent.Invoke(new Action<InputSettings>(LoadValues), new object[] { ins });
                return;
            }
     
            try
            {
                // Detached so that the programmatic SelectedItem assignments below are not counted
                // as user edits; the finally block reattaches them even when an assignment throws
                // and the catch swallows it.
                DisableEventHandlers(true);

                // Replaced before the combos are set, so if an assignment below throws, later
                // UpdateValues calls target the new object while some combos may still show
                // earlier values.
                _is = ins;

                _cboIP1Chan.SelectedItem = ins.Input1_Channel;
                _cboIP1Mode.SelectedItem = ins.Input1_Mode;
                _cboIP1Edge.SelectedItem = ins.Input1_Edge;

                _cboIP2Chan.SelectedItem = ins.Input2_Channel;
                _cboIP2Mode.SelectedItem = ins.Input2_Mode;
                _cboIP2Edge.SelectedItem = ins.Input2_Edge;

                _cboIP3Chan.SelectedItem = ins.Input3_Channel;
                _cboIP3Mode.SelectedItem = ins.Input3_Mode;
                _cboIP3Edge.SelectedItem = ins.Input3_Edge;

                _cboIP4Chan.SelectedItem = ins.Input4_Channel;
                _cboIP4Mode.SelectedItem = ins.Input4_Mode;
                _cboIP4Edge.SelectedItem = ins.Input4_Edge;
            }
            catch { }
            finally
            {
                DisableEventHandlers(false);
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            IsUserModified = true;
        }

        private void OnUpDownValueChanged(object sender, EventArgs e)
        {
            IsUserModified = true;
        }

        /// <summary>
        /// The default argument is true, so a bare call detaches. Each detach should be paired with
        /// one attach, because += on an attached handler subscribes it a second time, while
        /// removing a handler that is not attached does nothing.
        /// </summary>
        private void DisableEventHandlers(bool disable = true)
        {
            if (disable)
            {
                _cboIP1Chan.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboIP1Mode.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboIP1Edge.SelectedIndexChanged -= OnSelectedIndexChanged;

                _cboIP2Chan.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboIP2Mode.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboIP2Edge.SelectedIndexChanged -= OnSelectedIndexChanged;

                _cboIP3Chan.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboIP3Mode.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboIP3Edge.SelectedIndexChanged -= OnSelectedIndexChanged;

                _cboIP4Chan.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboIP4Mode.SelectedIndexChanged -= OnSelectedIndexChanged;
                _cboIP4Edge.SelectedIndexChanged -= OnSelectedIndexChanged;
            }
            else
            {
                _cboIP1Chan.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboIP1Mode.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboIP1Edge.SelectedIndexChanged += OnSelectedIndexChanged;

                _cboIP2Chan.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboIP2Mode.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboIP2Edge.SelectedIndexChanged += OnSelectedIndexChanged;

                _cboIP3Chan.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboIP3Mode.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboIP3Edge.SelectedIndexChanged += OnSelectedIndexChanged;

                _cboIP4Chan.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboIP4Mode.SelectedIndexChanged += OnSelectedIndexChanged;
                _cboIP4Edge.SelectedIndexChanged += OnSelectedIndexChanged;
            }
        }
       
        /// <summary>
        /// For inputs 1 to 4 (indices 0 to 3), writes the channel, then the edge, then the mode. A
        /// combo with no selection is skipped and leaves that stored value as it was. The casts
        /// expect boxed values of the matching enum. If a cast or setter throws, the writes already
        /// made stay applied and the rest are skipped; for example, a failure on input 2's edge
        /// leaves input 1 and input 2's channel written, but nothing after that.
        /// </summary>
        public void UpdateValues()
        {
            try
            {
                if (_cboIP1Chan.SelectedItem != null)
                    _is.SetChannel(0, (AssignedChannel)_cboIP1Chan.SelectedItem);
                if (_cboIP1Edge.SelectedItem != null)
                    _is.SetInputEdge(0, (InputEdge)_cboIP1Edge.SelectedItem);
                if (_cboIP1Mode.SelectedItem != null)
                    _is.SetInputMode(0, (InputMode)_cboIP1Mode.SelectedItem);

                if (_cboIP2Chan.SelectedItem != null)
                    _is.SetChannel(1, (AssignedChannel)_cboIP2Chan.SelectedItem);
                if (_cboIP2Edge.SelectedItem != null)
                    _is.SetInputEdge(1, (InputEdge)_cboIP2Edge.SelectedItem);
                if (_cboIP2Mode.SelectedItem != null)
                    _is.SetInputMode(1, (InputMode)_cboIP2Mode.SelectedItem);

                if (_cboIP3Chan.SelectedItem != null)
                    _is.SetChannel(2, (AssignedChannel)_cboIP3Chan.SelectedItem);
                if (_cboIP3Edge.SelectedItem != null)
                    _is.SetInputEdge(2, (InputEdge)_cboIP3Edge.SelectedItem);
                if (_cboIP3Mode.SelectedItem != null)
                    _is.SetInputMode(2, (InputMode)_cboIP3Mode.SelectedItem);

                if (_cboIP4Chan.SelectedItem != null)
                    _is.SetChannel(3, (AssignedChannel)_cboIP4Chan.SelectedItem);
                if (_cboIP4Edge.SelectedItem != null)
                    _is.SetInputEdge(3, (InputEdge)_cboIP4Edge.SelectedItem);
                if (_cboIP4Mode.SelectedItem != null)
                    _is.SetInputMode(3, (InputMode)_cboIP4Mode.SelectedItem);
            }
            catch 
            {
                // Any issues setting the values will be quietly ignored.
            }
        }

        /// <summary>
        /// Clamps before assigning, because NumericUpDown.Value throws ArgumentOutOfRangeException
        /// outside Minimum to Maximum; with a range of 0 to 100, 150 becomes 100 and -5 becomes 0.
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
            get { return _is.Modified; }
        }

        /// <summary>
        /// Row labels get the looked-up word plus their row number, so a lookup result of "Input"
        /// gives "Input 1" to "Input 4". The three column labels only receive resource key names in
        /// Tag before the whole controller is passed to ControllerBase.TranslateLabels.
        /// </summary>
        public void Translate(ResourceManager resources, CultureInfo culture)
        {
            string input = resources.GetString("CQS_Input", culture);
            _lblInput1.Text = input + " 1";
            _lblInput2.Text = input + " 2";
            _lblInput3.Text = input + " 3";
            _lblInput4.Text = input + " 4";

            _lblChannel.Tag = "CQS_Channel";
            _lblInputMode.Tag = "CQS_InputMode";
            _lblInputEdge.Tag = "CQS_EdgeDetection";

            ControllerBase.TranslateLabels(resources, culture, this);
        }
    }
}
