/*
 * Translates each content-stream operator the base parser reports into a typed call on a
 * page-content analysis object. Numeric operands arrive in a double array whose slot 0 holds a
 * count, so the values themselves start at index 1. Named operands for color spaces, patterns,
 * graphics states, shadings, fonts and XObjects are resolved through the content stream container
 * before they reach the analyzer. When the analysis asks for extended operator information, a
 * SymbolLoader sees every operator first. Painting, text and image cases then take the first entry
 * of its FreeActivity list as a visual object and clear the list before calling the analyzer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Content.Analyzers;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Content parser whose HandleOperator override feeds the analysis object. It can also keep a
	/// SymbolLoader running over the same content so that visual objects reach the analyzer along
	/// with the operators.
	/// </summary>
	class FileDesigner : PdfContentParser
	{
		/// <summary>
		/// Optional second parser; it is null unless extended operator information is enabled.
		/// Every case that reads FreeActivity checks it for null first.
		/// </summary>
		SymbolLoader parser;
		/// <summary>
		/// Receives one Analyze call per recognised operator; it is set once in the constructor.
		/// </summary>
		PdfPageContentAnalysis analyzer;
		/// <summary>
		/// Takes the same container and content bytes as the base parser, so the SymbolLoader walks
		/// exactly the stream this parser walks.
		/// </summary>
		internal FileDesigner(PdfContentStreamContainer contentContainer, PdfPageContentAnalysis analysis, byte[] contentData)
            : base(contentContainer, contentData)
		{
			this.analyzer = analysis;

			// Without this flag no SymbolLoader exists, and every visual-object argument passed to
			// the analyzer stays null.
			if (analysis.EnableExtendedOperatorInformation)
			{
				this.parser = new SymbolLoader(contentContainer, -1, contentData);
				this.parser.Context = new DomainList(null) { CheckTextFile = contentContainer.ContentStreamContainer, HideServer = false, ClearConfig = true };
			}
		}

		/// <summary>
		/// Returns the counted numeric operands without the leading count slot, clamped so the copy
		/// never reads past the array. Example: {3, 0.1, 0.2, 0.3} gives {0.1, 0.2, 0.3}, and {5,
		/// 1, 2} gives {1, 2} because the count is cut to Length - 1. A negative count gives an
		/// empty array, a fractional count such as 2.7 truncates to 2, and the input must contain
		/// at least the count slot.
		/// </summary>
		private static double[] CopyOperands(double[] doubleOperands)
		{
			int count = (int)doubleOperands[0];
			if (count < 0)
				count = 0;
			if (count > doubleOperands.Length - 1)
				count = doubleOperands.Length - 1;
			double[] operands = new double[count];
			Array.Copy(doubleOperands, 1, operands, 0, count);
			return operands;
		}

		/// <summary>
		/// Called once per operator. The SymbolLoader is fed before the switch so that its
		/// FreeActivity list already reflects this operator when the cases below read it. Cases
		/// with a fixed number of operands read indexes 1 to n directly and do not check the count
		/// in slot 0.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (this.parser != null)
				this.parser.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);

			// These stay null when there is no SymbolLoader, or when the FreeActivity entry is of
			// another type, so the analyzer must accept null visual objects.
			PdfPathVisualObject pathObject = null;
			PdfTextVisualObject textObject = null;
			PdfImageVisualObject imageObject = null;

			switch (operatorType)
			{
				case PdfContentStreamOperatorType.BeginText:
					analyzer.AnalyzeBeginTextOperator();
					break;
				case PdfContentStreamOperatorType.EndText:
					analyzer.AnalyzeEndTextOperator();
					break;
				case PdfContentStreamOperatorType.BeginCompatibilitySection:
					analyzer.AnalyzeBeginCompatibilitySectionOperator();
					break;
				case PdfContentStreamOperatorType.EndCompatibilitySection:
					analyzer.AnalyzeEndCompatibilitySectionOperator();
					break;
				case PdfContentStreamOperatorType.CloseSubpath:
					analyzer.AnalyzeCloseSubpathOperator();
					break;
				case PdfContentStreamOperatorType.SaveGraphicsState:
					analyzer.AnalyzeSaveGraphicsStateOperator();
					break;
				case PdfContentStreamOperatorType.RestoreGraphicsState:
					analyzer.AnalyzeRestoreGraphicsStateOperator();
					break;
				case PdfContentStreamOperatorType.MoveStartNextTextLine:
					analyzer.AnalyzeMoveStartNextTextLineOperator();
					break;
				case PdfContentStreamOperatorType.MoveTextPosition:
					analyzer.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.FillOddEven:
					if (this.parser != null)
					{
						// Takes the visual object for the current path from the first FreeActivity
						// entry; `as` yields null if it is not a path object. The list is then
						// cleared so the next painting operator cannot pick up this stale object.
						// The list is expected to be non-empty whenever the SymbolLoader exists.
						// Every other path-painting and clipping case below repeats this pattern.
						pathObject = this.parser.FreeActivity[0] as PdfPathVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeFillOddEvenOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
					if (this.parser != null)
					{
						pathObject = this.parser.FreeActivity[0] as PdfPathVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeCloseFillNonZeroStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
					if (this.parser != null)
					{
						pathObject = this.parser.FreeActivity[0] as PdfPathVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeCloseFillEvenOddStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.FillNonZeroStroke:
					if (this.parser != null)
					{
						pathObject = this.parser.FreeActivity[0] as PdfPathVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeFillNonZeroStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.FillEvenOddStroke:
					if (this.parser != null)
					{
						pathObject = this.parser.FreeActivity[0] as PdfPathVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeFillEvenOddStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.FillNonZero:
					if (this.parser != null)
					{
						pathObject = this.parser.FreeActivity[0] as PdfPathVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeFillNonZeroOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.FillNonZero2:
					if (this.parser != null)
					{
						pathObject = this.parser.FreeActivity[0] as PdfPathVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeFillNonZero2Operator(pathObject);
					break;
				case PdfContentStreamOperatorType.Stroke:
					if (this.parser != null)
					{
						pathObject = this.parser.FreeActivity[0] as PdfPathVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.CloseStroke:
					if (this.parser != null)
					{
						pathObject = this.parser.FreeActivity[0] as PdfPathVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeCloseStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.EndPath:
					if (this.parser != null)
					{
						pathObject = this.parser.FreeActivity[0] as PdfPathVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeEndPathOperator(pathObject);
					break;
				// Clipping operators also consume the SymbolLoader's path object, exactly as the
				// fill and stroke operators do.
				case PdfContentStreamOperatorType.SetClipNonZero:
					if (this.parser != null)
					{
						pathObject = this.parser.FreeActivity[0] as PdfPathVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeSetClipNonZeroOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.SetClipEvenOdd:
					if (this.parser != null)
					{
						pathObject = this.parser.FreeActivity[0] as PdfPathVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeSetClipEvenOddOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.ConcatenateMatrix:
					analyzer.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					analyzer.AnalyzeSetGrayFillOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					analyzer.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					analyzer.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					analyzer.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					analyzer.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					analyzer.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					analyzer.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					analyzer.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					analyzer.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					analyzer.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					analyzer.AnalyzeSetLineWidthOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineDashPattern:
					// The dash array is the first object operand, converted to doubles by
					// RegisterTreeNode. A missing or non-array operand becomes null, while the
					// phase still comes from numeric slot 1.
					PdfCosArray pattern = null;
					if (objectOperands.Count > 0)
						pattern = objectOperands[0] as PdfCosArray;
					double[] patternArray = pattern != null ? pattern.RegisterTreeNode() : null;
					analyzer.AnalyzeSetLineDashPatternOperator(patternArray, doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.MoveTo:
					analyzer.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.LineTo:
					analyzer.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.CCurveTo:
					analyzer.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					analyzer.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					analyzer.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.Rectangle:
					analyzer.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetFillColor:
					// Color operators take a variable number of components, so CopyOperands passes
					// exactly the counted values: one for gray, three for RGB, four for CMYK.
					double[] operands = CopyOperands(doubleOperands);
					analyzer.AnalyzeSetFillColorOperator(operands);
					break;
				case PdfContentStreamOperatorType.SetStrokeColor:
					// Reuses the local declared in the SetFillColor case. C# scopes switch-case
					// locals to the whole switch block, but the variable must be assigned again
					// here before use.
					operands = CopyOperands(doubleOperands);
					analyzer.AnalyzeSetStrokeColorOperator(operands);
					break;
				case PdfContentStreamOperatorType.SetFillColorSpace:
					PdfCosName colorSpaceFillName = null;
					PdfCosObject colorSpaceFill = null;
					if (objectOperands.Count > 0)
					{
						colorSpaceFillName = objectOperands[0] as PdfCosName;
						// A name missing from the color space resources falls back to the name
						// itself, which covers device color spaces that are named directly rather
						// than defined as resources. With no object operand, both the name and the
						// color space passed on are null.
						colorSpaceFill = (context as PdfContentStreamContainer).GetColorSpaceResource(colorSpaceFillName);
						if (colorSpaceFill == null)
							colorSpaceFill = colorSpaceFillName;
					}
					analyzer.AnalyzeSetFillColorSpaceOperator(colorSpaceFillName, PdfColorSpace.CreateFromCosColorSpace(colorSpaceFill));
					break;
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
					PdfCosName colorSpaceStrokeName = null;
					PdfCosObject colorSpaceStroke = null;
					if (objectOperands.Count > 0)
					{
						colorSpaceStrokeName = objectOperands[0] as PdfCosName;
						// Same lookup-then-fallback as the fill color space above, applied to the
						// stroking color space.
						colorSpaceStroke = (context as PdfContentStreamContainer).GetColorSpaceResource(colorSpaceStrokeName);
						if (colorSpaceStroke == null)
							colorSpaceStroke = colorSpaceStrokeName;
					}
					analyzer.AnalyzeSetStrokeColorSpaceOperator(colorSpaceStrokeName, PdfColorSpace.CreateFromCosColorSpace(colorSpaceStroke));
					break;
				case PdfContentStreamOperatorType.SetFillColorN:
					double[] operandsFillN = null;
					// Operands are copied only when the count is positive. A pattern set by name
					// alone, with no components, passes null rather than an empty array.
					if (doubleOperands[0] > 0)
					{
						operandsFillN = CopyOperands(doubleOperands);
					}
					PdfCosName patternFillN = null;
					PdfCosDictionary patternResourceFill = null;
					if (objectOperands.Count > 0)
					{
						patternFillN = objectOperands[0] as PdfCosName;
						// Resolves the pattern name to its resource dictionary. The result is used
						// only for the follow-up CheckVector call; the color call itself receives
						// the name.
						patternResourceFill = (context as PdfContentStreamContainer).GetPatternResource(patternFillN);
					}
					analyzer.AnalyzeSetFillColorNOperator(operandsFillN, patternFillN);
					// The resolved pattern resource is handed to CheckVector together with the
					// ancestors set from the caller. An unresolved name skips this step.
					if (patternResourceFill != null)
						analyzer.CheckVector(patternResourceFill, ancestors);
					break;
				case PdfContentStreamOperatorType.SetStrokeColorN:
					double[] operandsStrokeN = null;
					if (doubleOperands[0] > 0)
					{
						// Same rule as the fill case: no components counted means a null operand
						// array.
						operandsStrokeN = CopyOperands(doubleOperands);
					}
					PdfCosName patternStrokeN = null;
					PdfCosDictionary patternResourceStroke = null;
					if (objectOperands.Count > 0)
					{
						patternStrokeN = objectOperands[0] as PdfCosName;
						patternResourceStroke = (context as PdfContentStreamContainer).GetPatternResource(patternStrokeN);
					}
					analyzer.AnalyzeSetStrokeColorNOperator(operandsStrokeN, patternStrokeN);
					if (patternResourceStroke != null)
						analyzer.CheckVector(patternResourceStroke, ancestors);
					break;
				case PdfContentStreamOperatorType.SetGraphicsState:
					PdfCosName gsName = null;
					PdfCosDictionaryContainer gsDictionary = null;
					if (objectOperands.Count > 0)
					{
						gsName = objectOperands[0] as PdfCosName;
						// The `as` cast makes gsDictionary null when the resource is missing or is
						// not a PdfCosDictionaryContainer; the name is still passed on.
						gsDictionary = (context as PdfContentStreamContainer).GetGraphicsStateResource(gsName) as PdfCosDictionaryContainer;
					}
					analyzer.AnalyzeSetGraphicsStateOperator(gsName, gsDictionary);
					break;
				case PdfContentStreamOperatorType.SetShading:
					PdfCosName shadingName = null;
					PdfCosDictionary shading = null;
					if (objectOperands.Count > 0)
					{
						shadingName = objectOperands[0] as PdfCosName;
						// A shading name that is not found reaches the analyzer with a null
						// dictionary, next to its name.
						shading = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
					}
					analyzer.AnalyzeSetShadingOperator(shadingName, shading);
					break;
				case PdfContentStreamOperatorType.SetRenderingIntent:
					PdfCosName intentName = null;
					if (objectOperands.Count > 0)
						intentName = objectOperands[0] as PdfCosName;
					analyzer.AnalyzeSetRenderingIntentOperator(intentName);
					break;
				case PdfContentStreamOperatorType.SetCharacterSpacing:
					analyzer.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetWordSpacing:
					analyzer.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
					analyzer.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextLeading:
					analyzer.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRise:
					analyzer.AnalyzeSetTextRiseOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRendering:
					analyzer.AnalyzeSetTextRenderingOperator((int)(doubleOperands[1]));
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					analyzer.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetTextMatrix:
					analyzer.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize:
					PdfCosName fontName = null;
					PdfCosDictionary font = null;
					if (objectOperands.Count > 0)
					{
						fontName = objectOperands[0] as PdfCosName;
						font = (context as PdfContentStreamContainer).GetFontResource(fontName);
					}
					// Font size defaults to 0 when the count slot shows no numeric operand, so
					// index 1 is read only when it was counted.
					double fontSize = 0;
					if (doubleOperands[0] > 0)
						fontSize = doubleOperands[1];
					analyzer.AnalyzeSetTextFontAndSizeOperator(fontName, fontSize, font);
					break;
				case PdfContentStreamOperatorType.ShowText:
					PdfCosString text = null;
					if (objectOperands.Count > 0)
						text = objectOperands[0] as PdfCosString;
					if (this.parser != null)
					{
						// Text-showing cases take a PdfTextVisualObject from FreeActivity and
						// clear the list, in the same way as the path cases.
						textObject = this.parser.FreeActivity[0] as PdfTextVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeShowTextOperator(text, textObject);
					break;
				case PdfContentStreamOperatorType.ShowText2:
					PdfCosArray texts = null;
					if (objectOperands.Count > 0)
						texts = objectOperands[0] as PdfCosArray;
					if (this.parser != null)
					{
						textObject = this.parser.FreeActivity[0] as PdfTextVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeShowText2Operator(texts, textObject);
					break;
				case PdfContentStreamOperatorType.ShowText3:
					PdfCosString text3 = null;
					if (objectOperands.Count > 0)
						text3 = objectOperands[0] as PdfCosString;
					if (this.parser != null)
					{
						textObject = this.parser.FreeActivity[0] as PdfTextVisualObject;
						this.parser.FreeActivity.Clear();
					}
					analyzer.AnalyzeShowText3Operator(text3, textObject);
					break;
				case PdfContentStreamOperatorType.ShowText4:
					PdfCosString text4 = null;
					if (objectOperands.Count > 0)
						text4 = objectOperands[0] as PdfCosString;
					if (this.parser != null)
					{
						textObject = this.parser.FreeActivity[0] as PdfTextVisualObject;
						this.parser.FreeActivity.Clear();
					}
					// This text variant also carries two numeric operands, from slots 1 and 2,
					// along with the string.
					analyzer.AnalyzeShowText4Operator(text4, doubleOperands[1], doubleOperands[2], textObject);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidth:
					analyzer.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
					analyzer.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
					PdfCosName dmctag = null;
					if (objectOperands.Count > 0)
						dmctag = objectOperands[0] as PdfCosName;
					// The property list is passed only when a second object operand exists and is
					// an inline dictionary; any other form arrives as null.
					analyzer.AnalyzeDefineMarkedContentPropertyListOperator(dmctag, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
					break;
				case PdfContentStreamOperatorType.DefineMarkedContent:
					PdfCosName dmTag = null;
					if (objectOperands.Count > 0)
						dmTag = objectOperands[0] as PdfCosName;
					analyzer.AnalyzeDefineMarkedContentOperator(dmTag);
					break;
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
					PdfCosName bmcTag = null;
					if (objectOperands.Count > 0)
						bmcTag = objectOperands[0] as PdfCosName;
					analyzer.AnalyzeBeginMarkedContentPropertyListOperator(bmcTag, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
					break;
				case PdfContentStreamOperatorType.BeginMarkedContent:
					PdfCosName bTag = null;
					if (objectOperands.Count > 0)
						bTag = objectOperands[0] as PdfCosName;
					analyzer.AnalyzeBeginMarkedContentOperator(bTag);
					break;
				case PdfContentStreamOperatorType.EndMarkedContent:
					analyzer.AnalyzeEndMarkedContentOperator();
					break;
				case PdfContentStreamOperatorType.BeginImage:
					if (this.parser != null)
					{
						// With the SymbolLoader present, the inline image comes from its visual
						// object, and its Image.CosStream is what the analyzer receives as the
						// image stream.
						imageObject = this.parser.FreeActivity[0] as PdfImageVisualObject;
						this.parser.FreeActivity.Clear();
						analyzer.AnalyzeBeginImageOperator(imageObject.Image.CosStream, imageObject);
					}
					else
					{
						// Without the SymbolLoader, the inline image is rebuilt from base-parser
						// state. The holder returned by ReplaceToolbar is read by
						// HandleInlineImage using the current container.
						var holder = optionsLength.ReplaceToolbar(workBuffer, 0L, 0);
						var image = HandleInlineImage(context as PdfContentStreamContainer, holder, true, null);
						byte[] imageData = new byte[image.ImageStream.Length];
						MemoryStream stream2 = new MemoryStream(imageData);
						image.ImageStream.WriteTo(stream2);
						if (image.IsImageMask)
						{
							for (int i = 0; i < imageData.Length; i++)
								imageData[i] = (byte)~imageData[i];
						}

						// The holder's Filter entry is cleared before it reaches the analyzer, and
						// no visual object is passed in this branch.
						holder[PdfNames.Filter] = null;
						analyzer.AnalyzeBeginImageOperator(holder, null);
					}
					break;
				case PdfContentStreamOperatorType.DisplayXObject:
					PdfCosName name = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
					// The `as` cast gives null when the name is missing, unresolved or not a
					// stream; that case is handled by the final else.
					PdfCosStream stream = (context as PdfContentStreamContainer).GetXObjectResource(name) as PdfCosStream;
					if (stream != null)
					{
						// Chooses between image and form handling. The stream's RegisterActivator
						// result, queried with one SolutionQueue.TestLine value, is compared
						// against another. A match is treated as an image XObject and anything
						// else as a form.
						if (stream.RegisterActivator(SolutionQueue.TestLine(439), null) == SolutionQueue.TestLine(12840))
						{
							if (this.parser != null)
							{
								// Only image XObjects consume the SymbolLoader's visual object;
								// the form branch leaves FreeActivity as it is.
								imageObject = this.parser.FreeActivity[0] as PdfImageVisualObject;
								this.parser.FreeActivity.Clear();
							}
							analyzer.AnalyzeDisplayImageXObjectOperator(name, stream, imageObject);
						}
						else
						{
							// A form XObject is reported, then passed with the ancestors set to
							// analyzer.TestLine.
							analyzer.AnalyzeDisplayFormXObjectOperator(name, stream);
							analyzer.TestLine(stream, ancestors);
						}
					}
					else
						analyzer.AnalyzeDisplayImageXObjectOperator(name, stream, imageObject);
					break;
			}
		}
	}
}
