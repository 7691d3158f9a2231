/*
 * Manages a device view's input and output settings pages. Two list boxes name the channels, and
 * selecting one moves that channel's controller view into the matching panel. Parse fills both
 * lists and the dictionaries keyed by each controller's Number. LoadValues pushes device settings
 * into the controllers and clears their user-modified flags, while GetChanges pulls UI values back
 * and collects the settings objects that need sending. Translation covers the group boxes, tagged
 * private controls and every child controller.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Talrenix.Utilities;
using Talrenix.Cqs.Protocol;
using System.Globalization;
using Talrenix.Cqs.Library;

namespace Talrenix.Cqs.Controller
{
    public class InterfaceController : ITranslatable
    {
        #region Members

        private Panel _pnlInputs;
        private Panel _pnlOutputs;
        private ListBox _lstOutputs;
        private ListBox _lstInputs;
        private GroupBox _grpInputs;
        private GroupBox _grpOutputs;

        /// <summary>
        /// Keyed by the zero-based channel Number, and the list boxes show Number + 1. The
        /// selection handlers and LoadValues look entries up by position, so keys are expected to
        /// run 0, 1, 2 … in list order.
        /// </summary>
        private Dictionary<int, OutputSettingsController> _outputs =
            new Dictionary<int, OutputSettingsController>();
        private Dictionary<int, InputSettingsController> _inputs =
            new Dictionary<int, InputSettingsController>();

        private Control _parent;
        public CqsDeviceModel _model;

        private bool _isUserModified;

        #endregion

        #region Properties
        public IEnumerable<OutputSettingsController> OutputControllers
        {
            get { return _outputs.Values; }
        }

        public IEnumerable<InputSettingsController> InputControllers
        {
            get { return _inputs.Values; }
        }


        /// <summary>
        /// The display parent control
        /// </summary>
        public Control Control { get { return _parent; } }

        public IList<Control> GetControls()
        {
            // Output views fill the array first, then input views, in dictionary enumeration
            // order.
            Control[] outList = new Control[_outputs.Count + _inputs.Count];
            int index = 0;
            foreach (var o in _outputs.Values)
            {
                outList[index++] = o.Control;
            }
            foreach (var i in _inputs.Values)
            {
                outList[index++] = i.Control;
            }
            return outList;
        }

        #endregion

        #region Init
        public InterfaceController(Control parent, CqsDeviceModel model)
        {
            // The list box, panel and group box fields are used right after this call with no
            // other assignment, so SetFields must have populated them from parent.
            ReflectionCache.SetFields(this, parent);

            _parent = parent;
            _model = model;

            _lstInputs.SelectedIndexChanged += OnSelectedInputChanged;
            _lstOutputs.SelectedIndexChanged += OnSelectedOutputChanged;

            this.Translate(CfmOps.RM, ResourceManager.CultureInfo);
        }
        #endregion

        #region SelChan

        private void OnSelectedOutputChanged(object sender, EventArgs e)
        {
            int i = _lstOutputs.SelectedIndex;
            // An index of -1 means nothing is selected, so there is no view to show.
            if (i < 0) return;
            Control ctrl = _outputs[i].Control;

            // Reparenting moves the chosen view into the panel; every view is docked Fill, so
            // BringToFront decides which one is visible.
            ctrl.Parent = _pnlOutputs;

            ctrl.BringToFront();
        }

        private void OnSelectedInputChanged(object sender, EventArgs e)
        {
            int i = _lstInputs.SelectedIndex;
            if (i < 0) return;
            Control ctrl = _inputs[i].Control;

            ctrl.Parent = _pnlInputs;

            ctrl.BringToFront();
        }

        public void Parse(IList<InputSettingsController> inputs, IList<OutputSettingsController> outputs)
        {
            _lstOutputs.Items.Clear();
            _outputs.Clear();
            foreach (OutputSettingsController ctrl in outputs)
            {
                // Fill docking lets each view cover the whole panel once it is reparented there on
                // selection.
                ctrl.Control.Dock = DockStyle.Fill;
                _lstOutputs.Items.Add(ctrl.Number + 1);
                _outputs[ctrl.Number] = ctrl;
            }

            _lstInputs.Items.Clear();
            _inputs.Clear();
            foreach (InputSettingsController ctrl in inputs)
            {
                ctrl.Control.Dock = DockStyle.Fill;
                _lstInputs.Items.Add(ctrl.Number + 1);
                _inputs[ctrl.Number] = ctrl;
            }
        }
        #endregion

        public bool IsUserModified
        {
            //_isUserModified can be reset to false by calling the property getter.
            get
            {
                bool modified = _isUserModified;
                _isUserModified = false;

                // A second read returns false unless the flag was set again in between.
                return modified;
            }
            set
            {
                _isUserModified = value;
            }
        }

        private void OnCheckedChanged(object sender, EventArgs e)
        {
            IsUserModified = true;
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
        /// Only add controls that have had their values modified.
        /// </summary>
        public void GetChanges(IList<ISettings> list, bool isModifiedByFile)
        {
            bool hasChanges = false;

            //First need to set the settings from the UI to the already-instantiated settings object
            foreach (InputSettingsController ctrl in _inputs.Values)
            {
                ctrl.UpdateValues();
                // isModifiedByFile forces inclusion as soon as at least one input controller
                // exists, even when no control changed.
                if (ctrl.HasChanges | isModifiedByFile)
                {
                    hasChanges = true;
                }
            }
            if (hasChanges)
            {
                // At most one input entry is added: the Settings of the controller keyed 0,
                // whichever input changed. Key 0 must exist or the lookup throws
                // KeyNotFoundException. For example, if only input 3 was edited and
                // isModifiedByFile is false, the list gets _inputs[0].Settings once.
                list.Add(_inputs[0].Settings);
            }
            hasChanges = false;

            //Do the same with the outputs
            foreach (OutputSettingsController ctrl in _outputs.Values)
            {
                ctrl.UpdateValues();
                if (ctrl.HasChanges | isModifiedByFile)
                {
                    hasChanges = true;
                }
            }
            // This is read whether or not any controller changed, so output 0 must exist. Its
            // Modified flag alone can add the outputs object even when no controller reports
            // HasChanges.
            IOutputSettings outputs = _outputs[0].Settings;
            if (outputs.Modified | isModifiedByFile)
            {
                hasChanges = true;
            }
            if (hasChanges)
            {
                list.Add(outputs);
            }
        }

        public void LoadValues(IInputSettings inputs, IOutputSettings outputs)
        {
            if (inputs == null)
                inputs = InputSettings.Default;
            int count = 0;
            // Without a response header the device's channel count is unknown, so four inputs are
            // assumed.
            if (inputs.Response != null && inputs.Response.Header != null)
            {
                count = inputs.InputCount;
            }
            else
            {
                count = 4;
            }

            for (int i = 0; i < count; ++i)
            {
                // Counts above the number of controllers are skipped; for example, InputCount 8
                // with four controllers loads keys 0–3 only.
                if (i >= _inputs.Count)
                    continue;
                _inputs[i].LoadValues(inputs);
                // Cleared after loading so that values just pushed into the controls are not
                // reported as user edits.
                _inputs[i].IsUserModified = false;
            }

            /***    Outputs    ***/

            if (outputs == null)
                outputs = OutputSettings.Default;

            count = 0;
            // The same header rule as for inputs applies: four outputs are assumed when the
            // response or its header is missing.
            if (outputs.Response != null && outputs.Response.Header != null)
            {
                count = outputs.OutputCount;
            }
            else
            {
                count = 4;
            }

            for (int i = 0; i < count; ++i)
            {
                if (i >= _outputs.Count)
                    continue;
                _outputs[i].LoadValues(outputs);
                _outputs[i].IsUserModified = false;
            }
        }
        #region ITranslatable Members

        public void Translate(ResourceManager resources, CultureInfo culture)
        {

            // Group box captions use fixed keys; then the tagged private controls are translated,
            // and finally each child controller translates itself.
            _grpInputs.Text = resources.GetString("CQS_InputSettings", culture);
            _grpOutputs.Text = resources.GetString("CQS_OutputSettings", culture);

            //Gets all the private fields of type Control and translates them
            ControllerBase.TranslateLabels(resources, culture, this);

            foreach (InputSettingsController ctrl in _inputs.Values)
            {
                ctrl.Translate(resources, culture);
            }

            foreach (OutputSettingsController ctrl in _outputs.Values)
            {
                ctrl.Translate(resources, culture);
            }

        }

        #endregion

        public void OnFontsChanged()
        {
            // Necessary because the fonts are only recalculated when the selected
            // index changes.
            if (_lstInputs.Items.Count > 0)
            {
                // Selecting index 0 runs the selection handler, which reparents the first
                // controller's view and brings it forward.
                _lstInputs.SelectedIndex = 0;
            }
            if (_lstOutputs.Items.Count > 0)
            {
                _lstOutputs.SelectedIndex = 0;
            }
        }
    }
}
