/*
 * Applies content stream operators that set colour, colour space, the transformation matrix and
 * line width, cap and join to the current graphics state. Every other operator is passed to the
 * ViewOptions base class. When a text fragment is produced, PublishServer turns the current state
 * into the fragment's brush, pen or both, chosen by the text rendering mode. The two methods meet
 * only through the graphics state: operators handled here update the state on top of the stack,
 * and later fragments read from it.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Resources;

namespace MivaFen.Xamarin.Android
{
    internal class LineList : ViewOptions
    {
        public LineList(byte[] buffer) : base(buffer)
        {
        }

        internal LineList(PdfContentStreamContainer container, PdfGraphicsState state, int level, byte[] buffer) : base(container, state, level, buffer)
        {
        }

        /// <summary>
        /// Operators rejected by IsValidOperator are dropped without touching the state. Each
        /// handled operator edits the state on top of the stack in place, so the change lasts until
        /// that state is popped.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject>
objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (!this.IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            // Only the two colour-space branches read templateData, so the context must be a
            // TemplateEventArgs whenever those operators appear.
            TemplateEventArgs templateData = this.context as TemplateEventArgs;
            PdfGraphicsState state = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                this.HandleSetStrokeColorSpace(state, templateData.SplitXmlFile, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                this.HandleSetFillColorSpace(state, templateData.SplitXmlFile, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // Both the plain and the N form of the stroke colour operator reach this handler,
                // which receives only the numeric operands; the fill branch below works the same
                // way.
                this.HandleSetStrokeColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
            {
                this.HandleSetFillColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                this.HandleSetRgbStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                this.HandleSetRgbFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                this.HandleSetCmykStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.HandleSetCmykFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                this.HandleSetGrayStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.HandleSetGrayFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                this.HandleConcatenateMatrix(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                this.HandleSetLineCap(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(state, doubleOperands);
            }
            else
            {
                // Every operator not matched above goes to the base implementation, unchanged.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }

        }

        /// <summary>
        /// Fill modes (FillText, FillAndClipText and both fill-and-stroke modes) give the fragment
        /// a brush. Stroke modes (StrokeText, StrokeAndClipText and the same two fill-and-stroke
        /// modes) give it a pen, so fill-and-stroke text gets both. Any other mode, or a missing
        /// colour space or colour, leaves the fragment's brush and pen as they were.
        /// </summary>
        protected override void PublishServer(PdfTextFragment fragment, PdfGraphicsState state)
        {
            if (state.TextRenderingMode == PdfTextRenderingMode.FillText || state.TextRenderingMode == PdfTextRenderingMode.FillAndClipText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (state.FillColorSpace != null)
                {
                    if (state.FillColor != null)
                    {
                        // A Pattern colour space yields a pattern brush from the resolved colour
                        // cast to PdfPatternColor. Any other space yields a solid brush from the
                        // colour that SortResource returns.
                        if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            fragment.Brush = new PdfPatternBrush(state.FillColorSpace.SortResource(state.FillColor) as PdfPatternColor);
                        }
                        else
                        {
                            fragment.Brush = new PdfBrush(state.FillColorSpace.SortResource(state.FillColor));
                        }
                    }
                }
            }

            if (state.TextRenderingMode == PdfTextRenderingMode.StrokeText || state.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (state.StrokeColorSpace != null)
                {
                    if (state.StrokeColor != null)
                    {
                        if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // The pen width is the state's current line width, as last set through
                            // the SetLineWidth branch.
                            fragment.Pen = new PdfPatternPen(state.StrokeColorSpace.SortResource(state.StrokeColor) as PdfPatternColor, state.LineWidth);
                        }
                        else
                        {
                            fragment.Pen = new PdfPen(state.StrokeColorSpace.SortResource(state.StrokeColor), state.LineWidth);
                        }
                        // Cap and join are copied from the state only when a pen is created, for
                        // either kind of pen.
                        fragment.Pen.LineCap = state.LineCap;
                        fragment.Pen.LineJoin = state.LineJoin;
                    }
                }
            }


        }
    }
}
