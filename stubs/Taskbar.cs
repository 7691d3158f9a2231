// Stands in for Microsoft.WindowsAPICodePack.Taskbar (Windows API Code Pack): the progress shown on a window's
// taskbar button by the Windows shell (ITaskbarList3). This machine has no Windows shell, so the stand-in keeps
// the state, window and value that the shell would show.
using System;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    public enum TaskbarProgressBarState
    {
        NoProgress = 0,
        Indeterminate = 1,
        Normal = 2,
        Error = 4,
        Paused = 8
    }

    public class TaskbarManager
    {
        public static TaskbarManager Instance { get; } = new TaskbarManager();

        public TaskbarProgressBarState ProgressState { get; private set; }

        public IntPtr ProgressWindow { get; private set; }

        public int ProgressValue { get; private set; }

        public int ProgressMaximum { get; private set; }

        public void SetProgressState(TaskbarProgressBarState state, IntPtr windowHandle)
        {
            ProgressState = state;
            ProgressWindow = windowHandle;
        }

        public void SetProgressValue(int currentValue, int maximumValue)
        {
            ProgressValue = currentValue;
            ProgressMaximum = maximumValue;
        }
    }
}
