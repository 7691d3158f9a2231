/*
 * Defines the value sets passed across the COM boundary: combinable permission bits, event codes,
 * and combinable profile-load error bits.
 */
using System;
using System.Runtime.InteropServices;

namespace Talrenix.Cqs.Interop2
{
    /// <summary>
    /// Each member is a distinct power of two, so permissions combine with bitwise OR; for example
    /// Configuration | RealTime gives 3, and None (0) means no permission.
    /// </summary>
    [Flags]
    [ComVisible(true)]
    public enum UserPermission
    {
        None = 0,
        Configuration = 1,
        RealTime = 2,
        ClearCounter = 4,
        Profiler = 8,
        ResetDefaults = 16,
        AddRemoveDevices = 32,
        MovePopups = 64,
        AccessAutogen = 128,
        ProgramOptions = 256,
        GrossChgLimit = 512,
        RestoreSystemTray = 1024
    }

    [ComVisible(true)]
    public enum EventCode
    {
        None = 0,
        EnterPopupMode = 1,
        ExitPopupMode = 2,
        ApplicationExit = 3,
        DeviceAdded = 4,
        DeviceRemoved = 5,
        DeviceError = 6,
        ApplicationStart = 7,
        RunSuccess = 8,
        RunFailed = 9,
        UnAuthorizeAccess = 10,

        UserChanged = 11,
        UserSignedOut = 12,

        HeartBeat = 1000,

        /// <summary>
        /// These aliases reuse existing values, so a caller receiving 10 cannot tell NotAuthorized
        /// from UnAuthorizeAccess or UserSecurity.
        /// </summary>
        NotAuthorized = UnAuthorizeAccess,
        CssNotAuthorized = UnAuthorizeAccess,
        CqsViewPermissionDeny = UnAuthorizeAccess,
        UserSecurity = UnAuthorizeAccess,
        PopupMode = EnterPopupMode,
        PopupModeStatus = ExitPopupMode,
        AppTerminate = ApplicationExit,
        DeviceConnected = DeviceAdded,
        DeviceModelRemoved = DeviceRemoved,
        UserSignIn = UserChanged
    }

    /// <summary>
    /// Powers of two, so one result can report several failures at once; the profile manager treats
    /// None as a successful load.
    /// </summary>
    [ComVisible(true)]
    [Flags]
    public enum LoadProfileError
    {
        None = 0,
        InvalidId = 1,
        InvalidChannel = 2,
        AccessDenied = 4,
        DeviceCommError = 8,
        AutoCreateDefaults = 16,
        InvalidProfile = 32,
        IllegalCharacterInFilePath = 64,
        ProfileNotFound = 128,
        InvalidFileExtension = 256
    }

}
