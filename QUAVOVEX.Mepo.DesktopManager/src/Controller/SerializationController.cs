/*
 * Converts objects to and from XML with XmlSerializer, either through a file path or through an
 * in-memory string. Each public method builds its own serializer from the generic T, a Type
 * argument or the runtime type of the object, optionally with extra types and a default namespace.
 * The class has no fields, so calls share no state and can be made in any order. Writing to a file
 * replaces its contents, while reading needs the file to exist already. The string methods rely on
 * the two private UTF-8 helpers: serializing turns the written bytes into a string, and
 * deserializing turns the string back into bytes before parsing.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    /// <summary>
    /// XML helpers built on XmlSerializer, all using UTF-8. The file overloads return true or
    /// throw. The string overloads return null when an exception occurs.
    /// </summary>
    public class SerializationController
    {
        #region Constructor

        /// <summary>
        /// The constructor does nothing, so one instance can be reused for any number of calls.
        /// </summary>
        public SerializationController()
        {
        }

        #endregion

        #region Public Methods

        public bool SerializeToFile<T>(T obj, string fileName)
        {
            // FileMode.Create truncates an existing file. The writer is never disposed; the file is
            // closed on success and disposed when an exception leaves the method.
            using FileStream file = new FileStream(fileName, FileMode.Create);
            XmlTextWriter writer = new XmlTextWriter(file, Encoding.UTF8);
            // The serializer maps the public fields and properties of T. If obj is a subclass that
            // T does not declare, Serialize throws InvalidOperationException, which is the case
            // the extraTypes overloads cover.
            XmlSerializer mySerializer = new XmlSerializer(typeof(T));

            mySerializer.Serialize(writer, obj);
            // Closing here flushes whatever the FileStream still buffers. The dispose at the end
            // of the using block then has no further effect.
            file.Close();

            return true;
        }

        public bool SerializeToFile<T>(T obj, Type[] extraTypes, string fileName)
        {
            using FileStream file = new FileStream(fileName, FileMode.Create);
            XmlTextWriter writer = new XmlTextWriter(file, Encoding.UTF8);
            // Each entry in extraTypes lets the serializer write and later recognise that derived
            // type, so the same list must be passed when reading the file back.
            XmlSerializer mySerializer = new XmlSerializer(typeof(T), extraTypes);

            mySerializer.Serialize(writer, obj);
            file.Close();

            return true;
        }

        public bool SerializeToFile<T>(T obj, Type[] extraTypes, string fileName, string defaultNamespace)
        {
            using FileStream file = new FileStream(fileName, FileMode.Create);
            XmlTextWriter writer = new XmlTextWriter(file, Encoding.UTF8);
            // The two nulls skip attribute overrides and a root attribute. defaultNamespace
            // becomes the namespace of the root element, so reading the file with a different
            // namespace fails because the root no longer matches.
            XmlSerializer mySerializer = new XmlSerializer(typeof(T), null, extraTypes, null, defaultNamespace);

            mySerializer.Serialize(writer, obj);
            file.Close();

            return true;
        }

        public bool SerializeToFile(object obj, string fileName)
        {
            using FileStream file = new FileStream(fileName, FileMode.Create);
            XmlTextWriter writer = new XmlTextWriter(file, Encoding.UTF8);
            // The non-generic overloads use the runtime type of obj, so a null obj throws here.
            // The generic ones use the declared T.
            XmlSerializer mySerializer = new XmlSerializer(obj.GetType());

            mySerializer.Serialize(writer, obj);
            file.Close();

            return true;
        }

        public bool SerializeToFile(object obj, Type[] extraTypes, string fileName)
        {
            using FileStream file = new FileStream(fileName, FileMode.Create);
            XmlTextWriter writer = new XmlTextWriter(file, Encoding.UTF8);
            XmlSerializer mySerializer = new XmlSerializer(obj.GetType(), extraTypes);

            mySerializer.Serialize(writer, obj);
            file.Close();

            return true;
        }

        public bool SerializeToFile(object obj, Type[] extraTypes, string fileName, string defaultNamespace)
        {
            using FileStream file = new FileStream(fileName, FileMode.Create);
            XmlTextWriter writer = new XmlTextWriter(file, Encoding.UTF8);
            XmlSerializer mySerializer = new XmlSerializer(obj.GetType(), null, extraTypes, null, defaultNamespace);

            mySerializer.Serialize(writer, obj);
            file.Close();

            return true;
        }

        public T DeserializeFromFile<T>(string fileName)
        {
            // The XmlTextWriter created here is never written to. Deserialize reads straight from
            // the FileStream, and the file is opened with FileMode.Open, so it must already exist.
            XmlSerializer mySerializer = new XmlSerializer(typeof(T));
            using FileStream file = new FileStream(fileName, FileMode.Open);
            XmlTextWriter writer = new XmlTextWriter(file, Encoding.UTF8);
            // Deserialize starts at the beginning of the freshly opened file. A root element whose
            // name or namespace does not match T raises InvalidOperationException rather than
            // returning null.
            T obj = (T)mySerializer.Deserialize(file);
            file.Close();

            return obj;
        }

        public T DeserializeFromFile<T>(string fileName, Type[] extraTypes, string defaultNamespace)
        {
            XmlSerializer mySerializer = new XmlSerializer(typeof(T), null, extraTypes, null, defaultNamespace);
            using FileStream file = new FileStream(fileName, FileMode.Open);
            XmlTextWriter writer = new XmlTextWriter(file, Encoding.UTF8);
            T obj = (T)mySerializer.Deserialize(file);
            file.Close();

            return obj;
        }

        /// <summary>
        /// The Type passed in decides the expected root element, and the caller must cast the
        /// returned object.
        /// </summary>
        public object DeserializeFromFile(string fileName, Type type)
        {
            XmlSerializer mySerializer = new XmlSerializer(type);
            using FileStream file = new FileStream(fileName, FileMode.Open);
            XmlTextWriter writer = new XmlTextWriter(file, Encoding.UTF8);
            object obj = mySerializer.Deserialize(file);
            file.Close();

            return obj;
        }

        public object DeserializeFromFile(string fileName, Type type, Type[] extraTypes, string defaultNamespace)
        {
            XmlSerializer mySerializer = new XmlSerializer(type, null, extraTypes, null, defaultNamespace);
            using FileStream file = new FileStream(fileName, FileMode.Open);
            XmlTextWriter writer = new XmlTextWriter(file, Encoding.UTF8);
            object obj = mySerializer.Deserialize(file);
            file.Close();

            return obj;
        }

        /// <summary>
        /// The output starts with the UTF-8 byte order mark, because Encoding.UTF8 emits one, so
        /// the decoded string begins with U+FEFF before the XML declaration.
        /// </summary>
        public string SerializeToXml<T>(T obj)
        {
            try
            {
                // ToArray copies only the bytes that were written, not the stream's spare
                // capacity. For example, 180 bytes written into a 256-byte buffer give a 180-byte
                // array.
                MemoryStream memStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(typeof(T));
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memStream, Encoding.UTF8);
                xs.Serialize(xmlTextWriter, obj);
                // BaseStream is the same MemoryStream passed in. ToArray works without a flush
                // here only if the serializer has already flushed the writer.
                memStream = (MemoryStream)xmlTextWriter.BaseStream;
                return UTF8ByteArrayToString(memStream.ToArray());
            }
            catch (Exception ex)
            {
                // Failures are written only to the console. Callers must check for null instead of
                // catching.
                Console.WriteLine(ex);
                // Returning null also covers a type that XmlSerializer cannot handle, because the
                // constructor's exception is caught here too.
                return null;
            }
        }

        public string SerializeToXml<T>(T obj, Type[] extraTypes, string defaultNamespace)
        {
            try
            {
                MemoryStream memStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(typeof(T), null, extraTypes, null, defaultNamespace);
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memStream, Encoding.UTF8);
                xs.Serialize(xmlTextWriter, obj);
                memStream = (MemoryStream)xmlTextWriter.BaseStream;
                return UTF8ByteArrayToString(memStream.ToArray());
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        public string SerializeToXml(object obj)
        {
            try
            {
                MemoryStream memStream = new MemoryStream();
                // When obj is null, GetType throws NullReferenceException. Here it is caught and
                // turned into a null return, whereas the file overloads let the same exception
                // propagate.
                XmlSerializer xs = new XmlSerializer(obj.GetType());
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memStream, Encoding.UTF8);
                xs.Serialize(xmlTextWriter, obj);
                memStream = (MemoryStream)xmlTextWriter.BaseStream;
                return UTF8ByteArrayToString(memStream.ToArray());
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        public string SerializeToXml(object obj, Type[] extraTypes, string defaultNamespace)
        {
            try
            {
                MemoryStream memStream = new MemoryStream();
                // The extraTypes and namespace act as in the file overloads, and a string written
                // this way must be read with a serializer built from the same values.
                XmlSerializer xs = new XmlSerializer(obj.GetType(), null, extraTypes, null, defaultNamespace);
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memStream, Encoding.UTF8);
                xs.Serialize(xmlTextWriter, obj);
                memStream = (MemoryStream)xmlTextWriter.BaseStream;
                return UTF8ByteArrayToString(memStream.ToArray());
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// The string is converted to UTF-8 bytes without a byte order mark. The unused writer is
        /// never written to before parsing.
        /// </summary>
        public T DeserializeFromXml<T>(string xmlString)
        {
            XmlSerializer mySerializer = new XmlSerializer(typeof(T));
            MemoryStream memStream = new MemoryStream(StringToUTF8ByteArray(xmlString));
            XmlTextWriter writer = new XmlTextWriter(memStream, Encoding.UTF8);

            // A string from SerializeToXml begins with U+FEFF. StringToUTF8ByteArray encodes that
            // character back into the three UTF-8 byte-order-mark bytes, and the reader takes them
            // as a byte order mark, so the output of SerializeToXml can be passed straight back
            // in.
            return (T)mySerializer.Deserialize(memStream);
        }

        public object DeserializeFromXml(string xmlString, Type type)
        {
            XmlSerializer mySerializer = new XmlSerializer(type);
            MemoryStream memStream = new MemoryStream(StringToUTF8ByteArray(xmlString));
            XmlTextWriter writer = new XmlTextWriter(memStream, Encoding.UTF8);

            // An empty string gives a zero-length stream, and Deserialize then throws
            // InvalidOperationException because there is no root element.
            return mySerializer.Deserialize(memStream);
        }

        private string UTF8ByteArrayToString(byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            // An encoding created with the parameterless UTF8Encoding constructor does not throw
            // on invalid byte sequences and decodes them as U+FFFD instead.
            return encoding.GetString(characters, 0, characters.Length);
        }

        private byte[] StringToUTF8ByteArray(string xmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            // GetBytes throws ArgumentNullException for a null string, so DeserializeFromXml fails
            // before any parsing starts when given null.
            return encoding.GetBytes(xmlString);
        }

        #endregion
    }
}
