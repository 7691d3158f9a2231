using System;
using System.Windows.Forms;
using Talrenix.Communications;

namespace CQSView
{
	/// <summary>
	/// Instances of this class are attached to menu items as Tag objects. This object holds the
	/// connect string and connection type used when the menu item is clicked.
	/// </summary>
	public class CommConnection
	{
		public EventHandler Click;

		public object Tag { get; set; }

		public ConnectionType ConnType { get; set; }

		public string ConnString { get; set; }

		public CommConnection(string connectionString, ConnectionType connectionType)
		{
			ConnType = connectionType;
			ConnString = connectionString;
		}
	}
}
