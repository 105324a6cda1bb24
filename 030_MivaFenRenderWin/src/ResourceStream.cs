/*
 * Turns drawing callbacks into XML elements written to a shared XmlTextWriter. Each path element
 * carries its coordinates, paint attributes and a transform made from the page matrix times the
 * current matrix. The page matrix comes from the page box and rotation at construction, and
 * pattern setup and soft-mask setup can later replace it. Each clip opens a group element that is
 * counted on a stack entry pushed per saved state, and the matching restore closes those groups,
 * so saves and restores must arrive in balanced order. Most overrides call the base first, read
 * lastValues, then reassign it from containerCount.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen;
using System.Xml;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.Globalization;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Renderer that produces SVG output.
	/// </summary>
	internal class ResourceStream : ResourceLayout
	{
		/// <summary>
		/// Page size after rotation is applied; it also gives the extent that the clip rectangle is
		/// reset to on construction and on each restore.
		/// </summary>
		private double pageWidth;
		private double pageHeight;
		/// <summary>
		/// Reused target for color conversion; only its first three bytes are read when colors are
		/// written.
		/// </summary>
		private byte[] rgbBuffer;
		/// <summary>
		/// Clip area in page space; UpdateAddin and BuildProcess truncate it to integer bounds.
		/// </summary>
		private PdfVisualRectangle clipRectangle;
		private XmlTextWriter xmlWriter;
		private PdfRendererSettings renderSettings;
		/// <summary>
		/// One entry per saved graphics state, each counting the group elements that clips opened
		/// at that level. An int[] is used so that Peek()[0]++ can change the count in place
		/// without a pop and push.
		/// </summary>
		private Stack<int[]> groupStack;
		/// <summary>
		/// Suffix for clip ids; it only grows, so ids stay distinct within one instance.
		/// </summary>
		private int clipPathCounter;
		/// <summary>
		/// Maps page coordinates to output coordinates and is the left factor of every element
		/// transform.
		/// </summary>
		private PdfMatrix pageMatrix;
		/// <summary>
		/// Base for pattern tiling in BuildProcess; it is copied from pageMatrix here and rebuilt
		/// whenever FormatDialog shifts the page.
		/// </summary>
		private PdfMatrix patternMatrix;

		/// <summary>
		/// Constructs new SVG renderer.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="settings"></param>
		/// <param name="pageBox"></param>
		/// <param name="rotation"></param>
		internal ResourceStream(XmlTextWriter writer, PdfRendererSettings settings, PdfStandardRectangle pageBox, int rotation) : base(null)
		{
			this.renderSettings = settings;
			this.xmlWriter = writer;
			// Quarter-turn rotations swap the axes. For example, a 612×792 box at rotation 90
			// gives pageWidth 792 and pageHeight 612. Any value other than 0, 180 or -180 takes
			// the swap branch.
			if (rotation == 0 || rotation == 180 || rotation == -180)
			{
				pageWidth = pageBox.Width;
				pageHeight = pageBox.Height;
			}
			else
			{
				pageWidth = pageBox.Height;
				pageHeight = pageBox.Width;
			}

			pageMatrix = CheckDirectory(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
			patternMatrix = new PdfMatrix(pageMatrix);

			rgbBuffer = new byte[16384];
			groupStack = new Stack<int[]>();
			// Base entry, so clips made before any save are still counted.
			groupStack.Push(new int[] { 0 });
			clipPathCounter = 0;

			clipRectangle = new PdfVisualRectangle(0, 0, pageWidth, pageHeight);
		}

		/// <summary>
		/// Indexed by the numeric LineJoin value, so that value must be 0, 1 or 2. Index 1 shares
		/// its looked-up string with lineCaps.
		/// </summary>
		private static string[] lineJoins = { PageResolver.EnableEmulator(29687), PageResolver.EnableEmulator(29698), PageResolver.EnableEmulator(29709) };

		/// <summary>
		/// Indexed by the numeric LineCap value, which must be 0, 1 or 2.
		/// </summary>
		private static string[] lineCaps = { PageResolver.EnableEmulator(29720), PageResolver.EnableEmulator(29698), PageResolver.EnableEmulator(29729) };

		/// <summary>
		/// Index 0 or 1 is picked from bit 1 of lastValues.Flags.
		/// </summary>
		private static string[] fillRules = { PageResolver.EnableEmulator(29742), PageResolver.EnableEmulator(29757) };

		#region Helper Methods

		/// <summary>
		/// Builds the matrix from page space to output space for a page box and rotation. Each case
		/// flips or rotates the axes and then translates by a box corner, so the page lands at the
		/// output origin.
		/// </summary>
		internal PdfMatrix CheckDirectory(double llx, double lly, double urx, double ury, int rotation)
		{
			double sx = 1;
			double sy = 1;

			PdfMatrix ctm = new PdfMatrix();

			// No default case: any rotation outside the eight listed values leaves an identity
			// matrix.
			switch (rotation)
			{
				case 0:
					{
						ctm.Translate(-llx, ury);
						ctm.Scale(sx, -sy);
					}
					break;
				case 90:
				case -270:
					{
						ctm.Rotate(90);
						ctm.Scale(sx, -sy);
						ctm.Translate(-llx, -lly);
					}
					break;
				case 180:
				case -180:
					{
						ctm.Scale(-sx, sy);
						ctm.Translate(-urx, -lly);
					}
					break;
				case 270:
				case -90:
					{
						ctm.Rotate(-90);
						ctm.Scale(sx, -sy);
						ctm.Translate(-urx, -ury);
					}
					break;
			}

			return ctm;
		}

		#endregion

		#region PdfRenderer Methods

		/// <summary>
		/// Save: pushes a fresh zero count, so clips made from here on are closed by the matching
		/// restore.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CopyComponent(PdfRenderingGraphicsState state)
		{
			base.CopyComponent(state);

			this.groupStack.Push(new int[] { 0 });

			this.lastValues = containerCount;

		}

		/// <summary>
		/// Restore: pops this level's count and writes that many end tags, closing the groups its
		/// clips opened. Calling it on an empty stack writes nothing.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ReduceAssistant(PdfRenderingGraphicsState state)
		{
			base.ReduceAssistant(state);
			if (this.groupStack.Count > 0)
			{
				int[] a = this.groupStack.Pop();

				while (a[0] > 0)
				{
					xmlWriter.WriteEndElement();
					a[0]--;
				}
			}

			// The clip rectangle returns to the full page and is not taken from the restored
			// state.
			clipRectangle = new PdfVisualRectangle(0, 0, pageWidth, pageHeight);

			this.lastValues = containerCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RebuildNetwork(PdfRenderingGraphicsState state)
		{
			base.RebuildNetwork(state);

			this.lastValues = containerCount;

		}

		/// <summary>
		/// Writes one stroked path element. It is skipped whenever RenderGraphics is off, text
		/// strokes included.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SearchVector(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
		{
			if (renderSettings.RenderGraphics == false)
				return;

			base.SearchVector(path, state, isText);

			lastValues.ColorSpace.ConvertToRgb(lastValues.Color, 0, rgbBuffer, 0);

			// The path data stays in user space; the element carries pageMatrix × CTM as its
			// transform.
			PdfMatrix ctm = new PdfMatrix(pageMatrix);
			ctm.Multiply(lastValues.CTM);

			xmlWriter.WriteStartElement(PageResolver.EnableEmulator(28803));
			xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(28812), ClearServer(path));
			xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(28815), PageResolver.EnableEmulator(28824));
			// The color comes from the first three bytes of rgbBuffer after lastValues.Color is
			// converted to RGB.
			xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(28833), String.Format(PageResolver.EnableEmulator(28846), rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
			xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(28891), String.Format(CultureInfo.InvariantCulture, PageResolver.EnableEmulator(28920), state.StrokeAlpha));
			xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(28945), String.Format(CultureInfo.InvariantCulture, PageResolver.EnableEmulator(28920), state.LineWidth));
			// An enum value outside 0–2 throws IndexOutOfRangeException here and at the next line.
			xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(28970), lineCaps[(int)state.LineCap]);
			xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(28999), lineJoins[(int)state.LineJoin]);
			// Dash values are joined as the first value plus a separator format for each later
			// value. The phase is only written when a non-empty dash array exists.
			if (state.DashPattern != null && state.DashPattern.Length > 0)
			{
				string pattern = String.Format(CultureInfo.InvariantCulture, PageResolver.EnableEmulator(28920), state.DashPattern[0]);
				for (int i = 1; i < state.DashPattern.Length; i++)
				{
					pattern += String.Format(CultureInfo.InvariantCulture, PageResolver.EnableEmulator(29030), state.DashPattern[i]);
				}

				xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(29057), pattern);
				xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(29090), String.Format(CultureInfo.InvariantCulture, PageResolver.EnableEmulator(28920), state.DashPhase));
			}
			xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(29125), FormatTransform(ctm));

			xmlWriter.WriteEndElement();

			this.lastValues = containerCount;
		}

		/// <summary>
		/// Writes one filled path element. Graphics fills and text fills are gated separately by
		/// RenderGraphics and RenderText.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FindRegistry(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			if (renderSettings.RenderGraphics == false && isText == false)
				return;

			if (renderSettings.RenderText == false && isText == true)
				return;

			base.FindRegistry(path, state, fillMode, isText);

			lastValues.ColorSpace.ConvertToRgb(lastValues.Color, 0, rgbBuffer, 0);

			PdfMatrix ctm = new PdfMatrix(pageMatrix);

			ctm.Multiply(lastValues.CTM);

			xmlWriter.WriteStartElement(PageResolver.EnableEmulator(28803));
			xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(28812), ClearServer(path));
			xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(28815), String.Format(PageResolver.EnableEmulator(28846), rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
			xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(29144), String.Format(CultureInfo.InvariantCulture, PageResolver.EnableEmulator(28920), state.FillAlpha));
			// Bit 1 of Flags picks the fill rule. For example, Flags 6 gives 6 & 2 = 2, then 2 >>
			// 1 = 1, so index 1 is used. Flags 5 gives index 0.
			xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(29169), fillRules[((int)this.lastValues.Flags & 2) >> 1 & 1]);
			xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(29125), FormatTransform(ctm));

			xmlWriter.WriteEndElement();

			this.lastValues = containerCount;

		}

		/// <summary>
		/// Adds a clip. A non-text clip writes a definition element that holds the path, then opens
		/// a group that refers to it by id. That group stays open until the restore that pops this
		/// level.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ToggleMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			base.ToggleMethod(path, state, fillMode, isText);

			PdfMatrix ctm = new PdfMatrix(pageMatrix);
			ctm.Multiply(lastValues.CTM);

			string pathData = ClearServer(path);

			// Text clips write nothing and do not change the count.
			if (isText == false)
			{
				// The count is raised before the group is opened, so the matching restore closes
				// exactly this group.
				this.groupStack.Peek()[0]++;

				//Clip path definition
				string cpid = PageResolver.EnableEmulator(29188) + this.clipPathCounter++;

				// The same looked-up string serves as the element name and as the id prefix, and
				// the id is that prefix followed by the counter value.
				xmlWriter.WriteStartElement(PageResolver.EnableEmulator(29188));
				xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(29205), cpid);

				xmlWriter.WriteStartElement(PageResolver.EnableEmulator(28803));
				xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(28812), pathData);
				xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(29169), fillRules[((int)this.lastValues.Flags & 2) >> 1 & 1]);
				xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(29125), FormatTransform(ctm));

				xmlWriter.WriteEndElement();

				xmlWriter.WriteEndElement();

				//start new group clipped by cp
				xmlWriter.WriteStartElement(PageResolver.EnableEmulator(29210));
				// The reference value wraps the id between two looked-up strings; the element is
				// left open on purpose.
				xmlWriter.WriteAttributeString(PageResolver.EnableEmulator(29213), PageResolver.EnableEmulator(29232) + cpid + PageResolver.EnableEmulator(29243));
			}
			this.lastValues = containerCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UnregisterWindow(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			base.UnregisterWindow(path, state);

			this.lastValues = containerCount;
		}

		/// <summary>
		/// Renders a shading onto an ARGB surface sized to the visible area. It returns early when
		/// graphics are off, when the shading has no color space, or when nothing is visible.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UpdateAddin(GraphicShading shading, PdfRenderingGraphicsState state, bool isStroke, bool isText)
		{
			if (renderSettings.RenderGraphics == false)
				return;

			base.UpdateAddin(shading, state, isStroke, isText);

			if (shading.ColorSpace == null)
				return;

			PdfMatrix ctm = new PdfMatrix(pageMatrix);

			ctm.Multiply(shading.CTM);

			// The clip rectangle is truncated to int bounds as the starting area.
			BoundingBox clipBbox = new BoundingBox((int)clipRectangle.Left, (int)clipRectangle.Top, (int)(clipRectangle.Left + clipRectangle.Width), (int)(clipRectangle.Top + clipRectangle.Height));

			byte[] background = null;

			if (shading.UseBackground)
			{
				background = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
			}

			// A reversed or zero-width shading Bbox is ignored, and the whole clip area is used.
			if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				double[] bbox = ctm.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				BoundingBox bboxbb = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
				clipBbox = BoundingBox.Intersect(clipBbox, bboxbb);
				if (clipBbox.Width == 0 || clipBbox.Height == 0)
					return;
			}

			// Moves the visible area's top-left corner to the surface origin, so the surface is
			// exactly clipBbox wide and tall.
			PdfMatrix surfaceTranslate = PdfMatrix.TranslatedMatrix(-clipBbox.X1, -clipBbox.Y1);

			double[] surfaceBboxScaled = surfaceTranslate.TransformRectangle(clipBbox.X1, clipBbox.Y1, clipBbox.X2, clipBbox.Y2);
			BoundingBox surfaceBbox = new BoundingBox(surfaceBboxScaled[0], surfaceBboxScaled[1], surfaceBboxScaled[2], surfaceBboxScaled[3]);

			PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(surfaceBbox.Width, surfaceBbox.Height);

			surfaceTranslate.Multiply(ctm);
			if (background != null)
			{
				// Packs the background as opaque ARGB. For example, RGB (255,128,0) gives
				// 0xFF000000 + 0xFF0000 + 0x8000 + 0 = 0xFFFF8000.
				int bgInt = unchecked((int)0xFF000000) + (background[0] << 16) + (background[1] << 8) + background[2];
				for (int i = 0; i < surface.Bitmap.Length; i++)
					surface.Bitmap[i] = bgInt;
			}
			// ShadingType picks the fill routine. A missing key reads as 0, so it and any type
			// above 5 draw nothing.
			switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
			{
				case 1:
					// Alpha is scaled to 0–255 with rounding; 0.5 becomes 128.
					DockingPaneToken.SelectFunction(shading, surface, surfaceTranslate, (int)(lastValues.Alpha * 255 + 0.5), 0);
					break;
				case 2:
					DockingPaneToken.DisconnectAspect(shading, surface, surfaceTranslate, (int)(lastValues.Alpha * 255 + 0.5), 0);
					break;
				case 3:
					DockingPaneToken.DisposeSelection(shading, surface, surfaceTranslate, (int)(lastValues.Alpha * 255 + 0.5), 0);
					break;
				case 4:
					DockingPaneToken.SelectComponent(shading, surface, surfaceTranslate, (int)(lastValues.Alpha * 255 + 0.5), 0);
					break;
				case 5:
					DockingPaneToken.Register(shading, surface, surfaceTranslate, (int)(lastValues.Alpha * 255 + 0.5), 0);
					break;
			}

			this.lastValues = containerCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FindMenu(GraphicImage image, PdfRenderingGraphicsState state)
		{
			if (renderSettings.RenderImages == false)
				return;

			base.FindMenu(image, state);

			PdfMatrix ctm = new PdfMatrix(pageMatrix);
			ctm.Multiply(lastValues.CTM);

			PdfStream imgs = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;

			this.lastValues = containerCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void IncreaseDockingPane(GraphicImage image, PdfRenderingGraphicsState state)
		{
			if (renderSettings.RenderImages == false)
				return;

			base.IncreaseDockingPane(image, state);

			PdfMatrix ctm = new PdfMatrix(pageMatrix);
			ctm.Multiply(lastValues.CTM);

			this.lastValues.ColorSpace.ConvertToRgb(this.lastValues.Color, 0, rgbBuffer, 0);
			PdfStream imgs = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;
			this.lastValues = containerCount;
		}

		/// <summary>
		/// Replaces pageMatrix so that the pattern cell maps onto a box at the origin with the
		/// cell's output size. The new matrix stays in effect until pageMatrix is assigned again.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CloneToolbar(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			base.CloneToolbar(pattern, state);

			PdfMatrix newCm = new PdfMatrix(pattern.Matrix);

			newCm.Multiply(this.pageMatrix);

			double[] tmpBbox = pattern.Bbox;
			double[] dbbox = newCm.TransformRectangle(tmpBbox[0], tmpBbox[1], tmpBbox[2], tmpBbox[3]);

			// Keeps only the output width and height, placed at the origin.
			dbbox[2] = dbbox[2] - dbbox[0];
			dbbox[0] = 0;
			dbbox[3] = dbbox[3] - dbbox[1];
			dbbox[1] = 0;

			tmpBbox = pattern.Bbox;
			tmpBbox = pattern.Matrix.TransformRectangle(tmpBbox[0], tmpBbox[1], tmpBbox[2], tmpBbox[3]);
			tmpBbox = this.pageMatrix.TransformRectangle(tmpBbox[0], tmpBbox[1], tmpBbox[2], tmpBbox[3]);
			// The source is the same Bbox, mapped by the pattern matrix and then by pageMatrix as
			// two separate steps.
			PdfMatrix newMat = CalculateTransformationMatrix(tmpBbox, dbbox);

			newMat.Multiply(this.pageMatrix);

			this.pageMatrix = newMat;

			this.lastValues = containerCount;
		}

		/// <summary>
		/// Axis-aligned map from src to dst, both given as [x1,y1,x2,y2]. Under x' = M11·x + TX,
		/// src [10,20,110,70] and dst [0,0,200,100] give M11 = -200/-100 = 2, M22 = -100/-50 = 2,
		/// TX = -20 and TY = -40.
		/// </summary>
		private PdfMatrix CalculateTransformationMatrix(double[] src, double[] dst)
		{
			int x1 = 0;
			int x2 = 2;
			int y2 = 3;
			PdfMatrix ctm = new PdfMatrix();

			double tmpSrc = src[x1] - src[x2];
			// A span below 0.001 keeps scale 1, which avoids dividing by zero on a flat box.
			ctm.M11 = Math.Abs(tmpSrc) < 0.001f ? 1 : (dst[x1] - dst[x2]) / tmpSrc;
			tmpSrc = src[1] - src[y2];
			ctm.M22 = Math.Abs(tmpSrc) < 0.001f ? 1 : (dst[1] - dst[y2]) / tmpSrc;
			ctm.TX = dst[x1] - src[x1] * ctm.M11;
			ctm.TY = dst[1] - src[1] * ctm.M22;

			ctm.M12 = 0;
			ctm.M21 = 0;

			return ctm;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void OrderGroup(GraphicPattern pattern)
		{
			base.OrderGroup(pattern);

			this.lastValues = containerCount;
		}

		/// <summary>
		/// Works out the range of pattern tile indices that cover the clip area, for a stroke or
		/// fill pattern.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BuildProcess(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
		{
			if (renderSettings.RenderGraphics == false)
				return;

			base.BuildProcess(path, state, matrix, isStroke);

			GraphicPattern pattern = isStroke ? state.StrokePattern : state.FillPattern;

			BoundingBox clipBbox = new BoundingBox((int)clipRectangle.Left, (int)clipRectangle.Top, (int)(clipRectangle.Left + clipRectangle.Width), (int)(clipRectangle.Top + clipRectangle.Height));

			// An empty or inverted clip needs no tiles.
			if (clipBbox.Width <= 0 || clipBbox.Height <= 0)
				return;

			PdfMatrix psctm = new PdfMatrix(patternMatrix);
			psctm.Multiply(pattern.Matrix);

			bool simpilified2NoClip = false;
			// The integer tiling path applies when the cell starts at the origin, is exactly one
			// step in size, and the matrix is only scaled or turned by a quarter.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
				(psctm.IsScaled() == true || psctm.Is90Rotated() == true))
			{
				simpilified2NoClip = true;
			}

			double[] bb = psctm.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double patternW = bb[2] - bb[0];
			double patternH = bb[3] - bb[1];

			// A zero-size rounded cell becomes 1 pixel, so the integer divisions below never
			// divide by zero.
			int intPatternW = (int)Math.Ceiling(bb[2] - bb[0]);
			int intPatternH = (int)Math.Ceiling(bb[3] - bb[1]);
			if (intPatternW == 0)
			{
				intPatternW = 1;
			}
			if (intPatternH == 0)
			{
				intPatternH = 1;
			}

			// The clip box is mapped back into pattern space to find tile indices by step.
			PdfMatrix invmat = new PdfMatrix(psctm);
			invmat.Invert();
			double[] pcb = invmat.TransformRectangle(clipBbox.X1, clipBbox.Y1, clipBbox.X2, clipBbox.Y2);

			int firstH = (int)Math.Floor((pcb[0] - pattern.Bbox[2]) / pattern.XStep);
			int lastH = (int)Math.Ceiling((pcb[2] - pattern.Bbox[0]) / pattern.XStep);
			int firstV = (int)Math.Floor((pcb[1] - pattern.Bbox[3]) / pattern.YStep);
			int lastV = (int)Math.Ceiling((pcb[3] - pattern.Bbox[1]) / pattern.YStep);

			if (simpilified2NoClip)
			{
				int tx = (int)Math.Round(psctm.TX);
				int ty = (int)Math.Round(psctm.TY);

				// Integer division truncates toward zero, so one is subtracted for clip edges
				// before the origin. For example, X1 = -5, tx = 0 and width 10 give 0, then -1.
				firstH = (clipBbox.X1 - tx) / intPatternW;
				if (clipBbox.X1 < tx)
					firstH -= 1;
				lastH = (clipBbox.X2 - tx) / intPatternW;
				if (clipBbox.X2 <= tx)
					lastH -= 1;
				firstV = (clipBbox.Y1 - ty) / intPatternH;
				if (clipBbox.Y1 < ty)
					firstV -= 1;
				lastV = (clipBbox.Y2 - ty) / intPatternH;
				if (clipBbox.Y2 <= ty)
					lastV -= 1;
			}

			// If the first tile's rounded origin still lies past the clip edge, the range starts
			// one tile earlier.
			if ((int)(psctm.TX + firstH * patternW + 0.5) > clipBbox.X1)
				firstH -= 1;
			if ((int)(psctm.TY + firstV * patternH + 0.5) > clipBbox.Y1)
				firstV -= 1;

			lastValues = containerCount;

		}
		#endregion

		#region PdfTransparencyGroupAndShadingRenderer Methods

		/// <summary>
		/// Soft-mask setup, done only when state.ShowDisk is set. DisplayItem must be an object[]
		/// holding the mask first and its region second.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FormatDialog(double[] bbox, PdfRenderingGraphicsState state)
		{
			if (state.ShowDisk != null)
			{

				base.FormatDialog(bbox, state);

				// The region may come in either corner order; Min and Max normalize it. For
				// example, [100,50,20,10] gives x 20–100 and y 10–50.
				object[] vsm = this.lastValues.DisplayItem as object[];
				GraphicSoftMask mask = vsm[0] as GraphicSoftMask;
				double[] region = vsm[1] as double[];

				double dblMinX = Math.Min(region[0], region[2]);
				double dblMaxX = Math.Max(region[0], region[2]);
				double dblMinY = Math.Min(region[1], region[3]);
				double dblMaxY = Math.Max(region[1], region[3]);

				PdfPoint ptLeftBottom = new PdfPoint(dblMinX, dblMinY);
				PdfPoint ptRightBottom = new PdfPoint(dblMaxX, dblMinY);
				PdfPoint ptLeftTop = new PdfPoint(dblMinX, dblMaxY);
				PdfPoint ptRightTop = new PdfPoint(dblMaxX, dblMaxY);

				// All four corners are mapped, because rotation or skew can move the extremes off
				// the original corners.
				ptLeftBottom = this.lastValues.CTM.TransformPoint(ptLeftBottom);
				ptRightBottom = this.lastValues.CTM.TransformPoint(ptRightBottom);
				ptLeftTop = this.lastValues.CTM.TransformPoint(ptLeftTop);
				ptRightTop = this.lastValues.CTM.TransformPoint(ptRightTop);

				ptLeftBottom = pageMatrix.TransformPoint(ptLeftBottom);
				ptRightBottom = pageMatrix.TransformPoint(ptRightBottom);
				ptLeftTop = pageMatrix.TransformPoint(ptLeftTop);
				ptRightTop = pageMatrix.TransformPoint(ptRightTop);

				double minX = Math.Min(Math.Min(ptLeftBottom.X, ptRightBottom.X), Math.Min(ptLeftTop.X, ptRightTop.X));
				double minY = Math.Min(Math.Min(ptLeftBottom.Y, ptRightBottom.Y), Math.Min(ptLeftTop.Y, ptRightTop.Y));
				double maxX = Math.Max(Math.Max(ptLeftBottom.X, ptRightBottom.X), Math.Max(ptLeftTop.X, ptRightTop.X));
				double maxY = Math.Max(Math.Max(ptLeftBottom.Y, ptRightBottom.Y), Math.Max(ptLeftTop.Y, ptRightTop.Y));

				BoundingBox bb = new BoundingBox(minX, minY, maxX, maxY);

				// A non-empty box becomes the mask bounds, and drawing is shifted so the box
				// corner sits at the origin.
				if (bb.Width > 0 && bb.Height > 0)
				{
					mask.Bounds = new int[] { bb.X1, bb.Y1, bb.X2, bb.Y2 };

					// A new matrix object is built before TX and TY change, so the object that
					// other holders referenced is left unaltered.
					this.pageMatrix = new PdfMatrix(this.pageMatrix);
					pageMatrix.TX -= bb.X1;
					pageMatrix.TY -= bb.Y1;

					this.patternMatrix = new PdfMatrix(this.pageMatrix);
				}

				if (mask.Luminosity && mask.Canvas != null)
				{
					// Falls back to a gray color space when the mask's group has none, then
					// converts the backdrop color to RGB.
					PdfColorSpace cs = (mask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
					if (cs == null)
						cs = new PdfGrayColorSpace();

					byte[] rgb = new byte[3];
					cs.ConvertToRgb(mask.BackdropColor, 0, rgb, 0);
				}

				this.lastValues = containerCount;

			}
		}

		/// <summary>
		/// Runs only while state.ShowDisk is set; otherwise lastValues is not reassigned.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BatchBuildFile(PdfRenderingGraphicsState state)
		{
			if (state.ShowDisk != null)
			{
				base.BatchBuildFile(state);

				object oldMask = state.ShowDisk.Canvas;

				this.lastValues = containerCount;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BuildFunction(PdfRenderingGraphicsState state)
		{
			base.BuildFunction(state);

			this.lastValues = containerCount;

		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ViewAddin(double[] bbox, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.ViewAddin(bbox, matrix, state, group);

			this.lastValues = containerCount;

		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CleanDatabase(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.CleanDatabase(state, group);

			this.lastValues = containerCount;

		}

		#endregion

		#region Static Methods
		/// <summary>
		/// Builds path data text from the path's operator and point arrays. Each operator reads the
		/// points that follow it in order, and lx and ly keep the current point for operators that
		/// need it.
		/// </summary>
		internal static string ClearServer(GraphicPath path)
		{
			double lx = 0, ly = 0;
			StringBuilder writer = new StringBuilder();
			double[] points = path.Points;
			int pointsIndex = path.PointsStart;
			byte[] operators = path.Operators;
			int opIndex = path.OperatorsStart;
			int opCount = path.OperatorsCount;

			// Only the operator slice from OperatorsStart is read; point reading starts at
			// PointsStart. Unknown codes are skipped and consume no points.
			for (int i = opIndex; i < opIndex + opCount; i++)
			{
				byte op = operators[i];
				switch (op)
				{
					// Codes 0 and 1 consume two numbers each. For ops [0,2] with eight points, op
					// 0 reads points 0–1 and op 2 reads points 2–7, which leaves lx,ly = points
					// 6,7.
					case 0:
						writer.AppendFormat(CultureInfo.InvariantCulture, PageResolver.EnableEmulator(29246), points[pointsIndex], points[pointsIndex + 1]);
						lx = points[pointsIndex++];
						ly = points[pointsIndex++];
						break;
					case 1:
						writer.AppendFormat(CultureInfo.InvariantCulture, PageResolver.EnableEmulator(29299), points[pointsIndex], points[pointsIndex + 1]);
						lx = points[pointsIndex++];
						ly = points[pointsIndex++];
						break;
					// Six numbers: two control points and an end point, written with the shared
					// curve format.
					case 2:
						writer.AppendFormat(CultureInfo.InvariantCulture, PageResolver.EnableEmulator(29352), points[pointsIndex], points[pointsIndex + 1], points[pointsIndex + 2],
							points[pointsIndex + 3], points[pointsIndex + 4], points[pointsIndex + 5]);
						lx = points[pointsIndex + 4];
						ly = points[pointsIndex + 5];
						pointsIndex += 6;
						break;
					// Four numbers: the current point is repeated as the first control point.
					case 3:
						writer.AppendFormat(CultureInfo.InvariantCulture, PageResolver.EnableEmulator(29352), lx, ly, points[pointsIndex],
							points[pointsIndex + 1], points[pointsIndex + 2], points[pointsIndex + 3]);
						lx = points[pointsIndex + 2];
						ly = points[pointsIndex + 3];
						pointsIndex += 4;
						break;
					// Four numbers: the end point is repeated as the second control point.
					case 4:
						writer.AppendFormat(CultureInfo.InvariantCulture, PageResolver.EnableEmulator(29352), points[pointsIndex], points[pointsIndex + 1], points[pointsIndex + 2],
							points[pointsIndex + 3], points[pointsIndex + 2], points[pointsIndex + 3]);
						lx = points[pointsIndex + 2];
						ly = points[pointsIndex + 3];
						pointsIndex += 4;
						break;
					// Closes the subpath without consuming any points.
					case 5:
						writer.Append(PageResolver.EnableEmulator(29510));
						break;
				}
			}

			return writer.ToString();
		}

		/// <summary>
		/// Writes M11, M12, M21, M22, TX and TY in that order with the invariant culture, so the
		/// decimal separator does not depend on the locale.
		/// </summary>
		private static String FormatTransform(PdfMatrix matrix)
		{
			return String.Format(CultureInfo.InvariantCulture, PageResolver.EnableEmulator(29515), matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
		}

		#endregion
	}
}
