/*
 * Turns scanline coverage into pixels and flattens cubic curves into point lists for a software
 * rasterizer. Renderers derived from DriveSite get scanlines from the loops in TextFileEventArgs.
 * Those loops pull scanlines from a rasterizer and either pass them straight to the renderer or
 * first fill a shared color array through a span generator. ControlToken blends spans into a
 * three-byte-per-pixel surface through its queryAvailable helper, while StreamType copies coverage
 * bytes into a one-byte-per-pixel mask surface. PartitionResolver subdivides a cubic Bezier into
 * points taken from a reusable node pool, and BuilderQueue sits between a command source and a
 * generator, switching between reading commands and returning generated output.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Renders into a PdfByteRenderingSurface whose pixel offsets are multiplied by 3, so each
    /// pixel takes three bytes; every method here blends through the inherited queryAvailable,
    /// which must be assigned before any of them runs.
    /// </summary>
    class ControlToken: DriveSite
    {
        #region Fields

        #region private fields

        private PdfByteRenderingSurface surface = null;

        /// <summary>
        /// Filled by DetachVector and sized for MaxLineLength pixels at four bytes each, so a span
        /// longer than 16384 pixels would run past its end.
        /// </summary>
        private byte[] lineBuffer; // [R,G,B,A] per pixel

        /// <summary>
        /// 128 * 128 = 16384 pixels, giving a 65536-byte line buffer.
        /// </summary>
        private const int MaxLineLength = 128 * 128;

        #endregion

        #endregion

        internal ControlToken(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            lineBuffer = new byte[4 * MaxLineLength];
        }

        internal override void FormatEditor(ActivatorToken scanline)
        {
            int y = scanline.RemovePane;
            // Spans are read from index 1 up to and including the count returned by
            // ConnectContext, so slot 0 of optionsMap is never used.
            for (int spanCount = scanline.ConnectContext(), i = 1; i <= spanCount; i++)
            {
                ReferenceScope span = scanline.optionsMap[i];

                // Target offset = ((y - Y1) * Width + (x - X1)) * 3; with bounds X1 = 10, Y1 = 20
                // and width 100, a span at x = 15 on y = 22 starts at (2 * 100 + 5) * 3 = 615. The
                // span's sessionEnabled is passed as the pixel count and activeAddress as the
                // start in the scanline's cover data.
                this.queryAvailable.UpdateEmulator(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.parentReason - this.surface.Bounds.X1)) * 3, span.sessionEnabled, scanline.rootMessage, scanline.session, span.activeAddress);
            }
        }

        internal override void DetachVector(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        {
            // Each packed color int holds alpha in bits 24-31, then red, green and blue; for
            // 0x80FF4020 the four bytes written are FF, 40, 20, 80, matching the [R,G,B,A] layout.
            for (int i = 0; i < length; i++)
            {
                this.lineBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 255);
                this.lineBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 255);
                this.lineBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 255);
                this.lineBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 255);
            }

            // Unlike FormatEditor, colors come from lineBuffer starting at 0 and covers from the
            // caller's array at coverOffset, so each pixel gets its own color.
            this.queryAvailable.UpdateEmulator(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 3, length, this.lineBuffer, 0, covers, coverOffset);
        }

        internal override void ViewMethod(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            // The casts throw InvalidCastException unless source is a PdfByteRenderingSurface and
            // a non-null mask is a PdfGray8RenderingSurface.
            byte[] sourceBits = ((PdfByteRenderingSurface)source).Bitmap;
            int maskStart = sourceX;
            int maskStride = source.Width;
            byte[] maskBits;
            // Without a mask, one row of 255s, one byte per source column, stands in as full
            // coverage; stride and start are zeroed so every row reads that same row from index 0.
            if (mask == null)
            {
                maskOffset = 0;
                maskStart = 0;
                maskStride = 0;
                maskBits = new byte[source.Width];

                int i = 0;
                while (i < source.Width)
                {
                    maskBits[i] = 255;
                    i++;
                }
            }
            else
            {
                maskBits = ((PdfGray8RenderingSurface)mask).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // Source pixels are addressed with a factor of 4 and target pixels with 3, so each
                // row turns four-byte source pixels into three-byte target pixels. Mask index =
                // row * maskStride + maskStart, so row 2 of a 50-wide source at sourceX 7 reads
                // from 107.
                this.queryAvailable.UpdateEmulator(this.surface.Bitmap, ((row + targetY - this.surface.Bounds.Y1) * this.surface.Width + (targetX - this.surface.Bounds.X1)) * 3, width, sourceBits, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4, maskBits, row * maskStride + maskStart);
            }
        }
    }

    /// <summary>
    /// Holds a rectangle as x in parentReason, y in sessionEnabled, width in activeAddress and
    /// height in childCaption, plus three links that none of the methods here assign.
    /// </summary>
    class ProcessService
    {
        internal int parentReason;
        internal int sessionEnabled;
        internal int activeAddress;
        internal int childCaption;
        internal ProcessService lineInitialized;
        internal ProcessService queryAvailable;
        internal ProcessService nextWindow;

        internal ProcessService(int x, int y, int width, int height)
        {
            this.parentReason = x;
            this.sessionEnabled = y;

            this.childCaption = height;
            this.activeAddress = width;
        }

        /// <summary>
        /// Replaces position and size at once; ViewMethod changes only the position and
        /// RebuildTeltanex only the size.
        /// </summary>
        internal void DetachVector(int x, int y, int width, int height)
        {
            this.parentReason = x;
            this.sessionEnabled = y;
            this.childCaption = height;
            this.activeAddress = width;
        }

        internal void ViewMethod(int x, int y)
        {
            this.parentReason = x;
            this.sessionEnabled = y;
        }

        internal void RebuildTeltanex(int width, int height)
        {
            this.childCaption = height;
            this.activeAddress = width;
        }

        /// <summary>
        /// Grows or shrinks the size by the deltas; negative deltas are applied as they are, so
        /// width or height can drop below zero.
        /// </summary>
        internal void DetachDirectory(int deltaWidth, int deltaHeight)
        {
            this.childCaption += deltaHeight;
            this.activeAddress += deltaWidth;
        }
    }

    /// <summary>
    /// Writes coverage straight into a one-byte-per-pixel PdfGray8RenderingSurface, so its bitmap
    /// can then serve as a mask.
    /// </summary>
    class StreamType: DriveSite
    {
        #region Fields

        #region private fields

        private PdfGray8RenderingSurface surface = null;

        #endregion

        #endregion

        internal StreamType(PdfGray8RenderingSurface surface)
        {
            this.surface = surface;
        }

        #region Internal Methods

        /// <summary>
        /// Exposes the gray surface as a mask; the base class returns null for renderers that have
        /// none.
        /// </summary>
        internal override IMaskRenderingSurface DetachDirectory()
        {
            return this.surface;
        }

        internal override void FormatEditor(ActivatorToken scanline)
        {
            int y = scanline.RemovePane;
            for (int spanCount = scanline.ConnectContext(), i = 1; i <= spanCount; i++)
            {
                ReferenceScope span = scanline.optionsMap[i];

                // Copies sessionEnabled coverage bytes from the scanline, starting at
                // activeAddress, with no blending. Offset = (y - Y1) * Width + (x - X1) at one
                // byte per pixel, and Buffer.BlockCopy throws ArgumentException if the span runs
                // past either array.
                Buffer.BlockCopy(scanline.session, span.activeAddress, this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (span.parentReason - this.surface.Bounds.X1), span.sessionEnabled);
            }
        }

        #endregion
    }

    /// <summary>
    /// Base renderer whose virtual methods do nothing, so a subclass overrides only the drawing
    /// calls it supports.
    /// </summary>
    class DriveSite
    {
        #region Fields

        /// <summary>
        /// Blending helper used by ControlToken; it is not assigned here, so it must be set before
        /// ControlToken draws.
        /// </summary>
        internal MethodStack queryAvailable;

        #endregion

        #region Internal Methods

        internal virtual void FormatEditor(ActivatorToken scanline)
        { }

        internal virtual void DetachVector(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        { }

        internal virtual void ViewMethod(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        { }

        internal virtual IMaskRenderingSurface DetachDirectory()
        {
            return null;
        }

        /// <summary>
        /// Returns the value unchanged by default.
        /// </summary>
        internal virtual int RebuildTeltanex(int value)
        {
            return value;
        }

        #endregion
    }

    /// <summary>
    /// Feeds rasterizer output into a renderer, keeping one color array that is refilled for every
    /// span.
    /// </summary>
    class TextFileEventArgs
    {
        #region Fields

        #region private fields

        /// <summary>
        /// Must hold at least as many entries as the longest span, since each span's colors are
        /// written from index 0.
        /// </summary>
        internal int[] parentReason;

        #endregion

        #endregion

        #region Constructors

        internal TextFileEventArgs(int[] colors)
        {
            this.parentReason = colors;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Does nothing when PrintAssembly returns false. Otherwise the scanline is set up from the
        /// rasterizer's childId links, and each scanline produced by CloseActivity, with flag and
        /// value passed through, goes to the renderer's FormatEditor.
        /// </summary>
        internal void UpdateCommand(PartitionSet rasterizer, ActivatorToken scanline, DriveSite renderer, bool flag, double value)
        {
            if (rasterizer.PrintAssembly())
            {
                scanline.SearchDialog(rasterizer.childId.lineInitialized, rasterizer.childId.nextWindow, null);

                while (rasterizer.CloseActivity(scanline, flag, value))
                {
                    renderer.FormatEditor(scanline);
                }
            }
        }

        internal void RemoveAddin(PartitionSet rasterizer, ActivatorToken scanline, DriveSite renderer, DomainToken spanGenerator)
        {
            if (rasterizer.PrintAssembly())
            {
                scanline.SearchDialog(rasterizer.childId.lineInitialized, rasterizer.childId.nextWindow, null);
                // ReplaceAssembly runs once, after the scanline is set up and before the first
                // scanline is swept.
                spanGenerator.ReplaceAssembly();

                // Here CloseActivity always receives false and 1.0.
                while (rasterizer.CloseActivity(scanline, false, 1.0))
                {
                    UpdateEmulator(scanline, renderer, spanGenerator);
                }
            }
        }

        /// <summary>
        /// For each span the generator first writes its colors into the shared array at 0, then the
        /// renderer draws that span with them and the scanline's covers. The order matters because
        /// the next span overwrites the same array.
        /// </summary>
        internal void UpdateEmulator(ActivatorToken scanline, DriveSite renderer, DomainToken spanGenerator)
        {
            int y = scanline.RemovePane;
            for (int spanCount = scanline.ConnectContext(), i = 1; i <= spanCount; i++)
            {
                spanGenerator.ReplaceDrive(this.parentReason, 0, scanline.optionsMap[i].parentReason, y, scanline.optionsMap[i].sessionEnabled);
                renderer.DetachVector(scanline.optionsMap[i].parentReason, y, scanline.optionsMap[i].sessionEnabled, this.parentReason, 0, scanline.session, scanline.optionsMap[i].activeAddress);
            }
        }

        #endregion
    }

    /// <summary>
    /// Wraps a mask surface with an offset and size that are passed on for pixel and line lookups.
    /// </summary>
    class FunctionQueue
    {
        #region Fields

        private int offsetX = 0;
        private int offsetY = 0;
        private int width = 0;
        private int height = 0;

        /// <summary>
        /// Null after the parameterless constructor, so ViewDockingPane and FormatEditor throw
        /// NullReferenceException until DetachVector supplies a mask.
        /// </summary>
        internal IMaskRenderingSurface lineInitialized;

        #endregion

        #region Constructors

        internal FunctionQueue()
        {
            this.offsetX = 0;
            this.offsetY = 0;
            this.width = 0;
            this.height = 0;

            this.lineInitialized = null;
        }

        internal FunctionQueue(IMaskRenderingSurface mask, int offsetX, int offsetY, int width, int height)
        {
            DetachVector(mask, offsetX, offsetY, width, height);
        }

        #endregion

        #region Internal Methods

        internal int ViewDockingPane(int x, int y)
        {
            return this.lineInitialized.GetIndexForPixel(x, y, this.offsetX, this.offsetY, this.width);
        }

        internal byte[] FormatEditor(int y)
        {
            return this.lineInitialized.GetMaskLine(y, offsetY);
        }

        internal void DetachVector(IMaskRenderingSurface mask, int offsetX, int offsetY, int width, int height)
        {
            this.lineInitialized = mask;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
            this.width = width;
            this.height = height;
        }
        #endregion
    }

    /// <summary>
    /// Flattens a cubic Bezier into a list of points by recursive midpoint subdivision, then hands
    /// them out one at a time.
    /// </summary>
    class PartitionResolver
    {
        #region Fields

        #region private fields

        /// <summary>
        /// Cross products at or below this count as zero, meaning the control point lies on the
        /// chord.
        /// </summary>
        private const double CollinearityEpsilon = 1.0000000031710769E-30;

        private double distanceTolerance;
        private double flatnessTolerance;

        private int currentIndex = 0;
        private List<StoreStream> points;

        private ConnectionDesigner pointPool;

        #endregion

        #endregion

        /// <summary>
        /// Only the point list is created here and the curve arguments are ignored. pointPool and
        /// both tolerances are set by DetachVector, which must run before HideBuilder.
        /// </summary>
        internal PartitionResolver(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, ConnectionDesigner pool)
        {
            this.points = new List<StoreStream>();
        }

        /// <summary>
        /// Clears the list without rewinding the pool.
        /// </summary>
        internal void FormatEditor()
        {
            this.points.Clear();
            this.currentIndex = 0;
        }

        internal void DetachVector(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, ConnectionDesigner pool)
        {
            this.pointPool = pool;
            this.points.Clear();

            // Tolerances are fixed for every call and measured in scaled units, so a larger scale
            // yields more points relative to the original curve.
            this.distanceTolerance = 0.25;
            this.flatnessTolerance = 4.0;

            HideBuilder(x1 * scale, y1 * scale, x2 * scale, y2 * scale, x3 * scale, y3 * scale, x4 * scale, y4 * scale);

            // Points are divided back whenever a scale other than 1 was applied, so the output is
            // in the caller's coordinates.
            if (scale != 1 && scale != 0)
            {
                // With a scale of 0 every input was multiplied to 0, so the points stay at the
                // origin instead of being divided by zero.
                for (int i = 0; i < this.points.Count; i++)
                {
                    this.points[i].parentReason = this.points[i].parentReason / scale;
                    this.points[i].sessionEnabled = this.points[i].sessionEnabled / scale;
                }
            }

            this.currentIndex = 0;
        }

        internal void ViewMethod()
        {
            this.currentIndex = 0;
        }

        /// <summary>
        /// Returns 0 once every point has been read, 1 for the first point and 2 for each later
        /// one; ViewMethod rewinds to the start.
        /// </summary>
        internal int RebuildTeltanex(ref double x, ref double y)
        {
            if (this.currentIndex >= this.points.Count)
            {
                return 0;
            }

            StoreStream point = this.points[this.currentIndex++];
            x = point.parentReason;
            y = point.sessionEnabled;

            return this.currentIndex != 1 ? 2 : 1;
        }

        /// <summary>
        /// Same as RebuildTeltanex, but also reports the point's command: 0 for the two endpoints
        /// and 128 for points added by subdivision.
        /// </summary>
        internal int DetachDirectory(ref double x, ref double y, ref int command)
        {
            if (this.currentIndex >= this.points.Count)
            {
                return 0;
            }

            StoreStream point = this.points[this.currentIndex++];
            x = point.parentReason;
            y = point.sessionEnabled;
            command = point.activeAddress;

            return this.currentIndex != 1 ? 2 : 1;
        }

        internal int InsertPackage()
        {
            return this.points.Count;
        }

        /// <summary>
        /// Output is the start point, then the subdivision points in curve order, then the end
        /// point, so there are always at least two points.
        /// </summary>
        internal void HideBuilder(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            this.points.Add(this.pointPool.RemoveAddin(x1, y1, 0));
            SearchDialog(x1, y1, x2, y2, x3, y3, x4, y4, 0);
            this.points.Add(this.pointPool.RemoveAddin(x4, y4, 0));
        }

        /// <summary>
        /// Each call either adds one point and stops, or splits the curve at t = 0.5 and recurses
        /// into the left half before the right, which keeps the points in order.
        /// </summary>
        internal void SearchDialog(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
        {
            // Calls past level 12 add nothing, so one curve yields at most 2^12 = 4096 interior
            // points.
            if (level > 12)
            {
                return;
            }

            // De Casteljau midpoints: x1234 lies on the curve at t = 0.5, and the two halves are
            // (x1, x12, x123, x1234) and (x1234, x234, x34, x4).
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
            // d2 and d3 are each control point's cross product with the chord, that is, its
            // distance from the chord times the chord length.
            double d2 = Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
            double d3 = Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);

            // The case is 2 when only P2 is off the chord, 1 when only P3 is, 3 for both and 0 for
            // neither; 0 also covers a zero-length chord.
            switch ((d2 > PartitionResolver.CollinearityEpsilon ? 2 : 0) + (d3 > PartitionResolver.CollinearityEpsilon ? 1 : 0))
            {
                case 0:
                    // With both control points on the chord, the sum of second differences is
                    // compared to 4.0; for (0,0),(1,0),(2,0),(3,0) it is 0, so only the point
                    // (1.5, 0) is added.
                    if (Math.Abs(x1 + x3 - x2 - x2) + Math.Abs(y1 + y3 - y2 - y2) + Math.Abs(x2 + x4 - x3 - x3) + Math.Abs(y2 + y4 - y3 - y3) <= this.flatnessTolerance)
                    {
                        this.points.Add(this.pointPool.RemoveAddin(x1234, y1234, 128));
                        return;
                    }
                    break;

                case 1:
                    // Since d3 equals distance times chord length, d3² ≤ 0.25 · length² means the
                    // control point is at most 0.5 units from the chord; the midpoint of the two
                    // control points is then added.
                    if (d3 * d3 <= this.distanceTolerance * (dx * dx + dy * dy))
                    {
                        this.points.Add(this.pointPool.RemoveAddin(x23, y23, 128));
                        return;
                    }

                    break;

                case 2:
                    if (d2 * d2 <= this.distanceTolerance * (dx * dx + dy * dy))
                    {
                        this.points.Add(this.pointPool.RemoveAddin(x23, y23, 128));
                        return;
                    }

                    break;

                case 3:
                    // Both control points are off the chord, so their distances are summed and
                    // together must be at most 0.5 units.
                    if ((d2 + d3) * (d2 + d3) <= this.distanceTolerance * (dx * dx + dy * dy))
                    {
                        this.points.Add(this.pointPool.RemoveAddin(x23, y23, 128));
                        return;
                    }

                    break;
            }

            SearchDialog(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
            SearchDialog(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
        }
    }

    /// <summary>
    /// Every member is empty; ToggleBitmap always returns 0 and leaves x and y as passed.
    /// </summary>
    class DockingPaneSettings
    {
        internal void UnregisterSolution()
        {
        }

        internal void UpdateCommand(double x, double y, int command)
        {
        }

        void RemoveAddin()
        {
        }

        void UpdateEmulator(int value)
        {
        }

        internal int ToggleBitmap(ref double x, ref double y)
        {
            return 0;
        }
    }

    /// <summary>
    /// Wraps a ViewAttribute command source and a ControlSerializer generator, handing out the
    /// generator's output instead of the source's raw commands.
    /// </summary>
    class BuilderQueue : ViewAttribute
    {
        #region Enums

        private enum Stage
        {
            Initial,
            Accumulate,
            Generate
        }

        #endregion

        #region fields

        private ViewAttribute source;
        private ControlSerializer generator;
        private BuilderQueue.Stage stage;
        private int lastCommand;
        private double startX;
        private double startY;

        #endregion

        internal BuilderQueue() { }

        /// <summary>
        /// Must be called before HideBuilder or SearchDialog, since both use source and
        /// SearchDialog also uses generator.
        /// </summary>
        internal void RemoveView(ViewAttribute source, ControlSerializer generator)
        {
            this.source = source;
            this.generator = generator;
        }

        #region ViewAttribute methods

        /// <summary>
        /// Rewinds the source and restarts the state machine, so the next SearchDialog call reads
        /// the first command again.
        /// </summary>
        internal override void HideBuilder(int pathId)
        {
            this.source.HideBuilder(pathId);
            this.stage = Stage.Initial;
        }

        /// <summary>
        /// Initial reads one command into startX/startY. Accumulate feeds the source's commands to
        /// the generator until a stopping command. Generate passes on generator output until
        /// OpenFile holds for it, then goes back to Accumulate. The call returns the first
        /// generator value for which OpenFile is false.
        /// </summary>
        internal override int SearchDialog(ref double x, ref double y)
        {
            int returnValue = 0;
            bool finished = false;
            while (!finished)
            {
                switch (stage)
                {
                    case Stage.Initial:
                        // no verification is performed on the return value*/
                        lastCommand = this.source.SearchDialog(ref startX, ref startY);
                        stage = Stage.Accumulate;
                        break;

                    case Stage.Accumulate:
                        // When OpenFile holds for the pending command the call returns 0 and the
                        // stage stays Accumulate, so later calls keep returning 0 until
                        // HideBuilder is called.
                        if (AddinConverter.OpenFile(lastCommand))
                        {
                            return 0;
                        }
                        else
                        {
                            generator.AddToolbox();
                            // The saved start point is always given to the generator with command
                            // 1.
                            generator.PrintAssembly(startX, startY, 1);

                            bool interrupted = false;
                            do
                            {
                                returnValue = this.source.SearchDialog(ref x, ref y);
                                if (AddinConverter.RemoveView(returnValue))
                                {
                                    lastCommand = returnValue;
                                    // A command for which RebuildDirectory holds is not added; its
                                    // point is kept as the start of the next run, and this run
                                    // ends here.
                                    if (AddinConverter.RebuildDirectory(returnValue))
                                    {
                                        startX = x;
                                        startY = y;
                                        interrupted = true;
                                        break;
                                    }
                                    generator.PrintAssembly(x, y, returnValue);
                                }
                                else if (AddinConverter.OpenFile(returnValue))
                                {
                                    // OpenFile ends the run and clears lastCommand, so the next
                                    // Accumulate starts from command 0.
                                    lastCommand = 0;
                                    interrupted = true;
                                    break;
                                }
                                else if (AddinConverter.ProcessCondition(returnValue))
                                {
                                    // Ending on ProcessCondition leaves interrupted false, so that
                                    // command and its point are still given to the generator
                                    // below; commands that match none of the three tests are
                                    // skipped.
                                    break;
                                }
                            }
                            while (true);
                            if (!interrupted)
                            {
                                generator.PrintAssembly(x, y, returnValue);
                            }
                        }
                        // CloseActivity(0) runs on every path through Accumulate that does not
                        // return 0, before any output is read.
                        this.generator.CloseActivity(0);
                        stage = Stage.Generate;
                        break;

                    case Stage.Generate:
                        returnValue = this.generator.LoadImage(ref x, ref y);
                        // OpenFile on generator output means it is used up, so the loop goes back
                        // to build from the command that ended the last run.
                        if (AddinConverter.OpenFile(returnValue))
                        {
                            stage = Stage.Accumulate;
                        }
                        else
                        {
                            finished = true;
                        }
                        break;
                }
            }
            return returnValue;
        }

        #endregion
    }

    /// <summary>
    /// Pool of LineType nodes kept as a linked list after a sentinel head; later passes reuse the
    /// nodes instead of allocating new ones.
    /// </summary>
    class ConnectionCollection
    {
        #region Fields
        private LineType head;
        private LineType current;
        #endregion

        #region Constructors
        internal ConnectionCollection()
        {
            ToggleBitmap();
        }

        #endregion
        #region Methods
        /// <summary>
        /// Reuses the node after current if there is one, else appends a new one, then advances
        /// current. On reuse x goes into sessionEnabled, y into activeAddress and command into
        /// parentReason.
        /// </summary>
        internal LineType RemoveAddin(double x, double y, int command)
        {
            LineType node = this.current.childCaption;
            if (node == null)
            {
                node = new LineType(x, y, command);
                this.current.childCaption = node;
            }
            else
            {
                node.sessionEnabled = x;
                node.activeAddress = y;
                node.parentReason = command;
            }
            this.current = this.current.childCaption;
            return node;
        }
        /// <summary>
        /// Rewinds to the sentinel so the next calls overwrite existing nodes; nodes handed out
        /// earlier change in place, so callers must be done with them.
        /// </summary>
        internal void UpdateEmulator()
        {
            this.current = head;
        }

        /// <summary>
        /// Drops all nodes by starting a new sentinel; the constructor calls it, so current is
        /// never null.
        /// </summary>
        internal void ToggleBitmap()
        {
            head = current = new LineType(0, 0, 0);
        }
        #endregion
    }

    /// <summary>
    /// Same pool for StoreStream nodes, which PartitionResolver stores directly in its point list.
    /// </summary>
    class ConnectionDesigner
    {
        #region Fields
        private StoreStream head;
        private StoreStream current;
        #endregion

        #region Constructors
        internal ConnectionDesigner()
        {
            ToggleBitmap();
        }

        #endregion
        #region Methods
        /// <summary>
        /// On reuse x goes into parentReason, y into sessionEnabled and command into activeAddress,
        /// the fields PartitionResolver reads back.
        /// </summary>
        internal StoreStream RemoveAddin(double x, double y, int command)
        {
            StoreStream node = this.current.childCaption;
            if (node == null)
            {
                node = new StoreStream(x, y, command);
                this.current.childCaption = node;
            }
            else
            {
                node.parentReason = x;
                node.sessionEnabled = y;
                node.activeAddress = command;
            }
            this.current = this.current.childCaption;
            return node;
        }
        /// <summary>
        /// Any point list still holding earlier nodes sees them overwritten by the next pass after
        /// this rewind.
        /// </summary>
        internal void UpdateEmulator()
        {
            this.current = head;
        }

        internal void ToggleBitmap()
        {
            this.head = this.current = new StoreStream(0, 0, 0);
        }
        #endregion
    }
}
