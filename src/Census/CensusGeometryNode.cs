using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.Census
{
    /// <summary>
    /// Node class for a census geometry tree.
    /// The GetCensusGeometryNode(...) and GetBytes(...) methods
    /// can be used to serialize the census geometry node for
    /// storage in isolated storage.
    /// 
    /// The supported array storage layout is :
    /// int          uogID     
    /// int          parentUogID
    /// int          uogType    
    /// int          layerID
    /// byte[8]      doj00
    /// 
    /// * call SetUsefulData() after defining
    /// the census geometry via the GetCensusGeometryNode
    /// deserilization function!
    /// </summary>
    [DataContract(IsReference = true)]
    public class CensusGeometryNode
    {
        private const int databaseNull = -1;
        private bool   _isLocked = false;
        private int    _parentuogID;
        private List<CensusGeometryNode> _childNodeList;
        private int    _districtID = CensusGeometryConstants.unassignedDistrictID ;
        private string _doj00;
        private int    _uogID;
        private int    _uogType;
        private int    _layerID;
        private int    _regionID;

        public static int maxDojIDLength                = 15;
        public static int CensusGeometryStorageNodeSize = 24;

        [DataMember]
        public bool isLocked
        {
            get { return _isLocked; }
            set { _isLocked = value; }
        }
        [DataMember]
        public int parentuogID
        {
            get { return _parentuogID; }
            set { _parentuogID = value; }
        }
        [DataMember]
        public List<CensusGeometryNode> childNodeList
        {
            get { return _childNodeList; }
            set { _childNodeList = value;}
        }
        [DataMember]
        public int districtID
        {
            get { return _districtID; }
            set { _districtID = value; }
        }
        [DataMember]
        public string doj00
        {
            get { return _doj00; }
            set { _doj00 = value; }
        }
        [DataMember]
        public int uogID
        {
            get { return _uogID; }
            set { _uogID = value; }
        }
        [DataMember]
        public int uogType
        {
            get { return _uogType; }
            set { _uogType = value; }
        }
        [DataMember]
        public int layerID
        {
            get { return _layerID; }
            set { _layerID = value; }
        }
        [DataMember]
        public int regionID
        {
            get { return _regionID; }
            set { _regionID = value;}
        }

        public CensusGeometryNode() {}

        /// <summary>
        /// Create a CensusGeometryNode from a CensusGeometryDTO received
        /// from the database 
        /// </summary>
        /// <param name="dto"></param>
        public CensusGeometryNode(CensusGeometryDTO dto)
        {   
            #region valid parameters

            if ( databaseNull == dto.parentUogID ) 
                parentuogID = databaseNull;
            else
                parentuogID = dto.parentUogID;

            childNodeList = new List<CensusGeometryNode>();
            
            // this represents an error in the database, we're not allowed to put null's in
            if (null == dto.doj00)
            {
                dto.doj00 = " ";
            }
             
            doj00 = dto.doj00;
            uogID = dto.uogID;
            uogType = dto.uogType;
            layerID = dto.layerID;
            regionID = dto.regionID;            
            districtID = CensusGeometryConstants.unassignedDistrictID;

            #endregion valid parameters 
        }

        /// <summary>
        /// Serializes a census geometry node starting at the offset index
        /// and write it to the offset index in the received destinationArray
        /// 
        /// The data is ordered such that the high-order bits are stored before
        /// the low-order bits in memory from a lower index to a higher one
        /// </summary>
        /// <param name="node"></param>
        /// <param name="destinationArray"></param>
        public static void GetBytes(CensusGeometryNode node, byte[] destinationArray, int offset)
        {
            Buffer.BlockCopy(BitConverter.GetBytes(node.uogID),       0, destinationArray, offset, 4);
            offset += 4;
            Buffer.BlockCopy(BitConverter.GetBytes(node.parentuogID), 0, destinationArray, offset, 4);
            offset += 4;
            Buffer.BlockCopy(BitConverter.GetBytes(node.uogType),     0, destinationArray, offset, 4);
            offset += 4;
            Buffer.BlockCopy(BitConverter.GetBytes(node.layerID),     0, destinationArray, offset, 4);
            offset += 4;
            Buffer.BlockCopy(ConvertDOJStringToUInt64WithValidation(node.doj00), 0, destinationArray, offset, 8);
            offset += 8;
        }

        /// <summary>
        /// Deserializes a census geometry node from the received byte
        /// array, starting at the offset index
        /// 
        /// The data is ordered such that the high-order bits are stored before
        /// the low-order bits in memory from a lower index to a higher one
        /// </summary>
        /// <param name="sourceByteArray"></param>
        /// <returns></returns>
        public static CensusGeometryNode GetCensusGeometryNode(byte[] sourceByteArray, int offset)
        {
            CensusGeometryNode cgn = new CensusGeometryNode();

            cgn.uogID = BitConverter.ToInt32(sourceByteArray, offset);
            offset += 4;
            cgn.parentuogID = BitConverter.ToInt32(sourceByteArray, offset);
            offset += 4;
            cgn.uogType = BitConverter.ToInt32(sourceByteArray, offset);
            offset += 4;
            cgn.layerID = BitConverter.ToInt32(sourceByteArray, offset);
            offset += 4;
            cgn.doj00 = GetDOJStringFromBytes(BitConverter.ToUInt64(sourceByteArray, offset));
            offset += 8;

            return cgn; 
        }

        /// <summary>
        /// Retrieve the string representation of the dojID from the integer representation
        /// </summary>
        /// <param name="dojUint64"></param>
        /// <returns></returns>
        private static string GetDOJStringFromBytes( UInt64 dojUint64)
        {   
            string doj = Convert.ToString(dojUint64).Trim();
            if ("0" == doj)
            {
                doj = " ";
            }
            return doj;
        }

        /// <summary>
        /// Convert the dojID string to raw integer storage format for serialization
        /// This method contains a validation step to prevent the incorrect conversion of a doj to
        /// storage format for database seeding.
        /// </summary>
        /// <param name="doj"></param>
        /// <returns>The bytes of the doj as an unsigned 64 integer</returns>
        internal static byte[] ConvertDOJStringToUInt64WithValidation(string doj)
        {   
            string dojModified = doj;
            if (string.Empty == doj.Trim())
            {
                dojModified = "0";
            }

            UInt64 dojUint;
            if( !UInt64.TryParse( dojModified, out dojUint) )
            {
                throw new Exception("Unable to convert dojID [" + doj + "] to storage format, parse failed");
            }
            byte[] dojByte = BitConverter.GetBytes(dojUint);

            if (doj != GetDOJStringFromBytes(BitConverter.ToUInt64(dojByte, 0)))
            {
                throw new Exception("Unable to convert dojID [" + doj + "] to storage format, validation failed");
            }
             
            return dojByte;
        }
    }
}
