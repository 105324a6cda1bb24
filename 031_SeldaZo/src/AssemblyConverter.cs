/*
 * Turns a PDF page's drawing callbacks into SVG markup written through an XmlTextWriter. Strokes
 * and fills become path elements whose transform attribute combines a page-to-device matrix with
 * the current transformation, so the path data itself stays in user space. Clips become a clipPath
 * definition followed by an open g element. A stack of one-element counters records how many g
 * elements each saved graphics state opened, and a restore closes exactly that many, so saves and
 * restores must pair up for the XML to nest. Shadings, tiling patterns and soft masks compute
 * device-space extents, and patterns and soft masks re-base the page-to-device matrix onto a local
 * surface.
 */
namespace SeldaZo
{
	using System;
	using System.Text;
	using System.Xml;
	using System.Globalization;
	using System.ComponentModel;
	using System.Collections.Generic;
 
	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;
 
	internal class AssemblyConverter : ActivatorAttribute
	{
		/// <summary>
		/// Takes the page media box and its rotation in degrees; the writer must already be
		/// positioned inside the element that should receive the page content.
		/// </summary>
		internal AssemblyConverter(XmlTextWriter p_Writer, PdfRendererSettings settings, PdfStandardRectangle p_MediaBox, int p_Rotation)
		: base(null)
		{
			m_Settings = settings;
			m_Writer = p_Writer;
 
			// A quarter-turn swaps the device size, e.g. a 612 x 792 box rotated 90 gives m_Width
			// 792 and m_Height 612; any value other than 0 and ±180 takes the swapping branch.
			if ((p_Rotation == 0) || (p_Rotation == 180) || (p_Rotation == -180))
			{
				m_Width = p_MediaBox.Width;
				m_Height = p_MediaBox.Height;
			}
			else
			{
				m_Width = p_MediaBox.Height;
				m_Height = p_MediaBox.Width;
			}
 
			m_PageToDevice = CleanDeployment(p_MediaBox.LLX, p_MediaBox.LLY, p_MediaBox.URX, p_MediaBox.URY, p_Rotation);
			clippingMatrix = new PdfMatrix(m_PageToDevice);
 
			// ConvertToRgb writes at offset 0 and only bytes 0 to 2 are read afterwards as red,
			// green and blue.
			m_ColorBuffer = new Byte[16384];
 
			groupCounterStack = new Stack<int[]>();
			// Base counter for groups opened before any save; a restore with no matching save pops
			// it.
			groupCounterStack.Push(new int[1]);
			groupCounter = 0;
 
			// Device-space clip rectangle, assigned only here and on restore, always to the full
			// page.
			clippingBounds = new PdfVisualRectangle(0, 0, m_Width, m_Height);
		}
 
		/// <summary>
		/// Indexed by the integer value of the line-join enum, so 0, 1 and 2 map to these SVG
		/// keywords in order.
		/// </summary>
		private static string[] LineJoinStyles = new string[] { "miter", "round", "bevel" };
		private static string[] LineCapStyles = new string[] { "butt", "round", "square" };
		/// <summary>
		/// Index 0 is chosen when bit 0x2 of the state flags is clear, index 1 when it is set.
		/// </summary>
		private static string[] WindingRules = new string[] { "nonzero", "evenodd" };
 
		/// <summary>
		/// Builds the matrix from PDF page space to SVG device space, where y grows downward; each
		/// case flips one axis and shifts by a media-box corner so the visible page starts at the
		/// device origin. A rotation not listed falls through the switch and yields an unmodified
		/// new matrix.
		/// </summary>
		internal PdfMatrix CleanDeployment(double llx, double lly, double urx, double ury, int rotation)
		{
			double PreserveDirs = 1.0;
			double PreserveDown = 1.0;
			PdfMatrix result = new PdfMatrix();
 
			switch (rotation)
			{
				case 0:
					result.Translate(-llx, +ury);
					result.Scale(PreserveDirs, -PreserveDown);
					break;
 
				case 90:
				case -270:
					result.Rotate(90);
					result.Scale(PreserveDirs, -PreserveDown);
					result.Translate(-llx, -lly);
					break;
 
				case 180:
				case -180:
					result.Scale(-PreserveDirs, +PreserveDown);
					result.Translate(-urx, -lly);
					break;
 
				case 270:
				case -90:
					result.Rotate(-90);
					result.Scale(PreserveDirs, -PreserveDown);
					result.Translate(-urx, -ury);
					break;
			}
 
			return result;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleAssistant(PdfRenderingGraphicsState state)
		{
			base.ToggleAssistant(state);
 
			// Each save gets its own counter so groups opened after it are closed by the matching
			// restore and no earlier.
			groupCounterStack.Push(new int[1]);
			sessionEnabled = nameAvailable;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckAssembly(PdfRenderingGraphicsState state)
		{
			base.UncheckAssembly(state);
 
			// Pops the counter pushed by the matching save and emits one end element per group it
			// recorded, e.g. a counter of 2 after two clips writes two closing g tags.
			if (groupCounterStack.Count > 0)
			{
				int[] currentCounter = groupCounterStack.Pop();
 
				while (currentCounter[0] > 0)
				{
					m_Writer.WriteEndElement();
					currentCounter[0]--;
				}
			}
 
			// Restoring resets the clip rectangle to the whole page.
			clippingBounds = new PdfVisualRectangle(0, 0, m_Width, m_Height);
			sessionEnabled = nameAvailable;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteFunction(PdfRenderingGraphicsState state)
		{
			base.DeleteFunction(state);
			sessionEnabled = nameAvailable;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ShowGroup(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isStroke)
		{
			if (!m_Settings.RenderGraphics)
			{
				return;
			}
 
			base.ShowGroup(path, state, isStroke);
 
			// Converts the current color to RGB bytes in m_ColorBuffer, read back just below.
			sessionEnabled.ColorSpace.ConvertToRgb(sessionEnabled.Color, 0, m_ColorBuffer, 0);
 
			PdfMatrix ctm = new PdfMatrix(m_PageToDevice);
			ctm.Multiply(sessionEnabled.CTM);
 
			m_Writer.WriteStartElement("path");
			m_Writer.WriteAttributeString("d", SaveTemplate(path));
			m_Writer.WriteAttributeString("fill", "none");
			// Each byte becomes two lowercase hex digits, e.g. 255, 128, 0 gives "#ff8000".
			m_Writer.WriteAttributeString("stroke", string.Format("#{0:x2}{1:x2}{2:x2}", m_ColorBuffer[0], m_ColorBuffer[1], m_ColorBuffer[2]));
			// Invariant culture keeps a dot as the decimal separator regardless of the machine's
			// locale.
			m_Writer.WriteAttributeString("stroke-opacity", string.Format(CultureInfo.InvariantCulture, "{0}", state.StrokeAlpha));
			m_Writer.WriteAttributeString("stroke-width", string.Format(CultureInfo.InvariantCulture, "{0}", state.LineWidth));
			m_Writer.WriteAttributeString("stroke-linecap", LineCapStyles[(int)state.LineCap]);
			m_Writer.WriteAttributeString("stroke-linejoin", LineJoinStyles[(int)state.LineJoin]);
 
			// A pattern of 3 and 2 with phase 1 writes dasharray "3,2" and dashoffset 1; a null or
			// empty pattern writes neither, leaving a solid line.
			if (state.DashPattern != null)
			{
				if (state.DashPattern.Length > 0)
				{
					String dashArrayValue = string.Format(CultureInfo.InvariantCulture, "{0}", state.DashPattern[0]);
 
					for (int i = 1; i < state.DashPattern.Length; i++)
					{
						dashArrayValue += string.Format(CultureInfo.InvariantCulture, ",{0}", state.DashPattern[i]);
					}
 
					m_Writer.WriteAttributeString("stroke-dasharray", dashArrayValue);
					m_Writer.WriteAttributeString("stroke-dashoffset", string.Format(CultureInfo.InvariantCulture, "{0}", state.DashPhase));
				}
			}
 
			// Path coordinates stay in user space; this attribute maps them to the device.
			m_Writer.WriteAttributeString("transform", FormatMatrix(ctm));
			m_Writer.WriteEndElement();
			// Reached only when the settings check passed; the early return above exits without
			// this assignment.
			sessionEnabled = nameAvailable;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditRegistry(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			// Non-text fills obey RenderGraphics and text fills obey RenderText, so each check
			// only affects its own kind.
			if (!m_Settings.RenderGraphics && !isText)
			{
				return;
			}
 
			if (!m_Settings.RenderText && isText)
			{
				return;
			}
 
			base.EditRegistry(path, state, fillMode, isText);
 
			sessionEnabled.ColorSpace.ConvertToRgb(sessionEnabled.Color, 0, m_ColorBuffer, 0);
 
			PdfMatrix ctm = new PdfMatrix(m_PageToDevice);
			ctm.Multiply(sessionEnabled.CTM);
 
			m_Writer.WriteStartElement("path");
			m_Writer.WriteAttributeString("d", SaveTemplate(path));
			m_Writer.WriteAttributeString("fill", string.Format("#{0:x2}{1:x2}{2:x2}", m_ColorBuffer[0], m_ColorBuffer[1], m_ColorBuffer[2]));
			m_Writer.WriteAttributeString("opacity", string.Format(CultureInfo.InvariantCulture, "{0}", state.FillAlpha));
			// Masks bit 0x2 of the flags and shifts it down, e.g. flags 3 gives index 1,
			// "evenodd", and flags 1 gives 0, "nonzero".
			m_Writer.WriteAttributeString("fill-rule", WindingRules[(((int)sessionEnabled.Flags & 0x2) >> 1) & 0x1]);
			m_Writer.WriteAttributeString("transform", FormatMatrix(ctm));
			m_Writer.WriteEndElement();
			sessionEnabled = nameAvailable;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestReference(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean isText)
		{
			base.TestReference(path, state, fillMode, isText);
 
			PdfMatrix ctm = new PdfMatrix(m_PageToDevice);
			ctm.Multiply(sessionEnabled.CTM);
 
			string pathData = SaveTemplate(path);
 
			// Text clips emit nothing here beyond the base call.
			if (!isText)
			{
				// The "g" element started below is left open on purpose. The counter records it
				// so that UncheckAssembly can close it when the state is restored.
				groupCounterStack.Peek()[0]++;
 
				// The counter is never reset, so ids run defs0, defs1 and so on across the whole
				// page and stay unique.
				string pathId = "defs" + groupCounter++;
				// The clip definition is written at the current position in the output, followed
				// by a g element that refers to it by id.
				m_Writer.WriteStartElement("clipPath");
				m_Writer.WriteAttributeString("id", pathId);
				m_Writer.WriteStartElement("path");
				m_Writer.WriteAttributeString("d", pathData);
				m_Writer.WriteAttributeString("fill-rule", WindingRules[(((int)sessionEnabled.Flags & 0x2) >> 1) & 0x1]);
				m_Writer.WriteAttributeString("transform", FormatMatrix(ctm));
				m_Writer.WriteEndElement();
				m_Writer.WriteEndElement();
				m_Writer.WriteStartElement("g");
				m_Writer.WriteAttributeString("clip-path", "url(#" + pathId + ")");
			}
 
			sessionEnabled = nameAvailable;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void IncreaseCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			base.IncreaseCommand(path, state);
			// This opens one group element and counts it toward the current state, so it is
			// closed on restore the same way as a clip.
			m_Writer.WriteStartElement("g");
			groupCounterStack.Peek()[0]++;
			sessionEnabled = nameAvailable;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OpenEditor(GraphicShading shading, PdfRenderingGraphicsState state, Boolean isStroke, Boolean isText)
		{
			if (!m_Settings.RenderGraphics)
			{
				return;
			}
 
			base.OpenEditor(shading, state, isStroke, isText);
 
			// Without a color space the shading is skipped after the base call has run.
			if (shading.ColorSpace == null)
			{
				return;
			}
 
			PdfMatrix ctm = new PdfMatrix(m_PageToDevice);
			ctm.Multiply(shading.CTM);
 
			// Starts the output extent as the clip rectangle, truncating each edge to an integer.
			BoundingBox outputImageExtent = new BoundingBox((Int32)clippingBounds.Left, (Int32)clippingBounds.Top, (Int32)(clippingBounds.Left + clippingBounds.Width), (Int32)(clippingBounds.Top + clippingBounds.Height));
 
			byte[] backgroundColor = null;
			if (shading.UseBackground)
			{
				backgroundColor = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, backgroundColor, 0);
			}
 
			// Only a well-ordered shading bbox narrows the extent; an absent or inverted one
			// leaves the full clip area.
			if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				var shadingDeviceBBox = ctm.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				var shadingOutputBounds = new BoundingBox(shadingDeviceBBox[0], shadingDeviceBBox[1], shadingDeviceBBox[2], shadingDeviceBBox[3]);
				outputImageExtent = BoundingBox.Intersect(outputImageExtent, shadingOutputBounds);
				// A shading that falls wholly outside the clip area produces nothing.
				if (outputImageExtent.Width == 0 || outputImageExtent.Height == 0)
				{
					return;
				}
			}
 
			// Moves the extent's corner to the origin, e.g. an extent of 100,50 to 300,150 maps to
			// 0,0 to 200,100, giving a 200 x 100 surface.
			PdfMatrix localCtm = PdfMatrix.TranslatedMatrix(-outputImageExtent.X1, -outputImageExtent.Y1);
 
			double[] transformedBounds = localCtm.TransformRectangle(outputImageExtent.X1, outputImageExtent.Y1, outputImageExtent.X2, outputImageExtent.Y2);
			BoundingBox localBounds = new BoundingBox(transformedBounds[0], transformedBounds[1], transformedBounds[2], transformedBounds[3]);
 
			PdfArgbIntRenderingSurface localSurface = new PdfArgbIntRenderingSurface(localBounds.Width, localBounds.Height);
			// The local bounds are taken from the translation alone; the shading matrix is folded
			// in only afterwards.
			localCtm.Multiply(ctm);
 
			if (backgroundColor != null)
			{
				// Packs an opaque ARGB pixel: -16777216 is 0xFF000000, so red 255, green 0, blue 0
				// gives 0xFFFF0000.
				var bgColor = -16777216 + ((Int32)backgroundColor[0] << 16) + ((Int32)backgroundColor[1] << 8) + (Int32)backgroundColor[2];
				for (int i = 0; i < localSurface.Bitmap.Length; i++)
				{
					localSurface.Bitmap[i] = bgColor;
				}
			}
 
			// A missing type reads as 0 and, like any value outside 1 to 5, matches no case.
			Int32 shadingType = (Int32)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0.0);
 
			switch (shadingType)
			{
				case 1:
					// Alpha is scaled to 0 to 255 and rounded, e.g. 0.5 becomes 128.
					AssemblyLayout.DisposeMemory(shading, localSurface, localCtm, (int)(sessionEnabled.Alpha * 255 + 0.5), 0);
					break;
 
				case 2:
					AssemblyLayout.CloseDomain(shading, localSurface, localCtm, (int)(sessionEnabled.Alpha * 255 + 0.5), 0);
					break;
 
				case 3:
					AssemblyLayout.SelectDatabase(shading, localSurface, localCtm, (int)(sessionEnabled.Alpha * 255 + 0.5), 0);
					break;
 
				case 4:
					AssemblyLayout.PublishPartition(shading, localSurface, localCtm, (int)(sessionEnabled.Alpha * 255 + 0.5), 0);
					break;
 
				case 5:
					AssemblyLayout.QuoteEmulator(shading, localSurface, localCtm, (int)(sessionEnabled.Alpha * 255 + 0.5), 0);
					break;
			}
 
			sessionEnabled = nameAvailable;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AllocateStream(GraphicImage graphicImage, PdfRenderingGraphicsState state)
		{
			// Images are skipped entirely, including the base call, when image rendering is off.
			if (!m_Settings.RenderImages)
			{
				return;
			}
 
			base.AllocateStream(graphicImage, state);
 
			PdfMatrix ctm = new PdfMatrix(m_PageToDevice);
			ctm.Multiply(sessionEnabled.CTM);
 
			PdfStream imageStream = (graphicImage.Image as ImageRenderingSurface).VisualImage.ImageStream;
			sessionEnabled = nameAvailable;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckClient(GraphicImage graphicImage, PdfRenderingGraphicsState state)
		{
			if (!m_Settings.RenderImages)
			{
				return;
			}
 
			base.UncheckClient(graphicImage, state);
 
			PdfMatrix ctm = new PdfMatrix(m_PageToDevice);
			ctm.Multiply(sessionEnabled.CTM);
			
			sessionEnabled.ColorSpace.ConvertToRgb(sessionEnabled.Color, 0, m_ColorBuffer, 0);
 
			PdfStream imageStream = (graphicImage.Image as ImageRenderingSurface).VisualImage.ImageStream;
			sessionEnabled = nameAvailable;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void NavigateReference(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			base.NavigateReference(pattern, state);
 
			// Maps the pattern cell into device space to find the size of the surface it will be
			// drawn on.
			PdfMatrix newCtm = new PdfMatrix(pattern.Matrix);
			newCtm.Multiply(m_PageToDevice);
 
			double[] patternBBox = pattern.Bbox;
			double[] surfaceBBox = newCtm.TransformRectangle(patternBBox[0], patternBBox[1], patternBBox[2], patternBBox[3]);
			// Keeps the width and height but moves the rectangle to the origin, e.g. 40,60 to
			// 140,110 becomes 0,0 to 100,50.
			surfaceBBox[2] = surfaceBBox[2] - surfaceBBox[0];
			surfaceBBox[0] = 0;
			surfaceBBox[3] = surfaceBBox[3] - surfaceBBox[1];
			surfaceBBox[1] = 0;
 
			patternBBox = pattern.Bbox;
			patternBBox = pattern.Matrix.TransformRectangle(patternBBox[0], patternBBox[1], patternBBox[2], patternBBox[3]);
			patternBBox = m_PageToDevice.TransformRectangle(patternBBox[0], patternBBox[1], patternBBox[2], patternBBox[3]);
			// Maps the device-space cell onto that origin-based surface.
			PdfMatrix mtxNorm = CreateMappingMatrix(patternBBox, surfaceBBox);
 
			mtxNorm.Multiply(m_PageToDevice);
 
			// From here on, drawing is placed relative to the pattern surface rather than the
			// page.
			m_PageToDevice = mtxNorm;
			sessionEnabled = nameAvailable;
		}
 
		/// <summary>
		/// Builds a scale-and-translate matrix, with no rotation or shear, that maps one rectangle
		/// onto the other axis by axis. For x from 10 to 60 onto 0 to 100, M11 = -100 / -50 = 2 and
		/// TX = 0 - 10 * 2 = -20, so 10 maps to 0 and 60 maps to 100.
		/// </summary>
		private PdfMatrix CreateMappingMatrix(double[] shadingBBox, double[] surfaceBBox)
		{
			Int32 llx = 0;
			Int32 lly = 1;
			Int32 urx = 2;
			Int32 ury = 3;
 
			PdfMatrix result = new PdfMatrix();
 
			Double divider = shadingBBox[llx] - shadingBBox[urx];
			// A source side narrower than 0.001 keeps scale 1 instead of dividing by almost zero.
			result.M11 = (Math.Abs(divider) < 0.001f) ? 1.0 : (surfaceBBox[llx] - surfaceBBox[urx]) / divider;
			divider = shadingBBox[lly] - shadingBBox[ury];
			result.M22 = (Math.Abs(divider) < 0.001f) ? 1.0 : (surfaceBBox[lly] - surfaceBBox[ury]) / divider;
 
			result.TX = surfaceBBox[llx] - shadingBBox[llx] * result.M11;
			result.TY = surfaceBBox[lly] - shadingBBox[lly] * result.M22;
 
			result.M12 = 0;
			result.M21 = 0;
 
			return result;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DetachPlugin(GraphicPattern pattern)
		{
			base.DetachPlugin(pattern);
			sessionEnabled = nameAvailable;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SearchCondition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix parentPageToDevice, Boolean isStroke)
		{
			if (!m_Settings.RenderGraphics)
			{
				return;
			}
 
			base.SearchCondition(path, state, parentPageToDevice, isStroke);
 
			// A stroke reads the stroke pattern and a fill reads the fill pattern.
			var pattern = isStroke ? state.StrokePattern : state.FillPattern;
			var renderingArea = new BoundingBox((Int32)clippingBounds.Left, (Int32)clippingBounds.Top, (Int32)(clippingBounds.Left + clippingBounds.Width), (Int32)(clippingBounds.Top + clippingBounds.Height));
 
			if (renderingArea.Width <= 0 || renderingArea.Height <= 0)
			{
				return;
			}
 
			// Places the pattern relative to clippingMatrix, the page-to-device matrix as last set
			// by the constructor or a soft mask.
			PdfMatrix patternMatrix = new PdfMatrix(clippingMatrix);
			patternMatrix.Multiply(pattern.Matrix);
 
			// True when the cell starts at the origin, spans exactly one step and the matrix only
			// scales or turns by 90 degrees, so tiles fall on a whole-pixel grid.
			bool axisAligned = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated()) ? true : false;
 
			double[] transformedPatternExtent = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double originalWidth = transformedPatternExtent[2] - transformedPatternExtent[0];
			double originalHeight = transformedPatternExtent[3] - transformedPatternExtent[1];
 
			int actualWidth = (Int32)Math.Ceiling(transformedPatternExtent[2] - transformedPatternExtent[0]);
			int actualHeight = (Int32)Math.Ceiling(transformedPatternExtent[3] - transformedPatternExtent[1]);
 
			// A zero rounded size becomes 1 so the integer divisions in the axis-aligned branch
			// never divide by zero.
			if (actualWidth == 0)
				actualWidth = 1;
			if (actualHeight == 0)
				actualHeight = 1;
 
			PdfMatrix inverse = new PdfMatrix(patternMatrix);
			inverse.Invert();
			double[] mappedClipBounds = inverse.TransformRectangle(renderingArea.X1, renderingArea.Y1, renderingArea.X2, renderingArea.Y2);
			// Counts every tile that can overlap the clip area in pattern space, e.g. clip x from
			// 0 to 500, bbox 0 to 100 and XStep 100 give minI = -1 and maxI = 5.
			Int32 minI = (Int32)Math.Floor((mappedClipBounds[0] - pattern.Bbox[2]) / pattern.XStep);
			Int32 maxI = (Int32)Math.Ceiling((mappedClipBounds[2] - pattern.Bbox[0]) / pattern.XStep);
			Int32 minJ = (Int32)Math.Floor((mappedClipBounds[1] - pattern.Bbox[3]) / pattern.YStep);
			Int32 maxJ = (Int32)Math.Ceiling((mappedClipBounds[3] - pattern.Bbox[1]) / pattern.YStep);
 
			if (axisAligned)
			{
				Int32 refX = (Int32)Math.Round(patternMatrix.TX);
				Int32 refY = (Int32)Math.Round(patternMatrix.TY);
 
				// Integer division truncates toward zero, so the decrement turns it into floor,
				// e.g. X1 = -30, refX = 0 and width 100 give 0, then -1.
				minI = (renderingArea.X1 - refX) / actualWidth;
				if (renderingArea.X1 < refX) minI--;
				maxI = (renderingArea.X2 - refX) / actualWidth;
				if (renderingArea.X2 <= refX) maxI--;
 
				minJ = (renderingArea.Y1 - refY) / actualHeight;
				if (renderingArea.Y1 < refY) minJ--;
				maxJ = (renderingArea.Y2 - refY) / actualHeight;
				if (renderingArea.Y2 <= refY) maxJ--;
			}
 
			// If the first tile's rounded start still lies right of the clip edge, one more tile
			// to the left is included; the same applies vertically.
			if ((Int32)(patternMatrix.TX + minI * originalWidth + 0.5) > renderingArea.X1)
				minI--;
			if ((Int32)(patternMatrix.TY + minJ * originalHeight + 0.5) > renderingArea.Y1)
				minJ--;
 
			sessionEnabled = nameAvailable;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckGroup(double[] matrix, PdfRenderingGraphicsState state)
		{
			// Only runs when the state carries a soft mask.
			if (state.IncreaseView != null)
			{
				base.UncheckGroup(matrix, state);
 
				// Expects a two-element array holding the soft mask and its bbox.
				object[] softMaskData = sessionEnabled.DisplayItem as object[];
 
				GraphicSoftMask softMask = softMaskData[0] as GraphicSoftMask;
				double[] bbox = softMaskData[1] as double[];
 
				// Normalizes the bbox so the corners are correct even when its coordinates are
				// given in reverse order.
				double minX = Math.Min(bbox[0], bbox[2]);
				double maxX = Math.Max(bbox[0], bbox[2]);
				double minY = Math.Min(bbox[1], bbox[3]);
				double maxY = Math.Max(bbox[1], bbox[3]);
 
				PdfPoint p0 = new PdfPoint(minX, minY);
				PdfPoint p1 = new PdfPoint(maxX, minY);
				PdfPoint p2 = new PdfPoint(minX, maxY);
				PdfPoint p3 = new PdfPoint(maxX, maxY);
 
				// All four corners go through both matrices because a rotation can make any corner
				// the extreme one.
				p0 = sessionEnabled.CTM.TransformPoint(p0);
				p1 = sessionEnabled.CTM.TransformPoint(p1);
				p2 = sessionEnabled.CTM.TransformPoint(p2);
				p3 = sessionEnabled.CTM.TransformPoint(p3);
 
				p0 = m_PageToDevice.TransformPoint(p0);
				p1 = m_PageToDevice.TransformPoint(p1);
				p2 = m_PageToDevice.TransformPoint(p2);
				p3 = m_PageToDevice.TransformPoint(p3);
 
				double minDeviceX = Math.Min(Math.Min(p0.X, p1.X), Math.Min(p2.X, p3.X));
				double minDeviceY = Math.Min(Math.Min(p0.Y, p1.Y), Math.Min(p2.Y, p3.Y));
				double maxDeviceX = Math.Max(Math.Max(p0.X, p1.X), Math.Max(p2.X, p3.X));
				double maxDeviceY = Math.Max(Math.Max(p0.Y, p1.Y), Math.Max(p2.Y, p3.Y));
 
				BoundingBox outputBounds = new BoundingBox(minDeviceX, minDeviceY, maxDeviceX, maxDeviceY);
 
				if (outputBounds.Width > 0 && outputBounds.Height > 0)
				{
					// Stores the mask's device extent as integer edges.
					softMask.Bounds = new Int32[] { outputBounds.X1, outputBounds.Y1, outputBounds.X2, outputBounds.Y2 };
 
					// Shifts the device origin to the mask's corner so the mask content draws on a
					// surface of exactly that size, and keeps clippingMatrix in step.
					m_PageToDevice = new PdfMatrix(m_PageToDevice);
					m_PageToDevice.TX = m_PageToDevice.TX - outputBounds.X1;
					m_PageToDevice.TY = m_PageToDevice.TY - outputBounds.Y1;
					clippingMatrix = new PdfMatrix(m_PageToDevice);
				}
 
				if (softMask.Luminosity)
				{
					if (softMask.Canvas != null)
					{
						// Falls back to a gray color space when the mask's transparency group
						// names none.
						PdfColorSpace colorSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
						if (colorSpace == null)
						{
							colorSpace = new PdfGrayColorSpace();
						}
						Byte[] byteColor = new Byte[3];
						colorSpace.ConvertToRgb(softMask.BackdropColor, 0, byteColor, 0);
					}
				}
 
				sessionEnabled = nameAvailable;
			}
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ClearProject(PdfRenderingGraphicsState state)
		{
			// Only runs when the state carries a soft mask.
			if (state.IncreaseView != null)
			{
				base.ClearProject(state);
				var canvas = state.IncreaseView.Canvas;
				sessionEnabled = nameAvailable;
			}
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisconnectStub(PdfRenderingGraphicsState state)
		{
			base.DisconnectStub(state);
			sessionEnabled = nameAvailable;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void IncreaseProcess(double[] matrix, double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			base.IncreaseProcess(matrix, bbox, state, transparencyGroup);
			sessionEnabled = nameAvailable;
		}
 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EnableBuilder(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			base.EnableBuilder(state, transparencyGroup);
			sessionEnabled = nameAvailable;
		}
 
		/// <summary>
		/// Converts the path's operator codes into SVG path data, consuming points from PointsStart
		/// onward. lastX and lastY hold the current point, which operator 3 needs. An empty path
		/// yields an empty string, and an unknown code is skipped without consuming points.
		/// </summary>
		internal static string SaveTemplate(GraphicPath path)
		{
			Double lastX = 0;
			Double lastY = 0;
 
			StringBuilder pathBuilder = new StringBuilder();
 
			Double[] points = path.Points;
			Int32 pointIndex = path.PointsStart;
 
			Byte[] elements = path.Operators;
			Int32 elementsStart = path.OperatorsStart;
			Int32 elementCount = path.OperatorsCount;
 
			for (int elemsIter = elementsStart; elemsIter < elementsStart + elementCount; elemsIter++)
			{
				switch (elements[elemsIter])
				{
					// Code 0 starts a subpath and code 1 draws a line; each uses two values.
					case 0:
						pathBuilder.AppendFormat(CultureInfo.InvariantCulture, " M {0} {1}", points[pointIndex], points[pointIndex + 1]);
						lastX = points[pointIndex++];
						lastY = points[pointIndex++];
						break;
 
					case 1:
						pathBuilder.AppendFormat(CultureInfo.InvariantCulture, " L {0} {1}", points[pointIndex], points[pointIndex + 1]);
						lastX = points[pointIndex++];
						lastY = points[pointIndex++];
						break;
 
					case 2:
						// Full cubic curve: two control points and the end point, six values.
						pathBuilder.AppendFormat(CultureInfo.InvariantCulture, " C {0} {1} {2} {3} {4} {5}", points[pointIndex + 0], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3], points[pointIndex + 4], points[pointIndex + 5]);
						lastX = points[pointIndex + 4];
						lastY = points[pointIndex + 5];
						pointIndex += 6;
						break;
 
					case 3:
						// Uses the current point as the first control point, e.g. current 0,0 with
						// 10 10 20 0 writes " C 0 0 10 10 20 0".
						pathBuilder.AppendFormat(CultureInfo.InvariantCulture, " C {0} {1} {2} {3} {4} {5}", lastX, lastY, points[pointIndex + 0], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3]);
						lastX = points[pointIndex + 2];
						lastY = points[pointIndex + 3];
						pointIndex += 4;
						break;
 
					case 4:
						// Repeats the end point as the second control point, e.g. 10 10 20 0
						// writes " C 10 10 20 0 20 0".
						pathBuilder.AppendFormat(CultureInfo.InvariantCulture, " C {0} {1} {2} {3} {2} {3}", points[pointIndex + 0], points[pointIndex + 1], points[pointIndex + 2], points[pointIndex + 3]);
						lastX = points[pointIndex + 2];
						lastY = points[pointIndex + 3];
						pointIndex += 4;
						break;
 
					case 5:
						// Closing uses no points.
						pathBuilder.Append("Z");
						break;
				}
			}
 
			return pathBuilder.ToString();
		}
 
		/// <summary>
		/// Writes the six coefficients in the order SVG's matrix(a b c d e f) expects.
		/// </summary>
		private static String FormatMatrix(PdfMatrix matrix)
		{
			return string.Format(CultureInfo.InvariantCulture, "matrix({0} {1} {2} {3} {4} {5})", matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
		}
 
		private PdfRendererSettings m_Settings;
		/// <summary>
		/// All output goes through this writer; the start and end element calls across the
		/// callbacks must stay balanced.
		/// </summary>
		private XmlTextWriter m_Writer;
		private Double m_Width;
		private Double m_Height;
		/// <summary>
		/// Scratch buffer for RGB conversion, shared by every callback.
		/// </summary>
		private Byte[] m_ColorBuffer;
		private PdfVisualRectangle clippingBounds;
 
		/// <summary>
		/// Holds one mutable counter per saved state; an int[1] is used so Peek()[0]++ changes the
		/// stored counter in place.
		/// </summary>
		private Stack<int[]> groupCounterStack;
		/// <summary>
		/// Sequence number for clipPath ids.
		/// </summary>
		private int groupCounter;
 
		/// <summary>
		/// Maps page space to SVG device space; replaced when a pattern or soft mask begins.
		/// </summary>
		private PdfMatrix m_PageToDevice;
		/// <summary>
		/// Base matrix for placing tiling patterns, updated with the page-to-device matrix only in
		/// the constructor and for soft masks.
		/// </summary>
		private PdfMatrix clippingMatrix;
	}
}
