/*
 * Flattens one cubic Bézier curve into a list of points by recursive midpoint subdivision and
 * hands the points out in order. The constructor multiplies all control points by scale,
 * subdivides, and then divides the results back, so the fixed tolerances act at the scaled
 * resolution. The list holds the start point and end point with flags 0 and interior points with
 * flags 128. SplitVector and LoadDrive return 1 for the first point, 2 for later ones and 0 once
 * all are read, and SortBuilder rewinds.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal class RegistryLayout
    {
        /// <summary>
        /// A control point whose cross product with the chord is at or below this counts as lying
        /// on the chord.
        /// </summary>
        const double Epsilon = 1E-30f;

        double distanceTolerance;

        double flatnessTolerance;

        int readIndex;

        List<ToolboxConverter> points;

        XmlFileSettings pointFactory;

        internal RegistryLayout(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, XmlFileSettings pointFactory)
        {
            this.points = new List<ToolboxConverter>();

            this.pointFactory = pointFactory;

            Initialize(x1, y1, x2, y2, x3, y3, x4, y4, scale);
        }

        internal void ExitAspect()
        {
            points.Clear();

            readIndex = 0;
        }

        private void Initialize(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale)
        {
            this.points.Clear();

            // distanceTolerance 0.25 compares with squared distances, so a control point may lie
            // up to 0.5 units off the chord; flatnessTolerance 4 bounds the summed second
            // differences in the collinear case.
            this.distanceTolerance = 0.25;

            this.flatnessTolerance = 4;

            OrderPartition(x1 * scale, y1 * scale, x2 * scale, y2 * scale, x3 * scale, y3 * scale, x4 * scale, y4 * scale);

            // Scale 1 needs no division, and scale 0 is skipped so the points are never divided by
            // zero.
            if(scale != 0 && scale != 1)
            {
                for(int i = 0; i < this.points.Count; i++)
                {
                    this.points[i].lockID = this.points[i].lockID / scale;

                    this.points[i].pathHeader = this.points[i].pathHeader / scale;
                }
            }

            this.readIndex = 0;
        }

        internal void SortBuilder()
        {
            readIndex = 0;
        }

        internal int LoadDrive(ref double x, ref double y)
        {
            if(readIndex >= points.Count)
            {
                return 0;
            }

            ToolboxConverter converter = points[readIndex++];

            x = converter.lockID;

            y = converter.pathHeader;

            // readIndex is already incremented, so 1 here means the first point was just read.
            if(readIndex == 1)
            {
                return 1;
            }

            return 2;
        }

        internal int SplitVector(ref double x, ref double y, ref int flags)
        {
            if(readIndex >= points.Count)
            {
                return 0;
            }

            ToolboxConverter converter = points[readIndex++];

            x = converter.lockID;

            y = converter.pathHeader;

            flags = converter.lastUri;

            if(readIndex == 1)
            {
                return 1;
            }

            return 2;
        }

        internal int SplitToolbar()
        {
            return points.Count;
        }

        /// <summary>
        /// Endpoints get flags 0, and every point DisableIcon adds between them carries 128.
        /// </summary>
        internal void OrderPartition(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            this.points.Add(this.pointFactory.FreePath(x1, y1, 0));

            DisableIcon(x1, y1, x2, y2, x3, y3, x4, y4, 0);

            this.points.Add(this.pointFactory.FreePath(x4, y4, 0));
        }

        internal void DisableIcon(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
        {
            // Depth 12 is the last level that can add a point, so one curve yields at most 4096
            // interior points; a piece still not flat at depth 12 adds none.
            if(level > 12)
            {
                return;
            }

            double da = (x1 + x2) * 0.5;

            double db = (y1 + y2) * 0.5;

            double dc = (x2 + x3) * 0.5;

            double dd = (y2 + y3) * 0.5;

            double de = (x3 + x4) * 0.5;

            double df = (y3 + y4) * 0.5;

            double g1 = (da + dc) * 0.5;

            double g2 = (db + dd) * 0.5;

            double g3 = (dc + de) * 0.5;

            double g4 = (dd + df) * 0.5;

            // g5 and g6 form the curve point at t = 0.5, where the curve is split; da..df and
            // g1..g4 are the control points of the two halves.
            double g5 = (g1 + g3) * 0.5;

            double g6 = (g2 + g4) * 0.5;

            double dx3_1 = x4 - x1;

            double dy3_1 = y4 - y1;

            // The absolute cross product with the chord equals the control point's distance from
            // the chord times the chord length.
            double d21 = System.Math.Abs((x2 - x4) * dy3_1 - (y2 - y4) * dx3_1);

            double d32 = System.Math.Abs((x3 - x4) * dy3_1 - (y3 - y4) * dx3_1);

            // Bit 2 is set when the second control point is off the chord, and bit 1 when the
            // third is.
            int caseCode = (d21 > Epsilon ? 2 : 0) | (d32 > Epsilon ? 1 : 0);

            switch(caseCode)
            {
                case 0:
                    {
                        // All points lie on one line, so flatness is judged by the summed second
                        // differences against flatnessTolerance, and a flat piece adds its
                        // midpoint.
                        if(System.Math.Abs(x1 + x3 - x2 - x2) + System.Math.Abs(y1 + y3 - y2 - y2) + System.Math.Abs(x2 + x4 - x3 - x3) + System.Math.Abs(y2 + y4 - y3 - y3) <= this.flatnessTolerance)
                        {
                            this.points.Add(this.pointFactory.FreePath(g5, g6, 128));

                            return;
                        }
                    }
                    break;
                case 1:
                    {
                        // Dividing both sides by the chord length squared tests distance² ≤ 0.25,
                        // so a flat piece adds the midpoint of its two control points.
                        if(d32 * d32 <= this.distanceTolerance * (dx3_1 * dx3_1 + dy3_1 * dy3_1))
                        {
                            this.points.Add(this.pointFactory.FreePath(dc, dd, 128));

                            return;
                        }
                    }
                    break;
                case 2:
                    {
                        if(d21 * d21 <= this.distanceTolerance * (dx3_1 * dx3_1 + dy3_1 * dy3_1))
                        {
                            this.points.Add(this.pointFactory.FreePath(dc, dd, 128));

                            return;
                        }
                    }
                    break;
                case 3:
                    {
                        // Example: (0,0), (0,10), (10,10), (10,0) gives d21 = d32 = 100, and 200²
                        // = 40000 exceeds 0.25 × 100 = 25, so the curve is split.
                        if((d21 + d32) * (d21 + d32) <= this.distanceTolerance * (dx3_1 * dx3_1 + dy3_1 * dy3_1))
                        {
                            this.points.Add(this.pointFactory.FreePath(dc, dd, 128));

                            return;
                        }
                    }
                    break;
            }

            // The left half is processed before the right half, so points are appended in order
            // along the curve.
            DisableIcon(x1, y1, da, db, g1, g2, g5, g6, level + 1);

            DisableIcon(g5, g6, g3, g4, de, df, x4, y4, level + 1);
        }
    }
}
