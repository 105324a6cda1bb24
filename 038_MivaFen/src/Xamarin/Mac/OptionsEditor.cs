/*
 * Routes each PDF content-stream operator to a page-content analysis object, turning raw operands
 * into typed arguments. Numeric operands come in a Double array whose slot 0 holds the count and
 * whose values start at slot 1; object operands come as a separate list of COS objects. When
 * extended operator information is enabled, a GroupAttribute handles each operator first. Any
 * path, text or image visual object it yields is taken out of its selection list and handed to the
 * analysis along with the operator. Form XObjects and pattern resources are analysed recursively,
 * passing the same ancestors set along.
 */
using MivaFen.Content;
using MivaFen.Content.Analyzers;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// A content parser that forwards each parsed operator to a PdfPageContentAnalysis instead of
	/// building output itself, with operator-specific operand unpacking done in HandleOperator.
	/// </summary>
	internal class OptionsEditor : PdfContentParser
	{
		/// <summary>
		/// Stores the analysis target; the secondary GroupAttribute is created only when the
		/// analysis asks for extended operator information, so firstWrapper stays null otherwise
		/// and every visual-object argument below is passed as null.
		/// </summary>
		internal OptionsEditor(PdfContentStreamContainer contentService, PdfPageContentAnalysis xValues, byte[] maximumActors) : base(contentService, maximumActors)
		{
			currentSyncObject = xValues;

			if (xValues.EnableExtendedOperatorInformation == true)
			{
				// The GroupAttribute shares the same content container and byte buffer as this
				// parser, so it sees the same operators and resources.
				firstWrapper = new GroupAttribute(contentService, -1, maximumActors);
				DeploymentService current = new DeploymentService(null);
				current.AllocateReference = contentService.ContentStreamContainer;
				current.BuildConnection = false;
				current.ReduceMenu = true;
				firstWrapper.Context = current;
			}
		}

		/// <summary>
		/// Called once per operator. The firstWrapper pass runs before the switch so that its
		/// selection list already holds the visual object for this operator when a case reads it.
		/// Operators with no matching case are still passed to firstWrapper but produce no analysis
		/// call.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, Double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// With firstWrapper null, none of the DetachSelection reads below run and the
			// visual-object locals keep their null defaults.
			if (firstWrapper != null)
			{
				firstWrapper.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}

			// At most one of these is filled, and only by the cases that paint paths, show text or
			// place images.
			PdfPathVisualObject pathVisualObject = null;
			PdfTextVisualObject textVisualObject = null;
			PdfImageVisualObject imageVisualObject = null;

			switch(operatorType)
			{
				case PdfContentStreamOperatorType.BeginText:
				{
					currentSyncObject.AnalyzeBeginTextOperator();
					break;
				}

				case PdfContentStreamOperatorType.EndText:
				{
					currentSyncObject.AnalyzeEndTextOperator();
					break;
				}

				case PdfContentStreamOperatorType.BeginCompatibilitySection:
				{
					currentSyncObject.AnalyzeBeginCompatibilitySectionOperator();
					break;
				}

				case PdfContentStreamOperatorType.EndCompatibilitySection:
				{
					currentSyncObject.AnalyzeEndCompatibilitySectionOperator();
					break;
				}

				case PdfContentStreamOperatorType.CloseSubpath:
				{
					currentSyncObject.AnalyzeCloseSubpathOperator();
					break;
				}

				case PdfContentStreamOperatorType.SaveGraphicsState:
				{
					currentSyncObject.AnalyzeSaveGraphicsStateOperator();
					break;
				}

				case PdfContentStreamOperatorType.RestoreGraphicsState:
				{
					currentSyncObject.AnalyzeRestoreGraphicsStateOperator();
					break;
				}

				case PdfContentStreamOperatorType.MoveStartNextTextLine:
				{
					currentSyncObject.AnalyzeMoveStartNextTextLineOperator();
					break;
				}

				// Every path-painting and clipping case follows the same steps: take the first
				// selected object as a path, then clear the list so the next operator cannot pick
				// up a stale entry. A non-path entry becomes null through the as cast.
				case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
				{
					if (firstWrapper != null)
					{
						pathVisualObject = firstWrapper.DetachSelection[0] as PdfPathVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeCloseFillNonZeroStrokeOperator(pathVisualObject);
					break;
				}

				case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
				{
					if (firstWrapper != null)
					{
						pathVisualObject = firstWrapper.DetachSelection[0] as PdfPathVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeCloseFillEvenOddStrokeOperator(pathVisualObject);
					break;
				}

				case PdfContentStreamOperatorType.FillOddEven:
				{
					if (firstWrapper != null)
					{
						pathVisualObject = firstWrapper.DetachSelection[0] as PdfPathVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeFillOddEvenOperator(pathVisualObject);
					break;
				}

				case PdfContentStreamOperatorType.FillNonZeroStroke:
				{
					if (firstWrapper != null)
					{
						pathVisualObject = firstWrapper.DetachSelection[0] as PdfPathVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeFillNonZeroStrokeOperator(pathVisualObject);
					break;
				}

				case PdfContentStreamOperatorType.FillEvenOddStroke:
				{
					if (firstWrapper != null)
					{
						pathVisualObject = firstWrapper.DetachSelection[0] as PdfPathVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeFillEvenOddStrokeOperator(pathVisualObject);
					break;
				}

				case PdfContentStreamOperatorType.FillNonZero:
				{
					if (firstWrapper != null)
					{
						pathVisualObject = firstWrapper.DetachSelection[0] as PdfPathVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeFillNonZeroOperator(pathVisualObject);
					break;
				}

				case PdfContentStreamOperatorType.FillNonZero2:
				{
					if (firstWrapper != null)
					{
						pathVisualObject = firstWrapper.DetachSelection[0] as PdfPathVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeFillNonZero2Operator(pathVisualObject);
					break;
				}

				case PdfContentStreamOperatorType.Stroke:
				{
					if (firstWrapper != null)
					{
						pathVisualObject = firstWrapper.DetachSelection[0] as PdfPathVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeStrokeOperator(pathVisualObject);
					break;
				}

				case PdfContentStreamOperatorType.CloseStroke:
				{
					if (firstWrapper != null)
					{
						pathVisualObject = firstWrapper.DetachSelection[0] as PdfPathVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeCloseStrokeOperator(pathVisualObject);
					break;
				}

				case PdfContentStreamOperatorType.EndPath:
				{
					if (firstWrapper != null)
					{
						pathVisualObject = firstWrapper.DetachSelection[0] as PdfPathVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeEndPathOperator(pathVisualObject);
					break;
				}

				// Clipping operators take the same path object as the painting operators, since
				// firstWrapper produces a selection for them as well.
				case PdfContentStreamOperatorType.SetClipNonZero:
				{
					if (firstWrapper != null)
					{
						pathVisualObject = firstWrapper.DetachSelection[0] as PdfPathVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeSetClipNonZeroOperator(pathVisualObject);
					break;
				}

				case PdfContentStreamOperatorType.SetClipEvenOdd:
				{
					if (firstWrapper != null)
					{
						pathVisualObject = firstWrapper.DetachSelection[0] as PdfPathVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeSetClipEvenOddOperator(pathVisualObject);
					break;
				}

				// Six matrix values a through f sit at slots 1 to 6, because slot 0 is the operand
				// count, not a value.
				case PdfContentStreamOperatorType.ConcatenateMatrix:
				{
					currentSyncObject.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				}

				case PdfContentStreamOperatorType.SetGrayFill:
				{
					// A single gray level is read from slot 1; the count in slot 0 is not checked
					// here, so the parser is relied on to supply it.
					currentSyncObject.AnalyzeSetGrayFillOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetGrayStroke:
				{
					currentSyncObject.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetRgbStroke:
				{
					currentSyncObject.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				}

				case PdfContentStreamOperatorType.SetCmykFill:
				{
					currentSyncObject.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				}

				case PdfContentStreamOperatorType.SetCmykStroke:
				{
					currentSyncObject.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				}

				case PdfContentStreamOperatorType.SetMiterLimit:
				{
					currentSyncObject.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetFlatnessTolerance:
				{
					currentSyncObject.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetLineJoin:
				{
					// The cast truncates toward zero, so a line join written as 1.7 reaches the
					// analysis as 1.
					currentSyncObject.AnalyzeSetLineJoinOperator((Int32)doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetLineCap:
				{
					currentSyncObject.AnalyzeSetLineCapOperator((Int32)doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetLineWidth:
				{
					currentSyncObject.AnalyzeSetLineWidthOperator(doubleOperands[1]);
					break;
				}

				// The dash array is the first object operand and the phase is the first numeric
				// operand. A missing or non-array object operand yields a null dash array rather
				// than an empty one.
				case PdfContentStreamOperatorType.SetLineDashPattern:
				{
					PdfCosArray array = null;

					if (objectOperands.Count > 0)
					{
						array = objectOperands[0] as PdfCosArray;
					}

					// SelectDialog turns the COS array into the Double array passed on as the dash
					// lengths.
					Double[] dashArray = (array != null) ? array.SelectDialog() : null;

					currentSyncObject.AnalyzeSetLineDashPatternOperator(dashArray, doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.MoveTo:
				{
					currentSyncObject.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				}

				case PdfContentStreamOperatorType.LineTo:
				{
					currentSyncObject.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				}

				case PdfContentStreamOperatorType.CCurveTo:
				{
					currentSyncObject.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				}

				case PdfContentStreamOperatorType.YCurveTo:
				{
					currentSyncObject.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				}

				case PdfContentStreamOperatorType.VCurveTo:
				{
					currentSyncObject.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				}

				// Colour operators take a variable number of components, so the count in slot 0
				// sizes the copy. For example, {3, 0.2, 0.4, 0.6} produces {0.2, 0.4, 0.6}.
				case PdfContentStreamOperatorType.SetStrokeColor:
				{
					Double[] colorOperands = new Double[GetOperandCount(doubleOperands)];
					Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);

					currentSyncObject.AnalyzeSetStrokeColorOperator(colorOperands);
					break;
				}

				case PdfContentStreamOperatorType.SetFillColor:
				{
					Double[] colorOperands = new Double[GetOperandCount(doubleOperands)];
					Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
					currentSyncObject.AnalyzeSetFillColorOperator(colorOperands);
					break;
				}

				// With a pattern colour space there may be no numeric components at all. A count
				// of zero leaves colorOperands null, which is not the same as an empty array, and
				// the analysis sees only the pattern name.
				case PdfContentStreamOperatorType.SetFillColorN:
				{
					Double[] colorOperands = null;

					if (doubleOperands[0] > 0)
					{
						colorOperands = new Double[GetOperandCount(doubleOperands)];
						Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
					}

					PdfCosName patternResourceName = null;
					PdfCosDictionary patternResource = null;

					if (objectOperands.Count > 0)
					{
						// The pattern name is looked up in the resources of the current container.
						// An unknown name gives a null dictionary, so no recursive extraction is
						// done.
						patternResourceName = objectOperands[0] as PdfCosName;
						patternResource = (this.context as PdfContentStreamContainer).GetPatternResource(patternResourceName);
					}

					// The operator itself is analysed before the pattern's own content, so the
					// analysis records the colour change first.
					currentSyncObject.AnalyzeSetFillColorNOperator(colorOperands, patternResourceName);

					if (patternResource != null)
					{
						// The ancestors set is passed through unchanged so the analysis of nested
						// pattern content gets the same chain of dictionaries as this stream.
						currentSyncObject.ExtractWindow(patternResource, ancestors);
					}

					break;
				}

				// Same unpacking as SetFillColorN, for the stroking colour.
				case PdfContentStreamOperatorType.SetStrokeColorN:
				{
					Double[] colorOperands = null;

					if (doubleOperands[0] > 0)
					{
						colorOperands = new Double[GetOperandCount(doubleOperands)];
						Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
					}

					PdfCosName patternResourceName = null;
					PdfCosDictionary patternResource = null;

					if (objectOperands.Count > 0)
					{
						patternResourceName = objectOperands[0] as PdfCosName;
						patternResource = (this.context as PdfContentStreamContainer).GetPatternResource(patternResourceName);
					}

					currentSyncObject.AnalyzeSetStrokeColorNOperator(colorOperands, patternResourceName);

					if (patternResource != null)
					{
						currentSyncObject.ExtractWindow(patternResource, ancestors);
					}

					break;
				}

				case PdfContentStreamOperatorType.SetGraphicsState:
				{
					PdfCosName resourceName = null;
					PdfCosDictionaryContainer resource = null;

					if (objectOperands.Count > 0)
					{
						resourceName = objectOperands[0] as PdfCosName;
						// The graphics-state resource is kept only if it is a dictionary
						// container; anything else reaches the analysis as null along with the
						// name.
						resource = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName) as PdfCosDictionaryContainer;
					}

					currentSyncObject.AnalyzeSetGraphicsStateOperator(resourceName, resource);

					break;
				}

				case PdfContentStreamOperatorType.SetShading:
				{
					PdfCosName resourceName = null;
					PdfCosDictionary resource = null;

					if (objectOperands.Count > 0)
					{
						resourceName = objectOperands[0] as PdfCosName;
						// A shading name that is not in the resources gives a null dictionary, and
						// the name is still reported.
						resource = (this.context as PdfContentStreamContainer).GetShadingResource(resourceName);
					}

					currentSyncObject.AnalyzeSetShadingOperator(resourceName, resource);

					break;
				}

				case PdfContentStreamOperatorType.SetRenderingIntent:
				{
					PdfCosName name = null;

					if (objectOperands.Count > 0)
					{
						name = objectOperands[0] as PdfCosName;
					}

					currentSyncObject.AnalyzeSetRenderingIntentOperator(name);
					break;
				}

				// The property list is the optional second object operand, passed only when it is
				// a dictionary. A named property-list reference, which is not a dictionary,
				// therefore arrives as null.
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
				{
					PdfCosName name = null;

					if (objectOperands.Count > 0)
					{
						name = objectOperands[0] as PdfCosName;
					}

					currentSyncObject.AnalyzeBeginMarkedContentPropertyListOperator(name, (objectOperands.Count > 1) ? objectOperands[1] as PdfCosDictionary : null);

					break;
				}

				case PdfContentStreamOperatorType.BeginMarkedContent:
				{
					PdfCosName name = null;

					if (objectOperands.Count > 0)
					{
						name = objectOperands[0] as PdfCosName;
					}

					currentSyncObject.AnalyzeBeginMarkedContentOperator(name);

					break;
				}

				case PdfContentStreamOperatorType.EndMarkedContent:
				{
					currentSyncObject.AnalyzeEndMarkedContentOperator();
					break;
				}

				case PdfContentStreamOperatorType.SetType3GlyphWidth:
				{
					currentSyncObject.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					break;
				}

				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
				{
					currentSyncObject.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				}

				case PdfContentStreamOperatorType.SetRgbFill:
				{
					currentSyncObject.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				}

				case PdfContentStreamOperatorType.Rectangle:
				{
					currentSyncObject.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				}

				// If the name is not found among the colour-space resources, the name itself is
				// handed to CreateFromCosColorSpace. This is how device colour spaces, which PDF
				// names directly without a resource entry, are resolved.
				case PdfContentStreamOperatorType.SetFillColorSpace:
				{
					PdfCosName resourceName = null;
					PdfCosObject resource = null;

					if (objectOperands.Count > 0)
					{
						resourceName = objectOperands[0] as PdfCosName;
						resource = (this.context as PdfContentStreamContainer).GetColorSpaceResource(resourceName);

						if (resource == null)
						{
							resource = resourceName;
						}
					}

					// With no object operand at all, both name and resource stay null and
					// CreateFromCosColorSpace receives null.
					currentSyncObject.AnalyzeSetFillColorSpaceOperator(resourceName, PdfColorSpace.CreateFromCosColorSpace(resource));

					break;
				}

				// Same resolution as the fill case, for the stroking colour space.
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
				{
					PdfCosName resourceName = null;
					PdfCosObject resource = null;

					if (objectOperands.Count > 0)
					{
						resourceName = objectOperands[0] as PdfCosName;
						resource = (this.context as PdfContentStreamContainer).GetColorSpaceResource(resourceName);

						if (resource == null)
						{
							resource = resourceName;
						}
					}

					currentSyncObject.AnalyzeSetStrokeColorSpaceOperator(resourceName, PdfColorSpace.CreateFromCosColorSpace(resource));

					break;
				}

				case PdfContentStreamOperatorType.SetCharacterSpacing:
				{
					currentSyncObject.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetWordSpacing:
				{
					currentSyncObject.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
				{
					currentSyncObject.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetTextRise:
				{
					currentSyncObject.AnalyzeSetTextRiseOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetTextLeading:
				{
					currentSyncObject.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetTextRendering:
				{
					// Text rendering mode is truncated to an integer the same way line join and
					// cap are.
					currentSyncObject.AnalyzeSetTextRenderingOperator((Int32)doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.MoveTextPosition:
				{
					currentSyncObject.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
					break;
				}

				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
				{
					currentSyncObject.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
					break;
				}

				case PdfContentStreamOperatorType.SetTextMatrix:
				{
					currentSyncObject.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				}

				case PdfContentStreamOperatorType.SetTextFontAndSize:
				{
					PdfCosName resourceName = null;
					PdfCosDictionary resource = null;

					if (objectOperands.Count > 0)
					{
						resourceName = objectOperands[0] as PdfCosName;
						resource = (this.context as PdfContentStreamContainer).GetFontResource(resourceName);
					}

					// The size defaults to 0 when the numeric count in slot 0 is zero, so a font
					// operator missing its size still reaches the analysis.
					Double pointSize = 0;

					if (doubleOperands[0] > 0)
					{
						pointSize = doubleOperands[1];
					}

					currentSyncObject.AnalyzeSetTextFontAndSizeOperator(resourceName, pointSize, resource);

					break;
				}

				// The text-showing cases take the visual object from firstWrapper as text, not as
				// a path, and clear the list the same way. ShowText2 expects an array operand, the
				// others a string.
				case PdfContentStreamOperatorType.ShowText:
				{
					PdfCosString showTextValue = null;

					if (objectOperands.Count > 0)
					{
						showTextValue = objectOperands[0] as PdfCosString;
					}

					if (firstWrapper != null)
					{
						textVisualObject = firstWrapper.DetachSelection[0] as PdfTextVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeShowTextOperator(showTextValue, textVisualObject);

					break;
				}

				case PdfContentStreamOperatorType.ShowText2:
				{
					PdfCosArray showTextValue = null;

					if (objectOperands.Count > 0)
					{
						showTextValue = objectOperands[0] as PdfCosArray;
					}

					if (firstWrapper != null)
					{
						textVisualObject = firstWrapper.DetachSelection[0] as PdfTextVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeShowText2Operator(showTextValue, textVisualObject);

					break;
				}

				case PdfContentStreamOperatorType.ShowText3:
				{
					PdfCosString showTextValue = null;

					if (objectOperands.Count > 0)
					{
						showTextValue = objectOperands[0] as PdfCosString;
					}

					if (firstWrapper != null)
					{
						textVisualObject = firstWrapper.DetachSelection[0] as PdfTextVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					currentSyncObject.AnalyzeShowText3Operator(showTextValue, textVisualObject);

					break;
				}

				case PdfContentStreamOperatorType.ShowText4:
				{
					PdfCosString showTextValue = null;

					if (objectOperands.Count > 0)
					{
						showTextValue = objectOperands[0] as PdfCosString;
					}

					if (firstWrapper != null)
					{
						textVisualObject = firstWrapper.DetachSelection[0] as PdfTextVisualObject;
						firstWrapper.DetachSelection.Clear();
					}

					// This form carries word and character spacing in slots 1 and 2 ahead of the
					// string, and both reach the analysis as well.
					currentSyncObject.AnalyzeShowText4Operator(showTextValue, doubleOperands[1], doubleOperands[2], textVisualObject);

					break;
				}

				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
				{
					PdfCosName name = null;

					if (objectOperands.Count > 0)
					{
						name = objectOperands[0] as PdfCosName;
					}

					currentSyncObject.AnalyzeDefineMarkedContentPropertyListOperator(name, (objectOperands.Count > 1) ? objectOperands[1] as PdfCosDictionary : null);

					break;
				}

				case PdfContentStreamOperatorType.DefineMarkedContent:
				{
					PdfCosName name = null;

					if (objectOperands.Count > 0)
					{
						name = objectOperands[0] as PdfCosName;
					}

					currentSyncObject.AnalyzeDefineMarkedContentOperator(name);

					break;
				}

				// Inline images take one of two paths. With firstWrapper, the image it decoded
				// supplies the COS stream. Without it, the inline image dictionary is read and
				// decoded here.
				case PdfContentStreamOperatorType.BeginImage:
				{
					if (this.firstWrapper != null)
					{
						imageVisualObject = this.firstWrapper.DetachSelection[0] as PdfImageVisualObject;
						this.firstWrapper.DetachSelection.Clear();

						// The image's own stream is passed as the analysed object together with
						// its visual object, so the analysis sees the same data firstWrapper
						// rendered.
						this.currentSyncObject.AnalyzeBeginImageOperator(imageVisualObject.Image.CosStream, imageVisualObject);
					}
					else
					{
						// The inline image dictionary is read from the shared work buffer starting
						// at offset 0.
						PdfCosDictionary imageDictionary = lastManager.ConnectActivity(workBuffer, 0L, 0);
						PdfCosObject imageDictionaryColorSpace = imageDictionary[PdfNames.CS];
						// HandleInlineImage decodes the image against the current container's
						// resources; its stream length sizes the byte copy that follows.
						PdfVisualImage inlineImage = HandleInlineImage(this.context as PdfContentStreamContainer, imageDictionary, true, null);
						PdfCosObject imageDataColorSpace = imageDictionary[PdfNames.ColorSpace];
						Byte[] imageBytes = new Byte[inlineImage.ImageStream.Length];
						MemoryStream memoryStream = new MemoryStream(imageBytes);
						inlineImage.ImageStream.WriteTo(memoryStream);

						// For image masks every byte of the copy is bit-inverted, so 0x0F becomes
						// 0xF0.
						if (inlineImage.IsImageMask == true)
						{
							for (Int32 i = 0; i < imageBytes.Length; i++)
							{
								imageBytes[i] = (Byte)~imageBytes[i];
							}
						}

						// The Filter entry is removed from the dictionary before it is analysed,
						// so the analysis receives the dictionary without a filter.
						imageDictionary[PdfNames.Filter] = null;

						this.currentSyncObject.AnalyzeBeginImageOperator(imageDictionary, null);
					}

					break;
				}

				// The XObject name is resolved to a stream in the current container. A missing
				// name or a non-stream resource ends up in the final else branch.
				case PdfContentStreamOperatorType.DisplayXObject:
				{
					PdfCosName name = (objectOperands.Count > 0) ? objectOperands[0] as PdfCosName : null;
					PdfCosStream resource = (this.context as PdfContentStreamContainer).GetXObjectResource(name) as PdfCosStream;

					if (resource != null)
					{
						// The subtype entry is read with a key from FileCollection and compared by
						// reference against a second FileCollection name. Only a match takes the
						// image branch.
						PdfCosName subType = resource.AddDomain(FileCollection.DetachQueue(439), null);

						if (subType == FileCollection.DetachQueue(12840))
						{
							if (firstWrapper != null)
							{
								// Only the image branch takes a visual object from firstWrapper;
								// forms do not remove anything from its selection list.
								imageVisualObject = firstWrapper.DetachSelection[0] as PdfImageVisualObject;
								firstWrapper.DetachSelection.Clear();
							}

							this.currentSyncObject.AnalyzeDisplayImageXObjectOperator(name, resource, imageVisualObject);
						}
						else
						{
							// A form XObject is reported first and then its own content is
							// processed through DetachQueue with the shared ancestors set, so
							// operators inside the form are analysed after the reference to it.
							this.currentSyncObject.AnalyzeDisplayFormXObjectOperator(name, resource);

							this.currentSyncObject.DetachQueue(resource, ancestors);
						}
					}
					else
					{
						// An unresolved XObject is still reported through the image call, with a
						// null resource and a null visual object.
						this.currentSyncObject.AnalyzeDisplayImageXObjectOperator(name, resource, imageVisualObject);
					}

					break;
				}
			}
		}
		/// <summary>
		/// Returns how many values follow the count in slot 0, clamped to what the array actually
		/// holds so Array.Copy from slot 1 stays in range.
		/// </summary>
		private static Int32 GetOperandCount(Double[] doubleOperands)
		{
			// The count is stored as a Double and truncated here.
			Int32 count = (Int32)doubleOperands[0];

			if (count < 0)
			{
				return 0;
			}

			// The stated count is capped by the real length minus the count slot. For {5, 0.1,
			// 0.2}, Math.Min(5, 2) gives 2; a negative count returned 0 above.
			return Math.Min(count, doubleOperands.Length - 1);
		}

		/// <summary>
		/// Receives every analysis call made by this parser; set once in the constructor and never
		/// replaced.
		/// </summary>
		private PdfPageContentAnalysis currentSyncObject;
		/// <summary>
		/// Null unless extended operator information was enabled. When set, its DetachSelection
		/// list is read at index 0 and then cleared by every case that needs a visual object.
		/// </summary>
		private GroupAttribute firstWrapper;
	}
}
