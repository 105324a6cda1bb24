/*
 * Turns each operator that the base content parser reads from a page content stream into a typed
 * operator object, then hands that object to a page transform. When the transform asks for
 * extended operator information, the constructor also builds a second parser over the same
 * container and bytes. HandleOperator feeds every operator to that second parser first, so a
 * visual object it records in LoadCommand can be attached to the path, clip, text or image
 * operator built next, after which the list is cleared. Numeric operands arrive with a count at
 * index 0 and their values from index 1, while names, strings and arrays come in the object list.
 * Resource names are resolved through the base parser's context, used as a
 * PdfContentStreamContainer.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using System.IO;
using MivaFen.Transforms;

namespace MivaFen.Mono
{
	internal class PackageEditor : PdfContentParser
	{
		/// <summary>
		/// Second parser that records visual objects in LoadCommand; it stays null unless extended
		/// operator information is enabled, and then every frame passed to an operator below is
		/// null.
		/// </summary>
		private DatabaseInfo parentUserData;
		/// <summary>
		/// Receives each operator object built in HandleOperator, through DisableAddin.
		/// </summary>
		private PdfPageTransform urlEnabled;

		/// <summary>
		/// The parameter parentUserData is the content container and shadows the DatabaseInfo field
		/// of the same name, so only the this-qualified uses below touch the field.
		/// </summary>
		internal PackageEditor(
			PdfContentStreamContainer parentUserData,
			PdfPageTransform urlEnabled,
			byte[] categoryHeader) :
			base(parentUserData, categoryHeader)
		{
			this.urlEnabled = urlEnabled;
			// The flag is read once here, so changing it on the transform later does not create or
			// drop the second parser.
			if (urlEnabled.EnableExtendedOperatorInformation)
			{
				// The second parser reads the same container and the same bytes as this one, so
				// the two see the same operator sequence in step.
				this.parentUserData = new DatabaseInfo(parentUserData, -1, categoryHeader);
				// The second parser gets its own EmulatorSite context, linked to the container's
				// ContentStreamContainer, instead of sharing this parser's context.
				this.parentUserData.Context = new EmulatorSite(null) { RebuildDeployment = parentUserData.ContentStreamContainer,
					                                               ReduceMethod = false,
					                                               FindSymbol = true };
			}
		}

		/// <summary>
		/// Runs once per parsed operator: it forwards the operator to the second parser, picks a
		/// branch by operator type to build a matching operator object, and passes any non-null
		/// result to the transform. Operator types with no branch produce nothing.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// This call must come before the branches below, because they read what the second
			// parser has just added to LoadCommand for this same operator.
			if (parentUserData != null)
			{
				parentUserData.HandleOperator(operatorType, doubleOperands, objectOperands);
			}

			PdfContentStreamOperator newOperator = null;
			// These operators take no operands, so only the type is stored.
			if (operatorType == PdfContentStreamOperatorType.BeginText ||
			    operatorType == PdfContentStreamOperatorType.BeginCompatibilitySection ||
			    operatorType == PdfContentStreamOperatorType.EndMarkedContent ||
			    operatorType == PdfContentStreamOperatorType.EndText ||
			    operatorType == PdfContentStreamOperatorType.EndCompatibilitySection ||
			    operatorType == PdfContentStreamOperatorType.CloseSubpath ||
			    operatorType == PdfContentStreamOperatorType.SaveGraphicsState ||
			    operatorType == PdfContentStreamOperatorType.RestoreGraphicsState ||
			    operatorType == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				newOperator = new PdfContentStreamOperator(operatorType);
			}
			else if (operatorType == PdfContentStreamOperatorType.CloseFillNonZeroStroke ||
			         operatorType == PdfContentStreamOperatorType.CloseFillEvenOddStroke ||
			         operatorType == PdfContentStreamOperatorType.FillNonZeroStroke ||
			         operatorType == PdfContentStreamOperatorType.FillEvenOddStroke ||
			         operatorType == PdfContentStreamOperatorType.FillNonZero ||
			         operatorType == PdfContentStreamOperatorType.FillNonZero2 ||
			         operatorType == PdfContentStreamOperatorType.FillOddEven ||
			         operatorType == PdfContentStreamOperatorType.EndPath ||
			         operatorType == PdfContentStreamOperatorType.Stroke ||
			         operatorType == PdfContentStreamOperatorType.CloseStroke)
			{

				// Painting operators carry the path the second parser built; the frame is null
				// when the list is empty or its first entry is not a path object.
				PdfPathVisualObject pathFrames = null;

				if (parentUserData != null && parentUserData.LoadCommand.Count > 0)
				{
					pathFrames = parentUserData.LoadCommand[0] as PdfPathVisualObject;
					// Clearing after taking the first entry keeps a leftover object from being
					// attached to a later operator; any entries after the first are discarded.
					parentUserData.LoadCommand.Clear();
				}

				newOperator = new PdfPathPaintingOperator(operatorType, pathFrames);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetClipNonZero ||
			         operatorType == PdfContentStreamOperatorType.SetClipEvenOdd)
			{
				// Clipping operators take their path frame the same way painting operators do.
				PdfPathVisualObject pathFrames = null;

				if (parentUserData != null && parentUserData.LoadCommand.Count > 0)
				{
					pathFrames = parentUserData.LoadCommand[0] as PdfPathVisualObject;
					parentUserData.LoadCommand.Clear();
				}

				newOperator = new PdfPathClippingOperator(operatorType, pathFrames);
			}
			else if (operatorType == PdfContentStreamOperatorType.CCurveTo)
			{
				// Index 0 holds the operand count, so the six curve coordinates are read from
				// indexes 1 to 6.
				newOperator = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (operatorType == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				newOperator = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidth)
			{
				newOperator = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
			{
				newOperator = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetGrayFill)
			{
				newOperator = new PdfSetGrayFillOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetGrayStroke)
			{
				newOperator = new PdfSetGrayStrokeOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetRgbFill)
			{
				newOperator = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetRgbStroke)
			{
				newOperator = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetCmykFill)
			{
				newOperator = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetCmykStroke)
			{
				newOperator = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetFlatnessTolerance)
			{
				newOperator = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetLineJoin)
			{
				// The numeric operand is cast straight to the enum, so 1.0 becomes join value 1; a
				// value with no named member still converts without error.
				newOperator = new PdfSetLineJoinOperator((PdfLineJoin)doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetLineCap)
			{
				newOperator = new PdfSetLineCapOperator((PdfLineCap)doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.LineTo)
			{
				newOperator = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.MoveTo)
			{
				newOperator = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetMiterLimit)
			{
				newOperator = new PdfSetMiterLimitOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.Rectangle)
			{
				newOperator = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetFillColor)
			{
				// The array is sized from the count at index 0: for "0.2 0.4 0.6 sc" the operands
				// are [3, 0.2, 0.4, 0.6], giving a three-element copy [0.2, 0.4, 0.6].
				var operands = new double[(int)doubleOperands[0]];
				Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
				newOperator = new PdfSetFillColorOperator(operands);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetStrokeColor)
			{
				var operands = new double[(int)doubleOperands[0]];
				Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
				newOperator = new PdfSetStrokeColorOperator(operands);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetFillColorN)
			{
				double[] operands = null;
				// With a count of zero, for example a pattern given only by name, operands stays
				// null rather than becoming an empty array.
				if (doubleOperands[0] > 0D)
				{
					operands = new double[(int)doubleOperands[0]];
					Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
				}

				PdfCosName pattern = null;
				// The pattern name, when present, comes from the object operands, not the numeric
				// ones.
				if (objectOperands.Count > 0)
				{
					pattern = objectOperands[0] as PdfCosName;
				}

				newOperator = new PdfSetFillColorNOperator(operands, pattern);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				double[] operands = null;
				if (doubleOperands[0] > 0D)
				{
					operands = new double[(int)doubleOperands[0]];
					Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
				}

				PdfCosName pattern = null;
				if (objectOperands.Count > 0)
				{
					pattern = objectOperands[0] as PdfCosName;
				}

				newOperator = new PdfSetStrokeColorNOperator(operands, pattern);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				newOperator = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.MoveTextPosition)
			{
				newOperator = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				newOperator = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextLeading)
			{
				newOperator = new PdfSetTextLeadingOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextMatrix)
			{
				newOperator = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextRendering)
			{
				// The cast truncates toward zero, so 2.0 gives rendering mode 2.
				newOperator = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextRise)
			{
				newOperator = new PdfSetTextRiseOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetWordSpacing)
			{
				newOperator = new PdfSetWordSpacingOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				newOperator = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.VCurveTo)
			{
				newOperator = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetLineWidth)
			{
				newOperator = new PdfSetLineWidthOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.YCurveTo)
			{
				newOperator = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				// With no object operand, both stay null and CreateFromCosColorSpace is called
				// with null.
				PdfCosName colorSpaceName = null;
				PdfCosObject colorSpaceOject = null;
				if (objectOperands.Count > 0)
				{
					colorSpaceName = objectOperands[0] as PdfCosName;
					// The name is first looked up in the container's color space resources.
					colorSpaceOject = (context as PdfContentStreamContainer).GetColorSpaceResource(colorSpaceName);
					if (colorSpaceOject == null)
					{ //if colorspace not resource then colorspace name
						colorSpaceOject = colorSpaceName;
					}
				}

				newOperator = new PdfSetFillColorSpaceOperator(colorSpaceName, PdfColorSpace.CreateFromCosColorSpace(colorSpaceOject));
				// The operator keeps the container as its context, as the font and XObject
				// operators do.
				newOperator.Context = context as PdfContentStreamContainer;
			}
			else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				PdfCosName colorSpaceName = null;
				PdfCosObject colorSpaceOject = null;
				if (objectOperands.Count > 0)
				{
					colorSpaceName = objectOperands[0] as PdfCosName;
					colorSpaceOject = (context as PdfContentStreamContainer).GetColorSpaceResource(colorSpaceName);
					if (colorSpaceOject == null)
					{ //if colorspace not resource then colorspace name
						colorSpaceOject = colorSpaceName;
					}
				}

				newOperator = new PdfSetStrokeColorSpaceOperator(colorSpaceName, PdfColorSpace.CreateFromCosColorSpace(colorSpaceOject));
				newOperator.Context = context as PdfContentStreamContainer;
			}
			else if (operatorType == PdfContentStreamOperatorType.SetGraphicsState)
			{
				PdfCosName graphicsState = null;
				if (objectOperands.Count > 0)
				{
					graphicsState = objectOperands[0] as PdfCosName;
				}

				newOperator = new PdfSetGraphicsStateOperator(graphicsState);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetShading)
			{
				PdfCosName shadingName = null;
				// The shading object is null when the resource is missing or is not a dictionary
				// container, and the name is still stored.
				PdfCosDictionaryContainer shadingObject = null;
				if (objectOperands.Count > 0)
				{
					shadingName = objectOperands[0] as PdfCosName;
					shadingObject = (context as PdfContentStreamContainer).GetShadingResource(shadingName) as PdfCosDictionaryContainer;
				}

				newOperator = new PdfSetShadingOperator(shadingName, shadingObject);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetRenderingIntent)
			{
				PdfCosName renderingIntent = null;
				if (objectOperands.Count > 0)
				{
					renderingIntent = objectOperands[0] as PdfCosName;
				}

				newOperator = new PdfSetRenderingIntentOperator(renderingIntent);
			}
			else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// The tag name, when present, is the first object operand; the property list
				// follows it at index 1.
				PdfCosName tagName = null;
				if (objectOperands.Count > 0)
				{
					tagName = objectOperands[0] as PdfCosName;
				}

				newOperator = new PdfBeginMarkedContentPropertyListOperator(tagName, objectOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				PdfCosName tagName = null;
				if (objectOperands.Count > 0)
				{
					tagName = objectOperands[0] as PdfCosName;
				}

				newOperator = new PdfBeginMarkedContentOperator(tagName);
			}
			else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
			{
				PdfCosName tagName = null;
				if (objectOperands.Count > 0)
				{
					tagName = objectOperands[0] as PdfCosName;
				}

				newOperator = new PdfDefineMarkedContentPropertyListOperator(tagName, objectOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContent)
			{
				PdfCosName tagName = null;
				if (objectOperands.Count > 0)
				{
					tagName = objectOperands[0] as PdfCosName;
				}

				newOperator = new PdfDefineMarkedContentOperator(tagName);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				// The dash array is an object operand, while the dash phase is the first numeric
				// value at index 1.
				PdfCosArray dashArray = null;
				if (objectOperands.Count > 0)
				{
					dashArray = objectOperands[0] as PdfCosArray;
				}

				newOperator = new PdfSetLineDashPatternOperator(dashArray != null ? dashArray.DisposeImage() : null, doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.DisplayXObject)
			{
				// The XObject's resource name is the first object operand; it is resolved through
				// the container.
				PdfCosName xObjectResourceName = objectOperands[0] as PdfCosName;
				var parent = context as PdfContentStreamContainer;

				PdfCosStream xObject = parent.GetXObjectResource(xObjectResourceName) as PdfCosStream;

				PdfImageVisualObject imageFrame = null;

				// Any image frame recorded by the second parser is taken and cleared, even when
				// the XObject turns out to be a form, which does not use it.
				if (parentUserData != null)
				{
					if (parentUserData.LoadCommand.Count > 0)
					{
						imageFrame = parentUserData.LoadCommand[0] as PdfImageVisualObject;
						parentUserData.LoadCommand.Clear();
					}
				}

				if (xObject != null)
				{
					// A value read from the stream dictionary is compared with a fixed value from
					// SymbolSerializer, and equality selects the image operator.
					if (xObject.SearchOutline(SymbolSerializer.PrintGroup(439), null) == SymbolSerializer.PrintGroup(12840))
					{ //X Object is image
						newOperator = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, xObject, imageFrame);
					}
					else
					{ //X Object is form
						newOperator = new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);

					}
				}
				else
				{
					// When the resource cannot be found or is not a stream, an image operator is
					// still built with a null stream so the name is kept.
					newOperator = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, null, imageFrame);
				}

				// The context is set on every DisplayXObject result, whichever of the three
				// operators was built.
				newOperator.Context = parent;
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				PdfCosName fontName = null;
				PdfFont fontObject = null;

				// A font object is built only when the name resolves to a font resource; otherwise
				// the operator keeps the name and size with a null font.
				if (objectOperands.Count > 0)
				{
					fontName = objectOperands[0] as PdfCosName;
					var fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
					if (fontDictionary != null)
					{
						fontObject = PdfFont.CopyDirectory(fontDictionary);
					}
				}

				newOperator = new PdfSetTextFontAndSizeOperator(fontName, doubleOperands[1], fontObject);
				newOperator.Context = context as PdfContentStreamContainer;
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText)
			{
				// The text operand is a string here; the ShowText2 branch below expects an array
				// instead.
				PdfCosString textValue = null;
				if (objectOperands.Count > 0)
				{
					textValue = objectOperands[0] as PdfCosString;
				}

				// The text object the second parser recorded for this show operation is attached
				// to the operator and removed from the list.
				PdfTextVisualObject textFrame = null;
				if (parentUserData != null)
				{
					if (parentUserData.LoadCommand.Count > 0)
					{
						textFrame = parentUserData.LoadCommand[0] as PdfTextVisualObject;
						parentUserData.LoadCommand.Clear();
					}
				}

				newOperator = new PdfShowTextOperator(textValue, textFrame);
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText2)
			{
				PdfCosArray textValue = null;
				if (objectOperands.Count > 0)
				{
					textValue = objectOperands[0] as PdfCosArray;
				}

				PdfTextVisualObject textFrame = null;
				if (parentUserData != null)
				{
					if (parentUserData.LoadCommand.Count > 0)
					{
						textFrame = parentUserData.LoadCommand[0] as PdfTextVisualObject;
						parentUserData.LoadCommand.Clear();
					}
				}

				newOperator = new PdfShowText2Operator(textValue, textFrame);
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText3)
			{
				PdfCosString textValue = null;
				if (objectOperands.Count > 0)
				{
					textValue = objectOperands[0] as PdfCosString;
				}

				PdfTextVisualObject textFrame = null;
				if (parentUserData != null)
				{
					if (parentUserData.LoadCommand.Count > 0)
					{
						textFrame = parentUserData.LoadCommand[0] as PdfTextVisualObject;
						parentUserData.LoadCommand.Clear();
					}
				}

				newOperator = new PdfShowText3Operator(textValue, textFrame);
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText4)
			{
				PdfCosString textValue = null;
				if (objectOperands.Count > 0)
				{
					textValue = objectOperands[0] as PdfCosString;
				}

				PdfTextVisualObject textFrame = null;
				if (parentUserData != null)
				{
					if (parentUserData.LoadCommand.Count > 0)
					{
						textFrame = parentUserData.LoadCommand[0] as PdfTextVisualObject;
						parentUserData.LoadCommand.Clear();
					}
				}

				// This variant also carries two numeric operands, at indexes 1 and 2, ahead of the
				// string.
				newOperator = new PdfShowText4Operator(textValue, doubleOperands[1], doubleOperands[2], textFrame);
			}
			else if (operatorType == PdfContentStreamOperatorType.BeginImage)
			{
				// When the second parser recorded an image object, its cos stream and a byte array
				// of its image stream are reused directly.
				PdfImageVisualObject imageFrame = null;
				if (parentUserData != null)
				{
					if (parentUserData.LoadCommand.Count > 0)
					{
						imageFrame = parentUserData.LoadCommand[0] as PdfImageVisualObject;
						parentUserData.LoadCommand.Clear();
						newOperator = new PdfBeginImageDataOperator(imageFrame.Image.CosStream, imageFrame.Image.ImageStream.ToArray(), imageFrame);
					}
				}

				// Without a recorded image object, the inline image is rebuilt from this parser's
				// own buffer.
				if (imageFrame == null)
				{
					PdfCosDictionary dictionary = versionToken.CloneDirectory(workBuffer, 0, 0);
					// The CS entry is read before HandleInlineImage is called, so it reflects the
					// dictionary as it was parsed.
					PdfCosName originalColorSpaceID = dictionary[PdfNames.CS] as PdfCosName;
					PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, dictionary, true, null);
					PdfCosObject originalColorSpace = dictionary[PdfNames.ColorSpace];
					// The array is sized to the stream length, and the MemoryStream wrapped around
					// it cannot grow, so the copy fills it exactly.
					Byte[] imageBytes = new Byte[image.ImageStream.Length];
					MemoryStream memoryStream = new MemoryStream(imageBytes);
					image.ImageStream.WriteTo(memoryStream);

					// For image masks, every byte is inverted bitwise, so 0x0F becomes 0xF0.
					if (image.IsImageMask)
					{
						for (int i = 0; i < imageBytes.Length; i++)
						{
							imageBytes[i] = (byte)~imageBytes[i];
						}
					}

					// The filter entry is cleared so the dictionary stored with the operator lists
					// no filter next to the bytes copied from the image stream.
					dictionary[PdfNames.Filter] = null;
					// The color space entries read from the dictionary are attached to the
					// operator after it is built.
					newOperator = new PdfBeginImageDataOperator(dictionary, imageBytes);
					(newOperator as PdfBeginImageDataOperator).OriginalColorSpace = originalColorSpace;
					(newOperator as PdfBeginImageDataOperator).OriginalColorSpaceID = originalColorSpaceID;
				}
			}

			// Operator types that matched no branch leave newOperator null and are not passed to
			// the transform.
			if (newOperator != null)
			{
				urlEnabled.DisableAddin(newOperator);
			}
		}
	}
}
