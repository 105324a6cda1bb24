/*
 * Processes content stream operators while keeping color and line style for extracted text.
 * HandleOperator applies color-space, color, matrix and line-style operators to the graphics state
 * on top of the stack and hands every other operator to the base class. CleanCommand turns that
 * state into a brush and/or pen on a text fragment according to the text rendering mode.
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
	internal class FormInfo : AddinToken
	{
		public FormInfo(byte[] content)
			: base(content)
		{
		}
		internal FormInfo(PdfContentStreamContainer container, PdfGraphicsState initialState, int level, byte[] content)
			: base(container, initialState, level, content)
		{
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Operators whose operands fail validation are dropped without changing any state.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				return;
			}
			// The color-space branches read IncreaseAspect from this cast, so they need context to
			// be a StoreList; the other branches do not use it.
			StoreList textContext = context as StoreList;
			// Peek, not Pop: the handlers change the current state in place and it stays on the
			// stack.
			PdfGraphicsState state = graphicsState.Peek();
			if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// The first object operand is passed as a PdfCosName; any other object type
				// arrives as null.
				HandleSetStrokeColorSpace(state, textContext.IncreaseAspect, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(state, textContext.IncreaseAspect, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				HandleSetStrokeColor(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
			{
				HandleSetFillColor(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(state, doubleOperands);
			}
			else
			{
				base.HandleOperator(op, doubleOperands, objectOperands);
			}
		}

		protected override void CleanCommand(PdfTextFragment fragment, PdfGraphicsState state)
		{
			// Fill modes, including the combined fill-and-stroke ones, get a brush from the fill
			// color space and color.
			if (state.TextRenderingMode == PdfTextRenderingMode.FillText || state.TextRenderingMode == PdfTextRenderingMode.FillAndClipText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
				state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				// If either the space or the color is missing, fragment.Brush is left as it was.
				if (state.FillColorSpace != null)
				{
					if (state.FillColor != null)
					{
						if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// Pattern spaces yield a pattern brush; ReplaceDialog's result is cast
							// with as, so a non-pattern result gives null.
							fragment.Brush = new PdfPatternBrush(state.FillColorSpace.ReplaceDialog(state.FillColor) as PdfPatternColor);
						}
						else
						{
							fragment.Brush = new PdfBrush(state.FillColorSpace.ReplaceDialog(state.FillColor));
						}
					}
				}
			}
			// Tested separately from the fill modes, so FillStrokeText and FillStrokeAndClipText
			// set both a brush and a pen.
			if (state.TextRenderingMode == PdfTextRenderingMode.StrokeText || state.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
				state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				if (state.StrokeColorSpace != null)
				{
					if (state.StrokeColor != null)
					{
						if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							fragment.Pen = new PdfPatternPen(state.StrokeColorSpace.ReplaceDialog(state.StrokeColor) as PdfPatternColor, state.LineWidth);
						}
						else
						{
							fragment.Pen = new PdfPen(state.StrokeColorSpace.ReplaceDialog(state.StrokeColor), state.LineWidth);
						}
						// Cap and join are copied after either pen type is built, so both kinds
						// carry the state's line style.
						fragment.Pen.LineCap = state.LineCap;
						fragment.Pen.LineJoin = state.LineJoin;
					}
				}
			}
		}
	}
}
