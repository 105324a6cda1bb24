/*
 * Builds a list of points for a path while dropping points that sit on top of the point before
 * them. UncheckRegistry appends a point, CheckNode overwrites the last point, and CheckResource
 * tidies the end of the list. Each SaveDrive call also stores the segment length on the earlier
 * point.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class BitmapSite
    {
        internal List<FunctionService> points;

        internal BitmapSite()
        {
            this.points = new List<FunctionService>();
        }

        internal void UncheckRegistry(FunctionService other)
        {
            int count = this.points.Count;
            // The newest point is tested only when the next one arrives, so CheckNode can still
            // replace it. For example, with (0,0),(0,0), adding (5,0) first removes the second
            // (0,0), because its distance is 0.
            if (count > 1 && !this.points[count - 2].SaveDrive(this.points[count - 1]))
            {
                this.points.RemoveAt(count - 1);
            }
            this.points.Add(other);
        }

        internal void CheckNode(FunctionService other)
        {
            if (this.points.Count > 0)
            {
                this.points[this.points.Count - 1] = other;
                return;
            }
            this.points.Add(other);
        }

        internal void CheckResource(bool join)
        {
            int count = this.points.Count;
            while (count > 1)
            {
                if (this.points[count - 2].SaveDrive(this.points[count - 1]))
                {
                    break;
                }
                // The two last points coincide, so the earlier one is dropped and the final
                // coordinate takes its slot. The loop then checks the new last pair.
                FunctionService item = this.points[count - 1];
                this.points.RemoveAt(count - 1);
                count = this.points.Count;
                this.points[count - 1] = item;
            }
            if (join)
            {
                // When closing, trailing points that coincide with the first point are removed,
                // and at least one point is always kept.
                while (count > 1)
                {
                    if (this.points[count - 1].SaveDrive(this.points[0]))
                    {
                        break;
                    }
                    this.points.RemoveAt(count - 1);
                    count = this.points.Count;
                }
            }
        }
    }
}
