/*
 * Walks a page content stream operator by operator and forwards each one to a
 * PdfPageContentAnalysis, with its operands unpacked and any named resources looked up. When the
 * analysis asks for extended operator information, a second PageStream parser is fed every
 * operator first. For path-painting, clipping, text-showing and image operators, the visual object
 * that parser leaves at the head of its SplitMenu list is taken, the list is cleared, and the
 * object goes along with the analysis call. Without that option the same analysis calls receive
 * null for the visual object. Numeric operands arrive in a double array whose slot 0 holds the
 * operand count, so the values themselves start at index 1.
 */
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Content.Analyzers;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;


namespace MivaFen.Wpf
{
    /// <summary>
    /// Only HandleOperator is overridden. The inline-image branch uses the base class members
    /// dataToken, workBuffer, context and HandleInlineImage.
    /// </summary>
    internal class GroupResolver : PdfContentParser
    {
        /// <summary>
        /// Stays null unless extended operator information was enabled at construction. Every use
        /// below is guarded by a null check, so the two modes differ only in whether visual objects
        /// reach the analysis.
        /// </summary>
        private PageStream _resolver = null;
        /// <summary>
        /// Receives every analysis call made by this parser. It is set once in the constructor.
        /// </summary>
        private PdfPageContentAnalysis _analysis;

        /// <summary>
        /// The base parser and the resolver get the same container and the same byte array, so both
        /// see the same operator sequence in the same order.
        /// </summary>
        internal GroupResolver(PdfContentStreamContainer contentStreamContainer, PdfPageContentAnalysis analysis, byte[] contentStream) : base(contentStreamContainer, contentStream)
        {
            _analysis = analysis;
            // The option is read only here, so changing it on the analysis afterwards does not
            // affect this instance.
            if (analysis.EnableExtendedOperatorInformation)
            {
                // The resolver parses the same bytes independently of the base parser, which is
                // what lets its visual objects line up one-for-one with the operators handled
                // below.
                _resolver = new PageStream(contentStreamContainer, -1, contentStream);
                FunctionTable functionTable = new FunctionTable(null);
                functionTable.UncheckDatabase = contentStreamContainer.ContentStreamContainer;
                functionTable.SortPackage = false;
                functionTable.IncreaseFunction = true;
                // The configured FunctionTable is attached as the resolver's context before any
                // operator is handed to it.
                _resolver.Context = functionTable;
            }
        }

        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // The resolver handles the operator before the switch, so the visual object it
            // produces for this very operator is already in SplitMenu when a case below reads it.
            if (_resolver != null)
            {
                _resolver.HandleOperator(operatorType, doubleOperands, objectOperands);
            }

            // At most one of these is assigned per call. Each stays null when the resolver is
            // absent or the case does not use it.
            PdfPathVisualObject pvo = null;
            PdfTextVisualObject tvo = null;
            PdfImageVisualObject ivo = null;

            // Operators without a case fall to default and are not reported to the analysis,
            // although the resolver above has still been given them.
            switch (operatorType)
            {
                case PdfContentStreamOperatorType.BeginText:
                    {
                        // BeginText and EndText carry no operands, so only the event itself is
                        // reported.
                        _analysis.AnalyzeBeginTextOperator();
                    }
                    break;
                case PdfContentStreamOperatorType.EndText:
                    {
                        _analysis.AnalyzeEndTextOperator();
                    }
                    break;
                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                    {
                        _analysis.AnalyzeBeginCompatibilitySectionOperator();
                    }
                    break;
                case PdfContentStreamOperatorType.EndCompatibilitySection:
                    {
                        _analysis.AnalyzeEndCompatibilitySectionOperator();
                    }
                    break;
                case PdfContentStreamOperatorType.CloseSubpath:
                    {
                        _analysis.AnalyzeCloseSubpathOperator();
                    }
                    break;
                // Save and restore carry no operands, and pairing them up is left to the analysis.
                case PdfContentStreamOperatorType.SaveGraphicsState:
                    {
                        _analysis.AnalyzeSaveGraphicsStateOperator();
                    }
                    break;
                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    {
                        _analysis.AnalyzeRestoreGraphicsStateOperator();
                    }
                    break;
                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    {
                        _analysis.AnalyzeMoveStartNextTextLineOperator();
                    }
                    break;
                case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
                    {
                        // Painting operators take the resolver's first pending item. The `as` cast
                        // yields null if that item is not a path object. Clearing the list
                        // afterwards means the next painting operator sees only what the resolver
                        // produced for it, not a leftover.
                        if (_resolver != null)
                        {
                            pvo = _resolver.SplitMenu[0] as PdfPathVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        // In basic mode pvo is still null here, and the analysis receives null.
                        _analysis.AnalyzeCloseFillNonZeroStrokeOperator(pvo);
                    }
                    break;
                case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
                    {
                        if (_resolver != null)
                        {
                            pvo = _resolver.SplitMenu[0] as PdfPathVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        _analysis.AnalyzeCloseFillEvenOddStrokeOperator(pvo);
                    }
                    break;
                case PdfContentStreamOperatorType.FillNonZeroStroke:
                    {
                        if (_resolver != null)
                        {
                            pvo = _resolver.SplitMenu[0] as PdfPathVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        _analysis.AnalyzeFillNonZeroStrokeOperator(pvo);
                    }
                    break;
                // Same pattern as the other fill and stroke cases. Only the analysis method
                // differs.
                case PdfContentStreamOperatorType.FillEvenOddStroke:
                    {
                        if (_resolver != null)
                        {
                            pvo = _resolver.SplitMenu[0] as PdfPathVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        _analysis.AnalyzeFillEvenOddStrokeOperator(pvo);
                        break;
                    }
                case PdfContentStreamOperatorType.FillNonZero:
                    {
                        if (_resolver != null)
                        {
                            pvo = _resolver.SplitMenu[0] as PdfPathVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        _analysis.AnalyzeFillNonZeroOperator(pvo);
                    }
                    break;
                // FillNonZero2 has its own analysis method, but its resolver handling is identical
                // to FillNonZero.
                case PdfContentStreamOperatorType.FillNonZero2:
                    {
                        if (_resolver != null)
                        {
                            pvo = _resolver.SplitMenu[0] as PdfPathVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        _analysis.AnalyzeFillNonZero2Operator(pvo);
                    }
                    break;
                case PdfContentStreamOperatorType.Stroke:
                    {
                        if (_resolver != null)
                        {
                            pvo = _resolver.SplitMenu[0] as PdfPathVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        _analysis.AnalyzeStrokeOperator(pvo);
                    }
                    break;
                case PdfContentStreamOperatorType.CloseStroke:
                    {
                        if (_resolver != null)
                        {
                            pvo = _resolver.SplitMenu[0] as PdfPathVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        _analysis.AnalyzeCloseStrokeOperator(pvo);
                    }
                    break;
                // EndPath and the two clip cases drain SplitMenu the same way as the fill and
                // stroke cases, so the list is empty again before the next operator.
                case PdfContentStreamOperatorType.EndPath:
                    {
                        if (_resolver != null)
                        {
                            pvo = _resolver.SplitMenu[0] as PdfPathVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        _analysis.AnalyzeEndPathOperator(pvo);
                    }
                    break;
                case PdfContentStreamOperatorType.SetClipNonZero:
                    {
                        if (_resolver != null)
                        {
                            pvo = _resolver.SplitMenu[0] as PdfPathVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        _analysis.AnalyzeSetClipNonZeroOperator(pvo);
                    }
                    break;
                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    {
                        if (_resolver != null)
                        {
                            pvo = _resolver.SplitMenu[0] as PdfPathVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        _analysis.AnalyzeSetClipEvenOddOperator(pvo);
                    }
                    break;
                // The six matrix values sit at indexes 1 to 6 because slot 0 holds the count. For
                // example, "1 0 0 1 72 144 cm" arrives as {6, 1, 0, 0, 1, 72, 144}.
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    {
                        _analysis.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetGrayFill:
                    {
                        // Single-operand cases read index 1, so "0.5 g" arrives as {1, 0.5} and
                        // passes 0.5.
                        _analysis.AnalyzeSetGrayFillOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetGrayStroke:
                    {
                        _analysis.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
                    }
                    break;
                // The three components are passed in stream order from indexes 1 to 3.
                case PdfContentStreamOperatorType.SetRgbStroke:
                    {
                        _analysis.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    }
                    break;
                // The four components are passed in stream order from indexes 1 to 4.
                case PdfContentStreamOperatorType.SetCmykFill:
                    {
                        _analysis.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetCmykStroke:
                    {
                        _analysis.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetMiterLimit:
                    {
                        _analysis.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    {
                        _analysis.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetLineJoin:
                    {
                        // The cast truncates toward zero, so 1.0 becomes 1 and 2.7 would become 2.
                        _analysis.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetLineCap:
                    {
                        _analysis.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetLineWidth:
                    {
                        _analysis.AnalyzeSetLineWidthOperator(doubleOperands[1]);
                    }
                    break;
                // The dash array is an object operand and the phase is numeric. For "[3 2] 0 d",
                // objectOperands[0] is the array and doubleOperands is {1, 0}, so the phase read
                // from index 1 is 0.
                case PdfContentStreamOperatorType.SetLineDashPattern:
                    {
                        PdfCosArray cosArray = null;
                        if (objectOperands.Count > 0)
                        {
                            cosArray = objectOperands[0] as PdfCosArray;
                        }
                        // ExitVector turns the array into a double[]. The dash array stays null
                        // when the object operand is missing or is not an array.
                        double[] dasharray = (cosArray != null) ? cosArray.ExitVector() : null;
                        _analysis.AnalyzeSetLineDashPatternOperator(dasharray, doubleOperands[1]);
                    }
                    break;
                // Path construction operators report only coordinates and do not read SplitMenu.
                // Only the painting and clipping cases consume the resolver's output.
                case PdfContentStreamOperatorType.MoveTo:
                    {
                        _analysis.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
                    }
                    break;
                case PdfContentStreamOperatorType.LineTo:
                    {
                        _analysis.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
                    }
                    break;
                // The six coordinates are passed in stream order from indexes 1 to 6.
                case PdfContentStreamOperatorType.CCurveTo:
                    {
                        _analysis.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    }
                    break;
                // YCurveTo and VCurveTo each pass four coordinates, read from indexes 1 to 4.
                case PdfContentStreamOperatorType.YCurveTo:
                    {
                        _analysis.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    }
                    break;
                case PdfContentStreamOperatorType.VCurveTo:
                    {
                        _analysis.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    }
                    break;
                // The four rectangle operands are passed in stream order.
                case PdfContentStreamOperatorType.Rectangle:
                    {
                        _analysis.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetStrokeColor:
                    {
                        // The count in slot 0 sizes the copy, so any number of components is
                        // forwarded whatever the color space. For example, "0.2 0.4 0.6 SC"
                        // arrives as {3, 0.2, 0.4, 0.6} and becomes {0.2, 0.4, 0.6}.
                        double[] doubleArray = new double[(int)doubleOperands[0]];
                        System.Array.Copy(doubleOperands, 1, doubleArray, 0, doubleArray.Length);
                        _analysis.AnalyzeSetStrokeColorOperator(doubleArray);
                    }
                    break;
                case PdfContentStreamOperatorType.SetFillColor:
                    {
                        // Same unpacking as SetStrokeColor, applied to the fill color.
                        double[] doubleArray = new double[(int)doubleOperands[0]];
                        System.Array.Copy(doubleOperands, 1, doubleArray, 0, doubleArray.Length);
                        _analysis.AnalyzeSetFillColorOperator(doubleArray);
                    }
                    break;
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    {
                        // The name is first looked up among the color space resources. A name that
                        // is not a resource, such as a device space like DeviceRGB, falls back to
                        // the bare name. So when an operand is present, CreateFromCosColorSpace
                        // gets either the resource object or the name.
                        PdfCosName name = null;
                        PdfCosObject cosObject = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            cosObject = (context as PdfContentStreamContainer).GetColorSpaceResource(name);
                            if (cosObject == null)
                            {
                                cosObject = name;
                            }
                        }
                        // With no object operand, both name and cosObject stay null, and null is
                        // passed on to CreateFromCosColorSpace.
                        _analysis.AnalyzeSetFillColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(cosObject));
                    }
                    break;
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    {
                        // Mirrors the fill color space case, including the fallback to the bare
                        // name.
                        PdfCosName name = null;
                        PdfCosObject cosObject = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            cosObject = (context as PdfContentStreamContainer).GetColorSpaceResource(name);
                            if (cosObject == null)
                            {
                                cosObject = name;
                            }
                        }
                        _analysis.AnalyzeSetStrokeColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(cosObject));
                    }
                    break;
                case PdfContentStreamOperatorType.SetRgbFill:
                    {
                        _analysis.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    }
                    break;
                // The Type3 glyph cases pass two and six numeric operands respectively, read from
                // index 1 onwards.
                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    {
                        _analysis.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    {
                        _analysis.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    }
                    break;
                // The text spacing, scaling, rise and leading cases each forward the single value
                // at index 1.
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    {
                        _analysis.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetWordSpacing:
                    {
                        _analysis.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    {
                        _analysis.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetTextRise:
                    {
                        _analysis.AnalyzeSetTextRiseOperator(doubleOperands[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetTextLeading:
                    {
                        _analysis.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
                    }
                    break;
                // The rendering mode is truncated to an int, the same way as line join and line
                // cap.
                case PdfContentStreamOperatorType.SetTextRendering:
                    {
                        _analysis.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
                    }
                    break;
                // Both text-positioning cases forward the two offsets at indexes 1 and 2.
                case PdfContentStreamOperatorType.MoveTextPosition:
                    {
                        _analysis.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                    }
                    break;
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    {
                        _analysis.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetTextMatrix:
                    {
                        _analysis.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    {
                        // The font dictionary is found among the font resources by the name
                        // operand. It stays null when there is no name.
                        PdfCosName name = null;
                        PdfCosDictionary cosDictionary = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            cosDictionary = (context as PdfContentStreamContainer).GetFontResource(name);
                        }
                        // The size falls back to 0 when the count in slot 0 is zero, so the
                        // analysis is still called. For example, "/F1 12 Tf" arrives as {1, 12}
                        // and gives a size of 12.
                        double size = 0;
                        if (doubleOperands[0] > 0)
                        {
                            size = doubleOperands[1];
                        }
                        _analysis.AnalyzeSetTextFontAndSizeOperator(name, size, cosDictionary);
                    }
                    break;
                case PdfContentStreamOperatorType.ShowText:
                    {
                        // The text-showing cases take a PdfTextVisualObject from the resolver the
                        // same way the path cases do. The cast yields null if the head item is of
                        // another type.
                        PdfCosString cosString = null;
                        if (objectOperands.Count > 0)
                        {
                            cosString = objectOperands[0] as PdfCosString;
                        }
                        if (_resolver != null)
                        {
                            tvo = _resolver.SplitMenu[0] as PdfTextVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        _analysis.AnalyzeShowTextOperator(cosString, tvo);
                    }
                    break;
                case PdfContentStreamOperatorType.ShowText2:
                    {
                        // ShowText2 receives an array operand rather than a string. A non-array
                        // operand reaches the analysis as null.
                        PdfCosArray cosArray = null;
                        if (objectOperands.Count > 0)
                        {
                            cosArray = objectOperands[0] as PdfCosArray;
                        }
                        if (_resolver != null)
                        {
                            tvo = _resolver.SplitMenu[0] as PdfTextVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        _analysis.AnalyzeShowText2Operator(cosArray, tvo);
                    }
                    break;
                case PdfContentStreamOperatorType.ShowText3:
                    {
                        PdfCosString cosString = null;
                        if (objectOperands.Count > 0)
                        {
                            cosString = objectOperands[0] as PdfCosString;
                        }
                        if (_resolver != null)
                        {
                            tvo = _resolver.SplitMenu[0] as PdfTextVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        _analysis.AnalyzeShowText3Operator(cosString, tvo);
                    }
                    break;
                case PdfContentStreamOperatorType.ShowText4:
                    {
                        // ShowText4 forwards the two numbers at indexes 1 and 2 ahead of the
                        // string, which is taken from the object operands.
                        PdfCosString cosString = null;
                        if (objectOperands.Count > 0)
                        {
                            cosString = objectOperands[0] as PdfCosString;
                        }
                        if (_resolver != null)
                        {
                            tvo = _resolver.SplitMenu[0] as PdfTextVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        _analysis.AnalyzeShowText4Operator(cosString, doubleOperands[1], doubleOperands[2], tvo);
                    }
                    break;
                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    {
                        // The tag name is objectOperands[0] and the property list is
                        // objectOperands[1]. No resource lookup happens here, so a second operand
                        // that is not an inline dictionary reaches the analysis as null.
                        PdfCosName cosName = null;
                        if (objectOperands.Count > 0)
                        {
                            cosName = objectOperands[0] as PdfCosName;
                        }
                        _analysis.AnalyzeDefineMarkedContentPropertyListOperator(cosName, objectOperands[1] as PdfCosDictionary);
                    }
                    break;
                case PdfContentStreamOperatorType.SetGraphicsState:
                    {
                        // The graphics state is found among the resources by name. It arrives as
                        // null if it is missing or is not a PdfCosDictionaryContainer.
                        PdfCosName name = null;
                        PdfCosDictionaryContainer dictionaryContainer = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            dictionaryContainer = (context as PdfContentStreamContainer).GetGraphicsStateResource(name) as PdfCosDictionaryContainer;
                        }
                        _analysis.AnalyzeSetGraphicsStateOperator(name, dictionaryContainer);
                    }
                    break;
                case PdfContentStreamOperatorType.SetShading:
                    {
                        // The shading dictionary is looked up among the resources by name. Name
                        // and dictionary both stay null when there is no operand.
                        PdfCosName name = null;
                        PdfCosDictionary shading = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            shading = (context as PdfContentStreamContainer).GetShadingResource(name);
                        }
                        _analysis.AnalyzeSetShadingOperator(name, shading);
                    }
                    break;
                case PdfContentStreamOperatorType.DisplayXObject:
                    {
                        // The XObject is looked up by name, and the subtype test below runs only
                        // when the result is a stream.
                        PdfCosName name = objectOperands[0] as PdfCosName;
                        PdfCosStream cosStream = (context as PdfContentStreamContainer).GetXObjectResource(name) as PdfCosStream;

                        if (cosStream != null)
                        {
                            // A value read from the stream through FreeForm is compared with one
                            // produced by VectorContext.CloneMenu. A match routes the stream to
                            // the image analysis with the resolver's image object; anything else
                            // goes to the form analysis.
                            int subtype = cosStream.FreeForm(VectorContext.CloneMenu(510), null);
                            if (subtype == VectorContext.CloneMenu(13389))
                            {
                                if (_resolver != null)
                                {
                                    ivo = _resolver.SplitMenu[0] as PdfImageVisualObject;
                                    _resolver.SplitMenu.Clear();
                                }
                                _analysis.AnalyzeDisplayImageXObjectOperator(name, cosStream, ivo);
                            }
                            else
                            {
                                // After the form call, the same stream is also handed to the
                                // analysis's CloneMenu. The resolver's list is not read in this
                                // branch.
                                _analysis.AnalyzeDisplayFormXObjectOperator(name, cosStream);
                                _analysis.CloneMenu(cosStream);
                            }
                        }
                        else
                        {
                            // If the lookup produced no stream, the image analysis is still
                            // called, with a null stream and a null image object.
                            _analysis.AnalyzeDisplayImageXObjectOperator(name, cosStream, ivo);
                        }
                    }
                    break;
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    {
                        PdfCosName cosName = null;
                        if (objectOperands.Count > 0)
                        {
                            cosName = objectOperands[0] as PdfCosName;
                        }
                        // Uses the same operand layout as DefineMarkedContentPropertyList: the tag
                        // at index 0 and an inline dictionary at index 1.
                        _analysis.AnalyzeBeginMarkedContentPropertyListOperator(cosName, objectOperands[1] as PdfCosDictionary);
                    }
                    break;
                case PdfContentStreamOperatorType.EndMarkedContent:
                    {
                        _analysis.AnalyzeEndMarkedContentOperator();
                    }
                    break;
                case PdfContentStreamOperatorType.DefineMarkedContent:
                    {
                        // The marked-content cases without a property list pass only the tag name,
                        // which is null when the operand is missing.
                        PdfCosName cosName = null;
                        if (objectOperands.Count > 0)
                        {
                            cosName = objectOperands[0] as PdfCosName;
                        }
                        _analysis.AnalyzeDefineMarkedContentOperator(cosName);
                    }
                    break;
                case PdfContentStreamOperatorType.BeginMarkedContent:
                    {
                        PdfCosName cosName = null;
                        if (objectOperands.Count > 0)
                        {
                            cosName = objectOperands[0] as PdfCosName;
                        }
                        _analysis.AnalyzeBeginMarkedContentOperator(cosName);
                    }
                    break;
                case PdfContentStreamOperatorType.SetFillColorN:
                    {
                        // Components are optional here. "/P1 scn" arrives as {0}, so doubleArray
                        // stays null, while "0.1 0.2 0.3 /P1 scn" arrives as {3, 0.1, 0.2, 0.3}.
                        double[] doubleArray = null;
                        if (doubleOperands[0] > 0)
                        {
                            doubleArray = new double[(int)doubleOperands[0]];
                            System.Array.Copy(doubleOperands, 1, doubleArray, 0, doubleArray.Length);
                        }
                        PdfCosName name = null;
                        PdfCosDictionary cosDictionary = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            // The name is looked up as a pattern resource. It gives null when the
                            // name is missing or names no pattern.
                            cosDictionary = (context as PdfContentStreamContainer).GetPatternResource(name);
                        }
                        _analysis.AnalyzeSetFillColorNOperator(doubleArray, name);
                        if (cosDictionary != null)
                        {
                            // BatchBuild runs only when a pattern was found, and only after the
                            // color call has already been reported.
                            _analysis.BatchBuild(cosDictionary);
                        }
                    }
                    break;
                case PdfContentStreamOperatorType.SetStrokeColorN:
                    {
                        double[] doubleArray = null;
                        if (doubleOperands[0] > 0)
                        {
                            doubleArray = new double[(int)doubleOperands[0]];
                            System.Array.Copy(doubleOperands, 1, doubleArray, 0, doubleArray.Length);
                        }
                        PdfCosName name = null;
                        PdfCosDictionary cosDictionary = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            cosDictionary = (context as PdfContentStreamContainer).GetPatternResource(name);
                        }
                        // Mirrors the fill case for the stroke color, including the pattern lookup
                        // and the BatchBuild call.
                        _analysis.AnalyzeSetStrokeColorNOperator(doubleArray, name);
                        if (cosDictionary != null)
                        {
                            _analysis.BatchBuild(cosDictionary);
                        }
                    }
                    break;
                case PdfContentStreamOperatorType.FillOddEven:
                    {
                        if (_resolver != null)
                        {
                            pvo = _resolver.SplitMenu[0] as PdfPathVisualObject;
                            _resolver.SplitMenu.Clear();
                        }
                        // FillOddEven drains SplitMenu like the other path-painting cases.
                        _analysis.AnalyzeFillOddEvenOperator(pvo);
                    }
                    break;
                case PdfContentStreamOperatorType.SetRenderingIntent:
                    {
                        PdfCosName cosName = null;
                        if (objectOperands.Count > 0)
                        {
                            cosName = objectOperands[0] as PdfCosName;
                        }
                        // The rendering intent is forwarded as a name, or as null when no operand
                        // is present.
                        _analysis.AnalyzeSetRenderingIntentOperator(cosName);
                    }
                    break;
                case PdfContentStreamOperatorType.BeginImage:
                    {
                        // In resolver mode the image object supplies both the visual object and
                        // the stream passed to the analysis.
                        if (_resolver != null)
                        {
                            ivo = _resolver.SplitMenu[0] as PdfImageVisualObject;
                            _resolver.SplitMenu.Clear();
                            _analysis.AnalyzeBeginImageOperator(ivo.Image.CosStream, ivo);
                        }
                        else
                        {
                            // Otherwise the inline image dictionary is loaded from the base
                            // parser's dataToken and workBuffer. The base HandleInlineImage then
                            // builds a PdfVisualImage from it.
                            PdfCosDictionary imageDictionary = dataToken.LoadDomain(workBuffer, 0L, 0);

                            PdfCosObject colorSpace = imageDictionary[PdfNames.CS];
                            PdfVisualImage visualImage = base.HandleInlineImage(context as PdfContentStreamContainer, imageDictionary, true, null);

                            colorSpace = imageDictionary[PdfNames.ColorSpace];
                            // The image stream is copied into a byte array sized to the stream's
                            // length.
                            byte[] buffer = new byte[visualImage.ImageStream.Length];
                            MemoryStream ms = new MemoryStream(buffer);
                            visualImage.ImageStream.WriteTo(ms);

                            if (visualImage.IsImageMask)
                            {
                                // For an image mask every byte is bitwise inverted, so 0x0F
                                // becomes 0xF0 and each sample bit is flipped.
                                for (int i = 0; i < buffer.Length; i++)
                                {
                                    buffer[i] = (byte)~buffer[i];
                                }
                            }

                            // The Filter entry is set to null before the dictionary is passed to
                            // the analysis, which receives no visual object in this mode.
                            imageDictionary[PdfNames.Filter] = null;
                            _analysis.AnalyzeBeginImageOperator(imageDictionary, null);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
