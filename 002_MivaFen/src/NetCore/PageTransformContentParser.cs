/*
 * Turns each content-stream operator reported by the base parser into a typed operator object and
 * passes it straight to a PdfPageTransform. HandleOperator is the single entry point: it branches
 * on the operator type, reads numbers from doubleOperands starting at slot 1 (slot 0 is treated as
 * the operand count), and reads names, strings or arrays from objectOperands. Operators that refer
 * to resources (color spaces, shadings, XObjects, fonts) resolve them through the current context
 * cast to PdfContentStreamContainer, and several of these operators keep that container as their
 * Context. Set-font operators also replace the fontEncodingResolver field, which together with the
 * transform is the only state carried between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Transforms;
using MivaFen.Actions;
using MivaFen;
using MivaFen.Annotations;

namespace MivaFen.NetCore
{
	/// <summary>
	/// Converts each parsed content-stream operator into a typed operator object and forwards it to
	/// the page transform, one call per operator. The font details from the most recent set-font
	/// operator are kept in fontEncodingResolver.
	/// </summary>
	internal class PageTransformContentParser : PdfContentParser
	{
		/// <summary>
		/// Receives every operator built here; assigned once in the constructor and not replaced
		/// afterwards.
		/// </summary>
		private PdfPageTransform transform;

		/// <summary>
		/// Rebuilt on every set-font operator from the loaded font's dictionary, or set to null
		/// when that font could not be resolved, so it follows the latest set-font operator seen so
		/// far.
		/// </summary>
		private FontEncodingResolver fontEncodingResolver;

		/// <summary>
		/// A transform must be supplied here because HandleOperator calls it without a null check.
		/// </summary>
		internal PageTransformContentParser(PdfPageTransform transform)
		{
			this.transform = transform;
		}

		/// <summary>
		/// Copies the variable-length color components out of the operand buffer, using slot 0 as
		/// the count and clamping it to the slots actually present. Example: {3, 0.1, 0.5, 0.9}
		/// gives {0.1, 0.5, 0.9}; a count of 5 in a four-slot buffer is clamped to 3, and a
		/// negative count gives an empty array. The buffer must hold at least slot 0.
		/// </summary>
		private static double[] CopyColorOperands(double[] doubleOperands)
		{
			int count = Math.Max(0, Math.Min((int)doubleOperands[0], doubleOperands.Length - 1));
			double[] array = new double[count];
			Array.Copy(doubleOperands, 1, array, 0, count);
			return array;
		}

		/// <summary>
		/// Called once per parsed operator. Each branch only builds the operator, and the single
		/// forwarding call at the end means any type not matched by a branch leaves the variable
		/// null and is dropped without reaching the transform. Fixed-arity branches index
		/// doubleOperands directly, so the buffer must hold at least as many slots as that operator
		/// reads.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			PdfContentStreamOperator pdfContentStreamOperator = null;
			// Operators without operands share the plain PdfContentStreamOperator type and are
			// told apart only by operatorType.
			if (operatorType == PdfContentStreamOperatorType.CloseFillNonZeroStroke || operatorType == PdfContentStreamOperatorType.CloseFillEvenOddStroke || operatorType == PdfContentStreamOperatorType.FillNonZeroStroke || operatorType == PdfContentStreamOperatorType.FillEvenOddStroke || operatorType == PdfContentStreamOperatorType.BeginText || operatorType == PdfContentStreamOperatorType.BeginCompatibilitySection || operatorType == PdfContentStreamOperatorType.EndMarkedContent || operatorType == PdfContentStreamOperatorType.EndText || operatorType == PdfContentStreamOperatorType.EndCompatibilitySection || operatorType == PdfContentStreamOperatorType.FillNonZero || operatorType == PdfContentStreamOperatorType.FillNonZero2 || operatorType == PdfContentStreamOperatorType.FillOddEven || operatorType == PdfContentStreamOperatorType.CloseSubpath || operatorType == PdfContentStreamOperatorType.EndPath || operatorType == PdfContentStreamOperatorType.SaveGraphicsState || operatorType == PdfContentStreamOperatorType.RestoreGraphicsState || operatorType == PdfContentStreamOperatorType.Stroke || operatorType == PdfContentStreamOperatorType.CloseStroke || operatorType == PdfContentStreamOperatorType.MoveStartNextTextLine || operatorType == PdfContentStreamOperatorType.SetClipNonZero || operatorType == PdfContentStreamOperatorType.SetClipEvenOdd)
			{
				pdfContentStreamOperator = new PdfContentStreamOperator(operatorType);
			}
			else if (operatorType == PdfContentStreamOperatorType.CCurveTo)
			{
				// Six numbers come from slots 1 to 6; slot 0 is skipped because it carries the
				// count.
				pdfContentStreamOperator = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (operatorType == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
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
				// The double is truncated to int before the enum cast, so both 1.0 and 1.7 become
				// enum value 1; the cast does not check that the value is a defined member.
				pdfContentStreamOperator = new PdfSetLineJoinOperator((PdfLineJoin)(int)doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetLineCap)
			{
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
				// Uses the count-prefixed component list, so any number of components is accepted.
				double[] array = CopyColorOperands(doubleOperands);
				pdfContentStreamOperator = new PdfSetFillColorOperator(array);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetStrokeColor)
			{
				double[] array2 = CopyColorOperands(doubleOperands);
				pdfContentStreamOperator = new PdfSetStrokeColorOperator(array2);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetFillColorN)
			{
				double[] array3 = null;
				// Components are copied only when the count is positive. With a count of zero the
				// operator gets a null array rather than an empty one, leaving only the pattern
				// name, if any.
				if (doubleOperands[0] > 0.0)
				{
					array3 = CopyColorOperands(doubleOperands);
				}
				PdfCosName pattern = null;
				// A first operand that is not a name gives a null pattern because of the as cast.
				if (objectOperands.Count > 0)
				{
					pattern = (objectOperands[0] as PdfCosName);
				}
				pdfContentStreamOperator = new PdfSetFillColorNOperator(array3, pattern);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				double[] array4 = null;
				if (doubleOperands[0] > 0.0)
				{
					array4 = CopyColorOperands(doubleOperands);
				}
				PdfCosName pattern2 = null;
				if (objectOperands.Count > 0)
				{
					pattern2 = (objectOperands[0] as PdfCosName);
				}
				pdfContentStreamOperator = new PdfSetStrokeColorNOperator(array4, pattern2);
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
				PdfCosName pdfCosName2 = null;
				PdfCosObject pdfCosObject = null;
				if (objectOperands.Count > 0)
				{
					pdfCosName2 = (objectOperands[0] as PdfCosName);
					// The operand name is looked up in the container's color-space resources.
					pdfCosObject = (context as PdfContentStreamContainer).GetColorSpaceResource(pdfCosName2);
					if (pdfCosObject == null)
					{
						// When the lookup finds nothing, the name itself is passed to
						// CreateFromCosColorSpace, so names that are not resource keys, such as
						// the device color space names, still lead to a color space.
						pdfCosObject = pdfCosName2;
					}
				}
				PdfContentStreamOperator pdfContentStreamOperator2;
				pdfContentStreamOperator = (pdfContentStreamOperator2 = new PdfSetFillColorSpaceOperator(pdfCosName2, PdfColorSpace.CreateFromCosColorSpace(pdfCosObject)));
				// The operator keeps the container as its Context in addition to the resolved
				// color space.
				pdfContentStreamOperator2.Context = (context as PdfContentStreamContainer);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				PdfCosName pdfCosName3 = null;
				PdfCosObject pdfCosObject2 = null;
				if (objectOperands.Count > 0)
				{
					pdfCosName3 = (objectOperands[0] as PdfCosName);
					// Same lookup and name fallback as the fill color space branch above.
					pdfCosObject2 = (context as PdfContentStreamContainer).GetColorSpaceResource(pdfCosName3);
					if (pdfCosObject2 == null)
					{
						pdfCosObject2 = pdfCosName3;
					}
				}
				PdfContentStreamOperator pdfContentStreamOperator3;
				pdfContentStreamOperator = (pdfContentStreamOperator3 = new PdfSetStrokeColorSpaceOperator(pdfCosName3, PdfColorSpace.CreateFromCosColorSpace(pdfCosObject2)));
				pdfContentStreamOperator3.Context = (context as PdfContentStreamContainer);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetGraphicsState)
			{
				PdfCosName pdfCosName4 = null;
				if (objectOperands.Count > 0)
				{
					pdfCosName4 = (objectOperands[0] as PdfCosName);
				}
				pdfContentStreamOperator = new PdfSetGraphicsStateOperator(pdfCosName4);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetShading)
			{
				PdfCosName pdfCosName5 = null;
				PdfCosDictionaryContainer pdfCosDictionaryContainer = null;
				if (objectOperands.Count > 0)
				{
					pdfCosName5 = (objectOperands[0] as PdfCosName);
					// The resource is cast with as, so a missing shading or one that is not a
					// dictionary container gives a null dictionary while the name is still kept.
					pdfCosDictionaryContainer = ((context as PdfContentStreamContainer).GetShadingResource(pdfCosName5) as PdfCosDictionaryContainer);
				}
				pdfContentStreamOperator = new PdfSetShadingOperator(pdfCosName5, pdfCosDictionaryContainer);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetRenderingIntent)
			{
				PdfCosName pdfCosName6 = null;
				if (objectOperands.Count > 0)
				{
					pdfCosName6 = (objectOperands[0] as PdfCosName);
				}
				pdfContentStreamOperator = new PdfSetRenderingIntentOperator(pdfCosName6);
			}
			else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				PdfCosName pdfCosName7 = null;
				if (objectOperands.Count > 0)
				{
					pdfCosName7 = (objectOperands[0] as PdfCosName);
				}
				// The second operand is passed on as whatever object it is, or null when only the
				// tag is present.
				pdfContentStreamOperator = new PdfBeginMarkedContentPropertyListOperator(pdfCosName7, (objectOperands.Count > 1) ? objectOperands[1] : null);
			}
			else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				PdfCosName tag = null;
				if (objectOperands.Count > 0)
				{
					tag = (objectOperands[0] as PdfCosName);
				}
				pdfContentStreamOperator = new PdfBeginMarkedContentOperator(tag);
			}
			else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
			{
				PdfCosName pdfCosName8 = null;
				if (objectOperands.Count > 0)
				{
					pdfCosName8 = (objectOperands[0] as PdfCosName);
				}
				pdfContentStreamOperator = new PdfDefineMarkedContentPropertyListOperator(pdfCosName8, (objectOperands.Count > 1) ? objectOperands[1] : null);
			}
			else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContent)
			{
				PdfCosName pointTag = null;
				if (objectOperands.Count > 0)
				{
					pointTag = (objectOperands[0] as PdfCosName);
				}
				pdfContentStreamOperator = new PdfDefineMarkedContentOperator(pointTag);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				PdfCosArray pdfCosArray = null;
				if (objectOperands.Count > 0)
				{
					pdfCosArray = (objectOperands[0] as PdfCosArray);
				}
				// The dash array is passed through ToDoubleArray, and the phase comes from slot 1.
				// A missing or non-array first operand gives a null dash array.
				pdfContentStreamOperator = new PdfSetLineDashPatternOperator((pdfCosArray == null) ? null : pdfCosArray.ToDoubleArray(), doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.DisplayXObject)
			{
				// Unlike the other branches, this reads objectOperands[0] without a count check,
				// so at least one object operand is required.
				PdfCosName pdfCosName9 = objectOperands[0] as PdfCosName;
				PdfContentStreamContainer pdfContentStreamContainer = context as PdfContentStreamContainer;
				PdfCosStream pdfCosStream = pdfContentStreamContainer.GetXObjectResource(pdfCosName9) as PdfCosStream;
				if (pdfCosStream != null)
				{
					// Only a stream whose /Subtype is exactly "/Image" becomes an image operator;
					// any other subtype, or a missing one (the lookup defaults to null), becomes a
					// form operator.
					if (pdfCosStream.GetKeyValueAsString("/Subtype", null) == "/Image")
					{
						pdfContentStreamOperator = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, pdfCosStream);
					}
					else
					{
						pdfContentStreamOperator = new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);
					}
				}
				else
				{
					// A name with no stream resource still produces an image operator, with a null
					// stream.
					pdfContentStreamOperator = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, (PdfCosStream)null);
				}
				// Context is set after the branch so all three outcomes carry the container.
				pdfContentStreamOperator.Context = pdfContentStreamContainer;
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				PdfCosName pdfCosName10 = null;
				PdfFont pdfFont = null;
				if (objectOperands.Count > 0)
				{
					pdfCosName10 = (objectOperands[0] as PdfCosName);
					// The font is loaded only when the name resolves to a font dictionary;
					// otherwise the operator gets a null font but keeps the name and the size from
					// slot 1.
					PdfCosDictionary fontResource = (context as PdfContentStreamContainer).GetFontResource(pdfCosName10);
					if (fontResource != null)
					{
						pdfFont = PdfFont.LoadFont(fontResource);
					}
				}
				PdfSetTextFontAndSizeOperator pdfSetTextFontAndSizeOperator;
				(pdfSetTextFontAndSizeOperator = new PdfSetTextFontAndSizeOperator(pdfCosName10, doubleOperands[1], pdfFont)).Context = (context as PdfContentStreamContainer);
				// The resolver follows the font of this operator, and the null case clears it so a
				// resolver built for an earlier font is not left in place.
				if (pdfFont != null)
				{
					fontEncodingResolver = new FontEncodingResolver(pdfFont.FontDictionary, null);
				}
				else
				{
					fontEncodingResolver = null;
				}
				pdfContentStreamOperator = pdfSetTextFontAndSizeOperator;
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText)
			{
				PdfCosString showText = null;
				if (objectOperands.Count > 0)
				{
					showText = (objectOperands[0] as PdfCosString);
				}
				pdfContentStreamOperator = new PdfShowTextOperator(showText);
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText2)
			{
				PdfCosArray textArray = null;
				if (objectOperands.Count > 0)
				{
					textArray = (objectOperands[0] as PdfCosArray);
				}
				pdfContentStreamOperator = new PdfShowText2Operator(textArray);
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText3)
			{
				PdfCosString nextLineText = null;
				if (objectOperands.Count > 0)
				{
					nextLineText = (objectOperands[0] as PdfCosString);
				}
				pdfContentStreamOperator = new PdfShowText3Operator(nextLineText);
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText4)
			{
				PdfCosString text = null;
				if (objectOperands.Count > 0)
				{
					text = (objectOperands[0] as PdfCosString);
				}
				// Besides the string, this operator takes two numbers from slots 1 and 2.
				pdfContentStreamOperator = new PdfShowText4Operator(text, doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.BeginImage)
			{
				// The inline image dictionary is parsed from workBuffer; a null result is replaced
				// with an empty dictionary so the lookups below need no null checks.
				PdfCosDictionary pdfCosDictionary = tokenReader.ParseDictionary(workBuffer, 0L, 0) ?? new PdfCosDictionary();
				// The CS entry is read before HandleInlineImage runs and the ColorSpace entry
				// after it; both are attached to the operator below.
				PdfCosName pdfCosName11 = pdfCosDictionary[PdfNames.CS] as PdfCosName;
				PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, pdfCosDictionary, true, null);
				PdfCosObject pdfCosObject3 = pdfCosDictionary[PdfNames.ColorSpace];
				// The buffer is sized to exactly the stream's length, and a MemoryStream wrapping
				// a fixed array cannot grow, so WriteTo fills it completely.
				byte[] array5 = new byte[image.ImageStream.Length];
				MemoryStream memoryStream = new MemoryStream(array5);
				image.ImageStream.WriteTo(memoryStream);
				// For image masks every byte is bitwise inverted, e.g. 0x0F becomes 0xF0, which
				// flips each mask bit.
				if (image.IsImageMask)
				{
					for (int i = 0; i < array5.Length; i++)
					{
						array5[i] = (byte)(~array5[i]);
					}
				}
				// The Filter entry is removed from the dictionary that is handed to the operator
				// together with the copied bytes.
				pdfCosDictionary[PdfNames.Filter] = null;
				pdfContentStreamOperator = new PdfBeginImageDataOperator(pdfCosDictionary, array5);
				(pdfContentStreamOperator as PdfBeginImageDataOperator).OriginalColorSpace = pdfCosObject3;
				(pdfContentStreamOperator as PdfBeginImageDataOperator).OriginalColorSpaceID = pdfCosName11;
			}
			// Single forwarding point: one ProcessOperator call per handled operator, none for
			// unmatched types.
			if (pdfContentStreamOperator != null)
			{
				transform.ProcessOperator(pdfContentStreamOperator);
			}
		}
	}
}
