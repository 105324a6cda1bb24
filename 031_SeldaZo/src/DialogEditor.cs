/*
 * Flattens a cubic Bézier curve into a vertex list by recursive de Casteljau subdivision, then
 * lets callers read the vertices one at a time. The constructor scales the four control points and
 * seeds the list with the start point. It then subdivides, appends the end point, and divides
 * scales above 1 back out. InsertXmlFile and ResolveClient share a cursor: ReduceBuilder rewinds
 * it, and GenerateTeltanex clears it together with the list.
 */
using System;
using System.Xml.XPath;
using System.Collections.Generic;

namespace SeldaZo
{
    internal class DialogEditor
    {
        /// <summary>
        /// Cross products at or below this count as zero, meaning the control point lies on the
        /// chord.
        /// </summary>
        const double CurveEpsilon = 1.0000000031710769e-30;
        /// <summary>
        /// Set to 0.25 in ChangeVector. It is compared against squared distance from the chord, so
        /// inner points up to 0.5 units away are accepted, measured in scaled coordinates.
        /// </summary>
        double distanceTolerance;
        /// <summary>
        /// Bound on the summed second differences of the control points. It is used only when both
        /// inner points lie on the chord.
        /// </summary>
        double flatnessTolerance;
        int vertexIndex;
        List<StoreInvoker> vertices;
        IconScope vertexFactory;

        internal DialogEditor(double x1,double y1,double x2,
                            double y2 ,double x3 ,double y3,
                            double x4 ,double y4 ,double scale, IconScope factory)
        {
            this.vertices = new List<StoreInvoker>();
            this.vertexFactory = factory;
            ChangeVector(
                x1,
                y1,
                x2,
                y2,
                x3,
                y3,
                x4,
                y4,
                scale);
        }

        internal void GenerateTeltanex()
        {
            vertices.Clear();
            vertexIndex = 0;
        }

        /// <summary>
        /// Because the curve is subdivided after scaling, the fixed tolerances become finer in the
        /// original units. With scale 4, the 0.5-unit distance becomes 0.125 once the vertices are
        /// divided back. Only scales above 1 are divided out.
        /// </summary>
        private void ChangeVector(double x1,double y1,double x2,
                                double y2 ,double x3 ,double y3,
                                double x4 ,double y4 ,double scale)
        {
            this.vertices.Clear();
            this.distanceTolerance = 0.25;
            this.flatnessTolerance = 4;

            GenerateActivator(x1 * scale, y1 * scale,
                x2 * scale, y2 * scale,
                x3 * scale, y3 * scale,
                x4 * scale, y4 * scale);

            if (scale > 1)
            {
                int index = 0;
                while (index < this.vertices.Count)
                {
                    this.vertices[index].addressDisposed = this.vertices[index].addressDisposed / scale;
                    this.vertices[index].parentSession = this.vertices[index].parentSession / scale;
                    index++;
                }
            }
            vertexIndex = 0;
        }

        internal void ReduceBuilder()
        {
            vertexIndex = 0;
        }

        internal int InsertXmlFile(ref double x, ref double y)
        {
            // Returns 0 once every vertex is read, 1 for the first vertex and 2 for each later
            // one. The cursor advances on each successful call.
            if (vertexIndex >= this.vertices.Count)
            {
                return 0;
            }
            StoreInvoker vertex = this.vertices[vertexIndex++];
            x = vertex.addressDisposed;
            y = vertex.parentSession;
            if (vertexIndex == 1)
            {
                return 1;
            }
            return 2;
        }

        internal int ResolveClient(ref double x, ref double y, ref int command)
        {
            if (vertexIndex >= this.vertices.Count)
            {
                return 0;
            }
            StoreInvoker vertex = this.vertices[vertexIndex++];
            x = vertex.addressDisposed;
            y = vertex.parentSession;
            // Also hands back the vertex's stored command: 0 for the start and end points, 128 for
            // points added by subdivision.
            command = vertex.urlDisposed;
            if (vertexIndex == 1)
            {
                return 1;
            }
            return 2;
        }

        internal int ListPartition()
        {
            return this.vertices.Count;
        }

        internal void GenerateActivator(double x1, double y1, double x2,
                                        double y2, double x3, double y3,
                                        double x4, double y4)
        {
            // The start point goes in before subdivision and the end point after it, so the list
            // runs in curve order.
            this.vertices.Add(this.vertexFactory.SaveStub(x1, y1, 0));
            DisconnectBookmark(x1, y1, x2, y2,
                             x3, y3, x4, y4, 0);
            this.vertices.Add(this.vertexFactory.SaveStub(x4, y4, 0));
        }
        internal void DisconnectBookmark(double x1, double y1, double x2,
                                        double y2, double x3, double y3,
										double x4, double y4, int level)
        {
            // Past depth 12 the piece adds no vertex and recursion stops.
            if (level > 12)
            {
                return;
            }
            // Midpoints of the control polygon; x1234, y1234 is the curve point at t = 0.5. For
            // (0,0),(0,4),(4,4),(4,0) this gives (0,2),(2,4),(4,2), then (1,3),(3,3), then (2,3).
            double x12 = (x1 + x2) / 2.0;
            double y12 = (y1 + y2) / 2.0;
            double x23 = (x2 + x3) / 2.0;
            double y23 = (y2 + y3) / 2.0;
            double x34 = (x3 + x4) / 2.0;
            double y34 = (y3 + y4) / 2.0;
            double x123 = (x12 + x23) / 2.0;
            double y123 = (y12 + y23) / 2.0;
            double x234 = (x23 + x34) / 2.0;
            double y234 = (y23 + y34) / 2.0;
            double x1234 = (x123 + x234) / 2.0;
            double y1234 = (y123 + y234) / 2.0;
            double dx = x4 - x1;
            double dy = y4 - y1;
            // d2 and d3 are cross products of each inner point against the chord, which equals its
            // distance from the chord times the chord length. In the example, dx is 4 and dy is 0,
            // so d2 = d3 = 16.
            double d2 = Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
            double d3 = Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
            // Adds 2 when d2 is significant and 1 when d3 is, giving cases 0 to 3. The example
            // lands in case 3: (16+16)^2 = 1024 exceeds 0.25 * 16 = 4, so the curve is split.
            switch ((((d2 > CurveEpsilon) ? 2 : 0) + ((d3 > CurveEpsilon) ? 1 : 0)))
            {
                case 0:
                    // Both inner points lie on the chord. The piece is accepted when the summed
                    // second differences are within flatnessTolerance, and the t = 0.5 point is
                    // added.
                    if (Math.Abs(x1 + x3 - x2 - x2) +
                        Math.Abs(y1 + y3 - y2 - y2) +
                        Math.Abs(x2 + x4 - x3 - x3) +
                        Math.Abs(y2 + y4 - y3 - y3) <= this.flatnessTolerance)
                    {
                        this.vertices.Add(this.vertexFactory.SaveStub(x1234, y1234, 128));
                        return;
                    }
                    break;

                case 1:
                    // Dividing d3 squared by the squared chord length gives the squared distance,
                    // so this accepts the piece when that distance is at most 0.5. Case 2 applies
                    // the same test to d2.
                    if (d3 * d3 <= this.distanceTolerance * (dx * dx + dy * dy))
                    {
                        this.vertices.Add(this.vertexFactory.SaveStub(x23, y23, 128));
                        return;
                    }
                    break;

                case 2:
                    if (d2 * d2 <= this.distanceTolerance * (dx * dx + dy * dy))
                    {
                        this.vertices.Add(this.vertexFactory.SaveStub(x23, y23, 128));
                        return;
                    }
                    break;

                case 3:
                    if ((d2 + d3) * (d2 + d3) <= this.distanceTolerance * (dx * dx + dy * dy))
                    {
                        this.vertices.Add(this.vertexFactory.SaveStub(x23, y23, 128));
                        return;
                    }
                    break;
            }
            // The left half is recursed first, so vertices are appended in order along the curve.
            DisconnectBookmark(x1, y1, x12, y12, x123, y123,
                             x1234, y1234, level + 1);
            DisconnectBookmark(x1234, y1234, x234, y234, x34, y34, x4, y4,
                             level + 1);
        }        
    }
}
