/*
 * Keeps settings as strings in a dictionary and saves them to solsaNex\Settings\settings.dat under
 * the user's application data folder, one key#value pair per line. Set turns values into
 * invariant-culture strings, and the Get overloads convert them back through Parse. Stored values
 * are visible only after Load runs, and Save writes the whole dictionary back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;

namespace SolsaNex.Core.Services.Settings {
    class SettingsService : ISettingsService {
        private string Path { get; set; }
        private Dictionary<string, string> Settings;

        public SettingsService() {
            string profileDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string companyDir = System.IO.Path.Combine(profileDir, "solsaNex");
            string appDir = System.IO.Path.Combine(companyDir, "Settings");
            string file = System.IO.Path.Combine(appDir, "settings.dat");
            this.Path = file;
            this.Settings = new Dictionary<string, string>();
        }

        public T Get<T>(string name) {
            if (this.Settings.ContainsKey(name))
                return this.Parse<T>(this.Settings[name]);
            throw new CoreException("Can't find settings '" + name + "'");
        }

        /// <summary>
        /// The default is used only when the key is absent. A key that is present but holds an
        /// unparsable number returns zero, not defValue.
        /// </summary>
        public T Get<T>(string name, T defValue) {
            if (this.Settings.ContainsKey(name))
                return this.Parse<T>(this.Settings[name]);
            return defValue;
        }

        public bool Has(string name) {
            return this.Settings.ContainsKey(name);
        }

        public void Set<T>(string name, T value) {
            this.Settings[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns false when the file does not exist. Entries are merged into the current
        /// dictionary rather than replacing it. Blank lines and lines without '#' are skipped, and
        /// a later duplicate key wins.
        /// </summary>
        public bool Load() {
            if(!File.Exists(this.Path)) return false;
            var lines = File.ReadAllLines(this.Path);
            foreach(var line in lines) {
                if(line.Trim().Length > 0) {
                    // Splitting at the first '#' only lets values contain '#'. Both sides are
                    // trimmed, so "  Port # 8080 " gives key Port and value 8080.
                    var parts = line.Split(new char[] { '#' }, 2, StringSplitOptions.None);
                    if (parts.Length == 2)
                        this.Settings[parts.First().Trim()] = parts.Last().Trim();
                }
            }
            return true;
        }

        public void Save() {
            string dir = System.IO.Path.GetDirectoryName(this.Path);
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            if(!File.Exists(this.Path)) File.Create(this.Path).Close();
            // Keys must not contain '#', and neither keys nor values may contain line breaks or
            // leading or trailing whitespace; otherwise Load reads them back differently.
            string value = String.Join("\r\n", this.Settings.Select(s => s.Key + "#" + s.Value).ToList());
            File.WriteAllText(this.Path, value);
        }

        public string Name {
            get { return "SettingsService"; }
        }

        private T Parse<T>(string value) {
            // Numbers accept any NumberStyles form in the invariant culture, and a failed parse
            // returns zero of the requested type. For example, Set("Scale", 1.5f) stores 1.5, and
            // Get<float>("Scale") reads back 1.5.
            if (typeof(T) == typeof(int)) {
                int result = 0;
                if (!int.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                    return (T)(object)0;
                return (T)(object)result;
            }
            if (typeof(T) == typeof(decimal)) {
                decimal result = 0;
                if (!decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                    return (T)(object)0m;
                return (T)(object)result;
            }
            if (typeof(T) == typeof(float)) {
                float result = 0;
                if (!float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                    return (T)(object)0f;
                return (T)(object)result;
            }
            if (typeof(T) == typeof(string)) {
                return (T)(object)(value ?? "");
            }
            // Only the exact string True, which Convert.ToString(true) produces, reads as true;
            // "true" or "1" read as false.
            if (typeof(T) == typeof(Boolean)) {
                return (T)(object)(Boolean.TrueString == value);
            }
            throw new CoreException("Unsupported settings type");
        }
    }
}
