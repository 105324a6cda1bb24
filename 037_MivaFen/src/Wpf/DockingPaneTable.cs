/*
 * Feeds each content-stream operator that the base parser reports to a page-content analysis
 * object, turning raw operands into typed arguments along the way. When extended operator
 * information is enabled, a secondary ViewCollection parser gets every operator first. For
 * path-painting, text-showing and image operators, the visual object it built is taken from the
 * front of its EditDirectory list, which is then cleared before the object is passed on. Named
 * operands such as patterns, color spaces, fonts, graphics states, shadings and XObjects are
 * looked up through the context cast to PdfContentStreamContainer. Numeric operands arrive with
 * element 0 holding the count and the values starting at element 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Content.Analyzers;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Wpf
{
	internal class DockingPaneTable : PdfContentParser
	{
		/// <summary>
		/// Secondary parser that is fed the same operators as this one. It stays null unless the
		/// analysis asked for extended operator information, so every branch that reads its
		/// EditDirectory first checks it for null.
		/// </summary>
		private ViewCollection generatorPosition = null;

		/// <summary>
		/// Receives every Analyze call. It is set once in the constructor and never replaced.
		/// </summary>
		private PdfPageContentAnalysis idAvailable = null;

		/// <summary>
		/// timerID is dereferenced right away to read EnableExtendedOperatorInformation, so it must
		/// not be null.
		/// </summary>
		internal DockingPaneTable(PdfContentStreamContainer handlerHeader, PdfPageContentAnalysis timerID, byte[] uriMap) : base(handlerHeader, uriMap)
		{
			idAvailable = timerID;
			if (timerID.EnableExtendedOperatorInformation)
			{
				// The secondary parser is built over the same container and the same byte buffer
				// as this parser, so both walk the same content stream in step.
				generatorPosition = new ViewCollection(handlerHeader, -1, uriMap);
				// The AssemblyTable is set up with the container's ContentStreamContainer,
				// partition building off and context on. It is attached as the secondary parser's
				// Context before any operator is handled.
				AssemblyTable assemblyTable = new AssemblyTable(null);
				assemblyTable.SaveQueue = handlerHeader.ContentStreamContainer;
				assemblyTable.BuildPartition = false;
				assemblyTable.EnableContext = true;
				generatorPosition.Context = assemblyTable;
			}
		}

		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The secondary parser runs before the switch. So by the time a painting, text or
			// image case below runs, the visual object built for this same operator is already at
			// index 0 of EditDirectory.
			if (generatorPosition != null)
			{
				generatorPosition.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}
			switch (operatorType)
			{
			case PdfContentStreamOperatorType.BeginText:
				idAvailable.AnalyzeBeginTextOperator();
				break;
			case PdfContentStreamOperatorType.EndText:
				idAvailable.AnalyzeEndTextOperator();
				break;
			case PdfContentStreamOperatorType.BeginCompatibilitySection:
				idAvailable.AnalyzeBeginCompatibilitySectionOperator();
				break;
			case PdfContentStreamOperatorType.EndCompatibilitySection:
				idAvailable.AnalyzeEndCompatibilitySectionOperator();
				break;
			case PdfContentStreamOperatorType.EndMarkedContent:
				idAvailable.AnalyzeEndMarkedContentOperator();
				break;
			case PdfContentStreamOperatorType.CloseSubpath:
				idAvailable.AnalyzeCloseSubpathOperator();
				break;
			case PdfContentStreamOperatorType.SaveGraphicsState:
				idAvailable.AnalyzeSaveGraphicsStateOperator();
				break;
			case PdfContentStreamOperatorType.RestoreGraphicsState:
				idAvailable.AnalyzeRestoreGraphicsStateOperator();
				break;
			case PdfContentStreamOperatorType.MoveStartNextTextLine:
				idAvailable.AnalyzeMoveStartNextTextLineOperator();
				break;
			case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
			{
				// Every path-painting and clipping case follows this pattern. It reads element 0
				// as a PdfPathVisualObject, which is null if the element is some other type, and
				// then clears the list. Without the Clear, index 0 would keep returning the first
				// object ever built instead of the one for the current operator.
				PdfPathVisualObject pathObject = null;
				if (generatorPosition != null)
				{
					pathObject = (generatorPosition.EditDirectory[0] as PdfPathVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeCloseFillNonZeroStrokeOperator(pathObject);
				break;
			}
			case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
			{
				PdfPathVisualObject pathObject = null;
				if (generatorPosition != null)
				{
					pathObject = (generatorPosition.EditDirectory[0] as PdfPathVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeCloseFillEvenOddStrokeOperator(pathObject);
				break;
			}
			case PdfContentStreamOperatorType.FillNonZeroStroke:
			{
				PdfPathVisualObject pathObject = null;
				if (generatorPosition != null)
				{
					pathObject = (generatorPosition.EditDirectory[0] as PdfPathVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeFillNonZeroStrokeOperator(pathObject);
				break;
			}
			case PdfContentStreamOperatorType.FillEvenOddStroke:
			{
				PdfPathVisualObject pathObject = null;
				if (generatorPosition != null)
				{
					pathObject = (generatorPosition.EditDirectory[0] as PdfPathVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeFillEvenOddStrokeOperator(pathObject);
				break;
			}
			case PdfContentStreamOperatorType.FillNonZero:
			{
				PdfPathVisualObject pathObject = null;
				if (generatorPosition != null)
				{
					pathObject = (generatorPosition.EditDirectory[0] as PdfPathVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeFillNonZeroOperator(pathObject);
				break;
			}
			case PdfContentStreamOperatorType.FillNonZero2:
			{
				PdfPathVisualObject pathObject = null;
				if (generatorPosition != null)
				{
					pathObject = (generatorPosition.EditDirectory[0] as PdfPathVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeFillNonZero2Operator(pathObject);
				break;
			}
			case PdfContentStreamOperatorType.FillOddEven:
			{
				PdfPathVisualObject pathObject = null;
				if (generatorPosition != null)
				{
					pathObject = (generatorPosition.EditDirectory[0] as PdfPathVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeFillOddEvenOperator(pathObject);
				break;
			}
			case PdfContentStreamOperatorType.Stroke:
			{
				PdfPathVisualObject pathObject = null;
				if (generatorPosition != null)
				{
					pathObject = (generatorPosition.EditDirectory[0] as PdfPathVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeStrokeOperator(pathObject);
				break;
			}
			case PdfContentStreamOperatorType.CloseStroke:
			{
				PdfPathVisualObject pathObject = null;
				if (generatorPosition != null)
				{
					pathObject = (generatorPosition.EditDirectory[0] as PdfPathVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeCloseStrokeOperator(pathObject);
				break;
			}
			case PdfContentStreamOperatorType.EndPath:
			{
				PdfPathVisualObject pathObject = null;
				if (generatorPosition != null)
				{
					pathObject = (generatorPosition.EditDirectory[0] as PdfPathVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeEndPathOperator(pathObject);
				break;
			}
			case PdfContentStreamOperatorType.SetClipNonZero:
			{
				PdfPathVisualObject pathObject = null;
				if (generatorPosition != null)
				{
					pathObject = (generatorPosition.EditDirectory[0] as PdfPathVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeSetClipNonZeroOperator(pathObject);
				break;
			}
			case PdfContentStreamOperatorType.SetClipEvenOdd:
			{
				PdfPathVisualObject pathObject = null;
				if (generatorPosition != null)
				{
					pathObject = (generatorPosition.EditDirectory[0] as PdfPathVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeSetClipEvenOddOperator(pathObject);
				break;
			}
			// The six matrix entries a, b, c, d, e, f sit at indices 1 to 6, because index 0 holds
			// the operand count.
			case PdfContentStreamOperatorType.ConcatenateMatrix:
				idAvailable.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				break;
			case PdfContentStreamOperatorType.SetGrayFill:
				idAvailable.AnalyzeSetGrayFillOperator(doubleOperands[1]);
				break;
			case PdfContentStreamOperatorType.SetGrayStroke:
				idAvailable.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
				break;
			case PdfContentStreamOperatorType.SetRgbFill:
				idAvailable.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
				break;
			case PdfContentStreamOperatorType.SetRgbStroke:
				idAvailable.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
				break;
			case PdfContentStreamOperatorType.SetCmykFill:
				idAvailable.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				break;
			case PdfContentStreamOperatorType.SetCmykStroke:
				idAvailable.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				break;
			case PdfContentStreamOperatorType.SetMiterLimit:
				idAvailable.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
				break;
			case PdfContentStreamOperatorType.SetFlatnessTolerance:
				idAvailable.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
				break;
			case PdfContentStreamOperatorType.SetLineJoin:
				// The cast truncates toward zero, so an operand of 1.9 would reach the analysis as
				// join style 1.
				idAvailable.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
				break;
			case PdfContentStreamOperatorType.SetLineCap:
				idAvailable.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
				break;
			case PdfContentStreamOperatorType.SetLineWidth:
				idAvailable.AnalyzeSetLineWidthOperator(doubleOperands[1]);
				break;
			case PdfContentStreamOperatorType.SetLineDashPattern:
			{
				// A missing or non-array first object operand leaves the dash array null.
				// Otherwise CloneView turns it into a double[]. The dash phase is the single
				// numeric operand at index 1.
				PdfCosArray dashArray = null;
				if (objectOperands.Count > 0)
				{
					dashArray = (objectOperands[0] as PdfCosArray);
				}
				double[] dashPattern = (dashArray == null) ? null : dashArray.CloneView();
				idAvailable.AnalyzeSetLineDashPatternOperator(dashPattern, doubleOperands[1]);
				break;
			}
			case PdfContentStreamOperatorType.MoveTo:
				idAvailable.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
				break;
			case PdfContentStreamOperatorType.LineTo:
				idAvailable.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
				break;
			case PdfContentStreamOperatorType.CCurveTo:
				idAvailable.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				break;
			case PdfContentStreamOperatorType.YCurveTo:
				idAvailable.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				break;
			case PdfContentStreamOperatorType.VCurveTo:
				idAvailable.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				break;
			case PdfContentStreamOperatorType.Rectangle:
				idAvailable.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				break;
			case PdfContentStreamOperatorType.SetStrokeColor:
			{
				// Index 0 gives the component count. For example, operands {3, 0.2, 0.4, 0.6}
				// produce a three-element array holding 0.2, 0.4 and 0.6.
				double[] strokeColor = new double[(int)doubleOperands[0]];
				Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
				idAvailable.AnalyzeSetStrokeColorOperator(strokeColor);
				break;
			}
			case PdfContentStreamOperatorType.SetFillColor:
			{
				double[] fillColor = new double[(int)doubleOperands[0]];
				Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
				idAvailable.AnalyzeSetFillColorOperator(fillColor);
				break;
			}
			case PdfContentStreamOperatorType.SetFillColorN:
			{
				double[] fillColor = null;
				// When there are no numeric components (count 0), as when only a pattern name is
				// given, the color stays null rather than an empty array.
				if (doubleOperands[0] > 0.0)
				{
					fillColor = new double[(int)doubleOperands[0]];
					Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
				}
				PdfCosName patternName = null;
				PdfCosDictionary patternDictionary = null;
				if (objectOperands.Count > 0)
				{
					patternName = (objectOperands[0] as PdfCosName);
					// The pattern name is resolved through the page resources, and the result is
					// null if it is not found. The analysis sees the color operator first; only
					// then is a resolved pattern dictionary handed to GenerateIcon together with
					// the ancestor set.
					patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(patternName);
				}
				idAvailable.AnalyzeSetFillColorNOperator(fillColor, patternName);
				if (patternDictionary != null)
				{
					idAvailable.GenerateIcon(patternDictionary, ancestors);
				}
				break;
			}
			case PdfContentStreamOperatorType.SetStrokeColorN:
			{
				// Mirrors the fill case: components are copied only when the count at index 0 is
				// positive, and a resolved pattern goes to GenerateIcon after the stroke-color
				// analysis call.
				double[] strokeColor = null;
				if (doubleOperands[0] > 0.0)
				{
					strokeColor = new double[(int)doubleOperands[0]];
					Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
				}
				PdfCosName patternName = null;
				PdfCosDictionary patternDictionary = null;
				if (objectOperands.Count > 0)
				{
					patternName = (objectOperands[0] as PdfCosName);
					patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(patternName);
				}
				idAvailable.AnalyzeSetStrokeColorNOperator(strokeColor, patternName);
				if (patternDictionary != null)
				{
					idAvailable.GenerateIcon(patternDictionary, ancestors);
				}
				break;
			}
			case PdfContentStreamOperatorType.SetFillColorSpace:
			{
				PdfCosName colorSpaceName = null;
				PdfCosObject colorSpaceObject = null;
				if (objectOperands.Count > 0)
				{
					colorSpaceName = (objectOperands[0] as PdfCosName);
					colorSpaceObject = (context as PdfContentStreamContainer).GetColorSpaceResource(colorSpaceName);
					// When the name is not a key in the color space resources, the name itself is
					// handed to CreateFromCosColorSpace. This lets a name used directly, such as a
					// device color space, still become a color space. With no object operand at
					// all, both values stay null.
					if (colorSpaceObject == null)
					{
						colorSpaceObject = colorSpaceName;
					}
				}
				idAvailable.AnalyzeSetFillColorSpaceOperator(colorSpaceName, PdfColorSpace.CreateFromCosColorSpace(colorSpaceObject));
				break;
			}
			case PdfContentStreamOperatorType.SetStrokeColorSpace:
			{
				PdfCosName colorSpaceName = null;
				PdfCosObject colorSpaceObject = null;
				if (objectOperands.Count > 0)
				{
					colorSpaceName = (objectOperands[0] as PdfCosName);
					// Same lookup as the fill color space case, including the fallback from a
					// missing resource to the bare name.
					colorSpaceObject = (context as PdfContentStreamContainer).GetColorSpaceResource(colorSpaceName);
					if (colorSpaceObject == null)
					{
						colorSpaceObject = colorSpaceName;
					}
				}
				idAvailable.AnalyzeSetStrokeColorSpaceOperator(colorSpaceName, PdfColorSpace.CreateFromCosColorSpace(colorSpaceObject));
				break;
			}
			case PdfContentStreamOperatorType.SetCharacterSpacing:
				idAvailable.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
				break;
			case PdfContentStreamOperatorType.SetWordSpacing:
				idAvailable.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
				break;
			case PdfContentStreamOperatorType.SetTextHorizontalScaling:
				idAvailable.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
				break;
			case PdfContentStreamOperatorType.SetTextRise:
				idAvailable.AnalyzeSetTextRiseOperator(doubleOperands[1]);
				break;
			case PdfContentStreamOperatorType.SetTextLeading:
				idAvailable.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
				break;
			case PdfContentStreamOperatorType.SetTextRendering:
				// The rendering mode is truncated to an int the same way as line join and line
				// cap.
				idAvailable.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
				break;
			case PdfContentStreamOperatorType.MoveTextPosition:
				idAvailable.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
				break;
			case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
				idAvailable.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
				break;
			case PdfContentStreamOperatorType.SetTextMatrix:
				idAvailable.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				break;
			case PdfContentStreamOperatorType.SetTextFontAndSize:
			{
				// The font dictionary comes from the font resources by name. It stays null when
				// there is no name operand or the lookup finds nothing.
				PdfCosName fontName = null;
				PdfCosDictionary fontDictionary = null;
				if (objectOperands.Count > 0)
				{
					fontName = (objectOperands[0] as PdfCosName);
					fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
				}
				// The size defaults to 0 when the numeric count at index 0 is zero, so the
				// analysis always receives a number.
				double fontSize = 0.0;
				if (doubleOperands[0] > 0.0)
				{
					fontSize = doubleOperands[1];
				}
				idAvailable.AnalyzeSetTextFontAndSizeOperator(fontName, fontSize, fontDictionary);
				break;
			}
			case PdfContentStreamOperatorType.ShowText:
			{
				// The text-showing cases take the string (or the array, for ShowText2) from the
				// first object operand. They also take the text visual object from EditDirectory
				// and clear the list, just as the path cases do.
				PdfCosString text = null;
				if (objectOperands.Count > 0)
				{
					text = (objectOperands[0] as PdfCosString);
				}
				PdfTextVisualObject textObject = null;
				if (generatorPosition != null)
				{
					textObject = (generatorPosition.EditDirectory[0] as PdfTextVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeShowTextOperator(text, textObject);
				break;
			}
			case PdfContentStreamOperatorType.ShowText2:
			{
				PdfCosArray textArray = null;
				if (objectOperands.Count > 0)
				{
					textArray = (objectOperands[0] as PdfCosArray);
				}
				PdfTextVisualObject textObject = null;
				if (generatorPosition != null)
				{
					textObject = (generatorPosition.EditDirectory[0] as PdfTextVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeShowText2Operator(textArray, textObject);
				break;
			}
			case PdfContentStreamOperatorType.ShowText3:
			{
				PdfCosString text = null;
				if (objectOperands.Count > 0)
				{
					text = (objectOperands[0] as PdfCosString);
				}
				PdfTextVisualObject textObject = null;
				if (generatorPosition != null)
				{
					textObject = (generatorPosition.EditDirectory[0] as PdfTextVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				idAvailable.AnalyzeShowText3Operator(text, textObject);
				break;
			}
			case PdfContentStreamOperatorType.ShowText4:
			{
				PdfCosString text = null;
				if (objectOperands.Count > 0)
				{
					text = (objectOperands[0] as PdfCosString);
				}
				PdfTextVisualObject textObject = null;
				if (generatorPosition != null)
				{
					textObject = (generatorPosition.EditDirectory[0] as PdfTextVisualObject);
					generatorPosition.EditDirectory.Clear();
				}
				// The two numeric operands at indices 1 and 2 are passed in order ahead of the
				// text object, alongside the string.
				idAvailable.AnalyzeShowText4Operator(text, doubleOperands[1], doubleOperands[2], textObject);
				break;
			}
			case PdfContentStreamOperatorType.SetType3GlyphWidth:
				// Width operands sit at indices 1 and 2; the bounding-box variant below adds four
				// more at indices 3 to 6.
				idAvailable.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
				break;
			case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
				idAvailable.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				break;
			case PdfContentStreamOperatorType.SetGraphicsState:
			{
				PdfCosName stateName = null;
				PdfCosDictionary stateDictionary = null;
				if (objectOperands.Count > 0)
				{
					stateName = (objectOperands[0] as PdfCosName);
					// The graphics-state resource is kept only if it is a
					// PdfCosDictionaryContainer. Any other type becomes null through the as-cast.
					stateDictionary = ((context as PdfContentStreamContainer).GetGraphicsStateResource(stateName) as PdfCosDictionaryContainer);
				}
				idAvailable.AnalyzeSetGraphicsStateOperator(stateName, stateDictionary);
				break;
			}
			case PdfContentStreamOperatorType.SetShading:
			{
				PdfCosName shadingName = null;
				PdfCosDictionary shadingDictionary = null;
				if (objectOperands.Count > 0)
				{
					shadingName = (objectOperands[0] as PdfCosName);
					// The shading dictionary is resolved by name and may be null if the resource
					// is absent.
					shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
				}
				idAvailable.AnalyzeSetShadingOperator(shadingName, shadingDictionary);
				break;
			}
			case PdfContentStreamOperatorType.SetRenderingIntent:
			{
				PdfCosName intent = null;
				if (objectOperands.Count > 0)
				{
					intent = (objectOperands[0] as PdfCosName);
				}
				idAvailable.AnalyzeSetRenderingIntentOperator(intent);
				break;
			}
			case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
			{
				PdfCosName tag = null;
				if (objectOperands.Count > 0)
				{
					tag = (objectOperands[0] as PdfCosName);
				}
				// The property list is read as the second object operand and cast with as. If it
				// is not an inline dictionary, the analysis receives null for it.
				idAvailable.AnalyzeBeginMarkedContentPropertyListOperator(tag, objectOperands[1] as PdfCosDictionary);
				break;
			}
			case PdfContentStreamOperatorType.BeginMarkedContent:
			{
				PdfCosName tag = null;
				if (objectOperands.Count > 0)
				{
					tag = (objectOperands[0] as PdfCosName);
				}
				// The begin and define marked-content variants without a property list pass only
				// the tag, which is null when no name operand is present.
				idAvailable.AnalyzeBeginMarkedContentOperator(tag);
				break;
			}
			case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
			{
				PdfCosName tag = null;
				if (objectOperands.Count > 0)
				{
					tag = (objectOperands[0] as PdfCosName);
				}
				idAvailable.AnalyzeDefineMarkedContentPropertyListOperator(tag, objectOperands[1] as PdfCosDictionary);
				break;
			}
			case PdfContentStreamOperatorType.DefineMarkedContent:
			{
				PdfCosName tag = null;
				if (objectOperands.Count > 0)
				{
					tag = (objectOperands[0] as PdfCosName);
				}
				idAvailable.AnalyzeDefineMarkedContentOperator(tag);
				break;
			}
			case PdfContentStreamOperatorType.BeginImage:
			{
				// With the secondary parser active, the image object it built supplies both the
				// stream and the visual object, and the inline path below is skipped.
				if (generatorPosition != null)
				{
					PdfImageVisualObject imageObject = generatorPosition.EditDirectory[0] as PdfImageVisualObject;
					generatorPosition.EditDirectory.Clear();
					idAvailable.AnalyzeBeginImageOperator(imageObject.Image.CosStream, imageObject);
					break;
				}
				// Without the secondary parser, the inline image dictionary is read from
				// workBuffer starting at offset 0, and the image is decoded through
				// HandleInlineImage with name resolution turned on.
				PdfCosDictionary imageDictionary = this.outputList.CheckBuilder(this.workBuffer, 0L, 0);
				PdfCosObject shortColorSpace = imageDictionary[PdfNames.CS];
				PdfVisualImage visualImage = HandleInlineImage(context as PdfContentStreamContainer, imageDictionary, resolveName: true, ownerHint: null);
				PdfCosObject colorSpace = imageDictionary[PdfNames.ColorSpace];
				// The decoded image stream is copied into a byte array of exactly its length
				// through a MemoryStream wrapped around that array.
				byte[] imageData = new byte[visualImage.ImageStream.Length];
				MemoryStream destination = new MemoryStream(imageData);
				visualImage.ImageStream.WriteTo(destination);
				// For image masks every byte is bit-inverted. For example, 0x0F becomes 0xF0.
				if (visualImage.IsImageMask)
				{
					for (int i = 0; i < imageData.Length; i++)
					{
						imageData[i] = (byte)(~imageData[i]);
					}
				}
				// The Filter entry is cleared on the parsed dictionary itself, so the analysis
				// gets that same dictionary without a Filter and with no visual object.
				imageDictionary[PdfNames.Filter] = null;
				idAvailable.AnalyzeBeginImageOperator(imageDictionary, null);
				break;
			}
			case PdfContentStreamOperatorType.DisplayXObject:
			{
				// The first object operand is cast straight to a name, and the XObject is looked
				// up among the resources as a stream. A missing or non-stream resource gives null.
				PdfCosName xObjectName = (objectOperands[0] as PdfCosName);
				PdfCosStream pdfCosStream = (context as PdfContentStreamContainer).GetXObjectResource(xObjectName) as PdfCosStream;
				if (pdfCosStream != null)
				{
					// A value read from the stream through DetachIcon is compared with a fixed
					// value. A match sends it down the image path; anything else is treated as a
					// form.
					if (pdfCosStream.DetachIcon(MemoryInfo.BatchBuildMethod(510), null) == MemoryInfo.BatchBuildMethod(13389))
					{
						// Only the image branch takes a visual object from EditDirectory and
						// clears the list. The form branch leaves the list untouched.
						PdfImageVisualObject pdfImageVisualObject = null;
						if (generatorPosition != null)
						{
							pdfImageVisualObject = (generatorPosition.EditDirectory[0] as PdfImageVisualObject);
							generatorPosition.EditDirectory.Clear();
						}
						idAvailable.AnalyzeDisplayImageXObjectOperator(xObjectName, pdfCosStream, pdfImageVisualObject);
					}
					else
					{
						idAvailable.AnalyzeDisplayFormXObjectOperator(xObjectName, pdfCosStream);
						// After the form is reported, BatchBuildMethod receives the form stream
						// and the ancestor set, so the analysis can carry on into the form's own
						// content.
						idAvailable.BatchBuildMethod(pdfCosStream, ancestors);
					}
				}
				else
				{
					// An XObject name that does not resolve to a stream is still reported, through
					// the image path, with a null stream and no visual object.
					idAvailable.AnalyzeDisplayImageXObjectOperator(xObjectName, pdfCosStream, null);
				}
				break;
			}
			}
		}
	}
}
