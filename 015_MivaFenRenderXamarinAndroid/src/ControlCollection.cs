/*
 * Provides a byte-fill helper that writes one value into count consecutive slots starting at
 * offset.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ControlCollection
	{
		public ControlCollection()
		{
		}
		internal static void EnableMenu(byte[] buffer, int offset, byte value, int count)
		{
			for (int a = 0; a < count; a++) {
				buffer[offset + a] = value;
			}
		}
	}
}
