/*
 * Walks a content stream one operator at a time and reports each operator to a
 * PdfPageContentAnalysis, turning raw operands and resource names into the arguments that analysis
 * expects. HandleOperator overrides the base parser's hook and receives each operator with its
 * numeric operands, object operands and the set of ancestor dictionaries. When the analysis
 * enables extended operator information, a ConnectionSet is also built and is fed every operator
 * first. It leaves visual objects in its ViewAction list, and the painting, clipping, text and
 * image cases take the first entry and clear the list before reporting. Names are resolved through
 * the content stream container's resource lookups. Pattern and form XObject resources go back to
 * the analysis together with the ancestors set.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Content.Analyzers;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Internal;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Combines two collaborators: the analysis, which gets a call for every handled operator, and
    /// an optional ConnectionSet, which supplies the visual object for painting, clipping, text and
    /// image operators.
    /// </summary>
    internal class ProjectStream : PdfContentParser
    {

        /// <summary>
        /// The container and bytes go to the base parser, and the analysis is kept for every later
        /// call. Whether the ConnectionSet exists depends only on the analysis flag at construction
        /// time, and changing the flag afterwards has no effect here.
        /// </summary>
        internal ProjectStream(PdfContentStreamContainer target, PdfPageContentAnalysis analysis, byte[] streamContentBytes)
            : base(target, streamContentBytes)
        {
            namesPosition = analysis;

            // With the flag off, namesCollection stays null and every Analyze call below receives
            // a null visual object; inline images then take their own branch.
            if (analysis.EnableExtendedOperatorInformation)
            {
                // Built over the same container and byte array as this parser. It is driven by the
                // HandleOperator calls forwarded from this class.
                namesCollection = new ConnectionSet(target, -1, streamContentBytes);
                // The settings get the target's ContentStreamContainer, ExtractPath off and
                // OpenWindow on, and are installed as the Context before any operator is
                // forwarded.
                DockingPaneToken settings = new DockingPaneToken(null);
                settings.PrintDeployment = target.ContentStreamContainer;
                settings.ExtractPath = false;
                settings.OpenWindow = true;
                namesCollection.Context = settings;
            }
        }

        // Methods
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] operands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Forwarding must come first, because the cases below read ViewAction[0], which has to
            // hold what the ConnectionSet produced for this same operator.
            if (namesCollection != null)
            {
                namesCollection.HandleOperator(operatorType, operands, objectOperands, ancestors);
            }

            // At most one of these is filled per call. Each stays null when namesCollection is
            // null, so the analysis then gets no visual object.
            PdfPathVisualObject path = null;
            PdfTextVisualObject text = null;
            PdfImageVisualObject image = null;

            // state operators
            switch (operatorType)
            {
                case PdfContentStreamOperatorType.SaveGraphicsState:
                    // q
                    namesPosition.AnalyzeSaveGraphicsStateOperator();
                    break;

                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    // Q
                    namesPosition.AnalyzeRestoreGraphicsStateOperator();
                    break;

                // Numeric operands carry their count in operands[0] and values from operands[1]
                // on. For example, "1 0 0 1 50 100 cm" arrives as {6, 1, 0, 0, 1, 50, 100}, so the
                // matrix entries are read from indices 1 to 6.
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    // cm
                    namesPosition.AnalyzeConcatenateMatrixOperator(operands[1], operands[2], operands[3], operands[4], operands[5], operands[6]);
                    break;

                case PdfContentStreamOperatorType.SetLineWidth:
                    // w
                    namesPosition.AnalyzeSetLineWidthOperator(operands[1]);
                    break;

                case PdfContentStreamOperatorType.SetLineCap:
                    // J
                    namesPosition.AnalyzeSetLineCapOperator((int)operands[1]);
                    break;

                case PdfContentStreamOperatorType.SetLineJoin:
                    // j
                    namesPosition.AnalyzeSetLineJoinOperator((int)operands[1]);
                    break;

                case PdfContentStreamOperatorType.SetLineDashPattern:
                    // d
                    PdfCosArray lineDashPatternArray = null;
                    // The dash array is an object operand. When it is missing or is not an array,
                    // the analysis gets a null pattern but still gets the phase from operands[1].
                    if (objectOperands.Count > 0)
                    {
                        lineDashPatternArray = objectOperands[0] as PdfCosArray;
                    }
                    // AttachTemplate turns the array into doubles, for example [3 2] becomes {3,
                    // 2}.
                    double[] attachedLineDashPattern = lineDashPatternArray != null ? lineDashPatternArray.AttachTemplate() : null;
                    namesPosition.AnalyzeSetLineDashPatternOperator(attachedLineDashPattern, operands[1]);
                    break;

                case PdfContentStreamOperatorType.SetMiterLimit:
                    // M
                    namesPosition.AnalyzeSetMiterLimitOperator(operands[1]);
                    break;

                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    // i
                    namesPosition.AnalyzeSetFlatnessToleranceOperator(operands[1]);
                    break;

                case PdfContentStreamOperatorType.SetRenderingIntent:
                    // ri
                    PdfCosName intent = null;
                    // A missing operand, or one that is not a name, reaches the analysis as null,
                    // because the as cast yields null instead of throwing.
                    if (objectOperands.Count > 0)
                    {
                        intent = objectOperands[0] as PdfCosName;
                    }
                    namesPosition.AnalyzeSetRenderingIntentOperator(intent);
                    break;

                case PdfContentStreamOperatorType.SetGraphicsState:
                    // gs
                    PdfCosName graphicsState = null;
                    PdfCosDictionary graphicsStateResource = null;
                    if (objectOperands.Count > 0)
                    {
                        graphicsState = objectOperands[0] as PdfCosName;
                        // The name is looked up in the container's graphics state resources. The
                        // as cast leaves null when the lookup returns anything other than a
                        // PdfCosDictionaryContainer, so the analysis can receive a name with a
                        // null dictionary.
                        graphicsStateResource = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(graphicsState) as PdfCosDictionaryContainer;
                    }
                    namesPosition.AnalyzeSetGraphicsStateOperator(graphicsState, graphicsStateResource);
                    break;

                // path construction operators
                case PdfContentStreamOperatorType.MoveTo:
                    // m
                    namesPosition.AnalyzeMoveToOperator(operands[1], operands[2]);
                    break;

                case PdfContentStreamOperatorType.LineTo:
                    // l
                    namesPosition.AnalyzeLineToOperator(operands[1], operands[2]);
                    break;

                case PdfContentStreamOperatorType.CCurveTo:
                    // c
                    namesPosition.AnalyzeCCurveToOperator(operands[1], operands[2], operands[3], operands[4], operands[5], operands[6]);
                    break;

                case PdfContentStreamOperatorType.YCurveTo:
                    // y
                    namesPosition.AnalyzeYCurveToOperator(operands[1], operands[2], operands[3], operands[4]);
                    break;

                case PdfContentStreamOperatorType.VCurveTo:
                    // v
                    namesPosition.AnalyzeVCurveToOperator(operands[1], operands[2], operands[3], operands[4]);
                    break;

                case PdfContentStreamOperatorType.CloseSubpath:
                    // The h operator has no operands, so nothing is read from operands here.
                    namesPosition.AnalyzeCloseSubpathOperator();
                    break;

                case PdfContentStreamOperatorType.Rectangle:
                    // re
                    namesPosition.AnalyzeRectangleOperator(operands[1], operands[2], operands[3], operands[4]);
                    break;

                case PdfContentStreamOperatorType.Stroke:
                    // S
                    if (namesCollection != null)
                    {
                        // The first ViewAction entry becomes the path for this paint operator, and
                        // the list is cleared so the next operator starts empty. An entry of
                        // another type becomes null through the as cast.
                        path = namesCollection.ViewAction[0] as PdfPathVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeStrokeOperator(path);
                    break;

                case PdfContentStreamOperatorType.CloseStroke:
                    // s
                    if (namesCollection != null)
                    {
                        // Every path-painting case from here to W* repeats the same take-and-clear
                        // step before its own Analyze call.
                        path = namesCollection.ViewAction[0] as PdfPathVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeCloseStrokeOperator(path);
                    break;

                case PdfContentStreamOperatorType.FillNonZeroStroke:
                    // B
                    if (namesCollection != null)
                    {
                        path = namesCollection.ViewAction[0] as PdfPathVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeFillNonZeroStrokeOperator(path);
                    break;

                case PdfContentStreamOperatorType.FillEvenOddStroke:
                    // B*
                    if (namesCollection != null)
                    {
                        path = namesCollection.ViewAction[0] as PdfPathVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeFillEvenOddStrokeOperator(path);
                    break;

                case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
                    // b
                    if (namesCollection != null)
                    {
                        path = namesCollection.ViewAction[0] as PdfPathVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeCloseFillNonZeroStrokeOperator(path);
                    break;

                case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
                    // b*
                    if (namesCollection != null)
                    {
                        path = namesCollection.ViewAction[0] as PdfPathVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeCloseFillEvenOddStrokeOperator(path);
                    break;

                case PdfContentStreamOperatorType.EndPath:
                    // n
                    if (namesCollection != null)
                    {
                        // The n operator also takes and clears the entry, which keeps the list in
                        // step even though n paints nothing.
                        path = namesCollection.ViewAction[0] as PdfPathVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeEndPathOperator(path);
                    break;

                case PdfContentStreamOperatorType.FillNonZero:
                    // f
                    if (namesCollection != null)
                    {
                        path = namesCollection.ViewAction[0] as PdfPathVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeFillNonZeroOperator(path);
                    break;

                case PdfContentStreamOperatorType.FillNonZero2:
                    // F
                    if (namesCollection != null)
                    {
                        path = namesCollection.ViewAction[0] as PdfPathVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeFillNonZero2Operator(path);
                    break;

                case PdfContentStreamOperatorType.FillOddEven:
                    // f*
                    if (namesCollection != null)
                    {
                        path = namesCollection.ViewAction[0] as PdfPathVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeFillOddEvenOperator(path);
                    break;

                case PdfContentStreamOperatorType.SetClipNonZero:
                    // W
                    if (namesCollection != null)
                    {
                        // A clip operator reads and clears ViewAction on its own call, so a W
                        // followed by n involves two separate reads, one per operator.
                        path = namesCollection.ViewAction[0] as PdfPathVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeSetClipNonZeroOperator(path);
                    break;

                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    // W*
                    if (namesCollection != null)
                    {
                        path = namesCollection.ViewAction[0] as PdfPathVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeSetClipEvenOddOperator(path);
                    break;

                // color operators
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    // cs
                    PdfCosName fillColorSpace = null;
                    PdfCosObject fillColorSpaceResource = null;
                    if (objectOperands.Count > 0)
                    {
                        fillColorSpace = objectOperands[0] as PdfCosName;
                        // Color spaces are looked up in the container's ColorSpace resources.
                        fillColorSpaceResource = (this.context as PdfContentStreamContainer).GetColorSpaceResource(fillColorSpace);
                        // When the name is not a resource, the name itself is used; this covers
                        // spaces named directly, such as DeviceRGB. With no object operand, both
                        // values stay null and CreateFromCosColorSpace receives null.
                        if (fillColorSpaceResource == null)
                        {
                            fillColorSpaceResource = fillColorSpace;
                        }
                    }
                    namesPosition.AnalyzeSetFillColorSpaceOperator(fillColorSpace, PdfColorSpace.CreateFromCosColorSpace(fillColorSpaceResource));
                    break;

                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    // CS
                    PdfCosName strokeColorSpace = null;
                    PdfCosObject strokeColorSpaceResource = null;
                    if (objectOperands.Count > 0)
                    {
                        strokeColorSpace = objectOperands[0] as PdfCosName;
                        // Same lookup and name fallback as cs, applied to the stroke color space.
                        strokeColorSpaceResource = (this.context as PdfContentStreamContainer).GetColorSpaceResource(strokeColorSpace);
                        if (strokeColorSpaceResource == null)
                        {
                            strokeColorSpaceResource = strokeColorSpace;
                        }
                    }
                    namesPosition.AnalyzeSetStrokeColorSpaceOperator(strokeColorSpace, PdfColorSpace.CreateFromCosColorSpace(strokeColorSpaceResource));
                    break;

                case PdfContentStreamOperatorType.SetFillColor:
                    // sc
                    double[] fillColorSCComponents = new double[Math.Min((int)operands[0], operands.Length - 1)];
                    Array.Copy(operands, 1, fillColorSCComponents, 0, fillColorSCComponents.Length);
                    namesPosition.AnalyzeSetFillColorOperator(fillColorSCComponents);
                    break;

                case PdfContentStreamOperatorType.SetFillColorN:
                    // scn
                    double[] fillColorSCNComponents = null;
                    // A count of zero, as when a pattern is chosen by name alone, leaves the
                    // components null rather than an empty array.
                    if (operands[0] > 0)
                    {
                        fillColorSCNComponents = new double[Math.Min((int)operands[0], operands.Length - 1)];
                        Array.Copy(operands, 1, fillColorSCNComponents, 0, fillColorSCNComponents.Length);
                    }

                    PdfCosName fillPattern = null;
                    PdfCosDictionary fillPatternResource = null;
                    if (objectOperands.Count > 0)
                    {
                        fillPattern = objectOperands[0] as PdfCosName;
                        // The pattern dictionary is looked up, but the analysis receives only the
                        // pattern name. The dictionary is used afterwards for NavigateForm.
                        fillPatternResource = (this.context as PdfContentStreamContainer).GetPatternResource(fillPattern);
                    }
                    namesPosition.AnalyzeSetFillColorNOperator(fillColorSCNComponents, fillPattern);

                    if (fillPatternResource != null)
                    {
                        // NavigateForm runs after the color change is recorded and gets the
                        // ancestors set of the stream being parsed. It is skipped when the name is
                        // absent or unresolved.
                        namesPosition.NavigateForm(fillPatternResource, ancestors);
                    }
                    break;

                case PdfContentStreamOperatorType.SetStrokeColor:
                    // SC
                    double[] strokeColorSCComponents = new double[Math.Min((int)operands[0], operands.Length - 1)];
                    Array.Copy(operands, 1, strokeColorSCComponents, 0, strokeColorSCComponents.Length);
                    namesPosition.AnalyzeSetStrokeColorOperator(strokeColorSCComponents);
                    break;

                case PdfContentStreamOperatorType.SetStrokeColorN:
                    // SCN
                    double[] strokeColorSCNComponents = null;
                    if (operands[0] > 0)
                    {
                        // Same zero-count rule as scn: no numeric operands means null components.
                        strokeColorSCNComponents = new double[Math.Min((int)operands[0], operands.Length - 1)];
                        Array.Copy(operands, 1, strokeColorSCNComponents, 0, strokeColorSCNComponents.Length);
                    }

                    PdfCosName strokePattern = null;
                    PdfCosDictionary strokePatternResource = null;
                    if (objectOperands.Count > 0)
                    {
                        strokePattern = objectOperands[0] as PdfCosName;
                        strokePatternResource = (this.context as PdfContentStreamContainer).GetPatternResource(strokePattern);
                    }
                    namesPosition.AnalyzeSetStrokeColorNOperator(strokeColorSCNComponents, strokePattern);

                    if (strokePatternResource != null)
                    {
                        // Same ordering as scn: the stroke color is recorded first, then the
                        // pattern dictionary is navigated with the ancestors set.
                        namesPosition.NavigateForm(strokePatternResource, ancestors);
                    }
                    break;

                case PdfContentStreamOperatorType.SetGrayFill:
                    // g
                    namesPosition.AnalyzeSetGrayFillOperator(operands[1]);
                    break;
                case PdfContentStreamOperatorType.SetGrayStroke:
                    // G
                    namesPosition.AnalyzeSetGrayStrokeOperator(operands[1]);
                    break;
                case PdfContentStreamOperatorType.SetRgbFill:
                    // rg
                    namesPosition.AnalyzeSetRgbFillOperator(operands[1], operands[2], operands[3]);
                    break;

                case PdfContentStreamOperatorType.SetRgbStroke:
                    // RG
                    namesPosition.AnalyzeSetRgbStrokeOperator(operands[1], operands[2], operands[3]);
                    break;

                case PdfContentStreamOperatorType.SetCmykFill:
                    // k
                    namesPosition.AnalyzeSetCmykFillOperator(operands[1], operands[2], operands[3], operands[4]);
                    break;
                case PdfContentStreamOperatorType.SetCmykStroke:
                    // K
                    namesPosition.AnalyzeSetCmykStrokeOperator(operands[1], operands[2], operands[3], operands[4]);
                    break;

                case PdfContentStreamOperatorType.SetShading:
                    // sh
                    PdfCosName shading = null;
                    PdfCosDictionary shadingResource = null;
                    if (objectOperands.Count > 0)
                    {
                        shading = objectOperands[0] as PdfCosName;
                        // Unlike scn, sh passes the shading dictionary itself to the analysis.
                        // That dictionary is null when the name is missing from the Shading
                        // resources.
                        shadingResource = (this.context as PdfContentStreamContainer).GetShadingResource(shading);
                    }
                    namesPosition.AnalyzeSetShadingOperator(shading, shadingResource);
                    break;

                // text operators
                case PdfContentStreamOperatorType.BeginText:
                    // BT
                    namesPosition.AnalyzeBeginTextOperator();
                    break;

                case PdfContentStreamOperatorType.EndText:
                    // ET
                    namesPosition.AnalyzeEndTextOperator();
                    break;

                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    // Tc
                    namesPosition.AnalyzeSetCharacterSpacingOperator(operands[1]);
                    break;

                case PdfContentStreamOperatorType.SetWordSpacing:
                    // Tw
                    namesPosition.AnalyzeSetWordSpacingOperator(operands[1]);
                    break;

                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    // Tz
                    namesPosition.AnalyzeSetTextHorizontalScalingOperator(operands[1]);
                    break;

                case PdfContentStreamOperatorType.SetTextRise:
                    // Ts
                    namesPosition.AnalyzeSetTextRiseOperator(operands[1]);
                    break;

                case PdfContentStreamOperatorType.SetTextLeading:
                    // TL
                    namesPosition.AnalyzeSetTextLeadingOperator(operands[1]);
                    break;

                case PdfContentStreamOperatorType.SetTextRendering:
                    // Tr
                    namesPosition.AnalyzeSetTextRenderingOperator((int)operands[1]);
                    break;

                case PdfContentStreamOperatorType.MoveTextPosition:
                    // Td
                    namesPosition.AnalyzeMoveTextPositionOperator(operands[1], operands[2]);
                    break;

                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    // TD
                    namesPosition.AnalyzeMoveTextPositionSetLeadingOperator(operands[1], operands[2]);
                    break;

                case PdfContentStreamOperatorType.SetTextMatrix:
                    // Tm
                    namesPosition.AnalyzeSetTextMatrixOperator(operands[1], operands[2], operands[3], operands[4], operands[5], operands[6]);
                    break;

                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    // T*
                    namesPosition.AnalyzeMoveStartNextTextLineOperator();
                    break;

                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    // Tf
                    PdfCosName font = null;
                    PdfCosDictionary fontResource = null;
                    if (objectOperands.Count > 0)
                    {
                        font = objectOperands[0] as PdfCosName;
                        // The font name and its dictionary come from the object operands and are
                        // independent of the size, so either one can be null while a size is still
                        // reported.
                        fontResource = (this.context as PdfContentStreamContainer).GetFontResource(font);
                    }
                    double fontSize = 0;
                    // The size stays 0 when no numeric operand was parsed, for example when the
                    // size token was not a number.
                    if (operands[0] > 0)
                    {
                        fontSize = operands[1];
                    }
                    namesPosition.AnalyzeSetTextFontAndSizeOperator(font, fontSize, fontResource);
                    break;

                case PdfContentStreamOperatorType.ShowText:
                    // Tj
                    PdfCosString value = null;
                    if (objectOperands.Count > 0)
                    {
                        value = objectOperands[0] as PdfCosString;
                    }
                    if (namesCollection != null)
                    {
                        // Text-showing operators take the first ViewAction entry as a
                        // PdfTextVisualObject and clear the list, just as painting operators do
                        // with paths.
                        text = namesCollection.ViewAction[0] as PdfTextVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeShowTextOperator(value, text);
                    break;

                case PdfContentStreamOperatorType.ShowText2:
                    // TJ
                    PdfCosArray adjustments = null;
                    if (objectOperands.Count > 0)
                    {
                        // The TJ array mixes strings and numeric position adjustments, and the
                        // whole array is passed through unchanged.
                        adjustments = objectOperands[0] as PdfCosArray;
                    }
                    if (namesCollection != null)
                    {
                        text = namesCollection.ViewAction[0] as PdfTextVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeShowText2Operator(adjustments, text);
                    break;

                case PdfContentStreamOperatorType.ShowText3:
                    // '
                    PdfCosString showText3Value = null;
                    if (objectOperands.Count > 0)
                    {
                        // The ' operator moves to the next line and shows its string. Only the
                        // string operand is read here.
                        showText3Value = objectOperands[0] as PdfCosString;
                    }
                    if (namesCollection != null)
                    {
                        text = namesCollection.ViewAction[0] as PdfTextVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    namesPosition.AnalyzeShowText3Operator(showText3Value, text);
                    break;

                case PdfContentStreamOperatorType.ShowText4:
                    // "
                    PdfCosString showText4Value = null;
                    if (objectOperands.Count > 0)
                    {
                        showText4Value = objectOperands[0] as PdfCosString;
                    }
                    if (namesCollection != null)
                    {
                        text = namesCollection.ViewAction[0] as PdfTextVisualObject;
                        namesCollection.ViewAction.Clear();
                    }
                    // The " operator carries its string as an object operand, while word spacing
                    // and character spacing come from operands[1] and operands[2].
                    namesPosition.AnalyzeShowText4Operator(showText4Value, operands[1], operands[2], text);
                    break;

                // marked content operators
                case PdfContentStreamOperatorType.DefineMarkedContent:
                    // MP
                    PdfCosName markedContentTag = null;
                    if (objectOperands.Count > 0)
                    {
                        markedContentTag = objectOperands[0] as PdfCosName;
                    }
                    namesPosition.AnalyzeDefineMarkedContentOperator(markedContentTag);
                    break;

                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    // DP
                    PdfCosName definePropertyListMarkedContentTag = null;

                    if (objectOperands.Count > 0)
                    {
                        definePropertyListMarkedContentTag = objectOperands[0] as PdfCosName;
                    }

                    // The property list is passed only when a second object operand exists and is
                    // a dictionary. A property list given as a resource name reaches the analysis
                    // as null.
                    namesPosition.AnalyzeDefineMarkedContentPropertyListOperator(definePropertyListMarkedContentTag, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
                    break;

                case PdfContentStreamOperatorType.BeginMarkedContent:
                    // BMC
                    PdfCosName beginMarkedContentTag = null;

                    if (objectOperands.Count > 0)
                    {
                        beginMarkedContentTag = objectOperands[0] as PdfCosName;
                    }

                    namesPosition.AnalyzeBeginMarkedContentOperator(beginMarkedContentTag);
                    break;

                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    // BDC
                    PdfCosName beginPropertyListMarkedContentTag = null;

                    if (objectOperands.Count > 0)
                    {
                        beginPropertyListMarkedContentTag = objectOperands[0] as PdfCosName;
                    }

                    // Same rule as DP: only an inline dictionary in the second object operand
                    // reaches the analysis.
                    namesPosition.AnalyzeBeginMarkedContentPropertyListOperator(beginPropertyListMarkedContentTag, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
                    break;

                case PdfContentStreamOperatorType.EndMarkedContent:
                    // EMC
                    namesPosition.AnalyzeEndMarkedContentOperator();
                    break;

                // type 3 glyph description operators
                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    // d0
                    namesPosition.AnalyzeSetType3GlyphWidthOperator(operands[1], operands[2]);
                    break;

                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    // d1
                    namesPosition.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(operands[1], operands[2], operands[3], operands[4], operands[5], operands[6]);
                    break;

                // inline image operators
                case PdfContentStreamOperatorType.BeginImage:
                    // BI
                    if (namesCollection != null)
                    {
                        // With a ConnectionSet, the inline image comes from its first ViewAction
                        // entry. The analysis gets that image's CosStream as the image data along
                        // with the visual object.
                        image = namesCollection.ViewAction[0] as PdfImageVisualObject;
                        namesCollection.ViewAction.Clear();

                        namesPosition.AnalyzeBeginImageOperator(image.Image.CosStream, image);
                    }
                    else
                    {
                        // Without a ConnectionSet, the inline image dictionary is read from
                        // workBuffer at offsets 0 and 0 and handed to the base HandleInlineImage
                        // with true and null.
                        PdfCosDictionary imageDictionary = this.queryHeader.DisconnectPage(this.workBuffer, 0, 0);

                        PdfVisualImage visualImage = base.HandleInlineImage(context as PdfContentStreamContainer, imageDictionary, true, null);

                        // The Filter entry is set to null before the dictionary is reported, and
                        // no visual object is passed on this branch.
                        imageDictionary[PdfNames.Filter] = null;
                        namesPosition.AnalyzeBeginImageOperator(imageDictionary, null);
                    }
                    break;

                // external object operators
                case PdfContentStreamOperatorType.DisplayXObject:
                    // Do
                    PdfCosName xObject = null;
                    PdfCosStream xObjectResource = null;
                    if (objectOperands.Count > 0)
                    {
                        xObject = objectOperands[0] as PdfCosName;
                        // The name is resolved in the XObject resources. A resource that is not a
                        // stream becomes null and falls to the else branch.
                        xObjectResource = (this.context as PdfContentStreamContainer).GetXObjectResource(xObject) as PdfCosStream;
                    }
                    if (xObjectResource != null)
                    {
                        // The stream is queried with one key value and the result is compared with
                        // another. On a match, the XObject takes the image route and the method
                        // returns at once, skipping the form calls below.
                        if (xObjectResource.ShowPath(CommanselneNoer.TestPartition(0x1fe), null) == CommanselneNoer.TestPartition(0x345d))
                        {
                            if (namesCollection != null)
                            {
                                // ViewAction is read and cleared only on the image route. The form
                                // route leaves the list as it is.
                                image = namesCollection.ViewAction[0] as PdfImageVisualObject;
                                namesCollection.ViewAction.Clear();
                            }
                            namesPosition.AnalyzeDisplayImageXObjectOperator(xObject, xObjectResource, image);
                            return;
                        }
                        // A non-matching stream is reported as a form XObject. TestPartition then
                        // receives that stream with the ancestors set, the same set NavigateForm
                        // gets for patterns.
                        namesPosition.AnalyzeDisplayFormXObjectOperator(xObject, xObjectResource);
                        namesPosition.TestPartition(xObjectResource, ancestors);
                    }
                    else
                    {
                        // An unresolved name is still reported, as an image XObject with a null
                        // resource and a null visual object. ViewAction is neither read nor
                        // cleared on this path.
                        namesPosition.AnalyzeDisplayImageXObjectOperator(xObject, xObjectResource, image);
                    }
                    break;

                // compatibility operators
                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                    // BX
                    namesPosition.AnalyzeBeginCompatibilitySectionOperator();
                    break;

                case PdfContentStreamOperatorType.EndCompatibilitySection:
                    // EX
                    namesPosition.AnalyzeEndCompatibilitySectionOperator();
                    break;
            }
        }

        // Fields
        private ConnectionSet namesCollection;
        /// <summary>
        /// Set once in the constructor and never replaced, so every operator of this stream reports
        /// to the same analysis. namesCollection, declared above, is null unless extended
        /// information was enabled.
        /// </summary>
        private PdfPageContentAnalysis namesPosition;
    }
}
