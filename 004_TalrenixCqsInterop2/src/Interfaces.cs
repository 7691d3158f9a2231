/*
 * Declares the COM contracts the host exposes: device, profile, popup, user, language and event
 * access, plus a callback interface for channel results. Most members address a device by an id
 * and a channel number. IChannelEvents is dispatch-only, so it is called late-bound, while the
 * others are dual and can also be bound through their vtable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Talrenix.Cqs.Interop2
{

    /// <summary>
    /// The fixed Guid identifies this interface to registered COM clients, so changing it breaks
    /// existing callers.
    /// </summary>
    [ComVisible(true)]
    [Guid("55D7D639-A4F5-4F9A-9425-BAB1B6B9EC99")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IChannelEvents
    {
        /// <summary>
        /// The out parameters let the callback implementer hand threshold and contact-time strings
        /// back to the caller.
        /// </summary>
        void ResultReceived(int id, int channel, bool isPass, out string threshold, out string contactTime);
    }

    [Guid("B9463E6A-3848-4D9D-920A-FAAC49CB9883")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IEventManager
    {
        /// <summary>
        /// Hands back an event code together with an id and channel in one call, since a COM method
        /// returns only one value directly.
        /// </summary>
        void GetEventCode(out EventCode code, out int id, out int channel);

        string GetLastError();

        int EventCount { get; }
        string HandleName { get; }
        void TriggerHeartBeat();
    }

    [ComVisible(true)]
    [Guid("56C017F2-B8A3-44C3-A512-D18743F88B51")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPopupManager
    {
        int PopupCount { get; }
        void ShowAll();
        void HideAll();
        /// <summary>
        /// Individual popups are addressed by the same id and channel pair used by the device and
        /// profile managers.
        /// </summary>
        void Show(int id, int channel);
        void Hide(int id, int channel);
        Size GetSize(int id, int channel);
        Point GetLocation(int id, int channel);
        string GetName(int id, int channel);
        bool GetTopMost(int id, int channel);
        FormBorderStyle GetBorderStyle(int id, int channel);
        void SetSize(int id, int channel, Size size);
        void SetLocation(int id, int channel, Point location);
        void SetName(int id, int channel, string name);
        void SetTopMost(int id, int channel, bool value);
        void SetBorderStyle(int id, int channel, FormBorderStyle value);
    }

    [ComVisible(true)]
    [Guid("01E923CD-38A8-4448-BED2-F62E0655891C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProfileManager
    {
        /// <summary>
        /// Returns LoadProfileError bits; None means the profile was loaded.
        /// </summary>
        LoadProfileError LoadProfile(string path, int id, int channel);
        string GetLoadedProfile(int id, int channel);
        string GetProfileFolderPath();
        bool SetProfileFolderPath(string path);
        LoadProfileError LoadReferenceCurve(string path, int id, int channel);
        LoadProfileError LoadProfileEx(string path, int id, int channel, bool autoCreate);
    }

    #region UserManager
    [Guid("5D2C8033-6C1B-4954-B0F4-08F188A3E581")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IUserManager
    {
        void ShowUserManager();
        void ShowUserManager(int x, int y);
        bool Logout();
        bool SetPermission(string username, UserPermission permission);
        /// <summary>
        /// Returns a dictionary keyed by permission flag, holding one string per flag.
        /// </summary>
        Dictionary<UserPermission, string> GetPermissionTranslation();
        void GetUserList(out string[] userList);
        bool SetUser(string user);
        bool SetUser(string user, UserPermission permission);
        UserPermission GetUserPermission(string username);

    }
    #endregion

    #region Device Manager

    [Guid("76739928-C91C-497E-97CF-884D98A376D7")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IDeviceManager
    {
        void GetDeviceList(out int[] numbers, out string[] descriptions);
        string GetConnectionInfo(int id);

        void ShowConfiguration(int id, int channel);
        void ShutDown();
        void GetChannelCount(int id, out int numChannel);
        void GetDeviceState(int id, out bool isConnected);
        void GetChannelCounter(int id, int channel, out int pass, out int fail);
        void GetChannelData(int id, int channel, out bool isPass, out string threshold, out string contactTime);
        void ResetChannelCounter(int id, int channel);
        void ResetDeviceCounter(int id);
        /// <summary>
        /// Reports failure through both the bool result and the out exception, so COM callers get
        /// the error detail without a thrown exception.
        /// </summary>
        bool StartLogging(int id, int channel, string filePath, out Exception exception);
        bool StopLogging(int id, int channel);
        bool DisconnectDevice(int id);
        FormWindowState GetWindowState();
        void SetWindowState(FormWindowState state);
        bool LoadMachineConfiguration(string settingPath, int id, int channel);
        /// <summary>
        /// Returns an int handle that is later passed to RemoveDeviceEventHandler to unregister the
        /// same handler.
        /// </summary>
        int AddDeviceEventHandler(IChannelEvents handler);

        void RemoveDeviceEventHandler(int handle);
    }

    #endregion

    [ComVisible(true)]
    [Guid("570C6385-D8B3-40C9-BE6C-CECEFB939CE2")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILanguageManager
    {
        /// <summary>
        /// Explicit DispIds keep dispatch numbers 1 to 4 fixed for late-bound callers even if
        /// members are reordered.
        /// </summary>
        [DispId(1)]
        bool SetLanguage(string langCode);

        [DispId(2)]
        bool HasLanguage(string langCode);

        [DispId(3)]
        string[] GetLanguages();

        [DispId(4)]
        string GetCurrentLanguage();
    }
}
