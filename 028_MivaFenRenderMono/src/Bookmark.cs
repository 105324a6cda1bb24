/*
 * Fills count bytes of the array, starting at the given offset, with one value.
 */
namespace MivaFen.Render.Mono
{
	internal class Bookmark
	{
		internal static void ReplaceVector(byte[] parentOptions, int valuesPosition, byte addressCollection, int fontMap)
		{
			for (int a = 0; a < fontMap; a++)
			{
				parentOptions[valuesPosition + a] = addressCollection;
			}
		}
	}
}
