/*
 * Receives the drawing callbacks of a PDF page renderer and writes the page as XAML-like elements
 * to an XmlTextWriter: strokes and fills become path elements, clips become keyed Clip resources
 * followed by an open Canvas.Clip element, and shadings are painted into an ARGB surface. Paths
 * are written in user space and placed through pageMatrix combined with the current CTM. A stack
 * of counters ties clip output to state levels: AllocateBitmap pushes a counter, ChangeActivity
 * increments it, TestVector pops it and closes that many elements. Pattern and soft-mask callbacks
 * replace pageMatrix, and patternMatrixBase holds the value it returns to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Text.RegularExpressions;

using System.Windows;
using System.Windows.Media;

using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.Collections;
using System.ComponentModel;
using MivaFen.Annotations;

namespace SeldaZo
{
    internal partial class ToolboxStream : TeltanexConverter
    {
        /// <summary>
        /// Page size after rotation: width and height swap for quarter turns, matching the axes
        /// pageMatrix produces.
        /// </summary>
        private double pageWidth;
        private double pageHeight;
        /// <summary>
        /// Scratch output for colour conversion; only its first three bytes are read here, as red,
        /// green and blue, and each conversion overwrites them.
        /// </summary>
        private byte[] rgbBuffer;

        /// <summary>
        /// Device-space area, starting as the full page, that bounds shading regions and pattern
        /// tiling; TestVector resets it to the full page.
        /// </summary>
        private PdfVisualRectangle clipBounds;

        private XmlTextWriter writer;
        private PdfRendererSettings settings;
        /// <summary>
        /// One single-element array per level; its int counts elements written open at that level
        /// that must be closed when the level is popped.
        /// </summary>
        private Stack<int[]> openElementStack;
        /// <summary>
        /// Numbers clip resources so each Key is unique within this instance: Clip0, Clip1 and so
        /// on.
        /// </summary>
        private int clipCounter;

        /// <summary>
        /// Maps coordinates already taken through the CTM into output space; replaced while a
        /// pattern cell or a soft-mask group is drawn.
        /// </summary>
        private PdfMatrix pageMatrix;
        /// <summary>
        /// Value UncheckTeltanex restores pageMatrix to and the base for pattern tiling;
        /// PrintDeployment shifts it together with pageMatrix.
        /// </summary>
        private PdfMatrix patternMatrixBase;

        /// <summary>
        /// Join and cap tables are indexed by the enum's numeric value and the fill-rule table by a
        /// shifted flag bit; a value past the end throws IndexOutOfRangeException.
        /// </summary>
        private static string[] LineJoinNames = new string[] { "miter", "round", "bevel" };
        private static string[] LineCapNames = new string[] { "butt", "round", "square" };
        private static string[] FillRuleNames = new string[] { "nonzero", "evenodd" };

        internal ToolboxStream(XmlTextWriter writer, PdfRendererSettings settings, PdfStandardRectangle pageRect, int pageRotation)
            : base(null)
        {
            this.settings = settings;
            this.writer = writer;

            // Any rotation other than 0 and plus or minus 180 swaps the dimensions, including
            // values such as 45.
            if (pageRotation == 0 || pageRotation == 180 || pageRotation == -180)
            {
                this.pageWidth = pageRect.Width;
                this.pageHeight = pageRect.Height;
            }
            else
            {
                this.pageWidth = pageRect.Height;
                this.pageHeight = pageRect.Width;
            }

            // The matrix is built from the unrotated rectangle corners; the rotation is applied
            // inside ClearAssembly.
            this.pageMatrix = ClearAssembly(pageRect.LLX, pageRect.LLY, pageRect.URX, pageRect.URY, pageRotation);
            this.patternMatrixBase = new PdfMatrix(this.pageMatrix);

            this.rgbBuffer = new byte[16 * 1024];

            this.openElementStack = new Stack<int[]>();
            // Bottom counter for elements opened before any level is pushed, and the target Peek
            // finds in ChangeActivity before any push.
            this.openElementStack.Push(new int[1]);
            this.clipCounter = 0;

            this.clipBounds = new PdfVisualRectangle(0, 0, this.pageWidth, this.pageHeight);
        }

        /// <summary>
        /// Builds the page-to-output matrix; every non-default case includes a scale by -1 on one
        /// axis. Each case pairs two equivalent angles, such as 90 and -270.
        /// </summary>
        internal PdfMatrix ClearAssembly(double pageLeft, double pageBottom, double pageRight, double pageTop, int rotate)
        {
            // Both factors stay 1, so the Scale calls below only flip axes and never resize.
            double x = 1;
            double y = 1;

            var result = new PdfMatrix();

            switch (rotate)
            {
                case -270:
                case 90: // clockwise
                    result.Rotate(90.0);
                    result.Scale(x, -y);
                    result.Translate(-pageLeft, -pageBottom);
                    break;

                case -180:
                case 180:
                    result.Scale(-x, y);
                    result.Translate(-pageRight, -pageBottom);
                    break;

                case -90:
                case 270: // counter clockwise
                    result.Rotate(-90.0);
                    result.Scale(x, -y);
                    result.Translate(-pageRight, -pageTop);
                    break;

                case 0:
                    result.Translate(-pageLeft, pageTop);
                    result.Scale(x, -y);
                    break;

                // A rotation outside the eight listed values gets no rotation, flip or
                // translation, leaving the matrix as constructed.
                default:
                    break;
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocateBitmap(PdfRenderingGraphicsState state)
        {
            base.AllocateBitmap(state);
            // Opens a new counter level, so clip elements written from now on are closed by the
            // matching TestVector call and no earlier ones.
            this.openElementStack.Push(new int[1]);
            // Every handler here that reaches its end points managerSet at childWrapper after the
            // base handling has run.
            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestVector(PdfRenderingGraphicsState state)
        {
            base.TestVector(state);

            // Pops the current level and writes one end element per counted open element, closing
            // the Canvas.Clip elements ChangeActivity left open; with an empty stack nothing is
            // closed.
            if (this.openElementStack.Count > 0)
            {
                var info = this.openElementStack.Pop();

                while (info[0] > 0)
                {
                    this.writer.WriteEndElement();
                    info[0]--;
                }
            }

            // Clip bounds go back to the full page, not to a saved earlier value.
            this.clipBounds = new PdfVisualRectangle(0, 0, this.pageWidth, this.pageHeight);

            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveTemplate(PdfRenderingGraphicsState state)
        {
            base.ResolveTemplate(state);
            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditStore(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool stroke)
        {
            // The guard returns before the base call, so with graphics disabled the base handling
            // is skipped along with the output.
            if (!this.settings.RenderGraphics)
                return;

            base.EditStore(path, state, stroke);

            this.managerSet.ColorSpace.ConvertToRgb(this.managerSet.Color, 0, this.rgbBuffer, 0);
            var matrix = new PdfMatrix(this.pageMatrix);

            // Placement lives in RenderTransform while AddStream writes raw coordinates, so the
            // transform must combine the page matrix with the current CTM.
            matrix.Multiply(this.managerSet.CTM);

            writer.WriteStartElement("path");
            writer.WriteAttributeString("Data", AddStream(path));
            // A stroke-only path gets a transparent fill so only its outline shows.
            writer.WriteAttributeString("Fill", "Transparent");
            // Opacity has its own attribute, so the colour always carries alpha FF; RGB 255, 128,
            // 0 gives "#FFFF8000".
            writer.WriteAttributeString("Stroke", "#FF" + string.Format("{0:X2}{1:X2}{2:X2}", this.rgbBuffer[0], this.rgbBuffer[1], this.rgbBuffer[2]));
            writer.WriteAttributeString("StrokeOpacity", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", state.StrokeAlpha));
            writer.WriteAttributeString("StrokeThickness", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", state.LineWidth));
            writer.WriteAttributeString("StrokeEndLineCap", LineCapNames[(int)state.LineCap]);
            writer.WriteAttributeString("StrokeLineJoin", LineJoinNames[(int)state.LineJoin]);

            // Dash attributes appear only for a non-empty pattern; entries are joined by single
            // spaces, so 3 and 2 become "3 2".
            if (state.DashPattern != null && state.DashPattern.Length > 0)
            {
                var dashArray = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", state.DashPattern[0]);

                for (int i = 1; i < state.DashPattern.Length; i++)
                {
                    dashArray += string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0}", state.DashPattern[i]);
                }

                writer.WriteAttributeString("StrokeDashArray", dashArray);
                writer.WriteAttributeString("StrokeDashOffset", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", state.DashPhase));
            }

            writer.WriteAttributeString("RenderTransform", FormatMatrixTransform(matrix));
            writer.WriteEndElement();

            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneStore(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
        {
            // With stroke false the output is gated by RenderGraphics, with stroke true by
            // RenderText; both guards return before the base call.
            if (!this.settings.RenderGraphics && !stroke)
                return;

            if (!this.settings.RenderText && stroke)
                return;

            base.CloneStore(path, state, fillMode, stroke);

            this.managerSet.ColorSpace.ConvertToRgb(this.managerSet.Color, 0, this.rgbBuffer, 0);
            var matrix = new PdfMatrix(this.pageMatrix);

            matrix.Multiply(this.managerSet.CTM);

            writer.WriteStartElement("path");
            writer.WriteAttributeString("Data", AddStream(path));
            // Colour is built as in EditStore, alpha fixed at FF with transparency in FillOpacity.
            writer.WriteAttributeString("Fill", "#FF" + string.Format("{0:X2}{1:X2}{2:X2}", this.rgbBuffer[0], this.rgbBuffer[1], this.rgbBuffer[2]));
            writer.WriteAttributeString("FillOpacity", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", state.FillAlpha));
            // The FillEvenOdd flag bit is shifted down to 0 or 1 to index the table: 0 gives
            // "nonzero" and 1 gives "evenodd".
            writer.WriteAttributeString("FillRule", FillRuleNames[((int)(this.managerSet.Flags & GraphicStateFlags.FillEvenOdd) >> 1) & 1]);
            writer.WriteAttributeString("RenderTransform", FormatMatrixTransform(matrix));
            writer.WriteEndElement();

            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangeActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
        {
            // Only a non-stroke call writes output; a stroke call runs the base handling and
            // resets managerSet.
            base.ChangeActivity(path, state, fillMode, stroke);

            var matrix = new PdfMatrix(this.pageMatrix);

            matrix.Multiply(this.managerSet.CTM);
            string stringPath = AddStream(path);

            if (!stroke)
            {
                // Exactly one element, Canvas.Clip, stays open after this block, so the level's
                // counter grows by one and TestVector closes it when the level ends.
                this.openElementStack.Peek()[0]++;

                // Post-increment gives the first clip the key Clip0.
                string resource = "Clip" + (this.clipCounter++).ToString();

                // The clip geometry is written once as a keyed Clip element holding a path with
                // its fill rule and transform, and both are closed at once.
                writer.WriteStartElement("Clip");
                writer.WriteAttributeString("Key", resource);
                writer.WriteStartElement("path");
                writer.WriteAttributeString("Data", stringPath);
                writer.WriteAttributeString("FillRule", FillRuleNames[((int)(this.managerSet.Flags & GraphicStateFlags.FillEvenOdd) >> 1) & 1]);
                writer.WriteAttributeString("RenderTransform", FormatMatrixTransform(matrix));
                writer.WriteEndElement();
                writer.WriteEndElement();

                // Not closed here: content written after this call nests inside it until
                // TestVector closes it.
                writer.WriteStartElement("Canvas.Clip");
                writer.WriteAttributeString("ClipByKey", "{StaticResource " + resource + "}");
            }

            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildProject(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            base.BuildProject(path, state);
            // This method writes no start element, so nothing is counted for the next restore.

            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveRegistry(GraphicShading shading, PdfRenderingGraphicsState state, bool groupTransparent, bool stroke)
        {
            // Disabled graphics return before the base call; a shading without a colour space
            // returns after it.
            if (!this.settings.RenderGraphics)
                return;

            base.RemoveRegistry(shading, state, groupTransparent, stroke);

            if (shading.ColorSpace == null)
            {
                return;
            }

            var matrix = new PdfMatrix(this.pageMatrix);

            // The shading maps through its own CTM, not managerSet.CTM, before the page matrix.
            matrix.Multiply(shading.CTM);

            // Region initial bounds:
            // Set default region bounds.
            BoundingBox rgn = new BoundingBox((int)this.clipBounds.Left, (int)this.clipBounds.Top,
                (int)(this.clipBounds.Left + this.clipBounds.Width), (int)(this.clipBounds.Top + this.clipBounds.Height));

            // Get optional backdrop color.
            byte[] rgbBack = null;

            // The background is converted only when the shading asks for it; otherwise rgbBack
            // stays null and no backdrop is painted.
            if (shading.UseBackground)
            {
                rgbBack = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, rgbBack, 0);
            }

            // Normalized shading bounds (transformed and intersected with cached Clip, if any)
            if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
            {
                // Only a well-formed Bbox (x0 < x1 and y0 < y1) narrows the region; otherwise the
                // whole clip area is used. An empty intersection ends the call without painting.
                var points = matrix.TransformRectangle(
                    shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);

                var nrmbbox = new BoundingBox(points[0], points[1], points[2], points[3]);

                rgn = BoundingBox.Intersect(rgn, nrmbbox);

                if (rgn.Width == 0 || rgn.Height == 0)
                {
                    return;
                }
            }

            // Shading offset matrix (offset coordinate system origin to Intersect X1,Y1).
            var toOrig = PdfMatrix.TranslatedMatrix(-rgn.X1, -rgn.Y1);

            // Local origin
            var org = toOrig.TransformRectangle(
                (double)rgn.X1, (double)rgn.Y1, (double)rgn.X2, (double)rgn.Y2);

            // Shifting the region by minus its first corner gives a box at the origin with the
            // region's size: a region from (100, 50) to (300, 150) becomes (0, 0) to (200, 100),
            // which sizes the surface.
            var shdbbox = new BoundingBox(org[0], org[1], org[2], org[3]);

            // Region rendering surface.
            var rs = new PdfArgbIntRenderingSurface(shdbbox.Width, shdbbox.Height);
            // toOrig now combines the region offset with the shading-to-page matrix, so shading
            // coordinates land in surface pixels.
            toOrig.Multiply(matrix);

            if (rgbBack != null)
            {
                // -0x1000000 is 0xFF000000 as a signed int, giving alpha FF; red, green and blue
                // sit at bits 16, 8 and 0, so RGB 16, 32, 48 gives 0xFF102030.
                var backdrop = -0x1000000 | rgbBack[0] << 0x10 | rgbBack[1] << 0x08 | rgbBack[2] << 0x00;

                for (int i = 0; i < rs.Bitmap.Length; i++)
                {
                    rs.Bitmap[i] = backdrop;
                }
            }

            // A dictionary without ShadingType yields 0, which matches no case and paints nothing.
            var shadingType = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);

            switch (shadingType)
            {
                // Alpha from 0 to 1 is scaled to 0 to 255 and rounded half up: 0.5 gives 128.
                // Types 6 and 7, and any other value, paint nothing.
                case 1: PageContext.EnableControl(
                    shading, rs, toOrig, (int)(this.managerSet.Alpha * 0xff + 0.5), 0); break;
                case 2: PageContext.ConnectStub(
                    shading, rs, toOrig, (int)(this.managerSet.Alpha * 0xff + 0.5), 0); break;
                case 3: PageContext.ViewIcon(
                    shading, rs, toOrig, (int)(this.managerSet.Alpha * 0xff + 0.5), 0); break;
                case 4: PageContext.TestCondition(
                    shading, rs, toOrig, (int)(this.managerSet.Alpha * 0xff + 0.5), 0); break;
                case 5: PageContext.FindStub(
                    shading, rs, toOrig, (int)(this.managerSet.Alpha * 0xff + 0.5), 0); break;
                case 6: break;
                case 7: break;
                default: break;
            }

            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishAssembly(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // As with the other guards, disabled images skip the base handling too.
            if (!this.settings.RenderImages)
                return;

            base.PublishAssembly(image, state);

            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);

            matrix.Multiply(this.managerSet.CTM);

            ImageRenderingSurface ijsImage = (image.Image as ImageRenderingSurface);
            PdfStream imageDictionary = ijsImage.VisualImage.ImageStream;

            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachNode(GraphicImage image, PdfRenderingGraphicsState state)
        {
            if (!this.settings.RenderImages)
                return;

            base.AttachNode(image, state);

            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);

            matrix.Multiply(this.managerSet.CTM);
            this.managerSet.ColorSpace.ConvertToRgb(this.managerSet.Color, 0, this.rgbBuffer, 0);

            ImageRenderingSurface ijsImage = (image.Image as ImageRenderingSurface);
            PdfStream imageDictionary = ijsImage.VisualImage.ImageStream;

            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenMenuItem(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Redirects drawing into one pattern cell: afterwards pageMatrix maps the cell's Bbox
            // onto a box of the same output size anchored at the origin, until UncheckTeltanex
            // restores patternMatrixBase.
            base.OpenMenuItem(pattern, state);
            var matrix = new PdfMatrix(pattern.Matrix);

            matrix.Multiply(this.pageMatrix);

            var matrixbbox = pattern.Bbox;

            // Transform original Matrix according Y axis inverse.
            var targetBBox = matrix.TransformRectangle(matrixbbox[0], matrixbbox[1], matrixbbox[2], matrixbbox[3]);

            // Change BBox rm LLY and Height (requires inversed Y)
            targetBBox[2] -= targetBBox[0];
            // Rebases the transformed box to the origin while keeping its size: [50, 100, 150,
            // 300] becomes [0, 0, 100, 200].
            targetBBox[0] = 0.0;
            targetBBox[3] -= targetBBox[1];
            targetBBox[1] = 0.0;

            // The Bbox is transformed again, by pattern.Matrix and then pageMatrix as two separate
            // steps, giving the source box ComputePatternMatrix maps onto the rebased one.
            matrixbbox = pattern.Bbox;
            matrixbbox = pattern.Matrix.TransformRectangle(matrixbbox[0], matrixbbox[1], matrixbbox[2], matrixbbox[3]);
            matrixbbox = this.pageMatrix.TransformRectangle(matrixbbox[0], matrixbbox[1], matrixbbox[2], matrixbbox[3]);
            var relation = this.ComputePatternMatrix(matrixbbox, targetBBox);

            // The mapping is combined with the old pageMatrix and installed in its place.
            relation.Multiply(this.pageMatrix);

            this.pageMatrix = relation;
            this.managerSet = this.childWrapper;
        }

        /// <summary>
        /// Calculates the transformation matrix, which maps the pattern to desired rendering space.
        /// </summary>
        /// <param name="oldBBox">[X0,Y0,X1,Y1] the Bbox of the pattern.</param>
        /// <param name="newBBox">[X0,Y0,X1,Y1] the desired area in rendering space.</param>
        /// <returns>The mapping matrix.</returns>
        private PdfMatrix ComputePatternMatrix(double[] oldBBox, double[] newBBox)
        {
            // Builds an axis-aligned scale and offset: M11 is the ratio of new to old width and TX
            // moves old x0 onto new x0, likewise for y. For old [50, 100, 150, 300] and new [0, 0,
            // 100, 200], M11 and M22 are 1, TX is -50 and TY is -100.
            int x0 = 0, y0 = 1, x1 = 2, y1 = 3;

            var matrix = new PdfMatrix();
            // Both differences are x0 minus x1, so their signs cancel in the ratio; a side under
            // 0.001 keeps scale 1 rather than dividing by almost zero.
            var width = oldBBox[x0] - oldBBox[x1];

            matrix.M11 = Math.Abs(width) < 1e-3f ? 1.0 : (newBBox[x0] - newBBox[x1]) / width;

            var height = oldBBox[y0] - oldBBox[y1];

            matrix.M22 = Math.Abs(height) < 1e-3f ? 1.0 : (newBBox[y0] - newBBox[y1]) / height;
            matrix.TX = newBBox[x0] - oldBBox[x0] * matrix.M11;
            matrix.TY = newBBox[y0] - oldBBox[y0] * matrix.M22;
            matrix.M12 = 0.0;
            matrix.M21 = 0.0;

            return matrix;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckTeltanex(GraphicPattern pattern)
        {
            base.UncheckTeltanex(pattern);
            // Restores the base saved before the pattern, or the group-shifted base set by
            // PrintDeployment.
            this.pageMatrix = new PdfMatrix(this.patternMatrixBase);
            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneNetwork(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool strokingPattern)
        {
            if (!this.settings.RenderGraphics)
                return;

            // Works out the range of pattern cells that covers the clip bounds and the pixel size
            // of that tiled area.
            base.CloneNetwork(path, state, matrix, strokingPattern);

            var pattern = strokingPattern ? state.StrokePattern : state.FillPattern;

            // Clip Rectangle.
            var bbox = new BoundingBox((int)this.clipBounds.Left, (int)this.clipBounds.Top,
                (int)(this.clipBounds.Left + this.clipBounds.Width), (int)(this.clipBounds.Top + this.clipBounds.Height));

            // An empty clip area leaves nothing to tile.
            if (bbox.Width <= 0 || bbox.Height <= 0)
                return;

            // Transform matrix = Pattern matrix * Clip matrix
            var patternMatrix = new PdfMatrix(this.patternMatrixBase);

            // Pattern space maps through pattern.Matrix and patternMatrixBase, independent of the
            // current CTM.
            patternMatrix.Multiply(pattern.Matrix);

            // True if pattern bbox == pattern step.
            var normal =
                pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 &&
                pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep;

            // The normal case holds when the Bbox starts at the origin, equals one step, and the
            // matrix only scales or turns by a quarter; tiles then align and integer device
            // arithmetic replaces the general bounds.
            normal = normal && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated());

            var npoints = patternMatrix.TransformRectangle(
                pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            var normX = npoints[2] - npoints[0];
            var normY = npoints[3] - npoints[1];
            var normW = (int)Math.Ceiling(npoints[2] - npoints[0]);
            var normH = (int)Math.Ceiling(npoints[3] - npoints[1]);

            // A cell rounding to zero width or height counts as one pixel, so the divisions by
            // normW and normH get a non-zero size.
            if (normW == 0)
                normW = 1;

            if (normH == 0)
                normH = 1;

            // Inverted matrix
            var invertedMatrix = new PdfMatrix(patternMatrix);

            invertedMatrix.Invert();

            // Inverted screen bounds
            var ctmv = invertedMatrix.TransformRectangle(
                (double)bbox.X1, (double)bbox.Y1, (double)bbox.X2, (double)bbox.Y2);

            // Calculates x0, x1, y0, y1 pattern coordinates to tile. X1,Y1 exclusive (x0 <= x < x1; y0 <= y < y1).
            int tmX0 = (int)Math.Floor((ctmv[0] - pattern.Bbox[2]) / pattern.XStep);
            // Indices span every cell overlapping the clip, the first being the lowest cell whose
            // right edge reaches the clip's left side. For a clip from 0 to 100, Bbox [0, 0, 10,
            // 10] and XStep 10, tmX0 is floor(-10 / 10) = -1 and tmX1 is ceil(100 / 10) = 10.
            int tmX1 = (int)Math.Ceiling((ctmv[2] - pattern.Bbox[0]) / pattern.XStep);
            int tmY0 = (int)Math.Floor((ctmv[1] - pattern.Bbox[3]) / pattern.YStep);
            int tmY1 = (int)Math.Ceiling((ctmv[3] - pattern.Bbox[1]) / pattern.YStep);

            if (normal)
            {
                int tx = (int)Math.Round(patternMatrix.TX);
                int ty = (int)Math.Round(patternMatrix.TY);

                // C# integer division truncates toward zero, so an edge left of the offset lands a
                // cell too far right and the decrement steps back: X1 5, tx 12, normW 10 gives (5
                // - 12) / 10 = 0, then -1.
                tmX0 = (bbox.X1 - tx) / normW;

                if (bbox.X1 < tx)
                    tmX0--;

                tmX1 = (bbox.X2 - tx) / normW;

                // The right and bottom tests use <=, also stepping back when the edge sits exactly
                // on tx or ty.
                if (bbox.X2 <= tx)
                    tmX1--;

                tmY0 = (bbox.Y1 - ty) / normH;

                if (bbox.Y1 < ty)
                    tmY0--;

                tmY1 = (bbox.Y2 - ty) / normH;

                if (bbox.Y2 <= ty)
                    tmY1--;
            }

            // Adjust to oversample
            if ((int)(patternMatrix.TX + tmX0 * normX + 0.5) > bbox.X1)
                tmX0--;

            // If the first cell, rounded to pixels, starts right of or below the clip edge, one
            // more cell is added on that side so those edges stay covered.
            if ((int)(patternMatrix.TY + tmY0 * normY + 0.5) > bbox.Y1)
                tmY0--;

            // Counts include both ends, times the cell size: cells -1 to 10 at 10 pixels give 120.
            int width = (tmX1 - tmX0 + 1) * normW;
            int height = (tmY1 - tmY0 + 1) * normH;

            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintDeployment(double[] bbox, PdfRenderingGraphicsState state)
        {
            // Runs only when state.InsertComponent is set; otherwise neither the base call nor the
            // managerSet reset happens.
            if (state.InsertComponent != null)
            {
                base.PrintDeployment(bbox, state);

                // Group bbox in current CTM coordinate space (after CTM applied).
                object[] gstate = this.managerSet.DisplayItem as object[];
                // DisplayItem is read as an array holding a GraphicSoftMask at index 0 and the
                // group bbox at index 1.
                GraphicSoftMask softMask = gstate[0] as GraphicSoftMask;
                double[] outerBBox = gstate[1] as double[];

                // Apply matrices to bbox.
                double x0 = Math.Min(outerBBox[0], outerBBox[2]), x1 = Math.Max(outerBBox[0], outerBBox[2]),
                    y0 = Math.Min(outerBBox[1], outerBBox[3]), y1 = Math.Max(outerBBox[1], outerBBox[3]);

                // All four corners are transformed because rotation or shear can make any of them
                // the extreme; the axis-aligned hull of the results is the group's output box.
                var p0 = new PdfPoint(x0, y0);
                var p1 = new PdfPoint(x1, y0);
                var p2 = new PdfPoint(x0, y1);
                var p3 = new PdfPoint(x1, y1);

                p0 = this.managerSet.CTM.TransformPoint(p0); p1 = this.managerSet.CTM.TransformPoint(p1);
                p2 = this.managerSet.CTM.TransformPoint(p2); p3 = this.managerSet.CTM.TransformPoint(p3);
                p0 = this.pageMatrix.TransformPoint(p0); p1 = this.pageMatrix.TransformPoint(p1);
                p2 = this.pageMatrix.TransformPoint(p2); p3 = this.pageMatrix.TransformPoint(p3);

                var min4x = Math.Min(Math.Min(p0.X, p1.X), Math.Min(p2.X, p3.X)); var max4x = Math.Max(Math.Max(p0.X, p1.X), Math.Max(p2.X, p3.X));
                var min4y = Math.Min(Math.Min(p0.Y, p1.Y), Math.Min(p2.Y, p3.Y)); var max4y = Math.Max(Math.Max(p0.Y, p1.Y), Math.Max(p2.Y, p3.Y));
                var groupBBox = new BoundingBox(min4x, min4y, max4x, max4y);

                if (groupBBox.Width > 0 && groupBBox.Height > 0)
                {
                    // With a non-empty box, the mask records its integer bounds and the page
                    // matrix shifts so the box's first corner becomes the origin: X1 100 and Y1 40
                    // subtract 100 from TX and 40 from TY.
                    softMask.Bounds = new int[] { groupBBox.X1, groupBBox.Y1, groupBBox.X2, groupBBox.Y2 };

                    this.pageMatrix = new PdfMatrix(this.pageMatrix);
                    this.pageMatrix.TX -= groupBBox.X1;
                    this.pageMatrix.TY -= groupBBox.Y1;

                    // patternMatrixBase follows the shift so patterns inside the group, and
                    // UncheckTeltanex, use the same origin.
                    this.patternMatrixBase = new PdfMatrix(this.pageMatrix);
                }

                if (softMask.Luminosity && softMask.Canvas != null) // A color space corresponding to the contents of the transparency group.
                {
                    var space = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;

                    // A group without its own colour space falls back to gray for the backdrop
                    // conversion.
                    if (space == null)
                        space = new PdfGrayColorSpace();

                    byte[] rgb = new byte[3];
                    space.ConvertToRgb(softMask.BackdropColor, 0, rgb, 0);
                }

                this.managerSet = this.childWrapper;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitReference(PdfRenderingGraphicsState state)
        {
            // Same guard as PrintDeployment: without InsertComponent nothing runs.
            if (state.InsertComponent != null)
            {
                base.ExitReference(state);
                var softMask = state.InsertComponent.Canvas;
                this.managerSet = this.childWrapper;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckFile(PdfRenderingGraphicsState state)
        {
            base.CheckFile(state);
            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertStub(double[] points, double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            // These callbacks write no output; they only run the base handling and reset
            // managerSet.
            base.InsertStub(points, bbox, state, group);
            this.managerSet = this.childWrapper;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseVector(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.IncreaseVector(state, group);
            this.managerSet = this.childWrapper;
        }
    }
}
