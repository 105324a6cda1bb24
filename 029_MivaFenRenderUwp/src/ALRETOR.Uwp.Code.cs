using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Represents an ARGB byte rendering surface.
    /// </summary>
    internal class VectorTable : PdfByteRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VectorTable"/> class.
        /// </summary>
        /// <param name="width">The specified width.</param>
        /// <param name="height">The specified height.</param>
        internal VectorTable(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VectorTable"/> class.
        /// </summary>
        internal VectorTable()
        {
            ListActivity(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VectorTable"/> class.
        /// </summary>
        /// <param name="x">The specified x.</param>
        /// <param name="y">The specified y.</param>
        /// <param name="width">The specified width.</param>
        /// <param name="height">The specified height.</param>
        internal VectorTable(int x, int y, int width, int height)
        {
            ListActivity(x, y, width, height);
        }

        /// <summary>
        /// Occurs when using this render surface to render the page or part of it.
        /// </summary>
        /// <param name="x">The x position offset.</param>
        /// <param name="y">The y position offset.</param>
        /// <param name="width">The surface width.</param>
        /// <param name="height">The surface height.</param>
        internal override void ListActivity(int x, int y, int width, int height)
        {
            // The ARGB layout is 4 bytes per pixel, alpha first, row-major with stride width*4.
            // Bounds are in page pixels, so the bitmap index is offset by Bounds.X1/Y1.
            hasAlphaChannel = true;
            activeUrl = width;
            pathEnabled = height;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;
            Bounds = new BoundingBox(x, y, x + activeUrl, y + pathEnabled);
        }

        /// <summary>
        /// Initializes an array of <see cref="StoreSite"/> instances.
        /// </summary>
        /// <param name="count">The size of the array.</param>
        internal override void DisconnectProcess(int count)
        {
            outputDisposed = new StoreSite[count];
            for (int i = 0; i < count; ++i)
            {
                outputDisposed[i] = new StoreSite(this);
            }
        }

        /// <summary>
        /// Converts the pixel values from RGBA (Red, Green, Blue, Alpha) format to ARGB (Alpha, Red, Green, Blue) format.
        /// </summary>
        public override void ConvertFromRgba()
        {
            byte g;
            // First pass: rotate each RGBA quad into ARGB order. Example: R,G,B,A becomes A,R,G,B.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                g = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = g;
            }

            // When ConnectTemplate is set, each pixel is flattened onto white. Fully transparent
            // pixels become opaque white. Partly transparent ones get c*a/256 + (256-a)*255/256
            // and are then set opaque.
            if (ConnectTemplate)
            {
                byte r, b, a;
                int num;
                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    // alpha
                    a = bitmap[i];
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            // red
                            r = bitmap[i + 1];
                            b = bitmap[i + 2];
                            g = bitmap[i + 3];
                            // Example: a=128 and c=0 give (0 + 128*255) >> 8 = 127, a mid grey.
                            num = (256 - a) * 255;

                            r = (byte)((a * r + num) >> 8);
                            b = (byte)((a * b + num) >> 8);
                            g = (byte)((a * g + num) >> 8);
                            bitmap[i] = 255;
                            bitmap[i + 1] = r;
                            bitmap[i + 2] = b;
                            bitmap[i + 3] = g;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a rendering surface that is similar (in type, dimensions, format) to this one.
        /// </summary>
        /// <param name="x">The destination rendering surface's x position offset. Pass this value according to this rendering surface's <see cref="PdfRenderingSurface.Bounds"/>.</param>
        /// <param name="y">The destination rendering surface's y position offset. Pass this value according to this rendering surface's <see cref="PdfRenderingSurface.Bounds"/>.</param>
        /// <param name="width">The resulting surface width.</param>
        /// <param name="height">The resulting surface height.</param>
        /// <param name="copyData">Copies the this surface bitmap data to generated surface.</param>
        /// <returns>Surface compatible with this surface just in dimensions given in arguments.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            VectorTable ret = new VectorTable(x, y, width, height);
            if (copyData)
            {
                for (int row = 0; row < height; row++)
                {
                    // The source offset is relative to this surface's Bounds, so x and y must lie
                    // inside them. A region that reaches past the source makes Array.Copy throw.
                    System.Array.Copy(bitmap, (((y - Bounds.Y1 + row) * activeUrl) + (x - Bounds.X1)) * 4, ret.bitmap, row * width * 4, width * 4);
                }
            }
            return ret;
        }

        /// <summary>
        /// Clears the rendering surface with the specified color.
        /// </summary>        
        /// <param name="r">The amount of red in new color.</param>
        /// <param name="g">The amount of green in new color.</param>
        /// <param name="b">The amount of blue in new color.</param>
        /// <param name="a">The amount of alpha in new color.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        /// <summary>
        /// Writes bitmap to specified stream.
        /// </summary>
        /// <param name="stream">The stream to write generated surface.</param>
        internal override void IncreaseWindow(System.IO.Stream stream)
        {
            int index = 0;
            byte[] tmp = new byte[4 * activeUrl];
            for (int row = 0; row < pathEnabled; row++)
            {
                index = 4 * row * activeUrl;
                for (int col = 0; col < activeUrl; col++)
                {
                    // The stream gets RGBA order: the bytes after alpha first, then alpha last.
                    tmp[4 * col] = bitmap[index + 1];
                    tmp[4 * col + 1] = bitmap[index + 2];
                    tmp[4 * col + 2] = bitmap[index + 3];
                    tmp[4 * col + 3] = bitmap[index];
                    index += 4;
                }
                stream.Write(tmp, 0, tmp.Length);
            }
        }

        /// <summary>
        /// Checks whether generated surface bitmap has specifed dimensions.
        /// </summary>
        /// <param name="width">The surface width to check.</param>
        /// <param name="height">The surface height to check.</param>
        /// <returns>True if rendering surface size is correct.</returns>
        internal override bool ExitActivator(int width, int height)
        {
            // A larger bitmap also passes this check. Only a too-small bitmap fails.
            return width * height * 4 <= bitmap.Length;
        }

        /// <summary>
        /// Assigns the existing bitmap to the generated surface.
        /// </summary>        
        /// <param name="pixels">The array of pixels generated by the renderer.</param>
        internal override void CloneCommand(object pixels)
        {
            // The array is taken as is, with no size check. Width and height stay as set by
            // ListActivity.
            bitmap = (byte[])pixels;
        }

        /// <summary>
        /// Reads single line from generated bitmap.
        /// </summary>
        /// <param name="y">The line index.</param>
        /// <param name="buffer">The buffer to store data.</param>
        /// <param name="offset">The buffer offset.</param>
        /// <param name="count">The bytes count to read to buffer.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // This always copies a whole row. The count parameter is not used, so buffer must hold
            // offset + width*4 bytes.
            int width = Bounds.Width * 4;
            System.Buffer.BlockCopy(Bitmap, y * width, buffer, offset, width);
            byte a;
            for (int i = offset; i < width + offset; i += 4)
            {
                a = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = a;
            }
        }
    }

    /// <summary>
    /// Represents a gray rendering surface with an alpha channel.
    /// </summary>
    internal class ServerSerializer : PdfByteRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerSerializer"/> class.
        /// </summary>
        /// <param name="width">The specified width.</param>
        /// <param name="height">The specified height.</param>
        internal ServerSerializer(int width, int height) : this(0, 0, width, height)
        {
            // ListActivity here does not set the alpha flag, so only this constructor sets it.
            hasAlphaChannel = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerSerializer"/> class.
        /// </summary>
        internal ServerSerializer()
        {
            ListActivity(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerSerializer"/> class.
        /// </summary>
        /// <param name="x">The specified x.</param>
        /// <param name="y">The specified y.</param>
        /// <param name="width">The specified width.</param>
        /// <param name="height">The specified height.</param>
        internal ServerSerializer(int x, int y, int width, int height)
        {
            ListActivity(x, y, width, height);
        }

        /// <summary>
        /// Occurs when using this render surface to render the page or part of it.
        /// </summary>
        /// <param name="x">The x position offset.</param>
        /// <param name="y">The y position offset.</param>
        /// <param name="width">The surface width.</param>
        /// <param name="height">The surface height.</param>
        internal override void ListActivity(int x, int y, int width, int height)
        {
            // The grey layout is 2 bytes per pixel, grey then alpha.
            activeUrl = width;
            pathEnabled = height;
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(x, y, x + activeUrl, y + pathEnabled);
        }

        /// <summary>
        /// Initializes an array of <see cref="GroupTable"/> instances.
        /// </summary>
        /// <param name="count">The specified size.</param>
        internal override void DisconnectProcess(int count)
        {
            outputDisposed = new GroupTable[count];
            for (int i = 0; i < count; ++i)
            {
                outputDisposed[i] = new GroupTable(this);
            }
        }

        /// <summary>
        /// Sets the gray value of the pixels that are not fully transparent.
        /// </summary>
        /// <param name="argb">The color of processed pixels.</param>
        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xFF);
            byte g = (byte)((argb >> 8) & 0xFF);
            byte b = (byte)((argb) & 0xFF);
            byte gray = (byte)((r + g + b) / 3);
            for (int i = 0; i < activeUrl * pathEnabled * 2; i += 2)
            {
                // Only pixels whose alpha is not zero are recoloured, and their alpha is left
                // unchanged.
                if (bitmap[i + 1] != 0)
                {
                    bitmap[i] = gray;
                }
            }
        }

        /// <summary>
        /// No need to swap pixels.
        /// </summary>
        internal override void OrderFunction()
        {
        }

        /// <summary>
        /// Creates a rendering surface that is similar (in type, dimensions, format) to this one.
        /// </summary>
        /// <param name="x">The destination rendering surface's x position offset. Pass this value according to this rendering surface's <see cref="PdfRenderingSurface.Bounds"/>.</param>
        /// <param name="y">The destination rendering surface's y position offset. Pass this value according to this rendering surface's <see cref="PdfRenderingSurface.Bounds"/>.</param>
        /// <param name="width">The resulting surface width.</param>
        /// <param name="height">The resulting surface height.</param>
        /// <param name="copyData">Copies the this surface bitmap data to generated surface.</param>
        /// <returns>Surface compatible with this surface just in dimensions given in arguments.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ServerSerializer ret = new ServerSerializer(x, y, width, height);
            if (copyData)
            {
                for (int row = 0; row < height; row++)
                {
                    System.Array.Copy(bitmap, (((y - Bounds.Y1 + row) * activeUrl) + (x - Bounds.X1)) * 2, ret.bitmap, row * width * 2, width * 2);
                }
            }
            return ret;
        }

        /// <summary>
        /// Clears the rendering surface with the specified color.
        /// </summary>        
        /// <param name="r">The amount of red in new color.</param>
        /// <param name="g">The amount of green in new color.</param>
        /// <param name="b">The amount of blue in new color.</param>
        /// <param name="a">The amount of alpha in new color.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte gray = (byte)((r + g + b) / 3);
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = gray;
                bitmap[i + 1] = a;
            }
        }

        /// <summary>
        /// Writes bitmap to specified stream.
        /// </summary>
        /// <param name="stream">The stream to write generated surface.</param>
        internal override void IncreaseWindow(System.IO.Stream stream)
        {
            // This writes width*height*2 bytes, the whole 2-byte-per-pixel bitmap.
            stream.Write(bitmap, 0, activeUrl * pathEnabled * 2);
        }

        /// <summary>
        /// Checks whether generated surface bitmap has specifed dimensions.
        /// </summary>
        /// <param name="width">The surface width to check.</param>
        /// <param name="height">The surface height to check.</param>
        /// <returns>True if rendering surface size is correct.</returns>
        internal override bool ExitActivator(int width, int height)
        {
            return width * height * 2 <= bitmap.Length;
        }

        /// <summary>
        /// Adjust pixels opacity by specified value.
        /// </summary>
        /// <param name="alpha">The base alpha.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Alpha is scaled as a*alpha/256, plus 255/256 to round up. Example: 255 with
                // alpha 255 gives (255 + 65025) >> 8 = 255, and 0 gives 0.
                bitmap[i + 1] = (byte)((255 + (bitmap[i + 1] * alpha)) >> 8);
            }
        }
    }

    /// <summary>
    /// Represents a node of following nodes tree. When each node is complete parent's completion status is checked.
    /// </summary>
    internal class QueueManager : PdfRenderNode
    {
        DiskSerializer owner;

        int childCount;

        /// <summary>
        /// Represents a node of following nodes tree. When each node is complete parent's completion status is checked.
        /// </summary>
        /// <param name="command">A PDF operator or a hint for the consumer an action has completed.</param>
        /// <param name="owner">The service that creates this instance.</param>
        /// <param name="childCount">The child count for this node.</param>
        internal QueueManager(PdfRenderCommand command, DiskSerializer owner, int childCount)
            : base(command)
        {
            this.owner = owner;
            this.childCount = childCount;
        }

        /// <summary>
        /// Gets or sets the child count.
        /// </summary>
        internal int CheckProcess
        {
            get
            {
                return childCount;
            }
            set
            {
                childCount = value;
            }
        }

        /// <summary>
        /// If the count of all child nodes is 0, the main Manager object is notified that tasks can be completed.
        /// </summary>
        internal void PrintDirectory()
        {
            // Interlocked, because every worker thread calls this for the same node. Only the call
            // that reaches zero notifies the owner, so the owner is notified once.
            if (System.Threading.Interlocked.Decrement(ref childCount) == 0)
            {
                owner.PrintDirectory(this);
            }
        }
    }

    /// <summary>
    /// The Manager class that manages multiple objects.
    /// </summary>
    internal class NetworkInfo : PdfTileRenderer
    {
        private int managerId;
        private int threadCount;
        private FormEditor[] workers;
        private System.Threading.ManualResetEventSlim[] completionEvents;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkInfo"/> class.
        /// <param name="managerId">The ID of this Manager.</param>
        /// <param name="threadCount">Total number of Managers.</param>
        /// <param name="renderer">The graphic renderer.</param>
        /// <param name="completionEvents">The event that is signaled when rendering has completed.</param>
        /// </summary>
        internal NetworkInfo(int managerId, int threadCount, IGraphicRenderer renderer, System.Threading.ManualResetEventSlim[] completionEvents)
            : base(0, threadCount)
        {
            this.managerId = managerId;
            this.threadCount = threadCount;
            graphicRenderer = renderer;
            this.completionEvents = completionEvents;
        }

        /// <summary>
        /// Creates a renderer for each thread and starts the threads.
        /// </summary>
        /// <param name="surface">The destination surface.</param>
        /// <param name="destinationBounds">The destination boundaries.</param>
        /// <param name="sourceBounds">The source boundaries.</param>
        /// <param name="destinationSize">The destination visible size.</param>
        /// <param name="sourceSize">The source visible size.</param>
        /// <param name="settings">The rendering options.</param>
        /// <param name="surfaceHeight">The surface height.</param>
        /// <param name="renderingState">The additional rendering state.</param>
        internal override void ToggleToolbar(PdfRenderingSurface surface, BoundingBox destinationBounds, BoundingBox sourceBounds,
            Graphics.PdfStandardRectangle destinationSize, Graphics.PdfStandardRectangle sourceSize, PdfRendererSettings settings, int surfaceHeight, double renderingState)
        {
            if (graphicRenderer == null)
            {
                graphicRenderer = new ProcessService(threadCount, settings);
            }
            // The destination is rebased to the origin so that worker tiles index the surface from
            // 0.
            destinationBounds.X2 = destinationBounds.X2 - destinationBounds.X1;
            destinationBounds.Y2 = destinationBounds.Y2 - destinationBounds.Y1;
            destinationBounds.X1 = 0;
            destinationBounds.Y1 = 0;
            surface.Bounds = destinationBounds;
            // Each worker renders its own slice of the destination. The slices come from Split,
            // and there is one per thread.
            BoundingBox[] boundingBoxes = threadCount > 1 ? destinationBounds.Split(threadCount) : new BoundingBox[] { destinationBounds };
            workers = new FormEditor[threadCount];
            for (int i = 0; i < threadCount; ++i)
            {
                PdfTileRenderer manager = new PdfTileRenderer(i, threadCount, settings.EnableRenderingCache);
                // Each worker gets its own renderer clone, so per-thread state is not shared.
                manager.GraphicRenderer = graphicRenderer.Clone();
                manager.ToggleToolbar(surface, destinationBounds, boundingBoxes[i], destinationSize, sourceSize, settings, surfaceHeight, renderingState);
                // Slot 0 is left for the caller. Worker i signals slot i+1, so the array needs
                // threadCount + 1 entries.
                completionEvents[i + 1] = new System.Threading.ManualResetEventSlim(false);
                workers[i] = new FormEditor(manager, managerId, settings, completionEvents[i + 1]);
                workers[i].ExitToolbox = "Renderer " + i.ToString();
                workers[i].ToggleToolbar();
            }
        }

        /// <summary>
        /// Clones the rendering options.
        /// </summary>
        internal override void CloneOptions()
        {
            for (int i = 0; i < threadCount; ++i)
            {
                workers[i].FindGroup.CloneOptions();
            }
        }

        /// <summary>
        /// Processes the rendering surface.
        /// </summary>
        internal void OrderFunction()
        {
            for (int i = 0; i < threadCount; ++i)
            {
                workers[i].FindGroup.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        /// <summary>
        /// Adds the node to the queue of every renderer thread.
        /// </summary>
        /// <param name="node">The root node.</param>
        /// <param name="settings">The rendering options.</param>
        internal override void QuoteTreeNode(PdfRenderNode node, PdfRendererSettings settings)
        {
            for (int i = 0; i < threadCount; ++i)
            {
                // The same node is queued to every worker, and its child count has to match
                // threadCount for the completion count to reach zero.
                workers[i].CloneOptions((QueueManager)node);
            }
        }

        /// <summary>
        /// Gets the rendering errors.
        /// </summary>
        /// <returns>The rendering errors.</returns>
        internal System.Collections.Generic.List<PdfRenderingError> DisconnectProcess()
        {
            System.Collections.Generic.List<PdfRenderingError> result = new System.Collections.Generic.List<PdfRenderingError>();
            for (int i = 0; i < workers.Length; ++i)
            {
                // Only workers that failed report an error. An empty list means none failed.
                if (workers[i].ReducePackage != null)
                {
                    result.Add(workers[i].ReducePackage);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Represents a <see cref="PdfTileRenderer"/> instance.
    /// </summary>
    internal class FormEditor
    {
        int rendererId;

        PdfTileRenderer renderer;

        PdfRendererSettings settings;
        
        System.Threading.Thread thread;

        System.Collections.Concurrent.ConcurrentQueue<QueueManager> queue;

        System.Threading.ManualResetEventSlim completedEvent;

        PdfRenderingError error;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormEditor"/> class.
        /// <param name="renderer">The renderer to be used.</param>
        /// <param name="rendererId">The ID of the renderer.</param>
        /// <param name="settings">The rendering options.</param>
        /// <param name="completedEvent">The event thet is signaled when rendering is complete.</param>
        /// </summary>
        internal FormEditor(PdfTileRenderer renderer, int rendererId, PdfRendererSettings settings, 
            System.Threading.ManualResetEventSlim completedEvent)
        {
            this.renderer = renderer;
            this.rendererId = rendererId;
            this.settings = settings;
            thread = new System.Threading.Thread(QuoteTreeNode);
            // A background thread, so that it does not keep the process alive.
            thread.IsBackground = true;
            queue = new System.Collections.Concurrent.ConcurrentQueue<QueueManager>();
            this.completedEvent = completedEvent;

            error = null;
        }

        /// <summary>
        /// Gets the instance of <see cref="PdfTileRenderer"/>.
        /// </summary>
        internal PdfTileRenderer FindGroup
        {
            get
            {
                return renderer;
            }
        }

        /// <summary>
        /// Gets the rendering error if any.
        /// </summary>
        internal PdfRenderingError ReducePackage
        {
            get
            {
                return error;
            }
        }

        /// <summary>
        /// Gets or sets the thread name.
        /// </summary>
        internal string ExitToolbox
        {
            get
            {
                return thread.Name;
            }
            set
            {
                thread.Name = value;
            }
        }

        /// <summary>
        /// Runs the thread that processes operators' queue.
        /// </summary>
        internal void ToggleToolbar()
        {
            thread.Start();
        }

        /// <summary>
        /// Adds the command to the queue for execution by the renderer's thread.
        /// </summary>
        /// <param name="node">The command.</param>
        internal void CloneOptions(QueueManager node)
        {
            queue.Enqueue(node);
        }

        /// <summary>
        /// The method used in thread.
        /// </summary>
        internal void QuoteTreeNode()
        {
            QueueManager node;
            while (true)
            {
                // This spins without waiting while the queue is empty, which keeps the thread busy
                // until ParseComplete arrives.
                if (queue.TryDequeue(out node))
                {
                    if (node.Command == PdfRenderCommand.ParseComplete)
                    {
                        // ParseComplete ends the loop without calling PrintDirectory, and then the
                        // completion event is set.
                        break;
                    }
                    else
                    {
                        try
                        {
                            renderer.QuoteTreeNode(node, settings);
                        }
                        catch (System.Exception x)
                        {
                            // if an unhandled exception occures notify the parent Manager and cancel any operations
                            error = new PdfRenderingError(rendererId,
                                PdfRenderingErrorType.UnhandledException, string.Format("Thread ID: {0} - ",
                                System.Threading.Thread.CurrentThread.ManagedThreadId) + x.ToString());
                            // After an exception, this worker stops taking nodes and never
                            // decrements this node. Its completion event is still set.
                            break;
                        }
                        node.PrintDirectory();
                    }
                }
            }
            // This is always reached on both exit paths, so a waiter is released even when an
            // error occurred.
            completedEvent.Set();
        }
    }

    internal class ContextSite
    {
        public ContextSite()
        {
        }

        internal static int RebuildSelection(int value)
        {
            return value + (value >> 7);
        }

        internal static int SavePath(int value, int alpha)
        {
            return (value * alpha) >> 8;
        }

        internal static int CheckProcess(int first, int firstAlpha, int second, int secondAlpha)
        {
            return ((first * firstAlpha) >> 8) + ((second * secondAlpha) >> 8);
        }

        internal static int PrintDirectory(int firstColor, int firstAlpha, int secondColor, int secondAlpha)
        {
            // Each byte is weighted and added separately. The (byte) casts drop any carry, so the
            // weights should sum to at most 256 to avoid wrap-around. The top byte shifted by 24
            // may produce a negative int.
            byte ch4 = (byte)((((((firstColor >> 24) & 0xFF) * firstAlpha) >> 8) + ((((secondColor >> 24) & 0xFF) * secondAlpha) >> 8)));
            byte ch3 = (byte)((((((firstColor >> 16) & 0xFF) * firstAlpha) >> 8) + ((((secondColor >> 16) & 0xFF) * secondAlpha) >> 8)));
            byte ch2 = (byte)((((((firstColor >> 8) & 0xFF) * firstAlpha) >> 8) + ((((secondColor >> 8) & 0xFF) * secondAlpha) >> 8)));
            byte ch1 = (byte)((((((firstColor) & 0xFF) * firstAlpha) >> 8) + ((((secondColor) & 0xFF) * secondAlpha) >> 8)));
            return (ch4 << 24) + (ch3 << 16) + (ch2 << 8) + ch1;
        }

        internal static int EnableBuilder(int firstColor, int firstAlpha, int secondColor, int secondAlpha)
        {
            byte ch4 = (byte)((((((firstColor >> 24) & 0xFF) * firstAlpha) >> 8) + ((((secondColor >> 24) & 0xFF) * secondAlpha) >> 8)));
            byte ch3 = (byte)((((((firstColor >> 16) & 0xFF) * firstAlpha) >> 8) + ((((secondColor >> 16) & 0xFF) * secondAlpha) >> 8)));
            byte ch2 = (byte)((((((firstColor >> 8) & 0xFF) * firstAlpha) >> 8) + ((((secondColor >> 8) & 0xFF) * secondAlpha) >> 8)));
            byte ch1 = (byte)((((((firstColor) & 0xFF) * firstAlpha) >> 8) + ((((secondColor) & 0xFF) * secondAlpha) >> 8)));
            return (ch4 << 24) + (ch3 << 16) + (ch2 << 8) + ch1;
        }

        internal static int AddFunction(int first, int second, int alpha)
        {
            // Linear interpolation in 8-bit fixed point. Example: first 200, second 100, alpha 128
            // gives ((100*128) + 25600) >> 8 = 150.
            return (((first - second) * alpha) + (second << 8)) >> 8;
        }

        internal static int OrderConnection(int first, int second)
        {
            // Rounded multiply of two 0..255 values, divided by 255 without a division. Example:
            // 200 * 128 + 128 = 25728; 25728 + 100 = 25828; 25828 >> 8 = 100, close to 200 * 128 /
            // 255 = 100.4.
            int tp = (first * second) + 0x80;
            return ((tp + (tp >> 8)) >> 8);
        }

        internal static int FindGroup(int first, int second)
        {
            // Screen-style result a + b - a*b/255, built on the rounded multiply above. Example:
            // 255 with anything gives 255, and 0 with x gives x.
            return (first + second) - OrderConnection(first, second);
        }

        internal static int ReducePackage(int backdrop, int source)
        {
            // The source is doubled, and values at or below 127 take the multiply path while
            // larger ones take the screen path with the doubled source less 255.
            int tp = source << 1;
            return source <= 255 >> 1 ? OrderConnection(backdrop, tp) : FindGroup(backdrop, tp - 255);
        }

        internal static int ExitToolbox(int backdrop, int source)
        {
            source = 255 - source;
            // The source is inverted first. A zero backdrop always gives 0, and a backdrop at or
            // above the inverted source saturates at 255. Otherwise the result is
            // 255*backdrop/invertedSource with rounding. The "+ source" term is half of the
            // doubled divisor.
            return backdrop == 0 ? 0 : backdrop >= source ? 255 : ((510 * backdrop) + source) / (source << 1);
        }

        internal static int ToggleToolbar(int backdrop, int source)
        {
            backdrop = 255 - backdrop;
            // Mirror of the rule above on the inverted backdrop. A backdrop of 255 gives 255, and
            // an inverted backdrop at or above the source gives 0. If the source is 0, the
            // "backdrop >= source" test already returns before any division by zero can happen.
            return backdrop == 0 ? 255 : backdrop >= source ? 0 : 255 - (((510 * backdrop) + source) / (source << 1));
        }

        internal static int CloneOptions(int backdrop, int source)
        {
            // Below 0x80 the backdrop is darkened, and from 0x80 up it is pushed toward a lighter
            // target tp. Both steps use the rounded multiply on values of roughly 0..255.
            if (source < 0x80)
            {
                return backdrop - OrderConnection(OrderConnection(255 - (source << 1), backdrop), 255 - backdrop);
            }
            else
            {
                int tp;
                if (backdrop < 0x40)
                {
                    // For backdrops under 0x40, tp is built as a polynomial in the backdrop from
                    // nested multiplies. Above that, tp is sqrt(255*backdrop). Example: backdrop
                    // 100 gives (int)sqrt(25500) = 159.
                    tp = OrderConnection(OrderConnection((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
                }
                else
                {
                    tp = (int)System.Math.Sqrt(255d * backdrop);
                }

                return backdrop + OrderConnection((source << 1) - 255, tp - backdrop);
            }
        }

        internal static void QuoteTreeNode(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen,
            int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            // Hue-style blend: the source colour is moved to the backdrop's luminance, since the
            // arguments are passed in source-then-backdrop order.
            DisconnectProcess(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
        }

        internal static void OrderFunction(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen,
            int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int m_r, m_g, m_b;
            // The luminance is applied first, and then the saturation of the backdrop. This order
            // matters, because setting saturation after luminance changes the luminance again.
            DisconnectProcess(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out m_r, out m_g, out m_b);
            FreeImage(m_r, m_g, m_b, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
        }

        internal static void DisconnectProcess(int red, int green, int blue, int lumRed, int lumGreen,
            int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            // d is the luminance of the lum colour minus that of the input colour, with weights
            // 77/151/28 that sum to 256, rounded by +128 >> 8. Adding d to each channel moves the
            // colour to the target luminance.
            int d = (((lumRed - red) * 77) + ((lumGreen - green) * 151) + ((lumBlue - blue) * 28) + 128) >> 8;
            int low, scale;
            int r1 = red + d;
            int g1 = green + d;
            int b1 = blue + d;
            // Bit 256 is set when a channel went above 255. A negative int also has that bit set,
            // so underflow is caught too. Only then is the colour pulled back toward its
            // luminance.
            if (((r1 | g1 | b1) & 256) != 0)
            {
                // dmax is the target luminance. The scale is 16.16 fixed point, chosen so that the
                // channel furthest out lands exactly on 255 or 0.
                int dmax = lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128 >> 8;
                if (d > 0)
                {
                    int high = System.Math.Max(r1, System.Math.Max(g1, b1));
                    // If the top channel equals the luminance (high == dmax), this divides by
                    // zero. The range test above is meant to keep that from happening.
                    scale = ((255 - dmax) << 16) / (high - dmax);
                }
                else
                {
                    low = System.Math.Min(r1, System.Math.Min(g1, b1));
                    scale = (dmax << 16) / (dmax - low);
                }
                r1 = dmax + ((r1 - dmax) * scale + 0x8000 >> 16);
                g1 = dmax + ((g1 - dmax) * scale + 0x8000 >> 16);
                b1 = dmax + ((b1 - dmax) * scale + 0x8000 >> 16);
            }
            resultRed = r1;
            resultGreen = g1;
            resultBlue = b1;
        }

        internal static void FreeImage(int red, int green, int blue, int satRed, int satGreen,
            int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int low = System.Math.Min(red, System.Math.Min(green, blue));
            int max = System.Math.Max(red, System.Math.Max(green, blue));

            // For a grey input the saturation cannot be changed, so the green value is returned on
            // all three channels.
            if (low == max)
            {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
                return;
            }

            int min = System.Math.Min(satRed, System.Math.Min(satGreen, satBlue));
            int m;
            // d is the saturation of the sat colour (max - min) over the input's own spread, in
            // 16.16 fixed point. Example: a spread of 100 against 50 gives 32768, which is 0.5.
            int d = (((System.Math.Max(satRed, System.Math.Max(satGreen, satBlue)) - min) << 16) / (max - low));

            m = (red * 77) + (green * 151) + (blue * 28) + 128 >> 8;

            int r0 = m + ((red - m) * d + 0x8000 >> 16);
            int g0 = m + ((green - m) * d + 0x8000 >> 16);
            int b0 = m + ((blue - m) * d + 0x8000 >> 16);
            
            // The same out-of-range test as above, on the rescaled channels. Here "max" holds the
            // smallest channel and "low" the largest, and the stronger of the two limits is used.
            if (((r0 | g0 | b0) & 256) != 0)
            {
                int k, j;
                max = System.Math.Min(r0, System.Math.Min(g0, b0));
                low = System.Math.Max(r0, System.Math.Max(g0, b0));
                if (max < 0)
                {
                    // The factor is chosen so that the lowest channel lands on 0. The other
                    // factor, j, makes the highest land on 255, and 65536 means no change.
                    k = (m << 16) / (m - max);
                }
                else
                {
                    k = 65536;
                }
                if (low > 255)
                {
                    j = ((255 - m) << 16) / (low - m);
                }
                else
                {
                    j = 65536;
                }
                d = System.Math.Min(k, j);

                r0 = m + ((r0 - m) * d + 0x8000 >> 16);
                g0 = m + ((g0 - m) * d + 0x8000 >> 16);
                b0 = m + ((b0 - m) * d + 0x8000 >> 16);
            }

            resultRed = r0;
            resultGreen = g0;
            resultBlue = b0;
        }
    }

    internal class DeviceSerializer : ToolbarInfo
    {
        XmlFile surface;

        byte[] lineBuffer;

        const int BufferPixelCount = 65536;
        
        internal DeviceSerializer(XmlFile surface)
        {
            this.surface = surface;
            // This holds up to 65536 pixels of 2 bytes each. A span with more pixels would overrun
            // it.
            lineBuffer = new byte[BufferPixelCount << 1];
        }

        internal override int ExitToolbox(int color)
        {
            byte alpha = (byte)((color >> 24) & 0xFF);
            byte sourceRed = (byte)((color >> 16) & 0xFF);
            byte sourceGreen = (byte)((color >> 8) & 0xFF);
            byte sourceBlue = (byte)((color & 0x000000FF));
            byte level = (byte)((sourceRed + sourceGreen + sourceBlue) / 3);
            // The grey value is a plain average of R, G and B, with alpha in the high byte.
            // Example: 0xFF1E3C5A gives gray (30+60+90)/3 = 60 and returns 0xFF3C.
            return (alpha << 8) | level;
        }

        internal override void OrderConnection(ViewService span)
        {
            int initialY = span.IncreaseWindow;
            int count = span.ExitActivator();
            int index = 1;
            BuilderToken row;

            byte[][] tmpBitmap = surface.Bitmap;
            // Span runs start at index 1 and go up to count, inclusive.
            while (index <= count)
            {
                row = span.currentLog[index];
                // The x offset is doubled because destination rows store 2 bytes per pixel.
                outputDisposed.CheckProcess(tmpBitmap[initialY - surface.Bounds.Y1], (row.dataList - surface.Bounds.X1) << 1,
                    row.nodeInitialized, span.rootQuery, span.reason, row.cancelMap);
                ++index;
            }
        }

        internal override void FindGroup(int x, int y, int count, int[] colors, int colorOffset,
            byte[] mask, int maskOffset)
        {
            byte alpha, sourceRed, sourceGreen, sourceBlue;

            for (int i = 0; i < count; ++i)
            {
                alpha = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                sourceRed = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                sourceGreen = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                sourceBlue = (byte)((colors[colorOffset + i] & 0x000000FF));
                lineBuffer[i << 1] = (byte)((sourceRed + sourceGreen + sourceBlue) / 3);
                lineBuffer[(i << 1) + 1] = alpha;
            }

            byte[][] tmpBitmap = surface.Bitmap;
            this.outputDisposed.CheckProcess(tmpBitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) << 1,
                count, lineBuffer, 0, mask, maskOffset);
        }

        internal override void ReducePackage(PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int destinationX, int destinationY, IMaskRenderingSurface maskSurface, int maskX)
        {
            byte[][] sourceBitmap = (source as XmlFile).Bitmap;
            int mask_row_index = sourceX;
            int mask_col_stride = 0;
            byte[][] mask;
            if (maskSurface == null)
            {
                // Without a mask, a single fully opaque row is reused for every row, since the
                // stride is 0.
                maskX = 0;
                mask_row_index = 0;
                mask = new byte[1][];
                mask[0] = new byte[source.activeUrl];
                for (int i = 0; i < source.activeUrl; ++i)
                {
                    mask[0][i] = 0xFF;
                }
            }
            else
            {
                mask_col_stride = 1;
                mask = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] destBitmap = surface.Bitmap;
            for (int row = 0; row < height; ++row)
            {
                this.outputDisposed.CheckProcess(
                        destBitmap[row + destinationY - surface.Bounds.Y1],
                        (destinationX - surface.Bounds.X1) << 1,
                        width,
                        sourceBitmap[row + sourceY - source.Bounds.Y1],
                        (sourceX - source.Bounds.X1) << 1,
                        mask[row * mask_col_stride],
                        mask_row_index
                        );
            }
        }
    }

    internal class FileResolver : ToolbarInfo
    {
        PdfGray8StripRenderingSurface surface;

        byte[] lineBuffer;

        const int BufferPixelCount = 65536;

        internal FileResolver(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            lineBuffer = new byte[BufferPixelCount << 1];
        }

        internal override int ExitToolbox(int color)
        {
            byte m;
            byte m_r;
            byte m_g;
            byte m_b;

            m = (byte)((color >> 24) & 0xFF);
            m_r = (byte)((color >> 16) & 0xFF);
            m_g = (byte)((color >> 8) & 0xFF);
            m_b = (byte)((color & 0xFF));
            byte gray = (byte)((m_r + m_g + m_b) / 3);
            return (m << 8) | gray;
        }

        internal override void OrderConnection(ViewService span)
        {
            int initialY = span.IncreaseWindow;
            int count = span.ExitActivator();
            int index = 1;
            BuilderToken row;

            byte[][] tmpBitmap = surface.Bitmap;
            while (index <= count)
            {
                row = span.currentLog[index];
                // Unlike the strip surface above, the x offset here is passed in pixels, not
                // doubled.
                outputDisposed.SavePath(tmpBitmap[initialY - surface.Bounds.Y1], row.dataList - surface.Bounds.X1,
                    row.nodeInitialized, span.rootQuery, span.reason, row.cancelMap);
                ++index;
            }
        }

        internal override void FindGroup(int x, int y, int count, int[] colors, int colorOffset,
            byte[] mask, int maskOffset)
        {
            byte m;
            byte m_r;
            byte m_g;
            byte m_b;
            for (int i = 0; i < count; ++i)
            {
                m = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                m_r = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                m_g = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                m_b = (byte)((colors[colorOffset + i] & 0xFF));
                lineBuffer[i << 1] = (byte)((m_r + m_g + m_b) / 3);
                lineBuffer[(i << 1) + 1] = m;
            }

            byte[][] tmpBitmap = surface.Bitmap;
            this.outputDisposed.SavePath(tmpBitmap[y - surface.Bounds.Y1], x - surface.Bounds.X1,
                count, lineBuffer, 0, mask, maskOffset);
        }

        internal override void ReducePackage(PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int destinationX, int destinationY, IMaskRenderingSurface maskSurface, int maskX)
        {
            byte[][] sourceBitmap = (source as XmlFile).Bitmap;
            int mask_row_index = sourceX;
            int mask_col_stride = 0;
            byte[][] mask;
            if (maskSurface == null)
            {
                maskX = 0;
                mask_row_index = 0;
                mask = new byte[1][];
                mask[0] = new byte[source.activeUrl];
                for (int i = 0; i < source.activeUrl; ++i)
                {
                    mask[0][i] = 0xFF;
                }
            }
            else
            {
                mask_col_stride = 1;
                mask = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] destBitmap = surface.Bitmap;
            for (int row = 0; row < height; ++row)
            {
                this.outputDisposed.SavePath(
                        destBitmap[row + destinationY - surface.Bounds.Y1],
                        destinationX - surface.Bounds.X1,
                        width,
                        sourceBitmap[row + sourceY - source.Bounds.Y1],
                        (sourceX - source.Bounds.X1) << 1,
                        mask[row * mask_col_stride],
                        mask_row_index
                        );
            }
        }
    }
}
