/*
 * Turns each content-stream operator reported by the base parser into a typed
 * PdfContentStreamOperator object and passes it, with the set of ancestor dictionaries, to a page
 * transform. HandleOperator is the entry point. It first forwards the operator to an optional
 * secondary parser, then builds the operator object. Operand-free and path-painting types are
 * built directly, and every other type goes through CreateOtherOperator. When the secondary parser
 * exists, it shares its DisableSolution list with this class: the secondary parser fills the list,
 * and the builders here take its first entry as the operator's visual object and then clear it.
 * Numeric operands arrive with their count at index 0 and their values from index 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Core.Cos;
namespace MivaFen.Mono
{
	/// <summary>
	/// Content parser whose HandleOperator override builds operator objects instead of interpreting
	/// them. Each non-null result is forwarded to the page transform.
	/// </summary>
	internal class ConfigDictionary : PdfContentParser
	{
		/// <summary>
		/// Secondary parser that produces visual objects. It is null unless the page transform
		/// enables extended operator information, and every visual-object lookup below checks for
		/// null first.
		/// </summary>
		private DialogAttribute visualObjectParser;
		/// <summary>
		/// Receives every operator object built here through UpdateTreeNode.
		/// </summary>
		private MivaFen.Transforms.PdfPageTransform pageTransform;
		/// <summary>
		/// The container and filterList go to the base parser, and the same two values seed the
		/// secondary parser, so both read the same content.
		/// </summary>
		internal ConfigDictionary(PdfContentStreamContainer container, MivaFen.Transforms.PdfPageTransform pageTransform, byte[] filterList) : base(container, filterList)
		{
			this.pageTransform = pageTransform;
			// The secondary parser is created only when the transform enables extended
			// information. Otherwise the operators carry no visual objects and the secondary
			// parser costs nothing.
			if (pageTransform.EnableExtendedOperatorInformation)
			{
				this.visualObjectParser = new DialogAttribute(container, -1, filterList);
				// The secondary parser gets its own context, bound to the container's
				// ContentStreamContainer, with HideSymbol off and ExitEditor on.
				CommandLoader parserContext = new CommandLoader(null);
				parserContext.DisconnectDomain = container.ContentStreamContainer;
				parserContext.HideSymbol = false;
				parserContext.ExitEditor = true;
				this.visualObjectParser.Context = parserContext;
			}
		}
		/// <summary>
		/// Called once per parsed operator. The secondary parser must see the operator before the
		/// object is built here, because the builders below read what it has just placed in
		/// DisableSolution.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Running the secondary parser first fills DisableSolution with the visual object
			// produced by this operator, if there is one.
			if (visualObjectParser != null)
			{
				visualObjectParser.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}
			// Stays null for operator types that no branch recognizes, and such operators are not
			// forwarded.
			PdfContentStreamOperator contentOperator = null;
			switch (operatorType)
			{
				// These operators carry no operands, so the type alone is enough to build the
				// object.
				case PdfContentStreamOperatorType.BeginText:
				case PdfContentStreamOperatorType.CloseSubpath:
				case PdfContentStreamOperatorType.SaveGraphicsState:
				case PdfContentStreamOperatorType.EndMarkedContent:
				case PdfContentStreamOperatorType.EndText:
				case PdfContentStreamOperatorType.EndCompatibilitySection:
				case PdfContentStreamOperatorType.RestoreGraphicsState:
				case PdfContentStreamOperatorType.MoveStartNextTextLine:
				case PdfContentStreamOperatorType.BeginCompatibilitySection:
					contentOperator = new PdfContentStreamOperator(operatorType);
					break;
				// Path-painting operators take the path visual object that the secondary parser
				// built for the path ending here.
				case PdfContentStreamOperatorType.FillNonZeroStroke:
				case PdfContentStreamOperatorType.FillEvenOddStroke:
				case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
				case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
				case PdfContentStreamOperatorType.FillNonZero:
				case PdfContentStreamOperatorType.FillNonZero2:
				case PdfContentStreamOperatorType.FillOddEven:
				case PdfContentStreamOperatorType.EndPath:
				case PdfContentStreamOperatorType.Stroke:
				case PdfContentStreamOperatorType.CloseStroke:
					{
						PdfPathVisualObject pdfPathVisualObject = null;
						if (visualObjectParser != null)
						{
							// The first entry is taken as the path. The as cast gives null when
							// that entry is not a path visual object. The list is then cleared so
							// the entry cannot be attached to a later operator.
							pdfPathVisualObject = (visualObjectParser.DisableSolution[0] as PdfPathVisualObject);
							visualObjectParser.DisableSolution.Clear();
						}
						contentOperator = new PdfPathPaintingOperator(operatorType, pdfPathVisualObject);
					}
					break;
				// Clipping operators use the same take-then-clear handling of the secondary
				// parser's first entry, but they wrap it in a clipping operator.
				case PdfContentStreamOperatorType.SetClipNonZero:
				case PdfContentStreamOperatorType.SetClipEvenOdd:
					{
						PdfPathVisualObject pdfPathVisualObject2 = null;
						if (visualObjectParser != null)
						{
							pdfPathVisualObject2 = (visualObjectParser.DisableSolution[0] as PdfPathVisualObject);
							visualObjectParser.DisableSolution.Clear();
						}
						contentOperator = new PdfPathClippingOperator(operatorType, pdfPathVisualObject2);
					}
					break;
				// Every other type, including those that need operands or resource lookups, is
				// built by CreateOtherOperator.
				default:
					contentOperator = CreateOtherOperator(operatorType, doubleOperands, objectOperands);
					break;
			}
			// A null result means CreateOtherOperator did not recognize the type, and the operator
			// is dropped without reaching the page transform.
			if (contentOperator != null)
			{
				// The ancestors set is passed on unchanged, so the page transform can place the
				// operator relative to the dictionaries that enclose it.
				pageTransform.UpdateTreeNode(contentOperator, ancestors);
			}
		}
		/// <summary>
		/// Picks the builder through a chain of type tests and returns null when no test matches.
		/// Numeric operands are read from index 1 onward, because index 0 holds their count.
		/// </summary>
		private PdfContentStreamOperator CreateOtherOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			PdfContentStreamOperator contentOperator = null;
			// The six curve coordinates occupy indexes 1 to 6. For example, "1 2 3 4 5 6 c"
			// arrives as {6, 1, 2, 3, 4, 5, 6}.
			if (operatorType == PdfContentStreamOperatorType.CCurveTo)
			{
				contentOperator = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (operatorType == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				contentOperator = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidth)
			{
				contentOperator = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
			{
				contentOperator = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetGrayFill)
			{
				contentOperator = new PdfSetGrayFillOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetGrayStroke)
			{
				contentOperator = new PdfSetGrayStrokeOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetRgbFill)
			{
				contentOperator = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetRgbStroke)
			{
				contentOperator = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetCmykFill)
			{
				contentOperator = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetCmykStroke)
			{
				contentOperator = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetFlatnessTolerance)
			{
				contentOperator = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetLineJoin)
			{
				// The line join arrives as a double and is truncated to int before the enum cast.
				// For example, 1.0 becomes (PdfLineJoin)1.
				contentOperator = new PdfSetLineJoinOperator((PdfLineJoin)(int)doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetLineCap)
			{
				contentOperator = new PdfSetLineCapOperator((PdfLineCap)(int)doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.LineTo)
			{
				contentOperator = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.MoveTo)
			{
				contentOperator = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetMiterLimit)
			{
				contentOperator = new PdfSetMiterLimitOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.Rectangle)
			{
				contentOperator = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetFillColor)
			{
				// Index 0 gives the number of color components. For example, "0.2 0.4 0.6 sc"
				// arrives as {3, 0.2, 0.4, 0.6}, which yields a 3-element array copied from index
				// 1.
				double[] array = new double[(int)doubleOperands[0]];
				Array.Copy(doubleOperands, 1, array, 0, array.Length);
				contentOperator = new PdfSetFillColorOperator(array);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetStrokeColor)
			{
				double[] array2 = new double[(int)doubleOperands[0]];
				Array.Copy(doubleOperands, 1, array2, 0, array2.Length);
				contentOperator = new PdfSetStrokeColorOperator(array2);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetFillColorN)
			{
				double[] array3 = null;
				// When there are no numeric operands, the component array stays null instead of
				// being empty, and only the pattern name may be set.
				if (doubleOperands[0] > 0.0)
				{
					array3 = new double[(int)doubleOperands[0]];
					Array.Copy(doubleOperands, 1, array3, 0, array3.Length);
				}
				PdfCosName patternResourceName = null;
				// The pattern name is optional, and a first object operand that is not a name also
				// leaves it null.
				if (objectOperands.Count > 0)
				{
					patternResourceName = (objectOperands[0] as PdfCosName);
				}
				contentOperator = new PdfSetFillColorNOperator(array3, patternResourceName);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				double[] array4 = null;
				if (doubleOperands[0] > 0.0)
				{
					array4 = new double[(int)doubleOperands[0]];
					Array.Copy(doubleOperands, 1, array4, 0, array4.Length);
				}
				PdfCosName patternResourceName2 = null;
				if (objectOperands.Count > 0)
				{
					patternResourceName2 = (objectOperands[0] as PdfCosName);
				}
				contentOperator = new PdfSetStrokeColorNOperator(array4, patternResourceName2);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				contentOperator = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.MoveTextPosition)
			{
				contentOperator = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				contentOperator = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextLeading)
			{
				contentOperator = new PdfSetTextLeadingOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextMatrix)
			{
				contentOperator = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextRendering)
			{
				contentOperator = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextRise)
			{
				contentOperator = new PdfSetTextRiseOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetWordSpacing)
			{
				contentOperator = new PdfSetWordSpacingOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				contentOperator = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.VCurveTo)
			{
				contentOperator = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetLineWidth)
			{
				contentOperator = new PdfSetLineWidthOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.YCurveTo)
			{
				contentOperator = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				// Both the name and the resolved color-space object stay null when there are no
				// object operands, so CreateFromCosColorSpace receives null.
				PdfCosName pdfCosName = null;
				PdfCosObject dataSource = null;
				if (objectOperands.Count > 0)
				{
					pdfCosName = (objectOperands[0] as PdfCosName);
					// The name is first looked up among the container's color-space resources.
					dataSource = (context as PdfContentStreamContainer).GetColorSpaceResource(pdfCosName);
					// When no resource entry matches, the name object itself is handed to
					// CreateFromCosColorSpace. This covers color spaces that are named directly
					// rather than defined as resources.
					if (dataSource == null)
					{
						dataSource = pdfCosName;
					}
				}
				// The container is attached as the operator's Context alongside the built color
				// space.
				contentOperator = new PdfSetFillColorSpaceOperator(pdfCosName, PdfColorSpace.CreateFromCosColorSpace(dataSource))
				{
					Context = (context as PdfContentStreamContainer)
				};
			}
			else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// Same lookup and fallback as the fill color-space branch, applied to the stroke
				// color space.
				PdfCosName pdfCosName2 = null;
				PdfCosObject dataSource2 = null;
				if (objectOperands.Count > 0)
				{
					pdfCosName2 = (objectOperands[0] as PdfCosName);
					dataSource2 = (context as PdfContentStreamContainer).GetColorSpaceResource(pdfCosName2);
					if (dataSource2 == null)
					{
						dataSource2 = pdfCosName2;
					}
				}
				contentOperator = new PdfSetStrokeColorSpaceOperator(pdfCosName2, PdfColorSpace.CreateFromCosColorSpace(dataSource2))
				{
					Context = (context as PdfContentStreamContainer)
				};
			}
			else if (operatorType == PdfContentStreamOperatorType.SetGraphicsState)
			{
				PdfCosName resourceName = null;
				if (objectOperands.Count > 0)
				{
					resourceName = (objectOperands[0] as PdfCosName);
				}
				contentOperator = new PdfSetGraphicsStateOperator(resourceName);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetShading)
			{
				// The shading dictionary stays null when there are no operands, when the name is
				// unknown, or when the resource is not a PdfCosDictionaryContainer.
				PdfCosName pdfCosName3 = null;
				PdfCosDictionaryContainer pdfCosDictionaryContainer = null;
				if (objectOperands.Count > 0)
				{
					pdfCosName3 = (objectOperands[0] as PdfCosName);
					pdfCosDictionaryContainer = ((context as PdfContentStreamContainer).GetShadingResource(pdfCosName3) as PdfCosDictionaryContainer);
				}
				contentOperator = new PdfSetShadingOperator(pdfCosName3, pdfCosDictionaryContainer);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetRenderingIntent)
			{
				PdfCosName pdfCosName4 = null;
				if (objectOperands.Count > 0)
				{
					pdfCosName4 = (objectOperands[0] as PdfCosName);
				}
				contentOperator = new PdfSetRenderingIntentOperator(pdfCosName4);
			}
			else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				PdfCosName tag = null;
				if (objectOperands.Count > 0)
				{
					tag = (objectOperands[0] as PdfCosName);
				}
				// The tag is optional, while the property list is taken from the second object
				// operand.
				contentOperator = new PdfBeginMarkedContentPropertyListOperator(tag, objectOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				PdfCosName tag2 = null;
				if (objectOperands.Count > 0)
				{
					tag2 = (objectOperands[0] as PdfCosName);
				}
				contentOperator = new PdfBeginMarkedContentOperator(tag2);
			}
			else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
			{
				PdfCosName tag3 = null;
				if (objectOperands.Count > 0)
				{
					tag3 = (objectOperands[0] as PdfCosName);
				}
				// Same operand layout as the property-list form above: a name first, then the
				// property list.
				contentOperator = new PdfDefineMarkedContentPropertyListOperator(tag3, objectOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContent)
			{
				PdfCosName tag4 = null;
				if (objectOperands.Count > 0)
				{
					tag4 = (objectOperands[0] as PdfCosName);
				}
				contentOperator = new PdfDefineMarkedContentOperator(tag4);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				// The dash array is in the object operands, while the dash phase is numeric
				// operand 1.
				PdfCosArray pdfCosArray = null;
				if (objectOperands.Count > 0)
				{
					pdfCosArray = (objectOperands[0] as PdfCosArray);
				}
				// When the first object operand is not an array, the dash values passed on are
				// null. Otherwise they come from FormatPlugin on the array.
				contentOperator = new PdfSetLineDashPatternOperator((pdfCosArray != null) ? pdfCosArray.FormatPlugin() : null, doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.DisplayXObject)
			{
				// The XObject name is resolved against the container's resources, and any result
				// that is not a stream is treated as missing.
				PdfCosName pdfCosName5 = objectOperands[0] as PdfCosName;
				PdfContentStreamContainer pdfContentStreamContainer = context as PdfContentStreamContainer;
				PdfCosStream pdfCosStream = pdfContentStreamContainer.GetXObjectResource(pdfCosName5) as PdfCosStream;
				PdfImageVisualObject pdfImageVisualObject = null;
				// Image visual objects are optional here. Unlike the path branches, this branch
				// checks that the list has an entry before reading it.
				if (visualObjectParser != null && visualObjectParser.DisableSolution.Count > 0)
				{
					pdfImageVisualObject = (visualObjectParser.DisableSolution[0] as PdfImageVisualObject);
					visualObjectParser.DisableSolution.Clear();
				}
				if (pdfCosStream != null)
				{
					// A value read from the stream is compared with a second value from
					// EditComponent. A match selects the image operator, which keeps the stream,
					// and anything else selects the form operator, which keeps only the name.
					if (pdfCosStream.ReplaceSolution(EmulatorEventArgs.EditComponent(439), null) == EmulatorEventArgs.EditComponent(12840))
					{
						contentOperator = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, pdfCosStream, pdfImageVisualObject);
					}
					else
					{
						contentOperator = new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);
					}
				}
				else
				{
					// When the resource is missing, an image operator is still produced, with a
					// null stream.
					contentOperator = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, null, pdfImageVisualObject);
				}
				// Every XObject operator built above gets the container as its Context.
				contentOperator.Context = pdfContentStreamContainer;
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// A font object is built only when the name resolves to a font resource
				// dictionary. The size, numeric operand 1, is passed either way.
				PdfCosName pdfCosName6 = null;
				PdfFont font = null;
				if (objectOperands.Count > 0)
				{
					pdfCosName6 = (objectOperands[0] as PdfCosName);
					PdfCosDictionary fontResource = (context as PdfContentStreamContainer).GetFontResource(pdfCosName6);
					if (fontResource != null)
					{
						font = PdfFont.OrderAssistant(fontResource);
					}
				}
				contentOperator = new PdfSetTextFontAndSizeOperator(pdfCosName6, doubleOperands[1], font)
				{
					Context = (context as PdfContentStreamContainer)
				};
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText)
			{
				// The string operand is null when missing or not a string, and the text visual
				// object is taken from the secondary parser when one is waiting.
				PdfCosString pdfCosString = null;
				if (objectOperands.Count > 0)
				{
					pdfCosString = (objectOperands[0] as PdfCosString);
				}
				PdfTextVisualObject pdfTextVisualObject = null;
				if (visualObjectParser != null && visualObjectParser.DisableSolution.Count > 0)
				{
					pdfTextVisualObject = (visualObjectParser.DisableSolution[0] as PdfTextVisualObject);
					visualObjectParser.DisableSolution.Clear();
				}
				contentOperator = new PdfShowTextOperator(pdfCosString, pdfTextVisualObject);
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText2)
			{
				// The array form takes a PdfCosArray as its first object operand instead of a
				// single string.
				PdfCosArray pdfCosArray2 = null;
				if (objectOperands.Count > 0)
				{
					pdfCosArray2 = (objectOperands[0] as PdfCosArray);
				}
				PdfTextVisualObject pdfTextVisualObject2 = null;
				if (visualObjectParser != null && visualObjectParser.DisableSolution.Count > 0)
				{
					pdfTextVisualObject2 = (visualObjectParser.DisableSolution[0] as PdfTextVisualObject);
					visualObjectParser.DisableSolution.Clear();
				}
				contentOperator = new PdfShowText2Operator(pdfCosArray2, pdfTextVisualObject2);
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText3)
			{
				PdfCosString pdfCosString2 = null;
				if (objectOperands.Count > 0)
				{
					pdfCosString2 = (objectOperands[0] as PdfCosString);
				}
				PdfTextVisualObject pdfTextVisualObject3 = null;
				if (visualObjectParser != null && visualObjectParser.DisableSolution.Count > 0)
				{
					pdfTextVisualObject3 = (visualObjectParser.DisableSolution[0] as PdfTextVisualObject);
					visualObjectParser.DisableSolution.Clear();
				}
				contentOperator = new PdfShowText3Operator(pdfCosString2, pdfTextVisualObject3);
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText4)
			{
				PdfCosString pdfCosString3 = null;
				if (objectOperands.Count > 0)
				{
					pdfCosString3 = (objectOperands[0] as PdfCosString);
				}
				PdfTextVisualObject pdfTextVisualObject4 = null;
				if (visualObjectParser != null && visualObjectParser.DisableSolution.Count > 0)
				{
					pdfTextVisualObject4 = (visualObjectParser.DisableSolution[0] as PdfTextVisualObject);
					visualObjectParser.DisableSolution.Clear();
				}
				// This text form also carries two numeric operands, at indexes 1 and 2, ahead of
				// the string.
				contentOperator = new PdfShowText4Operator(pdfCosString3, doubleOperands[1], doubleOperands[2], pdfTextVisualObject4);
			}
			else if (operatorType == PdfContentStreamOperatorType.BeginImage)
			{
				// With the secondary parser active, its image visual object already holds the
				// image. The stream bytes are copied out with ToArray and passed with the image's
				// CosStream.
				if (visualObjectParser != null && visualObjectParser.DisableSolution.Count > 0)
				{
					PdfImageVisualObject pdfImageVisualObject2 = (visualObjectParser.DisableSolution[0] as PdfImageVisualObject);
					visualObjectParser.DisableSolution.Clear();
					contentOperator = new PdfBeginImageDataOperator(pdfImageVisualObject2.Image.CosStream, pdfImageVisualObject2.Image.ImageStream.ToArray(), pdfImageVisualObject2);
				}
				else
				{
					// Without the secondary parser, the inline image dictionary is produced from
					// the base parser's lastFont and workBuffer state at offset 0.
					PdfCosDictionary pdfCosDictionary = lastFont.FindContext(workBuffer, 0L, 0);
					// The CS and ColorSpace entries are read before the dictionary changes, and
					// they are kept on the operator as OriginalColorSpaceID and
					// OriginalColorSpace.
					PdfCosName pdfCosName7 = pdfCosDictionary[PdfNames.CS] as PdfCosName;
					// HandleInlineImage builds the image from the dictionary, and its ImageStream
					// supplies the bytes stored on the operator.
					PdfVisualImage pdfVisualImage = HandleInlineImage(context as PdfContentStreamContainer, pdfCosDictionary, true, null);
					PdfCosObject pdfCosObject = pdfCosDictionary[PdfNames.ColorSpace];
					// The array is sized to the stream length and wrapped by a fixed-capacity
					// MemoryStream, so WriteTo fills exactly that array.
					byte[] array5 = new byte[pdfVisualImage.ImageStream.Length];
					MemoryStream memoryStream = new MemoryStream(array5);
					pdfVisualImage.ImageStream.WriteTo(memoryStream);
					// For image masks, each byte is bitwise complemented. For example, 0x0F
					// becomes 0xF0.
					if (pdfVisualImage.IsImageMask)
					{
						for (int i = 0; i < array5.Length; i++)
						{
							array5[i] = (byte)(~array5[i]);
						}
					}
					// The Filter entry is removed, so the dictionary handed to the operator names
					// no filter alongside the copied bytes.
					pdfCosDictionary[PdfNames.Filter] = (PdfCosObject)null;
					contentOperator = new PdfBeginImageDataOperator(pdfCosDictionary, array5)
					{
						OriginalColorSpace = pdfCosObject,
						OriginalColorSpaceID = pdfCosName7
					};
				}
			}
			// Returns null for any operator type that no branch above handles, and HandleOperator
			// then skips forwarding it.
			return contentOperator;
		}
	}
}
