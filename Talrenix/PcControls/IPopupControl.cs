using System;
using System.Drawing;
using System.Windows.Forms;

namespace Talrenix.PcControls
{
    /// <summary>
    /// A control shown in a PopupForm.
    /// </summary>
    public interface IPopupControl
    {
        /// <summary>
        /// True while the control shows itself at a size other than the popup's stored one; that size is not stored.
        /// </summary>
        bool IsOtherSize { get; }

        UserControl Control { get; }

        /// <summary>
        /// Raised when the user asks to return from the popup to the main window.
        /// </summary>
        event EventHandler Expanded;
    }

    /// <summary>
    /// Where a popup stands, its size and its opacity in percent.
    /// </summary>
    public interface IPopupSettings
    {
        Size PopupSize { get; set; }
        Point PopupLocation { get; set; }
        double PopupOpacity { get; set; }
    }
}
