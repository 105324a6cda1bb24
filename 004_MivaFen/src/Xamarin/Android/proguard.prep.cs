/*
 * Turns each operator reported by the base content parser into a typed operator object and hands
 * it, with the ancestor dictionaries, to the PdfPageTransform given at construction. Numeric
 * operands arrive with their count in slot 0 and their values from slot 1 on. Names, strings and
 * arrays come in objectOperands. When the transform enables extended operator information, a
 * WindowSettings parser is fed every operator first. The first visual object it has collected is
 * then attached to the path, clipping, text, XObject or inline image operator being built, and its
 * collection is cleared. Resource names are resolved through the context cast to
 * PdfContentStreamContainer.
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

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Subclass of PdfContentParser whose HandleOperator override is where each parsed operator is
	/// converted and forwarded.
	/// </summary>
	internal class ConfigSet : PdfContentParser
	{
		/// <summary>
		/// Secondary parser that receives the same operators. It stays null unless
		/// EnableExtendedOperatorInformation was set, and every use below checks for that.
		/// </summary>
		private WindowSettings keywordsCount;

		/// <summary>
		/// Receiver of every operator built here, through PrintImage at the end of HandleOperator.
		/// </summary>
		private PdfPageTransform versionID;

		/// <summary>
		/// The container and byte buffer go to the base parser, and the same pair also feeds the
		/// secondary parser when one is created.
		/// </summary>
		internal ConfigSet(PdfContentStreamContainer versionCache, PdfPageTransform currentHandler, byte[] activeTimer)
			: base(versionCache, activeTimer)
		{
			this.versionID = currentHandler;

			if (currentHandler.EnableExtendedOperatorInformation)
			{
				this.keywordsCount = new WindowSettings(versionCache, -1, activeTimer);

				ActionEventArgs actionEventArgs = new ActionEventArgs(null);
				actionEventArgs.SplitXmlFile = versionCache.ContentStreamContainer;
				actionEventArgs.SortClient = false;
				actionEventArgs.PrintTreeNode = true;
				this.keywordsCount.Context = actionEventArgs;
			}
		}

		/// <summary>
		/// Builds at most one operator per call. A type matched by no branch leaves operator_ null,
		/// so nothing is forwarded. Indexes assume the count-first layout: 're' with 10 20 100 50
		/// arrives as {4, 10, 20, 100, 50}, so doubleOperands[1] is 10.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The secondary parser must see the operator before the branches below read its
			// CheckPartition, so anything it collects for this operator is already there.
			if (this.keywordsCount != null)
			{
				this.keywordsCount.HandleOperator(operatorType, doubleOperands, objectOperands, ancestors);
			}

			PdfContentStreamOperator operator_ = null;	
			// Operators that take no operands need only their type.
			if (operatorType == PdfContentStreamOperatorType.BeginText ||
				operatorType == PdfContentStreamOperatorType.BeginCompatibilitySection || operatorType == PdfContentStreamOperatorType.EndMarkedContent || operatorType == PdfContentStreamOperatorType.EndText ||
				operatorType == PdfContentStreamOperatorType.EndCompatibilitySection || operatorType == PdfContentStreamOperatorType.CloseSubpath || operatorType == PdfContentStreamOperatorType.SaveGraphicsState ||
				operatorType == PdfContentStreamOperatorType.RestoreGraphicsState || operatorType == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				operator_ = new PdfContentStreamOperator(operatorType);
			}
			else if (operatorType == PdfContentStreamOperatorType.CloseFillNonZeroStroke || operatorType == PdfContentStreamOperatorType.CloseFillEvenOddStroke ||
				operatorType == PdfContentStreamOperatorType.FillNonZeroStroke || operatorType == PdfContentStreamOperatorType.FillEvenOddStroke ||
				operatorType == PdfContentStreamOperatorType.FillNonZero || operatorType == PdfContentStreamOperatorType.FillNonZero2 || operatorType == PdfContentStreamOperatorType.FillOddEven ||
				operatorType == PdfContentStreamOperatorType.EndPath || operatorType == PdfContentStreamOperatorType.Stroke || operatorType == PdfContentStreamOperatorType.CloseStroke)
			{
				// With extended info, the first collected entry becomes the path's visual object
				// if it is a PdfPathVisualObject. Otherwise the operator gets null.
				PdfPathVisualObject pathVisualObject = null;

				if (this.keywordsCount != null)
				{
					pathVisualObject = this.keywordsCount.CheckPartition.Count > 0 ? this.keywordsCount.CheckPartition[0] as PdfPathVisualObject : null;

					// Cleared so entries gathered for this path are not picked up by a later
					// painting, clipping, text or image operator. Any entries after the first are
					// dropped unused.
					this.keywordsCount.CheckPartition.Clear();
				}

				operator_ = new PdfPathPaintingOperator(operatorType, pathVisualObject);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetClipNonZero || operatorType == PdfContentStreamOperatorType.SetClipEvenOdd)
			{
				// Clipping keeps the same take-first-then-clear rule as painting.
				PdfPathVisualObject pathVisualObject = null;

				if (this.keywordsCount != null)
				{
					pathVisualObject = this.keywordsCount.CheckPartition.Count > 0 ? this.keywordsCount.CheckPartition[0] as PdfPathVisualObject : null;

					this.keywordsCount.CheckPartition.Clear();
				}

				operator_ = new PdfPathClippingOperator(operatorType, pathVisualObject);
			}
			else if (operatorType == PdfContentStreamOperatorType.CCurveTo)
			{
				// The six numeric operands start at slot 1 because slot 0 holds the count.
				operator_ = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (operatorType == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				operator_ = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidth)
			{
				operator_ = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
			{
				operator_ = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetGrayFill)
			{
				operator_ = new PdfSetGrayFillOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetGrayStroke)
			{
				operator_ = new PdfSetGrayStrokeOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetRgbFill)
			{
				operator_ = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetRgbStroke)
			{
				operator_ = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetCmykFill)
			{
				operator_ = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetCmykStroke)
			{
				operator_ = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetFlatnessTolerance)
			{
				operator_ = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetLineJoin)
			{
				// The numeric operand is truncated to int and cast to the enum, so 1.0 becomes
				// (PdfLineJoin)1.
				operator_ = new PdfSetLineJoinOperator((PdfLineJoin)(int)doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetLineCap)
			{
				// Same truncate-and-cast as the line join branch.
				operator_ = new PdfSetLineCapOperator((PdfLineCap)(int)doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.LineTo)
			{
				operator_ = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.MoveTo)
			{
				operator_ = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetMiterLimit)
			{
				operator_ = new PdfSetMiterLimitOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.Rectangle)
			{
				operator_ = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetFillColor)
			{
				// The length comes from the count in slot 0. For example, 'sc' with 0.2 0.4 0.6
				// arrives as {3, 0.2, 0.4, 0.6} and yields {0.2, 0.4, 0.6}.
				double[] operands = new double[(int)doubleOperands[0]];
				Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

				operator_ = new PdfSetFillColorOperator(operands);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetStrokeColor)
			{
				double[] operands = new double[(int)doubleOperands[0]];
				Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

				operator_ = new PdfSetStrokeColorOperator(operands);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetFillColorN)
			{
				// Operands stay null when the count is zero, as when only a pattern name is given.
				// The name, if present, is the first object operand, and it is null when that
				// operand is not a PdfCosName.
				double[] operands = null;
				if (doubleOperands[0] > 0)
				{
					operands = new double[(int)doubleOperands[0]];
					Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
				}

				PdfCosName name = null;
				if (objectOperands.Count > 0)
				{
					name = objectOperands[0] as PdfCosName;
				}

				operator_ = new PdfSetFillColorNOperator(operands, name);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// Same handling as the fill variant, for the stroking color.
				double[] operands = null;
				if (doubleOperands[0] > 0)
				{
					operands = new double[(int)doubleOperands[0]];
					Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
				}

				PdfCosName name = null;
				if (objectOperands.Count > 0)
				{
					name = objectOperands[0] as PdfCosName;
				}

				operator_ = new PdfSetStrokeColorNOperator(operands, name);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				operator_ = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.MoveTextPosition)
			{
				operator_ = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				operator_ = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextLeading)
			{
				operator_ = new PdfSetTextLeadingOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextMatrix)
			{
				operator_ = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextRendering)
			{
				// The rendering mode is truncated to int, so 2.0 gives 2.
				operator_ = new PdfSetTextRenderingOperator((int)doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextRise)
			{
				operator_ = new PdfSetTextRiseOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetWordSpacing)
			{
				operator_ = new PdfSetWordSpacingOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				operator_ = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.VCurveTo)
			{
				operator_ = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetLineWidth)
			{
				operator_ = new PdfSetLineWidthOperator(doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.YCurveTo)
			{
				operator_ = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				// The name is looked up as a color space resource. When the container has none
				// under that name, the name itself is used, as for device spaces like /DeviceRGB
				// that need no resource entry. With no object operand, both name and color space
				// stay null.
				PdfCosName name = null;
				PdfCosObject colorSpace = null;

				if (objectOperands.Count > 0)
				{
					name = objectOperands[0] as PdfCosName;
					PdfContentStreamContainer container = this.context as PdfContentStreamContainer;

					colorSpace = container.GetColorSpaceResource(name);
					if (colorSpace == null)
					{
						colorSpace = name;
					}
				}

				operator_ = new PdfSetFillColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
				// The container is attached to the operator, as is also done for the stroke color
				// space, XObject and font operators.
				operator_.Context = this.context as PdfContentStreamContainer;
			}
			else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				PdfCosName name = null;
				PdfCosObject colorSpace = null;

				if (objectOperands.Count > 0)
				{
					name = objectOperands[0] as PdfCosName;
					PdfContentStreamContainer container = this.context as PdfContentStreamContainer;

					colorSpace = container.GetColorSpaceResource(name);
					if (colorSpace == null)
					{
						colorSpace = name;
					}
				}

				operator_ = new PdfSetStrokeColorSpaceOperator(name, PdfColorSpace.CreateFromCosColorSpace(colorSpace));
				operator_.Context = this.context as PdfContentStreamContainer;
			}
			else if (operatorType == PdfContentStreamOperatorType.SetGraphicsState)
			{
				PdfCosName name = null;
				if (objectOperands.Count > 0)
				{
					name = objectOperands[0] as PdfCosName;
				}

				operator_ = new PdfSetGraphicsStateOperator(name);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetShading)
			{
				PdfCosName name = null;
				// The shading resource is kept only if it is a PdfCosDictionaryContainer; a
				// missing or differently typed resource leaves it null.
				PdfCosDictionaryContainer shadingDictionary = null;

				if (objectOperands.Count > 0)
				{
					name = objectOperands[0] as PdfCosName;
					PdfContentStreamContainer container = this.context as PdfContentStreamContainer;

					shadingDictionary = container.GetShadingResource(name) as PdfCosDictionaryContainer;
				}

				operator_ = new PdfSetShadingOperator(name, shadingDictionary);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetRenderingIntent)
			{
				PdfCosName name = null;
				if (objectOperands.Count > 0)
				{
					name = objectOperands[0] as PdfCosName;
				}

				operator_ = new PdfSetRenderingIntentOperator(name);
			}
			else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// The tag is the first object operand, and the properties are passed on as the
				// second object operand, untouched.
				PdfCosName name = null;
				if (objectOperands.Count > 0)
				{
					name = objectOperands[0] as PdfCosName;
				}

				operator_ = new PdfBeginMarkedContentPropertyListOperator(name, objectOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				PdfCosName name = null;
				if (objectOperands.Count > 0)
				{
					name = objectOperands[0] as PdfCosName;
				}

				operator_ = new PdfBeginMarkedContentOperator(name);
			}
			else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContentPropertyList)
			{
				PdfCosName name = null;
				if (objectOperands.Count > 0)
				{
					name = objectOperands[0] as PdfCosName;
				}

				operator_ = new PdfDefineMarkedContentPropertyListOperator(name, objectOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContent)
			{
				PdfCosName name = null;
				if (objectOperands.Count > 0)
				{
					name = objectOperands[0] as PdfCosName;
				}

				operator_ = new PdfDefineMarkedContentOperator(name);
			}
			else if (operatorType == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				// A first operand that is not an array leaves the pattern null. The dash phase is
				// the first numeric operand.
				PdfCosArray array = null;
				if (objectOperands.Count > 0)
				{
					array = objectOperands[0] as PdfCosArray;
				}
				double[] pattern = array != null ? array.RemoveNetwork() : null;

				operator_ = new PdfSetLineDashPatternOperator(pattern, doubleOperands[1]);
			}
			else if (operatorType == PdfContentStreamOperatorType.DisplayXObject)
			{
				string subtype = null;

				// The name is resolved to an XObject stream, and a missing or non-stream resource
				// gives null.
				PdfCosName name = objectOperands[0] as PdfCosName;
				PdfContentStreamContainer container = this.context as PdfContentStreamContainer;

				PdfCosStream stream = container.GetXObjectResource(name) as PdfCosStream;
				PdfImageVisualObject imageVisualObject = null;
				// As in the text branches, the collection is cleared only when it has entries.
				if (this.keywordsCount != null)
				{
					if (this.keywordsCount.CheckPartition.Count > 0)
					{
						imageVisualObject = this.keywordsCount.CheckPartition[0] as PdfImageVisualObject;
						this.keywordsCount.CheckPartition.Clear();
					}
				}

				if (stream != null)
				{
					// The value DetachStub returns, called with null as its second argument,
					// chooses the operator. A value equal to the string compared below gives an
					// image operator, and anything else, null included, gives a form operator.
					subtype = stream.DetachStub(TextFileStack.ShowDomain(439), null);

					if (subtype == TextFileStack.ShowDomain(12840))
					{
						operator_ = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, stream, imageVisualObject);
					}
					else
					{
						operator_ = new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);
					}
				}
				else
				{
					// An unresolved name still produces an image operator, with no stream but with
					// any collected visual object.
					operator_ = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, null, imageVisualObject);
				}

				// The container is attached on all three paths, including when the stream lookup
				// failed.
				operator_.Context = container;
			}
			else if (operatorType == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// A PdfFont is built only when a font resource exists under the name. Otherwise
				// the operator carries the name and size with a null font.
				PdfCosName name = null;
				PdfFont font = null;

				if (objectOperands.Count > 0)
				{
					name = objectOperands[0] as PdfCosName;
					PdfContentStreamContainer container = this.context as PdfContentStreamContainer;

					PdfCosDictionary fontDictionary = container.GetFontResource(name);
					if (fontDictionary != null)
					{
						font = PdfFont.EditDirectory(fontDictionary);
					}
				}

				operator_ = new PdfSetTextFontAndSizeOperator(name, doubleOperands[1], font);
				operator_.Context = this.context as PdfContentStreamContainer;
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText)
			{
				PdfCosString text = null;
				if (objectOperands.Count > 0)
				{
					text = objectOperands[0] as PdfCosString;
				}
				// Text operators take the first collected entry as a PdfTextVisualObject, or null
				// if it is of another type, and clear the collection.
				PdfTextVisualObject textVisualObject = null;
				if (this.keywordsCount != null)
				{
					if (this.keywordsCount.CheckPartition.Count > 0)
					{
						textVisualObject = this.keywordsCount.CheckPartition[0] as PdfTextVisualObject;
						this.keywordsCount.CheckPartition.Clear();
					}
				}

				operator_ = new PdfShowTextOperator(text, textVisualObject);
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText2)
			{
				// Same as the single-string text branch, except that the operand is an array
				// rather than a string.
				PdfCosArray array = null;
				if (objectOperands.Count > 0)
				{
					array = objectOperands[0] as PdfCosArray;
				}
				PdfTextVisualObject textVisualObject = null;
				if (this.keywordsCount != null)
				{
					if (this.keywordsCount.CheckPartition.Count > 0)
					{
						textVisualObject = this.keywordsCount.CheckPartition[0] as PdfTextVisualObject;
						this.keywordsCount.CheckPartition.Clear();
					}
				}

				operator_ = new PdfShowText2Operator(array, textVisualObject);
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText3)
			{
				PdfCosString text = null;
				if (objectOperands.Count > 0)
				{
					text = objectOperands[0] as PdfCosString;
				}
				PdfTextVisualObject textVisualObject = null;
				if (this.keywordsCount != null)
				{
					if (this.keywordsCount.CheckPartition.Count > 0)
					{
						textVisualObject = this.keywordsCount.CheckPartition[0] as PdfTextVisualObject;
						this.keywordsCount.CheckPartition.Clear();
					}
				}

				operator_ = new PdfShowText3Operator(text, textVisualObject);
			}
			else if (operatorType == PdfContentStreamOperatorType.ShowText4)
			{
				PdfCosString text = null;
				if (objectOperands.Count > 0)
				{
					text = objectOperands[0] as PdfCosString;
				}
				PdfTextVisualObject textVisualObject = null;
				if (this.keywordsCount != null)
				{
					if (this.keywordsCount.CheckPartition.Count > 0)
					{
						textVisualObject = this.keywordsCount.CheckPartition[0] as PdfTextVisualObject;
						this.keywordsCount.CheckPartition.Clear();
					}
				}

				// Besides the text, this variant takes the two numeric operands from slots 1 and
				// 2.
				operator_ = new PdfShowText4Operator(text, doubleOperands[1], doubleOperands[2], textVisualObject);
			}
			else if (operatorType == PdfContentStreamOperatorType.BeginImage)
			{
				// With extended info, the collected image supplies both the COS stream and a copy
				// of its image stream bytes.
				PdfImageVisualObject imageVisualObject = null;
				if (this.keywordsCount != null)
				{
					if (this.keywordsCount.CheckPartition.Count > 0)
					{
						imageVisualObject = this.keywordsCount.CheckPartition[0] as PdfImageVisualObject;
						this.keywordsCount.CheckPartition.Clear();

						operator_ = new PdfBeginImageDataOperator(imageVisualObject.Image.CosStream, imageVisualObject.Image.ImageStream.ToArray(), imageVisualObject);
					}
				}

				// Without a collected image, the inline image is parsed here. Its dictionary is
				// read from workBuffer starting at offset 0, and HandleInlineImage builds the
				// image from that dictionary.
				if (operator_ == null)
				{
					PdfCosDictionary dictionary = this.valuesEnabled.PrintDockingPane(this.workBuffer, 0L, 0);

					// /CS is read before HandleInlineImage and /ColorSpace after it. Both are
					// stored on the operator as the original color space name and object.
					PdfCosName colorSpaceID = dictionary[PdfNames.CS] as PdfCosName;
					PdfVisualImage image = this.HandleInlineImage(this.context as PdfContentStreamContainer, dictionary, true, null);
					PdfCosObject colorSpaceObject = dictionary[PdfNames.ColorSpace];

					// The buffer is sized to the stream length, so the fixed-size MemoryStream
					// over it holds exactly the bytes WriteTo copies. A longer stream would not
					// fit a non-expandable MemoryStream.
					byte[] sourceData = new byte[image.ImageStream.Length];
					MemoryStream stream = new MemoryStream(sourceData);
					image.ImageStream.WriteTo(stream);

					// For image masks every byte is bit-inverted, so 0x0F becomes 0xF0 and 0xFF
					// becomes 0x00.
					if (image.IsImageMask == true)
					{
						for (int i = 0; i < sourceData.Length; i++)
						{
							sourceData[i] = (byte)~sourceData[i];
						}
					}

					// Filter is set to null on the dictionary that is stored with sourceData, so
					// the dictionary no longer names a filter for those bytes.
					dictionary[PdfNames.Filter] = null;
					operator_ = new PdfBeginImageDataOperator(dictionary, sourceData);
					((PdfBeginImageDataOperator)operator_).OriginalColorSpace = colorSpaceObject;
					((PdfBeginImageDataOperator)operator_).OriginalColorSpaceID = colorSpaceID;
				}
			}

			// Only a built operator is forwarded, along with the ancestors set that was passed in.
			if (operator_ != null)
			{
				this.versionID.PrintImage(operator_, ancestors);
			}
		}
	}
}
