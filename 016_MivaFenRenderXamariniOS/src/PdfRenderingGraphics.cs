/*
 * Supplies parts of a PDF rasterizer for iOS. A base class holds a root render node and empty
 * drawing hooks. Span writers put scanline spans into a gray8 strip surface and a 32-bit integer
 * surface. A path reader regroups vertex commands through an accumulator, with bit tests on those
 * command codes. There is also a reusable linked list of points, a fixed-point filter weight
 * table, and a 1-bit image sampler that averages through that table. The path reader keeps state
 * between calls, so its collaborators must be set and it must be rewound before it is read.
 */
using System;

using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Content;
using System.ComponentModel;


namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// All drawing hooks are empty virtuals hidden from editor browsing, so a subclass overrides
    /// only the operations it handles and the rest do nothing. colorEnabled and rootCaption start
    /// as the same node: a None command carrying a new PdfMatrix as its CTM.
    /// </summary>
    class VectorStream
    {
        protected PdfRenderNode colorEnabled;
        protected PdfRenderNode rootCaption;

        internal VectorStream()
        {
            colorEnabled = new PdfRenderNode(PdfRenderCommand.None);
            colorEnabled.CTM = new PdfMatrix();
            rootCaption = colorEnabled;
        }

        /// <summary>
        /// Both properties return the same node until a subclass reassigns one of the protected
        /// fields.
        /// </summary>
        internal PdfRenderNode IncreaseSolution
        {
            get { return colorEnabled; }
        }

        internal PdfRenderNode DetachContext
        {
            get { return rootCaption; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReplaceProcess(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisableReference(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AllocateSymbol(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CloneDatabase(GraphicPath path, PdfRenderingGraphicsState state, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AllocateActivity(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ProcessProject(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RegisterView(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisposeSelection(GraphicPath path, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void HideIcon() { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinControl(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClearSolution(GraphicImage image, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisableClient(GraphicImage image, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AttachLine(GraphicPattern pattern, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DeleteOutline(GraphicPattern pattern) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void InsertPackage(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CheckStore(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OpenQueue(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildFile(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DetachActivity(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildConfig(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SplitContext(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OrderProcess(PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }
    }

    /// <summary>
    /// Span writer for a gray8 strip surface, where each row is its own byte array; it also hands
    /// that surface out as the mask surface.
    /// </summary>
    class TemplateService : LineInfo
    {
        private PdfGray8StripRenderingSurface surface;

        internal TemplateService(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override IMaskRenderingSurface AllocateActivity()
        {
            return surface;
        }

        internal override void ReplaceProcess(ClientAttribute line)
        {
            int y1 = line.DeleteOutline;

            for (int n = line.InsertPackage(), i = 1; i <= n; i++)
            {
                ToolboxSettings s = line.nextReason[i];
                // Spans are read from index 1 through n inclusive. The destination row is y1 minus
                // the surface's top Y1 and the column is the span start minus X1. Buffer.BlockCopy
                // treats offsets and length as byte counts, so these coordinates serve directly as
                // byte positions.
                Buffer.BlockCopy(line.parentMessage, (s.childFont), surface.Bitmap[y1 - surface.Bounds.Y1], (s.nameInstance - surface.Bounds.X1), s.queryInstance);
            }
        }
    }

    /// <summary>
    /// Span writer for a 32-bit integer surface stored as one flat array, where pixel (x, y) sits
    /// at index (y - Y1) * cancelSet + (x - X1).
    /// </summary>
    class AspectFactory : LineInfo
    {
        private PdfIntRenderingSurface surface;

        internal AspectFactory(PdfIntRenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override void ReplaceProcess(ClientAttribute line)
        {
            int y1 = line.DeleteOutline;

            for (int n = line.InsertPackage(), i = 1; i <= n; i++)
            {
                ToolboxSettings s = line.nextReason[i];
                // Take Y1 = 10, X1 = 5 and cancelSet = 100: a span on row 12 starting at x = 7
                // begins at index 2 * 100 + 2 = 202. Colors come from line.parentUrl and alpha
                // from line.parentMessage at the span's childFont offset.
                userDataCount.CloseForm(surface.Bitmap, ((y1 - surface.Bounds.Y1) * surface.cancelSet) + (s.nameInstance - surface.Bounds.X1), s.queryInstance, line.parentUrl, line.parentMessage, s.childFont);
            }
        }

        /// <summary>
        /// Passes count colors and alpha values to CloseForm for row y starting at x, using the
        /// same flat-array index as the span writer.
        /// </summary>
        internal override void DisableReference(int x, int y, int count, int[] colors, int colorOffset, byte[] alpha, int alphaOffset)
        {
            userDataCount.CloseForm(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.cancelSet) + (x - surface.Bounds.X1), count, colors, colorOffset, alpha, alphaOffset);
        }

        /// <summary>
        /// Composites a width by height block from an integer source surface at (sourceX, sourceY)
        /// onto this surface at (targetX, targetY), with one CloseForm call per row. The source
        /// must be a PdfIntRenderingSurface and a mask, if given, a PdfGray8RenderingSurface, since
        /// the as casts give null otherwise.
        /// </summary>
        internal override void AllocateSymbol(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            int[] lines = (source as PdfIntRenderingSurface).Bitmap;
            int offsety = sourceX;
            int stride = source.cancelSet;

            byte[] alphaLine;

            // Without a mask, offsety and stride become 0, so every row reads the same alpha line
            // from index 0. That line is one source stride long and all 255, which gives each
            // pixel alpha 255 as long as width fits in the source stride.
            if (mask == null)
            {
                offsety = stride = 0;
                
                alphaLine = new byte[source.cancelSet];
                for (int i = 0; i < source.cancelSet; i++)
                {
                    alphaLine[i] = 255;
                }
            }
            else
            {
                // With a mask, row y reads alpha from y * source.cancelSet + sourceX in the mask's
                // flat byte array, stepping by the source's stride and not the mask's.
                alphaLine = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int y = 0; y < height; y++)
            {
                // The target index uses row y + targetY and column targetX relative to this
                // surface's bounds. The source index uses y + sourceY and sourceX relative to the
                // source's bounds. Each steps rows by its own surface's cancelSet.
                userDataCount.CloseForm(surface.Bitmap, ((y + targetY - surface.Bounds.Y1) * surface.cancelSet) + (targetX - surface.Bounds.X1), width, lines, ((y + sourceY - source.Bounds.Y1) * source.cancelSet) + (sourceX - source.Bounds.X1), alphaLine, (y * stride) + offsety);
            }
        }
    }

    /// <summary>
    /// Sits between another IconContext and a BookmarkService. It pulls commands from the source,
    /// collects one run of vertices at a time into the accumulator, then replays the accumulator's
    /// output before collecting the next run. DisposeSelection must set both collaborators, and
    /// AllocateActivity must rewind, before RegisterView is called.
    /// </summary>
    class ComponentManager : IconContext
    {
        /// <summary>
        /// ReadStart fetches the first command, Accumulate fills the accumulator with one run, and
        /// Emit hands out the accumulator's vertices until it yields a zero command.
        /// </summary>
        private enum ReaderState
        {
            ReadStart,
            Accumulate,
            Emit,
        }

        private IconContext source;
        private BookmarkService accumulator;
        private ReaderState state;

        /// <summary>
        /// The command and point read ahead of the current run. A command 1 read while accumulating
        /// ends the run and becomes the start of the next one.
        /// </summary>
        int lastCommand;
        double lastX;
        double lastY;

        internal ComponentManager()
        {
        }

        internal void DisposeSelection(IconContext source, BookmarkService accumulator)
        {
            this.source = source;
            this.accumulator = accumulator;
        }

        /// <summary>
        /// Rewinds the source with value and restarts the state machine, so the next RegisterView
        /// reads a fresh first command; the accumulator is cleared only when a run starts.
        /// </summary>
        internal override void AllocateActivity(int value)
        {
            source.AllocateActivity(value);
            state = ReaderState.ReadStart;
        }

        /// <summary>
        /// Returns the next command and writes its point into x and y, or returns 0 once the source
        /// is exhausted. The loop keeps switching states until Emit yields a nonzero command, so a
        /// run that emits nothing leads straight on to the next run.
        /// </summary>
        internal override int RegisterView(ref double x, ref double y)
        {
            int result = 0;
            bool breakLoop = false;

            while (!breakLoop)
            {
                switch (state)
                {
                    case ReaderState.ReadStart:
                        lastCommand = source.RegisterView(ref lastX, ref lastY);
                        state = ReaderState.Accumulate;
                        break;

                    case ReaderState.Accumulate:
                        // A pending command of 0, ignoring the 0x80 bit, means the source has
                        // ended and nothing is left to accumulate.
                        if (StreamStack.DisableClient(lastCommand))
                        {
                            return 0;
                        }

                        // The accumulator is reset and seeded with the saved point under command
                        // 1, so every run starts from the look-ahead point.
                        accumulator.DetachActivity();
                        accumulator.BatchBuildConfig(lastX, lastY, 1);
                        
                        while (true)
                        {
                            result = source.RegisterView(ref x, ref y);

                            // Commands 1 to 14 are vertices: a 1 closes this run and is kept as
                            // the next run's start, and the others are added to the run.
                            if (StreamStack.JoinControl(result))
                            {
                                lastCommand = result;

                                if (StreamStack.AttachLine(result))
                                {
                                    lastX = x;
                                    lastY = y;
                                    break;
                                }
                                else
                                {
                                    accumulator.BatchBuildConfig(x, y, result);
                                }
                            }
                            else
                            {
                                // A 0 ends the run and is remembered, so the next Accumulate
                                // returns 0. A command whose low four bits are all set is added
                                // and also ends the run. Any other command is dropped.
                                if (StreamStack.DisableClient(result))
                                {
                                    lastCommand = 0;
                                    break;
                                }
                                else if (StreamStack.BatchBuildFile(result))
                                {
                                    accumulator.BatchBuildConfig(x, y, result);
                                    break;
                                }
                            }
                        }

                        // The run is complete here; ShowNetwork(0) runs on the accumulator before
                        // Emit reads any of it back.
                        accumulator.ShowNetwork(0);
                        state = ReaderState.Emit;
                        break;

                    case ReaderState.Emit:
                        result = accumulator.IncreaseSolution(ref x, ref y);

                        // A zero from the accumulator means this run is used up, so control goes
                        // back to Accumulate for the next run instead of returning 0 to the
                        // caller.
                        if (StreamStack.DisableClient(result))
                        {
                            state = ReaderState.Accumulate;
                        }
                        else
                        {
                            breakLoop = true;
                        }
                        break;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// The low four bits of a command hold its kind, and 0x10, 0x20 and 0x40 are flag bits. Every
    /// test first clears 0x80, so that bit never affects a result.
    /// </summary>
    class StreamStack
    {
        internal const int nameInstance = 0x000;
        internal const int queryInstance = 0x001;
        internal const int childFont = 0x002;
        internal const int colorEnabled = 0x003;
        internal const int rootCaption = 0x004;
        internal const int userDataCount = 0x00F;
        internal const int cancelSet = 0x00F;
        internal const int userDataCollection = 0x00;
        internal const int lastVariable = 0x10;
        internal const int parentMessage = 0x20;
        internal const int nextReason = 0x40;
        internal const int parentUrl = 0x80;
        internal const int lastOptions = 0xF0;

        /// <summary>
        /// True for kinds 1 to 14; for example 0x82 clears to 2 and passes. 0 fails, as do values
        /// of 15 or more, which includes any value with a flag bit set.
        /// </summary>
        internal static bool JoinControl(int command)
        {
            command &= ~parentUrl;
            return command >= queryInstance && command < userDataCount;
        }

        /// <summary>
        /// Same range as JoinControl but starting at 2, so 1 is excluded.
        /// </summary>
        internal static bool ClearSolution(int command)
        {
            command &= ~parentUrl;
            return command >= childFont && command < userDataCount;
        }

        internal static bool DisableClient(int command)
        {
            command &= ~parentUrl;
            return command == nameInstance;

        }

        internal static bool AttachLine(int command)
        {
            command &= ~parentUrl;
            return command == queryInstance;
        }

        internal static bool DeleteOutline(int command)
        {
            command &= ~parentUrl;
            return command == childFont;
        }

        internal static bool InsertPackage(int command)
        {
            command &= ~parentUrl;
            return command == colorEnabled || command == rootCaption;
        }

        internal static bool CheckStore(int command)
        {
            command &= ~parentUrl;
            return command == colorEnabled;
        }

        internal static bool OpenQueue(int command)
        {
            command &= ~parentUrl;
            return command == rootCaption;
        }

        /// <summary>
        /// True when all four low bits are set, whatever the flag bits, as with 0x0F, 0x4F and
        /// 0x3F.
        /// </summary>
        internal static bool BatchBuildFile(int command)
        {
            command &= ~parentUrl;
            return (command & userDataCount) == cancelSet;
        }

        /// <summary>
        /// Ignoring 0x10 and 0x20, the value must be exactly 0x4F, so 0x4F, 0x5F, 0x6F and 0x7F
        /// pass while 0x0F does not.
        /// </summary>
        internal static bool SplitContext(int command)
        {
            command &= ~parentUrl;
            return (command & ~(lastVariable | parentMessage)) == (cancelSet | nextReason);
        }

        internal static bool OrderProcess(int command)
        {
            command &= ~parentUrl;
            // True for 0, for 1, or for any value with the four low bits set.
            return DisableClient(command) || AttachLine(command) || BatchBuildFile(command);
        }

        internal static bool ProcessProject(int command)
        {
            command &= ~parentUrl;
            return (command & parentMessage) != 0;
        }
        
        internal static bool HideIcon(int command)
        {
            command &= ~parentUrl;
            return (command & lastVariable) != 0;
        }

        internal static bool DetachActivity(int command)
        {
            command &= ~parentUrl;
            return (command & (lastVariable | parentMessage)) != 0;
        }

        /// <summary>
        /// True when the 0x40 bit is set; ShowNetwork returns that bit itself, either 0x40 or 0.
        /// </summary>
        internal static bool BatchBuildConfig(int command)
        {
            command &= ~parentUrl;
            return (command & nextReason) != 0;
        }

        internal static int ShowNetwork(int command)
        {
            command &= ~parentUrl;
            return command & nextReason;
        }

        /// <summary>
        /// Strips 0x10 and 0x20 but keeps the kind and 0x40, so 0x7F gives 0x4F. DetachContext
        /// returns the stripped bits instead, 0x30 for the same input.
        /// </summary>
        internal static int IncreaseSolution(int command)
        {
            command &= ~parentUrl;
            return command & ~(lastVariable | parentMessage);
        }

        internal static int DetachContext(int command)
        {
            command &= ~parentUrl;
            return command & (lastVariable | parentMessage);
        }

        /// <summary>
        /// Replaces the 0x10 and 0x20 bits with flags, so command 0x1F with flags 0x20 gives 0x2F.
        /// </summary>
        internal static int InsertActivator(int command, int flags)
        {
            command &= ~parentUrl;
            return IncreaseSolution(command) | flags;
        }
    }

    /// <summary>
    /// Linked list of points whose nodes are kept for reuse. first is a sentinel at (0, 0) with
    /// command 0, and current is the last node written.
    /// </summary>
    class StubEditor
    {
        private AssemblySite first;
        private AssemblySite current;

        internal StubEditor()
        {
            RebuildImage();
        }

        /// <summary>
        /// Writes after current, reusing the existing next node if there is one and allocating only
        /// when the chain runs out, then advances current and returns the written node. After
        /// NavigateFile, the same calls overwrite old nodes in order, and nodes past current keep
        /// their old values.
        /// </summary>
        internal AssemblySite RegisterAssistant(double x, double y, int command)
        {
            AssemblySite t = current.colorEnabled;

            if (t == null)
            {
                t = new AssemblySite(x, y, command);
                current.colorEnabled = t;
            }
            else
            {
                t.queryInstance = x;
                t.childFont = y;
                t.nameInstance = command;
            }

            current = current.colorEnabled;

            return t;
        }

        /// <summary>
        /// Rewinds to the sentinel without freeing nodes, so the next writes reuse them.
        /// </summary>
        internal void NavigateFile()
        {
            current = first;
        }

        /// <summary>
        /// Replaces the sentinel, dropping the whole old chain.
        /// </summary>
        internal void RebuildImage()
        {
            first = current = new AssemblySite(0.0, 0.0, 0);
        }
    }

    /// <summary>
    /// One list node: nameInstance is the command, queryInstance and childFont are x and y, and
    /// colorEnabled is the next node.
    /// </summary>
    class AssemblySite
    {
        internal int nameInstance;
        internal double queryInstance;
        internal double childFont;
        internal AssemblySite colorEnabled;

        internal AssemblySite(double x, double y, int command)
        {
            nameInstance = command;
            queryInstance = x;
            childFont = y;
        }
    }

    /// <summary>
    /// Fixed-point table of filter weights, where 1.0 is 1 &lt;&lt; 14 = 16384. Each pixel of
    /// filter width is split into 1 &lt;&lt; 8 = 256 subpixel steps, which gives diameter * 256
    /// entries with the centre at diameter * 128.
    /// </summary>
    class DomainSerializer
    {
        internal const int nameInstance = 14;
        internal const int queryInstance = (1 << nameInstance);
        internal const int childFont = queryInstance - 1;
        internal const int colorEnabled = 8;
        internal const int rootCaption = 1 << colorEnabled;
        internal const int userDataCount = rootCaption - 1;
        private double radius;
        private uint diameter;
        private int start;
        private short[] weights;
        
        internal DomainSerializer()
        {
            // Starts with 256 entries; JoinControl grows the array when a larger diameter needs it
            // and never shrinks it.
            weights = new short[rootCaption];
        }

        internal uint AllocateActivity
        {
            get { return diameter; }
        }

        /// <summary>
        /// Returns the current array. JoinControl may replace it, so a reference taken before a
        /// resize is stale.
        /// </summary>
        internal short[] RegisterView
        {
            get { return weights; }
        }

        /// <summary>
        /// Adjusts the table so the taps at each of the 256 subpixel phases sum to exactly 16384.
        /// For phase x, tap y sits at y * 256 + x.
        /// </summary>
        internal void DisposeSelection()
        {
            int s = 1;

            for (uint x = 0; x < rootCaption; x++)
            {
                while (true)
                {
                    int sum = 0;

                    for (uint y = 0; y < diameter; y++)
                    {
                        sum += weights[(y * rootCaption) + x];
                    }

                    if (sum == queryInstance)
                    {
                        break;
                    }

                    // Rescales the phase's taps toward 16384, rounding each by adding 0.5 before
                    // the truncating cast; taps summing to 16000, for example, are scaled by
                    // 1.024. Leftover rounding error is then removed one unit at a time.
                    double factor = (double)(1 << nameInstance) / (double)sum;
                    sum = 0;

                    for (uint y = 0; y < diameter; y++)
                    {
                        sum += weights[(y * rootCaption) + x] = (short)((weights[(y * rootCaption) + x] * factor) + 0.5);
                    }

                    sum -= queryInstance;

                    // After subtracting 16384, sum holds the error: positive means too much
                    // weight, so delta is -1, otherwise +1.
                    int delta = sum > 0 ? -1 : 1;
                    // At most one weight is nudged per pass (the next tap out when the centre is
                    // full); the outer loop repeats until the sum is exact.
                    int count = (diameter == 0) || (sum == 0) ? 0 : 1;

                    for (uint edge = 0; edge < count; edge++)
                    {
                        s ^= 1;

                        // The nudged tap starts at the centre row diameter / 2. A tap already at
                        // 16384 or more is skipped and count grows so a further tap is tried, up
                        // to diameter taps, and toggling s alternates between the two sides.
                        uint y = (s != 0) ? (diameter / 2) + (edge / 2) : (diameter / 2) - (edge / 2);

                        if (weights[(y * rootCaption) + x] < queryInstance)
                        {
                            weights[(y * rootCaption) + x] += (short)delta;
                            sum += delta;
                        }
                        else if (count < diameter)
                        {
                            count++;
                        }
                    }
                }
            }

            // Per-phase nudges can break symmetry, so the upper half is copied again from the
            // lower half around the centre index diameter * 128, and entry 0 again copies the last
            // entry.
            uint dataSize = diameter << (colorEnabled - 1);

            for (uint x = 0; x < dataSize; x++)
            {
                weights[dataSize + x] = weights[dataSize - x];
            }

            uint lastOffset = (diameter << colorEnabled) - 1;

            weights[0] = weights[lastOffset];
        }

        /// <summary>
        /// Diameter is twice the radius rounded up; radius 1.5, for example, gives diameter 4,
        /// start -1 and a 1024-entry table.
        /// </summary>
        internal void JoinControl(double filterRadius)
        {
            radius = filterRadius;
            diameter = (uint)System.Math.Ceiling(filterRadius) * 2;
            start = -( (int)(diameter / 2) - 1 );

            uint size = diameter << colorEnabled;

            if (size > weights.Length)
            {
                weights = new short[size];
            }
        }

        /// <summary>
        /// The filter's radius sets the size. Then, for each half-table offset x, the filter value
        /// at distance x / 256 pixels is stored at both centre + x and centre - x, keeping the
        /// table symmetric. With diameter 4, x = 256 writes entries 768 and 256. The loop covers
        /// indices 1 to size - 1, and entry 0 copies the last entry.
        /// </summary>
        internal void ClearSolution(QueueLoader filter, bool normalize = true)
        {
            double w = filter.RegisterAssistant;
            JoinControl(w);

            uint size, halfSize;
            halfSize = diameter << (colorEnabled - 1);
            
            for (uint x = 0; x < halfSize; x++)
            {
                double d = (double)x / rootCaption;

                double value = filter.CloseMemory(d);

                weights[halfSize + x] = weights[halfSize - x] = (short)(value * queryInstance);
            }

            size = diameter << colorEnabled;
            
            uint lastOffset = size - 1;

            weights[0] = weights[lastOffset];

            if (normalize)
            {
                DisposeSelection();
            }
        }
    }

    /// <summary>
    /// Samples a 1-bit packed image whose rows are MSB-first bits of rowStride = (nextNames + 7) /
    /// 8 bytes, so 10 pixels take 2 bytes. Each output pixel is a weighted average of 0 or 255
    /// samples through the filter table, written as opaque gray ARGB.
    /// </summary>
    class ComponentSet : PluginEventArgs
    {
        private int bitMask;
        private int bitsPerByte;
        private int rowStride;
        private byte[] samples;

        internal ComponentSet(MivaFen.Content.PdfVisualImage image, MenuSettings settings, DomainSerializer filter, byte[] data, byte value)
            : base(image, settings, filter, data, value)
        {
            lastId = 1;
            bitsPerByte = 8;
            bitMask = 1;
            rowStride = (nextNames + 7) / 8;
            // Scratch buffer for one filter footprint; a block of lastSampleX * lastSampleY
            // samples must fit in its 65536 bytes.
            samples = new byte[65536];
        }

        /// <summary>
        /// Returns 0 for any coordinates.
        /// </summary>
        internal override int IncreaseSolution(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// Copies a width by height block of 0 or 1 samples into output, width entries per row,
        /// clamping to the image. Rows outside [0, captionHeader) repeat the nearest edge row.
        /// Columns left of 0 repeat the row's first pixel, and columns past nextNames repeat the
        /// last value read.
        /// </summary>
        internal override void DetachContext(int x, int y, int width, int height, byte[] output)
        {
            byte p = 0;

            {
                int byteQuad;
                for (int i = 0; i < height; i++)
                {
                    int ny = y + i;

                    if (ny < 0)
                    {
                        ny = 0;
                    }
                    else if (ny >= captionHeader)
                    {
                        ny = captionHeader - 1;
                    }

                    int baseOffset = ny * rowStride;

                    int j = 0;
                    int px = x + j;

                    if (px < 0)
                    {
                        int rowOffset = baseOffset;
                        int bit = 7;

                        // Shifting the first byte right by 7 leaves just its top bit, the row's
                        // leftmost pixel, so no mask is needed.
                        p = (byte)(generatorInitialized[rowOffset] >> bit);
                        output[(i * width) + j] = p;
                        j++;

                        for (; (x + j) < 0; j++)
                        {
                            output[(i * width) + j] = p;
                        }
                    }

                    // In-image columns run while px < nextNames. With x = -2, width 5 and a
                    // 2-pixel image, j 0 and 1 copy pixel 0, j 2 and 3 read pixels 0 and 1, and j
                    // 4 repeats pixel 1.
                    for (byteQuad = System.Math.Min(width, (nextNames - x - j)); j < byteQuad; j++)
                    {
                        px = x + j;
                        int byteOffset = baseOffset + (px / bitsPerByte);
                        int bitOffset = px % bitsPerByte;
                        int bit = 7 - bitOffset;

                        p = (byte)((generatorInitialized[byteOffset] >> bit) & bitMask);
                        output[(i * width) + j] = p;
                    }

                    // p carries over between rows. If x lies at or past the right edge and nothing
                    // is read in this row, the padding repeats a value from an earlier row, or 0
                    // in the first row.
                    for (; j < width; j++)
                    {
                        output[(i * width) + j] = p;
                    }
                }
            }
        }

        /// <summary>
        /// Produces count filtered gray pixels into output starting at offset, one per step of the
        /// coordinate source in fontInitialized. The do-while runs at least once, so count must be
        /// at least 1.
        /// </summary>
        internal override void InsertActivator(int[] output, int offset, int x, int y, int count)
        {
            fontInitialized.ReplaceProcess((x + cancelMap), (y + lastWindow), count);

            int value = 0;
            int sample = 0;

            // internalArraySize is the filter table length, diameter * 256. halfWidth and
            // halfHeight are half the diameter scaled by cancelSet and userDataCollection.
            uint m = userDataCount.AllocateActivity;
            int internalArraySize = (int)m << 8;
            int halfWidth = ((int)m * cancelSet) >> 1;
            int halfHeight = ((int)m * userDataCollection) >> 1;
            short[] resultQue = userDataCount.RegisterView;

            do
            {
                fontInitialized.CloneDatabase(ref x, ref y);

                // The coordinates carry 8 fractional bits, as the shifts by 8 and the masks with
                // 255 below assume. They are shifted by sessionHandle and syncObjectDisposed and
                // pulled back by halfWidth and halfHeight.
                x += sessionHandle - halfWidth;
                y += syncObjectDisposed - halfHeight;

                value = 8192;
                int startPixelY = y >> 8;
                int weightY = ((255 - (y & 255)) * parentMessage) >> 8;
                int sum = 0;
                int startPixelX = x >> 8;
                int firstWeightX = ((255 - (x & 255)) * lastVariable) >> 8;
                // lastSampleX and lastSampleY equal ceil((internalArraySize - first weight) /
                // step), exactly how many times the loops below step before reaching the table
                // end. With size 1024, first weight 100 and step 256, this gives 4 columns: 100,
                // 356, 612 and 868.
                int lastSampleX = (internalArraySize - firstWeightX + lastVariable - 1) / lastVariable;
                int lastSampleY = (internalArraySize - weightY + parentMessage - 1) / parentMessage;

                // The block's top row is captionHeader - startPixelY - lastSampleY, so rows are
                // counted up from the bottom of the image.
                DetachContext(startPixelX, (captionHeader - startPixelY - lastSampleY), lastSampleX, lastSampleY, samples);

                int row = 0;

                do
                {
                    int sourceValue = resultQue[weightY];
                    int weightX = firstWeightX;
                    int column = 0;

                    do
                    {
                        sample = 255 * samples[(row * lastSampleX) + column];
                        // A tap's weight is the product of its row and column weights plus 8192
                        // for rounding, shifted right by activeSession. The sample is 0 or 255 for
                        // a clear or set bit.
                        int weight = ((sourceValue * resultQue[weightX]) + 8192) >> activeSession;
                        value += sample * weight;
                        sum += weight;
                        weightX += lastVariable;
                        column++;
                    }
                    while (weightX < internalArraySize);

                    weightY += parentMessage;
                    row++;
                }
                while (weightY < internalArraySize);

                // value started at 8192; it is divided by the sum of the weights used, then
                // clamped to 0 through 255.
                value /= sum;

                if (value < 0)
                {
                    value = 0;
                }
                else if (value > 255)
                {
                    value = 255;
                }

                // Alpha 0xFF goes in the top byte and the gray value in red, green and blue, so
                // 128 gives 0xFF808080.
                output[offset] = (0xFF << 24) + (value << 16) + (value << 8) + value;

                offset++;

                // fontInitialized is replaced by MenuSettings.AllocateSymbol's result before the
                // next pixel.
                fontInitialized = MenuSettings.AllocateSymbol(fontInitialized);

                count--;
            }
            while (count > 0);
        }
    }
}
