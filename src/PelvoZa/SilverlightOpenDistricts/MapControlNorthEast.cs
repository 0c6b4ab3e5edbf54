/*
 * A map control for the northeast region that adds nothing of its own. Its constructor passes the
 * given map base and RegionalData.northeastMapPreferences to the IMap base constructor, so all
 * behavior comes from that base class.
 */
using System.Windows;
using System.Windows.Controls;
using PelvoZa.libSvOpenDistricts.SummaryDataGrid;
using PelvoZa.libSvOpenDistricts.MapClients;
using PelvoZa.libSvOpenDistricts.DataDictionary;
using PelvoZa.libSvOpenDistricts.MapEngines;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.DataService;
using PelvoZa.libSvOpenDistricts.Data;
using PelvoZa.libSvOpenDistricts.Dialogs;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using Maps = Microsoft.Maps.MapControl;
using PelvoZa.SilverlightOpenDistricts;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.Census;

namespace PelvoZa.SilverlightOpenDistricts
{
    /// <summary>
    /// MapControlNE.
    /// </summary>
    public class MapControlNorthEast : IMap
    {
        public MapControlNorthEast(IMapBase mapBase)
            : base(mapBase, RegionalData.northeastMapPreferences)
        {
        }
    }
}
