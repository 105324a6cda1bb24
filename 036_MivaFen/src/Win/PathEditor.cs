/*
 * Feeds each content-stream operator that the base parser reports to a PdfPageContentAnalysis,
 * turning raw operands into typed Analyze calls. If the analysis enables extended operator
 * information, an XmlFileEditor is built over the same container and buffer, and it receives every
 * operator before the switch runs. For painting, text, XObject and image operators, the visual
 * object that editor produced is read from the first slot of its GenerateDockingPane list, and the
 * list is then cleared, so the analysis gets that object alongside the operator. Numeric operands
 * arrive in a double array whose element 0 holds the operand count, with the operands from index
 * 1. Named resources are resolved through the PdfContentStreamContainer held in the inherited
 * context.
 */
using System;
using System.Collections.Generic;


using System.IO;


using MivaFen.Content;
using MivaFen.Content.Analyzers;
using MivaFen.Core.Cos;

using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Core;

namespace MivaFen.Win
{
    /// <summary>
    /// Content parser whose only job is dispatch: it overrides HandleOperator, and every
    /// per-operator result ends up in the analysis object given to the constructor.
    /// </summary>
    internal class PathEditor : PdfContentParser
    {
        /// <summary>
        /// Null unless the analysis asked for extended operator information. Every null check on it
        /// below chooses between passing the analysis a visual object and passing null.
        /// </summary>
        private XmlFileEditor extendedParser;
        /// <summary>
        /// The receiver of every Analyze call, plus RegisterClient and ConnectActivity. It is set
        /// once in the constructor and never replaced.
        /// </summary>
        private PdfPageContentAnalysis analysis;

        /// <summary>
        /// The same container and byte buffer go to both the base parser and the extended parser,
        /// so both walk the same content bytes.
        /// </summary>
        internal PathEditor(PdfContentStreamContainer container, PdfPageContentAnalysis contentAnalysis, byte[] buffer)
            : base(container, buffer)
        {
            this.analysis = contentAnalysis;
            // The flag is read only here. Once construction is done, extendedParser being null or
            // not is what decides each path in HandleOperator.
            if (contentAnalysis.EnableExtendedOperatorInformation)
            {
                this.extendedParser = new XmlFileEditor(container, -1, buffer);

                // The settings object is filled in completely before it is assigned to Context, so
                // the extended parser never sees a half-configured one.
                XmlFileSettings settings = new XmlFileSettings(null);
                settings.EditDatabase = container.ContentStreamContainer;
                settings.ConnectMemory = false;
                settings.ChangePlugin = true;
                this.extendedParser.Context = settings;
            }
        }
        /// <summary>
        /// Runs once per parsed operator. The extended parser is updated first, then the operator
        /// is mapped to exactly one analysis call, or to two for patterns and forms. Operator types
        /// that no case lists still reach the extended parser, but the analysis is not called for
        /// them.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (this.extendedParser != null)
            {
                // This has to happen before the switch, because the cases below read the visual
                // object this call leaves in GenerateDockingPane. Swapping the order would make
                // them read the previous operator's object.
                this.extendedParser.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
            }

            // All three start as null and stay null when there is no extended parser, so the
            // Analyze methods must accept a null visual object.
            PdfPathVisualObject pathVisualObject = null;
            PdfTextVisualObject textVisualObject = null;
            PdfImageVisualObject imageVisualObject = null;

            switch (operatorType)
            {
                // Inline image. With the extended parser, the already-built image visual object
                // supplies both the stream and the object. Without it, the image dictionary is
                // read and decoded here instead.
                case PdfContentStreamOperatorType.BeginImage:
                    if (this.extendedParser != null)
                    {
                        // Take the single produced object and then clear the list. Clearing keeps
                        // the next painting operator from picking up this image.
                        imageVisualObject = this.extendedParser.GenerateDockingPane[0] as PdfImageVisualObject;
                        this.extendedParser.GenerateDockingPane.Clear();
                        this.analysis.AnalyzeBeginImageOperator(imageVisualObject.Image.CosStream, imageVisualObject);
                    }
                    else
                    {
                        // containerToken and workBuffer are base-class members. The dictionary
                        // that comes back is the inline image's own key set.
                        PdfCosDictionary imageDictionary = containerToken.FindTemplate(workBuffer, 0L, 0);

                        PdfCosObject shortColorSpace = imageDictionary[PdfNames.CS];

                        // The image is decoded through the context container. Its stream is then
                        // copied into a byte array that matches the stream length exactly.
                        PdfVisualImage inlineImage = HandleInlineImage(context as PdfContentStreamContainer, imageDictionary, true, null);

                        PdfCosObject colorSpace = imageDictionary[PdfNames.ColorSpace];

                        byte[] data = new byte[inlineImage.ImageStream.Length];

                        MemoryStream dataStream = new MemoryStream(data);
                        // WriteTo fills the fixed-size MemoryStream. Because the array was sized
                        // from ImageStream.Length, the copy fits without growing it.
                        inlineImage.ImageStream.WriteTo(dataStream);

                        int index;
                        // For image masks every byte is inverted bitwise. For example, 0x0F
                        // becomes 0xF0 and 0x00 becomes 0xFF, which flips each mask bit.
                        if (inlineImage.IsImageMask)
                        {
                            for (index = 0; index < data.Length; index++)
                            {
                                data[index] = (byte)~data[index];
                            }
                        }

                        // The Filter entry is overwritten with null before the dictionary is
                        // passed on, so the analysis does not see the original filter value on
                        // this path.
                        imageDictionary[PdfNames.Filter] = null;

                        // On this path the analysis receives the dictionary itself and no visual
                        // object.
                        this.analysis.AnalyzeBeginImageOperator(imageDictionary, null);
                    }

                    break;
                // This group of operators takes no operands, so each one only signals the
                // analysis.
                case PdfContentStreamOperatorType.BeginText:
                    this.analysis.AnalyzeBeginTextOperator();
                    break;
                case PdfContentStreamOperatorType.EndText:
                    this.analysis.AnalyzeEndTextOperator();
                    break;
                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                    this.analysis.AnalyzeBeginCompatibilitySectionOperator();
                    break;
                case PdfContentStreamOperatorType.EndCompatibilitySection:
                    this.analysis.AnalyzeEndCompatibilitySectionOperator();
                    break;
                case PdfContentStreamOperatorType.CloseSubpath:
                    this.analysis.AnalyzeCloseSubpathOperator();
                    break;
                case PdfContentStreamOperatorType.SaveGraphicsState:
                    this.analysis.AnalyzeSaveGraphicsStateOperator();
                    break;
                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    this.analysis.AnalyzeRestoreGraphicsStateOperator();
                    break;
                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    this.analysis.AnalyzeMoveStartNextTextLineOperator();
                    break;
                // Path-painting and clipping cases share one pattern. When the extended parser
                // exists, its path visual object is taken from slot 0 and the list is cleared.
                // Otherwise null is passed. Each case then calls its own Analyze method.
                case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
                    if (this.extendedParser != null)
                    {
                        pathVisualObject = this.extendedParser.GenerateDockingPane[0] as PdfPathVisualObject;
                        this.extendedParser.GenerateDockingPane.Clear();
                    }
                    this.analysis.AnalyzeCloseFillNonZeroStrokeOperator(pathVisualObject);
                    break;
                case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
                    if (this.extendedParser != null)
                    {
                        pathVisualObject = this.extendedParser.GenerateDockingPane[0] as PdfPathVisualObject;
                        this.extendedParser.GenerateDockingPane.Clear();
                    }
                    this.analysis.AnalyzeCloseFillEvenOddStrokeOperator(pathVisualObject);
                    break;
                case PdfContentStreamOperatorType.FillNonZeroStroke:
                    if (this.extendedParser != null)
                    {
                        pathVisualObject = this.extendedParser.GenerateDockingPane[0] as PdfPathVisualObject;
                        this.extendedParser.GenerateDockingPane.Clear();
                    }
                    this.analysis.AnalyzeFillNonZeroStrokeOperator(pathVisualObject);
                    break;
                case PdfContentStreamOperatorType.FillEvenOddStroke:
                    if (this.extendedParser != null)
                    {
                        pathVisualObject = this.extendedParser.GenerateDockingPane[0] as PdfPathVisualObject;
                        this.extendedParser.GenerateDockingPane.Clear();
                    }
                    this.analysis.AnalyzeFillEvenOddStrokeOperator(pathVisualObject);
                    break;
                case PdfContentStreamOperatorType.FillNonZero:
                    if (this.extendedParser != null)
                    {
                        pathVisualObject = this.extendedParser.GenerateDockingPane[0] as PdfPathVisualObject;
                        this.extendedParser.GenerateDockingPane.Clear();
                    }
                    this.analysis.AnalyzeFillNonZeroOperator(pathVisualObject);
                    break;
                case PdfContentStreamOperatorType.FillNonZero2:
                    if (this.extendedParser != null)
                    {
                        pathVisualObject = this.extendedParser.GenerateDockingPane[0] as PdfPathVisualObject;
                        this.extendedParser.GenerateDockingPane.Clear();
                    }
                    this.analysis.AnalyzeFillNonZero2Operator(pathVisualObject);
                    break;
                case PdfContentStreamOperatorType.Stroke:
                    if (this.extendedParser != null)
                    {
                        pathVisualObject = this.extendedParser.GenerateDockingPane[0] as PdfPathVisualObject;
                        this.extendedParser.GenerateDockingPane.Clear();
                    }
                    this.analysis.AnalyzeStrokeOperator(pathVisualObject);
                    break;
                case PdfContentStreamOperatorType.CloseStroke:
                    if (this.extendedParser != null)
                    {
                        pathVisualObject = this.extendedParser.GenerateDockingPane[0] as PdfPathVisualObject;
                        this.extendedParser.GenerateDockingPane.Clear();
                    }
                    this.analysis.AnalyzeCloseStrokeOperator(pathVisualObject);
                    break;
                case PdfContentStreamOperatorType.EndPath:
                    if (this.extendedParser != null)
                    {
                        pathVisualObject = this.extendedParser.GenerateDockingPane[0] as PdfPathVisualObject;
                        this.extendedParser.GenerateDockingPane.Clear();
                    }
                    this.analysis.AnalyzeEndPathOperator(pathVisualObject);
                    break;
                case PdfContentStreamOperatorType.SetClipNonZero:
                    if (this.extendedParser != null)
                    {
                        pathVisualObject = this.extendedParser.GenerateDockingPane[0] as PdfPathVisualObject;
                        this.extendedParser.GenerateDockingPane.Clear();
                    }
                    this.analysis.AnalyzeSetClipNonZeroOperator(pathVisualObject);
                    break;
                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    if (this.extendedParser != null)
                    {
                        pathVisualObject = this.extendedParser.GenerateDockingPane[0] as PdfPathVisualObject;
                        this.extendedParser.GenerateDockingPane.Clear();
                    }
                    this.analysis.AnalyzeSetClipEvenOddOperator(pathVisualObject);
                    break;
                // Matrix operands sit at indices 1 to 6 in order a, b, c, d, e, f, because index 0
                // is the count.
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    this.analysis.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                // Single-operand state setters read index 1. For example, "0.5 g" arrives as {1,
                // 0.5}.
                case PdfContentStreamOperatorType.SetGrayFill:
                    this.analysis.AnalyzeSetGrayFillOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetGrayStroke:
                    this.analysis.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetRgbStroke:
                    this.analysis.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;
                case PdfContentStreamOperatorType.SetCmykFill:
                    this.analysis.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetCmykStroke:
                    this.analysis.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetMiterLimit:
                    this.analysis.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    this.analysis.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineJoin:
                    // The cast truncates toward zero, so an operand of 1.9 reaches the analysis as
                    // line join 1.
                    this.analysis.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineCap:
                    this.analysis.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineWidth:
                    this.analysis.AnalyzeSetLineWidthOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetLineDashPattern:
                    {
                        // The dash array comes from the first object operand, and the phase from
                        // numeric index 1. If the operand is missing or is not an array, the
                        // analysis receives null for the dash values.
                        PdfCosArray dashArray = null;
                        if (objectOperands.Count > 0)
                        {
                            dashArray = objectOperands[0] as PdfCosArray;
                        }
                        double[] doubles = dashArray != null ? dashArray.ExtractCommand() : null;
                        this.analysis.AnalyzeSetLineDashPatternOperator(doubles, doubleOperands[1]);
                        break;
                    }
                // Path construction operators forward coordinate pairs from index 1 onward: MoveTo
                // and LineTo take one pair, the y and v curves take two, and the c curve takes
                // three.
                case PdfContentStreamOperatorType.MoveTo:
                    this.analysis.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.LineTo:
                    this.analysis.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.CCurveTo:
                    this.analysis.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.YCurveTo:
                    this.analysis.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.VCurveTo:
                    this.analysis.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
                case PdfContentStreamOperatorType.SetStrokeColor:
                    {
                        // Color operands vary in number with the current color space (1 for gray,
                        // 3 for RGB, 4 for CMYK), so the declared count decides how many values
                        // are copied.
                        double[] doubles = CopyCountedOperands(doubleOperands);
                        this.analysis.AnalyzeSetStrokeColorOperator(doubles);
                        break;
                    }
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    {
                        // The operand name is first looked up as a color-space resource. If
                        // nothing is found, the name itself is used, which covers device spaces
                        // named directly, such as DeviceRGB.
                        PdfCosName name = null;
                        PdfCosObject cosObject = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            cosObject = (this.context as PdfContentStreamContainer).GetColorSpaceResource(name);
                            if (cosObject == null)
                            {
                                cosObject = name;
                            }
                        }
                        // With no object operand, both name and cosObject are null, and the null
                        // is what CreateFromCosColorSpace receives.
                        this.analysis.AnalyzeSetFillColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(cosObject));
                        break;
                    }
                // Same resolution as the fill color space, but reported to the stroke side of the
                // analysis.
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    {
                        PdfCosName name = null;
                        PdfCosObject cosObject = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            cosObject = (this.context as PdfContentStreamContainer).GetColorSpaceResource(name);
                            if (cosObject == null)
                            {
                                cosObject = name;
                            }
                        }
                        this.analysis.AnalyzeSetStrokeColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(cosObject));
                        break;
                    }
                // Text-state operators forward their numeric operands from index 1. The rendering
                // mode is truncated to int the same way line join and cap are.
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    this.analysis.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetWordSpacing:
                    this.analysis.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    this.analysis.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextRise:
                    this.analysis.AnalyzeSetTextRiseOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextLeading:
                    this.analysis.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.SetTextRendering:
                    this.analysis.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
                    break;
                case PdfContentStreamOperatorType.MoveTextPosition:
                    this.analysis.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    this.analysis.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.SetTextMatrix:
                    this.analysis.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                // The font resource is resolved from the name, and the size is read only when the
                // count at index 0 is positive. Otherwise the analysis receives a size of 0.0.
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    {
                        PdfCosName name = null;
                        PdfCosDictionary font = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            font = (this.context as PdfContentStreamContainer).GetFontResource(name);
                        }
                        double dFontSize = 0.0;
                        if (doubleOperands[0] > 0)
                        {
                            dFontSize = doubleOperands[1];
                        }
                        this.analysis.AnalyzeSetTextFontAndSizeOperator(name, dFontSize, font);
                        break;
                    }
                // The four text-showing cases each pull an optional string or array from the first
                // object operand, plus the text visual object when the extended parser exists, and
                // clear the list after reading.
                case PdfContentStreamOperatorType.ShowText:
                    {
                        PdfCosString text = null;
                        if (objectOperands.Count > 0)
                        {
                            text = objectOperands[0] as PdfCosString;
                        }
                        if (extendedParser != null)
                        {
                            textVisualObject = extendedParser.GenerateDockingPane[0] as PdfTextVisualObject;
                            extendedParser.GenerateDockingPane.Clear();
                        }
                        this.analysis.AnalyzeShowTextOperator(text, textVisualObject);
                        break;
                    }
                // This variant carries an array of strings and numbers rather than one string, so
                // the operand is cast to PdfCosArray.
                case PdfContentStreamOperatorType.ShowText2:
                    {
                        PdfCosArray textArray = null;
                        if (objectOperands.Count > 0)
                        {
                            textArray = objectOperands[0] as PdfCosArray;
                        }
                        if (extendedParser != null)
                        {
                            textVisualObject = extendedParser.GenerateDockingPane[0] as PdfTextVisualObject;
                            extendedParser.GenerateDockingPane.Clear();
                        }
                        this.analysis.AnalyzeShowText2Operator(textArray, textVisualObject);
                        break;
                    }
                case PdfContentStreamOperatorType.ShowText3:
                    {
                        PdfCosString text = null;
                        if (objectOperands.Count > 0)
                        {
                            text = objectOperands[0] as PdfCosString;
                        }
                        if (extendedParser != null)
                        {
                            textVisualObject = extendedParser.GenerateDockingPane[0] as PdfTextVisualObject;
                            extendedParser.GenerateDockingPane.Clear();
                        }
                        this.analysis.AnalyzeShowText3Operator(text, textVisualObject);
                        break;
                    }
                case PdfContentStreamOperatorType.ShowText4:
                    {
                        PdfCosString text = null;
                        if (objectOperands.Count > 0)
                        {
                            text = objectOperands[0] as PdfCosString;
                        }
                        if (extendedParser != null)
                        {
                            textVisualObject = extendedParser.GenerateDockingPane[0] as PdfTextVisualObject;
                            extendedParser.GenerateDockingPane.Clear();
                        }
                        // This variant also forwards the two numeric operands at indices 1 and 2,
                        // which come before the string.
                        this.analysis.AnalyzeShowText4Operator(text, doubleOperands[1], doubleOperands[2], textVisualObject);
                        break;
                    }
                // The tag name is optional, and the second object operand is passed as a property
                // dictionary. If that operand is not a dictionary, the as-cast hands the analysis
                // null.
                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                    {
                        PdfCosName name = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                        }
                        this.analysis.AnalyzeDefineMarkedContentPropertyListOperator(name, objectOperands[1] as PdfCosDictionary);
                        break;
                    }
                // A marked-content point with only a tag; a missing or non-name operand becomes
                // null.
                case PdfContentStreamOperatorType.DefineMarkedContent:
                    {
                        PdfCosName name = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                        }
                        this.analysis.AnalyzeDefineMarkedContentOperator(name);
                        break;
                    }
                // SetFillColor uses the counted copy the same way SetStrokeColor does.
                case PdfContentStreamOperatorType.SetFillColor:
                    {
                        double[] doubles = CopyCountedOperands(doubleOperands);
                        this.analysis.AnalyzeSetFillColorOperator(doubles);
                        break;
                    }
                // Numeric components are copied only when the count is positive. For a pattern
                // given by name alone, such as "/P0 scn", the count is 0 and the analysis gets
                // null rather than an empty array.
                case PdfContentStreamOperatorType.SetFillColorN:
                    {
                        double[] doubles = null;
                        if (doubleOperands[0] > 0.0)
                        {
                            doubles = CopyCountedOperands(doubleOperands);
                        }
                        PdfCosName name = null;
                        PdfCosDictionary dictionary = null;
                        // The name is also looked up as a pattern resource. A dictionary is only
                        // found when the name refers to a pattern.
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            dictionary = (this.context as PdfContentStreamContainer).GetPatternResource(name);
                        }
                        this.analysis.AnalyzeSetFillColorNOperator(doubles, name);
                        // The pattern is registered only after the color call, and only when it
                        // resolved. The ancestors set goes with it so the analysis knows which
                        // dictionaries lead to this one.
                        if (dictionary != null)
                        {
                            this.analysis.RegisterClient(dictionary, ancestors);
                        }
                        break;
                    }
                // Mirror of SetFillColorN for stroking: the same count test, the same pattern
                // lookup, and RegisterClient is called in the same order.
                case PdfContentStreamOperatorType.SetStrokeColorN:
                    {
                        double[] doubles = null;
                        if (doubleOperands[0] > 0.0)
                        {
                            doubles = CopyCountedOperands(doubleOperands);
                        }
                        PdfCosName name = null;
                        PdfCosDictionary dictionary = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            dictionary = (this.context as PdfContentStreamContainer).GetPatternResource(name);
                        }
                        this.analysis.AnalyzeSetStrokeColorNOperator(doubles, name);
                        if (dictionary != null)
                        {
                            this.analysis.RegisterClient(dictionary, ancestors);
                        }
                        break;
                    }
                case PdfContentStreamOperatorType.SetGraphicsState:
                    {
                        PdfCosName name = null;
                        PdfCosDictionary dictionary = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            // The graphics-state resource is cast with as, so a resource that is
                            // not a dictionary reaches the analysis as null along with its name.
                            dictionary = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(name) as PdfCosDictionary;
                        }
                        this.analysis.AnalyzeSetGraphicsStateOperator(name, dictionary);
                        break;
                    }
                case PdfContentStreamOperatorType.SetShading:
                    {
                        PdfCosName name = null;
                        PdfCosDictionary dictionary = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                            // The shading resource is resolved by name. If it is not found, the
                            // analysis gets the name with a null dictionary.
                            dictionary = (this.context as PdfContentStreamContainer).GetShadingResource(name);
                        }
                        this.analysis.AnalyzeSetShadingOperator(name, dictionary);
                        break;
                    }
                case PdfContentStreamOperatorType.SetRenderingIntent:
                    {
                        PdfCosName name = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                        }
                        this.analysis.AnalyzeSetRenderingIntentOperator(name);
                        break;
                    }
                // Same operand handling as the marked-content property-list point above, but it
                // opens a sequence that EndMarkedContent closes.
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    {
                        PdfCosName name = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                        }
                        this.analysis.AnalyzeBeginMarkedContentPropertyListOperator(name, objectOperands[1] as PdfCosDictionary);
                        break;
                    }
                case PdfContentStreamOperatorType.BeginMarkedContent:
                    {
                        PdfCosName name = null;
                        if (objectOperands.Count > 0)
                        {
                            name = objectOperands[0] as PdfCosName;
                        }
                        this.analysis.AnalyzeBeginMarkedContentOperator(name);
                        break;
                    }
                case PdfContentStreamOperatorType.EndMarkedContent:
                    this.analysis.AnalyzeEndMarkedContentOperator();
                    break;
                // Follows the same pull-and-clear path-object pattern as the other painting
                // operators.
                case PdfContentStreamOperatorType.FillOddEven:
                    if (this.extendedParser != null)
                    {
                        pathVisualObject = this.extendedParser.GenerateDockingPane[0] as PdfPathVisualObject;
                        this.extendedParser.GenerateDockingPane.Clear();
                    }
                    this.analysis.AnalyzeFillOddEvenOperator(pathVisualObject);
                    break;
                case PdfContentStreamOperatorType.DisplayXObject:
                    {
                        // The XObject name is read straight from the first object operand and
                        // resolved as a stream. A resource that is not a stream gives null, which
                        // sends control to the final else branch.
                        PdfCosName name = objectOperands[0] as PdfCosName;
                        PdfCosStream xObject = (this.context as PdfContentStreamContainer).GetXObjectResource(name) as PdfCosStream;

                        if (xObject != null)
                        {
                            // The value ClearEditor returns for the given key decides the split:
                            // when it matches, the stream is handled as an image XObject, and
                            // otherwise as a form.
                            if (xObject.ClearEditor(ActivatorEditor.ConnectActivity(1103), null) == ActivatorEditor.ConnectActivity(13389))
                            {
                                if (this.extendedParser != null)
                                {
                                    imageVisualObject = this.extendedParser.GenerateDockingPane[0] as PdfImageVisualObject;
                                    this.extendedParser.GenerateDockingPane.Clear();
                                }
                                // Image XObjects are the only XObject case that pulls a visual
                                // object from the extended parser.
                                this.analysis.AnalyzeDisplayImageXObjectOperator(name, xObject, imageVisualObject);
                            }
                            else
                            {
                                this.analysis.AnalyzeDisplayFormXObjectOperator(name, xObject);
                                // For forms, ConnectActivity receives the stream and the ancestors
                                // set after the form call, so the analysis has already recorded
                                // the operator when it is called.
                                this.analysis.ConnectActivity(xObject, ancestors);
                            }
                        }
                        else
                        {
                            // An unresolved XObject is still reported on the image path, with a
                            // null stream and a null visual object.
                            this.analysis.AnalyzeDisplayImageXObjectOperator(name, xObject, imageVisualObject);
                        }
                        break;
                    }
                // Type 3 glyph metrics: the width pair at indices 1 and 2, plus, in the second
                // case, the bounding box corners at indices 3 to 6.
                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                    this.analysis.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                    this.analysis.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    break;
                case PdfContentStreamOperatorType.SetRgbFill:
                    this.analysis.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
                    break;
                // The rectangle operands are x, y, width and height at indices 1 to 4.
                case PdfContentStreamOperatorType.Rectangle:
                    this.analysis.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                    break;
            }
        }

        /// <summary>
        /// Returns a new array holding the operands after the count slot, never more than the array
        /// actually holds. For example, {3, 0.1, 0.2, 0.3} gives {0.1, 0.2, 0.3}, a declared count
        /// of 5 with only 2 values present gives 2 values, and a count of 0 or less gives an empty
        /// array.
        /// </summary>
        private static double[] CopyCountedOperands(double[] doubleOperands)
        {
            double declared = doubleOperands[0];
            int available = doubleOperands.Length - 1;
            // Math.Min caps the declared count at the values present, and the int cast truncates.
            // A declared 2.7 with 4 values present copies 2. A NaN count fails the > 0.0 test and
            // copies nothing.
            int count = (declared > 0.0) ? (int)Math.Min(declared, (double)available) : 0;
            double[] doubles = new double[count];
            // Copying starts at source index 1 so the count slot itself is left out of the result.
            Array.Copy(doubleOperands, 1, doubles, 0, count);
            return doubles;
        }

    }
}
