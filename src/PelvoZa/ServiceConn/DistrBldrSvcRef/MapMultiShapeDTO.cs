using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    /// <summary>
    /// One entry per ring (outer boundaries and holes alike, closed) or per line (open) of the shape
    /// </summary>
    [DataContractAttribute]
    public class MapMultiShapeDTO
    {
        [DataMember]
        public ObservableCollection<ObservableCollection<PointDTO>> shapeList { get; set; }
    }
}
