/*
 * Carries the region name, centre location and zoom level a regional map opens with. All three are
 * set only in the constructor, since their setters are private.
 */
using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvOpenDistricts.Data
{
    /// <summary>
    /// The view a regional map opens with
    /// </summary>
    public class MapPreferences
    {
        public string regionName { get; private set; }
        public Location mapCenter { get; private set; }
        public double zoomLevel { get; private set; }

        public MapPreferences(string regionName, Location mapCenter, double zoomLevel)
        {
            this.regionName = regionName;
            this.mapCenter = mapCenter;
            this.zoomLevel = zoomLevel;
        }
    }
}
