using System.Linq;

using PelvoZa.libSvDTO;
using PelvoZa.libSvOpenDistricts.MapClients;
using System.Windows;
using System.Collections;
using Microsoft.Maps.MapControl;
using PelvoZa.libSvOpenDistricts.Dialogs;
using PelvoZa.libSvOpenDistricts.DataService;
using PelvoZa.libSvOpenDistricts.Census;
using PelvoZa.libSvOpenDistricts.StorageIsolated;
using PelvoZa.libSvOpenDistricts.SummaryDataGrid;
using PelvoZa.SilverlightOpenDistricts;
using PelvoZa.libSvOpenDistricts.MapShapes;
using System.Windows.Controls;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using Maps = Microsoft.Maps.MapControl;
using PelvoZa.libSvOpenDistricts.Districts;
using System.Windows.Browser;

// Purpose: to aggregate district regions on to a summary object containing totalLand and totalWater
namespace PelvoZa.libSvOpenDistricts.Districts
{
    //
    // DistrictPlanSummary is simply a wrapper that aggregates the basic stats from ALL 
    // presently loaded regions which make up "The Plan"
    //
    // NOTE: we have code that adds population once a query to the Census is made, but
    // does NOT deal with (remove) population when a region is unloaded.  That makes this
    // family of code unusually dependent upon being reconstructed, i.e. we need to ditch the
    // districtPlanSummary every time a region is removed, i.e. "at assembly time"
    //
    public class HouseDistrictPlanSummaryDTO
    {
        public Hashtable districtIDHashtable = new Hashtable();
        public double totalLand;
        public double totalWater;
        public double totalPopulation;

        public HouseDistrictPlanSummaryDTO()
        {
            Clear();
        }

        public void Clear()
        {
            districtIDHashtable.Clear();
            totalLand = 0;
            totalWater = 0;
            totalPopulation = 0;
        }
    }
}
