/*
 * Writes one XML-serialized Item, whose Key and Value keep their default values, to the file named
 * by fileName, overwriting any existing file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Pult
{
    public static class XmlDictionarySerializer<A, B>
    {
        /// <summary>
        /// As a static field of a generic class, each closed type such as &lt;string,int&gt; holds
        /// its own copy.
        /// </summary>
        public static string fileName = @"//SerializationOverview.xml";

        public class Item
        {
            public A Key { get; set; }
            public B Value { get; set; }
        }

        public static void WriteXML()
        {
            Item item = new Item();

            XmlSerializer serializer = new XmlSerializer(typeof(Item));
            FileStream fs = File.Create(fileName);
            serializer.Serialize(fs, item);
            (fs as IDisposable).Dispose();
        }
    }
}
