/*
 * Turns a stream of PDF rendering callbacks into SVG elements written straight to an
 * XmlTextWriter. Strokes, fills and clips become path elements whose d attribute holds user-space
 * coordinates, with a transform attribute that combines the page matrix with the current CTM. The
 * page matrix starts from the page box and rotation and is replaced while patterns and soft masks
 * are active. Each clip or group callback opens a g element that stays open and is counted on a
 * stack of one-element counters. Every InsertConfig pushes a counter and every ProcessTemplate
 * pops one and closes that many elements, so the two calls must pair for the XML to nest
 * correctly.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// SVG document produced by Mivoza PDF renderer. This object can be used to write SVG into an XML writer.
    /// </summary>
    internal class AspectType : OptionsManager
    {
        /// <summary>
        /// Output width, swapped with height for every rotation other than 0, 180 and -180.
        /// </summary>
        private double pageWidth;
        private double pageHeight;
        /// <summary>
        /// Scratch target for ConvertToRgb; only the first three bytes (R, G, B) are read back
        /// here.
        /// </summary>
        private byte[] colorBuffer;
        /// <summary>
        /// Current clip in page units, truncated to whole numbers when shading and pattern code
        /// build a BoundingBox from it.
        /// </summary>
        private PdfVisualRectangle clipRectangle;
        private XmlTextWriter writer;
        private PdfRendererSettings settings;
        /// <summary>
        /// Each entry is an int[1] counting the g elements opened since the matching push; an array
        /// is used so Peek()[0]++ can change the count in place.
        /// </summary>
        private System.Collections.Generic.Stack<int[]> groupDepths;
        /// <summary>
        /// Appended to "clipPath" to give each clip definition a distinct id within one writer,
        /// e.g. clipPath0, clipPath1.
        /// </summary>
        private int clipCounter;
        /// <summary>
        /// Replaced by NavigateDisk and DetachQueue; every emitted transform starts from whatever
        /// value this holds at that moment.
        /// </summary>
        private PdfMatrix pageMatrix;
        /// <summary>
        /// Copy of the page matrix used by FormatFile, so tile placement is unaffected by
        /// NavigateDisk; DetachQueue resets it to its shifted matrix.
        /// </summary>
        private PdfMatrix initialPageMatrix;

        /// <summary>
        /// Passes null to the base constructor; the rotation decides both the output size and the
        /// matrix built by HideSelection.
        /// </summary>
        internal AspectType(XmlTextWriter writer, PdfRendererSettings settings, PdfStandardRectangle pageBox, int rotation)
            : base(null)
        {
            this.settings = settings;
            this.writer = writer;

            // Only 0 and ±180 keep the box's own width and height; any other value, including 90
            // or an unexpected 45, swaps them.
            if (rotation == 0 || rotation == 180 || rotation == -180)
            {
                this.pageWidth = pageBox.Width;
                this.pageHeight = pageBox.Height;
            }
            else
            {
                this.pageWidth = pageBox.Height;
                this.pageHeight = pageBox.Width;
            }

            this.pageMatrix = HideSelection(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
            // Kept as a separate instance so later changes to pageMatrix do not reach it.
            this.initialPageMatrix = new PdfMatrix(this.pageMatrix);
            this.colorBuffer = new byte[16384];
            this.groupDepths = new System.Collections.Generic.Stack<int[]>();
            // Page-level counter, present before any InsertConfig, so clip and group calls outside
            // a save level still have a counter to increment.
            this.groupDepths.Push(new int[1]);
            this.clipCounter = 0;

            this.clipRectangle = new PdfVisualRectangle(0, 0, this.pageWidth, this.pageHeight);
        }
        /// <summary>
        /// Indexed by the integer value of the line join, line cap and fill-rule choice, so each
        /// enum's numeric order must match the order of these strings.
        /// </summary>
        private static string[] lineJoins = new string[] { "", "round", "bevel" };
        private static string[] lineCaps = new string[] { "butt", "round", "square" };
        private static string[] fillRules = new string[] { "nonzero", "evenodd" };
        /// <summary>
        /// Builds the page-space to SVG-space matrix for the page box; both scale factors stay 1,
        /// so the Scale calls only flip an axis, and the negative Y scale turns PDF's upward y axis
        /// into SVG's downward one.
        /// </summary>
        internal PdfMatrix HideSelection(double llx, double lly, double urx, double ury, int rotation)
        {
            double scaleMatrixX = 1;
            double scaleMatrixY = 1;

            PdfMatrix pdfMatrix = new PdfMatrix();
            switch (rotation)
            {
                case 90:
                case -270:
                    {
                        pdfMatrix.Rotate(90);
                        pdfMatrix.Scale(scaleMatrixX, -scaleMatrixY);
                        pdfMatrix.Translate(-llx, -lly);
                        break;
                    }
                case 180:
                case -180:
                    {
                        pdfMatrix.Scale(-scaleMatrixX, scaleMatrixY);
                        pdfMatrix.Translate(-urx, -lly);
                        break;
                    }
                case 270:
                case -90:
                    {
                        pdfMatrix.Rotate(-90);
                        pdfMatrix.Scale(scaleMatrixX, -scaleMatrixY);
                        pdfMatrix.Translate(-urx, -ury);
                        break;
                    }
                // Unrotated page: combines a shift by (-llx, ury) with a flip of the y axis.
                case 0:
                    {
                        pdfMatrix.Translate(-llx, ury);
                        pdfMatrix.Scale(scaleMatrixX, -scaleMatrixY);
                        break;
                    }
                // Any rotation not listed, such as 45 or 360, returns the identity matrix.
                default:
                    {
                        break;
                    }
            }

            return pdfMatrix;
        }
        /// <summary>
        /// Opens a new counting level so g elements opened after this call are closed by the
        /// matching ProcessTemplate.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void InsertConfig(PdfRenderingGraphicsState state)
        {
            base.InsertConfig(state);

            this.groupDepths.Push(new int[1]);

            // Most overrides end by pointing previousUri back at rootHandler; those that return
            // early skip this reset.
            this.previousUri = this.rootHandler;
        }
        /// <summary>
        /// Closes every g element counted at the current level, then restores the clip rectangle to
        /// the full page.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ProcessTemplate(PdfRenderingGraphicsState state)
        {
            base.ProcessTemplate(state);

            // The Count check keeps an unmatched call from throwing on an empty stack; a call
            // without a matching InsertConfig pops the page-level counter, and later clip or group
            // calls then find an empty stack for Peek.
            if (this.groupDepths.Count > 0)
            {
                int[] depth = this.groupDepths.Pop();
                while (depth[0] > 0)
                {
                    this.writer.WriteEndElement();
                    depth[0]--;
                }
            }

            // Reset to the whole page, not to a saved value, whatever clip was active before the
            // matching InsertConfig.
            this.clipRectangle = new PdfVisualRectangle(0, 0, this.pageWidth, this.pageHeight);

            this.previousUri = this.rootHandler;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ListPane(PdfRenderingGraphicsState state)
        {
            base.ListPane(state);

            this.previousUri = this.rootHandler;
        }

        /// <summary>
        /// Writes one stroked path element; nothing is written when graphics rendering is off in
        /// the settings.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BatchBuildStore(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool option)
        {
            if (!this.settings.RenderGraphics)
            {
                return;
            }

            base.BatchBuildStore(path, state, option);

            // After the base call, previousUri supplies the color space, color and CTM read below.
            this.previousUri.ColorSpace.ConvertToRgb(this.previousUri.Color, 0, this.colorBuffer, 0);
            // The path data stays in user space; this combined matrix is written as the transform
            // attribute so the SVG viewer maps it to the page.
            PdfMatrix pathMatrix = new PdfMatrix(this.pageMatrix);
            pathMatrix.Multiply(this.previousUri.CTM);

            this.writer.WriteStartElement("path");

            this.writer.WriteAttributeString("d", DeleteActivity(path));
            this.writer.WriteAttributeString("fill", "none");

            // Hex RGB from the converted bytes, e.g. 255, 128, 0 gives #FF8000.
            this.writer.WriteAttributeString("stroke", string.Format("#{0:X2}{1:X2}{2:X2}", this.colorBuffer[0], this.colorBuffer[1], this.colorBuffer[2]));
            // Invariant culture keeps the decimal point a period, e.g. 0.5 and not 0,5, as SVG
            // requires.
            this.writer.WriteAttributeString("stroke-opacity", string.Format(CultureInfo.InvariantCulture, "{0}", state.StrokeAlpha));
            this.writer.WriteAttributeString("stroke-width", string.Format(CultureInfo.InvariantCulture, "{0}", state.LineWidth));
            this.writer.WriteAttributeString("stroke-linecap", AspectType.lineCaps[(int)state.LineCap]);
            this.writer.WriteAttributeString("stroke-linejoin", AspectType.lineJoins[(int)state.LineJoin]);

            // A null or empty dash array writes no dash attributes, so the stroke is solid; [3, 2]
            // becomes "3,2" with the phase as dashoffset.
            if (state.DashPattern != null && state.DashPattern.Length > 0)
            {
                string pattern = string.Format(CultureInfo.InvariantCulture, "{0}", state.DashPattern[0]);
                for (int i = 1; i < state.DashPattern.Length; i++)
                {
                    pattern += string.Format(CultureInfo.InvariantCulture, ",{0}", state.DashPattern[i]);
                }

                this.writer.WriteAttributeString("stroke-dasharray", pattern);
                this.writer.WriteAttributeString("stroke-dashoffset", string.Format(CultureInfo.InvariantCulture, "{0}", state.DashPhase));
            }

            this.writer.WriteAttributeString("transform", ToSvgMatrix(pathMatrix));

            this.writer.WriteEndElement();

            this.previousUri = this.rootHandler;
        }
        /// <summary>
        /// Writes one filled path element; text fills obey RenderText and all other fills obey
        /// RenderGraphics.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void QuoteBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            if (!this.settings.RenderGraphics && !isText)
            {
                return;
            }

            if (!this.settings.RenderText && isText)
            {
                return;
            }

            base.QuoteBookmark(path, state, fillMode, isText);

            this.previousUri.ColorSpace.ConvertToRgb(this.previousUri.Color, 0, this.colorBuffer, 0);
            PdfMatrix pathMatrix = new PdfMatrix(this.pageMatrix);
            pathMatrix.Multiply(this.previousUri.CTM);

            this.writer.WriteStartElement("path");
            this.writer.WriteAttributeString("d", DeleteActivity(path));
            this.writer.WriteAttributeString("fill", string.Format("#{0:X2}{1:X2}{2:X2}", this.colorBuffer[0], this.colorBuffer[1], this.colorBuffer[2]));
            this.writer.WriteAttributeString("fill-opacity", string.Format(CultureInfo.InvariantCulture, "{0}", state.FillAlpha));
            // Bit 1 of Flags picks the rule: Flags 2 gives index 1, evenodd; Flags 1 gives index
            // 0, nonzero.
            this.writer.WriteAttributeString("fill-rule", AspectType.fillRules[(((int)this.previousUri.Flags >> 1) & 1)]);
            this.writer.WriteAttributeString("transform", ToSvgMatrix(pathMatrix));
            this.writer.WriteEndElement();

            this.previousUri = this.rootHandler;
        }
        /// <summary>
        /// Handles a clip path; only non-text clips produce output, though the path data is built
        /// in either case.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FindTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            base.FindTextFile(path, state, fillMode, isText);

            PdfMatrix pathMatrix = new PdfMatrix(this.pageMatrix);
            pathMatrix.Multiply(this.previousUri.CTM);
            string pathData = DeleteActivity(path);
            // Opens a clipPath definition followed by a g that uses it; the g is left open and
            // counted so ProcessTemplate closes it.
            if (!isText)
            {
                this.groupDepths.Peek()[0]++;

                // Post-increment: the first clip gets id clipPath0 and the counter moves to 1.
                string clipId = "clipPath" + this.clipCounter++;

                this.writer.WriteStartElement("clipPath");
                this.writer.WriteAttributeString("id", clipId);

                this.writer.WriteStartElement("path");
                this.writer.WriteAttributeString("d", pathData);
                this.writer.WriteAttributeString("fill-rule", AspectType.fillRules[(((int)this.previousUri.Flags >> 1) & 1)]);
                this.writer.WriteAttributeString("transform", ToSvgMatrix(pathMatrix));
                this.writer.WriteEndElement();

                this.writer.WriteEndElement();

                // Everything drawn until the matching ProcessTemplate is written inside this group
                // and clipped by the definition above.
                this.writer.WriteStartElement("g");
                this.writer.WriteAttributeString("clip-path", "url(#" + clipId + ")");
            }

            this.previousUri = this.rootHandler;
        }
        /// <summary>
        /// Opens a plain g with no attributes and counts it so the matching ProcessTemplate closes
        /// it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void EnableMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            base.EnableMenuItem(path, state);

            this.groupDepths.Peek()[0]++;
            this.writer.WriteStartElement("g");

            this.previousUri = this.rootHandler;
        }
        /// <summary>
        /// Rasterizes a shading onto a bitmap sized to the visible part of the clip; returns early
        /// when graphics rendering is off or the shading has no color space.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ToggleAction(GraphicShading shading, PdfRenderingGraphicsState state, bool firstOption, bool secondOption)
        {
            if (!this.settings.RenderGraphics)
            {
                return;
            }

            base.ToggleAction(shading, state, firstOption, secondOption);

            if (shading.ColorSpace == null)
            {
                return;
            }

            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
            matrix.Multiply(shading.CTM);

            // Clip rectangle truncated to whole units, the starting area for the bitmap.
            BoundingBox clip = new BoundingBox((int)this.clipRectangle.Left, (int)this.clipRectangle.Top, (int)(this.clipRectangle.Left + this.clipRectangle.Width), (int)(this.clipRectangle.Top + this.clipRectangle.Height));

            byte[] color = null;
            if (shading.UseBackground)
            {
                color = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, color, 0);
            }

            // Only a well-formed shading box (x0 < x1 and y0 < y1) narrows the area; if the
            // intersection is empty nothing is rendered.
            if ((shading.Bbox[0] < shading.Bbox[2]) && (shading.Bbox[1] < shading.Bbox[3]))
            {
                double[] newbbox = matrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                BoundingBox bbox = new BoundingBox(newbbox[0], newbbox[1], newbbox[2], newbbox[3]);

                clip = BoundingBox.Intersect(clip, bbox);
                if (clip.Width == 0 || clip.Height == 0)
                {
                    return;
                }
            }

            // Shifts device space so the top-left of the clip lands at (0, 0) on the bitmap, e.g.
            // a clip starting at (40, 60) is moved by (-40, -60).
            PdfMatrix deviceMatrix = PdfMatrix.TranslatedMatrix(-clip.X1, -clip.Y1);

            double[] bounds = deviceMatrix.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);
            BoundingBox deviceBounds = new BoundingBox(bounds[0], bounds[1], bounds[2], bounds[3]);

            // The bitmap is exactly the clip size, so the shifted matrix is multiplied with the
            // shading matrix before drawing into it.
            PdfArgbIntRenderingSurface renderingSurface = new PdfArgbIntRenderingSurface(deviceBounds.Width, deviceBounds.Height);
            deviceMatrix.Multiply(matrix);

            if (color != null)
            {
                // Opaque ARGB packed from the background, e.g. RGB 255, 128, 0 gives 0xFFFF8000;
                // every pixel starts with it.
                int transparentColor = unchecked((int)0xFF000000) + color[0] * 0x10000 + color[1] * 0x100 + color[2];
                for (int i = 0; i < renderingSurface.Bitmap.Length; i++)
                {
                    renderingSurface.Bitmap[i] = transparentColor;
                }
            }

            // Dispatches on the shading's ShadingType key, defaulting to 0; each renderer gets the
            // alpha scaled to 0–255 and rounded, e.g. 0.5 becomes 128.
            switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
            {
                case PdfShadingType.FunctionBasedShading:
                    {
                        DeviceQueue.CloseIcon(shading, renderingSurface, deviceMatrix, (int)(this.previousUri.Alpha * 0xFF + 0.5), 0);
                        break;
                    }
                case PdfShadingType.AxialShading:
                    {
                        DeviceQueue.JoinMemory(shading, renderingSurface, deviceMatrix, (int)(this.previousUri.Alpha * 0xFF + 0.5), 0);
                        break;
                    }
                case PdfShadingType.RadialShading:
                    {
                        DeviceQueue.CopyAssistant(shading, renderingSurface, deviceMatrix, (int)(this.previousUri.Alpha * 0xFF + 0.5), 0);
                        break;
                    }
                case PdfShadingType.FreeFormGouraudTriangleMeshShading:
                    {
                        DeviceQueue.GenerateTeltanex(shading, renderingSurface, deviceMatrix, (int)(this.previousUri.Alpha * 0xFF + 0.5), 0);
                        break;
                    }
                case PdfShadingType.LatticeFormGouraudTriangleMeshShading:
                    {
                        DeviceQueue.ChangeVector(shading, renderingSurface, deviceMatrix, (int)(this.previousUri.Alpha * 0xFF + 0.5), 0);
                        break;
                    }
                // Coons and tensor-product patch meshes, like any type not listed, draw nothing
                // onto the bitmap.
                case PdfShadingType.CoonsPatchMeshShading:
                    {

                        break;
                    }
                case PdfShadingType.TensorProductPatchMeshShading:
                    {
                        break;
                    }
            }

            this.previousUri = this.rootHandler;
        }
        /// <summary>
        /// Image callback; returns before any processing when image rendering is off in the
        /// settings.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void TogglePartition(GraphicImage image, PdfRenderingGraphicsState state)
        {
            if (!this.settings.RenderImages)
            {
                return;
            }

            base.TogglePartition(image, state);

            PdfMatrix pathMatrix = new PdfMatrix(this.pageMatrix);
            pathMatrix.Multiply(this.previousUri.CTM);

            PdfStream imageStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;

            this.previousUri = this.rootHandler;
        }

        /// <summary>
        /// Second image callback, also skipped when image rendering is off; it additionally
        /// converts the current color into colorBuffer.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DeleteToolbar(GraphicImage image, PdfRenderingGraphicsState state)
        {
            if (!this.settings.RenderImages)
            {
                return;
            }

            base.DeleteToolbar(image, state);

            PdfMatrix pathMatrix = new PdfMatrix(this.pageMatrix);
            pathMatrix.Multiply(this.previousUri.CTM);

            this.previousUri.ColorSpace.ConvertToRgb(this.previousUri.Color, 0, this.colorBuffer, 0);

            PdfStream imageStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;

            this.previousUri = this.rootHandler;
        }

        /// <summary>
        /// Starts a pattern by replacing pageMatrix so that the pattern's box, after the pattern
        /// and page matrices, lands at (0, 0) with its own width and height.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void NavigateDisk(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            base.NavigateDisk(pattern, state);

            PdfMatrix matrix = new PdfMatrix(pattern.Matrix);
            matrix.Multiply(this.pageMatrix);

            double[] bbox = new double[4];
            bbox = pattern.Bbox;
            // Transforms the pattern box through the pattern matrix combined with the page matrix,
            // giving the target box in device space.
            double[] newbbox = matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            // Normalizes the target box to start at the origin while keeping its size, e.g. [30,
            // 40, 130, 90] becomes [0, 0, 100, 50].
            newbbox[2] = newbbox[2] - newbbox[0];
            newbbox[0] = 0;
            newbbox[3] = newbbox[3] - newbbox[1];
            newbbox[1] = 0;
            bbox = pattern.Bbox;
            // Transforms the box again, this time through the pattern matrix and then the page
            // matrix as two separate steps, giving the source box for ComputeBoxMatrix.
            bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            bbox = this.pageMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            // Maps the source box onto the origin-based box, then combines that mapping with the
            // current page matrix.
            PdfMatrix deviceMatrix
                = this.ComputeBoxMatrix(bbox, newbbox);
            deviceMatrix.Multiply(this.pageMatrix);

            // Stays in force for later drawing until another call replaces pageMatrix.
            this.pageMatrix = deviceMatrix;

            this.previousUri = this.rootHandler;
        }

        /// <summary>
        /// Builds an axis-aligned scale-and-translate matrix that maps oldBbox onto newBbox, with
        /// no rotation or skew.
        /// </summary>
        private PdfMatrix ComputeBoxMatrix(double[] oldBbox, double[] newBbox)
        {
            int x0 = 0, y0 = 1, x1 = 2, y1 = 3;
            PdfMatrix resultingMatrix = new PdfMatrix();
            double temp = oldBbox[x0] - oldBbox[x1];
            // An old extent under 0.001 keeps scale 1 to avoid dividing by almost zero; otherwise,
            // e.g. old [0, 0, 50, 50] and new [0, 0, 100, 100] give M11 = M22 = 2.
            resultingMatrix.M11 = (Math.Abs(temp) < 0.001) ? 1 : (newBbox[x0] - newBbox[x1]) / temp;
            temp = oldBbox[y0] - oldBbox[y1];
            resultingMatrix.M22 = (Math.Abs(temp) < 0.001) ? 1 : (newBbox[y0] - newBbox[y1]) / temp;
            // Chosen so the old origin lands on the new origin: old [10, 20, 110, 70] to new [0,
            // 0, 100, 50] gives scale 1 and TX = -10, TY = -20.
            resultingMatrix.TX = newBbox[x0] - oldBbox[x0] * resultingMatrix.M11;
            resultingMatrix.TY = newBbox[y0] - oldBbox[y0] * resultingMatrix.M22;
            resultingMatrix.M12 = 0;
            resultingMatrix.M21 = 0;
            return resultingMatrix;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ExtractConnection(GraphicPattern pattern)
        {
            base.ExtractConnection(pattern);
            this.previousUri = this.rootHandler;
        }
        /// <summary>
        /// Works out which tiles of a tiling pattern cover the clip; returns early when graphics
        /// rendering is off or the clip is empty.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FormatFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrixParameter, bool isStroke)
        {
            if (!this.settings.RenderGraphics)
            {
                return;
            }

            base.FormatFile(path, state, matrixParameter, isStroke);

            // A stroke uses the stroke pattern and a fill uses the fill pattern.
            GraphicPattern pattern = isStroke ? state.StrokePattern : state.FillPattern;

            BoundingBox clip = new BoundingBox((int)this.clipRectangle.Left, (int)this.clipRectangle.Top, (int)(this.clipRectangle.Left + this.clipRectangle.Width), (int)(this.clipRectangle.Top + this.clipRectangle.Height));
            if (clip.Width <= 0 || clip.Height <= 0)
            {
                return;
            }

            // Starts from initialPageMatrix, so pattern placement ignores any replacement of
            // pageMatrix by NavigateDisk.
            PdfMatrix matrix = new PdfMatrix(this.initialPageMatrix);
            matrix.Multiply(pattern.Matrix);

            // Simple tiling means the cell starts at (0, 0) and exactly matches the step, with
            // only scaling or a 90-degree rotation, so tiles can be counted in whole device units.
            bool simpleTiling = pattern.Bbox[0] == 0 &&
                pattern.Bbox[1] == 0 &&
                pattern.Bbox[2] == pattern.XStep &&
                pattern.Bbox[3] == pattern.YStep &&
                (matrix.IsScaled() || matrix.Is90Rotated());

            double[] dbbox = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double dbboxWidth = dbbox[2] - dbbox[0];
            double dbboxHeight = dbbox[3] - dbbox[1];

            // Tile size in device units is rounded up and never less than 1, which also keeps the
            // integer divisions below from dividing by zero.
            int bboxWidth = (int)Math.Ceiling(dbbox[2] - dbbox[0]);
            int bboxHeight = (int)Math.Ceiling(dbbox[3] - dbbox[1]);
            if (bboxWidth == 0)
            {
                bboxWidth = 1;
            }

            if (bboxHeight == 0)
            {
                bboxHeight = 1;
            }

            // The inverted matrix maps the clip back into pattern space so the tile index range
            // can be computed there.
            PdfMatrix backMatrix = new PdfMatrix(matrix);
            backMatrix.Invert();
            double[] tb = backMatrix.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);

            // Includes any tile whose box reaches the clip; e.g. tb[0] = 25, box right edge 10,
            // XStep 10 gives floor(1.5) = 1.
            int xstart = (int)(Math.Floor(((double)tb[0] - pattern.Bbox[2]) / pattern.XStep));
            int xend = (int)(Math.Ceiling((double)(tb[2] - pattern.Bbox[0]) / pattern.XStep));

            int ystart = (int)(Math.Floor(((double)tb[1] - pattern.Bbox[3]) / pattern.YStep));
            int yend = (int)(Math.Ceiling((double)(tb[3] - pattern.Bbox[1]) / pattern.YStep));

            // In the simple case the range is recomputed in device units from the rounded pattern
            // origin.
            if (simpleTiling)
            {
                int x0 = (int)Math.Round(matrix.TX);
                int y0 = (int)Math.Round(matrix.TY);
                // Integer division truncates toward zero, so left of the origin one is subtracted
                // to get the floor, e.g. clip.X1 = -5, x0 = 0, width 10 gives 0 and then -1.
                xstart = (clip.X1 - x0) / bboxWidth;
                if (clip.X1 < x0)
                {
                    xstart--;
                }

                // The end edge is exclusive, so an edge exactly at the origin also steps back,
                // e.g. clip.X2 = 0 gives -1.
                xend = (clip.X2 - x0) / bboxWidth;
                if (clip.X2 <= x0)
                {
                    xend--;
                }

                ystart = (clip.Y1 - y0) / bboxHeight;
                if (clip.Y1 < y0)
                {
                    ystart--;
                }

                yend = (clip.Y2 - y0) / bboxHeight;
                if (clip.Y2 <= y0)
                {
                    yend--;
                }
            }

            // If the first tile's rounded start still lies right of (or below) the clip edge, one
            // more tile is added before it, e.g. TX = 3, xstart = 0, width 10 gives 3 > 0, so
            // xstart becomes -1.
            double tempTest = matrix.TX + xstart * dbboxWidth;

            if ((int)(tempTest + 0.5) > clip.X1)
            {
                xstart--;
            }

            tempTest = matrix.TY + ystart * dbboxHeight;

            if ((int)(tempTest + 0.5) > clip.Y1)
            {
                ystart--;
            }

            this.previousUri = this.rootHandler;
        }
        /// <summary>
        /// Starts a soft mask; everything is skipped when the state has no DeleteActivity.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DetachQueue(double[] values, PdfRenderingGraphicsState state)
        {
            if (state.DeleteActivity != null)
            {
                base.DetachQueue(values, state);

                // After the base call previousUri.DisplayItem holds a two-element array: the soft
                // mask and its area as [x0, y0, x1, y1].
                object[] data = this.previousUri.DisplayItem as object[];
                GraphicSoftMask softMask = data[0] as GraphicSoftMask;

                double[] area = data[1] as double[];
                // Orders the corners so the area is valid whichever way it was given.
                double x1 = Math.Min(area[0], area[2]);
                double x2 = Math.Max(area[0], area[2]);
                double y1 = Math.Min(area[1], area[3]);
                double y2 = Math.Max(area[1], area[3]);

                PdfPoint p1 = new PdfPoint(x1, y1);
                PdfPoint p2 = new PdfPoint(x2, y1);
                PdfPoint p3 = new PdfPoint(x1, y2);
                PdfPoint p4 = new PdfPoint(x2, y2);

                // All four corners are transformed, first by the CTM and then by the page matrix,
                // so a rotated area still yields a correct enclosing box.
                p1 = this.previousUri.CTM.TransformPoint(p1);
                p2 = this.previousUri.CTM.TransformPoint(p2);
                p3 = this.previousUri.CTM.TransformPoint(p3);
                p4 = this.previousUri.CTM.TransformPoint(p4);

                p1 = this.pageMatrix.TransformPoint(p1);
                p2 = this.pageMatrix.TransformPoint(p2);
                p3 = this.pageMatrix.TransformPoint(p3);
                p4 = this.pageMatrix.TransformPoint(p4);

                double minX = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
                double minY = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
                double maxX = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
                double maxY = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

                BoundingBox bbox = new BoundingBox(minX, minY, maxX, maxY);
                // For a non-empty box the mask bounds are recorded and drawing is shifted so the
                // box's top-left becomes (0, 0), e.g. X1 = 40 and Y1 = 60 reduce TX by 40 and TY
                // by 60.
                if (bbox.Width > 0 && bbox.Height > 0)
                {
                    softMask.Bounds = new int[] { bbox.X1, bbox.Y1, bbox.X2, bbox.Y2 };

                    // Copying first leaves the earlier matrix instance unchanged.
                    this.pageMatrix = new PdfMatrix(this.pageMatrix);
                    this.pageMatrix.TX -= bbox.X1;
                    this.pageMatrix.TY -= bbox.Y1;

                    this.initialPageMatrix = new PdfMatrix(this.pageMatrix);
                }

                // For luminosity masks with a canvas, the backdrop color is converted to RGB.
                if (softMask.Luminosity)
                {
                    if (softMask.Canvas != null)
                    {
                        PdfColorSpace colorSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
                        if (colorSpace == null)
                        {
                            // A transparency group without its own color space falls back to gray.
                            colorSpace = new PdfGrayColorSpace();
                        }

                        byte[] color = new byte[3];
                        colorSpace.ConvertToRgb(softMask.BackdropColor, 0, color, 0);
                    }
                }

                this.previousUri = this.rootHandler;
            }
        }
        /// <summary>
        /// Ends a soft mask; skipped, including the previousUri reset, when the state has no
        /// DeleteActivity.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateMenu(PdfRenderingGraphicsState state)
        {
            if (state.DeleteActivity != null)
            {
                base.UpdateMenu(state);

                object softMask = state.DeleteActivity.Canvas;

                this.previousUri = this.rootHandler;
            }
        }

        /// <summary>
        /// Passes straight to the base class and then resets previousUri.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void PrintImage(PdfRenderingGraphicsState state)
        {
            base.PrintImage(state);

            this.previousUri = this.rootHandler;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ToggleAssembly(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.ToggleAssembly(firstValues, secondValues, state, group);

            this.previousUri = this.rootHandler;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UncheckProcess(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.UncheckProcess(state, group);

            this.previousUri = this.rootHandler;
        }

        /// <summary>
        /// Converts a path's operator and point arrays into SVG path data, reading operators from
        /// OperatorsStart for OperatorsCount entries and taking points in order from PointsStart;
        /// e.g. move (0,0), line (10,0), close gives "M0,0 L10,0 Z".
        /// </summary>
        internal static string DeleteActivity(GraphicPath path)
        {
            double x = 0, y = 0;

            System.Text.StringBuilder result = new System.Text.StringBuilder();

            double[] points = path.Points;
            int pointsIndex = path.PointsStart;
            byte[] operators = path.Operators;
            int opIndex = path.OperatorsStart;
            // x and y track the current point, needed only by BezierV; an unknown operator writes
            // nothing and consumes no points.
            for (int i = opIndex, n = opIndex + path.OperatorsCount; i < n; i++)
            {
                switch (operators[i])
                {
                    // Move and line each consume two numbers and make that point current.
                    case PdfCurveOperator.Move:
                        {
                            System.Text.StringBuilder helper = result.AppendFormat(CultureInfo.InvariantCulture, "M{0},{1} ", points[pointsIndex], points[pointsIndex + 1]);
                            x = points[pointsIndex++];
                            y = points[pointsIndex++];
                            break;
                        }

                    case PdfCurveOperator.Line:
                        {
                            result.AppendFormat(CultureInfo.InvariantCulture, "L{0},{1} ", points[pointsIndex], points[pointsIndex + 1]);
                            x = points[pointsIndex++];
                            y = points[pointsIndex++];
                            break;
                        }

                    case PdfCurveOperator.Bezier:
                        {
                            System.Text.StringBuilder helper = result.AppendFormat(CultureInfo.InvariantCulture, "C{0},{1} {2},{3} {4},{5} ", points[pointsIndex], points[pointsIndex + 1], points[pointsIndex + 2], points[pointsIndex + 3], points[pointsIndex + 4], points[pointsIndex + 5]);
                            x = points[pointsIndex + 4];
                            y = points[pointsIndex + 5];
                            pointsIndex += 6;
                            break;
                        }

                    // Same as PDF's v operator: the first control point is the current point, so
                    // only four numbers are read, e.g. current (0,0) with (5,5) and (10,0) gives
                    // "C0,0 5,5 10,0".
                    case PdfCurveOperator.BezierV:
                        {
                            result.AppendFormat(CultureInfo.InvariantCulture, "C{0},{1} {2},{3} {4},{5} ", x, y, points[pointsIndex], points[pointsIndex + 1], points[pointsIndex + 2], points[pointsIndex + 3]);
                            x = points[pointsIndex + 2];
                            y = points[pointsIndex + 3];
                            pointsIndex += 4;
                            break;
                        }

                    // Same as PDF's y operator: the second control point repeats the end point, so
                    // again four numbers are read.
                    case PdfCurveOperator.BezierY:
                        {
                            result.AppendFormat(CultureInfo.InvariantCulture, "C{0},{1} {2},{3} {4},{5} ", points[pointsIndex], points[pointsIndex + 1], points[pointsIndex + 2], points[pointsIndex + 3], points[pointsIndex + 2], points[pointsIndex + 3]);
                            x = points[pointsIndex + 2];
                            y = points[pointsIndex + 3];
                            pointsIndex += 4;
                            break;
                        }

                    // Z has no trailing space; SVG still parses a following command letter without
                    // one.
                    case PdfCurveOperator.Close:
                        {
                            System.Text.StringBuilder helper = result.Append("Z");
                            break;
                        }
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// SVG's matrix(a, b, c, d, e, f) order matches M11, M12, M21, M22, TX, TY; invariant
        /// culture keeps decimal points as periods.
        /// </summary>
        private static string ToSvgMatrix(PdfMatrix matrix)
        {
            return string.Format(CultureInfo.InvariantCulture, "matrix({0}, {1}, {2}, {3}, {4}, {5})", matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
        }
    }
}
