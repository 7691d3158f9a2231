/*
 * A ResourceManager backed by a SQLite file. The constructor reads every row of Strings into a
 * culture-to-key-to-text map and closes the connection, so Find and CultureNames answer from that
 * map alone. GenerateLanguageDatabase deletes and rebuilds such a file from Key=Text files, one
 * per culture, inside a single transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text;

namespace Talrenix.Utilities
{
    /// <summary>
    /// Texts from a SQLite language database, all read into memory when it is opened.
    /// Tables: Strings(Key, Culture, Text) and Info(Name, Value) with the Name and Version it was made for.
    /// </summary>
    public class DbResourceManager : ResourceManager
    {
        /// <summary>
        /// Culture names match without regard to case. Each culture's inner dictionary uses the
        /// default comparer, so keys are case-sensitive.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> _texts =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public DbResourceManager(string path)
        {
            // A missing file is reported as FileNotFoundException with the path, before any
            // connection is opened.
            if (!File.Exists(path)) throw new FileNotFoundException("Language database not found", path);

            using (var con = new SQLiteConnection("Data Source=" + path + ";Read Only=True"))
            {
                con.Open();
                using (var cmd = new SQLiteCommand("SELECT Key, Culture, Text FROM Strings", con))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string culture = reader.GetString(1);
                        Dictionary<string, string> texts;
                        // The first row of a culture creates that culture's map.
                        if (!_texts.TryGetValue(culture, out texts))
                            _texts.Add(culture, texts = new Dictionary<string, string>());
                        // A NULL Text is stored as null, so Find returns null both for it and for
                        // an unknown key. If keys repeat, the last row read wins.
                        texts[reader.GetString(0)] = reader.IsDBNull(2) ? null : reader.GetString(2);
                    }
                }
            }
        }

        protected override string Find(string key, string cultureName)
        {
            Dictionary<string, string> texts;
            string text;
            return _texts.TryGetValue(cultureName, out texts) && texts.TryGetValue(key, out text) ? text : null;
        }

        /// <summary>
        /// Lists every culture with at least one row in Strings.
        /// </summary>
        protected override IEnumerable<string> CultureNames { get { return _texts.Keys; } }

        /// <summary>
        /// Writes the language database baseDir + name + ".db" from every *.txt file of the source folders (missing
        /// folders are skipped). Each file holds one culture, named by the file ("en.txt"): UTF-8, "Key=Text" lines,
        /// "#" comment and blank lines ignored, "\n" in a text is a new line. A later file's text replaces an earlier one.
        /// debugLevel above 0 writes what was read to the console.
        /// </summary>
        public static void GenerateLanguageDatabase(string baseDir, string name, string version, int debugLevel, string[] sourceDirs)
        {
            // The path is joined by plain concatenation, so baseDir needs its trailing separator.
            // "lang/" and "app" give "lang/app.db".
            string path = baseDir + name + ".db";
            // Deleting first lets CREATE TABLE start on an empty file.
            if (File.Exists(path)) File.Delete(path);

            using (var con = new SQLiteConnection("Data Source=" + path))
            {
                con.Open();
                // All inserts are committed together by the final Commit.
                using (var tx = con.BeginTransaction())
                {
                    using (var cmd = new SQLiteCommand(
                        "CREATE TABLE Strings (Key TEXT NOT NULL, Culture TEXT NOT NULL, Text TEXT, PRIMARY KEY (Key, Culture));" +
                        "CREATE TABLE Info (Name TEXT PRIMARY KEY, Value TEXT);", con, tx))
                        cmd.ExecuteNonQuery();

                    using (var cmd = new SQLiteCommand("INSERT INTO Info (Name, Value) VALUES (@name, @value)", con, tx))
                    {
                        var pName = cmd.Parameters.Add("@name", System.Data.DbType.String);
                        var pValue = cmd.Parameters.Add("@value", System.Data.DbType.String);
                        pName.Value = "Name"; pValue.Value = name; cmd.ExecuteNonQuery();
                        pName.Value = "Version"; pValue.Value = version; cmd.ExecuteNonQuery();
                    }

                    // The primary key (Key, Culture) makes a later line replace an earlier one for
                    // the same key and culture, whether it comes from another file or the same
                    // one.
                    using (var cmd = new SQLiteCommand("INSERT OR REPLACE INTO Strings (Key, Culture, Text) VALUES (@key, @culture, @text)", con, tx))
                    {
                        var pKey = cmd.Parameters.Add("@key", System.Data.DbType.String);
                        var pCulture = cmd.Parameters.Add("@culture", System.Data.DbType.String);
                        var pText = cmd.Parameters.Add("@text", System.Data.DbType.String);

                        foreach (string dir in sourceDirs)
                        {
                            if (!Directory.Exists(dir)) continue;
                            string[] files = Directory.GetFiles(dir, "*.txt");
                            // Ordinal sorting fixes the file order within a folder; folders are
                            // read in the order given.
                            Array.Sort(files, StringComparer.Ordinal);
                            foreach (string file in files)
                            {
                                int count = 0;
                                // The culture is the file name without its extension, so "en.txt"
                                // gives "en".
                                pCulture.Value = Path.GetFileNameWithoutExtension(file);
                                foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                                {
                                    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                                    int eq = line.IndexOf('=');
                                    // A line is skipped when it has no '=' or starts with one.
                                    if (eq <= 0) continue;
                                    pKey.Value = line.Substring(0, eq).Trim();
                                    // The text is not trimmed and keeps any further '=': "A=b=c"
                                    // stores "b=c". A literal backslash-n becomes a line break.
                                    pText.Value = line.Substring(eq + 1).Replace("\\n", "\n");
                                    cmd.ExecuteNonQuery();
                                    count++;
                                }
                                // count is the number of lines inserted from this file.
                                if (debugLevel > 0) Console.WriteLine("{0}: {1} texts from {2}", path, count, file);
                            }
                        }
                    }
                    tx.Commit();
                }
            }
        }
    }
}
