/*
 * Holds a helper that writes one byte value into count consecutive buffer slots starting at
 * offset.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class FormFactory
	{
		public FormFactory()
		{
		}

		internal static void FillBytes(byte[] buffer, int offset, byte value, int count)
		{
			for (int i = 0; i < count; i++)
			{
				buffer[offset + i] = value;
			}
		}
	}
}
