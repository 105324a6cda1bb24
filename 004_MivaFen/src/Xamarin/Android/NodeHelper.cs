/*
 * Rewrites a content stream operator by operator into the lastNode output, removing what falls
 * inside the redaction areas held by a DeploymentOptions context. Most operators are copied as
 * their original bytes, reread from the source stream between operatorStartIndex and
 * operatorEndIndex. Text arrays are rebuilt so that hit glyphs are dropped and their width is
 * replaced by a position adjustment. Image XObjects have the hit pixels edited and are then
 * re-encoded. Form XObjects are rewritten in place by a nested NodeHelper. When ClearMenuItem is
 * set, the names of replaced XObjects are tracked during parsing, and HandleEndParsing removes the
 * entries that are no longer drawn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using MivaFen.Graphics.Operators;
using MivaFen.Core.Cos;

using MivaFen.Core;
using MivaFen.Redaction;
using MivaFen.Core.Filters;

using MivaFen.Graphics.Text;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Callers must set the context to a DeploymentOptions (which is also a PageStream) before
	/// parsing, since the handlers below cast this.context to both types and dereference the
	/// result.
	/// </summary>
	internal class NodeHelper : ToolbarQueue
	{
		/// <summary>
		/// Reusable 16 KB buffer for the chunked byte copies from the source stream into lastNode.
		/// </summary>
		private byte[] propStoreInitialized;
		/// <summary>
		/// Maps each original XObject name to the name of the redacted copy drawn in its place;
		/// filled only when ClearMenuItem is set.
		/// </summary>
		private Dictionary<PdfCosName, PdfCosName> childManager;
		/// <summary>
		/// Names of XObjects that were drawn without any change, so HandleEndParsing must keep them
		/// even if they were replaced elsewhere.
		/// </summary>
		private HashSet<PdfCosName> keywordsPosition;
		/// <summary>
		/// Output stream that receives every rewritten or copied operator.
		/// </summary>
		private PdfBlockStream lastNode;

		#region NodeHelper

		/// <summary>
		/// Constructor for a top-level stream: it passes only the buffer to the base and hands the
		/// container to DeployOutline before creating the output stream and the tracking sets.
		/// </summary>
		internal NodeHelper(PdfContentStreamContainer m, byte[] s): base(s)
		{
			this.DeployOutline(m);

			this.lastNode = new PdfBlockStream();

			this.propStoreInitialized = new byte[16384];

            this.childManager = new Dictionary<PdfCosName, PdfCosName>();
            this.keywordsPosition = new HashSet<PdfCosName>();
		}

		/// <summary>
		/// Constructor used by GenerateEditor for nested form XObjects: the container, the
		/// inherited graphics state and -1 go to the base constructor, and DeployOutline is not
		/// called.
		/// </summary>
		internal NodeHelper(PdfContentStreamContainer m, PdfGraphicsState gstate, byte[] s): base(m, gstate, -1, s)
		{
            this.lastNode = new PdfBlockStream();

            this.propStoreInitialized = new byte[16384];

            this.childManager = new Dictionary<PdfCosName, PdfCosName>();
            this.keywordsPosition = new HashSet<PdfCosName>();
        }

		#endregion

		#region uncheckService

		/// <summary>
		/// Gives read and write access to the output stream; GenerateEditor assigns a fresh stream
		/// to the nested helper and reads the rewritten form back through this property.
		/// </summary>
		internal PdfBlockStream UnregisterIcon
		{
			get
			{
				return this.lastNode;
			}
			set
			{
				this.lastNode = value;
			}
		}

		#endregion

		#region FilterSource

		/// <summary>
		/// Dispatches each parsed operator: text operators are rebuilt, XObject draws are
		/// redirected to redacted data, inline images and all other operators are copied byte for
		/// byte after the base handler has seen them.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Byte length of the current operator in the source, taken before any branch changes
			// the indices.
			long len = this.operatorEndIndex - this.operatorStartIndex;

			// Single-string text operators go to the base handler, which is given the operator,
			// its operands and the ancestors.
			if ((op == PdfContentStreamOperatorType.ShowText) 
                || (op == PdfContentStreamOperatorType.ShowText3) 
                || (op == PdfContentStreamOperatorType.ShowText4))
            {
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				// ShowText2 carries its strings and numbers in one array operand, so that array is
				// filtered directly by SplitOptions.
				this.SplitOptions(this.graphicsState.Peek(), this.context as PageStream, objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// DisplayXObject looks up its name operand in the page's XObject resources; when
				// no stream is found, or the value read below matches neither branch, nothing is
				// written for this operator.
				PageStream ps = this.context as PageStream;

				PdfCosDictionary ag = ps.AddAspect;
				PdfCosName dn = objectOperands[0] as PdfCosName;

				// can be only a stream
				PdfCosStream f = PdfContentStreamContainer.ClosePackage(ag, PdfNames.XObject, dn) as PdfCosStream;

				if (f != null)
				{
					// The value read from the stream under this key selects between the
					// pixel-editing branch and the nested content-stream branch.
					string t = f.FreeAction(TemplateToken.ListMethod(439), "");
					if (t == TemplateToken.ListMethod(12840))
					{
						// get actual name
						PdfCosName n = this.SearchCondition(this.graphicsState.Peek(), this.context as DeploymentOptions, dn, f);

                        ProcessManager.ListMethod(this.lastNode, n.Value + TemplateToken.ListMethod(23996));

                        // Name tracking feeds HandleEndParsing: an unchanged name is kept, while a
                        // replaced name is mapped to its new name and becomes a candidate for
                        // removal.
                        if ((this.context as DeploymentOptions).ClearMenuItem)
						{
							// keep track of operator-ID for removing unused definitions
							if (n.Equals(dn))
							{
								bool IT_0 = this.keywordsPosition.Add(dn);
							}
							else
							{
								// When the same name is replaced several times, the last
								// replacement name wins; only the key matters for later removal.
								this.childManager[dn] = n;
							}
						}
					}
					else if (t == TemplateToken.ListMethod(14555))
					{
						// The second branch rewrites the stream's own content in place, so the
						// original resource name is written back unchanged.
						this.GenerateEditor(this.graphicsState.Peek(), this.context as DeploymentOptions, f, ancestors);

                        ProcessManager.ListMethod(this.lastNode, dn.Value + TemplateToken.ListMethod(23996));
                    }
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// special handling - image can provide dictionary and data in separate operation...
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

				// the image operations follows
				this.operatorEndIndex = this.reasonLength.FreeBitmap.Position;
				// The base handler has already read past the inline image data, so the current
				// position marks the true end; rewinding to the start copies the dictionary and
				// the data as one block.
				this.reasonLength.FreeBitmap.Position = this.operatorStartIndex;
				len = this.operatorEndIndex - this.operatorStartIndex;

				// Copies in chunks of at most 16384 bytes; a 40000-byte image is written as 16384
				// + 16384 + 7232 bytes.
				while (len > 0)
				{
					// read data until end of stream
					int read = (int)Math.Min(len, this.propStoreInitialized.Length);
					// Read may return fewer bytes than asked, so only the bytes actually read are
					// written and subtracted from len.
					read = this.reasonLength.FreeBitmap.Read(this.propStoreInitialized, 0, read);

					// write image operation data without change
                    this.lastNode.Write(this.propStoreInitialized, 0, read);

					len -= read;
				}
			}
			else
			{
				// filter unwanted operations
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

				// write data without change
				this.reasonLength.FreeBitmap.Position = this.operatorStartIndex;

				// Same chunked copy as for inline images, but over the operator's original byte
				// range.
				while (len > 0)
				{
					// read data until end of stream
					int read = (int)Math.Min(len, this.propStoreInitialized.Length);
					read = this.reasonLength.FreeBitmap.Read(this.propStoreInitialized, 0, read);

					// write operation data without change
					this.lastNode.Write(this.propStoreInitialized, 0, read);

					len -= read;
				}
			}
		}

		#endregion

		/// <summary>
		/// Writes a text show operation as a positioned text array with the redacted glyphs removed.
		/// </summary>
		protected internal override void SplitSelection(PdfGraphicsState graphicsState, PageStream parser, PdfCosString objectOperand0, PdfContentStreamOperatorType op, int currentGlyphCharactorCode)
		{
			// The single string is wrapped in an array so the array filtering of UncheckClient can
			// be reused for it.
			PdfCosArray operNew = new PdfCosArray(new PdfCosObject[] { objectOperand0 });

			PdfCosArray glyphsAndPositions = this.UncheckClient(graphicsState, parser, operNew);

			if (glyphsAndPositions != null)
			{
				// ShowText4 also sets word and character spacing, so both values from the graphics
				// state are written with their own tokens before the array; this keeps the spacing
				// once the operator becomes an array show.
				if (op == PdfContentStreamOperatorType.ShowText4)
				{
                    ProcessManager.UpdateWindow(this.lastNode, new double[] { graphicsState.WordSpacing });
					ProcessManager.ListMethod(this.lastNode, TemplateToken.ListMethod(24747));
                    ProcessManager.UpdateWindow(this.lastNode, new double[] { graphicsState.CharacterSpacing });
					ProcessManager.ListMethod(this.lastNode, TemplateToken.ListMethod(24756));
					ProcessManager.ListMethod(this.lastNode, TemplateToken.ListMethod(24738));
				}
				else if (op == PdfContentStreamOperatorType.ShowText3)
				{
					ProcessManager.ListMethod(this.lastNode, TemplateToken.ListMethod(24738));
				}

                // The filtered array is serialized into lastNode through a BuilderInfo writer, and
                // the closing token is written after it.
                BuilderInfo writer = new BuilderInfo(0, this.lastNode, new FileProvider(), false);
				glyphsAndPositions.PrintConfig(writer, 0);

				ProcessManager.ListMethod(this.lastNode, TemplateToken.ListMethod(24765));
			}
			else
			{
				// just write text operation from original definition
				long len = this.operatorEndIndex - this.operatorStartIndex;

				// write data without change
				this.reasonLength.FreeBitmap.Position = this.operatorStartIndex;

				// Fallback that copies the operator's original bytes in chunks, as in
				// HandleOperator.
				while (len > 0)
				{
					// read data until end of stream
					int read = (int)Math.Min(len, this.propStoreInitialized.Length);
					read = this.reasonLength.FreeBitmap.Read(this.propStoreInitialized, 0, read);

					// write operation data without change
					this.lastNode.Write(this.propStoreInitialized, 0, read);

					len -= read;
				}
			}
		}

		private void SplitOptions(PdfGraphicsState graphicsState, PageStream parser, PdfCosArray operands)
		{
            // Writes the opening token, serializes the filtered array, then writes the closing
            // token; the result of UncheckClient is used without a null check.
            ProcessManager.ListMethod(this.lastNode, TemplateToken.ListMethod(24266));

            PdfCosArray gnp = this.UncheckClient(graphicsState, parser, operands);
            BuilderInfo writer = new BuilderInfo(0, this.lastNode, new FileProvider(), false);
			gnp.PrintConfig(writer, 0);

			ProcessManager.ListMethod(this.lastNode, TemplateToken.ListMethod(24765));
		}

		/// <summary>
		/// Returns a text array without the glyphs that hit a text redaction, with each removed run
		/// replaced by a number of equal width. If the font has no entry in ShowMenu or
		/// EditNetwork, the original array is returned unchanged.
		/// </summary>
		private PdfCosArray UncheckClient(PdfGraphicsState graphicsState, PageStream parser, PdfCosArray operOld)
		{
			PdfCosArray operNew = operOld;

			// glyphsMarkers holds pairs: a leading 0,0, then for each string its glyph count and
			// the running total, for example strings of 3 and 2 glyphs give 0,0,3,3,2,5.
			List<int> glyphsMarkers = new List<int>();

			DeploymentOptions rc = parser as DeploymentOptions;

			if (graphicsState.FontDictionary != null)
			{
				if (parser.ShowMenu.ContainsKey(graphicsState.FontDictionary))
				{
					RegistryTable sf = parser.ShowMenu[graphicsState.FontDictionary];

                    List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
					double Tx = 0;
					double glyphTx = 0;
					int countGlyphs = 0;

					glyphsMarkers.Add(0);
					glyphsMarkers.Add(0);

					// Decodes every string into glyphs and sums the numbers into Tx; entries of
					// other types are ignored here.
					for (int i = 0; i < operOld.Length; i++)
					{
						PdfCosString cs = operOld[i] as PdfCosString;
						if (cs != null)
						{
                            List<PdfTextGlyph> tgs = sf.UpdateWindow(cs.BinaryValue);

							for (int p = 0; p < tgs.Count; p++)
							{
								// Each glyph of a string starts with its first corner's X at the
								// adjustment total so far; the layout step below works from this
								// value.
								tgs[p].GlyphCorners[0].X = Tx;
							}

							glyphTx = 0;

							glyphs.AddRange(tgs);

							countGlyphs += tgs.Count;

							glyphsMarkers.Add(tgs.Count);
							glyphsMarkers.Add(countGlyphs);
						}
						else
						{
							PdfCosNumber cn = operOld[i] as PdfCosNumber;
							if (cn != null)
							{
								Tx += cn.Value;
								                    
                                glyphTx += cn.Value;
							}
						}
					}

					// provide information over how glyphs are located over the whole page

                    PdfMatrix textCTM = new PdfMatrix(graphicsState.CTM);
                    // Text-to-page transform: the CTM combined with the text matrix; its Y scale
                    // turns the font size into a size on the page.
                    textCTM.Multiply(graphicsState.Tm);

                    PdfPoint sx = textCTM.GetScaleFactor();

                    PdfTextFragment tf = new PdfTextFragment(this.contentStreamContainer);
					tf.FontSize = graphicsState.FontSize;
					tf.Glyphs = new PdfTextGlyphCollection(glyphs);

                    if (parser.EditNetwork.ContainsKey(graphicsState.FontDictionary))
					{
						PdfFontMetrics fi = parser.EditNetwork[graphicsState.FontDictionary];

						double spaceWidth = fi.SpaceWidth;

                        // A zero space width, or invisible text, falls back to 128 before the
                        // fragment and glyph layout are set up.
                        if ((spaceWidth == 0.0) 
                            || (graphicsState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText))
						{
							spaceWidth = 128.0;
						}

						tf.ClearMenuItem(graphicsState.FontSize * sx.Y, spaceWidth);

                        this.ResolveProcess(tf, graphicsState, fi, spaceWidth, null);

                        // Walks backwards so that removing glyphs flagged with Replace does not
                        // shift the indices still to be visited.
                        for (int i = tf.Glyphs.Count - 1; i >= 0; i--)
						{
							if (tf.Glyphs[i].Replace)
							{
								tf.Glyphs.ListMethod(i);
							}
						}

						int gm = 0;

						// store remove indices and remove after the loops...
						List<List<int>> rind = new List<List<int>>();

						// Starting at j = 2 skips the leading 0,0 pair; glyphsMarkers[j] is the
						// glyph count of one string and gm is the index of its first glyph in
						// glyphs.
						for (int j = 2; j < glyphsMarkers.Count; j += 2)
						{
							// first two integers are index/count tuple
							List<int> rc2 = new List<int>();
							rind.Add(rc2);

							// check for glyphs within operators first
							for (int i = gm; i < glyphsMarkers[j] + gm; i++)
							{
								// all redaction elements
								for (int r = 0; r < rc.ReduceTreeNode.Count; r++)
								{
                                    // only text...
                                    if ((rc.FreeXmlFile[r] & PdfContentRedactType.Text) != 0)
                                    {
                                        // CloseEditor chooses which Emulator test is applied to
                                        // the glyph corners; the first redaction that matches
                                        // marks the glyph and stops the search over redactions.
                                        if ((rc.CloseEditor[r] == true && Emulator.CheckDatabase(rc.ReduceTreeNode[r], glyphs[i].GlyphCorners)) || (
                                            rc.CloseEditor[r] == false && Emulator.FreeBitmap(rc.ReduceTreeNode[r], glyphs[i].GlyphCorners)))
                                        {
                                            // Hits are stored as (start, count) pairs relative to
                                            // the string and merged when adjacent: hits on glyphs
                                            // 1, 2, 3 and 5 give 1,3,5,1.
                                            if (rc2.Count == 0)
                                            {
                                                rc2.Add(i - gm);
                                                rc2.Add(1);
                                            }
                                            else
                                            {
                                                int ctl = rc2.Count;

                                                if ((rc2[ctl - 2] + rc2[ctl - 1]) == (i - gm))
                                                {
                                                    rc2[ctl - 1] = rc2[ctl - 1] + 1;
                                                }
                                                else
                                                {
                                                    rc2.Add(i - gm);
                                                    rc2.Add(1);
                                                }
                                            }

                                            break;
                                        }
                                    }
								}
							}

							// Advances to the first glyph of the next string.
							gm += glyphsMarkers[j];
						}

						// rebuild array |gn|sh1|gn|...|shn|
						operNew = new PdfCosArray();

						gm = 0;
						// western is the index in glyphs of the first glyph of the current string;
						// gm counts strings and selects their entry in rind.
						int western = 0;

						for (int i = 0; i < operOld.Length; i++)
						{
							// serialize operator...
							if (operOld[i].Type == PdfCosObjectType.Number)
							{
								// Numbers are kept as they are; entries that are neither numbers
								// nor strings are left out of the new array.
								operNew.Add(operOld[i]);
							}
							else if (operOld[i].Type == PdfCosObjectType.String)
							{
                                // characters that should be removed
                                List<int> rc2 = rind[gm];

								// A string with no hits is copied as is; otherwise it is split
								// around each removed range.
								if (rc2.Count > 0)
								{
									// add only characters that should not be removed
									PdfCosString newString = null;

									List<byte> bytes = new List<byte>();

									double wx = 0;

									// just skip removed characters
									int lastGlyphAdded = 0;

									// the range to remove
									int ri = 0;

									// For each range, the kept glyphs before it become a new
									// string and the removed glyphs become one negative number;
									// with 6 glyphs and range 1,2 the result is string(glyph 0),
									// number, string(glyphs 3 to 5).
									while (ri < rc2.Count)
									{
										int strStart = rc2[ri];
										int strCount = rc2[ri + 1];

										bytes.Clear();
										// copy all glyphs to the left/bottom of our range
										for (int k = lastGlyphAdded + western; k < strStart + western; k++)
										{
                                            PdfTextGlyph tgk = glyphs[k];

											// serialize glyph
											int shift = (tgk.CloneDockingPane - 1) * 8;
											// Writes the glyph code big-endian over
											// CloneDockingPane bytes: with 2 bytes and code 0x0141
											// the bytes are 0x01 then 0x41.
											for (int n = 0; n < tgk.CloneDockingPane; n++)
											{
												bytes.Add((byte)((tgk.CheckComponent >> shift) & 255));
												shift -= 8;
											}
										}

										if (bytes.Count > 0)
										{
											// create a parameter object from copied characters
											newString = new PdfCosString();
											newString.BinaryValue = bytes.ToArray();
											operNew.Add(newString);
										}

										// get width of the skipped glyphs
										wx = 0;
										// Adds up the widths of the removed glyphs so the
										// following text keeps its position on the page.
										for (int k = strStart + western; k < strStart + strCount + western; k++)
										{
											wx += glyphs[k].Width;
										}

										if (wx > 0)
										{
											// The width is scaled to thousandths of the
											// transformed font size and negated, because in a text
											// array a negative number moves the following text
											// forward; for a width of 6 at size 12 this gives
											// -500.
											PdfCosNumber skippedGlyphcx = new PdfCosNumber(-wx * 1000 / Math.Abs(tf.TransformedFontSize));
											operNew.Add(skippedGlyphcx);
										}

										// The next kept run starts just after the removed range.
										lastGlyphAdded = strStart + strCount;

										// move on by two to next range to remove

										ri += 2;
									}

									// copy the rest of the characters behind the characters that should be removed

									wx = 0;
									// Copies the glyphs after the last removed range up to the end
									// of this string, whose length is glyphsMarkers[2 * (gm + 1)].
									bytes.Clear();
									// copy from right to the end of the string
									for (int k = lastGlyphAdded + western; k < glyphsMarkers[2 * (gm + 1)] + western; k++)
									{
                                        PdfTextGlyph tgk = glyphs[k];

										// serialize glyph
										int shift = (tgk.CloneDockingPane - 1) * 8;
										for (int n = 0; n < tgk.CloneDockingPane; n++)
										{
											bytes.Add((byte)((tgk.CheckComponent >> shift) & 255));
											shift -= 8;
										}
									}

									if (bytes.Count > 0)
									{
										// create a parameter object from copied characters
										newString = new PdfCosString();
										newString.BinaryValue = bytes.ToArray();
										operNew.Add(newString);
									}
								}
								else
								{
									//  write text without change - the string does not contain characters that should be removed
									operNew.Add(operOld[i]);
								}

								// Moves western past this string's glyphs so the next string's
								// ranges line up with glyphs.
								western += glyphsMarkers[2 * (gm + 1)];

								gm++;
							}
						}

					}
				}
			}
			return operNew;
		}

		/// <summary>
		/// Edits the pixels of an image XObject that fall under image redactions and re-encodes it.
		/// It returns the name to draw, which is a new resource name only when ClearMenuItem caused
		/// a copy to be stored.
		/// </summary>
		private PdfCosName SearchCondition(PdfGraphicsState graphicsState, DeploymentOptions rc, PdfCosName dn, PdfCosStream f)
		{
			// first check if an XObject will be affected by redaction

			PdfPoint[] corners = new PdfPoint[4];
			// The image occupies the unit square in its own space; mapping these corners through
			// the CTM gives its outline on the page.
			corners[0] = new PdfPoint(0, 0);
			corners[1] = new PdfPoint(1, 0);
			corners[2] = new PdfPoint(1, 1);
			corners[3] = new PdfPoint(0, 1);

			graphicsState.CTM.TransformPoints(corners);

			// set up and check all redaction elements - just if some redactions affect the image edit the image
            PdfVisualImage cf = null;

			for (int i = 0; i < rc.ReduceTreeNode.Count; i++)
			{
                // only images...
                if ((rc.FreeXmlFile[i] & PdfContentRedactType.Image) != 0)
                {
                    // CheckDatabase yields the part of the image outline inside this redaction as
                    // points, and none when nothing overlaps.
                    PdfPoint[] ppc = rc.ReduceTreeNode[i].CheckDatabase(corners);

                    // The overlap is mapped back into the unit square so it can be turned into
                    // pixel coordinates.
                    if (ppc != null && ppc.Length > 0)
                    {
                        // we need the points in the image coordinate system
                        graphicsState.CTM.InverseTransformPoints(ppc);

                        if (cf == null)
                        {
                            // The image is decoded only once, on the first hit, and every later
                            // redaction edits the same decoded data.
                            cf = PdfImageDecoder.PublishDevice(f);
                        }

                        cf.BatchBuildSelection(rc.DeleteEditor[i]);

                        // The bounding box starts inverted (low at max, high at 0) so the first
                        // point sets both ends.
                        int ly = cf.Height - 1;
                        int ry = 0;
                        int lx = cf.Width - 1;
                        int rx = 0;

                        // Unit coordinates become rounded pixel indices with Y flipped, since row
                        // 0 is the top: at width 101, x = 0.25 gives 25; at height 101, y = 0.9
                        // gives row 10.
                        for (int j = 0; j < ppc.Length; j++)
                        {
                            // convert to integer pixel locations
                            ppc[j].X = (int)(ppc[j].X * (cf.Width - 1) + 0.5);
                            ppc[j].X = ppc[j].X < 0 ? 0 : ppc[j].X > cf.Width - 1 ? cf.Width - 1 : ppc[j].X;
                            ppc[j].Y = (int)((1.0 - ppc[j].Y) * (cf.Height - 1) + 0.5);
                            ppc[j].Y = ppc[j].Y < 0 ? 0 : ppc[j].Y > cf.Height - 1 ? cf.Height - 1 : ppc[j].Y;


                            if (ppc[j].X < lx)
                            {
                                lx = (int)ppc[j].X;
                            }

                            if (ppc[j].X > rx)
                            {
                                rx = (int)ppc[j].X;
                            }

                            if (ppc[j].Y < ly)
                            {
                                ly = (int)ppc[j].Y;
                            }

                            if (ppc[j].Y > ry)
                            {
                                ry = (int)ppc[j].Y;
                            }
                        }

                        // oriented flat rectangle - fill and continue
                        // map all 4 corners
                        if (ppc.Length == 4)
                        {
                            // Four points whose opposite corners span equal distances are treated
                            // as a rectangle filled by its bounding box.
                            if (Math.Abs(ppc[0].X - ppc[2].X) == Math.Abs(ppc[1].X - ppc[3].X))
                            {
                                if (Math.Abs(ppc[0].Y - ppc[2].Y) == Math.Abs(ppc[1].Y - ppc[3].Y))
                                {
                                    if (lx == 0)
                                    {
                                        if (rx == cf.Width - 1)
                                        {
                                            if (ly == 0)
                                            {
                                                if (ry == cf.Height - 1)
                                                {
                                                    // A rectangle that spans every pixel from edge to
                                                    // edge uses InsertProcess instead of the box call.
                                                    cf.InsertProcess();
                                                    continue;
                                                }
                                            }
                                        }
                                    }

                                    cf.FormatDatabase(lx, ly, rx, ry);
                                    continue;
                                }
                            }
                        }

                        // do arbitrary convex closed stuff
                        int[][] rss = new int[ry - ly + 1][];

                        // Any other shape is rasterized: each edge, including the closing edge,
                        // records its crossing X per row, and each row then gets one span between
                        // the two values.
                        for (int p = 0; p < ppc.Length - 1; p++)
                        {
                            this.DeleteProject((int)ppc[p].X, (int)ppc[p].Y, (int)ppc[p + 1].X, (int)ppc[p + 1].Y, rss, ly);
                        }
                        // close round trip
                        this.DeleteProject((int)ppc[ppc.Length - 1].X, (int)ppc[ppc.Length - 1].Y, (int)ppc[0].X, (int)ppc[0].Y, rss, ly);

                        // Rows no edge reached stay null and are skipped; row ys lies at pixel row
                        // ys + ly.
                        for (int ys = 0; ys < rss.Length; ys++)
                        {
                            if (rss[ys] != null)
                            {
                                cf.BatchBuildConfig(rss[ys][0], rss[ys][1], ys + ly);
                            }
                        }
                    }
                }
            }

			if (cf != null)
			{
				// re-write the image !!!

				if (rc.ClearMenuItem)
				{
					// With ClearMenuItem set, the edited data goes into a new stream built from a
					// copy of the dictionary and stored under a new name, so the original entry is
					// left as it was.
					PdfContentStreamContainer rx = new PdfContentStreamContainer(rc.AddAspect as PdfCosDictionaryContainer);
					Dictionary<PdfCosName, PdfCosObject> hashMap = new Dictionary<PdfCosName, PdfCosObject>(f.PublishStream);

					f = new PdfCosStream(hashMap);

					string ssn = rx.InsertToolbox(f);
					dn = new PdfCosName(ssn);
				}

				// Image masks and one-bit images get bilevel handling; anything else is re-encoded
				// with flate.
				if (cf.IsImageMask || ((cf.BitsPerComponent * cf.ColorSpace.ColorComponentCount) == 1))
				{
					if (cf.IsImageMask)
					{
						// image masks can be inverted
						byte[] b = (cf.ImageStream as PdfImageStream).Strips[0];
						// Mask bytes are inverted before encoding, so that the encoding below with
						// BlackIs1 set reads them correctly.
						for (int xb = 0; xb < b.Length; xb++)
						{
							b[xb] = (byte)~b[xb];
						}
					}

					string subType = f.FreeAction(TemplateToken.ListMethod(24772), "");

					// Depending on the subtype value, bilevel data is encoded with CCITT fax or
					// with flate.
					if (subType.IndexOf(TemplateToken.ListMethod(24787)) != -1   ||   subType.IndexOf(TemplateToken.ListMethod(24798)) != -1)
					{
						// write mask and soft mask using CCITT fax encoding
						MivaFen.Core.Filters.CcittEncoder re = new MivaFen.Core.Filters.CcittEncoder(cf.Width, cf.Height, cf.ImageStream, true);

						// data replacement
						f.InternalStream = re.Encode();

						// data format change removes actual filter
						f[PdfNames.Filter] = PdfNames.CCITTFaxDecode;

						PdfCosDictionary dd = f[PdfNames.DecodeParms] as PdfCosDictionary;
						if (dd == null)
						{
							// create missing dictionary
							dd = new PdfCosDictionary();
							f[PdfNames.DecodeParms] = dd;
						}

						// K of -1 selects pure two-dimensional CCITT coding, BlackIs1 matches the
						// bit sense of the written data, and the predictor is removed because it
						// belonged to the old filter.
						dd[PdfNames.BlackIs1] = PdfCosBoolean.True;
						dd[PdfNames.K] = new PdfCosNumber(-1.0);

						// disable additional predictor filtering
						dd[PdfNames.Predictor] = null;
					}
					else
					{
						// other data is written flate encoded

						// data replacement
						f.InternalStream = Filter.AttachControl(cf.ImageStream);

						// data format change removes actual filter
						f[PdfNames.Filter] = PdfNames.FlateDecode;

						// remove decoding parameters of the previous filter
						f[PdfNames.DecodeParms] = null;
					}
				}
				else
				{
					// data replacement
					f.InternalStream = Filter.AttachControl(cf.ImageStream);

					// data format change removes actual filter
					f[PdfNames.Filter] = PdfNames.FlateDecode;

					// remove decoding parameters of the previous filter
					f[PdfNames.DecodeParms] = null;
				}

				// only replace image if something was changed
			}
			return dn;
		}

		/// <summary>
		/// Walks one polygon edge and records, for each pixel row it crosses, an X value in rs[row
		/// - origin]. The first edge to reach a row sets slot 0 and marks slot 1 with -1; a later
		/// edge overwrites slot 1.
		/// </summary>
		private void DeleteProject(int x0, int y0, int x1, int y1, int[][] rs, int origin)
		{
			// http://rosettacode.org/wiki/Bitmap/Bresenham%27s_line_algorithm
			// ---------------------------------------------
			// -- Bresenham solution
			// ---------------------------------------------

			int dx, dy, stepy;
			int iters;
			int err, emx, amx;
			int y;

			// Endpoints are swapped so the walk always runs downward in Y.
			if (y0 > y1)
			{
				int itemp = y0;
				y0 = y1;
				y1 = itemp;

				itemp = x0;
				x0 = x1;
				x1 = itemp;
			}

			// Despite its name, stepy holds the sign of the X step; dy and iters hold the row
			// count.
			stepy = (dx = x1 - x0) > 0 ? 1 : -1;
			dy = (iters = y1 - y0);

			// horizontal line
			if (dy <= 0)
			{
				// A horizontal edge records only its start X on its single row.
				if (rs[y1 - origin] == null)
				{
					rs[y1 - origin] = new int[2];
					rs[y1 - origin][0] = x0;
					rs[y1 - origin][1] = -1;
				}
				else
				{
					rs[y1 - origin][1] = x0;
				}

				return;
			}

			// vertical line
			if ((emx = Math.Abs(dx)) == 0)
			{
				// The non-horizontal cases cover rows y0 up to y1 - 1, leaving the last row to the
				// next edge. Example for a 45-degree edge: from (2,0) to (5,3) it records X 2, 3,
				// 4 on rows 0, 1, 2.
				for (y = iters; y > 0; y--)
				{
					if (rs[y0 - origin + iters - y] == null)
					{
						rs[y0 - origin + iters - y] = new int[2];
						rs[y0 - origin + iters - y][0] = x0;
						rs[y0 - origin + iters - y][1] = -1;
					}
					else
					{
						rs[y0 - origin + iters - y][1] = x0;
					}
				}

				return;
			}

			// 45 degree line
			if (emx == dy)
			{
				for (y = iters; y > 0; y--)
				{
					if (rs[y0 - origin + iters - y] == null)
					{
						rs[y0 - origin + iters - y] = new int[2];
						rs[y0 - origin + iters - y][0] = x0;
						rs[y0 - origin + iters - y][1] = -1;
					}
					else
					{
						rs[y0 - origin + iters - y][1] = x0;
					}

					x0 += stepy;
				}

				return;
			}

			// y-dominant
			if (dy > emx)
			{
				// Steep edge: X moves by at most one per row, driven by the error term; starting
				// at -dy + 1 for edges going left changes where the rounding falls.
				err = (dx >= 0) ? 0 : -dy + 1;

				for (y = iters; y > 0; y--)
				{
					if (rs[y0 - origin + iters - y] == null)
					{
						rs[y0 - origin + iters - y] = new int[2];
						rs[y0 - origin + iters - y][0] = x0;
						rs[y0 - origin + iters - y][1] = -1;
					}
					else
					{
						rs[y0 - origin + iters - y][1] = x0;
					}

					if ((err += emx) > 0)
					{
						x0 += stepy;
						err -= dy;
					}
				}

				return;
			}

			// Shallow edge: amx is the whole X step per row and emx the remainder. For dx = 7 and
			// dy = 2 this gives amx = 3 and emx = 1, so X advances by 4 on the first row.
			amx = (emx / dy) * stepy;
			emx = emx % dy;
			err = (dx >= 0) ? 0 : -dy + 1;

			for (y = iters; y > 0; y--)
			{
				if (rs[y0 - origin + iters - y] == null)
				{
					rs[y0 - origin + iters - y] = new int[2];
					rs[y0 - origin + iters - y][0] = x0;
					rs[y0 - origin + iters - y][1] = -1;
				}
				else
				{
					rs[y0 - origin + iters - y][1] = x0;
				}

				x0 += amx;

				if ((err += emx) > 0)
				{
					x0 += stepy;
					err -= dy;
				}
			}
		}

		/// <summary>
		/// Rewrites a form XObject's content in place by running a nested NodeHelper over its
		/// decoded stream with the same redactions, then storing the output flate encoded.
		/// </summary>
		private void GenerateEditor(PdfGraphicsState graphicsState, DeploymentOptions rc, PdfCosStream f, HashSet<PdfCosDictionary> ancestors)
		{
			// ancestors holds the forms currently being rewritten along this draw path, so a form
			// that draws itself is not followed again.
			if (ancestors.Contains(f))
			{
				// prevent endless loops that are illegal according to the PDF specification
				return;
			}

			bool aa = ancestors.Add(f);

			// A form Matrix is multiplied into the CTM of the graphics state object returned by
			// Create, so the redaction hit tests inside the form work in page space.
			PdfCosArray ff3sub = f[PdfNames.Matrix] as PdfCosArray;

			if (ff3sub != null)
			{
				PdfMatrix im = new PdfMatrix(ff3sub.HideFile());
				graphicsState = PdfGraphicsState.Create(graphicsState);
				graphicsState.CTM.Multiply(im);
			}

			// The nested helper shares this helper's work buffer but writes to its own output
			// stream.
			NodeHelper operatorFilter = new NodeHelper((PdfContentStreamContainer)new PdfFormXObject(f), graphicsState, this.workBuffer);

			// The child context copies all four parallel redaction lists and the ClearMenuItem
			// flag, but uses the form stream as its own resources.
			DeploymentOptions rc2 = new DeploymentOptions(f);
			rc2.ReduceTreeNode.AddRange(rc.ReduceTreeNode);
			rc2.DeleteEditor.AddRange(rc.DeleteEditor);
			rc2.FreeXmlFile.AddRange(rc.FreeXmlFile);
			rc2.CloseEditor.AddRange(rc.CloseEditor);

			rc2.ClearMenuItem = rc.ClearMenuItem;

			operatorFilter.Context = rc2;
			// write operators to output stream
			operatorFilter.UnregisterIcon = new PdfBlockStream();
			// Parsing runs through the nested helper's handlers, so images and forms inside this
			// form are rewritten recursively.
			operatorFilter.ParseContent(f.DecodedStream, true, true, ancestors);

			// return to normal flow of data flow
			operatorFilter.UnregisterIcon.Position = 0;

			// back to compressed format
			f[PdfNames.Filter] = PdfNames.FlateDecode;
			// remove decoding parameters of the previous filter
			f[PdfNames.DecodeParms] = null;
			// The output is rewound to 0 and then compressed into the stream data, replacing the
			// old filter and its parameters.
			f.InternalStream = Filter.AttachControl(operatorFilter.UnregisterIcon);

			// Removing the form again lets a later draw of the same form on another path be
			// processed instead of being taken for a cycle.
			bool cc = ancestors.Remove(f);
		}

		/// <summary>
		/// Runs after parsing: with ClearMenuItem set, it deletes each replaced XObject name from
		/// the resources unless that name was also drawn unchanged somewhere.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void HandleEndParsing()
		{
			if ((this.context as DeploymentOptions).ClearMenuItem)
			{
				PdfCosDictionary resources = this.contentStreamContainer.UncheckDisk();
				if (resources != null)
				{
					PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
					if (xObjects != null)
					{
						// remove replaced definitions that are no longer used
						foreach (KeyValuePair<PdfCosName, PdfCosName> entry in this.childManager)
						{
							// A name in keywordsPosition is still drawn as the original, so its
							// resource entry must stay.
							if (!this.keywordsPosition.Contains(entry.Key))
							{
								xObjects.TestAction(entry.Key);
							}
						}
					}
				}
			}
		}
	}
}
