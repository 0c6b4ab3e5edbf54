/*
 * Serializable reply that carries a collection of data dictionary entries and an error message
 * field.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class DataDictionarySTO
    {
        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public ObservableCollection<DataDictionaryDTO> dictionary { get; set; }
    }
}
