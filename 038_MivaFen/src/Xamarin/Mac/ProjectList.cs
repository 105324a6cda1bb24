/*
 * Walks a content stream's operators through the base content parser and passes each one to a page
 * content analysis object, with its operands unpacked. Numeric operands arrive with their count at
 * index 0 and the values from index 1. Named operands are resolved against the resources of the
 * container held in the base class context. When the analysis asks for extended operator
 * information, a second parser sees every operator first and leaves a visual object in its
 * RemoveLine list. For painting, text and image operators, HandleOperator takes that first entry,
 * clears the list and hands the object to the analysis along with the operator.
 */
using System;
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Class that parses content stream and passes its operators to the page content analysis
	/// </summary>
	internal class ProjectList : PdfContentParser
	{
		/// <summary>
		/// Helper that builds visual objects for extended operator information
		/// </summary>
		private IconHelper extendedInfoHelper;
		/// <summary>
		/// Set once by the constructor; every case of HandleOperator reports its operator to this
		/// object.
		/// </summary>
		private Content.Analyzers.PdfPageContentAnalysis analysis;
		#region ctor
		/// <summary>
		/// Content parser constructor
		/// </summary>
		/// <param name="container">Content stream container to parse</param>
		/// <param name="pageAnalysis">Page content analysis receiving the operators</param>
		/// <param name="contentData">Content data</param>
		internal ProjectList(PdfContentStreamContainer container, Content.Analyzers.PdfPageContentAnalysis pageAnalysis, byte[] contentData) : base(container, contentData)
		{
			analysis = pageAnalysis;
			// The helper is created only when extended information is enabled. Otherwise
			// extendedInfoHelper stays null, and every visual object passed to the analysis below
			// is null.
			if (pageAnalysis.EnableExtendedOperatorInformation)
			{
				// The helper parses the same container and the same content bytes as this parser,
				// so both see the same operators in the same order.
				extendedInfoHelper = new IconHelper(container, -1, contentData);
				// The helper's context is tied to the container's ContentStreamContainer node, and
				// its two flags are set before the context is assigned to the helper.
				StreamEditor stream = new StreamEditor(null);
				stream.PublishTreeNode = container.ContentStreamContainer;
				stream.RegisterMethod = false;
				stream.DisableMethod = true;
				extendedInfoHelper.Context = stream;
			}
		}
		#endregion

		#region Operators
		#region HandleOperator
		/// <summary>
		/// Handles parser operator at current position of parsing stream
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// The helper must see the operator before the switch runs, because the cases below
			// read the visual object it has just placed at RemoveLine[0] for this same operator.
			if (extendedInfoHelper != null)
			{
				extendedInfoHelper.HandleOperator(operatorType, doubleOperands, objectOperands);
			}

			// These stay null unless the helper is present, so in the basic mode the analysis
			// receives null visual objects.
			PdfPathVisualObject pathVisualObject = null;
			PdfTextVisualObject textVisualObject = null;
			PdfImageVisualObject imageVisualObject = null;

			// In the numeric cases below, doubleOperands[0] holds the operand count and the values
			// start at index 1. For example, a Rectangle operator with x=10, y=20, width=100 and
			// height=50 arrives as {4, 10, 20, 100, 50}.
			switch (operatorType)
			{
				case PdfContentStreamOperatorType.BeginText:
					analysis.AnalyzeBeginTextOperator();
					break;
				case PdfContentStreamOperatorType.EndText:
					analysis.AnalyzeEndTextOperator();
					break;
				case PdfContentStreamOperatorType.BeginCompatibilitySection:
					analysis.AnalyzeBeginCompatibilitySectionOperator();
					break;
				case PdfContentStreamOperatorType.EndCompatibilitySection:
					analysis.AnalyzeEndCompatibilitySectionOperator();
					break;

				case PdfContentStreamOperatorType.CloseSubpath:
					analysis.AnalyzeCloseSubpathOperator();
					break;
				case PdfContentStreamOperatorType.SaveGraphicsState:
					analysis.AnalyzeSaveGraphicsStateOperator();
					break;
				case PdfContentStreamOperatorType.RestoreGraphicsState:
					analysis.AnalyzeRestoreGraphicsStateOperator();
					break;
				case PdfContentStreamOperatorType.MoveStartNextTextLine:
					analysis.AnalyzeMoveStartNextTextLineOperator();
					break;
				// Path painting cases take the path object the helper built for this operator,
				// then clear the list so the next operator starts from an empty RemoveLine. If the
				// first entry is not a PdfPathVisualObject, the cast yields null and null is
				// passed on.
				case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
					if (extendedInfoHelper != null)
					{
						pathVisualObject = extendedInfoHelper.RemoveLine[0] as PdfPathVisualObject;
						extendedInfoHelper.RemoveLine.Clear();
					}
					analysis.AnalyzeCloseFillNonZeroStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
					if (extendedInfoHelper != null)
					{
						pathVisualObject = extendedInfoHelper.RemoveLine[0] as PdfPathVisualObject;
						extendedInfoHelper.RemoveLine.Clear();
					}
					analysis.AnalyzeCloseFillEvenOddStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.FillNonZeroStroke:
					if (extendedInfoHelper != null)
					{
						pathVisualObject = extendedInfoHelper.RemoveLine[0] as PdfPathVisualObject;
						extendedInfoHelper.RemoveLine.Clear();
					}
					analysis.AnalyzeFillNonZeroStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.FillEvenOddStroke:
					if (extendedInfoHelper != null)
					{
						pathVisualObject = extendedInfoHelper.RemoveLine[0] as PdfPathVisualObject;
						extendedInfoHelper.RemoveLine.Clear();
					}
					analysis.AnalyzeFillEvenOddStrokeOperator(pathVisualObject);
					break;
				// Fill-only operators follow the same pattern as the combined fill-and-stroke
				// ones: consume the helper's path object, clear, then report.
				case PdfContentStreamOperatorType.FillNonZero:
					if (extendedInfoHelper != null)
					{
						pathVisualObject = extendedInfoHelper.RemoveLine[0] as PdfPathVisualObject;
						extendedInfoHelper.RemoveLine.Clear();
					}
					analysis.AnalyzeFillNonZeroOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.FillNonZero2:
					if (extendedInfoHelper != null)
					{
						pathVisualObject = extendedInfoHelper.RemoveLine[0] as PdfPathVisualObject;
						extendedInfoHelper.RemoveLine.Clear();
					}
					analysis.AnalyzeFillNonZero2Operator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.Stroke:
					if (extendedInfoHelper != null)
					{
						pathVisualObject = extendedInfoHelper.RemoveLine[0] as PdfPathVisualObject;
						extendedInfoHelper.RemoveLine.Clear();
					}
					analysis.AnalyzeStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.CloseStroke:
					if (extendedInfoHelper != null)
					{
						pathVisualObject = extendedInfoHelper.RemoveLine[0] as PdfPathVisualObject;
						extendedInfoHelper.RemoveLine.Clear();
					}
					analysis.AnalyzeCloseStrokeOperator(pathVisualObject);
					break;
				// Ending a path without painting still consumes the helper's path object, so no
				// stale entry is left in RemoveLine for the next operator.
				case PdfContentStreamOperatorType.EndPath:
					if (extendedInfoHelper != null)
					{
						pathVisualObject = extendedInfoHelper.RemoveLine[0] as PdfPathVisualObject;
						extendedInfoHelper.RemoveLine.Clear();
					}
					analysis.AnalyzeEndPathOperator(pathVisualObject);
					break;
				// Clipping operators receive the current path object the same way the painting
				// operators do.
				case PdfContentStreamOperatorType.SetClipNonZero:
					if (extendedInfoHelper != null)
					{
						pathVisualObject = extendedInfoHelper.RemoveLine[0] as PdfPathVisualObject;
						extendedInfoHelper.RemoveLine.Clear();
					}
					analysis.AnalyzeSetClipNonZeroOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.SetClipEvenOdd:
					if (extendedInfoHelper != null)
					{
						pathVisualObject = extendedInfoHelper.RemoveLine[0] as PdfPathVisualObject;
						extendedInfoHelper.RemoveLine.Clear();
					}
					analysis.AnalyzeSetClipEvenOddOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.EndMarkedContent:
					analysis.AnalyzeEndMarkedContentOperator();
					break;
				case PdfContentStreamOperatorType.ConcatenateMatrix:
					// The six matrix values a, b, c, d, e and f are read from indices 1 to 6,
					// after the count at index 0.
					analysis.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					analysis.AnalyzeSetGrayFillOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					analysis.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					analysis.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					analysis.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					analysis.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					analysis.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					analysis.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					analysis.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					// Line join and line cap are passed as integers, so any fractional operand is
					// truncated toward zero; for example, 1.7 becomes 1.
					analysis.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					analysis.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					analysis.AnalyzeSetLineWidthOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineDashPattern:
					{
						// The dash array is the first object operand, and the phase is the single
						// numeric operand. With no object operand, or one that is not an array, a
						// null dash array is passed along with the phase.
						PdfCosArray dashPhs = null;
						if (objectOperands.Count > 0)
						{
							dashPhs = objectOperands[0] as PdfCosArray;
						}
						double[] dash = dashPhs != null ? dashPhs.AttachIcon() : null;
						analysis.AnalyzeSetLineDashPatternOperator(dash, doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.MoveTo:
					analysis.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.LineTo:
					analysis.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.CCurveTo:
					analysis.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					analysis.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					analysis.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.Rectangle:
					analysis.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetStrokeColor:
					{
						// The component count comes from index 0. For example, {3, 0.2, 0.4, 0.6}
						// becomes a three-element array {0.2, 0.4, 0.6}.
						double[] colorComponents = new double[(int)doubleOperands[0]];
						Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
						analysis.AnalyzeSetStrokeColorOperator(colorComponents);
					}
					break;
				case PdfContentStreamOperatorType.SetFillColorSpace:
					{
						// The colour space is looked up by name in the container's resources. When
						// the lookup returns null, the name itself is handed to
						// CreateFromCosColorSpace. With no object operand, both name and colour
						// space stay null.
						PdfCosName name = null;
						PdfCosObject colorSpace = null;
						if (objectOperands.Count > 0)
						{
							name = objectOperands[0] as PdfCosName;
							colorSpace = (context as PdfContentStreamContainer).GetColorSpaceResource(name);
							if (colorSpace == null)
							{
								colorSpace = name;
							}
						}
						analysis.AnalyzeSetFillColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
					}
					break;
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
					{
						// Same resource lookup and name fallback as the fill colour space case,
						// applied to the stroke side.
						PdfCosName name = null;
						PdfCosObject colorSpace = null;
						if (objectOperands.Count > 0)
						{
							name = objectOperands[0] as PdfCosName;
							colorSpace = (context as PdfContentStreamContainer).GetColorSpaceResource(name);
							if (colorSpace == null)
							{
								colorSpace = name;
							}
						}
						analysis.AnalyzeSetStrokeColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
					}
					break;
				case PdfContentStreamOperatorType.SetCharacterSpacing:
					analysis.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetWordSpacing:
					analysis.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
					analysis.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRise:
					analysis.AnalyzeSetTextRiseOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextLeading:
					analysis.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRendering:
					analysis.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.MoveTextPosition:
					analysis.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					analysis.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetTextMatrix:
					analysis.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidth:
					analysis.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
					analysis.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize:
					{
						PdfCosName name = null;
						// The font dictionary is resolved by the name operand from the container's
						// resources.
						PdfCosDictionary font = null;
						if (objectOperands.Count > 0)
						{
							name = objectOperands[0] as PdfCosName;
							font = (context as PdfContentStreamContainer).GetFontResource(name);
						}

						// The size stays 0 when no numeric operand was parsed, since index 0 then
						// holds a count of 0 and index 1 is not read.
						double size = 0;
						if (doubleOperands[0] > 0)
						{
							size = doubleOperands[1];
						}

						analysis.AnalyzeSetTextFontAndSizeOperator(name, size, font);
					}
					break;
				case PdfContentStreamOperatorType.ShowText:
					{
						// Text showing cases take the helper's text object instead of a path
						// object. The string operand is null when it is absent or not a string.
						PdfCosString text = null;
						if (objectOperands.Count > 0)
						{
							text = objectOperands[0] as PdfCosString;
						}
						if (extendedInfoHelper != null)
						{
							textVisualObject = extendedInfoHelper.RemoveLine[0] as PdfTextVisualObject;
							extendedInfoHelper.RemoveLine.Clear();
						}
						analysis.AnalyzeShowTextOperator(text, textVisualObject);
					}
					break;
				case PdfContentStreamOperatorType.ShowText2:
					{
						// The first object operand is passed unchanged as the glyph array, or as
						// null when it is absent or not an array.
						PdfCosArray glyphArray = null;
						if (objectOperands.Count > 0)
						{
							glyphArray = objectOperands[0] as PdfCosArray;
						}
						if (extendedInfoHelper != null)
						{
							textVisualObject = extendedInfoHelper.RemoveLine[0] as PdfTextVisualObject;
							extendedInfoHelper.RemoveLine.Clear();
						}
						analysis.AnalyzeShowText2Operator(glyphArray, textVisualObject);
					}
					break;
				case PdfContentStreamOperatorType.ShowText3:
					{
						PdfCosString text = null;
						if (objectOperands.Count > 0)
						{
							text = objectOperands[0] as PdfCosString;
						}
						if (extendedInfoHelper != null)
						{
							textVisualObject = extendedInfoHelper.RemoveLine[0] as PdfTextVisualObject;
							extendedInfoHelper.RemoveLine.Clear();
						}
						analysis.AnalyzeShowText3Operator(text, textVisualObject);
					}
					break;
				case PdfContentStreamOperatorType.ShowText4:
					{
						PdfCosString text = null;
						if (objectOperands.Count > 0)
						{
							text = objectOperands[0] as PdfCosString;
						}
						if (extendedInfoHelper != null)
						{
							textVisualObject = extendedInfoHelper.RemoveLine[0] as PdfTextVisualObject;
							extendedInfoHelper.RemoveLine.Clear();
						}
						// This variant also carries two numeric operands, read from indices 1 and
						// 2, which are passed together with the string.
						analysis.AnalyzeShowText4Operator(text, doubleOperands[1], doubleOperands[2], textVisualObject);
					}
					break;
				// This fill variant consumes the helper's path object in the same way as the other
				// path painting cases.
				case PdfContentStreamOperatorType.FillOddEven:
					if (extendedInfoHelper != null)
					{
						pathVisualObject = extendedInfoHelper.RemoveLine[0] as PdfPathVisualObject;
						extendedInfoHelper.RemoveLine.Clear();
					}
					analysis.AnalyzeFillOddEvenOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
					{
						PdfCosName tag = null;
						if (objectOperands.Count > 0)
						{
							tag = objectOperands[0] as PdfCosName;
						}
						// The second object operand supplies the property dictionary; the cast
						// gives null if that operand is not a dictionary.
						analysis.AnalyzeDefineMarkedContentPropertyListOperator(tag, objectOperands[1] as PdfCosDictionary);
					}
					break;
				case PdfContentStreamOperatorType.DefineMarkedContent:
					{
						PdfCosName tag = null;
						if (objectOperands.Count > 0)
						{
							tag = objectOperands[0] as PdfCosName;
						}
						analysis.AnalyzeDefineMarkedContentOperator(tag);
					}
					break;
				case PdfContentStreamOperatorType.BeginImage:
					// With the helper, the inline image's stream and visual object come from the
					// object the helper built for this operator.
					if (extendedInfoHelper != null)
					{
						imageVisualObject = extendedInfoHelper.RemoveLine[0] as PdfImageVisualObject;
						extendedInfoHelper.RemoveLine.Clear();
						analysis.AnalyzeBeginImageOperator(imageVisualObject.Image.CosStream, imageVisualObject);
					}
					else
					{
						// Without the helper, the image dictionary is read directly from the
						// parser's work buffer and then decoded through HandleInlineImage.
						PdfCosDictionary dictionary = rootLog.FreeAssistant(workBuffer, 0L, 0);
						PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, dictionary, true, null);
						byte[] buffer = new byte[image.ImageStream.Length];

						System.IO.MemoryStream wrapMemoryStream = new System.IO.MemoryStream(buffer);
						image.ImageStream.WriteTo(wrapMemoryStream);
						if (image.IsImageMask)
						{
							for (int i = 0; i < buffer.Length; i++)
							{
								buffer[i] = (byte)~buffer[i];
							}
						}
						dictionary[PdfNames.Filter] = null;
						analysis.AnalyzeBeginImageOperator(dictionary, null);
					}
					break;
				case PdfContentStreamOperatorType.DisplayXObject:
					{
						// The XObject stream is resolved by name from the container's resources. A
						// missing resource, or one that is not a stream, yields null.
						PdfCosName name = objectOperands[0] as PdfCosName;
						PdfCosStream form = (context as PdfContentStreamContainer).GetXObjectResource(name) as PdfCosStream;

						if (form != null)
						{
							// The stream's entry is compared with a fixed value to tell an image
							// XObject from a form. Only the image branch consumes the helper's
							// visual object.
							if (form.HideForm(AddinEditor.InsertForm(439), null) == AddinEditor.InsertForm(12840))
							{
								if (extendedInfoHelper != null)
								{
									imageVisualObject = extendedInfoHelper.RemoveLine[0] as PdfImageVisualObject;
									extendedInfoHelper.RemoveLine.Clear();
								}

								analysis.AnalyzeDisplayImageXObjectOperator(name, form, imageVisualObject);
							}
							else
							{
								// A form is first reported to the analysis and only then passed to
								// InsertForm, in that order.
								analysis.AnalyzeDisplayFormXObjectOperator(name, form);
								analysis.InsertForm(form);
							}
						}
						else
						{
							// An unresolved XObject is still reported as an image, with a null
							// stream and a null visual object.
							analysis.AnalyzeDisplayImageXObjectOperator(name, form, imageVisualObject);
						}
					}
					break;
				case PdfContentStreamOperatorType.SetFillColor:
					{
						// The component count comes from index 0, exactly as in the stroke colour
						// case.
						double[] colorComponents = new double[(int)doubleOperands[0]];
						Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
						analysis.AnalyzeSetFillColorOperator(colorComponents);
					}
					break;
				case PdfContentStreamOperatorType.SetFillColorN:
					{
						// Components are copied only when at least one numeric operand is present.
						// An operator with only a name operand passes null components.
						double[] colorComponents = null;
						if (doubleOperands[0] > 0d)
						{
							colorComponents = new double[(int)doubleOperands[0]];
							Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
						}
						PdfCosName name = null;
						PdfCosDictionary pattern = null;
						if (objectOperands.Count > 0)
						{
							name = objectOperands[0] as PdfCosName;
							pattern = (context as PdfContentStreamContainer).GetPatternResource(name);
						}
						// The colour is reported first. Then the pattern dictionary, found under
						// the same name, is handed to LoadTextFile when the lookup succeeded.
						analysis.AnalyzeSetFillColorNOperator(colorComponents, name);
						if (pattern != null)
						{
							analysis.LoadTextFile(pattern);
						}
					}
					break;
				case PdfContentStreamOperatorType.SetStrokeColorN:
					{
						// Mirrors the fill case for the stroke side, including the pattern lookup
						// that runs after the colour is reported.
						double[] colorComponents = null;
						if (doubleOperands[0] > 0d)
						{
							colorComponents = new double[(int)doubleOperands[0]];
							Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
						}
						PdfCosName name = null;
						PdfCosDictionary pattern = null;
						if (objectOperands.Count > 0)
						{
							name = objectOperands[0] as PdfCosName;
							pattern = (context as PdfContentStreamContainer).GetPatternResource(name);
						}
						analysis.AnalyzeSetStrokeColorNOperator(colorComponents, name);
						if (pattern != null)
						{
							analysis.LoadTextFile(pattern);
						}
					}
					break;
				case PdfContentStreamOperatorType.SetGraphicsState:
					{
						PdfCosName name = null;
						// The resolved resource is kept only if it is a PdfCosDictionaryContainer.
						// Any other type, or a failed lookup, leaves the dictionary null.
						PdfCosDictionary extensionDictionary = null;
						if (objectOperands.Count > 0)
						{
							name = objectOperands[0] as PdfCosName;
							extensionDictionary = (context as PdfContentStreamContainer).GetGraphicsStateResource(name) as PdfCosDictionaryContainer;
						}
						analysis.AnalyzeSetGraphicsStateOperator(name, extensionDictionary);
					}
					break;
				case PdfContentStreamOperatorType.SetShading:
					{
						PdfCosName name = null;
						// The shading dictionary is resolved by name from the container's
						// resources, or stays null without a name operand.
						PdfCosDictionary shading = null;
						if (objectOperands.Count > 0)
						{
							name = objectOperands[0] as PdfCosName;
							shading = (context as PdfContentStreamContainer).GetShadingResource(name);
						}
						analysis.AnalyzeSetShadingOperator(name, shading);
					}
					break;
				case PdfContentStreamOperatorType.SetRenderingIntent:
					{
						// The intent name is passed as-is, or as null when the operand is absent
						// or not a name.
						PdfCosName intent = null;
						if (objectOperands.Count > 0)
						{
							intent = objectOperands[0] as PdfCosName;
						}
						analysis.AnalyzeSetRenderingIntentOperator(intent);
					}
					break;
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
					{
						PdfCosName tag = null;
						if (objectOperands.Count > 0)
						{
							tag = objectOperands[0] as PdfCosName;
						}
						// As in the definition case, the second object operand supplies the
						// property dictionary.
						analysis.AnalyzeBeginMarkedContentPropertyListOperator(tag, objectOperands[1] as PdfCosDictionary);
					}
					break;
				case PdfContentStreamOperatorType.BeginMarkedContent:
					{
						// Only the tag is passed here; this variant carries no property
						// dictionary.
						PdfCosName tag = null;
						if (objectOperands.Count > 0)
						{
							tag = objectOperands[0] as PdfCosName;
						}
						analysis.AnalyzeBeginMarkedContentOperator(tag);
					}
					break;
			}
		}
		#endregion
		#endregion
	}
}
