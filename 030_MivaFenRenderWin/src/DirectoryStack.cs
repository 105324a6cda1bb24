/*
 * Writes page drawing operations as SVG-style XML through an XmlTextWriter. Stroked and filled
 * paths become path elements whose data comes from ReplaceResource and whose transform is
 * pageMatrix multiplied by the current CTM. Clipping writes a clipPath element and leaves a g
 * element open that references it. groupStack counts those open groups for each save level, so the
 * restore override can close them. Each override calls its base first, reads colour, CTM, flags
 * and alpha from fontMap, and most of them end by assigning pathMap back to fontMap.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System;
using System.ComponentModel;
using System.Xml;
using System.Text;
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Represents an XML renderer.
	/// </summary>
	internal class DirectoryStack : SymbolStream
	{
		/// <summary>
		/// Creates a new instance of renderer with the specified XmlWriter, page object and renderer settings.
		/// </summary>
		/// <param name="writer">The XmlWriter to write to.</param>
		/// <param name="settings">Instance of PdfRendereSettings class to customize renderer.</param>
		/// <param name="mediaBox">Page media box.</param>
		/// <param name="rotate">Rotation angle.</param>
		internal DirectoryStack(XmlTextWriter writer, PdfRendererSettings settings, PdfStandardRectangle mediaBox, int rotate)
			: base(null)
		{
			this.settings = settings;
			this.writer = writer;
			// Rotations of ±90, ±270 and any other unlisted value swap the media box sides, so
			// pageWidth and pageHeight describe the page as it is displayed; for example, a
			// 612×792 box with rotate 90 gives a width of 792 and a height of 612.
			if (rotate == 0 || rotate == 180 || rotate == -180)
			{
				pageWidth = mediaBox.Width;
				pageHeight = mediaBox.Height;
			}
			else
			{
				pageWidth = mediaBox.Height;
				pageHeight = mediaBox.Width;
			}

			pageMatrix = SaveXmlFile(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, rotate);
			patternMatrix = new PdfMatrix(pageMatrix);
			// ConvertToRgb writes the converted colour at offset 0, and only the first three bytes
			// are read in this class.
			rgbBuffer = new byte[16384];
			groupStack = new Stack<int[]>();
			// The bottom counter belongs to the page itself, so g elements opened by clipping
			// before any PrintToolbar call are still counted and closed.
			groupStack.Push(new int[] { 0 });
			clipPathCounter = 0;
			clipRectangle = new PdfVisualRectangle(0, 0, pageWidth, pageHeight);
		}

		#region Methods

		/// <summary>
		/// Builds the matrix from user space to the page for a media box and rotation, using ±1
		/// scaling to mirror axes and translations by the box corners. A rotation outside the eight
		/// handled values falls through, and the matrix is returned as constructed.
		/// </summary>
		internal PdfMatrix SaveXmlFile(double minX, double minY, double maxX, double maxY, int rotate)
		{
			// Both factors stay 1, so the Scale calls only mirror axes and never resize.
			double sourceWidth = 1;
			double sourceHeight = 1;

			PdfMatrix matrix = new PdfMatrix();

			switch (rotate)
			{
				case -270:
				case 90:
					matrix.Rotate(90);
					matrix.Scale(sourceWidth, -sourceHeight);
					matrix.Translate(-minX, -minY);
					break;

				case 0:
					matrix.Translate(-minX, maxY);
					matrix.Scale(sourceWidth, -sourceHeight);
					break;

				case 180:
				case -180:
					matrix.Scale(-sourceWidth, sourceHeight);
					matrix.Translate(-maxX, -minY);
					break;

				case -90:
				case 270:
					matrix.Rotate(-90);
					matrix.Scale(sourceWidth, -sourceHeight);
					matrix.Translate(-maxX, -maxY);
					break;
			}

			return matrix;
		}

		#endregion

		#region Rendering overrides

		/// <summary>
		/// Starts a save level by pushing a fresh zero counter for the g elements that will be
		/// opened at this level.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintToolbar(PdfRenderingGraphicsState graphicsState)
		{
			base.PrintToolbar(graphicsState);

			groupStack.Push(new int[] { 0 });

			fontMap = pathMap;
		}

		/// <summary>
		/// Ends a save level by popping its counter and writing one end element per counted group.
		/// This closes the groups opened since the matching PrintToolbar. The clip rectangle then
		/// goes back to the full page.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisposeAddin(PdfRenderingGraphicsState graphicsState)
		{
			base.DisposeAddin(graphicsState);

			// The Count check stops an unbalanced extra call from throwing on an empty stack.
			if (groupStack.Count > 0)
			{
				int[] counter = groupStack.Pop();
				while (counter[0] > 0)
				{
					writer.WriteEndElement();
					counter[0]--;
				}
			}

			clipRectangle = new PdfVisualRectangle(0, 0, pageWidth, pageHeight);
			fontMap = pathMap;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolveSelection(PdfRenderingGraphicsState graphicsState)
		{
			base.ResolveSelection(graphicsState);
			fontMap = pathMap;
		}

		/// <summary>
		/// Writes a stroked path as one path element with fill none and an rgb() stroke taken from
		/// the current colour, with stroke properties in data-* attributes. Nothing is written when
		/// graphics rendering is off.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisconnectIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, bool stroke)
		{
			if (!settings.RenderGraphics)
				return;

			base.DisconnectIcon(path, graphicsState, stroke);
			fontMap.ColorSpace.ConvertToRgb(fontMap.Color, 0, rgbBuffer, 0);
			PdfMatrix ctm = new PdfMatrix(pageMatrix);
			ctm.Multiply(fontMap.CTM);

			writer.WriteStartElement("path");
			writer.WriteAttributeString("data", ReplaceResource(path));
			writer.WriteAttributeString("fill", "none");
			writer.WriteAttributeString("stroke", string.Format("rgb({0},{1},{2})", rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
			// Numbers use the invariant culture with up to two decimals, so 0.5 prints as "0.5", 1
			// prints as "1" and 1.234 prints as "1.23".
			writer.WriteAttributeString("data-stroke-opacity", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.##}", graphicsState.StrokeAlpha));
			writer.WriteAttributeString("data-stroke-width", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.##}", graphicsState.LineWidth));
			// The enum value is used directly as an index, so only values 0, 1 and 2 map to a
			// name.
			writer.WriteAttributeString("data-stroke-linecap", lineCapNames[(int)graphicsState.LineCap]);
			writer.WriteAttributeString("data-stroke-linejoin", lineJoinMode[(int)graphicsState.LineJoin]);
			// This is written only for a non-empty dash pattern; for example, {3, 1.5} becomes
			// "3,1.5", and the phase goes in its own attribute.
			if (graphicsState.DashPattern != null && graphicsState.DashPattern.Length > 0)
			{
				string dashArray = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.##}", graphicsState.DashPattern[0]);
				for (int i = 1; i < graphicsState.DashPattern.Length; i++)
					dashArray += string.Format(System.Globalization.CultureInfo.InvariantCulture, ",{0:0.##}", graphicsState.DashPattern[i]);
				writer.WriteAttributeString("data-stroke-dasharray", dashArray);
				writer.WriteAttributeString("data-stroke-dashphase", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.##}", graphicsState.DashPhase));
			}
			writer.WriteAttributeString("transform", FormatMatrix(ctm));
			writer.WriteEndElement();

			fontMap = pathMap;
		}

		/// <summary>
		/// Writes a filled path with an rgb() fill and the fill alpha. Text fills are gated by
		/// RenderText and all other fills by RenderGraphics, so either kind can be turned off on
		/// its own.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ListMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isText)
		{
			if (!settings.RenderGraphics && !isText)
				return;
			if (!settings.RenderText && isText)
				return;

			base.ListMethod(path, graphicsState, fillMode, isText);
			fontMap.ColorSpace.ConvertToRgb(fontMap.Color, 0, rgbBuffer, 0);
			PdfMatrix ctm = new PdfMatrix(pageMatrix);
			ctm.Multiply(fontMap.CTM);

			writer.WriteStartElement("path");
			writer.WriteAttributeString("data", ReplaceResource(path));
			writer.WriteAttributeString("fill", string.Format("rgb({0},{1},{2})", rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
			writer.WriteAttributeString("data-fill-opacity", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.##}", graphicsState.FillAlpha));
			// Bit 1 of the flags picks the rule: Flags 2 gives index 1 ("evenodd"), and Flags 0 or
			// 1 give index 0 ("nonzero").
			writer.WriteAttributeString("data-fill-rule", fillRule[((int)fontMap.Flags & 2) >> 1 & 1]);
			writer.WriteAttributeString("transform", FormatMatrix(ctm));
			writer.WriteEndElement();

			fontMap = pathMap;
		}

		/// <summary>
		/// For a non-stroke call, writes a clipPath with a numbered id around the path, then opens
		/// a g element that references it and leaves it open. The increment on the current level's
		/// counter makes the matching DisposeAddin close that g, so later content stays clipped
		/// until the restore. A stroke call writes nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AttachForm(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool stroke)
		{
			base.AttachForm(path, graphicsState, fillMode, stroke);
			PdfMatrix ctm = new PdfMatrix(pageMatrix);
			ctm.Multiply(fontMap.CTM);
			string data = ReplaceResource(path);

			if (!stroke)
			{
				groupStack.Peek()[0]++;

				// The counter is never reset within an instance, so ids run clipPath0, clipPath1
				// and onward, and each one is unique in the output.
				string id = "clipPath" + (clipPathCounter++).ToString();
				writer.WriteStartElement("clipPath");
				writer.WriteAttributeString("id", id);
				writer.WriteStartElement("path");
				writer.WriteAttributeString("data", data);
				writer.WriteAttributeString("data-clip-rule", fillRule[((int)fontMap.Flags & 2) >> 1 & 1]);
				writer.WriteAttributeString("transform", FormatMatrix(ctm));
				writer.WriteEndElement();
				writer.WriteEndElement();

				writer.WriteStartElement("g");
				writer.WriteAttributeString("clip-path", "url(#" + id + ")");
			}

			fontMap = pathMap;
		}

		/// <summary>
		/// Counts one more group on the current save level without writing any element, so the
		/// matching DisposeAddin writes one extra end element.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SaveSolution(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState)
		{
			base.SaveSolution(path, graphicsState);

			groupStack.Peek()[0]++;

			fontMap = pathMap;
		}

		/// <summary>
		/// Rasterizes a shading into a surface sized to the clip area intersected with the shading
		/// area. It returns early, without resetting fontMap, when graphics are off, when the
		/// shading has no colour space, or when the intersected area is empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InsertTemplate(GraphicShading shading, PdfRenderingGraphicsState graphicsState, bool stroke, bool saveState)
		{
			if (!settings.RenderGraphics)
				return;

			base.InsertTemplate(shading, graphicsState, stroke, saveState);

			if (shading.ColorSpace == null)
				return;

			PdfMatrix ctm = new PdfMatrix(pageMatrix);
			ctm.Multiply(shading.CTM);
			BoundingBox bbox = new BoundingBox((int)clipRectangle.Left, (int)clipRectangle.Top, (int)(clipRectangle.Left + clipRectangle.Width), (int)(clipRectangle.Top + clipRectangle.Height));
			byte[] backgroundColor = null;
			if (shading.UseBackground)
			{
				backgroundColor = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, backgroundColor, 0);
			}

			// Only a well-formed shading box, where left is less than right and bottom is less
			// than top, narrows the area; otherwise the whole clip rectangle is used.
			if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				double[] shadingArea = ctm.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				BoundingBox bboxShading = new BoundingBox(shadingArea[0], shadingArea[1], shadingArea[2], shadingArea[3]);
				bbox = BoundingBox.Intersect(bbox, bboxShading);
				if (bbox.Width == 0 || bbox.Height == 0)
					return;
			}

			// Translating by the area's corner puts the surface origin at that corner, and
			// multiplying by ctm then maps shading space straight to surface pixels.
			PdfMatrix mtrx = PdfMatrix.TranslatedMatrix(-bbox.X1, -bbox.Y1);
			double[] surfaceArea = mtrx.TransformRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);
			BoundingBox surfaceBox = new BoundingBox(surfaceArea[0], surfaceArea[1], surfaceArea[2], surfaceArea[3]);
			var surface = new MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface(surfaceBox.Width, surfaceBox.Height);
			mtrx.Multiply(ctm);

			if (backgroundColor != null)
			{
				// Packs an opaque ARGB value; for example, background (255,128,0) gives
				// 0xFFFF8000. unchecked is needed because 0xff000000 is larger than int.MaxValue.
				int initValue = unchecked((int)0xff000000) + (backgroundColor[0] << 16) + (backgroundColor[1] << 8) + backgroundColor[2];
				int i = 0;
				while (i < surface.Bitmap.Length)
					surface.Bitmap[i++] = initValue;
			}

			// Shading types 1 to 5 go to their own rasterizer with alpha scaled to 0–255 and
			// rounded, so Alpha 0.5 gives 128. Types 6, 7 and any other value draw nothing.
			switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0.0))
			{
				case 1:
					ViewInvoker.CheckPath(shading, surface, mtrx, (int)(fontMap.Alpha * 255 + 0.5), 0);
					break;

				case 2:
					ViewInvoker.GeneratePane(shading, surface, mtrx, (int)(fontMap.Alpha * 255 + 0.5), 0);
					break;

				case 3:
					ViewInvoker.RemoveFunction(shading, surface, mtrx, (int)(fontMap.Alpha * 255 + 0.5), 0);
					break;

				case 4:
					ViewInvoker.FindFunction(shading, surface, mtrx, (int)(fontMap.Alpha * 255 + 0.5), 0);
					break;

				case 5:
					ViewInvoker.ExtractOutline(shading, surface, mtrx, (int)(fontMap.Alpha * 255 + 0.5), 0);
					break;

				case 6:
				case 7:
					break;

				default:
					break;
			}

			fontMap = pathMap;
		}

		/// <summary>
		/// Returns at once when image rendering is off. image.Image must be an
		/// ImageRenderingSurface, because a null result from the as cast is dereferenced.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AttachSolution(GraphicImage image, PdfRenderingGraphicsState graphicsState)
		{
			if (!settings.RenderImages)
				return;

			base.AttachSolution(image, graphicsState);

			PdfMatrix matrix = new PdfMatrix(pageMatrix);
			matrix.Multiply(fontMap.CTM);

			PdfStream pdfImageStream = (image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface).VisualImage.ImageStream;

			fontMap = pathMap;
		}

		/// <summary>
		/// Uses the same gating and surface requirement as AttachSolution, and also converts the
		/// current colour into rgbBuffer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OrderConnection(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
			if (!settings.RenderImages)
				return;

			base.OrderConnection(image, graphicsState);

			PdfMatrix matrix = new PdfMatrix(pageMatrix);
			matrix.Multiply(fontMap.CTM);

			fontMap.ColorSpace.ConvertToRgb(fontMap.Color, 0, rgbBuffer, 0);
			PdfStream pdfMaskStream = (image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface).VisualImage.ImageStream;

			fontMap = pathMap;
		}

		/// <summary>
		/// Rebases pageMatrix for a tiling pattern cell so that the cell's device bounding box
		/// starts at the origin. Everything drawn afterwards is then placed relative to the cell.
		/// patternMatrix is left unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ChangeAddin(GraphicPattern pattern, PdfRenderingGraphicsState pdfGraphicsState)
		{
			base.ChangeAddin(pattern, pdfGraphicsState);

			PdfMatrix tiling_ctm = new PdfMatrix(pattern.Matrix);
			tiling_ctm.Multiply(pageMatrix);

			double[] tiling_bbox = pattern.Bbox;
			double[] tiling_device_bbox = tiling_ctm.TransformRectangle(tiling_bbox[0], tiling_bbox[1], tiling_bbox[2], tiling_bbox[3]);
			// Keeps only the width and height; for example, a device box of (100,200)-(150,260)
			// becomes (0,0)-(50,60).
			tiling_device_bbox[2] = tiling_device_bbox[2] - tiling_device_bbox[0];
			tiling_device_bbox[0] = 0;
			tiling_device_bbox[3] = tiling_device_bbox[3] - tiling_device_bbox[1];
			tiling_device_bbox[1] = 0;

			tiling_bbox = pattern.Bbox;
			tiling_bbox = pattern.Matrix.TransformRectangle(tiling_bbox[0], tiling_bbox[1], tiling_bbox[2], tiling_bbox[3]);
			tiling_bbox = pageMatrix.TransformRectangle(tiling_bbox[0], tiling_bbox[1], tiling_bbox[2], tiling_bbox[3]);
			// When both transform routes give the same box, the target has the same size, so the
			// result is a pure shift; in the example above, TX is -100 and TY is -200.
			PdfMatrix xysteps_to_device = CalculateMatrix(tiling_bbox, tiling_device_bbox);
			xysteps_to_device.Multiply(pageMatrix);
			pageMatrix = xysteps_to_device;

			fontMap = pathMap;
		}

		/// <summary>
		/// Builds an axis-aligned scale-and-translate map from sourceBbox onto targetBbox, with no
		/// rotation. For source (10,20)-(30,60) and target (0,0)-(40,80), M11 is 2, M22 is 2, TX is
		/// 0-10*2=-20 and TY is 0-20*2=-40.
		/// </summary>
		private PdfMatrix CalculateMatrix(double[] sourceBbox, double[] targetBbox)
		{
			int LLX = 0, LLY = 1, URX = 2, URY = 3;
			PdfMatrix mtrx = new PdfMatrix();
			double sourceWidth = sourceBbox[URX] - sourceBbox[LLX];
			// A side shorter than 0.001 keeps a scale of 1 instead of dividing by almost zero.
			mtrx.M11 = Math.Abs(sourceWidth) >= .001f ? (targetBbox[URX] - targetBbox[LLX]) / sourceWidth : 1;
			double sourceHeight = sourceBbox[URY] - sourceBbox[LLY];
			mtrx.M22 = Math.Abs(sourceHeight) >= .001f ? (targetBbox[URY] - targetBbox[LLY]) / sourceHeight : 1;
			mtrx.TX = targetBbox[LLX] - sourceBbox[LLX] * mtrx.M11;
			mtrx.TY = targetBbox[LLY] - sourceBbox[LLY] * mtrx.M22;
			mtrx.M12 = 0;
			mtrx.M21 = 0;
			return mtrx;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BatchBuildAction(GraphicPattern pattern)
		{
			base.BatchBuildAction(pattern);
			fontMap = pathMap;
		}

		/// <summary>
		/// Works out the range of pattern tiles that cover the clip rectangle. The device transform
		/// is patternMatrix times the pattern matrix, so ChangeAddin's cell rebase does not affect
		/// it. It returns early when graphics are off or the clip area is empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteDeployment(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfMatrix parentCTM, bool stroke)
		{
			if (!settings.RenderGraphics)
				return;

			base.DeleteDeployment(path, graphicsState, parentCTM, stroke);
			GraphicPattern pattern = stroke ? graphicsState.StrokePattern : graphicsState.FillPattern;

			BoundingBox box = new BoundingBox((int)clipRectangle.Left, (int)clipRectangle.Top, (int)(clipRectangle.Left + clipRectangle.Width), (int)(clipRectangle.Top + clipRectangle.Height));
			if (box.Width <= 0 || box.Height <= 0)
				return;

			PdfMatrix userToDevice = new PdfMatrix(patternMatrix);
			userToDevice.Multiply(pattern.Matrix);

			// Cheap tiling needs a box that starts at the origin and spans exactly one step, and a
			// transform that only scales or turns by 90°. Under those conditions, tile indices can
			// be found by integer division on device pixels.
			bool cheapTiling = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (userToDevice.IsScaled() || userToDevice.Is90Rotated());

			double[] deviceBBox = userToDevice.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double deviceXStep = deviceBBox[2] - deviceBBox[0];
			double deviceYStep = deviceBBox[3] - deviceBBox[1];
			// Tile size is rounded up with a minimum of 1, so the later divisions by itemWidth and
			// itemHeight never divide by zero.
			int itemWidth = (int)Math.Ceiling(deviceBBox[2] - deviceBBox[0]);
			int itemHeight = (int)Math.Ceiling(deviceBBox[3] - deviceBBox[1]);
			if (itemWidth == 0)
				itemWidth = 1;
			if (itemHeight == 0)
				itemHeight = 1;

			PdfMatrix deviceToPattern = new PdfMatrix(userToDevice);
			deviceToPattern.Invert();
			double[] area = deviceToPattern.TransformRectangle(box.X1, box.Y1, box.X2, box.Y2);
			// The clip box is mapped back into pattern space. For an area left edge of 25, Bbox
			// (0,0,10,10) and XStep 10, beginColumn is floor(15/10)=1, the first tile whose right
			// edge can reach 25.
			int beginColumn = (int)Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);
			int endColumn = (int)Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);
			int beginRow = (int)Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);
			int endRow = (int)Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);
			if (cheapTiling)
			{
				int tx = (int)Math.Round(userToDevice.TX);
				int ty = (int)Math.Round(userToDevice.TY);
				// Integer division truncates toward zero, so the decrement below turns it into a
				// floor. For box.X1 5, tx 12 and itemWidth 10, (5-12)/10 is 0, which then becomes
				// -1.
				beginColumn = (box.X1 - tx) / itemWidth;
				if (box.X1 < tx)
					beginColumn--;
				endColumn = (box.X2 - tx) / itemWidth;
				if (box.X2 <= tx)
					endColumn--;
				beginRow = (box.Y1 - ty) / itemHeight;
				if (box.Y1 < ty)
					beginRow--;
				endRow = (box.Y2 - ty) / itemHeight;
				if (box.Y2 <= ty)
					endRow--;
			}
			// If the rounded device start of beginColumn still lies to the right of the box's left
			// edge, this steps back one tile so the leftmost pixels are covered; rows are handled
			// the same way.
			if ((int)(userToDevice.TX + beginColumn * deviceXStep + 0.5) > box.X1)
				beginColumn--;
			if ((int)(userToDevice.TY + beginRow * deviceYStep + 0.5) > box.Y1)
				beginRow--;

			fontMap = pathMap;
		}

		#endregion

		#region Soft masks and transparency groups

		/// <summary>
		/// Sets up a soft mask and returns when UpdateProject is null. fontMap.DisplayItem must
		/// hold an object array whose first item is the GraphicSoftMask and whose second item is a
		/// double[] rectangle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void LoadImage(double[] position, PdfRenderingGraphicsState graphicsState)
		{
			if (graphicsState.UpdateProject == null)
				return;

			base.LoadImage(position, graphicsState);

			object[] maskData = fontMap.DisplayItem as object[];
			GraphicSoftMask graphicSoftMask = maskData[0] as GraphicSoftMask;
			double[] srcRect = maskData[1] as double[];

			double x1 = Math.Min(srcRect[0], srcRect[2]);
			double x2 = Math.Max(srcRect[0], srcRect[2]);
			double y1 = Math.Min(srcRect[1], srcRect[3]);
			double y2 = Math.Max(srcRect[1], srcRect[3]);

			PdfPoint p1 = new PdfPoint(x1, y1);
			PdfPoint p2 = new PdfPoint(x2, y1);
			PdfPoint p3 = new PdfPoint(x1, y2);
			PdfPoint p4 = new PdfPoint(x2, y2);

			// All four corners are transformed because a rotated or skewed CTM can move any corner
			// to an extreme, and the min/max below then gives the axis-aligned bounds.
			p1 = fontMap.CTM.TransformPoint(p1);
			p2 = fontMap.CTM.TransformPoint(p2);
			p3 = fontMap.CTM.TransformPoint(p3);
			p4 = fontMap.CTM.TransformPoint(p4);

			p1 = pageMatrix.TransformPoint(p1);
			p2 = pageMatrix.TransformPoint(p2);
			p3 = pageMatrix.TransformPoint(p3);
			p4 = pageMatrix.TransformPoint(p4);

			double bbox_x1 = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
			double bbox_y1 = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
			double bbox_x2 = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
			double bbox_y2 = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

			BoundingBox boundingBox = new BoundingBox(bbox_x1, bbox_y1, bbox_x2, bbox_y2);

			if (boundingBox.Width > 0 && boundingBox.Height > 0)
			{
				// Shifting pageMatrix by the bounds' lower corner makes output land in mask-local
				// coordinates; bounds starting at (40,70) reduce TX by 40 and TY by 70.
				// patternMatrix takes the same origin.
				graphicSoftMask.Bounds = new int[] { boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2 };
				pageMatrix = new PdfMatrix(pageMatrix);
				pageMatrix.TX -= boundingBox.X1;
				pageMatrix.TY -= boundingBox.Y1;
				patternMatrix = new PdfMatrix(pageMatrix);
			}

			if (graphicSoftMask.Luminosity)
			{
				if (graphicSoftMask.Canvas != null)
				{
					PdfColorSpace colorSpace = (graphicSoftMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;

					// A group without its own colour space falls back to gray when its backdrop
					// colour is converted.
					if (colorSpace == null)
						colorSpace = PdfGrayColorSpace.Instance;

					byte[] tempBackdropColor = new byte[3];

					colorSpace.ConvertToRgb(graphicSoftMask.BackdropColor, 0, tempBackdropColor, 0);
				}
			}

			fontMap = pathMap;
		}

		/// <summary>
		/// Returns without any work when no UpdateProject is set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OpenPackage(PdfRenderingGraphicsState graphicsState)
		{
			if (graphicsState.UpdateProject == null)
				return;

			base.OpenPackage(graphicsState);

			object canvas = graphicsState.UpdateProject.Canvas;
			fontMap = pathMap;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void IncreaseReference(PdfRenderingGraphicsState graphicsState)
		{
			base.IncreaseReference(graphicsState);
			fontMap = pathMap;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UpdateAddin(double[] bbox, double[] matrix, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
		{
			base.UpdateAddin(bbox, matrix, graphicsState, transparencyGroup);
			fontMap = pathMap;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void QuoteAssembly(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
		{
			base.QuoteAssembly(graphicsState, transparencyGroup);
			fontMap = pathMap;
		}

		#endregion

		#region SVG Creator

		/// <summary>
		/// Turns the path's operator codes and points into SVG path data. It reads OperatorsCount
		/// operators from OperatorsStart and takes points in order. cur_x and cur_y track the
		/// current point, which operator 3 needs. Unknown codes are skipped without taking any
		/// points, and each command ends with a space.
		/// </summary>
		internal static string ReplaceResource(MivaFen.Rendering.Core.GraphicPath path)
		{
			double cur_x = 0;
			double cur_y = 0;

			StringBuilder item = new StringBuilder();

			double[] points = path.Points;
			int pointsIndex = path.PointsStart;
			byte[] operators = path.Operators;
			int operatorsIndex = path.OperatorsStart;
			int operatorsEndIndex = operatorsIndex + path.OperatorsCount;

			for (int i = operatorsIndex; i < operatorsEndIndex; i++)
			{
				switch (operators[i])
				{
					case 0: // moveto
						item.AppendFormat("M{0},{1} ", points[pointsIndex], points[pointsIndex + 1]);
						cur_x = points[pointsIndex++];
						cur_y = points[pointsIndex++];
						break;

					case 1: // lineto
						item.AppendFormat("L{0},{1} ", points[pointsIndex], points[pointsIndex + 1]);
						cur_x = points[pointsIndex++];
						cur_y = points[pointsIndex++];
						break;

					case 2: // curveto
						item.AppendFormat("C{0},{1} {2},{3} {4},{5} ",
							points[pointsIndex],
							points[pointsIndex + 1],
							points[pointsIndex + 2],
							points[pointsIndex + 3],
							points[pointsIndex + 4],
							points[pointsIndex + 5]);

						cur_x = points[pointsIndex + 4];
						cur_y = points[pointsIndex + 5];
						pointsIndex += 6;
						break;

					// The first control point is the current point; with the current point at
					// (0,0) and points 1,2,3,4, the output is "C0,0 1,2 3,4 ".
					case 3: // curveto2
						item.AppendFormat("C{0},{1} {2},{3} {4},{5} ",
							cur_x,
							cur_y,
							points[pointsIndex],
							points[pointsIndex + 1],
							points[pointsIndex + 2],
							points[pointsIndex + 3]);

						cur_x = points[pointsIndex + 2];
						cur_y = points[pointsIndex + 3];
						pointsIndex += 4;
						break;

					// The second control point repeats the end point, so the end pair is written
					// twice.
					case 4: // curveto3
						item.AppendFormat("C{0},{1} {2},{3} {4},{5} ",
							points[pointsIndex],
							points[pointsIndex + 1],
							points[pointsIndex + 2],
							points[pointsIndex + 3],
							points[pointsIndex + 2],
							points[pointsIndex + 3]);

						cur_x = points[pointsIndex + 2];
						cur_y = points[pointsIndex + 3];
						pointsIndex += 4;
						break;

					// Takes no points and leaves cur_x and cur_y as they were.
					case 5: // closepath
						item.Append("Z ");
						break;

					default:
						break;
				}
			}

			return item.ToString();
		}

		/// <summary>
		/// Writes the values in SVG's matrix(a,b,c,d,e,f) order with up to two decimals, so the
		/// identity comes out as "matrix(1,0,0,1,0,0)".
		/// </summary>
		private static string FormatMatrix(PdfMatrix matrix)
		{
			return string.Format("matrix({0:0.##},{1:0.##},{2:0.##},{3:0.##},{4:0.##},{5:0.##})", matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
		}

		#endregion

		#region Sets

		/// <summary>
		/// These are indexed by the enum value or the flag bit, so their order must stay as it is.
		/// </summary>
		private static string[] lineCapNames = new string[] { "butt", "round", "square" };
		private static string[] lineJoinMode = new string[] { "miter", "round", "bevel" };
		private static string[] fillRule = new string[] { "nonzero", "evenodd" };

		#endregion

		#region Fields

		private int clipPathCounter;
		private double pageWidth;
		private double pageHeight;
		private XmlTextWriter writer;
		private PdfRendererSettings settings;
		/// <summary>
		/// Each level's counter is a one-element array, so Peek()[0]++ can change it in place
		/// without popping and pushing.
		/// </summary>
		private Stack<int[]> groupStack;
		private PdfVisualRectangle clipRectangle;
		/// <summary>
		/// ChangeAddin and LoadImage replace this, and every later transform picks up the change.
		/// </summary>
		private PdfMatrix pageMatrix;
		private PdfMatrix patternMatrix;
		private byte[] rgbBuffer;

		#endregion
	}
}
