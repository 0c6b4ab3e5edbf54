/*
 * Data contract for a latitude/longitude box built from two PointDTO corners. The parameterless
 * constructor leaves both corners null, and the four-argument one creates both.
 */
using System;
using System.Runtime.Serialization;

namespace PelvoZa.libSvDTO
{
    /// <summary>
    /// A latitude / longitude box given by its north-west and south-east corners.
    /// </summary>
    [DataContract]
    public class BoundingBoxDTO
    {
        public BoundingBoxDTO()
        {
        }

        /// <summary>
        /// Each corner takes latitude first: (45, -120, 44, -119) gives north-west (45, -120) and
        /// south-east (44, -119).
        /// </summary>
        public BoundingBoxDTO(double northWestLatitude, double northWestLongitude, double southEastLatitude, double southEastLongitude)
        {
            this.northWest = new PointDTO(northWestLatitude, northWestLongitude);
            this.southEast = new PointDTO(southEastLatitude, southEastLongitude);
        }

        [DataMember]
        public PointDTO northWest { get; set; }

        [DataMember]
        public PointDTO southEast { get; set; }
    }
}
