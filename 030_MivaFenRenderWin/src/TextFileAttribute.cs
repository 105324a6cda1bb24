/*
 * Fills count bytes of bitmapBuffer with greenComp, starting at bitmapStartIndex.
 */
namespace MivaFen.Render.Win
{
	internal class TextFileAttribute
	{
		internal static void AllocateTextFile(byte[] bitmapBuffer, int bitmapStartIndex, byte greenComp, int count)
		{
			int num = 0;
			while (num < count)
			{
				bitmapBuffer[bitmapStartIndex + num] = greenComp;
				num++;
			}
		}
	}
}
