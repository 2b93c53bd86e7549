/*
 * Stores a string-to-string map as DataContract XML in a file and reads it back. Both static
 * methods put a new DataContractSerializer into the shared static field before using it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.IO;

namespace Pult
{
    [DataContract]
    public class SerializeTest
    {

        [DataMember]
        public Dictionary<string, string> Map_list { get; set; }

        static DataContractSerializer serializer;

        public SerializeTest()
        {
            Map_list = new Dictionary<string, string>();
        }

        public static void Serialize(string filePath, SerializeTest sTest)
        {
            serializer = new DataContractSerializer(typeof(SerializeTest));

            // FileMode.Create replaces any existing file with the same name.
            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                serializer.WriteObject(fs, sTest);
            }
        }

        public static SerializeTest DeSerialize(string filePath)
        {
            serializer = new DataContractSerializer(typeof(SerializeTest));
            SerializeTest sTest;

            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                // If the root element is another type, the as cast gives null; if the file is
                // missing, FileMode.Open throws.
                sTest = serializer.ReadObject(fs) as SerializeTest;
            }
            return sTest;
        }
    }
}
