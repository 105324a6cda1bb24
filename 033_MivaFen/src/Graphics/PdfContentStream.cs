/*
 * Writes PDF page content in postfix form. Most public methods pass their numeric operands to
 * ControlFactory.EnableClient, or to ToggleView for the text rendering mode. They then hand the
 * operator keyword, with a trailing space, to ControlFactory.UnregisterClient, and both calls
 * target m_pdfPage.Allocate.InternalStream. Operands that name page resources (fonts, color
 * spaces, images, form XObjects, patterns, shadings, graphics states) come from methods on
 * m_pdfPage.ExtractResource, and COS objects are written by SelectView through a GroupSet over the
 * same stream. Nothing is buffered or checked across calls, so output follows call order exactly
 * and the caller must keep q/Q, BT/ET, BMC or BDC with EMC, BX/EX and BI/ID/EI balanced.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
	public class PdfContentStream
	{
		/// <summary>
		/// The only state the class holds; the stream is looked up through Allocate.InternalStream
		/// on every call rather than cached, so each write goes to whatever stream the graphics
		/// object holds at that moment.
		/// </summary>
		private PdfGraphics m_pdfPage;

		public PdfContentStream(PdfGraphics graphics)
		{
			// Null is rejected here because every other member dereferences m_pdfPage without
			// checking.
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			m_pdfPage = graphics;
		}

		public void WriteByte(byte b)
		{
			m_pdfPage.Allocate.InternalStream.WriteByte(b);
		}

		public void WriteBytes(byte[] buffer)
		{
			// Only null is refused; the three-argument overload passes offset and count to the
			// stream's Write without checks of its own.
			if (buffer == null)
			{
				throw new ArgumentNullException("buffer");
			}

			WriteBytes(buffer, 0, buffer.Length);
		}

		public void AddOperator(PdfContentStreamOperator op)
		{
			// The operator object writes itself through GenerateClient; op is not checked for
			// null.
			op.GenerateClient(m_pdfPage.Allocate.InternalStream);
		}

		public void Clear()
		{
			// Writes nothing itself; the effect depends entirely on m_pdfPage.CloseConnection.
			m_pdfPage.CloseConnection();
		}

		public void ResetPdfCoordinateSystem()
		{
			m_pdfPage.ExtractResource.ConnectDrive();
		}

		public void RestoreVisualCoordinateSystem()
		{
			m_pdfPage.ExtractResource.BatchBuildDatabase();
		}

		public void WriteBytes(byte[] buffer, int offset, int count)
		{
			m_pdfPage.Allocate.InternalStream.Write(buffer, offset, count);
		}

		public void CloseFillNonZeroStroke(PdfFillMode fillMode)
		{
			// NonZeroWinding picks b and any other fill mode picks b*, the even-odd variant; both
			// close, fill and stroke the current path.
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, fillMode == PdfFillMode.NonZeroWinding ? "b " : "b* ");
		}

		public void FillNonZeroStroke(PdfFillMode fillMode)
		{
			// Same choice as CloseFillNonZeroStroke but without closing the path: B for
			// NonZeroWinding, B* otherwise.
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, fillMode == PdfFillMode.NonZeroWinding ? "B " : "B* ");
		}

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

			// Only a name or a dictionary is accepted, the two operand forms BDC allows; the
			// checks run before anything is written, so a rejected call leaves the stream
			// untouched.
			if (properties.Type != PdfCosObjectType.Name && properties.Type != PdfCosObjectType.Dictionary)
			{
				throw new ArgumentOutOfRangeException("properties", "properties must be either a dictionary or a name object.");
			}

			// Tag and properties are serialized by SelectView through a GroupSet over the page
			// stream, so they precede the operator as postfix syntax requires.
			var writer = new GroupSet(0, m_pdfPage.Allocate.InternalStream, new MivaFen.Uwp.FileInfo(), false);
			tag.SelectView(writer, 0L);
			properties.SelectView(writer, 0L);

			// The leading space keeps BDC apart from the last serialized token.
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, " BDC ");
		}

		public void BeginInlineImage()
		{
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "BI ");
		}

		/// <summary>
		/// Unlike the property-list form, the tag is written as text built from tag.Value after
		/// TeltanexQueue.HideRegistry, not serialized with SelectView, and no property list
		/// follows.
		/// </summary>
		public void BeginMarkedContent(PdfCosName tag)
		{
			if (tag == null)
			{
				throw new ArgumentNullException("tag");
			}

			var v = tag.Value;
			v = TeltanexQueue.HideRegistry(v, true);

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, v + " BMC ");
		}

		public void BeginText()
		{
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "BT ");
		}

		public void BeginCompatibilitySection()
		{
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "BX ");
		}

		public void CCurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			// Two control points and the end point of a cubic Bézier; the curve starts at the
			// current point.
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { x1, y1, x2, y2, x3, y3 });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "c ");
		}

		public void ConcatenateMatrix(double a, double b, double c, double d, double e, double f)
		{
			// Operands a to f form the matrix that cm multiplies into the current transformation;
			// for example 1,0,0,1,10,20 translates later drawing by (10,20).
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { a, b, c, d, e, f });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "cm ");
		}

		public void SetFillColorSpace(PdfColorSpace colorSpace)
		{
			if (colorSpace == null)
			{
				throw new ArgumentNullException("colorSpace");
			}

			// The operand is whatever ExtractResource.RemoveDomain returns for this color space;
			// cs selects it for filling, while SetStrokeColorSpace emits CS for stroking.
			var target = m_pdfPage.ExtractResource.RemoveDomain(colorSpace);

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, target + " cs ");
		}

		public void SetStrokeColorSpace(PdfColorSpace colorSpace)
		{
			if (colorSpace == null)
			{
				throw new ArgumentNullException("colorSpace");
			}

			var target = m_pdfPage.ExtractResource.RemoveDomain(colorSpace);

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, target + " CS ");
		}

		public void SetLineDashPattern(double dashPhase, double[] dashPattern)
		{
			// For pattern {3,2} and phase 0 the sequence is "[", the numbers 3 and 2, "]", then 0
			// and d.
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "[");

			// A null or empty pattern still produces the brackets, giving [], which PDF treats as
			// a solid line.
			if (dashPattern != null && dashPattern.Length != 0)
			{
				ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, dashPattern);
			}

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "]");

			// The phase follows the closing bracket because d takes the array first and the phase
			// second.
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { dashPhase });

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "d ");
		}

		public void ShowImage(PdfImage image)
		{
			// ViewDialog on the object's COS dictionary supplies the operand for Do;
			// ShowFormXObject uses the same lookup, so images and forms share one Do path.
			var target = m_pdfPage.ExtractResource.ViewDialog(image.CosDictionary);

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, target + " Do ");
		}

		public void ShowFormXObject(PdfFormXObject xObject)
		{
			var target = m_pdfPage.ExtractResource.ViewDialog(xObject.CosDictionary);

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, target + " Do ");
		}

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

			// Same validation and serialization as BeginMarkedContentWithPropertyList, but DP
			// marks a single point and needs no EMC.
			if (properties.Type != PdfCosObjectType.Name && properties.Type != PdfCosObjectType.Dictionary)
			{
				throw new ArgumentOutOfRangeException("properties", "properties must be either a dictionary or a name object.");
			}

			var writer = new GroupSet(0, m_pdfPage.Allocate.InternalStream, new MivaFen.Uwp.FileInfo(), false);
			tag.SelectView(writer, 0L);
			properties.SelectView(writer, 0L);

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, " DP ");
		}

		public void EndInlineImage()
		{
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "EI ");
		}

		public void EndMarkedContent()
		{
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "EMC ");
		}

		public void EndText()
		{
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "ET ");
		}

		public void EndCompatibilitySection()
		{
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "EX ");
		}

		public void FillPath(PdfFillMode fillMode)
		{
			// NonZeroWinding gives f, anything else gives the even-odd f*.
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, fillMode == PdfFillMode.NonZeroWinding ? "f " : "f* ");
		}

		public void SetGrayFillColor(double g)
		{
			// Clamped to 0..1 before writing, e.g. -0.2 becomes 0, 1.5 becomes 1 and 0.4 is
			// unchanged.
			g = g < 0 ? 0 : (g > 1 ? 1 : g);

			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { g });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "g ");
		}

		public void SetGrayStrokeColor(double g)
		{
			// Same 0..1 clamp as SetGrayFillColor, but for the stroke color via G.
			g = g < 0 ? 0 : (g > 1 ? 1 : g);

			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { g });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "G ");
		}

		public void SetExtendedGraphicsState(PdfExtendedGraphicState gs)
		{
			// RebuildAction turns the state object into the operand gs expects; gs is not checked
			// for null here.
			var target = m_pdfPage.ExtractResource.RebuildAction(gs);

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, target + " gs ");
		}

		public void CloseSubpath()
		{
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "h ");
		}

		public void SetFlatnessTolerance(double flatness)
		{
			// Clamped to 0..100, the range PDF defines for flatness, e.g. 250 becomes 100 and -3
			// becomes 0.
			flatness = flatness < 0 ? 0 : (flatness > 100 ? 100 : flatness);

			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { flatness });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "i ");
		}

		public void BeginInlineImageData()
		{
			// Only the ID keyword is emitted; the inline image's key/value pairs go between BI and
			// ID and its raw data between ID and EI, all written by the caller, for example
			// through WriteBytes.
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "ID ");
		}

		public void SetLineJoin(PdfLineJoin lineJoin)
		{
			// The enum's underlying integer becomes a double operand, e.g. a member with value 1
			// emits 1 followed by j.
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new double[] { (int)lineJoin });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "j ");
		}

		public void SetLineCap(PdfLineCap lineCap)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new double[] { (int)lineCap });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "J ");
		}

		public void SetCmykFillColor(double c, double m, double y, double k)
		{
			// Unlike the gray setters, CMYK and RGB components are written as given, with no
			// clamping.
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { c, m, y, k });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "k ");
		}

		public void SetCmykStrokeColor(double c, double m, double y, double k)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { c, m, y, k });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "K ");
		}

		public void LineTo(double x, double y)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { x, y });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "l ");
		}

		public void MoveTo(double x, double y)
		{
			// m starts a new subpath; later l, c, v, y and re calls extend the current path until
			// a painting operator or n ends it.
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { x, y });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "m ");
		}

		public void SetMiterLimit(double miterLimit)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { miterLimit });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "M ");
		}

		public void DefineMarkedContentPoint(PdfCosName tag)
		{
			if (tag == null)
			{
				throw new ArgumentNullException("tag");
			}

			var v = tag.Value;
			v = TeltanexQueue.HideRegistry(v, true);

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, v + " MP ");
		}

		public void EndPath()
		{
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "n ");
		}

		public void SaveGraphicsState()
		{
			// Pushes the graphics state; nothing here counts pushes, so each q needs a matching
			// RestoreGraphicsState.
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "q ");
		}

		public void RestoreGraphicsState()
		{
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "Q ");
		}

		public void Rectangle(double x, double y, double width, double height)
		{
			// The operands are the lower-left corner and size, e.g. 10,10,100,50 adds a closed
			// rectangular subpath reaching (110,60).
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { x, y, width, height });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "re ");
		}

		public void SetRgbFillColor(double r, double g, double b)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { r, g, b });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "rg ");
		}

		public void SetRgbStrokeColor(double r, double g, double b)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { r, g, b });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "RG ");
		}

		public void CloseAndStrokePath()
		{
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "s ");
		}

		public void StrokePath()
		{
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "S ");
		}

		public void SetFillColor(double[] color)
		{
			// The array is written unchecked; its length must match the components of the fill
			// color space chosen with SetFillColorSpace.
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, color);
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "sc ");
		}

		public void SetStrokeColor(double[] color)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, color);
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "SC ");
		}

		public void SetFillColorN(double[] color)
		{
			SetFillColorN(color, null);
		}

		public void SetFillColorN(PdfPattern pattern)
		{
			SetFillColorN(null, pattern);
		}

		/// <summary>
		/// Components come first, then the pattern operand from IncreaseAssistant, then scn, e.g.
		/// three components plus a pattern give three numbers, the pattern operand and scn; with
		/// both null only scn is written.
		/// </summary>
		public void SetFillColorN(double[] color, PdfPattern pattern)
		{
			if (color != null)
			{
				ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, color);
			}

			if (pattern != null)
			{
				var target = m_pdfPage.ExtractResource.IncreaseAssistant(pattern);

				ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, target + " ");
			}

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "scn ");
		}

		public void SetStrokeColorN(double[] color)
		{
			SetStrokeColorN(color, null);
		}

		public void SetStrokeColorN(PdfPattern pattern)
		{
			SetStrokeColorN(null, pattern);
		}

		/// <summary>
		/// Mirrors SetFillColorN for stroking, ending with SCN.
		/// </summary>
		public void SetStrokeColorN(double[] color, PdfPattern pattern)
		{
			if (color != null)
			{
				ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, color);
			}

			if (pattern != null)
			{
				var target = m_pdfPage.ExtractResource.IncreaseAssistant(pattern);

				ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, target + " ");
			}

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "SCN ");
		}

		public void ShowShading(PdfShading sh)
		{
			if (sh == null)
			{
				throw new ArgumentNullException("sh");
			}

			// ResolveTemplate supplies the shading operand; sh paints the shading directly, with
			// no path needed.
			var target = m_pdfPage.ExtractResource.ResolveTemplate(sh);

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, target + " sh ");
		}

		public void MoveToStartOfNextTextLine()
		{
			// T* moves down by the current leading, which SetTextLeading or
			// MoveTextPositionAndSetLeading sets.
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "T* ");
		}

		public void SetCharacterSpacing(double characterSpacing)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { characterSpacing });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "Tc ");
		}

		public void MoveTextPosition(double tx, double ty)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { tx, ty });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "Td ");
		}

		public void MoveTextPositionAndSetLeading(double tx, double ty)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { tx, ty });
			// TD moves like Td and also sets the leading to minus ty.
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "TD ");
		}

		public void SetTextFontAndSize(PdfFont font, double size)
		{
			if (font == null)
			{
				throw new ArgumentNullException("font");
			}

			// The font operand is written before the size because Tf takes the name first, then
			// the size.
			var target = m_pdfPage.ExtractResource.PublishActivity(font);

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, target + " ");
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { size });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "Tf ");
		}

		public void ShowText(PdfCosBinaryString text)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			var writer = new GroupSet(0, m_pdfPage.Allocate.InternalStream, new MivaFen.Uwp.FileInfo(), false);
			// The string is serialized by SelectView in its COS form, then Tj shows it.
			text.SelectView(writer, 0L);

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "Tj ");
		}

		public void ShowTextArray(PdfCosArray textArray)
		{
			if (textArray == null)
			{
				throw new ArgumentNullException("textArray");
			}

			var writer = new GroupSet(0, m_pdfPage.Allocate.InternalStream, new MivaFen.Uwp.FileInfo(), false);
			// The array may mix strings and numeric position adjustments; it is serialized whole
			// before TJ.
			textArray.SelectView(writer, 0L);

			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "TJ ");
		}

		public void SetTextLeading(double textLeading)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { textLeading });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "TL ");
		}

		public void SetTextMatrix(double a, double b, double c, double d, double e, double f)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { a, b, c, d, e, f });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "Tm ");
		}

		public void SetTextRendering(PdfTextRenderingMode textRenderingMode)
		{
			// The rendering mode goes to ToggleView as a long, unlike the other numeric operands
			// here, which are passed as doubles.
			ControlFactory.ToggleView(m_pdfPage.Allocate.InternalStream, new long[] { (int)textRenderingMode });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "Tr ");
		}

		public void SetTextRise(double textRise)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { textRise });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "Ts ");
		}

		public void SetWordSpacing(double wordSpacing)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { wordSpacing });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "Tw ");
		}

		public void SetTextHorizontalScaling(double horizontalScaling)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { horizontalScaling });
			// Tz takes a percentage, so 100 means normal width.
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "Tz ");
		}

		public void VCurveTo(double x2, double y2, double x3, double y3)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { x2, y2, x3, y3 });
			// v takes the current point as the first control point, so only the second control
			// point and the end point are passed.
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "v ");
		}

		public void SetLineWidth(double lineWidth)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { lineWidth });
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "w ");
		}

		public void SetClipPath(PdfFillMode fillMode)
		{
			// W or W* only marks the current path for clipping; the clip takes effect after the
			// next painting operator, such as EndPath's n.
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, fillMode == PdfFillMode.NonZeroWinding ? "W " : "W* ");
		}

		public void YCurveTo(double x1, double y1, double x3, double y3)
		{
			ControlFactory.EnableClient((Stream)m_pdfPage.Allocate.InternalStream, new[] { x1, y1, x3, y3 });
			// y takes the end point as the second control point, so only the first control point
			// and the end point are passed.
			ControlFactory.UnregisterClient(m_pdfPage.Allocate.InternalStream, "y ");
		}
	}
}
