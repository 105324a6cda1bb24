/*
 * Translates each operator that the base content parser decodes into a matching call on a
 * PdfPageContentAnalysis. Numeric operands arrive in a double array with a count prefix, and
 * object operands arrive in a list. Named resources such as fonts, patterns, shadings, color
 * spaces, graphics states and XObjects are resolved through the parser's context before being
 * handed over. When the analysis asks for extended operator information, a second AssistantQueue
 * parser sees every operator first, and the path, text and image painting cases take and clear the
 * visual object it leaves at FormatControl[0]. Without that flag those visual objects are always
 * null, and inline images are read and decoded here instead.
 */
using System;
using System.IO;
using MivaFen.Content;
using MivaFen.Content.Analyzers;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using System.Collections.Generic;

namespace MivaFen.Win
{
	/// <summary>
	/// Parser subclass whose only override forwards operators to the analysis object, one analysis
	/// call per operator type; operators with no case below reach only the optional visual handler.
	/// </summary>
	internal class MemoryHelper : PdfContentParser
	{
		/// <summary>
		/// Second parser run over the same content stream; it is null unless
		/// EnableExtendedOperatorInformation was set at construction, and every null check below
		/// depends on that.
		/// </summary>
		AssistantQueue visualObjectHandler = null;
		/// <summary>
		/// Receives every analysis callback; it is set once in the constructor and never replaced.
		/// </summary>
		PdfPageContentAnalysis pageAnalysis;
		/// <summary>
		/// The same container and byte array go to both the base parser and the visual handler, so
		/// both walk the same operators in the same order, which is what lets the first
		/// FormatControl entry line up with the operator currently being handled.
		/// </summary>
		internal MemoryHelper(PdfContentStreamContainer contentStreamContainer, PdfPageContentAnalysis analysis, byte[] contentStream): base(contentStreamContainer, contentStream)
		{
			pageAnalysis = analysis;
			if (analysis.EnableExtendedOperatorInformation)
			{
				// The handler is built only here, so the flag is read once and changing it after
				// construction has no effect on this parser.
				visualObjectHandler = new AssistantQueue(contentStreamContainer,-1, contentStream);
				// The context gets its ListFile from the container's ContentStreamContainer and
				// two flags fixed to false and true; it is fully configured before being assigned,
				// since the handler only sees it through Context.
				ClientInvoker context = new ClientInvoker(null);
				context.ListFile = contentStreamContainer.ContentStreamContainer;
				context.IncreaseControl = false;
				context.OrderOptions = true;
				visualObjectHandler.Context = context;
			}
		}

		/// <summary>
		/// Returns the operands after the count slot, with the count in slot 0 clamped to what the
		/// array actually holds. For [3, 0.1, 0.2, 0.3, 0, 0] the count is min(3, 5) = 3 and the
		/// result is [0.1, 0.2, 0.3]; a count of 10 in a four-slot array yields three values, and a
		/// negative count yields an empty array. The array must have at least one element, because
		/// slot 0 is always read.
		/// </summary>
		private static double[] CopyOperands(double[] doubleOperands)
		{
			int count = Math.Max(0, Math.Min((int)doubleOperands[0], doubleOperands.Length - 1));
			double[] values = new double[count];
			Array.Copy(doubleOperands, 1, values, 0, count);
			return values;
		}

		/// <summary>
		/// Called once per operator by the base parser. doubleOperands holds the operand count in
		/// slot 0 and the values from slot 1 on; objectOperands holds name, string, array and
		/// dictionary operands in order; ancestors is passed on unchanged to the pattern and form
		/// XObject calls.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The visual handler must process the operator before the switch below, because the
			// painting cases read the visual object that this call is expected to leave in
			// FormatControl.
			if (visualObjectHandler != null)
			{	
				visualObjectHandler.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}

			// These stay null when there is no visual handler and are passed to the analysis as
			// null.
			PdfPathVisualObject pathObject = null;
			PdfTextVisualObject textObject = null;
			PdfImageVisualObject imageObject = null;

			switch (operatorType)
			{
				// State operators with no operands map one to one onto analysis calls.
				case PdfContentStreamOperatorType.BeginText:
					pageAnalysis.AnalyzeBeginTextOperator();
					break;
				case PdfContentStreamOperatorType.EndText:
					pageAnalysis.AnalyzeEndTextOperator();
					break;
				case PdfContentStreamOperatorType.BeginCompatibilitySection:
					pageAnalysis.AnalyzeBeginCompatibilitySectionOperator();
					break;
				case PdfContentStreamOperatorType.EndCompatibilitySection:
					pageAnalysis.AnalyzeEndCompatibilitySectionOperator();
					break;
				case PdfContentStreamOperatorType.CloseSubpath:
					pageAnalysis.AnalyzeCloseSubpathOperator();
					break;
				case PdfContentStreamOperatorType.SaveGraphicsState:
					pageAnalysis.AnalyzeSaveGraphicsStateOperator();
					break;
				case PdfContentStreamOperatorType.RestoreGraphicsState:
					pageAnalysis.AnalyzeRestoreGraphicsStateOperator();
					break;
				case PdfContentStreamOperatorType.MoveStartNextTextLine:
					pageAnalysis.AnalyzeMoveStartNextTextLineOperator();
					break;
				
				// Every path painting and clipping case takes the first FormatControl entry as a
				// path object and then clears the list, so the next painting operator starts from
				// an empty list and cannot reuse this object; an entry of another type becomes
				// null through the as cast.
				case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
					if (visualObjectHandler != null)
					{
						pathObject = visualObjectHandler.FormatControl[0] as PdfPathVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeCloseFillNonZeroStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
					if (visualObjectHandler != null)
					{
						pathObject = visualObjectHandler.FormatControl[0] as PdfPathVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeCloseFillEvenOddStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.FillNonZeroStroke:
					if (visualObjectHandler != null)
					{
						pathObject = visualObjectHandler.FormatControl[0] as PdfPathVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeFillNonZeroStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.FillEvenOddStroke:
					if (visualObjectHandler != null)
					{
						pathObject = visualObjectHandler.FormatControl[0] as PdfPathVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeFillEvenOddStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.FillNonZero:
					if (visualObjectHandler != null)
					{
						pathObject = visualObjectHandler.FormatControl[0] as PdfPathVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeFillNonZeroOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.FillNonZero2:
					if (visualObjectHandler != null)
					{
						pathObject = visualObjectHandler.FormatControl[0] as PdfPathVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeFillNonZero2Operator(pathObject);
					break;
				case PdfContentStreamOperatorType.Stroke:
					if (visualObjectHandler != null)
					{
						pathObject = visualObjectHandler.FormatControl[0] as PdfPathVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.CloseStroke:
					if (visualObjectHandler != null)
					{
						pathObject = visualObjectHandler.FormatControl[0] as PdfPathVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeCloseStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.EndPath:
					if (visualObjectHandler != null)
					{
						pathObject = visualObjectHandler.FormatControl[0] as PdfPathVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeEndPathOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.SetClipNonZero:
					if (visualObjectHandler != null)
					{
						pathObject = visualObjectHandler.FormatControl[0] as PdfPathVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeSetClipNonZeroOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.SetClipEvenOdd:
					if (visualObjectHandler != null)
					{
						pathObject = visualObjectHandler.FormatControl[0] as PdfPathVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeSetClipEvenOddOperator(pathObject);
					break;
				// Fixed-arity operators read their values from slots 1 to 6 directly without
				// consulting the count in slot 0, so the parser must supply an array with enough
				// slots for the operator.
				case PdfContentStreamOperatorType.ConcatenateMatrix:
					pageAnalysis.AnalyzeConcatenateMatrixOperator(doubleOperands[1],doubleOperands[2],doubleOperands[3],doubleOperands[4],doubleOperands[5],doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					pageAnalysis.AnalyzeSetGrayFillOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					pageAnalysis.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					pageAnalysis.AnalyzeSetRgbStrokeOperator(doubleOperands[1],doubleOperands[2],doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					pageAnalysis.AnalyzeSetCmykFillOperator(doubleOperands[1],doubleOperands[2],doubleOperands[3],doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					pageAnalysis.AnalyzeSetCmykStrokeOperator(doubleOperands[1],doubleOperands[2],doubleOperands[3],doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					pageAnalysis.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					pageAnalysis.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					// The line join style is truncated toward zero by the int cast, so 1.7 becomes
					// 1; line cap and text rendering mode below are converted the same way.
					pageAnalysis.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					pageAnalysis.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					pageAnalysis.AnalyzeSetLineWidthOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineDashPattern:
					// The dash array comes from the first object operand; if it is missing or not
					// an array, null is passed, while the dash phase is still read from numeric
					// slot 1.
					PdfCosArray array = objectOperands.Count > 0 ? objectOperands[0] as PdfCosArray : null;
					double[] dashArray = array != null ? array.ListPartition() : null;
					pageAnalysis.AnalyzeSetLineDashPatternOperator(dashArray, doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.MoveTo:
					pageAnalysis.AnalyzeMoveToOperator(doubleOperands[1],doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.LineTo:
					pageAnalysis.AnalyzeLineToOperator(doubleOperands[1],doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.CCurveTo:
					pageAnalysis.AnalyzeCCurveToOperator(doubleOperands[1],doubleOperands[2],doubleOperands[3],doubleOperands[4],doubleOperands[5],doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					pageAnalysis.AnalyzeYCurveToOperator(doubleOperands[1],doubleOperands[2],doubleOperands[3],doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					pageAnalysis.AnalyzeVCurveToOperator(doubleOperands[1],doubleOperands[2],doubleOperands[3],doubleOperands[4]);
					break;
				// Color components vary in number with the color space, so they are copied out by
				// count rather than read from fixed slots.
				case PdfContentStreamOperatorType.SetFillColor:
					double[] fillColor = CopyOperands(doubleOperands);
					pageAnalysis.AnalyzeSetFillColorOperator(fillColor);
					break;
				case PdfContentStreamOperatorType.SetFillColorN:
					// Components are copied only when the count is positive, so an operand list
					// with only a pattern name leaves n null rather than an empty array, unlike
					// SetFillColor, which always passes an array.
					double[] n = null;
					if (doubleOperands[0] > 0)
					{
						n = CopyOperands(doubleOperands);
					}
					PdfCosName patternName = null;
					PdfCosDictionary fillPattern = null;
					if (objectOperands.Count > 0)
					{
						patternName = objectOperands[0] as PdfCosName;
						// The first object operand is looked up by name as a pattern resource;
						// when it is absent or not found, only the color components reach the
						// analysis.
						fillPattern = (context as PdfContentStreamContainer).GetPatternResource(patternName);
					}
					pageAnalysis.AnalyzeSetFillColorNOperator(n,patternName);
					// SortTeltanex runs only after the color change has been recorded, and only
					// for a pattern that resolved to a dictionary.
					if (fillPattern != null)
					{
						pageAnalysis.SortTeltanex(fillPattern, ancestors);
					}
					break;
				case PdfContentStreamOperatorType.SetStrokeColorN:
					// Mirrors the fill case, using the stroke analysis call and the same count and
					// pattern rules.
					double[] sn = null;
					if (doubleOperands[0] > 0)
					{
						sn = CopyOperands(doubleOperands);
					}
					PdfCosName strokePatternName = null;
					PdfCosDictionary strokePattern = null;
					if (objectOperands.Count > 0)
					{
						strokePatternName = objectOperands[0] as PdfCosName;
						strokePattern = (context as PdfContentStreamContainer).GetPatternResource(strokePatternName);
					}
					pageAnalysis.AnalyzeSetStrokeColorNOperator(sn,strokePatternName);
					if (strokePattern != null)
					{
						pageAnalysis.SortTeltanex(strokePattern,ancestors);
					}
					break;
				case PdfContentStreamOperatorType.SetGraphicsState:
					PdfCosName extGStateName = null;
					PdfCosDictionaryContainer extGState = null;
					if (objectOperands.Count > 0)
					{
						extGStateName = objectOperands[0] as PdfCosName;
						// A graphics state resource that is not a PdfCosDictionaryContainer
						// becomes null through the cast, and the name is still passed on its own.
						extGState = (context as PdfContentStreamContainer).GetGraphicsStateResource(extGStateName) as PdfCosDictionaryContainer;
					}
					pageAnalysis.AnalyzeSetGraphicsStateOperator(extGStateName, extGState);
					break;
				case PdfContentStreamOperatorType.SetShading:
					PdfCosName shadingName = null;
					PdfCosDictionary shading = null;
					if (objectOperands.Count > 0)
					{
						shadingName = objectOperands[0] as PdfCosName;
						// An unresolved shading name still reaches the analysis, paired with a
						// null dictionary.
						shading = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
					}
					pageAnalysis.AnalyzeSetShadingOperator(shadingName, shading);
					break;
				case PdfContentStreamOperatorType.SetRenderingIntent:
					PdfCosName renderingIntent = null;
					if (objectOperands.Count > 0)
					{
						renderingIntent = objectOperands[0] as PdfCosName;
					}
					pageAnalysis.AnalyzeSetRenderingIntentOperator(renderingIntent);
					break;
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
					PdfCosName markedContentTag = null;
					if (objectOperands.Count > 0)
					{
						markedContentTag = objectOperands[0] as PdfCosName;
					}
					// The property list is the second object operand only if it is a dictionary;
					// any other second operand, such as a name, passes null.
					pageAnalysis.AnalyzeBeginMarkedContentPropertyListOperator(markedContentTag, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
					break;
				case PdfContentStreamOperatorType.BeginMarkedContent:
					PdfCosName markedContentTag2 = null;
					if (objectOperands.Count > 0)
					{
						markedContentTag2 = objectOperands[0] as PdfCosName;
					}
					pageAnalysis.AnalyzeBeginMarkedContentOperator(markedContentTag2);
					break;
				case PdfContentStreamOperatorType.EndMarkedContent:
					pageAnalysis.AnalyzeEndMarkedContentOperator();
					break;
				// Handled like the other painting cases: the first FormatControl entry is taken as
				// a path and the list is cleared.
				case PdfContentStreamOperatorType.FillOddEven:
					if (visualObjectHandler != null)
					{
						pathObject = visualObjectHandler.FormatControl[0] as PdfPathVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeFillOddEvenOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidth:
					pageAnalysis.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
					pageAnalysis.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1],doubleOperands[2],doubleOperands[3],doubleOperands[4],doubleOperands[5],doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					pageAnalysis.AnalyzeSetRgbFillOperator(doubleOperands[1],doubleOperands[2],doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.Rectangle:
					pageAnalysis.AnalyzeRectangleOperator(doubleOperands[1],doubleOperands[2],doubleOperands[3],doubleOperands[4]);
					break;

				case PdfContentStreamOperatorType.SetFillColorSpace:
					PdfCosName fillColorSpace = null;
					PdfCosObject fillColorSpaceResource = null;
					if (objectOperands.Count > 0)
					{
						fillColorSpace = objectOperands[0] as PdfCosName;
						// When the name has no entry in the color space resources, the name itself
						// is used, so a color space named directly in the operator, such as a
						// device color space, is still converted by CreateFromCosColorSpace.
						fillColorSpaceResource = (context as PdfContentStreamContainer).GetColorSpaceResource(fillColorSpace);
                        if (fillColorSpaceResource == null)
                        {
                            fillColorSpaceResource = fillColorSpace;
                        }
					}
					pageAnalysis.AnalyzeSetFillColorSpaceOperator(fillColorSpace, PdfColorSpace.CreateFromCosColorSpace(fillColorSpaceResource));
					break;
				case PdfContentStreamOperatorType.SetStrokeColor:
					double[] strokeColor = CopyOperands(doubleOperands);
					pageAnalysis.AnalyzeSetStrokeColorOperator(strokeColor);
					break;
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
					PdfCosName strokeColorSpace = null;
					PdfCosObject strokeColorSpaceResource = null;
					if (objectOperands.Count > 0)
					{
						strokeColorSpace = objectOperands[0] as PdfCosName;
						// Same name fallback as the fill color space case.
						strokeColorSpaceResource = (context as PdfContentStreamContainer).GetColorSpaceResource(strokeColorSpace);
                        if (strokeColorSpaceResource == null)
                        {
                            strokeColorSpaceResource = strokeColorSpace;
                        }
					}
					pageAnalysis.AnalyzeSetStrokeColorSpaceOperator(strokeColorSpace, PdfColorSpace.CreateFromCosColorSpace(strokeColorSpaceResource));
					break;
				case PdfContentStreamOperatorType.SetCharacterSpacing:
					pageAnalysis.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetWordSpacing:
					pageAnalysis.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
					pageAnalysis.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRise:
					pageAnalysis.AnalyzeSetTextRiseOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextLeading:
					pageAnalysis.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRendering:
					pageAnalysis.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.MoveTextPosition:
					pageAnalysis.AnalyzeMoveTextPositionOperator(doubleOperands[1],doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					pageAnalysis.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1],doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetTextMatrix:
					pageAnalysis.AnalyzeSetTextMatrixOperator(doubleOperands[1],doubleOperands[2],doubleOperands[3],doubleOperands[4],doubleOperands[5],doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize:
					PdfCosName fontName = null;
					PdfCosDictionary font = null;
					if (objectOperands.Count > 0)
					{
						fontName = objectOperands[0] as PdfCosName;
						font = (context as PdfContentStreamContainer).GetFontResource(fontName);
					}
					// With no numeric operand the size defaults to 0 instead of being read from
					// slot 1.
					double size = 0;
					if (doubleOperands[0] > 0)
					{
						size = doubleOperands[1];
					}
					pageAnalysis.AnalyzeSetTextFontAndSizeOperator(fontName, size, font);
					break;
				case PdfContentStreamOperatorType.ShowText:
					PdfCosString showText = null;
					if (objectOperands.Count > 0)
					{
						showText = objectOperands[0] as PdfCosString;
					}
					// The text showing cases take the first FormatControl entry as a text object
					// and clear the list, just as the path cases do.
					if (visualObjectHandler != null)
					{
						textObject = visualObjectHandler.FormatControl[0] as PdfTextVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeShowTextOperator(showText,textObject);
					break;
				case PdfContentStreamOperatorType.ShowText2:
					PdfCosArray showSequence = null;
					if (objectOperands.Count > 0)
					{
						showSequence = objectOperands[0] as PdfCosArray;
					}
					if (visualObjectHandler != null)
					{
						textObject = visualObjectHandler.FormatControl[0] as PdfTextVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeShowText2Operator(showSequence,textObject);
					break;
				case PdfContentStreamOperatorType.ShowText3:
					PdfCosString showText3 = null;
					if (objectOperands.Count > 0)
					{
						showText3 = objectOperands[0] as PdfCosString;
					}
					if (visualObjectHandler != null)
					{
						textObject = visualObjectHandler.FormatControl[0] as PdfTextVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					pageAnalysis.AnalyzeShowText3Operator(showText3,textObject);
					break;
				case PdfContentStreamOperatorType.ShowText4:
					PdfCosString showText4 = null;
					if (objectOperands.Count > 0)
					{
						showText4 = objectOperands[0] as PdfCosString;
					}
					if (visualObjectHandler != null)
					{
						textObject = visualObjectHandler.FormatControl[0] as PdfTextVisualObject;
						visualObjectHandler.FormatControl.Clear();
					}
					// Besides the string and text object, this case forwards numeric slots 1 and
					// 2.
					pageAnalysis.AnalyzeShowText4Operator(showText4,doubleOperands[1],doubleOperands[2],textObject);
					break;
				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
					PdfCosName tag0 = null;
					if (objectOperands.Count > 0)
					{
						tag0 = objectOperands[0] as PdfCosName;
					}
					pageAnalysis.AnalyzeDefineMarkedContentPropertyListOperator(tag0, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
					break;
				case PdfContentStreamOperatorType.DefineMarkedContent:
					PdfCosName tag1 = null;
					if (objectOperands.Count > 0)
					{
						tag1 = objectOperands[0] as PdfCosName;
					}
					pageAnalysis.AnalyzeDefineMarkedContentOperator(tag1);
					break;
				case PdfContentStreamOperatorType.BeginImage:
					// With a visual handler, the analysis receives both the CosStream of the image
					// that handler produced and the image object itself.
					if (visualObjectHandler != null)
					{
						imageObject = visualObjectHandler.FormatControl[0] as PdfImageVisualObject;
						visualObjectHandler.FormatControl.Clear();
						pageAnalysis.AnalyzeBeginImageOperator(imageObject.Image.CosStream, imageObject);
					}
					else
					{
                        // Without a visual handler, the inline image dictionary is read here from
                        // workBuffer starting at offset 0 and then decoded by HandleInlineImage
                        // against the container's resources.
                        PdfCosDictionary dict = syncObjectHeader.ProcessResource(workBuffer, 0L, 0);
                    	var shortColorSpace = dict[PdfNames.CS];
                        PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, dict, true, null);
                        PdfCosObject obj = dict[PdfNames.ColorSpace];
                        // The decoded image stream is copied into a buffer sized to its length;
                        // for an image mask every byte is bitwise inverted, so 0x0F becomes 0xF0.
                        byte[] buffer = new byte[image.ImageStream.Length];
                        MemoryStream memoryStream = new MemoryStream(buffer);
                        image.ImageStream.WriteTo(memoryStream);
                        if (image.IsImageMask)
                        {
                            for (int i = 0; i < buffer.Length; i++)
                            {
                                buffer[i] = (byte)~buffer[i];
                            }
                        }
                        // The Filter entry is set to null on the dictionary before it is handed to
                        // the analysis, and no visual object is passed in this branch.
                        dict[PdfNames.Filter] = null;
                        pageAnalysis.AnalyzeBeginImageOperator(dict, null);
					}
					break;
				case PdfContentStreamOperatorType.DisplayXObject:
					PdfCosName xObjectName = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
					// A missing name or resource, or a resource that is not a stream, gives a null
					// xObject, which leads to the final else branch.
					PdfCosStream xObject = (context as PdfContentStreamContainer).GetXObjectResource(xObjectName) as PdfCosStream;
					if (xObject != null)
					{
						// The value read from the XObject under one key is compared with a second
						// string to choose the image branch; any other value is treated as a form.
						if (xObject.CloneRegistry(ProcessAttribute.JoinLine(1103),null) == ProcessAttribute.JoinLine(13389))
						{
							if (visualObjectHandler != null)
							{
								// Only the image branch consumes and clears the FormatControl
								// entry.
								imageObject = visualObjectHandler.FormatControl[0] as PdfImageVisualObject;
								visualObjectHandler.FormatControl.Clear();
							}
							pageAnalysis.AnalyzeDisplayImageXObjectOperator(xObjectName, xObject,imageObject);
						}
						else
						{	
							// A form is reported first and then passed with the ancestors to
							// pageAnalysis.JoinLine; the visual handler's FormatControl is left
							// untouched here.
							pageAnalysis.AnalyzeDisplayFormXObjectOperator(xObjectName, xObject);
							pageAnalysis.JoinLine(xObject, ancestors);
						}
					}
					else
					{
						// An unresolved XObject is still reported as an image display, with a null
						// stream and a null image object, and FormatControl is not cleared.
						pageAnalysis.AnalyzeDisplayImageXObjectOperator(xObjectName, xObject, imageObject);
					}
					break;
			}
		}
	}
}
