using System.IO;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// Text files kept under Application.persistentDataPath.
    /// </summary>
    public class FileUtils
    {
        private static FileUtils instance;
        public static FileUtils getInstance()
        {
            if (instance == null)
            {
                instance = new FileUtils();
            }
            return instance;
        }
        /// <summary>
        /// The text saved under name, or null when nothing is saved.
        /// </summary>
        public string ReadFile(string name)
        {
            string path = Path.Combine(Application.persistentDataPath, name);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }
        public void WriteFile(string name, string text)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, name), text);
        }
    }
}
