/*
 * Exposes user and permission operations to COM by forwarding each call to a delegate the host
 * passes to the constructor. Every method except GetUserList checks its delegate for null first
 * and falls back to a default result instead: false, None, an empty dictionary, true, or doing
 * nothing.
 */
using System;
using System.Runtime.InteropServices;
using Talrenix.Utilities;
using Talrenix.Cqs;
using System.Collections.Generic;

namespace Talrenix.Cqs.Interop2
{
    [ProgId(ProgIds.System)]
    [Guid("3006AABC-71A1-4B9E-85B3-214CFA275945")]
    [ClassInterface(ClassInterfaceType.None)]
    public class UserManager : BaseManager, IUserManager
    {

        #region Method

        /// <summary>
        /// Func type arguments list the return type first, so Func&lt;bool, string&gt; takes a
        /// string and returns a bool.
        /// </summary>
        public UserManager(Talrenix.Utilities.Action<string, UserPermission> setDefaultUserPermission, Talrenix.Utilities.Action<int, int, bool> showUserManager, Talrenix.Utilities.Func<bool> logout, 
            Talrenix.Utilities.Func<string[]> getUserList, Talrenix.Utilities.Func<bool, string> setUser, Talrenix.Utilities.Func<bool, string, UserPermission> setUserWithPermission, 
            Talrenix.Utilities.Func<Dictionary<UserPermission, string>> permTranslation, Talrenix.Utilities.Func<UserPermission, string> getUserPermission) : base(typeof(IUserManager))
        {
            _setDefaultUserPermission = setDefaultUserPermission;
            _logout = logout;
            _showUserManager = showUserManager;
            _permTranslation = permTranslation;
            _getUserList = getUserList;
            _setUser = setUser;
            _getUserPermission = getUserPermission;
            _setUserWithPermission = setUserWithPermission;
        }

        #endregion

        #region IUserManager Members

        private Talrenix.Utilities.Action<int, int, bool> _showUserManager;
        #region ShowUserManager

        void IUserManager.ShowUserManager()
        {
            if (_showUserManager != null)
            {
                // Passes false as the third argument with zero coordinates, while the positioned
                // overload passes true with the caller's x and y.
                _showUserManager(0, 0, false);
            }
        }

        void IUserManager.ShowUserManager(int x, int y)
        {
            if (_showUserManager != null)
            {
                _showUserManager(x, y, true);
            }
        }

        #endregion

        private Talrenix.Utilities.Func<bool> _logout;
        bool IUserManager.Logout()
        {
            // Short-circuits, so a missing delegate yields false without calling anything.
            return _logout != null && _logout();
        }

        private Talrenix.Utilities.Action<string, UserPermission> _setDefaultUserPermission;
        bool IUserManager.SetPermission(string username, UserPermission permission)
        {
            if (_setDefaultUserPermission != null)
            {
                _setDefaultUserPermission(username, permission);
            }
            // Returns true whether or not a delegate was set, since the action delegate gives no
            // result to pass on.
            return true;
        }

        private Talrenix.Utilities.Func<Dictionary<UserPermission, string>> _permTranslation;
        Dictionary<UserPermission, string> IUserManager.GetPermissionTranslation()
        {
            if (_permTranslation != null)
            {
                return _permTranslation();
            }
            // A fresh empty dictionary, rather than null, when no translation source exists.
            return new Dictionary<UserPermission, string>();
        }

        private Talrenix.Utilities.Func<string[]> _getUserList;
        void IUserManager.GetUserList(out string[] userList)
        {
            // The host's array is handed straight back through the out parameter.
            userList = _getUserList();
        }

        private Talrenix.Utilities.Func<bool, string> _setUser;
        bool IUserManager.SetUser(string user)
        {
            return _setUser != null && _setUser(user);
        }

        private Talrenix.Utilities.Func<UserPermission, string> _getUserPermission;

        /// <summary>
        /// Uses the separate delegate that takes a permission, so the two SetUser overloads can
        /// reach different host behaviour.
        /// </summary>
        bool IUserManager.SetUser(string user, UserPermission permission)
        {
            return _setUserWithPermission != null && _setUserWithPermission(user, permission);
        }

        UserPermission IUserManager.GetUserPermission(string username)
        {
            if (_getUserPermission != null)
            {
                return _getUserPermission(username);
            }
            // None (0) means no permission bits; it is returned when the host supplied no lookup.
            return UserPermission.None;
        }

        private Talrenix.Utilities.Func<bool, string, UserPermission> _setUserWithPermission;


        #endregion
    }
}
