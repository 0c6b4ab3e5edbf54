namespace PelvoZa.libSvOpenDistricts.PDF
{
    public enum enumDistrictPlanPDFPrintMapAreas { STATE, DISTRICT, COUNTY, REGIONAL, CURRENTVIEW }
    public enum enumDistrictPlanPDFPrintSizes { _8x11, _32x32 }
    public enum enumPDFPageOrientation { Portrait, Landscape} // Portrait is 8x11 tall,  legal paper is also 8.5 x 11 Tall.   Landscape is 8x11 wide.
    public enum enumHouseMapRegions { Northwest, BigBend, Northeast, CentralNorth, CentralSouth, Southeast, South, TampaBay, MiamiDade }
}
