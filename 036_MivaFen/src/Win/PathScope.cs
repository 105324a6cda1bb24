/*
 * Extends the base designer to handle the content-stream operators that set colour spaces,
 * colours, the transformation matrix, and line width, cap and join. Each one is applied to the
 * graphics state on top of the stack, and every other operator goes to the base handler.
 * RegisterDrive reads the fill and stroke fields of a graphics state and gives a text fragment a
 * brush, a pen or both, chosen by its text rendering mode.
 */
using System;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using System.Collections.Generic;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
	internal class PathScope : XmlFileDesigner
	{
		/// <summary>
		/// Both constructors only forward their arguments to the base class.
		/// </summary>
		public PathScope(byte[] dataSet) : base(dataSet)
		{
		}

		internal PathScope(PdfContentStreamContainer dataSet, PdfGraphicsState keywordsList, int lineList, byte[] valuesHandle) : base(dataSet, keywordsList, lineList, valuesHandle)
		{
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Operators that fail validation are dropped without changing any state.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				return;
			}

			// Colour-space operators need the context to be a PackageDesigner, because its
			// OrderComponent is read without a null check.
			var ixDesignerWin = context as PackageDesigner;

			// Peek leaves the state on the stack, so each handler below changes the current state
			// in place.
			PdfGraphicsState ixGraphicsState = graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// A first operand that is not a PdfCosName reaches the handler as null.
				HandleSetStrokeColorSpace(ixGraphicsState, ixDesignerWin.OrderComponent, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(ixGraphicsState, ixDesignerWin.OrderComponent, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				HandleSetStrokeColor(ixGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
			{
				HandleSetFillColor(ixGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(ixGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(ixGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(ixGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(ixGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(ixGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(ixGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(ixGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(ixGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(ixGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(ixGraphicsState, doubleOperands);
			}
			else
			{
				// Any operator not matched above is handled by the base class.
				base.HandleOperator(op, doubleOperands, objectOperands);
			}
		}

		protected override void RegisterDrive(PdfTextFragment dataSet, PdfGraphicsState keywordsList)
		{
			// Only the four fill modes set a brush. FillStrokeText and FillStrokeAndClipText also
			// pass the stroke test below, so they get both a brush and a pen, while any other mode
			// leaves Brush and Pen as they were.
			if (keywordsList.TextRenderingMode == PdfTextRenderingMode.FillText
				|| keywordsList.TextRenderingMode == PdfTextRenderingMode.FillAndClipText
				|| keywordsList.TextRenderingMode == PdfTextRenderingMode.FillStrokeText
				|| keywordsList.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				// A missing colour space or colour leaves the fragment's brush unchanged.
				if (keywordsList.FillColorSpace != null)
				{
					if (keywordsList.FillColor != null)
					{
						// For a pattern space the converted colour is cast with as, so a result
						// that is not a PdfPatternColor reaches PdfPatternBrush as null.
						if (keywordsList.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							dataSet.Brush = new PdfPatternBrush(keywordsList.FillColorSpace.OrderComponent(keywordsList.FillColor) as PdfPatternColor);
						}
						else
						{
							dataSet.Brush = new PdfBrush(keywordsList.FillColorSpace.OrderComponent(keywordsList.FillColor));
						}
					}
				}
			}

			if (keywordsList.TextRenderingMode == PdfTextRenderingMode.StrokeText
				|| keywordsList.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText
				|| keywordsList.TextRenderingMode == PdfTextRenderingMode.FillStrokeText
				|| keywordsList.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				if (keywordsList.StrokeColorSpace != null && keywordsList.StrokeColor != null)
				{
					if (keywordsList.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						dataSet.Pen = new PdfPatternPen(keywordsList.StrokeColorSpace.OrderComponent(keywordsList.StrokeColor) as PdfPatternColor, keywordsList.LineWidth);
					}
					else
					{
						// Pen width comes from the state's line width, and cap and join are copied
						// only when a pen is made.
						dataSet.Pen = new PdfPen(keywordsList.StrokeColorSpace.OrderComponent(keywordsList.StrokeColor), keywordsList.LineWidth);
					}

					dataSet.Pen.LineCap = keywordsList.LineCap;
					dataSet.Pen.LineJoin = keywordsList.LineJoin;
				}
			}
		}
	}
}
