/*
 * Reads the three formats of an OpenType chaining contextual substitution subtable from a stream
 * and applies them to a glyph array. AddinLoader.Join reads the format word, rewinds, and passes
 * the stream to the reader for that format. It then stores the owning table and the format on the
 * result. Each reader resolves its offsets against the subtable start and leaves null slots where
 * an offset is zero. OrderDirectory scans glyphs left to right, matching input, then backtrack
 * (walking backwards), then lookahead, and runs the matched sequence through nested lookups
 * fetched from the owning table.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Common base for the three subtable formats; Join picks the subclass and fills the shared
	/// state that OrderDirectory in each subclass relies on.
	/// </summary>
	internal class AddinLoader : ToolbarScope
	{
		/// <summary>
		/// Subtable format (1, 2 or 3), set by the reader and again by Join.
		/// </summary>
		protected ushort format;
		/// <summary>
		/// Owning table. Nested lookup records are resolved through it by index, so it must be set
		/// before OrderDirectory runs.
		/// </summary>
		private ProjectSerializer table;

		public AddinLoader()
		{
		}

		internal ushort ExitNode
		{
			get { return this.format; }
			set { this.format = value; }
		}

		protected ProjectSerializer BatchBuildOutline
		{
			get { return this.table; }
			set { this.table = value; }
		}

		/// <summary>
		/// Returns null when the format word cannot be read or is not 1, 2 or 3; otherwise returns
		/// the parsed subtable with table and format attached.
		/// </summary>
		internal static AddinLoader Join(Stream stream, ProjectSerializer table)
		{
			long start = stream.Position, back = -(long)sizeof(ushort);
			AddinLoader lookup = null; bool valid = true;
			ushort format = OtfTable.SortTemplate(stream, ref valid);

			if (valid)
			{
				// Steps back over the format word so each reader starts at the subtable start,
				// which its offsets are measured from.
				long position = stream.Seek(back, SeekOrigin.Current);
				switch (format)
				{
					case 1:
						lookup = EmulatorSettings.LoadAddin(stream);
						break;
					case 2:
						lookup = ConditionProvider.QuoteLine(stream);
						break;
					case 3:
						lookup = AssemblySite.CloneBookmark(stream);
						break;
				}
			}
			if (lookup != null)
			{
				lookup.table = table;
				lookup.format = format;
			}
			return lookup;
		}

		/// <summary>
		/// The base type substitutes nothing and returns null; only the format subclasses produce
		/// output.
		/// </summary>
		internal override ushort[] OrderDirectory(params ushort[] glyphs)
		{
			return null;
		}

		public override string ToString()
		{
			return "Chaining context lookup";
		}
	}

	/// <summary>
	/// Format 1: rules compare literal glyph IDs, and the rule set is chosen by the first glyph's
	/// coverage index.
	/// </summary>
	internal class EmulatorSettings : AddinLoader
	{
		private ToolbarContext coverage;
		/// <summary>
		/// Rule sets indexed by coverage index; a zero offset leaves a null entry that
		/// OrderDirectory skips.
		/// </summary>
		private DirectoryTable[][] ruleSets;

		internal EmulatorSettings()
		{
		}

		internal ToolbarContext RemovePage
		{
			get { return this.coverage; }
		}

		internal DirectoryTable[][] DetachTeltanex
		{
			get { return this.ruleSets; }
		}

		/// <summary>
		/// Expects the stream at the subtable start. Coverage and rule set offsets are relative to
		/// that start, and rule offsets are relative to their rule set.
		/// </summary>
		internal static EmulatorSettings LoadAddin(Stream stream)
		{
			long start = stream.Position;
			EmulatorSettings lookup = new EmulatorSettings();
			lookup.format = OtfTable.SortTemplate(stream, ref lookup.isValid);
			ushort coverageOffset = OtfTable.SortTemplate(stream, ref lookup.isValid);
			ushort ruleSetCount = OtfTable.SortTemplate(stream, ref lookup.isValid);
			ushort[] ruleSetOffsets = new ushort[ruleSetCount];
			OtfTable.RebuildImage(stream, ruleSetOffsets, ref lookup.isValid);
			ushort ruleCount = 0;
			ushort[] ruleOffsets = null;

			if (coverageOffset > 0)
			{
				long position = stream.Seek(start + coverageOffset, SeekOrigin.Begin);
				lookup.coverage = ToolbarContext.Join(stream);
			}
			lookup.ruleSets = new DirectoryTable[ruleSetCount][];
			for (int i = 0; i < ruleSetCount; i++)
			{
				if (ruleSetOffsets[i] == 0) continue;
				stream.Seek(start + ruleSetOffsets[i], SeekOrigin.Begin);
				ruleCount = OtfTable.SortTemplate(stream, ref lookup.isValid);
				ruleOffsets = new ushort[ruleCount]; OtfTable.RebuildImage(stream, ruleOffsets, ref lookup.isValid);

				lookup.ruleSets[i] = new DirectoryTable[ruleCount];
				for (int j = 0; j < ruleCount; j++)
				{
					// A rule's absolute position is the subtable start plus the rule set offset
					// plus the rule offset.
					long position = stream.Seek(start + ruleSetOffsets[i] + ruleOffsets[j], SeekOrigin.Begin);
					lookup.ruleSets[i][j] = DirectoryTable.Join(stream);
				}
			}
			return lookup;
		}

		/// <summary>
		/// Example: for glyphs [a,b,c,d] with a rule at b that has one extra input glyph c,
		/// backtrack [a] and lookahead [d], the rule matches at i=1. Glyphs b and c are emitted
		/// after substitution, and i moves to 2, so the loop resumes at d. Glyphs where no rule
		/// matches are copied unchanged.
		/// </summary>
		internal override ushort[] OrderDirectory(params ushort[] glyphs)
		{
			List<ushort> result = new List<ushort>(glyphs.Length);
			int matched = 0, position = 0;
			bool applied;
			DirectoryTable[] rules;
			int[] records = null;
			int index = 0;

			for (int i = 0; i < glyphs.Length; i++)
			{
				applied = false;

				// A coverage index of -1 means the glyph is not covered, so no rule is tried and
				// the glyph passes through.
				index = this.coverage.UnregisterToolbar(glyphs[i]);

				if (index != -1)
				{
					if (index < this.ruleSets.Length && this.ruleSets[index] != null)
					{
						rules = this.ruleSets[index];
						// Rules are tried in stored order, and the first full match wins because
						// of the break below.
						foreach (DirectoryTable rule in rules)
						{
							matched = 0;
							position = i + 1;

							// The rule's input array leaves out the first glyph, so matching
							// starts at i+1. Running off the end of the glyphs leaves matched
							// short and rejects the rule.
							for (; position < glyphs.Length && matched < rule.BatchBuildProject.Length; matched++, position++)
							{
								if (glyphs[position] != rule.BatchBuildProject[matched]) break;
							}

							if (matched == rule.BatchBuildProject.Length)
							{
								matched = 0;
								position = i - 1;

								// Backtrack entries are compared walking away from i, so entry 0
								// is checked against the glyph just before i.
								for (; position >= 0 && matched < rule.SplitDevice.Length; matched++, position--)
								{
									if (glyphs[position] != rule.SplitDevice[matched]) break;
								}

								if (matched == rule.SplitDevice.Length)
								{
									matched = 0;
									// Lookahead begins right after the matched input: i, plus the
									// input entries, plus one for the first glyph.
									position = i + rule.BatchBuildProject.Length + 1;

									for (; position < glyphs.Length && matched < rule.EditAssistant.Length; matched++, position++)
									{
										if (glyphs[position] != rule.EditAssistant[matched])
											break;
									}

									if (matched == rule.EditAssistant.Length)
									{
										records = rule.TestXmlFile;
										matched = 0;

										// Holds the first glyph and the rest of the input so
										// lookup records can rewrite them by sequence index.
										int[] sequence = new int[rule.BatchBuildProject.Length + 1];
										for (int k = 0; k < sequence.Length; k++) sequence[k] = glyphs[i + k];

										// Records are (sequence index, lookup index) pairs applied
										// in order, so a later record sees an earlier record's
										// result. A trailing unpaired value is ignored.
										for (; matched + 1 < records.Length; matched += 2)
										{
											int sequenceIndex = records[matched], lookupIndex = records[matched + 1];
											if (sequenceIndex < 0 || sequenceIndex > rule.BatchBuildProject.Length) continue;
											int glyph = sequence[sequenceIndex];
											// A lookup index out of range, or one that is not a
											// ProjectContext, leaves the glyph unchanged.
											ProjectContext substitution = this.BatchBuildOutline.AllocatePlugin.CloseLine.ElementAtOrDefault(lookupIndex) as ProjectContext;
											if (substitution != null) glyph = substitution.FormatTemplate(glyph);
											sequence[sequenceIndex] = glyph;
										}
										// Substituted values are cast back to ushort on output.
										foreach (int g in sequence) result.Add((ushort)g);

										applied = true;
										// Skips the consumed input glyphs; the loop's own
										// increment then moves past the last one.
										i += rule.BatchBuildProject.Length;
										break;
									}
								}
							}
						}
					}
				}

				if (!applied)
					result.Add(glyphs[i]);
			}
			return result.ToArray();
		}

		/// <summary>
		/// Coverage of the first glyph is the only check here; context is not tested.
		/// </summary>
		internal override bool SelectFunction(int glyph)
		{
			return this.coverage.SelectFunction(glyph);
		}

		public override string ToString()
		{
			return "Chaining context lookup - format 1";
		}
	}

	/// <summary>
	/// Format 2: rules compare glyph classes instead of glyph IDs, using separate class definitions
	/// for backtrack, input and lookahead.
	/// </summary>
	internal class ConditionProvider : AddinLoader
	{
		private ToolbarContext coverage;
		private ActivityFactory backtrackClasses;
		private ActivityFactory inputClasses;
		private ActivityFactory lookaheadClasses;
		/// <summary>
		/// Class sets indexed by the input class of the first glyph; entries for zero offsets stay
		/// null.
		/// </summary>
		private StubEventArgs[][] classSets;

		internal ConditionProvider()
		{
		}

		internal ToolbarContext RemovePage
		{
			get { return this.coverage; }
		}

		internal ActivityFactory AttachIcon
		{
			get { return this.backtrackClasses; }
		}

		internal ActivityFactory HideActivator
		{
			get { return this.inputClasses; }
		}

		internal ActivityFactory JoinBookmark
		{
			get { return this.lookaheadClasses; }
		}

		internal StubEventArgs[][] ShowNetwork
		{
			get { return this.classSets; }
		}

		/// <summary>
		/// Resolves the coverage offset, the three class definition offsets and the class set
		/// offsets from the subtable start; rule offsets are relative to their class set.
		/// </summary>
		internal static ConditionProvider QuoteLine(Stream stream)
		{
			long start = stream.Position;
			ConditionProvider lookup = new ConditionProvider();
			lookup.format = OtfTable.SortTemplate(stream, ref lookup.isValid);
			ushort coverageOffset = OtfTable.SortTemplate(stream, ref lookup.isValid);
			ushort backtrackOffset = OtfTable.SortTemplate(stream, ref lookup.isValid);
			ushort inputOffset = OtfTable.SortTemplate(stream, ref lookup.isValid);
			ushort lookaheadOffset = OtfTable.SortTemplate(stream, ref lookup.isValid);
			ushort classSetCount = OtfTable.SortTemplate(stream, ref lookup.isValid);
			ushort[] classSetOffsets = new ushort[classSetCount]; OtfTable.RebuildImage(stream, classSetOffsets, ref lookup.isValid);

			if (coverageOffset > 0)
			{
				long position = stream.Seek(start + coverageOffset, SeekOrigin.Begin);
				lookup.coverage = ToolbarContext.Join(stream);
			}
			if (backtrackOffset > 0)
			{
				long position = stream.Seek(start + backtrackOffset, SeekOrigin.Begin);
				lookup.backtrackClasses = ActivityFactory.Join(stream);
			}
			if (inputOffset > 0)
			{
				long position = stream.Seek(start + inputOffset, SeekOrigin.Begin);
				lookup.inputClasses = ActivityFactory.Join(stream);
			}
			if (lookaheadOffset > 0)
			{
				long position = stream.Seek(start + lookaheadOffset, SeekOrigin.Begin);
				lookup.lookaheadClasses = ActivityFactory.Join(stream);
			}
			lookup.classSets = new StubEventArgs[classSetCount][];

			for (int i = 0; i < classSetCount; i++)
			{
				if (classSetOffsets[i] == 0) continue;
				stream.Seek(start + classSetOffsets[i], SeekOrigin.Begin);

				ushort ruleCount = OtfTable.SortTemplate(stream, ref lookup.isValid);
				ushort[] ruleOffsets = new ushort[ruleCount]; OtfTable.RebuildImage(stream, ruleOffsets, ref lookup.isValid);
				lookup.classSets[i] = new StubEventArgs[ruleCount];

				for (int j = 0; j < ruleCount; j++)
				{
					stream.Seek(start + classSetOffsets[i] + ruleOffsets[j], SeekOrigin.Begin);
					lookup.classSets[i][j] = StubEventArgs.Join(stream);
				}
			}
			return lookup;
		}

		/// <summary>
		/// Follows the same scan as format 1. Coverage only gates the attempt, the first glyph's
		/// input class selects the class set, and each context glyph is mapped to a class before
		/// comparison.
		/// </summary>
		internal override ushort[] OrderDirectory(params ushort[] glyphs)
		{
			List<ushort> result = new List<ushort>(glyphs.Length);
			int matched = 0, position = 0;
			bool applied;
			StubEventArgs[] rules;
			int[] records = null;
			int index = 0;

			for (int i = 0; i < glyphs.Length; i++)
			{
				applied = false;

				index = this.coverage.UnregisterToolbar(glyphs[i]);

				if (index != -1)
				{
					{
						// The variable is reused: after the coverage check it now holds the input
						// class used to pick the class set.
						index = this.inputClasses.CleanBuilder(glyphs[i]);
						if (index != -1)
						{
							if (index < this.classSets.Length && this.classSets[index] != null)
							{
								rules = this.classSets[index];
								foreach (StubEventArgs rule in rules)
								{
									matched = 0;
									position = i + 1;
									for (; position < glyphs.Length && matched < rule.BatchBuildProject.Length; matched++, position++)
									{
										// Input glyphs after the first are classified with the
										// input class definition and compared with the rule's
										// class values.
										index = this.inputClasses.CleanBuilder(glyphs[position]);
										if (index != rule.BatchBuildProject[matched])
											break;
									}
									if (matched == rule.BatchBuildProject.Length)
									{
										matched = 0;
										position = i - 1;
										for (; position >= 0 && matched < rule.SplitDevice.Length; matched++, position--)
										{
											// Backtrack glyphs use the backtrack class definition,
											// walking backwards from i-1.
											index = this.backtrackClasses.CleanBuilder(glyphs[position]);
											if (index != rule.SplitDevice[matched])
												break;
										}
										if (matched == rule.SplitDevice.Length)
										{
											matched = 0;
											position = i + rule.BatchBuildProject.Length + 1;
											for (; position < glyphs.Length && matched < rule.EditAssistant.Length; matched++, position++)
											{
												// Lookahead glyphs use the lookahead class
												// definition, starting after the input sequence.
												index = this.lookaheadClasses.CleanBuilder(glyphs[position]);
												if (index != rule.EditAssistant[matched])
													break;
											}
											if (matched == rule.EditAssistant.Length)
											{
												records = rule.TestXmlFile;
												matched = 0;
												int[] sequence = new int[rule.BatchBuildProject.Length + 1];
												for (int k = 0; k < sequence.Length; k++) sequence[k] = glyphs[i + k];
												for (; matched + 1 < records.Length; matched += 2)
												{
													int sequenceIndex = records[matched], lookupIndex = records[matched + 1];
													if (sequenceIndex < 0 || sequenceIndex > rule.BatchBuildProject.Length) continue;
													int glyph = sequence[sequenceIndex];
													ProjectContext substitution = this.BatchBuildOutline.AllocatePlugin.CloseLine.ElementAtOrDefault(lookupIndex) as ProjectContext;
													if (substitution != null) glyph = substitution.FormatTemplate(glyph);
													sequence[sequenceIndex] = glyph;
												}
												foreach (int g in sequence) result.Add((ushort)g);
												applied = true;
												// Skips the consumed input glyphs; the loop's own
												// increment then moves past the last one.
												i += rule.BatchBuildProject.Length;
												break;
											}
										}
									}
								}
							}
						}
					}
				}
				if (!applied)
					result.Add(glyphs[i]);
			}
			return result.ToArray();
		}

		internal override bool SelectFunction(int glyph)
		{
			return this.coverage.SelectFunction(glyph);
		}

		public override string ToString()
		{
			return "Chaining context lookup - format 2";
		}
	}

	/// <summary>
	/// Format 3: one coverage table per position, with no rule sets and a single list of lookup
	/// records.
	/// </summary>
	internal class AssemblySite : AddinLoader
	{
		private ToolbarContext[] backtrackCoverages;
		private ToolbarContext[] inputCoverages;
		private ToolbarContext[] lookaheadCoverages;
		/// <summary>
		/// Flat (sequence index, lookup index) pairs, read after the three coverage offset arrays.
		/// </summary>
		private int[] lookupRecords;

		internal AssemblySite()
		{
		}

		internal ToolbarContext[] OrderWindow
		{
			get { return this.backtrackCoverages; }
		}

		internal ToolbarContext[] AddQueue
		{
			get { return this.inputCoverages; }
		}

		internal ToolbarContext[] ToggleForm
		{
			get { return this.lookaheadCoverages; }
		}

		internal int[] TestXmlFile
		{
			get { return this.lookupRecords; }
		}

		/// <summary>
		/// Reads all three offset arrays and the records first, then seeks to each coverage; a zero
		/// offset leaves a null slot.
		/// </summary>
		internal static AssemblySite CloneBookmark(Stream stream)
		{
			long start = stream.Position;
			AssemblySite lookup = new AssemblySite();
			lookup.format = OtfTable.SortTemplate(stream, ref lookup.isValid);
			ushort backtrackCount = OtfTable.SortTemplate(stream, ref lookup.isValid);
			ushort[] backtrackOffsets = new ushort[backtrackCount]; OtfTable.RebuildImage(stream, backtrackOffsets, ref lookup.isValid);
			lookup.backtrackCoverages = new ToolbarContext[backtrackCount];

			ushort inputCount = OtfTable.SortTemplate(stream, ref lookup.isValid);
			ushort[] inputOffsets = new ushort[inputCount]; OtfTable.RebuildImage(stream, inputOffsets, ref lookup.isValid);
			lookup.inputCoverages = new ToolbarContext[inputCount];

			ushort lookaheadCount = OtfTable.SortTemplate(stream, ref lookup.isValid);
			ushort[] lookaheadOffsets = new ushort[lookaheadCount]; OtfTable.RebuildImage(stream, lookaheadOffsets, ref lookup.isValid);
			lookup.lookaheadCoverages = new ToolbarContext[lookaheadCount];

			ushort recordCount = OtfTable.SortTemplate(stream, ref lookup.isValid);
			// Each record holds two values, so the array length is twice the record count.
			lookup.lookupRecords = new int[recordCount * 2]; OtfTable.OrderMemory(stream, lookup.lookupRecords, ref lookup.isValid);

			for (int i = 0; i < backtrackCount; i++)
			{
				if (backtrackOffsets[i] == 0) continue;
				long position = stream.Seek(start + backtrackOffsets[i], SeekOrigin.Begin);
				lookup.backtrackCoverages[i] = ToolbarContext.Join(stream);
			}
			for (int i = 0; i < inputCount; i++)
			{
				if (inputOffsets[i] == 0) continue;
				stream.Seek(start + inputOffsets[i], SeekOrigin.Begin);
				lookup.inputCoverages[i] = ToolbarContext.Join(stream);
			}
			for (int i = 0; i < lookaheadCount; i++)
			{
				if (lookaheadOffsets[i] == 0) continue;
				long position = stream.Seek(start + lookaheadOffsets[i], SeekOrigin.Begin);
				lookup.lookaheadCoverages[i] = ToolbarContext.Join(stream);
			}
			return lookup;
		}

		/// <summary>
		/// Unlike formats 1 and 2, the input coverages include the first glyph, so input matching
		/// starts at i itself.
		/// </summary>
		internal override ushort[] OrderDirectory(params ushort[] glyphs)
		{
			List<ushort> result = new List<ushort>(glyphs.Length);
			bool applied;
			int position = 0, matched = 0, sequenceIndex = 0, lookupIndex = 0;

			for (int i = 0; i < glyphs.Length; i++)
			{
				applied = false;

				matched = 0;
				position = i;
				for (; position < glyphs.Length && matched < this.inputCoverages.Length; matched++, position++)
				{
					if (this.inputCoverages[matched].UnregisterToolbar(glyphs[position]) == -1)
						break;
				}

				// With no input coverages the subtable never matches, and every glyph passes
				// through.
				if (this.inputCoverages.Length > 0 && matched == this.inputCoverages.Length)
				{
					matched = 0;
					position = i - 1;
					for (; position >= 0 && matched < this.backtrackCoverages.Length; matched++, position--)
					{
						if (this.backtrackCoverages[matched].UnregisterToolbar(glyphs[position]) == -1)
							break;
					}

					if (matched == this.backtrackCoverages.Length)
					{
						matched = 0;
						// Lookahead starts right after the full input sequence: i plus the input
						// length.
						position = i + this.inputCoverages.Length;
						for (; position < glyphs.Length && matched < this.lookaheadCoverages.Length; matched++, position++)
						{
							if (this.lookaheadCoverages[matched].UnregisterToolbar(glyphs[position]) == -1)
								break;
						}

						if (matched == this.lookaheadCoverages.Length)
						{
							matched = 0;

							int[] sequence = new int[this.inputCoverages.Length];
							for (int k = 0; k < sequence.Length; k++) sequence[k] = glyphs[i + k];

							for (; matched < this.lookupRecords.Length; matched += 2)
							{
								// Only the low 16 bits of each stored value are used as the index.
								sequenceIndex = (this.lookupRecords[matched] & 0xffff);
								lookupIndex = (this.lookupRecords[matched + 1] & 0xffff);

								// Indices past the input sequence are skipped and leave the
								// sequence untouched.
								if (sequenceIndex >= this.inputCoverages.Length) continue;
								int glyph = sequence[sequenceIndex];
								ProjectContext substitution = this.BatchBuildOutline.AllocatePlugin.CloseLine.ElementAtOrDefault(lookupIndex) as ProjectContext;
								if (substitution != null) glyph = substitution.FormatTemplate(glyph);
								sequence[sequenceIndex] = glyph;
							}
							foreach (int g in sequence) result.Add((ushort)g);

							applied = true;
							// Subtracts one because the loop increment supplies the final step
							// past the input.
							i += this.inputCoverages.Length - 1;
						}
					}
				}

				if (!applied)
					result.Add(glyphs[i]);
			}
			return result.ToArray();
		}

		internal override bool SelectFunction(int glyph)
		{
			// Uses the first input coverage as the entry test; it returns false when there are no
			// input coverages or the first is null.
			return this.inputCoverages.Length > 0 && this.inputCoverages[0] != null && this.inputCoverages[0].SelectFunction(glyph);
		}

		public override string ToString()
		{
			return "Chaining context lookup - format 3";
		}
	}

	/// <summary>
	/// One chained class rule: backtrack, input and lookahead values plus lookup records, read in
	/// that order from the rule start.
	/// </summary>
	internal class StubEventArgs : OtfTable
	{
		private int[] backtrack;
		private ushort inputCount;
		private int[] input;
		private int[] lookahead;
		private int[] lookupRecords;

		public StubEventArgs()
		{
		}

		internal int[] SplitDevice
		{
			get { return this.backtrack; }
		}

		internal int[] BatchBuildProject
		{
			get { return this.input; }
		}

		internal int[] EditAssistant
		{
			get { return this.lookahead; }
		}

		internal int[] TestXmlFile
		{
			get { return this.lookupRecords; }
		}

		internal static StubEventArgs Join(Stream stream)
		{
			StubEventArgs rule = new StubEventArgs();

			ushort backtrackCount = OtfTable.SortTemplate(stream, ref rule.isValid);
			rule.backtrack = new int[backtrackCount];
			OtfTable.RebuildImage(stream, rule.backtrack, ref rule.isValid);

			rule.inputCount = OtfTable.SortTemplate(stream, ref rule.isValid);
			// The stored input count includes the first glyph, which the class set already fixed,
			// so only count-1 values follow. A count of 0 gives an empty array.
			rule.input = new int[rule.inputCount > 0 ? rule.inputCount - 1 : 0];
			OtfTable.RebuildImage(stream, rule.input, ref rule.isValid);

			ushort lookaheadCount = OtfTable.SortTemplate(stream, ref rule.isValid);
			rule.lookahead = new int[lookaheadCount];
			OtfTable.RebuildImage(stream, rule.lookahead, ref rule.isValid);

			ushort recordCount = OtfTable.SortTemplate(stream, ref rule.isValid);
			// Two values per record: the sequence index, then the lookup index.
			rule.lookupRecords = new int[recordCount * 2];
			OtfTable.RebuildImage(stream, rule.lookupRecords, ref rule.isValid);

			return rule;
		}
	}
}
