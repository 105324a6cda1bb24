using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Content.Analyzers
{
	/// <summary>
	/// class PdfPageContentAnalysis.
	/// Support APIs for implementing custom PDF page content stream analyzers in MivaFen.Viewer.
	/// </summary>
	public abstract class PdfPageContentAnalysis
	{
		/// <summary>
		/// Initializes a new instance of the PdfPageContentAnalysis class.
		/// </summary>
		public PdfPageContentAnalysis()
		{
			// This 8192-byte buffer is handed to every PathEditor created by this analyser, and is
			// reused across parses.
			workBuffer = new byte[8192];
			enableExtendedOperatorInformation = false;
		}


		/// <summary>
		/// Gets or sets content stream container 
		/// </summary>
		public PdfContentStreamContainer Context
		{
			get
			{
				return context;
			}
			internal set
			{
				context = value;
			}
		}

		/// <summary>
		/// Gets or sets EnableExtendedOperatorInformation that also exposes operator raw data. 
		/// </summary>
		/// <remarks>
		/// Enabling this property will cause the delay in the page analysis and extra memory consumption as operator raw data will be stored.
		/// <para>
		/// Warning: active analysis should not be performed on the content streams of the PDF document managed by MivaFen.Viewer control, which is not running 
		/// in the safe mode.
		/// </para>
		/// </remarks>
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

		internal virtual void ParseContentStream(HashSet<PdfCosDictionary> visited)
		{
			// Setup runs before each parse and CleanUp after it. Because forms and patterns call
			// back into this method, overrides of both also run once for each nested form and
			// tiling pattern.
			Setup();

			// When Contents is a single stream, that stream is the only entry. When Contents is
			// neither an array nor a stream, the container's own dictionary is taken as the only
			// entry. This fits containers whose dictionary is itself the content stream.
			PdfCosObject contentsEntry = context.ContentStreamContainer[PdfNames.Contents];
			PdfCosArray contents = contentsEntry as PdfCosArray;
			PdfCosStream singleContentsStream = contentsEntry as PdfCosStream;

			if (contents == null)
			{
				contents = new PdfCosArray();
				if (singleContentsStream != null)
				{
					contents.Add(singleContentsStream);
				}
				else
				{
					contents.Add(Context.ContentStreamContainer);
				}
			}

			if (contents != null)
			{
				PathEditor selectedEvent = new PathEditor(context, this, workBuffer);
				selectedEvent.Context = context;

				PdfBlockStream contentStream = new PdfBlockStream();
				for (int i = 0; i < contents.Length; i++)
				{
					// Entries that are not streams are skipped.
					PdfCosStream cosStream = contents[i] as PdfCosStream;

					if (cosStream != null)
					{
						contentStream.InsertComponent(cosStream.DecodedStream);
						// A space byte (32) is written after each stream, so that the last token
						// of one stream cannot join with the first token of the next.
						contentStream.WriteByte(32);
					}
				}

				// The combined stream must be rewound before parsing, because writing left the
				// position at the end.
				contentStream.Position = 0;
				// The visited set is passed unchanged into nested parses, so that forms and
				// patterns share one record of dictionaries already entered.
				selectedEvent.ParseContent(contentStream, false, false, visited);
				selectedEvent.HandleEndParsing();
			}

			CleanUp();
		}

		internal void ParseFormXObject(PdfCosStream cosFormStream, HashSet<PdfCosDictionary> visited)
		{
			// The context is swapped so the nested parse reports against the form. It is then
			// restored, so that later operators on the outer content use the outer container
			// again.
			PdfContentStreamContainer tempContext = context;
			context = new PdfFormXObject(cosFormStream);
			ParseContentStream(visited);
			context = tempContext;
		}

		internal void ParseTilingPattern(PdfCosDictionary cosPattern, HashSet<PdfCosDictionary> visited)
		{
			// Patterns that are not tiling patterns have no content to parse and are ignored.
			PdfTilingPattern tilingPattern = PdfPattern.OrderDockingPane(cosPattern) as PdfTilingPattern;
			if (tilingPattern != null)
			{
				PdfContentStreamContainer tempContext = context;
				context = tilingPattern.PatternContainer;
				ParseContentStream(visited);
				context = tempContext;
			}
		}


		/// <summary>
		/// Provide custom analysis of the PDF BeginTextOperator operator.
		/// </summary>
		public virtual void AnalyzeBeginTextOperator()
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF EndText operator.
		/// </summary>
		public virtual void AnalyzeEndTextOperator()
		{

		}


		/// <summary>
		/// Provide custom analysis of the PDF BeginCompatibilitySection operator.
		/// </summary>
		public virtual void AnalyzeBeginCompatibilitySectionOperator()
		{

		}


		/// <summary>
		/// Provide custom analysis of the PDF EndCompatibilitySection operator.
		/// </summary>
		public virtual void AnalyzeEndCompatibilitySectionOperator()
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF EndMarkedContent operator.
		/// </summary>
		public virtual void AnalyzeEndMarkedContentOperator()
		{

		}


		/// <summary>
		/// Provide custom analysis of the PDF CloseSubpath operator.
		/// </summary>
		public virtual void AnalyzeCloseSubpathOperator()
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SaveGraphicsState operator.
		/// </summary>
		public virtual void AnalyzeSaveGraphicsStateOperator()
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF RestoreGraphicsState operator.
		/// </summary>
		public virtual void AnalyzeRestoreGraphicsStateOperator()
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF MoveStartNextTextLine operator.
		/// </summary>
		public virtual void AnalyzeMoveStartNextTextLineOperator()
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF CloseFillNonZeroStroke operator.
		/// </summary>
		public virtual void AnalyzeCloseFillNonZeroStrokeOperator(PdfPathVisualObject pathVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF CloseFillEvenOddStroke operator.
		/// </summary>
		public virtual void AnalyzeCloseFillEvenOddStrokeOperator(PdfPathVisualObject pathVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF FillNonZeroStroke operator.
		/// </summary>
		public virtual void AnalyzeFillNonZeroStrokeOperator(PdfPathVisualObject pathVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF FillEvenOddStroke operator.
		/// </summary>
		public virtual void AnalyzeFillEvenOddStrokeOperator(PdfPathVisualObject pathVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF FillNonZero operator.
		/// </summary>
		public virtual void AnalyzeFillNonZeroOperator(PdfPathVisualObject pathVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF FillNonZero2 operator.
		/// </summary>
		public virtual void AnalyzeFillNonZero2Operator(PdfPathVisualObject pathVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF FillEvenOdd operator.
		/// </summary>
		public virtual void AnalyzeFillOddEvenOperator(PdfPathVisualObject pathVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF EndPath operator.
		/// </summary>
		public virtual void AnalyzeEndPathOperator(PdfPathVisualObject pathVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF Stroke operator.
		/// </summary>
		public virtual void AnalyzeStrokeOperator(PdfPathVisualObject pathVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF Close and Stroke operator.
		/// </summary>
		public virtual void AnalyzeCloseStrokeOperator(PdfPathVisualObject pathVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetClipNonZero operator.
		/// </summary>
		public virtual void AnalyzeSetClipNonZeroOperator(PdfPathVisualObject pathVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetClipEvenOdd operator.
		/// </summary>
		public virtual void AnalyzeSetClipEvenOddOperator(PdfPathVisualObject pathVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF CCurveTo operator.
		/// </summary>
		public virtual void AnalyzeCCurveToOperator(double x1, double y1, double x2, double y2, double x3, double y3)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF VCurveTo operator.
		/// </summary>
		public virtual void AnalyzeVCurveToOperator(double x1, double y1, double x2, double y2)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF YCurveTo operator.
		/// </summary>
		public virtual void AnalyzeYCurveToOperator(double x1, double y1, double x2, double y2)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF ConcatenateMatrix operator.
		/// </summary>
		public virtual void AnalyzeConcatenateMatrixOperator(double m11, double m12, double m21, double m22, double tx, double ty)
		{

		}


		/// <summary>
		/// Provide custom analysis of the PDF SetType3GlyphWidth operator.
		/// </summary>
		public virtual void AnalyzeSetType3GlyphWidthOperator(double x, double y)
		{

		}


		/// <summary>
		/// Provide custom analysis of the PDF SetType3GlyphWidthAndBoundingBox operator.
		/// </summary>
		public virtual void AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(double x, double y, double x1, double y1, double x2, double y2)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetGrayFill operator.
		/// </summary>
		public virtual void AnalyzeSetGrayFillOperator(double g)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetGrayStroke operator.
		/// </summary>
		public virtual void AnalyzeSetGrayStrokeOperator(double g)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetRgbFill operator.
		/// </summary>
		public virtual void AnalyzeSetRgbFillOperator(double r, double g, double b)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetRgbStroke operator.
		/// </summary>
		public virtual void AnalyzeSetRgbStrokeOperator(double r, double g, double b)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetCmykFill operator.
		/// </summary>
		public virtual void AnalyzeSetCmykFillOperator(double c, double m, double y, double k)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetCmykStroke operator.
		/// </summary>
		public virtual void AnalyzeSetCmykStrokeOperator(double c, double m, double y, double k)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetFlatnessTolerance operator.
		/// </summary>
		public virtual void AnalyzeSetFlatnessToleranceOperator(double value)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetLineJoin operator.
		/// </summary>
		public virtual void AnalyzeSetLineJoinOperator(int value)
		{

		}


		/// <summary>
		/// Provide custom analysis of the PDF SetLineCap operator.
		/// </summary>
		public virtual void AnalyzeSetLineCapOperator(int value)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetMiterLimit operator.
		/// </summary>
		public virtual void AnalyzeSetMiterLimitOperator(double value)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetLineWidth operator.
		/// </summary>
		public virtual void AnalyzeSetLineWidthOperator(double value)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetLineDashPattern operator.
		/// </summary>
		public virtual void AnalyzeSetLineDashPatternOperator(double[] dashPattern, double dashOffset)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF MoveTo operator.
		/// </summary>
		public virtual void AnalyzeMoveToOperator(double x, double y)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF LineTo operator.
		/// </summary>
		public virtual void AnalyzeLineToOperator(double x, double y)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF RectangleTo operator.
		/// </summary>
		public virtual void AnalyzeRectangleOperator(double x, double y, double width, double height)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetCharacterSpacing operator.
		/// </summary>
		public virtual void AnalyzeSetCharacterSpacingOperator(double value)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetWordSpacing operator.
		/// </summary>
		public virtual void AnalyzeSetWordSpacingOperator(double value)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetTextLeading operator.
		/// </summary>
		public virtual void AnalyzeSetTextLeadingOperator(double value)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetTextHorizontalScaling operator.
		/// </summary>
		public virtual void AnalyzeSetTextHorizontalScalingOperator(double value)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF AnalyzeSetTextRise operator.
		/// </summary>
		public virtual void AnalyzeSetTextRiseOperator(double value)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetTextRendering operator.
		/// </summary>
		public virtual void AnalyzeSetTextRenderingOperator(int value)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF MoveTextPosition operator.
		/// </summary>
		public virtual void AnalyzeMoveTextPositionOperator(double x, double y)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF MoveTextPositionSetLeading operator.
		/// </summary>
		public virtual void AnalyzeMoveTextPositionSetLeadingOperator(double x, double y)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetTextMatrix operator.
		/// </summary>
		public virtual void AnalyzeSetTextMatrixOperator(double a, double b, double c, double d, double e, double f)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetTextFontAndSizeOperator operator.
		/// </summary>
		public virtual void AnalyzeSetTextFontAndSizeOperator(PdfCosName cosFontID, double fontSize, PdfCosDictionary cosFontDictionary)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF ShowText operator.
		/// </summary>
		public virtual void AnalyzeShowTextOperator(PdfCosString cosText, PdfTextVisualObject textVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF ShowText2 operator.
		/// </summary>
		public virtual void AnalyzeShowText2Operator(PdfCosArray cosText, PdfTextVisualObject textVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF ShowText3 operator.
		/// </summary>
		public virtual void AnalyzeShowText3Operator(PdfCosString cosText, PdfTextVisualObject textVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF ShowText4 operator.
		/// </summary>
		public virtual void AnalyzeShowText4Operator(PdfCosString cosText, double wordSpacing, double characterSpacing, PdfTextVisualObject textVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetFillColor operator.
		/// </summary>
		public virtual void AnalyzeSetFillColorOperator(double[] colorComponents)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetStrokeColor operator.
		/// </summary>
		public virtual void AnalyzeSetStrokeColorOperator(double[] colorComponents)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetFillColorNOperator operator.
		/// </summary>
		public virtual void AnalyzeSetFillColorNOperator(double[] colorComponents, PdfCosName cosPatternID)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetStrokeColorNOperator operator.
		/// </summary>
		public virtual void AnalyzeSetStrokeColorNOperator(double[] colorComponents, PdfCosName cosPatternID)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetFillColorSpaceOperator operator.
		/// </summary>
		public virtual void AnalyzeSetFillColorSpaceOperator(PdfCosName cosColorSpaceID, PdfColorSpace colorSpace)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetStrokeColorSpaceOperator operator.
		/// </summary>
		public virtual void AnalyzeSetStrokeColorSpaceOperator(PdfCosName cosColorSpaceID, PdfColorSpace colorSpace)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetGraphicsState operator.
		/// </summary>
		public virtual void AnalyzeSetGraphicsStateOperator(PdfCosName cosGraphicsStateID, PdfCosDictionary cosGraphicsState)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetShading operator.
		/// </summary>
		public virtual void AnalyzeSetShadingOperator(PdfCosName cosShadingID, PdfCosDictionary cosShading)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF SetRenderingIntent operator.
		/// </summary>
		public virtual void AnalyzeSetRenderingIntentOperator(PdfCosName cosRenderingIntent)
		{

		}


		/// <summary>
		/// Provide custom analysis of the PDF BeginMarkedContentPropertyList operator.
		/// </summary>
		public virtual void AnalyzeBeginMarkedContentPropertyListOperator(PdfCosName cosTag, PdfCosDictionary cosProperties)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF BeginMarkedContent operator.
		/// </summary>
		public virtual void AnalyzeBeginMarkedContentOperator(PdfCosName cosTag)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF DefineMarkedContentPropertyList operator.
		/// </summary>
		public virtual void AnalyzeDefineMarkedContentPropertyListOperator(PdfCosName cosTag, PdfCosDictionary cosProperties)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF DefineMarkedContent operator.
		/// </summary>
		public virtual void AnalyzeDefineMarkedContentOperator(PdfCosName cosTag)
		{

		}


		/// <summary>
		/// Provide custom analysis of the PDF DisplayImageXObject operator.
		/// </summary>
		public virtual void AnalyzeDisplayImageXObjectOperator(PdfCosName cosImageID, PdfCosStream cosImage, PdfImageVisualObject imageVisualObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF DisplayFormXObject operator.
		/// </summary>
		public virtual void AnalyzeDisplayFormXObjectOperator(PdfCosName cosFormXObjectID, PdfCosStream cosFormXObject)
		{

		}

		/// <summary>
		/// Provide custom analysis of the PDF BeginImage operator.
		/// </summary>
		public virtual void AnalyzeBeginImageOperator(PdfCosDictionary cosImage, PdfImageVisualObject imageVisualObject)
		{

		}

		/// <summary>
		/// Provide setup for page content stream analyzer and allow to add custom setup steps.
		/// </summary>
		public virtual void Setup()
		{

		}

		/// <summary>
		/// Provide clean up steps for page content stream analyzer and allow to add custom clean up steps.
		/// </summary>
		public virtual void CleanUp()
		{

		}


		/// <summary>
		/// These fields are protected so that derived analysers can read the current container and
		/// the shared buffer.
		/// </summary>
		protected PdfContentStreamContainer context;
		protected byte[] workBuffer;
		protected bool enableExtendedOperatorInformation;
	}
}
