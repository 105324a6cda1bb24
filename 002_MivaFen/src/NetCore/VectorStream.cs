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
    /// operator information, a second DockingPaneScope runs alongside and supplies the path, text and image
    /// objects built for painting, text and image operators.
    /// </summary>
    internal class VectorStream : PdfContentParser
    {
        private DockingPaneScope addressPosition;
        private PdfPageContentAnalysis activeWindow;

        /// <summary>
        /// addressPosition is created only when EnableExtendedOperatorInformation is true. Every
        /// later use checks it for null, and that null check is the only switch between plain and
        /// detailed reporting.
        /// </summary>
        internal VectorStream(PdfContentStreamContainer keywordsToken, PdfPageContentAnalysis idInitialized, byte[] pathAvailable) : base(keywordsToken, pathAvailable)
        {
            activeWindow = idInitialized;
            if (idInitialized.EnableExtendedOperatorInformation == true)
            {
                addressPosition = new DockingPaneScope(keywordsToken, -1);
                // The context is given the same content stream container as this parser, so
                // resource names resolve identically in both parsers.
                ContentExtractionContext packageAttribute = new ContentExtractionContext(null);
                packageAttribute.Resources = keywordsToken.ContentStreamContainer;
                packageAttribute.IncludeImageData = false;
                packageAttribute.KeepGraphicContainers = true;
                addressPosition.Context = packageAttribute;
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
            // reads CleanIcon below, it holds the object built for this same operator. Moving
            // this call after the switch would hand each painting operator the previous operator's
            // object.
            if (addressPosition != null)
            {
                addressPosition.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
            }

            PdfPathVisualObject pathVisualObject = null;
            PdfTextVisualObject textVisualObject = null;
            PdfImageVisualObject imageVisualObject = null;
            switch (operatorType)
            {
                case PdfContentStreamOperatorType.BeginText:
                    {
                        activeWindow.AnalyzeBeginTextOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.EndText:
                    {
                        activeWindow.AnalyzeEndTextOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                    {
                        activeWindow.AnalyzeBeginCompatibilitySectionOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.EndCompatibilitySection:
                    {
                        activeWindow.AnalyzeEndCompatibilitySectionOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.CloseSubpath:
                    {
                        activeWindow.AnalyzeCloseSubpathOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.SaveGraphicsState:
                    {
                        activeWindow.AnalyzeSaveGraphicsStateOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    {
                        activeWindow.AnalyzeRestoreGraphicsStateOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    {
                        activeWindow.AnalyzeMoveStartNextTextLineOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
                    {
                        if (addressPosition != null)
                        {
                            // The built path object is taken from slot 0 and the list is cleared
                            // at once. Otherwise the next painting or text operator would read
                            // this operator's object again. When extended information is off, the
                            // analyzer receives null.
                            pathVisualObject = addressPosition.CleanIcon.Count > 0 ? addressPosition.CleanIcon[0] as PdfPathVisualObject : null;
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeCloseFillNonZeroStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
                    {
                        if (addressPosition != null)
                        {
                            pathVisualObject = addressPosition.CleanIcon.Count > 0 ? addressPosition.CleanIcon[0] as PdfPathVisualObject : null;
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeCloseFillEvenOddStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.FillNonZeroStroke:
                    {
                        if (addressPosition != null)
                        {
                            pathVisualObject = addressPosition.CleanIcon.Count > 0 ? addressPosition.CleanIcon[0] as PdfPathVisualObject : null;
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeFillNonZeroStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.FillEvenOddStroke:
                    {
                        if (addressPosition != null)
                        {
                            pathVisualObject = addressPosition.CleanIcon.Count > 0 ? addressPosition.CleanIcon[0] as PdfPathVisualObject : null;
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeFillEvenOddStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.FillNonZero:
                    {
                        if (addressPosition != null)
                        {
                            pathVisualObject = addressPosition.CleanIcon.Count > 0 ? addressPosition.CleanIcon[0] as PdfPathVisualObject : null;
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeFillNonZeroOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.FillNonZero2:
                    {
                        if (addressPosition != null)
                        {
                            pathVisualObject = addressPosition.CleanIcon.Count > 0 ? addressPosition.CleanIcon[0] as PdfPathVisualObject : null;
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeFillNonZero2Operator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.FillOddEven:
                    {
                        if (addressPosition != null)
                        {
                            pathVisualObject = addressPosition.CleanIcon.Count > 0 ? addressPosition.CleanIcon[0] as PdfPathVisualObject : null;
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeFillOddEvenOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.Stroke:
                    {
                        if (addressPosition != null)
                        {
                            pathVisualObject = addressPosition.CleanIcon.Count > 0 ? addressPosition.CleanIcon[0] as PdfPathVisualObject : null;
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.CloseStroke:
                    {
                        if (addressPosition != null)
                        {
                            pathVisualObject = addressPosition.CleanIcon.Count > 0 ? addressPosition.CleanIcon[0] as PdfPathVisualObject : null;
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeCloseStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.EndPath:
                    {
                        if (addressPosition != null)
                        {
                            pathVisualObject = addressPosition.CleanIcon.Count > 0 ? addressPosition.CleanIcon[0] as PdfPathVisualObject : null;
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeEndPathOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.SetClipNonZero:
                    {
                        if (addressPosition != null)
                        {
                            pathVisualObject = addressPosition.CleanIcon.Count > 0 ? addressPosition.CleanIcon[0] as PdfPathVisualObject : null;
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeSetClipNonZeroOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    {
                        if (addressPosition != null)
                        {
                            pathVisualObject = addressPosition.CleanIcon.Count > 0 ? addressPosition.CleanIcon[0] as PdfPathVisualObject : null;
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeSetClipEvenOddOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    {
                        // The six matrix values occupy slots 1 through 6. Slot 0 is the count.
                        activeWindow.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    {
                        activeWindow.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    {
                        activeWindow.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetGrayFill:
                    {
                        activeWindow.AnalyzeSetGrayFillOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetGrayStroke:
                    {
                        activeWindow.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetRgbFill:
                    {
                        activeWindow.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetRgbStroke:
                    {
                        activeWindow.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetCmykFill:
                    {
                        activeWindow.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetCmykStroke:
                    {
                        activeWindow.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetMiterLimit:
                    {
                        activeWindow.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    {
                        activeWindow.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetLineJoin:
                    {
                        // The integer operand arrives as a double and is truncated toward zero.
                        activeWindow.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetLineCap:
                    {
                        activeWindow.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetLineWidth:
                    {
                        activeWindow.AnalyzeSetLineWidthOperator(doubleOperands[1]);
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

                        activeWindow.AnalyzeSetLineDashPatternOperator(values, doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.MoveTo:
                    {
                        activeWindow.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                case PdfContentStreamOperatorType.LineTo:
                    {
                        activeWindow.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                case PdfContentStreamOperatorType.CCurveTo:
                    {
                        activeWindow.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;
                    }

                case PdfContentStreamOperatorType.YCurveTo:
                    {
                        activeWindow.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                case PdfContentStreamOperatorType.VCurveTo:
                    {
                        activeWindow.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                case PdfContentStreamOperatorType.Rectangle:
                    {
                        activeWindow.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetFillColor:
                    {
                        double[] colorComponents = CopyColorComponents(doubleOperands);

                        activeWindow.AnalyzeSetFillColorOperator(colorComponents);
                        break;
                    }

                case PdfContentStreamOperatorType.SetStrokeColor:
                    {
                        double[] colorComponents = CopyColorComponents(doubleOperands);

                        activeWindow.AnalyzeSetStrokeColorOperator(colorComponents);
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

                        activeWindow.AnalyzeSetStrokeColorNOperator(colorComponents, patternName);

                        if (patternDictionary != null)
                        {
                            activeWindow.EnableClient(patternDictionary, ancestors);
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

                        activeWindow.AnalyzeSetFillColorNOperator(colorComponents, patternName);

                        if (patternDictionary != null)
                        {
                            activeWindow.EnableClient(patternDictionary, ancestors);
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

                        activeWindow.AnalyzeSetGraphicsStateOperator(nameOrdinal, setting);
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

                        activeWindow.AnalyzeSetShadingOperator(nameOrdinal, shadingDictionary);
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

                        activeWindow.AnalyzeSetFillColorSpaceOperator(nameOrdinal, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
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

                        activeWindow.AnalyzeSetStrokeColorSpaceOperator(nameOrdinal, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
                        break;
                    }

                case PdfContentStreamOperatorType.SetWordSpacing:
                    {
                        activeWindow.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    {
                        activeWindow.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    {
                        activeWindow.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextRise:
                    {
                        activeWindow.AnalyzeSetTextRiseOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextLeading:
                    {
                        activeWindow.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextRendering:
                    {
                        activeWindow.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.MoveTextPosition:
                    {
                        activeWindow.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    {
                        activeWindow.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextMatrix:
                    {
                        activeWindow.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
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

                        activeWindow.AnalyzeSetTextFontAndSizeOperator(name, size, fontDictionary);
                        break;
                    }

                case PdfContentStreamOperatorType.ShowText:
                    {
                        PdfCosString value = null;
                        if (objectOperands.Count > 0)
                        {
                            value = (objectOperands[0] as PdfCosString);
                        }

                        if (addressPosition != null)
                        {
                            // Text-showing operators take their built text object from the same
                            // list and clear it, just as the path operators do.
                            textVisualObject = (addressPosition.CleanIcon[0] as PdfTextVisualObject);
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeShowTextOperator(value, textVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.ShowText2:
                    {
                        PdfCosArray array = null;
                        if (objectOperands.Count > 0)
                        {
                            array = (objectOperands[0] as PdfCosArray);
                        }

                        if (addressPosition != null)
                        {
                            textVisualObject = (addressPosition.CleanIcon[0] as PdfTextVisualObject);
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeShowText2Operator(array, textVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.ShowText3:
                    {
                        PdfCosString value = null;
                        if (objectOperands.Count > 0)
                        {
                            value = (objectOperands[0] as PdfCosString);
                        }

                        if (addressPosition != null)
                        {
                            textVisualObject = (addressPosition.CleanIcon[0] as PdfTextVisualObject);
                            addressPosition.CleanIcon.Clear();
                        }

                        activeWindow.AnalyzeShowText3Operator(value, textVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.ShowText4:
                    {
                        PdfCosString value = null;
                        if (objectOperands.Count > 0)
                        {
                            value = (objectOperands[0] as PdfCosString);
                        }

                        if (addressPosition != null)
                        {
                            textVisualObject = (addressPosition.CleanIcon[0] as PdfTextVisualObject);
                            addressPosition.CleanIcon.Clear();
                        }

                        // The two numeric operands are passed along with the string and the text
                        // object.
                        activeWindow.AnalyzeShowText4Operator(value, doubleOperands[1], doubleOperands[2], textVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.SetRenderingIntent:
                    {
                        PdfCosName nameOrdinal = null;
                        if (objectOperands.Count > 0)
                        {
                            nameOrdinal = (objectOperands[0] as PdfCosName);
                        }

                        activeWindow.AnalyzeSetRenderingIntentOperator(nameOrdinal);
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
                        activeWindow.AnalyzeBeginMarkedContentPropertyListOperator(name, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
                        break;
                    }

                case PdfContentStreamOperatorType.BeginMarkedContent:
                    {
                        PdfCosName name = null;
                        if (objectOperands.Count > 0)
                        {
                            name = (objectOperands[0] as PdfCosName);
                        }

                        activeWindow.AnalyzeBeginMarkedContentOperator(name);
                        break;
                    }

                case PdfContentStreamOperatorType.EndMarkedContent:
                    {
                        activeWindow.AnalyzeEndMarkedContentOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    {
                        PdfCosName name = null;
                        if (objectOperands.Count > 0)
                        {
                            name = (objectOperands[0] as PdfCosName);
                        }

                        activeWindow.AnalyzeDefineMarkedContentPropertyListOperator(name, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
                        break;
                    }

                case PdfContentStreamOperatorType.DefineMarkedContent:
                    {
                        PdfCosName name = null;
                        if (objectOperands.Count > 0)
                        {
                            name = (objectOperands[0] as PdfCosName);
                        }

                        activeWindow.AnalyzeDefineMarkedContentOperator(name);
                        break;
                    }

                case PdfContentStreamOperatorType.BeginImage:
                    {
                        // With extended information on, the image object already built by the
                        // second parser is reported and the method returns here. The inline image
                        // decoding below therefore runs only when extended information is off.
                        if (addressPosition != null)
                        {
                            imageVisualObject = (addressPosition.CleanIcon[0] as PdfImageVisualObject);
                            addressPosition.CleanIcon.Clear();

                            activeWindow.AnalyzeBeginImageOperator(imageVisualObject.Image.CosStream, imageVisualObject);
                            return;
                        }

                        // Reads the inline image dictionary from the work buffer before the image
                        // data is handled.
                        PdfCosDictionary imageDictionary = previousUrl.ShowFile(workBuffer, 0L, 0) ?? new PdfCosDictionary();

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
                        activeWindow.AnalyzeBeginImageOperator(imageDictionary, null);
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
                                if (addressPosition != null)
                                {
                                    imageVisualObject = (addressPosition.CleanIcon[0] as PdfImageVisualObject);
                                    addressPosition.CleanIcon.Clear();
                                }

                                activeWindow.AnalyzeDisplayImageXObjectOperator(name, form, imageVisualObject);
                            }
                            else
                            {
                                // A form is reported first and then handed to UnregisterClient along with
                                // the ancestor set. The ancestor set lets nested forms be tracked
                                // against the dictionaries already being processed.
                                activeWindow.AnalyzeDisplayFormXObjectOperator(name, form);
                                activeWindow.UnregisterClient(form, ancestors);
                            }
                        }
                        else
                        {
                            // When the name is missing or does not resolve to a stream, the
                            // operator is still reported as an image display, with a null stream
                            // and no visual object.
                            activeWindow.AnalyzeDisplayImageXObjectOperator(name, form, imageVisualObject);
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
