/*
 * Reads a table of rule sets selected through a coverage table and uses it to collapse glyph runs
 * into single values. RemoveDeployment parses the header, the coverage table and every rule set by
 * seeking to offsets relative to the table start. CheckStore looks up each glyph's coverage index
 * and tries the rules of that set in order. It replaces a matching run with the rule's
 * ToggleSymbol; without a coverage table the input is returned as is.
 */
using System.Collections.Generic;
using System.Security;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	class DirectoryResolver : ConditionAttribute
	{
		/// <summary>
		/// Coverage table that maps a first glyph to a rule-set index.
		/// </summary>
		AspectDictionary m_keywordsAvailable;
		/// <summary>
		/// Rule sets indexed by coverage index, each holding its rules in stream order.
		/// </summary>
		FunctionStack[][] m_fontCount;

		public DirectoryResolver() {}

		internal static DirectoryResolver RemoveDeployment(System.IO.Stream previousMessage)
		{
			long startPos = previousMessage.Position;

			DirectoryResolver posChainFormat3 = new DirectoryResolver();

			// The first value is consumed so that the coverage offset and set count are read from
			// their positions.
			ushort backtrackGlyphCount = GenerateResource(previousMessage, ref posChainFormat3.isValid);

			int coverage = GenerateResource(previousMessage, ref posChainFormat3.isValid);
			ushort chainPosSetCount = GenerateResource(previousMessage, ref posChainFormat3.isValid);
			ushort[] offSetChainPoses = new ushort[chainPosSetCount];
			DeletePartition(previousMessage, offSetChainPoses, ref posChainFormat3.isValid);
			if (coverage > 0)
			{
				// Cnverage Table
				previousMessage.Seek(startPos + coverage, System.IO.SeekOrigin.Begin);
				posChainFormat3.m_keywordsAvailable = AspectDictionary.RemoveDeployment(previousMessage);
			}

			posChainFormat3.m_fontCount = new FunctionStack[chainPosSetCount][];
			for (int i = 0; i < chainPosSetCount; i++)
			{
				previousMessage.Seek(startPos + offSetChainPoses[i], System.IO.SeekOrigin.Begin);

				ushort chainPosRuleCount = GenerateResource(previousMessage, ref posChainFormat3.isValid);
				ushort[] offChainPosRules = new ushort[chainPosRuleCount];
				DeletePartition(previousMessage, offChainPosRules, ref posChainFormat3.isValid);

				posChainFormat3.m_fontCount[i] = new FunctionStack[chainPosRuleCount];

				for (int j = 0; j < chainPosRuleCount; j++)
				{
					// Rule offsets are relative to their set, so both offsets are added to the
					// table start.
					previousMessage.Seek(startPos + offSetChainPoses[i] + offChainPosRules[j], System.IO.SeekOrigin.Begin);

					posChainFormat3.m_fontCount[i][j] = FunctionStack.RemoveDeployment(previousMessage);
				}
			}

			return posChainFormat3;
		}

		internal AspectDictionary DeleteStore
		{
			get { return m_keywordsAvailable; }
			set { m_keywordsAvailable = value; }
		}

		internal FunctionStack[][] CloseClient
		{
			get { return m_fontCount; }
			set { m_fontCount = value; }
		}

		internal override bool UpdateAssistant(int previousMessage)
		{
			return m_keywordsAvailable.UpdateAssistant(previousMessage);
		}

		/// <summary>
		/// For example, take input 5,6,7, where 5 has coverage index 0 and a rule of set 0 has
		/// AttachBuilder 6,7 and ToggleSymbol 99. That input gives 99.
		/// </summary>
		internal override ushort[] CheckStore(params ushort[] previousMessage)
		{
			List<ushort> index = new List<ushort>();

			if (m_keywordsAvailable != null)
			{
				for (int outer = 0; outer < previousMessage.Length; outer++)
				{
					int cutIndex = m_keywordsAvailable.SearchConnection(previousMessage[outer]);
					// Glyphs that are not covered, or whose index is past the last rule set, are
					// copied through.
					if ((cutIndex >= 0) && (cutIndex < m_fontCount.Length))
					{
						FunctionStack[] chainSubRuleSets = m_fontCount[cutIndex];
						bool replaced = false;
						for (int subRuleSetIndex = 0; subRuleSetIndex < chainSubRuleSets.Length; subRuleSetIndex++)
						{
							int inner = 0;
							// Rules are tried in order, and the first whose AttachBuilder matches
							// the following glyphs wins.
							for (int glyph = outer + 1; glyph < previousMessage.Length && inner < chainSubRuleSets[subRuleSetIndex].AttachBuilder.Length; glyph++, inner++)
							{
								if (previousMessage[glyph] != chainSubRuleSets[subRuleSetIndex].AttachBuilder[inner])
								{
									break;
								}
							}
							if (inner == chainSubRuleSets[subRuleSetIndex].AttachBuilder.Length)
							{
								replaced = true;
								index.Add((ushort)chainSubRuleSets[subRuleSetIndex].ToggleSymbol);
								// Skips the glyphs folded into the new value; the loop increment
								// then moves past them.
								outer += inner;
								break;
							}
						}
						if (!replaced)
						{
							index.Add(previousMessage[outer]);
						}
					}
					else
					{
						index.Add(previousMessage[outer]);
					}
				}
				previousMessage = index.ToArray();
			}
			// Returns the same array instance when there is no coverage table.
			return previousMessage;
		}

		public override string ToString()
		{
			return TreeNodeStream.RebuildEmulator(164734);
		}
	}
}
