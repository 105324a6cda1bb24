/*
 * Format 1 of the chained family, where items are matched by value. The reader loads a coverage
 * table and, for each coverage index, an optional list of FunctionConverter rules. CheckNetwork
 * walks the input, takes each item's coverage index and tries that index's rules in order. Each
 * rule checks the following input, then the preceding input backwards, then the lookahead. On the
 * first full match it emits items rewritten by nested lookups from the shared set and skips the
 * consumed input; items with no match are copied through.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class DiskLayout : BookmarkSettings
	{
		#region Поля.

		private TemplateManager namesHeader;
		private FunctionConverter[][] outputID;

		#endregion Поля.

		#region Конструкторы.

		internal DiskLayout()
		{}

		#endregion Конструкторы.

		#region Свойства.

		internal TemplateManager HideContext
		{
			get => namesHeader;
		}

		internal FunctionConverter[][] FreeComponent
		{
			get => outputID;
		}

		#endregion Свойства.


		#region Методы.

		internal static DiskLayout ShowDeployment(Stream versionAvailable)
		{
			long offset = versionAvailable.Position;
			DiskLayout subtable = new DiskLayout();
			subtable.timerToken = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			ushort baseMark = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			ushort classCount = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			ushort[] baseOffsets = new ushort[classCount];
			OtfTable.UncheckAction(versionAvailable, baseOffsets, ref subtable.isValid);

			// All positions are counted from the subtable start, so the coverage can be read
			// before the rule sets whatever their order in the data.
			if (baseMark > 0)
			{
				long seek = versionAvailable.Seek(offset + baseMark, SeekOrigin.Begin);
				subtable.namesHeader = TemplateManager.AddDisk(versionAvailable);
			}

			subtable.outputID = new FunctionConverter[classCount][];

			for (int k = 0; k < classCount; k++)
			{
				// A zero offset leaves this rule set null.
				if (baseOffsets[k] != 0)
				{
					long seek = versionAvailable.Seek(offset + baseOffsets[k], SeekOrigin.Begin);
					ushort count = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
					ushort[] offsets = new ushort[count];
					OtfTable.UncheckAction(versionAvailable, offsets, ref subtable.isValid);

					subtable.outputID[k] = new FunctionConverter[count];

					for (int i = 0; i < count; i++)
					{
						// Rule offsets are relative to their rule set, so both offsets are added
						// to the subtable start.
						seek = versionAvailable.Seek(offset + baseOffsets[k] + offsets[i], SeekOrigin.Begin);
						subtable.outputID[k][i] = FunctionConverter.AddDisk(versionAvailable);
					}
				}
			}

			return subtable;
		}

		internal override ushort[] CheckNetwork(params ushort[] versionAvailable)
		{
			List<ushort> result = new List<ushort>(versionAvailable.Length);

			for (int i = 0; i < versionAvailable.Length; i++)
			{
				bool isValid = false;
				// AllocateTemplate returns -1 for an item outside the coverage; isValid records
				// whether a rule matched at i.
				int @index = namesHeader.AllocateTemplate(versionAvailable[i]);

				if (@index != -1 && @index < outputID.Length)
				{
					foreach (FunctionConverter @base in outputID[@index])
					{
						int k = 0, j = i + 1;

						// The covered item at i is the first input item, so the rest of the input
						// sequence is compared from i+1.
						for (;j < versionAvailable.Length && (k < @base.RemoveDeployment.Length); j++, k++)
							if (versionAvailable[j] != @base.RemoveDeployment[k])
								break;

						if (k == @base.RemoveDeployment.Length)
						{
							k = 0; j = i - 1;
							// Preceding items are stored nearest first, so j walks left from i-1
							// while k walks forward through the rule.
							for (;j >= 0 && (k < @base.ViewComponent.Length); j--, k++)
								if (versionAvailable[j] != @base.ViewComponent[k])
									break;

							if (k == @base.ViewComponent.Length)
							{
								// Lookahead starts right after the whole input sequence; with two
								// following items matched at i=5, it starts at 8.
								k = 0; j = i + @base.RemoveDeployment.Length + 1;
								for (; j < versionAvailable.Length && (k < @base.ChangeMethod.Length); j++, k++)
									if (versionAvailable[j] != @base.ChangeMethod[k])
										break;

								if (k == @base.ChangeMethod.Length)
								{
									int[] rebuildAction = @base.RebuildAction;
									for (k = 0; k < rebuildAction.Length; k += 2)
									{
										int sequenceIndex = rebuildAction[k];
										int lookupIndex = rebuildAction[k + 1];
										// Position 0 is the covered item and position n is
										// RemoveDeployment[n-1]; since format 1 matched by equal
										// values, the rule's stored value equals the input item.
										if (sequenceIndex < 0 || sequenceIndex > @base.RemoveDeployment.Length)
											continue;
										int @this = (sequenceIndex == 0) ? versionAvailable[i] : @base.RemoveDeployment[sequenceIndex - 1];

										CommandManager lookup = FormatIcon.FormatImage.JoinTextFile.ElementAtOrDefault(lookupIndex) as CommandManager;
										if (lookup != null)
											@this = (ushort)lookup.ReplaceAspect(@this);

										result.Add((ushort)@this);
									}
									isValid = true;
									// Skips the consumed items; the loop's own i++ then steps past
									// the covered item, and break stops trying later rules.
									i += @base.RemoveDeployment.Length;
									break;
								}
							}
						}
					}
				}

				// No rule matched, so the item is copied unchanged.
				if (!isValid)
					result.Add(versionAvailable[i]);
			}
			return result.ToArray();
		}

		internal override bool ViewCondition(int versionAvailable)
		{
			return namesHeader.ViewCondition(versionAvailable);
		}
		#endregion Методы.

		#region Переопределения.

		public override string ToString()
		{
			return PluginQueue.DeployAspect(164345);
		}

		#endregion Переопределения.
	}
}
