/*
 * Converts each content-stream operator reported by the base parser into a typed operator object
 * and hands it, with the set of ancestor dictionaries, to the page transform given at
 * construction. When that transform enables extended operator information, a second parser handles
 * every operator first. Path painting, clipping, text and image operators then take the first
 * visual object left in that parser's FreeRegistry and clear the list. Numeric operands arrive in
 * one array whose slot 0 holds the count, so the real values start at index 1. Operator types with
 * no case below are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;

namespace MivaFen.Wpf
{
	/// <summary>
	/// The HandleOperator override is the only output: nothing is returned, and every built
	/// operator goes to pipelineEngineNext through SelectControl.
	/// </summary>
	internal class PaneQueue: PdfContentParser
	{
		/// <summary>
		/// Secondary parser that sees each operator before this one. It is null unless the
		/// transform enables extended operator information, and in that case every visual object
		/// passed below stays null.
		/// </summary>
		QueueScope slideSwitchParser;
		/// <summary>
		/// Receives every operator object built in HandleOperator, one SelectControl call per
		/// operator.
		/// </summary>
		PdfPageTransform pipelineEngineNext;

		/// <summary>
		/// This parser and the secondary one are built over the same container and byte buffer, so
		/// both read the same content. The -1 is passed on to QueueScope as it stands.
		/// </summary>
		internal PaneQueue(PdfContentStreamContainer treePath, PdfPageTransform layoutGraph, byte[] circle)
			: base(treePath, circle)
		{
			pipelineEngineNext = layoutGraph;

			if (layoutGraph.EnableExtendedOperatorInformation)
			{
				slideSwitchParser = new QueueScope(treePath, -1, circle);

				// The secondary parser's context points at the container's ContentStreamContainer,
				// with UncheckEditor off and ReduceNode on. None of these values is read in this
				// class.
				var fsmBuilder = new DockingPaneEventArgs(null);
				fsmBuilder.UncheckGroup = treePath.ContentStreamContainer;

				fsmBuilder.UncheckEditor = false;
				fsmBuilder.ReduceNode = true;

				slideSwitchParser.Context = fsmBuilder;
			}

		}

		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Forwarding comes first because the cases below read the secondary parser's
			// FreeRegistry right after it has handled this same operator. Reversing the order
			// would make them read whatever the registry held before this operator.
			if (slideSwitchParser != null)
				slideSwitchParser.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);


			// Stays null for operator types without a case, and then nothing is sent to the
			// transform.
			PdfContentStreamOperator operationSequence = null;

			switch (operatorType)
			{

				// These operators take no operands, so they map to the plain base operator, which
				// carries only the type.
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
						operationSequence = new PdfContentStreamOperator(operatorType);
					}
					break;

				// Takes the first FreeRegistry entry only if it is a PdfPathVisualObject. An entry
				// of another type becomes null through the as-cast, but the list is still cleared.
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
						PdfPathVisualObject pathVisualObject = null;

						if (slideSwitchParser != null && slideSwitchParser.FreeRegistry.Count > 0)
						{
							pathVisualObject = slideSwitchParser.FreeRegistry[0] as PdfPathVisualObject;

							slideSwitchParser.FreeRegistry.Clear();
						}

						operationSequence = new PdfPathPaintingOperator(operatorType, pathVisualObject);
					}
					break;
				// Same registry rule as path painting, but wrapped in a clipping operator instead.
				case PdfContentStreamOperatorType.SetClipNonZero:
				case PdfContentStreamOperatorType.SetClipEvenOdd:
					{
						PdfPathVisualObject pathVisualObject = null;

						if (slideSwitchParser != null && slideSwitchParser.FreeRegistry.Count > 0)
						{
							pathVisualObject = slideSwitchParser.FreeRegistry[0] as PdfPathVisualObject;

							slideSwitchParser.FreeRegistry.Clear();
						}

						operationSequence = new PdfPathClippingOperator(operatorType, pathVisualObject);
					}
					break;
				// Index 0 of doubleOperands is the operand count, as CopyCountedOperands shows, so
				// the six curve operands sit at indices 1 through 6.
				case PdfContentStreamOperatorType.CCurveTo:
					{
						operationSequence = new PdfCCurveToOperator(doubleOperands[1],
								doubleOperands[2],
								doubleOperands[3],
								doubleOperands[4],
								doubleOperands[5],
								doubleOperands[6]);
					}
					break;
				case PdfContentStreamOperatorType.ConcatenateMatrix:
					{
						operationSequence = new PdfConcatenateMatrixOperator(doubleOperands[1],
								doubleOperands[2],
								doubleOperands[3],
								doubleOperands[4],
								doubleOperands[5],
								doubleOperands[6]);
					}
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidth:
					{
						operationSequence = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					}
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
					{
						operationSequence = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1],
								doubleOperands[2],
								doubleOperands[3],
								doubleOperands[4],
								doubleOperands[5],
								doubleOperands[6]);
					}
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					{
						operationSequence = new PdfSetGrayFillOperator(doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					{
						operationSequence = new PdfSetGrayStrokeOperator(doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					{
						operationSequence = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					}
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					{
						operationSequence = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					}
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					{
						operationSequence = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					}
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					{
						operationSequence = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					}
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					{
						operationSequence = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					{
						// The operand is cast to int before the enum cast, which truncates toward
						// zero. For example, 1.0 gives value 1, and 1.7 would also give 1.
						operationSequence = new PdfSetLineJoinOperator((PdfLineJoin)(int)doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					{
						operationSequence = new PdfSetLineCapOperator((PdfLineCap)(int)doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.LineTo:
					{
						operationSequence = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
					}
					break;
				case PdfContentStreamOperatorType.MoveTo:
					{
						operationSequence = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
					}
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					{
						operationSequence = new PdfSetMiterLimitOperator(doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.Rectangle:
					{
						operationSequence = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					}
					break;
				case PdfContentStreamOperatorType.SetFillColor:
					{
						// Colour components vary in number with the colour space, so the count in
						// slot 0 decides how many values are copied.
						var everySearchComparer = CopyCountedOperands(doubleOperands);
						operationSequence = new PdfSetFillColorOperator(everySearchComparer);
					}
					break;
				case PdfContentStreamOperatorType.SetStrokeColor:
					{
						var everySearchComparer = CopyCountedOperands(doubleOperands);
						operationSequence = new PdfSetStrokeColorOperator(everySearchComparer);
					}
					break;
				case PdfContentStreamOperatorType.SetFillColorN:
					{
						double[] everySearchComparer = null;
						// A count of zero, as for a pattern given only by name, leaves the
						// components null rather than an empty array.
						if (doubleOperands[0] > 0)
						{
							everySearchComparer = CopyCountedOperands(doubleOperands);
						}

						PdfCosName name = null;
						// Only a PdfCosName is kept. Any other first object operand becomes null
						// through the as-cast.
						if (objectOperands.Count > 0)
						{
							name = objectOperands[0] as PdfCosName;
						}

						operationSequence = new PdfSetFillColorNOperator(everySearchComparer, name);
					}
					break;
				case PdfContentStreamOperatorType.SetStrokeColorN:
					{
						double[] everySearchComparer = null;
						if (doubleOperands[0] > 0)
						{
							everySearchComparer = CopyCountedOperands(doubleOperands);
						}

						PdfCosName name = null;
						if (objectOperands.Count > 0)
						{
							name = objectOperands[0] as PdfCosName;
						}
						operationSequence = new PdfSetStrokeColorNOperator(everySearchComparer, name);
					}
					break;
				case PdfContentStreamOperatorType.SetCharacterSpacing:
					{
						operationSequence = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.MoveTextPosition:
					{
						operationSequence = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
					}
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					{
						operationSequence = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
					}
					break;
				case PdfContentStreamOperatorType.SetTextLeading:
					{
						operationSequence = new PdfSetTextLeadingOperator(doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.SetTextMatrix:
					{
						operationSequence = new PdfSetTextMatrixOperator(doubleOperands[1],
								doubleOperands[2],
								doubleOperands[3],
								doubleOperands[4],
								doubleOperands[5],
								doubleOperands[6]);
					}
					break;
				case PdfContentStreamOperatorType.SetTextRendering:
					{
						operationSequence = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.SetTextRise:
					{
						operationSequence = new PdfSetTextRiseOperator(doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.SetWordSpacing:
					{
						operationSequence = new PdfSetWordSpacingOperator(doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
					{
						operationSequence = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					{
						operationSequence = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					}
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					{
						operationSequence = new PdfSetLineWidthOperator(doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					{
						operationSequence = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					}
					break;
				case PdfContentStreamOperatorType.SetFillColorSpace:
					{
						PdfCosName everySearchComparer = null;
						PdfCosObject everySearchComparer2 = null;
						if (objectOperands.Count > 0)
						{
							everySearchComparer = objectOperands[0] as PdfCosName;

							// The name is resolved through the container's colour space resources.
							// When no resource is found, the bare name itself is passed to
							// CreateFromCosColorSpace. This covers spaces named directly, such as
							// device colour spaces.
							everySearchComparer2 = (context as PdfContentStreamContainer).GetColorSpaceResource(everySearchComparer);
							if (everySearchComparer2 == null)
							{
								everySearchComparer2 = everySearchComparer;
							}
						}
						var colorSpaceOperator = new PdfSetFillColorSpaceOperator(everySearchComparer, PdfColorSpace.CreateFromCosColorSpace(everySearchComparer2));
						// The operator is given the same container that was used to resolve the
						// colour space.
						colorSpaceOperator.Context = context as PdfContentStreamContainer;
						operationSequence = colorSpaceOperator;
					}
					break;
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
					{
						PdfCosName everySearchComparer = null;
						PdfCosObject everySearchComparer2 = null;
						if (objectOperands.Count > 0)
						{
							everySearchComparer = objectOperands[0] as PdfCosName;

							everySearchComparer2 = (context as PdfContentStreamContainer).GetColorSpaceResource(everySearchComparer);
							if (everySearchComparer2 == null)
							{
								everySearchComparer2 = everySearchComparer;
							}
						}

						var colorSpaceOperator = new PdfSetStrokeColorSpaceOperator(everySearchComparer,
								PdfColorSpace.CreateFromCosColorSpace(everySearchComparer2));

						colorSpaceOperator.Context = context as PdfContentStreamContainer;
						operationSequence = colorSpaceOperator;
					}
					break;
				case PdfContentStreamOperatorType.SetGraphicsState:
					{
						PdfCosName everySearchComparer = null;
						if (objectOperands.Count > 0)
						{
							everySearchComparer = objectOperands[0] as PdfCosName;
						}

						operationSequence = new PdfSetGraphicsStateOperator(everySearchComparer);
					}
					break;
				case PdfContentStreamOperatorType.SetShading:
					{
						PdfCosName everySearchComparer = null;
						PdfCosDictionaryContainer everySearchComparer2 = null;
						if (objectOperands.Count > 0)
						{
							everySearchComparer = objectOperands[0] as PdfCosName;
							// The shading is looked up by name. A resource that is not a
							// PdfCosDictionaryContainer becomes null, while the name is kept.
							everySearchComparer2 = (context as PdfContentStreamContainer).GetShadingResource(everySearchComparer) as PdfCosDictionaryContainer;
						}

						operationSequence = new PdfSetShadingOperator(everySearchComparer, everySearchComparer2);
					}
					break;
				case PdfContentStreamOperatorType.SetRenderingIntent:
					{
						PdfCosName everySearchComparer = null;
						if (objectOperands.Count > 0)
						{
							everySearchComparer = objectOperands[0] as PdfCosName;
						}
						operationSequence = new PdfSetRenderingIntentOperator(everySearchComparer);
					}
					break;
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
					{
						PdfCosName everySearchComparer = null;
						if (objectOperands.Count > 0)
						{
							everySearchComparer = objectOperands[0] as PdfCosName;
						}
						// The property list is the second object operand when present, and it is
						// passed as is, whatever its COS type.
						operationSequence = new PdfBeginMarkedContentPropertyListOperator(everySearchComparer, objectOperands.Count > 1 ? objectOperands[1] : null);
					}
					break;
				case PdfContentStreamOperatorType.BeginMarkedContent:
					{
						PdfCosName everySearchComparer = null;
						if (objectOperands.Count > 0)
						{
							everySearchComparer = objectOperands[0] as PdfCosName;
						}
						operationSequence = new PdfBeginMarkedContentOperator(everySearchComparer);
					}
					break;
				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
					{
						PdfCosName everySearchComparer = null;
						if (objectOperands.Count > 0)
						{
							everySearchComparer = objectOperands[0] as PdfCosName;
						}
						operationSequence = new PdfDefineMarkedContentPropertyListOperator(everySearchComparer, objectOperands.Count > 1 ? objectOperands[1] : null);
					}
					break;
				case PdfContentStreamOperatorType.DefineMarkedContent:
					{
						PdfCosName everySearchComparer = null;
						if (objectOperands.Count > 0)
						{
							everySearchComparer = objectOperands[0] as PdfCosName;
						}
						operationSequence = new PdfDefineMarkedContentOperator(everySearchComparer);
					}
					break;
				case PdfContentStreamOperatorType.SetLineDashPattern:
					{
						PdfCosArray everySearchComparer = null;
						if (objectOperands.Count > 0)
						{
							everySearchComparer = objectOperands[0] as PdfCosArray;
						}
						// The dash array comes from the object operands, while the phase is the
						// first numeric operand at index 1.
						operationSequence = new PdfSetLineDashPatternOperator(everySearchComparer != null ? everySearchComparer.AllocateBuilder() : null, doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.DisplayXObject:
					{
						// A missing or non-name operand leaves both the name and the XObject null.
						PdfCosName name = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
						var container = context as PdfContentStreamContainer;

						PdfCosStream xobject = name != null ? container.GetXObjectResource(name) as PdfCosStream : null;

						PdfImageVisualObject imageVisualObject = null;
						if (slideSwitchParser != null)
						{
							// The visual object is taken and the registry cleared before the
							// XObject's type is known, so a form XObject discards it.
							if (slideSwitchParser.FreeRegistry.Count > 0)
							{
								imageVisualObject = slideSwitchParser.FreeRegistry[0] as PdfImageVisualObject;
								slideSwitchParser.FreeRegistry.Clear();
							}
						}

						if (xobject != null)
						{
							// The Subtype entry decides the kind of operator. Only Image produces
							// an image operator, and every other resolved stream is treated as a
							// form.
							if (xobject.ReduceStore(PdfCosNames.Subtype, null) == PdfCosNames.Image)
							{
								operationSequence = new PdfDisplayImageXObjectOperator(name, xobject, imageVisualObject);
							}
							else
							{
								operationSequence = new PdfDisplayFormXObjectOperator(name);
							}
						}
						else
						{
							// An unresolved name still yields an image operator, with a null
							// stream but the name and any visual object.
							operationSequence = new PdfDisplayImageXObjectOperator(name, (PdfCosStream)null, imageVisualObject);
						}

						// The container is attached on all three branches, so later stages can
						// resolve the name again.
						operationSequence.Context = container;
					}
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize:
					{
						PdfCosName key = null;
						PdfFont font = null;
						if (objectOperands.Count > 0)
						{
							key = objectOperands[0] as PdfCosName;
							PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(key);
							if (fontDictionary != null)
							{
								// A font is built only when the resource is found. Otherwise the
								// operator keeps the key and size with a null font.
								font = PdfFont.RebuildTeltanex(fontDictionary);
							}
						}

						var fontOperator = new PdfSetTextFontAndSizeOperator(key, doubleOperands[1], font);
						fontOperator.Context = context as PdfContentStreamContainer;

						operationSequence = fontOperator;
					}
					break;
				case PdfContentStreamOperatorType.ShowText:
					{
						// Text-showing operators follow the same rule: the first registry entry is
						// used only if it is a PdfTextVisualObject, and the list is cleared either
						// way.
						PdfCosString str = null;
						if (objectOperands.Count > 0)
						{
							str = objectOperands[0] as PdfCosString;
						}

						PdfTextVisualObject textVisualObject = null;
						if (slideSwitchParser != null)
						{
							if (slideSwitchParser.FreeRegistry.Count > 0)
							{
								textVisualObject = slideSwitchParser.FreeRegistry[0] as PdfTextVisualObject;

								slideSwitchParser.FreeRegistry.Clear();
							}
						}

						operationSequence = new PdfShowTextOperator(str, textVisualObject);
					}
					break;
				case PdfContentStreamOperatorType.ShowText2:
					{
						// This variant takes an array operand instead of a single string.
						PdfCosArray array = null;
						if (objectOperands.Count > 0)
						{
							array = objectOperands[0] as PdfCosArray;
						}

						PdfTextVisualObject textVisualObject = null;
						if (slideSwitchParser != null)
						{
							if (slideSwitchParser.FreeRegistry.Count > 0)
							{
								textVisualObject = slideSwitchParser.FreeRegistry[0] as PdfTextVisualObject;
								slideSwitchParser.FreeRegistry.Clear();
							}
						}

						operationSequence = new PdfShowText2Operator(array, textVisualObject);

					}
					break;
				case PdfContentStreamOperatorType.ShowText3:
					{
						PdfCosString str = null;
						if (objectOperands.Count > 0)
						{
							str = objectOperands[0] as PdfCosString;
						}
						PdfTextVisualObject textVisualObject = null;
						if (slideSwitchParser != null)
						{
							if (slideSwitchParser.FreeRegistry.Count > 0)
							{
								textVisualObject = slideSwitchParser.FreeRegistry[0] as PdfTextVisualObject;
								slideSwitchParser.FreeRegistry.Clear();
							}
						}
						operationSequence = new PdfShowText3Operator(str, textVisualObject);

					}
					break;
				case PdfContentStreamOperatorType.ShowText4:
					{
						PdfCosString str = null;
						if (objectOperands.Count > 0)
						{
							str = objectOperands[0] as PdfCosString;
						}

						PdfTextVisualObject textVisualObject = null;
						if (slideSwitchParser != null)
						{
							if (slideSwitchParser.FreeRegistry.Count > 0)
							{
								textVisualObject = slideSwitchParser.FreeRegistry[0] as PdfTextVisualObject;
								slideSwitchParser.FreeRegistry.Clear();
							}
						}

						// Besides the string, this variant carries the two numeric operands at
						// indices 1 and 2.
						operationSequence = new PdfShowText4Operator(str,
								doubleOperands[1],
								doubleOperands[2],
								textVisualObject);
					}
					break;
				case PdfContentStreamOperatorType.BeginImage:
					{
						PdfImageVisualObject imageVisualObject = null;

						// When the secondary parser has already produced an image, its dictionary
						// and stream bytes are reused, and no inline parsing happens here.
						if (slideSwitchParser != null)
						{
							if (slideSwitchParser.FreeRegistry.Count > 0)
							{
								imageVisualObject = slideSwitchParser.FreeRegistry[0] as PdfImageVisualObject;
								slideSwitchParser.FreeRegistry.Clear();

								operationSequence = new PdfBeginImageDataOperator(imageVisualObject.Image.CosStream as PdfCosDictionary,
										imageVisualObject.Image.ImageStream.ToArray(),
										imageVisualObject);
								// This break leaves the whole switch, so the inline image parsing
								// below is skipped.
								break;
							}
						}

						// Otherwise the inline image dictionary is parsed from the base parser's
						// workBuffer and passed to HandleInlineImage to obtain the image.
						var iDictionary = parentFilter.PublishComponent(workBuffer, 0L, 0);

						// Both the abbreviated CS entry and the ColorSpace entry are read before
						// the dictionary changes, and both are stored on the operator below.
						var colorSpaceId = iDictionary[PdfNames.CS] as PdfCosName;

						var imageObject = HandleInlineImage(context as PdfContentStreamContainer, iDictionary, true, null);

						var colorSpaceObject = iDictionary[PdfNames.ColorSpace];

						// barBytes is sized to ImageStream.Length, and a MemoryStream over a fixed
						// array cannot grow, so the copy fits only because the two lengths agree.
						var barBytes = new byte[imageObject.ImageStream.Length];

						var members = new MemoryStream(barBytes);
						imageObject.ImageStream.WriteTo(members);

						// For an image mask every byte is bitwise inverted. For example, 0xF0
						// becomes 0x0F, which swaps painted and unpainted bits.
						if (imageObject.IsImageMask)
						{
							for (var u = 0; u < barBytes.Length; u++)
							{
								barBytes[u] = (byte)~barBytes[u];
							}
						}

						// The Filter entry is cleared, so the dictionary no longer names a filter
						// for the bytes passed alongside it.
						iDictionary[PdfNames.Filter] = null;

						// The operator gets the edited dictionary and copied bytes, and it keeps
						// the colour space values read before the dictionary changed.
						var operatorInstance = new PdfBeginImageDataOperator(iDictionary, barBytes);
						(operatorInstance as PdfBeginImageDataOperator).OriginalColorSpace = colorSpaceObject;
						(operatorInstance as PdfBeginImageDataOperator).OriginalColorSpaceID = colorSpaceId;

						operationSequence = operatorInstance;

					}
					break;
			}

			// Only operators built by a case reach the transform. Each one is passed together with
			// the ancestors set received from the caller.
			if (operationSequence != null)
				pipelineEngineNext.SelectControl(operationSequence, ancestors);
		}

		/// <summary>
		/// Treats slot 0 as the count and clamps it to the values actually present. [3, 0.1, 0.2,
		/// 0.3] gives [0.1, 0.2, 0.3]. [5, 1, 2] is clamped to a count of 2 and gives [1, 2]. A
		/// negative count gives an empty array.
		/// </summary>
		private static double[] CopyCountedOperands(double[] doubleOperands)
		{
			int count = (int)doubleOperands[0];
			count = Math.Max(0, Math.Min(count, doubleOperands.Length - 1));
			var values = new double[count];
			Array.Copy(doubleOperands, 1, values, 0, count);
			return values;
		}
	}
}
