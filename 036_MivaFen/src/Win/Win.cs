/*
 * Turns parsed PDF content-stream operators into typed operator objects and hands them to a page
 * transform. ServerList receives each operator with its numeric operands (a count at index 0,
 * values from index 1) and its object operands. It builds the matching operator object, resolves
 * named colour spaces, shadings, fonts and XObjects through the content-stream container, and
 * passes the result to the transform's QuoteRegistry. When the transform enables extended operator
 * information, a second parser sees every operator first and queues the visual object that
 * painting, clipping, text and image operators carry. AssistantToken runs this for a page by
 * parsing each stream of the page's Contents array, and records every operator its
 * TransformOperator receives.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Win
{
	/// <summary>
	/// Content parser that converts each operator callback into an operator object and forwards it
	/// to a single page transform; between callbacks it keeps nothing of its own beyond the visual
	/// objects waiting in the secondary parser's AttachAddin list.
	/// </summary>
	internal class ServerList : MivaFen.Content.PdfContentParser
	{
		/// <summary>
		/// Secondary parser that is fed the same operators first; it stays null unless the
		/// transform asks for extended operator information, and every use below checks for null.
		/// </summary>
		private DatabaseLoader visualObjectsParser;
		/// <summary>
		/// Receiver of every operator object this parser builds.
		/// </summary>
		private MivaFen.Transforms.PdfPageTransform pageTransform;
#pragma warning disable 419,1573,1572,1571,1570

		/// <summary>
		/// The same work buffer array is handed to the base parser and, when one is created, to the
		/// secondary parser.
		/// </summary>
		internal ServerList(PdfContentStreamContainer contentStreamContainer, MivaFen.Transforms.PdfPageTransform transform, byte[] workBuffer) : base(contentStreamContainer, workBuffer)
		{
			this.pageTransform = transform;

			if (transform.EnableExtendedOperatorInformation)
			{
				// The secondary parser gets the same container and buffer, with -1 as its second
				// argument, and a DialogStack context built from the container's own
				// ContentStreamContainer; it is created only here, so the flag is read once per
				// instance.
				visualObjectsParser = new DatabaseLoader(contentStreamContainer, -1, workBuffer);
				DialogStack wrapper = new DialogStack(null);
				wrapper.SaveToolbox = contentStreamContainer.ContentStreamContainer;
				wrapper.GenerateDeployment = false;
				wrapper.IncreaseSymbol = true;
				visualObjectsParser.Context = wrapper;
			}
		}

		/// <summary>
		/// Extracts the operand values from the numeric operand array, whose element 0 holds the
		/// count and whose later elements hold the values. The count is truncated to int and
		/// clamped to the range 0 to Length - 1 so the copy stays inside the array: { 3, 0.1, 0.2,
		/// 0.3 } gives { 0.1, 0.2, 0.3 }, { 5, 1, 2 } has its count cut to 2 and gives { 1, 2 },
		/// and a negative count gives an empty array.
		/// </summary>
		private static double[] CopyOperandValues(double[] doubleOperands)
		{
			int count = (int)doubleOperands[0];
			if (count < 0)
			{
				count = 0;
			}
			if (count > doubleOperands.Length - 1)
			{
				count = doubleOperands.Length - 1;
			}

			double[] doubles = new double[count];
			Array.Copy(doubleOperands, 1, doubles, 0, count);
			return doubles;
		}

		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, System.Collections.Generic.List<PdfCosObject> objectOperands, System.Collections.Generic.HashSet<PdfCosDictionary> ancestors)
		{
			// The secondary parser must see the operator before the token is built, because the
			// branches below read the visual object it has just queued in AttachAddin.
			if (visualObjectsParser != null)
			{
				visualObjectsParser.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}

			// Stays null for operator types that no case handles, and such operators are then not
			// forwarded at all.
			PdfContentStreamOperator token = null;

			switch (operatorType)
			{
				// Operators without operands become a bare operator object that carries only its
				// type.
				case PdfContentStreamOperatorType.BeginText:
				case PdfContentStreamOperatorType.EndText:
				case PdfContentStreamOperatorType.BeginCompatibilitySection:
				case PdfContentStreamOperatorType.EndCompatibilitySection:
				case PdfContentStreamOperatorType.EndMarkedContent:
				case PdfContentStreamOperatorType.CloseSubpath:
				case PdfContentStreamOperatorType.SaveGraphicsState:
				case PdfContentStreamOperatorType.RestoreGraphicsState:
				case PdfContentStreamOperatorType.MoveStartNextTextLine:
					token = new PdfContentStreamOperator(operatorType);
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
						// Path painting takes the first queued visual object when it is a path;
						// the list is cleared either way, so a non-path entry yields null and
						// nothing carries over to the next operator.
						PdfPathVisualObject kdata = null;

						if (visualObjectsParser != null)
						{
							if (visualObjectsParser.AttachAddin.Count > 0)
							{
								kdata = visualObjectsParser.AttachAddin[0] as PdfPathVisualObject;
								visualObjectsParser.AttachAddin.Clear();
							}
						}

						token = new PdfPathPaintingOperator(operatorType, kdata);
					}
					break;
				case PdfContentStreamOperatorType.SetClipNonZero:
				case PdfContentStreamOperatorType.SetClipEvenOdd:
					{
						// Clipping follows the same rule as painting: the first queued entry is
						// taken only as a path, and the queue is emptied.
						PdfPathVisualObject kdata = null;

						if (visualObjectsParser != null)
						{
							if (visualObjectsParser.AttachAddin.Count > 0)
							{
								kdata = visualObjectsParser.AttachAddin[0] as PdfPathVisualObject;
								visualObjectsParser.AttachAddin.Clear();
							}
						}

						token = new PdfPathClippingOperator(operatorType, kdata);
					}
					break;
				// Fixed-arity operators take as many values as they define, starting at index 1
				// because index 0 holds the count.
				case PdfContentStreamOperatorType.CCurveTo:
					token = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.ConcatenateMatrix:
					token = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidth:
					token = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
					token = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					token = new PdfSetGrayFillOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					token = new PdfSetGrayStrokeOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					token = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					token = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					token = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					token = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					token = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					// The numeric operand is truncated to int and cast to the enum, so 1.0 becomes
					// enum value 1; a C# enum cast accepts integers that match no named member.
					token = new PdfSetLineJoinOperator((PdfLineJoin)((int)doubleOperands[1]));
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					token = new PdfSetLineCapOperator((PdfLineCap)((int)doubleOperands[1]));
					break;
				case PdfContentStreamOperatorType.LineTo:
					token = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.MoveTo:
					token = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					token = new PdfSetMiterLimitOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.Rectangle:
					token = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetFillColor:
					{
						double[] doubles = CopyOperandValues(doubleOperands);
						token = new PdfSetFillColorOperator(doubles);
					}
					break;
				case PdfContentStreamOperatorType.SetStrokeColor:
					{
						double[] doubles = CopyOperandValues(doubleOperands);
						token = new PdfSetStrokeColorOperator(doubles);
					}
					break;
				case PdfContentStreamOperatorType.SetFillColorN:
					{
						// Unlike SetFillColor, a zero count leaves the values null rather than an
						// empty array, so an operator with only a pattern name passes null values
						// alongside that name.
						double[] doubles = null;
						if (doubleOperands[0] > 0)
						{
							doubles = CopyOperandValues(doubleOperands);
						}

						PdfCosName patternName = null;
						if (objectOperands.Count > 0)
						{
							// A first object operand that is not a name gives a null pattern name.
							patternName = objectOperands[0] as PdfCosName;
						}

						token = new PdfSetFillColorNOperator(doubles, patternName);
					}
					break;
				case PdfContentStreamOperatorType.SetStrokeColorN:
					{
						double[] doubles = null;
						if (doubleOperands[0] > 0)
						{
							doubles = CopyOperandValues(doubleOperands);
						}
						PdfCosName patternName = null;
						if (objectOperands.Count > 0)
						{
							patternName = objectOperands[0] as PdfCosName;
						}

						token = new PdfSetStrokeColorNOperator(doubles, patternName);
					}
					break;
				case PdfContentStreamOperatorType.SetCharacterSpacing:
					token = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.MoveTextPosition:
					token = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					token = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetTextLeading:
					token = new PdfSetTextLeadingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextMatrix:
					token = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetTextRendering:
					token = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRise:
					token = new PdfSetTextRiseOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetWordSpacing:
					token = new PdfSetWordSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
					token = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					token = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					token = new PdfSetLineWidthOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					token = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetFillColorSpace:
					{
						// The name is looked up in the container's colour-space resources; when no
						// resource matches, the name itself is passed on, so
						// CreateFromCosColorSpace receives either the resource object or the bare
						// name. With no object operands, both stay null.
						PdfCosName colorSpaceName = null;
						PdfCosObject colorSpaceCos = null;

						if (objectOperands.Count > 0)
						{
							colorSpaceName = objectOperands[0] as PdfCosName;
							colorSpaceCos = (this.context as PdfContentStreamContainer).GetColorSpaceResource(colorSpaceName);

							if (colorSpaceCos == null)
							{
								colorSpaceCos = colorSpaceName;
							}
						}

						token = new PdfSetFillColorSpaceOperator(colorSpaceName, PdfColorSpace.CreateFromCosColorSpace(colorSpaceCos));
						// The token gets the container as its context, as the stroke colour space,
						// XObject and font tokens also do.
						token.Context = this.context as PdfContentStreamContainer;
					}
					break;
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
					{
						PdfCosName colorSpaceName = null;
						PdfCosObject colorSpaceCos = null;

						if (objectOperands.Count > 0)
						{
							colorSpaceName = objectOperands[0] as PdfCosName;

							colorSpaceCos = (this.context as PdfContentStreamContainer).GetColorSpaceResource(colorSpaceName);

							if (colorSpaceCos == null)
							{
								colorSpaceCos = colorSpaceName;
							}
						}

						token = new PdfSetStrokeColorSpaceOperator(colorSpaceName, PdfColorSpace.CreateFromCosColorSpace(colorSpaceCos));
						token.Context = this.context as PdfContentStreamContainer;
					}
					break;
				case PdfContentStreamOperatorType.SetGraphicsState:
					{
						PdfCosName graphicsStateName = null;
						if (objectOperands.Count > 0)
						{
							graphicsStateName = objectOperands[0] as PdfCosName;
						}

						token = new PdfSetGraphicsStateOperator(graphicsStateName);
					}
					break;
				case PdfContentStreamOperatorType.SetShading:
					{
						// The shading resource is kept only if it is a dictionary container; any
						// other kind, or a missing resource, leaves null beside the name.
						PdfCosName shadingName = null;
						PdfCosDictionaryContainer shadingCos = null;

						if (objectOperands.Count > 0)
						{
							shadingName = objectOperands[0] as PdfCosName;
							shadingCos = (this.context as PdfContentStreamContainer).GetShadingResource(shadingName) as PdfCosDictionaryContainer;
						}

						token = new PdfSetShadingOperator(shadingName, shadingCos);
					}
					break;
				case PdfContentStreamOperatorType.SetRenderingIntent:
					{
						PdfCosName renderitIntentName = null;

						if (objectOperands.Count > 0)
						{
							renderitIntentName = objectOperands[0] as PdfCosName;
						}

						token = new PdfSetRenderingIntentOperator(renderitIntentName);
					}
					break;
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
					{
						PdfCosName tagName = null;

						if (objectOperands.Count > 0)
						{
							tagName = objectOperands[0] as PdfCosName;
						}

						// The second object operand, when present, is passed as the property list
						// whatever its type.
						token = new PdfBeginMarkedContentPropertyListOperator(tagName, objectOperands.Count > 1 ? objectOperands[1] : null);
					}
					break;
				case PdfContentStreamOperatorType.BeginMarkedContent:
					{
						PdfCosName tagName = null;

						if (objectOperands.Count > 0)
						{
							tagName = objectOperands[0] as PdfCosName;
						}

						token = new PdfBeginMarkedContentOperator(tagName);
					}
					break;
				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
					{
						PdfCosName tagName = null;

						if (objectOperands.Count > 0)
						{
							tagName = objectOperands[0] as PdfCosName;
						}

						token = new PdfDefineMarkedContentPropertyListOperator(tagName, objectOperands.Count > 1 ? objectOperands[1] : null);
					}
					break;
				case PdfContentStreamOperatorType.DefineMarkedContent:
					{
						PdfCosName tagName = null;

						if (objectOperands.Count > 0)
						{
							tagName = objectOperands[0] as PdfCosName;
						}

						token = new PdfDefineMarkedContentOperator(tagName);
					}
					break;
				case PdfContentStreamOperatorType.SetLineDashPattern:
					{
						PdfCosArray dashArray = null;
						if (objectOperands.Count > 0)
						{
							dashArray = objectOperands[0] as PdfCosArray;
						}

						// The dash array is converted with ShowDevice only when the first object
						// operand is an array; the phase always comes from numeric index 1.
						token = new PdfSetLineDashPatternOperator(dashArray == null ? null : dashArray.ShowDevice(), doubleOperands[1]);
					}
					break;
				case PdfContentStreamOperatorType.DisplayXObject:
					{
						// The XObject is looked up only when the first object operand is a name,
						// and is kept only if the resource is a stream.
						PdfCosName name = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
						PdfContentStreamContainer cs = this.context as PdfContentStreamContainer;
						PdfCosStream xobject = name != null ? cs.GetXObjectResource(name) as PdfCosStream : null;
						PdfImageVisualObject dataIMG = null;

						if (visualObjectsParser != null)
						{
							if (visualObjectsParser.AttachAddin.Count > 0)
							{
								dataIMG = visualObjectsParser.AttachAddin[0] as PdfImageVisualObject;
								visualObjectsParser.AttachAddin.Clear();
							}
						}

						if (xobject != null)
						{
							// The stream's FreeProject result for one RebuildEmulator value is
							// compared with another RebuildEmulator value; a match gives an image
							// operator carrying the stream and the queued visual object, and
							// anything else gives a form operator that carries just the name.
							if (xobject.FreeProject(TreeNodeStream.RebuildEmulator(1103), null) == TreeNodeStream.RebuildEmulator(13389))
							{
								token = new PdfDisplayImageXObjectOperator(name, xobject, dataIMG);
							}
							else
							{
								token = new PdfDisplayFormXObjectOperator(name);
							}
						}
						else
						{
							// A missing or non-stream XObject still yields an image operator, with
							// a null stream.
							token = new PdfDisplayImageXObjectOperator(name, null, dataIMG);
						}

						token.Context = cs;
					}
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize:
					{
						PdfCosName fontName = null;
						PdfFont font = null;

						// The font object is built only when the font resource exists; otherwise
						// the token carries the name and size with a null font.
						if (objectOperands.Count > 0)
						{
							fontName = objectOperands[0] as PdfCosName;
							PdfCosDictionary pf = (this.context as PdfContentStreamContainer).GetFontResource(fontName);
							if (pf != null)
							{
								font = PdfFont.InsertEditor(pf);
							}
						}

						token = new PdfSetTextFontAndSizeOperator(fontName, doubleOperands[1], font);
						token.Context = this.context as PdfContentStreamContainer;
					}
					break;
				case PdfContentStreamOperatorType.ShowText:
					{
						PdfCosString text = null;
						if (objectOperands.Count > 0)
						{
							text = objectOperands[0] as PdfCosString;
						}

						PdfTextVisualObject tdata = null;

						// The text operators take the first queued visual object only when it is a
						// text object, and clear the queue in the same way as the path operators.
						if (visualObjectsParser != null)
						{
							if (visualObjectsParser.AttachAddin.Count > 0)
							{
								tdata = visualObjectsParser.AttachAddin[0] as PdfTextVisualObject;
								visualObjectsParser.AttachAddin.Clear();
							}
						}

						token = new PdfShowTextOperator(text, tdata);
					}
					break;
				case PdfContentStreamOperatorType.ShowText2:
					{
						PdfCosArray text = null;
						if (objectOperands.Count > 0)
						{
							text = objectOperands[0] as PdfCosArray;
						}

						PdfTextVisualObject tdata = null;

						if (visualObjectsParser != null)
						{
							if (visualObjectsParser.AttachAddin.Count > 0)
							{
								tdata = visualObjectsParser.AttachAddin[0] as PdfTextVisualObject;
								visualObjectsParser.AttachAddin.Clear();
							}
						}

						token = new PdfShowText2Operator(text, tdata);
					}
					break;
				case PdfContentStreamOperatorType.ShowText3:
					{
						PdfCosString text = null;
						if (objectOperands.Count > 0)
						{
							text = objectOperands[0] as PdfCosString;
						}

						PdfTextVisualObject tdata = null;

						if (visualObjectsParser != null)
						{
							if (visualObjectsParser.AttachAddin.Count > 0)
							{
								tdata = visualObjectsParser.AttachAddin[0] as PdfTextVisualObject;
								visualObjectsParser.AttachAddin.Clear();
							}
						}

						token = new PdfShowText3Operator(text, tdata);
					}
					break;
				case PdfContentStreamOperatorType.ShowText4:
					{
						PdfCosString text = null;
						if (objectOperands.Count > 0)
						{
							text = objectOperands[0] as PdfCosString;
						}

						PdfTextVisualObject tdata = null;

						if (visualObjectsParser != null)
						{
							if (visualObjectsParser.AttachAddin.Count > 0)
							{
								tdata = visualObjectsParser.AttachAddin[0] as PdfTextVisualObject;
								visualObjectsParser.AttachAddin.Clear();
							}
						}

						// ShowText4 also carries the two numbers at indexes 1 and 2 along with the
						// string.
						token = new PdfShowText4Operator(text, doubleOperands[1], doubleOperands[2], tdata);
					}
					break;
				case PdfContentStreamOperatorType.BeginImage:
					{
						PdfImageVisualObject data = null;

						// When a visual object is queued, the token is built from its image's
						// stream and the bytes of its image stream, and the case exits early,
						// skipping the inline dictionary read below.
						if (visualObjectsParser != null)
						{
							if (visualObjectsParser.AttachAddin.Count > 0)
							{
								data = visualObjectsParser.AttachAddin[0] as PdfImageVisualObject;
								visualObjectsParser.AttachAddin.Clear();
								token = new PdfBeginImageDataOperator(data.Image.CosStream, data.Image.ImageStream.ToArray(), data);
								break;
							}
						}

						// Otherwise the inline image dictionary is read through addressID using
						// the shared work buffer; the CS entry is read as a name before
						// HandleInlineImage runs and the ColorSpace entry after it, and both are
						// stored on the token.
						PdfCosDictionary inlineImageDictionary = this.addressID.RemoveContext(this.workBuffer, 0L, 0);
						PdfCosName colorSpaceNameSource = inlineImageDictionary[PdfNames.CS] as PdfCosName;
						PdfVisualImage inlineImage = HandleInlineImage(this.context as PdfContentStreamContainer, inlineImageDictionary, true, null);
						PdfCosObject colorSpaceOriginal = inlineImageDictionary[PdfNames.ColorSpace];

						// The buffer is exactly the image stream's length, and a MemoryStream
						// wrapped around an existing array cannot grow, so WriteTo fits the whole
						// stream only because the two sizes match.
						byte[] outputBuffer = new byte[inlineImage.ImageStream.Length];

						MemoryStream ms = new MemoryStream(outputBuffer);

						inlineImage.ImageStream.WriteTo(ms);

						// For image masks every byte is inverted bitwise, so 0x0F becomes 0xF0 and
						// 0xFF becomes 0x00.
						if (inlineImage.IsImageMask == true)
						{
							for (int i = 0; i < outputBuffer.Length; i++)
							{
								outputBuffer[i] = (Byte)~outputBuffer[i];
							}
						}

						// The Filter entry is cleared so that the dictionary stored with the token
						// names no filter for the buffer it is paired with.
						inlineImageDictionary[PdfNames.Filter] = null;
						token = new PdfBeginImageDataOperator(inlineImageDictionary, outputBuffer);
						(token as PdfBeginImageDataOperator).OriginalColorSpace = colorSpaceOriginal;
						(token as PdfBeginImageDataOperator).OriginalColorSpaceID = colorSpaceNameSource;
					}
					break;
			}

			// Each built token goes to the page transform together with the ancestor set received
			// from the caller.
			if (token != null)
			{
				pageTransform.QuoteRegistry(token, ancestors);
			}
		}
	}

	/// <summary>
	/// Page transform that collects a page's operators: every operator its TransformOperator
	/// receives is kept in arrival order, and only form XObject display operators are also passed
	/// on as output.
	/// </summary>
	internal class AssistantToken : MivaFen.Transforms.PdfPageTransform
	{
		/// <summary>
		/// Holds every operator received, in order, and is exposed through ToggleRegistry.
		/// </summary>
		private PdfContentStreamOperatorCollection operators;
#pragma warning restore 419,1573,1572,1571,1570
#pragma warning disable 419,1573,1572,1571,1570

		internal AssistantToken()
		{
			this.operators = new PdfContentStreamOperatorCollection();
		}

		internal PdfContentStreamOperatorCollection ToggleRegistry
		{
			get { return this.operators; }
		}

		/// <summary>
		/// Pushes a new block stream and starts a fresh output list before parsing the page. Setup
		/// runs before parsing and CleanUp after it, even when Contents is not an array, in which
		/// case nothing is parsed.
		/// </summary>
		internal override void BuildSelection(System.Collections.Generic.HashSet<PdfCosDictionary> ancestors)
		{
			this.transformedStreams.Push(new PdfBlockStream());
			this.outputOperators = new List<PdfContentStreamOperator>();

			this.Setup();

			PdfCosArray tp = this.context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

			if (tp != null)
			{
				// The parser is built with a null container and this transform as its target; its
				// context is then set from the transform's own context, so its resource lookups go
				// through that context.
				ServerList retriever = new ServerList(null, this, this.workBuffer);
				retriever.Context = this.context;

				// One parser instance handles every stream of the array in order, skipping entries
				// that are not streams, and HandleEndParsing runs once after the last one.
				for (int i = 0; i < tp.Length; i++)
				{
					PdfCosStream cs = tp[i] as PdfCosStream;
					if (cs != null)
					{
						retriever.ParseContent(cs.DecodedStream, false, false, ancestors);
					}
				}

				retriever.HandleEndParsing();
			}

			this.CleanUp();
		}

		/// <summary>
		/// The operator is recorded before its type is checked, so the collection holds form
		/// XObject operators as well; only those are added to output.
		/// </summary>
		protected override void TransformOperator(PdfContentStreamOperator input, System.Collections.Generic.List<PdfContentStreamOperator> output)
		{
			operators.Add(input);

			var cs = input as PdfDisplayFormXObjectOperator;

			if (cs != null)
			{
				output.Add(cs);
			}
		}
#pragma warning restore 419,1573,1572,1571,1570
	}
}
