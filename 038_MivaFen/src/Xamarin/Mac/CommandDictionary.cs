/*
 * Processes a FormDesigner's items one segment at a time. UncheckEditor(start) gives the end of
 * the segment that begins at start. RemoveCondition runs UpdateSymbol, then CleanDeployment on
 * each segment, then BuildPlugin and OpenVector, which OR register bits into each item's
 * ResolveImage. DisconnectForm packs a counter and a value into ExitClient over an index range.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal partial class CommandDictionary : ResourceInvoker
	{
		public CommandDictionary()
		{
		}

		public bool RemoveCondition(DriveManager nodePosition, OtfFont childLog, FormDesigner childMessage)
		{
			UpdateSymbol(childMessage);

			int count = childMessage.FindPath;

			int start = 0;
			int end = count != 0 ? childMessage.UncheckEditor(0) : 0;

			while (start < count)
			{
				childMessage.CleanDeployment(start, end);

				start = end;
				end = childMessage.UncheckEditor(start);
			}

			BuildPlugin(nodePosition, childMessage);
			OpenVector(nodePosition, childMessage);

			return false;
		}

		private int DisconnectForm(XmlFileDesigner[] nodePosition, TemplateStream childLog, TemplateStream childMessage, int versionDisposed, int urlCount)
		{
			int i = childLog.UpdateDomain.RemoveCondition;
			while (i < childMessage.UpdateDomain.RemoveCondition)
			{
				// The high nibble holds the counter and the low nibble holds urlCount; for
				// example, counter 3 with value 2 gives 0x32.
				nodePosition[i].ExitClient = (byte) (versionDisposed << 4 | urlCount);

				i++;
			}

			versionDisposed++;
			// Wrapping from 16 back to 1 keeps the counter in 1..15, so it fits the high nibble
			// and is never 0.
			if (versionDisposed == 16)
			{
				versionDisposed = 1;
			}

			return versionDisposed;
		}

		private void BuildPlugin(DriveManager nodePosition, FormDesigner childLog)
		{
			int mask = ((DeviceStream) nodePosition.BuildTemplate).nodePosition;

			if (mask == 0)
			{
				return;
			}

			XmlFileDesigner[] items = childLog.RebuildProject;
			int count = childLog.FindPath;

			int j = 0;
			int c = count != 0 ? childLog.UncheckEditor(0) : 0;

			while (j < count)
			{
				// Only the first item is marked when its RebuildProject is 18. Otherwise up to
				// three leading items are marked, capped by the segment length.
				for (int k = items[j].RebuildProject == 18 ? 1 : Math.Min(3, c - j), h = j; h < j + k; h++)
				{
					items[h].ResolveImage |= mask;
				}

				j = c;
				c = childLog.UncheckEditor(j);
			}
		}

		private void OpenVector(DriveManager nodePosition, FormDesigner childLog)
		{
			if (((DeviceStream) nodePosition.BuildTemplate).childLog != null)
			{
				return;
			}

			int[] registers = { 0, 0, 0, 0 };

			const int registerCount = 4;
			int x = 0;

			for (int i = 0; i < registerCount; i++)
			{
				registers[i] = nodePosition.ClearActivator.RegisterToolbar((AssemblyEventArgs) (int) ComponentCollection.captionCount[i]);

				if (registers[i] == nodePosition.ClearActivator.ProcessMemory)
				{
					registers[i] = 0;
				}

				x |= registers[i];
			}

			if (x == 0)
			{
				return;
			}

			// x now clears every bit any register uses, so a retag replaces an earlier register
			// value instead of mixing with it.
			x = ~x;

			uint previous = 0;
			uint position = 4;

			var items = childLog.RebuildProject;

			int count = childLog.FindPath;

			int current = 0;
			int next = count != 0 ? childLog.UncheckEditor(0) : 0;

			while (current < count)
			{
				int kind = items[current].ExitClient & 15;

				switch (kind)
				{
					case 6:
					case 8:
					{
						// Kinds 6 and 8 break a run. Kinds 9 to 15 leave position unchanged but
						// still become previous.
						position = 4;
						break;
					}

					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 7:
					{
						// Adjacent taggable segments end up as registers[0] when a segment stands
						// alone, or registers[1] first, registers[2] in the middle and
						// registers[3] last. For example, three in a row go 0, then 1 and 3, then
						// 1, 2 and 3.
						bool middle = position == 3 || position == 0;

						if (middle)
						{
							position = position == 3 ? 2U : 1U;

							for (int i = (int) previous; i < current; i++)
							{
								items[i].ResolveImage = items[i].ResolveImage & x | registers[position];
							}
						}

						position = middle ? 3U : 0;

						for (int i = current; i < next; i++)
						{
							items[i].ResolveImage = items[i].ResolveImage & x | registers[position];
						}

						break;
					}
				}

				previous = (uint) current;
				current = next;
				next = childLog.UncheckEditor(current);
			}
		}
	}
}
