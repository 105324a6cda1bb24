/*
 * A lookup entry that owns one subtable per offset read by GroupStack.GenerateDevice and applies
 * them in order. The type number in nextCancel picks the parser for every offset. For type 7, the
 * parsed subtable reports the effective type through an out value. CleanNetwork stops at the first
 * subtable that accepts the value. ToggleSelection and UncheckToolbar feed each subtable's output
 * into the next.
 */
using System;

namespace MivaFen.Wpf
{
	internal class RegistryList : GroupStack
	{
		private ActivatorScope[] linePosition;

		internal RegistryList()
		{
		}

		internal ActivatorScope[] ChangeCondition
		{
			get
			{
				return this.linePosition;
			}
			set
			{
				this.linePosition = value;
			}
		}

		internal static RegistryList EnableFunction(System.IO.Stream valuesEnabled, int optionsCollection, ImageEditor currentMessage)
		{
			long position = valuesEnabled.Position;
			RegistryList registryList = new RegistryList();
			if (optionsCollection > 0)
			{
				// A positive length only marks the entry invalid when it would run past the stream
				// end; parsing still continues.
				registryList.IsValid = position + (long)optionsCollection <= valuesEnabled.Length;
			}
			GroupStack.GenerateDevice(registryList, valuesEnabled);
			// Receives the type reported by ActionDictionary for type 7 and keeps the last
			// reported value across iterations.
			ushort num = 0;
			registryList.linePosition = new ActivatorScope[(int)registryList.currentQuery.Length];
			for (int i = 0; i < (int)registryList.currentQuery.Length; i++)
			{
				// Offsets are relative to the entry start, which was captured before
				// GenerateDevice consumed anything.
				long num1 = valuesEnabled.Seek(position + (long)registryList.currentQuery[i], System.IO.SeekOrigin.Begin);
				switch (registryList.nextCancel)
				{
					case 1:
					{
						registryList.linePosition[i] = IconList.EnableFunction(valuesEnabled);
						break;
					}
					case 2:
					{
						registryList.linePosition[i] = ServerTree.EnableFunction(valuesEnabled);
						break;
					}
					case 3:
					{
						registryList.linePosition[i] = Solution.EnableFunction(valuesEnabled);
						break;
					}
					case 4:
					{
						registryList.linePosition[i] = ContextSet.EnableFunction(valuesEnabled);
						break;
					}
					case 5:
					{
						registryList.linePosition[i] = DriveFactory.EnableFunction(valuesEnabled, currentMessage);
						break;
					}
					case 6:
					{
						registryList.linePosition[i] = ImageProvider.EnableFunction(valuesEnabled, currentMessage);
						break;
					}
					case 7:
					{
						registryList.linePosition[i] = ActionDictionary.EnableFunction(valuesEnabled, currentMessage, out num);
						break;
					}
					case 8:
					{
						// Type 8 is rejected with NotSupportedException.
						throw new System.NotSupportedException();
					}
				}
				// Each subtable records its effective type: the entry's own type, or, for type 7,
				// the value ActionDictionary wrote to num.
				registryList.linePosition[i].ReplaceOptions = (registryList.nextCancel != 7 ? registryList.nextCancel : num);
			}
			return registryList;
		}

		/// <summary>
		/// True for type 8, or for type 7 when the first subtable recorded type 8. An empty type-7
		/// entry gives false.
		/// </summary>
		internal override bool FormatXmlFile()
		{
			if (this.nextCancel != 7)
			{
				return this.nextCancel == 8;
			}
			if ((int)this.linePosition.Length == 0)
			{
				return false;
			}
			return this.linePosition[0].ReplaceOptions == 8;
		}

		/// <summary>
		/// Returns false when there are no subtables.
		/// </summary>
		internal override bool CleanNetwork(int valuesEnabled)
		{
			bool flag = false;
			for (int i = 0; i < (int)this.linePosition.Length; i++)
			{
				flag = this.linePosition[i].CleanNetwork(valuesEnabled);
				if (!flag)
				{
					continue;
				}
				break;
			}
			return flag;
		}

		/// <summary>
		/// Threads the value through every subtable in turn. For example, two format-1 IconList
		/// subtables with deltas +2 and +3 turn 10 into 15.
		/// </summary>
		internal int ToggleSelection(int valuesEnabled)
		{
			int num = valuesEnabled;
			for (int i = 0; i < (int)this.linePosition.Length; i++)
			{
				num = this.linePosition[i].ToggleSelection(num);
			}
			return num;
		}

		/// <summary>
		/// Each subtable may change the array length, since Solution can expand one value into
		/// several, and later subtables see that changed output.
		/// </summary>
		internal ushort[] UncheckToolbar(ushort[] valuesEnabled)
		{
			ushort[] numArray = valuesEnabled;
			for (int i = 0; i < (int)this.linePosition.Length; i++)
			{
				numArray = this.linePosition[i].UncheckToolbar(numArray);
			}
			return numArray;
		}

		public override string ToString()
		{
			string str = AssemblyDesigner.ViewDomain(131004);
			switch (this.nextCancel)
			{
				case 1:
				{
					str = AssemblyDesigner.ViewDomain(132135);
					break;
				}
				case 2:
				{
					str = AssemblyDesigner.ViewDomain(132148);
					break;
				}
				case 3:
				{
					str = AssemblyDesigner.ViewDomain(132165);
					break;
				}
				case 4:
				{
					str = AssemblyDesigner.ViewDomain(132184);
					break;
				}
				case 5:
				{
					str = AssemblyDesigner.ViewDomain(132201);
					break;
				}
				case 6:
				{
					str = AssemblyDesigner.ViewDomain(132216);
					break;
				}
				case 7:
				{
					str = AssemblyDesigner.ViewDomain(132247);
					break;
				}
				case 8:
				{
					str = AssemblyDesigner.ViewDomain(132290);
					break;
				}
			}
			return str;
		}
	}
}
