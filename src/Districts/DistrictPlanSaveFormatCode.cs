/*
 * Data contract whose two private serialized fields are a version number starting at 1 and a
 * 96-byte reserved array.
 */
using System.Runtime.Serialization;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    [DataContract]
    public class DistrictPlanSaveFormatCode
    {
        [DataMember]
        private long versionNumber = 1;
        [DataMember]
        private byte[] reserved = new byte[96];
    }
}
