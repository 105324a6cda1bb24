/*
 * Parses the type-3 record dispatched by ConfigEventArgs: a sequence of BitmapManager tables and a
 * list of position/index pairs, which it applies to an id array. FindToolbox looks for runs of ids
 * in which each id is accepted by the BitmapManager at the same place in the sequence. For a full
 * run it emits only the ids rewritten by the referenced FunctionList records. Ids outside a run
 * are copied through unchanged.
 */
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class ResourceService : ConfigEventArgs
	{
		private BitmapManager[] versionHandle;
		private int[] pathCount;

		internal ResourceService() : base()
		{
		}

		internal BitmapManager[] DeploySymbol { get { return versionHandle; } }
		internal int[] ToggleDialog { get { return pathCount; } }

		internal static ResourceService ListStream(Stream activeOptions)
		{
			long position = activeOptions.Position;
			ResourceService result = new ResourceService();
			result.currentNames = ShowControl(activeOptions, ref result.isValid);

			ushort range = ShowControl(activeOptions, ref result.isValid);
			ushort count = ShowControl(activeOptions, ref result.isValid);
			ushort[] offsetArray = new ushort[range];
			JoinContext(activeOptions, offsetArray, ref result.isValid);
			result.versionHandle = new BitmapManager[range];

			result.pathCount = new int[count * 2];
			JoinContext(activeOptions, result.pathCount, ref result.isValid);

			for (int i = 0; i < offsetArray.Length; i++)
			{
				if (offsetArray[i] > 0)
				{
					// Offsets count from the record start, and a zero offset leaves that slot
					// null.
					activeOptions.Seek(position + offsetArray[i], SeekOrigin.Begin);
					result.versionHandle[i] = BitmapManager.ClearSymbol(activeOptions);
				}
			}

			return result;
		}



		internal override bool PublishQueue(int activeOptions)
		{
			return versionHandle[0].PublishQueue(activeOptions);
		}

		internal override ushort[] FindToolbox(params ushort[] activeOptions)
		{
			List<ushort> list = new List<ushort>(activeOptions.Length);
			bool found;
			for (int i = 0; i < activeOptions.Length; i++)
			{
				found = false;
				int j = 0;
				for (int k = i; k < activeOptions.Length && j < versionHandle.Length; k++, j++)
				{
					// A result of -1 ends the run early, so j ends up counting how many
					// consecutive ids matched.
					if (versionHandle[j].IncreaseDrive(activeOptions[k]) == -1) break;
				}

				if (j >= versionHandle.Length)
				{
					for (j = 0; j < pathCount.Length; j += 2)
					{
						int l = pathCount[j];
						int m = pathCount[j + 1];
						// Each pair gives a position within the run and an index into
						// CopyAssembly.PrintConnection.EditAction. For a run at i = 4 with pair
						// (1, 2), the id at 5 goes through entry 2 and the result is appended.
						if (l < 0 || i + l >= activeOptions.Length) continue;

						int gid = activeOptions[i + l];
						gid = (ushort)(CopyAssembly.PrintConnection.EditAction[m] as FunctionList).ResolveStub(gid);
						list.Add((ushort)gid);
					}

					found = true;
					// The rest of the run is skipped; with 3 tables the next pass starts at i + 3.
					i = i + versionHandle.Length - 1;
				}

				if (!found)
				{
					list.Add(activeOptions[i]);
				}
			}

			return list.ToArray();
		}

		public override string ToString()
		{
			return TreeNodeService.ClearVector(0x1fff0);
		}
	}
}
