/*
 * Rewrites a PDF content stream operator by operator into OutputStream, removing content that
 * falls inside the context's redaction areas and copying everything else byte for byte from the
 * parsed source. Text-showing operators are re-emitted with the hit glyphs dropped and replaced by
 * positioning offsets, so the following text stays in place. Image XObjects are decoded, painted
 * over inside image areas and re-encoded, optionally into a new resource. Form XObjects are
 * rewritten by a nested redactor that shares the ancestor set to stop cycles. Image renames
 * gathered during parsing are consumed by HandleEndParsing, which therefore has to run after every
 * operator was handled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MivaFen;
using MivaFen.Redaction;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Content;
using MivaFen.Core.Filters;
using MivaFen.Imaging;

namespace MivaFen.Wpf
{
	/// <summary> 
	/// Represents pdf content stream redaction.
	/// </summary>
	internal class ContentStreamRedactor : BookmarkInvoker
	{
		/// <summary>
		/// Fixed 16 KB chunk buffer for copying original operator bytes from the source stream to
		/// the output; longer operators are copied in several passes.
		/// </summary>
		private byte[] operatorBuffer;
		/// <summary>
		/// Maps an original image resource name to the name of its modified copy; filled only when
		/// the context's OpenToolbar flag is set, and read by HandleEndParsing to drop originals.
		/// </summary>
		private Dictionary<PdfCosName, PdfCosName> changedImageMap;
		/// <summary>
		/// Image names drawn at least once without change; such an original is still referenced by
		/// the output, so HandleEndParsing keeps it even if another drawing produced a copy.
		/// </summary>
		private HashSet<PdfCosName> haveUnchangedImages;
		private PdfBlockStream operatorContentStream;

		/// <summary>
		/// Takes no graphics state, unlike the constructor below; HandleFormXObject uses that other
		/// one so a nested form starts from the state at its Do operator.
		/// </summary>
		internal ContentStreamRedactor(PdfContentStreamContainer container, byte[] buffer) : base(buffer)
		{
			HideSolution(container);
			operatorContentStream = new PdfBlockStream();
			operatorBuffer = new byte[16384];
			changedImageMap = new Dictionary<PdfCosName, PdfCosName>();
			haveUnchangedImages = new HashSet<PdfCosName>();
		}

		internal ContentStreamRedactor(PdfContentStreamContainer container, PdfGraphicsState graphicsState, byte[] buffer) : base(container, graphicsState, -1, buffer)
		{
			operatorContentStream = new PdfBlockStream();
			operatorBuffer = new byte[16384];
			changedImageMap = new Dictionary<PdfCosName, PdfCosName>();
			haveUnchangedImages = new HashSet<PdfCosName>();
		}

		/// <summary>
		/// Stream that receives the redacted content.
		/// </summary>
		internal PdfBlockStream OutputStream
		{
			get
			{
				return operatorContentStream;
			}
			set
			{
				operatorContentStream = value;
			}
		}

		/// <summary>
		/// Handles PDF content stream operator and writes it, redacted where needed, to the output stream.
		/// </summary>
		/// <param name="op">PDF operator.</param>
		/// <param name="doubleOperands">Operator operands.</param>
		/// <param name="objectOperands">Operator operands.</param>
		/// <param name="ancestors">Set of parent content stream contained objects. Used to detect cycling references in content stream.</param>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Byte span of the current operator in the source, taken before base handling; the
			// inline image branch recomputes it because the end index moves once the image data is
			// consumed.
			long operatorLength = (operatorEndIndex - operatorStartIndex);

			// Nothing is copied here for these three operators; DisableDrive, which takes the same
			// operator types, writes their output.
			if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				return;
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				// Always re-emitted from the adjusted array rather than copied; when nothing is
				// redacted the adjusted array is the original one, so the operands come out
				// unchanged.
				this.HandleShowTextWithPositioning(graphicsState.Peek(), context as ReferenceEditor, objectOperands[0] as PdfCosArray);
				return;
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// Resolves the operand name in the XObject subdictionary of the context's
				// resources.
				PdfCosDictionary resourceDictionary = (context as ReferenceEditor).SaveQueue;
				PdfCosName resourceName = objectOperands[0] as PdfCosName;

				PdfCosStream stream = PdfContentStreamContainer.DeleteDialog(resourceDictionary, PdfNames.XObject, resourceName) as PdfCosStream;

				// When no stream is found, or its subtype matches neither branch below, nothing is
				// written and this Do operator is absent from the output.
				if (stream != null)
				{
					string subType = stream.DetachIcon(MemoryInfo.BatchBuildMethod(510), string.Empty);

					if (subType == MemoryInfo.BatchBuildMethod(13389))
					{
						// HandleImage returns either the original name (image untouched or changed
						// in place) or the name of a new modified copy, and the Do operator is
						// written again with that name.
						PdfCosName newImageName = this.HandleImage(graphicsState.Peek(), context as XmlFileQueue, resourceName, stream);
						PackageInvoker.BatchBuildMethod(this.operatorContentStream, newImageName.Value + MemoryInfo.BatchBuildMethod(24312));

						// Example: if /Im1 is drawn twice and only the second drawing is redacted
						// into /Im2, haveUnchangedImages holds /Im1 and changedImageMap maps /Im1
						// to /Im2, so /Im1 survives HandleEndParsing.
						if ((context as XmlFileQueue).OpenToolbar)
						{
							if (newImageName.Equals(resourceName))
							{
								this.haveUnchangedImages.Add(resourceName);
							}
							else
							{
								this.changedImageMap[resourceName] = newImageName;
							}
						}
					}
					else if (subType == MemoryInfo.BatchBuildMethod(14802))
					{
						// The form stream is rewritten in place, so the Do operator keeps the
						// original resource name.
						this.HandleFormXObject(graphicsState.Peek(), this.context as XmlFileQueue, stream, ancestors);
						PackageInvoker.BatchBuildMethod(this.operatorContentStream, resourceName.Value + MemoryInfo.BatchBuildMethod(24312));
						return;
					}
				}

				return;
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Base handling consumes the inline image data, so the current source position is
				// taken as the real end before seeking back and copying the whole operator, image
				// bytes included, unchanged.
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				operatorEndIndex = outputList.AttachEmulator.Position;
				outputList.AttachEmulator.Position = operatorStartIndex;
				operatorLength = (operatorEndIndex - operatorStartIndex);

				while (operatorLength > 0)
				{
					int argRegLength = (int)Math.Min(operatorLength, this.operatorBuffer.Length);

					argRegLength = outputList.AttachEmulator.Read(operatorBuffer, 0, argRegLength);
					operatorContentStream.Write(operatorBuffer, 0, argRegLength);
					operatorLength -= argRegLength;
				}

				return;
			}

			// Any other operator only updates state in the base handler and is then copied
			// verbatim from its start offset.
			base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

			outputList.AttachEmulator.Position = operatorStartIndex;

			while (operatorLength > 0)
			{
				int length = (int)Math.Min(operatorLength, this.operatorBuffer.Length);

				// Read may return fewer bytes than asked, so the remaining length is reduced by
				// the count actually read.
				length = outputList.AttachEmulator.Read(operatorBuffer, 0, length);
				operatorContentStream.Write(operatorBuffer, 0, length);
				operatorLength -= length;
			}
		}

		/// <summary>
		/// Handles PDF content stream Tj operator.
		/// </summary>
		/// <param name="graphicsState">Current graphics state</param>
		/// <param name="context">Context for redaction</param>
		/// <param name="stringOperand">String operand</param>
		protected internal override void DisableDrive(PdfGraphicsState graphicsState, ReferenceEditor context, PdfCosString stringOperand, PdfContentStreamOperatorType operatorType, int index)
		{
			// A single string is wrapped in an array so the TJ adjustment logic can be reused; the
			// result is written as an array even for operators that took one string.
			PdfCosArray array = new PdfCosArray(new PdfCosObject[] { stringOperand });
			PdfCosArray modifiedOperands = this.AdjustTextWithPositioningOperands(graphicsState, context, array);

			if (modifiedOperands != null)
			{
				// For ShowText4 the current word and character spacing are written, each with its
				// fixed token, followed by the token also written for ShowText3, all before the
				// rewritten array.
				if (operatorType == PdfContentStreamOperatorType.ShowText4)
				{
					PackageInvoker.GenerateIcon(operatorContentStream, new double[] { graphicsState.WordSpacing });
					PackageInvoker.BatchBuildMethod(this.operatorContentStream, MemoryInfo.BatchBuildMethod(25074));

					PackageInvoker.GenerateIcon(operatorContentStream, new double[] { graphicsState.CharacterSpacing });
					PackageInvoker.BatchBuildMethod(this.operatorContentStream, MemoryInfo.BatchBuildMethod(25083));
					PackageInvoker.BatchBuildMethod(this.operatorContentStream, MemoryInfo.BatchBuildMethod(25065));
				}
				else if (operatorType == PdfContentStreamOperatorType.ShowText3)
				{
					PackageInvoker.BatchBuildMethod(this.operatorContentStream, MemoryInfo.BatchBuildMethod(25065));
				}

				// Serializes the array operand into the output stream; the fixed token written
				// after it closes the operator.
				ComponentTable contentStreamWriter = new ComponentTable(0, operatorContentStream, new ImageInvoker(), false);

				modifiedOperands.ConnectClient(contentStreamWriter, 0);
				PackageInvoker.BatchBuildMethod(this.operatorContentStream, MemoryInfo.BatchBuildMethod(25092));
			}
			else
			{
				outputList.AttachEmulator.Position = operatorStartIndex;
				long operatorLength = operatorEndIndex - operatorStartIndex;

				while (operatorLength > 0)
				{
					int length = (int)Math.Min(operatorLength, this.operatorBuffer.Length);

					length = outputList.AttachEmulator.Read(operatorBuffer, 0, length);
					operatorContentStream.Write(operatorBuffer, 0, length);
					operatorLength -= length;
				}
			}
		}

		/// <summary>
		/// Handles PDF content stream TJ operator.
		/// </summary>
		/// <param name="graphicsState">Current graphics state</param>
		/// <param name="context">Context for redaction</param>
		/// <param name="array">Modify PDF array operand</param>
		private void HandleShowTextWithPositioning(PdfGraphicsState graphicsState, ReferenceEditor context, PdfCosArray array)
		{
			// Writes a fixed leading token before the array, which DisableDrive does not; the
			// array and trailing token then follow as there.
			PackageInvoker.BatchBuildMethod(operatorContentStream, MemoryInfo.BatchBuildMethod(24582));

			PdfCosArray modifiedOperands = this.AdjustTextWithPositioningOperands(graphicsState, context, array);

			ComponentTable contentStreamWriter = new ComponentTable(0, operatorContentStream, new ImageInvoker(), false);

			modifiedOperands.ConnectClient(contentStreamWriter, 0);
			PackageInvoker.BatchBuildMethod(this.operatorContentStream, MemoryInfo.BatchBuildMethod(25092));
		}

		/// <summary>
		/// Adjust TJ operator.
		/// </summary>
		/// <param name="graphicsState">Current graphics state</param>
		/// <param name="context">Context for redaction</param>
		/// <param name="array">Modify PDF array operand</param>
		/// <returns>New array which contains adjusted positioning numbers and text operands with removed characters and glyps</returns>
		private PdfCosArray AdjustTextWithPositioningOperands(PdfGraphicsState graphicsState, ReferenceEditor context, PdfCosArray array)
		{
			// Returns the input array unchanged when there is no current font, no decoder for it
			// in ToggleAspect or no metrics in HideDialog; otherwise builds and returns a new
			// array.
			PdfCosArray adjustedOperands = array;

			// Holds a (glyph count, running end index) pair per string operand after a leading
			// (0,0) pair; for [(AB) -120 (CDE)] with one glyph per byte it becomes [0,0,2,2,3,5],
			// so the count for string k is ss[2*(k+1)].
			List<int> ss = new List<int>();

			XmlFileQueue handlerContext = context as XmlFileQueue;

			if (graphicsState.FontDictionary != null)
			{
				if (context.ToggleAspect.ContainsKey(graphicsState.FontDictionary) == true)
				{
					DeviceEditor font = context.ToggleAspect[graphicsState.FontDictionary];
					List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
					double x = 0;
					double baseX = 0;
					int lastIndex = 0;

					ss.Add(0);
					ss.Add(0);

					for (int i = 0; i < array.Length; i++)
					{
						PdfCosString str = array[i] as PdfCosString;

						if (str != null)
						{
							List<PdfTextGlyph> tglyphs = font.GenerateIcon(str.BinaryValue);

							for (int j = 0; j < tglyphs.Count; j++)
							{
								// Each glyph's first corner X starts at the sum of the number
								// operands seen so far, before the fragment layout below.
								tglyphs[j].GlyphCorners[0].X = x;
							}

							baseX = 0;

							glyphs.AddRange(tglyphs);
							lastIndex += tglyphs.Count;

							ss.Add(tglyphs.Count);
							ss.Add(lastIndex);
						}
						else
						{
							PdfCosNumber num = array[i] as PdfCosNumber;

							if (num != null)
							{
								x += num.Value;
								baseX += num.Value;
							}
						}
					}

					// CTM times text matrix gives the text-to-page transform; its vertical scale
					// turns the font size into the size handed to the fragment.
					PdfMatrix m = new PdfMatrix(graphicsState.CTM);

					m.Multiply(graphicsState.Tm);

					m.GetScaleFactor(out var sx, out var sy);

					PdfTextFragment fr = new PdfTextFragment(this.contentStreamContainer);

					fr.FontSize = graphicsState.FontSize;
					fr.Glyphs = new PdfTextGlyphCollection(glyphs);

					if (context.HideDialog.ContainsKey(graphicsState.FontDictionary) == true)
					{
						PdfFontMetrics fm = context.HideDialog[graphicsState.FontDictionary];
						double spaceWidth = fm.SpaceWidth;

						if (spaceWidth == 0 || graphicsState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
						{
							spaceWidth = 128; // space width is undefined => use default value to detect spaces
						}

						fr.SaveQueue(graphicsState.FontSize * sy, spaceWidth);
						this.UncheckNode(fr, graphicsState, fm, spaceWidth, null);

						// Glyphs flagged CheckBuilder are removed from the fragment, walking
						// backwards so lower indices stay valid.
						for (int i = fr.Glyphs.Count - 1; i >= 0; i--)
						{
							if (fr.Glyphs[i].CheckBuilder == true)
							{
								fr.Glyphs.BatchBuildMethod(i);
							}
						}

						int num = 0;
						List<List<int>> subs = new List<List<int>>();

						// Builds one list per string of (start, length) pairs, relative to that
						// string's first glyph, for glyphs hit by any area with the Text flag;
						// OpenDevice picks which of the two PathManager tests applies.
						for (int i = 2; i < ss.Count; i += 2)
						{
							List<int> range = new List<int>();

							subs.Add(range);

							for (int j = num; j < num + ss[i]; j++)
							{
								for (int n = 0; n < handlerContext.GenerateMenuItem.Count; n++)
								{
									if ((handlerContext.EditToolbar[n] & PdfContentRedactType.Text) != 0)
									{
										if ((handlerContext.OpenDevice[n] == true && PathManager.LoadDisk(handlerContext.GenerateMenuItem[n], glyphs[j].GlyphCorners)) || ((handlerContext.OpenDevice[n] == false) && PathManager.AttachEmulator(handlerContext.GenerateMenuItem[n], glyphs[j].GlyphCorners)))
										{
											// A hit right after the last range extends it,
											// otherwise a new range starts; hits at 1, 2 and 4 of
											// a five-glyph string give [1,2,4,1].
											if (range.Count == 0)
											{
												range.Add(j - num);
												range.Add(1);
											}
											else
											{
												int l = range.Count;

												if (range[l - 2] + range[l - 1] == j - num)
												{
													// concatenation
													range[l - 1]++;
												}
												else
												{
													// open new range
													range.Add(j - num);
													range.Add(1);
												}
											}

											// One matching area is enough for a glyph.
											break;
										}
									}
								}
							}

							num += ss[i];
						}

						List<byte> bytes = new List<byte>();

						adjustedOperands = new PdfCosArray();

						num = 0;

						// Index in the concatenated glyph list of the current string's first
						// glyph; it advances by that string's count after each string.
						int offset = 0;

						for (int i = 0; i < array.Length; i++)
						{
							// Number operands are copied as they are; elements that are neither
							// numbers nor strings are not carried into the new array.
							if (array[i].Type == PdfCosObjectType.Number)
							{
								adjustedOperands.Add(array[i]);
							}
							else if (array[i].Type == PdfCosObjectType.String)
							{
								List<int> range = subs[num];

								if (range.Count > 0)
								{
									PdfCosString cosString = null;
									double width = 0;
									int skip = 0;

									for (int j = 0; j < range.Count; j += 2)
									{
										// encode missed glyphs

										int start = range[j];
										int length = range[j + 1];

										bytes.Clear();

										// Kept glyphs between the previous range and this one are
										// re-encoded from their codes, high byte first: a 2-byte
										// glyph with code 0x0102 yields bytes 0x01, 0x02.
										for (int n = skip + offset; n < start + offset; n++)
										{
											// for each glyph from start
											int shift = (glyphs[n].CloseConnection - 1) * 8;	

											for (int k = 0; k < glyphs[n].CloseConnection; k++)
											{
												bytes.Add((byte)((glyphs[n].SelectActivator >> shift) & 0xFF));
												shift -= 8;
											}
										}

										if (bytes.Count != 0)
										{
											cosString = new PdfCosString();
											cosString.BinaryValue = bytes.ToArray();
											adjustedOperands.Add(cosString);
										}

										width = 0;

										// update width for skip part
										for (int n = start + offset; n < start + length + offset; n++)
										{
											width += glyphs[n].Width;
										}

										// The removed width becomes a negative TJ number in
										// thousandths of text space, so following glyphs keep
										// their position; widths summing to 6 with a transformed
										// font size of 12 give -500.
										if (width > 0)
										{
											PdfCosNumber widthNum = new PdfCosNumber(-width * 1000 / Math.Abs(fr.TransformedFontSize));

											adjustedOperands.Add(widthNum);
										}

										skip = start + length;
									}


									// rest of glyphs
									width = 0;

									bytes.Clear();

									// Glyphs after the last range, up to the end of this string as
									// given by its count in ss, are re-encoded the same way.
									for (int n = skip + offset; n < ss[2 * (num + 1)] + offset; n++)
									{
										// for each glyph from start
										int shift = (glyphs[n].CloseConnection - 1) * 8;

										for (int k = 0; k < glyphs[n].CloseConnection; k++)
										{
											bytes.Add((byte)((glyphs[n].SelectActivator >> shift) & 0xFF));
											shift -= 8;
										}
									}

									if (bytes.Count > 0)
									{
										cosString = new PdfCosString();
										cosString.BinaryValue = bytes.ToArray();
										adjustedOperands.Add(cosString);
									}
								}
								else
								{
									// this string was not changed, let optimize it location
									adjustedOperands.Add(array[i]);
								}

								offset += ss[2 * (num + 1)];
								num++;
							}
						}
					}
				}
			}

			return adjustedOperands;
		}

		/// <summary>
		/// Handles PDF content stream storage of reference image.
		/// </summary>
		/// <param name="graphicsState">Current graphics state</param>
		/// <param name="context">Context for redaction</param>
		/// <param name="resourceName">XObject PDF name</param>
		/// <param name="stream">XObject PDF stream</param>
		/// <returns>PDF name of new of modify image resource in content stream resource dictionary</returns>
		private PdfCosName HandleImage(PdfGraphicsState graphicsState, XmlFileQueue context, PdfCosName resourceName, PdfCosStream stream)
		{
			// An image is painted into the unit square of image space; mapping its corners by the
			// CTM gives the placed quad that each area is tested against.
			PdfPoint[] points = new PdfPoint[4];

			points[0] = new PdfPoint(0, 0);
			points[1] = new PdfPoint(1, 0);
			points[2] = new PdfPoint(1, 1);
			points[3] = new PdfPoint(0, 1);

			graphicsState.CTM.TransformPoints(points);

			PdfVisualImage visualImage = null;

			for (int j = 0; j < context.GenerateMenuItem.Count; j++)
			{
				if ((context.EditToolbar[j] & PdfContentRedactType.Image) != 0)
				{
					// The area returns a polygon for the placed quad; null or empty means this
					// area does not touch the image.
					PdfPoint[] polygon = context.GenerateMenuItem[j].LoadDisk(points);

					if (polygon != null && polygon.Length > 0)
					{
						// The polygon is mapped back into the unit square so it can be scaled to
						// pixels.
						graphicsState.CTM.InverseTransformPoints(polygon);

						if (visualImage == null)
						{
							// Decoded lazily, once, and shared by all areas touching the image; it
							// stays null when none do, which leaves the stream and name untouched.
							visualImage = PdfImageDecoder.ConnectTemplate(stream);
						}

						visualImage.EnableContext(context.DeletePath[j]);

						// Start values are the opposite extremes so any clamped point updates
						// them.
						int minY = visualImage.Height - 1;
						int maxY = 0;

						int minX = visualImage.Width - 1;
						int maxX = 0;

						for (int i = 0; i < polygon.Length; i++)
						{
							
							// Unit X scales to a column with rounding and is clamped; Y is flipped
							// because unit-square Y grows upward while rows grow downward. For a
							// 100x50 image, point (0.25, 0.8) gives column (int)(24.75+0.5)=25 and
							// row (int)(0.2*49+0.5)=10.
							polygon[i].X = (int)(polygon[i].X * (visualImage.Width - 1) + 0.5);
							polygon[i].X = polygon[i].X < 0 ? 0 : polygon[i].X > visualImage.Width - 1 ? visualImage.Width - 1 : polygon[i].X;

							polygon[i].Y = (int)((1 - polygon[i].Y) * (visualImage.Height - 1) + 0.5);							
							polygon[i].Y = polygon[i].Y < 0 ? 0 : polygon[i].Y > visualImage.Height - 1 ? visualImage.Height - 1 : polygon[i].Y;

							if (polygon[i].X < minX)
							{
								minX = (int)polygon[i].X;
							}

							if (polygon[i].X > maxX)
							{
								maxX = (int)polygon[i].X;
							}

							if (polygon[i].Y < minY)
							{
								minY = (int)polygon[i].Y;
							}

							if (polygon[i].Y > maxY)
							{
								maxY = (int)polygon[i].Y;
							}
						}

						// Four points whose diagonals span equal widths and heights are handled
						// through their bounding box: the whole image when it covers every pixel,
						// otherwise ChangeEditor on that box.
						if (polygon.Length == 4 && System.Math.Abs(polygon[0].X - polygon[2].X) == System.Math.Abs(polygon[1].X - polygon[3].X) && 
							System.Math.Abs(polygon[0].Y - polygon[2].Y) == System.Math.Abs(polygon[1].Y - polygon[3].Y))
						{
							if (minX == 0 && maxX == visualImage.Width - 1 && minY == 0 && maxY == visualImage.Height - 1)
							{
								// full coverage by rectangle
								visualImage.BatchBuildXmlFile();
							}
							else
							{
								visualImage.ChangeEditor(minX, minY, maxX, maxY);
							}
						}
						else
						{
							// Other polygons are scan-converted: one (first, last) column pair per
							// row between minY and maxY, filled by rasterizing each edge including
							// the closing one, then passed row by row to ToggleSelection.
							int[][] ranges = new int[maxY - minY + 1][];

							for (int n = 0; n < polygon.Length - 1; n++)
							{
								this.AddWithRespectToCoverage((int)polygon[n].X, (int)polygon[n].Y, (int)polygon[n + 1].X, (int)polygon[n + 1].Y, ranges, minY);
							}

							this.AddWithRespectToCoverage((int)polygon[polygon.Length - 1].X, (int)polygon[polygon.Length - 1].Y, (int)polygon[0].X, (int)polygon[0].Y, ranges, minY);

							for (int n = 0; n < ranges.Length; n++)
							{
								// Rows that no edge touched are skipped.
								if (ranges[n] != null)
								{
									visualImage.ToggleSelection(ranges[n][0], ranges[n][1], n + minY);
								}
							}
						}
					}
				}
			}

			if (visualImage != null)
			{
				if (context.OpenToolbar)
				{
					// new modified image
					PdfContentStreamContainer container = new PdfContentStreamContainer(context.SaveQueue as PdfCosDictionaryContainer);
					// With OpenToolbar set, a new stream built from the old dictionary's entries
					// is added to the resources and its name returned; otherwise the original
					// stream is rewritten in place.
					stream = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(stream.CloseFunction));

					resourceName = new PdfCosName(container.FindNetwork(stream));
				}

				// Image masks and one-bit single-component images may go to CCITT encoding;
				// everything else is recompressed and marked FlateDecode.
				if (visualImage.IsImageMask || (visualImage.BitsPerComponent * visualImage.ColorSpace.ColorComponentCount == 1))
				{
					if (visualImage.IsImageMask)
					{
						// invert data
						byte[] data = (visualImage.ImageStream as PdfImageStream).Strips[0];

						// Every byte of the first strip is bit-inverted, swapping 0 and 1 in the
						// mask data before it is encoded.
						for (int j = 0; j < data.Length; j++)
						{
							data[j] = (byte)~data[j];
						}
					}

					var iname = stream.DetachIcon(MemoryInfo.BatchBuildMethod(25099), string.Empty);

					// The CCITT path is taken only when the stream's filter entry contains one of
					// two fixed substrings.
					if (iname.IndexOf(MemoryInfo.BatchBuildMethod(25114)) != -1 || iname.IndexOf(MemoryInfo.BatchBuildMethod(25125)) != -1)
					{
						CcittEncoder encoder = new CcittEncoder(visualImage.Width, visualImage.Height, visualImage.ImageStream, true);
						stream.InternalStream = encoder.Encode();
						stream[PdfNames.Filter] = (PdfCosObject)PdfNames.CCITTFaxDecode;

						PdfCosDictionary parms = stream[PdfNames.DecodeParms] as PdfCosDictionary;

						// When DecodeParms is not a dictionary a new one is built, taking Columns
						// and Height from the first array entries that define them.
						if (parms == null)
						{
							parms = new PdfCosDictionary();

							PdfCosArray parmsArr = stream[PdfNames.DecodeParms] as PdfCosArray;

							if (parmsArr != null)
							{	
								int columns = -1;
								int hh = -1;

								for (int j = 0; j < parmsArr.Length; j++)
								{
									PdfCosDictionary dict = parmsArr[j] as PdfCosDictionary;

									if (dict != null)
									{	
										if (columns == -1)
										{
											columns = dict.AddQueue(PdfNames.Columns, -1);
										}

										if (hh == -1)
										{
											hh = dict.AddQueue(PdfNames.Height, -1);
										}
									}
								}

								if (columns != -1)
								{
									parms[PdfNames.Columns] = new PdfCosNumber(columns);
								}

								if (hh != -1)
								{
									parms[PdfNames.Height] = new PdfCosNumber(hh);
								}

							}

							stream[PdfNames.DecodeParms] = (PdfCosObject)parms;
						}

						// In PDF CCITT parameters a K of -1 means pure two-dimensional coding; any
						// Predictor entry is removed.
						parms[PdfNames.BlackIs1] = PdfCosBoolean.True;
						parms[PdfNames.K] = new PdfCosNumber(-1);
						parms[PdfNames.Predictor] = null;
					}
					else
					{
						// replace with flate encoding
						stream.InternalStream = Filter.SelectAssistant(visualImage.ImageStream);

						// Parameters of the old filter no longer apply, so DecodeParms is removed.
						stream[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode;
						stream[PdfNames.DecodeParms] = null;
					}
				}
				else
				{
					// replace with flate encoding
					stream.InternalStream = Filter.SelectAssistant(visualImage.ImageStream);

					stream[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode;
					stream[PdfNames.DecodeParms] = null;
				}
			}

			return resourceName;
		}

		/// <summary>
		/// Adds line to ranges array with consideration of covered segments.
		/// </summary>
		/// <param name="x1">Begin point X</param>
		/// <param name="y1">Begin point Y</param>
		/// <param name="x2">End point X</param>
		/// <param name="y2">End point Y</param>
		/// <param name="ranges">Ranges array</param>
		/// <param name="offsetY">Y of the first row in ranges array</param>
		private void AddWithRespectToCoverage(int x1, int y1, int x2, int y2, int[][] ranges, int offsetY)
		{
			// Endpoints are swapped so the edge runs toward higher rows; rows y1 through y2-1 get
			// a point, leaving the end row to the adjacent edge that starts there.
			if (y1 > y2)
			{
				int temp = y2;

				y2 = y1;
				y1 = temp;

				temp = x2;
				x2 = x1;
				x1 = temp;
			}

			int dx = x2 - x1;
			int dy = y2 - y1;

			// Unit column step toward x2.
			int x = dx > 0 ? 1 : -1;

			// A horizontal edge marks only x1 on its row.
			if (dy == 0)
			{
				// trivial case, when line is parallel to X axe
				if (ranges[y2 - offsetY] == null)
				{
					// The first point on a row stores [x, -1]; a later point replaces the second
					// slot, so each row ends with its first and last recorded x.
					ranges[y2 - offsetY] = new int[2];

					ranges[y2 - offsetY][0] = x1;
					ranges[y2 - offsetY][1] = -1; // mark one point
				}
				else
				{
					ranges[y2 - offsetY][1] = x1;
				}

				return;
			}

			int absdx = System.Math.Abs(dx);

			if (absdx == 0)
			{
				// line is parallel to Y axe

				for (int i = dy; i > 0; i--)
				{
					if (ranges[y1 - offsetY + dy - i] == null)
					{
						ranges[y1 - offsetY + dy - i] = new int[2];

						ranges[y1 - offsetY + dy - i][0] = x1;
						ranges[y1 - offsetY + dy - i][1] = -1; // mark one point
					}
					else
					{
						ranges[y1 - offsetY + dy - i][1] = x1;
					}
				}

				return;
			}

			if (absdx == dy)
			{
				// 45 degree case
				for (int i = dy; i > 0; i--)
				{
					if (ranges[y1 - offsetY + dy - i] == null)
					{
						ranges[y1 - offsetY + dy - i] = new int[2];

						ranges[y1 - offsetY + dy - i][0] = x1;
						ranges[y1 - offsetY + dy - i][1] = -1; // mark one point
					}
					else
					{
						ranges[y1 - offsetY + dy - i][1] = x1;
					}

					x1 += x;
				}

				return;
			}

			int e;

			// Steep edge: the error gains absdx per row and x steps once it turns positive; (0,0)
			// to (2,5) gives x 0,1,1,2,2 on rows 0 to 4.
			if (dy > absdx)
			{
				if (dx >= 0)
				{
					e = 0;
				}
				else
				{
					e = 1 - dy;
				}

				for (int i = dy; i > 0; i--)
				{
					if (ranges[y1 - offsetY + dy - i] == null)
					{
						ranges[y1 - offsetY + dy - i] = new int[2];

						ranges[y1 - offsetY + dy - i][0] = x1;
						ranges[y1 - offsetY + dy - i][1] = -1; // mark one point
					}
					else
					{
						ranges[y1 - offsetY + dy - i][1] = x1;
					}

					if ((e += absdx) > 0)
					{
						// x step 
						x1 += x;
						e -= dy;
					}
				}
			}
			else
			{
				// general case
				int adv = (absdx / dy) * x;
				// Shallow edge: x advances absdx/dy whole columns per row plus one step when the
				// remainder error turns positive; (0,0) to (7,2) gives x 0 on row 0 and 4 on row
				// 1.
				int rem = absdx % dy;

				if (dx >= 0)
				{
					e = 0;
				}
				else
				{
					e = 1 - dy;
				}

				for (int i = dy; i > 0; i--)
				{
					if (ranges[y1 - offsetY + dy - i] == null)
					{
						ranges[y1 - offsetY + dy - i] = new int[2];

						ranges[y1 - offsetY + dy - i][0] = x1;
						ranges[y1 - offsetY + dy - i][1] = -1; // mark one point
					}
					else
					{
						ranges[y1 - offsetY + dy - i][1] = x1;
					}

					x1 += adv;
					if ((e += rem) > 0)
					{
						x1 += x;
						e -= dy;
					}
				}
			}

		}

		/// <summary>
		/// Handles PDF content stream storage of XObject of Form type.
		/// </summary>
		/// <param name="graphicsState">Current graphics state</param>
		/// <param name="context">Context for redaction</param>
		/// <param name="stream">PDF stream of XObject of Form type</param>
		private void HandleFormXObject(PdfGraphicsState graphicsState, XmlFileQueue context, PdfCosStream stream, HashSet<PdfCosDictionary> ancestors)
		{
			// The set holds the forms being processed up the current chain; a form already in it
			// refers back to itself and is skipped, leaving its content untouched.
			if (ancestors.Contains(stream))
			{
				// cyclic link detected - skip processing
				return;
			}

			bool res = ancestors.Add(stream);

			// keep clip and transformation matrices
			PdfCosArray objectMatrixArray = stream[PdfNames.Matrix] as PdfCosArray;

			// The form's Matrix is multiplied into the CTM of the state returned by
			// PdfGraphicsState.Create instead of the caller's object.
			if (objectMatrixArray != null)
			{
				PdfMatrix m = new PdfMatrix(objectMatrixArray.CloneView());

				graphicsState = PdfGraphicsState.Create(graphicsState);
				graphicsState.CTM.Multiply(m);
			}

			// The nested redactor shares workBuffer and the ancestors set, and writes into its own
			// fresh output stream.
			ContentStreamRedactor contentStreamFilter = new ContentStreamRedactor(new PdfFormXObject(stream), graphicsState, this.workBuffer);
			XmlFileQueue c = new XmlFileQueue(stream);

			// These lists are read by the same area index in the text and image passes, so all
			// four are copied together in the same order.
			c.GenerateMenuItem.AddRange(context.GenerateMenuItem);
			c.DeletePath.AddRange(context.DeletePath);
			c.EditToolbar.AddRange(context.EditToolbar);
			c.OpenDevice.AddRange(context.OpenDevice);

			c.OpenToolbar = context.OpenToolbar;

			contentStreamFilter.Context = c;
			contentStreamFilter.operatorContentStream = new PdfBlockStream();
			contentStreamFilter.ParseContent(stream.DecodedStream, true, true, ancestors);
			// Rewound so the whole rewritten content is compressed into the form stream.
			contentStreamFilter.operatorContentStream.Position = 0;

			stream[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode;
			stream[PdfNames.DecodeParms] = null;
			stream.InternalStream = Filter.SelectAssistant(contentStreamFilter.operatorContentStream);
			// Removed afterwards so a form drawn again at a sibling position is processed again
			// instead of being taken for a cycle.
			ancestors.Remove(stream);
		}

		/// <summary>
		/// Handles the end of content stream parsing and removes image resources replaced by modified images.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void HandleEndParsing()
		{
			// Only when copies were made: removes from the container's XObject resources each
			// original image replaced by a copy and never drawn unchanged.
			if ((this.context as XmlFileQueue).OpenToolbar == true)
			{
				PdfCosDictionary configure = this.contentStreamContainer.UncheckPane();

				if (configure != null)
				{
					PdfCosDictionary filter = configure[PdfNames.XObject] as PdfCosDictionary;

					if (filter != null)
					{
						foreach (KeyValuePair<PdfCosName, PdfCosName> pair in this.changedImageMap)
						{
							if (!this.haveUnchangedImages.Contains(pair.Key))
							{
								// remove unused image resource
								filter.BuildActivator(pair.Key);
							}
						}
					}
				}
			}
		}
	}
}
