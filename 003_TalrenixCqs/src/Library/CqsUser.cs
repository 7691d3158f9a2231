using System;
using System.Globalization;

namespace Talrenix.Cqs.Library
{
    /// <summary>
    /// A user of CQSView: name, password and privileges. The privileges are stored in the
    /// Security column of the user database as one flags number, bit i standing for Bits[i]
    /// (the order of Interop2's UserPermission).
    /// </summary>
    public class CqsUser : ICloneable
    {
        public enum Privilege
        {
            Administrator, Login, Username, Password, Configuration, Counters, Realtime, Profiler,
            ResetDefaults, MovePopups, Autogen, Connection, ProgramOptions, SPCGrossAdj, SysemTray
        }

        private static readonly Privilege[] Bits =
        {
            Privilege.Configuration, Privilege.Realtime, Privilege.Counters, Privilege.Profiler,
            Privilege.ResetDefaults, Privilege.Connection, Privilege.MovePopups, Privilege.Autogen,
            Privilege.ProgramOptions, Privilege.SPCGrossAdj, Privilege.SysemTray
        };

        // The default users' passwords (also in the README).
        private const string AdminPassword = "cqsadmin";
        private const string MaintPassword = "cqsmaint";

        private int _security;

        public CqsUser()
        {
            Username = "operator";
            Password = "";
        }

        public string Username { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// The privilege whose getter was read last; a refused check is repeated with it after a new sign-in.
        /// </summary>
        public static Privilege PreviousGetIndex { get; private set; }

        public bool Configuration { get { return Read(Privilege.Configuration); } set { Write(Privilege.Configuration, value); } }
        public bool Counters { get { return Read(Privilege.Counters); } set { Write(Privilege.Counters, value); } }
        public bool Realtime { get { return Read(Privilege.Realtime); } set { Write(Privilege.Realtime, value); } }
        public bool Profiler { get { return Read(Privilege.Profiler); } set { Write(Privilege.Profiler, value); } }
        public bool ResetDefaults { get { return Read(Privilege.ResetDefaults); } set { Write(Privilege.ResetDefaults, value); } }
        public bool MovePopups { get { return Read(Privilege.MovePopups); } set { Write(Privilege.MovePopups, value); } }
        public bool Autogen { get { return Read(Privilege.Autogen); } set { Write(Privilege.Autogen, value); } }
        public bool Connection { get { return Read(Privilege.Connection); } set { Write(Privilege.Connection, value); } }
        public bool ProgramOptions { get { return Read(Privilege.ProgramOptions); } set { Write(Privilege.ProgramOptions, value); } }
        public bool SPCGrossAdj { get { return Read(Privilege.SPCGrossAdj); } set { Write(Privilege.SPCGrossAdj, value); } }
        public bool SysemTray { get { return Read(Privilege.SysemTray); } set { Write(Privilege.SysemTray, value); } }

        public bool Get(Privilege p)
        {
            int bit = Array.IndexOf(Bits, p);
            return bit >= 0 && (_security & (1 << bit)) != 0;
        }

        private bool Read(Privilege p)
        {
            PreviousGetIndex = p;
            return Get(p);
        }

        private void Write(Privilege p, bool enabled)
        {
            int mask = 1 << Array.IndexOf(Bits, p);
            _security = enabled ? (_security | mask) : (_security & ~mask);
        }

        /// <summary>
        /// The privileges as stored in the Security column.
        /// </summary>
        public string GenerateString()
        {
            return _security.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A user from a database row: username, password, security.
        /// </summary>
        public static CqsUser GenerateUser(object[] values)
        {
            CqsUser user = new CqsUser();
            user.Username = Convert.ToString(values[0]);
            user.Password = Convert.ToString(values[1]);
            int.TryParse(Convert.ToString(values[2]), NumberStyles.Integer, CultureInfo.InvariantCulture, out user._security);
            return user;
        }

        public static CqsUser GenerateAdmin()
        {
            CqsUser user = new CqsUser();
            user.Username = "admin";
            user.Password = AdminPassword;
            user._security = (1 << Bits.Length) - 1;
            return user;
        }

        /// <summary>
        /// The maintenance user may do everything but program firmware (Autogen).
        /// </summary>
        public static CqsUser GenerateMaint()
        {
            CqsUser user = GenerateAdmin();
            user.Username = "maintenance";
            user.Password = MaintPassword;
            user.Autogen = false;
            return user;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public void CopyFrom(CqsUser user)
        {
            Username = user.Username;
            Password = user.Password;
            _security = user._security;
        }
    }
}
