/*
 * Modal dialog that pre-fills a textbox with a name, takes caller-supplied OK and Cancel images
 * and localizes its captions. The edited text is exposed through TheName, and the OK and Cancel
 * buttons set the dialog result.
 */
using System.Windows.Forms;
using System.Drawing;
using Talrenix.Cqs.Library;

namespace Talrenix.Cqs.Controls
{
    /// <summary>
    /// A dialog for entering a name.  Contains a single textbox.
    /// </summary>
    public partial class NameForm : Form
    {
        public NameForm(string name, Image ok, Image close)
        {
            InitializeComponent();
            _txtName.Text = name;
            _btnOK.Image = ok;
            _btnClose.Image = close;

            Text = CfmOps.RM.GetString("CQS_Name");
            _lblName.Text = CfmOps.RM.GetString("CQS_Name");
            _btnOK.Text = CfmOps.RM.GetString("CQS_OK");
            _btnClose.Text = CfmOps.RM.GetString("CQS_Cancel");
        }

        public string TheName { get { return _txtName.Text; } }
    }
}
