/*
 * Translates each content-stream operator reported by the base PdfContentParser into a typed call
 * on a PdfPageContentAnalysis, unpacking numeric and object operands into separate arguments. When
 * the analysis enables extended operator information, a companion PluginFactory parser over the
 * same container and bytes receives every operator first. The painting, text-showing and image
 * cases then take the object the companion left at index 0 of its FormatDatabase list, clear that
 * list, and pass the object along. Named operands such as fonts, color spaces, patterns, shadings,
 * graphics states and XObjects are looked up in the container's resources before dispatch.
 * Resolved pattern dictionaries and form XObjects are handed back to the analysis together with
 * the ancestors set.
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

namespace MivaFen.Mono
{
	/// <summary>
	/// Parser subclass whose one override, HandleOperator, routes operators to the analysis object
	/// given at construction.
	/// </summary>
	internal class AssistantStream : PdfContentParser
	{
		/// <summary>
		/// Companion parser that receives every operator before the switch. It stays null unless
		/// extended operator information was enabled, and each use of it below is guarded by a null
		/// check.
		/// </summary>
		private PluginFactory syncObjectHandle;
		/// <summary>
		/// Receiver of every Analyze call as well as Register and CloneDirectory. It must not be
		/// null, because the constructor reads its EnableExtendedOperatorInformation flag
		/// immediately.
		/// </summary>
		private PdfPageContentAnalysis outputPosition;

		/// <summary>
		/// The container and the byte array go to the base constructor, and in extended mode also
		/// to the companion, so both parsers are built from the same container and bytes.
		/// </summary>
		internal AssistantStream(PdfContentStreamContainer syncObjectHandle, PdfPageContentAnalysis firstNode, byte[] nodeInstance) : base(syncObjectHandle, nodeInstance)
		{
			outputPosition = firstNode;
			
			// The flag is read only here, so changing it on the analysis after construction
			// neither creates nor removes the companion parser.
			if (firstNode.EnableExtendedOperatorInformation)
			{
				this.syncObjectHandle = new PluginFactory(syncObjectHandle, -1,nodeInstance);
				// The companion gets its own StoreScope context. Its DisableDevice is set to the
				// container's ContentStreamContainer, NavigatePage is off and CleanSolution is on,
				// and the context is attached only after all three are set.
				StoreScope paramMapReader = new StoreScope(null);
				paramMapReader.DisableDevice = syncObjectHandle.ContentStreamContainer;
				paramMapReader.NavigatePage = false;
				paramMapReader.CleanSolution = true;

				this.syncObjectHandle.Context = paramMapReader;
			}

		}

		/// <summary>
		/// Turns the counted operand layout, where index 0 holds how many numbers follow, into a
		/// plain array of just those numbers. The declared count is clamped to the numbers actually
		/// present, and a zero, negative or NaN count gives an empty array. Example: [3, 0.1, 0.2,
		/// 0.3] gives [0.1, 0.2, 0.3]. For [5, 1, 2], Math.Min(5, 2) is 2, so the result is [1, 2].
		/// Both [0] and [-1] give an empty array.
		/// </summary>
		private static double[] CopyCountedOperands(double[] doubleOperands)
		{
			double declared = doubleOperands[0];
			int count = 0;
			if (declared > (double)0)
			{
				// A fractional count is truncated by the int cast, so a declared 2.7 with enough
				// numbers present copies two.
				count = (int)Math.Min(declared, (double)(doubleOperands.Length - 1));
			}
			double[] result = new double[count];
			Array.Copy(doubleOperands, 1, result, 0, count);
			return result;
		}

		/// <summary>
		/// Numeric operands use the same counted layout as CopyCountedOperands: index 1 holds the
		/// first real operand. A six-operand operator such as ConcatenateMatrix therefore reads
		/// indexes 1 to 6. The fixed-arity cases index directly and assume the parser supplied at
		/// least that many numbers.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// This call comes before the switch, and the cases below read FormatDatabase[0] after
			// it. The companion has therefore already handled the current operator when its result
			// is taken.
			if (syncObjectHandle!=null)
			{
				syncObjectHandle.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}
			
			// These stay null when there is no companion, so in that mode the analysis receives
			// null for every visual object.
			PdfPathVisualObject pathVisualObject = null;
			PdfTextVisualObject textVisualObject = null;
			PdfImageVisualObject imageVisualObject = null;

			// An operator with no case here gets no analysis call, although the companion has
			// already seen it.
			switch (operatorType)
			{
				case PdfContentStreamOperatorType.BeginText:
					outputPosition.AnalyzeBeginTextOperator();
					break;
				case PdfContentStreamOperatorType.EndText:
					outputPosition.AnalyzeEndTextOperator();
					break;
				case PdfContentStreamOperatorType.BeginCompatibilitySection:
					outputPosition.AnalyzeBeginCompatibilitySectionOperator();
					break;
				case PdfContentStreamOperatorType.EndCompatibilitySection:
					outputPosition.AnalyzeEndCompatibilitySectionOperator();
					break;
				case PdfContentStreamOperatorType.CloseSubpath:
					outputPosition.AnalyzeCloseSubpathOperator();
					break;
				case PdfContentStreamOperatorType.SaveGraphicsState:
					outputPosition.AnalyzeSaveGraphicsStateOperator();
					break;
				case PdfContentStreamOperatorType.RestoreGraphicsState:
					outputPosition.AnalyzeRestoreGraphicsStateOperator();
					break;
				case PdfContentStreamOperatorType.MoveStartNextTextLine:
					outputPosition.AnalyzeMoveStartNextTextLineOperator();
					break;
				// Each path-painting and clipping case takes index 0 as a path object, getting
				// null if that entry is another kind of visual object. It then clears the list, so
				// a leftover entry cannot be paired with a later operator.
				case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
					if (syncObjectHandle != null)
					{
						pathVisualObject = syncObjectHandle.FormatDatabase[0] as PdfPathVisualObject; 
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeCloseFillNonZeroStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
					if (syncObjectHandle != null)
					{
						pathVisualObject = syncObjectHandle.FormatDatabase[0] as PdfPathVisualObject;
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeCloseFillEvenOddStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.FillNonZeroStroke:
					if (syncObjectHandle != null)
					{
						pathVisualObject = syncObjectHandle.FormatDatabase[0] as PdfPathVisualObject;
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeFillNonZeroStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.FillEvenOddStroke:
					if (syncObjectHandle != null)
					{
						pathVisualObject = syncObjectHandle.FormatDatabase[0] as PdfPathVisualObject;
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeFillEvenOddStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.FillNonZero:
					if (syncObjectHandle != null)
					{
						pathVisualObject = syncObjectHandle.FormatDatabase[0] as PdfPathVisualObject;
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeFillNonZeroOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.FillNonZero2:
					if (syncObjectHandle != null)
					{
						pathVisualObject = syncObjectHandle.FormatDatabase[0] as PdfPathVisualObject;
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeFillNonZero2Operator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.FillOddEven:
					if (syncObjectHandle != null)
					{
						pathVisualObject = syncObjectHandle.FormatDatabase[0] as PdfPathVisualObject;
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeFillOddEvenOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.Stroke:
					if (syncObjectHandle != null)
					{
						pathVisualObject = syncObjectHandle.FormatDatabase[0] as PdfPathVisualObject;
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.CloseStroke:
					if (syncObjectHandle != null)
					{
						pathVisualObject = syncObjectHandle.FormatDatabase[0] as PdfPathVisualObject;
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeCloseStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.EndPath:
					if (syncObjectHandle != null)
					{
						pathVisualObject = syncObjectHandle.FormatDatabase[0] as PdfPathVisualObject;
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeEndPathOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.SetClipNonZero:
					if (syncObjectHandle != null)
					{
						pathVisualObject = syncObjectHandle.FormatDatabase[0] as PdfPathVisualObject;
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeSetClipNonZeroOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.SetClipEvenOdd:
					if (syncObjectHandle != null)
					{
						pathVisualObject = syncObjectHandle.FormatDatabase[0] as PdfPathVisualObject;
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeSetClipEvenOddOperator(pathVisualObject);
					break;
				// The six matrix numbers are passed in operand order from indexes 1 to 6.
				case PdfContentStreamOperatorType.ConcatenateMatrix:
					outputPosition.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidth:
					outputPosition.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
					outputPosition.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					outputPosition.AnalyzeSetGrayFillOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					outputPosition.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					outputPosition.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					outputPosition.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					outputPosition.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					outputPosition.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					outputPosition.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					outputPosition.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					// The cast truncates the operand, so 1.9 becomes line join style 1; SetLineCap
					// and SetTextRendering below work the same way.
					outputPosition.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					outputPosition.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					outputPosition.AnalyzeSetLineWidthOperator(doubleOperands[1]);
					break;
				// The dash array comes from the first object operand and the phase from the first
				// number. If the object operand is missing or is not an array, the analysis gets
				// null dash values but still receives the phase.
				case PdfContentStreamOperatorType.SetLineDashPattern:
					PdfCosArray array = null;
					if (objectOperands.Count > 0)
					{
						array = objectOperands[0] as PdfCosArray;
					}
					outputPosition.AnalyzeSetLineDashPatternOperator((array != null) ? array.UnregisterSymbol() : null, doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.MoveTo:
					outputPosition.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.LineTo:
					outputPosition.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.CCurveTo:
					outputPosition.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					outputPosition.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					outputPosition.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.Rectangle:
					outputPosition.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				// The number of color components varies, so the operand list is unpacked with
				// CopyCountedOperands instead of fixed indexes. With no numbers, the analysis gets
				// an empty array.
				case PdfContentStreamOperatorType.SetStrokeColor:
					double[] value = CopyCountedOperands(doubleOperands);
					outputPosition.AnalyzeSetStrokeColorOperator(value);
					break;
				case PdfContentStreamOperatorType.SetFillColor:
					double[] fillColor = CopyCountedOperands(doubleOperands);
					outputPosition.AnalyzeSetFillColorOperator(fillColor);
					break;
				// The name is first looked up as a color-space resource. If no resource matches,
				// the name object itself goes to PdfColorSpace.CreateFromCosColorSpace, which is
				// the form used for color spaces named directly, such as DeviceRGB. With no
				// operand, both the name and the looked-up object are null.
				case PdfContentStreamOperatorType.SetFillColorSpace:
				{
					PdfCosName fillColorSpaceName = null;
					PdfCosObject fillColorSpace = null;
					if (objectOperands.Count > 0)
					{
						fillColorSpaceName = (objectOperands[0] as PdfCosName);
						// Every resource lookup in this switch casts the inherited context to
						// PdfContentStreamContainer, which is the type passed to the base
						// constructor.
						fillColorSpace = ((PdfContentStreamContainer)context).GetColorSpaceResource(fillColorSpaceName);
						if (fillColorSpace == null)
						{
							fillColorSpace = fillColorSpaceName;
						}
					}
					outputPosition.AnalyzeSetFillColorSpaceOperator(fillColorSpaceName, PdfColorSpace.CreateFromCosColorSpace(fillColorSpace));
					break;
				}
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
				{
					PdfCosName strokeColorSpaceName = null;
					PdfCosObject strokeColorSpace = null;
					if (objectOperands.Count > 0)
					{
						strokeColorSpaceName = (objectOperands[0] as PdfCosName);
						strokeColorSpace = ((PdfContentStreamContainer)context).GetColorSpaceResource(strokeColorSpaceName);
						if (strokeColorSpace == null)
						{
							strokeColorSpace = strokeColorSpaceName;
						}
					}
					outputPosition.AnalyzeSetStrokeColorSpaceOperator(strokeColorSpaceName, PdfColorSpace.CreateFromCosColorSpace(strokeColorSpace));
					break;
				}
				// Unlike SetFillColor, a zero count leaves the components null rather than an
				// empty array. A pattern-only operand list, such as a single pattern name,
				// therefore reaches the analysis with null components.
				case PdfContentStreamOperatorType.SetFillColorN:
				{
					double[] fillComponents = null;
					if (doubleOperands[0] > (double)0)
					{
						fillComponents = CopyCountedOperands(doubleOperands);
					}
					PdfCosName fillPatternName = null;
					PdfCosDictionary patternResource = null;
					if (objectOperands.Count > 0)
					{
						fillPatternName = (objectOperands[0] as PdfCosName);
						patternResource = ((PdfContentStreamContainer)context).GetPatternResource(fillPatternName);
					}
					// The analysis sees the operator before the pattern is registered. Register
					// runs only when the name resolved to a pattern dictionary, and it receives
					// the ancestors set unchanged.
					outputPosition.AnalyzeSetFillColorNOperator(fillComponents, fillPatternName);
					if (patternResource != null)
					{
						outputPosition.Register(patternResource, ancestors);
					}
					break;
				}
				// Mirrors the fill case above, using the stroke analysis call.
				case PdfContentStreamOperatorType.SetStrokeColorN:
				{
					double[] strokeComponents = null;
					if (doubleOperands[0] > (double)0)
					{
						strokeComponents = CopyCountedOperands(doubleOperands);
					}
					PdfCosName strokePatternName = null;
					PdfCosDictionary patternResource2 = null;
					if (objectOperands.Count > 0)
					{
						strokePatternName = (objectOperands[0] as PdfCosName);
						patternResource2 = ((PdfContentStreamContainer)context).GetPatternResource(strokePatternName);
					}
					outputPosition.AnalyzeSetStrokeColorNOperator(strokeComponents, strokePatternName);
					if (patternResource2 != null)
					{
						outputPosition.Register(patternResource2, ancestors);
					}
					break;
				}
				// The graphics-state resource is passed only if it is a PdfCosDictionaryContainer.
				// Any other result, or a missing operand, reaches the analysis as null alongside
				// the name.
				case PdfContentStreamOperatorType.SetGraphicsState:
				{
					PdfCosName graphicsStateName = null;
					PdfCosDictionaryContainer pdfCosDictionaryContainer = null;
					if (objectOperands.Count > 0)
					{
						graphicsStateName = (objectOperands[0] as PdfCosName);
						pdfCosDictionaryContainer = (((PdfContentStreamContainer)context).GetGraphicsStateResource(graphicsStateName) as PdfCosDictionaryContainer);
					}
					outputPosition.AnalyzeSetGraphicsStateOperator(graphicsStateName, pdfCosDictionaryContainer);
					break;
				}
				// A shading name with no matching resource still reaches the analysis, with a null
				// dictionary.
				case PdfContentStreamOperatorType.SetShading:
				{
					PdfCosName shadingName = null;
					PdfCosDictionary shadingResource = null;
					if (objectOperands.Count > 0)
					{
						shadingName = (objectOperands[0] as PdfCosName);
						shadingResource = ((PdfContentStreamContainer)context).GetShadingResource(shadingName);
					}
					outputPosition.AnalyzeSetShadingOperator(shadingName, shadingResource);
					break;
				}
				case PdfContentStreamOperatorType.SetRenderingIntent:
				{
					PdfCosName intent = null;
					if (objectOperands.Count > 0)
					{
						intent = (objectOperands[0] as PdfCosName);
					}
					outputPosition.AnalyzeSetRenderingIntentOperator(intent);
					break;
				}
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
				{
					PdfCosName markedContentTag = null;
					if (objectOperands.Count > 0)
					{
						markedContentTag = (objectOperands[0] as PdfCosName);
					}
					// The property list is the second object operand and is passed only when it is
					// a dictionary. Any other operand type, including a name, arrives as null
					// because no resource lookup is made here.
					outputPosition.AnalyzeBeginMarkedContentPropertyListOperator(markedContentTag, (objectOperands.Count > 1) ? objectOperands[1] as PdfCosDictionary : null);
					break;
				}
				case PdfContentStreamOperatorType.EndMarkedContent:
					outputPosition.AnalyzeEndMarkedContentOperator();
					break;
				case PdfContentStreamOperatorType.BeginMarkedContent:
				{
					PdfCosName beginTag = null;
					if (objectOperands.Count > 0)
					{
						beginTag = (objectOperands[0] as PdfCosName);
					}
					outputPosition.AnalyzeBeginMarkedContentOperator(beginTag);
					break;
				}
				case PdfContentStreamOperatorType.SetCharacterSpacing:
					outputPosition.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetWordSpacing:
					outputPosition.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
					outputPosition.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRise:
					outputPosition.AnalyzeSetTextRiseOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextLeading:
					outputPosition.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRendering:
					outputPosition.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.MoveTextPosition:
					outputPosition.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					outputPosition.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetTextMatrix:
					outputPosition.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				// The size defaults to 0 unless the count at index 0 shows at least one number,
				// which keeps index 1 from being read when no number is present. The font
				// dictionary is null when the name has no font resource.
				case PdfContentStreamOperatorType.SetTextFontAndSize:
				{
					PdfCosName fontName = null;
					PdfCosDictionary fontResource = null;
					if (objectOperands.Count > 0)
					{
						fontName = (objectOperands[0] as PdfCosName);
						fontResource = ((PdfContentStreamContainer)context).GetFontResource(fontName);
					}
					double size = (double)0;
					if (doubleOperands[0] > (double)0)
					{
						size = doubleOperands[1];
					}
					outputPosition.AnalyzeSetTextFontAndSizeOperator(fontName, size, fontResource);
					break;
				}
				// Each text-showing case pairs its raw string or array operand with the text
				// object the companion built. As in the path cases, it takes index 0 and clears
				// the list.
				case PdfContentStreamOperatorType.ShowText:
				{
					PdfCosString text = null;
					if (objectOperands.Count > 0)
					{
						text = (objectOperands[0] as PdfCosString);
					}
					if (syncObjectHandle != null)
					{
						textVisualObject = (syncObjectHandle.FormatDatabase[0] as PdfTextVisualObject);
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeShowTextOperator(text, textVisualObject);
					break;
				}
				case PdfContentStreamOperatorType.ShowText2:
				{
					PdfCosArray text2 = null;
					if (objectOperands.Count > 0)
					{
						text2 = (objectOperands[0] as PdfCosArray);
					}
					if (syncObjectHandle != null)
					{
						textVisualObject = (syncObjectHandle.FormatDatabase[0] as PdfTextVisualObject);
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeShowText2Operator(text2, textVisualObject);
					break;
				}
				case PdfContentStreamOperatorType.ShowText3:
				{
					PdfCosString text3 = null;
					if (objectOperands.Count > 0)
					{
						text3 = (objectOperands[0] as PdfCosString);
					}
					if (syncObjectHandle != null)
					{
						textVisualObject = (syncObjectHandle.FormatDatabase[0] as PdfTextVisualObject);
						syncObjectHandle.FormatDatabase.Clear();
					}
					outputPosition.AnalyzeShowText3Operator(text3, textVisualObject);
					break;
				}
				case PdfContentStreamOperatorType.ShowText4:
				{
					PdfCosString string2 = null;
					if (objectOperands.Count > 0)
					{
						string2 = (objectOperands[0] as PdfCosString);
					}
					if (syncObjectHandle != null)
					{
						textVisualObject = (syncObjectHandle.FormatDatabase[0] as PdfTextVisualObject);
						syncObjectHandle.FormatDatabase.Clear();
					}
					// Besides the string, this operator carries two numbers, passed from indexes 1
					// and 2 in operand order.
					outputPosition.AnalyzeShowText4Operator(string2, doubleOperands[1], doubleOperands[2], textVisualObject);
					break;
				}
				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
				{
					PdfCosName pointTag = null;
					if (objectOperands.Count > 0)
					{
						pointTag = (objectOperands[0] as PdfCosName);
					}
					outputPosition.AnalyzeDefineMarkedContentPropertyListOperator(pointTag, (objectOperands.Count > 1) ? objectOperands[1] as PdfCosDictionary : null);
					break;
				}
				case PdfContentStreamOperatorType.DefineMarkedContent:
				{
					PdfCosName definedTag = null;
					if (objectOperands.Count > 0)
					{
						definedTag = (objectOperands[0] as PdfCosName);
					}
					outputPosition.AnalyzeDefineMarkedContentOperator(definedTag);
					break;
				}
				// Inline images take one of two routes. With a companion, its image visual object
				// supplies the stream. Without one, the inline image dictionary is read from the
				// parser's own buffer.
				case PdfContentStreamOperatorType.BeginImage:
				{
					if (syncObjectHandle != null)
					{
						imageVisualObject = (syncObjectHandle.FormatDatabase[0] as PdfImageVisualObject);
						syncObjectHandle.FormatDatabase.Clear();
						// This dereferences Image.CosStream, so it expects index 0 to hold a
						// PdfImageVisualObject.
						outputPosition.AnalyzeBeginImageOperator(imageVisualObject.Image.CosStream, imageVisualObject);
					}
					else
					{
						// Without a companion, the inline image dictionary is parsed here and
						// passed with the container to HandleInlineImage from the base parser.
						PdfCosDictionary dictionary = firstLine.DisposeMethod(workBuffer, 0L, 0);
						PdfCosObject ofElement = dictionary[PdfNames.CS];
						PdfVisualImage data = HandleInlineImage((PdfContentStreamContainer)context, dictionary, true, null);
						PdfCosObject solidrectangle = dictionary[PdfNames.ColorSpace];
						byte[] imageData = new byte[data.ImageStream.Length];
						MemoryStream destination = new MemoryStream(imageData);
						data.ImageStream.WriteTo(destination);
						if (data.IsImageMask)
						{
							for (int i = 0; i < imageData.Length; i++)
							{
								imageData[i] = (byte)(~(int)imageData[i]);
							}
						}
						// The Filter entry is set to null before the dictionary goes to the
						// analysis, and this branch passes no visual object.
						dictionary[PdfNames.Filter] = null;
						outputPosition.AnalyzeBeginImageOperator(dictionary, null);
					}
					break;
				}
				// The XObject is looked up by name among the container's resources. It is then
				// sent down the image or form path by comparing one of the stream's entries with a
				// value from ClientSettings.
				case PdfContentStreamOperatorType.DisplayXObject:
				{
					PdfCosName xObjectName = (objectOperands.Count > 0) ? objectOperands[0] as PdfCosName : null;
					PdfCosStream pdfCosStream = ((PdfContentStreamContainer)context).GetXObjectResource(xObjectName) as PdfCosStream;
					if (pdfCosStream != null)
					{
						// The image path is taken only when the two ClientSettings-derived values
						// compare equal; any other result is treated as a form.
						if (pdfCosStream.ViewCommand(ClientSettings.CloneDirectory(439), null) == ClientSettings.CloneDirectory(12840))
						{
							if (syncObjectHandle != null)
							{
								imageVisualObject = (syncObjectHandle.FormatDatabase[0] as PdfImageVisualObject);
								syncObjectHandle.FormatDatabase.Clear();
							}
							outputPosition.AnalyzeDisplayImageXObjectOperator(xObjectName, pdfCosStream, imageVisualObject);
						}
						else
						{
							// A form XObject is reported to the analysis first and then passed to
							// CloneDirectory together with the ancestors set.
							outputPosition.AnalyzeDisplayFormXObjectOperator(xObjectName, pdfCosStream);
							outputPosition.CloneDirectory(pdfCosStream, ancestors);
						}
					}
					else
					{
						// A name that does not resolve to a stream, including a missing operand,
						// is still reported as an image XObject with a null stream. The
						// companion's list is neither read nor cleared here, so imageVisualObject
						// is still null.
						outputPosition.AnalyzeDisplayImageXObjectOperator(xObjectName, pdfCosStream, imageVisualObject);
					}
					break;
				}
			}
		}
	}
}
