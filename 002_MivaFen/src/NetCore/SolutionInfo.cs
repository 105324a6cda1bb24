namespace MivaFen.NetCore
{
	internal class SolutionInfo
	{
		public SolutionInfo()
		{
		}

		internal static PathProvider ReducePage(int bitCount)
		{
			PathProvider result = new PathProvider();
			int size = 1 << bitCount;
			result.syncObjectToken = bitCount;
			result.optionsList = new byte[size];
			return result;
		}

		internal static int OpenDomain(PathProvider table, Jbig2ArithmeticState decoder, ref int value)
		{
			byte[] contexts = table.optionsList;
			int bitCount = table.syncObjectToken;
			int prefix = 1;
			for (int i = 0; i < bitCount; i++)
			{
				int bit = Jbig2ArithmeticDecoder.DecodeBit(decoder, ref contexts[prefix]);
				prefix = (prefix << 1 | bit);
			}
			prefix -= 1 << bitCount;
			value = prefix;
			return 0;
		}
	}
}
