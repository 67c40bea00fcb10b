using System;
using System.IO;
using System.Xml.Serialization;

namespace Mod
{
    /// <summary>
    /// manages reading Launcher's configuration info from its xml save file
    /// </summary>
    class LauncherSaveManager : SingletonMonoBehaviour<LauncherSaveManager>
    {
        /// <summary>
        /// A relative path, so it is resolved against the process working directory.
        /// </summary>
        private const string SAVE_PATH = "RPMUpdater-save.xml";

        public SaveData saveData = null;

        /// <summary>
        /// ModConfigValues is registered as an extra type so the nested options struct can be read.
        /// </summary>
        readonly XmlSerializer xmlSerializer = new XmlSerializer(typeof(SaveData), new Type[] { typeof(ModConfigValues) });

        public LauncherSaveManager()
        {
            // The file is read once, on construction; later changes to it need another
            // ReadSaveFile call.
            ReadSaveFile();
        }

        /// <summary>
        /// reads the launcher's configuration (in an xml save file) into the saveData field.
        /// </summary>
        public void ReadSaveFile()
        {
            // After this method returns, saveData is never null, whatever the file state.
            if (!File.Exists(SAVE_PATH))
            {
                // create a Save filled with default values if there isn't a save file 
                saveData = new SaveData();
                return;
            }

            // Only deserialization errors fall back to defaults below; an exception while opening
            // the file is not caught here.
            using (StreamReader streamReader = new StreamReader(SAVE_PATH))
            {
                try
                {
                    saveData = (SaveData)xmlSerializer.Deserialize(streamReader);
                }
                catch (Exception)
                {
                    // if there's an error reading the file, create a Save filled with default values instead
                    saveData = new SaveData();
                }
            }
        }
    }
}
