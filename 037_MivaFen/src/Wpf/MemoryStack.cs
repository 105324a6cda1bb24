/*
 * Turns each operator of a parsed content stream into a typed operator object and hands it to a
 * PdfPageTransform through its Build method. MemoryStack subclasses PdfContentParser. The base
 * parser calls HandleOperator once per operator, with numeric operands in a counted array and
 * other operands in a list. When the transform asks for extended operator information, a second
 * parser, a TemplateQueue, is run in step with this one. The visual object it leaves in its
 * ShowContext list is attached to path, clipping, image and text operators and then cleared.
 * Resources such as color spaces, shadings, fonts and XObjects are resolved through the content
 * stream container held in the base class context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Content;
using MivaFen.Transforms;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Parser that builds operator objects instead of rendering them. The transform passed to the
    /// constructor receives every operator this class recognises, in stream order, together with
    /// the ancestor dictionaries of the current analysis.
    /// </summary>
    internal class MemoryStack : PdfContentParser
    {
        #region 字段

        /// <summary>
        /// Secondary parser that builds visual objects for the same stream. It stays null unless
        /// the transform enables extended operator information, and every use below checks for null
        /// first, so the class also works without it.
        /// </summary>
        private TemplateQueue visualObjectsParser;
        /// <summary>
        /// Receiver of every operator object built in HandleOperator. It is set once in the
        /// constructor and never replaced.
        /// </summary>
        private PdfPageTransform transform;

        #endregion // 字段

        #region 构造函数

        /// <summary>
        /// Both parsers get the same container and the same content bytes, so they walk one stream
        /// and see one operator sequence. That shared sequence is what lets HandleOperator pair
        /// each operator with the visual object that the secondary parser produced for it.
        /// </summary>
        internal MemoryStack(PdfContentStreamContainer parent, PdfPageTransform transform, byte[] currentMessage)
            : base(parent, currentMessage)
        {            
            this.transform = transform;

            // The secondary parser is created only here. When this flag is off, every operator is
            // built without a visual object, and inline images fall back to decoding through
            // HandleInlineImage.
            if (transform.EnableExtendedOperatorInformation)
            {
                // The -1 argument is passed as it stands. Only the container and the content bytes
                // are shared with this parser.
                visualObjectsParser = new TemplateQueue(parent, -1, currentMessage);

                // The secondary parser gets its own FileAttribute context, with the container's
                // ContentStreamContainer as DetachDomain, TestCommand off and FreeMemory on. It
                // must be assigned before the first HandleOperator call, which the constructor
                // guarantees.
                FileAttribute context = new FileAttribute(null);
                context.DetachDomain = parent.ContentStreamContainer;
                context.TestCommand = false;
                context.FreeMemory = true;
                visualObjectsParser.Context = context;                
            }
        }

        #endregion // 构造函数
        
        #region public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)

        /// <summary>
        /// 处理操作符。
        /// </summary>
        /// <param name="operatorType">操作符类型。</param>
        /// <param name="doubleOperands">双精度操作数组。</param>
        /// <param name="objectOperands">对象操作数列表。</param>
        /// <param name="ancestors">本次分析的 Cos 字典祖先对象列表。</param>
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // The secondary parser sees the operator before this method builds its own object. As
            // a result, the visual object for this very operator, if any, is already waiting in
            // ShowContext when the cases below read it.
            if (visualObjectsParser != null)
            {
                visualObjectsParser.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
            }

            // Stays null for any operator type not listed in the switch. Such operators are then
            // not passed to the transform at all.
            PdfContentStreamOperator operatorObject = null;

            switch (operatorType)
            {
                // Operators that carry no operands and need no resource lookup are wrapped only by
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
                    {
                        operatorObject = new PdfContentStreamOperator(operatorType);
                        break;
                    }
                // Painting operators end the current path. The path visual object that the
                // secondary parser built is taken from the first ShowContext entry and attached,
                // or null when no secondary parser exists.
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
                        PdfPathVisualObject pathVisualObject = null;
                        if (visualObjectsParser != null)
                        { 
                            // The as cast yields null when the first entry is not a path object,
                            // and the operator is then built without one.
                            pathVisualObject = visualObjectsParser.ShowContext[0] as PdfPathVisualObject;
                            // ShowContext is cleared after each take, so a visual object is never
                            // attached to a later operator as well.
                            visualObjectsParser.ShowContext.Clear();
                        }
                        
                        operatorObject = new PdfPathPaintingOperator(operatorType, pathVisualObject);
                        break;
                    }
                // Clipping operators follow the same pattern as painting: the pending path visual
                // object is taken, ShowContext is cleared and a clipping operator is built with
                // it.
                case PdfContentStreamOperatorType.SetClipNonZero:
                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    {
                        PdfPathVisualObject pathVisualObject = null;
                        if (visualObjectsParser != null)
                        {
                            pathVisualObject = visualObjectsParser.ShowContext[0] as PdfPathVisualObject;
                            visualObjectsParser.ShowContext.Clear();
                        }

                        operatorObject = new PdfPathClippingOperator(operatorType, pathVisualObject);
                        break;
                    }
                // Numeric operands are read from index 1 onward because index 0 holds the operand
                // count, as the SetFillColor case shows. For example, "1 2 3 4 5 6" followed by
                // this operator arrives as [6,1,2,3,4,5,6] and maps to the six constructor
                // arguments in order.
                case PdfContentStreamOperatorType.CCurveTo:
                    {
                        operatorObject = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;
                    }
                // The six matrix values are read in stream order from indexes 1 to 6, skipping the
                // count at index 0.
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    {
                        operatorObject = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;
                    }
                // Two numbers, the glyph widths, are read from indexes 1 and 2. The variant below
                // reads six numbers for width plus bounding box.
                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    {
                        operatorObject = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }
                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    {
                        operatorObject = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;
                    }
                // Single-operand setters read only index 1. Any extra numbers in the array are
                // ignored.
                case PdfContentStreamOperatorType.SetGrayFill:
                    {
                        operatorObject = new PdfSetGrayFillOperator(doubleOperands[1]);
                        break;
                    }
                case PdfContentStreamOperatorType.SetGrayStroke:
                    {
                        operatorObject = new PdfSetGrayStrokeOperator(doubleOperands[1]);
                        break;
                    }
                case PdfContentStreamOperatorType.SetRgbFill:
                    {
                        operatorObject = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                        break;
                    }
                case PdfContentStreamOperatorType.SetRgbStroke:
                    {
                        operatorObject = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                        break;
                    }
                case PdfContentStreamOperatorType.SetCmykFill:
                    {
                        operatorObject = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }
                case PdfContentStreamOperatorType.SetCmykStroke:
                    {
                        operatorObject = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }
                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    {
                        operatorObject = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
                        break;
                    }
                // The explicit double-to-enum conversion truncates toward zero. For example, an
                // operand of 1.0 becomes the PdfLineJoin member with value 1, and 2.9 would become
                // 2.
                case PdfContentStreamOperatorType.SetLineJoin:
                    {
                        operatorObject = new PdfSetLineJoinOperator((PdfLineJoin)doubleOperands[1]);
                        break;
                    }
                case PdfContentStreamOperatorType.SetLineCap:
                    {
                        operatorObject = new PdfSetLineCapOperator((PdfLineCap)doubleOperands[1]);
                        break;
                    }
                // Coordinates are passed as x then y, from indexes 1 and 2.
                case PdfContentStreamOperatorType.LineTo:
                    {
                        operatorObject = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }
                case PdfContentStreamOperatorType.MoveTo:
                    {
                        operatorObject = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }
                case PdfContentStreamOperatorType.SetMiterLimit:
                    {
                        operatorObject = new PdfSetMiterLimitOperator(doubleOperands[1]);
                        break;
                    }
                // The four rectangle numbers are taken in stream order from indexes 1 to 4.
                case PdfContentStreamOperatorType.Rectangle:
                    {
                        operatorObject = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }
                // The number of color components is not fixed, so the count at index 0 sizes a new
                // array and the values after it are copied. For example, [3,0.2,0.4,0.6] gives
                // operands {0.2,0.4,0.6}.
                case PdfContentStreamOperatorType.SetFillColor:
                    {
                        double[] operands = new double[(int)doubleOperands[0]];
                        Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    
                        operatorObject = new PdfSetFillColorOperator(operands);
                        break;
                    }
                // Mirrors SetFillColor for the stroke color: the count at index 0 sizes the array
                // and the components are copied from index 1.
                case PdfContentStreamOperatorType.SetStrokeColor:
                    {
                        double[] operands = new double[(int)doubleOperands[0]];
                        Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

                        operatorObject = new PdfSetStrokeColorOperator(operands);
                        break;
                    }
                // This form may carry only a name, for example a pattern name with no components.
                // For that reason the numeric array and the name are each optional, and either may
                // reach the constructor as null.
                case PdfContentStreamOperatorType.SetFillColorN:
                    {
                        double[] operands = null;

                        // A count of zero leaves operands null instead of creating an empty array.
                        if (doubleOperands[0] > 0)
                        {
                            operands = new double[(int)doubleOperands[0]];
                            Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                        }

                        PdfCosName operand = null;

                        // Only the first object operand is used. A non-name object in that slot
                        // becomes null through the as cast.
                        if (objectOperands.Count > 0)
                        {
                            operand = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfSetFillColorNOperator(operands, operand);
                        break;
                    }
                // Same handling as SetFillColorN, for the stroke side.
                case PdfContentStreamOperatorType.SetStrokeColorN:
                    {
                        double[] operands = null;

                        if (doubleOperands[0] > 0)
                        {
                            operands = new double[(int)doubleOperands[0]];
                            Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                        }

                        PdfCosName operand = null;

                        if (objectOperands.Count > 0)
                        {
                            operand = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfSetStrokeColorNOperator(operands, operand);
                        break;
                    }
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    {
                        operatorObject = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
                        break;
                    }
                // Text offsets are read as tx then ty from indexes 1 and 2. The leading variant
                // below reads the same two numbers.
                case PdfContentStreamOperatorType.MoveTextPosition:
                    {
                        operatorObject = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    {
                        operatorObject = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }
                case PdfContentStreamOperatorType.SetTextLeading:
                    {
                        operatorObject = new PdfSetTextLeadingOperator(doubleOperands[1]);
                        break;
                    }
                // The six text matrix values are read from indexes 1 to 6 in stream order.
                case PdfContentStreamOperatorType.SetTextMatrix:
                    {
                        operatorObject = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;
                    }
                // The rendering mode is truncated to an integer, so 2.0 becomes 2, and a
                // fractional 2.7 would also become 2.
                case PdfContentStreamOperatorType.SetTextRendering:
                    {
                        operatorObject = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
                        break;
                    }
                case PdfContentStreamOperatorType.SetTextRise:
                    {
                        operatorObject = new PdfSetTextRiseOperator(doubleOperands[1]);
                        break;
                    }
                case PdfContentStreamOperatorType.SetWordSpacing:
                    {
                        operatorObject = new PdfSetWordSpacingOperator(doubleOperands[1]);
                        break;
                    }
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    {
                        operatorObject = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
                        break;
                    }
                // The two curve shorthand forms each read four numbers, indexes 1 to 4, unlike
                // CCurveTo, which reads six.
                case PdfContentStreamOperatorType.VCurveTo:
                    {
                        operatorObject = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }
                case PdfContentStreamOperatorType.SetLineWidth:
                    {
                        operatorObject = new PdfSetLineWidthOperator(doubleOperands[1]);
                        break;
                    }
                case PdfContentStreamOperatorType.YCurveTo:
                    {
                        operatorObject = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }
                // The operand is first looked up as a named color space resource of the current
                // container.
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    {
                        PdfCosName resourceName = null;
                        PdfCosObject colorSpace = null;

                        if (objectOperands.Count > 0)
                        {
                            resourceName = objectOperands[0] as PdfCosName;
                            colorSpace = (context as PdfContentStreamContainer).GetColorSpaceResource(resourceName);
                            // When no resource matches, the name itself is passed on as the color
                            // space object. A name that is not a resource key, such as a device
                            // color space name, is thereby still handed to
                            // CreateFromCosColorSpace. With no object operand at all, both the
                            // name and the color space stay null.
                            if (colorSpace == null)
                            {
                                colorSpace = resourceName;
                            }
                        }

                        // The operator keeps both the name from the stream and the color space
                        // built from it. It is bound to the same container that was used for the
                        // lookup.
                        operatorObject = new PdfSetFillColorSpaceOperator(resourceName, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
                        operatorObject.Context = context as PdfContentStreamContainer;
                        break;
                    }
                // Same resolution and fallback as the fill color space, for the stroke side.
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    {
                        PdfCosName resourceName = null;
                        PdfCosObject colorSpace = null;

                        if (objectOperands.Count > 0)
                        {
                            resourceName = objectOperands[0] as PdfCosName;
                            colorSpace = (context as PdfContentStreamContainer).GetColorSpaceResource(resourceName);
                            if (colorSpace == null)
                            {
                                colorSpace = resourceName;
                            }
                        }

                        operatorObject = new PdfSetStrokeColorSpaceOperator(resourceName, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
                        operatorObject.Context = context as PdfContentStreamContainer;
                        break;
                    }
                // Only the resource name is recorded. The graphics state dictionary is not looked
                // up here.
                case PdfContentStreamOperatorType.SetGraphicsState:
                    {
                        PdfCosName resourceName = null;

                        if (objectOperands.Count > 0)
                        {
                            resourceName = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfSetGraphicsStateOperator(resourceName);
                        break;
                    }
                // The shading resource is resolved through the container. A result that is not a
                // PdfCosDictionaryContainer becomes null through the as cast, and the operator is
                // built with the name alone.
                case PdfContentStreamOperatorType.SetShading:
                    {
                        PdfCosName resourceName = null;
                        PdfCosDictionaryContainer colorSpace = null;

                        if (objectOperands.Count > 0)
                        {
                            resourceName = objectOperands[0] as PdfCosName;
                            colorSpace = (context as PdfContentStreamContainer).GetShadingResource(resourceName) as PdfCosDictionaryContainer;
                        }

                        operatorObject = new PdfSetShadingOperator(resourceName, colorSpace);
                        break;
                    }
                    
                // The intent name is passed as given, or null when there is no name operand.
                case PdfContentStreamOperatorType.SetRenderingIntent:
                    {
                        PdfCosName intent = null;

                        if (objectOperands.Count > 0)
                        {
                            intent = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfSetRenderingIntentOperator(intent);
                        break;
                    }
                

                // The tag comes from the first object operand and the property list from the
                // second. Both are passed on without resolving the second.
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    {
                        PdfCosName tag = null;

                        if (objectOperands.Count > 0)
                        {
                            tag = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfBeginMarkedContentPropertyListOperator(tag, objectOperands[1]);
                        break;
                    }
                // This form has only a tag, so the tag is the one object operand read here.
                case PdfContentStreamOperatorType.BeginMarkedContent:
                    {
                        PdfCosName tag = null;

                        if (objectOperands.Count > 0)
                        {
                            tag = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfBeginMarkedContentOperator(tag);
                        break;
                    }
                // Built like the property list variant above: the tag from the first object
                // operand and the property list object from the second.
                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    {
                        PdfCosName tag = null;

                        if (objectOperands.Count > 0)
                        {
                            tag = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfDefineMarkedContentPropertyListOperator(tag, objectOperands[1]);
                        break;
                    }
                case PdfContentStreamOperatorType.DefineMarkedContent:
                    {
                        PdfCosName tag = null;

                        if (objectOperands.Count > 0)
                        {
                            tag = objectOperands[0] as PdfCosName;
                        }

                        operatorObject = new PdfDefineMarkedContentOperator(tag);
                        break;
                    }
                // The dash array comes from the object operands and the phase from the numeric
                // operands.
                case PdfContentStreamOperatorType.SetLineDashPattern:
                    {
                        PdfCosArray dashArray = null;
                        if (objectOperands.Count > 0)
                        {
                            dashArray = objectOperands[0] as PdfCosArray;
                        }

                        // When the first object operand is not an array, null is passed instead of
                        // calling CleanStore. The phase is read from index 1 in either case.
                        operatorObject = new PdfSetLineDashPatternOperator(dashArray != null ? dashArray.CleanStore() : null, doubleOperands[1]);
                        break;
                    }                
                // The XObject name is resolved through the container, and its Subtype decides
                // which operator class is built.
                case PdfContentStreamOperatorType.DisplayXObject:
                    {
                        // The name and the container are read here and reused for the lookup and
                        // for the operator's Context below.
                        PdfCosName xobjectName = (objectOperands[0] as PdfCosName);
                        PdfContentStreamContainer filter = context as PdfContentStreamContainer;
                        PdfCosStream contentStream = filter.GetXObjectResource(xobjectName) as PdfCosStream;
                        PdfImageVisualObject imageVisualObject = null;

                        // Unlike the path cases, the ShowContext count is checked first, so an
                        // empty list leaves the image visual object null.
                        if (visualObjectsParser != null)
                        {
                            if (visualObjectsParser.ShowContext.Count > 0)
                            {
                                imageVisualObject = visualObjectsParser.ShowContext[0] as PdfImageVisualObject;
                                visualObjectsParser.ShowContext.Clear();
                            }
                        }

                        // A resource that resolves to something other than a stream becomes null
                        // through the as cast and takes the else branch.
                        if (contentStream != null)
                        {
                            // Only an image subtype gets the stream and visual object. Any other
                            // subtype, such as a form, is built from the name alone.
                            if (contentStream.ListMemory(PdfNames.Subtype, null) == PdfNames.Image)
                            {
                                operatorObject = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, contentStream, imageVisualObject);
                            }
                            else
                            {
                                operatorObject = new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);
                            }
                        }
                        else
                        {
                            // An unresolved name still yields an image operator, with a null
                            // stream but with any visual object taken above.
                            operatorObject = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, null, imageVisualObject);
                        }

                        // Every XObject branch sets an operator object, so this assignment always
                        // has a target.
                        operatorObject.Context = filter;
                        break;
                    }
                // The font is looked up in the container's font resources, and a PdfFont is built
                // only when the lookup finds a dictionary.
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    {
                        PdfCosName fontName = null;
                        PdfFont fontObject = null;

                        if (objectOperands.Count > 0)
                        {
                            fontName = objectOperands[0] as PdfCosName;

                            PdfCosDictionary fontResource = (context as PdfContentStreamContainer).GetFontResource(fontName);
                            // A missing font resource leaves fontObject null, and the operator
                            // still records the name and the size.
                            if (fontResource != null)
                            {
                                fontObject = PdfFont.SearchTemplate(fontResource);
                            }
                        }

                        // The size is always read from index 1, even when the name operand is
                        // absent.
                        operatorObject = new PdfSetTextFontAndSizeOperator(fontName, doubleOperands[1], fontObject);
                        operatorObject.Context = context as PdfContentStreamContainer;
                        break;
                    }
                // A single string operand is paired with the pending text visual object, if any,
                // in the same take-then-clear pattern used for images.
                case PdfContentStreamOperatorType.ShowText:
                    {
                        PdfCosString text = null;

                        if (objectOperands.Count > 0)
                        {
                            text = objectOperands[0] as PdfCosString;
                        }

                        PdfTextVisualObject textVisualObject = null;

                        if (visualObjectsParser != null)
                        {
                            if (visualObjectsParser.ShowContext.Count > 0)
                            {
                                textVisualObject = visualObjectsParser.ShowContext[0] as PdfTextVisualObject;
                                visualObjectsParser.ShowContext.Clear();
                            }
                        }
                                    
                        operatorObject = new PdfShowTextOperator(text, textVisualObject);
                        break;
                    }
                // This form takes an array operand instead of a string. The array is passed as is,
                // with any pending text visual object.
                case PdfContentStreamOperatorType.ShowText2:
                    {
                        PdfCosArray textArray = null;

                        if (objectOperands.Count > 0)
                        {
                            textArray = objectOperands[0] as PdfCosArray;
                        }

                        PdfTextVisualObject textVisualObject = null;

                        if (visualObjectsParser != null)
                        {
                            if (visualObjectsParser.ShowContext.Count > 0)
                            {
                                textVisualObject = visualObjectsParser.ShowContext[0] as PdfTextVisualObject;
                                visualObjectsParser.ShowContext.Clear();
                            }
                        }

                        operatorObject = new PdfShowText2Operator(textArray, textVisualObject);
                        break;
                    }
                // Same single-string handling as ShowText, producing a different operator class.
                case PdfContentStreamOperatorType.ShowText3:
                    {
                        PdfCosString text = null;

                        if (objectOperands.Count > 0)
                        {
                            text = objectOperands[0] as PdfCosString;
                        }

                        PdfTextVisualObject textVisualObject = null;

                        if (visualObjectsParser != null)
                        {
                            if (visualObjectsParser.ShowContext.Count > 0)
                            {
                                textVisualObject = visualObjectsParser.ShowContext[0] as PdfTextVisualObject;
                                visualObjectsParser.ShowContext.Clear();
                            }
                        }

                        operatorObject = new PdfShowText3Operator(text, textVisualObject);
                        break;
                    }
                // This form carries two numbers, from indexes 1 and 2, before its string operand.
                // Both are passed ahead of the text visual object.
                case PdfContentStreamOperatorType.ShowText4:
                    {
                        PdfCosString text = null;

                        if (objectOperands.Count > 0)
                        {
                            text = objectOperands[0] as PdfCosString;
                        }

                        PdfTextVisualObject textVisualObject = null;

                        if (visualObjectsParser != null)
                        {
                            if (visualObjectsParser.ShowContext.Count > 0)
                            {
                                textVisualObject = visualObjectsParser.ShowContext[0] as PdfTextVisualObject;
                                visualObjectsParser.ShowContext.Clear();
                            }
                        }

                        operatorObject = new PdfShowText4Operator(text, doubleOperands[1], doubleOperands[2], textVisualObject);
                        break;
                    }
                // An inline image is built in one of two ways. Either it comes from the image
                // visual object already produced by the secondary parser, or it is decoded here
                // from the image dictionary when that object is unavailable.
                case PdfContentStreamOperatorType.BeginImage:
                    {
                        PdfImageVisualObject parameters = null;

                        if (visualObjectsParser != null)
                        {
                            // With a pending visual object, its image supplies both the dictionary
                            // stream and the raw bytes, copied out with ToArray.
                            if (visualObjectsParser.ShowContext.Count > 0)
                            {
                                parameters = visualObjectsParser.ShowContext[0] as PdfImageVisualObject;
                                visualObjectsParser.ShowContext.Clear();

                                operatorObject = new PdfBeginImageDataOperator(parameters.Image.CosStream, parameters.Image.ImageStream.ToArray(), parameters);
                            }
                        }

                        // Reached when there is no secondary parser, ShowContext was empty, or no
                        // operator was set above. The image is then decoded locally.
                        if (operatorObject == null)
                        {
                            // The inline image dictionary is obtained from HideActivity over
                            // workBuffer.
                            PdfCosDictionary imageDictionary = managerList.HideActivity(workBuffer, 0L, 0);
                            // The short-form color space name is read before HandleInlineImage
                            // runs, so the operator can record it as originally written.
                            PdfCosName colorSpaceID = imageDictionary[PdfNames.CS] as PdfCosName;

                            // HandleInlineImage decodes the image against the current container.
                            // The result's ImageStream supplies the pixel bytes below.
                            PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, imageDictionary, true, null);

                            PdfCosObject colorSpace = imageDictionary[PdfNames.ColorSpace];

                            // The buffer is sized to the exact stream length. WriteTo then fills
                            // it through a MemoryStream that wraps this array, so the array itself
                            // holds the copied bytes.
                            byte[] bytes = new byte[image.ImageStream.Length];
                            MemoryStream memStream = new MemoryStream(bytes);

                            image.ImageStream.WriteTo(memStream);
                            // For image masks every byte is bitwise inverted. For example, 0x0F
                            // becomes 0xF0, and 0xFF becomes 0x00.
                            if (image.IsImageMask)
                            {
                                for (int i = 0; i < bytes.Length; i++)
                                {
                                    bytes[i] = (byte)~bytes[i];
                                }
                            }

                            // The Filter entry is cleared because the bytes handed to the operator
                            // are the decoded ImageStream contents. This way the dictionary
                            // declares no filter for them.
                            imageDictionary[PdfNames.Filter] = null;
                            // The original color space object and name are stored on the operator
                            // next to the rewritten dictionary.
                            operatorObject = new PdfBeginImageDataOperator(imageDictionary, bytes);
                            (operatorObject as PdfBeginImageDataOperator).OriginalColorSpace = colorSpace;
                            (operatorObject as PdfBeginImageDataOperator).OriginalColorSpaceID = colorSpaceID;
                        }

                        break;
                    }
            }

            // Unrecognised operator types leave operatorObject null and are skipped. Every
            // recognised one is passed on, along with the ancestors set received by this call.
            if (operatorObject != null)
            {
                transform.Build(operatorObject, ancestors);
            }
        }

        #endregion // public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
    }
}
