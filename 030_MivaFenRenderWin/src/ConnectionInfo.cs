/*
 * Translates rendering callbacks from the CommandContext base into SVG-style XML written to an
 * XmlTextWriter: strokes and fills become path elements, and non-stroking clips become a clipPath
 * definition plus an open g element that refers to it. Each override lets the base class do its
 * work first, then reads colour, CTM, flags and alpha through dataLength, and finally assigns
 * childNode back to it. Coordinates reach the output through pageMatrix, which is built once from
 * the page box and rotation and later adjusted for pattern cells and soft-mask bounds. Open g
 * elements are counted per level on groupStack, so each CheckActivity closes exactly the elements
 * opened since the matching OrderComponent.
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
    /// Keeps per-page output state; sizes and matrices all derive from the single page rectangle
    /// and rotation given to the constructor.
    /// </summary>
    class ConnectionInfo : CommandContext
    {
        /// <summary>
        /// Page size after rotation; the constructor swaps width and height for turned pages, so
        /// this box is the upright output size.
        /// </summary>
        double pageWidth;
        double pageHeight;
        /// <summary>
        /// Scratch target for ConvertToRgb; the shown code reads only its first three bytes, as
        /// red, green and blue.
        /// </summary>
        byte[] rgbBuffer;
        /// <summary>
        /// Device-space rectangle that shading and tiling code clip against; it is set back to the
        /// whole page on every CheckActivity.
        /// </summary>
        PdfVisualRectangle visibleArea;
        XmlTextWriter writer;
        PdfRendererSettings renderSettings;
        /// <summary>
        /// One single-element int array per level, each counting the g elements opened at that
        /// level and still open; arrays let the top counter be raised in place through Peek.
        /// </summary>
        Stack<int[]> groupStack;
        /// <summary>
        /// Running suffix for clipPath ids; it is never reset, so every id this instance writes is
        /// distinct.
        /// </summary>
        int clipCount;
        /// <summary>
        /// Maps user space (after the CTM) to output space; GenerateMemory and NavigateLine replace
        /// it with a new matrix object rather than changing the existing one.
        /// </summary>
        PdfMatrix pageMatrix;
        /// <summary>
        /// Base for tiling-pattern placement; it starts from pageMatrix and follows it only when
        /// NavigateLine shifts it, so the cell fitting done by GenerateMemory does not reach it.
        /// </summary>
        PdfMatrix patternBaseMatrix;

        /// <summary>
        /// Passes null to the base constructor; only rotations 0, 180 and -180 keep width and
        /// height as given, and every other value swaps them.
        /// </summary>
        internal ConnectionInfo(XmlTextWriter xtw, PdfRendererSettings settings, PdfStandardRectangle pageRect, int rotation)
            : base(null)
        {
            renderSettings = settings;
            writer = xtw;

            if (rotation == 0 || rotation == 180 || rotation == -180)
            {
                pageWidth = pageRect.Width;
                pageHeight = pageRect.Height;
            }
            else
            {
                pageWidth = pageRect.Height;
                pageHeight = pageRect.Width;
            }

            // The rotated page matrix is built after the size fields, and patternBaseMatrix starts
            // from it.
            pageMatrix = DisableImage(pageRect.LLX, pageRect.LLY, pageRect.URX, pageRect.URY, rotation);

            patternBaseMatrix = new PdfMatrix(pageMatrix);

            rgbBuffer = new byte[16384];

            groupStack = new Stack<int[]>();
            // Page-level entry, so g elements opened outside any nested level are still counted
            // and the guard in CheckActivity always leaves one entry.
            groupStack.Push(new int[1]);
            clipCount = 0;
            visibleArea = new PdfVisualRectangle(0, 0, pageWidth, pageHeight);
        }

        /// <summary>
        /// Indexed by the integer value of the line-join, line-cap and fill-rule settings; a value
        /// beyond the array length throws IndexOutOfRangeException.
        /// </summary>
        static string[] lineJoins = { "miter", "round", "bevel" };
        static string[] lineCaps = { "butt", "round", "square" };
        static string[] fillRules = { "nonzero", "evenodd" };

        // Calculates a matrix for the page to be rendered.
        // llx/lly/urx/ury specify the corners of the page in default user space.
        // rotation specifies how many degrees the page is rotated in the clockwise
        // direction, it should be a multiple of 90.
        internal PdfMatrix DisableImage(double llx, double lly, double urx, double ury, int rotation)
        {
            // Both scales stay 1, so the matrix only translates, flips and rotates and applies no
            // resolution scaling.
            double widthScale = 1;
            double heightScale = 1;

            PdfMatrix result = new PdfMatrix();

            // Rotations other than the eight listed values match no case and return the matrix as
            // freshly constructed.
            switch (rotation)
            {
                case 0:
                    // Negating the y scale flips the upward y axis of user space to the downward
                    // axis of the output; the translation uses the left and top edges llx and ury.
                    result.Translate(-llx, ury);
                    result.Scale(widthScale, -heightScale);
                    break;

                case 90:
                case -270:
                    result.Rotate(90);
                    result.Scale(widthScale, -heightScale);
                    result.Translate(-llx, -lly);
                    break;

                case 180:
                case -180:
                    // For 180 degrees the x scale is negated instead, and the translation uses the
                    // right and bottom edges urx and lly.
                    result.Scale(-widthScale, heightScale);
                    result.Translate(-urx, -lly);
                    break;

                case 270:
                case -90:
                    result.Rotate(-90);
                    result.Scale(widthScale, -heightScale);
                    result.Translate(-urx, -ury);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Opens a fresh counter for a new level; clips and groups opened after this are closed by
        /// the matching CheckActivity.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OrderComponent(PdfRenderingGraphicsState settings)
        {
            base.OrderComponent(settings);

            groupStack.Push(new int[1]);

            // Every override ends with this assignment; the drawing methods read colour, CTM,
            // flags and alpha from dataLength after their base call, so it must stay after those
            // reads.
            dataLength = childNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckActivity(PdfRenderingGraphicsState settings)
        {
            base.CheckActivity(settings);

            // The guard keeps an unbalanced restore from popping the page-level bottom entry.
            if (groupStack.Count > 1)
            {
                // One WriteEndElement per count: XmlTextWriter closes the innermost open element
                // each time, so this level's g elements close before anything opened at outer
                // levels.
                int[] layerState = groupStack.Pop();

                while (layerState[0] > 0)
                {
                    writer.WriteEndElement();
                    layerState[0]--;
                }
            }

            // The visible area returns to the whole page on each call, whether or not a level was
            // popped.
            visibleArea = new PdfVisualRectangle(0, 0, pageWidth, pageHeight);

            dataLength = childNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditComponent(PdfRenderingGraphicsState settings)
        {
            // Only the base work and the state reset happen here; nothing is written.
            base.EditComponent(settings);

            dataLength = childNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterPage(ExtensibleGraphicPath path, PdfRenderingGraphicsState settings, bool stroking)
        {
            // With graphics output off, the whole call is skipped, including the base call and the
            // state reset.
            if (!renderSettings.RenderGraphics)
                return;

            base.RegisterPage(path, settings, stroking);

            // The current colour is converted into rgbBuffer and written as #RRGGBB; for example
            // red 255, green 128, blue 0 gives #FF8000.
            dataLength.ColorSpace.ConvertToRgb(dataLength.Color, 0, rgbBuffer, 0);

            // The transform attribute carries pageMatrix combined with the CTM, so the coordinates
            // in d stay in user space.
            PdfMatrix matrix = new PdfMatrix(pageMatrix);
            matrix.Multiply(dataLength.CTM);

            writer.WriteStartElement("path");

            writer.WriteAttributeString("d", FormatCommand(path));
            writer.WriteAttributeString("fill", "none");
            writer.WriteAttributeString("stroke", string.Format("#{0:X2}{1:X2}{2:X2}", rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
            // Invariant culture keeps the decimal separator a period whatever the thread culture,
            // as the numeric attributes need.
            writer.WriteAttributeString("stroke-opacity", string.Format(CultureInfo.InvariantCulture, "{0}", settings.StrokeAlpha));
            writer.WriteAttributeString("stroke-width", string.Format(CultureInfo.InvariantCulture, "{0}", settings.LineWidth));
            writer.WriteAttributeString("stroke-linecap", lineCaps[(int)settings.LineCap]);
            writer.WriteAttributeString("stroke-linejoin", lineJoins[(int)settings.LineJoin]);

            // Dash attributes are written only for a non-empty pattern, so a solid line gets
            // neither stroke-dasharray nor stroke-dashoffset.
            if (settings.DashPattern != null && settings.DashPattern.Length > 0)
            {
                // Entries are joined with commas: a pattern of 3 and 1.5 becomes "3,1.5".
                string da = string.Format(CultureInfo.InvariantCulture, "{0}", settings.DashPattern[0]);

                for (int i = 1; i < settings.DashPattern.Length; i++)
                    da += string.Format(CultureInfo.InvariantCulture, ",{0}", settings.DashPattern[i]);

                writer.WriteAttributeString("stroke-dasharray", da);
                writer.WriteAttributeString("stroke-dashoffset", string.Format(CultureInfo.InvariantCulture, "{0}", settings.DashPhase));
            }

            writer.WriteAttributeString("transform", FormatMatrix(matrix));

            writer.WriteEndElement();

            dataLength = childNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState settings, PdfFillMode fillMode, bool stroking)
        {
            // The stroking flag picks which setting governs: a non-stroking call obeys
            // RenderGraphics and a stroking one obeys RenderText.
            if (!renderSettings.RenderGraphics && !stroking)
                return;

            if (!renderSettings.RenderText && stroking)
                return;

            base.DeleteOptions(path, settings, fillMode, stroking);

            dataLength.ColorSpace.ConvertToRgb(dataLength.Color, 0, rgbBuffer, 0);

            PdfMatrix matrix = new PdfMatrix(pageMatrix);
            matrix.Multiply(dataLength.CTM);

            writer.WriteStartElement("path");

            writer.WriteAttributeString("d", FormatCommand(path));
            // Only fill colour, opacity, rule and transform are written; no stroke attributes
            // appear, even when stroking is true.
            writer.WriteAttributeString("fill", string.Format("#{0:X2}{1:X2}{2:X2}", rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));

            writer.WriteAttributeString("fill-opacity", string.Format(CultureInfo.InvariantCulture, "{0}", settings.FillAlpha));
            // Shift binds tighter than &, so this is ((flags & 2) >> 1) & 1: flags 3 gives 1,
            // evenodd, and flags 1 gives 0, nonzero.
            writer.WriteAttributeString("fill-rule", fillRules[((int)dataLength.Flags & 0x02) >> 1 & 0x01]);

            writer.WriteAttributeString("transform", FormatMatrix(matrix));

            writer.WriteEndElement();

            dataLength = childNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitContext(ExtensibleGraphicPath path, PdfRenderingGraphicsState settings, PdfFillMode fillMode, bool stroking)
        {
            // The matrix and path data are computed before the stroking test, but only a
            // non-stroking clip writes anything.
            base.SplitContext(path, settings, fillMode, stroking);

            PdfMatrix matrix = new PdfMatrix(pageMatrix);
            matrix.Multiply(dataLength.CTM);

            string pathData = FormatCommand(path);

            if (!stroking)
            {
                // The top counter is raised for the g opened below, so CheckActivity at this level
                // closes it and the clip stops applying.
                groupStack.Peek()[0]++;

                // Ids run clipPath0, clipPath1 and so on; the post-increment uses the current
                // count before raising it.
                string groupId = "clipPath" + (clipCount++);

                writer.WriteStartElement("clipPath");

                writer.WriteAttributeString("id", groupId);

                writer.WriteStartElement("path");
                writer.WriteAttributeString("d", pathData);
                writer.WriteAttributeString("fill-rule", fillRules[((int)dataLength.Flags & 0x02) >> 1 & 0x01]);
                writer.WriteAttributeString("transform", FormatMatrix(matrix));
                writer.WriteEndElement();

                // The clipPath definition is closed at once, leaving only the g open; content
                // written afterwards nests in that g and is clipped by reference to the id.
                writer.WriteEndElement();

                writer.WriteStartElement("g");
                writer.WriteAttributeString("clip-path", "url(#" + groupId + ")");
            }

            dataLength = childNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneXmlFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState settings)
        {
            base.CloneXmlFile(path, settings);

            // A plain g is opened and counted on the current level, so it stays open until the
            // matching CheckActivity.
            writer.WriteStartElement("g");

            groupStack.Peek()[0]++;

            dataLength = childNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatConnection(GraphicShading pattern, PdfRenderingGraphicsState settings, bool fStroking, bool isSoftMask)
        {
            // Skipped when graphics are off, and after the base call when the shading has no
            // colour space; both early returns also skip the state reset.
            if (!renderSettings.RenderGraphics)
                return;

            base.FormatConnection(pattern, settings, fStroking, isSoftMask);

            if (pattern.ColorSpace == null)
                return;

            PdfMatrix matrix = new PdfMatrix(pageMatrix);
            matrix.Multiply(pattern.CTM);

            // The starting backdrop is the visible area truncated to whole device units.
            BoundingBox backdrop = new BoundingBox((int)visibleArea.Left, (int)visibleArea.Top,  (int)(visibleArea.Left + visibleArea.Width), (int)(visibleArea.Top + visibleArea.Height));

            byte[] backgroundColor = null;

            // The background colour is converted only when the shading asks for it; the canvas
            // fill below depends on this array being non-null.
            if (pattern.UseBackground)
            {
                backgroundColor = new byte[3];
                pattern.ColorSpace.ConvertToRgb(pattern.Background, 0, backgroundColor, 0);
            }

            // The bounding box is applied only when it is non-degenerate; its transformed
            // rectangle narrows the backdrop, and an empty intersection ends the call without
            // drawing or the state reset.
            if (pattern.Bbox[0] < pattern.Bbox[2] && pattern.Bbox[1] < pattern.Bbox[3])
            {
                double[] matrixBox = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
                BoundingBox clipMatrixBox = new BoundingBox(matrixBox[0], matrixBox[1], matrixBox[2], matrixBox[3]);

                backdrop = BoundingBox.Intersect(backdrop, clipMatrixBox);

                if (backdrop.Width == 0 || backdrop.Height == 0)
                    return;
            }

            // Translating by the backdrop's top-left corner moves the canvas to the origin: a
            // backdrop from (40,60) to (240,160) gives bounds (0,0) to (200,100).
            PdfMatrix canvasMatrix = PdfMatrix.TranslatedMatrix(-backdrop.X1, -backdrop.Y1);
            double[] bounds = canvasMatrix.TransformRectangle(backdrop.X1, backdrop.Y1, backdrop.X2, backdrop.Y2);
            BoundingBox backdrop2 = new BoundingBox(bounds[0], bounds[1], bounds[2], bounds[3]);

            PdfArgbIntRenderingSurface canvas = new PdfArgbIntRenderingSurface(backdrop2.Width, backdrop2.Height);

            // Combining with the shading matrix lets the shading routines map shading space
            // straight onto canvas pixels.
            canvasMatrix.Multiply(matrix);

            if (backgroundColor != null)
            {
                // Packs the background as opaque ARGB: red 0x10, green 0x20, blue 0x30 becomes
                // 0xFF102030; unchecked allows the high alpha bit in a signed int.
                int packed = unchecked((int)0xFF000000 | (backgroundColor[0] << 16) | (backgroundColor[1] << 8) | backgroundColor[2]);

                for (int i = 0; i < canvas.Bitmap.Length; i++)
                    canvas.Bitmap[i] = packed;
            }

            // The ShadingType entry defaults to 0 when absent; types 1 to 5 each have a routine,
            // and any other value draws nothing.
            int shadingType = (int)pattern.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);

            switch (shadingType)
            {
                case 1:
                    // Alpha is scaled to 0..255 with rounding: 0.5 gives (int)(127.5 + 0.5) = 128,
                    // and 1.0 gives 255.
                    ToolbarSerializer.ReduceNetwork(pattern, canvas, canvasMatrix, (int)(dataLength.Alpha * 255 + 0.5), 0);
                    break;

                case 2:
                    ToolbarSerializer.DisconnectComponent(pattern, canvas, canvasMatrix, (int)(dataLength.Alpha * 255 + 0.5), 0);
                    break;

                case 3:
                    ToolbarSerializer.AllocateRegistry(pattern, canvas, canvasMatrix, (int)(dataLength.Alpha * 255 + 0.5), 0);
                    break;

                case 4:
                    ToolbarSerializer.LoadRegistry(pattern, canvas, canvasMatrix, (int)(dataLength.Alpha * 255 + 0.5), 0);
                    break;

                case 5:
                    ToolbarSerializer.AddOutline(pattern, canvas, canvasMatrix, (int)(dataLength.Alpha * 255 + 0.5), 0);
                    break;
            }

            dataLength = childNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteConfig(GraphicImage image, PdfRenderingGraphicsState settings)
        {
            // Returns before the base call when image output is off.
            if (!renderSettings.RenderImages)
                return;

            base.DeleteConfig(image, settings);

            PdfMatrix matrix = new PdfMatrix(pageMatrix);
            matrix.Multiply(dataLength.CTM);

            PdfStream cosImageStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;

            dataLength = childNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FindMenuItem(GraphicImage image, PdfRenderingGraphicsState settings)
        {
            // Like DeleteConfig, this returns before the base call when images are off; it also
            // converts the current colour into rgbBuffer.
            if (!renderSettings.RenderImages)
                return;

            base.FindMenuItem(image, settings);

            PdfMatrix matrix = new PdfMatrix(pageMatrix);
            matrix.Multiply(dataLength.CTM);

            dataLength.ColorSpace.ConvertToRgb(dataLength.Color, 0, rgbBuffer, 0);

            PdfStream cosImage = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;

            dataLength = childNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GenerateMemory(GraphicPattern pattern, PdfRenderingGraphicsState settings)
        {
            // Replaces pageMatrix so that drawing inside the pattern cell is fitted to a box at
            // 0,0 with the cell's device-space width and height.
            base.GenerateMemory(pattern, settings);

            PdfMatrix formMatrix = new PdfMatrix(pattern.Matrix);
            formMatrix.Multiply(pageMatrix);

            double[] bounds = pattern.Bbox;
            // deviceBounds becomes the transformed cell moved to the origin: a transformed box
            // (50,20,150,80) turns into (0,0,100,60).
            double[] deviceBounds = formMatrix.TransformRectangle(bounds[0], bounds[1], bounds[2], bounds[3]);

            deviceBounds[2] = deviceBounds[2] - deviceBounds[0];
            deviceBounds[0] = 0.0f;
            deviceBounds[3] = deviceBounds[3] - deviceBounds[1];
            deviceBounds[1] = 0.0f;

            bounds = pattern.Bbox;
            // The cell is mapped again in two steps, pattern matrix then pageMatrix, to get its
            // device position for the fitting.
            bounds = pattern.Matrix.TransformRectangle(bounds[0], bounds[1], bounds[2], bounds[3]);
            bounds = pageMatrix.TransformRectangle(bounds[0], bounds[1], bounds[2], bounds[3]);
            PdfMatrix fittingMatrix = PatternFittingMatrix(bounds, deviceBounds);

            // The fitting is combined with the old pageMatrix and stored, so later callbacks draw
            // relative to the fitted cell; patternBaseMatrix is left alone.
            fittingMatrix.Multiply(pageMatrix);

            pageMatrix = fittingMatrix;

            dataLength = childNode;
        }

        /// <summary>
        /// Builds a scale-and-translate matrix, with no rotation or shear, that maps objBBox onto
        /// patBBox axis by axis. For objBBox left 100 and right 300 with patBBox left 0 and right
        /// 400, width is -200, M11 = -400 / -200 = 2 and TX = 0 - 100 * 2 = -200, so 100 maps to 0
        /// and 300 to 400. A span under 0.001 keeps scale 1 to avoid dividing by zero.
        /// </summary>
        private PdfMatrix PatternFittingMatrix(double[] objBBox, double[] patBBox)
        {
            const int Left = 0;
            const int Top = 1;
            const int Right = 2;
            const int Bottom = 3;

            PdfMatrix res = new PdfMatrix();

            double width = objBBox[Left] - objBBox[Right];
            res.M11 = Math.Abs(width) < 0.001f ? 1 : (patBBox[Left] - patBBox[Right]) / width;
            double height = objBBox[Top] - objBBox[Bottom];
            res.M22 = Math.Abs(height) < 0.001f ? 1 : (patBBox[Top] - patBBox[Bottom]) / height;
            res.TX = patBBox[Left] - objBBox[Left] * res.M11;
            res.TY = patBBox[Top] - objBBox[Top] * res.M22;
            res.M12 = 0;
            res.M21 = 0;

            return res;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneResource(GraphicPattern pattern)
        {
            // Only base work and the state reset happen here; pageMatrix stays as GenerateMemory
            // left it.
            base.CloneResource(pattern);

            dataLength = childNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseAssembly(ExtensibleGraphicPath path, PdfRenderingGraphicsState settings, PdfMatrix patternMatrix, bool fStroking)
        {
            // Works out which tile indices cover the visible area for a tiling pattern, taken from
            // the stroke or fill side of the state as fStroking says.
            if (!renderSettings.RenderGraphics)
                return;

            base.IncreaseAssembly(path, settings, patternMatrix, fStroking);

            GraphicPattern pattern = fStroking ? settings.StrokePattern : settings.FillPattern;

            BoundingBox active = new BoundingBox((int)visibleArea.Left, (int)visibleArea.Top, (int)(visibleArea.Left + visibleArea.Width), (int)(visibleArea.Top + visibleArea.Height));

            // An empty visible area ends the call after the base work but before the state reset.
            if (active.Width <= 0 || active.Height <= 0)
                return;

            // Starts from patternBaseMatrix rather than pageMatrix, so a cell fitting made by
            // GenerateMemory does not move the tiles.
            PdfMatrix matrix = new PdfMatrix(patternBaseMatrix);
            matrix.Multiply(pattern.Matrix);

            // Integer stepping is used only when the cell is exactly one step, Bbox from 0,0 to
            // XStep,YStep, and the matrix is a plain scale or a 90-degree rotation.
            bool shouldReusePattern = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 &&
                pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
                (matrix.IsScaled() || matrix.Is90Rotated());

            double[] matrixBounds = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double shift_x = matrixBounds[2] - matrixBounds[0];
            double shift_y = matrixBounds[3] - matrixBounds[1];

            // Tile size in device units is rounded up, and a zero size becomes 1 so the integer
            // divisions below never divide by zero.
            int patternWidth = (int)Math.Ceiling(matrixBounds[2] - matrixBounds[0]);
            int patternHeight = (int)Math.Ceiling(matrixBounds[3] - matrixBounds[1]);

            if (patternWidth == 0) patternWidth = 1;
            if (patternHeight == 0) patternHeight = 1;

            PdfMatrix patternInverseMatrix = new PdfMatrix(matrix);
            patternInverseMatrix.Invert();
            double[] patternBoundingBox = patternInverseMatrix.TransformRectangle(active.X1, active.Y1, active.X2, active.Y2);

            // Indices come from the visible area mapped back into pattern space, widened by the
            // cell: for an area spanning x 0 to 500, Bbox 0 to 100 and XStep 100, startI =
            // floor(-100 / 100) = -1 and endI = ceil(500 / 100) = 5.
            int startI = (int)Math.Floor((patternBoundingBox[0] - pattern.Bbox[2]) / pattern.XStep);
            int endI = (int)Math.Ceiling((patternBoundingBox[2] - pattern.Bbox[0]) / pattern.XStep);
            int startJ = (int)Math.Floor((patternBoundingBox[1] - pattern.Bbox[3]) / pattern.YStep);
            int endJ = (int)Math.Ceiling((patternBoundingBox[3] - pattern.Bbox[1]) / pattern.YStep);

            // Inverse matrix provides bad locations for right/bottom sides (specially when pattern is rotated ~90 degrees) compensate it.
            if (shouldReusePattern)
            {
                // Integer division truncates toward zero, hence the corrections: with X1 = 0, tx =
                // 30 and a 100-unit tile, (0 - 30) / 100 is 0, and since X1 < tx startI drops to
                // -1, the tile starting at -70.
                int tx = (int)Math.Round(matrix.TX);
                int ty = (int)Math.Round(matrix.TY);
                startI = (active.X1 - tx) / patternWidth;
                if (active.X1 < tx)
                    startI--;
                endI = (active.X2 - tx) / patternWidth;
                if (active.X2 <= tx)
                    endI--;
                startJ = (active.Y1 - ty) / patternHeight;
                if (active.Y1 < ty)
                    startJ--;
                endJ = (active.Y2 - ty) / patternHeight;
                if (active.Y2 <= ty)
                    endJ--;
            }

            // Check if one pattern step less is still rendered.
            // Add fault tolerance for pixel ~0.5 value that might jump to the next one when rounded.
            if ((int)(matrix.TX + startI * shift_x + 0.5) > active.X1)
                startI--;

            // The y axis gets the same test: with TY 30, startJ -1 and a 100-unit shift the tile
            // starts at (int)(-69.5) = -69, which is not past Y1 = 0, so startJ stays.
            if ((int)(matrix.TY + startJ * shift_y + 0.5) > active.Y1)
                startJ--;

            dataLength = childNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateLine(double[] values, PdfRenderingGraphicsState settings)
        {
            // Nothing happens when AttachMethod is null, not even the base call or the state
            // reset.
            if (settings.AttachMethod != null)
            {
                base.NavigateLine(values, settings);

                // DisplayItem must be an object array with the GraphicSoftMask at index 0 and its
                // box at index 1; any other shape makes these casts yield null and the lines below
                // throw.
                object[] data = dataLength.DisplayItem as object[];
                GraphicSoftMask res = data[0] as GraphicSoftMask;
                double[] bbox = data[1] as double[];
                // The corners are normalised first because the box may list them in either order.
                double minX = Math.Min(bbox[0], bbox[2]);
                double maxX = Math.Max(bbox[0], bbox[2]);
                double minY = Math.Min(bbox[1], bbox[3]);
                double maxY = Math.Max(bbox[1], bbox[3]);
                PdfPoint p0 = new PdfPoint(minX, minY);
                PdfPoint p1 = new PdfPoint(maxX, minY);
                PdfPoint p2 = new PdfPoint(minX, maxY);
                PdfPoint p3 = new PdfPoint(maxX, maxY);
                // All four corners pass through the CTM and then pageMatrix, and their extremes
                // give an axis-aligned device box that still covers a rotated mask.
                p0 = dataLength.CTM.TransformPoint(p0);
                p1 = dataLength.CTM.TransformPoint(p1);
                p2 = dataLength.CTM.TransformPoint(p2);
                p3 = dataLength.CTM.TransformPoint(p3);
                p0 = pageMatrix.TransformPoint(p0);
                p1 = pageMatrix.TransformPoint(p1);
                p2 = pageMatrix.TransformPoint(p2);
                p3 = pageMatrix.TransformPoint(p3);
                double x0 = Math.Min(Math.Min(p0.X, p1.X), Math.Min(p2.X, p3.X));
                double y0 = Math.Min(Math.Min(p0.Y, p1.Y), Math.Min(p2.Y, p3.Y));
                double x1 = Math.Max(Math.Max(p0.X, p1.X), Math.Max(p2.X, p3.X));
                double y1 = Math.Max(Math.Max(p0.Y, p1.Y), Math.Max(p2.Y, p3.Y));
                BoundingBox bBox = new BoundingBox(x0, y0, x1, y1);

                // For a non-empty box the mask records its integer bounds, and a new pageMatrix is
                // shifted by the box's top-left corner so mask content lands at 0,0;
                // patternBaseMatrix follows the shift.
                if (bBox.Width > 0 && bBox.Height > 0)
                {
                    res.Bounds = new int[] { bBox.X1, bBox.Y1, bBox.X2, bBox.Y2 };
                    pageMatrix = new PdfMatrix(pageMatrix);
                    pageMatrix.TX -= bBox.X1;
                    pageMatrix.TY -= bBox.Y1;
                    patternBaseMatrix = new PdfMatrix(pageMatrix);
                }

                if (res.Luminosity && res.Canvas != null)
                {
                    // A transparency group without a colour space falls back to gray for
                    // converting the backdrop colour.
                    PdfColorSpace cs = (res.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;

                    if (cs == null)
                        cs = new PdfGrayColorSpace();

                    byte[] result = new byte[3];
                    cs.ConvertToRgb(res.BackdropColor, 0, result, 0);
                }

                dataLength = childNode;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyPath(PdfRenderingGraphicsState settings)
        {
            if (settings.AttachMethod != null)
            {
                // As in NavigateLine, the whole call is skipped when AttachMethod is null.
                base.CopyPath(settings);

                object backdrop = settings.AttachMethod.Canvas;

                dataLength = childNode;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestMemory(PdfRenderingGraphicsState settings)
        {
            base.TestMemory(settings);

            dataLength = childNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateEditor(double[] x, double[] y, PdfRenderingGraphicsState settings, PdfTransparencyGroup group)
        {
            // Only the base work and the state reset happen here; nothing is written.
            base.NavigateEditor(x, y, settings, group);

            dataLength = childNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectSymbol(PdfRenderingGraphicsState settings, PdfTransparencyGroup preGroup)
        {
            base.ConnectSymbol(settings, preGroup);

            dataLength = childNode;
        }

        /// <summary>
        /// Turns the operator and point arrays into SVG path data, reading OperatorsCount operators
        /// from OperatorsStart and points from PointsStart; operators 0 to 5 consume 2, 2, 6, 4, 4
        /// and 0 coordinates. For operators 0, 1, 5 and points 0, 0, 10, 0 it returns "M 0 0 L 10 0
        /// Z ".
        /// </summary>
        internal static string FormatCommand(GraphicPath graphicsPath)
        {
            // cx and cy track the current point, which operator 3 needs because its first control
            // point is not stored.
            double cx = 0.0f;
            double cy = 0.0f;

            StringBuilder sb = new StringBuilder();
            double[] sourcePoints = graphicsPath.Points;
            int pointIndex = graphicsPath.PointsStart;
            byte[] sourceOperators = graphicsPath.Operators;
            int startIndex = graphicsPath.OperatorsStart;
            int len = graphicsPath.OperatorsCount;

            for (int i = startIndex; i < startIndex + len; i ++)
            {
                // An unknown operator code adds nothing and does not advance pointIndex, so the
                // points that follow are read as if it were absent.
                switch (sourceOperators[i])
                {
                    case 0: // move to
                        sb.AppendFormat(CultureInfo.InvariantCulture, "M {0} {1} ", sourcePoints[pointIndex], sourcePoints[pointIndex + 1]);
                        cx = sourcePoints[pointIndex ++];
                        cy = sourcePoints[pointIndex ++];
                        break;
                    case 1: // line to
                        sb.AppendFormat(CultureInfo.InvariantCulture, "L {0} {1} ", sourcePoints[pointIndex], sourcePoints[pointIndex + 1]);
                        cx = sourcePoints[pointIndex ++];
                        cy = sourcePoints[pointIndex ++];
                        break;
                    case 2: // curve with both control points
                        sb.AppendFormat(CultureInfo.InvariantCulture, "C {0} {1},{2} {3},{4} {5} ",
                            sourcePoints[pointIndex],
                            sourcePoints[pointIndex + 1],
                            sourcePoints[pointIndex + 2],
                            sourcePoints[pointIndex + 3],
                            sourcePoints[pointIndex + 4],
                            sourcePoints[pointIndex + 5]);

                        cx = sourcePoints[pointIndex + 4];
                        cy = sourcePoints[pointIndex + 5];
                        pointIndex += 6;
                        break;
                    case 3: // curve starting at the current point
                        sb.AppendFormat(CultureInfo.InvariantCulture, "C {0} {1},{2} {3},{4} {5} ",
                            cx,
                            cy,
                            sourcePoints[pointIndex],
                            sourcePoints[pointIndex + 1],
                            sourcePoints[pointIndex + 2],
                            sourcePoints[pointIndex + 3]);
                        cx = sourcePoints[pointIndex + 2];
                        cy = sourcePoints[pointIndex + 3];
                        pointIndex += 4;
                        break;
                    case 4: // curve ending at its second control point
                        // The end point repeats the second control point, so only four coordinates
                        // are read.
                        sb.AppendFormat(CultureInfo.InvariantCulture, "C {0} {1},{2} {3},{4} {5} ",
                            sourcePoints[pointIndex],
                            sourcePoints[pointIndex + 1],
                            sourcePoints[pointIndex + 2],
                            sourcePoints[pointIndex + 3],
                            sourcePoints[pointIndex + 2],
                            sourcePoints[pointIndex + 3]);
                        cx = sourcePoints[pointIndex + 2];
                        cy = sourcePoints[pointIndex + 3];
                        pointIndex += 4;
                        break;
                    case 5: // close path
                        sb.Append("Z ");
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes the coefficients in M11, M12, M21, M22, TX, TY order with mixed spaces and commas
        /// as separators; invariant culture keeps periods as decimal points.
        /// </summary>
        static string FormatMatrix(PdfMatrix matrix)
        {
            return string.Format(CultureInfo.InvariantCulture, "matrix({0} {1} {2} {3}, {4}, {5})", matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
        }
    }
}
