/*
 * Subdivides one cubic curve into a list of points and lets a caller read them back in order.
 * RebuildAddin stores the pool and scales the four control points. ResolveReference then records
 * the start point, the midpoints found by recursive AttachConfig calls, and the end point.
 * FreeDisk or RegisterAssembly walk that list with the firstColor cursor, which RebuildTextFile
 * and ShowQueue reset. Every point is a node taken from the RegistryStream pool given to
 * RebuildAddin.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Xamarin.iOS
{
    internal class XmlFileEditor
    {
        /// <summary>
        /// All arguments are ignored and only the empty point list is created, so the pool stays
        /// null until RebuildAddin runs.
        /// </summary>
        internal XmlFileEditor(double previousOutput, double activeLock, double lastNames, double firstColor, double rootSession, double nextCategory, double lastPath, double childGenerator, double uriID, RegistryStream pathCache)
        {
            this.rootSession = new System.Collections.Generic.List<ReferenceSet>();
        }
        /// <summary>
        /// Empties the point list and rewinds the cursor, leaving the pool in place.
        /// </summary>
        internal void ShowQueue()
        {
            rootSession.Clear();

            firstColor = 0;
        }
        /// <summary>
        /// Coordinates are multiplied by uriID before subdividing, so the flatness tolerances act
        /// in scaled space. The points are divided back for any non-zero uriID other than 1.
        /// Points come from pathCache, so it must be non-null here.
        /// </summary>
        internal void RebuildAddin(double previousOutput, double activeLock, double lastNames, double firstColor, double rootSession, double nextCategory, double lastPath, double childGenerator, double uriID, RegistryStream pathCache)
        {
            this.nextCategory = pathCache;

            this.rootSession.Clear();

            // 0.25 bounds the squared distance of a control point from the chord in cases 1 to 3,
            // which means at most 0.5 in scaled units; 4 bounds the summed second differences in
            // case 0.
            this.activeLock = 1 / 4.0;
            this.lastNames = 4 * 1;
          
            ResolveReference(previousOutput * uriID, activeLock * uriID, lastNames * uriID, firstColor * uriID, rootSession * uriID, nextCategory * uriID, lastPath * uriID, childGenerator * uriID);

            
            if (uriID != 1 && uriID != 0)
            {
                for (int i = 0; i < this.rootSession.Count; i++)
                {
                    this.rootSession[i].previousOutput = this.rootSession[i].previousOutput / uriID;
                    this.rootSession[i].activeLock = this.rootSession[i].activeLock / uriID;
                }
            }

           

            // Rewinds the cursor so the next FreeDisk returns the start point.
            this.firstColor = 0;
        }
        internal void RebuildTextFile()
        {
            firstColor = 0;
        }
        /// <summary>
        /// Returns 0 after the last point, 1 for the first point read after a rewind, and 2 for
        /// every later one; a list of three gives 1, 2, 2, then 0.
        /// </summary>
        internal int RegisterAssembly(ref double previousOutput, ref double activeLock)
        {
            if (firstColor >= rootSession.Count)
            {
                return 0;
            }

            ReferenceSet v = rootSession[firstColor];

            previousOutput = v.previousOutput;
            activeLock = v.activeLock;

            firstColor++;

            return 1 + (firstColor != 1 ? 1 : 0);
        }
        /// <summary>
        /// Matches RegisterAssembly, but lastNames also receives the flag: 0 for the two end points
        /// and 128 for subdivision points.
        /// </summary>
        internal int FreeDisk(ref double previousOutput, ref double activeLock, ref int lastNames)
        {
            if (firstColor >= rootSession.Count)
            {
                return 0;
            }

            ReferenceSet v = rootSession[firstColor];

            previousOutput = v.previousOutput;
            activeLock = v.activeLock;
            lastNames = v.lastNames;

            firstColor++;

            return 1 + (firstColor != 1 ? 1 : 0);
        }
        internal int BatchBuildMethod()
        {

            return rootSession.Count;
        }
        /// <summary>
        /// Start and end points get flag 0 and bracket the subdivision output, so the list follows
        /// the curve from start to end.
        /// </summary>
        internal void ResolveReference(double previousOutput, double activeLock, double lastNames, double firstColor, double rootSession, double nextCategory, double lastPath, double childGenerator)
        {
            this.rootSession.Add(this.nextCategory.OrderImage(previousOutput, activeLock, 0));

            AttachConfig(previousOutput, activeLock, lastNames, firstColor, rootSession, nextCategory, lastPath, childGenerator, 0);

            this.rootSession.Add(this.nextCategory.OrderImage(lastPath, childGenerator, 0));

        }
        /// <summary>
        /// Splits the curve at t = 0.5 using de Casteljau midpoints, then either emits one point if
        /// flat enough or recurses on both halves, left before right, keeping points in curve
        /// order. uriID is the depth, and past depth 12 a piece is dropped without adding anything.
        /// </summary>
        internal void AttachConfig(double previousOutput, double activeLock, double lastNames, double firstColor, double rootSession, double nextCategory, double lastPath, double childGenerator, int uriID)
        {
            if (uriID > 12)
            {
                return;
            }

            double x12 = (previousOutput + lastNames) / 2;
            double y12 = (activeLock + firstColor) / 2;
            double x23 = (lastNames + rootSession) / 2;
            double y23 = (firstColor + nextCategory) / 2;
            double x34 = (rootSession + lastPath) / 2;
            double y34 = (nextCategory + childGenerator) / 2;
            double x123 = (x12 + x23) / 2;
            double y123 = (y12 + y23) / 2;
            double x234 = (x23 + x34) / 2;
            double y234 = (y23 + y34) / 2;
            double x1234 = (x123 + x234) / 2;
            double y1234 = (y123 + y234) / 2;

            // z2 and z3 are cross products, each equal to an inner control point's distance from
            // the start-end chord times the chord length.
            double dx = lastPath - previousOutput;
            double dy = childGenerator - activeLock;
            double z2 = Math.Abs((lastNames - lastPath) * dy - (firstColor - childGenerator) * dx);
            double z3 = Math.Abs((rootSession - lastPath) * dy - (nextCategory - childGenerator) * dx);


            // The key is 2 when only the second point is off the chord, 1 when only the third is,
            // 3 for both and 0 for neither, measured against the tiny constant previousOutput. A
            // zero-length chord makes both zero and lands in case 0.
            switch ((z2 > XmlFileEditor.previousOutput ? 2 : 0) + (z3 > XmlFileEditor.previousOutput ? 1 : 0))
            {
                case 0:
                    // Both inner points lie on the chord, so the sum of absolute second
                    // differences in x and y must be at most 4; an accepted piece adds its curve
                    // midpoint, otherwise it is split.
                    double k = Math.Abs(previousOutput + rootSession - lastNames - lastNames)
                        + Math.Abs(activeLock + nextCategory - firstColor - firstColor)
                        + Math.Abs(lastNames + lastPath - rootSession - rootSession)
                        + Math.Abs(firstColor + childGenerator - nextCategory - nextCategory);
                    if (k <= this.lastNames)
                    {
                        this.rootSession.Add(this.nextCategory.OrderImage(x1234, y1234, 128));
                        return;
                    }
                    break;

                case 1:
                    // Since z3 is distance times chord length, this test holds when the distance
                    // is at most 0.5. For example, a chord of length 10 with z3 = 4 gives 16 ≤ 25,
                    // so it passes.
                    if (z3 * z3 <= this.activeLock * (dx * dx + dy * dy))
                    {
                        // An accepted piece adds x23, y23, the midpoint of the middle control
                        // segment.
                        this.rootSession.Add(this.nextCategory.OrderImage(x23, y23, 128));
                        return;
                    }
                    break;

                case 2:
                    if (z2 * z2 <= this.activeLock * (dx * dx + dy * dy))
                    {
                        this.rootSession.Add(this.nextCategory.OrderImage(x23, y23, 128));
                        return;
                    }
                    break;

                case 3:
                    // Both points are off the chord, so their summed distances are tested against
                    // the same 0.5 limit.
                    if ((z2 + z3) * (z2 + z3) <= this.activeLock * (dx * dx + dy * dy))
                    {
                        this.rootSession.Add(this.nextCategory.OrderImage(x23, y23, 128));
                        return;
                    }
                    break;

                default:
                    break;
            }


            // Only leaf pieces add points, one each, so the split point shared by the two halves
            // is not itself added.
            AttachConfig(previousOutput, activeLock, x12, y12, x123, y123, x1234, y1234, uriID + 1);
            AttachConfig(x1234, y1234, x234, y234, x34, y34, lastPath, childGenerator, uriID + 1);
        }
        /// <summary>
        /// Threshold below which a cross product counts as zero.
        /// </summary>
        private const double previousOutput = 1.0000000031710769e-30;
        private double activeLock;
        private double lastNames;
        /// <summary>
        /// Read cursor into rootSession for RegisterAssembly and FreeDisk.
        /// </summary>
        private int firstColor;
        private System.Collections.Generic.List<ReferenceSet> rootSession;
        /// <summary>
        /// Pool that supplies every point node; set by RebuildAddin.
        /// </summary>
        private RegistryStream nextCategory;
    }
}
