/*
 * Parses and applies a class-based chaining context table (format 2). BuildContext reads offsets
 * measured from the table start, then loads a coverage table, class definitions for the backtrack,
 * input and lookahead positions, and per-class rule sets of IconFactory rules. Clean walks a glyph
 * array and tests each covered glyph against the rules of its input class. For a matching rule it
 * emits glyphs mapped through the nested lookups that LookupAt finds, and it copies other glyphs
 * unchanged. DisconnectProcess defers to the coverage table.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp
{
	internal class LineType : XmlFileSettings
	{
		internal LineType()
		{
		}

		internal ActivatorTree ListDeployment
		{
			get
			{
				return this.handlerAvailable;
			}
		}

		internal ProcessOptions QuoteConfig
		{
			get
			{
				return this.nextFont;
			}
		}

		internal ProcessOptions FormatActivator
		{
			get
			{
				return this.currentFilter;
			}
		}

		internal ProcessOptions RemoveActivator
		{
			get
			{
				return this.optionsInitialized;
			}
		}

		internal IconFactory[][] FreeProject
		{
			get
			{
				return this.currentOptions;
			}
		}

		internal static LineType BuildContext(Stream versionID)
		{
			// Every offset in the header is measured from this table start.
			long position = versionID.Position;
			LineType lineType = new LineType();
			lineType.uriInstance = OtfTable.QuoteFile(versionID, ref lineType.isValid);
			ushort coverageOffset = OtfTable.QuoteFile(versionID, ref lineType.isValid);
			ushort backtrackClassOffset = OtfTable.QuoteFile(versionID, ref lineType.isValid);
			ushort inputClassOffset = OtfTable.QuoteFile(versionID, ref lineType.isValid);
			ushort lookaheadClassOffset = OtfTable.QuoteFile(versionID, ref lineType.isValid);
			ushort classSetCount = OtfTable.QuoteFile(versionID, ref lineType.isValid);
			ushort[] classSetOffsets = new ushort[(int)classSetCount];
			OtfTable.DisconnectOptions(versionID, classSetOffsets, ref lineType.isValid);
			// A zero offset means the sub-table is absent, so the matching field stays null.
			if (coverageOffset > 0)
			{
				// The cast through ulong widens the 16-bit offset without a sign before it is
				// added to the long position.
				long seekPosition = versionID.Seek(position + (long)((ulong)coverageOffset), SeekOrigin.Begin);
				lineType.handlerAvailable = ActivatorTree.OrderDirectory(versionID);
			}
			if (backtrackClassOffset > 0)
			{
				long seekPosition = versionID.Seek(position + (long)((ulong)backtrackClassOffset), SeekOrigin.Begin);
				lineType.nextFont = ProcessOptions.OrderDirectory(versionID);
			}
			if (inputClassOffset > 0)
			{
				long seekPosition = versionID.Seek(position + (long)((ulong)inputClassOffset), SeekOrigin.Begin);
				lineType.currentFilter = ProcessOptions.OrderDirectory(versionID);
			}
			if (lookaheadClassOffset > 0)
			{
				long seekPosition = versionID.Seek(position + (long)((ulong)lookaheadClassOffset), SeekOrigin.Begin);
				lineType.optionsInitialized = ProcessOptions.OrderDirectory(versionID);
			}
			// There is one slot per class, and slots whose offset is zero stay null.
			lineType.currentOptions = new IconFactory[(int)classSetCount][];
			for (int i = 0; i < classSetCount; i++)
			{
				if (classSetOffsets[i] != 0)
				{
					versionID.Seek(position + (long)((ulong)classSetOffsets[i]), SeekOrigin.Begin);
					ushort ruleCount = OtfTable.QuoteFile(versionID, ref lineType.isValid);
					ushort[] ruleOffsets = new ushort[(int)ruleCount];
					OtfTable.DisconnectOptions(versionID, ruleOffsets, ref lineType.isValid);
					lineType.currentOptions[i] = new IconFactory[(int)ruleCount];
					for (int j = 0; j < (int)ruleCount; j++)
					{
						// Rule offsets are relative to their rule set, so both offsets are added
						// to the table start.
						long seekPosition = versionID.Seek(position + (long)((ulong)classSetOffsets[i]) + (long)((ulong)ruleOffsets[j]), SeekOrigin.Begin);
						lineType.currentOptions[i][j] = IconFactory.OrderDirectory(versionID);
					}
				}
			}
			return lineType;
		}

		internal override ushort[] Clean(params ushort[] versionID)
		{
			List<ushort> list = new List<ushort>(versionID.Length);
			for (int i = 0; i < versionID.Length; i++)
			{
				bool matched = false;
				int coverageIndex = this.handlerAvailable.ExitIcon(versionID[i]);
				// The coverage index only decides whether the glyph is considered. The rules come
				// from the input class of the glyph, looked up just below.
				if (coverageIndex != -1 && coverageIndex < this.currentOptions.Length)
				{
					int classValue = this.currentFilter.RemoveVector(versionID[i]);
					if (classValue != -1 && classValue < this.currentOptions.Length)
					{
						foreach (IconFactory iconFactory in this.currentOptions[classValue])
						{
							int matchCount = 0;
							int glyphPos = i + 1;
							// Input positions after the first are compared by class through the
							// input class definition. Running off the end of the array leaves
							// matchCount short, so the rule fails.
							while (glyphPos < versionID.Length && matchCount < iconFactory.CheckQueue.Length)
							{
								classValue = this.currentFilter.RemoveVector(versionID[glyphPos]);
								if (classValue != iconFactory.CheckQueue[matchCount])
								{
									break;
								}
								glyphPos++;
								matchCount++;
							}
							if (matchCount == iconFactory.CheckQueue.Length)
							{
								matchCount = 0;
								// Backtrack runs leftward from the glyph just before i, so
								// AllocateDomain[0] is the class of the nearest preceding glyph.
								glyphPos = i - 1;
								while (glyphPos >= 0 && matchCount < iconFactory.AllocateDomain.Length)
								{
									classValue = this.nextFont.RemoveVector(versionID[glyphPos]);
									if (classValue != iconFactory.AllocateDomain[matchCount])
									{
										break;
									}
									glyphPos--;
									matchCount++;
								}
								if (matchCount == iconFactory.AllocateDomain.Length)
								{
									matchCount = 0;
									// Lookahead begins right after the whole input sequence: with
									// i = 2 and two more input classes it starts at position 5.
									glyphPos = i + iconFactory.CheckQueue.Length + 1;
									while (glyphPos < versionID.Length && matchCount < iconFactory.TestAssistant.Length)
									{
										classValue = this.optionsInitialized.RemoveVector(versionID[glyphPos]);
										if (classValue != iconFactory.TestAssistant[matchCount])
										{
											break;
										}
										glyphPos++;
										matchCount++;
									}
									if (matchCount == iconFactory.TestAssistant.Length)
									{
										int[] records = iconFactory.AddDatabase;
										matchCount = 0;
										// Records are read in pairs, which is safe because
										// IconFactory sizes the array at recordCount * 2.
										while (matchCount < records.Length)
										{
											int sequenceIndex = records[matchCount];
											int lookupIndex = records[matchCount + 1];
											if (sequenceIndex >= 0 && sequenceIndex <= iconFactory.CheckQueue.Length)
											{
												// Index 0 takes the first glyph itself, and index n
												// takes the stored input value n - 1. A record whose
												// index falls outside 0..CheckQueue.Length adds
												// nothing, so a match emits one glyph per in-range
												// record.
												int glyph = (sequenceIndex == 0) ? versionID[i] : iconFactory.CheckQueue[sequenceIndex - 1];
												// A missing lookup, or one that is not a
												// PartitionTable, leaves the glyph unchanged.
												PartitionTable lookup = this.LookupAt(lookupIndex);
												if (lookup != null)
												{
													glyph = (ushort)lookup.AddMenu(glyph);
												}
												list.Add((ushort)glyph);
											}
											matchCount += 2;
										}
										matched = true;
										// This skips the rest of the input sequence, and the loop
										// increment then steps past it; lookahead glyphs stay for
										// later steps. The break stops trying further rules.
										i += iconFactory.CheckQueue.Length;
										break;
									}
								}
							}
						}
					}
				}
				if (!matched)
				{
					list.Add(versionID[i]);
				}
			}
			return list.ToArray();
		}

		internal override bool DisconnectProcess(int versionID)
		{
			return this.handlerAvailable.DisconnectProcess(versionID);
		}

		/// <summary>
		/// Resolves a lookup index against the list reached through DeleteResource, which
		/// XmlFileSettings.OrderDirectory assigns after parsing. A null list, an index out of
		/// range, or an element of another type each give null.
		/// </summary>
		private PartitionTable LookupAt(int index)
		{
			System.Collections.IList lookups = this.DeleteResource.DeleteTextFile.DisableContext;
			if (lookups == null || index < 0 || index >= lookups.Count)
			{
				return null;
			}
			return lookups[index] as PartitionTable;
		}

		public override string ToString()
		{
			return "Chaining context lookup - format 2";
		}

		private ActivatorTree handlerAvailable;

		private ProcessOptions nextFont;

		private ProcessOptions currentFilter;

		private ProcessOptions optionsInitialized;

		private IconFactory[][] currentOptions;
	}
}
