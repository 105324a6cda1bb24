/*
 * Routes each content-stream operator to the matching Analyze call on a PdfPageContentAnalysis,
 * after extracting its numeric and object operands from the arrays passed to HandleOperator. When
 * the analysis enables extended operator information, a second parser of type NetworkToken is
 * built over the same container and bytes, and every operator is forwarded to it first. For path
 * painting, clipping, text showing and image operators, the visual object that parser leaves in
 * its CleanDockingPane list is then taken and the list cleared before the analysis call. Named
 * operands such as patterns, graphics states, shadings, fonts, color spaces and XObjects are
 * resolved through the parser's context as a PdfContentStreamContainer. Patterns and form XObjects
 * are then followed into the analysis together with the set of ancestor dictionaries.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Content.Analyzers;
using MivaFen.Content;

namespace MivaFen.Xamarin.Android {
	/// <summary>
	/// One instance is built per content stream container and data buffer, and both are also given
	/// to the base PdfContentParser.
	/// </summary>
	internal class OptionsOptions : PdfContentParser {
		/// <summary>
		/// Null unless the analysis enabled extended operator information; every case that reads
		/// visual objects checks it and otherwise passes null to the analysis.
		/// </summary>
		private NetworkToken operatorInfoParser;
		/// <summary>
		/// Receives every Analyze call; set once in the constructor from the rootContainer
		/// argument.
		/// </summary>
		private PdfPageContentAnalysis contentAnalysis;

		/// <summary>
		/// The same container and data go to the base parser and, when enabled, to the secondary
		/// parser, and HandleOperator forwards each operator to the secondary parser, so both see
		/// the same operators in order.
		/// </summary>
		internal OptionsOptions(PdfContentStreamContainer container, PdfPageContentAnalysis rootContainer, byte[] data)
			: base(container, data) {
			contentAnalysis = rootContainer;

			if (rootContainer.EnableExtendedOperatorInformation) {
				operatorInfoParser = new NetworkToken(container, -1, data);
				// The secondary parser's context is a PackageStack created with a null argument,
				// with AttachAspect set to the container's ContentStreamContainer, NavigateDrive
				// off and FreeConfig on; these settings affect only that parser.
				PackageStack platformAuthority = new PackageStack(null);
				platformAuthority.AttachAspect = container.ContentStreamContainer;
				platformAuthority.NavigateDrive = false;
				platformAuthority.FreeConfig = true;
				operatorInfoParser.Context = platformAuthority;
			}
		}

		/// <summary>
		/// doubleOperands holds the numeric operand count in element 0 and the operands from
		/// element 1 on, so a two-number operator such as MoveTo reads elements 1 and 2; the
		/// fixed-index reads below assume the array is that long. ancestors is passed on unchanged
		/// when descending into patterns and forms.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors) {
			// Forwarding comes first so that, by the time a case below reads CleanDockingPane[0],
			// the secondary parser has already built the visual object for this same operator.
			if (operatorInfoParser != null) {
				operatorInfoParser.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}

			// These stay null when the secondary parser is absent, and the analysis then receives
			// null for the visual object.
			PdfPathVisualObject pathObject = null;
			PdfTextVisualObject textObject = null;
			PdfImageVisualObject imageObject = null;
			switch (operatorType) {
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
					PdfCosName beginMarkedContentPropertyListTag = null;
					// A missing or non-name operand gives a null tag, since the as cast yields
					// null instead of throwing.
					if (objectOperands.Count > 0) {
						beginMarkedContentPropertyListTag = objectOperands[0] as PdfCosName;
					}

					// The property list is the second object operand when it is a dictionary;
					// otherwise, including when only the tag is present, null is passed.
					contentAnalysis.AnalyzeBeginMarkedContentPropertyListOperator(beginMarkedContentPropertyListTag, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
					break;
				case PdfContentStreamOperatorType.EndMarkedContent:
					contentAnalysis.AnalyzeEndMarkedContentOperator();
					break;
				case PdfContentStreamOperatorType.FillOddEven:
					if (operatorInfoParser != null) {
						// Reads the first collected object and then clears the list, so objects do
						// not pile up across operators; this needs at least one entry after the
						// forwarded call.
						pathObject = operatorInfoParser.CleanDockingPane[0] as PdfPathVisualObject;
						operatorInfoParser.CleanDockingPane.Clear();
					}

					contentAnalysis.AnalyzeFillOddEvenOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidth:
					// Both Type 3 glyph operators skip element 0, the count; the bounding-box form
					// reads six numbers, elements 1 through 6.
					contentAnalysis.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
					contentAnalysis.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					contentAnalysis.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.Rectangle:
					contentAnalysis.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetFillColor: {
						// The number of color components depends on the color space, so
						// CopyColorComponents sizes the array from the count in element 0.
						double[] components3 = CopyColorComponents(doubleOperands);

						contentAnalysis.AnalyzeSetFillColorOperator(components3);
						break;
					}
				case PdfContentStreamOperatorType.SetFillColorN: {
						double[] components = null;
						// A pattern set with no numeric components leaves components null rather
						// than an empty array; with a count of 0, only the pattern name is passed.
						if (doubleOperands[0] > 0) {
							components = CopyColorComponents(doubleOperands);
						}

						PdfCosName patternName0 = null;
						PdfCosDictionary pattern0 = null;
						if (objectOperands.Count > 0) {
							patternName0 = objectOperands[0] as PdfCosName;

							// Resource names are looked up in the resources of the content stream
							// being parsed, reached through the base parser's context.
							PdfContentStreamContainer context = this.context as PdfContentStreamContainer;
							pattern0 = context.GetPatternResource(patternName0);
						}

						contentAnalysis.AnalyzeSetFillColorNOperator(components, patternName0);

						// The color change is analysed before the pattern is followed, and the
						// pattern dictionary is traversed only when the name resolved to a
						// resource.
						if (pattern0 != null) {
							contentAnalysis.NavigateMenuItem(pattern0, ancestors);
						}
						break;
					}
				case PdfContentStreamOperatorType.SetStrokeColorN: {
						double[] components = null;
						// Same component and pattern handling as SetFillColorN, applied to the
						// stroking color.
						if (doubleOperands[0] > 0) {
							components = CopyColorComponents(doubleOperands);
						}

						PdfCosName patternName0 = null;
						PdfCosDictionary pattern0 = null;
						if (objectOperands.Count > 0) {
							patternName0 = objectOperands[0] as PdfCosName;

							PdfContentStreamContainer context = this.context as PdfContentStreamContainer;
							pattern0 = context.GetPatternResource(patternName0);
						}

						contentAnalysis.AnalyzeSetStrokeColorNOperator(components, patternName0);

						if (pattern0 != null) {
							contentAnalysis.NavigateMenuItem(pattern0, ancestors);
						}
						break;
					}
				case PdfContentStreamOperatorType.SetGraphicsState: {
						PdfCosName graphicsStateName = null;
						PdfCosDictionaryContainer graphicsState = null;
						if (objectOperands.Count > 0) {
							graphicsStateName = objectOperands[0] as PdfCosName;

							PdfContentStreamContainer context = this.context as PdfContentStreamContainer;
							// A resource that is not a PdfCosDictionaryContainer becomes null
							// here, while the name is still passed.
							graphicsState = context.GetGraphicsStateResource(graphicsStateName) as PdfCosDictionaryContainer;
						}

						contentAnalysis.AnalyzeSetGraphicsStateOperator(graphicsStateName, graphicsState);
						break;
					}
				case PdfContentStreamOperatorType.SetShading: {
						PdfCosName shadingName = null;
						PdfCosDictionary shading = null;
						if (objectOperands.Count > 0) {
							shadingName = objectOperands[0] as PdfCosName;

							PdfContentStreamContainer context = this.context as PdfContentStreamContainer;
							// An unresolved shading name gives a null dictionary, and both are
							// passed together.
							shading = context.GetShadingResource(shadingName);
						}

						contentAnalysis.AnalyzeSetShadingOperator(shadingName, shading);
						break;
					}
				case PdfContentStreamOperatorType.SetRenderingIntent:
					PdfCosName renderingIntent = null;
					if (objectOperands.Count > 0) {
						renderingIntent = objectOperands[0] as PdfCosName;
					}

					contentAnalysis.AnalyzeSetRenderingIntentOperator(renderingIntent);
					break;
				case PdfContentStreamOperatorType.BeginMarkedContent:
					PdfCosName beginMarkedContentTag = null;
					if (objectOperands.Count > 0) {
						beginMarkedContentTag = objectOperands[0] as PdfCosName;
					}

					contentAnalysis.AnalyzeBeginMarkedContentOperator(beginMarkedContentTag);
					break;
				// Text object, compatibility section, subpath closing and graphics state save and
				// restore take no operands and are passed straight through.
				case PdfContentStreamOperatorType.BeginText:
					contentAnalysis.AnalyzeBeginTextOperator();
					break;
				case PdfContentStreamOperatorType.EndText:
					contentAnalysis.AnalyzeEndTextOperator();
					break;
				case PdfContentStreamOperatorType.BeginCompatibilitySection:
					contentAnalysis.AnalyzeBeginCompatibilitySectionOperator();
					break;
				case PdfContentStreamOperatorType.EndCompatibilitySection:
					contentAnalysis.AnalyzeEndCompatibilitySectionOperator();
					break;
				case PdfContentStreamOperatorType.CloseSubpath:
					contentAnalysis.AnalyzeCloseSubpathOperator();
					break;
				case PdfContentStreamOperatorType.SaveGraphicsState:
					contentAnalysis.AnalyzeSaveGraphicsStateOperator();
					break;
				case PdfContentStreamOperatorType.RestoreGraphicsState:
					contentAnalysis.AnalyzeRestoreGraphicsStateOperator();
					break;
				case PdfContentStreamOperatorType.MoveStartNextTextLine:
					contentAnalysis.AnalyzeMoveStartNextTextLineOperator();
					break;
				case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
					// Each path painting case below takes the path object the secondary parser
					// built for this operator, if any, in the same way as FillOddEven.
					if (operatorInfoParser != null) {
						pathObject = operatorInfoParser.CleanDockingPane[0] as PdfPathVisualObject;
						operatorInfoParser.CleanDockingPane.Clear();
					}

					contentAnalysis.AnalyzeCloseFillNonZeroStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
					if (operatorInfoParser != null) {
						pathObject = operatorInfoParser.CleanDockingPane[0] as PdfPathVisualObject;
						operatorInfoParser.CleanDockingPane.Clear();
					}

					contentAnalysis.AnalyzeCloseFillEvenOddStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.FillNonZeroStroke:
					if (operatorInfoParser != null) {
						pathObject = operatorInfoParser.CleanDockingPane[0] as PdfPathVisualObject;
						operatorInfoParser.CleanDockingPane.Clear();
					}

					contentAnalysis.AnalyzeFillNonZeroStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.FillEvenOddStroke:
					if (operatorInfoParser != null) {
						pathObject = operatorInfoParser.CleanDockingPane[0] as PdfPathVisualObject;
						operatorInfoParser.CleanDockingPane.Clear();
					}

					contentAnalysis.AnalyzeFillEvenOddStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.FillNonZero:
					if (operatorInfoParser != null) {
						pathObject = operatorInfoParser.CleanDockingPane[0] as PdfPathVisualObject;
						operatorInfoParser.CleanDockingPane.Clear();
					}

					contentAnalysis.AnalyzeFillNonZeroOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.FillNonZero2:
					if (operatorInfoParser != null) {
						pathObject = operatorInfoParser.CleanDockingPane[0] as PdfPathVisualObject;
						operatorInfoParser.CleanDockingPane.Clear();
					}

					contentAnalysis.AnalyzeFillNonZero2Operator(pathObject);
					break;
				case PdfContentStreamOperatorType.Stroke:
					if (operatorInfoParser != null) {
						pathObject = operatorInfoParser.CleanDockingPane[0] as PdfPathVisualObject;
						operatorInfoParser.CleanDockingPane.Clear();
					}

					contentAnalysis.AnalyzeStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.CloseStroke:
					if (operatorInfoParser != null) {
						pathObject = operatorInfoParser.CleanDockingPane[0] as PdfPathVisualObject;
						operatorInfoParser.CleanDockingPane.Clear();
					}

					contentAnalysis.AnalyzeCloseStrokeOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.EndPath:
					if (operatorInfoParser != null) {
						pathObject = operatorInfoParser.CleanDockingPane[0] as PdfPathVisualObject;
						operatorInfoParser.CleanDockingPane.Clear();
					}

					contentAnalysis.AnalyzeEndPathOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.SetClipNonZero:
					// Clipping operators also consume the collected path object, so the list is
					// empty again before the next operator is forwarded.
					if (operatorInfoParser != null) {
						pathObject = operatorInfoParser.CleanDockingPane[0] as PdfPathVisualObject;
						operatorInfoParser.CleanDockingPane.Clear();
					}

					contentAnalysis.AnalyzeSetClipNonZeroOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.SetClipEvenOdd:
					if (operatorInfoParser != null) {
						pathObject = operatorInfoParser.CleanDockingPane[0] as PdfPathVisualObject;
						operatorInfoParser.CleanDockingPane.Clear();
					}

					contentAnalysis.AnalyzeSetClipEvenOddOperator(pathObject);
					break;
				case PdfContentStreamOperatorType.ConcatenateMatrix:
					// Six matrix numbers, elements 1 through 6, in operand order.
					contentAnalysis.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2],
						doubleOperands[3], doubleOperands[4],
						doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					contentAnalysis.AnalyzeSetGrayFillOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					contentAnalysis.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					contentAnalysis.AnalyzeSetRgbStrokeOperator(doubleOperands[1],
						doubleOperands[2],
						doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					contentAnalysis.AnalyzeSetCmykFillOperator(doubleOperands[1],
						doubleOperands[2],
						doubleOperands[3],
						doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					contentAnalysis.AnalyzeSetCmykStrokeOperator(doubleOperands[1],
						doubleOperands[2],
						doubleOperands[3],
						doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					contentAnalysis.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					contentAnalysis.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					// The cast to int truncates toward zero, so an operand of 1.9 is passed as
					// join style 1; line cap and text rendering mode are converted the same way.
					contentAnalysis.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					contentAnalysis.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					contentAnalysis.AnalyzeSetLineWidthOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineDashPattern: {
						PdfCosArray patternCosArray = null;
						if (objectOperands.Count > 0) {
							patternCosArray = objectOperands[0] as PdfCosArray;
						}

						// The dash array comes from the first object operand via DeleteBuilder;
						// when that operand is absent or not an array, null is passed along with
						// the phase from element 1.
						double[] pattern = patternCosArray != null ? patternCosArray.DeleteBuilder() : null;

						contentAnalysis.AnalyzeSetLineDashPatternOperator(pattern, doubleOperands[1]);
						break;
					}
				case PdfContentStreamOperatorType.MoveTo:
					contentAnalysis.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.LineTo:
					contentAnalysis.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.CCurveTo:
					// Curve operators carry only numbers: CCurveTo reads three coordinate pairs,
					// YCurveTo and VCurveTo two each.
					contentAnalysis.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2],
						doubleOperands[3], doubleOperands[4],
						doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					contentAnalysis.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2],
						doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					contentAnalysis.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2],
						doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetStrokeColor: {
						double[] components = CopyColorComponents(doubleOperands);

						contentAnalysis.AnalyzeSetStrokeColorOperator(components);
						break;
					}
				case PdfContentStreamOperatorType.SetFillColorSpace: {
						PdfCosName colorSpaceName = null;
						PdfCosObject colorSpace = null;
						if (objectOperands.Count > 0) {
							colorSpaceName = objectOperands[0] as PdfCosName;

							PdfContentStreamContainer context = this.context as PdfContentStreamContainer;
							colorSpace = context.GetColorSpaceResource(colorSpaceName);
							// A name absent from the resources is used as the color space object
							// itself, so names of color spaces that need no resource entry, such
							// as device color spaces, still reach
							// PdfColorSpace.CreateFromCosColorSpace; with no operand at all, null
							// is passed.
							if (colorSpace == null) {
								colorSpace = colorSpaceName;
							}

						}

						contentAnalysis.AnalyzeSetFillColorSpaceOperator(colorSpaceName, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
						break;
					}
				case PdfContentStreamOperatorType.SetStrokeColorSpace: {
						PdfCosName colorSpaceName = null;
						PdfCosObject colorSpace = null;
						if (objectOperands.Count > 0) {
							colorSpaceName = objectOperands[0] as PdfCosName;

							PdfContentStreamContainer context = this.context as PdfContentStreamContainer;
							colorSpace = context.GetColorSpaceResource(colorSpaceName);
							// Same fallback from resource to name as in the fill color space case.
							if (colorSpace == null) {
								colorSpace = colorSpaceName;
							}
						}

						contentAnalysis.AnalyzeSetStrokeColorSpaceOperator(colorSpaceName, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
						break;
					}
				case PdfContentStreamOperatorType.SetCharacterSpacing:
					contentAnalysis.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetWordSpacing:
					contentAnalysis.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
					contentAnalysis.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRise:
					contentAnalysis.AnalyzeSetTextRiseOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextLeading:
					contentAnalysis.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRendering:
					contentAnalysis.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.MoveTextPosition:
					contentAnalysis.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					contentAnalysis.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetTextMatrix:
					contentAnalysis.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2],
						doubleOperands[3], doubleOperands[4],
						doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize: {
						PdfCosName fontName = null;
						PdfCosDictionary fontNameSize = null;
						if (objectOperands.Count > 0) {
							fontName = objectOperands[0] as PdfCosName;

							PdfContentStreamContainer context = this.context as PdfContentStreamContainer;
							// The resolved font dictionary is passed together with the name, so
							// the analysis does not need access to the resources.
							fontNameSize = context.GetFontResource(fontName);
						}

						double fontSize = 0;
						// Without a numeric operand the size stays 0; a count of 0 in element 0
						// gives fontSize 0.
						if (doubleOperands[0] > 0) {
							fontSize = doubleOperands[1];
						}

						contentAnalysis.AnalyzeSetTextFontAndSizeOperator(fontName, fontSize, fontNameSize);
						break;
					}
				case PdfContentStreamOperatorType.ShowText: {
						PdfCosString text = null;
						// The string operand is null when absent or of another type; the text
						// object is taken from the secondary parser the same way as the path
						// objects above.
						if (objectOperands.Count > 0) {
							text = objectOperands[0] as PdfCosString;
						}

						if (operatorInfoParser != null) {
							textObject = operatorInfoParser.CleanDockingPane[0] as PdfTextVisualObject;
							operatorInfoParser.CleanDockingPane.Clear();
						}

						contentAnalysis.AnalyzeShowTextOperator(text, textObject);
						break;
					}
				case PdfContentStreamOperatorType.ShowText2: {
						// ShowText2 takes an array operand rather than a string.
						PdfCosArray text = null;
						if (objectOperands.Count > 0) {
							text = objectOperands[0] as PdfCosArray;
						}

						if (operatorInfoParser != null) {
							textObject = operatorInfoParser.CleanDockingPane[0] as PdfTextVisualObject;
							operatorInfoParser.CleanDockingPane.Clear();
						}

						contentAnalysis.AnalyzeShowText2Operator(text, textObject);
						break;
					}
				case PdfContentStreamOperatorType.ShowText3: {
						PdfCosString text = null;
						if (objectOperands.Count > 0) {
							text = objectOperands[0] as PdfCosString;
						}

						if (operatorInfoParser != null) {
							textObject = operatorInfoParser.CleanDockingPane[0] as PdfTextVisualObject;
							operatorInfoParser.CleanDockingPane.Clear();
						}

						contentAnalysis.AnalyzeShowText3Operator(text, textObject);
						break;
					}
				case PdfContentStreamOperatorType.ShowText4: {
						PdfCosString text = null;
						if (objectOperands.Count > 0) {
							text = objectOperands[0] as PdfCosString;
						}

						if (operatorInfoParser != null) {
							textObject = operatorInfoParser.CleanDockingPane[0] as PdfTextVisualObject;
							operatorInfoParser.CleanDockingPane.Clear();
						}

						// ShowText4 passes the numbers in elements 1 and 2 ahead of the text
						// object.
						contentAnalysis.AnalyzeShowText4Operator(text, doubleOperands[1], doubleOperands[2], textObject);
						break;
					}
				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
					PdfCosName defineMarkedContentPropertyListTag = null;
					if (objectOperands.Count > 0) {
						defineMarkedContentPropertyListTag = objectOperands[0] as PdfCosName;
					}

					// Same tag and optional property-list extraction as
					// BeginMarkedContentPropertyList.
					contentAnalysis.AnalyzeDefineMarkedContentPropertyListOperator(defineMarkedContentPropertyListTag, objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null);
					break;
				case PdfContentStreamOperatorType.DefineMarkedContent:
					PdfCosName defineMarkedContentTag = null;
					if (objectOperands.Count > 0) {
						defineMarkedContentTag = objectOperands[0] as PdfCosName;
					}

					contentAnalysis.AnalyzeDefineMarkedContentOperator(defineMarkedContentTag);
					break;
				case PdfContentStreamOperatorType.BeginImage:
                    // With the secondary parser, the inline image comes from the visual object it
                    // built; without it, the image dictionary is rebuilt from the base parser's
                    // buffer.
                    if (operatorInfoParser != null) {
                        imageObject = operatorInfoParser.CleanDockingPane[0] as PdfImageVisualObject;
                        operatorInfoParser.CleanDockingPane.Clear();

                        // Passes the CosStream of that object's Image together with the object
                        // itself.
                        contentAnalysis.AnalyzeBeginImageOperator(imageObject.Image.CosStream, imageObject);
                    } else
                    {
                        // Builds the inline image dictionary from workBuffer through
                        // namesHandle.RebuildToolbar.
                        PdfCosDictionary DESCRIPTOR_TOUCH = namesHandle.RebuildToolbar(workBuffer, 0L, 0);

                        PdfCosName colorSpaceName = DESCRIPTOR_TOUCH[PdfNames.CS] as PdfCosName;

                        // HandleInlineImage receives the stream container, the dictionary and
                        // true, and returns the image whose data stream is copied next.
                        PdfVisualImage visualImage = HandleInlineImage(this.context as PdfContentStreamContainer, DESCRIPTOR_TOUCH, true, null);

                        PdfCosObject colorSpace = DESCRIPTOR_TOUCH[PdfNames.ColorSpace];

                        byte[] imageDecodedData = new byte[visualImage.ImageStream.Length];

                        MemoryStream imageDecodedDataStream = new MemoryStream(imageDecodedData);

                        visualImage.ImageStream.WriteTo(imageDecodedDataStream);

                        if (visualImage.IsImageMask)
                        {
                            for (int i = 0; i < imageDecodedData.Length; i++)
                            {
                                imageDecodedData[i] = (byte)~imageDecodedData[i];
                            }
                        }

                        // The Filter entry is set to null in the dictionary before it reaches the
                        // analysis, with null for the visual object, since none was built on this
                        // path.
                        DESCRIPTOR_TOUCH[PdfNames.Filter] = null;

                        contentAnalysis.AnalyzeBeginImageOperator(DESCRIPTOR_TOUCH, null);
                    }
					break;
				case PdfContentStreamOperatorType.DisplayXObject: {
						string xobjectType = null;
						// A missing or non-name operand gives a null name, which is still looked
						// up.
						PdfCosName xobjectName = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;

						PdfContentStreamContainer context = this.context as PdfContentStreamContainer;
						PdfCosStream xobject = context.GetXObjectResource(xobjectName) as PdfCosStream;
						// An unresolved name, or a resource that is not a stream, is reported as
						// an image XObject with a null stream and null image object, and
						// CleanDockingPane is neither read nor cleared on this path.
						if (xobject == null) {
							contentAnalysis.AnalyzeDisplayImageXObjectOperator(xobjectName, xobject, imageObject);
							break;
						}

						// Subtype decides between the image and form branches; any other value,
						// including null, takes the form branch.
						xobjectType = xobject.NavigateControl(PdfNames.Subtype, null);

						if (xobjectType == PdfNames.Image) {
							// Only image XObjects consume the collected visual object; forms leave
							// CleanDockingPane untouched.
							if (operatorInfoParser != null) {
								imageObject = operatorInfoParser.CleanDockingPane[0] as PdfImageVisualObject;
								operatorInfoParser.CleanDockingPane.Clear();
							}

							contentAnalysis.AnalyzeDisplayImageXObjectOperator(xobjectName, xobject, imageObject);
						} else {
							// The form is analysed first and then opened with ancestors, so its
							// own content is processed inside the current nesting.
							contentAnalysis.AnalyzeDisplayFormXObjectOperator(xobjectName, xobject);

							contentAnalysis.OpenNode(xobject, ancestors);
						}
						break;
					}
			}
		}

		/// <summary>
		/// Returns the numeric operands that follow the count in element 0, with the count clamped
		/// to the numbers actually present. For {3, 0.1, 0.2, 0.3} it returns {0.1, 0.2, 0.3}; for
		/// {5, 1, 2} the count 5 is cut to 2 and {1, 2} is returned.
		/// </summary>
		private static double[] CopyColorComponents(double[] operands) {
			int count = (int)operands[0];
			// A negative count yields an empty array instead of an invalid array length.
			if (count < 0) {
				count = 0;
			}
			// Capping at Length - 1 keeps Array.Copy inside the operands, since the count itself
			// occupies element 0.
			if (count > operands.Length - 1) {
				count = operands.Length - 1;
			}

			double[] components = new double[count];
			Array.Copy(operands, 1, components, 0, count);
			return components;
		}
	}
}
