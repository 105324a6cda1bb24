/*
 * Adds and measures block padding in which every pad byte holds the pad length.
 */
namespace MivaFen.Uwp
{
	internal class TextFileDictionary
	{
		public TextFileDictionary()
		{
		}

		internal int ExtractDirectory(byte[] destination, int offset)
		{
			byte fill = (byte)(destination.Length - offset);
			for (; offset < destination.Length; offset++)
			{
				destination[offset] = fill;
			}
			return fill;
		}

		internal int RegisterContext(byte[] source)
		{
			// When the last byte is 3 and the preceding bytes match, 3 is returned. A last byte
			// not below the array length returns the whole length.
			int padding = (source[source.Length - 1] & 0xFF);
			if (padding < source.Length)
			{
				for (int i = 1; i <= padding; i++)
				{
					if (source[source.Length - i] != padding)
						padding = source.Length - i;
				}
			}
			else
			{
				padding = source.Length;
			}
			return padding;
		}
	}
}
