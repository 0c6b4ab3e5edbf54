/*
 * Serializable settings for one map layer: id, name and abbreviation, role flags, display order,
 * default colors as strings, a zoom range, and memory, graph and find flags.
 */
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class LayerDTO
    {
        [DataMember]
        public int layerid { get; set; }

        [DataMember]
        public string layername { get; set; }

        [DataMember]
        public string layerabbr { get; set; }

        [DataMember]
        public bool isConfigLayer { get; set; }

        [DataMember]
        public bool isBuildLayer { get; set; }

        [DataMember]
        public bool isDisplayLayer { get; set; }

        [DataMember]
        public int displayOrder { get; set; }

        [DataMember]
        public string defaultstrokecolor { get; set; }

        [DataMember]
        public string defaultfillcolor { get; set; }

        /// <summary>
        /// zoommin and zoommax are doubles, so fractional zoom levels can be stored; nothing here
        /// checks that zoommin is below zoommax.
        /// </summary>
        [DataMember]
        public double zoommin { get; set; }

        [DataMember]
        public double zoommax { get; set; }

        [DataMember]
        public bool isStoreInMemory { get; set; }

        [DataMember]
        public bool isGraphLayer { get; set; }

        [DataMember]
        public bool isFindLayer { get; set; }
    }
}
