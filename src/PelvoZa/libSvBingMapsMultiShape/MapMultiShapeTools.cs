/*
 * Thins the rings of a multi-shape for drawing at a given zoom level. ReducePointsByZoomLevel
 * builds a new shape, turns the zoom level into a tolerance in degrees and hands each entry's
 * ExteriorRing to ReduceRing. ReduceRing runs an iterative Douglas-Peucker split over index spans,
 * then falls back to three chosen points when too few points survive. Farthest, SamePoint and
 * DistanceToSegment are its helpers. Distances are planar, with longitude as x and latitude as y.
 * Every returned point is a new PointDTO, so the input shape is not modified.
 */
using System;
using System.Collections.Generic;
using PelvoZa.libSvDTO;

namespace PelvoZa.libSvBingMapsMultiShape
{
    /// <summary>
    /// Helpers for multi-shapes.
    /// </summary>
    public static class MapMultiShapeTools
    {
        /// <summary>
        /// A closed ring repeats its first point, so a ring of up to four points (three plus the
        /// closing copy) is copied without thinning.
        /// </summary>
        private const int minimumRingPoints = 3;

        /// <summary>
        /// A copy of the shape with the points of each ring thinned (Douglas-Peucker) to what shows at the
        /// zoom level: points that lie within half a screen pixel of the simplified line are dropped. A
        /// ring keeps at least three distinct points; a ring that would keep fewer is copied unchanged.
        /// </summary>
        public static MapMultiShapeDTO ReducePointsByZoomLevel(MapMultiShapeDTO shape, double zoomLevel)
        {
            // The result always has a non-null shapeList, even for a null shape or a null list; a
            // null shape leaves shapeType at its default.
            MapMultiShapeDTO reduced = new MapMultiShapeDTO();
            reduced.shapeList = new List<MapMultiShapeEntryDTO>();
            if (shape == null)
            {
                return reduced;
            }
            reduced.shapeType = shape.shapeType;
            if (shape.shapeList == null)
            {
                return reduced;
            }

            // degrees of longitude per pixel of a 256-pixel-tile map at this zoom level
            double tolerance = 360.0 / (256.0 * Math.Pow(2.0, Math.Max(0.0, zoomLevel))) / 2.0;
            // For example, zoom 10 gives 360 / (256 × 1024) ≈ 0.00137 degrees, halved to ≈
            // 0.00069; zoom 0 gives ≈ 0.703; a negative zoom is treated as 0. Only shapeType and
            // ExteriorRing are carried into each entry.
            foreach (MapMultiShapeEntryDTO entry in shape.shapeList)
            {
                MapMultiShapeEntryDTO reducedEntry = new MapMultiShapeEntryDTO();
                reducedEntry.shapeType = entry.shapeType;
                reducedEntry.ExteriorRing = ReduceRing(entry.ExteriorRing, tolerance);
                reduced.shapeList.Add(reducedEntry);
            }
            return reduced;
        }

        private static List<PointDTO> ReduceRing(List<PointDTO> ring, double tolerance)
        {
            List<PointDTO> copy = new List<PointDTO>();
            if (ring == null)
            {
                return copy;
            }
            if (ring.Count <= minimumRingPoints + 1)
            {
                foreach (PointDTO p in ring)
                {
                    copy.Add(new PointDTO(p.latitude, p.longitude));
                }
                return copy;
            }

            // Marks the surviving indices; both ends always survive, so a closed ring keeps its
            // start and its closing point.
            bool[] keep = new bool[ring.Count];
            keep[0] = true;
            keep[ring.Count - 1] = true;
            // A stack of index spans stands in for recursion, so the length of a ring does not
            // deepen the call stack.
            Stack<KeyValuePair<int, int>> spans = new Stack<KeyValuePair<int, int>>();
            spans.Push(new KeyValuePair<int, int>(0, ring.Count - 1));
            while (spans.Count > 0)
            {
                KeyValuePair<int, int> span = spans.Pop();
                int farthest = -1;
                // Starting at the tolerance means only a point strictly farther than it splits the
                // span. For example, in span 0..4 with point 2 at 0.01° off the chord and a
                // tolerance of 0.0007, point 2 is kept and spans 0..2 and 2..4 are pushed; with no
                // such point, farthest stays -1 and the span is dropped.
                double farthestDistance = tolerance;
                for (int i = span.Key + 1; i < span.Value; i++)
                {
                    double d = DistanceToSegment(ring[i], ring[span.Key], ring[span.Value]);
                    if (d > farthestDistance)
                    {
                        farthestDistance = d;
                        farthest = i;
                    }
                }
                if (farthest >= 0)
                {
                    keep[farthest] = true;
                    spans.Push(new KeyValuePair<int, int>(span.Key, farthest));
                    spans.Push(new KeyValuePair<int, int>(farthest, span.Value));
                }
            }

            for (int i = 0; i < ring.Count; i++)
            {
                if (keep[i])
                {
                    copy.Add(new PointDTO(ring[i].latitude, ring[i].longitude));
                }
            }

            // A closed ring needs exact equality of its first and last points; its closing copy is
            // then not counted as a distinct point. For example, start, one point and the closing
            // copy give 2 distinct points, which is below 3.
            bool closed = SamePoint(ring[0], ring[ring.Count - 1]);
            int distinctPoints = closed ? copy.Count - 1 : copy.Count;
            if (distinctPoints < minimumRingPoints)
            {
                // a ring smaller than the tolerance: keep its start, the point farthest from the start
                // and the point farthest from the line between those two
                int last = closed ? ring.Count - 1 : ring.Count;
                // For a closed ring the closing copy is left out of the search; with a and b both
                // at ring[0], this measures the distance from the start.
                int farthestFromStart = Farthest(ring, 1, last, ring[0], ring[0], -1);
                // Skipping farthestFromStart makes this pick a different index, so three distinct
                // ring positions result.
                int farthestFromLine = Farthest(ring, 1, last, ring[0], ring[farthestFromStart], farthestFromStart);
                copy.Clear();
                copy.Add(new PointDTO(ring[0].latitude, ring[0].longitude));
                // Adding the two indices in ascending order keeps the three points in the ring's
                // own direction.
                foreach (int i in new int[] { Math.Min(farthestFromStart, farthestFromLine), Math.Max(farthestFromStart, farthestFromLine) })
                {
                    copy.Add(new PointDTO(ring[i].latitude, ring[i].longitude));
                }
                // The closing point is added back only when the input ring was closed.
                if (closed)
                {
                    copy.Add(new PointDTO(ring[0].latitude, ring[0].longitude));
                }
            }
            return copy;
        }

        /// <summary>
        /// Returns the index in [from, to) farthest from segment a-b, never skip. Distances are
        /// never negative, so any index other than skip beats -1; the starting value is returned
        /// only when the range holds nothing but skip.
        /// </summary>
        private static int Farthest(List<PointDTO> ring, int from, int to, PointDTO a, PointDTO b, int skip)
        {
            int farthest = from == skip ? from + 1 : from;
            double farthestDistance = -1.0;
            for (int i = from; i < to; i++)
            {
                double d = DistanceToSegment(ring[i], a, b);
                if (i != skip && d > farthestDistance)
                {
                    farthestDistance = d;
                    farthest = i;
                }
            }
            return farthest;
        }

        private static bool SamePoint(PointDTO a, PointDTO b)
        {
            // Exact comparison with no tolerance: a ring whose end differs from its start by
            // rounding counts as open.
            return a.latitude == b.latitude && a.longitude == b.longitude;
        }

        /// <summary>Distance in degrees from p to the segment a-b (to a itself when a and b coincide).</summary>
        private static double DistanceToSegment(PointDTO p, PointDTO a, PointDTO b)
        {
            // Projects p onto line a-b, clamps the parameter to [0,1] so the nearest point lies on
            // the segment, and returns the Euclidean distance. For example, a=(0,0), b=(0,2) and
            // p=(1,1) as (lat,lon) give t=0.5 and distance 1. Longitude degrees are not scaled by
            // latitude.
            double dx = b.longitude - a.longitude;
            double dy = b.latitude - a.latitude;
            double lengthSquared = dx * dx + dy * dy;
            double t = 0.0;
            if (lengthSquared > 0.0)
            {
                t = ((p.longitude - a.longitude) * dx + (p.latitude - a.latitude) * dy) / lengthSquared;
                t = Math.Max(0.0, Math.Min(1.0, t));
            }
            double ex = p.longitude - (a.longitude + t * dx);
            double ey = p.latitude - (a.latitude + t * dy);
            return Math.Sqrt(ex * ex + ey * ey);
        }
    }
}
