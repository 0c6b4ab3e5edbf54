/*
 * Pairs a district ID with a list of uogid integers and an error message; the ObservableCollection
 * raises change notifications to anything bound to it.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class ShapeUogIDsSTO
    {
        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public int districtID { get; set; }

        [DataMember]
        public ObservableCollection<int> uogidList { get; set; }
    }
}
