/*
 * Two static factory methods each build and return a new Drive preset from fixed tables. Each sets
 * ClearBitmap to the same string and EnablePath to true, and adds one DiskDictionary entry to
 * UpdateTreeNode. It then walks a three-column ushort table, turning each row into a
 * ComponentLoader that is added to LoadPath, and appends a flat ushort array to ListOutline.
 * AttachMenuItem fills these from large tables, while ReplaceStream uses a four-row table and a
 * one-element array. Each call creates its own instance, so the two presets share no state.
 */
using System.Collections.Generic;

namespace MivaFen.Mono
{
	partial class Drive
	{
		/// <summary>
		/// Creates and returns the encode Mono
		/// </summary>
		/// <returns>Returns encode Mono</returns>
		static Drive AttachMenuItem()
		{
			// A new Drive is built on every call, so callers never receive a shared preset.
			Drive drive = new Drive();

			drive.ClearBitmap = "ＭＳ Ｐゴシック";
			drive.EnablePath = true;
			// This single DiskDictionary entry is added before any table data and is the only
			// UpdateTreeNode entry this method adds.
			drive.UpdateTreeNode.Add(new DiskDictionary(0, (int)0, 0));

			// Each row reads as first value, packed value, last value. The first and last are
			// passed straight to ComponentLoader, and the middle one is split in the loop below.
			// For example, row {8213, 6, 0} gives 6 >> 2 = 1 and 6 & 3 = 2. In both tables the
			// first column is listed in ascending order.
			ushort[,] a =
                                                                {
											 { 0xb0, 0, 8269 },
											 { 0x2010, 0, 7893 },
											{ 8213, 6, 0 },
											{ 8216, 5, 8281 },
											{ 8220, 5, 8279 },
											{ 8229, 6, 2 },
											{ 8242, 6, 4 },
											{ 8592, 14, 6 },
											{ 8597, 0, 12214 },
											{ 8644, 10, 10 },
											{ 8678, 14, 13 },
											{ 8741, 0, 7895 },
											{ 8764, 0, 7894 },
											{ 8943, 0, 7897 },
											{ 9472, 5, 7481 },
											{ 9474, 5, 7479 },
											{ 9476, 5, 7485 },
											{ 9478, 5, 7483 },
											{ 9480, 5, 7489 },
											{ 9482, 5, 7487 },
											{ 9484, 0x5a, 0x11 },
											{ 9507, 5, 7530 },
											{ 9509, 0x1e, 40 },
											{ 9517, 9, 7517 },
											{ 9520, 0, 7516 },
											{ 9521, 9, 7520 },
											{ 9524, 0, 7507 },
											{ 9525, 9, 7509 },
											{ 9528, 0, 7508 },
											{ 9529, 9, 7512 },
											{ 9533, 9, 7543 },
											{ 9536, 0x22, 0x30 },
											{ 9545, 5, 7550 },
											{ 9756, 14, 0x39 },
											{ 9986, 0, 12178 },
											{ 10145, 0, 8209 },
											{ 0x3001, 5, 7887 },
											{ 0x3008, 0x25, 7907 },
											{ 0x3013, 0, 8270 },
											{ 0x3014, 5, 7901 },
											{ 0x301c, 6, 0x3d },
											{ 0x301f, 0, 7957 },
											{ 0x3041, 0, 7918 },
											{ 0x3043, 0, 7919 },
											{ 0x3045, 0, 7920 },
											{ 0x3047, 0, 7921 },
											{ 0x3049, 0, 7922 },
											{ 0x3063, 0, 7923 },
											{ 0x3083, 0, 7924 },
											{ 0x3085, 0, 7925 },
											{ 0x3087, 0, 7926 },
											{ 0x308e, 0, 7927 },
											{ 0x309b, 6, 0x3f },
											{ 0x30a1, 0, 7928 },
											{ 0x30a3, 0, 7929 },
											{ 0x30a5, 0, 7930 },
											{ 0x30a7, 0, 7931 },
											{ 0x30a9, 0, 7932 },
											{ 0x30c3, 0, 7933 },
											{ 0x30e3, 0, 7934 },
											{ 0x30e5, 0, 7935 },
											{ 0x30e7, 0, 7936 },
											{ 0x30ee, 0, 7937 },
											{ 0x30f5, 5, 7938 },
											{ 0x30fc, 0, 7891 },
											{ 0x3300, 0, 8350 },
											{ 0x3301, 5, 11958 },
											{ 0x3303, 0x2a, 0x41 },
											{ 0x330e, 0x15, 11973 },
											{ 0x3314, 0x16, 0x4c },
											{ 13082, 13, 11984 },
											{ 0x331e, 0, 8353 },
											{ 13087, 9, 11988 },
											{ 0x3322, 0x16, 0x52 },
											{ 0x3328, 5, 11996 },
											{ 0x332a, 6, 0x58 },
											{ 13101, 0, 11999 },
											{ 0x332e, 9, 12002 },
											{ 0x3331, 10, 90 },
											{ 13108, 5, 12008 },
											{ 13110, 0x1e, 0x5d },
											{ 13118, 9, 12020 },
											{ 13121, 6, 0x65 },
											{ 0x3343, 13, 12023 },
											{ 0x3347, 14, 0x67 },
											{ 13131, 5, 12028 },
											{ 0x334d, 6, 0x6b },
											{ 13135, 5, 12030 },
											{ 0x3351, 14, 0x6d },
											{ 0x3355, 5, 12039 },
											{ 0x3357, 0, 8344 },
											{ 13183, 0, 8324 },
											{ 0xff08, 5, 7899 },
											{ 0xff0c, 0, 8268 },
											{ 0xff0e, 0, 8274 },
											{ 0xff1d, 0, 7917 },
											{ 0xff3b, 0, 7903 },
											{ 0xff3d, 0, 7904 },
											{ 0xff3f, 0, 7890 },
											{ 0xff5b, 14, 0x71 },
											{ 0xffe3, 0, 7889 }
                                                                };

			// GetLength(0) counts rows, not elements, so adding or removing a row needs no other
			// change here.
			int size = a.GetLength(0);
			// Rows are added in table order. The middle value's low two bits become the
			// ProjectLoader cast, and the remaining high bits become the second ComponentLoader
			// argument. For example, {9484, 0x5a, 0x11} gives 90 >> 2 = 22 and 90 & 3 = 2. A row
			// with 0 in the middle, such as {0x2010, 0, 7893}, passes 0 for both.
			for (int i = 0; i < size; i++)
				drive.LoadPath.Add(new ComponentLoader(a[i, 0], (ushort)((a[i, 1] >> 2) & 0xffff), (ProjectLoader)(a[i, 1] & 3), a[i, 2]));

			ushort[] d =
                                                       {
                                                               0x1ed4,0x1ed7,0x1eda,0x1ed9,0x2051,0x205b,0x2e2,0x2e0,0x2e3,0x2e1,0x2077,0x2076,0x2078,0x1f4c,0x1f4e,
                                                               0x1f4b,0x1f4d,0x1d47,0x1d49,0x1d48,0x1d4a,0x1d4f,0x1d51,0x1d50,0x1d52,0x1d43,0x1d45,0x1d44,0x1d46,0x1d4b,
                                                               0x1d4d,0x1d4c,0x1d4e,0x1d63,0x1d67,0x1d65,0x1d64,0x1d66,0x1d69,0x1d68,0x1d6f,0x1d6d,0x1d6c,0x1d6e,0x1d71,
                                                               0x1d70,0x1d72,0x1d5b,0x1d75,0x1d74,0x1d76,0x1d7b,0x1d7d,0x1d7a,0x1d7c,0x1d81,0x1d80,0x201d,0x201b,0x201e,
                                                               0x201c,0x1ed6,0x1f14,0x2050,0x204f,0x2092,0x2eb8,0x208d,0x2eb9,0x2ebd,0x2ebb,0x2ec0,0x2ebe,0x2ec2,0x2ec4,
                                                               0x1f0e,0x1f05,0x2094,0x208a,0x2ecc,0x2093,0x2ece,0x2089,0x209c,0x2ed7,0x2ed9,0x1f0f,0x1f09,0x20a4,0x1f11,
                                                               0x20a6,0x2ee5,0x208e,0x1f0b,0x2eee,0x2ef0,0x2097,0x2ef1,0x209d,0x2eea,0x2ef2,0x2ef3,0x209b,0x20a5,0x2efb,
                                                               0x1f04,0x1f12,0x1f07,0x2091,0x1f0c,0x2f02,0x2f06,0x2f03,0x1ee1,0x1ed8,0x1ee2,0x1ed6

                                                       };
			// AddRange appends the values in array order, and repeated values such as 0x1ed6 are
			// kept as separate items.
			drive.ListOutline.AddRange(d);
			return drive;
		}
                                                                /// <summary>
                                                                /// This builds a second, smaller preset with the same
                                                                /// ClearBitmap, EnablePath and UpdateTreeNode setup
                                                                /// as AttachMenuItem but different LoadPath and
                                                                /// ListOutline data.
                                                                /// </summary>
                                                                static Drive ReplaceStream()
                                                                {
                                                                        Drive drive = new Drive();

                                                                        drive.ClearBitmap = "ＭＳ Ｐゴシック";
                                                                        drive.EnablePath = true;
                                                                        drive.UpdateTreeNode.Add(new DiskDictionary(0, (int)0, 0));

                                                                        // Only four rows are used, decoded by the same rule
                                                                        // as in AttachMenuItem. For example, {32, 237, 231}
                                                                        // gives 237 >> 2 = 59 and 237 & 3 = 1, and {93, 133,
                                                                        // 292} gives 33 and 1. The row {92, 0, 8719} passes
                                                                        // 0 for both packed parts.
                                                                        ushort[,] a =
                                                                                                                                        {
                                                                                                                                                {32,237,231 }, {92,0,8719 },{93,133, 292 },{165,0,291 }
                                                                                                                                        };

                                                                        // The loop matches AttachMenuItem's, so a change to
                                                                        // how a row is decoded has to be made in both
                                                                        // methods to keep the two presets consistent.
                                                                        int size = a.GetLength(0);
                                                                        for (int i = 0; i < size; i++)
                                                                                drive.LoadPath.Add(new ComponentLoader(a[i, 0], (ushort)((a[i, 1] >> 2) & 0xffff), (ProjectLoader)(a[i, 1] & 3), a[i, 2]));

                                                                        // ListOutline receives exactly one element here, a
                                                                        // zero, rather than being left without an added
                                                                        // entry.
                                                                        ushort[] d = { 0 };
                                                                        drive.ListOutline.AddRange(d);
                                                                        return drive;
                                                                }
	}
}
