/*
 * Translates each content-stream operator that the base parser recognises into a call on a
 * PdfPageContentAnalysis, reading names, dictionaries and numbers out of the operand lists first.
 * Numeric operands arrive in an array whose element 0 holds their count and whose operands start
 * at index 1. Named resources such as XObjects, patterns, fonts, shadings, colour spaces and
 * graphics states are resolved through the current PdfContentStreamContainer. When the analysis
 * asks for extended operator information, a WindowInvoker also sees every operator first. The
 * switch then takes the visual object left at index 0 of its AllocateWindow list and passes it
 * along with the analysis call.
 */
using System;
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Content.Analyzers;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Routes parsed operators to a shared page analysis object and, when extended information is
    /// on, pairs painting, text and image operators with the visual objects that a second parser
    /// produces for the same operator.
    /// </summary>
    internal class ProjectLoader : PdfContentParser
    {
        /// <summary>
        /// Stays null unless the analysis has EnableExtendedOperatorInformation set, and every case
        /// that reads a visual object checks it first.
        /// </summary>
        WindowInvoker handlerHandle;
        /// <summary>
        /// The analysis object that receives one Analyze call for each handled operator; it is
        /// supplied by the caller and never replaced.
        /// </summary>
        PdfPageContentAnalysis colorHeader;

        /// <summary>
        /// Passes the container and byte buffer to the base parser and keeps the analysis for later
        /// calls, so the analysis must not be null.
        /// </summary>
        internal ProjectLoader(PdfContentStreamContainer generator, PdfPageContentAnalysis currentManager, byte[] parentAddress)
            : base(generator, parentAddress)
        {
            colorHeader = currentManager;

            // The second parser is built only in this mode, so with the flag off every visual
            // object handed to the analysis stays null.
            if (currentManager.EnableExtendedOperatorInformation)
            {
                // The WindowInvoker is given the same container and byte buffer as this parser, so
                // both read the same content stream.
                handlerHandle = new WindowInvoker(generator, -1, parentAddress);
                // A fresh OptionsQueue is attached with ConnectFile pointing at the generator's
                // ContentStreamContainer, RebuildActivity off and SelectImage on.
                handlerHandle.Context = new OptionsQueue(null) { ConnectFile = generator.ContentStreamContainer, RebuildActivity = false, SelectImage = true, };
            }
        }

        /// <summary>
        /// Extracts a variable-length numeric operand list that is stored as a count followed by
        /// the values. For example, {3, 0.1, 0.2, 0.3} gives {0.1, 0.2, 0.3}, and {5, 1, 2} gives
        /// {1, 2}.
        /// </summary>
        private static double[] CopyCountedOperands(double[] doubleOperands)
        {
            // The count is stored as a double and truncated here, so 2.9 becomes 2.
            int count = (int)doubleOperands[0];
            // A negative count is treated as zero, which yields an empty array rather than an
            // exception from the array constructor.
            if (count < 0)
                count = 0;
            // Clamps the count to the values actually present after the count slot, so Array.Copy
            // never reads past the end of the source.
            count = Math.Min(count, doubleOperands.Length - 1);

            double[] values = new double[count];
            Array.Copy(doubleOperands, 1, values, 0, count);
            return values;
        }

        /// <summary>
        /// Handles one operator at a time. Named operands are taken from objectOperands, and any
        /// lookup whose operand is missing or of the wrong kind becomes null and is still passed to
        /// the analysis. Fixed-arity numeric operators read positions 1 upward directly.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // This forwarding must come before the switch, because the painting, text and image
            // cases below read AllocateWindow[0] right after it and expect it to belong to this
            // operator.
            if (handlerHandle != null)
                handlerHandle.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);

            // These stay null unless a case fills them from the second parser, so the analysis
            // always receives a visual object argument, possibly null.
            PdfPathVisualObject pathVisualObject = null;
            PdfTextVisualObject textVisualObject = null;
            PdfImageVisualObject imageVisualObject = null;

            switch (operatorType)
            {
                // A missing tag operand, or one that is not a name, is reported as a null tag
                // rather than skipped.
                case PdfContentStreamOperatorType.BeginMarkedContent:
                    {
                        PdfCosName name = null;
                        if (objectOperands.Count > 0)
                            name = objectOperands[0] as PdfCosName;

                        colorHeader.AnalyzeBeginMarkedContentOperator(name);
                        break;
                    }

                case PdfContentStreamOperatorType.EndMarkedContent:
                    {
                        colorHeader.AnalyzeEndMarkedContentOperator();
                        break;
                    }

                // The second operand is passed only when it is an inline dictionary; a
                // property-list name or any other object arrives as null.
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    {
                        PdfCosName tag = null;
                        if (objectOperands.Count > 0)
                            tag = objectOperands[0] as PdfCosName;

                        colorHeader.AnalyzeBeginMarkedContentPropertyListOperator(tag, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
                        break;
                    }

                case PdfContentStreamOperatorType.BeginText:
                    {
                        colorHeader.AnalyzeBeginTextOperator();
                        break;
                    }

                // Mirrors the marked-content begin case but without a matching end, so no nesting
                // is tracked from here.
                case PdfContentStreamOperatorType.DefineMarkedContent:
                    {
                        PdfCosName tag = null;
                        if (objectOperands.Count > 0)
                            tag = objectOperands[0] as PdfCosName;

                        colorHeader.AnalyzeDefineMarkedContentOperator(tag);
                        break;
                    }

                // Same operand handling as BeginMarkedContentPropertyList, reported to the define
                // variant.
                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    {
                        PdfCosName tag = null;
                        if (objectOperands.Count > 0)
                            tag = objectOperands[0] as PdfCosName;

                        colorHeader.AnalyzeDefineMarkedContentPropertyListOperator(tag, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
                        break;
                    }

                // Inline images take one of two routes. In extended mode the second parser has
                // already built the image visual object. Otherwise this parser reads the image
                // dictionary and data itself from its buffer.
                case PdfContentStreamOperatorType.BeginImage:
                    {
                        if (handlerHandle != null)
                        {
                            // Takes the image object produced for this operator and clears the
                            // list, so the next read of index 0 sees the next operator's object.
                            imageVisualObject = handlerHandle.AllocateWindow[0] as PdfImageVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                            // Reports the image's own COS stream together with the visual object.
                            colorHeader.AnalyzeBeginImageOperator(imageVisualObject.Image.CosStream, imageVisualObject);
                        }
                        else
                        {
                            // Pulls the inline image dictionary out of workBuffer via
                            // previousLog.RemoveStream with both integer arguments zero.
                            PdfCosDictionary imageDictionary = previousLog.RemoveStream(workBuffer, 0, 0);

                            PdfCosObject cosColorSpaceObject = imageDictionary[PdfNames.CS];

                            // Builds a visual image from the dictionary within the current
                            // container; the third argument is true and the fourth null.
                            PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, 
                                imageDictionary, true, null);

                            PdfCosObject cosColorSpaceObject2 = imageDictionary[PdfNames.ColorSpace];

                            // The buffer is sized to the image stream length, so WriteTo fills it
                            // exactly through the fixed-size MemoryStream.
                            byte[] imageData = new byte[image.ImageStream.Length];
                            var imageOutputStream = new System.IO.MemoryStream(imageData);
                            image.ImageStream.WriteTo(imageOutputStream);

                            // For image masks every byte is complemented in place. For example,
                            // 0x0F becomes 0xF0, which swaps which sample bits count as set.
                            if (image.IsImageMask)
                            {
                                for (int imageDataIndex = 0; imageDataIndex < imageData.Length; imageDataIndex++)
                                {
                                    imageData[imageDataIndex] = (byte)~imageData[imageDataIndex];
                                }
                            }

                            // The Filter entry is cleared before the dictionary is handed to the
                            // analysis, once the image data has been copied out through the image
                            // stream.
                            imageDictionary[PdfNames.Filter] = null;

                            // Without extended mode there is no visual object, so the analysis
                            // gets the dictionary and null.
                            colorHeader.AnalyzeBeginImageOperator(imageDictionary, null);
                        }

                        break;
                    }

                // Resolves the named XObject, then sends it down the image path or the form path
                // depending on a value read from the stream.
                case PdfContentStreamOperatorType.DisplayXObject:
                    {
                        PdfCosName name = null;
                        PdfCosStream xObjectStream = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            // A name that resolves to something other than a stream leaves
                            // xObjectStream null, which leads to the null branch below.
                            xObjectStream = (context as PdfContentStreamContainer).GetXObjectResource(name) as PdfCosStream;
                        }

                        if (xObjectStream != null)
                        {
                            // Compares the result of Change, called with the key
                            // ReferenceConverter.ShowStub(510) and no default, against
                            // ReferenceConverter.ShowStub(13389); equality selects the image path.
                            if (xObjectStream.Change(ReferenceConverter.ShowStub(510), null) == ReferenceConverter.ShowStub(13389))
                            {
                                // An image visual object is taken only in extended mode; otherwise
                                // the analysis receives null.
                                if (handlerHandle != null)
                                {
                                    imageVisualObject = handlerHandle.AllocateWindow[0] as PdfImageVisualObject;
                                    handlerHandle.AllocateWindow.Clear();
                                }
                                colorHeader.AnalyzeDisplayImageXObjectOperator(name, xObjectStream, imageVisualObject);
                            }
                            else
                            {
                                // Form XObjects are announced first and then passed with the
                                // ancestors set to colorHeader.ShowStub, so the analysis handles
                                // the form content after it has recorded the operator.
                                colorHeader.AnalyzeDisplayFormXObjectOperator(name, xObjectStream);
                                colorHeader.ShowStub(xObjectStream, ancestors);
                            }
                        }
                        else
                        {
                            // An unresolved XObject is still reported, through the image variant
                            // with a null stream, and AllocateWindow is not read on this path.
                            colorHeader.AnalyzeDisplayImageXObjectOperator(name, xObjectStream, imageVisualObject);
                        }
                        break;
                    }

                // Path-painting cases all follow the same order: take the path visual object at
                // index 0, clear the list, then report. The visual object is null when extended
                // mode is off.
                case PdfContentStreamOperatorType.FillOddEven:
                    {
                        if (handlerHandle != null)
                        {
                            pathVisualObject = handlerHandle.AllocateWindow[0] as PdfPathVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeFillOddEvenOperator(pathVisualObject);
                        break;
                    }

                // Glyph width operands sit at indices 1 and 2 because index 0 holds the operand
                // count.
                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    {
                        colorHeader.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                // The six operands are the width pair followed by the four bounding-box values,
                // read from indices 1 to 6.
                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    {
                        colorHeader.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(
                            doubleOperands[1],
                            doubleOperands[2],
                            doubleOperands[3],
                            doubleOperands[4],
                            doubleOperands[5],
                            doubleOperands[6]);
                        break;
                    }

                // Three components from indices 1 to 3; no range check is made here.
                case PdfContentStreamOperatorType.SetRgbFill:
                    {
                        colorHeader.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                        break;
                    }

                // Rectangle origin and size come from indices 1 to 4 in operand order.
                case PdfContentStreamOperatorType.Rectangle:
                    {
                        colorHeader.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                // The colour components vary in number with the colour space, so they are taken
                // through CopyCountedOperands rather than fixed indices.
                case PdfContentStreamOperatorType.SetFillColor:
                    {
                        double[] fillColorValues = CopyCountedOperands(doubleOperands);

                        colorHeader.AnalyzeSetFillColorOperator(fillColorValues);
                        break;
                    }

                // Numeric components and a pattern name may each be absent. A count of zero passes
                // null instead of an empty array, which lets the analysis tell "no components"
                // apart from "zero components".
                case PdfContentStreamOperatorType.SetFillColorN:
                    {
                        double[] fillColorValues = null;
                        if (doubleOperands[0] > 0.0)
                        {
                            fillColorValues = CopyCountedOperands(doubleOperands);
                        }

                        PdfCosName patternName = null;
                        PdfCosDictionary fillTilingPattern = null;
                        if (objectOperands.Count > 0)
                        {
                            patternName = objectOperands[0] as PdfCosName;
                            // The pattern is looked up by name in the container resources; a
                            // missing name or an unknown pattern leaves the dictionary null.
                            fillTilingPattern = (context as PdfContentStreamContainer).GetPatternResource(patternName);
                        }

                        // The colour operator is recorded before any pattern content is connected,
                        // so the analysis sees the operator before the pattern's own operators.
                        colorHeader.AnalyzeSetFillColorNOperator(fillColorValues, patternName);

                        if (fillTilingPattern != null)
                        {
                            // Resolved patterns are passed to ConnectPath with the same ancestors
                            // set that this call received.
                            colorHeader.ConnectPath(fillTilingPattern, ancestors);
                        }
                        break;
                    }

                // Stroke counterpart of SetFillColorN with identical handling: components when the
                // count is positive, a pattern name when present, then pattern content.
                case PdfContentStreamOperatorType.SetStrokeColorN:
                    {
                        double[] strokeColorValues = null;
                        if (doubleOperands[0] > 0.0)
                        {
                            strokeColorValues = CopyCountedOperands(doubleOperands);
                        }

                        PdfCosName patternName = null;
                        PdfCosDictionary strokeTilingPattern = null;
                        if (objectOperands.Count > 0)
                        {
                            patternName = objectOperands[0] as PdfCosName;
                            strokeTilingPattern = (context as PdfContentStreamContainer).GetPatternResource(patternName);
                        }

                        colorHeader.AnalyzeSetStrokeColorNOperator(strokeColorValues, patternName);

                        if (strokeTilingPattern != null)
                        {
                            colorHeader.ConnectPath(strokeTilingPattern, ancestors);
                        }
                        break;
                    }

                // The named resource is cast to PdfCosDictionaryContainer, so an entry of any
                // other type is reported as a null dictionary alongside its name.
                case PdfContentStreamOperatorType.SetGraphicsState:
                    {
                        PdfCosName state = null;
                        PdfCosDictionary gs = null;

                        if (objectOperands.Count > 0)
                        {
                            state = objectOperands[0] as PdfCosName;
                            gs = (context as PdfContentStreamContainer).GetGraphicsStateResource(state) as PdfCosDictionaryContainer;
                        }

                        colorHeader.AnalyzeSetGraphicsStateOperator(state, gs);

                        break;
                    }

                // The shading name and its resolved dictionary are reported together; either may
                // be null.
                case PdfContentStreamOperatorType.SetShading:
                    {
                        PdfCosName shading = null;
                        PdfCosDictionary dict = null;

                        if (objectOperands.Count > 0)
                        {
                            shading = objectOperands[0] as PdfCosName;
                            dict = (context as PdfContentStreamContainer).GetShadingResource(shading);
                        }

                        colorHeader.AnalyzeSetShadingOperator(shading, dict);

                        break;
                    }

                // Only the intent name is passed; nothing is resolved from resources.
                case PdfContentStreamOperatorType.SetRenderingIntent:
                    {
                        PdfCosName intent = null;

                        if (objectOperands.Count > 0)
                        {
                            intent = objectOperands[0] as PdfCosName;
                        }

                        colorHeader.AnalyzeSetRenderingIntentOperator(intent);

                        break;
                    }

                // Text object boundaries are reported as they appear, with no pairing check
                // against BeginText here.
                case PdfContentStreamOperatorType.EndText:
                    {
                        colorHeader.AnalyzeEndTextOperator();
                        break;
                    }


                // Compatibility section markers carry no operands and are reported only as
                // markers.
                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                    {
                        colorHeader.AnalyzeBeginCompatibilitySectionOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.EndCompatibilitySection:
                    {
                        colorHeader.AnalyzeEndCompatibilitySectionOperator();
                        break;
                    }

                // Closing the subpath is reported without operands; painting follows with a
                // separate operator.
                case PdfContentStreamOperatorType.CloseSubpath:
                    {
                        colorHeader.AnalyzeCloseSubpathOperator();
                        break;
                    }

                // Save and restore are reported one for one; any stack depth is tracked by the
                // analysis, not here.
                case PdfContentStreamOperatorType.SaveGraphicsState:
                    {
                        colorHeader.AnalyzeSaveGraphicsStateOperator();
                        break;
                    }

                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    {
                        colorHeader.AnalyzeRestoreGraphicsStateOperator();
                        break;
                    }

                // This operator has no operands, so the analysis relies on the leading recorded by
                // earlier text operators.
                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    {
                        colorHeader.AnalyzeMoveStartNextTextLineOperator();
                        break;
                    }

                // Uses the same take-and-clear step as the other path painters before reporting.
                case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
                    {
                        if (handlerHandle != null)
                        {
                            pathVisualObject = handlerHandle.AllocateWindow[0] as PdfPathVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeCloseFillNonZeroStrokeOperator(pathVisualObject);

                        break;
                    }

                case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
                    {
                        if (handlerHandle != null)
                        {
                            pathVisualObject = handlerHandle.AllocateWindow[0] as PdfPathVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeCloseFillEvenOddStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.FillNonZeroStroke:
                    {
                        if (handlerHandle != null)
                        {
                            pathVisualObject = handlerHandle.AllocateWindow[0] as PdfPathVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeFillNonZeroStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.FillEvenOddStroke:
                    {
                        if (handlerHandle != null)
                        {
                            pathVisualObject = handlerHandle.AllocateWindow[0] as PdfPathVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeFillEvenOddStrokeOperator(pathVisualObject);
                        break;
                    }

                // FillNonZero and FillNonZero2 are reported through separate Analyze methods even
                // though their handling here is the same.
                case PdfContentStreamOperatorType.FillNonZero:
                    {
                        if (handlerHandle != null)
                        {
                            pathVisualObject = handlerHandle.AllocateWindow[0] as PdfPathVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeFillNonZeroOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.FillNonZero2:
                    {
                        if (handlerHandle != null)
                        {
                            pathVisualObject = handlerHandle.AllocateWindow[0] as PdfPathVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeFillNonZero2Operator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.Stroke:
                    {
                        if (handlerHandle != null)
                        {
                            pathVisualObject = handlerHandle.AllocateWindow[0] as PdfPathVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeStrokeOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.CloseStroke:
                    {
                        if (handlerHandle != null)
                        {
                            pathVisualObject = handlerHandle.AllocateWindow[0] as PdfPathVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeCloseStrokeOperator(pathVisualObject);
                        break;
                    }

                // Ending a path without painting still consumes the path visual object, so the
                // next painting operator does not pick up a stale entry.
                case PdfContentStreamOperatorType.EndPath:
                    {
                        if (handlerHandle != null)
                        {
                            pathVisualObject = handlerHandle.AllocateWindow[0] as PdfPathVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeEndPathOperator(pathVisualObject);
                        break;
                    }

                // Clipping operators also consume a path visual object, the same way painting
                // operators do.
                case PdfContentStreamOperatorType.SetClipNonZero:
                    {
                        if (handlerHandle != null)
                        {
                            pathVisualObject = handlerHandle.AllocateWindow[0] as PdfPathVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeSetClipNonZeroOperator(pathVisualObject);
                        break;
                    }

                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    {
                        if (handlerHandle != null)
                        {
                            pathVisualObject = handlerHandle.AllocateWindow[0] as PdfPathVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeSetClipEvenOddOperator(pathVisualObject);
                        break;
                    }

                // The six matrix entries are read from indices 1 to 6 in operand order.
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    {
                        colorHeader.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2],
                            doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;
                    }

                // Single-operand numeric cases from here on read only index 1.
                case PdfContentStreamOperatorType.SetGrayFill:
                    {
                        colorHeader.AnalyzeSetGrayFillOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetGrayStroke:
                    {
                        colorHeader.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetRgbStroke:
                    {
                        colorHeader.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetCmykFill:
                    {
                        colorHeader.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetCmykStroke:
                    {
                        colorHeader.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetMiterLimit:
                    {
                        colorHeader.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    {
                        colorHeader.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
                        break;
                    }

                // Line join, line cap and text rendering mode are truncated to int by the cast, so
                // 2.7 is reported as 2.
                case PdfContentStreamOperatorType.SetLineJoin:
                    {
                        colorHeader.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetLineCap:
                    {
                        colorHeader.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetLineWidth:
                    {
                        colorHeader.AnalyzeSetLineWidthOperator(doubleOperands[1]);
                        break;
                    }

                // The dash array arrives as an object operand and the phase as the single numeric
                // operand. A missing array is passed as null, otherwise it is converted with
                // SelectNetwork.
                case PdfContentStreamOperatorType.SetLineDashPattern:
                    {
                        PdfCosArray cosArray = null;
                        if (objectOperands.Count > 0)
                            cosArray = objectOperands[0] as PdfCosArray;

                        colorHeader.AnalyzeSetLineDashPatternOperator(cosArray != null ? cosArray.SelectNetwork() : null, doubleOperands[1]);
                        break;
                    }

                // Coordinates come from indices 1 and 2.
                case PdfContentStreamOperatorType.MoveTo:
                    {
                        colorHeader.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                case PdfContentStreamOperatorType.LineTo:
                    {
                        colorHeader.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                // CCurveTo has two control points and an end point, so six values; YCurveTo and
                // VCurveTo below have four.
                case PdfContentStreamOperatorType.CCurveTo:
                    {
                        colorHeader.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;
                    }

                case PdfContentStreamOperatorType.YCurveTo:
                    {
                        colorHeader.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                case PdfContentStreamOperatorType.VCurveTo:
                    {
                        colorHeader.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;
                    }

                // Stroke counterpart of SetFillColor; the component count comes from index 0.
                case PdfContentStreamOperatorType.SetStrokeColor:
                    {
                        double[] colorValues = CopyCountedOperands(doubleOperands);
                        colorHeader.AnalyzeSetStrokeColorOperator(colorValues);
                        break;
                    }

                // When the name is not a colour-space resource, the name itself is used, so device
                // colour-space names that never appear in the resources still reach
                // CreateFromCosColorSpace.
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    {
                        PdfCosName colorSpace = null;
                        PdfCosObject colorSpaceValue = null;
                        if (objectOperands.Count > 0)
                        {
                            colorSpace = objectOperands[0] as PdfCosName;
                            colorSpaceValue = (context as PdfContentStreamContainer).GetColorSpaceResource(colorSpace);
                            if (colorSpaceValue == null)
                                colorSpaceValue = colorSpace;
                        }

                        // With no operand both values stay null, and CreateFromCosColorSpace
                        // receives null.
                        colorHeader.AnalyzeSetFillColorSpaceOperator(colorSpace, PdfColorSpace.CreateFromCosColorSpace(colorSpaceValue));

                        break;
                    }

                // Same resolution and fallback as SetFillColorSpace, reported to the stroke
                // variant.
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    {
                        PdfCosName colorSpace = null;
                        PdfCosObject colorSpaceValue = null;
                        if (objectOperands.Count > 0)
                        {
                            colorSpace = objectOperands[0] as PdfCosName;
                            colorSpaceValue = (context as PdfContentStreamContainer).GetColorSpaceResource(colorSpace);

                            if (colorSpaceValue == null)
                                colorSpaceValue = colorSpace;
                        }

                        colorHeader.AnalyzeSetStrokeColorSpaceOperator(colorSpace, PdfColorSpace.CreateFromCosColorSpace(colorSpaceValue));

                        break;
                    }

                // Text state values from here on are single numbers taken from index 1.
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    {
                        colorHeader.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetWordSpacing:
                    {
                        colorHeader.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    {
                        colorHeader.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextRise:
                    {
                        colorHeader.AnalyzeSetTextRiseOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextLeading:
                    {
                        colorHeader.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextRendering:
                    {
                        colorHeader.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
                        break;
                    }

                // The offset pair is read from indices 1 and 2; the SetLeading variant below reads
                // the same positions.
                case PdfContentStreamOperatorType.MoveTextPosition:
                    {
                        colorHeader.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    {
                        colorHeader.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                        break;
                    }

                case PdfContentStreamOperatorType.SetTextMatrix:
                    {
                        colorHeader.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;
                    }

                // The font name is resolved to its dictionary through the resources. A missing
                // size operand, shown by a count of zero, gives a size of 0 rather than reading
                // index 1.
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    {
                        PdfCosName font = null;
                        PdfCosDictionary fontObject = null;
                        if (objectOperands.Count > 0)
                        {
                            font = objectOperands[0] as PdfCosName;
                            fontObject = (context as PdfContentStreamContainer).GetFontResource(font);
                        }

                        double fontSize = 0d;
                        if (doubleOperands[0] > 0)
                            fontSize = doubleOperands[1];

                        colorHeader.AnalyzeSetTextFontAndSizeOperator(font, fontSize, fontObject);

                        break;
                    }

                // The string operand is taken before the text visual object, and both are reported
                // together; a non-string operand arrives as null.
                case PdfContentStreamOperatorType.ShowText:
                    {
                        PdfCosString text = null;
                        if (objectOperands.Count > 0)
                            text = objectOperands[0] as PdfCosString;

                        if (handlerHandle != null)
                        {
                            textVisualObject = handlerHandle.AllocateWindow[0] as PdfTextVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeShowTextOperator(text, textVisualObject);

                        break;
                    }

                // The array form takes a PdfCosArray instead of a string; anything else becomes
                // null.
                case PdfContentStreamOperatorType.ShowText2:
                    {
                        PdfCosArray array = null;
                        if (objectOperands.Count > 0)
                            array = objectOperands[0] as PdfCosArray;
                        if (handlerHandle != null)
                        {
                            textVisualObject = handlerHandle.AllocateWindow[0] as PdfTextVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeShowText2Operator(array, textVisualObject);

                        break;
                    }

                // Same string and visual object handling as ShowText, reported through the third
                // variant.
                case PdfContentStreamOperatorType.ShowText3:
                    {
                        PdfCosString text = null;
                        if (objectOperands.Count > 0)
                            text = objectOperands[0] as PdfCosString;
                        if (handlerHandle != null)
                        {
                            textVisualObject = handlerHandle.AllocateWindow[0] as PdfTextVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeShowText3Operator(text, textVisualObject);

                        break;
                    }

                // Besides the string, this variant forwards two numbers from indices 1 and 2, read
                // before the string is reported.
                case PdfContentStreamOperatorType.ShowText4:
                    {
                        PdfCosString text = null;
                        if (objectOperands.Count > 0)
                            text = objectOperands[0] as PdfCosString;
                        if (handlerHandle != null)
                        {
                            textVisualObject = handlerHandle.AllocateWindow[0] as PdfTextVisualObject;
                            handlerHandle.AllocateWindow.Clear();
                        }
                        colorHeader.AnalyzeShowText4Operator(text, doubleOperands[1], doubleOperands[2], textVisualObject);

                        break;
                    }
            }
        }
    }
}
