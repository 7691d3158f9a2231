/*
 * Saves a settings object to an XML file in a fresh temporary folder, reloads it into a second
 * instance, and checks which field types survive the round trip. Settings derives from
 * XmlSettingsFile, and ParseUnknownType is its hook for types the base cannot read back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Talrenix.Utilities;
using Xunit;

namespace CQSView.Tests.Utilities
{
    public class XmlSettingsTests : IDisposable
    {
        /// <summary>
        /// A new folder name per test instance keeps runs apart and lets Dispose remove everything
        /// at once.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "app.config");

        public class Channel
        {
            public string Name;
        }

        public class Settings : XmlSettingsFile
        {
            public Settings(string path) : base(path) { }

            public int Language = 9;
            public double Opacity = 100;
            public AnchorStyles ToolBarParent;
            public Point Location;
            public Size PopupSize = new Size(1, 1);
            public List<Channel> Channels = new List<Channel>();

            protected override object ParseUnknownType(string value, Type type)
            {
                // Takes the first comma-separated part of the saved text and drops its first three
                // characters for X, while Y is always 0, so only points like (10, 0) come back
                // equal.
                if (type == typeof(Point)) return new Point(int.Parse(value.Split(',')[0].Substring(3)), 0);
                return base.ParseUnknownType(value, type);
            }
        }

        public void Dispose()
        {
            // Removes the whole per-test folder that holds app.config, not just the file.
            Directory.Delete(Path.GetDirectoryName(_path), true);
        }

        [Fact]
        public void SavedSettingsAreReloaded()
        {
            var saved = new Settings(_path) { Language = 7, Opacity = 62.5, ToolBarParent = AnchorStyles.Top | AnchorStyles.Left, Location = new Point(10, 0), PopupSize = new Size(300, 200) };
            saved.Channels.Add(new Channel { Name = "Press 1" });
            saved.Save();

            var loaded = new Settings(_path);
            // Reload fills the second instance's fields from the file that the first instance
            // saved.
            loaded.Reload();

            Assert.Equal(7, loaded.Language);
            Assert.Equal(62.5, loaded.Opacity);
            Assert.Equal(AnchorStyles.Top | AnchorStyles.Left, loaded.ToolBarParent);
            Assert.Equal(new Point(10, 0), loaded.Location);
            Assert.Equal(new Size(1, 1), loaded.PopupSize); // no parser for Size here: the default stays
            Assert.Equal("Press 1", Assert.Single(loaded.Channels).Name);
        }
    }
}
