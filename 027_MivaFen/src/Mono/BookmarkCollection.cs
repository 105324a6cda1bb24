/*
 * Routes each operator decoded from a content stream to the matching Analyze call on a
 * PdfPageContentAnalysis. When the analysis asks for extended operator information, a companion
 * DialogAttribute parser over the same bytes sees every operator first. For painting, text and
 * image operators, the object it left at the front of its DisableSolution list is taken, the list
 * is cleared, and that object goes along with the call. Numeric operands come in a double array
 * whose index 0 holds their count. Named resources are resolved through the context container
 * before the analysis sees them.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Content.Analyzers;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Mono
{
	/// <summary>
	/// Parser subclass whose overridden HandleOperator forwards each operator it receives to the
	/// analysis; the class keeps no state besides its two fields.
	/// </summary>
	internal class BookmarkCollection : PdfContentParser
	{
		/// <summary>
		/// Optional companion parser over the same bytes. It is null unless
		/// EnableExtendedOperatorInformation was set at construction, and every use below is
		/// guarded by a null check, so the plain path passes null visual objects.
		/// </summary>
		DialogAttribute _inlineImagePlaceholderVisualObjectCreator;
		/// <summary>
		/// Receiver of every Analyze call; set once in the constructor and never replaced.
		/// </summary>
		PdfPageContentAnalysis _contentAnalysis;

		/// <summary>
		/// Stores the analysis and, only when extended operator information is wanted, builds the
		/// companion with the same container and data, passing -1 as its second argument, and
		/// attaches a CommandLoader configuration to it.
		/// </summary>
		internal BookmarkCollection(PdfContentStreamContainer contextContainer, PdfPageContentAnalysis contentAnalysis, byte[] data) : base(contextContainer, data)
		{
			_contentAnalysis = contentAnalysis;

			// Checked once here; changing the setting on the analysis later neither creates nor
			// drops the companion for this parser.
			if (contentAnalysis.EnableExtendedOperatorInformation)
			{
				_inlineImagePlaceholderVisualObjectCreator = new DialogAttribute(contextContainer, -1, data);

				// The CommandLoader is built with a null argument, and its three settings are
				// filled before it is assigned to Context below; its domain is the container's
				// ContentStreamContainer.
				CommandLoader parameters = new CommandLoader(null);
				parameters.DisconnectDomain = contextContainer.ContentStreamContainer;
				parameters.HideSymbol = false;
				parameters.ExitEditor = true;

				_inlineImagePlaceholderVisualObjectCreator.Context = parameters;
			}
		}

		/// <summary>
		/// Handles one operator: the companion, if present, sees it first, then the switch maps it
		/// to an Analyze call. Numeric values start at index 1 after the count, e.g. cm with 1 0 0
		/// 1 50 100 arrives as [6, 1, 0, 0, 1, 50, 100]. Operator types not listed pass through the
		/// switch with no analysis call.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Must run before the switch, because the painting, text and image cases read the
			// object the companion produced for this same operator from DisableSolution[0].
			if (_inlineImagePlaceholderVisualObjectCreator != null)
			{
				_inlineImagePlaceholderVisualObjectCreator.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}

			// These stay null unless the companion supplies them, so the analysis receives null
			// visual objects when extended information is off.
			PdfPathVisualObject pathVisualObject = null;
			PdfTextVisualObject textVisualObject = null;
			PdfImageVisualObject imageVisualObject = null;

			switch (operatorType)
			{
				// Operand-free operators only notify the analysis; neither operand array is read,
				// and the companion's list is left as it is.
				case PdfContentStreamOperatorType.BeginText:
					_contentAnalysis.AnalyzeBeginTextOperator();
					break;
				case PdfContentStreamOperatorType.EndText:
					_contentAnalysis.AnalyzeEndTextOperator();
					break;
				case PdfContentStreamOperatorType.BeginCompatibilitySection:
					_contentAnalysis.AnalyzeBeginCompatibilitySectionOperator();
					break;
				case PdfContentStreamOperatorType.EndCompatibilitySection:
					_contentAnalysis.AnalyzeEndCompatibilitySectionOperator();
					break;
				case PdfContentStreamOperatorType.CloseSubpath:
					_contentAnalysis.AnalyzeCloseSubpathOperator();
					break;
				case PdfContentStreamOperatorType.SaveGraphicsState:
					_contentAnalysis.AnalyzeSaveGraphicsStateOperator();
					break;
				case PdfContentStreamOperatorType.RestoreGraphicsState:
					_contentAnalysis.AnalyzeRestoreGraphicsStateOperator();
					break;
				case PdfContentStreamOperatorType.MoveStartNextTextLine:
					_contentAnalysis.AnalyzeMoveStartNextTextLineOperator();
					break;
				case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
					// Each path-painting and clipping case takes the first entry of the
					// companion's list, cast with as so that an entry of another type becomes
					// null. It then clears the list so the next operator starts from an empty one.
					// The lookup relies on the companion having added an entry for this operator.
					if (_inlineImagePlaceholderVisualObjectCreator != null)
					{
						pathVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfPathVisualObject;
						_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
					}

					_contentAnalysis.AnalyzeCloseFillNonZeroStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
					if (_inlineImagePlaceholderVisualObjectCreator != null)
					{
						pathVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfPathVisualObject;
						_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
					}

					_contentAnalysis.AnalyzeCloseFillEvenOddStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.EndMarkedContent:
					_contentAnalysis.AnalyzeEndMarkedContentOperator();
					break;
				case PdfContentStreamOperatorType.FillNonZeroStroke:
					if (_inlineImagePlaceholderVisualObjectCreator != null)
					{
						pathVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfPathVisualObject;
						_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
					}

					_contentAnalysis.AnalyzeFillNonZeroStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.FillEvenOddStroke:
					if (_inlineImagePlaceholderVisualObjectCreator != null)
					{
						pathVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfPathVisualObject;
						_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
					}

					_contentAnalysis.AnalyzeFillEvenOddStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.FillOddEven:
					if (_inlineImagePlaceholderVisualObjectCreator != null)
					{
						pathVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfPathVisualObject;
						_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
					}

					_contentAnalysis.AnalyzeFillOddEvenOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.FillNonZero:
					if (_inlineImagePlaceholderVisualObjectCreator != null)
					{
						pathVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfPathVisualObject;
						_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
					}

					_contentAnalysis.AnalyzeFillNonZeroOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.FillNonZero2:
					if (_inlineImagePlaceholderVisualObjectCreator != null)
					{
						pathVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfPathVisualObject;
						_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
					}

					_contentAnalysis.AnalyzeFillNonZero2Operator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.Stroke:
					if (_inlineImagePlaceholderVisualObjectCreator != null)
					{
						pathVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfPathVisualObject;
						_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
					}

					_contentAnalysis.AnalyzeStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.CloseStroke:
					if (_inlineImagePlaceholderVisualObjectCreator != null)
					{
						pathVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfPathVisualObject;
						_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
					}

					_contentAnalysis.AnalyzeCloseStrokeOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.EndPath:
					if (_inlineImagePlaceholderVisualObjectCreator != null)
					{
						pathVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfPathVisualObject;
						_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
					}

					_contentAnalysis.AnalyzeEndPathOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.SetClipNonZero:
					if (_inlineImagePlaceholderVisualObjectCreator != null)
					{
						pathVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfPathVisualObject;
						_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
					}

					_contentAnalysis.AnalyzeSetClipNonZeroOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.SetClipEvenOdd:
					if (_inlineImagePlaceholderVisualObjectCreator != null)
					{
						pathVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfPathVisualObject;
						_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
					}

					_contentAnalysis.AnalyzeSetClipEvenOddOperator(pathVisualObject);
					break;
				case PdfContentStreamOperatorType.ConcatenateMatrix:
					// The six matrix components a, b, c, d, e and f sit at indices 1 to 6, after
					// the count in index 0.
					_contentAnalysis.AnalyzeConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					// Single-number operators read their value from index 1.
					_contentAnalysis.AnalyzeSetGrayFillOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					_contentAnalysis.AnalyzeSetGrayStrokeOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					_contentAnalysis.AnalyzeSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					_contentAnalysis.AnalyzeSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					_contentAnalysis.AnalyzeSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					_contentAnalysis.AnalyzeSetMiterLimitOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					_contentAnalysis.AnalyzeSetFlatnessToleranceOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					// The operand is truncated to int, so 1.0 becomes style 1 and a stray 1.7 also
					// becomes 1.
					_contentAnalysis.AnalyzeSetLineJoinOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					_contentAnalysis.AnalyzeSetLineCapOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					_contentAnalysis.AnalyzeSetLineWidthOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetLineDashPattern:
					// The dash array comes from the object operands and the phase from the numeric
					// ones. A missing or non-array operand gives a null pattern; otherwise
					// FormatPlugin turns the COS array into doubles.
					PdfCosArray dash = null;
					if (objectOperands.Count > 0)
					{
						dash = objectOperands[0] as PdfCosArray;
					}

					double[] pattern = dash != null ? dash.FormatPlugin() : null;

					_contentAnalysis.AnalyzeSetLineDashPatternOperator(pattern, doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.MoveTo:
					_contentAnalysis.AnalyzeMoveToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.LineTo:
					_contentAnalysis.AnalyzeLineToOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.CCurveTo:
					_contentAnalysis.AnalyzeCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					_contentAnalysis.AnalyzeYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					_contentAnalysis.AnalyzeVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetStrokeColor:
					{
						// Takes exactly the counted operands: with doubleOperands [3, 0.2, 0.4,
						// 0.6], the array {0.2, 0.4, 0.6} is copied from index 1.
						double[] values = new double[(int)doubleOperands[0]];

						System.Array.Copy(doubleOperands, 1, values, 0, values.Length);

						_contentAnalysis.AnalyzeSetStrokeColorOperator(values);
						break;
					}
				case PdfContentStreamOperatorType.SetFillColorSpace:
					{
						// With no object operand, both the name and the object stay null.
						PdfCosName fillColorSpaceName = null;
						PdfCosObject fillColorSpaceObject = null;

						if (objectOperands.Count > 0)
						{
							fillColorSpaceName = objectOperands[0] as PdfCosName;
							// The name is looked up as a color space resource in the container.
							// When the lookup returns null, the name itself is used, so a device
							// color space name with no resource entry still reaches
							// CreateFromCosColorSpace.
							fillColorSpaceObject = (context as PdfContentStreamContainer).GetColorSpaceResource(fillColorSpaceName);

							if (fillColorSpaceObject == null)
							{
								fillColorSpaceObject = fillColorSpaceName;
							}
						}

						_contentAnalysis.AnalyzeSetFillColorSpaceOperator(fillColorSpaceName, PdfColorSpace.CreateFromCosColorSpace(fillColorSpaceObject));
						break;
					}
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
					{
						// Same resolution as the fill case, applied to the stroking color space.
						PdfCosName strokeColorSpaceName = null;
						PdfCosObject strokeColorSpaceObject = null;

						if (objectOperands.Count > 0)
						{
							strokeColorSpaceName = objectOperands[0] as PdfCosName;
							strokeColorSpaceObject = (context as PdfContentStreamContainer).GetColorSpaceResource(strokeColorSpaceName);

							if (strokeColorSpaceObject == null)
							{
								strokeColorSpaceObject = strokeColorSpaceName;
							}
						}

						_contentAnalysis.AnalyzeSetStrokeColorSpaceOperator(strokeColorSpaceName, PdfColorSpace.CreateFromCosColorSpace(strokeColorSpaceObject));
						break;
					}
				case PdfContentStreamOperatorType.SetCharacterSpacing:
					_contentAnalysis.AnalyzeSetCharacterSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetWordSpacing:
					_contentAnalysis.AnalyzeSetWordSpacingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
					_contentAnalysis.AnalyzeSetTextHorizontalScalingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRise:
					_contentAnalysis.AnalyzeSetTextRiseOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextLeading:
					_contentAnalysis.AnalyzeSetTextLeadingOperator(doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.SetTextRendering:
					_contentAnalysis.AnalyzeSetTextRenderingOperator((int)doubleOperands[1]);
					break;
				case PdfContentStreamOperatorType.MoveTextPosition:
					_contentAnalysis.AnalyzeMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					_contentAnalysis.AnalyzeMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetTextMatrix:
					_contentAnalysis.AnalyzeSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize:
					{
						// The font name resolves to its resource dictionary, which is null when
						// there is no object operand.
						PdfCosName fontName = null;
						PdfCosDictionary fontDictionary = null;

						if (objectOperands.Count > 0)
						{
							fontName = objectOperands[0] as PdfCosName;
							fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
						}

						// The size stays 0.0 when index 0 reports no numeric operand, so index 1
						// is only read when a value was counted.
						double size = 0.0;

						if (doubleOperands[0] > 0)
						{
							size = doubleOperands[1];
						}

						_contentAnalysis.AnalyzeSetTextFontAndSizeOperator(fontName, size, fontDictionary);
						break;
					}
				case PdfContentStreamOperatorType.ShowText:
					{
						// The text-showing cases take the string or array operand, null if absent
						// or of another type, and the companion's text object, clearing its list
						// as the path cases do.
						PdfCosString text = null;

						if (objectOperands.Count > 0)
						{
							text = objectOperands[0] as PdfCosString;
						}

						if (_inlineImagePlaceholderVisualObjectCreator != null)
						{
							textVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfTextVisualObject;
							_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
						}

						_contentAnalysis.AnalyzeShowTextOperator(text, textVisualObject);
						break;
					}
				case PdfContentStreamOperatorType.ShowText2:
					{
						PdfCosArray array = null;

						if (objectOperands.Count > 0)
						{
							array = objectOperands[0] as PdfCosArray;
						}

						if (_inlineImagePlaceholderVisualObjectCreator != null)
						{
							textVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfTextVisualObject;
							_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
						}

						_contentAnalysis.AnalyzeShowText2Operator(array, textVisualObject);
						break;
					}
				case PdfContentStreamOperatorType.ShowText3:
					{
						PdfCosString text = null;

						if (objectOperands.Count > 0)
						{
							text = objectOperands[0] as PdfCosString;
						}

						if (_inlineImagePlaceholderVisualObjectCreator != null)
						{
							textVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfTextVisualObject;
							_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
						}

						_contentAnalysis.AnalyzeShowText3Operator(text, textVisualObject);
						break;
					}
				case PdfContentStreamOperatorType.ShowText4:
					{
						PdfCosString text = null;

						if (objectOperands.Count > 0)
						{
							text = objectOperands[0] as PdfCosString;
						}

						if (_inlineImagePlaceholderVisualObjectCreator != null)
						{
							textVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfTextVisualObject;
							_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
						}

						// Two numbers at indices 1 and 2 are passed with the string for this
						// variant.
						_contentAnalysis.AnalyzeShowText4Operator(text, doubleOperands[1], doubleOperands[2], textVisualObject);
						break;
					}
				case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
					{
						// The tag comes from the first object operand when present, while the
						// property list is always read from the second by index; as turns a
						// non-dictionary second operand into null.
						PdfCosName propertyName = null;

						if (objectOperands.Count > 0)
						{
							propertyName = objectOperands[0] as PdfCosName;
						}

						_contentAnalysis.AnalyzeDefineMarkedContentPropertyListOperator(propertyName, objectOperands[1] as PdfCosDictionary);
					}
					break;
				case PdfContentStreamOperatorType.DefineMarkedContent:
					{
						PdfCosName tagName = null;

						if (objectOperands.Count > 0)
						{
							tagName = objectOperands[0] as PdfCosName;
						}

						_contentAnalysis.AnalyzeDefineMarkedContentOperator(tagName);
					}
					break;
				case PdfContentStreamOperatorType.BeginImage:
					// With the companion, its image object supplies both the COS stream and the
					// visual object. Without it, the inline image dictionary comes from
					// lastFont.FindContext over workBuffer and is decoded by HandleInlineImage
					// before analysis.
					if (_inlineImagePlaceholderVisualObjectCreator != null)
					{
						imageVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfImageVisualObject;
						_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();

						_contentAnalysis.AnalyzeBeginImageOperator(imageVisualObject.Image.CosStream, imageVisualObject);
					}
					else
					{
						PdfCosDictionary imageDictionary = lastFont.FindContext(workBuffer, 0, 0);

						PdfCosObject colorSpace = imageDictionary[PdfNames.CS];

						PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, imageDictionary, true, null);

						PdfCosObject imageColorSpace = imageDictionary[PdfNames.ColorSpace];

						// The decoded image stream is copied into a buffer of exactly its length.
						// For image masks, every byte is then bitwise inverted, e.g. 0x0F becomes
						// 0xF0.
						byte[] imageData = new byte[image.ImageStream.Length];

						System.IO.MemoryStream imageStream = new System.IO.MemoryStream(imageData);

						image.ImageStream.WriteTo(imageStream);

						if (image.IsImageMask)
						{
							for(int i = 0; i < imageData.Length; i++)
							{
								imageData[i] = (byte)~imageData[i];
							}
						}

						// The Filter entry is set to null on the dictionary before it is analyzed
						// with no visual object.
						imageDictionary[PdfNames.Filter] = null;

						_contentAnalysis.AnalyzeBeginImageOperator(imageDictionary, null);
					}
					break;
				case PdfContentStreamOperatorType.DisplayXObject:
					{
						// Resolves the named XObject and keeps it only if it is a stream; a
						// missing or non-stream resource leaves xobject null.
						PdfCosName xobjectName = objectOperands[0] as PdfCosName;

						PdfCosStream xobject = (context as PdfContentStreamContainer).GetXObjectResource(xobjectName) as PdfCosStream;

						if (xobject != null)
						{
							// Image and form XObjects are told apart by comparing what
							// ReplaceSolution returns for one EmulatorEventArgs.EditComponent key
							// with another EmulatorEventArgs.EditComponent value.
							bool isImageXObject = xobject.ReplaceSolution(EmulatorEventArgs.EditComponent(439), null) == EmulatorEventArgs.EditComponent(12840);

							if (isImageXObject)
							{
								if (_inlineImagePlaceholderVisualObjectCreator != null)
								{
									imageVisualObject = _inlineImagePlaceholderVisualObjectCreator.DisableSolution[0] as PdfImageVisualObject;
									_inlineImagePlaceholderVisualObjectCreator.DisableSolution.Clear();
								}

								_contentAnalysis.AnalyzeDisplayImageXObjectOperator(xobjectName, xobject, imageVisualObject);
							}
							else
							{
								// Forms are reported first and then handed to EditComponent
								// together with the caller's ancestors set.
								_contentAnalysis.AnalyzeDisplayFormXObjectOperator(xobjectName, xobject);

								_contentAnalysis.EditComponent(xobject, ancestors);
							}
						}
						else
						{
							// An unresolved XObject is still reported through the image call. It
							// carries a null stream and a null visual object, because the
							// companion's list is not consulted on this path.
							_contentAnalysis.AnalyzeDisplayImageXObjectOperator(xobjectName, xobject, imageVisualObject);
						}
					}
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidth:
					// The width-only glyph form reads two numbers; the form below that adds a
					// bounding box reads six.
					_contentAnalysis.AnalyzeSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
					break;
				case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
					_contentAnalysis.AnalyzeSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					_contentAnalysis.AnalyzeSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
					break;
				case PdfContentStreamOperatorType.Rectangle:
					// Operands are read in the order x, y, width, height from indices 1 to 4.
					_contentAnalysis.AnalyzeRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				case PdfContentStreamOperatorType.SetFillColor:
					{
						// Unlike the N variants, the count is used without a positive check; a
						// count of zero yields an empty array.
						double[] values = new double[(int)doubleOperands[0]];

						System.Array.Copy(doubleOperands, 1, values, 0, values.Length);

						_contentAnalysis.AnalyzeSetFillColorOperator(values);
						break;
					}
				case PdfContentStreamOperatorType.SetFillColorN:
					{
						// colorValues stays null when the count is 0, as when a pattern is
						// selected by name only.
						double[] colorValues = null;

						if (doubleOperands[0] > 0)
						{
							colorValues = new double[(int)doubleOperands[0]];

							System.Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
						}

						PdfCosName patternName = null;
						PdfCosDictionary patternDictionary = null;

						// The pattern name, if any, is resolved to its resource dictionary.
						if (objectOperands.Count > 0)
						{
							patternName = objectOperands[0] as PdfCosName;
							patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(patternName);
						}

						// The operator is analyzed before the pattern dictionary goes to
						// ClearPlugin with the ancestors set, and ClearPlugin runs only when the
						// name resolved.
						_contentAnalysis.AnalyzeSetFillColorNOperator(colorValues, patternName);

						if (patternDictionary != null)
						{
							_contentAnalysis.ClearPlugin(patternDictionary, ancestors);
						}

						break;
					}
				case PdfContentStreamOperatorType.SetStrokeColorN:
					{
						double[] colorValues = null;

						if (doubleOperands[0] > 0)
						{
							colorValues = new double[(int)doubleOperands[0]];

							System.Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
						}

						PdfCosName patternName = null;
						PdfCosDictionary patternDictionary = null;

						if (objectOperands.Count > 0)
						{
							patternName = objectOperands[0] as PdfCosName;
							patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(patternName);
						}

						// Same order as the fill case: analyze first, then hand a resolved pattern
						// dictionary to ClearPlugin.
						_contentAnalysis.AnalyzeSetStrokeColorNOperator(colorValues, patternName);

						if (patternDictionary != null)
						{
							_contentAnalysis.ClearPlugin(patternDictionary, ancestors);
						}

						break;
					}
				case PdfContentStreamOperatorType.SetGraphicsState:
					{
						PdfCosName graphicsStateName = null;
						PdfCosDictionary graphicsStateDictionary = null;

						if (objectOperands.Count > 0)
						{
							graphicsStateName = objectOperands[0] as PdfCosName;
							// The resource is cast with as to PdfCosDictionaryContainer, so a
							// resolved object of any other type is passed on as null.
							graphicsStateDictionary = (context as PdfContentStreamContainer).GetGraphicsStateResource(graphicsStateName) as PdfCosDictionaryContainer;
						}

						_contentAnalysis.AnalyzeSetGraphicsStateOperator(graphicsStateName, graphicsStateDictionary);
						break;
					}
				case PdfContentStreamOperatorType.SetShading:
					{
						PdfCosName name = null;
						PdfCosDictionary dictionary = null;

						if (objectOperands.Count > 0)
						{
							name = objectOperands[0] as PdfCosName;
							// The name and the shading dictionary are both null when there is no
							// object operand.
							dictionary = (context as PdfContentStreamContainer).GetShadingResource(name);
						}

						_contentAnalysis.AnalyzeSetShadingOperator(name, dictionary);
						break;
					}
				case PdfContentStreamOperatorType.SetRenderingIntent:
					{
						PdfCosName renderingIntent = null;

						if (objectOperands.Count > 0)
						{
							renderingIntent = objectOperands[0] as PdfCosName;
						}

						_contentAnalysis.AnalyzeSetRenderingIntentOperator(renderingIntent);
						break;
					}
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
					{
						PdfCosName tagName = null;

						if (objectOperands.Count > 0)
						{
							tagName = objectOperands[0] as PdfCosName;
						}

						// As in the property-list definition case, the tag is optional but the
						// second object operand is read by index.
						_contentAnalysis.AnalyzeBeginMarkedContentPropertyListOperator(tagName, objectOperands[1] as PdfCosDictionary);
					}
					break;
				case PdfContentStreamOperatorType.BeginMarkedContent:
					{
						PdfCosName tagName = null;

						if (objectOperands.Count > 0)
						{
							tagName = objectOperands[0] as PdfCosName;
						}

						_contentAnalysis.AnalyzeBeginMarkedContentOperator(tagName);
					}
					break;
			}
		}
	}
}
