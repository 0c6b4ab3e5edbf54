/*
 * Holds the settings for one PDF map request: map area, page size, district plan, title, output
 * file name, and optionally one district ID or one region. Every field is reached through a plain
 * get/set property with no checks. The three constructors differ only in which optional value they
 * set.
 */
using PelvoZa.libSvOpenDistricts.Census;
using PelvoZa.libSvOpenDistricts.Districts;


namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapRequest
    {
        private enumDistrictPlanPDFPrintMapAreas _requestType;
        private enumDistrictPlanPDFPrintSizes _printSize;
        private DistrictPlan _districtPlan;
        private string _title;
        private string _filename;
        /// <summary>
        /// Stays 0 unless the district-ID constructor or the setter assigns it, so the default
        /// cannot be told apart from a district numbered 0.
        /// </summary>
        private int _districtID;
        /// <summary>
        /// Keeps the enum's zero value unless the region constructor or the setter assigns it.
        /// </summary>
        private enumHouseMapRegions _region;

        public enumDistrictPlanPDFPrintMapAreas requestType
        {
            get { return _requestType; }
            set { _requestType = value; }

        }

        public enumDistrictPlanPDFPrintSizes printSize
        {
            get { return _printSize; }
            set { _printSize = value; }
        }

        public DistrictPlan districtPlan
        {
            get { return _districtPlan; }
            set { _districtPlan = value; }
        }

        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        public int districtID
        {
            get { return _districtID; }
            set { _districtID = value; }
        }

        public enumHouseMapRegions region
        {
            get { return _region; }
            set { _region = value; }
        }

        /// <summary>
        /// Sets neither districtID nor region, so both keep their defaults.
        /// </summary>
        public HouseMapRequest(enumDistrictPlanPDFPrintMapAreas requestType, enumDistrictPlanPDFPrintSizes printSize, DistrictPlan districtPlan, string mainTitle, string filename)
        {
            this.requestType = requestType;
            this.printSize = printSize;
            this.districtPlan = districtPlan;
            this.title = mainTitle;
            this.printSize = printSize;
            this.filename = filename;
        }

        /// <summary>
        /// Same as the first constructor plus districtID; region keeps its default.
        /// </summary>
        public HouseMapRequest(enumDistrictPlanPDFPrintMapAreas requestType, enumDistrictPlanPDFPrintSizes printSize, DistrictPlan districtPlan, string mainTitle, string filename, int districtID)
        {
            this.requestType = requestType;
            this.printSize = printSize;
            this.districtPlan = districtPlan;
            this.title = mainTitle;
            this.printSize = printSize;
            this.filename = filename;
            this.districtID = districtID;
        }

        /// <summary>
        /// Same as the first constructor plus region; districtID stays 0.
        /// </summary>
        public HouseMapRequest(enumDistrictPlanPDFPrintMapAreas requestType, enumDistrictPlanPDFPrintSizes printSize, DistrictPlan districtPlan, string mainTitle, string filename, enumHouseMapRegions region)
        {
            this.requestType = requestType;
            this.printSize = printSize;
            this.districtPlan = districtPlan;
            this.title = mainTitle;
            this.printSize = printSize;
            this.filename = filename;
            this.region = region;
        }
    }
}
