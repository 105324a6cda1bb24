/*
 * Writes one byte value into a run of consecutive array slots, starting at an offset.
 */
namespace SeldaZo
{
	internal class BitmapProvider
	{
		internal static void InsertAssistant(byte[] previousName, int nextLog, byte versionList, int lockAvailable)
		{
			int num = 0;
			while (true)
			{
				// A count of zero or less writes nothing; a run past the array's end throws after
				// the earlier writes.
				if (num >= lockAvailable)
				{
					return;
				}
				previousName[nextLog + num] = versionList;
				num++;
			}
		}
	}
}
