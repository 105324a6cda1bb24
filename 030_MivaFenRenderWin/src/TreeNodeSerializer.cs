/*
 * Serializes drawing callbacks from its NetworkTree base as XML elements through an XmlTextWriter.
 * Stroke and fill calls each write one self-closed element carrying the path data, the RGB color,
 * alpha and a transform built from pageMatrix and the current CTM. Clip calls and LoadPath open
 * elements and count them on the top counter of nestingCounts. AddDomain pushes a fresh counter,
 * and UpdateTreeNode pops it and closes that many elements, so the two calls must pair up. Pattern
 * and soft-mask calls rewrite pageMatrix or patternMatrix for the drawing that follows. Each
 * override that runs to its end sets base.idCount to base.activeId.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// The base is constructed with null. base.idCount and base.activeId are inherited state that
	/// the overrides read and reset.
	/// </summary>
	internal class TreeNodeSerializer : NetworkTree
	{
		/// <summary>
		/// Width of page.
		/// </summary>
		private double pageWidth;

		/// <summary>
		/// Height of page.
		/// </summary>
		private double pageHeight;

		/// <summary>
		/// Temporary color.
		/// </summary>
		private byte[] rgbBuffer;

		/// <summary>
		/// Clip rectangle for current page.
		/// </summary>
		private PdfVisualRectangle clipRectangle;

		/// <summary>
		/// XmlTextWriter used for writing xml.
		/// </summary>
		private XmlTextWriter writer;

		/// <summary>
		/// Render settings.
		/// </summary>
		private PdfRendererSettings settings;

		/// <summary>
		/// Stack for count of nesting elements.
		/// </summary>
		private Stack<int[]> nestingCounts;

		/// <summary>
		/// Counter for generated clip ids.
		/// </summary>
		private int clipCount;

		/// <summary>
		/// Mediabox and rotation transform matrix.
		/// </summary>
		private PdfMatrix pageMatrix;
		/// <summary>
		/// A second matrix built from pageMatrix in the constructor and again in ViewMemory.
		/// PublishVector derives its tile transform from it, so the replacement of pageMatrix in
		/// UncheckResource does not reach it.
		/// </summary>
		private PdfMatrix patternMatrix;

		/// <summary>
		/// Needs a media box and a rotation in degrees. The writer is kept, not owned, and is
		/// written to on later callbacks.
		/// </summary>
		internal TreeNodeSerializer(XmlTextWriter writer, PdfRendererSettings settings, PdfStandardRectangle mediaBox, int rotation)
			: base(null)
        {
            this.settings = settings;
            this.writer = writer;
            // Rotations of 0 and ±180 keep the box's width and height. Every other value,
            // including 90, 270 or 45, swaps them; for example, a 612 by 792 box at rotation 90
            // gives pageWidth 792 and pageHeight 612.
            if (rotation == 0 || (rotation == 180 || rotation == -180))
            {
                this.pageWidth = mediaBox.Width;
                this.pageHeight = mediaBox.Height;
            }
            else
            {
                this.pageWidth = mediaBox.Height;
                this.pageHeight = mediaBox.Width;
            }
            // Every element transform starts from this mapping of page space to output space.
            this.pageMatrix = this.BuildFunction(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, rotation);
            this.patternMatrix = new PdfMatrix(this.pageMatrix);
            // ConvertToRgb writes into this buffer at offset 0, and only bytes 0 to 2 are read
            // afterwards.
            this.rgbBuffer = new byte[16384];
            this.nestingCounts = new Stack<int[]>();
            // This is the bottom counter. UpdateTreeNode pops only while more than one counter is
            // on the stack, so elements counted here are never closed by it.
            this.nestingCounts.Push(new int[1]);
            this.clipCount = 0;
            // The clip rectangle starts as the whole rotated page, measured from (0, 0).
            this.clipRectangle = new PdfVisualRectangle(0, 0, this.pageWidth, this.pageHeight);
        }

		/// <summary>
		/// Line join names, indexed by line join.
		/// </summary>
		private static string[] lineJoinNames =
		{
			AssemblyResolver.DeleteControl(29687),
			AssemblyResolver.DeleteControl(29698),
			AssemblyResolver.DeleteControl(29709)
		};

		/// <summary>
		/// Line cap names, indexed by line cap.
		/// </summary>
		private static string[] lineCapNames =
		{
			AssemblyResolver.DeleteControl(29720),
			AssemblyResolver.DeleteControl(29698),
			AssemblyResolver.DeleteControl(29729)
		};

		/// <summary>
        /// Fill rule names, indexed by fill mode.
        /// </summary>
        private static string[] fillRuleNames =
		{
			AssemblyResolver.DeleteControl(29742), AssemblyResolver.DeleteControl(29757)
		};

        /// <summary>
        /// Returns a matrix that uses only translation, a 90-degree rotation and sign flips,
        /// because scaleX and scaleY stay 1.0. A rotation outside 0, ±90, ±180 and ±270 matches no
        /// case, so an unmodified new matrix is returned.
        /// </summary>
        internal PdfMatrix BuildFunction(double llx, double lly, double urx, double ury, int rotation)
        {
            double scaleX = 1.0;
            double scaleY = 1.0;
            PdfMatrix matrix = new PdfMatrix();
            switch (rotation)
            {
                case 0:
                    matrix.Translate(-llx, ury);
                    matrix.Scale(scaleX, -scaleY);
                    break;
                case 90:
                case -270:
                    matrix.Rotate(90.0);
                    matrix.Scale(scaleX, -scaleY);
                    matrix.Translate(-llx, -lly);
                    break;
                case 180:
                case -180:
                    matrix.Scale(-scaleX, scaleY);
                    matrix.Translate(-urx, -lly);
                    break;
                case 270:
                case -90:
                    matrix.Rotate(-90.0);
                    matrix.Scale(scaleX, -scaleY);
                    matrix.Translate(-urx, -ury);
                    break;
            }
            return matrix;
        }

		/// <summary>
		/// A new counter isolates the elements opened at this level by LoadPath and DeployTextFile,
		/// so the matching UpdateTreeNode closes only those.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AddDomain(PdfRenderingGraphicsState state)
        {
            base.AddDomain(state);
            this.nestingCounts.Push(new int[1]);
            base.idCount = base.activeId;
        }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateTreeNode(PdfRenderingGraphicsState state)
        {
            base.UpdateTreeNode(state);
            // The guard keeps the bottom counter pushed by the constructor on the stack.
            if (this.nestingCounts.Count > 1)
            {
                int[] counter = this.nestingCounts.Pop();
                // Writes one end element per counted open element; for example, a counter of 2
                // from one LoadPath group and one clip group writes two end elements, innermost
                // first.
                while (counter[0] > 0)
                {
                    this.writer.WriteEndElement();
                    counter[0]--;
                }
            }
            // After every pop, the clip rectangle goes back to the whole page.
            this.clipRectangle = new PdfVisualRectangle(0.0, 0.0, this.pageWidth, this.pageHeight);
            base.idCount = base.activeId;
        }

		/// <summary>
		/// Adds nothing to the base call except the idCount reset.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ReduceCondition(PdfRenderingGraphicsState state)
        {
            base.ReduceCondition(state);
            base.idCount = base.activeId;
        }

		/// <summary>
		/// When RenderGraphics is on, writes one element for a stroked path. It carries the path
		/// data from HideRegistry, a fixed attribute, the stroke color, StrokeAlpha and LineWidth
		/// formatted with the invariant culture, the cap and join names, optional dash data and the
		/// transform.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void EnableDevice(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool option)
        {
            if (!this.settings.RenderGraphics)
            {
                return;
            }
            base.EnableDevice(path, state, option);
            // Converts the current color through its own color space. Bytes 0 to 2 of rgbBuffer
            // then hold the three components put into the color attribute below.
            base.idCount.ColorSpace.ConvertToRgb(base.idCount.Color, 0, this.rgbBuffer, 0);
            // Works on a new matrix built from pageMatrix rather than on the field, then
            // multiplies in the current CTM.
            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
            matrix.Multiply(base.idCount.CTM);
            this.writer.WriteStartElement(AssemblyResolver.DeleteControl(28803));
            this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(28812), TreeNodeSerializer.HideRegistry(path));
            this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(28815), AssemblyResolver.DeleteControl(28824));
            this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(28833), string.Format(AssemblyResolver.DeleteControl(28846), this.rgbBuffer[0], this.rgbBuffer[1], this.rgbBuffer[2]));
            this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(28891), string.Format(CultureInfo.InvariantCulture, AssemblyResolver.DeleteControl(28920), new object[]
			{
				state.StrokeAlpha
			}));
            this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(28945), string.Format(CultureInfo.InvariantCulture, AssemblyResolver.DeleteControl(28920), new object[]
			{
				state.LineWidth
			}));
            // Enum values index the arrays directly. Cap and join values 0 to 2 select the three
            // names, and any other value throws IndexOutOfRangeException.
            this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(28970), TreeNodeSerializer.lineCapNames[(int)state.LineCap]);
            this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(28999), TreeNodeSerializer.lineJoinNames[(int)state.LineJoin]);
            // Dash data is written only for a non-null, non-empty pattern. The phase attribute is
            // tied to it, so a solid line gets neither attribute.
            if (state.DashPattern != null)
            {
                if (state.DashPattern.Length != 0)
                {
                    string dashArray = string.Format(CultureInfo.InvariantCulture, AssemblyResolver.DeleteControl(28920), new object[]
					{
						state.DashPattern[0]
					});
                    // Entries after the first use a second format string, so a three-entry pattern
                    // becomes the first entry followed by two appended pieces, in order.
                    for (int i = 1; i < state.DashPattern.Length; i++)
                    {
                        dashArray += string.Format(CultureInfo.InvariantCulture, AssemblyResolver.DeleteControl(29030), new object[]
						{
							state.DashPattern[i]
						});
                    }
                    this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(29057), dashArray);
                    this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(29090), string.Format(CultureInfo.InvariantCulture, AssemblyResolver.DeleteControl(28920), new object[]
					{
						state.DashPhase
					}));
                }
            }
            // Path coordinates from HideRegistry stay in user space; this attribute carries the
            // CTM and page mapping that place them.
            this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(29125), TreeNodeSerializer.FormatMatrix(matrix));
            this.writer.WriteEndElement();
            base.idCount = base.activeId;
        }

		/// <summary>
		/// This is the fill counterpart of EnableDevice. Text fills depend on RenderText and other
		/// fills on RenderGraphics, and the element carries path data, fill color, FillAlpha, fill
		/// rule and transform.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AttachResource(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            if (!this.settings.RenderGraphics && !isText)
            {
                return;
            }
            if (!this.settings.RenderText && isText)
            {
                return;
            }
            base.AttachResource(path, state, fillMode, isText);
            base.idCount.ColorSpace.ConvertToRgb(base.idCount.Color, 0, this.rgbBuffer, 0);
            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
            matrix.Multiply(base.idCount.CTM);
            this.writer.WriteStartElement(AssemblyResolver.DeleteControl(28803));
            this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(28812), TreeNodeSerializer.HideRegistry(path));
            this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(28815), string.Format(AssemblyResolver.DeleteControl(28846), this.rgbBuffer[0], this.rgbBuffer[1], this.rgbBuffer[2]));
            this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(29144), string.Format(CultureInfo.InvariantCulture, AssemblyResolver.DeleteControl(28920), new object[]
			{
				state.FillAlpha
			}));
            // The rule index comes from bit 1 of base.idCount.Flags, not from the fillMode
            // argument. For example, Flags 6 gives (6 & 2) >> 1 = 1, the second name, while Flags
            // 5 gives 0, the first.
            this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(29169), TreeNodeSerializer.fillRuleNames[((int)base.idCount.Flags & 2) >> 1 & 1]);
            this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(29125), TreeNodeSerializer.FormatMatrix(matrix));
            this.writer.WriteEndElement();
            base.idCount = base.activeId;
        }

		/// <summary>
		/// For a non-text clip, writes a clip definition that holds the path and fill rule, then
		/// opens a group that refers to it and leaves that group open. Text clips write nothing
		/// beyond the base call.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DeployTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            base.DeployTextFile(path, state, fillMode, isText);
            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
            matrix.Multiply(base.idCount.CTM);
            string pathData = TreeNodeSerializer.HideRegistry(path);
            if (!isText)
            {
                // Counting the group on the top counter makes the matching UpdateTreeNode write
                // its end element.
                this.nestingCounts.Peek()[0]++;
                // The id is a fixed prefix plus a running number that only this line increments,
                // so successive clips get numbers 0, 1, 2 and so on for the life of the
                // serializer.
                string clipId = AssemblyResolver.DeleteControl(29188) + this.clipCount++;
                this.writer.WriteStartElement(AssemblyResolver.DeleteControl(29188));
                this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(29205), clipId);
                this.writer.WriteStartElement(AssemblyResolver.DeleteControl(28803));
                this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(28812), pathData);
                this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(29169), TreeNodeSerializer.fillRuleNames[((int)base.idCount.Flags & 2) >> 1 & 1]);
                this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(29125), TreeNodeSerializer.FormatMatrix(matrix));
                this.writer.WriteEndElement();
                // Closes the inner path element and the definition, then opens the group that
                // stays open until UpdateTreeNode.
                this.writer.WriteEndElement();
                this.writer.WriteStartElement(AssemblyResolver.DeleteControl(29210));
                // The reference puts clipId between two fixed strings, pointing at the definition
                // just written.
                this.writer.WriteAttributeString(AssemblyResolver.DeleteControl(29213), AssemblyResolver.DeleteControl(29232) + clipId + AssemblyResolver.DeleteControl(29243));
            }
            base.idCount = base.activeId;
        }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void LoadPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            base.LoadPath(path, state);
            // Opens a group and raises the count of open elements at this level, so the matching
            // restore writes the closing tag for it.
            this.writer.WriteStartElement(AssemblyResolver.DeleteControl(29210));
            this.nestingCounts.Peek()[0]++;
            base.idCount = base.activeId;
        }

		/// <summary>
		/// Rasterizes a shading into a new ARGB surface the size of the clip rectangle, narrowed to
		/// the shading's transformed bounding box. It dispatches on ShadingType values 1 to 5, and
		/// any other value calls none of the helpers. It returns early without RenderGraphics,
		/// without a color space, or when clip and box do not overlap.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UnregisterDisk(GraphicShading shading, PdfRenderingGraphicsState state, bool firstOption, bool secondOption)
        {
            if (!this.settings.RenderGraphics)
            {
                return;
            }
            base.UnregisterDisk(shading, state, firstOption, secondOption);
            if (shading.ColorSpace == null)
            {
                return;
            }
            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
            matrix.Multiply(shading.CTM);
            // The clip rectangle's edges are truncated to integers.
            BoundingBox clipBox = new BoundingBox((int)this.clipRectangle.Left, (int)this.clipRectangle.Top, (int)(this.clipRectangle.Left + this.clipRectangle.Width), (int)(this.clipRectangle.Top + this.clipRectangle.Height));
            byte[] background = null;
            if (shading.UseBackground)
            {
                background = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
            }
            // The box is applied only when its first corner lies strictly below and left of its
            // second. A degenerate or reversed box leaves the full clip box.
            if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
            {
                double[] bbox = matrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                BoundingBox shadingBox = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
                clipBox = BoundingBox.Intersect(clipBox, shadingBox);
                // An empty intersection returns before any surface is allocated.
                if (clipBox.Width == 0 || clipBox.Height == 0)
                {
                    return;
                }
            }
            // This shifts the clip box's corner to the origin, so a box from (100,50) to (300,250)
            // maps to one from (0,0) to (200,200). Combining with matrix then lands shading
            // coordinates inside the surface.
            PdfMatrix surfaceMatrix = PdfMatrix.TranslatedMatrix(-(double)clipBox.X1, -(double)clipBox.Y1);
            double[] surfaceRect = surfaceMatrix.TransformRectangle((double)clipBox.X1, (double)clipBox.Y1, (double)clipBox.X2, (double)clipBox.Y2);
            BoundingBox surfaceBox = new BoundingBox(surfaceRect[0], surfaceRect[1], surfaceRect[2], surfaceRect[3]);
            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(surfaceBox.Width, surfaceBox.Height);
            surfaceMatrix.Multiply(matrix);
            if (background != null)
            {
                // Packs the background as opaque ARGB, with -16777216 being 0xFF000000. For
                // example, RGB (255,128,0) gives 0xFF000000 + 0xFF0000 + 0x8000 = 0xFFFF8000, and
                // every pixel is filled with it.
                int argb = -16777216 + ((int)background[0] << 16) + ((int)background[1] << 8) + (int)background[2];
                for (int i = 0; i < surface.Bitmap.Length; i++)
                {
                    surface.Bitmap[i] = argb;
                }
            }
            // A missing type key yields the default 0, which matches no case.
            int shadingType = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0.0);
            switch (shadingType)
            {
                case 1:
                    // Adding 0.5 before truncation rounds alpha to 0 to 255; for example, 0.5
                    // gives 127.5 + 0.5 = 128.
                    NetworkScope.JoinIcon(shading, surface, surfaceMatrix, (int)(base.idCount.Alpha * 255.0 + 0.5), 0);
                    break;
                case 2:
                    NetworkScope.FormatGroup(shading, surface, surfaceMatrix, (int)(base.idCount.Alpha * 255.0 + 0.5), 0);
                    break;
                case 3:
                    NetworkScope.ViewForm(shading, surface, surfaceMatrix, (int)(base.idCount.Alpha * 255.0 + 0.5), 0);
                    break;
                case 4:
                    NetworkScope.SearchContext(shading, surface, surfaceMatrix, (int)(base.idCount.Alpha * 255.0 + 0.5), 0);
                    break;
                case 5:
                    NetworkScope.Allocate(shading, surface, surfaceMatrix, (int)(base.idCount.Alpha * 255.0 + 0.5), 0);
                    break;
            }
            base.idCount = base.activeId;
        }

		/// <summary>
		/// Runs only when RenderImages is on. image.Image must be an ImageRenderingSurface; for any
		/// other type the as cast yields null and reading VisualImage throws
		/// NullReferenceException.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AttachEditor(GraphicImage image, PdfRenderingGraphicsState state)
        {
            if (!this.settings.RenderImages)
            {
                return;
            }
            base.AttachEditor(image, state);
            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
            matrix.Multiply(base.idCount.CTM);
            PdfStream imageStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;
            base.idCount = base.activeId;
        }

		/// <summary>
		/// Follows the same path as AttachEditor, with the same cast requirement, and also converts
		/// the current color into rgbBuffer.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void JoinForm(GraphicImage image, PdfRenderingGraphicsState state)
        {
            if (!this.settings.RenderImages)
            {
                return;
            }
            base.JoinForm(image, state);
            PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
            matrix.Multiply(base.idCount.CTM);
            base.idCount.ColorSpace.ConvertToRgb(base.idCount.Color, 0, this.rgbBuffer, 0);
            PdfStream imageStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;
            base.idCount = base.activeId;
        }

		/// <summary>
		/// Replaces pageMatrix so later drawing is placed relative to the pattern tile's own
		/// corner. The tile's bounding box, taken through the pattern matrix and the page mapping,
		/// is mapped onto a box of the same size at the origin. patternMatrix is left as it was.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UncheckResource(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            base.UncheckResource(pattern, state);
            PdfMatrix matrix = new PdfMatrix(pattern.Matrix);
            matrix.Multiply(this.pageMatrix);
            double[] bbox = pattern.Bbox;
            double[] target = matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            // Normalizes the target to start at the origin; for example, a transformed box from
            // (40,60) to (140,110) becomes (0,0) to (100,50).
            target[2] -= target[0];
            target[0] = 0.0;
            target[3] -= target[1];
            target[1] = 0.0;
            bbox = pattern.Bbox;
            bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            bbox = this.pageMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            // The source is the same box taken through the pattern matrix and then pageMatrix as
            // two separate steps.
            PdfMatrix mapping = this.BuildRectangleMapping(bbox, target);
            mapping.Multiply(this.pageMatrix);
            this.pageMatrix = mapping;
            base.idCount = base.activeId;
        }

        /// <summary>
        /// Builds a scale-and-translate matrix with no rotation or shear that sends each source
        /// corner to the matching target corner. For example, source x 40 to 140 and target 0 to
        /// 100 give M11 = (0-100)/(40-140) = 1 and TX = 0 - 40*1 = -40.
        /// </summary>
        private PdfMatrix BuildRectangleMapping(double[] source, double[] target)
        {
            int x1 = 0;
            int y1 = 1;
            int x2 = 2;
            int y2 = 3;
            PdfMatrix matrix = new PdfMatrix();
            double delta = source[x1] - source[x2];
            // A source extent under about 0.001 would divide by nearly zero, so that axis keeps
            // scale 1 and only the translation moves it.
            matrix.M11 = ((Math.Abs(delta) < 0.0010000000474974513) ? 1.0 : ((target[x1] - target[x2]) / delta));
            delta = source[y1] - source[y2];
            matrix.M22 = ((Math.Abs(delta) < 0.0010000000474974513) ? 1.0 : ((target[y1] - target[y2]) / delta));
            matrix.TX = target[x1] - source[x1] * matrix.M11;
            matrix.TY = target[y1] - source[y1] * matrix.M22;
            matrix.M12 = 0.0;
            matrix.M21 = 0.0;
            return matrix;
        }

		/// <summary>
		/// Adds only the idCount reset to the base call.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FindProcess(GraphicPattern pattern)
        {
            base.FindProcess(pattern);
            base.idCount = base.activeId;
        }

		/// <summary>
		/// Works out the tiling grid for a pattern paint. It computes the tile size in output units
		/// and the first and last column and row of tiles covering the clip box. For a general
		/// matrix they come from pattern space through the inverse matrix; for an aligned tile they
		/// come from whole-pixel steps off the rounded origin.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void PublishVector(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix transform, bool isStroke)
        {
            if (!this.settings.RenderGraphics)
            {
                return;
            }
            base.PublishVector(path, state, transform, isStroke);
            // isStroke chooses between the stroke and the fill pattern of the state.
            GraphicPattern pattern = isStroke ? state.StrokePattern : state.FillPattern;
            BoundingBox clipBox = new BoundingBox((int)this.clipRectangle.Left, (int)this.clipRectangle.Top, (int)(this.clipRectangle.Left + this.clipRectangle.Width), (int)(this.clipRectangle.Top + this.clipRectangle.Height));
            // An empty clip box leaves nothing to tile.
            if (clipBox.Width <= 0 || clipBox.Height <= 0)
            {
                return;
            }
            PdfMatrix matrix = new PdfMatrix(this.patternMatrix);
            matrix.Multiply(pattern.Matrix);
            // The tile counts as aligned when its box starts at (0,0), spans exactly one XStep by
            // one YStep, and matrix.IsScaled() or matrix.Is90Rotated() is true.
            bool aligned = pattern.Bbox[0] == 0.0 && pattern.Bbox[1] == 0.0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (matrix.IsScaled() || matrix.Is90Rotated());
            double[] tileRect = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double tileWidth = tileRect[2] - tileRect[0];
            double tileHeight = tileRect[3] - tileRect[1];
            int tilePixelWidth = (int)Math.Ceiling(tileRect[2] - tileRect[0]);
            int tilePixelHeight = (int)Math.Ceiling(tileRect[3] - tileRect[1]);
            // Ceiling turns any positive width into at least 1, but a zero or slightly negative
            // width gives 0. Forcing 1 keeps the integer divisions below from dividing by zero.
            if (tilePixelWidth == 0)
            {
                tilePixelWidth = 1;
            }
            if (tilePixelHeight == 0)
            {
                tilePixelHeight = 1;
            }
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            double[] area = inverse.TransformRectangle((double)clipBox.X1, (double)clipBox.Y1, (double)clipBox.X2, (double)clipBox.Y2);
            // The range is widened by the tile's box on each side. For example, area x from 25 to
            // 95 with box 0 to 10 and XStep 10 gives floor(15/10) = 1 and ceil(95/10) = 10.
            int firstColumn = (int)Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);
            int lastColumn = (int)Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);
            int firstRow = (int)Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);
            int lastRow = (int)Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);
            if (aligned)
            {
                int originX = (int)Math.Round(matrix.TX);
                int originY = (int)Math.Round(matrix.TY);
                // Integer division truncates toward zero, so a position left of the origin needs
                // one less. For example, X1 = -5, origin 0 and width 10 give -5/10 = 0, corrected
                // to -1.
                firstColumn = (clipBox.X1 - originX) / tilePixelWidth;
                if (clipBox.X1 < originX)
                {
                    firstColumn--;
                }
                lastColumn = (clipBox.X2 - originX) / tilePixelWidth;
                // Using <= treats the right edge as exclusive: X2 exactly at the origin gives 0/10
                // = 0, corrected to -1.
                if (clipBox.X2 <= originX)
                {
                    lastColumn--;
                }
                firstRow = (clipBox.Y1 - originY) / tilePixelHeight;
                if (clipBox.Y1 < originY)
                {
                    firstRow--;
                }
                lastRow = (clipBox.Y2 - originY) / tilePixelHeight;
                if (clipBox.Y2 <= originY)
                {
                    lastRow--;
                }
            }
            // If the first tile, rounded, would start past the clip edge, it steps back one tile.
            // For example, TX 3, tile width 10, firstColumn 0 and X1 0 give (int)3.5 = 3 > 0, so
            // firstColumn becomes -1.
            if ((int)(matrix.TX + (double)firstColumn * tileWidth + 0.5) > clipBox.X1)
            {
                firstColumn--;
            }
            if ((int)(matrix.TY + (double)firstRow * tileHeight + 0.5) > clipBox.Y1)
            {
                firstRow--;
            }
            base.idCount = base.activeId;
        }

		/// <summary>
		/// Runs only when state.ExtractDialog is set. base.idCount.DisplayItem must be an object
		/// array holding a GraphicSoftMask and a four-number box. The box's bounds in output space
		/// are stored on the mask, and output coordinates are shifted to start at them.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ViewMemory(double[] bbox, PdfRenderingGraphicsState state)
        {
            if (state.ExtractDialog == null)
            {
                return;
            }
            base.ViewMemory(bbox, state);
            object[] items = base.idCount.DisplayItem as object[];
            GraphicSoftMask softMask = items[0] as GraphicSoftMask;
            double[] maskBox = items[1] as double[];
            // Min and max accept the box's corners in either order.
            double minX = Math.Min(maskBox[0], maskBox[2]);
            double maxX = Math.Max(maskBox[0], maskBox[2]);
            double minY = Math.Min(maskBox[1], maskBox[3]);
            double maxY = Math.Max(maskBox[1], maskBox[3]);
            PdfPoint bottomLeft = new PdfPoint(minX, minY);
            PdfPoint bottomRight = new PdfPoint(maxX, minY);
            PdfPoint topLeft = new PdfPoint(minX, maxY);
            PdfPoint topRight = new PdfPoint(maxX, maxY);
            // All four corners are transformed because a rotation or shear can make any of them
            // the extreme. The min and max below then give the enclosing box.
            bottomLeft = base.idCount.CTM.TransformPoint(bottomLeft);
            bottomRight = base.idCount.CTM.TransformPoint(bottomRight);
            topLeft = base.idCount.CTM.TransformPoint(topLeft);
            topRight = base.idCount.CTM.TransformPoint(topRight);
            bottomLeft = this.pageMatrix.TransformPoint(bottomLeft);
            bottomRight = this.pageMatrix.TransformPoint(bottomRight);
            topLeft = this.pageMatrix.TransformPoint(topLeft);
            topRight = this.pageMatrix.TransformPoint(topRight);
            double left = Math.Min(Math.Min(bottomLeft.X, bottomRight.X), Math.Min(topLeft.X, topRight.X));
            double top = Math.Min(Math.Min(bottomLeft.Y, bottomRight.Y), Math.Min(topLeft.Y, topRight.Y));
            double right = Math.Max(Math.Max(bottomLeft.X, bottomRight.X), Math.Max(topLeft.X, topRight.X));
            double bottom = Math.Max(Math.Max(bottomLeft.Y, bottomRight.Y), Math.Max(topLeft.Y, topRight.Y));
            BoundingBox boundingBox = new BoundingBox(left, top, right, bottom);
            // Empty bounds leave the mask's Bounds unset and both matrices unchanged.
            if (boundingBox.Width > 0 && boundingBox.Height > 0)
            {
                softMask.Bounds = new int[] { boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2 };
                this.pageMatrix = new PdfMatrix(this.pageMatrix);
                // Makes the bounds' corner the new origin; for example, bounds starting at
                // (120,80) subtract 120 from TX and 80 from TY.
                this.pageMatrix.TX -= (double)boundingBox.X1;
                this.pageMatrix.TY -= (double)boundingBox.Y1;
                // patternMatrix is rebuilt from the shifted pageMatrix here, unlike in
                // UncheckResource.
                this.patternMatrix = new PdfMatrix(this.pageMatrix);
            }
            // For a luminosity mask with a canvas, a missing group color space falls back to gray,
            // and the backdrop color is converted to RGB through it.
            if (softMask.Luminosity && softMask.Canvas != null)
            {
                PdfColorSpace colorSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
                if (colorSpace == null)
                {
                    colorSpace = new PdfGrayColorSpace();
                }
                byte[] backdrop = new byte[3];
                colorSpace.ConvertToRgb(softMask.BackdropColor, 0, backdrop, 0);
            }
            base.idCount = base.activeId;
        }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FreePartition(PdfRenderingGraphicsState state)
        {
            // Without ExtractDialog the base call and the idCount reset are both skipped.
            if (state.ExtractDialog == null)
            {
                return;
            }
            base.FreePartition(state);
            object canvas = state.ExtractDialog.Canvas;
            base.idCount = base.activeId;
        }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SaveEmulator(PdfRenderingGraphicsState state)
        {
            base.SaveEmulator(state);
            base.idCount = base.activeId;
        }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void NavigateBuilder(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.NavigateBuilder(firstValues, secondValues, state, group);
            base.idCount = base.activeId;
        }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RemoveAssistant(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.RemoveAssistant(state, group);
            base.idCount = base.activeId;
        }

		/// <summary>
		/// Turns a path's operator bytes into one string and consumes coordinates from path.Points
		/// in step. Codes 0 and 1 take two numbers, 2 takes six, 3 and 4 take four, and 5 takes
		/// none. Any other code writes nothing and consumes nothing. lastX and lastY track the
		/// current point for code 3.
		/// </summary>
		internal static string HideRegistry(GraphicPath path)
        {
            double lastX = 0.0;
            double lastY = 0.0;
            StringBuilder builder = new StringBuilder();
            double[] points = path.Points;
            // Both arrays are read from their start offsets, so a path can be a window into larger
            // shared arrays.
            int pointIndex = path.PointsStart;
            byte[] operators = path.Operators;
            int operatorsStart = path.OperatorsStart;
            int operatorsCount = path.OperatorsCount;
            for (int i = operatorsStart; i < operatorsStart + operatorsCount; i++)
            {
                switch (operators[i])
                {
                    case 0:
                        // Path numbers use InvariantCulture, like the attributes.
                        builder.AppendFormat(CultureInfo.InvariantCulture, AssemblyResolver.DeleteControl(29246), points[pointIndex], points[pointIndex + 1]);
                        lastX = points[pointIndex++];
                        lastY = points[pointIndex++];
                        continue;
                    case 1:
                        builder.AppendFormat(CultureInfo.InvariantCulture, AssemblyResolver.DeleteControl(29299), points[pointIndex], points[pointIndex + 1]);
                        lastX = points[pointIndex++];
                        lastY = points[pointIndex++];
                        continue;
                    case 2:
                        builder.AppendFormat(CultureInfo.InvariantCulture, AssemblyResolver.DeleteControl(29352), new object[]
						{
							points[pointIndex],
							points[pointIndex + 1],
							points[pointIndex + 2],
							points[pointIndex + 3],
							points[pointIndex + 4],
							points[pointIndex + 5]
						});
                        // The current point becomes the curve's end, which is the last pair of the
                        // six numbers.
                        lastX = points[pointIndex + 4];
                        lastY = points[pointIndex + 5];
                        pointIndex += 6;
                        continue;
                    // Uses the current point as the first control point, turning four numbers into
                    // a six-number curve. For example, a current point of (10,10) with 20, 30, 40,
                    // 50 writes 10, 10, 20, 30, 40, 50.
                    case 3:
                        builder.AppendFormat(CultureInfo.InvariantCulture, AssemblyResolver.DeleteControl(29352), new object[]
						{
							lastX,
							lastY,
							points[pointIndex],
							points[pointIndex + 1],
							points[pointIndex + 2],
							points[pointIndex + 3]
						});
                        lastX = points[pointIndex + 2];
                        lastY = points[pointIndex + 3];
                        pointIndex += 4;
                        continue;
                    // Repeats the end point as the second control point, so 1, 2, 3, 4 is written
                    // as 1, 2, 3, 4, 3, 4.
                    case 4:
                        builder.AppendFormat(CultureInfo.InvariantCulture, AssemblyResolver.DeleteControl(29352), new object[]
						{
							points[pointIndex],
							points[pointIndex + 1],
							points[pointIndex + 2],
							points[pointIndex + 3],
							points[pointIndex + 2],
							points[pointIndex + 3]
						});
                        lastX = points[pointIndex + 2];
                        lastY = points[pointIndex + 3];
                        pointIndex += 4;
                        continue;
                    case 5:
                        break;
                    default:
                        continue;
                }
                // Only code 5 reaches this Append, because every other case ends with continue.
                builder.Append(AssemblyResolver.DeleteControl(29510));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Writes M11, M12, M21, M22, TX, TY in that order with the invariant culture, so the
        /// decimal separator does not follow the thread culture.
        /// </summary>
        private static string FormatMatrix(PdfMatrix matrix)
        {
            return string.Format(CultureInfo.InvariantCulture, AssemblyResolver.DeleteControl(29515), new object[]
			{
				matrix.M11,
				matrix.M12,
				matrix.M21,
				matrix.M22,
				matrix.TX,
				matrix.TY
			});
		}
	}
}
