/*
 * Holds a region that is ready to be put on a map layer. All of its values are set once through
 * the constructor and can be read but not changed from outside the class.
 */
using System;

namespace PelvoZa.libSvBingMapsMultiShape
{
    /// <summary>
    /// A region ready to be put on a map layer: its shape, centre and north-west/south-east corners.
    /// </summary>
    public class MapRegionDTO
    {
        /// <summary>
        /// Mind the argument order: the centre takes longitude first (centerLngX, centerLatY),
        /// while each corner takes latitude first (northWestLat, northWestLng).
        /// </summary>
        public MapRegionDTO(int regionID, string name, MapMultiShapeBase mapMultiShape, double centerLngX, double centerLatY,
            double northWestLat, double northWestLng, double southEastLat, double southEastLng)
        {
            this.regionID = regionID;
            this.name = name;
            this.mapMultiShape = mapMultiShape;
            this.centerLngX = centerLngX;
            this.centerLatY = centerLatY;
            this.northWestLat = northWestLat;
            this.northWestLng = northWestLng;
            this.southEastLat = southEastLat;
            this.southEastLng = southEastLng;
        }

        #region properties
        public int regionID { get; private set; }
        public string name { get; private set; }
        /// <summary>
        /// The shape is stored by reference, so the same control instance is what gets placed on a
        /// layer.
        /// </summary>
        public MapMultiShapeBase mapMultiShape { get; private set; }
        public double centerLngX { get; private set; }
        public double centerLatY { get; private set; }
        public double northWestLat { get; private set; }
        public double northWestLng { get; private set; }
        public double southEastLat { get; private set; }
        public double southEastLng { get; private set; }
        #endregion
    }
}
