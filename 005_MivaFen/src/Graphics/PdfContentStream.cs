using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Graphics
{
	/// <summary>
	/// PdfContentStream provides methods to create content stream.
	/// </summary>
	public class PdfContentStream
	{
		#region Fields

		private static readonly String s_OperatorCloseFillStroke = MivaFen.Xamarin.iOS.StringResolver.GetString(73548);
		private static readonly String s_OperatorCloseFillStrokeEvenOdd = MivaFen.Xamarin.iOS.StringResolver.GetString(73541);
		private static readonly String s_OperatorB = MivaFen.Xamarin.iOS.StringResolver.GetString(73560);
		private static readonly String s_OperatorBStar = MivaFen.Xamarin.iOS.StringResolver.GetString(73553);
		private static readonly String s_OperatorBDC = MivaFen.Xamarin.iOS.StringResolver.GetString(73706);
		private static readonly String s_OperatorBI = MivaFen.Xamarin.iOS.StringResolver.GetString(73717);
		private static readonly String s_OperatorBT = MivaFen.Xamarin.iOS.StringResolver.GetString(73735);
		private static readonly String s_OperatorBX = MivaFen.Xamarin.iOS.StringResolver.GetString(73742);
		private static readonly String s_OperatorC = MivaFen.Xamarin.iOS.StringResolver.GetString(73749);
		private static readonly String s_OperatorCM = MivaFen.Xamarin.iOS.StringResolver.GetString(73754);
		private static readonly String s_OperatorD = MivaFen.Xamarin.iOS.StringResolver.GetString(73782);
		private static readonly String s_OperatorDPB = MivaFen.Xamarin.iOS.StringResolver.GetString(73796);
		private static readonly String s_OperatorEI = MivaFen.Xamarin.iOS.StringResolver.GetString(73805);
		private static readonly String s_OperatorEMC = MivaFen.Xamarin.iOS.StringResolver.GetString(73812);
		private static readonly String s_OperatorET = MivaFen.Xamarin.iOS.StringResolver.GetString(73821);
		private static readonly String s_OperatorEX = MivaFen.Xamarin.iOS.StringResolver.GetString(73828);
		private static readonly String s_OperatorF = MivaFen.Xamarin.iOS.StringResolver.GetString(73842);
		private static readonly String s_OperatorFStar = MivaFen.Xamarin.iOS.StringResolver.GetString(73835);
		private static readonly String s_OperatorG = MivaFen.Xamarin.iOS.StringResolver.GetString(73847);
		private static readonly String s_OperatorGStar = MivaFen.Xamarin.iOS.StringResolver.GetString(73852);
		private static readonly String s_OperatorCloseSubpath = MivaFen.Xamarin.iOS.StringResolver.GetString(73866);
		private static readonly String s_OperatorI = MivaFen.Xamarin.iOS.StringResolver.GetString(73871);
		private static readonly String s_OperatorID = MivaFen.Xamarin.iOS.StringResolver.GetString(73876);
		private static readonly String s_OperatorJ = MivaFen.Xamarin.iOS.StringResolver.GetString(73883);
		private static readonly String s_OperatorJStar = MivaFen.Xamarin.iOS.StringResolver.GetString(73888);
		private static readonly String s_OperatorK = MivaFen.Xamarin.iOS.StringResolver.GetString(73893);
		private static readonly String s_OperatorKStar = MivaFen.Xamarin.iOS.StringResolver.GetString(73898);
		private static readonly String s_OperatorL = MivaFen.Xamarin.iOS.StringResolver.GetString(73903);
		private static readonly String s_OperatorM = MivaFen.Xamarin.iOS.StringResolver.GetString(73908);
		private static readonly String s_OperatorMiterLimit = MivaFen.Xamarin.iOS.StringResolver.GetString(73913);
		private static readonly String s_OperatorN = MivaFen.Xamarin.iOS.StringResolver.GetString(73927);
		private static readonly String s_OperatorQ = MivaFen.Xamarin.iOS.StringResolver.GetString(24922);
		private static readonly String s_OperatorRestoreGraphicsState = MivaFen.Xamarin.iOS.StringResolver.GetString(73932);
		private static readonly String s_OperatorRe = MivaFen.Xamarin.iOS.StringResolver.GetString(73937);
		private static readonly String s_OperatorRG = MivaFen.Xamarin.iOS.StringResolver.GetString(73944);
		private static readonly String s_OperatorRGStar = MivaFen.Xamarin.iOS.StringResolver.GetString(73951);
		private static readonly String s_OperatorS = MivaFen.Xamarin.iOS.StringResolver.GetString(73958);
		private static readonly String s_OperatorSStar = MivaFen.Xamarin.iOS.StringResolver.GetString(73963);
		private static readonly String s_OperatorSC = MivaFen.Xamarin.iOS.StringResolver.GetString(73968);
		private static readonly String s_OperatorSCStar = MivaFen.Xamarin.iOS.StringResolver.GetString(73975);
		private static readonly String s_OperatorSCN = MivaFen.Xamarin.iOS.StringResolver.GetString(73982);
		private static readonly String s_OperatorSCNStar = MivaFen.Xamarin.iOS.StringResolver.GetString(73991);
		private static readonly String s_OperatorTStar = MivaFen.Xamarin.iOS.StringResolver.GetString(74014);
		private static readonly String s_OperatorTc = MivaFen.Xamarin.iOS.StringResolver.GetString(74021);
		private static readonly String s_OperatorTd = MivaFen.Xamarin.iOS.StringResolver.GetString(74028);
		private static readonly String s_OperatorTD = MivaFen.Xamarin.iOS.StringResolver.GetString(74035);
		private static readonly String s_OperatorTf = MivaFen.Xamarin.iOS.StringResolver.GetString(74042);
		private static readonly String s_OperatorTj = MivaFen.Xamarin.iOS.StringResolver.GetString(74049);
		private static readonly String s_OperatorTJ = MivaFen.Xamarin.iOS.StringResolver.GetString(74075);
		private static readonly String s_OperatorTL = MivaFen.Xamarin.iOS.StringResolver.GetString(74082);
		private static readonly String s_OperatorTm = MivaFen.Xamarin.iOS.StringResolver.GetString(74089);
		private static readonly String s_OperatorTr = MivaFen.Xamarin.iOS.StringResolver.GetString(74096);
		private static readonly String s_OperatorTs = MivaFen.Xamarin.iOS.StringResolver.GetString(74103);
		private static readonly String s_OperatorTw = MivaFen.Xamarin.iOS.StringResolver.GetString(74110);
		private static readonly String s_OperatorTz = MivaFen.Xamarin.iOS.StringResolver.GetString(74117);
		private static readonly String s_OperatorV = MivaFen.Xamarin.iOS.StringResolver.GetString(74124);
		private static readonly String s_OperatorLineWidth = MivaFen.Xamarin.iOS.StringResolver.GetString(74129);
		private static readonly String s_OperatorW = MivaFen.Xamarin.iOS.StringResolver.GetString(74141);
		private static readonly String s_OperatorWStar = MivaFen.Xamarin.iOS.StringResolver.GetString(74134);
		private static readonly String s_OperatorY = MivaFen.Xamarin.iOS.StringResolver.GetString(74146);

		private PdfGraphics m_graphics;

		#endregion

		#region Constructors

		/// <summary>
		/// Every write goes through the given graphics object's internal stream and resources, so
		/// it must be non-null for the whole life of this instance.
		/// </summary>
		public PdfContentStream(PdfGraphics graphics)
		{
			if (graphics == null)
				throw new ArgumentNullException("graphics");

			m_graphics = graphics;
		}

		#endregion

		#region Methods

		public void WriteByte(byte b)
		{
			m_graphics.Internals.InternalStream.WriteByte(b);
		}

		public void WriteBytes(byte[] buffer)
		{
			if (buffer == null)
				throw new ArgumentNullException("buffer");

            // This writes the whole buffer, delegating to the ranged overload.
            WriteBytes(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Adds content stream operator to content stream.
        /// </summary>
        /// <param name="op">The operator to add.</param>
        public void AddOperator(PdfContentStreamOperator op)
		{
			// The operator writes itself using its own serialization, bypassing the helper methods
			// used elsewhere.
			op.Write(this.m_graphics.Internals.InternalStream);
		}

		public void Clear()
		{
			// Clearing is delegated to the graphics object, which owns the stream contents.
			m_graphics.ClearStream();
		}

		public void ResetPdfCoordinateSystem()
		{
			m_graphics.Resources.InitializeCoordinateSystem();
		}

		public void RestoreVisualCoordinateSystem()
		{
			m_graphics.Resources.RestoreCoordinateSystem();
		}
		/// <summary>
		/// The offset and count are passed straight to the underlying stream, which validates the
		/// range.
		/// </summary>
		public void WriteBytes(byte[] buffer, Int32 offset, Int32 count)
		{
			m_graphics.Internals.InternalStream.Write(buffer, offset, count);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		/// <param name="fillMode">The fill mode to use.</param>
		public void CloseFillNonZeroStroke(PdfFillMode fillMode)
		{
			// Any fill mode other than NonZeroWinding selects the even-odd variant.
			Operators.PdfContentStreamOperators.WriteOperator(m_graphics.Internals.InternalStream, (fillMode == PdfFillMode.NonZeroWinding) ? s_OperatorCloseFillStroke : s_OperatorCloseFillStrokeEvenOdd);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void FillNonZeroStroke(PdfFillMode fillMode)
		{
            // Any fill mode other than NonZeroWinding selects the even-odd variant.
            Operators.PdfContentStreamOperators.WriteOperator(m_graphics.Internals.InternalStream, (fillMode == PdfFillMode.NonZeroWinding) ? s_OperatorB : s_OperatorBStar);
		}
        /// <summary>
        /// Adds content stream operator to content stream.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="properties">The properties.</param>
        public void BeginMarkedContentWithPropertyList(PdfCosName tag, PdfCosObject properties)
        {
            // Both null checks run before the first write, so an invalid argument never leaves a
            // half-written operator in the stream.
            if (tag == null)
                throw new ArgumentNullException(nameof(tag));

            if (properties == null)
                throw new ArgumentNullException(nameof(properties));

            // Only a name or a dictionary is accepted as the property list. Any other object type
            // is rejected before anything is written, so a failed call leaves the stream
            // unchanged.
            if (properties.Type != PdfCosObjectType.Name && properties.Type != PdfCosObjectType.Dictionary)
                throw new ArgumentOutOfRangeException(nameof(properties), "Parameter has wrong type of object. Only name object or dictionary object are supported.");

            // The tag and the property list are serialized directly into the page stream ahead of
            // the operator, because content stream operators take their operands first. Reversing
            // these three writes would produce an operand list that readers cannot parse.
            var ayncContext = new Features.Serializers.PdfCosSerializationContext(0, m_graphics.Internals.InternalStream, new Features.Serializers.PdfCosSerializationOptions(), false);
            tag.Write(ayncContext, 0);
            properties.Write(ayncContext, 0);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorBDC);
        }
        /// <summary>
        /// Writes BI operator to the content stream.
        /// </summary>
        /// <remarks>
        /// Content stream writer must write data to the content stream after executing BI operator. Data must satisfy restrictions specified in the PDF specifications.
        /// </remarks>
        public void BeginInlineImage()
        {
            // Image parameters and data must follow, in order: BeginInlineImageData, then the raw
            // data written through WriteBytes, then EndInlineImage.
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorBI);
        }
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		/// <param name="tag"></param>
		public void BeginMarkedContent(PdfCosName tag)
		{
			if (tag == null)
				throw new ArgumentNullException(nameof(tag));

			String name = tag.Value;
            // The tag value is escaped before it goes into the stream, so characters that are not
            // allowed in a name cannot break the operator. The escaped name and the operator
            // suffix are passed together as one string.
            name = MivaFen.Xamarin.iOS.PdfNameEscaper.Escape(name, true);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, name + "/BMC");
		}
		/// <summary>
		/// Adds BT operator to content stream.
		/// </summary>
		public void BeginText()
		{
			// Text operators belong between BeginText and EndText. Nothing here enforces that
			// pairing.
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorBT);
		}
		/// <summary>
		/// Adds BX operator to content stream.
		/// </summary>
		public void BeginCompatibilitySection()
		{
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorBX);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void CCurveTo(Double x1, Double y1, Double x2, Double y2, Double x3, Double y3)
		{
            // Six coordinates are written before the operator: two control points and then the end
            // point. The order of the arguments is the order of the operands.
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, x1, y1, x2, y2, x3, y3);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorC);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="c"></param>
		/// <param name="d"></param>
		/// <param name="e"></param>
		/// <param name="f"></param>
		public void ConcatenateMatrix(Double a, Double b, Double c, Double d, Double e, Double f)
		{
            // The six numbers are written in a, b, c, d, e, f order. For example, 1 0 0 1 10 20
            // translates by (10, 20).
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, a, b, c, d, e, f);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorCM);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetFillColorSpace(PdfColorSpace colorSpace)
		{
			if (colorSpace == null)
				throw new ArgumentNullException(nameof(colorSpace));

			// The colour space is added to the page resources, and the operator refers to it by
			// the returned resource name rather than embedding it. Registering it first guarantees
			// that the name exists in the resources.
			var name = this.m_graphics.Resources.AppendColorSpace(colorSpace);
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, name + "/cs");
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetStrokeColorSpace(PdfColorSpace colorSpace)
		{
			if (colorSpace == null)
				throw new ArgumentNullException(nameof(colorSpace));

			// This registers the colour space the same way as SetFillColorN: the resource is added
			// first, and the stream then refers to it by its name.
			var name = this.m_graphics.Resources.AppendColorSpace(colorSpace);
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, name + "/CS");
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetLineDashPattern(Double dashPhase, Double[] dashPattern)
		{
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, "[");

            // The brackets are always written, so a null or empty pattern produces an empty array.
            // An empty array means a solid line, and the phase is still written after it.
            if (dashPattern != null && dashPattern.Length > 0)
                Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, dashPattern);

            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, "]");
            // The phase goes after the closing bracket because the operator expects the array
            // first and the phase second. For example, pattern {3, 2} with phase 0 gives the array
            // [3 2] followed by 0.
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, dashPhase);
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorD);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		/// <param name="image"></param>
		public void ShowImage(PdfImage image)
		{
			// The image dictionary is registered as an XObject resource, and only its resource
			// name is written to the stream. A null image fails when its dictionary is read,
			// before anything is written.
			String name = this.m_graphics.Resources.AppendXObject(image.CosDictionary);
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, name + "/Do");
		}
        /// <summary>
        /// Adds content stream operator to content stream.
        /// </summary>
        /// <param name="xObject"></param>
        public void ShowFormXObject(PdfFormXObject xObject)
        {
            // A form XObject is registered exactly as an image is, so both kinds are drawn with
            // the same name-plus-operator form.
            String name = this.m_graphics.Resources.AppendXObject(xObject.CosDictionary);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, name + "/Do");
        }
        /// <summary>
        /// Adds content stream operator to content stream.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="properties">The properties.</param>
        public void DefineMarkedContentPointWithPropertyList(PdfCosName tag, PdfCosObject properties)
        {
            if (tag == null)
                throw new ArgumentNullException(nameof(tag));

            if (properties == null)
                throw new ArgumentNullException(nameof(properties));

            // The same type rule applies as for BeginMarkedContentWithPropertyList: only a name or
            // a dictionary object is accepted.
            if (properties.Type != PdfCosObjectType.Name && properties.Type != PdfCosObjectType.Dictionary)
                throw new ArgumentOutOfRangeException(nameof(properties), "Parameter has wrong type of object. Only name object or dictionary object are supported.");

            // This follows the same order as BeginMarkedContentWithPropertyList: the tag first,
            // then the properties, then the operator. The same pre-write validation means a
            // rejected argument emits nothing.
            var ayncContext = new Features.Serializers.PdfCosSerializationContext(0, m_graphics.Internals.InternalStream, new Features.Serializers.PdfCosSerializationOptions(), false);
            tag.Write(ayncContext, 0);
            properties.Write(ayncContext, 0);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorDPB);
        }
        /// <summary>
        /// Writes EI operator to the content stream.
        /// </summary>
        public void EndInlineImage()
        {
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorEI);
        }
        /// <summary>
        /// Adds content stream operator to content stream.
        /// </summary>
        public void EndMarkedContent()
		{
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorEMC);
		}
		/// <summary>
		/// Adds ET operator to content stream.
		/// </summary>
		public void EndText()
		{
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorET);
		}
		/// <summary>
		/// Adds EX operator.
		/// </summary>
		public void EndCompatibilitySection()
		{
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorEX);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		/// <param name="fillMode"></param>
		public void FillPath(PdfFillMode fillMode)
		{
			// Any fill mode other than NonZeroWinding selects the even-odd variant.
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, (fillMode == PdfFillMode.NonZeroWinding) ? s_OperatorF : s_OperatorFStar);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		/// <param name="g"></param>
		public void SetGrayFillColor(Double g)
		{
			// Values outside 0..1 are clamped rather than rejected. For example, -0.2 becomes 0
			// and 1.5 becomes 1.
			g = (g < 0.0) ? 0.0 : ((g > 1.0) ? 1.0 : g);
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, g);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorG);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		/// <param name="g"></param>
		public void SetGrayStrokeColor(Double g)
		{
			// This uses the same clamping as SetGrayFillColor, limiting the value to the range
			// 0..1.
			g = (g < 0.0) ? 0.0 : ((g > 1.0) ? 1.0 : g);
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, g);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorGStar);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetExtendedGraphicsState(PdfExtendedGraphicState gs)
		{
			// The graphics state object is stored as a page resource, and the stream refers to it
			// by the generated name.
			String name = this.m_graphics.Resources.AppendExtendedGraphicState(gs);
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, name + "/gs");
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void CloseSubpath()
		{
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorCloseSubpath);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetFlatnessTolerance(Double flatness)
		{
			// The flatness value is clamped to 0..100. For example, 250 is written as 100 and a
			// negative value is written as 0.
			flatness = (flatness < 0.0) ? 0.0 : ((flatness > 100) ? 100 : flatness);
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, flatness);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorI);
		}
		/// <summary>
		/// Writes ID operator to the content stream.
		/// </summary>
		/// <remarks>
		/// Content stream writer must write data to the content stream after executing ID operator. Data must satisfy restrictions specified in the PDF specifications.
		/// </remarks>
		public void BeginInlineImageData()
		{
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorID);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetLineJoin(PdfLineJoin lineJoin)
		{
            // The enum's integer value is written as the operand, so the enum values must match
            // the numeric codes the operator expects.
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, (int)lineJoin);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorJ);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetLineCap(PdfLineCap lineCap)
		{
            // The enum's integer value is written as the operand, so the enum values must match
            // the numeric codes the operator expects.
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, (int)lineCap);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorJStar);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetCmykFillColor(Double c, Double m, Double y, Double k)
		{
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, c, m, y, k);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorK);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetCmykStrokeColor(Double c, Double m, Double y, Double k)
		{
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, c, m, y, k);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorKStar);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void LineTo(Double x, Double y)
		{
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, x, y);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorL);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void MoveTo(Double x, Double y)
		{
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, x, y);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorM);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetMiterLimit(Double miterLimit)
		{
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, miterLimit);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorMiterLimit);
		}
		/// <summary>
		/// Adds content stream operator to the content stream.
		/// </summary>
		/// <param name="tag"></param>
		public void DefineMarkedContentPoint(PdfCosName tag)
		{
			if (tag == null)
				throw new ArgumentNullException(nameof(tag));

			String name = tag.Value;
            // The tag is escaped exactly as in BeginMarkedContent, and the escaped name is joined
            // to the operator suffix in one write.
            name = MivaFen.Xamarin.iOS.PdfNameEscaper.Escape(name, true);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, name + "/MP");
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void EndPath()
		{
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorN);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SaveGraphicsState()
		{
			// Each save must be matched by a RestoreGraphicsState in the same stream. Nothing here
			// checks the balance.
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorQ);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void RestoreGraphicsState()
		{
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorRestoreGraphicsState);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void Rectangle(Double x, Double y, Double width, Double height)
		{
            // The rectangle is written as x, y, width, height. For example, 0 0 100 50 is a 100 by
            // 50 box at the origin.
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, x, y, width, height);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorRe);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetRgbFillColor(Double r, Double g, Double b)
		{
			Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, r, g, b);
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorRG);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetRgbStrokeColor(Double r, Double g, Double b)
		{
			Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, r, g, b);
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorRGStar);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void CloseAndStrokePath()
		{
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorS);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void StrokePath()
		{
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorSStar);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetFillColor(Double[] color)
		{
			// The number of components must match the current fill colour space. The array is
			// written as is.
			Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, color);
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorSC);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetStrokeColor(Double[] color)
		{
			// The number of components must match the current stroke colour space.
			Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, color);
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorSCStar);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		/// <param name="color">The color components or null.</param>
		public void SetFillColorN(Double[] color)
		{
			this.SetFillColorN(color, null);
		}
		/// <summary>
        /// Adds content stream operator to content stream.
        /// </summary>
        /// <param name="pattern">The pattern to set as fill color.</param>
        public void SetFillColorN(PdfPattern pattern)
        {
            this.SetFillColorN(null, pattern);
        }
        /// <summary>
        /// Adds content stream operator to content stream.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <param name="pattern">The pattern.</param>
        public void SetFillColorN(Double[] color, PdfPattern pattern)
		{
			// Colour components are optional. A null array writes no numbers, so a pattern alone
			// can be selected.
			if (color != null)
            {
                Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, color);
            }

			// The pattern is registered in the page resources, and its returned resource name is
			// written after any components. Operands must come before the operator, which is
			// written last.
			if (pattern != null)
			{
				String name = this.m_graphics.Resources.AppendPattern(pattern);
				Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, name + "/");
			}

            // The operator is always written, even when both color and pattern are null. Callers
            // must pass whatever operands the current colour space expects.
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorSCN);
		}
		/// <summary>
        /// Adds content stream operator to content stream.
        /// </summary>
        /// <param name="color">The color.</param>
        public void SetStrokeColorN(Double[] color)
		{
			this.SetStrokeColorN(color, null);
		}
		/// <summary>
        /// Adds content stream operator to content stream.
        /// </summary>
        /// <param name="pattern">The pattern to set as stroke color.</param>
        public void SetStrokeColorN(PdfPattern pattern)
		{
			this.SetStrokeColorN(null, pattern);
		}
		/// <summary>
        /// Adds content stream operator to content stream.
        /// </summary>
        /// <param name="color">The color components or null.</param>
        public void SetStrokeColorN(Double[] color, PdfPattern pattern)
		{
			// This follows the same rules as SetFillColorN: components are optional, the pattern
			// name comes after them, and the operator is always written last.
			if (color != null)
            {
                Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, color);
            }

			if (pattern != null)
            {
                var name = this.m_graphics.Resources.AppendPattern(pattern);
                Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, name + "/");
            }

            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorSCNStar);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		/// <param name="sh"></param>
		public void ShowShading(PdfShading sh)
		{
			if (sh == null)
				throw new ArgumentNullException(nameof(sh));

			// The shading is registered as a resource, and the stream refers to it by name. A null
			// shading is rejected before registration.
			String name = this.m_graphics.Resources.AppendShading(sh);
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, name + "/sh");
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void MoveToStartOfNextTextLine()
		{
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorTStar);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetCharacterSpacing(Double characterSpacing)
		{
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, characterSpacing);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorTc);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void MoveTextPosition(Double tx, Double ty)
		{
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, tx, ty);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorTd);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void MoveTextPositionAndSetLeading(Double tx, Double ty)
		{
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, tx, ty);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorTD);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetTextFontAndSize(PdfFont font, Double size)
		{
			if (font == null)
				throw new ArgumentNullException(nameof(font));

			// The font must be registered first, because the text operator refers to it by
			// resource name. The name goes before the size, matching the operand order. For
			// example, size 12 writes the font name, then 12, then the operator.
			var fontName = this.m_graphics.Resources.AppendFont(font);
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, fontName + "/");

            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, size);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorTf);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void ShowText(PdfCosBinaryString text)
		{
			if (text == null)
				throw new ArgumentNullException(nameof(text));

			// A serialization context is created to write the string object directly into the page
			// stream, so the string's own encoding rules apply before the show-text operator.
			var ayncContext = new Features.Serializers.PdfCosSerializationContext(0, m_graphics.Internals.InternalStream, new Features.Serializers.PdfCosSerializationOptions(), false);
			text.Write(ayncContext, 0);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorTj);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void ShowTextArray(PdfCosArray textArray)
		{
			if (textArray == null)
				throw new ArgumentNullException(nameof(textArray));

			// The array is written as a single array operand, which is then followed by the
			// operator.
			var ayncContext = new Features.Serializers.PdfCosSerializationContext(0, m_graphics.Internals.InternalStream, new Features.Serializers.PdfCosSerializationOptions(), false);
			textArray.Write(ayncContext, 0);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorTJ);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetTextLeading(Double textLeading)
		{
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, textLeading);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorTL);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="c"></param>
		/// <param name="d"></param>
		/// <param name="e"></param>
		/// <param name="f"></param>
		public void SetTextMatrix(Double a, Double b, Double c, Double d, Double e, Double f)
		{
            // This has the same six-number layout as ConcatenateMatrix. It replaces the text
            // matrix rather than concatenating with the current matrix.
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, a, b, c, d, e, f);
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorTm);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetTextRendering(PdfTextRenderingMode textRenderingMode)
		{
            // The rendering mode is written as an integer through the long-parameter writer. The
            // enum values must match the operator's mode numbers.
            Operators.PdfContentStreamOperators.WriteOperatorLongParameters(this.m_graphics.Internals.InternalStream, (int)textRenderingMode);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorTr);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetTextRise(Double textRise)
		{
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, textRise);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorTs);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetWordSpacing(Double wordSpacing)
		{
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, wordSpacing);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorTw);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetTextHorizontalScaling(Double horizontalScaling)
		{
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, horizontalScaling);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorTz);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void VCurveTo(Double x2, Double y2, Double x3, Double y3)
		{
            // Only the second control point and the end point are given. The first control point
            // is the current point.
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, x2, y2, x3, y3);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorV);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void SetLineWidth(Double lineWidth)
		{
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, lineWidth);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorLineWidth);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		/// <param name="fillMode"></param>
		public void SetClipPath(PdfFillMode fillMode)
		{
			// The clip operator only marks the current path for clipping. A path-painting or
			// end-path operator must follow it for the clip to take effect.
			Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, (fillMode == PdfFillMode.NonZeroWinding) ? s_OperatorW : s_OperatorWStar);
		}
		/// <summary>
		/// Adds content stream operator to content stream.
		/// </summary>
		public void YCurveTo(Double x1, Double y1, Double x3, Double y3)
		{
            // Only the first control point and the end point are given. The end point also serves
            // as the second control point.
            Operators.PdfContentStreamOperators.WriteOperatorDoublesParameters(this.m_graphics.Internals.InternalStream, x1, y1, x3, y3);
            Operators.PdfContentStreamOperators.WriteOperator(this.m_graphics.Internals.InternalStream, s_OperatorY);
		}
		#endregion
	}
}
