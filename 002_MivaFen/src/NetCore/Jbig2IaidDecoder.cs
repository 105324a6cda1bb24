namespace MivaFen.NetCore
{
	internal class Jbig2IaidDecoder
	{
		public Jbig2IaidDecoder()
		{
		}

		internal static Jbig2IaidContext CreateContext(int bitCount)
		{
			Jbig2IaidContext result = new Jbig2IaidContext();
			int size = 1 << bitCount;
			result.codeLength = bitCount;
			result.contexts = new byte[size];
			return result;
		}

		internal static int Decode(Jbig2IaidContext table, Jbig2ArithmeticState decoder, ref int value)
		{
			byte[] contexts = table.contexts;
			int bitCount = table.codeLength;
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
