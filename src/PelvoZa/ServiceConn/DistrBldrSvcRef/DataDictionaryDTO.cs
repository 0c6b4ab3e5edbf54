/*
 * Serializable dictionary entry that ties a dictionaryID and a name to a layerID.
 */
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class DataDictionaryDTO
    {
        [DataMember]
        public int dictionaryID { get; set; }

        [DataMember]
        public int layerID { get; set; }

        [DataMember]
        public string name { get; set; }
    }
}
