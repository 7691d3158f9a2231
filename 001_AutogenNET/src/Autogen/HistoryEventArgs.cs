using System;
using System.Drawing;

namespace Talrenix.Autogen
{
    /// <summary>
    /// One line of the programming history and the colour it is shown in
    /// </summary>
    public class HistoryEventArgs : EventArgs
    {
        public string HistoryEvent { get; private set; }

        public Color TextColor { get; private set; }

        public HistoryEventArgs(string historyEvent, Color textColor)
        {
            HistoryEvent = historyEvent;
            TextColor = textColor;
        }
    }
}
