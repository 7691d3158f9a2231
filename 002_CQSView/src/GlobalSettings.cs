/*
 * Holds application-wide display, popup, language, sign-out and folder settings as public fields
 * of an XmlSettingsFile whose base is given app.config in CqsRegistry.DirPath. The three working
 * folder paths start equal to their factory defaults under CqsViewRegistry.StartupPath.
 * ParseUnknownType turns stored Point and Size text back into values.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Talrenix.Cqs.Library;
using System.Text.RegularExpressions;

namespace CQSView
{
    public class GlobalSettings : Talrenix.Utilities.XmlSettingsFile
    {
        public GlobalSettings()
            : base(CqsRegistry.DirPath + "app.config")
        {
            // Field initializers run before the base constructor, so the Factory paths are already
            // set when they are copied here.
            ProfileFolder = FactoryProfileFolder;
            LogFolderPath = FactoryLogFolderPath;
            AutoLogFolderPath = FactoryAutoLogFolderPath;
        }

        public bool ShowStatusBar = true;
        public int Language = 9;
        public int AutoSignOutInterval = 300000;
        public int UserGrossChgLimits = 18;
        public bool IsPopupModeEnabled = true;
        public int BackgroundLogHistorDays = 365;
        public double PopupOpacity = 100;
        public string DefaultUnitName = "CQS";

        public bool AutoStartupPopupMode;
        public FormWindowState WindowState;
        public AnchorStyles ToolBarParent;

        public FormBorderStyle PopupBorderStyle = FormBorderStyle.SizableToolWindow;
        public bool HidePopupBorder;

        public bool SinglePopupWindow;
        public bool IsPopupDisabled;
        
        public Size SinglePopupWindowSize;
        public Point SinglePopupWindowLocation;
         
        public string FactoryProfileFolder = CqsViewRegistry.StartupPath + @"\PartNumber Settings\";
        public string ProfileFolder;
        
        public string FactoryLogFolderPath = CqsViewRegistry.StartupPath + @"\LogFiles\";
        public string LogFolderPath;
        
        public string FactoryAutoLogFolderPath = CqsViewRegistry.StartupPath + @"\LogFiles\AutoLogFiles\";
        public string AutoLogFolderPath;
         
        public string LogAnalysisAppPath = "";
        public string PrevLogFolderPath;
        public string PrevAutoLogFolderPath;
        public bool MinimizeToSystemTray;
        public bool StartInSystemTray;
        public bool PermissionToRestoreSystemTray;
        public bool DisableAutoLog;

        protected override object ParseUnknownType(string value, Type type)
        {
            if (typeof(Point).Equals(type))
            {
                // Strips braces, the X and Y labels and equals signs from the text Point.ToString
                // produces, then splits on the comma: "{X=10,Y=20}" becomes "10,20" and yields
                // Point(10, 20). Input without a comma throws IndexOutOfRangeException, and
                // non-numeric parts throw FormatException.
                string[] xy = Regex.Replace(value, "{|}|X|Y|=", "").Split(',');
                return new Point(int.Parse(xy[0]), int.Parse(xy[1]));
            }
            else if (typeof(Size).Equals(type))
            {
                // Works the same way for Size: "{Width=300, Height=200}" becomes "300, 200".
                // int.Parse accepts the leading space, and the first value is taken as the width.
                string[] hw = Regex.Replace(value, "{|}|Height|Width|=", "").Split(',');
                return new Size(int.Parse(hw[0]), int.Parse(hw[1]));
            }
            else throw new ArgumentException("Type not supported");
        }

    }
}
