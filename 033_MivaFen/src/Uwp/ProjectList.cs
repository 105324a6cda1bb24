/*
 * Parses and applies a glyph-based chaining context table (format 1). BatchBuildMemory reads a
 * coverage offset and rule set offsets relative to the table start, then loads the coverage table
 * and Deployment rules into a jagged array indexed by coverage. Clean selects the rule set by the
 * coverage index of each glyph and compares the input, backtrack and lookahead glyphs directly. On
 * a match it emits substituted glyphs through LookupAt, and it copies unmatched glyphs through.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp
{
	internal class ProjectList : XmlFileSettings
	{
		internal ProjectList()
		{
		}

		internal ActivatorTree ListDeployment
		{
			get
			{
				return this.handlerAvailable;
			}
		}

		internal Deployment[][] NavigateDockingPane
		{
			get
			{
				return this.lockDisposed;
			}
		}

		internal static ProjectList BatchBuildMemory(Stream versionID)
		{
			// The coverage and rule set offsets are measured from this position.
			long position = versionID.Position;
			ProjectList projectList = new ProjectList();
			projectList.uriInstance = OtfTable.QuoteFile(versionID, ref projectList.isValid);
			ushort coverageOffset = OtfTable.QuoteFile(versionID, ref projectList.isValid);
			ushort ruleSetCount = OtfTable.QuoteFile(versionID, ref projectList.isValid);
			ushort[] ruleSetOffsets = new ushort[(int)ruleSetCount];
			OtfTable.DisconnectOptions(versionID, ruleSetOffsets, ref projectList.isValid);
			// When the offset is zero, handlerAvailable stays null.
			if (coverageOffset > 0)
			{
				long seekPosition = versionID.Seek(position + (long)((ulong)coverageOffset), SeekOrigin.Begin);
				projectList.handlerAvailable = ActivatorTree.OrderDirectory(versionID);
			}
			// There is one slot per rule set, and a slot whose offset is zero is left null.
			projectList.lockDisposed = new Deployment[(int)ruleSetCount][];
			for (int i = 0; i < ruleSetCount; i++)
			{
				if (ruleSetOffsets[i] != 0)
				{
					versionID.Seek(position + (long)((ulong)ruleSetOffsets[i]), SeekOrigin.Begin);
					ushort ruleCount = OtfTable.QuoteFile(versionID, ref projectList.isValid);
					ushort[] ruleOffsets = new ushort[(int)ruleCount];
					OtfTable.DisconnectOptions(versionID, ruleOffsets, ref projectList.isValid);
					projectList.lockDisposed[i] = new Deployment[(int)ruleCount];
					for (int j = 0; j < (int)ruleCount; j++)
					{
						// A rule offset is relative to its rule set, so the set offset and the
						// rule offset are both added to the table start.
						long seekPosition = versionID.Seek(position + (long)((ulong)ruleSetOffsets[i]) + (long)((ulong)ruleOffsets[j]), SeekOrigin.Begin);
						projectList.lockDisposed[i][j] = Deployment.OrderDirectory(versionID);
					}
				}
			}
			return projectList;
		}

		internal override ushort[] Clean(params ushort[] versionID)
		{
			List<ushort> list = new List<ushort>(versionID.Length);
			for (int i = 0; i < versionID.Length; i++)
			{
				bool matched = false;
				int coverageIndex = this.handlerAvailable.ExitIcon(versionID[i]);
				// The coverage index picks the rule set directly; an index past the last set skips
				// the glyph.
				if (coverageIndex != -1 && coverageIndex < this.lockDisposed.Length)
				{
					foreach (Deployment deployment in this.lockDisposed[coverageIndex])
					{
						int matchCount = 0;
						int glyphPos = i + 1;
						// Glyph values are compared as they are, with no class mapping; an array
						// too short for the sequence leaves matchCount short.
						while (glyphPos < versionID.Length && matchCount < deployment.CheckQueue.Length)
						{
							if (versionID[glyphPos] != deployment.CheckQueue[matchCount])
							{
								break;
							}
							glyphPos++;
							matchCount++;
						}
						if (matchCount == deployment.CheckQueue.Length)
						{
							matchCount = 0;
							glyphPos = i - 1;
							// Backtrack runs leftward from i - 1, so AllocateDomain[0] must equal
							// the nearest preceding glyph.
							while (glyphPos >= 0 && matchCount < deployment.AllocateDomain.Length)
							{
								if (versionID[glyphPos] != deployment.AllocateDomain[matchCount])
								{
									break;
								}
								glyphPos--;
								matchCount++;
							}
							if (matchCount == deployment.AllocateDomain.Length)
							{
								matchCount = 0;
								// Lookahead starts after the full input: with i = 0 and one more
								// input glyph it checks from position 2.
								glyphPos = i + deployment.CheckQueue.Length + 1;
								while (glyphPos < versionID.Length && matchCount < deployment.TestAssistant.Length)
								{
									if (versionID[glyphPos] != deployment.TestAssistant[matchCount])
									{
										break;
									}
									glyphPos++;
									matchCount++;
								}
								if (matchCount == deployment.TestAssistant.Length)
								{
									int[] records = deployment.AddDatabase;
									matchCount = 0;
									// Records are consumed in (sequence index, lookup index)
									// pairs.
									while (matchCount < records.Length)
									{
										int sequenceIndex = records[matchCount];
										int lookupIndex = records[matchCount + 1];
										if (sequenceIndex >= 0 && sequenceIndex <= deployment.CheckQueue.Length)
										{
											// Index 0 is the current glyph and index n is
											// CheckQueue[n - 1]. Out-of-range records are skipped,
											// so only in-range records produce output.
											int glyph = (sequenceIndex == 0) ? versionID[i] : deployment.CheckQueue[sequenceIndex - 1];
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
									// Jumps over the consumed input glyphs and leaves the
									// lookahead glyphs in place for later positions.
									i += deployment.CheckQueue.Length;
									break;
								}
							}
						}
					}
				}
				// A glyph with no matching rule is copied through unchanged.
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
		/// Returns null for a missing list, a bad index, or an element that is not a
		/// PartitionTable, so the caller keeps the glyph unchanged.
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
			return "Chaining context lookup - format 1";
		}

		private ActivatorTree handlerAvailable;

		private Deployment[][] lockDisposed;
	}
}
