/*
 * Parses and applies a glyph-based context table (format 1) with no backtrack or lookahead.
 * BatchBuildMemory reads the coverage table and the ControlStack rule sets, all at offsets from
 * the table start. Clean tries the rules of the rule set chosen by the coverage index of each
 * glyph. A rule whose following glyphs equal its input sequence emits glyphs through LookupAt, and
 * glyphs matched by no rule are copied through.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp
{
	internal class StoreDesigner : ToolboxResolver
	{
		internal StoreDesigner()
		{
		}

		internal ActivatorTree ListDeployment
		{
			get
			{
				return this.handlerAvailable;
			}
		}

		internal ControlStack[][] AddOptions
		{
			get
			{
				return this.versionAvailable;
			}
		}

		internal static StoreDesigner BatchBuildMemory(Stream versionID)
		{
			// The header offsets, and through them the rule offsets, are resolved from this start.
			long position = versionID.Position;
			StoreDesigner storeDesigner = new StoreDesigner();
			storeDesigner.uriInstance = OtfTable.QuoteFile(versionID, ref storeDesigner.isValid);
			ushort coverageOffset = OtfTable.QuoteFile(versionID, ref storeDesigner.isValid);
			ushort ruleSetCount = OtfTable.QuoteFile(versionID, ref storeDesigner.isValid);
			ushort[] ruleSetOffsets = new ushort[(int)ruleSetCount];
			OtfTable.DisconnectOptions(versionID, ruleSetOffsets, ref storeDesigner.isValid);
			if (coverageOffset > 0)
			{
				long seekPosition = versionID.Seek(position + (long)((ulong)coverageOffset), SeekOrigin.Begin);
				storeDesigner.handlerAvailable = ActivatorTree.OrderDirectory(versionID);
			}
			// Slots for rule sets with offset zero remain null.
			storeDesigner.versionAvailable = new ControlStack[(int)ruleSetCount][];
			for (int i = 0; i < ruleSetCount; i++)
			{
				if (ruleSetOffsets[i] != 0)
				{
					long seekPosition = versionID.Seek(position + (long)((ulong)ruleSetOffsets[i]), SeekOrigin.Begin);
					ushort ruleCount = OtfTable.QuoteFile(versionID, ref storeDesigner.isValid);
					ushort[] ruleOffsets = new ushort[(int)ruleCount];
					OtfTable.DisconnectOptions(versionID, ruleOffsets, ref storeDesigner.isValid);
					storeDesigner.versionAvailable[i] = new ControlStack[(int)ruleCount];
					for (int j = 0; j < (int)ruleCount; j++)
					{
						// The rule offset is added to its set offset, since it counts from the
						// rule set and not from the table.
						long rulePosition = versionID.Seek(position + (long)((ulong)ruleSetOffsets[i]) + (long)((ulong)ruleOffsets[j]), SeekOrigin.Begin);
						storeDesigner.versionAvailable[i][j] = ControlStack.OrderDirectory(versionID);
					}
				}
			}
			return storeDesigner;
		}

		internal override bool DisconnectProcess(int versionID)
		{
			return this.handlerAvailable.DisconnectProcess(versionID);
		}

		internal override ushort[] Clean(params ushort[] versionID)
		{
			List<ushort> list = new List<ushort>(versionID.Length);
			for (int i = 0; i < versionID.Length; i++)
			{
				bool matched = false;
				int coverageIndex = this.handlerAvailable.ExitIcon(versionID[i]);
				// The coverage index doubles as the rule set index, and an index past the end
				// means no rule applies.
				if (coverageIndex != -1 && coverageIndex < this.versionAvailable.Length)
				{
					foreach (ControlStack controlStack in this.versionAvailable[coverageIndex])
					{
						int matchCount = 0;
						int glyphPos = i + 1;
						// The glyphs after i must equal CheckQueue in order. Reaching the end of
						// the array first leaves the count short and fails the rule.
						while (glyphPos < versionID.Length && matchCount < controlStack.CheckQueue.Length)
						{
							if (versionID[glyphPos] != controlStack.CheckQueue[matchCount])
							{
								break;
							}
							glyphPos++;
							matchCount++;
						}
						// There is no surrounding context to check, so a full input match applies
						// the rule at once.
						if (matchCount == controlStack.CheckQueue.Length)
						{
							int[] records = controlStack.AddDatabase;
							matchCount = 0;
							// Each step reads one (sequence index, lookup index) pair.
							while (matchCount < records.Length)
							{
								int sequenceIndex = records[matchCount];
								int lookupIndex = records[matchCount + 1];
								if (sequenceIndex >= 0 && sequenceIndex <= controlStack.CheckQueue.Length)
								{
									// Index 0 uses the glyph at i; index n uses CheckQueue[n - 1].
									// Indexes outside that range emit nothing.
									int glyph = (sequenceIndex == 0) ? versionID[i] : controlStack.CheckQueue[sequenceIndex - 1];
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
							// Advances past the matched input so that the loop increment resumes
							// after it. The break keeps later rules in the set from being tried.
							i += controlStack.CheckQueue.Length;
							break;
						}
					}
				}
				// An unmatched glyph passes through unchanged.
				if (!matched)
				{
					list.Add(versionID[i]);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Yields null when the lookup list is missing, the index is out of range, or the entry is
		/// not a PartitionTable.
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
			return "Context lookup - format 1";
		}

		private ActivatorTree handlerAvailable;

		private ControlStack[][] versionAvailable;
	}
}
