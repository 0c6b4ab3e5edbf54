/*
 * Serializable record of one census geometry unit, holding its own and its parent's id, a type, a
 * layer and a region.
 */
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class CensusGeometryDTO
    {
        [DataMember]
        public int uogID { get; set; }

        [DataMember]
        public int parentUogID { get; set; }

        [DataMember]
        public int uogType { get; set; }

        [DataMember]
        public int layerID { get; set; }

        [DataMember]
        public int regionID { get; set; }

        /// <summary>
        /// doj00 travels as a string, unlike the integer members above.
        /// </summary>
        [DataMember]
        public string doj00 { get; set; }
    }
}
