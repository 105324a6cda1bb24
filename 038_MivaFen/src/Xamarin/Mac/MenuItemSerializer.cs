/*
 * Walks a content stream's operators and collects the text they show. When
 * `ci.ExtractFile.EnableExtendedInformation` is set, the text is kept as positioned
 * `PdfTextFragment` runs; otherwise it is kept as plain decoded strings. `HandleOperator` keeps a
 * graphics-state stack and caches a decoder and font metrics per font dictionary in the shared
 * `CommandInfo` context. It also recurses into form XObjects through a nested `ImageType` parser
 * and merges that parser's results back. Text operators go to `AttachDrive` or to an inline array
 * path; both call `JoinDomain` to place glyph corners, advance the text line matrix and build the
 * run's text with inferred spaces. Marked-content operators track the current MCID and a pending
 * ActualText string that replaces the text of the next run shown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// The results are exposed through `FormatStub` (fragments) and `DisablePackage` (strings).
	/// Which list fills depends on the extended-information flag read at each text operator.
	/// </summary>
	internal class MenuItemSerializer : PdfContentParser
	{
		#region [.fields.]
		/// <summary>
		/// Fragments collected in extended mode, in the order their text operators were met,
		/// including those merged in from nested forms.
		/// </summary>
		protected List<PdfTextFragment> versionMap;
		/// <summary>
		/// Decoded strings collected when extended information is off, one entry per text-showing
		/// operator.
		/// </summary>
		protected List<string> managerID;

		/// <summary>
		/// ActualText captured by a matching marked-content operator. It is consumed and set back
		/// to null by the first run that is actually recorded.
		/// </summary>
		private string lockCache;
		/// <summary>
		/// Set to the operator handled last. Operators rejected by `IsValidOperator`, and a cyclic
		/// form reference, return before this assignment.
		/// </summary>
		private PdfContentStreamOperatorType previousLog;
		/// <summary>
		/// The MCID stamped on new fragments. -1 means none is active.
		/// </summary>
		private int variableSet;
		/// <summary>
		/// Nesting depth of marked content since an MCID became active. When it drops back to 0,
		/// the MCID is cleared.
		/// </summary>
		private int currentFont;
		#endregion

		#region [.ctor().]
		/// <summary>
		/// Starts with no container and no MCID. The container can be supplied later through
		/// `RemoveRegistry`.
		/// </summary>
		public MenuItemSerializer(byte[] activeOptions)
			: base((PdfContentStreamContainer)null, activeOptions)
		{
			this.versionMap = new List<PdfTextFragment>();
			this.managerID = new List<string>();
			this.previousLog = PdfContentStreamOperatorType.Stroke;
			this.variableSet = -1;
			this.currentFont = 0;
		}

		/// <summary>
		/// Used for nested form parsing. The nested parser inherits the outer MCID through
		/// `messageCount`, so text inside a form keeps the caller's identifier.
		/// </summary>
		internal MenuItemSerializer(PdfContentStreamContainer activeOptions, PdfGraphicsState parentFilter, int messageCount, byte[] cancelID)
			: base(activeOptions, parentFilter, cancelID) 
		{
			this.versionMap = new List<PdfTextFragment>();
			this.managerID = new List<string>();
			this.previousLog = PdfContentStreamOperatorType.Stroke;
			this.variableSet = messageCount;
			this.currentFont = 0;
		}
		#endregion

		#region [.properties.]
		internal List<PdfTextFragment> FormatStub
		{
			get
			{
				return this.versionMap;
			}
		}

		internal List<string> DisablePackage
		{
			get
			{
				return this.managerID;
			}
		}
		#endregion

		#region [.internal methods.]
		#region [.DisableConnection.]
		/// <summary>
		/// Overrides the current MCID directly. An `EndMarkedContent` seen at depth 0 will still
		/// reset it to -1.
		/// </summary>
		internal void DisableConnection(int activeOptions)
		{
			this.variableSet = activeOptions;
		}
		#endregion

		#region [.RemoveRegistry.]
		/// <summary>
		/// Replaces the container that new fragments are created against.
		/// </summary>
		internal void RemoveRegistry(PdfContentStreamContainer activeOptions)
		{
			this.contentStreamContainer = activeOptions;
		}
		#endregion
		#endregion

		#region [.public methods.]
		#region [.HandleOperator().]
		/// <summary>
		/// Dispatches one operator. Graphics-state, marked-content, font and text-showing operators
		/// are handled in every mode. Positioning and text-state operators are handled only in
		/// extended mode, since only fragments need coordinates.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				return;
			}

			CommandInfo ci = this.context as CommandInfo;
			PdfGraphicsState gs = this.graphicsState.Peek();

			// Pushes a new state filled from the current one, so later changes stay local until
			// the matching restore.
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				PdfGraphicsState t = new PdfGraphicsState();
				t.UpdateFromGraphicsState(gs);
				this.graphicsState.Push(t);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The bottom state is never popped, so `Peek` above always finds a state even with
				// unbalanced restores.
				if (this.graphicsState.Count > 1)
				{
					PdfGraphicsState t = this.graphicsState.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// The inline image is parsed against the current resources so the stream advances
				// past its data; the image itself is not kept.
				PdfVisualImage t = this.HandleInlineImage(new PdfContentStreamContainer(ci.ClearMenu as PdfCosDictionaryContainer), null, false, null);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				ci = this.context as CommandInfo;
				PdfCosDictionary xoCD = ci.ClearMenu;
				PdfCosName n = (objectOperands[0] as PdfCosName);
				// Looks the XObject name up in the current resource dictionary held by
				// `ci.ClearMenu`. Anything that is not a stream is ignored.
				PdfCosStream xos = PdfContentStreamContainer.UnregisterDevice(xoCD, PdfNames.XObject, n) as PdfCosStream;
				if (xos != null)
				{
					// Only XObjects whose entry read through `SaveTeltanex` equals this encoded
					// constant are descended into.
					if (xos.SaveTeltanex(TreeNodeService.ClearVector(439), "") == TreeNodeService.ClearVector(14871))
					{
						// `ancestors` holds the forms currently being parsed on this path. A form
						// that draws itself, directly or indirectly, is skipped to stop infinite
						// recursion.
						if (ancestors.Contains(xos))
						{
							return;
						}

						ancestors.Add(xos);
						// A form matrix is multiplied onto the CTM of the state returned by
						// `PdfGraphicsState.Create`, and the nested parser then uses that state.
						PdfCosArray m = xos[PdfNames.Matrix] as PdfCosArray;
						if (m != null)
						{
							PdfMatrix xm = new PdfMatrix(m.FormatGroup());
							gs = PdfGraphicsState.Create(gs);
							gs.CTM.Multiply(xm);
						}

						// The nested parser shares the same MCID and work buffer as this one.
						ImageType ip = new ImageType(new PdfFormXObject(xos), gs, this.variableSet, this.workBuffer);
						// While the form is parsed, its `Parent` points at the outer resources and
						// the context's resources point at the form. Both are restored right after
						// parsing.
						xos[PdfNames.Parent] = xoCD;
						ci.ClearMenu = xos;
						ip.Context = ci;
						ip.ParseContent(xos.DecodedStream, true, true, ancestors);
						xos[PdfNames.Parent] = null;

						ci.ClearMenu = xoCD;

						// Merges only the list matching the current mode, because the nested
						// parser filled just that one.
						if (ci.ExtractFile.EnableExtendedInformation)
						{
							for (int xt = 0; xt < ip.FormatStub.Count; xt++)
							{
								this.versionMap.Add(ip.FormatStub[xt]);
							}
						}
						else
						{
							this.managerID.AddRange(ip.DisablePackage);
						}

						// Removing the form after parsing allows the same form to be drawn again
						// by a sibling, while still blocking re-entry on the current path.
						bool isRemoved = ancestors.Remove(xos);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				ci = this.context as CommandInfo;
				// Operand 1 is the size and operand 0 the font resource name. A name that is not a
				// `PdfCosName` leaves an empty font id.
				gs.FontSize = doubleOperands[1];

				PdfCosName m = (objectOperands[0] as PdfCosName);
				gs.FontDictionaryID = m != null ? m.Value : "";
				gs.FontDictionary = PdfContentStreamContainer.UnregisterDevice(ci.ClearMenu, PdfNames.Font, m) as PdfCosDictionary;

				// When the font resource cannot be found, a Type1 WinAnsi font dictionary with an
				// encoded base font name is built, so text still decodes.
				if (gs.FontDictionary == null)
				{
					gs.FontDictionary = new PdfCosDictionaryContainer();
					gs.FontDictionary[PdfNames.Type] = PdfNames.Font;
					gs.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
					gs.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					gs.FontDictionary[PdfNames.BaseFont] = new PdfCosName(TreeNodeService.ClearVector(24538));
				}

				// Each font dictionary gets one decoder, shared through the context by every
				// parser using it, including nested ones.
				if (!ci.AddStub.ContainsKey(gs.FontDictionary))
				{
					ci.AddStub[gs.FontDictionary] = new WindowFactory(gs.FontDictionary, ci.DetachQueue);
				}

				// Metrics are needed only for glyph geometry. A font whose metrics cannot be built
				// gets no cache entry, and its runs then skip `JoinDomain`.
				if (ci.ExtractFile.EnableExtendedInformation)
				{
					if (!ci.UncheckEmulator.ContainsKey(gs.FontDictionary))
					{
						PdfFontMetrics r = PdfFontMetrics.UnregisterAddin(gs.FontDictionary, ci.AddStub[gs.FontDictionary].ClearVector);
						if (r != null)
						{
							ci.UncheckEmulator[gs.FontDictionary] = r;
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ShowText)
			{
				PdfCosString m = (objectOperands[0] as PdfCosString);
				this.AttachDrive(gs, this.context as CommandInfo, m, op, variableSet);
			}
			else if (op == PdfContentStreamOperatorType.ShowText3)
			{
				// Moves to the next line before showing the string.
				this.HandleMoveStartNextTextLine(gs);
				PdfCosString m = (objectOperands[0] as PdfCosString);
				this.AttachDrive(gs, this.context as CommandInfo, m, op, variableSet);
			}
			else if (op == PdfContentStreamOperatorType.ShowText4)
			{
				// Sets word and character spacing from the numeric operands, then moves to the
				// next line and shows the string.
				gs.WordSpacing = doubleOperands[0];
				gs.CharacterSpacing = doubleOperands[1];
				this.HandleMoveStartNextTextLine(gs);
				PdfCosString m = (objectOperands[0] as PdfCosString);
				this.AttachDrive(gs, this.context as CommandInfo, m, op, variableSet);
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				// The array mixes strings and numeric adjustments. Numbers are only used for
				// positions and are never decoded as text.
				PdfCosArray m = (objectOperands[0] as PdfCosArray);

				ci = this.context as CommandInfo;

				if (gs.FontDictionary != null)
				{
					if (ci.AddStub.ContainsKey(gs.FontDictionary))
					{
						WindowFactory w = ci.AddStub[gs.FontDictionary];

						if (ci.ExtractFile.EnableExtendedInformation)
						{
							// r list of glyphs' boundaries and origin points in text unit space
							List<PdfTextGlyph> r = new List<PdfTextGlyph>();

							// x position of the text glyph(s)
							double x = 0d;

							// Sum of the adjustments seen since the last string. Because it resets
							// after each string, it ends up holding only the trailing adjustments.
							double totalJ = 0d;

							for (int z = 0; z < m.Length; z++)
							{
								PdfCosString l = (m[z] as PdfCosString);
								if (l != null)
								{
									List<PdfTextGlyph> q = w.UpdateSelection(l.BinaryValue);
									for (int xs = 0; xs < q.Count; xs++)
									{
										// Stores the accumulated adjustment in corner 0's X.
										// `JoinDomain` later reads it as an offset, subtracting it
										// from the pen position. Example: [(A) -120 (B)] gives A's
										// glyphs 0 and B's glyphs -120, so B is placed 120 units
										// further along.
										q[xs].GlyphCorners[0].X = x;
									}
									totalJ = 0d;
									r.AddRange(q);
								}
								else
								{
									PdfCosNumber q = (m[z] as PdfCosNumber);
									if (q != null)
									{
										x = x + q.Value;
										totalJ = totalJ + q.Value;
									}
								}
							}

							// The Y scale of CTM×Tm turns the font size into a device-space height
							// for `CheckDomain`.
							double xScale;
							double yScale;
							PdfMatrix txtGlyphMatrix = new PdfMatrix(gs.CTM);
							txtGlyphMatrix.Multiply(gs.Tm);
							txtGlyphMatrix.GetScaleFactor(out xScale, out yScale);

							PdfTextFragment f = new PdfTextFragment(this.contentStreamContainer);

							f.FontSize = gs.FontSize;
							f.PostScriptFontName = gs.TogglePage();
							f.ClearMenu = gs.FontDictionary;

							f.Glyphs = new PdfTextGlyphCollection(r);

							f.MarkedContentIdentifier = this.variableSet;

							// add text run to the fragments
							this.versionMap.Add(f);

							this.JoinBitmap(f, gs);

							if (ci.UncheckEmulator.ContainsKey(gs.FontDictionary))
							{
								PdfFontMetrics fm = ci.UncheckEmulator[gs.FontDictionary];

								// A zero space width falls back to 128 glyph units, so the gap
								// threshold in `JoinDomain` is never 0.
								double spaceWidth = fm.SpaceWidth;
								if (spaceWidth == 0)
								{
									spaceWidth = 128d;
								}

								f.CheckDomain(gs.FontSize * yScale, spaceWidth);
								this.JoinDomain(f, gs, fm, spaceWidth, ci.ExtractFile);
							}

							// adjust text line matrix with the trailing offset
							if (totalJ != 0d)
							{
								// `JoinDomain` has already advanced Tlm by the glyph spans. The
								// trailing adjustments are applied here. Example: trailing 50 at
								// size 10 moves Tlm by -0.5.
								gs.Tlm.Translate(-totalJ * gs.FontSize / 1000d, 0d);
							}

							// ActualText replaces the computed text of the whole run. It also
							// replaces the glyph's text when the run has exactly one glyph.
							if (ci.ExtractFile.UseActualTextIfAvailable)
							{
								if (this.lockCache != null)
								{
									f.Text = this.lockCache;
									if (f.Glyphs.Count == 1)
									{
										f.Glyphs[0].Text = this.lockCache;
									}
									this.lockCache = null;
								}
							}
						}
						else
						{
							// Without extended information, ActualText is recorded instead of the
							// decoded strings and is consumed once.
							if (ci.ExtractFile.UseActualTextIfAvailable && this.lockCache != null)
							{
								this.managerID.Add(this.lockCache);
								this.lockCache = null;
							}
							else
							{
								// Decodes and concatenates only the string elements. Numeric
								// adjustments add no characters, so no spaces are inferred in this
								// mode.
								StringBuilder sb = new StringBuilder();
								for (int z = 0; z < m.Length; z++)
								{
									PdfCosString l = (m[z] as PdfCosString);
									if (l != null)
									{
										string s = w.IncreaseDevice(l.BinaryValue);
										sb.Append(s);
									}
								}
								this.managerID.Add(sb.ToString());
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// ActualText is taken only when the tag matches. The MCID is taken for any tag
				// that carries a property dictionary.
				bool isTextMarkedContent = false;

				// check what kind of marked content we have here, we need only text marked content
				if (objectOperands.Count > 0)
				{
					// should be the first operand
					PdfCosName p = (objectOperands[0] as PdfCosName);
					if (p != null)
					{
						// Compared against an encoded tag name constant.
						isTextMarkedContent = p.Value == TreeNodeService.ClearVector(82339);
					}
				}

				if (objectOperands.Count > 1)
				{
					PdfCosDictionary v = (objectOperands[1] as PdfCosDictionary);
					if (v != null)
					{
						// A missing MCID reads as -1 and leaves the current one unchanged.
						int id = v.CloneActivity(PdfNames.MCID, -1);
						if (id != -1)
						{
							// An MCID already active is kept, so an outer identifier wins over
							// nested ones.
							if (this.variableSet == -1)
							{
								this.variableSet = id;
							}
						}

						if (isTextMarkedContent)
						{
							this.lockCache = v.GetKeyValueAsString(PdfNames.ActualText, null);
						}
					}
				}
				// Depth counting starts only once an MCID is active, whether set now or earlier.
				// Example: BDC with MCID 5 gives depth 1, then BMC gives 2, EMC gives 1, EMC gives
				// 0 and the MCID is cleared.
				if (this.variableSet != -1)
				{
					this.currentFont = this.currentFont + 1;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// Plain marked content only deepens nesting that is already being tracked, so its
				// `EndMarkedContent` stays balanced.
				if (this.currentFont > 0)
				{
					this.currentFont = this.currentFont + 1;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (this.currentFont > 0)
				{
					this.currentFont = this.currentFont - 1;
				}

				// Also clears an MCID given through the constructor or `DisableConnection` when an
				// `EndMarkedContent` arrives at depth 0.
				if (this.currentFont == 0)
				{
					this.variableSet = -1;
				}
			}
			else if (ci.ExtractFile.EnableExtendedInformation)
			{
				// Matrix and text-state updates go to the base handlers. When extended information
				// is off, these operators change nothing.
				if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
				{
					this.HandleConcatenateMatrix(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.BeginText)
				{
					this.HandleBeginText(gs);
				}
				else if (op == PdfContentStreamOperatorType.SetTextMatrix)
				{
					this.HandleSetTextMatrix(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveTextPosition)
				{
					this.HandleMoveTextPosition(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
				{
					this.HandleMoveTextPositionSetLeading(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
				{
					this.HandleMoveStartNextTextLine(gs);
				}
				else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
				{
					this.HandleSetCharacterSpacing(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetWordSpacing)
				{
					this.HandleSetWordSpacing(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
				{
					this.HandleSetTextHorizontalScaling(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextLeading)
				{
					this.HandleSetTextLeading(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextRendering)
				{
					this.HandleSetTextRendering(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextRise)
				{
					this.HandleSetTextRise(gs, doubleOperands);
				}
			}

			// Ends the dispatch by recording the operator in `previousLog`.
			this.previousLog = op;
		}
		#endregion

		#region [.AttachDrive().]
		/// <summary>
		/// Records a single string. It needs a current font with a decoder in
		/// `parentFilter.AddStub`; otherwise nothing is recorded and any pending ActualText stays
		/// for a later run.
		/// </summary>
		protected internal virtual void AttachDrive(PdfGraphicsState activeOptions, CommandInfo parentFilter, PdfCosString messageCount, PdfContentStreamOperatorType cancelID, int versionPosition)
		{
			byte[] bytes = messageCount.BinaryValue;
			if (activeOptions.FontDictionary != null)
			{
				if (parentFilter.AddStub.ContainsKey(activeOptions.FontDictionary))
				{
					WindowFactory w = parentFilter.AddStub[activeOptions.FontDictionary];
					if (parentFilter.ExtractFile.EnableExtendedInformation)
					{
						// Each decoded glyph starts with a zero adjustment, unlike the array path,
						// which seeds corner 0's X with the accumulated offset.
						List<PdfTextGlyph> t = w.UpdateSelection(bytes);

						// text rendering matrix
						PdfMatrix trm = new PdfMatrix(activeOptions.CTM);
						trm.Multiply(activeOptions.Tm);
						double xScale;
						double yScale;
						trm.GetScaleFactor(out xScale, out yScale);

						// create text fragment and append to the fragments collection
						PdfTextFragment f = new PdfTextFragment(this.contentStreamContainer);

						f.FontSize = activeOptions.FontSize;
						f.PostScriptFontName = activeOptions.TogglePage();
						f.ClearMenu = activeOptions.FontDictionary;

						f.Glyphs = new PdfTextGlyphCollection(t);

						f.MarkedContentIdentifier = versionPosition;

						// add text run to the fragments
						this.versionMap.Add(f);

						this.JoinBitmap(f, activeOptions);

						if (parentFilter.UncheckEmulator.ContainsKey(activeOptions.FontDictionary))
						{
							PdfFontMetrics fm = parentFilter.UncheckEmulator[activeOptions.FontDictionary];

							double spaceWidth = fm.SpaceWidth;
							// Invisible text (no fill, no stroke) also uses the 128-unit fallback
							// width for gap detection.
							if (spaceWidth == 0 || activeOptions.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
							{
								spaceWidth = 128d;
							}

							f.CheckDomain(activeOptions.FontSize * yScale, spaceWidth);
							this.JoinDomain(f, activeOptions, fm, spaceWidth, parentFilter.ExtractFile);
						}

						// Returning here skips nothing else, but it marks that the ActualText was
						// used for exactly this fragment.
						if (parentFilter.ExtractFile.UseActualTextIfAvailable)
						{
							if (this.lockCache != null)
							{
								f.Text = this.lockCache;
								if (f.Glyphs.Count == 1)
								{
									f.Glyphs[0].Text = this.lockCache;
								}
								this.lockCache = null;
								return;
							}
						}
					}
					else
					{
						// In plain mode a pending ActualText is recorded in place of the decoded
						// string, not as well as it.
						if (parentFilter.ExtractFile.UseActualTextIfAvailable)
						{
							if (this.lockCache != null)
							{
								this.managerID.Add(this.lockCache);
								this.lockCache = null;
								return;
							}
						}

						// The decoder turns the raw string bytes into text using the font's cached
						// decoder.
						string s = w.IncreaseDevice(bytes);
						this.managerID.Add(s);
					}
				}
			}
		}
		#endregion

		#region [.JoinBitmap().]
		/// <summary>
		/// Called for every new fragment after it is added, before its geometry is computed. It
		/// does nothing here and can be overridden.
		/// </summary>
		protected virtual void JoinBitmap(PdfTextFragment activeOptions, PdfGraphicsState parentFilter)
		{
		}
		#endregion

		#region [.JoinDomain().]
		/// <summary>
		/// Computes each glyph's box and typographic box in device space and advances Tlm past the
		/// run. It also builds the fragment text, inserting space glyphs where a gap reaches the
		/// `cancelID` threshold; `versionPosition` can first drop glyphs outside an area.
		/// </summary>
		protected void JoinDomain(PdfTextFragment activeOptions, PdfGraphicsState parentFilter, PdfFontMetrics messageCount, double cancelID, PdfTextExtractionContext versionPosition)
		{
			bool simpleFont = messageCount.UncheckEmulator;

			activeOptions.AddStub = simpleFont;
			activeOptions.FontMetrics = messageCount;

			PdfTextGlyphCollection g = activeOptions.Glyphs;

			double pX = 0;
			double pY = 0;
			double w = 0;

			// An ascent of 1 or less is treated as missing and 750 glyph units is used.
			double asc = messageCount.Ascent > 1 ? messageCount.Ascent : 750;

			// force ascender to be within certain reasonable limits
			if (messageCount.CapHeight > 0)
			{
				// Ascent is clamped against a positive cap height. Below it, it is raised to the
				// cap height; above twice the cap height, it becomes 1.2 times the cap height.
				// Example: cap 700 and ascent 1600 give 840.
				if (asc < messageCount.CapHeight)
				{
					asc = messageCount.CapHeight;
				}

				if (asc > 2 * messageCount.CapHeight)
				{
					asc = messageCount.CapHeight * 1.2;
				}
			}

			// A missing or non-negative descent becomes 15% of the ascent below the baseline.
			double desc = messageCount.Descent < 0 ? messageCount.Descent : -0.15 * asc;

			// For symbol fonts with no ascent in non-simple mode, the largest glyph width stands
			// in for the ascent.
			if (messageCount.ReduceSymbol)
			{
				if (messageCount.Ascent < 1 && !simpleFont)
				{
					// try to recover asc/desc for the math symbols within composite font such as Cambria Math (asc and desc is zero in OpenType)
					asc = 0d;
					for (int x = 0; x < g.Count; x++)
					{
						w = messageCount.DetachQueue(g[x].BuildAspect);
						if (g[x].BuildAspect == 32)
						{
							if (g[x].Text == TreeNodeService.ClearVector(18973))
							{
								w = w + (parentFilter.WordSpacing * 1000d / parentFilter.FontSize);
							}
						}

						if (w > asc)
						{
							asc = w;
						}
					}
					desc = -0.15 * asc;
				}
			}

			// force descender to be within certain reasonable limits
			if (desc < -asc)
			{
				desc = -0.15 * asc;
			}

			// Glyph metrics are in thousandths of the font size, so `fs` converts them to text
			// space.
			double fs = parentFilter.FontSize / 1000d;

			// calculate spans for glyphs
			double[] spans = new double[g.Count * 2];

			// Uses Tlm, not Tm, as the origin. Tlm is advanced below, so the next run starts where
			// this one ended.
			PdfMatrix m = new PdfMatrix(parentFilter.CTM);
			m.Multiply(parentFilter.Tlm);
			m.Translate(0d, parentFilter.TextRise);

			double charSpacingU = 0;
			// Character spacing is converted to glyph units. A zero font size leaves it at 0 and
			// avoids dividing by zero.
			if (parentFilter.FontSize != 0d)
			{
				charSpacingU = parentFilter.CharacterSpacing * 1000d / parentFilter.FontSize;
			}

			for (int z = 0; z < g.Count; z++)
			{
				PdfPoint[] gp = g[z].GlyphCorners;
				PdfPoint[] tgp = g[z].TypographicGlyphCorners;

				// The flag comes from the metrics' `UncheckEmulator`. When it is false, glyphs
				// advance along X by width; when it is true, they are centred on X and stacked
				// along Y.
				if (!simpleFont)
				{
					w = messageCount.DetachQueue(g[z].BuildAspect);

					if (g[z].BuildAspect == 32)
					{
						if (g[z].Text == TreeNodeService.ClearVector(18973))
						{
							w = w + (parentFilter.WordSpacing * 1000d / parentFilter.FontSize);
						}
					}

					// A span is a start and a width in glyph units, with the array adjustment
					// subtracted from the pen.
					spans[2 * z] = pX - gp[0].activeOptions;
					spans[2 * z + 1] = w;

					// Example: size 12 (`fs` 0.012), horizontal scaling 1, widths 500 and 600, no
					// adjustments. Glyph 0 spans x 0 to 6 and glyph 1 spans x 6 to 13.2, both with
					// heights up to asc×0.012.
					gp[0].activeOptions = (pX - gp[0].activeOptions) * fs * parentFilter.HorizontalScaling;
					gp[0].parentFilter = 0;

					gp[1].activeOptions = gp[0].activeOptions + (w * fs * parentFilter.HorizontalScaling);
					gp[1].parentFilter = 0;

					gp[2].activeOptions = gp[1].activeOptions;
					gp[2].parentFilter = asc * fs;

					gp[3].activeOptions = gp[0].activeOptions;
					gp[3].parentFilter = asc * fs;

					tgp[0].activeOptions = gp[0].activeOptions;
					tgp[0].parentFilter = desc * fs;

					tgp[1].activeOptions = gp[1].activeOptions;
					tgp[1].parentFilter = desc * fs;

					tgp[2].activeOptions = tgp[1].activeOptions;
					tgp[2].parentFilter = asc * fs;

					tgp[3].activeOptions = tgp[0].activeOptions;
					tgp[3].parentFilter = asc * fs;

					// The pen advances by the width plus character spacing. The span start already
					// accounts for the adjustment.
					pX = pX + w + charSpacingU;
				}
				else
				{
					// Reads `bbox[1]` as a half width and `bbox[2]` as a height for the box, and
					// uses `bbox[0]` as the advance along Y.
					double[] bbox = messageCount.ExtractFile(g[z].BuildAspect);

					w = bbox[1] * 2;

					spans[2 * z] = 0;
					spans[2 * z + 1] = w;

					double x0 = gp[0].activeOptions;

					gp[0].activeOptions = -bbox[1] * fs * parentFilter.HorizontalScaling;
					// Y starts at the pen `pY` less the height, shifted by the array adjustment
					// `x0`.
					gp[0].parentFilter = (-bbox[2] + pY - x0) * fs;

					gp[1].activeOptions = gp[0].activeOptions + (w * fs * parentFilter.HorizontalScaling);
					gp[1].parentFilter = gp[0].parentFilter;

					gp[2].activeOptions = gp[1].activeOptions;
					gp[2].parentFilter = gp[1].parentFilter + (bbox[2] * fs);

					gp[3].activeOptions = gp[0].activeOptions;
					gp[3].parentFilter = gp[0].parentFilter + (bbox[2] * fs);

					tgp[0].activeOptions = gp[0].activeOptions;
					tgp[0].parentFilter = gp[0].parentFilter + ((bbox[0] + bbox[2]) * fs);

					tgp[1].activeOptions = gp[1].activeOptions;
					tgp[1].parentFilter = gp[0].parentFilter + ((bbox[0] + bbox[2]) * fs);

					tgp[2].activeOptions = tgp[1].activeOptions;
					tgp[2].parentFilter = gp[2].parentFilter;

					tgp[3].activeOptions = tgp[0].activeOptions;
					tgp[3].parentFilter = gp[3].parentFilter;

					// A zero `bbox[0]` advances by minus the box height instead.
					double nY = bbox[0];
					if (nY == 0)
					{
						nY = -bbox[2];
					}
					pY = pY + nY + charSpacingU;
				}

				// Moves both boxes from text space into device space through CTM×Tlm plus the
				// rise.
				m.TransformPoints(gp);
				m.TransformPoints(tgp);
			}

			// advance the text line matrix by the total span
			double totalSpanLen = 0;
			if (g.Count > 0)
			{
				// The last start plus the last width gives the run length. Example above: 500+600
				// = 1100, so Tlm moves 13.2. The last glyph's character spacing is not included.
				totalSpanLen = spans[spans.Length - 2] + spans[spans.Length - 1];
			}

			// An empty run leaves Tlm where it was.
			parentFilter.Tlm.Translate(totalSpanLen * fs * parentFilter.HorizontalScaling, 0d);

			if (versionPosition != null)
			{
				if (versionPosition.OrderMenuItem != null)
				{
					// Glyphs outside the area are removed, and spans are rebuilt to match the
					// remaining glyphs.
					spans = this.SelectServer(g, versionPosition.OrderMenuItem, versionPosition.IncludePartialMatches, spans);
				}
			}

			// process glyphs collection for space gaps and adjust text based on span gaps and threshold
			StringBuilder sb = new StringBuilder();
			List<int> spaceGlyphs = new List<int>();

			for (int s = 0; s < spans.Length; s = s + 2)
			{
				// check threshold conditions and add space if needed
				if (s != 0)
				{
					// The gap is this start minus the end of the previous glyph. Example: previous
					// span 0/500 and next start 700 give a gap of 200, which reaches a threshold
					// of 128. In the stacked branch every start is 0, so the gap is minus the
					// previous width.
					if (spans[s] - (spans[s - 2] + spans[s - 1]) >= cancelID)
					{
						if (g[s / 2].Text != TreeNodeService.ClearVector(18973))
						{
							if (g[(s - 2) / 2].Text != TreeNodeService.ClearVector(18973))
							{
								sb.Append(TreeNodeService.ClearVector(18973));

								// add the index of the glyph space is added before
								spaceGlyphs.Add(s / 2);
							}
						}
					}
				}

				// append glyph's text to fragment text
				sb.Append(g[s / 2].Text);
			}

			// now add glyphs for space gaps
			for (int s = 0; s < spaceGlyphs.Count; s++)
			{
				// Each insertion shifts later glyphs by one, so the i-th recorded index is offset
				// by i. Example: recorded indices 2 and 5 insert at 2 and then 6.
				this.CopyFunction(g, spaceGlyphs[s] + s);
			}

			activeOptions.Text = sb.ToString();
		}

		// add space glyph between glyph with index and previous glyph
		private void CopyFunction(PdfTextGlyphCollection activeOptions, int parentFilter)
		{
			// The inserted glyph has code 0, is flagged through `CheckVector`, and carries the
			// encoded space text.
			PdfTextGlyph sp = new PdfTextGlyph();
			sp.CheckVector = true;
			sp.Text = TreeNodeService.ClearVector(18973);
			sp.BuildAspect = 0;
			sp.NavigateGroup = 1;
			sp.GlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

			// Before the first glyph, the space spans from x 0 to that glyph's left edge, at that
			// glyph's heights.
			if (parentFilter == 0)
			{
				sp.GlyphCorners[0].X = 0;
				sp.GlyphCorners[0].Y = activeOptions[0].GlyphCorners[0].Y;

				sp.GlyphCorners[1].X = activeOptions[0].GlyphCorners[0].X;
				sp.GlyphCorners[1].Y = activeOptions[0].GlyphCorners[0].Y;

				sp.GlyphCorners[2].X = activeOptions[0].GlyphCorners[3].X;
				sp.GlyphCorners[2].Y = activeOptions[0].GlyphCorners[3].Y;

				sp.GlyphCorners[3].X = 0;
				sp.GlyphCorners[3].Y = activeOptions[0].GlyphCorners[3].Y;


				sp.TypographicGlyphCorners[0].X = 0;
				sp.TypographicGlyphCorners[0].Y = activeOptions[0].TypographicGlyphCorners[0].Y;

				sp.TypographicGlyphCorners[1].X = activeOptions[0].TypographicGlyphCorners[0].X;
				sp.TypographicGlyphCorners[1].Y = activeOptions[0].TypographicGlyphCorners[0].Y;

				sp.TypographicGlyphCorners[2].X = activeOptions[0].TypographicGlyphCorners[3].X;
				sp.TypographicGlyphCorners[2].Y = activeOptions[0].TypographicGlyphCorners[3].Y;

				sp.TypographicGlyphCorners[3].X = 0;
				sp.TypographicGlyphCorners[3].Y = activeOptions[0].TypographicGlyphCorners[3].Y;
			}
			else
			{
				// Otherwise it fills the gap from the previous glyph's right edge (corners 1 and
				// 2) to this glyph's left edge (corners 0 and 3).
				sp.GlyphCorners[0].X = activeOptions[parentFilter - 1].GlyphCorners[1].X;
				sp.GlyphCorners[0].Y = activeOptions[parentFilter - 1].GlyphCorners[1].Y;

				sp.GlyphCorners[1].X = activeOptions[parentFilter].GlyphCorners[0].X;
				sp.GlyphCorners[1].Y = activeOptions[parentFilter].GlyphCorners[0].Y;

				sp.GlyphCorners[2].X = activeOptions[parentFilter].GlyphCorners[3].X;
				sp.GlyphCorners[2].Y = activeOptions[parentFilter].GlyphCorners[3].Y;

				sp.GlyphCorners[3].X = activeOptions[parentFilter - 1].GlyphCorners[2].X;
				sp.GlyphCorners[3].Y = activeOptions[parentFilter - 1].GlyphCorners[2].Y;

				sp.TypographicGlyphCorners[0].X = activeOptions[parentFilter - 1].TypographicGlyphCorners[1].X;
				sp.TypographicGlyphCorners[0].Y = activeOptions[parentFilter - 1].TypographicGlyphCorners[1].Y;

				sp.TypographicGlyphCorners[1].X = activeOptions[parentFilter].TypographicGlyphCorners[0].X;
				sp.TypographicGlyphCorners[1].Y = activeOptions[parentFilter].TypographicGlyphCorners[0].Y;

				sp.TypographicGlyphCorners[2].X = activeOptions[parentFilter].TypographicGlyphCorners[3].X;
				sp.TypographicGlyphCorners[2].Y = activeOptions[parentFilter].TypographicGlyphCorners[3].Y;

				sp.TypographicGlyphCorners[3].X = activeOptions[parentFilter - 1].TypographicGlyphCorners[2].X;
				sp.TypographicGlyphCorners[3].Y = activeOptions[parentFilter - 1].TypographicGlyphCorners[2].Y;
			}

			// Placed at the index it precedes, so the space sits between the two glyphs in the
			// collection.
			activeOptions.OrderNetwork(parentFilter, sp);
		}

		// remove glyphs & adjust spans for given area
		private double[] SelectServer(PdfTextGlyphCollection activeOptions, PdfStandardRectangle parentFilter, bool messageCount, double[] cancelID)
		{
			int c;
			int x = 0;
			List<double> t = new List<double>(cancelID.Length);
			// Walks from the last glyph backwards, so removing a glyph by index never shifts one
			// not yet visited.
			for (c = activeOptions.Count - 1; c >= 0; c--)
			{
				x = 0;
				for (int z = 0; z < activeOptions[c].GlyphCorners.Length; z++)
				{
					if (parentFilter.IsPointInRectangle(activeOptions[c].GlyphCorners[z]))
					{
						x++;
						if (messageCount)
						{
							break;
						}
					}
				}

				// add the spans of the selected glyph to the head of the list
				if (x == 4 || (x > 0 && messageCount))
				{
					// A glyph is kept when all four corners are inside, or when any corner is
					// inside and partial matches are allowed. Inserting its span pair at the head
					// keeps the list in glyph order.
					t.Insert(0, cancelID[2 * c]);
					t.Insert(1, cancelID[2 * c + 1]);
				}
				else
				{
					// remove it from collection
					activeOptions.ClearVector(c);
				}
			}

			cancelID = t.ToArray();

			// Rebases the starts so the first kept glyph begins at 0. Example: spans [0,500,
			// 500,600, 1100,400] keeping glyphs 1 and 2 give [0,600, 600,400].
			if (cancelID.Length != 0)
			{
				// adjust values for Tj to the first match in glyphs collection
				double xs = cancelID[0];
				for (c = 0; c < cancelID.Length; c = c + 2)
				{
					cancelID[c] = cancelID[c] - xs;
				}
			}

			return cancelID;
		}
		#endregion
		#endregion
	}
}
