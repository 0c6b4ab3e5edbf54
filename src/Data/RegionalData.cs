/*
 * Holds the static view preferences of the Northeast map, created once when the class is first
 * used and shared by every reader.
 */
using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvOpenDistricts.Data
{
    /// <summary>
    /// Map preferences of the regional maps
    /// </summary>
    public static class RegionalData
    {
        private static MapPreferences _northeastMapPreferences = new MapPreferences("Northeast", new Location(29.9, -81.8), 8);
        public static MapPreferences northeastMapPreferences
        {
            get { return _northeastMapPreferences; }
        }
    }
}
