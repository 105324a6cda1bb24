/*
 * Walks a PDF content stream and reports each recognized operator to a PdfPageContentAnalysis,
 * turning raw operands into typed arguments first. The base parser calls HandleOperator once per
 * operator. Numeric operands arrive in a double array whose slot 0 holds their count, with the
 * values starting at slot 1. Object operands arrive in a list. Operand names are resolved against
 * the resources of the container held in context: fonts, color spaces, patterns, shadings,
 * graphics states and XObjects. When the analysis asks for extended operator information, a second
 * parser built in the constructor sees each operator first and builds its visual object, which
 * TakeVisualObject then passes to the matching Analyze call; otherwise those arguments are null
 * and inline images are read here.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Content.Analyzers;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.Android
{
	internal class ContentAnalysisParser : PdfContentParser
	{
		// builds the visual objects produced by each operator when extended information is requested
		private ToolbarEventArgs visualObjectsParser;
		/// <summary>
		/// Receives every analysis call; set once in the constructor and never null afterwards.
		/// </summary>
		private PdfPageContentAnalysis contentAnalysis;

		/// <summary>
		/// The base parser gets the same container and bytes as the optional visual-object parser,
		/// so both walk the same operator sequence in step.
		/// </summary>
		internal ContentAnalysisParser(PdfContentStreamContainer container, PdfPageContentAnalysis analysis, byte[] contentData) : base(container, contentData)
		{
			contentAnalysis = analysis;
			// When extended information is off, visualObjectsParser stays null, every
			// TakeVisualObject call yields null, and HandleBeginImage reads inline images itself.
			if (analysis.EnableExtendedOperatorInformation)
			{
				// The serializer is installed as Context here, before any operator can reach the
				// builder, so it is in place for the first HandleOperator call.
				visualObjectsParser = new ToolbarEventArgs(container, -1, contentData);
				CommandSerializer serializer = new CommandSerializer(null);
				serializer.AddAspect = container.ContentStreamContainer;
				serializer.ResolveImage = false;
				serializer.BatchBuildSelection = true;
				visualObjectsParser.Context = serializer;
			}
		}

		/// <summary>
		/// Numeric operands are read from index 1 upward because index 0 holds their count; for
		/// example, a ConcatenateMatrix call with six values reads slots 1 through 6.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The builder must handle the operator before the switch below, so that
			// TakeVisualObject in this same call finds the visual object for this operator rather
			// than for the previous one.
			if (visualObjectsParser != null)
			{
				visualObjectsParser.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}

			// Shared by the resource-lookup cases; each one recasts the inherited context before
			// using it.
			PdfContentStreamContainer container;
			switch (operatorType)
			{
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
				case PdfContentStreamOperatorType.EndMarkedContent:
					contentAnalysis.AnalyzeEndMarkedContentOperator();
					break;

				case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
					// Path-painting and clipping operators all pass the path visual object, which
					// is null when extended information is off.
					contentAnalysis.AnalyzeCloseFillNonZeroStrokeOperator(TakeVisualObject<PdfPathVisualObject>());
					break;
				case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
					contentAnalysis.AnalyzeCloseFillEvenOddStrokeOperator(TakeVisualObject<PdfPathVisualObject>());
					break;
				case PdfContentStreamOperatorType.FillNonZeroStroke:
					contentAnalysis.AnalyzeFillNonZeroStrokeOperator(TakeVisualObject<PdfPathVisualObject>());
					break;
				case PdfContentStreamOperatorType.FillEvenOddStroke:
					contentAnalysis.AnalyzeFillEvenOddStrokeOperator(TakeVisualObject<PdfPathVisualObject>());
					break;
				case PdfContentStreamOperatorType.FillNonZero:
					contentAnalysis.AnalyzeFillNonZeroOperator(TakeVisualObject<PdfPathVisualObject>());
					break;
				case PdfContentStreamOperatorType.FillNonZero2:
					contentAnalysis.AnalyzeFillNonZero2Operator(TakeVisualObject<PdfPathVisualObject>());
					break;
				case PdfContentStreamOperatorType.FillOddEven:
					contentAnalysis.AnalyzeFillOddEvenOperator(TakeVisualObject<PdfPathVisualObject>());
					break;
				case PdfContentStreamOperatorType.Stroke:
					contentAnalysis.AnalyzeStrokeOperator(TakeVisualObject<PdfPathVisualObject>());
					break;
				case PdfContentStreamOperatorType.CloseStroke:
					contentAnalysis.AnalyzeCloseStrokeOperator(TakeVisualObject<PdfPathVisualObject>());
					break;
				case PdfContentStreamOperatorType.EndPath:
					contentAnalysis.AnalyzeEndPathOperator(TakeVisualObject<PdfPathVisualObject>());
					break;
				case PdfContentStreamOperatorType.SetClipNonZero:
					contentAnalysis.AnalyzeSetClipNonZeroOperator(TakeVisualObject<PdfPathVisualObject>());
					break;
				case PdfContentStreamOperatorType.SetClipEvenOdd:
					contentAnalysis.AnalyzeSetClipEvenOddOperator(TakeVisualObject<PdfPathVisualObject>());
					break;

				case PdfContentStreamOperatorType.ConcatenateMatrix:
					// The six values are the matrix operands in stream order, read from slots 1 to
					// 6.
					contentAnalysis.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					contentAnalysis.AnalyzeSetGrayFillOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					contentAnalysis.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					contentAnalysis.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					contentAnalysis.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					contentAnalysis.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					contentAnalysis.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					contentAnalysis.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					contentAnalysis.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					// The cast truncates toward zero, so a stray operand of 1.7 becomes join style
					// 1.
					contentAnalysis.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					contentAnalysis.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					contentAnalysis.AnalyzeSetLineWidthOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineDashPattern:
				{
					// The dash array is the first object operand, and the phase is the single
					// numeric operand; a missing or non-array operand gives a null pattern.
					PdfCosArray dashArray = FirstOperand<PdfCosArray>(objectOperands);
					double[] dashPattern = dashArray != null ? dashArray.HideFile() : null;
					contentAnalysis.AnalyzeSetLineDashPatternOperator(dashPattern, doubleOperands[1]);
					break;
				}
				case PdfContentStreamOperatorType.MoveTo:
					contentAnalysis.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.LineTo:
					contentAnalysis.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.CCurveTo:
					contentAnalysis.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					contentAnalysis.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					contentAnalysis.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.Rectangle:
					contentAnalysis.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidth:
					contentAnalysis.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
					contentAnalysis.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;

				case PdfContentStreamOperatorType.SetFillColor:
					// The component count follows operand slot 0, so a color with no numeric
					// operands still yields an empty array here, not null.
					contentAnalysis.AnalyzeSetFillColorOperator(CopyColorComponents(doubleOperands));
					break;
				case PdfContentStreamOperatorType.SetStrokeColor:
					contentAnalysis.AnalyzeSetStrokeColorOperator(CopyColorComponents(doubleOperands));
					break;
				case PdfContentStreamOperatorType.SetFillColorN:
				{
					// Unlike SetFillColor, a zero count gives null components, which lets the
					// analysis tell a pattern that has only a name from a color with values.
					double[] components = doubleOperands[0] > 0d ? CopyColorComponents(doubleOperands) : null;
					PdfCosName patternName = null;
					PdfCosDictionary pattern = null;
					if (objectOperands.Count > 0)
					{
						patternName = objectOperands[0] as PdfCosName;
						// Only the first object operand is used, and only if it is a name; any
						// other type leaves patternName null before the lookup.
						container = context as PdfContentStreamContainer;
						pattern = container.GetPatternResource(patternName);
					}
					// The color operator is analyzed before UpdateWindow, and UpdateWindow runs
					// only when the pattern name resolved to a resource dictionary.
					contentAnalysis.AnalyzeSetFillColorNOperator(components, patternName);
					if (pattern != null)
					{
						contentAnalysis.UpdateWindow(pattern, ancestors);
					}
					break;
				}
				case PdfContentStreamOperatorType.SetStrokeColorN:
				{
					double[] components = doubleOperands[0] > 0d ? CopyColorComponents(doubleOperands) : null;
					PdfCosName patternName = null;
					PdfCosDictionary pattern = null;
					if (objectOperands.Count > 0)
					{
						patternName = objectOperands[0] as PdfCosName;
						container = context as PdfContentStreamContainer;
						pattern = container.GetPatternResource(patternName);
					}
					contentAnalysis.AnalyzeSetStrokeColorNOperator(components, patternName);
					if (pattern != null)
					{
						contentAnalysis.UpdateWindow(pattern, ancestors);
					}
					break;
				}
				case PdfContentStreamOperatorType.SetFillColorSpace:
				{
					PdfCosName colorSpaceName = null;
					PdfCosObject colorSpace = null;
					if (objectOperands.Count > 0)
					{
						colorSpaceName = objectOperands[0] as PdfCosName;
						container = context as PdfContentStreamContainer;
						// If the name is not found in the container's resources, the name itself
						// is passed on as the color space. Device color spaces are named directly
						// in the stream and have no resource entry.
						colorSpace = container.GetColorSpaceResource(colorSpaceName);
						if (colorSpace == null)
						{
							colorSpace = colorSpaceName;
						}
					}
					contentAnalysis.AnalyzeSetFillColorSpaceOperator(colorSpaceName, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
					break;
				}
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
				{
					PdfCosName colorSpaceName = null;
					PdfCosObject colorSpace = null;
					if (objectOperands.Count > 0)
					{
						colorSpaceName = objectOperands[0] as PdfCosName;
						container = context as PdfContentStreamContainer;
						colorSpace = container.GetColorSpaceResource(colorSpaceName);
						if (colorSpace == null)
						{
							colorSpace = colorSpaceName;
						}
					}
					contentAnalysis.AnalyzeSetStrokeColorSpaceOperator(colorSpaceName, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
					break;
				}
				case PdfContentStreamOperatorType.SetGraphicsState:
				{
					PdfCosName stateName = null;
					PdfCosDictionary graphicsState = null;
					if (objectOperands.Count > 0)
					{
						stateName = objectOperands[0] as PdfCosName;
						container = context as PdfContentStreamContainer;
						// A resource that is not a PdfCosDictionaryContainer becomes null, so the
						// analysis receives the name with no state dictionary.
						graphicsState = container.GetGraphicsStateResource(stateName) as PdfCosDictionaryContainer;
					}
					contentAnalysis.AnalyzeSetGraphicsStateOperator(stateName, graphicsState);
					break;
				}
				case PdfContentStreamOperatorType.SetShading:
				{
					PdfCosName shadingName = null;
					PdfCosDictionary shading = null;
					if (objectOperands.Count > 0)
					{
						shadingName = objectOperands[0] as PdfCosName;
						container = context as PdfContentStreamContainer;
						// The shading dictionary is passed as found, including null when the name
						// has no resource.
						shading = container.GetShadingResource(shadingName);
					}
					contentAnalysis.AnalyzeSetShadingOperator(shadingName, shading);
					break;
				}
				case PdfContentStreamOperatorType.SetRenderingIntent:
					contentAnalysis.AnalyzeSetRenderingIntentOperator(FirstOperand<PdfCosName>(objectOperands));
					break;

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
					contentAnalysis.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize:
				{
					PdfCosName fontName = null;
					PdfCosDictionary font = null;
					if (objectOperands.Count > 0)
					{
						fontName = objectOperands[0] as PdfCosName;
						container = context as PdfContentStreamContainer;
						font = container.GetFontResource(fontName);
					}
					double fontSize = 0d;
					// Slot 0 is the count of numeric operands, so the size defaults to 0 when the
					// stream omits it, and slot 1 is never read.
					if (doubleOperands[0] > 0d)
					{
						fontSize = doubleOperands[1];
					}
					contentAnalysis.AnalyzeSetTextFontAndSizeOperator(fontName, fontSize, font);
					break;
				}
				case PdfContentStreamOperatorType.ShowText:
				{
					PdfCosString text = FirstOperand<PdfCosString>(objectOperands);
					// Every text-showing form passes the text visual object built for this
					// operator, or null without extended information.
					contentAnalysis.AnalyzeShowTextOperator(text, TakeVisualObject<PdfTextVisualObject>());
					break;
				}
				case PdfContentStreamOperatorType.ShowText2:
				{
					PdfCosArray textArray = FirstOperand<PdfCosArray>(objectOperands);
					contentAnalysis.AnalyzeShowText2Operator(textArray, TakeVisualObject<PdfTextVisualObject>());
					break;
				}
				case PdfContentStreamOperatorType.ShowText3:
				{
					PdfCosString text = FirstOperand<PdfCosString>(objectOperands);
					contentAnalysis.AnalyzeShowText3Operator(text, TakeVisualObject<PdfTextVisualObject>());
					break;
				}
				case PdfContentStreamOperatorType.ShowText4:
				{
					PdfCosString text = FirstOperand<PdfCosString>(objectOperands);
					// The two numeric operands, at slots 1 and 2, come before the string in the
					// stream and are passed through unchanged.
					contentAnalysis.AnalyzeShowText4Operator(text, doubleOperands[1], doubleOperands[2], TakeVisualObject<PdfTextVisualObject>());
					break;
				}

				case PdfContentStreamOperatorType.BeginMarkedContent:
					contentAnalysis.AnalyzeBeginMarkedContentOperator(FirstOperand<PdfCosName>(objectOperands));
					break;
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
				{
					PdfCosName tag = FirstOperand<PdfCosName>(objectOperands);
					// Only an inline dictionary is passed as properties; a second operand of any
					// other type, such as a resource name, gives null.
					PdfCosDictionary properties = objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null;
					contentAnalysis.AnalyzeBeginMarkedContentPropertyListOperator(tag, properties);
					break;
				}
				case PdfContentStreamOperatorType.DefineMarkedContent:
					contentAnalysis.AnalyzeDefineMarkedContentOperator(FirstOperand<PdfCosName>(objectOperands));
					break;
				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
				{
					PdfCosName tag = FirstOperand<PdfCosName>(objectOperands);
					PdfCosDictionary properties = objectOperands.Count > 1 ? objectOperands[1] as PdfCosDictionary : null;
					contentAnalysis.AnalyzeDefineMarkedContentPropertyListOperator(tag, properties);
					break;
				}

				case PdfContentStreamOperatorType.BeginImage:
					// Inline images are handled separately because their data follows the operator
					// inside the content stream.
					HandleBeginImage();
					break;
				case PdfContentStreamOperatorType.DisplayXObject:
					HandleDisplayXObject(objectOperands, ancestors);
					break;
			}
		}

		private void HandleBeginImage()
		{
			// With the builder active, the image and its stream come from the visual object.
			// Returning here skips the base reading path below, so the inline dictionary is not
			// read twice.
			if (visualObjectsParser != null)
			{
				PdfImageVisualObject imageObject = TakeVisualObject<PdfImageVisualObject>();
				contentAnalysis.AnalyzeBeginImageOperator(imageObject.Image.CosStream, imageObject);
				return;
			}

			// inline image: read its dictionary from the content stream
			PdfCosDictionary imageDictionary = reasonLength.Replace(workBuffer, 0L, 0);
			// HandleInlineImage consumes the image for the container before the dictionary is
			// reported.
			HandleInlineImage(context as PdfContentStreamContainer, imageDictionary, true, null);
			// The Filter entry is set to null before the dictionary reaches the analysis, which
			// receives no visual object in this path.
			imageDictionary[PdfNames.Filter] = (PdfCosObject)null;
			contentAnalysis.AnalyzeBeginImageOperator(imageDictionary, null);
		}

		/// <summary>
		/// XObjects are resolved by name and split into image and non-image cases by their subtype.
		/// </summary>
		private void HandleDisplayXObject(List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			PdfImageVisualObject imageObject = null;
			PdfCosName xObjectName = FirstOperand<PdfCosName>(objectOperands);
			PdfContentStreamContainer container = context as PdfContentStreamContainer;
			// A resource that is missing, or is not a stream, gives null and falls through to the
			// final call.
			PdfCosStream xObject = container.GetXObjectResource(xObjectName) as PdfCosStream;
			if (xObject != null)
			{
				// The subtype is read with a key from TemplateToken and compared with a second
				// token string; a match sends the XObject down the image path.
				string subtype = xObject.FreeAction(TemplateToken.ListMethod(439), null);
				if (subtype == TemplateToken.ListMethod(12840))
				{
					// Only the image branch takes a visual object from the builder's list.
					imageObject = TakeVisualObject<PdfImageVisualObject>();
					contentAnalysis.AnalyzeDisplayImageXObjectOperator(xObjectName, xObject, imageObject);
					return;
				}
				// Non-image XObjects are reported by name and stream first, then passed with the
				// ancestor set to a further analysis call.
				contentAnalysis.AnalyzeDisplayFormXObjectOperator(xObjectName, xObject);
				contentAnalysis.ListMethod(xObject, ancestors);
				return;
			}
			// An unresolved name is still reported, as an image display with a null stream and a
			// null visual object.
			contentAnalysis.AnalyzeDisplayImageXObjectOperator(xObjectName, xObject, imageObject);
		}

		// returns the visual object built for the current operator and clears the builder's list
		private T TakeVisualObject<T>() where T : class
		{
			if (visualObjectsParser == null)
			{
				return null;
			}
			// Uses the first entry the builder produced for this operator; if that entry is not of
			// type T, the as cast yields null.
			T visualObject = visualObjectsParser.RegisterDatabase[0] as T;
			// Clearing the list ensures that the next operator's object lands at index 0, and it
			// discards any extra objects built for this one.
			visualObjectsParser.RegisterDatabase.Clear();
			return visualObject;
		}

		/// <summary>
		/// Returns null both for an empty list and for a first operand of another type, so callers
		/// need no separate check.
		/// </summary>
		private static T FirstOperand<T>(List<PdfCosObject> objectOperands) where T : class
		{
			return objectOperands.Count > 0 ? objectOperands[0] as T : null;
		}

		// the first numeric operand holds the count of the color components that follow it
		private static double[] CopyColorComponents(double[] doubleOperands)
		{
			// Clamps the declared count to the range 0 to (array length − 1). For example, [3,
			// 0.1, 0.2, 0.3] gives 3 components. A declared count of 5 on the same array gives 3.
			// A negative count gives an empty array.
			int count = Math.Min(Math.Max((int)doubleOperands[0], 0), doubleOperands.Length - 1);
			double[] components = new double[count];
			// The copy starts at slot 1 because slot 0 is the count, not a component.
			Array.Copy(doubleOperands, 1, components, 0, components.Length);
			return components;
		}
	}
}
