/*
 * Draws PDF render nodes (paths, clips, shadings, images, patterns, soft masks and transparency
 * groups) onto an ARGB integer rendering surface through a BitmapGraphics wrapped around that
 * surface's pinned pixels. Init must run before any drawing call: it pins the surface, builds the
 * page-to-device matrix and creates the reusable pen, brush, path and colour buffer. Pattern
 * tiles, soft masks and transparency groups push the current graphics and bitmap onto two parallel
 * stacks and redirect drawing into an offscreen bitmap; the matching End call pops both stacks and
 * restores _directMatrix from the restored graphics' page transform. Release disposes the drawing
 * objects and unpins the surface, and PostProcessRenderingSurface converts the finished pixels
 * from BGRA.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.RenderingSurfaces;
using Mivoza.Graphics.Win.Aurora;

namespace Mivoza.Graphics.Aurora
{
    public class AuroraRenderer : IGraphicRenderer
    {
        /// <summary>
        /// Filled with two entries in the constructor and handed out as-is by Capabilities; the
        /// keys and values come from the string table.
        /// </summary>
        private Dictionary<string, string> _capabilities;

        /// <summary>
        /// Only the capability table and the two offscreen stacks are created here; the graphics,
        /// bitmap, matrices, pen, brush and colour buffer exist only after Init.
        /// </summary>
        public AuroraRenderer()
        {
            _capabilities = new Dictionary<string, string>();
            _capabilities[StringTable.GetString(618)] = StringTable.GetString(643);
            _capabilities[StringTable.GetString(652)] = StringTable.GetString(643);
            _previousDrawings = new Stack<GdiPlusGraphics>();
            _containers = new Stack<Bitmap>();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Dictionary<string, string> Capabilities
        {
            get { return _capabilities;}
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfMatrix GetRenderingMatrix(double llx, double lly, double urx, double ury, int rotation)
        {
            double xFactor = 1;
            double yFactor = 1;

            // Only 0, 90/-270, 180/-180 and 270/-90 are matched; any other value, such as 45 or
            // 360, falls through to the identity matrix.
            switch (rotation)
            {
                case 0:
                    {
                        PdfMatrix matrix = new PdfMatrix();
                        matrix.Translate(-llx, ury);
                        matrix.Scale(xFactor, -yFactor);

                        return matrix;
                    }
                case 90:
                case -270:
                    {
                        PdfMatrix matrix = new PdfMatrix();
                        matrix.Rotate(90);
                        matrix.Scale(xFactor, -yFactor);
                        matrix.Translate(-llx, -lly);

                        return matrix;
                    }
                case 180:
                case -180:
                    {
                        PdfMatrix matrix = new PdfMatrix();
                        matrix.Scale(-xFactor, yFactor);
                        matrix.Translate(-urx, -lly);

                        return matrix;
                    }
                case 270:
                case -90:
                    {
                        PdfMatrix matrix = new PdfMatrix();
                        matrix.Rotate(-90);
                        matrix.Scale(xFactor, -yFactor);
                        matrix.Translate(-urx, -ury);

                        return matrix;
                     }
            }

            return new PdfMatrix();
        }

        /// <summary>
        /// Only width and height size the new surface; x and y are not passed on.
        /// </summary>
        public PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height)
        {
            return new PdfArgbIntRenderingSurface(width, height);
        }

        public PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height)
        {
            return new PdfArgbIntRenderingSurface(surface, x, y, width, height);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Init(PdfRenderingSurface renderingSurface, PdfMatrix renderingMatrix, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid)
        {
            if (renderingSurface.RegisterGroup != 4)
            {
                throw new NotSupportedException(StringTable.GetString(448));
            }

            // Shared scratch for every colour conversion in this class; callers read back only
            // bytes 0 to 2.
            _argbColor = new byte[64 * 1024];
            _backgroundPaint = renderingSurface;
            // The bitmap is built from what Pin returns, so the surface stays pinned until Release
            // calls Unpin.
            _visuals = new Bitmap(renderingSurface.Pin(), renderingSurface.Bounds.X1, renderingSurface.Bounds.Y1, renderingSurface.Bounds.X2, renderingSurface.Bounds.Y2, true);
            _graphics = new BitmapGraphics(_visuals);

            // The initial clip is in device pixels; without one the whole surface, from 0,0 to its
            // width and height, is drawable.
            if (initialClipRectangle != null)
            {
                _graphics.SetClip(initialClipRectangle.X1, initialClipRectangle.Y1, initialClipRectangle.Width, initialClipRectangle.Height);
            }
            else
            {
                _graphics.SetClip(0, 0, renderingSurface.Bounds.Width, renderingSurface.Bounds.Height);
            }

            // The page mapping is combined with the zoom, then shifted so the surface's own corner
            // becomes pixel 0,0: with surface X1 = 200 and page image X1 = 0, TX drops by 200, so
            // page-image column 200 lands in surface column 0.
            PdfMatrix viewMatrix = GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
            viewMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, sy), true);
            viewMatrix.TX -= renderingSurface.Bounds.X1 - pageImageBounds.X1;
            viewMatrix.TY -= renderingSurface.Bounds.Y1 - pageImageBounds.Y1;

            // Two separate copies: _directMatrix is shifted or replaced when an offscreen target
            // is entered and restored on exit, while _originDirectMatrix keeps this view and
            // becomes the view transform of every offscreen graphics.
            _directMatrix = new PdfMatrix(viewMatrix);
            _originDirectMatrix = new PdfMatrix(viewMatrix);

            _graphics.SetPageTransform(viewMatrix.M11, viewMatrix.M12, viewMatrix.M21, viewMatrix.M22, viewMatrix.TX, viewMatrix.TY);
            _graphics.SetViewTransform(_originDirectMatrix.M11, _originDirectMatrix.M12, _originDirectMatrix.M21, _originDirectMatrix.M22, _originDirectMatrix.TX, _originDirectMatrix.TY);
            // The same four-value state that BeginSoftMask fills with backdrop RGB and 1;
            // offscreen masks and groups start from zeros instead.
            _graphics.SetState(1, 1, 1, 1);

            // One path object reused by every stroke, fill and clip; each call overwrites it
            // through PathConverter.Convert.
            _strokePath = new GeometryPath(32, 160);
            // Opaque black placeholders; the pen and brush are reloaded from each node before use.
            _pen = new Pen(new RenderColor(1, 0, 0, 0), 1);
            _brush = new Brush(new RenderColor(1, 0, 0, 0));
            _snapRectanglesToGrid = snapRectanglesToGrid;
            _rotation = rotation;
            _pageBox = pageBox;
            _scaleX = sx;
            _scaleY = sy;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Release()
        {
            _graphics.Dispose();
            _visuals.Dispose();
            _backgroundPaint.Unpin();
            _pen.Dispose();
            _brush.Dispose();
            _strokePath.Dispose();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void PostProcessRenderingSurface()
        {
            ((PdfRenderingSurface)_backgroundPaint).ConvertFromBgra();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IGraphicRenderer Clone()
        {
            return new AuroraRenderer();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetThreadID(int threadID)
        {
            ThreadID = threadID;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SaveGraphicsState(PdfRenderNode node)
        {
            string graphicsStateName = node.DisplayItem as string;
            int stateHash = 0;

            if (graphicsStateName != null)
            {
                stateHash = graphicsStateName.GetHashCode();
            }

            _graphics.Save(stateHash);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void RestoreGraphicsState(PdfRenderNode node)
        {
            string graphicsStateName = node.DisplayItem as string;
            int stateHash = 0;

            if (graphicsStateName != null)
            {
                stateHash = graphicsStateName.GetHashCode();
            }

            _graphics.Restore(stateHash);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetBlendMode(PdfRenderNode node)
        {
            _graphics.SetCompositingMode((int)node.BlendMode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void StrokePath(PdfRenderNode node)
        {
            PathConverter.Convert(node.DisplayItem as GraphicPath, _strokePath);
            node.ColorSpace.ConvertToRgb(node.Color, 0, _argbColor, 0, ThreadID);
            _pen.Load(node.Alpha, _argbColor[0] / 255d, _argbColor[1] / 255d, _argbColor[2] / 255d, node.StrokeCtx.LineWidth, node.StrokeCtx.DashPhase, node.StrokeCtx.DashPattern, (int)node.StrokeCtx.LineCap, (int)node.StrokeCtx.LineJoin, node.StrokeCtx.MiterLimit);
            _graphics.SetTransform(node.CTM.M11, node.CTM.M12, node.CTM.M21, node.CTM.M22, node.CTM.TX, node.CTM.TY);
            _graphics.Stroke(_pen, _strokePath);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ClipStrokePath(PdfRenderNode node)
        {
            PathConverter.Convert(node.DisplayItem as GraphicPath, _strokePath);
            node.ColorSpace.ConvertToRgb(node.Color, 0, _argbColor, 0, ThreadID);
            _pen.Load(node.Alpha, _argbColor[0] / 255d, _argbColor[1] / 255d, _argbColor[2] / 255d, node.StrokeCtx.LineWidth, node.StrokeCtx.DashPhase, node.StrokeCtx.DashPattern, (int)node.StrokeCtx.LineCap, (int)node.StrokeCtx.LineJoin, node.StrokeCtx.MiterLimit);
            _graphics.SetTransform(node.CTM.M11, node.CTM.M12, node.CTM.M21, node.CTM.M22, node.CTM.TX, node.CTM.TY);
            _graphics.Clip(_strokePath, _pen, 0, 0);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void FillPath(PdfRenderNode node)
        {
            // Bit 0 of Flags asks for the path as given; when set it turns off grid snapping
            // further down.
            bool useOriginalPath = ((node.Flags & 1) == 1);
            bool useSimpleFill = false;
            double x1 = 0;
            double y1 = 0;
            double x2 = 0;
            double y2 = 0;

            #region Simple Fill Calculation. Simple Fill is filling rectangles without anti-aliasing.
            // AsRectangle yields null for any non-rectangular path, otherwise x1, y1, x2, y2 in
            // user space.
            double[] rectangle = (node.DisplayItem as GraphicPath).AsRectangle();

            if (rectangle != null)
            {
                useSimpleFill = true;
                x1 = rectangle[0];
                y1 = rectangle[1];
                x2 = rectangle[2];
                y2 = rectangle[3];

                // simplified fill forbidden for rotated paths
                PdfMatrix transformMatrix = new PdfMatrix(_directMatrix);
                // Combining the device mapping with the CTM gives the rectangle's corners in
                // device pixels.
                transformMatrix.Multiply(node.CTM);

                double cx1, cy1;
                double cx2, cy2;
                double cx3, cy3;
                double cx4, cy4;

                transformMatrix.TransformPoint(x1, y1, out cx1, out cy1);
                transformMatrix.TransformPoint(x1, y2, out cx2, out cy2);
                transformMatrix.TransformPoint(x2, y2, out cx3, out cy3);
                transformMatrix.TransformPoint(x2, y1, out cx4, out cy4);

                // The edge from (x1,y1) to (x1,y2) keeps either its device x or its device y only
                // when it stays axis-aligned: unrotated gives cx1 == cx2, a 90 degree turn gives
                // cy1 == cy2, a 30 degree turn makes both differ and disables snapping. The test
                // is exact, so any tiny skew also disables it.
                useSimpleFill = (cx1 == cx2) || (cy1 == cy2); // no rotation
            }
            #endregion

            PathConverter.Convert(node.DisplayItem as GraphicPath, _strokePath);
            node.ColorSpace.ConvertToRgb(node.Color, 0, _argbColor, 0, ThreadID);
            _brush.Load(node.Alpha, _argbColor[0]/255d, _argbColor[1]/255d, _argbColor[2]/255d);
            _graphics.SetTransform(node.CTM.M11, node.CTM.M12, node.CTM.M21, node.CTM.M22, node.CTM.TX, node.CTM.TY);

            // Bit 1 of Flags selects the rule, inverted: Flags = 2 gives (2 & 2) >> 1 = 1, and ~1
            // & 1 = 0; Flags = 0 gives ~0 & 1 = 1.
            uint fillRule = ~((node.Flags & 2) >> 1) & 1;
            // Snapping needs all three: a rectangle that stays axis-aligned, no request for the
            // original path, and snapping enabled in Init.
            int snapToGrid = (!useOriginalPath && useSimpleFill && _snapRectanglesToGrid) ? 1 : 0;

            _graphics.Fill(_brush, _strokePath, (int)fillRule, snapToGrid);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ClipPath(PdfRenderNode node)
        {
            byte useOriginalPath = (byte)(node.Flags & 1);
            double x1 = 0;
            double y1 = 0;
            double x2 = 0;
            double y2 = 0;
            bool useSimpleClip = false;

            #region Simple clip is clipping to rectangles without anti-aliasing.
            if (useOriginalPath == 0)
            {
                double[] rectangle = (node.DisplayItem as GraphicPath).AsRectangle();

                if (rectangle != null)
                {
                    useSimpleClip = true;
                    x1 = rectangle[0];
                    y1 = rectangle[1];
                    x2 = rectangle[2];
                    y2 = rectangle[3];
                }
            }

            if (useSimpleClip)
            {
                // simplified fill forbidden for rotated paths
                PdfMatrix transformMatrix = new PdfMatrix(_directMatrix);
                transformMatrix.Multiply(node.CTM);

                double cx1, cy1;
                double cx2, cy2;
                double cx3, cy3;
                double cx4, cy4;

                transformMatrix.TransformPoint(x1, y1, out cx1, out cy1);
                transformMatrix.TransformPoint(x1, y2, out cx2, out cy2);
                transformMatrix.TransformPoint(x2, y2, out cx3, out cy3);
                transformMatrix.TransformPoint(x2, y1, out cx4, out cy4);

                // Same exact-equality axis test as in FillPath.
                useSimpleClip = (cx1 == cx2) || (cy1 == cy2); // no rotation

                if (useSimpleClip)
                {
                    // Device bounds: minima are truncated by the cast, maxima get 0.5 added before
                    // truncation. Corners at x 10.7 and 50.2 give x1 = 10 and x2 = (int)50.7 = 50,
                    // a 40-pixel-wide clip. The cast truncates toward zero, so -3.4 becomes -3.
                    x1 = (int)Math.Min(Math.Min(cx1, cx2), Math.Min(cx3, cx4));
                    y1 = (int)Math.Min(Math.Min(cy1, cy2), Math.Min(cy3, cy4));
                    x2 = (int)(Math.Max(Math.Max(cx1, cx2), Math.Max(cx3, cx4)) + 0.5);
                    y2 = (int)(Math.Max(Math.Max(cy1, cy2), Math.Max(cy3, cy4)) + 0.5);
                }
            }
            #endregion

            if (useSimpleClip)
            {
                // The values are already device pixels, so no transform is set before this integer
                // clip.
                _graphics.SetClip((int)(x1), (int)(y1), (int)(x2 - x1), (int)(y2 - y1));
            }
            else
            {
                PathConverter.Convert(node.DisplayItem as GraphicPath, _strokePath);
                _graphics.SetTransform(node.CTM.M11, node.CTM.M12, node.CTM.M21, node.CTM.M22, node.CTM.TX, node.CTM.TY);
                // Same inverted bit-1 rule as FillPath, here by XOR with 1: bit set gives 0, clear
                // gives 1. Bit 0 of Flags goes along as the original-path argument.
                _graphics.Clip(_strokePath, null, (byte)((((node.Flags & 2) >> 1) & 1) ^ 1), useOriginalPath);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void FillShading(PdfRenderNode node)
        {
            GraphicShading shading = node.DisplayItem as GraphicShading;

            if (shading.ColorSpace == null)
            {
                return;
            }

            PdfMatrix transformMatrix = new PdfMatrix(_directMatrix);
            transformMatrix.Multiply(shading.CTM);

            int boundsX = 0;
            int boundsY = 0;
            int boundsWidth = 0;
            int boundsHeight = 0;

            // GetClip reports x, y, width and height; an empty clip ends the call before any
            // surface is allocated.
            _graphics.GetClip(ref boundsX, ref boundsY, ref boundsWidth, ref boundsHeight);

            if (boundsWidth == 0 || boundsHeight == 0)
            {
                return;
            }

            BoundingBox boundingBox = new BoundingBox(boundsX, boundsY, boundsX + boundsWidth, boundsY + boundsHeight);

            byte[] background = null;

            // The background is converted to three RGB bytes and painted under the shading further
            // down.
            if (shading.UseBackground)
            {
                background = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0, ThreadID);
            }

            #region Calculate shading bounds
            // Only a bbox with min below max on both axes narrows the area to its device bounds;
            // otherwise the clip alone sets the area. An empty intersection ends the call.
            if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
            {
                double[] shadingBboxTransformed = transformMatrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                BoundingBox tempBbox = new BoundingBox(shadingBboxTransformed[0], shadingBboxTransformed[1], shadingBboxTransformed[2], shadingBboxTransformed[3]);

                boundingBox = BoundingBox.Intersect(boundingBox, tempBbox);

                if (boundingBox.Width == 0 || boundingBox.Height == 0)
                {
                    return;
                }
            }
            #endregion

            // Moves the area to the origin so the offscreen surface is just its size: a clip area
            // from (100,50) to (300,150) gives a 200 by 100 surface.
            PdfMatrix matrix = PdfMatrix.TranslatedMatrix(-boundingBox.X1, -boundingBox.Y1);
            double[] transformRect = matrix.TransformRectangle(boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);
            BoundingBox tempBoundingBox = new BoundingBox(transformRect[0], transformRect[1], transformRect[2], transformRect[3]);

            PdfArgbIntRenderingSurface shadingSurface = new PdfArgbIntRenderingSurface(tempBoundingBox.Width, tempBoundingBox.Height);

            // After this, matrix maps shading space straight into offscreen pixels, which is what
            // the ShadingRenderer calls expect.
            matrix.Multiply(transformMatrix);

            if (background != null)
            {
                // Packs an opaque pixel with alpha in the top byte, then R, G, B: background
                // (255,128,0) gives 0xFFFF8000. unchecked is needed because 0xFF000000 is above
                // int.MaxValue.
                int backgroundRGB = unchecked((int)0xFF000000) + (background[0] << 16) + (background[1] << 8) + (background[2]);

                for (int i = 0; i < shadingSurface.Bitmap.Length; i++)
                {
                    shadingSurface.Bitmap[i] = backgroundRGB;
                }
            }

            // The ShadingType entry, 0 when absent, picks the renderer; any value outside 1 to 5
            // draws no shading, yet the surface, holding only the background if set, is still
            // drawn.
            int shadingType = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);

            switch (shadingType)
            {
                case 1:
                    {
                        // Alpha is rounded to 0-255: 0.5 becomes (int)128.0 = 128.
                        ShadingRenderer.FunctionBased(shading, shadingSurface, matrix, (int)(node.Alpha * 255 + 0.5), ThreadID);
                        break;
                    }
                case 2:
                    {
                        ShadingRenderer.Axial(shading, shadingSurface, matrix, (int)(node.Alpha * 255 + 0.5), ThreadID);
                        break;
                    }
                case 3:
                    {
                        ShadingRenderer.Radial(shading, shadingSurface, matrix, (int)(node.Alpha * 255 + 0.5), ThreadID);
                        break;
                    }
                case 4:
                    {
                        ShadingRenderer.FreeFormTriangle(shading, shadingSurface, matrix, (int)(node.Alpha * 255 + 0.5), ThreadID);
                        break;
                    }
                case 5:
                    {
                        ShadingRenderer.LatticeFormTriangle(shading, shadingSurface, matrix, (int)(node.Alpha * 255 + 0.5), ThreadID);
                        break;
                    }
            }

            // The offscreen pixels are pinned, wrapped and drawn at the area's device corner;
            // Unpin follows only after the wrapping bitmap is disposed.
            using (Bitmap temp = new Bitmap(shadingSurface.Pin(), 0, 0, tempBoundingBox.Width, tempBoundingBox.Height, true))
            {
                _graphics.DrawImage(temp, boundingBox.X1, boundingBox.Y1);
            }

            shadingSurface.Unpin();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void RenderImage(PdfRenderNode node)
        {
            GraphicImage graphicImage = node.DisplayItem as GraphicImage;
            ImageRenderingSurface image = graphicImage.Image as ImageRenderingSurface;
            PdfImageStream stream = image.VisualImage.ImageStream as PdfImageStream;

            _graphics.SetTransform(node.CTM.M11, node.CTM.M12, node.CTM.M21, node.CTM.M22, node.CTM.TX, node.CTM.TY);

            // The ARGB path needs exactly 4 bytes per pixel: a 10 by 2 image takes it only if the
            // first strip holds 80 bytes. The long casts keep the product from overflowing int.
            if (image.Width > 0 && image.Height > 0 && (long)stream.Strips[0].Length == (long)image.Width * image.Height * 4)
            {
                _graphics.BlitARGB(stream.Strips[0], (uint)graphicImage.Image.Width, (uint)graphicImage.Image.Height, -graphicImage.Image.Width * 4, node.Alpha);
            }
            else
            {
                if (image.VisualImage.Palette == null)
                {
                    // 3L makes the row size a long, so width times height times 3 cannot overflow.
                    if (!HasPixelData(stream.Strips[0].Length, 3L * graphicImage.Image.Width, graphicImage.Image.Height))
                    {
                        return;
                    }

                    _graphics.BlitBGR(stream.Strips[0], (uint)graphicImage.Image.Width, (uint)graphicImage.Image.Height, -graphicImage.Image.Width * 3, node.Alpha);
                }
                else if (image.VisualImage.BitsPerComponent == 8)
                {
                    if (!HasPixelData(stream.Strips[0].Length, graphicImage.Image.Width, graphicImage.Image.Height))
                    {
                        return;
                    }

                    // 8-bit palette images use one index byte per pixel, so the row stride equals
                    // the width.
                    _graphics.BlitIndexed(stream.Strips[0], (uint)graphicImage.Image.Width, (uint)graphicImage.Image.Height, -graphicImage.Image.Width, image.VisualImage.Palette, node.Alpha);
                }
                else
                {
                    // Row bytes round up to whole bytes: width 10 needs (10+7)/8 = 2 at 1 bit,
                    // (10+3)/4 = 3 at 2 bits and (10+1)/2 = 5 at 4 bits. The default case covers 1
                    // bit and any other depth.
                    int stride = (graphicImage.Image.Width + 7) / 8;

                    switch (image.VisualImage.BitsPerComponent)
                    {
                        case 2: stride = (graphicImage.Image.Width + 3) / 4; break;
                        case 4: stride = (graphicImage.Image.Width + 1) / 2; break;
                        default: stride = (graphicImage.Image.Width + 7) / 8; break;
                    }

                    if (!HasPixelData(stream.Strips[0].Length, stride, graphicImage.Image.Height))
                    {
                        return;
                    }

                    _graphics.BlitIndexedSubByte(stream.Strips[0], (uint)graphicImage.Image.Width, (uint)graphicImage.Image.Height, -stride, image.VisualImage.Palette, (uint)image.VisualImage.BitsPerComponent, node.Alpha);
                }
            }
        }

        private static bool HasPixelData(long length, long stride, int height)
        {
            return stride > 0 && height > 0 && length >= stride * height;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void RenderImageMask(PdfRenderNode node)
        {
            node.ColorSpace.ConvertToRgb(node.Color, 0, _argbColor, 0, ThreadID);
            byte[] imageMask = new byte[8];
            imageMask[0] = 0xff;
            imageMask[1] = 0xff;
            imageMask[2] = 0xff;
            imageMask[3] = 0x0;
            imageMask[4] = _argbColor[0];
            imageMask[5] = _argbColor[1];
            imageMask[6] = _argbColor[2];
            imageMask[7] = 0xff;


            GraphicImage graphicImage = node.DisplayItem as GraphicImage;
            ImageRenderingSurface image = graphicImage.Image as ImageRenderingSurface;
            PdfImageStream stream = image.VisualImage.ImageStream as PdfImageStream;

            _graphics.SetTransform(node.CTM.M11, node.CTM.M12, node.CTM.M21, node.CTM.M22, node.CTM.TX, node.CTM.TY);

            // Same sub-byte row sizing and length check as the indexed branch of RenderImage.
            int stride = (graphicImage.Image.Width + 7) / 8;

            switch (image.VisualImage.BitsPerComponent)
            {
                case 2: stride = (graphicImage.Image.Width + 3) / 4; break;
                case 4: stride = (graphicImage.Image.Width + 1) / 2; break;
                default: stride = (graphicImage.Image.Width + 7) / 8; break;
            }

            if (!HasPixelData(stream.Strips[0].Length, stride, graphicImage.Image.Height))
            {
                return;
            }

            _graphics.BlitIndexedSubByte(stream.Strips[0], (uint)graphicImage.Image.Width, (uint)graphicImage.Image.Height, -stride, imageMask, (uint)image.VisualImage.BitsPerComponent, node.Alpha);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void BeginPatternTile(PdfRenderNode node)
        {
            _previousDrawings.Push(_graphics);
            _containers.Push(_visuals);

            GraphicPattern pattern = node.DisplayItem as GraphicPattern;

            PdfMatrix matrix = new PdfMatrix(_directMatrix);
            matrix.Multiply(pattern.Matrix);

            bool boundingBoxClipped = false;

            double[] bbox = pattern.Bbox;

            // The tile bbox is mapped into page space, and if its right or top edge passes 110% of
            // the page box it is replaced by the page-clipped bbox. With URX 612 the limit is
            // 673.2, so a tile reaching 700 is clipped.
            bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

            if (bbox[2] > 1.1 * _pageBox.URX || bbox[3] > 1.1 * _pageBox.URY)
            {
                bbox = pattern.GetBboxClippedByPage(_pageBox);
                bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
                boundingBoxClipped = true;
            }

            // The page-space bbox is then carried into device pixels.
            bbox = _directMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

            double[] tb = pattern.Bbox;

            if (boundingBoxClipped)
            {
                tb = pattern.GetBboxClippedByPage(_pageBox);
            }

            // The tile size in device pixels: the transformed box is shifted to the origin, so
            // (40,60,140,110) becomes (0,0,100,50) and the last two entries hold width and height.
            double[] patternBBoxTransformed = matrix.TransformRectangle(tb[0], tb[1], tb[2], tb[3]);

            patternBBoxTransformed[2] = patternBBoxTransformed[2] - patternBBoxTransformed[0];
            patternBBoxTransformed[0] = 0;

            patternBBoxTransformed[3] = patternBBoxTransformed[3] - patternBBoxTransformed[1];
            patternBBoxTransformed[1] = 0;

            // Maps the device bbox onto the tile rectangle; combined with _directMatrix it takes
            // page coordinates straight into tile pixels.
            PdfMatrix tileMatrix = GetMappingMatrix(bbox, patternBBoxTransformed);

            tileMatrix.Multiply(_directMatrix);

            // Rounded to the nearest pixel: 100.4 gives 100 and 100.5 gives 101.
            int width = (int)(patternBBoxTransformed[2] - patternBBoxTransformed[0] + 0.5d);
            int height = (int)(patternBBoxTransformed[3] - patternBBoxTransformed[1] + 0.5d);

            _visuals = new Bitmap(0, 0, width, height);
            _graphics = new BitmapGraphics(_visuals);
            _graphics.SetClip(0, 0, width, height);
            _graphics.SetPageTransform(tileMatrix.M11, tileMatrix.M12, tileMatrix.M21, tileMatrix.M22, tileMatrix.TX, tileMatrix.TY);
            _graphics.SetViewTransform(_originDirectMatrix.M11, _originDirectMatrix.M12, _originDirectMatrix.M21, _originDirectMatrix.M22, _originDirectMatrix.TX, _originDirectMatrix.TY);
            _graphics.SetState(1, 1, 1, 0);
            // Nested masks and groups inside the tile now work in tile pixels; EndPatternTile
            // restores the matrix from the popped graphics' page transform.
            _directMatrix = tileMatrix;
        }

        private PdfMatrix GetMappingMatrix(double[] from, double[] to)
        {
            int llx = 0;
            int lly = 1;
            int urx = 2;
            int ury = 3;

            PdfMatrix resultMatrix = new PdfMatrix();

            double cmpX = from[llx] - from[urx];
            resultMatrix.M11 = Math.Abs(cmpX) < 0.001f ? 1 : (to[llx] - to[urx]) / cmpX;
            double cmpY = from[lly] - from[ury];
            resultMatrix.M22 = Math.Abs(cmpY) < 0.001f ? 1 : (to[lly] - to[ury]) / cmpY;

            resultMatrix.TX = to[llx] - from[llx] * resultMatrix.M11;
            resultMatrix.TY = to[lly] - from[lly] * resultMatrix.M22;
            resultMatrix.M12 = 0;
            resultMatrix.M21 = 0;

            return resultMatrix;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache)
        {
            GraphicPattern pattern = node.DisplayItem as GraphicPattern;

            PdfBgraByteRenderingSurface bitmap = new PdfBgraByteRenderingSurface(_visuals.Width, _visuals.Height);
            _visuals.CopyPixelsTo(bitmap.Bitmap);

            pattern.Tile = bitmap;
            renderingCache[pattern] = bitmap;

            _graphics.Dispose();
            _visuals.Dispose();
            _visuals = _containers.Pop();
            _graphics = _previousDrawings.Pop();
            _directMatrix = _graphics.GetPageTransform();

        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void RenderPattern(PdfRenderNode node, Dictionary<object, object> renderingCache)
        {
            object[] arguments = node.DisplayItem as object[];

            GraphicPattern pattern = arguments[1] as GraphicPattern;

            if (pattern == null || pattern.Tile == null)
            {
                return;
            }

            PdfRenderingSurface tile = pattern.Tile;
            PdfBgraByteRenderingSurface tileBgra = tile as PdfBgraByteRenderingSurface;

            // The tile's BGRA bytes are loaded into a bitmap of the tile's bounds, then repeated
            // using the pattern's step, bbox, matrix and ArgbFill, scaled by the node alpha.
            using (Bitmap bitmap = new Bitmap(tile.Bounds.X1, tile.Bounds.Y1, tile.Bounds.X2, tile.Bounds.Y2, true))
            {
                bitmap.LoadPixels(tileBgra.Bitmap);

                using (TilingDescriptor descriptor = new TilingDescriptor(bitmap, pattern.XStep, pattern.YStep, pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3], pattern.Matrix.M11, pattern.Matrix.M12, pattern.Matrix.M21, pattern.Matrix.M22, pattern.Matrix.TX, pattern.Matrix.TY, pattern.ArgbFill))
                {
                    _graphics.FillTiled(descriptor, node.Alpha);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void BeginSoftMask(PdfRenderNode node, double sx, double sy)
        {
            _containers.Push(_visuals);
            _previousDrawings.Push(_graphics);

            object[] parameter = node.DisplayItem as object[];
            GraphicSoftMask softMask = parameter[0] as GraphicSoftMask;
            double[] bbox = parameter[1] as double[];

            // Taking min and max first makes corner order irrelevant; all four corners go through
            // the CTM and then the device mapping, so a rotated bbox still yields the full device
            // box.
            double minX = Math.Min(bbox[0], bbox[2]); double maxX = Math.Max(bbox[0], bbox[2]);
            double minY = Math.Min(bbox[1], bbox[3]); double maxY = Math.Max(bbox[1], bbox[3]);
            PdfPoint p1 = new PdfPoint(minX, minY);
            PdfPoint p2 = new PdfPoint(maxX, minY);
            PdfPoint p3 = new PdfPoint(minX, maxY);
            PdfPoint p4 = new PdfPoint(maxX, maxY);


            p1 = node.CTM.TransformPoint(p1);
            p2 = node.CTM.TransformPoint(p2);
            p3 = node.CTM.TransformPoint(p3);
            p4 = node.CTM.TransformPoint(p4);

            p1 = _directMatrix.TransformPoint(p1);
            p2 = _directMatrix.TransformPoint(p2);
            p3 = _directMatrix.TransformPoint(p3);
            p4 = _directMatrix.TransformPoint(p4);

            double minBBx = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
            double minBBy = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
            double maxBBx = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
            double maxBBy = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

            BoundingBox pattern = new BoundingBox(minBBx, minBBy, maxBBx, maxBBy);
            BoundingBox clip = new BoundingBox();

            // GetClip writes x, y, width and height into X1, Y1, X2, Y2; the next two lines turn
            // width and height into right and bottom edges: (10,20,300,400) becomes X2 = 310, Y2 =
            // 420.
            _graphics.GetClip(ref clip.X1, ref clip.Y1, ref clip.X2, ref clip.Y2);

            clip.X2 = clip.X1 + clip.X2;
            clip.Y2 = clip.Y1 + clip.Y2;

            pattern = BoundingBox.Intersect(pattern, clip);

            // With no visible area, drawing until EndSoftMask goes to a placeholder graphics on a
            // 1 by 1 bitmap, and this thread's slot gets a 0 by 0 surface and zero bounds.
            if (pattern.Width <= 0 || pattern.Height <= 0)
            {
                    _visuals = new Bitmap(0, 0, 1, 1);
                    _graphics = new GdiPlusGraphics();

                    softMask.SoftMaskSurface[ThreadID] = new PdfBgraByteRenderingSurface(0, 0);
                    softMask.SoftMaskBounds[ThreadID] = new BoundingBox(0, 0, 0, 0);
            }
            else
            {
                // The mask surface matches the visible device box and records that box as its
                // bounds; it stays pinned until EndSoftMask unpins it.
                PdfBgraByteRenderingSurface mask = new PdfBgraByteRenderingSurface(pattern.Width, pattern.Height);
                mask.Bounds.X1 = pattern.X1;
                mask.Bounds.Y1 = pattern.Y1;
                mask.Bounds.X2 = pattern.X2;
                mask.Bounds.Y2 = pattern.Y2;

                _visuals = new Bitmap(mask.Pin(), 0, 0, pattern.Width, pattern.Height, true);
                _graphics = new BitmapGraphics(_visuals);
                _graphics.SetState(0, 0, 0, 0);
                // Shifts the device mapping so device point (X1,Y1) lands on mask pixel 0,0; the
                // change is in place and EndSoftMask restores the matrix from the popped graphics.
                _directMatrix.TX -= pattern.X1;
                _directMatrix.TY -= pattern.Y1;
                _graphics.SetPageTransform(_directMatrix.M11, _directMatrix.M12, _directMatrix.M21, _directMatrix.M22, _directMatrix.TX, _directMatrix.TY);
                _graphics.SetViewTransform(_originDirectMatrix.M11, _originDirectMatrix.M12, _originDirectMatrix.M21, _originDirectMatrix.M22, _originDirectMatrix.TX, _originDirectMatrix.TY);

                _graphics.SetClip(0, 0, pattern.Width, pattern.Height);

                softMask.SoftMaskSurface[ThreadID] = mask;
                softMask.SoftMaskBounds[ThreadID] = pattern;
            }

            // Luminosity masks start from the backdrop colour, converted through the group's
            // colour space or gray when the group has none.
            if (softMask.Luminosity)
            {
                PdfColorSpace colorSpace = softMask.Group.ColorSpace;

                if (colorSpace == null)
                {
                    colorSpace = PdfGrayColorSpace.Instance;
                }

                byte[] backdrop = new byte[3];
                colorSpace.ConvertToRgb(softMask.BackdropColor, 0, backdrop, 0, ThreadID);
                _graphics.SetState(backdrop[0] / 255d, backdrop[1] / 255d, backdrop[2] / 255d, 1d);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void EndSoftMask(PdfRenderNode node)
        {
            GraphicSoftMask softMask = node.DisplayItem as GraphicSoftMask;

            GdiPlusGraphics previousDrawing = _previousDrawings.Pop();
            Bitmap container = _containers.Pop();

            if (softMask.SoftMaskSurface != null)
            {
                PdfBgraByteRenderingSurface colorSurface = softMask.SoftMaskSurface[ThreadID] as PdfBgraByteRenderingSurface;
                colorSurface.Unpin();
                // The gray mask takes the colour surface's position and size, one byte per pixel.
                PdfGray8RenderingSurface maskSurface = new PdfGray8RenderingSurface(colorSurface.X, colorSurface.Y, colorSurface.Width, colorSurface.Height);

                if (softMask.Luminosity)
                {
                    for (int i = 0; i < maskSurface.Bitmap.Length; ++i)
                    {
                        // Luminosity is a plain mean of the first three bytes of each pixel: 30,
                        // 60 and 90 give 60.
                        maskSurface.Bitmap[i] = (byte)((colorSurface.Bitmap[4 * i + 0] + colorSurface.Bitmap[4 * i + 1] + colorSurface.Bitmap[4 * i + 2]) / 3);
                    }
                }
                else
                {
                    for (int i = 0; i < maskSurface.Bitmap.Length; ++i)
                    {
                        // Alpha masks take the fourth byte of each pixel.
                        maskSurface.Bitmap[i] = colorSurface.Bitmap[4 * i + 3];
                    }
                }

                // The transfer function runs once per distinct byte value and results are cached,
                // so there are at most 256 calls. Byte 51 becomes input 0.2; an output of 0.5
                // becomes (byte)(0.5 * 255 + 0.5) = 128.
                if (softMask.TransferFunction != null)
                {
                    Dictionary<byte, byte> remapped = new Dictionary<byte, byte>();
                    byte original = 0;

                    PdfFunction transferFunction = softMask.TransferFunction;
                    double[] input = new double[1];

                    for (int i = 0; i < maskSurface.Bitmap.Length; ++i)
                    {
                        if (remapped.ContainsKey(maskSurface.Bitmap[i]))
                        {
                            maskSurface.Bitmap[i] = remapped[maskSurface.Bitmap[i]];
                        }
                        else
                        {
                            original = maskSurface.Bitmap[i];
                            input[0] = maskSurface.Bitmap[i] / 255d;

                            double[] newValue = transferFunction.Calculate(input);

                            maskSurface.Bitmap[i] = (byte)(newValue[0] * 255 + 0.5);

                            remapped[original] = maskSurface.Bitmap[i];
                        }
                    }
                }

                // The gray surface replaces the BGRA one in this thread's slot and gets the bounds
                // recorded by BeginSoftMask, which SetSoftMask uses to place the mask.
                softMask.SoftMaskSurface[ThreadID] = maskSurface;
                softMask.SoftMaskSurface[ThreadID].Bounds = softMask.SoftMaskBounds[ThreadID];
            }

            _graphics.Dispose();
            _visuals.Dispose();
            _graphics = previousDrawing;
            _visuals = container;

            _directMatrix = _graphics.GetPageTransform();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetSoftMask(PdfRenderNode node)
        {
            GraphicSoftMask transformation = node.DisplayItem as GraphicSoftMask;

            if (transformation != null)
            {
                if (transformation.SoftMaskSurface != null)
                {
                    PdfGray8RenderingSurface maskSurface = transformation.SoftMaskSurface[ThreadID] as PdfGray8RenderingSurface;

                    using (Bitmap softMask = new Bitmap(maskSurface.Bounds.X1, maskSurface.Bounds.Y1, maskSurface.Bounds.X2, maskSurface.Bounds.Y2, false))
                    {
                        softMask.LoadPixels(maskSurface.Bitmap);

                        _graphics.SetMask(softMask);
                    }
                }
                else
                {
                    _graphics.SetMask(null);
                }

            }
            else
            {
                _graphics.SetMask(null);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy)
        {
            _containers.Push(_visuals);
            _previousDrawings.Push(_graphics);

            object[] parameter = node.DisplayItem as object[];
            PdfTransparencyGroup transparencyGroup = parameter[0] as PdfTransparencyGroup;
            double[] bbox = parameter[2] as double[];

            double minX = Math.Min(bbox[0], bbox[2]); double maxX = Math.Max(bbox[0], bbox[2]);
            double minY = Math.Min(bbox[1], bbox[3]); double maxY = Math.Max(bbox[1], bbox[3]);
            PdfPoint p1 = new PdfPoint(minX, minY);
            PdfPoint p2 = new PdfPoint(maxX, minY);
            PdfPoint p3 = new PdfPoint(minX, maxY);
            PdfPoint p4 = new PdfPoint(maxX, maxY);


            p1 = node.CTM.TransformPoint(p1);
            p2 = node.CTM.TransformPoint(p2);
            p3 = node.CTM.TransformPoint(p3);
            p4 = node.CTM.TransformPoint(p4);

            p1 = _directMatrix.TransformPoint(p1);
            p2 = _directMatrix.TransformPoint(p2);
            p3 = _directMatrix.TransformPoint(p3);
            p4 = _directMatrix.TransformPoint(p4);

            double minBBx = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
            double minBBy = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
            double maxBBx = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
            double maxBBy = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

            BoundingBox pattern = new BoundingBox(minBBx, minBBy, maxBBx, maxBBy);
            BoundingBox clip = new BoundingBox();

            _graphics.GetClip(ref clip.X1, ref clip.Y1, ref clip.X2, ref clip.Y2);

            clip.X2 = clip.X1 + clip.X2;
            clip.Y2 = clip.Y1 + clip.Y2;

            pattern = BoundingBox.Intersect(pattern, clip);

            if (pattern.Width <= 0 || pattern.Height <= 0)
            {
                _visuals = new Bitmap(0, 0, 1, 1);
                _graphics = new GdiPlusGraphics();
            }
            else
            {
                // Non-isolated groups in Normal blend mode get a bitmap built from the current
                // bitmap and the group bounds; every other group gets a standalone bitmap with
                // zero state.
                bool useIndependentBitmap = !transparencyGroup.Isolated && node.BlendMode == PdfBlendMode.Normal;

                if (useIndependentBitmap == true)
                {
                    _visuals = new Bitmap(_visuals, pattern.X1, pattern.Y1, pattern.X2, pattern.Y2);
                }
                else
                {
                    _visuals = new Bitmap(pattern.X1, pattern.Y1, pattern.X2, pattern.Y2);
                }

                // Both bitmap kinds are filled with zero before drawing.
                _visuals.Fill(0, 0);

                _graphics = new BitmapGraphics(_visuals);

                if (useIndependentBitmap == false)
                {
                    _graphics.SetState(0, 0, 0, 0);
                }

                _directMatrix.TX -= pattern.X1;
                _directMatrix.TY -= pattern.Y1;
                _graphics.SetPageTransform(_directMatrix.M11, _directMatrix.M12, _directMatrix.M21, _directMatrix.M22, _directMatrix.TX, _directMatrix.TY);

                _graphics.SetViewTransform(_originDirectMatrix.M11, _originDirectMatrix.M12, _originDirectMatrix.M21, _originDirectMatrix.M22, _originDirectMatrix.TX, _originDirectMatrix.TY);

                _graphics.SetClip(0, 0, pattern.Width, pattern.Height);
            }

            // Stored even when empty, because EndTransparencyGroup reads these bounds back to
            // place the group.
            _graphics.Bounds = pattern;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void EndTransparencyGroup(PdfRenderNode node)
        {
            BoundingBox sourceBounds = _graphics.Bounds as BoundingBox;

            GdiPlusGraphics previousDrawing = _previousDrawings.Pop();
            Bitmap container = _containers.Pop();

            _visuals.SetBounds(sourceBounds.X1, sourceBounds.Y1, sourceBounds.X2, sourceBounds.Y2);
            previousDrawing.Composite(_visuals, node.Alpha);

            _graphics.Dispose();
            _visuals.Dispose();
            _graphics = previousDrawing;
            _visuals = container;

            _directMatrix = _graphics.GetPageTransform();
        }

        /// <summary>
        /// Stays 0 until SetThreadID is called.
        /// </summary>
        private int ThreadID;
        /// <summary>
        /// The surface passed to Init, pinned from Init until Release.
        /// </summary>
        private PdfRenderingSurface _backgroundPaint;
        /// <summary>
        /// The current drawing target; swapped with _visuals on every Begin and End call.
        /// </summary>
        private GdiPlusGraphics _graphics;
        private bool _snapRectanglesToGrid;
        private int _rotation;
        /// <summary>
        /// Used by BeginPatternTile to detect and clip oversized tiles.
        /// </summary>
        private PdfStandardRectangle _pageBox;
        private double _scaleX;
        private double _scaleY;


        private Pen _pen;
        private Brush _brush;
        private Bitmap _visuals;
        /// <summary>
        /// Device mapping for the current target; shifted or replaced on entering an offscreen
        /// target and reloaded from the page transform on exit.
        /// </summary>
        private PdfMatrix _directMatrix;
        /// <summary>
        /// The view set by Init, unchanged afterwards and applied as the view transform of every
        /// offscreen graphics.
        /// </summary>
        private PdfMatrix _originDirectMatrix;
        private GeometryPath _strokePath;
        private byte[] _argbColor;

        /// <summary>
        /// Every Begin call pushes both stacks and every End call pops both, so they always have
        /// the same depth.
        /// </summary>
        private Stack<GdiPlusGraphics> _previousDrawings;
        private Stack<Bitmap> _containers;
    }
}
