using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Content.Analyzers;
using MivaFen.Graphics;
using MivaFen.Core;
using System.Collections.Generic;
using System.IO;
using System;
using MivaFen.Graphics.Operators;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Parses a page content stream and forwards each operator, with its operands already resolved
    /// against the page resources, to a PdfPageContentAnalysis. When the analysis asks for extended
    /// operator information, a second VisualObjectsParser runs alongside and supplies the path, text and image
    /// objects built for painting, text and image operators.
    /// </summary>
    internal class ContentAnalysisParser : PdfContentParser
    {
        private VisualObjectsParser visualObjectsParser;
        private PdfPageContentAnalysis contentAnalysis;

        /// <summary>
        /// visualObjectsParser is created only when EnableExtendedOperatorInformation is true. Every
        /// later use checks it for null, and that null check is the only switch between plain and
        /// detailed reporting.
        /// </summary>
        internal ContentAnalysisParser(PdfContentStreamContainer container, PdfPageContentAnalysis analysis, byte[] contentData) : base(container, contentData)
        {
            contentAnalysis = analysis;
            if (analysis.EnableExtendedOperatorInformation == true)
            {
                visualObjectsParser = new VisualObjectsParser(container, -1);
                // The context is given the same content stream container as this parser, so
                // resource names resolve identically in both parsers.
                ContentExtractionContext extractionContext = new ContentExtractionContext(null);
                extractionContext.Resources = container.ContentStreamContainer;
                extractionContext.IncludeImageData = false;
                extractionContext.KeepGraphicContainers = true;
                visualObjectsParser.Context = extractionContext;
            }
        }

        /// <summary>
        /// objectOperands holds the name, string, array and dictionary operands in stream order.
        /// Cases take index 0 only when Count &gt; 0, and otherwise pass null, so a malformed
        /// operator still reaches the analyzer.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // The extended-information list sees the operator first so that, when this method
            // reads VisualObjects below, it holds the object built for this same operator. Moving
            // this call after the switch would hand each painting operator the previous operator's
            // object.
            if (visualObjectsParser != null)
            {
                visualObjectsParser.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
            }

            PdfPathVisualObject pathVisualObject = null;
            PdfTextVisualObject textVisualObject = null;
            PdfImageVisualObject imageVisualObject = null;
            switch (operatorType)
            {
                case PdfContentStreamOperatorType.BeginText:
                    {
                        contentAnalysis.AnalyzeBeginTextOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.EndText:
                    {
                        contentAnalysis.AnalyzeEndTextOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                    {
                        contentAnalysis.AnalyzeBeginCompatibilitySectionOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.EndCompatibilitySection:
                    {
                        contentAnalysis.AnalyzeEndCompatibilitySectionOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.CloseSubpath:
                    {
                        contentAnalysis.AnalyzeCloseSubpathOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.SaveGraphicsState:
                    {
                        contentAnalysis.AnalyzeSaveGraphicsStateOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    {
                        contentAnalysis.AnalyzeRestoreGraphicsStateOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    {
                        contentAnalysis.AnalyzeMoveStartNextTextLineOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
                    {
                        if (visualObjectsParser != null)
                        {
                            // The built path object is taken from slot 0 and the list is cleared
                            // at once. Otherwise the next painting or text operator would read
                            // this operator's object again. When extended information is off, the
                            // analyzer receives null.
                            pathVisualObject = visualObjectsParser.VisualObjects.Count > 0 ? visualObjectsParser.VisualObjects[0] as PdfPathVisualObject : null;
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeCloseFillNonZeroStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
                    {
                        if (visualObjectsParser != null)
                        {
                            pathVisualObject = visualObjectsParser.VisualObjects.Count > 0 ? visualObjectsParser.VisualObjects[0] as PdfPathVisualObject : null;
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeCloseFillEvenOddStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.FillNonZeroStroke:
                    {
                        if (visualObjectsParser != null)
                        {
                            pathVisualObject = visualObjectsParser.VisualObjects.Count > 0 ? visualObjectsParser.VisualObjects[0] as PdfPathVisualObject : null;
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeFillNonZeroStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.FillEvenOddStroke:
                    {
                        if (visualObjectsParser != null)
                        {
                            pathVisualObject = visualObjectsParser.VisualObjects.Count > 0 ? visualObjectsParser.VisualObjects[0] as PdfPathVisualObject : null;
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeFillEvenOddStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.FillNonZero:
                    {
                        if (visualObjectsParser != null)
                        {
                            pathVisualObject = visualObjectsParser.VisualObjects.Count > 0 ? visualObjectsParser.VisualObjects[0] as PdfPathVisualObject : null;
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeFillNonZeroOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.FillNonZero2:
                    {
                        if (visualObjectsParser != null)
                        {
                            pathVisualObject = visualObjectsParser.VisualObjects.Count > 0 ? visualObjectsParser.VisualObjects[0] as PdfPathVisualObject : null;
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeFillNonZero2Operator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.FillOddEven:
                    {
                        if (visualObjectsParser != null)
                        {
                            pathVisualObject = visualObjectsParser.VisualObjects.Count > 0 ? visualObjectsParser.VisualObjects[0] as PdfPathVisualObject : null;
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeFillOddEvenOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.Stroke:
                    {
                        if (visualObjectsParser != null)
                        {
                            pathVisualObject = visualObjectsParser.VisualObjects.Count > 0 ? visualObjectsParser.VisualObjects[0] as PdfPathVisualObject : null;
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.CloseStroke:
                    {
                        if (visualObjectsParser != null)
                        {
                            pathVisualObject = visualObjectsParser.VisualObjects.Count > 0 ? visualObjectsParser.VisualObjects[0] as PdfPathVisualObject : null;
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeCloseStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.EndPath:
                    {
                        if (visualObjectsParser != null)
                        {
                            pathVisualObject = visualObjectsParser.VisualObjects.Count > 0 ? visualObjectsParser.VisualObjects[0] as PdfPathVisualObject : null;
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeEndPathOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.SetClipNonZero:
                    {
                        if (visualObjectsParser != null)
                        {
                            pathVisualObject = visualObjectsParser.VisualObjects.Count > 0 ? visualObjectsParser.VisualObjects[0] as PdfPathVisualObject : null;
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeSetClipNonZeroOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    {
                        if (visualObjectsParser != null)
                        {
                            pathVisualObject = visualObjectsParser.VisualObjects.Count > 0 ? visualObjectsParser.VisualObjects[0] as PdfPathVisualObject : null;
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeSetClipEvenOddOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    {
                        // The six matrix values occupy slots 1 through 6. Slot 0 is the count.
                        contentAnalysis.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    {
                        contentAnalysis.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    {
                        contentAnalysis.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetGrayFill:
                    {
                        contentAnalysis.AnalyzeSetGrayFillOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetGrayStroke:
                    {
                        contentAnalysis.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetRgbFill:
                    {
                        contentAnalysis.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetRgbStroke:
                    {
                        contentAnalysis.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetCmykFill:
                    {
                        contentAnalysis.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetCmykStroke:
                    {
                        contentAnalysis.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetMiterLimit:
                    {
                        contentAnalysis.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    {
                        contentAnalysis.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetLineJoin:
                    {
                        // The integer operand arrives as a double and is truncated toward zero.
                        contentAnalysis.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetLineCap:
                    {
                        contentAnalysis.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetLineWidth:
                    {
                        contentAnalysis.AnalyzeSetLineWidthOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetLineDashPattern:
                    {
                        // The dash array comes from the object operands and the phase from the
                        // numeric operands. A missing or non-array first operand is passed on as a
                        // null value array.
                        PdfCosArray pattern = null;
                        if (objectOperands.Count > 0)
                        {
                            pattern = (objectOperands[0] as PdfCosArray);
                        }

                        double[] values = null;
                        if (pattern != null)
                        {
                            values = pattern.ToDoubleArray();
                        }

                        contentAnalysis.AnalyzeSetLineDashPatternOperator(values, doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.MoveTo:
                    {
                        contentAnalysis.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                case PdfContentStreamOperatorType.LineTo:
                    {
                        contentAnalysis.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                case PdfContentStreamOperatorType.CCurveTo:
                    {
                        contentAnalysis.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;
                    }

                case PdfContentStreamOperatorType.YCurveTo:
                    {
                        contentAnalysis.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                case PdfContentStreamOperatorType.VCurveTo:
                    {
                        contentAnalysis.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                case PdfContentStreamOperatorType.Rectangle:
                    {
                        contentAnalysis.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetFillColor:
                    {
                        double[] colorComponents = CopyColorComponents(doubleOperands);

                        contentAnalysis.AnalyzeSetFillColorOperator(colorComponents);
                        break;
                    }

                case PdfContentStreamOperatorType.SetStrokeColor:
                    {
                        double[] colorComponents = CopyColorComponents(doubleOperands);

                        contentAnalysis.AnalyzeSetStrokeColorOperator(colorComponents);
                        break;
                    }

                case PdfContentStreamOperatorType.SetStrokeColorN:
                    {
                        double[] colorComponents = null;
                        // The numeric components are optional here because a pattern colour may be
                        // given by name alone. With a count of 0, null is passed instead of an
                        // empty array.
                        if (doubleOperands[0] > 0)
                        {
                            colorComponents = CopyColorComponents(doubleOperands);
                        }

                        PdfCosName patternName = null;
                        PdfCosDictionary patternDictionary = null;

                        if (objectOperands.Count > 0)
                        {
                            patternName = (objectOperands[0] as PdfCosName);
                            // The pattern name is looked up in the page resources. When the
                            // pattern resolves, it is analysed after the operator itself, using
                            // the same ancestor set.
                            patternDictionary = (this.context as PdfContentStreamContainer).GetPatternResource(patternName);
                        }

                        contentAnalysis.AnalyzeSetStrokeColorNOperator(colorComponents, patternName);

                        if (patternDictionary != null)
                        {
                            contentAnalysis.AnalyzePattern(patternDictionary, ancestors);
                        }

                        break;
                    }

                case PdfContentStreamOperatorType.SetFillColorN:
                    {
                        double[] colorComponents = null;
                        if (doubleOperands[0] > 0)
                        {
                            colorComponents = CopyColorComponents(doubleOperands);
                        }

                        PdfCosName patternName = null;
                        PdfCosDictionary patternDictionary = null;

                        if (objectOperands.Count > 0)
                        {
                            patternName = (objectOperands[0] as PdfCosName);
                            patternDictionary = (this.context as PdfContentStreamContainer).GetPatternResource(patternName);
                        }

                        contentAnalysis.AnalyzeSetFillColorNOperator(colorComponents, patternName);

                        if (patternDictionary != null)
                        {
                            contentAnalysis.AnalyzePattern(patternDictionary, ancestors);
                        }

                        break;
                    }

                case PdfContentStreamOperatorType.SetGraphicsState:
                    {
                        PdfCosName nameOrdinal = null;
                        PdfCosDictionary setting = null;

                        if (objectOperands.Count > 0)
                        {
                            nameOrdinal = (objectOperands[0] as PdfCosName);
                            // The graphics state resource is cast to a dictionary container. Any
                            // other kind of object becomes null, and the name is still reported.
                            setting = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(nameOrdinal) as PdfCosDictionaryContainer;
                        }

                        contentAnalysis.AnalyzeSetGraphicsStateOperator(nameOrdinal, setting);
                        break;
                    }

                case PdfContentStreamOperatorType.SetShading:
                    {
                        PdfCosName nameOrdinal = null;
                        PdfCosDictionary shadingDictionary = null;

                        if (objectOperands.Count > 0)
                        {
                            nameOrdinal = (objectOperands[0] as PdfCosName);
                            shadingDictionary = (this.context as PdfContentStreamContainer).GetShadingResource(nameOrdinal);
                        }

                        contentAnalysis.AnalyzeSetShadingOperator(nameOrdinal, shadingDictionary);
                        break;
                    }

                case PdfContentStreamOperatorType.SetFillColorSpace:
                    {
                        PdfCosName nameOrdinal = null;
                        PdfCosObject colorSpace = null;

                        if (objectOperands.Count > 0)
                        {
                            nameOrdinal = (objectOperands[0] as PdfCosName);
                            colorSpace = (this.context as PdfContentStreamContainer).GetColorSpaceResource(nameOrdinal);
                            // A colour space name that is not in the resources is used directly as
                            // the colour space. This covers device colour spaces, which are named
                            // without a resource entry.
                            if (colorSpace == null)
                            {
                                colorSpace = nameOrdinal;
                            }
                        }

                        contentAnalysis.AnalyzeSetFillColorSpaceOperator(nameOrdinal, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
                        break;
                    }

                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    {
                        PdfCosName nameOrdinal = null;
                        PdfCosObject colorSpace = null;

                        if (objectOperands.Count > 0)
                        {
                            nameOrdinal = (objectOperands[0] as PdfCosName);
                            colorSpace = (this.context as PdfContentStreamContainer).GetColorSpaceResource(nameOrdinal);
                            if (colorSpace == null)
                            {
                                colorSpace = nameOrdinal;
                            }
                        }

                        contentAnalysis.AnalyzeSetStrokeColorSpaceOperator(nameOrdinal, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
                        break;
                    }

                case PdfContentStreamOperatorType.SetWordSpacing:
                    {
                        contentAnalysis.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    {
                        contentAnalysis.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    {
                        contentAnalysis.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextRise:
                    {
                        contentAnalysis.AnalyzeSetTextRiseOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextLeading:
                    {
                        contentAnalysis.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextRendering:
                    {
                        contentAnalysis.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.MoveTextPosition:
                    {
                        contentAnalysis.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    {
                        contentAnalysis.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextMatrix:
                    {
                        contentAnalysis.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    {
                        PdfCosName name = null;
                        PdfCosDictionary fontDictionary = null;

                        if (objectOperands.Count > 0)
                        {
                            name = (objectOperands[0] as PdfCosName);
                            fontDictionary = (this.context as PdfContentStreamContainer).GetFontResource(name);
                        }

                        double size = 0;
                        // When the size operand is absent, the font size is reported as 0.
                        if (doubleOperands[0] > 0)
                        {
                            size = doubleOperands[1];
                        }

                        contentAnalysis.AnalyzeSetTextFontAndSizeOperator(name, size, fontDictionary);
                        break;
                    }

                case PdfContentStreamOperatorType.ShowText:
                    {
                        PdfCosString value = null;
                        if (objectOperands.Count > 0)
                        {
                            value = (objectOperands[0] as PdfCosString);
                        }

                        if (visualObjectsParser != null)
                        {
                            // Text-showing operators take their built text object from the same
                            // list and clear it, just as the path operators do.
                            textVisualObject = (visualObjectsParser.VisualObjects[0] as PdfTextVisualObject);
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeShowTextOperator(value, textVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.ShowText2:
                    {
                        PdfCosArray array = null;
                        if (objectOperands.Count > 0)
                        {
                            array = (objectOperands[0] as PdfCosArray);
                        }

                        if (visualObjectsParser != null)
                        {
                            textVisualObject = (visualObjectsParser.VisualObjects[0] as PdfTextVisualObject);
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeShowText2Operator(array, textVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.ShowText3:
                    {
                        PdfCosString value = null;
                        if (objectOperands.Count > 0)
                        {
                            value = (objectOperands[0] as PdfCosString);
                        }

                        if (visualObjectsParser != null)
                        {
                            textVisualObject = (visualObjectsParser.VisualObjects[0] as PdfTextVisualObject);
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        contentAnalysis.AnalyzeShowText3Operator(value, textVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.ShowText4:
                    {
                        PdfCosString value = null;
                        if (objectOperands.Count > 0)
                        {
                            value = (objectOperands[0] as PdfCosString);
                        }

                        if (visualObjectsParser != null)
                        {
                            textVisualObject = (visualObjectsParser.VisualObjects[0] as PdfTextVisualObject);
                            visualObjectsParser.VisualObjects.Clear();
                        }

                        // The two numeric operands are passed along with the string and the text
                        // object.
                        contentAnalysis.AnalyzeShowText4Operator(value, doubleOperands[1], doubleOperands[2], textVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.SetRenderingIntent:
                    {
                        PdfCosName nameOrdinal = null;
                        if (objectOperands.Count > 0)
                        {
                            nameOrdinal = (objectOperands[0] as PdfCosName);
                        }

                        contentAnalysis.AnalyzeSetRenderingIntentOperator(nameOrdinal);
                        break;
                    }

                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    {
                        PdfCosName name = null;
                        if (objectOperands.Count > 0)
                        {
                            name = (objectOperands[0] as PdfCosName);
                        }

                        // The property list is passed only when a second object operand exists and
                        // is a dictionary. It is null otherwise, including when the list is given
                        // as a resource name.
                        contentAnalysis.AnalyzeBeginMarkedContentPropertyListOperator(name, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
                        break;
                    }

                case PdfContentStreamOperatorType.BeginMarkedContent:
                    {
                        PdfCosName name = null;
                        if (objectOperands.Count > 0)
                        {
                            name = (objectOperands[0] as PdfCosName);
                        }

                        contentAnalysis.AnalyzeBeginMarkedContentOperator(name);
                        break;
                    }

                case PdfContentStreamOperatorType.EndMarkedContent:
                    {
                        contentAnalysis.AnalyzeEndMarkedContentOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    {
                        PdfCosName name = null;
                        if (objectOperands.Count > 0)
                        {
                            name = (objectOperands[0] as PdfCosName);
                        }

                        contentAnalysis.AnalyzeDefineMarkedContentPropertyListOperator(name, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
                        break;
                    }

                case PdfContentStreamOperatorType.DefineMarkedContent:
                    {
                        PdfCosName name = null;
                        if (objectOperands.Count > 0)
                        {
                            name = (objectOperands[0] as PdfCosName);
                        }

                        contentAnalysis.AnalyzeDefineMarkedContentOperator(name);
                        break;
                    }

                case PdfContentStreamOperatorType.BeginImage:
                    {
                        // With extended information on, the image object already built by the
                        // second parser is reported and the method returns here. The inline image
                        // decoding below therefore runs only when extended information is off.
                        if (visualObjectsParser != null)
                        {
                            imageVisualObject = (visualObjectsParser.VisualObjects[0] as PdfImageVisualObject);
                            visualObjectsParser.VisualObjects.Clear();

                            contentAnalysis.AnalyzeBeginImageOperator(imageVisualObject.Image.CosStream, imageVisualObject);
                            return;
                        }

                        // Reads the inline image dictionary from the work buffer before the image
                        // data is handled.
                        PdfCosDictionary imageDictionary = tokenReader.ParseDictionary(workBuffer, 0L, 0) ?? new PdfCosDictionary();

                        PdfVisualImage visualImage = HandleInlineImage(context as PdfContentStreamContainer, imageDictionary, true, null);

                        var colorSpace = imageDictionary[PdfNames.ColorSpace];

                        var rawData = new byte[visualImage.ImageStream.Length];
                        var rawStream = new MemoryStream(rawData);
                        visualImage.ImageStream.WriteTo(rawStream);

                        // For an image mask, every byte of the copied data is bit-inverted, so
                        // 0x0F becomes 0xF0.
                        if (visualImage.IsImageMask == true)
                        {
                            for (int i = 0; i < rawData.Length; i++)
                            {
                                rawData[i] = (byte)~rawData[i];
                            }
                        }

                        // The Filter entry is removed from the dictionary before it is passed on,
                        // so the analyzer sees the dictionary without a filter.
                        imageDictionary[PdfNames.Filter] = null;

                        // Inline images reach the analyzer with no visual object in this path.
                        contentAnalysis.AnalyzeBeginImageOperator(imageDictionary, null);
                        break;
                    }

                case PdfContentStreamOperatorType.DisplayXObject:
                    {
                        PdfCosName name = null;
                        PdfCosStream form = null;
                        if (objectOperands.Count > 0)
                        {
                            name = (objectOperands[0] as PdfCosName);
                            form = (this.context as PdfContentStreamContainer).GetXObjectResource(name) as PdfCosStream;
                        }

                        if (form != null)
                        {
                            // An XObject whose Subtype is /Image is reported as an image. Any
                            // other subtype is treated as a form.
                            if (form.GetKeyValueAsString("/Subtype", null) == "/Image")
                            {
                                if (visualObjectsParser != null)
                                {
                                    imageVisualObject = (visualObjectsParser.VisualObjects[0] as PdfImageVisualObject);
                                    visualObjectsParser.VisualObjects.Clear();
                                }

                                contentAnalysis.AnalyzeDisplayImageXObjectOperator(name, form, imageVisualObject);
                            }
                            else
                            {
                                // A form is reported first and then handed to AnalyzeForm along with
                                // the ancestor set. The ancestor set lets nested forms be tracked
                                // against the dictionaries already being processed.
                                contentAnalysis.AnalyzeDisplayFormXObjectOperator(name, form);
                                contentAnalysis.AnalyzeForm(form, ancestors);
                            }
                        }
                        else
                        {
                            // When the name is missing or does not resolve to a stream, the
                            // operator is still reported as an image display, with a null stream
                            // and no visual object.
                            contentAnalysis.AnalyzeDisplayImageXObjectOperator(name, form, imageVisualObject);
                        }

                        break;
                    }

                // Operators without a case are ignored here. The extended-information parser has
                // still seen them.
                default: break;
            }
        }

        /// <summary>
        /// Copies the numeric colour operands into a new array that holds the components only,
        /// without the leading count. The result may be empty but is never null.
        /// </summary>
        private static double[] CopyColorComponents(double[] doubleOperands)
        {
            // The first operand slot holds the count of numeric operands and the values start at
            // index 1. Every case here reads doubleOperands[1] onward for that reason.
            int count = (int)doubleOperands[0];
            // The count is clamped to the values actually present, so a wrong or negative count
            // cannot read past the array. For example, [3, 0.1, 0.2, 0.3] gives 3 components, [5,
            // 0.1, 0.2] gives 2, and [-1, 0.5] gives an empty array.
            count = Math.Max(0, Math.Min(count, doubleOperands.Length - 1));
            double[] colorComponents = new double[count];
            Array.Copy(doubleOperands, 1, colorComponents, 0, count);
            return colorComponents;
        }
    }
}
