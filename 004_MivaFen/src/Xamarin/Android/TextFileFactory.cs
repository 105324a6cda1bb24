/*
 * Extends a content-stream processor so that color-space, color, matrix and line-style operators
 * update the graphics state on top of the stack, while every other operator goes to the base
 * class. When a text fragment is added, the current text rendering mode decides whether it gets a
 * brush, a pen or both. Fill modes build a brush from the fill color space and color, and stroke
 * modes build a pen from the stroke color and line width. Pattern color spaces produce pattern
 * brushes and pens. A fragment therefore carries whatever colors the operators before it left in
 * the state.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Android
{
   internal class TextFileFactory : DirectoryType
   {
      public TextFileFactory(byte[] versionCache) : base(versionCache)
      {
      }

      internal TextFileFactory(PdfContentStreamContainer versionCache, PdfGraphicsState rootContainer, int containerCache, byte[] cancelEnabled) : base(versionCache, rootContainer, containerCache, cancelEnabled)
      {
      }

      public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
      {
         // Operators that fail validation are dropped silently, before the state is peeked or the
         // context is cast.
         if(IsValidOperator(op, doubleOperands, objectOperands) == false) return;

         // The cast uses as, and only the two color-space branches read AttachAspect from the
         // result.
         DirectoryService includesElse = context as DirectoryService;
         // Peek rather than Pop, so each handler changes the current state in place and later
         // operators and AddFile see the change.
         PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
         if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
         {
            // The first object operand is read as a name, and a non-name operand arrives as null.
            HandleSetStrokeColorSpace(pdfGraphicsState, includesElse.AttachAspect, objectOperands[0] as PdfCosName);
         }
         else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
         {
            HandleSetFillColorSpace(pdfGraphicsState, includesElse.AttachAspect, objectOperands[0] as PdfCosName);
         }
         else if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
         {
            HandleSetStrokeColor(pdfGraphicsState, doubleOperands);
         }
         else if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
         {
            HandleSetFillColor(pdfGraphicsState, doubleOperands);
         }
         else if (op == PdfContentStreamOperatorType.SetRgbStroke)
         {
            HandleSetRgbStroke(pdfGraphicsState, doubleOperands);
         }
         else if (op == PdfContentStreamOperatorType.SetRgbFill)
         {
            HandleSetRgbFill(pdfGraphicsState, doubleOperands);
         }
         else if (op == PdfContentStreamOperatorType.SetCmykStroke)
         {
            HandleSetCmykStroke(pdfGraphicsState, doubleOperands);
         }
         else if (op == PdfContentStreamOperatorType.SetCmykFill)
         {
            HandleSetCmykFill(pdfGraphicsState, doubleOperands);
         }
         else if (op == PdfContentStreamOperatorType.SetGrayStroke)
         {
            HandleSetGrayStroke(pdfGraphicsState, doubleOperands);
         }
         else if (op == PdfContentStreamOperatorType.SetGrayFill)
         {
            HandleSetGrayFill(pdfGraphicsState, doubleOperands);
         }
         else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
         {
            HandleConcatenateMatrix(pdfGraphicsState, doubleOperands);
         }
         else if (op == PdfContentStreamOperatorType.SetLineWidth)
         {
            HandleSetLineWidth(pdfGraphicsState, doubleOperands);
         }
         else if (op == PdfContentStreamOperatorType.SetLineCap)
         {
            HandleSetLineCap(pdfGraphicsState, doubleOperands);
         }
         else if (op == PdfContentStreamOperatorType.SetLineJoin)
         {
            HandleSetLineJoin(pdfGraphicsState, doubleOperands);
         }
         else
         {
            // Every operator not matched above, including the text operators, is left to the base
            // implementation.
            base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
         }
      }

      /// <summary>
      /// Sets Brush and Pen only when the rendering mode and the colors allow it, and otherwise
      /// leaves the fragment's existing values untouched.
      /// </summary>
      protected override void AddFile(PdfTextFragment versionCache, PdfGraphicsState rootContainer)
      {
         // The FillStroke modes also match the stroke test below, so such a fragment gets both a
         // brush and a pen, while clip-only or invisible modes get neither.
         if (rootContainer.TextRenderingMode == PdfTextRenderingMode.Fill || rootContainer.TextRenderingMode == PdfTextRenderingMode.FillAndClipText || rootContainer.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || rootContainer.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
         {
            if (rootContainer.FillColorSpace != null && rootContainer.FillColor != null)
            {
               if (rootContainer.FillColorSpace.Type == PdfColorSpaceType.Pattern)
               {
                  // The converted color is cast with as, so a result that is not a PdfPatternColor
                  // reaches the pattern brush as null.
                  versionCache.Brush = new PdfPatternBrush(rootContainer.FillColorSpace.SplitTeltanex(rootContainer.FillColor) as PdfPatternColor);
               }
               else
               {
                  versionCache.Brush = new PdfBrush(rootContainer.FillColorSpace.SplitTeltanex(rootContainer.FillColor));
               }
            }
         }

         if(rootContainer.TextRenderingMode == PdfTextRenderingMode.StrokeText || rootContainer.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText || rootContainer.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || rootContainer.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
         {
            if (rootContainer.StrokeColorSpace != null && rootContainer.StrokeColor != null)
            {
               if (rootContainer.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
               {
                  // The pen width is the state's LineWidth at the moment the fragment is added,
                  // not when the color was set.
                  versionCache.Pen = new PdfPatternPen(rootContainer.StrokeColorSpace.SplitTeltanex(rootContainer.StrokeColor) as PdfPatternColor, rootContainer.LineWidth);
               }
               else
               {
                  versionCache.Pen = new PdfPen(rootContainer.StrokeColorSpace.SplitTeltanex(rootContainer.StrokeColor), rootContainer.LineWidth);
               }

               // Cap and join are copied after either kind of pen is built, and only when a stroke
               // color exists.
               versionCache.Pen.LineCap  = rootContainer.LineCap;   
               versionCache.Pen.LineJoin = rootContainer.LineJoin;
            }
         }
      }
   }
}
