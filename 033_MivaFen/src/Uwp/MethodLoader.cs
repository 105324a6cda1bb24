/*
 * Turns each operator reported by the base content parser into a typed operator object and passes
 * it, with the ancestor dictionaries, to the page transform through AddPlugin. When the transform
 * enables extended operator information, a second parser sees every operator first. For painting,
 * clipping, text showing, XObject and inline image operators, the first visual object that parser
 * left in NavigateFunction is attached to the new operator, and the list is then cleared. Name
 * operands such as color spaces, shadings, fonts and XObjects are resolved against the resources
 * of the current context, read as a PdfContentStreamContainer. Operator types with no case below
 * produce nothing.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Uwp
{
    /// <summary>
    /// HandleOperator is the only override here, so reading and tokenizing the content stream stays
    /// with the base parser, and each operator it reports arrives in this class already split into
    /// numeric and object operands.
    /// </summary>
    internal class MethodLoader : Content.PdfContentParser
    {
        /// <summary>
        /// Side parser that builds visual objects for the operators it sees. It is null unless the
        /// transform had EnableExtendedOperatorInformation set at construction, so every use below
        /// checks for null first.
        /// </summary>
        private TextFileDesigner visualObjectParser;
        /// <summary>
        /// Sink for every operator object built in HandleOperator. Operators are handed over
        /// through AddPlugin in the order they arrive.
        /// </summary>
        private Transforms.PdfPageTransform pageTransform;

        /// <summary>
        /// Stores the transform and, only when it asks for extended operator information, builds
        /// the side parser on the same container and buffer. The side parser gets its own
        /// SelectionSet context whose ViewActivator is the container's ContentStreamContainer.
        /// Without the flag no visual objects exist, and every operator below is built with a null
        /// visual object.
        /// </summary>
        internal MethodLoader(PdfContentStreamContainer container, Transforms.PdfPageTransform transform, byte[] buffer)
            : base(container, buffer)
        {
            pageTransform = transform;

            if (transform.EnableExtendedOperatorInformation)
            {
                visualObjectParser = new TextFileDesigner(container, -1, buffer);
                SelectionSet parserContext = new SelectionSet(null);
                parserContext.ViewActivator = container.ContentStreamContainer;
                parserContext.RegisterFile = false;
                parserContext.EnableConnection = true;
                visualObjectParser.Context = parserContext;
            }
        }

        /// <summary>
        /// Builds at most one operator object per call. Numeric operands arrive in doubleOperands,
        /// where slot 0 is the count that CopyColorOperands reads, so every case takes its values
        /// from slot 1 onward. Names, strings and arrays arrive in objectOperands. The result, if
        /// any, is passed on to the page transform together with ancestors.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // The side parser runs before the switch, so any visual object it records for this
            // same operator is already in NavigateFunction when a case below reads it.
            if (visualObjectParser != null)
            {
                visualObjectParser.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
            }

            // Stays null for operator types that have no case, which keeps them away from the
            // transform.
            PdfContentStreamOperator operatorObject = null;

            switch (operatorType)
            {
                // Operators without operands map onto the generic operator class, which records
                // only the kind.
                case PdfContentStreamOperatorType.EndText:
                case PdfContentStreamOperatorType.BeginText:

                case PdfContentStreamOperatorType.CloseSubpath:

                case PdfContentStreamOperatorType.SaveGraphicsState:
                case PdfContentStreamOperatorType.RestoreGraphicsState:

                case PdfContentStreamOperatorType.MoveStartNextTextLine:

                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                case PdfContentStreamOperatorType.EndCompatibilitySection:

                case PdfContentStreamOperatorType.EndMarkedContent:
                    {
                        operatorObject = new PdfContentStreamOperator(operatorType);
                    }
                    break;
                // For path painting, the first entry of NavigateFunction becomes the painted path
                // if it is a path visual object. The list is then cleared so the same entry cannot
                // be attached to a later operator. With no side parser, an empty list or an entry
                // of another type, the path is null.
                case PdfContentStreamOperatorType.EndPath:
                case PdfContentStreamOperatorType.Stroke:
                case PdfContentStreamOperatorType.CloseStroke:

                case PdfContentStreamOperatorType.FillNonZero:
                case PdfContentStreamOperatorType.FillNonZero2:
                case PdfContentStreamOperatorType.FillOddEven:

                case PdfContentStreamOperatorType.FillNonZeroStroke:
                case PdfContentStreamOperatorType.FillEvenOddStroke:

                case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
                case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
                    {
                        Content.PdfPathVisualObject pathVisualObject = null;

                        if (visualObjectParser != null)
                        {
                            if (visualObjectParser.NavigateFunction.Count > 0)
                            {
                                pathVisualObject = visualObjectParser.NavigateFunction[0] as Content.PdfPathVisualObject;
                                visualObjectParser.NavigateFunction.Clear();
                            }
                        }

                        operatorObject = new PdfPathPaintingOperator(operatorType, pathVisualObject);
                    }

                    break;
                // Clipping takes the pending path in the same way as painting. An entry that is
                // not a path still gets cleared, and the operator then carries null.
                case PdfContentStreamOperatorType.SetClipNonZero:
                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    {
                        Content.PdfPathVisualObject pathVisualObject = null;

                        if (visualObjectParser != null)
                        {
                            if (visualObjectParser.NavigateFunction.Count > 0)
                            {
                                pathVisualObject = visualObjectParser.NavigateFunction[0] as Content.PdfPathVisualObject;
                                visualObjectParser.NavigateFunction.Clear();
                            }
                        }

                        operatorObject = new PdfPathClippingOperator(operatorType, pathVisualObject);
                    }

                    break;
                // The six coordinates are read from slots 1 to 6 in operand order; the
                // concatenate, Type 3 bounding box and text matrix cases below do the same.
                case PdfContentStreamOperatorType.CCurveTo:
                    {
                        operatorObject = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2],
                            doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                    }
                    break;
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    {
                        operatorObject = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2],
                            doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    }
                    break;

                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    {
                        operatorObject = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    {
                        operatorObject = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2],
                            doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    }
                    break;

                case PdfContentStreamOperatorType.SetGrayFill:
                    {
                        operatorObject = new PdfSetGrayFillOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetGrayStroke:
                    {
                        operatorObject = new PdfSetGrayStrokeOperator(doubleOperands[1]);
                    }
                    break;

                case PdfContentStreamOperatorType.SetRgbFill:
                    {
                        operatorObject = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetRgbStroke:
                    {
                        operatorObject = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    }
                    break;

                case PdfContentStreamOperatorType.SetCmykFill:
                    {
                        operatorObject = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetCmykStroke:
                    {
                        operatorObject = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    }
                    break;

                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    {
                        operatorObject = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetLineJoin:
                    {
                        // The numeric operand is truncated to int and cast straight to the enum
                        // with no range check. For example, 1.0 gives value 1, and 1.9 also gives
                        // 1.
                        operatorObject = new PdfSetLineJoinOperator((PdfLineJoin)((int)doubleOperands[1]));
                    }
                    break;
                case PdfContentStreamOperatorType.SetLineCap:
                    {
                        operatorObject = new PdfSetLineCapOperator((PdfLineCap)((int)doubleOperands[1]));
                    }
                    break;

                case PdfContentStreamOperatorType.LineTo:
                    {
                        operatorObject = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
                    }
                    break;
                case PdfContentStreamOperatorType.MoveTo:
                    {
                        operatorObject = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
                    }
                    break;

                case PdfContentStreamOperatorType.SetMiterLimit:
                    {
                        operatorObject = new PdfSetMiterLimitOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.Rectangle:
                    {
                        // Per the PDF re operator, slots 1 to 4 hold x, y, width and height.
                        operatorObject = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    }
                    break;

                // Passes as many color components as the count slot asks for, capped at the number
                // actually present.
                case PdfContentStreamOperatorType.SetFillColor:
                    {
                        //+color operand count.
                        double[] colors = CopyColorOperands(doubleOperands);
                        operatorObject = new PdfSetFillColorOperator(colors);
                    }
                    break;
                case PdfContentStreamOperatorType.SetStrokeColor:
                    {
                        //+color operand count.
                        double[] colors = CopyColorOperands(doubleOperands);
                        operatorObject = new PdfSetStrokeColorOperator(colors);
                    }
                    break;
                // For the N form the numbers are optional. When the count slot is 0, colors stays
                // null rather than becoming an empty array. If the first object operand is a name,
                // it is passed alongside as the pattern name, so a count of 0 plus one name gives
                // null colors and that pattern name.
                case PdfContentStreamOperatorType.SetFillColorN:
                    {
                        //+color operand count.
                        double[] colors = null;

                        if (doubleOperands[0] > 0)
                        {
                            colors = CopyColorOperands(doubleOperands);
                        }

                        PdfCosName patternName = null;

                        if (objectOperands.Count > 0)
                        {
                            patternName = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfSetFillColorNOperator(colors, patternName);
                    }
                    break;
                // Uses the same rule as SetFillColorN, applied to the stroke side.
                case PdfContentStreamOperatorType.SetStrokeColorN:
                    {
                        //+color operand count.
                        double[] colors = null;

                        if (doubleOperands[0] > 0)
                        {
                            colors = CopyColorOperands(doubleOperands);
                        }

                        PdfCosName patternName = null;

                        if (objectOperands.Count > 0)
                        {
                            patternName = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfSetStrokeColorNOperator(colors, patternName);
                    }
                    break;

                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    {
                        operatorObject = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.MoveTextPosition:
                    {
                        operatorObject = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                    }
                    break;
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    {
                        operatorObject = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetTextLeading:
                    {
                        operatorObject = new PdfSetTextLeadingOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetTextMatrix:
                    {
                        operatorObject = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2],
                            doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetTextRendering:
                    {
                        // The rendering mode is truncated to int with no range check.
                        operatorObject = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetTextRise:
                    {
                        operatorObject = new PdfSetTextRiseOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetWordSpacing:
                    {
                        operatorObject = new PdfSetWordSpacingOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    {
                        operatorObject = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
                    }
                    break;
                // The v and y curve forms carry four coordinates, read from slots 1 to 4.
                case PdfContentStreamOperatorType.VCurveTo:
                    {
                        operatorObject = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2],
                            doubleOperands[3], doubleOperands[4]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetLineWidth:
                    {
                        operatorObject = new PdfSetLineWidthOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.YCurveTo:
                    {
                        operatorObject = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2],
                            doubleOperands[3], doubleOperands[4]);
                    }
                    break;

                // The name is first looked up among the color space resources. If no resource is
                // found, the name itself is used as the color space object, which covers names
                // used directly, such as DeviceRGB. With no object operand, both values stay null
                // and CreateFromCosColorSpace receives null.
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    {
                        PdfCosName colorSpaceName = null;
                        PdfCosObject cosObject = null;

                        if (objectOperands.Count > 0)
                        {
                            colorSpaceName = objectOperands[0] as PdfCosName;
                            cosObject = (context as PdfContentStreamContainer).GetColorSpaceResource(colorSpaceName);
                            if (cosObject == null)
                            {
                                cosObject = colorSpaceName;
                            }
                        }

                        operatorObject = new PdfSetFillColorSpaceOperator(colorSpaceName, PdfColorSpace.CreateFromCosColorSpace(cosObject));
                        // The operator keeps the container whose resources resolved its color
                        // space.
                        operatorObject.Context = context as PdfContentStreamContainer;
                    }
                    break;
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    {
                        PdfCosName colorSpaceName = null;
                        PdfCosObject cosObject = null;

                        if (objectOperands.Count > 0)
                        {
                            colorSpaceName = objectOperands[0] as PdfCosName;
                            cosObject = (context as PdfContentStreamContainer).GetColorSpaceResource(colorSpaceName);
                            if (cosObject == null)
                            {
                                cosObject = colorSpaceName;
                            }
                        }

                        operatorObject = new PdfSetStrokeColorSpaceOperator(colorSpaceName, PdfColorSpace.CreateFromCosColorSpace(cosObject));
                        operatorObject.Context = context as PdfContentStreamContainer;
                    }
                    break;

                // Only the name is kept; the graphics state dictionary is not resolved here.
                case PdfContentStreamOperatorType.SetGraphicsState:
                    {
                        PdfCosName graphicsStateName = null;

                        if (objectOperands.Count > 0)
                        {
                            graphicsStateName = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfSetGraphicsStateOperator(graphicsStateName);
                    }
                    break;
                // The shading resource is passed on only if it is a PdfCosDictionaryContainer. Any
                // other type, or a failed lookup, becomes null through the as cast.
                case PdfContentStreamOperatorType.SetShading:
                    {
                        PdfCosName shadingName = null;
                        PdfCosDictionaryContainer val = null;

                        if (objectOperands.Count > 0)
                        {
                            shadingName = objectOperands[0] as PdfCosName;
                            val = (context as PdfContentStreamContainer).GetShadingResource(shadingName) as PdfCosDictionaryContainer;
                        }

                        operatorObject = new PdfSetShadingOperator(shadingName, val);
                    }
                    break;
                case PdfContentStreamOperatorType.SetRenderingIntent:
                    {
                        PdfCosName intentName = null;

                        if (objectOperands.Count > 0)
                        {
                            intentName = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfSetRenderingIntentOperator(intentName);
                    }
                    break;

                // The second object operand, the property list, is passed as it stands, or as null
                // when only the tag was given.
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    {
                        PdfCosName tagName = null;

                        if (objectOperands.Count > 0)
                        {
                            tagName = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfBeginMarkedContentPropertyListOperator(tagName, objectOperands.Count > 1 ? objectOperands[1] : null);
                    }
                    break;
                case PdfContentStreamOperatorType.BeginMarkedContent:
                    {
                        PdfCosName tagName = null;

                        if (objectOperands.Count > 0)
                        {
                            tagName = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfBeginMarkedContentOperator(tagName);
                    }
                    break;
                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    {
                        PdfCosName tagName = null;

                        if (objectOperands.Count > 0)
                        {
                            tagName = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfDefineMarkedContentPropertyListOperator(tagName, objectOperands.Count > 1 ? objectOperands[1] : null);
                    }
                    break;
                case PdfContentStreamOperatorType.DefineMarkedContent:
                    {
                        PdfCosName tagName = null;

                        if (objectOperands.Count > 0)
                        {
                            tagName = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfDefineMarkedContentOperator(tagName);
                    }
                    break;

                // The dash array comes from the object operands. The phase comes from numeric slot
                // 1, because the array takes no numeric slot. A missing or non-array first operand
                // gives a null array.
                case PdfContentStreamOperatorType.SetLineDashPattern:
                    {
                        PdfCosArray dashArray = null;

                        if (objectOperands.Count > 0)
                        {
                            dashArray = objectOperands[0] as PdfCosArray;
                        }

                        operatorObject = new PdfSetLineDashPatternOperator(dashArray != null ? dashArray.CloseStore() : null, doubleOperands[1]);
                    }
                    break;

                // Looks up the named XObject and takes any pending image visual object. A stream
                // whose Subtype is /Image becomes an image operator that carries the stream. Any
                // other stream is treated as a form. When the lookup fails or does not give a
                // stream, an image operator is still built with a null stream, so the pending
                // visual object is kept.
                case PdfContentStreamOperatorType.DisplayXObject:
                    {
                        PdfCosName xName = objectOperands[0] as PdfCosName;
                        PdfContentStreamContainer pdfContentStream = context as PdfContentStreamContainer;
                        PdfCosStream xObject = pdfContentStream.GetXObjectResource(xName) as PdfCosStream;
                        Content.PdfImageVisualObject imageObject = null;

                        if (visualObjectParser != null)
                        {
                            if (visualObjectParser.NavigateFunction.Count > 0)
                            {
                                imageObject = visualObjectParser.NavigateFunction[0] as Content.PdfImageVisualObject;
                                visualObjectParser.NavigateFunction.Clear();
                            }
                        }

                        if (xObject != null)
                        {
                            if (xObject.SavePage("/Subtype", null) == "/Image")
                            {
                                operatorObject = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, xObject, imageObject);
                            }
                            else
                            {
                                operatorObject = new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);
                            }
                        }
                        else
                        {
                            operatorObject = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, null, imageObject);
                        }

                        // Every branch above assigns operatorObject, so setting the container here
                        // covers both the image and the form operators.
                        operatorObject.Context = pdfContentStream;
                    }
                    break;
                // The font object is built only when the font resource dictionary is found;
                // otherwise the operator carries the name and size with a null font. The size
                // comes from numeric slot 1.
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    {
                        PdfCosName fontName = null;
                        PdfFont font = null;

                        if (objectOperands.Count > 0)
                        {
                            fontName = objectOperands[0] as PdfCosName;
                            PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
                            if (fontDictionary != null)
                            {
                                font = PdfFont.ChangeSelection(fontDictionary);
                            }
                        }

                        operatorObject = new PdfSetTextFontAndSizeOperator(fontName, doubleOperands[1], font);
                        operatorObject.Context = context as PdfContentStreamContainer;
                    }
                    break;
                // The four text-showing forms each take the pending text visual object and clear
                // the list, so a visual object is attached to at most one text operator.
                case PdfContentStreamOperatorType.ShowText:
                    {
                        PdfCosString textString = null;

                        if (objectOperands.Count > 0)
                        {
                            textString = objectOperands[0] as PdfCosString;
                        }

                        Content.PdfTextVisualObject textObject = null;

                        if (visualObjectParser != null)
                        {
                            if (visualObjectParser.NavigateFunction.Count > 0)
                            {
                                textObject = visualObjectParser.NavigateFunction[0] as Content.PdfTextVisualObject;
                                visualObjectParser.NavigateFunction.Clear();
                            }
                        }

                        operatorObject = new PdfShowTextOperator(textString, textObject);
                    }
                    break;
                // This form keeps its strings and positioning numbers together in one PdfCosArray
                // taken from the object operands.
                case PdfContentStreamOperatorType.ShowText2:
                    {
                        PdfCosArray textArray = null;

                        if (objectOperands.Count > 0)
                        {
                            textArray = objectOperands[0] as PdfCosArray;
                        }

                        Content.PdfTextVisualObject textObject = null;

                        if (visualObjectParser != null && visualObjectParser.NavigateFunction.Count > 0)
                        {
                            textObject = visualObjectParser.NavigateFunction[0] as Content.PdfTextVisualObject;
                            visualObjectParser.NavigateFunction.Clear();
                        }

                        operatorObject = new PdfShowText2Operator(textArray, textObject);
                    }
                    break;
                case PdfContentStreamOperatorType.ShowText3:
                    {
                        PdfCosString textString = null;
                        if (objectOperands.Count > 0)
                        {
                            textString = objectOperands[0] as PdfCosString;
                        }

                        Content.PdfTextVisualObject textObject = null;
                        if (visualObjectParser != null && visualObjectParser.NavigateFunction.Count > 0)
                        {
                            textObject = visualObjectParser.NavigateFunction[0] as Content.PdfTextVisualObject;
                            visualObjectParser.NavigateFunction.Clear();
                        }

                        operatorObject = new PdfShowText3Operator(textString, textObject);
                    }
                    break;
                case PdfContentStreamOperatorType.ShowText4:
                    {
                        PdfCosString textString = null;
                        if (objectOperands.Count > 0)
                        {
                            textString = objectOperands[0] as PdfCosString;
                        }

                        Content.PdfTextVisualObject textObject = null;
                        if (visualObjectParser != null)
                        {
                            if (visualObjectParser.NavigateFunction.Count > 0)
                            {
                                textObject = visualObjectParser.NavigateFunction[0] as Content.PdfTextVisualObject;
                                visualObjectParser.NavigateFunction.Clear();
                            }
                        }

                        // Besides the string, this form takes two numbers from slots 1 and 2.
                        operatorObject = new PdfShowText4Operator(textString, doubleOperands[1], doubleOperands[2], textObject);
                    }
                    break;
                // An inline image takes one of two paths. If the side parser left an image visual
                // object, its cos stream and bytes are used directly, and the break leaves the
                // switch at once, so AddPlugin below still runs. Otherwise the image dictionary is
                // parsed again from the work buffer and decoded here.
                case PdfContentStreamOperatorType.BeginImage:
                    {
                        Content.PdfImageVisualObject imageObject = null;

                        if (visualObjectParser != null)
                        {
                            if (visualObjectParser.NavigateFunction.Count > 0)
                            {
                                imageObject = visualObjectParser.NavigateFunction[0] as Content.PdfImageVisualObject;
                                visualObjectParser.NavigateFunction.Clear();

                                if (imageObject != null)
                                {
                                    operatorObject = new PdfBeginImageDataOperator(imageObject.Image.CosStream, imageObject.Image.ImageStream.ToArray(), imageObject);
                                    break;
                                }
                            }
                        }

                        // Reads the abbreviated CS key as the color space name and the full
                        // ColorSpace key as the color space object. Both end up on the operator as
                        // the original color space.
                        PdfCosDictionary imageDictionary = namesMap.FormatDomain(workBuffer, 0, 0);
                        PdfCosName colorSpaceName = imageDictionary[PdfNames.CS] as PdfCosName;
                        Content.PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, imageDictionary, true, null);
                        PdfCosObject colorSpaceObject = imageDictionary[PdfNames.ColorSpace];

                        // The byte array is sized to the stream's exact length, so the fixed-size
                        // MemoryStream over it can hold everything WriteTo writes.
                        byte[] imageBytes = new byte[image.ImageStream.Length];
                        System.IO.MemoryStream ms = new System.IO.MemoryStream(imageBytes);
                        image.ImageStream.WriteTo(ms);

                        // For image masks every byte is inverted bitwise; for example, 0x0F
                        // becomes 0xF0 and 0xFF becomes 0x00. The cast back to byte drops the
                        // upper bits that ~ produces on the promoted int.
                        if (image.IsImageMask)
                        {
                            for (int i = 0; i < imageBytes.Length; i++)
                            {
                                imageBytes[i] = (byte)~imageBytes[i];
                            }
                        }

                        // The Filter entry is set to null in the dictionary that travels with the
                        // copied bytes.
                        imageDictionary[PdfNames.Filter] = null;

                        operatorObject = new PdfBeginImageDataOperator(imageDictionary, imageBytes);
                        (operatorObject as PdfBeginImageDataOperator).OriginalColorSpace = colorSpaceObject;
                        (operatorObject as PdfBeginImageDataOperator).OriginalColorSpaceID = colorSpaceName;
                    }
                    break;
            }

            // Operator types without a case leave operatorObject null, so nothing reaches the
            // transform for them.
            if (operatorObject != null)
            {
                pageTransform.AddPlugin(operatorObject, ancestors);
            }
        }

        /// <summary>
        /// Returns the color components after the count slot, taking the smaller of the requested
        /// count and the number of values present. A count of zero or less gives an empty array.
        /// For example, {3, 0.1, 0.2, 0.3} gives three values and {5, 0.1, 0.2} gives two. A count
        /// of 2.7 with three values present is truncated to two.
        /// </summary>
        private static double[] CopyColorOperands(double[] doubleOperands)
        {
            double requested = doubleOperands[0];
            int available = doubleOperands.Length - 1;
            int count = requested > 0 ? (requested < available ? (int)requested : available) : 0;
            double[] colors = new double[count];
            Array.Copy(doubleOperands, 1, colors, 0, count);
            return colors;
        }
    }
}
