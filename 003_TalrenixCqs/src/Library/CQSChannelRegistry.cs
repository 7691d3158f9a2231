using System.Drawing;
using Talrenix.PcControls;

namespace Talrenix.Cqs.Library
{
    /// <summary>
    /// The stored settings of one channel: its name and its popup window.
    /// </summary>
    public class CQSChannelRegistry : IPopupSettings
    {
        public string Name;
        public Point PopupLocation;
        public Size PopupSize;

        /// <summary>
        /// The popup's opacity in percent.
        /// </summary>
        public double PopupOpacity = 100;

        Size IPopupSettings.PopupSize { get { return PopupSize; } set { PopupSize = value; } }
        Point IPopupSettings.PopupLocation { get { return PopupLocation; } set { PopupLocation = value; } }
        double IPopupSettings.PopupOpacity { get { return PopupOpacity; } set { PopupOpacity = value; } }
    }
}
