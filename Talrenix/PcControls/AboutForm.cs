using System.Drawing;
using System.Windows.Forms;

namespace Talrenix.PcControls
{
    /// <summary>
    /// Shows the product, its version, the device firmware when known and whether another program controls it.
    /// Texts come from Messages.RM.
    /// </summary>
    public class AboutForm : Form
    {
        /// <param name="firmware">the connected device's firmware, or null/empty when there is none</param>
        /// <param name="reserved">always false in the callers; nothing depends on it</param>
        /// <param name="interop">true when the program runs under the control of another program</param>
        public AboutForm(string productName, string firmware, bool reserved, bool interop)
        {
            Text = Messages.RM.GetString("PC_About") + " " + productName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;

            var lines = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Top, Height = 125, Padding = new Padding(12), WrapContents = false };
            lines.Controls.Add(new Label { Text = productName, AutoSize = true, Font = new Font(Font.FontFamily, 12f, FontStyle.Bold) });
            lines.Controls.Add(new Label { Text = Messages.RM.GetString("PC_Version") + " " + Application.ProductVersion, AutoSize = true });
            if (!string.IsNullOrEmpty(firmware))
                lines.Controls.Add(new Label { Text = Messages.RM.GetString("PC_Firmware") + " " + firmware, AutoSize = true });
            if (interop)
                lines.Controls.Add(new Label { Text = Messages.RM.GetString("PC_Interop"), AutoSize = true, MaximumSize = new Size(300, 0) });

            var ok = new Button { Text = Messages.RM.GetString("PC_OK"), DialogResult = DialogResult.OK, Location = new Point(253, 133), Size = new Size(75, 25) };
            Controls.Add(lines);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = ok;
            ClientSize = new Size(340, 170);
        }
    }
}
