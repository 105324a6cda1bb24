/*
 * Parses and applies rule sets chosen directly by the GroupHelper coverage index of the current
 * input value. Each rule, a ProjectSite, lists the exact values that must follow. RemoveBitmap
 * reads the GroupHelper and the rule sets. CheckCondition finds the first rule in the set that
 * matches and emits values named by its (position, lookup) pairs, each passed through FindLookup.
 * Unlike ProcessSerializer, values are compared as they are, with no class mapping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ReferenceContext : WindowOptions
	{
		private GroupHelper generatorCache;
		private ProjectSite[][] rootName;

		internal GroupHelper DeleteXmlFile
		{
			get { return this.generatorCache; }
		}

		internal ProjectSite[][] OpenDialog
		{
			get { return this.rootName; }
		}

		internal static ReferenceContext RemoveBitmap(Stream handlerHeader)
		{
			long encoderName = handlerHeader.Position;

			ReferenceContext xmlValidator = new ReferenceContext();
			xmlValidator.childHandler = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			// bridge is the GroupHelper offset, and command is the number of rule-set offsets that
			// follow.
			var bridge = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			var command = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			var instance = new ushort[command];
			OtfTable.AllocateMemory(handlerHeader, instance, ref xmlValidator.isValid);
			if (bridge > 0)
			{
				var manager = handlerHeader.Seek(encoderName + bridge, SeekOrigin.Begin);
				xmlValidator.generatorCache = GroupHelper.ViewDrive(handlerHeader);
			}

			xmlValidator.rootName = new ProjectSite[command][];
			for (int render = 0; render < command; render++)
			{
				if (instance[render] != 0)
				{
					var format = handlerHeader.Seek(encoderName + instance[render], SeekOrigin.Begin);
					var valueBig = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
					var child = new ushort[valueBig];
					OtfTable.AllocateMemory(handlerHeader, child, ref xmlValidator.isValid);
					xmlValidator.rootName[render] = new ProjectSite[valueBig];
					for (int logger = 0; logger < valueBig; logger++)
					{
						// Each rule's offset is relative to its rule set's start, which is at base
						// plus instance[render].
						var encoder = handlerHeader.Seek(encoderName + instance[render] + child[logger], SeekOrigin.Begin);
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
				if (renderPicture != -1 && renderPicture < this.rootName.Length)
				{
					// The coverage index selects the rule set, so rootName must line up with
					// GroupHelper's index order.
					foreach (ProjectSite connectionName in this.rootName[renderPicture])
					{
						int track = 0;
						int instanceNode;
						for (instanceNode = logger + 1; instanceNode < handlerHeader.Length && track < connectionName.CopyActivator.Length; instanceNode++, track++)
						{
							// The following input values must equal the rule's stored values
							// exactly and in order.
							if (handlerHeader[instanceNode] != connectionName.CopyActivator[track])
								break;
						}

						if (track == connectionName.CopyActivator.Length)
						{
							int[] valuesCollection = connectionName.PrintPane;
							track = 0;
							for (; track < valuesCollection.Length; track += 2)
							{
								int newCommand = valuesCollection[track];
								int reasonNames = valuesCollection[track + 1];
								if (newCommand < 0 || newCommand > connectionName.CopyActivator.Length)
									continue;

								// The value is taken from the rule, not the input. Since the rule
								// matched, CopyActivator[k-1] equals the input at logger plus k,
								// and position 0 uses the current input value.
								int matchAttr = newCommand == 0 ? handlerHeader[logger] : connectionName.CopyActivator[newCommand - 1];
								ActionConverter lookup = this.FindLookup(reasonNames);
								if (lookup != null)
									matchAttr = (ushort)lookup.SortVector(matchAttr);
								arcList.Add((ushort) matchAttr);
							}

							descriptor = true;
							// This skips the matched tail, and the loop's increment moves past it.
							// Values that no pair names are dropped.
							logger += connectionName.CopyActivator.Length;
							break;
						}
					}
				}

				if (!descriptor)
					arcList.Add(handlerHeader[logger]);
			}

			return arcList.ToArray();
		}

		/// <summary>
		/// A negative index, an out-of-range index or a non-ActionConverter entry gives null.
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
			return MemoryInfo.BatchBuildMethod(131892);
		}
	}
}
