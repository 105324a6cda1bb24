/*
 * Collects a path's points while folding away near-coincident neighbours: Add checks one point
 * late, and Compact tidies the tail once input ends.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Win
{
    internal class PointList
    {
        internal List<Point> Points;
        internal PointList()
        {
            Points = new List<Point>();
        }
        internal void Add(Point point)
        {
            // Only the current last point is checked against its predecessor, and it is removed if
            // they coincide, so a duplicate can survive only at the tail.
            int a = Points.Count;
            if (a > 1)
            {
                if (!Points[a - 2].IsDistinctFrom(Points[a - 1]))
                {
                    Points.RemoveAt(a - 1);
                }
            }
            Points.Add(point);
        }
        internal void ReplaceLast(Point point)
        {
            if (Points.Count > 0)
            {
                Points[Points.Count - 1] = point;
                return;
            }
            Points.Add(point);
        }
        internal void Compact(bool closed)
        {
            int a = Points.Count;
            while (a > 1)
            {
                if (Points[a - 2].IsDistinctFrom(Points[a - 1]))
                {
                    break;
                }
                // Keeps the newer of two coincident tail points: for A, B, B' with B≈B', the list
                // ends as A, B'.
                Point b = Points[a - 1];
                Points.RemoveAt(a - 1);
                a = Points.Count;
                Points[a - 1] = b;
            }
            if (closed)
            {
                // For a closed path, trailing points that coincide with the first are dropped,
                // stopping when one point remains.
                for (; a > 1; a = Points.Count)
                {
                    if (Points[a - 1].IsDistinctFrom(Points[0]))
                    {
                        break;
                    }
                    Points.RemoveAt(a - 1);
                }
            }
        }
    }
}
