using System;
using System.Data;

namespace Talrenix.Database
{
    /// <summary>
    /// A table of users in an SQLite file. Changes made through the connection join the open transaction and
    /// become durable at Commit.
    /// </summary>
    public abstract class UserDatabase : IDisposable
    {
        protected IDbConnection connection;
        protected IDbTransaction transaction;

        /// <summary>
        /// Opens (or creates) the file at path, creates the table when missing, loads its rows through AddUser
        /// and begins a transaction.
        /// </summary>
        protected UserDatabase(string path, string tableName)
        {
            connection = DbMethods.GetConnection(DatabaseType.SQLite, path);
            connection.Open();

            string[] names, types;
            CreateTable(out names, out types);
            using (IDbCommand c = connection.CreateCommand())
            {
                c.CommandText = DbMethods.GetTableCreator(DatabaseType.SQLite, tableName, names, types);
                c.ExecuteNonQuery();
            }

            using (IDbCommand c = connection.CreateCommand())
            {
                c.SetGet(tableName);
                using (IDataReader r = c.ExecuteReader())
                {
                    while (r.Read())
                    {
                        object[] values = new object[r.FieldCount];
                        r.GetValues(values);
                        AddUser(values);
                    }
                }
            }

            transaction = connection.BeginTransaction();
        }

        /// <summary>
        /// Gets the column names (with '@') and their SQL types.
        /// </summary>
        protected abstract void CreateTable(out string[] names, out string[] types);

        /// <summary>
        /// Takes one stored row, the values in column order.
        /// </summary>
        protected abstract void AddUser(object[] values);

        /// <summary>
        /// Commits the changes made so far and begins a new transaction.
        /// </summary>
        public void Commit()
        {
            transaction.Commit();
            transaction.Dispose();
            transaction = connection.BeginTransaction();
        }

        /// <summary>
        /// Closes the file; changes not committed are dropped.
        /// </summary>
        public virtual void Dispose()
        {
            if (connection == null)
                return;
            transaction.Dispose();
            connection.Close();
            connection.Dispose();
            connection = null;
        }
    }
}
