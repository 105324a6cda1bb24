/*
 * Keeps the points of a path so that consecutive points stay more than eps apart; every check also
 * stores the segment length in the earlier point's distanceTo.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ContextContext
    {
        internal List<DatabaseProvider> pts;

        internal ContextContext()
        {
            pts = new List<DatabaseProvider>();
        }

        /// <summary>
        /// The check runs on the two points already present before pt is added, so a duplicate is
        /// removed only when the next point arrives.
        /// </summary>
        internal void SelectSymbol(DatabaseProvider pt)
        {
            int cnt = pts.Count;
            if (cnt > 1)
                if (!pts[cnt - 2].ConnectStub(pts[cnt - 1]))
                    pts.RemoveAt(cnt - 1);
            pts.Add(pt);
        }

        internal void ResolvePage(DatabaseProvider pt)
        {
            if (pts.Count > 0)
                pts[pts.Count - 1] = pt;
            else
                pts.Add(pt);
        }

        /// <summary>
        /// Merges a coincident tail while keeping the newest point in place of the earlier one;
        /// when closed, trailing points that coincide with the first point are dropped.
        /// </summary>
        internal void ViewConnection(bool closed)
        {
            int cnt = pts.Count;
            while (cnt > 1 && !pts[cnt - 2].ConnectStub(pts[cnt - 1]))
            {
                DatabaseProvider pt = pts[cnt - 1];
                pts.RemoveAt(cnt - 1);
                cnt = pts.Count;
                pts[cnt - 1] = pt;
            }
            if (closed)
                while (cnt > 1 && !pts[cnt - 1].ConnectStub(pts[0]))
                {
                    pts.RemoveAt(cnt - 1);
                    cnt = pts.Count;
                }
        }
    }
}
