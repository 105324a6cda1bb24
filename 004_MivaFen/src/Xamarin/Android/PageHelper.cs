/*
 * Applies a PDF content stream's colour, colour-space, transformation-matrix and line-style
 * operators to the current graphics state, and hands every other operator to ActivityInvoker.
 * HandleOperator takes the state on top of the graphics-state stack and passes it to the matching
 * handler. RegisterContext later reads fill and stroke settings from the graphics state it is
 * given. It turns them into the brush and pen of a text fragment, according to the text rendering
 * mode.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Primitives;
using MivaFen.Content;
using MivaFen.Graphics.Images;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Helps render PDF pages.
    /// </summary>
    internal class PageHelper : ActivityInvoker
    {
        /// <summary>
        /// Initializes a new instance of the PageHelper class.
        /// </summary>
        /// <param name="currentWindow">The content data to process.</param>
        public PageHelper(byte[] currentWindow)
            : base(currentWindow)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PageHelper class.
        /// </summary>
        /// <param name="currentWindow">The content stream container to process.</param>
        /// <param name="managerLength">The initial graphics state.</param>
        /// <param name="currentMessage">A value passed on to the base class.</param>
        /// <param name="caption">The content data to process.</param>
        internal PageHelper(PdfContentStreamContainer currentWindow, PdfGraphicsState managerLength, int currentMessage, byte[] caption)
            : base(currentWindow, managerLength, currentMessage, caption)
        {
        }

        /// <summary>
        /// Checks the operands first, then compares the operator against each handled type in turn.
        /// Every matched branch returns, so the base class only sees operators that none of these
        /// branches handle.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Operators that fail validation are dropped here, without reaching either the
            // handlers below or the base class.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
                return;

            // The `as` cast gives null when the context is not an EmulatorSerializer. Only the two
            // colour-space branches use this value.
            EmulatorSerializer serializer = this.context as EmulatorSerializer;

            // Peek reads the top of the stack without removing it, so each handler gets the state
            // that is current at this point in the stream.
            PdfGraphicsState graphicsState = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The first object operand goes in as a PdfCosName, or null if it is some other
                // object type. ProcessXmlFile from the serializer is passed along with it.
                this.HandleSetStrokeColorSpace(graphicsState, serializer.ProcessXmlFile, objectOperands[0] as PdfCosName);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                this.HandleSetFillColorSpace(graphicsState, serializer.ProcessXmlFile, objectOperands[0] as PdfCosName);
                return;
            }

            // SC and SCN share one handler, and only the numeric operands are forwarded to it.
            if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                this.HandleSetStrokeColor(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
            {
                this.HandleSetFillColor(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                this.HandleSetRgbStroke(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                this.HandleSetRgbFill(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                this.HandleSetCmykStroke(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.HandleSetCmykFill(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                this.HandleSetGrayStroke(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.HandleSetGrayFill(graphicsState, doubleOperands);
                return;
            }

            // Combines the operand matrix with the current state's transformation in the handler.
            if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                this.HandleConcatenateMatrix(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                this.HandleSetLineCap(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(graphicsState, doubleOperands);
                return;
            }

            // Every operator not matched above, including text and path operators, is processed by
            // ActivityInvoker.
            base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
        }

        /// <summary>
        /// Gives the text fragment a brush for fill modes and a pen for stroke modes. For example,
        /// FillStrokeText matches both conditions and gets both. A mode matching neither condition
        /// leaves Brush and Pen as they were.
        /// </summary>
        protected override void RegisterContext(PdfTextFragment currentWindow, PdfGraphicsState managerLength)
        {
            if (managerLength.TextRenderingMode == PdfTextRenderingMode.FillText ||
                managerLength.TextRenderingMode == PdfTextRenderingMode.FillAndClipText ||
                managerLength.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
                managerLength.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                // If either the colour space or the colour is null, no brush is assigned.
                if (managerLength.FillColorSpace != null && managerLength.FillColor != null)
                {
                    // For a Pattern colour space, the converted colour is cast with `as` to
                    // PdfPatternColor and wrapped in a pattern brush. Other spaces get a plain
                    // brush.
                    if (managerLength.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        currentWindow.Brush = new PdfPatternBrush(managerLength.FillColorSpace.ToggleDisk(managerLength.FillColor) as PdfPatternColor);
                    else
                        currentWindow.Brush = new PdfBrush(managerLength.FillColorSpace.ToggleDisk(managerLength.FillColor));
                }
            }

            if (managerLength.TextRenderingMode == PdfTextRenderingMode.StrokeText ||
                managerLength.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText ||
                managerLength.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
                managerLength.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                // The pen is built only when both the stroke colour space and the stroke colour
                // are set. Its width comes from the state's LineWidth.
                if (managerLength.StrokeColorSpace != null && managerLength.StrokeColor != null)
                {
                    if (managerLength.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        currentWindow.Pen = new PdfPatternPen(managerLength.StrokeColorSpace.ToggleDisk(managerLength.StrokeColor) as PdfPatternColor, managerLength.LineWidth);
                    else
                        currentWindow.Pen = new PdfPen(managerLength.StrokeColorSpace.ToggleDisk(managerLength.StrokeColor), managerLength.LineWidth);

                    // Cap and join are copied onto whichever pen type was just created, so pattern
                    // and plain pens carry the same line style.
                    currentWindow.Pen.LineCap = managerLength.LineCap;
                    currentWindow.Pen.LineJoin = managerLength.LineJoin;
                }
            }
        }
    }
}
