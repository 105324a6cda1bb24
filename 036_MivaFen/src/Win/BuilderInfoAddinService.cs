/*
 * Turns each operator reported by the content-stream parser base class into a typed operator
 * object and hands it to the page transform given at construction. HandleOperator gets a double
 * array whose element 0 the code treats as the count of numeric operands, with the numbers
 * themselves after it. It also gets a list of object operands; each branch reads the operands it
 * needs from these two places. Named resources (colour spaces, shadings, XObjects, fonts) are
 * looked up through the inherited context, cast to PdfContentStreamContainer. Inline image bytes
 * are read directly from the parser's input stream instead of from the operands.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Transforms;


namespace MivaFen.Win
{
    internal class BuilderInfoAddinService : MivaFen.Content.PdfContentParser
    {
        /// <summary>
        /// Receives, through ExitImage, every operator object that HandleOperator builds, in the
        /// order the operators are handled.
        /// </summary>
        private PdfPageTransform pageTransform;
        /// <summary>
        /// Replaced on every SetTextFontAndSize operator. It is built from the resolved font's
        /// UnregisterSolution, or set to null when the font resource is not found, so it never
        /// keeps a helper from an earlier font.
        /// </summary>
        private ActionFactoryAddinService currentFontHelper;

        // Creates the handler for parsing a content stream.
        internal BuilderInfoAddinService(PdfPageTransform pageTransform)
        {
            this.pageTransform = pageTransform;
        }

        // Copies the numeric operands that follow the operand count, limited to those actually present.
        private static double[] CopyOperandValues(double[] doubleOperands)
        {
            // Element 0 is read as the count and truncated by the int cast, so 2.9 becomes 2. The
            // array must have at least one element, or indexing it throws
            // IndexOutOfRangeException.
            int count = (int)doubleOperands[0];
            if (count < 0)
            {
                count = 0;
            }
            // Clamping to the elements actually present keeps Array.Copy in range. For {5, 0.1,
            // 0.2, 0.3} the count 5 becomes 3 and the result is {0.1, 0.2, 0.3}; a negative count
            // gives an empty array.
            if (count > doubleOperands.Length - 1)
            {
                count = doubleOperands.Length - 1;
            }
            double[] values = new double[count];
            Array.Copy(doubleOperands, 1, values, 0, count);
            return values;
        }

        // Overide to handle the operator.
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Stays null for any operator type that no branch below handles, so the null check at
            // the end drops such operators.
            PdfContentStreamOperator activeNode = null;
            // Operators in this group are built from the type alone, and no operand is read.
            if (operatorType == PdfContentStreamOperatorType.CloseFillNonZeroStroke || operatorType == PdfContentStreamOperatorType.CloseFillEvenOddStroke || operatorType == PdfContentStreamOperatorType.FillNonZeroStroke || operatorType == PdfContentStreamOperatorType.FillEvenOddStroke || operatorType == PdfContentStreamOperatorType.BeginText || operatorType == PdfContentStreamOperatorType.BeginCompatibilitySection || operatorType == PdfContentStreamOperatorType.EndMarkedContent || operatorType == PdfContentStreamOperatorType.EndText || operatorType == PdfContentStreamOperatorType.EndCompatibilitySection || operatorType == PdfContentStreamOperatorType.FillNonZero || operatorType == PdfContentStreamOperatorType.FillNonZero2 || operatorType == PdfContentStreamOperatorType.FillOddEven || operatorType == PdfContentStreamOperatorType.CloseSubpath || operatorType == PdfContentStreamOperatorType.EndPath || operatorType == PdfContentStreamOperatorType.SaveGraphicsState || operatorType == PdfContentStreamOperatorType.RestoreGraphicsState || operatorType == PdfContentStreamOperatorType.Stroke || operatorType == PdfContentStreamOperatorType.CloseStroke || operatorType == PdfContentStreamOperatorType.MoveStartNextTextLine || operatorType == PdfContentStreamOperatorType.SetClipNonZero || operatorType == PdfContentStreamOperatorType.SetClipEvenOdd)
            {
                activeNode = new PdfContentStreamOperator(operatorType);
            }
            else if (operatorType == PdfContentStreamOperatorType.CCurveTo)
            {
                // Numeric operands are read from index 1 on, because index 0 holds their count;
                // for this curve, doubleOperands[1] through [6] are the six coordinates in order.
                activeNode = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (operatorType == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                activeNode = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidth)
            {
                activeNode = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
            {
                activeNode = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetGrayFill)
            {
                activeNode = new PdfSetGrayFillOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetGrayStroke)
            {
                activeNode = new PdfSetGrayStrokeOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetRgbFill)
            {
                activeNode = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetRgbStroke)
            {
                activeNode = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetCmykFill)
            {
                activeNode = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetCmykStroke)
            {
                activeNode = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetFlatnessTolerance)
            {
                activeNode = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetLineJoin)
            {
                // The double is truncated to int and cast straight to the enum, so 1.0 yields the
                // PdfLineJoin value 1.
                activeNode = new PdfSetLineJoinOperator((PdfLineJoin)(int)doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetLineCap)
            {
                activeNode = new PdfSetLineCapOperator((PdfLineCap)(int)doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.LineTo)
            {
                activeNode = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
            }
            else if (operatorType == PdfContentStreamOperatorType.MoveTo)
            {
                activeNode = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetMiterLimit)
            {
                activeNode = new PdfSetMiterLimitOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.Rectangle)
            {
                activeNode = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetFillColor)
            {
                // The number of colour components depends on the colour space, so every present
                // operand is copied instead of reading fixed indices.
                double[] values = CopyOperandValues(doubleOperands);

                activeNode = new PdfSetFillColorOperator(values);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetStrokeColor)
            {
                double[] values = CopyOperandValues(doubleOperands);

                activeNode = new PdfSetStrokeColorOperator(values);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetFillColorN)
            {
                double[] values = null;
                // With a count of zero, values stays null rather than becoming an empty array, so
                // an operator that has only a name operand gets a null component array.
                if (doubleOperands[0] > 0)
                {
                    values = CopyOperandValues(doubleOperands);
                }
                PdfCosName name = null;
                if (objectOperands.Count > 0)
                {
                    // The as cast yields null when the first object operand is not a name.
                    name = objectOperands[0] as PdfCosName;
                }

                activeNode = new PdfSetFillColorNOperator(values, name);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                double[] values = null;
                if (doubleOperands[0] > 0)
                {
                    values = CopyOperandValues(doubleOperands);
                }
                PdfCosName name = null;
                if (objectOperands.Count > 0)
                {
                    name = objectOperands[0] as PdfCosName;
                }

                activeNode = new PdfSetStrokeColorNOperator(values, name);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                activeNode = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.MoveTextPosition)
            {
                activeNode = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
            }
            else if (operatorType == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                activeNode = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetTextLeading)
            {
                activeNode = new PdfSetTextLeadingOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetTextMatrix)
            {
                activeNode = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                    doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetTextRendering)
            {
                activeNode = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetTextRise)
            {
                activeNode = new PdfSetTextRiseOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetWordSpacing)
            {
                activeNode = new PdfSetWordSpacingOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                activeNode = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.VCurveTo)
            {
                activeNode = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetLineWidth)
            {
                activeNode = new PdfSetLineWidthOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.YCurveTo)
            {
                activeNode = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfCosName name = null;
                PdfCosObject colorSpace = null;
                if (objectOperands.Count > 0)
                {
                    name = objectOperands[0] as PdfCosName;

                    // The context is cast and used without a null check, so this branch needs a
                    // PdfContentStreamContainer context whenever a name operand is present.
                    PdfContentStreamContainer container = context as PdfContentStreamContainer;
                    colorSpace = container.GetColorSpaceResource(name);
                    // A name with no colour-space resource, such as a device colour-space name, is
                    // passed on as the colour space itself. With no object operand at all, both
                    // name and colorSpace stay null.
                    if (colorSpace == null)
                    {
                        colorSpace = name;
                    }
                }

                activeNode = new PdfSetFillColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
                // Through CleanPackage, the operator also keeps the same container the resource
                // was looked up in.
                activeNode.CleanPackage = context as PdfContentStreamContainer;
            }
            else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                PdfCosName name = null;
                PdfCosObject colorSpace = null;
                if (objectOperands.Count > 0)
                {
                    name = objectOperands[0] as PdfCosName;

                    PdfContentStreamContainer container = context as PdfContentStreamContainer;
                    colorSpace = container.GetColorSpaceResource(name);
                    if (colorSpace == null)
                    {
                        colorSpace = name;
                    }
                }

                // Mirrors the fill branch above, for the stroking colour space.
                activeNode = new PdfSetStrokeColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
                activeNode.CleanPackage = context as PdfContentStreamContainer;
            }
            else if (operatorType == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName name = null;
                if (objectOperands.Count > 0)
                {
                    name = objectOperands[0] as PdfCosName;
                }

                activeNode = new PdfSetGraphicsStateOperator(name);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetShading)
            {
                PdfCosName name = null;
                PdfCosDictionaryContainer cosShading = null;
                if (objectOperands.Count > 0)
                {
                    name = objectOperands[0] as PdfCosName;

                    PdfContentStreamContainer container = context as PdfContentStreamContainer;
                    // A shading resource that is not a PdfCosDictionaryContainer gives a null
                    // cosShading, while the name is still kept.
                    cosShading = container.GetShadingResource(name) as PdfCosDictionaryContainer;
                }

                activeNode = new PdfSetShadingOperator(name, cosShading);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetRenderingIntent)
            {
                PdfCosName name = null;
                if (objectOperands.Count > 0)
                {
                    name = objectOperands[0] as PdfCosName;
                }

                activeNode = new PdfSetRenderingIntentOperator(name);
            }
            else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                PdfCosName name = null;
                if (objectOperands.Count > 0)
                {
                    name = objectOperands[0] as PdfCosName;
                }

                // The second object operand is optional here and becomes null when it is absent.
                activeNode = new PdfBeginMarkedContentPropertyListOperator(name, objectOperands.Count > 1 ? objectOperands[1] : null);

            }
            else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                PdfCosName name = null;
                if (objectOperands.Count > 0)
                {
                    name = objectOperands[0] as PdfCosName;
                }

                activeNode = new PdfBeginMarkedContentOperator(name);
            }
            else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
            {
                PdfCosName name = null;
                if (objectOperands.Count > 0)
                {
                    name = objectOperands[0] as PdfCosName;
                }

                activeNode = new PdfDefineMarkedContentPropertyListOperator(name, objectOperands.Count > 1 ? objectOperands[1] : null);
            }
            else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContent)
            {
                PdfCosName name = null;
                if (objectOperands.Count > 0)
                {
                    name = objectOperands[0] as PdfCosName;
                }

                activeNode = new PdfDefineMarkedContentOperator(name);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                PdfCosArray cosArray = null;
                if (objectOperands.Count > 0)
                {
                    cosArray = objectOperands[0] as PdfCosArray;
                }
                // The dash array comes from the first object operand and the phase from numeric
                // operand 1; a missing or non-array first operand gives a null dash array.
                double[] dashArray = cosArray != null ? cosArray.DeleteDevice() : null;
                activeNode = new PdfSetLineDashPatternOperator(dashArray, doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.DisplayXObject)
            {
                string subType = null;
                PdfCosName name = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
                PdfContentStreamContainer container = context as PdfContentStreamContainer;
                PdfCosStream cosShading = container.GetXObjectResource(name);
                // The subtype is read only when the XObject resource resolves; otherwise subType
                // stays null.
                if (cosShading != null)
                {
                    subType = cosShading.OpenDrive(VectorSiteAddinService.EditPlugin(775), null);
                }

                // Only a subtype equal to the string returned by
                // VectorSiteAddinService.EditPlugin(4833) selects the image operator; every other
                // subtype selects the form operator.
                if (subType == VectorSiteAddinService.EditPlugin(4833))
                {
                    activeNode = new PdfDisplayImageXObjectOperator(name);
                }
                else
                {
                    activeNode = new PdfDisplayFormXObjectOperator(name);
                }
            }
            else if (operatorType == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                PdfCosName name = null;
                PdfFont font = null;
                if (objectOperands.Count > 0)
                {
                    name = objectOperands[0] as PdfCosName;

                    PdfContentStreamContainer container = context as PdfContentStreamContainer;
                    // PdfFont.DisablePath runs only when the font resource resolves. An unknown
                    // name leaves font null, while the size from numeric operand 1 is still kept.
                    PdfCosDictionary cosFont = container.GetFontResource(name);
                    if (cosFont != null)
                    {
                        font = PdfFont.DisablePath(cosFont);
                    }
                }

                PdfSetTextFontAndSizeOperator setTextFontAndSizeOperator = new PdfSetTextFontAndSizeOperator(name, doubleOperands[1], font);
                setTextFontAndSizeOperator.CleanPackage = context as PdfContentStreamContainer;
                if (font != null)
                {
                    this.currentFontHelper = new ActionFactoryAddinService(font.UnregisterSolution, null);
                }
                else
                {
                    this.currentFontHelper = null;
                }

                activeNode = setTextFontAndSizeOperator;
            }
            else if (operatorType == PdfContentStreamOperatorType.ShowText)
            {
                PdfCosString text = null;
                if (objectOperands.Count > 0)
                {
                    // A text operand of some other type becomes null through the as cast.
                    text = objectOperands[0] as PdfCosString;
                }

                activeNode = new PdfShowTextOperator(text);
            }
            else if (operatorType == PdfContentStreamOperatorType.ShowText2)
            {
                PdfCosArray textFragments = null;
                if (objectOperands.Count > 0)
                {
                    textFragments = objectOperands[0] as PdfCosArray;
                }

                activeNode = new PdfShowText2Operator(textFragments);
            }
            else if (operatorType == PdfContentStreamOperatorType.ShowText3)
            {
                PdfCosString text = null;
                if (objectOperands.Count > 0)
                {
                    text = objectOperands[0] as PdfCosString;
                }

                activeNode = new PdfShowText3Operator(text);
            }
            else if (operatorType == PdfContentStreamOperatorType.ShowText4)
            {
                PdfCosString text = null;
                if (objectOperands.Count > 0)
                {
                    text = objectOperands[0] as PdfCosString;
                }

                // Besides the string, this operator takes two numbers, read from numeric operands
                // 1 and 2.
                activeNode = new PdfShowText4Operator(text, doubleOperands[1], doubleOperands[2]);
            }
            else if (operatorType == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline image data does not arrive as operands. The image dictionary is read with
                // timerCount.EditNetwork, and the raw bytes that follow are then read one at a
                // time from timerCount.DisconnectForm.
                PdfCosDictionary cosDictionary = timerCount.EditNetwork(workBuffer, 0L, 0);
                int num = timerCount.DisconnectForm.ReadByte();
                // The first byte read is the separator after the dictionary and is not copied. A
                // CR followed by LF is consumed as a single separator, so neither byte reaches the
                // image data.
                if (num == '\r')
                {
                    if (timerCount.DisconnectForm.Peek() == '\n')
                    {
                        num = timerCount.DisconnectForm.ReadByte();
                    }
                }

                TreeNodeLoaderAddinService streamBuilder = new TreeNodeLoaderAddinService();
                int num2 = 0;
                while (num != -1)
                {
                    if (num == 69) // 'E'
                    {
                        num = timerCount.DisconnectForm.ReadByte();
                        streamBuilder.WriteByte((byte)num);
                        if (num == 73) // 'I'
                        {
                            if (ActivatorDictionaryAddinService.EditPlugin(timerCount.DisconnectForm.Peek()))
                            {
                                if (ActivatorDictionaryAddinService.EditPlugin(num2) || num2 == '>' || num2 == '~')
                                {
                                    break;
                                }
                            }
                        }
                    }
                    // num2 holds the byte before the current one; the check above uses it as the
                    // byte that came before E.
                    num2 = num;
                    num = timerCount.DisconnectForm.ReadByte();
                    streamBuilder.WriteByte((byte)num);
                }

                // The operator gets the parsed dictionary and whatever
                // streamBuilder.DisableToolbar returns for the collected bytes.
                activeNode = new PdfBeginImageDataOperator(cosDictionary, streamBuilder.DisableToolbar());
            }

            // Only operators that a branch actually built reach pageTransform.ExitImage, one per
            // handled call.
            if (activeNode != null)
            {
                this.pageTransform.ExitImage(activeNode);
            }
        }
    }
}
