/*
 * Lays out a state-wide map of Florida with four city insets and then draws it. The constructor
 * picks the page orientation and font sizes from the page size. It adds one full-page state inset
 * and four smaller city insets to the inherited insetList, and one label per city inset to
 * insetLabelList. GetDataAndDrawDocument is called only after all of these are in place.
 */
using System.Windows;
using C1.Silverlight.Pdf;

using PelvoZa.libSvOpenDistricts.Census;
using PelvoZa.libSvOpenDistricts.Districts;


namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapLayoutState : HouseMap
    {
        private const double floridaPanhandleHeightPercent = 0.29;

        private const double insertOuterMarginHeightPercent = 0.01; // make outer margin of inserts this fraction of total height
        private const double tallInsertHeightPercent = 0.69;
        private const double insertWidthPercent = 0.26;
        private const double shortInsertHeightPercent = 0.21;

        private const double shortInsertInnerVerticalMarginPercent = 0.03;
        private const double insertMarginWidthPercent = 0.01; // make outer margin of inserts this fraction of total width

        public HouseMapLayoutState(PDF_DAL pdfDAL, enumDistrictPlanPDFPrintSizes pageSize, DistrictPlan districtPlan, string mainTitle)
            : base(pdfDAL, pageSize, districtPlan, mainTitle)
        {
            double stateFontSize;
            double goldCoastFontSize;
            double jacksonvilleFontSize;
            double orlandoFontSize;
            double tampaFontSize;
            int insertLabelTextSize;

            // Only the _8x11 size gets landscape and the smaller fonts. Every other page size
            // falls to the portrait branch, where inset labels grow from 12 to 40.
            if (enumDistrictPlanPDFPrintSizes._8x11 == pageSize)
            {
                this.pageOrientation = enumPDFPageOrientation.Landscape;
                stateFontSize = 7.0;
                goldCoastFontSize = 12.0;
                jacksonvilleFontSize = 12.0;
                orlandoFontSize = 12;
                tampaFontSize = 12;
                insertLabelTextSize = 12;
            }
            else
            {
                this.pageOrientation = enumPDFPageOrientation.Portrait;
                stateFontSize = 10;
                goldCoastFontSize = 16;
                jacksonvilleFontSize = 16;
                orlandoFontSize = 16;
                tampaFontSize = 16;
                insertLabelTextSize = 40;
            }

            // The state inset takes 0, 0, 1, 1 as its placement values and false as its last flag,
            // while every city inset below passes true.
            HouseMapInset new_inset = new HouseMapInset(0.0, 0.0, 1.0, 1.0, floridaLatLon, stateFontSize, false);
            // All five insets get the same four layers in the same order: shorelines, major
            // highways, expressways, counties.
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));
            insetList.Add(new_inset);


            // Gold Coast is the tall inset: it starts at 0.29 and runs 0.69, ending at 0.98.
            // Tampa's short inset ends at that same value, since 0.77 + 0.21 = 0.98.
            new_inset = new HouseMapInset(insertOuterMarginHeightPercent, floridaPanhandleHeightPercent, insertWidthPercent, tallInsertHeightPercent, goldCoastLatLon, goldCoastFontSize, true);
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));
            insetList.Add(new_inset);


            // The short insets share the first value 0.28, which equals 0.01 + 0.26 + 0.01. They
            // stack at 0.29, 0.53 and 0.77, each 0.21 tall with 0.03 between; for example, 0.29 +
            // 0.21 + 0.03 = 0.53.
            new_inset = new HouseMapInset(0.28, floridaPanhandleHeightPercent, insertWidthPercent, shortInsertHeightPercent, jacksonvilleLatLon, jacksonvilleFontSize, true);
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));
            insetList.Add(new_inset);


            new_inset = new HouseMapInset(0.28, 0.53, insertWidthPercent, shortInsertHeightPercent, orlandoLatLon, orlandoFontSize, true);
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));
            insetList.Add(new_inset);

            new_inset = new HouseMapInset(0.28, 0.77, insertWidthPercent, shortInsertHeightPercent, tampaLatLon, tampaFontSize, true);
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            new_inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));
            insetList.Add(new_inset);

            // Each label reuses the first two placement values of the inset it names, so moving an
            // inset means moving its label to match.
            HouseMapLabel new_label = new HouseMapLabel(insertOuterMarginHeightPercent, floridaPanhandleHeightPercent, "GOLD COAST", insertLabelTextSize);
            insetLabelList.Add(new_label);
            new_label = new HouseMapLabel(0.28, floridaPanhandleHeightPercent, "JACKSONVILLE", insertLabelTextSize);
            insetLabelList.Add(new_label);
            new_label = new HouseMapLabel(0.28, 0.53, "ORLANDO", insertLabelTextSize);
            insetLabelList.Add(new_label);
            new_label = new HouseMapLabel(0.28, 0.77, "TAMPA", insertLabelTextSize);
            insetLabelList.Add(new_label);

            // Called last, once all five insets and all four labels are in the lists.
            GetDataAndDrawDocument();
        }

    }
}
