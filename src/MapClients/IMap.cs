using PelvoZa.libSvOpenDistricts.Data;
using PelvoZa.libSvOpenDistricts.MapEngines;

namespace PelvoZa.libSvOpenDistricts.MapClients
{
    /// <summary>
    /// A map client: shows the view of its map preferences on a map engine
    /// </summary>
    public class IMap
    {
        protected IMapBase mapBase;
        protected MapPreferences mapPreferences;

        public IMap(IMapBase mapBase, MapPreferences mapPreferences)
        {
            this.mapBase = mapBase;
            this.mapPreferences = mapPreferences;
            mapBase.SetView(mapPreferences.mapCenter, mapPreferences.zoomLevel);
        }
    }
}
