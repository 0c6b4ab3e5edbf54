/*
 * Declares a parameterless census-geometry-initialized callback and a small class pairing an
 * integer district ID with a census ID string.
 */
namespace PelvoZa.libSvOpenDistricts.Census
{
    public delegate void CensusGeometryInitializedEventHandler();

    public class DistrictToCensusIDStruct
    {
        public int districtID;
        public string censusID;

        public DistrictToCensusIDStruct(int districtID, string censusID)
        {
            this.districtID = districtID;
            this.censusID = censusID;
        }
    }
}
