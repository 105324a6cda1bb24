/*
 * Builds two preset ToolbarDictionary instances from literal tables. Each factory creates a new
 * object, sets NavigateBitmap from SelectionService.CloneDialog with a fixed argument, sets
 * DisconnectDevice to true and seeds TestQueue with one IconList(0, 0, 0). The rows of a
 * three-column ushort table are then unpacked into MenuItemProvider entries appended to
 * PublishView, and a flat ushort list is appended to ExtractProcess. The two factories share these
 * steps and differ only in their argument and table contents.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ToolbarDictionary
	{
		/// <summary>
		/// Returns a newly built preset on each call; nothing is cached, so repeated calls produce
		/// separate objects and separate tables.
		/// </summary>
		private static ToolbarDictionary CleanPane()
		{
			ToolbarDictionary iconSets = new ToolbarDictionary();
			iconSets.NavigateBitmap = SelectionService.CloneDialog(1617);
			iconSets.DisconnectDevice = true;
			iconSets.TestQueue.Add(new IconList(0, 0, 0));

			// Each row holds a first value (also written in decimal in the trailing comment), a
			// packed middle value and a third value. The middle column carries two fields in one
			// number, which the loop below splits apart.
			ushort[,] specialGlyphIndexArray = new ushort[,] {
				{0xB0, //176
					0, 8269}, 
				{0x2010, //8208
					0, 7893}, 
				{0x2015, //8213
					6, 0}, 
				{0x2018, //8216
					5, 8281}, 
				{0x201C, //8220
					5, 8279}, 
				{0x2025, //8229
					6, 2}, 
				{0x2032, //8242
					6, 4}, 
				{0x2190, //8592
					14, 6}, 
				{0x2195, //8597
					0, 12214}, 
				{0x21C4, //8644
					10, 10}, 
				{0x21E6, //8678
					14, 13}, 
				{0x2225, //8741
					0, 7895}, 
				{0x223C, //8764
					0, 7894}, 
				{0x22EF, //8943
					0, 7897}, 
				{0x2500, //9472
					5, 7481}, 
				{0x2502, //9474
					5, 7479}, 
				{0x2504, //9476
					5, 7485}, 
				{0x2506, //9478
					5, 7483}, 
				{0x2508, //9480
					5, 7489}, 
				{0x250A, //9482
					5, 7487}, 
				{0x250C, //9484
					90, 17}, 
				{0x2523, //9507
					5, 7530}, 
				{0x2525, //9509
					30, 40}, 
				{0x252D, //9517
					9, 7517}, 
				{0x2530, //9520
					0, 7516}, 
				{0x2531, //9521
					9, 7520}, 
				{0x2534, //9524
					0, 7507}, 
				{0x2535, //9525
					9, 7509}, 
				{0x2538, //9528
					0, 7508}, 
				{0x2539, //9529
					9, 7512}, 
				{0x253D, //9533
					9, 7543}, 
				{0x2540, //9536
					34, 48}, 
				{0x2549, //9545
					5, 7550}, 
				{0x261C, //9756
					14, 57}, 
				{0x2702, //9986
					0, 12178}, 
				{0x27A1, //10145
					0, 8209}, 
				{0x3001, //12289
					5, 7887}, 
				{0x3008, //12296
					37, 7907}, 
				{0x3013, //12307
					0, 8270}, 
				{0x3014, //12308
					5, 7901}, 
				{0x301C, //12316
					6, 61}, 
				{0x301F, //12319
					0, 7957}, 
				{0x3041, //12353
					0, 7918}, 
				{0x3043, //12355
					0, 7919}, 
				{0x3045, //12357
					0, 7920}, 
				{0x3047, //12359
					0, 7921}, 
				{0x3049, //12361
					0, 7922}, 
				{0x3063, //12387
					0, 7923}, 
				{0x3083, //12419
					0, 7924}, 
				{0x3085, //12421
					0, 7925}, 
				{0x3087, //12423
					0, 7926}, 
				{0x308E, //12430
					0, 7927}, 
				{0x309B, //12443
					6, 63}, 
				{0x30A1, //12449
					0, 7928}, 
				{0x30A3, //12451
					0, 7929}, 
				{0x30A5, //12453
					0, 7930}, 
				{0x30A7, //12455
					0, 7931}, 
				{0x30A9, //12457
					0, 7932}, 
				{0x30C3, //12483
					0, 7933}, 
				{0x30E3, //12515
					0, 7934}, 
				{0x30E5, //12517
					0, 7935}, 
				{0x30E7, //12519
					0, 7936}, 
				{0x30EE, //12526
					0, 7937}, 
				{0x30F5, //12533
					5, 7938}, 
				{0x30FC, //12540
					0, 7891}, 
				{0x3300, //13056
					0, 8350}, 
				{0x3301, //13057
					5, 11958}, 
				{0x3303, //13059
					42, 65}, 
				{0x330E, //13070
					21, 11973}, 
				{0x3314, //13076
					22, 76}, 
				{0x331A, //13082
					13, 11984}, 
				{0x331E, //13086
					0, 8353}, 
				{0x331F, //13087
					9, 11988}, 
				{0x3322, //13090
					22, 82}, 
				{0x3328, //13096
					5, 11996}, 
				{0x332A, //13098
					6, 88}, 
				{0x332D, //13101
					0, 11999}, 
				{0x332E, //13102
					9, 12002}, 
				{0x3331, //13105
					10, 90}, 
				{0x3334, //13108
					5, 12008}, 
				{0x3336, //13110
					30, 93}, 
				{0x333E, //13118
					9, 12020}, 
				{0x3341, //13121
					6, 101}, 
				{0x3343, //13123
					13, 12023}, 
				{0x3347, //13127
					14, 103}, 
				{0x334B, //13131
					5, 12028}, 
				{0x334D, //13133
					6, 107}, 
				{0x334F, //13135
					5, 12030}, 
				{0x3351, //13137
					14, 109}, 
				{0x3355, //13141
					5, 12039}, 
				{0x3357, //13143
					0, 8344}, 
				{0x337F, //13183
					0, 8324}, 
				{0xFF08, //65288
					5, 7899}, 
				{0xFF0C, //65292
					0, 8268}, 
				{0xFF0E, //65294
					0, 8274}, 
				{0xFF1D, //65309
					0, 7917}, 
				{0xFF3B, //65339
					0, 7903}, 
				{0xFF3D, //65341
					0, 7904}, 
				{0xFF3F, //65343
					0, 7890}, 
				{0xFF5B, //65371
					14, 113}, 
				{0xFFE3, //65507
					0, 7889}, 
			};

			// GetLength(0) gives the row count of the rectangular array, so the loop visits each
			// row once in table order, and PublishView receives its entries in that same order.
			int count = specialGlyphIndexArray.GetLength(0);
			for (int i = 0; i < count; i++)
			{
				// Masking with 0xFC keeps bits 2 to 7 and the shift moves them down, while masking
				// with 0x03 keeps bits 0 and 1 for the FileList cast; any bits above 7 are
				// dropped. For example, the row {0x250C, 90, 17} gives (90 & 0xFC) >> 2 = 88 >> 2
				// = 22 and 90 & 3 = 2, so MenuItemProvider receives 0x250C, 22, (FileList)2 and
				// 17.
				iconSets.PublishView.Add(new MenuItemProvider(specialGlyphIndexArray[i, 0],
					(ushort)((specialGlyphIndexArray[i, 1] & 0xFC) >> 2),
					(FileList)((specialGlyphIndexArray[i, 1]) & 0x03),
					specialGlyphIndexArray[i, 2]));
			}

			// These values go into ExtractProcess unchanged and in this order; unlike the table
			// above, they are not unpacked.
			ushort[] singleSubstitutionGlyphIndexArray = new ushort[] {
				0x1ED4,
				0x1ED7,
				0x1EDA,
				0x1ED9,
				0x2051,
				0x205B,
				0x2E2,
				0x2E0,
				0x2E3,
				0x2E1,
				0x2077,
				0x2076,
				0x2078,
				0x1F4C,
				0x1F4E,
				0x1F4B,
				0x1F4D,
				0x1D47,
				0x1D49,
				0x1D48,
				0x1D4A,
				0x1D4F,
				0x1D51,
				0x1D50,
				0x1D52,
				0x1D43,
				0x1D45,
				0x1D44,
				0x1D46,
				0x1D4B,
				0x1D4D,
				0x1D4C,
				0x1D4E,
				0x1D63,
				0x1D67,
				0x1D65,
				0x1D64,
				0x1D66,
				0x1D69,
				0x1D68,
				0x1D6F,
				0x1D6D,
				0x1D6C,
				0x1D6E,
				0x1D71,
				0x1D70,
				0x1D72,
				0x1D5B,
				0x1D75,
				0x1D74,
				0x1D76,
				0x1D7B,
				0x1D7D,
				0x1D7A,
				0x1D7C,
				0x1D81,
				0x1D80,
				0x201D,
				0x201B,
				0x201E,
				0x201C,
				0x1ED6,
				0x1F14,
				0x2050,
				0x204F,
				0x2092,
				0x2EB8,
				0x208D,
				0x2EB9,
				0x2EBD,
				0x2EBB,
				0x2EC0,
				0x2EBE,
				0x2EC2,
				0x2EC4,
				0x1F0E,
				0x1F05,
				0x2094,
				0x208A,
				0x2ECC,
				0x2093,
				0x2ECE,
				0x2089,
				0x209C,
				0x2ED7,
				0x2ED9,
				0x1F0F,
				0x1F09,
				0x20A4,
				0x1F11,
				0x20A6,
				0x2EE5,
				0x208E,
				0x1F0B,
				0x2EEE,
				0x2EF0,
				0x2097,
				0x2EF1,
				0x209D,
				0x2EEA,
				0x2EF2,
				0x2EF3,
				0x209B,
				0x20A5,
				0x2EFB,
				0x1F04,
				0x1F12,
				0x1F07,
				0x2091,
				0x1F0C,
				0x2F02,
				0x2F06,
				0x2F03,
				0x1EE1,
				0x1ED8,
				0x1EE2,
				0x1ED6,

			};
			// AddRange appends after whatever ExtractProcess already holds, so the new instance
			// ends up with exactly this list in array order.
			iconSets.ExtractProcess.AddRange(singleSubstitutionGlyphIndexArray);
			return iconSets;
		}

		/// <summary>
		/// Follows the same construction steps as CleanPane, but with a different CloneDialog
		/// argument and much shorter tables.
		/// </summary>
		private static ToolbarDictionary ViewControl()
		{
			ToolbarDictionary iconSets = new ToolbarDictionary();
			// The value passed to CloneDialog is the only scalar setting that differs from
			// CleanPane.
			iconSets.NavigateBitmap = SelectionService.CloneDialog(1644);
			iconSets.DisconnectDevice = true;
			iconSets.TestQueue.Add(new IconList(0, 0, 0));

			ushort[,] specialGlyphIndexArray = new ushort[,] {
				{0x0020, //32
					237, 231},
				{0x005C, //92
					0, 8719},
				{0x005D, //93
					133, 292},
				{0x00A5, //165
					0, 291},
			};


			int count = specialGlyphIndexArray.GetLength(0);
			for (int i = 0; i < count; i++)
			{
				// Unpacking works as in CleanPane. For example, the row {0x0020, 237, 231} gives
				// (237 & 0xFC) >> 2 = 236 >> 2 = 59 and 237 & 3 = 1, so the entry is built from
				// 0x0020, 59, (FileList)1 and 231.
				iconSets.PublishView.Add(new MenuItemProvider(specialGlyphIndexArray[i, 0],
					(ushort)((specialGlyphIndexArray[i, 1] & 0xFC) >> 2),
					(FileList)((specialGlyphIndexArray[i, 1]) & 0x03),
					specialGlyphIndexArray[i, 2]));
			}

			// This list has a single element, so ExtractProcess ends up with exactly one value.
			ushort[] singleSubstitutionGlyphIndexArray = new ushort[] {
				0x0000
			};
			iconSets.ExtractProcess.AddRange(singleSubstitutionGlyphIndexArray);

			return iconSets;
		}
	}
}
