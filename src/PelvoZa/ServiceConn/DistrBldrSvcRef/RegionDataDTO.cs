/*
 * Serializable data value for one region, tagged with its source layer and dictionary entry; the
 * value is a string, carried beside a region type label and a label.
 */
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class RegionDataDTO
    {
        [DataMember]
        public int regionID { get; set; }

        [DataMember]
        public int sourceLayerID { get; set; }

        [DataMember]
        public int dictionaryID { get; set; }

        [DataMember]
        public string dataValue { get; set; }

        [DataMember]
        public string regionTypeLabel { get; set; }

        [DataMember]
        public string label { get; set; }
    }
}
