/*
 * Serializable file description: directory, file name and a flag for whether the file is
 * compressed.
 */
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class FileInfoDTO
    {
        [DataMember]
        public string directoryName { get; set; }

        [DataMember]
        public string fileName { get; set; }

        [DataMember]
        public bool isCompressed { get; set; }
    }
}
