/*
 * Serializable reply that carries the list of layer settings, plus an error message field.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class LayerSTO
    {
        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public ObservableCollection<LayerDTO> layerList { get; set; }
    }
}
