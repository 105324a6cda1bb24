/*
 * Turns each content-stream operator reported by the base parser into one call on a
 * PdfPageContentAnalysis. Numeric operands arrive in a double array whose slot 0 holds the count,
 * and operands start at slot 1. Object operands arrive in a list and are cast to the expected COS
 * type, or passed as null. Named resources such as fonts, color spaces, patterns, shadings,
 * graphics states and XObjects are looked up through the base class's context container. When
 * extended operator information is enabled, a NetworkType sees every operator first and leaves
 * visual objects in its DisableServer list; the path, text and image cases take the first entry
 * and clear the list. Pattern and form XObject cases then pass the ancestors set on for further
 * resolution.
 */
namespace MivaFen.Xamarin.Android
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Content;
    using MivaFen.Content.Analyzers;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    /// <summary>
    /// Holds two collaborators for its whole lifetime: the analysis that receives every operator,
    /// and an optional NetworkType that pre-processes operators to produce visual objects. Both are
    /// fixed in the constructor.
    /// </summary>
    internal class BuilderSerializer : PdfContentParser
    {
        /// <summary>
        /// Created only when the analysis enables extended operator information, and null
        /// otherwise. Every case that hands a visual object to the analyzer checks it for null and
        /// passes null when it is absent.
        /// </summary>
        private NetworkType uriToken;

        /// <summary>
        /// Receives exactly one Analyze call, or in some cases an extra resolve call, for each
        /// operator handled by the switch below. Operators with no case are still forwarded to
        /// uriToken but produce no call here.
        /// </summary>
        private PdfPageContentAnalysis timerEnabled;

        /// <summary>
        /// The container and the raw stream bytes go to the base parser. If extended information is
        /// requested, the same container and bytes are also given to a second processor, so both
        /// walk the same content.
        /// </summary>
        internal BuilderSerializer(PdfContentStreamContainer currentWindow, PdfPageContentAnalysis managerLength, byte[] currentMessage) : base(currentWindow, currentMessage)
        {
            timerEnabled = managerLength;
            if (managerLength.EnableExtendedOperatorInformation)
            {
                // The DeviceSite built next becomes this processor's context. Its ProcessXmlFile
                // takes the container's own ContentStreamContainer, so the secondary processor
                // reads resources from the same place as this parser.
                uriToken = new NetworkType(currentWindow, -1, currentMessage);
                DeviceSite deviceSite = new DeviceSite(null);
                deviceSite.ProcessXmlFile = currentWindow.ContentStreamContainer;
                deviceSite.OpenContext = false;
                deviceSite.ListPartition = true;
                // This assignment happens inside the constructor, before any operator is handled.
                // Every later read of uriToken.DisableServer therefore comes from a processor that
                // is already configured.
                uriToken.Context = deviceSite;
            }
        }

        /// <summary>
        /// Returns a new array holding the operands after the count slot. Slot 0 is read as the
        /// declared count, and it is clamped so the copy never runs past the input. For example,
        /// [3, 0.1, 0.2, 0.3] gives [0.1, 0.2, 0.3], and [5, 1, 2] gives [1, 2] because only two
        /// values follow the count.
        /// </summary>
        private static double[] CopyCountedOperands(double[] doubleOperands)
        {
            double declared = doubleOperands[0];
            int available = doubleOperands.Length - 1;
            // A zero or negative count gives an empty array rather than a negative length. A
            // fractional count is truncated by the int cast: 2.7 with three values available gives
            // 2 operands.
            int count = declared > 0 ? (int)Math.Min(declared, available) : 0;
            double[] operands = new double[count];
            // Copying starts at source index 1, which skips the count slot. The result is a fresh
            // array, so the caller's operand buffer is left unchanged.
            Array.Copy(doubleOperands, 1, operands, 0, count);
            return operands;
        }

        /// <summary>
        /// Dispatches one operator. Most numeric cases read fixed slots starting at 1, so they rely
        /// on the parser having supplied at least that many operands. Object operands are optional
        /// in most cases: a missing or wrongly typed operand becomes null through the count check
        /// and the "as" cast. The ancestors set is not changed here; it is only passed on to
        /// uriToken and to the pattern and form resolution calls.
        /// </summary>
        public override void HandleOperator(MivaFen.Graphics.Operators.PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Forwarding comes before the switch because the path, text and image cases below read
            // DisableServer[0]. That entry is filled by this forwarded call for the same operator,
            // so reversing the order would read results from the wrong operator.
            if (uriToken != null)
            {
                uriToken.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
            }
            // At most one of these three is set per call, depending on which case runs. Each stays
            // null when uriToken is absent or the case does not produce a visual object.
            PdfPathVisualObject pathQueueEnabled = null;
            PdfTextVisualObject menuListItem = null;
            PdfImageVisualObject imageVisualObjectOperator = null;
            switch (operatorType)
            {
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginText:
                    timerEnabled.AnalyzeBeginTextOperator();
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.EndText:
                    timerEnabled.AnalyzeEndTextOperator();
                    break;

                // Both operands are optional. The tag name comes from slot 0 and the property
                // dictionary from slot 1, and either one is null when the list is too short or the
                // item is of another type. An inline dictionary is passed directly; a named
                // property resource is not looked up here.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    PdfCosName currentMessage = null;
                    if (objectOperands.Count > 0)
                    {
                        currentMessage = objectOperands[0] as PdfCosName;
                    }
                    timerEnabled.AnalyzeBeginMarkedContentPropertyListOperator(currentMessage, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContent:
                    PdfCosName masterFingerprint = null;
                    if (objectOperands.Count > 0)
                    {
                        masterFingerprint = objectOperands[0] as PdfCosName;
                    }
                    timerEnabled.AnalyzeBeginMarkedContentOperator(masterFingerprint);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.EndMarkedContent:
                    timerEnabled.AnalyzeEndMarkedContentOperator();
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginCompatibilitySection:
                    timerEnabled.AnalyzeBeginCompatibilitySectionOperator();
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.EndCompatibilitySection:
                    timerEnabled.AnalyzeEndCompatibilitySectionOperator();
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CloseSubpath:
                    timerEnabled.AnalyzeCloseSubpathOperator();
                    break;

                // Every path-painting and clipping case from here down to SetClipEvenOdd uses the
                // same pattern. It takes the path object that uriToken built for this operator,
                // clears the list, and passes the object to the matching Analyze method, or passes
                // null without uriToken.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillOddEven:
                    {
                        if (uriToken != null)
                        {
                            // If the first entry is not a PdfPathVisualObject, the "as" cast
                            // yields null rather than throwing. The analyzer then gets null just
                            // as it would without extended information.
                            pathQueueEnabled = uriToken.DisableServer[0] as PdfPathVisualObject;
                            // Clearing after each take keeps DisableServer holding at most the
                            // objects from the current operator. Without it, a later case would
                            // read a stale object from an earlier painting operator at index 0.
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeFillOddEvenOperator(pathQueueEnabled);
                    }
                    break;

                // Numeric cases read fixed slots starting at 1, because slot 0 holds the operand
                // count. This is the same layout that CopyCountedOperands and the font size check
                // rely on, so the glyph width here comes from slots 1 and 2.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetType3GlyphWidth:
                    timerEnabled.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    timerEnabled.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SaveGraphicsState:
                    timerEnabled.AnalyzeSaveGraphicsStateOperator();
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.RestoreGraphicsState:
                    timerEnabled.AnalyzeRestoreGraphicsStateOperator();
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveStartNextTextLine:
                    timerEnabled.AnalyzeMoveStartNextTextLineOperator();
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetRgbFill:
                    timerEnabled.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Rectangle:
                    timerEnabled.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                // Same take-and-clear pattern as FillOddEven. Only the Analyze method that
                // receives the path differs.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CloseFillNonZeroStroke:
                    {
                        if (uriToken != null)
                        {
                            pathQueueEnabled = uriToken.DisableServer[0] as PdfPathVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeCloseFillNonZeroStrokeOperator(pathQueueEnabled);
                    }
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CloseFillEvenOddStroke:
                    {
                        if (uriToken != null)
                        {
                            pathQueueEnabled = uriToken.DisableServer[0] as PdfPathVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeCloseFillEvenOddStrokeOperator(pathQueueEnabled);
                    }
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillNonZeroStroke:
                    {
                        if (uriToken != null)
                        {
                            pathQueueEnabled = uriToken.DisableServer[0] as PdfPathVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeFillNonZeroStrokeOperator(pathQueueEnabled);
                    }
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillEvenOddStroke:
                    {
                        if (uriToken != null)
                        {
                            pathQueueEnabled = uriToken.DisableServer[0] as PdfPathVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeFillEvenOddStrokeOperator(pathQueueEnabled);
                    }
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillNonZero:
                    {
                        if (uriToken != null)
                        {
                            pathQueueEnabled = uriToken.DisableServer[0] as PdfPathVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeFillNonZeroOperator(pathQueueEnabled);
                    }
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillNonZero2:
                    {
                        if (uriToken != null)
                        {
                            pathQueueEnabled = uriToken.DisableServer[0] as PdfPathVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeFillNonZero2Operator(pathQueueEnabled);
                    }
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Stroke:
                    {
                        if (uriToken != null)
                        {
                            pathQueueEnabled = uriToken.DisableServer[0] as PdfPathVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeStrokeOperator(pathQueueEnabled);
                    }
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CloseStroke:
                    {
                        if (uriToken != null)
                        {
                            pathQueueEnabled = uriToken.DisableServer[0] as PdfPathVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeCloseStrokeOperator(pathQueueEnabled);
                    }
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.EndPath:
                    {
                        if (uriToken != null)
                        {
                            pathQueueEnabled = uriToken.DisableServer[0] as PdfPathVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeEndPathOperator(pathQueueEnabled);
                    }
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetClipNonZero:
                    {
                        if (uriToken != null)
                        {
                            pathQueueEnabled = uriToken.DisableServer[0] as PdfPathVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeSetClipNonZeroOperator(pathQueueEnabled);
                    }
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetClipEvenOdd:
                    {
                        if (uriToken != null)
                        {
                            pathQueueEnabled = uriToken.DisableServer[0] as PdfPathVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeSetClipEvenOddOperator(pathQueueEnabled);
                    }
                    break;

                // The six matrix values are passed in slot order 1 through 6, and the order must
                // be kept when the call changes.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ConcatenateMatrix:
                    timerEnabled.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetGrayFill:
                    timerEnabled.AnalyzeSetGrayFillOperator(doubleOperands[1]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetGrayStroke:
                    timerEnabled.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetRgbStroke:
                    timerEnabled.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetCmykFill:
                    timerEnabled.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetCmykStroke:
                    timerEnabled.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetMiterLimit:
                    timerEnabled.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFlatnessTolerance:
                    timerEnabled.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
                    break;

                // The int cast truncates toward zero, so an operand of 1.9 is passed as 1 and -0.5
                // as 0. The analyzer receives only integer join, cap or rendering values.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineJoin:
                    timerEnabled.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineCap:
                    timerEnabled.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineWidth:
                    timerEnabled.AnalyzeSetLineWidthOperator(doubleOperands[1]);
                    break;

                // The dash array is optional. If slot 0 of the object list is missing or not a
                // PdfCosArray, null is passed as the pattern. The phase is still read from numeric
                // slot 1.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineDashPattern:
                    {
                        PdfCosArray referenceLog = null;
                        if (objectOperands.Count > 0)
                        {
                            referenceLog = objectOperands[0] as PdfCosArray;
                        }
                        // SplitComponent runs only on a real array, so a missing dash array never
                        // reaches it.
                        double[] dashPattern = referenceLog != null ? referenceLog.SplitComponent() : null;
                        timerEnabled.AnalyzeSetLineDashPatternOperator(dashPattern, doubleOperands[1]);
                    }
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveTo:
                    timerEnabled.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.LineTo:
                    timerEnabled.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CCurveTo:
                    timerEnabled.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.YCurveTo:
                    timerEnabled.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.VCurveTo:
                    timerEnabled.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;

                // Colour components vary in number with the colour space, so they are copied
                // according to the declared count instead of fixed slots. A count of zero passes
                // an empty array, not null.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColor:
                    {
                        double[] fillColorOperands = CopyCountedOperands(doubleOperands);
                        timerEnabled.AnalyzeSetFillColorOperator(fillColorOperands);
                    }
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColor:
                    {
                        double[] doubleOperands5 = CopyCountedOperands(doubleOperands);
                        timerEnabled.AnalyzeSetStrokeColorOperator(doubleOperands5);
                    }
                    break;

                // The name is resolved through the context container's colour space resources. If
                // no operand is present, both name and resource stay null, and null is what
                // CreateFromCosColorSpace receives.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColorSpace:
                    {
                        PdfCosName name = null;
                        PdfCosObject colorSpaceResource = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            PdfContentStreamContainer currentWindow = context as PdfContentStreamContainer;
                            colorSpaceResource = currentWindow.GetColorSpaceResource(name);
                            // When the resources have no entry for the name, the name object
                            // itself is used as the colour space. For example, a bare device
                            // colour space name that is not listed in the resources still reaches
                            // CreateFromCosColorSpace.
                            if (colorSpaceResource == null)
                            {
                                colorSpaceResource = name;
                            }
                        }
                        timerEnabled.AnalyzeSetFillColorSpaceOperator(name, MivaFen.Graphics.PdfColorSpace.CreateFromCosColorSpace(colorSpaceResource));
                    }
                    break;

                // Mirrors the fill colour space case, including the fallback to the name itself.
                // The result goes to the stroke analyzer instead.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColorSpace:
                    {
                        PdfCosName name2 = null;
                        PdfCosObject colorSpaceResource2 = null;
                        if (objectOperands.Count > 0)
                        {
                            name2 = objectOperands[0] as PdfCosName;
                            PdfContentStreamContainer managerWeakref = context as PdfContentStreamContainer;
                            colorSpaceResource2 = managerWeakref.GetColorSpaceResource(name2);
                            if (colorSpaceResource2 == null)
                            {
                                colorSpaceResource2 = name2;
                            }
                        }
                        timerEnabled.AnalyzeSetStrokeColorSpaceOperator(name2, MivaFen.Graphics.PdfColorSpace.CreateFromCosColorSpace(colorSpaceResource2));
                    }
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetCharacterSpacing:
                    timerEnabled.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetWordSpacing:
                    timerEnabled.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    timerEnabled.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextRise:
                    timerEnabled.AnalyzeSetTextRiseOperator(doubleOperands[1]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextLeading:
                    timerEnabled.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextRendering:
                    timerEnabled.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveTextPosition:
                    timerEnabled.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    timerEnabled.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextMatrix:
                    timerEnabled.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;

                // The font dictionary is looked up by name in the context container's font
                // resources. It is null when there is no name operand, and whatever the lookup
                // returns otherwise is passed through unchecked.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextFontAndSize:
                    {
                        PdfCosName pdfCosName = null;
                        PdfCosDictionary fontResource = null;
                        if (objectOperands.Count > 0)
                        {
                            pdfCosName = objectOperands[0] as PdfCosName;
                            PdfContentStreamContainer serializer = context as PdfContentStreamContainer;
                            fontResource = serializer.GetFontResource(pdfCosName);
                        }
                        double size = 0;
                        // The size is taken only when the count slot is positive; otherwise 0 is
                        // passed. For example, [1, 12] gives size 12, while [0] gives size 0
                        // without reading slot 1.
                        if (doubleOperands[0] > 0)
                        {
                            size = doubleOperands[1];
                        }
                        timerEnabled.AnalyzeSetTextFontAndSizeOperator(pdfCosName, size, fontResource);
                    }
                    break;

                // Each of the four text-showing cases reads its string or array operand
                // optionally. When uriToken is present, each takes the first DisableServer entry
                // as a PdfTextVisualObject and clears the list, like the path cases.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText:
                    {
                        PdfCosString text = null;
                        if (objectOperands.Count > 0)
                        {
                            text = objectOperands[0] as PdfCosString;
                        }
                        if (uriToken != null)
                        {
                            menuListItem = uriToken.DisableServer[0] as PdfTextVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeShowTextOperator(text, menuListItem);
                        break;
                    }

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText2:
                    {
                        // Only this variant expects an array operand, which can mix strings and
                        // numbers. A plain string in slot 0 becomes null through the cast.
                        PdfCosArray anchorEnabled = null;
                        if (objectOperands.Count > 0)
                        {
                            anchorEnabled = objectOperands[0] as PdfCosArray;
                        }
                        if (uriToken != null)
                        {
                            menuListItem = uriToken.DisableServer[0] as PdfTextVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeShowText2Operator(anchorEnabled, menuListItem);
                        break;
                    }

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText3:
                    {
                        PdfCosString managerEware = null;
                        if (objectOperands.Count > 0)
                        {
                            managerEware = objectOperands[0] as PdfCosString;
                        }
                        if (uriToken != null)
                        {
                            menuListItem = uriToken.DisableServer[0] as PdfTextVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        timerEnabled.AnalyzeShowText3Operator(managerEware, menuListItem);
                        break;
                    }

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText4:
                    {
                        PdfCosString menuEnabled = null;
                        if (objectOperands.Count > 0)
                        {
                            menuEnabled = objectOperands[0] as PdfCosString;
                        }
                        if (uriToken != null)
                        {
                            menuListItem = uriToken.DisableServer[0] as PdfTextVisualObject;
                            uriToken.DisableServer.Clear();
                        }
                        // This variant also passes numeric slots 1 and 2 next to the string. It
                        // therefore depends on two numeric operands being present, unlike the
                        // other three text cases.
                        timerEnabled.AnalyzeShowText4Operator(menuEnabled, doubleOperands[1], doubleOperands[2], menuListItem);
                        break;
                    }

                // Components are copied only when the count slot is positive. With a count of zero
                // the analyzer receives null rather than an empty array, which differs from the
                // SetFillColor case. A pattern name in the object operands is looked up in the
                // pattern resources.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColorN:
                    {
                        double[] doubleOperands3 = null;
                        if (doubleOperands[0] > 0)
                        {
                            doubleOperands3 = CopyCountedOperands(doubleOperands);
                        }
                        PdfCosName patternName = null;
                        PdfCosDictionary patternResource = null;
                        if (objectOperands.Count > 0)
                        {
                            patternName = objectOperands[0] as PdfCosName;
                            PdfContentStreamContainer managerNotifier = context as PdfContentStreamContainer;
                            patternResource = managerNotifier.GetPatternResource(patternName);
                        }
                        timerEnabled.AnalyzeSetFillColorNOperator(doubleOperands3, patternName);
                        // The operator is analysed first, and only then is a found pattern
                        // resolved with the ancestors set. The analyzer has therefore recorded the
                        // colour change before any content inside the pattern is processed.
                        // Nothing is resolved when the name is missing or unknown.
                        if (patternResource != null)
                        {
                            timerEnabled.ResolvePage(patternResource, ancestors);
                        }
                        break;
                    }

                // Same flow as SetFillColorN, but for stroking. It uses null components on a zero
                // count, an optional pattern lookup, then resolution after the Analyze call.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColorN:
                    {
                        double[] doubleOperands4 = null;
                        if (doubleOperands[0] > 0)
                        {
                            doubleOperands4 = CopyCountedOperands(doubleOperands);
                        }
                        PdfCosName pattern = null;
                        PdfCosDictionary menuResource = null;
                        if (objectOperands.Count > 0)
                        {
                            pattern = objectOperands[0] as PdfCosName;
                            PdfContentStreamContainer currentReference = context as PdfContentStreamContainer;
                            menuResource = currentReference.GetPatternResource(pattern);
                        }
                        timerEnabled.AnalyzeSetStrokeColorNOperator(doubleOperands4, pattern);
                        if (menuResource != null)
                        {
                            timerEnabled.ResolvePage(menuResource, ancestors);
                        }
                        break;
                    }

                // The graphics state resource must be a PdfCosDictionaryContainer. Any other type
                // returned by the lookup reaches the analyzer as null, while the name is still
                // passed.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetGraphicsState:
                    {
                        PdfCosName uriName = null;
                        PdfCosDictionaryContainer graphicsStateResource = null;
                        if (objectOperands.Count > 0)
                        {
                            uriName = objectOperands[0] as PdfCosName;
                            PdfContentStreamContainer processXmlFile = context as PdfContentStreamContainer;
                            graphicsStateResource = processXmlFile.GetGraphicsStateResource(uriName) as PdfCosDictionaryContainer;
                        }
                        timerEnabled.AnalyzeSetGraphicsStateOperator(uriName, graphicsStateResource);
                        break;
                    }

                // The shading dictionary is looked up by name, and both name and dictionary are
                // null when no operand is present. Unlike patterns, a shading is only handed to
                // the analyzer and is not resolved with the ancestors set.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetShading:
                    {
                        PdfCosName menuName = null;
                        PdfCosDictionary pdfCosDictionary = null;
                        if (objectOperands.Count > 0)
                        {
                            menuName = objectOperands[0] as PdfCosName;
                            PdfContentStreamContainer managerEnabled = context as PdfContentStreamContainer;
                            pdfCosDictionary = managerEnabled.GetShadingResource(menuName);
                        }
                        timerEnabled.AnalyzeSetShadingOperator(menuName, pdfCosDictionary);
                        break;
                    }

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetRenderingIntent:
                    {
                        PdfCosName renderingIntent = null;
                        if (objectOperands.Count > 0)
                        {
                            renderingIntent = objectOperands[0] as PdfCosName;
                        }
                        timerEnabled.AnalyzeSetRenderingIntentOperator(renderingIntent);
                        break;
                    }

                // Follows the same optional-operand rules as BeginMarkedContentPropertyList. The
                // name comes from slot 0 and the dictionary from slot 1, each null when absent or
                // of another type.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    {
                        PdfCosName parametersResource2 = null;
                        if (objectOperands.Count > 0)
                        {
                            parametersResource2 = objectOperands[0] as PdfCosName;
                        }
                        timerEnabled.AnalyzeDefineMarkedContentPropertyListOperator(parametersResource2, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
                        break;
                    }

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.DefineMarkedContent:
                    {
                        PdfCosName editorCreate = null;
                        if (objectOperands.Count > 0)
                        {
                            editorCreate = objectOperands[0] as PdfCosName;
                        }
                        timerEnabled.AnalyzeDefineMarkedContentOperator(editorCreate);
                        break;
                    }

                // Inline images take one of two routes. With uriToken, the image visual object it
                // produced supplies the COS stream. Without it, the inline dictionary is parsed
                // here and the analyzer receives that dictionary with no visual object.
                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginImage:
                    if (uriToken != null)
                    {
                        imageVisualObjectOperator = uriToken.DisableServer[0] as PdfImageVisualObject;
                        uriToken.DisableServer.Clear();
                        // The image object is dereferenced directly, so this route depends on the
                        // first DisableServer entry being a PdfImageVisualObject that has an
                        // Image.
                        timerEnabled.AnalyzeBeginImageOperator(imageVisualObjectOperator.Image.CosStream, imageVisualObjectOperator);
                    }
                    else
                    {
                        PdfCosDictionary pdfCosDictionary2 = urlEnabled.ToggleView(BuilderSerializer.workBuffer, 0L, 0);
                        PdfCosName colorSpace = pdfCosDictionary2[PdfNames.CS] as PdfCosName;
                        // HandleInlineImage runs before the Filter entry is changed below, so it
                        // builds the image from the dictionary with its original filter still in
                        // place.
                        PdfVisualImage inlineImage = HandleInlineImage(context as PdfContentStreamContainer, pdfCosDictionary2, true, null);
                        PdfCosObject imageColorSpace = pdfCosDictionary2[PdfNames.ColorSpace];
                        // The buffer is sized to the stream's length, and the MemoryStream over it
                        // has that fixed capacity, so WriteTo fills it exactly.
                        byte[] uri = new byte[inlineImage.ImageStream.Length];
                        MemoryStream disableQueue = new MemoryStream(uri);
                        inlineImage.ImageStream.WriteTo(disableQueue);
                        if (inlineImage.IsImageMask)
                        {
                            // For image masks every byte is bitwise complemented, for example 0x00
                            // becomes 0xFF and 0x0F becomes 0xF0.
                            for (int i = 0; i < uri.Length; i++)
                            {
                                uri[i] = (byte)(~uri[i]);
                            }
                        }
                        // This change to the dictionary happens after the image has been built and
                        // before the dictionary is handed to the analyzer. The analyzer sees the
                        // dictionary with Filter set to null.
                        pdfCosDictionary2[PdfNames.Filter] = null;
                        timerEnabled.AnalyzeBeginImageOperator(pdfCosDictionary2, null);
                    }
                    break;

                case MivaFen.Graphics.Operators.PdfContentStreamOperatorType.DisplayXObject:
                    {
                        string subtype = null;
                        // Unlike the other cases, slot 0 is read without a count check. This
                        // operator therefore requires at least one object operand.
                        PdfCosName xObjectName = objectOperands[0] as PdfCosName;
                        PdfContentStreamContainer managerLine = context as PdfContentStreamContainer;
                        // A resource that is missing or is not a PdfCosStream leaves cosXObject
                        // null, which sends control to the final else branch.
                        PdfCosStream cosXObject = managerLine.GetXObjectResource(xObjectName) as PdfCosStream;
                        if (cosXObject != null)
                        {
                            // The subtype is read from the stream dictionary with the key given by
                            // the symbol, and null is the default. A stream without that entry
                            // gives null, which fails the comparison below and so takes the form
                            // branch.
                            subtype = cosXObject.CleanAssembly(ReferenceFactory.SelectSymbol(439), null);
                            // The string == operator compares values, not references. When the
                            // subtype matches, the image visual object is taken from uriToken (if
                            // present) and cleared, like the path and text cases.
                            if (subtype == ReferenceFactory.SelectSymbol(12840))
                            {
                                if (uriToken != null)
                                {
                                    imageVisualObjectOperator = uriToken.DisableServer[0] as PdfImageVisualObject;
                                    uriToken.DisableServer.Clear();
                                }
                                timerEnabled.AnalyzeDisplayImageXObjectOperator(xObjectName, cosXObject, imageVisualObjectOperator);
                            }
                            else
                            {
                                // Otherwise the XObject is reported as a form first, and then
                                // resolved with the ancestors set, so content nested inside the
                                // form is handled after its display operator is recorded.
                                timerEnabled.AnalyzeDisplayFormXObjectOperator(xObjectName, cosXObject);
                                timerEnabled.SelectSymbol(cosXObject, ancestors);
                            }
                        }
                        else
                        {
                            // An unresolved name is still reported through the image method. It
                            // passes a null stream and a null visual object, since
                            // imageVisualObjectOperator is never set on this path.
                            timerEnabled.AnalyzeDisplayImageXObjectOperator(xObjectName, cosXObject, imageVisualObjectOperator);
                        }
                    }
                    break;
            }
        }
    }
}
