/*
 * Format 2 of the chained family, where items are matched by class rather than value. The reader
 * loads a coverage table, three class tables (for preceding, input and lookahead items) and
 * per-class lists of DeploymentDesigner rules. CheckNetwork takes each covered item and picks the
 * rule list by the item's input class. Each rule then checks the classes of the following,
 * preceding and lookahead items. On the first match it copies the matched input items, runs the
 * named nested lookups on them, emits them and skips past; other items pass through.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class TreeNodeInvoker : BookmarkSettings
	{
		#region Поля.

		private TemplateManager namesHeader;
		private DeploymentType containerInstance;
		private DeploymentType handlerMap;
		private DeploymentType activeManager;
		private DeploymentDesigner[][] previousOutput;

		#endregion Поля.

		#region Конструкторы.

		internal TreeNodeInvoker()
		{}

		#endregion Конструкторы.

		#region Свойства.

		internal TemplateManager HideContext
		{
			get => namesHeader;
		}

		internal DeploymentType SaveFunction
		{
			get => containerInstance;
		}

		internal DeploymentType NavigateStub
		{
			get => handlerMap;
		}

		internal DeploymentType GenerateStream
		{
			get => activeManager;
		}

		internal DeploymentDesigner[][] ShowQueue
		{
			get => previousOutput;
		}
		#endregion Свойства.

		#region Методы.

		internal static TreeNodeInvoker DisableServer(Stream versionAvailable)
		{
			long offset = versionAvailable.Position;
			TreeNodeInvoker subtable = new TreeNodeInvoker();
			subtable.timerToken = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			// Each offset here is relative to the subtable start, and zero leaves the matching
			// field null.
			ushort baseMark = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			ushort baseArray = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			ushort comboArray = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			ushort focusArray = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			ushort classCount = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			ushort[] baseOffsets = new ushort[classCount];
			OtfTable.UncheckAction(versionAvailable, baseOffsets, ref subtable.isValid);

			if (baseMark > 0)
			{
				long seek = versionAvailable.Seek(offset + baseMark, SeekOrigin.Begin);
				subtable.namesHeader = TemplateManager.AddDisk(versionAvailable);
			}
			
			// containerInstance classifies preceding items, handlerMap the covered item and the
			// input sequence, and activeManager the lookahead.
			if (baseArray > 0)
			{
				long seek = versionAvailable.Seek(offset + baseArray, SeekOrigin.Begin);
				subtable.containerInstance = DeploymentType.AddDisk(versionAvailable);
			}
			
			if (comboArray > 0)
			{
				long seek = versionAvailable.Seek(offset + comboArray, SeekOrigin.Begin);
				subtable.handlerMap = DeploymentType.AddDisk(versionAvailable);
			}
			
			if (focusArray > 0)
			{
				long seek = versionAvailable.Seek(offset + focusArray, SeekOrigin.Begin);
				subtable.activeManager = DeploymentType.AddDisk(versionAvailable);
			}

			subtable.previousOutput = new DeploymentDesigner[classCount][];

			for (int k = 0; k < classCount; k++)
			{
				// A zero offset leaves that class's rule list null, which CheckNetwork checks for
				// and skips.
				if (baseOffsets[k] != 0)
				{
					long seek = versionAvailable.Seek(offset + baseOffsets[k], SeekOrigin.Begin);
					ushort count = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
					ushort[] offsets = new ushort[count];
					OtfTable.UncheckAction(versionAvailable, offsets, ref subtable.isValid);

					subtable.previousOutput[k] = new DeploymentDesigner[count];

					for (int i = 0; i < count; i++)
					{
						// Rule offsets are relative to their rule set, so both offsets are added
						// to the subtable start.
						seek = versionAvailable.Seek(offset + baseOffsets[k] + offsets[i], SeekOrigin.Begin);
						subtable.previousOutput[k][i] = DeploymentDesigner.AddDisk(versionAvailable);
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
				int @index = namesHeader.AllocateTemplate(versionAvailable[i]);
				// Coverage only admits the item; the rule list is chosen by its input class, not
				// by the coverage index.
				if (@index != -1 && @index < previousOutput.Length)
				{
					// Example: if item 50 is covered and handlerMap gives it class 2, only the
					// rules in previousOutput[2] are tried.
					int classIndex = handlerMap.SelectBookmark(versionAvailable[i]);
					if (classIndex != -1 && classIndex < previousOutput.Length && previousOutput[classIndex] != null)
					{
						foreach (DeploymentDesigner @base in previousOutput[classIndex])
						{
							int k = 0, j = i + 1;

							// RemoveDeployment holds input classes, so each following item is
							// classified by handlerMap before comparing.
							while (j < versionAvailable.Length && k < @base.RemoveDeployment.Length)
							{
								classIndex = handlerMap.SelectBookmark(versionAvailable[j]);
								if (classIndex != @base.RemoveDeployment[k])
									break;
								j++;
								k++;
							}

							if (k == @base.RemoveDeployment.Length)
							{
								k = 0; j = i - 1;
								// Walks left from i-1, classifying preceding items with
								// containerInstance against rule classes stored nearest first.
								while (j >= 0 && k < @base.ViewComponent.Length)
								{
									classIndex = containerInstance.SelectBookmark(versionAvailable[j]);
									if (classIndex != @base.ViewComponent[k])
										break;
									j--;
									k++;
								}

								if (k == @base.ViewComponent.Length)
								{
									// Lookahead begins right after the input sequence and uses
									// activeManager's classes.
									k = 0; j = i + @base.RemoveDeployment.Length + 1;
									while (j < versionAvailable.Length && k < @base.ChangeMethod.Length)
									{
										classIndex = activeManager.SelectBookmark(versionAvailable[j]);
										if (classIndex != @base.ChangeMethod[k])
											break;
										j++;
										k++;
									}

									if (k == @base.ChangeMethod.Length)
									{
										int[] rebuildAction = @base.RebuildAction;
										// Copies the covered item and the following input items so
										// lookups act on real items; at i=4 with two following
										// classes, matched holds items 4, 5 and 6, which the
										// forward match guarantees exist.
										ushort[] matched = new ushort[@base.RemoveDeployment.Length + 1];
										System.Array.Copy(versionAvailable, i, matched, 0, matched.Length);
										for (k = 0; k < rebuildAction.Length; k += 2)
										{
											int sequenceIndex = rebuildAction[k];
											int lookupIndex = rebuildAction[k + 1];
											// Position 0 is the covered item; positions past the
											// input sequence are skipped.
											if (sequenceIndex < 0 || sequenceIndex > @base.RemoveDeployment.Length)
												continue;
											// Substitution takes glyphs from the actual input
											// glyphs, not from the rule's class values.
											int @this = matched[sequenceIndex];

											CommandManager lookup = FormatIcon.FormatImage.JoinTextFile.ElementAtOrDefault(lookupIndex) as CommandManager;
											if (lookup != null)
												@this = (ushort)lookup.ReplaceAspect(@this);

											// Writing back into matched means a later pair naming
											// the same position sees the earlier substitution.
											matched[sequenceIndex] = (ushort)@this;
										}
										// All matched items are emitted, whether or not a lookup
										// changed them.
										result.AddRange(matched);
										isValid = true;
										// Skips the consumed input; the loop's i++ then steps past
										// the covered item, and break ends the rule search.
										i += @base.RemoveDeployment.Length;
										break;
									}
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
			// Membership is decided by the coverage table alone.
			return namesHeader.ViewCondition(versionAvailable);
		}

		#endregion Методы.

		#region Переопределения.

		public override string ToString()
		{
			return PluginQueue.DeployAspect(164414);
		}

		#endregion Переопределения.
	}
}
