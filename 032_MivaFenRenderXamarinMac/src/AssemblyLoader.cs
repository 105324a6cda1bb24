/*
 * Fills count bytes of buffer from offset with value; offset plus count must stay within buffer.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class AssemblyLoader
	{
		#region Methods: Internal

		/// <summary>
		/// Represents internal method
		/// </summary>
		internal static void BatchBuildMenu(byte[] buffer, int offset, byte value, int count)
		{
			for (int i = 0; i < count; i++)
			{
				buffer[offset + i] = value;
			}
		}

		#endregion
	}
}
