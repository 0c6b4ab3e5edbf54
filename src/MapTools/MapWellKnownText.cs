/*
 * Turns a Bing Maps LocationCollection into a Well-Known Text string. WktFromLocations first has
 * RemoveDuplicatePoints collapse runs of equal neighbouring points on a copy, then picks the
 * geometry from what is left. One point gives POINT; two points or an open path give LINESTRING; a
 * closed path gives POLYGON. GetWktPointList writes the coordinate list that each branch appends.
 */
using System.Collections.Generic;
using System.Globalization;

using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvOpenDistricts.MapTools
{
    public static class MapWellKnownText
    {
        // Bing Maps do not always have the cleanest shapes - sometimes they will have a duplicate last point - remove it says WKT
        private static LocationCollection RemoveDuplicatePoints(LocationCollection locationCollection)
        {
            // Null passes straight through, and WktFromLocations turns it into an empty string.
            if (null == locationCollection)
            {
                return null;
            }
            // work on a copy, so the caller's shape keeps its points
            LocationCollection locationCopy = new LocationCollection();
            foreach (Location location in locationCollection)
            {
                locationCopy.Add(location);
            }
            locationCollection = locationCopy;
            // The bound Count - 1 is reread on each pass, and i only advances when nothing was
            // removed, so a run of repeats shrinks to one point: A,A,A,B becomes A,A,B and then
            // A,B, keeping the last point of the run.
            for ( int i = 0; i < locationCollection.Count - 1; )
            {
                if (locationCollection[i] == locationCollection[i+1])
                {
                    locationCollection.RemoveAt(i);  // remove the dup
                }
                else
                {
                    i++;
                }
            }
            return locationCollection;
        }


        public static string WktFromLocations(LocationCollection locationCollection)
        {
            locationCollection = MapWellKnownText.RemoveDuplicatePoints(locationCollection);
            // Null and empty input both give an empty string rather than a geometry.
            if (null == locationCollection)
            {
                return "";
            }
            else
            {
                if (locationCollection.Count == 0)
                {
                    return "";
                }
                else
                {
                    if (locationCollection.Count == 1)
                    {
                        return "POINT" + MapWellKnownText.GetWktPointList(locationCollection);
                    }
                    else
                    {
                        if (locationCollection.Count == 2)
                        {
                            return "LINESTRING" + MapWellKnownText.GetWktPointList(locationCollection);
                        }
                        else
                        {
                            // The first and last points differ, so the path is open and is written
                            // as a line whatever its length; for example, A,B,C gives LINESTRING.
                            if (locationCollection[0] != locationCollection[locationCollection.Count - 1])
                            {
                                return "LINESTRING" + MapWellKnownText.GetWktPointList(locationCollection);
                            }
                            else
                            {
                                if (locationCollection.Count == 3)
                                {
                                    locationCollection.RemoveAt(2);  // a triangle - accidentaly got converted into a straight line by closing the shape and then having no points in between
                                    return "LINESTRING" + MapWellKnownText.GetWktPointList(locationCollection);
                                }
                                else
                                {
                                    // Four or more points where the last repeats the first, such
                                    // as A,B,C,A, form a ring. WKT wraps each polygon ring in its
                                    // own parentheses, giving POLYGON ((...)).
                                    return "POLYGON (" + MapWellKnownText.GetWktPointList(locationCollection) + ")";
                                }
                            }
                        }
                    }
                }
            }
        }

        private static string GetWktPointList(Microsoft.Maps.MapControl.LocationCollection locationCollection)
        {
            List<string> pointList = new List<string>();
            foreach (Microsoft.Maps.MapControl.Location loc in locationCollection)
            {
                // WKT order is longitude then latitude. InvariantCulture keeps a period as the
                // decimal separator on any locale, for example -80.19 25.77.
                pointList.Add(loc.Longitude.ToString(CultureInfo.InvariantCulture) + " " + loc.Latitude.ToString(CultureInfo.InvariantCulture));
            }
            // Points are joined by a bare comma inside one pair of parentheses, for example
            // (-80.19 25.77,-81.5 26.1).
            return "(" + string.Join(",", pointList) + ")";
        }
    }
}
