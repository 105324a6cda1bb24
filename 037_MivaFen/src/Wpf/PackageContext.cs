/*
 * Handles content-stream operators that set colour spaces, colours, the transformation matrix and
 * line width, cap and join by updating the top graphics state, and hands every other operator to
 * the base class. When a text fragment is saved, the stored state is turned into a fill brush, a
 * stroke pen or both, depending on the text rendering mode. The operator handlers fill in the
 * state fields that SaveResource later reads.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Content;
using MivaFen.Core.Cos;
namespace MivaFen.Wpf
{
    internal class PackageContext : TextFileInfo
    {
        public PackageContext(byte[] format) : base(format)
        {
        }
        /// <summary>
        /// Passes the container, state, parent address and byte array straight to the base
        /// constructor and adds no setup of its own.
        /// </summary>
        internal PackageContext(PdfContentStreamContainer container, PdfGraphicsState state, int parentAddress, byte[] syncObjectLength) : base(container, state, parentAddress, syncObjectLength) { }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // An operator that fails validation is dropped without touching the graphics state.
            if (!IsValidOperator(op, doubleOperands, objectOperands)) return;
            // The two colour-space branches read ConnectFile from this object, so they need
            // context to be a StreamConverter.
            StreamConverter swfOutputContext = context as StreamConverter;
            // Peek returns the current state without popping it, so each handler below changes
            // that state in place and later operators see the result.
            PdfGraphicsState currentState = graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The first object operand is expected to be the colour-space name; the as cast
                // yields null for any other object type.
                HandleSetStrokeColorSpace(currentState, swfOutputContext.ConnectFile, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(currentState, swfOutputContext.ConnectFile, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // The plain and N forms of the stroke-colour operator share one handler, which
                // takes its colour components from the numeric operands.
                HandleSetStrokeColor(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // The matrix operands are concatenated into the current state's transformation.
                HandleConcatenateMatrix(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(currentState, doubleOperands);
            }
            else
            {
                // Any operator not matched above falls through to the base implementation.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
        }

        protected override void SaveResource(PdfTextFragment res, PdfGraphicsState state)
        {
            // These four modes paint the glyph interior, so only they get a fill brush; a mode in
            // neither this list nor the stroke list leaves Brush and Pen unchanged.
            if (state.TextRenderingMode == PdfTextRenderingMode.FillText || state.TextRenderingMode == PdfTextRenderingMode.FillAndClipText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                // If no fill colour space or no fill colour has been set, Brush is left as it was.
                if (state.FillColorSpace != null)
                {
                    if (state.FillColor != null)
                    {
                        // In a Pattern colour space the converted colour is cast to
                        // PdfPatternColor for a pattern brush; every other space gets a plain
                        // PdfBrush.
                        if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            res.Brush = new PdfPatternBrush(state.FillColorSpace.HideWindow(state.FillColor) as PdfPatternColor);
                        }
                        else
                        {
                            res.Brush = new PdfBrush(state.FillColorSpace.HideWindow(state.FillColor));
                        }
                    }
                }
            }

            // FillStrokeText and FillStrokeAndClipText appear in both lists, so those modes get
            // both a brush and a pen.
            if (state.TextRenderingMode == PdfTextRenderingMode.StrokeText || state.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (state.StrokeColorSpace != null)
                {
                    if (state.StrokeColor != null)
                    {
                        if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // Both pen kinds take their width from the state's current LineWidth.
                            res.Pen = new PdfPatternPen(state.StrokeColorSpace.HideWindow(state.StrokeColor) as PdfPatternColor, state.LineWidth);
                        }
                        else
                        {
                            res.Pen = new PdfPen(state.StrokeColorSpace.HideWindow(state.StrokeColor), state.LineWidth);
                        }
                        // Cap and join are set after either pen is built, so pattern pens and
                        // plain pens both carry the state's line style.
                        res.Pen.LineCap = state.LineCap;
                        res.Pen.LineJoin = state.LineJoin;
                    }
                }
            }
        }
    }
}
