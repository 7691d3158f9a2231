/*
 * Lays out limit, auto-sensitivity and sensitivity editors, and exposes a controller built over
 * this control through the IController base type.
 */
using Talrenix.Cqs.Controller;
using System.Windows.Forms;

namespace CQSView.Settings
{
    public partial class SignatureAnalysisControl : UserControl, IController
    {
        #region Data Members

        private SignatureAnalysisController _c;

        #endregion

        #region Public Members

        public ControllerBase Controller { get { return _c; } }

        #endregion

        public SignatureAnalysisControl()
        {
            InitializeComponent();
            // Created after InitializeComponent, so the editors already exist when the controller
            // receives this control.
            _c = new SignatureAnalysisController(this);
        }
    }
}
