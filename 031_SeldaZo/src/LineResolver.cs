/*
 * Turns drawing callbacks from a rendering pass into XML elements written to a supplied
 * XmlTextWriter. Stroked and filled paths each become one self-closed element that carries path
 * data in user space, an RGB color, an alpha value and a transform built from pageTransform and
 * the current CTM. A non-text clip writes a definition element with a numbered id, then opens an
 * element that refers to it and leaves it open. Each CleanBuilder call pushes a counter of open
 * elements, and the matching BuildResource call pops it and closes that many elements, so the two
 * must be called in matching pairs. Pattern and soft-mask callbacks replace pageTransform, which
 * changes the transform written by every later callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Xml;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System.ComponentModel;
using MivaFen.Core;

namespace SeldaZo
{
	internal class LineResolver : FileProvider
	{
		/// <summary>
		/// Output surface size. For a rotation of ±90 or ±270 the page width and height are
		/// swapped: a 612 by 792 page rotated 90 gives a width of 792 and a height of 612.
		/// </summary>
		private double surfaceWidth = default;

		private double surfaceHeight = default;

		/// <summary>
		/// Scratch destination for color conversion. Only its first three bytes, R, G and B, are
		/// read after each ConvertToRgb call.
		/// </summary>
		private byte[] rgbBuffer;

		/// <summary>
		/// Output-space rectangle that limits shading and pattern work. It starts as the whole
		/// surface, and BuildResource resets it to that.
		/// </summary>
		private PdfVisualRectangle visibleArea = default;

		private XmlTextWriter writer;

		private PdfRendererSettings settings;

		/// <summary>
		/// Each entry is a one-element array, so the counter on top can be changed in place with
		/// Peek()[0]++ without popping it.
		/// </summary>
		private Stack<int[]> openElementsStack;

		/// <summary>
		/// Post-incremented for each non-text clip, so the ids of clip definitions are unique
		/// within one resolver.
		/// </summary>
		private int clipPathIndex = default;

		/// <summary>
		/// Maps page coordinates to output coordinates and is combined with the CTM for every
		/// written transform. DetachOutline and UncheckMethod replace it.
		/// </summary>
		private PdfMatrix pageTransform;

		/// <summary>
		/// Starting matrix for pattern tiles in ResolveSelection. It is set only here and in
		/// UncheckMethod, so DetachOutline does not affect it.
		/// </summary>
		private PdfMatrix patternBaseTransform;

		internal LineResolver(XmlTextWriter writer, PdfRendererSettings settings, PdfStandardRectangle pageArea, int rotation)
			: base(null)
		{
			this.settings = settings;
			this.writer = writer;
			// Only 0 and ±180 keep the page's orientation; any other value, including ones
			// RebuildOptions does not handle, swaps width and height.
			switch (rotation)
			{
				case 0:
				case 180:
				case -180:
					surfaceWidth = pageArea.Width;
					surfaceHeight = pageArea.Height;
					break;
				default:
					surfaceWidth = pageArea.Height;
					surfaceHeight = pageArea.Width;
					break;
			}

			pageTransform = RebuildOptions(pageArea.LLX, pageArea.LLY, pageArea.URX, pageArea.URY, rotation);
			patternBaseTransform = new PdfMatrix(pageTransform);
			rgbBuffer = new byte[16384];
			openElementsStack = new Stack<int[]>();
			// Bottom counter for the whole page, so ReduceMenuItem and PrintDrive can Peek even
			// before any CleanBuilder call.
			openElementsStack.Push(new int[1] { 0 });
			clipPathIndex = 0;
			visibleArea = new PdfVisualRectangle(0, 0, surfaceWidth, surfaceHeight);
		}

		/// <summary>
		/// Indexed by the integer value of state.LineJoin, so only values 0 to 2 are valid.
		/// </summary>
		private static string[] lineJoinNames = new string[3] { DomainResolver.SearchEditor(31509), DomainResolver.SearchEditor(31520), DomainResolver.SearchEditor(31531) };

		/// <summary>
		/// Indexed by the integer value of state.LineCap, so only values 0 to 2 are valid.
		/// </summary>
		private static string[] lineCapNames = new string[3] { DomainResolver.SearchEditor(31542), DomainResolver.SearchEditor(31520), DomainResolver.SearchEditor(31551) };

		/// <summary>
		/// Indexed by bit 1 of handlerPosition.Flags: 0 selects the first name and 1 the second.
		/// </summary>
		private static string[] fillRuleNames = new string[2] { DomainResolver.SearchEditor(31564), DomainResolver.SearchEditor(31579) };

		/// <summary>
		/// Builds the page-to-output matrix for the page box and rotation, with the Y axis flipped
		/// in every handled case and both scale factors fixed at 1. Rotations other than 0, ±90,
		/// ±180 and ±270 return the matrix just as it was constructed, with no operation applied.
		/// </summary>
		internal PdfMatrix RebuildOptions(double llx, double lly, double urx, double ury, int rotation)
		{
			double scaleX = 1.0;
			double scaleY = 1.0;
			PdfMatrix matrix = new PdfMatrix();
			switch (rotation)
			{
				case 0:
					matrix.Translate(0.0 - llx, ury);
					matrix.Scale(scaleX, 0.0 - scaleY);
					break;
				case 90:
				case -270:
					matrix.Rotate(90.0);
					matrix.Scale(scaleX, 0.0 - scaleY);
					matrix.Translate(0.0 - llx, 0.0 - lly);
					break;
				case 180:
				case -180:
					matrix.Scale(0.0 - scaleX, scaleY);
					matrix.Translate(0.0 - urx, 0.0 - lly);
					break;
				case 270:
				case -90:
					matrix.Rotate(-90.0);
					matrix.Scale(scaleX, 0.0 - scaleY);
					matrix.Translate(0.0 - urx, 0.0 - ury);
					break;
			}

			return matrix;
		}

		/// <summary>
		/// Starts a new nesting level with a zero count, so elements opened by clips at this level
		/// are closed by the matching BuildResource.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CleanBuilder(PdfRenderingGraphicsState state)
		{
			base.CleanBuilder(state);
			openElementsStack.Push(new int[1] { 0 });
			handlerPosition = messageEnabled;
		}

		/// <summary>
		/// Ends a nesting level. It pops the level's counter and writes one end element per counted
		/// open element, then resets visibleArea. When the stack is already empty, no elements are
		/// closed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BuildResource(PdfRenderingGraphicsState state)
		{
			base.BuildResource(state);
			if (openElementsStack.Count > 0)
			{
				int[] openElements = openElementsStack.Pop();
				while (openElements[0] > 0)
				{
					writer.WriteEndElement();
					openElements[0]--;
				}
			}

			visibleArea = new PdfVisualRectangle(0, 0, surfaceWidth, surfaceHeight);
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FindPage(PdfRenderingGraphicsState state)
		{
			base.FindPage(state);
			handlerPosition = messageEnabled;
		}

		/// <summary>
		/// Writes nothing when RenderGraphics is false. The path data stays in user space and the
		/// transform attribute carries pageTransform times CTM. Numbers are formatted with the
		/// invariant culture, so the decimal separator does not depend on the machine's locale.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckEditor(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
			// Strokes a path.
		{
			if (!settings.RenderGraphics)
			{
				return;
			}

			base.UncheckEditor(path, state, isText);
			handlerPosition.ColorSpace.ConvertToRgb(handlerPosition.Color, 0, rgbBuffer, 0);
			PdfMatrix pdfMatrix = new PdfMatrix(pageTransform);
			pdfMatrix.Multiply(handlerPosition.CTM);
			writer.WriteStartElement(DomainResolver.SearchEditor(30625));
			writer.WriteAttributeString(DomainResolver.SearchEditor(30634), ExitFunction(path));
			writer.WriteAttributeString(DomainResolver.SearchEditor(30637), DomainResolver.SearchEditor(30646));
			writer.WriteAttributeString(DomainResolver.SearchEditor(30655), string.Format(DomainResolver.SearchEditor(30668), (int)rgbBuffer[0], (int)rgbBuffer[1], (int)rgbBuffer[2]));
			writer.WriteAttributeString(DomainResolver.SearchEditor(30713), string.Format(CultureInfo.InvariantCulture, DomainResolver.SearchEditor(30742), state.StrokeAlpha));
			writer.WriteAttributeString(DomainResolver.SearchEditor(30767), string.Format(CultureInfo.InvariantCulture, DomainResolver.SearchEditor(30742), state.LineWidth));
			writer.WriteAttributeString(DomainResolver.SearchEditor(30792), lineCapNames[(int)state.LineCap]);
			writer.WriteAttributeString(DomainResolver.SearchEditor(30821), lineJoinNames[(int)state.LineJoin]);
			// Dash attributes are written only for a non-empty pattern. The first value uses the
			// plain number format, and each later value is appended with the second format, so [3,
			// 2] yields the first value followed by one appended entry.
			if (state.DashPattern != null && state.DashPattern.Length != 0)
			{
				string text = string.Format(CultureInfo.InvariantCulture, DomainResolver.SearchEditor(30742), state.DashPattern[0]);
				for (int i = 1; i < state.DashPattern.Length; i++)
				{
					text += string.Format(CultureInfo.InvariantCulture, DomainResolver.SearchEditor(30852), state.DashPattern[i]);
				}

				writer.WriteAttributeString(DomainResolver.SearchEditor(30879), text);
				writer.WriteAttributeString(DomainResolver.SearchEditor(30912), string.Format(CultureInfo.InvariantCulture, DomainResolver.SearchEditor(30742), state.DashPhase));
			}

			writer.WriteAttributeString(DomainResolver.SearchEditor(30947), FormatMatrix(pdfMatrix));
			writer.WriteEndElement();
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReduceNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
			// Fills a path.
		{
			// The two checks gate fills separately: text fills are dropped when RenderText is
			// false, and non-text fills when RenderGraphics is false.
			if (!settings.RenderGraphics)
			{
				if (!isText)
				{
					return;
				}
			}

			if (!settings.RenderText)
			{
				if (isText)
				{
					return;
				}
			}

			base.ReduceNode(path, state, fillMode, isText);
			handlerPosition.ColorSpace.ConvertToRgb(handlerPosition.Color, 0, rgbBuffer, 0);
			PdfMatrix pdfMatrix = new PdfMatrix(pageTransform);
			pdfMatrix.Multiply(handlerPosition.CTM);
			writer.WriteStartElement(DomainResolver.SearchEditor(30625));
			writer.WriteAttributeString(DomainResolver.SearchEditor(30634), ExitFunction(path));
			writer.WriteAttributeString(DomainResolver.SearchEditor(30637), string.Format(DomainResolver.SearchEditor(30668), (int)rgbBuffer[0], (int)rgbBuffer[1], (int)rgbBuffer[2]));
			writer.WriteAttributeString(DomainResolver.SearchEditor(30966), string.Format(CultureInfo.InvariantCulture, DomainResolver.SearchEditor(30742), state.FillAlpha));
			// Example: Flags 3 gives (3 & 2) >> 1 = 1 and picks the second fill-rule name; Flags 1
			// gives 0 and picks the first.
			writer.WriteAttributeString(DomainResolver.SearchEditor(30991), fillRuleNames[(((int)handlerPosition.Flags & 2) >> 1) & 1]);
			writer.WriteAttributeString(DomainResolver.SearchEditor(30947), FormatMatrix(pdfMatrix));
			writer.WriteEndElement();
			handlerPosition = messageEnabled;
		}

		/// <summary>
		/// Records a clip. Text clips write nothing. A non-text clip writes a closed definition
		/// element with id prefix plus clipPathIndex, holding one path element, then opens an
		/// element that refers to that id. This last element stays open and is counted on the top
		/// counter so BuildResource closes it. With clipPathIndex at 0, the id ends in 0 and the
		/// next clip gets 1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReduceMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			base.ReduceMenuItem(path, state, fillMode, isText);
			PdfMatrix pdfMatrix = new PdfMatrix(pageTransform);
			pdfMatrix.Multiply(handlerPosition.CTM);
			string text = ExitFunction(path);
			if (!isText)
			{
				// The count must be raised before the element is opened, so the counter matches
				// what BuildResource will close.
				openElementsStack.Peek()[0]++;
				string clipId = DomainResolver.SearchEditor(31010) + clipPathIndex++;
				writer.WriteStartElement(DomainResolver.SearchEditor(31010));
				writer.WriteAttributeString(DomainResolver.SearchEditor(31027), clipId);
				writer.WriteStartElement(DomainResolver.SearchEditor(30625));
				writer.WriteAttributeString(DomainResolver.SearchEditor(30634), text);
				writer.WriteAttributeString(DomainResolver.SearchEditor(30991), fillRuleNames[(((int)handlerPosition.Flags & 2) >> 1) & 1]);
				writer.WriteAttributeString(DomainResolver.SearchEditor(30947), FormatMatrix(pdfMatrix));
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteStartElement(DomainResolver.SearchEditor(31032));
				writer.WriteAttributeString(DomainResolver.SearchEditor(31035), DomainResolver.SearchEditor(31054) + clipId + DomainResolver.SearchEditor(31065));
			}

			handlerPosition = messageEnabled;
		}

		/// <summary>
		/// Raises the top counter without starting any element, so the matching BuildResource
		/// writes one more end element.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintDrive(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			base.PrintDrive(path, state);
			openElementsStack.Peek()[0]++;
			handlerPosition = messageEnabled;
		}

		/// <summary>
		/// Renders a shading into an ARGB surface that covers only its visible part. Nothing
		/// happens when RenderGraphics is false or the shading has no color space.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewXmlFile(GraphicShading shading, PdfRenderingGraphicsState state, bool isStroke, bool isText)
		{
			if (!settings.RenderGraphics)
			{
				return;
			}

			base.ViewXmlFile(shading, state, isStroke, isText);
			if (shading.ColorSpace == null)
			{
				return;
			}

			PdfMatrix shadingMatrix = new PdfMatrix(pageTransform);
			shadingMatrix.Multiply(shading.CTM);
			BoundingBox area = new BoundingBox((int)visibleArea.Left, (int)visibleArea.Top, (int)(visibleArea.Left + visibleArea.Width), (int)(visibleArea.Top + visibleArea.Height));
			byte[] background = null;
			if (shading.UseBackground)
			{
				background = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
			}

			// The shading's Bbox limits the area only when it is well-formed, with left below
			// right and bottom below top. An empty intersection ends the call before any surface
			// is allocated.
			if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				double[] shadingRect = shadingMatrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				BoundingBox shadingArea = new BoundingBox(shadingRect[0], shadingRect[1], shadingRect[2], shadingRect[3]);
				area = BoundingBox.Intersect(area, shadingArea);
				if (area.Width == 0 || area.Height == 0)
				{
					return;
				}
			}

			// Moves the area's top-left corner to the origin, so surfaceRect becomes (0, 0, width,
			// height) and surface pixels start at 0. Shading coordinates then go through
			// shadingMatrix and this translation.
			PdfMatrix surfaceMatrix = PdfMatrix.TranslatedMatrix(-area.X1, -area.Y1);
			double[] surfaceRect = surfaceMatrix.TransformRectangle(area.X1, area.Y1, area.X2, area.Y2);
			BoundingBox surfaceArea = new BoundingBox(surfaceRect[0], surfaceRect[1], surfaceRect[2], surfaceRect[3]);
			PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(surfaceArea.Width, surfaceArea.Height);
			surfaceMatrix.Multiply(shadingMatrix);
			if (background != null)
			{
				// The constant is 0xFF000000 as a signed int, meaning full alpha. Example:
				// background (255, 128, 0) gives 0xFFFF8000 in every pixel.
				int backgroundColor = -16777216 + (background[0] << 16) + (background[1] << 8) + background[2];
				for (int j = 0; j < surface.Bitmap.Length; j++)
				{
					surface.Bitmap[j] = backgroundColor;
				}
			}

			// Shading types 1 to 5 each call a renderer. Types 6, 7 and any other value draw
			// nothing. The alpha is scaled to 0–255 and rounded, so 0.5 gives (int)(127.5 + 0.5) =
			// 128.
			switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0.0))
			{
				case 1:
					SelectionTree.CopyAddin(shading, surface, surfaceMatrix, (int)(handlerPosition.Alpha * 255.0 + 0.5), 0);
					break;
				case 2:
					SelectionTree.ProcessSelection(shading, surface, surfaceMatrix, (int)(handlerPosition.Alpha * 255.0 + 0.5), 0);
					break;
				case 3:
					SelectionTree.ShowCondition(shading, surface, surfaceMatrix, (int)(handlerPosition.Alpha * 255.0 + 0.5), 0);
					break;
				case 4:
					SelectionTree.ProcessAssistant(shading, surface, surfaceMatrix, (int)(handlerPosition.Alpha * 255.0 + 0.5), 0);
					break;
				case 5:
					SelectionTree.PublishComponent(shading, surface, surfaceMatrix, (int)(handlerPosition.Alpha * 255.0 + 0.5), 0);
					break;
				case 7:
				case 6:
					break;
			}

			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewAspect(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Image callbacks do nothing at all when RenderImages is false.
			if (!settings.RenderImages)
			{
				return;
			}

			base.ViewAspect(image, state);
			PdfMatrix pdfMatrix = new PdfMatrix(pageTransform);
			pdfMatrix.Multiply(handlerPosition.CTM); ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
			PdfStream imageStream = imageRenderingSurface.VisualImage.ImageStream; handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FindSymbol(GraphicImage image, PdfRenderingGraphicsState state)
		{
			if (!settings.RenderImages)
			{
				return;
			}

			base.FindSymbol(image, state);
			new PdfMatrix(pageTransform).Multiply(handlerPosition.CTM);
			handlerPosition.ColorSpace.ConvertToRgb(handlerPosition.Color, 0, rgbBuffer, 0);
			ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
			PdfStream imageStream = imageRenderingSurface.VisualImage.ImageStream; handlerPosition = messageEnabled;
		}

		/// <summary>
		/// Starts a pattern tile. The target area is the pattern Bbox under pattern matrix times
		/// pageTransform, moved to the origin and given as width and height. The source is the same
		/// Bbox under the pattern matrix and then pageTransform. The mapping between them, combined
		/// with the old pageTransform, replaces pageTransform for all later drawing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DetachOutline(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			base.DetachOutline(pattern, state);
			PdfMatrix pdfMatrix = new PdfMatrix(pattern.Matrix);
			pdfMatrix.Multiply(pageTransform);
			double[] bbox = pattern.Bbox;
			double[] targetArea = pdfMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			targetArea[2] = targetArea[2] - targetArea[0];
			targetArea[0] = 0.0;
			targetArea[3] = targetArea[3] - targetArea[1];
			targetArea[1] = 0.0;
			bbox = pattern.Bbox;
			bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			bbox = pageTransform.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			PdfMatrix patternTransform = GetAreaTransform(bbox, targetArea);
			patternTransform.Multiply(pageTransform);
			pageTransform = patternTransform;
			handlerPosition = messageEnabled;
		}

		/// <summary>
		/// Builds a scale-and-translate matrix with no rotation or shear. On an axis whose source
		/// extent is under 0.001 the scale is 1. Example: source (10, 20, 30, 60) and target (0, 0,
		/// 40, 80) give M11 = -40 / -20 = 2, M22 = 2, TX = 0 - 10·2 = -20 and TY = -40.
		/// </summary>
		private PdfMatrix GetAreaTransform(double[] sourceArea, double[] targetArea)
			// Determines transform which maps sourceArea to targetArea (sourceArea and targetArea expressed in any common space).
		{
			int left = 0;
			int top = 1;
			int right = 2;
			int bottom = 3;
			PdfMatrix pdfMatrix = new PdfMatrix();
			double extent = sourceArea[left] - sourceArea[right];
			pdfMatrix.M11 = ((Math.Abs(extent) >= 0.001f) ? ((targetArea[left] - targetArea[right]) / extent) : 1.0);
			extent = sourceArea[top] - sourceArea[bottom];
			pdfMatrix.M22 = ((Math.Abs(extent) >= 0.001f) ? ((targetArea[top] - targetArea[bottom]) / extent) : 1.0);
			pdfMatrix.TX = targetArea[left] - sourceArea[left] * pdfMatrix.M11;
			pdfMatrix.TY = targetArea[top] - sourceArea[top] * pdfMatrix.M22;
			pdfMatrix.M12 = 0.0;
			pdfMatrix.M21 = 0.0;
			return pdfMatrix;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisablePackage(GraphicPattern pattern)
		{
			base.DisablePackage(pattern);
			handlerPosition = messageEnabled;
		}

		/// <summary>
		/// Works out the tile grid that covers the visible area for a pattern fill or stroke. It
		/// returns when RenderGraphics is false or visibleArea has no extent.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolveSelection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
			// Fills a path with a pattern.
		{
			if (!settings.RenderGraphics)
			{
				return;
			}

			base.ResolveSelection(path, state, matrix, isStroke);
			GraphicPattern graphicPattern = (isStroke ? state.StrokePattern : state.FillPattern);
			BoundingBox area = new BoundingBox((int)visibleArea.Left, (int)visibleArea.Top, (int)(visibleArea.Left + visibleArea.Width), (int)(visibleArea.Top + visibleArea.Height));
			if (area.Width <= 0 || area.Height <= 0)
			{
				return;
			}

			PdfMatrix patternMatrix = new PdfMatrix(patternBaseTransform);
			patternMatrix.Multiply(graphicPattern.Matrix);
			// A tile counts as aligned when its Bbox starts at the origin, equals one step, and
			// the matrix only scales or rotates by 90 degrees. In that case tiles fit exactly on
			// the pixel grid.
			bool isAlignedTile = graphicPattern.Bbox[0] == 0.0 && graphicPattern.Bbox[1] == 0.0 && graphicPattern.Bbox[2] == graphicPattern.XStep && graphicPattern.Bbox[3] == graphicPattern.YStep && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated());
			double[] tileRect = patternMatrix.TransformRectangle(graphicPattern.Bbox[0], graphicPattern.Bbox[1], graphicPattern.Bbox[2], graphicPattern.Bbox[3]);
			double tileWidth = tileRect[2] - tileRect[0];
			double tileHeight = tileRect[3] - tileRect[1];
			int tilePixelWidth = (int)Math.Ceiling(tileRect[2] - tileRect[0]);
			int tilePixelHeight = (int)Math.Ceiling(tileRect[3] - tileRect[1]);
			// Ceiling can give 0 for a degenerate tile. Clamping to 1 keeps the divisions in the
			// aligned branch from dividing by zero.
			if (tilePixelWidth == 0)
			{
				tilePixelWidth = 1;
			}

			if (tilePixelHeight == 0)
			{
				tilePixelHeight = 1;
			}

			PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
			inverseMatrix.Invert();
			double[] patternArea = inverseMatrix.TransformRectangle(area.X1, area.Y1, area.X2, area.Y2);
			// General case: the area is mapped back into pattern space, and the tile's Bbox width
			// and height widen the range. Example: pattern-space x from 0 to 100, Bbox 0–10 and
			// XStep 10 give columns floor(-10 / 10) = -1 through ceil(100 / 10) = 10.
			int firstColumn = (int)Math.Floor((patternArea[0] - graphicPattern.Bbox[2]) / graphicPattern.XStep);
			int lastColumn = (int)Math.Ceiling((patternArea[2] - graphicPattern.Bbox[0]) / graphicPattern.XStep);
			int firstRow = (int)Math.Floor((patternArea[1] - graphicPattern.Bbox[3]) / graphicPattern.YStep);
			int lastRow = (int)Math.Ceiling((patternArea[3] - graphicPattern.Bbox[1]) / graphicPattern.YStep);
			if (isAlignedTile)
			{
				int originX = (int)Math.Round(patternMatrix.TX);
				int originY = (int)Math.Round(patternMatrix.TY);
				// Integer division truncates toward zero, so each left or top edge before the
				// origin is moved back one tile. Example: X1 = -5, origin 0, tile 10 gives 0,
				// which is corrected to -1.
				firstColumn = (area.X1 - originX) / tilePixelWidth;
				if (area.X1 < originX)
				{
					firstColumn--;
				}

				lastColumn = (area.X2 - originX) / tilePixelWidth;
				if (area.X2 <= originX)
				{
					lastColumn--;
				}

				firstRow = (area.Y1 - originY) / tilePixelHeight;
				if (area.Y1 < originY)
				{
					firstRow--;
				}

				lastRow = (area.Y2 - originY) / tilePixelHeight;
				if (area.Y2 <= originY)
				{
					lastRow--;
				}
			}

			// When the first tile's rounded pixel start lies right of or below the area's edge,
			// one more column or row is added in front so the edge is covered.
			if ((int)(patternMatrix.TX + (double)firstColumn * tileWidth + 0.5) > area.X1)
			{
				firstColumn--;
			}

			if ((int)(patternMatrix.TY + (double)firstRow * tileHeight + 0.5) > area.Y1)
			{
				firstRow--;
			}

			handlerPosition = messageEnabled;
		}

		/// <summary>
		/// Computes the soft mask's output bounds, and only when state.SavePlugin is set. The four
		/// corners of the normalized mask rectangle go through the CTM and then pageTransform, and
		/// their minimum and maximum give an axis-aligned box that still covers the mask under
		/// rotation. A non-empty box is stored on the mask. pageTransform is then shifted so the
		/// box's top-left maps to the origin, and patternBaseTransform takes that shifted matrix.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckMethod(double[] area, PdfRenderingGraphicsState state)
			// Computes bounds for all soft mask shapes defined in alpha source.
		{
			if (state.SavePlugin != null)
			{
				base.UncheckMethod(area, state);
				// DisplayItem must be an object array holding the mask first and its rectangle
				// second.
				object[] items = handlerPosition.DisplayItem as object[];
				GraphicSoftMask graphicSoftMask = items[0] as GraphicSoftMask;
				double[] maskArea = items[1] as double[];
				double minX = Math.Min(maskArea[0], maskArea[2]);
				double maxX = Math.Max(maskArea[0], maskArea[2]);
				double minY = Math.Min(maskArea[1], maskArea[3]);
				double maxY = Math.Max(maskArea[1], maskArea[3]);
				PdfPoint bottomLeft = new PdfPoint(minX, minY);
				PdfPoint bottomRight = new PdfPoint(maxX, minY);
				PdfPoint topLeft = new PdfPoint(minX, maxY);
				PdfPoint topRight = new PdfPoint(maxX, maxY);
				bottomLeft = handlerPosition.CTM.TransformPoint(bottomLeft);
				bottomRight = handlerPosition.CTM.TransformPoint(bottomRight);
				topLeft = handlerPosition.CTM.TransformPoint(topLeft);
				topRight = handlerPosition.CTM.TransformPoint(topRight);
				bottomLeft = pageTransform.TransformPoint(bottomLeft);
				bottomRight = pageTransform.TransformPoint(bottomRight);
				topLeft = pageTransform.TransformPoint(topLeft);
				topRight = pageTransform.TransformPoint(topRight);
				double left = Math.Min(Math.Min(bottomLeft.X, bottomRight.X), Math.Min(topLeft.X, topRight.X));
				double top = Math.Min(Math.Min(bottomLeft.Y, bottomRight.Y), Math.Min(topLeft.Y, topRight.Y));
				double right = Math.Max(Math.Max(bottomLeft.X, bottomRight.X), Math.Max(topLeft.X, topRight.X));
				double bottom = Math.Max(Math.Max(bottomLeft.Y, bottomRight.Y), Math.Max(topLeft.Y, topRight.Y));
				BoundingBox boundingBox = new BoundingBox(left, top, right, bottom);
				if (boundingBox.Width > 0 && boundingBox.Height > 0)
				{
					graphicSoftMask.Bounds = new int[4] { boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2 };
					pageTransform = new PdfMatrix(pageTransform);
					pageTransform.TX -= boundingBox.X1;
					pageTransform.TY -= boundingBox.Y1;
					patternBaseTransform = new PdfMatrix(pageTransform);
				}

				if (graphicSoftMask.Luminosity && graphicSoftMask.Canvas != null)
				{
					// A luminosity mask whose group has no color space falls back to gray for its
					// backdrop color.
					PdfColorSpace pdfColorSpace = (graphicSoftMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
					if (pdfColorSpace == null)
					{
						pdfColorSpace = PdfGrayColorSpace.Instance;
					}

					byte[] backdropRgb = new byte[3];
					pdfColorSpace.ConvertToRgb(graphicSoftMask.BackdropColor, 0, backdropRgb, 0);
				}

				handlerPosition = messageEnabled;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleToolbar(PdfRenderingGraphicsState state)
		{
			// Does nothing unless a soft mask is being saved in state.SavePlugin.
			if (state.SavePlugin != null)
			{
				base.ToggleToolbar(state);
				PdfStandardRectangle canvas = state.SavePlugin.Canvas;
				handlerPosition = messageEnabled;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RebuildTeltanex(PdfRenderingGraphicsState state)
		{
			base.RebuildTeltanex(state);
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void HideAddin(double[] area, double[] transform, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.HideAddin(area, transform, state, group);
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CheckPath(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.CheckPath(state, group);
			handlerPosition = messageEnabled;
		}

		/// <summary>
		/// Serializes a path segment by segment with the invariant culture. Code 0 or 1 reads two
		/// numbers. Code 2 reads six. Code 3 reads four and writes the last point as the first
		/// pair. Code 4 reads four and repeats its last pair. Codes 2, 3 and 4 share one six-number
		/// format, and code 5 reads none. Other codes add nothing and do not advance pointIndex.
		/// </summary>
		internal static string ExitFunction(GraphicPath path)
		{
			double lastX = 0.0;
			double lastY = 0.0;
			StringBuilder stringBuilder = new StringBuilder();
			double[] points = path.Points;
			int pointIndex = path.PointsStart;
			byte[] operators = path.Operators;
			int operatorsStart = path.OperatorsStart;
			int operatorsCount = path.OperatorsCount;
			for (int i = operatorsStart; i < operatorsStart + operatorsCount; i++)
			{
				switch (operators[i])
				{
					case 0:
						stringBuilder.AppendFormat(CultureInfo.InvariantCulture, DomainResolver.SearchEditor(31068), points[pointIndex], points[pointIndex + 1]);
						// lastX and lastY hold the end point of the previous segment, which code 3
						// needs as its first pair.
						lastX = points[pointIndex++];
						lastY = points[pointIndex++];
						break;
					case 1:
						stringBuilder.AppendFormat(CultureInfo.InvariantCulture, DomainResolver.SearchEditor(31121), points[pointIndex], points[pointIndex + 1]);
						lastX = points[pointIndex++];
						lastY = points[pointIndex++];
						break;
					case 2:
						stringBuilder.AppendFormat(CultureInfo.InvariantCulture, DomainResolver.SearchEditor(31174), points[pointIndex], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3], points[pointIndex + 4], points[pointIndex + 5]);
						lastX = points[pointIndex + 4];
						lastY = points[pointIndex + 5];
						pointIndex += 6;
						break;
					case 3:
						stringBuilder.AppendFormat(CultureInfo.InvariantCulture, DomainResolver.SearchEditor(31174), lastX, lastY, points[pointIndex], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3]);
						lastX = points[pointIndex + 2];
						lastY = points[pointIndex + 3];
						pointIndex += 4;
						break;
					case 4:
						stringBuilder.AppendFormat(CultureInfo.InvariantCulture, DomainResolver.SearchEditor(31174), points[pointIndex], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3], points[pointIndex + 2], points[pointIndex + 3]);
						lastX = points[pointIndex + 2];
						lastY = points[pointIndex + 3];
						pointIndex += 4;
						break;
					case 5:
						stringBuilder.Append(DomainResolver.SearchEditor(31332));
						break;
				}
			}

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Writes the six components in the order M11, M12, M21, M22, TX, TY with the invariant
		/// culture.
		/// </summary>
		private static string FormatMatrix(PdfMatrix matrix)
		{
			return string.Format(CultureInfo.InvariantCulture, DomainResolver.SearchEditor(31337), matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
		}
	}
}
