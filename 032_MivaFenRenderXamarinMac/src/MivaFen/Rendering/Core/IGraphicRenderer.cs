/*
 * Declares the contract a graphic renderer implements. Init prepares it with a rendering surface
 * and a matrix, and then one method per drawing operation drives it, each taking a PdfRenderNode.
 * Begin and End methods come in named pairs for pattern tiles, soft masks and transparency groups,
 * as SaveGraphicsState pairs with RestoreGraphicsState. Only the two CreatePreferredSurface
 * overloads stay visible to editor browsing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Core
{
    /// <summary>
    /// Defines the operations of a graphic renderer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IGraphicRenderer
    {
        /// <summary>
        /// Capabilities holds string keys and values, and the interface fixes no keys.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Dictionary<string, string> Capabilities { get; }

        /// <summary>
        /// The four coordinates are the lower-left and upper-right corners of a rectangle, and the
        /// rotation is passed as an integer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        PdfMatrix GetRenderingMatrix(double llx, double lly, double urx, double ury, int rotation);

        PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height);

        /// <summary>
        /// This overload also takes an int array, with the same position and size arguments as the
        /// overload above.
        /// </summary>
        PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height);

        /// <summary>
        /// Init takes the page image bounds and a separate initial clip rectangle, scale factors sx
        /// and sy, and a flag for snapping rectangles to the grid.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void Init(PdfRenderingSurface renderingSurface, PdfMatrix renderingMatrix, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void Release();

        [EditorBrowsable(EditorBrowsableState.Never)]
        void PostProcessRenderingSurface();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IGraphicRenderer Clone();

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetThreadID(int threadID);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SaveGraphicsState(PdfRenderNode node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void RestoreGraphicsState(PdfRenderNode node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetBlendMode(PdfRenderNode node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void StrokePath(PdfRenderNode node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void ClipStrokePath(PdfRenderNode node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void FillPath(PdfRenderNode node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void ClipPath(PdfRenderNode node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void FillShading(PdfRenderNode node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void RenderImage(PdfRenderNode node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void RenderImageMask(PdfRenderNode node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void BeginPatternTile(PdfRenderNode node);

        /// <summary>
        /// EndPatternTile and RenderPattern both take an object-keyed cache dictionary, so one
        /// dictionary can be passed to both.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void RenderPattern(PdfRenderNode node, Dictionary<object, object> renderingCache);

        /// <summary>
        /// BeginSoftMask and BeginTransparencyGroup take scale factors, while their End
        /// counterparts take only the node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void BeginSoftMask(PdfRenderNode node, double sx, double sy);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void EndSoftMask(PdfRenderNode node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetSoftMask(PdfRenderNode node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void EndTransparencyGroup(PdfRenderNode node);
    }
}
