/*
 * Uses xUnit to check how Globals reads and writes settings.ini under Globals.dataDir. Before each
 * test, the constructor resets Globals from a snapshot of its default output and removes the file.
 * The three tests cover a read with no file, a read of a hand-edited file, and a write followed by
 * a read.
 */
using System;
using System.IO;
using Xunit;

namespace dummyReader.Tests
{
    public class GlobalsTests
    {
        static readonly string ini = Path.Combine(Globals.dataDir, "settings.ini");
        static string defaults;

        // Puts the values of Globals.cs back before each test and leaves no settings.ini.
        public GlobalsTests()
        {
            File.Delete(ini);
            // The snapshot is taken once, on the first construction, while Globals still holds its
            // initial values; taking it later would keep whatever an earlier test left.
            if (defaults == null)
            {
                Globals.WritePreferences();
                defaults = File.ReadAllText(ini);
            }
            File.WriteAllText(ini, defaults);
            Globals.ReadPreferences();
            File.Delete(ini);
        }

        [Fact]
        public void FirstReadWritesTheDefaults()
        {
            Globals.ReadPreferences();

            string[] lines = File.ReadAllLines(ini);
            foreach (string line in new[] { "[MySQL]", "Server=localhost", "Port=3306", "Database=superticker", "[Flow]", "URL=localhost/chameleon", "[Datafeed]", "Read Interval=5", "Enabled=True" })
            {
                Assert.Contains(line, lines);
            }
        }

        [Fact]
        public void ReadTakesAnEditedFileAndKeepsWhatIsMissingOrBad()
        {
            // The [Other] Server line must be ignored. [mysql] and the padded key must match
            // regardless of case and spaces. Params keeps everything after its first '='. The bad
            // Read Interval must leave the default 5.
            string[] lines = { "[Other]", "Server=elsewhere", "[mysql]", " server = db.local ", "Port=3307", "Params=SslMode=None", "[ Datafeed ]", "Read Interval=abc", "Enabled=false" };
            File.WriteAllLines(ini, lines);

            Globals.ReadPreferences();

            Assert.Equal("db.local", Globals.MySQLServer);
            Assert.Equal(3307, Globals.MySQLPort);
            Assert.Equal("SslMode=None", Globals.MySQLParams);
            Assert.Equal(5, Globals.clockInterval);
            Assert.False(Globals.enabled);
            Assert.Equal("Updater", Globals.MySQLUserid);
            Assert.Equal("localhost/chameleon", Globals.flowURL);
            // Reading an existing file is expected not to write anything back, even though keys
            // are missing.
            Assert.Equal(lines, File.ReadAllLines(ini));
        }

        [Fact]
        public void WriteGivesEveryValueBackToALaterRead()
        {
            File.WriteAllLines(ini, new[] { "; kept", "[MySQL]", "server=old", "[Other]", "Userid=other" });
            Globals.MySQLServer = "db.local";
            Globals.MySQLUserid = "reader";
            Globals.MySQLParams = "SslMode=None";
            Globals.clockInterval = 30;
            Globals.enabled = false;
            Globals.contentGroup = "Lobby";
            Globals.WritePreferences();
            // With every value blanked after the write, the assertions below can pass only if the
            // read took the values from the file.
            Globals.MySQLServer = Globals.MySQLUserid = Globals.MySQLParams = Globals.contentGroup = "";
            Globals.clockInterval = 0;
            Globals.enabled = true;

            Globals.ReadPreferences();

            Assert.Equal("db.local", Globals.MySQLServer);
            Assert.Equal("reader", Globals.MySQLUserid);
            Assert.Equal("SslMode=None", Globals.MySQLParams);
            Assert.Equal(30, Globals.clockInterval);
            Assert.False(Globals.enabled);
            Assert.Equal("Lobby", Globals.contentGroup);
            string[] lines = File.ReadAllLines(ini);
            // The old lower-case server line must be replaced, not joined by a second one.
            Assert.Single(lines, l => l.StartsWith("server", StringComparison.OrdinalIgnoreCase));
            Assert.Contains("; kept", lines);
            Assert.Contains("Userid=other", lines);
        }
    }
}
