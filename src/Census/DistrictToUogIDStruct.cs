/*
 * A plain value type that ties one district ID to one uog ID and that uog's type; the constructor
 * fills all three fields.
 */
namespace PelvoZa.libSvOpenDistricts.Census
{
    public struct DistrictToUogIDStruct
    {
        public int districtID;
        public int uogID;
        public int uogType;
        public DistrictToUogIDStruct(int districtID, int uogID, int uogType)
        {
            this.districtID = districtID;
            this.uogID = uogID;
            this.uogType = uogType;
        }
    }
}
