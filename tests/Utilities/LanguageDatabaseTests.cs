/*
 * Checks that language text files in a temporary folder become a language database whose strings
 * come back by key and culture. The constructor writes an English and a German file, the test
 * builds language.db from them and reads it back, and Dispose deletes the folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Talrenix.Utilities;
using Xunit;

namespace CQSView.Tests.Utilities
{
    public class LanguageDatabaseTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public LanguageDatabaseTests()
        {
            Directory.CreateDirectory(_dir + "Languages");
            // msg_Two's value holds a backslash followed by n, which the test later expects back
            // as a real line break.
            File.WriteAllText(_dir + "Languages/en.txt", "# comment\nCQS_Open=Open\nmsg_Two=One\\nTwo\n");
            File.WriteAllText(_dir + "Languages/de.txt", "CQS_Open=Öffnen\n");
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void GeneratedDatabaseIsReadBackByKeyAndCulture()
        {
            // The second source folder does not exist, so generation must get past it without
            // failing.
            DbResourceManager.GenerateLanguageDatabase(_dir, "language", "1.0", 0, new[] { _dir + "Languages", _dir + "Missing" });
            var rm = new DbResourceManager(_dir + "language.db");
            var german = CultureInfo.GetCultureInfo("de-DE");

            Assert.Equal("Öffnen", rm.GetString("CQS_Open", german));
            // German has no msg_Two, so without RedirectEmpty the key itself comes back.
            Assert.Equal("msg_Two", rm.GetString("msg_Two", german));
            rm.RedirectEmpty = true;
            // With RedirectEmpty set, the missing German entry yields the English text instead.
            Assert.Equal("One\nTwo", rm.GetString("msg_Two", german));
            Assert.Equal("msg_Unknown", rm.GetString("msg_Unknown", german));
            Assert.Equal(new[] { "de", "en" }, ResourceManager.GetCultures(rm).Select(c => c.Name).OrderBy(n => n));
        }
    }
}
