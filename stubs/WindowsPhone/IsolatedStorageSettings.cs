// Stand-in for the phone: the app's settings, kept in a file under the folder that PHONE_STORAGE names.
using System.Collections.Generic;
using System.Linq;

namespace System.IO.IsolatedStorage
{
    public class IsolatedStorageSettings
    {
        static IsolatedStorageSettings current;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly string file = Path.Combine(Environment.GetEnvironmentVariable("PHONE_STORAGE") ?? Path.Combine(AppContext.BaseDirectory, "IsolatedStore"), "ApplicationSettings.tsv");

        IsolatedStorageSettings()
        {
            // Each value reads back as a string, whatever type it was stored with, and the file is
            // rewritten on every change instead of on Save.
            if (File.Exists(file))
                foreach (string[] f in File.ReadAllLines(file).Select(line => line.Split('\t')))
                    values[f[0]] = f[1];
        }

        public static IsolatedStorageSettings ApplicationSettings => current ??= new IsolatedStorageSettings();

        public object this[string key]
        {
            get { return values[key]; }
            set
            {
                values[key] = value;
                Save();
            }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            values.Add(key, value);
            Save();
        }

        void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, values.Select(v => v.Key + "\t" + v.Value));
        }

        internal static void Reset() => current = null;
    }
}
