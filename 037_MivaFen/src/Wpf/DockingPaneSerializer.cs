/*
 * Interprets content-stream operators that set colour, transformation and line style on the
 * current graphics state, and turns that state into the brush and pen of text fragments.
 * HandleOperator first checks the operands, then routes each recognised operator to a handler that
 * receives the state at the top of the graphicsState stack. Any other operator goes to the base
 * class. ResolvePath later reads the same kind of state, so the fill and stroke colours, line
 * width, cap and join set through HandleOperator decide how a text fragment is painted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Functions;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivozaDrawing = MivaFen.Graphics;

namespace MivaFen.Wpf
{
    internal class DockingPaneSerializer : TemplateSettings
    {
        public DockingPaneSerializer(byte[] valuesEnabled)
            : base(valuesEnabled)
        {
        }
        internal DockingPaneSerializer(PdfContentStreamContainer valuesEnabled, MivozaDrawing.PdfGraphicsState optionsCollection, int currentMessage, byte[] currentLog) : base(valuesEnabled, optionsCollection, currentMessage, currentLog)
        {
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Operators that fail this check are dropped before any state is read or changed.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            var wpfContainer = context as MenuItemStream;
            // Peek reads the top state without removing it, and every branch below passes this one
            // state to its handler.
            var graphicsState = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // Colour-space operators take the space name from the first object operand and
                // also pass the context's DetachDomain. The numeric colour operators below use
                // only the double operands.
                HandleSetStrokeColorSpace(graphicsState, wpfContainer.DetachDomain, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(graphicsState, wpfContainer.DetachDomain, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // The plain and N forms of the stroke colour operator share one handler, and so do
                // the two fill forms below.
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
                // Every operator not matched above, along with its ancestors set, is left to the
                // base implementation.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
        }

        protected override void ResolvePath(PdfTextFragment valuesEnabled, MivozaDrawing.PdfGraphicsState optionsCollection)
        {
            // Only the four rendering modes that include filling get a brush. If the fill colour
            // space or the fill colour is null, the fragment's Brush is left as it was.
            if (optionsCollection.TextRenderingMode == PdfTextRenderingMode.FillText || optionsCollection.TextRenderingMode == PdfTextRenderingMode.FillAndClipText || optionsCollection.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || optionsCollection.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (optionsCollection.FillColorSpace != null)
                {
                    if (optionsCollection.FillColor != null)
                    {
                        // A Pattern colour space resolves the colour to a pattern colour and needs
                        // a pattern brush. Every other space type yields a plain brush.
                        if (optionsCollection.FillColorSpace.Type == MivozaDrawing.PdfColorSpaceType.Pattern)
                        {
                            valuesEnabled.Brush = new MivozaDrawing.PdfPatternBrush(optionsCollection.FillColorSpace.ExitLine(optionsCollection.FillColor) as MivozaDrawing.PdfPatternColor);
                        }
                        else
                        {
                            valuesEnabled.Brush = new MivozaDrawing.PdfBrush(optionsCollection.FillColorSpace.ExitLine(optionsCollection.FillColor));
                        }
                    }
                }
            }

            // The FillStroke modes also passed the fill check, so such text ends up with both a
            // brush and a pen.
            if (optionsCollection.TextRenderingMode == PdfTextRenderingMode.StrokeText || optionsCollection.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText || optionsCollection.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || optionsCollection.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                // The pen is built only when both the stroke space and the stroke colour are set.
                // Otherwise Pen stays untouched.
                if (optionsCollection.StrokeColorSpace != null && optionsCollection.StrokeColor != null)
                {
                    if (optionsCollection.StrokeColorSpace.Type == MivozaDrawing.PdfColorSpaceType.Pattern)
                    {
                        // Both pen kinds take their width from the state's LineWidth, so a width
                        // set earlier by SetLineWidth applies to stroked text.
                        valuesEnabled.Pen = new MivozaDrawing.PdfPatternPen(optionsCollection.StrokeColorSpace.ExitLine(optionsCollection.StrokeColor) as MivozaDrawing.PdfPatternColor, optionsCollection.LineWidth);
                    }
                    else
                    {
                        valuesEnabled.Pen = new MivozaDrawing.PdfPen(optionsCollection.StrokeColorSpace.ExitLine(optionsCollection.StrokeColor), optionsCollection.LineWidth);
                    }

                    // Cap and join are copied after either pen is built, so pattern pens and plain
                    // pens both carry the state's line style.
                    valuesEnabled.Pen.LineCap = optionsCollection.LineCap;
                    valuesEnabled.Pen.LineJoin = optionsCollection.LineJoin;
                }
            }
        }
    }
}
