/*
 * Serializable reply that pairs one file's description with its raw bytes and an error message
 * field.
 */
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class CloudFileSTO
    {
        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public FileInfoDTO fileInfo { get; set; }

        [DataMember]
        public byte[] fileData { get; set; }
    }
}
