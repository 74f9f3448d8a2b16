// Stand-in for the phone's storage: each store (the app's preferences, Android's shared preferences,
// its secure settings and permissions) is an XML file in the folder that BTREADER_PHONE_DIR names
// (else the user's local application data), so what the app keeps survives a restart.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Headless
{
    static class PhoneStorage
    {
        static readonly object gate = new object();

        static string FilePath(string store) => Path.Combine(
            Environment.GetEnvironmentVariable("BTREADER_PHONE_DIR")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "btreader-phone"),
            store + ".xml");

        static XElement Load(string store) =>
            File.Exists(FilePath(store)) ? XElement.Load(FilePath(store)) : new XElement("store");

        public static string Get(string store, string key)
        {
            lock (gate)
                return Load(store).Elements("item").FirstOrDefault(e => (string)e.Attribute("key") == key)?.Value;
        }

        public static void Set(string store, string key, string value)
        {
            lock (gate)
            {
                var root = Load(store);
                root.Elements("item").Where(e => (string)e.Attribute("key") == key).Remove();
                if (value != null)
                    root.Add(new XElement("item", new XAttribute("key", key), value));
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath(store)));
                root.Save(FilePath(store));
            }
        }
    }
}
