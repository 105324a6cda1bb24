/*
 * Reads a chained context table that matches an input run together with the glyphs before and
 * after it. Each position is checked against its own coverage table, and nested lookups are
 * applied to the matched input. UpdateWindow reads three offset arrays and the substitution pairs
 * in header order. It then seeks to each coverage table relative to the table start. CheckStore
 * checks the input, then the backtrack, then the lookahead at every position, and copies the glyph
 * through when any check fails.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class PartitionSerializer : DiskSettings
	{
		/// <summary>
		/// Backtrack coverage tables: entry k tests the glyph k+1 places before the run.
		/// </summary>
		AspectDictionary[] m_dataEnabled;
		/// <summary>
		/// Input coverage tables: entry k tests glyph k of the run, and the array length is the run
		/// length.
		/// </summary>
		AspectDictionary[] m_managerToken;
		/// <summary>
		/// Lookahead coverage tables: entry k tests the glyph k places after the run.
		/// </summary>
		AspectDictionary[] m_keywordsToken;
		/// <summary>
		/// Pairs of sequence index and lookup index, twice the stored count.
		/// </summary>
		int[] m_rootName;

		internal PartitionSerializer() {}

		internal static PartitionSerializer UpdateWindow(System.IO.Stream previousMessage)
		{
			long startPos = previousMessage.Position;

			PartitionSerializer ligaXCSetSet = new PartitionSerializer();

			ligaXCSetSet.m_keywordsCollection = GenerateResource(previousMessage, ref ligaXCSetSet.isValid);

			ushort backtrackCount = GenerateResource(previousMessage, ref ligaXCSetSet.isValid);
			ushort[] offBacktracks = new ushort[backtrackCount];
			DeletePartition(previousMessage, offBacktracks, ref ligaXCSetSet.isValid);
			ligaXCSetSet.m_dataEnabled = new AspectDictionary[backtrackCount];

			ushort backupCount = GenerateResource(previousMessage, ref ligaXCSetSet.isValid);
			ushort[] offbackups = new ushort[backupCount];
			DeletePartition(previousMessage, offbackups, ref ligaXCSetSet.isValid);
			ligaXCSetSet.m_managerToken = new AspectDictionary[backupCount];

			ushort lookAheadCount = GenerateResource(previousMessage, ref ligaXCSetSet.isValid);
			ushort[] offLookAheads = new ushort[lookAheadCount];
			DeletePartition(previousMessage, offLookAheads, ref ligaXCSetSet.isValid);
			ligaXCSetSet.m_keywordsToken = new AspectDictionary[lookAheadCount];

			ushort substCount = GenerateResource(previousMessage, ref ligaXCSetSet.isValid);
			ligaXCSetSet.m_rootName = new int[substCount * 2];
			IncreaseView(previousMessage, ligaXCSetSet.m_rootName, ref ligaXCSetSet.isValid);

			for (int count = 0; count < backtrackCount; count++)
			{
				// A zero offset leaves that entry null.
				if (offBacktracks[count] > 0)
				{
					previousMessage.Seek(startPos + offBacktracks[count], System.IO.SeekOrigin.Begin);

					ligaXCSetSet.m_dataEnabled[count] = AspectDictionary.RemoveDeployment(previousMessage);
				}
			}

			for (int count = 0; count < backupCount; count++)
			{
				if (offbackups[count] > 0)
				{
					previousMessage.Seek(startPos + offbackups[count], System.IO.SeekOrigin.Begin);

					ligaXCSetSet.m_managerToken[count] = AspectDictionary.RemoveDeployment(previousMessage);
				}
			}

			for (int count = 0; count < lookAheadCount; count++)
			{
				if (offLookAheads[count] > 0)
				{
					previousMessage.Seek(startPos + offLookAheads[count], System.IO.SeekOrigin.Begin);

					ligaXCSetSet.m_keywordsToken[count] = AspectDictionary.RemoveDeployment(previousMessage);
				}
			}

			return ligaXCSetSet;
		}

		internal AspectDictionary[] CopyEditor
		{
			get { return m_dataEnabled; }
		}

		internal AspectDictionary[] ExitBookmark
		{
			get { return m_managerToken; }
		}

		internal AspectDictionary[] ReplaceAspect
		{
			get { return m_keywordsToken; }
		}

		internal int[] CheckClient
		{
			get { return m_rootName; }
		}

		/// <summary>
		/// For example, take one backtrack table, two input tables and one lookahead table, with
		/// input 1,2,3,4. The run 2,3 at outer 1 matches when 1, 2, 3 and 4 are each covered by
		/// their tables. Then 2,3 are rewritten and appended, and 4 is handled next on its own.
		/// </summary>
		internal override ushort[] CheckStore(params ushort[] previousMessage)
		{
			List<ushort> index = new List<ushort>(previousMessage.Length);

			for (int outer = 0; outer < previousMessage.Length; outer++)
			{
				bool replaced = false;

				int inner = 0;
				// Every glyph from outer on must be covered by its input table; if the input ends
				// early, inner stays short and there is no match.
				for (int glyph = outer; glyph < previousMessage.Length && inner < m_managerToken.Length; glyph++, inner++)
				{
					if (m_managerToken[inner].SearchConnection(previousMessage[glyph]) == -1)
					{
						break;
					}
				}
				if (inner == m_managerToken.Length)
				{
					inner = 0;
					// Backtrack goes leftwards from outer - 1 over the original input; at outer 0
					// it matches only when there are no backtrack tables.
					for (int glyph = outer - 1; glyph >= 0 && inner < m_dataEnabled.Length; glyph--, inner++)
					{
						if (m_dataEnabled[inner].SearchConnection(previousMessage[glyph]) == -1)
						{
							break;
						}
					}
					if (inner == m_dataEnabled.Length)
					{
						inner = 0;
						// Lookahead starts right after the run.
						for (int glyph = outer + m_managerToken.Length; glyph < previousMessage.Length && inner < m_keywordsToken.Length; glyph++, inner++)
						{
							if (m_keywordsToken[inner].SearchConnection(previousMessage[glyph]) == -1)
							{
								break;
							}
						}
						if (inner == m_keywordsToken.Length)
						{
							inner = 0;
							ushort[] matched = new ushort[m_managerToken.Length];
							for (int k = 0; k < matched.Length; k++)
							{
								matched[k] = previousMessage[outer + k];
							}
							for (; inner < m_rootName.Length; inner += 2)
							{
								// Both values are masked to 16 bits, so the index is never
								// negative and only the upper bound needs checking.
								int sequenceIndex = m_rootName[inner] & 0xffff;
								int lookupIndex = m_rootName[inner + 1] & 0xffff;
								if (sequenceIndex >= matched.Length)
								{
									continue;
								}
								int valueIn = matched[sequenceIndex];
								// Only a lookup entry that is an OptionsSite changes the glyph;
								// any other entry leaves it unchanged.
								if (HasLookup(LoadResource.ProcessOptions.ExitDockingPane, lookupIndex))
								{
									OptionsSite site = (LoadResource.ProcessOptions.ExitDockingPane[lookupIndex]) as OptionsSite;
									if (site != null)
									{
										valueIn = (ushort)site.SplitWindow(valueIn);
									}
								}
								matched[sequenceIndex] = (ushort)valueIn;
							}
							index.AddRange(matched);
							replaced = true;
							// Moves to the last glyph of the run so the loop increment lands after
							// it; e.g. a run of 2 at outer 3 resumes at 5.
							outer = outer + m_managerToken.Length - 1;
						}
					}
				}
				if (!replaced)
				{
					index.Add(previousMessage[outer]);
				}
			}
			return index.ToArray();
		}

		internal override bool UpdateAssistant(int previousMessage)
		{
			// Tests the glyph against the first input coverage table only.
			return m_managerToken[0].UpdateAssistant(previousMessage);
		}

		/// <summary>
		/// When lookups is not an ICollection, only the lower bound is checked.
		/// </summary>
		private static bool HasLookup(object lookups, int lookupIndex)
		{
			ICollection collection = lookups as ICollection;
			return lookupIndex >= 0 && (collection == null || lookupIndex < collection.Count);
		}

		public override string ToString()
		{
			return TreeNodeStream.RebuildEmulator(164483);
		}
	}
}
