/*
 * Interprets content-stream operators for a text pass. Colour, transform and line-style operators
 * update the graphics state on top of the stack, and SearchTextFile later turns that state into a
 * brush and pen on each text fragment. Colour-space operators look up their names in the resources
 * dictionary held by the ReferenceEditor stored in context. All other operators go to the base
 * class.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics.Text;
using MivaFen.Core.Encodings;
using MivaFen.Core;
using MivaFen.Graphics.Operators;

namespace MivaFen.Wpf
{
    internal class BookmarkInvoker : StreamSite
    {
        public BookmarkInvoker(byte[] content) : base(content)
        {
        }

        internal BookmarkInvoker(PdfContentStreamContainer container, PdfGraphicsState
            state, int depth, byte[] content) : base(container,
            state, depth, content)
        {
        }

        /// <summary>
        /// Each branch below handles one operator family and returns, so only one handler runs for
        /// each operator.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op,
            double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Operators rejected by IsValidOperator are dropped without error, and no handler, not
            // even the base one, sees them.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }
            // For the colour-space branches, context must be a ReferenceEditor, because its
            // SaveQueue is the resources dictionary that the colour-space names are looked up in.
            ReferenceEditor editor = context as ReferenceEditor;
            // Peek rather than Pop, so handlers change the current state object in place and it
            // stays on the stack for later operators and for SearchTextFile.
            PdfGraphicsState state = graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // A non-name operand becomes null through the as cast and is passed on as null.
                HandleSetStrokeColorSpace(state, editor.SaveQueue, objectOperands[0] as PdfCosName);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(state, editor.SaveQueue, objectOperands[0] as PdfCosName);
                return;
            }
            // The plain and N forms share one handler, and only the numeric operands are
            // forwarded, not objectOperands.
            if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                HandleSetStrokeColor(state, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(state, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(state, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(state, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(state, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(state, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(state, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(state, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                HandleConcatenateMatrix(state, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(state, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(state, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(state, doubleOperands);
                return;
            }
            // Every operator not matched above reaches the base class unchanged.
            base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
        }

        /// <summary>
        /// Uses the state in force when the fragment is shown. Fill modes set Brush, stroke modes
        /// set Pen, and the two fill-and-stroke modes match both tests. For example, FillStrokeText
        /// gives the fragment both a brush and a pen. Any other mode leaves both properties as they
        /// were.
        /// </summary>
        protected override void SearchTextFile(PdfTextFragment fragment, PdfGraphicsState state)
        {
            if (state.TextRenderingMode == PdfTextRenderingMode.FillText ||
                state.TextRenderingMode == PdfTextRenderingMode.FillAndClipText ||
                state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
                state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                // Both the colour space and the colour must be set; otherwise the fragment keeps
                // its existing Brush.
                if (state.FillColorSpace != null)
                {
                    if (state.FillColor != null)
                    {
                        if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // A pattern colour space gets a pattern brush; if the HideDialog
                            // result is not a PdfPatternColor, the as cast passes null.
                            fragment.Brush = new PdfPatternBrush(state.FillColorSpace.HideDialog
                                (state.FillColor) as PdfPatternColor);
                        }
                        else
                        {
                            fragment.Brush = new PdfBrush(state.FillColorSpace.HideDialog(state.FillColor));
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
                            // Pen width comes from the state's LineWidth at the moment the text is
                            // shown.
                            fragment.Pen = new PdfPatternPen(state.StrokeColorSpace.HideDialog
                                (state.StrokeColor) as PdfPatternColor, state.LineWidth);
                        }
                        else
                        {
                            fragment.Pen = new PdfPen(state.StrokeColorSpace.HideDialog(state.StrokeColor),
                                state.LineWidth);
                        }
                        // Cap and join are copied after either pen kind is built, so pattern and
                        // plain pens both carry them.
                        fragment.Pen.LineCap = state.LineCap;
                        fragment.Pen.LineJoin = state.LineJoin;
                    }
                }
            }
        }
    }
}
