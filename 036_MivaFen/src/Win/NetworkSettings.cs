/*
 * Parses a glyph sequence substitution subtable and applies it to glyph ids. SelectMenu reads a
 * coverage table and a list of rule sets of ContextLoader rules. ViewContext replaces a covered
 * glyph, together with the glyphs that follow it, with one output glyph when a rule matches.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class NetworkSettings : TreeNodeStream
	{
		public NetworkSettings()
			: base()
		{
		}

		internal static NetworkSettings SelectMenu(Stream s)
		{
			long startPosition = s.Position;

			NetworkSettings newSubst = new NetworkSettings();
			// This leading value is read only to move past it, and its result is not kept.
			OtfTable.CloneProject(s, ref newSubst.isValid);

			int offsetCoverage = OtfTable.CloneProject(s, ref newSubst.isValid);
			ushort subRuleSetCount = OtfTable.CloneProject(s, ref newSubst.isValid);
			ushort[] offsets = new ushort[subRuleSetCount];
			// Every rule-set offset is read before any seek, because the seeks below move the
			// stream away from this array.
			OtfTable.DisconnectSymbol(s, offsets, ref newSubst.isValid);

			if (offsetCoverage > 0)
			{
				long pos = s.Seek(startPosition + offsetCoverage, SeekOrigin.Begin);
				newSubst.messageEnabled = OutlineLayout.SelectMenu(s);
			}

			newSubst.firstMessage = new ContextLoader[subRuleSetCount][];

			for (int i = 0; i < subRuleSetCount; i++)
			{
				s.Seek(startPosition + offsets[i], SeekOrigin.Begin);
				ushort subRuleCount = OtfTable.CloneProject(s, ref newSubst.isValid);

				ushort[] offsets2 = new ushort[subRuleCount];
				OtfTable.DisconnectSymbol(s, offsets2, ref newSubst.isValid);
				newSubst.firstMessage[i] = new ContextLoader[subRuleCount];

				for (int k = 0; k < subRuleCount; k++)
				{
					// Rule offsets count from their own rule set, so both offsets are added to the
					// subtable start.
					var pos2 = s.Seek(startPosition + offsets[i] + offsets2[k], SeekOrigin.Begin);
					newSubst.firstMessage[i][k] = ContextLoader.SelectMenu(s);
				}
			}

			return newSubst;
		}

		internal override bool RegisterServer(int glyphId)
		{
			return messageEnabled.RegisterServer(glyphId);
		}

		internal override ushort[] ViewContext(params ushort[] glyphIDs)
		{
			var newSequence = new System.Collections.Generic.List<ushort>();

			// Without a coverage table, the input array is returned untouched.
			if (messageEnabled != null)
			{
				for (int i = 0; i < glyphIDs.Length; i++)
				{
					var index = messageEnabled.SplitNode(glyphIDs[i]);

					if (index >= 0 && index < firstMessage.Length)
					{
						var rules = firstMessage[index];
						bool ruleMatch = false;

						// Rules are tried in stored order and the first full match wins; only the
						// glyphs after the covered one are compared.
						for (int j = 0; j < rules.Length; j++)
						{
							int k = 0;
							int pos = i + 1;

							while (pos < glyphIDs.Length)
							{
								if (k >= rules[j].InsertView.Length)
									break;

								if (glyphIDs[pos] != rules[j].InsertView[k])
									break;

								k++;
								pos++;
							}

							// For example, input 10,20,30 with 10 covered and a rule listing 20
							// becomes 99 (its LoadConnection),30, and i skips the consumed 20. A
							// rule with an empty list matches at once.
							if (k == rules[j].InsertView.Length)
							{
								ruleMatch = true;
								newSequence.Add((ushort)rules[j].LoadConnection);

								i += k;

								break;
							}
						}

						if (!ruleMatch)
							newSequence.Add(glyphIDs[i]);
					}
					else
					{
						newSequence.Add(glyphIDs[i]);
					}
				}


				glyphIDs = newSequence.ToArray();
			}


			return glyphIDs;
		}

		public override string ToString()
		{
			return DeploymentList.DeleteControl(164418);
		}

		internal OutlineLayout SortQueue
		{
			get
			{
				return messageEnabled;
			}
			set
			{
				this.messageEnabled = value;
			}
		}

		OutlineLayout messageEnabled;

		internal ContextLoader[][] LoadComponent
		{
			get
			{
				return firstMessage;
			}
			set
			{
				this.firstMessage = value;
			}
		}

		ContextLoader[][] firstMessage;
	}
}
