/*
 * Turns each content-stream operator into a typed operator object and hands it, with the call's
 * ancestor dictionaries, to the page transform given at construction. When that transform enables
 * extended operator information, a ViewCollection sees every operator first and builds visual
 * objects. The switch then takes the first captured visual for path painting, clipping,
 * text-showing and image operators, and clears the list so the next operator starts empty. Numeric
 * operands arrive with their count in slot 0 and their values from slot 1, so every case reads
 * from index 1 upward. Operator types with no case still reach the collection but are never
 * forwarded to the transform.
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

namespace MivaFen.Wpf
{
	#region classes
	/// <summary>
	/// Overrides the parser's HandleOperator hook, so building operator objects happens here while
	/// the base class receives the container and buffer.
	/// </summary>
	internal class CommandEditor : PdfContentParser
	{
		#region constructors

		/// <summary>
		/// gs and batchBufferSize go to the base parser. When extended information is on, they also
		/// go to the visual collection, so both use the same container and buffer.
		/// </summary>
		internal CommandEditor(PdfContentStreamContainer gs, PdfPageTransform changes, byte[] batchBufferSize)
			: base(gs, batchBufferSize)
		{
			dataPosition = changes;
			// Without this flag generatorPosition stays null, and every case below then builds its
			// operator with a null visual.
			if (changes.EnableExtendedOperatorInformation)
			{
				generatorPosition = new ViewCollection(gs, -1, batchBufferSize);
				// The collection's context is an AssemblyTable bound to the container's
				// ContentStreamContainer, with BuildPartition off and EnableContext on. It is
				// fully configured before it is attached to the collection.
				AssemblyTable context = new AssemblyTable(null);
				context.SaveQueue = gs.ContentStreamContainer;
				context.BuildPartition = false;
				context.EnableContext = true;
				generatorPosition.Context = context;
			}
		}

		#endregion
		#region methods

		#region public

		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The collection must handle the operator before the switch runs. That way any visual
			// it builds for this operator is already in EditDirectory when the cases below read
			// it.
			if (generatorPosition != null)
			{
				generatorPosition.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}

			// Stays null for operator types that have no case, and that is what stops the final
			// forward.
			PdfContentStreamOperator op = null;

			switch (operatorType)
			{
				// Operators that take no operands are wrapped with just their type.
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
					op = new PdfContentStreamOperator(operatorType);
					break;
				}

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
					// Painting takes the path visual the collection built for the preceding path
					// operators, then empties the list. Without extended information the visual
					// stays null.
					PdfPathVisualObject pathVisual = null;

					if (generatorPosition != null)
					{
						pathVisual = generatorPosition.EditDirectory[0] as PdfPathVisualObject;
						generatorPosition.EditDirectory.Clear();
					}

					op = new PdfPathPaintingOperator(operatorType, pathVisual);

					break;
				}

				case PdfContentStreamOperatorType.SetClipNonZero:
				case PdfContentStreamOperatorType.SetClipEvenOdd:
				{
					// Clipping pulls and clears the captured path visual in the same way as
					// painting.
					PdfPathVisualObject pathVisual = null;

					if (generatorPosition != null)
					{
						pathVisual = generatorPosition.EditDirectory[0] as PdfPathVisualObject;
						generatorPosition.EditDirectory.Clear();
					}

					op = new PdfPathClippingOperator(operatorType, pathVisual);
					break;
				}

				case PdfContentStreamOperatorType.CCurveTo:
				{
					// Six-value operators read slots 1 to 6, because slot 0 holds the operand
					// count, not a value.
					op = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				}

				case PdfContentStreamOperatorType.ConcatenateMatrix:
				{
					op = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				}

				case PdfContentStreamOperatorType.SetType3GlyphWidth:
				{
					// Two-value operators read slots 1 and 2.
					op = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					break;
				}

				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
				{
					op = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				}

				case PdfContentStreamOperatorType.SetGrayFill:
				{
					op = new PdfSetGrayFillOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetGrayStroke:
				{
					op = new PdfSetGrayStrokeOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetRgbFill:
				{
					op = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				}

				case PdfContentStreamOperatorType.SetRgbStroke:
				{
					op = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				}

				case PdfContentStreamOperatorType.SetCmykFill:
				{
					op = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				}

				case PdfContentStreamOperatorType.SetCmykStroke:
				{
					op = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				}

				case PdfContentStreamOperatorType.SetFlatnessTolerance:
				{
					op = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetLineJoin:
				{
					// The double is cast straight to the enum, so a fraction is truncated: 1.7
					// becomes value 1.
					op = new PdfSetLineJoinOperator((PdfLineJoin)doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetLineCap:
				{
					op = new PdfSetLineCapOperator((PdfLineCap)doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.LineTo:
				{
					op = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				}

				case PdfContentStreamOperatorType.MoveTo:
				{
					op = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				}

				case PdfContentStreamOperatorType.SetMiterLimit:
				{
					op = new PdfSetMiterLimitOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.Rectangle:
				{
					op = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				}

				case PdfContentStreamOperatorType.SetFillColor:
				{
					// Only the counted components are copied, so a count larger than the values
					// actually present is clamped; see GetColorComponents.
					double[] colorComponents = GetColorComponents(doubleOperands);
					op = new PdfSetFillColorOperator(colorComponents);
					break;
				}

				case PdfContentStreamOperatorType.SetStrokeColor:
				{
					double[] colorComponents = GetColorComponents(doubleOperands);
					op = new PdfSetStrokeColorOperator(colorComponents);
					break;
				}

				case PdfContentStreamOperatorType.SetFillColorN:
				{
					double[] colorComponents = null;

					// A zero count leaves the components null rather than an empty array, for
					// example when only a pattern name is given.
					if (doubleOperands[0] > 0)
					{
						colorComponents = GetColorComponents(doubleOperands);
					}

					PdfCosName name = null;
					// A non-name first object operand yields a null name through the as cast, and
					// the operator is still built.
					if (objectOperands.Count > 0)
					{
						name = objectOperands[0] as PdfCosName;
					}

					op = new PdfSetFillColorNOperator(colorComponents, name);
					break;
				}

				case PdfContentStreamOperatorType.SetStrokeColorN:
				{
					double[] colorComponents = null;

					// Same component and name handling as the fill variant, for the stroke side.
					if (doubleOperands[0] > 0)
					{
						colorComponents = GetColorComponents(doubleOperands);
					}

					PdfCosName name = null;
					if (objectOperands.Count > 0)
					{
						name = objectOperands[0] as PdfCosName;
					}

					op = new PdfSetStrokeColorNOperator(colorComponents, name);
					break;
				}

				case PdfContentStreamOperatorType.SetCharacterSpacing:
				{
					op = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.MoveTextPosition:
				{
					op = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
					break;
				}

				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
				{
					op = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
					break;
				}

				case PdfContentStreamOperatorType.SetTextLeading:
				{
					op = new PdfSetTextLeadingOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetTextMatrix:
				{
					op = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				}

				case PdfContentStreamOperatorType.SetTextRendering:
				{
					// The (int) cast truncates, so 2.9 becomes rendering mode 2.
					op = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetTextRise:
				{
					op = new PdfSetTextRiseOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetWordSpacing:
				{
					op = new PdfSetWordSpacingOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
				{
					op = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.VCurveTo:
				{
					op = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				}

				case PdfContentStreamOperatorType.SetLineWidth:
				{
					op = new PdfSetLineWidthOperator(doubleOperands[1]);
					break;
				}

				case PdfContentStreamOperatorType.YCurveTo:
				{
					op = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				}

				case PdfContentStreamOperatorType.SetFillColorSpace:
				{
					PdfCosName name = null;
					PdfCosObject newColorSpace = null;

					// The name is first looked up in the container's color space resources. If it
					// isn't found, the bare name is passed to CreateFromCosColorSpace instead,
					// since device color spaces are named directly. With no operand, both the name
					// and the color space stay null.
					if (objectOperands.Count > 0)
					{
						name = objectOperands[0] as PdfCosName;
						newColorSpace = ((PdfContentStreamContainer)context).GetColorSpaceResource(name);
						if (newColorSpace == null)
						{
							newColorSpace = name;
						}
					}

					op = new PdfSetFillColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(newColorSpace));
					op.Context = context as PdfContentStreamContainer;
					break;
				}

				case PdfContentStreamOperatorType.SetStrokeColorSpace:
				{
					PdfCosName name = null;
					PdfCosObject newColorSpace = null;

					if (objectOperands.Count > 0)
					{
						name = objectOperands[0] as PdfCosName;
						// Same resource-or-name fallback as the fill color space case.
						newColorSpace = ((PdfContentStreamContainer)context).GetColorSpaceResource(name);
						if (newColorSpace == null)
						{
							newColorSpace = name;
						}
					}

					op = new PdfSetStrokeColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(newColorSpace));
					op.Context = context as PdfContentStreamContainer;
					break;
				}

				case PdfContentStreamOperatorType.SetGraphicsState:
				{
					PdfCosName name = null;

					if (objectOperands.Count > 0)
					{
						name = objectOperands[0] as PdfCosName;
					}

					op = new PdfSetGraphicsStateOperator(name);
					break;
				}

				case PdfContentStreamOperatorType.SetShading:
				{
					PdfCosName name = null;
					PdfCosDictionaryContainer shadingDictionary = null;

					// If the resource is missing or is not a dictionary container, the shading
					// dictionary is null, but the operator is still built.
					if (objectOperands.Count > 0)
					{
						name = objectOperands[0] as PdfCosName;
						shadingDictionary = ((PdfContentStreamContainer)context).GetShadingResource(name) as PdfCosDictionaryContainer;
					}

					op = new PdfSetShadingOperator(name, shadingDictionary);
					break;
				}

				case PdfContentStreamOperatorType.SetRenderingIntent:
				{
					PdfCosName intent = null;

					if (objectOperands.Count > 0)
					{
						intent = objectOperands[0] as PdfCosName;
					}

					op = new PdfSetRenderingIntentOperator(intent);
					break;
				}

				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
				{
					PdfCosName tag = null;

					if (objectOperands.Count > 0)
					{
						tag = objectOperands[0] as PdfCosName;
					}

					// The property list in the second operand is optional and is null when absent.
					// It is passed as is, whether it is a name or an inline dictionary.
					op = new PdfBeginMarkedContentPropertyListOperator(tag, objectOperands.Count > 1 ? objectOperands[1] : null);
					break;
				}

				case PdfContentStreamOperatorType.BeginMarkedContent:
				{
					PdfCosName tag = null;

					if (objectOperands.Count > 0)
					{
						tag = objectOperands[0] as PdfCosName;
					}

					op = new PdfBeginMarkedContentOperator(tag);
					break;
				}

				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
				{
					PdfCosName tag = null;

					if (objectOperands.Count > 0)
					{
						tag = objectOperands[0] as PdfCosName;
					}

					// Same optional second operand handling as BeginMarkedContentPropertyList.
					op = new PdfDefineMarkedContentPropertyListOperator(tag, objectOperands.Count > 1 ? objectOperands[1] : null);
					break;
				}

				case PdfContentStreamOperatorType.DefineMarkedContent:
				{
					PdfCosName tag = null;

					if (objectOperands.Count > 0)
					{
						tag = objectOperands[0] as PdfCosName;
					}

					op = new PdfDefineMarkedContentOperator(tag);
					break;
				}

				case PdfContentStreamOperatorType.SetLineDashPattern:
				{
					PdfCosArray dashArray = null;

					if (objectOperands.Count > 0)
					{
						dashArray = objectOperands[0] as PdfCosArray;
					}

					// The dash array goes through CloneView rather than being passed as the parsed
					// object. The phase comes from numeric slot 1.
					op = new PdfSetLineDashPatternOperator(dashArray != null ? dashArray.CloneView() : null, doubleOperands[1]);

					break;
				}

				case PdfContentStreamOperatorType.DisplayXObject:
				{
					PdfCosName xObjectName = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
					PdfContentStreamContainer worldGs = context as PdfContentStreamContainer;
					// The XObject stream is resolved only when the first operand is a name and the
					// resource is a stream; otherwise stream is null.
					PdfCosStream stream = xObjectName != null ? worldGs.GetXObjectResource(xObjectName) as PdfCosStream : null;
					PdfImageVisualObject imageVisual = null;

					if (generatorPosition != null)
					{
						// The captured visual is cleared here even if the XObject turns out to be
						// a form, so a later operator never picks it up.
						if (generatorPosition.EditDirectory.Count > 0)
						{
							imageVisual = generatorPosition.EditDirectory[0] as PdfImageVisualObject;
							generatorPosition.EditDirectory.Clear();
						}
					}

					if (stream != null)
					{
						// Image XObjects keep the stream and visual. Anything else is treated as a
						// form and carries only its name.
						if (stream.DetachIcon(PdfNames.Subtype, null) == PdfNames.Image)
						{
							op = new PdfDisplayImageXObjectOperator(xObjectName, stream, imageVisual);
						}
						else
						{
							op = new PdfDisplayFormXObjectOperator(xObjectName);
						}
					}
					else
					{
						// An unresolved name still produces an image operator with a null stream,
						// so the operator reaches the transform instead of being dropped.
						op = new PdfDisplayImageXObjectOperator(xObjectName, (PdfCosStream)null, imageVisual);
					}

					// Context is set on whichever of the three operator kinds was built.
					op.Context = worldGs;

					break;
				}

				case PdfContentStreamOperatorType.SetTextFontAndSize:
				{
					PdfCosName fontName = null;
					PdfFont font = null;

					if (objectOperands.Count > 0)
					{
						fontName = objectOperands[0] as PdfCosName;
						// The font is created from the resource dictionary only when the lookup
						// succeeds. Otherwise font stays null, while the name and size are kept.
						PdfCosDictionary fontDictionary = ((PdfContentStreamContainer)context).GetFontResource(fontName);

						if (fontDictionary != null)
						{
							font = PdfFont.AddBookmark(fontDictionary);
						}
					}

					// The size comes from numeric slot 1 even when the font could not be resolved.
					op = new PdfSetTextFontAndSizeOperator(fontName, doubleOperands[1], font);
					op.Context = context as PdfContentStreamContainer;
					break;
				}

				case PdfContentStreamOperatorType.ShowText:
				{
					PdfCosString str = null;
					if (objectOperands.Count > 0)
					{
						str = objectOperands[0] as PdfCosString;
					}

					PdfTextVisualObject textVisual = null;

					// Text operators take the text visual the collection built for this operator,
					// if any, and empty the list.
					if (generatorPosition != null)
					{
						if (generatorPosition.EditDirectory.Count > 0)
						{
							textVisual = generatorPosition.EditDirectory[0] as PdfTextVisualObject;
							generatorPosition.EditDirectory.Clear();
						}
					}

					op = new PdfShowTextOperator(str, textVisual);
					break;
				}

				case PdfContentStreamOperatorType.ShowText2:
				{
					PdfCosArray array = null;

					if (objectOperands.Count > 0)
					{
						array = objectOperands[0] as PdfCosArray;
					}

					PdfTextVisualObject textVisual = null;

					if (generatorPosition != null)
					{
						if (generatorPosition.EditDirectory.Count > 0)
						{
							textVisual = generatorPosition.EditDirectory[0] as PdfTextVisualObject;
							generatorPosition.EditDirectory.Clear();
						}
					}

					// The whole array operand is passed as is, together with the captured visual.
					op = new PdfShowText2Operator(array, textVisual);
					break;
				}

				case PdfContentStreamOperatorType.ShowText3:
				{
					PdfCosString str = null;

					if (objectOperands.Count > 0)
					{
						str = objectOperands[0] as PdfCosString;
					}

					PdfTextVisualObject textVisual = null;

					if (generatorPosition != null)
					{
						if (generatorPosition.EditDirectory.Count > 0)
						{
							textVisual = generatorPosition.EditDirectory[0] as PdfTextVisualObject;
							generatorPosition.EditDirectory.Clear();
						}
					}

					op = new PdfShowText3Operator(str, textVisual);
					break;
				}

				case PdfContentStreamOperatorType.ShowText4:
				{
					PdfCosString str = null;

					if (objectOperands.Count > 0)
					{
						str = objectOperands[0] as PdfCosString;
					}

					PdfTextVisualObject textVisual = null;

					if (generatorPosition != null)
					{
						if (generatorPosition.EditDirectory.Count > 0)
						{
							textVisual = generatorPosition.EditDirectory[0] as PdfTextVisualObject;
							generatorPosition.EditDirectory.Clear();
						}
					}

					// Besides the string, this operator carries two numbers from slots 1 and 2.
					op = new PdfShowText4Operator(str, doubleOperands[1], doubleOperands[2], textVisual);
					break;
				}

				case PdfContentStreamOperatorType.BeginImage:
				{
					PdfImageVisualObject imageVisual = null;

					// When the collection captured an image, its stream and bytes are used
					// directly. The break inside this branch skips the inline parsing below.
					if (generatorPosition != null)
					{
						if (generatorPosition.EditDirectory.Count > 0)
						{
							imageVisual = generatorPosition.EditDirectory[0] as PdfImageVisualObject;
							generatorPosition.EditDirectory.Clear();
							op = new PdfBeginImageDataOperator(imageVisual.Image.CosStream, imageVisual.Image.ImageStream.ToArray(), imageVisual);
							break;
						}
					}

					// Otherwise the inline image dictionary is read from workBuffer, and the image
					// is produced by HandleInlineImage.
					PdfCosDictionary dict = outputList.CheckBuilder(workBuffer, 0L, 0);
					// The CS entry is captured as a name before HandleInlineImage runs. A value
					// there that is not a name gives null.
					PdfCosName currentColorSpaceName = dict[PdfNames.CS] as PdfCosName;
					PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, dict, true, null);

					PdfCosObject currentColorSpace = dict[PdfNames.ColorSpace];

					// The buffer is sized to the stream's length, and a MemoryStream over a fixed
					// array cannot grow, so WriteTo fills it exactly.
					byte[] buffer = new byte[image.ImageStream.Length];
					MemoryStream ms = new MemoryStream(buffer);
					image.ImageStream.WriteTo(ms);

					if (image.IsImageMask)
					{
						// For image masks every byte is inverted bit by bit; for example, 0x0F
						// becomes 0xF0 and 0x00 becomes 0xFF.
						for (int c = 0; c < buffer.Length; ++c)
						{
							buffer[c] = (byte)(~buffer[c]);
						}
					}

					// Filter is cleared so the dictionary sent with the buffer names no filter.
					dict[PdfNames.Filter] = null;
					// The CS name and ColorSpace entry read earlier are attached after
					// construction, as OriginalColorSpaceID and OriginalColorSpace.
					op = new PdfBeginImageDataOperator(dict, buffer);
					((PdfBeginImageDataOperator)op).OriginalColorSpace = currentColorSpace;
					((PdfBeginImageDataOperator)op).OriginalColorSpaceID = currentColorSpaceName;
					break;
				}
			}

			// Only operators that were actually built reach the transform, together with the
			// ancestor dictionaries from this call.
			if (op != null)
			{
				dataPosition.SelectAssistant(op, ancestors);
			}
		}

		#endregion
		#region private

		/// <summary>
		/// Copies the color values that follow the count in slot 0, never reading past the array.
		/// </summary>
		private static double[] GetColorComponents(double[] doubleOperands)
		{
			double requested = doubleOperands[0];
			// A count of zero or less gives an empty array. The count is clamped to the values
			// present and truncated: [5, 0.1, 0.2] gives min(5, 2) = 2, so {0.1, 0.2}, and a count
			// of 2.7 gives 2.
			int count = requested > 0 ? (int)Math.Min(requested, doubleOperands.Length - 1) : 0;
			double[] colorComponents = new double[count];
			Array.Copy(doubleOperands, 1, colorComponents, 0, count);
			return colorComponents;
		}

		#endregion
		#endregion
		#region fields

		/// <summary>
		/// Null unless extended operator information is enabled, so every use in HandleOperator
		/// checks it first.
		/// </summary>
		private ViewCollection generatorPosition;
		/// <summary>
		/// The page transform that receives every operator built by HandleOperator.
		/// </summary>
		private PdfPageTransform dataPosition;

		#endregion
	}
	#endregion
}
