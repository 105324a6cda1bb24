using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	/// <summary>
	/// Context subtable that matches covered glyphs against rule sets and rewrites the matched
	/// sequence through other lookups.
	/// </summary>
	internal class OptionsInvoker : OptionsInfo
	{
		/// <summary>
		/// Coverage table.
		/// </summary>
		private ComponentQueue optionsPosition;

		/// <summary>
		/// Rule sets, one for each coverage index.
		/// </summary>
		private SelectionProvider[][] handlerCollection;

		internal OptionsInvoker()
			: base()
		{ }

		internal ComponentQueue UncheckBitmap
		{
			get { return this.optionsPosition; }
		}
		internal SelectionProvider[][] ViewIcon
		{
			get { return this.handlerCollection; }
		}

		/// <summary>
		/// Reads the context subtable data from the font file.
		/// </summary>
		/// <param name="stream">The stream that holds the OpenType font data.</param>
		/// <returns>An instance of OptionsInvoker class. If the font table is not valid the IsValid property returns false.</returns>
		internal static OptionsInvoker RemoveDialog(Stream stream)
		{
			// The substitutions are defined in an array for each context

			long startPosition = stream.Position;

			OptionsInvoker contextSubtable = new OptionsInvoker();

			contextSubtable.urlInstance = OtfTable.JoinImage(stream, ref contextSubtable.isValid);

			ushort coverageOffset = OtfTable.JoinImage(stream, ref contextSubtable.isValid);

			ushort substSetCount = OtfTable.JoinImage(stream, ref contextSubtable.isValid);

			ushort[] substRuleSetOffsets = new ushort[(int)substSetCount];

			OtfTable.RegisterBitmap(stream, substRuleSetOffsets, ref contextSubtable.isValid);

			if (coverageOffset > 0)
			{
				// The offset to the table is not null (0). Seeks the stream position to the beginning of the CoverageTable data.
				long offset = stream.Seek(startPosition + coverageOffset, SeekOrigin.Begin);

				contextSubtable.optionsPosition = MivaFen.Mono.ComponentQueue.AllocateMenu(stream);
			}

			contextSubtable.handlerCollection = new SelectionProvider[(int)substSetCount][];

			ushort substCount;

			for (int i = 0; i < substSetCount; i++)
			{
				// A zero offset leaves the rule set null for that coverage index.
				if (substRuleSetOffsets[i] != 0)
				{
					long offset = stream.Seek(startPosition + substRuleSetOffsets[i], SeekOrigin.Begin);

					substCount = OtfTable.JoinImage(stream, ref contextSubtable.isValid);

					ushort[] substRuleOffsets = new ushort[(int)substCount];

					OtfTable.RegisterBitmap(stream, substRuleOffsets, ref contextSubtable.isValid);

					contextSubtable.handlerCollection[i] = new SelectionProvider[(int)substCount];

					for (int j = 0; j < substCount; j++)
					{
						// Rule offsets are relative to their rule set, so the rule-set offset is
						// added to the subtable start.
						offset = stream.Seek(startPosition + substRuleSetOffsets[i] + substRuleOffsets[j], SeekOrigin.Begin);

						contextSubtable.handlerCollection[i][j] = MivaFen.Mono.SelectionProvider.AllocateMenu(stream);
					}
				}
			}
			return contextSubtable;
		}



		/// <summary>
		/// Replaces the glyphs based on index array find in the Context lookup.
		/// </summary>
		/// <param name="syncObjectHandle">An array of original glyphs.</param>
		/// <returns>An array of glyphs after substitution.</returns>
		internal override ushort[] OpenControl(params ushort[] syncObjectHandle)
		{
			System.Collections.Generic.List<ushort> t = new System.Collections.Generic.List<ushort>(syncObjectHandle.Length);

			bool stop;

			for (int i = 0; i < syncObjectHandle.Length; i++)
			{
				stop = false;

				// This needs a coverage table; a zero coverage offset when reading makes this call
				// throw.
				int ndx = this.optionsPosition.DisposeGroup(syncObjectHandle[i]);

				if (ndx != -1 && ndx < this.handlerCollection.Length && this.handlerCollection[ndx] != null)
				{
					// Rules are tried in order, and the first rule whose input, backtrack and
					// lookahead all match is applied.
					foreach (SelectionProvider substRule in this.handlerCollection[ndx])
					{
						int j, k;

						for (j = 0, k = i + 1; k < syncObjectHandle.Length && j < substRule.ReduceAspect.Length; k++, j++)
						{
							if (syncObjectHandle[k] != substRule.ReduceAspect[j])
							{
								break;
							}
						}

						// test input sequence if any context matches the g[i], g[i+1], ...
						if (j == substRule.ReduceAspect.Length)
						{
							// Backtrack glyphs are compared moving backwards from the glyph before
							// the current one, so the first backtrack entry is the nearest
							// preceding glyph.
							for (j = 0, k = i - 1; k >= 0 && j < substRule.HidePage.Length; k--, j++)
							{
								if (syncObjectHandle[k] != substRule.HidePage[j])
								{
									break;
								}
							}

							// test backtrack input sequence
							if (j == substRule.HidePage.Length)
							{
								// test lookahead input sequence
								for (j = 0, k = i + substRule.ReduceAspect.Length + 1; k < syncObjectHandle.Length && j < substRule.ExitOutline.Length; k++, j++)
								{
									if (syncObjectHandle[k] != substRule.ExitOutline[j])
									{
										break;
									}
								}


								if (j == substRule.ExitOutline.Length)
								{
									// context matches the current input, so perform substitutions
									int[] posLookupRecords = substRule.AddView;

									ushort[] matched = new ushort[substRule.ReduceAspect.Length + 1];

									System.Array.Copy(syncObjectHandle, i, matched, 0, matched.Length);

									// Records come in pairs of sequence index and lookup index; an
									// odd last value is ignored.
									for (j = 0; j + 1 < posLookupRecords.Length; j += 2)
									{
										int sequenceIndex = posLookupRecords[j];

										int lookupListIndex = posLookupRecords[j + 1];

										int g;

										// Sequence index 0 is the covered glyph, and index n is
										// the n-th entry of the rest of the input sequence.
										if (sequenceIndex == 0)
										{
											g = matched[0];
										}
										else if (sequenceIndex > 0 && sequenceIndex <= substRule.ReduceAspect.Length)
										{
											g = matched[sequenceIndex];
										}
										else
										{
											// Records whose sequence index falls outside the
											// matched input add nothing to the output.
											continue;
										}

										ActivitySite lookup = FindLookup(lookupListIndex);

										if (lookup != null)
										{
											g = lookup.DisableDrive(g);
										}

										// Glyphs named by records are replaced; matched input
										// glyphs with no record are kept as they are.
										matched[sequenceIndex] = (ushort)g;
									}

									t.AddRange(matched);

									stop = true;

									// Skips the matched input glyphs; the loop increment then
									// moves past the covered glyph.
									i += substRule.ReduceAspect.Length;

									break;
								}
							}
						}
					}
				}

				if (!stop)
					t.Add(syncObjectHandle[i]);
			}
			return t.ToArray();
		}


		private ActivitySite FindLookup(int lookupListIndex)
		{
			object lookups = OpenQueue.CleanPath.AllocateTextFile;
			System.Collections.IList list = lookups as System.Collections.IList;
			// The range check only runs when the lookups are an IList; in every other case the
			// index is used unchecked.
			if (list != null && (lookupListIndex < 0 || lookupListIndex >= list.Count))
			{
				return null;
			}
			return OpenQueue.CleanPath.AllocateTextFile[lookupListIndex] as ActivitySite;
		}

		internal override bool GenerateStore(int syncObjectHandle)
		{
			return this.optionsPosition.GenerateStore(syncObjectHandle);
		}
		public override string ToString()
		{
			return ClientSettings.CloneDirectory(130814);
		}
	}
}
