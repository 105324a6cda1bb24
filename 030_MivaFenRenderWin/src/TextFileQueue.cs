/*
 * Flattens a cubic Bézier curve into points and hands them back one at a time. ConnectGroup takes
 * four control points and scales them. It then subdivides the curve recursively into points
 * created by a VectorResolver and scales the result back. BuildReference or ResolveStore read the
 * list through a shared cursor, and DisposeDrive rewinds the cursor without recomputing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Render.Win
{
    class TextFileQueue
    {
        /// <summary>
        /// Threshold below which a control point counts as lying on the chord.
        /// </summary>
        const double userDataCollection = 1.0e-30f;
        /// <summary>
        /// Squared distance tolerance, 0.25, meaning half a unit; set by ConnectGroup.
        /// </summary>
        double urlDisposed;
        /// <summary>
        /// Bound on the summed second differences when both control points lie on the chord; set to
        /// 4.
        /// </summary>
        double valuesAvailable;
        /// <summary>
        /// Read cursor into the point list.
        /// </summary>
        int captionSet;
        private List<BuilderOptions> parentWrapper;
        /// <summary>
        /// Creates the points; set by ConnectGroup.
        /// </summary>
        VectorResolver variableHeader;

        /// <summary>
        /// Only creates the list and ignores every argument; ConnectGroup must run before any
        /// points are produced.
        /// </summary>
        internal TextFileQueue(double userDataCollection, double urlDisposed, double valuesAvailable, double captionSet, double parentWrapper, double variableHeader, double outputDisposed, double dataList, double nodeAvailable, VectorResolver parentMessage)
        {
            this.parentWrapper = new List<BuilderOptions>();
        }

        internal void EditMethod()
        {
            this.parentWrapper.Clear();
            this.captionSet = 0;
        }

        /// <summary>
        /// Takes four x,y control points, a scale, and the point factory. Flattening happens after
        /// scaling, so the tolerances apply in scaled units: a scale of 2 halves the distance
        /// tolerance in the caller's units.
        /// </summary>
        internal void ConnectGroup(double userDataCollection, double urlDisposed, double valuesAvailable, double captionSet, double parentWrapper, double variableHeader, double outputDisposed, double dataList, double nodeAvailable, VectorResolver parentMessage)
        {
            this.variableHeader = parentMessage;
            this.parentWrapper.Clear();
            this.urlDisposed = 0.25;
            this.valuesAvailable = 4;
            ListAssembly((userDataCollection) * nodeAvailable, (urlDisposed) * nodeAvailable,
              (valuesAvailable)* nodeAvailable, (captionSet)* nodeAvailable,
              (parentWrapper)* nodeAvailable, (variableHeader)* nodeAvailable,
              (outputDisposed)* nodeAvailable, (dataList)* nodeAvailable);
            // Returns the points to the caller's units; a scale of 1 needs no division and 0 allows
            // none.
            if (nodeAvailable != 1 && nodeAvailable != 0)
            {
                for (int i = 0; i < this.parentWrapper.Count; ++i)
                {
                    this.parentWrapper[i].userDataCollection = this.parentWrapper[i].userDataCollection / nodeAvailable;
                    this.parentWrapper[i].urlDisposed = this.parentWrapper[i].urlDisposed / nodeAvailable;
                }
            }
            this.captionSet = 0;
        }

        internal void DisposeDrive()
        {
            this.captionSet = 0;
        }

        internal int BuildReference(ref double userDataCollection, ref double urlDisposed)
        {
            if (this.captionSet >= this.parentWrapper.Count)
                return 0;
            var span = this.parentWrapper[this.captionSet++];
            userDataCollection = span.userDataCollection;
            urlDisposed = span.urlDisposed;

            // 1 marks the first point and 2 every later one; 0 means the list is used up.
            return this.captionSet == 1 ? 1 : 2;
        }

        internal int ResolveStore(ref double userDataCollection, ref double urlDisposed, ref int valuesAvailable)
        {
            if (this.captionSet >= this.parentWrapper.Count)
                return 0;

            var builderOptions = this.parentWrapper[this.captionSet++];
            userDataCollection = builderOptions.userDataCollection;
            urlDisposed = builderOptions.urlDisposed;
            // Also returns the point's flag: 0 for the curve's end points and 128 for points added
            // by subdivision.
            valuesAvailable = builderOptions.valuesAvailable;

            return this.captionSet == 1 ? 1 : 2;
        }

        internal int PrintFile()
        {
            return this.parentWrapper.Count;
        }

        internal void ListAssembly(double userDataCollection, double urlDisposed, double valuesAvailable, double captionSet, double parentWrapper, double variableHeader, double outputDisposed, double dataList)
        {
            // Adds the start point, then the subdivided interior points in curve order, then the
            // end point.
            this.parentWrapper.Add(this.variableHeader.JoinSymbol(userDataCollection, urlDisposed, 0));
            CheckWindow(userDataCollection, urlDisposed, valuesAvailable, captionSet, parentWrapper, variableHeader, outputDisposed, dataList, 0);
            this.parentWrapper.Add(this.variableHeader.JoinSymbol(outputDisposed, dataList, 0));
        }

        /// <summary>
        /// Takes the four control points of the piece and its depth.
        /// </summary>
        internal void CheckWindow(double userDataCollection, double urlDisposed, double valuesAvailable, double captionSet, double parentWrapper, double variableHeader, double outputDisposed, double dataList, int nodeAvailable)
        {
            // Pieces deeper than 12 subdivisions add no point, which bounds the recursion.
            if (nodeAvailable > 12)
                return;
            // De Casteljau split at t = 0.5. o, a and b halve the control polygon, m and n halve
            // those, and p is the curve point shared by both halves.
            double xo = (userDataCollection + valuesAvailable) / 2;
            double yo = (urlDisposed + captionSet) / 2;
            double xa = (valuesAvailable + parentWrapper) / 2;
            double ya = (captionSet + variableHeader) / 2;
            double xb = (parentWrapper + outputDisposed) / 2;
            double yb = (variableHeader + dataList) / 2;
            double xm = (xo + xa) / 2;
            double ym = (yo + ya) / 2;
            double xn = (xa + xb) / 2;
            double yn = (ya + yb) / 2;
            double xp = (xm + xn) / 2;
            double yp = (ym + yn) / 2;

            // Chord from the first point to the last.
            double vx = outputDisposed - userDataCollection;
            double vy = dataList - urlDisposed;

            // Each cross product equals a control point's distance from the chord times the chord
            // length.
            double cross1 = System.Math.Abs((valuesAvailable - outputDisposed) * vy - (captionSet - dataList) * vx);
            double cross2 = System.Math.Abs((parentWrapper - outputDisposed) * vy - (variableHeader - dataList) * vx);
            // Adds 2 when the second control point is off the chord and 1 when the third is.
            switch ((cross1 > TextFileQueue.userDataCollection ? 2 : 0) + (cross2 > TextFileQueue.userDataCollection ? 1 : 0))
            {
                case 0:
                    // With both control points on the chord, the piece is flat when the summed
                    // absolute second differences are at most 4. Evenly spaced points on a line
                    // give 0, and the curve midpoint is added.
                    if (System.Math.Abs(userDataCollection + parentWrapper - valuesAvailable - valuesAvailable) + System.Math.Abs(urlDisposed + variableHeader - captionSet - captionSet) + System.Math.Abs(valuesAvailable + outputDisposed - parentWrapper - parentWrapper) + System.Math.Abs(captionSet + dataList - variableHeader - variableHeader) <= this.valuesAvailable)
                    {
                        this.parentWrapper.Add(this.variableHeader.JoinSymbol(xp, yp, 128));
                        return;
                    }
                    break;
                case 1:
                    // Flat when the off-chord distance is at most half a unit. With chord length
                    // 10 and cross 4, the distance is 0.4, and 16 <= 0.25*100 = 25 passes; the
                    // added point is the midpoint of the two inner control points.
                    if (cross2 * cross2 <= this.urlDisposed * (vx * vx + vy * vy))
                    {
                        this.parentWrapper.Add(this.variableHeader.JoinSymbol(xa, ya, 128));
                        return;
                    }
                    break;
                case 2:
                    if (cross1 * cross1 <= this.urlDisposed * (vx * vx + vy * vy)) {
                        this.parentWrapper.Add(this.variableHeader.JoinSymbol(xa, ya, 128));
                        return;
                    }
                    break;
                case 3:
                    // With both control points off the chord, their distances are summed before
                    // the same test.
                    if ((cross1 + cross2) * (cross1 + cross2) <= this.urlDisposed * (vx * vx + vy * vy))
                    {
                        this.parentWrapper.Add(this.variableHeader.JoinSymbol(xa, ya, 128));
                        return;
                    }
                    break;
            }
            // The left half is processed before the right half, so points are added in curve
            // order.
            CheckWindow(userDataCollection, urlDisposed, xo, yo, xm, ym, xp, yp, nodeAvailable + 1);
            CheckWindow(xp, yp, xn, yn, xb, yb, outputDisposed, dataList, nodeAvailable + 1);
        }
    }
}
