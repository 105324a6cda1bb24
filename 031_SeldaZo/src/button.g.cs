using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;


namespace SeldaZo
{
    using System.Windows.Media.Effects;
    using MivaFen;
    using MivaFen.Rendering;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Rendering.Core;
    using MivaFen.Graphics;
    using System.Collections.Concurrent;

internal class AssistantEventArgs {
    public AssistantEventArgs() {
    }

    internal static System.Windows.Media.PenLineJoin[] addressDisposed = new System.Windows.Media.PenLineJoin[] { System.Windows.Media.PenLineJoin.Miter, System.Windows.Media.PenLineJoin.Round, System.Windows.Media.PenLineJoin.Bevel};

    internal static System.Windows.Media.PenLineCap[] parentSession = new System.Windows.Media.PenLineCap[] { System.Windows.Media.PenLineCap.Flat, System.Windows.Media.PenLineCap.Round, System.Windows.Media.PenLineCap.Square};

    internal static System.Windows.Media.FillRule[] urlDisposed = new System.Windows.Media.FillRule[] { System.Windows.Media.FillRule.EvenOdd, System.Windows.Media.FillRule.Nonzero};
}

internal class PluginList : WindowTable {
    internal PluginList(MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteRenderingSurface surface) : 
            base(surface) {
        urlDisposed = (((surface.queryCount + 7)
                    / 8) * surface.windowAvailable);
    }

    public override int Read(byte[] buffer, int offset, int count) {
        if ((urlDisposed == 0)) {
            return 0;
        }
        if ((this.categoryPosition == this.urlDisposed)) {
            return 0;
        }
        int bytesRead = ((int)(System.Math.Min((urlDisposed - categoryPosition), count)));
        System.Array.Copy(((MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteRenderingSurface)(parentSession)).Bitmap, ((int)(categoryPosition)), buffer, offset, bytesRead);
        this.categoryPosition = (this.categoryPosition + bytesRead);
        return bytesRead;
    }
}

internal class NetworkTable : ToolboxInvoker {
    private AssemblyHelper nodePool;

    internal NetworkTable(MivaFen.Rendering.PdfTileRenderer renderer, MivaFen.Rendering.PdfRendererSettings settings) : 
            base(renderer, settings) {
        nodePool = new AssemblyHelper(settings.RenderThreadCount);
    }

    internal override MivaFen.Rendering.Core.PdfRenderNode AttachIcon(MivaFen.Rendering.Core.PdfRenderCommand command) {
        return nodePool.SaveStub(command);
    }
}

internal class AssemblyHelper {
    private int threadCount;

    private System.Collections.Concurrent.ConcurrentQueue<PluginInfo> freeNodes;

    internal AssemblyHelper(int threadCount) {
        freeNodes = new System.Collections.Concurrent.ConcurrentQueue<PluginInfo>();
        this.threadCount = threadCount;
        PluginInfo node = new PluginInfo(MivaFen.Rendering.Core.PdfRenderCommand.None, this, threadCount);
        node.CTM = new MivaFen.Graphics.PdfMatrix();
        node.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
        freeNodes.Enqueue(node);
    }

    internal PluginInfo SaveStub(MivaFen.Rendering.Core.PdfRenderCommand command) {
        PluginInfo node;
        if (freeNodes.TryDequeue(out node)) {
            node.SaveStub = this.threadCount;
        }
        else {
            node = new PluginInfo(command, this, this.threadCount);
            node.CTM = new MivaFen.Graphics.PdfMatrix();
        }
        node.Command = command;
        if (((command == MivaFen.Rendering.Core.PdfRenderCommand.StrokePath) 
                    || ((command == MivaFen.Rendering.Core.PdfRenderCommand.FillAndStrokePath) 
                    || (command == MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath)))) {
            if ((node.StrokeCtx == null)) {
                node.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
            }
        }
        return node;
    }

    internal void CloseIcon(PluginInfo node) {
        freeNodes.Enqueue(node);
    }
}

internal class DeviceType {

    internal const int addressDisposed = -1048576;

    internal const int parentSession = 1048576;

    internal const double urlDisposed = 2.2204460492503131E-16;

    internal const double categoryPosition = 1.4142135623730951;

    internal const int addressLength = 32;

    internal const float versionDisposed = 3.1415927F;

    internal const int queryCount = 17;

    internal const int windowAvailable = 15;

    internal const int wrapperCollection = 256;

    internal const int dataInstance = 8;

    internal const int parentLog = 256;

    internal const int managerHeader = 255;

    internal const int previousManager = 12;

    internal const int nextPropStore = 4096;

    internal const int lastMessage = 4095;

    public DeviceType() {
    }
}

internal class ProjectSettings : ComponentLoader {
    private NodeTree maskSource;

    protected byte[] parentSession;

    protected int urlDisposed;

    protected int categoryPosition;

    protected int addressLength = 14;

    internal ProjectSettings(MivaFen.Content.PdfVisualImage image, DockingPaneResolver resolver, TemplateScope scope, byte alpha, NodeTree maskSource) : 
            base(image, resolver, scope, alpha) {
        containerPosition = 4;
        this.urlDisposed = image.Width;
        this.categoryPosition = image.Height;
        this.maskSource = maskSource;
        this.parentSession = (((MivaFen.Core.PdfImageStream)(image.ImageStream)).Strips[0]);
    }

    internal override void DeleteToolbar(int[] pixels, int offset, int x, int y, int count) {
        valuesCache.GenerateTeltanex((x + colorDisposed), (y + currentLog), count);
        int[] sum = new int[4];
        int index = 0;
        int start = offset;
        uint scale = parentLog.ResolveClient;
        int limit = ((int)scale << 8);
        int shiftX = (((int)scale * managerHeader) >> 1);
        int shiftY = (((int)scale * previousManager) >> 1);
        short[] weights = parentLog.ListPartition;
        int[] maskValues = new int[count];
        if ((this.maskSource != null)) {
            this.maskSource.DeleteToolbar(maskValues, 0, x, y, count);
        }
        do {
            valuesCache.InsertXmlFile(ref x, ref y);
            x = (x + childMessage) - shiftX;
            y = (y + categoryCache) - shiftY;
            sum[0] = sum[1] = sum[2] = sum[3] = 8192;
            int firstRow = (y >> 8);
            int rowWeight = (((255 - (y & 255)) * lastMessage) >> 8);
            int total = 0;
            int firstColumn = (x >> 8);
            int firstColumnWeight = (((255 - (x & 255)) * nextPropStore) >> 8);
            int column = firstColumn;
            int row = firstRow;
            while (true) {
                int sourceRow = row;
                if ((sourceRow < 0)) {
                    sourceRow = 0;
                }
                else {
                    if ((sourceRow >= this.categoryPosition)) {
                        sourceRow = (this.categoryPosition - 1);
                    }
                }
                int weightY = weights[rowWeight];
                int columnWeight = firstColumnWeight;
                while (true) {
                    int sourceColumn = column;
                    if ((sourceColumn < 0)) {
                        sourceColumn = 0;
                    }
                    else {
                        if ((sourceColumn >= this.urlDisposed)) {
                            sourceColumn = (this.urlDisposed - 1);
                        }
                    }
                    index = ((((this.categoryPosition - sourceRow) 
                                - 1) 
                                * this.urlDisposed) 
                                + sourceColumn) 
                                * containerPosition;
                    int weight = (((weightY * weights[columnWeight]) 
                                + 8192) 
                                >> this.addressLength);
                    sum[0] += (this.parentSession[index] * weight);
                    sum[1] += (this.parentSession[(index + 1)] * weight);
                    sum[2] += (this.parentSession[(index + 2)] * weight);
                    sum[3] += (this.parentSession[(index + 3)] * weight);
                    total += weight;
                    columnWeight += nextPropStore;
                    if ((columnWeight >= limit)) {
                        break;
                    }
                    ++column;
                }
                rowWeight += lastMessage;
                if ((rowWeight >= limit)) {
                    break;
                }
                column = firstColumn;
                ++row;
            }
            sum[0] /= total;
            sum[1] /= total;
            sum[2] /= total;
            sum[3] /= total;
            if ((sum[0] < 0)) {
                sum[0] = 0;
            }
            if ((sum[1] < 0)) {
                sum[1] = 0;
            }
            if ((sum[2] < 0)) {
                sum[2] = 0;
            }
            if ((sum[3] < 0)) {
                sum[3] = 0;
            }
            if ((sum[3] > 255)) {
                sum[3] = 255;
            }
            if ((sum[0] > 255)) {
                sum[0] = 255;
            }
            if ((sum[1] > 255)) {
                sum[1] = 255;
            }
            if ((sum[2] > 255)) {
                sum[2] = 255;
            }
            pixels[offset] = ((((sum[3] * rootData) 
                        + 255) 
                        >> 8) 
                        << 24) 
                        + ((sum[0] << 16) 
                        + ((sum[1] << 8) + sum[2]));
            offset++;
            valuesCache = DockingPaneResolver.ReduceBuilder(valuesCache);
            count--;
        }
        while ((count > 0));
        if ((this.maskSource != null)) {
            for (int i = 0; (i < maskValues.Length); i++) {
                pixels[(start + i)] = ((pixels[(start + i)] & 16777215) + (((((maskValues[i] & 255) 
                                * rootData) 
                                + 255) 
                                >> 8) 
                                << 24));
            }
        }
    }
}

internal class DockingPaneQueue {
    protected MivaFen.Rendering.Core.PdfRenderNode rootHandler;

    protected MivaFen.Rendering.Core.PdfRenderNode previousUri;

    internal DockingPaneQueue() {
        rootHandler = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.None);
        rootHandler.CTM = new MivaFen.Graphics.PdfMatrix();
        previousUri = rootHandler;
    }

    internal MivaFen.Rendering.Core.PdfRenderNode CleanPlugin {
        get {
            return this.rootHandler;
        }
        set {
            rootHandler = value;
        }
    }

    internal MivaFen.Rendering.Core.PdfRenderNode ExtractDrive {
        get {
            return previousUri;
        }
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void InsertConfig(MivaFen.Rendering.PdfRenderingGraphicsState state) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void ProcessTemplate(MivaFen.Rendering.PdfRenderingGraphicsState state) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void ListPane(MivaFen.Rendering.PdfRenderingGraphicsState state) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void BatchBuildStore(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool option) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void QuoteBookmark(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool option) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void RebuildBookmark(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool option) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void FindTextFile(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool option) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void EnableMenuItem(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void CloneControl() {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void ToggleAction(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state, bool firstOption, bool secondOption) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void TogglePartition(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void DeleteToolbar(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void NavigateDisk(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void ExtractConnection(MivaFen.Rendering.Core.GraphicPattern pattern) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void FormatFile(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfMatrix matrix, bool option) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void DetachQueue(double[] values, MivaFen.Rendering.PdfRenderingGraphicsState state) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void UpdateMenu(MivaFen.Rendering.PdfRenderingGraphicsState state) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void PrintImage(MivaFen.Rendering.PdfRenderingGraphicsState state) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void CopyRegistry(double[] values, MivaFen.Rendering.PdfRenderingGraphicsState state) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void FormatSymbol(MivaFen.Rendering.PdfRenderingGraphicsState state) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void ToggleAssembly(double[] values, double[] otherValues, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group) {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void UncheckProcess(MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group) {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void ResolveFile() {
    }
}

internal class SolutionCollection {
    private double x;

    private double y;

    internal SolutionCollection() {
    }

    internal SolutionCollection(double x, double y) {
        this.x = x;
        this.y = y;
    }

    internal double SaveStub {
        get {
            return this.x;
        }
        set {
            x = value;
        }
    }

    internal double CloseIcon {
        get {
            return this.y;
        }
        set {
            y = value;
        }
    }
}

internal class EditorInvoker : DatabaseResolver {
    private MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface;

    private byte[] grayBuffer;

    private const int MaxPixels = 65536;

    internal EditorInvoker(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface) {
        this.surface = surface;
        grayBuffer = new byte[131072];
    }

    internal override int InsertXmlFile(int color) {
        byte gray;
        byte blue;
        byte green;
        byte alpha;
        byte red;
        alpha = ((byte)((color >> 24) & 255));
        red = ((byte)((color >> 16) & 255));
        green = ((byte)((color >> 8) & 255));
        blue = ((byte)(color & 255));
        gray = ((byte)(((red + green) 
                        + blue) 
                        / 3));
        return ((alpha << 8) 
                    | gray);
    }

    internal override void GenerateTeltanex(DockingPaneContext span) {
        int row = span.SelectConnection;
        int last = span.DeleteFile();
        int i = 1;
        ResourceEditor run;
        byte[][] rows = this.surface.Bitmap;
        for (; (i <= last); i++) {
            run = span.parentLog[i];
            this.versionDisposed.OrderProcess(rows[(row - this.surface.Bounds.Y1)], (run.addressDisposed - this.surface.Bounds.X1), run.parentSession, span.managerHeader, span.dataInstance, run.urlDisposed);
        }
    }

    internal override void ChangeVector(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset) {
        byte red;
        byte green;
        byte blue;
        byte alpha;
        byte[][] rows;
        for (int i = 0; (i < count); i++) {
            alpha = ((byte)((pixels[(offset + i)] >> 24) 
                        & 255));
            red = ((byte)((pixels[(offset + i)] >> 16) 
                        & 255));
            green = ((byte)((pixels[(offset + i)] >> 8) 
                        & 255));
            blue = ((byte)(pixels[(offset + i)] & 255));
            this.grayBuffer[(2 * i)] = ((byte)(((red + green) 
                            + blue) 
                            / 3));
            this.grayBuffer[((2 * i) 
                        + 1)] = alpha;
        }
        rows = this.surface.Bitmap;
        this.versionDisposed.OrderProcess(rows[(y - this.surface.Bounds.Y1)], (x - this.surface.Bounds.X1), count, this.grayBuffer, 0, mask, maskOffset);
    }

    internal override void ReduceBuilder(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX) {
        byte[][] sourceRows = ((DomainOptions)(source)).Bitmap;
        int maskOffset = sourceX;
        int maskRowStep = 0;
        byte[][] maskRows;
        byte[][] targetRows;
        if ((mask == null)) {
            maskOffset = 0;
            maskRows = new byte[1][];
            maskRows[0] = new byte[source.queryCount];
            for (int i = 0; (i < source.queryCount); i++) {
                maskRows[0][i] = 255;
            }
        }
        else {
            maskRowStep = 1;
            maskRows = ((MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface)(mask)).Bitmap;
        }
        targetRows = this.surface.Bitmap;
        for (int row = 0; (row < height); row++) {
            this.versionDisposed.OrderProcess(targetRows[(row + (targetY - this.surface.Bounds.Y1))], (targetX - this.surface.Bounds.X1), width, sourceRows[(row + (sourceY - source.Bounds.Y1))], (sourceX * 2), maskRows[(row * maskRowStep)], maskOffset);
        }
    }
}

internal class ToolboxType : DatabaseResolver {
    private MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface maskSurface;

    internal ToolboxType(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface) {
        maskSurface = surface;
    }

    internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface ResolveClient() {
        return maskSurface;
    }

    internal override void GenerateTeltanex(DockingPaneContext span) {
        int row = span.SelectConnection;
        int last = span.DeleteFile();
        int i = 1;
        ResourceEditor run;
        for (; (i <= last); i++) {
            run = span.parentLog[i];
            System.Buffer.BlockCopy(((System.Array)(span.dataInstance)), run.urlDisposed, ((System.Array)(this.maskSurface.Bitmap[(row - this.maskSurface.Bounds.Y1)])), (run.addressDisposed - this.maskSurface.Bounds.X1), run.parentSession);
        }
    }
}
}
