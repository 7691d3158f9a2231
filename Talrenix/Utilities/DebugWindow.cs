using System.Windows.Forms;

namespace Talrenix.Utilities
{
    /// <summary>
    /// A window for diagnostic output (AutogenNET keeps a field of it).
    /// </summary>
    public class DebugWindow : Form
    {
        public DebugWindow()
        {
            Text = "Debug";
        }
    }
}
