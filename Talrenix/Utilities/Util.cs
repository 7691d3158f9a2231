using System.Drawing;
using System.Windows.Forms;

namespace Talrenix.Utilities
{
    public static class Util
    {
        /// <summary>The company blue.</summary>
        public static Color LogoBlue(int alpha = 255)
        {
            return Color.FromArgb(alpha, 0, 82, 147);
        }

        /// <summary>A lighter shade of the company blue.</summary>
        public static Color LogoBlueLight(int alpha)
        {
            return Color.FromArgb(alpha, 102, 153, 204);
        }

        /// <summary>The complementary colour; alpha is kept.</summary>
        public static Color Invert(this Color c)
        {
            return Color.FromArgb(c.A, 255 - c.R, 255 - c.G, 255 - c.B);
        }

        /// <summary>Appends text (no new line) at the end of the box in the given colour.</summary>
        public static void AppendText(this RichTextBox box, string text, Color color)
        {
            box.SelectionStart = box.TextLength;
            box.SelectionLength = 0;
            Color old = box.SelectionColor;
            box.SelectionColor = color;
            box.AppendText(text);
            box.SelectionColor = old;
        }
    }
}
