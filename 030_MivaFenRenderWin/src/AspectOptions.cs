/*
 * Turns PDF page drawing callbacks from the TemplateDictionary base into XML elements written
 * through an XmlTextWriter, with path geometry serialised as text and each transform written as a
 * device matrix attribute. The constructor builds a device matrix from the crop box and page
 * rotation, and the stroke, fill and clip overrides multiply the current transformation onto a
 * copy of that matrix before writing it. A stack of per-save-level counters records elements left
 * open by clips, so that the matching graphics-state restore closes them in order. After any
 * early-exit checks, the overrides call their base method and then set variableCount back to
 * variablePosition. The shading, mask and tiling-pattern overrides compute device-space boxes and
 * update the shared matrices without writing elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Core;

using System.Xml;
using System.Text;


namespace MivaFen.Render.Win
{
	/// <summary>
	/// This renderer produces a string representation of page rendering informattion.
	/// </summary>
	internal class AspectOptions : TemplateDictionary
	{

		/// <summary>
		/// Page size after rotation: a quarter-turn swaps the crop box's width and height.
		/// SearchIcon uses these values to reset clipArea.
		/// </summary>
		double pageWidth;
		double pageHeight;
		/// <summary>
		/// Scratch output for ConvertToRgb; only bytes 0 to 2 are read after each conversion.
		/// </summary>
		byte[] colorBuffer;

		/// <summary>
		/// Device-space bounds used by the shading and tiling-pattern overrides. The constructor
		/// and every SearchIcon reset it to the whole rotated page.
		/// </summary>
		private PdfVisualRectangle clipArea;

		/// <summary>
		/// Shared output. Elements opened by SortAssistant and PrintMenu stay open across calls
		/// until SearchIcon closes them, so element nesting follows graphics-state nesting.
		/// </summary>
		private XmlTextWriter writer;
		private PdfRendererSettings settings;
		/// <summary>
		/// One entry per save level. Each int[1] holds how many elements were opened at that level;
		/// because it is an array, Peek()[0] += 1 changes the counter in place without popping it.
		/// </summary>
		private Stack<int[]> openElements;
		/// <summary>
		/// Numbers the keys that SortAssistant generates, so each non-overprint clip gets a
		/// different key within this instance.
		/// </summary>
		private int clipPathCounter;

		/// <summary>
		/// Invokes base constructor.
		/// </summary>
		internal AspectOptions(XmlTextWriter writer, PdfRendererSettings rendererSettings, PdfStandardRectangle cropSize, int rotate)
			: base(null)
		{
			this.settings = rendererSettings;
			this.writer = writer;

			// Rotation 0 or ±180 keeps the crop width and height, and any other value swaps them.
			// Example: a 612 by 792 box with rotate 90 gives pageWidth 792 and pageHeight 612.
			switch (rotate)
			{
				case 0:
				case 180:
				case -180:
					this.pageWidth = cropSize.Width;
					this.pageHeight = cropSize.Height;
					break;
				default:
					this.pageWidth = cropSize.Height;
					this.pageHeight = cropSize.Width;
					break;
			}

			// The corners LLX, LLY, URX and URY are passed into the parameters named clip_x,
			// clip_y, clipWidth and clipHeight, so SortPartition receives corner coordinates, not
			// sizes.
			deviceMatrix = SortPartition(cropSize.LLX, cropSize.LLY, cropSize.URX, cropSize.URY, rotate);

			// The tiling-pattern code starts from patternMatrix, and ViewDevice later keeps it in
			// step with deviceMatrix.
			patternMatrix = new PdfMatrix(deviceMatrix);

			// Allocated once and reused by every colour conversion in this instance.
			colorBuffer = new byte[16384];

			openElements = new Stack<int[]>();
			// Base level of the element-count stack; it is never matched by a restore, so
			// SearchIcon's Count check keeps a stray restore from popping the base level.
			openElements.Push(new int[1]);
			// Key numbering restarts at 0 for each instance.
			clipPathCounter = 0;

			// The initial clip is the whole rotated page in device units.
			clipArea = new PdfVisualRectangle(0, 0, this.pageWidth, this.pageHeight);
		}



		/// <summary>
		/// Lookup tables indexed by enum value: lineJoins and lineCaps hold three entries each, so
		/// LineJoin and LineCap must cast to 0, 1 or 2. fillRules holds two entries, selected by
		/// bit 1 of the Flags value.
		/// </summary>
		static string[] lineJoins = new string[] { ClientEditor.ConnectStream(29687), ClientEditor.ConnectStream(29698), ClientEditor.ConnectStream(29709) };
		static string[] lineCaps = new string[] { ClientEditor.ConnectStream(29720), ClientEditor.ConnectStream(29698), ClientEditor.ConnectStream(29729) };
		static string[] fillRules = new string[] { ClientEditor.ConnectStream(29742), ClientEditor.ConnectStream(29757) };



		/// <summary>
		/// CTM graphics state parameter.
		/// </summary>
		private PdfMatrix deviceMatrix;
		/// <summary>
		/// CTM for calculation of the pattern space.
		/// </summary>
		private PdfMatrix patternMatrix;


		/// <summary>
		/// Converts page box to pdf page rotation matrix.
		/// </summary>
		internal PdfMatrix SortPartition(double clip_x, double clip_y, double clipWidth, double clipHeight, int rotation)
		{
			// Scale stays 1, so the result only mirrors, rotates and offsets and never resizes.
			double scaleX = 1;
			double scaleY = 1;

			PdfMatrix pdfRotationMatrix = new PdfMatrix();

			// Rotation 0 offsets by the negated left edge and by URY, then mirrors y, which turns
			// PDF's upward y axis into a downward one. Any value not listed here, such as 45 or
			// 360, returns the unmodified new matrix.
			switch (rotation)
			{
				case 0:
					pdfRotationMatrix.Translate(-clip_x, clipHeight);
					pdfRotationMatrix.Scale(scaleX, -scaleY);
					break;
				case 90:
				case -270:
					pdfRotationMatrix.Rotate(90);
					pdfRotationMatrix.Scale(scaleX, -scaleY);
					pdfRotationMatrix.Translate(-clip_x, -clip_y);
					break;
				case 180:
				case -180:
					pdfRotationMatrix.Scale(-scaleX, scaleY);
					pdfRotationMatrix.Translate(-clipWidth, -clip_y);
					break;
				case 270:
				case -90:
					pdfRotationMatrix.Rotate(-90);
					pdfRotationMatrix.Scale(scaleX, -scaleY);
					pdfRotationMatrix.Translate(-clipWidth, -clipHeight);
					break;
			}

			return pdfRotationMatrix;
		}





		#region Overrides

		/// <summary>
		/// Saves graphics state.
		/// </summary>
		/// <param name="graphicsState">Referfgence to graphics state.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ListReference(PdfRenderingGraphicsState graphicsState)
		{
			// The base class saves its state first, and then this class opens a new counting
			// level.
			base.ListReference(graphicsState);

			// Elements opened after this save are counted here, so the matching SearchIcon closes
			// exactly those elements.
			openElements.Push(new int[1]);

			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Restores graphics state.
		/// </summary>
		/// <param name="graphicsState">Referfgence to graphics state.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SearchIcon(PdfRenderingGraphicsState graphicsState)
		{
			base.SearchIcon(graphicsState);

			// The constructor's base level is never popped. Elements counted there are not closed
			// by this class.
			if (openElements.Count > 1)
			{
				int[] transparency = openElements.Pop();

				// Writes one end element per counted element. Example: two clips since the
				// matching save give a counter of 2, which writes two end tags.
				while (transparency[0] > 0)
				{
					this.writer.WriteEndElement();
					transparency[0]--;
				}
			}

			// The clip is reset to the full page whatever it was before the matching save.
			clipArea = new PdfVisualRectangle(0, 0, pageWidth, pageHeight);

			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Concatenates current transformation matrix.
		/// </summary>
		/// <param name="graphicsState">Referfgence to graphics state.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void QuotePage(PdfRenderingGraphicsState graphicsState)
		{
			base.QuotePage(graphicsState);

			// The device matrix is not touched here, because every drawing call multiplies in the
			// current CTM itself.
			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Writes stroked path or stroked bounding box.
		/// </summary>
		/// <param name="path">Path to stroke.</param>
		/// <param name="graphicsState">Current graphics state object.</param>
		/// <param name="overprint">Set if stroke constitutes overprint.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ExtractAction(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, bool overprint)
		{
			// The check comes before the base call, so with graphics rendering off the base stroke
			// logic is skipped as well.
			if (!settings.RenderGraphics) return;

			// Call base function.
			base.ExtractAction(path, graphicsState, overprint);

			// Uses the colour and colour space held in variableCount after the base call, and
			// writes red, green and blue into colorBuffer bytes 0, 1 and 2.
			variableCount.ColorSpace.ConvertToRgb(variableCount.Color, 0, colorBuffer, 0);

			// Path points stay in user space. The combined page and CTM transform goes into the
			// element's matrix attribute at the end.
			PdfMatrix deviceCTM = new PdfMatrix(deviceMatrix);
			deviceCTM.Multiply(variableCount.CTM);

			writer.WriteStartElement(ClientEditor.ConnectStream(28803));
			writer.WriteAttributeString(ClientEditor.ConnectStream(28812), AspectOptions.DeleteSolution(path));
			writer.WriteAttributeString(ClientEditor.ConnectStream(28815), ClientEditor.ConnectStream(28824));
			writer.WriteAttributeString(ClientEditor.ConnectStream(28833), String.Format(ClientEditor.ConnectStream(28846), colorBuffer[0], colorBuffer[1], colorBuffer[2]));
			// Alpha, line width and dash values use the invariant culture, so the decimal
			// separator stays the same whatever the system locale.
			writer.WriteAttributeString(ClientEditor.ConnectStream(28891), String.Format(System.Globalization.CultureInfo.InvariantCulture, ClientEditor.ConnectStream(28920), graphicsState.StrokeAlpha));

			writer.WriteAttributeString(ClientEditor.ConnectStream(28945), String.Format(System.Globalization.CultureInfo.InvariantCulture, ClientEditor.ConnectStream(28920), graphicsState.LineWidth));
			writer.WriteAttributeString(ClientEditor.ConnectStream(28970), AspectOptions.lineCaps[(int)graphicsState.LineCap]);
			writer.WriteAttributeString(ClientEditor.ConnectStream(28999), AspectOptions.lineJoins[(int)graphicsState.LineJoin]);

			// Dash attributes are written only for a non-empty array. Null or empty writes neither
			// the dash list nor the phase.
			if (graphicsState.DashPattern != null)
			{
				if (graphicsState.DashPattern.Length > 0)
				{
					string dashPattern = String.Format(System.Globalization.CultureInfo.InvariantCulture, ClientEditor.ConnectStream(28920), graphicsState.DashPattern[0]);

					for (int i = 1; i < graphicsState.DashPattern.Length; i++)
					{
						// The first entry uses the plain number format, and each further entry is
						// appended with the separator format. Example: [3, 2] gives the formatted
						// 3 followed by the separated 2.
						dashPattern += String.Format(System.Globalization.CultureInfo.InvariantCulture, ClientEditor.ConnectStream(29030), graphicsState.DashPattern[i]);
					}
					writer.WriteAttributeString(ClientEditor.ConnectStream(29057), dashPattern);
					writer.WriteAttributeString(ClientEditor.ConnectStream(29090), String.Format(System.Globalization.CultureInfo.InvariantCulture, ClientEditor.ConnectStream(28920), graphicsState.DashPhase));
				}
			}
			
			writer.WriteAttributeString(ClientEditor.ConnectStream(29125), AspectOptions.FormatMatrix(deviceCTM));
			writer.WriteEndElement();

			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Writes filled path or filled bounding box.
		/// </summary>
		/// <param name="path">Path to fill.</param>
		/// <param name="graphicsState">Current graphics state object.</param>
		/// <param name="fillMode">Fill mode: nonzero winding or even-odd.</param>
		/// <param name="overprint">Set if fill constitutes overprint.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void HideActivator(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool overprint)
		{
			// Ordinary fills follow RenderGraphics and overprint fills follow RenderText. Example:
			// with graphics off and text on, ordinary fills are skipped and overprint fills are
			// still written.
			if (!settings.RenderGraphics && !overprint) return;
			if (!settings.RenderText && overprint) return;

			// Call base function.
			base.HideActivator(path, graphicsState, fillMode, overprint);

			// The fill colour converted here supplies the first three bytes of colorBuffer, which
			// the next attributes read.
			variableCount.ColorSpace.ConvertToRgb(variableCount.Color, 0, colorBuffer, 0);

			PdfMatrix deviceCTM = new PdfMatrix(deviceMatrix);
			deviceCTM.Multiply(variableCount.CTM);

			writer.WriteStartElement(ClientEditor.ConnectStream(28803));
			writer.WriteAttributeString(ClientEditor.ConnectStream(28812), AspectOptions.DeleteSolution(path));
			writer.WriteAttributeString(ClientEditor.ConnectStream(28815), String.Format(ClientEditor.ConnectStream(28846), colorBuffer[0], colorBuffer[1], colorBuffer[2]));
			writer.WriteAttributeString(ClientEditor.ConnectStream(29144), String.Format(System.Globalization.CultureInfo.InvariantCulture, ClientEditor.ConnectStream(28920), graphicsState.FillAlpha));

			// Bit 1 of Flags selects the rule: Flags 2 or 3 give index 1, and Flags 0 or 1 give
			// index 0.
			writer.WriteAttributeString(ClientEditor.ConnectStream(29169), AspectOptions.fillRules[(((int)variableCount.Flags & 2) >> 1) & 1]);
			writer.WriteAttributeString(ClientEditor.ConnectStream(29125), AspectOptions.FormatMatrix(deviceCTM));
			writer.WriteEndElement();

			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Fills or strokes path with form.
		/// </summary>
		/// <param name="path">Path to fill.</param>
		/// <param name="graphicsState">Current graphics state object.</param>
		/// <param name="fillMode">Fill mode: nonzero winding or even-odd.</param>
		/// <param name="overprint">Set if fill constitutes overprint.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SortAssistant(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool overprint)
		{
			// Call base function.
			base.SortAssistant(path, graphicsState, fillMode, overprint);

			// The transform is built before the overprint check, but only the non-overprint branch
			// writes it.
			PdfMatrix deviceCTM = new PdfMatrix(deviceMatrix);
			deviceCTM.Multiply(variableCount.CTM);

			string childData = AspectOptions.DeleteSolution(path);


			// An overprint clip writes nothing and leaves both the counters and the key number
			// unchanged.
			if (!overprint)
			{
				// Counts only the group opened further down, because the keyed element and its
				// child are both closed within this call.
				openElements.Peek()[0] += 1;
				// The key is built from the same string used as the element name, followed by the
				// counter. The first call gets 0 and the next gets 1.
				string key = ClientEditor.ConnectStream(29188) + clipPathCounter++;

				this.writer.WriteStartElement(ClientEditor.ConnectStream(29188));
				this.writer.WriteAttributeString(ClientEditor.ConnectStream(29205), key);
				this.writer.WriteStartElement(ClientEditor.ConnectStream(28803));
				this.writer.WriteAttributeString(ClientEditor.ConnectStream(28812), childData);
				this.writer.WriteAttributeString(ClientEditor.ConnectStream(29169), AspectOptions.fillRules[(((int)variableCount.Flags & 2) >> 1) & 1]);
				this.writer.WriteAttributeString(ClientEditor.ConnectStream(29125), AspectOptions.FormatMatrix(deviceCTM));
				this.writer.WriteEndElement();
				this.writer.WriteEndElement();
				// This element stays open, and its attribute refers to the key built above.
				// SearchIcon writes its end tag when the current save level is restored.
				this.writer.WriteStartElement(ClientEditor.ConnectStream(29210));
				this.writer.WriteAttributeString(ClientEditor.ConnectStream(29213), ClientEditor.ConnectStream(29232) + key + ClientEditor.ConnectStream(29243));
			}

			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Clips current clip region by path.
		/// </summary>
		/// <param name="path">Path to fill.</param>
		/// <param name="graphicsState">Current graphics state object.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void PrintMenu(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState)
		{
			// Call base function.
			base.PrintMenu(path, graphicsState);

			// Opens a group and counts it, so the matching restore writes the end tag for it.
			this.writer.WriteStartElement(ClientEditor.ConnectStream(29210));
			// The counter belongs to the innermost save level. Without a preceding ListReference,
			// the group is counted at the base level.
			openElements.Peek()[0] += 1;
			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Writes pattern or shading fill.
		/// </summary>
		/// <param name="pattern">Pattern or stading to fill.</param>
		/// <param name="graphicsState">Current graphics state object.</param>
		/// <param name="overprint">Set if fill constitutes overprint.</param>
		/// <param name="stroke">Fill stroke path if set, non-stroke path if not set.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RegisterLine(GraphicShading pattern, PdfRenderingGraphicsState graphicsState, bool overprint, bool stroke)
		{
			if (!settings.RenderGraphics) return;

			// Call base function.
			base.RegisterLine(pattern, graphicsState, overprint, stroke);

			// A shading with no colour space ends here, after the base call and before the reset
			// at the end of the method.
			if (pattern.ColorSpace == null) return;

			//Get device CTM.
			PdfMatrix deviceCTM = new PdfMatrix(deviceMatrix);
			deviceCTM.Multiply(pattern.CTM);

			//Current presentation area.
			BoundingBox clip = new BoundingBox((int)clipArea.Left, (int)clipArea.Top, (int)(clipArea.Left + clipArea.Width), (int)(clipArea.Top + clipArea.Height));

			//Setup background
			byte[] background = null;
			// The background colour goes into its own three-byte array, not colorBuffer.
			if (pattern.UseBackground)
			{
				background = new byte[3];
				pattern.ColorSpace.ConvertToRgb(pattern.Background, 0, background, 0);
			}

			// Intersect current clip region with pattern area.
			if (pattern.Bbox[0] < pattern.Bbox[2] && pattern.Bbox[1] < pattern.Bbox[3])
			{
				double[] pattern_tbox = deviceCTM.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
				BoundingBox pattern_bbox = new BoundingBox(pattern_tbox[0], pattern_tbox[1], pattern_tbox[2], pattern_tbox[3]);
				clip = BoundingBox.Intersect(clip, pattern_bbox);

				// An empty intersection ends the call without allocating a canvas.
				if (clip.Width == 0 || clip.Height == 0) return;
			}

			// Prepare rendering.
			PdfMatrix temp = PdfMatrix.TranslatedMatrix(-clip.X1, -clip.Y1);

			double[] b_box_src = temp.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);

			BoundingBox b_box_tar = new BoundingBox(b_box_src[0], b_box_src[1], b_box_src[2], b_box_src[3]);
			PdfArgbIntRenderingSurface canvas = new PdfArgbIntRenderingSurface(b_box_tar.Width, b_box_tar.Height);

			// Combines the origin shift with the device CTM, so the shading routines map shading
			// coordinates straight to canvas pixels.
			temp.Multiply(deviceCTM);

			if (background != null)
			{
				// Packs an opaque ARGB pixel. Example: background 255,128,0 gives 0xFFFF8000,
				// which is then stored as an int.
				uint color = (uint)((255 << 24) | (background[0] << 16) | (background[1] << 8) | background[2]);
				for (int i = 0; i < canvas.Bitmap.Length; i++) canvas.Bitmap[i] = (int)color;
			}

			// The shading type defaults to 0 when the key is absent. Types 0, 6, 7 and any other
			// unlisted value leave the canvas as it is.
			switch ((int)pattern.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
			{
				case 1:
					// Alpha is scaled to 0 to 255 with rounding. Example: 0.5 × 255 + 0.5 = 128.0,
					// which becomes 128.
					ResourceEventArgs.OrderProject(pattern, canvas, temp, (int)(variableCount.Alpha * 255 + 0.5), 0);
					break;
				case 2:
					ResourceEventArgs.IncreaseStream(pattern, canvas, temp, (int)(variableCount.Alpha * 255 + 0.5), 0);
					break;
				case 3:
					ResourceEventArgs.AttachOutline(pattern, canvas, temp, (int)(variableCount.Alpha * 255 + 0.5), 0);
					break;
				case 4:
					ResourceEventArgs.BuildPage(pattern, canvas, temp, (int)(variableCount.Alpha * 255 + 0.5), 0);
					break;
				case 5:
					ResourceEventArgs.SplitContext(pattern, canvas, temp, (int)(variableCount.Alpha * 255 + 0.5), 0);
					break;
				case 6:
				case 7:
					break;
			}

			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Writes image fill.
		/// </summary>
		/// <param name="graphicImage">Image to fill.</param>
		/// <param name="graphicsState">Current graphics state object.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ResolveToolbox(GraphicImage graphicImage, PdfRenderingGraphicsState graphicsState)
		{
			// Image handling is gated by RenderImages before the base call.
			if (!settings.RenderImages) return;

			// Call base function.
			base.ResolveToolbox(graphicImage, graphicsState);

			PdfMatrix deviceCTM = new PdfMatrix(deviceMatrix);
			deviceCTM.Multiply(variableCount.CTM);

			// The image must be an ImageRenderingSurface; otherwise the as cast yields null and
			// the member access throws.
			PdfStream decodedImageStream = (graphicImage.Image as ImageRenderingSurface).VisualImage.ImageStream;

			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Writes "stencil" image fill.
		/// </summary>
		/// <param name="graphicImage">Image to fill.</param>
		/// <param name="graphicsState">Current graphics state object.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ListCondition(GraphicImage graphicImage, PdfRenderingGraphicsState graphicsState)
		{
			if (!settings.RenderImages) return;

			// Call base function.
			base.ListCondition(graphicImage, graphicsState);

			PdfMatrix deviceCTM = new PdfMatrix(deviceMatrix);
			deviceCTM.Multiply(variableCount.CTM);

			// Stencil images take their colour from the current fill colour.
			variableCount.ColorSpace.ConvertToRgb(variableCount.Color, 0, colorBuffer, 0);

			PdfStream decodedImageStream = (graphicImage.Image as ImageRenderingSurface).VisualImage.ImageStream;

			this.variableCount = variablePosition;
		}
		/// <summary>
		/// Increases group nesting level in mask graphics state.
		/// </summary><param name="transparencyMask">Mask pattern.</param>
		/// <param name="graphicsState">Current graphics state.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void IncreaseGroup(GraphicPattern transparencyMask, PdfRenderingGraphicsState graphicsState)
		{
			// Call base function.
			base.IncreaseGroup(transparencyMask, graphicsState);

			// Maps the mask's box to device space through the mask matrix and the device matrix,
			// to size the mask surface.
			PdfMatrix matrix = new PdfMatrix(transparencyMask.Matrix);
			matrix.Multiply(deviceMatrix);

			double[] patternArea = transparencyMask.Bbox;
			double[] deviceArea = matrix.TransformRectangle(patternArea[0], patternArea[1], patternArea[2], patternArea[3]);

			// Shifts the device box to the origin, keeping its width and height in slots 2 and 3.
			// Example: 50,20,250,120 becomes 0,0,200,100.
			deviceArea[2] = deviceArea[2] - deviceArea[0];
			deviceArea[0] = 0;

			deviceArea[3] = deviceArea[3] - deviceArea[1];
			deviceArea[1] = 0;

			// Figure out pattern to surface matrix.

			patternArea = transparencyMask.Bbox;
			// Transforms the same box again in two separate steps, first by the mask matrix and
			// then by the device matrix, to get the source area for MapAreaMatrix.
			patternArea = transparencyMask.Matrix.TransformRectangle(patternArea[0], patternArea[1], patternArea[2], patternArea[3]);
			patternArea = deviceMatrix.TransformRectangle(patternArea[0], patternArea[1], patternArea[2], patternArea[3]);
			PdfMatrix userToDevice = MapAreaMatrix(patternArea, deviceArea);
			userToDevice.Multiply(deviceMatrix);

			double surfaceWidth = deviceArea[2];
			double surfaceHeight = deviceArea[3];

			// The mask's mapping replaces deviceMatrix, so later drawing calls use it until
			// deviceMatrix is replaced again.
			deviceMatrix = userToDevice;

			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Builds an axis-aligned scale-and-offset matrix that maps the corners of patternArea onto
		/// those of deviceArea. Example: x from 50 to 250 mapped onto 0 to 200 gives M11 = −200 /
		/// −200 = 1 and TX = 0 − 50 × 1 = −50.
		/// </summary>
		private PdfMatrix MapAreaMatrix(double[] patternArea, double[] deviceArea)
		{
			int llx = 0, lly = 1, urx = 2, ury = 3;

			PdfMatrix matrix = new PdfMatrix();

			double width = patternArea[llx] - patternArea[urx];

			// A source width under 0.001 would make the division unstable, so the scale falls back
			// to 1. The height on the y axis is handled the same way.
			matrix.M11 = Math.Abs(width) < 0.001f ? 1 : (deviceArea[llx] - deviceArea[urx]) / width;

			double height = patternArea[lly] - patternArea[ury];

			matrix.M22 = Math.Abs(height) < 0.001f ? 1 : (deviceArea[lly] - deviceArea[ury]) / height;

			matrix.TX = deviceArea[llx] - patternArea[llx] * matrix.M11;
			matrix.TY = deviceArea[lly] - patternArea[lly] * matrix.M22;

			// Shear terms are cleared, so any rotation in the inputs does not carry over into this
			// matrix.
			matrix.M12 = 0.0;
			matrix.M21 = 0.0;

			return matrix;
		}

		/// <summary>
		/// Removes group nesting level in mask graphics state.
		/// </summary>
		/// <param name="transparencyMask">Mask pattern.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void Enable(GraphicPattern transparencyMask)
		{
			// Call base function.
			base.Enable(transparencyMask);

			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Fills mask path.
		/// </summary>
		/// <param name="path">Path to fill.</param>
		/// <param name="graphicsState">Current graphics state object.</param>
		/// <param name="ctm">Current transformation matrix.</param>
		/// <param name="stroke">Fill stroke path if set, non-stroke path if not set.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EditPlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfMatrix ctm, bool stroke)
		{
			if (!settings.RenderGraphics) return;

			// Call base function.
			base.EditPlugin(path, graphicsState, ctm, stroke);

			// The stroke flag chooses between the stroke and fill tiling patterns.
			GraphicPattern pattern = stroke ? graphicsState.StrokePattern : graphicsState.FillPattern;

			//Current presentation area.
			BoundingBox clip = new BoundingBox((int)clipArea.Left, (int)clipArea.Top, (int)(clipArea.Left + clipArea.Width), (int)(clipArea.Top + clipArea.Height));
			// An empty clip ends the call after the base method has run and before the reset at
			// the end of the method.
			if (clip.Width <= 0 || clip.Height <= 0) return;

			//Get pattern transformation matrix.
			PdfMatrix patternDeviceCTM = new PdfMatrix(patternMatrix);
			// Combines the page-level pattern transform with the pattern's own matrix, giving
			// pattern space to device space.
			patternDeviceCTM.Multiply(pattern.Matrix);

			bool isPatternAppropriate = false;

			// The pixel-aligned path is used only when the cell box starts at the origin, matches
			// one step exactly, and the transform is scale-only or a 90-degree rotation.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
			{
				isPatternAppropriate = patternDeviceCTM.IsScaled() || patternDeviceCTM.Is90Rotated();
			}

			double[] patternBox = patternDeviceCTM.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double patternStepX = patternBox[2] - patternBox[0];
			double patternStepY = patternBox[3] - patternBox[1];

			// Tile size is rounded up to whole pixels, with 1 as the minimum. Example: 10.2 device
			// units gives 11.
			int patternWidth = (int)Math.Ceiling(patternBox[2] - patternBox[0]);
			int patternHeight = (int)Math.Ceiling(patternBox[3] - patternBox[1]);

			if (patternWidth == 0) patternWidth = 1;
			if (patternHeight == 0) patternHeight = 1;

			PdfMatrix pattern_to_target = new PdfMatrix(patternDeviceCTM);

			pattern_to_target.Invert();


			double[] targetBox = pattern_to_target.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);

			// Tile index range over the clip, found in pattern space through the inverse
			// transform. Example: clip left 25, cell right edge 10 and XStep 10 give floor(1.5) =
			// 1.
			int patternStartX = (int)Math.Floor((targetBox[0] - pattern.Bbox[2]) / pattern.XStep);
			int patternEndX = (int)Math.Ceiling((targetBox[2] - pattern.Bbox[0]) / pattern.XStep);

			int patternStartY = (int)Math.Floor((targetBox[1] - pattern.Bbox[3]) / pattern.YStep);
			int patternEndY = (int)Math.Ceiling((targetBox[3] - pattern.Bbox[1]) / pattern.YStep);

			if (isPatternAppropriate)
			{
				int patternTileX = (int)Math.Round(patternDeviceCTM.TX);
				int patternTileY = (int)Math.Round(patternDeviceCTM.TY);

				// Integer division truncates toward zero, so clip edges before the tile origin
				// need one less. Example: X1 = −5, origin 0 and width 10 give 0, corrected to −1.
				patternStartX = (clip.X1 - patternTileX) / patternWidth;
				if (clip.X1 < patternTileX)
				{
					patternStartX -= 1;
				}

				// The end edge uses <=, so an edge that lands exactly on the tile origin also
				// steps back one tile.
				patternEndX = (clip.X2 - patternTileX) / patternWidth;
				if (clip.X2 <= patternTileX)
				{
					patternEndX -= 1;
				}

				patternStartY = (clip.Y1 - patternTileY) / patternHeight;
				if (clip.Y1 < patternTileY)
				{
					patternStartY -= 1;
				}

				patternEndY = (clip.Y2 - patternTileY) / patternHeight;
				if (clip.Y2 <= patternTileY)
				{
					patternEndY -= 1;
				}
			}

			// If the first tile's rounded device position lies past the clip edge, start one tile
			// earlier so the edge is covered.
			if ((int)(patternDeviceCTM.TX + patternStartX * patternStepX + 0.5) > clip.X1) patternStartX -= 1;
			if ((int)(patternDeviceCTM.TY + patternStartY * patternStepY + 0.5) > clip.Y1) patternStartY -= 1;

			// Pixel extent of all tiles. Example: tiles −1 to 3 at width 10 give 5 × 10 = 50.
			int rectWidth = (patternEndX - patternStartX + 1) * patternWidth;
			int rectHeight = (patternEndY - patternStartY + 1) * patternHeight;

			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Fills clip region with mask.
		/// </summary>
		/// <param name="clip">Clip area.</param>
		/// <param name="graphicsState">Current graphics state object.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ViewDevice(double[] clip, PdfRenderingGraphicsState graphicsState)
		{
			//Check if there is a mask.
			if (graphicsState.ViewConnection == null) return;

			// Call base function.
			base.ViewDevice(clip, graphicsState);

			// DisplayItem is expected to be an object[] holding the soft mask at index 0 and its
			// box at index 1.
			object[] maskData = this.variableCount.DisplayItem as object[];
			GraphicSoftMask mask = maskData[0] as GraphicSoftMask;
			double[] mask_box = maskData[1] as double[];

			// Orders the corners, since the box may list them in either direction.
			double minx = Math.Min(mask_box[0], mask_box[2]);
			double maxx = Math.Max(mask_box[0], mask_box[2]);
			double miny = Math.Min(mask_box[1], mask_box[3]);
			double maxy = Math.Max(mask_box[1], mask_box[3]);

			PdfPoint p1 = new PdfPoint(minx, miny);
			PdfPoint p2 = new PdfPoint(maxx, miny);
			PdfPoint p3 = new PdfPoint(minx, maxy);
			PdfPoint p4 = new PdfPoint(maxx, maxy);

			// All four corners are transformed, because a rotation can change which corner ends up
			// as the minimum or maximum.
			p1 = this.variableCount.CTM.TransformPoint(p1);
			p2 = this.variableCount.CTM.TransformPoint(p2);
			p3 = this.variableCount.CTM.TransformPoint(p3);
			p4 = this.variableCount.CTM.TransformPoint(p4);

			p1 = this.deviceMatrix.TransformPoint(p1);
			p2 = this.deviceMatrix.TransformPoint(p2);
			p3 = this.deviceMatrix.TransformPoint(p3);
			p4 = this.deviceMatrix.TransformPoint(p4);

			double minxd = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
			double minyd = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));

			double maxxd = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
			double maxyd = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

			BoundingBox mask_area = new BoundingBox(minxd, minyd, maxxd, maxyd);

			// Only a mask area with positive size updates the mask bounds and the matrices.
			if (mask_area.Width > 0 && mask_area.Height > 0)
			{
				mask.Bounds = new int[] { mask_area.X1, mask_area.Y1, mask_area.X2, mask_area.Y2 };

				deviceMatrix = new PdfMatrix(deviceMatrix);

				// Moves device space so the mask area's top-left corner becomes the origin.
				// Example: X1 40 and Y1 30 reduce TX by 40 and TY by 30.
				deviceMatrix.TX -= mask_area.X1;
				deviceMatrix.TY -= mask_area.Y1;

				// patternMatrix follows the shifted matrix, so tiling patterns drawn inside the
				// mask line up with it.
				patternMatrix = new PdfMatrix(deviceMatrix);
			}

			if (mask.Luminosity && mask.Canvas != null)
			{
				PdfColorSpace cs = (mask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;

				// A group without a colour space is treated as gray when converting the backdrop
				// colour.
				if (cs == null) cs = new PdfGrayColorSpace();

				byte[] color = new byte[3];
				cs.ConvertToRgb(mask.BackdropColor, 0, color, 0);
			}
			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Sets soft mask alpha for clip region.
		/// </summary>
		/// <param name="graphicsState">Curent graphics state.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void PublishPlugin(PdfRenderingGraphicsState graphicsState)
		{
			// Without a mask this returns before the base call.
			if (graphicsState.ViewConnection == null) return;

			// Call base function.
			base.PublishPlugin(graphicsState);

			object spot = graphicsState.ViewConnection.Canvas;

			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Saves clip region and creates new clip region.
		/// </summary>
		/// <param name="graphicsState">Curent graphics state.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ViewOutline(PdfRenderingGraphicsState graphicsState)
		{
			// Call base function.
			base.ViewOutline(graphicsState);

			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Starts rendering of the box group.
		/// </summary>
		/// <param name="clip">Clip area.</param>
		/// <param name="box">Box area to render.</param>
		/// <param name="graphicsState">Current graphics state.</param>
		/// <param name="group">Group to be rendered.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void LoadConnection(double[] clip, double[] box, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
		{
			// Call base function.
			base.LoadConnection(clip, box, graphicsState, group);

			// Apart from the shared reset, group start is left entirely to the base class.
			this.variableCount = variablePosition;
		}

		/// <summary>
		/// Saves group state and sets clip region to box area.
		/// </summary>
		/// <param name="graphicsState">Current graphics state.</param>
		/// <param name="group">Transparency group being rendered.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SaveDomain(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
		{
			// Call base function.
			base.SaveDomain(graphicsState, group);

			this.variableCount = variablePosition;
		}

		#endregion

		/// <summary>
		/// Prints path segments into a string.
		/// </summary>
		/// <param name="path">Path to process.</param>
		/// <returns>String of path commands.</returns>
		internal static string DeleteSolution(GraphicPath path)
		{
			// Tracks the current point, because CurveTo1 takes its first control point from it.
			double prevPointX = 0;
			double prevPointY = 0;

			System.Text.StringBuilder builder = new System.Text.StringBuilder();

			double[] points = path.Points;
			// Reads points from PointsStart and operators from OperatorsStart, for OperatorsCount
			// operators. MoveTo and LineTo use 2 values, CurveTo uses 6, CurveTo1 and CurveTo2 use
			// 4, and Close uses none.
			int pointsIndex = path.PointsStart;

			byte[] operators = path.Operators;
			int operatorsIndex = path.OperatorsStart;

			int length = path.OperatorsCount;

			for (int i = operatorsIndex; i < operatorsIndex + length; i++)
			{
				switch (operators[i])
				{
					case PdfPathOperator.MoveTo:
						System.Text.StringBuilder move = builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ClientEditor.ConnectStream(29246), points[pointsIndex], points[pointsIndex + 1]);
						prevPointX = points[pointsIndex++];
						prevPointY = points[pointsIndex++];
						break;
					case PdfPathOperator.LineTo:
						builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ClientEditor.ConnectStream(29299), points[pointsIndex], points[pointsIndex + 1]);
						prevPointX = points[pointsIndex++];
						prevPointY = points[pointsIndex++];
						break;
					case PdfPathOperator.CurveTo:
						System.Text.StringBuilder bezier = builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ClientEditor.ConnectStream(29352), points[pointsIndex], points[pointsIndex + 1], points[pointsIndex + 2], points[pointsIndex + 3], points[pointsIndex + 4], points[pointsIndex + 5]);
						prevPointX = points[pointsIndex + 4];
						prevPointY = points[pointsIndex + 5];
						pointsIndex += 6;
						break;
					case PdfPathOperator.CurveTo1:
						// CurveTo1 writes the current point as the first control point, followed
						// by its own two stored points.
						System.Text.StringBuilder dzier = builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ClientEditor.ConnectStream(29352), prevPointX, prevPointY, points[pointsIndex], points[pointsIndex + 1], points[pointsIndex + 2], points[pointsIndex + 3]);
						prevPointX = points[pointsIndex + 2];
						prevPointY = points[pointsIndex + 3];
						pointsIndex += 4;
						break;
					case PdfPathOperator.CurveTo2:
						// CurveTo2 repeats its end point as the second control point. Example:
						// stored 1,2,3,4 is written as 1,2,3,4,3,4.
						System.Text.StringBuilder cierzut = builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ClientEditor.ConnectStream(29352), points[pointsIndex], points[pointsIndex + 1], points[pointsIndex + 2], points[pointsIndex + 3], points[pointsIndex + 2], points[pointsIndex + 3]);
						prevPointX = points[pointsIndex + 2];
						prevPointY = points[pointsIndex + 3];
						pointsIndex += 4;
						break;
					case PdfPathOperator.Close:
						// Close writes a fixed token and does not move the current point.
						System.Text.StringBuilder closeBatch = builder.Append(ClientEditor.ConnectStream(29510));
						break;
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Supplies the matrix attribute for the stroke, fill and clip elements.
		/// </summary>
		private static string FormatMatrix(PdfMatrix matrix)
		{
			// Matrix order is M11, M12, M21, M22, TX, TY; it uses the invariant culture.
			return String.Format(System.Globalization.CultureInfo.InvariantCulture, ClientEditor.ConnectStream(29515), matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
		}
	}
}
