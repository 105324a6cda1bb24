/*
 * Fills count bytes of a buffer from offset with one value.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class PackageQueue
	{
		public PackageQueue()
		{
		}

		internal static void HidePackage(byte[] buffer, int offset, byte value, int count)
		{
			// Count zero or below writes nothing.
			for (int i = 0; i < count; i++)
			{
				buffer[offset + i] = value;
			}
		}
	}
}
