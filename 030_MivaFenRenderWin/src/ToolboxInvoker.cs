/*
 * Turns a PDF page's rendering callbacks into SVG markup written through an XmlTextWriter. The
 * constructor builds a page matrix from the crop box and rotation. Each override calls the base
 * handler, combines that page matrix with the current transformation, writes path, clipPath or g
 * elements, and then reassigns currentColor from activeUri. Clips and form groups leave a g
 * element open, and a stack of per-save-level counters records them so the matching restore can
 * close them. Pattern and soft-mask handlers replace the page matrix, so later calls use the new
 * one. Path geometry becomes SVG path data through ExtractResource, and matrices become transform
 * strings through SelectVector.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Xml;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Represents a pdf page rendering visitor.
    /// </summary>
    internal class ToolboxInvoker : QueueSettings
    {
        /// <summary>
        /// Page width and height after rotation. The constructor sets them, and RegisterProject
        /// reuses them to rebuild the visible rectangle.
        /// </summary>
        double captionToken, filterPosition;
        /// <summary>
        /// Target buffer for ConvertToRgb. The stroke and fill handlers read only its first three
        /// bytes, as red, green and blue.
        /// </summary>
        byte[] managerPosition;
        /// <summary>
        /// Visible page rectangle from (0,0) to the rotated width and height. The shading and
        /// tiling handlers clip against it, and every restore resets it.
        /// </summary>
        PdfVisualRectangle nextSession;
        /// <summary>
        /// Writer that receives every element. Open and close balance depends on the counter stack,
        /// not on this writer.
        /// </summary>
        XmlTextWriter nextLock;
        PdfRendererSettings reasonAvailable;
        /// <summary>
        /// One counter per save level, each held in a one-element array so the top entry can be
        /// incremented in place through Peek. The bottom counter is pushed in the constructor, and
        /// RegisterProject never pops it.
        /// </summary>
        Stack<int[]> currentUrl;
        /// <summary>
        /// Running number appended to clip ids, so each clipPath written by this instance gets a
        /// distinct id, such as clipPath0 and then clipPath1.
        /// </summary>
        int rootFilter;
        /// <summary>
        /// lastReason is combined with every CTM before output, and the pattern and soft-mask
        /// handlers replace it. propStoreToken is set from it at construction and when a soft mask
        /// shifts it. The tiling handler starts from propStoreToken instead.
        /// </summary>
        PdfMatrix lastReason, propStoreToken;

        /// <summary>
        /// Indexed by (int)gs.LineJoin: 0 is miter, 1 is round, 2 is bevel. Any other value falls
        /// outside the array.
        /// </summary>
        static string[] firstName = new string[] { "miter", "round", "bevel" };
        /// <summary>
        /// Indexed by (int)gs.LineCap: 0 is butt, 1 is round, 2 is square.
        /// </summary>
        static string[] querySet = new string[] { "butt", "round", "square" };

        /// <summary>
        /// Initializes visitor object.
        /// </summary>
        /// <param name="xw">Current xml document.</param>
        /// <param name="rst">Page rendering settings.</param>
        /// <param name="cropBox">CropBox rectangle of page.</param>
        /// <param name="rotate">Current page rotation angle.</param>
        internal ToolboxInvoker(XmlTextWriter xw, PdfRendererSettings rst, PdfStandardRectangle cropBox, int rotate)
        {
            reasonAvailable = rst;
            nextLock = xw;

            // Only 0 and ±180 keep the crop box axes; every other value swaps them. For example, a
            // 612 by 792 crop box rotated 90 gives captionToken 792 and filterPosition 612.
            if (rotate == 0 || rotate == 180 || rotate == -180)
            {
                captionToken = cropBox.Width;
                filterPosition = cropBox.Height;
            }
            else
            {
                captionToken = cropBox.Height;
                filterPosition = cropBox.Width;
            }

            // The crop box corners go into ShowIcon's x, y, width and height parameters, so
            // "width" and "height" there receive URX and URY, not sizes.
            lastReason = ShowIcon(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, rotate);
            // Tiling starts from this matrix, and it changes again only when a soft mask shifts
            // the page matrix.
            propStoreToken = new PdfMatrix(lastReason);
            managerPosition = new byte[16384];
            currentUrl = new Stack<int[]>();
            // Counter for the top level. It is never popped, so a restore without a save cannot
            // empty the stack.
            currentUrl.Push(new int[] { 0 });
            rootFilter = 0;
            // Initial visible area covering the whole rotated page in output units.
            nextSession = new PdfVisualRectangle(0, 0, captionToken, filterPosition);
        }

        /// <summary>
        /// Indexed by bit 1 of currentColor.Flags: 0 gives nonzero and 1 gives evenodd.
        /// </summary>
        static string[] addressDisposed = new string[] { "nonzero", "evenodd" };
        /// <summary>
        /// Builds the matrix from page space to output space. Both offsets are 1, so every scale is
        /// exactly ±1 and each case only flips an axis, rotates or translates. A rotation other
        /// than 0, ±90, ±180 or ±270 matches no case, and the matrix is returned as constructed.
        /// </summary>
        internal PdfMatrix ShowIcon(double x, double y, double width, double height, int rotate)
        {
            double widthRotateOffset = 1;
            double heightRotateOffset = 1;
            PdfMatrix ctm = new PdfMatrix();
            switch (rotate)
            {
                case 0:
                    // For rotation 0, the translation by (-x, height) goes together with a y scale
                    // of -1, which turns PDF's upward y axis into a downward one.
                    ctm.Translate(-x, height);
                    ctm.Scale(1 / widthRotateOffset, -1 / heightRotateOffset);
                    break;
                case 90:
                case -270:
                    ctm.Rotate(90);
                    ctm.Scale(1 / widthRotateOffset, -1 / heightRotateOffset);
                    ctm.Translate(-x, -y);
                    break;
                case 180:
                case -180:
                    // For a half turn, the x axis is flipped instead of y, and the translation
                    // uses the upper-right x.
                    ctm.Scale(-1 / widthRotateOffset, 1 / heightRotateOffset);
                    ctm.Translate(-width, -y);
                    break;
                case 270:
                case -90:
                    // The 270 case rotates the other way from the 90 case, then flips y and
                    // translates by the upper-right corner.
                    ctm.Rotate(-90);
                    ctm.Scale(1 / widthRotateOffset, -1 / heightRotateOffset);
                    ctm.Translate(-width, -height);
                    break;
            }
            return ctm;
        }// CreateRotAdjustedPageMatrix

        /// <summary>
        /// Renders save state operation.
        /// </summary>
        /// <param name="gs">Graphics state.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SavePath(PdfRenderingGraphicsState gs)
        {
            base.SavePath(gs);

            // New counter for this save level. Clips and forms at this level increment it until
            // the matching restore pops it.
            currentUrl.Push(new int[] { 0 });

            // Each handler ends by reassigning the inherited currentColor from activeUri. Handlers
            // that return early skip this step.
            currentColor = activeUri;
        }// SaveState

        /// <summary>
        /// Renders restore state operation.
        /// </summary>
        /// <param name="gs">Graphics state.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterProject(PdfRenderingGraphicsState gs)
        {
            base.RegisterProject(gs);

            // A restore without a matching save finds only the base counter and closes nothing.
            if (currentUrl.Count > 1)
            {
                // Writes one end element per group opened at this level. For example, two clips
                // since the save leave a count of 2, and both g elements are closed.
                var count = currentUrl.Pop();
                while (count[0] > 0)
                {
                    nextLock.WriteEndElement();
                    count[0]--;
                }
            }

            // The visible rectangle goes back to the full page after each restore.
            nextSession = new PdfVisualRectangle(0, 0, captionToken, filterPosition);

            currentColor = activeUri;
        }// RestoreState

        /// <summary>
        /// Renders set graphics state from parameter object.
        /// </summary>
        /// <param name="gs">Graphics state.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatReference(PdfRenderingGraphicsState gs)
        {
            base.FormatReference(gs);

            currentColor = activeUri;
        }// SetParametersGsDictionary

        /// <summary>
        /// Renders path stroke.
        /// </summary>
        /// <param name="path">Path to render.</param>
        /// <param name="gs">Graphics state.</param>
        /// <param name="useBkg">Show background if true, hide else.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterDirectory(GraphicPath path, PdfRenderingGraphicsState gs, bool useBkg)
        {
            // With graphics rendering off, this returns before the base call and before
            // currentColor is reassigned.
            if (!reasonAvailable.RenderGraphics)
                return;

            base.RegisterDirectory(path, gs, useBkg);

            // Writes the RGB form of the current stroke color into the first bytes of
            // managerPosition.
            currentColor.ColorSpace.ConvertToRgb(currentColor.Color, 0, managerPosition, 0);

            // Combines the page matrix with the current CTM. The path data stays in its own space,
            // and this matrix goes into the transform attribute.
            var vctmTemp = new PdfMatrix(lastReason);
            vctmTemp.Multiply(currentColor.CTM);

            nextLock.WriteStartElement("path");
            nextLock.WriteAttributeString("d", ExtractResource(path));
            nextLock.WriteAttributeString("fill", "none");
            // Two hex digits per channel. For example, bytes 255, 128 and 0 give "#FF8000".
            nextLock.WriteAttributeString("stroke", string.Format("#{0:X2}{1:X2}{2:X2}", managerPosition[0], managerPosition[1], managerPosition[2]));
            // Invariant culture keeps the decimal point, so 0.5 is written as "0.5" and not "0,5".
            nextLock.WriteAttributeString("stroke-opacity", string.Format(CultureInfo.InvariantCulture, "{0}", gs.StrokeAlpha));
            nextLock.WriteAttributeString("stroke-width", string.Format(CultureInfo.InvariantCulture, "{0}", gs.LineWidth));
            nextLock.WriteAttributeString("stroke-linecap", querySet[(int)gs.LineCap]);
            nextLock.WriteAttributeString("stroke-linejoin", firstName[(int)gs.LineJoin]);
            // A null or empty dash pattern writes no dash attributes, so the line stays solid. For
            // example, a pattern of {3, 2} with phase 1 gives "3,2" and offset "1".
            if (gs.DashPattern != null && gs.DashPattern.Length > 0)
            {
                var dash = string.Format(CultureInfo.InvariantCulture, "{0}", gs.DashPattern[0]);
                for (int j = 1; j < gs.DashPattern.Length; ++j)
                    dash += string.Format(CultureInfo.InvariantCulture, ",{0}", gs.DashPattern[j]);
                nextLock.WriteAttributeString("stroke-dasharray", dash);
                nextLock.WriteAttributeString("stroke-dashoffset", string.Format(CultureInfo.InvariantCulture, "{0}", gs.DashPhase));
            }
            nextLock.WriteAttributeString("transform", SelectVector(vctmTemp));
            nextLock.WriteEndElement();

            currentColor = activeUri;
        }// StrokePath

        /// <summary>
        /// Renders path fill.
        /// </summary>
        /// <param name="path">Path to render.</param>
        /// <param name="gs">Graphics state.</param>
        /// <param name="fillMode">Fill algorithm.</param>
        /// <param name="isText">Is it a text render mode.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnablePlugin(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isText)
        {
            // Text fills are governed by RenderText, and all other fills by RenderGraphics. A
            // disabled kind returns before any state changes.
            if (!reasonAvailable.RenderGraphics && !isText)
                return;
            if (!reasonAvailable.RenderText && isText)
                return;

            base.EnablePlugin(path, gs, fillMode, isText);

            // Converts the current fill color to RGB in the shared buffer, as the stroke handler
            // does.
            currentColor.ColorSpace.ConvertToRgb(currentColor.Color, 0, managerPosition, 0);

            var vctmTemp = new PdfMatrix(lastReason);
            vctmTemp.Multiply(currentColor.CTM);

            nextLock.WriteStartElement("path");
            nextLock.WriteAttributeString("d", ExtractResource(path));
            nextLock.WriteAttributeString("fill", string.Format("#{0:X2}{1:X2}{2:X2}", managerPosition[0], managerPosition[1], managerPosition[2]));
            nextLock.WriteAttributeString("fill-opacity", string.Format(CultureInfo.InvariantCulture, "{0}", gs.FillAlpha));
            // The fill rule comes from bit 1 of currentColor.Flags. For example, Flags 2 gives (2
            // >> 1) & 1 = 1, which is evenodd, and Flags 0 or 1 gives nonzero.
            nextLock.WriteAttributeString("fill-rule", addressDisposed[((int)currentColor.Flags >> 1) & 1]);
            nextLock.WriteAttributeString("transform", SelectVector(vctmTemp));
            nextLock.WriteEndElement();

            currentColor = activeUri;
        }// FillPath

        /// <summary>
        /// Renders clip.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="gs">Graphics state.</param>
        /// <param name="fillMode">Fill algorithm.</param>
        /// <param name="isText">Is text render mode.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployCondition(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isText)
        {
            base.DeployCondition(path, gs, fillMode, isText);

            var vctmTemp = new PdfMatrix(lastReason);
            vctmTemp.Multiply(currentColor.CTM);

            var clipPath = ExtractResource(path);
            // Text clips produce no output and leave the counter unchanged.
            if (!isText)
            {
                // Counts the g opened below, so the restore for this save level writes its end
                // element.
                currentUrl.Peek()[0]++;
                // The post-increment uses the current number for this clip and advances it for the
                // next one.
                var id = "clipPath" + rootFilter++;
                nextLock.WriteStartElement("clipPath");
                nextLock.WriteAttributeString("id", id);
                nextLock.WriteStartElement("path");
                nextLock.WriteAttributeString("d", clipPath);
                nextLock.WriteAttributeString("clip-rule", addressDisposed[((int)currentColor.Flags >> 1) & 1]);
                nextLock.WriteAttributeString("transform", SelectVector(vctmTemp));
                nextLock.WriteEndElement();
                nextLock.WriteEndElement();
                // This g stays open, so every element written after it nests inside the clip until
                // the restore closes it.
                nextLock.WriteStartElement("g");
                nextLock.WriteAttributeString("clip-path", "url(#" + id + ")");
            }

            currentColor = activeUri;
        }// ClipPath

        /// <summary>
        /// Renders form.
        /// </summary>
        /// <param name="form">Path to render.</param>
        /// <param name="gs">Graphics state.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachLine(GraphicPath form, PdfRenderingGraphicsState gs)
        {
            base.AttachLine(form, gs);

            // Opens a group and raises the element count for the current level, so the next
            // restore calls WriteEndElement once more to close it.
            nextLock.WriteStartElement("g");
            currentUrl.Peek()[0]++;

            currentColor = activeUri;
        }// MaskFormXObject

        /// <summary>
        /// Renders shading on region.
        /// </summary>
        /// <param name="shading">Shading to render.</param>
        /// <param name="gs">Graphics state.</param>
        /// <param name="hasMask">Is there any transparency.</param>
        /// <param name="nonStrokeOnly">If true, only non-stroke shading operator should be present.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreasePath(GraphicShading shading, PdfRenderingGraphicsState gs, bool hasMask, bool nonStrokeOnly)
        {
            // A disabled graphics setting, or a shading with no color space, leaves without
            // drawing or reassigning currentColor.
            if (!reasonAvailable.RenderGraphics)
                return;

            base.IncreasePath(shading, gs, hasMask, nonStrokeOnly);

            if (shading.ColorSpace == null)
                return;

            var rotMatrix = new PdfMatrix(lastReason);
            rotMatrix.Multiply(shading.CTM);

            // Starts from the visible page rectangle, with each edge truncated to an integer.
            var boundaries = new BoundingBox((int)nextSession.Left, (int)nextSession.Top, (int)(nextSession.Left + nextSession.Width), (int)(nextSession.Top + nextSession.Height));

            byte[] background = null;

            if (shading.UseBackground)
            {
                background = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
            }

            // Only a shading bbox with positive width and height narrows the region. Otherwise the
            // whole visible page is used.
            if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
            {
                var rect = rotMatrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                var boundaries1 = new BoundingBox(rect[0], rect[1], rect[2], rect[3]);
                boundaries = BoundingBox.Intersect(boundaries, boundaries1);

                // A shading bbox that does not overlap the visible page ends the call with nothing
                // drawn.
                if (boundaries.Width == 0 || boundaries.Height == 0)
                    return;
            }

            // Moves the region's corner to the origin, so the bbox becomes (0, 0, X2 - X1, Y2 -
            // Y1) and the surface needs only the region's size.
            var translation = PdfMatrix.TranslatedMatrix(-boundaries.X1, -boundaries.Y1);
            var bbox = translation.TransformRectangle(boundaries.X1, boundaries.Y1, boundaries.X2, boundaries.Y2);
            var newBoundingBox = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
            var renderingSurface = new PdfArgbIntRenderingSurface(newBoundingBox.Width, newBoundingBox.Height);

            // From here on, translation combines the shift to the surface origin with the
            // shading's page-space matrix, and each shading routine receives it.
            translation.Multiply(rotMatrix);

            if (background != null)
            {
                // Packs opaque alpha with the background RGB into one ARGB integer. For example,
                // red 255, green 0, blue 0 gives 0xFFFF0000. The unchecked cast is needed because
                // that value is above int.MaxValue.
                var adjustedColor = unchecked((int)(0xff000000 | (((uint)background[0]) << 16) | (((uint)background[1]) << 8) | (uint)background[2]));
                for (int i = 0; i < renderingSurface.Bitmap.Length; ++i)
                    renderingSurface.Bitmap[i] = adjustedColor;
            }

            // ShadingType is read with a default of 0. Types 1 to 5 each go to their own
            // MenuItemLoader routine, and any other value matches no case, so only the background
            // fill, if any, is applied.
            switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
            {
                case 1:
                    // Scales alpha to a byte with rounding. For example, Alpha 0.5 gives 127.5 +
                    // 0.5 = 128.
                    MenuItemLoader.DetachPackage(shading, renderingSurface, translation, (int)(currentColor.Alpha * 255 + 0.5), 0);
                    break;
                case 2:
                    MenuItemLoader.ViewTemplate(shading, renderingSurface, translation, (int)(currentColor.Alpha * 255 + 0.5), 0);
                    break;
                case 3:
                    MenuItemLoader.ProcessWindow(shading, renderingSurface, translation, (int)(currentColor.Alpha * 255 + 0.5), 0);
                    break;
                case 4:
                    MenuItemLoader.BatchBuildTemplate(shading, renderingSurface, translation, (int)(currentColor.Alpha * 255 + 0.5), 0);
                    break;
                case 5:
                    MenuItemLoader.ReplaceFunction(shading, renderingSurface, translation, (int)(currentColor.Alpha * 255 + 0.5), 0);
                    break;
            }

            currentColor = activeUri;
        }// ShadingFill

        /// <summary>
        /// Renders bitmap image.
        /// </summary>
        /// <param name="img">Image to render.</param>
        /// <param name="gs">Graphics state.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveForm(GraphicImage img, PdfRenderingGraphicsState gs)
        {
            // With images turned off, this returns before the base call and without reassigning
            // currentColor.
            if (!reasonAvailable.RenderImages)
                return;

            base.SaveForm(img, gs);

            var vctmTemp = new PdfMatrix(lastReason);
            vctmTemp.Multiply(currentColor.CTM);

            var stream = (img.Image as ImageRenderingSurface).VisualImage.ImageStream;

            currentColor = activeUri;
        }// DrawImage

        /// <summary>
        /// Renders stencil image.
        /// </summary>
        /// <param name="img">Image to render.</param>
        /// <param name="gs">Graphics state.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditView(GraphicImage img, PdfRenderingGraphicsState gs)
        {
            // The stencil handler follows the same rule as the image handler: it returns early
            // when images are off.
            if (!reasonAvailable.RenderImages)
                return;

            base.EditView(img, gs);

            var vctmTemp = new PdfMatrix(lastReason);
            vctmTemp.Multiply(currentColor.CTM);

            // Converts the stencil's paint color into the shared RGB buffer.
            currentColor.ColorSpace.ConvertToRgb(currentColor.Color, 0, managerPosition, 0);

            var stream = (img.Image as ImageRenderingSurface).VisualImage.ImageStream;

            currentColor = activeUri;
        }// DrawStencil

        /// <summary>
        /// Renders pattern.
        /// </summary>
        /// <param name="pattern">Pattern to render.</param>
        /// <param name="gs">Graphics state.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectPartition(GraphicPattern pattern, PdfRenderingGraphicsState gs)
        {
            base.ConnectPartition(pattern, gs);

            // Maps the pattern bbox through the pattern matrix together with the page matrix,
            // giving its extent in output units.
            var vctmTemp = new PdfMatrix(pattern.Matrix);
            vctmTemp.Multiply(lastReason);

            var bbox = pattern.Bbox;
            var phBbox = vctmTemp.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

            // Turns the corners into a width and height anchored at the origin. For example, (10,
            // 20, 60, 80) becomes (0, 0, 50, 60).
            phBbox[2] -= phBbox[0];
            phBbox[3] -= phBbox[1];
            phBbox[0] = phBbox[1] = 0;

            bbox = pattern.Bbox;
            // Maps the same bbox again, first through the pattern matrix and then through the page
            // matrix as two separate steps. SelectControl receives this result as its source box.
            bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            bbox = lastReason.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

            var adjustmentMatrix = SelectControl(bbox, phBbox);
            adjustmentMatrix.Multiply(lastReason);

            // Replaces the page matrix, so every later handler that starts from lastReason draws
            // in the adjusted space. propStoreToken is not changed here.
            lastReason = adjustmentMatrix;

            currentColor = activeUri;
        }// PreparePattern

        /// <summary>
        /// Returns a scale-and-translate matrix that maps the corners of bbox1 onto the corners of
        /// phBbox. For example, bbox1 (10, 20, 60, 80) and phBbox (0, 0, 100, 120) give M11 = -100
        /// / -50 = 2, M22 = -120 / -60 = 2, TX = 0 - 10 * 2 = -20 and TY = 0 - 20 * 2 = -40, so
        /// (10, 20) goes to (0, 0) and (60, 80) goes to (100, 120).
        /// </summary>
        PdfMatrix SelectControl(double[] bbox1, double[] phBbox)
        {
            int x_min = 0, y_min = 1, x_max = 2, y_max = 3;

            var result = new PdfMatrix();

            var width = bbox1[x_min] - bbox1[x_max];
            // If the source width is below 0.001 in magnitude, the scale is set to 1 so the code
            // never divides by a near-zero span. The height gets the same guard.
            result.M11 = (Math.Abs(width) < 1E-3f) ? 1 : (phBbox[x_min] - phBbox[x_max]) / width;

            var height = bbox1[y_min] - bbox1[y_max];
            result.M22 = (Math.Abs(height) < 1E-3f) ? 1 : (phBbox[y_min] - phBbox[y_max]) / height;

            result.TX = phBbox[x_min] - bbox1[x_min] * result.M11;
            result.TY = phBbox[y_min] - bbox1[y_min] * result.M22;

            // No rotation or shear: the result only scales each axis and translates.
            result.M12 = 0;
            result.M21 = 0;

            return result;
        }// AdjustmentMatrix

        /// <summary>
        /// Finishes use of pattern matrix.
        /// </summary>
        /// <param name="pattern">Pattern to render.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertProject(GraphicPattern pattern)
        {
            base.InsertProject(pattern);

            currentColor = activeUri;
        }// FinishMatrix

        /// <summary>
        /// Renders simple glyphs set.
        /// </summary>
        /// <param name="path">Glyph set path.</param>
        /// <param name="gs">Graphics state.</param>
        /// <param name="patternCTM">Pattern matrix.</param>
        /// <param name="isStroke">Painting state.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteDevice(GraphicPath path, PdfRenderingGraphicsState gs, PdfMatrix patternCTM, bool isStroke)
        {
            // Returns early when graphics are off, and also below when the visible rectangle is
            // empty.
            if (!reasonAvailable.RenderGraphics)
                return;

            base.DeleteDevice(path, gs, patternCTM, isStroke);

            // Tiles with the stroke pattern for stroke operations and with the fill pattern
            // otherwise.
            var fillPattern = isStroke ? gs.StrokePattern : gs.FillPattern;
            var mask = new BoundingBox((int)nextSession.Left, (int)nextSession.Top, (int)(nextSession.Left + nextSession.Width), (int)(nextSession.Top + nextSession.Height));

            if (mask.Width <= 0 || mask.Height <= 0)
                return;

            var combinedMatrix = new PdfMatrix(propStoreToken);
            combinedMatrix.Multiply(fillPattern.Matrix);
            // Integer tiling applies only when the pattern bbox is exactly one step cell at the
            // origin and the combined matrix is scale-only or rotated by 90 degrees.
            var scaleTiling = fillPattern.Bbox[0] == 0 && fillPattern.Bbox[1] == 0 && fillPattern.Bbox[2] == fillPattern.XStep && fillPattern.Bbox[3] == fillPattern.YStep &&
                              (combinedMatrix.IsScaled() || combinedMatrix.Is90Rotated());

            var boundCTM = combinedMatrix.TransformRectangle(fillPattern.Bbox[0], fillPattern.Bbox[1], fillPattern.Bbox[2], fillPattern.Bbox[3]);
            var width = boundCTM[2] - boundCTM[0];
            var height = boundCTM[3] - boundCTM[1];

            var widthRound = (int)Math.Ceiling((boundCTM[2] - boundCTM[0]));
            var heightRound = (int)Math.Ceiling((boundCTM[3] - boundCTM[1]));

            // A tile that rounds to zero pixels is treated as one pixel wide or high, which keeps
            // the integer divisions below from dividing by zero. For example, a width of 0.4
            // rounds up to 1, and a width of 0 is set to 1.
            if (widthRound == 0)
                widthRound = 1;
            if (heightRound == 0)
                heightRound = 1;

            var invertedCombined = new PdfMatrix(combinedMatrix);
            invertedCombined.Invert();
            // Maps the visible rectangle back into pattern space to find which tile indices can
            // overlap it.
            var matrix = invertedCombined.TransformRectangle(mask.X1, mask.Y1, mask.X2, mask.Y2);

            // The first tile index is the lowest step whose cell can still reach the mask's left
            // edge, and the last is the highest step whose cell starts before its right edge. The
            // same holds vertically.
            var xBegin = (int)Math.Floor((matrix[0] - fillPattern.Bbox[2]) / fillPattern.XStep);
            var xEnd = (int)Math.Ceiling((matrix[2] - fillPattern.Bbox[0]) / fillPattern.XStep);

            var yBegin = (int)Math.Floor((matrix[1] - fillPattern.Bbox[3]) / fillPattern.YStep);
            var yEnd = (int)Math.Ceiling((matrix[3] - fillPattern.Bbox[1]) / fillPattern.YStep);

            if (scaleTiling)
            {
                var squrOffsetX = (int)Math.Round(combinedMatrix.TX);
                var squrOffsetY = (int)Math.Round(combinedMatrix.TY);

                // C# integer division truncates toward zero, so the decrement makes it act as a
                // floor. For example, X1 = -5 with offset 0 and tile width 10 gives -5 / 10 = 0,
                // which is then decremented to -1.
                xBegin = (mask.X1 - squrOffsetX) / widthRound;
                if (mask.X1 < squrOffsetX) xBegin--;
                xEnd = (mask.X2 - squrOffsetX) / widthRound;
                // The end index uses <=, so an edge exactly at the offset also steps back. For
                // example, X2 = 0 with offset 0 gives 0, then -1.
                if (mask.X2 <= squrOffsetX) xEnd--;

                yBegin = (mask.Y1 - squrOffsetY) / heightRound;
                if (mask.Y1 < squrOffsetY) yBegin--;
                yEnd = (mask.Y2 - squrOffsetY) / heightRound;
                if (mask.Y2 <= squrOffsetY) yEnd--;
            }

            // If the first tile's rounded start lies past the mask's edge, one more tile is
            // included before it.
            if ((int)(combinedMatrix.TX + xBegin * width + 0.5) > mask.X1) xBegin--;
            if ((int)(combinedMatrix.TY + yBegin * height + 0.5) > mask.Y1) yBegin--;

            int width1 = ((xEnd - xBegin + 1) * widthRound);
            int height1 = ((yEnd - yBegin + 1) * heightRound);

            currentColor = activeUri;
        }// RenderGlyphDictionary

        /// <summary>
        /// Sets soft mask for group.
        /// </summary>
        /// <param name="resourceKey">Resource key.</param>
        /// <param name="gs">Graphics state.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveResource(double[] resourceKey, PdfRenderingGraphicsState gs)
        {
            // Without a soft mask in the graphics state, nothing runs here, not even the base call
            // or the currentColor reset.
            if (gs.DisposeMenuItem != null)
            {
                base.SaveResource(resourceKey, gs);

                // DisplayItem carries the soft mask at index 0 and its bbox array at index 1.
                var dataTemp = currentColor.DisplayItem as object[];

                var groupSoftMask = dataTemp[0] as GraphicSoftMask;
                var bbox = dataTemp[1] as double[];

                // Orders each pair of corners, so a bbox given in reverse order still gives x1 <=
                // x2 and y1 <= y2.
                var x1 = Math.Min(bbox[0], bbox[2]);
                var x2 = Math.Max(bbox[0], bbox[2]);
                var y1 = Math.Min(bbox[1], bbox[3]);
                var y2 = Math.Max(bbox[1], bbox[3]);

                var ll = new PdfPoint(x1, y1);
                var lr = new PdfPoint(x2, y1);
                var ul = new PdfPoint(x1, y2);
                var ur = new PdfPoint(x2, y2);

                // All four corners go through the CTM and then through the page matrix, because
                // after a rotation any corner can become the extreme one.
                ll = currentColor.CTM.TransformPoint(ll);
                lr = currentColor.CTM.TransformPoint(lr);
                ul = currentColor.CTM.TransformPoint(ul);
                ur = currentColor.CTM.TransformPoint(ur);

                ll = lastReason.TransformPoint(ll);
                lr = lastReason.TransformPoint(lr);
                ul = lastReason.TransformPoint(ul);
                ur = lastReason.TransformPoint(ur);

                var rectx1 = Math.Min(Math.Min(ll.X, lr.X), Math.Min(ul.X, ur.X));
                var recty1 = Math.Min(Math.Min(ll.Y, lr.Y), Math.Min(ul.Y, ur.Y));
                var rectx2 = Math.Max(Math.Max(ll.X, lr.X), Math.Max(ul.X, ur.X));
                var recty2 = Math.Max(Math.Max(ll.Y, lr.Y), Math.Max(ul.Y, ur.Y));

                var rect = new BoundingBox(rectx1, recty1, rectx2, recty2);

                // A box with positive area becomes the mask bounds. The page matrix is then
                // shifted so the box's corner lands on the origin. For example, X1 = 40 and Y1 =
                // 30 lower TX by 40 and TY by 30. propStoreToken follows the shift.
                if (rect.Width > 0 && rect.Height > 0)
                {
                    groupSoftMask.Bounds = new int[] { rect.X1, rect.Y1, rect.X2, rect.Y2 };
                    lastReason = new PdfMatrix(lastReason);
                    lastReason.TX -= rect.X1;
                    lastReason.TY -= rect.Y1;
                    propStoreToken = new PdfMatrix(lastReason);
                }
                // For a luminosity mask with a canvas, the backdrop color is converted through the
                // group's color space, or through gray when the group has none.
                if (groupSoftMask.Luminosity)
                    if (groupSoftMask.Canvas != null)
                    {
                        var bgcs = (groupSoftMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
                        if (bgcs == null)
                            bgcs = new PdfGrayColorSpace();

                        byte[] bbackdrop = new byte[3];
                        bgcs.ConvertToRgb(groupSoftMask.BackdropColor, 0, bbackdrop, 0);
                    }

                currentColor = activeUri;
            }
        }// SetSoftMask

        /// <summary>
        /// Sets last soft mask.
        /// </summary>
        /// <param name="gs">Graphics state.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterStore(PdfRenderingGraphicsState gs)
        {
            // Like SaveResource, this does nothing, not even the base call, when the graphics
            // state has no soft mask.
            if (gs.DisposeMenuItem != null)
            {
                base.RegisterStore(gs);

                var object1 = gs.DisposeMenuItem.Canvas;

                currentColor = activeUri;
            }
        }// DrawUnColoredPattern

        /// <summary>
        /// Renders with pdf-function shading.
        /// </summary>
        /// <param name="gs">Graphics state.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyPage(PdfRenderingGraphicsState gs)
        {
            base.CopyPage(gs);

            currentColor = activeUri;
        }// ApplyFunctionShading

        /// <summary>
        /// Renders group.
        /// </summary>
        /// <param name="bbox">Group bounding box.</param>
        /// <param name="matrix">Group matrix.</param>
        /// <param name="gs">Graphics state.</param>
        /// <param name="group">Group dictionary information.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplacePackage(double[] bbox, double[] matrix, PdfRenderingGraphicsState gs, PdfTransparencyGroup group)
        {
            base.ReplacePackage(bbox, matrix, gs, group);

            currentColor = activeUri;
        }// DrawTransparencyGroup

        /// <summary>
        /// Called when some drawing operations ended.
        /// </summary>
        /// <param name="gs">Renderer graphics state.</param>
        /// <param name="group">Group dictionary, if exist.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitDirectory(PdfRenderingGraphicsState gs, PdfTransparencyGroup group)
        {
            base.SplitDirectory(gs, group);

            currentColor = activeUri;
        }// EShFill

        /// <summary>
        /// Creates toolkit path from pdf data.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <returns>Path to render.</returns>
        internal static string ExtractResource(GraphicPath path)
        {
            // Tracks the current point so command 4 can use it as its first control point.
            double lastx = 0, lasty = 0;

            StringBuilder builder = new StringBuilder();

            // Walks the linked list from path.Start to the end. Commands are appended without
            // separators, because each command letter delimits the next. An empty path gives "".
            for (var i = path.Start; i != null; i = i.Next)
                switch (i.ItemCommand)
                {
                    case 1: // move to
                        var cx = i.Points[0];
                        var cy = i.Points[1];
                        // Invariant culture writes 1.5 as "1.5". A comma decimal would be read as
                        // two separate numbers in path data.
                        builder.AppendFormat(CultureInfo.InvariantCulture, "M{0},{1}", cx, cy);
                        lastx = cx;
                        lasty = cy;
                        break;

                    case 2: // line to
                        cx = i.Points[0];
                        cy = i.Points[1];
                        builder.AppendFormat(CultureInfo.InvariantCulture, "L{0},{1}", cx, cy);
                        lastx = cx;
                        lasty = cy;
                        break;

                    case 3: // bezier
                        var x1 = i.Points[0];
                        var y1 = i.Points[1];
                        var x2 = i.Points[2];
                        var y2 = i.Points[3];
                        var x3 = i.Points[4];
                        var y3 = i.Points[5];
                        builder.AppendFormat(CultureInfo.InvariantCulture, "C{0},{1} {2},{3} {4},{5}", x1, y1, x2, y2, x3, y3);
                        lastx = x3;
                        lasty = y3;
                        break;

                    // Written as a full cubic whose first control point is the previous end point,
                    // for example "C10,0 20,5 30,5" after an end at (10,0).
                    case 4: // bezier from current point
                        x1 = i.Points[0];
                        y1 = i.Points[1];
                        x2 = i.Points[2];
                        y2 = i.Points[3];
                        builder.AppendFormat(CultureInfo.InvariantCulture, "C{0},{1} {2},{3} {4},{5}", lastx, lasty, x1, y1, x2, y2);
                        lastx = x2;
                        lasty = y2;
                        break;

                    // Written as a full cubic whose second control point repeats the end point.
                    case 5: // bezier to end point
                        x1 = i.Points[0];
                        y1 = i.Points[1];
                        x2 = i.Points[2];
                        y2 = i.Points[3];
                        builder.AppendFormat(CultureInfo.InvariantCulture, "C{0},{1} {2},{3} {4},{5}", x1, y1, x2, y2, x2, y2);
                        lastx = x2;
                        lasty = y2;
                        break;

                    // Closes the subpath. lastx and lasty are left unchanged, and unknown command
                    // codes are skipped without output.
                    case 6: // close path
                        builder.Append("Z");
                        break;
                }

            return builder.ToString();
        }// CreatePath

        /// <summary>
        /// Writes the six matrix values in SVG matrix(a,b,c,d,e,f) order. For example, a pure
        /// translation by (5,7) gives "matrix(1,0,0,1,5,7)".
        /// </summary>
        static string SelectVector(PdfMatrix matrix)
        {
            return string.Format(CultureInfo.InvariantCulture, "matrix({0},{1},{2},{3},{4},{5})",
                matrix.M11, matrix.M12,
                matrix.M21, matrix.M22,
                matrix.TX, matrix.TY);
        }// Matrix
    }
}
