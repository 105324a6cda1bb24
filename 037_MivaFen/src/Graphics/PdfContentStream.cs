using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Wpf;


namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents PDF content stream.
	/// </summary>
	public class PdfContentStream
	{
		/// <summary>
		/// Every operator is appended to the content stream of this graphics object, and resource
		/// names come from its resource manager.
		/// </summary>
		private PdfGraphics _pageGraphics;

		/// <summary>
		/// Initializes new instance of the PdfContentStream class.
		/// </summary>
		/// <param name="graphics"> Page graphics.</param>
		public PdfContentStream(PdfGraphics graphics)
		{
			// The graphics object is required because every member dereferences it.
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}
			_pageGraphics = graphics;
		}

		/// <summary>
		/// Writes the specified byte to the current content stream and advances the current position within this stream by one byte.
		/// </summary>
		/// <param name="b">The byte to write to the stream.</param>
		public void WriteByte(byte b)
		{
			_pageGraphics.Content.InternalStream.WriteByte(b);
		}

		/// <summary>
		/// Writes a block of bytes to the current stream using data read from the specified buffer.
		/// </summary>
		/// <param name="buffer">The byte array from which to write bytes to stream.</param>
		public void WriteBytes(byte[] buffer)
		{
			if (buffer == null)
				throw new ArgumentNullException("buffer");
			WriteBytes(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Adds operator to the current content stream.
		/// </summary>
		/// <param name="op"> Content stream operator.</param>
		public void AddOperator(PdfContentStreamOperator op)
		{
			// The operator serializes itself straight into the content stream.
			op.WriteToStream(_pageGraphics.Content.InternalStream);
		}

		/// <summary>
		/// Clears content stream (removes all previously added operators only when these operators were added
		/// using PdfContentStream.AddOperator() method).
		/// </summary>
		public void Clear()
		{
			// Clearing is delegated to the page graphics.
			_pageGraphics.ClearContent();
		}

		/// <summary>
		/// Resets page coordinate system to pdf coordinate system.
		/// </summary>
		public void ResetPdfCoordinateSystem()
		{
			// Only the resource manager's coordinate state changes; nothing is written here.
			_pageGraphics.ResourceManager.ResetPdfCoordinateSystem();
		}

		/// <summary>
		/// For normal pages restores page coordinate system to visual coordinate system,
		/// otherwise the call has no effect.
		/// </summary>
		public void RestoreVisualCoordinateSystem()
		{
			_pageGraphics.ResourceManager.RestoreVisualCoordinateSystem();
		}

		/// <summary>
		/// Writes a block of bytes to the current content stream using data read from the specified buffer.
		/// </summary>
		/// <param name="buffer">The byte array from which to write bytes to content stream.</param>
		/// <param name="offset">The starting position within buffer.</param>
		/// <param name="count">The number of bytes to write.</param>
		public void WriteBytes(byte[] buffer, int offset, int count)
		{
			_pageGraphics.Content.InternalStream.Write(buffer, offset, count);
		}

		/// <summary>
		/// Close, fill, and then stroke the path, using the nonzero winding number rule to determine the region to fill.
		/// </summary>
		/// <param name="fillMode"> Fill mode.</param>
		public void CloseFillNonZeroStroke(PdfFillMode fillMode)
		{
			// Any fill mode other than NonZeroWinding selects the even-odd variant "b*", so a new
			// PdfFillMode value would also map to the starred operator.
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, fillMode != PdfFillMode.NonZeroWinding ? "b*" : "b");
		}

		/// <summary>
		/// Fill and then stroke the path, using the nonzero winding number rule to determine the region to fill.
		/// </summary>
		/// <param name="fillMode"> Fill mode.</param>
		public void FillNonZeroStroke(PdfFillMode fillMode)
		{
			// Same mapping as CloseFillNonZeroStroke: NonZeroWinding gives "B", every other fill
			// mode gives "B*".
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, fillMode != PdfFillMode.NonZeroWinding ? "B*" : "B");
		}

		/// <summary>
		/// Begins a marked-content sequence with an associated property list, specified as a dictionary object and
		/// terminated by a matching EMC operator.
		/// </summary>
		/// <param name="tag"> A name object indicating the role or significance of the point.</param>
		/// <param name="properties"> A dictionary object, or name object for a name in the properties subdictionary of
		/// the current resource dictionary.</param>
		public void BeginMarkedContentWithPropertyList(PdfCosName tag, PdfCosObject properties)
		{
			if (tag == null)
			{
				throw new ArgumentNullException("tag");
			}

			if (properties == null)
			{
				throw new ArgumentNullException("properties");
			}

			// BDC accepts only an inline dictionary or a name that refers to the Properties
			// resource subdictionary; any other COS type is rejected before anything is written,
			// so the stream is left untouched on failure.
			if (properties.Type != PdfCosObjectType.Name && properties.Type != PdfCosObjectType.Dictionary)
			{
				throw new ArgumentOutOfRangeException("properties", "The properties object must be of name or dictionary type.");
			}

			// Builds a serialization context that targets the page content stream directly, so the
			// COS objects below are written inline as operands instead of as indirect objects.
			PdfRequestData arguments = new PdfRequestData(0, _pageGraphics.Content.InternalStream, new PdfDocumentMemoryHandler(), false);
			// Operand order is fixed: tag first, then the property list, then the BDC operator.
			tag.WriteTo(arguments, 0);
			properties.WriteTo(arguments, 0);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "BDC");
		}

		/// <summary>
		/// Begins an inline image object.
		/// </summary>
		public void BeginInlineImage()
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "BI");
		}

		/// <summary>
		/// Begins a marked-content sequence terminated by a matching EMC operator.
		/// </summary>
		/// <param name="tag"> A name object indicating the role or significance of the point.</param>
		public void BeginMarkedContent(PdfCosName tag)
		{
			if (tag == null)
			{
				throw new ArgumentNullException("tag");
			}

			string tagName = tag.Value;
			// The tag value goes through GetValidPdfName before it is written, so the stream gets
			// a valid PDF name token rather than the raw string.
			tagName = PdfNameHelper.GetValidPdfName(tagName, true);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, tagName + " BMC");
		}

		/// <summary>
		/// Begins a text object.
		/// </summary>
		public void BeginText()
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "BT");
		}

		/// <summary>
		/// Begins a compatibility section.
		/// </summary>
		public void BeginCompatibilitySection()
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "BX");
		}

		/// <summary>
		/// Appends a cubic Bézier curve to the current path. The curve extends from the current point to the point
		/// (x3, y3), using (x1, y1) and (x2, y2) as the Bézier control points.
		/// </summary>
		/// <param name="x1"> The x coordinate of the first Bézier control point.</param>
		/// <param name="y1"> The y coordinate of the first Bézier control point.</param>
		/// <param name="x2"> The x coordinate of the second Bézier control point.</param>
		/// <param name="y2"> The y coordinate of the second Bézier control point.</param>
		/// <param name="x3"> The x coordinate of the point at the end of the curve.</param>
		/// <param name="y3"> The y coordinate of the point at the end of the curve.</param>
		public void CCurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { x1, y1, x2, y2, x3, y3 });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "c");
		}

		/// <summary>
		/// Modifies the current transformation matrix (CTM) by concatenating the specified matrix.
		/// </summary>
		/// <param name="a">The matrix value for scale, rotation or cutting depending on the values of b and c.</param>
		/// <param name="b">The matrix value for rotation or cutting.</param>
		/// <param name="c">The matrix value for rotation or cutting.</param>
		/// <param name="d">The matrix value for scale, rotation or cutting depending on the values of b and c.</param>
		/// <param name="e">The matrix value for translation in x axis.</param>
		/// <param name="f">The matrix value for translation in y axis.</param>
		public void ConcatenateMatrix(double a, double b, double c, double d, double e, double f)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { a, b, c, d, e, f });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "cm");
		}

		/// <summary>
		/// Sets current non-stroking color space to the specified color space.
		/// </summary>
		/// <param name="colorSpace"> Color space.</param>
		public void SetFillColorSpace(PdfColorSpace colorSpace)
		{
			if (colorSpace == null)
			{
				throw new ArgumentNullException("colorSpace");
			}

			// The colour space is registered in the page resources, and the returned resource name
			// is what the "cs" operator refers to.
			string colorSpaceName = _pageGraphics.ResourceManager.AddColorSpace(colorSpace);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, colorSpaceName + " cs");
		}

		/// <summary>
		/// Sets current stroking color space to the specified color space.
		/// </summary>
		/// <param name="colorSpace"> Color space.</param>
		public void SetStrokeColorSpace(PdfColorSpace colorSpace)
		{
			if (colorSpace == null)
			{
				throw new ArgumentNullException("colorSpace");
			}

			// Shares the fill variant's resource registration; only the operator differs ("CS" for
			// stroking).
			string colorSpaceName = _pageGraphics.ResourceManager.AddColorSpace(colorSpace);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, colorSpaceName + " CS");
		}

		/// <summary>
		/// Sets current dash pattern (the pattern of dashes and gaps to be used in painting of lines).
		/// </summary>
		/// <param name="dashPhase"> Specifies the distance into the dash pattern at which to start the dash.</param>
		/// <param name="dashPattern"> Specifies the length of the alternating dashes and gaps.</param>
		public void SetLineDashPattern(double dashPhase, double[] dashPattern)
		{
			// The dash array is always written, even when empty.
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "[");

			// A null or empty pattern yields "[] phase d", which PDF treats as a solid line.
			if (dashPattern != null && dashPattern.Length > 0)
			{
				PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, dashPattern);
			}

			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, @"] ");
			// The phase follows the closing bracket, matching the "array phase d" operand order.
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { dashPhase });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " d");
		}

		/// <summary>
		/// Paints the specified image.
		/// </summary>
		/// <param name="image"> image.</param>
		public void ShowImage(PdfImage image)
		{
			// The image dictionary is added as an XObject resource, and the operator paints it by
			// resource name.
			string xObjectName = _pageGraphics.ResourceManager.AddXObject(image.CosDictionary);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, xObjectName + " Do");
		}

		/// <summary>
		/// Paints the specified form XObject.
		/// </summary>
		/// <param name="xObject"> Form XObject.</param>
		public void ShowFormXObject(PdfFormXObject xObject)
		{
			// Form XObjects go through the same XObject registration as images and are painted
			// with the same "Do" operator.
			string xObjectName = _pageGraphics.ResourceManager.AddXObject(xObject.CosDictionary);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, xObjectName + " Do");
		}

		/// <summary>
		/// Designate a marked-content point with an associated property list.
		/// </summary>
		/// <param name="tag">A name object that indicates the role or significance of the point.</param>
		/// <param name="properties">A dictionary, or name object for a name in the properties subdictionary of
		/// the current resource dictionary.</param>
		public void DefineMarkedContentPointWithPropertyList(PdfCosName tag, PdfCosObject properties)
		{
			if (tag == null)
			{
				throw new ArgumentNullException("tag");
			}

			if (properties == null)
			{
				throw new ArgumentNullException("properties");
			}

			// DP takes the same operand rules as BDC: a name or a dictionary only.
			if (properties.Type != PdfCosObjectType.Name && properties.Type != PdfCosObjectType.Dictionary)
			{
				throw new ArgumentOutOfRangeException("properties", "The properties object must be of name or dictionary type.");
			}

			// Same inline-serialization context as BeginMarkedContentWithPropertyList; the tag and
			// properties precede "DP".
			PdfRequestData arguments = new PdfRequestData(0, _pageGraphics.Content.InternalStream, new PdfDocumentMemoryHandler(), false);
			tag.WriteTo(arguments, 0);
			properties.WriteTo(arguments, 0);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "DP");
		}

		/// <summary>
		/// Ends an inline image object.
		/// </summary>
		public void EndInlineImage()
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "EI");
		}

		/// <summary>
		/// Ends a marked-content sequence.
		/// </summary>
		public void EndMarkedContent()
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "EMC");
		}
		/// <summary>
		/// Ends a text object.
		/// </summary>
		public void EndText()
		{
			// Writes "ET" followed by a trailing space.
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "ET ");
		}

		/// <summary>
		/// Ends a compatibility section for PDF 1.0 readers ignoring unknown operators.
		/// </summary>
		public void EndCompatibilitySection()
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "EX");
		}

		/// <summary>
		/// Fill the path, using the nonzero winding number rule to determine the region to fill.
		/// </summary>
		/// <param name="fillMode"> Fill mode.</param>
		public void FillPath(PdfFillMode fillMode)
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, fillMode != PdfFillMode.NonZeroWinding ? "f*" : "f");
		}

		/// <summary>
		/// Sets fill color as gray color.
		/// </summary>
		/// <param name="g"> Gray value.</param>
		public void SetGrayFillColor(double g)
		{
			// Clamped to the range 0 to 1 before writing; for example 1.3 is written as 1 and -0.2
			// as 0.
			g = g < 0 ? 0 : g > 1 ? 1 : g;
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { g });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "g");
		}

		/// <summary>
		/// Sets stroke color as gray color.
		/// </summary>
		/// <param name="g"> Gray value.</param>
		public void SetGrayStrokeColor(double g)
		{
			// Same clamping as SetGrayFillColor, so stroke gray also stays within 0 to 1.
			g = g < 0 ? 0 : g > 1 ? 1 : g;
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { g });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "G");
		}

		/// <summary>
		/// Sets described in PdfExtendedGraphicState parameters from the specified extended graphics state dictionary.
		/// </summary>
		/// <param name="gs"> Extended graphics state.</param>
		public void SetExtendedGraphicsState(PdfExtendedGraphicState gs)
		{
			// EnsureGraphicState returns the resource name under which the ExtGState dictionary is
			// available to this page.
			string graphicState = _pageGraphics.ResourceManager.EnsureGraphicState(gs);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, graphicState + " gs");
		}

		/// <summary>
		/// Closes current subpath.
		/// </summary>
		public void CloseSubpath()
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "h");
		}

		/// <summary>
		/// Set maximum error tolerance for rendering curved paths.
		/// </summary>
		/// <param name="flatness"> Maximum error tolerance for rendering curved paths ( from 0.0 up to 100.0).</param>
		public void SetFlatnessTolerance(double flatness)
		{
			// Clamped to the range 0 to 100; for example 150 is written as 100 and -5 as 0.
			flatness = flatness < 0 ? 0 : flatness > 100 ? 100 : flatness;
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { flatness });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " i");
		}

		/// <summary>
		/// Begins the image data for an inline image object.
		/// </summary>
		public void BeginInlineImageData()
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "ID");
		}

		/// <summary>
		/// Sets line join value.
		/// </summary>
		/// <param name="lineJoin"> Line join value.</param>
		public void SetLineJoin(PdfLineJoin lineJoin)
		{
			// The enum's integer value is written as the operand, so the PdfLineJoin values must
			// match the PDF line join codes.
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { (int)lineJoin });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " j");
		}

		/// <summary>
		/// Sets line cap value.
		/// </summary>
		/// <param name="lineCap"> Line cap value.</param>
		public void SetLineCap(PdfLineCap lineCap)
		{
			// As with line join, the numeric value of PdfLineCap is the operand written.
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { (int)lineCap });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " J");
		}

		/// <summary>
		/// Sets fill color to a specified cmyk color.
		/// </summary>
		/// <param name="c"> Cmyk cyan component color (number from 0 to 1).</param>
		/// <param name="m"> Cmyk magenta component color (number from 0 to 1).</param>
		/// <param name="y"> Cmyk yellow component color (number from 0 to 1).</param>
		/// <param name="k"> Cmyk black component color (number from 0 to 1).</param>
		public void SetCmykFillColor(double c, double m, double y, double k)
		{
			// Unlike the gray setters, the CMYK components are written as given, with no clamping.
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { c, m, y, k });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " k");
		}

		/// <summary>
		/// Sets stroke color to a specified cmyk color.
		/// </summary>
		/// <param name="c"> Cmyk cyan component color (number from 0 to 1).</param>
		/// <param name="m"> Cmyk magenta component color (number from 0 to 1).</param>
		/// <param name="y"> Cmyk yellow component color (number from 0 to 1).</param>
		/// <param name="k"> Cmyk black component color (number from 0 to 1).</param>
		public void SetCmykStrokeColor(double c, double m, double y, double k)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { c, m, y, k });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " K");
		}

		/// <summary>
		/// Appends a straight line segment from the current point to the point (x, y).
		/// </summary>
		/// <param name="x"> The x-coordinate of the specified point.</param>
		/// <param name="y"> The y-coordinate of the specified point.</param>
		public void LineTo(double x, double y)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { x, y });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " l");
		}

		/// <summary>
		/// Begins a new subpath by moving the current point to coordinates (x, y), omitting any connecting line segment.
		/// </summary>
		/// <param name="x"> The x-coordinate of a new point..</param>
		/// <param name="y"> The y-coordinate of a new point.</param>
		public void MoveTo(double x, double y)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { x, y });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " m");
		}

		/// <summary>
		/// Sets miter limit to a specified value.
		/// </summary>
		/// <param name="miterLimit"> Miter limit value.</param>
		public void SetMiterLimit(double miterLimit)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { miterLimit });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " M");
		}

		/// <summary>
		/// Designates a marked-content point.
		/// </summary>
		/// <param name="tag"> A name object indicating the role or significance of the point.</param>
		public void DefineMarkedContentPoint(PdfCosName tag)
		{
			if (tag == null)
			{
				throw new ArgumentNullException("tag");
			}

			string tagName = tag.Value;
			tagName = PdfNameHelper.GetValidPdfName(tagName, true);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, tagName + " MP");
		}

		/// <summary>
		/// Ends the path object without filling or stroking it.
		/// </summary>
		public void EndPath()
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "n");
		}

		/// <summary>
		/// Saves the current graphics state on the graphics state stack.
		/// </summary>
		public void SaveGraphicsState()
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "q");
		}

		/// <summary>
		/// Restores the graphics state by removing the most recently saved state from the stack and making 
		/// it the current state.
		/// </summary>
		public void RestoreGraphicsState()
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "Q");
		}

		/// <summary>
		/// Appends a rectangle to the current path as a complete subpath, with (x, y) as the lower-left corner and
		/// the specified width height.
		/// </summary>
		/// <param name="x"> The x-coordinate of the lower-left corner.</param>
		/// <param name="y"> The y-coordinate of the lower-left corner.</param>
		/// <param name="width"> The width of a specified rectangle.</param>
		/// <param name="height"> The height of a specified rectangle.</param>
		public void Rectangle(double x, double y, double width, double height)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { x, y, width, height });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " re");
		}

		/// <summary>
		/// Sets fill color to a specified rgb color.
		/// </summary>
		/// <param name="r"> Rgb red component color (number from 0 to 1).</param>
		/// <param name="g"> Rgb green component color (number from 0 to 1).</param>
		/// <param name="b"> Rgb blue component color (number from 0 to 1).</param>
		public void SetRgbFillColor(double r, double g, double b)
		{
			// RGB components are written without clamping.
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { r, g, b });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " rg");
		}

		/// <summary>
		/// Sets stroke color to a specified rgb color.
		/// </summary>
		/// <param name="r"> Rgb red component color (number from 0 to 1).</param>
		/// <param name="g"> Rgb green component color (number from 0 to 1).</param>
		/// <param name="b"> Rgb blue component color (number from 0 to 1).</param>
		public void SetRgbStrokeColor(double r, double g, double b)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { r, g, b });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " RG");
		}

		/// <summary>
		/// Close and then stroke the path.
		/// </summary>
		public void CloseAndStrokePath()
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "s");
		}

		/// <summary>
		/// Stroke the path.
		/// </summary>
		public void StrokePath()
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "S");
		}

		/// <summary>
		/// Sets current fill colors.
		/// </summary>
		/// <param name="color"> One or more component values.</param>
		public void SetFillColor(double[] color)
		{
			// The number of components written is the array length; no check against the current
			// colour space is made here.
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, color);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " sc");
		}

		/// <summary>
		/// Sets current stroke colors.
		/// </summary>
		/// <param name="color"> One or more component values.</param>
		public void SetStrokeColor(double[] color)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, color);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " SC");
		}

		/// <summary>
		/// Sets current fill colorn.
		/// </summary>
		/// <param name="color"> One or more component values (shall be valid only when the current color space is a pattern
		/// space that is not an uncolored tiling pattern, otherwise use other overloadded method).</param>
		public void SetFillColorN(double[] color)
		{
			// Passes no pattern, so only the components and "scn" are written.
			SetFillColorN(color, null);
		}

		/// <summary>
		/// Sets current fill color to a colored tiling pattern. A colored tiling pattern specifies its own color information
		/// directly within the pattern so shall ignore the colors specified by PdfContentStream.SetFillColor() and SetStrokeColor()
		/// operators.
		/// </summary>
		/// <param name="pattern"> Colored tiling pattern supersedes the current fill color.</param>
		public void SetFillColorN(PdfPattern pattern)
		{
			// Passes no components, so only the pattern name and "scn" are written.
			SetFillColorN(null, pattern);
		}

		/// <summary>
		/// Sets current fill information.
		/// </summary>
		/// <param name="color"> One or more component values (shall be valid only when the current color space is a pattern
		/// space that is not an uncolored tiling pattern).</param>
		/// <param name="pattern"> Colored tiling pattern supersedes the current fill color (valid only when the current color space is a pattern space).</param>
		public void SetFillColorN(double[] color, PdfPattern pattern)
		{
			// Operand order is components first, then the pattern name, then the operator, which
			// is the order PDF expects for uncoloured patterns.
			if (color != null)
			{
				PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, color);
			}

			if(pattern != null)
			{
				// The pattern is registered as a page resource, and its returned name becomes the
				// last operand.
				string patternName = _pageGraphics.ResourceManager.EnsureColorCoordinate(pattern);
				PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, patternName + " ");
			}

			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "scn");
		}

		/// <summary>
		/// Sets current stroke colorn.
		/// </summary>
		/// <param name="color"> One or more component values (shall be valid only when the current color space is a pattern
		/// space that is not an uncolored tiling pattern, otherwise use other overloadded method).</param>
		public void SetStrokeColorN(double[] color)
		{
			SetStrokeColorN(color, null);
		}

		/// <summary>
		/// Sets current stroke color to a colored tiling pattern. A colored tiling pattern specifies its own color information
		/// directly within the pattern so shall ignore the colors specified by PdfContentStream.SetFillColor() and SetStrokeColor()
		/// operators.
		/// </summary>
		/// <param name="pattern">Colored tiling pattern supersedes the current stroke color.</param>
		public void SetStrokeColorN(PdfPattern pattern)
		{
			SetStrokeColorN(null, pattern);
		}

		/// <summary>
		/// Sets current stroke information.
		/// </summary>
		/// <param name="color"> One or more component values (shall be valid only when the current color space is a
		/// pattern space that is not an uncolored tiling pattern).</param>
		/// <param name="pattern"> Colored tiling pattern supersedes the current stroke color (valid only when the current color space is a pattern space).</param>
		public void SetStrokeColorN(double[] color, PdfPattern pattern)
		{
			// Same ordering as SetFillColorN: components, then the pattern name, then "SCN".
			if(color != null)
			{
				PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, color);
			}

			if (pattern != null)
			{
				string patternName = _pageGraphics.ResourceManager.EnsureColorCoordinate(pattern);
				PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, patternName + " ");
			}

			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "SCN");
		}

		/// <summary>
		/// Paints the shape and color shading described by a shading dictionary, subject to the current clipping path.
		/// </summary>
		/// <param name="sh"> Shading dictionary.</param>
		public void ShowShading(PdfShading sh)
		{
			if (sh == null)
			{
				throw new ArgumentNullException("sh");
			}

			// The shading dictionary is registered in the page resources and painted by name.
			string shading = _pageGraphics.ResourceManager.EnsureShading(sh);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, shading + " sh");
		}

		/// <summary>
		/// Moves to the start of the next line.
		/// </summary>
		public void MoveToStartOfNextTextLine()
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, "T*");
		}

		/// <summary>
		/// Sets text cursor character spacing.
		/// </summary>
		/// <param name="characterSpacing"> Character spacing.</param>
		public void SetCharacterSpacing(double characterSpacing)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { characterSpacing });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " Tc");
		}

		/// <summary>
		/// Moves text cursor by the specified translation.
		/// </summary>
		/// <param name="tx"> The x coordinate translation.</param>
		/// <param name="ty"> The y coordinate translation.</param>
		public void MoveTextPosition(double tx, double ty)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { tx, ty });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " Td");
		}

		/// <summary>
		/// Moves text cursor by the specified translation and sets the leading parameter in the text state 
		/// text leading parameter is set to ty.
		/// </summary>
		/// <param name="tx"> The x coordinate translation.</param>
		/// <param name="ty"> The y coordinate translation.</param>
		public void MoveTextPositionAndSetLeading(double tx, double ty)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { tx, ty });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " TD");
		}

		/// <summary>
		/// Sets text font resource and its size to the specified values.
		/// </summary>
		/// <param name="font"> Font resource.</param>
		/// <param name="size"> Font size.</param>
		public void SetTextFontAndSize(PdfFont font, double size)
		{
			if (font == null)
			{
				throw new ArgumentNullException("font");
			}

			// The font is registered in the page resources; the operands are written as "name size
			// Tf".
			string fontName = _pageGraphics.ResourceManager.AddFont(font);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, fontName + @" ");
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { size });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " Tf");
		}

		/// <summary>
		/// Shows raw text.
		/// </summary>
		/// <param name="text"> Text represented as raw binary string.</param>
		public void ShowText(PdfCosBinaryString text)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			// The binary string is serialized inline as the single operand of Tj.
			PdfRequestData arguments = new PdfRequestData(0, _pageGraphics.Content.InternalStream, new PdfDocumentMemoryHandler(), false);
			text.WriteTo(arguments, 0);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " Tj");
		}

		/// <summary>
		/// Show one or more text strings allowing text glyph spacing adjustment.
		/// </summary>
		/// <param name="textArray"> An array of raw text strings where a positive spacing values move the current
		/// point to the left and a negative values to the right by the distance specified in 1/1000 of a unit of text space.</param>
		public void ShowTextArray(PdfCosArray textArray)
		{
			if (textArray == null)
				throw new ArgumentNullException("textArray");

			// The whole array, including its numeric spacing adjustments, is written inline as the
			// single operand of TJ.
			PdfRequestData arguments = new PdfRequestData(0, _pageGraphics.Content.InternalStream, new PdfDocumentMemoryHandler(), false);
			textArray.WriteTo(arguments, 0);
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " TJ");
		}

		/// <summary>
		/// Sets the text leading parameter.
		/// </summary>
		/// <param name="textLeading"> Text leading parameter.</param>
		public void SetTextLeading(double textLeading)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { textLeading });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " TL");
		}

		/// <summary>
		/// Sets text space matrix.
		/// </summary>
		/// <param name="a">The a value of the matrix.</param>
		/// <param name="b">The b value of the matrix.</param>
		/// <param name="c">The c value of the matrix.</param>
		/// <param name="d">The d value of the matrix.</param>
		/// <param name="e">The e value of the matrix.</param>
		/// <param name="f">The f value of the matrix.</param>
		public void SetTextMatrix(double a, double b, double c, double d, double e, double f)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { a, b, c, d, e, f });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " Tm");
		}

		/// <summary>
		/// Sets text rendering mode.
		/// </summary>
		/// <param name="textRenderingMode"> Text rendering mode.</param>
		public void SetTextRendering(PdfTextRenderingMode textRenderingMode)
		{
			// Written through WriteIntegers, so the rendering mode appears as an integer code
			// rather than a real number.
			PdfStreamHelper.WriteIntegers(_pageGraphics.Content.InternalStream, new long[] { (int)textRenderingMode });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " Tr");
		}

		/// <summary>
		/// Set the text rise parameter.
		/// </summary>
		/// <param name="textRise"> Text rise parameter.</param>
		public void SetTextRise(double textRise)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { textRise });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " Ts");
		}

		/// <summary>
		/// Sets word spacing parameter.
		/// </summary>
		/// <param name="wordSpacing"> Word spacing.</param>
		public void SetWordSpacing(double wordSpacing)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { wordSpacing });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " Tw");
		}

		/// <summary>
		/// Set the horizontal text scaling parameter.
		/// </summary>
		/// <param name="horizontalScaling"> Horizontal scaling.</param>
		public void SetTextHorizontalScaling(double horizontalScaling)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { horizontalScaling });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " Tz");
		}

		/// <summary>
		/// Appends a cubic Bézier curve to the current path. The curve extends from the current point to the point
		/// (x3, y3), using the current point and (x2 ,y2) as the Bézier control points.
		/// </summary>
		/// <param name="x2"> The x-coordinate of the second Bézier control point.</param>
		/// <param name="y2"> The y-coordinate of the second Bézier control point.</param>
		/// <param name="x3"> The x-coordinate of the end point.</param>
		/// <param name="y3"> The y-coordinate of the end point.</param>
		public void VCurveTo(double x2, double y2, double x3, double y3)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { x2, y2, x3, y3 });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " v");
		}

		/// <summary>
		/// Sets the line width.
		/// </summary>
		/// <param name="lineWidth"> The thickness of the line in user space units.</param>
		public void SetLineWidth(double lineWidth)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { lineWidth });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " w");
		}

		/// <summary>
		/// Modifies the current clipping path by intersecting it with the current path.
		/// </summary>
		/// <param name="fillMode"> Fill mode.</param>
		public void SetClipPath(PdfFillMode fillMode)
		{
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, fillMode != PdfFillMode.NonZeroWinding ? "W*" : "W");
		}

		/// <summary>
		/// Appends a cubic Bézier curve to the current path. The curve extends from the current point to the point
		/// (x3, y3), using (x1, y1) and (x3 ,y3) as the Bézier control points.
		/// </summary>
		/// <param name="x1"> The x-coordinate of the first Bézier control point.</param>
		/// <param name="y1"> The y-coordinate of the first Bézier control point.</param> 
		/// <param name="x3"> The x-coordinate of the end point.</param>
		/// <param name="y3"> The y-coordinate of the end point.</param>
		public void YCurveTo(double x1, double y1, double x3, double y3)
		{
			PdfStreamHelper.WriteNumbers(_pageGraphics.Content.InternalStream, new double[] { x1, y1, x3, y3 });
			PdfStreamHelper.WriteString(_pageGraphics.Content.InternalStream, " y");
		}
	}
}
