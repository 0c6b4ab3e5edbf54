using System.Collections.Generic;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    /// <summary>
    /// A region that can be printed on its own, with the name the print dialog shows.
    /// </summary>
    public class HouseMapRegion
    {
        public enumHouseMapRegions region { get; set; }
        public string name { get; set; }

        public HouseMapRegion(enumHouseMapRegions region, string name)
        {
            this.region = region;
            this.name = name;
        }
    }

    /// <summary>
    /// The regions offered by the print dialog, in the order of enumHouseMapRegions.
    /// </summary>
    public class HouseMapRegions
    {
        private List<HouseMapRegion> _regionList = new List<HouseMapRegion>();
        public List<HouseMapRegion> regionList
        {
            get { return _regionList; }
        }

        public HouseMapRegions()
        {
            regionList.Add(new HouseMapRegion(enumHouseMapRegions.Northwest, "Northwest"));
            regionList.Add(new HouseMapRegion(enumHouseMapRegions.BigBend, "Big Bend"));
            regionList.Add(new HouseMapRegion(enumHouseMapRegions.Northeast, "Northeast"));
            regionList.Add(new HouseMapRegion(enumHouseMapRegions.CentralNorth, "Central North"));
            regionList.Add(new HouseMapRegion(enumHouseMapRegions.CentralSouth, "Central South"));
            regionList.Add(new HouseMapRegion(enumHouseMapRegions.Southeast, "Southeast"));
            regionList.Add(new HouseMapRegion(enumHouseMapRegions.South, "South"));
            regionList.Add(new HouseMapRegion(enumHouseMapRegions.TampaBay, "Tampa Bay"));
            regionList.Add(new HouseMapRegion(enumHouseMapRegions.MiamiDade, "Miami-Dade"));
        }
    }
}
