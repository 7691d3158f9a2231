using System;
using System.Data.SQLite;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Talrenix.Cqs.Library
{
	/// <summary>
	/// SQL LIKE that matches a BLOB as its text, as SQLite does unless it is built with
	/// SQLITE_LIKE_DOESNT_MATCH_BLOBS (Debian's libsqlite3 is): the log queries match the
	/// channel settings, stored as bytes, with LIKE.
	/// </summary>
	[SQLiteFunction(Name = "like", Arguments = 2, FuncType = FunctionType.Scalar)]
	internal class CqsDbLike : SQLiteFunction
	{
		public override object Invoke(object[] args)
		{
			string pattern = AsText(args[0]), value = AsText(args[1]);
			if (pattern == null || value == null)
			{
				return null;
			}
			var rx = "^" + Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".") + "$";
			return Regex.IsMatch(value, rx, RegexOptions.IgnoreCase | RegexOptions.Singleline) ? 1 : 0;
		}

		private static string AsText(object o)
		{
			if (o is byte[] b)
			{
				return Encoding.UTF8.GetString(b);
			}
			return o == null || o is DBNull ? null : Convert.ToString(o, CultureInfo.InvariantCulture);
		}
	}
}
