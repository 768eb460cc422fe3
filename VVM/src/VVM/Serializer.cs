using System;
using System.Xml;
using System.Xml.Serialization;

namespace VVM
{
    public static class Serializer
    {
        /// <summary>
        /// Reads the document as an object of the given type.
        /// </summary>
        public static object Deserialize(XmlDocument document, Type type)
        {
            return new XmlSerializer(type).Deserialize(new XmlNodeReader(document));
        }
    }
}
