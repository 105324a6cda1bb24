/*
 * Turns each content-stream operator reported by the base parser into a typed
 * PdfContentStreamOperator object and passes it, with its ancestor dictionaries, to the
 * PdfPageTransform given at construction. When that transform enables extended operator
 * information, a SymbolLoader runs alongside and handles every operator first. The visual object
 * it leaves in its FreeActivity list is then attached to the path, clipping, text or image
 * operator being built, and the list is emptied. Numeric operands arrive with a count in slot 0
 * and values from slot 1, while names, strings and arrays come in the object operand list.
 * Resource names for color spaces, shadings, fonts and XObjects are resolved against the content
 * stream container held as the parser context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Transforms;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Receives operators from the base parser through HandleOperator and hands built operator
	/// objects to fontSet; the base class supplies the context, the operand buffers and the parsing
	/// loop.
	/// </summary>
	internal class SolutionHelper : PdfContentParser
	{
		/// <summary>
		/// Receiver of every built operator; its EnableExtendedOperatorInformation flag is also
		/// read once in the constructor to decide whether the mirror parser exists.
		/// </summary>
		private PdfPageTransform fontSet;

		/// <summary>
		/// Optional mirror parser that supplies visual objects; it stays null unless the flag was
		/// set, and each use below checks for null, so operators are still built without visual
		/// objects.
		/// </summary>
		private SymbolLoader currentContainer;

		internal SolutionHelper(PdfContentStreamContainer activeValues, PdfPageTransform urlDisposed, byte[] keywordsMap)
			: base(activeValues, keywordsMap)
		{
			fontSet = urlDisposed;
			// The mirror is given the same container and keyword map as this parser, so both
			// resolve the same resources while handling the same operators.
			if (urlDisposed.EnableExtendedOperatorInformation)
			{
				currentContainer = new SymbolLoader(activeValues, -1, keywordsMap);
				// The mirror's context wraps the container's own ContentStreamContainer with two
				// flags whose effect lies inside DomainList.
				currentContainer.Context = new DomainList(null)
				{
					CheckTextFile = activeValues.ContentStreamContainer, 
					HideServer = false, 
					ClearConfig = true
				};
			}
		}

		/// <summary>
		/// Called once per operator. doubleOperands[0] holds the count of numeric operands and the
		/// values start at index 1, so a fill with 1 0 0 arrives as {3, 1, 0, 0} and SetRgbFill
		/// reads indexes 1 to 3. At most one operator object is built per call.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (currentContainer != null)
			{
				// The mirror must handle the operator before FreeActivity is read below; otherwise
				// the visual object for this operator would not exist yet.
				currentContainer.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}
			// Stays null for any operator type not matched below, which later decides whether
			// anything is forwarded.
			PdfContentStreamOperator pdfContentStreamOperator = null;
			switch (operatorType)
			{
			// Operators without operands become a plain PdfContentStreamOperator that carries only
			// its type.
			case PdfContentStreamOperatorType.BeginText:
			case PdfContentStreamOperatorType.BeginCompatibilitySection:
			case PdfContentStreamOperatorType.EndMarkedContent:
			case PdfContentStreamOperatorType.EndText:
			case PdfContentStreamOperatorType.EndCompatibilitySection:
			case PdfContentStreamOperatorType.CloseSubpath:
			case PdfContentStreamOperatorType.SaveGraphicsState:
			case PdfContentStreamOperatorType.RestoreGraphicsState:
			case PdfContentStreamOperatorType.MoveStartNextTextLine:
				pdfContentStreamOperator = new PdfContentStreamOperator(operatorType);
				break;
			default:
				// Path painting operators finish a path, so the mirror's completed path object is
				// attached to them.
				switch (operatorType)
				{
				case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
				case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
				case PdfContentStreamOperatorType.FillNonZeroStroke:
				case PdfContentStreamOperatorType.FillEvenOddStroke:
				case PdfContentStreamOperatorType.FillNonZero:
				case PdfContentStreamOperatorType.FillNonZero2:
				case PdfContentStreamOperatorType.FillOddEven:
				case PdfContentStreamOperatorType.EndPath:
				case PdfContentStreamOperatorType.Stroke:
				case PdfContentStreamOperatorType.CloseStroke:
				{
					PdfPathVisualObject pdfPathVisualObject = null;
					if (currentContainer != null)
					{
						// Takes the first entry the mirror produced for this operator; the as cast
						// gives null if that entry is another kind of visual object.
						pdfPathVisualObject = currentContainer.FreeActivity[0] as PdfPathVisualObject;
						// Clearing stops this entry from being picked up by a later operator.
						currentContainer.FreeActivity.Clear();
					}
					pdfContentStreamOperator = new PdfPathPaintingOperator(operatorType, pdfPathVisualObject);
					break;
				}
				default:
					// Clipping operators obtain their path from the mirror in the same way as
					// painting operators.
					if (operatorType == PdfContentStreamOperatorType.SetClipNonZero || operatorType == PdfContentStreamOperatorType.SetClipEvenOdd)
					{
						PdfPathVisualObject pdfPathClipping = null;
						if (currentContainer != null)
						{
							pdfPathClipping = currentContainer.FreeActivity[0] as PdfPathVisualObject;
							currentContainer.FreeActivity.Clear();
						}
						pdfContentStreamOperator = new PdfPathClippingOperator(operatorType, pdfPathClipping);
					}
					else if (operatorType == PdfContentStreamOperatorType.CCurveTo)
					{
						// The six curve operands are passed in stream order from indexes 1 to 6.
						pdfContentStreamOperator = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					}
					else if (operatorType == PdfContentStreamOperatorType.ConcatenateMatrix)
					{
						// The six matrix values are read from indexes 1 to 6 in the order they
						// appear in the stream.
						pdfContentStreamOperator = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidth)
					{
						pdfContentStreamOperator = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
					{
						pdfContentStreamOperator = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetGrayFill)
					{
						pdfContentStreamOperator = new PdfSetGrayFillOperator(doubleOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetGrayStroke)
					{
						pdfContentStreamOperator = new PdfSetGrayStrokeOperator(doubleOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetRgbFill)
					{
						pdfContentStreamOperator = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetRgbStroke)
					{
						pdfContentStreamOperator = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetCmykFill)
					{
						pdfContentStreamOperator = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetCmykStroke)
					{
						pdfContentStreamOperator = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetFlatnessTolerance)
					{
						pdfContentStreamOperator = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetLineJoin)
					{
						// The operand is truncated to int before the enum cast, so 1.0 gives join
						// value 1, and 1.9 would also give 1.
						pdfContentStreamOperator = new PdfSetLineJoinOperator((PdfLineJoin)(int)doubleOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetLineCap)
					{
						// Line cap is converted in the same way as line join.
						pdfContentStreamOperator = new PdfSetLineCapOperator((PdfLineCap)(int)doubleOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.LineTo)
					{
						pdfContentStreamOperator = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
					}
					else if (operatorType == PdfContentStreamOperatorType.MoveTo)
					{
						pdfContentStreamOperator = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetMiterLimit)
					{
						pdfContentStreamOperator = new PdfSetMiterLimitOperator(doubleOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.Rectangle)
					{
						pdfContentStreamOperator = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetFillColor)
					{
						// Variable-length color: the count in slot 0 sizes the copy, so {4, 0.1,
						// 0.2, 0.3, 0.4} yields the components {0.1, 0.2, 0.3, 0.4}.
						double[] array21 = new double[(int)doubleOperands[0]];
						Array.Copy(doubleOperands, 1, array21, 0, array21.Length);
						pdfContentStreamOperator = new PdfSetFillColorOperator(array21);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetStrokeColor)
					{
						double[] array22 = new double[(int)doubleOperands[0]];
						Array.Copy(doubleOperands, 1, array22, 0, array22.Length);
						pdfContentStreamOperator = new PdfSetStrokeColorOperator(array22);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetFillColorN)
					{
						double[] array23 = null;
						// With a count of 0 the component array stays null, as when a color is
						// given only by a pattern name.
						if (doubleOperands[0] > 0.0)
						{
							array23 = new double[(int)doubleOperands[0]];
							Array.Copy(doubleOperands, 1, array23, 0, array23.Length);
						}
						PdfCosName name10 = null;
						// The optional name operand comes from the object list; an operand that is
						// not a name becomes null.
						if (objectOperands.Count > 0)
						{
							name10 = (objectOperands[0] as PdfCosName);
						}
						pdfContentStreamOperator = new PdfSetFillColorNOperator(array23, name10);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorN)
					{
						// Same operand layout and null handling as the fill variant above.
						double[] array24 = null;
						if (doubleOperands[0] > 0.0)
						{
							array24 = new double[(int)doubleOperands[0]];
							Array.Copy(doubleOperands, 1, array24, 0, array24.Length);
						}
						PdfCosName name11 = null;
						if (objectOperands.Count > 0)
						{
							name11 = (objectOperands[0] as PdfCosName);
						}
						pdfContentStreamOperator = new PdfSetStrokeColorNOperator(array24, name11);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetCharacterSpacing)
					{
						pdfContentStreamOperator = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.MoveTextPosition)
					{
						pdfContentStreamOperator = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
					}
					else if (operatorType == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
					{
						pdfContentStreamOperator = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetTextLeading)
					{
						pdfContentStreamOperator = new PdfSetTextLeadingOperator(doubleOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetTextMatrix)
					{
						pdfContentStreamOperator = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetTextRendering)
					{
						// Render mode is truncated to int, as line join and line cap are.
						pdfContentStreamOperator = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetTextRise)
					{
						pdfContentStreamOperator = new PdfSetTextRiseOperator(doubleOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetWordSpacing)
					{
						pdfContentStreamOperator = new PdfSetWordSpacingOperator(doubleOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetTextHorizontalScaling)
					{
						pdfContentStreamOperator = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.VCurveTo)
					{
						pdfContentStreamOperator = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetLineWidth)
					{
						pdfContentStreamOperator = new PdfSetLineWidthOperator(doubleOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.YCurveTo)
					{
						pdfContentStreamOperator = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetFillColorSpace)
					{
						PdfCosName cosName3 = null;
						PdfCosObject cosObject2 = null;
						if (objectOperands.Count > 0)
						{
							cosName3 = (objectOperands[0] as PdfCosName);
							// The name is first looked up among the container's color space
							// resources. A name with no resource entry, such as a device color
							// space name, is passed on as the name itself. With no object operand
							// at all, both stay null.
							cosObject2 = (context as PdfContentStreamContainer).GetColorSpaceResource(cosName3);
							if (cosObject2 == null)
							{
								cosObject2 = cosName3;
							}
						}
						pdfContentStreamOperator = new PdfSetFillColorSpaceOperator(cosName3, PdfColorSpace.CreateFromCosColorSpace(cosObject2));
						pdfContentStreamOperator.Context = (context as PdfContentStreamContainer);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorSpace)
					{
						PdfCosName cosName4 = null;
						PdfCosObject cosObject3 = null;
						if (objectOperands.Count > 0)
						{
							cosName4 = (objectOperands[0] as PdfCosName);
							// Same resolution as the fill color space: resource first, then the
							// bare name.
							cosObject3 = (context as PdfContentStreamContainer).GetColorSpaceResource(cosName4);
							if (cosObject3 == null)
							{
								cosObject3 = cosName4;
							}
						}
						pdfContentStreamOperator = new PdfSetStrokeColorSpaceOperator(cosName4, PdfColorSpace.CreateFromCosColorSpace(cosObject3));
						pdfContentStreamOperator.Context = (context as PdfContentStreamContainer);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetGraphicsState)
					{
						PdfCosName cosName5 = null;
						if (objectOperands.Count > 0)
						{
							cosName5 = (objectOperands[0] as PdfCosName);
						}
						// Only the name is kept; the graphics state resource is not resolved here.
						pdfContentStreamOperator = new PdfSetGraphicsStateOperator(cosName5);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetShading)
					{
						PdfCosName cosName6 = null;
						PdfCosDictionaryContainer pdfCosDictionaryContainer2 = null;
						if (objectOperands.Count > 0)
						{
							cosName6 = (objectOperands[0] as PdfCosName);
							// A shading resource that is missing, or is not a dictionary
							// container, leaves the second argument null while the name is still
							// kept.
							pdfCosDictionaryContainer2 = ((context as PdfContentStreamContainer).GetShadingResource(cosName6) as PdfCosDictionaryContainer);
						}
						pdfContentStreamOperator = new PdfSetShadingOperator(cosName6, pdfCosDictionaryContainer2);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetRenderingIntent)
					{
						PdfCosName intent = null;
						if (objectOperands.Count > 0)
						{
							intent = (objectOperands[0] as PdfCosName);
						}
						pdfContentStreamOperator = new PdfSetRenderingIntentOperator(intent);
					}
					else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
					{
						PdfCosName tag2 = null;
						if (objectOperands.Count > 0)
						{
							tag2 = (objectOperands[0] as PdfCosName);
						}
						// The property list operand at index 1 of the object list is passed
						// unchanged.
						pdfContentStreamOperator = new PdfBeginMarkedContentPropertyListOperator(tag2, objectOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContent)
					{
						PdfCosName tag3 = null;
						if (objectOperands.Count > 0)
						{
							tag3 = (objectOperands[0] as PdfCosName);
						}
						pdfContentStreamOperator = new PdfBeginMarkedContentOperator(tag3);
					}
					else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
					{
						PdfCosName tag4 = null;
						if (objectOperands.Count > 0)
						{
							tag4 = (objectOperands[0] as PdfCosName);
						}
						pdfContentStreamOperator = new PdfDefineMarkedContentPropertyListOperator(tag4, objectOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContent)
					{
						PdfCosName tag5 = null;
						if (objectOperands.Count > 0)
						{
							tag5 = (objectOperands[0] as PdfCosName);
						}
						pdfContentStreamOperator = new PdfDefineMarkedContentOperator(tag5);
					}
					else if (operatorType == PdfContentStreamOperatorType.SetLineDashPattern)
					{
						PdfCosArray pdfCosArray6 = null;
						if (objectOperands.Count > 0)
						{
							pdfCosArray6 = (objectOperands[0] as PdfCosArray);
						}
						// A dash array is converted with RegisterTreeNode, and a missing or
						// non-array operand gives null. The number at index 1 is the dash phase.
						pdfContentStreamOperator = new PdfSetLineDashPatternOperator((pdfCosArray6 != null) ? pdfCosArray6.RegisterTreeNode() : null, doubleOperands[1]);
					}
					else if (operatorType == PdfContentStreamOperatorType.DisplayXObject)
					{
						PdfCosName name12 = objectOperands[0] as PdfCosName;
						PdfContentStreamContainer pdfContentStreamContainer = context as PdfContentStreamContainer;
						// The XObject is resolved by name; a missing or non-stream resource gives
						// null.
						PdfCosStream xobject = pdfContentStreamContainer.GetXObjectResource(name12) as PdfCosStream;
						PdfImageVisualObject pdfImageVisualObject3 = null;
						// Any visual object the mirror produced is taken and cleared here, before
						// the kind of XObject is known, so a form XObject also empties the list.
						if (currentContainer != null && currentContainer.FreeActivity.Count > 0)
						{
							pdfImageVisualObject3 = (currentContainer.FreeActivity[0] as PdfImageVisualObject);
							currentContainer.FreeActivity.Clear();
						}
						if (xobject != null)
						{
							// A value read from the stream under one TestLine key is compared with
							// another TestLine constant. A match builds an image operator that
							// carries the stream; anything else builds a form operator that keeps
							// only the name.
							if (xobject.RegisterActivator(SolutionQueue.TestLine(439), null) == SolutionQueue.TestLine(12840))
							{
								pdfContentStreamOperator = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, xobject, pdfImageVisualObject3);
							}
							else
							{
								pdfContentStreamOperator = new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);
							}
						}
						else
						{
							// An unresolved name still yields an image operator, with a null
							// stream and whatever visual object was taken.
							pdfContentStreamOperator = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, null, pdfImageVisualObject3);
						}
						// Set after the branch so that the container is attached whichever XObject
						// operator was chosen.
						pdfContentStreamOperator.Context = pdfContentStreamContainer;
					}
					else if (operatorType == PdfContentStreamOperatorType.SetTextFontAndSize)
					{
						PdfCosName cosName7 = null;
						PdfFont font = null;
						if (objectOperands.Count > 0)
						{
							cosName7 = (objectOperands[0] as PdfCosName);
							// A font is built only when the name resolves to a font dictionary.
							// Otherwise the operator carries the name and size with a null font.
							PdfCosDictionary fontResource = (context as PdfContentStreamContainer).GetFontResource(cosName7);
							if (fontResource != null)
							{
								font = PdfFont.BuildServer(fontResource);
							}
						}
						pdfContentStreamOperator = new PdfSetTextFontAndSizeOperator(cosName7, doubleOperands[1], font)
						{
							Context = (context as PdfContentStreamContainer)
						};
					}
					else if (operatorType == PdfContentStreamOperatorType.ShowText)
					{
						// Each show-text variant pairs its string or array operand with the text
						// object the mirror produced. That object is null when the mirror is off
						// or produced nothing.
						PdfCosString pdfCosString = null;
						if (objectOperands.Count > 0)
						{
							pdfCosString = (objectOperands[0] as PdfCosString);
						}
						PdfTextVisualObject pdfTextVisualObject = null;
						if (currentContainer != null && currentContainer.FreeActivity.Count > 0)
						{
							pdfTextVisualObject = (currentContainer.FreeActivity[0] as PdfTextVisualObject);
							currentContainer.FreeActivity.Clear();
						}
						pdfContentStreamOperator = new PdfShowTextOperator(pdfCosString, pdfTextVisualObject);
					}
					else if (operatorType == PdfContentStreamOperatorType.ShowText2)
					{
						PdfCosArray pdfCosArray7 = null;
						if (objectOperands.Count > 0)
						{
							pdfCosArray7 = (objectOperands[0] as PdfCosArray);
						}
						PdfTextVisualObject pdfTextVisualObject2 = null;
						if (currentContainer != null && currentContainer.FreeActivity.Count > 0)
						{
							pdfTextVisualObject2 = (currentContainer.FreeActivity[0] as PdfTextVisualObject);
							currentContainer.FreeActivity.Clear();
						}
						pdfContentStreamOperator = new PdfShowText2Operator(pdfCosArray7, pdfTextVisualObject2);
					}
					else if (operatorType == PdfContentStreamOperatorType.ShowText3)
					{
						PdfCosString pdfCosString2 = null;
						if (objectOperands.Count > 0)
						{
							pdfCosString2 = (objectOperands[0] as PdfCosString);
						}
						PdfTextVisualObject pdfTextVisualObject3 = null;
						if (currentContainer != null && currentContainer.FreeActivity.Count > 0)
						{
							pdfTextVisualObject3 = (currentContainer.FreeActivity[0] as PdfTextVisualObject);
							currentContainer.FreeActivity.Clear();
						}
						pdfContentStreamOperator = new PdfShowText3Operator(pdfCosString2, pdfTextVisualObject3);
					}
					else if (operatorType == PdfContentStreamOperatorType.ShowText4)
					{
						PdfCosString pdfCosString3 = null;
						if (objectOperands.Count > 0)
						{
							pdfCosString3 = (objectOperands[0] as PdfCosString);
						}
						PdfTextVisualObject pdfTextVisualObject4 = null;
						if (currentContainer != null && currentContainer.FreeActivity.Count > 0)
						{
							pdfTextVisualObject4 = (currentContainer.FreeActivity[0] as PdfTextVisualObject);
							currentContainer.FreeActivity.Clear();
						}
						// The two numbers at indexes 1 and 2 are passed ahead of the text object,
						// while the string still comes from the object list.
						pdfContentStreamOperator = new PdfShowText4Operator(pdfCosString3, doubleOperands[1], doubleOperands[2], pdfTextVisualObject4);
					}
					else if (operatorType == PdfContentStreamOperatorType.BeginImage)
					{
						// Inline images take one of two paths. The mirror's image object is used
						// when one exists; otherwise the inline dictionary and data are rebuilt
						// here.
						PdfImageVisualObject pdfImageVisualObject4 = null;
						if (currentContainer != null && currentContainer.FreeActivity.Count > 0)
						{
							pdfImageVisualObject4 = (currentContainer.FreeActivity[0] as PdfImageVisualObject);
							currentContainer.FreeActivity.Clear();
							// The mirror's image supplies both the stream dictionary and the
							// bytes. The break leaves the inner switch, so the inline data is not
							// processed a second time here.
							pdfContentStreamOperator = new PdfBeginImageDataOperator(pdfImageVisualObject4.Image.CosStream, pdfImageVisualObject4.Image.ImageStream.ToArray(), pdfImageVisualObject4);
							break;
						}
						// Without the mirror, the image dictionary is read through base-class
						// members and HandleInlineImage builds the image from it. The CS entry and
						// the ColorSpace entry are captured as found.
						PdfCosDictionary pdfCosDictionary6 = optionsLength.ReplaceToolbar(workBuffer, 0L, 0);
						PdfCosName pdfCosName3 = pdfCosDictionary6[PdfNames.CS] as PdfCosName;
						PdfVisualImage pdfVisualImage = HandleInlineImage(context as PdfContentStreamContainer, pdfCosDictionary6, true, null);
						PdfCosObject pdfCosObject = pdfCosDictionary6[PdfNames.ColorSpace];
						// The buffer is sized to the image stream's length. A MemoryStream over a
						// fixed array cannot grow, so WriteTo must fit exactly; a 120-byte stream
						// fills all 120 bytes.
						byte[] array25 = new byte[pdfVisualImage.ImageStream.Length];
						MemoryStream memoryStream = new MemoryStream(array25);
						pdfVisualImage.ImageStream.WriteTo(memoryStream);
						// For image masks every byte is complemented, so 0x0F becomes 0xF0 and
						// each mask bit flips.
						if (pdfVisualImage.IsImageMask)
						{
							for (int n = 0; n < array25.Length; n++)
							{
								array25[n] = (byte)(~array25[n]);
							}
						}
						// Filter is cleared because the bytes handed to the operator come from the
						// built image, not from the raw inline data, so the dictionary must not
						// name a filter for them.
						pdfCosDictionary6[PdfNames.Filter] = null;
						// The short and long color space entries read earlier are kept on the
						// operator as the original color space values.
						pdfContentStreamOperator = new PdfBeginImageDataOperator(pdfCosDictionary6, array25);
						(pdfContentStreamOperator as PdfBeginImageDataOperator).OriginalColorSpace = pdfCosObject;
						(pdfContentStreamOperator as PdfBeginImageDataOperator).OriginalColorSpaceID = pdfCosName3;
					}
					// Ends the inner switch; the outer break follows, so control reaches the
					// forwarding step.
					break;
				}
				break;
			}
			// Unrecognised operator types leave the variable null and are dropped without being
			// forwarded.
			if (pdfContentStreamOperator != null)
			{
				// Every built operator goes to the page transform together with the ancestor
				// dictionaries received from the base parser.
				fontSet.RemoveDirectory(pdfContentStreamOperator, ancestors);
			}
		}
	}
}
