// Replaces the DistrBldr WCF service: the server's work behind each operation, computed from CensusData on every
// call (NetTopologySuite for the geometry). Payloads are packed with the project's CompressionManager and
// SerializationManager as the client unpacks them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.IO;
using PelvoZa.libSvCommonUtilities;
using PelvoZa.libSvUtilities;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    internal static class DistrBldrServer
    {
        /// <summary>
        /// Environment variable naming the folder that holds the cloud folders (CurrentPlans, ...)
        /// </summary>
        public const string cloudFolderVariable = "DISTRBLDR_CLOUD_FOLDER";
        public const string noShapesFound = "No shapes found";
        public const string districtNotInView = "DISTRICT NOT IN VIEW";

        #region Startup
        public static CensusGeometrySTO StartupGetCensusGeometry(DateTime fileDate)
        {
            // the client adds the root node itself, so its list holds one row more than the units sent
            CensusGeometrySTO sto = new CensusGeometrySTO { errorMessage = "", packedDataList = new byte[0], rowCount = CensusData.units.Count + 1 };
            if (fileDate < CensusData.dataDate)
            {
                CensusGeometryListDTO list = new CensusGeometryListDTO { censusGeometryList = new ObservableCollection<CensusGeometryDTO>() };
                foreach (CensusUnit unit in CensusData.units)
                {
                    list.censusGeometryList.Add(new CensusGeometryDTO { uogID = unit.uogID, parentUogID = unit.parentUogID, uogType = unit.layerID, layerID = unit.layerID, regionID = unit.uogID, doj00 = unit.doj00 });
                }
                sto.packedDataList = Pack(list);
            }
            return sto;
        }

        public static DistrictPlanTypeSTO StartupGetDistrictPlanTypes(DateTime fileDate)
        {
            DistrictPlanTypeSTO sto = new DistrictPlanTypeSTO { errorMessage = "", packedDataList = new byte[0] };
            if (fileDate < CensusData.dataDate)
            {
                sto.packedDataList = Pack(new DistrictPlanTypeListDTO { districtPlanTypeList = CensusData.districtPlanTypes });
            }
            return sto;
        }

        public static LayerSTO StartupGetLayers()
        {
            return new LayerSTO { errorMessage = "", layerList = CensusData.layers };
        }

        public static DataDictionarySTO GetLayerDataDictionary()
        {
            DataDictionarySTO sto = new DataDictionarySTO { errorMessage = "", dictionary = new ObservableCollection<DataDictionaryDTO>() };
            for (int d = 0; d < CensusData.dictionaryIDs.Length; d++)
            {
                sto.dictionary.Add(new DataDictionaryDTO { dictionaryID = CensusData.dictionaryIDs[d], layerID = CensusData.blockLayerID, name = CensusData.dictionaryNames[d] });
            }
            return sto;
        }
        #endregion

        #region Regions
        public static RegionIDsSTO GetRegionIDsInView(int layerID, double north, double east, double south, double west)
        {
            Envelope view = new Envelope(west, east, south, north);
            List<int> regionIDList = CensusData.GetLayerUnits(layerID).Where(u => u.shape.EnvelopeInternal.Intersects(view)).Select(u => u.uogID).ToList();
            return new RegionIDsSTO { errorMessage = "", layerID = layerID, compressedRegionIDList = Pack(regionIDList) };
        }

        public static RegionsShapesSTO GetRegionListShapes(double zoomLevel, int layerID, ObservableCollection<int> regionIDList)
        {
            List<RegionDTO> regionList = FindRegions(layerID, regionIDList).Select(ToRegionDTO).ToList();
            return new RegionsShapesSTO { errorMessage = "", layerID = layerID, compressedRegionList = Pack(regionList) };
        }

        /// <summary>
        /// One value per region and asked-for (source layer, dictionary) pair; the two CSV lists pair up by position
        /// </summary>
        public static LayerRegionsDataSTO GetRegionListData(int layerID, ObservableCollection<int> regionIDList, string layerIDList, string dictionaryIDList)
        {
            LayerRegionsDataSTO sto = new LayerRegionsDataSTO { errorMessage = "", layerID = layerID, regionsDataList = new ObservableCollection<RegionDataDTO>() };
            try
            {
                List<int[]> pairs = ReadPairs(layerIDList, dictionaryIDList);
                string layerName = CensusData.layers.First(l => l.layerid == layerID).layername;
                foreach (CensusUnit unit in FindRegions(layerID, regionIDList))
                {
                    foreach (int[] pair in pairs)
                    {
                        sto.regionsDataList.Add(new RegionDataDTO { regionID = unit.uogID, sourceLayerID = pair[0], dictionaryID = pair[1], dataValue = Sum(new[] { unit }, pair[1]), regionTypeLabel = layerName, label = unit.name });
                    }
                }
            }
            catch (Exception ex)
            {
                sto.errorMessage = ex.Message;
            }
            return sto;
        }

        public static RegionDataListSTO GetRegionDataList(int layerID, int regionID)
        {
            RegionDataListSTO sto = new RegionDataListSTO { errorMessage = "", regionDataList = new ObservableCollection<RegionDataNameAndValueDTO>() };
            CensusUnit unit = FindRegions(layerID, new[] { regionID }).FirstOrDefault();
            if (unit == null)
            {
                sto.errorMessage = "Region [" + regionID + "] not found in layer [" + layerID + "]";
                return sto;
            }
            sto.regionDataList.Add(new RegionDataNameAndValueDTO { name = "Name", value = unit.name });
            for (int d = 0; d < CensusData.dictionaryIDs.Length; d++)
            {
                sto.regionDataList.Add(new RegionDataNameAndValueDTO { name = CensusData.dictionaryNames[d], value = unit.values[d].ToString() });
            }
            return sto;
        }

        /// <summary>
        /// Shapes of a layer (PDF layers included) that reach into the box
        /// </summary>
        public static RegionShapesInViewSTO GetRegionShapesInView(RegionShapesInViewSTO request)
        {
            RegionShapesInViewSTO sto = new RegionShapesInViewSTO
            {
                errorMessage = "", insetLayerListIndex = request.insetLayerListIndex, layerID = request.layerID, zoomLevel = request.zoomLevel,
                north = request.north, south = request.south, east = request.east, west = request.west
            };
            Envelope view = new Envelope(request.west, request.east, request.south, request.north);
            List<RegionDTO> regionList = CensusData.GetLayerUnits(request.layerID).Where(u => u.shape.EnvelopeInternal.Intersects(view)).Select(ToRegionDTO).ToList();
            if (regionList.Count == 0)
            {
                sto.errorMessage = noShapesFound;
            }
            else
            {
                sto.compressedRegionList = Pack(regionList);
            }
            return sto;
        }
        #endregion

        #region Districts
        /// <summary>
        /// The build layer's units whose inside a lasso polygon, line or click point reaches
        /// </summary>
        public static ShapeUogIDsSTO GetShapeUogIDs(string wkt, int buildingLayerID, int districtID)
        {
            ShapeUogIDsSTO sto = new ShapeUogIDsSTO { errorMessage = "", districtID = districtID, uogidList = new ObservableCollection<int>() };
            Geometry selection;
            try
            {
                selection = new WKTReader().Read(wkt);
                if (!selection.IsValid)
                {
                    selection = GeometryFixer.Fix(selection);
                }
            }
            catch (Exception ex)
            {
                sto.errorMessage = "Unable to read the selected shape [" + wkt + "] : " + ex.Message;
                return sto;
            }
            foreach (CensusUnit unit in CensusData.GetLayerUnits(buildingLayerID))
            {
                if (unit.shape.EnvelopeInternal.Intersects(selection.EnvelopeInternal) && selection.Relate(unit.shape, "T********"))
                {
                    sto.uogidList.Add(unit.uogID);
                }
            }
            return sto;
        }

        public static DistrictShapeSTO GetDistrictShape(byte[] compressedShapeUogIDList, int districtID)
        {
            DistrictShapeSTO sto = new DistrictShapeSTO { errorMessage = "", districtID = districtID };
            try
            {
                FillDistrictShape(sto, Union(ReadUogIDs(compressedShapeUogIDList)));
            }
            catch (Exception ex)
            {
                sto.errorMessage = ex.Message;
            }
            return sto;
        }

        public static DistrictShapeClippedSTO GetDistrictShapeClipped(DistrictShapeClippedSTO request)
        {
            DistrictShapeClippedSTO sto = new DistrictShapeClippedSTO
            {
                districtID = request.districtID, clippedShapeID = request.clippedShapeID,
                north = request.north, south = request.south, east = request.east, west = request.west,
                districtShapeSTO = new DistrictShapeSTO { errorMessage = "", districtID = request.districtID }
            };
            try
            {
                Geometry view = CensusData.factory.ToGeometry(new Envelope(request.west, request.east, request.south, request.north));
                MultiPolygon clipped = Polygons(Union(ReadUogIDs(request.compressedShapeList)).Intersection(view));
                if (clipped.IsEmpty)
                {
                    sto.districtShapeSTO.errorMessage = districtNotInView;
                }
                else
                {
                    FillDistrictShape(sto.districtShapeSTO, clipped);
                }
            }
            catch (Exception ex)
            {
                sto.districtShapeSTO.errorMessage = ex.Message;
            }
            return sto;
        }

        public static DistrictDataSummarySTO GetDistrictDataSummary(int districtID, byte[] compressedShapeUogIDList, string sourceLayerIDList, string dictionaryIDList)
        {
            DistrictDataSummarySTO sto = new DistrictDataSummarySTO { errorMessage = "", districtID = districtID, districtDataSummaryList = new ObservableCollection<RegionDataDTO>() };
            try
            {
                List<CensusUnit> unitList = ReadUogIDs(compressedShapeUogIDList).Select(CensusData.GetUnit).ToList();
                foreach (int[] pair in ReadPairs(sourceLayerIDList, dictionaryIDList))
                {
                    sto.districtDataSummaryList.Add(new RegionDataDTO { regionID = districtID, sourceLayerID = pair[0], dictionaryID = pair[1], dataValue = Sum(unitList, pair[1]) });
                }
            }
            catch (Exception ex)
            {
                sto.errorMessage = ex.Message;
            }
            return sto;
        }

        /// <summary>
        /// As GetDistrictDataSummary, with one source layer for every table (dictionary) asked for
        /// </summary>
        public static DistrictDataSummarySTO GetACSDistrictDataSummary(int districtID, byte[] compressedRegionIDList, string sourceLayerID, string tableIDList)
        {
            int tableCount = (tableIDList ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length;
            return GetDistrictDataSummary(districtID, compressedRegionIDList, string.Join(",", Enumerable.Repeat(sourceLayerID, tableCount)), tableIDList);
        }
        #endregion

        #region Cloud files
        private static string CloudFolder()
        {
            string folder = Environment.GetEnvironmentVariable(cloudFolderVariable);
            return string.IsNullOrEmpty(folder) ? Path.Combine(AppContext.BaseDirectory, "DistrBldrCloud") : folder;
        }

        public static CloudFileInfoSTO GetCloudFileInfo(string directoryName)
        {
            CloudFileInfoSTO sto = new CloudFileInfoSTO { errorMessage = "", files = new ObservableCollection<FileInfoDTO>() };
            string folder = Path.Combine(CloudFolder(), directoryName);
            if (!Directory.Exists(folder))
            {
                sto.errorMessage = "Cloud folder [" + folder + "] not found";
                return sto;
            }
            foreach (string path in Directory.GetFiles(folder).OrderBy(p => p, StringComparer.Ordinal))
            {
                sto.files.Add(new FileInfoDTO { directoryName = directoryName, fileName = Path.GetFileName(path), isCompressed = IsCompressed(File.ReadAllBytes(path)) });
            }
            return sto;
        }

        public static CloudFileSTO GetCloudFile(FileInfoDTO fileInfo)
        {
            CloudFileSTO sto = new CloudFileSTO { errorMessage = "" };
            string directoryName = fileInfo.directoryName ?? "CurrentPlans";
            string path = Path.Combine(CloudFolder(), directoryName, Path.GetFileName(fileInfo.fileName ?? ""));
            if (!File.Exists(path))
            {
                sto.errorMessage = "Cloud file [" + fileInfo.fileName + "] not found";
                return sto;
            }
            sto.fileData = File.ReadAllBytes(path);
            sto.fileInfo = new FileInfoDTO { directoryName = directoryName, fileName = Path.GetFileName(path), isCompressed = IsCompressed(sto.fileData) };
            return sto;
        }

        // files stored compressed by CompressionManager (GZip) start with its magic bytes
        private static bool IsCompressed(byte[] data)
        {
            return data.Length > 2 && data[0] == 0x1f && data[1] == 0x8b;
        }
        #endregion

        #region Helpers
        private static byte[] Pack(object data)
        {
            return CompressionManager.Compress(SerializationManager.Serialize(data));
        }

        /// <summary>
        /// The comma separated uogIDs that the client compresses (CensusGeometryCondensed: blocks, whole VTDs and counties)
        /// </summary>
        private static List<int> ReadUogIDs(byte[] compressedList)
        {
            return CompressionManager.DecompressToString(compressedList)
                .Split(new[] { ',', '\r', '\n', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        }

        private static List<int[]> ReadPairs(string layerIDList, string dictionaryIDList)
        {
            int[] layerIDs = (layerIDList ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            int[] dictionaryIDs = (dictionaryIDList ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            if (layerIDs.Length != dictionaryIDs.Length)
            {
                throw new Exception("Source layer list [" + layerIDList + "] and dictionary list [" + dictionaryIDList + "] differ in length");
            }
            return layerIDs.Select((layerID, i) => new[] { layerID, dictionaryIDs[i] }).ToList();
        }

        private static string Sum(IEnumerable<CensusUnit> unitList, int dictionaryID)
        {
            int index = CensusData.GetDictionaryIndex(dictionaryID);
            return unitList.Sum(u => u.values[index]).ToString();
        }

        private static IEnumerable<CensusUnit> FindRegions(int layerID, IEnumerable<int> regionIDList)
        {
            Dictionary<int, CensusUnit> layerUnits = CensusData.GetLayerUnits(layerID).ToDictionary(u => u.uogID);
            foreach (int regionID in regionIDList)
            {
                CensusUnit unit;
                if (layerUnits.TryGetValue(regionID, out unit))
                {
                    yield return unit;
                }
            }
        }

        private static Geometry Union(List<int> uogIDList)
        {
            List<Geometry> shapes = uogIDList.Select(id => CensusData.GetUnit(id).shape).ToList();
            return shapes.Count == 0 ? CensusData.factory.CreateMultiPolygon() : CensusData.factory.BuildGeometry(shapes).Union();
        }

        private static MultiPolygon Polygons(Geometry geometry)
        {
            List<Polygon> polygons = new List<Polygon>();
            for (int i = 0; i < geometry.NumGeometries; i++)
            {
                Polygon polygon = geometry.GetGeometryN(i) as Polygon;
                if (polygon != null && !polygon.IsEmpty)
                {
                    polygons.Add(polygon);
                }
            }
            return CensusData.factory.CreateMultiPolygon(polygons.ToArray());
        }

        /// <summary>
        /// Shape, bounding box, a centre inside it, one bounding box per separate part and one per hole
        /// </summary>
        private static void FillDistrictShape(DistrictShapeSTO sto, Geometry shape)
        {
            MultiPolygon district = Polygons(shape);
            sto.mapMultiShapeDTOCompressed = Pack(ToMapMultiShape(district));
            sto.districtShapeBoundingBox = ToBoundingBox(district.EnvelopeInternal);
            sto.centerPoint = district.IsEmpty ? new PointDTO() : ToPoint(district.InteriorPoint.Coordinate);
            sto.districtSubShapeList = new ObservableCollection<BoundingBoxDTO>();
            sto.districtHolesList = new ObservableCollection<BoundingBoxDTO>();
            foreach (Polygon part in district.Geometries)
            {
                sto.districtSubShapeList.Add(ToBoundingBox(part.EnvelopeInternal));
                foreach (LinearRing hole in part.Holes)
                {
                    sto.districtHolesList.Add(ToBoundingBox(hole.EnvelopeInternal));
                }
            }
        }

        private static RegionDTO ToRegionDTO(CensusUnit unit)
        {
            Coordinate centre = unit.shape.InteriorPoint.Coordinate;
            return new RegionDTO { regionID = unit.uogID, name = unit.name, mapMultiShapeDTO = ToMapMultiShape(unit.shape), centerLngX = centre.X, centerLatY = centre.Y, boundingBox = ToBoundingBox(unit.shape.EnvelopeInternal) };
        }

        /// <summary>
        /// One point list per polygon ring (outer rings and holes) or per line
        /// </summary>
        private static MapMultiShapeDTO ToMapMultiShape(Geometry shape)
        {
            MapMultiShapeDTO dto = new MapMultiShapeDTO { shapeList = new ObservableCollection<ObservableCollection<PointDTO>>() };
            for (int i = 0; i < shape.NumGeometries; i++)
            {
                Polygon polygon = shape.GetGeometryN(i) as Polygon;
                List<LineString> lines = polygon != null ? new List<LineString> { polygon.ExteriorRing }.Concat(polygon.InteriorRings).ToList() : new List<LineString> { (LineString)shape.GetGeometryN(i) };
                foreach (LineString line in lines)
                {
                    dto.shapeList.Add(new ObservableCollection<PointDTO>(line.Coordinates.Select(ToPoint)));
                }
            }
            return dto;
        }

        private static PointDTO ToPoint(Coordinate c)
        {
            return new PointDTO { latitude = c.Y, longitude = c.X };
        }

        private static BoundingBoxDTO ToBoundingBox(Envelope e)
        {
            if (e.IsNull)
            {
                return new BoundingBoxDTO { northWest = new PointDTO(), southEast = new PointDTO() };
            }
            return new BoundingBoxDTO { northWest = new PointDTO { latitude = e.MaxY, longitude = e.MinX }, southEast = new PointDTO { latitude = e.MinY, longitude = e.MaxX } };
        }
        #endregion
    }
}
