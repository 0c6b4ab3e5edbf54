/*
 * Converts a district plan to and from the KML object model used for plan files. BuildKML walks
 * districts 1 through districtCount and writes one placemark per district that has shape rings: a
 * style, ExtendedData flags, bounding boxes, a center point and one polygon per ring. ExtractKML
 * reads the same layout back into the existing districtList entries, and it pushes nonzero target
 * populations into SummaryDataGridManager. Coordinates are written as invariant-culture
 * "longitude,latitude" text rounded to five decimals. Import parses them back with the invariant
 * culture, and BuildBoundingBox reorders box corners along the way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Maps.MapControl;
using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.libSvOpenDistricts.SummaryDataGrid;
using PelvoZa.libSvKMZ.KML;
using System.Windows;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvDTO;
using PelvoZa.libSvOpenDistricts.PDF;
using PointDTO = PelvoZa.ServiceConn.DistrBldrSvcRef.PointDTO;
using BoundingBoxDTO = PelvoZa.ServiceConn.DistrBldrSvcRef.BoundingBoxDTO;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    // code to populate data contract from our bit bucket
    public static class DistrictPlanDataContract
    {
        /// <summary>
        /// Custom numeric format with five optional decimal places, so values are rounded to five
        /// decimals with no trailing zeros; for example -97.123456 becomes "-97.12346" and 30.25
        /// stays "30.25".
        /// </summary>
        const string LatLongFormatString = "####.#####";

        /// <summary>
        /// Builds a kml root holding a single kmlDocument whose header carries the plan name,
        /// description, type and district count, and whose Placemark array has one slot per
        /// district.
        /// </summary>
        public static kml BuildKML(DistrictPlan districtPlan)
        {
            kml kmlElement = new kml();
            kmlElement.Items = new kmlDocument[1];
            kmlElement.Items[0] = new kmlDocument();
            kmlElement.Items[0].name = districtPlan.districtPlanName;
            kmlElement.Items[0].atomAuthor = new kmlDocumentAtomAuthor();
            kmlElement.Items[0].atomAuthor.name = "Example Legislature - MyDistrictBuilder";
            kmlElement.Items[0].atomLink = new kmlDocumentAtomLink();
            kmlElement.Items[0].atomLink.href = "http://www.redistricting.example";
            kmlElement.Items[0].description = districtPlan.districtPlanDescription;
            // The count is stored as text; ExtractKML and ExtractPlanInfo read it back with
            // int.Parse, so it must stay a plain integer string.
            kmlElement.Items[0].NumberofDistricts = districtPlan.districtCount.ToString();
            kmlElement.Items[0].plantype = districtPlan.districtPlanTypeName;
            // Placemarks are stored by position districtID - 1, so district 1 goes in slot 0 and
            // district N in slot N - 1.
            kmlElement.Items[0].Placemark = new kmlDocumentPlacemark[districtPlan.districtCount];
            // District IDs are 1-based and run up to districtCount inclusive, so districtList must
            // hold an entry for every index from 1 to districtCount.
            for (int districtID = 1; districtID <= districtPlan.districtCount; districtID++)
            {
                int shapeCount = districtPlan.districtList[districtID].districtMultiMapShape.Vertices.Count;
                // A district with no rings gets no placemark, and its slot in the Placemark array
                // is left null.
                if (shapeCount > 0) { 
                    kmlDocumentPlacemark placemark = new kmlDocumentPlacemark();

                    // The placemark name is just the numeric district ID; ExtractKML parses it
                    // back with int.Parse to find the district.
                    placemark.name = districtID.ToString();

                    placemark.open = "0";

                    placemark.description = "<![CDATA[<b>2010 Census Redistricting Data</b><br/>]]>";

                    placemark.Style = new kmlDocumentPlacemarkStyle[1];
                    placemark.Style[0] = new kmlDocumentPlacemarkStyle();
                    placemark.Style[0].LineStyle = new kmlDocumentPlacemarkStyleLineStyle[1];
                    placemark.Style[0].LineStyle[0] = new kmlDocumentPlacemarkStyleLineStyle();
                    placemark.Style[0].LineStyle[0].color = "5f000000";
                    placemark.Style[0].LineStyle[0].width = "2";
                    placemark.Style[0].PolyStyle = new kmlDocumentPlacemarkStylePolyStyle[1];
                    placemark.Style[0].PolyStyle[0] = new kmlDocumentPlacemarkStylePolyStyle();
                    placemark.Style[0].PolyStyle[0].fill = "1";
                    // Fill color comes from the district's index, so a district is written with
                    // the same color each time it is exported.
                    placemark.Style[0].PolyStyle[0].color = DistrictColors.GetColorFromIndex(districtID).ToString();
                    placemark.Style[0].PolyStyle[0].outline = "1";
                    placemark.Style[0].IconStyle = new kmlDocumentPlacemarkStyleIconStyle();
                    placemark.Style[0].IconStyle.Icon = " ";

                    placemark.ExtendedData = new kmlDocumentPlacemarkExtendedData();
                    placemark.ExtendedData.hasHole = districtPlan.districtList[districtID].hasHole;
                    placemark.ExtendedData.isLocked = districtPlan.districtList[districtID].isLocked;
                    placemark.ExtendedData.isSelected = districtPlan.districtList[districtID].isSelected;
                    placemark.ExtendedData.isContiguous = districtPlan.districtList[districtID].isContiguous;
                    // Target population is read from the summary grid; on import a value of 0 is
                    // treated as "not specified" and the grid default is kept.
                    placemark.ExtendedData.targetPopulation = SummaryDataGridManager.GetTargetPopulation(districtID);
                    placemark.ExtendedData.latLonAltBox = new kmlLatLonAltBox();
                    // The district's bounding box is written as north/west from the northWest
                    // corner and south/east from the southEast corner, which BuildBoundingBox
                    // rebuilds on import.
                    placemark.ExtendedData.latLonAltBox.north = districtPlan.districtList[districtID].boundingBox.northWest.latitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture);
                    placemark.ExtendedData.latLonAltBox.west  = districtPlan.districtList[districtID].boundingBox.northWest.longitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture);
                    placemark.ExtendedData.latLonAltBox.south = districtPlan.districtList[districtID].boundingBox.southEast.latitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture);
                    placemark.ExtendedData.latLonAltBox.east  = districtPlan.districtList[districtID].boundingBox.southEast.longitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture);
                    placemark.ExtendedData.centerPoint = new kmlPoint();
                    // Written as exactly two comma-separated values, longitude first; ExtractKML
                    // rejects a center point that does not split into two parts.
                    placemark.ExtendedData.centerPoint.coordinates = districtPlan.districtList[districtID].centerPoint.longitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture) + "," + districtPlan.districtList[districtID].centerPoint.latitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture);
                    // Each sub-shape gets only its bounding box; on import these become metadata
                    // entries with the straggler icon.
                    if (districtPlan.districtList[districtID].subShapeMetadataList.Count > 0)
                    {
                        placemark.ExtendedData.SubShapeList = new kmlDocumentPlacemarkExtendedDataSubShapeList[districtPlan.districtList[districtID].subShapeMetadataList.Count];
                        int i = 0;
                        foreach (DistrictSubShapeMetadata subShapeInfo in districtPlan.districtList[districtID].subShapeMetadataList)
                        {
                            placemark.ExtendedData.SubShapeList[i] = new kmlDocumentPlacemarkExtendedDataSubShapeList();
                            placemark.ExtendedData.SubShapeList[i].latLonAltBox = new kmlLatLonAltBox();
                            placemark.ExtendedData.SubShapeList[i].latLonAltBox.north = subShapeInfo.boundingBox.northWest.latitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture);
                            placemark.ExtendedData.SubShapeList[i].latLonAltBox.west = subShapeInfo.boundingBox.northWest.longitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture);
                            placemark.ExtendedData.SubShapeList[i].latLonAltBox.south = subShapeInfo.boundingBox.southEast.latitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture);
                            placemark.ExtendedData.SubShapeList[i].latLonAltBox.east = subShapeInfo.boundingBox.southEast.longitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture);
                            i++;
                        }
                    }
                    // Hole boxes use the same list element type as sub-shapes but go into
                    // holeList, which import maps to the hole icon.
                    if (districtPlan.districtList[districtID].subShapeHoleMetadataList.Count > 0)
                    {
                        placemark.ExtendedData.holeList = new kmlDocumentPlacemarkExtendedDataSubShapeList[districtPlan.districtList[districtID].subShapeHoleMetadataList.Count];
                        int i = 0;
                        foreach (DistrictSubShapeMetadata subShapeInfo in districtPlan.districtList[districtID].subShapeHoleMetadataList)
                        {
                            placemark.ExtendedData.holeList[i] = new kmlDocumentPlacemarkExtendedDataSubShapeList();
                            placemark.ExtendedData.holeList[i].latLonAltBox = new kmlLatLonAltBox();
                            placemark.ExtendedData.holeList[i].latLonAltBox.north = subShapeInfo.boundingBox.northWest.latitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture);
                            placemark.ExtendedData.holeList[i].latLonAltBox.west = subShapeInfo.boundingBox.northWest.longitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture);
                            placemark.ExtendedData.holeList[i].latLonAltBox.south = subShapeInfo.boundingBox.southEast.latitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture);
                            placemark.ExtendedData.holeList[i].latLonAltBox.east = subShapeInfo.boundingBox.southEast.longitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture);
                            i++;
                        }
                    }

                    // The array is sized by ring count, but only element 0 is created here, and it
                    // receives every ring as a separate polygon.
                    placemark.MultiGeometry = new kmlDocumentPlacemarkMultiGeometry[shapeCount];
                    int shape = 0;
                    placemark.MultiGeometry[shape] = new kmlDocumentPlacemarkMultiGeometry();

                    placemark.MultiGeometry[shape].Polygon = new kmlDocumentPlacemarkMultiGeometryPolygon[districtPlan.districtList[districtID].districtMultiMapShape.Vertices.Count];
                    int polygonIndex = 0;
                    // Each ring becomes the outer boundary of its own polygon, and inner
                    // boundaries are not written; import turns each polygon back into one ring.
                    foreach (LocationCollection ring in districtPlan.districtList[districtID].districtMultiMapShape.Vertices)
                    {
                        List<string> coords = new List<string>();
                        foreach (Location p in ring)
                        {
                            // Each point becomes "lon,lat" and points are joined with single
                            // spaces, for example "-97.5,30.25 -97.4,30.3"; import splits on the
                            // space and then on the comma.
                            coords.Add(p.Longitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture) + "," + p.Latitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture));
                        }

                        placemark.MultiGeometry[shape].Polygon[polygonIndex] = new kmlDocumentPlacemarkMultiGeometryPolygon();
                        placemark.MultiGeometry[shape].Polygon[polygonIndex].outerBoundaryIs = new kmlDocumentPlacemarkMultiGeometryPolygonOuterBoundaryIs();
                        placemark.MultiGeometry[shape].Polygon[polygonIndex].outerBoundaryIs.linearRing = new kmlDocumentPlacemarkMultiGeometryPolygonOuterBoundaryIsLinearRing();
                        placemark.MultiGeometry[shape].Polygon[polygonIndex].outerBoundaryIs.linearRing.coordinates = String.Join(" ", coords);
                        polygonIndex++;
                    }

                    placemark.MultiGeometry[shape].Point = new kmlPoint[1];
                    placemark.MultiGeometry[shape].Point[0] = new kmlPoint();
                    // This point carries a third altitude value of 0 and is labelled "d=" plus the
                    // ID; ExtractKML reads only the polygons from MultiGeometry, not this point.
                    placemark.MultiGeometry[shape].Point[0].coordinates = districtPlan.districtList[districtID].centerPoint.longitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture) + "," + districtPlan.districtList[districtID].centerPoint.latitude.ToString(LatLongFormatString, CultureInfo.InvariantCulture) + ",0"; ;
                    placemark.MultiGeometry[shape].Point[0].name = "d=" + districtID.ToString();

                    kmlElement.Items[0].Placemark[districtID - 1] = placemark;
                }
            }
            return kmlElement;
       }

        /// <summary>
        /// Reads only the header fields of the first document, leaving the DTO at its defaults when
        /// the kml, its Items or the first item is missing.
        /// </summary>
        public static DistrictPlanInfoDTO ExtractPlanInfo(kml newKml)
        {
            DistrictPlanInfoDTO dto = new DistrictPlanInfoDTO();
            if (newKml != null)
            {
                if (newKml.Items != null)
                {
                    if (newKml.Items.Length > 0)
                    {
                        dto.planName = newKml.Items[0].name;
                        // int.Parse throws if NumberofDistricts is absent or not an integer, so a
                        // document with items but no count fails here.
                        dto.districtCount = int.Parse(newKml.Items[0].NumberofDistricts);
                        // The plan type text is used as both the ID and the display name, matching
                        // how ExtractKML sets districtPlanTypeID.
                        dto.planTypeID = newKml.Items[0].plantype;
                        dto.planTypeName = newKml.Items[0].plantype;
                    }
                }
            }
            return dto;
        }

        /// <summary>
        /// Fills an existing plan from parsed KML: first the header fields, then every placemark
        /// into districtList[ID]. Missing required pieces throw an Exception with a message naming
        /// the problem and the district. Districts processed before a failure keep their new
        /// values.
        /// </summary>
        public static bool ExtractKML(this DistrictPlan districtPlan, kml newKml)
        {
            // Only Items being null is checked; the first item is then read directly, so an empty
            // Items array would fail on the indexer.
            if (newKml.Items == null)
            {
                throw new Exception("Unable to parse items from KML file");
            }

            // initialize to blank
            if (newKml.Items[0].name == null)
            {
                districtPlan.districtPlanName = "";
            }
            else
            {
                districtPlan.districtPlanName = newKml.Items[0].name;
            }

            // Name and description fall back to empty strings, but a missing plan type or district
            // count is treated as an invalid file.
            if (newKml.Items[0].plantype == null)
            {
                throw new Exception("Invalid KML file format - unable to parse plan type");
            }
            districtPlan.districtPlanTypeName = newKml.Items[0].plantype;
            // The type name doubles as the type ID, as in ExtractPlanInfo.
            districtPlan.districtPlanTypeID = districtPlan.districtPlanTypeName;

            // initialize to blank
            if (newKml.Items[0].description == null)
            {
                districtPlan.districtPlanDescription = "";
            }
            else
            {
                districtPlan.districtPlanDescription = newKml.Items[0].description;
            }

            if (newKml.Items[0].NumberofDistricts == null)
            {
                throw new Exception("Invalid KML file format - unable to parse district count");
            }
            // Any parse failure, such as "ten" or an out-of-range number, is rethrown as a format
            // message, and the original exception is not attached.
            try
            {
                districtPlan.districtCount = int.Parse(newKml.Items[0].NumberofDistricts);
            }
            catch
            {
                throw new Exception("Invalid KML file format - unable to convert district count to a number");
            }

            // With no placemarks the header fields are already applied, so the user is told and an
            // empty plan is still reported as loaded.
            if (newKml.Items[0].Placemark == null)
            {
                MessageBox.Show("There are no districts defined in this file, empty plan loaded");
                return true;
            }
            foreach (kmlDocumentPlacemark placemark in newKml.Items[0].Placemark)
            {
                // The placemark name must be the integer district ID, as BuildKML writes it; the
                // ID is used directly as the districtList index.
                int districtID = int.Parse(placemark.name);

                // The entry districtList[districtID] must already exist; only its properties are
                // replaced here.
                districtPlan.districtList[districtID].districtID = districtID;
                districtPlan.districtList[districtID].displayName = districtID.ToString();
                districtPlan.districtList[districtID].hasHole = false;
                districtPlan.districtList[districtID].isSelected = false;
                districtPlan.districtList[districtID].isLocked = false;
                districtPlan.districtList[districtID].isContiguous = true;
                // Each district is reset to defaults before ExtendedData is checked, so a district
                // whose load throws is left in this reset state rather than its old one.
                districtPlan.districtList[districtID].boundingBox = BuildBoundingBox("0.0", "0.0", "0.0", "0.0");
                districtPlan.districtList[districtID].centerPoint = new PointDTO();
                districtPlan.districtList[districtID].centerPoint.latitude = 1.0;
                districtPlan.districtList[districtID].centerPoint.longitude = -1.0;
                districtPlan.districtList[districtID].subShapeMetadataList = new List<DistrictSubShapeMetadata>();
                districtPlan.districtList[districtID].subShapeHoleMetadataList = new List<DistrictSubShapeMetadata>();

                districtPlan.districtList[districtID].districtMultiMapShape = new MapMultiGeometry();
                districtPlan.districtList[districtID].districtMultiMapShape.Vertices = new List<LocationCollection>();
                districtPlan.districtList[districtID].mapMultiShapeDTO = new libSvDTO.MapMultiShapeDTO();

                if (placemark.ExtendedData == null)
                {
                    throw new Exception("District [" + districtID.ToString() + "] has no extendedData, cannot load KML file");
                }

                // this will become part of the quality checking information
                districtPlan.districtList[districtID].hasHole = placemark.ExtendedData.hasHole;
                districtPlan.districtList[districtID].isSelected = placemark.ExtendedData.isSelected;
                districtPlan.districtList[districtID].isLocked = placemark.ExtendedData.isLocked;
                districtPlan.districtList[districtID].isContiguous = placemark.ExtendedData.isContiguous;

                // Zero means no target was stored, so SetTargetPopulation is only called for
                // nonzero values.
                Int32 targetPopulation = placemark.ExtendedData.targetPopulation;
                if (0 == targetPopulation)
                {
                    // nothing specified, just leave the default target population
                }
                else
                {
                    SummaryDataGridManager.SetTargetPopulation(districtID, targetPopulation);
                }

                // build boundingbox
                if (placemark.ExtendedData.latLonAltBox == null)
                {
                    throw new Exception("District [" + districtID.ToString() + "] has no boundingBox, cannot load KML file");
                }
                // The four box strings are parsed with the invariant culture, so a malformed value
                // throws a FormatException from double.Parse.
                districtPlan.districtList[districtID].boundingBox = BuildBoundingBox(placemark.ExtendedData.latLonAltBox.north,
                                placemark.ExtendedData.latLonAltBox.west,
                                placemark.ExtendedData.latLonAltBox.south,
                                placemark.ExtendedData.latLonAltBox.east);

                if (placemark.ExtendedData.centerPoint == null)
                {
                    throw new Exception("District [" + districtID.ToString() + "] has no centerpoint, cannot load KML file");
                }
                // The center point must be exactly "lon,lat"; an altitude part like the ",0" on
                // the MultiGeometry point would give three parts and be rejected.
                string[] split = placemark.ExtendedData.centerPoint.coordinates.Split(new char[] { ',' });
                if (split.Length != 2)
                {
                    throw new Exception("District [" + districtID.ToString() + "] has an invalid centerpoint, cannot load KML file");
                }
                districtPlan.districtList[districtID].centerPoint.longitude = double.Parse(split[0], CultureInfo.InvariantCulture);
                districtPlan.districtList[districtID].centerPoint.latitude = double.Parse(split[1], CultureInfo.InvariantCulture);

                // Sub-shape and hole boxes are optional and are appended to the lists created
                // fresh during the reset above.
                if (placemark.ExtendedData.SubShapeList != null)
                {
                    foreach (kmlDocumentPlacemarkExtendedDataSubShapeList subShape in placemark.ExtendedData.SubShapeList)
                    {
                        districtPlan.districtList[districtID].subShapeMetadataList.Add(BuildMetaData(subShape.latLonAltBox.north,
                                                    subShape.latLonAltBox.west,
                                                    subShape.latLonAltBox.south,
                                                    subShape.latLonAltBox.east,
                                                    "Images/IconDistrictStraggler.jpg"));
                    }
                }

                if (placemark.ExtendedData.holeList != null)
                {
                    foreach (kmlDocumentPlacemarkExtendedDataSubShapeList hole in placemark.ExtendedData.holeList)
                    {
                        districtPlan.districtList[districtID].subShapeHoleMetadataList.Add(BuildMetaData(hole.latLonAltBox.north,
                                                    hole.latLonAltBox.west,
                                                    hole.latLonAltBox.south,
                                                    hole.latLonAltBox.east,
                                                    "Images/IconDistrictHole.jpg"));
                    }
                }

                // build MultiGeometry
                if (placemark.MultiGeometry != null)
                {
                    // note that we only load MultiGeometry, not simple Geometry

                    // note we only load MultiGeometry shapes as Polygons, we can support GeometryCollection, LineString,
                    // LinearRing, MultiLineString, MultiPoint, MultiPolygon, or Point when we have to
                    districtPlan.districtList[districtID].mapMultiShapeDTO.shapeType = MapMultiShapeType.MultiPolygon;
                    // The shape list and Vertices are only filled here; a placemark without
                    // MultiGeometry never gets past the checks below.
                    districtPlan.districtList[districtID].mapMultiShapeDTO.shapeList = new List<MapMultiShapeEntryDTO>();
                    // Every MultiGeometry element must have polygons, and each polygon contributes
                    // one ring to both Vertices and the DTO shape list, in file order.
                    foreach (kmlDocumentPlacemarkMultiGeometry multiGeometry in placemark.MultiGeometry)
                    {
                        // work with multigeometry here
                        if (multiGeometry.Polygon == null)
                        {
                            throw new Exception("District [" + districtID.ToString() + "] has no polygon in its shape, cannot load KML file");
                        }
                        foreach (kmlDocumentPlacemarkMultiGeometryPolygon polygon in multiGeometry.Polygon)
                        {
                            // work with multi-geometry here
                            MapMultiShapeEntryDTO shape = new MapMultiShapeEntryDTO();
                            shape.shapeType = MapMultiShapeType.Polygon;
                            shape.ExteriorRing = new List<PelvoZa.libSvDTO.PointDTO>();

                            // build up the multimap shape
                            LocationCollection mapShape = new LocationCollection();
                            // Only the outer boundary is read. A double space or a trailing space
                            // in the coordinate string yields an empty pair, and the parse below
                            // then throws.
                            string coordString = polygon.outerBoundaryIs.linearRing.coordinates;
                            string[] coordPairs = coordString.Split(new char[] { ' ' });
                            foreach (string coordPair in coordPairs)
                            {
                                // Each pair is "longitude,latitude"; any third value such as an
                                // altitude is ignored, and a pair without a comma throws on
                                // lonLat[1].
                                string[] lonLat = coordPair.Split(new char[] { ',' });
                                double longitude = double.Parse(lonLat[0], CultureInfo.InvariantCulture);
                                double latitude = double.Parse(lonLat[1], CultureInfo.InvariantCulture);
                                Location location = new Location(latitude, longitude);
                                mapShape.Add(location);

                                // The same point goes into the map ring as a Location and into the
                                // DTO exterior ring, both built with latitude first.
                                shape.ExteriorRing.Add(new PelvoZa.libSvDTO.PointDTO(latitude, longitude));
                            }
                            districtPlan.districtList[districtID].districtMultiMapShape.Vertices.Add(mapShape);
                            districtPlan.districtList[districtID].mapMultiShapeDTO.shapeList.Add(shape);
                        }
                    }
                }
                else if (placemark.Polygon != null)
                {
                    // A placemark holding a bare Polygon instead of MultiGeometry is refused with
                    // its own message.
                    throw new Exception("Import polygon not implemented");
                }
                else
                {
                    throw new Exception("Unknown geometry in file, cannot load KML file");
                }
            }
            return true;
        }

        /// <summary>
        /// Wraps one bounding box with the icon path the UI uses for a sub-shape or hole marker.
        /// </summary>
        private static DistrictSubShapeMetadata BuildMetaData(string north, string west, string south, string east, string icon)
        {
            DistrictSubShapeMetadata metaData = new DistrictSubShapeMetadata();
            metaData.boundingBox = BuildBoundingBox(north, west, south, east);
            metaData.uriString = icon;
            return metaData;
        }

        /// <summary>
        /// Parses four invariant-culture strings into a box, then reorders the corners so northWest
        /// is the west and north edge. For example north "30", south "35", west "-97", east "-98"
        /// become northWest (35, -98) and southEast (30, -97).
        /// </summary>
        private static BoundingBoxDTO BuildBoundingBox(string north, string west, string south, string east)
        {
            BoundingBoxDTO boundingBox = new BoundingBoxDTO();
            boundingBox.northWest = new PointDTO();
            boundingBox.northWest.latitude = double.Parse(north, CultureInfo.InvariantCulture);
            boundingBox.northWest.longitude = double.Parse(west, CultureInfo.InvariantCulture);
            boundingBox.southEast = new PointDTO();
            boundingBox.southEast.latitude = double.Parse(south, CultureInfo.InvariantCulture);
            boundingBox.southEast.longitude = double.Parse(east, CultureInfo.InvariantCulture);

            // normalize coordinates from unknown clients
            double temp;
            // Swaps the longitudes when west is greater than east, so northWest.longitude is never
            // greater than southEast.longitude.
            if (boundingBox.northWest.longitude > boundingBox.southEast.longitude)
            {
                temp = boundingBox.southEast.longitude;
                boundingBox.southEast.longitude = boundingBox.northWest.longitude;
                boundingBox.northWest.longitude = temp;
            }
            // Swaps the latitudes when north is less than south, so northWest.latitude is never
            // less than southEast.latitude.
            if (boundingBox.northWest.latitude < boundingBox.southEast.latitude)
            {
                temp = boundingBox.southEast.latitude;
                boundingBox.southEast.latitude = boundingBox.northWest.latitude;
                boundingBox.northWest.latitude = temp;
            }

            return boundingBox;
        }

        /// <summary>
        /// Takes latitude first and then longitude, the reverse of the "lon,lat" order used in the
        /// KML coordinate strings.
        /// </summary>
        private static Location BuildPoint(string lat, string lon)
        {
            return new Location(double.Parse(lat, CultureInfo.InvariantCulture), double.Parse(lon, CultureInfo.InvariantCulture));
        }
    }
}
