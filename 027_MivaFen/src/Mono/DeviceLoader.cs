/*
 * Keeps a fixed stack of at most 63 BuilderLoader pairs. SplitEmulator pushes, RegisterAspect
 * pops, and CheckToolbox reads entries counting down from the top.
 */
namespace MivaFen.Mono
{
	internal class DeviceLoader
	{
		private BuilderLoader[] items;

		private int count;

		internal DeviceLoader()
		{
			items = new BuilderLoader[63];
			count = 0;
		}

		/// <summary>
		/// Pushes the pair, reusing any BuilderLoader already in the slot. Returns 1, or returns 0
		/// and stores nothing when all 63 slots are in use.
		/// </summary>
		internal int SplitEmulator(int first, int second)
		{
			if (count < 63)
			{
				if (items[count] == null)
				{
					items[count] = new BuilderLoader();
				}
				items[count].SplitEmulator = first;
				items[count].RegisterAspect = second;
				count++;
				return 1;
			}
			return 0;
		}

		internal void RegisterAspect(int amount)
		{
			// Pops amount entries, clamping at empty so count never goes negative.
			if (count > amount)
			{
				count -= amount;
			}
			else
			{
				count = 0;
			}
		}

		/// <summary>
		/// Reads the entry offset places below count. With count 3 and offset 1 it gives items[2],
		/// the latest push. Returns 0 when the index would be negative.
		/// </summary>
		internal int CheckToolbox(ref BuilderLoader result, int offset)
		{
			int num = count - offset;
			if (num >= 0)
			{
				result = items[num];
				return 1;
			}
			return 0;
		}
	}
}
