/*
 * Receives each operator that the base content parser reads from a content stream, decodes its
 * operands and forwards it to a PdfPageContentAnalysis session. When the session enables extended
 * operator information, a second handler (IconSettings) sees every operator first, and the
 * painting, text and image cases take the first item it built from BatchBuildTemplate and pass it
 * along. Numeric operands are read from index 1 upward, and index 0 is treated as a count where
 * the operand count varies. Operators that name a resource, such as patterns, color spaces, fonts,
 * XObjects, graphics states and shadings, are resolved through the context as a
 * PdfContentStreamContainer before they are forwarded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Content;
using MivaFen.Content.Analyzers;
using MivaFen.Graphics;
using MivaFen.Core;

namespace MivaFen.Xamarin.iOS
{   
    /// <summary>
    /// Parser subclass whose only behavior is dispatching operators to the analysis session,
    /// optionally through a secondary handler that builds visual objects.
    /// </summary>
    internal class ResourceCollection : PdfContentParser
    {
        /// <summary>
        /// Secondary handler that sees every operator before the switch does. It is set only when
        /// extended operator information is enabled, so every null check on it doubles as the check
        /// for that mode.
        /// </summary>
        IconSettings visualMetaData;
        /// <summary>
        /// Analysis session that receives every forwarded operator. It is set once in the
        /// constructor and shared by all cases in HandleOperator.
        /// </summary>
        PdfPageContentAnalysis resetSession;

        /// <summary>
        /// The parent and content bytes go to the base parser. When extended information is
        /// enabled, the same parent and content also build the secondary handler, so both walk one
        /// stream.
        /// </summary>
        internal ResourceCollection(PdfContentStreamContainer parent, PdfPageContentAnalysis resourceSession, byte[] content)
            : base(parent, content)
        {
            resetSession = resourceSession;

            // Only a value of true creates the secondary handler. In every other case
            // visualMetaData stays null and all visual objects passed to the session are null.
            if (resourceSession.EnableExtendedOperatorInformation == true)
            {
                // The secondary handler is built over the same parent and content as this parser,
                // so the operators it receives match the ones the switch below handles.
                visualMetaData = new IconSettings(parent, -1, content);

                // A ConnectionList created with a null argument becomes the secondary handler's
                // Context. Its OpenFile comes from the parent's ContentStreamContainer, with
                // ProcessCondition off and SaveTeltanex on.
                ConnectionList gen = new ConnectionList(null);
                gen.OpenFile = parent.ContentStreamContainer;
                gen.ProcessCondition = false;
                gen.SaveTeltanex = true;

                visualMetaData.Context = gen;
            }
        }

        /// <summary>
        /// Returns how many color components follow the count at index 0, limited to the values
        /// actually present and never negative. For {3, 0.1, 0.2, 0.3} it gives min(3, 3) = 3; for
        /// {5, 0.1, 0.2} it gives min(5, 2) = 2; for {-1} it gives max(-1, 0) = 0. A fractional
        /// count such as 2.7 is truncated to 2 by the cast. The array must hold at least one
        /// element, because index 0 is always read.
        /// </summary>
        private static int ComponentCount(double[] doubleOperands)
        {
            int count = (int)Math.Min(doubleOperands[0], doubleOperands.Length - 1);
            return Math.Max(count, 0);
        }

        /// <summary>
        /// The secondary handler must run before the switch, because the cases read the visual
        /// object it has just placed in BatchBuildTemplate for this same operator. Operator types
        /// with no case below reach only the secondary handler.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (visualMetaData != null)
            {
                visualMetaData.HandleOperator(operatorType, doubleOperands, objectOperands);
            }

            // These stay null unless the secondary handler is present, so in the basic mode every
            // analysis method receives a null visual object.
            PdfPathVisualObject pathVisualObject = null;
            PdfTextVisualObject textVisualObject = null;
            PdfImageVisualObject imageVisualObject = null;

            switch (operatorType)
            {
                // Operators without operands are forwarded directly and take nothing from the
                // operand arrays.
                case PdfContentStreamOperatorType.BeginText:
                    resetSession.AnalyzeBeginTextOperator();
                    break;
                case PdfContentStreamOperatorType.EndText:
                    resetSession.AnalyzeEndTextOperator();
                    break;
                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                    resetSession.AnalyzeBeginCompatibilitySectionOperator();
                    break;
                case PdfContentStreamOperatorType.EndCompatibilitySection:
                    resetSession.AnalyzeEndCompatibilitySectionOperator();
                    break;
                case PdfContentStreamOperatorType.CloseSubpath:
                    resetSession.AnalyzeCloseSubpathOperator();
                    break;
                case PdfContentStreamOperatorType.SaveGraphicsState:
                    resetSession.AnalyzeSaveGraphicsStateOperator();
                    break;
                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    resetSession.AnalyzeRestoreGraphicsStateOperator();
                    break;
                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    resetSession.AnalyzeMoveStartNextTextLineOperator();
                    break;
                case PdfContentStreamOperatorType.EndMarkedContent:
                    resetSession.AnalyzeEndMarkedContentOperator();
                    break;
                // Path painting and clipping cases all follow one pattern. The first built item is
                // taken with `as`, so an item of another type yields null, and the list is cleared
                // so the next painting operator does not see this path again.
                case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
                    {
                        if (visualMetaData != null)
                        {
                            pathVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfPathVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        // The path object, which may be null, goes to the analysis that matches
                        // this painting mode.
                        resetSession.AnalyzeCloseFillNonZeroStrokeOperator(pathVisualObject);
                    }
                    break;
                case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
                    {
                        if (visualMetaData != null)
                        {
                            pathVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfPathVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeCloseFillEvenOddStrokeOperator(pathVisualObject);
                    }
                    break;
                case PdfContentStreamOperatorType.FillNonZeroStroke:
                    {
                        if (visualMetaData != null)
                        {
                            pathVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfPathVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeFillNonZeroStrokeOperator(pathVisualObject);
                    }
                    break;
                case PdfContentStreamOperatorType.FillEvenOddStroke:
                    {
                        if (visualMetaData != null)
                        {
                            pathVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfPathVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeFillEvenOddStrokeOperator(pathVisualObject);
                    }
                    break;
                case PdfContentStreamOperatorType.FillNonZero:
                    {
                        if (visualMetaData != null)
                        {
                            pathVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfPathVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeFillNonZeroOperator(pathVisualObject);
                    }
                    break;
                case PdfContentStreamOperatorType.FillNonZero2:
                    {
                        if (visualMetaData != null)
                        {
                            pathVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfPathVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeFillNonZero2Operator(pathVisualObject);
                    }
                    break;
                case PdfContentStreamOperatorType.FillOddEven:
                    {
                        if (visualMetaData != null)
                        {
                            pathVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfPathVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeFillOddEvenOperator(pathVisualObject);
                    }
                    break;
                case PdfContentStreamOperatorType.Stroke:
                    {
                        if (visualMetaData != null)
                        {
                            pathVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfPathVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeStrokeOperator(pathVisualObject);
                    }
                    break;
                case PdfContentStreamOperatorType.CloseStroke:
                    {
                        if (visualMetaData != null)
                        {
                            pathVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfPathVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeCloseStrokeOperator(pathVisualObject);
                    }
                    break;
                // Ending a path without painting still consumes the built path object, so it is
                // not left over for a later operator.
                case PdfContentStreamOperatorType.EndPath:
                    {
                        if (visualMetaData != null)
                        {
                            pathVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfPathVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeEndPathOperator(pathVisualObject);
                    }
                    break;
                // Clip operators consume the built path the same way the painting operators do,
                // before the clip analysis runs.
                case PdfContentStreamOperatorType.SetClipNonZero:
                    {
                        if (visualMetaData != null)
                        {
                            pathVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfPathVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeSetClipNonZeroOperator(pathVisualObject);
                    }
                    break;
                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    {
                        if (visualMetaData != null)
                        {
                            pathVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfPathVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeSetClipEvenOddOperator(pathVisualObject);
                    }
                    break;
                // Six matrix values are read from indexes 1 to 6 in stream order. Index 0 is
                // skipped, as in every numeric case.
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    resetSession.AnalyzeConcatenateMatrixOperator(
                        doubleOperands[1],
                        doubleOperands[2],
                        doubleOperands[3],
                        doubleOperands[4],
                        doubleOperands[5],
                        doubleOperands[6]);
                    break;
                // Single-value operators read only index 1.
                case PdfContentStreamOperatorType.SetGrayFill:
                    resetSession.AnalyzeSetGrayFillOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetGrayStroke:
                    resetSession.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetRgbStroke:
                    resetSession.AnalyzeSetRgbStrokeOperator(
                        doubleOperands[1],
                        doubleOperands[2],
                        doubleOperands[3]);
                    break;
                case PdfContentStreamOperatorType.SetCmykFill:
                    resetSession.AnalyzeSetCmykFillOperator(
                        doubleOperands[1],
                        doubleOperands[2],
                        doubleOperands[3],
                        doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetCmykStroke:
                    resetSession.AnalyzeSetCmykStrokeOperator(
                        doubleOperands[1],
                        doubleOperands[2],
                        doubleOperands[3],
                        doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetMiterLimit:
                    resetSession.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    resetSession.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineJoin:
                    // Line join, line cap and text rendering mode are integers, so the double
                    // operand is truncated by the cast; 1.9 becomes 1.
                    resetSession.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineCap:
                    resetSession.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineWidth:
                    resetSession.AnalyzeSetLineWidthOperator(doubleOperands[1]);
                    break;
                // The dash array comes from the first object operand and the dash phase from
                // numeric index 1.
                case PdfContentStreamOperatorType.SetLineDashPattern:
                    {
                        PdfCosArray pattern = null;

                        if (objectOperands.Count > 0)
                        {
                            pattern = objectOperands[0] as PdfCosArray;
                        }
                        
                        // If there is no object operand, or it is not a PdfCosArray, the intervals
                        // are null and not an empty array.
                        double[] intervals = pattern != null ? pattern.TestProcess() : null;
                        resetSession.AnalyzeSetLineDashPatternOperator(intervals, doubleOperands[1]);
                    }
                    break;
                // Path construction operators pass their coordinates straight through and do not
                // touch the secondary handler's batch.
                case PdfContentStreamOperatorType.MoveTo:
                    resetSession.AnalyzeMoveToOperator(
                        doubleOperands[1],
                        doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.LineTo:
                    resetSession.AnalyzeLineToOperator(
                        doubleOperands[1],
                        doubleOperands[2]);
                    break;
                // The full Bézier form carries six values, and the Y and V forms below carry four.
                case PdfContentStreamOperatorType.CCurveTo:
                    resetSession.AnalyzeCCurveToOperator(
                        doubleOperands[1],
                        doubleOperands[2],
                        doubleOperands[3],
                        doubleOperands[4],
                        doubleOperands[5],
                        doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.YCurveTo:
                    resetSession.AnalyzeYCurveToOperator(
                        doubleOperands[1],
                        doubleOperands[2],
                        doubleOperands[3],
                        doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.VCurveTo:
                    resetSession.AnalyzeVCurveToOperator(
                        doubleOperands[1],
                        doubleOperands[2],
                        doubleOperands[3],
                        doubleOperands[4]);
                    break;
                // Type 3 glyph metrics are forwarded as plain numbers: two for the width form and
                // six for the form with a bounding box.
                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    resetSession.AnalyzeSetType3GlyphWidthOperator(
                        doubleOperands[1],
                        doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    resetSession.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(
                        doubleOperands[1],
                        doubleOperands[2],
                        doubleOperands[3],
                        doubleOperands[4],
                        doubleOperands[5],
                        doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.SetRgbFill:
                    resetSession.AnalyzeSetRgbFillOperator(
                        doubleOperands[1],
                        doubleOperands[2],
                        doubleOperands[3]);
                    break;
                // The four values are passed in stream order from indexes 1 to 4.
                case PdfContentStreamOperatorType.Rectangle:
                    resetSession.AnalyzeRectangleOperator(
                        doubleOperands[1],
                        doubleOperands[2],
                        doubleOperands[3],
                        doubleOperands[4]);
                    break;
                // Copies the components that follow the count into their own array. For {2, 0.5,
                // 0.7} the result is [0.5, 0.7]; for {0} it is an empty array.
                case PdfContentStreamOperatorType.SetFillColor:
                    {
                        double[] components = new double[ComponentCount(doubleOperands)];
                        Array.Copy(doubleOperands, 1, components, 0, components.Length);

                        resetSession.AnalyzeSetFillColorOperator(components);
                    }
                    break;
                // Components are built only when the count at index 0 is positive. A zero count
                // gives null, not an empty array, which differs from the SetFillColor case.
                case PdfContentStreamOperatorType.SetFillColorN:
                    {
                        double[] components = null;

                        if (doubleOperands[0] > 0)
                        {
                            components = new double[ComponentCount(doubleOperands)];
                            Array.Copy(doubleOperands, 1, components, 0, components.Length);
                        }

                        PdfCosName name = null;
                        PdfCosDictionary pattern = null;

                        // The first object operand is treated as a pattern name and looked up
                        // among the pattern resources. If it is not a name, `as` yields null and
                        // the lookup is made with null.
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            pattern = (context as PdfContentStreamContainer).GetPatternResource(name);
                        }

                        // The analysis runs first, and only after it is the resolved pattern
                        // dictionary passed to RemoveAddin. When no pattern resource was found,
                        // RemoveAddin is skipped.
                        resetSession.AnalyzeSetFillColorNOperator(components, name);

                        if (pattern != null)
                        {
                            resetSession.RemoveAddin(pattern);
                        }
                    }
                    break;
                // Same component extraction as the fill case, sent to the stroke analysis.
                case PdfContentStreamOperatorType.SetStrokeColor:
                    {
                        double[] components = new double[ComponentCount(doubleOperands)];
                        Array.Copy(doubleOperands, 1, components, 0, components.Length);

                        resetSession.AnalyzeSetStrokeColorOperator(components);
                    }
                    break;
                // Mirrors SetFillColorN for stroking: components only for a positive count, then
                // pattern lookup, analysis and RemoveAddin in that order.
                case PdfContentStreamOperatorType.SetStrokeColorN:
                    {
                        double[] components = null;

                        if (doubleOperands[0] > 0)
                        {
                            components = new double[ComponentCount(doubleOperands)];
                            Array.Copy(doubleOperands, 1, components, 0, components.Length);
                        }

                        PdfCosName name = null;
                        PdfCosDictionary pattern = null;

                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            pattern = (context as PdfContentStreamContainer).GetPatternResource(name);
                        }

                        resetSession.AnalyzeSetStrokeColorNOperator(components, name);

                        if (pattern != null)
                        {
                            resetSession.RemoveAddin(pattern);
                        }
                    }
                    break;
                // The color space name is resolved through the resources first. When the lookup
                // returns null, the name itself is used as the color space, so a name not defined
                // in the resources is still handed to CreateFromCosColorSpace.
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    {
                        PdfCosName name = null;
                        PdfCosObject colorSpace = null;

                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            colorSpace = (context as PdfContentStreamContainer).GetColorSpaceResource(name);
                            if (colorSpace == null)
                            {
                                colorSpace = name;
                            }
                        }

                        // With no object operand, both the name and the color space object are
                        // null when the conversion and the analysis are called.
                        resetSession.AnalyzeSetFillColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
                    }
                    break;
                // Same resolution and fallback as the fill case, sent to the stroke analysis.
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    {
                        PdfCosName name = null;
                        PdfCosObject colorSpace = null;

                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            colorSpace = (context as PdfContentStreamContainer).GetColorSpaceResource(name);
                            if (colorSpace == null)
                            {
                                colorSpace = name;
                            }
                        }

                        resetSession.AnalyzeSetStrokeColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
                    }
                    break;
                // Text state operators pass their single number from index 1 unchanged.
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    resetSession.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetWordSpacing:
                    resetSession.AnalyzeSetWordSpacingOperator(doubleOperands[1]); 
                    break;
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    resetSession.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextRise:
                    resetSession.AnalyzeSetTextRiseOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextLeading:
                    resetSession.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextRendering:
                    resetSession.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
                    break;
                // Both text positioning forms pass the x and y offsets from indexes 1 and 2.
                case PdfContentStreamOperatorType.MoveTextPosition:
                    resetSession.AnalyzeMoveTextPositionOperator(
                        doubleOperands[1],
                        doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    resetSession.AnalyzeMoveTextPositionSetLeadingOperator(
                        doubleOperands[1],
                        doubleOperands[2]);
                    break;
                // The six text matrix values are read in stream order from indexes 1 to 6, like
                // the concatenate case.
                case PdfContentStreamOperatorType.SetTextMatrix:
                    resetSession.AnalyzeSetTextMatrixOperator(
                        doubleOperands[1],
                        doubleOperands[2],
                        doubleOperands[3],
                        doubleOperands[4],
                        doubleOperands[5],
                        doubleOperands[6]);
                    break;
                // The font is looked up by the name in the first object operand. The size is read
                // only when the count at index 0 is positive, so an operator without a numeric
                // operand reports size 0.
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    {
                        PdfCosName name = null;
                        PdfCosDictionary font = null;

                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            font = (context as PdfContentStreamContainer).GetFontResource(name);
                        }

                        double fontSize = 0;

                        if (doubleOperands[0] > 0)
                        {
                            fontSize = doubleOperands[1];
                        }

                        resetSession.AnalyzeSetTextFontAndSizeOperator(name, fontSize, font);
                    }
                    break;
                // Text showing cases take the string or array from the first object operand, which
                // is null if it is missing or of another type. They consume the built text object
                // the same way the path cases consume paths.
                case PdfContentStreamOperatorType.ShowText:
                    {
                        PdfCosString text = null;

                        if (objectOperands.Count > 0)
                        {
                            text = objectOperands[0] as PdfCosString;
                        }

                        // The first built item is read as a PdfTextVisualObject and the batch is
                        // cleared, so it is not seen again by the next text operator.
                        if (visualMetaData != null)
                        {
                            textVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfTextVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeShowTextOperator(text, textVisualObject);
                    }
                    break;
                // This form carries an array, not a single string, and is forwarded as a
                // PdfCosArray.
                case PdfContentStreamOperatorType.ShowText2:
                    {
                        PdfCosArray textArray = null;

                        if (objectOperands.Count > 0)
                        {
                            textArray = objectOperands[0] as PdfCosArray;
                        }

                        if (visualMetaData != null)
                        {
                            textVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfTextVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeShowText2Operator(textArray, textVisualObject);
                    }
                    break;
                case PdfContentStreamOperatorType.ShowText3:
                    {
                        PdfCosString text = null;

                        if (objectOperands.Count > 0)
                        {
                            text = objectOperands[0] as PdfCosString;
                        }

                        if (visualMetaData != null)
                        {
                            textVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfTextVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeShowText3Operator(text, textVisualObject);
                    }
                    break;
                // This form passes two numbers from indexes 1 and 2 along with the string and the
                // built text object.
                case PdfContentStreamOperatorType.ShowText4:
                    {
                        PdfCosString text = null;

                        if (objectOperands.Count > 0)
                        {
                            text = objectOperands[0] as PdfCosString;
                        }

                        if (visualMetaData != null)
                        {
                            textVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfTextVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();
                        }

                        resetSession.AnalyzeShowText4Operator(
                            text, 
                            doubleOperands[1], 
                            doubleOperands[2], 
                            textVisualObject);
                    }
                    break;
                // The tag comes from the first object operand. The property list is the second
                // object operand cast with `as`, so a non-dictionary value reaches the analysis as
                // null.
                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    {
                        PdfCosName tagName = null;

                        if (objectOperands.Count > 0)
                        {
                            tagName = objectOperands[0] as PdfCosName;
                        }

                        resetSession.AnalyzeDefineMarkedContentPropertyListOperator(
                            tagName,
                            objectOperands[1] as PdfCosDictionary);
                    }
                    break;
                // Only the tag is forwarded here, with no property list.
                case PdfContentStreamOperatorType.DefineMarkedContent:
                    {
                        PdfCosName tagName = null;

                        if (objectOperands.Count > 0)
                        {
                            tagName = objectOperands[0] as PdfCosName;
                        }

                        resetSession.AnalyzeDefineMarkedContentOperator(tagName);
                    }
                    break;
                // Same operand layout as the property-list definition case: a tag name, then a
                // dictionary or null.
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    {
                        PdfCosName tagName = null;

                        if (objectOperands.Count > 0)
                        {
                            tagName = objectOperands[0] as PdfCosName;
                        }

                        resetSession.AnalyzeBeginMarkedContentPropertyListOperator(
                            tagName,
                            objectOperands[1] as PdfCosDictionary);
                    }
                    break;
                // Only the tag is forwarded, and it is null when there is no name operand.
                case PdfContentStreamOperatorType.BeginMarkedContent:
                    {
                        PdfCosName tagName = null;
                        
                        if (objectOperands.Count > 0)
                        {
                            tagName = objectOperands[0] as PdfCosName;
                        }

                        resetSession.AnalyzeBeginMarkedContentOperator(tagName);
                    }
                    break;
                // With the secondary handler, the image's CosStream and visual object come from
                // its batch. Otherwise the inline image is read here from the parser's own buffer.
                case PdfContentStreamOperatorType.BeginImage:
                    {
                        if (visualMetaData != null)
                        {
                            imageVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfImageVisualObject;
                            visualMetaData.BatchBuildTemplate.Clear();

                            resetSession.AnalyzeBeginImageOperator(imageVisualObject.Image.CosStream, imageVisualObject);
                        }
                        else
                        {
                            // The inline image dictionary is taken from the base parser's work
                            // buffer with zero offsets. It is then decoded through
                            // HandleInlineImage using the current container as context.
                            PdfCosDictionary dictionary = keywordsPosition.DetachVector(workBuffer, 0L, 0);

                            PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, dictionary, true, null);

                            byte[] imageData = new byte[image.ImageStream.Length];
                            MemoryStream memoryStream = new MemoryStream(imageData);
                            image.ImageStream.WriteTo(memoryStream);

                            if (image.IsImageMask == true)
                            {
                                for (int i = 0; i < imageData.Length; i++)
                                {
                                    imageData[i] = (byte)~imageData[i];
                                }
                            }

                            // The Filter entry is set to null before the dictionary is forwarded,
                            // and no visual object is passed in this path.
                            dictionary[PdfNames.Filter] = null;

                            resetSession.AnalyzeBeginImageOperator(dictionary, null);
                        }
                    }
                    break;
                case PdfContentStreamOperatorType.DisplayXObject:
                    {
                        // The name is read from the first object operand, and the XObject is
                        // resolved among the container's XObject resources. A resource that is not
                        // a PdfCosStream yields null.
                        PdfCosName name = objectOperands[0] as PdfCosName;
                        PdfCosStream xObject = (context as PdfContentStreamContainer).GetXObjectResource(name) as PdfCosStream;

                        if (xObject != null)
                        {
                            // The Subtype entry, read with a null default, decides the branch.
                            // Only Image streams consume the built image object, and every other
                            // subtype is analyzed as a form.
                            if (xObject.IncreaseQueue(PdfNames.Subtype, null) == PdfNames.Image)
                            {
                                if (visualMetaData != null)
                                {
                                    imageVisualObject = visualMetaData.BatchBuildTemplate[0] as PdfImageVisualObject;
                                    visualMetaData.BatchBuildTemplate.Clear();
                                }

                                resetSession.AnalyzeDisplayImageXObjectOperator(name, xObject, imageVisualObject);
                            }
                            else
                            {
                                // The form is analyzed first, and only then is it passed to
                                // UpdateCommand.
                                resetSession.AnalyzeDisplayFormXObjectOperator(name, xObject);
                                resetSession.UpdateCommand(xObject);
                            }
                        }
                        else
                        {
                            // When no stream was resolved, the image analysis is still called,
                            // with a null stream and a null visual object, and the batch is left
                            // as it is.
                            resetSession.AnalyzeDisplayImageXObjectOperator(name, xObject, imageVisualObject);
                        }
                    }
                    break;
                // The intent name is forwarded, and it is null when there is no name operand.
                case PdfContentStreamOperatorType.SetRenderingIntent:
                    {
                        PdfCosName intent = null;

                        if (objectOperands.Count > 0)
                        {
                            intent = objectOperands[0] as PdfCosName;
                        }

                        resetSession.AnalyzeSetRenderingIntentOperator(intent);
                    }
                    break;
                // The graphics state resource is cast with `as` to PdfCosDictionaryContainer, so a
                // resource of another type is forwarded as null together with its name.
                case PdfContentStreamOperatorType.SetGraphicsState:
                    {
                        PdfCosName name = null;
                        PdfCosDictionary graphicsState = null;

                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            graphicsState = (context as PdfContentStreamContainer).GetGraphicsStateResource(name) as PdfCosDictionaryContainer;
                        }

                        resetSession.AnalyzeSetGraphicsStateOperator(name, graphicsState);
                    }
                    break;
                // The shading dictionary is looked up by name and forwarded with it. Both stay
                // null when there is no object operand.
                case PdfContentStreamOperatorType.SetShading:
                    {
                        PdfCosName name = null;
                        PdfCosDictionary shading = null;

                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            shading = (context as PdfContentStreamContainer).GetShadingResource(name);
                        }

                        resetSession.AnalyzeSetShadingOperator(name, shading);
                    }
                    break;
            }
        }
    }
}
