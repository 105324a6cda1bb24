/*
 * Writes drawing output to a caller-supplied Stream. Numbers go through IconService.PrintTextFile
 * and are followed by fixed strings that BookmarkSet.RegisterOutline looks up by id; the class
 * also supplies the plane geometry that this output needs. The shape writers work out their
 * outline points and turn them about a corner with ReplaceSelection. They then emit the points
 * through the small point writers: RebuildXmlFile first, QuoteForm for straight steps, ExtractIcon
 * or IncreaseDomain for curves, and in some cases CloseQueue at the end. Arcs are cut into pieces
 * of at most 90 degrees, each one approximated by a cubic curve, and RebuildRegistry clips a
 * polygon to a box in four one-edge passes. Nothing is stored between calls, so the output order
 * on the stream is exactly the call order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// ConditionTable has no fields and every member is static. The only thing shared between calls
    /// is the Stream the caller passes in.
    /// </summary>
    internal class ConditionTable
    {
        /// <summary>
        /// Rotates the point (addressDisposed, sessionList) about the pivot (firstGenerator,
        /// childData) by nextOptions degrees. The angle is measured with the Y difference flipped,
        /// and the new Y is the pivot minus r·sin, so the turn runs counterclockwise when Y grows
        /// downward. Example: pivot (0,0), point (10,0) and 90 degrees give r = 10, a start angle
        /// of 0 and a new angle of 90, so the result is about (0, -10).
        /// </summary>
        internal static void ReplaceSelection(double firstGenerator, double childData, double addressDisposed, double sessionList,
            double nextOptions, out double currentNames, out double childManager)
        {
            currentNames = addressDisposed;
            childManager = sessionList;

            // Distance from the pivot. If it is zero, Atan2(0,0) is 0 and the result is the pivot
            // itself, so rotating the pivot corner changes nothing.
            double initializer = Math.Sqrt((addressDisposed - firstGenerator) * (addressDisposed - firstGenerator) + (sessionList - childData) * (sessionList - childData));
            double compiler = Math.Atan2(childData - sessionList, addressDisposed - firstGenerator) * 180 / Math.PI;
            compiler += nextOptions;
            
            currentNames = firstGenerator + initializer * Math.Cos(compiler * Math.PI / 180);
            childManager = childData - initializer * Math.Sin(compiler * Math.PI / 180);
        }

        /// <summary>
        /// Wraps the numbers in a PdfMatrix and returns whatever its ToggleNode yields; nothing is
        /// computed here.
        /// </summary>
        internal static double RegisterOutline(double[] firstGenerator)
        {
            PdfMatrix matrix = new PdfMatrix(firstGenerator);
            return matrix.ToggleNode();
        }
        
        /// <summary>
        /// Picks a six-number matrix for a rotation of 0, 90, 180 or 270, built from the four box
        /// numbers in firstGenerator (lower X, lower Y, upper X, upper Y). Any other value returns
        /// null. For 0 it is a pure shift: box {10, 20, 110, 220} gives {1, 0, 0, 1, -10, -20}.
        /// </summary>
        internal static double[] PrintTextFile(double[] firstGenerator, 
            int childData)
        {
            double[] decorator = null;

            switch (childData)
            {
                case 0:
                    decorator = new double[] { 1, 0, 0, 1, -firstGenerator[0], -firstGenerator[1] };
                    break;
                case 90:
                    // Read in the [a b c d e f] layout (x' = a·x + c·y + e, y' = b·x + d·y + f),
                    // this gives x' = upperY - y and y' = x - lowerX. The box lands with x' from 0
                    // to its height and y' from 0 to its width.
                    decorator = new double[] { 0, 1, -1, 0, firstGenerator[3], -firstGenerator[0] };
                    break;
                case 180:
                    // Half turn: x' = upperX - x and y' = upperY - y, so the box again starts at
                    // the origin.
                    decorator = new double[] { -1, 0, 0, -1, firstGenerator[2], firstGenerator[3] };
                    break;
                case 270:
                    // Three-quarter turn: x' = y - lowerY and y' = upperX - x.
                    decorator = new double[] { 0, -1, 1, 0, -firstGenerator[1], firstGenerator[2] };
                    break;
            }

            return decorator;
        }
        
        /// <summary>
        /// True only when IsPointInRectangle holds for every point, and an empty array gives true.
        /// After the first failure the &amp;&amp; skips the remaining checks, although the loop
        /// still runs to the end.
        /// </summary>
        internal static bool OpenDrive(PdfStandardRectangle firstGenerator,
            PdfPoint[] childData)
        {
            bool initializer = true;
            for (int i = 0; i < childData.Length; i++)
                initializer = initializer && firstGenerator.IsPointInRectangle(childData[i]);
            return initializer;
        }

        /// <summary>
        /// True when the rectangle's PrintBookmark returns a non-empty array for these points; the
        /// result rests entirely on that call.
        /// </summary>
        internal static bool PrintBookmark(PdfStandardRectangle firstGenerator,
            PdfPoint[] childData)
        {
            return firstGenerator.PrintBookmark(childData).Length != 0;
        }
        
        /// <summary>
        /// Clips the closed polygon childData to the box whose lower corner is firstGenerator[0]
        /// and upper corner is firstGenerator[1], one edge per pass: y ≤ top, x ≤ right, y ≥
        /// bottom, x ≥ left. Each pass reads the previous pass's output, so once a pass leaves no
        /// points, the later passes also return empty. firstGenerator needs at least two points.
        /// </summary>
        internal static PdfPoint[] RebuildRegistry(PdfPoint[] firstGenerator,
            PdfPoint[] childData)
        {
            // The input array is copied into a new list, so the caller's array is not changed.
            List<PdfPoint> initializer = RemoveEditor(firstGenerator[1].Y, new List<PdfPoint>(childData));
            initializer = ReplaceDockingPane(firstGenerator[1].X, initializer);
            initializer = OrderBuilder(firstGenerator[0].Y, initializer);
            initializer = DeleteProcess(firstGenerator[0].X, initializer);
            return initializer.ToArray();
        }

        /// <summary>
        /// Keeps the vertices at or below the limit in Y. For each edge that crosses the line
        /// strictly, it adds the crossing right after the edge's first vertex, which keeps the
        /// outline order. The last vertex pairs with the first to close the polygon. A vertex lying
        /// exactly on the line is kept but adds no crossing. Example: limit 4 and edge (0,0) to
        /// (4,8) add (2,4).
        /// </summary>
        private static List<PdfPoint> RemoveEditor(double firstGenerator, 
            List<PdfPoint> childData)
        {
            List<PdfPoint> initializer = new List<PdfPoint>();

            for (int i = 0; i < childData.Count; i++)
            {
                PdfPoint compiler = childData[i];
                // Wraps to the first vertex so that the closing edge is tested as well. On an
                // empty list the loop never runs, so index 0 is never read.
                PdfPoint transformer = i == childData.Count - 1 ? childData[0] : childData[i + 1];

                if (compiler.Y <= firstGenerator)
                    initializer.Add(compiler);

                if (compiler.Y < firstGenerator && transformer.Y > firstGenerator ||
                    compiler.Y > firstGenerator && transformer.Y < firstGenerator)
                {
                    // A vertical edge has no finite slope for EditDomain, so its crossing is taken
                    // straight from its own X.
                    if (compiler.X == transformer.X)
                    {
                        initializer.Add(new PdfPoint(compiler.X, firstGenerator));
                    }
                    else
                    {
                        PdfPoint temporary = QuoteBookmark(firstGenerator, compiler, transformer);
                        initializer.Add(temporary);
                    }
                }
            }

            return initializer;
        }

        /// <summary>
        /// Same pass as RemoveEditor but against the vertical line X = limit, keeping the side with
        /// X ≤ limit; the crossing Y comes from ToggleNode.
        /// </summary>
        private static List<PdfPoint> ReplaceDockingPane(double firstGenerator,
            List<PdfPoint> childData)
        {
            List<PdfPoint> initializer = new List<PdfPoint>();

            for (int i = 0; i < childData.Count; i++)
            {
                PdfPoint compiler = childData[i];
                PdfPoint transformer = i == childData.Count - 1 ? childData[0] : childData[i + 1];

                if (compiler.X <= firstGenerator)
                    initializer.Add(compiler);

                if (compiler.X < firstGenerator && transformer.X > firstGenerator ||
                    compiler.X > firstGenerator && transformer.X < firstGenerator)
                {
                    // A horizontal edge crosses at its own Y. Any other edge that reaches this
                    // point straddles the line, so its two X values differ and the slope in
                    // ToggleNode is finite.
                    if (compiler.Y == transformer.Y)
                    {
                        initializer.Add(new PdfPoint(firstGenerator, compiler.Y));
                    }
                    else
                    {
                        PdfPoint temporary = ToggleNode(firstGenerator, compiler, transformer);
                        initializer.Add(temporary);
                    }
                }
            }

            return initializer;
        }

        /// <summary>
        /// Mirror of RemoveEditor that keeps Y ≥ limit. The crossing test and the vertical-edge
        /// case are the same; only the kept side changes.
        /// </summary>
        private static List<PdfPoint> OrderBuilder(double firstGenerator,
            List<PdfPoint> childData)
        {
            List<PdfPoint> initializer = new List<PdfPoint>();

            for (int i = 0; i < childData.Count; i++)
            {
                PdfPoint compiler = childData[i];
                PdfPoint transformer = i == childData.Count - 1 ? childData[0] : childData[i + 1];

                if (compiler.Y >= firstGenerator)
                    initializer.Add(compiler);

                if ((compiler.Y > firstGenerator && transformer.Y < firstGenerator) ||
                    (compiler.Y < firstGenerator && transformer.Y > firstGenerator))
                {
                    if (compiler.X == transformer.X)
                    {
                        initializer.Add(new PdfPoint(compiler.X, firstGenerator));
                    }
                    else
                    {
                        PdfPoint temporary = QuoteBookmark(firstGenerator, compiler, transformer);
                        initializer.Add(temporary);
                    }
                }
            }

            return initializer;
        }

        /// <summary>
        /// Mirror of ReplaceDockingPane that keeps X ≥ limit.
        /// </summary>
        private static List<PdfPoint> DeleteProcess(double firstGenerator, 
            List<PdfPoint> childData)
        {
            List<PdfPoint> initializer = new List<PdfPoint>();

            for (int i = 0; i < childData.Count; i++)
            {
                PdfPoint compiler = childData[i];
                PdfPoint transformer = i == childData.Count - 1 ? childData[0] : childData[i + 1];

                if (compiler.X >= firstGenerator)
                    initializer.Add(compiler);

                if (compiler.X < firstGenerator && transformer.X > firstGenerator ||
                    compiler.X > firstGenerator && transformer.X < firstGenerator)
                {
                    if (compiler.Y == transformer.Y)
                    {
                        initializer.Add(new PdfPoint(firstGenerator, compiler.Y));
                    }
                    else
                    {
                        PdfPoint temporary = ToggleNode(firstGenerator, compiler, transformer);
                        initializer.Add(temporary);
                    }
                }
            }

            return initializer;
        }

        /// <summary>
        /// Returns the point on the line through the two given points at X = firstGenerator, using
        /// y = m·x + b. Example: points (1,3) and (3,7) give m = 2 and b = 1, so X = 2 yields (2,
        /// 5).
        /// </summary>
        private static PdfPoint ToggleNode(double firstGenerator, 
            PdfPoint childData, PdfPoint addressDisposed)
        {
            double initializer, compiler;

            EditDomain(childData, addressDisposed, out initializer, out compiler);
            return new PdfPoint() { X = firstGenerator, Y = initializer * firstGenerator + compiler };
        }

        /// <summary>
        /// Returns the point on the line through the two points at Y = firstGenerator, solving x =
        /// (y - b) / m. With (1,3), (3,7) and Y = 5 it gives X = 2. Callers reach it only for edges
        /// that straddle that Y and are not vertical, so m is neither zero nor infinite.
        /// </summary>
        private static PdfPoint QuoteBookmark(double firstGenerator, 
            PdfPoint childData, PdfPoint addressDisposed)
        {
            double initializer, compiler;

            EditDomain(childData, addressDisposed, out initializer, out compiler);
            return new PdfPoint() { X = (firstGenerator - compiler) / initializer, Y = firstGenerator };
        }

        /// <summary>
        /// Computes the slope m and intercept b of the line through two points, both divided by the
        /// X difference. Equal X would divide by zero, and the callers rule that out before
        /// calling. Example: (0,0) and (4,8) give m = 2 and b = 0.
        /// </summary>
        private static void EditDomain(PdfPoint firstGenerator, 
            PdfPoint childData, out double addressDisposed, out double sessionList)
        {
            addressDisposed = (childData.Y - firstGenerator.Y) / (childData.X - firstGenerator.X);
            sessionList = (firstGenerator.Y * childData.X - childData.Y * firstGenerator.X) / (childData.X - firstGenerator.X);
        }
        
        /// <summary>
        /// Approximates an elliptical arc in the box at (firstGenerator, childData), with width
        /// addressDisposed and height sessionList, as cubic Bézier segments. The arc starts at
        /// nextOptions degrees and sweeps currentNames degrees. Each segment fills eight slots:
        /// start point, two control points and end point. Points are centre + (rx·cos, -ry·sin), so
        /// Y is flipped the same way as in ReplaceSelection.
        /// </summary>
        internal static double[] DeleteOptions(double firstGenerator, double childData, 
            double addressDisposed, double sessionList,
            double nextOptions, double currentNames)
        {
            int capacity = 0;
            double angle = 0;

            // A sweep of up to 90 degrees makes one segment. A larger sweep is cut into the fewest
            // equal pieces of at most 90 degrees. Example: 200 degrees gives Ceiling(2.22) = 3
            // segments of 66.67 degrees, and -270 gives 3 segments of -90.
            if (Math.Abs(currentNames) <= 90)
            {
                angle = currentNames;
                capacity = 1;
            }
            else
            {
                capacity = (int)Math.Ceiling(Math.Abs(currentNames) / 90);
                angle = currentNames / capacity;
            }

            // The result is flat, with eight numbers per segment, so segment i starts at index
            // 8·i.
            double[] initializer = new double[capacity * 8];

            double compiler = addressDisposed / 2;
            double transformer = sessionList / 2;

            // Half the segment angle in radians. The next line turns it into the control-arm
            // factor 4/3·(1 - cos h)/sin h = 4/3·tan(angle/4). For a 90-degree segment, h = π/4
            // and the factor is 4/3 × 0.4142 ≈ 0.5523 of each radius.
            double register = (double)(angle * Math.PI / 360);

            double generator = (double)
                    Math.Abs(1.3333333333333333 * (1 - Math.Cos(register)) / Math.Sin(register));

            for (int i = 0; i < capacity; i++)
            {
                // The centre of the box; it is the same on every pass.
                double lexer = firstGenerator + addressDisposed / 2;
                double domain = childData + sessionList / 2;

                // Start and end angles of segment i, each a whole segment angle apart, so
                // consecutive segments share an end point.
                double enumerator = (double)((nextOptions + i * angle) * Math.PI / 180);
                double prompter = (double)((nextOptions + (i + 1) * angle) * Math.PI / 180);
                
                double computer = (double)Math.Cos(enumerator);
                double engine = (double)Math.Cos(prompter);
                double editor = (double)Math.Sin(enumerator);
                double builder = (double)Math.Sin(prompter);

                // The factor is kept positive by Math.Abs, so the sweep direction is handled here.
                // For a positive sweep, the first control point moves from the start along (-sin,
                // -cos) scaled by the radii, and the second moves from the end along (+sin, +cos).
                // A negative sweep flips both signs.
                if (angle > 0)
                {
                    initializer[8 * i] = lexer + compiler * computer;
                    initializer[8 * i + 1] = domain - transformer * editor;
                    initializer[8 * i + 2] = lexer + compiler * (computer - generator * editor);
                    initializer[8 * i + 3] = domain - transformer * (editor + generator * computer);
                    initializer[8 * i + 4] = lexer + compiler * (engine + generator * builder);
                    initializer[8 * i + 5] = domain - transformer * (builder - generator * engine);
                    initializer[8 * i + 6] = lexer + compiler * engine;
                    initializer[8 * i + 7] = domain - transformer * builder;
                }
                else
                {
                    initializer[8 * i] = lexer + compiler * computer;
                    initializer[8 * i + 1] = domain - transformer * editor;
                    initializer[8 * i + 2] = lexer + compiler * (computer + generator * editor);
                    initializer[8 * i + 3] = domain - transformer * (editor - generator * computer);
                    initializer[8 * i + 4] = lexer + compiler * (engine - generator * builder);
                    initializer[8 * i + 5] = domain - transformer * (builder + generator * engine);
                    initializer[8 * i + 6] = lexer + compiler * engine;
                    initializer[8 * i + 7] = domain - transformer * builder;
                }
            }

            return initializer;
        }

        /// <summary>
        /// Writes a fixed sequence for one of four rotations, each taking a different pair of the
        /// four numbers: 0 uses (childData, nextOptions), 90 uses (childData, addressDisposed), 180
        /// uses (sessionList, addressDisposed), and 270 or -90 uses (sessionList, nextOptions). The
        /// 90 and 270 forms add one more fixed string before the last one. Any other value writes
        /// nothing. The blocks are separate ifs, but their values exclude each other, so at most
        /// one runs.
        /// </summary>
        internal static void LoadDevice(Stream firstGenerator,
            double childData, double addressDisposed, double sessionList, double nextOptions,
            int currentNames)
        {
            if (currentNames == 0)
            {
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(24979));
                IconService.PrintTextFile(firstGenerator, new double[2]
                        { childData, nextOptions });
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(24996));
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25003));
            }
            if (currentNames == 90)
            {
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(24979));
                IconService.PrintTextFile(firstGenerator, new double[2]
                        { childData, addressDisposed });
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(24996));
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25036));
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25003));
            }
            if (currentNames == 180)
            {
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(24979));
                IconService.PrintTextFile(firstGenerator, new double[2]
                        { sessionList, addressDisposed });
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(24996));
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25069));
            }
            if (currentNames == 270 || currentNames == -90)
            {
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(24979));
                IconService.PrintTextFile(firstGenerator, new double[2]
                        { sessionList, nextOptions });
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(24996));
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25102));
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25003));
            }
        }

        /// <summary>
        /// Writes one number, then a fixed string. OrderView, DeleteFile, SortToolbar and
        /// ListTemplate differ only in the string id.
        /// </summary>
        internal static void OrderView(Stream firstGenerator,
            double childData)
        {
            IconService.PrintTextFile(firstGenerator, new double[] { childData });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25135));
        }

        /// <summary>
        /// Same shape as OrderView, with id 25140.
        /// </summary>
        internal static void DeleteFile(Stream firstGenerator,
            double childData)
        {
            IconService.PrintTextFile(firstGenerator, new double[] { childData });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25140));
        }

        /// <summary>
        /// The int is widened to double for the array.
        /// </summary>
        internal static void SortToolbar(Stream firstGenerator, 
            int childData)
        {
            IconService.PrintTextFile(firstGenerator, new double[] { childData });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25145));
        }

        /// <summary>
        /// Same shape as SortToolbar, with id 25150.
        /// </summary>
        internal static void ListTemplate(Stream firstGenerator,
            int childData)
        {
            IconService.PrintTextFile(firstGenerator, new double[] { childData });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25150));
        }

        /// <summary>
        /// A null array writes only the string for id 25155 and returns. Otherwise the array and
        /// the single number are each bracketed by their own fixed strings, in the order 25170,
        /// array, 25173, number, 25178. An empty non-null array still takes the second form.
        /// </summary>
        internal static void PublishVector(Stream firstGenerator,
            double[] childData, double addressDisposed)
        {
            if (childData == null)
            {
                IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25155));
                return;
            }
        
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25170));
            IconService.PrintTextFile(firstGenerator, childData);
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25173));
            IconService.PrintTextFile(firstGenerator, new double[1] { addressDisposed });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25178));
        }

        
        /// <summary>
        /// Writes six numbers followed by id 24996, the same id that LoadDevice and RebuildPath
        /// use.
        /// </summary>
        internal static void ListTeltanex(Stream firstGenerator, 
            double childData, double addressDisposed, double sessionList, double nextOptions, 
            double currentNames, double childManager)
        {
            IconService.PrintTextFile(firstGenerator, new double[]
            {
                childData, addressDisposed, sessionList, nextOptions, currentNames, childManager
            });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(24996));
        }

        /// <summary>
        /// The caller's string goes out as given, and nothing is added between it and the fixed
        /// string. DisableMethod, OpenDatabase, ToggleTreeNode and AddActivity share this shape and
        /// differ only in the id.
        /// </summary>
        internal static void DisableMethod(Stream firstGenerator,
            string childData)
        {
            IconService.RegisterOutline(firstGenerator, childData);
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25183));
        }

        /// <summary>
        /// Writes a single fixed string, the same id that RebuildPath writes directly before its
        /// matrices.
        /// </summary>
        internal static void BatchBuildDatabase(Stream firstGenerator)
        {
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25192));
        }

        /// <summary>
        /// Writes a single fixed string, id 24974.
        /// </summary>
        internal static void TestCondition(Stream firstGenerator)
        {
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(24974));
        }

        internal static void PrintMemory(Stream firstGenerator)
        {
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25197));
        }

        internal static void ReduceMemory(Stream firstGenerator)
        {
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25206));
        }

        internal static void OpenDatabase(Stream firstGenerator,
            string childData)
        {
            IconService.RegisterOutline(firstGenerator, childData);
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25217));
        }

        internal static void ToggleTreeNode(Stream firstGenerator,
            string childData)
        {
            IconService.RegisterOutline(firstGenerator, childData);
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25226));
        }

        /// <summary>
        /// The numbers go through the PrintTextFile overload that also takes the two ints. Then it
        /// writes a string built from the colour space's EditIcon text followed by id 25235.
        /// ListVector is the same except that it takes GenerateBuilder from the colour space.
        /// </summary>
        internal static void SplitToolbar(Stream firstGenerator, PdfColorSpace childData,
            double[] addressDisposed, int sessionList, int nextOptions)
        {
            IconService.PrintTextFile(firstGenerator, addressDisposed, sessionList, nextOptions);
            IconService.RegisterOutline(firstGenerator, childData.EditIcon + BookmarkSet.RegisterOutline(25235));
        }

        /// <summary>
        /// Either part may be null and is then left out; the closing string id 25238 is written in
        /// every case. A non-null name gets id 18973 appended, as in HideStub and FreeStore.
        /// </summary>
        internal static void AddDockingPane(Stream firstGenerator, PdfColorSpace childData,
            string addressDisposed, double[] sessionList, int nextOptions, int currentNames)
        {
            if (sessionList != null)
                IconService.PrintTextFile(firstGenerator, sessionList, nextOptions, currentNames);

            if (addressDisposed != null)
                IconService.RegisterOutline(firstGenerator, addressDisposed + BookmarkSet.RegisterOutline(18973));

            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25238));
        }

        internal static void ListVector(Stream firstGenerator, PdfColorSpace childData, 
            double[] addressDisposed, int sessionList, int nextOptions)
        {
            IconService.PrintTextFile(firstGenerator, addressDisposed, sessionList, nextOptions);
            IconService.RegisterOutline(firstGenerator, childData.GenerateBuilder + BookmarkSet.RegisterOutline(25235));
        }

        /// <summary>
        /// Same layout as AddDockingPane, with closing id 25247.
        /// </summary>
        internal static void AddPackage(Stream firstGenerator, PdfColorSpace childData,
            string addressDisposed, double[] sessionList, int nextOptions, int currentNames)
        {
            if (sessionList != null)
                IconService.PrintTextFile(firstGenerator, sessionList, nextOptions, currentNames);

            if (addressDisposed != null)
                IconService.RegisterOutline(firstGenerator, addressDisposed + BookmarkSet.RegisterOutline(18973));

            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25247));
        }

        internal static void SplitMemory(Stream firstGenerator)
        {
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25256));
        }

        internal static void EditIcon(Stream firstGenerator)
        {
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25261));
        }

        internal static void GenerateBuilder(Stream firstGenerator)
        {
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25266));
        }

        internal static void TestProcess(Stream firstGenerator)
        {
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25273));
        }

        internal static void CheckOutline(Stream firstGenerator)
        {
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25278));
        }

        internal static void UnregisterDirectory(Stream firstGenerator)
        {
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25285));
        }

        /// <summary>
        /// Caller text followed by id 25290.
        /// </summary>
        internal static void AddActivity(Stream firstGenerator,
            string childData)
        {
            IconService.RegisterOutline(firstGenerator, childData);
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25290));
        }

        internal static void CloseQueue(Stream firstGenerator)
        {
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25299));
        }

        /// <summary>
        /// Callers use this for the first point of each figure. It writes the pair and then id
        /// 25304.
        /// </summary>
        internal static void RebuildXmlFile(Stream firstGenerator, 
            double childData, double addressDisposed)
        {
            IconService.PrintTextFile(firstGenerator, new double[] { childData, addressDisposed });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25304));
        }

        /// <summary>
        /// Callers use this for each straight step after the first point. It writes the pair and
        /// then id 25309.
        /// </summary>
        internal static void QuoteForm(Stream firstGenerator,
            double childData, double addressDisposed)
        {
            IconService.PrintTextFile(firstGenerator, new double[] { childData, addressDisposed });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25309));
        }
        
        /// <summary>
        /// Writes six numbers (two control points and an end point, as the arc and ellipse writers
        /// pass them) and then id 25314.
        /// </summary>
        internal static void ExtractIcon(Stream firstGenerator, 
            double childData, double addressDisposed, double sessionList, double nextOptions,
            double currentNames, double childManager)
        {
            IconService.PrintTextFile(firstGenerator, new double[] 
            {
                childData, addressDisposed, sessionList, nextOptions, currentNames, childManager
            });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25314));
        }

        /// <summary>
        /// Writes four numbers and then id 25319. The layout matches IncreaseDomain, with a
        /// different id.
        /// </summary>
        internal static void ClearOptions(Stream firstGenerator, 
            double childData, double addressDisposed, double sessionList, double nextOptions)
        {
            IconService.PrintTextFile(firstGenerator, new double[]
            { childData, addressDisposed, sessionList, nextOptions });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25319));
        }

        /// <summary>
        /// FormatPlugin passes a sharp corner and then an end point here, so each call bends one
        /// corner with a single control point.
        /// </summary>
        internal static void IncreaseDomain(Stream firstGenerator,
            double childData, double addressDisposed, double sessionList, double nextOptions)
        {
            IconService.PrintTextFile(firstGenerator, new double[] 
            { childData, addressDisposed, sessionList, nextOptions });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25324));
        }

        /// <summary>
        /// Writes a single straight segment: the first point through RebuildXmlFile and the second
        /// through QuoteForm.
        /// </summary>
        internal static void AddIcon(Stream firstGenerator,
            double childData, double addressDisposed, double sessionList, double nextOptions)
        {
            ConditionTable.RebuildXmlFile(firstGenerator, childData, addressDisposed);
            ConditionTable.QuoteForm(firstGenerator, sessionList, nextOptions);
        }
        
        /// <summary>
        /// Writes the rectangle of width sessionList and height nextOptions whose corner
        /// (childData, addressDisposed) stays fixed while the other three corners turn by
        /// currentNames degrees around it. It then closes the figure with CloseQueue. Example: a 10
        /// by 5 rectangle at the origin with 0 degrees gives (0,0), (10,0), (10,5), (0,5).
        /// </summary>
        internal static void LoadVector(Stream firstGenerator, 
            double childData, double addressDisposed, double sessionList, 
            double nextOptions, double currentNames)
        {
            double initializer, compiler;

            ConditionTable.ReplaceSelection(childData, addressDisposed, childData + sessionList, addressDisposed,
                currentNames, out initializer, out compiler);

            double record, transformer;

            ConditionTable.ReplaceSelection(childData, addressDisposed,
                childData + sessionList, addressDisposed + nextOptions,
                currentNames, out record, out transformer);

            double foreach_using, enumerator;

            ConditionTable.ReplaceSelection(childData, addressDisposed,
                childData, addressDisposed + nextOptions,
                currentNames, out foreach_using, out enumerator);

            // The pivot corner is written unrotated, because rotating it about itself changes
            // nothing.
            ConditionTable.RebuildXmlFile(firstGenerator, childData, addressDisposed);
            ConditionTable.QuoteForm(firstGenerator, initializer, compiler);

            ConditionTable.QuoteForm(firstGenerator, record, transformer);
            ConditionTable.QuoteForm(firstGenerator, foreach_using, enumerator);
            ConditionTable.CloseQueue(firstGenerator);
        }

        /// <summary>
        /// Writes a rectangle with bent corners. Each side is shortened at both ends by half of
        /// currentNames (along X) or half of childManager (along Y). Each corner is bent by one
        /// IncreaseDomain call that uses the sharp corner as its single control point. All points
        /// are turned by rootMessage degrees about (childData, addressDisposed).
        /// </summary>
        internal static void FormatPlugin(Stream firstGenerator, 
            double childData, double addressDisposed, double sessionList, 
            double nextOptions, double currentNames,
            double childManager, double rootMessage)
        {
            // The four sharp corners: engine/lexer is the pivot, generator/decorator the next
            // corner along X, compiler/transformer the opposite corner, and builder/domain the
            // corner along Y.
            double engine = childData, lexer = addressDisposed;
            double generator = childData + sessionList, decorator = addressDisposed;
            double compiler = childData + sessionList, transformer = addressDisposed + nextOptions;
            double builder = childData, domain = addressDisposed + nextOptions;

            // Eight tangent points, two per corner, set back from the corners. Example: width 100
            // and currentNames 20 put enumerator at childData + 10 and computer at childData + 90.
            double enumerator = engine + currentNames / 2, editor = lexer;
            double computer = generator - currentNames / 2, register = decorator;
            double prompter = generator, register2 = decorator + childManager / 2;
            double predicate = compiler, tracker = transformer - childManager / 2;
            double engine2 = compiler - currentNames / 2, editor2 = transformer;
            double engine3 = builder + currentNames / 2, editor3 = domain;
            double computer2 = builder, engine4 = domain - childManager / 2;
            double computer3 = engine, register3 = lexer + childManager / 2;

            // The pivot corner engine/lexer is left out, because rotating it about itself leaves
            // it in place.
            ConditionTable.ReplaceSelection(childData, addressDisposed, generator, decorator, rootMessage,
                out generator, out decorator);
            ConditionTable.ReplaceSelection(childData, addressDisposed, compiler, transformer, rootMessage,
                out compiler, out transformer);
            ConditionTable.ReplaceSelection(childData, addressDisposed, builder, domain, rootMessage,
                out builder, out domain);

            ConditionTable.ReplaceSelection(childData, addressDisposed, enumerator, editor, rootMessage,
                out enumerator, out editor);
            ConditionTable.ReplaceSelection(childData, addressDisposed, computer, register, rootMessage,
                out computer, out register);
            ConditionTable.ReplaceSelection(childData, addressDisposed, prompter, register2, rootMessage,
                out prompter, out register2);
            ConditionTable.ReplaceSelection(childData, addressDisposed, predicate, tracker, rootMessage,
                out predicate, out tracker);
            ConditionTable.ReplaceSelection(childData, addressDisposed, engine2, editor2, rootMessage,
                out engine2, out editor2);
            ConditionTable.ReplaceSelection(childData, addressDisposed, engine3, editor3, rootMessage,
                out engine3, out editor3);
            ConditionTable.ReplaceSelection(childData, addressDisposed, computer2, engine4, rootMessage,
                out computer2, out engine4);
            ConditionTable.ReplaceSelection(childData, addressDisposed, computer3, register3, rootMessage,
                out computer3, out register3);

            ConditionTable.RebuildXmlFile(firstGenerator, enumerator, editor);
            ConditionTable.QuoteForm(firstGenerator, computer, register);
            ConditionTable.IncreaseDomain(firstGenerator, generator, decorator, prompter, register2);
            ConditionTable.QuoteForm(firstGenerator, predicate, tracker);
            ConditionTable.IncreaseDomain(firstGenerator, compiler, transformer, engine2, editor2);
            ConditionTable.QuoteForm(firstGenerator, engine3, editor3);
            ConditionTable.IncreaseDomain(firstGenerator, builder, domain, computer2, engine4);
            ConditionTable.QuoteForm(firstGenerator, computer3, register3);
            ConditionTable.IncreaseDomain(firstGenerator, engine, lexer, enumerator, editor);
        }
        
        /// <summary>
        /// Writes a rectangle with cubic-curve corners. The corner radii are half of currentNames
        /// across and half of childManager down. Each corner's two control points sit 0.55 of the
        /// radius from its tangent points toward the sharp corner. Seventeen points are turned by
        /// rootMessage degrees about (childData, addressDisposed) and written as four straight
        /// sides alternating with four ExtractIcon corners.
        /// </summary>
        internal static void AddDomain(Stream firstGenerator,
            double childData, double addressDisposed, double sessionList, double nextOptions,
            double currentNames, double childManager, double rootMessage)
        {
            double initializer = 0.55;

            double enumerator = currentNames / 2, compiler = childManager / 2;

            // Example: box 0, 0, 100, 50 with 20 and 10 gives radii 10 and 5. The first corner
            // runs from (90,0) through controls (95.5,0) and (100,2.25) to (100,5).
            double x1 = childData + enumerator, y1 = addressDisposed;
            double x2 = childData + sessionList - enumerator, y2 = addressDisposed;
            double x3 = x2 + initializer * enumerator, y3 = addressDisposed;
            double x4 = childData + sessionList, y4 = addressDisposed + compiler - initializer * compiler;
            double x5 = childData + sessionList, y5 = addressDisposed + compiler;
            double x6 = childData + sessionList, y6 = addressDisposed + nextOptions - compiler;
            double x7 = childData + sessionList, y7 = y6 + initializer * compiler;
            double x8 = childData + sessionList - enumerator + initializer * enumerator, y8 = addressDisposed + nextOptions;
            double x9 = childData + sessionList - enumerator, y9 = addressDisposed + nextOptions;
            double x10 = childData + enumerator, y10 = addressDisposed + nextOptions;
            double x11 = x10 - initializer * enumerator, y11 = addressDisposed + nextOptions;
            double x12 = childData, y12 = addressDisposed + nextOptions - compiler + initializer * compiler;
            double x13 = childData, y13 = addressDisposed + nextOptions - compiler;
            double x14 = childData, y14 = addressDisposed + compiler;
            double x15 = childData, y15 = addressDisposed + compiler - initializer * compiler;
            double x16 = childData + enumerator - initializer * enumerator, y16 = addressDisposed;
            // Point 17 is a copy of point 1 taken before any rotation. Rotating both the same way
            // makes the last corner end exactly where the outline began.
            double x17 = x1, y17 = y1;

            ConditionTable.ReplaceSelection(childData, addressDisposed, x1, y1, rootMessage, out x1, out y1);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x2, y2, rootMessage, out x2, out y2);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x3, y3, rootMessage, out x3, out y3);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x4, y4, rootMessage, out x4, out y4);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x5, y5, rootMessage, out x5, out y5);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x6, y6, rootMessage, out x6, out y6);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x7, y7, rootMessage, out x7, out y7);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x8, y8, rootMessage, out x8, out y8);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x9, y9, rootMessage, out x9, out y9);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x10, y10, rootMessage, out x10, out y10);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x11, y11, rootMessage, out x11, out y11);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x12, y12, rootMessage, out x12, out y12);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x13, y13, rootMessage, out x13, out y13);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x14, y14, rootMessage, out x14, out y14);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x15, y15, rootMessage, out x15, out y15);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x16, y16, rootMessage, out x16, out y16);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x17, y17, rootMessage, out x17, out y17);

            // Each straight side is one QuoteForm, and each corner is one ExtractIcon carrying two
            // control points and the corner's far tangent point.
            ConditionTable.RebuildXmlFile(firstGenerator, x1, y1);
            ConditionTable.QuoteForm(firstGenerator, x2, y2);
            ConditionTable.ExtractIcon(firstGenerator, x3, y3, x4, y4, x5, y5);

            ConditionTable.QuoteForm(firstGenerator, x6, y6);
            ConditionTable.ExtractIcon(firstGenerator, x7, y7, x8, y8, x9, y9);

            ConditionTable.QuoteForm(firstGenerator, x10, y10);
            ConditionTable.ExtractIcon(firstGenerator, x11, y11, x12, y12, x13, y13);

            ConditionTable.QuoteForm(firstGenerator, x14, y14);
            ConditionTable.ExtractIcon(firstGenerator, x15, y15, x16, y16, x17, y17);
        }


        /// <summary>
        /// Takes a flat array of x,y pairs. The first pair starts the figure, each later pair adds
        /// a straight step, and CloseQueue follows. The length must be even and at least 2, or
        /// indexing runs past the end and throws. A single pair writes a start and a close with no
        /// steps.
        /// </summary>
        internal static void LoadCondition(Stream firstGenerator,
            double[] childData)
        {
            RebuildXmlFile(firstGenerator, childData[0], childData[1]);

            for (int i = 2; i < childData.Length; i += 2)
                QuoteForm(firstGenerator, childData[i], childData[i + 1]);

            CloseQueue(firstGenerator);
        }
        
        /// <summary>
        /// Each inner array becomes its own closed figure, in array order. An empty outer array
        /// writes nothing.
        /// </summary>
        internal static void DeployStub(Stream firstGenerator,
            double[][] childData)
        {
            for (int i = 0; i < childData.Length; i++)
                ConditionTable.LoadCondition(firstGenerator, childData[i]);
        }

        /// <summary>
        /// Writes the ellipse filling the box at (childData, addressDisposed), width sessionList
        /// and height nextOptions, as four cubic quarters. Each control point sits 0.55 of the
        /// half-axis from its end point. The 13 points are turned by currentNames degrees around
        /// the box corner (childData, addressDisposed), not around the centre.
        /// </summary>
        internal static void FormatVector(Stream firstGenerator,
            double childData, double addressDisposed, double sessionList,
            double nextOptions, double currentNames)
        {
            double initializer = 0.55;

            double engine = sessionList / 2, lexer = nextOptions / 2;

            // The points run from the middle of the far X edge through the far Y edge, the near X
            // edge and the near Y edge, then back to the start. Point 13 equals point 1, so the
            // outline closes on itself. With width 100 and height 60, the first quarter goes from
            // (100,30) through (100,46.5) and (77.5,60) to (50,60).
            double x1 = childData + sessionList, y1 = addressDisposed + lexer;
            double x2 = childData + sessionList, y2 = addressDisposed + lexer + initializer * lexer;
            double x3 = childData + engine + initializer * engine, y3 = addressDisposed + nextOptions;
            double x4 = childData + engine, y4 = addressDisposed + nextOptions;
            double x5 = childData + engine - initializer * engine, y5 = addressDisposed + nextOptions;
            double x6 = childData, y6 = addressDisposed + lexer + initializer * lexer;
            double x7 = childData, y7 = addressDisposed + lexer;
            double x8 = childData, y8 = addressDisposed + lexer - initializer * lexer;
            double x9 = childData + engine - initializer * engine, y9 = addressDisposed;
            double x10 = childData + engine, y10 = addressDisposed;
            double x11 = childData + engine + initializer * engine, y11 = addressDisposed;
            double x12 = childData + sessionList, y12 = addressDisposed + lexer - initializer * lexer;
            double x13 = childData + sessionList, y13 = addressDisposed + lexer;

            ConditionTable.ReplaceSelection(childData, addressDisposed, x1, y1, currentNames, out x1, out y1);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x2, y2, currentNames, out x2, out y2);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x3, y3, currentNames, out x3, out y3);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x4, y4, currentNames, out x4, out y4);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x5, y5, currentNames, out x5, out y5);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x6, y6, currentNames, out x6, out y6);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x7, y7, currentNames, out x7, out y7);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x8, y8, currentNames, out x8, out y8);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x9, y9, currentNames, out x9, out y9);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x10, y10, currentNames, out x10, out y10);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x11, y11, currentNames, out x11, out y11);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x12, y12, currentNames, out x12, out y12);
            ConditionTable.ReplaceSelection(childData, addressDisposed, x13, y13, currentNames, out x13, out y13);

            ConditionTable.RebuildXmlFile(firstGenerator, x1, y1);
            ConditionTable.ExtractIcon(firstGenerator, x2, y2, x3, y3, x4, y4);
            ConditionTable.ExtractIcon(firstGenerator, x5, y5, x6, y6, x7, y7);
            ConditionTable.ExtractIcon(firstGenerator, x8, y8, x9, y9, x10, y10);
            ConditionTable.ExtractIcon(firstGenerator, x11, y11, x12, y12, x13, y13);
        }
        
        /// <summary>
        /// Writes one elliptical arc like DeleteOptions: the same box, starting at currentNames and
        /// sweeping childManager. Every point is also turned by rootMessage degrees about
        /// (childData, addressDisposed). nextVariable chooses how the arc joins the figure, and
        /// captionID matters only for mode 3.
        /// </summary>
        internal static void ProcessResource(Stream firstGenerator, 
            double childData, double addressDisposed, double sessionList, double nextOptions,
            double currentNames, double childManager, double rootMessage, int nextVariable,
            bool captionID)
        {
            int capacity = 0;
            double angle = 0;

            // Same split as DeleteOptions: one piece up to 90 degrees, otherwise equal pieces of
            // at most 90.
            if (Math.Abs(childManager) <= 90)
            {
                angle = childManager;
                capacity = 1;
            }
            else
            {
                capacity = (int)Math.Ceiling(Math.Abs(childManager) / 90);
                angle = childManager / capacity;
            }
            
            double compiler = sessionList / 2;
            double transformer = nextOptions / 2;

            double register = (double)(angle * Math.PI / 360);
            // Control-arm factor 4/3·tan(angle/4), about 0.5523 for a 90-degree piece.
            double generator = (double)
                    Math.Abs(1.3333333333333333 * (1 - Math.Cos(register)) / Math.Sin(register));

            bool initializer = true;
            double[] builder = null;

            for (int i = 0; i < capacity; i++)
            {
                double lexer = childData + sessionList / 2;
                double domain = addressDisposed + nextOptions / 2;
                
                double enumerator = (double)((currentNames + i * angle) * Math.PI / 180);
                double prompter = (double)((currentNames + (i + 1) * angle) * Math.PI / 180);
                
                double computer = (double)Math.Cos(enumerator);
                double engine = (double)Math.Cos(prompter);
                double editor = (double)Math.Sin(enumerator);
                double predicate = (double)Math.Sin(prompter);

                if (angle > 0)
                {
                    builder = new double[]
                    {
                        lexer + compiler * computer,
                        domain - transformer * editor,
                        lexer + compiler * (computer - generator * editor),
                        domain - transformer * (editor + generator * computer),

                        lexer + compiler * (engine + generator * predicate),
                        domain - transformer * (predicate - generator * engine),
                        lexer + compiler * engine,
                        domain - transformer * predicate
                    };
                }
                else
                {
                    builder = new double[]
                    {
                        lexer + compiler * computer,
                        domain - transformer * editor,
                        lexer + compiler * (computer + generator * editor),
                        domain - transformer * (editor - generator * computer),

                        lexer + compiler * (engine - generator * predicate),
                        domain - transformer * (predicate + generator * engine),
                        lexer + compiler * engine,
                        domain - transformer * predicate
                    };
                }

                // All five points of this segment are turned before any of them is written.
                ConditionTable.ReplaceSelection(childData, addressDisposed, lexer, domain, rootMessage, out lexer, out domain);
                ConditionTable.ReplaceSelection(childData, addressDisposed, builder[0], builder[1], rootMessage,
                    out builder[0], out builder[1]);
                ConditionTable.ReplaceSelection(childData, addressDisposed, builder[2], builder[3], rootMessage,
                    out builder[2], out builder[3]);
                ConditionTable.ReplaceSelection(childData, addressDisposed, builder[4], builder[5], rootMessage,
                    out builder[4], out builder[5]);
                ConditionTable.ReplaceSelection(childData, addressDisposed, builder[6], builder[7], rootMessage,
                    out builder[6], out builder[7]);

                // Only the first segment decides how the figure starts. Modes 0 and 2 start at the
                // arc's first point. Mode 3 does the same unless captionID is set, in which case
                // it writes a straight step to that point instead. Mode 1 starts at the centre and
                // steps to the arc's first point. Any other mode writes no start and goes straight
                // to the curves.
                if (initializer)
                {
                    switch (nextVariable)
                    {
                        case 0: case 2: case 3:

                            // On bools, & does not short-circuit, but the result here is the same
                            // as with &&.
                            if (nextVariable == 3 & captionID)
                                ConditionTable.QuoteForm(firstGenerator, builder[0], builder[1]);
                            else
                                ConditionTable.RebuildXmlFile(firstGenerator, builder[0], builder[1]);
                            break;
                        case 1:
                            ConditionTable.RebuildXmlFile(firstGenerator, lexer, domain);
                            ConditionTable.QuoteForm(firstGenerator, builder[0], builder[1]);
                            break;
                    }

                    initializer = false;
                }

                // Each segment adds its two control points and its end point.
                ConditionTable.ExtractIcon(firstGenerator, builder[2], builder[3], builder[4], builder[5], builder[6], builder[7]);
            }

            // & binds tighter than ||, and == binds tighter than &, so this reads nextVariable ==
            // 1 || nextVariable == 2 || (nextVariable == 3 & captionID). Modes 1 and 2 close the
            // figure, mode 3 closes it only with captionID, and mode 0 leaves it open.
            if (nextVariable == 1 || nextVariable == 2 || nextVariable == 3 & captionID)
                ConditionTable.CloseQueue(firstGenerator);
        }
        /// <summary>
        /// Builds the same rotated arc as ProcessResource but writes it backwards, from its end
        /// point to its start. When nextVariable is true, no start point is written and only the
        /// curves go out.
        /// </summary>
        internal static void OpenStub(Stream firstGenerator,
            double childData, double addressDisposed, double sessionList, double nextOptions,
            double currentNames, double childManager, double rootMessage, bool nextVariable)
        {
            int capacity = 0;
            double angle = 0;

            if (Math.Abs(childManager) <= 90)
            {
                angle = childManager;
                capacity = 1;
            }
            else
            {
                capacity = (int)Math.Ceiling(Math.Abs(childManager) / 90);
                angle = childManager / capacity;
            }

            double compiler = sessionList / 2;
            double transformer = nextOptions / 2;

            double register = (double)(angle * Math.PI / 360);
            double generator = (double)
                    Math.Abs(1.3333333333333333 * (1 - Math.Cos(register)) / Math.Sin(register));

            List<double> initializer = new List<double>();

            bool domain = true;
            double[] builder = null;

            int lexer;

            // Same segment layout as ProcessResource; the eight numbers are turned before they are
            // stored.
            for (int i = 0; i < capacity; i++)
            {
                double enumerator = childData + sessionList / 2;
                double prompter = addressDisposed + nextOptions / 2;

                double editor = (double)((currentNames + i * angle) * Math.PI / 180);
                double predicate = (double)((currentNames + (i + 1) * angle) * Math.PI / 180);

                double computer = (double)Math.Cos(editor);
                double engine = (double)Math.Cos(predicate);
                double lexer2 = (double)Math.Sin(editor);
                double editor2 = (double)Math.Sin(predicate);

                if (angle > 0)
                {
                    builder = new double[]
                    {
                        enumerator + compiler * computer,
                        prompter - transformer * lexer2,
                        enumerator + compiler * (computer - generator * lexer2),
                        prompter - transformer * (lexer2 + generator * computer),

                        enumerator + compiler * (engine + generator * editor2),
                        prompter - transformer * (editor2 - generator * engine),
                        enumerator + compiler * engine,
                        prompter - transformer * editor2
                    };

                }
                else
                {
                    builder = new double[]
                    {
                        enumerator + compiler * computer,
                        prompter - transformer * lexer2,
                        enumerator + compiler * (computer + generator * lexer2),
                        prompter - transformer * (lexer2 - generator * computer),

                        enumerator + compiler * (engine - generator * editor2),
                        prompter - transformer * (editor2 + generator * engine),
                        enumerator + compiler * engine,
                        prompter - transformer * editor2
                    };
                }
                
                ConditionTable.ReplaceSelection(childData, addressDisposed, enumerator, prompter, rootMessage, out enumerator, out prompter);
                ConditionTable.ReplaceSelection(childData, addressDisposed, builder[0], builder[1], rootMessage, 
                    out builder[0], out builder[1]);
                ConditionTable.ReplaceSelection(childData, addressDisposed, builder[2], builder[3], rootMessage, 
                    out builder[2], out builder[3]);
                ConditionTable.ReplaceSelection(childData, addressDisposed, builder[4], builder[5], rootMessage, 
                    out builder[4], out builder[5]);
                ConditionTable.ReplaceSelection(childData, addressDisposed, builder[6], builder[7], rootMessage, 
                    out builder[6], out builder[7]);
                
                // Coordinates go into the list as y, then x. Reversing the whole list at the end
                // flips the point order and also puts each pair back as x, then y.
                if (domain)
                {
                    initializer.Add(builder[1]);
                    initializer.Add(builder[0]);
                    domain = false;
                }

                // Each segment adds its first control point, second control point and end point,
                // in that order.
                initializer.Add(builder[3]);
                initializer.Add(builder[2]);
                initializer.Add(builder[5]);
                initializer.Add(builder[4]);
                initializer.Add(builder[7]);
                initializer.Add(builder[6]);
            }

            // The last two entries added are the arc's end point. Dropping them leaves six numbers
            // per segment.
            if (nextVariable)
                initializer.RemoveRange(initializer.Count - 2, 2);

            // Example with one segment: the list y0,x0,y1,x1,y2,x2,y3,x3 reverses to
            // x3,y3,x2,y2,x1,y1,x0,y0. That gives a start at (x3,y3) and one curve with controls
            // (x2,y2) and (x1,y1) ending at (x0,y0). With nextVariable set, the removed pair is
            // y3,x3, so only the curve remains.
            initializer.Reverse();
            lexer = 0;
            // C# evaluates arguments left to right, so the two post-increments read entries 0 and
            // then 1, leaving lexer at 2.
            if (!nextVariable)
                ConditionTable.RebuildXmlFile(firstGenerator, 
                    initializer[lexer++], initializer[lexer++]);

            // Steps of six match one reversed segment each: second control, first control, then
            // the previous segment's end point.
            for (; lexer < initializer.Count; lexer += 6)
                ConditionTable.ExtractIcon(firstGenerator, 
                    initializer[lexer], initializer[lexer + 1],
                    initializer[lexer + 2], initializer[lexer + 3],
                    initializer[lexer + 4], initializer[lexer + 5]);
        }

        /// <summary>
        /// Writes one figure with a start point and a single cubic curve: two control points and
        /// its end point.
        /// </summary>
        internal static void SavePartition(Stream firstGenerator,
            double childData, double addressDisposed, double sessionList, double nextOptions,
            double currentNames, double childManager, double rootMessage, double nextVariable)
        {
            ConditionTable.RebuildXmlFile(firstGenerator, childData, addressDisposed);
            ConditionTable.ExtractIcon(firstGenerator, sessionList, nextOptions,
                currentNames, childManager, rootMessage, nextVariable);
        }

        /// <summary>
        /// Takes a flat array. The first pair starts the figure, each following group of six
        /// numbers adds a cubic curve, and CloseQueue follows. The length must be 2 plus a multiple
        /// of 6, or the last group reads past the end and throws.
        /// </summary>
        internal static void EnableActivator(Stream firstGenerator,
            double[] childData)
        {
            ConditionTable.RebuildXmlFile(firstGenerator, childData[0], childData[1]);

            for (int i = 2; i < childData.Length; i += 6)
                ConditionTable.ExtractIcon(firstGenerator,
                    childData[i], childData[i + 1],
                    childData[i + 2], childData[i + 3],
                    childData[i + 4], childData[i + 5]);

            ConditionTable.CloseQueue(firstGenerator);
        }
       
        /// <summary>
        /// Writes childData under two matrices. The first matrix turns by the angle childManager
        /// and shifts to an origin picked from the box at (addressDisposed, sessionList),
        /// nextOptions wide and currentNames high. The second scales by rootMessage and
        /// nextVariable. captionID and lineToken multiply the scale, and a value of -1 in either
        /// one also moves the origin to the other side of the box.
        /// </summary>
        internal static void RebuildPath(Stream firstGenerator,
            string childData, double addressDisposed, double sessionList, double nextOptions,
            double currentNames, double childManager, double rootMessage, double nextVariable,
            int captionID, int lineToken, bool parentOutput)
        {
            childManager = -childManager;
            double reference = Math.Sin(Math.PI * childManager / 180);
            double binder = Math.Cos(Math.PI * childManager / 180);
            double enumerator = addressDisposed - currentNames * reference;
            double compiler = sessionList + currentNames * binder;

            if (captionID == -1)
                if (lineToken == -1)
                    ConditionTable.ReplaceSelection(addressDisposed, sessionList, 
                            addressDisposed + nextOptions, sessionList, -childManager, out enumerator, out compiler);
                else
                {
                    enumerator = addressDisposed;
                    compiler = sessionList;
                }

            else if (lineToken == -1)
                ConditionTable.ReplaceSelection(addressDisposed, sessionList,
                            addressDisposed + nextOptions, sessionList + currentNames, -childManager, out enumerator, out compiler);
            
            // Same fixed string as BatchBuildDatabase, written directly.
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25192));

            // With parentOutput set, two fixed-string writes with id 15574 and a gray value of 0
            // come before the matrices.
            if (parentOutput)
            {
                ConditionTable.ToggleTreeNode(firstGenerator, BookmarkSet.RegisterOutline(15574));
                ConditionTable.ListVector(firstGenerator, PdfGrayColorSpace.Instance, new double[] { 0 }, 0, 1);
                ConditionTable.OpenDatabase(firstGenerator, BookmarkSet.RegisterOutline(15574));
                ConditionTable.SplitToolbar(firstGenerator, PdfGrayColorSpace.Instance, new double[] { 0 }, 0, 1);
            }
            
            // The first matrix {cos, sin, -sin, cos} has determinant 1, so it only turns and
            // shifts to the chosen origin. The second matrix scales X by rootMessage·lineToken and
            // Y by -nextVariable·captionID. The text is written last, with id 25329 appended.
            IconService.PrintTextFile(firstGenerator, new double[] { binder, reference, -reference, binder, enumerator, compiler });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(24996));
            IconService.PrintTextFile(firstGenerator, new double[] { rootMessage * lineToken, 0, 0, -nextVariable * captionID, 0, 0 });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(24996));
            IconService.RegisterOutline(firstGenerator, childData + BookmarkSet.RegisterOutline(25329));
        }

        /// <summary>
        /// The order is fixed: CloseTreeNode's header and matrix, then the name and size from
        /// HideStub, then the raw bytes, then FormatPage's closing string. The int nextOptions
        /// becomes CloseTreeNode's int, and the five doubles follow it in order.
        /// </summary>
        internal static void ListDeployment(Stream firstGenerator,
            byte[] childData, string addressDisposed, double sessionList, int nextOptions,
            double currentNames, double childManager, double rootMessage, double nextVariable,
            double captionID)
        {
            ConditionTable.CloseTreeNode(firstGenerator, nextOptions,
                currentNames, childManager, rootMessage, nextVariable, captionID);
            ConditionTable.HideStub(firstGenerator,
                addressDisposed, sessionList);
            ConditionTable.ExtractStub(firstGenerator, childData);
            ConditionTable.FormatPage(firstGenerator);
        }
        
        /// <summary>
        /// Negates the angle and writes {cos, sin, sin, -cos} with origin (nextOptions,
        /// currentNames). Its determinant is -1, so unlike RebuildPath's matrix it mirrors as well
        /// as turns; at angle 0 it is {1, 0, 0, -1, x, y}.
        /// </summary>
        internal static void CloseTreeNode(Stream firstGenerator,
            int childData, double addressDisposed, double sessionList, double nextOptions,
            double currentNames, double childManager)
        {
            childManager = -childManager;
            double reference = Math.Sin(Math.PI * childManager / 180);
            double binder = Math.Cos(Math.PI * childManager / 180);

            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25342));
            IconService.PrintTextFile(firstGenerator, new double[] 
                { binder, reference, reference, -binder, nextOptions, currentNames });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25349));

            // The int goes out as its decimal text with id 25356 appended, and the two numbers
            // follow through EditFunction and CloneMemory.
            IconService.RegisterOutline(firstGenerator, childData.ToString() + BookmarkSet.RegisterOutline(25356));

            ConditionTable.EditFunction(firstGenerator, addressDisposed);
            ConditionTable.CloneMemory(firstGenerator, sessionList);
        }

        /// <summary>
        /// The int is widened to long and passed to IconService.OpenDrive as a one-element array,
        /// followed by id 25365.
        /// </summary>
        internal static void EnableComponent(Stream firstGenerator,
            int childData)
        {
            IconService.OpenDrive(firstGenerator, new long[] { childData });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25365));
        }

        /// <summary>
        /// Writes the whole array through the overload that takes a length.
        /// </summary>
        internal static void ExtractStub(Stream firstGenerator,
            byte[] childData)
        {
            ConditionTable.ExtractStub(firstGenerator, childData, childData.Length);
        }

        /// <summary>
        /// Writes a '[' byte, then the first addressDisposed bytes unchanged, then id 25372.
        /// addressDisposed must not exceed the array length, or Stream.Write throws.
        /// </summary>
        internal static void ExtractStub(Stream firstGenerator, byte[] childData, int addressDisposed)
        {
            firstGenerator.WriteByte((byte)'[');
            firstGenerator.Write(childData, 0, addressDisposed);
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25372));
        }

        internal static void LoadPlugin(Stream firstGenerator,
            double childData)
        {
            IconService.PrintTextFile(firstGenerator, new double[] { childData });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25383));
        }

        /// <summary>
        /// Writes two numbers, then id 25390.
        /// </summary>
        internal static void ListPartition(Stream firstGenerator,
            double childData, double addressDisposed)
        {
            IconService.PrintTextFile(firstGenerator, new double[] { childData, addressDisposed });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25390));
        }

        /// <summary>
        /// Writes the name with id 18973 appended, then one number, then id 25397.
        /// </summary>
        internal static void HideStub(Stream firstGenerator,
            string childData, double addressDisposed)
        {
            IconService.RegisterOutline(firstGenerator, childData + BookmarkSet.RegisterOutline(18973));
            IconService.PrintTextFile(firstGenerator, new double[] { addressDisposed });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25397));
        }

        internal static void FormatPage(Stream firstGenerator)
        {
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25404));
        }

        /// <summary>
        /// Writes one number, then id 25411; CloseTreeNode calls it with its first double.
        /// </summary>
        internal static void EditFunction(Stream firstGenerator,
            double childData)
        {
            IconService.PrintTextFile(firstGenerator, new double[] { childData });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25411));
        }

        /// <summary>
        /// Writes one number, then id 25418; CloseTreeNode calls it right after EditFunction.
        /// </summary>
        internal static void CloneMemory(Stream firstGenerator,
            double childData)
        {
            IconService.PrintTextFile(firstGenerator, new double[] { childData });
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25418));
        }

        /// <summary>
        /// The text first goes to Component.RebuildRegistry, together with whether it starts with
        /// the string for id 131. That result gets id 25425 appended.
        /// </summary>
        internal static void FreeStore(Stream firstGenerator,
            string childData)
        {
            string initializer = Component.RebuildRegistry(childData, 
                    childData.StartsWith(BookmarkSet.RegisterOutline(131)));

            IconService.RegisterOutline(firstGenerator, initializer + BookmarkSet.RegisterOutline(25425));
        }

        /// <summary>
        /// Converts the text the same way, writes it with id 18973 appended, then has the
        /// dictionary write itself into the same stream through a TextFileDictionary created over
        /// it, and finally writes id 25436.
        /// </summary>
        internal static void FreeStore(Stream firstGenerator,
            string childData, PdfCosDictionary addressDisposed)
        {
            string initializer = Component.RebuildRegistry(childData, 
                    childData.StartsWith(BookmarkSet.RegisterOutline(131)));

            IconService.RegisterOutline(firstGenerator, initializer + BookmarkSet.RegisterOutline(18973));

            TextFileDictionary compiler = new TextFileDictionary(0, firstGenerator, new PathToken(), false);
            addressDisposed.IncreaseDomain(compiler, 0);

            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25436));
        }

        /// <summary>
        /// A single write of id 25447, the caller's text unchanged, and id 25436, the same closing
        /// id as the dictionary form of FreeStore.
        /// </summary>
        internal static void ToggleActivity(Stream firstGenerator,
            string childData)
        {
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25447) +
                childData + BookmarkSet.RegisterOutline(25436));
        }

        /// <summary>
        /// Writes a single fixed string, id 25456.
        /// </summary>
        internal static void ReduceStream(Stream firstGenerator)
        {
            IconService.RegisterOutline(firstGenerator, BookmarkSet.RegisterOutline(25456));
        }

    }
}
