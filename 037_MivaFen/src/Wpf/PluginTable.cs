/*
 * Interprets content-stream operators. The colour, colour-space, matrix and line-style operators
 * are applied to the graphics state on top of the stack, and every other operator goes to the base
 * TextFileSet. When DisposeXmlFile is called for a text fragment, it turns that state's fill and
 * stroke settings into a Brush and a Pen according to the text rendering mode. The context is
 * expected to be a StreamStack, and its PrintDeployment dictionary is passed to the two
 * colour-space handlers.
 */
namespace MivaFen.Wpf
{
	using System.Collections.Generic;
	using MivaFen.Content;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Operators;
	using MivaFen.Graphics.Text;

	internal class PluginTable : TextFileSet
	{
		/// <summary>
		/// Both constructors only forward to the base, and the class adds no state of its own.
		/// </summary>
		public PluginTable (byte [] urlList)
			: base (urlList) { }

		internal PluginTable (PdfContentStreamContainer urlList, PdfGraphicsState colorHeader, int propStoreAvailable, byte [] nodeCount)
			: base (urlList, colorHeader, propStoreAvailable, nodeCount) { }

		public override void HandleOperator (PdfContentStreamOperatorType op, double [] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// An operator that fails IsValidOperator is dropped silently, so neither the handlers
			// below nor the base handler ever see it.
			if (!IsValidOperator (op, doubleOperands, objectOperands)) {
				return;
			}

			// The as-cast yields null for any other context type, and only the two colour-space
			// branches dereference it.
			var streamStack = this.context as StreamStack;
			// Peek reads the current state without popping it, so each handler changes that state
			// object in place and later operators see the change.
			var state = this.graphicsState.Peek ();

			if (op == PdfContentStreamOperatorType.SetStrokeColorSpace) {
				HandleSetStrokeColorSpace (state, streamStack.PrintDeployment, objectOperands [0] as PdfCosName);
			} else if (op == PdfContentStreamOperatorType.SetFillColorSpace) {
				HandleSetFillColorSpace (state, streamStack.PrintDeployment, objectOperands [0] as PdfCosName);
			} else if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN) {
				HandleSetStrokeColor (state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN) {
				HandleSetFillColor (state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetRgbStroke) {
				HandleSetRgbStroke (state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetRgbFill) {
				HandleSetRgbFill (state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetCmykStroke) {
				HandleSetCmykStroke (state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetCmykFill) {
				HandleSetCmykFill (state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetGrayStroke) {
				HandleSetGrayStroke (state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetGrayFill) {
				HandleSetGrayFill (state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.ConcatenateMatrix) {
				HandleConcatenateMatrix (state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetLineWidth) {
				HandleSetLineWidth (state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetLineCap) {
				HandleSetLineCap (state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetLineJoin) {
				HandleSetLineJoin (state, doubleOperands);
			} else {
				base.HandleOperator (op, doubleOperands, objectOperands, ancestors);
			}
		}

		/// <summary>
		/// Sets Brush when the rendering mode fills and Pen when it strokes. The two
		/// fill-and-stroke modes set both, and any other mode sets neither, which leaves the
		/// fragment's existing values alone.
		/// </summary>
		protected override void DisposeXmlFile (PdfTextFragment urlList, PdfGraphicsState colorHeader)
		{

			if (colorHeader.TextRenderingMode == PdfTextRenderingMode.FillText ||
				colorHeader.TextRenderingMode == PdfTextRenderingMode.FillAndClipText ||
				colorHeader.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
				colorHeader.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText) {

				// A missing colour space or colour leaves Brush untouched rather than clearing it.
				if (colorHeader.FillColorSpace != null) {
					if (colorHeader.FillColor != null) {
						// A pattern colour space needs a pattern brush, so the converted colour is
						// cast to PdfPatternColor for it.
						if (colorHeader.FillColorSpace.Type == PdfColorSpaceType.Pattern) {
							urlList.Brush = new PdfPatternBrush (colorHeader.FillColorSpace.PrintDeployment (colorHeader.FillColor) as PdfPatternColor);
						} else {
							urlList.Brush = new PdfBrush (colorHeader.FillColorSpace.PrintDeployment (colorHeader.FillColor));
						}
					}
				}
			}

			if (colorHeader.TextRenderingMode == PdfTextRenderingMode.StrokeText ||
				colorHeader.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText ||
				colorHeader.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
				colorHeader.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText) {

				if (colorHeader.StrokeColorSpace != null) {
					if (colorHeader.StrokeColor != null) {
						if (colorHeader.StrokeColorSpace.Type == PdfColorSpaceType.Pattern) {
							urlList.Pen = new PdfPatternPen (colorHeader.StrokeColorSpace.PrintDeployment (colorHeader.StrokeColor) as PdfPatternColor, colorHeader.LineWidth);
						} else {
							urlList.Pen = new PdfPen (colorHeader.StrokeColorSpace.PrintDeployment (colorHeader.StrokeColor), colorHeader.LineWidth);
						}
						// Cap and join are copied from the state after construction and apply to
						// both pen kinds.
						urlList.Pen.LineCap = colorHeader.LineCap;
						urlList.Pen.LineJoin = colorHeader.LineJoin;
					}
				}
			}
		}
	}
}
