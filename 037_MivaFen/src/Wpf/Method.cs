/*
 * Parses and applies a rule that matches consecutive input values against a fixed list of
 * GroupHelper tables. On a match it emits the values chosen by (position, lookup index) pairs,
 * each passed through the referenced lookup. CopyToolbar builds the tables. CheckCondition scans
 * the input. FindLookup resolves indices through the WindowFactory that WindowOptions.ViewDrive
 * assigns to ListTeltanex.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class Method : WindowOptions
	{
		private GroupHelper[] addressEnabled;
		private Int32[] valuesCollection;

		internal GroupHelper[] FormatBuilder
		{
			get { return this.addressEnabled; }
		}

		internal Int32[] PrintPane
		{
			get { return this.valuesCollection; }
		}

		internal static Method CopyToolbar(Stream handlerHeader)
		{
			long encoderName = handlerHeader.Position;
			Method xmlValidator = new Method();
			xmlValidator.childHandler = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			// bridge counts the GroupHelper offsets, and command counts the (position, lookup)
			// pairs, each stored as two ints.
			var bridge = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			var command = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			var instance = new ushort[bridge];
			OtfTable.AllocateMemory(handlerHeader, instance, ref xmlValidator.isValid);
			xmlValidator.addressEnabled = new GroupHelper[bridge];
			xmlValidator.valuesCollection = new int[(command * 2)];
			OtfTable.AllocateMemory(handlerHeader, xmlValidator.valuesCollection, ref xmlValidator.isValid);
			for (int logger = 0; logger < instance.Length; logger++)
			{
				// A zero offset leaves that GroupHelper entry null.
				if (instance[logger] > 0)
				{
					var encoder = handlerHeader.Seek(encoderName + instance[logger], SeekOrigin.Begin);
					xmlValidator.addressEnabled[logger] = GroupHelper.ViewDrive(handlerHeader);
				}
			}

			return xmlValidator;
		}

		internal override bool OpenTeltanex(Int32 handlerHeader)
		{
			// Only the first table decides whether a value can start a match.
			return this.addressEnabled[0].OpenTeltanex(handlerHeader);
		}

		internal override ushort[] CheckCondition(params ushort[] handlerHeader)
		{
			var arcList = new List<ushort>(handlerHeader.Length);
			for (int logger = 0; logger < handlerHeader.Length; logger++)
			{
				bool descriptor = false;
				int render = 0;
				// A match needs one input value per table, each found by the table at the same
				// position. If the input runs out first, render ends short and no match is taken.
				for (int instanceNode = logger; instanceNode < handlerHeader.Length && render < this.addressEnabled.Length; instanceNode++, render++)
				{
					if (this.addressEnabled[render].CopyConfig(handlerHeader[instanceNode]) == -1)
						break;
				}

				if (render == this.addressEnabled.Length)
				{
					render = 0;
					for (; render < this.valuesCollection.Length; render += 2)
					{
						int newCommand = this.valuesCollection[render];
						int reasonNames = this.valuesCollection[render + 1];
						// Pairs whose position is outside the matched span, or past the end of the
						// input, are skipped.
						if (newCommand < 0 || newCommand >= this.addressEnabled.Length || logger + newCommand >= handlerHeader.Length)
							continue;

						int matchAttr = handlerHeader[logger + newCommand];
						ActionConverter lookup = this.FindLookup(reasonNames);
						if (lookup != null)
							matchAttr = (ushort)lookup.SortVector(matchAttr);
						// Each pair emits exactly one value. Matched values that no pair names are
						// left out of the output.
						arcList.Add((ushort)matchAttr);
					}

					descriptor = true;
					// Together with the loop's increment, this moves past the whole matched span.
					// With 3 tables, a match at index 4 resumes at index 7.
					logger = logger + this.addressEnabled.Length - 1;
				}

				if (!descriptor)
					arcList.Add(handlerHeader[logger]);
			}

			return arcList.ToArray();
		}

		/// <summary>
		/// Returns null for a negative index, an index out of range (for either an array or a
		/// list), or an entry that is not an ActionConverter.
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

		public override String ToString()
		{
			return MemoryInfo.BatchBuildMethod(131994);
		}
	}
}
