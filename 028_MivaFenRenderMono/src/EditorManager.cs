/*
 * Fills count bytes of a buffer, starting at offset, with one value.
 */
namespace MivaFen.Render.Mono
{
	class EditorManager
	{
		public EditorManager()
		{
		}

		internal static void NavigateCondition(byte[] buffer, int offset, byte value, int count)
		{
			for (int i = 0; i < count; i++)
			{
				buffer[offset + i] = value;
			}
		}
	}
}
