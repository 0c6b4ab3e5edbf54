/*
 * Serializable reply listing file descriptions, alongside an error message field.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class CloudFileInfoSTO
    {
        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public ObservableCollection<FileInfoDTO> files { get; set; }
    }
}
