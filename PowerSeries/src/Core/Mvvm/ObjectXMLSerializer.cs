using System.IO;
using System.Xml.Serialization;

namespace PowerSeries.Core.Mvvm
{
    /// <summary>
    /// Saves an object of type <typeparamref name="T"/> to an XML file and loads it back; the settings files (steady
    /// state, firmware tests, harmonics) are kept this way. Public read/write properties are what is stored.
    /// </summary>
    public static class ObjectXMLSerializer<T> where T : class
    {
        /// <summary>
        /// Writes <paramref name="serializableObject"/> to <paramref name="path"/> as an XML document, replacing the file.
        /// </summary>
        public static void Save(T serializableObject, string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StreamWriter writer = new StreamWriter(path, false))
            {
                serializer.Serialize(writer, serializableObject);
            }
        }

        /// <summary>
        /// Reads the object that Save wrote to <paramref name="path"/>. A missing file or a document that does not hold
        /// a <typeparamref name="T"/> throws.
        /// </summary>
        public static T Load(string path, SerializedFormat serializedFormat)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StreamReader reader = new StreamReader(path))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
