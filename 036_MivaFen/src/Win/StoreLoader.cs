/*
 * Applies content stream operators that set color spaces, colors, the transformation matrix and
 * line style to the graphics state on top of the stack, and passes every other operator to the
 * base PaneType. The two color space operators read the dictionary held in EditDatabase of the
 * EditorInfo stored in context, so context must be an EditorInfo before those operators arrive.
 * When a text fragment is ordered, OrderStream turns the current fill and stroke settings into a
 * brush and a pen on that fragment, according to the text rendering mode.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Resources;

namespace MivaFen.Win
{
    internal class StoreLoader : PaneType
    {
        public StoreLoader(byte[] lastFont)
            : base(lastFont)
        {
        }

        internal StoreLoader(PdfContentStreamContainer lastFont, PdfGraphicsState lastPath, int wrapperCount, byte[] propStoreHeader)
            : base(lastFont, lastPath, wrapperCount, propStoreHeader)
        {
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Operators that fail validation are dropped without any effect, so no handler below
            // sees an operand list that failed IsValidOperator.
            if (IsValidOperator(op, doubleOperands, objectOperands) == false)
            {
                return;
            }

            // Only the two color space branches read editInfo, so only they need context to be an
            // EditorInfo; the other branches work on the graphics state alone.
            EditorInfo editInfo = context as EditorInfo;
            // Peek leaves the state on the stack, so each handler changes the current graphics
            // state in place.
            PdfGraphicsState currentState = graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The color space name is the first object operand; if it is not a PdfCosName, the
                // cast hands null to the handler.
                HandleSetStrokeColorSpace(currentState, editInfo.EditDatabase, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(currentState, editInfo.EditDatabase, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // The SC and SCN forms share one handler and pass only the numeric operands.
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
                // Any operator not matched above, such as text or path operators, falls through to
                // the base class handling.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
        }

        /// <summary>
        /// Fill and stroke are checked independently, so FillStrokeText or FillStrokeAndClipText
        /// set both Brush and Pen, FillText sets only Brush and StrokeText sets only Pen. When the
        /// needed color space or color is null, the fragment's Brush or Pen is left unchanged.
        /// </summary>
        protected override void OrderStream(PdfTextFragment lastFont, PdfGraphicsState lastPath)
        {
            if (lastPath.TextRenderingMode == PdfTextRenderingMode.FillText ||
                lastPath.TextRenderingMode == PdfTextRenderingMode.FillAndClipText ||
                lastPath.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
                lastPath.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (lastPath.FillColorSpace != null)
                {
                    if (lastPath.FillColor != null)
                    {
                        if (lastPath.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // Pattern color spaces get a pattern brush; the converted color is
                            // cast with as, so a result that is not a PdfPatternColor reaches the
                            // brush as null.
                            lastFont.Brush = new PdfPatternBrush(lastPath.FillColorSpace.ChangePlugin(lastPath.FillColor) as PdfPatternColor);
                        }
                        else
                        {
                            lastFont.Brush = new PdfBrush(lastPath.FillColorSpace.ChangePlugin(lastPath.FillColor));
                        }
                    }
                }
            }

            if (lastPath.TextRenderingMode == PdfTextRenderingMode.StrokeText ||
                lastPath.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText ||
                lastPath.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
                lastPath.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (lastPath.StrokeColorSpace != null)
                {
                    if (lastPath.StrokeColor != null)
                    {
                        if (lastPath.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // The pen width is the state's LineWidth at the moment the fragment is
                            // ordered, not when the stroke color was set.
                            lastFont.Pen = new PdfPatternPen(lastPath.StrokeColorSpace.ChangePlugin(lastPath.StrokeColor) as PdfPatternColor, lastPath.LineWidth);
                        }
                        else
                        {
                            lastFont.Pen = new PdfPen(lastPath.StrokeColorSpace.ChangePlugin(lastPath.StrokeColor), lastPath.LineWidth);
                        }

                        // Cap and join are copied after construction, so they apply to both the
                        // pattern pen and the plain pen.
                        lastFont.Pen.LineCap = lastPath.LineCap;
                        lastFont.Pen.LineJoin = lastPath.LineJoin;
                    }
                }
            }
        }
    }
}
