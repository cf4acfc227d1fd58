/*
 * Converts objects to and from XML with XmlSerializer, through files or strings. Writing uses the
 * object's runtime type and goes through a MemoryStream. Reading uses typeof(T), with external
 * resolution switched off on the readers. Every catch only rethrows, so each failure reaches the
 * caller unchanged.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;


namespace QPlusLib
{
    public class XMLSerializerControl
    {
        /// <summary>
        /// Writes the object's runtime type as XML to a file. A null object writes nothing; an
        /// error (a path that cannot be written, a type that cannot be serialized) reaches the
        /// caller.
        /// </summary>
        public void SerializeObject<T>(T serializableObject, string fileName)
        {
            if (serializableObject == null) { return; }

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                XmlSerializer serializer = new XmlSerializer(serializableObject.GetType());
                using (MemoryStream stream = new MemoryStream())
                {
                    serializer.Serialize(stream, serializableObject);
                    // Rewind after Serialize, or Load would start at the end of the stream and
                    // find no root element.
                    stream.Position = 0;
                    xmlDocument.Load(stream);
                    xmlDocument.Save(fileName);
                    stream.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Rewinds and reads the whole stream as UTF-8, so the stream must be seekable. Disposing
        /// the reader also closes the stream, so the caller cannot use it afterwards.
        /// </summary>
        public static string StreamToString(Stream stream)
        {
            stream.Position = 0;
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
        /// <summary>
        /// Returns the XML text, or an empty string for a null object; an error (a type that
        /// cannot be serialized) reaches the caller.
        /// </summary>
        public string SerializeObject<T>(T serializableObject)
        {
            if (serializableObject == null) { return string.Empty; }

            string xmlResult = string.Empty;
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                XmlSerializer serializer = new XmlSerializer(serializableObject.GetType());
                using (MemoryStream stream = new MemoryStream())
                {
                    serializer.Serialize(stream, serializableObject);
                    // XmlSerializer writes UTF-8 to a stream by default, which matches how
                    // StreamToString decodes it.
                    xmlResult = StreamToString(stream);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return xmlResult;
        }

        /// <summary>
        /// Returns default(T), null for reference types, when fileName is null or empty. Otherwise
        /// a missing file, malformed XML or a root element that doesn't match T throws. A round
        /// trip needs T to be the runtime type the object had when it was written, because the
        /// writers name the root after GetType().
        /// </summary>
        public T DeSerializeObject<T>(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) { return default(T); }

            T objectOut = default(T);

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // Set before Load so that the document does not fetch external DTDs or entities
                // the file points to.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(fileName);
                string xmlString = xmlDocument.OuterXml;

                using (StringReader read = new StringReader(xmlString))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    using (XmlReader reader = new XmlTextReader(read) { XmlResolver = null })
                    {
                        objectOut = (T)serializer.Deserialize(reader);
                        reader.Close();
                    }

                    read.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return objectOut;
        }
        /// <summary>
        /// Parses the text directly as T with resolving off. This overload has no empty check: a
        /// null str throws from the StringReader constructor, and empty text throws from
        /// Deserialize.
        /// </summary>
        public T DeSerializeObjectFromString<T>(string str)
        {

            T objectOut = default(T);

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                using (StringReader read = new StringReader(str))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    using (XmlReader reader = new XmlTextReader(read) { XmlResolver = null })
                    {
                        objectOut = (T)serializer.Deserialize(reader);
                        reader.Close();
                    }

                    read.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return objectOut;
        }


    }

}
