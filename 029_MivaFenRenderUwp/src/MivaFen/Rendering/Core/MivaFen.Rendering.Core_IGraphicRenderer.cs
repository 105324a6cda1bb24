/*
 * Defines the contract a rendering backend fulfils. It reports capabilities as string pairs and
 * builds a page matrix and drawing surfaces. It is set up through Init with the surface, matrix,
 * bounds, page box, rotation and scale, and then receives each drawing or state step as a
 * PdfRenderNode. Pattern tiles, soft masks and transparency groups each have Begin and End
 * methods. Pattern methods share an object-keyed cache that the caller supplies. Every member
 * except the two CreatePreferredSurface overloads is hidden from editor browsing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

// ReSharper disable CheckNamespace

namespace MivaFen.Rendering.Core;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface IGraphicRenderer
{

    [EditorBrowsable(EditorBrowsableState.Never)]
    Dictionary<string, string> Capabilities { get; }

    [EditorBrowsable(EditorBrowsableState.Never)]
    PdfMatrix GetRenderingMatrix(double llx, double lly, double urx, double ury, int rotation);

    /// <summary>
    /// Takes only position and size; the overload below also takes an existing int array alongside
    /// the same four values.
    /// </summary>
    PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height);

    PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height);

    /// <summary>
    /// Init receives a precomputed matrix together with the page box and rotation, the same kind of
    /// inputs that GetRenderingMatrix takes as llx, lly, urx, ury and rotation.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    void Init(PdfRenderingSurface renderingSurface, PdfMatrix renderingMatrix, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid);

    [EditorBrowsable(EditorBrowsableState.Never)]
    void Release();

    [EditorBrowsable(EditorBrowsableState.Never)]
    void PostProcessRenderingSurface();

    /// <summary>
    /// Clone returns an IGraphicRenderer rather than a concrete type, so the copy is used only
    /// through this same contract.
    /// </summary>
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
    /// EndPatternTile and RenderPattern take the same Dictionary&lt;object, object&gt; type, so an
    /// entry one stores under a key is readable by the other when the caller passes the same
    /// instance to both.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    void EndPatternTile(PdfRenderNode node, Dictionary<object,object> renderingCache);

    [EditorBrowsable(EditorBrowsableState.Never)]
    void RenderPattern(PdfRenderNode node, Dictionary<object, object> renderingCache);

    /// <summary>
    /// BeginSoftMask and BeginTransparencyGroup take their own sx and sy scale values, while their
    /// End counterparts take only the node.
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
