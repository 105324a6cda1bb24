/*
 * Turns each operator parsed from a PDF content stream into a typed operator object and hands it
 * to the page transform given at construction, together with the set of ancestor dictionaries.
 * When the transform asks for extended operator information, a second parser, a GroupAttribute,
 * sees every operator first. Any visual object it leaves in its DetachSelection list is attached
 * to the matching path, clipping, text or image operator, and the list is then cleared. Numeric
 * operands arrive in an array whose first slot is a count, so single operands are read from index
 * 1 onward. Names, strings and arrays come from a separate object list. Colour spaces, shadings,
 * fonts and XObjects are looked up through the content stream container held in the base class's
 * context.
 */
using System;
using MivaFen.Graphics.Operators;
using MivaFen.Core.Cos;
using MivaFen.Content;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Graphics;
using System.IO;

namespace MivaFen.Xamarin.Mac {
	/// <summary>
	/// A content parser that builds one operator object per parsed operator and sends it to the
	/// stored transform, instead of drawing anything itself.
	/// </summary>
	internal class ControlSettings : PdfContentParser
	{
		/// <summary>
		/// Null unless extended operator information was requested. When set, it runs ahead on each
		/// operator and supplies the visual objects attached to painting, text and image operators.
		/// </summary>
		GroupAttribute firstWrapper;
		/// <summary>
		/// Receives every operator this parser builds, through BuildActivity.
		/// </summary>
		MivaFen.Transforms.PdfPageTransform previousOptions;

		/// <summary>
		/// Keeps the transform for later calls. Only when EnableExtendedOperatorInformation is true
		/// does it build the side parser over the same container and bytes. That parser's context
		/// is a DeploymentService tied to the container's ContentStreamContainer, with
		/// BuildConnection off and ReduceMenu on.
		/// </summary>
		internal ControlSettings (PdfContentStreamContainer addressInstance, MivaFen.Transforms.PdfPageTransform queryHeader, byte[] currentCategory) : base (addressInstance, currentCategory)
		{
			previousOptions = queryHeader;

			if (queryHeader.EnableExtendedOperatorInformation) {
				firstWrapper = new GroupAttribute (addressInstance, -1, currentCategory);
				DeploymentService nextEmitter = new DeploymentService (null);
				nextEmitter.AllocateReference = addressInstance.ContentStreamContainer;
				nextEmitter.BuildConnection = false;
				nextEmitter.ReduceMenu = true;
				firstWrapper.Context = nextEmitter;
			}
		}

		/// <summary>
		/// Returns the operands after the leading count, limited to what the array really holds.
		/// For [3, 0.1, 0.2, 0.3] it copies 0.1, 0.2, 0.3. For [5, 0.1, 0.2] the count is cut to 2.
		/// A count of 0, a negative count or NaN gives an empty array, and a fractional count such
		/// as 2.7 is truncated to 2.
		/// </summary>
		private static double[] CopyCountedOperands (double[] doubleOperands)
		{
			double requested = doubleOperands [0];
			int available = doubleOperands.Length - 1;
			int count = requested > 0 ? (int)Math.Min (requested, available) : 0;
			double[] doubles = new double[count];
			Array.Copy (doubleOperands, 1, doubles, 0, count);
			return doubles;
		}

		/// <summary>
		/// Called once per parsed operator. Operator types without a case below build nothing and
		/// are not forwarded.
		/// </summary>
		public override void HandleOperator (PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The side parser must handle this operator before the switch, so that its
			// DetachSelection already holds the visual object for this same operator when the
			// cases below read it.
			if (firstWrapper != null) {
				firstWrapper.HandleOperator (operatorType, doubleOperands, objectOperands, ancestors);
			}

			// Stays null for unhandled operator types, which is what the check at the end relies
			// on.
			MivaFen.Graphics.Operators.PdfContentStreamOperator nextOperator = null;

			switch (operatorType) {
				// Operators that take no operands need only their type.
				case PdfContentStreamOperatorType.BeginText:
				case PdfContentStreamOperatorType.BeginCompatibilitySection:
				case PdfContentStreamOperatorType.EndMarkedContent:
				case PdfContentStreamOperatorType.EndText:
				case PdfContentStreamOperatorType.EndCompatibilitySection:
				case PdfContentStreamOperatorType.CloseSubpath:
				case PdfContentStreamOperatorType.SaveGraphicsState:
				case PdfContentStreamOperatorType.RestoreGraphicsState:
				case PdfContentStreamOperatorType.MoveStartNextTextLine:
					nextOperator = new PdfContentStreamOperator (operatorType);
					break;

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
						// Only the first detached item is used, and only if it is a path object;
						// anything else gives null. Clearing the list stops a later operator from
						// picking up this object and drops any extra items.
						PdfPathVisualObject pathObj = null;
						if (firstWrapper != null) {
							if (firstWrapper.DetachSelection.Count > 0) {
								pathObj = firstWrapper.DetachSelection [0] as PdfPathVisualObject;
								firstWrapper.DetachSelection.Clear ();
							}
						}

						nextOperator = new PdfPathPaintingOperator (operatorType,pathObj);
						break;
					}
				// Clipping operators take their path object from the side parser in the same way
				// as the painting operators above.
				case PdfContentStreamOperatorType.SetClipNonZero:
				case PdfContentStreamOperatorType.SetClipEvenOdd:
					{
						PdfPathVisualObject pathObj = null;
						if (firstWrapper != null) {
							if (firstWrapper.DetachSelection.Count > 0) {
								pathObj = firstWrapper.DetachSelection [0] as PdfPathVisualObject;
								firstWrapper.DetachSelection.Clear ();
							}
						}
						nextOperator = new PdfPathClippingOperator (operatorType,pathObj);
						break;
					}
				// Fixed-arity operators read their numbers from index 1 onward, skipping the count
				// in slot 0. For example, the matrix operator takes six numbers, indices 1 to 6.
				case PdfContentStreamOperatorType.CCurveTo:
					nextOperator = new PdfCCurveToOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4], doubleOperands [5], doubleOperands [6]);
					break;
				case PdfContentStreamOperatorType.ConcatenateMatrix:
					nextOperator = new PdfConcatenateMatrixOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4], doubleOperands [5], doubleOperands [6]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidth:
					nextOperator = new PdfSetType3GlyphWidthOperator (doubleOperands [1], doubleOperands [2]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
					nextOperator = new PdfSetType3GlyphWidthAndBoundingBoxOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4], doubleOperands [5], doubleOperands [6]);
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					nextOperator = new PdfSetGrayFillOperator (doubleOperands [1]);
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					nextOperator = new PdfSetGrayStrokeOperator (doubleOperands [1]);
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					nextOperator = new PdfSetRgbFillOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3]);
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					nextOperator = new PdfSetRgbStrokeOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3]);
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					nextOperator = new PdfSetCmykFillOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4]);
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					nextOperator = new PdfSetCmykStrokeOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4]);
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					nextOperator = new PdfSetFlatnessToleranceOperator (doubleOperands [1]);
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					// The numeric operand is cast straight to the enum, so values outside
					// PdfLineJoin's defined members pass through unchecked; the same applies to
					// the line cap below.
					nextOperator = new PdfSetLineJoinOperator ((PdfLineJoin)doubleOperands [1]);
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					nextOperator = new PdfSetLineCapOperator ((PdfLineCap)doubleOperands [1]);
					break;
				case PdfContentStreamOperatorType.LineTo:
					nextOperator = new PdfLineToOperator (doubleOperands [1], doubleOperands [2]);
					break;
				case PdfContentStreamOperatorType.MoveTo:
					nextOperator = new PdfMoveToOperator (doubleOperands [1], doubleOperands [2]);
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					nextOperator = new PdfSetMiterLimitOperator (doubleOperands [1]);
					break;
				case PdfContentStreamOperatorType.Rectangle:
					nextOperator = new PdfRectangleOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4]);
					break;
				// The fill and stroke colour operators take a variable number of components, so
				// the count in slot 0 decides how many are copied.
				case PdfContentStreamOperatorType.SetFillColor:
					{
						double[] doubles = CopyCountedOperands (doubleOperands);
						nextOperator = new PdfSetFillColorOperator (doubles);
						break;
					}
				case PdfContentStreamOperatorType.SetStrokeColor:
					{
						double[] doubles = CopyCountedOperands (doubleOperands);
						nextOperator = new PdfSetStrokeColorOperator (doubles);
						break;
					}
				case PdfContentStreamOperatorType.SetFillColorN:
					{
						// Unlike the plain colour operators, this stays null rather than becoming
						// an empty array when the count is not positive. The operator can
						// therefore tell "no components" apart from components being present. The
						// optional pattern name is the first object operand, when it is a name.
						double[] doubles = null;
						if (doubleOperands [0] > 0) {
							doubles = CopyCountedOperands (doubleOperands);
						}

						PdfCosName name = null;
						if (objectOperands.Count > 0) {
							name = objectOperands [0] as PdfCosName;
						}
						nextOperator = new PdfSetFillColorNOperator (doubles, name);
					}
					break;
				case PdfContentStreamOperatorType.SetStrokeColorN:
					{
						// Same null-versus-copied rule as the fill variant above.
						double[] doubles = null;
						if (doubleOperands [0] > 0) {
							doubles = CopyCountedOperands (doubleOperands);
						}

						PdfCosName name = null;
						if (objectOperands.Count > 0) {
							name = objectOperands [0] as PdfCosName;
						}
						nextOperator = new PdfSetStrokeColorNOperator (doubles, name);
					}
					break;
				case PdfContentStreamOperatorType.SetCharacterSpacing:
					nextOperator = new PdfSetCharacterSpacingOperator (doubleOperands [1]);
					break;
				case PdfContentStreamOperatorType.MoveTextPosition:
					nextOperator = new PdfMoveTextPositionOperator (doubleOperands [1], doubleOperands [2]);
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					nextOperator = new PdfMoveTextPositionSetLeadingOperator (doubleOperands [1], doubleOperands [2]);
					break;
				case PdfContentStreamOperatorType.SetTextLeading:
					nextOperator = new PdfSetTextLeadingOperator (doubleOperands [1]);
					break;
				case PdfContentStreamOperatorType.SetTextMatrix:
					nextOperator = new PdfSetTextMatrixOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4], doubleOperands [5], doubleOperands [6]);
					break;
				case PdfContentStreamOperatorType.SetTextRendering:
					// The rendering mode is truncated to an int, so 2.9 becomes 2.
					nextOperator = new PdfSetTextRenderingOperator ((int)doubleOperands [1]);
					break;
				case PdfContentStreamOperatorType.SetTextRise:
					nextOperator = new PdfSetTextRiseOperator (doubleOperands [1]);
					break;
				case PdfContentStreamOperatorType.SetWordSpacing:
					nextOperator = new PdfSetWordSpacingOperator (doubleOperands [1]);
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
					nextOperator = new PdfSetTextHorizontalScalingOperator (doubleOperands [1]);
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					nextOperator = new PdfVCurveToOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4]);
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					nextOperator = new PdfSetLineWidthOperator (doubleOperands [1]);
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					nextOperator = new PdfYCurveToOperator (doubleOperands [1], doubleOperands [2], doubleOperands [3], doubleOperands [4]);
					break;
				case PdfContentStreamOperatorType.SetFillColorSpace:
					{
						// Looks up the named colour space among the container's resources. If none
						// matches, the bare name itself is passed to CreateFromCosColorSpace. With
						// no object operand at all, both name and colour space object stay null.
						PdfCosName name = null;
						PdfCosObject csObje = null;
						if (objectOperands.Count > 0) {
							name = objectOperands [0] as PdfCosName;
							csObje = (context as PdfContentStreamContainer).GetColorSpaceResource (name);
							if (csObje == null) {
								csObje = name;
							}
						}


						nextOperator = new PdfSetFillColorSpaceOperator (name, PdfColorSpace.CreateFromCosColorSpace (csObje));
						// The operator gets the container as its context, as do the stroke colour
						// space, XObject and font operators.
						nextOperator.Context = context as PdfContentStreamContainer;
					}
					break;
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
					{
						// Same resource lookup and fallback to the bare name as for the fill
						// colour space.
						PdfCosName name = null;
						PdfCosObject csObje = null;
						if (objectOperands.Count > 0) {
							name = objectOperands [0] as PdfCosName;
							csObje = (context as PdfContentStreamContainer).GetColorSpaceResource (name);
							if (csObje == null) {
								csObje = name;
							}
						}

						nextOperator = new PdfSetStrokeColorSpaceOperator (name, PdfColorSpace.CreateFromCosColorSpace (csObje));
						nextOperator.Context = context as PdfContentStreamContainer;
					}
					break;
				case PdfContentStreamOperatorType.SetGraphicsState:
					{
						// Only the name is kept; this case does no resource lookup.
						PdfCosName name = null;
						if (objectOperands.Count > 0) {
							name = objectOperands [0] as PdfCosName;
						}

						nextOperator = new PdfSetGraphicsStateOperator (name);
					}
					break;
				case PdfContentStreamOperatorType.SetShading:
					{
						PdfCosName name = null;
						PdfCosDictionaryContainer shadObje = null;
						if (objectOperands.Count > 0) {
							name = objectOperands [0] as PdfCosName;
							// A shading resource that is not a PdfCosDictionaryContainer becomes
							// null through the as cast.
							shadObje = (context as PdfContentStreamContainer).GetShadingResource (name) as PdfCosDictionaryContainer;
						}

						nextOperator = new PdfSetShadingOperator (name, shadObje);
					}
					break;
				case PdfContentStreamOperatorType.SetRenderingIntent:
					{
						PdfCosName name = null;
						if (objectOperands.Count > 0) {
							name = objectOperands [0] as PdfCosName;
						}
						nextOperator = new PdfSetRenderingIntentOperator (name);
					}
					break;
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
					{
						PdfCosName name = null;
						if (objectOperands.Count > 0) {
							name = objectOperands [0] as PdfCosName;
						}
						// The second object operand, if present, is passed as is; with one operand
						// it is null.
						nextOperator = new PdfBeginMarkedContentPropertyListOperator (name, objectOperands.Count > 1 ? objectOperands [1] : null);
					}
					break;
				case PdfContentStreamOperatorType.BeginMarkedContent:
					{
						PdfCosName name = null;
						if (objectOperands.Count > 0) {
							name = objectOperands [0] as PdfCosName;
						}
						nextOperator = new PdfBeginMarkedContentOperator (name);
					}
					break;
				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
					{
						PdfCosName name = null;
						if (objectOperands.Count > 0) {
							name = objectOperands [0] as PdfCosName;
						}
						// Same two-operand handling as BeginMarkedContentPropertyList.
						nextOperator = new PdfDefineMarkedContentPropertyListOperator (name, objectOperands.Count > 1 ? objectOperands [1] : null);
					}
					break;
				case PdfContentStreamOperatorType.DefineMarkedContent:
					{
						PdfCosName name = null;
						if (objectOperands.Count > 0) {
							name = objectOperands [0] as PdfCosName;
						}
						nextOperator = new PdfDefineMarkedContentOperator (name);
					}
					break;
				case PdfContentStreamOperatorType.SetLineDashPattern:
					{
						// The dash array is converted with SelectDialog only when the first object
						// operand is a PdfCosArray; otherwise null is passed. The phase is the
						// number at index 1.
						PdfCosArray dashArray = null;
						if (objectOperands.Count > 0) {
							dashArray = objectOperands [0] as PdfCosArray;
						}
						nextOperator = new PdfSetLineDashPatternOperator (dashArray != null ? dashArray.SelectDialog () : null, doubleOperands [1]);
					}
					break;
				case PdfContentStreamOperatorType.DisplayXObject:
					{
						// Here the first object operand is read without a count check, unlike the
						// other name-taking cases.
						PdfCosName name = objectOperands [0] as PdfCosName;
						PdfContentStreamContainer container = context as PdfContentStreamContainer;
						PdfCosStream cosStream = container.GetXObjectResource (name) as PdfCosStream;
						PdfImageVisualObject imageObj = null;
						if (firstWrapper != null) {
							if (firstWrapper.DetachSelection.Count > 0) {
								imageObj = firstWrapper.DetachSelection [0] as PdfImageVisualObject;
								firstWrapper.DetachSelection.Clear ();
							}
						}

						// When the named resource is a stream, the operator kind depends on a
						// comparison. If its AddDomain value for the key
						// FileCollection.DetachQueue(439) matches
						// FileCollection.DetachQueue(12840), an image operator is built with the
						// stream and the detached image object. Otherwise a form operator is
						// built, keeping only the name and dropping the detached object.
						if (cosStream != null) {
							if (cosStream.AddDomain (FileCollection.DetachQueue (439), null) == FileCollection.DetachQueue (12840)) {
								nextOperator = new PdfDisplayImageXObjectOperator (objectOperands [0] as PdfCosName, cosStream,imageObj);
							} else {
								nextOperator = new PdfDisplayFormXObjectOperator (objectOperands [0] as PdfCosName);
							}
						} else {
							// With no matching stream resource, the image form is still used, with
							// a null stream.
							nextOperator = new PdfDisplayImageXObjectOperator (objectOperands [0] as PdfCosName, null,imageObj);
						}

						nextOperator.Context = container;
					}
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize:
					{
						// The font is built from its resource dictionary by
						// PdfFont.DisconnectSymbol. It stays null when the name has no font
						// resource, but the operator is still built with the name and the size
						// from index 1.
						PdfCosName name = null;
						PdfFont font = null;
						if (objectOperands.Count > 0) {
							name = objectOperands [0] as PdfCosName;
							PdfCosDictionary fontDic = (context as PdfContentStreamContainer).GetFontResource (name);
							if (fontDic != null) {
								font = PdfFont.DisconnectSymbol (fontDic);
							}
						}
						nextOperator = new PdfSetTextFontAndSizeOperator (name, doubleOperands [1], font) { Context = context as PdfContentStreamContainer };
						break;
					}
				case PdfContentStreamOperatorType.ShowText:
					{
						// The string must be a PdfCosString, and the detached text object is taken
						// and cleared as for paths.
						PdfCosString text = null;
						if (objectOperands.Count > 0) {
							text = objectOperands [0] as PdfCosString;
						}

						PdfTextVisualObject textObj = null;
						if (firstWrapper != null) {
							if (firstWrapper.DetachSelection.Count > 0) {
								textObj = firstWrapper.DetachSelection [0] as PdfTextVisualObject;
								firstWrapper.DetachSelection.Clear ();
							}
						}
						nextOperator = new PdfShowTextOperator (text,textObj);
						break;
					}
				case PdfContentStreamOperatorType.ShowText2:
					{
						// This variant takes an array operand rather than a string; a non-array
						// first operand gives null.
						PdfCosArray text = null;
						if (objectOperands.Count > 0) {
							text = objectOperands [0] as PdfCosArray;
						}
						PdfTextVisualObject textObj = null;
						if (firstWrapper != null) {
							if (firstWrapper.DetachSelection.Count > 0) {
								textObj = firstWrapper.DetachSelection [0] as PdfTextVisualObject;
								firstWrapper.DetachSelection.Clear ();
							}
						}
						nextOperator = new PdfShowText2Operator (text,textObj);
						break;
					}
				case PdfContentStreamOperatorType.ShowText3:
					{
						// Same string and text-object handling as ShowText.
						PdfCosString text = null;
						if (objectOperands.Count > 0) {
							text = objectOperands [0] as PdfCosString;
						}
						PdfTextVisualObject textObj = null;
						if (firstWrapper != null) {
							if (firstWrapper.DetachSelection.Count > 0) {
								textObj = firstWrapper.DetachSelection [0] as PdfTextVisualObject;
								firstWrapper.DetachSelection.Clear ();
							}
						}

						nextOperator = new PdfShowText3Operator (text,textObj);
						break;
					}
				case PdfContentStreamOperatorType.ShowText4:
					{
						// Besides the string, this variant carries the two numbers at indices 1
						// and 2.
						PdfCosString text = null;
						if (objectOperands.Count > 0) {
							text = objectOperands [0] as PdfCosString;
						}
						PdfTextVisualObject textObj = null;
						if (firstWrapper != null) {
							if (firstWrapper.DetachSelection.Count > 0) {
								textObj = firstWrapper.DetachSelection [0] as PdfTextVisualObject;
								firstWrapper.DetachSelection.Clear ();
							}
						}

						nextOperator = new PdfShowText4Operator (text, doubleOperands [1], doubleOperands [2],textObj);
						break;
					}
				case PdfContentStreamOperatorType.BeginImage:
					{
						// When the side parser has already produced an image object, the operator
						// is built from that object's stream and a byte copy of its image data.
						// The break leaves the switch at once, so the inline-image parsing below
						// is skipped.
						PdfImageVisualObject imageObj = null;
						if (firstWrapper != null) {
							if (firstWrapper.DetachSelection.Count > 0) {
								imageObj = firstWrapper.DetachSelection [0] as PdfImageVisualObject;
								firstWrapper.DetachSelection.Clear ();
								nextOperator = new PdfBeginImageDataOperator (imageObj.Image.CosStream,imageObj.Image.ImageStream.ToArray(),imageObj);
								break;
							}
						}
						// Otherwise the inline image dictionary is read from the work buffer, and
						// HandleInlineImage turns it and the container into an image whose stream
						// supplies the data.
						PdfCosDictionary imgDic = lastManager.ConnectActivity (workBuffer, 0, 0);
						// Both the CS entry and the ColorSpace entry are read before the
						// dictionary is changed further down, so the operator can keep both
						// originals.
						PdfCosName imgCSNameAlias = imgDic [PdfNames.CS] as PdfCosName;
						PdfVisualImage img = HandleInlineImage (context as PdfContentStreamContainer, imgDic, true, null);
						PdfCosObject imgCS = imgDic [PdfNames.ColorSpace];
						// The array is sized to the stream length, and the MemoryStream wraps it,
						// so WriteTo fills exactly these bytes.
						byte[] imgData = new byte[img.ImageStream.Length];
						MemoryStream mem = new MemoryStream (imgData);
						img.ImageStream.WriteTo (mem);
						// Image-mask data is bit-inverted byte by byte, so 0x00 becomes 0xFF and
						// 0x0F becomes 0xF0.
						if (img.IsImageMask) {
							for (int i = 0; i < imgData.Length; i++) {
								imgData [i] = (byte)~imgData [i];
							}
						}
						// The Filter entry is removed so that the dictionary stored with these
						// bytes no longer names a filter.
						imgDic [PdfNames.Filter] = null;
						// The colour space object and the CS name read earlier are attached to the
						// operator after it is built.
						nextOperator = new PdfBeginImageDataOperator (imgDic, imgData);
						(nextOperator as PdfBeginImageDataOperator).OriginalColorSpace = imgCS;
						(nextOperator as PdfBeginImageDataOperator).OriginalColorSpaceID = imgCSNameAlias;
						break;
					}
			}

			// Every built operator goes to the transform exactly once, with the ancestors passed
			// in unchanged.
			if (nextOperator != null) {
				previousOptions.BuildActivity (nextOperator, ancestors);
			}
		}
	}
}
