/*
 * Fills width consecutive bytes of the array, starting at sourceOffset, with one color byte.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ActionType
	{
		public ActionType()
		{
		}

		internal static void CopyBitmap (byte[] bitmap, int sourceOffset, byte color, int width)
		{
			for (int x = 0; x < width; x++) {
				bitmap [sourceOffset + x] = color;
			}
		}
	}
}
