using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Content.Analyzers
{
	/// <summary>
	/// Base class for all page content analyzers.
	/// </summary>
	public abstract class PdfPageContentAnalysis
	{
        #region Fields

        /// <summary>
        /// Content stream container used as context.
        /// </summary>
        protected PdfContentStreamContainer context;

        /// <summary>
        /// A reusable work buffer.
        /// </summary>
        protected byte[] workBuffer;

        /// <summary>
        /// A flag indicating whether to collect extended operator information.
        /// </summary>
        protected bool enableExtendedOperatorInformation;

        #endregion

        #region Constructor

        /// <summary>
        /// Implementation of Constructor of PdfPageContentAnalysis.
        /// </summary>
        public PdfPageContentAnalysis()
		{
            // The buffer holds 0x2000 = 8192 bytes. It is made once per instance and handed to
            // every parser created in GeneratePlugin, so nested form or pattern analyses share it.
            workBuffer = new byte[0x2000];
            // Extended operator information is off unless a caller sets
            // EnableExtendedOperatorInformation before analysis starts.
            enableExtendedOperatorInformation = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the content stream container used as context.
        /// </summary>
        public PdfContentStreamContainer Context 
        {
            get 
            {
                return context;
            }
            // Only the assembly can change the context. DetachQueue and ExtractWindow also swap
            // the field directly for the length of a nested analysis.
            internal set 
            {
                context = value;
            }
        }

        /// <summary>
        /// Gets or sets whether context should preserve extended information about content stream operators.
        /// </summary>
        public bool EnableExtendedOperatorInformation
        {
            get
            {
                return enableExtendedOperatorInformation;
            }
            set
            {
                enableExtendedOperatorInformation = value;
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Joins the content streams of the current context and parses them, reporting the operators to this analysis.
        /// </summary>
        internal virtual void GeneratePlugin(System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> addressInstance)
        {
            // Setup runs before the Contents lookup, so an override sees the context before any
            // operator hook fires. It runs again for every nested form or pattern analysis.
            Setup();
            // For a page, Contents may be an array of streams. If it is missing or not an array,
            // the cast yields null and the fallback below applies.
            PdfCosArray contentsArray = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (contentsArray == null)
            {
                // With no Contents array, a single Contents stream is used; otherwise the container
                // itself is treated as the only content
                // stream. This covers forms and tiling patterns, whose dictionary is also their
                // stream. Any entry that is not a stream is skipped in the loop.
                contentsArray = new PdfCosArray();
                contentsArray.Add(context.ContentStreamContainer[PdfNames.Contents] as PdfCosStream ?? Context.ContentStreamContainer);
            }
            if (contentsArray != null)
            {
                // The parser gets this analysis as its hook target, plus the shared work buffer.
                // The context is set again on the next line.
                OptionsEditor domNode = new OptionsEditor(context, this, workBuffer);
                domNode.Context = context;
                // All decoded streams are joined into one buffer, so an operator or operand split
                // across two streams still parses as one token sequence.
                PdfBlockStream blockStream = new PdfBlockStream();
                for (int i = 0; i < contentsArray.Length; i++)
                {
                    PdfCosStream ContentsItem = contentsArray[i] as MivaFen.Core.Cos.PdfCosStream;
                    if (ContentsItem != null)
                    {
                        blockStream.CopyToolbar(ContentsItem.DecodedStream);
                        // A space after each stream keeps the last token of one stream from
                        // merging with the first token of the next. For example, "Q" followed by
                        // "q" would otherwise read as "Qq".
                        blockStream.WriteByte((byte)' ');
                    }
                }
                // Writing left the position at the end. Without this rewind the parser would start
                // at the end and find no operators.
                blockStream.Position = 0;
                // The set passed in goes to the parser unchanged. The same set also flows into
                // nested DetachQueue and ExtractWindow calls through their second argument.
                domNode.ParseContent(blockStream, false, false, addressInstance);
                // Called once after the whole joined stream is parsed, before CleanUp. This lets
                // the parser finish any pending state while the context is still set.
                domNode.HandleEndParsing();
            }
            // CleanUp runs after the end-of-parse handling, so overrides can rely on every hook
            // for this context having been called.
            CleanUp();
        }

        /// <summary>
        /// Analyzes the content of a form XObject.
        /// </summary>
        internal void DetachQueue(PdfCosStream addressInstance, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> queryHeader)
        {
            // GeneratePlugin works on the context field, so the current one is saved and put back
            // afterward. An analysis of a page can then descend into a form and continue with the
            // page's context.
            PdfContentStreamContainer oldContext = context;
            // A new form wrapper is built on every call, even when the same stream is analyzed
            // again.
            context = new PdfFormXObject(addressInstance);
            GeneratePlugin(queryHeader);
            context = oldContext;
        }

        /// <summary>
        /// Analyzes the content of a tiling pattern.
        /// </summary>
        internal void ExtractWindow(MivaFen.Core.Cos.PdfCosDictionary addressInstance, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> queryHeader)
        {
            // Only tiling patterns have content to analyze. Any other pattern type, or a
            // dictionary that does not resolve to a pattern, is ignored without calling Setup or
            // CleanUp.
            PdfTilingPattern tilingPattern = PdfPattern.JoinPlugin(addressInstance) as PdfTilingPattern;
            if (tilingPattern != null)
            {
                PdfContentStreamContainer oldContext = context;
                // The pattern's own content container becomes the context for the nested parse.
                // The outer context is restored afterward, just as in DetachQueue.
                context = tilingPattern.PatternContainer;
                GeneratePlugin(queryHeader);
                context = oldContext;
            }
        }

        #endregion

        #region Virtual methods

        /// <summary>
        /// Implementation of AnalyzeBeginTextOperator.
        /// </summary>
        public virtual void AnalyzeBeginTextOperator()
        {
        }

        /// <summary>
        /// Implementation of AnalyzeEndTextOperator.
        /// </summary>
        public virtual void AnalyzeEndTextOperator()
        {
        }

        /// <summary>
        /// Implementation of AnalyzeBeginCompatibilitySectionOperator.
        /// </summary>
        public virtual void AnalyzeBeginCompatibilitySectionOperator()
        {
        }

        /// <summary>
        /// Implementation of AnalyzeEndCompatibilitySectionOperator.
        /// </summary>
        public virtual void AnalyzeEndCompatibilitySectionOperator()
        {
        }

        /// <summary>
        /// Implementation of AnalyzeEndMarkedContentOperator.
        /// </summary>
        public virtual void AnalyzeEndMarkedContentOperator()
        {
        }

        /// <summary>
        /// Implementation of AnalyzeCloseSubpathOperator.
        /// </summary>
        public virtual void AnalyzeCloseSubpathOperator()
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSaveGraphicsStateOperator.
        /// </summary>
        public virtual void AnalyzeSaveGraphicsStateOperator()
        {
        }

        /// <summary>
        /// Implementation of AnalyzeRestoreGraphicsStateOperator.
        /// </summary>
        public virtual void AnalyzeRestoreGraphicsStateOperator()
        {
        }

        /// <summary>
        /// Implementation of AnalyzeMoveStartNextTextLineOperator.
        /// </summary>
        public virtual void AnalyzeMoveStartNextTextLineOperator()
        {
        }

        /// <summary>
        /// Implementation of AnalyzeCloseFillNonZeroStrokeOperator.
        /// </summary>
        public virtual void AnalyzeCloseFillNonZeroStrokeOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeCloseFillEvenOddStrokeOperator.
        /// </summary>
        public virtual void AnalyzeCloseFillEvenOddStrokeOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeFillNonZeroStrokeOperator.
        /// </summary>
        public virtual void AnalyzeFillNonZeroStrokeOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeFillEvenOddStrokeOperator.
        /// </summary>
        public virtual void AnalyzeFillEvenOddStrokeOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeFillNonZeroOperator.
        /// </summary>
        public virtual void AnalyzeFillNonZeroOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeFillNonZero2Operator.
        /// </summary>
        public virtual void AnalyzeFillNonZero2Operator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeFillOddEvenOperator.
        /// </summary>
        public virtual void AnalyzeFillOddEvenOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeEndPathOperator.
        /// </summary>
        public virtual void AnalyzeEndPathOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeStrokeOperator.
        /// </summary>
        public virtual void AnalyzeStrokeOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeCloseStrokeOperator.
        /// </summary>
        public virtual void AnalyzeCloseStrokeOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetClipNonZeroOperator.
        /// </summary>
        public virtual void AnalyzeSetClipNonZeroOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetClipEvenOddOperator.
        /// </summary>
        public virtual void AnalyzeSetClipEvenOddOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeCCurveToOperator.
        /// </summary>
        public virtual void AnalyzeCCurveToOperator(double x1, double y1, double x2, double y2, double x3, double y3)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeVCurveToOperator.
        /// </summary>
        public virtual void AnalyzeVCurveToOperator(double x1, double y1, double x2, double y2)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeYCurveToOperator.
        /// </summary>
        public virtual void AnalyzeYCurveToOperator(double x1, double y1, double x2, double y2)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeConcatenateMatrixOperator.
        /// </summary>
        public virtual void AnalyzeConcatenateMatrixOperator(double m11, double m12, double m21, double m22, double tx, double ty)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetType3GlyphWidthOperator.
        /// </summary>
        public virtual void AnalyzeSetType3GlyphWidthOperator(double x, double y)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetType3GlyphWidthAndBoundingBoxOperator.
        /// </summary>
        public virtual void AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(double x, double y, double x1, double y1, double x2, double y2)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetGrayFillOperator.
        /// </summary>
        public virtual void AnalyzeSetGrayFillOperator(double g)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetGrayStrokeOperator.
        /// </summary>
        public virtual void AnalyzeSetGrayStrokeOperator(double g)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetRgbFillOperator.
        /// </summary>
        public virtual void AnalyzeSetRgbFillOperator(double r, double g, double b)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetRgbStrokeOperator.
        /// </summary>
        public virtual void AnalyzeSetRgbStrokeOperator(double r, double g, double b)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetCmykFillOperator.
        /// </summary>
        public virtual void AnalyzeSetCmykFillOperator(double c, double m, double y, double k)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetCmykStrokeOperator.
        /// </summary>
        public virtual void AnalyzeSetCmykStrokeOperator(double c, double m, double y, double k)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetFlatnessToleranceOperator.
        /// </summary>
        public virtual void AnalyzeSetFlatnessToleranceOperator(double value)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetLineJoinOperator.
        /// </summary>
        public virtual void AnalyzeSetLineJoinOperator(int value)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetLineCapOperator.
        /// </summary>
        public virtual void AnalyzeSetLineCapOperator(int value)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetMiterLimitOperator.
        /// </summary>
        public virtual void AnalyzeSetMiterLimitOperator(double value)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetLineWidthOperator.
        /// </summary>
        public virtual void AnalyzeSetLineWidthOperator(double value)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetLineDashPatternOperator.
        /// </summary>
        public virtual void AnalyzeSetLineDashPatternOperator(double[] dashPattern, double dashOffset)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeMoveToOperator.
        /// </summary>
        public virtual void AnalyzeMoveToOperator(double x, double y)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeLineToOperator.
        /// </summary>
        public virtual void AnalyzeLineToOperator(double x, double y)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeRectangleOperator.
        /// </summary>
        public virtual void AnalyzeRectangleOperator(double x, double y, double width, double height)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetCharacterSpacingOperator.
        /// </summary>
        public virtual void AnalyzeSetCharacterSpacingOperator(double value)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetWordSpacingOperator.
        /// </summary>
        public virtual void AnalyzeSetWordSpacingOperator(double value)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetTextLeadingOperator.
        /// </summary>
        public virtual void AnalyzeSetTextLeadingOperator(double value)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetTextHorizontalScalingOperator.
        /// </summary>
        public virtual void AnalyzeSetTextHorizontalScalingOperator(double value)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetTextRiseOperator.
        /// </summary>
        public virtual void AnalyzeSetTextRiseOperator(double value)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetTextRenderingOperator.
        /// </summary>
        public virtual void AnalyzeSetTextRenderingOperator(int value)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeMoveTextPositionOperator.
        /// </summary>
        public virtual void AnalyzeMoveTextPositionOperator(double x, double y)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeMoveTextPositionSetLeadingOperator.
        /// </summary>
        public virtual void AnalyzeMoveTextPositionSetLeadingOperator(double x, double y)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetTextMatrixOperator.
        /// </summary>
        public virtual void AnalyzeSetTextMatrixOperator(double a, double b, double c, double d, double e, double f)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetTextFontAndSizeOperator
        /// </summary>
        public virtual void AnalyzeSetTextFontAndSizeOperator(PdfCosName cosFontID, double fontSize, PdfCosDictionary cosFontDictionary)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeShowTextOperator.
        /// </summary>
        public virtual void AnalyzeShowTextOperator(PdfCosString cosText, PdfTextVisualObject textVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeShowText2Operator.
        /// </summary>
        public virtual void AnalyzeShowText2Operator(PdfCosArray cosText, PdfTextVisualObject textVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeShowText3Operator.
        /// </summary>
        public virtual void AnalyzeShowText3Operator(PdfCosString cosText, PdfTextVisualObject textVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeShowText4Operator.
        /// </summary>
        public virtual void AnalyzeShowText4Operator(PdfCosString cosText, double wordSpacing, double characterSpacing, PdfTextVisualObject textVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetFillColorOperator.
        /// </summary>
        public virtual void AnalyzeSetFillColorOperator(double[] colorComponents)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetStrokeColorOperator.
        /// </summary>
        public virtual void AnalyzeSetStrokeColorOperator(double[] colorComponents)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetFillColorNOperator.
        /// </summary>
        public virtual void AnalyzeSetFillColorNOperator(double[] colorComponents, PdfCosName cosPatternID)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetStrokeColorNOperator.
        /// </summary>
        public virtual void AnalyzeSetStrokeColorNOperator(double[] colorComponents,PdfCosName cosPatternID)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetFillColorSpaceOperator.
        /// </summary>
        public virtual void AnalyzeSetFillColorSpaceOperator(PdfCosName cosColorSpaceID, PdfColorSpace colorSpace)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetStrokeColorSpaceOperator.
        /// </summary>
        public virtual void AnalyzeSetStrokeColorSpaceOperator(PdfCosName cosColorSpaceID, PdfColorSpace colorSpace)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetGraphicsStateOperator.
        /// </summary>
        public virtual void AnalyzeSetGraphicsStateOperator(PdfCosName cosGraphicsStateID, PdfCosDictionary cosGraphicsState)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetShadingOperator.
        /// </summary>
        public virtual void AnalyzeSetShadingOperator(PdfCosName cosShadingID, PdfCosDictionary cosShading)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeSetRenderingIntentOperator.
        /// </summary>
        public virtual void AnalyzeSetRenderingIntentOperator(PdfCosName cosRenderingIntent)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeBeginMarkedContentPropertyListOperator.
        /// </summary>
        public virtual void AnalyzeBeginMarkedContentPropertyListOperator(PdfCosName cosTag, PdfCosDictionary cosProperties)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeBeginMarkedContentOperator.
        /// </summary>
        public virtual void AnalyzeBeginMarkedContentOperator(PdfCosName cosTag)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeDefineMarkedContentPropertyListOperator.
        /// </summary>
        public virtual void AnalyzeDefineMarkedContentPropertyListOperator(PdfCosName cosTag, PdfCosDictionary cosProperties)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeDefineMarkedContentOperator.
        /// </summary>
        public virtual void AnalyzeDefineMarkedContentOperator(PdfCosName cosTag)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeDisplayImageXObjectOperator.
        /// </summary>
        public virtual void AnalyzeDisplayImageXObjectOperator(PdfCosName cosImageID, PdfCosStream cosImage, PdfImageVisualObject imageVisualObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeDisplayFormXObjectOperator.
        /// </summary>
        public virtual void AnalyzeDisplayFormXObjectOperator(PdfCosName cosFormXObjectID, PdfCosStream cosFormXObject)
        {
        }

        /// <summary>
        /// Implementation of AnalyzeBeginImageOperator.
        /// </summary>
        public virtual void AnalyzeBeginImageOperator(PdfCosDictionary cosImage, PdfImageVisualObject imageVisualObject)
		{
		}

        /// <summary>
        /// Method called before the content of the context is analyzed.
        /// </summary>
        public virtual void Setup()
        {
        }

        /// <summary>
        /// Method called after the content of the context has been analyzed.
        /// </summary>
        public virtual void CleanUp()
        {
        }

        #endregion
    }
}
