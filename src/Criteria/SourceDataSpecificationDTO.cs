/*
 * Pairs a source layer ID with a list of dictionary IDs in plain public fields. The constructor
 * leaves dictionaryIDList null, so a caller must assign it before use.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using PelvoZa.ServiceConn.DistrBldrSvcRef;
using System.Windows.Controls.Data;

namespace PelvoZa.libSvOpenDistricts.Criteria
{
    public class SourceDataSpecificationDTO
    {
        public int sourceLayerID;
        public List<int> dictionaryIDList;

        public SourceDataSpecificationDTO()
        {
            
        }
    }
}
