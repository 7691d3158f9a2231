/*
 * Keeps a user table through the base UserDatabase class and mirrors its rows in an in-memory list
 * that callers see read-only through Users. The constructor makes sure the admin, maintenance and
 * default users exist by queueing inserts for any that are missing, then commits. The queue
 * methods run each command on the base class's connection inside its current transaction, then
 * bring the list in line. GetUser and GetUsers query the table directly instead of the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Data;
using Talrenix.Cqs.Library;
using Talrenix.Database;

namespace Talrenix.Cqs.Library
{
    public class CfmUserDatabase : Talrenix.Database.UserDatabase, IDisposable
    {
        /// <summary>
        /// Gets the users stored in the database.
        /// </summary>
        ReadOnlyCollection<CqsUser> _usersread = null;
        public ReadOnlyCollection<CqsUser> Users
        {
            get { return _usersread; }
        }


        /// <summary>
        /// The table name.
        /// </summary>
        internal const string TableName = "UserDatabase";


        /// <summary>
        /// The column names.
        /// </summary>
        internal static readonly String[] ParameterNames =
            new String[] { "@Username",
                "@Password",
                "@Security" };

        /// <summary>
        /// The column data types.
        /// </summary>
        internal static readonly String[] ParameterTypes =
            new String[] { "TEXT PRIMARY KEY",
                "TEXT NOT NULL", 
                "TEXT NOT NULL" };

        private List<CqsUser> _users = new List<CqsUser>();

        public CfmUserDatabase(string path) : base(path, TableName)
        {
            // The read-only collection wraps _users rather than copying it, so later adds and
            // removes show through Users without rebuilding the wrapper.
            _usersread = new ReadOnlyCollection<CqsUser>(_users);
            CqsUser admin = CqsUser.GenerateAdmin();
            CqsUser maint = CqsUser.GenerateMaint();
            CqsUser oper = new CqsUser();
            // ContainsUser looks only at the in-memory list and ignores case, so a stored "Admin"
            // is enough to skip queueing the generated admin.
            if (!ContainsUser(admin.Username)) QueueAdd(admin);
            if (!ContainsUser(maint.Username)) QueueAdd(maint);
            if (!ContainsUser(oper.Username)) QueueAdd(oper);
            // By this point each default user is either already in the list or has just been
            // inserted, because QueueAdd throws on failure.
            if (_users.Count > 0) Commit();

        }

        public bool ContainsUser(String userName)
        {
            // String.Compare with ignoreCase true returns 0 for names that differ only in letter
            // case, for example "Operator" and "OPERATOR".
            foreach (CqsUser u in _users)
                if (String.Compare(u.Username, userName, true) == 0) return true;
            return false;
        }

        protected override void CreateTable(out string[] paramnames, out string[] paramtypes)
        {
            // The two arrays are parallel: index 0 pairs @Username with TEXT PRIMARY KEY, and
            // index 1 and index 2 pair the password and security columns with TEXT NOT NULL.
            paramnames = ParameterNames;
            paramtypes = ParameterTypes;
        }

        protected override void AddUser(object[] values)
        {
            _users.Add( CqsUser.GenerateUser(values) );
        }

        /// <summary>
        /// Queues an update to the specified user.
        /// </summary>
        /// <param name="user">the user to update</param>
        public void QueueUpdate(CqsUser user)
        {
            string username = user.Username;
            // Each column gets its own UPDATE, and both are keyed on the username, so the username
            // itself is never changed here.
            IDbCommand[] commands = new IDbCommand[]
            {
                connection.CreateCommand(),
                connection.CreateCommand()
            };

            DbMethods.SetUpdate(commands[0], TableName, "Password", user.Password, "Username", username);
            DbMethods.SetUpdate(commands[1], TableName, "Security", user.GenerateString(), "Username", username);

            foreach (IDbCommand c in commands)
            {
                using (c)
                {
                    c.Transaction = transaction;
                    c.ExecuteNonQuery();
                }
            }
            // This match is case-sensitive, unlike ContainsUser, so a list entry whose name
            // differs only in case is not refreshed.
            foreach (CqsUser u in _users)
            {
                if (String.Equals(u.Username, user.Username))
                {
                    u.CopyFrom(user);
                }
            }
        }

        public void QueueAdd(CqsUser user)
        {
            try
            {
                // The user joins the list only after the insert succeeds. Any exception, including
                // a primary key clash on Username, is rethrown as the same not-unique
                // ArgumentException.
                using (IDbCommand c = GenerateInsertCommand(user, connection))
                {
                    c.Transaction = transaction;
                    c.ExecuteNonQuery();
                }
                _users.Add(user);
            }
            catch
            {
                throw new ArgumentException("The username is not unique.");
            }
        }

        /// <summary>
        /// The three default usernames are refused case-insensitively before any DELETE is built,
        /// so those users cannot be removed through this method.
        /// </summary>
        public void QueueRemove(CqsUser user)
        {
            // Make sure that their is at least one admin.
            if (String.Equals(user.Username, "admin", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("You are not allowed to remove the administrator from the database.");
            if (String.Equals(user.Username, "maintenance", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("You are not allowed to remove the maintenance user from the database.");
            if (String.Equals(user.Username, "operator", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("You are not allowed to remove the operator user from the database.");

            using (IDbCommand c = connection.CreateCommand())
            {
                DbMethods.SetDelete(c, TableName, "Username", user.Username);
                c.Transaction = transaction;
                c.ExecuteNonQuery();
            }

            _users.Remove(user);
        }

        public CqsUser GetUser(String username)
        {
            CqsUser talrenixUser = null;
            using (IDbCommand c = connection.CreateCommand())
            {
                DbMethods.SetGet(c, TableName, "Username", username);
                using (IDataReader r = c.ExecuteReader())
                {
                    while (r.Read())
                    {
                        object[] values = new Object[3];
                        // GetValues copies at most the array's length and returns the number of
                        // values copied. A row that gives fewer than three is skipped, and the
                        // loop keeps reading until the first full row.
                        if (r.GetValues(values) == 3)
                        {
                            talrenixUser = CqsUser.GenerateUser(values);
                            break;
                        }
                    }
                }
            }
            // The result stays null when no row matches the username.
            return talrenixUser;
        }

        /// <summary>
        /// Gets an array of the users in the user database.
        /// </summary>
        /// <returns>the list of users</returns>
        public String[] GetUsers()
        {
            using (IDbCommand c = connection.CreateCommand())
            {
                List<String> userList = new List<String>();
                DbMethods.SetGet(c, TableName);
                using (IDataReader r = c.ExecuteReader())
                {
                    long count = r.RecordsAffected;
                    while (r.Read())
                    {
                        // Column 0 holds the username, following the order in ParameterNames, and
                        // empty names are left out of the result.
                        String user = r.GetString(0);
                        if (!String.IsNullOrEmpty(user))
                        {
                            userList.Add(user);
                        }
                    }
                }
                return userList.ToArray();
            }
        }

        /// <summary>
        /// Generates a SQL command for inserting a user.
        /// </summary>
        /// <param name="u">The user to generate into the database.</param>
        /// <param name="c">The connection object.</param>
        /// <returns></returns>
        public static IDbCommand GenerateInsertCommand(CqsUser u, IDbConnection c)
        {
            IDbCommand command = c.CreateCommand();
            // The values follow the order of ParameterNames: username, password, then the security
            // string from GenerateString.
            object[] linearData = new Object[] { u.Username, u.Password,
            u.GenerateString() };
            Talrenix.Database.DbMethods.SetInsertInto(command, TableName, ParameterNames, linearData);
            return command;
        }
    }
}
