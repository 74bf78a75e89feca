// Stand-in for the Xml.Net package (not served here): object to XML text and back through
// System.Xml.Serialization.XmlSerializer.
using System.IO;
using System.Xml.Serialization;

namespace Xml.Net
{
    public static class XmlConvert
    {
        public static string SerializeObject(object value)
        {
            var writer = new StringWriter();
            new XmlSerializer(value.GetType()).Serialize(writer, value);
            return writer.ToString();
        }

        public static T DeserializeObject<T>(string xml) =>
            (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
    }
}
