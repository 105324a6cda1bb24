/*
 * Extends the content-stream processor so that operators setting colour spaces, colours, the
 * transformation matrix, and line width, cap and join are applied to the graphics state on top of
 * the stack as they are read. Each text fragment then gets a brush and a pen built from that
 * state. Colour-space names are looked up in the resource dictionary held by the TreeNodeSet
 * context. Any operator not handled here goes to the base class.
 */
using System;
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class FormFactory : DatabaseManager
	{
		public FormFactory(byte[] nodeInitialized) : base(nodeInitialized)
		{
		}

		internal FormFactory(PdfContentStreamContainer nodeInitialized, PdfGraphicsState nextData, int childId, byte[] sessionLength) : base(nodeInitialized, nextData, childId, sessionLength)
		{
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// An operator that fails validation is dropped silently. No handler runs, so the
			// graphics state stays as it was.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				return;
			}
			// The colour-space branches read ChangeResource from this context to find the named
			// colour space given as the first object operand.
			TreeNodeSet nodeSet = context as TreeNodeSet;
			// Peek leaves the state on the stack, so every handler below receives the current top
			// state.
			PdfGraphicsState state = graphicsState.Peek();
			if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				HandleSetStrokeColorSpace(state, nodeSet.ChangeResource, objectOperands[0] as PdfCosName);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(state, nodeSet.ChangeResource, objectOperands[0] as PdfCosName);
				return;
			}
			// The plain and N variants share one handler, and that handler is given only the
			// numeric operands. The object operands are not passed on.
			if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				HandleSetStrokeColor(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
			{
				HandleSetFillColor(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(state, doubleOperands);
				return;
			}
			// Every operator type not matched above falls through to the base implementation with
			// its operands unchanged.
			base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
		}

		/// <summary>
		/// Sets the fragment's Brush and Pen from the text rendering mode. Fill modes set only the
		/// brush and stroke modes only the pen. The two FillStroke modes pass both tests and set
		/// both. A mode outside these lists leaves both untouched.
		/// </summary>
		protected override void UnregisterDevice(PdfTextFragment nodeInitialized, PdfGraphicsState nextData)
		{
			if (nextData.TextRenderingMode == PdfTextRenderingMode.FillText || nextData.TextRenderingMode == PdfTextRenderingMode.FillAndClipText || nextData.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || nextData.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				// If no colour space or colour has been chosen yet, no brush is assigned and the
				// fragment keeps its previous Brush.
				if (nextData.FillColorSpace != null && nextData.FillColor != null)
				{
					// A Pattern colour space converts the colour to a PdfPatternColor, which goes
					// into a pattern brush. Any other space gives a plain colour for a PdfBrush.
					if (nextData.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						nodeInitialized.Brush = new PdfPatternBrush(nextData.FillColorSpace.FreeAddin(nextData.FillColor) as PdfPatternColor);
					}
					else
					{
						nodeInitialized.Brush = new PdfBrush(nextData.FillColorSpace.FreeAddin(nextData.FillColor));
					}
				}
			}
			if (nextData.TextRenderingMode == PdfTextRenderingMode.StrokeText || nextData.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText || nextData.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || nextData.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				if (nextData.StrokeColorSpace != null && nextData.StrokeColor != null)
				{
					if (nextData.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						// The pen width is the current line width, so a line-width operator before
						// the text changes the stroke thickness.
						nodeInitialized.Pen = new PdfPatternPen(nextData.StrokeColorSpace.FreeAddin(nextData.StrokeColor) as PdfPatternColor, nextData.LineWidth);
					}
					else
					{
						nodeInitialized.Pen = new PdfPen(nextData.StrokeColorSpace.FreeAddin(nextData.StrokeColor), nextData.LineWidth);
					}
					// Cap and join are copied after either kind of pen is built, so both pen types
					// carry them.
					nodeInitialized.Pen.LineCap = nextData.LineCap;
					nodeInitialized.Pen.LineJoin = nextData.LineJoin;
				}
			}
		}
	}
}
