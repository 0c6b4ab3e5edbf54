using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.LayerInfo;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.Data;

namespace PelvoZa.SilverlightOpenDistricts
{
    /// <summary>
    /// LayerInfoPopUp is used to hold data used for mouse-over
    /// </summary>
    public class LayerInfoPopUp
    {
        #region public instance variables
        public List<LayerInfoItem> layerInfoItemsList { get; set; }
        public int selectedColumnIndex;
        public enumLayerPopUpMode layerPopUpMode; // used to specify inRegionText, outRegionText  - does NOT (YET) support mixed Layers of this type
        public TextBlockInput textInput;
        #endregion

        #region constructors
        //default
        public LayerInfoPopUp()
        {
        }

        /// <summary>
        /// Constructor basic - used by LayerBoundaries
        /// </summary>
        /// <param name="text"></param>
        /// <param name="textInput"></param>
        /// <param name="backGroundBrush"></param>
        public LayerInfoPopUp(string text, TextBlockInput textInput, SolidColorBrush backGroundBrush)
        {
            this.textInput = textInput;
            this.selectedColumnIndex = -1; // one is not"selected"
            this.layerInfoItemsList = new List<LayerInfoItem>();
        }
        #endregion

        #region methods
        /// <summary>
        /// Used by LayerBlocks to pass a list of District identifers as a string, easier to keep these
        /// classes generic if they know how to deal with string input.
        /// </summary>
        /// <param name="regionData"></param>
        public void AddTextBlockColumnsBasedOnRegionsList(List<RegionDataDTO> regionData)
        {
            // add 2nd row of text boxes, if needed
            if (regionData.Count > 1)
            {
                regionData.ForEach(regionDataDTO => AddLayerInfoItem(regionDataDTO.regionTypeLabel, regionDataDTO.label, false));
            }
        }

        /// <summary>
        /// Adds a block of text along with the SolidBrush for the column to be highlighted if selected
        /// </summary>
        /// <param name="brush"></param>
        public void AddColumn(SolidColorBrush brush)
        {
            LayerInfoItem layerInfoItem = new LayerInfoItem();
        
            layerInfoItem.columnBrush = brush;
    
            AddLayerInfoItem(layerInfoItem);
        }

        /// <summary>
        ///  add a LayerInfoItem
        /// </summary>
        /// <param name="layerInfoItem"></param>
        public void AddLayerInfoItem(LayerInfoItem layerInfoItem)
        {
            layerInfoItemsList.Add(layerInfoItem);
        }

        /// <summary>
        /// add text to a column
        /// </summary>
        /// <param name="text"></param>
        /// <param name="data"></param>
        /// <param name="highlightColumn"></param>
        public void AddLayerInfoItem(string text, string data, bool highlightColumn)
        {
            LayerInfoItem layerInfoItem = new LayerInfoItem();
            int count = 0;

            for (int i = 0; i < layerInfoItemsList.Count; i++)
            {
                if (layerInfoItemsList[i].columnBrush != null)
                {
                    count++;
                }
            }

            if (count == 0)
            {
                layerInfoItem.text = text;
                layerInfoItem.data = data;
                layerInfoItem.highlightColumn = highlightColumn;

                AddLayerInfoItem(layerInfoItem);
            }
        }
        #endregion
    }
}
