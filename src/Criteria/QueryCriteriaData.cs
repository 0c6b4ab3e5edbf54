/*
 * Carries one criteria value, identified by layer, region and dictionary ID, together with its
 * data value as a string.
 */
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.Criteria
{
    public class QueryCriteriaData
    {
        public int layerID;
        public int regionID;
        public int dictionaryID;
        public string dataValue;

        /// <summary>
        /// The constructor does not set this field, so it stays 0 until something assigns it.
        /// </summary>
        public int data = 0;

        public QueryCriteriaData(int layerID, int regionID, int dictionaryID, string dataValue)
        {
            this.layerID = layerID;
            this.regionID = regionID;
            this.dictionaryID = dictionaryID;
            this.dataValue = dataValue;  
        }

    }

}
