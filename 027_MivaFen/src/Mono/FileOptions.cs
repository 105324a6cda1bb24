/*
 * Interprets content-stream operators on top of OptionsContext, handling colour-space, colour,
 * matrix and line-style operators itself and turning the graphics state into a brush and pen for
 * each text fragment. HandleOperator first drops invalid operators, then takes the top of the
 * shared graphicsState stack and routes each recognised operator to its handler, falling through
 * to the base class for everything else. The context is expected to be a TreeNodeTree, whose
 * DisconnectDomain dictionary is passed along when a colour space is set. EnableCommand later
 * reads the fill and stroke settings that those operators left in the state.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using System;
using System.Collections.Generic;
using MivaFen.Content;

namespace MivaFen.Mono
{
    internal class FileOptions:OptionsContext
    {
        /// <summary>
        /// Passes the byte data straight to the base constructor; this class adds no fields of its
        /// own.
        /// </summary>
        public FileOptions(byte[] activeUserData)
            : base(activeUserData)
        { 
        
        }

        /// <summary>
        /// Forwards the container, graphics state, int and byte array unchanged to the base
        /// constructor.
        /// </summary>
        internal FileOptions(PdfContentStreamContainer activeUserData, PdfGraphicsState generatorHandle, int filterList, byte[] optionsToken)
            : base(activeUserData, generatorHandle, filterList,optionsToken)
        {
        
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // An invalid operator is ignored rather than raised, so the graphics state is left as
            // it was.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            // Cast with as, so a context of any other type gives null; only the two colour-space
            // branches read it.
            var activeContext = this.context as TreeNodeTree;

            // Peek leaves the stack depth unchanged; each handler below works on the state
            // currently on top.
            var currentState = graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The colour-space name is the first object operand; an operand that is not a name
                // becomes null through the as cast.
                HandleSetStrokeColorSpace(currentState, activeContext.DisconnectDomain, objectOperands[0] as PdfCosName);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(currentState, activeContext.DisconnectDomain, objectOperands[0] as PdfCosName);
                return;
            }

            // The plain and N forms share one handler that receives only the numeric operands, not
            // the object operands.
            if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                HandleSetStrokeColor(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(currentState, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(currentState, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(currentState, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(currentState, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(currentState, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(currentState, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                HandleConcatenateMatrix(currentState, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(currentState, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(currentState, doubleOperands);
                return;
            }
            if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(currentState, doubleOperands);
                return;
            }
            // Any operator not matched by the checks above is handled by the base class.
            base.HandleOperator(op, doubleOperands, objectOperands,ancestors);
        }

        /// <summary>
        /// Chooses brush and pen from the rendering mode: the four fill modes set Brush, the four
        /// stroke modes set Pen, and FillStrokeText and FillStrokeAndClipText appear in both lists
        /// and set both. A mode in neither list sets neither.
        /// </summary>
        protected override void EnableCommand(PdfTextFragment activeUserData, PdfGraphicsState generatorHandle)
        {
            if (generatorHandle.TextRenderingMode == PdfTextRenderingMode.FillText || generatorHandle.TextRenderingMode == PdfTextRenderingMode.FillAndClipText
                || generatorHandle.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || generatorHandle.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                // If the fill colour space or fill colour is null, nothing is assigned and the
                // fragment keeps the Brush it already had.
                if (generatorHandle.FillColorSpace != null)
                {
                    if (generatorHandle.FillColor != null)
                    {
                        // A Pattern colour space yields a PdfPatternBrush from the converted
                        // colour; any other space yields a plain PdfBrush.
                        if (generatorHandle.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            activeUserData.Brush = new PdfPatternBrush(generatorHandle.FillColorSpace.OpenXmlFile(generatorHandle.FillColor)as PdfPatternColor);
                        }
                        else
                        {
                            activeUserData.Brush = new PdfBrush(generatorHandle.FillColorSpace.OpenXmlFile(generatorHandle.FillColor));
                        }
                    }
                }
            }

            if (generatorHandle.TextRenderingMode == PdfTextRenderingMode.StrokeText || generatorHandle.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText
                || generatorHandle.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || generatorHandle.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (generatorHandle.StrokeColorSpace != null)
                {
                    if (generatorHandle.StrokeColor != null)
                    {
                        // Same choice as for the fill: a Pattern space gives a PdfPatternPen, any
                        // other a plain PdfPen, both taking the current LineWidth.
                        if (generatorHandle.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            activeUserData.Pen = new PdfPatternPen(generatorHandle.StrokeColorSpace.OpenXmlFile(generatorHandle.StrokeColor)as PdfPatternColor, generatorHandle.LineWidth);
                        }
                        else
                        {
                            activeUserData.Pen = new PdfPen(generatorHandle.StrokeColorSpace.OpenXmlFile(generatorHandle.StrokeColor), generatorHandle.LineWidth);
                        }

                        // Cap and join are copied after either pen type is built, so both kinds
                        // carry the state's line style.
                        activeUserData.Pen.LineCap = generatorHandle.LineCap;
                        activeUserData.Pen.LineJoin = generatorHandle.LineJoin;
                    }
                }
            }
        }
    }
}
