/*
 * Extracts text from a content stream as fragments that also carry the fill brush and stroke pen
 * in effect when each fragment was drawn. Color space, color, matrix and line-style operators
 * update the top graphics state here. Every other operator falls through to the base parser, which
 * builds each fragment and then calls OnFragmentExtracted, where this class reads that state. The
 * base parser also uses this class for nested form XObjects, so text inside forms is styled the
 * same way.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.NetCore
{
    internal class StyledTextExtractionParser : TextExtractionParser
    {
        public StyledTextExtractionParser()
        {
        }

        /// <summary>
        /// Starts from a given graphics state. The base parser's form handling uses this to parse a
        /// form XObject with the caller's state, with any form /Matrix already applied.
        /// </summary>
        internal StyledTextExtractionParser(PdfGraphicsState state) : base(state)
        {
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands,
            List<PdfCosObject> objectOperands)
        {
            // Operators whose operands fail validation are dropped here, so neither this class nor
            // the base parser sees them.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            TextExtractionContext textContext = context as TextExtractionContext;
            // Every change below goes to the top state, so a q/Q pair handled by the base parser
            // saves and restores colors and line styles along with the text state.
            PdfGraphicsState textState = graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // A first operand that is not a name is passed on as null.
                HandleSetStrokeColorSpace(textState, textContext.Resources, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(textState, textContext.Resources, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor ||
                     op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                HandleSetStrokeColor(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor ||
                     op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // cm is handled here and not passed on; the base parser's own cm branch calls the
                // same handler, so the effect is the same.
                HandleConcatenateMatrix(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(textState, doubleOperands);
            }
            else
            {
                // Text, font, q/Q, XObject and all other operators go to the base parser, which
                // creates fragments and calls back into OnFragmentExtracted below.
                base.HandleOperator(op, doubleOperands, objectOperands);
            }
        }

        /// <summary>
        /// This method is invoked for each extracted text fragment.
        /// </summary>
        /// <param name="fragment">The text fragment.</param>
        /// <param name="state">The graphic state.</param>
        protected override void OnFragmentExtracted(PdfTextFragment fragment, PdfGraphicsState state)
        {
            // Modes that fill get a brush. The stroke test below is separate, so the two
            // fill-and-stroke modes get both a brush and a pen, and any mode named in neither test
            // gets neither.
            if (state.TextRenderingMode == PdfTextRenderingMode.FillText
                || state.TextRenderingMode == PdfTextRenderingMode.FillAndClipText
                || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText
                || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                // If either the color space or the color is missing, Brush keeps whatever value
                // the fragment already had.
                if (state.FillColorSpace != null && state.FillColor != null)
                {
                    // A pattern color space gives a pattern color, which is wrapped in a pattern
                    // brush. Any other space gives a plain color brush.
                    if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        fragment.Brush =
                            new PdfPatternBrush(state.FillColorSpace.CreateColor(state.FillColor) as
                                PdfPatternColor);
                    }
                    else
                    {
                        fragment.Brush = new PdfBrush(state.FillColorSpace.CreateColor(
                            state.FillColor));
                    }
                }
            }

            if (state.TextRenderingMode == PdfTextRenderingMode.StrokeText
                || state.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText
                || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText
                || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (state.StrokeColorSpace != null && state.StrokeColor != null)
                {
                    // Same split as for the brush. The pen width is the state's LineWidth as set
                    // by the w operator, and it is not scaled here.
                    if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        fragment.Pen =
                            new PdfPatternPen(
                                state.StrokeColorSpace.CreateColor(state.StrokeColor) as PdfPatternColor,
                                state.LineWidth);
                    }
                    else
                    {
                        fragment.Pen =
                            new PdfPen(state.StrokeColorSpace.CreateColor(state.StrokeColor),
                                state.LineWidth);
                    }

                    // Cap and join are copied onto whichever of the two pen types was created.
                    fragment.Pen.LineCap = state.LineCap;
                    fragment.Pen.LineJoin = state.LineJoin;
                }
            }
        }
    }
}
