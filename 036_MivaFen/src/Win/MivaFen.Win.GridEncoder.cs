/*
 * Turns each operator that the base content parser reads from a content stream into a typed
 * operator object and hands it to a page transform. When the transform asks for extended operator
 * information, the constructor also sets up a second builder over the same container and content
 * bytes. HandleOperator feeds each operator to that builder first. It then takes the first visual
 * object the builder produced (a path, text or image object), attaches it to the operator being
 * built, and clears the builder's list so that object cannot attach to a later operator. Numeric
 * operands arrive with their count in element 0 and their values from element 1; names, strings
 * and arrays come through the object operand list. Resource names for colour spaces, shadings,
 * XObjects and fonts are resolved against the parser's context container.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;

namespace MivaFen.Win
{
	/// <summary>
	/// Represents a content parser that converts content stream operators into operator objects for a page transform.
	/// </summary>
	internal class VectorTree : PdfContentParser
	{
		/// <summary>
		/// Secondary builder that yields visual objects for the same content stream. It stays null
		/// unless the page transform enables extended operator information, so every use below
		/// checks for null first.
		/// </summary>
		private ImageLayout _moduleBuilder;

		/// <summary>
		/// Receives every operator object that HandleOperator builds, in the order the operators
		/// appear in the stream.
		/// </summary>
		private PdfPageTransform _pageTransform;

		/// <summary>
		/// Initializes new content parser.
		/// </summary>
		/// <param name="container">Container for content</param>
		/// <param name="contentStream">Content stream.</param>
		/// <param name="pageTransform">Page transform.</param>
		internal VectorTree(PdfContentStreamContainer container, PdfPageTransform pageTransform, byte[] contentStream) : base(container, contentStream)
		{
			_pageTransform = pageTransform;

			// The extra builder is only created on request. Without it, painting, clipping, text
			// and image operators are still built, but they carry a null visual object.
			if (_pageTransform.EnableExtendedOperatorInformation)
			{
				// Built over the same container and content bytes as this parser, and driven from
				// HandleOperator with the same operators this parser receives.
				_moduleBuilder = new ImageLayout(container, -1, contentStream);
				BuilderInvoker cs = new BuilderInvoker(null);
				// The context is fully configured before it is assigned to the builder, so the
				// builder never sees a half-set context.
				cs.SavePage = container.ContentStreamContainer;
				cs.FindDirectory = false;
				cs.ConnectActivator = true;
				_moduleBuilder.Context = cs;
			}
		}

		/// <summary>
		/// Copies the colour components that follow the operand count, limited to the operands actually present.
		/// </summary>
		/// <param name="doubleOperands">Operator operands that converted to double.</param>
		/// <returns>Colour components.</returns>
		private static double[] CopyComponents(double[] doubleOperands)
		{
			// Element 0 is read as the operand count and clamped to the number of values that
			// follow it, so a bad count cannot overrun the copy. For {3, 0.1, 0.2, 0.3} the count
			// is 3 and all three values are copied. For {5, 0.1, 0.2} the count is cut to 2. A
			// negative count gives an empty array. The int cast truncates, so a count of 2.9
			// becomes 2.
			int count = (int)doubleOperands[0];
			if (count < 0) count = 0;
			if (count > doubleOperands.Length - 1) count = Math.Max(doubleOperands.Length - 1, 0);
			double[] components = new double[count];
			Array.Copy(doubleOperands, 1, components, 0, count);
			return components;
		}

		/// <summary>
		/// Handles operator.
		/// </summary>
		/// <param name="operatorType">Operator type</param>
		/// <param name="doubleOperands">Operator operands that converted to double.</param>
		/// <param name="objectOperands">Operator operands.</param>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// The secondary builder handles each operator before this method reads the builder's
			// QuoteTextFile list, so the visual object for the current operator is already in
			// place. Reversing the order would attach the previous operator's object, or none.
			if (_moduleBuilder != null)
			{
				_moduleBuilder.HandleOperator(operatorType, doubleOperands, objectOperands);
			}

			// Stays null for operator types that have no case below, and such operators are never
			// passed to the page transform.
			PdfContentStreamOperator current = null;

			switch (operatorType)
			{
				// All path painting operators share one case. The operator type is kept on the
				// object, and the path produced by the builder, if any, is attached.
				case PdfContentStreamOperatorType.CloseFillNonZeroStroke: // b
				case PdfContentStreamOperatorType.CloseFillEvenOddStroke: // b*
				case PdfContentStreamOperatorType.FillNonZeroStroke: // B
				case PdfContentStreamOperatorType.FillEvenOddStroke: // B*
				case PdfContentStreamOperatorType.FillNonZero: // f
				case PdfContentStreamOperatorType.FillNonZero2: // F
				case PdfContentStreamOperatorType.FillOddEven: // f*
				case PdfContentStreamOperatorType.EndPath: // n
				case PdfContentStreamOperatorType.Stroke: // S
				case PdfContentStreamOperatorType.CloseStroke: // s
					PdfPathVisualObject polygon = null;
					if (_moduleBuilder != null)
					{
						// Only the first entry is taken, and the list is cleared even when it was
						// empty. If the first entry is not a path object, the cast yields null.
						if (_moduleBuilder.QuoteTextFile.Count > 0) polygon = _moduleBuilder.QuoteTextFile[0] as PdfPathVisualObject;
						_moduleBuilder.QuoteTextFile.Clear();
					}
					current = new PdfPathPaintingOperator(operatorType, polygon);
					break;
				// Clipping works the same way as painting: W and W* consume the builder's path and
				// clear its list.
				case PdfContentStreamOperatorType.SetClipNonZero: // W
				case PdfContentStreamOperatorType.SetClipEvenOdd: // W*
					PdfPathVisualObject pathVisualObject = null;
					if (_moduleBuilder != null)
					{
						if (_moduleBuilder.QuoteTextFile.Count > 0) pathVisualObject = _moduleBuilder.QuoteTextFile[0] as PdfPathVisualObject;
						_moduleBuilder.QuoteTextFile.Clear();
					}
					current = new PdfPathClippingOperator(operatorType, pathVisualObject);
					break;
				case PdfContentStreamOperatorType.CCurveTo: // c
					// Operand values start at index 1 because index 0 carries the count. The c
					// operator takes six values: two control points and the end point.
					current = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.ConcatenateMatrix: // cm
					current = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidth: // d0
					current = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox: // d1
					current = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetGrayFill: // g
					current = new PdfSetGrayFillOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetGrayStroke: // G
					current = new PdfSetGrayStrokeOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetRgbFill: // rg
					current = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetRgbStroke: // RG
					current = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetCmykFill: // k
					current = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetCmykStroke: // K
					current = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance: // i
					current = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineJoin: // j
					// The numeric operand is truncated to int before the enum cast, so 1.0 or 1.7
					// both give the member with value 1. The same applies to J.
					current = new PdfSetLineJoinOperator((PdfLineJoin)(int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineCap: // J
					current = new PdfSetLineCapOperator((PdfLineCap)(int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.LineTo: // l
					current = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.MoveTo: // m
					current = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetMiterLimit: // M
					current = new PdfSetMiterLimitOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.Rectangle: // re
					current = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetFillColor: // sc
					// The sc and SC operators pass all numeric operands through CopyComponents, so
					// the number of components follows the operand count.
					double[] components = CopyComponents(doubleOperands);
					current = new PdfSetFillColorOperator(components);
					break;
				case PdfContentStreamOperatorType.SetStrokeColor: // SC
					components = CopyComponents(doubleOperands);
					current = new PdfSetStrokeColorOperator(components);
					break;
				case PdfContentStreamOperatorType.SetFillColorN: // scn
					// The scn and SCN operators leave components null when no numeric operand
					// precedes the operator, as with a pattern given only by name. For "0.5 /P1
					// scn" the components are {0.5} and the name is P1.
					components = null;
					if (doubleOperands[0] > 0)
					{
						components = CopyComponents(doubleOperands);
					}
					PdfCosName patternFillName = null;
					// The first object operand is used only if it is a name; anything else leaves
					// the pattern name null.
					if (objectOperands.Count > 0) patternFillName = objectOperands[0] as PdfCosName;
					current = new PdfSetFillColorNOperator(components, patternFillName);
					break;
				case PdfContentStreamOperatorType.SetStrokeColorN: // SCN
					components = null;
					if (doubleOperands[0] > 0)
					{
						components = CopyComponents(doubleOperands);
					}
					PdfCosName patternStrokeName = null;
					if (objectOperands.Count > 0) patternStrokeName = objectOperands[0] as PdfCosName;
					current = new PdfSetStrokeColorNOperator(components, patternStrokeName);
					break;
				case PdfContentStreamOperatorType.SetCharacterSpacing: // Tc
					current = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
					break;

				case PdfContentStreamOperatorType.MoveTextPosition: // Td
					current = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading: // TD
					current = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetTextLeading: // TL
					current = new PdfSetTextLeadingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextMatrix: // Tm
					current = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.MoveStartNextTextLine: // T*
					// T* has no operands, so it is stored as a plain operator that carries only
					// its type.
					current = new PdfContentStreamOperator(operatorType);
					break;
				case PdfContentStreamOperatorType.SetTextRendering: // Tr
					current = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRise: // Ts
					current = new PdfSetTextRiseOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetWordSpacing: // Tw
					current = new PdfSetWordSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling: // Tz
					current = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.VCurveTo: // v
					current = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetLineWidth: // w
					current = new PdfSetLineWidthOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.BeginCompatibilitySection: // BX
				case PdfContentStreamOperatorType.EndCompatibilitySection: // EX
				case PdfContentStreamOperatorType.BeginText: // BT
				case PdfContentStreamOperatorType.CloseSubpath: // h
				case PdfContentStreamOperatorType.EndMarkedContent: // EMC
				case PdfContentStreamOperatorType.EndText: // ET
				case PdfContentStreamOperatorType.SaveGraphicsState: // q
				case PdfContentStreamOperatorType.RestoreGraphicsState: // Q
					// These operators take no operands and are stored as plain operators that
					// carry only their type.
					current = new PdfContentStreamOperator(operatorType);
					break;
				case PdfContentStreamOperatorType.YCurveTo: // y
					current = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetFillColorSpace: // cs
					PdfCosName fillSpaceName = null;
					PdfCosObject fillSpace = null;
					// The name is looked up in the container's colour space resources. When no
					// resource matches, the name itself is passed on as the colour space, which
					// covers device colour space names such as DeviceRGB that are not defined as
					// resources.
					if (objectOperands.Count > 0)
					{
						fillSpaceName = objectOperands[0] as PdfCosName;
						fillSpace = (context as PdfContentStreamContainer).GetColorSpaceResource(fillSpaceName);
						if (fillSpace == null) fillSpace = fillSpaceName;
					}
					current = new PdfSetFillColorSpaceOperator(fillSpaceName, PdfColorSpace.CreateFromCosColorSpace(fillSpace));
					current.Context = context as PdfContentStreamContainer;
					break;
				case PdfContentStreamOperatorType.SetStrokeColorSpace: // CS
					PdfCosName strokeSpaceName = null;
					PdfCosObject strokeSpace = null;
					// Stroke colour space resolution mirrors the fill case: a resource lookup
					// first, then the name itself.
					if (objectOperands.Count > 0)
					{
						strokeSpaceName = objectOperands[0] as PdfCosName;
						strokeSpace = (context as PdfContentStreamContainer).GetColorSpaceResource(strokeSpaceName);
						if (strokeSpace == null) strokeSpace = strokeSpaceName;
					}
					current = new PdfSetStrokeColorSpaceOperator(strokeSpaceName, PdfColorSpace.CreateFromCosColorSpace(strokeSpace));
					current.Context = context as PdfContentStreamContainer;
					break;
				case PdfContentStreamOperatorType.SetGraphicsState: // gs
					PdfCosName graphicsStateName = null;
					if (objectOperands.Count > 0)
					{
						graphicsStateName = objectOperands[0] as PdfCosName;
					}
					current = new PdfSetGraphicsStateOperator(graphicsStateName);
					break;
				case PdfContentStreamOperatorType.SetShading: // sh
					PdfCosName shadingName = null;
					PdfCosDictionaryContainer shadingDictionaryContainer = null;
					if (objectOperands.Count > 0)
					{
						shadingName = objectOperands[0] as PdfCosName;
						// The shading resource is kept only when it is a dictionary container; any
						// other kind of resource gives null.
						shadingDictionaryContainer = (context as PdfContentStreamContainer).GetShadingResource(shadingName) as PdfCosDictionaryContainer;
					}
					current = new PdfSetShadingOperator(shadingName, shadingDictionaryContainer);
					break;
				case PdfContentStreamOperatorType.SetRenderingIntent: // ri
					PdfCosName renderingIntent = null;
					if (objectOperands.Count > 0)
					{
						renderingIntent = objectOperands[0] as PdfCosName;
					}
					current = new PdfSetRenderingIntentOperator(renderingIntent);
					break;
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList: // BDC
					PdfCosName markedContentTag = null;
					if (objectOperands.Count > 0)
					{
						markedContentTag = objectOperands[0] as PdfCosName;
					}
					// BDC takes a tag and a second operand that is passed through unchanged, which
					// may be an inline dictionary or a resource name. With fewer than two object
					// operands, that second operand is null. DP handles its second operand the
					// same way.
					current = new PdfBeginMarkedContentPropertyListOperator(markedContentTag, objectOperands.Count > 1 ? objectOperands[1] : null);
					break;
				case PdfContentStreamOperatorType.BeginMarkedContent: // BMC
					PdfCosName bmcMarkedContentTag = null;
					if (objectOperands.Count > 0)
					{
						bmcMarkedContentTag = objectOperands[0] as PdfCosName;
					}
					current = new PdfBeginMarkedContentOperator(bmcMarkedContentTag);
					break;
				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList: // DP
					PdfCosName dpMarkedContentTag = null;
					if (objectOperands.Count > 0)
					{
						dpMarkedContentTag = objectOperands[0] as PdfCosName;
					}
					current = new PdfDefineMarkedContentPropertyListOperator(dpMarkedContentTag, objectOperands.Count > 1 ? objectOperands[1] : null);
					break;
				case PdfContentStreamOperatorType.DefineMarkedContent: // MP
					PdfCosName markedContentTag2 = null;
					if (objectOperands.Count > 0)
					{
						markedContentTag2 = objectOperands[0] as PdfCosName;
					}
					current = new PdfDefineMarkedContentOperator(markedContentTag2);
					break;
				case PdfContentStreamOperatorType.SetLineDashPattern: // d
					PdfCosArray array = null;
					if (objectOperands.Count > 0)
					{
						array = objectOperands[0] as PdfCosArray;
					}
					// The dash array comes from the first object operand, and the phase comes from
					// the first numeric operand. A missing operand, or one that is not an array,
					// gives a null dash array.
					current = new PdfSetLineDashPatternOperator(array != null ? array.LoadOutline() : null, doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.DisplayXObject: //Do
					// The stream is resolved only when the first operand is a name and the
					// resource it names is a stream; otherwise xObjectStream stays null.
					PdfCosName xObjectName = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
					PdfContentStreamContainer cont = context as PdfContentStreamContainer;
					PdfCosStream xObjectStream = xObjectName != null ? cont.GetXObjectResource(xObjectName) as PdfCosStream : null;
					PdfImageVisualObject imageObject = null;
					if (_moduleBuilder != null)
					{
						// The builder's image object is taken for Do. Unlike the path cases, the
						// list is cleared here only when it held an entry.
						if (_moduleBuilder.QuoteTextFile.Count > 0)
						{
							imageObject = _moduleBuilder.QuoteTextFile[0] as PdfImageVisualObject;
							_moduleBuilder.QuoteTextFile.Clear();
						}
					}

					if (xObjectStream != null)
					{
						// A value read from the stream through PrintWindow is compared with a
						// fixed value from ConnectionSerializer. A match builds an image operator
						// with the stream and visual object; anything else builds a form operator
						// that carries only the name.
						if (xObjectStream.PrintWindow(ConnectionSerializer.SplitSolution(1103), null) == ConnectionSerializer.SplitSolution(13389))
						{
							current = new PdfDisplayImageXObjectOperator(xObjectName, xObjectStream, imageObject);
						}
						else
						{
							current = new PdfDisplayFormXObjectOperator(xObjectName);
						}
					}
					else
					{
						// When the resource cannot be resolved, an image operator is still built,
						// with a null stream and whatever visual object the builder supplied.
						current = new PdfDisplayImageXObjectOperator(xObjectName, null, imageObject);
					}

					// The container is attached in all three branches, so each Do operator keeps
					// its resource context.
					current.Context = cont;
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize: // Tf
					PdfCosName fontName = null;
					PdfFont f = null;
					if (objectOperands.Count > 0)
					{
						fontName = objectOperands[0] as PdfCosName;
						// The font object is created only when the font resource exists. Otherwise
						// the operator carries the name and size with a null font. The size is the
						// first numeric operand.
						PdfCosDictionary fonts = (context as PdfContentStreamContainer).GetFontResource(fontName);
						if (fonts != null)
						{
							f = PdfFont.CloseMethod(fonts);
						}
					}
					current = new PdfSetTextFontAndSizeOperator(fontName, doubleOperands[1], f);
					current.Context = context as PdfContentStreamContainer;
					break;
				case PdfContentStreamOperatorType.ShowText: // Tj
					PdfCosString text = null;
					// Tj, TJ, ' and " all follow one pattern: take the string or array operand if
					// it has the right type, then take the builder's first text visual object and
					// clear the builder's list.
					if (objectOperands.Count > 0)
					{
						text = objectOperands[0] as PdfCosString;
					}
					PdfTextVisualObject stringVisualObject = null;
					if (_moduleBuilder != null)
					{
						if (_moduleBuilder.QuoteTextFile.Count > 0)
						{
							stringVisualObject = _moduleBuilder.QuoteTextFile[0] as PdfTextVisualObject;
							_moduleBuilder.QuoteTextFile.Clear();
						}
					}
					current = new PdfShowTextOperator(text, stringVisualObject);
					break;
				case PdfContentStreamOperatorType.ShowText2: // TJ
					PdfCosArray array2 = null;
					if (objectOperands.Count > 0)
					{
						array2 = objectOperands[0] as PdfCosArray;
					}
					stringVisualObject = null;
					if (_moduleBuilder != null)
					{
						if (_moduleBuilder.QuoteTextFile.Count > 0)
						{
							stringVisualObject = _moduleBuilder.QuoteTextFile[0] as PdfTextVisualObject;
							_moduleBuilder.QuoteTextFile.Clear();
						}
					}
					current = new PdfShowText2Operator(array2, stringVisualObject);
					break;
				case PdfContentStreamOperatorType.ShowText3: // '
					PdfCosString stringValue = null;
					if (objectOperands.Count > 0)
					{
						stringValue = objectOperands[0] as PdfCosString;
					}
					stringVisualObject = null;
					if (_moduleBuilder != null)
					{
						if (_moduleBuilder.QuoteTextFile.Count > 0)
						{
							stringVisualObject = _moduleBuilder.QuoteTextFile[0] as PdfTextVisualObject;
							_moduleBuilder.QuoteTextFile.Clear();
						}
					}
					current = new PdfShowText3Operator(stringValue, stringVisualObject);
					break;
				case PdfContentStreamOperatorType.ShowText4: // "
					PdfCosString stringValue2 = null;
					if (objectOperands.Count > 0)
					{
						stringValue2 = objectOperands[0] as PdfCosString;
					}
					stringVisualObject = null;
					if (_moduleBuilder != null)
					{
						if (_moduleBuilder.QuoteTextFile.Count > 0)
						{
							stringVisualObject = _moduleBuilder.QuoteTextFile[0] as PdfTextVisualObject;
							_moduleBuilder.QuoteTextFile.Clear();
						}
					}
					// The " operator also carries word spacing and character spacing, taken from
					// numeric operands 1 and 2.
					current = new PdfShowText4Operator(stringValue2, doubleOperands[1], doubleOperands[2], stringVisualObject);
					break;
				case PdfContentStreamOperatorType.BeginImage: // BI
					PdfImageVisualObject imageObjectInline = null;
					if (_moduleBuilder != null)
					{
						// When the builder already produced an inline image, its stream dictionary
						// and image bytes are reused, and the case ends here without running the
						// parse below.
						if (_moduleBuilder.QuoteTextFile.Count > 0)
						{
							imageObjectInline = _moduleBuilder.QuoteTextFile[0] as PdfImageVisualObject;
							_moduleBuilder.QuoteTextFile.Clear();
							current = new PdfBeginImageDataOperator(imageObjectInline.Image.CosStream, imageObjectInline.Image.ImageStream.ToArray(), imageObjectInline);
							break;
						}
					}

					// Without a builder image, the inline image dictionary is read from the
					// parser's work buffer, and the image itself is produced by HandleInlineImage
					// using the context container.
					PdfCosDictionary imageDictionary = nextNode.DisconnectSolution(workBuffer, 0, 0);
					// The CS entry is read before HandleInlineImage runs, and the ColorSpace entry
					// is read after it; both values are stored on the operator below.
					PdfCosName colorSpaceName = imageDictionary[PdfNames.CS] as PdfCosName;
					PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, imageDictionary, true, null);
					PdfCosObject originalColorSpace = imageDictionary[PdfNames.ColorSpace];
					// The image data is copied into an array sized to the stream length, so the
					// operator holds its own byte array rather than the image's stream.
					byte[] bytes = new byte[image.ImageStream.Length];
					MemoryStream stream = new MemoryStream(bytes);
					image.ImageStream.WriteTo(stream);
					// For image masks every byte is bitwise inverted, so 0x0F becomes 0xF0 and
					// each mask bit flips.
					if (image.IsImageMask)
					{
						for (int cc = 0; cc < bytes.Length; cc++)
						{
							bytes[cc] = (byte)~bytes[cc];
						}
					}
					// The Filter entry is removed from the dictionary, so the dictionary paired
					// with these bytes no longer names a filter.
					imageDictionary[PdfNames.Filter] = null;
					current = new PdfBeginImageDataOperator(imageDictionary, bytes);
					((PdfBeginImageDataOperator)current).OriginalColorSpace = originalColorSpace;
					((PdfBeginImageDataOperator)current).OriginalColorSpaceID = colorSpaceName;
					break;
			}

			// Every operator that was built reaches the page transform. Operator types without a
			// case here were seen only by the secondary builder.
			if (current != null)
			{
				_pageTransform.HideGroup(current);
			}
		}
	}
}
