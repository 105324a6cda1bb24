/*
 * Reads a ushort count and then that many StreamDictionary records in order, passing each one the
 * position where the count was read. A count of zero yields an empty array.
 */
namespace MivaFen.Xamarin.Android
{
	internal class MemoryList : Graphics.Fonts.Otf.OtfTable
	{
		public MemoryList()
		{

		}

		internal static StreamDictionary[] UnregisterAssembly(System.IO.Stream stream)
		{
			StreamDictionary[] result = null;

			bool isValid = true;

			uint start = (uint)stream.Position;

			ushort count = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref isValid);

			result = new StreamDictionary[count];

			for (ushort i = 0; i < count; i++)
			{
				result[i] = StreamDictionary.UnregisterAssembly(stream, start);
			}

			return result;
		}
	}
}
