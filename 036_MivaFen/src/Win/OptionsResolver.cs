/*
 * Turns each content-stream operator reported by the parser base into a typed operator object and
 * hands it, with the ancestor set, to the page transform's ReplaceEmulator. HandleOperator
 * dispatches on the operator type and reads numeric operands from index 1 onward; for colour
 * components it treats slot 0 as the count. Resource-backed operators (colour space, shading,
 * font, XObject) look up their named resource through the parser's context container. When the
 * transform has EnableExtendedOperatorInformation set, every operator is first fed to a second
 * parser. The visual object that parser leaves in FormatControl is attached to path, clipping,
 * text and image operators and then cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics;
using System.IO;
using MivaFen.Core.Cos;

using MivaFen.Graphics.Operators;
using MivaFen.Content;
using MivaFen.Transforms;
using MivaFen.Core.Encryption;
using MivaFen.Core;

namespace MivaFen.Win
{
    /// <summary>
    /// Parser subclass whose only job is the HandleOperator override; the base constructor receives
    /// the same container and byte array that the optional second parser gets.
    /// </summary>
    internal class OptionsResolver : PdfContentParser
    {
        /// <summary>
        /// Second parser, created only when extended operator information is enabled; while it is
        /// null, every visual object passed to operators stays null.
        /// </summary>
        private AssistantQueue sessionInstance;
        /// <summary>
        /// Page transform that receives every operator built here through ReplaceEmulator.
        /// </summary>
        PdfPageTransform windowHeader;
        /// <summary>
        /// The transform is stored first because HandleOperator sends each built operator to it,
        /// whichever branch of the flag check below runs.
        /// </summary>
        internal OptionsResolver(PdfContentStreamContainer itemContainer, PdfPageTransform wrapperSet,
            byte[] queryID)
            : base(itemContainer, queryID)
        {
            this.windowHeader = wrapperSet;

            // Without this flag no second parser exists, and HandleOperator skips both the
            // forwarding and the FormatControl reads.
            if (wrapperSet.EnableExtendedOperatorInformation)
            {
                // The second parser shares the item container and query bytes with this parser, so
                // it sees the same operand data and resources.
                sessionInstance = new AssistantQueue(itemContainer, -1, queryID);
                // Context for the second parser, built with a null argument and pointed at the
                // container's ContentStreamContainer; the two boolean settings are used exactly as
                // given.
                ClientInvoker env = new ClientInvoker(null);
                env.ListFile = itemContainer.ContentStreamContainer;
                env.IncreaseControl = false;
                env.OrderOptions = true;

                // Assigned after all three settings are made, so the second parser receives a
                // fully configured context.
                sessionInstance.Context = env;
            }
        }

        /// <summary>
        /// Builds at most one operator object per call. Operand counts are not checked here, so
        /// each branch indexes the operand arrays at the positions its operator type requires.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands,
            List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Runs before any operator is built, so by the time a branch below reads FormatControl
            // it holds what the second parser produced for this same operator.
            if (sessionInstance != null)
            {
                sessionInstance.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
            }

            // Stays null for operator types that no branch matches, and the final null check then
            // skips the transform call.
            PdfContentStreamOperator emulator = null;

            // These operator types take no operands, so a generic operator carrying only the type
            // is enough.
            if (operatorType == PdfContentStreamOperatorType.BeginText
            || operatorType == PdfContentStreamOperatorType.BeginCompatibilitySection
            || operatorType == PdfContentStreamOperatorType.EndMarkedContent
            || operatorType == PdfContentStreamOperatorType.EndText
            || operatorType == PdfContentStreamOperatorType.EndCompatibilitySection
            || operatorType == PdfContentStreamOperatorType.CloseSubpath
            || operatorType == PdfContentStreamOperatorType.SaveGraphicsState
            || operatorType == PdfContentStreamOperatorType.RestoreGraphicsState
            || operatorType == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                emulator = new PdfContentStreamOperator(operatorType);
            }
            else if (operatorType == PdfContentStreamOperatorType.CloseFillNonZeroStroke
            || operatorType == PdfContentStreamOperatorType.CloseFillEvenOddStroke
            || operatorType == PdfContentStreamOperatorType.FillNonZeroStroke
            || operatorType == PdfContentStreamOperatorType.FillEvenOddStroke
            || operatorType == PdfContentStreamOperatorType.FillNonZero
            || operatorType == PdfContentStreamOperatorType.FillNonZero2
            || operatorType == PdfContentStreamOperatorType.FillOddEven
            || operatorType == PdfContentStreamOperatorType.EndPath
            || operatorType == PdfContentStreamOperatorType.Stroke
            || operatorType == PdfContentStreamOperatorType.CloseStroke)
            {
                // Fill, stroke and end-path operators all become one painting operator class that
                // carries the operator type plus an optional path visual.
                PdfPathVisualObject visual = null;

                if (sessionInstance != null)
                {
                    // The first FormatControl entry becomes the path visual; a non-path entry
                    // becomes null through the as cast. The list is cleared so the entry cannot
                    // carry over to a later operator.
                    visual = sessionInstance.FormatControl[0] as PdfPathVisualObject;
                    sessionInstance.FormatControl.Clear();
                }

                emulator = new PdfPathPaintingOperator(operatorType, visual);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetClipNonZero
            || operatorType == PdfContentStreamOperatorType.SetClipEvenOdd)
            {
                // Clipping uses the same take-first-then-clear pattern as path painting, but
                // builds a clipping operator instead.
                PdfPathVisualObject visual = null;

                if (sessionInstance != null)
                {
                    visual = sessionInstance.FormatControl[0] as PdfPathVisualObject;
                    sessionInstance.FormatControl.Clear();
                }

                emulator = new PdfPathClippingOperator(operatorType, visual);
            }
            else if (operatorType == PdfContentStreamOperatorType.CCurveTo)
            {
                // Six numbers are read from indices 1 to 6; index 0 is never read as a coordinate
                // in any branch.
                emulator = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                    doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }

            else if (operatorType == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // Matrix operands a to f come from indices 1 to 6 in order.
                emulator = new PdfConcatenateMatrixOperator(doubleOperands[1],
                    doubleOperands[2], doubleOperands[3],
                    doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidth)
            {
                emulator = new PdfSetType3GlyphWidthOperator(doubleOperands[1],
                    doubleOperands[2]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
            {
                emulator = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1],
                    doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5],
                doubleOperands[6]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetGrayFill)
            {
                emulator = new PdfSetGrayFillOperator(doubleOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetGrayStroke)
            {
                emulator = new PdfSetGrayStrokeOperator(doubleOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetRgbFill)
            {
                emulator = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetRgbStroke)
            {
                emulator = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetCmykFill)
            {
                emulator = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                    doubleOperands[4]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetCmykStroke)
            {
                emulator = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                    doubleOperands[4]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetFlatnessTolerance)
            {
                emulator = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetLineJoin)
            {
                // The numeric operand is cast straight to the line-join enum, so a fractional
                // value is truncated by the cast.
                emulator = new PdfSetLineJoinOperator((PdfLineJoin)doubleOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetLineCap)
            {
                // The numeric operand is cast straight to the line-cap enum, with the same
                // truncation as line join.
                emulator = new PdfSetLineCapOperator((PdfLineCap)doubleOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.LineTo)
            {
                emulator = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
            }

            else if (operatorType == PdfContentStreamOperatorType.MoveTo)
            {
                emulator = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetMiterLimit)
            {
                emulator = new PdfSetMiterLimitOperator(doubleOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.Rectangle)
            {
                emulator = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2],
                    doubleOperands[3], doubleOperands[4]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetFillColor)
            {
                // Slot 0 is the component count. For example, [3, 0.2, 0.4, 0.6] gives a
                // three-element array {0.2, 0.4, 0.6} copied from index 1.
                double[] colorComponents = new double[(int)doubleOperands[0]];
                Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

                emulator = new PdfSetFillColorOperator(colorComponents);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetStrokeColor)
            {
                // Same count-then-copy layout as the fill branch, passed to the stroke operator
                // instead.
                double[] colorComponents = new double[(int)doubleOperands[0]];
                Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

                emulator = new PdfSetStrokeColorOperator(colorComponents);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Components stay null when the count in slot 0 is zero, as when only a pattern
                // name is given.
                double[] colorComponents = null;
                if (doubleOperands[0] > 0)
                {
                    colorComponents = new double[(int)doubleOperands[0]];
                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                }

                PdfCosName patternResource = null;
                // A first object operand that is not a name becomes a null pattern resource
                // through the as cast.
                if (objectOperands.Count > 0)
                {
                    patternResource = objectOperands[0] as PdfCosName;

                }

                emulator = new PdfSetFillColorNOperator(colorComponents, patternResource);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // Mirrors the fill-colour-N branch: optional components from the numeric array and
                // an optional pattern name.
                double[] colorComponents = null;
                if (doubleOperands[0] > 0)
                {
                    colorComponents = new double[(int)doubleOperands[0]];
                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                }

                PdfCosName patternResource = null;
                if (objectOperands.Count > 0)
                {
                    patternResource = objectOperands[0] as PdfCosName;

                }

                emulator = new PdfSetStrokeColorNOperator(colorComponents, patternResource);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                emulator = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.MoveTextPosition)
            {
                emulator = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
            }

            else if (operatorType == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                emulator = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetTextLeading)
            {
                emulator = new PdfSetTextLeadingOperator(doubleOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetTextMatrix)
            {
                emulator = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2],
                    doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetTextRendering)
            {
                emulator = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetTextRise)
            {
                emulator = new PdfSetTextRiseOperator(doubleOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetWordSpacing)
            {
                emulator = new PdfSetWordSpacingOperator(doubleOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                emulator = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.VCurveTo)
            {
                emulator = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                    doubleOperands[4]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetLineWidth)
            {
                emulator = new PdfSetLineWidthOperator(doubleOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.YCurveTo)
            {
                emulator = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                    doubleOperands[4]);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfCosName id = null;
                PdfCosObject item = null;

                // With no object operand, both name and colour-space object stay null and are
                // still passed to CreateFromCosColorSpace.
                if (objectOperands.Count > 0)
                {
                    id = objectOperands[0] as PdfCosName;
                    // The name is resolved against the container's colour-space resources first.
                    item = (context as PdfContentStreamContainer).GetColorSpaceResource(id as PdfCosName);

                    // If no resource has that name, the name itself is used as the colour-space
                    // object, which covers names that are not resources.
                    if (item == null)
                    {
                        item = id;
                    }
                }

                emulator = new PdfSetFillColorSpaceOperator(id, MivaFen.Graphics.PdfColorSpace.CreateFromCosColorSpace(item));
                (emulator as PdfSetFillColorSpaceOperator).Context = context as PdfContentStreamContainer;
            }

            else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                PdfCosName id = null;
                PdfCosObject item = null;

                if (objectOperands.Count > 0)
                {
                    id = objectOperands[0] as PdfCosName;
                    // Same lookup and name fallback as the fill colour space, assigned to the
                    // stroke operator.
                    item = (context as PdfContentStreamContainer).GetColorSpaceResource(id as PdfCosName);

                    if (item == null)
                    {
                        item = id;
                    }
                }

                emulator = new PdfSetStrokeColorSpaceOperator(id, MivaFen.Graphics.PdfColorSpace.CreateFromCosColorSpace(item));
                (emulator as PdfSetStrokeColorSpaceOperator).Context = context as PdfContentStreamContainer;
            }

            else if (operatorType == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName id = null;

                // Only the resource name is passed on; unlike the shading and font branches, no
                // lookup is done here.
                if (objectOperands.Count > 0)
                {
                    id = objectOperands[0] as PdfCosName;
                }

                emulator = new PdfSetGraphicsStateOperator(id);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetShading)
            {
                PdfCosName id = null;
                PdfCosDictionaryContainer shading = null;

                if (objectOperands.Count > 0)
                {
                    id = objectOperands[0] as PdfCosName;
                    // A resource that is not a dictionary container becomes a null shading through
                    // the as cast, while the name is still kept.
                    shading = (context as PdfContentStreamContainer).GetShadingResource(id as PdfCosName)
                        as PdfCosDictionaryContainer;
                }

                emulator = new PdfSetShadingOperator(id, shading);
            }

            else if (operatorType == PdfContentStreamOperatorType.SetRenderingIntent)
            {
                PdfCosName id = null;

                if (objectOperands.Count > 0)
                {
                    id = objectOperands[0] as PdfCosName;
                }

                emulator = new PdfSetRenderingIntentOperator(id);
            }

            else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                PdfCosName id = null;

                if (objectOperands.Count > 0)
                {
                    id = objectOperands[0] as PdfCosName;
                }

                // The second object operand is passed without checking the count, unlike the
                // first.
                emulator = new PdfBeginMarkedContentPropertyListOperator(id, objectOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                PdfCosName id = null;

                if (objectOperands.Count > 0)
                {
                    id = objectOperands[0] as PdfCosName;
                }

                emulator = new PdfBeginMarkedContentOperator(id);

            }

            else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
            {
                PdfCosName id = null;

                if (objectOperands.Count > 0)
                {
                    id = objectOperands[0] as PdfCosName;
                }

                // Takes the same name-plus-second-operand form as the begin-property-list branch.
                emulator = new PdfDefineMarkedContentPropertyListOperator(id, objectOperands[1]);

            }

            else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContent)
            {
                PdfCosName id = null;

                if (objectOperands.Count > 0)
                {
                    id = objectOperands[0] as PdfCosName;
                }

                emulator = new PdfDefineMarkedContentOperator(id);

            }

            else if (operatorType == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                PdfCosArray dashArray = null;

                if (objectOperands.Count > 0)
                {
                    dashArray = objectOperands[0] as PdfCosArray;
                }

                // The dash array is converted through ListPartition only when the first object
                // operand is an array. The phase is read from numeric index 1.
                emulator = new PdfSetLineDashPatternOperator(dashArray != null ? dashArray.ListPartition() : null,
                    doubleOperands[1]);
            }

            else if (operatorType == PdfContentStreamOperatorType.DisplayXObject)
            {
                // XObject names are taken from the first object operand without a count check, and
                // the stream is looked up in the container's XObject resources.
                PdfCosName id = objectOperands[0] as PdfCosName;
                var container = context as PdfContentStreamContainer;
                var xObjectStream = (container.GetXObjectResource(id) as PdfCosStream);
                PdfImageVisualObject extented = null;

                if (sessionInstance != null)
                {
                    // The count is checked before reading FormatControl, so an empty list leaves
                    // the image visual null.
                    if (sessionInstance.FormatControl.Count > 0)
                    {
                        extented = sessionInstance.FormatControl[0] as PdfImageVisualObject;
                        sessionInstance.FormatControl.Clear();
                    }
                }

                if (xObjectStream != null)
                {
                    // When one value read from the stream through CloneRegistry matches a second
                    // ProcessAttribute value, the XObject becomes an image operator with its
                    // stream and visual. Any other value becomes a form operator carrying only the
                    // name.
                    if (xObjectStream.CloneRegistry(ProcessAttribute.JoinLine(1103), null) == ProcessAttribute.JoinLine(13389))
                    {
                        emulator = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName,
                            xObjectStream, extented);
                    }

                    else
                    {
                        emulator = new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);
                    }
                }
                else
                {
                    // An unresolved name still produces an image operator, with a null stream and
                    // whatever visual was taken.
                    emulator = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, null, extented);
                }

                // The context is set after the branches so image and form operators both get the
                // same container.
                emulator.Context = container;
            }

            else if (operatorType == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                PdfCosName id = null;
                PdfFont font = null;

                if (objectOperands.Count > 0)
                {
                    id = objectOperands[0] as PdfCosName;
                    // The font dictionary is looked up by name; a missing one leaves the font
                    // null, and the operator still records the name and size.
                    var fontDictionary = (context as PdfContentStreamContainer).GetFontResource(id);

                    if (fontDictionary != null)
                    {
                        font = PdfFont.CleanTreeNode(fontDictionary);
                    }
                }

                // The font size comes from numeric index 1 and the context is set afterwards, as
                // with the colour-space branches.
                emulator = new PdfSetTextFontAndSizeOperator(id, doubleOperands[1], font);
                emulator.Context = context as PdfContentStreamContainer;
            }

            else if (operatorType == PdfContentStreamOperatorType.ShowText)
            {
                PdfCosString id = null;

                // A first operand that is not a string becomes a null id through the as cast.
                if (objectOperands.Count > 0)
                {
                    id = objectOperands[0] as PdfCosString;
                }

                PdfTextVisualObject extented = null;

                // Text visuals are taken with a count check and the list is cleared, as in the
                // XObject branch.
                if (sessionInstance != null)
                {
                    if (sessionInstance.FormatControl.Count > 0)
                    {
                        extented = sessionInstance.FormatControl[0] as PdfTextVisualObject;
                        sessionInstance.FormatControl.Clear();
                    }
                }

                emulator = new PdfShowTextOperator(id, extented);

            }

            else if (operatorType == PdfContentStreamOperatorType.ShowText2)
            {
                // This variant expects an array operand rather than a string, and is otherwise
                // handled like ShowText.
                PdfCosArray id = null;

                if (objectOperands.Count > 0)
                {
                    id = objectOperands[0] as PdfCosArray;
                }

                PdfTextVisualObject extented = null;

                if (sessionInstance != null)
                {
                    if (sessionInstance.FormatControl.Count > 0)
                    {
                        extented = sessionInstance.FormatControl[0] as PdfTextVisualObject;
                        sessionInstance.FormatControl.Clear();
                    }
                }

                emulator = new PdfShowText2Operator(id, extented);

            }

            else if (operatorType == PdfContentStreamOperatorType.ShowText3)
            {
                // Same string operand and visual pickup as ShowText, passed to a different
                // operator class.
                PdfCosString id = null;

                if (objectOperands.Count > 0)
                {
                    id = objectOperands[0] as PdfCosString;
                }

                PdfTextVisualObject extented = null;

                if (sessionInstance != null)
                {
                    if (sessionInstance.FormatControl.Count > 0)
                    {
                        extented = sessionInstance.FormatControl[0] as PdfTextVisualObject;
                        sessionInstance.FormatControl.Clear();
                    }
                }

                emulator = new PdfShowText3Operator(id, extented);

            }

            else if (operatorType == PdfContentStreamOperatorType.ShowText4)
            {
                PdfCosString id = null;

                if (objectOperands.Count > 0)
                {
                    id = objectOperands[0] as PdfCosString;
                }

                PdfTextVisualObject extented = null;

                if (sessionInstance != null)
                {
                    if (sessionInstance.FormatControl.Count > 0)
                    {
                        extented = sessionInstance.FormatControl[0] as PdfTextVisualObject;
                        sessionInstance.FormatControl.Clear();
                    }
                }

                // Besides the string and visual, this variant passes the numbers at indices 1 and
                // 2 to its operator.
                emulator = new PdfShowText4Operator(id, doubleOperands[1], doubleOperands[2], extented);

            }

            else if (operatorType == PdfContentStreamOperatorType.BeginImage)
            {

                PdfImageVisualObject extented = null;

                // When the second parser holds an entry, the inline image is rebuilt from that
                // visual's image dictionary and stream bytes rather than from this parser's own
                // buffer.
                if (sessionInstance != null && sessionInstance.FormatControl.Count > 0)
                {
                    extented = sessionInstance.FormatControl[0] as PdfImageVisualObject;
                    sessionInstance.FormatControl.Clear();

                    // The visual comes from an as cast, so it is dereferenced here on the
                    // assumption that the first entry is an image visual.
                    emulator = new PdfBeginImageDataOperator(extented.Image.CosStream as PdfCosDictionary,
                        extented.Image.ImageStream.ToArray(), extented);
                }
                else
                {
                    // Without a visual, the inline image dictionary is read from the base parser's
                    // workBuffer through syncObjectHeader.
                    var postAttribute = syncObjectHeader.ProcessResource(workBuffer, 0, 0);
                    var colorSpaceID = postAttribute[PdfNames.CS] as PdfCosName;

                    // HandleInlineImage builds the image from that dictionary; its stream supplies
                    // the bytes copied below.
                    PdfVisualImage spec = HandleInlineImage(context as PdfContentStreamContainer, postAttribute, true, null);

                    // Both the colour-space entry and its name are read before the dictionary is
                    // changed, and both are kept on the operator.
                    var colorSpace = postAttribute[PdfNames.ColorSpace];
                    // The buffer is sized to the stream length, so WriteTo fills the fixed-size
                    // MemoryStream exactly.
                    var streamBytes = new byte[spec.ImageStream.Length];
                    var memo = new MemoryStream(streamBytes);
                    spec.ImageStream.WriteTo(memo);

                    // For image masks each byte is bitwise inverted. For example 0xF0 becomes
                    // 0x0F, so every mask bit is flipped in the stored bytes.
                    if (spec.IsImageMask)
                    {
                        for (int i = 0; i < streamBytes.Length; i++)
                        {
                            streamBytes[i] = (byte)~streamBytes[i];
                        }
                    }

                    // The Filter entry is cleared so the dictionary paired with these bytes
                    // declares no filter.
                    postAttribute[PdfNames.Filter] = null;

                    // This path builds the operator with no visual, from the edited dictionary and
                    // the copied bytes.
                    emulator = new PdfBeginImageDataOperator(postAttribute, streamBytes);

                    (emulator as PdfBeginImageDataOperator).OriginalColorSpace = colorSpace;
                    (emulator as PdfBeginImageDataOperator).OriginalColorSpaceID = colorSpaceID;
                }
            }

            // Unmatched operator types leave the emulator null, so nothing is sent to the
            // transform for them.
            if (emulator != null)
            {
                // The ancestor set from the parser goes to the transform unchanged, together with
                // the operator built above.
                windowHeader.ReplaceEmulator(emulator, ancestors);
            }
        }
    }
}
