using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Content.Analyzers
{
    /// <summary>
    /// Provides support for analyzing PDF page content.
    /// </summary>
    public abstract class PdfPageContentAnalysis
    {
        /// <summary>
        /// Gets or sets the context object for the analysis.
        /// </summary>
        protected PdfContentStreamContainer context;

        /// <summary>
        /// Buffer used to copy bytes from one stream to another.
        /// </summary>
        protected byte[] workBuffer;

        /// <summary>
        /// Value indicating whether extended operator information is enabled.
        /// </summary>
        protected bool enableExtendedOperatorInformation;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfPageContentAnalysis()
        {
            // An 8192-byte buffer is made once per analysis object and shared by every run,
            // including nested form and pattern runs.
            workBuffer = new byte[8192];

            // The setting is off by default, so subclasses must turn it on when they need extended
            // information.
            enableExtendedOperatorInformation = false;
        }

        /// <summary>
        /// Gets or sets the context for the analysis.
        /// </summary>
        public PdfContentStreamContainer Context
        {
            get
            {
                return context;
            }

            // Only code inside the library sets this. The analyzer sets it to the page before each
            // run, and nested runs change it for a while.
            internal set
            {
                context = value;
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether subclasses should enable extended operator information if they need an extended one.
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

        /// <summary>
        /// Runs the analysis over the content of the current context, calling Setup first and
        /// CleanUp last, so a subclass sees both around every content stream it is handed,
        /// including nested form and pattern runs. The set argument is passed unchanged to the
        /// parser for each nested call.
        /// </summary>
        internal virtual void Analyze(HashSet<PdfCosDictionary> ancestors)
        {
            Setup();

            // fetch content streams
            PdfCosArray cosContentStreamArrayTmp = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            // make array of one element: a single Contents stream, else the container itself
            if (cosContentStreamArrayTmp == null)
            {
                cosContentStreamArrayTmp = new PdfCosArray();
                cosContentStreamArrayTmp.Add(context.ContentStreamContainer[PdfNames.Contents] as PdfCosStream ?? Context.ContentStreamContainer);
            }

            // The branch above makes the array non-null, so this block always runs.
            if (cosContentStreamArrayTmp != null)
            {
                // The parser gets this analysis as its handler and shares the work buffer, so
                // every nested run that reuses this object reuses the same buffer.
                ContentAnalysisParser parser = new ContentAnalysisParser(context, this, workBuffer);
                parser.Context = context;

                // for simplicity of work during parsing, group all content streams into one block stream of data
                PdfBlockStream blockStream = new PdfBlockStream();
                // Elements that are not streams are skipped, so a broken or missing entry in the
                // Contents array gives no output instead of throwing.
                for (int i = 0; i < cosContentStreamArrayTmp.Length; ++i)
                {
                    PdfCosStream cosContentStreamTmp = cosContentStreamArrayTmp[i] as PdfCosStream;
                    if (cosContentStreamTmp != null)
                    {
                        // A space (byte 32) follows each stream so that a token at the end of one
                        // stream and a token at the start of the next are not read as one token.
                        // For example, streams ending in "q" and starting in "Q" give "q Q " and
                        // not "qQ".
                        blockStream.LoadFromStream(cosContentStreamTmp.DecodedStream);
                        blockStream.WriteByte(32);
                    }
                }
                // The block stream has to be rewound after writing, otherwise parsing would start
                // at the end and read nothing.
                blockStream.Position = 0L;

                parser.ParseContent(blockStream, false, false, ancestors);
                // Called after the whole combined stream is parsed and before CleanUp, so the
                // parser can finish any open state while the subclass is still set up.
                parser.HandleEndParsing();
            }

            CleanUp();
        }

        /// <summary>
        /// Runs the analysis on a form stream by swapping the context for the duration of the
        /// nested run and putting the caller's context back afterwards. If the nested run throws,
        /// the context is not put back, because there is no try/finally.
        /// </summary>
        internal void AnalyzeForm(PdfCosStream formStream, HashSet<PdfCosDictionary> ancestors)
        {
            PdfContentStreamContainer savedContext = context;
            // A new form wrapper is built each time, so nothing from an earlier visit of the same
            // stream is kept in the context.
            context = new PdfFormXObject(formStream);
            Analyze(ancestors);
            context = savedContext;
        }

        /// <summary>
        /// Only tiling patterns carry content to walk. Any other pattern kind, or a dictionary that
        /// does not convert, is skipped without a call.
        /// </summary>
        internal void AnalyzePattern(PdfCosDictionary patternDictionary, HashSet<PdfCosDictionary> ancestors)
        {
            PdfTilingPattern tilingPatternTmp = PdfPattern.FromCosDictionary(patternDictionary) as PdfTilingPattern;
            if (tilingPatternTmp != null)
            {
                PdfContentStreamContainer tmp;
                tmp = context;
                // The pattern's own container replaces the context during the nested run, in the
                // same way as for forms, and the caller's context is put back after it returns
                // normally.
                context = tilingPatternTmp.PatternContainer;
                Analyze(ancestors);
                context = tmp;
            }
        }

        #region Operators analysis

        /// <summary>
        /// Starts analysis of the next 'BT' operator.
        /// </summary>
        public virtual void AnalyzeBeginTextOperator()
        {

        }

        /// <summary>
        /// Starts analysis of the next 'ET' operator.
        /// </summary>
        public virtual void AnalyzeEndTextOperator()
        {

        }

        /// <summary>
        /// Starts analysis of the next 'BX' operator.
        /// </summary>
        public virtual void AnalyzeBeginCompatibilitySectionOperator()
        {

        }

        /// <summary>
        /// Starts analysis of the next 'EX' operator.
        /// </summary>
        public virtual void AnalyzeEndCompatibilitySectionOperator()
        {

        }

        /// <summary>
        /// Starts analysis of the next 'EMC' operator.
        /// </summary>
        public virtual void AnalyzeEndMarkedContentOperator()
        {

        }

        /// <summary>
        /// Starts analysis of the next 'h' operator.
        /// </summary>
        public virtual void AnalyzeCloseSubpathOperator()
        {

        }

        /// <summary>
        /// Starts analysis of the next 'q' operator.
        /// </summary>
        public virtual void AnalyzeSaveGraphicsStateOperator()
        {

        }

        /// <summary>
        /// Starts analysis of the next 'Q' operator.
        /// </summary>
        public virtual void AnalyzeRestoreGraphicsStateOperator()
        {

        }

        /// <summary>
        /// Starts analysis of the next 'T*' operator.
        /// </summary>
        public virtual void AnalyzeMoveStartNextTextLineOperator()
        {

        }

        /// <summary>
        /// Starts analysis of the next 'b' operator.
        /// </summary>
        /// <param name="pathVisualObject">
        /// Current visual path object. This parameter can be null if current analysis object doesn't depend on 
        /// current graphics state and visual objects.
        /// </param>
        public virtual void AnalyzeCloseFillNonZeroStrokeOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'b*' operator.
        /// </summary>
        /// <param name="pathVisualObject">
        /// Current visual path object. This parameter can be null if current analysis object doesn't depend on 
        /// current graphics state and visual objects.
        /// </param>
        public virtual void AnalyzeCloseFillEvenOddStrokeOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'B' operator.
        /// </summary>
        /// <param name="pathVisualObject">
        /// Current visual path object. This parameter can be null if current analysis object doesn't depend on 
        /// current graphics state and visual objects.
        /// </param>
        public virtual void AnalyzeFillNonZeroStrokeOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'B*' operator.
        /// </summary>
        /// <param name="pathVisualObject">
        /// Current visual path object. This parameter can be null if current analysis object doesn't depend on 
        /// current graphics state and visual objects.
        /// </param>
        public virtual void AnalyzeFillEvenOddStrokeOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'f' operator.
        /// </summary>
        /// <param name="pathVisualObject">
        /// Current visual path object. This parameter can be null if current analysis object doesn't depend on 
        /// current graphics state and visual objects.
        /// </param>
        public virtual void AnalyzeFillNonZeroOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'F' operator.
        /// </summary>
        /// <param name="pathVisualObject">
        /// Current visual path object. This parameter can be null if current analysis object doesn't depend on 
        /// current graphics state and visual objects.
        /// </param>
        public virtual void AnalyzeFillNonZero2Operator(PdfPathVisualObject pathVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'f*' operator.
        /// </summary>
        /// <param name="pathVisualObject">
        /// Current visual path object. This parameter can be null if current analysis object doesn't depend on 
        /// current graphics state and visual objects.
        /// </param>
        public virtual void AnalyzeFillOddEvenOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'n' operator.
        /// </summary>
        /// <param name="pathVisualObject">
        /// Current visual path object. This parameter can be null if current analysis object doesn't depend on 
        /// current graphics state and visual objects.
        /// </param>
        public virtual void AnalyzeEndPathOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'S' operator.
        /// </summary>
        /// <param name="pathVisualObject">
        /// Current visual path object. This parameter can be null if current analysis object doesn't depend on 
        /// current graphics state and visual objects.
        /// </param>
        public virtual void AnalyzeStrokeOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 's' operator.
        /// </summary>
        /// <param name="pathVisualObject">
        /// Current visual path object. This parameter can be null if current analysis object doesn't depend on 
        /// current graphics state and visual objects.
        /// </param>
        public virtual void AnalyzeCloseStrokeOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'W' operator.
        /// </summary>
        /// <param name="pathVisualObject">
        /// Current visual path object. This parameter can be null if current analysis object doesn't depend on 
        /// current graphics state and visual objects.
        /// </param>
        public virtual void AnalyzeSetClipNonZeroOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'W*' operator.
        /// </summary>
        /// <param name="pathVisualObject">
        /// Current visual path object. This parameter can be null if current analysis object doesn't depend on 
        /// current graphics state and visual objects.
        /// </param>
        public virtual void AnalyzeSetClipEvenOddOperator(PdfPathVisualObject pathVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'c' operator.
        /// </summary>
        public virtual void AnalyzeCCurveToOperator(double x1, double y1, double x2, double y2, double x3, double y3)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'v' operator.
        /// </summary>
        public virtual void AnalyzeVCurveToOperator(double x1, double y1, double x2, double y2)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'y' operator.
        /// </summary>
        public virtual void AnalyzeYCurveToOperator(double x1, double y1, double x2, double y2)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'cm' operator.
        /// </summary>
        public virtual void AnalyzeConcatenateMatrixOperator(double m11, double m12, double m21,
            double m22, double tx, double ty)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'd0' operator.
        /// </summary>
        public virtual void AnalyzeSetType3GlyphWidthOperator(double x, double y)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'd1' operator.
        /// </summary>
        public virtual void AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(double x, double y, double x1, double y1, double x2, double y2)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'g' operator.
        /// </summary>
        public virtual void AnalyzeSetGrayFillOperator(double g)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'G' operator.
        /// </summary>
        public virtual void AnalyzeSetGrayStrokeOperator(double g)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'rg' operator.
        /// </summary>
        public virtual void AnalyzeSetRgbFillOperator(double r, double g, double b)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'RG' operator.
        /// </summary>
        public virtual void AnalyzeSetRgbStrokeOperator(double r, double g, double b)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'k' operator.
        /// </summary>
        public virtual void AnalyzeSetCmykFillOperator(double c, double m, double y, double k)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'K' operator.
        /// </summary>
        public virtual void AnalyzeSetCmykStrokeOperator(double c, double m, double y, double k)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'i' operator.
        /// </summary>
        public virtual void AnalyzeSetFlatnessToleranceOperator(double value)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'j' operator.
        /// </summary>
        public virtual void AnalyzeSetLineJoinOperator(int value)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'J' operator.
        /// </summary>
        public virtual void AnalyzeSetLineCapOperator(int value)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'M' operator.
        /// </summary>
        public virtual void AnalyzeSetMiterLimitOperator(double value)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'w' operator.
        /// </summary>
        public virtual void AnalyzeSetLineWidthOperator(double value)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'd' operator.
        /// </summary>
        public virtual void AnalyzeSetLineDashPatternOperator(double[] dashPattern, double dashOffset)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'm' operator.
        /// </summary>
        public virtual void AnalyzeMoveToOperator(double x, double y)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'l' operator.
        /// </summary>
        public virtual void AnalyzeLineToOperator(double x, double y)
        {

        }

        /// <summary>
        /// Starts analysis of the next 're' operator.
        /// </summary>
        public virtual void AnalyzeRectangleOperator(double x, double y, double width, double height)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'Tc' operator.
        /// </summary>
        public virtual void AnalyzeSetCharacterSpacingOperator(double value)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'Tw' operator.
        /// </summary>
        public virtual void AnalyzeSetWordSpacingOperator(double value)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'TL' operator.
        /// </summary>
        public virtual void AnalyzeSetTextLeadingOperator(double value)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'Tz' operator.
        /// </summary>
        public virtual void AnalyzeSetTextHorizontalScalingOperator(double value)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'Ts' operator.
        /// </summary>
        public virtual void AnalyzeSetTextRiseOperator(double value)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'Tr' operator.
        /// </summary>
        public virtual void AnalyzeSetTextRenderingOperator(int value)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'Td' operator.
        /// </summary>
        public virtual void AnalyzeMoveTextPositionOperator(double x, double y)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'TD' operator.
        /// </summary>
        public virtual void AnalyzeMoveTextPositionSetLeadingOperator(double x, double y)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'Tm' operator.
        /// </summary>
        public virtual void AnalyzeSetTextMatrixOperator(double a, double b, double c,
            double d, double e, double f)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'Tf' operator.
        /// </summary>
        public virtual void AnalyzeSetTextFontAndSizeOperator(PdfCosName cosFontID, double fontSize,
            PdfCosDictionary cosFontDictionary)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'Tj' operator.
        /// </summary>
        public virtual void AnalyzeShowTextOperator(PdfCosString cosText, PdfTextVisualObject textVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'TJ' operator.
        /// </summary>
        public virtual void AnalyzeShowText2Operator(PdfCosArray cosText, PdfTextVisualObject textVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next ''' operator.
        /// </summary>
        public virtual void AnalyzeShowText3Operator(PdfCosString cosText, PdfTextVisualObject textVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next '"' operator.
        /// </summary>
        public virtual void AnalyzeShowText4Operator(PdfCosString cosText, double wordSpacing,
            double characterSpacing, PdfTextVisualObject textVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'sc' operator.
        /// </summary>
        public virtual void AnalyzeSetFillColorOperator(double[] colorComponents)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'SC' operator.
        /// </summary>
        public virtual void AnalyzeSetStrokeColorOperator(double[] colorComponents)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'scn'(fill) operator.
        /// </summary>
        public virtual void AnalyzeSetFillColorNOperator(double[] colorComponents, PdfCosName cosPatternID)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'SCN'(stroke) operator.
        /// </summary>
        public virtual void AnalyzeSetStrokeColorNOperator(double[] colorComponents, PdfCosName cosPatternID)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'cs' operator.
        /// </summary>
        public virtual void AnalyzeSetFillColorSpaceOperator(PdfCosName cosColorSpaceID, PdfColorSpace colorSpace)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'CS' operator.
        /// </summary>
        public virtual void AnalyzeSetStrokeColorSpaceOperator(PdfCosName cosColorSpaceID, PdfColorSpace colorSpace)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'gs' operator.
        /// </summary>
        public virtual void AnalyzeSetGraphicsStateOperator(PdfCosName cosGraphicsStateID, PdfCosDictionary cosGraphicsState)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'sh' operator.
        /// </summary>
        public virtual void AnalyzeSetShadingOperator(PdfCosName cosShadingID, PdfCosDictionary cosShading)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'ri' operator.
        /// </summary>
        public virtual void AnalyzeSetRenderingIntentOperator(PdfCosName cosRenderingIntent)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'BDC' operator.
        /// </summary>
        public virtual void AnalyzeBeginMarkedContentPropertyListOperator(PdfCosName cosTag, PdfCosDictionary cosProperties)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'BMC' operator.
        /// </summary>
        public virtual void AnalyzeBeginMarkedContentOperator(PdfCosName cosTag)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'DP' operator.
        /// </summary>
        public virtual void AnalyzeDefineMarkedContentPropertyListOperator(PdfCosName cosTag, PdfCosDictionary cosProperties)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'MP' operator.
        /// </summary>
        public virtual void AnalyzeDefineMarkedContentOperator(PdfCosName cosTag)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'Do' operator if '/Subtype /Image'.
        /// </summary>
        public virtual void AnalyzeDisplayImageXObjectOperator(PdfCosName cosImageID, PdfCosStream cosImage, PdfImageVisualObject imageVisualObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'Do' operator if '/Subtype /Form'.
        /// </summary>
        public virtual void AnalyzeDisplayFormXObjectOperator(PdfCosName cosFormXObjectID, PdfCosStream cosFormXObject)
        {

        }

        /// <summary>
        /// Starts analysis of the next 'BI'...'EI' operator.
        /// </summary>
        public virtual void AnalyzeBeginImageOperator(PdfCosDictionary cosImage, PdfImageVisualObject imageVisualObject)
        {

        }

        #endregion

        /// <summary>
        /// Called before the analysis of a content stream starts.
        /// </summary>
        public virtual void Setup()
        {
        }

        /// <summary>
        /// Called before end of the analysis and after last operator analysis.
        /// </summary>
        public virtual void CleanUp()
        {
        }
    }
}
