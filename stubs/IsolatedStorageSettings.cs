// Replaces Silverlight's IsolatedStorageSettings: ApplicationSettings, Contains and the indexer.
// Values (strings, numbers, bools; enums are kept as their numbers) live in a file under the user's
// application-data folder, named after the program; it is read at the first use and written at every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace System.IO.IsolatedStorage
{
    public class IsolatedStorageSettings
    {
        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();

        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Assembly.GetEntryAssembly().GetName().Name, "settings");

        IsolatedStorageSettings()
        {
            if (!File.Exists(path))
                return;
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    string key = reader.ReadString();
                    TypeCode type = (TypeCode)reader.ReadInt32();
                    values[key] = Convert.ChangeType(reader.ReadString(), type, CultureInfo.InvariantCulture);
                }
            }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public object this[string key]
        {
            get { return values[key]; }
            set
            {
                values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
                {
                    foreach (KeyValuePair<string, object> pair in values)
                    {
                        TypeCode type = Convert.GetTypeCode(pair.Value);
                        writer.Write(pair.Key);
                        writer.Write((int)type);
                        writer.Write(Convert.ToString(Convert.ChangeType(pair.Value, type), CultureInfo.InvariantCulture));
                    }
                }
            }
        }
    }
}
