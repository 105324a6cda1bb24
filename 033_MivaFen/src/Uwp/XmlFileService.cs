/*
 * Content stream operator handler that applies colour, colour-space, transformation-matrix and
 * line-style operators to the current graphics state and hands every other operator to its base
 * class. Colour-space names are resolved against the resource dictionary of the ConnectionSet
 * context. When a text fragment is produced, CloneDrive turns the state's text rendering mode and
 * colours into a brush, a pen, both or neither on that fragment.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Functions;
using MivaFen.Graphics;
using MivaFen.Graphics.Images;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Core.Encodings;
using MivaFen.Content;

namespace MivaFen.Uwp
{
    internal class XmlFileService : DialogEditor
    {
        public XmlFileService(byte[] content)
            : base(content)
        {
        }

        internal XmlFileService(PdfContentStreamContainer container, PdfGraphicsState state, int level, byte[] content)
            : base(container, state, level, content)
        {
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Operators that fail validation are skipped silently, so no handler below ever sees
            // malformed operands.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            ConnectionSet context = this.context as ConnectionSet;
            // Peek rather than Pop: every handler below changes the top graphics state in place,
            // leaving the stack depth to the save/restore handling elsewhere.
            PdfGraphicsState graphicsState = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The colour space is named by the first object operand and looked up in the
                // current resources; a non-name operand arrives here as null.
                HandleSetStrokeColorSpace(graphicsState, context.UncheckAssembly, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(graphicsState, context.UncheckAssembly, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // The plain and N forms share one handler, which takes the components from the
                // numeric operands.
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
                // Anything not matched above, such as path, text or XObject operators, keeps the
                // base class behaviour.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
        }

        /// <summary>
        /// Decides how a text fragment is painted: fill modes set Brush, stroke modes set Pen, and
        /// the fill-and-stroke modes pass both checks and set both.
        /// </summary>
        protected override void CloneDrive(PdfTextFragment fragment, PdfGraphicsState state)
        {
            // For example FillStrokeText satisfies this test and the stroke test below, while a
            // clip-only or invisible mode satisfies neither and leaves the fragment unpainted.
            if (state.TextRenderingMode == PdfTextRenderingMode.FillText ||
                state.TextRenderingMode == PdfTextRenderingMode.FillAndClipText ||
                state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
                state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                // Nothing is assigned unless both the colour space and a colour are present, so
                // the fragment keeps whatever brush it already had.
                if (state.FillColorSpace != null)
                {
                    if (state.FillColor != null)
                    {
                        if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // For pattern spaces the converted colour is cast to PdfPatternColor
                            // so the brush paints with the pattern; any other result of the cast
                            // is null.
                            fragment.Brush = new PdfPatternBrush((state.FillColorSpace.RebuildAssembly(state.FillColor)) as PdfPatternColor);
                        }
                        else
                        {
                            fragment.Brush = new PdfBrush(state.FillColorSpace.RebuildAssembly(state.FillColor));
                        }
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
                    if (state.StrokeColor != null)
                    {
                        if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // The pen width comes from the graphics state's current line width,
                            // the same value SetLineWidth updates above.
                            fragment.Pen = new PdfPatternPen((state.StrokeColorSpace.RebuildAssembly(state.StrokeColor)) as PdfPatternColor, state.LineWidth);
                        }
                        else
                        {
                            fragment.Pen = new PdfPen(state.StrokeColorSpace.RebuildAssembly(state.StrokeColor), state.LineWidth);
                        }

                        // Cap and join are copied after the pen is built, so both pattern and
                        // plain pens follow the current line style.
                        fragment.Pen.LineCap = state.LineCap;
                        fragment.Pen.LineJoin = state.LineJoin;
                    }
                }
            }
        }
    }
}
