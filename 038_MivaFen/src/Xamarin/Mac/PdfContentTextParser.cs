/*
 * Turns the operators of a PDF content stream into calls on a PdfPageContentAnalysis, one Analyze
 * method per operator type, after first handing each operator to an optional BitmapEventArgs
 * consumer. The constructor decides whether that consumer exists from the analysis object's
 * EnableExtendedOperatorInformation flag. When it exists, the painting, text-showing and image
 * branches take the visual object the consumer left in its AddCondition collection, clear that
 * collection, and pass the object along with the operator; otherwise they pass null. Named
 * operands are resolved through the container held in the base class's context before the analysis
 * sees them, and patterns and form XObjects are also passed on with the ancestors set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Content.Analyzers;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Parser subclass that holds the analysis target and an optional consumer, and overrides only
    /// HandleOperator; tokenizing and operand collection stay in PdfContentParser.
    /// </summary>
    internal class PdfContentTextParser : PdfContentParser
    {
        /// <summary>
        /// previousFilter and lockHandle go to the base constructor, and the same previousFilter
        /// and lockHandle are given to the consumer, so both read from the same container.
        /// </summary>
        internal PdfContentTextParser(PdfContentStreamContainer previousFilter, PdfPageContentAnalysis owner, byte[] lockHandle) : base(previousFilter, lockHandle)
        {
            analysis = owner;
            // Without this flag the consumer stays null, and every branch of HandleOperator falls
            // back to passing null visual objects to the analysis.
            if (owner.EnableExtendedOperatorInformation)
            {
                this.consumer = new BitmapEventArgs(previousFilter, -1, lockHandle);
                // The editor is fully configured, including its OrderServer taken from the
                // container's ContentStreamContainer, before it is attached as the consumer's
                // Context.
                TeltanexEditor editor = new TeltanexEditor(null);
                editor.OrderServer = previousFilter.ContentStreamContainer;
                editor.GeneratePlugin = false;
                editor.AllocateConfig = true;
                this.consumer.Context = editor;
            }
        }

        /// <summary>
        /// Operands arrive split in two: doubleOperands holds the numeric ones starting at index 1,
        /// with index 0 holding their count (CopyCountedOperands reads it that way), while
        /// objectOperands holds names, strings, arrays and dictionaries in order. Fixed-arity
        /// branches read indices 1..n directly without checking the count.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Forwarding comes before the switch because the branches below read the consumer's
            // AddCondition right after this call, for the same operator.
            if (consumer != null)
            {
                consumer.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
            }
            // These stay null unless a branch fills them from the consumer, so without a consumer
            // the analysis always receives null visual objects.
            PdfPathVisualObject visualPath = null;
            PdfTextVisualObject visualText = null;
            PdfImageVisualObject visualImage = null;

            // Operator types without a case here get no analysis call, though the consumer above
            // has still seen them.
            switch (operatorType)
            {
                // Text-object and compatibility-section markers, subpath closing, graphics-state
                // save/restore and next-line moves carry no operands, so they map straight onto
                // argument-free analysis calls.
                case PdfContentStreamOperatorType.BeginText:
                    analysis.AnalyzeBeginTextOperator();
                    break;
                case PdfContentStreamOperatorType.EndText:
                    analysis.AnalyzeEndTextOperator();
                    break;
                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                    analysis.AnalyzeBeginCompatibilitySectionOperator();
                    break;
                case PdfContentStreamOperatorType.EndCompatibilitySection:
                    analysis.AnalyzeEndCompatibilitySectionOperator();
                    break;
                case PdfContentStreamOperatorType.CloseSubpath:
                    analysis.AnalyzeCloseSubpathOperator();
                    break;
                case PdfContentStreamOperatorType.SaveGraphicsState:
                    analysis.AnalyzeSaveGraphicsStateOperator();
                    break;
                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    analysis.AnalyzeRestoreGraphicsStateOperator();
                    break;
                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    analysis.AnalyzeMoveStartNextTextLineOperator();
                    break;
                // Path-painting pattern repeated for every painting and clipping operator: take
                // entry 0 of AddCondition as a PdfPathVisualObject, which gives null if it is some
                // other type, then clear the collection so the next operator does not read this
                // entry again.
                case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
                    if (this.consumer != null)
                    {
                        visualPath = this.consumer.AddCondition[0] as PdfPathVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeCloseFillNonZeroStrokeOperator(visualPath);
                    break;
                case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
                    if (this.consumer != null)
                    {
                        visualPath = this.consumer.AddCondition[0] as PdfPathVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeCloseFillEvenOddStrokeOperator(visualPath);
                    break;
                case PdfContentStreamOperatorType.FillNonZeroStroke:
                    if (this.consumer != null)
                    {
                        visualPath = this.consumer.AddCondition[0] as PdfPathVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeFillNonZeroStrokeOperator(visualPath);
                    break;
                case PdfContentStreamOperatorType.FillEvenOddStroke:
                    if (this.consumer != null)
                    {
                        visualPath = this.consumer.AddCondition[0] as PdfPathVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeFillEvenOddStrokeOperator(visualPath);
                    break;
                case PdfContentStreamOperatorType.FillNonZero:
                    if (this.consumer != null)
                    {
                        visualPath = this.consumer.AddCondition[0] as PdfPathVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeFillNonZeroOperator(visualPath);
                    break;
                case PdfContentStreamOperatorType.FillNonZero2:
                    if (this.consumer != null)
                    {
                        visualPath = this.consumer.AddCondition[0] as PdfPathVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeFillNonZero2Operator(visualPath);
                    break;
                case PdfContentStreamOperatorType.Stroke:
                    if (this.consumer != null)
                    {
                        visualPath = this.consumer.AddCondition[0] as PdfPathVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeStrokeOperator(visualPath);
                    break;
                case PdfContentStreamOperatorType.CloseStroke:
                    if (this.consumer != null)
                    {
                        visualPath = this.consumer.AddCondition[0] as PdfPathVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeCloseStrokeOperator(visualPath);
                    break;
                case PdfContentStreamOperatorType.EndPath:
                    if (this.consumer != null)
                    {
                        visualPath = this.consumer.AddCondition[0] as PdfPathVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeEndPathOperator(visualPath);
                    break;
                // Clipping operators follow the same read-then-clear pattern as painting, so the
                // consumer's path object also reaches the analysis for clips.
                case PdfContentStreamOperatorType.SetClipNonZero:
                    if (this.consumer != null)
                    {
                        visualPath = this.consumer.AddCondition[0] as PdfPathVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeSetClipNonZeroOperator(visualPath);
                    break;
                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    if (this.consumer != null)
                    {
                        visualPath = this.consumer.AddCondition[0] as PdfPathVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeSetClipEvenOddOperator(visualPath);
                    break;
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    // Six matrix operands sit at indices 1..6; for "1 0 0 1 50 100 cm" the array
                    // is {6, 1, 0, 0, 1, 50, 100}, so index 0 (the count) is skipped.
                    analysis.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.SetGrayFill:
                    analysis.AnalyzeSetGrayFillOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetGrayStroke:
                    analysis.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetRgbFill:
                    analysis.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;
                case PdfContentStreamOperatorType.SetRgbStroke:
                    analysis.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;
                case PdfContentStreamOperatorType.SetCmykFill:
                    analysis.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetCmykStroke:
                    analysis.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetMiterLimit:
                    analysis.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    analysis.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineJoin:
                    // The cast truncates toward zero, so an operand of 1.9 becomes line join 1;
                    // line cap and text rendering mode below are converted the same way.
                    analysis.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineCap:
                    analysis.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineWidth:
                    analysis.AnalyzeSetLineWidthOperator(doubleOperands[1]);
                    break;
                // The dash array is an object operand and the phase a numeric one; when the first
                // object operand is missing or is not a PdfCosArray, the analysis gets a null
                // array but still gets the phase from index 1.
                case PdfContentStreamOperatorType.SetLineDashPattern:
                    PdfCosArray dashArray = null;
                    if (objectOperands.Count > 0)
                    {
                        dashArray = objectOperands[0] as PdfCosArray;
                    }
                    double[] darray = dashArray != null ? dashArray.ShowGroup() : null;
                    analysis.AnalyzeSetLineDashPatternOperator(darray, doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.MoveTo:
                    analysis.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.LineTo:
                    analysis.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.CCurveTo:
                    analysis.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.YCurveTo:
                    analysis.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.VCurveTo:
                    analysis.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.Rectangle:
                    analysis.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetStrokeColor:
                    // Stroke and fill colour take a variable number of components, so the count at
                    // index 0 decides how many values are copied; see CopyCountedOperands for the
                    // clamping.
                    double[] strokeColors = CopyCountedOperands(doubleOperands);
                    analysis.AnalyzeSetStrokeColorOperator(strokeColors);
                    break;
                case PdfContentStreamOperatorType.SetFillColor:
                    double[] fillColors = CopyCountedOperands(doubleOperands);
                    analysis.AnalyzeSetFillColorOperator(fillColors);
                    break;
                // The name is first looked up as a colour-space resource; if there is no such
                // resource, the name object itself is passed to CreateFromCosColorSpace, so names
                // that are not resource entries still reach the factory.
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    PdfCosName fillColorSpaceName = null;
                    PdfCosObject colorSpace = null;
                    if (objectOperands.Count > 0)
                    {
                        fillColorSpaceName = objectOperands[0] as PdfCosName;
                        colorSpace = (this.context as PdfContentStreamContainer).GetColorSpaceResource(fillColorSpaceName);
                        if (colorSpace == null)
                        {
                            colorSpace = fillColorSpaceName;
                        }
                    }
                    // With no object operand both the name and the colour-space object stay null,
                    // and the factory is still called with null.
                    analysis.AnalyzeSetFillColorSpaceOperator(fillColorSpaceName, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
                    break;
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    PdfCosName strokeColorSpaceName = null;
                    PdfCosObject strokeColorSpace = null;
                    if (objectOperands.Count > 0)
                    {
                        strokeColorSpaceName = objectOperands[0] as PdfCosName;
                        strokeColorSpace = (this.context as PdfContentStreamContainer).GetColorSpaceResource(strokeColorSpaceName);
                        if (strokeColorSpace == null)
                        {
                            strokeColorSpace = strokeColorSpaceName;
                        }
                    }
                    analysis.AnalyzeSetStrokeColorSpaceOperator(strokeColorSpaceName, PdfColorSpace.CreateFromCosColorSpace(strokeColorSpace));
                    break;
                // Components are copied only when the count is positive, so a pattern given by
                // name alone yields a null component array rather than an empty one.
                case PdfContentStreamOperatorType.SetFillColorN:
                    double[] fillColorN = null;
                    if (doubleOperands[0] > 0)
                    {
                        fillColorN = CopyCountedOperands(doubleOperands);
                    }
                    PdfCosName fillColorNPatternName = null;
                    PdfCosDictionary fillColorNPatternType = null;
                    if (objectOperands.Count > 0)
                    {
                        fillColorNPatternName = objectOperands[0] as PdfCosName;
                        // The pattern dictionary is looked up only to be registered with
                        // IncreaseTreeNode below; the analysis call itself receives just the name.
                        fillColorNPatternType = (this.context as PdfContentStreamContainer).GetPatternResource(fillColorNPatternName);
                    }
                    analysis.AnalyzeSetFillColorNOperator(fillColorN, fillColorNPatternName);
                    // Registration with the ancestors set runs after the colour call and only when
                    // the name resolved to a pattern resource.
                    if (fillColorNPatternType != null)
                    {
                        analysis.IncreaseTreeNode(fillColorNPatternType, ancestors);
                    }
                    break;
                case PdfContentStreamOperatorType.SetStrokeColorN:
                    double[] strokeColorN = null;
                    if (doubleOperands[0] > 0)
                    {
                        strokeColorN = CopyCountedOperands(doubleOperands);
                    }
                    PdfCosName strokeColorNPatternName = null;
                    PdfCosDictionary strokeColorNPatternType = null;
                    if (objectOperands.Count > 0)
                    {
                        strokeColorNPatternName = objectOperands[0] as PdfCosName;
                        strokeColorNPatternType = (this.context as PdfContentStreamContainer).GetPatternResource(strokeColorNPatternName);
                    }
                    analysis.AnalyzeSetStrokeColorNOperator(strokeColorN, strokeColorNPatternName);
                    if (strokeColorNPatternType != null)
                    {
                        analysis.IncreaseTreeNode(strokeColorNPatternType, ancestors);
                    }
                    break;
                case PdfContentStreamOperatorType.SetGraphicsState:
                    PdfCosName graphicsStateName = null;
                    PdfCosDictionary graphicsState = null;
                    if (objectOperands.Count > 0)
                    {
                        graphicsStateName = objectOperands[0] as PdfCosName;
                        // The graphics-state resource is kept only if it is a
                        // PdfCosDictionaryContainer; any other resource type yields null while the
                        // name is still passed on.
                        graphicsState = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(graphicsStateName) as PdfCosDictionaryContainer;
                    }
                    analysis.AnalyzeSetGraphicsStateOperator(graphicsStateName, graphicsState);
                    break;
                case PdfContentStreamOperatorType.SetShading:
                    PdfCosName shadingName = null;
                    PdfCosDictionary shadingType = null;
                    if (objectOperands.Count > 0)
                    {
                        shadingName = objectOperands[0] as PdfCosName;
                        // The shading dictionary goes to the analysis together with its name; an
                        // unresolved name gives a null dictionary.
                        shadingType = (this.context as PdfContentStreamContainer).GetShadingResource(shadingName);
                    }
                    analysis.AnalyzeSetShadingOperator(shadingName, shadingType);
                    break;
                case PdfContentStreamOperatorType.SetRenderingIntent:
                    PdfCosName intentName = null;
                    if (objectOperands.Count > 0)
                    {
                        intentName = objectOperands[0] as PdfCosName;
                    }
                    analysis.AnalyzeSetRenderingIntentOperator(intentName);
                    break;
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    PdfCosName propTag = null;
                    if (objectOperands.Count > 0)
                    {
                        propTag = objectOperands[0] as PdfCosName;
                    }
                    // The property list is taken only when a second object operand exists and is a
                    // PdfCosDictionary; any other operand type, or a single operand, yields null.
                    analysis.AnalyzeBeginMarkedContentPropertyListOperator(propTag, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
                    break;
                case PdfContentStreamOperatorType.BeginMarkedContent:
                    PdfCosName markedTag = null;
                    if (objectOperands.Count > 0)
                    {
                        markedTag = objectOperands[0] as PdfCosName;
                    }
                    analysis.AnalyzeBeginMarkedContentOperator(markedTag);
                    break;
                case PdfContentStreamOperatorType.EndMarkedContent:
                    analysis.AnalyzeEndMarkedContentOperator();
                    break;
                case PdfContentStreamOperatorType.FillOddEven:
                    if (this.consumer != null)
                    {
                        visualPath = this.consumer.AddCondition[0] as PdfPathVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeFillOddEvenOperator(visualPath);
                    break;
                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    analysis.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    analysis.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    analysis.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetWordSpacing:
                    analysis.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    analysis.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextRise:
                    analysis.AnalyzeSetTextRiseOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextLeading:
                    analysis.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextRendering:
                    analysis.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.MoveTextPosition:
                    analysis.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    analysis.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.SetTextMatrix:
                    analysis.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    PdfCosName fontName = null;
                    PdfCosDictionary font = null;
                    if (objectOperands.Count > 0)
                    {
                        fontName = objectOperands[0] as PdfCosName;
                        font = (this.context as PdfContentStreamContainer).GetFontResource(fontName);
                    }
                    double fontSize = 0;
                    // A zero count leaves the size at 0, so a font name without a numeric operand
                    // is analysed at size 0 instead of reading index 1.
                    if (doubleOperands[0] > 0)
                    {
                        fontSize = doubleOperands[1];
                    }
                    analysis.AnalyzeSetTextFontAndSizeOperator(fontName, fontSize, font);

                    break;
                // Text-showing branches use the same consumer pattern as paths, but read a
                // PdfTextVisualObject; a non-text entry gives null.
                case PdfContentStreamOperatorType.ShowText:
                    PdfCosString toPrint = null;
                    if (objectOperands.Count > 0)
                    {
                        toPrint = objectOperands[0] as PdfCosString;
                    }
                    if (this.consumer != null)
                    {
                        visualText = this.consumer.AddCondition[0] as PdfTextVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeShowTextOperator(toPrint, visualText);
                    break;
                case PdfContentStreamOperatorType.ShowText2:
                    // This variant takes its operand as a PdfCosArray instead of a string, so a
                    // string operand here would give null.
                    PdfCosArray showText2String = null;
                    if (objectOperands.Count > 0)
                    {
                        showText2String = objectOperands[0] as PdfCosArray;
                    }
                    if (this.consumer != null)
                    {
                        visualText = this.consumer.AddCondition[0] as PdfTextVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeShowText2Operator(showText2String, visualText);
                    break;
                case PdfContentStreamOperatorType.ShowText3:
                    PdfCosString showText3String = null;
                    if (objectOperands.Count > 0)
                    {
                        showText3String = objectOperands[0] as PdfCosString;
                    }
                    if (this.consumer != null)
                    {
                        visualText = this.consumer.AddCondition[0] as PdfTextVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    analysis.AnalyzeShowText3Operator(showText3String, visualText);
                    break;
                case PdfContentStreamOperatorType.ShowText4:
                    PdfCosString showText4String = null;
                    if (objectOperands.Count > 0)
                    {
                        showText4String = objectOperands[0] as PdfCosString;
                    }
                    if (this.consumer != null)
                    {
                        visualText = this.consumer.AddCondition[0] as PdfTextVisualObject;
                        this.consumer.AddCondition.Clear();
                    }
                    // Besides the string, this variant reads two numeric operands at indices 1 and
                    // 2 and passes them before the visual object.
                    analysis.AnalyzeShowText4Operator(showText4String, doubleOperands[1], doubleOperands[2], visualText);
                    break;
                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    PdfCosName propTagName = null;
                    if (objectOperands.Count > 0)
                    {
                        propTagName = objectOperands[0] as PdfCosName;
                    }
                    // Same operand handling as the property-list begin operator above: tag from
                    // the first object operand, dictionary only if a second one is a
                    // PdfCosDictionary.
                    analysis.AnalyzeDefineMarkedContentPropertyListOperator(propTagName, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
                    break;
                case PdfContentStreamOperatorType.DefineMarkedContent:
                    PdfCosName markedTagName = null;
                    if (objectOperands.Count > 0)
                    {
                        markedTagName = objectOperands[0] as PdfCosName;
                    }
                    analysis.AnalyzeDefineMarkedContentOperator(markedTagName);
                    break;
                // With a consumer, the image comes from the consumer's PdfImageVisualObject and
                // its image's CosStream is analysed; without one, the inline image is rebuilt here
                // from the parser's own buffers.
                case PdfContentStreamOperatorType.BeginImage:
                    if (this.consumer != null)
                    {
                        visualImage = this.consumer.AddCondition[0] as PdfImageVisualObject;
                        this.consumer.AddCondition.Clear();
                        analysis.AnalyzeBeginImageOperator(visualImage.Image.CosStream, visualImage);
                    }
                    else
                    {
                        // The inline image dictionary is built by the base class's nameMap from
                        // workBuffer, starting at offsets 0 and 0.
                        PdfCosDictionary imageNode = this.nameMap.InsertNetwork(workBuffer, 0, 0);
                        PdfCosObject colorSpaceT1 = imageNode[PdfNames.CS];

                        // HandleInlineImage receives the container from context, the dictionary,
                        // true and a null final argument, and returns the image whose stream is
                        // copied below.
                        PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, imageNode, true, null);
                        PdfCosObject colorSpaceT2 = imageNode[PdfNames.ColorSpace];

                        // The buffer is sized to the stream length up front and wrapped in a
                        // MemoryStream, so WriteTo fills exactly that array.
                        byte[] imageData = new byte[image.ImageStream.Length];
                        MemoryStream imageStream = new MemoryStream(imageData);

                        image.ImageStream.WriteTo(imageStream);

                        if (image.IsImageMask)
                        {
                            for (int i = 0; i < imageData.Length; ++i)
                            {
                                imageData[i] = (byte)~imageData[i];
                            }
                        }

                        // The Filter entry is cleared on the dictionary that goes to the analysis,
                        // and this branch passes no visual object.
                        imageNode[PdfNames.Filter] = null;
                        analysis.AnalyzeBeginImageOperator(imageNode, null);
                    }
                    break;
                case PdfContentStreamOperatorType.DisplayXObject:
                    // The XObject name is read from the first object operand and resolved as an
                    // XObject resource; a resource that is not a PdfCosStream leaves xObj null.
                    PdfCosName xObjName = objectOperands[0] as PdfCosName;
                    PdfCosStream xObj = (this.context as PdfContentStreamContainer).GetXObjectResource(xObjName) as PdfCosStream;
                    if (xObj != null)
                    {
                        PdfCosObject xObjType = xObj.OrderAssistant(MemoryContext.AttachToolbar(439), null);

                        // The entry read from the stream is compared with a second
                        // MemoryContext.AttachToolbar value: on a match the stream is treated as
                        // an image XObject, and on anything else as a form.
                        if (xObjType == MemoryContext.AttachToolbar(12840))
                        {
                            // Only the image path reads and clears the consumer's collection; the
                            // form path leaves it untouched.
                            if (this.consumer != null)
                            {
                                visualImage = this.consumer.AddCondition[0] as PdfImageVisualObject;
                                this.consumer.AddCondition.Clear();
                            }
                            analysis.AnalyzeDisplayImageXObjectOperator(xObjName, xObj, visualImage);
                        }
                        else
                        {
                            // Forms get two calls, in order: the form analysis, then AttachToolbar
                            // with the same stream and the ancestors set, as patterns get
                            // IncreaseTreeNode above.
                            analysis.AnalyzeDisplayFormXObjectOperator(xObjName, xObj);
                            analysis.AttachToolbar(xObj, ancestors);

                        }
                    }
                    else
                    {
                        // An unresolved XObject is still reported through the image overload, with
                        // a null stream and a null visual object; the consumer's collection is
                        // neither read nor cleared here.
                        analysis.AnalyzeDisplayImageXObjectOperator(xObjName, xObj, visualImage);
                    }

                    break;
            }
        }



        /// <summary>
        /// Copies the numeric operands after the leading count, clamped to what the array holds.
        /// Example: {3, 0.2, 0.4, 0.6} gives count 3, Min(3, 3) = 3, so {0.2, 0.4, 0.6}. If index 0
        /// says 5 on that array, Min(5, 3) gives 3 values. A negative count gives Max(0, …) = 0 and
        /// an empty array, and a count of 2.7 truncates to 2.
        /// </summary>
        private static double[] CopyCountedOperands(double[] doubleOperands)
        {
            int count = (int)doubleOperands[0];
            count = Math.Max(0, Math.Min(count, doubleOperands.Length - 1));
            double[] values = new double[count];
            Array.Copy(doubleOperands, 1, values, 0, count);
            return values;
        }

        /// <summary>
        /// Target of every Analyze call; set once in the constructor from the owner argument.
        /// </summary>
        private PdfPageContentAnalysis analysis;

        /// <summary>
        /// Null unless EnableExtendedOperatorInformation was set at construction; each use in
        /// HandleOperator checks for null first.
        /// </summary>
        private BitmapEventArgs consumer;
    }
}
