/*
 * Performs binary arithmetic decoding over a byte buffer and keeps all state in a ContextToken.
 * SelectConnection starts a token at an offset. FormatGroup decodes one bit per call, JoinIcon
 * renormalizes, and DeleteControl feeds the next byte into the code register. Input is fetched as
 * four-byte words, and outputID counts the bytes left in the current word.
 */
namespace MivaFen.Win
{
	internal class TextFileInfo
	{
		/// <summary>
		/// Rows of three shorts, indexed by the low seven bits of a state byte: the first is
		/// subtracted from the interval, and the other two are XORed into the state byte on the two
		/// outcomes.
		/// </summary>
		internal static short[] namesList;

		static TextFileInfo()
		{
			TextFileInfo.namesList = new short[] { 22017, 1, 129, 13313, 3, 7, 6145, 1, 11, 2753, 7, 15, 1313, 1, 25, 545, 35, 36, 22017, 1, 128, 21505, 15, 9, 18433, 1, 6, 14337, 3, 7, 12289, 1, 27, 9217, 7, 25, 7169, 1, 24, 5633, 16, 24, 22017, 1, 128, 21505, 31, 1, 20737, 1, 31, 18433, 3, 1, 14337, 1, 3, 13313, 7, 1, 12289, 1, 7, 10241, 3, 6, 9217, 1, 2, 8705, 15, 2, 7169, 1, 14, 6145, 3, 14, 5633, 1, 2, 5121, 7, 2, 4609, 1, 6, 4353, 3, 6, 2753, 1, 2, 2497, 63, 2, 2209, 1, 62, 1313, 3, 62, 1089, 1, 2, 673, 7, 2, 545, 1, 6, 321, 3, 6, 273, 1, 2, 133, 15, 2, 73, 1, 14, 37, 3, 14, 21, 1, 2, 9, 7, 2, 5, 1, 6, 1, 0, 6, 22017, 0, 0 };
		}

		/// <summary>
		/// The current byte is always the top byte of lineHeader. If it is not 0xFF, the next byte
		/// is added shifted by 8, with 8 bits available. After 0xFF, a next byte of at most 143 is
		/// consumed and added shifted by 9, with 7 bits available. A larger next byte is not
		/// consumed, and 0xFF00 is added instead.
		/// </summary>
		internal static void DeleteControl(ContextToken namesList)
		{
			if ((namesList.lineHeader >> 24 & 255) != 255)
			{
				namesList.nameInstance = 8;
				namesList.lineHeader = namesList.lineHeader << 8;
				ContextToken contextToken = namesList;
				contextToken.outputID = contextToken.outputID - 1;
				if (namesList.outputID == 0)
				{
					namesList.lineHeader = (uint)ConnectionQueue.DeleteControl(namesList.containerSet, namesList.activeVariable);
					ContextToken contextToken1 = namesList;
					contextToken1.activeVariable = contextToken1.activeVariable + 4;
					namesList.outputID = 4;
				}
				byte num = (byte)(namesList.lineHeader >> 24 & 255);
				ContextToken contextToken2 = namesList;
				contextToken2.namesList = contextToken2.namesList + ((uint)num << 8);
				return;
			}
			if (namesList.outputID != 1)
			{
				byte lineHeader = (byte)(namesList.lineHeader >> 16 & 255);
				if (lineHeader <= 143)
				{
					ContextToken contextToken3 = namesList;
					contextToken3.outputID = contextToken3.outputID - 1;
					namesList.lineHeader = namesList.lineHeader << 8;
					ContextToken contextToken4 = namesList;
					contextToken4.namesList = contextToken4.namesList + ((uint)lineHeader << 9);
					namesList.nameInstance = 7;
					return;
				}
				namesList.namesList = namesList.namesList + 65280u;
				namesList.nameInstance = 8;
				return;
			}
			namesList.lineHeader = (uint)ConnectionQueue.DeleteControl(namesList.containerSet, namesList.activeVariable);
			ContextToken contextToken5 = namesList;
			contextToken5.activeVariable = contextToken5.activeVariable + 4;
			byte num1 = (byte)(namesList.lineHeader >> 24 & 255);
			if (num1 > 143)
			{
				namesList.namesList = namesList.namesList + 65280u;
				namesList.nameInstance = 8;
				// The word is rebuilt so its top byte is again 0xFF, followed by num1, so the next
				// call takes this same branch.
				namesList.lineHeader = (65280u | num1) << 16;
				namesList.outputID = 2;
				return;
			}
			ContextToken contextToken6 = namesList;
			contextToken6.namesList = contextToken6.namesList + ((uint)num1 << 9);
			namesList.nameInstance = 7;
			namesList.outputID = 4;
		}

		internal static ContextToken SelectConnection(byte[] namesList, int nextUri)
		{
			ContextToken token = new ContextToken()
			{
				containerSet = namesList
			};
			token.lineHeader = (uint)ConnectionQueue.DeleteControl(namesList, nextUri);
			token.outputID = 4;
			token.activeVariable = nextUri + 4;
			// This keeps only the first byte, shifted to bits 16 to 23: a first byte of 0x12 gives
			// 0x120000.
			token.namesList = token.lineHeader >> 8 & 16711680u;
			TextFileInfo.DeleteControl(token);
			token.namesList = token.namesList << 7;
			token.nameInstance = token.nameInstance - 7;
			token.nextUri = 32768;
			return token;
		}

		/// <summary>
		/// The loop runs at least once and stops when bit 15 of the interval is set, fetching a
		/// byte whenever the bit count reaches zero.
		/// </summary>
		internal static void JoinIcon(ContextToken namesList)
		{
			do
			{
				if (namesList.nameInstance == 0)
				{
					TextFileInfo.DeleteControl(namesList);
				}
				namesList.nextUri = namesList.nextUri << 1;
				namesList.namesList = namesList.namesList << 1;
				ContextToken nameInstance = namesList;
				nameInstance.nameInstance = nameInstance.nameInstance - 1;
			}
			while ((namesList.nextUri & 32768) == 0);
		}

		/// <summary>
		/// Returns the decoded bit as 0 or 1, using bit 7 of nextUri as the likelier value, and
		/// writes the updated state back through the ref.
		/// </summary>
		internal static int FormatGroup(ContextToken namesList, ref byte nextUri)
		{
			byte num = nextUri;
			int num1 = num & 127;
			short num2 = TextFileInfo.namesList[3 * num1];
			short num3 = TextFileInfo.namesList[3 * num1 + 1];
			short num4 = TextFileInfo.namesList[3 * num1 + 2];
			namesList.nextUri = namesList.nextUri - num2;
			// If the code's high half is below the subtracted value, the interval becomes that
			// value. A remainder at least that large yields the less likely bit and the third
			// column; a smaller remainder yields the likelier bit and the second column.
			if ((long)(namesList.namesList >> 16) < (long)num2)
			{
				if (namesList.nextUri >= num2)
				{
					namesList.nextUri = num2;
					int num5 = 1 - (num >> 7);
					nextUri = (byte)(nextUri ^ num4);
					TextFileInfo.JoinIcon(namesList);
					return num5;
				}
				namesList.nextUri = num2;
				int num6 = num >> 7;
				nextUri = (byte)(nextUri ^ num3);
				TextFileInfo.JoinIcon(namesList);
				return num6;
			}
			namesList.namesList -= (uint)(num2 << 16);
			// While bit 15 is still set, no renormalization is needed and the state byte stays
			// unchanged.
			if ((namesList.nextUri & 32768) != 0)
			{
				return num >> 7;
			}
			if (namesList.nextUri >= num2)
			{
				int num7 = num >> 7;
				nextUri = (byte)(nextUri ^ num3);
				TextFileInfo.JoinIcon(namesList);
				return num7;
			}
			int num8 = 1 - (num >> 7);
			nextUri = (byte)(nextUri ^ num4);
			TextFileInfo.JoinIcon(namesList);
			return num8;
		}
	}
}
