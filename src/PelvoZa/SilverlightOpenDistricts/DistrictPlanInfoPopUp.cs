using System.Windows.Controls;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.LayerInfo;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.Data;

namespace PelvoZa.SilverlightOpenDistricts
{
    /// <summary>
    /// Used for the pop up layer for details on districtPlans
    /// </summary>
    public class DistrictPlanInfoPopUp : LayerInfoPopUp
    {
        #region public variables
        public DistrictPlanDetailsDTO districtPlanDetailsDTO;
        #endregion

        #region constructors
        //
        // Constructor determines InRegion/OutRegion modes and order of TextBlocks
        // Be sure that TextInput arrays are of the same length
        //

        /// <summary>
        /// Constructor used by the block layer
        /// </summary>
        /// <param name="text"></param>
        /// <param name="textInput"></param>
        /// <param name="districtPlanDetailsDTO"></param>
        public DistrictPlanInfoPopUp(string text, TextBlockInput textInput, DistrictPlanDetailsDTO districtPlanDetailsDTO) :
            base(text, textInput, null)
        {
            textInput.backgroundColor = ColorLib.GetSolidColorBrushFromResourceName("panelMenuNotSelectedBrush");
            AddColumn(textInput.backgroundColor);

            this.districtPlanDetailsDTO = districtPlanDetailsDTO;
        }

        #endregion
    }
}
