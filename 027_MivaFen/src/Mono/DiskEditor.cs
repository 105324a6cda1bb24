/*
 * Rotates points, clips polygons to a box, splits elliptical arcs into cubic segments, and turns
 * shapes into sequences of numbers and keyed strings sent to a Stream. Numbers go to
 * TreeNodeContext.SplitImage and strings to TreeNodeContext.ProcessBookmark, always with the
 * caller's stream, so "writing" a value here means handing it and the stream to those calls; a
 * "24854 string" means the text BookmarkList.ProcessBookmark returns for that key. The shape
 * writers (SaveDomain, DeployMemory, ResolvePartition, ExtractMenu, SplitQueue, DetachPlugin)
 * first compute every point in unrotated coordinates, then rotate each point about a pivot with
 * RebuildXmlFile, and only then write the points. They write through a few small writers:
 * CopyTeltanex and UncheckPage for a point pair, UncheckWindow for four numbers and AttachToolbox
 * for six. The class has no fields, so calls share nothing but the stream and the order of writes
 * on it.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Mono
{
    #region Class DiskEditor

    /// <summary>
    /// Holds only static members; the empty constructor sets up nothing, so an instance carries no
    /// state.
    /// </summary>
    internal class DiskEditor
    {
        public DiskEditor()
        {
        }

        /// <summary>
        /// Rotates the point (sessionSet, managerHeader) about the pivot (wrapper, pathEnabled) by
        /// previousSession degrees and returns it in previousVersion and urlList. Y differences are
        /// taken as pivot minus point, so a positive angle turns clockwise when Y grows upward.
        /// Example: pivot (0,0), point (1,0), angle 90 gives radius 1, start angle 0, new angle 90,
        /// result (0, -1). A point equal to the pivot stays put, because the radius is 0.
        /// </summary>
        internal static void RebuildXmlFile(double wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession, out double previousVersion, out double urlList)
        {
            previousVersion = sessionSet;
            urlList = managerHeader;
            // Distance from pivot to point; the rotation keeps it unchanged.
            double a = System.Math.Sqrt((sessionSet - wrapper) * (sessionSet - wrapper) + (managerHeader - pathEnabled) * (managerHeader - pathEnabled));
            // Angle of the point seen from the pivot, in degrees, with the Y difference negated so
            // it matches the subtraction used when Y is rebuilt below.
            double b = System.Math.Atan2(pathEnabled - managerHeader, sessionSet - wrapper) * 180d / 3.141592653589793;
            b += previousSession;
            previousVersion = wrapper + a * System.Math.Cos(b * 3.141592653589793 / 180d);
            urlList = pathEnabled - a * System.Math.Sin(b * 3.141592653589793 / 180d);
        }

        /// <summary>
        /// Wraps the array in a PdfMatrix and returns what that matrix's FindConnection computes.
        /// </summary>
        internal static double ProcessBookmark(double[] wrapper)
        {
            var a = new PdfMatrix(wrapper);
            return a.FindConnection();
        }

        /// <summary>
        /// Returns a six-number array chosen by a rotation of exactly 0, 90, 180 or 270, reading
        /// wrapper as four numbers at indexes 0 to 3. The first four entries follow the rotation's
        /// cosine/sine pattern and the last two are taken from wrapper's entries, negated as each
        /// case needs; for 0 the result is an identity with offsets (-wrapper[0], -wrapper[1]). Any
        /// other angle, including -90 or 360, matches no case and returns null. Example: wrapper
        /// {10, 20, 110, 220} at 90 gives {0, 1, -1, 0, 220, -10}.
        /// </summary>
        internal static double[] SplitImage(double[] wrapper, int pathEnabled)
        {
            double[] a = null;
            switch (pathEnabled)
            {
                case 0:
                    a = new double[] { 1, 0, 0, 1, -wrapper[0], -wrapper[1] };
                    break;

                case 90:
                    a = new double[] { 0, 1, -1, 0, wrapper[3], -wrapper[0] };
                    break;

                case 180:
                    a = new double[] { -1, 0, 0, -1, wrapper[2], wrapper[3] };
                    break;

                case 270:
                    a = new double[] { 0, -1, 1, 0, -wrapper[1], wrapper[2] };
                    break;
            }

            return a;
        }

        /// <summary>
        /// Returns true only when IsPointInRectangle accepts every point; an empty array returns
        /// true. After the first failure, &amp;&amp; short-circuits, so IsPointInRectangle is not
        /// called for the remaining points, though the loop still runs to the end.
        /// </summary>
        internal static bool PublishTeltanex(PdfStandardRectangle wrapper, PdfPoint[] pathEnabled)
        {
            bool a = true;
            for (int b = 0; b < pathEnabled.Length; b++)
            {
                a = a && wrapper.IsPointInRectangle(pathEnabled[b]);
            }

            return a;
        }

        /// <summary>
        /// True when the rectangle's own DisposeSelection returns a non-empty array for these
        /// points.
        /// </summary>
        internal static bool DisposeSelection(PdfStandardRectangle wrapper, PdfPoint[] pathEnabled)
        {
            return (wrapper.DisposeSelection(pathEnabled).Length != 0);
        }

        /// <summary>
        /// Clips the closed polygon pathEnabled to the axis-aligned box that uses wrapper[0] as its
        /// lower bounds and wrapper[1] as its upper bounds. It does this in four passes, each
        /// working on the previous pass's output: Y at most wrapper[1].Y, X at most wrapper[1].X, Y
        /// at least wrapper[0].Y, and X at least wrapper[0].X. The input array is copied into a new
        /// list and left unchanged, and an empty polygon gives an empty array.
        /// </summary>
        internal static PdfPoint[] PublishBitmap(PdfPoint[] wrapper, PdfPoint[] pathEnabled)
        {
            var a = SearchToolbox(wrapper[1].Y, new System.Collections.Generic.List<PdfPoint>(pathEnabled));
            a = ListActivity(wrapper[1].X, a);
            a = SelectToolbox(wrapper[0].Y, a);
            a = FindConnection(wrapper[0].X, a);
            return a.ToArray();
        }

        /// <summary>
        /// One clipping pass against the line Y = wrapper that keeps the side where Y is at most
        /// wrapper. Each vertex c is paired with the next vertex d, wrapping from the last back to
        /// the first, so the closing edge is tested too. A vertex on the line counts as inside, and
        /// an edge that only touches the line adds no point. Example, limit 5 and square
        /// (0,0),(0,10),(10,10),(10,0): output (0,0),(0,5),(10,5),(10,0).
        /// </summary>
        static System.Collections.Generic.List<PdfPoint> SearchToolbox(double wrapper, System.Collections.Generic.List<PdfPoint> pathEnabled)
        {
            var a = new System.Collections.Generic.List<PdfPoint>();
            for (int b = 0; b < pathEnabled.Count; b++)
            {
                var c = pathEnabled[b];
                var d = (b == pathEnabled.Count - 1) ? pathEnabled[0] : pathEnabled[b + 1];
                if (c.Y <= wrapper)
                {
                    a.Add(c);
                }

                // Strict comparisons at both ends mean d.Y differs from c.Y here, so the slope
                // ResolveAction divides by is never zero.
                if ((c.Y < wrapper) && (d.Y > wrapper) || (c.Y > wrapper) && (d.Y < wrapper))
                {
                    // A vertical edge has no finite slope for CopyPartition, so its crossing is
                    // simply its own X at the limit Y.
                    if (c.X == d.X)
                    {
                        a.Add(new PdfPoint(c.X, wrapper));
                    }
                    else
                    {
                        var e = ResolveAction(wrapper, c, d);
                        a.Add(e);
                    }
                }
            }

            return a;
        }

        /// <summary>
        /// Same pass as SearchToolbox but against the line X = wrapper, keeping points whose X is
        /// at most wrapper; crossings of non-horizontal edges come from SplitIcon.
        /// </summary>
        static System.Collections.Generic.List<PdfPoint> ListActivity(double wrapper, System.Collections.Generic.List<PdfPoint> pathEnabled)
        {
            var a = new System.Collections.Generic.List<PdfPoint>();
            for (int b = 0; b < pathEnabled.Count; b++)
            {
                var c = pathEnabled[b];
                var d = (b == pathEnabled.Count - 1) ? pathEnabled[0] : pathEnabled[b + 1];
                if (c.X <= wrapper)
                {
                    a.Add(c);
                }

                if ((c.X < wrapper) && (d.X > wrapper) || (c.X > wrapper) && (d.X < wrapper))
                {
                    // A horizontal edge keeps the same Y everywhere, so the crossing point is
                    // taken directly.
                    if (c.Y == d.Y)
                    {
                        a.Add(new PdfPoint(wrapper, c.Y));
                    }
                    else
                    {
                        var e = SplitIcon(wrapper, c, d);
                        a.Add(e);
                    }
                }
            }

            return a;
        }

        /// <summary>
        /// Mirror of SearchToolbox that keeps points whose Y is at least wrapper; the crossing test
        /// is the same symmetric condition, and only the kept side differs.
        /// </summary>
        static System.Collections.Generic.List<PdfPoint> SelectToolbox(double wrapper, System.Collections.Generic.List<PdfPoint> pathEnabled)
        {
            var a = new System.Collections.Generic.List<PdfPoint>();
            for (int b = 0; b < pathEnabled.Count; b++)
            {
                var c = pathEnabled[b];
                var d = (b == pathEnabled.Count - 1) ? pathEnabled[0] : pathEnabled[b + 1];
                if (c.Y >= wrapper)
                {
                    a.Add(c);
                }

                if ((c.Y > wrapper) && (d.Y < wrapper) || (c.Y < wrapper) && (d.Y > wrapper))
                {
                    if (c.X == d.X)
                    {
                        a.Add(new PdfPoint(c.X, wrapper));
                    }
                    else
                    {
                        var e = ResolveAction(wrapper, c, d);
                        a.Add(e);
                    }
                }
            }

            return a;
        }

        /// <summary>
        /// Mirror of ListActivity that keeps points whose X is at least wrapper.
        /// </summary>
        static System.Collections.Generic.List<PdfPoint> FindConnection(double wrapper, System.Collections.Generic.List<PdfPoint> pathEnabled)
        {
            var a = new System.Collections.Generic.List<PdfPoint>();
            for (int b = 0; b < pathEnabled.Count; b++)
            {
                var c = pathEnabled[b];
                var d = (b == pathEnabled.Count - 1) ? pathEnabled[0] : pathEnabled[b + 1];
                if (c.X >= wrapper)
                {
                    a.Add(c);
                }

                if ((c.X < wrapper) && (d.X > wrapper) || (c.X > wrapper) && (d.X < wrapper))
                {
                    if (c.Y == d.Y)
                    {
                        a.Add(new PdfPoint(wrapper, c.Y));
                    }
                    else
                    {
                        var e = SplitIcon(wrapper, c, d);
                        a.Add(e);
                    }
                }
            }

            return a;
        }

        /// <summary>
        /// Point on the line through the two given points at X = wrapper, found from y = slope·x +
        /// intercept. Callers pass only edges that strictly cross the X line, so the X difference
        /// CopyPartition divides by is never zero. Example: points (0,1) and (2,5) at X = 1 give Y
        /// = 2·1 + 1 = 3.
        /// </summary>
        static PdfPoint SplitIcon(double wrapper, PdfPoint pathEnabled, PdfPoint sessionSet)
        {
            CopyPartition(pathEnabled, sessionSet, out var a, out var b);
            return new PdfPoint()
            {
                X = wrapper,
                Y = (a * wrapper + b)
            };
        }

        /// <summary>
        /// Point on the line through the two points at Y = wrapper, found from x = (y − intercept)
        /// / slope. Callers skip vertical edges and pass only edges that strictly cross, so the
        /// slope is finite and non-zero. Example: points (0,1) and (2,5) at Y = 3 give X = (3 − 1)
        /// / 2 = 1.
        /// </summary>
        static PdfPoint ResolveAction(double wrapper, PdfPoint pathEnabled, PdfPoint sessionSet)
        {
            CopyPartition(pathEnabled, sessionSet, out var a, out var b);
            return new PdfPoint()
            {
                X = ((wrapper - b) / a),
                Y = wrapper
            };
        }

        /// <summary>
        /// Slope and Y-intercept of the line through the two points; the intercept (y1·x2 −
        /// y2·x1)/(x2 − x1) equals y1 − slope·x1. Both values divide by the X difference, and the
        /// clipping passes never call this for points with equal X.
        /// </summary>
        static void CopyPartition(PdfPoint wrapper, PdfPoint pathEnabled, out double sessionSet, out double managerHeader)
        {
            sessionSet = ((pathEnabled.Y - wrapper.Y) / (pathEnabled.X - wrapper.X));
            managerHeader = (((wrapper.Y * pathEnabled.X) - (pathEnabled.Y * wrapper.X)) / (pathEnabled.X - wrapper.X));
        }

        /// <summary>
        /// Approximates an elliptical arc with cubic segments and returns eight numbers per
        /// segment: start point, two control points and end point. The ellipse fits the box at
        /// (wrapper, pathEnabled) of width sessionSet and height managerHeader; the arc starts at
        /// previousSession degrees and sweeps previousVersion degrees. Y is computed as centre
        /// minus radius·sin, which matches the angle direction of RebuildXmlFile.
        /// </summary>
        internal static double[] IncreaseEmulator(double wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession, double previousVersion)
        {
            double a;
            int b;
            if (System.Math.Abs(previousVersion) <= 90)
            {
                a = previousVersion;
                b = 1;
            }
            else
            {
                // Ceiling keeps each segment at or under 90 degrees; for example 200 gives 3
                // segments of 66.67 degrees and a 24-number array, and -270 gives 3 segments of
                // -90.
                b = (int)System.Math.Ceiling(System.Math.Abs(previousVersion) / 90d);
                a = (previousVersion / b);
            }

            // Segments are stored separately, so each segment's start repeats the previous
            // segment's end.
            double[] c = new double[b * 8];
            double d = sessionSet / 2d;
            double e = managerHeader / 2d;
            // Half of the segment angle in radians (degrees·π/360).
            var f = (double)(a * 3.141592653589793 / 360d);
            // Control-point distance as a fraction of the radius: 4/3·(1 − cos h)/sin h for the
            // half-angle h. For a 90-degree segment h is 45 degrees and the factor is about
            // 0.5523. Abs keeps it positive for negative sweeps; the sign branch below handles
            // direction.
            var g = (double)System.Math.Abs(1.3333333333333333 * (1d - System.Math.Cos(f)) / System.Math.Sin(f));
            for (int h = 0; h < b; h++)
            {
                double i = wrapper + sessionSet / 2d;
                double j = (pathEnabled + managerHeader / 2d);
                // Start and end angles of segment h in radians, stepping by the signed segment
                // angle a.
                var k = (double)(((previousSession + h * a) * 3.141592653589793) / 180d);
                var t = (double)(((previousSession + (h + 1) * a) * 3.141592653589793) / 180d);
                var l = (double)System.Math.Cos(k);
                var m = (double)System.Math.Cos(t);
                var n = (double)System.Math.Sin(k);
                var o = (double)System.Math.Sin(t);
                // For a positive sweep, the first control point moves from the start along the
                // tangent (−d·sin, −e·cos) scaled by g, and the second steps back from the end
                // along the end tangent. A negative sweep flips both signs, because g itself is
                // never negative.
                if (a > 0)
                {
                    c[8 * h] = (i + d * l);
                    c[8 * h + 1] = (j - e * n);
                    c[8 * h + 2] = (i + d * (l - g * n));
                    c[8 * h + 3] = (j - e * (n + g * l));
                    c[8 * h + 4] = (i + d * (m + g * o));
                    c[8 * h + 5] = (j - e * (o - g * m));
                    c[8 * h + 6] = (i + d * m);
                    c[8 * h + 7] = (j - e * o);
                }
                else
                {
                    c[8 * h] = (i + d * l);
                    c[8 * h + 1] = (j - e * n);
                    c[8 * h + 2] = (i + d * (l + g * n));
                    c[8 * h + 3] = (j - e * (n - g * l));
                    c[8 * h + 4] = (i + d * (m - g * o));
                    c[8 * h + 5] = (j - e * (o + g * m));
                    c[8 * h + 6] = (i + d * m);
                    c[8 * h + 7] = (j - e * o);
                }
            }

            return c;
        }

        /// <summary>
        /// Writes one of four fixed sequences chosen by an angle of 0, 90, 180 or 270 (270 is also
        /// accepted as -90). Each sequence starts with the 24837 string, then a number pair, then
        /// the 24854 string and more strings. The pair differs per angle: (pathEnabled,
        /// previousSession) for 0, (pathEnabled, sessionSet) for 90, (managerHeader, sessionSet)
        /// for 180 and (managerHeader, previousSession) for 270. Any other angle writes nothing.
        /// The 180 sequence ends without the 24861 string that the other three write last.
        /// </summary>
        internal static void CheckCommand(Stream wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession, int previousVersion)
        {
            if (previousVersion == 0)
            {
                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24837));
                TreeNodeContext.SplitImage(wrapper, new[]
                {
                    pathEnabled,
                    previousSession
                });

                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24854));
                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24861));
            }

            if (previousVersion == 90)
            {
                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24837));
                TreeNodeContext.SplitImage(wrapper, new[]
                {
                    pathEnabled,
                    sessionSet
                });

                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24854));
                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24894));
                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24861));
            }

            if (previousVersion == 180)
            {
                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24837));
                TreeNodeContext.SplitImage(wrapper, new[]
                {
                    managerHeader,
                    sessionSet
                });

                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24854));
                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24927));
            }

            if ((previousVersion == 270) || (previousVersion == -90))
            {
                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24837));
                TreeNodeContext.SplitImage(wrapper, new[]
                {
                    managerHeader,
                    previousSession
                });

                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24854));
                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24960));
                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24861));
            }
        }

        /// <summary>
        /// Writes one number then the 24993 string; RemoveDatabase has the same layout with 24998.
        /// </summary>
        internal static void CheckSelection(Stream wrapper, double pathEnabled)
        {
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                pathEnabled
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24993));
        }

        internal static void RemoveDatabase(Stream wrapper, double pathEnabled)
        {
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                pathEnabled
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24998));
        }

        /// <summary>
        /// The int is widened to double in a one-element array; SplitLine follows the same steps
        /// with the 25008 string.
        /// </summary>
        internal static void AttachDialog(Stream wrapper, int pathEnabled)
        {
            TreeNodeContext.SplitImage(wrapper, new double[]
            {
                pathEnabled
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25003));
        }

        internal static void SplitLine(Stream wrapper, int pathEnabled)
        {
            TreeNodeContext.SplitImage(wrapper, new double[]
            {
                pathEnabled
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25008));
        }

        /// <summary>
        /// A null array writes only the 25013 string. Otherwise it writes the 25028 string, the
        /// whole array, the 25031 string, the single number sessionSet and the 25036 string, in
        /// that order.
        /// </summary>
        internal static void CloneAspect(Stream wrapper, double[] pathEnabled, double sessionSet)
        {
            if (pathEnabled == null)
            {
                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25013));
            }
            else
            {
                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25028));
                TreeNodeContext.SplitImage(wrapper, pathEnabled);
                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25031));
                TreeNodeContext.SplitImage(wrapper, new[]
                {
                    sessionSet
                });

                TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25036));
            }
        }

        /// <summary>
        /// Writes six numbers then the 24854 string, the same order ExitDockingPane uses for each
        /// of its two six-number entries.
        /// </summary>
        internal static void BatchBuildTemplate(Stream wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession, double previousVersion, double urlList)
        {
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                pathEnabled,
                sessionSet,
                managerHeader,
                previousSession,
                previousVersion,
                urlList
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24854));
        }

        /// <summary>
        /// The caller's string and the keyed string go out as two separate writes; GenerateWindow,
        /// SelectReference and HideAssembly follow the same pattern with their own keys.
        /// </summary>
        internal static void InsertStore(Stream wrapper, string pathEnabled)
        {
            TreeNodeContext.ProcessBookmark(wrapper, pathEnabled);
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25041));
        }

        /// <summary>
        /// Writes the 25050 string, the same one ExitDockingPane writes first.
        /// </summary>
        internal static void ProcessRegistry(Stream wrapper)
        {
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25050));
        }

        internal static void SelectSolution(Stream wrapper)
        {
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24832));
        }

        internal static void UpdateNode(Stream wrapper)
        {
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25055));
        }

        internal static void CloseServer(Stream wrapper)
        {
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25064));
        }

        internal static void GenerateWindow(Stream wrapper, string pathEnabled)
        {
            TreeNodeContext.ProcessBookmark(wrapper, pathEnabled);
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25075));
        }

        internal static void SelectReference(Stream wrapper, string pathEnabled)
        {
            TreeNodeContext.ProcessBookmark(wrapper, pathEnabled);
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25084));
        }

        /// <summary>
        /// Passes the array and both ints to the three-argument TreeNodeContext.SplitImage
        /// overload, then writes the color space's BuildNetwork text joined with the 25093 string
        /// as a single write.
        /// </summary>
        internal static void DeployPackage(Stream wrapper, PdfColorSpace pathEnabled, double[] sessionSet, int managerHeader, int previousSession)
        {
            TreeNodeContext.SplitImage(wrapper, sessionSet, managerHeader, previousSession);
            TreeNodeContext.ProcessBookmark(wrapper, pathEnabled.BuildNetwork + BookmarkList.ProcessBookmark(25093));
        }

        /// <summary>
        /// The array is written only when it is non-null and the string, joined with 18831, only
        /// when it is non-null; the closing 25096 string is always written.
        /// </summary>
        internal static void CheckToolbar(Stream wrapper, PdfColorSpace pathEnabled, string sessionSet, double[] managerHeader, int previousSession, int previousVersion)
        {
            if (managerHeader != null)
            {
                TreeNodeContext.SplitImage(wrapper, managerHeader, previousSession, previousVersion);
            }

            if (sessionSet != null)
            {
                TreeNodeContext.ProcessBookmark(wrapper, sessionSet + BookmarkList.ProcessBookmark(18831));
            }

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25096));
        }

        /// <summary>
        /// Same steps as DeployPackage, but with the color space's CopyConfig text in front of the
        /// 25093 string.
        /// </summary>
        internal static void HideDockingPane(Stream wrapper, PdfColorSpace pathEnabled, double[] sessionSet, int managerHeader, int previousSession)
        {
            TreeNodeContext.SplitImage(wrapper, sessionSet, managerHeader, previousSession);
            TreeNodeContext.ProcessBookmark(wrapper, pathEnabled.CopyConfig + BookmarkList.ProcessBookmark(25093));
        }

        /// <summary>
        /// Same as CheckToolbar except that it closes with the 25105 string.
        /// </summary>
        internal static void BuildNetwork(Stream wrapper, PdfColorSpace pathEnabled, string sessionSet, double[] managerHeader, int previousSession, int previousVersion)
        {
            if (managerHeader != null)
            {
                TreeNodeContext.SplitImage(wrapper, managerHeader, previousSession, previousVersion);
            }

            if (sessionSet != null)
            {
                TreeNodeContext.ProcessBookmark(wrapper, sessionSet + BookmarkList.ProcessBookmark(18831));
            }

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25105));
        }

        /// <summary>
        /// This and the argument-free writers after it each write one keyed string and nothing
        /// else.
        /// </summary>
        internal static void CopyConfig(Stream wrapper)
        {
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25114));
        }

        internal static void CheckNetwork(Stream wrapper)
        {
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25119));
        }

        internal static void DisconnectStub(Stream wrapper)
        {
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25124));
        }

        internal static void ProcessOutline(Stream wrapper)
        {
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25131));
        }

        internal static void FindIcon(Stream wrapper)
        {
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25136));
        }

        internal static void ExitVector(Stream wrapper)
        {
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25143));
        }

        internal static void HideAssembly(Stream wrapper, string pathEnabled)
        {
            TreeNodeContext.ProcessBookmark(wrapper, pathEnabled);
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25148));
        }

        /// <summary>
        /// DeployPlugin, ChangeFile and SaveDomain call this after their last point, and SplitQueue
        /// calls it in some modes.
        /// </summary>
        internal static void RebuildBitmap(Stream wrapper)
        {
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25157));
        }

        /// <summary>
        /// Writes a point pair then the 25162 string; the shape writers use it for their first
        /// point.
        /// </summary>
        internal static void CopyTeltanex(Stream wrapper, double pathEnabled, double sessionSet)
        {
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                pathEnabled,
                sessionSet
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25162));
        }

        /// <summary>
        /// Same two-number layout as CopyTeltanex but with the 25167 string; shape writers use it
        /// for each later single point.
        /// </summary>
        internal static void UncheckPage(Stream wrapper, double pathEnabled, double sessionSet)
        {
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                pathEnabled,
                sessionSet
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25167));
        }

        /// <summary>
        /// Writes six numbers then the 25172 string. The arc and corner code passes two control
        /// points followed by an end point, in that order.
        /// </summary>
        internal static void AttachToolbox(Stream wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession, double previousVersion, double urlList)
        {
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                pathEnabled,
                sessionSet,
                managerHeader,
                previousSession,
                previousVersion,
                urlList
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25172));
        }

        /// <summary>
        /// Writes four numbers then the 25177 string; UncheckWindow does the same with 25182.
        /// </summary>
        internal static void Show(Stream wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession)
        {
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                pathEnabled,
                sessionSet,
                managerHeader,
                previousSession
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25177));
        }

        /// <summary>
        /// DeployMemory passes a true corner followed by the inset point after it.
        /// </summary>
        internal static void UncheckWindow(Stream wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession)
        {
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                pathEnabled,
                sessionSet,
                managerHeader,
                previousSession
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25182));
        }

        /// <summary>
        /// Writes (pathEnabled, sessionSet) via CopyTeltanex and (managerHeader, previousSession)
        /// via UncheckPage, with no rotation and no closing call.
        /// </summary>
        internal static void NavigateProcess(Stream wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession)
        {
            CopyTeltanex(wrapper, pathEnabled, sessionSet);
            UncheckPage(wrapper, managerHeader, previousSession);
        }

        /// <summary>
        /// Writes a rectangle at (pathEnabled, sessionSet) of width managerHeader and height
        /// previousSession, rotated by previousVersion degrees about that first corner. The pivot
        /// corner would map to itself, so it is written as given; the other three corners go
        /// through RebuildXmlFile first, then four points and RebuildBitmap follow. Example: corner
        /// (0,0), size 10×5, angle 90: (10,0) becomes (0,-10) and (10,5) becomes (5,-10).
        /// </summary>
        internal static void SaveDomain(Stream wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession, double previousVersion)
        {
            RebuildXmlFile(pathEnabled, sessionSet, (pathEnabled + managerHeader), sessionSet, previousVersion, out var a, out var b);
            RebuildXmlFile(pathEnabled, sessionSet, (pathEnabled + managerHeader), (sessionSet + previousSession), previousVersion, out var c, out var d);
            RebuildXmlFile(pathEnabled, sessionSet, pathEnabled, (sessionSet + previousSession), previousVersion, out var e, out var f);
            CopyTeltanex(wrapper, pathEnabled, sessionSet);
            UncheckPage(wrapper, a, b);
            UncheckPage(wrapper, c, d);
            UncheckPage(wrapper, e, f);
            RebuildBitmap(wrapper);
        }

        /// <summary>
        /// Writes a rectangle whose corners are cut by side points inset previousVersion/2 along X
        /// and urlList/2 along Y, rotated by nodeToken degrees about (pathEnabled, sessionSet).
        /// Each side runs between two inset points via UncheckPage, and each corner is an
        /// UncheckWindow call with the true corner followed by the inset point on the next side.
        /// Example: x 0, width 20, previousVersion 6 makes the side at Y = sessionSet run from X 3
        /// to X 17. It ends back at the first inset point, with no RebuildBitmap.
        /// </summary>
        internal static void DeployMemory(Stream wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession, double previousVersion, double urlList, double nodeToken)
        {
            double a = pathEnabled;
            double b = sessionSet;
            double c = (pathEnabled + managerHeader);
            double d = sessionSet;
            double e = (pathEnabled + managerHeader);
            double f = (sessionSet + previousSession);
            double g = pathEnabled;
            double h = (sessionSet + previousSession);
            double i = (a + previousVersion / 2d);
            double j = b;
            double k = (c - previousVersion / 2d);
            double l = d;
            double m = c;
            double n = (d + urlList / 2d);
            double o = e;
            double p = (f - urlList / 2d);
            double q = (e - previousVersion / 2d);
            double r = f;
            double s = (g + previousVersion / 2d);
            double t = h;
            double u = g;
            double v = (h - urlList / 2d);
            double w = a;
            double x = (b + urlList / 2d);
            // All inset points above are derived from unrotated corners; rotating a corner earlier
            // would shift every point computed from it. The pivot corner (a, b) is not rotated
            // because it would map to itself.
            RebuildXmlFile(pathEnabled, sessionSet, c, d, nodeToken, out c, out d);
            RebuildXmlFile(pathEnabled, sessionSet, e, f, nodeToken, out e, out f);
            RebuildXmlFile(pathEnabled, sessionSet, g, h, nodeToken, out g, out h);
            RebuildXmlFile(pathEnabled, sessionSet, i, j, nodeToken, out i, out j);
            RebuildXmlFile(pathEnabled, sessionSet, k, l, nodeToken, out k, out l);
            RebuildXmlFile(pathEnabled, sessionSet, m, n, nodeToken, out m, out n);
            RebuildXmlFile(pathEnabled, sessionSet, o, p, nodeToken, out o, out p);
            RebuildXmlFile(pathEnabled, sessionSet, q, r, nodeToken, out q, out r);
            RebuildXmlFile(pathEnabled, sessionSet, s, t, nodeToken, out s, out t);
            RebuildXmlFile(pathEnabled, sessionSet, u, v, nodeToken, out u, out v);
            RebuildXmlFile(pathEnabled, sessionSet, w, x, nodeToken, out w, out x);
            CopyTeltanex(wrapper, i, j);
            UncheckPage(wrapper, k, l);
            UncheckWindow(wrapper, c, d, m, n);
            UncheckPage(wrapper, o, p);
            UncheckWindow(wrapper, e, f, q, r);
            UncheckPage(wrapper, s, t);
            UncheckWindow(wrapper, g, h, u, v);
            UncheckPage(wrapper, w, x);
            UncheckWindow(wrapper, a, b, i, j);
        }

        /// <summary>
        /// Writes the same inset rectangle as DeployMemory, but each corner becomes one
        /// AttachToolbox curve. Its control points lie on the two sides, moved 0.55 of the inset
        /// from each inset point toward the corner. Example: inset b = 4 on the side X = x + width
        /// gives the side point at right − 4 and the control point at right − 4 + 2.2 = right −
        /// 1.8. No RebuildBitmap is written.
        /// </summary>
        internal static void ResolvePartition(Stream wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession, double previousVersion, double urlList, double nodeToken)
        {
            double a = 0.55;
            var b = (previousVersion / 2d);
            var c = (urlList / 2d);
            double d = (pathEnabled + b);
            double e = sessionSet;
            double f = (pathEnabled + managerHeader - b);
            double g = sessionSet;
            double h = (f + a * b);
            double i = sessionSet;
            double j = (pathEnabled + managerHeader);
            double k = (sessionSet + c - a * c);
            double l = (pathEnabled + managerHeader);
            double m = (sessionSet + c);
            double n = (pathEnabled + managerHeader);
            double o = (sessionSet + previousSession - c);
            double p = (pathEnabled + managerHeader);
            double q = (o + a * c);
            double r = (pathEnabled + managerHeader - b + a * b);
            double s = (sessionSet + previousSession);
            double t = (pathEnabled + managerHeader - b);
            double u = (sessionSet + previousSession);
            double v = (pathEnabled + b);
            double w = (sessionSet + previousSession);
            double x = (v - a * b);
            double y = (sessionSet + previousSession);
            double z = pathEnabled;
            double aa = (sessionSet + previousSession - c + a * c);
            double ab = pathEnabled;
            double ac = (sessionSet + previousSession - c);
            double ad = pathEnabled;
            double ae = (sessionSet + c);
            double af = pathEnabled;
            double ag = (sessionSet + c - a * c);
            double ah = (pathEnabled + b - a * b);
            double ai = sessionSet;
            // aj and ak copy the start point before it is rotated, so the last curve's end point
            // is rotated separately and lands on the first point.
            double aj = d;
            double ak = e;
            // Rotation starts only after h, q and x and the copies have read their unrotated
            // neighbours.
            RebuildXmlFile(pathEnabled, sessionSet, d, e, nodeToken, out d, out e);
            RebuildXmlFile(pathEnabled, sessionSet, f, g, nodeToken, out f, out g);
            RebuildXmlFile(pathEnabled, sessionSet, h, i, nodeToken, out h, out i);
            RebuildXmlFile(pathEnabled, sessionSet, j, k, nodeToken, out j, out k);
            RebuildXmlFile(pathEnabled, sessionSet, l, m, nodeToken, out l, out m);
            RebuildXmlFile(pathEnabled, sessionSet, n, o, nodeToken, out n, out o);
            RebuildXmlFile(pathEnabled, sessionSet, p, q, nodeToken, out p, out q);
            RebuildXmlFile(pathEnabled, sessionSet, r, s, nodeToken, out r, out s);
            RebuildXmlFile(pathEnabled, sessionSet, t, u, nodeToken, out t, out u);
            RebuildXmlFile(pathEnabled, sessionSet, v, w, nodeToken, out v, out w);
            RebuildXmlFile(pathEnabled, sessionSet, x, y, nodeToken, out x, out y);
            RebuildXmlFile(pathEnabled, sessionSet, z, aa, nodeToken, out z, out aa);
            RebuildXmlFile(pathEnabled, sessionSet, ab, ac, nodeToken, out ab, out ac);
            RebuildXmlFile(pathEnabled, sessionSet, ad, ae, nodeToken, out ad, out ae);
            RebuildXmlFile(pathEnabled, sessionSet, af, ag, nodeToken, out af, out ag);
            RebuildXmlFile(pathEnabled, sessionSet, ah, ai, nodeToken, out ah, out ai);
            RebuildXmlFile(pathEnabled, sessionSet, aj, ak, nodeToken, out aj, out ak);
            CopyTeltanex(wrapper, d, e);
            UncheckPage(wrapper, f, g);
            AttachToolbox(wrapper, h, i, j, k, l, m);
            UncheckPage(wrapper, n, o);
            AttachToolbox(wrapper, p, q, r, s, t, u);
            UncheckPage(wrapper, v, w);
            AttachToolbox(wrapper, x, y, z, aa, ab, ac);
            UncheckPage(wrapper, ad, ae);
            AttachToolbox(wrapper, af, ag, ah, ai, aj, ak);
        }

        /// <summary>
        /// Writes a polyline from flat x,y pairs: the first pair via CopyTeltanex, each later pair
        /// via UncheckPage, then RebuildBitmap. The array needs at least two numbers and an even
        /// count, because an odd count makes the last UncheckPage read past the end and throw
        /// IndexOutOfRangeException.
        /// </summary>
        internal static void DeployPlugin(Stream wrapper, double[] pathEnabled)
        {
            CopyTeltanex(wrapper, pathEnabled[0], pathEnabled[1]);
            for (int a = 2; a < pathEnabled.Length; a += 2)
            {
                UncheckPage(wrapper, pathEnabled[a], pathEnabled[a + 1]);
            }

            RebuildBitmap(wrapper);
        }

        /// <summary>
        /// Each inner array becomes its own DeployPlugin call, so each one ends with its own
        /// RebuildBitmap; an empty outer array writes nothing.
        /// </summary>
        internal static void TestMenuItem(Stream wrapper, double[][] pathEnabled)
        {
            for (int a = 0; a < pathEnabled.Length; a++)
            {
                DeployPlugin(wrapper, pathEnabled[a]);
            }
        }

        /// <summary>
        /// Writes an ellipse fitting the box (pathEnabled, sessionSet, managerHeader,
        /// previousSession) as four AttachToolbox curves, rotated by previousVersion degrees about
        /// (pathEnabled, sessionSet). It starts at the middle of the side X = x + width, passes the
        /// middles of Y = y + height, X = x and Y = y, and returns to the start. Each curve's
        /// control points sit on the box edges, 0.55 of a half-axis from the curve's ends. No
        /// RebuildBitmap is written.
        /// </summary>
        internal static void ExtractMenu(Stream wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession, double previousVersion)
        {
            double a = 0.55;
            var b = (managerHeader / 2d);
            var c = (previousSession / 2d);
            double d = (pathEnabled + managerHeader);
            double e = (sessionSet + c);
            double f = (pathEnabled + managerHeader);
            double g = (sessionSet + c + a * c);
            double h = (pathEnabled + b + a * b);
            double i = (sessionSet + previousSession);
            double j = (pathEnabled + b);
            double k = (sessionSet + previousSession);
            double l = (pathEnabled + b - a * b);
            double m = (sessionSet + previousSession);
            double n = pathEnabled;
            double o = (sessionSet + c + a * c);
            double p = pathEnabled;
            double q = (sessionSet + c);
            double r = pathEnabled;
            double s = (sessionSet + c - a * c);
            double t = (pathEnabled + b - a * b);
            double u = sessionSet;
            double v = (pathEnabled + b);
            double w = sessionSet;
            double x = (pathEnabled + b + a * b);
            double y = sessionSet;
            double z = (pathEnabled + managerHeader);
            double aa = (sessionSet + c - a * c);
            double ab = (pathEnabled + managerHeader);
            double ac = (sessionSet + c);
            RebuildXmlFile(pathEnabled, sessionSet, d, e, previousVersion, out d, out e);
            RebuildXmlFile(pathEnabled, sessionSet, f, g, previousVersion, out f, out g);
            RebuildXmlFile(pathEnabled, sessionSet, h, i, previousVersion, out h, out i);
            RebuildXmlFile(pathEnabled, sessionSet, j, k, previousVersion, out j, out k);
            RebuildXmlFile(pathEnabled, sessionSet, l, m, previousVersion, out l, out m);
            RebuildXmlFile(pathEnabled, sessionSet, n, o, previousVersion, out n, out o);
            RebuildXmlFile(pathEnabled, sessionSet, p, q, previousVersion, out p, out q);
            RebuildXmlFile(pathEnabled, sessionSet, r, s, previousVersion, out r, out s);
            RebuildXmlFile(pathEnabled, sessionSet, t, u, previousVersion, out t, out u);
            RebuildXmlFile(pathEnabled, sessionSet, v, w, previousVersion, out v, out w);
            RebuildXmlFile(pathEnabled, sessionSet, x, y, previousVersion, out x, out y);
            RebuildXmlFile(pathEnabled, sessionSet, z, aa, previousVersion, out z, out aa);
            RebuildXmlFile(pathEnabled, sessionSet, ab, ac, previousVersion, out ab, out ac);
            CopyTeltanex(wrapper, d, e);
            AttachToolbox(wrapper, f, g, h, i, j, k);
            AttachToolbox(wrapper, l, m, n, o, p, q);
            AttachToolbox(wrapper, r, s, t, u, v, w);
            AttachToolbox(wrapper, x, y, z, aa, ab, ac);
        }

        /// <summary>
        /// Writes an elliptical arc in the box (pathEnabled, sessionSet, managerHeader,
        /// previousSession), starting at previousVersion degrees and sweeping urlList degrees,
        /// rotated by nodeToken about (pathEnabled, sessionSet). The segment split and
        /// control-point rule match IncreaseEmulator, but each segment is rotated and written at
        /// once with AttachToolbox. lineInitialized decides how the arc begins and whether
        /// RebuildBitmap follows; firstQuery matters only in mode 3.
        /// </summary>
        internal static void SplitQueue(Stream wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession, double previousVersion, double urlList, double nodeToken, int lineInitialized, bool firstQuery)
        {
            double a;
            int b;
            if (System.Math.Abs(urlList) <= 90)
            {
                a = urlList;
                b = 1;
            }
            else
            {
                // Same split as IncreaseEmulator: for example, a 270-degree sweep becomes 3
                // segments of 90.
                b = (int)System.Math.Ceiling(System.Math.Abs(urlList) / 90d);
                a = (urlList / b);
            }

            var c = (managerHeader / 2d);
            var d = (previousSession / 2d);
            var e = (double)(a * 3.141592653589793 / 360d);
            var f = (double)System.Math.Abs(1.3333333333333333 * (1d - System.Math.Cos(e)) / System.Math.Sin(e));
            // g marks the first segment, the only one whose start point is written; each later
            // segment begins where the previous one ended.
            var g = true;
            double[] h = null;
            for (int i = 0; i < b; i++)
            {
                double j = (pathEnabled + managerHeader / 2d);
                double k = (sessionSet + previousSession / 2d);
                var l = (double)(((previousVersion + i * a) * 3.141592653589793) / 180d);
                var u = (double)(((previousVersion + (i + 1) * a) * 3.141592653589793) / 180d);
                var m = (double)System.Math.Cos(l);
                var n = (double)System.Math.Cos(u);
                var o = (double)System.Math.Sin(l);
                var p = (double)System.Math.Sin(u);
                if (a > 0)
                {
                    h = new[]
                    {
                        (j + c * m),
                        (k - d * o),
                        (j + c * (m - f * o)),
                        (k - d * (o + f * m)),
                        (j + c * (n + f * p)),
                        (k - d * (p - f * n)),
                        (j + c * n),
                        (k - d * p)
                    };
                }
                else
                {
                    h = new[]
                    {
                        (j + c * m),
                        (k - d * o),
                        (j + c * (m + f * o)),
                        (k - d * (o - f * m)),
                        (j + c * (n - f * p)),
                        (k - d * (p + f * n)),
                        (j + c * n),
                        (k - d * p)
                    };
                }

                // The box centre (j, k) and all four segment points are rotated about
                // (pathEnabled, sessionSet) before anything is written; the centre is written only
                // in mode 1.
                RebuildXmlFile(pathEnabled, sessionSet, j, k, nodeToken, out j, out k);
                RebuildXmlFile(pathEnabled, sessionSet, h[0], h[1], nodeToken, out h[0], out h[1]);
                RebuildXmlFile(pathEnabled, sessionSet, h[2], h[3], nodeToken, out h[2], out h[3]);
                RebuildXmlFile(pathEnabled, sessionSet, h[4], h[5], nodeToken, out h[4], out h[5]);
                RebuildXmlFile(pathEnabled, sessionSet, h[6], h[7], nodeToken, out h[6], out h[7]);
                if (g)
                {
                    // Modes 0, 2 and 3 write the arc start with CopyTeltanex, except mode 3 with
                    // firstQuery, which uses UncheckPage. Mode 1 writes the rotated box centre
                    // with CopyTeltanex and then the arc start with UncheckPage. Any other value
                    // writes no start point.
                    switch (lineInitialized)
                    {
                        case 0:
                        case 2:
                        case 3:
                            if ((lineInitialized == 3) & firstQuery)
                            {
                                UncheckPage(wrapper, h[0], h[1]);
                            }
                            else
                            {
                                CopyTeltanex(wrapper, h[0], h[1]);
                            }

                            break;

                        case 1:
                            CopyTeltanex(wrapper, j, k);
                            UncheckPage(wrapper, h[0], h[1]);
                            break;
                    }

                    g = false;
                }

                AttachToolbox(wrapper, h[2], h[3], h[4], h[5], h[6], h[7]);
            }

            // RebuildBitmap follows for modes 1 and 2 and for mode 3 with firstQuery; mode 0, mode
            // 3 without firstQuery and any other value end without it.
            if ((lineInitialized == 1) || (lineInitialized == 2) || ((lineInitialized == 3) & firstQuery))
            {
                RebuildBitmap(wrapper);
            }
        }

        /// <summary>
        /// Builds the same rotated arc as SplitQueue but writes it backwards, from its end point to
        /// its start. Points are gathered into one list, the list is reversed, and it is then
        /// written as an optional first pair followed by groups of six.
        /// </summary>
        internal static void DetachPlugin(Stream wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession, double previousVersion, double urlList, double nodeToken, bool lineInitialized)
        {
            double a;
            int b;
            if (System.Math.Abs(urlList) <= 90)
            {
                a = urlList;
                b = 1;
            }
            else
            {
                b = (int)System.Math.Ceiling(System.Math.Abs(urlList) / 90d);
                a = (urlList / b);
            }

            var c = (managerHeader / 2d);
            var d = (previousSession / 2d);
            var e = (double)(a * 3.141592653589793 / 360d);
            var f = (double)System.Math.Abs(1.3333333333333333 * (1d - System.Math.Cos(e)) / System.Math.Sin(e));
            var g = new System.Collections.Generic.List<double>();
            var h = true;
            double[] i = null;
            for (int j = 0; j < b; j++)
            {
                double k = (pathEnabled + managerHeader / 2d);
                double l = (sessionSet + previousSession / 2d);
                var m = (double)(((previousVersion + j * a) * 3.141592653589793) / 180d);
                var y = (double)(((previousVersion + (j + 1) * a) * 3.141592653589793) / 180d);
                var n = (double)System.Math.Cos(m);
                var o = (double)System.Math.Cos(y);
                var p = (double)System.Math.Sin(m);
                var q = (double)System.Math.Sin(y);
                if (a > 0)
                {
                    i = new[]
                    {
                        (k + c * n),
                        (l - d * p),
                        (k + c * (n - f * p)),
                        (l - d * (p + f * n)),
                        (k + c * (o + f * q)),
                        (l - d * (q - f * o)),
                        (k + c * o),
                        (l - d * q)
                    };
                }
                else
                {
                    i = new[]
                    {
                        (k + c * n),
                        (l - d * p),
                        (k + c * (n + f * p)),
                        (l - d * (p - f * n)),
                        (k + c * (o - f * q)),
                        (l - d * (q + f * o)),
                        (k + c * o),
                        (l - d * q)
                    };
                }

                RebuildXmlFile(pathEnabled, sessionSet, k, l, nodeToken, out k, out l);
                RebuildXmlFile(pathEnabled, sessionSet, i[0], i[1], nodeToken, out i[0], out i[1]);
                RebuildXmlFile(pathEnabled, sessionSet, i[2], i[3], nodeToken, out i[2], out i[3]);
                RebuildXmlFile(pathEnabled, sessionSet, i[4], i[5], nodeToken, out i[4], out i[5]);
                RebuildXmlFile(pathEnabled, sessionSet, i[6], i[7], nodeToken, out i[6], out i[7]);
                if (h)
                {
                    // Each point is stored Y first, then X, so reversing the whole list reverses
                    // the point order while each pair still reads X then Y. Only the first segment
                    // adds its start point; later segments add their control points and end point.
                    g.Add(i[1]);
                    g.Add(i[0]);
                    h = false;
                }

                g.Add(i[3]);
                g.Add(i[2]);
                g.Add(i[5]);
                g.Add(i[4]);
                g.Add(i[7]);
                g.Add(i[6]);
            }

            if (lineInitialized)
            {
                // With lineInitialized true, the arc's final end point is dropped; after reversal
                // that would be the first pair, so the list holds exactly six numbers per segment
                // and no CopyTeltanex is written. Example: 2 segments give 14 numbers, trimmed to
                // 12 for two AttachToolbox calls.
                g.RemoveRange(g.Count - 2, 2);
            }

            g.Reverse();
            int r = 0;
            if (!lineInitialized)
            {
                // C# evaluates arguments left to right, so this passes g[0] then g[1] and leaves r
                // at 2.
                CopyTeltanex(wrapper, g[r++], g[r++]);
            }

            while (r < g.Count)
            {
                AttachToolbox(wrapper, g[r], g[r + 1], g[r + 2], g[r + 3], g[r + 4], g[r + 5]);
                r += 6;
            }
        }

        /// <summary>
        /// One start pair followed by one six-number curve, with no closing call.
        /// </summary>
        internal static void EditDisk(Stream wrapper, double pathEnabled, double sessionSet, double managerHeader, double previousSession, double previousVersion, double urlList, double nodeToken, double lineInitialized)
        {
            CopyTeltanex(wrapper, pathEnabled, sessionSet);
            AttachToolbox(wrapper, managerHeader, previousSession, previousVersion, urlList, nodeToken, lineInitialized);
        }

        /// <summary>
        /// Flat array holding a start pair followed by groups of six, ending with RebuildBitmap.
        /// Its length must be 2 plus a multiple of 6, or the last group reads past the end and
        /// throws IndexOutOfRangeException.
        /// </summary>
        internal static void ChangeFile(Stream wrapper, double[] pathEnabled)
        {
            CopyTeltanex(wrapper, pathEnabled[0], pathEnabled[1]);
            for (int a = 2; a < pathEnabled.Length; a += 6)
            {
                AttachToolbox(wrapper, pathEnabled[a], pathEnabled[a + 1], pathEnabled[a + 2], pathEnabled[a + 3], pathEnabled[a + 4], pathEnabled[a + 5]);
            }

            RebuildBitmap(wrapper);
        }

        /// <summary>
        /// Writes the 25050 string, an optional PdfGrayColorSpace block, then two six-number
        /// entries each followed by the 24854 string, and last the caller's text joined with the
        /// 25187 string. The first entry is built from the sine and cosine of -urlList, with (c, d)
        /// as its last two numbers. The second holds nodeToken·versionAvailable and
        /// -(lineInitialized·firstQuery) on its diagonal, so a -1 in firstQuery or versionAvailable
        /// flips that entry's sign and also picks a different (c, d) below.
        /// </summary>
        internal static void ExitDockingPane(Stream wrapper, string pathEnabled, double sessionSet, double managerHeader, double previousSession, double previousVersion, double urlList, double nodeToken, double lineInitialized, int firstQuery, int versionAvailable, bool userDataID)
        {
            // After this negation, a and b hold the sine and cosine of the caller's angle negated,
            // while the RebuildXmlFile calls pass -urlList, which is the caller's original angle.
            urlList = -urlList;
            double a = System.Math.Sin(3.141592653589793 * urlList / 180d);
            double b = System.Math.Cos(3.141592653589793 * urlList / 180d);
            // Default (c, d): (sessionSet, managerHeader) moved previousVersion along the rotated
            // Y axis. With urlList 0 this is (sessionSet, managerHeader + previousVersion).
            double c = (sessionSet - previousVersion * a);
            double d = (managerHeader + previousVersion * b);
            // If both are -1, (sessionSet + previousSession, managerHeader) is rotated about
            // (sessionSet, managerHeader). If only firstQuery is -1, the unmoved (sessionSet,
            // managerHeader) is used. If only versionAvailable is -1, (sessionSet +
            // previousSession, managerHeader + previousVersion) is rotated the same way.
            if ((firstQuery == -1) && (versionAvailable == -1))
            {
                RebuildXmlFile(sessionSet, managerHeader, (sessionSet + previousSession), managerHeader, -urlList, out c, out d);
            }
            else if (firstQuery == -1)
            {
                c = sessionSet;
                d = managerHeader;
            }
            else if (versionAvailable == -1)
            {
                RebuildXmlFile(sessionSet, managerHeader, (sessionSet + previousSession), (managerHeader + previousVersion), -urlList, out c, out d);
            }

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25050));
            if (userDataID)
            {
                // Only when userDataID is true: two name writes and two PdfGrayColorSpace writes
                // with a one-zero array and the ints 0 and 1, all before the two entries.
                SelectReference(wrapper, BookmarkList.ProcessBookmark(15432));
                HideDockingPane(wrapper, PdfGrayColorSpace.Instance, new double[1], 0, 1);
                GenerateWindow(wrapper, BookmarkList.ProcessBookmark(15432));
                DeployPackage(wrapper, PdfGrayColorSpace.Instance, new double[1], 0, 1);
            }

            TreeNodeContext.SplitImage(wrapper, new[]
            {
                b,
                a,
                -a,
                b,
                c,
                d
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24854));
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                (nodeToken * versionAvailable),
                0,
                0,
                -(lineInitialized * firstQuery),
                0,
                0
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(24854));
            TreeNodeContext.ProcessBookmark(wrapper, pathEnabled + BookmarkList.ProcessBookmark(25187));
        }

        /// <summary>
        /// Writes a fixed sequence in this order: FreeResource with the int and five numbers,
        /// TestDrive with the name and managerHeader, the raw bytes via ClearBitmap, then
        /// ViewGroup.
        /// </summary>
        internal static void ProcessCondition(Stream wrapper, byte[] pathEnabled, string sessionSet, double managerHeader, int previousSession, double previousVersion, double urlList, double nodeToken, double lineInitialized, double firstQuery)
        {
            FreeResource(wrapper, previousSession, previousVersion, urlList, nodeToken, lineInitialized, firstQuery);
            TestDrive(wrapper, sessionSet, managerHeader);
            ClearBitmap(wrapper, pathEnabled);
            ViewGroup(wrapper);
        }

        /// <summary>
        /// Writes the 25200 string, then a six-number entry [cos, sin, sin, -cos] of the negated
        /// angle with (previousSession, previousVersion) last, then 25207, then the int as text
        /// joined with 25214. It finishes with RemoveConfig for sessionSet and ConnectProcess for
        /// managerHeader. The 2×2 part has determinant −cos² − sin² = −1, so it mirrors as well as
        /// rotates.
        /// </summary>
        internal static void FreeResource(Stream wrapper, int pathEnabled, double sessionSet, double managerHeader, double previousSession, double previousVersion, double urlList)
        {
            urlList = -urlList;
            double a = System.Math.Sin(3.141592653589793 * urlList / 180d);
            double b = System.Math.Cos(3.141592653589793 * urlList / 180d);
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25200));
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                b,
                a,
                a,
                -b,
                previousSession,
                previousVersion
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25207));
            TreeNodeContext.ProcessBookmark(wrapper, pathEnabled.ToString() + BookmarkList.ProcessBookmark(25214));
            RemoveConfig(wrapper, sessionSet);
            ConnectProcess(wrapper, managerHeader);
        }

        /// <summary>
        /// The int is widened into a one-element long array for TreeNodeContext.PublishTeltanex,
        /// then the 25223 string follows.
        /// </summary>
        internal static void FormatMemory(Stream wrapper, int pathEnabled)
        {
            TreeNodeContext.PublishTeltanex(wrapper, new long[]
            {
                pathEnabled
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25223));
        }

        /// <summary>
        /// Writes the whole array; a null array throws NullReferenceException at .Length.
        /// </summary>
        internal static void ClearBitmap(Stream wrapper, byte[] pathEnabled)
        {
            ClearBitmap(wrapper, pathEnabled, pathEnabled.Length);
        }

        /// <summary>
        /// Writes the single byte 91 straight to the stream, then the first sessionSet bytes
        /// unchanged, then the 25230 string. sessionSet must not exceed the array length.
        /// </summary>
        internal static void ClearBitmap(Stream wrapper, byte[] pathEnabled, int sessionSet)
        {
            wrapper.WriteByte(91);
            wrapper.Write(pathEnabled, 0, sessionSet);
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25230));
        }

        /// <summary>
        /// Writes one number then the 25241 string; PublishServer does the same with two numbers
        /// and 25248.
        /// </summary>
        internal static void DetachStub(Stream wrapper, double pathEnabled)
        {
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                pathEnabled
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25241));
        }

        internal static void PublishServer(Stream wrapper, double pathEnabled, double sessionSet)
        {
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                pathEnabled,
                sessionSet
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25248));
        }

        /// <summary>
        /// Writes the name joined with the 18831 string, one number, then the 25255 string;
        /// ProcessCondition calls it right after FreeResource.
        /// </summary>
        internal static void TestDrive(Stream wrapper, string pathEnabled, double sessionSet)
        {
            TreeNodeContext.ProcessBookmark(wrapper, pathEnabled + BookmarkList.ProcessBookmark(18831));
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                sessionSet
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25255));
        }

        internal static void ViewGroup(Stream wrapper)
        {
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25262));
        }

        /// <summary>
        /// Writes one number and the 25269 string; FreeResource calls it just before
        /// ConnectProcess.
        /// </summary>
        internal static void RemoveConfig(Stream wrapper, double pathEnabled)
        {
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                pathEnabled
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25269));
        }

        /// <summary>
        /// Writes one number and the 25276 string as the last step of FreeResource.
        /// </summary>
        internal static void ConnectProcess(Stream wrapper, double pathEnabled)
        {
            TreeNodeContext.SplitImage(wrapper, new[]
            {
                pathEnabled
            });

            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25276));
        }

        /// <summary>
        /// Formats the name with BuilderToken.PublishBitmap, passing whether it already starts with
        /// the 131 string, and writes the result joined with the 25283 string.
        /// </summary>
        internal static void DeleteMethod(Stream wrapper, string pathEnabled)
        {
            string a = BuilderToken.PublishBitmap(pathEnabled, pathEnabled.StartsWith(BookmarkList.ProcessBookmark(131)));
            TreeNodeContext.ProcessBookmark(wrapper, a + BookmarkList.ProcessBookmark(25283));
        }

        /// <summary>
        /// Writes the formatted name joined with 18831, then runs the dictionary's UncheckWindow
        /// with an AssistantEventArgs built on the same stream, then writes 25294. Anything the
        /// dictionary writes to that stream therefore lands between the two strings.
        /// </summary>
        internal static void DeleteMethod(Stream wrapper, string pathEnabled, PdfCosDictionary sessionSet)
        {
            string a = BuilderToken.PublishBitmap(pathEnabled, pathEnabled.StartsWith(BookmarkList.ProcessBookmark(131)));
            TreeNodeContext.ProcessBookmark(wrapper, a + BookmarkList.ProcessBookmark(18831));
            var b = new AssistantEventArgs(0, wrapper, new BookmarkAttribute(), false);
            sessionSet.UncheckWindow(b, 0L);
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25294));
        }

        /// <summary>
        /// The 25305 string, the text and the 25294 string are joined before the call, so they go
        /// out as one write.
        /// </summary>
        internal static void CleanDialog(Stream wrapper, string pathEnabled)
        {
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25305) + pathEnabled + BookmarkList.ProcessBookmark(25294));
        }

        /// <summary>
        /// Writes only the 25314 string.
        /// </summary>
        internal static void FindPartition(Stream wrapper)
        {
            TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25314));
        }
    }

    #endregion Class DiskEditor
}
