/*
 * Feeds PDF content-stream operators into a PdfPageContentAnalysis by turning each operator type
 * that HandleOperator receives into the matching Analyze call on that analysis. Numeric operands
 * come in doubleOperands, with the count at index 0 and the values from index 1. Names, strings,
 * arrays and dictionaries come in objectOperands. Resource names are looked up through the base
 * parser's context, and pattern and form XObject resources are passed back to the analysis
 * together with the ancestors set. When the analysis turns on extended operator information, a
 * second parser (TemplateQueue) sees every operator first, and painting, text and image operators
 * take the visual object it left in ShowContext.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Content.Analyzers;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Acts as a PdfContentParser whose per-operator work goes to the analysis stored in
    /// containerSet, with an optional inner parser that supplies visual objects.
    /// </summary>
    internal class IconCollection : PdfContentParser
    {
        /// <summary>
        /// Inner parser that supplies visual objects. It is null unless
        /// EnableExtendedOperatorInformation was set at construction, so every use below is guarded
        /// by a null check.
        /// </summary>
        private TemplateQueue optionsPosition;

        /// <summary>
        /// Target of every Analyze call. It is never reassigned after construction, and the
        /// constructor reads a property from it, so it cannot be null.
        /// </summary>
        private PdfPageContentAnalysis containerSet;

        /// <summary>
        /// Passes the container and the message bytes to the base parser, then builds the inner
        /// parser from the same two arguments only when the analysis asks for extended operator
        /// information.
        /// </summary>
        internal IconCollection(PdfContentStreamContainer valuesEnabled, PdfPageContentAnalysis optionsCollection, byte[] currentMessage)
            : base(valuesEnabled, currentMessage)
        {
            containerSet = optionsCollection;
            // The inner parser is created once here. If the flag is off, optionsPosition stays
            // null and every visual-object argument passed below stays null.
            if (optionsCollection.EnableExtendedOperatorInformation)
            {
                // Shares the same container and message bytes as this parser, so both read the
                // same content.
                optionsPosition = new TemplateQueue(valuesEnabled, -1, currentMessage);
                // Sets the inner parser's Context to a FileAttribute built with a null argument
                // and pointed at the container's ContentStreamContainer, with TestCommand false
                // and FreeMemory true.
                FileAttribute fileAttribute = new FileAttribute(null);
                fileAttribute.DetachDomain = valuesEnabled.ContentStreamContainer;
                fileAttribute.TestCommand = false;
                fileAttribute.FreeMemory = true;
                optionsPosition.Context = fileAttribute;
            }
        }

        /// <summary>
        /// Dispatches one parsed operator. Operator types that have no case in the switch only
        /// reach the inner parser and produce no analysis call.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // The inner parser handles the operator before the switch runs, so any object it adds
            // to ShowContext for this operator is ready when the case below reads ShowContext[0].
            if (optionsPosition != null)
            {
                optionsPosition.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
            }
            // These stay null unless the inner parser supplies an object. The Analyze methods
            // therefore receive null whenever extended information is off or the first ShowContext
            // entry has another type.
            PdfPathVisualObject pdfPathVisualObject = null;
            PdfTextVisualObject pdfTextVisualObject = null;
            PdfImageVisualObject pdfImageVisualObject = null;
            // Scratch arrays for the dash-pattern and color-component cases. They are declared
            // outside the switch because C# case labels share one scope.
            double[] array2;
            double[] array;
            // Each case reads fixed operand positions from index 1 upward. The parser must
            // therefore supply at least as many values as the case reads, or the array index
            // throws.
            switch (operatorType)
            {
                // Operators without operands are forwarded as bare calls and need no operand
                // checks.
                case PdfContentStreamOperatorType.BeginText:
                    containerSet.AnalyzeBeginTextOperator();
                    break;
                case PdfContentStreamOperatorType.EndText:
                    containerSet.AnalyzeEndTextOperator();
                    break;
                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                    containerSet.AnalyzeBeginCompatibilitySectionOperator();
                    break;
                case PdfContentStreamOperatorType.EndCompatibilitySection:
                    containerSet.AnalyzeEndCompatibilitySectionOperator();
                    break;
                case PdfContentStreamOperatorType.CloseSubpath:
                    containerSet.AnalyzeCloseSubpathOperator();
                    break;
                case PdfContentStreamOperatorType.SaveGraphicsState:
                    containerSet.AnalyzeSaveGraphicsStateOperator();
                    break;
                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    containerSet.AnalyzeRestoreGraphicsStateOperator();
                    break;
                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    containerSet.AnalyzeMoveStartNextTextLineOperator();
                    break;
                case PdfContentStreamOperatorType.EndMarkedContent:
                    containerSet.AnalyzeEndMarkedContentOperator();
                    break;
                // Each path-painting and clipping case from here to SetClipEvenOdd follows one
                // pattern. It takes ShowContext[0] cast to PdfPathVisualObject, clears the list,
                // and calls the matching Analyze method. The list must hold at least one entry
                // when the inner parser exists, because indexing an empty List throws.
                case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
                    if (optionsPosition != null)
                    {
                        // The as cast gives null rather than throwing when the first entry is a
                        // text or image object.
                        pdfPathVisualObject = optionsPosition.ShowContext[0] as PdfPathVisualObject;
                        // Clearing discards every entry, not only the first. Without it, the next
                        // operator would read this operator's leftover object at index 0.
                        optionsPosition.ShowContext.Clear();
                    }
                    // Even without an inner parser, the analysis receives the operator with a null
                    // path object.
                    containerSet.AnalyzeCloseFillNonZeroStrokeOperator(pdfPathVisualObject);
                    break;
                case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
                    if (optionsPosition != null)
                    {
                        pdfPathVisualObject = optionsPosition.ShowContext[0] as PdfPathVisualObject;
                        optionsPosition.ShowContext.Clear();
                    }
                    containerSet.AnalyzeCloseFillEvenOddStrokeOperator(pdfPathVisualObject);
                    break;
                case PdfContentStreamOperatorType.FillNonZeroStroke:
                    if (optionsPosition != null)
                    {
                        pdfPathVisualObject = optionsPosition.ShowContext[0] as PdfPathVisualObject;
                        optionsPosition.ShowContext.Clear();
                    }
                    containerSet.AnalyzeFillNonZeroStrokeOperator(pdfPathVisualObject);
                    break;
                case PdfContentStreamOperatorType.FillEvenOddStroke:
                    if (optionsPosition != null)
                    {
                        pdfPathVisualObject = optionsPosition.ShowContext[0] as PdfPathVisualObject;
                        optionsPosition.ShowContext.Clear();
                    }
                    containerSet.AnalyzeFillEvenOddStrokeOperator(pdfPathVisualObject);
                    break;
                // FillNonZero and FillNonZero2 are separate operator types with separate Analyze
                // methods, although both follow the same consume-and-clear steps.
                case PdfContentStreamOperatorType.FillNonZero:
                    if (optionsPosition != null)
                    {
                        pdfPathVisualObject = optionsPosition.ShowContext[0] as PdfPathVisualObject;
                        optionsPosition.ShowContext.Clear();
                    }
                    containerSet.AnalyzeFillNonZeroOperator(pdfPathVisualObject);
                    break;
                case PdfContentStreamOperatorType.FillNonZero2:
                    if (optionsPosition != null)
                    {
                        pdfPathVisualObject = optionsPosition.ShowContext[0] as PdfPathVisualObject;
                        optionsPosition.ShowContext.Clear();
                    }
                    containerSet.AnalyzeFillNonZero2Operator(pdfPathVisualObject);
                    break;
                case PdfContentStreamOperatorType.FillOddEven:
                    if (optionsPosition != null)
                    {
                        pdfPathVisualObject = optionsPosition.ShowContext[0] as PdfPathVisualObject;
                        optionsPosition.ShowContext.Clear();
                    }
                    containerSet.AnalyzeFillOddEvenOperator(pdfPathVisualObject);
                    break;
                case PdfContentStreamOperatorType.Stroke:
                    if (optionsPosition != null)
                    {
                        pdfPathVisualObject = optionsPosition.ShowContext[0] as PdfPathVisualObject;
                        optionsPosition.ShowContext.Clear();
                    }
                    containerSet.AnalyzeStrokeOperator(pdfPathVisualObject);
                    break;
                case PdfContentStreamOperatorType.CloseStroke:
                    if (optionsPosition != null)
                    {
                        pdfPathVisualObject = optionsPosition.ShowContext[0] as PdfPathVisualObject;
                        optionsPosition.ShowContext.Clear();
                    }
                    containerSet.AnalyzeCloseStrokeOperator(pdfPathVisualObject);
                    break;
                case PdfContentStreamOperatorType.EndPath:
                    if (optionsPosition != null)
                    {
                        pdfPathVisualObject = optionsPosition.ShowContext[0] as PdfPathVisualObject;
                        optionsPosition.ShowContext.Clear();
                    }
                    containerSet.AnalyzeEndPathOperator(pdfPathVisualObject);
                    break;
                // Clip operators also consume a path object, in the same way as the painting
                // operators above.
                case PdfContentStreamOperatorType.SetClipNonZero:
                    if (optionsPosition != null)
                    {
                        pdfPathVisualObject = optionsPosition.ShowContext[0] as PdfPathVisualObject;
                        optionsPosition.ShowContext.Clear();
                    }
                    containerSet.AnalyzeSetClipNonZeroOperator(pdfPathVisualObject);
                    break;
                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    if (optionsPosition != null)
                    {
                        pdfPathVisualObject = optionsPosition.ShowContext[0] as PdfPathVisualObject;
                        optionsPosition.ShowContext.Clear();
                    }
                    containerSet.AnalyzeSetClipEvenOddOperator(pdfPathVisualObject);
                    break;
                // The six matrix numbers are read from indexes 1 to 6, skipping the count at index
                // 0.
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    containerSet.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    containerSet.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    containerSet.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.SetGrayFill:
                    containerSet.AnalyzeSetGrayFillOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetGrayStroke:
                    containerSet.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetRgbFill:
                    containerSet.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;
                case PdfContentStreamOperatorType.SetRgbStroke:
                    containerSet.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;
                case PdfContentStreamOperatorType.SetCmykFill:
                    containerSet.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetCmykStroke:
                    containerSet.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetMiterLimit:
                    containerSet.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    containerSet.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineJoin:
                    // The numeric operand is cast to int, which truncates toward zero. For
                    // example, 1.7 becomes 1 and -0.5 becomes 0.
                    containerSet.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineCap:
                    containerSet.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineWidth:
                    containerSet.AnalyzeSetLineWidthOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineDashPattern:
                    // The dash array is the first object operand converted with CleanStore. It is
                    // null when no object operand exists or when the first one is not a
                    // PdfCosArray. The phase comes from the numeric operands.
                    array2 = ((objectOperands.Count <= 0) ? null : (objectOperands[0] as PdfCosArray))?.CleanStore();
                    containerSet.AnalyzeSetLineDashPatternOperator(array2, doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.MoveTo:
                    containerSet.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.LineTo:
                    containerSet.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.CCurveTo:
                    containerSet.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.YCurveTo:
                    containerSet.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.VCurveTo:
                    containerSet.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.Rectangle:
                    containerSet.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetStrokeColor:
                    {
                        // The count at index 0 sets the component length. For example, operands
                        // [3, 0.1, 0.2, 0.3] give the array [0.1, 0.2, 0.3]. A count larger than
                        // the values present makes Array.Copy throw.
                        array = new double[(int)doubleOperands[0]];
                        Array.Copy(doubleOperands, 1, array, 0, array.Length);
                        containerSet.AnalyzeSetStrokeColorOperator(array);
                        break;
                    }
                case PdfContentStreamOperatorType.SetFillColor:
                    {
                        // This case uses the same count-then-copy layout as the stroke color case
                        // above.
                        array = new double[(int)doubleOperands[0]];
                        Array.Copy(doubleOperands, 1, array, 0, array.Length);
                        containerSet.AnalyzeSetFillColorOperator(array);
                        break;
                    }
                case PdfContentStreamOperatorType.SetFillColorN:
                    {
                        // The components stay null when the count is zero, which happens when only
                        // a pattern name is given. For example, [2, 0.2, 0.4] gives [0.2, 0.4].
                        double[] fillComponents = null;
                        if (doubleOperands[0] > 0.0)
                        {
                            fillComponents = new double[(int)doubleOperands[0]];
                            Array.Copy(doubleOperands, 1, fillComponents, 0, fillComponents.Length);
                        }
                        PdfCosName pdfCosName5 = null;
                        PdfCosDictionary patternResource = null;
                        // The pattern name is optional. If it is present, the name is resolved as
                        // a pattern resource through the container held in the base parser's
                        // context.
                        if (objectOperands.Count > 0)
                        {
                            pdfCosName5 = (objectOperands[0] as PdfCosName);
                            patternResource = (context as PdfContentStreamContainer).GetPatternResource(pdfCosName5);
                        }
                        // The color operator is reported before the pattern dictionary is
                        // searched. SearchTextFile receives the ancestors set, so the nested
                        // content is handled with the same ancestry as this stream.
                        containerSet.AnalyzeSetFillColorNOperator(fillComponents, pdfCosName5);
                        if (patternResource != null)
                        {
                            containerSet.SearchTextFile(patternResource, ancestors);
                        }
                        break;
                    }
                case PdfContentStreamOperatorType.SetStrokeColorN:
                    {
                        // The stroke side repeats the fill logic: optional components from the
                        // count, then an optional pattern name.
                        double[] strokeComponents = null;
                        if (doubleOperands[0] > 0.0)
                        {
                            strokeComponents = new double[(int)doubleOperands[0]];
                            Array.Copy(doubleOperands, 1, strokeComponents, 0, strokeComponents.Length);
                        }
                        PdfCosName pdfCosName6 = null;
                        PdfCosDictionary patternResource = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosName6 = (objectOperands[0] as PdfCosName);
                            patternResource = (context as PdfContentStreamContainer).GetPatternResource(pdfCosName6);
                        }
                        // The stroke operator is reported first, and only then is the pattern
                        // resource searched.
                        containerSet.AnalyzeSetStrokeColorNOperator(strokeComponents, pdfCosName6);
                        if (patternResource != null)
                        {
                            containerSet.SearchTextFile(patternResource, ancestors);
                        }
                        break;
                    }
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    {
                        PdfCosName pdfCosName3 = null;
                        PdfCosObject pdfCosObject = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosName3 = (objectOperands[0] as PdfCosName);
                            pdfCosObject = (context as PdfContentStreamContainer).GetColorSpaceResource(pdfCosName3);
                            // A name that is not found among the color space resources is passed
                            // as the color space object itself. This covers names used directly by
                            // the PDF standard, such as DeviceRGB, as well as names that resolve
                            // to nothing. Without an object operand, CreateFromCosColorSpace
                            // receives null.
                            if (pdfCosObject == null)
                            {
                                pdfCosObject = pdfCosName3;
                            }
                        }
                        // The analysis receives both the operand name and the color space built
                        // from the resolved object.
                        containerSet.AnalyzeSetFillColorSpaceOperator(pdfCosName3, PdfColorSpace.CreateFromCosColorSpace(pdfCosObject));
                        break;
                    }
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    {
                        PdfCosName pdfCosName = null;
                        PdfCosObject pdfCosObject2 = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosName = (objectOperands[0] as PdfCosName);
                            pdfCosObject2 = (context as PdfContentStreamContainer).GetColorSpaceResource(pdfCosName);
                            // The stroke color space falls back to the bare name in the same way
                            // as the fill case.
                            if (pdfCosObject2 == null)
                            {
                                pdfCosObject2 = pdfCosName;
                            }
                        }
                        containerSet.AnalyzeSetStrokeColorSpaceOperator(pdfCosName, PdfColorSpace.CreateFromCosColorSpace(pdfCosObject2));
                        break;
                    }
                case PdfContentStreamOperatorType.SetGraphicsState:
                    {
                        PdfCosName pdfCosName7 = null;
                        PdfCosDictionary graphicsStateResource = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosName7 = (objectOperands[0] as PdfCosName);
                            // The resolved resource is cast to PdfCosDictionaryContainer. A
                            // resource of any other type reaches the analysis as null, together
                            // with the name.
                            graphicsStateResource = (context as PdfContentStreamContainer).GetGraphicsStateResource(pdfCosName7) as PdfCosDictionaryContainer;
                        }
                        containerSet.AnalyzeSetGraphicsStateOperator(pdfCosName7, graphicsStateResource);
                        break;
                    }
                case PdfContentStreamOperatorType.SetShading:
                    {
                        PdfCosName pdfCosName8 = null;
                        PdfCosDictionary shadingResource = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosName8 = (objectOperands[0] as PdfCosName);
                            // The shading dictionary is looked up by name and forwarded together
                            // with that name. It is null when no name operand exists.
                            shadingResource = (context as PdfContentStreamContainer).GetShadingResource(pdfCosName8);
                        }
                        containerSet.AnalyzeSetShadingOperator(pdfCosName8, shadingResource);
                        break;
                    }
                case PdfContentStreamOperatorType.SetRenderingIntent:
                    {
                        PdfCosName pdfCosName9 = null;
                        if (objectOperands.Count > 0)
                        {
                            // The intent name is forwarded as-is without any resource lookup, and
                            // it may be null.
                            pdfCosName9 = (objectOperands[0] as PdfCosName);
                        }
                        containerSet.AnalyzeSetRenderingIntentOperator(pdfCosName9);
                        break;
                    }
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    containerSet.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetWordSpacing:
                    containerSet.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    containerSet.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextRise:
                    containerSet.AnalyzeSetTextRiseOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextLeading:
                    containerSet.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextRendering:
                    // The rendering mode is truncated to int like the line join and line cap
                    // values.
                    containerSet.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.MoveTextPosition:
                    containerSet.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    containerSet.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.SetTextMatrix:
                    // The text matrix uses the same six-value layout from index 1 as
                    // ConcatenateMatrix.
                    containerSet.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    {
                        PdfCosName pdfCosName4 = null;
                        PdfCosDictionary fontResource = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosName4 = (objectOperands[0] as PdfCosName);
                            fontResource = (context as PdfContentStreamContainer).GetFontResource(pdfCosName4);
                        }
                        // The font size defaults to 0.0 when the numeric count is zero. Otherwise
                        // it is the first value, so a font operand followed by 12 gives fontSize
                        // 12.
                        double fontSize = 0.0;
                        if (doubleOperands[0] > 0.0)
                        {
                            fontSize = doubleOperands[1];
                        }
                        containerSet.AnalyzeSetTextFontAndSizeOperator(pdfCosName4, fontSize, fontResource);
                        break;
                    }
                // The four show-text cases take ShowContext[0] as a PdfTextVisualObject and clear
                // the list, in the same way the painting operators handle path objects.
                case PdfContentStreamOperatorType.ShowText:
                    {
                        PdfCosString pdfCosString6 = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosString6 = (objectOperands[0] as PdfCosString);
                        }
                        if (optionsPosition != null)
                        {
                            pdfTextVisualObject = (optionsPosition.ShowContext[0] as PdfTextVisualObject);
                            optionsPosition.ShowContext.Clear();
                        }
                        containerSet.AnalyzeShowTextOperator(pdfCosString6, pdfTextVisualObject);
                        break;
                    }
                case PdfContentStreamOperatorType.ShowText2:
                    {
                        // The operand here is an array rather than a string. It is null if the
                        // first object operand is missing or is not a PdfCosArray.
                        PdfCosArray pdfCosArray = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosArray = (objectOperands[0] as PdfCosArray);
                        }
                        if (optionsPosition != null)
                        {
                            pdfTextVisualObject = (optionsPosition.ShowContext[0] as PdfTextVisualObject);
                            optionsPosition.ShowContext.Clear();
                        }
                        containerSet.AnalyzeShowText2Operator(pdfCosArray, pdfTextVisualObject);
                        break;
                    }
                case PdfContentStreamOperatorType.ShowText3:
                    {
                        PdfCosString pdfCosString5 = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosString5 = (objectOperands[0] as PdfCosString);
                        }
                        if (optionsPosition != null)
                        {
                            pdfTextVisualObject = (optionsPosition.ShowContext[0] as PdfTextVisualObject);
                            optionsPosition.ShowContext.Clear();
                        }
                        containerSet.AnalyzeShowText3Operator(pdfCosString5, pdfTextVisualObject);
                        break;
                    }
                case PdfContentStreamOperatorType.ShowText4:
                    {
                        PdfCosString pdfCosString4 = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosString4 = (objectOperands[0] as PdfCosString);
                        }
                        if (optionsPosition != null)
                        {
                            pdfTextVisualObject = (optionsPosition.ShowContext[0] as PdfTextVisualObject);
                            optionsPosition.ShowContext.Clear();
                        }
                        // This variant also forwards two numeric operands from indexes 1 and 2
                        // along with the string.
                        containerSet.AnalyzeShowText4Operator(pdfCosString4, doubleOperands[1], doubleOperands[2], pdfTextVisualObject);
                        break;
                    }
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    {
                        PdfCosName pdfCosName10 = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosName10 = (objectOperands[0] as PdfCosName);
                        }
                        // The property list is read from objectOperands[1] without a count check.
                        // This case therefore requires two object operands, and a non-dictionary
                        // operand becomes null.
                        containerSet.AnalyzeBeginMarkedContentPropertyListOperator(pdfCosName10, objectOperands[1] as PdfCosDictionary);
                        break;
                    }
                case PdfContentStreamOperatorType.BeginMarkedContent:
                    {
                        PdfCosName pdfCosName11 = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosName11 = (objectOperands[0] as PdfCosName);
                        }
                        containerSet.AnalyzeBeginMarkedContentOperator(pdfCosName11);
                        break;
                    }
                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    {
                        PdfCosName pdfCosName2 = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosName2 = (objectOperands[0] as PdfCosName);
                        }
                        // This case has the same two-object-operand requirement as
                        // BeginMarkedContentPropertyList.
                        containerSet.AnalyzeDefineMarkedContentPropertyListOperator(pdfCosName2, objectOperands[1] as PdfCosDictionary);
                        break;
                    }
                case PdfContentStreamOperatorType.DefineMarkedContent:
                    {
                        PdfCosName pdfCosName = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosName = (objectOperands[0] as PdfCosName);
                        }
                        containerSet.AnalyzeDefineMarkedContentOperator(pdfCosName);
                        break;
                    }
                // An inline image goes down one of two paths. With the inner parser, the analysis
                // gets the visual object's CosStream together with the object. Without it, this
                // parser reads the image dictionary itself and forwards it with a null visual
                // object.
                case PdfContentStreamOperatorType.BeginImage:
                    {
                        if (optionsPosition != null)
                        {
                            // Here the ShowContext entry is dereferenced directly, so it must be a
                            // PdfImageVisualObject.
                            pdfImageVisualObject = (optionsPosition.ShowContext[0] as PdfImageVisualObject);
                            optionsPosition.ShowContext.Clear();
                            containerSet.AnalyzeBeginImageOperator(pdfImageVisualObject.Image.CosStream, pdfImageVisualObject);
                            break;
                        }
                        // HandleTemplate is called on the base parser's stream with offset 0L and
                        // 0, and returns the inline image dictionary.
                        PdfCosDictionary pdfCosDictionary = eventManager.HandleTemplate(stream, 0L, 0);
                        PdfCosObject value = pdfCosDictionary[PdfNames.CS];
                        // Builds a PdfVisualImage from the dictionary through the container held
                        // in context. The true argument and the null argument are passed as shown.
                        PdfVisualImage pdfVisualImage = HandleInlineImage(context as PdfContentStreamContainer, pdfCosDictionary, true, null);
                        PdfCosObject pdfCosObject3 = pdfCosDictionary[PdfNames.ColorSpace];
                        // Copies the image stream into a byte array of exactly its length, through
                        // a MemoryStream wrapped around that array.
                        byte[] array3 = new byte[pdfVisualImage.ImageStream.Length];
                        MemoryStream memoryStream = new MemoryStream(array3);
                        pdfVisualImage.ImageStream.WriteTo(memoryStream);
                        // For image masks, every byte of the copied buffer is bit-inverted. For
                        // example, 0x0F becomes 0xF0 and 0xFF becomes 0x00.
                        if (pdfVisualImage.IsImageMask)
                        {
                            for (int i = 0; i < array3.Length; i++)
                            {
                                array3[i] = (byte)(~array3[i]);
                            }
                        }
                        // The Filter entry of the dictionary is set to null before the dictionary
                        // reaches the analysis.
                        pdfCosDictionary[PdfNames.Filter] = null;
                        containerSet.AnalyzeBeginImageOperator(pdfCosDictionary, null);
                        break;
                    }
                case PdfContentStreamOperatorType.DisplayXObject:
                    {
                        // The name is cast from the first object operand without a count check, so
                        // this case needs at least one object operand.
                        PdfCosName pdfCosName = objectOperands[0] as PdfCosName;
                        // The resource is resolved and cast to PdfCosStream. A missing resource or
                        // a non-stream resource gives null.
                        PdfCosStream pdfCosStream = (context as PdfContentStreamContainer).GetXObjectResource(pdfCosName) as PdfCosStream;
                        if (pdfCosStream != null)
                        {
                            // Only streams whose Subtype equals Image consume a ShowContext entry.
                            // Form XObjects and unresolved names leave ShowContext untouched.
                            if (pdfCosStream[PdfNames.Subtype] == PdfNames.Image)
                            {
                                if (optionsPosition != null)
                                {
                                    pdfImageVisualObject = (optionsPosition.ShowContext[0] as PdfImageVisualObject);
                                    optionsPosition.ShowContext.Clear();
                                }
                                containerSet.AnalyzeDisplayImageXObjectOperator(pdfCosName, pdfCosStream, pdfImageVisualObject);
                            }
                            else
                            {
                                // A form XObject is first reported, then passed to HandleControl
                                // with the ancestors set, so that its own content is processed.
                                containerSet.AnalyzeDisplayFormXObjectOperator(pdfCosName, pdfCosStream);
                                containerSet.HandleControl(pdfCosStream, ancestors);
                            }
                        }
                        else
                        {
                            // An unresolved name is still reported as an image XObject, with a
                            // null stream and a null visual object.
                            containerSet.AnalyzeDisplayImageXObjectOperator(pdfCosName, pdfCosStream, pdfImageVisualObject);
                        }
                        break;
                    }
            }
        }
    }
}
