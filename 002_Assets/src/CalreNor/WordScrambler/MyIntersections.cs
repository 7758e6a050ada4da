/*
 * Overlap tests on x and y only; the comparisons are inclusive, so boxes that merely touch count
 * as overlapping.
 */
using UnityEngine;

namespace MyObjectManager
{
    public static class MyIntersections
    {
        // bounds overlap in x and y, z ignored
        public static bool ZindependentIntersection(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
        }

        public static bool RectanglesIntersect(Rect a, Rect b)
        {
            // E.g. an xMax of 2 and an xMin of 2 meet.
            return a.xMin <= b.xMax && a.xMax >= b.xMin && a.yMin <= b.yMax && a.yMax >= b.yMin;
        }
    }
}
