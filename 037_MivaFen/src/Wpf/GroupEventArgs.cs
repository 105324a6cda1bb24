/*
 * Turns content-stream operators into updates on the graphics state for a context of type
 * QueueType, and styles text fragments from that state. HandleOperator deals with color-space,
 * color, matrix and line-style operators itself and passes all others to the base class. When a
 * fragment is styled, UncheckAssistant builds its brush from the fill settings and its pen from
 * the stroke settings, depending on the text rendering mode.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Wpf
{
    internal class GroupEventArgs : CommandAttribute
    {
        public GroupEventArgs(byte[] logPosition)
            : base(logPosition)
        {
        }

        /// <summary>
        /// Both constructors only forward their arguments to the base class.
        /// </summary>
        internal GroupEventArgs(PdfContentStreamContainer logPosition, PdfGraphicsState managerInitialized, int pathHeader, byte[] firstWindow)
            : base(logPosition, managerInitialized, pathHeader, firstWindow)
        {
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, System.Collections.Generic.List<Core.Cos.PdfCosObject> objectOperands, System.Collections.Generic.HashSet<Core.Cos.PdfCosDictionary> ancestors)
        {
            // Operators that fail IsValidOperator are dropped here, so neither a handler nor the
            // base class sees them.
            if (!this.IsValidOperator(op, doubleOperands, objectOperands))
                return;
            // The as cast gives null when the context is not a QueueType; only the two color-space
            // branches read workItem, through UncheckGroup.
            QueueType workItem = (this.context as QueueType);
            // Peek leaves the stack depth unchanged, so every handler receives the state currently
            // on top.
            PdfGraphicsState graphicsState = this.graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The first object operand is passed as a color-space name; the as cast gives null
                // if it is not a PdfCosName.
                this.HandleSetStrokeColorSpace(graphicsState, workItem.UncheckGroup, objectOperands[0] as MivaFen.Core.Cos.PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                this.HandleSetFillColorSpace(graphicsState, workItem.UncheckGroup, objectOperands[0] as MivaFen.Core.Cos.PdfCosName);
            }
            else if ((op == PdfContentStreamOperatorType.SetStrokeColor) || (op == PdfContentStreamOperatorType.SetStrokeColorN))
            {
                // The plain and N forms of the stroke color operator share one handler, which
                // receives the numeric operands as color components.
                this.HandleSetStrokeColor(graphicsState, doubleOperands);
            }
            else if ((op == PdfContentStreamOperatorType.SetFillColor) || (op == PdfContentStreamOperatorType.SetFillColorN))
            {
                this.HandleSetFillColor(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                this.HandleSetRgbStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                this.HandleSetRgbFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                this.HandleSetCmykStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.HandleSetCmykFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                this.HandleSetGrayStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.HandleSetGrayFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                this.HandleConcatenateMatrix(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                this.HandleSetLineCap(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(graphicsState, doubleOperands);
            }
            else
            {
                // Every operator not matched above, including text and path operators, falls
                // through to the base implementation.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
        }

        /// <summary>
        /// The fill check and the stroke check are independent, so the FillStroke modes give a
        /// fragment both a brush and a pen. A mode that is in neither list, such as clip-only,
        /// leaves both untouched.
        /// </summary>
        protected override void UncheckAssistant(Content.PdfTextFragment logPosition, PdfGraphicsState managerInitialized)
        {
            if ((managerInitialized.TextRenderingMode == Graphics.Text.PdfTextRenderingMode.FillText) ||
    (managerInitialized.TextRenderingMode == Graphics.Text.PdfTextRenderingMode.FillAndClipText) ||
    (managerInitialized.TextRenderingMode == Graphics.Text.PdfTextRenderingMode.FillStrokeText) ||
    (managerInitialized.TextRenderingMode == Graphics.Text.PdfTextRenderingMode.FillStrokeAndClipText))
            {
                // If either the fill color space or the fill color is null, the fragment's brush
                // is left as it was.
                if ((managerInitialized.FillColorSpace != null) && (managerInitialized.FillColor != null))
                {
                    if (managerInitialized.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        // For a pattern space the converted color is cast to PdfPatternColor; any
                        // other result reaches PdfPatternBrush as null.
                        logPosition.Brush = new PdfPatternBrush((managerInitialized.FillColorSpace.CleanContext(managerInitialized.FillColor) as PdfPatternColor));
                    }
                    else
                    {
                        logPosition.Brush = new PdfBrush(managerInitialized.FillColorSpace.CleanContext(managerInitialized.FillColor));
                    }
                }
            }
            if ((managerInitialized.TextRenderingMode == Graphics.Text.PdfTextRenderingMode.StrokeText) ||
    (managerInitialized.TextRenderingMode == Graphics.Text.PdfTextRenderingMode.StrokeAndClipText) ||
    (managerInitialized.TextRenderingMode == Graphics.Text.PdfTextRenderingMode.FillStrokeText) ||
    (managerInitialized.TextRenderingMode == Graphics.Text.PdfTextRenderingMode.FillStrokeAndClipText))
            {
                // As with the brush, a missing stroke space or stroke color leaves the existing
                // pen unchanged.
                if (managerInitialized.StrokeColorSpace != null)
                {
                    if (managerInitialized.StrokeColor != null)
                    {
                        if (managerInitialized.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // Both pen kinds take their width from the current LineWidth, so a
                            // preceding SetLineWidth operator sets the stroke width of the text.
                            logPosition.Pen = new PdfPatternPen((managerInitialized.StrokeColorSpace.CleanContext(managerInitialized.StrokeColor) as PdfPatternColor), managerInitialized.LineWidth);
                        }
                        else
                        {
                            logPosition.Pen = new PdfPen(managerInitialized.StrokeColorSpace.CleanContext(managerInitialized.StrokeColor), managerInitialized.LineWidth);
                        }
                        // Cap and join are copied after whichever pen was built, so pattern and
                        // plain pens both get them.
                        logPosition.Pen.LineCap = managerInitialized.LineCap;
                        logPosition.Pen.LineJoin = managerInitialized.LineJoin;
                    }
                }
            }
        }
    }
}
