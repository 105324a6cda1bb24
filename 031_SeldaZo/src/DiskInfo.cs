/*
 * Turns the rendering callbacks for one page into XML written through a shared XmlTextWriter.
 * Strokes and fills become single elements that carry serialized path data, an RGB color, an alpha
 * and a transform. Clips that are not text become a clip element with an id, followed by a wrapper
 * element that refers to that id and stays open. Each drawing call combines pageMatrix, which the
 * constructor builds from the page box and rotation, with the current CTM. Pattern and soft-mask
 * calls replace pageMatrix so that later output lands in their local space. The groupCounts stack
 * counts the open wrappers: ReduceControl pushes a counter and ClosePage pops it, writing one end
 * element per count.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Xml;
using Mivoza;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.Collections.Generic;

namespace SeldaZo
{
    class DiskInfo : MemoryType
    {
        /// <summary>
        /// Holds three names indexed by (int)state.LineJoin in RebuildActivity, so a join value
        /// outside 0..2 would fall outside the array.
        /// </summary>
        static string[] lineJoins = new string[3] { ConditionSet.ShowStub(31509), ConditionSet.ShowStub(31520), ConditionSet.ShowStub(31531) };
        /// <summary>
        /// Holds three names indexed by (int)state.LineCap in RebuildActivity.
        /// </summary>
        static string[] lineCaps = new string[3] { ConditionSet.ShowStub(31542), ConditionSet.ShowStub(31520), ConditionSet.ShowStub(31551) };
        /// <summary>
        /// Holds two names selected by bit 1 of versionInitialized.Flags in SelectImage and
        /// SelectVector.
        /// </summary>
        static string[] fillRules = new string[2] { ConditionSet.ShowStub(31564), ConditionSet.ShowStub(31579) };
        double pageWidth;
        double pageHeight;
        /// <summary>
        /// Receives each RGB conversion. Only the first three bytes are read afterwards, so one
        /// buffer is reused for every call.
        /// </summary>
        byte[] rgbBuffer;
        /// <summary>
        /// Page area in device space with its origin at 0,0. EditSolution and ReduceDirectory start
        /// their clipping box from it, and ClosePage resets it.
        /// </summary>
        PdfVisualRectangle pageBounds;
        XmlTextWriter writer;
        PdfRendererSettings settings;
        /// <summary>
        /// Stack of one-element arrays. Each array counts the elements left open at the current
        /// nesting level, and an array is used so that Peek()[0]++ changes the stored count in
        /// place.
        /// </summary>
        Stack<int[]> groupCounts;
        /// <summary>
        /// Increments once per non-text clip, which makes each clip id unique within this instance.
        /// </summary>
        int clipPathIndex;
        /// <summary>
        /// Current mapping from user space to output space. UnregisterStore and DisableGroup
        /// replace it with a new instance.
        /// </summary>
        PdfMatrix pageMatrix;
        /// <summary>
        /// Copy of pageMatrix taken at construction and again when DisableGroup moves into
        /// soft-mask space. ReduceDirectory uses it as the base for pattern tiles.
        /// </summary>
        PdfMatrix baseMatrix;

        /// <summary>
        /// Sets up the output space for one page and writes nothing yet.
        /// </summary>
        internal DiskInfo(XmlTextWriter writer, PdfRendererSettings settings, PdfStandardRectangle pageBox, int rotation)
            : base(null)
        {
            this.settings = settings;
            // Any rotation other than 0 and ±180 swaps width and height. For example, a 612x792
            // box rotated 90 gives pageWidth 792 and pageHeight 612.
            this.writer = writer; if (rotation == 0 || rotation == 180 || rotation == -180)
            {
                this.pageWidth = pageBox.Width;
                this.pageHeight = pageBox.Height;
            }
            else
            {
                this.pageWidth = pageBox.Height;
                this.pageHeight = pageBox.Width;
            }
            this.pageMatrix = this.ReduceComponent(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
            this.baseMatrix = new PdfMatrix(this.pageMatrix);
            this.rgbBuffer = new byte[16384];
            this.groupCounts = new Stack<int[]>();
            // Bottom counter for elements opened outside any nested group, so Peek in SelectVector
            // and ClearPane has a target before ReduceControl runs.
            this.groupCounts.Push(new int[1]);
            this.clipPathIndex = 0;
            this.pageBounds = new PdfVisualRectangle(0, 0, this.pageWidth, this.pageHeight);
        }

        /// <summary>
        /// Builds the page transform from the box corners and the rotation. Rotations not listed
        /// (for example 45 or 360) leave the matrix at its default, which is identity.
        /// </summary>
        internal PdfMatrix ReduceComponent(double llx, double lly, double urx, double ury, int rotation)
        {
            // Both scale factors stay 1, so each Scale call below only flips the sign of an axis.
            double x = 1;
            double y = 1;
            PdfMatrix matrix = new PdfMatrix();
            switch (rotation)
            {
                case 90:
                case -270:
                    matrix.Rotate(90);
                    matrix.Scale(x, -y);
                    matrix.Translate(-llx, -lly);
                    break;
                // Moves the top-left corner of the box to the origin and flips y, so y grows
                // downward from the top edge.
                case 0:
                    matrix.Translate(-llx, ury);
                    matrix.Scale(x, -y);
                    break;
                case 180:
                case -180:
                    matrix.Scale(-x, +y);
                    matrix.Translate(-urx, -lly);
                    break;
                case 270:
                case -90:
                    matrix.Rotate(-90);
                    matrix.Scale(x, -y);
                    matrix.Translate(-urx, -ury);
                    break;
            }
            return matrix;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceControl(PdfRenderingGraphicsState state)
        {
            base.ReduceControl(state);
            // Opens a new counting level, so the elements opened inside it are closed by the
            // matching ClosePage.
            groupCounts.Push(new int[1]);
            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClosePage(PdfRenderingGraphicsState state)
        {
            base.ClosePage(state);

            // Closes exactly as many elements as were counted at this level, which keeps the XML
            // balanced when a group ends.
            if (groupCounts.Count > 0)
            {
                int[] transparencyGroups = groupCounts.Pop();

                while (transparencyGroups[0] > 0)
                {
                    writer.WriteEndElement();
                    transparencyGroups[0]--;
                }
            }

            // Discards any bounds narrowed during the group by restoring the full page area.
            this.pageBounds = new PdfVisualRectangle(0, 0, this.pageWidth, this.pageHeight);
            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectOutline(PdfRenderingGraphicsState state)
        {
            base.SelectOutline(state);
            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
        {
            // Strokes are skipped completely when graphics rendering is off, and
            // versionInitialized is not reset on this path.
            if (!settings.RenderGraphics)
            {
                return;
            }

            base.RebuildActivity(path, state, flag);

            // Converts the current color to RGB bytes, which are written out as three separate
            // components.
            this.versionInitialized.ColorSpace.ConvertToRgb(this.versionInitialized.Color, 0, rgbBuffer, 0);


            // Copies pageMatrix before multiplying, so pageMatrix itself is never changed here.
            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
            matrix.Multiply(this.versionInitialized.CTM);

            writer.WriteStartElement(ConditionSet.ShowStub(30625));
            writer.WriteAttributeString(ConditionSet.ShowStub(30634), DiskInfo.FreeToolbox(path));
            writer.WriteAttributeString(ConditionSet.ShowStub(30637), ConditionSet.ShowStub(30646));
            writer.WriteAttributeString(ConditionSet.ShowStub(30655), string.Format(ConditionSet.ShowStub(30668), rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
            // InvariantCulture keeps a '.' decimal separator whatever the thread culture is. For
            // example, an alpha of 0.5 is always written as 0.5 and never as 0,5.
            writer.WriteAttributeString(ConditionSet.ShowStub(30713), string.Format(CultureInfo.InvariantCulture, ConditionSet.ShowStub(30742), new object[]{ state.StrokeAlpha }));
            writer.WriteAttributeString(ConditionSet.ShowStub(30767), string.Format(CultureInfo.InvariantCulture, ConditionSet.ShowStub(30742), new object[]{ state.LineWidth } ));
            writer.WriteAttributeString(ConditionSet.ShowStub(30792), DiskInfo.lineCaps[(int)state.LineCap]);
            writer.WriteAttributeString(ConditionSet.ShowStub(30821), DiskInfo.lineJoins[(int)state.LineJoin]);

            // Dash attributes are written only for a non-empty pattern. The first value uses one
            // format and each later value is appended with a second format, so a pattern {3, 2}
            // gives the first format for 3 followed by the second format for 2.
            if ((state.DashPattern != null) && (state.DashPattern.Length > 0))
            {
                string dashArray = string.Format(CultureInfo.InvariantCulture, ConditionSet.ShowStub(30742), new object[] { state.DashPattern[0] } );

                for (int i = 1; i < state.DashPattern.Length; ++i)
                {
                    dashArray += string.Format(CultureInfo.InvariantCulture, ConditionSet.ShowStub(30852), new object[] { state.DashPattern[i] } );
                }

                writer.WriteAttributeString(ConditionSet.ShowStub(30879), dashArray);
                writer.WriteAttributeString(ConditionSet.ShowStub(30912), string.Format(CultureInfo.InvariantCulture, ConditionSet.ShowStub(30742), new object[]{ state.DashPhase } ));
            }

            writer.WriteAttributeString(ConditionSet.ShowStub(30947), DiskInfo.FormatMatrix(matrix));
            writer.WriteEndElement();

            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            // Non-text fills are dropped when graphics are off, and text fills are dropped when
            // text is off. Each kind checks only its own setting.
            if (!isText ? !settings.RenderGraphics : false)
            {
                return;
            }
            if (isText && !settings.RenderText)
            {
                return;
            }

            base.SelectImage(path, state, fillMode, isText);
			
            this.versionInitialized.ColorSpace.ConvertToRgb(this.versionInitialized.Color, 0, rgbBuffer, 0);

            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
            matrix.Multiply(this.versionInitialized.CTM);

            writer.WriteStartElement(ConditionSet.ShowStub(30625));
            writer.WriteAttributeString(ConditionSet.ShowStub(30634), DiskInfo.FreeToolbox(path));
            writer.WriteAttributeString(ConditionSet.ShowStub(30637), string.Format(ConditionSet.ShowStub(30668), rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
            writer.WriteAttributeString(ConditionSet.ShowStub(30966), string.Format(CultureInfo.InvariantCulture, ConditionSet.ShowStub(30742), new object[] { state.FillAlpha }));
            // The shift binds tighter than &, so the index is bit 1 of Flags. For example, Flags 6
            // gives 6&2=2, then 2>>1=1, so fillRules[1] is used, while Flags 5 gives 0.
            writer.WriteAttributeString(ConditionSet.ShowStub(30991), DiskInfo.fillRules[((int)this.versionInitialized.Flags & 0x02) >> 1 & 0x01]);
            writer.WriteAttributeString(ConditionSet.ShowStub(30947), DiskInfo.FormatMatrix(matrix));
            writer.WriteEndElement();

            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectVector(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            // There is no settings check here, so clips are still emitted when graphics rendering
            // is off.
            base.SelectVector(path, state, fillMode, isText);

            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
            matrix.Multiply(this.versionInitialized.CTM);

            string pathData = DiskInfo.FreeToolbox(path);

			if (!isText)
			{
				// Counts the wrapper element opened below, which stays open until ClosePage of
				// this level writes its end element.
				groupCounts.Peek()[0]++;
				// The post-increment makes the first clip use index 0, the next one 1, and so on,
				// appended to the fixed prefix.
				string clipId = ConditionSet.ShowStub(31010) + this.clipPathIndex++;
				writer.WriteStartElement(ConditionSet.ShowStub(31010));
				writer.WriteAttributeString(ConditionSet.ShowStub(31027), clipId);

				writer.WriteStartElement(ConditionSet.ShowStub(30625));
				writer.WriteAttributeString(ConditionSet.ShowStub(30634), pathData);
				writer.WriteAttributeString(ConditionSet.ShowStub(30991), DiskInfo.fillRules[((int)this.versionInitialized.Flags & 0x02) >> 1 & 0x01]);
				writer.WriteAttributeString(ConditionSet.ShowStub(30947), DiskInfo.FormatMatrix(matrix));
				writer.WriteEndElement();
	
				// Closes the clip definition before the wrapper opens, so the wrapper is a sibling
				// of the definition and does not contain it.
				writer.WriteEndElement();

				writer.WriteStartElement(ConditionSet.ShowStub(31032));

				// The wrapper refers to the clip by id and is left open, so everything drawn until
				// the level closes falls inside it.
				writer.WriteAttributeString(ConditionSet.ShowStub(31035), ConditionSet.ShowStub(31054) + clipId + ConditionSet.ShowStub(31065));
			}


			this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            base.ClearPane(path, state);
			// Increments the open-element count without writing an element, so the matching
			// ClosePage writes one more end element.
			groupCounts.Peek()[0]++;
            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditSolution(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
        {
            // Draws a shading into an off-screen ARGB surface sized to the part of the page it
            // covers.
            if (!settings.RenderGraphics)
            {
                return;
            }

            base.EditSolution(shading, state, firstFlag, secondFlag);

            // Returns after the base call, so a shading without a color space still updates the
            // base state but produces no pixels.
            if (shading.ColorSpace == null)
            {
                return;
            }

            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
            matrix.Multiply(shading.CTM);

            // Starts from the whole page, truncating each edge to an integer.
            BoundingBox boundingBox = new BoundingBox((int)this.pageBounds.Left, (int)this.pageBounds.Top, (int)(this.pageBounds.Left + this.pageBounds.Width), (int)(this.pageBounds.Top + this.pageBounds.Height));

            byte[] backgroundRgb = null;

            if (shading.UseBackground)
            {
                backgroundRgb = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, backgroundRgb, 0);
            }

            // Uses the shading Bbox only when it is a proper rectangle (x0<x2 and y0<y2).
            // Otherwise the whole page is used.
            if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
            {
                double[] rect = matrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);

                BoundingBox boundingBox1 = new BoundingBox(rect[0], rect[1], rect[2], rect[3]);
                boundingBox = BoundingBox.Intersect(boundingBox, boundingBox1);

                // A shading that falls entirely off the page stops here before a surface is
                // allocated.
                if (boundingBox.Width == 0 || boundingBox.Height == 0)
                {
                    return;
                }
            }

            // Shifts the clipped box to the surface origin. For example, a box starting at (100,
            // 50) is translated by (-100, -50), so its top-left pixel is (0, 0).
            PdfMatrix pdfMatrix = PdfMatrix.TranslatedMatrix(-boundingBox.X1, -boundingBox.Y1);
            double[] surfaceRect = pdfMatrix.TransformRectangle(boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);
            BoundingBox bound = new BoundingBox(surfaceRect[0], surfaceRect[1], surfaceRect[2], surfaceRect[3]);

            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(bound.Width, bound.Height);

            // Combines the shift with the user-to-device mapping, so drawing with pdfMatrix lands
            // directly in surface pixels.
            pdfMatrix.Multiply(matrix);

            if (backgroundRgb != null)
            {
                // Packs opaque ARGB. For example, RGB (255, 128, 0) becomes 0xFFFF8000. unchecked
                // is needed because 0xFF000000 exceeds int.MaxValue.
                int background = unchecked((int)0xFF000000) + (backgroundRgb[0] << 16) + (backgroundRgb[1] << 8) + backgroundRgb[2];

                for (int i = 0; i < surface.Bitmap.Length; ++i)
                {
                    surface.Bitmap[i] = background;
                }
            }

            // A missing ShadingType reads as 0. Only types 1 to 5 draw anything, and the alpha is
            // scaled to 0..255 with rounding, so 0.5 gives (int)128.0 = 128.
            switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
            {
                case 1:
                    ActivityQueue.SortImage(shading, surface, pdfMatrix, (int)(this.versionInitialized.Alpha * 255.0 + 0.5), 0);
                    break;
                case 2:
                    ActivityQueue.FindVector(shading, surface, pdfMatrix, (int)(this.versionInitialized.Alpha * 255.0 + 0.5), 0);
                    break;
                case 3:
                    ActivityQueue.OpenAssistant(shading, surface, pdfMatrix, (int)(this.versionInitialized.Alpha * 255 + 0.5), 0);
                    break;
                case 4:
                    ActivityQueue.RegisterSymbol(shading, surface, pdfMatrix, (int)(this.versionInitialized.Alpha * 255 + 0.5), 0);
                    break;
                case 5:
                    ActivityQueue.RemoveStream(shading, surface, pdfMatrix, (int)(this.versionInitialized.Alpha * 255 + 0.5), 0);
                    break;
                case 6:
                    break;
                case 7:
                    break;
            }

            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CleanPath(GraphicImage image, PdfRenderingGraphicsState state)
        {
            if (!settings.RenderImages)
            {
                return;
            }

            base.CleanPath(image, state);

            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
            matrix.Multiply(this.versionInitialized.CTM);

            PdfStream imageStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;

            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListBitmap(GraphicImage image, PdfRenderingGraphicsState state)
        {
            if (!settings.RenderImages)
            {
                return;
            }

            base.ListBitmap(image, state);

            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
            matrix.Multiply(this.versionInitialized.CTM);


            this.versionInitialized.ColorSpace.ConvertToRgb(this.versionInitialized.Color, 0, rgbBuffer, 0);

            PdfStream imageStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;

            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterStore(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Switches output into the local space of a pattern tile by replacing pageMatrix.
            base.UnregisterStore(pattern, state);

            PdfMatrix matrix = new PdfMatrix(pattern.Matrix);
            matrix.Multiply(this.pageMatrix);

            double[] points = pattern.Bbox;

            // The tile box in output space is moved to the origin while keeping its size. For
            // example, [10,20,60,80] becomes [0,0,50,60].
            double[] bounds = matrix.TransformRectangle(points[0], points[1], points[2], points[3]);

            bounds[2] = bounds[2] - bounds[0];
            bounds[0] = 0;
            bounds[3] = bounds[3] - bounds[1];
            bounds[1] = 0;

            points = pattern.Bbox;
            points = pattern.Matrix.TransformRectangle(points[0], points[1], points[2], points[3]);
            // Takes the same Bbox through pattern.Matrix and then pageMatrix as two separate
            // steps, giving the source rectangle to map from.
            points = this.pageMatrix.TransformRectangle(points[0], points[1], points[2], points[3]);

            PdfMatrix bboxMatrix = this.MapRectangle(points, bounds);

            // The new pageMatrix first applies the existing page mapping and then the rectangle
            // mapping. Every later call uses it until something replaces it again.
            bboxMatrix.Multiply(this.pageMatrix);

            this.pageMatrix = bboxMatrix;

            this.versionInitialized = this.fontHandle;
        }

        /// <summary>
        /// Builds a scale-and-translate matrix that sends corner 0,1 of source to corner 0,1 of
        /// target and corner 2,3 to corner 2,3. Any rotation or shear is dropped.
        /// </summary>
        private PdfMatrix MapRectangle(double[] source, double[] target)
        {
            PdfMatrix matrix = new PdfMatrix();

            double width = source[0] - source[2];
            // A source span under 0.001 would divide by almost zero, so that axis keeps a scale of
            // 1.
            matrix.M11 = Math.Abs(width) < 0.001f ? 1 : (target[0] - target[2]) / width;

            double height = source[1] - source[3];
            matrix.M22 = Math.Abs(height) < 0.001f ? 1 : (target[1] - target[3]) / height;

            // For example, source [10,20,60,80] and target [0,0,50,60] give M11 = -50/-50 = 1 and
            // TX = 0 - 10*1 = -10, so (10,20) maps to (0,0).
            matrix.TX = target[0] - source[0] * matrix.M11;
            matrix.TY = target[1] - source[1] * matrix.M22;
            matrix.M12 = 0;
            matrix.M21 = 0;

            return matrix;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DetachDrive(GraphicPattern pattern)
        {
            base.DetachDrive(pattern);
            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceDirectory(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix transform, bool stroke)
        {
            if (!settings.RenderGraphics)
            {
                return;
            }

            base.ReduceDirectory(path, state, transform, stroke);

            // Works out which pattern tiles cover the visible page, using the stroke pattern or
            // the fill pattern according to stroke.
            GraphicPattern pattern = stroke ? state.StrokePattern : state.FillPattern;

            BoundingBox boundingBox = new BoundingBox((int)this.pageBounds.Left, (int)this.pageBounds.Top, (int)(this.pageBounds.Left + this.pageBounds.Width), (int)(this.pageBounds.Top + this.pageBounds.Height));

            if (boundingBox.Width <= 0 || boundingBox.Height <= 0)
            {
                return;
            }

            PdfMatrix mat = new PdfMatrix(this.baseMatrix);
            mat.Multiply(pattern.Matrix);

            bool isGridAligned;
            // Uses the integer tile grid only when the Bbox is exactly one step cell
            // [0,0,XStep,YStep] and the matrix is a plain scale or a 90-degree rotation.
            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
            {
                if (!(isGridAligned = mat.IsScaled()))
                {
                    isGridAligned = mat.Is90Rotated();
                }
            }
            else
            {
                isGridAligned = false;
            }

            double[] tileRect = mat.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double width = tileRect[2] - tileRect[0];
            double height = tileRect[3] - tileRect[1];

            // Rounds the tile up to whole pixels, so 24.3 becomes 25, with a minimum of 1 so the
            // divisions below never divide by zero.
            int tileWidth = (int)Math.Ceiling(tileRect[2] - tileRect[0]);
            int tileHeight = (int)Math.Ceiling(tileRect[3] - tileRect[1]);

            if (tileWidth == 0)
                tileWidth = 1;

            if (tileHeight == 0)
                tileHeight = 1;

            PdfMatrix matrix = new PdfMatrix(mat);
            matrix.Invert();

            // Maps the visible device box back into pattern space to find the range of tile
            // indices.
            double[] area = matrix.TransformRectangle(boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);

            // Widens the range by one tile extent on each side. For example, area0=0, Bbox2=10 and
            // XStep=10 give floor(-1) = -1, and area2=95 with Bbox0=0 gives ceil(9.5) = 10.
            int startX = (int)Math.Floor((area[0] - pattern.Bbox[2]) / (double)pattern.XStep);
            int endX = (int)Math.Ceiling((area[2] - pattern.Bbox[0]) / (double)pattern.XStep);
            int startY = (int)Math.Floor((area[1] - pattern.Bbox[3]) / (double)pattern.YStep);
            int endY = (int)Math.Ceiling((area[3] - pattern.Bbox[1]) / (double)pattern.YStep);

            if (isGridAligned)
            {
                int offsetX = (int)Math.Round(mat.TX);
                int offsetY = (int)Math.Round(mat.TY);
                // C# integer division truncates toward zero, so a box edge left of the offset
                // would round the wrong way. The decrement below moves the index one step lower.
                // For example, X1=0, offset 5 and width 10 give 0, then -1.
                startX = (boundingBox.X1 - offsetX) / tileWidth;

                if (boundingBox.X1 < offsetX)
                    startX--;

                endX = (boundingBox.X2 - offsetX) / tileWidth;

                if (boundingBox.X2 <= offsetX)
                    endX--;

                startY = (boundingBox.Y1 - offsetY) / tileHeight;

                if (boundingBox.Y1 < offsetY)
                    startY--;

                endY = (boundingBox.Y2 - offsetY) / tileHeight;

                if (boundingBox.Y2 <= offsetY)
                    endY--;
            }

            // Steps back one more tile when the rounded left edge of the first tile still lies
            // right of the box, so no gap is left at the edge.
            if ((int)(mat.TX + (double)startX * width + 0.5) > boundingBox.X1)
            {
                startX--;
            }

            if ((int)(mat.TY + (double)startY * height + 0.5) > boundingBox.Y1)
            {
                startY--;
            }

            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisableGroup(double[] values, PdfRenderingGraphicsState state)
        {
            // Soft masks apply only when a form is active. Otherwise nothing runs, not even the
            // base call.
            if (state.ShowForm == null)
            {
                return;
            }
            base.DisableGroup(values, state);

            // DisplayItem is expected to hold the soft mask at index 0 and its bbox as a double
            // array at index 1.
            object[] items = this.versionInitialized.DisplayItem as object[];

            GraphicSoftMask softMask = items[0] as GraphicSoftMask;
            double[] entries = items[1] as double[];


            // Orders the corners so a bbox given with reversed coordinates still yields min and
            // max values.
            double left = Math.Min(entries[0], entries[2]);
            double right = Math.Max(entries[0], entries[2]);

            double bottom = Math.Min(entries[1], entries[3]);
            double top = Math.Max(entries[1], entries[3]);

            PdfPoint uLeft = new PdfPoint(left, bottom);
            PdfPoint uRight = new PdfPoint(right, bottom);
            PdfPoint lLeft = new PdfPoint(left, top);
            PdfPoint lRight = new PdfPoint(right, top);

            // All four corners are transformed because a rotation can turn any of them into the
            // new extreme. Taking only two would shrink the box.
            uLeft = this.versionInitialized.CTM.TransformPoint(uLeft);
            uRight = this.versionInitialized.CTM.TransformPoint(uRight);
            lLeft = this.versionInitialized.CTM.TransformPoint(lLeft);
            lRight = this.versionInitialized.CTM.TransformPoint(lRight);


            uLeft = this.pageMatrix.TransformPoint(uLeft);
            uRight = this.pageMatrix.TransformPoint(uRight);
            lLeft = this.pageMatrix.TransformPoint(lLeft);
            lRight = this.pageMatrix.TransformPoint(lRight);

            //transform to pixel coords intBbox

            left = Math.Min(Math.Min(uLeft.X, uRight.X), Math.Min(lLeft.X, lRight.X));
            right = Math.Max(Math.Max(uLeft.X, uRight.X), Math.Max(lLeft.X, lRight.X));

            bottom = Math.Min(Math.Min(uLeft.Y, uRight.Y), Math.Min(lLeft.Y, lRight.Y));
            top = Math.Max(Math.Max(uLeft.Y, uRight.Y), Math.Max(lLeft.Y, lRight.Y));


            BoundingBox intBbox = new BoundingBox(left, bottom, right, top);

            // A degenerate box leaves pageMatrix and the mask bounds unchanged.
            if (intBbox.Width > 0 && intBbox.Height > 0)
            {
                softMask.Bounds = new int[4] { intBbox.X1, intBbox.Y1, intBbox.X2, intBbox.Y2 };

                // A new instance is created before the translation changes, so the old matrix
                // object stays unchanged for anything else that holds it.
                this.pageMatrix = new PdfMatrix(this.pageMatrix);
                // Shifts output so the top-left of the mask box becomes the origin of the mask
                // canvas.
                this.pageMatrix.TX = this.pageMatrix.TX - intBbox.X1;
                this.pageMatrix.TY = this.pageMatrix.TY - intBbox.Y1;


                this.baseMatrix = new PdfMatrix(this.pageMatrix);
            }

            if (softMask.Luminosity)
            {
                if (softMask.Canvas != null)
                {
                    PdfColorSpace colorSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;

                    // A transparency group without its own color space falls back to gray for the
                    // backdrop.
                    if (colorSpace == null)
                    {
                        colorSpace = PdfGrayColorSpace.Instance;
                    }

                    byte[] bytes = new byte[3];
                    colorSpace.ConvertToRgb(softMask.BackdropColor, 0, bytes, 0);
                }
            }

            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveConfig(PdfRenderingGraphicsState state)
        {
            if (state.ShowForm == null)
            {
                return;
            }
            base.SaveConfig(state);

            object backdropImg = state.ShowForm.Canvas;

            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinDisk(PdfRenderingGraphicsState state)
        {
            base.JoinDisk(state);
            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchToolbox(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.SearchToolbox(firstValues, secondValues, state, group);
            this.versionInitialized = this.fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleAssistant(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.ToggleAssistant(state, group);
            this.versionInitialized = this.fontHandle;
        }

        /// <summary>
        /// Serializes a path slice into text. Each operator consumes its own number of points from
        /// PointsStart onward, and all numbers use the invariant culture.
        /// </summary>
        internal static string FreeToolbox(GraphicPath path)
        {
            double lastXPoint = 0;
            double lastYPoint = 0;

            StringBuilder sb = new StringBuilder();

            double[] points = path.Points;
            int pointsStart = path.PointsStart;

            byte[] operators = path.Operators;
            int operatorsStart = path.OperatorsStart;
            int operatorsCount = path.OperatorsCount;

            // Operator values other than 0 to 5 add nothing and consume no points, so later
            // operators would read shifted coordinates.
            for (int i = operatorsStart; i < operatorsStart + operatorsCount; ++i)
            {
                switch (operators[i])
                {
                    case 0:
                        sb.AppendFormat(CultureInfo.InvariantCulture, ConditionSet.ShowStub(31068), points[pointsStart], points[pointsStart + 1]);
                        // The first point is remembered because operator 3 uses it as its first
                        // control point.
                        lastXPoint = points[pointsStart++];
                        lastYPoint = points[pointsStart++];

                        continue;

                    case 1:
                        sb.AppendFormat(CultureInfo.InvariantCulture, ConditionSet.ShowStub(31121), points[pointsStart], points[pointsStart + 1]);
                        lastXPoint = points[pointsStart++];
                        lastYPoint = points[pointsStart++];

                        continue;

                    case 2:
                        sb.AppendFormat(CultureInfo.InvariantCulture, ConditionSet.ShowStub(31174), points[pointsStart], points[pointsStart + 1]
                                                              , points[pointsStart + 2], points[pointsStart + 3]
                                                              , points[pointsStart + 4], points[pointsStart + 5]);

                        // The end point of the curve is the last of its three pairs.
                        lastXPoint = points[pointsStart + 4];
                        lastYPoint = points[pointsStart + 5];

                        pointsStart += 6;

                        continue;

                    case 3:
                        // Uses the same six-value format as operator 2, filling the first control
                        // point with the previous end point. It consumes only four values.
                        sb.AppendFormat(CultureInfo.InvariantCulture, ConditionSet.ShowStub(31174), lastXPoint, lastYPoint
                                                                                , points[pointsStart], points[pointsStart + 1]
                                                                                , points[pointsStart + 2], points[pointsStart + 3]);
                        lastXPoint = points[pointsStart + 2];
                        lastYPoint = points[pointsStart + 3];

                        pointsStart += 4;

                        continue;

                    case 4:
                        // Repeats the second pair as both the second control point and the end
                        // point, so the same six-value format can be used. For example, points
                        // a,b,c,d are written as a,b,c,d,c,d.
                        sb.AppendFormat(CultureInfo.InvariantCulture, ConditionSet.ShowStub(31174), points[pointsStart], points[pointsStart + 1]
                                                                                , points[pointsStart + 2], points[pointsStart + 3]
                                                               , points[pointsStart + 2], points[pointsStart + 3]);

                        lastXPoint = points[pointsStart + 2];
                        lastYPoint = points[pointsStart + 3];

                        pointsStart += 4;

                        continue;

                    case 5:
                        // Appends a fixed string, consumes no points and leaves the last point
                        // unchanged.
                        sb.Append(ConditionSet.ShowStub(31332));

                        continue;
                }
            }

            string result = sb.ToString();
            return result;
        }

        private static string FormatMatrix(PdfMatrix matrix)
        {
            // Writes the six components in the order M11, M12, M21, M22, TX, TY.
            string wrapped = string.Format(CultureInfo.InvariantCulture, ConditionSet.ShowStub(31337), new object[] { matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY } );

            return wrapped;
        }
    }
}
