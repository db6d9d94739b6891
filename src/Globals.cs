/*
 * Holds the program's settings as static members: database connection details, the Flow address
 * and content group, and datafeed options such as the key, filters, read interval and enabled
 * flag. ReadPreferences loads them from settings.ini in the application-data folder, and
 * WritePreferences saves them there under the same section and key names. If the file is missing,
 * reading creates it from the current values instead. The database and datafeed values are reached
 * through properties that share one lock, while the other settings are plain public fields.
 */
using System;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using System.IO;
using BLSoft;

namespace dummyReader
{
    public class Globals
    {
        /// <summary>
        /// These backing fields are read and written only through the locked properties below.
        /// Their initial values become the file's contents on a first run.
        /// </summary>
        private static string _MySQLServer = "localhost";
        private static string _MySQLUserid = "Updater";
        private static string _MySQLPassword = "<password>";
        private static string _DatabaseName = "superticker";
        private static int _MySQLPort = 3306;
        private static string _MySQLParams = String.Empty;

        private static string _apikey = string.Empty;
        private static string _baseURL = "http://api.opencyvivo.com";

        /// <summary>
        /// Each accessor holds the lock for a single get or set only. A series of assignments is
        /// therefore not atomic as a group.
        /// </summary>
        public static string MySQLServer
        {
            get { lock (locker) { return _MySQLServer; } }
            set { lock (locker) { _MySQLServer = value; } }
        }
        public static string MySQLUserid
        {
            get { lock (locker) { return _MySQLUserid; } }
            set { lock (locker) { _MySQLUserid = value; } }
        }
        public static string MySQLPassword
        {
            get { lock (locker) { return _MySQLPassword; } }
            set { lock (locker) { _MySQLPassword = value; } }
        }
        public static string DatabaseName
        {
            get { lock (locker) { return _DatabaseName; } }
            set { lock (locker) { _DatabaseName = value; } }
        }
        public static int MySQLPort
        {
            get { lock (locker) { return _MySQLPort; } }
            set { lock (locker) { _MySQLPort = value; } }
        }
        public static string MySQLParams
        {
            get { lock (locker) { return _MySQLParams; } }
            set { lock (locker) { _MySQLParams = value; } }
        }
        public static string apikey
        {
            get { lock (locker) { return _apikey; } }
            set { lock (locker) { _apikey = value; } }
        }
        public static string baseURL
        {
            get { lock (locker) { return _baseURL; } }
            set { lock (locker) { _baseURL = value; } }
        }

        /// <summary>
        /// Unlike the properties above, these public fields are not guarded by the lock.
        /// </summary>
        public static string flowURL = "localhost/chameleon";
        public static string contentGroup = "Global";
        public static bool enabled = true;
        public static int clockInterval = 5;
        public static string categoryFilters = "Amenity";
        public static string subcategoryFilters = "Bus Delay|Go Bus General Service Alert";
        /// <summary>
        /// Creating the CommonAppDataPath directory makes sure it exists. Parent then moves up one
        /// level, so settings.ini sits beside that folder rather than inside it.
        /// </summary>
        public static string dataDir = Directory.CreateDirectory(System.Windows.Forms.Application.CommonAppDataPath).Parent.FullName;
        /// <summary>
        /// Static initializers run in textual order, so this line must stay after dataDir or
        /// Path.Combine would receive null.
        /// </summary>
        static string settingsINI = Path.Combine(dataDir, "settings.ini");
        /// <summary>
        /// The lock object is assigned after the initializers above. None of them use the
        /// properties, so the lock exists before any accessor runs.
        /// </summary>
        private static readonly object locker = new object();

        public static void ReadPreferences()
        {
            // With no settings.ini, the current values are written out to create the file and
            // nothing is read back.
            if (!File.Exists(settingsINI)) { WritePreferences(); return; }


            // Each key is read with the setting's current value passed as the third argument.
            // Values are assigned one at a time, so another thread can see a mix of old and new
            // settings while this runs.
            IniFile ini = new IniFile(settingsINI);
            MySQLServer = ini.ReadValue("MySQL", "Server", Globals.MySQLServer);
            MySQLUserid = ini.ReadValue("MySQL", "Userid", Globals.MySQLUserid);
            MySQLPassword = ini.ReadValue("MySQL", "Password", Globals.MySQLPassword);
            // Port, Read Interval and Enabled are passed as int and bool, so ReadValue is called
            // with a typed value rather than a string.
            MySQLPort = ini.ReadValue("MySQL", "Port", Globals.MySQLPort);
            DatabaseName = ini.ReadValue("MySQL", "Database", Globals.DatabaseName);
            MySQLParams = ini.ReadValue("MySQL", "Params", Globals.MySQLParams);

            flowURL = ini.ReadValue("Flow", "URL", Globals.flowURL);
            contentGroup = ini.ReadValue("Flow", "Content Group", Globals.contentGroup);

            clockInterval = ini.ReadValue("Datafeed", "Read Interval", Globals.clockInterval);
            enabled = ini.ReadValue("Datafeed", "Enabled", Globals.enabled);
            apikey = ini.ReadValue("Datafeed", "apikey", Globals.apikey);
            categoryFilters = ini.ReadValue("Datafeed", "Category Filters", Globals.categoryFilters);
            subcategoryFilters = ini.ReadValue("Datafeed", "Subcategory Filters", Globals.subcategoryFilters);
            baseURL = ini.ReadValue("Datafeed", "Base URL", Globals.baseURL);
        }

        /// <summary>
        /// This writes every key that ReadPreferences reads, under matching section and key names.
        /// A new setting needs a line in both methods to survive a restart.
        /// </summary>
        public static void WritePreferences()
        {
            IniFile ini = new IniFile(settingsINI);
            ini.WriteValue("MySQL", "Server", MySQLServer);
            ini.WriteValue("MySQL", "Userid", MySQLUserid);
            ini.WriteValue("MySQL", "Password", MySQLPassword);
            ini.WriteValue("MySQL", "Port", MySQLPort);
            ini.WriteValue("MySQL", "Database", DatabaseName);
            ini.WriteValue("MySQL", "Params", MySQLParams);

            ini.WriteValue("Flow", "URL", flowURL);
            ini.WriteValue("Flow", "Content Group", contentGroup);

            ini.WriteValue("Datafeed", "Read Interval", clockInterval);
            ini.WriteValue("Datafeed", "Enabled", enabled);
            ini.WriteValue("Datafeed", "apikey", apikey);
            ini.WriteValue("Datafeed", "Category Filters", categoryFilters);
            ini.WriteValue("Datafeed", "Subcategory Filters", subcategoryFilters);
            ini.WriteValue("Datafeed", "Base URL", baseURL);
        }
    }
}
