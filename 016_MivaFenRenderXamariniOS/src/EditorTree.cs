/*
 * Flattens a path of operator codes and coordinates into a flat list of (x, y, code) entries in
 * pathCache, which a caller then walks with ResolveReference. Each path method reads points per
 * operator and can map them through a matrix. Moves and lines are appended directly. Curves go
 * through the shared XmlFileEditor, which subdivides them into points that CleanAssistant copies
 * back into the cache. Entries come from the PageEventArgs pool passed to the constructor.
 * HideReference clears the cache and sets the scale, and BatchBuildMethod positions the read
 * cursor that ResolveReference advances.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Xamarin.iOS
{
    internal class EditorTree:PartitionSerializer
    {
        internal EditorTree(double previousOutput, PageEventArgs activeLock)
        {
            pathCache = new System.Collections.Generic.List<AddinConverter>();

            uriID = previousOutput;
            childGenerator = activeLock;
            // The editor is built with zero control points and a null pool; RebuildAddin supplies
            // the real values before each curve, so this one instance serves every curve of every
            // path.
            lastPath = new XmlFileEditor(0, 0, 0, 0, 0, 0, 0, 0, previousOutput, null);
        }

        /// <summary>
        /// Unpacks one cache entry: x goes to activeLock, y to lastNames, and the returned int is
        /// the entry's code, matching the crosswise field order the AddinConverter constructor
        /// uses.
        /// </summary>
        private int DetachMenuItem(int previousOutput, ref double activeLock, ref double lastNames)
        {
            activeLock = pathCache[previousOutput].activeLock;
            lastNames = pathCache[previousOutput].lastNames;

            return pathCache[previousOutput].previousOutput;
        }
        /// <summary>
        /// Returns only the code of the entry at the given index; the index must be within
        /// pathCache.
        /// </summary>
        private int DisconnectImage(int previousOutput)
        {
            return pathCache[previousOutput].previousOutput;
        }

        /// <summary>
        /// Starts a new path: drops all cached entries and stores the scale that each later curve
        /// passes to RebuildAddin. The read cursor lastHandler is not reset here.
        /// </summary>
        internal void HideReference(double previousOutput)
        {
            pathCache.Clear();

            uriID = previousOutput;
        }

        /// <summary>
        /// Reads the entry at the cursor and advances the cursor. Once the cursor reaches the cache
        /// count it returns 0; otherwise it returns the entry's code and writes x and y to the ref
        /// arguments. For example, with three entries and the cursor at 0, three calls yield codes
        /// and a fourth returns 0.
        /// </summary>
        internal override int ResolveReference(ref double previousOutput, ref double activeLock)
        {
            if (lastHandler >= pathCache.Count)
            {
                return 0;
            }

            return DetachMenuItem(lastHandler++, ref previousOutput, ref activeLock);
        }

        /// <summary>
        /// Appends a pool node filled with x, y and the code. The list holds the pool's own node
        /// instances, so if the pool is rewound, later additions overwrite nodes already listed.
        /// </summary>
        internal void ShowDatabase(double previousOutput, double activeLock, int lastNames)
        {
            pathCache.Add(childGenerator.OrderImage(previousOutput, activeLock, lastNames));
        }
        /// <summary>
        /// Operator 0 in the path walkers ends here with code 1, while operator 1 goes through
        /// CopyDevice with code 2.
        /// </summary>
        internal void LoadNetwork(double previousOutput, double activeLock)
        {
            ShowDatabase(previousOutput, activeLock, 1);
        }
        internal void CopyDevice(double previousOutput, double activeLock)
        {
            ShowDatabase(previousOutput, activeLock, 2);
        }
        
        internal override void BatchBuildMethod(int previousOutput)
        {
            lastHandler = previousOutput;
        }

        /// <summary>
        /// Copies the points of a subdivided curve from the editor into the cache, including the
        /// curve's start point. The editor's cursor is rewound first so reading begins at that
        /// start point. FreeDisk returns 1 for the first point and 2 for each later one, and d
        /// receives the point's stored flag: 0 at the ends, 128 for midpoints. The loop stops as
        /// soon as XmlFileEventArgs.DisconnectImage accepts the returned code. activeLock is not
        /// read.
        /// </summary>
        private void CleanAssistant(XmlFileEditor previousOutput, int activeLock = 0, bool lastNames = true)
        {
            double a = 0.0;
            double b = 0.0;

            int c;
            int d = 0;
            previousOutput.RebuildTextFile();

            while (!XmlFileEventArgs.DisconnectImage(c = previousOutput.FreeDisk(ref a, ref b, ref d)))
            {

                // This branch applies when lastNames is true, the cache already holds an entry,
                // and XmlFileEventArgs.HideReference accepts c. The code then becomes 2 combined
                // with the flag, so d = 0 gives 2.
                if (XmlFileEventArgs.HideReference(c) && lastNames == true)
                {
                    if (pathCache.Count > 0)
                    {
                        c = 2 | d;
                    }
                }

               

                // Stores c or'ed with the point's flag; for example, a later point with c = 2 and
                // d = 128 is stored as 130. When the branch above ran, or-ing d again leaves 2 | d
                // unchanged.
                ShowDatabase(a, b, c | d);
            }
        }
        /// <summary>
        /// Serves operator 5 and the optional closing step. If the last cached entry's code passes
        /// XmlFileEventArgs.AttachConfig, it appends an entry at (0, 0) with code 79. On an empty
        /// cache nothing happens.
        /// </summary>
        internal void OrderTemplate()
        {
            if (pathCache.Count > 0)
            {
                if (XmlFileEventArgs.AttachConfig(DisconnectImage(pathCache.Count - 1)))
                {
                    ShowDatabase(0, 0, 78 + 1);
                }
            }
        }

        /// <summary>
        /// Walks OperatorsCount codes from OperatorsStart, with pi advancing through Points by two
        /// values per point, and maps each point through the matrix before use. x0, y0 track the
        /// current point in transformed space and start at (0, 0), so a curve before any move
        /// starts from the origin. Codes outside 0 to 5 consume no points.
        /// </summary>
        internal void BatchBuildMenuItem(MivaFen.Rendering.Core.GraphicPath previousOutput, MivaFen.Graphics.PdfMatrix activeLock, bool lastNames, RegistryStream firstColor)
        {
            double x0 = 0;
            double y0 = 0;

            double x1, y1, x2, y2, x3, y3;

            int pi = previousOutput.PointsStart;
            int oi = previousOutput.OperatorsStart;

            while (oi < (previousOutput.OperatorsStart + previousOutput.OperatorsCount))
            {
                switch (previousOutput.Operators[oi])
                {
                    case 0:
                        x0 = previousOutput.Points[pi++];
                        y0 = previousOutput.Points[pi++];

                        activeLock.TransformPoint(ref x0, ref y0);

                        LoadNetwork(x0, y0);
                        break;
                    case 1:
                        x0 = previousOutput.Points[pi++];
                        y0 = previousOutput.Points[pi++];

                        activeLock.TransformPoint(ref x0, ref y0);

                        CopyDevice(x0, y0);
                        break;
                    // A full curve: three points follow the current one, giving the editor four
                    // control points.
                    case 2:
                        x1 = previousOutput.Points[pi++];
                        y1 = previousOutput.Points[pi++];
                        x2 = previousOutput.Points[pi++];
                        y2 = previousOutput.Points[pi++];
                        x3 = previousOutput.Points[pi++];
                        y3 = previousOutput.Points[pi++];

                        activeLock.TransformPoint(ref x1, ref y1);
                        activeLock.TransformPoint(ref x2, ref y2);
                        activeLock.TransformPoint(ref x3, ref y3);

                        // The current point is already transformed, so all four points share one
                        // space before RebuildAddin scales them by uriID.
                        lastPath.RebuildAddin(x0, y0, x1, y1, x2, y2, x3, y3, uriID, firstColor);
                        CleanAssistant(lastPath);

                        // The curve's end becomes the current point for the next operator.
                        x0 = x3;
                        y0 = y3;

                        break;

                    // Reads two points, and the current point is passed again as the second
                    // control point.
                    case 3:
                        x2 = previousOutput.Points[pi++];
                        y2 = previousOutput.Points[pi++];
                        x3 = previousOutput.Points[pi++];
                        y3 = previousOutput.Points[pi++];

                        activeLock.TransformPoint(ref x2, ref y2);
                        activeLock.TransformPoint(ref x3, ref y3);

                        lastPath.RebuildAddin(x0, y0, x0, y0, x2, y2, x3, y3, uriID, firstColor);
                        CleanAssistant(lastPath);
                        x0 = x3;
                        y0 = y3;
                        break;
                    // Reads two points, and the end point doubles as the third control point, so
                    // the curve is x0, x1, x3, x3.
                    case 4:
                        x1 = previousOutput.Points[pi++];
                        y1 = previousOutput.Points[pi++];
                        x3 = previousOutput.Points[pi++];
                        y3 = previousOutput.Points[pi++];

                        activeLock.TransformPoint(ref x1, ref y1);
                        activeLock.TransformPoint(ref x3, ref y3);

                        lastPath.RebuildAddin(x0, y0, x1, y1, x3, y3, x3, y3, uriID, firstColor);
                        CleanAssistant(lastPath);
                        x0 = x3;
                        y0 = y3;
                        break;
                    case 5:
                        OrderTemplate();
                        break;
                }

                oi++;
            }
            

            // A true lastNames closes the path through the same check that operator 5 uses.
            if (lastNames == true)
            {
                OrderTemplate();
            }
        }
        /// <summary>
        /// Performs the same walk as BatchBuildMenuItem but takes points as stored, without a
        /// matrix; here activeLock plays the closing-flag role and lastNames is the pool for the
        /// curve editor.
        /// </summary>
        internal void RemoveBitmap(MivaFen.Rendering.Core.GraphicPath previousOutput, bool activeLock, RegistryStream lastNames)
        {
            double x0 = 0;
            double y0 = 0;

            double x1, y1, x2, y2, x3, y3;

            int pi = previousOutput.PointsStart;
            int oi = previousOutput.OperatorsStart;

            while (oi < (previousOutput.OperatorsStart + previousOutput.OperatorsCount))
            {
                switch (previousOutput.Operators[oi])
                {
                    case 0:
                        x0 = previousOutput.Points[pi++];
                        y0 = previousOutput.Points[pi++];
                        LoadNetwork(x0, y0);
                        break;
                    case 1:
                        x0 = previousOutput.Points[pi++];
                        y0 = previousOutput.Points[pi++];
                        CopyDevice(x0, y0);
                        break;
                    case 2:
                        x1 = previousOutput.Points[pi++];
                        y1 = previousOutput.Points[pi++];
                        x2 = previousOutput.Points[pi++];
                        y2 = previousOutput.Points[pi++];
                        x3 = previousOutput.Points[pi++];
                        y3 = previousOutput.Points[pi++];
                        lastPath.RebuildAddin(x0, y0, x1, y1, x2, y2, x3, y3, uriID, lastNames);
                        CleanAssistant(lastPath);

                        x0 = x3;
                        y0 = y3;

                        break;

                    case 3:
                        x2 = previousOutput.Points[pi++];
                        y2 = previousOutput.Points[pi++];
                        x3 = previousOutput.Points[pi++];
                        y3 = previousOutput.Points[pi++];

                        lastPath.RebuildAddin(x0, y0, x0, y0, x2, y2, x3, y3, uriID, lastNames);
                        CleanAssistant(lastPath);
                        x0 = x3;
                        y0 = y3;
                        break;
                    case 4:
                        x1 = previousOutput.Points[pi++];
                        y1 = previousOutput.Points[pi++];
                        x3 = previousOutput.Points[pi++];
                        y3 = previousOutput.Points[pi++];

                        lastPath.RebuildAddin(x0, y0, x1, y1, x3, y3, x3, y3, uriID, lastNames);
                        CleanAssistant(lastPath);
                        x0 = x3;
                        y0 = y3;
                        break;
                    case 5:
                        OrderTemplate();
                        break;
                }

                oi++;
            }

            if (activeLock == true)
            {
                OrderTemplate();
            }
        }

        /// <summary>
        /// Output entries in path order; the field is internal, so callers can read it directly as
        /// well as through ResolveReference.
        /// </summary>
        internal System.Collections.Generic.List<AddinConverter> pathCache;
        /// <summary>
        /// Shared curve subdivider, reused for every curve.
        /// </summary>
        private XmlFileEditor lastPath;
        private PageEventArgs childGenerator;
        /// <summary>
        /// Read cursor for ResolveReference; only BatchBuildMethod sets it.
        /// </summary>
        private int lastHandler;
        /// <summary>
        /// Scale applied to curve coordinates before subdivision, set by the constructor and by
        /// HideReference.
        /// </summary>
        private double uriID;
    }
}
