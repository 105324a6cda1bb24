/*
 * Intercepts content-stream operators that set color spaces, colors, the transformation matrix and
 * line width, cap and join, and applies each through a matching handler to the graphics state on
 * top of the stack. Every other operator falls through to AspectStream. When a text fragment is
 * finished, DisposeOutline gives it a brush, a pen or both, built from that same state's colors,
 * according to the text rendering mode.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
    internal class ComponentService : AspectStream
    {
        /// <summary>
        /// Hands the argument straight to AspectStream; this class declares no fields of its own.
        /// </summary>
        public ComponentService(byte[] syncObjectHandle) : base(syncObjectHandle)
        {
        }

        internal ComponentService(PdfContentStreamContainer syncObjectHandle, PdfGraphicsState firstNode, int nodeInstance, byte[] handlerID) : base(syncObjectHandle, firstNode, nodeInstance, handlerID)
        {
        }

        #region Inherited members

        /// <summary>
        /// Runs the checks in sequence, and each matched branch returns early, so a mapped operator
        /// never reaches the base handler as well.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Operators that fail validation are dropped silently, before any cast or stack access
            // below.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            // The context is read here because only the color-space operators need its
            // DisableDevice setting.
            PluginStream ps = this.context as PluginStream;

            // Peek, not Pop: handlers change the current state in place, so later operators and
            // DisposeOutline see the change.
            PdfGraphicsState gst = this.graphicsState.Peek();


            //mapped operators
            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // Only the first object operand is used, taken as a name; a non-name operand
                // reaches the handler as null.
                HandleSetStrokeColorSpace(gst, ps.DisableDevice, objectOperands[0] as PdfCosName);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(gst, ps.DisableDevice, objectOperands[0] as PdfCosName);
                return;
            }

            // The plain and N forms share one handler, which gets only the numeric operands;
            // object operands are not passed on.
            if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                HandleSetStrokeColor(gst, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(gst, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(gst, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(gst, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(gst, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(gst, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(gst, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(gst, doubleOperands);
                return;
            }

            // The matrix operands go to HandleConcatenateMatrix, which combines them with the
            // state on top of the stack.
            if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                HandleConcatenateMatrix(gst, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(gst, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(gst, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(gst, doubleOperands);
                return;
            }

            // Operators not matched above, such as path, text and state push/pop, are left to
            // AspectStream.
            base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
        }

        protected override void DisposeOutline(PdfTextFragment syncObjectHandle, PdfGraphicsState firstNode)
        {
            // Covers the four modes that fill glyphs; fill-and-stroke modes also match the stroke
            // test below and get both a brush and a pen, while stroke-only, invisible and
            // clip-only modes get no brush here.
            if (firstNode.TextRenderingMode == PdfTextRenderingMode.FillText || firstNode.TextRenderingMode == PdfTextRenderingMode.FillAndClipText || firstNode.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || firstNode.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                // With no fill color space or color, Brush keeps whatever value it already had.
                if (!(firstNode.FillColorSpace == null))
                {
                    if (!(firstNode.FillColor == null))
                    {
                        // Pattern spaces resolve the color to a PdfPatternColor and wrap it in a
                        // pattern brush; every other space gets a plain PdfBrush.
                        if (firstNode.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            syncObjectHandle.Brush = new PdfPatternBrush(firstNode.FillColorSpace.NavigateLine(firstNode.FillColor) as PdfPatternColor);
                        }
                        else
                        {
                            syncObjectHandle.Brush = new PdfBrush(firstNode.FillColorSpace.NavigateLine(firstNode.FillColor));
                        }
                    }
                }
            }
            if (firstNode.TextRenderingMode == PdfTextRenderingMode.StrokeText || firstNode.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText || firstNode.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || firstNode.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (!(firstNode.StrokeColorSpace == null || firstNode.StrokeColor == null))
                {
                    if (firstNode.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        // Stroke width comes from the graphics state's LineWidth, so a width set
                        // earlier in the stream carries over to outlined text.
                        syncObjectHandle.Pen = new PdfPatternPen(firstNode.StrokeColorSpace.NavigateLine(firstNode.StrokeColor) as PdfPatternColor, firstNode.LineWidth);
                    }
                    else
                    {
                        syncObjectHandle.Pen = new PdfPen(firstNode.StrokeColorSpace.NavigateLine(firstNode.StrokeColor), firstNode.LineWidth);
                    }

                    // Cap and join are copied onto the pen after it is built, whichever pen type
                    // was chosen above.
                    syncObjectHandle.Pen.LineCap = firstNode.LineCap;
                    syncObjectHandle.Pen.LineJoin = firstNode.LineJoin;
                }
            }
        }

        #endregion
    }
}
