/*
 * Sets count bytes of buffer, starting at offset, to value; the range must fit inside buffer or
 * indexing throws.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class FunctionAttribute
	{
		public FunctionAttribute()
		{

		}


		internal static void AttachStore(byte[] buffer, int offset, byte value, int count)
		{

			for (int index = 0; index < count; index++)
			{
				buffer[offset + index] = value;
			}
		}
	}
}
