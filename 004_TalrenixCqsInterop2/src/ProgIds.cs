/*
 * Holds the COM ProgID strings used in the ProgId attributes of the manager classes;
 * ProfileManager uses Profile and UserManager uses System.
 */
using System.Runtime.InteropServices;

namespace Talrenix.Cqs.Interop2
{
    [ComVisible(true)]
    public static class ProgIds
    {
        public const string Popup = "talrenix.cqs.interop2.popup";
        public const string Event = "talrenix.cqs.interop2.event";
        public const string Profile = "talrenix.cqs.interop2.profile";
        public const string Device = "talrenix.cqs.interop2.device";
        public const string System = "talrenix.cqs.interop2.system";
        public const string Language = "talrenix.cqs.interop2.language";
    }
}
