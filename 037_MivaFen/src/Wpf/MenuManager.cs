/*
 * Intercepts color space, color, matrix, line width, cap and join operators and applies each one
 * to the graphics state on top of the stack, passing every other operator to FormCollection.
 * CloneDeployment later turns that state's fill and stroke settings into a brush and pen on a text
 * fragment, according to the text rendering mode.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using System.Windows.Media;
using System.Windows;
using System.Windows.Ink;
using MivaFen.Graphics.Text;
using MivaFen.Wpf.ContentFormatting;
using MivaFen.Content;

namespace MivaFen.Wpf
{
	internal class MenuManager : FormCollection
	{
		public MenuManager(byte[] content) : base(content)
		{
		}

		internal MenuManager(PdfContentStreamContainer container, PdfGraphicsState initialGraphicsState, int index, byte[] content)
			: base(container, initialGraphicsState, index, content)
		{
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{

			// Operators that fail validation are dropped here, before the context cast or any
			// state access.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				return;
			}

			// The color space branches read the page resource dictionary through this context.
			AddinSet resourcesContext = context as AddinSet;
			// Peek changes the current state in place without pushing, so each setting lasts until
			// the state is popped or overwritten.
			PdfGraphicsState graphicsState = this.graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// The operand is passed as a name, and a non-name operand arrives as null.
				HandleSetStrokeColorSpace(graphicsState, resourcesContext.PublishFunction, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(graphicsState, resourcesContext.PublishFunction, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				HandleSetStrokeColor(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
			{
				HandleSetFillColor(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(graphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(graphicsState, doubleOperands);
			}
			else
			{
                // Every operator not matched above, including text and painting ones, is left to
                // the base class.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
		}

		/// <summary>
		/// Fill modes set the brush and stroke modes set the pen. FillStrokeText and
		/// FillStrokeAndClipText appear in both lists, so they set both. Modes not listed leave the
		/// fragment's brush and pen unchanged.
		/// </summary>
		protected override void CloneDeployment(PdfTextFragment fragment, PdfGraphicsState state)
		{
			if (state.TextRenderingMode == PdfTextRenderingMode.FillText ||
					state.TextRenderingMode == PdfTextRenderingMode.FillAndClipText ||
					state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
					state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				// If either the color space or the color has not been set, the fragment keeps
				// whatever brush it already had.
				if (state.FillColorSpace != null && state.FillColor != null)
				{
					// For a pattern space the converted color is cast with as, so a result that is
					// not a PdfPatternColor is passed on as null.
					if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						fragment.Brush = new PdfPatternBrush((state.FillColorSpace.PublishFunction(state.FillColor)) as PdfPatternColor);
					}
					else
					{
						fragment.Brush = new PdfBrush(state.FillColorSpace.PublishFunction(state.FillColor));
					}
				}
			}

			if (state.TextRenderingMode == PdfTextRenderingMode.StrokeText ||
				state.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText ||
					state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
					state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				if (state.StrokeColorSpace != null && state.StrokeColor != null)
				{
					if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						// The pen width is taken from the state's line width at the moment the
						// fragment is styled.
						fragment.Pen = new PdfPatternPen((state.StrokeColorSpace.PublishFunction(state.StrokeColor)) as PdfPatternColor, state.LineWidth);
					}
					else
					{
						fragment.Pen = new PdfPen(state.StrokeColorSpace.PublishFunction(state.StrokeColor), state.LineWidth);
					}

					// Cap and join are copied only when a pen is created here, so they match the
					// same state as the color.
					fragment.Pen.LineCap = state.LineCap;
					fragment.Pen.LineJoin = state.LineJoin;
				}
			}
		}
	}
}
