/*
 * Data-contract class with no members and only a parameterless constructor.
 */
using System.Runtime.Serialization;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    [DataContract]
    public class DistrictPlanSaveFormat
    {
        public DistrictPlanSaveFormat() { }
    }
}
