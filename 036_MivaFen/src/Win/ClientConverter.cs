/*
 * Reads a context-substitution table from a stream and applies it to a glyph sequence. ReplacePath
 * records the table start and reads the header. It then seeks to the coverage table and to each
 * rule set and rule by offsets measured from that start. CheckStore walks the input and uses each
 * glyph's coverage index to pick a rule set. On the first rule whose remaining glyphs follow, it
 * applies nested lookups, reached through LoadResource, to the matched run; glyphs that match no
 * rule are copied through unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	///*********************************************************
	/// ContextSubst Lookup Table - Format 1.
	///********************************************************
	internal class ClientConverter : MenuList
	{
		/// <summary>
		/// Coverage table: SearchConnection on it gives the rule-set index for a first glyph, or -1
		/// when the glyph is not covered.
		/// </summary>
		AspectDictionary m_keywordsAvailable;
		/// <summary>
		/// Rule sets indexed by coverage index; a set whose offset is zero stays null.
		/// </summary>
		FileInvoker[][] m_lockCache;

		internal ClientConverter() {}

		internal static ClientConverter ReplacePath(System.IO.Stream previousMessage)
		{
			// Every offset in the table is relative to this position, so it must be taken before
			// any read.
			long startPos = previousMessage.Position;

			ClientConverter contextSubstFormat1 = new ClientConverter();

			// The reads advance the stream in header order, and a failed read clears isValid; the
			// first value goes into m_keywordsCollection.
			contextSubstFormat1.m_keywordsCollection = GenerateResource(previousMessage, ref contextSubstFormat1.isValid);

			ushort coverage = GenerateResource(previousMessage, ref contextSubstFormat1.isValid);
			ushort subRuleSetCount = GenerateResource(previousMessage, ref contextSubstFormat1.isValid);
			ushort[] offSetSubRules = new ushort[subRuleSetCount];
			DeletePartition(previousMessage, offSetSubRules, ref contextSubstFormat1.isValid);
			// An offset of zero means there is no coverage table, and m_keywordsAvailable stays
			// null.
			if (coverage > 0)
			{
				// Cnverage Table
				previousMessage.Seek(startPos + coverage, System.IO.SeekOrigin.Begin);
				contextSubstFormat1.m_keywordsAvailable = AspectDictionary.RemoveDeployment(previousMessage);
			}
			contextSubstFormat1.m_lockCache = new FileInvoker[subRuleSetCount][];
			for (int i = 0; i < subRuleSetCount; i++)
			{
				if (offSetSubRules[i] != 0)
				{
					previousMessage.Seek(startPos + offSetSubRules[i], System.IO.SeekOrigin.Begin);

					ushort subRuleCount = GenerateResource(previousMessage, ref contextSubstFormat1.isValid);
					ushort[] offSubRules = new ushort[subRuleCount];
					DeletePartition(previousMessage, offSubRules, ref contextSubstFormat1.isValid);

					contextSubstFormat1.m_lockCache[i] = new FileInvoker[subRuleCount];

					for (int j = 0; j < subRuleCount; j++)
					{
						// Rule offsets are relative to their rule set, so both offsets are added
						// to the table start; e.g. start 100, set offset 20 and rule offset 6 give
						// position 126.
						previousMessage.Seek(startPos + offSetSubRules[i] + offSubRules[j], System.IO.SeekOrigin.Begin);

						// SubRule Table
						contextSubstFormat1.m_lockCache[i][j] = FileInvoker.RemoveDeployment(previousMessage);
					}
				}
			}
			return contextSubstFormat1;
		}

		internal AspectDictionary DeleteStore
		{
			get { return m_keywordsAvailable; }
		}

		internal FileInvoker[][] PrintBitmap
		{
			get { return m_lockCache; }
		}

		internal override bool UpdateAssistant(int previousMessage)
		{
			return m_keywordsAvailable.UpdateAssistant(previousMessage);
		}

		/// <summary>
		/// Builds a new sequence. For example, take input 10,20,30,40, where 10 has coverage index
		/// 0 and a rule in set 0 has AttachMemory 20,30. That rule matches the run 10,20,30, the
		/// run is rewritten and appended, and scanning resumes at 40.
		/// </summary>
		internal override ushort[] CheckStore(params ushort[] previousMessage)
		{
			List<ushort> index = new List<ushort>(previousMessage.Length);

			for (int outer = 0; outer < previousMessage.Length; outer++)
			{
				bool replaced = false;

				int cutIndex = m_keywordsAvailable.SearchConnection(previousMessage[outer]);
				if (cutIndex != -1 )
				{
					if (cutIndex < m_lockCache.Length)
					{
						FileInvoker[] chainSubRuleSets = m_lockCache[cutIndex];
						foreach (FileInvoker chainSubRuleSet in chainSubRuleSets)
						{
							int inner = 0;
							// Compares the glyphs after the first with the rule's AttachMemory;
							// the loop also stops at the end of the input, so a rule longer than
							// the remaining input never matches.
							for (int glyph = outer + 1; glyph < previousMessage.Length && inner < chainSubRuleSet.AttachMemory.Length; glyph++, inner++)
							{
								if (previousMessage[glyph] != chainSubRuleSet.AttachMemory[inner])
								{
									break;
								}
							}
							if (inner == chainSubRuleSet.AttachMemory.Length)
							{
								int[] subst = chainSubRuleSet.CheckClient;
								// The run includes the first glyph, so it is one longer than
								// AttachMemory.
								ushort[] matched = new ushort[chainSubRuleSet.AttachMemory.Length + 1];
								for (int k = 0; k < matched.Length; k++)
								{
									matched[k] = previousMessage[outer + k];
								}
								inner = 0;
								// CheckClient holds pairs of sequence index and lookup index; each
								// pair rewrites one glyph of the run in place, so later pairs see
								// earlier results.
								for (; inner < subst.Length; inner += 2)
								{
									int sequenceIndex = subst[inner];
									int lookupIndex = subst[inner + 1];
									// Valid sequence indexes run from 0 to AttachMemory.Length,
									// the bounds of matched; pairs outside that range are skipped.
									if (sequenceIndex < 0 || sequenceIndex > chainSubRuleSet.AttachMemory.Length)
									{
										continue;
									}
									int valueIn = matched[sequenceIndex];
									// The lookup list is reached through LoadResource; only an
									// entry that is an OptionsSite changes the glyph, and any
									// other entry leaves it as it is.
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
								// Skips the consumed glyphs; with the loop's own increment, a run
								// of three starting at 0 resumes at index 3.
								outer += chainSubRuleSet.AttachMemory.Length;
								// Only the first matching rule in the set is applied.
								break;
							}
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

		public override string ToString()
		{
			return TreeNodeStream.RebuildEmulator(164581);
		}

		/// <summary>
		/// When lookups is not an ICollection, only the lower bound is checked.
		/// </summary>
		private static bool HasLookup(object lookups, int lookupIndex)
		{
			ICollection collection = lookups as ICollection;
			return lookupIndex >= 0 && (collection == null || lookupIndex < collection.Count);
		}
	}
}
