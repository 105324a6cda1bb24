/*
 * Applies PDF content-stream operators that change colour, transformation matrix and line style to
 * the current graphics state, then turns that state into a brush and pen for each text fragment.
 * HandleOperator first checks the operands, then sends each recognised operator to its handler,
 * which changes the state at the top of graphicsState, and returns at once. Any other operator
 * falls through to the DiskTree base. The colour-space operators also pass the dictionary held by
 * the ViewFactory in context. CopySymbol later reads the colours, colour spaces, line width, cap
 * and join that these handlers stored.
 */
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using System.Collections.Generic;
using System;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.Mac
{
    class IconDesigner : DiskTree
    {
        /// <summary>
        /// Passes the byte array straight to the base constructor with no further setup.
        /// </summary>
        public IconDesigner(byte[] addressInstance) : base(addressInstance)
        {
        }

        /// <summary>
        /// Passes the container, graphics state, integer and byte array unchanged to the base
        /// constructor.
        /// </summary>
        internal IconDesigner(PdfContentStreamContainer addressInstance, PdfGraphicsState queryHeader, int currentCategory, byte[] urlHandle) : base(addressInstance, queryHeader, currentCategory, urlHandle)
        {
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // An operator whose operands fail the check is dropped silently, leaving the graphics
            // state as it was.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            // The colour-space branches need context to be a ViewFactory, because the "as" cast
            // gives null for any other type.
            var factory = this.context as ViewFactory;

            // Peek reads the current state without removing it, so each handler's change stays
            // visible to later operators and to CopySymbol.
            var state = graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // A first operand that is not a PdfCosName reaches the handler as null.
                HandleSetStrokeColorSpace(state, factory.AllocateReference, objectOperands[0] as PdfCosName);

                return;
            }
            if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(state, factory.AllocateReference, objectOperands[0] as PdfCosName);

                return;
            }
            // SC and SCN share one handler, which receives only the numeric operands, not
            // objectOperands.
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
            // The base class receives every operator not matched above, including all path, text
            // and state-stack operators.
            base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
        }

        /// <summary>
        /// Fill modes set Brush, stroke modes set Pen, and the two fill-and-stroke modes set both.
        /// Any other rendering mode leaves both untouched.
        /// </summary>
        protected override void CopySymbol(PdfTextFragment addressInstance, PdfGraphicsState queryHeader)
        {
            if (queryHeader.TextRenderingMode == PdfTextRenderingMode.FillText || queryHeader.TextRenderingMode == PdfTextRenderingMode.FillAndClipText
                || queryHeader.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || queryHeader.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                // If either the fill colour space or the fill colour is null, no brush is assigned
                // and the fragment keeps whatever Brush it already had.
                if (queryHeader.FillColorSpace != null)
                {
                    if (queryHeader.FillColor != null)
                    {
                        // For a Pattern colour space, the converted value is cast to
                        // PdfPatternColor, and the brush becomes a PdfPatternBrush instead of a
                        // plain PdfBrush.
                        if (queryHeader.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            addressInstance.Brush = new PdfPatternBrush(queryHeader.FillColorSpace.EnableMemory(queryHeader.FillColor) as PdfPatternColor);
                        }
                        else
                        {
                            addressInstance.Brush = new PdfBrush(queryHeader.FillColorSpace.EnableMemory(queryHeader.FillColor));
                        }
                    }
                }
            }

            if (queryHeader.TextRenderingMode == PdfTextRenderingMode.StrokeText || queryHeader.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText
                || queryHeader.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || queryHeader.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (queryHeader.StrokeColorSpace != null)
                {
                    if (queryHeader.StrokeColor != null)
                    {
                        if (queryHeader.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // The pen width comes from the LineWidth set earlier by the
                            // SetLineWidth operator.
                            addressInstance.Pen = new PdfPatternPen((queryHeader.StrokeColorSpace.EnableMemory(queryHeader.StrokeColor) as PdfPatternColor), queryHeader.LineWidth);
                        }
                        else
                        {
                            addressInstance.Pen = new PdfPen(queryHeader.StrokeColorSpace.EnableMemory(queryHeader.StrokeColor), queryHeader.LineWidth);
                        }

                        // Cap and join are copied after the pen is built, so they apply to both
                        // the pattern pen and the plain pen.
                        addressInstance.Pen.LineCap = queryHeader.LineCap;
                        addressInstance.Pen.LineJoin = queryHeader.LineJoin;
                    }
                }
            }
        }
    }
}
