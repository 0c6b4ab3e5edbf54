/*
 * Serializable reply that carries an error message, a packed byte array and a row count.
 */
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class CensusGeometrySTO
    {
        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public byte[] packedDataList { get; set; }

        [DataMember]
        public int rowCount { get; set; }
    }
}
