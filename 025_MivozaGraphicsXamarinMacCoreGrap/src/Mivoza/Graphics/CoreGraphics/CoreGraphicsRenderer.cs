/*
 * Draws a page's display nodes (paths, clips, shadings, images, patterns, soft masks, transparency
 * groups) into pixel surfaces through a CoreGraphics bitmap context. Init builds a context over
 * the pinned page surface and the page-to-pixel matrix _totCTM, and each drawing call combines
 * that matrix with the node's own CTM before drawing. A clip whose node has flag bit 1 set is not
 * applied at once: ClipPath parks it in _advPath with its matrix, and the next drawing call or the
 * next plain clip applies it first. Pattern tiles, soft masks and transparency groups push the
 * current surface, context and matrix on three parallel stacks, draw into an offscreen surface,
 * and the matching End call pops all three, so Begin and End calls must pair in nesting order.
 * Release then PostProcessRenderingSurface finish a page.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using Mivoza.Graphics.Xamarin.Mac.CoreGraphics;

namespace Mivoza.Graphics.CoreGraphics
{
    /// <summary>
    /// Holds mutable per-page drawing state, so Clone hands out a new, uninitialised renderer
    /// rather than sharing this one.
    /// </summary>
    public class CoreGraphicsRenderer : MivaFen.Rendering.Core.IGraphicRenderer
    {

        /// <summary>
        /// Advertises FillShading and BlendMode support and creates empty stacks; _target stays
        /// null until Init, so every drawing method needs Init to run first.
        /// </summary>
        public CoreGraphicsRenderer()
        {
            _capabilities = new Dictionary<string, string>();

            _capabilities[PdfCapabilities.GraphicRenderer.FillShading] = PdfCapabilities.GraphicRenderer.CapabilityValues.True;
            _capabilities[PdfCapabilities.GraphicRenderer.BlendMode] = PdfCapabilities.GraphicRenderer.CapabilityValues.True;
            _parentTarget = new Stack<CGBitmapContext>();
            _prevSurface = new Stack<PdfRenderingSurface>();
            _prevClipMatrix = new Stack<PdfMatrix>();
            _transform = default(CGAffineTransform);
            _hasClipping = false;
        }

        /// <summary>
        /// Capability values keyed by PdfCapabilities names, filled once in the constructor.
        /// </summary>
        private Dictionary<string, string> _capabilities;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Dictionary<string, string> Capabilities
        {
            get { return _capabilities; }
        }

        /// <summary>
        /// Passed to every colour conversion and used as the index into the per-thread soft-mask
        /// slots of GraphicSoftMask.
        /// </summary>
        private int _threadID;
        private CGAffineTransform _transform;
        /// <summary>
        /// Context that drawing calls write to; between a Begin and its End call it is an offscreen
        /// context and the page context waits on _parentTarget.
        /// </summary>
        private CGBitmapContext _target;
        /// <summary>
        /// Copy of the page matrix taken at the end of Init; the Begin calls never change it, and
        /// RenderPattern places tiles with it.
        /// </summary>
        private PdfMatrix _clipMatrix;
        /// <summary>
        /// Maps page space to pixels of the surface behind _target; offscreen surfaces get their
        /// own translated or tile-mapped copy, and the previous one is kept on _prevClipMatrix.
        /// </summary>
        private PdfMatrix _totCTM;
        private BoundingBox _clipBounds;
        private PdfStandardRectangle _pageBox;
        private BoundingBox _pageImageBounds;
        private int _rotation;
        private double _sx;
        private double _sy;
        /// <summary>
        /// Page surface from Init; the soft mask and group calls create their offscreen surfaces
        /// from it, and PostProcessRenderingSurface clears it.
        /// </summary>
        private PdfRenderingSurface _surface;
        /// <summary>
        /// Surface whose pinned memory backs _target; swapped along with _target by the Begin and
        /// End calls.
        /// </summary>
        private PdfRenderingSurface _renderingSurface;
        private bool _snap;
        /// <summary>
        /// These three stacks are always pushed together and popped together, one entry per open
        /// pattern tile, soft mask or group.
        /// </summary>
        private Stack<CGBitmapContext> _parentTarget;
        private Stack<PdfRenderingSurface> _prevSurface;
        private Stack<PdfMatrix> _prevClipMatrix;
        /// <summary>
        /// Scratch buffer for ConvertToRgb; the drawing code here reads only bytes 0 to 2 as RGB
        /// and writes byte 3 as alpha.
        /// </summary>
        private byte[] _clr;
        /// <summary>
        /// Pending clip path collected by ClipPath for nodes with flag bit 1; disposed and set to
        /// null once applied.
        /// </summary>
        private CGPath _advPath;
        /// <summary>
        /// Matrix under which _advPath is applied; only the matrix from the most recent deferred
        /// ClipPath is kept.
        /// </summary>
        private PdfMatrix _nextClipMatrix;
        /// <summary>
        /// When false, ClipPath starts _advPath from a copy of the new path; when true it appends
        /// to the existing one. RestoreGraphicsState sets it false.
        /// </summary>
        private bool _hasClipping;


        /// <summary>
        /// Builds the y-flipping page matrix for a page box and a rotation given in degrees; 90 and
        /// -270, 180 and -180, 270 and -90 share a case, and any other value returns the matrix
        /// unchanged from its constructor.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfMatrix GetRenderingMatrix(double llx, double lly, double urx, double ury, int rotation)
        {

            // Both scales stay 1, so this matrix only flips, rotates and translates; Init
            // multiplies in the real sx and sy afterwards.
            double sx = 1;
            double sy = 1;

            PdfMatrix RenderingMatrix = new PdfMatrix();

            switch (rotation)
            {
                case 0:
                    RenderingMatrix.Translate(-llx, ury);
                    RenderingMatrix.Scale(sx, -sy);
                    break;
                case -270:
                case 90:
                    RenderingMatrix.Rotate(90);
                    RenderingMatrix.Scale(sx, -sy);
                    RenderingMatrix.Translate(-llx, -lly);
                    break;
                case -180:
                case 180:
                    RenderingMatrix.Scale(-sx, sy);
                    RenderingMatrix.Translate(-urx, -lly);
                    break;
                case -90:
                case 270:
                    RenderingMatrix.Rotate(-90);
                    RenderingMatrix.Scale(sx, -sy);
                    RenderingMatrix.Translate(-urx, -ury);
                    break;
            }

            return RenderingMatrix;
        }

        /// <summary>
        /// Wraps the surface's pinned memory as an 8-bit-per-channel, premultiplied RGBA context
        /// with width * 4 bytes per row (a 100-pixel row takes 400 bytes). The surface stays pinned
        /// until the caller unpins it after disposing the context.
        /// </summary>
        private CGBitmapContext CreateContext(PdfRenderingSurface surface)
        {
            BoundingBox bounds = surface.Bounds;

            CGBitmapContext context = null;

            // A zero or negative width or height gives a null context instead of a zero-sized
            // bitmap.
            if ((bounds.Width > 0) && (bounds.Height > 0))
            {
                context = new CGBitmapContext(surface.Pin(), bounds.Width, bounds.Height, 8, bounds.Width * 4, CGColorSpace.CreateDeviceRGB(), CGImageAlphaInfo.PremultipliedLast);
            }

            return context;
        }

        /// <summary>
        /// Allocates one int per pixel (width * height) and hands the buffer to the overload below.
        /// </summary>
        public PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height)
        {
            int[] pixels = new int[width * height];
            return CreatePreferredSurface(pixels, x, y, width, height);
        }

        /// <summary>
        /// The caller's int array becomes the pixel store of an ARGB int surface at offset x, y.
        /// </summary>
        public PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height)
        {
            return new PdfArgbIntRenderingSurface(surface, x, y, width, height);
        }


        /// <summary>
        /// Order matters: the context must exist before the initial clip is set on it, and the
        /// matrix is built last from the page box, rotation and scales.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void Init(PdfRenderingSurface renderingSurface, PdfMatrix renderingMatrix, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid)
        {
            _surface = renderingSurface;
            _clipBounds = new Pdf.Rendering.Core.BoundingBox(renderingSurface.Bounds);
            _pageImageBounds = new Pdf.Rendering.Core.BoundingBox(pageImageBounds);
            _pageBox = pageBox;
            _rotation = rotation;
            _sx = sx;
            _sy = sy;
            // Allocated anew on each Init, 65536 bytes.
            _clr = new byte[0x10000];
            _snap = snapRectanglesToGrid;
            _renderingSurface = renderingSurface;
            _target = CreateContext(renderingSurface);

            // The clip rectangle is in surface pixels; with no rectangle the whole surface is the
            // clip.
            if (initialClipRectangle != null)
            {
                _target.ClipToRect(new CGRect(initialClipRectangle.X1, initialClipRectangle.Y1, (float)initialClipRectangle.Width, (float)initialClipRectangle.Height));
            }
            else
            {
                _target.ClipToRect(new CGRect(0, 0, renderingSurface.Width, (float)renderingSurface.Height));
            }

            // Page matrix for the rotation, then the sx, sy scale is multiplied in.
            _totCTM = GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
            _totCTM.Multiply(PdfMatrix.ScaledMatrix(sx, sy), true);
            // Shifts by the surface's offset inside the page image, so a surface covering only
            // part of the page draws the right part: surface X1 = 200 with page image X1 = 0 gives
            // TX -= 200, and page-image pixel 200 lands in surface column 0.
            _totCTM.TX -= renderingSurface.Bounds.X1 - pageImageBounds.X1;
            _totCTM.TY -= renderingSurface.Bounds.Y1 - pageImageBounds.Y1;

            // Separate copy, so later changes to _totCTM do not alter this matrix.
            _clipMatrix = new PdfMatrix(_totCTM);
        }


        /// <summary>
        /// The context is disposed before the surface is unpinned, so no context still points into
        /// that memory; the vertical flip runs last, on the finished pixels.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void Release()
        {
            _target.Dispose();
            _surface.Unpin();
            _surface.FlipVertical();
        }

        /// <summary>
        /// Converts the RGBA bytes written by the context into the surface's own format and drops
        /// the reference; call it after Release.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void PostProcessRenderingSurface()
        {
            _surface.ConvertFromRgba();
            _surface = null;
        }



        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public IGraphicRenderer Clone()
        {
            return new CoreGraphicsRenderer();
        }


        /// <summary>
        /// Set before drawing: colour conversions and soft-mask slots both use this index.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetThreadID(int threadID)
        {
            _threadID = threadID;
        }



        /// <summary>
        /// Saves the CoreGraphics state, which includes the clip set by ClipPath and by applied
        /// deferred clips.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void SaveGraphicsState(PdfRenderNode node)
        {
            _target.SaveState();
        }



        /// <summary>
        /// Popping the state also removes clips added since the matching save.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void RestoreGraphicsState(PdfRenderNode node)
        {
            _target.RestoreState();
            _hasClipping = false;
        }



        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetBlendMode(PdfRenderNode node)
        {
            _target.SetBlendMode(RendererHelper.ToBlendMode(node.BlendMode));
        }


        /// <summary>
        /// Strokes the node's path in its RGB colour and alpha, applying any pending deferred clip
        /// first.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void StrokePath(PdfRenderNode node)
        {
            double lineWidth = node.StrokeCtx.LineWidth;


            using (CGPath path = RendererHelper.ToPath(node.DisplayItem as GraphicPath))
            {

                // RGB goes into bytes 0 to 2 of the scratch buffer; alpha is truncated to a byte,
                // so Alpha 0.5 gives (byte)127.5 = 127.
                node.ColorSpace.ConvertToRgb(node.Color, 0, _clr, 0, _threadID);
                _clr[3] = (byte)(node.Alpha * 255);

                _target.SetStrokeColorSpace(CGColorSpace.CreateDeviceRGB());
                _target.SetStrokeColor(_clr[0] / 255f, _clr[1] / 255f, _clr[2] / 255f, _clr[3] / 255f);

                // Line settings are set outside the save/restore below, so they stay in the
                // context state after this call.
                _target.SetLineWidth((float)lineWidth);
                _target.SetLineCap(node.StrokeCtx.LineCap);
                _target.SetLineJoin(node.StrokeCtx.LineJoin);
                _target.SetMiterLimit((float)node.StrokeCtx.MiterLimit);
                _target.SetAllowsAntialiasing(true);


                // Copy first so multiplying in the node matrix leaves _totCTM untouched.
                PdfMatrix totalMatrix = new PdfMatrix(_totCTM);
                totalMatrix.Multiply(node.CTM);



                // The pending clip is applied under its own matrix, and the CTM is then put back
                // by concatenating the inverse instead of RestoreState, because RestoreState would
                // also throw away the new clip.
                if (_advPath != null)
                {
                    CGAffineTransform clipTransform = RendererHelper.ToTransform(_nextClipMatrix);
                    _target.ConcatCTM(clipTransform);
                    _target.AddPath(_advPath);
                    _target.Clip();
                    clipTransform = clipTransform.Invert();
                    _target.ConcatCTM(clipTransform);

                    _advPath.Dispose();
                    _advPath = null;
                    _nextClipMatrix = null;
                }

                CGAffineTransform ctm = RendererHelper.ToTransform(totalMatrix);

                // Save and restore keep the node matrix from building up in the context CTM. The
                // stroke uses the CTM in force when it is drawn, so the line width scales with the
                // combined matrix.
                _target.SaveState();
                _target.ConcatCTM(ctm);
                _target.AddPath(path);
                _target.StrokePath();
                _target.RestoreState();

            }
        }

        /// <summary>
        /// Turns the outline of the stroked path, with the node's line settings, into an added clip
        /// area.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void ClipStrokePath(PdfRenderNode node)
        {
            double lineWidth = node.StrokeCtx.LineWidth;

            using (CGPath path = RendererHelper.ToPath(node.DisplayItem as GraphicPath))
            {
                _target.SetLineWidth((float)lineWidth);
                _target.SetLineCap(node.StrokeCtx.LineCap);
                _target.SetLineJoin(node.StrokeCtx.LineJoin);
                _target.SetMiterLimit((float)node.StrokeCtx.MiterLimit);
                _target.SetAllowsAntialiasing(true);

                PdfMatrix totalMatrix = new PdfMatrix(_totCTM);
                totalMatrix.Multiply(node.CTM);
                CGAffineTransform ctm = RendererHelper.ToTransform(totalMatrix);
                _target.ConcatCTM(ctm);
                _target.AddPath(path);
                // The stroked outline replaces the path, using the CTM just concatenated.
                _target.ReplacePathWithStrokedPath();

                // Flag value 2 clear selects the even-odd rule; set selects nonzero winding.
                if ((node.Flags & 2u) != 2u)
                {
                    _target.EOClip();
                }
                else
                {
                    _target.Clip();
                }

                // The inverse puts the CTM back without a RestoreState, which would drop the clip
                // just added.
                ctm = ctm.Invert();
                _target.ConcatCTM(ctm);
            }
        }

        /// <summary>
        /// Fills the node's path with its RGB colour and alpha, applying any pending deferred clip
        /// first.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void FillPath(PdfRenderNode node)
        {
            node.ColorSpace.ConvertToRgb(node.Color, 0, _clr, 0, _threadID);
            _clr[3] = (byte)(node.Alpha * 255);


            using (CGPath path = RendererHelper.ToPath(node.DisplayItem as GraphicPath))
            {
                // Same flag rule as for clips: value 2 clear means even-odd.
                bool evenOdd = (node.Flags & 2u) != 2u;
                bool isRectangle = (node.DisplayItem as GraphicPath).AsRectangle() != null;

                _target.SetFillColorSpace(CGColorSpace.CreateDeviceRGB());
                _target.SetFillColor(_clr[0] / 255f, _clr[1] / 255f, _clr[2] / 255f, _clr[3] / 255f);

                bool doStroke = (node.Flags & 1u) == 1u;
                // Antialiasing is off only for a rectangle when snapping is on and flag bit 1 is
                // clear; e.g. a snapped rectangle with flags 0 is filled with hard pixel edges.
                _target.SetAllowsAntialiasing(isRectangle && _snap ? doStroke : true);


                PdfMatrix totalMatrix = new PdfMatrix(_totCTM);
                totalMatrix.Multiply(node.CTM);
                


                if (_advPath != null)
                {
                    CGAffineTransform clipTransform = RendererHelper.ToTransform(_nextClipMatrix);
                    _target.ConcatCTM(clipTransform);
                    _target.AddPath(_advPath);
                    _target.Clip();
                    clipTransform = clipTransform.Invert();
                    _target.ConcatCTM(clipTransform);

                    _advPath.Dispose();
                    _advPath = null;
                    _nextClipMatrix = null;
                }


                CGAffineTransform ctm = RendererHelper.ToTransform(totalMatrix);

                // Save and restore keep the node matrix out of the context CTM after the fill.
                _target.SaveState();
                _target.ConcatCTM(ctm);
                _target.AddPath(path);
                if (evenOdd)
                {
                    _target.EOFillPath();
                }
                else
                {
                    _target.FillPath();
                }
                _target.RestoreState();
            }
        }

        /// <summary>
        /// Adds the node's path to the clip, or, when flag bit 1 is set, only stores it for the
        /// next drawing call to apply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void ClipPath(PdfRenderNode node)
        {
            using (CGPath path = RendererHelper.ToPath(node.DisplayItem as GraphicPath))
            {
                bool evenOdd = (node.Flags & 2u) != 2u;
                bool isRectangle = (node.DisplayItem as GraphicPath).AsRectangle() != null;
                bool doStroke = (node.Flags & 1u) == 1u;
                // Same antialiasing choice as in FillPath, written as its negation.
                _target.SetAllowsAntialiasing(!isRectangle || !_snap ? true : doStroke);


                PdfMatrix totalMatrix = new PdfMatrix(_totCTM);
                totalMatrix.Multiply(node.CTM);



                // Deferred case. The path is copied because the using block disposes the original
                // when this method returns; the stored matrix replaces any earlier one, even when
                // the path is appended.
                if (doStroke)
                {
                    if (!_hasClipping)
                    {
                        _advPath = path.Copy();
                    }
                    else
                    {
                        _advPath.AddPath(path);
                    }

                    _nextClipMatrix = totalMatrix;
                    return;
                }


                // A pending clip is applied before the new one, so the two intersect.
                if (_advPath != null)
                {
                    CGAffineTransform prevTransform = RendererHelper.ToTransform(_nextClipMatrix);
                    _target.ConcatCTM(prevTransform);
                    _target.AddPath(_advPath);
                    _target.Clip();
                    prevTransform = prevTransform.Invert();
                    _target.ConcatCTM(prevTransform);

                    _advPath.Dispose();
                    _advPath = null;
                    _nextClipMatrix = null;
                }

                CGAffineTransform ctm = RendererHelper.ToTransform(totalMatrix);
                _target.ConcatCTM(ctm);
                _target.AddPath(path);

                if (evenOdd)
                {
                    _target.EOClip();
                }
                else
                {
                    _target.Clip();
                }

                // The CTM is undone by concatenating the inverse, leaving the clip in place.
                ctm = ctm.Invert();
                _target.ConcatCTM(ctm);
            }
        }

        /// <summary>
        /// Renders the shading into an offscreen RGBA buffer covering only the visible part of the
        /// shading, then draws that buffer into _target.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void FillShading(PdfRenderNode node)
        {
            GraphicShading axialShading = node.DisplayItem as GraphicShading;

            // A shading without a colour space draws nothing.
            if (axialShading.ColorSpace == null)
            {
                return;
            }

            PdfMatrix totalMatrix = new PdfMatrix(_totCTM);
            totalMatrix.Multiply(axialShading.CTM);

            // The clip box is read in the context's user space, which these methods leave at
            // surface pixels by undoing every CTM change.
            CGRect currentClipBounds = _target.GetClipBoundingBox();
            BoundingBox bbox = new Pdf.Rendering.Core.BoundingBox(currentClipBounds.Left, currentClipBounds.Top, currentClipBounds.Right, currentClipBounds.Bottom);

            byte[] background = null;

            // Background is converted to RGB and written with full alpha into every pixel of the
            // buffer.
            if (axialShading.UseBackground)
            {
                background = new byte[3];
                axialShading.ColorSpace.ConvertToRgb(axialShading.Background, 0, background, 0, _threadID);
            }

            // The shading's own box limits the area only when it has positive width and height;
            // otherwise the whole clip box is filled. E.g. a clip 0 to 500 wide and a transformed
            // box 400 to 800 give an area 400 to 500, 100 pixels wide.
            if (axialShading.Bbox[0] < axialShading.Bbox[2])
            {
                if (axialShading.Bbox[1] < axialShading.Bbox[3])
                {
                    double[] bboxMatrixRect = totalMatrix.TransformRectangle(axialShading.Bbox[0], axialShading.Bbox[1], axialShading.Bbox[2], axialShading.Bbox[3]);

                    BoundingBox matrixBbox = new Pdf.Rendering.Core.BoundingBox(bboxMatrixRect[0], bboxMatrixRect[1], bboxMatrixRect[2], bboxMatrixRect[3]);


                    bbox = BoundingBox.Intersect(bbox, matrixBbox);

                    if ((bbox.Width == 0) || (bbox.Height == 0))
                    {
                        return;
                    }
                }
            }

            // Moves the area to the origin so the buffer starts at pixel 0, 0: an area starting at
            // 400, 300 maps to 0, 0, and its size is unchanged.
            PdfMatrix translateMatrix = PdfMatrix.TranslatedMatrix(-bbox.X1, -bbox.Y1);

            double[] normBbox = translateMatrix.TransformRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);
            BoundingBox normBoundingBox = new Pdf.Rendering.Core.BoundingBox(normBbox[0], normBbox[1], normBbox[2], normBbox[3]);

            PdfRgbaByteRenderingSurface shadingBackground = new PdfRgbaByteRenderingSurface(normBoundingBox.Width, normBoundingBox.Height);

            // The translation is combined with the shading-to-pixel matrix, so ShadingRenderer
            // draws straight into buffer pixels.
            translateMatrix.Multiply(totalMatrix);


            if (background != null)
            {
                // Steps four bytes per pixel: R, G, B, then 0xff alpha.
                for (int i = 0; i < shadingBackground.Bitmap.Length; )
                {
                    shadingBackground.Bitmap[i++] = background[0];
                    shadingBackground.Bitmap[i++] = background[1];
                    shadingBackground.Bitmap[i++] = background[2];
                    shadingBackground.Bitmap[i++] = 0xff;
                }
            }


            // Shading type read from the shading dictionary, 0 when the key is missing. Types 1 to
            // 5 go to ShadingRenderer with alpha rounded to a byte (Alpha 0.5 gives (int)128.0 =
            // 128); for any other value the buffer keeps only the background, if any.
            int shadingType = (int)axialShading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);



            switch (shadingType)
            {
                case 1:
                    ShadingRenderer.RenderFunctionShading(axialShading, (PdfRenderingSurface)shadingBackground, translateMatrix, (int)(node.Alpha * 255 + 0.5), _threadID);
                    break;
                case 2:
                    ShadingRenderer.RenderAxialShading(axialShading, (PdfRenderingSurface)shadingBackground, translateMatrix, (int)(node.Alpha * 255 + 0.5), _threadID);
                    break;
                case 3:
                    ShadingRenderer.RenderRadialShading(axialShading, (PdfRenderingSurface)shadingBackground, translateMatrix, (int)(node.Alpha * 255 + 0.5), _threadID);
                    break;
                case 4:
                    ShadingRenderer.RenderFreeFormShading(axialShading, (PdfRenderingSurface)shadingBackground, translateMatrix, (int)(node.Alpha * 255 + 0.5), _threadID);
                    break;
                case 5:
                    ShadingRenderer.RenderLatticeFormShading(axialShading, (PdfRenderingSurface)shadingBackground, translateMatrix, (int)(node.Alpha * 255 + 0.5), _threadID);
                    break;
                case 6:
                    break;
                case 7:
                    break;
            }


            // The pending clip is applied before compositing, so the shading is cut by it.
            if (_advPath != null)
            {
                CGAffineTransform prevTransform = RendererHelper.ToTransform(_nextClipMatrix);
                _target.ConcatCTM(prevTransform);
                _target.AddPath(_advPath);
                _target.Clip();
                prevTransform = prevTransform.Invert();
                _target.ConcatCTM(prevTransform);

                _advPath.Dispose();
                _advPath = null;
                _nextClipMatrix = null;
            }

            // The buffer stays pinned while the data provider and image use its memory, and is
            // unpinned after the image is disposed.
            IntPtr ImgRef = shadingBackground.Pin();

            CGDataProvider provider = new CGDataProvider(ImgRef, shadingBackground.Width * shadingBackground.Height * 4);

            CGColorSpace colorSpace = CGColorSpace.CreateDeviceRGB();

            CGImageAlphaInfo alphaInf = CGImageAlphaInfo.PremultipliedLast;

            // The buffer is read as 8-bit premultiplied RGBA, four bytes per pixel, with no decode
            // array and interpolation on.
            using (CGImage imr = new CGImage(shadingBackground.Width, shadingBackground.Height, 8, 32, shadingBackground.Width * 4, colorSpace, alphaInf, provider, null, true, CGColorRenderingIntent.Default))
            {
                // The image is drawn with Y flipped at bbox.Y2, so buffer row 0 lands at the top
                // of the box. The CTM changes are then reversed in the opposite order.
                _target.TranslateCTM(bbox.X1, bbox.Y2);
                _target.ScaleCTM(1, -1);
                _target.DrawImage(new CGRect(0, 0, shadingBackground.Width, shadingBackground.Height), imr);
                _target.ScaleCTM(1, -1);
                _target.TranslateCTM(-bbox.X1, -bbox.Y2);
            }

            shadingBackground.Unpin();
        }

        /// <summary>
        /// Draws the node's image into the unit square of image space mapped through the node
        /// matrix; the pending clip is applied first, even when the image is then skipped.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void RenderImage(PdfRenderNode node)
        {
            if (_advPath != null)
            {
                CGAffineTransform prevTransform = RendererHelper.ToTransform(_nextClipMatrix);
                _target.ConcatCTM(prevTransform);
                _target.AddPath(_advPath);
                _target.Clip();
                prevTransform = prevTransform.Invert();
                _target.ConcatCTM(prevTransform);

                _advPath.Dispose();
                _advPath = null;
                _nextClipMatrix = null;
            }


            // A matrix with all four linear terms zero collapses the image to a point, so nothing
            // is drawn.
            if ((node.CTM.M11 == 0) && (node.CTM.M12 == 0) && (node.CTM.M21 == 0) && (node.CTM.M22 == 0))
            {
                return;
            }

            PdfMatrix totalMatrix = new PdfMatrix(_totCTM);
            totalMatrix.Multiply(node.CTM);

            GraphicImage image = node.DisplayItem as GraphicImage;
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;

            PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;

            // Only the first strip is used; it is pinned so CoreGraphics can read its address, and
            // freed after RestoreState.
            GCHandle pinnedArray = GCHandle.Alloc(stream.Strips[0], GCHandleType.Pinned);
            IntPtr imageMem = Marshal.UnsafeAddrOfPinnedArrayElement(stream.Strips[0], 0);

            // Scaling by 1/width and 1/height makes the width-by-height draw rectangle fill the
            // unit square: for a 200 by 100 image, pixel corner 200, 100 maps to 1, 1.
            PdfMatrix imageScaleMatrix = new PdfMatrix(1.0 / image.Image.Width, 0, 0, 1.0 / image.Image.Height, 0, 0);
            totalMatrix.Multiply(imageScaleMatrix);
            CGAffineTransform ctm = RendererHelper.ToTransform(totalMatrix);

            _target.SaveState();

            _target.ConcatCTM(ctm);

            // The strip length picks the pixel layout: exactly four bytes per pixel is
            // premultiplied RGBA; otherwise an image without a palette is read as 3-byte RGB; any
            // other image is not drawn.
            if (stream.Strips[0].Length == surface.Width * surface.Height * 4)
            {
                CGColorSpace colorSpace = CGColorSpace.CreateDeviceRGB();
                int components = 4;

                CGImageAlphaInfo alphaInfo = CGImageAlphaInfo.PremultipliedLast;

                CGDataProvider provider = new CGDataProvider(imageMem, image.Image.Width * image.Image.Height * components);

                using (CGImage cgImage = new CGImage(image.Image.Width, image.Image.Height, 8, components * 8, image.Image.Width * components, colorSpace, alphaInfo, provider, null, true, CGColorRenderingIntent.Default))
                {
                    _target.DrawImage(new CGRect(0, 0, image.Image.Width, image.Image.Height), cgImage);
                }
            }
            else if (surface.VisualImage.Palette == null)
            {
                CGColorSpace colorSpace = CGColorSpace.CreateDeviceRGB();
                int components = 3;
                CGImageAlphaInfo alphaInfo = CGImageAlphaInfo.None;
                // RGB rows are padded to a multiple of 4 bytes: width 10 gives 30 bytes, rounded
                // to (30 + 3) / 4 * 4 = 32.
                int bytesPerRow = (image.Image.Width * components + 3) / 4 * 4;

                long requiredLength = (long)image.Image.Height * bytesPerRow;

                // Drawing only happens when the strip holds every padded row (height 5 at 32 bytes
                // per row needs 160 bytes), so the provider never reads past the array;
                // bytesPerRow > 0 excludes zero width.
                if ((bytesPerRow > 0) && (stream.Strips[0].Length >= requiredLength))
                {
                    CGDataProvider provider = new CGDataProvider(imageMem, image.Image.Height * bytesPerRow);

                    using (CGImage cgImage = new CGImage(image.Image.Width, image.Image.Height, 8, components * 8, bytesPerRow, colorSpace, alphaInfo, provider, null, true, CGColorRenderingIntent.Default))
                    {
                        _target.DrawImage(new CGRect(0, 0, image.Image.Width, image.Image.Height), cgImage);
                    }
                }
            }
            else
            {
                int bitsPerComponent = surface.VisualImage.BitsPerComponent;
            }

            // Removes the image matrix concatenated above.
            _target.RestoreState();

            pinnedArray.Free();
        }

        /// <summary>
        /// Draws an image mask through the node matrix, applying the pending clip first and
        /// skipping singular matrices as RenderImage does.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void RenderImageMask(PdfRenderNode node)
        {
            if (_advPath != null)
            {
                CGAffineTransform prevTransform = RendererHelper.ToTransform(_nextClipMatrix);
                _target.ConcatCTM(prevTransform);
                _target.AddPath(_advPath);
                _target.Clip();
                prevTransform = prevTransform.Invert();
                _target.ConcatCTM(prevTransform);

                _advPath.Dispose();
                _advPath = null;
                _nextClipMatrix = null;
            }


            if ((node.CTM.M11 == 0) && (node.CTM.M12 == 0) && (node.CTM.M21 == 0) && (node.CTM.M22 == 0))
            {
                return;
            }

            PdfMatrix totalMatrix = new PdfMatrix(_totCTM);
            totalMatrix.Multiply(node.CTM);


            GraphicImage image = node.DisplayItem as GraphicImage;
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;

            PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;

            // First strip pinned for the provider and freed at the end, as in RenderImage.
            GCHandle pinnedArray = GCHandle.Alloc(stream.Strips[0], GCHandleType.Pinned);
            IntPtr imageMem = Marshal.UnsafeAddrOfPinnedArrayElement(stream.Strips[0], 0);


            // Scales x by 1/width and maps y to 1 - y/height, so rows are flipped: for height 100,
            // y 0 maps to 1 and y 100 maps to 0.
            PdfMatrix imageScaleMatrix = new PdfMatrix(1.0 / image.Image.Width, 0, 0, -1.0 / image.Image.Height, 0, 1);

            totalMatrix.Multiply(imageScaleMatrix);
            CGAffineTransform ctm = RendererHelper.ToTransform(totalMatrix);

            _target.SaveState();
            _target.ConcatCTM(ctm);

            CGColorSpace colorSpace = CGColorSpace.CreateDeviceRGB();
            int components = 4;

            CGImageAlphaInfo alphaInfo = CGImageAlphaInfo.PremultipliedLast;

            // A strip with one byte per pixel is read as gray without alpha; otherwise as
            // four-byte premultiplied RGBA.
            if (stream.Strips[0].Length == surface.Width * surface.Height)
            {
                colorSpace = CGColorSpace.CreateDeviceGray();
                components = 1;
                alphaInfo = CGImageAlphaInfo.None;
            }

            long requiredLength = (long)image.Image.Width * image.Image.Height * components;

            // The image is built only when the strip holds width * height * components bytes, so
            // the provider stays inside the array.
            if (stream.Strips[0].Length >= requiredLength)
            {
                CGDataProvider provider = new CGDataProvider(imageMem, image.Image.Width * image.Image.Height * components);


                using (CGImage cgImage = new CGImage(image.Image.Width, image.Image.Height, 8, components * 8, image.Image.Width * components, colorSpace, alphaInfo, provider, null, true, CGColorRenderingIntent.Default))
                {
                    _target.DrawImage(new CGRect(0, 0, 1f, 1f), cgImage);
                }
            }

            _target.RestoreState();

            pinnedArray.Free();
        }


        /// <summary>
        /// Starts rendering one pattern tile: saves the current surface, context and matrix and
        /// redirects drawing to a new RGBA surface the size of the tile in pixels, until
        /// EndPatternTile.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void BeginPatternTile(PdfRenderNode node)
        {
            GraphicPattern pattern = node.DisplayItem as GraphicPattern;

            PdfMatrix tileTotalMatrix = new PdfMatrix(pattern.Matrix);
            tileTotalMatrix.Multiply(_totCTM);

            double[] tileRect = pattern.Bbox;
            // The tile box in pixels is moved to the origin, keeping only its size: a transformed
            // box 120, 40 to 170, 90 becomes 0, 0 to 50, 50.
            double[] pixelRect = tileTotalMatrix.TransformRectangle(tileRect[0], tileRect[1], tileRect[2], tileRect[3]);

            pixelRect[2] = pixelRect[2] - pixelRect[0];
            pixelRect[0] = 0;
            pixelRect[3] = pixelRect[3] - pixelRect[1];
            pixelRect[1] = 0;

            // The tile box is transformed again, by the pattern matrix and then _totCTM, to get
            // its device rectangle.
            tileRect = pattern.Bbox;
            tileRect = pattern.Matrix.TransformRectangle(tileRect[0], tileRect[1], tileRect[2], tileRect[3]);
            tileRect = _totCTM.TransformRectangle(tileRect[0], tileRect[1], tileRect[2], tileRect[3]);


            // Maps the device rectangle onto the tile's pixel rectangle; multiplying in _totCTM
            // then takes page space straight to tile pixels.
            PdfMatrix tileMatrix = MapRectangles(tileRect, pixelRect);
            tileMatrix.Multiply(_totCTM);

            // Rounded to the nearest pixel: 49.6 becomes 50.
            int width = (int)(pixelRect[2] - pixelRect[0] + 0.5);
            int height = (int)(pixelRect[3] - pixelRect[1] + 0.5);

            // Pushed together so EndPatternTile can pop all three.
            _prevSurface.Push(_renderingSurface);
            _parentTarget.Push(_target);
            _prevClipMatrix.Push(_totCTM);

            _renderingSurface = new PdfRgbaByteRenderingSurface(width, height);
            _target = CreateContext(_renderingSurface);

            _target.ClipToRect(new CGRect(0, 0, width, height));
            // Drawing calls until EndPatternTile use this matrix and so land in the tile.
            _totCTM = tileMatrix;
        }

        /// <summary>
        /// Builds an axis-aligned scale and translate that maps src onto dest, with no rotation
        /// terms. An axis whose source extent is under 0.001 gets scale 1. E.g. src x 120 to 170
        /// onto dest 0 to 50: M11 = (0 - 50) / (120 - 170) = 1 and TX = 0 - 120 * 1 = -120.
        /// </summary>
        private PdfMatrix MapRectangles(double[] src, double[] dest)
        {
            int x0 = 0;
            int y0 = 1;
            int x1 = 2;
            int y1 = 3;
            PdfMatrix mat = new PdfMatrix();

            double d = src[x0] - src[x1];
            mat.M11 = Math.Abs(d) < 0.001f ? 1 : (dest[x0] - dest[x1]) / d;
            d = src[y0] - src[y1];
            mat.M22 = Math.Abs(d) < 0.001f ? 1 : (dest[y0] - dest[y1]) / d;
            mat.TX = dest[x0] - src[x0] * mat.M11;
            mat.TY = dest[y0] - src[y0] * mat.M22;
            mat.M12 = 0;
            mat.M21 = 0;

            return mat;
        }


        /// <summary>
        /// Stores the finished tile on the pattern and in the cache keyed by the pattern, then
        /// disposes the tile context before unpinning and pops the state saved by BeginPatternTile.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache)
        {
            GraphicPattern pattern = node.DisplayItem as GraphicPattern;

            pattern.Tile = _renderingSurface;

            renderingCache[pattern] = _renderingSurface;


            _target.Dispose();
            _renderingSurface.Unpin();

            _renderingSurface = _prevSurface.Pop();
            _totCTM = _prevClipMatrix.Pop();
            _target = _parentTarget.Pop();
        }

        /// <summary>
        /// Fills the current clip box with copies of the pattern's rendered tile: it finds the
        /// range of tile columns and rows that covers the box, tiles one bitmap of that size and
        /// draws it at the rounded position of the first tile.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void RenderPattern(PdfRenderNode node, Dictionary<object, object> renderingCache)
        {
            if (_advPath != null)
            {
                CGAffineTransform prevTransform = RendererHelper.ToTransform(_nextClipMatrix);
                _target.ConcatCTM(prevTransform);
                _target.AddPath(_advPath);
                _target.Clip();
                prevTransform = prevTransform.Invert();
                _target.ConcatCTM(prevTransform);

                _advPath.Dispose();
                _advPath = null;
                _nextClipMatrix = null;
            }


            // The display item is an object array with the pattern at index 1; with no pattern or
            // no rendered tile nothing is drawn.
            object[] arr = node.DisplayItem as object[];
            GraphicPattern pattern = arr[1] as GraphicPattern;

            if ((pattern == null) || (pattern.Tile == null))
            {
                return;
            }

            PdfRgbaByteRenderingSurface tile = pattern.Tile as PdfRgbaByteRenderingSurface;

            // An empty clip box means nothing would be visible.
            CGRect currentClipBounds = _target.GetClipBoundingBox();
            BoundingBox bbox = new Pdf.Rendering.Core.BoundingBox(currentClipBounds.Left, currentClipBounds.Top, currentClipBounds.Right, currentClipBounds.Bottom);

            if ((bbox.Width <= 0) || (bbox.Height <= 0))
            {
                return;
            }

            // Tiles are placed from the matrix saved at Init combined with the pattern matrix, not
            // from the current _totCTM.
            PdfMatrix tileMatrix = new PdfMatrix(_clipMatrix);
            tileMatrix.Multiply(pattern.Matrix);

            // Fast placement applies when the tile box starts at the origin, its size equals the
            // step, and the matrix only scales or rotates by 90 degrees; then columns and rows are
            // counted in whole bitmap pixels.
            bool fastRender = (pattern.Bbox[0] == 0) && (pattern.Bbox[1] == 0) && (pattern.Bbox[2] == pattern.XStep) && (pattern.Bbox[3] == pattern.YStep) && (tileMatrix.IsScaled() || (tileMatrix.Is90Rotated()));

            double[] coord = tileMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double tileWidth = coord[2] - coord[0];
            double tileHeight = coord[3] - coord[1];

            int bmpWidth = tile.Width;
            int bmpHeight = tile.Height;

            // Width and height of at least 1 keep the fast-path divisions from dividing by zero.
            if (bmpWidth == 0)
            {
                bmpWidth = 1;
            }

            if (bmpHeight == 0)
            {
                bmpHeight = 1;
            }

            // The inverse maps the clip box back into pattern space to count the steps that cover
            // it.
            PdfMatrix tileMatrixInvert = new PdfMatrix(tileMatrix);
            tileMatrixInvert.Invert();

            double[] tileBox = tileMatrixInvert.TransformRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);

            // First column whose tile can reach the box's left edge and last column starting
            // before its right edge: box 0 to 100, tile 0 to 10, step 10 gives col0 = ceil(-10/10)
            // = -1 and col1 = floor(100/10) = 10.
            int col0 = (int)Math.Ceiling((tileBox[0] - pattern.Bbox[2]) / pattern.XStep);
            int col1 = (int)Math.Floor((tileBox[2] - pattern.Bbox[0]) / pattern.XStep);
            int row0 = (int)Math.Ceiling((tileBox[1] - pattern.Bbox[3]) / pattern.YStep);
            int row1 = (int)Math.Floor((tileBox[3] - pattern.Bbox[1]) / pattern.YStep);

            if (fastRender)
            {
                int iTileOriginX = (int)Math.Round(tileMatrix.TX);
                int iTileOriginY = (int)Math.Round(tileMatrix.TY);

                // Integer division truncates toward zero, so a negative offset is moved down one:
                // X1 = -5, origin 0, width 10 gives -5 / 10 = 0, then -1.
                col0 = (bbox.X1 - iTileOriginX) / bmpWidth;

                if (bbox.X1 < iTileOriginX)
                {
                    --col0;
                }


                // An edge exactly on the origin also steps back: X2 = 0 gives 0, then -1.
                col1 = (bbox.X2 - iTileOriginX) / bmpWidth;

                if (bbox.X2 <= iTileOriginX)
                {
                    --col1;
                }

                row0 = (bbox.Y1 - iTileOriginY) / bmpHeight;

                if (bbox.Y1 < iTileOriginY)
                {
                    --row0;
                }


                row1 = (bbox.Y2 - iTileOriginY) / bmpHeight;

                if (bbox.Y2 <= iTileOriginY)
                {
                    --row1;
                }
            }

            // If the rounded left of the first column lies right of the clip edge, one more column
            // is added on the left: TX 3, tile width 10, col0 0 gives 3 > 0, so col0 = -1 and left
            // = -7.
            int iTileLeft = (int)(tileMatrix.TX + col0 * tileWidth + 0.5);

            if (iTileLeft > bbox.X1)
            {
                --col0;

                iTileLeft = (int)(tileMatrix.TX + col0 * tileWidth + 0.5);
            }

            int iTileTop = (int)(tileMatrix.TY + row0 * tileHeight + 0.5);

            if (iTileTop > bbox.Y1)
            {
                --row0;

                iTileTop = (int)(tileMatrix.TY + row0 * tileHeight + 0.5);
            }

            // The destination holds whole tiles at bitmap size: col0 -1 and col1 10 with 10-pixel
            // tiles gives 12 * 10 = 120 pixels.
            CGRect destRect = new CGRect(iTileLeft, iTileTop, (col1 - col0 + 1) * bmpWidth, (row1 - row0 + 1) * bmpHeight);

            if ((destRect.Width > 0) && (destRect.Height > 0))
            {
                PdfRgbaByteRenderingSurface bitmap = new PdfRgbaByteRenderingSurface((int)destRect.Width, (int)destRect.Height);

                RendererHelper.TileSurface(bitmap, tile);

                // The bitmap stays pinned while the image reads it and is unpinned after the image
                // is disposed.
                IntPtr ImgRef = bitmap.Pin();

                CGDataProvider provider = new CGDataProvider(ImgRef, bitmap.Width * bitmap.Height * 4);

                CGColorSpace colorSpace = CGColorSpace.CreateDeviceRGB();

                CGImageAlphaInfo alphaInf = CGImageAlphaInfo.PremultipliedLast;

                CGColorRenderingIntent ri = CGColorRenderingIntent.Default;

                using (CGImage img = new CGImage(bitmap.Width, bitmap.Height, 8, 32, bitmap.Width * 4, colorSpace, alphaInf, provider, null, true, ri))
                {
                    // The translation is undone right after drawing, so the CTM is back at surface
                    // pixels.
                    _target.TranslateCTM(iTileLeft, iTileTop);
                    _target.DrawImage(new CGRect(0, 0, bitmap.Width, bitmap.Height), img);
                    _target.TranslateCTM(-iTileLeft, -iTileTop);
                }

                bitmap.Unpin();
            }
        }



        /// <summary>
        /// Starts a soft mask: saves the current surface, context and matrix and redirects drawing
        /// to a new surface that covers the mask box in device pixels, cut to the clip box. The
        /// display item holds the mask at index 0 and its box at index 1.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void BeginSoftMask(PdfRenderNode node, double sx, double sy)
        {
            _prevSurface.Push(_renderingSurface);
            _parentTarget.Push(_target);
            _prevClipMatrix.Push(_totCTM);

            object[] items = node.DisplayItem as object[];

            GraphicSoftMask axialMask = items[0] as GraphicSoftMask;
            double[] bbox = items[1] as double[];

            // Corners are ordered first, so a box given with reversed corners still works.
            double xMin = Math.Min(bbox[0], bbox[2]), xMax = Math.Max(bbox[0], bbox[2]);
            double yMin = Math.Min(bbox[1], bbox[3]), yMax = Math.Max(bbox[1], bbox[3]);

            PdfPoint pIn, pOut;

            double xMinOut, yMinOut, xMaxOut, yMaxOut;

            pIn = new PdfPoint(xMin, yMin);
            pOut = new PdfPoint(xMax, yMin);
            PdfPoint p2 = new PdfPoint(xMin, yMax);
            PdfPoint p3 = new PdfPoint(xMax, yMax);



            // All four corners go through both matrices, so a rotated box still gets an enclosing
            // device rectangle.
            pIn = node.CTM.TransformPoint(pIn);
            pOut = node.CTM.TransformPoint(pOut);
            p2 = node.CTM.TransformPoint(p2);
            p3 = node.CTM.TransformPoint(p3);



            pIn = _totCTM.TransformPoint(pIn);
            pOut = _totCTM.TransformPoint(pOut);
            p2 = _totCTM.TransformPoint(p2);
            p3 = _totCTM.TransformPoint(p3);


            xMinOut = Math.Min(Math.Min(pIn.X, pOut.X), Math.Min(p2.X, p3.X));
            yMinOut = Math.Min(Math.Min(pIn.Y, pOut.Y), Math.Min(p2.Y, p3.Y));
            xMaxOut = Math.Max(Math.Max(pIn.X, pOut.X), Math.Max(p2.X, p3.X));
            yMaxOut = Math.Max(Math.Max(pIn.Y, pOut.Y), Math.Max(p2.Y, p3.Y));

            BoundingBox surfaceBounds = new BoundingBox(xMinOut, yMinOut, xMaxOut, yMaxOut);

            CGRect currentClipBounds = _target.GetClipBoundingBox();
            BoundingBox clipBounds = new Pdf.Rendering.Core.BoundingBox(currentClipBounds.Left, currentClipBounds.Top, currentClipBounds.Right, currentClipBounds.Bottom);

            surfaceBounds = BoundingBox.Intersect(surfaceBounds, clipBounds);

            // A fresh copy is needed: the same object was just pushed, and without the copy the
            // offset below would also change the matrix EndSoftMask restores.
            _totCTM = new PdfMatrix(_totCTM);

            // An empty area still gets a 1 by 1 surface so later drawing has a target, but this
            // mask's per-thread slots are left unchanged.
            if ((surfaceBounds.Width <= 0) || (surfaceBounds.Height <= 0))
            {
                _renderingSurface = _surface.CreateCompatibleSurface(0, 0, 1, 1);
                _target = CreateContext(_renderingSurface);
            }
            else
            {
                _renderingSurface = _surface.CreateCompatibleSurface(0, 0, surfaceBounds.Width, surfaceBounds.Height);

                _target = CreateContext(_renderingSurface);

                _target.ClipToRect(new CGRect(0, 0, surfaceBounds.Width, surfaceBounds.Height));

                // Shifts so device point X1, Y1 lands at pixel 0, 0: bounds starting at 50 give TX
                // -= 50.
                _totCTM.TX -= surfaceBounds.X1;
                _totCTM.TY -= surfaceBounds.Y1;

                axialMask.SoftMaskSurface[_threadID] = _renderingSurface;
                axialMask.SoftMaskBounds[_threadID] = surfaceBounds;
            }

            // For a luminosity mask the surface starts filled with the backdrop colour, converted
            // through the group's colour space or gray when it has none.
            if (axialMask.Luminosity)
            {
                PdfColorSpace colorSpace = axialMask.Group.ColorSpace != null ? axialMask.Group.ColorSpace : new PdfGrayColorSpace();
                byte[] backdrop = new byte[3];
                colorSpace.ConvertToRgb(axialMask.BackdropColor, 0, backdrop, 0, _threadID);
                CGColor color = new CGColor(backdrop[0] / 255f, backdrop[1] / 255f, backdrop[2] / 255f);

                _target.SetFillColor(color);
                _target.FillRect(new CGRect(0, 0, _renderingSurface.Width, _renderingSurface.Height));
            }
        }

        /// <summary>
        /// Turns the drawn soft-mask surface into an 8-bit gray mask covering the parent's clip
        /// box, then disposes the mask context and restores the saved surface, context and matrix.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void EndSoftMask(PdfRenderNode node)
        {
            GraphicSoftMask mask = node.DisplayItem as GraphicSoftMask;

            CGBitmapContext target = _parentTarget.Pop();

            PdfRenderingSurface tmpSurface = _prevSurface.Pop();

            PdfRenderingSurface surface = mask.SoftMaskSurface[_threadID];
            BoundingBox surfaceBounds = mask.SoftMaskBounds[_threadID];

            // A null slot skips conversion; the offscreen context is still released and the saved
            // state restored.
            if (surface != null)
            {
                // The mask is built from luminosity or alpha according to the mask's flag, then
                // given the device bounds saved by BeginSoftMask.
                IMaskRenderingSurface maskSurface = surface.ConvertToSoftMask(mask.Luminosity);
                (maskSurface as PdfRenderingSurface).Bounds = surfaceBounds;


                CGRect currentClipBounds = target.GetClipBoundingBox();
                BoundingBox clipBounds = new Pdf.Rendering.Core.BoundingBox(currentClipBounds.Left, currentClipBounds.Top, currentClipBounds.Right, currentClipBounds.Bottom);

                maskSurface = maskSurface.Expand(clipBounds);

                if (mask.TransferFunction != null)
                {
                    maskSurface.ApplyTransferFunction(mask.TransferFunction);
                }


                // Every byte is inverted, 255 minus value: 0x10 becomes 0xef.
                PdfGray8RenderingSurface transformedMask = maskSurface as PdfGray8RenderingSurface;

                byte[] map = transformedMask.Bitmap;

                for (int i = 0; i < map.Length; i++)
                {
                    map[i] = (byte)(0xff - map[i]);
                }

                // SetSoftMask later reads this slot as a PdfGray8RenderingSurface.
                mask.SoftMaskSurface[_threadID] = transformedMask;
            }

            // The offscreen context is disposed before its surface is unpinned.
            _target.Dispose();
            _renderingSurface.Unpin();




            _target = target;

            _renderingSurface = tmpSurface;

            _totCTM = _prevClipMatrix.Pop();
        }


        /// <summary>
        /// Clips _target to the gray mask stored for this thread, placed at the mask's bounds; the
        /// clip lasts until the graphics state is restored.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetSoftMask(PdfRenderNode node)
        {
            GraphicSoftMask mask = node.DisplayItem as GraphicSoftMask;

            if (mask != null)
            {
                PdfGray8RenderingSurface maskSurface = mask.SoftMaskSurface[_threadID] as PdfGray8RenderingSurface;

                CGColorSpace colorSpace = CGColorSpace.CreateDeviceGray();

                CGImageAlphaInfo alphaInf = CGImageAlphaInfo.None;

                // One byte per pixel, so the provider length and row stride are both based on
                // width; the mask is pinned while the image exists.
                CGDataProvider provider = new CGDataProvider(maskSurface.Pin(), maskSurface.Width * maskSurface.Height);

                using (CGImage imageMask = new CGImage(maskSurface.Width, maskSurface.Height, 8, 8, maskSurface.Width, colorSpace, alphaInf, provider, null, true, CGColorRenderingIntent.Default))
                {
                    BoundingBox maskBounds = maskSurface.Bounds;
                    _target.ClipToMask(new CGRect(maskBounds.X1, maskBounds.Y1, maskBounds.X2 - maskBounds.X1, maskBounds.Y2 - maskBounds.Y1), imageMask);
                }

                maskSurface.Unpin();
            }
        }




        /// <summary>
        /// Starts a transparency group: saves the current surface, context and matrix and redirects
        /// drawing to a surface placed at the group's device bounds, cut to the clip box. The
        /// display item holds the group at index 0 and its box at index 2.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy)
        {
            _prevSurface.Push(_renderingSurface);
            _parentTarget.Push(_target);
            _prevClipMatrix.Push(_totCTM);

            object[] items = node.DisplayItem as object[];

            PdfTransparencyGroup group = items[0] as PdfTransparencyGroup;
            double[] bbox = items[2] as double[];


            double xMin = Math.Min(bbox[0], bbox[2]), xMax = Math.Max(bbox[0], bbox[2]);
            double yMin = Math.Min(bbox[1], bbox[3]), yMax = Math.Max(bbox[1], bbox[3]);

            PdfPoint pIn, pOut;

            double xMinOut, yMinOut, xMaxOut, yMaxOut;

            pIn = new PdfPoint(xMin, yMin);
            pOut = new PdfPoint(xMax, yMin);
            PdfPoint p2 = new PdfPoint(xMin, yMax);
            PdfPoint p3 = new PdfPoint(xMax, yMax);



            pIn = node.CTM.TransformPoint(pIn);
            pOut = node.CTM.TransformPoint(pOut);
            p2 = node.CTM.TransformPoint(p2);
            p3 = node.CTM.TransformPoint(p3);



            pIn = _totCTM.TransformPoint(pIn);
            pOut = _totCTM.TransformPoint(pOut);
            p2 = _totCTM.TransformPoint(p2);
            p3 = _totCTM.TransformPoint(p3);


            xMinOut = Math.Min(Math.Min(pIn.X, pOut.X), Math.Min(p2.X, p3.X));
            yMinOut = Math.Min(Math.Min(pIn.Y, pOut.Y), Math.Min(p2.Y, p3.Y));
            xMaxOut = Math.Max(Math.Max(pIn.X, pOut.X), Math.Max(p2.X, p3.X));
            yMaxOut = Math.Max(Math.Max(pIn.Y, pOut.Y), Math.Max(p2.Y, p3.Y));


            BoundingBox surfaceBounds = new BoundingBox(xMinOut, yMinOut, xMaxOut, yMaxOut);

            CGRect currentClipBounds = _target.GetClipBoundingBox();
            BoundingBox clipBounds = new Pdf.Rendering.Core.BoundingBox(currentClipBounds.Left, currentClipBounds.Top, currentClipBounds.Right, currentClipBounds.Bottom);

            surfaceBounds = BoundingBox.Intersect(surfaceBounds, clipBounds);

            // A fresh copy, for the same reason as in BeginSoftMask: the pushed matrix must not
            // pick up the offset below.
            _totCTM = new PdfMatrix(_totCTM);

            if ((surfaceBounds.Width <= 0) || (surfaceBounds.Height <= 0))
            {
                _renderingSurface = _surface.CreateCompatibleSurface(0, 0, 1, 1);
                _target = CreateContext(_renderingSurface);
            }
            else
            {
                // Unlike the soft mask, this surface is created at its device origin X1, Y1; the
                // last argument is true only for a non-isolated group drawn with Normal blending.
                _renderingSurface = _surface.CreateCompatibleSurface(surfaceBounds.X1, surfaceBounds.Y1, surfaceBounds.Width, surfaceBounds.Height, !group.Isolated && node.BlendMode == PdfBlendMode.Normal);

                _target = CreateContext(_renderingSurface);

                _target.ClipToRect(new CGRect(0, 0, surfaceBounds.Width, surfaceBounds.Height));

                _totCTM.TX -= surfaceBounds.X1;
                _totCTM.TY -= surfaceBounds.Y1;
            }
        }

        /// <summary>
        /// Composites the group surface onto the parent context at the group's origin, applying the
        /// node's alpha, then restores the saved surface, context and matrix.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void EndTransparencyGroup(PdfRenderNode node)
        {
            CGBitmapContext target = _parentTarget.Pop();

            PdfRenderingSurface tmpSurface = _prevSurface.Pop();

            // The group context is disposed and the surface unpinned before its pixels are changed
            // and pinned again for the image.
            _target.Dispose();
            _renderingSurface.Unpin();

            BoundingBox origin = _renderingSurface.Bounds;

            // Alpha other than 1 is scaled into the pixels first: 0.5 gives (byte)128.0 = 128.
            if (node.Alpha != 1)
            {
                _renderingSurface.AdjustAlpha((byte)(255 * node.Alpha + 0.5));
            }

            
            IntPtr ImgRef = _renderingSurface.Pin();

            CGDataProvider provider = new CGDataProvider(ImgRef, _renderingSurface.Width * _renderingSurface.Height * 4);

            CGColorSpace colorSpace = CGColorSpace.CreateDeviceRGB();

            CGImageAlphaInfo alphaInf = CGImageAlphaInfo.PremultipliedLast;

            using (CGImage img = new CGImage(_renderingSurface.Width, _renderingSurface.Height, 8, 32, _renderingSurface.Width * 4, colorSpace, alphaInf, provider, null, true, CGColorRenderingIntent.Default))
            {
                // Drawn on the parent context at the surface's bounds origin, then the translation
                // is undone.
                target.TranslateCTM(origin.X1, origin.Y1);
                target.DrawImage(new CGRect(0, 0, _renderingSurface.Width, _renderingSurface.Height), img);
                target.TranslateCTM(-origin.X1, -origin.Y1);
            }

            // Unpinned after the image is disposed, and before the saved surface, context and
            // matrix are restored.
            _renderingSurface.Unpin();


            _target = target;

            _renderingSurface = tmpSurface;

            _totCTM = _prevClipMatrix.Pop();
        }

    }
}
