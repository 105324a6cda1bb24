/*
 * Maps integer keys to sequential indexes. The map is built either from an array or by parsing one
 * of two stream formats: format 1 lists keys one by one, and format 2 lists ranges as start, end
 * and first index. OpenConnection turns a key into its index or -1, DeleteSymbol tests membership,
 * and LoadAspect deletes a key.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
	internal class PathInvoker : OtfTable
	{
		internal PathInvoker()
		{
			this.wrapperInitialized = new Dictionary<int, int>();
		}

		internal PathInvoker(int[] userDataAvailable, int userDataInitialized) : this()
		{
			// Only the first userDataInitialized entries are used, and a repeated key keeps its
			// last position.
			for (int i = 0; i < userDataInitialized; i++)
			{
				this.wrapperInitialized[userDataAvailable[i]] = i;
			}
		}

		internal static PathInvoker BatchBuildDatabase(System.IO.Stream userDataAvailable)
		{
			bool valid = true;
			PathInvoker pathInvoker = new PathInvoker();
			ushort format = OtfTable.ExtractAssembly(userDataAvailable, ref valid);
			ushort count = OtfTable.ExtractAssembly(userDataAvailable, ref valid);
			int length = 0;
			switch (format)
			{
			case 1:
				length = (int)count;
				break;
			case 2:
				// Format 2 stores three ushorts per range.
				length = (int)count * 3;
				break;
			// An unknown format leaves length at 0, so no values are read and the map stays empty.
			default:
				valid = false;
				break;
			}
			if (length != 0)
			{
				ushort[] values = new ushort[length];
				OtfTable.SortStub(userDataAvailable, values, ref valid);
				switch (format)
				{
				case 1:
					for (int i = 0; i < values.Length; i++)
					{
						// In format 1 a key's index is its position in the list, and duplicates
						// keep the last position.
						pathInvoker.wrapperInitialized[(int)values[i]] = i;
					}
					break;
				case 2:
				{
					// Each range maps start through end inclusive to consecutive indexes counting
					// up from the third value. For example, (10, 12, 4) maps 10→4, 11→5 and 12→6.
					// A range whose end is below its start adds nothing, and a later range
					// overwrites any keys it shares with an earlier one.
					for (int j = 0; j < values.Length; j += 3)
					{
						int start = (int)values[j];
						int end = (int)values[j + 1];
						int index = (int)values[j + 2];
						for (int k = start; k <= end; k++)
						{
							pathInvoker.wrapperInitialized[k] = index++;
						}
					}
					break;
				}
				}
			}
			return pathInvoker;
		}

		internal int OpenConnection(int userDataAvailable)
		{
			if (this.wrapperInitialized.ContainsKey(userDataAvailable))
			{
				return this.wrapperInitialized[userDataAvailable];
			}
			return -1;
		}

		internal bool DeleteSymbol(int userDataAvailable)
		{
			return this.wrapperInitialized.ContainsKey(userDataAvailable);
		}

		internal void LoadAspect(int userDataAvailable)
		{
			bool removed = this.wrapperInitialized.Remove(userDataAvailable);
		}

		private Dictionary<int, int> wrapperInitialized;
	}
}
