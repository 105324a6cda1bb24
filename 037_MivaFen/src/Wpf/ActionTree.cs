/*
 * Turns each content stream operator reported by the base parser into a typed operator object and
 * hands it to a page transform, which receives everything this parser produces. When the transform
 * asks for extended operator information, a second parser over the same bytes sees every operator
 * first. The visual object it leaves at the front of its list is then attached to the matching
 * painting, clipping, text, XObject or inline image operator, and the list is cleared. Numeric
 * operands arrive with their count in slot zero and their values from slot one, and names are
 * resolved against the container's resources. Operator types that match no case produce nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;

namespace MivaFen.Wpf
{
/// <summary>
/// Only HandleOperator is overridden here; the constructor hands the container and the raw bytes to
/// the base parser.
/// </summary>
internal class ActionTree : PdfContentParser
  {
  /// <summary>
  /// Secondary parser over the same bytes, built only when extended operator information is
  /// enabled. It is null otherwise, and then every visual object passed on below is null. Its
  /// SplitMenu list is read at index zero and cleared after each operator that consumes a visual
  /// object, so an entry is attached to one operator only.
  /// </summary>
  private PageStream rootLock;
  /// <summary>
  /// Destination of every operator built in HandleOperator, through ProcessBuilder. It also
  /// supplies the flag that decides whether rootLock exists.
  /// </summary>
  private PdfPageTransform outputInitialized;

  /// <summary>
  /// The transform is stored on every path, so HandleOperator can always forward to it. The same
  /// byte array goes to the base parser and, when one is built, to the secondary parser.
  /// </summary>
  internal ActionTree(PdfContentStreamContainer userDataAvailable, PdfPageTransform userDataInitialized, byte[] valuesAvailable) : base(userDataAvailable, valuesAvailable)
    {
    this.outputInitialized = userDataInitialized;
    // Without this flag rootLock stays null and no visual objects are attached to any operator.
    if (userDataInitialized.EnableExtendedOperatorInformation)
      {
      this.rootLock = new PageStream(userDataAvailable, -1, valuesAvailable);
      // The secondary parser's context is a FunctionTable tied to the container's
      // ContentStreamContainer; its flags are set before it is assigned as the context.
      FunctionTable fontcontainer = new FunctionTable((object) null);
      fontcontainer.UncheckDatabase = userDataAvailable.ContentStreamContainer;
      fontcontainer.SortPackage = false;
      fontcontainer.IncreaseFunction = true;
      this.rootLock.Context = fontcontainer;
      }
    }

  /// <summary>
  /// Numeric operands come in doubleOperands with the count at index 0 and the values from index 1,
  /// so "0.2 0.4 0.6 rg" arrives as {3, 0.2, 0.4, 0.6}. Names, strings and arrays come in
  /// objectOperands.
  /// </summary>
  public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands)
    {
    // The secondary parser handles the operator first, so any visual object it makes for this
    // operator is already in SplitMenu when the cases below read it.
    if (this.rootLock != null)
      this.rootLock.HandleOperator(operatorType, doubleOperands, objectOperands);
    // Stays null for any operator type no case handles; then nothing is forwarded to the
    // transform.
    PdfContentStreamOperator contentStreamOperator = (PdfContentStreamOperator) null;
    switch (operatorType)
      {
      // These operators carry no operands, so a plain PdfContentStreamOperator holding just the
      // type is enough.
      case PdfContentStreamOperatorType.BeginText:
      case PdfContentStreamOperatorType.BeginCompatibilitySection:
      case PdfContentStreamOperatorType.EndMarkedContent:
      case PdfContentStreamOperatorType.EndText:
      case PdfContentStreamOperatorType.EndCompatibilitySection:
      case PdfContentStreamOperatorType.CloseSubpath:
      case PdfContentStreamOperatorType.SaveGraphicsState:
      case PdfContentStreamOperatorType.RestoreGraphicsState:
      case PdfContentStreamOperatorType.MoveStartNextTextLine:
        contentStreamOperator = new PdfContentStreamOperator(operatorType);
        break;
      default:
        // The inner switch and the if chain after it cover the operators that need operands,
        // resources or a visual object.
        switch (operatorType)
          {
          case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
          case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
          case PdfContentStreamOperatorType.FillNonZeroStroke:
          case PdfContentStreamOperatorType.FillEvenOddStroke:
          case PdfContentStreamOperatorType.FillNonZero:
          case PdfContentStreamOperatorType.FillNonZero2:
          case PdfContentStreamOperatorType.FillOddEven:
          case PdfContentStreamOperatorType.EndPath:
          case PdfContentStreamOperatorType.Stroke:
          case PdfContentStreamOperatorType.CloseStroke:
            // Painting operators take the path object the secondary parser built, so the path's
            // geometry travels with the operator that ends the path. Clearing the list keeps that
            // object from being attached to a later operator.
            PdfPathVisualObject pathVisualObject1 = (PdfPathVisualObject) null;
            if (this.rootLock != null)
              {
              pathVisualObject1 = this.rootLock.SplitMenu[0] as PdfPathVisualObject;
              this.rootLock.SplitMenu.Clear();
              }
            contentStreamOperator = (PdfContentStreamOperator) new PdfPathPaintingOperator(operatorType, pathVisualObject1);
            break;
          default:
            // Clipping takes the pending path object in the same way as painting and also clears
            // the list.
            if (operatorType == PdfContentStreamOperatorType.SetClipNonZero || operatorType == PdfContentStreamOperatorType.SetClipEvenOdd)
              {
              PdfPathVisualObject pathVisualObject2 = (PdfPathVisualObject) null;
              if (this.rootLock != null)
                {
                pathVisualObject2 = this.rootLock.SplitMenu[0] as PdfPathVisualObject;
                this.rootLock.SplitMenu.Clear();
                }
              contentStreamOperator = (PdfContentStreamOperator) new PdfPathClippingOperator(operatorType, pathVisualObject2);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.CCurveTo)
              {
              // Curves and matrices read six numbers from slots 1 through 6; slot 0 holds the
              // count and is skipped.
              contentStreamOperator = (PdfContentStreamOperator) new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.ConcatenateMatrix)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidth)
              {
              // The glyph width form takes two numbers; the bounding-box form checked next takes
              // six.
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetGrayFill)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetGrayFillOperator(doubleOperands[1]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetGrayStroke)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetGrayStrokeOperator(doubleOperands[1]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetRgbFill)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetRgbStroke)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetCmykFill)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetCmykStroke)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetFlatnessTolerance)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetLineJoin)
              {
              // The number is truncated to int and cast to the enum, so 1.0 becomes join value 1.
              // A C# enum cast keeps values that match no named member, so out-of-range numbers
              // pass through unchanged.
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetLineJoinOperator((PdfLineJoin) (int) doubleOperands[1]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetLineCap)
              {
              // Cap style is converted the same way as the line join above.
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetLineCapOperator((PdfLineCap) (int) doubleOperands[1]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.LineTo)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.MoveTo)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetMiterLimit)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetMiterLimitOperator(doubleOperands[1]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.Rectangle)
              {
              // A rectangle reads x, y, width and height from slots 1 through 4.
              contentStreamOperator = (PdfContentStreamOperator) new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetFillColor)
              {
              // The count in slot 0 sizes the copy, so {3, 0.2, 0.4, 0.6} yields {0.2, 0.4, 0.6}.
              // This handles any number of color components.
              double[] doubleOperands1 = new double[(int) doubleOperands[0]];
              Array.Copy((Array) doubleOperands, 1, (Array) doubleOperands1, 0, doubleOperands1.Length);
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetFillColorOperator(doubleOperands1);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetStrokeColor)
              {
              double[] doubleOperands1 = new double[(int) doubleOperands[0]];
              Array.Copy((Array) doubleOperands, 1, (Array) doubleOperands1, 0, doubleOperands1.Length);
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetStrokeColorOperator(doubleOperands1);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetFillColorN)
              {
              double[] doubleOperands1 = (double[]) null;
              // With no numeric components, for example a pattern given only by name, the array
              // stays null instead of empty. The pattern name, if any, comes from the first object
              // operand.
              if (doubleOperands[0] > 0.0)
                {
                doubleOperands1 = new double[(int) doubleOperands[0]];
                Array.Copy((Array) doubleOperands, 1, (Array) doubleOperands1, 0, doubleOperands1.Length);
                }
              PdfCosName objectOperand = (PdfCosName) null;
              if (objectOperands.Count > 0)
                objectOperand = objectOperands[0] as PdfCosName;
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetFillColorNOperator(doubleOperands1, objectOperand);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetStrokeColorN)
              {
              double[] doubleOperands1 = (double[]) null;
              // Same rule as the fill case: no numbers gives a null array, not an empty one.
              if (doubleOperands[0] > 0.0)
                {
                doubleOperands1 = new double[(int) doubleOperands[0]];
                Array.Copy((Array) doubleOperands, 1, (Array) doubleOperands1, 0, doubleOperands1.Length);
                }
              PdfCosName objectOperand = (PdfCosName) null;
              if (objectOperands.Count > 0)
                objectOperand = objectOperands[0] as PdfCosName;
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetStrokeColorNOperator(doubleOperands1, objectOperand);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetCharacterSpacing)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetCharacterSpacingOperator(doubleOperands[1]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.MoveTextPosition)
              {
              // Both text position moves read a horizontal and a vertical offset from slots 1 and
              // 2.
              contentStreamOperator = (PdfContentStreamOperator) new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetTextLeading)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetTextLeadingOperator(doubleOperands[1]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetTextMatrix)
              {
              // The text matrix takes six numbers, in the same slots as the concatenated matrix.
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetTextRendering)
              {
              // The rendering mode is truncated to int before it is stored.
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetTextRenderingOperator((int) doubleOperands[1]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetTextRise)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetTextRiseOperator(doubleOperands[1]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetWordSpacing)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetWordSpacingOperator(doubleOperands[1]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetTextHorizontalScaling)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.VCurveTo)
              {
              // Both shortened curve forms take four numbers each, from slots 1 through 4.
              contentStreamOperator = (PdfContentStreamOperator) new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetLineWidth)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetLineWidthOperator(doubleOperands[1]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.YCurveTo)
              {
              contentStreamOperator = (PdfContentStreamOperator) new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetFillColorSpace)
              {
              // A color space resource named by the operand is tried first, and otherwise the name
              // itself is used. Names absent from the resources, such as device color space names,
              // therefore still reach CreateFromCosColorSpace. With no object operand, both the
              // name and the object stay null.
              PdfCosName name = (PdfCosName) null;
              PdfCosObject pdfCosObject = (PdfCosObject) null;
              if (objectOperands.Count > 0)
                {
                name = objectOperands[0] as PdfCosName;
                pdfCosObject = (this.context as PdfContentStreamContainer).GetColorSpaceResource(name);
                if (pdfCosObject == null)
                  pdfCosObject = (PdfCosObject) name;
                }
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetFillColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(pdfCosObject));
              // The operator gets the same container that the name was resolved against.
              contentStreamOperator.Context = this.context as PdfContentStreamContainer;
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetStrokeColorSpace)
              {
              // Stroke color space follows the fill rules: resource first, then the bare name, and
              // null when no operand is given.
              PdfCosName name = (PdfCosName) null;
              PdfCosObject pdfCosObject = (PdfCosObject) null;
              if (objectOperands.Count > 0)
                {
                name = objectOperands[0] as PdfCosName;
                pdfCosObject = (this.context as PdfContentStreamContainer).GetColorSpaceResource(name);
                if (pdfCosObject == null)
                  pdfCosObject = (PdfCosObject) name;
                }
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetStrokeColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(pdfCosObject));
              contentStreamOperator.Context = this.context as PdfContentStreamContainer;
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetGraphicsState)
              {
              // Only the graphics state name is kept; unlike color spaces and shadings, no
              // resource lookup happens here.
              PdfCosName objectOperand = (PdfCosName) null;
              if (objectOperands.Count > 0)
                objectOperand = objectOperands[0] as PdfCosName;
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetGraphicsStateOperator(objectOperand);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetShading)
              {
              PdfCosName objectOperand1 = (PdfCosName) null;
              PdfCosDictionaryContainer dictionaryContainer = (PdfCosDictionaryContainer) null;
              if (objectOperands.Count > 0)
                {
                objectOperand1 = objectOperands[0] as PdfCosName;
                // The shading resource is kept only if it is a dictionary container; any other
                // type becomes null through the as cast.
                dictionaryContainer = (this.context as PdfContentStreamContainer).GetShadingResource(objectOperand1) as PdfCosDictionaryContainer;
                }
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetShadingOperator(objectOperand1, dictionaryContainer);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetRenderingIntent)
              {
              PdfCosName objectOperand = (PdfCosName) null;
              if (objectOperands.Count > 0)
                objectOperand = objectOperands[0] as PdfCosName;
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetRenderingIntentOperator(objectOperand);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
              {
              PdfCosName objectOperand1 = (PdfCosName) null;
              if (objectOperands.Count > 0)
                objectOperand1 = objectOperands[0] as PdfCosName;
              // The property list is whatever object the second operand holds and is passed on
              // without resolving it.
              PdfCosObject objectOperand2 = objectOperands[1];
              contentStreamOperator = (PdfContentStreamOperator) new PdfBeginMarkedContentPropertyListOperator(objectOperand1, objectOperand2);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.BeginMarkedContent)
              {
              PdfCosName objectOperand = (PdfCosName) null;
              if (objectOperands.Count > 0)
                objectOperand = objectOperands[0] as PdfCosName;
              contentStreamOperator = (PdfContentStreamOperator) new PdfBeginMarkedContentOperator(objectOperand);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
              {
              PdfCosName objectOperand1 = (PdfCosName) null;
              if (objectOperands.Count > 0)
                objectOperand1 = objectOperands[0] as PdfCosName;
              // The marked-content point form reads its second operand the same way as the
              // sequence form above.
              PdfCosObject objectOperand2 = objectOperands[1];
              contentStreamOperator = (PdfContentStreamOperator) new PdfDefineMarkedContentPropertyListOperator(objectOperand1, objectOperand2);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.DefineMarkedContent)
              {
              PdfCosName objectOperand = (PdfCosName) null;
              if (objectOperands.Count > 0)
                objectOperand = objectOperands[0] as PdfCosName;
              contentStreamOperator = (PdfContentStreamOperator) new PdfDefineMarkedContentOperator(objectOperand);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetLineDashPattern)
              {
              PdfCosArray pdfCosArray = (PdfCosArray) null;
              if (objectOperands.Count > 0)
                pdfCosArray = objectOperands[0] as PdfCosArray;
              // The dash array is converted to doubles through ExitVector, and the phase comes
              // from numeric slot 1. A missing or non-array operand gives a null dash array.
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetLineDashPatternOperator(pdfCosArray != null ? pdfCosArray.ExitVector() : (double[]) null, doubleOperands[1]);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.DisplayXObject)
              {
              // The operand names an XObject resource; the resolved stream decides between an
              // image operator and a form operator.
              PdfCosName operand = objectOperands[0] as PdfCosName;
              PdfContentStreamContainer context = this.context as PdfContentStreamContainer;
              PdfCosStream name = context.GetXObjectResource(operand) as PdfCosStream;
              PdfImageVisualObject imageVisualObject = (PdfImageVisualObject) null;
              // A visual object is taken only when the list is non-empty, and only an image visual
              // object survives the as cast. The list is cleared either way.
              if (this.rootLock != null && this.rootLock.SplitMenu.Count > 0)
                {
                imageVisualObject = this.rootLock.SplitMenu[0] as PdfImageVisualObject;
                this.rootLock.SplitMenu.Clear();
                }
              // When the resource does not resolve to a stream, an image operator is still built,
              // with a null stream but with any visual object.
              if (name != null)
                {
                // The entry that FreeForm reads from the stream is compared with a fixed value
                // from VectorContext. A match gives an image operator carrying the stream and the
                // visual object; anything else gives a form operator carrying only the name.
                if (name.FreeForm(VectorContext.CloneMenu(510), (string) null) == VectorContext.CloneMenu(13389))
                  contentStreamOperator = (PdfContentStreamOperator) new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, name, imageVisualObject);
                else
                  contentStreamOperator = (PdfContentStreamOperator) new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);
                }
              else
                contentStreamOperator = (PdfContentStreamOperator) new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, (PdfCosStream) null, imageVisualObject);
              // All three branches share this container as the operator's context.
              contentStreamOperator.Context = context;
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.SetTextFontAndSize)
              {
              PdfCosName operand = (PdfCosName) null;
              PdfFont font = (PdfFont) null;
              if (objectOperands.Count > 0)
                {
                operand = objectOperands[0] as PdfCosName;
                // A font is built only when the resource dictionary is found; otherwise the
                // operator carries the name and the size with a null font.
                PdfCosDictionary fontResource = (this.context as PdfContentStreamContainer).GetFontResource(operand);
                if (fontResource != null)
                  font = PdfFont.ChangeFunction(fontResource);
                }
              // The font size comes from numeric slot 1.
              contentStreamOperator = (PdfContentStreamOperator) new PdfSetTextFontAndSizeOperator(operand, doubleOperands[1], font)
              {
                Context = (this.context as PdfContentStreamContainer)
              };
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.ShowText)
              {
              // Text-showing operators take the text visual object the secondary parser built for
              // this string. A non-text entry still clears the list but gives null.
              PdfCosString operand = (PdfCosString) null;
              if (objectOperands.Count > 0)
                operand = objectOperands[0] as PdfCosString;
              PdfTextVisualObject textVisualObject = (PdfTextVisualObject) null;
              if (this.rootLock != null && this.rootLock.SplitMenu.Count > 0)
                {
                textVisualObject = this.rootLock.SplitMenu[0] as PdfTextVisualObject;
                this.rootLock.SplitMenu.Clear();
                }
              contentStreamOperator = (PdfContentStreamOperator) new PdfShowTextOperator(operand, textVisualObject);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.ShowText2)
              {
              // The array operand, which mixes strings and positioning numbers, is passed on
              // unchanged.
              PdfCosArray operand = (PdfCosArray) null;
              if (objectOperands.Count > 0)
                operand = objectOperands[0] as PdfCosArray;
              PdfTextVisualObject textVisualObject = (PdfTextVisualObject) null;
              if (this.rootLock != null && this.rootLock.SplitMenu.Count > 0)
                {
                textVisualObject = this.rootLock.SplitMenu[0] as PdfTextVisualObject;
                this.rootLock.SplitMenu.Clear();
                }
              contentStreamOperator = (PdfContentStreamOperator) new PdfShowText2Operator(operand, textVisualObject);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.ShowText3)
              {
              // This form reads the same single string operand as the plain show-text case.
              PdfCosString objectOperand = (PdfCosString) null;
              if (objectOperands.Count > 0)
                objectOperand = objectOperands[0] as PdfCosString;
              PdfTextVisualObject textVisualObject = (PdfTextVisualObject) null;
              if (this.rootLock != null && this.rootLock.SplitMenu.Count > 0)
                {
                textVisualObject = this.rootLock.SplitMenu[0] as PdfTextVisualObject;
                this.rootLock.SplitMenu.Clear();
                }
              contentStreamOperator = (PdfContentStreamOperator) new PdfShowText3Operator(objectOperand, textVisualObject);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.ShowText4)
              {
              PdfCosString objectOperand = (PdfCosString) null;
              if (objectOperands.Count > 0)
                objectOperand = objectOperands[0] as PdfCosString;
              PdfTextVisualObject textVisualObject = (PdfTextVisualObject) null;
              if (this.rootLock != null && this.rootLock.SplitMenu.Count > 0)
                {
                textVisualObject = this.rootLock.SplitMenu[0] as PdfTextVisualObject;
                this.rootLock.SplitMenu.Clear();
                }
              // Slots 1 and 2 hold the two spacing numbers that come before the string.
              contentStreamOperator = (PdfContentStreamOperator) new PdfShowText4Operator(objectOperand, doubleOperands[1], doubleOperands[2], textVisualObject);
              break;
              }
            if (operatorType == PdfContentStreamOperatorType.BeginImage)
              {
              PdfImageVisualObject imageVisualObject = (PdfImageVisualObject) null;
              // When a visual image exists, the inline image is rebuilt from that object's stored
              // stream dictionary and image bytes, and the header is not parsed here.
              if (this.rootLock != null && this.rootLock.SplitMenu.Count > 0)
                {
                imageVisualObject = this.rootLock.SplitMenu[0] as PdfImageVisualObject;
                this.rootLock.SplitMenu.Clear();
                contentStreamOperator = (PdfContentStreamOperator) new PdfBeginImageDataOperator((PdfCosDictionary) imageVisualObject.Image.CosStream, imageVisualObject.Image.ImageStream.ToArray(), imageVisualObject);
                break;
                }
              // Without a visual object, the inline image header is loaded from the base parser's
              // token source and work buffer, and HandleInlineImage turns it into image data.
              PdfCosDictionary header = this.dataToken.LoadDomain(this.workBuffer, 0L, 0);
              // The CS entry is read as a name before the header is handed on; the ColorSpace
              // entry is read after that call returns.
              PdfCosName originalColorSpaceId = header[PdfNames.CS] as PdfCosName;
              PdfVisualImage pdfVisualImage = PdfContentParser.HandleInlineImage(this.context as PdfContentStreamContainer, header, true, null);
              PdfCosObject originalColorSpace = header[PdfNames.ColorSpace];
              // The buffer is exactly the stream's length, and a MemoryStream built over a byte
              // array cannot grow, so WriteTo fills the buffer with the image bytes.
              byte[] buffer = new byte[pdfVisualImage.ImageStream.Length];
              MemoryStream memoryStream = new MemoryStream(buffer);
              pdfVisualImage.ImageStream.WriteTo((Stream) memoryStream);
              // For mask images every bit is flipped, byte by byte, so 0x0F becomes 0xF0 and 0x00
              // becomes 0xFF. Other images keep their bytes.
              if (pdfVisualImage.IsImageMask)
                {
                for (int index = 0; index < buffer.Length; ++index)
                  buffer[index] = (byte) ~buffer[index];
                }
              // With the Filter entry removed, the header no longer names an encoding for the
              // bytes passed with it.
              header[PdfNames.Filter] = (PdfCosObject) null;
              // The original color space object and its name are attached after construction.
              contentStreamOperator = (PdfContentStreamOperator) new PdfBeginImageDataOperator(header, buffer);
              (contentStreamOperator as PdfBeginImageDataOperator).OriginalColorSpace = originalColorSpace;
              (contentStreamOperator as PdfBeginImageDataOperator).OriginalColorSpaceID = originalColorSpaceId;
              break;
              }
            // Types matching none of the checks reach this point with the operator still null.
            break;
          }
        break;
      }
    // Unhandled types stop here, although the secondary parser has already seen them.
    if (contentStreamOperator == null)
      return;
    // Each built operator goes to the transform in the order HandleOperator is called.
    this.outputInitialized.ProcessBuilder(contentStreamOperator);
    }
  }
}
