/*
 * Rewrites a PDF content stream while applying redaction areas, writing the result into the
 * parentLine stream. HandleOperator dispatches each operator: most are copied byte for byte from
 * the source. Text arrays go through DisposeProcess, and single strings through BuildPage, into
 * SaveServer, which drops glyphs that fall inside text areas. Image XObjects go to ListConnection,
 * which paints the covered pixels and uses DeleteTreeNode to rasterize polygon edges. Nested
 * content streams go to LoadXmlFile, which runs a child TextFileQueue over them. The areas come
 * from the BitmapResolver context as four index-aligned lists, and formChain holds the nested
 * streams already open on the current path.
 */
namespace MivaFen.Xamarin.Mac
{
	using MivaFen.Content;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Filters;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Operators;
	using MivaFen.Graphics.Text;
	using MivaFen.Imaging;
	using MivaFen.Redaction;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	internal class TextFileQueue : FileQueue
	{
		/// <summary>
		/// Records the last operator HandleOperator processed.
		/// </summary>
		private PdfContentStreamOperatorType outputMap;
		/// <summary>
		/// Reusable 16 KB buffer for copying operator bytes from the source stream into parentLine
		/// in chunks.
		/// </summary>
		private byte[] optionsToken;
		/// <summary>
		/// Output stream that receives the rewritten content; every write in this class targets it.
		/// </summary>
		private PdfBlockStream parentLine;
		/// <summary>
		/// Streams already being processed on the current nesting path; LoadXmlFile checks it so a
		/// stream that reaches itself is not parsed again.
		/// </summary>
		private HashSet<PdfCosStream> formChain = new HashSet<PdfCosStream>();

		[SuppressMessageAttribute("Microsoft.Security", "CA2106:SecureAsserts")]
		internal TextFileQueue(PdfContentStreamContainer versionEnabled, byte[] colorEnabled)
			: base(colorEnabled)
		{
			this.CleanMenuItem(versionEnabled);
			this.parentLine = new PdfBlockStream();
			this.optionsToken = new byte[16384];
		}

		[SuppressMessageAttribute("Microsoft.Security", "CA2106:SecureAsserts")]
		internal TextFileQueue(PdfContentStreamContainer versionEnabled, PdfGraphicsState colorEnabled, byte[] firstMessage)
			: base(versionEnabled, colorEnabled, -1, firstMessage)
		{
			this.parentLine = new PdfBlockStream();
			this.optionsToken = new byte[16384];
		}

		/// <summary>
		/// LoadXmlFile swaps in a fresh stream for a child queue and reads it back after parsing.
		/// </summary>
		internal PdfBlockStream ResolveServer
		{
			get
			{
				return this.parentLine;
			}
			set
			{
				this.parentLine = value;
			}
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Byte length of the operator as parsed, taken before any branch changes
			// operatorEndIndex.
			long a = this.operatorEndIndex - this.operatorStartIndex;
			if (op == PdfContentStreamOperatorType.ShowText
				|| op == PdfContentStreamOperatorType.ShowText3
				|| op == PdfContentStreamOperatorType.ShowText4)
			{
				base.HandleOperator(op, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				// Text arrays are rebuilt by DisposeProcess instead of being copied.
				this.DisposeProcess(this.graphicsState.Peek(), this.context as DirectoryLoader, objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// Resolves the operand name in the XObject category of the context's DetachStream
				// dictionary; nothing is written if it does not resolve to a stream.
				PdfCosDictionary k = (this.context as DirectoryLoader).DetachStream;
				PdfCosName b = objectOperands[0] as PdfCosName;
				PdfCosStream c = PdfContentStreamContainer.AttachNetwork(k, PdfNames.XObject, b) as PdfCosStream;
				if (c != null)
				{
					// The value read from the stream selects between pixel redaction
					// (ListConnection) and nested content rewriting (LoadXmlFile). For any other
					// value no bytes are written for this operator.
					string d = c.RegisterCommand(AspectManager.CleanContext(439), "");
					if (d == AspectManager.CleanContext(12840))
					{
						this.ListConnection(this.graphicsState.Peek(), this.context as BitmapResolver, c);
						// After the stream has been edited, the invocation is written again as the
						// operand name followed by a constant token.
						FileFactory.CleanContext(this.parentLine, b.Value + AspectManager.CleanContext(24556));
					}
					else if (d == AspectManager.CleanContext(14555))
					{
						this.LoadXmlFile(this.graphicsState.Peek(), this.context as BitmapResolver, c);
						FileFactory.CleanContext(this.parentLine, b.Value + AspectManager.CleanContext(24556));
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				base.HandleOperator(op, doubleOperands, objectOperands);
				// The base call has consumed the inline image data, so the current read position
				// marks the real end. The whole span from operator start through the image data is
				// then copied.
				this.operatorEndIndex = this.parentCancel.LoadPlugin.Position;
				this.parentCancel.LoadPlugin.Position = this.operatorStartIndex;
				a = this.operatorEndIndex - this.operatorStartIndex;
				// Chunked copy: for example 40000 bytes go out as 16384, 16384 and 7232. Each step
				// subtracts the count Read actually returned.
				while (a > 0L)
				{
					int e = (int)Math.Min(a, (long)this.optionsToken.Length);
					e = this.parentCancel.LoadPlugin.Read(this.optionsToken, 0, e);
					this.parentLine.Write(this.optionsToken, 0, e);
					a -= e;
				}
			}
			else
			{
				base.HandleOperator(op, doubleOperands, objectOperands);
				// Rewinding to the operator start and copying exactly `a` bytes reproduces the
				// original operator text unchanged in the output.
				this.parentCancel.LoadPlugin.Position = this.operatorStartIndex;
				while (a > 0L)
				{
					int f = (int)Math.Min(a, (long)this.optionsToken.Length);
					f = this.parentCancel.LoadPlugin.Read(this.optionsToken, 0, f);
					this.parentLine.Write(this.optionsToken, 0, f);
					a -= f;
				}
			}

			this.outputMap = op;
		}

		protected internal override void BuildPage(PdfGraphicsState versionEnabled, DirectoryLoader colorEnabled, PdfCosString firstMessage, PdfContentStreamOperatorType pathMap, int rootValues)
		{
			// A single string is wrapped in an array so it can share SaveServer and the array
			// serialization with DisposeProcess.
			PdfCosArray a = new PdfCosArray(new PdfCosObject[] { firstMessage });
			// SaveServer returns its input array when the font or its metrics are unknown, so the
			// string is then written back unfiltered.
			PdfCosArray b = this.SaveServer(versionEnabled, colorEnabled, a);
			if (b != null)
			{
				if (pathMap == PdfContentStreamOperatorType.ShowText4)
				{
					// ShowText4 first writes the current word and character spacing, each followed
					// by its own operator token, then the token shared with ShowText3, all before
					// the rewritten array.
					FileFactory.AttachForm(this.parentLine, new double[] { versionEnabled.WordSpacing });
					FileFactory.CleanContext(this.parentLine, AspectManager.CleanContext(25307));
					FileFactory.AttachForm(this.parentLine, new double[] { versionEnabled.CharacterSpacing });
					FileFactory.CleanContext(this.parentLine, AspectManager.CleanContext(25316));
					FileFactory.CleanContext(this.parentLine, AspectManager.CleanContext(25298));
				}
				else if (pathMap == PdfContentStreamOperatorType.ShowText3)
				{
					FileFactory.CleanContext(this.parentLine, AspectManager.CleanContext(25298));
				}

				// Serializes the filtered array into parentLine, then closes it with the same
				// token DisposeProcess uses.
				ActivityProvider c = new ActivityProvider(0, this.parentLine, new DockingPaneAttribute(), false);
				b.NavigateTreeNode(c, 0L);
				FileFactory.CleanContext(this.parentLine, AspectManager.CleanContext(25325));
			}
			else
			{
				// Fallback: copies the operator's original bytes unchanged.
				this.parentCancel.LoadPlugin.Position = this.operatorStartIndex;
				long d = this.operatorEndIndex - this.operatorStartIndex;
				while (d > 0L)
				{
					int e = (int)Math.Min(d, (long)this.optionsToken.Length);
					e = this.parentCancel.LoadPlugin.Read(this.optionsToken, 0, e);
					this.parentLine.Write(this.optionsToken, 0, e);
					d -= e;
				}
			}
		}

		private void DisposeProcess(PdfGraphicsState versionEnabled, DirectoryLoader colorEnabled, PdfCosArray firstMessage)
		{
			// Writes an opening token, the filtered array, then the closing token.
			FileFactory.CleanContext(this.parentLine, AspectManager.CleanContext(24826));
			PdfCosArray a = this.SaveServer(versionEnabled, colorEnabled, firstMessage);
			ActivityProvider b = new ActivityProvider(0, this.parentLine, new DockingPaneAttribute(), false);
			a.NavigateTreeNode(b, 0L);
			FileFactory.CleanContext(this.parentLine, AspectManager.CleanContext(25325));
		}

		/// <summary>
		/// Returns a copy of the text array with redacted glyphs replaced by negative spacing
		/// numbers. The input array is returned unchanged if the font dictionary is null or has no
		/// entry in ShowMethod or ExitDirectory.
		/// </summary>
		private PdfCosArray SaveServer(PdfGraphicsState versionEnabled, DirectoryLoader colorEnabled, PdfCosArray firstMessage)
		{
			PdfCosArray a = firstMessage;
			List<int> b = new List<int>();
			BitmapResolver c = colorEnabled as BitmapResolver;
			if (versionEnabled.FontDictionary != null)
			{
				if (colorEnabled.ShowMethod.ContainsKey(versionEnabled.FontDictionary))
				{
					DockingPaneService d = colorEnabled.ShowMethod[versionEnabled.FontDictionary];
					List<PdfTextGlyph> e = new List<PdfTextGlyph>();
					double f = 0;
					double g = 0;
					int h = 0;
					// b holds pairs per string: glyph count, then running total. The leading (0,0)
					// pair means string r's count sits at b[2*(r+1)].
					b.Add(0);
					b.Add(0);
					for (int k = 0; k < firstMessage.Length; k++)
					{
						PdfCosString l = firstMessage[k] as PdfCosString;
						if (l != null)
						{
							List<PdfTextGlyph> m = d.AttachForm(l.BinaryValue);
							for (int n = 0; n < m.Count; n++)
							{
								// Each glyph's first corner X is seeded with the sum of the
								// spacing numbers seen so far in the array.
								m[n].GlyphCorners[0].X = f;
							}

							g = 0;
							e.AddRange(m);
							h += m.Count;
							b.Add(m.Count);
							b.Add(h);
						}
						else
						{
							PdfCosNumber o = firstMessage[k] as PdfCosNumber;
							if (o != null)
							{
								f += o.Value;
								g += o.Value;
							}
						}
					}

					// The scale of CTM times Tm turns the font size into a device-space height for
					// the fragment.
					PdfMatrix bm = new PdfMatrix(versionEnabled.CTM);
					bm.Multiply(versionEnabled.Tm);
					PdfPoint i = bm.GetScaleFactor();
					PdfTextFragment j = new PdfTextFragment(this.contentStreamContainer);
					j.FontSize = versionEnabled.FontSize;
					j.Glyphs = new PdfTextGlyphCollection(e);
					if (colorEnabled.ExitDirectory.ContainsKey(versionEnabled.FontDictionary))
					{
						PdfFontMetrics p = colorEnabled.ExitDirectory[versionEnabled.FontDictionary];
						double q = p.SpaceWidth;
						// A zero space width, or the NoFillNoStrokeText mode, falls back to 128.
						if (q == 0 || versionEnabled.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
						{
							q = 128;
						}

						j.ShowMethod(versionEnabled.FontSize * i.Y, q);
						this.CloneDatabase(j, versionEnabled, p, q, null);
						// Glyphs flagged EditEditor are removed by walking backward, so each
						// removal leaves the not-yet-visited indices unchanged.
						for (int u = j.Glyphs.Count - 1; u >= 0; u--)
						{
							if (j.Glyphs[u].EditEditor)
							{
								j.Glyphs.CleanContext(u);
							}
						}

						int r = 0;
						List<List<int>> s = new List<List<int>>();
						// Builds, per string, (start, length) runs of glyphs that hit any text
						// area, relative to that string. For example, hits at 2, 3, 4 and 7 give
						// [2,3,7,1].
						for (int v = 2; v < b.Count; v += 2)
						{
							List<int> w = new List<int>();
							s.Add(w);
							for (int x = r; x < b[v] + r; x++)
							{
								for (int y = 0; y < c.SearchAspect.Count; y++)
								{
									if ((c.OrderBitmap[y] & PdfContentRedactType.Text) != 0)
									{
										// BuildToolbar picks which of two ActivatorSettings tests
										// is applied to the glyph corners.
										bool cs = (c.BuildToolbar[y] && ActivatorSettings.ListTreeNode(c.SearchAspect[y], e[x].GlyphCorners))
											|| (!c.BuildToolbar[y] && ActivatorSettings.LoadPlugin(c.SearchAspect[y], e[x].GlyphCorners));
										if (cs)
										{
											if (w.Count == 0)
											{
												w.Add(x - r);
												w.Add(1);
												// The break stops at the first matching area, so
												// each glyph joins a run at most once.
												break;
											}
											else
											{
												int z = w.Count;
												if (w[z - 2] + w[z - 1] == x - r)
												{
													w[z - 1] = w[z - 1] + 1;
													break;
												}
												else
												{
													w.Add(x - r);
													w.Add(1);
													break;
												}
											}
										}
									}
								}
							}

							r += b[v];
						}

						// Rebuilds the array: numbers are copied as they are, and entries that are
						// neither numbers nor strings are not carried over.
						a = new PdfCosArray();
						r = 0;
						int t = 0;
						for (int aa = 0; aa < firstMessage.Length; aa++)
						{
							if (firstMessage[aa].Type == PdfCosObjectType.Number)
							{
								a.Add(firstMessage[aa]);
							}
							else if (firstMessage[aa].Type == PdfCosObjectType.String)
							{
								List<int> ab = s[r];
								if (ab.Count > 0)
								{
									PdfCosString ac = null;
									List<byte> ad = new List<byte>();
									double ae = 0;
									int af = 0;
									for (int ag = 0; ag < ab.Count; ag += 2)
									{
										int ah = ab[ag];
										int ai = ab[ag + 1];
										ad.Clear();
										// Bytes of the kept glyphs between the previous run and
										// this one become a new string. t offsets indices into e
										// by the glyph counts of earlier strings.
										for (int aj = af + t; aj < ah + t; aj++)
										{
											// A glyph's code is written big-endian in AddFunction
											// bytes; for example AddFunction 2 and code 0x1234
											// give 0x12, then 0x34.
											int ak = (e[aj].AddFunction - 1) * 8;
											for (int al = 0; al < e[aj].AddFunction; al++)
											{
												ad.Add((byte)((e[aj].CleanEditor >> ak) & 0xFF));
												ak -= 8;
											}
										}

										if (ad.Count > 0)
										{
											ac = new PdfCosString();
											ac.BinaryValue = ad.ToArray();
											a.Add(ac);
										}

										ae = 0;
										for (int am = ah + t; am < ah + ai + t; am++)
										{
											ae += e[am].Width;
										}

										if (ae > 0)
										{
											// The run's total width becomes a negative spacing
											// number, scaled by 1000 over the transformed font
											// size. For example, width 12 at size 10 gives -1200.
											PdfCosNumber an = new PdfCosNumber((-ae * 1000) / Math.Abs(j.TransformedFontSize));
											a.Add(an);
										}

										af = ah + ai;
									}

									ae = 0;
									ad.Clear();
									// Kept glyphs after the last run, up to the end of this
									// string's glyph count.
									for (int ao = af + t; ao < b[2 * (r + 1)] + t; ao++)
									{
										int ap = (e[ao].AddFunction - 1) * 8;
										for (int aq = 0; aq < e[ao].AddFunction; aq++)
										{
											ad.Add((byte)((e[ao].CleanEditor >> ap) & 0xFF));
											ap -= 8;
										}
									}

									if (ad.Count > 0)
									{
										ac = new PdfCosString();
										ac.BinaryValue = ad.ToArray();
										a.Add(ac);
									}
								}
								else
								{
									a.Add(firstMessage[aa]);
								}

								t += b[2 * (r + 1)];
								r++;
							}
						}
					}
				}
			}

			return a;
		}

		/// <summary>
		/// Paints the parts of an image stream covered by image areas, then re-encodes the stream.
		/// The image is decoded once, on the first hit, and every later area is applied to the same
		/// decoded image.
		/// </summary>
		private void ListConnection(PdfGraphicsState versionEnabled, BitmapResolver colorEnabled, PdfCosStream firstMessage)
		{
			// The image occupies the unit square in its own space; its four corners are mapped to
			// page space with the CTM.
			PdfPoint[] a = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
			versionEnabled.CTM.TransformPoints(a);
			PdfVisualImage b = null;
			for (int c = 0; c < colorEnabled.SearchAspect.Count; c++)
			{
				if ((colorEnabled.OrderBitmap[c] & PdfContentRedactType.Image) != 0)
				{
					// ListTreeNode yields the covered region as points, which are mapped back to
					// unit-square coordinates by the inverse CTM.
					PdfPoint[] d = colorEnabled.SearchAspect[c].ListTreeNode(a);
					if (d != null && d.Length != 0)
					{
						versionEnabled.CTM.InverseTransformPoints(d);
						if (b == null)
						{
							b = PdfImageDecoder.InsertComponent(firstMessage);
						}

						b.DetachBuilder(colorEnabled.DisposeAspect[c]);
						// Bounding-box bounds start inverted (min at the far edge, max at 0) so
						// the first point sets them.
						int e = b.Height - 1;
						int f = 0;
						int g = b.Width - 1;
						int h = 0;
						for (int j = 0; j < d.Length; j++)
						{
							// Converts unit-square coordinates to pixel coordinates with rounding
							// and clamping, flipping Y. With width 101, X 0.25 gives 25.5, which
							// truncates to pixel 25.
							d[j].X = (int)((d[j].X * (b.Width - 1)) + .5);
							d[j].X = d[j].X < 0 ? 0 : d[j].X > b.Width - 1 ? b.Width - 1 : d[j].X;
							d[j].Y = (int)(((1 - d[j].Y) * (b.Height - 1)) + .5);
							d[j].Y = d[j].Y < 0 ? 0 : d[j].Y > b.Height - 1 ? b.Height - 1 : d[j].Y;
							if (d[j].X < g)
							{
								g = (int)d[j].X;
							}

							if (d[j].X > h)
							{
								h = (int)d[j].X;
							}

							if (d[j].Y < e)
							{
								e = (int)d[j].Y;
							}

							if (d[j].Y > f)
							{
								f = (int)d[j].Y;
							}
						}

						// Four points whose opposite diagonals have equal X and Y extents take the
						// rectangle path. A box covering every pixel uses SelectOptions; any other
						// box uses BatchBuildAssembly.
						if (d.Length == 4 && Math.Abs(d[0].X - d[2].X) == Math.Abs(d[1].X - d[3].X) && Math.Abs(d[0].Y - d[2].Y) == Math.Abs(d[1].Y - d[3].Y))
						{
							if (g == 0 && h == b.Width - 1 && e == 0 && f == b.Height - 1)
							{
								b.SelectOptions();
							}
							else
							{
								b.BatchBuildAssembly(g, e, h, f);
							}
						}
						else
						{
							// Other shapes are scan-converted: one entry per row from e to f,
							// filled edge by edge, including the closing edge from the last point
							// back to the first.
							int[][] i = new int[f - e + 1][];
							for (int k = 0; k < d.Length - 1; k++)
							{
								this.DeleteTreeNode((int)d[k].X, (int)d[k].Y, (int)d[k + 1].X, (int)d[k + 1].Y, i, e);
							}

							this.DeleteTreeNode((int)d[d.Length - 1].X, (int)d[d.Length - 1].Y, (int)d[0].X, (int)d[0].Y, i, e);
							for (int l = 0; l < i.Length; l++)
							{
								if (i[l] != null)
								{
									b.IncreaseTreeNode(i[l][0], i[l][1], l + e);
								}
							}
						}
					}
				}
			}

			if (b != null)
			{
				// Image masks and one-bit, single-component images are bilevel. Mask bytes in the
				// first strip are inverted before encoding.
				if (b.IsImageMask || b.BitsPerComponent * b.ColorSpace.ColorComponentCount == 1)
				{
					if (b.IsImageMask)
					{
						byte[] n = (b.ImageStream as PdfImageStream).Strips[0];
						for (int o = 0; o < n.Length; o++)
						{
							n[o] = (byte)~n[o];
						}
					}

					string m = firstMessage.RegisterCommand(AspectManager.CleanContext(25332), "");
					// When the looked-up string contains either of two markers, the bilevel data
					// is CCITT-encoded with BlackIs1 set and Predictor removed. Otherwise it is
					// Flate-compressed and DecodeParms is cleared.
					if (m.IndexOf(AspectManager.CleanContext(25347)) != -1 || m.IndexOf(AspectManager.CleanContext(25358)) != -1)
					{
						CcittEncoder p = new CcittEncoder(b.Width, b.Height, b.ImageStream, true);
						firstMessage.InternalStream = p.Encode();
						firstMessage[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
						PdfCosDictionary q = firstMessage[PdfNames.DecodeParms] as PdfCosDictionary;
						if (q == null)
						{
							q = new PdfCosDictionary();
							firstMessage[PdfNames.DecodeParms] = q;
						}

						q[PdfNames.BlackIs1] = PdfCosBoolean.True;
						q[PdfNames.Predictor] = null;
					}
					else
					{
						firstMessage.InternalStream = Filter.GenerateDisk(b.ImageStream);
						firstMessage[PdfNames.Filter] = PdfNames.FlateDecode;
						firstMessage[PdfNames.DecodeParms] = null;
					}
				}
				else
				{
					firstMessage.InternalStream = Filter.GenerateDisk(b.ImageStream);
					firstMessage[PdfNames.Filter] = PdfNames.FlateDecode;
					firstMessage[PdfNames.DecodeParms] = null;
				}
			}
		}

		/// <summary>
		/// Rasterizes one polygon edge into the row table, indexed by row minus propStoreCache. The
		/// first X hit in a row goes to slot 0 with slot 1 set to -1; later hits overwrite slot 1.
		/// </summary>
		private void DeleteTreeNode(int versionEnabled, int colorEnabled, int firstMessage, int pathMap, int[][] rootValues, int propStoreCache)
		{
			// Endpoints are swapped so the edge runs downward, from row colorEnabled to row
			// pathMap.
			if (colorEnabled > pathMap)
			{
				int i = colorEnabled;
				colorEnabled = pathMap;
				pathMap = i;
				int j = versionEnabled;
				versionEnabled = firstMessage;
				firstMessage = j;
			}

			int a = firstMessage - versionEnabled;
			int d = a > 0 ? 1 : -1;
			int b = pathMap - colorEnabled;
			// A horizontal edge records only its starting X, at row pathMap.
			if (b <= 0)
			{
				// point
				if (rootValues[pathMap - propStoreCache] == null)
				{
					rootValues[pathMap - propStoreCache] = new int[2];
					rootValues[pathMap - propStoreCache][0] = versionEnabled;
					rootValues[pathMap - propStoreCache][1] = -1;
				}
				else
				{
					rootValues[pathMap - propStoreCache][1] = versionEnabled;
				}
			}
			else
			{
				int c = Math.Abs(a);
				int e;
				int f;
				if (c == 0)
				{
					// vertical line
					f = b;
					// Rows are filled from colorEnabled up to pathMap - 1; the end row is
					// excluded, so a vertex shared by two edges is not recorded twice.
					while (f > 0)
					{
						if (rootValues[colorEnabled - propStoreCache + (b - f)] == null)
						{
							rootValues[colorEnabled - propStoreCache + (b - f)] = new int[2];
							rootValues[colorEnabled - propStoreCache + (b - f)][0] = versionEnabled;
							rootValues[colorEnabled - propStoreCache + (b - f)][1] = -1;
						}
						else
						{
							rootValues[colorEnabled - propStoreCache + (b - f)][1] = versionEnabled;
						}

						f--;
					}
				}
				else if (c == b)
				{
					// 45 degree top down
					f = b;
					while (f > 0)
					{
						if (rootValues[colorEnabled - propStoreCache + (b - f)] == null)
						{
							rootValues[colorEnabled - propStoreCache + (b - f)] = new int[2];
							rootValues[colorEnabled - propStoreCache + (b - f)][0] = versionEnabled;
							rootValues[colorEnabled - propStoreCache + (b - f)][1] = -1;
						}
						else
						{
							rootValues[colorEnabled - propStoreCache + (b - f)][1] = versionEnabled;
						}

						f--;
						versionEnabled += d;
					}
				}
				else if (b > c)
				{
					// Steep edge: error term stepping. Starting at -b+1 for leftward edges changes
					// where the X steps fall. With dx=2 and dy=5, the rows get x0, x0+1, x0+1,
					// x0+2, x0+2.
					if (a >= 0)
					{
						e = 0;
					}
					else
					{
						e = -b + 1;
					}

					f = b;
					while (f > 0)
					{
						if (rootValues[colorEnabled - propStoreCache + (b - f)] == null)
						{
							rootValues[colorEnabled - propStoreCache + (b - f)] = new int[2];
							rootValues[colorEnabled - propStoreCache + (b - f)][0] = versionEnabled;
							rootValues[colorEnabled - propStoreCache + (b - f)][1] = -1;
						}
						else
						{
							rootValues[colorEnabled - propStoreCache + (b - f)][1] = versionEnabled;
						}

						f--;
						if ((e = e + c) > 0)
						{
							versionEnabled += d;
							e -= b;
						}
					}
				}
				else if (b <= c)
				{
					int g;
					// Shallow edge: X advances by the whole part of dx/dy each row, plus one more
					// when the remainder accumulates past zero. With dx=7 and dy=3, the rows get
					// x0, x0+3, x0+5.
					int h = (c / b) * d;
					g = c % b;
					if (a >= 0)
					{
						e = 0;
					}
					else
					{
						e = -b + 1;
					}

					f = b;
					while (f > 0)
					{
						if (rootValues[colorEnabled - propStoreCache + (b - f)] == null)
						{
							rootValues[colorEnabled - propStoreCache + (b - f)] = new int[2];
							rootValues[colorEnabled - propStoreCache + (b - f)][0] = versionEnabled;
							rootValues[colorEnabled - propStoreCache + (b - f)][1] = -1;
						}
						else
						{
							rootValues[colorEnabled - propStoreCache + (b - f)][1] = versionEnabled;
						}

						f--;
						versionEnabled += h;
						if ((e = e + g) > 0)
						{
							versionEnabled += d;
							e -= b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Rewrites a nested content stream with a child queue and replaces the stream's data with
		/// the result.
		/// </summary>
		private void LoadXmlFile(PdfGraphicsState versionEnabled, BitmapResolver colorEnabled, PdfCosStream firstMessage)
		{
			if (this.formChain.Contains(firstMessage))
			{
				return;
			}

			PdfCosArray a = firstMessage[PdfNames.Matrix] as PdfCosArray;
			if (a != null)
			{
				PdfMatrix d = new PdfMatrix(a.DetachProject());
				// The form matrix is applied to the state returned by PdfGraphicsState.Create, not
				// directly to the caller's state object.
				versionEnabled = PdfGraphicsState.Create(versionEnabled);
				versionEnabled.CTM.Multiply(d);
			}

			TextFileQueue b = new TextFileQueue(new PdfFormXObject(firstMessage), versionEnabled, this.workBuffer);
			// The child gets its own copy of the chain plus this stream, so sibling uses of the
			// same stream are still processed.
			b.formChain = new HashSet<PdfCosStream>(this.formChain);
			b.formChain.Add(firstMessage);
			BitmapResolver c = new BitmapResolver(firstMessage);
			// The four area lists are copied in the same order so their indices stay aligned.
			c.SearchAspect.AddRange(colorEnabled.SearchAspect);
			c.DisposeAspect.AddRange(colorEnabled.DisposeAspect);
			c.OrderBitmap.AddRange(colorEnabled.OrderBitmap);
			c.BuildToolbar.AddRange(colorEnabled.BuildToolbar);
			b.Context = c;
			b.ResolveServer = new PdfBlockStream();
			b.ParseContent(firstMessage.DecodedStream, true, true);
			// The output is rewound before compression so the whole rewritten content is read.
			b.ResolveServer.Position = 0;

			firstMessage[PdfNames.Filter] = PdfNames.FlateDecode;
			// Old decode parameters are dropped because the data is now plain Flate.
			firstMessage[PdfNames.DecodeParms] = null;
			firstMessage.InternalStream = Filter.GenerateDisk(b.ResolveServer);
		}
	}
}
