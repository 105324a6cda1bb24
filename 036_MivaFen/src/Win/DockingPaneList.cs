/*
 * Processes PDF content stream operators for a builder subclass, then styles text fragments from
 * the resulting graphics state. HandleOperator handles color-space, color, matrix and line-style
 * operators itself by updating the graphics state on top of the stack, and passes every other
 * operator to the base class. SplitConfig reads that same state to give a text fragment a brush, a
 * pen or both, depending on the text rendering mode. State-setting operators must therefore run
 * before a fragment is configured, or the fragment gets stale or missing paint.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
    internal class DockingPaneList : BuilderProvider
    {
        public DockingPaneList(byte[] nodeDisposed)
            : base(nodeDisposed)
        {
        }

        internal DockingPaneList(PdfContentStreamContainer nodeDisposed, PdfGraphicsState rootVariable, int lockEnabled, byte[] nextLog)
            : base(nodeDisposed, rootVariable, lockEnabled, nextLog)
        {
        }

        /// <summary>
        /// Checks the operands, then picks a handler by operator type; operators not listed here
        /// fall through to the base implementation.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Invalid operators are dropped silently, so no handler below ever sees bad operands.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
                return;
            NetworkLayout xprInstance = context as NetworkLayout;
            // Peek changes the current state in place; a later restore in the base class discards
            // these changes.
            PdfGraphicsState graphicsState = this.graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The color space name is looked up through the context's SavePage, so the context
                // must be a NetworkLayout for this branch and the fill branch.
                HandleSetStrokeColorSpace(graphicsState, xprInstance.SavePage, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(graphicsState, xprInstance.SavePage, objectOperands[0] as PdfCosName);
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
                base.HandleOperator(op, doubleOperands, objectOperands);
        }

        protected override void SplitConfig(PdfTextFragment nodeDisposed, PdfGraphicsState rootVariable)
        {
            // A brush is set only for rendering modes that include filling and only when both a
            // fill space and a fill color exist; otherwise Brush keeps its previous value.
            if ((rootVariable.TextRenderingMode == PdfTextRenderingMode.FillText || rootVariable.TextRenderingMode == PdfTextRenderingMode.FillAndClipText || rootVariable.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || rootVariable.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText) && (rootVariable.FillColorSpace != null && rootVariable.FillColor != null))
            {
                // A pattern color space needs a pattern brush, so the resolved color is cast to
                // PdfPatternColor.
                if (rootVariable.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    nodeDisposed.Brush = new PdfPatternBrush(rootVariable.FillColorSpace.SavePage(rootVariable.FillColor) as PdfPatternColor);
                else
                    nodeDisposed.Brush = new PdfBrush(rootVariable.FillColorSpace.SavePage(rootVariable.FillColor));
            }
            // The fill-and-stroke modes match both this test and the fill test, so such text gets
            // both a brush and a pen.
            if ((rootVariable.TextRenderingMode == PdfTextRenderingMode.StrokeText || rootVariable.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText || rootVariable.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || rootVariable.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText) && (rootVariable.StrokeColorSpace != null && rootVariable.StrokeColor != null))
            {
                // Like the brush, a pattern stroke space produces a pattern pen; both pen kinds
                // take the current line width.
                if (rootVariable.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    nodeDisposed.Pen = new PdfPatternPen(rootVariable.StrokeColorSpace.SavePage(rootVariable.StrokeColor) as PdfPatternColor, rootVariable.LineWidth);
                else
                    nodeDisposed.Pen = new PdfPen(rootVariable.StrokeColorSpace.SavePage(rootVariable.StrokeColor), rootVariable.LineWidth);
                // Cap and join are copied after the pen is built, so they apply to either pen
                // kind.
                nodeDisposed.Pen.LineCap = rootVariable.LineCap;
                nodeDisposed.Pen.LineJoin = rootVariable.LineJoin;
            }
        }
    }
}
