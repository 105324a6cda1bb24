/*
 * Turns each content-stream operator reported by the base parser into a typed operator object and
 * passes it, with its ancestor dictionaries, to the PdfPageTransform given at construction. When
 * that transform enables extended operator information, a PageSerializer runs alongside it. Each
 * operator is fed to the serializer first, and any visual object it has gathered in
 * DisconnectToolbar (a path, text run or image) is taken out, attached to the operator built for
 * that same call, and the list is cleared. Numeric operands arrive in an array whose slot 0 holds
 * their count and whose values start at slot 1, while names, strings, arrays and dictionaries come
 * in a separate list. Operator types with no case below build nothing and reach the transform not
 * at all.
 */
using System.Collections.Generic;
using System;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;
using MivaFen.Core;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Parser subclass whose output is a stream of operator objects handed to a PdfPageTransform,
    /// rather than a rendered page.
    /// </summary>
    internal class PaneManager : PdfContentParser
    {
        /// <summary>
        /// Present only when the transform asks for extended operator information; when null, every
        /// path, text and image operator is built with a null visual object.
        /// </summary>
        PageSerializer outputHandle;
        /// <summary>
        /// Receives every built operator through OpenAddin; set once in the constructor.
        /// </summary>
        PdfPageTransform handlerHandle;

        /// <summary>
        /// The container is both the parser's context and the source of resources (color spaces,
        /// shadings, XObjects, fonts) looked up by name later; the byte array goes to the base
        /// parser and to the serializer unchanged.
        /// </summary>
        internal PaneManager(PdfContentStreamContainer sessionCount, PdfPageTransform activePath, byte[] filterInitialized) : base(sessionCount, filterInitialized)
        {
            this.handlerHandle = activePath;
            // The serializer is only created here, so whether visual objects are attached is fixed
            // for the lifetime of this instance.
            if (activePath.EnableExtendedOperatorInformation)
            {
                // Built over the same container and bytes as this parser so that it sees the same
                // operators in the same order and its DisconnectToolbar lines up with each
                // HandleOperator call.
                this.outputHandle = new PageSerializer(sessionCount, - 1, filterInitialized);
                // Settings keep bitmaps off and OpenView on, and let the serializer resolve
                // references through the container's ContentStreamContainer.
                NodeSettings settings = new NodeSettings(null);
                settings.ResolveReference = sessionCount.ContentStreamContainer;
                settings.ShowBitmap = false;
                settings.OpenView = true;
                this.outputHandle.Context = settings;
            }
        }

        /// <summary>
        /// Called by the base parser once per operator; doubleOperands[0] is the numeric operand
        /// count and the values follow from index 1, so a MoveTo with x 10 and y 20 arrives as {2,
        /// 10, 20}.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Must run before the switch: the cases below read the visual object the serializer
            // produced for this very operator, and reading first would pick up the previous
            // operator's object or none.
            if (outputHandle != null)
            {
                outputHandle.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
            }

            // Stays null for operator types with no case, which the final check then skips.
            PdfContentStreamOperator addin = null;
            switch (operatorType)
            {
                // Operators without operands become a bare PdfContentStreamOperator carrying only
                // their type.
                case PdfContentStreamOperatorType.BeginText:
                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                case PdfContentStreamOperatorType.EndMarkedContent:
                case PdfContentStreamOperatorType.EndText:
                case PdfContentStreamOperatorType.EndCompatibilitySection:
                case PdfContentStreamOperatorType.CloseSubpath:
                case PdfContentStreamOperatorType.SaveGraphicsState:
                case PdfContentStreamOperatorType.RestoreGraphicsState:
                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    addin = new PdfContentStreamOperator(operatorType);
                    break;
                // Painting operators close the current path, so the serializer's collected path
                // object is attached to the painting operator rather than to the construction
                // operators before it.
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
                    {
                        PdfPathVisualObject path = null;
                        if (outputHandle != null)
                        {
                            // Takes the first collected object as the path and clears the list so
                            // the next painting or clipping operator starts empty; a non-path
                            // object there becomes null through the as cast.
                            path = outputHandle.DisconnectToolbar[0] as PdfPathVisualObject;
                            outputHandle.DisconnectToolbar.Clear();
                        }

                        addin = new PdfPathPaintingOperator(operatorType, path);
                        break;
                    }

                // Clipping works like painting: the collected path is attached to the clipping
                // operator and the list is emptied.
                case PdfContentStreamOperatorType.SetClipNonZero:
                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    {
                        PdfPathVisualObject path = null;
                        if (outputHandle != null)
                        {
                            path = outputHandle.DisconnectToolbar[0] as PdfPathVisualObject;
                            outputHandle.DisconnectToolbar.Clear();
                        }

                        addin = new PdfPathClippingOperator(operatorType, path);
                        break;
                    }

                // Fixed-arity operators read their values straight from slots 1 onward, e.g. a
                // curve with six coordinates uses slots 1 to 6.
                case PdfContentStreamOperatorType.CCurveTo:
                    addin = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    addin = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    addin = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    addin = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.SetGrayFill:
                    addin = new PdfSetGrayFillOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetGrayStroke:
                    addin = new PdfSetGrayStrokeOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetRgbFill:
                    addin = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;
                case PdfContentStreamOperatorType.SetRgbStroke:
                    addin = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;
                case PdfContentStreamOperatorType.SetCmykFill:
                    addin = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetCmykStroke:
                    addin = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    addin = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineJoin:
                    // Line join and cap arrive as doubles and are truncated to int before the enum
                    // cast, so 1.0 becomes enum value 1.
                    addin = new PdfSetLineJoinOperator((PdfLineJoin)(int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineCap:
                    addin = new PdfSetLineCapOperator((PdfLineCap)(int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.LineTo:
                    addin = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.MoveTo:
                    addin = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.SetMiterLimit:
                    addin = new PdfSetMiterLimitOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.Rectangle:
                    addin = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetFillColor:
                    // Color operands vary in number with the color space, so OperandCount sizes
                    // the copy; for {3, 0.2, 0.4, 0.6} it gives 3 and the array becomes {0.2, 0.4,
                    // 0.6}.
                    var operandsF = new double[OperandCount(doubleOperands)];
                    // Copying starts at index 1 to drop the count slot so the operator receives
                    // only the color components.
                    Array.Copy(doubleOperands, 1, operandsF, 0, operandsF.Length);
                    addin = new PdfSetFillColorOperator(operandsF);
                    break;
                case PdfContentStreamOperatorType.SetStrokeColor:
                    var operandsS = new double[OperandCount(doubleOperands)];
                    Array.Copy(doubleOperands, 1, operandsS, 0, operandsS.Length);
                    addin = new PdfSetStrokeColorOperator(operandsS);
                    break;
                // This variant may carry numeric components, a pattern name, or both, so each part
                // is filled only when present.
                case PdfContentStreamOperatorType.SetFillColorN:
                    double[] operandsFN = null;
                    // With a zero count the component array stays null rather than empty, so a
                    // pattern-only operator carries no numbers at all.
                    if (doubleOperands[0] > 0)
                    {
                        operandsFN = new double[OperandCount(doubleOperands)];
                        Array.Copy(doubleOperands, 1, operandsFN, 0, operandsFN.Length);
                    }

                    PdfCosName patternFill = null;
                    // The first object operand is taken as the pattern name; anything that is not
                    // a name becomes null through the as cast.
                    if (objectOperands.Count > 0)
                    {
                        patternFill = objectOperands[0] as PdfCosName;
                    }

                    addin = new PdfSetFillColorNOperator(operandsFN, patternFill);
                    break;
                // Same handling as the fill variant: numeric components only when the count is
                // positive, pattern name from the first object operand.
                case PdfContentStreamOperatorType.SetStrokeColorN:
                    double[] operandsSN = null;
                    if (doubleOperands[0] > 0)
                    {
                        operandsSN = new double[OperandCount(doubleOperands)];
                        Array.Copy(doubleOperands, 1, operandsSN, 0, operandsSN.Length);
                    }

                    PdfCosName patternStroke = null;
                    if (objectOperands.Count > 0)
                    {
                        patternStroke = objectOperands[0] as PdfCosName;
                    }

                    addin = new PdfSetStrokeColorNOperator(operandsSN, patternStroke);
                    break;
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    addin = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.MoveTextPosition:
                    addin = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    addin = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.SetTextLeading:
                    addin = new PdfSetTextLeadingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextMatrix:
                    addin = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.SetTextRendering:
                    addin = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextRise:
                    addin = new PdfSetTextRiseOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetWordSpacing:
                    addin = new PdfSetWordSpacingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    addin = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.VCurveTo:
                    addin = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetLineWidth:
                    addin = new PdfSetLineWidthOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.YCurveTo:
                    addin = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                // The operand names either a ColorSpace resource or a color space directly; with
                // no operand both name and color space stay null.
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    PdfCosName fillColorSpaceName = null;
                    PdfCosObject fillCosColorSpace = null;

                    if (objectOperands.Count > 0)
                    {
                        fillColorSpaceName = objectOperands[0] as PdfCosName;

                        // Resource lookup goes through the container so named color spaces defined
                        // by the page or form resolve to their full definition.
                        fillCosColorSpace = (context as PdfContentStreamContainer).GetColorSpaceResource(fillColorSpaceName);
                        // A name missing from the resources is used itself as the color space
                        // definition, so device spaces that need no resource entry still produce a
                        // color space.
                        if (fillCosColorSpace == null)
                        {
                            //assume that operand is actual color space.
                            fillCosColorSpace = fillColorSpaceName;
                        }
                    }

                    // The operator keeps both the name as written and the color space built from
                    // the resolved object, and gets the container as context like the lookup did.
                    addin = new PdfSetFillColorSpaceOperator(fillColorSpaceName, PdfColorSpace.CreateFromCosColorSpace(fillCosColorSpace));
                    addin.Context = context as PdfContentStreamContainer;
                    break;

                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    PdfCosName strokeColorSpaceName = null;
                    PdfCosObject strokeCosColorSpace = null;

                    if (objectOperands.Count > 0)
                    {
                        strokeColorSpaceName = objectOperands[0] as PdfCosName;

                        strokeCosColorSpace = (context as PdfContentStreamContainer).GetColorSpaceResource(strokeColorSpaceName);
                        if (strokeCosColorSpace == null)
                        {
                            //assume that operand is actual color space.
                            strokeCosColorSpace = strokeColorSpaceName;
                        }
                    }

                    addin = new PdfSetStrokeColorSpaceOperator(strokeColorSpaceName, PdfColorSpace.CreateFromCosColorSpace(strokeCosColorSpace));
                    addin.Context = context as PdfContentStreamContainer;
                    break;

                // Only the name of the graphics state resource is stored; no lookup is done here.
                case PdfContentStreamOperatorType.SetGraphicsState:
                    PdfCosName setGraphicsStateName = null;
                    if (objectOperands.Count > 0)
                    {
                        setGraphicsStateName = objectOperands[0] as PdfCosName;
                    }

                    addin = new PdfSetGraphicsStateOperator(setGraphicsStateName);
                    break;

                // The shading is resolved from the resources and kept only if it is a
                // PdfCosDictionaryContainer; otherwise the operator carries the name with a null
                // shading.
                case PdfContentStreamOperatorType.SetShading:
                    PdfCosName shadingName = null;
                    PdfCosDictionaryContainer cosShading = null;

                    if (objectOperands.Count > 0)
                    {
                        shadingName = objectOperands[0] as PdfCosName;
                        cosShading = (context as PdfContentStreamContainer).GetShadingResource(shadingName) as PdfCosDictionaryContainer;
                    }

                    addin = new PdfSetShadingOperator(shadingName, cosShading);
                    break;

                case PdfContentStreamOperatorType.SetRenderingIntent:
                    PdfCosName sessionString = null;
                    if (objectOperands.Count > 0)
                    {
                        sessionString = objectOperands[0] as PdfCosName;
                    }

                    addin = new PdfSetRenderingIntentOperator(sessionString);
                    break;

                // The tag is the first object operand and the property list or its name is the
                // second, both passed on as they are.
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    PdfCosName beginTag1 = null;
                    if (objectOperands.Count > 0)
                    {
                        beginTag1 = objectOperands[0] as PdfCosName;
                    }

                    addin = new PdfBeginMarkedContentPropertyListOperator(beginTag1, objectOperands[1]);
                    break;

                case PdfContentStreamOperatorType.BeginMarkedContent:
                    PdfCosName beginTag2 = null;
                    if (objectOperands.Count > 0)
                    {
                        beginTag2 = objectOperands[0] as PdfCosName;
                    }

                    addin = new PdfBeginMarkedContentOperator(beginTag2);
                    break;

                // Same operand layout as the marked-content property-list begin operator: tag
                // first, property list second.
                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    PdfCosName markedContentTag1 = null;
                    if (objectOperands.Count > 0)
                    {
                        markedContentTag1 = objectOperands[0] as PdfCosName;
                    }

                    addin = new PdfDefineMarkedContentPropertyListOperator(markedContentTag1, objectOperands[1]);
                    break;

                case PdfContentStreamOperatorType.DefineMarkedContent:
                    PdfCosName markedContentTag2 = null;
                    if (objectOperands.Count > 0)
                    {
                        markedContentTag2 = objectOperands[0] as PdfCosName;
                    }

                    addin = new PdfDefineMarkedContentOperator(markedContentTag2);
                    break;

                // The dash array comes from the object operands while the dash phase is the first
                // numeric value in slot 1.
                case PdfContentStreamOperatorType.SetLineDashPattern:
                    PdfCosArray dashArray = null;
                    if (objectOperands.Count > 0)
                    {
                        dashArray = objectOperands[0] as PdfCosArray;
                    }
                    // The array is converted with SaveTextFile before being passed on; a missing
                    // or non-array operand gives null.
                    addin = new PdfSetLineDashPatternOperator(dashArray != null ? dashArray.SaveTextFile() : null, doubleOperands[1]);
                    break;

                // An XObject is resolved through the container's resources and classed as an image
                // or a form before the operator is built.
                case PdfContentStreamOperatorType.DisplayXObject:
                    {
                        var xObjectName = objectOperands[0] as PdfCosName;
                        var container = context as PdfContentStreamContainer;
                        // The as cast leaves xObject null when the name is unknown or the resource
                        // is not a stream.
                        var xObject = container.GetXObjectResource(xObjectName) as PdfCosStream;

                        // The serializer may or may not have produced an image for this call, so
                        // the count is checked before the first entry is taken.
                        PdfImageVisualObject image = null;
                        if (outputHandle != null)
                        {
                            if (outputHandle.DisconnectToolbar.Count > 0)
                            {
                                image = outputHandle.DisconnectToolbar[0] as PdfImageVisualObject;
                                outputHandle.DisconnectToolbar.Clear();
                            }
                        }

                        if (xObject != null)
                        {
                            // The value the stream returns from BatchBuildMenuItem for one
                            // PaneToken key is compared with another PaneToken value; a match
                            // gives an image operator carrying the stream and collected image,
                            // anything else a form operator carrying only the name.
                            if (xObject.BatchBuildMenuItem(PaneToken.SplitClient(439), null) == PaneToken.SplitClient(12840))
                            {
                                addin = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, xObject, image);
                            }
                            else
                            {
                                addin = new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);
                            }
                        }
                        else
                        {
                            // An unresolved XObject still yields an image operator, with a null
                            // stream but any image the serializer collected.
                            addin = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, (PdfCosStream)null, image);
                        }

                        // Set after either branch so both image and form operators can resolve
                        // resources through the same container.
                        addin.Context = container;

                        break;
                    }

                // The font name is the first object operand and the size is the numeric value in
                // slot 1.
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    PdfCosName fontName = null;
                    PdfFont font = null;
                    if (objectOperands.Count > 0)
                    {
                        fontName = objectOperands[0] as PdfCosName;
                        var fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
                        if (fontDictionary != null)
                        {
                            // A font object is built only when the name resolves to a font
                            // resource; otherwise the operator carries the name and size with a
                            // null font.
                            font = PdfFont.SearchDialog(fontDictionary);
                        }
                    }

                    addin = new PdfSetTextFontAndSizeOperator(fontName, doubleOperands[1], font) { Context = context as PdfContentStreamContainer };
                    break;

                // Each show-text variant takes its string or array from the first object operand
                // and the text object the serializer produced for this call, clearing the list
                // afterwards.
                case PdfContentStreamOperatorType.ShowText:
                    PdfCosString operand = null;
                    if (objectOperands.Count > 0)
                    {
                        operand = objectOperands[0] as PdfCosString;
                    }

                    PdfTextVisualObject text = null;
                    if (outputHandle != null)
                    {
                        if (outputHandle.DisconnectToolbar.Count > 0)
                        {
                            text = outputHandle.DisconnectToolbar[0] as PdfTextVisualObject;
                            outputHandle.DisconnectToolbar.Clear();
                        }
                    }

                    addin = new PdfShowTextOperator(operand, text);
                    break;

                // The array operand mixes strings and spacing adjustments; a non-array operand
                // becomes null through the as cast.
                case PdfContentStreamOperatorType.ShowText2:
                    PdfCosArray arrayOperand = null;
                    if (objectOperands.Count > 0)
                    {
                        arrayOperand = objectOperands[0] as PdfCosArray;
                    }

                    PdfTextVisualObject text2 = null;
                    if (outputHandle != null)
                    {
                        if (outputHandle.DisconnectToolbar.Count > 0)
                        {
                            text2 = outputHandle.DisconnectToolbar[0] as PdfTextVisualObject;
                            outputHandle.DisconnectToolbar.Clear();
                        }
                    }

                    addin = new PdfShowText2Operator(arrayOperand, text2);
                    break;

                // Handled exactly like the plain show-text case, with a single string operand and
                // the collected text object.
                case PdfContentStreamOperatorType.ShowText3:
                    PdfCosString operand2 = null;
                    if (objectOperands.Count > 0)
                    {
                        operand2 = objectOperands[0] as PdfCosString;
                    }

                    PdfTextVisualObject text3 = null;
                    if (outputHandle != null)
                    {
                        if (outputHandle.DisconnectToolbar.Count > 0)
                        {
                            text3 = outputHandle.DisconnectToolbar[0] as PdfTextVisualObject;
                            outputHandle.DisconnectToolbar.Clear();
                        }
                    }

                    addin = new PdfShowText3Operator(operand2, text3);
                    break;

                case PdfContentStreamOperatorType.ShowText4:
                    PdfCosString operand3 = null;
                    if (objectOperands.Count > 0)
                    {
                        operand3 = objectOperands[0] as PdfCosString;
                    }


                    PdfTextVisualObject text4 = null;
                    if (outputHandle != null)
                    {
                        if (outputHandle.DisconnectToolbar.Count > 0)
                        {
                            text4 = outputHandle.DisconnectToolbar[0] as PdfTextVisualObject;
                            outputHandle.DisconnectToolbar.Clear();
                        }
                    }

                    // This variant also carries two numbers, taken from slots 1 and 2, alongside
                    // its string.
                    addin = new PdfShowText4Operator(operand3, doubleOperands[1], doubleOperands[2], text4);
                    break;

                // Inline images are built either from the image the serializer already collected
                // or by parsing the inline dictionary and image data here.
                case PdfContentStreamOperatorType.BeginImage:
                    {
                        PdfImageVisualObject img = null;
                        if (outputHandle != null)
                        {
                            if (outputHandle.DisconnectToolbar.Count > 0)
                            {
                                img = outputHandle.DisconnectToolbar[0] as PdfImageVisualObject;
                                outputHandle.DisconnectToolbar.Clear();
                                // Reuses the collected image's dictionary and stream bytes, and
                                // the break leaves the switch at once so the inline parsing below
                                // is skipped.
                                addin = new PdfBeginImageDataOperator((PdfCosDictionary)img.Image.CosStream, img.Image.ImageStream.ToArray(), img);
                                break;
                            }
                        }

                        // Without a collected image the inline image dictionary is read from the
                        // parser's work buffer through nameMap.
                        var inlineDictionary = this.nameMap.LoadDialog(this.workBuffer, 0L, 0);
                        var colorSpaceName = inlineDictionary[PdfNames.CS] as PdfCosName;

                        // HandleInlineImage turns the dictionary and the buffered data into an
                        // image whose ImageStream supplies the bytes passed on below.
                        var image = HandleInlineImage(context as PdfContentStreamContainer, inlineDictionary, true, null);
                        var colorSpace = inlineDictionary[PdfNames.ColorSpace];

                        // The array is sized to the stream's length and wrapped in a MemoryStream
                        // of that fixed size, so WriteTo fills it exactly.
                        var imageData = new byte[image.ImageStream.Length];

                        var s = new System.IO.MemoryStream(imageData);
                        image.ImageStream.WriteTo(s);

                        // For image masks each byte is inverted bitwise, e.g. 0x0F becomes 0xF0,
                        // flipping every mask bit.
                        if (image.IsImageMask)
                        {
                            for (var i = 0; i < imageData.Length; i++)
                            {
                                imageData[i] = (byte)~imageData[i];
                            }
                        }

                        // Clearing Filter edits the same dictionary object handed to the operator,
                        // so it no longer names a filter for the bytes in imageData.
                        inlineDictionary[PdfNames.Filter] = null;

                        // The color space is also kept from both the ColorSpace entry and the CS
                        // name, as read before the dictionary was changed.
                        addin = new PdfBeginImageDataOperator(inlineDictionary, imageData);

                        (addin as PdfBeginImageDataOperator).OriginalColorSpace = colorSpace;
                        (addin as PdfBeginImageDataOperator).OriginalColorSpaceID = colorSpaceName;
                    }
                    break;
            }

            // Only operators that some case built are passed to the transform, together with the
            // ancestor dictionaries supplied by the parser.
            if (addin != null)
            {
                this.handlerHandle.OpenAddin(addin, ancestors);
            }
        }

        /// <summary>
        /// Gives how many numeric values follow the count slot, capped by what the array holds.
        /// </summary>
        private static int OperandCount(double[] operands)
        {
            // Slot 0 of the operand array holds the count as a double.
            double count = operands[0];
            // Written as not-greater-than so zero, negative values and NaN all return 0.
            if (!(count > 0))
            {
                return 0;
            }

            // Caps the count at the values actually present and truncates it: {5, 1, 2, 3} gives
            // 3, while {2.7, 1, 2, 3} gives (int)2.7, which is 2.
            return (int)Math.Min(count, operands.Length - 1);
        }
    }
}
