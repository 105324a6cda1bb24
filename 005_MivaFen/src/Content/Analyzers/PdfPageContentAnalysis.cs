using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Content.Analyzers
{
    /// <summary>
    /// Serves as a base clase for a page content analysys.
    /// </summary>
    public abstract class PdfPageContentAnalysis
    {
        #region Fields

        /// <summary>
        /// Swapped for a form or pattern container during nested parsing and put back afterwards,
        /// so overrides see the container currently being parsed.
        /// </summary>
        protected PdfContentStreamContainer context;
        /// <summary>
        /// One buffer is allocated per analysis and passed to every parser this instance creates,
        /// including the nested ones for forms and patterns, so it must not be assumed free while a
        /// parse is running.
        /// </summary>
        protected byte[] workBuffer;
        protected bool enableExtendedOperatorInformation;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new instance of the PdfPageContentAnalysis class.
        /// </summary>
        public PdfPageContentAnalysis()
        {
            // Fixed at 8192 bytes here; parsing takes the buffer as given and never resizes it.
            workBuffer = new byte[8192];
            enableExtendedOperatorInformation = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the content stream container.
        /// </summary>
        public PdfContentStreamContainer Context { get => context; internal set => context = value; }

        /// <summary>
        /// Gets or sets whether to enable additional information for some operators.
        /// Additional information is usually available after parsing. Setting this value to true might slightly decrease performance on large content streams.
        /// </summary>
        public bool EnableExtendedOperatorInformation { get => enableExtendedOperatorInformation; set => enableExtendedOperatorInformation = value; }

        #endregion

        #region Internal methods

        /// <summary>
        /// Parses every content stream of the current context as one continuous stream, with Setup
        /// called before and CleanUp after. Nested forms and patterns run this again, so Setup and
        /// CleanUp fire once per nested container as well as for the page.
        /// </summary>
        internal virtual void BatchBuildLine(HashSet<PdfCosDictionary> processedDictionaries)
        {
            // Runs before anything is parsed, so an override can reset per-run state, including on
            // each nested call.
            Setup();

            // Contents may be an array of streams; any other value, or no entry at all, gives null
            // here.
            PdfCosArray contents = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            // With no Contents array, the container itself is treated as the only stream, which is
            // how form XObjects and tiling patterns, whose dictionaries are the stream, get
            // parsed.
            if (contents == null)
            {
                contents = new PdfCosArray();
                contents.Add(Context.ContentStreamContainer);
            }

            // Always true after the fallback above, so parsing always runs.
            if (contents != null)
            {
                // The parser gets this analysis as the receiver of the hooks and shares its work
                // buffer.
                MivaFen.Xamarin.iOS.DomainSite contentStreamParser = new MivaFen.Xamarin.iOS.DomainSite(context, this, workBuffer);
                contentStreamParser.Context = context;

                PdfBlockStream blockStream = new PdfBlockStream();

                // Entries that are not streams are skipped without an error, so an array with no
                // streams yields an empty parse.
                for (int i = 0; i < contents.Length; i++)
                {
                    MivaFen.Core.Cos.PdfCosStream cosStream = contents[i] as MivaFen.Core.Cos.PdfCosStream;

                    if (cosStream != null)
                    {
                        // The decoded data of all streams is joined into one buffer, because an
                        // operator's operands may cross the boundary between two streams of a
                        // page.
                        blockStream.ProcessNetwork(cosStream.DecodedStream);
                        // The space keeps the last token of one stream from merging with the first
                        // token of the next. For example, "Q" followed by "q" would otherwise read
                        // as "Qq".
                        blockStream.WriteByte((byte)' ');
                    }
                }

                // Rewinds after writing so the parser reads from the first byte.
                blockStream.Position = 0;
                contentStreamParser.ParseContent(blockStream, false, false, processedDictionaries);
                // Called after the whole joined stream has been parsed and before CleanUp.
                contentStreamParser.HandleEndParsing();
            }

            // Not reached if parsing throws, since there is no try/finally here.
            CleanUp();
        }

        /// <summary>
        /// Parses a form XObject stream with the form as the context, then restores the caller's
        /// context. The shared set of processed dictionaries is passed through so that recursion
        /// stays bounded across nesting levels.
        /// </summary>
        internal void NavigateProcess(MivaFen.Core.Cos.PdfCosStream formStream, HashSet<MivaFen.Core.Cos.PdfCosDictionary> processedDictionaries)
        {
            var mem = context;
            // Without the save and restore, hooks that run after the form would see the form
            // instead of the page.
            context = new PdfFormXObject(formStream);
            BatchBuildLine(processedDictionaries);
            // Only restored if BatchBuildLine returns normally; an exception leaves the form as
            // the context.
            context = mem;
        }

        /// <summary>
        /// Parses the content of a tiling pattern in the pattern's own container. Patterns that do
        /// not resolve to a tiling pattern are skipped, since only tiling patterns have a content
        /// stream.
        /// </summary>
        internal void DisconnectForm(MivaFen.Core.Cos.PdfCosDictionary patternDictionary, HashSet<PdfCosDictionary> processedDictionaries)
        {
            PdfTilingPattern pat = MivaFen.Graphics.PdfPattern.ResolveServer(patternDictionary) as PdfTilingPattern;

            if (pat != null)
            {
                // Same save and restore as for forms, and likewise skipped if parsing throws.
                var mem = context;
                context = pat.PatternContainer;
                BatchBuildLine(processedDictionaries);
                context = mem;
            }
        }

        #endregion

        #region Public methods

        #region Text

        /// <summary>
        /// Called when the content stream parser encounters the BeginText operator.
        /// </summary>
        public virtual void AnalyzeBeginTextOperator()
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the EndText operator.
        /// </summary>
        public virtual void AnalyzeEndTextOperator()
        {
        }

        #endregion

        #region Compatibility

        /// <summary>
        /// Called when the content stream parser encounters the BeginCompatibilitySection operator.
        /// </summary>
        public virtual void AnalyzeBeginCompatibilitySectionOperator()
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the EndCompatibilitySection operator.
        /// </summary>
        public virtual void AnalyzeEndCompatibilitySectionOperator()
        {
        }

        #endregion

        #region MarkedContent

        /// <summary>
        /// Called when the content stream parser encounters the EndMarkedContent operator.
        /// </summary>
        public virtual void AnalyzeEndMarkedContentOperator()
        {
        }

        #endregion

        #region PathConstruction

        /// <summary>
        /// Called when the content stream parser encounters the CloseSubpath operator.
        /// </summary>
        public virtual void AnalyzeCloseSubpathOperator()
        {
        }

        #endregion

        #region GraphicsState

        /// <summary>
        /// Called when the content stream parser encounters the SaveGraphicsState operator.
        /// </summary>
        public virtual void AnalyzeSaveGraphicsStateOperator()
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the RestoreGraphicsState operator.
        /// </summary>
        public virtual void AnalyzeRestoreGraphicsStateOperator()
        {
        }

        #endregion

        #region MoveStartNextTextLineOperator

        /// <summary>
        /// Called when the content stream parser encounters the MoveStartNextTextLine operator.
        /// </summary>
        public virtual void AnalyzeMoveStartNextTextLineOperator()
        {
        }

        #endregion

        #region CloseFillStrokeOperator

        /// <summary>
        /// Called when the content stream parser encounters the CloseFillNonZeroStroke operator.
        /// </summary>
        /// <param name="pathVisualObject">Path visual object being parsed. 
        /// Notes: 
        /// Resolved using nonzero windng number rule.
        /// Ending points of the path are connected.</param>
        public virtual void AnalyzeCloseFillNonZeroStrokeOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the CloseFillEvenOddStroke operator.
        /// </summary>
        /// <param name="pathVisualObject">Path visual object being parsed. 
        /// Notes: 
        /// Resolved using even-odd windng number rule.
        /// Ending points of the path are connected.</param>
        public virtual void AnalyzeCloseFillEvenOddStrokeOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the FillNonZeroStroke operator.
        /// </summary>
        /// <param name="pathVisualObject">Path visual object being parsed.
        /// Notes: 
        /// Resolved using nonzero windng number rule.
        /// Ending points of the path are not connected.</param>
        public virtual void AnalyzeFillNonZeroStrokeOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the FillEvenOddStroke operator.
        /// </summary>
        /// <param name="pathVisualObject">Path visual object being parsed.
        /// Notes: 
        /// Resolved using even-odd windng number rule.
        /// Ending points of the path are not connected.</param>
        public virtual void AnalyzeFillEvenOddStrokeOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        #endregion

        #region FillOperator

        /// <summary>
        /// Called when the content stream parser encounters the FillNonZero operator.
        /// </summary>
        /// <param name="pathVisualObject">Path visual object being parsed.</param>
        public virtual void AnalyzeFillNonZeroOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the FillNonZero2 operator.
        /// </summary>
        /// <param name="pathVisualObject">Path visual object being parsed.</param>
        public virtual void AnalyzeFillNonZero2Operator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the FillOddEven operator.
        /// </summary>
        /// <param name="pathVisualObject">Path visual object being parsed.</param>
        public virtual void AnalyzeFillOddEvenOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        #endregion

        #region EndPathOperator

        /// <summary>
        /// Called when the content stream parser encounters the EndPath operator.
        /// </summary>
        /// <param name="pathVisualObject">Path visual object being parsed.</param>
        public virtual void AnalyzeEndPathOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        #endregion

        #region StrokeOperator

        /// <summary>
        /// Called when the content stream parser encounters the Stroke operator.
        /// </summary>
        /// <param name="pathVisualObject">Path visual object being parsed.</param>
        public virtual void AnalyzeStrokeOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the CloseStroke operator.
        /// </summary>
        /// <param name="pathVisualObject">Path visual object being parsed.
        /// Notes:
        /// Ending points of the path are connected.</param>
        public virtual void AnalyzeCloseStrokeOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        #endregion

        #region ClippingOperator

        /// <summary>
        /// Called when the content stream parser encounters the SetClipNonZero operator.
        /// </summary>
        /// <param name="pathVisualObject">Path visual object being parsed.
        /// Notes:
        /// Resolved using nonzero windng number rule.</param>
        public virtual void AnalyzeSetClipNonZeroOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetClipEvenOdd operator.
        /// </summary>
        /// <param name="pathVisualObject">Path visual object being parsed.
        /// Notes:
        /// Resolved using even-odd windng number rule.</param>
        public virtual void AnalyzeSetClipEvenOddOperator(PdfPathVisualObject pathVisualObject)
        {
        }

        #endregion

        #region PathConstruction

        /// <summary>
        /// Called when the content stream parser encounters the CCurveTo operator.
        /// </summary>
        /// <param name="x1">X1 curve point.</param>
        /// <param name="y1">Y1 curve point.</param>
        /// <param name="x2">X2 curve point.</param>
        /// <param name="y2">Y2 curve point.</param>
        /// <param name="x3">X3 curve point.</param>
        /// <param name="y3">Y3 curve point.</param>
        public virtual void AnalyzeCCurveToOperator(double x1, double y1, double x2, double y2, double x3, double y3)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the VCurveTo operator.
        /// </summary>
        /// <param name="x1">X1 curve point.</param>
        /// <param name="y1">Y1 curve point.</param>
        /// <param name="x2">X2 curve point.</param>
        /// <param name="y2">Y2 curve point.</param>
        public virtual void AnalyzeVCurveToOperator(double x1, double y1, double x2, double y2)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the YCurveTo operator.
        /// </summary>
        /// <param name="x1">X1 curve point.</param>
        /// <param name="y1">Y1 curve point.</param>
        /// <param name="x2">X2 curve point.</param>
        /// <param name="y2">Y2 curve point.</param>
        public virtual void AnalyzeYCurveToOperator(double x1, double y1, double x2, double y2)
        {
        }

        #endregion

        #region Transformation

        /// <summary>
        /// Called when the content stream parser encounters the ConcatenateMatrix operator.
        /// </summary>
        /// <param name="m11">M11 matrix value.</param>
        /// <param name="m12">M12 matrix value.</param>
        /// <param name="m21">M21 matrix value.</param>
        /// <param name="m22">M22 matrix value.</param>
        /// <param name="tx">tx matrix value.</param>
        /// <param name="ty">ty matrix value.</param>
        public virtual void AnalyzeConcatenateMatrixOperator(double m11, double m12, double m21, double m22, double tx, double ty)
        {
        }

        #endregion

        #region Type3FontGlyphStream

        /// <summary>
        /// Called when the content stream parser encounters the SetType3GlyphWidth operator.
        /// </summary>
        /// <param name="x">X position.</param>
        /// <param name="y">Y position.</param>
        public virtual void AnalyzeSetType3GlyphWidthOperator(double x, double y)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetType3GlyphWidthAndBoundingBox operator.
        /// </summary>
        /// <param name="x">X position.</param>
        /// <param name="y">Y position.</param>
        /// <param name="x1">X1 position.</param>
        /// <param name="y1">Y1 position.</param>
        /// <param name="x2">X2 position.</param>
        /// <param name="y2">Y2 position.</param>
        public virtual void AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(double x, double y, double x1, double y1, double x2, double y2)
        {
        }

        #endregion

        #region ColorOperator

        #region Fill, Stroke w/ gray

        /// <summary>
        /// Called when the content stream parser encounters the SetGrayFill operator.
        /// </summary>
        /// <param name="g">Gray color component.</param>
        public virtual void AnalyzeSetGrayFillOperator(double g)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetGrayStroke operator.
        /// </summary>
        /// <param name="g">Gray color component.</param>
        public virtual void AnalyzeSetGrayStrokeOperator(double g)
        {
        }

        #endregion

        #region Fill, Stroke w/ rgb

        /// <summary>
        /// Called when the content stream parser encounters the SetRgbFill operator.
        /// </summary>
        /// <param name="r">Red color component.</param>
        /// <param name="g">Green color component.</param>
        /// <param name="b">Blue color component.</param>
        public virtual void AnalyzeSetRgbFillOperator(double r, double g, double b)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetRgbStroke operator.
        /// </summary>
        /// <param name="r">Red color component.</param>
        /// <param name="g">Green color component.</param>
        /// <param name="b">Blue color component.</param>
        public virtual void AnalyzeSetRgbStrokeOperator(double r, double g, double b)
        {
        }

        #endregion

        #region Fill, Stroke w/ cmyk

        /// <summary>
        /// Called when the content stream parser encounters the SetCmykFill operator.
        /// </summary>
        /// <param name="c">Cyan color component.</param>
        /// <param name="m">Magenta color component.</param>
        /// <param name="y">Yellow color component.</param>
        /// <param name="k">Key (black) color component.</param>
        public virtual void AnalyzeSetCmykFillOperator(double c, double m, double y, double k)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetCmykStroke operator.
        /// </summary>
        /// <param name="c">Cyan color component.</param>
        /// <param name="m">Magenta color component.</param>
        /// <param name="y">Yellow color component.</param>
        /// <param name="k">Key (black) color component.</param>
        public virtual void AnalyzeSetCmykStrokeOperator(double c, double m, double y, double k)
        {
        }

        #endregion

        #endregion

        #region TEXTOPERATOR

        #region TextGraphicsState

        /// <summary>
        /// Called when the content stream parser encounters the SetCharacterSpacing operator.
        /// </summary>
        /// <param name="value">Value.</param>
        public virtual void AnalyzeSetCharacterSpacingOperator(double value)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetWordSpacing operator.
        /// </summary>
        /// <param name="value">Value.</param>
        public virtual void AnalyzeSetWordSpacingOperator(double value)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetTextLeading operator.
        /// </summary>
        /// <param name="value">Value.</param>
        public virtual void AnalyzeSetTextLeadingOperator(double value)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetTextHorizontalScaling operator.
        /// </summary>
        /// <param name="value">Value.</param>
        public virtual void AnalyzeSetTextHorizontalScalingOperator(double value)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetTextRise operator.
        /// </summary>
        /// <param name="value">Value.</param>
        public virtual void AnalyzeSetTextRiseOperator(double value)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetTextRendering operator.
        /// </summary>
        /// <param name="value">Value.</param>
        public virtual void AnalyzeSetTextRenderingOperator(int value)
        {
        }

        #endregion

        #region PositioningOperator

        /// <summary>
        /// Called when the content stream parser encounters the MoveTextPosition operator.
        /// </summary>
        /// <param name="x">X position.</param>
        /// <param name="y">Y position.</param>
        public virtual void AnalyzeMoveTextPositionOperator(double x, double y)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the MoveTextPositionSetLeading operator.
        /// </summary>
        /// <param name="x">X position.</param>
        /// <param name="y">Y position.</param>
        public virtual void AnalyzeMoveTextPositionSetLeadingOperator(double x, double y)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetTextMatrix operator.
        /// </summary>
        /// <param name="a">Matrix A value.</param>
        /// <param name="b">Matrix B value.</param>
        /// <param name="c">Matrix C value.</param>
        /// <param name="d">Matrix D value.</param>
        /// <param name="e">Matrix E value.</param>
        /// <param name="f">Matrix F value.</param>
        public virtual void AnalyzeSetTextMatrixOperator(double a, double b, double c, double d, double e, double f)
        {
        }

        #endregion

        #region TextShowingOperator

        /// <summary>
        /// Called when the content stream parser encounters the SetTextFontAndSize operator.
        /// </summary>
        /// <param name="cosFontID">Font resource identifier.</param>
        /// <param name="fontSize">Font size.</param>
        /// <param name="cosFontDictionary">Font resource.</param>
        public virtual void AnalyzeSetTextFontAndSizeOperator(PdfCosName cosFontID, double fontSize, PdfCosDictionary cosFontDictionary)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the ShowText operator.
        /// </summary>
        /// <param name="cosText">Text to show.</param>
        /// <param name="textVisualObject">Current text visual object</param>
        public virtual void AnalyzeShowTextOperator(PdfCosString cosText, PdfTextVisualObject textVisualObject)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the ShowText2 operator.
        /// </summary>
        /// <param name="cosText">Text array to show which may contain text and positioning data.</param>
        /// <param name="textVisualObject">Last text visual object parsed.</param>
        public virtual void AnalyzeShowText2Operator(PdfCosArray cosText, PdfTextVisualObject textVisualObject)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the ShowText3 operator.
        /// </summary>
        /// <param name="cosText">Text to show.</param>
        /// <param name="textVisualObject">Last text visual object parsed.</param>
        public virtual void AnalyzeShowText3Operator(PdfCosString cosText, PdfTextVisualObject textVisualObject)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the ShowText4 operator.
        /// </summary>
        /// <param name="cosText">Text to show.</param>
        /// <param name="wordSpacing">Word spacing.</param>
        /// <param name="characterSpacing">Character spacing.</param>
        /// <param name="textVisualObject">Last text visual object parsed.</param>
        public virtual void AnalyzeShowText4Operator(PdfCosString cosText, double wordSpacing, double characterSpacing, PdfTextVisualObject textVisualObject)
        {
        }

        #endregion

        #endregion

        #region COLOROPERATOR

        #region ColorOperators

        /// <summary>
        /// Called when the content stream parser encounters the SetFillColor operator.
        /// Note:
        /// Caller has to know current colorspace state and whether he should be looking for this operator.
        /// Logic to track current colorspace is external.
        /// </summary>
        /// <param name="colorComponents">Color values specified by array.</param>
        public virtual void AnalyzeSetFillColorOperator(double[] colorComponents)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetStrokeColor operator.
        /// Note:
        /// Caller has to know current stroking colorspace state and whether he should be looking for this operator.
        /// Logic to track current colorspace is external.
        /// </summary>
        /// <param name="colorComponents">Color values specified by array.</param>
        public virtual void AnalyzeSetStrokeColorOperator(double[] colorComponents)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetFillColorN operator.
        /// </summary>
        /// <param name="colorComponents">Color values specified by array.</param>
        /// <param name="cosPatternID">Pattern ID.</param>
        public virtual void AnalyzeSetFillColorNOperator(double[] colorComponents, PdfCosName cosPatternID)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetStrokeColorN operator.
        /// </summary>
        /// <param name="colorComponents">Color values specified by array.</param>
        /// <param name="cosPatternID">Pattern ID.</param>
        public virtual void AnalyzeSetStrokeColorNOperator(double[] colorComponents, PdfCosName cosPatternID)
        {
        }

        #endregion

        #region ColorSpaceOperators

        /// <summary>
        /// Called when the content stream parser encounters the SetFillColorSpace operator.
        /// </summary>
        /// <param name="cosColorSpaceID">ColorSpace resource ID.</param>
        /// <param name="colorSpace">ColorSpace.</param>
        public virtual void AnalyzeSetFillColorSpaceOperator(PdfCosName cosColorSpaceID, PdfColorSpace colorSpace)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetStrokeColorSpace operator.
        /// </summary>
        /// <param name="cosColorSpaceID">ColorSpace resource ID.</param>
        /// <param name="colorSpace">ColorSpace.</param>
        public virtual void AnalyzeSetStrokeColorSpaceOperator(PdfCosName cosColorSpaceID, PdfColorSpace colorSpace)
        {
        }

        #endregion

        #endregion

        #region GRAPHICSSTATEOPERATOR

        /// <summary>
        /// Called when the content stream parser encounters the SetGraphicsState operator.
        /// </summary>
        /// <param name="cosGraphicsStateID">Graphics state reosurce ID.</param>
        /// <param name="cosGraphicsState">Graphics state resource.</param>
        public virtual void AnalyzeSetGraphicsStateOperator(PdfCosName cosGraphicsStateID, PdfCosDictionary cosGraphicsState)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetShading operator.
        /// </summary>
        /// <param name="cosShadingID">Shading resource ID</param>
        /// <param name="cosShading">Shading resource.</param>
        public virtual void AnalyzeSetShadingOperator(PdfCosName cosShadingID, PdfCosDictionary cosShading)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetRenderingIntent operator.
        /// </summary>
        /// <param name="cosRenderingIntent">Rendering intent.</param>
        public virtual void AnalyzeSetRenderingIntentOperator(PdfCosName cosRenderingIntent)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetFlatnessTolerance operator.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public virtual void AnalyzeSetFlatnessToleranceOperator(double value)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetLineJoin operator.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public virtual void AnalyzeSetLineJoinOperator(int value)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetLineCap operator.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public virtual void AnalyzeSetLineCapOperator(int value)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetMiterLimit operator.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public virtual void AnalyzeSetMiterLimitOperator(double value)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetLineWidth operator.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public virtual void AnalyzeSetLineWidthOperator(double value)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the SetLineDashPattern operator.
        /// </summary>
        /// <param name="dashPattern">Pattern to set.</param>
        /// <param name="dashOffset">Offset to set.</param>
        public virtual void AnalyzeSetLineDashPatternOperator(double[] dashPattern, double dashOffset)
        {
        }

        #endregion

        #region XOBJECTOPERATOR

        /// <summary>
        /// Called when the content stream parser encounters the MoveTo operator.
        /// </summary>
        /// <param name="x">X position.</param>
        /// <param name="y">Y position.</param>
        public virtual void AnalyzeMoveToOperator(double x, double y)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the LineTo operator.
        /// </summary>
        /// <param name="x">X position.</param>
        /// <param name="y">Y position.</param>
        public virtual void AnalyzeLineToOperator(double x, double y)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the Rectangle operator.
        /// </summary>
        /// <param name="x">X position.</param>
        /// <param name="y">Y position.</param>
        /// <param name="width">Rectangle width.</param>
        /// <param name="height">Rectagle height.</param>
        public virtual void AnalyzeRectangleOperator(double x, double y, double width, double height)
        {
        }

        #region MarkedContent

        /// <summary>
        /// Called when the content stream parser encounters the BeginMarkedContentPropertyList operator.
        /// </summary>
        /// <param name="cosTag">Marked content tag.</param>
        /// <param name="cosProperties">Marked content properties.</param>
        public virtual void AnalyzeBeginMarkedContentPropertyListOperator(PdfCosName cosTag, PdfCosDictionary cosProperties)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the BeginMarkedContent operator.
        /// </summary>
        /// <param name="cosTag">Marked content tag.</param>
        public virtual void AnalyzeBeginMarkedContentOperator(PdfCosName cosTag)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the DefineMarkedContentPropertyList operator.
        /// </summary>
        /// <param name="cosTag">Marked content tag.</param>
        /// <param name="cosProperties">Marked content properties.</param>
        public virtual void AnalyzeDefineMarkedContentPropertyListOperator(PdfCosName cosTag, PdfCosDictionary cosProperties)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the DefineMarkedContent operator.
        /// </summary>
        /// <param name="cosTag">Marked content tag.</param>
        public virtual void AnalyzeDefineMarkedContentOperator(PdfCosName cosTag)
        {
        }

        #endregion

        #region XObject

        /// <summary>
        /// Called when the content stream parser encounters the DisplayImageXObject operator.
        /// </summary>
        /// <param name="cosImageID">XObject ID.</param>
        /// <param name="cosImage">Image.</param>
        /// <param name="imageVisualObject">Image visual object of the parsed image.</param>
        public virtual void AnalyzeDisplayImageXObjectOperator(PdfCosName cosImageID, PdfCosStream cosImage, PdfImageVisualObject imageVisualObject)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounters the DisplayFormXObject operator.
        /// </summary>
        /// <param name="cosFormXObjectID">FormXObject ID.</param>
        /// <param name="cosFormXObject">FormXObject.</param>
        public virtual void AnalyzeDisplayFormXObjectOperator(PdfCosName cosFormXObjectID, PdfCosStream cosFormXObject)
        {
        }

        /// <summary>
        /// Called when the content stream parser encounders the BeginImage operator.
        /// </summary>
        /// <param name="cosImage">Inline image dictionary.</param>
        /// <param name="imageVisualObject">Image visual object of the parsed image.</param>
        public virtual void AnalyzeBeginImageOperator(PdfCosDictionary cosImage, PdfImageVisualObject imageVisualObject)
        {
        }

        #endregion

        #region Analysys setup and cleanup

        /// <summary>
        /// Sets up content analysis before running. 
        /// </summary>
        public virtual void Setup()
        {
        }

        /// <summary>
        /// Cleans up any data after running. 
        /// </summary>
        public virtual void CleanUp()
        {
        }

        #endregion

        #endregion

        #endregion
    }
}
