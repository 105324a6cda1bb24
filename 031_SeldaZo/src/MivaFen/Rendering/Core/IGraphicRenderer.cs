namespace MivaFen.Rendering.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using MivaFen.Graphics;
    using MivaFen.Rendering.RenderingSurfaces;


	/// <summary>
	/// IGraphicRenderer
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IGraphicRenderer
    {
        /// <summary>
        /// Gets the supported capabilities of the renderer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Dictionary<string, string> Capabilities { get; }

        /// <summary>
        /// Gets the allign rendering matrix for the renderer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        PdfMatrix GetRenderingMatrix(double llx, double lly, double urx, double ury, int rotation);

        /// <summary>
        /// Creates rendering surface which is best suitable for a given renderer.
        /// </summary>
        /// <param name="x">The x size of the rendering surface.</param>
        /// <param name="y">The y size of the rendering surface.</param>
        /// <param name="width">The width of the rendering surface.</param>
        /// <param name="height">The height of the rendering surface.</param>
        PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height);

        /// <summary>
        /// Creates rendering surface of a given type and colorspace best suitable for a given renderer.
        /// </summary>
        /// <param name="surface">
        /// The type of rendering surface a used defined array of int values.
        /// It should be array of minimum length 2.
        /// The first vale of array "surface[0]":
        ///     Represents the type of rendering surface in PdfColorspaceType: GraySByte 	(signed byte value per pixel), CMYK_SByte 	(signed byte value per pixel), CMYK_Byte 	(unsigned byte value per pixel), GrayByte 	(unsigned byte value per pixel), GrayInt 	(unsigned int value per pixel), RGB_Byte 	(3 unsigned byte values per pixel), CMYK_Int 	(unsigned int value per pixel), CMYK32_Byte 	(4 unsigned byte values per pixel), RGB_Int 	(unsigned int value per pixel), ARGB 	(unsigned int value per pixel, bytes in order: A, R, G, B) 
        /// The second vale of array "surface[1]":
        ///     Represents the flipping of vertical line order of rendering surface. 0 - no flip, 1 - vertical line flip. The default value is 0 - no flip.    /// </param>
        /// <param name="x">The x size of the rendering surface.</param>
        /// <param name="y">The y size of the rendering surface.</param>
        /// <param name="width">The width of the rendering surface.</param>
        /// <param name="height">The height of the rendering surface.</param>
        PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height);

        /// <summary>
        /// Init renderer this method is called from the renderer factory - SinglePageRenderer.
        /// </summary>
        /// <param name="renderingSurface">The rendering surface of the renderer.</param>
        /// <param name="renderingMatrix">The CTM rendering matrix of the renderer.</param>
        /// <param name="pageImageBounds">The size and location of page image on the rendering surface.</param>
        /// <param name="initialClipRectangle">The initial clip rectangle of the renderer.</param>
        /// <param name="pageBox">
        /// The CropBox of the page if set, otherwise the MediaBox of the page.
        /// </param>
        /// <param name="rotation">The requested page rotation.</param>
        /// <param name="sx">The horizontal scaling factor.</param>
        /// <param name="sy">The vertical scaling factor.</param>
        /// <param name="snapRectanglesToGrid">Specifies whether rectangles should be aligned to pixel grid if render quality is sacrificed in favor of crispy image.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void Init(
            PdfRenderingSurface renderingSurface,
            PdfMatrix renderingMatrix,
            BoundingBox pageImageBounds,
            BoundingBox initialClipRectangle,
            PdfStandardRectangle pageBox,
            int rotation,
            double sx,
            double sy,
            Boolean snapRectanglesToGrid);

        /// <summary>
        /// Releases any resources used by the renderer.
        /// This method is called from the renderer factory - SinglePageRenderer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void Release();

        /// <summary>
        /// Perform post processing operations on rendering surface. This mehtod is called by SinglePageRenderer at end of rendering.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void PostProcessRenderingSurface();

        /// <summary>
        /// Clone the renderer.
        /// This method is used to support multithread rendering.
        /// </summary>
        /// <returns>Cloned renderer</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IGraphicRenderer Clone();

        /// <summary>
        /// Set the thread ID on the renderer.        
        /// </summary>
        /// <param name="threadID">The ID of the thread.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetThreadID(int threadID);

        /// <summary>
        /// Save renderer's current graphics state - CTM, Soft mask, clippng path and alpha constants.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SaveGraphicsState(PdfRenderNode node);

        /// <summary>
        /// Restore renderer's previous graphics state - CTM, Soft mask, clippng path and alpha constants.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void RestoreGraphicsState(PdfRenderNode node);

        /// <summary>
        /// Gets blend mode value from render node and set the appropriate value on the renderer object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetBlendMode(PdfRenderNode node);

        /// <summary>
        /// Stroke node path.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void StrokePath(PdfRenderNode node);

        /// <summary>
        /// Use node path as new clipping path. The old clipping path is resotored after clipping path is used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ClipStrokePath(PdfRenderNode node);

        /// <summary>
        /// Fill node path using node Fill color, alpha constant and fill mode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void FillPath(PdfRenderNode node);

        /// <summary>
        /// Use node path as new clipping path. The old clipping path is resotored after clipping path is used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ClipPath(PdfRenderNode node);

        /// <summary>
        /// Fill the node shading on clipping path.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void FillShading(PdfRenderNode node);

        /// <summary>
        /// Render image with transformation matrix on the node Image/ImageMask or soft mask.        
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void RenderImage(PdfRenderNode node);
        
        /// <summary>
        /// Render image mask with transformation matrix using node color.        
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void RenderImageMask(PdfRenderNode node);

        /// <summary>
        /// Starts rendering pattern tile.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void BeginPatternTile(PdfRenderNode node);
        
        /// <summary>
        /// Ends pattern tile and stores renedering results as bitmap with lower alpha costant.
        /// This is done in order to soften strong tile edges.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void EndPatternTile(PdfRenderNode node, Dictionary<Object, Object> renderingCache);

        /// <summary>
        /// Paints the current fill pattern onto the rendering surface. A tile stored earlier by
        /// EndPatternTile can be taken from the cache passed in, so both calls should get the same
        /// renderingCache dictionary for a tile to be found again. The cache is keyed by object, so
        /// equal keys of different kinds count as one entry.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void RenderPattern(PdfRenderNode node, Dictionary<Object, Object> renderingCache);

        /// <summary>
        /// Begin stroing rendering results on rendering surface to mask  rendering sourface.
        /// These results are used later as a source for soft mask rendering.
        /// </summary>        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void BeginSoftMask(PdfRenderNode node, double sx, double sy);
        
        /// <summary>
        /// End storing subsequanet rendering results on mask rendering surface.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void EndSoftMask(PdfRenderNode node);

        /// <summary>
        /// Set soft mask on node and create new renderer instance on the renderer for the node group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetSoftMask(PdfRenderNode node);


        /// <summary>
        /// Start transparency group creation. This includes new renderer's rendering surface, new renderer instance on the parent renderer and new rendering matrix.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy);

        /// <summary>
        /// End transparency group by existing the graphics transaction state scope.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void EndTransparencyGroup(PdfRenderNode node);

    }
}
