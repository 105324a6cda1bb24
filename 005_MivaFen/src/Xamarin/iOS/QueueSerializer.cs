/*
 * Encodes strings as two bytes per UTF-16 code unit, high byte first, through two shared
 * PageContext instances that differ only in their vertical flag. The array overload sizes a buffer
 * and fills it through the buffer overload, while decoding returns null.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class QueueSerializer : PageContext
	{
		internal QueueSerializer(bool vertical)
		{
			isVertical = vertical;
		}

		private static QueueSerializer horizontalInstance = new QueueSerializer(false);
		private static QueueSerializer verticalInstance = new QueueSerializer(true);

		internal override int DisconnectImage(char character)
		{
			return -1;
		}

		internal override char[] HideReference(int code)
		{
			// The cast keeps only the low 16 bits of code.
			return new char[] { (char)code };
		}

		internal override byte[] ShowDatabase(string text)
		{
			byte[] bytes = null;

			if (text != null)
			{
				// Two bytes per char, so "AB" gives 00 41 00 42.
				bytes = new byte[text.Length * 2];

				ShowDatabase(text, bytes, 0);
			}

			return bytes;
		}

		/// <summary>
		/// The buffer needs offset plus twice the text length in bytes; null text writes nothing
		/// and returns zero.
		/// </summary>
		internal override int ShowDatabase(string text, byte[] buffer, int offset)
		{
			int count = 0;

			if (text != null)
			{
				for (int i = 0; i < text.Length; ++i)
				{
					int ch = text[i];
					buffer[offset + 2 * i] = (byte)((ch >> 8) & 0xFF);
					buffer[offset + 2 * i + 1] = (byte)(ch & 0xFF);
				}

				count = text.Length * 2;
			}

			return count;
		}

		internal override string LoadNetwork(byte[] data, int index, int count)
		{
			return null;
		}

		internal static QueueSerializer RemoveBitmap
		{
			get
			{
				return QueueSerializer.horizontalInstance;
			}
		}

		internal static QueueSerializer DisconnectCondition
		{
			get
			{
				return QueueSerializer.verticalInstance;
			}
		}
	}
}
