/*
 * Turns the given form into a fixed dialog. Each text box gets a row with a label whose text is
 * looked up under the matching key, OK and Cancel go below the rows, and the form is sized to fit.
 * labelKeys and boxes are paired by index, so labelKeys needs at least as many entries as there
 * are boxes. OK only runs the caller's handler, while Cancel closes the form through its
 * DialogResult.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Talrenix.Utilities;

namespace Talrenix.PcControls
{
    /// <summary>
    /// Lays out the small dialogs of this library: one labelled box per row, then OK and Cancel.
    /// </summary>
    internal static class FormLayout
    {
        /// <summary>
        /// All values are pixels.
        /// </summary>
        private const int Margin = 12, LabelWidth = 150, BoxWidth = 180, RowHeight = 28;

        internal static void Build(Form form, ResourceManager rm, CultureInfo culture, string[] labelKeys, TextBox[] boxes, EventHandler onOK)
        {
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;

            int y = Margin;
            for (int i = 0; i < boxes.Length; i++)
            {
                // The label sits 3 px below its box's top so the texts line up.
                form.Controls.Add(new Label { Text = rm.GetString(labelKeys[i], culture), Location = new Point(Margin, y + 3), Size = new Size(LabelWidth, 20) });
                boxes[i].Location = new Point(Margin + LabelWidth, y);
                boxes[i].Width = BoxWidth;
                // Tab order follows the rows, then goes to OK and then Cancel.
                boxes[i].TabIndex = i;
                form.Controls.Add(boxes[i]);
                y += RowHeight;
            }

            int right = Margin + LabelWidth + BoxWidth;
            // OK ends 85 px left of the box column's right edge and Cancel ends on that edge,
            // leaving 10 px between them. OK has no DialogResult, so the form stays open until
            // onOK sets one.
            var ok = new Button { Name = "_btnOK", Text = rm.GetString("PC_OK", culture), Location = new Point(right - 160, y + 6), Size = new Size(75, 25), TabIndex = boxes.Length };
            var cancel = new Button { Name = "_btnCancel", Text = rm.GetString("PC_Cancel", culture), Location = new Point(right - 75, y + 6), Size = new Size(75, 25), TabIndex = boxes.Length + 1, DialogResult = DialogResult.Cancel };
            ok.Click += onOK;
            form.Controls.Add(ok);
            form.Controls.Add(cancel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            // Width is 12+150+180+12 = 354. Height is the rows plus a 6 px gap, the 25 px buttons
            // and the margin: two rows give 12+56+6+25+12 = 111.
            form.ClientSize = new Size(right + Margin, y + 6 + 25 + Margin);
        }
    }
}
