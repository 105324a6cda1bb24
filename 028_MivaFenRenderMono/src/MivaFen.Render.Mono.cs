namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    /// <summary>
    /// The isTextPath flag lets a handler treat paths produced from text apart from ordinary
    /// graphics paths.
    /// </summary>
    internal delegate void FillPathCallback(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
namespace MivaFen.Render.Mono
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    internal delegate void SaveGraphicsStateCallback(PdfRenderingGraphicsState gs);
}
namespace MivaFen.Render.Mono
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    internal delegate void RenderImageCallback(GraphicImage img, PdfRenderingGraphicsState gs);
}
namespace MivaFen.Render.Mono
{
    internal enum ShortOptionKind
    {
        Value0 = 0,
        Value1 = 1,
        Value2 = 2,
    }
}
namespace MivaFen.Render.Mono
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    /// <summary>
    /// As with filling, isTextPath marks a stroke that comes from text rather than from a plain
    /// path.
    /// </summary>
    internal delegate void StrokePathCallback(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
namespace MivaFen.Render.Mono
{
    internal enum OptionKind
    {
        Value0 = 0,
        Value1 = 1,
        Value2 = 2,
        Value3 = 3,
        Value4 = 4,
    }
}
namespace MivaFen.Render.Mono
{
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    internal delegate void FillAndStrokePathCallback(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
namespace MivaFen.Render.Mono
{
    internal enum OperationKind
    {
        Value0 = 0,
        Value1 = 1,
        Value2 = 2,
        Value3 = 3,
        Value4 = 4,
        Value5 = 5,
        Value6 = 6,
        Value7 = 7,
        Value8 = 8,
        Value9 = 9,
        Value10 = 10,
        Value11 = 11,
        Value12 = 12,
        Value13 = 13,
        Value14 = 14,
        Value15 = 15,
        Value16 = 16,
        Value17 = 17,
        Value18 = 18,
        Value19 = 19,
        Value20 = 20,
        Value21 = 21,
        Value22 = 22,
        Value23 = 23,
    }
}
namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    /// <summary>
    /// The ancestors set is passed down through nested pattern rendering so that a pattern already
    /// being drawn further up can be detected when it is reached again.
    /// </summary>
    internal delegate void RenderPatternCallback(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
}
namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;
    using MivaFen.Core.Cos;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    internal delegate void RestoreGraphicsStateCallback(PdfRenderingGraphicsState gs);
    /// <summary>
    /// The ancestors set travels through nested form rendering in the same way as for patterns,
    /// letting a form that refers back to one already open be recognised.
    /// </summary>
    internal delegate void RenderFormXObjectCallback(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);
    internal delegate void FillShadingCallback(GraphicShading sh, PdfRenderingGraphicsState gs);
    internal enum StateKind
    {
        Value0 = 0,
        Value1 = 1,
        Value2 = 2,
        Value3 = 3,
    }
}
namespace MivaFen.Render.Mono
{
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    /// <summary>
    /// Clipping receives a fill mode as filling does, since the same rule decides which region the
    /// path covers.
    /// </summary>
    internal delegate void ClipPathCallback(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
namespace MivaFen.Rendering
{
    using MivaFen.Core.Cos;
    using MivaFen.Rendering.Core;
    /// <summary>Specifies the target for which the layers are rendered.</summary>
    public enum PdfLayerRenderTarget
    {
        /// <summary>
        /// AllContent is zero and is therefore the default target when no value is assigned.
        /// </summary>
        AllContent = 0,
        View = 1,
        Print = 2,
        Export = 3,
    }
}
namespace MivaFen.Rendering
{
    /// <summary>Specifies the format of a rendered page image.</summary>
    public enum PdfPageImageFormat
    {
        /// <summary>
        /// Tiff is zero and is therefore the default format when none is chosen.
        /// </summary>
        Tiff = 0,
        TiffZipCompressed = 1,
        TiffLzwCompressed = 2,
        Png = 3,
        Raw = 4,
    }
}
namespace MivaFen.Rendering
{
    using MivaFen.Graphics;
    using MivaFen.Rendering.RenderingSurfaces;
    /// <summary>Specifies the interpolation mode used for scaling images when rendering.</summary>
    public enum PdfRendererImageScalingMode
    {
        /// <summary>
        /// These members carry no explicit values, so they take 0, 1 and 2 from their order;
        /// inserting or reordering a member silently changes the number of every member after it.
        /// </summary>
        NearestNeighbour,
        Bilinear,
        Bicubic,
    }
}
namespace MivaFen.Rendering
{
    /// <summary>Specifies the error handling.</summary>
    public enum PdfRenderingErrorHandling
    {
        /// <summary>
        /// ThrowException is zero and is therefore the default handling when none is set.
        /// </summary>
        ThrowException = 0,
        ThrowExceptionForAnyErrors = 1,
        IgnorePageContentErrors = 2,
        IgnoreAllErrors = 3,
        IgnorePageContentErrorsAndContinue = 4,
        IgnoreAllErrorsAndContinue = 5,
    }
}
namespace MivaFen.Rendering
{
    /// <summary>Specifies the pdf rendering error.</summary>
    public enum PdfRenderingErrorType
    {
        /// <summary>
        /// The numeric values are fixed explicitly and grouped in gaps (below 100, 101 to 103, 201
        /// to 202), so a new error type should take a free number within its group, and existing
        /// numbers should not be renumbered because callers may store or compare them as integers.
        /// </summary>
        UnhandledException = -1,
        GenericError = 0,
        MissingObject = 1,
        InvalidObjectType = 2,
        InvalidPageContentToken = 101,
        InvalidPageContentOperator = 102,
        TooManyGraphicsStateRestores = 103,
        MissingImageData = 201,
        InsufficientImageData = 202,
    }
}
namespace MivaFen.Rendering
{
    using System.ComponentModel;
    /// <summary>NOTE: The following API is for internal use only!</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate void TileRenderingProgress();
}
namespace MivaFen.Rendering.Core
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering;
    using MivaFen.Rendering.RenderingSurfaces;
    /// <summary>NOTE: The following API is for internal use only. Do not attempt to use it in your code!</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IGraphicRenderer
    {
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Dictionary<string, string> Capabilities
        {
            get;
        }
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        PdfMatrix GetRenderingMatrix(double llx, double lly, double urx, double ury, int rotation);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void Init(PdfRenderingSurface renderingSurface, PdfMatrix renderingMatrix, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void Release();
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void PostProcessRenderingSurface();
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IGraphicRenderer Clone();
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetThreadID(int threadID);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SaveGraphicsState(PdfRenderNode node);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void RestoreGraphicsState(PdfRenderNode node);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetBlendMode(PdfRenderNode node);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void StrokePath(PdfRenderNode node);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ClipStrokePath(PdfRenderNode node);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void FillPath(PdfRenderNode node);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ClipPath(PdfRenderNode node);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void FillShading(PdfRenderNode node);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void RenderImage(PdfRenderNode node);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void RenderImageMask(PdfRenderNode node);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void BeginPatternTile(PdfRenderNode node);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void RenderPattern(PdfRenderNode node, Dictionary<object, object> renderingCache);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void BeginSoftMask(PdfRenderNode node, double sx, double sy);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void EndSoftMask(PdfRenderNode node);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetSoftMask(PdfRenderNode node);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy);
        /// <summary>NOTE: The following API is for internal use only!</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void EndTransparencyGroup(PdfRenderNode node);
    }
    /// <summary>NOTE: The following API is for internal use only. Do not attempt to use it in your code!</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IGraphicRendererFactory
    {
        IGraphicRenderer CreateRenderer();
    }
    /// <summary>NOTE: The following API is for internal use only. Do not attempt to use it in your code!</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum PdfRenderCommand
    {
        /// <summary>
        /// The command values are fixed explicitly and may be stored or compared as integers, so
        /// new commands should be appended rather than inserted.
        /// </summary>
        None = 0,
        ParseComplete = 1,
        SaveGraphicsState = 2,
        RestoreGraphicsState = 3,
        SetBlendMode = 4,
        StrokePath = 5,
        FillPath = 6,
        FillAndStrokePath = 7,
        ClipPath = 8,
        ClipStrokePath = 9,
        EndClip = 10,
        FillShading = 11,
        FillImage = 12,
        FillImageMask = 13,
        FillImageWithMask = 14,
        ClipImageMask = 15,
        BeginPatternTile = 16,
        EndPatternTile = 17,
        RenderPattern = 18,
        BeginSoftMask = 19,
        EndSoftMask = 20,
        SetSoftMask = 21,
        BeginTransparencyGroup = 22,
        EndTransparencyGroup = 23,
        BeginType3Glyph = 24,
        EndType3Glyph = 25,
        RenderType3Text = 26,
        BeginGroup = 27,
        EndGroup = 28,
    }
}
namespace MivaFen.Rendering.RenderingSurfaces
{
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering.Core;
    /// <summary>NOTE: The following API is for internal use only. Do not attempt to use it in your code!</summary>
    public interface IMaskRenderingSurface
    {
        object MaskBitmap
        {
            get;
        }
        BoundingBox MaskBounds
        {
            get;
        }
        IMaskRenderingSurface Extract(BoundingBox extractBounds);
        IMaskRenderingSurface Expand(BoundingBox expandBounds);
        /// <summary>
        /// This overload takes only the top mask and bounds, while the next one also receives a
        /// mask to merge into, so implementations must agree on which overload produces a new
        /// result and which fills a given one.
        /// </summary>
        IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds);
        IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, IMaskRenderingSurface mergedMask, BoundingBox mergeBounds);
        IMaskRenderingSurface Union(IMaskRenderingSurface mask1, IMaskRenderingSurface mask2);
        /// <summary>
        /// The index is computed from the pixel position relative to an origin and a row width, so
        /// callers must pass the same origin and width that describe the mask's own layout, or the
        /// index lands on the wrong pixel or outside the buffer.
        /// </summary>
        int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width);
        byte[] GetMaskLine(int y, int yOrigin);
        void Adjust(byte alpha);
        void ApplyTransferFunction(PdfFunction transferFunction);
        object GetMaskRenderer();
    }
}
namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>Represents the type of the rendering surface.</summary>
    public enum PdfRenderingSurfaceType
    {
        /// <summary>
        /// Unknown is zero, which is the default value of the enum, so a surface type that was
        /// never set reads as Unknown.
        /// </summary>
        Unknown = 0,
        ArgbInt = 1,
        ArgbByte = 2,
        RgbaInt = 3,
        RgbaByte = 4,
        RgbByte = 5,
        BgraInt = 6,
        BgraByte = 7,
        BgrByte = 8,
        Gray8 = 9,
        BlackWhite = 10,
    }
}
