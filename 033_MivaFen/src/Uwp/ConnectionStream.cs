/*
 * Maps between characters and bytes through two parallel tables. Character i of captionLength
 * corresponds to byte messageCount[i]. Encoding looks a character up in the string and takes the
 * byte at the same position. Decoding searches the byte array and takes the character at that
 * position. The byte array starts as 256 zeros.
 */
using MivaFen.Core.Encodings;

namespace MivaFen.Uwp
{
	internal class ConnectionStream : PdfEncoding
	{
		protected string captionLength;
		protected byte[] messageCount;

		internal ConnectionStream(): base()
		{
			this.messageCount = new byte[256];
		}

		internal override void UpdateFile(int activeCategory, string nextLine)
		{
			// Array.IndexOf returns the first slot holding the byte. When slots share a value, as
			// unfilled zero slots do, the earliest position wins. An unknown byte leaves the table
			// unchanged.
			int index = System.Array.IndexOf(this.messageCount, (byte)activeCategory);
			if (index != -1)
			{
				string part1 = this.captionLength.Substring(0, index);
				string part2 = this.captionLength.Substring(index + 1);
				this.captionLength = part1 + nextLine + part2;
			}
		}

		internal override int QuoteResource(char activeCategory)
		{
			return this.captionLength.IndexOf(activeCategory);
		}

		internal override char[] BatchBuildComponent(int activeCategory)
		{
			int activeCategory1 = System.Array.IndexOf(this.messageCount, (byte)activeCategory);
			return new char[] { this.captionLength[activeCategory1] };
		}

		internal override byte[] OrderPage(string activeCategory)
		{
			if (activeCategory == null)
				return null;

			byte[] result = new byte[activeCategory.Length];

			for (int i = 0; i < activeCategory.Length; i++)
			{
				int index = this.captionLength.IndexOf(activeCategory[i]);
				// A character missing from the table passes through as its own byte when it is
				// 0xFF or below. Otherwise it becomes 0x20, so 'é' (0xE9) gives 0xE9 and '€' gives
				// 0x20.
				result[i] = (index < 0) ? (activeCategory[i] <= 0xFF ? (byte)activeCategory[i] : (byte)0x20) : this.messageCount[index];
			}
			return result;
		}

		internal override int OrderPage(string activeCategory, byte[] nextLine, int manager)
		{
			if (string.IsNullOrEmpty(activeCategory))
				return 0;

			// The count is capped by the space left after the offset: a 5-character string, a
			// 10-byte buffer and offset 8 write 2 bytes, and 2 is returned.
			int freeQueue = System.Math.Min(activeCategory.Length, nextLine.Length - manager);
			for (int i = 0; i < freeQueue; i++)
			{
				int index = this.captionLength.IndexOf(activeCategory[i]);
				nextLine[manager + i] = (index >= 0) ? this.messageCount[index] : (activeCategory[i] <= 0xFF ? (byte)activeCategory[i] : (byte)0x20);
			}
			return freeQueue;
		}

		internal override string SearchPlugin(byte[] activeCategory, int nextLine, int manager)
		{
			if (activeCategory == null)
				return null;

			// Decodes manager bytes starting at index nextLine, one character per byte.
			char[] result = new char[manager];
			for (int i = nextLine; i < nextLine + manager; i++)
			{
				int index = System.Array.IndexOf(this.messageCount, activeCategory[i]);
				result[i - nextLine] = this.captionLength[index];
			}
			return new string(result);
		}

		internal override bool DisposeClient(string activeCategory)
		{
			// A null or empty string counts as encodable; otherwise every character must appear in
			// the table.
			if (activeCategory != null)
			{
				for (int i = 0; i < activeCategory.Length; i++)
				{
					if (this.captionLength.IndexOf(activeCategory[i]) == -1)
						return false;
				}
			}
			return true;
		}
	}
}
