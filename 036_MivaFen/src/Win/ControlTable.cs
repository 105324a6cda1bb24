/*
 * Applies PDF content-stream operators that set color spaces, colors, the transformation matrix
 * and line width, cap and join to the graphics state at the top of the stack, and hands every
 * other operator to the base resolver. Text fragments later pick up these values through
 * NavigateActivator, which builds a brush and a pen from the fill and stroke settings that the
 * current text rendering mode uses. Operator handling must therefore run before text is resolved
 * for those values to reach the fragments.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Win
{
	class ControlTable : PluginResolver
	{
		#region Constructor
		public ControlTable(byte[] contentData)
			: base(contentData)
		{
		}

		internal ControlTable(PdfContentStreamContainer container, PdfGraphicsState initialGraphicsState, int depth, byte[] contentData)
			: base(container, initialGraphicsState, depth, contentData)
		{
		}
		#endregion

		#region Operator handling
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Operators that fail validation are dropped silently, so the graphics state is left
			// exactly as it was.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				return;
			}

			// The invoker's SaveToolbox is needed only by the two color-space branches.
			RegistryInvoker invoker = context as RegistryInvoker;
			// Each handler receives the state on top of the stack without removing it.
			PdfGraphicsState graphicsStateValue = graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// The color-space operand is taken as a name object, and it becomes null when the
				// first object operand is not a name.
				HandleSetStrokeColorSpace(graphicsStateValue, invoker.SaveToolbox, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(graphicsStateValue, invoker.SaveToolbox, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// The plain and N forms of the stroke color operator share one handler, which
				// receives only the numeric operands.
				HandleSetStrokeColor(graphicsStateValue, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
			{
				HandleSetFillColor(graphicsStateValue, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(graphicsStateValue, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(graphicsStateValue, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(graphicsStateValue, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(graphicsStateValue, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(graphicsStateValue, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(graphicsStateValue, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(graphicsStateValue, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(graphicsStateValue, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(graphicsStateValue, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(graphicsStateValue, doubleOperands);
			}
			else
			{
				// Any operator not listed above goes to the base class unchanged.
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Sets the fragment's brush, pen or both from the graphics state, based on the rendering
		/// mode.
		/// </summary>
		protected override void NavigateActivator(PdfTextFragment textFragment, PdfGraphicsState state)
		{
			// These four modes paint the glyph interior, so they need a brush.
			if (state.TextRenderingMode == PdfTextRenderingMode.FillText || state.TextRenderingMode == PdfTextRenderingMode.FillAndClipText ||
				state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				// If either the color space or the color is missing, the fragment's Brush is not
				// assigned here.
				if (state.FillColorSpace != null && state.FillColor != null)
				{
					if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						// A Pattern color space produces a pattern brush, using the converted
						// color cast to PdfPatternColor.
						textFragment.Brush = new PdfPatternBrush(state.FillColorSpace.SaveToolbox(state.FillColor) as PdfPatternColor);
					}
					else
					{
						textFragment.Brush = new PdfBrush(state.FillColorSpace.SaveToolbox(state.FillColor));
					}
				}
			}

			// The FillStroke modes match both this test and the fill test, so FillStrokeText gets
			// both a brush and a pen.
			if (state.TextRenderingMode == PdfTextRenderingMode.StrokeText || state.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText ||
				state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				if (state.StrokeColorSpace != null && state.StrokeColor != null)
				{
					if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						// The pen width comes from the state's current line width.
						textFragment.Pen = new PdfPatternPen(state.StrokeColorSpace.SaveToolbox(state.StrokeColor) as PdfPatternColor, state.LineWidth);
					}
					else
					{
						textFragment.Pen = new PdfPen(state.StrokeColorSpace.SaveToolbox(state.StrokeColor), state.LineWidth);
					}

					// Line cap and join are copied after creating either kind of pen, so pattern
					// and plain pens both carry them.
					textFragment.Pen.LineCap = state.LineCap;
					textFragment.Pen.LineJoin = state.LineJoin;
				}
			}
		}
		#endregion
	}
}
