/*
 * Decodes one signed integer using a shared Jbig2ArithmeticState and one context array per integer
 * kind. A sign bit and up to four prefix bits choose a magnitude width and an offset, and then
 * that many magnitude bits are read. The context index for every bit is the running prefix value.
 */
namespace MivaFen.NetCore
{
	internal class Jbig2IntegerDecoder
	{
		public Jbig2IntegerDecoder()
		{
		}

		internal static int Decode(Jbig2IntegerContext context, Jbig2ArithmeticState decoder, ref int value)
		{
			byte[] contexts = context.contexts;
			int prefix = 1;
			int sign = Jbig2ArithmeticDecoder.DecodeBit(decoder, ref contexts[prefix]);
			prefix = (prefix << 1 | sign);
			int bit = Jbig2ArithmeticDecoder.DecodeBit(decoder, ref contexts[prefix]);
			prefix = (prefix << 1 | bit);
			int bitCount;
			int offset;
			if (bit != 0)
			{
				bit = Jbig2ArithmeticDecoder.DecodeBit(decoder, ref contexts[prefix]);
				prefix = (prefix << 1 | bit);
				if (bit != 0)
				{
					bit = Jbig2ArithmeticDecoder.DecodeBit(decoder, ref contexts[prefix]);
					prefix = (prefix << 1 | bit);
					if (bit != 0)
					{
						bit = Jbig2ArithmeticDecoder.DecodeBit(decoder, ref contexts[prefix]);
						prefix = (prefix << 1 | bit);
						if (bit != 0)
						{
							bit = Jbig2ArithmeticDecoder.DecodeBit(decoder, ref contexts[prefix]);
							prefix = (prefix << 1 | bit);
							if (bit != 0)
							{
								bitCount = 32;
								offset = 4436;
							}
							else
							{
								bitCount = 12;
								offset = 340;
							}
						}
						else
						{
							bitCount = 8;
							offset = 84;
						}
					}
					else
					{
						bitCount = 6;
						offset = 20;
					}
				}
				else
				{
					bitCount = 4;
					offset = 4;
				}
			}
			else
			{
				bitCount = 2;
				offset = 0;
			}
			int result = 0;
			for (int i = 0; i < bitCount; i++)
			{
				bit = Jbig2ArithmeticDecoder.DecodeBit(decoder, ref contexts[prefix]);
				// Once the prefix passes 255, bit 8 stays set and only the low eight bits shift,
				// so indexes stay at or below 511.
				prefix = (((prefix << 1) & 511) | (prefix & 256) | bit);
				result = (result << 1 | bit);
			}
			result += offset;
			result = ((sign != 0) ? (-result) : result);
			value = result;
			// Negative zero is reported by returning 1 with value 0; for example, sign 1, prefix
			// bit 0 and bits 00 give it. Sign 1, prefix bits 1 0 and bits 0101 give -(5+4) = -9.
			if (sign != 0 && result == 0)
			{
				return 1;
			}
			return 0;
		}
	}
}
