/*
 * Turns each operator that the base content parser reports into a typed operator object and hands
 * it, with the caller's set of ancestor dictionaries, to the page transform's RemoveStream. When
 * the transform enables extended operator information, the constructor also builds a second parser
 * over the same container and content bytes. HandleOperator feeds each operator to that parser
 * first, then takes the visual object it left in CleanDockingPane and attaches it to path
 * painting, clipping, text showing, XObject and inline image operators, clearing the list
 * afterwards. Numeric operands arrive in a double array whose first slot holds the operand count,
 * so values start at index 1, and names for colour spaces, shadings, XObjects and fonts are
 * resolved through the context container before the operator is built.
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

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents PDF content stream converter.
    /// </summary>
    internal class EditorConverter : PdfContentParser
    {
        /// <summary>
        /// Represents operator parser.
        /// </summary>
        private NetworkToken addressCache;
        /// <summary>
        /// Represents page transform.
        /// </summary>
        private PdfPageTransform containerLength;

        /// <summary>
        /// Initializes new instance of the EditorConverter class.
        /// </summary>
        /// <param name="versionCache">The source content container.</param>
        /// <param name="rootContainer">The page transform.</param>
        /// <param name="containerCache">The content data.</param>
        internal EditorConverter(PdfContentStreamContainer versionCache, PdfPageTransform rootContainer, Byte[] containerCache) : base(versionCache, containerCache)
        {
            // The transform is kept for the whole parse, because every operator built in
            // HandleOperator ends up in its RemoveStream.
            containerLength = rootContainer;
            // The second parser exists only when this flag is set. Otherwise addressCache stays
            // null and every use of it below checks for null, so operators are then built with
            // null visual objects.
            if (rootContainer.EnableExtendedOperatorInformation)
            {
                // The parser is built over the same container and content bytes as the base
                // parser, so both walk the same operator sequence and stay in step as
                // HandleOperator forwards each operator.
                addressCache = new NetworkToken(versionCache, -1, containerCache);
                // The context object is fully configured before it is attached to the parser, with
                // AttachAspect taken from the source container's ContentStreamContainer.
                PackageStack nodeCache = new PackageStack(null);
                nodeCache.AttachAspect = versionCache.ContentStreamContainer;
                nodeCache.NavigateDrive = false;
                nodeCache.FreeConfig = true;
                addressCache.Context = nodeCache;
            }
        }

        /// <summary> 
        /// Handles operator in content stream. 
        /// </summary> 
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, Double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // The second parser runs before the switch. Whatever visual object it records for this
            // same operator is therefore already in CleanDockingPane when the cases below read it.
            if (addressCache != null)
            {
                addressCache.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
            }

            // This stays null for any operator type without a case here, and such operators are
            // not passed to the transform at the end.
            PdfContentStreamOperator operator_0 = null;

            switch (operatorType)
            {
                // Operators that carry no operands map to a plain operator object holding only the
                // type.
                case PdfContentStreamOperatorType.BeginText:
                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                case PdfContentStreamOperatorType.EndMarkedContent:
                case PdfContentStreamOperatorType.EndText:
                case PdfContentStreamOperatorType.EndCompatibilitySection:
                case PdfContentStreamOperatorType.CloseSubpath:
                case PdfContentStreamOperatorType.SaveGraphicsState:
                case PdfContentStreamOperatorType.RestoreGraphicsState:
                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    operator_0 = new PdfContentStreamOperator(operatorType);
                    break;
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
                    // Without extended information, the painting operator is built with a null
                    // path object.
                    PdfPathVisualObject pathVisualObject = null;
                    if (addressCache != null)
                    {
                        // The first pane entry is taken as this path's visual object, and an entry
                        // of another type becomes null through the as cast. Clearing the pane
                        // afterwards keeps the entry from being attached to a later operator.
                        pathVisualObject = addressCache.CleanDockingPane[0] as PdfPathVisualObject;
                        addressCache.CleanDockingPane.Clear();
                    }
                    operator_0 = new PdfPathPaintingOperator(operatorType, pathVisualObject);
                    break;
                case PdfContentStreamOperatorType.SetClipNonZero:
                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    PdfPathVisualObject pathVisualObject_0 = null;
                    if (addressCache != null)
                    {
                        // Clipping uses the pane the same way as path painting: it takes the first
                        // entry, keeps it only if it is a path object, then clears the list.
                        pathVisualObject_0 = addressCache.CleanDockingPane[0] as PdfPathVisualObject;
                        addressCache.CleanDockingPane.Clear();
                    }
                    operator_0 = new PdfPathClippingOperator(operatorType, pathVisualObject_0);
                    break;
                case PdfContentStreamOperatorType.CCurveTo:
                    // Index 0 holds the operand count, so the six curve values are read from
                    // indices 1 through 6. Every fixed-arity numeric case below follows this
                    // offset.
                    operator_0 = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    operator_0 = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    operator_0 = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    operator_0 = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.SetGrayFill:
                    operator_0 = new PdfSetGrayFillOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetGrayStroke:
                    operator_0 = new PdfSetGrayStrokeOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetRgbFill:
                    operator_0 = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;
                case PdfContentStreamOperatorType.SetRgbStroke:
                    operator_0 = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;
                case PdfContentStreamOperatorType.SetCmykFill:
                    operator_0 = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetCmykStroke:
                    operator_0 = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    operator_0 = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineJoin:
                    // The operand is truncated to an int before the enum cast. For example, an
                    // operand of 2.0 becomes enum value 2.
                    operator_0 = new PdfSetLineJoinOperator((PdfLineJoin)(int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineCap:
                    // The line cap is converted the same way as the line join: the number is
                    // truncated to int, then cast to the enum.
                    operator_0 = new PdfSetLineCapOperator((PdfLineCap)(int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.LineTo:
                    operator_0 = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.MoveTo:
                    operator_0 = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.SetMiterLimit:
                    operator_0 = new PdfSetMiterLimitOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.Rectangle:
                    operator_0 = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetFillColor:
                    // The variable-length colour operators copy all declared components rather
                    // than reading fixed indices, because the number of components depends on the
                    // current colour space.
                    double[] colorComponents = CopyColorComponents(doubleOperands);
                    operator_0 = new PdfSetFillColorOperator(colorComponents);
                    break;
                case PdfContentStreamOperatorType.SetStrokeColor:
                    double[] colorComponents_0 = CopyColorComponents(doubleOperands);
                    operator_0 = new PdfSetStrokeColorOperator(colorComponents_0);
                    break;
                case PdfContentStreamOperatorType.SetFillColorN:
                    double[] colorComponents_1 = null;
                    // Components are copied only when the declared count is positive. An operator
                    // that carries just a pattern name therefore gets null components rather than
                    // an empty array.
                    if (doubleOperands[0] > 0)
                    {
                        colorComponents_1 = CopyColorComponents(doubleOperands);
                    }

                    PdfCosName patternName = null;
                    // The first object operand becomes the pattern name only if it is a name. Any
                    // other object type yields null.
                    if (objectOperands.Count > 0)
                    {
                        patternName = objectOperands[0] as PdfCosName;
                    }

                    operator_0 = new PdfSetFillColorNOperator(colorComponents_1, patternName);
                    break;
                case PdfContentStreamOperatorType.SetStrokeColorN:
                    // The stroking variant mirrors the fill case: components only for a positive
                    // count, and the pattern name only from a name operand.
                    double[] colorComponents_2 = null;
                    if (doubleOperands[0] > 0)
                    {
                        colorComponents_2 = CopyColorComponents(doubleOperands);
                    }

                    PdfCosName patternName_0 = null;
                    if (objectOperands.Count > 0)
                    {
                        patternName_0 = objectOperands[0] as PdfCosName;
                    }

                    operator_0 = new PdfSetStrokeColorNOperator(colorComponents_2, patternName_0);
                    break;
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    operator_0 = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.MoveTextPosition:
                    operator_0 = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    operator_0 = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.SetTextLeading:
                    operator_0 = new PdfSetTextLeadingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextMatrix:
                    operator_0 = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.SetTextRendering:
                    operator_0 = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextRise:
                    operator_0 = new PdfSetTextRiseOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetWordSpacing:
                    operator_0 = new PdfSetWordSpacingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    operator_0 = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.VCurveTo:
                    operator_0 = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetLineWidth:
                    operator_0 = new PdfSetLineWidthOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.YCurveTo:
                    operator_0 = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    PdfCosName fillColorSpaceName = null;
                    PdfCosObject fillColorSpaceObject = null;
                    if (objectOperands.Count > 0)
                    {
                        fillColorSpaceName = objectOperands[0] as PdfCosName;
                        // The name is looked up in the context container's colour space resources.
                        // If nothing is found, the name itself is used, so a name with no resource
                        // entry still reaches CreateFromCosColorSpace. With no object operand,
                        // both the name and the object stay null.
                        PdfContentStreamContainer pdfPage = context as PdfContentStreamContainer;
                        fillColorSpaceObject = pdfPage.GetColorSpaceResource(fillColorSpaceName);

                        if (fillColorSpaceObject == null)
                        {
                            fillColorSpaceObject = fillColorSpaceName;
                        }
                    }
                    operator_0 = new PdfSetFillColorSpaceOperator(fillColorSpaceName, PdfColorSpace.CreateFromCosColorSpace(fillColorSpaceObject));
                    // The operator gets the same container as its context.
                    operator_0.Context = context as PdfContentStreamContainer;
                    break;
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    PdfCosName strokeColorSpaceName = null;
                    PdfCosObject strokeColorSpaceObject = null;
                    if (objectOperands.Count > 0)
                    {
                        strokeColorSpaceName = objectOperands[0] as PdfCosName;
                        PdfContentStreamContainer pdfPage_0 = context as PdfContentStreamContainer;
                        // As in the fill case, a missing resource falls back to the name itself
                        // before the colour space object is created.
                        strokeColorSpaceObject = pdfPage_0.GetColorSpaceResource(strokeColorSpaceName);

                        if (strokeColorSpaceObject == null)
                        {
                            strokeColorSpaceObject = strokeColorSpaceName;
                        }
                    }
                    operator_0 = new PdfSetStrokeColorSpaceOperator(strokeColorSpaceName, PdfColorSpace.CreateFromCosColorSpace(strokeColorSpaceObject));
                    // The stroking colour space operator also receives the container as its
                    // context.
                    operator_0.Context = context as PdfContentStreamContainer;
                    break;
                case PdfContentStreamOperatorType.SetGraphicsState:
                    PdfCosName graphicsStateName = null;
                    if (objectOperands.Count > 0)
                    {
                        graphicsStateName = objectOperands[0] as PdfCosName;
                    }
                    // Only the resource name is stored here. Unlike colour spaces and shadings, no
                    // resource lookup happens at this point.
                    operator_0 = new PdfSetGraphicsStateOperator(graphicsStateName);
                    break;
                case PdfContentStreamOperatorType.SetShading:
                    PdfCosName shadingName = null;
                    PdfCosDictionaryContainer shadingDictionary = null;
                    if (objectOperands.Count > 0)
                    {
                        shadingName = objectOperands[0] as PdfCosName;
                        PdfContentStreamContainer pdfPage_1 = context as PdfContentStreamContainer;
                        // A shading resource that is not a PdfCosDictionaryContainer becomes null,
                        // while the name is still kept on the operator.
                        shadingDictionary = pdfPage_1.GetShadingResource(shadingName) as PdfCosDictionaryContainer;
                    }
                    operator_0 = new PdfSetShadingOperator(shadingName, shadingDictionary);
                    break;
                case PdfContentStreamOperatorType.SetRenderingIntent:
                    PdfCosName renderingIntent = null;
                    if (objectOperands.Count > 0)
                    {
                        renderingIntent = objectOperands[0] as PdfCosName;
                    }
                    operator_0 = new PdfSetRenderingIntentOperator(renderingIntent);
                    break;
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    PdfCosName tagName = null;
                    if (objectOperands.Count > 0)
                    {
                        tagName = objectOperands[0] as PdfCosName;
                    }
                    // The tag must be a name to survive the cast. The second operand, when
                    // present, is passed on as-is without a type check, and null is passed when it
                    // is absent.
                    operator_0 = new PdfBeginMarkedContentPropertyListOperator(tagName, objectOperands.Count > 1 ? objectOperands[1] : null);
                    break;
                case PdfContentStreamOperatorType.BeginMarkedContent:
                    PdfCosName tagName_0 = null;
                    if (objectOperands.Count > 0)
                    {
                        tagName_0 = objectOperands[0] as PdfCosName;
                    }
                    // Only the tag name is recorded, and it is null when the first operand is
                    // missing or not a name.
                    operator_0 = new PdfBeginMarkedContentOperator(tagName_0);
                    break;
                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    PdfCosName tagName_1 = null;
                    if (objectOperands.Count > 0)
                    {
                        tagName_1 = objectOperands[0] as PdfCosName;
                    }
                    // This follows the same rule as the begin form: a name tag plus an unchecked
                    // second operand, or null.
                    operator_0 = new PdfDefineMarkedContentPropertyListOperator(tagName_1, objectOperands.Count > 1 ? objectOperands[1] : null);
                    break;
                case PdfContentStreamOperatorType.DefineMarkedContent:
                    PdfCosName tagName_2 = null;
                    if (objectOperands.Count > 0)
                    {
                        tagName_2 = objectOperands[0] as PdfCosName;
                    }
                    operator_0 = new PdfDefineMarkedContentOperator(tagName_2);
                    break;
                case PdfContentStreamOperatorType.SetLineDashPattern:
                    PdfCosArray dashPattern = null;
                    if (objectOperands.Count > 0)
                    {
                        dashPattern = objectOperands[0] as PdfCosArray;
                    }

                    // The dash array is converted with DeleteBuilder only when the first object
                    // operand is a PdfCosArray, and otherwise it is null. The phase always comes
                    // from numeric index 1.
                    double[] dashPatternArray = dashPattern != null ? dashPattern.DeleteBuilder() : null;
                    operator_0 = new PdfSetLineDashPatternOperator(dashPatternArray, doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.DisplayXObject:
                    String dictionaryType = null;
                    // A missing or non-name operand gives a null name, and that null is still
                    // passed to GetXObjectResource.
                    PdfCosName xobjectName = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
                    PdfContentStreamContainer pdfPage_2 = context as PdfContentStreamContainer;
                    // A resource that is not a stream becomes null, which routes to the image
                    // operator in the else branch with no stream.
                    PdfCosStream xobjectStream = pdfPage_2.GetXObjectResource(xobjectName) as PdfCosStream;
                    PdfImageVisualObject imageVisualObject = null;

                    if (addressCache != null)
                    {
                        // The pane count is checked before reading, so an empty pane leaves the
                        // image visual object null.
                        if (addressCache.CleanDockingPane.Count > 0)
                        {
                            imageVisualObject = addressCache.CleanDockingPane[0] as PdfImageVisualObject;
                            addressCache.CleanDockingPane.Clear();
                        }
                    }

                    if (xobjectStream != null)
                    {
                        // The stream's value under the key from OpenNode(439) is read, with null
                        // as the default, and compared with the string from OpenNode(12840). A
                        // match picks the image XObject operator with the stream and the visual
                        // object. Anything else, including a missing entry, picks the form
                        // operator, which carries only the name.
                        dictionaryType = xobjectStream.NavigateControl(FunctionResolver.OpenNode(439), null);

                        if (dictionaryType == FunctionResolver.OpenNode(12840))
                        {
                            operator_0 = new PdfDisplayImageXObjectOperator(xobjectName, xobjectStream, imageVisualObject);
                        }
                        else
                        {
                            operator_0 = new PdfDisplayFormXObjectOperator(xobjectName);
                        }
                    }
                    else
                    {
                        operator_0 = new PdfDisplayImageXObjectOperator(xobjectName, null, imageVisualObject);
                    }

                    // Both XObject operator kinds receive the container as context, which is set
                    // once after the branch.
                    operator_0.Context = pdfPage_2;
                    break;
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    PdfCosName fontName = null;
                    PdfFont font = null;
                    if (objectOperands.Count > 0)
                    {
                        fontName = objectOperands[0] as PdfCosName;
                        PdfContentStreamContainer pdfPage_3 = context as PdfContentStreamContainer;
                        // A font object is created through InsertBookmark only when the font
                        // dictionary is found. Otherwise the operator still records the name and
                        // the size, with a null font.
                        PdfCosDictionary fontDictionary = pdfPage_3.GetFontResource(fontName);
                        if (fontDictionary != null)
                        {
                            font = PdfFont.InsertBookmark(fontDictionary);
                        }
                    }

                    // The font size is read from numeric index 1, after the count slot.
                    PdfSetTextFontAndSizeOperator setTextFontAndSizeOperator = new PdfSetTextFontAndSizeOperator(fontName, doubleOperands[1], font);
                    setTextFontAndSizeOperator.Context = context as PdfContentStreamContainer;
                    operator_0 = setTextFontAndSizeOperator;
                    break;
                case PdfContentStreamOperatorType.ShowText:
                    PdfCosString stringObject = null;
                    if (objectOperands.Count > 0)
                    {
                        // An operand that is not a PdfCosString leaves the string null, and the
                        // operator is still built.
                        stringObject = objectOperands[0] as PdfCosString;
                    }

                    PdfTextVisualObject textVisualObject = null;
                    if (addressCache != null)
                    {
                        if (addressCache.CleanDockingPane.Count > 0)
                        {
                            // Each text-showing case consumes at most one pane entry and then
                            // clears the list, so a text object is never attached to two
                            // operators.
                            textVisualObject = addressCache.CleanDockingPane[0] as PdfTextVisualObject;
                            addressCache.CleanDockingPane.Clear();
                        }
                    }
                    operator_0 = new PdfShowTextOperator(stringObject, textVisualObject);
                    break;
                case PdfContentStreamOperatorType.ShowText2:
                    PdfCosArray stringObjects = null;
                    if (objectOperands.Count > 0)
                    {
                        // This variant takes an array operand instead of a single string. An
                        // operand that is not a PdfCosArray becomes null.
                        stringObjects = objectOperands[0] as PdfCosArray;
                    }

                    PdfTextVisualObject textVisualObject_0 = null;
                    // The single combined condition is equivalent to the nested null and count
                    // checks used in the other text cases.
                    if (addressCache != null && addressCache.CleanDockingPane.Count > 0)
                    {
                        textVisualObject_0 = addressCache.CleanDockingPane[0] as PdfTextVisualObject;
                        addressCache.CleanDockingPane.Clear();
                    }
                    operator_0 = new PdfShowText2Operator(stringObjects, textVisualObject_0);
                    break;
                case PdfContentStreamOperatorType.ShowText3:
                    PdfCosString stringObject_0 = null;
                    if (objectOperands.Count > 0)
                    {
                        stringObject_0 = objectOperands[0] as PdfCosString;
                    }

                    PdfTextVisualObject textVisualObject_1 = null;
                    if (addressCache != null)
                    {
                        if (addressCache.CleanDockingPane.Count > 0)
                        {
                            textVisualObject_1 = addressCache.CleanDockingPane[0] as PdfTextVisualObject;
                            addressCache.CleanDockingPane.Clear();
                        }
                    }
                    operator_0 = new PdfShowText3Operator(stringObject_0, textVisualObject_1);
                    break;
                case PdfContentStreamOperatorType.ShowText4:
                    PdfCosString stringObject_1 = null;
                    if (objectOperands.Count > 0)
                    {
                        stringObject_1 = objectOperands[0] as PdfCosString;
                    }

                    PdfTextVisualObject textVisualObject_2 = null;
                    if (addressCache != null)
                    {
                        if (addressCache.CleanDockingPane.Count > 0)
                        {
                            textVisualObject_2 = addressCache.CleanDockingPane[0] as PdfTextVisualObject;
                            addressCache.CleanDockingPane.Clear();
                        }
                    }
                    // The two numbers from indices 1 and 2 are passed along with the string and
                    // the visual object.
                    operator_0 = new PdfShowText4Operator(stringObject_1, doubleOperands[1], doubleOperands[2], textVisualObject_2);
                    break;
                case PdfContentStreamOperatorType.BeginImage:

                    PdfImageVisualObject imageVisualObject_0 = null;
                    if (addressCache != null)
                    {
                        if (addressCache.CleanDockingPane.Count > 0)
                        {
                            // When the second parser has already produced an image visual object,
                            // that object's CosStream and a byte copy of its ImageStream are used.
                            // The break then leaves the switch at once and skips the inline image
                            // parsing below, but the operator is still handed to the transform.
                            imageVisualObject_0 = addressCache.CleanDockingPane[0] as PdfImageVisualObject;
                            addressCache.CleanDockingPane.Clear();
                            operator_0 = new PdfBeginImageDataOperator(imageVisualObject_0.Image.CosStream, imageVisualObject_0.Image.ImageStream.ToArray(), imageVisualObject_0);
                            break;
                        }
                    }

                    // Without a ready visual object, the inline image dictionary is rebuilt from
                    // workBuffer through namesHandle.
                    PdfCosDictionary imageDictionary = namesHandle.RebuildToolbar(workBuffer, 0L, 0);
                    // The CS entry is read before HandleInlineImage runs, and the ColorSpace entry
                    // after it. Both values are stored on the operator as the original colour
                    // space details.
                    PdfCosName colorSpaceID = imageDictionary[PdfNames.CS] as PdfCosName;
                    // HandleInlineImage is called with the container, the dictionary, true and
                    // null, and its ImageStream supplies the bytes copied below.
                    PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, imageDictionary, true, null);
                    PdfCosObject originalColorSpace = imageDictionary[PdfNames.ColorSpace];

                    // The array is sized to the stream's Length, and a MemoryStream over a fixed
                    // array cannot grow, so WriteTo fills the array with exactly the stream's
                    // contents.
                    Byte[] data = new Byte[image.ImageStream.Length];
                    MemoryStream ms = new MemoryStream(data);
                    image.ImageStream.WriteTo(ms);

                    // For image masks, every byte is bitwise inverted. For example, 0x0F becomes
                    // 0xF0 and 0x00 becomes 0xFF.
                    if (image.IsImageMask)
                    {
                        for (int i = 0; i < data.Length; i++)
                        {
                            data[i] = (Byte)(~data[i]);
                        }
                    }

                    // The Filter entry is set to null on the dictionary before the dictionary is
                    // passed to the operator together with the copied bytes.
                    imageDictionary[PdfNames.Filter] = null;

                    operator_0 = new PdfBeginImageDataOperator(imageDictionary, data);
                    (operator_0 as PdfBeginImageDataOperator).OriginalColorSpace = originalColorSpace;
                    (operator_0 as PdfBeginImageDataOperator).OriginalColorSpaceID = colorSpaceID;
                    break;
            }

            // Only operators built above reach the transform, each together with the ancestor
            // dictionaries supplied by the caller.
            if (operator_0 != null)
            {
                containerLength.RemoveStream(operator_0, ancestors);
            }
        }

        /// <summary>
        /// Copies the color components that follow the operand count.
        /// </summary>
        private static double[] CopyColorComponents(Double[] doubleOperands)
        {
            // Index 0 holds the declared number of components, and the values follow it.
            double declared = doubleOperands[0];
            // The count is clamped to the values actually present after index 0, and it is zero
            // when the declared count is not positive. For example, [3, 0.1, 0.2, 0.3] gives 3,
            // [5, 0.1, 0.2] gives 2, [0] gives 0, and a fractional count such as 2.7 truncates to
            // 2.
            int count = declared > 0 ? (int)Math.Min(declared, doubleOperands.Length - 1) : 0;
            double[] components = new double[count];
            // The copy starts at index 1 so the count slot is dropped. With a count of 0, this
            // yields an empty array.
            Array.Copy(doubleOperands, 1, components, 0, count);
            return components;
        }
    }
}
