/*
 * Adapts a PDF content-stream parser so that each operator it meets becomes one call on a
 * PdfPageContentAnalysis object. Numeric operands arrive in a double array whose slot 0 is a
 * count, so the real values start at index 1; name, string, array and dictionary operands arrive
 * as COS objects. When extended operator information is on, every operator is first fed to an
 * AspectInfo parser whose SortProcess list then holds the visual object that operator produced.
 * Painting, text, image and XObject cases read that list's first entry and clear it, so each
 * analysis call gets the object made by its own operator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Content.Analyzers;

namespace MivaFen.Xamarin.Mac {
	/// <summary>
	/// Content-stream parser that forwards every operator it parses to the analysis given at
	/// construction, and optionally to an AspectInfo parser.
	/// </summary>
	internal class PackageAttribute : PdfContentParser {
		/// <summary>
		/// Secondary parser that builds visual objects. It is null unless the analysis enabled
		/// extended operator information, so every read of its SortProcess is guarded by a null
		/// check.
		/// </summary>
		private AspectInfo variableSet;

		/// <summary>
		/// Receives one Analyze call per handled operator. It is never replaced after construction.
		/// </summary>
		private PdfPageContentAnalysis reasonCollection;

		/// <summary>
		/// The container and byte buffer go to the base parser, and the same pair seeds the
		/// optional AspectInfo, so both parsers walk the same content.
		/// </summary>
		internal PackageAttribute(PdfContentStreamContainer fontHeader, PdfPageContentAnalysis reasonPosition, byte[] messageToken) : base (fontHeader, messageToken) {
			reasonCollection = reasonPosition;
			// The AspectInfo is created only in this mode, which is why the null value of
			// variableSet marks the mode from then on.
			if (reasonPosition.EnableExtendedOperatorInformation) {
				// The -1 argument is passed as it stands.
				variableSet = new AspectInfo(fontHeader, -1, messageToken);
				// The ClientSite takes one property from the container and fixed values for the
				// other flags, and becomes the AspectInfo's Context before any operator is
				// handled.
				ClientSite clientSite = new ClientSite(null);
				clientSite.DisableNetwork = fontHeader.ContentStreamContainer;
				clientSite.LoadAssembly = false;
				clientSite.ClearDatabase = true;
				variableSet.Context = clientSite;
			}
		}

		/// <summary>
		/// Reads how many numeric operands follow the count slot, clamped to what the array really
		/// holds. For example, [3, 0.1, 0.2, 0.3] gives 3, and [5, 1, 2] gives min(5, 2) = 2.
		/// </summary>
		private static int GetOperandCount (double[] doubleOperands) {
			// An empty array, a zero or negative count, or a NaN count (the comparison NaN > 0.0
			// is false) all give 0, so callers build an empty array instead of failing.
			if (doubleOperands.Length == 0 || !(doubleOperands [0] > 0.0)) {
				return 0;
			}
			// The cast truncates after the clamp, so a count of 2.7 with four slots gives min(2.7,
			// 3) = 2.7, which becomes 2.
			return (int)Math.Min (doubleOperands [0], doubleOperands.Length - 1);
		}

		/// <summary>
		/// Handles one parsed operator. The AspectInfo runs first so that its SortProcess already
		/// holds this operator's visual object when the switch reads it. Swapping the order would
		/// pair each analysis call with the previous operator's object.
		/// </summary>
		public override void HandleOperator (Graphics.Operators.PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<Core.Cos.PdfCosObject> objectOperands, HashSet<Core.Cos.PdfCosDictionary> ancestors) {
			if (variableSet != null) {
				variableSet.HandleOperator (operatorType, doubleOperands, objectOperands, ancestors);
			}
			// These stay null when the secondary parser is off, and the analysis methods then
			// receive null in place of a visual object.
			PdfPathVisualObject pdfPathVisualObject = null;
			PdfTextVisualObject pdfTextVisualObject = null;
			PdfImageVisualObject pdfImageVisualObject = null;
			// Fixed-index cases read doubleOperands[1..n] directly without checking the count in
			// slot 0.
			switch (operatorType) {
			// Operators with no operands and no visual object map straight to their analysis call.
			case Graphics.Operators.PdfContentStreamOperatorType.BeginText:
				reasonCollection.AnalyzeBeginTextOperator ();
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.EndText:
				reasonCollection.AnalyzeEndTextOperator ();
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.BeginCompatibilitySection:
				reasonCollection.AnalyzeBeginCompatibilitySectionOperator ();
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.EndCompatibilitySection:
				reasonCollection.AnalyzeEndCompatibilitySectionOperator ();
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.CloseSubpath:
				reasonCollection.AnalyzeCloseSubpathOperator ();
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SaveGraphicsState:
				reasonCollection.AnalyzeSaveGraphicsStateOperator ();
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.RestoreGraphicsState:
				reasonCollection.AnalyzeRestoreGraphicsStateOperator ();
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.MoveStartNextTextLine:
				reasonCollection.AnalyzeMoveStartNextTextLineOperator ();
				return;
			// Each path painting, path ending and clipping case below repeats the same steps: take
			// entry 0 of SortProcess as a path object, clear the list, then report.
			case Graphics.Operators.PdfContentStreamOperatorType.CloseFillNonZeroStroke:
				if (variableSet != null) {
					// The as cast yields null when the entry is not a path object, and the
					// analysis call then gets null.
					pdfPathVisualObject = (variableSet.SortProcess [0] as PdfPathVisualObject);
					// Clearing the list keeps this object from being handed to a later operator.
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeCloseFillNonZeroStrokeOperator (pdfPathVisualObject);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.CloseFillEvenOddStroke:
				if (variableSet != null) {
					pdfPathVisualObject = (variableSet.SortProcess [0] as PdfPathVisualObject);
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeCloseFillEvenOddStrokeOperator (pdfPathVisualObject);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.FillNonZeroStroke:
				if (variableSet != null) {
					pdfPathVisualObject = (variableSet.SortProcess [0] as PdfPathVisualObject);
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeFillNonZeroStrokeOperator (pdfPathVisualObject);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.FillEvenOddStroke:
				if (variableSet != null) {
					pdfPathVisualObject = (variableSet.SortProcess [0] as PdfPathVisualObject);
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeFillEvenOddStrokeOperator (pdfPathVisualObject);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.FillOddEven:
				if (variableSet != null) {
					pdfPathVisualObject = (variableSet.SortProcess [0] as PdfPathVisualObject);
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeFillOddEvenOperator (pdfPathVisualObject);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.FillNonZero:
				if (variableSet != null) {
					pdfPathVisualObject = (variableSet.SortProcess [0] as PdfPathVisualObject);
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeFillNonZeroOperator (pdfPathVisualObject);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.FillNonZero2:
				if (variableSet != null) {
					pdfPathVisualObject = (variableSet.SortProcess [0] as PdfPathVisualObject);
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeFillNonZero2Operator (pdfPathVisualObject);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.Stroke:
				if (variableSet != null) {
					pdfPathVisualObject = (variableSet.SortProcess [0] as PdfPathVisualObject);
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeStrokeOperator (pdfPathVisualObject);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.CloseStroke:
				if (variableSet != null) {
					pdfPathVisualObject = (variableSet.SortProcess [0] as PdfPathVisualObject);
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeCloseStrokeOperator (pdfPathVisualObject);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.EndPath:
				if (variableSet != null) {
					pdfPathVisualObject = (variableSet.SortProcess [0] as PdfPathVisualObject);
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeEndPathOperator (pdfPathVisualObject);
				return;
			// Clipping operators take the pending path object in the same way as painting
			// operators.
			case Graphics.Operators.PdfContentStreamOperatorType.SetClipNonZero:
				if (variableSet != null) {
					pdfPathVisualObject = (variableSet.SortProcess [0] as PdfPathVisualObject);
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeSetClipNonZeroOperator (pdfPathVisualObject);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetClipEvenOdd:
				if (variableSet != null) {
					pdfPathVisualObject = (variableSet.SortProcess [0] as PdfPathVisualObject);
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeSetClipEvenOddOperator (pdfPathVisualObject);
				return;
			// Slots 1 to 6 hold the six matrix values in operand order. Slot 0 is the count and is
			// skipped.
			case Graphics.Operators.PdfContentStreamOperatorType.ConcatenateMatrix:
				reasonCollection.AnalyzeConcatenateMatrixOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4], doubleOperands [5], doubleOperands [6]);
				return;
			// Type 3 glyph operators pass their numbers through in the order they appear in the
			// stream.
			case Graphics.Operators.PdfContentStreamOperatorType.SetType3GlyphWidth:
				reasonCollection.AnalyzeSetType3GlyphWidthOperator (doubleOperands [1], doubleOperands [2]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
				reasonCollection.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4], doubleOperands [5], doubleOperands [6]);
				return;
			// Colour-setting operators with a fixed arity pass their components from slot 1
			// onward.
			case Graphics.Operators.PdfContentStreamOperatorType.SetGrayFill:
				reasonCollection.AnalyzeSetGrayFillOperator (doubleOperands [1]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetGrayStroke:
				reasonCollection.AnalyzeSetGrayStrokeOperator (doubleOperands [1]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetRgbFill:
				reasonCollection.AnalyzeSetRgbFillOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetRgbStroke:
				reasonCollection.AnalyzeSetRgbStrokeOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetCmykFill:
				reasonCollection.AnalyzeSetCmykFillOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetCmykStroke:
				reasonCollection.AnalyzeSetCmykStrokeOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetMiterLimit:
				reasonCollection.AnalyzeSetMiterLimitOperator (doubleOperands [1]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetFlatnessTolerance:
				reasonCollection.AnalyzeSetFlatnessToleranceOperator (doubleOperands [1]);
				return;
			// The cast to int truncates, so an operand of 1.9 becomes line join 1. The line cap
			// and text rendering cases below behave the same way.
			case Graphics.Operators.PdfContentStreamOperatorType.SetLineJoin:
				reasonCollection.AnalyzeSetLineJoinOperator ((int)doubleOperands [1]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetLineCap:
				reasonCollection.AnalyzeSetLineCapOperator ((int)doubleOperands [1]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetLineWidth:
				reasonCollection.AnalyzeSetLineWidthOperator (doubleOperands [1]);
				return;
			// The dash array arrives as an object operand and the dash phase as the first numeric
			// operand.
			case Graphics.Operators.PdfContentStreamOperatorType.SetLineDashPattern: {
				Core.Cos.PdfCosArray pdfCosArray = null;
				// With no object operand, or one that is not a COS array, the dash array passed on
				// is null.
				if (objectOperands.Count > 0) {
					pdfCosArray = (objectOperands [0] as Core.Cos.PdfCosArray);
				}
				// ResolveAssistant turns the COS array into the double array that the analysis
				// receives.
				double[] first = (pdfCosArray != null) ? pdfCosArray.ResolveAssistant () : null;
				reasonCollection.AnalyzeSetLineDashPatternOperator (first, doubleOperands [1]);
				return;
			}
			case Graphics.Operators.PdfContentStreamOperatorType.Rectangle:
				reasonCollection.AnalyzeRectangleOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.MoveTo:
				reasonCollection.AnalyzeMoveToOperator (doubleOperands [1], doubleOperands [2]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.LineTo:
				reasonCollection.AnalyzeLineToOperator (doubleOperands [1], doubleOperands [2]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.CCurveTo:
				reasonCollection.AnalyzeCCurveToOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4], doubleOperands [5], doubleOperands [6]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.YCurveTo:
				reasonCollection.AnalyzeYCurveToOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.VCurveTo:
				reasonCollection.AnalyzeVCurveToOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4]);
				return;
			// SC and sc take a variable number of components, so slot 0 decides the length of the
			// copy.
			case Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColor: {
				// When GetOperandCount returns 0, the array is empty and Array.Copy copies
				// nothing, so the analysis still gets an array and not null.
				double[] array4 = new double[GetOperandCount (doubleOperands)];
				// Starting the copy at source index 1 skips the count slot. For example, [3, 1, 0,
				// 0] gives {1, 0, 0}.
				Array.Copy (doubleOperands, 1, array4, 0, array4.Length);
				reasonCollection.AnalyzeSetStrokeColorOperator (array4);
				return;
			}
			case Graphics.Operators.PdfContentStreamOperatorType.SetFillColor: {
				double[] array3 = new double[GetOperandCount (doubleOperands)];
				Array.Copy (doubleOperands, 1, array3, 0, array3.Length);
				reasonCollection.AnalyzeSetFillColorOperator (array3);
				return;
			}
			// SCN and scn may carry components, a pattern name, or both.
			case Graphics.Operators.PdfContentStreamOperatorType.SetFillColorN: {
				double[] array = null;
				// Unlike the SC case, this case passes null rather than an empty array when there
				// are no components.
				if (doubleOperands [0] > 0.0) {
					array = new double[GetOperandCount (doubleOperands)];
					Array.Copy (doubleOperands, 1, array, 0, array.Length);
				}
				Core.Cos.PdfCosName pdfCosName = null;
				Core.Cos.PdfCosDictionary pdfCosDictionary = null;
				// The pattern name is looked up in the container's pattern resources. A missing
				// name or resource leaves the dictionary null.
				if (objectOperands.Count > 0) {
					pdfCosName = (objectOperands [0] as Core.Cos.PdfCosName);
					// The base parser's context is cast to the content-stream container to reach
					// its resources.
					pdfCosDictionary = (context as PdfContentStreamContainer).GetPatternResource (pdfCosName);
				}
				reasonCollection.AnalyzeSetFillColorNOperator (array, pdfCosName);
				// SplitAddin runs after the colour analysis and only when the pattern resolved,
				// taking the ancestor set along with it.
				if (pdfCosDictionary != null) {
					reasonCollection.SplitAddin (pdfCosDictionary, ancestors);
				}
				return;
			}
			case Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColorN: {
				double[] array2 = null;
				if (doubleOperands [0] > 0.0) {
					array2 = new double[GetOperandCount (doubleOperands)];
					Array.Copy (doubleOperands, 1, array2, 0, array2.Length);
				}
				Core.Cos.PdfCosName pdfCosName2 = null;
				Core.Cos.PdfCosDictionary pdfCosDictionary2 = null;
				if (objectOperands.Count > 0) {
					pdfCosName2 = (objectOperands [0] as Core.Cos.PdfCosName);
					pdfCosDictionary2 = (context as PdfContentStreamContainer).GetPatternResource (pdfCosName2);
				}
				reasonCollection.AnalyzeSetStrokeColorNOperator (array2, pdfCosName2);
				if (pdfCosDictionary2 != null) {
					reasonCollection.SplitAddin (pdfCosDictionary2, ancestors);
				}
				return;
			}
			// The graphics-state name resolves to a resource. Any result that is not a
			// PdfCosDictionaryContainer becomes null.
			case Graphics.Operators.PdfContentStreamOperatorType.SetGraphicsState: {
				Core.Cos.PdfCosName pdfCosName3 = null;
				Core.Cos.PdfCosDictionary pdfCosDictionary3 = null;
				if (objectOperands.Count > 0) {
					pdfCosName3 = (objectOperands [0] as Core.Cos.PdfCosName);
					pdfCosDictionary3 = ((context as PdfContentStreamContainer).GetGraphicsStateResource (pdfCosName3) as Core.Cos.PdfCosDictionaryContainer);
				}
				reasonCollection.AnalyzeSetGraphicsStateOperator (pdfCosName3, pdfCosDictionary3);
				return;
			}
			// The shading name and its resolved dictionary go together. The dictionary is null
			// when the name is missing or not found.
			case Graphics.Operators.PdfContentStreamOperatorType.SetShading: {
				Core.Cos.PdfCosName pdfCosName4 = null;
				Core.Cos.PdfCosDictionary pdfCosDictionary4 = null;
				if (objectOperands.Count > 0) {
					pdfCosName4 = (objectOperands [0] as Core.Cos.PdfCosName);
					pdfCosDictionary4 = (context as PdfContentStreamContainer).GetShadingResource (pdfCosName4);
				}
				reasonCollection.AnalyzeSetShadingOperator (pdfCosName4, pdfCosDictionary4);
				return;
			}
			// Only the intent name is passed on, with no resource lookup.
			case Graphics.Operators.PdfContentStreamOperatorType.SetRenderingIntent: {
				Core.Cos.PdfCosName pdfCosName5 = null;
				if (objectOperands.Count > 0) {
					pdfCosName5 = (objectOperands [0] as Core.Cos.PdfCosName);
				}
				reasonCollection.AnalyzeSetRenderingIntentOperator (pdfCosName5);
				return;
			}
			// Colour-space names are first looked up in the resources. Names not found there, such
			// as device spaces named directly, fall back to the name object itself.
			case Graphics.Operators.PdfContentStreamOperatorType.SetFillColorSpace: {
				Core.Cos.PdfCosName pdfCosName6 = null;
				Core.Cos.PdfCosObject pdfCosObject = null;
				if (objectOperands.Count > 0) {
					pdfCosName6 = (objectOperands [0] as Core.Cos.PdfCosName);
					pdfCosObject = (context as PdfContentStreamContainer).GetColorSpaceResource (pdfCosName6);
					// This fallback ensures that CreateFromCosColorSpace always receives the name
					// when the lookup fails. It receives null only when there is no object operand
					// at all.
					if (pdfCosObject == null) {
						pdfCosObject = pdfCosName6;
					}
				}
				reasonCollection.AnalyzeSetFillColorSpaceOperator (pdfCosName6, Graphics.PdfColorSpace.CreateFromCosColorSpace (pdfCosObject));
				return;
			}
			// This case follows the fill colour-space case exactly but reports to the stroke
			// analysis call.
			case Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColorSpace: {
				Core.Cos.PdfCosName pdfCosName7 = null;
				Core.Cos.PdfCosObject pdfCosObject2 = null;
				if (objectOperands.Count > 0) {
					pdfCosName7 = (objectOperands [0] as Core.Cos.PdfCosName);
					pdfCosObject2 = (context as PdfContentStreamContainer).GetColorSpaceResource (pdfCosName7);
					if (pdfCosObject2 == null) {
						pdfCosObject2 = pdfCosName7;
					}
				}
				reasonCollection.AnalyzeSetStrokeColorSpaceOperator (pdfCosName7, Graphics.PdfColorSpace.CreateFromCosColorSpace (pdfCosObject2));
				return;
			}
			// Text state operators pass one scalar from slot 1.
			case Graphics.Operators.PdfContentStreamOperatorType.SetCharacterSpacing:
				reasonCollection.AnalyzeSetCharacterSpacingOperator (doubleOperands [1]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetWordSpacing:
				reasonCollection.AnalyzeSetWordSpacingOperator (doubleOperands [1]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetTextHorizontalScaling:
				reasonCollection.AnalyzeSetTextHorizontalScalingOperator (doubleOperands [1]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetTextRise:
				reasonCollection.AnalyzeSetTextRiseOperator (doubleOperands [1]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetTextLeading:
				reasonCollection.AnalyzeSetTextLeadingOperator (doubleOperands [1]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetTextRendering:
				reasonCollection.AnalyzeSetTextRenderingOperator ((int)doubleOperands [1]);
				return;
			// The two text-positioning operators pass their offsets from slots 1 and 2.
			case Graphics.Operators.PdfContentStreamOperatorType.MoveTextPosition:
				reasonCollection.AnalyzeMoveTextPositionOperator (doubleOperands [1], doubleOperands [2]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.MoveTextPositionSetLeading:
				reasonCollection.AnalyzeMoveTextPositionSetLeadingOperator (doubleOperands [1], doubleOperands [2]);
				return;
			case Graphics.Operators.PdfContentStreamOperatorType.SetTextMatrix:
				reasonCollection.AnalyzeSetTextMatrixOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4], doubleOperands [5], doubleOperands [6]);
				return;
			// The font name resolves through the container's font resources.
			case Graphics.Operators.PdfContentStreamOperatorType.SetTextFontAndSize: {
				Core.Cos.PdfCosName pdfCosName8 = null;
				Core.Cos.PdfCosDictionary pdfCosDictionary5 = null;
				if (objectOperands.Count > 0) {
					pdfCosName8 = (objectOperands [0] as Core.Cos.PdfCosName);
					pdfCosDictionary5 = (context as PdfContentStreamContainer).GetFontResource (pdfCosName8);
				}
				// The font size defaults to 0.0 when the count slot shows no numeric operand, so
				// slot 1 is never read in that case.
				double printHandlerState = 0.0;
				if (doubleOperands [0] > 0.0) {
					printHandlerState = doubleOperands [1];
				}
				reasonCollection.AnalyzeSetTextFontAndSizeOperator (pdfCosName8, printHandlerState, pdfCosDictionary5);
				return;
			}
			// Text-showing cases take the pending entry as a text visual object, clear the list,
			// and pass it with the string or array operand.
			case Graphics.Operators.PdfContentStreamOperatorType.ShowText: {
				Core.Cos.PdfCosString pdfCosString = null;
				if (objectOperands.Count > 0) {
					pdfCosString = (objectOperands [0] as Core.Cos.PdfCosString);
				}
				if (variableSet != null) {
					pdfTextVisualObject = (variableSet.SortProcess [0] as PdfTextVisualObject);
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeShowTextOperator (pdfCosString, pdfTextVisualObject);
				return;
			}
			// This variant's operand is a COS array, not a string. Any other type becomes null.
			case Graphics.Operators.PdfContentStreamOperatorType.ShowText2: {
				Core.Cos.PdfCosArray pdfCosArray2 = null;
				if (objectOperands.Count > 0) {
					pdfCosArray2 = (objectOperands [0] as Core.Cos.PdfCosArray);
				}
				if (variableSet != null) {
					pdfTextVisualObject = (variableSet.SortProcess [0] as PdfTextVisualObject);
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeShowText2Operator (pdfCosArray2, pdfTextVisualObject);
				return;
			}
			case Graphics.Operators.PdfContentStreamOperatorType.ShowText3: {
				Core.Cos.PdfCosString pdfCosString2 = null;
				if (objectOperands.Count > 0) {
					pdfCosString2 = (objectOperands [0] as Core.Cos.PdfCosString);
				}
				if (variableSet != null) {
					pdfTextVisualObject = (variableSet.SortProcess [0] as PdfTextVisualObject);
					variableSet.SortProcess.Clear ();
				}
				reasonCollection.AnalyzeShowText3Operator (pdfCosString2, pdfTextVisualObject);
				return;
			}
			// This variant also passes the two numbers from slots 1 and 2 along with its string.
			case Graphics.Operators.PdfContentStreamOperatorType.ShowText4: {
				Core.Cos.PdfCosString pdfCosString3 = null;
				if (objectOperands.Count > 0) {
					pdfCosString3 = (objectOperands [0] as Core.Cos.PdfCosString);
				}
				if (variableSet != null) {
					pdfTextVisualObject = (variableSet.SortProcess [0] as PdfTextVisualObject);
					variableSet.SortProcess.Clear ();
				}
				// Slots 1 and 2 are the two numeric operands that come before the string.
				reasonCollection.AnalyzeShowText4Operator (pdfCosString3, doubleOperands [1], doubleOperands [2], pdfTextVisualObject);
				return;
			}
			// Marked-content operators pass the tag name. The property-list forms also pass a
			// second object operand when it is a dictionary, or null otherwise.
			case Graphics.Operators.PdfContentStreamOperatorType.DefineMarkedContentPropertyList: {
				Core.Cos.PdfCosName pdfCosName9 = null;
				if (objectOperands.Count > 0) {
					pdfCosName9 = (objectOperands [0] as Core.Cos.PdfCosName);
				}
				reasonCollection.AnalyzeDefineMarkedContentPropertyListOperator (pdfCosName9, (objectOperands.Count > 1) ? (objectOperands [1] as Core.Cos.PdfCosDictionary) : null);
				return;
			}
			case Graphics.Operators.PdfContentStreamOperatorType.DefineMarkedContent: {
				Core.Cos.PdfCosName pdfCosName10 = null;
				if (objectOperands.Count > 0) {
					pdfCosName10 = (objectOperands [0] as Core.Cos.PdfCosName);
				}
				reasonCollection.AnalyzeDefineMarkedContentOperator (pdfCosName10);
				return;
			}
			case Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContentPropertyList: {
				Core.Cos.PdfCosName pdfCosName11 = null;
				if (objectOperands.Count > 0) {
					pdfCosName11 = (objectOperands [0] as Core.Cos.PdfCosName);
				}
				reasonCollection.AnalyzeBeginMarkedContentPropertyListOperator (pdfCosName11, (objectOperands.Count > 1) ? (objectOperands [1] as Core.Cos.PdfCosDictionary) : null);
				return;
			}
			case Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContent: {
				Core.Cos.PdfCosName pdfCosName12 = null;
				if (objectOperands.Count > 0) {
					pdfCosName12 = (objectOperands [0] as Core.Cos.PdfCosName);
				}
				reasonCollection.AnalyzeBeginMarkedContentOperator (pdfCosName12);
				return;
			}
			// Ends the marked-content sequence begun by the operators above.
			case Graphics.Operators.PdfContentStreamOperatorType.EndMarkedContent:
				reasonCollection.AnalyzeEndMarkedContentOperator ();
				return;
			// Inline images follow one of two paths, depending on whether the secondary parser
			// already built an image object.
			case Graphics.Operators.PdfContentStreamOperatorType.BeginImage: {
				// With the secondary parser on, the image object's COS stream and the object
				// itself are reported, and the inline dictionary is not read here.
				if (variableSet != null) {
					pdfImageVisualObject = (variableSet.SortProcess [0] as PdfImageVisualObject);
					variableSet.SortProcess.Clear ();
					// The analysis reads Image.CosStream from this object, so the entry taken from
					// the list must be an image object.
					reasonCollection.AnalyzeBeginImageOperator (pdfImageVisualObject.Image.CosStream, pdfImageVisualObject);
					return;
				}
				// Without the secondary parser, the inline image dictionary is read through the
				// base parser's own state and decoded by HandleInlineImage.
				Core.Cos.PdfCosDictionary pdfCosDictionary6 = nextUrl.DeleteView (workBuffer, 0L, 0);
				Core.Cos.PdfCosObject pdfCosObject3 = pdfCosDictionary6 [Core.PdfNames.CS];
				PdfVisualImage pdfVisualImage = HandleInlineImage (context as PdfContentStreamContainer, pdfCosDictionary6, true, null);
				Core.Cos.PdfCosObject pdfCosObject4 = pdfCosDictionary6 [Core.PdfNames.ColorSpace];
				byte[] array5 = new byte[pdfVisualImage.ImageStream.Length];
				MemoryStream destination = new MemoryStream (array5);
				pdfVisualImage.ImageStream.WriteTo (destination);
				if (pdfVisualImage.IsImageMask) {
					for (int i = 0; i < array5.Length; i++) {
						array5 [i] = (byte)~array5 [i];
					}
				}
				// The Filter entry is set to null on the dictionary before it is reported. The
				// analysis receives no visual object in this path.
				pdfCosDictionary6 [Core.PdfNames.Filter] = null;
				reasonCollection.AnalyzeBeginImageOperator (pdfCosDictionary6, null);
				return;
			}
			// XObjects resolve by name to a stream in the container's resources. Anything that is
			// not a stream becomes null.
			case Graphics.Operators.PdfContentStreamOperatorType.DisplayXObject: {
				Core.Cos.PdfCosName pdfCosName13 = null;
				Core.Cos.PdfCosStream ancestors2 = null;
				if (objectOperands.Count > 0) {
					pdfCosName13 = objectOperands [0] as Core.Cos.PdfCosName;
					ancestors2 = (context as PdfContentStreamContainer).GetXObjectResource (pdfCosName13) as Core.Cos.PdfCosStream;
				}
				// A resolved stream is classified as either an image or a form. An unresolved name
				// goes to the image analysis with null arguments, and SortProcess is not read or
				// cleared in that case.
				if (ancestors2 != null) {
					// The image branch is chosen when the stream's entry for one key obtained from
					// PaneInfo.ReplaceView equals a second value from the same method.
					if (ancestors2.ExitReference (PaneInfo.ReplaceView (439), null) == PaneInfo.ReplaceView (12840)) {
						if (variableSet != null) {
							pdfImageVisualObject = (variableSet.SortProcess [0] as PdfImageVisualObject);
							variableSet.SortProcess.Clear ();
						}
						reasonCollection.AnalyzeDisplayImageXObjectOperator (pdfCosName13, ancestors2, pdfImageVisualObject);
						return;
					}
					// Forms are reported first. Then ReplaceView is called on the analysis with
					// the form stream and the ancestor set.
					reasonCollection.AnalyzeDisplayFormXObjectOperator (pdfCosName13, ancestors2);
					reasonCollection.ReplaceView (ancestors2, ancestors);
					return;
				} else {
					reasonCollection.AnalyzeDisplayImageXObjectOperator (pdfCosName13, ancestors2, pdfImageVisualObject);
					return;
				}
			}
			// Operators not listed here are ignored by the analysis, though the AspectInfo has
			// already seen them at the top of the method.
			default:
				return;
			}
		}
	}
}
