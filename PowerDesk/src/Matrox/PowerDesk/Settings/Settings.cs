using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;

namespace Matrox.PowerDesk.Settings
{
    public interface ISettingsReader
    {
        /// <summary>
        /// The value saved under the key, or null when there is none.
        /// </summary>
        object GetSetting(string key);

        /// <summary>
        /// The value saved under the key, or defaultValue when there is none.
        /// </summary>
        object GetSetting(string key, object defaultValue);
    }

    public interface ISettingsEditor : ISettingsReader
    {
        void SetSetting(string key, object value);
        void DeleteSetting(string key);

        /// <summary>
        /// Deletes every setting whose key starts with the prefix.
        /// </summary>
        void DeleteSettings(string prefix);
    }

    /// <summary>
    /// Reads the settings saved in one file; a missing file holds no setting. Values are strings,
    /// ints, bools, byte arrays and nested Hashtables, kept in the framework's text (SOAP) format.
    /// </summary>
    public class FileSettingsReader : ISettingsReader
    {
        protected string mPath;
        protected Hashtable mSettings;

        public FileSettingsReader(string path)
        {
            mPath = path;
            mSettings = new Hashtable();
            if (File.Exists(path))
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (stream.Length > 0)
                        mSettings = (Hashtable)new SoapFormatter().Deserialize(stream);
                }
            }
        }

        public object GetSetting(string key)
        {
            lock (mSettings)
            {
                return mSettings[key];
            }
        }

        public object GetSetting(string key, object defaultValue)
        {
            object value = GetSetting(key);
            return (value == null) ? defaultValue : value;
        }
    }

    /// <summary>
    /// Edits the settings of one file, writing the file on every change.
    /// </summary>
    public class FileSettingsEditor : FileSettingsReader, ISettingsEditor
    {
        public FileSettingsEditor(string path) : base(path)
        {
        }

        public void SetSetting(string key, object value)
        {
            lock (mSettings)
            {
                mSettings[key] = value;
                Save();
            }
        }

        public void DeleteSetting(string key)
        {
            lock (mSettings)
            {
                mSettings.Remove(key);
                Save();
            }
        }

        public void DeleteSettings(string prefix)
        {
            lock (mSettings)
            {
                foreach (string key in new ArrayList(mSettings.Keys))
                {
                    if (key.StartsWith(prefix))
                        mSettings.Remove(key);
                }
                Save();
            }
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(mPath)));
            using (FileStream stream = new FileStream(mPath, FileMode.Create, FileAccess.Write))
            {
                new SoapFormatter().Serialize(stream, mSettings);
            }
        }
    }

    /// <summary>
    /// The current user's settings.
    /// </summary>
    public class SettingsCollectionInfo : FileSettingsEditor
    {
        public SettingsCollectionInfo(string path) : base(path)
        {
        }
    }

    public class UserSettings
    {
        private static SettingsCollectionInfo mEditor = null;

        /// <summary>
        /// The editor of the current user's one settings file, shared by the whole program.
        /// </summary>
        public static SettingsCollectionInfo GetSettingsEditor()
        {
            lock (typeof(UserSettings))
            {
                if (mEditor == null)
                {
                    string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine("Matrox", "PowerDesk"));
                    mEditor = new SettingsCollectionInfo(Path.Combine(folder, "UserSettings.dat"));
                }
                return mEditor;
            }
        }
    }
}
