/*
 * Pairs one map shape layer type with a list of regions and an isRetrieved flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Resources;
using C1.Silverlight.Pdf;
using System.Collections.Generic;

using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.libSvOpenDistricts;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.Dialogs;


namespace PelvoZa.libSvOpenDistricts.PDF
{
    // Marry regions to layers

    public class HouseMapLayerRegions
    {
        private HouseMapShapeTypes _layerShapeType;
        private List<PelvoZa.libSvDTO.RegionDTO> _regionList;

        public HouseMapShapeTypes layerShapeType
        {
            get { return this._layerShapeType; }
            set { this._layerShapeType = value; }
        }

        public List<PelvoZa.libSvDTO.RegionDTO> regionList
        {
            get { return this._regionList; }
            set { this._regionList = value; }
        }


        /// <summary>
        /// This is a public field, and the constructor sets it to false again.
        /// </summary>
        public bool isRetrieved = false;



        /// <summary>
        /// A new instance always starts with an empty region list and isRetrieved set to false.
        /// regionList is therefore not null unless a caller assigns null to it.
        /// </summary>
        public HouseMapLayerRegions(HouseMapShapeTypes layerShapeType)
        {

            this.layerShapeType = layerShapeType;
            this.isRetrieved = false;
            this.regionList = new List<PelvoZa.libSvDTO.RegionDTO>();
        }
    }

}
