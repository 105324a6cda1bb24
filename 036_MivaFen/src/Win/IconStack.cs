/*
 * Turns a byte array into a codeword array, and separately counts how many codewords that would
 * produce without building them. Both methods follow the same rules and must be changed together.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Fonts;
namespace MivaFen.Win
{
	internal class IconStack : ToolbarService
	{
		internal IconStack()
		{
		}

		internal override byte[] DeployAspect(byte[] versionAvailable)
		{
			if (versionAvailable == null)
			{
				return null;
			}
			MemoryStream memoryStream = new MemoryStream();
			for (int i = 0; i < versionAvailable.Length; i++)
			{
				// Bytes below 128 take one codeword, value + 1. Other bytes take 235 and then
				// value - 127, so 200 becomes 235, 73.
				if (versionAvailable[i] < 128)
				{
					bool flag = false;
					// Two ASCII digits in a row share one codeword, 130 plus their two-digit
					// value, so "07" becomes 137; a digit followed by anything else falls through
					// to the single-byte rule.
					if (versionAvailable[i] >= 48 && versionAvailable[i] <= 57 && i + 1 < versionAvailable.Length && versionAvailable[i + 1] >= 48 && versionAvailable[i + 1] <= 57)
					{
						byte b = (byte)(130 + (versionAvailable[i] - 48) * 10 + (versionAvailable[i + 1] - 48));
						memoryStream.WriteByte(b);
						i++;
						flag = true;
					}
					if (!flag)
					{
						memoryStream.WriteByte((byte)((int)versionAvailable[i] + 1));
					}
				}
				else
				{
					memoryStream.WriteByte(235);
					memoryStream.WriteByte((byte)((int)versionAvailable[i] - 128 + 1));
				}
			}
			return memoryStream.ToArray();
		}

		/// <summary>
		/// Returns the length DeployAspect would give for the same input; null is handed to the
		/// base class instead.
		/// </summary>
		internal override int SplitDockingPane(byte[] versionAvailable)
		{
			if (versionAvailable == null)
			{
				return base.SplitDockingPane(versionAvailable);
			}
			int num = 0;
			for (int i = 0; i < versionAvailable.Length; i++)
			{
				if (versionAvailable[i] < 128)
				{
					bool flag = false;
					if (versionAvailable[i] >= 48 && versionAvailable[i] <= 57 && i + 1 < versionAvailable.Length && versionAvailable[i + 1] >= 48 && versionAvailable[i + 1] <= 57)
					{
						num++;
						i++;
						flag = true;
					}
					if (!flag)
					{
						num++;
					}
				}
				else
				{
					num += 2;
				}
			}
			return num;
		}
	}
}
