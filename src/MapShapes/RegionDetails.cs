/*
 * Pairs the detail settings for a region's unselected and selected states. Both are created in the
 * constructor, so neither is null afterward.
 */
using System.Windows;
using Maps = Microsoft.Maps.MapControl;

namespace PelvoZa.libSvOpenDistricts.MapShapes
{
    /// <summary>
    /// Define selected and unselected RegionDetails
    /// </summary>
    public class RegionDetails
    {
        public RegionDetail unselected;
        public RegionDetail selected;

        public RegionDetails()
        {
            unselected = new RegionDetail();
            selected = new RegionDetail();
        }
    }
}
