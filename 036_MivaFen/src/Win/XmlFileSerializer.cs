/*
 * Feeds each operator parsed from a PDF content stream into a page content analysis object, making
 * one analysis call per operator type after pulling the operands out of the numeric and object
 * operand lists. Numeric operands arrive with a count at index zero, so the real values start at
 * index one. When the analysis enables extended operator information, a second handler sees every
 * operator first and leaves a visual object (path, text or image) in its QuoteTextFile list, which
 * the matching analysis call receives next to the raw operands. Named operands such as fonts,
 * color spaces, patterns, shadings, graphics states and XObjects are resolved against the current
 * container's resources before being passed on.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Core.Cos;
using MivaFen.Content.Analyzers;
using MivaFen.Core;

namespace MivaFen.Win
{
	/// <summary>
	/// Parser subclass that only overrides HandleOperator; the inherited parse loop calls it and
	/// supplies the context, lexer and contentBuffer members used below.
	/// </summary>
	internal class XmlFileSerializer : PdfContentParser
	{
		/// <summary>
		/// Receives every operator call in stream order; it is supplied by the caller and never
		/// replaced.
		/// </summary>
		private PdfPageContentAnalysis m_pageContentAnalysis;
		/// <summary>
		/// Null unless extended operator information is enabled; each branch that reads visual
		/// objects tests it first, so null means the analysis gets operands only and null visual
		/// objects.
		/// </summary>
		private DrawTextHandler m_drawTextHandler;

		/// <summary>
		/// The same bytes go to the base parser and to the optional handler, so both walk the same
		/// content stream.
		/// </summary>
		internal XmlFileSerializer(PdfContentStreamContainer contentStreamContainer, PdfPageContentAnalysis pageContentAnalysis, byte[] bytes) : base(contentStreamContainer, bytes)
		{
			m_pageContentAnalysis = pageContentAnalysis;

			// Only with extended information is the second handler built; without it, inline
			// images are parsed directly in the BeginImage case instead.
			if (pageContentAnalysis.EnableExtendedOperatorInformation == true)
			{

				m_drawTextHandler = new DrawTextHandler(contentStreamContainer, -1, bytes);
				// The handler resolves resources through the container's resource holder, with
				// CreateResources off and UseParentResources on, and is given no parent context.
				m_drawTextHandler.Context = new PdfContentStreamResourcesContext(null) { Resources = contentStreamContainer.ContentStreamContainer, CreateResources = false, UseParentResources = true };

			}
		}

		/// <summary>
		/// Called once per operator in stream order. The operands of 're' with 10 20 30 40 arrive
		/// as {4, 10, 20, 30, 40}, which is why every case reads from index 1 upward.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Forwarding must come first: the painting, text and image cases below read the object
			// this call just put into QuoteTextFile, so moving it after the switch would make them
			// read a stale entry.
			if (m_drawTextHandler != null)
			{
				m_drawTextHandler.HandleOperator(operatorType, doubleOperands, objectOperands);
			}

			// Operator types without a case here reach only the handler and have no effect on the
			// analysis.
			switch (operatorType)
			{
				case PdfContentStreamOperatorType.SaveGraphicsState:
					// Save and restore carry no operands and are passed on unchanged.
					m_pageContentAnalysis.AnalyzeSaveGraphicsStateOperator();
					break;
				case PdfContentStreamOperatorType.RestoreGraphicsState:
					m_pageContentAnalysis.AnalyzeRestoreGraphicsStateOperator();
					break;
				case PdfContentStreamOperatorType.ConcatenateMatrix:
					// The six matrix components are read from indices 1 through 6.
					m_pageContentAnalysis.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.MoveTo:
					// Path construction operators pass only coordinates; QuoteTextFile is neither
					// read nor cleared for them.
					m_pageContentAnalysis.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.LineTo:
					m_pageContentAnalysis.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.CCurveTo:
					m_pageContentAnalysis.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					// The y and v curve variants carry four numbers, one control point fewer than
					// the c variant.
					m_pageContentAnalysis.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					m_pageContentAnalysis.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.Rectangle:
					m_pageContentAnalysis.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.CloseSubpath:
					m_pageContentAnalysis.AnalyzeCloseSubpathOperator();
					break;
				case PdfContentStreamOperatorType.FillNonZeroStroke:
					// Each painting case takes the first entry the forwarded call left in
					// QuoteTextFile, then clears the list so the next operator cannot see it.
					// Indexing [0] requires the handler to have produced an entry for this
					// operator, and an entry of another type becomes null through the as cast.
					PdfPathVisualObject pathVisualObject1 = null;
					if (m_drawTextHandler != null)
					{
						pathVisualObject1 = m_drawTextHandler.QuoteTextFile[0] as PdfPathVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeFillNonZeroStrokeOperator(pathVisualObject1);
					break;
				case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
					PdfPathVisualObject pathVisualObject2 = null;
					if (m_drawTextHandler != null)
					{
						pathVisualObject2 = m_drawTextHandler.QuoteTextFile[0] as PdfPathVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeCloseFillNonZeroStrokeOperator(pathVisualObject2);
					break;
				case PdfContentStreamOperatorType.FillOddEven:
					PdfPathVisualObject pathVisualObject3 = null;
					if (m_drawTextHandler != null)
					{
						pathVisualObject3 = m_drawTextHandler.QuoteTextFile[0] as PdfPathVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeFillOddEvenOperator(pathVisualObject3);
					break;
				case PdfContentStreamOperatorType.FillEvenOddStroke:
					PdfPathVisualObject pathVisualObject4 = null;
					if (m_drawTextHandler != null)
					{
						pathVisualObject4 = m_drawTextHandler.QuoteTextFile[0] as PdfPathVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeFillEvenOddStrokeOperator(pathVisualObject4);
					break;
				case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
					PdfPathVisualObject pathVisualObject5 = null;
					if (m_drawTextHandler != null)
					{
						pathVisualObject5 = m_drawTextHandler.QuoteTextFile[0] as PdfPathVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeCloseFillEvenOddStrokeOperator(pathVisualObject5);
					break;
				case PdfContentStreamOperatorType.FillNonZero:
					PdfPathVisualObject pathVisualObject6 = null;
					if (m_drawTextHandler != null)
					{
						pathVisualObject6 = m_drawTextHandler.QuoteTextFile[0] as PdfPathVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeFillNonZeroOperator(pathVisualObject6);
					break;
				case PdfContentStreamOperatorType.FillNonZero2:
					PdfPathVisualObject pathVisualObject7 = null;
					if (m_drawTextHandler != null)
					{
						pathVisualObject7 = m_drawTextHandler.QuoteTextFile[0] as PdfPathVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeFillNonZero2Operator(pathVisualObject7);
					break;
				case PdfContentStreamOperatorType.Stroke:
					PdfPathVisualObject pathVisualObject8 = null;
					if (m_drawTextHandler != null)
					{
						pathVisualObject8 = m_drawTextHandler.QuoteTextFile[0] as PdfPathVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeStrokeOperator(pathVisualObject8);
					break;
				case PdfContentStreamOperatorType.CloseStroke:
					PdfPathVisualObject pathVisualObject9 = null;
					if (m_drawTextHandler != null)
					{
						pathVisualObject9 = m_drawTextHandler.QuoteTextFile[0] as PdfPathVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeCloseStrokeOperator(pathVisualObject9);
					break;
				case PdfContentStreamOperatorType.EndPath:
					PdfPathVisualObject pathVisualObject10 = null;
					if (m_drawTextHandler != null)
					{
						pathVisualObject10 = m_drawTextHandler.QuoteTextFile[0] as PdfPathVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeEndPathOperator(pathVisualObject10);
					break;
				// Clip operators use the same path-object handoff as the painting operators.
				case PdfContentStreamOperatorType.SetClipNonZero:
					PdfPathVisualObject pathVisualObject11 = null;
					if (m_drawTextHandler != null)
					{
						pathVisualObject11 = m_drawTextHandler.QuoteTextFile[0] as PdfPathVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeSetClipNonZeroOperator(pathVisualObject11);
					break;
				case PdfContentStreamOperatorType.SetClipEvenOdd:
					PdfPathVisualObject pathVisualObject12 = null;
					if (m_drawTextHandler != null)
					{
						pathVisualObject12 = m_drawTextHandler.QuoteTextFile[0] as PdfPathVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeSetClipEvenOddOperator(pathVisualObject12);
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					// Color setters pass components from index 1 in order: one for gray, three for
					// RGB and four for CMYK.
					m_pageContentAnalysis.AnalyzeSetGrayFillOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					m_pageContentAnalysis.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					m_pageContentAnalysis.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					m_pageContentAnalysis.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					m_pageContentAnalysis.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					m_pageContentAnalysis.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					m_pageContentAnalysis.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					m_pageContentAnalysis.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					// The cast truncates toward zero, so an operand of 1.9 is reported as join
					// style 1; the line cap case below does the same.
					m_pageContentAnalysis.AnalyzeSetLineJoinOperator((int)(doubleOperands[1]));
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					m_pageContentAnalysis.AnalyzeSetLineCapOperator((int)(doubleOperands[1]));
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					m_pageContentAnalysis.AnalyzeSetLineWidthOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineDashPattern:
					// The dash array is the first object operand and the phase is the first
					// number; a missing or non-array operand gives a null pattern while the phase
					// is still read.
					PdfCosArray lineDashPatternArray = null;
					if (objectOperands.Count > 0)
					{
						lineDashPatternArray = objectOperands[0] as PdfCosArray;
					}
					// LoadOutline turns the array into the doubles the analysis expects; it is
					// only called when the operand really was an array.
					double[] lineDashPattern = lineDashPatternArray != null ? lineDashPatternArray.LoadOutline() : null;
					m_pageContentAnalysis.AnalyzeSetLineDashPatternOperator(lineDashPattern, doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetFillColorSpace:
					PdfCosName fillColorSpaceName = null;
					PdfCosObject fillColorSpace = null;
					if (objectOperands.Count > 0)
					{
						fillColorSpaceName = objectOperands[0] as PdfCosName;
						// The name is looked up among the container's color space resources, and
						// when nothing is found, the name object itself becomes the source for
						// CreateFromCosColorSpace, so names with no resource entry are still
						// passed on.
						fillColorSpace = (context as PdfContentStreamContainer).GetColorSpaceResource(fillColorSpaceName);
						if (fillColorSpace == null)
						{
							fillColorSpace = fillColorSpaceName;
						}
					}
					// With no object operand, both the name and the color space source stay null.
					m_pageContentAnalysis.AnalyzeSetFillColorSpaceOperator(fillColorSpaceName, MivaFen.Graphics.PdfColorSpace.CreateFromCosColorSpace(fillColorSpace));
					break;
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
					PdfCosName strokeColorSpaceName = null;
					PdfCosObject strokeColorSpace = null;
					if (objectOperands.Count > 0)
					{
						strokeColorSpaceName = objectOperands[0] as PdfCosName;
						// The stroke color space is resolved in the same way as the fill color
						// space, including the fallback to the bare name.
						strokeColorSpace = (context as PdfContentStreamContainer).GetColorSpaceResource(strokeColorSpaceName);
						if (strokeColorSpace == null)
						{
							strokeColorSpace = strokeColorSpaceName;
						}
					}
					m_pageContentAnalysis.AnalyzeSetStrokeColorSpaceOperator(strokeColorSpaceName, PdfColorSpace.CreateFromCosColorSpace(strokeColorSpace));
					break;
				case PdfContentStreamOperatorType.SetFillColor:
					// Copies the components after the count, with the length clamped to what the
					// array holds. {3, 0.1, 0.2, 0.3} gives {0.1, 0.2, 0.3}; a count of 5 in a
					// four-slot array gives 3 components; a count of 0 or less gives an empty
					// array.
					double[] fillColor = new double[Math.Max(0, Math.Min((int)doubleOperands[0], doubleOperands.Length - 1))];
					System.Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
					m_pageContentAnalysis.AnalyzeSetFillColorOperator(fillColor);
					break;
				case PdfContentStreamOperatorType.SetStrokeColor:
					// Clamped and copied exactly as in the fill case.
					double[] strokeColor = new double[Math.Max(0, Math.Min((int)doubleOperands[0], doubleOperands.Length - 1))];
					System.Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
					m_pageContentAnalysis.AnalyzeSetStrokeColorOperator(strokeColor);
					break;
				case PdfContentStreamOperatorType.SetFillColorN:
					double[] fillColorNumbers = null;
					// Unlike SetFillColor, a zero count here yields null rather than an empty
					// array, so a name-only operand list reports null numbers.
					if (doubleOperands[0] > 0)
					{
						fillColorNumbers = new double[Math.Max(0, Math.Min((int)doubleOperands[0], doubleOperands.Length - 1))];
						System.Array.Copy(doubleOperands, 1, fillColorNumbers, 0, fillColorNumbers.Length);
					}
					PdfCosName fillPatternName = null;
					PdfCosDictionary fillPatterOptions = null;

					if (objectOperands.Count > 0)
					{
						fillPatternName = objectOperands[0] as PdfCosName;
						// The pattern name is resolved to its resource dictionary, which may be
						// null.
						fillPatterOptions = (context as PdfContentStreamContainer).GetPatternResource(fillPatternName);
					}
					m_pageContentAnalysis.AnalyzeSetFillColorNOperator(fillColorNumbers, fillPatternName);

					// The pattern dictionary is saved only after the operator has been analysed,
					// and only when the name resolved to one.
					if (fillPatterOptions != null)
					{
						m_pageContentAnalysis.SaveOptions(fillPatterOptions);
					}
					break;
				case PdfContentStreamOperatorType.SetStrokeColorN:
					double[] strokeColorNumbers = null;
					if (doubleOperands[0] > 0)
					{
						strokeColorNumbers = new double[Math.Max(0, Math.Min((int)doubleOperands[0], doubleOperands.Length - 1))];
						System.Array.Copy(doubleOperands, 1, strokeColorNumbers, 0, strokeColorNumbers.Length);
					}
					PdfCosName strokePatternName = null;
					PdfCosDictionary strokePatterOptions = null;

					if (objectOperands.Count > 0)
					{
						strokePatternName = objectOperands[0] as PdfCosName;
						// The stroke variant mirrors the fill variant: same clamping, same lookup
						// and the same order of analyse-then-save.
						strokePatterOptions = (context as PdfContentStreamContainer).GetPatternResource(strokePatternName);
					}
					m_pageContentAnalysis.AnalyzeSetStrokeColorNOperator(strokeColorNumbers, strokePatternName);

					if (strokePatterOptions != null)
					{
						m_pageContentAnalysis.SaveOptions(strokePatterOptions);
					}
					break;
				case PdfContentStreamOperatorType.SetGraphicsState:
					PdfCosName graphicsStateName = null;
					PdfCosDictionary graphicsStateOptions = null;
					if (objectOperands.Count > 0)
					{
						graphicsStateName = objectOperands[0] as PdfCosName;
						// A graphics state resource that is not a dictionary container becomes
						// null through the as cast.
						graphicsStateOptions = (context as PdfContentStreamContainer).GetGraphicsStateResource(graphicsStateName) as PdfCosDictionaryContainer;
					}
					m_pageContentAnalysis.AnalyzeSetGraphicsStateOperator(graphicsStateName, graphicsStateOptions);
					break;
				case PdfContentStreamOperatorType.SetShading:
					PdfCosName shadingName = null;
					PdfCosDictionary shadingOptions = null;
					if (objectOperands.Count > 0)
					{
						shadingName = objectOperands[0] as PdfCosName;
						// The shading name is resolved to its resource dictionary, which stays
						// null when the operand is missing.
						shadingOptions = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
					}
					m_pageContentAnalysis.AnalyzeSetShadingOperator(shadingName, shadingOptions);
					break;
				case PdfContentStreamOperatorType.SetRenderingIntent:
					PdfCosName renderingIntentName = null;
					if (objectOperands.Count > 0)
					{
						renderingIntentName = objectOperands[0] as PdfCosName;
					}
					m_pageContentAnalysis.AnalyzeSetRenderingIntentOperator(renderingIntentName);
					break;
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
					PdfCosName beginMarkedContentPropertyListTag = null;
					if (objectOperands.Count > 0)
					{
						beginMarkedContentPropertyListTag = objectOperands[0] as PdfCosName;
					}
					// The optional second operand is passed only if it is a dictionary; anything
					// else, including a name, is passed as null.
					m_pageContentAnalysis.AnalyzeBeginMarkedContentPropertyListOperator(beginMarkedContentPropertyListTag, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
					break;
				case PdfContentStreamOperatorType.BeginMarkedContent:
					PdfCosName beginMarkedContentTag = null;
					if (objectOperands.Count > 0)
					{
						beginMarkedContentTag = objectOperands[0] as PdfCosName;
					}
					m_pageContentAnalysis.AnalyzeBeginMarkedContentOperator(beginMarkedContentTag);
					break;
				case PdfContentStreamOperatorType.EndMarkedContent:
					m_pageContentAnalysis.AnalyzeEndMarkedContentOperator();
					break;
				case PdfContentStreamOperatorType.BeginText:
					m_pageContentAnalysis.AnalyzeBeginTextOperator();
					break;
				case PdfContentStreamOperatorType.EndText:
					m_pageContentAnalysis.AnalyzeEndTextOperator();
					break;
				case PdfContentStreamOperatorType.BeginCompatibilitySection:
					m_pageContentAnalysis.AnalyzeBeginCompatibilitySectionOperator();
					break;
				case PdfContentStreamOperatorType.EndCompatibilitySection:
					m_pageContentAnalysis.AnalyzeEndCompatibilitySectionOperator();
					break;
				case PdfContentStreamOperatorType.MoveStartNextTextLine:
					m_pageContentAnalysis.AnalyzeMoveStartNextTextLineOperator();
					break;
				case PdfContentStreamOperatorType.SetCharacterSpacing:
					m_pageContentAnalysis.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetWordSpacing:
					m_pageContentAnalysis.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
					m_pageContentAnalysis.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRise:
					m_pageContentAnalysis.AnalyzeSetTextRiseOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextLeading:
					m_pageContentAnalysis.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRendering:
					m_pageContentAnalysis.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.MoveTextPosition:
					// The x and y offsets are read from indices 1 and 2; the leading-setting
					// variant below reads the same two slots.
					m_pageContentAnalysis.AnalyzeMoveTextPositionOperator(doubleOperands[1],doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					m_pageContentAnalysis.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetTextMatrix:
					m_pageContentAnalysis.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize:
					PdfCosName fontName = null;
					PdfCosDictionary fontOptions = null;
					if (objectOperands.Count > 0)
					{
						fontName = objectOperands[0] as PdfCosName;
						// The font name is resolved to its resource dictionary, which is null when
						// the operand is missing.
						fontOptions = (context as PdfContentStreamContainer).GetFontResource(fontName);
					}
					double fontSize = 0;
					// Font size defaults to 0 when the count at index 0 reports no numeric
					// operand, so index 1 is only read when a number exists.
					if (doubleOperands[0] > 0)
					{
						fontSize = doubleOperands[1];
					}
					m_pageContentAnalysis.AnalyzeSetTextFontAndSizeOperator(fontName, fontSize, fontOptions);
					break;
				case PdfContentStreamOperatorType.ShowText:
					PdfCosString showTextValue = null;
					if (objectOperands.Count > 0)
					{
						showTextValue = objectOperands[0] as PdfCosString;
					}
					// Text operators use the same take-and-clear handoff as the painting
					// operators, but cast the entry to a text visual object.
					PdfTextVisualObject showTextVisualObject = null;
					if (m_drawTextHandler != null)
					{
						showTextVisualObject = m_drawTextHandler.QuoteTextFile[0] as PdfTextVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeShowTextOperator(showTextValue, showTextVisualObject);
					break;
				case PdfContentStreamOperatorType.ShowText2:
					PdfCosArray showText2Value = null;
					if (objectOperands.Count > 0)
					{
						// This variant's operand is an array rather than a string, and a string
						// operand here becomes null.
						showText2Value = objectOperands[0] as PdfCosArray;
					}
					PdfTextVisualObject showText2VisualObject = null;
					if (m_drawTextHandler != null)
					{
						showText2VisualObject = m_drawTextHandler.QuoteTextFile[0] as PdfTextVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeShowText2Operator(showText2Value, showText2VisualObject);
					break;
				case PdfContentStreamOperatorType.ShowText3:
					PdfCosString showText3Value = null;
					if (objectOperands.Count > 0)
					{
						showText3Value = objectOperands[0] as PdfCosString;
					}
					PdfTextVisualObject showText3VisualObject = null;
					if (m_drawTextHandler != null)
					{
						showText3VisualObject = m_drawTextHandler.QuoteTextFile[0] as PdfTextVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					m_pageContentAnalysis.AnalyzeShowText3Operator(showText3Value, showText3VisualObject);
					break;
				case PdfContentStreamOperatorType.ShowText4:
					PdfCosString showText4Value = null;
					if (objectOperands.Count > 0)
					{
						showText4Value = objectOperands[0] as PdfCosString;
					}
					PdfTextVisualObject showText4VisualObject = null;
					if (m_drawTextHandler != null)
					{
						showText4VisualObject = m_drawTextHandler.QuoteTextFile[0] as PdfTextVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
					}
					// This variant also passes the two numbers at indices 1 and 2 ahead of the
					// visual object.
					m_pageContentAnalysis.AnalyzeShowText4Operator(showText4Value, doubleOperands[1], doubleOperands[2], showText4VisualObject);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidth:
					m_pageContentAnalysis.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
					// Glyph width and bounding box arrive as six numbers at indices 1 through 6.
					m_pageContentAnalysis.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
					PdfCosName defineMarkedContentPropertyListTag = null;
					if (objectOperands.Count > 0)
					{
						defineMarkedContentPropertyListTag = objectOperands[0] as PdfCosName;
					}
					m_pageContentAnalysis.AnalyzeDefineMarkedContentPropertyListOperator(defineMarkedContentPropertyListTag, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
					break;
				case PdfContentStreamOperatorType.DefineMarkedContent:
					PdfCosName definedMarkedContentTag = null;
					if (objectOperands.Count > 0)
					{
						definedMarkedContentTag = objectOperands[0] as PdfCosName;
					}
					m_pageContentAnalysis.AnalyzeDefineMarkedContentOperator(definedMarkedContentTag);
					break;
				case PdfContentStreamOperatorType.BeginImage:
					// With the handler present, the image operand comes from the visual object it
					// produced, and its image's CosStream is passed. The entry is dereferenced
					// without a null check, so it must be an image visual object.
					if (m_drawTextHandler != null)
					{
						PdfImageVisualObject beginImageVisualObject = m_drawTextHandler.QuoteTextFile[0] as PdfImageVisualObject;
						m_drawTextHandler.QuoteTextFile.Clear();
						m_pageContentAnalysis.AnalyzeBeginImageOperator(beginImageVisualObject.Image.CosStream, beginImageVisualObject);
					}
					else
					{
						// Without the handler, the inline image dictionary is read from
						// contentBuffer and given to the base class's HandleInlineImage before it
						// is analysed.
						PdfCosDictionary imageDictionary = lexer.ReadInlineImageDictionary(contentBuffer, 0L, 0);
						PdfVisualImage image = base.HandleInlineImage(context as PdfContentStreamContainer, imageDictionary, true, null);

						// The Filter entry is set to null before the dictionary reaches the
						// analysis, which gets no visual object on this path.
						imageDictionary[PdfNames.Filter] = null;
						m_pageContentAnalysis.AnalyzeBeginImageOperator(imageDictionary, null);
					}
					break;
				case PdfContentStreamOperatorType.DisplayXObject:
					// A missing or non-name operand gives a null name, which is still looked up.
					PdfCosName displayXObjectName = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
					// Only stream resources are kept; anything else becomes null and takes the
					// unresolved branch.
					PdfCosStream displayXObjectDictionary = (context as PdfContentStreamContainer).GetXObjectResource(displayXObjectName) as PdfCosStream;

					if (displayXObjectDictionary != null)
					{
						// The Subtype value chooses between image and form handling; any other
						// subtype, or none, is treated as a form.
						if (displayXObjectDictionary.GetValue(PdfNames.Subtype) == PdfNames.Image)
						{
							PdfImageVisualObject displayXObjectVisualObject = null;
							if (m_drawTextHandler != null)
							{
								displayXObjectVisualObject = m_drawTextHandler.QuoteTextFile[0] as PdfImageVisualObject;
								m_drawTextHandler.QuoteTextFile.Clear();
							}
							// Image XObjects take the visual object left by the handler and clear
							// the list, like the painting operators.
							m_pageContentAnalysis.AnalyzeDisplayImageXObjectOperator(displayXObjectName, displayXObjectDictionary, displayXObjectVisualObject);
						}
						else
						{
							m_pageContentAnalysis.AnalyzeDisplayFormXObjectOperator(displayXObjectName, displayXObjectDictionary);
							// Forms are reported first and then passed to HandleXObject, in that
							// order; QuoteTextFile is not read on the form path.
							m_pageContentAnalysis.HandleXObject(displayXObjectDictionary);
						}
					}
					else
					{
						// An unresolved XObject is still reported, as an image call with a null
						// dictionary and a null visual object; QuoteTextFile is neither read nor
						// cleared on this path.
						PdfImageVisualObject displayXObjectVisualObject = null;
						m_pageContentAnalysis.AnalyzeDisplayImageXObjectOperator(displayXObjectName, displayXObjectDictionary, displayXObjectVisualObject);
					}
					break;
			}
		}
	}
}
