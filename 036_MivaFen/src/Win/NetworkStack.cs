/*
 * Turns each parsed content-stream operator into a typed operator object and passes it to the page
 * transform. The base parser calls HandleOperator once per operator, with numeric operands in
 * doubleOperands and name, string, array and dictionary operands in objectOperands. When extended
 * operator information is enabled, a second XmlFileEditor parses the same bytes first, and the
 * visual object it leaves in GenerateDockingPane is attached to the matching path, text or image
 * operator. Any operator the switch does not list yields no object and is not forwarded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;
// ReSharper disable CheckNamespace

namespace MivaFen.Win
{
	internal class NetworkStack : PdfContentParser
	{
		/// <summary>
		/// Receives every operator built here through FindComponent, together with the ancestors
		/// set passed in by the parser.
		/// </summary>
		private readonly PdfPageTransform pageTransform;
		/// <summary>
		/// Stays null unless the page transform has EnableExtendedOperatorInformation set, so every
		/// use below checks for null first.
		/// </summary>
		private readonly XmlFileEditor extendedParser;

		internal NetworkStack(PdfContentStreamContainer context, PdfPageTransform visitor, byte[] contents)
			: base(context, contents)
		{
			pageTransform = visitor;

			// The editor is built over the same context and contents as this parser, so it sees
			// the same operator sequence.
			if (visitor.EnableExtendedOperatorInformation)
			{
				// The settings below bind the editor to the container's ContentStreamContainer;
				// the property names are kept exactly as the editor defines them.
				extendedParser = new XmlFileEditor(context, -1, contents);
				XmlFileSettings xmlFileSettings = new XmlFileSettings(null);
				xmlFileSettings.EditDatabase = context.ContentStreamContainer;
				xmlFileSettings.ConnectMemory = false;
				xmlFileSettings.ChangePlugin = true;
				extendedParser.Context = xmlFileSettings;
			}
		}

		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The editor must handle the operator before the switch runs, because the cases below
			// read the object it has just put in GenerateDockingPane for this same operator.
			if (extendedParser != null)
			{
				extendedParser.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}

			// Stays null for operator types the switch does not list, and the final null check
			// then skips them.
			PdfContentStreamOperator newVisual = null;

			switch (operatorType)
			{
				// These operators take no operands, so only the operator type is recorded.
				case PdfContentStreamOperatorType.BeginText:
				case PdfContentStreamOperatorType.BeginCompatibilitySection:
				case PdfContentStreamOperatorType.EndMarkedContent:
				case PdfContentStreamOperatorType.EndText:
				case PdfContentStreamOperatorType.EndCompatibilitySection:
				case PdfContentStreamOperatorType.CloseSubpath:
				case PdfContentStreamOperatorType.SaveGraphicsState:
				case PdfContentStreamOperatorType.RestoreGraphicsState:
				case PdfContentStreamOperatorType.MoveStartNextTextLine:
					{
						newVisual = new PdfContentStreamOperator(operatorType);
					}
					break;
				// Path painting ends the current path; the editor's first pending object, cast to
				// a path visual, is attached, and the list is cleared so it cannot be reused by a
				// later operator.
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
						PdfPathVisualObject insertLocation = null;

						if (extendedParser != null)
						{
							// Unlike the text and image cases, this reads entry 0 with no Count
							// check first.
							insertLocation = extendedParser.GenerateDockingPane[0] as PdfPathVisualObject;
							extendedParser.GenerateDockingPane.Clear();
						}

						newVisual = new PdfPathPaintingOperator(operatorType, insertLocation);
					}
					break;
				// Clipping operators take the pending path visual the same way the painting
				// operators above do.
				case PdfContentStreamOperatorType.SetClipNonZero:
				case PdfContentStreamOperatorType.SetClipEvenOdd:
					{
						PdfPathVisualObject insertLocation = null;

						if (extendedParser != null)
						{
							insertLocation = extendedParser.GenerateDockingPane[0] as PdfPathVisualObject;
							extendedParser.GenerateDockingPane.Clear();
						}

						newVisual = new PdfPathClippingOperator(operatorType, insertLocation);
					}
					break;
				// Numeric operands start at index 1 because index 0 holds their count, as the
				// color cases below show; for example "1 2 3 4 5 6 c" arrives as [6, 1, 2, 3, 4,
				// 5, 6].
				case PdfContentStreamOperatorType.CCurveTo:
					newVisual = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.ConcatenateMatrix:
					newVisual = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidth:
					newVisual = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
					newVisual = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					newVisual = new PdfSetGrayFillOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					newVisual = new PdfSetGrayStrokeOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					newVisual = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					newVisual = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					newVisual = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					newVisual = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					newVisual = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					// The operand is cast straight to the enum, so 1 becomes the PdfLineJoin
					// member whose value is 1; a fractional value is truncated by the cast.
					newVisual = new PdfSetLineJoinOperator((PdfLineJoin)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					newVisual = new PdfSetLineCapOperator((PdfLineCap)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.LineTo:
					newVisual = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.MoveTo:
					newVisual = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					newVisual = new PdfSetMiterLimitOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.Rectangle:
					newVisual = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				// The component count is variable, so index 0 sizes the array; "0.2 0.4 0.6 sc"
				// gives doubleOperands [3, 0.2, 0.4, 0.6] and components [0.2, 0.4, 0.6].
				case PdfContentStreamOperatorType.SetFillColor:
					{
						var components = new double[(int)doubleOperands[0]];
						Array.Copy(doubleOperands, 1, components, 0, components.Length);

						newVisual = new PdfSetFillColorOperator(components);
					}
					break;
				case PdfContentStreamOperatorType.SetStrokeColor:
					{
						var components = new double[(int)doubleOperands[0]];
						Array.Copy(doubleOperands, 1, components, 0, components.Length);

						newVisual = new PdfSetStrokeColorOperator(components);
					}
					break;
				// Components and a name may each be absent here: with a count of 0, components
				// stays null and only the name is passed; "/P1 scn" gives a null array and name
				// P1.
				case PdfContentStreamOperatorType.SetFillColorN:
					{
						double[] components = null;

						// Same rule as the fill case above: a count of 0 leaves components null.
						if (doubleOperands[0] > 0)
						{
							components = new double[(int)doubleOperands[0]];
							Array.Copy(doubleOperands, 1, components, 0, components.Length);
						}

						PdfCosName nameOperand = null;

						if (objectOperands.Count > 0)
						{
							nameOperand = objectOperands[0] as PdfCosName;
						}

						newVisual = new PdfSetFillColorNOperator(components, nameOperand);
					}
					break;
				case PdfContentStreamOperatorType.SetStrokeColorN:
					{
						double[] components = null;

						if (doubleOperands[0] > 0)
						{
							components = new double[(int)doubleOperands[0]];
							Array.Copy(doubleOperands, 1, components, 0, components.Length);
						}

						PdfCosName nameOperand = null;

						if (objectOperands.Count > 0)
						{
							nameOperand = objectOperands[0] as PdfCosName;
						}

						newVisual = new PdfSetStrokeColorNOperator(components, nameOperand);
					}
					break;
				case PdfContentStreamOperatorType.SetCharacterSpacing:
					newVisual = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.MoveTextPosition:
					newVisual = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					newVisual = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetTextLeading:
					newVisual = new PdfSetTextLeadingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextMatrix:
					newVisual = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetTextRendering:
					newVisual = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRise:
					newVisual = new PdfSetTextRiseOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetWordSpacing:
					newVisual = new PdfSetWordSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
					newVisual = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					newVisual = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					newVisual = new PdfSetLineWidthOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					newVisual = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				// The name is first looked up among the container's color space resources; if no
				// resource is found, the name itself is used as the color space object before
				// conversion.
				case PdfContentStreamOperatorType.SetFillColorSpace:
					{
						PdfCosName nameOperand = null;
						PdfCosObject colorSpace = null;

						if (objectOperands.Count > 0)
						{
							nameOperand = objectOperands[0] as PdfCosName;
							colorSpace = (context as PdfContentStreamContainer).GetColorSpaceResource(nameOperand);

							if (colorSpace == null)
							{
								colorSpace = nameOperand;
							}
						}

						// With no object operands both values stay null, and
						// CreateFromCosColorSpace is still called with null.
						newVisual = new PdfSetFillColorSpaceOperator(nameOperand, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
						// Only the color space, XObject and font operators are given the container
						// as Context here.
						newVisual.Context = context as PdfContentStreamContainer;
					}
					break;
				// Same resource lookup and name fallback as the fill color space case.
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
					{
						PdfCosName nameOperand = null;
						PdfCosObject colorSpace = null;

						if (objectOperands.Count > 0)
						{
							nameOperand = objectOperands[0] as PdfCosName;
							colorSpace = (context as PdfContentStreamContainer).GetColorSpaceResource(nameOperand);

							if (colorSpace == null)
							{
								colorSpace = nameOperand;
							}
						}

						newVisual = new PdfSetStrokeColorSpaceOperator(nameOperand, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
						newVisual.Context = context as PdfContentStreamContainer;
					}
					break;
				case PdfContentStreamOperatorType.SetGraphicsState:
					{
						PdfCosName nameOperand = null;

						if (objectOperands.Count > 0)
						{
							nameOperand = objectOperands[0] as PdfCosName;
						}

						newVisual = new PdfSetGraphicsStateOperator(nameOperand);
					}
					break;
				// The shading resource is kept only if it is a PdfCosDictionaryContainer; any
				// other type becomes null through the as cast.
				case PdfContentStreamOperatorType.SetShading:
					{
						PdfCosName nameOperand = null;
						PdfCosDictionaryContainer shading = null;

						if (objectOperands.Count > 0)
						{
							nameOperand = objectOperands[0] as PdfCosName;
							shading = (context as PdfContentStreamContainer).GetShadingResource(nameOperand) as PdfCosDictionaryContainer;
						}

						newVisual = new PdfSetShadingOperator(nameOperand, shading);
					}
					break;
				case PdfContentStreamOperatorType.SetRenderingIntent:
					{
						PdfCosName nameOperand = null;

						if (objectOperands.Count > 0)
						{
							nameOperand = objectOperands[0] as PdfCosName;
						}

						newVisual = new PdfSetRenderingIntentOperator(nameOperand);
					}
					break;
				// The tag is guarded by a Count check, but the property list is read from
				// objectOperands[1] directly.
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
					{
						PdfCosName tagOperand = null;

						if (objectOperands.Count > 0)
						{
							tagOperand = objectOperands[0] as PdfCosName;
						}

						newVisual = new PdfBeginMarkedContentPropertyListOperator(tagOperand, objectOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.BeginMarkedContent:
					{
						PdfCosName tagOperand = null;

						if (objectOperands.Count > 0)
						{
							tagOperand = objectOperands[0] as PdfCosName;
						}

						newVisual = new PdfBeginMarkedContentOperator(tagOperand);
					}
					break;
				// Same operand layout as BeginMarkedContentPropertyList: tag at 0, property list
				// at 1.
				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
					{
						PdfCosName tagOperand = null;

						if (objectOperands.Count > 0)
						{
							tagOperand = objectOperands[0] as PdfCosName;
						}

						newVisual = new PdfDefineMarkedContentPropertyListOperator(tagOperand, objectOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.DefineMarkedContent:
					{
						PdfCosName tagOperand = null;

						if (objectOperands.Count > 0)
						{
							tagOperand = objectOperands[0] as PdfCosName;
						}

						newVisual = new PdfDefineMarkedContentOperator(tagOperand);
					}
					break;
				// The dash array comes from objectOperands and the phase from doubleOperands[1]; a
				// missing or non-array operand passes null in place of the extracted pattern.
				case PdfContentStreamOperatorType.SetLineDashPattern:
					{
						PdfCosArray patternOperand = null;

						if (objectOperands.Count > 0)
						{
							patternOperand = objectOperands[0] as PdfCosArray;
						}

						newVisual = new PdfSetLineDashPatternOperator(patternOperand != null ? patternOperand.ExtractCommand() : null, doubleOperands[1]);
					}
					break;
				// The XObject name is resolved against the container's resources to decide whether
				// an image or a form operator is built.
				case PdfContentStreamOperatorType.DisplayXObject:
					{
						PdfCosName xObjectName = objectOperands[0] as PdfCosName;
						PdfContentStreamContainer container = context as PdfContentStreamContainer;
						PdfCosStream resourceXObject = container.GetXObjectResource(xObjectName) as PdfCosStream;
						PdfImageVisualObject insertLocation = null;

						if (extendedParser != null)
						{
							if (extendedParser.GenerateDockingPane.Count > 0)
							{
								insertLocation = extendedParser.GenerateDockingPane[0] as PdfImageVisualObject;
								extendedParser.GenerateDockingPane.Clear();
							}
						}

						if (resourceXObject != null)
						{
							// The value ClearEditor reads from the stream is compared with a
							// second value from ActivatorEditor; a match yields an image operator
							// carrying the stream and any pending image visual, and anything else
							// is treated as a form.
							if (resourceXObject.ClearEditor(ActivatorEditor.ConnectActivity(1103), null) == ActivatorEditor.ConnectActivity(13389))
							{
								newVisual = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, resourceXObject, insertLocation);
							}
							else
							{
								newVisual = new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);
							}
						}
						else
						{
							// With no resource found, an image operator is still created, with a
							// null stream, so the name and any pending visual are kept.
							newVisual = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, (PdfCosStream)null, insertLocation);
						}

						// Context is set after the branch, so all three XObject outcomes share the
						// same container.
						newVisual.Context = container;
					}
					break;
				// A font is built only when the font resource dictionary exists; otherwise the
				// operator keeps the name and size with a null font.
				case PdfContentStreamOperatorType.SetTextFontAndSize:
					{
						PdfCosName nameOperand = null;
						PdfFont font = null;

						if (objectOperands.Count > 0)
						{
							nameOperand = objectOperands[0] as PdfCosName;
							PdfCosDictionary fontDestination = (context as PdfContentStreamContainer).GetFontResource(nameOperand);

							if (fontDestination != null)
							{
								font = PdfFont.PrintAddin(fontDestination);
							}
						}

						newVisual = new PdfSetTextFontAndSizeOperator(nameOperand, doubleOperands[1], font);
						newVisual.Context = context as PdfContentStreamContainer;
					}
					break;
				// The string operand and the pending text visual are taken the same way for all
				// four show-text variants; only the operand types differ.
				case PdfContentStreamOperatorType.ShowText:
					{
						PdfCosString encodedStringOperand = null;

						if (objectOperands.Count > 0)
						{
							encodedStringOperand = objectOperands[0] as PdfCosString;
						}
						PdfTextVisualObject insertLocation = null;

						if (extendedParser != null)
						{
							if (extendedParser.GenerateDockingPane.Count > 0)
							{
								insertLocation = extendedParser.GenerateDockingPane[0] as PdfTextVisualObject;
								extendedParser.GenerateDockingPane.Clear();
							}
						}

						newVisual = new PdfShowTextOperator(encodedStringOperand, insertLocation);
					}
					break;
				// This variant takes an array operand rather than a single string.
				case PdfContentStreamOperatorType.ShowText2:
					{
						PdfCosArray stringArrayOperand = null;

						if (objectOperands.Count > 0)
						{
							stringArrayOperand = objectOperands[0] as PdfCosArray;
						}

						PdfTextVisualObject insertLocation = null;

						if (extendedParser != null)
						{
							if (extendedParser.GenerateDockingPane.Count > 0)
							{
								insertLocation = extendedParser.GenerateDockingPane[0] as PdfTextVisualObject;
								extendedParser.GenerateDockingPane.Clear();
							}
						}

						newVisual = new PdfShowText2Operator(stringArrayOperand, insertLocation);
					}
					break;
				case PdfContentStreamOperatorType.ShowText3:
					{
						PdfCosString encodedStringOperand = null;

						if (objectOperands.Count > 0)
						{
							encodedStringOperand = objectOperands[0] as PdfCosString;
						}

						PdfTextVisualObject insertLocation = null;

						if (extendedParser != null)
						{
							if (extendedParser.GenerateDockingPane.Count > 0)
							{
								insertLocation = extendedParser.GenerateDockingPane[0] as PdfTextVisualObject;
								extendedParser.GenerateDockingPane.Clear();
							}
						}

						newVisual = new PdfShowText3Operator(encodedStringOperand, insertLocation);
					}
					break;
				// The two numeric operands are passed along with the string, in the order they
				// appear in doubleOperands.
				case PdfContentStreamOperatorType.ShowText4:
					{
						PdfCosString encodedStringOperand = null;

						if (objectOperands.Count > 0)
						{
							encodedStringOperand = objectOperands[0] as PdfCosString;
						}

						PdfTextVisualObject insertLocation = null;

						if (extendedParser != null)
						{
							if (extendedParser.GenerateDockingPane.Count > 0)
							{
								insertLocation = extendedParser.GenerateDockingPane[0] as PdfTextVisualObject;
								extendedParser.GenerateDockingPane.Clear();
							}
						}

						newVisual = new PdfShowText4Operator(encodedStringOperand, doubleOperands[1], doubleOperands[2], insertLocation);
					}
					break;
				// If the editor already produced an image visual, its stream dictionary and image
				// bytes are reused, and the break leaves the switch before the inline data is
				// parsed again.
				case PdfContentStreamOperatorType.BeginImage:
					{
						PdfImageVisualObject insertLocation = null;

						if (extendedParser != null)
						{
							if (extendedParser.GenerateDockingPane.Count > 0)
							{
								insertLocation = extendedParser.GenerateDockingPane[0] as PdfImageVisualObject;
								extendedParser.GenerateDockingPane.Clear();

								newVisual = new PdfBeginImageDataOperator((PdfCosDictionary)insertLocation.Image.CosStream, insertLocation.Image.ImageStream.ToArray(), insertLocation);
								break;
							}
						}

						// Otherwise the inline image dictionary is read through
						// containerToken.FindTemplate from workBuffer, and the image is built from
						// it by HandleInlineImage.
						PdfCosDictionary imageDictionary = containerToken.FindTemplate(workBuffer, 0L, 0);
						// Both color space keys are read now, before the dictionary is changed, so
						// the operator can keep the values as they were in the content stream.
						PdfCosName colorSpaceID = imageDictionary[PdfNames.CS] as PdfCosName;
						PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, imageDictionary, true, null);

						PdfCosObject colorSpace = imageDictionary[PdfNames.ColorSpace];

						// The byte array is sized to the stream length, and the fixed-size
						// MemoryStream over it lets WriteTo fill it exactly.
						byte[] inlineImageData = new byte[image.ImageStream.Length];
						MemoryStream buffer = new MemoryStream(inlineImageData);
						image.ImageStream.WriteTo(buffer);

						// For image masks every byte is bitwise complemented, so 0x0F becomes 0xF0
						// and 0xFF becomes 0x00.
						if (image.IsImageMask)
						{
							for (int i = 0; i < inlineImageData.Length; i++)
							{
								inlineImageData[i] = (byte)~inlineImageData[i];
							}
						}

						// The Filter entry is cleared on the dictionary passed with the copied
						// bytes, so the new operator does not name the original filter.
						imageDictionary[PdfNames.Filter] = null;
						newVisual = new PdfBeginImageDataOperator(imageDictionary, inlineImageData);
						((PdfBeginImageDataOperator)newVisual).OriginalColorSpace = colorSpace;
						((PdfBeginImageDataOperator)newVisual).OriginalColorSpaceID = colorSpaceID;
					}
					break;
			}

			// Only operators built above reach the page transform, each with the same ancestors
			// set the parser supplied.
			if (newVisual != null)
			{
				pageTransform.FindComponent(newVisual, ancestors);
			}
		}
	}
}
