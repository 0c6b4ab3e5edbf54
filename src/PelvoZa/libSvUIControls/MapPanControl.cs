using System;
using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvUIControls
{
    /// <summary>
    /// Keeps the map on the state: the view may pan as long as its centre stays within the state's extent.
    /// </summary>
    public class MapPanControl
    {
        #region state extent
        private const double northLimit = 31.0;
        private const double southLimit = 24.5;
        private const double westLimit = -87.6;
        private const double eastLimit = -80.0;
        #endregion

        /// <summary>The centre of the state's extent.</summary>
        public Location mapCenterDefault
        {
            get { return new Location((northLimit + southLimit) / 2, (westLimit + eastLimit) / 2); }
        }

        /// <summary>True when the centre of the view given by its corners lies outside the state's extent.</summary>
        public bool IsViewOutsideLimits(Location northWest, Location southEast)
        {
            if (northWest == null || southEast == null)
            {
                return false;
            }
            double centerLatitude = (northWest.Latitude + southEast.Latitude) / 2;
            double centerLongitude = (northWest.Longitude + southEast.Longitude) / 2;
            return centerLatitude > northLimit || centerLatitude < southLimit
                || centerLongitude < westLimit || centerLongitude > eastLimit;
        }
    }
}
