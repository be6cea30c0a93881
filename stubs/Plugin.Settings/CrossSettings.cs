// Stand-in for Xam.Plugins.Settings (not served here): the settings store that the app's
// Helpers.Settings reads and writes. Values are kept in a file under LocalApplicationData,
// as a phone keeps them in the app's own storage across starts.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    class FileSettings : ISettings
    {
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Plugin.Settings.xml");

        static XDocument Load() => File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("settings"));

        static XElement Find(XDocument doc, string key) => doc.Root.Elements("add").FirstOrDefault(e => (string)e.Attribute("key") == key);

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (this)
            {
                return (string)Find(Load(), key)?.Attribute("value") ?? defaultValue;
            }
        }

        public bool AddOrUpdateValue(string key, string value)
        {
            lock (this)
            {
                var doc = Load();
                var entry = Find(doc, key);
                if (entry == null)
                {
                    doc.Root.Add(entry = new XElement("add", new XAttribute("key", key)));
                }
                entry.SetAttributeValue("value", value);
                doc.Save(FilePath);
                return true;
            }
        }
    }
}
