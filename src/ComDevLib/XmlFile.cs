using System;
using System.IO;
using System.Xml.Serialization;

namespace ComDevLib
{
    // Reading and writing of the settings, schedule and alert files.
    static class XmlFile
    {
        public static T Load<T>(string file, T current)
        {
            try
            {
                using (var stream = File.OpenRead(file))
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
            catch (Exception e)
            {
                logs.addSting("Не удалось прочитать " + file + ": " + e.Message, 4);
                return current;
            }
        }

        // Written beside the file and moved over it, so that the file watcher never reads it half written.
        public static void Save<T>(string file, T value)
        {
            string written = file + ".new";
            using (var stream = File.Create(written))
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            File.Delete(file);
            File.Move(written, file);
        }
    }
}
