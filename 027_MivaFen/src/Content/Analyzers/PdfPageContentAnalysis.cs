/*
 * An abstract base for content-stream analyzers: subclasses override the empty Analyze callbacks,
 * and BatchBuildTeltanex runs a pass over the current context. A pass joins the decoded bytes of
 * every Contents stream into one PdfBlockStream and hands it, with this object and the shared work
 * buffer, to an AssistantStream parser. CloneDirectory and Register run the same pass over a form
 * XObject or tiling pattern by swapping the context field and restoring it afterward. Setup and
 * CleanUp bracket every pass, nested ones included. The HashSet given to the outermost pass goes
 * unchanged to each nested pass.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Content.Analyzers
{
    public abstract class PdfPageContentAnalysis
    {
        /// <summary>
        /// The container whose content the next pass reads. Nested passes replace it and then put
        /// the outer value back.
        /// </summary>
        protected PdfContentStreamContainer context;
        /// <summary>
        /// Scratch buffer of 8192 bytes, created once per instance. Every pass on this instance,
        /// nested ones included, passes this same array to its parser.
        /// </summary>
        protected byte[] workBuffer;
        /// <summary>
        /// Off by default. Within this class it is only stored and returned through the property.
        /// </summary>
        protected bool enableExtendedOperatorInformation;

        public PdfPageContentAnalysis()
        {
            workBuffer = new byte[8192];
            enableExtendedOperatorInformation = false;
        }


        public PdfContentStreamContainer Context
        {
            get { return context; }
            // Only code in this assembly can set the context, for example
            // PdfPageContentAnalyzer.RunAnalysis.
            internal set { context = value; }
        }

        public bool EnableExtendedOperatorInformation
        {
            get { return enableExtendedOperatorInformation; }
            set { enableExtendedOperatorInformation = value; }
        }

        #region internal methods
        /// <summary>
        /// Requires a non-null context, because ContentStreamContainer is read from it at once. If
        /// Contents is not an array, the `as` cast yields null and the container object itself
        /// becomes the only entry. That entry adds bytes only if it is a PdfCosStream.
        /// </summary>
        internal virtual void BatchBuildTeltanex(System.Collections.Generic.HashSet<PdfCosDictionary> syncObjectHandle)
        {
            Setup();

            PdfCosArray cosContents = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (cosContents == null)
            {
                cosContents = new PdfCosArray();
                cosContents.Add(Context.ContentStreamContainer);
            }

            if (cosContents != null)
            {
                AssistantStream contentParser = new AssistantStream(context, this, workBuffer);
                contentParser.Context = context;
                PdfBlockStream singleStream = new PdfBlockStream();
                for (int i = 0; i < cosContents.Length; i++)
                {
                    // Entries that are not streams contribute nothing and are skipped without
                    // error.
                    PdfCosStream cosStream = cosContents[i] as PdfCosStream;
                    if (cosStream != null)
                    {
                        singleStream.HideTeltanex(cosStream.DecodedStream);
                        // A space goes after each stream so the last token of one stream cannot
                        // run into the first token of the next. For example, "Q" then "q" stays as
                        // "Q q" rather than "Qq".
                        singleStream.WriteByte((byte)' ');
                    }
                }
                // Writing left the position at the end of the data, so the stream is rewound
                // before the parser reads it.
                singleStream.Position = 0;
                // The same set the caller passed in reaches the parser, so nested passes started
                // from parsing share its entries.
                contentParser.ParseContent(singleStream, false, false, syncObjectHandle);
                contentParser.HandleEndParsing();
            }

            // Runs only when parsing returns normally. An exception from the parser skips CleanUp.
            CleanUp();
        }

        /// <summary>
        /// Runs a full pass over the given stream as a form XObject, then restores the previous
        /// context. The restore is not in a finally block, so an exception leaves the form as the
        /// context.
        /// </summary>
        internal void CloneDirectory(PdfCosStream syncObjectHandle, System.Collections.Generic.HashSet<PdfCosDictionary> firstNode)
        {
            PdfContentStreamContainer resClearMaskFill = context;
            context = new PdfFormXObject(syncObjectHandle);
            BatchBuildTeltanex(firstNode);
            context = resClearMaskFill;
        }

        /// <summary>
        /// Runs a nested pass only when DeployDatabase yields a PdfTilingPattern. Any other result,
        /// or null, leaves the context unchanged and parses nothing.
        /// </summary>
        internal void Register(PdfCosDictionary syncObjectHandle, System.Collections.Generic.HashSet<PdfCosDictionary> firstNode)
        {
            PdfTilingPattern result = PdfPattern.DeployDatabase(syncObjectHandle) as PdfTilingPattern;
            if (result != null)
            {
                PdfContentStreamContainer outerScope = context;
                // The pattern's own container becomes the context, so operators inside the pattern
                // reach the same callbacks as page content.
                context = result.PatternContainer;
                BatchBuildTeltanex(firstNode);
                context = outerScope;
            }
        }

        #endregion

        #region virtual methods
        /// <summary>
        /// Every callback is an empty virtual method, so a subclass overrides only the operators it
        /// cares about and the rest are ignored.
        /// </summary>
        public virtual void AnalyzeBeginTextOperator()
        { }

        public virtual void AnalyzeEndTextOperator()
        { }

        public virtual void AnalyzeBeginCompatibilitySectionOperator()
        { }

        public virtual void AnalyzeEndCompatibilitySectionOperator()
        { }

        public virtual void AnalyzeEndMarkedContentOperator()
        { }

        public virtual void AnalyzeCloseSubpathOperator()
        { }

        public virtual void AnalyzeSaveGraphicsStateOperator()
        { }

        public virtual void AnalyzeRestoreGraphicsStateOperator()
        { }

        public virtual void AnalyzeMoveStartNextTextLineOperator()
        { }

        /// <summary>
        /// The path callbacks receive a PdfPathVisualObject, while the path-building callbacks
        /// further down receive raw coordinates.
        /// </summary>
        public virtual void AnalyzeCloseFillNonZeroStrokeOperator(PdfPathVisualObject pathVisualObject)
        { }

        public virtual void AnalyzeCloseFillEvenOddStrokeOperator(PdfPathVisualObject pathVisualObject)
        { }

        public virtual void AnalyzeFillNonZeroStrokeOperator(PdfPathVisualObject pathVisualObject)
        { }

        public virtual void AnalyzeFillEvenOddStrokeOperator(PdfPathVisualObject pathVisualObject)
        { }

        public virtual void AnalyzeFillNonZeroOperator(PdfPathVisualObject pathVisualObject)
        { }

        public virtual void AnalyzeFillNonZero2Operator(PdfPathVisualObject pathVisualObject)
        { }

        public virtual void AnalyzeFillOddEvenOperator(PdfPathVisualObject pathVisualObject)
        { }

        public virtual void AnalyzeEndPathOperator(PdfPathVisualObject pathVisualObject)
        { }

        public virtual void AnalyzeStrokeOperator(PdfPathVisualObject pathVisualObject)
        { }

        public virtual void AnalyzeCloseStrokeOperator(PdfPathVisualObject pathVisualObject)
        { }

        public virtual void AnalyzeSetClipNonZeroOperator(PdfPathVisualObject pathVisualObject)
        { }

        public virtual void AnalyzeSetClipEvenOddOperator(PdfPathVisualObject pathVisualObject)
        { }

        /// <summary>
        /// Six numbers are the two control points and the end point. The V and Y variants below
        /// take four, one control point fewer.
        /// </summary>
        public virtual void AnalyzeCCurveToOperator(double x1, double y1, double x2, double y2, double x3, double y3)
        { }

        public virtual void AnalyzeVCurveToOperator(double x1, double y1, double x2, double y2)
        { }

        public virtual void AnalyzeYCurveToOperator(double x1, double y1, double x2, double y2)
        { }

        public virtual void AnalyzeConcatenateMatrixOperator(double m11, double m12, double m21, double m22, double tx, double ty)
        { }

        public virtual void AnalyzeSetType3GlyphWidthOperator(double x, double y)
        { }

        public virtual void AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(double x, double y, double x1, double y1, double x2, double y2)
        { }

        public virtual void AnalyzeSetGrayFillOperator(double g)
        { }

        public virtual void AnalyzeSetGrayStrokeOperator(double g)
        { }

        public virtual void AnalyzeSetRgbFillOperator(double r, double g, double b)
        { }

        public virtual void AnalyzeSetRgbStrokeOperator(double r, double g, double b)
        { }

        public virtual void AnalyzeSetCmykFillOperator(double c, double m, double y, double k)
        { }

        public virtual void AnalyzeSetCmykStrokeOperator(double c, double m, double y, double k)
        { }

        public virtual void AnalyzeSetFlatnessToleranceOperator(double value)
        { }

        public virtual void AnalyzeSetLineJoinOperator(int value)
        { }

        public virtual void AnalyzeSetLineCapOperator(int value)
        { }

        public virtual void AnalyzeSetMiterLimitOperator(double value)
        { }

        public virtual void AnalyzeSetLineWidthOperator(double value)
        { }

        /// <summary>
        /// The dash array and offset come as parsed numbers. An empty array is passed as given.
        /// </summary>
        public virtual void AnalyzeSetLineDashPatternOperator(double[] dashPattern, double dashOffset)
        { }

        public virtual void AnalyzeMoveToOperator(double x, double y)
        { }

        public virtual void AnalyzeLineToOperator(double x, double y)
        { }

        public virtual void AnalyzeRectangleOperator(double x, double y, double width, double height)
        { }

        public virtual void AnalyzeSetCharacterSpacingOperator(double value)
        { }

        public virtual void AnalyzeSetWordSpacingOperator(double value)
        { }

        public virtual void AnalyzeSetTextLeadingOperator(double value)
        { }

        public virtual void AnalyzeSetTextHorizontalScalingOperator(double value)
        { }

        public virtual void AnalyzeSetTextRiseOperator(double value)
        { }

        public virtual void AnalyzeSetTextRenderingOperator(int value)
        { }

        public virtual void AnalyzeMoveTextPositionOperator(double x, double y)
        { }

        public virtual void AnalyzeMoveTextPositionSetLeadingOperator(double x, double y)
        { }

        public virtual void AnalyzeSetTextMatrixOperator(double a, double b, double c, double d, double e, double f)
        { }

        /// <summary>
        /// The font name comes with its resolved dictionary, so an override does not need to look
        /// it up in the resources.
        /// </summary>
        public virtual void AnalyzeSetTextFontAndSizeOperator(PdfCosName cosFontID, double fontSize, PdfCosDictionary cosFontDictionary)
        { }

        /// <summary>
        /// The four show-text callbacks differ in operand shape: a string, an array of strings and
        /// adjustments, or a string with word and character spacing.
        /// </summary>
        public virtual void AnalyzeShowTextOperator(PdfCosString cosText, PdfTextVisualObject textVisualObject)
        { }

        public virtual void AnalyzeShowText2Operator(PdfCosArray cosText, PdfTextVisualObject textVisualObject)
        { }

        public virtual void AnalyzeShowText3Operator(PdfCosString cosText, PdfTextVisualObject textVisualObject)
        { }

        public virtual void AnalyzeShowText4Operator(PdfCosString cosText, double wordSpacing, double characterSpacing, PdfTextVisualObject textVisualObject)
        { }

        public virtual void AnalyzeSetFillColorOperator(double[] colorComponents)
        { }

        public virtual void AnalyzeSetStrokeColorOperator(double[] colorComponents)
        { }

        /// <summary>
        /// For pattern colours the pattern name comes with the components. Non-pattern callers may
        /// pass a null name.
        /// </summary>
        public virtual void AnalyzeSetFillColorNOperator(double[] colorComponents, PdfCosName cosPatternID)
        { }

        public virtual void AnalyzeSetStrokeColorNOperator(double[] colorComponents, PdfCosName cosPatternID)
        { }

        public virtual void AnalyzeSetFillColorSpaceOperator(PdfCosName cosColorSpaceID, PdfColorSpace colorSpace)
        { }

        public virtual void AnalyzeSetStrokeColorSpaceOperator(PdfCosName cosColorSpaceID, PdfColorSpace colorSpace)
        { }

        public virtual void AnalyzeSetGraphicsStateOperator(PdfCosName cosGraphicsStateID, PdfCosDictionary cosGraphicsState)
        { }

        public virtual void AnalyzeSetShadingOperator(PdfCosName cosShadingID, PdfCosDictionary cosShading)
        { }

        public virtual void AnalyzeSetRenderingIntentOperator(PdfCosName cosRenderingIntent)
        { }

        public virtual void AnalyzeBeginMarkedContentPropertyListOperator(PdfCosName cosTag, PdfCosDictionary cosProperties)
        { }

        public virtual void AnalyzeBeginMarkedContentOperator(PdfCosName cosTag)
        { }

        public virtual void AnalyzeDefineMarkedContentPropertyListOperator(PdfCosName cosTag, PdfCosDictionary cosProperties)
        { }

        public virtual void AnalyzeDefineMarkedContentOperator(PdfCosName cosTag)
        { }

        public virtual void AnalyzeDisplayImageXObjectOperator(PdfCosName cosImageID, PdfCosStream cosImage, PdfImageVisualObject imageVisualObject)
        { }

        /// <summary>
        /// Receives the form stream. A subclass that wants to descend into the form can call
        /// CloneDirectory with it and the shared set.
        /// </summary>
        public virtual void AnalyzeDisplayFormXObjectOperator(PdfCosName cosFormXObjectID, PdfCosStream cosFormXObject)
        { }

        public virtual void AnalyzeBeginImageOperator(PdfCosDictionary cosImage, PdfImageVisualObject imageVisualObject)
        { }

        /// <summary>
        /// Called at the start of every BatchBuildTeltanex, including nested form and pattern
        /// passes. A second Setup can therefore run before the outer pass's CleanUp.
        /// </summary>
        public virtual void Setup()
        { }

        /// <summary>
        /// Called at the end of every completed pass, nested passes included, in reverse order of
        /// their Setup calls.
        /// </summary>
        public virtual void CleanUp()
        { }
        #endregion
    }
}
