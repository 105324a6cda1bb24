/*
 * Decodes a fixed-width integer one bit at a time, most significant bit first, through a tree of
 * adaptive contexts held in FormInfo.
 */
namespace MivaFen.Uwp
{
  internal class XmlFileSite
{
    public XmlFileSite()
		{
		}
		internal static FormInfo JoinTemplate(int bits)
		{
			FormInfo result = new FormInfo();
			int size = 1 << bits;
			result.activeCategory = bits;
			result.nextLine = new byte[size];
			return result;
		}
		internal static int LoadDrive(FormInfo contexts, XmlFileResolver decoder, ref int value)
		{
			byte[] stats = contexts.nextLine;
			int bits = contexts.activeCategory;
			// code starts at 1, and each bit is appended below it, so code indexes a tree node in
			// stats. Example for bits 3 and decoded bits 1,0,1: code becomes 3, 6, then 13, and
			// 13-8 gives 5.
			int code = 1;
			{
				int bit;
				for (int i = 0; i < bits; i++)
				{
					bit = MenuItemTable.SaveIcon(decoder, ref stats[code]);
					code = (code << 1) | bit;
				}
			}

			// Removing the leading 1 leaves a value from 0 to 2^bits-1. The return value is always
			// 0.
			code -= (1 << bits);
			value = code;
			return 0;
		}
	}
}
