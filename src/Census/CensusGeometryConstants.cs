/*
 * Fixed integer codes for district IDs, parent nodes and UOG IDs, plus type codes for root, block
 * and VTD nodes.
 */
namespace PelvoZa.libSvOpenDistricts.Census
{
    public class CensusGeometryConstants
    {
        public const int unassignedDistrictID = 0;
        public const int multiDistrictID = -1;
        public const int noParentNode = -2;
        public const int undefinedUogID = -1;
        public const int censusRootNodeUogType = -1;
        public const int censusBlockUogType = 0;
        public const int censusVTDUogType = 1;
    }
}
