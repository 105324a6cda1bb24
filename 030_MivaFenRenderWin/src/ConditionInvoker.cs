/*
 * Fills a run of bytes in an array with one repeated value.
 */
namespace MivaFen.Render.Win
{
	internal class ConditionInvoker
	{
		internal static void AttachEditor(byte[] reasonSet, int wrapperSet, byte queryID, int containerHeader)
		{
			int num = 0;
			// A zero or negative count writes nothing.
			while (num < containerHeader)
			{
				reasonSet[wrapperSet + num] = queryID;
				num++;
			}
		}
	}
}
