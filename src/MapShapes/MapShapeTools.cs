/*
 * Turns region shapes from the service into map polygons in two steps. The Convert methods copy
 * the service's DTOs into the client's libSvDTO types point by point and field by field.
 * BuildShape then turns one converted multi-shape into a MapMultiPolygon holding one location ring
 * per entry. Each service ring, outer or hole, becomes an entry of its own with its points in
 * ExteriorRing, so only that member is read.
 */
using System.Collections.Generic;
using Microsoft.Maps.MapControl;
using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.libSvDTO;
using Svc = PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.MapShapes
{
    /// <summary>
    /// Builds map shapes from multi-shape DTOs and converts the service's DTOs to the client's (libSvDTO) ones
    /// </summary>
    public static class MapShapeTools
    {
        #region Build Shapes

        /// <summary>
        /// one figure per ring of the shape (a hole is a figure inside its outer ring)
        /// </summary>
        /// <param name="regionID"></param>
        /// <param name="mapMultiShapeDTO"></param>
        /// <returns></returns>
        public static MapMultiShapeBase BuildShape(int regionID, MapMultiShapeDTO mapMultiShapeDTO)
        {
            // A polygon is always built. Its name is the region id as text, so region 12 becomes
            // "12".
            MapMultiShapeBase shape = new MapMultiPolygon();
            shape.Name = regionID.ToString();
            shape.Vertices = new List<LocationCollection>();
            // A null DTO or null list gives a shape with an empty vertex list rather than null.
            if (mapMultiShapeDTO != null && mapMultiShapeDTO.shapeList != null)
            {
                foreach (MapMultiShapeEntryDTO entry in mapMultiShapeDTO.shapeList)
                {
                    LocationCollection ring = new LocationCollection();
                    foreach (PointDTO point in entry.ExteriorRing)
                    {
                        // PointDTO latitude goes first and longitude second, the same order
                        // Location's constructor takes.
                        ring.Add(new Location(point.latitude, point.longitude));
                    }
                    shape.Vertices.Add(ring);
                }
            }
            return shape;
        }

        #endregion

        #region Convert Service DTOs

        /// <summary>
        /// The whole shape is marked MultiPolygon and every entry Polygon, whatever the service
        /// sent. Each service ring becomes one entry, in the service's order.
        /// </summary>
        public static MapMultiShapeDTO ConvertServiceDTOtoLibSvDTO(Svc.MapMultiShapeDTO serviceDTO)
        {
            MapMultiShapeDTO libSvDTO = new MapMultiShapeDTO();
            libSvDTO.shapeType = MapMultiShapeType.MultiPolygon;
            libSvDTO.shapeList = new List<MapMultiShapeEntryDTO>();
            if (serviceDTO != null && serviceDTO.shapeList != null)
            {
                foreach (var serviceRing in serviceDTO.shapeList)
                {
                    MapMultiShapeEntryDTO entry = new MapMultiShapeEntryDTO();
                    entry.shapeType = MapMultiShapeType.Polygon;
                    entry.ExteriorRing = new List<PointDTO>();
                    foreach (Svc.PointDTO point in serviceRing)
                    {
                        // Points are copied into new client PointDTOs, so the result shares no
                        // point objects with the service DTO.
                        entry.ExteriorRing.Add(new PointDTO(point.latitude, point.longitude));
                    }
                    libSvDTO.shapeList.Add(entry);
                }
            }
            return libSvDTO;
        }

        /// <summary>
        /// Copies the north-west and south-east corners into the constructor in that order. The
        /// service box and both of its corners must be set.
        /// </summary>
        public static BoundingBoxDTO ConvertServiceBoundingBoxDTOtoLibSvDTO(Svc.BoundingBoxDTO serviceBoundingBox)
        {
            return new BoundingBoxDTO(serviceBoundingBox.northWest.latitude, serviceBoundingBox.northWest.longitude,
                serviceBoundingBox.southEast.latitude, serviceBoundingBox.southEast.longitude);
        }

        /// <summary>
        /// The input list must not be null, while a region with a null shape converts to an empty
        /// multi-shape. The output keeps the input's order, with one region per input region.
        /// </summary>
        public static List<RegionDTO> ConvertServiceRegionDTOListtoLibSvDTO(List<Svc.RegionDTO> serviceRegionList)
        {
            List<RegionDTO> regionList = new List<RegionDTO>();
            foreach (Svc.RegionDTO serviceRegion in serviceRegionList)
            {
                RegionDTO region = new RegionDTO();
                region.regionID = serviceRegion.regionID;
                region.name = serviceRegion.name;
                region.mapMultiShapeDTO = ConvertServiceDTOtoLibSvDTO(serviceRegion.mapMultiShapeDTO);
                region.centerLngX = serviceRegion.centerLngX;
                region.centerLatY = serviceRegion.centerLatY;
                region.boundingBox = ConvertServiceBoundingBoxDTOtoLibSvDTO(serviceRegion.boundingBox);
                regionList.Add(region);
            }
            return regionList;
        }

        #endregion
    }
}
