/*
 * Serializable latitude/longitude pair; the parameterless constructor leaves both values at 0.
 */
using System;
using System.Runtime.Serialization;

namespace PelvoZa.libSvDTO
{
    /// <summary>
    /// A point in latitude and longitude.
    /// </summary>
    [DataContract]
    public class PointDTO
    {
        public PointDTO()
        {
        }

        /// <summary>
        /// Latitude comes first here, unlike MapRegionDTO's centre, which takes longitude first.
        /// </summary>
        public PointDTO(double latitude, double longitude)
        {
            this.latitude = latitude;
            this.longitude = longitude;
        }

        [DataMember]
        public double latitude { get; set; }

        [DataMember]
        public double longitude { get; set; }
    }
}
