/*
 * Pairs a district ID with a list of point lists; the constructor starts that outer list empty for
 * callers to fill.
 */
using System.Collections.Generic;

using System.Windows;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapDistrictPoints
    {
        public int districtID;
        public List<List<Point>> districtPoints;

        public HouseMapDistrictPoints(int districtID)
        {
            this.districtID = districtID;
            districtPoints = new List<List<Point>>();
        }
    }
}
