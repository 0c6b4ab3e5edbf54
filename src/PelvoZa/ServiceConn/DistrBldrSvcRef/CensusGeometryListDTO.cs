/*
 * Serializable wrapper for a list of census geometry records, held in an ObservableCollection.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class CensusGeometryListDTO
    {
        [DataMember]
        public ObservableCollection<CensusGeometryDTO> censusGeometryList { get; set; }
    }
}
