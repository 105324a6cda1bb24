/*
 * Parses and applies a subtable of class-based rules. Input values are mapped to classes by a
 * PluginContext, and rule sets are grouped by the class of the first value. GenerateOptions reads
 * the GroupHelper, the PluginContext and the rule sets, each rule being a ProjectSite.
 * CheckCondition uses the GroupHelper only as a gate. It then picks a rule set by the first
 * value's class and compares the classes of the following values with each rule. On a match, the
 * rule's (position, lookup) pairs emit values through FindLookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ProcessSerializer : WindowOptions
	{
		private GroupHelper generatorCache;
		private PluginContext parentLine;
		private ProjectSite[][] rootName;

		internal PluginContext ViewFunction
		{
			get { return this.parentLine; }
		}

		internal ProjectSite[][] OpenDialog
		{
			get { return this.rootName; }
		}

		internal static ProcessSerializer GenerateOptions(Stream handlerHeader)
		{
			long encoderName = handlerHeader.Position;

			ProcessSerializer xmlValidator = new ProcessSerializer();
			xmlValidator.childHandler = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			// bridge is the GroupHelper offset, command is the PluginContext offset, and instance
			// is the number of rule-set offsets that follow.
			var bridge = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			var command = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			var instance = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			var memory = new ushort[instance];
			OtfTable.AllocateMemory(handlerHeader, memory, ref xmlValidator.isValid);
			if (bridge > 0)
			{
				var manager = handlerHeader.Seek(encoderName + bridge, SeekOrigin.Begin);
				xmlValidator.generatorCache = GroupHelper.ViewDrive(handlerHeader);
			}

			if (command > 0)
			{
				var encoder = handlerHeader.Seek(encoderName + command, SeekOrigin.Begin);
				xmlValidator.parentLine = PluginContext.ViewDrive(handlerHeader);
			}

			xmlValidator.rootName = new ProjectSite[instance][];
			for (int render = 0; render < instance; render++)
			{
				// A zero rule-set offset leaves that slot null. CheckCondition skips null slots.
				if (memory[render] != 0)
				{
					var format = handlerHeader.Seek(encoderName + memory[render], SeekOrigin.Begin);
					var valueBig = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
					var child = new ushort[valueBig];
					OtfTable.AllocateMemory(handlerHeader, child, ref xmlValidator.isValid);
					xmlValidator.rootName[render] = new ProjectSite[valueBig];
					for (int logger = 0; logger < valueBig; logger++)
					{
						// Rule offsets are measured from their rule set's start, which is itself
						// at base plus memory[render].
						var decoder = handlerHeader.Seek(encoderName + memory[render] + child[logger], SeekOrigin.Begin);
						xmlValidator.rootName[render][logger] = ProjectSite.ViewDrive(handlerHeader);
					}
				}
			}

			return xmlValidator;
		}

		internal override bool OpenTeltanex(Int32 handlerHeader)
		{
			return this.generatorCache.OpenTeltanex(handlerHeader);
		}

		internal override ushort[] CheckCondition(params ushort[] handlerHeader)
		{
			var arcList = new List<ushort>(handlerHeader.Length);
			for (int logger = 0; logger < handlerHeader.Length; logger++)
			{
				bool descriptor = false;
				int renderPicture = this.generatorCache.CopyConfig(handlerHeader[logger]);
				// The coverage index only gates the match. The rule set is chosen by the first
				// value's class from BuildAction, not by this index.
				if (renderPicture != -1 && renderPicture < this.rootName.Length)
				{
					int heightActive = this.parentLine.BuildAction(handlerHeader[logger]);
					if (heightActive != -1 && heightActive < this.rootName.Length && this.rootName[heightActive] != null)
					{
						foreach (ProjectSite connectionName in this.rootName[heightActive])
						{
							int track = 0;
							int instanceNode;
							// heightActive is reused for each following value's class. The foreach
							// has already taken its rule set, so overwriting it does not change
							// which rules are tried.
							for (instanceNode = logger + 1; instanceNode < handlerHeader.Length && track < connectionName.CopyActivator.Length; instanceNode++, track++)
							{
								heightActive = this.parentLine.BuildAction(handlerHeader[instanceNode]);
								if (heightActive != connectionName.CopyActivator[track])
									break;
							}

							// The first rule whose classes all match wins. Later rules in the set
							// are not tried, because of the break below.
							if (track == connectionName.CopyActivator.Length)
							{
								int[] valuesCollection = connectionName.PrintPane;
								track = 0;
								for (; track < valuesCollection.Length; track += 2)
								{
									int newCommand = valuesCollection[track];
									int reasonNames = valuesCollection[track + 1];
									// Position 0 names the first value, so any position up to
									// CopyActivator.Length is accepted. Example: rule {1, 1}
									// matching [x, y, z] with pair (2, 0) emits z after lookup 0's
									// SortVector.
									if (newCommand < 0 || newCommand > connectionName.CopyActivator.Length)
										continue;

									int matchAttr = handlerHeader[logger + newCommand];
									ActionConverter lookup = this.FindLookup(reasonNames);
									if (lookup != null)
										matchAttr = (ushort)lookup.SortVector(matchAttr);
									arcList.Add((ushort)matchAttr);
								}

								descriptor = true;
								// This skips the values matched after the first one, and the
								// loop's increment then moves past the span. Matched values that
								// no pair names are dropped.
								logger += connectionName.CopyActivator.Length;
								break;
							}
						}
					}
				}

				if (!descriptor)
					arcList.Add(handlerHeader[logger]);
			}

			return arcList.ToArray();
		}

		/// <summary>
		/// Same lookup resolution as in Method: a negative index, an out-of-range index or a
		/// non-ActionConverter entry gives null.
		/// </summary>
		private ActionConverter FindLookup(int index)
		{
			if (index < 0)
				return null;
			try
			{
				return this.ListTeltanex.FindView.ToggleGroup[index] as ActionConverter;
			}
			catch (IndexOutOfRangeException)
			{
				return null;
			}
			catch (ArgumentOutOfRangeException)
			{
				return null;
			}
		}

		public override string ToString()
		{
			return MemoryInfo.BatchBuildMethod(131943);
		}
	}
}
