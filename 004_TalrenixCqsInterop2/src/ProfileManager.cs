/*
 * Exposes profile loading to COM by forwarding each call to delegates supplied by the host. It
 * remembers which path was last loaded successfully for each id and channel, so GetLoadedProfile
 * can answer without asking the host. A successful load updates that map first and then notifies
 * the profileLoaded callback.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Talrenix.Utilities;
using Talrenix.Cqs;

namespace Talrenix.Cqs.Interop2
{
    [ProgId(ProgIds.Profile)]
    [Guid("5CE153C3-5349-4223-A8A2-D38B4D0382BF")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ProfileManager : BaseManager, IProfileManager
    {
        private Action<string> _profileLoaded;
        private Talrenix.Utilities.Func<string> _getProfileFolder;
        private Action<string> _setProfileFolder;

        /// <summary>
        /// Keyed by KeyOf(id, channel); a later successful load for the same pair overwrites the
        /// earlier path.
        /// </summary>
        private Dictionary<string, string> _loadedProfiles = new Dictionary<string, string>();

        #region Method
        
        /// <summary>
        /// This constructor leaves the load and folder delegates null, so LoadProfile returns
        /// DeviceCommError, folder queries return an empty string, and LoadProfileEx throws.
        /// </summary>
        public ProfileManager(Action<string> profileLoaded) : base(typeof(IProfileManager))
        {
            _profileLoaded = profileLoaded;
        }

        public ProfileManager(Action<string> profileLoaded, Talrenix.Utilities.Func<LoadProfileError, string, int, int, bool> loadProfile, Talrenix.Utilities.Func<string> getProfileFolder, Action<string> setProfileFolder) : base(typeof(IProfileManager))
        {
            _profileLoaded = profileLoaded;
            _loadProfile = loadProfile;
            _getProfileFolder = getProfileFolder;
            _setProfileFolder = setProfileFolder;
        }

        #endregion
        #region IProfileManager Members

        /// <summary>
        /// Takes path, id, channel and an auto-create flag and returns the LoadProfileError result;
        /// the first type argument is the return type.
        /// </summary>
        private Talrenix.Utilities.Func<LoadProfileError, string, int, int, bool> _loadProfile;

        LoadProfileError IProfileManager.LoadProfile(string path, int id, int channel)
        {
            if (_loadProfile != null)
            {
                // Always asks the host to auto-create, unlike LoadProfileEx, which passes the
                // caller's flag.
                var result = _loadProfile(path, id, channel, true);
                if (result == LoadProfileError.None)
                {
                    _loadedProfiles[KeyOf(id, channel)] = path; // Need to store the profile for use in GetLoadedProfile.
                    _profileLoaded(path);
                }

                return result;
            }

            return LoadProfileError.DeviceCommError;
        }

        string IProfileManager.GetLoadedProfile(int id, int channel)
        {
            var key = KeyOf(id, channel);
            if (_loadedProfiles.ContainsKey(key))
            {
                return _loadedProfiles[key];
            }

            // An empty string means nothing has been loaded successfully for this pair.
            return string.Empty;
        }

        string IProfileManager.GetProfileFolderPath()
        {
            if (_getProfileFolder != null)
            {
                return _getProfileFolder();
            }

            return string.Empty;
        }

        bool IProfileManager.SetProfileFolderPath(string path)
        {
            // A nonexistent directory or a missing setter gives false without calling the host.
            if (_setProfileFolder != null && Directory.Exists(path))
            {
                _setProfileFolder(path);
                return true;
            }

            return false;
        }
        #endregion
        #region Legacy

        LoadProfileError IProfileManager.LoadReferenceCurve(string path, int id, int channel)
        {
            throw new NotSupportedException();
        }

        LoadProfileError IProfileManager.LoadProfileEx(string path, int id, int channel, bool autoCreate)
        {
            if (_loadProfile != null)
            {
                var result = _loadProfile(path, id, channel, autoCreate);
                if (result == LoadProfileError.None)
                {
                    _loadedProfiles[KeyOf(id, channel)] = path;
                    _profileLoaded(path);
                }

                return result;
            }

            // Here a missing load delegate throws instead of returning DeviceCommError as
            // LoadProfile does.
            throw new InvalidOperationException("Critical Interop Error, Please contact TALRENIX.");
        }
        #endregion


    }
}
