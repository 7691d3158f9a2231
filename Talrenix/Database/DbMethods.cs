using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace Talrenix.Database
{
    /// <summary>
    /// Builds the SQL commands of the databases. Parameter names carry '@'; the column is the name without it.
    /// Values always go into the command as parameters.
    /// </summary>
    public static class DbMethods
    {
        /// <summary>
        /// Gets a new, unopened connection to the database at path.
        /// </summary>
        public static DbConnection GetConnection(DatabaseType type, string path)
        {
            return new SQLiteConnection("Data Source=" + path);
        }

        /// <summary>
        /// Gets the statement that creates the table when it does not exist yet.
        /// </summary>
        public static string GetTableCreator(DatabaseType type, string table, string[] names, string[] types)
        {
            string[] columns = new string[names.Length];
            for (int i = 0; i < names.Length; i++)
                columns[i] = Column(names[i]) + " " + types[i];
            return string.Format("CREATE TABLE IF NOT EXISTS {0} ({1})", table, string.Join(", ", columns));
        }

        /// <summary>
        /// Makes c an INSERT of one row; values may be null, then every parameter starts as DBNull.
        /// </summary>
        public static void SetInsertInto(this IDbCommand c, string table, string[] names, object[] values)
        {
            string[] columns = new string[names.Length];
            c.Parameters.Clear();
            for (int i = 0; i < names.Length; i++)
            {
                columns[i] = Column(names[i]);
                AddParameter(c, names[i], values == null ? null : values[i]);
            }
            c.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table,
                string.Join(", ", columns), string.Join(", ", names));
        }

        /// <summary>
        /// Makes c set the column setCol to value in the rows where whereCol equals whereValue.
        /// </summary>
        public static void SetUpdate(this IDbCommand c, string table, string setCol, object value, string whereCol, object whereValue)
        {
            c.Parameters.Clear();
            AddParameter(c, "@value", value);
            AddParameter(c, "@key", whereValue);
            c.CommandText = string.Format("UPDATE {0} SET {1} = @value WHERE {2} = @key", table, setCol, whereCol);
        }

        /// <summary>
        /// Makes c delete the rows where whereCol equals value.
        /// </summary>
        public static void SetDelete(this IDbCommand c, string table, string whereCol, object value)
        {
            c.Parameters.Clear();
            AddParameter(c, "@key", value);
            c.CommandText = string.Format("DELETE FROM {0} WHERE {1} = @key", table, whereCol);
        }

        /// <summary>
        /// Makes c select every row of the table.
        /// </summary>
        public static void SetGet(this IDbCommand c, string table)
        {
            c.Parameters.Clear();
            c.CommandText = "SELECT * FROM " + table;
        }

        /// <summary>
        /// Makes c select the rows where whereCol equals value.
        /// </summary>
        public static void SetGet(this IDbCommand c, string table, string whereCol, object value)
        {
            c.Parameters.Clear();
            AddParameter(c, "@key", value);
            c.CommandText = string.Format("SELECT * FROM {0} WHERE {1} = @key", table, whereCol);
        }

        private static string Column(string name)
        {
            return name.TrimStart('@');
        }

        private static void AddParameter(IDbCommand c, string name, object value)
        {
            IDbDataParameter p = c.CreateParameter();
            p.ParameterName = name;
            p.Value = value ?? DBNull.Value;
            c.Parameters.Add(p);
        }
    }
}
