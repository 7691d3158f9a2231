/*
 * Progress dialog that starts as an indeterminate marquee and switches to a percentage bar on the
 * first ProgressPercent value.
 */
using System.Windows.Forms;
using Talrenix.Cqs.Library;

namespace Talrenix.Cqs.Controls
{
    public partial class ProgressForm : Form
    {
        public ProgressForm(string status)
        {
            InitializeComponent();
            _progBar.Style = ProgressBarStyle.Marquee;
            StatusMessage = status;
        }

        public int ProgressPercent
        {
            set
            {
                // Values above 100 are ignored. The first accepted value also replaces the status
                // with the loading-file text, and a negative value makes ProgressBar.Value throw.
                if (value > 100) return;

                if (_progBar.Style == ProgressBarStyle.Marquee)
                {
                    _progBar.Style = ProgressBarStyle.Continuous;
                    StatusMessage = CfmOps.RM.GetString("log_LoadingFile") + "...";
                }
                _progBar.Value = value;
            }
        }

        public string StatusMessage
        {
            set
            {
                _lblStatus.Text = value;
            }
        }
    }
}
