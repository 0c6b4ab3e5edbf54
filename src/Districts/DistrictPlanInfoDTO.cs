/*
 * Plain data holder for a district plan's name, description, district count and plan type ID and
 * name.
 */
namespace PelvoZa.libSvOpenDistricts.Districts
{
    public class DistrictPlanInfoDTO
    {
        public string planName;
        public string planDescription;
        public int districtCount;
        public string planTypeID;
        public string planTypeName;
    }
}
