/*
 * Turns drawing callbacks from the ContextLoader base into XML elements written through an
 * XmlTextWriter. Strokes and fills each become one element carrying path data, an RGB color, an
 * alpha and a transform made by multiplying pageTransform with the current CTM. A non-text clip
 * opens an element that stays open; openElementCounts counts it, and the CopyReference override
 * later pops that count and closes that many elements. pageTransform is built from the page box
 * and rotation in the constructor, and later shifted by soft-mask handling or replaced by pattern
 * mapping. Every override calls its base method first and, on its normal path, ends by setting
 * handlerID back to parentPropStore.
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

namespace SeldaZo
{
	internal class ControlInvoker : ContextLoader
	{
		/// <summary>
		/// Indexed directly by (int)state.LineJoin in HideXmlFile, so that value must be 0, 1 or 2.
		/// </summary>
		private static string[] lineJoinNames = new string[3]
		{
		DeviceHelper.DisconnectOutline(31509),
		DeviceHelper.DisconnectOutline(31520),
		DeviceHelper.DisconnectOutline(31531)
		};

		/// <summary>
		/// Indexed by (int)state.LineCap in HideXmlFile, so that value must be 0, 1 or 2.
		/// </summary>
		private static string[] lineCapNames = new string[3]
		{
		DeviceHelper.DisconnectOutline(31542),
		DeviceHelper.DisconnectOutline(31520),
		DeviceHelper.DisconnectOutline(31551)
		};

		/// <summary>
		/// Index 0 or 1 comes from bit 1 of handlerID.Flags in ChangeStream and ViewActivity.
		/// </summary>
		private static string[] fillRuleNames = new string[2]
		{
		DeviceHelper.DisconnectOutline(31564),
		DeviceHelper.DisconnectOutline(31579)
		};

		/// <summary>
		/// Width and height after rotation; a quarter turn swaps the page box's sides.
		/// </summary>
		private double pageWidth;

		private double pageHeight;

		/// <summary>
		/// Reused scratch space for RGB conversion; only the first three bytes are read in this
		/// class.
		/// </summary>
		private byte[] colorBuffer;

		/// <summary>
		/// Integer device rectangle that clips shadings and pattern tiling; CopyReference resets it
		/// to the full page.
		/// </summary>
		private PdfVisualRectangle visibleArea;

		private XmlTextWriter writer;

		private PdfRendererSettings settings;

		/// <summary>
		/// One counter per nested level; each counter holds how many elements are still open at
		/// that level.
		/// </summary>
		private Stack<int[]> openElementCounts;

		/// <summary>
		/// Grows by one per non-text clip, so clip ids from one instance never repeat.
		/// </summary>
		private int nextId;

		/// <summary>
		/// Maps PDF user space to output space; each output transform is a copy of it multiplied by
		/// the current CTM.
		/// </summary>
		private PdfMatrix pageTransform;

		/// <summary>
		/// Copy of pageTransform used as the base for pattern tiling; kept separate so
		/// AttachSymbol's replacement of pageTransform does not reach it.
		/// </summary>
		private PdfMatrix patternBaseTransform;

		internal ControlInvoker(XmlTextWriter writer, PdfRendererSettings settings, PdfStandardRectangle pageBox, int rotation)
			: base(null)
		{
			this.settings = settings;
			this.writer = writer;
			// Rotations of 0, 180 and -180 keep the box's sides; any other value swaps them, e.g.
			// a 612 x 792 box at rotation 90 gives pageWidth 792 and pageHeight 612.
			switch (rotation)
			{
			case 180:
			case -180:
			case 0:
				pageWidth = pageBox.Width;
				pageHeight = pageBox.Height;
				break;
			default:
				pageWidth = pageBox.Height;
				pageHeight = pageBox.Width;
				break;
			}
			pageTransform = LoadResource(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
			patternBaseTransform = new PdfMatrix(pageTransform);
			colorBuffer = new byte[16384];
			openElementCounts = new Stack<int[]>();
			// A base counter is pushed so Peek in ViewActivity and UncheckFile works before any
			// nested level exists.
			openElementCounts.Push(new int[1]);
			nextId = 0;
			visibleArea = new PdfVisualRectangle(0.0, 0.0, pageWidth, pageHeight);
		}

		/// <summary>
		/// Builds the page matrix from translate, rotate and scale steps; with both scales fixed at
		/// 1.0 it only flips, turns and shifts. A rotation outside 0, ±90, ±180 and ±270 matches no
		/// case and returns the identity matrix.
		/// </summary>
		internal PdfMatrix LoadResource(double left, double bottom, double right, double top, int rotation)
		{
			double scaleX = 1.0;
			double scaleY = 1.0;
			PdfMatrix matrix = new PdfMatrix();
			switch (rotation)
			{
			case 0:
				matrix.Translate(0.0 - left, top);
				matrix.Scale(scaleX, 0.0 - scaleY);
				break;
			case 90:
			case -270:
				matrix.Rotate(90.0);
				matrix.Scale(scaleX, 0.0 - scaleY);
				matrix.Translate(0.0 - left, 0.0 - bottom);
				break;
			case 180:
			case -180:
				matrix.Scale(0.0 - scaleX, scaleY);
				matrix.Translate(0.0 - right, 0.0 - bottom);
				break;
			case 270:
			case -90:
				matrix.Rotate(-90.0);
				matrix.Scale(scaleX, 0.0 - scaleY);
				matrix.Translate(0.0 - right, 0.0 - top);
				break;
			}
			return matrix;
		}

		/// <summary>
		/// Pushes a fresh zero counter so elements opened at this nested level can be closed as a
		/// group later.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RebuildCondition(PdfRenderingGraphicsState state)
		{
			base.RebuildCondition(state);
			openElementCounts.Push(new int[1]);
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Pops the counter of the innermost level and writes one end element per element opened
		/// there, then resets the visible area to the whole page.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CopyReference(PdfRenderingGraphicsState state)
		{
			base.CopyReference(state);
			if (openElementCounts.Count > 0)
			{
				int[] openCount = openElementCounts.Pop();
				while (openCount[0] > 0)
				{
					writer.WriteEndElement();
					openCount[0]--;
				}
			}
			visibleArea = new PdfVisualRectangle(0.0, 0.0, pageWidth, pageHeight);
			handlerID = parentPropStore;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditRegistry(PdfRenderingGraphicsState state)
		{
			base.EditRegistry(state);
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Writes one element for a stroked path; nothing is written when graphics rendering is
		/// turned off in the settings.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void HideXmlFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
		{
			if (!settings.RenderGraphics)
			{
				return;
			}
			base.HideXmlFile(path, state, isText);
			// Converts the current color to RGB in colorBuffer[0..2], which the color attribute
			// then reads.
			handlerID.ColorSpace.ConvertToRgb(handlerID.Color, 0, colorBuffer, 0);
			PdfMatrix matrix = new PdfMatrix(pageTransform);
			matrix.Multiply(handlerID.CTM);
			writer.WriteStartElement(DeviceHelper.DisconnectOutline(30625));
			writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30634), DisposeDomain(path));
			writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30637), DeviceHelper.DisconnectOutline(30646));
			writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30655), string.Format(DeviceHelper.DisconnectOutline(30668), colorBuffer[0], colorBuffer[1], colorBuffer[2]));
			writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30713), string.Format(CultureInfo.InvariantCulture, DeviceHelper.DisconnectOutline(30742), state.StrokeAlpha));
			writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30767), string.Format(CultureInfo.InvariantCulture, DeviceHelper.DisconnectOutline(30742), state.LineWidth));
			writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30792), lineCapNames[(int)state.LineCap]);
			writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30821), lineJoinNames[(int)state.LineJoin]);
			// Dash attributes are written only for a non-empty pattern; the first value uses one
			// format and every later value is appended with a second format.
			if (state.DashPattern != null && state.DashPattern.Length != 0)
			{
				string dashes = string.Format(CultureInfo.InvariantCulture, DeviceHelper.DisconnectOutline(30742), state.DashPattern[0]);
				for (int i = 1; i < state.DashPattern.Length; i++)
				{
					dashes += string.Format(CultureInfo.InvariantCulture, DeviceHelper.DisconnectOutline(30852), state.DashPattern[i]);
				}
				writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30879), dashes);
				writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30912), string.Format(CultureInfo.InvariantCulture, DeviceHelper.DisconnectOutline(30742), state.DashPhase));
			}
			writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30947), FormatMatrix(matrix));
			writer.WriteEndElement();
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Text fills are skipped when RenderText is off, and other fills when RenderGraphics is
		/// off.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ChangeStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			if ((!settings.RenderGraphics && !isText) || (!settings.RenderText && isText))
			{
				return;
			}
			base.ChangeStream(path, state, fillMode, isText);
			handlerID.ColorSpace.ConvertToRgb(handlerID.Color, 0, colorBuffer, 0);
			PdfMatrix matrix = new PdfMatrix(pageTransform);
			matrix.Multiply(handlerID.CTM);
			writer.WriteStartElement(DeviceHelper.DisconnectOutline(30625));
			writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30634), DisposeDomain(path));
			writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30637), string.Format(DeviceHelper.DisconnectOutline(30668), colorBuffer[0], colorBuffer[1], colorBuffer[2]));
			writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30966), string.Format(CultureInfo.InvariantCulture, DeviceHelper.DisconnectOutline(30742), state.FillAlpha));
			// Isolates bit 1 of Flags to pick 0 or 1; for Flags = 6, 6 & 2 = 2, shifted right
			// gives 1, so fillRuleNames[1] is used.
			writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30991), fillRuleNames[((int)handlerID.Flags & 2) >> 1 & 1]);
			writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30947), FormatMatrix(matrix));
			writer.WriteEndElement();
			handlerID = parentPropStore;
		}

		/// <summary>
		/// For a non-text clip, writes a closed clip element holding the path, then opens a wrapper
		/// element that refers to it by id and stays open until the level ends. Text clips write
		/// nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			base.ViewActivity(path, state, fillMode, isText);
			PdfMatrix matrix = new PdfMatrix(pageTransform);
			matrix.Multiply(handlerID.CTM);
			string pathData = DisposeDomain(path);
			if (!isText)
			{
				// Counted before writing, so the CopyReference override closes the wrapper opened
				// at the end of this block.
				openElementCounts.Peek()[0]++;
				// The id is a fixed prefix followed by nextId, e.g. the third clip gets suffix 2.
				string clipId = DeviceHelper.DisconnectOutline(31010) + nextId++;
				writer.WriteStartElement(DeviceHelper.DisconnectOutline(31010));
				writer.WriteAttributeString(DeviceHelper.DisconnectOutline(31027), clipId);
				writer.WriteStartElement(DeviceHelper.DisconnectOutline(30625));
				writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30634), pathData);
				writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30991), fillRuleNames[((int)handlerID.Flags & 2) >> 1 & 1]);
				writer.WriteAttributeString(DeviceHelper.DisconnectOutline(30947), FormatMatrix(matrix));
				writer.WriteEndElement();
				writer.WriteEndElement();
				// Left open on purpose; later output nests inside it until the counter for this
				// level is popped.
				writer.WriteStartElement(DeviceHelper.DisconnectOutline(31032));
				writer.WriteAttributeString(DeviceHelper.DisconnectOutline(31035), DeviceHelper.DisconnectOutline(31054) + clipId + DeviceHelper.DisconnectOutline(31065));
			}
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Adds one to the current level's counter, so the CopyReference override writes one more
		/// end element when this level is popped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			base.UncheckFile(path, state);
			openElementCounts.Peek()[0]++;
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Renders a shading into an ARGB bitmap sized to the part of the visible area it covers;
		/// returns early if graphics are off, the shading has no color space, or the covered area
		/// is empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleGroup(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
		{
			if (!settings.RenderGraphics)
			{
				return;
			}
			base.ToggleGroup(shading, state, firstFlag, secondFlag);
			if (shading.ColorSpace == null)
			{
				return;
			}
			PdfMatrix matrix = new PdfMatrix(pageTransform);
			matrix.Multiply(shading.CTM);
			// Starts from the whole visible area in integer device units; a valid shading Bbox
			// narrows it below.
			BoundingBox area = new BoundingBox((int)visibleArea.Left, (int)visibleArea.Top, (int)(visibleArea.Left + visibleArea.Width), (int)(visibleArea.Top + visibleArea.Height));
			byte[] background = null;
			if (shading.UseBackground)
			{
				background = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
			}
			// Only a Bbox with x0 < x2 and y0 < y1 clips the area; any other Bbox leaves the full
			// visible area.
			if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				double[] shadingRect = matrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				BoundingBox bbox = new BoundingBox(shadingRect[0], shadingRect[1], shadingRect[2], shadingRect[3]);
				area = BoundingBox.Intersect(area, bbox);
				if (area.Width == 0 || area.Height == 0)
				{
					return;
				}
			}
			// Moves the area's corner to the bitmap origin; multiplying by matrix afterwards maps
			// shading space straight to bitmap pixels.
			PdfMatrix surfaceMatrix = PdfMatrix.TranslatedMatrix((double)(-area.X1), (double)(-area.Y1));
			double[] surfaceRect = surfaceMatrix.TransformRectangle(area.X1, area.Y1, area.X2, area.Y2);
			BoundingBox surfaceBox = new BoundingBox(surfaceRect[0], surfaceRect[1], surfaceRect[2], surfaceRect[3]);
			PdfArgbIntRenderingSurface argbSurface = new PdfArgbIntRenderingSurface(surfaceBox.Width, surfaceBox.Height);
			surfaceMatrix.Multiply(matrix);
			if (background != null)
			{
				// Adds 0xFF000000 to set alpha to 255 above the RGB bytes; background (255, 128,
				// 0) gives 0xFFFF8000.
				int value = (int)(4278190080u + (uint)((background[0] << 16) + (background[1] << 8) + background[2]));
				for (int i = 0; i < argbSurface.Bitmap.Length; i++)
				{
					argbSurface.Bitmap[i] = value;
				}
			}
			// Shading type defaults to 0 when the dictionary lacks the key; types 1 to 5 are
			// drawn, and 6, 7 and any other value draw nothing.
			switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0.0))
			{
			case 1:
				// Alpha is scaled to 0..255 and rounded, e.g. 0.5 becomes (int)(127.5 + 0.5) =
				// 128.
				ComponentScope.PublishStub(shading, argbSurface, surfaceMatrix, (int)(handlerID.Alpha * 255.0 + 0.5), 0);
				break;
			case 2:
				ComponentScope.NavigateServer(shading, argbSurface, surfaceMatrix, (int)(handlerID.Alpha * 255.0 + 0.5), 0);
				break;
			case 3:
				ComponentScope.CheckProcess(shading, argbSurface, surfaceMatrix, (int)(handlerID.Alpha * 255.0 + 0.5), 0);
				break;
			case 4:
				ComponentScope.NavigateDialog(shading, argbSurface, surfaceMatrix, (int)(handlerID.Alpha * 255.0 + 0.5), 0);
				break;
			case 5:
				ComponentScope.ChangeDialog(shading, argbSurface, surfaceMatrix, (int)(handlerID.Alpha * 255.0 + 0.5), 0);
				break;
			case 6:
			case 7:
				break;
			}
			handlerID = parentPropStore;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SearchDisk(GraphicImage image, PdfRenderingGraphicsState state)
		{
			if (!settings.RenderImages)
			{
				return;
			}
			base.SearchDisk(image, state);
			new PdfMatrix(pageTransform).Multiply(handlerID.CTM);
			_ = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;
			handlerID = parentPropStore;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestRegistry(GraphicImage image, PdfRenderingGraphicsState state)
		{
			if (!settings.RenderImages)
			{
				return;
			}
			base.TestRegistry(image, state);
			new PdfMatrix(pageTransform).Multiply(handlerID.CTM);
			handlerID.ColorSpace.ConvertToRgb(handlerID.Color, 0, colorBuffer, 0);
			_ = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Replaces pageTransform with a matrix that maps the pattern's transformed Bbox onto a
		/// rectangle whose corner is at 0,0, so later drawing of the pattern cell lands at the
		/// origin.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AttachSymbol(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			base.AttachSymbol(pattern, state);
			PdfMatrix patternMatrix = new PdfMatrix(pattern.Matrix);
			patternMatrix.Multiply(pageTransform);
			double[] source = pattern.Bbox;
			double[] target = patternMatrix.TransformRectangle(source[0], source[1], source[2], source[3]);
			// Shifts the target to the origin while keeping its size, e.g. [10, 20, 50, 80]
			// becomes [0, 0, 40, 60].
			target[2] -= target[0];
			target[0] = 0.0;
			target[3] -= target[1];
			target[1] = 0.0;
			source = pattern.Bbox;
			source = pattern.Matrix.TransformRectangle(source[0], source[1], source[2], source[3]);
			source = pageTransform.TransformRectangle(source[0], source[1], source[2], source[3]);
			// The source is the Bbox taken through pattern.Matrix and then pageTransform as two
			// separate steps; the mapping fits it onto the target.
			PdfMatrix mapping = MapRectangle(source, target);
			mapping.Multiply(pageTransform);
			pageTransform = mapping;
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Builds a scale-and-translate matrix with no rotation or shear that maps the source
		/// rectangle onto the target, axis by axis.
		/// </summary>
		private PdfMatrix MapRectangle(double[] source, double[] target)
		{
			int left = 0;
			int bottom = 1;
			int right = 2;
			int top = 3;
			PdfMatrix matrix = new PdfMatrix();
			double extent = source[left] - source[right];
			// A source extent under about 0.001 gives scale 1 instead of a huge or infinite ratio.
			matrix.M11 = ((Math.Abs(extent) < 0.0010000000474974513) ? 1.0 : ((target[left] - target[right]) / extent));
			extent = source[bottom] - source[top];
			matrix.M22 = ((Math.Abs(extent) < 0.0010000000474974513) ? 1.0 : ((target[bottom] - target[top]) / extent));
			// The translation sends the source's first corner onto the target's; source [10, 10,
			// 30, 50] to target [0, 0, 40, 80] gives scales 2 and 2 and TX = TY = -20.
			matrix.TX = target[left] - source[left] * matrix.M11;
			matrix.TY = target[bottom] - source[bottom] * matrix.M22;
			matrix.M12 = 0.0;
			matrix.M21 = 0.0;
			return matrix;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BatchBuildSymbol(GraphicPattern pattern)
		{
			base.BatchBuildSymbol(pattern);
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Works out the range of pattern tiles covering the visible area, using the stroke or fill
		/// pattern as isStroke selects; returns early if graphics are off or the area is empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BuildAssembly(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
		{
			if (!settings.RenderGraphics)
			{
				return;
			}
			base.BuildAssembly(path, state, matrix, isStroke);
			GraphicPattern pattern = (isStroke ? state.StrokePattern : state.FillPattern);
			BoundingBox area = new BoundingBox((int)visibleArea.Left, (int)visibleArea.Top, (int)(visibleArea.Left + visibleArea.Width), (int)(visibleArea.Top + visibleArea.Height));
			if (area.Width <= 0 || area.Height <= 0)
			{
				return;
			}
			PdfMatrix patternMatrix = new PdfMatrix(patternBaseTransform);
			patternMatrix.Multiply(pattern.Matrix);
			// Aligned means the Bbox starts at the origin, spans exactly one step, and the matrix
			// is only scaled or turned by a quarter; then tile edges fall on whole device pixels.
			bool isAligned = (pattern.Bbox[0] == 0.0 && pattern.Bbox[1] == 0.0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated()));
			double[] tileRect = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double tileWidth = tileRect[2] - tileRect[0];
			double tileHeight = tileRect[3] - tileRect[1];
			int cellWidth = (int)Math.Ceiling(tileRect[2] - tileRect[0]);
			int cellHeight = (int)Math.Ceiling(tileRect[3] - tileRect[1]);
			// Cell sizes are rounded up and kept at least 1, so the integer divisions below never
			// divide by zero.
			if (cellWidth == 0)
			{
				cellWidth = 1;
			}
			if (cellHeight == 0)
			{
				cellHeight = 1;
			}
			PdfMatrix inverse = new PdfMatrix(patternMatrix);
			inverse.Invert();
			double[] areaRect = inverse.TransformRectangle(area.X1, area.Y1, area.X2, area.Y2);
			// Tile indices come from the area mapped back into pattern space; with area x from 0
			// to 100, Bbox 0 to 10 and step 10, columns run from floor(-10 / 10) = -1 to ceil(100
			// / 10) = 10.
			int firstColumn = (int)Math.Floor((areaRect[0] - pattern.Bbox[2]) / pattern.XStep);
			int lastColumn = (int)Math.Ceiling((areaRect[2] - pattern.Bbox[0]) / pattern.XStep);
			int firstRow = (int)Math.Floor((areaRect[1] - pattern.Bbox[3]) / pattern.YStep);
			int lastRow = (int)Math.Ceiling((areaRect[3] - pattern.Bbox[1]) / pattern.YStep);
			// In the aligned case the range is worked out again in device pixels from the rounded
			// pattern origin.
			if (isAligned)
			{
				int originX = (int)Math.Round(patternMatrix.TX);
				int originY = (int)Math.Round(patternMatrix.TY);
				// Integer division truncates toward zero, so the decrement below turns it into
				// floor: X1 = -5, origin 0 and cell width 10 give 0, then -1.
				firstColumn = (area.X1 - originX) / cellWidth;
				if (area.X1 < originX)
				{
					firstColumn--;
				}
				lastColumn = (area.X2 - originX) / cellWidth;
				if (area.X2 <= originX)
				{
					lastColumn--;
				}
				firstRow = (area.Y1 - originY) / cellHeight;
				if (area.Y1 < originY)
				{
					firstRow--;
				}
				lastRow = (area.Y2 - originY) / cellHeight;
				if (area.Y2 <= originY)
				{
					lastRow--;
				}
			}
			// If the first tile's rounded device position still lies past the area start, one more
			// column or row is added before it.
			if ((int)(patternMatrix.TX + (double)firstColumn * tileWidth + 0.5) > area.X1)
			{
				firstColumn--;
			}
			if ((int)(patternMatrix.TY + (double)firstRow * tileHeight + 0.5) > area.Y1)
			{
				firstRow--;
			}
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Records the device bounds of a soft mask and shifts the page transforms so those bounds
		/// start at 0,0; does nothing when the state has no ResolveDirectory.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewConnection(double[] values, PdfRenderingGraphicsState state)
		{
			if (state.ResolveDirectory == null)
			{
				return;
			}
			base.ViewConnection(values, state);
			GraphicSoftMask softMask = null;
			// DisplayItem must be an object array holding the soft mask at index 0 and its bbox at
			// index 1.
			object[] item = handlerID.DisplayItem as object[];
			softMask = item[0] as GraphicSoftMask;
			double[] bbox = item[1] as double[];
			double left = Math.Min(bbox[0], bbox[2]);
			double right = Math.Max(bbox[0], bbox[2]);
			double bottom = Math.Min(bbox[1], bbox[3]);
			double top = Math.Max(bbox[1], bbox[3]);
			PdfPoint bottomLeft = new PdfPoint(left, bottom);
			PdfPoint bottomRight = new PdfPoint(right, bottom);
			PdfPoint topLeft = new PdfPoint(left, top);
			PdfPoint topRight = new PdfPoint(right, top);
			// All four corners are transformed because a rotation or flip can make any corner the
			// extreme one; the min and max below give the axis-aligned bounds.
			bottomLeft = handlerID.CTM.TransformPoint(bottomLeft);
			bottomRight = handlerID.CTM.TransformPoint(bottomRight);
			topLeft = handlerID.CTM.TransformPoint(topLeft);
			topRight = handlerID.CTM.TransformPoint(topRight);
			bottomLeft = pageTransform.TransformPoint(bottomLeft);
			bottomRight = pageTransform.TransformPoint(bottomRight);
			topLeft = pageTransform.TransformPoint(topLeft);
			topRight = pageTransform.TransformPoint(topRight);
			double minX = Math.Min(Math.Min(bottomLeft.X, bottomRight.X), Math.Min(topLeft.X, topRight.X));
			double minY = Math.Min(Math.Min(bottomLeft.Y, bottomRight.Y), Math.Min(topLeft.Y, topRight.Y));
			double maxX = Math.Max(Math.Max(bottomLeft.X, bottomRight.X), Math.Max(topLeft.X, topRight.X));
			double maxY = Math.Max(Math.Max(bottomLeft.Y, bottomRight.Y), Math.Max(topLeft.Y, topRight.Y));
			BoundingBox maskBox = new BoundingBox(minX, minY, maxX, maxY);
			// An empty box leaves the mask bounds and both transforms unchanged.
			if (maskBox.Width > 0 && maskBox.Height > 0)
			{
				softMask.Bounds = new int[4] { maskBox.X1, maskBox.Y1, maskBox.X2, maskBox.Y2 };
				// A new matrix is assigned, so the matrix pageTransform held before is not
				// changed; patternBaseTransform is then reset to the shifted transform.
				pageTransform = new PdfMatrix(pageTransform);
				pageTransform.TX -= maskBox.X1;
				pageTransform.TY -= maskBox.Y1;
				patternBaseTransform = new PdfMatrix(pageTransform);
			}
			// A null group color space falls back to gray before the backdrop color is converted
			// to RGB.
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
			handlerID = parentPropStore;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RebuildStream(PdfRenderingGraphicsState state)
		{
			if (state.ResolveDirectory == null)
			{
				return;
			}
			base.RebuildStream(state);
			_ = state.ResolveDirectory.Canvas;
			handlerID = parentPropStore;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolveStore(PdfRenderingGraphicsState state)
		{
			base.ResolveStore(state);
			handlerID = parentPropStore;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisconnectToolbar(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.DisconnectToolbar(firstValues, secondValues, state, group);
			handlerID = parentPropStore;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewImage(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.ViewImage(state, group);
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Turns path operators into text, reading coordinates from Points starting at PointsStart;
		/// the invariant culture keeps a period as the decimal separator whatever the thread
		/// culture.
		/// </summary>
		internal static string DisposeDomain(GraphicPath path)
		{
			double currentX = 0.0;
			double currentY = 0.0;
			StringBuilder builder = new StringBuilder();
			double[] points = path.Points;
			int pointIndex = path.PointsStart;
			byte[] operators = path.Operators;
			int operatorsStart = path.OperatorsStart;
			int operatorsCount = path.OperatorsCount;
			for (int i = operatorsStart; i < operatorsStart + operatorsCount; i++)
			{
				switch (operators[i])
				{
				// Operators 0 and 1 each take one point and make it the current point.
				case 0:
					builder.AppendFormat(CultureInfo.InvariantCulture, DeviceHelper.DisconnectOutline(31068), points[pointIndex], points[pointIndex + 1]);
					currentX = points[pointIndex++];
					currentY = points[pointIndex++];
					break;
				case 1:
					builder.AppendFormat(CultureInfo.InvariantCulture, DeviceHelper.DisconnectOutline(31121), points[pointIndex], points[pointIndex + 1]);
					currentX = points[pointIndex++];
					currentY = points[pointIndex++];
					break;
				case 2:
					builder.AppendFormat(CultureInfo.InvariantCulture, DeviceHelper.DisconnectOutline(31174), points[pointIndex], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3], points[pointIndex + 4], points[pointIndex + 5]);
					currentX = points[pointIndex + 4];
					currentY = points[pointIndex + 5];
					pointIndex += 6;
					break;
				// Takes two points and writes the current point as the first control point, giving
				// the same three-point form as operator 2.
				case 3:
					builder.AppendFormat(CultureInfo.InvariantCulture, DeviceHelper.DisconnectOutline(31174), currentX, currentY, points[pointIndex], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3]);
					currentX = points[pointIndex + 2];
					currentY = points[pointIndex + 3];
					pointIndex += 4;
					break;
				// Takes two points and repeats the final point as the second control point.
				case 4:
					builder.AppendFormat(CultureInfo.InvariantCulture, DeviceHelper.DisconnectOutline(31174), points[pointIndex], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3], points[pointIndex + 2], points[pointIndex + 3]);
					currentX = points[pointIndex + 2];
					currentY = points[pointIndex + 3];
					pointIndex += 4;
					break;
				// Appends fixed text and takes no points; operator values other than 0 to 5 are
				// skipped without moving pointIndex.
				case 5:
					builder.Append(DeviceHelper.DisconnectOutline(31332));
					break;
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Writes the six matrix values in the order M11, M12, M21, M22, TX, TY with invariant
		/// culture.
		/// </summary>
		private static string FormatMatrix(PdfMatrix matrix)
		{
			return string.Format(CultureInfo.InvariantCulture, DeviceHelper.DisconnectOutline(31337), matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
		}
	}
}
