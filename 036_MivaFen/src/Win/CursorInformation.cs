/*
 * Parses two rule tables from a font stream and applies their rules to glyph arrays.
 * SolutionCollection reads a header of offsets relative to its own start. From those it builds one
 * coverage table, three class tables and a jagged array of rule records. Its AttachConnection
 * matches each covered glyph's rules by class over input, backtrack and lookahead, then rewrites
 * the matched glyphs through lookups. AssistantDictionary reads three arrays of coverage tables
 * and a flat list of (position, lookup) pairs, and its AttachConnection matches coverage per
 * position instead of class. Aspect and ResourceTable parse the same sequential rule record.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	#region GSUB

	/// <summary>
	/// Rule table whose rules are chosen and matched by glyph class. It keeps one coverage table,
	/// three class tables and per-class rule lists in the fields below.
	/// </summary>
	internal class SolutionCollection : TemplateManager
	{
		#region Constructors

		internal SolutionCollection()
		{

		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Expects the stream at the table start. Each header offset is added to that position, and
		/// each sub-record offset is also added to its lookup's own start. All reads share
		/// table.isValid by reference. A zero offset skips that part and leaves the field null. A
		/// zero lookup offset leaves that nodeCollection slot null, which AttachConnection checks
		/// for. The stream is left wherever the last parse stopped.
		/// </summary>
		internal static SolutionCollection DeleteFunction(Stream lastFont)
		{
			// Base position for all offsets below. The header fields are all read in fixed order
			// before any seek, because seeking moves the stream away from them.
			long startingOffset = lastFont.Position;

			SolutionCollection table = new SolutionCollection();

			table.rootVariable = DetachMethod(lastFont, ref table.isValid);
			ushort scriptListOffset = DetachMethod(lastFont, ref table.isValid);
			ushort featureListOffset = DetachMethod(lastFont, ref table.isValid);
			ushort lookupListOffset = DetachMethod(lastFont, ref table.isValid);
			ushort featureVariationsOffset = DetachMethod(lastFont, ref table.isValid);
			ushort lookupCount = DetachMethod(lastFont, ref table.isValid);
			// lookupCount sizes both the offset array and nodeCollection, so a count of 0 gives
			// empty arrays and no rules.
			ushort[] lookupOffsets = new ushort[lookupCount];
			ReduceImage(lastFont, lookupOffsets, ref table.isValid);

			if (scriptListOffset > 0)
			{
				lastFont.Seek(startingOffset + scriptListOffset, SeekOrigin.Begin);
				table.queryPosition = ContextToken.CheckDialog(lastFont);
			}

			if (featureListOffset > 0)
			{
				long featureTableHeaderStart = lastFont.Seek(startingOffset + featureListOffset, SeekOrigin.Begin);
				table.wrapperEnabled = TextFileDictionary.CheckDialog(lastFont);
			}

			if (lookupListOffset > 0)
			{
				lastFont.Seek(startingOffset + lookupListOffset, SeekOrigin.Begin);
				table.uriID = TextFileDictionary.CheckDialog(lastFont);
			}

			if (featureVariationsOffset > 0)
			{
				long featureVariationsStart = lastFont.Seek(startingOffset + featureVariationsOffset, SeekOrigin.Begin);
				table.cancelAvailable = TextFileDictionary.CheckDialog(lastFont);
			}

			table.nodeCollection = new Aspect[lookupCount][];

			for (int i = 0; i < lookupCount; i++)
			{
				if (lookupOffsets[i] != 0)
				{
					lastFont.Seek(startingOffset + lookupOffsets[i], SeekOrigin.Begin);
					ushort subTableCount = DetachMethod(lastFont, ref table.isValid);
					ushort[] subTableOffsets = new ushort[subTableCount];
					ReduceImage(lastFont, subTableOffsets, ref table.isValid);

					table.nodeCollection[i] = new Aspect[subTableCount];

					for (int j = 0; j < subTableCount; j++)
					{
						// Example: with the table at 100, a lookup offset of 40 and a sub-record
						// offset of 8, this seeks to 148.
						long pos = lastFont.Seek(startingOffset + lookupOffsets[i] + subTableOffsets[j], SeekOrigin.Begin);

						table.nodeCollection[i][j] = Aspect.CheckDialog(lastFont);
					}
				}
			}

			return table;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Coverage of first glyphs; AttachConnection tries rules only for glyphs found here.
		/// </summary>
		private ContextToken queryPosition;

		/// <summary>
		/// Class table applied to backtrack glyphs, the ones before the current glyph.
		/// </summary>
		private TextFileDictionary wrapperEnabled;

		/// <summary>
		/// Class table for the current glyph and the input glyphs after it. The current glyph's
		/// class here also selects the row of nodeCollection.
		/// </summary>
		private TextFileDictionary uriID;

		/// <summary>
		/// Class table applied to lookahead glyphs past the input run.
		/// </summary>
		private TextFileDictionary cancelAvailable;

		/// <summary>
		/// Rule records indexed first by class, then in order; the first record that matches in a
		/// row wins.
		/// </summary>
		private Aspect[][] nodeCollection;

		#endregion

		#region Properties

		internal ContextToken CheckAssistant
		{
			get { return queryPosition; }
		}

		internal TextFileDictionary LoadAddin
		{
			get { return wrapperEnabled; }
		}

		internal TextFileDictionary ExtractConfig
		{
			get { return uriID; }
		}

		internal TextFileDictionary DeleteRegistry
		{
			get { return cancelAvailable; }
		}

		internal Aspect[][] OrderSolution
		{
			get { return nodeCollection; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Walks the glyphs from left to right and tries each rule of the input class of the
		/// current glyph. The first rule that matches input, backtrack and lookahead wins. A glyph
		/// that no rule matches is copied unchanged. A match emits its whole input sequence, with
		/// each substitution pair applied at its position.
		/// </summary>
		internal override ushort[] AttachConnection(params ushort[] lastFont)
		{
			List<ushort> results = new List<ushort>(lastFont.Length);

			for (int i = 0; i < lastFont.Length; i++)
			{
				bool substituted = false;

				// -1 means the glyph is not covered, so it is copied unchanged below.
				int index = queryPosition.LoadServer(lastFont[i]);
				if (index != -1)
				{
					int tagIndex = uriID.ExtractAspect(lastFont[i]);

					if (tagIndex != -1 && tagIndex < nodeCollection.Length && nodeCollection[tagIndex] != null)
					{
						Aspect[] aspects = nodeCollection[tagIndex];

						foreach (Aspect aspect in aspects)
						{
							int j = 0;
							int offset = 1;
							// Input run: compares the classes of glyphs from i+1 onward with
							// BatchBuildNetwork. If the text ends before all entries match, j
							// stays short and the rule fails.
							while (i + offset < lastFont.Length && j < aspect.BatchBuildNetwork.Length)
							{
								tagIndex = uriID.ExtractAspect(lastFont[i + offset]);

								if (tagIndex != aspect.BatchBuildNetwork[j])
								{
									break;
								}

								offset++;
								j++;
							}

							if (j == aspect.BatchBuildNetwork.Length)
							{
								j = 0;
								offset = 1;
								// Backtrack walks from i-1 toward the start, so SaveForm[0] is
								// compared with the glyph just before i.
								while (i - offset >= 0 && j < aspect.SaveForm.Length)
								{
									tagIndex = wrapperEnabled.ExtractAspect(lastFont[i - offset]);

									if (tagIndex != aspect.SaveForm[j])
									{
										break;
									}

									offset++;
									j++;
								}

								if (j == aspect.SaveForm.Length)
								{
									j = 0;
									// Lookahead begins just after the input run; with 2 input
									// entries it starts at i+3.
									offset = 1 + aspect.BatchBuildNetwork.Length;
									while (i + offset < lastFont.Length && j < aspect.UnregisterTextFile.Length)
									{
										tagIndex = cancelAvailable.ExtractAspect(lastFont[i + offset]);

										if (tagIndex != aspect.UnregisterTextFile[j])
										{
											break;
										}

										offset++;
										j++;
									}

									if (j == aspect.UnregisterTextFile.Length)
									{
										// Flat list of pairs: even entries are positions in the
										// matched run, odd entries are indexes into the lookup
										// list. The loop bound ignores a trailing odd entry.
										int[] substitutes = aspect.ExitPartition;

										System.Collections.ICollection lookups = DeleteTeltanex.EnableTeltanex.IncreaseForm;
										// Holds the current glyph plus its input glyphs. The input
										// loop already proved these positions exist, so the copy
										// stays in bounds.
										ushort[] matched = new ushort[aspect.BatchBuildNetwork.Length + 1];
										Array.Copy(lastFont, i, matched, 0, matched.Length);

										for (j = 0; j + 1 < substitutes.Length; j += 2)
										{
											int k = substitutes[j];
											int substituteIndex = substitutes[j + 1];
											if (k < 0 || k > aspect.BatchBuildNetwork.Length)
											{
												continue;
											}
											// Position 0 is the actual glyph. Higher positions
											// take the glyph read from the text at that input
											// position.
											int glyphIndex = matched[k];
											// An index outside the list, or an entry that is not a
											// TextFileStream, leaves the glyph unchanged. The
											// glyph is read back from matched, so two pairs for
											// the same position chain: the second lookup acts on
											// the first one's output.
											TextFileStream lookup = (substituteIndex >= 0 && substituteIndex < lookups.Count) ? (DeleteTeltanex.EnableTeltanex.IncreaseForm[substituteIndex]) as TextFileStream : null;
											if (lookup != null)
											{
												glyphIndex = lookup.AllocateControl((ushort)(glyphIndex));
											}
											matched[k] = (ushort)(glyphIndex);
										}
										// The whole run is emitted, so this run keeps its length
										// in the output.
										results.AddRange(matched);

										substituted = true;
										// Together with the loop's i++, this moves past the run;
										// with 2 input entries, i goes from 5 to 8.
										i += aspect.BatchBuildNetwork.Length; //skip all next processed glyphs
										break;
									}
								}
							}
						}
					}
				}

				if (!substituted)
				{
					results.Add(lastFont[i]);
				}
			}

			return results.ToArray();
		}

		/// <summary>
		/// Coverage test for a single glyph, handed to the coverage table.
		/// </summary>
		internal override bool EnableTreeNode(int lastFont)
		{
			return queryPosition.EnableTreeNode(lastFont);
		}

		#endregion

		public override String ToString()
		{
			return ActivatorEditor.ConnectActivity(164414);
		}
	}

	#endregion

	#region GPOS

	/// <summary>
	/// Rule table matched by one coverage table per position rather than by class.
	/// </summary>
	internal class AssistantDictionary : TemplateManager
	{
		#region Constructors

		internal AssistantDictionary()
		{

		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Reads three counted offset arrays in sequence; each ushort read first is used as the
		/// length of the array after it, not as a position. It then reads a count of records, and
		/// AttachTeltanex fills count*2 ints. Only after all header reads does it seek, relative to
		/// the table start, to each nonzero offset to parse a coverage table. Zero offsets leave
		/// null slots.
		/// </summary>
		internal static AssistantDictionary InsertActivator(Stream lastFont)
		{
			long startingOffset = lastFont.Position;

			AssistantDictionary table = new AssistantDictionary();

			table.rootVariable = DetachMethod(lastFont, ref table.isValid);
			ushort scriptListOffset = DetachMethod(lastFont, ref table.isValid);
			ushort scriptListLength = scriptListOffset;
			ushort[] scriptListOffsets = new ushort[scriptListLength];
			ReduceImage(lastFont, scriptListOffsets, ref table.isValid);
			table.activeVersion = new ContextToken[scriptListLength];

			ushort featureListOffset = DetachMethod(lastFont, ref table.isValid);
			ushort featureListLength = featureListOffset;
			ushort[] featureListOffsets = new ushort[featureListLength];
			ReduceImage(lastFont, featureListOffsets, ref table.isValid);
			table.timerCache = new ContextToken[featureListLength];

			ushort lookupListOffset = DetachMethod(lastFont, ref table.isValid);
			ushort lookupListLength = lookupListOffset;
			ushort[] lookupListOffsets = new ushort[lookupListLength];
			ReduceImage(lastFont, lookupListOffsets, ref table.isValid);
			table.currentNames = new ContextToken[lookupListLength];

			ushort parameterReferenceCount = DetachMethod(lastFont, ref table.isValid);
			// Two ints per record: a position and a lookup index, as AttachConnection reads them.
			table.previousWindow = new int[parameterReferenceCount * 2];
			AttachTeltanex(lastFont, table.previousWindow, ref table.isValid);

			for (int i = 0; i < scriptListLength; i++)
			{
				if (scriptListOffsets[i] > 0)
				{
					lastFont.Seek(startingOffset + scriptListOffsets[i], SeekOrigin.Begin);
					table.activeVersion[i] = ContextToken.CheckDialog(lastFont);
				}
			}

			for (int i = 0; i < featureListLength; i++)
			{
				if (featureListOffsets[i] > 0)
				{
					long featureTableHeaderStart = lastFont.Seek(startingOffset + featureListOffsets[i], SeekOrigin.Begin);
					table.timerCache[i] = ContextToken.CheckDialog(lastFont);
				}
			}

			for (int i = 0; i < lookupListLength; i++)
			{
				if (lookupListOffsets[i] > 0)
				{
					lastFont.Seek(startingOffset + lookupListOffsets[i], SeekOrigin.Begin);
					table.currentNames[i] = ContextToken.CheckDialog(lastFont);
				}
			}

			return table;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Backtrack coverages, one per glyph before the input run.
		/// </summary>
		private ContextToken[] activeVersion;

		/// <summary>
		/// Input coverages, one per glyph of the run that starts at the current glyph.
		/// </summary>
		private ContextToken[] timerCache;

		/// <summary>
		/// Lookahead coverages for the glyphs after the input run.
		/// </summary>
		private ContextToken[] currentNames;

		/// <summary>
		/// Flat (position, lookup index) pairs.
		/// </summary>
		private int[] previousWindow;

		#endregion

		#region Properties

		internal ContextToken[] RegisterDisk
		{
			get { return activeVersion; }
		}

		internal ContextToken[] BatchBuildDirectory
		{
			get { return timerCache; }
		}

		internal ContextToken[] RemoveStub
		{
			get { return currentNames; }
		}

		internal int[] ExitPartition
		{
			get { return previousWindow; }
		}

		#endregion

		#region Public Methods

		internal override ushort[] AttachConnection(params ushort[] lastFont)
		{
			List<ushort> results = new List<ushort>(lastFont.Length);

			for (int i = 0; i < lastFont.Length; i++)
			{
				bool substituted = false;

				int sequenceLength = 0;
				// Counts how many consecutive glyphs from i pass their coverage. A run shorter
				// than timerCache means no match at i.
				for (int j = i; j < lastFont.Length && sequenceLength < timerCache.Length; j++, sequenceLength++)
				{
					int index = timerCache[sequenceLength].LoadServer(lastFont[j]);

					if (index == -1)
					{
						break;
					}
				}

				if (sequenceLength == timerCache.Length)
				{
					sequenceLength = 0;
					// Backtrack checks glyph i-1 against activeVersion[0], i-2 against
					// activeVersion[1], and so on.
					for (int j = i - 1; j >= 0 && sequenceLength < activeVersion.Length; j--, sequenceLength++)
					{
						int index = activeVersion[sequenceLength].LoadServer(lastFont[j]);

						if (index == -1)
						{
							break;
						}
					}

					if (sequenceLength == activeVersion.Length)
					{
						sequenceLength = 0;
						// Lookahead starts right after the input run.
						for (int j = i + timerCache.Length; j < lastFont.Length && sequenceLength < currentNames.Length; j++, sequenceLength++)
						{
							int index = currentNames[sequenceLength].LoadServer(lastFont[j]);

							if (index == -1)
							{
								break;
							}
						}

						if (sequenceLength == currentNames.Length)
						{
							sequenceLength = 0;

							// Output is built from the pairs alone: one glyph for each pair that
							// points inside the text, in pair order. The emitted count therefore
							// follows the pairs, not the run length. Pairs pointing past the end
							// of the text are skipped.
							for (; sequenceLength < previousWindow.Length; sequenceLength += 2)
							{
								// The mask keeps the low 16 bits, so both values are non-negative;
								// 0x10003 becomes 3. This is why the lookup index needs only an
								// upper bound check.
								int index = previousWindow[sequenceLength] & 0xFFFF;
								int lookupIndex = previousWindow[sequenceLength + 1] & 0xFFFF;

								if (i + index >= lastFont.Length)
								{
									continue;
								}

								// The glyph is taken from the text, not from earlier output, so
								// pairs do not chain. Example: pairs {0, 2, 1, 5} emit glyph i
								// through lookup 2, then glyph i+1 through lookup 5.
								int modifierGlyph = lastFont[i + index];
								System.Collections.ICollection lookups = DeleteTeltanex.EnableTeltanex.IncreaseForm;
								TextFileStream lookup = (lookupIndex < lookups.Count) ? (DeleteTeltanex.EnableTeltanex.IncreaseForm[lookupIndex]) as TextFileStream : null;
								if (lookup != null)
								{
									modifierGlyph = lookup.AllocateControl((ushort)(modifierGlyph));
								}

								results.Add((ushort)(modifierGlyph));
							}

							substituted = true;
							// With the loop's i++, this lands on the first glyph after the input
							// run; for a 3-glyph run, i goes from 4 to 7.
							i = i + timerCache.Length - 1;
						}
					}
				}

				if (!substituted)
				{
					results.Add(lastFont[i]);
				}

			}

			return results.ToArray();
		}

		internal override bool EnableTreeNode(int lastFont)
		{
			// Uses only the first input coverage, the one tested at the current glyph.
			return timerCache[0].EnableTreeNode(lastFont);
		}

		#endregion

		#region Overrides

		public override String ToString()
		{
			return ActivatorEditor.ConnectActivity(164483);
		}

		#endregion
	}

	#endregion

	/// <summary>
	/// Rule record read straight from the current stream position with no seeks; Aspect parses the
	/// same layout.
	/// </summary>
	internal class ResourceTable : OtfTable
	{
		public ResourceTable()
			: base()
		{

		}

		/// <summary>
		/// Reads in order: backtrack count and values, input count and values, lookahead count and
		/// values, then record count and pairs. The input count includes the current glyph, which
		/// is not stored, so a count of 3 reads 2 values. Math.Max turns a count of 0 into an empty
		/// array instead of a negative size.
		/// </summary>
		internal static ResourceTable CheckDialog(Stream lastFont)
		{
			ResourceTable coverage = new ResourceTable();

			ushort glyphCount = DetachMethod(lastFont, ref coverage.isValid);
			coverage.nodeCache = new int[glyphCount];
			ReduceImage(lastFont, coverage.nodeCache, ref coverage.isValid);

			coverage.activeVariable = DetachMethod(lastFont, ref coverage.isValid);
			coverage.nameList = new int[Math.Max(0, coverage.activeVariable - 1)];
			ReduceImage(lastFont, coverage.nameList, ref coverage.isValid);

			ushort classValueArrayCount = DetachMethod(lastFont, ref coverage.isValid);
			coverage.captionInitialized = new int[classValueArrayCount];
			ReduceImage(lastFont, coverage.captionInitialized, ref coverage.isValid);

			ushort rangeCount = DetachMethod(lastFont, ref coverage.isValid);
			// Two ints per record: a position in the run and a lookup index.
			coverage.previousWindow = new int[rangeCount * 2];
			ReduceImage(lastFont, coverage.previousWindow, ref coverage.isValid);

			return coverage;
		}

		#region Fields

		private int[] nodeCache;

		private ushort activeVariable;

		private int[] nameList;

		private int[] captionInitialized;

		private int[] previousWindow;

		#endregion

		#region Properties

		internal int[] SaveForm
		{
			get { return nodeCache; }
		}

		internal int[] BatchBuildNetwork
		{
			get { return nameList; }
		}

		internal int[] UnregisterTextFile
		{
			get { return captionInitialized; }
		}

		internal int[] ExitPartition
		{
			get { return previousWindow; }
		}

		#endregion
	}

	/// <summary>
	/// Rule record consumed by SolutionCollection; its layout is the same as ResourceTable's.
	/// </summary>
	internal class Aspect : OtfTable
	{
		public Aspect()
			: base()
		{

		}

		/// <summary>
		/// Same sequential read as ResourceTable.CheckDialog; the caller must seek to the record
		/// first.
		/// </summary>
		internal static Aspect CheckDialog(Stream lastFont)
		{
			Aspect coverage = new Aspect();

			ushort glyphCount = DetachMethod(lastFont, ref coverage.isValid);
			coverage.nodeCache = new int[glyphCount];
			ReduceImage(lastFont, coverage.nodeCache, ref coverage.isValid);

			coverage.activeVariable = DetachMethod(lastFont, ref coverage.isValid);
			coverage.nameList = new int[Math.Max(0, coverage.activeVariable - 1)];
			ReduceImage(lastFont, coverage.nameList, ref coverage.isValid);

			ushort classValueArrayCount = DetachMethod(lastFont, ref coverage.isValid);
			coverage.captionInitialized = new int[classValueArrayCount];
			ReduceImage(lastFont, coverage.captionInitialized, ref coverage.isValid);

			ushort rangeCount = DetachMethod(lastFont, ref coverage.isValid);
			coverage.previousWindow = new int[rangeCount * 2];
			ReduceImage(lastFont, coverage.previousWindow, ref coverage.isValid);

			return coverage;
		}

		#region Fields

		private int[] nodeCache;

		private ushort activeVariable;

		private int[] nameList;

		private int[] captionInitialized;

		private int[] previousWindow;

		#endregion

		#region Properties

		/// <summary>
		/// Backtrack classes, compared with the wrapperEnabled classes of the glyphs before the
		/// current one, nearest first.
		/// </summary>
		internal int[] SaveForm
		{
			get { return nodeCache; }
		}

		/// <summary>
		/// Input classes for the glyphs after the current one, checked through uriID.
		/// </summary>
		internal int[] BatchBuildNetwork
		{
			get { return nameList; }
		}

		/// <summary>
		/// Lookahead classes for the glyphs after the input run, checked through cancelAvailable.
		/// </summary>
		internal int[] UnregisterTextFile
		{
			get { return captionInitialized; }
		}

		/// <summary>
		/// Flat (position, lookup index) pairs applied to the matched run.
		/// </summary>
		internal int[] ExitPartition
		{
			get { return previousWindow; }
		}

		#endregion
	}
}
