/*
 * Round-trips objects through DataContractSerializer and byte arrays.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace PelvoZa.libSvUtilities
{
    /// <summary>
    /// Serializes data contracts to bytes and back (DataContractSerializer).
    /// </summary>
    public static class SerializationManager
    {
        public static byte[] Serialize(object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The runtime type of obj picks the contract, so obj must not be null and
                // Deserialize must be given that same type.
                new DataContractSerializer(obj.GetType()).WriteObject(ms, obj);
                // ToArray copies the bytes out before the stream is disposed.
                return ms.ToArray();
            }
        }

        public static object Deserialize(Type type, byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                return new DataContractSerializer(type).ReadObject(ms);
            }
        }
    }
}
