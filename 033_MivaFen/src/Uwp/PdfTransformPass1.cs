/*
 * Turns each operator reported by the content parser into a typed operator object and passes it to
 * the owning page transform through ProcessOperator. HandleOperator receives the operator kind
 * with its numeric operands, where slot 0 is used as their count, plus its name, string, array or
 * other object operands. It resolves named resources through the context's content stream
 * container and builds the matching operator. When the owning transform enables extended operator
 * information, a VisualObjectParser sees every operator first, and the path, text or image object
 * it has gathered is attached to the next painting, clipping, text or image operator built here.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;

namespace MivaFen.Uwp
{
	/// <summary>
	/// PdfContentStreamWrapper creates one of these per Execute call, sets Context before parsing
	/// and calls HandleEndParsing after the last stream.
	/// </summary>
	internal class PdfTransformPass1 : PdfContentParser
	{
		#region Constructor

		/// <summary>
		/// The same buffer array goes to the base parser and, when extended information is on, to
		/// the visual object parser, so both share one array. Otherwise _objectParser stays null
		/// and every visual-object lookup below yields null.
		/// </summary>
		internal PdfTransformPass1(PdfContentStreamContainer contentStreamContainer, PdfPageTransform container, byte[] buffer) : base(contentStreamContainer, buffer)
		{
			_parentTransform = container;
			if (container.EnableExtendedOperatorInformation == true)
			{
				_objectParser = new VisualObjectParser(contentStreamContainer, -1, buffer);
				// The visual parser gets its own context that shares the page's container, has
				// caching off and includes images, which the image branches below read back from
				// Objects.
				var parserContext = new VisualObjectContext(null);
				parserContext.ContentStreamContainer = contentStreamContainer.ContentStreamContainer;
				parserContext.UseCache = false;
				parserContext.IncludeImages = true;
				_objectParser.Context = parserContext;
			}
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Order matters: the visual parser handles the operator first, then the typed operator is
		/// built, and only then is it forwarded. This order lets a branch read the object gathered
		/// for this same operator.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (_objectParser != null)
			{
				_objectParser.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}

			// create content operators based on type.
			PdfContentStreamOperator op = null;
			switch (operatorType)
			{
				// Operators without operands carry only their type.
				case PdfContentStreamOperatorType.BeginCompatibilitySection:
				case PdfContentStreamOperatorType.EndMarkedContent:
				case PdfContentStreamOperatorType.EndText:
				case PdfContentStreamOperatorType.EndCompatibilitySection:
				case PdfContentStreamOperatorType.CloseSubpath:
				case PdfContentStreamOperatorType.BeginText:
				case PdfContentStreamOperatorType.SaveGraphicsState:
				case PdfContentStreamOperatorType.RestoreGraphicsState:
				case PdfContentStreamOperatorType.MoveStartNextTextLine:
					op = new PdfContentStreamOperator(operatorType);
					break;
				// Every painting operator, EndPath included, takes the first gathered object as
				// its path. If that object is not a path it becomes null, but the list is still
				// cleared, so earlier objects never attach to a later operator.
				case PdfContentStreamOperatorType.FillNonZero:
				case PdfContentStreamOperatorType.FillNonZero2:
				case PdfContentStreamOperatorType.FillOddEven:
				case PdfContentStreamOperatorType.FillNonZeroStroke:
				case PdfContentStreamOperatorType.FillEvenOddStroke:
				case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
				case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
				case PdfContentStreamOperatorType.EndPath:
				case PdfContentStreamOperatorType.Stroke:
				case PdfContentStreamOperatorType.CloseStroke:
					PdfPathVisualObject pathObject = null;
					if (_objectParser != null)
					{
						if (_objectParser.Objects.Count > 0)
						{
							pathObject = _objectParser.Objects[0] as PdfPathVisualObject;
							_objectParser.Objects.Clear();
						}
					}
					op = new PdfPathPaintingOperator(operatorType, pathObject);
					break;
				// Clipping follows the same take-first-and-clear rule, so a path used here is no
				// longer available to the painting operator that follows.
				case PdfContentStreamOperatorType.SetClipNonZero:
				case PdfContentStreamOperatorType.SetClipEvenOdd:
					PdfPathVisualObject pathObject2 = null;
					if (_objectParser != null)
					{
						if (_objectParser.Objects.Count > 0)
						{
							pathObject2 = _objectParser.Objects[0] as PdfPathVisualObject;
							_objectParser.Objects.Clear();
						}
					}
					op = new PdfPathClippingOperator(operatorType, pathObject2);
					break;
				// Fixed-count numeric operators read their values from slot 1 onward, because slot
				// 0 holds the count. A six-value operator therefore reads slots 1 through 6.
				case PdfContentStreamOperatorType.CCurveTo:
					op = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.ConcatenateMatrix:
					op = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidth:
					op = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
					op = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					op = new PdfSetGrayFillOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					op = new PdfSetGrayStrokeOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					op = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					op = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					op = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					op = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					op = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					// The double is cast straight to the enum and its fraction is dropped, so 1.7
					// becomes the member with value 1. A value that matches no member is not
					// rejected.
					op = new PdfSetLineJoinOperator((PdfLineJoin)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					op = new PdfSetLineCapOperator((PdfLineCap)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.LineTo:
					op = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.MoveTo:
					op = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					op = new PdfSetMiterLimitOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.Rectangle:
					op = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetFillColor:
					// The number of components taken comes from slot 0, limited by
					// ReadColorComponents to the values actually present.
					var cc = ReadColorComponents(doubleOperands);
					op = new PdfSetFillColorOperator(cc);
					break;
				case PdfContentStreamOperatorType.SetStrokeColor:
					var cc1 = ReadColorComponents(doubleOperands);
					op = new PdfSetStrokeColorOperator(cc1);
					break;
				case PdfContentStreamOperatorType.SetFillColorN:
					double[] cc2 = null;
					// With no numeric operands the component array stays null rather than empty.
					// The pattern name is the first object operand if that operand is a name, and
					// null otherwise.
					if (doubleOperands[0] > 0)
					{
						cc2 = ReadColorComponents(doubleOperands);
					}
					PdfCosName patternName = null;
					if (objectOperands.Count > 0)
					{
						patternName = objectOperands[0] as PdfCosName;
					}
					op = new PdfSetFillColorNOperator(cc2, patternName);
					break;
				// The stroke variant follows the same rules as the fill variant above.
				case PdfContentStreamOperatorType.SetStrokeColorN:
					double[] cc3 = null;
					if (doubleOperands[0] > 0)
					{
						cc3 = ReadColorComponents(doubleOperands);
					}
					PdfCosName patternName2 = null;
					if (objectOperands.Count > 0)
					{
						patternName2 = objectOperands[0] as PdfCosName;
					}
					op = new PdfSetStrokeColorNOperator(cc3, patternName2);
					break;
				case PdfContentStreamOperatorType.SetCharacterSpacing:
					op = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.MoveTextPosition:
					op = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					op = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetTextLeading:
					op = new PdfSetTextLeadingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextMatrix:
					op = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetTextRendering:
					op = new PdfSetTextRenderingOperator((Int32)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRise:
					op = new PdfSetTextRiseOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetWordSpacing:
					op = new PdfSetWordSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
					op = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					op = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					op = new PdfSetLineWidthOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					op = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetFillColorSpace:
					PdfCosName resource = null;
					PdfCosObject colorSpace = null;

					if (objectOperands.Count > 0)
					{
						resource = objectOperands[0] as PdfCosName;

						// The name is resolved through the container's color space resources. With
						// no object operands, both the name and the color space stay null, and
						// CreateFromCosColorSpace receives null.
						colorSpace = (this.context as PdfContentStreamContainer).GetColorSpaceResource(resource);

						// for inline cs definition, colorSpace parameter is null, use the resource.
						if (colorSpace == null)
						{
							colorSpace = resource;
						}
					}
					op = new PdfSetFillColorSpaceOperator(resource, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
					// Only the color space, XObject and font operators get the container as their
					// Context; all other operators are built without one.
					op.Context = this.context as PdfContentStreamContainer;
					break;
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
					PdfCosName resource2 = null;
					PdfCosObject colorSpace2 = null;

					if (objectOperands.Count > 0)
					{
						resource2 = objectOperands[0] as PdfCosName;

						colorSpace2 = (this.context as PdfContentStreamContainer).GetColorSpaceResource(resource2);

						// for inline cs definition, colorSpace parameter is null, use the resource.
						if (colorSpace2 == null)
						{
							colorSpace2 = resource2;
						}
					}
					op = new PdfSetStrokeColorSpaceOperator(resource2, PdfColorSpace.CreateFromCosColorSpace(colorSpace2));
					op.Context = this.context as PdfContentStreamContainer;
					break;
				case PdfContentStreamOperatorType.SetGraphicsState:
					PdfCosName resource3 = null;
					if (objectOperands.Count > 0)
					{
						resource3 = objectOperands[0] as PdfCosName;
					}
					op = new PdfSetGraphicsStateOperator(resource3);
					break;
				case PdfContentStreamOperatorType.SetShading:
					PdfCosName resource4 = null;
					PdfCosDictionaryContainer shadingDict = null;
					if (objectOperands.Count > 0)
					{
						resource4 = objectOperands[0] as PdfCosName;

						// A shading resource that is not a PdfCosDictionaryContainer becomes null
						// through the as cast, while the name is still kept.
						shadingDict = (this.context as PdfContentStreamContainer).GetShadingResource(resource4) as PdfCosDictionaryContainer;
					}
					op = new PdfSetShadingOperator(resource4, shadingDict);
					break;
				case PdfContentStreamOperatorType.SetRenderingIntent:
					PdfCosName resource5 = null;
					if (objectOperands.Count > 0)
					{
						resource5 = objectOperands[0] as PdfCosName;
					}
					op = new PdfSetRenderingIntentOperator(resource5);
					break;
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
					PdfCosName propertyListName = null;
					if (objectOperands.Count > 0)
					{
						propertyListName = objectOperands[0] as PdfCosName;
					}
					// The property list is optional: a second object operand is passed on whatever
					// its type, and null is passed when there is none.
					op = new PdfBeginMarkedContentPropertyListOperator(propertyListName, objectOperands.Count > 1 ? objectOperands[1] : null);
					break;
				case PdfContentStreamOperatorType.BeginMarkedContent:
					PdfCosName mcTag = null;
					if (objectOperands.Count > 0)
					{
						mcTag = objectOperands[0] as PdfCosName;
					}
					op = new PdfBeginMarkedContentOperator(mcTag);
					break;
				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
					PdfCosName markedContentTag = null;
					if (objectOperands.Count > 0)
					{
						markedContentTag = objectOperands[0] as PdfCosName;
					}
					op = new PdfDefineMarkedContentPropertyListOperator(markedContentTag, objectOperands.Count > 1 ? objectOperands[1] : null);
					break;
				case PdfContentStreamOperatorType.DefineMarkedContent:
					PdfCosName markedContentTag2 = null;
					if (objectOperands.Count > 0)
					{
						markedContentTag2 = objectOperands[0] as PdfCosName;
					}
					op = new PdfDefineMarkedContentOperator(markedContentTag2);
					break;
				case PdfContentStreamOperatorType.SetLineDashPattern:
					PdfCosArray patternArray = null;
					if (objectOperands.Count > 0)
					{
						patternArray = objectOperands[0] as PdfCosArray;
					}
					// The dash array comes from the first object operand and the phase from
					// numeric slot 1. A missing or non-array operand gives a null array through
					// the null-conditional call.
					op = new PdfSetLineDashPatternOperator(patternArray?.ToDoubleArray(), doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.DisplayXObject:
					// The resource lookup decides the operator kind. A stream whose /Subtype
					// equals /Image gives an image operator carrying that stream, and any other
					// stream gives a form operator carrying only the name. A missing resource or a
					// non-stream value gives an image operator with a null stream.
					var xobjectName = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
					var container = context as PdfContentStreamContainer;
					var xobject = container.GetXObjectResource(xobjectName) as PdfCosStream;
					PdfImageVisualObject image = null;
					// The gathered object is taken and cleared before the subtype check, so when
					// the XObject turns out to be a form that object is dropped.
					if (_objectParser != null)
					{
						if (_objectParser.Objects.Count > 0)
						{
							image = _objectParser.Objects[0] as PdfImageVisualObject;
							_objectParser.Objects.Clear();
						}
					}
					if (xobject != null)
					{
						if (xobject.GetValue("/Subtype", null) == "/Image")
						{
							op = new PdfDisplayImageXObjectOperator(xobjectName, xobject, image);
						}
						else
						{
							op = new PdfDisplayFormXObjectOperator(xobjectName);
						}
					}
					else
					{
						op = new PdfDisplayImageXObjectOperator(xobjectName, null, image);
					}
					op.Context = container;
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize:
					// The font is built only when the name resolves to a font dictionary.
					// Otherwise the operator carries the name and the size from slot 1 with a null
					// font.
					PdfCosName fontName = null;
					PdfFont font = null;
					if (objectOperands.Count > 0)
					{
						fontName = objectOperands[0] as PdfCosName;
						var fontDict = (this.context as PdfContentStreamContainer).GetFontResource(fontName);
						if (fontDict != null)
						{
							font = PdfFont.FromFontDictionary(fontDict);
						}
					}
					op = new PdfSetTextFontAndSizeOperator(fontName, doubleOperands[1], font);
					op.Context = this.context as PdfContentStreamContainer;
					break;
				// Each text-showing operator takes its string, or array for ShowText2, from the
				// first object operand. It pairs that value with the gathered text object under
				// the same take-first-and-clear rule.
				case PdfContentStreamOperatorType.ShowText:
					PdfCosString value = null;
					if (objectOperands.Count > 0)
					{
						value = objectOperands[0] as PdfCosString;
					}
					PdfTextVisualObject textObject = null;
					if (_objectParser != null)
					{
						if (_objectParser.Objects.Count > 0)
						{
							textObject = _objectParser.Objects[0] as PdfTextVisualObject;
							_objectParser.Objects.Clear();
						}
					}
					op = new PdfShowTextOperator(value, textObject);
					break;
				case PdfContentStreamOperatorType.ShowText2:
					PdfCosArray value2 = null;
					if (objectOperands.Count > 0)
					{
						value2 = objectOperands[0] as PdfCosArray;
					}
					PdfTextVisualObject textObject2 = null;
					if (_objectParser != null)
					{
						if (_objectParser.Objects.Count > 0)
						{
							textObject2 = _objectParser.Objects[0] as PdfTextVisualObject;
							_objectParser.Objects.Clear();
						}
					}
					op = new PdfShowText2Operator(value2, textObject2);
					break;
				case PdfContentStreamOperatorType.ShowText3:
					PdfCosString value3 = null;
					if (objectOperands.Count > 0)
					{
						value3 = objectOperands[0] as PdfCosString;
					}
					PdfTextVisualObject textObject3 = null;
					if (_objectParser != null)
					{
						if (_objectParser.Objects.Count > 0)
						{
							textObject3 = _objectParser.Objects[0] as PdfTextVisualObject;
							_objectParser.Objects.Clear();
						}
					}
					op = new PdfShowText3Operator(value3, textObject3);
					break;
				case PdfContentStreamOperatorType.ShowText4:
					PdfCosString value4 = null;
					if (objectOperands.Count > 0)
					{
						value4 = objectOperands[0] as PdfCosString;
					}
					PdfTextVisualObject textObject4 = null;
					if (_objectParser != null)
					{
						if (_objectParser.Objects.Count > 0)
						{
							textObject4 = _objectParser.Objects[0] as PdfTextVisualObject;
							_objectParser.Objects.Clear();
						}
					}
					// This variant also passes the numbers in slots 1 and 2 along with the string.
					op = new PdfShowText4Operator(value4, doubleOperands[1], doubleOperands[2], textObject4);
					break;
				case PdfContentStreamOperatorType.BeginImage:
					// When the visual parser has gathered an object, its stream used as the
					// dictionary and its decoded image bytes are used directly, and the inline
					// dictionary is not read here.
					PdfImageVisualObject imageVisualObject = null;
					if (_objectParser != null)
					{
						if (_objectParser.Objects.Count > 0)
						{
							imageVisualObject = _objectParser.Objects[0] as PdfImageVisualObject;
							_objectParser.Objects.Clear();
							op = new PdfBeginImageDataOperator((PdfCosDictionary)imageVisualObject.Image.CosStream, imageVisualObject.Image.ImageStream.ToArray(), imageVisualObject);
							break;
						}
					}

					// Otherwise the inline image dictionary is read from the stream reader using
					// the shared work buffer.
					var imageDict = reader.ReadInlineImageDictionary(workBuffer, 0L, 0);

					// get the original color space resource id / name
					var csResourceName = imageDict[PdfNames.CS] as PdfCosName;

					// The /CS name is read before this call and /ColorSpace after it, and both are
					// attached to the operator further down.
					var imageObject = HandleInlineImage(context as PdfContentStreamContainer, imageDict, true, null);

					var originalColorSpace = imageDict[PdfNames.ColorSpace];
					// The array is sized to the stream's Length and wrapped in a MemoryStream, so
					// WriteTo fills it exactly; a 120-byte image stream yields a 120-byte array.
					var ms = new byte[imageObject.ImageStream.Length];
					var ms2 = new System.IO.MemoryStream(ms);
					imageObject.ImageStream.WriteTo(ms2);

					if (imageObject.IsImageMask)
					{
						// For image masks every byte is bitwise inverted, so 0x0F becomes 0xF0 and
						// 0x00 becomes 0xFF.
						for (int i = 0; i < ms.Length; i++)
						{
							ms[i] = (byte)~ms[i];
						}
					}

					// we must remove all filter information because we are handling decoding of encoded stream.
					imageDict[PdfNames.Filter] = null;

					// The operator receives the edited dictionary and the copied bytes, and the
					// saved /ColorSpace value and /CS name are stored on it right after.
					op = new PdfBeginImageDataOperator(imageDict, ms);

					(op as PdfBeginImageDataOperator).OriginalColorSpace = originalColorSpace;
					(op as PdfBeginImageDataOperator).OriginalColorSpaceID = csResourceName;
					break;
			}

			// op stays null for kinds with no case above; those kinds reach only the visual parser
			// and are not passed to the transform.
			if (op != null)
			{
				_parentTransform.ProcessOperator(op, ancestors);
			}

		}
		#endregion
		#region Private Members
		/// <summary>
		/// Copies the color components that follow the count in slot 0, limiting the count to the
		/// values actually present and to no less than zero. For example, {3, 0.1, 0.2, 0.3} gives
		/// [0.1, 0.2, 0.3], {5, 0.5} gives [0.5], and {-1} gives an empty array. A fractional count
		/// is cut down first, so 2.9 counts as 2.
		/// </summary>
		private static double[] ReadColorComponents(double[] operands)
		{
			var count = Math.Min((int)operands[0], operands.Length - 1);
			var components = new double[Math.Max(count, 0)];
			Array.Copy(operands, 1, components, 0, components.Length);
			return components;
		}
		/// <summary>
		/// The transform that receives every built operator through ProcessOperator.
		/// </summary>
		private PdfPageTransform _parentTransform;
		/// <summary>
		/// Null unless the owning transform enables extended operator information, and a null value
		/// skips every visual-object lookup.
		/// </summary>
		private VisualObjectParser _objectParser;
		#endregion
	}
}
