/*
 * Extends MenuItemSerializer to track color, transformation and line style operators in the
 * graphics state, and to give each text fragment a brush or pen from that state. HandleOperator
 * skips operators that fail IsValidOperator. It applies the recognized ones to the state on top of
 * the stack and passes every other operator to the base class. JoinBitmap then turns the current
 * text rendering mode and colors into drawing tools for the fragment.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Core.Cos;

using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
	internal class ImageType : MenuItemSerializer
	{
		public ImageType(byte[] activeOptions) : base (activeOptions)
		{
		}

		internal ImageType(PdfContentStreamContainer activeOptions, PdfGraphicsState parentFilter, int messageCount, byte[] cancelID) : base (activeOptions, parentFilter, messageCount, cancelID)
		{
		}

		#region Public methods
		public override void HandleOperator(PdfContentStreamOperatorType op, double [] doubleOperands, List <PdfCosObject> objectOperands, HashSet <PdfCosDictionary> ancestors)
		{
			if (IsValidOperator(op, doubleOperands, objectOperands) == false)
			{
				return;
			}

			// Color space names are looked up in the resource dictionary held by the shared
			// context, so context is expected to be a CommandInfo here.
			var info = context as CommandInfo;

			// Peek reads the top state without removing it, so the save and restore nesting of the
			// stack is left as it is.
			var graphicsState = this.graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				HandleSetStrokeColorSpace(graphicsState, info.ClearMenu, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(graphicsState, info.ClearMenu, objectOperands[0] as PdfCosName);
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
				// Every operator not matched above goes to the base class with its operands
				// unchanged.
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
		}
		#endregion

		#region Non-public methods
		/// <summary>
		/// The fill modes (fill, fill and clip, fill and stroke, fill, stroke and clip) set a
		/// brush, and the stroke modes set a pen. The two fill-and-stroke modes therefore get both,
		/// and any other mode leaves the fragment untouched.
		/// </summary>
		protected override void JoinBitmap(MivaFen.Content.PdfTextFragment fragment, PdfGraphicsState state)
		{
			if (state.TextRenderingMode == PdfTextRenderingMode.FillText || 
				state.TextRenderingMode == PdfTextRenderingMode.FillAndClipText || 
				state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || 
				state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				// Without both a color space and a color, no brush is made and the fragment keeps
				// whatever brush it already had.
				if (state.FillColorSpace != null && state.FillColor != null)
				{
					// A pattern space resolves the color to a pattern color and wraps it in a
					// pattern brush, while any other space uses a plain brush.
					if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						fragment.Brush = new PdfPatternBrush(state.FillColorSpace.AddStub(state.FillColor) as PdfPatternColor);
					}
					else
					{
						fragment.Brush = new PdfBrush(state.FillColorSpace.AddStub(state.FillColor));
					}
				}
			}

			if (state.TextRenderingMode == PdfTextRenderingMode.StrokeText || 
				state.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText ||
				state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
				state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
			{
				if (state.StrokeColorSpace != null)
				{
					// Width, cap and join are taken from the state at the moment the fragment is
					// joined. For example, after a 2 w operator the pen is 2 units wide.
					if (state.StrokeColor != null)
					{
						if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							fragment.Pen = new PdfPatternPen(state.StrokeColorSpace.AddStub(state.StrokeColor) as PdfPatternColor, state.LineWidth);
						}
						else
						{
							fragment.Pen = new PdfPen(state.StrokeColorSpace.AddStub(state.StrokeColor), state.LineWidth);
						}
						fragment.Pen.LineCap = state.LineCap;
						fragment.Pen.LineJoin = state.LineJoin;
					}
				}
			}
		}
		#endregion
	}
}
