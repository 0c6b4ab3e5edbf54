using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Runtime.Serialization.Json;

using C1.Silverlight;
using C1.Silverlight.Pdf;

using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvCommonUtilities;
using PelvoZa.libSvOpenDistricts;
using PelvoZa.libSvOpenDistricts.PDF;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapLayoutRegionalNorthwest : HouseMap
    {


        /// <summary>
        /// Constructor:  
        /// Builds the northwest regional layout with two insets and draws the document.
        /// </summary>
        /// <param name="pdfDAL">
        /// The data access used to build the document.
        /// </param>
        /// <param name="pageSize">
        /// The print size of the page.
        /// </param>
        /// <param name="districtPlan">
        /// The district plan to draw.
        /// </param>
        /// <param name="mainTitle">
        /// The main title of the document.
        /// </param>
        public HouseMapLayoutRegionalNorthwest(
            PDF_DAL pdfDAL, 
            enumDistrictPlanPDFPrintSizes pageSize, 
            DistrictPlan districtPlan, 
            string mainTitle)
            : base(pdfDAL, pageSize, districtPlan, mainTitle)
        {
            double tempBoundingBoxLabelFontSize = 7;
            if (enumDistrictPlanPDFPrintSizes._8x11 == pageSize)
            {
                pageOrientation = enumPDFPageOrientation.Landscape;
                tempBoundingBoxLabelFontSize = 12;
            }
            else
            {
                pageOrientation = enumPDFPageOrientation.Portrait;
                tempBoundingBoxLabelFontSize = 40;
            }

            // INSETS with Main Combined District Boxes =====================================================================
            //  Inset #1 shows Northwest County Group (Pensacola)
            HouseMapInset northwestPensacolaInset = new HouseMapInset(0.00, 0.00, 1.0, 0.50, northwestPensacolaBoundingBoxLatLon, tempBoundingBoxLabelFontSize, true);

            // Shorelines
            northwestPensacolaInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            // Highways
            northwestPensacolaInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            northwestPensacolaInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            // Counties
            northwestPensacolaInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));
            this.insetList.Add(northwestPensacolaInset);

            //  Inset #2 shows Northwest County Group (Tallahassee)
            HouseMapInset northwestTallahasseeInset =
                new HouseMapInset(0.00, 0.50, 1.0, 0.50, northwestTallahasseeBoundingBoxLatLon, tempBoundingBoxLabelFontSize, true);

            // Shorelines
            northwestTallahasseeInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            // Highways
            northwestTallahasseeInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            northwestTallahasseeInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            // Counties
            northwestTallahasseeInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));
            this.insetList.Add(northwestTallahasseeInset);

            this.GetDataAndDrawDocument();

        } // end Constructor


    }
}
