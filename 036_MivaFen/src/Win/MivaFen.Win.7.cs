/*
 * Turns each parsed content-stream operator into a typed operator object and passes it, with the
 * set of ancestor dictionaries, to the page transform given at construction. The base parser calls
 * HandleOperator with the numeric operands packed as a count at index 0, followed by the values
 * from index 1, plus a list of object operands. When the transform asks for extended operator
 * information, a second parser sees the same operator first. Any visual object that parser
 * produces for a painting, clipping, text, XObject or inline-image operator is taken from its list
 * and attached to the new operator. Color spaces, shadings, fonts and XObjects named by operands
 * are looked up in the resources of the content stream container.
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

namespace MivaFen.Win
{
    /// <summary>
    /// Content parser whose only output is the operators it passes to the page transform; it keeps
    /// no list of them itself.
    /// </summary>
    class TeltanexTable : PdfContentParser
    {
        /// <summary>
        /// The container and raw stream bytes go to the base parser, and the same container and
        /// bytes also seed the optional visual parser, so both read the same content.
        /// </summary>
        internal TeltanexTable(PdfContentStreamContainer container, PdfPageTransform transform, byte[] data)
            : base(container, data)
        {
            this.pageTransform = transform;

            // Without this flag visualObjectParser stays null, and every operator below is built
            // without a visual object.
            if (transform.EnableExtendedOperatorInformation)
            {
                // HandleOperator forwards each operator to this parser before the typed operator
                // is built, so it follows the same operator sequence as the base parser.
                this.visualObjectParser = new TreeNodeSite(container, -1, data);
                // The context is fully configured before it is assigned to the visual parser at
                // the end of this block.
                FunctionTree visualContext = new FunctionTree(null);
                visualContext.ResolveSelection = container.ContentStreamContainer;
                visualContext.PrintToolbar = false;
                visualContext.DisposeAddin = true;
                this.visualObjectParser.Context = visualContext;
            }
        }
        
        /// <summary>
        /// Called once per operator by the base parser. Numeric operands arrive as
        /// doubleOperands[0] = count with the values from index 1, so "1 0 0 1 20 30 cm" arrives as
        /// {6, 1, 0, 0, 1, 20, 30} and the ConcatenateMatrix case reads indexes 1 to 6. Fixed-arity
        /// cases index directly, so the parser must deliver enough operands for each operator type.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // This must run before the switch. The visual object for the current operator is read
            // from the RemoveXmlFile list of the visual parser below, and with the order reversed
            // the lookups would not see the object for this operator.
            if (this.visualObjectParser != null)
            {
                this.visualObjectParser.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
            }

            // Stays null for operator types the switch does not handle, and such operators are
            // then not passed to the page transform.
            PdfContentStreamOperator newOperator = null;

            switch (operatorType)
            {
                // Operators without operands map to a plain PdfContentStreamOperator that carries
                // only its type.
                case PdfContentStreamOperatorType.BeginText:
                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                case PdfContentStreamOperatorType.EndMarkedContent:
                case PdfContentStreamOperatorType.EndText:
                case PdfContentStreamOperatorType.EndCompatibilitySection:
                case PdfContentStreamOperatorType.CloseSubpath:
                case PdfContentStreamOperatorType.SaveGraphicsState:
                case PdfContentStreamOperatorType.RestoreGraphicsState:
                case PdfContentStreamOperatorType.MoveStartNextTextLine:

                    newOperator = new PdfContentStreamOperator(operatorType);
                    break;
                    
                // Path-painting operators carry the visual object for the current path when the
                // visual parser has produced one.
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

                    PdfPathVisualObject visualObject = null;

                    // Only the first entry is kept, and the cast gives null if it is not a path
                    // object. The list is then cleared so the same object cannot be attached to a
                    // later operator.
                    if (this.visualObjectParser != null && this.visualObjectParser.RemoveXmlFile.Count > 0)
                    {
                        visualObject = this.visualObjectParser.RemoveXmlFile[0] as PdfPathVisualObject;
                        this.visualObjectParser.RemoveXmlFile.Clear();
                    }

                    newOperator = new PdfPathPaintingOperator(operatorType, visualObject);
                    break;

                // Clipping operators take the pending path object in the same way as painting
                // operators.
                case PdfContentStreamOperatorType.SetClipNonZero:
                case PdfContentStreamOperatorType.SetClipEvenOdd:

                    PdfPathVisualObject visualClippingObject = null;

                    if (this.visualObjectParser != null && this.visualObjectParser.RemoveXmlFile.Count > 0)
                    {
                        visualClippingObject = this.visualObjectParser.RemoveXmlFile[0] as PdfPathVisualObject;
                        this.visualObjectParser.RemoveXmlFile.Clear();
                    }

                    newOperator = new PdfPathClippingOperator(operatorType, visualClippingObject);
                    break;

                // Curve operators copy their control points from index 1 upward: six values here,
                // four for the V and Y forms below.
                case PdfContentStreamOperatorType.CCurveTo:
                    newOperator = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;

                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    newOperator = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;

                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    newOperator = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    newOperator = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;

                case PdfContentStreamOperatorType.SetGrayFill:
                    newOperator = new PdfSetGrayFillOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetGrayStroke:
                    newOperator = new PdfSetGrayStrokeOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetRgbFill:
                    newOperator = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;

                case PdfContentStreamOperatorType.SetRgbStroke:
                    newOperator = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;

                case PdfContentStreamOperatorType.SetCmykFill:
                    newOperator = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                case PdfContentStreamOperatorType.SetCmykStroke:
                    newOperator = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    newOperator = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetLineJoin:
                    // The double is converted to the enum by truncation toward zero, so both 1.0
                    // and 1.7 give the enum value 1.
                    newOperator = new PdfSetLineJoinOperator((PdfLineJoin)doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetLineCap:
                    newOperator = new PdfSetLineCapOperator((PdfLineCap)doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.LineTo:
                    newOperator = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                case PdfContentStreamOperatorType.MoveTo:
                    newOperator = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                case PdfContentStreamOperatorType.SetMiterLimit:
                    newOperator = new PdfSetMiterLimitOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.Rectangle:
                    newOperator = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                // The count at index 0 decides how many components are copied, so one operand
                // gives a one-element array and four give four. GetColorComponents clamps that
                // count to the real array length.
                case PdfContentStreamOperatorType.SetFillColor:
                    double[] fillComponents = GetColorComponents(doubleOperands);
                    newOperator = new PdfSetFillColorOperator(fillComponents);
                    break;

                case PdfContentStreamOperatorType.SetStrokeColor:
                    double[] strokeComponents = GetColorComponents(doubleOperands);
                    newOperator = new PdfSetStrokeColorOperator(strokeComponents);
                    break;

                // The pattern variants may carry numeric components, a pattern name, or both, and
                // each part stays null when it is absent. For example, "/P1 scn" gives null
                // components and the name P1.
                case PdfContentStreamOperatorType.SetFillColorN:

                    double[] fillNComponents = null;

                    // A count of zero means there are no numeric operands, so the components stay
                    // null rather than becoming an empty array.
                    if (doubleOperands[0] > 0)
                    {
                        fillNComponents = GetColorComponents(doubleOperands);
                    }

                    PdfCosName fillPatternName = null;

                    if (objectOperands.Count > 0)
                    {
                        fillPatternName = objectOperands[0] as PdfCosName;
                    }

                    newOperator = new PdfSetFillColorNOperator(fillNComponents, fillPatternName);
                    break;

                case PdfContentStreamOperatorType.SetStrokeColorN:
                    double[] strokeNComponents = null;

                    if (doubleOperands[0] > 0)
                    {
                        strokeNComponents = GetColorComponents(doubleOperands);
                    }

                    PdfCosName strokePatternName = null;

                    if (objectOperands.Count > 0)
                    {
                        strokePatternName = objectOperands[0] as PdfCosName;
                    }

                    newOperator = new PdfSetStrokeColorNOperator(strokeNComponents, strokePatternName);
                    break;

                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    newOperator = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.MoveTextPosition:
                    newOperator = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    newOperator = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                case PdfContentStreamOperatorType.SetTextLeading:
                    newOperator = new PdfSetTextLeadingOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetTextMatrix:
                    newOperator = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;

                case PdfContentStreamOperatorType.SetTextRendering:
                    newOperator = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetTextRise:
                    newOperator = new PdfSetTextRiseOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetWordSpacing:
                    newOperator = new PdfSetWordSpacingOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    newOperator = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.VCurveTo:
                    newOperator = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                case PdfContentStreamOperatorType.SetLineWidth:
                    newOperator = new PdfSetLineWidthOperator(doubleOperands[1]);
                    break;

                case PdfContentStreamOperatorType.YCurveTo:
                    newOperator = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                // The operand is a resource name, and the resources of the stream are searched for
                // it first.
                case PdfContentStreamOperatorType.SetFillColorSpace:

                    PdfCosName fillColorSpaceName = null;
                    PdfCosObject fillColorSpace = null;

                    if (objectOperands.Count > 0)
                    {
                        fillColorSpaceName = objectOperands[0] as PdfCosName;
                        // this.context is treated as the PdfContentStreamContainer, and the same
                        // container is attached as Context to the new operator.
                        fillColorSpace = (this.context as PdfContentStreamContainer).GetColorSpaceResource(fillColorSpaceName);

                        // When the resources have no entry for the name, the name itself is used
                        // as the color space object, so a name such as DeviceRGB that is not a
                        // resource still reaches CreateFromCosColorSpace. With no operand at all,
                        // both the name and the color space stay null.
                        if (fillColorSpace == null)
                        {
                            fillColorSpace = fillColorSpaceName;
                        }
                    }

                    newOperator = new PdfSetFillColorSpaceOperator(fillColorSpaceName, PdfColorSpace.CreateFromCosColorSpace(fillColorSpace)) { Context = this.context as PdfContentStreamContainer };
                    break;

                case PdfContentStreamOperatorType.SetStrokeColorSpace:

                    // Mirrors the fill case: resource lookup, fallback to the name itself, and the
                    // container attached as Context.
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

                    newOperator = new PdfSetStrokeColorSpaceOperator(strokeColorSpaceName, PdfColorSpace.CreateFromCosColorSpace(strokeColorSpace)) { Context = this.context as PdfContentStreamContainer };
                    break;

                case PdfContentStreamOperatorType.SetGraphicsState:

                    PdfCosName extGraphicsStateName = null;

                    if (objectOperands.Count > 0)
                    {
                        extGraphicsStateName = objectOperands[0] as PdfCosName;
                    }

                    newOperator = new PdfSetGraphicsStateOperator(extGraphicsStateName);
                    break;

                // The shading resource is cast to PdfCosDictionaryContainer, so a missing entry,
                // or one of another type, leaves shading null while the name is still kept.
                case PdfContentStreamOperatorType.SetShading:

                    PdfCosName shadingName = null;
                    PdfCosDictionaryContainer shading = null;

                    if (objectOperands.Count > 0)
                    {
                        shadingName = objectOperands[0] as PdfCosName;
                        shading = (this.context as PdfContentStreamContainer).GetShadingResource(shadingName) as PdfCosDictionaryContainer;
                    }

                    newOperator = new PdfSetShadingOperator(shadingName, shading);
                    break;

                case PdfContentStreamOperatorType.SetRenderingIntent:

                    PdfCosName renderingIntentName = null;

                    if (objectOperands.Count > 0)
                    {
                        renderingIntentName = objectOperands[0] as PdfCosName;
                    }

                    newOperator = new PdfSetRenderingIntentOperator(renderingIntentName);
                    break;

                // The second object operand, if present, is passed on unchanged as the property
                // list; with only a tag it is null.
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:

                    PdfCosName beginTag1 = null;

                    if (objectOperands.Count > 0)
                    {
                        beginTag1 = objectOperands[0] as PdfCosName;
                    }

                    newOperator = new PdfBeginMarkedContentPropertyListOperator(beginTag1, objectOperands.Count > 1 ? objectOperands[1] : null);
                    break;

                case PdfContentStreamOperatorType.BeginMarkedContent:
                    PdfCosName beginTag2 = null;

                    if (objectOperands.Count > 0)
                    {
                        beginTag2 = objectOperands[0] as PdfCosName;
                    }

                    newOperator = new PdfBeginMarkedContentOperator(beginTag2);
                    break;

                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:

                    PdfCosName tag1 = null;

                    if (objectOperands.Count > 0)
                    {
                        tag1 = objectOperands[0] as PdfCosName;
                    }

                    newOperator = new PdfDefineMarkedContentPropertyListOperator(tag1, objectOperands.Count > 1 ? objectOperands[1] : null);
                    break;

                case PdfContentStreamOperatorType.DefineMarkedContent:

                    PdfCosName tag2 = null;

                    if (objectOperands.Count > 0)
                    {
                        tag2 = objectOperands[0] as PdfCosName;
                    }

                    newOperator = new PdfDefineMarkedContentOperator(tag2);
                    break;

                // The dash array arrives as the first object operand and is converted with
                // SortSymbol, or passed as null when that operand is missing or not an array.
                // doubleOperands[1] is the dash phase from the numeric operands.
                case PdfContentStreamOperatorType.SetLineDashPattern:

                    PdfCosArray dashArray = null;

                    if (objectOperands.Count > 0)
                    {
                        dashArray = objectOperands[0] as PdfCosArray;
                    }

                    newOperator = new PdfSetLineDashPatternOperator(dashArray == null ? null : dashArray.SortSymbol(), doubleOperands[1]);
                    break;

                // The XObject name is looked up in the resources, and a missing entry, or one that
                // is not a stream, leaves imageStream null.
                case PdfContentStreamOperatorType.DisplayXObject:

                    PdfCosName imageName = objectOperands[0] as PdfCosName;
                    PdfContentStreamContainer contentStream = context as PdfContentStreamContainer;

                    PdfCosStream imageStream = contentStream.GetXObjectResource(imageName) as PdfCosStream;

                    PdfImageVisualObject visualImageObject = null;

                    // Any pending visual object is consumed here even when the XObject turns out
                    // to be a form, so it is not carried over to a later operator.
                    if (this.visualObjectParser != null)
                    {
                        if (this.visualObjectParser.RemoveXmlFile.Count > 0)
                        {
                            visualImageObject = this.visualObjectParser.RemoveXmlFile[0] as PdfImageVisualObject;
                            this.visualObjectParser.RemoveXmlFile.Clear();
                        }
                    }

                    if (imageStream != null)
                    {
                        // The stream is classified by comparing one value looked up on it with a
                        // fixed value. A match yields an image operator that carries the stream
                        // and visual object, and any other result yields a form operator that
                        // carries only the name.
                        if (imageStream.ReduceControl(ImageEditor.HideConnection(1103), null) == ImageEditor.HideConnection(13389))
                        {
                            newOperator = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, imageStream, visualImageObject);
                        }
                        else
                        {

                            newOperator = new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);
                        }
                    }
                    else
                    {
                        // An unresolved XObject still produces an operator, an image operator with
                        // a null stream, so the page transform still receives it.
                        newOperator = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, (PdfCosStream)null, visualImageObject);
                    }

                    // Context is set after the branches, so every XObject operator, image or form,
                    // gets the container.
                    newOperator.Context = contentStream;
                    break;

                // The size comes from doubleOperands[1]. The font object is built from the font
                // resource dictionary only when the name resolves; otherwise font is null while
                // the name and size are kept.
                case PdfContentStreamOperatorType.SetTextFontAndSize:

                    PdfCosName fontName = null;
                    PdfFont font = null;

                    if (objectOperands.Count > 0)
                    {
                        fontName = objectOperands[0] as PdfCosName;

                        PdfCosDictionary fontDict = (this.context as PdfContentStreamContainer).GetFontResource(fontName);

                        if (fontDict != null)
                        {
                            font = PdfFont.UpdateProject(fontDict);
                        }
                    }

                    newOperator = new PdfSetTextFontAndSizeOperator(fontName, doubleOperands[1], font) { Context = this.context as PdfContentStreamContainer };
                    break;

                // The four show-text variants take their text visual object from the visual parser
                // in the same way as path objects: first entry only, then the list is cleared.
                case PdfContentStreamOperatorType.ShowText:

                    PdfCosString textString = null;

                    if (objectOperands.Count > 0)
                    {
                        textString = objectOperands[0] as PdfCosString;
                    }

                    PdfTextVisualObject visualTextObject = null;

                    if (this.visualObjectParser != null && this.visualObjectParser.RemoveXmlFile.Count > 0)
                    {
                        visualTextObject = this.visualObjectParser.RemoveXmlFile[0] as PdfTextVisualObject;
                        this.visualObjectParser.RemoveXmlFile.Clear();
                    }

                    newOperator = new PdfShowTextOperator(textString, visualTextObject);
                    break;

                // This variant takes an array operand rather than a string, and a missing or
                // non-array operand gives null.
                case PdfContentStreamOperatorType.ShowText2:

                    PdfCosArray textArray = null;

                    if (objectOperands.Count > 0)
                    {
                        textArray = objectOperands[0] as PdfCosArray;
                    }

                    PdfTextVisualObject visualText2Object = null;

                    if (this.visualObjectParser != null)
                    {
                        if (this.visualObjectParser.RemoveXmlFile.Count > 0)
                        {
                            visualText2Object = this.visualObjectParser.RemoveXmlFile[0] as PdfTextVisualObject;
                            this.visualObjectParser.RemoveXmlFile.Clear();
                        }
                    }

                    newOperator = new PdfShowText2Operator(textArray, visualText2Object);
                    break;

                case PdfContentStreamOperatorType.ShowText3:

                    PdfCosString textString2 = null;

                    if (objectOperands.Count > 0)
                    {
                        textString2 = objectOperands[0] as PdfCosString;
                    }

                    PdfTextVisualObject visualText3Object = null;

                    if (this.visualObjectParser != null)
                    {
                        if (this.visualObjectParser.RemoveXmlFile.Count > 0)
                        {
                            visualText3Object = this.visualObjectParser.RemoveXmlFile[0] as PdfTextVisualObject;
                            this.visualObjectParser.RemoveXmlFile.Clear();
                        }
                    }

                    newOperator = new PdfShowText3Operator(textString2, visualText3Object);
                    break;

                case PdfContentStreamOperatorType.ShowText4:

                    PdfCosString textString3 = null;

                    if (objectOperands.Count > 0)
                    {
                        textString3 = objectOperands[0] as PdfCosString;
                    }

                    PdfTextVisualObject visualText4Object = null;

                    if (this.visualObjectParser != null)
                    {
                        if (this.visualObjectParser.RemoveXmlFile.Count > 0)
                        {
                            visualText4Object = this.visualObjectParser.RemoveXmlFile[0] as PdfTextVisualObject;
                            this.visualObjectParser.RemoveXmlFile.Clear();
                        }
                    }

                    // Besides the string, this variant carries two numeric operands, read from
                    // indexes 1 and 2.
                    newOperator = new PdfShowText4Operator(textString3, doubleOperands[1], doubleOperands[2], visualText4Object);
                    break;

                // Inline images take one of two routes. When the visual parser has already
                // produced an image object, its dictionary and bytes are reused and the case ends
                // early; otherwise the image dictionary and data are read from the working buffer
                // of the base parser.
                case PdfContentStreamOperatorType.BeginImage:

                    PdfImageVisualObject visualImageBeginObject = null;

                    if (this.visualObjectParser != null)
                    {
                        if (this.visualObjectParser.RemoveXmlFile.Count > 0)
                        {
                            visualImageBeginObject = this.visualObjectParser.RemoveXmlFile[0] as PdfImageVisualObject;
                            this.visualObjectParser.RemoveXmlFile.Clear();

                            // The bytes are copied out of the visual image stream with ToArray,
                            // and the visual object stays attached to the operator.
                            newOperator = new PdfBeginImageDataOperator((PdfCosDictionary)visualImageBeginObject.Image.CosStream, visualImageBeginObject.Image.ImageStream.ToArray(), visualImageBeginObject);
                            break;
                        }
                    }

                    // The inline image dictionary is read from the workBuffer of the base parser,
                    // starting at offset 0.
                    PdfCosDictionary inlineImageDict = this.variableToken.ExtractOutline(this.workBuffer, 0L, 0);
                    // The CS entry read here and the ColorSpace entry read below are both kept on
                    // the operator, as OriginalColorSpaceID and OriginalColorSpace.
                    PdfCosName inlineImageColorSpaceID = inlineImageDict[PdfNames.CS] as PdfCosName;

                    // HandleInlineImage turns the dictionary and buffer into a PdfVisualImage
                    // whose ImageStream supplies the bytes copied below.
                    PdfVisualImage inlineImageData = this.HandleInlineImage(this.context as PdfContentStreamContainer, inlineImageDict, true, null);

                    PdfCosObject originalColorSpace = inlineImageDict[PdfNames.ColorSpace];

                    // The array is sized to the length of the stream, and a MemoryStream built
                    // over an existing array cannot grow, so WriteTo fills it exactly with the
                    // whole stream contents.
                    byte[] imageBytes = new byte[inlineImageData.ImageStream.Length];
                    MemoryStream imageDataStream = new MemoryStream(imageBytes);
                    inlineImageData.ImageStream.WriteTo(imageDataStream);

                    // For an image mask every byte is complemented, so 0x00 becomes 0xFF and 0x0F
                    // becomes 0xF0, which flips each mask bit.
                    if (inlineImageData.IsImageMask)
                    {
                        for (int counter = 0; counter < imageBytes.Length; counter++)
                        {
                            imageBytes[counter] = (byte)(~imageBytes[counter]);
                        }
                    }

                    // The Filter entry is set to null, so the dictionary carries no filter
                    // alongside the bytes passed with it.
                    inlineImageDict[PdfNames.Filter] = null;
                    newOperator = new PdfBeginImageDataOperator(inlineImageDict, imageBytes);
                    (newOperator as PdfBeginImageDataOperator).OriginalColorSpace = originalColorSpace;
                    (newOperator as PdfBeginImageDataOperator).OriginalColorSpaceID = inlineImageColorSpaceID;

                    break;

                // Operator types not listed here build nothing, although the visual parser above
                // has still seen them.
                default:
                    break;
            }

            // Each operator that was built goes to the page transform, together with the ancestors
            // set received from the base parser.
            if (newOperator != null)
            {
                pageTransform.DisconnectControl(newOperator, ancestors);
            }
        }
        
        /// <summary>
        /// Copies the numeric values after the count slot into a new array, with the count clamped
        /// to the range 0 through operands.Length - 1. For {3, 0.1, 0.2, 0.3} it returns {0.1, 0.2,
        /// 0.3}; for {5, 1, 2} the count drops to 2 and it returns {1, 2}; a negative count returns
        /// an empty array.
        /// </summary>
        private static double[] GetColorComponents(double[] operands)
        {
            // The cast truncates toward zero, so a count of 2.9 copies two values.
            int count = (int)operands[0];
            if (count < 0)
            {
                count = 0;
            }
            if (count > operands.Length - 1)
            {
                count = operands.Length - 1;
            }
            double[] components = new double[count];
            Array.Copy(operands, 1, components, 0, count);
            return components;
        }

        /// <summary>
        /// Null unless the transform enabled extended operator information. Its pending visual
        /// objects persist across calls, and the first case that takes one clears the list.
        /// </summary>
        private TreeNodeSite visualObjectParser;
        
        /// <summary>
        /// Receives every operator that HandleOperator builds; set once in the constructor.
        /// </summary>
        private PdfPageTransform pageTransform;
    }
}
