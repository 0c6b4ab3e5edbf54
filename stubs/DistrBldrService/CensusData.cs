// Replaces the DistrBldr WCF service: the census data behind its answers, generated in code and the same every run.
// Counties in a 6 x 6 grid over the state's bounding box, each split into 2 x 2 VTDs, each into 3 x 3 census blocks;
// the PDF layers (shorelines, expressways, major highways) are a few lines.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NetTopologySuite.Geometries;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    /// <summary>
    /// A census unit (block, VTD or county) or a line of a PDF layer; uogID is its index in the census geometry
    /// list (the root is 0) and also its region ID
    /// </summary>
    internal class CensusUnit
    {
        public int uogID;
        public int parentUogID;
        public int layerID;
        public string name;
        public string doj00;
        public Geometry shape;
        public long[] values;
    }

    internal static class CensusData
    {
        #region Constants
        public const int blockLayerID = 0;
        public const int vtdLayerID = 1;
        public const int countyLayerID = 2;
        public const int totalPopulation = 18801310;
        public const double north = 31, south = 24.5, west = -87.6, east = -80;

        public const int countyRows = 6, countyColumns = 6, vtdsPerSide = 2, blocksPerSide = 3;
        private const int blockRows = countyRows * vtdsPerSide * blocksPerSide;
        private const int blockColumns = countyColumns * vtdsPerSide * blocksPerSide;

        // the census geometry's data date: a client cache as new as this is current
        public static readonly DateTime dataDate = new DateTime(2011, 4, 1);

        public static readonly int[] dictionaryIDs = { 148077, 148078, 148079, 148080 };
        public static readonly string[] dictionaryNames = { "Total Population", "Voting Age Population", "Black Population", "Hispanic Population" };
        #endregion

        #region Data
        public static readonly GeometryFactory factory = new GeometryFactory();

        /// <summary>
        /// Index i holds uogID i + 1: counties, then VTDs, then blocks
        /// </summary>
        public static readonly List<CensusUnit> units = new List<CensusUnit>();

        /// <summary>
        /// Lines of layers 3 (shorelines), 4 (expressways) and 5 (major highways)
        /// </summary>
        public static readonly List<CensusUnit> lines = new List<CensusUnit>();

        public static readonly ObservableCollection<LayerDTO> layers = new ObservableCollection<LayerDTO>
        {
            NewLayer(0, "Census Blocks", "BLK", false, true, true, 1, "GRAY", 10, 21),
            NewLayer(1, "Voting Districts", "VTD", true, true, true, 2, "GREEN", 8, 21),
            NewLayer(2, "Counties", "CTY", true, true, true, 3, "BLACK", 5, 21),
            NewLayer(3, "Shorelines", "SHR", false, false, false, 4, "BLUE", 1, 21),
            NewLayer(4, "Expressways", "EXP", false, false, false, 5, "RED", 1, 21),
            NewLayer(5, "Major Highways", "HWY", false, false, false, 6, "RED", 1, 21)
        };

        public static readonly ObservableCollection<DistrictPlanTypeDTO> districtPlanTypes = new ObservableCollection<DistrictPlanTypeDTO>
        {
            new DistrictPlanTypeDTO { districtPlanTypeID = "HOUSE", displayName = "State House", districtCount = 120 },
            new DistrictPlanTypeDTO { districtPlanTypeID = "SENATE", displayName = "State Senate", districtCount = 40 },
            new DistrictPlanTypeDTO { districtPlanTypeID = "CONGRESS", displayName = "Congress", districtCount = 27 }
        };

        static CensusData()
        {
            BuildUnits();
            BuildPopulation();
            BuildLines();
        }
        #endregion

        #region Lookup
        public static CensusUnit GetUnit(int uogID)
        {
            if (uogID < 1 || uogID > units.Count)
            {
                throw new Exception("Unknown census unit [" + uogID + "]");
            }
            return units[uogID - 1];
        }

        public static IEnumerable<CensusUnit> GetLayerUnits(int layerID)
        {
            foreach (CensusUnit unit in (layerID > countyLayerID ? lines : units))
            {
                if (unit.layerID == layerID)
                {
                    yield return unit;
                }
            }
        }

        public static int GetDictionaryIndex(int dictionaryID)
        {
            int index = Array.IndexOf(dictionaryIDs, dictionaryID);
            if (index < 0)
            {
                throw new Exception("Unknown data dictionary [" + dictionaryID + "]");
            }
            return index;
        }
        #endregion

        #region Generation
        private static LayerDTO NewLayer(int id, string name, string abbr, bool isConfig, bool isBuild, bool isDisplay, int order, string color, double zoomMin, double zoomMax)
        {
            return new LayerDTO
            {
                layerid = id, layername = name, layerabbr = abbr, isConfigLayer = isConfig, isBuildLayer = isBuild,
                isDisplayLayer = isDisplay, displayOrder = order, defaultstrokecolor = color, defaultfillcolor = "TRANSPARENT",
                zoommin = zoomMin, zoommax = zoomMax, isStoreInMemory = false, isGraphLayer = false, isFindLayer = false
            };
        }

        // grid lines are computed from their index only, so neighbouring units share exactly the same edge
        private static double Lat(int blockRow) { return south + blockRow * (north - south) / blockRows; }
        private static double Lon(int blockColumn) { return west + blockColumn * (east - west) / blockColumns; }

        private static Polygon Box(int row, int column, int size)
        {
            return (Polygon)factory.ToGeometry(new Envelope(Lon(column), Lon(column + size), Lat(row), Lat(row + size)));
        }

        private static CensusUnit AddUnit(int parentUogID, int layerID, string name, string doj00, Geometry shape)
        {
            CensusUnit unit = new CensusUnit { uogID = units.Count + 1, parentUogID = parentUogID, layerID = layerID, name = name, doj00 = doj00, shape = shape, values = new long[dictionaryIDs.Length] };
            units.Add(unit);
            return unit;
        }

        private static void BuildUnits()
        {
            int vtdSize = blocksPerSide, countySize = vtdsPerSide * blocksPerSide;
            List<int[]> vtdCells = new List<int[]>();

            // counties (uogID 1..36), numbered from the north-west corner
            for (int cr = countyRows - 1; cr >= 0; cr--)
                for (int cc = 0; cc < countyColumns; cc++)
                    AddUnit(0, countyLayerID, "County " + (units.Count + 1), " ", Box(cr * countySize, cc * countySize, countySize));

            // VTDs (uogID 37..180)
            int countyCount = units.Count;
            for (int county = 1; county <= countyCount; county++)
            {
                Envelope e = GetUnit(county).shape.EnvelopeInternal;
                int row0 = (int)Math.Round((e.MinY - south) / (north - south) * blockRows), col0 = (int)Math.Round((e.MinX - west) / (east - west) * blockColumns);
                int number = 1;
                for (int vr = vtdsPerSide - 1; vr >= 0; vr--)
                    for (int vc = 0; vc < vtdsPerSide; vc++, number++)
                    {
                        int row = row0 + vr * vtdSize, col = col0 + vc * vtdSize;
                        AddUnit(county, vtdLayerID, "VTD " + county + "-" + number, " ", Box(row, col, vtdSize));
                        vtdCells.Add(new int[] { row, col, county, number });
                    }
            }

            // census blocks (uogID 181..1476); DOJ id: 12, county FIPS (odd), tract and block number - 15 digits
            int vtdUogID = countyCount;
            foreach (int[] cell in vtdCells)
            {
                vtdUogID++;
                int number = 1;
                for (int br = blocksPerSide - 1; br >= 0; br--)
                    for (int bc = 0; bc < blocksPerSide; bc++, number++)
                    {
                        string doj = "12" + (cell[2] * 2 - 1).ToString("000") + (cell[3] * 100).ToString("000000") + (1000 + number).ToString("0000");
                        AddUnit(vtdUogID, blockLayerID, doj, doj, Box(cell[0] + br, cell[1] + bc, 1));
                    }
            }
        }

        /// <summary>
        /// Block counts from integer weights (denser around four cities), scaled so that the blocks add up to
        /// totalPopulation; VTDs and counties hold the sums of their blocks
        /// </summary>
        private static void BuildPopulation()
        {
            int[][] cities = { new int[] { 7, 35 }, new int[] { 19, 24 }, new int[] { 22, 29 }, new int[] { 32, 28 } };
            List<CensusUnit> blocks = new List<CensusUnit>(GetLayerUnits(blockLayerID));
            long[] weight = new long[blocks.Count];
            long weightSum = 0;
            for (int i = 0; i < blocks.Count; i++)
            {
                Envelope e = blocks[i].shape.EnvelopeInternal;
                int row = (int)Math.Round((e.MinY - south) / (north - south) * blockRows), col = (int)Math.Round((e.MinX - west) / (east - west) * blockColumns);
                weight[i] = 10 + Hash(i) % 20;
                foreach (int[] city in cities)
                    weight[i] += Math.Max(0, 120 - 30 * (Math.Abs(row - city[0]) + Math.Abs(col - city[1])));
                weightSum += weight[i];
            }

            long assigned = 0;
            for (int i = 0; i < blocks.Count; i++)
            {
                blocks[i].values[0] = totalPopulation * weight[i] / weightSum;
                assigned += blocks[i].values[0];
            }
            for (int i = 0; assigned < totalPopulation; i++, assigned++)
                blocks[i].values[0]++;

            for (int i = 0; i < blocks.Count; i++)
            {
                long pop = blocks[i].values[0], h = Hash(i);
                blocks[i].values[1] = pop * (72 + h % 12) / 100;
                blocks[i].values[2] = pop * (4 + h % 28) / 100;
                blocks[i].values[3] = pop * (5 + (h / 7) % 35) / 100;

                // add to the VTD and its county
                for (CensusUnit parent = GetUnit(blocks[i].parentUogID); ; parent = GetUnit(parent.parentUogID))
                {
                    for (int d = 0; d < dictionaryIDs.Length; d++)
                        parent.values[d] += blocks[i].values[d];
                    if (parent.parentUogID == 0) break;
                }
            }
        }

        private static long Hash(int i)
        {
            return ((long)i * 2654435761L) % 1000003L;
        }

        private static void BuildLines()
        {
            AddLine(3, "Atlantic Coast", 31, -81.45, 30.4, -81.4, 29.0, -80.9, 27.5, -80.3, 26.0, -80.1, 25.2, -80.4);
            AddLine(3, "Florida Bay and Keys", 25.2, -80.4, 25.1, -81.1, 24.6, -81.8);
            AddLine(3, "Gulf Coast", 25.2, -81.1, 26.5, -82.1, 27.8, -82.8, 29.1, -82.8, 30.0, -84.0, 29.7, -85.3, 30.3, -86.5, 30.3, -87.5);
            AddLine(4, "I-95", 25.8, -80.2, 26.7, -80.1, 28.0, -80.7, 29.2, -81.1, 30.3, -81.7, 30.9, -81.6);
            AddLine(4, "I-75", 25.9, -80.3, 26.2, -81.7, 27.4, -82.4, 28.0, -82.3, 29.2, -82.1, 30.2, -82.6, 30.9, -83.2);
            AddLine(4, "I-10", 30.3, -81.7, 30.3, -82.6, 30.5, -84.3, 30.7, -86.0, 30.5, -87.3);
            AddLine(4, "I-4", 27.95, -82.45, 28.5, -81.4, 29.2, -81.1);
            AddLine(5, "US 1", 24.6, -81.8, 25.2, -80.4, 25.8, -80.2, 27.5, -80.3, 29.9, -81.3, 30.9, -81.6);
            AddLine(5, "US 27", 25.9, -80.4, 26.7, -80.9, 27.5, -81.4, 28.6, -81.7, 29.7, -82.4, 30.5, -84.3);
            AddLine(5, "US 98", 26.7, -80.1, 27.2, -80.8, 27.9, -82.0, 28.6, -82.5, 29.9, -84.4, 30.2, -85.7, 30.4, -87.2);
        }

        private static void AddLine(int layerID, string name, params double[] latLon)
        {
            Coordinate[] points = new Coordinate[latLon.Length / 2];
            for (int i = 0; i < points.Length; i++)
                points[i] = new Coordinate(latLon[2 * i + 1], latLon[2 * i]);
            lines.Add(new CensusUnit { uogID = lines.Count + 1, parentUogID = -1, layerID = layerID, name = name, doj00 = " ", shape = factory.CreateLineString(points), values = new long[dictionaryIDs.Length] });
        }
        #endregion
    }
}
