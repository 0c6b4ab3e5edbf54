using System.Collections.Generic;
using System.Xml.Serialization;

using PelvoZa.ServiceConn.DistrBldrSvcRef;
using System.Windows.Controls;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    /// <summary>
    /// Defines a schema for District Plans intended to be read and written to an XML file
    /// </summary>
    public class DistrictPlan_XML
    {
        public string planName;
        public string planType;
        public int numberOfDistricts;
        public int selectedDistrict;

        public List<District_XML> districtList; // The schema requires an array of "District" types

        public DistrictPlan_XML()
        {
        }
    }
}
