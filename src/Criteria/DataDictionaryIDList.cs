/*
 * Holds two ID lists as strings, one of layer IDs and one of dictionary IDs.
 */
using System.Windows.Controls;


namespace PelvoZa.libSvOpenDistricts.Criteria
{
    public class DataDictionaryIDList
    {

        public string layerIDList;
        public string dictionaryIDList;

        public DataDictionaryIDList()
        {

        }

    }

}
