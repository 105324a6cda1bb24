/*
 * Walks a page content stream operator by operator and forwards each operator, with its operands
 * unpacked, to a PdfPageContentAnalysis. Numeric operands arrive in a double array: slot 0 holds
 * the operand count and slots 1 onward hold the values. Object operands such as names, strings and
 * arrays arrive in a separate list. When extended operator information is enabled, a GroupSet
 * processor handles each operator first, and painting, text-showing and image operators take the
 * visual object it produced from its InsertPage list and pass it to the analysis. Resource names
 * are looked up in the content container before the analysis sees them, and form XObjects are
 * descended into through the analysis.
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

// ReSharper disable once CheckNamespace
namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// A content parser whose only job is to route the operators it reads into
    /// PdfPageContentAnalysis callbacks. It holds no page state of its own beyond the analysis and
    /// the optional visual-object processor.
    /// </summary>
    internal class DomainSite : PdfContentParser
    {
        /// <summary>
        /// The analysis is kept for the parser's whole life. The buffer is shared with the base
        /// parser and, when extended information is on, with the GroupSet as well.
        /// </summary>
        internal DomainSite(PdfContentStreamContainer contentContainer, PdfPageContentAnalysis analysis, byte[] buffer)
            : base(contentContainer, buffer)
        {
            // Every case in HandleOperator reports to this object, so it has to be set before any
            // operator is parsed.
            contentAnalysis = analysis;

            // The processor is built only when the analysis asks for extended operator
            // information. When it is absent, visualObjectsProcessor stays null and each visual
            // object passed to the analysis is null.
            if (analysis.EnableExtendedOperatorInformation)
            {
                visualObjectsProcessor = new GroupSet(contentContainer, -1, buffer);

                // The processor's context points at the container's ContentStreamContainer and
                // sets CopyPartition to false and DisposeServer to true. It is assigned after the
                // GroupSet is constructed and before any operator reaches it.
                var context = new StubTable(null);
                context.ChangeResource = contentContainer.ContentStreamContainer;
                context.CopyPartition = false;
                context.DisposeServer = true;

                visualObjectsProcessor.Context = context;
            }
        }

        /// <summary>
        /// Handles one parsed operator. Numeric operands sit at doubleOperands[1..n] with n in
        /// doubleOperands[0]. Named resources are resolved through the base context cast to
        /// PdfContentStreamContainer. The ancestors set is passed unchanged to the calls that
        /// descend into patterns and forms.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Forwarding happens before the switch, so the GroupSet has already processed this
            // same operator and filled InsertPage when the cases below read from it.
            if (visualObjectsProcessor != null)
            {
                visualObjectsProcessor.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
            }

            // These stay null unless a processor exists and returns an object of the matching
            // type, so the analysis must accept null visual objects.
            PdfPathVisualObject pathVisualObject = null;
            PdfTextVisualObject textVisualObject = null;
            PdfImageVisualObject imageVisualObject = null;

            // Operator types without a case here are seen only by the visual-object processor. The
            // analysis receives no callback for them.
            switch (operatorType)
            {
                case PdfContentStreamOperatorType.BeginText:
                    contentAnalysis.AnalyzeBeginTextOperator();
                    break;

                case PdfContentStreamOperatorType.EndText:
                    contentAnalysis.AnalyzeEndTextOperator();
                    break;

                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                    contentAnalysis.AnalyzeBeginCompatibilitySectionOperator();
                    break;

                case PdfContentStreamOperatorType.EndCompatibilitySection:
                    contentAnalysis.AnalyzeEndCompatibilitySectionOperator();
                    break;

                // CloseSubpath only changes the current path and paints nothing, so unlike the
                // painting operators it takes no visual object.
                case PdfContentStreamOperatorType.CloseSubpath:
                    contentAnalysis.AnalyzeCloseSubpathOperator();
                    break;

                case PdfContentStreamOperatorType.SaveGraphicsState:
                    contentAnalysis.AnalyzeSaveGraphicsStateOperator();
                    break;

                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    contentAnalysis.AnalyzeRestoreGraphicsStateOperator();
                    break;

                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    contentAnalysis.AnalyzeMoveStartNextTextLineOperator();
                    break;

                // Every path-painting and clipping case below follows the same pattern: take the
                // object the processor built for this operator, clear the list, then report the
                // operator with that object.
                case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
                    if (visualObjectsProcessor != null)
                    {
                        // The first entry is cast with 'as', so an entry of another type yields a
                        // null path object rather than an exception.
                        pathVisualObject = visualObjectsProcessor.InsertPage[0] as PdfPathVisualObject;
                        // Clearing here means the next painting, text or image operator reads only
                        // the object produced for itself and not one left over from this one.
                        visualObjectsProcessor.InsertPage.Clear();
                    }

                    // With no processor the path object is still null, so the analysis gets the
                    // operator without geometry.
                    contentAnalysis.AnalyzeCloseFillNonZeroStrokeOperator(pathVisualObject);
                    break;

                case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
                    if (visualObjectsProcessor != null)
                    {
                        pathVisualObject = visualObjectsProcessor.InsertPage[0] as PdfPathVisualObject;
                        visualObjectsProcessor.InsertPage.Clear();
                    }

                    contentAnalysis.AnalyzeCloseFillEvenOddStrokeOperator(pathVisualObject);
                    break;

                case PdfContentStreamOperatorType.FillNonZeroStroke:
                    if (visualObjectsProcessor != null)
                    {
                        pathVisualObject = visualObjectsProcessor.InsertPage[0] as PdfPathVisualObject;
                        visualObjectsProcessor.InsertPage.Clear();
                    }

                    contentAnalysis.AnalyzeFillNonZeroStrokeOperator(pathVisualObject);

                    break;
                case PdfContentStreamOperatorType.FillEvenOddStroke:
                    if (visualObjectsProcessor != null)
                    {
                        pathVisualObject = visualObjectsProcessor.InsertPage[0] as PdfPathVisualObject;
                        visualObjectsProcessor.InsertPage.Clear();
                    }

                    contentAnalysis.AnalyzeFillEvenOddStrokeOperator(pathVisualObject);
                    break;

                case PdfContentStreamOperatorType.FillNonZero:
                    if (visualObjectsProcessor != null)
                    {
                        pathVisualObject = visualObjectsProcessor.InsertPage[0] as PdfPathVisualObject;
                        visualObjectsProcessor.InsertPage.Clear();
                    }

                    contentAnalysis.AnalyzeFillNonZeroOperator(pathVisualObject);
                    break;

                // FillNonZero2 is a separate operator type but consumes the processor's entry
                // exactly as FillNonZero does.
                case PdfContentStreamOperatorType.FillNonZero2:
                    if (visualObjectsProcessor != null)
                    {
                        pathVisualObject = visualObjectsProcessor.InsertPage[0] as PdfPathVisualObject;
                        visualObjectsProcessor.InsertPage.Clear();
                    }

                    contentAnalysis.AnalyzeFillNonZero2Operator(pathVisualObject);
                    break;

                case PdfContentStreamOperatorType.Stroke:
                    if (visualObjectsProcessor != null)
                    {
                        pathVisualObject = visualObjectsProcessor.InsertPage[0] as PdfPathVisualObject;
                        visualObjectsProcessor.InsertPage.Clear();
                    }

                    contentAnalysis.AnalyzeStrokeOperator(pathVisualObject);
                    break;

                case PdfContentStreamOperatorType.CloseStroke:
                    if (visualObjectsProcessor != null)
                    {
                        pathVisualObject = visualObjectsProcessor.InsertPage[0] as PdfPathVisualObject;
                        visualObjectsProcessor.InsertPage.Clear();
                    }

                    contentAnalysis.AnalyzeCloseStrokeOperator(pathVisualObject);
                    break;

                // EndPath paints nothing, but it still takes and clears the processor's entry, so
                // the object built for the discarded path does not carry over to a later operator.
                case PdfContentStreamOperatorType.EndPath:
                    if (visualObjectsProcessor != null)
                    {
                        pathVisualObject = visualObjectsProcessor.InsertPage[0] as PdfPathVisualObject;
                        visualObjectsProcessor.InsertPage.Clear();
                    }

                    contentAnalysis.AnalyzeEndPathOperator(pathVisualObject);
                    break;

                // Clipping operators use the same take-and-clear step as painting, so each clip
                // path reaches the analysis as its own path object.
                case PdfContentStreamOperatorType.SetClipNonZero:
                    if (visualObjectsProcessor != null)
                    {
                        pathVisualObject = visualObjectsProcessor.InsertPage[0] as PdfPathVisualObject;
                        visualObjectsProcessor.InsertPage.Clear();
                    }

                    contentAnalysis.AnalyzeSetClipNonZeroOperator(pathVisualObject);
                    break;

                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    {
                        if (visualObjectsProcessor != null)
                        {
                            pathVisualObject = visualObjectsProcessor.InsertPage[0] as PdfPathVisualObject;
                            visualObjectsProcessor.InsertPage.Clear();
                        }

                        contentAnalysis.AnalyzeSetClipEvenOddOperator(pathVisualObject);
                    }
                    break;

                case PdfContentStreamOperatorType.EndMarkedContent:
                    contentAnalysis.AnalyzeEndMarkedContentOperator();
                    break;

                // FillOddEven is handled the same way as the other fill cases, with its own
                // analysis callback.
                case PdfContentStreamOperatorType.FillOddEven:
                    {
                        if (visualObjectsProcessor != null)
                        {
                            pathVisualObject = visualObjectsProcessor.InsertPage[0] as PdfPathVisualObject;
                            visualObjectsProcessor.InsertPage.Clear();
                        }

                        contentAnalysis.AnalyzeFillOddEvenOperator(pathVisualObject);
                    }
                    break;

                // Operand indexing starts at 1 because slot 0 is the count. For example, "0 750
                // d0" arrives as [2, 0, 750] and passes 0 and 750.
                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    contentAnalysis.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                // The six values go through in stream order. No check is made here that
                // doubleOperands[0] is 6.
                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    contentAnalysis.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;

                // The six matrix values a b c d e f are passed in stream order. For "1 0 0 1 72
                // 720 cm" the operands are [6, 1, 0, 0, 1, 72, 720].
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    contentAnalysis.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;

                case PdfContentStreamOperatorType.SetGrayFill:
                    contentAnalysis.AnalyzeSetGrayFillOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetGrayStroke:
                    contentAnalysis.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
                    break;

                // RGB and CMYK cases read three or four fixed slots, with no use of
                // GetOperandCount.
                case PdfContentStreamOperatorType.SetRgbStroke:
                    contentAnalysis.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;

                case PdfContentStreamOperatorType.SetRgbFill:
                    contentAnalysis.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;

                case PdfContentStreamOperatorType.SetCmykFill:
                    contentAnalysis.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                case PdfContentStreamOperatorType.SetCmykStroke:
                    contentAnalysis.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                case PdfContentStreamOperatorType.SetMiterLimit:
                    contentAnalysis.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    contentAnalysis.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
                    break;

                // Line join, line cap and text rendering mode are stored as doubles and truncated
                // to int by the cast, so 1.0 becomes 1.
                case PdfContentStreamOperatorType.SetLineJoin:
                    contentAnalysis.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetLineCap:
                    contentAnalysis.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetLineWidth:
                    contentAnalysis.AnalyzeSetLineWidthOperator(doubleOperands[1]);
                    break;

                // The dash array comes from the object operand list, while the dash phase is the
                // first numeric operand.
                case PdfContentStreamOperatorType.SetLineDashPattern:
                    PdfCosArray array = null;

                    if (objectOperands.Count > 0)
                    {
                        array = objectOperands[0] as PdfCosArray;
                    }

                    // PublishToolbox turns the COS array into doubles. A missing operand, or a
                    // first operand that is not an array, gives a null dash list.
                    double[] dashList = array != null ? array.PublishToolbox() : null;
                    contentAnalysis.AnalyzeSetLineDashPatternOperator(dashList, doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.MoveTo:
                    contentAnalysis.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                case PdfContentStreamOperatorType.LineTo:
                    contentAnalysis.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                // The c form has six numbers, while the y and v forms below each have four, since
                // one control point coincides with an end point.
                case PdfContentStreamOperatorType.CCurveTo:
                    contentAnalysis.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;

                case PdfContentStreamOperatorType.YCurveTo:
                    contentAnalysis.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                case PdfContentStreamOperatorType.VCurveTo:
                    contentAnalysis.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                case PdfContentStreamOperatorType.Rectangle:
                    contentAnalysis.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                // The number of color components depends on the current color space, so the array
                // is sized from the operand count rather than from a fixed slot count.
                case PdfContentStreamOperatorType.SetFillColor:
                    {
                        // The copy skips slot 0, the count. For "0.2 0.4 0.6 sc" the operands [3,
                        // 0.2, 0.4, 0.6] become {0.2, 0.4, 0.6}. A count of zero gives an empty
                        // array.
                        double[] colorArray = new double[GetOperandCount(doubleOperands)];
                        Array.Copy(doubleOperands, 1, colorArray, 0, colorArray.Length);
                        contentAnalysis.AnalyzeSetFillColorOperator(colorArray);
                    }
                    break;

                // The color space operand is a name. It is resolved through the resource
                // dictionary first, and the resulting COS object is converted by
                // PdfColorSpace.CreateFromCosColorSpace.
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    PdfCosName colorSpaceName = null;
                    PdfCosObject colorSpaceFill = null;

                    if (objectOperands.Count > 0)
                    {
                        colorSpaceName = objectOperands[0] as PdfCosName;
                        colorSpaceFill = (context as PdfContentStreamContainer).GetColorSpaceResource(colorSpaceName);

                        // Device color spaces such as DeviceRGB are named directly in the stream
                        // and are not in the resources, so when the lookup returns null the name
                        // itself is handed to CreateFromCosColorSpace.
                        if (colorSpaceFill == null)
                        {
                            colorSpaceFill = colorSpaceName;
                        }
                    }

                    // If no object operand is present, both the name and the COS object are null
                    // when passed on.
                    contentAnalysis.AnalyzeSetFillColorSpaceOperator(colorSpaceName, PdfColorSpace.CreateFromCosColorSpace(colorSpaceFill));
                    break;

                // This mirrors the fill color space case for stroking, with the same fallback from
                // the resource lookup to the bare name.
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    PdfCosName colorSpaceStrokeName = null;
                    PdfCosObject colorSpaceStroke = null;

                    if (objectOperands.Count > 0)
                    {
                        colorSpaceStrokeName = objectOperands[0] as PdfCosName;
                        colorSpaceStroke = (context as PdfContentStreamContainer).GetColorSpaceResource(colorSpaceStrokeName);

                        if (colorSpaceStroke == null)
                        {
                            colorSpaceStroke = colorSpaceStrokeName;
                        }
                    }

                    contentAnalysis.AnalyzeSetStrokeColorSpaceOperator(colorSpaceStrokeName, PdfColorSpace.CreateFromCosColorSpace(colorSpaceStroke));
                    break;

                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    contentAnalysis.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetWordSpacing:
                    contentAnalysis.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    contentAnalysis.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetTextRise:
                    contentAnalysis.AnalyzeSetTextRiseOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetTextLeading:
                    contentAnalysis.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetTextRendering:
                    contentAnalysis.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.MoveTextPosition:
                    contentAnalysis.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    contentAnalysis.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                case PdfContentStreamOperatorType.SetTextMatrix:
                    contentAnalysis.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;

                // The font name is resolved to its font dictionary through the container's
                // resources. Both stay null if no object operand is present.
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    PdfCosName fontName = null;
                    PdfCosDictionary fontDictionary = null;

                    if (objectOperands.Count > 0)
                    {
                        fontName = objectOperands[0] as PdfCosName;
                        fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
                    }

                    var fontSize = 0d;

                    // The size is read only when the count in slot 0 is positive. Otherwise it
                    // defaults to 0 instead of reading a slot that holds no operand.
                    if (doubleOperands[0] > 0)
                    {
                        fontSize = doubleOperands[1];
                    }

                    contentAnalysis.AnalyzeSetTextFontAndSizeOperator(fontName, fontSize, fontDictionary);
                    break;

                // All four text-showing cases take the processor's text object for this operator
                // and clear the list, as the painting cases do.
                case PdfContentStreamOperatorType.ShowText:
                    PdfCosString showTextString = null;

                    if (objectOperands.Count > 0)
                    {
                        showTextString = objectOperands[0] as PdfCosString;
                    }

                    if (visualObjectsProcessor != null)
                    {
                        textVisualObject = visualObjectsProcessor.InsertPage[0] as PdfTextVisualObject;
                        visualObjectsProcessor.InsertPage.Clear();
                    }

                    contentAnalysis.AnalyzeShowTextOperator(showTextString, textVisualObject);
                    break;

                // This variant's operand is an array (strings mixed with positioning numbers)
                // rather than a single string, so it is cast to PdfCosArray.
                case PdfContentStreamOperatorType.ShowText2:
                    PdfCosArray showTextArray = null;

                    if (objectOperands.Count > 0)
                    {
                        showTextArray = objectOperands[0] as PdfCosArray;
                    }

                    if (visualObjectsProcessor != null)
                    {
                        textVisualObject = visualObjectsProcessor.InsertPage[0] as PdfTextVisualObject;
                        visualObjectsProcessor.InsertPage.Clear();
                    }

                    contentAnalysis.AnalyzeShowText2Operator(showTextArray, textVisualObject);
                    break;

                case PdfContentStreamOperatorType.ShowText3:
                    PdfCosString showTextString3 = null;

                    if (objectOperands.Count > 0)
                    {
                        showTextString3 = objectOperands[0] as PdfCosString;
                    }

                    if (visualObjectsProcessor != null)
                    {
                        textVisualObject = visualObjectsProcessor.InsertPage[0] as PdfTextVisualObject;
                        visualObjectsProcessor.InsertPage.Clear();
                    }

                    contentAnalysis.AnalyzeShowText3Operator(showTextString3, textVisualObject);
                    break;

                // Besides the string, this variant passes two numeric operands from slots 1 and 2.
                case PdfContentStreamOperatorType.ShowText4:
                    PdfCosString showTextString4 = null;

                    if (objectOperands.Count > 0)
                    {
                        showTextString4 = objectOperands[0] as PdfCosString;
                    }

                    if (visualObjectsProcessor != null)
                    {
                        textVisualObject = visualObjectsProcessor.InsertPage[0] as PdfTextVisualObject;
                        visualObjectsProcessor.InsertPage.Clear();
                    }

                    contentAnalysis.AnalyzeShowText4Operator(showTextString4, doubleOperands[1], doubleOperands[2], textVisualObject);
                    break;

                case PdfContentStreamOperatorType.SetStrokeColor:
                    {
                        double[] colorArray = new double[GetOperandCount(doubleOperands)];
                        Array.Copy(doubleOperands, 1, colorArray, 0, colorArray.Length);
                        contentAnalysis.AnalyzeSetStrokeColorOperator(colorArray);
                    }
                    break;

                // Numeric components are copied only when the count is positive, so a pattern
                // given by name alone reports null color values rather than an empty array.
                case PdfContentStreamOperatorType.SetStrokeColorN:
                    {
                        double[] colorValues = null;
                        if (doubleOperands[0] > 0)
                        {
                            colorValues = new double[GetOperandCount(doubleOperands)];
                            Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
                        }

                        PdfCosName patternName = null;
                        PdfCosDictionary patternDictionary = null;

                        // A trailing name operand is looked up as a pattern resource. If no such
                        // pattern exists, the dictionary is null and the step below is skipped.
                        if (objectOperands.Count > 0)
                        {
                            patternName = objectOperands[0] as PdfCosName;
                            patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(patternName);
                        }

                        // The color is reported before the pattern dictionary is passed on, so the
                        // analysis sees the color change ahead of anything DisconnectForm does.
                        contentAnalysis.AnalyzeSetStrokeColorNOperator(colorValues, patternName);

                        if (patternDictionary != null)
                        {
                            // The ancestors set travels with the pattern so that the same chain is
                            // available while the pattern is processed.
                            contentAnalysis.DisconnectForm(patternDictionary, ancestors);
                        }
                    }
                    break;

                // This is the fill counterpart of SetStrokeColorN, with identical operand handling
                // and pattern processing.
                case PdfContentStreamOperatorType.SetFillColorN:
                    {
                        double[] colorValues = null;
                        if (doubleOperands[0] > 0)
                        {
                            colorValues = new double[GetOperandCount(doubleOperands)];
                            Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
                        }

                        PdfCosName patternName = null;
                        PdfCosDictionary patternDictionary = null;

                        if (objectOperands.Count > 0)
                        {
                            patternName = objectOperands[0] as PdfCosName;
                            patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(patternName);
                        }

                        contentAnalysis.AnalyzeSetFillColorNOperator(colorValues, patternName);

                        if (patternDictionary != null)
                        {
                            contentAnalysis.DisconnectForm(patternDictionary, ancestors);
                        }
                    }
                    break;

                // The graphics state name is resolved to its parameter dictionary. A missing
                // operand, a missing resource or a result that is not a PdfCosDictionaryContainer
                // leaves gsDict null.
                case PdfContentStreamOperatorType.SetGraphicsState:
                    PdfCosName gsName = null;
                    PdfCosDictionary gsDict = null;

                    if (objectOperands.Count > 0)
                    {
                        gsName = objectOperands[0] as PdfCosName;
                        gsDict = (context as PdfContentStreamContainer).GetGraphicsStateResource(gsName) as PdfCosDictionaryContainer;
                    }

                    contentAnalysis.AnalyzeSetGraphicsStateOperator(gsName, gsDict);
                    break;

                // Inline images follow one of two paths, depending on whether the visual-object
                // processor exists.
                case PdfContentStreamOperatorType.BeginImage:
                    if (visualObjectsProcessor != null)
                    {
                        imageVisualObject = visualObjectsProcessor.InsertPage[0] as PdfImageVisualObject;
                        visualObjectsProcessor.InsertPage.Clear();

                        // With a processor, the image's own COS stream is reported together with
                        // the visual object.
                        contentAnalysis.AnalyzeBeginImageOperator(imageVisualObject.Image.CosStream, imageVisualObject);
                    }
                    else
                    {
                        // Without a processor, the inline image dictionary is rebuilt here from
                        // the work buffer and decoded through HandleInlineImage against the
                        // container's resources.
                        var dictionary = cancelDisposed.SplitBookmark(workBuffer, 0L, 0);
                        var csCosObject = dictionary[PdfNames.CS];
                        var pdfVisualImage = HandleInlineImage(context as PdfContentStreamContainer, dictionary, true, null);
                        var imageBuffer = new byte[pdfVisualImage.ImageStream.Length];
                        MemoryStream ms = new MemoryStream(imageBuffer);
                        pdfVisualImage.ImageStream.WriteTo(ms);

                        if (pdfVisualImage.IsImageMask)
                        {
                            for (int i = 0; i < imageBuffer.Length; i++)
                            {
                                imageBuffer[i] = (byte)~imageBuffer[i];
                            }
                        }

                        // The Filter entry is cleared before the dictionary reaches the analysis.
                        dictionary[PdfNames.Filter] = null;

                        // No visual object exists on this path, so null is passed.
                        contentAnalysis.AnalyzeBeginImageOperator(dictionary, null);
                    }
                    break;

                // The XObject name is resolved to a stream. A missing name, a missing resource or
                // a resource that is not a stream leaves cs null.
                case PdfContentStreamOperatorType.DisplayXObject:
                    PdfCosName xobjectName = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
                    PdfCosStream cs = (context as PdfContentStreamContainer).GetXObjectResource(xobjectName) as PdfCosStream;

                    if (cs != null)
                    {
                        // The result of ReplaceContext on the stream decides the path: a match
                        // goes down the image path, and anything else is treated as a form.
                        if (cs.ReplaceContext(SelectionResolver.NavigateProcess(439), null) == SelectionResolver.NavigateProcess(12840))
                        {
                            if (visualObjectsProcessor != null)
                            {
                                // Only image XObjects take the processor's entry. Forms leave
                                // InsertPage untouched in this case.
                                imageVisualObject = visualObjectsProcessor.InsertPage[0] as PdfImageVisualObject;
                                visualObjectsProcessor.InsertPage.Clear();
                            }

                            contentAnalysis.AnalyzeDisplayImageXObjectOperator(xobjectName, cs, imageVisualObject);
                        }
                        else
                        {
                            // After the form is reported, the analysis descends into the form's
                            // own content through NavigateProcess, passing the ancestors set so
                            // the chain of enclosing forms goes along.
                            contentAnalysis.AnalyzeDisplayFormXObjectOperator(xobjectName, cs);

                            // navigate inside the cos stream structure.
                            contentAnalysis.NavigateProcess(cs, ancestors);
                        }
                    }
                    else
                    {
                        // An unresolved XObject is still reported through the image callback, with
                        // a null stream and a null visual object, so the analysis sees every Do
                        // operator.
                        contentAnalysis.AnalyzeDisplayImageXObjectOperator(xobjectName, cs, imageVisualObject);
                    }
                    break;

                // The shading name is resolved to its dictionary through the resources, and both
                // are passed so the analysis has the name even when the lookup fails.
                case PdfContentStreamOperatorType.SetShading:
                    PdfCosName shadingName = null;
                    PdfCosDictionary shadingDictionary = null;

                    if (objectOperands.Count > 0)
                    {
                        shadingName = objectOperands[0] as PdfCosName;
                        shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
                    }

                    contentAnalysis.AnalyzeSetShadingOperator(shadingName, shadingDictionary);
                    break;

                // The rendering intent is passed as a name only. No resource lookup applies to it.
                case PdfContentStreamOperatorType.SetRenderingIntent:
                    PdfCosName ri = null;

                    if (objectOperands.Count > 0)
                    {
                        ri = objectOperands[0] as PdfCosName;
                    }

                    contentAnalysis.AnalyzeSetRenderingIntentOperator(ri);
                    break;

                // The marked-content tag is the first object operand. The property list is the
                // second operand, used only when it is an inline dictionary; a named property list
                // arrives as a name, the cast yields null, and nothing is looked up in resources.
                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    PdfCosName dmct1 = null;

                    if (objectOperands.Count > 0)
                    {
                        dmct1 = objectOperands[0] as PdfCosName;
                    }

                    contentAnalysis.AnalyzeDefineMarkedContentPropertyListOperator(dmct1, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
                    break;

                // The tag-only form has no property list, so only the first object operand is
                // read.
                case PdfContentStreamOperatorType.DefineMarkedContent:
                    PdfCosName dmct = null;

                    if (objectOperands.Count > 0)
                    {
                        dmct = objectOperands[0] as PdfCosName;
                    }

                    contentAnalysis.AnalyzeDefineMarkedContentOperator(dmct);
                    break;

                // This is the begin form of the case above, with the same rule for the optional
                // second operand.
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    PdfCosName bmct1 = null;

                    if (objectOperands.Count > 0)
                    {
                        bmct1 = objectOperands[0] as PdfCosName;
                    }

                    contentAnalysis.AnalyzeBeginMarkedContentPropertyListOperator(bmct1, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
                    break;

                case PdfContentStreamOperatorType.BeginMarkedContent:
                    PdfCosName bmct = null;

                    if (objectOperands.Count > 0)
                    {
                        bmct = objectOperands[0] as PdfCosName;
                    }

                    contentAnalysis.AnalyzeBeginMarkedContentOperator(bmct);
                    break;
            }
        }

        /// <summary>
        /// Returns how many numeric operands follow slot 0, capped by the slots actually present.
        /// [3, a, b, c] gives 3, [5, a, b] gives 2, and [2.7, a, b, c, d] gives 2.
        /// </summary>
        private static int GetOperandCount(double[] doubleOperands)
        {
            int available = doubleOperands.Length - 1;
            double count = doubleOperands[0];
            // The "!(count > 0)" form also catches NaN, which fails every comparison, as well as
            // zero and negative counts. An array holding only the count slot returns 0.
            if (!(count > 0) || available <= 0)
            {
                return 0;
            }

            // Taking the smaller value keeps Array.Copy from reading past the end when the count
            // claims more operands than were stored. The cast truncates fractional counts toward
            // zero.
            return count < available ? (int)count : available;
        }

        /// <summary>
        /// Stays null unless the analysis enabled extended operator information. Every case that
        /// reads InsertPage checks it for null first.
        /// </summary>
        private GroupSet visualObjectsProcessor = null;
        /// <summary>
        /// Set once in the constructor and used as the target of every Analyze call in
        /// HandleOperator.
        /// </summary>
        private PdfPageContentAnalysis contentAnalysis = null;
    }
}
