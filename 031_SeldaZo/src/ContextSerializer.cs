/*
 * Receives drawing callbacks for one PDF page and writes them to an XmlTextWriter as Path, Link
 * and Clip elements, with the geometry as an SVG-like path string and the placement as a
 * six-number matrix. The constructor builds pageTransform, which maps PDF page space into the
 * output page for the given rotation. Each drawing callback multiplies pageTransform by the active
 * CTM and writes the product as ActiveMatrix. openElementCounts records how many elements are
 * still open at each nesting level: BatchBuildServer pushes a counter, OpenWindow and
 * ReplaceDirectory add to the top counter, and JoinConfig pops it and closes that many elements.
 * The RenderGraphics, RenderText and RenderImages settings decide which callbacks produce output.
 */
namespace SeldaZo
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Xml;
	using MivaFen.Core;
	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;

	internal class ContextSerializer : TextFileType
	{
		/// <summary>
		/// Byte codes read from GraphicPath.Operators by SortXmlFile; each code decides how many
		/// coordinates the next path segment takes.
		/// </summary>
		private const byte MoveToOperator = 0;
		private const byte LineToOperator = 1;
		private const byte CurveToOperator = 2;
		private const byte CurveTo2Operator = 3;
		private const byte CurveTo3Operator = 4;
		private const byte ClosePathOperator = 5;

		/// <summary>
		/// Indexed by the integer value of state.LineJoin, so the entries must stay in this order.
		/// </summary>
		private static string[] lineJoinNames = new string[]
		{
			"miter",
			"round",
			"bevel"
		};
		/// <summary>
		/// Indexed by the integer value of state.LineCap, so the entries must stay in this order.
		/// </summary>
		private static string[] lineCapNames = new string[]
		{
			"butt",
			"round",
			"square"
		};
		/// <summary>
		/// Index 0 is chosen when bit value 2 of activeNode.Flags is clear and index 1 when it is
		/// set; for example, Flags 3 gives (3 &amp; 2) &gt;&gt; 1 = 1, which selects "nonzero".
		/// </summary>
		private static string[] fillModeNames = new string[]
		{
			"evenodd",
			"nonzero"
		};
		/// <summary>
		/// Output page size after rotation, so width and height are swapped for quarter turns.
		/// </summary>
		private double pageWidth;
		private double pageHeight;
		/// <summary>
		/// Scratch buffer for ConvertToRgb; only its first three bytes are read afterwards.
		/// </summary>
		private byte[] rgbBuffer;
		/// <summary>
		/// Full-page rectangle in output space; it bounds shading and pattern work and is reset to
		/// the whole page in JoinConfig.
		/// </summary>
		private PdfVisualRectangle visibleArea;
		private XmlTextWriter writer;
		private PdfRendererSettings settings;
		/// <summary>
		/// Each entry is a one-element array, so Peek()[0]++ changes the counter in place without a
		/// pop and a push.
		/// </summary>
		private Stack<int[]> openElementCounts;
		/// <summary>
		/// Incremented per written clip, so each Link RefId in a document is distinct.
		/// </summary>
		private int pathIdCounter;
		/// <summary>
		/// Replaced, not only read, by FreeAssistant and IncreasePlugin, so later callbacks use the
		/// shifted mapping.
		/// </summary>
		private PdfMatrix pageTransform;
		/// <summary>
		/// Tile placement in UncheckTextFile uses this copy; the constructor and IncreasePlugin set
		/// it, but FreeAssistant leaves it alone.
		/// </summary>
		private PdfMatrix patternTransform;

		internal ContextSerializer(XmlTextWriter writer, PdfRendererSettings settings, PdfStandardRectangle pageBox, int rotation)
			: base(null)
		{
			this.settings = settings;
			this.writer = writer;
			// Any rotation other than 0 or ±180 swaps the sides; for example, a 612 x 792 box
			// rotated 90 gives pageWidth 792 and pageHeight 612.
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
			this.pageTransform = this.ToggleCondition(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
			this.patternTransform = new PdfMatrix(this.pageTransform);
			this.rgbBuffer = new byte[16384];
			this.openElementCounts = new Stack<int[]>();
			// Base counter, so OpenWindow and ReplaceDirectory can Peek before any
			// BatchBuildServer call.
			this.openElementCounts.Push(new int[1]);
			this.pathIdCounter = 0;
			this.visibleArea = new PdfVisualRectangle(0.0, 0.0, this.pageWidth, this.pageHeight);
		}

		/// <summary>
		/// Builds the page-to-output matrix from the page box corners. Both scale factors are 1, so
		/// each case only flips, rotates and translates. A rotation outside the eight listed values
		/// returns the identity matrix.
		/// </summary>
		internal PdfMatrix ToggleCondition(double llx, double lly, double urx, double ury, int rotation)
		{
			double scaleX = 1;
			double scaleY = 1;
			PdfMatrix matrix = new PdfMatrix();
			switch (rotation)
			{
				// Unrotated pages mirror y, because PDF y grows upward while the output y grows
				// downward.
				case 0:
					{
						matrix.Translate(-llx, ury);
						matrix.Scale(scaleX, -scaleY);
						break;
					}

				case 90:
				case -270:
					{
						matrix.Rotate(90);
						matrix.Scale(scaleX, -scaleY);
						matrix.Translate(-llx, -lly);
						break;
					}

				case 180:
				case -180:
					{
						matrix.Scale(-scaleX, scaleY);
						matrix.Translate(-urx, -lly);
						break;
					}

				case 270:
				case -90:
					{
						matrix.Rotate(-90);
						matrix.Scale(scaleX, -scaleY);
						matrix.Translate(-urx, -ury);
						break;
					}
			}

			return matrix;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BatchBuildServer(PdfRenderingGraphicsState state)
		{
			// Starts a fresh counter, so the elements opened at this level are closed by the
			// matching JoinConfig and not by an outer one.
			base.BatchBuildServer(state);
			this.openElementCounts.Push(new int[1]);
			this.activeNode = this.captionCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void JoinConfig(PdfRenderingGraphicsState state)
		{
			base.JoinConfig(state);
			// Pops this level's counter and writes one end element for each element counted since
			// the matching push, including Clip elements left open by OpenWindow.
			if (this.openElementCounts.Count > 0)
			{
				int[] openCount = this.openElementCounts.Pop();
				while (openCount[0] > 0)
				{
					this.writer.WriteEndElement();
					openCount[0]--;
				}
			}
			// Restores the full-page visible area on leaving the level.
			this.visibleArea = new MivaFen.Graphics.PdfVisualRectangle(0, 0, this.pageWidth, this.pageHeight);
			this.activeNode = this.captionCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ProcessNetwork(PdfRenderingGraphicsState state)
		{
			base.ProcessNetwork(state);
			this.activeNode = this.captionCount;
		}

		/// <summary>
		/// Stroke callback. When graphics are off it returns before calling the base method, so
		/// neither the base nor the writer sees the stroke.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ResolveMemory(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
		{
			if (!this.settings.RenderGraphics)
			{
				return;
			}

			base.ResolveMemory(path, state, isText);
			// Converts the current color to RGB bytes; it is written as decimal "r,g,b", for
			// example "255,0,0".
			this.activeNode.ColorSpace.ConvertToRgb(this.activeNode.Color, 0, this.rgbBuffer, 0);
			PdfMatrix matrix = new PdfMatrix(this.pageTransform);
			matrix.Multiply(this.activeNode.CTM);
			this.writer.WriteStartElement("Path");
			this.writer.WriteAttributeString("Data", SortXmlFile(path));
			this.writer.WriteAttributeString("StrokingColorSpace", "DeviceRGB");
			this.writer.WriteAttributeString("StrokingColor", string.Format("{0},{1},{2}", this.rgbBuffer[0], this.rgbBuffer[1], this.rgbBuffer[2]));
			// Alpha and line width use the invariant culture, so decimals always use a point.
			this.writer.WriteAttributeString("Alpha", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", state.StrokeAlpha));
			this.writer.WriteAttributeString("LineWidth", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", state.LineWidth));
			this.writer.WriteAttributeString("LineCap", lineCapNames[(int)state.LineCap]);
			this.writer.WriteAttributeString("LineJoin", lineJoinNames[(int)state.LineJoin]);
			// Dash attributes are written only for a non-empty pattern; for example, {3, 2} with
			// phase 0 gives DashPattern "3 2" and DashPhase "0".
			if (state.DashPattern != null)
			{
				if (state.DashPattern.Length > 0)
				{
					string dashPattern = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", state.DashPattern[0]);
					for (int index = 1; index < state.DashPattern.Length; index++)
					{
						dashPattern += string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0}", state.DashPattern[index]);
					}

					this.writer.WriteAttributeString("DashPattern", dashPattern);
					this.writer.WriteAttributeString("DashPhase", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", state.DashPhase));
				}
			}

			// Combined matrix: pageTransform multiplied by the CTM, which places path coordinates
			// on the output page.
			this.writer.WriteAttributeString("ActiveMatrix", FormatMatrix(matrix));
			this.writer.WriteEndElement();
			this.activeNode = this.captionCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ExtractPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			// Fill callback. With graphics off, only text fills go on; with text off, text fills
			// are dropped. So text still fills when RenderGraphics is false and RenderText is
			// true.
			if (!this.settings.RenderGraphics)
			{
				if (!isText)
				{
					return;
				}
			}

			if (!this.settings.RenderText & isText)
			{
				return;
			}

			base.ExtractPath(path, state, fillMode, isText);
			this.activeNode.ColorSpace.ConvertToRgb(this.activeNode.Color, 0, this.rgbBuffer, 0);
			PdfMatrix matrix = new PdfMatrix(this.pageTransform);
			matrix.Multiply(this.activeNode.CTM);
			this.writer.WriteStartElement("Path");
			this.writer.WriteAttributeString("Data", SortXmlFile(path));
			this.writer.WriteAttributeString("StrokingColorSpace", "DeviceRGB");
			this.writer.WriteAttributeString("StrokingColor", string.Format("{0},{1},{2}", this.rgbBuffer[0], this.rgbBuffer[1], this.rgbBuffer[2]));
			// Fills report FillAlpha, where strokes report StrokeAlpha.
			this.writer.WriteAttributeString("Alpha", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", state.FillAlpha));
			this.writer.WriteAttributeString("FillMode", fillModeNames[((int)this.activeNode.Flags & 2) >> 1 & 1]);
			this.writer.WriteAttributeString("ActiveMatrix", FormatMatrix(matrix));
			this.writer.WriteEndElement();
			this.activeNode = this.captionCount;
		}

		/// <summary>
		/// Clip callback; only non-text clips produce XML.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void OpenWindow(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			base.OpenWindow(path, state, fillMode, isText);
			PdfMatrix matrix = new PdfMatrix(this.pageTransform);
			matrix.Multiply(this.activeNode.CTM);
			string pathData = SortXmlFile(path);
			if (!isText)
			{
				// Counts the Clip element opened below, which this method leaves open; the closed
				// Link element is not counted.
				this.openElementCounts.Peek()[0]++;
				// For example, the third clip gets "Link2" and its Clip RefId becomes
				// "clipidLink2clipend".
				string pathId = "Link" + this.pathIdCounter++;
				this.writer.WriteStartElement("Link");
				this.writer.WriteAttributeString("RefId", pathId);
				this.writer.WriteStartElement("Path");
				this.writer.WriteAttributeString("Data", pathData);
				this.writer.WriteAttributeString("FillMode", fillModeNames[((int)this.activeNode.Flags & 2) >> 1 & 1]);
				this.writer.WriteAttributeString("ActiveMatrix", FormatMatrix(matrix));
				this.writer.WriteEndElement();
				this.writer.WriteEndElement();
				this.writer.WriteStartElement("Clip");
				this.writer.WriteAttributeString("RefId", "clipid" + pathId + "clipend");
			}

			this.activeNode = this.captionCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ReplaceDirectory(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			base.ReplaceDirectory(path, state);
			// Adds to the level's counter without writing an element, so the matching JoinConfig
			// writes one more end element.
			this.openElementCounts.Peek()[0]++;
			this.activeNode = this.captionCount;
		}

		/// <summary>
		/// Shading callback. It computes the pixel area the shading covers, makes an ARGB surface
		/// of that size and dispatches on the PDF ShadingType.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ClearTeltanex(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
		{
			if (!this.settings.RenderGraphics)
			{
				return;
			}

			base.ClearTeltanex(shading, state, firstFlag, secondFlag);
			// Without a color space, nothing is drawn.
			if (shading.ColorSpace == null)
			{
				return;
			}

			PdfMatrix shadingMatrix = new PdfMatrix(this.pageTransform);
			shadingMatrix.Multiply(shading.CTM);
			// Starts from the visible area truncated to whole pixels.
			MivaFen.Rendering.Core.BoundingBox bounds = new MivaFen.Rendering.Core.BoundingBox((int)this.visibleArea.Left, (int)this.visibleArea.Top, (int)(this.visibleArea.Left + this.visibleArea.Width), (int)(this.visibleArea.Top + this.visibleArea.Height));
			byte[] background = null;
			if (shading.UseBackground)
			{
				background = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
			}

			{
				double[] bbox = shading.Bbox;
				// Only a well-formed bbox (min below max on both axes) narrows the area; if the
				// intersection is empty, the shading is skipped.
				if (bbox[0] < bbox[2] && bbox[1] < bbox[3])
				{
					double[] transformedBox = shadingMatrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
					MivaFen.Rendering.Core.BoundingBox shadingBounds = new MivaFen.Rendering.Core.BoundingBox(transformedBox[0], transformedBox[1], transformedBox[2], transformedBox[3]);
					bounds = MivaFen.Rendering.Core.BoundingBox.Intersect(bounds, shadingBounds);
					if (bounds.Width == 0 || bounds.Height == 0)
					{
						return;
					}
				}
			}

			// Shifts the area so its top-left corner becomes pixel 0,0, so the surface is exactly
			// the area's size; for example, bounds (100,50)-(300,150) give a 200 x 100 surface.
			PdfMatrix surfaceMatrix = PdfMatrix.TranslatedMatrix(-bounds.X1, -bounds.Y1);
			double[] surfaceRect = surfaceMatrix.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			MivaFen.Rendering.Core.BoundingBox surfaceBounds = new MivaFen.Rendering.Core.BoundingBox(surfaceRect[0], surfaceRect[1], surfaceRect[2], surfaceRect[3]);
			PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(surfaceBounds.Width, surfaceBounds.Height);
			// Adds the shading-to-page mapping, so shading coordinates land on surface pixels.
			surfaceMatrix.Multiply(shadingMatrix);
			if (background != null)
			{
				// Opaque ARGB, with alpha 0xFF in the top byte; for example, background
				// (255,128,0) becomes 0xFFFF8000.
				int backgroundColor = -16777216 + (background[0] << 16) + (background[1] << 8) + background[2];
				for (int index = 0; index < surface.Bitmap.Length; index++)
				{
					surface.Bitmap[index] = backgroundColor;
				}
			}

			// ShadingType defaults to 0 when the key is absent. Types 1 to 5 are drawn; 6, 7 and
			// any other value draw nothing. Alpha is scaled to 0–255 with rounding, so 0.5 gives
			// (int)(127.5 + 0.5) = 128.
			switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
			{
				case 1:
					{
						PluginContext.ConnectOptions(shading, surface, surfaceMatrix, (int)((this.activeNode.Alpha * 255) + 0.5), 0);
						break;
					}

				case 2:
					{
						PluginContext.SortBookmark(shading, surface, surfaceMatrix, (int)((this.activeNode.Alpha * 255) + 0.5), 0);
						break;
					}

				case 3:
					{
						PluginContext.ListBitmap(shading, surface, surfaceMatrix, (int)((this.activeNode.Alpha * 255) + 0.5), 0);
						break;
					}

				case 4:
					{
						PluginContext.SearchAspect(shading, surface, surfaceMatrix, (int)((this.activeNode.Alpha * 255) + 0.5), 0);
						break;
					}

				case 5:
					{
						PluginContext.DisconnectPage(shading, surface, surfaceMatrix, (int)((this.activeNode.Alpha * 255) + 0.5), 0);
						break;
					}

				case 6:
				case 7:
					break;
			}

			this.activeNode = this.captionCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DetachDevice(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Image output is gated by RenderImages.
			if (!this.settings.RenderImages)
			{
				return;
			}

			base.DetachDevice(image, state);
			new PdfMatrix(this.pageTransform).Multiply(this.activeNode.CTM);
			// image.Image must be an ImageRenderingSurface; for any other type the member access
			// throws.
			PdfStream imageStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;
			this.activeNode = this.captionCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ExtractPlugin(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Same gate and cast as DetachDevice; this variant also converts the current color
			// into rgbBuffer.
			if (!this.settings.RenderImages)
			{
				return;
			}

			base.ExtractPlugin(image, state);
			new PdfMatrix(this.pageTransform).Multiply(this.activeNode.CTM);
			this.activeNode.ColorSpace.ConvertToRgb(this.activeNode.Color, 0, this.rgbBuffer, 0);
			PdfStream imageStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;
			this.activeNode = this.captionCount;
		}

		/// <summary>
		/// Pattern start. It rebuilds pageTransform so that the pattern cell's output rectangle is
		/// moved to start at 0,0 while keeping its width and height.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FreeAssistant(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			base.FreeAssistant(pattern, state);
			PdfMatrix patternMatrix = new PdfMatrix(pattern.Matrix);
			patternMatrix.Multiply(this.pageTransform);
			double[] bbox = pattern.Bbox;
			double[] target = patternMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			// Target rectangle is the transformed cell with its width and height kept and its
			// origin moved to 0,0.
			target[2] = target[2] - target[0];
			target[0] = 0;
			target[3] = target[3] - target[1];
			target[1] = 0;
			bbox = pattern.Bbox;
			bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			bbox = this.pageTransform.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			// Maps the cell's output rectangle onto the target, then applies it after the existing
			// pageTransform.
			PdfMatrix newTransform = this.CreateRectangleMapping(bbox, target);
			newTransform.Multiply(this.pageTransform);
			this.pageTransform = newTransform;
			this.activeNode = this.captionCount;
		}

		/// <summary>
		/// Builds an axis-aligned scale-and-offset matrix that sends source onto target. Example:
		/// source x 40–140 and target x 0–100 give M11 = (0 - 100) / (40 - 140) = 1 and TX = 0 - 40
		/// * 1 = -40.
		/// </summary>
		private PdfMatrix CreateRectangleMapping(double[] source, double[] target)
		{
			int left = 0;
			int top = 1;
			int right = 2;
			int bottom = 3;
			PdfMatrix matrix = new PdfMatrix();
			double extent = source[left] - source[right];
			// An extent under 0.001 keeps scale 1, which avoids dividing by zero for a flat
			// rectangle.
			matrix.M11 = System.Math.Abs(extent) < 0.001f ? 1 : (target[left] - target[right]) / extent;
			extent = source[top] - source[bottom];
			matrix.M22 = System.Math.Abs(extent) < 0.001f ? 1 : (target[top] - target[bottom]) / extent;
			matrix.TX = target[left] - source[left] * matrix.M11;
			matrix.TY = target[top] - source[top] * matrix.M22;
			matrix.M12 = 0;
			matrix.M21 = 0;
			return matrix;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FormatStub(GraphicPattern pattern)
		{
			base.FormatStub(pattern);
			this.activeNode = this.captionCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UncheckTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix patternMatrix, bool isStroke)
		{
			if (!this.settings.RenderGraphics)
			{
				return;
			}

			base.UncheckTextFile(path, state, patternMatrix, isStroke);
			GraphicPattern pattern = isStroke ? state.StrokePattern : state.FillPattern;
			MivaFen.Rendering.Core.BoundingBox bounds = new MivaFen.Rendering.Core.BoundingBox((int)this.visibleArea.Left, (int)this.visibleArea.Top, (int)(this.visibleArea.Left + this.visibleArea.Width), (int)(this.visibleArea.Top + this.visibleArea.Height));
			// An empty visible area means there are no tiles to place.
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}

			PdfMatrix tileMatrix = new PdfMatrix(this.patternTransform);
			tileMatrix.Multiply(pattern.Matrix);
			// Aligned means the bbox starts at the origin, equals one step, and the matrix only
			// scales or turns by 90 degrees; then tiles fall on whole-pixel offsets and integer
			// arithmetic is used.
			bool isAligned = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (tileMatrix.IsScaled() || tileMatrix.Is90Rotated());
			double[] tileRect = tileMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double tileWidth = tileRect[2] - tileRect[0];
			double tileHeight = tileRect[3] - tileRect[1];
			int tilePixelWidth = (int)System.Math.Ceiling(tileRect[2] - tileRect[0]);
			int tilePixelHeight = (int)System.Math.Ceiling(tileRect[3] - tileRect[1]);
			// Tile pixel sizes are kept at least 1, because the aligned branch divides by them.
			if (tilePixelWidth == 0)
			{
				tilePixelWidth = 1;
			}

			if (tilePixelHeight == 0)
			{
				tilePixelHeight = 1;
			}

			PdfMatrix inverseMatrix = new PdfMatrix(tileMatrix);
			inverseMatrix.Invert();
			double[] area = inverseMatrix.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			// Range from the area mapped back into pattern space, widened by one bbox extent on
			// each side, so a tile that only partly overlaps the edge is still included.
			int firstColumn = (int)System.Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);
			int lastColumn = (int)System.Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);
			int firstRow = (int)System.Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);
			int lastRow = (int)System.Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);
			if (isAligned)
			{
				int offsetX = (int)System.Math.Round(tileMatrix.TX);
				int offsetY = (int)System.Math.Round(tileMatrix.TY);
				// Integer division truncates toward zero, so the decrement turns it into a floor
				// when the edge lies before the offset; for example, X1 5, offset 20 and width 10
				// give (5 - 20) / 10 = -1, then -2, which is floor(-1.5).
				firstColumn = (bounds.X1 - offsetX) / tilePixelWidth;
				if (bounds.X1 < offsetX)
				{
					firstColumn--;
				}

				lastColumn = (bounds.X2 - offsetX) / tilePixelWidth;
				if (bounds.X2 <= offsetX)
				{
					lastColumn--;
				}

				firstRow = (bounds.Y1 - offsetY) / tilePixelHeight;
				if (bounds.Y1 < offsetY)
				{
					firstRow--;
				}

				lastRow = (bounds.Y2 - offsetY) / tilePixelHeight;
				if (bounds.Y2 <= offsetY)
				{
					lastRow--;
				}
			}

			// If the first tile's rounded start lies right of the area's edge, step back one tile
			// so the edge is covered.
			if ((int)(tileMatrix.TX + (firstColumn * tileWidth) + 0.5) > bounds.X1)
			{
				firstColumn--;
			}

			if ((int)(tileMatrix.TY + (firstRow * tileHeight) + 0.5) > bounds.Y1)
			{
				firstRow--;
			}

			this.activeNode = this.captionCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void IncreasePlugin(double[] bbox, PdfRenderingGraphicsState state)
		{
			if (state.HideNetwork != null)
			{
				base.IncreasePlugin(bbox, state);
				object[] items = this.activeNode.DisplayItem as object[];
				GraphicSoftMask softMask = items[0] as GraphicSoftMask;
				double[] maskBox = items[1] as double[];
				double minX = System.Math.Min(maskBox[0], maskBox[2]);
				double maxX = System.Math.Max(maskBox[0], maskBox[2]);
				double minY = System.Math.Min(maskBox[1], maskBox[3]);
				double maxY = System.Math.Max(maskBox[1], maskBox[3]);
				// All four corners are transformed, because a rotated CTM can swap which corner is
				// leftmost or topmost; the min and max then give the axis-aligned output box.
				PdfPoint bottomLeft = new PdfPoint(minX, minY);
				PdfPoint bottomRight = new PdfPoint(maxX, minY);
				PdfPoint topLeft = new PdfPoint(minX, maxY);
				PdfPoint topRight = new PdfPoint(maxX, maxY);
				bottomLeft = this.activeNode.CTM.TransformPoint(bottomLeft);
				bottomRight = this.activeNode.CTM.TransformPoint(bottomRight);
				topLeft = this.activeNode.CTM.TransformPoint(topLeft);
				topRight = this.activeNode.CTM.TransformPoint(topRight);
				bottomLeft = this.pageTransform.TransformPoint(bottomLeft);
				bottomRight = this.pageTransform.TransformPoint(bottomRight);
				topLeft = this.pageTransform.TransformPoint(topLeft);
				topRight = this.pageTransform.TransformPoint(topRight);
				double left = System.Math.Min(System.Math.Min(bottomLeft.X, bottomRight.X), System.Math.Min(topLeft.X, topRight.X));
				double top = System.Math.Min(System.Math.Min(bottomLeft.Y, bottomRight.Y), System.Math.Min(topLeft.Y, topRight.Y));
				double right = System.Math.Max(System.Math.Max(bottomLeft.X, bottomRight.X), System.Math.Max(topLeft.X, topRight.X));
				double bottom = System.Math.Max(System.Math.Max(bottomLeft.Y, bottomRight.Y), System.Math.Max(topLeft.Y, topRight.Y));
				MivaFen.Rendering.Core.BoundingBox maskBounds = new MivaFen.Rendering.Core.BoundingBox(left, top, right, bottom);
				// For a non-empty box, the mask gets its pixel bounds, and pageTransform is moved
				// so the box's top-left becomes 0,0; for example, X1 100 and Y1 40 subtract 100
				// from TX and 40 from TY.
				if (maskBounds.Width > 0 && maskBounds.Height > 0)
				{
					softMask.Bounds = new int[]
					{
						maskBounds.X1,
						maskBounds.Y1,
						maskBounds.X2,
						maskBounds.Y2
					};
					// Copies before changing TX and TY, so any other holder of the old matrix does
					// not see the shift; patternTransform is then reset to match.
					this.pageTransform = new PdfMatrix(this.pageTransform);
					this.pageTransform.TX -= maskBounds.X1;
					this.pageTransform.TY -= maskBounds.Y1;
					this.patternTransform = new PdfMatrix(this.pageTransform);
				}

				if (softMask.Luminosity && softMask.Canvas != null)
				{
					// A luminosity mask whose group has no color space falls back to gray when its
					// backdrop color is converted.
					PdfColorSpace colorSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
					if (colorSpace == null)
					{
						colorSpace = PdfGrayColorSpace.Instance;
					}

					byte[] backdropRgb = new byte[3];
					colorSpace.ConvertToRgb(softMask.BackdropColor, 0, backdropRgb, 0);
				}

				this.activeNode = this.captionCount;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DeployControl(PdfRenderingGraphicsState state)
		{
			// Acts only while a soft mask is set on the state.
			if (state.HideNetwork != null)
			{
				base.DeployControl(state);
				object canvas = state.HideNetwork.Canvas;
				this.activeNode = this.captionCount;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CloneDisk(PdfRenderingGraphicsState state)
		{
			base.CloneDisk(state);
			this.activeNode = this.captionCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RemoveActivity(double[] firstArray, double[] secondArray, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.RemoveActivity(firstArray, secondArray, state, group);
			this.activeNode = this.captionCount;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SaveLine(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.SaveLine(state, group);
			this.activeNode = this.captionCount;
		}

		internal static string SortXmlFile(GraphicPath path)
		{
			// Current point, needed by CurveTo2, which takes the current point as its first
			// control point.
			double lastX = 0;
			double lastY = 0;
			StringBuilder builder = new StringBuilder();
			double[] points = path.Points;
			int pointIndex = path.PointsStart;
			byte[] operators = path.Operators;
			int operatorsStart = path.OperatorsStart;
			int operatorsCount = path.OperatorsCount;
			for (int index = operatorsStart; index < operatorsStart + operatorsCount; index++)
			{
				switch (operators[index])
				{
					case MoveToOperator:
						{
							builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "M {0},{1} ", points[pointIndex], points[pointIndex + 1]);
							lastX = points[pointIndex++];
							lastY = points[pointIndex++];
							break;
						}

					case LineToOperator:
						{
							builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "L {0},{1} ", points[pointIndex], points[pointIndex + 1]);
							lastX = points[pointIndex++];
							lastY = points[pointIndex++];
							break;
						}

					case CurveToOperator:
						{
							builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "C {0},{1},{2},{3},{4},{5} ", points[pointIndex], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3], points[pointIndex + 4], points[pointIndex + 5]);
							lastX = points[pointIndex + 4];
							lastY = points[pointIndex + 5];
							pointIndex += 6;
							break;
						}

					case CurveTo2Operator:
						{
							builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "C {0},{1},{2},{3},{4},{5} ", lastX, lastY, points[pointIndex], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3]);
							lastX = points[pointIndex + 2];
							lastY = points[pointIndex + 3];
							pointIndex += 4;
							break;
						}

					// This short form writes its end point again as the second control point.
					case CurveTo3Operator:
						{
							builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "C {0},{1},{2},{3},{4},{5} ", points[pointIndex], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3], points[pointIndex + 2],
								points[pointIndex + 3]);
							lastX = points[pointIndex + 2];
							lastY = points[pointIndex + 3];
							pointIndex += 4;
							break;
						}

					case ClosePathOperator:
						{
							// Close adds "Z" with no trailing space and consumes no points.
							builder.Append("Z");
							break;
						}
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Six numbers in M11 M12 M21 M22 TX TY order, using the invariant culture; the identity
		/// matrix gives "1 0 0 1 0 0".
		/// </summary>
		private static string FormatMatrix(PdfMatrix matrix)
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5}", matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
		}
	}
}
