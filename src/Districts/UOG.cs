using System.Runtime.Serialization;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    /// <summary>
    /// A container that holds the id of the UOG and the id of its region
    /// </summary>
    /// 
    [DataContractAttribute]
    public class UOG
    {
        [DataMember]
        public int uogID;

        [DataMember]
        public int regionID;

        public UOG(int uogID)
        {
            this.uogID = uogID;
        }
    }
}
