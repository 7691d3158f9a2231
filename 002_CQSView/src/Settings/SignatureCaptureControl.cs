/*
 * Lays out the designer controls, then creates a SignatureCaptureController bound to this control
 * and returns it through the Controller property.
 */
using System.Windows.Forms;
using Talrenix.Cqs.Controller;

namespace CQSView.Settings {
    public partial class SignatureCaptureControl : UserControl, IController {
        SignatureCaptureController _c;
        #region Public Members
        /// <summary> Returns the control's controller </summary>
        public ControllerBase Controller {
            get { return _c; }
        }
        public SignatureCaptureControl() {
            InitializeComponent();
            // Runs after InitializeComponent, so the designer controls already exist when the
            // controller receives this control.
            _c = new SignatureCaptureController(this);
        }
        #endregion
    }
}
