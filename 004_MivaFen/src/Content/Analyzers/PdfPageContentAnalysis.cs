/*
 * Runs a content-stream parser over a page, form or pattern and gives one overridable hook per
 * content-stream operator. FreeDialog gathers the streams under the current context's Contents
 * entry, joins their decoded bytes, and hands the result to a parser that receives both the
 * context and this object, with Setup called before and CleanUp after. OpenNode and
 * NavigateMenuItem reuse that pass for a form XObject or tiling pattern by swapping the shared
 * context field and putting the old value back afterwards. Every operator hook is an empty virtual
 * method, so a subclass overrides only the ones it needs.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Content.Analyzers
{
    /// <summary>
    /// Subclasses add behaviour by overriding the hooks below; the context field decides which
    /// content the next FreeDialog pass reads, and the nested-content methods change it for the
    /// length of one pass.
    /// </summary>
    public abstract class PdfPageContentAnalysis
    {
        /// <summary>
        /// Current source of content, read through its ContentStreamContainer entry for Contents
        /// and swapped while a form or pattern is analysed.
        /// </summary>
        protected PdfContentStreamContainer context;
        /// <summary>
        /// Allocated once per instance at 8192 bytes and handed to every parser this object
        /// creates, including those for forms and patterns.
        /// </summary>
        protected byte[] workBuffer;
        protected bool enableExtendedOperatorInformation;

        public PdfPageContentAnalysis()
        {
            workBuffer = new byte[8192];
            // Extended operator information stays off until a caller sets it through the property.
            enableExtendedOperatorInformation = false;
        }

        public PdfContentStreamContainer Context
        {
            get
            {
                return context;
            }
            // Only code in this assembly can assign the context; outside callers can only read it.
            internal set
            {
                context = value;
            }
        }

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


        /// <summary>
        /// Runs one full pass over the current context: Setup, gather and join its content streams,
        /// parse, finish the parser, then CleanUp. Because OpenNode and NavigateMenuItem call this
        /// too, Setup and CleanUp run once for each form or pattern pass as well as once for the
        /// page.
        /// </summary>
        internal virtual void FreeDialog(System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> processedObjects)
        {
            Setup();

            // Contents may be an array of streams; the cast yields null for a single stream or a
            // missing entry, and the branch below handles both.
            PdfCosArray contentStreams = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if (contentStreams == null)
            {
                contentStreams = new PdfCosArray();
                PdfCosStream singleContentStream = context.ContentStreamContainer[PdfNames.Contents] as PdfCosStream;
                if (singleContentStream != null)
                {
                    // A page whose Contents is one stream has that stream wrapped instead.
                    contentStreams.Add(singleContentStream);
                }
                else
                {
                    // With neither an array nor a stream under Contents, the container object
                    // itself is queued; the loop below reads it only if it is a PdfCosStream,
                    // otherwise the parser gets an empty input.
                    contentStreams.Add(Context.ContentStreamContainer);
                }
            }

            if (contentStreams != null)
            {
                // The parser is given the context, this analysis and the shared buffer; its
                // Context property is then also assigned directly.
                var parser = new MivaFen.Xamarin.Android.OptionsOptions(context, this, workBuffer);

                parser.Context = context;

                // Concatenating lets the parser read all streams as one sequence, so content that
                // is split across a stream boundary is read as a whole.
                PdfBlockStream memoryStream = new PdfBlockStream();
                for (int i = 0; i < contentStreams.Length; i++)
                {
                    // Entries that are not streams are skipped without error.
                    var contentStream = contentStreams[i] as PdfCosStream;

                    if (contentStream != null)
                    {
                        memoryStream.IncreaseDeployment(contentStream.DecodedStream);
                        // The space keeps the last token of one stream from merging with the first
                        // token of the next: without it, a stream ending in Q followed by one
                        // starting with q would be read as Qq.
                        memoryStream.WriteByte((byte)' ');
                    }
                }
                // Rewind after writing; left at the end, the parser would find no bytes to read.
                memoryStream.Position = 0;

                // The caller's processedObjects set is handed on as is.
                parser.ParseContent(memoryStream, false, false, processedObjects);

                // HandleEndParsing runs after ParseContent returns and before CleanUp, so the
                // parser finishes before this analysis tears down.
                parser.HandleEndParsing();
            }

            CleanUp();
        }

        /// <summary>
        /// Analyses a form XObject by wrapping it as the context, running a full pass, then
        /// restoring the previous context so the enclosing pass continues with its own content.
        /// </summary>
        internal void OpenNode(PdfCosStream formXObject, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> processedObjects)
        {
            PdfContentStreamContainer savedContext = context;

            context = new MivaFen.Graphics.PdfFormXObject(formXObject);
            FreeDialog(processedObjects);
            context = savedContext;
        }

        internal void NavigateMenuItem(MivaFen.Core.Cos.PdfCosDictionary patternDictionary, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> processedObjects)
        {
            // Only tiling patterns are analysed here; any other pattern type makes the cast null
            // and the call does nothing.
            PdfTilingPattern pattern = PdfPattern.OrderMenuItem(patternDictionary) as PdfTilingPattern;

            if (pattern != null)
            {
                PdfContentStreamContainer savedContext = context;

                // The pattern's own container becomes the context for one pass, and the previous
                // context is put back afterwards.
                context = pattern.PatternContainer;
                FreeDialog(processedObjects);
                context = savedContext;
            }
        }

        /// <summary>
        /// Operator hooks: each default does nothing, so an analysis that ignores an operator needs
        /// no override.
        /// </summary>
        public virtual void AnalyzeBeginTextOperator()
        {

        }

        public virtual void AnalyzeEndTextOperator()
        {

        }

        public virtual void AnalyzeBeginCompatibilitySectionOperator()
        {

        }

        public virtual void AnalyzeEndCompatibilitySectionOperator()
        {

        }

        public virtual void AnalyzeEndMarkedContentOperator()
        {

        }

        public virtual void AnalyzeCloseSubpathOperator()
        {

        }

        public virtual void AnalyzeSaveGraphicsStateOperator()
        {

        }

        public virtual void AnalyzeRestoreGraphicsStateOperator()
        {

        }

        public virtual void AnalyzeMoveStartNextTextLineOperator()
        {

        }

        /// <summary>
        /// Path-painting and clipping hooks receive a PdfPathVisualObject for the path involved.
        /// </summary>
        public virtual void AnalyzeCloseFillNonZeroStrokeOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        public virtual void AnalyzeCloseFillEvenOddStrokeOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        public virtual void AnalyzeFillNonZeroStrokeOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        public virtual void AnalyzeFillEvenOddStrokeOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        public virtual void AnalyzeFillNonZeroOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        public virtual void AnalyzeFillNonZero2Operator(PdfPathVisualObject pathVisualObject)
        {

        }

        public virtual void AnalyzeFillOddEvenOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        public virtual void AnalyzeEndPathOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        public virtual void AnalyzeStrokeOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        public virtual void AnalyzeCloseStrokeOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        public virtual void AnalyzeSetClipNonZeroOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        public virtual void AnalyzeSetClipEvenOddOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        public virtual void AnalyzeCCurveToOperator(double x1, double y1, double x2, double y2, double x3, double y3)
        {

        }

        public virtual void AnalyzeVCurveToOperator(double x1, double y1, double x2, double y2)
        {

        }

        public virtual void AnalyzeYCurveToOperator(double x1, double y1, double x2, double y2)
        {

        }

        public virtual void AnalyzeConcatenateMatrixOperator(double m11, double m12, double m21, double m22, double tx, double ty)
        {

        }

        public virtual void AnalyzeSetType3GlyphWidthOperator(double x, double y)
        {

        }

        public virtual void AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(double x, double y, double x1, double y1, double x2, double y2)
        {

        }

        public virtual void AnalyzeSetGrayFillOperator(double g)
        {

        }

        public virtual void AnalyzeSetGrayStrokeOperator(double g)
        {

        }

        public virtual void AnalyzeSetRgbFillOperator(double r, double g, double b)
        {

        }

        public virtual void AnalyzeSetRgbStrokeOperator(double r, double g, double b)
        {

        }

        public virtual void AnalyzeSetCmykFillOperator(double c, double m, double y, double k)
        {

        }

        public virtual void AnalyzeSetCmykStrokeOperator(double c, double m, double y, double k)
        {

        }

        public virtual void AnalyzeSetFlatnessToleranceOperator(double value)
        {

        }

        public virtual void AnalyzeSetLineJoinOperator(int value)
        {

        }

        public virtual void AnalyzeSetLineCapOperator(int value)
        {

        }

        public virtual void AnalyzeSetMiterLimitOperator(double value)
        {

        }

        public virtual void AnalyzeSetLineWidthOperator(double value)
        {

        }

        public virtual void AnalyzeSetLineDashPatternOperator(double[] dashPattern, double dashOffset)
        {

        }

        public virtual void AnalyzeMoveToOperator(double x, double y)
        {

        }

        public virtual void AnalyzeLineToOperator(double x, double y)
        {

        }

        public virtual void AnalyzeRectangleOperator(double x, double y, double width, double height)
        {

        }

        public virtual void AnalyzeSetCharacterSpacingOperator(double value)
        {

        }

        public virtual void AnalyzeSetWordSpacingOperator(double value)
        {

        }

        public virtual void AnalyzeSetTextLeadingOperator(double value)
        {

        }

        public virtual void AnalyzeSetTextHorizontalScalingOperator(double value)
        {

        }

        public virtual void AnalyzeSetTextRiseOperator(double value)
        {

        }

        public virtual void AnalyzeSetTextRenderingOperator(int value)
        {

        }

        public virtual void AnalyzeMoveTextPositionOperator(double x, double y)
        {

        }

        public virtual void AnalyzeMoveTextPositionSetLeadingOperator(double x, double y)
        {

        }

        public virtual void AnalyzeSetTextMatrixOperator(double a, double b, double c, double d, double e, double f)
        {

        }

        /// <summary>
        /// Receives both the resource name and the font dictionary, so an override has the font
        /// without a further lookup.
        /// </summary>
        public virtual void AnalyzeSetTextFontAndSizeOperator(PdfCosName cosFontID, double fontSize, PdfCosDictionary cosFontDictionary)
        {

        }

        public virtual void AnalyzeShowTextOperator(PdfCosString cosText, PdfTextVisualObject textVisualObject)
        {

        }

        public virtual void AnalyzeShowText2Operator(PdfCosArray cosText, PdfTextVisualObject textVisualObject)
        {

        }

        public virtual void AnalyzeShowText3Operator(PdfCosString cosText, PdfTextVisualObject textVisualObject)
        {

        }

        /// <summary>
        /// Gets the word and character spacing values alongside the text, matching the operator
        /// that sets both before showing a string.
        /// </summary>
        public virtual void AnalyzeShowText4Operator(PdfCosString cosText, double wordSpacing, double characterSpacing, PdfTextVisualObject textVisualObject)
        {

        }

        public virtual void AnalyzeSetFillColorOperator(double[] colorComponents)
        {

        }

        public virtual void AnalyzeSetStrokeColorOperator(double[] colorComponents)
        {

        }

        /// <summary>
        /// The N variants also receive a pattern name next to the numeric components.
        /// </summary>
        public virtual void AnalyzeSetFillColorNOperator(double[] colorComponents, PdfCosName cosPatternID)
        {

        }

        public virtual void AnalyzeSetStrokeColorNOperator(double[] colorComponents, PdfCosName cosPatternID)
        {

        }

        public virtual void AnalyzeSetFillColorSpaceOperator(PdfCosName cosColorSpaceID, PdfColorSpace colorSpace)
        {

        }

        public virtual void AnalyzeSetStrokeColorSpaceOperator(PdfCosName cosColorSpaceID, PdfColorSpace colorSpace)
        {

        }

        public virtual void AnalyzeSetGraphicsStateOperator(PdfCosName cosGraphicsStateID, PdfCosDictionary cosGraphicsState)
        {

        }

        public virtual void AnalyzeSetShadingOperator(PdfCosName cosShadingID, PdfCosDictionary cosShading)
        {

        }

        public virtual void AnalyzeSetRenderingIntentOperator(PdfCosName cosRenderingIntent)
        {

        }

        public virtual void AnalyzeBeginMarkedContentPropertyListOperator(PdfCosName cosTag, PdfCosDictionary cosProperties)
        {

        }

        public virtual void AnalyzeBeginMarkedContentOperator(PdfCosName cosTag)
        {

        }

        public virtual void AnalyzeDefineMarkedContentPropertyListOperator(PdfCosName cosTag, PdfCosDictionary cosProperties)
        {

        }

        public virtual void AnalyzeDefineMarkedContentOperator(PdfCosName cosTag)
        {

        }

        public virtual void AnalyzeDisplayImageXObjectOperator(PdfCosName cosImageID, PdfCosStream cosImage, PdfImageVisualObject imageVisualObject)
        {

        }

        public virtual void AnalyzeDisplayFormXObjectOperator(PdfCosName cosFormXObjectID, PdfCosStream cosFormXObject)
        {

        }

        public virtual void AnalyzeBeginImageOperator(PdfCosDictionary cosImage, PdfImageVisualObject imageVisualObject)
        {

        }

        /// <summary>
        /// Called first by every FreeDialog pass, nested ones included, before the content is
        /// gathered.
        /// </summary>
        public virtual void Setup()
        {

        }

        /// <summary>
        /// Called last by every FreeDialog pass, after the parser has finished.
        /// </summary>
        public virtual void CleanUp()
        {

        }
    }
}
