/*
 * Turns each operator that the base content-stream parser reports into a typed operator object,
 * and hands that object to a page transform. The constructor keeps the transform. When the
 * transform's EnableExtendedOperatorInformation is set, the constructor also builds an AspectInfo
 * parser over the same container and bytes. HandleOperator feeds each operator to that second
 * parser first. It then maps the operator type and its operands to an operator class. For
 * painting, clipping, text and image operators, it attaches the first visual object that
 * AspectInfo left in SortProcess and then clears that list. Font, color-space, shading and XObject
 * names are resolved through the base class context, cast to PdfContentStreamContainer.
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

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// A content parser whose only output is operator objects passed to the PdfPageTransform given
	/// at construction; it keeps no list of its own.
	/// </summary>
	internal class DatabaseQueue : PdfContentParser
	{
		#region Private fields

		/// <summary>
		/// Second parser that runs alongside this one. It is null unless the transform enables
		/// extended operator information, so every use of it is null-checked and the visual
		/// attached to an operator is then null.
		/// </summary>
		AspectInfo variableSet;

		/// <summary>
		/// Receives every operator built in HandleOperator through UnregisterView; it is set once
		/// in the constructor and never replaced.
		/// </summary>
		PdfPageTransform firstLine;

		#endregion

		#region Internal constructors

		/// <summary>
		/// The container and bytes go to the base parser and, when extended information is enabled,
		/// to AspectInfo as well, so both parsers read the same content in step.
		/// </summary>
		internal DatabaseQueue(PdfContentStreamContainer fontHeader, PdfPageTransform reasonPosition, byte[] messageToken)
			: base(fontHeader, messageToken)
		{
			firstLine = reasonPosition;

			if (reasonPosition.EnableExtendedOperatorInformation)
			{
				// The ClientSite settings are assigned once here. ClientSite is built with null
				// and then given the container's ContentStreamContainer value.
				variableSet = new AspectInfo(fontHeader, -1, messageToken);
				ClientSite conn = new ClientSite(null);
				conn.DisableNetwork = fontHeader.ContentStreamContainer;
				conn.LoadAssembly = false;
				conn.ClearDatabase = true;
				variableSet.Context = conn;
			}
		}

		#endregion
		#region Public methods

		/// <summary>
		/// Numeric operands start at index 1, and index 0 holds their count, as CopyColorOperands
		/// reads it: for "0.5 g" doubleOperands is {1, 0.5}, and SetGrayFill takes
		/// doubleOperands[1]. Operator types that match no branch leave oper null and are not
		/// passed on.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Runs before any operator object is built, so whatever AspectInfo adds to SortProcess
			// for this operator is already there when the branches below read it.
			if (variableSet != null)
			{
				variableSet.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}

			PdfContentStreamOperator oper = null;

			// These operators take no operands, so only the type is recorded.
			if (operatorType == PdfContentStreamOperatorType.BeginText
				|| operatorType == PdfContentStreamOperatorType.BeginCompatibilitySection
				|| operatorType == PdfContentStreamOperatorType.EndMarkedContent
				|| operatorType == PdfContentStreamOperatorType.EndText
				|| operatorType == PdfContentStreamOperatorType.EndCompatibilitySection
				|| operatorType == PdfContentStreamOperatorType.CloseSubpath
				|| operatorType == PdfContentStreamOperatorType.SaveGraphicsState
				|| operatorType == PdfContentStreamOperatorType.RestoreGraphicsState
				|| operatorType == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				oper = new PdfContentStreamOperator(operatorType);
			}
			else
			{
				switch (operatorType)
				{
					// All path-painting operators share one branch: the path they end is taken
					// from AspectInfo as a PdfPathVisualObject when one is waiting.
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
						PdfPathVisualObject visual = null;
						// Only element 0 is used. Clearing the list drops any others, and keeps
						// this visual from being attached to a later painting or text operator.
						if (variableSet != null && variableSet.SortProcess.Count > 0)
						{
							visual = variableSet.SortProcess[0] as PdfPathVisualObject;
							variableSet.SortProcess.Clear();
						}
						oper = new PdfPathPaintingOperator(operatorType, visual);
					}
					break;
					default:
					{
						// Clipping operators collect a pending path visual the same way painting
						// operators do, then clear SortProcess.
						if (operatorType == PdfContentStreamOperatorType.SetClipNonZero || operatorType == PdfContentStreamOperatorType.SetClipEvenOdd)
						{
							PdfPathVisualObject visual = null;
							if (variableSet != null && variableSet.SortProcess.Count > 0)
							{
								visual = variableSet.SortProcess[0] as PdfPathVisualObject;
								variableSet.SortProcess.Clear();
							}
							oper = new PdfPathClippingOperator(operatorType, visual);
						}
						else if (operatorType == PdfContentStreamOperatorType.CCurveTo)
						{
							// Six numeric operands, at indices 1 to 6, go to the constructor in
							// order.
							oper = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
						}
						else if (operatorType == PdfContentStreamOperatorType.ConcatenateMatrix)
						{
							oper = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidth)
						{
							oper = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
						{
							oper = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetGrayFill)
						{
							oper = new PdfSetGrayFillOperator(doubleOperands[1]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetGrayStroke)
						{
							oper = new PdfSetGrayStrokeOperator(doubleOperands[1]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetRgbFill)
						{
							oper = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetRgbStroke)
						{
							oper = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetCmykFill)
						{
							oper = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetCmykStroke)
						{
							oper = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetFlatnessTolerance)
						{
							oper = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetLineJoin)
						{
							// The double is cast straight to the enum, so a fractional value is
							// truncated first: 1.0 and 1.7 both give member 1.
							oper = new PdfSetLineJoinOperator((PdfLineJoin)doubleOperands[1]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetLineCap)
						{
							oper = new PdfSetLineCapOperator((PdfLineCap)doubleOperands[1]);
						}
						else if (operatorType == PdfContentStreamOperatorType.LineTo)
						{
							oper = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
						}
						else if (operatorType == PdfContentStreamOperatorType.MoveTo)
						{
							oper = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetMiterLimit)
						{
							oper = new PdfSetMiterLimitOperator(doubleOperands[1]);
						}
						else if (operatorType == PdfContentStreamOperatorType.Rectangle)
						{
							oper = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetFillColor)
						{
							// The count in index 0 decides how many components are copied, so one
							// branch serves gray, RGB and CMYK values alike.
							double[] setfillcolor = CopyColorOperands(doubleOperands);
							oper = new PdfSetFillColorOperator(setfillcolor);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetStrokeColor)
						{
							double[] setstrokecolor = CopyColorOperands(doubleOperands);
							oper = new PdfSetStrokeColorOperator(setstrokecolor);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetFillColorN)
						{
							double[] setfillcolorn = null;
							// With no numeric operands (count 0), the color array stays null
							// rather than empty, and only a pattern name, if any, is carried.
							if (doubleOperands[0] > 0)
							{
								setfillcolorn = CopyColorOperands(doubleOperands);
							}
							PdfCosName patternName = null;
							if (objectOperands.Count > 0)
							{
								// A non-name first object operand gives a null pattern name rather
								// than an error.
								patternName = objectOperands[0] as PdfCosName;
							}
							oper = new PdfSetFillColorNOperator(setfillcolorn, patternName);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorN)
						{
							double[] setstrokecolorn = null;
							if (doubleOperands[0] > 0)
							{
								setstrokecolorn = CopyColorOperands(doubleOperands);
							}
							PdfCosName patternName = null;
							if (objectOperands.Count > 0)
							{
								patternName = objectOperands[0] as PdfCosName;
							}
							oper = new PdfSetStrokeColorNOperator(setstrokecolorn, patternName);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetCharacterSpacing)
						{
							oper = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
						}
						else if (operatorType == PdfContentStreamOperatorType.MoveTextPosition)
						{
							oper = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
						}
						else if (operatorType == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
						{
							oper = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetTextLeading)
						{
							oper = new PdfSetTextLeadingOperator(doubleOperands[1]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetTextMatrix)
						{
							oper = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetTextRendering)
						{
							oper = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetTextRise)
						{
							oper = new PdfSetTextRiseOperator(doubleOperands[1]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetWordSpacing)
						{
							oper = new PdfSetWordSpacingOperator(doubleOperands[1]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetTextHorizontalScaling)
						{
							oper = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
						}
						else if (operatorType == PdfContentStreamOperatorType.VCurveTo)
						{
							oper = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetLineWidth)
						{
							oper = new PdfSetLineWidthOperator(doubleOperands[1]);
						}
						else if (operatorType == PdfContentStreamOperatorType.YCurveTo)
						{
							oper = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetFillColorSpace)
						{
							PdfCosName setFillCs = null;
							PdfCosObject setFillCsObject = null;
							if (objectOperands.Count > 0)
							{
								setFillCs = objectOperands[0] as PdfCosName;
								// The name is looked up in the container's color-space resources.
								// When the lookup returns null, the name itself is used, so the
								// operator is never handed a null color-space object when a name
								// was given.
								setFillCsObject = (context as PdfContentStreamContainer).GetColorSpaceResource(setFillCs);
								if (setFillCsObject == null)
								{
									setFillCsObject = setFillCs;
								}
							}
							oper = new PdfSetFillColorSpaceOperator(setFillCs, PdfColorSpace.CreateFromCosColorSpace(setFillCsObject));
							// The container is attached so the operator can reach the same
							// resources later.
							oper.Context = context as PdfContentStreamContainer;
						}
						else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorSpace)
						{
							PdfCosName setStrokeCs = null;
							PdfCosObject setStrokeCsObject = null;
							if (objectOperands.Count > 0)
							{
								setStrokeCs = objectOperands[0] as PdfCosName;
								setStrokeCsObject = (context as PdfContentStreamContainer).GetColorSpaceResource(setStrokeCs);
								if (setStrokeCsObject == null)
								{
									setStrokeCsObject = setStrokeCs;
								}
							}
							oper = new PdfSetStrokeColorSpaceOperator(setStrokeCs, PdfColorSpace.CreateFromCosColorSpace(setStrokeCsObject));
							oper.Context = context as PdfContentStreamContainer;
						}
						else if (operatorType == PdfContentStreamOperatorType.SetGraphicsState)
						{
							PdfCosName name = null;
							if (objectOperands.Count > 0)
							{
								name = objectOperands[0] as PdfCosName;
							}
							oper = new PdfSetGraphicsStateOperator(name);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetShading)
						{
							PdfCosName name = null;
							PdfCosDictionaryContainer shading = null;
							if (objectOperands.Count > 0)
							{
								name = objectOperands[0] as PdfCosName;
								// A shading resource that is not a PdfCosDictionaryContainer
								// becomes null here, but the name is still recorded.
								shading = (context as PdfContentStreamContainer).GetShadingResource(name) as PdfCosDictionaryContainer;
							}
							oper = new PdfSetShadingOperator(name, shading);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetRenderingIntent)
						{
							PdfCosName intent = null;
							if (objectOperands.Count > 0)
							{
								intent = objectOperands[0] as PdfCosName;
							}
							oper = new PdfSetRenderingIntentOperator(intent);
						}
						else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
						{
							PdfCosName tag = null;
							if (objectOperands.Count > 0)
							{
								tag = objectOperands[0] as PdfCosName;
							}
							// The second object operand, when present, is stored as the property
							// list; it may be a name or an inline dictionary, so it is kept as a
							// plain PdfCosObject.
							oper = new PdfBeginMarkedContentPropertyListOperator(tag, objectOperands.Count > 1 ? objectOperands[1] : null);
						}
						else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContent)
						{
							PdfCosName tag = null;
							if (objectOperands.Count > 0)
							{
								tag = objectOperands[0] as PdfCosName;
							}
							oper = new PdfBeginMarkedContentOperator(tag);
						}
						else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
						{
							PdfCosName tag = null;
							if (objectOperands.Count > 0)
							{
								tag = objectOperands[0] as PdfCosName;
							}
							oper = new PdfDefineMarkedContentPropertyListOperator(tag, objectOperands.Count > 1 ? objectOperands[1] : null);
						}
						else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContent)
						{
							PdfCosName tag = null;
							if (objectOperands.Count > 0)
							{
								tag = objectOperands[0] as PdfCosName;
							}
							oper = new PdfDefineMarkedContentOperator(tag);
						}
						else if (operatorType == PdfContentStreamOperatorType.SetLineDashPattern)
						{
							PdfCosArray dash = null;
							if (objectOperands.Count > 0)
							{
								dash = objectOperands[0] as PdfCosArray;
							}
							// The dash array is converted through ResolveAssistant, or passed as
							// null. The phase is the numeric operand at index 1.
							oper = new PdfSetLineDashPatternOperator(dash != null ? dash.ResolveAssistant() : null, doubleOperands[1]);
						}
						else if (operatorType == PdfContentStreamOperatorType.DisplayXObject)
						{
							// Unlike the other name-taking branches, this one reads
							// objectOperands[0] without a count check.
							PdfCosName name = objectOperands[0] as PdfCosName;
							PdfContentStreamContainer container = context as PdfContentStreamContainer;
							PdfCosStream xobjectStream = container.GetXObjectResource(name) as PdfCosStream;
							PdfImageVisualObject visual = null;
							if (variableSet != null)
							{
								if (variableSet.SortProcess.Count > 0)
								{
									visual = variableSet.SortProcess[0] as PdfImageVisualObject;
									variableSet.SortProcess.Clear();
								}
							}
							if (xobjectStream != null)
							{
								// A value read from the XObject stream is compared with a
								// constant. A match gives an image operator carrying the stream
								// and the pending image visual. Any other result gives a form
								// operator carrying only the name.
								if (xobjectStream.ExitReference(PaneInfo.ReplaceView(439), null) == PaneInfo.ReplaceView(12840))
								{
									oper = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, xobjectStream, visual);
								}
								else
								{
									oper = new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);
								}
							}
							else
							{
								// When the named resource is missing or is not a stream, an image
								// operator is still built, with a null stream.
								oper = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, null, visual);
							}
							oper.Context = container;
						}
						else if (operatorType == PdfContentStreamOperatorType.SetTextFontAndSize)
						{
							PdfCosName fontSet = null;
							PdfFont font = null;
							if (objectOperands.Count > 0)
							{
								fontSet = objectOperands[0] as PdfCosName;
								PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontSet);
								if (fontDictionary != null)
								{
									// A PdfFont is built only when the font resource exists.
									// Otherwise the operator still records the name and the size
									// at index 1, with a null font.
									font = PdfFont.PrintImage(fontDictionary);
								}
							}
							oper = new PdfSetTextFontAndSizeOperator(fontSet, doubleOperands[1], font);
							oper.Context = context as PdfContentStreamContainer;
						}
						else if (operatorType == PdfContentStreamOperatorType.ShowText)
						{
							// The string operand, when present, is taken from objectOperands[0]; a
							// pending text visual is attached the same way as for path painting.
							PdfCosString strItem = null;
							if (objectOperands.Count > 0)
							{
								strItem = objectOperands[0] as PdfCosString;
							}
							PdfTextVisualObject textVisual = null;
							if (variableSet != null)
							{
								if (variableSet.SortProcess.Count > 0)
								{
									textVisual = variableSet.SortProcess[0] as PdfTextVisualObject;
									variableSet.SortProcess.Clear();
								}
							}
							oper = new PdfShowTextOperator(strItem, textVisual);
						}
						else if (operatorType == PdfContentStreamOperatorType.ShowText2)
						{
							PdfCosArray tj2 = null;
							if (objectOperands.Count > 0)
							{
								// The array operand holds the strings and positioning numbers for
								// this operator; a non-array value becomes null.
								tj2 = objectOperands[0] as PdfCosArray;
							}
							PdfTextVisualObject textVisual = null;
							if (variableSet != null)
							{
								if (variableSet.SortProcess.Count > 0)
								{
									textVisual = variableSet.SortProcess[0] as PdfTextVisualObject;
									variableSet.SortProcess.Clear();
								}
							}
							oper = new PdfShowText2Operator(tj2, textVisual);
						}
						else if (operatorType == PdfContentStreamOperatorType.ShowText3)
						{
							PdfCosString quote = null;
							if (objectOperands.Count > 0)
							{
								quote = objectOperands[0] as PdfCosString;
							}
							PdfTextVisualObject textVisual = null;
							if (variableSet != null)
							{
								if (variableSet.SortProcess.Count > 0)
								{
									textVisual = variableSet.SortProcess[0] as PdfTextVisualObject;
									variableSet.SortProcess.Clear();
								}
							}
							oper = new PdfShowText3Operator(quote, textVisual);
						}
						else if (operatorType == PdfContentStreamOperatorType.ShowText4)
						{
							PdfCosString dblQuote = null;
							if (objectOperands.Count > 0)
							{
								dblQuote = objectOperands[0] as PdfCosString;
							}
							PdfTextVisualObject textVisual = null;
							if (variableSet != null)
							{
								if (variableSet.SortProcess.Count > 0)
								{
									textVisual = variableSet.SortProcess[0] as PdfTextVisualObject;
									variableSet.SortProcess.Clear();
								}
							}
							// The two numeric operands, at indices 1 and 2, go to the constructor
							// with the string.
							oper = new PdfShowText4Operator(dblQuote, doubleOperands[1], doubleOperands[2], textVisual);
						}
						else if (operatorType == PdfContentStreamOperatorType.BeginImage)
						{
							// When AspectInfo already holds the inline image's visual, its
							// CosStream and ImageStream bytes are used, and the break leaves the
							// switch, skipping the inline parsing below.
							PdfImageVisualObject visual = null;
							if (variableSet != null)
							{
								if (variableSet.SortProcess.Count > 0)
								{
									visual = variableSet.SortProcess[0] as PdfImageVisualObject;
									variableSet.SortProcess.Clear();
									oper = new PdfBeginImageDataOperator(visual.Image.CosStream, visual.Image.ImageStream.ToArray(), visual);
									break;
								}
							}
							// Without a waiting visual, the inline image dictionary is read by the
							// base class members nextUrl and workBuffer, then decoded by
							// HandleInlineImage.
							PdfCosDictionary parameters = nextUrl.DeleteView(workBuffer, 0L, 0);
							PdfCosName cs2 = parameters[PdfNames.CS] as PdfCosName;
							PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, parameters, true, null);
							PdfCosObject originalCs = parameters[PdfNames.ColorSpace];
							// The buffer is sized to the stream's length, and the MemoryStream
							// wraps that fixed array, so WriteTo fills it exactly.
							byte[] imgBytes = new byte[image.ImageStream.Length];
							MemoryStream memStream = new MemoryStream(imgBytes);
							image.ImageStream.WriteTo(memStream);
							if (image.IsImageMask)
							{
								// For an image mask every byte is inverted bitwise. For example,
								// 0x0F becomes 0xF0, so each mask bit flips.
								for (int i = 0; i < imgBytes.Length; i++)
								{
									imgBytes[i] = (byte)~imgBytes[i];
								}
							}
							// The Filter entry is cleared before the dictionary goes into the
							// operator, so the operator gets the bytes taken from the image stream
							// with no filter named.
							parameters[PdfNames.Filter] = null;
							oper = new PdfBeginImageDataOperator(parameters, imgBytes);
							(oper as PdfBeginImageDataOperator).OriginalColorSpace = originalCs;
							(oper as PdfBeginImageDataOperator).OriginalColorSpaceID = cs2;
						}
					}
					// The CS entry was read before HandleInlineImage and the ColorSpace entry
					// after it; both are kept on the operator.
					break;
				}
			}

			if (oper != null)
			{
				// The ancestor set passed in is forwarded unchanged with the operator.
				firstLine.UnregisterView(oper, ancestors);
			}
		}

		#endregion
		#region Private methods

		/// <summary>
		/// Returns the count stored at index 0 followed by that many values. For example, {3, 0.1,
		/// 0.2, 0.3} gives {0.1, 0.2, 0.3}.
		/// </summary>
		private static double[] CopyColorOperands(double[] doubleOperands)
		{
			// The cast truncates, so a count of 2.9 copies 2 values.
			int count = (int)doubleOperands[0];
			if (count < 0)
			{
				// A negative count yields an empty array instead of an exception from the array
				// size.
				count = 0;
			}
			if (count > doubleOperands.Length - 1)
			{
				// The count is capped at the number of values actually present. For example, {5,
				// 0.1, 0.2} gives count 2 and returns {0.1, 0.2}, so Array.Copy never reads past
				// the end.
				count = doubleOperands.Length - 1;
			}
			double[] result = new double[count];
			Array.Copy(doubleOperands, 1, result, 0, count);
			return result;
		}

		#endregion
	}
}
