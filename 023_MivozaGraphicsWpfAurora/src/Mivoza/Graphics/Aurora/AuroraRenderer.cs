/*
 * Draws a PDF render tree into the pixel buffer of a rendering surface through Aurora surfaces and
 * graphics contexts. Init must run before any drawing call: it pins the surface, wraps it in an
 * Aurora surface and context, sets the clip, and builds the root matrix from PDF user space to
 * pixels, which later calls combine with each node's CTM. The drawing calls reuse one path, pen,
 * brush and colour buffer held in fields, so calls on one instance must not overlap. Pattern
 * tiles, soft masks and transparency groups push the current surface and context on two parallel
 * stacks and draw offscreen with a shifted page transform. Their End calls pop both stacks and
 * restore the root matrix from the popped context's page transform. Release disposes the context
 * and Aurora surface before it unpins the buffer.
 */
using Pdf = MivaFen;
namespace Mivoza.Graphics.Aurora
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using Pdf.Core;
    using Pdf.Graphics;
    using Pdf.PdfFunctions;
    using Mivoza.Graphics.Wpf.Aurora;
    using Pdf.Rendering.Core;
    using Pdf.Rendering.RenderingSurfaces;

    /// <summary>
    /// Each drawing method casts node.DisplayItem with "as" to the type it expects, so a node of
    /// another kind gives null and the first member access on it throws NullReferenceException.
    /// </summary>
    public class AuroraRenderer : IGraphicRenderer
    {
        /// <summary>
        /// Creates only the capabilities table and the two empty stacks. The surface, context,
        /// path, pen and brush stay null until Init, so no drawing call may come first. Both table
        /// entries take their keys and their shared value from WindowProvider.BatchBuildMethod.
        /// </summary>
        public AuroraRenderer()
        {
            capabilities = new Dictionary<String, String>();
            capabilities[WindowProvider.BatchBuildMethod(618)] = WindowProvider.BatchBuildMethod(643);
            capabilities[WindowProvider.BatchBuildMethod(652)] = WindowProvider.BatchBuildMethod(643);
            patternsStack = new Stack<AuroraSurface>();
            patternContextStack = new Stack<GraphicsContext>();
        }

        /// <summary>
        /// Index into the per-thread tables SoftMaskSurface and SoftMaskBounds, also passed to
        /// every colour conversion; it stays 0 unless SetThreadID is called.
        /// </summary>
        int threadID;
        private Dictionary<String, String> capabilities;
        private PdfRenderingSurface surface;
        private AuroraSurface targetSurface;
        private GraphicsContext context;
        private AuroraPath path;
        private AuroraPen pen;
        private AuroraBrush solidColorBrush;
        /// <summary>
        /// Scratch output for ConvertToRgb. Callers read only bytes 0 to 2 as red, green and blue,
        /// each in 0..255.
        /// </summary>
        byte[] buffer;
        /// <summary>
        /// Holds the outer target surfaces while a pattern tile, soft mask or transparency group
        /// draws offscreen. It is pushed and popped in step with patternContextStack, so the two
        /// stacks stay the same depth.
        /// </summary>
        Stack<AuroraSurface> patternsStack;
        Stack<GraphicsContext> patternContextStack;
        /// <summary>
        /// Copied from Init's snapRectanglesToGrid; FillPath passes it on only for non-even-odd
        /// rectangles whose edges stay axis-aligned in pixel space.
        /// </summary>
        private bool enableRoundingTextPosition;
        /// <summary>
        /// Maps user space to pixels of the current target. Begin methods shift or replace it for
        /// their offscreen surface, and End methods read it back from the restored context.
        /// </summary>
        private PdfMatrix rootUserSpaceToPixelSpaceUnits;
        /// <summary>
        /// Copy of the root matrix as Init left it. Each new context gets it as the view transform,
        /// and no method here changes it.
        /// </summary>
        private PdfMatrix rootModelViewInPixels;
        private int rotation;
        private double dpix;
        private double dpiy;
        /// <summary>
        /// Page box from Init. BeginPatternTile compares pattern boxes with its URX and URY and
        /// clips tiles to it.
        /// </summary>
        private PdfStandardRectangle originalMediaBox;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<String, String> Capabilities { get { return capabilities; } } 

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetThreadID(int threadID)
        {
            this.threadID = threadID;
        }

        /// <summary>
        /// Builds the flip, rotation and translation from page corners to bitmap space; scaling is
        /// left to the caller, so sx and sy stay 1. For a rotation outside the listed cases, such
        /// as 45, the switch takes the default branch and returns the newly constructed matrix
        /// untouched.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfMatrix GetRenderingMatrix(double llx, double lly, double urx, double ury, int rotation)
        {
            double sx = 1;
            double sy = 1;

            // Also calculate a matrix translating points from PDF user
            // space to bitmap space.  First, we flip the y axis, and
            // then translate down to bitmap coordinates.
            PdfMatrix renderingMatrix = new Pdf.Graphics.PdfMatrix();
            // Each quarter turn is accepted in both signed forms, so -270 follows the 90 branch
            // and -90 follows the 270 branch.
            switch (rotation)
            {
                case 0:
                    // Move lower left corner to origin.
                    renderingMatrix.Translate(-llx, ury);

                    // Now do the required flipping, scaling
                    // and translation.
                    renderingMatrix.Scale(sx, -sy);
                    break;
                case 90:
                case -270:
                    // Swap x and y axes.
                    renderingMatrix.Rotate(90);

                    // Now do the required flipping, scaling
                    // and translation.
                    renderingMatrix.Scale(sx, -sy);

                    // Move lower left corner to the origin.
                    renderingMatrix.Translate(-llx, -lly);
                    break;
                case 180:
                case -180:
                    renderingMatrix.Scale(-sx, sy);

                    // Move lower right corner to the origin.
                    renderingMatrix.Translate(-urx, -lly);
                    break;
                case 270:
                case -90:
                    // Swap x and y axes.
                    renderingMatrix.Rotate(-90);

                    // Now do the required flipping, scaling
                    // and translation.
                    renderingMatrix.Scale(sx, -sy);

                    // Move upper right corner to the origin.
                    renderingMatrix.Translate(-urx, -ury);
                    break;
                default:
                    break;
            }
            return renderingMatrix;
        }

        public PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height)
        {
            return new PdfArgbIntRenderingSurface(width, height);
        }

        /// <summary>
        /// Wraps a caller-owned int array at offset x, y instead of allocating new pixels.
        /// </summary>
        public PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height)
        {
            return new PdfArgbIntRenderingSurface(surface, x, y, width, height);
        }

        /// <summary>
        /// Sets up all drawing state. renderingMatrix is not read; the root matrix is rebuilt from
        /// pageBox, rotation, sx and sy.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Init(PdfRenderingSurface renderingSurface, PdfMatrix renderingMatrix, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid)
        {
            // Only surfaces whose EditToolbar equals 4 are accepted. Any other value throws
            // NotSupportedException before any field is touched.
            if(renderingSurface.EditToolbar != 4)
            {
                throw new NotSupportedException(WindowProvider.BatchBuildMethod(448));
            }
            buffer = new byte[65536];
            this.surface = renderingSurface;
            // Pin keeps the pixel memory fixed for the native Aurora surface. It stays pinned
            // until Release unpins it.
            targetSurface = new AuroraSurface(renderingSurface.Pin(), renderingSurface.Bounds.X1, renderingSurface.Bounds.Y1, renderingSurface.Bounds.X2, renderingSurface.Bounds.Y2, true);
            context = new AuroraGraphics(targetSurface);
            // With no initial clip rectangle, the clip covers the whole surface from 0,0 to its
            // width and height.
            if (initialClipRectangle != null)
            {
                context.ClipRectangle(initialClipRectangle.X1, initialClipRectangle.Y1, initialClipRectangle.Width, initialClipRectangle.Height);
            }
            else
            {
                context.ClipRectangle(0, 0, renderingSurface.Bounds.Width, renderingSurface.Bounds.Height);
            }
            // The root matrix is the rotation matrix, then scaled by sx and sy, then shifted by
            // the offset of this surface within the page image. Example: surface Bounds.X1 of 100
            // and pageImageBounds.X1 of 0 lower TX by 100, so page pixel column 100 lands at
            // column 0 of this surface.
            rootUserSpaceToPixelSpaceUnits = GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
            rootUserSpaceToPixelSpaceUnits.Multiply(PdfMatrix.ScaledMatrix(sx, sy), true);
            rootUserSpaceToPixelSpaceUnits.TX -= (renderingSurface.Bounds.X1 - pageImageBounds.X1);
            rootUserSpaceToPixelSpaceUnits.TY -= (renderingSurface.Bounds.Y1 - pageImageBounds.Y1);
            rootModelViewInPixels = new Pdf.Graphics.PdfMatrix(rootUserSpaceToPixelSpaceUnits);
            context.SetPageTransform(rootUserSpaceToPixelSpaceUnits.M11, rootUserSpaceToPixelSpaceUnits.M12, rootUserSpaceToPixelSpaceUnits.M21, rootUserSpaceToPixelSpaceUnits.M22, rootUserSpaceToPixelSpaceUnits.TX, rootUserSpaceToPixelSpaceUnits.TY);
            context.SetViewTransform(rootModelViewInPixels.M11, rootModelViewInPixels.M12, rootModelViewInPixels.M21, rootModelViewInPixels.M22, rootModelViewInPixels.TX, rootModelViewInPixels.TY);
            // Starts the page as opaque white, so transparent content shows white beneath it.
            context.Clear(1.0, 1.0, 1.0, 1);
            path = new AuroraPath(32, 160);
            // The initial pen and brush colours are placeholders; StrokePath, ClipStrokePath and
            // FillPath set style and colour on every call.
            pen = new AuroraPen(new AuroraColor(1.0, 0, 0, 0), 1.0);
            solidColorBrush = new AuroraBrush(new AuroraColor(1.0, 0, 0, 0));
            enableRoundingTextPosition = snapRectanglesToGrid;
            this.rotation = rotation;
            this.originalMediaBox = pageBox;
            this.dpix = sx;
            this.dpiy = sy;
        }

        /// <summary>
        /// Calling this before Init fails on the null context. The pen, brush and path are released
        /// last.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Release()
        {
            // The surface is unpinned after the objects built on its pinned memory are disposed.
            context.Dispose();
            targetSurface.Dispose();
            surface.Unpin();
            pen.Dispose();
            solidColorBrush.Dispose();
            path.Dispose();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PostProcessRenderingSurface()
        {
            // Converts the finished pixels from BGRA order in place after all drawing is done.
            surface.ConvertFromBgra();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IGraphicRenderer Clone()
        {
            // Returns a fresh, uninitialised renderer: threadID is 0 and no state is copied, so
            // the clone needs its own Init.
            return new AuroraRenderer();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SaveGraphicsState(PdfRenderNode node)
        {
            // The state key is the hash of a string DisplayItem, or 0 for anything else. A save
            // and a restore with equal strings therefore pass the same key.
            String d = node.DisplayItem as String;
            int hash = d == null ? 0 : d.GetHashCode();
            context.SaveState(hash);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RestoreGraphicsState(PdfRenderNode node)
        {
            // Computes the key the same way as SaveGraphicsState, so a matching pair of nodes
            // gives RestoreState the key that SaveState received.
            String d = node.DisplayItem as String;
            int hash = d == null ? 0 : d.GetHashCode();
            context.RestoreState(hash);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBlendMode(PdfRenderNode node)
        {
            context.SetBlendMode((int)node.BlendMode);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void StrokePath(PdfRenderNode node)
        {
            // The converter overwrites the shared path object, so its previous content is lost on
            // each call.
            GraphicPath p = node.DisplayItem as GraphicPath;
            PathConverter.Convert(p, path);
            node.ColorSpace.ConvertToRgb(node.Color, 0, buffer, 0, threadID);
            // Byte colour is scaled to 0..1 before it reaches the pen, e.g. 255 becomes 1.0 and
            // 128 about 0.502. Width, dash, cap, join and miter limit all come from the node's
            // stroke context.
            pen.SetStyle(node.Alpha, buffer[0] / 255.0, buffer[1] / 255.0, buffer[2] / 255.0, node.StrokeCtx.LineWidth,  node.StrokeCtx.DashPhase, node.StrokeCtx.DashPattern, (int)node.StrokeCtx.LineCap, (int)node.StrokeCtx.LineJoin, node.StrokeCtx.MiterLimit);
            // Only the node's CTM is set here. The context combines it with the page transform
            // from Init or a Begin call to reach pixels.
            context.SetTransform(node.CTM.M11, node.CTM.M12, node.CTM.M21, node.CTM.M22, node.CTM.TX, node.CTM.TY);
            context.StrokePath(pen, path);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ClipStrokePath(PdfRenderNode node)
        {
            GraphicPath p = node.DisplayItem as GraphicPath;
            PathConverter.Convert(p, path);
            node.ColorSpace.ConvertToRgb(node.Color, 0, buffer, 0, threadID);
            pen.SetStyle(node.Alpha, buffer[0] / 255.0, buffer[1] / 255.0, buffer[2] / 255.0, node.StrokeCtx.LineWidth, node.StrokeCtx.DashPhase, node.StrokeCtx.DashPattern, (int)node.StrokeCtx.LineCap, (int)node.StrokeCtx.LineJoin, node.StrokeCtx.MiterLimit);
            context.SetTransform(node.CTM.M11, node.CTM.M12, node.CTM.M21, node.CTM.M22, node.CTM.TX, node.CTM.TY);
            // Clips by the stroked outline rather than the filled area, using the pen just styled;
            // both numeric arguments are passed as 0.
            context.ClipPath(path, pen, 0, 0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillPath(PdfRenderNode node)
        {
            // Bit 0 of Flags selects the even-odd rule; when it is clear the nonzero rule applies.
            bool evenOdd = (node.Flags & 1u) == 1u;
            double _x, _y, _x1, _y1;
            _x = _y = _x1 = _y1 = 0;
            bool useFastPath = false;
            // AsRectangle yields x, y, x1, y1 for a plain rectangle and null for any other path
            // shape.
            double[] rect = (node.DisplayItem as GraphicPath).AsRectangle();
            if (rect != null) // Then path is a rectangle
            {
                _x = rect[0];
                _y = rect[1];
                _x1 = rect[2];
                _y1 = rect[3];
                PdfMatrix renderingMatrix = new Pdf.Graphics.PdfMatrix(this.rootUserSpaceToPixelSpaceUnits);
                renderingMatrix.Multiply(node.CTM);
                double _x11, _y11, _x21, _y21, _x22, _y22, _x12, _y12;
                // Corners go through root times CTM into pixel space. If the two ends of the x =
                // _x edge share a pixel x or a pixel y, that edge lies on a grid axis. Example: a
                // 90-degree rotation makes the edge horizontal, so y values match, while a
                // 45-degree rotation matches neither.
                renderingMatrix.TransformPoint(_x, _y, out _x11, out _y11);
                renderingMatrix.TransformPoint(_x, _y1, out _x21, out _y21);
                renderingMatrix.TransformPoint(_x1, _y1, out _x22, out _y22);
                renderingMatrix.TransformPoint(_x1, _y, out _x12, out _y12);
                if (_x11 == _x21 || _y11 == _y21) useFastPath = true;
                else useFastPath = false;
            }
            GraphicPath p = node.DisplayItem as GraphicPath;
            PathConverter.Convert(p, path);
            node.ColorSpace.ConvertToRgb(node.Color, 0, buffer, 0, threadID);
            solidColorBrush.SetColor(node.Alpha, buffer[0] / 255.0, buffer[1] / 255.0, buffer[2] / 255.0);
            context.SetTransform(node.CTM.M11, node.CTM.M12, node.CTM.M21, node.CTM.M22, node.CTM.TX, node.CTM.TY);

            // The third argument inverts bit 1 of Flags: Flags 2 gives 0, Flags 0 gives 1. Grid
            // snapping (last argument 1) applies only to a nonzero-rule rectangle with
            // axis-aligned edges while rounding is enabled.
            context.FillPath(solidColorBrush, path, (int)(~((node.Flags & 2u) >> 1) & 1u), !evenOdd && useFastPath && enableRoundingTextPosition ? 1 : 0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ClipPath(PdfRenderNode node)
        {
            // Winding rule from bit 0 of Flags; only the nonzero rule (0) may take the rectangle
            // shortcut below.
            byte windingRule = (byte)(node.Flags & 1u);
            double _x, _y, _x1, _y1;
            _x = _y = _x1 = _y1 = 0;
            bool isPath = false;

            if (windingRule == 0) {
                double[] rect = (node.DisplayItem as GraphicPath).AsRectangle();
                if (rect != null) // Then path is a rectangle
                {
                    isPath = true;
                    _x = rect[0];
                    _y = rect[1];
                    _x1 = rect[2];
                    _y1 = rect[3];
                }
            }
            if (isPath)
            {
                PdfMatrix renderingMatrix = new Pdf.Graphics.PdfMatrix(this.rootUserSpaceToPixelSpaceUnits);
                renderingMatrix.Multiply(node.CTM);
                double _x11, _y11, _x21, _y21, _x22, _y22, _x12, _y12;
                renderingMatrix.TransformPoint(_x, _y, out _x11, out _y11);
                renderingMatrix.TransformPoint(_x, _y1, out _x21, out _y21);
                renderingMatrix.TransformPoint(_x1, _y1, out _x22, out _y22);
                renderingMatrix.TransformPoint(_x1, _y, out _x12, out _y12);
                if (_x11 == _x21 || _y11 == _y21) isPath = true;
                else isPath = false;
                if (isPath) {
                    // Pixel box of the four corners: minima are truncated and maxima get 0.5 added
                    // before truncation. Example: x values 10.7 and 50.2 give _x = 10 and _x1 =
                    // (int)50.7 = 50, so the clip is 40 pixels wide. Casts truncate toward zero,
                    // so -3.5 becomes -3.
                    _x = (int)(Math.Min(Math.Min(_x11, _x21), Math.Min(_x22, _x12)));
                    _y = (int)(Math.Min(Math.Min(_y11, _y21), Math.Min(_y22, _y12)));
                    _x1 = (int)(Math.Max(Math.Max(_x11, _x21), Math.Max(_x22, _x12)) + 0.5);
                    _y1 = (int)(Math.Max(Math.Max(_y11, _y21), Math.Max(_y22, _y12)) + 0.5);
                }
            }
            if (isPath)
            {
                // The rectangle is already in pixels, so no transform is set before this clip.
                context.ClipRectangle((int)_x, (int)_y, (int)(_x1 - _x), (int)(_y1 - _y));
            }
            else {
                GraphicPath p = node.DisplayItem as GraphicPath;
                PathConverter.Convert(p, path);
                context.SetTransform(node.CTM.M11, node.CTM.M12, node.CTM.M21, node.CTM.M22, node.CTM.TX, node.CTM.TY);
                // General clip by the path's area with the CTM set; unlike ClipStrokePath no pen
                // is passed, and bit 1 of Flags is inverted as in FillPath.
                context.ClipPath(path, null, (byte)(~((node.Flags & 2u) >> 1) & 1u), windingRule);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillShading(PdfRenderNode node)
        {
            Pdf.Rendering.Core.GraphicShading ns = node.DisplayItem as Pdf.Rendering.Core.GraphicShading;
            // A shading with no colour space draws nothing.
            if (ns.ColorSpace == null) return;
            PdfMatrix renderingMatrix = new Pdf.Graphics.PdfMatrix(this.rootUserSpaceToPixelSpaceUnits);
            renderingMatrix.Multiply(ns.CTM);
            int x = 0, y = 0, w = 0, h = 0;
            // GetClipBounds fills x, y, width and height. A clip with zero width or height leaves
            // nothing visible, so the method returns early.
            context.GetClipBounds(ref x, ref y, ref w, ref h);
            if (w == 0 || h == 0) return;

            BoundingBox renderingBounds = new BoundingBox(x, y, x + w, y + h);
            byte[] background = null;
            if (ns.UseBackground)
            {
                background = new byte[3];
                ns.ColorSpace.ConvertToRgb(ns.Background, 0, background, 0, threadID);
            }
            // The shading's own Bbox narrows the area only when it is well ordered, with x0 < x2
            // and y0 < y2. Otherwise the whole clip box is shaded.
            if (ns.Bbox[0] < ns.Bbox[2])
                if (ns.Bbox[1] < ns.Bbox[3])
                {
                    double[] rect = renderingMatrix.TransformRectangle(ns.Bbox[0], ns.Bbox[1], ns.Bbox[2], ns.Bbox[3]);
                    BoundingBox bbox = new BoundingBox(rect[0], rect[1], rect[2], rect[3]);
                    renderingBounds = BoundingBox.Intersect(renderingBounds, bbox);
                    if (renderingBounds.Width == 0 || renderingBounds.Height == 0) return;
                }
            // m moves renderingBounds to the origin, so the temporary surface spans just that
            // area. Example: bounds 100,50 to 300,150 give a 200 by 100 surface, and m combined
            // with renderingMatrix evaluates the shading in these local pixels.
            PdfMatrix m = PdfMatrix.TranslatedMatrix(-renderingBounds.X1, -renderingBounds.Y1);
            double[] r0 = m.TransformRectangle(renderingBounds.X1, renderingBounds.Y1, renderingBounds.X2, renderingBounds.Y2);
            BoundingBox sfcBounds = new BoundingBox(r0[0], r0[1], r0[2], r0[3]);
            PdfArgbIntRenderingSurface s = new PdfArgbIntRenderingSurface(sfcBounds.Width, sfcBounds.Height);
            m.Multiply(renderingMatrix);
            if (background != null)
            {
                // Packs the background as an opaque ARGB int: RGB 255, 0, 0 becomes 0xFFFF0000.
                // Every pixel of the temporary surface starts with it.
                int backgroundValue = unchecked((int)0xff000000) + (background[0] << 16) + (background[1] << 8) + (background[2] << 0);
                for (int i = 0; i < s.Bitmap.Length; i++) s.Bitmap[i] = backgroundValue;
            }

            // Shading type from the dictionary, 0 when absent. Types 1 to 5 are rasterised; any
            // other type leaves the surface as created or filled with the background. Alpha
            // becomes a byte by Alpha * 255 + 0.5, e.g. 0.5 gives 128.
            int shtype = (int)(ns.CosShading.GetKeyValueAsNumber(Pdf.Core.PdfNames.ShadingType, 0));
            switch (shtype)
            {
                case 1:
                    ShadingRasterizer.FillFunctionShading(ns, s, m, (int)(node.Alpha * 255 + 0.5), threadID);
                    break;
                case 2:
                    ShadingRasterizer.FillAxialShading(ns, s, m, (int)(node.Alpha * 255 + 0.5), threadID);
                    break;
                case 3:
                    ShadingRasterizer.FillRadialShading(ns, s, m, (int)(node.Alpha * 255 + 0.5), threadID);
                    break;
                case 4:
                    ShadingRasterizer.FillFreeFormShading(ns, s, m, (int)(node.Alpha * 255 + 0.5), threadID);
                    break;
                case 5:
                    ShadingRasterizer.FillLatticeFormShading(ns, s, m, (int)(node.Alpha * 255 + 0.5), threadID);
                    break;
                case 6:
                    break;
                case 7:
                    break;
                default:
                    break;
            }
            // The shaded surface is drawn back at the pixel position its local origin stands for.
            using (AuroraSurface ss = new AuroraSurface(s.Pin(), 0, 0, sfcBounds.Width, sfcBounds.Height, true))
                context.DrawSurface(ss, renderingBounds.X1, renderingBounds.Y1);
            // Unpinned only after the AuroraSurface that uses the pinned buffer has been
            // disposed.
            s.Unpin();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderImage(PdfRenderNode node)
        {
            GraphicImage i = node.DisplayItem as GraphicImage;
            ImageRenderingSurface grs = i.Image as ImageRenderingSurface;
            PdfImageStream stream = grs.VisualImage.ImageStream as PdfImageStream;
            context.SetTransform(node.CTM.M11, node.CTM.M12, node.CTM.M21, node.CTM.M22, node.CTM.TX, node.CTM.TY);
            // Pixel format is chosen by size: a first strip of width * height * 4 bytes is drawn
            // as ARGB. Otherwise, with no palette it is BGR at 3 bytes per pixel, with an 8-bit
            // palette image 1 byte per pixel, and in any other case packed indices.
            if (stream.Strips[0].Length == grs.Width * grs.Height * 4)
            {
                context.DrawArgbImage(stream.Strips[0], (uint)i.Image.Width, (uint)i.Image.Height, -i.Image.Width * 4, node.Alpha);
            }
            else
            {
                if (grs.VisualImage.Palette == null)
                {
                    context.DrawBgrImage(stream.Strips[0], (uint)i.Image.Width, (uint)i.Image.Height, -i.Image.Width * 3, node.Alpha);
                }
                else
                {
                    if (grs.VisualImage.BitsPerComponent == 8) context.DrawPaletteImage(stream.Strips[0], (uint)i.Image.Width, (uint)i.Image.Height, -i.Image.Width, grs.VisualImage.Palette, node.Alpha);
                    else {
                        int bpl;
                        // Bytes per row round up to whole bytes. Example: width 10 gives (10+3)/4
                        // = 3 bytes at 2 bits, (10+1)/2 = 5 at 4 bits, and (10+7)/8 = 2 at any
                        // other depth.
                        switch (grs.VisualImage.BitsPerComponent)
                        {
                            case 2:
                                bpl = (i.Image.Width + 3) / 4;
                                break;
                            case 4:
                                bpl = (i.Image.Width + 1) / 2;
                                break;
                            default:
                                bpl = (i.Image.Width + 7) / 8;
                                break;
                        }
                        context.DrawIndexedImage(stream.Strips[0], (uint)i.Image.Width, (uint)i.Image.Height, -bpl, grs.VisualImage.Palette, (uint)grs.VisualImage.BitsPerComponent, node.Alpha);
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderImageMask(PdfRenderNode node)
        {
            node.ColorSpace.ConvertToRgb(node.Color, 0, buffer, 0, threadID);
            // Two palette entries of four bytes: index 0 is white with fourth byte 0, and index 1
            // is the node's colour with fourth byte 255. Mask bits therefore pick between those
            // two entries.
            byte[] palette = new byte[] { 255, 255, 255, 0, buffer[0], buffer[1], buffer[2], 255 };
            GraphicImage i = node.DisplayItem as GraphicImage;
            ImageRenderingSurface grs = i.Image as ImageRenderingSurface;
            PdfImageStream stream = grs.VisualImage.ImageStream as PdfImageStream;
            context.SetTransform(node.CTM.M11, node.CTM.M12, node.CTM.M21, node.CTM.M22, node.CTM.TX, node.CTM.TY);
            int bpl;
            // Any depth other than 2 or 4, 8 included, takes the one-bit row length.
            switch (grs.VisualImage.BitsPerComponent)
            {
                case 2:
                    bpl = (i.Image.Width + 3) / 4;
                    break;
                case 4:
                    bpl = (i.Image.Width + 1) / 2;
                    break;
                default:
                    bpl = (i.Image.Width + 7) / 8;
                    break;
            }
            context.DrawIndexedImage(stream.Strips[0], (uint)i.Image.Width, (uint)i.Image.Height, -bpl, palette, (uint)grs.VisualImage.BitsPerComponent, node.Alpha);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginPatternTile(PdfRenderNode node)
        {
            // Saves the current context and surface; EndPatternTile pops both to resume drawing on
            // the page.
            patternContextStack.Push(context);
            patternsStack.Push(targetSurface);

            GraphicPattern gp = node.DisplayItem as GraphicPattern;
            PdfMatrix ctm = new Pdf.Graphics.PdfMatrix(rootUserSpaceToPixelSpaceUnits);
            ctm.Multiply(gp.Matrix);
            bool clipped = false;
            double[] result = gp.Bbox;
            // The pattern box goes into page space through the pattern matrix. When its right or
            // top exceeds 110% of the media box's URX or URY (612 gives 673.2), the box is first
            // clipped to the page so the tile does not grow too large.
            result = gp.Matrix.TransformRectangle(result[0], result[1], result[2], result[3]);
            if (result[2] > 1.1 * originalMediaBox.URX || result[3] > 1.1 * originalMediaBox.URY)
            {
                result = gp.GetBboxClippedByPage(originalMediaBox);
                result = gp.Matrix.TransformRectangle(result[0], result[1], result[2], result[3]);
                clipped = true;
            }
            // result is the tile's box in root pixels; b1 is the same box through root times
            // pattern matrix, moved so its corner sits at 0,0.
            result = rootUserSpaceToPixelSpaceUnits.TransformRectangle(result[0], result[1], result[2], result[3]);
            double[] b0 = gp.Bbox;
            if (clipped)
                b0 = gp.GetBboxClippedByPage(originalMediaBox);
            double[] b1 = ctm.TransformRectangle(b0[0], b0[1], b0[2], b0[3]);
            b1[2] -= b1[0]; b1[0] = 0; b1[3] -= b1[1]; b1[1] = 0;
            // ctm1 maps the page-pixel box onto the tile's origin-based box, after the root
            // mapping, so drawing in user space lands inside the tile.
            PdfMatrix ctm1 = GetMappingMatrix(result, b1);
            ctm1.Multiply(rootUserSpaceToPixelSpaceUnits);
            // Tile size is the box size rounded to the nearest pixel.
            int width = (int)(b1[2] - b1[0] + 0.5);
            int height = (int)(b1[3] - b1[1] + 0.5);
            targetSurface = new AuroraSurface(0, 0, width, height);
            context = new AuroraGraphics(targetSurface);
            context.ClipRectangle(0, 0, width, height);
            context.SetPageTransform(ctm1.M11, ctm1.M12, ctm1.M21, ctm1.M22, ctm1.TX, ctm1.TY);
            context.SetViewTransform(rootModelViewInPixels.M11, rootModelViewInPixels.M12 , rootModelViewInPixels.M21, rootModelViewInPixels.M22, rootModelViewInPixels.TX, rootModelViewInPixels.TY);
            // Starts the tile white with a zero fourth component, the reverse of the opaque white
            // from Init.
            context.Clear(1, 1, 1, 0);
            // Until EndPatternTile, every rectangle test and nested Begin call uses the tile's
            // matrix.
            rootUserSpaceToPixelSpaceUnits = ctm1;
        }

        /// <summary>
        /// Builds a scale-and-translate matrix with no rotation that maps box r0 onto box r1 per
        /// axis. Example: r0 x 10..30 and r1 x 0..40 give M11 = (0-40)/(10-30) = 2 and TX = 0 -
        /// 10*2 = -20, so 10 maps to 0 and 30 to 40. A side shorter than 0.001 gets scale 1 instead
        /// of dividing by nearly zero.
        /// </summary>
        PdfMatrix GetMappingMatrix(double[] r0, double[] r1)
        {
            int _x1 = 0;
            int _y1 = 1;
            int _x2 = 2;
            int _y2 = 3;
            Pdf.Graphics.PdfMatrix m = new Pdf.Graphics.PdfMatrix();
            double div = r0[_x1] - r0[_x2];
            m.M11 = Math.Abs(div) < 0.001f ? 1 : (r1[_x1] - r1[_x2]) / div;
            div = r0[_y1] - r0[_y2];
            m.M22 = Math.Abs(div) < 0.001f ? 1 : (r1[_y1] - r1[_y2]) / div;
            m.TX = r1[_x1] - r0[_x1] * m.M11;
            m.TY = r1[_y1] - r0[_y1] * m.M22;
            m.M12 = 0.0;
            m.M21 = 0.0;
            return m;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache)
        {
            GraphicPattern gp = node.DisplayItem as GraphicPattern;
            // Copies the tile pixels into a byte surface that outlives the Aurora surface. It is
            // stored both on the pattern for RenderPattern and in the cache keyed by the pattern.
            PdfBgraByteRenderingSurface s = new PdfBgraByteRenderingSurface(targetSurface.width, targetSurface.height);
            targetSurface.CopyTo(s.Bitmap);
            gp.Tile = s;
            renderingCache[gp] = s;
            // The offscreen context and surface are disposed before the outer ones are popped
            // back. The LIFO stacks let tiles nest.
            context.Dispose();
            targetSurface.Dispose();
            targetSurface = patternsStack.Pop();
            context = patternContextStack.Pop();
            // Reading the page transform back restores the root matrix the outer context was
            // given, undoing ctm1.
            rootUserSpaceToPixelSpaceUnits = context.GetPageTransform();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderPattern(PdfRenderNode node, Dictionary<object, object> renderingCache)
        {
            // DisplayItem is an object array whose element 1 is the pattern. A pattern without a
            // rendered tile draws nothing.
            Object[] parts = node.DisplayItem as Object[];
            GraphicPattern gp = parts[1] as GraphicPattern;
            if (gp == null || gp.Tile == null) return;
            PdfRenderingSurface f = gp.Tile;
            PdfBgraByteRenderingSurface s = f as PdfBgraByteRenderingSurface;
            // A temporary surface gets a copy of the tile, and the pattern built from steps, box
            // and matrix fills the current clip at the node's alpha. Both are disposed as soon as
            // the fill returns.
            using (AuroraSurface t = new AuroraSurface(f.Bounds.X1, f.Bounds.Y1, f.Bounds.X2, f.Bounds.Y2, true))
            {
                t.CopyFrom(s.Bitmap);
                using (AuroraPattern v = new AuroraPattern(t, gp.XStep, gp.YStep, gp.Bbox[0], gp.Bbox[1], gp.Bbox[2], gp.Bbox[3], gp.Matrix.M11, gp.Matrix.M12, gp.Matrix.M21, gp.Matrix.M22, gp.Matrix.TX, gp.Matrix.TY, gp.ArgbFill))
                    context.FillPattern(v, node.Alpha);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginSoftMask(PdfRenderNode node, double sx, double sy)
        {
            // Element 0 of DisplayItem is the soft mask and element 1 its box in the node's space.
            patternsStack.Push(targetSurface);
            patternContextStack.Push(context);
            object[] parts = node.DisplayItem as object[];
            GraphicSoftMask ns = parts[0] as GraphicSoftMask;
            double[] bbox = parts[1] as double[];
            // Corners are sorted first, so a box given in any corner order gives the same
            // rectangle.
            double lleftx = Math.Min(bbox[0], bbox[2]);
            double rightx = Math.Max(bbox[0], bbox[2]);
            double leftty = Math.Min(bbox[1], bbox[3]);
            double rightty = Math.Max(bbox[1], bbox[3]);
            var ll = new PdfPoint(lleftx, leftty);
            var lr = new PdfPoint(rightx, leftty);
            var ul = new PdfPoint(lleftx, rightty);
            var ur = new PdfPoint(rightx, rightty);
            // All four corners go through the CTM and then the root matrix, and their min and max
            // form the pixel box. Rotation can carry any corner to any extreme, so two corners
            // would not be enough.
            ll = node.CTM.TransformPoint(ll);
            lr = node.CTM.TransformPoint(lr);
            ul = node.CTM.TransformPoint(ul);
            ur = node.CTM.TransformPoint(ur);
            ll = rootUserSpaceToPixelSpaceUnits.TransformPoint(ll);
            lr = rootUserSpaceToPixelSpaceUnits.TransformPoint(lr);
            ul = rootUserSpaceToPixelSpaceUnits.TransformPoint(ul);
            ur = rootUserSpaceToPixelSpaceUnits.TransformPoint(ur);
            double lx = Math.Min(Math.Min(ll.X, lr.X), Math.Min(ul.X, ur.X));
            double by = Math.Min(Math.Min(ll.Y, lr.Y), Math.Min(ul.Y, ur.Y));
            double rx1 = Math.Max(Math.Max(ll.X, lr.X), Math.Max(ul.X, ur.X));
            double ry1 = Math.Max(Math.Max(ll.Y, lr.Y), Math.Max(ul.Y, ur.Y));
            BoundingBox bounds = new BoundingBox(lx, by, rx1, ry1);

            BoundingBox clipBounds = new BoundingBox();
            context.GetClipBounds(ref clipBounds.X1, ref clipBounds.Y1, ref clipBounds.X2, ref clipBounds.Y2);
            // GetClipBounds returns x, y, width and height. These lines turn width and height into
            // the right and bottom corners so the box can be intersected.
            clipBounds.X2 = clipBounds.X1 + clipBounds.X2;
            clipBounds.Y2 = clipBounds.Y1 + clipBounds.Y2;
            bounds = BoundingBox.Intersect(bounds, clipBounds);
            // When nothing is visible, a 1x1 surface and a plain GraphicsContext take the
            // drawing, and empty per-thread mask entries are still stored. EndSoftMask and
            // SetSoftMask therefore find an entry for this thread.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                targetSurface = new AuroraSurface(0, 0, 1, 1);
                context = new GraphicsContext();
                ns.SoftMaskSurface[threadID] = new PdfBgraByteRenderingSurface(0, 0);
                ns.SoftMaskBounds[threadID] = new BoundingBox(0, 0, 0, 0);
            }
            else
            {
                PdfBgraByteRenderingSurface sfc = new PdfBgraByteRenderingSurface(bounds.Width, bounds.Height);
                sfc.Bounds.X1 = bounds.X1;
                sfc.Bounds.Y1 = bounds.Y1;
                sfc.Bounds.X2 = bounds.X2;
                sfc.Bounds.Y2 = bounds.Y2;
                targetSurface = new AuroraSurface(sfc.Pin(), 0, 0, bounds.Width, bounds.Height, true);
                context = new AuroraGraphics(targetSurface);
                context.Clear(0, 0, 0, 0);
                // Shifting TX and TY by the box origin makes drawing land on the small surface.
                // Example: bounds.X1 of 200 puts page pixel column 200 at column 0.
                rootUserSpaceToPixelSpaceUnits.TX -= bounds.X1;
                rootUserSpaceToPixelSpaceUnits.TY -= bounds.Y1;
                context.SetPageTransform(rootUserSpaceToPixelSpaceUnits.M11, rootUserSpaceToPixelSpaceUnits.M12, rootUserSpaceToPixelSpaceUnits.M21, rootUserSpaceToPixelSpaceUnits.M22, rootUserSpaceToPixelSpaceUnits.TX, rootUserSpaceToPixelSpaceUnits.TY);
                context.SetViewTransform(rootModelViewInPixels.M11, rootModelViewInPixels.M12, rootModelViewInPixels.M21, rootModelViewInPixels.M22, rootModelViewInPixels.TX, rootModelViewInPixels.TY);
                context.ClipRectangle(0, 0, bounds.Width, bounds.Height);
                ns.SoftMaskSurface[threadID] = sfc;
                ns.SoftMaskBounds[threadID] = bounds;
            }
            // A luminosity mask starts from its backdrop colour, converted through the group
            // colour space or gray when that is null, as an opaque fill over the earlier
            // transparent clear.
            if (ns.Luminosity)
            {
                PdfColorSpace cs = ns.Group.ColorSpace;
                if (cs == null) cs = PdfGrayColorSpace.Instance;
                byte[] b = new byte[3];
                cs.ConvertToRgb(ns.BackdropColor, 0, b, 0, threadID);
                context.Clear(b[0] / 255.0, b[1] / 255.0, b[2] / 255.0, 1.0);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndSoftMask(PdfRenderNode node)
        {
            GraphicSoftMask n = node.DisplayItem as GraphicSoftMask;
            // The outer context and surface are popped first. The offscreen pair is still in the
            // fields and is disposed below.
            GraphicsContext tempContext = patternContextStack.Pop();
            AuroraSurface tempSfc = patternsStack.Pop();
            if (n.SoftMaskSurface != null)
            {
                PdfBgraByteRenderingSurface s1 = n.SoftMaskSurface[threadID] as PdfBgraByteRenderingSurface;
                s1.Unpin();
                PdfGray8RenderingSurface s2 = new PdfGray8RenderingSurface(s1.X, s1.Y, s1.Width, s1.Height);
                if (n.Luminosity)
                {
                    for (int j = 0; j < s2.Bitmap.Length; j++)
                    {
                        // Luminosity is the integer mean of the first three bytes of each 4-byte
                        // pixel, e.g. (200+100+0)/3 = 100. The alpha branch takes the fourth byte
                        // instead.
                        s2.Bitmap[j] = (byte)((s1.Bitmap[4 * j] + s1.Bitmap[4 * j + 1] + s1.Bitmap[4 * j + 2]) / 3);
                    }
                }
                else
                {
                    for (int j = 0; j < s2.Bitmap.Length; j++)
                    {
                        s2.Bitmap[j] = s1.Bitmap[4 * j + 3];
                    }
                }
                if(n.TransferFunction != null)
                {
                    // Results are cached per byte value, so the transfer function runs at most 256
                    // times whatever the mask size. Example: byte 128 gives input 0.50196, and the
                    // output is first component * 255 + 0.5, truncated.
                    var tf = new Dictionary<byte,byte>();
                    byte prev = 0;
                    double[] rgb;
                    PdfFunction f = n.TransferFunction;
                    double[] input = new double[1];
                    for (int j = 0; j < s2.Bitmap.Length; j++)
                    {
                        if (tf.ContainsKey(s2.Bitmap[j])) s2.Bitmap[j] = tf[s2.Bitmap[j]];
                        else 
                        {
                            prev = s2.Bitmap[j];
                            input[0] = s2.Bitmap[j] / 255.0;
                            rgb = f.Calculate(input);
                            s2.Bitmap[j] = (byte)(rgb[0] * 255 + 0.5);
                            tf[prev] = s2.Bitmap[j];
                        }

                    }
                }
                n.SoftMaskSurface[threadID] = s2;
                // The gray surface is built from position and size only, so the pixel box stored
                // in Begin is reattached as its Bounds for SetSoftMask.
                n.SoftMaskSurface[threadID].Bounds = n.SoftMaskBounds[threadID];
            }

            context.Dispose();
            targetSurface.Dispose();
            context = tempContext;
            targetSurface = tempSfc;
            // Restores the root matrix Begin shifted by the mask box origin.
            rootUserSpaceToPixelSpaceUnits = context.GetPageTransform();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSoftMask(PdfRenderNode node)
        {
            GraphicSoftMask n = node.DisplayItem as GraphicSoftMask;
            if (n != null)
            {
                // With no mask or no surfaces the mask is cleared by passing null.
                if (n.SoftMaskSurface != null)
                {
                    // The gray bytes are copied into a temporary Aurora surface placed at the
                    // stored pixel box; that surface is disposed once SetSoftMask returns.
                    PdfGray8RenderingSurface s2 = n.SoftMaskSurface[threadID] as PdfGray8RenderingSurface;
                    using (AuroraSurface a = new AuroraSurface(s2.Bounds.X1, s2.Bounds.Y1, s2.Bounds.X2, s2.Bounds.Y2, false))
                    {
                        a.CopyFrom(s2.Bitmap);
                        context.SetSoftMask(a);
                    }
                    return;
                }
            }
            context.SetSoftMask(null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy)
        {
            patternsStack.Push(targetSurface);
            patternContextStack.Push(context);
            object[] parts = node.DisplayItem as object[];
            PdfTransparencyGroup ns = parts[0] as PdfTransparencyGroup;
            // Element 0 of DisplayItem is the group and element 2 its box; the box becomes a
            // clipped pixel rectangle exactly as in BeginSoftMask.
            double[] bbox = parts[2] as double[];
            double lleftx = Math.Min(bbox[0], bbox[2]);
            double rightx = Math.Max(bbox[0], bbox[2]);
            double leftty = Math.Min(bbox[1], bbox[3]);
            double rightty = Math.Max(bbox[1], bbox[3]);
            var ll = new PdfPoint(lleftx, leftty);
            var lr = new PdfPoint(rightx, leftty);
            var ul = new PdfPoint(lleftx, rightty);
            var ur = new PdfPoint(rightx, rightty);
            ll = node.CTM.TransformPoint(ll);
            lr = node.CTM.TransformPoint(lr);
            ul = node.CTM.TransformPoint(ul);
            ur = node.CTM.TransformPoint(ur);
            ll = rootUserSpaceToPixelSpaceUnits.TransformPoint(ll);
            lr = rootUserSpaceToPixelSpaceUnits.TransformPoint(lr);
            ul = rootUserSpaceToPixelSpaceUnits.TransformPoint(ul);
            ur = rootUserSpaceToPixelSpaceUnits.TransformPoint(ur);
            double lx = Math.Min(Math.Min(ll.X, lr.X), Math.Min(ul.X, ur.X));
            double by = Math.Min(Math.Min(ll.Y, lr.Y), Math.Min(ul.Y, ur.Y));
            double rx1 = Math.Max(Math.Max(ll.X, lr.X), Math.Max(ul.X, ur.X));
            double ry1 = Math.Max(Math.Max(ll.Y, lr.Y), Math.Max(ul.Y, ur.Y));
            BoundingBox bounds = new BoundingBox(lx, by, rx1, ry1);



            BoundingBox clipBounds = new BoundingBox();
            context.GetClipBounds(ref clipBounds.X1, ref clipBounds.Y1, ref clipBounds.X2, ref clipBounds.Y2);
            clipBounds.X2 = clipBounds.X1 + clipBounds.X2;
            clipBounds.Y2 = clipBounds.Y1 + clipBounds.Y2;
            bounds = BoundingBox.Intersect(bounds, clipBounds);
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                targetSurface = new AuroraSurface(0, 0, 1, 1);
                context = new GraphicsContext();
            }
            else
            {
                // A group that is not isolated and uses blend mode 0 builds its surface from the
                // outer target over the same box. Any other group gets its own surface, cleared
                // fully transparent.
                if (!ns.Isolated && node.BlendMode == 0)
                {
                    targetSurface = new AuroraSurface(targetSurface, bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
                }
                else
                {
                    targetSurface = new AuroraSurface(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
                }
                targetSurface.Clear(0, 0);
                context = new AuroraGraphics(targetSurface);
                if (ns.Isolated || node.BlendMode != 0)
                {
                    context.Clear(0, 0, 0, 0);
                }
                // The page transform is shifted by the box origin so group content lands at 0,0 of
                // the group surface.
                rootUserSpaceToPixelSpaceUnits.TX -= bounds.X1;
                rootUserSpaceToPixelSpaceUnits.TY -= bounds.Y1;
                context.SetPageTransform(rootUserSpaceToPixelSpaceUnits.M11, rootUserSpaceToPixelSpaceUnits.M12, rootUserSpaceToPixelSpaceUnits.M21, rootUserSpaceToPixelSpaceUnits.M22, rootUserSpaceToPixelSpaceUnits.TX, rootUserSpaceToPixelSpaceUnits.TY);
                context.SetViewTransform(rootModelViewInPixels.M11, rootModelViewInPixels.M12, rootModelViewInPixels.M21, rootModelViewInPixels.M22, rootModelViewInPixels.TX, rootModelViewInPixels.TY);
                context.ClipRectangle(0, 0, bounds.Width, bounds.Height);
            }
            // The box is stored even in the empty case, so EndTransparencyGroup reads it from the
            // context in either branch.
            context.bounds = bounds;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndTransparencyGroup(PdfRenderNode node)
        {
            // Reads the box stored by BeginTransparencyGroup before the outer context is popped
            // over the current one.
            BoundingBox b = context.bounds as BoundingBox;
            GraphicsContext tempContext = patternContextStack.Pop();
            AuroraSurface tempSfc = patternsStack.Pop();
            targetSurface.Clear(b.X1, b.Y1, b.X2, b.Y2);
            // The group surface is composited onto the outer context at the node's alpha. Only
            // then are the group context and surface disposed and the outer pair restored.
            tempContext.CompositeSurface(targetSurface, node.Alpha);
            context.Dispose();
            targetSurface.Dispose();
            context = tempContext;
            targetSurface = tempSfc;
            rootUserSpaceToPixelSpaceUnits = context.GetPageTransform();
        }
    }
}
