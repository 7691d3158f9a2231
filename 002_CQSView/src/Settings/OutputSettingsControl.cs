/*
 * Builds a grid of channel, mode, relay state and pulse duration editors for four outputs, then
 * hands itself, an output number and a device model to a new controller.
 */
using Talrenix.Cqs.Controller;
using Talrenix.Cqs.Library;
using System.Windows.Forms;

namespace CQSView.Settings
{
    public partial class OutputSettingsControl : UserControl
    {
        #region Data Members

        private OutputSettingsController _c;

        #endregion

        #region Public Members

        public OutputSettingsController Controller { get { return _c; } }

        #endregion

        public OutputSettingsControl(int number, CqsDeviceModel model)
        {
            InitializeComponent();
            // Runs after InitializeComponent, so every editor already exists when the controller
            // receives this control.
            _c = new OutputSettingsController(this, number, model);
        }
    }
}
