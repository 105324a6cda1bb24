/*
 * Turns each content-stream operator that the base parser reports into a typed operator object and
 * passes it to a PdfPageTransform. When the transform's EnableExtendedOperatorInformation is set,
 * a second parser of type DialogEventArgs sees every operator first. Path, clipping, image and
 * text operators then take the first visual object collected in that parser's ListBuilder and
 * clear the list, so each collected object is attached to at most one operator. Numeric operands
 * are read from index 1 onward, and element 0 is treated as the operand count, as
 * CopyColorOperands shows. Names of color spaces, shadings, fonts and XObjects are resolved
 * through the PdfContentStreamContainer held in the base class's context.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Parser subclass whose HandleOperator override is called once per operator. It stores none of
    /// the operators it builds; each one goes straight to the transform it was given.
    /// </summary>
    internal class TreeNodeStack : PdfContentParser
    {
        /// <summary>
        /// Secondary parser that collects visual objects alongside this one. It is null unless
        /// extended operator information was requested, and every use below checks for null first.
        /// </summary>
        private DialogEventArgs lastVersion;

        /// <summary>
        /// Receives, through CopyImage, each operator object that HandleOperator builds.
        /// </summary>
        private PdfPageTransform activeWindow;

        /// <summary>
        /// The same manager array is passed to the base parser and to the secondary parser, so both
        /// are built over the same bytes.
        /// </summary>
        internal TreeNodeStack(PdfContentStreamContainer activeCategory, PdfPageTransform nextLine, byte[] manager) : base(activeCategory, manager)
        {
            activeWindow = nextLine;
            // lastVersion is created only here, so this flag is what decides whether any branch
            // below can capture visual objects. With the flag off, every captured value stays
            // null.
            if (nextLine.EnableExtendedOperatorInformation)
            {
                lastVersion = new DialogEventArgs(activeCategory, -1, manager);
                // The secondary parser's context is a new ComponentStream pointed at the
                // container's ContentStreamContainer, not the container itself, with the flags set
                // as shown.
                ComponentStream componentStream = new ComponentStream(null);
                componentStream.OrderPage = activeCategory.ContentStreamContainer;
                componentStream.OrderDevice = false;
                componentStream.SelectEmulator = true;
                lastVersion.Context = componentStream;
            }
        }

        /// <summary>Handles operation.</summary>
        /// <param name="operatorType">Operator being evaluated.</param>
        /// <param name="doubleOperands">Numeric operands.</param>
        /// <param name="objectOperands">Non-numeric operand.</param>
        /// <param name="ancestors">Eventual array of object (for complex type evaluation).</param>
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // The secondary parser runs first so that its ListBuilder already holds any visual
            // object made by this same operator when the branches below look for it. Swapping the
            // order would hand an operator objects left over from earlier operators, or none.
            if (lastVersion != null)
            {
                lastVersion.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
            }
            // Stays null for any operator type that no branch below matches, and a null operator
            // is not forwarded.
            PdfContentStreamOperator pdfContentStreamOperator = null;
            // The types listed here are recorded by their type alone and become a bare
            // PdfContentStreamOperator in the final else branch. Every other type goes through the
            // chain of checks below.
            if (operatorType != PdfContentStreamOperatorType.BeginText && operatorType != PdfContentStreamOperatorType.BeginCompatibilitySection && operatorType != PdfContentStreamOperatorType.EndMarkedContent && operatorType != PdfContentStreamOperatorType.EndText && operatorType != PdfContentStreamOperatorType.EndCompatibilitySection && operatorType != PdfContentStreamOperatorType.CloseSubpath && operatorType != PdfContentStreamOperatorType.SaveGraphicsState && operatorType != PdfContentStreamOperatorType.RestoreGraphicsState && operatorType != PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                // All painting operators and EndPath share one branch. The operator type is stored
                // with the captured path, so a consumer can still tell a fill from a stroke or a
                // plain end of path.
                if (operatorType == PdfContentStreamOperatorType.CloseFillNonZeroStroke ||
                    operatorType == PdfContentStreamOperatorType.CloseFillEvenOddStroke ||
                    operatorType == PdfContentStreamOperatorType.FillNonZeroStroke ||
                    operatorType == PdfContentStreamOperatorType.FillEvenOddStroke ||
                    operatorType == PdfContentStreamOperatorType.FillNonZero ||
                    operatorType == PdfContentStreamOperatorType.FillNonZero2 ||
                    operatorType == PdfContentStreamOperatorType.FillOddEven ||
                    operatorType == PdfContentStreamOperatorType.EndPath ||
                    operatorType == PdfContentStreamOperatorType.Stroke ||
                    operatorType == PdfContentStreamOperatorType.CloseStroke)
                {
                    PdfPathVisualObject pathStroke = null;
                    // Only element 0 is taken. If the first collected object is not a path, the as
                    // cast leaves null. Any further objects in the list are dropped by the Clear
                    // that follows.
                    if (lastVersion != null && lastVersion.ListBuilder.Count > 0)
                    {
                        // Like the image and text branches, this one checks ListBuilder.Count,
                        // so with extended detail on, a painting or clipping operator that
                        // produced no visual object gets a null path.
                        pathStroke = (lastVersion.ListBuilder[0] as PdfPathVisualObject);
                        // Clearing right after the take keeps the same visual object from being
                        // attached to a later operator.
                        lastVersion.ListBuilder.Clear();
                    }
                    pdfContentStreamOperator = new PdfPathPaintingOperator(operatorType, pathStroke);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetClipNonZero || operatorType == PdfContentStreamOperatorType.SetClipEvenOdd)
                {
                    PdfPathVisualObject pathStroke = null;
                    if (lastVersion != null && lastVersion.ListBuilder.Count > 0)
                    {
                        pathStroke = (lastVersion.ListBuilder[0] as PdfPathVisualObject);
                        lastVersion.ListBuilder.Clear();
                    }
                    // Captures the path in the same way as the painting branch, but wraps it as a
                    // clipping operator.
                    pdfContentStreamOperator = new PdfPathClippingOperator(operatorType, pathStroke);
                }
                else if (operatorType == PdfContentStreamOperatorType.CCurveTo)
                {
                    // The six numbers come from indices 1 through 6 in order. Index 0 holds the
                    // count, not a coordinate.
                    pdfContentStreamOperator = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (operatorType == PdfContentStreamOperatorType.ConcatenateMatrix)
                {
                    pdfContentStreamOperator = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidth)
                {
                    // Only the two values at indices 1 and 2 are used; anything beyond them is
                    // ignored.
                    pdfContentStreamOperator = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
                {
                    pdfContentStreamOperator = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetGrayFill)
                {
                    pdfContentStreamOperator = new PdfSetGrayFillOperator(doubleOperands[1]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetGrayStroke)
                {
                    pdfContentStreamOperator = new PdfSetGrayStrokeOperator(doubleOperands[1]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetRgbFill)
                {
                    pdfContentStreamOperator = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetRgbStroke)
                {
                    pdfContentStreamOperator = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetCmykFill)
                {
                    // The four CMYK components are read from indices 1 to 4 with no range check on
                    // their values.
                    pdfContentStreamOperator = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetCmykStroke)
                {
                    pdfContentStreamOperator = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetFlatnessTolerance)
                {
                    pdfContentStreamOperator = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetLineJoin)
                {
                    // The double is cast to int and then to the enum, so an operand of 1.0 gives
                    // PdfLineJoin value 1, and 1.7 truncates to 1 as well.
                    pdfContentStreamOperator = new PdfSetLineJoinOperator((PdfLineJoin)(int)doubleOperands[1]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetLineCap)
                {
                    // Same double-to-int-to-enum conversion as the line join branch, here into
                    // PdfLineCap.
                    pdfContentStreamOperator = new PdfSetLineCapOperator((PdfLineCap)(int)doubleOperands[1]);
                }
                else if (operatorType == PdfContentStreamOperatorType.LineTo)
                {
                    pdfContentStreamOperator = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
                }
                else if (operatorType == PdfContentStreamOperatorType.MoveTo)
                {
                    pdfContentStreamOperator = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetMiterLimit)
                {
                    pdfContentStreamOperator = new PdfSetMiterLimitOperator(doubleOperands[1]);
                }
                else if (operatorType == PdfContentStreamOperatorType.Rectangle)
                {
                    pdfContentStreamOperator = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetFillColor)
                {
                    // Copies only as many values as element 0 announces, capped at what the array
                    // actually holds. For example, [2, 0.5, 0.25] yields [0.5, 0.25].
                    double[] array = CopyColorOperands(doubleOperands);
                    pdfContentStreamOperator = new PdfSetFillColorOperator(array);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetStrokeColor)
                {
                    double[] array = CopyColorOperands(doubleOperands);
                    pdfContentStreamOperator = new PdfSetStrokeColorOperator(array);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetFillColorN)
                {
                    double[] array = null;
                    // With a count of zero or less, the component array stays null rather than
                    // empty. This is the case of a pattern given only by name with no numeric
                    // components.
                    if (doubleOperands[0] > 0.0)
                    {
                        array = CopyColorOperands(doubleOperands);
                    }
                    PdfCosName pattern = null;
                    // The first object operand is kept only if it is a PdfCosName. Otherwise the
                    // cast leaves the pattern null, while any components are still kept.
                    if (objectOperands.Count > 0)
                    {
                        pattern = (objectOperands[0] as PdfCosName);
                    }
                    pdfContentStreamOperator = new PdfSetFillColorNOperator(array, pattern);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorN)
                {
                    double[] array = null;
                    if (doubleOperands[0] > 0.0)
                    {
                        array = CopyColorOperands(doubleOperands);
                    }
                    PdfCosName pattern = null;
                    if (objectOperands.Count > 0)
                    {
                        pattern = (objectOperands[0] as PdfCosName);
                    }
                    // Mirrors the fill branch above for the stroke color: null components when the
                    // count is not positive, and a pattern name only if present.
                    pdfContentStreamOperator = new PdfSetStrokeColorNOperator(array, pattern);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetCharacterSpacing)
                {
                    pdfContentStreamOperator = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
                }
                else if (operatorType == PdfContentStreamOperatorType.MoveTextPosition)
                {
                    pdfContentStreamOperator = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                }
                else if (operatorType == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                {
                    pdfContentStreamOperator = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetTextLeading)
                {
                    pdfContentStreamOperator = new PdfSetTextLeadingOperator(doubleOperands[1]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetTextMatrix)
                {
                    pdfContentStreamOperator = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetTextRendering)
                {
                    // The rendering mode is truncated from double to int, so 2.0 gives 2.
                    pdfContentStreamOperator = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetTextRise)
                {
                    pdfContentStreamOperator = new PdfSetTextRiseOperator(doubleOperands[1]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetWordSpacing)
                {
                    pdfContentStreamOperator = new PdfSetWordSpacingOperator(doubleOperands[1]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                {
                    pdfContentStreamOperator = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
                }
                else if (operatorType == PdfContentStreamOperatorType.VCurveTo)
                {
                    pdfContentStreamOperator = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetLineWidth)
                {
                    pdfContentStreamOperator = new PdfSetLineWidthOperator(doubleOperands[1]);
                }
                else if (operatorType == PdfContentStreamOperatorType.YCurveTo)
                {
                    pdfContentStreamOperator = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetFillColorSpace)
                {
                    PdfCosName pdfCosName = null;
                    PdfCosObject pdfCosObject = null;
                    if (objectOperands.Count > 0)
                    {
                        pdfCosName = (objectOperands[0] as PdfCosName);
                        // Looks the name up among the color space resources. When the lookup
                        // returns null, the name itself is used, which covers color spaces written
                        // directly by name, such as /DeviceRGB.
                        pdfCosObject = (context as PdfContentStreamContainer).GetColorSpaceResource(pdfCosName);
                        if (pdfCosObject == null)
                        {
                            pdfCosObject = pdfCosName;
                        }
                    }
                    // With no object operand, both the name and the color space object stay null,
                    // and CreateFromCosColorSpace receives null.
                    pdfContentStreamOperator = new PdfSetFillColorSpaceOperator(pdfCosName, PdfColorSpace.CreateFromCosColorSpace(pdfCosObject));
                    // The operator is given the same container that the lookup above used.
                    pdfContentStreamOperator.Context = (context as PdfContentStreamContainer);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorSpace)
                {
                    PdfCosName pdfCosName = null;
                    PdfCosObject pdfCosObject = null;
                    if (objectOperands.Count > 0)
                    {
                        pdfCosName = (objectOperands[0] as PdfCosName);
                        pdfCosObject = (context as PdfContentStreamContainer).GetColorSpaceResource(pdfCosName);
                        if (pdfCosObject == null)
                        {
                            pdfCosObject = pdfCosName;
                        }
                    }
                    // Same resolution and fallback to the bare name as the fill color space
                    // branch, applied to the stroke color space.
                    pdfContentStreamOperator = new PdfSetStrokeColorSpaceOperator(pdfCosName, PdfColorSpace.CreateFromCosColorSpace(pdfCosObject));
                    pdfContentStreamOperator.Context = (context as PdfContentStreamContainer);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetGraphicsState)
                {
                    PdfCosName name = null;
                    if (objectOperands.Count > 0)
                    {
                        name = (objectOperands[0] as PdfCosName);
                    }
                    pdfContentStreamOperator = new PdfSetGraphicsStateOperator(name);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetShading)
                {
                    PdfCosName key = null;
                    PdfCosDictionaryContainer value = null;
                    if (objectOperands.Count > 0)
                    {
                        key = (objectOperands[0] as PdfCosName);
                        // If the shading resource is not a PdfCosDictionaryContainer, the as cast
                        // yields null, while the key is still recorded.
                        value = ((context as PdfContentStreamContainer).GetShadingResource(key) as PdfCosDictionaryContainer);
                    }
                    pdfContentStreamOperator = new PdfSetShadingOperator(key, value);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetRenderingIntent)
                {
                    PdfCosName name2 = null;
                    if (objectOperands.Count > 0)
                    {
                        name2 = (objectOperands[0] as PdfCosName);
                    }
                    pdfContentStreamOperator = new PdfSetRenderingIntentOperator(name2);
                }
                else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
                {
                    PdfCosName name3 = null;
                    if (objectOperands.Count > 0)
                    {
                        name3 = (objectOperands[0] as PdfCosName);
                    }
                    // The second operand is passed along whatever its type, or null when only the
                    // tag is present.
                    pdfContentStreamOperator = new PdfBeginMarkedContentPropertyListOperator(name3, (objectOperands.Count > 1) ? objectOperands[1] : null);
                }
                else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContent)
                {
                    PdfCosName name4 = null;
                    if (objectOperands.Count > 0)
                    {
                        name4 = (objectOperands[0] as PdfCosName);
                    }
                    pdfContentStreamOperator = new PdfBeginMarkedContentOperator(name4);
                }
                else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
                {
                    PdfCosName name5 = null;
                    if (objectOperands.Count > 0)
                    {
                        name5 = (objectOperands[0] as PdfCosName);
                    }
                    // Same two-operand handling as the begin property list branch: a tag name plus
                    // an optional second operand of any type.
                    pdfContentStreamOperator = new PdfDefineMarkedContentPropertyListOperator(name5, (objectOperands.Count > 1) ? objectOperands[1] : null);
                }
                else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContent)
                {
                    PdfCosName name6 = null;
                    if (objectOperands.Count > 0)
                    {
                        name6 = (objectOperands[0] as PdfCosName);
                    }
                    pdfContentStreamOperator = new PdfDefineMarkedContentOperator(name6);
                }
                else if (operatorType == PdfContentStreamOperatorType.SetLineDashPattern)
                {
                    PdfCosArray pattern = null;
                    if (objectOperands.Count > 0)
                    {
                        pattern = (objectOperands[0] as PdfCosArray);
                    }
                    // The dash array is converted with ChangeIcon when present, or passed as null
                    // when absent or not an array. The phase always comes from numeric index 1.
                    pdfContentStreamOperator = new PdfSetLineDashPatternOperator((pattern != null) ? pattern.ChangeIcon() : null, doubleOperands[1]);
                }
                else if (operatorType == PdfContentStreamOperatorType.DisplayXObject)
                {
                    // objectOperands[0] is read without a count check, so this branch expects the
                    // XObject name to be present.
                    PdfCosName pdfCosName2 = objectOperands[0] as PdfCosName;
                    PdfContentStreamContainer pdfContentStreamContainer = context as PdfContentStreamContainer;
                    PdfCosStream pdfCosStream = pdfContentStreamContainer.GetXObjectResource(pdfCosName2) as PdfCosStream;
                    PdfImageVisualObject pdfImageVisualObject = null;
                    // The image visual object is taken and the list cleared before the resource
                    // type is known, so for a form XObject any captured object is discarded.
                    if (lastVersion != null && lastVersion.ListBuilder.Count > 0)
                    {
                        pdfImageVisualObject = (lastVersion.ListBuilder[0] as PdfImageVisualObject);
                        lastVersion.ListBuilder.Clear();
                    }
                    if (pdfCosStream != null)
                    {
                        // Only a stream whose /Subtype, read through ExitReference, equals /Image
                        // becomes an image operator. Any other subtype is treated as a form and
                        // keeps only its name.
                        if (pdfCosStream.ExitReference("/Subtype", null) == "/Image")
                        {
                            pdfContentStreamOperator = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, pdfCosStream, pdfImageVisualObject);
                        }
                        else
                        {
                            pdfContentStreamOperator = new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);
                        }
                    }
                    else
                    {
                        // A name that does not resolve to a stream still becomes an image
                        // operator, with a null stream but with any captured visual object.
                        pdfContentStreamOperator = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, null, pdfImageVisualObject);
                    }
                    // Each of the three outcomes above is given the container used for the lookup.
                    pdfContentStreamOperator.Context = pdfContentStreamContainer;
                }
                else if (operatorType == PdfContentStreamOperatorType.SetTextFontAndSize)
                {
                    PdfCosName pdfCosName3 = null;
                    PdfFont pdfFont = null;
                    if (objectOperands.Count > 0)
                    {
                        pdfCosName3 = (objectOperands[0] as PdfCosName);
                        // A missing font resource leaves pdfFont null, while the name and size are
                        // still recorded.
                        PdfCosDictionary pdfCosDictionary = (context as PdfContentStreamContainer).GetFontResource(pdfCosName3);
                        if (pdfCosDictionary != null)
                        {
                            pdfFont = PdfFont.DetachDirectory(pdfCosDictionary);
                        }
                    }
                    // The font size comes from numeric index 1.
                    pdfContentStreamOperator = new PdfSetTextFontAndSizeOperator(pdfCosName3, doubleOperands[1], pdfFont);
                    pdfContentStreamOperator.Context = (context as PdfContentStreamContainer);
                }
                else if (operatorType == PdfContentStreamOperatorType.ShowText)
                {
                    PdfCosString text = null;
                    if (objectOperands.Count > 0)
                    {
                        text = (objectOperands[0] as PdfCosString);
                    }
                    PdfTextVisualObject pdfTextVisualObject = null;
                    // Each text-showing branch takes the first captured object as a
                    // PdfTextVisualObject, in the same take-and-clear way as the path branches.
                    if (lastVersion != null && lastVersion.ListBuilder.Count > 0)
                    {
                        pdfTextVisualObject = (lastVersion.ListBuilder[0] as PdfTextVisualObject);
                        lastVersion.ListBuilder.Clear();
                    }
                    pdfContentStreamOperator = new PdfShowTextOperator(text, pdfTextVisualObject);
                }
                else if (operatorType == PdfContentStreamOperatorType.ShowText2)
                {
                    // This variant's operand is an array, not a single string, and it is kept only
                    // if the cast succeeds.
                    PdfCosArray pdfCosArray = null;
                    if (objectOperands.Count > 0)
                    {
                        pdfCosArray = (objectOperands[0] as PdfCosArray);
                    }
                    PdfTextVisualObject pdfTextVisualObject2 = null;
                    if (lastVersion != null && lastVersion.ListBuilder.Count > 0)
                    {
                        pdfTextVisualObject2 = (lastVersion.ListBuilder[0] as PdfTextVisualObject);
                        lastVersion.ListBuilder.Clear();
                    }
                    pdfContentStreamOperator = new PdfShowText2Operator(pdfCosArray, pdfTextVisualObject2);
                }
                else if (operatorType == PdfContentStreamOperatorType.ShowText3)
                {
                    PdfCosString text2 = null;
                    if (objectOperands.Count > 0)
                    {
                        text2 = (objectOperands[0] as PdfCosString);
                    }
                    PdfTextVisualObject pdfTextVisualObject3 = null;
                    if (lastVersion != null && lastVersion.ListBuilder.Count > 0)
                    {
                        pdfTextVisualObject3 = (lastVersion.ListBuilder[0] as PdfTextVisualObject);
                        lastVersion.ListBuilder.Clear();
                    }
                    pdfContentStreamOperator = new PdfShowText3Operator(text2, pdfTextVisualObject3);
                }
                else if (operatorType == PdfContentStreamOperatorType.ShowText4)
                {
                    PdfCosString text3 = null;
                    if (objectOperands.Count > 0)
                    {
                        text3 = (objectOperands[0] as PdfCosString);
                    }
                    PdfTextVisualObject pdfTextVisualObject4 = null;
                    if (lastVersion != null && lastVersion.ListBuilder.Count > 0)
                    {
                        pdfTextVisualObject4 = (lastVersion.ListBuilder[0] as PdfTextVisualObject);
                        lastVersion.ListBuilder.Clear();
                    }
                    // This variant also takes the two numbers at indices 1 and 2, together with
                    // the string.
                    pdfContentStreamOperator = new PdfShowText4Operator(text3, doubleOperands[1], doubleOperands[2], pdfTextVisualObject4);
                }
                else if (operatorType == PdfContentStreamOperatorType.BeginImage)
                {
                    PdfImageVisualObject pdfImageVisualObject2 = null;
                    // When an image was captured, its stream dictionary and image bytes are taken
                    // from the visual object itself, and the inline image is not parsed again in
                    // this method.
                    if (lastVersion != null && lastVersion.ListBuilder.Count > 0)
                    {
                        pdfImageVisualObject2 = (lastVersion.ListBuilder[0] as PdfImageVisualObject);
                        lastVersion.ListBuilder.Clear();
                        pdfContentStreamOperator = new PdfBeginImageDataOperator(pdfImageVisualObject2.Image.CosStream, pdfImageVisualObject2.Image.ImageStream.ToArray(), pdfImageVisualObject2);
                    }
                    else
                    {
                        // Otherwise the inline image dictionary is read through the base class's
                        // valuesToken and workBuffer.
                        PdfCosDictionary pdfCosDictionary2 = valuesToken.FreeQueue(workBuffer, 0L, 0);
                        // The /CS name is read before HandleInlineImage runs and the ColorSpace
                        // entry after it. Both end up on the operator as OriginalColorSpaceID and
                        // OriginalColorSpace.
                        PdfCosName pdfCosName4 = pdfCosDictionary2[PdfNames.CS] as PdfCosName;
                        PdfVisualImage pdfVisualImage = base.HandleInlineImage(context as PdfContentStreamContainer, pdfCosDictionary2, true, null);
                        PdfCosObject pdfCosObject2 = pdfCosDictionary2[PdfNames.ColorSpace];
                        // The buffer is sized to the image stream's length and wrapped in a
                        // fixed-size MemoryStream, so WriteTo fills it exactly.
                        byte[] array2 = new byte[pdfVisualImage.ImageStream.Length];
                        MemoryStream memoryStream = new MemoryStream(array2);
                        pdfVisualImage.ImageStream.WriteTo(memoryStream);
                        // For an image mask, every byte is inverted with bitwise NOT, so 0x0F
                        // becomes 0xF0 and 0xFF becomes 0x00.
                        if (pdfVisualImage.IsImageMask)
                        {
                            for (int i = 0; i < array2.Length; i++)
                            {
                                array2[i] = (byte)(~(int)array2[i]);
                            }
                        }
                        // The Filter entry is set to null on the dictionary that is passed along
                        // with the bytes copied from ImageStream.
                        pdfCosDictionary2[PdfNames.Filter] = null;
                        pdfContentStreamOperator = new PdfBeginImageDataOperator(pdfCosDictionary2, array2);
                        (pdfContentStreamOperator as PdfBeginImageDataOperator).OriginalColorSpace = pdfCosObject2;
                        (pdfContentStreamOperator as PdfBeginImageDataOperator).OriginalColorSpaceID = pdfCosName4;
                    }
                }
            }
            else
            {
                // Operators from the list at the top are recorded with their type only.
                pdfContentStreamOperator = new PdfContentStreamOperator(operatorType);
            }
            // Operator types that no branch matched arrive here as null and are not forwarded.
            if (pdfContentStreamOperator != null)
            {
                // ancestors is passed along unchanged with each operator.
                activeWindow.CopyImage(pdfContentStreamOperator, ancestors);
            }
        }

        /// <summary>
        /// Returns the color components that follow the count element. The count is element 0,
        /// truncated to int and capped at Length - 1. For [3, 0.2, 0.4, 0.6] it returns [0.2, 0.4,
        /// 0.6]; for [5, 0.1, 0.2] the cap gives two values; a count of zero or less gives an empty
        /// array. Element 0 must exist.
        /// </summary>
        private static double[] CopyColorOperands(double[] doubleOperands)
        {
            int count = 0;
            if (doubleOperands[0] > 0.0)
            {
                // Math.Min compares as double before the cast, so a count of 2.9 with enough
                // elements becomes 2.
                count = (int)Math.Min(doubleOperands[0], doubleOperands.Length - 1);
            }
            double[] array = new double[count];
            // Copying starts at index 1, which skips the count element.
            Array.Copy(doubleOperands, 1, array, 0, count);
            return array;
        }
    }
}
