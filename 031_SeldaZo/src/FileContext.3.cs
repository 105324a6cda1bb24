/*
 * Builds preset FileContext instances from fixed numeric tables, each through a static factory
 * that fills a new object field by field and returns it. Both factories follow the same order: set
 * DetachVector and RemoveVector, seed ClearLine with one all-zero MenuTree, turn each row of a
 * three-column table into a ProcessService in OrderOutline, then append a flat list to
 * AllocateAssistant. The middle column of each row holds two values in one number, which the loop
 * splits apart.
 */
using System.Collections.Generic;

namespace SeldaZo
{
	internal partial class FileContext
	{
		/// <summary>
		/// Each call returns a fresh FileContext, so callers never share the lists it fills.
		/// </summary>
		static FileContext ReduceCondition()
		{
			FileContext ret = new FileContext();
			// The argument to Network.RemoveMethod is the only input that differs in kind between
			// the two factories, apart from the tables.
			ret.DetachVector = Network.RemoveMethod(1617);
			ret.RemoveVector = true;
			ret.ClearLine.Add(new MenuTree(0x0000, 0, 0));
			// Each row is { first value, packed value, third value }, listed in ascending order of
			// the first column; the declared size of 101 must equal the row count or the code does
			// not compile.
			ushort[,] chars = new ushort[101, 3]
			{
				{ 0x00B0, 0, 8269 },
				{ 0x2010, 0, 7893 },
				{ 0x2015, 6, 0x0000 },
				{ 0x2018, 5, 8281 },
				{ 0x201C, 5, 8279 },
				{ 0x2025, 6, 0x0002 },
				{ 0x2032, 6, 0x0004 },
				{ 0x2190, 14, 6 },
				{ 0x2195, 0, 12214 },
				{ 0x21C4, 10, 10 },
				{ 0x21E6, 14, 13 },
				{ 0x2225, 0, 7895 },
				{ 0x223C, 0, 7894 },
				{ 0x22EF, 0, 7897 },
				{ 0x2500, 5, 7481 },
				{ 0x2502, 5, 7479 },
				{ 0x2504, 5, 7485 },
				{ 0x2506, 5, 7483 },
				{ 0x2508, 5, 7489 },
				{ 0x250A, 5, 7487 },
				{ 0x250C, 90, 17 },
				{ 0x2523, 5, 7530 },
				{ 0x2525, 30, 40 },
				{ 0x252D, 9, 7517 },
				{ 0x2530, 0, 7516 },
				{ 0x2531, 9, 7520 },
				{ 0x2534, 0, 7507 },
				{ 0x2535, 9, 7509 },
				{ 0x2538, 0, 7508 },
				{ 0x2539, 9, 7512 },
				{ 0x253D, 9, 7543 },
				{ 0x2540, 34, 48 },
				{ 0x2549, 5, 7550 },
				{ 0x261C, 14, 57 },
				{ 0x2702, 0, 12178 },
				{ 0x27A1, 0, 8209 },
				{ 0x3001, 5, 7887 },
				{ 0x3008, 37, 7907 },
				{ 0x3013, 0, 8270 },
				{ 0x3014, 5, 7901 },
				{ 0x301C, 6, 0x003D },
				{ 0x301F, 0, 7957 },
				{ 0x3041, 0, 7918 },
				{ 0x3043, 0, 7919 },
				{ 0x3045, 0, 7920 },
				{ 0x3047, 0, 7921 },
				{ 0x3049, 0, 7922 },
				{ 0x3063, 0, 7923 },
				{ 0x3083, 0, 7924 },
				{ 0x3085, 0, 7925 },
				{ 0x3087, 0, 7926 },
				{ 0x308E, 0, 7927 },
				{ 0x309B, 6, 0x003F },
				{ 0x30A1, 0, 7928 },
				{ 0x30A3, 0, 7929 },
				{ 0x30A5, 0, 7930 },
				{ 0x30A7, 0, 7931 },
				{ 0x30A9, 0, 7932 },
				{ 0x30C3, 0, 7933 },
				{ 0x30E3, 0, 7934 },
				{ 0x30E5, 0, 7935 },
				{ 0x30E7, 0, 7936 },
				{ 0x30EE, 0, 7937 },
				{ 0x30F5, 5, 7938 },
				{ 0x30FC, 0, 7891 },
				{ 0x3300, 0, 8350 },
				{ 0x3301, 5, 11958 },
				{ 0x3303, 42, 0x0041 },
				{ 0x330E, 21, 11973 },
				{ 0x3314, 22, 0x004C },
				{ 0x331A, 13, 11984 },
				{ 0x331E, 0, 8353 },
				{ 0x331F, 9, 11988 },
				{ 0x3322, 22, 0x0052 },
				{ 0x3328, 5, 11996 },
				{ 0x332A, 6, 0x0058 },
				{ 0x332D, 0, 11999 },
				{ 0x332E, 9, 12002 },
				{ 0x3331, 10, 0x005A },
				{ 0x3334, 5, 12008 },
				{ 0x3336, 30, 0x005D },
				{ 0x333E, 9, 12020 },
				{ 0x3341, 6, 0x0065 },
				{ 0x3343, 13, 12023 },
				{ 0x3347, 14, 0x0067 },
				{ 0x334B, 5, 12028 },
				{ 0x334D, 6, 0x006B },
				{ 0x334F, 5, 12030 },
				{ 0x3351, 14, 0x006D },
				{ 0x3355, 5, 12039 },
				{ 0x3357, 0, 8344 },
				{ 0x337F, 0, 8324 },
				{ 0xFF08, 5, 7899 },
				{ 0xFF0C, 0, 8268 },
				{ 0xFF0E, 0, 8274 },
				{ 0xFF1D, 0, 7917 },
				{ 0xFF3B, 0, 7903 },
				{ 0xFF3D, 0, 7904 },
				{ 0xFF3F, 0, 7890 },
				{ 0xFF5B, 14, 0x0071 },
				{ 0xFFE3, 0, 7889 },
			};
			{
				int count = chars.GetLength(0);
				for (int i = 0; i < count; i++)
				{
					// The packed column is split so that its low two bits become the
					// XmlFileResolver value and the remaining bits, shifted right by two, become
					// the second argument. For example, 6 gives 1 and resolver value 2, and 90
					// gives 22 and resolver value 2. Rows are added in table order, so
					// OrderOutline keeps the table's ascending first column.
					ret.OrderOutline.Add(new ProcessService(chars[i, 0], (ushort)(((ushort)chars[i, 1] >> 2) & 0xFFFF), (XmlFileResolver)(chars[i, 1] & 3), chars[i, 2]));
				}
			}
			// The declared length of 117 must match the number of listed values or the code does
			// not compile; duplicates are kept as they stand, because AddRange does not filter
			// them.
			ushort[] vectors = new ushort[117]
			{
				0x1ED4, 0x1ED7, 0x1EDA, 0x1ED9, 0x2051, 0x205B, 0x02E2, 0x02E0, 0x02E3, 0x02E1, 0x2077, 0x2076, 0x2078, 0x1F4C, 0x1F4E, 0x1F4B, 0x1F4D, 0x1D47, 0x1D49, 0x1D48, 0x1D4A, 0x1D4F, 0x1D51, 0x1D50, 0x1D52, 0x1D43, 0x1D45, 0x1D44, 0x1D46, 0x1D4B, 0x1D4D, 0x1D4C, 0x1D4E, 0x1D63, 0x1D67, 0x1D65, 0x1D64, 0x1D66, 0x1D69, 0x1D68, 0x1D6F, 0x1D6D, 0x1D6C, 0x1D6E, 0x1D71, 0x1D70, 0x1D72, 0x1D5B, 0x1D75, 0x1D74, 0x1D76, 0x1D7B, 0x1D7D, 0x1D7A, 0x1D7C, 0x1D81, 0x1D80, 0x201D, 0x201B, 0x201E, 0x201C, 0x1ED6, 0x1F14, 0x2050, 0x204F, 0x2092, 0x2EB8, 0x208D, 0x2EB9, 0x2EBD, 0x2EBB, 0x2EC0, 0x2EBE, 0x2EC2, 0x2EC4, 0x1F0E, 0x1F05, 0x2094, 0x208A, 0x2ECC, 0x2093, 0x2ECE, 0x2089, 0x209C, 0x2ED7, 0x2ED9, 0x1F0F, 0x1F09, 0x20A4, 0x1F11, 0x20A6, 0x2EE5, 0x208E, 0x1F0B, 0x2EEE, 0x2EF0, 0x2097, 0x2EF1, 0x209D, 0x2EEA, 0x2EF2, 0x2EF3, 0x209B, 0x20A5, 0x2EFB, 0x1F04, 0x1F12, 0x1F07, 0x2091, 0x1F0C, 0x2F02, 0x2F06, 0x2F03, 0x1EE1, 0x1ED8, 0x1EE2, 0x1ED6
			};
			ret.AllocateAssistant.AddRange(vectors);
			return ret;
		}
		/// <summary>
		/// Uses the same layout and decoding as ReduceCondition, with a four-row table and a
		/// one-value list.
		/// </summary>
		static FileContext TestCommand()
		{
			FileContext ret = new FileContext();
			ret.DetachVector = Network.RemoveMethod(1644);
			ret.RemoveVector = true;
			ret.ClearLine.Add(new MenuTree(0x0000, 0, 0));
			// For example, 0x00ED (237) decodes to 59 with resolver value 1, 0x0085 (133) to 33
			// with resolver value 1, and 0x0000 to 0 with resolver value 0.
			ushort[,] chars = new ushort[4, 3]
			{
				{ 0x0020, 0x00ED, 231 },
				{ 0x005C, 0x0000, 8719 },
				{ 0x005D, 0x0085, 292 },
				{ 0x00A5, 0x0000, 291 },
			};
			{
				int count = chars.GetLength(0);
				for (int i = 0; i < count; i++)
				{
					ret.OrderOutline.Add(new ProcessService(chars[i, 0], (ushort)(((ushort)chars[i, 1] >> 2) & 0xFFFF), (XmlFileResolver)(chars[i, 1] & 3), chars[i, 2]));
				}
			}
			// AllocateAssistant still gets one entry here, a zero, so it is not left empty.
			ushort[] vectors = new ushort[] { 0x0000 };
			ret.AllocateAssistant.AddRange(vectors);
			return ret;
		}
	}
}
