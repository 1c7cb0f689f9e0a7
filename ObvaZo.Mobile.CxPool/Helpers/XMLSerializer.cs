/*
 * Converts objects to and from indented UTF-8 XML with XmlSerializer. The two public methods
 * mirror each other through the private UTF-8 helpers. Both swallow every exception and return an
 * empty string or default(T) instead.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ObvaZo.Mobile.CxPool.Helpers
{
    public class XMLSerializer
    {
        public static string SerializeToXML<T>(T obj)
        {
            string returnValue = string.Empty;

            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    using (XmlTextWriter textWriter = new XmlTextWriter(stream, Encoding.UTF8))
                    {
                        textWriter.Formatting = Formatting.Indented;
                        serializer.Serialize(textWriter, obj);
                        // The UTF-8 writer puts a byte order mark in the stream, and decoding
                        // keeps it as a leading U+FEFF character; DeserializeFromXML re-encodes it
                        // and StreamReader skips it.
                        returnValue = ByteArrayToStringUtf8(stream.ToArray());
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including a type XmlSerializer cannot handle, yields an empty
                // string rather than an exception.
                return "";
            }

            return returnValue;
        }

        public static T DeserializeFromXML<T>(string xml)
        {
            T returnValue = default(T);
            try
            {
                // Null or empty input skips parsing and returns default(T), such as null for
                // classes.
                if (!string.IsNullOrEmpty(xml))
                {
                    using (var stream = new MemoryStream(StringToByteArrayUtf8(xml)))
                    {
                        XmlSerializer ser = new XmlSerializer(typeof(T));
                        using (var textReader = new StreamReader(stream, Encoding.UTF8))
                        {
                            returnValue = (T)ser.Deserialize(textReader);
                        }
                    }
                }

            }
            catch (Exception)
            { }
            // Malformed XML also ends here with default(T), so callers cannot tell failure from
            // empty input.
            return returnValue;
        }

        private static string ByteArrayToStringUtf8(byte[] value)
        {
            UTF8Encoding enc = new UTF8Encoding();
            return enc.GetString(value);
        }

        private static byte[] StringToByteArrayUtf8(string value)
        {
            UTF8Encoding enc = new UTF8Encoding();
            return enc.GetBytes(value);
        }
    }
}
