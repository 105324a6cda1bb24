/*
 * Builds a static lookup table that turns strings into small integer codes. A single initializer
 * creates a new dictionary and fills it with 224 assignments. Each key is the string that
 * GroupTable.IncreaseToolbox returns for an integer argument, and each value is that assignment's
 * zero-based position in the list. Code that reads firstOptions depends on PublishSymbol having
 * run first, because the field stays null until then.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Both members shown here are static, so nothing in this part of the class needs an instance
	/// or uses state from BitmapHelper.
	/// </summary>
	internal class ControlDesigner : BitmapHelper
	{
		/// <summary>
		/// Maps each key string to its integer code. It is shared by the whole class, not by any
		/// one instance. It is null until PublishSymbol assigns it, and each later run replaces the
		/// whole map rather than adding to it. Keys use the default string comparer, which is
		/// ordinal and case-sensitive.
		/// </summary>
		static Dictionary<string, int> firstOptions;

		/// <summary>
		/// Fills firstOptions. Every entry is written with the indexer, not Add, so a key that
		/// comes up again replaces the earlier value instead of throwing. That makes the last
		/// assignment for a string the one that stays. The values run from 0 to 223 in the order
		/// written, so inserting, removing or reordering a line shifts the code of every entry
		/// after it.
		/// </summary>
		static void PublishSymbol ()
		{
			// The field points at the new, empty dictionary before any entry is added. Code
			// reading firstOptions during the fill would see only the entries added so far.
			firstOptions = new Dictionary<string, int> ();
			// Values come from each line's place in the list, not from the argument. Here 4041
			// gets 0 and the next line's 4052 gets 1. Looking at an argument alone does not tell
			// you its code.
			firstOptions[GroupTable.IncreaseToolbox (4041)] = 0;
			firstOptions[GroupTable.IncreaseToolbox (4052)] = 1;
			firstOptions[GroupTable.IncreaseToolbox (4065)] = 2;
			firstOptions[GroupTable.IncreaseToolbox (4082)] = 3;
			firstOptions[GroupTable.IncreaseToolbox (4103)] = 4;
			firstOptions[GroupTable.IncreaseToolbox (4116)] = 5;
			firstOptions[GroupTable.IncreaseToolbox (4131)] = 6;
			firstOptions[GroupTable.IncreaseToolbox (4926)] = 7;
			firstOptions[GroupTable.IncreaseToolbox (4171)] = 8;
			firstOptions[GroupTable.IncreaseToolbox (4190)] = 9;
			firstOptions[GroupTable.IncreaseToolbox (4211)] = 10;
			firstOptions[GroupTable.IncreaseToolbox (4228)] = 11;
			firstOptions[GroupTable.IncreaseToolbox (4237)] = 12;
			// 4248 is passed again further down, at the assignment with value 140. If both calls
			// yield the same string, this 13 is replaced and the key ends up with 140.
			firstOptions[GroupTable.IncreaseToolbox (4248)] = 13;
			firstOptions[GroupTable.IncreaseToolbox (4261)] = 14;
			firstOptions[GroupTable.IncreaseToolbox (4274)] = 15;
			firstOptions[GroupTable.IncreaseToolbox (4285)] = 16;
			firstOptions[GroupTable.IncreaseToolbox (4294)] = 17;
			firstOptions[GroupTable.IncreaseToolbox (4301)] = 18;
			firstOptions[GroupTable.IncreaseToolbox (4308)] = 19;
			firstOptions[GroupTable.IncreaseToolbox (4319)] = 20;
			firstOptions[GroupTable.IncreaseToolbox (4328)] = 21;
			firstOptions[GroupTable.IncreaseToolbox (4337)] = 22;
			firstOptions[GroupTable.IncreaseToolbox (4344)] = 23;
			firstOptions[GroupTable.IncreaseToolbox (4355)] = 24;
			firstOptions[GroupTable.IncreaseToolbox (4366)] = 25;
			firstOptions[GroupTable.IncreaseToolbox (4375)] = 26;
			firstOptions[GroupTable.IncreaseToolbox (4386)] = 27;
			firstOptions[GroupTable.IncreaseToolbox (4405)] = 28;
			firstOptions[GroupTable.IncreaseToolbox (4414)] = 29;
			firstOptions[GroupTable.IncreaseToolbox (4425)] = 30;
			firstOptions[GroupTable.IncreaseToolbox (4440)] = 31;
			firstOptions[GroupTable.IncreaseToolbox (4457)] = 32;
			firstOptions[GroupTable.IncreaseToolbox (4462)] = 33;
			firstOptions[GroupTable.IncreaseToolbox (4465)] = 34;
			firstOptions[GroupTable.IncreaseToolbox (4468)] = 35;
			firstOptions[GroupTable.IncreaseToolbox (4471)] = 36;
			firstOptions[GroupTable.IncreaseToolbox (4474)] = 37;
			firstOptions[GroupTable.IncreaseToolbox (4477)] = 38;
			firstOptions[GroupTable.IncreaseToolbox (4480)] = 39;
			// The arguments mostly rise from line to line, but not everywhere. Here 166 comes
			// between 4480 and 4483 and still takes position 40. Sorting the lines by argument
			// would change the codes.
			firstOptions[GroupTable.IncreaseToolbox (166)] = 40;
			firstOptions[GroupTable.IncreaseToolbox (4483)] = 41;
			firstOptions[GroupTable.IncreaseToolbox (4486)] = 42;
			firstOptions[GroupTable.IncreaseToolbox (4489)] = 43;
			firstOptions[GroupTable.IncreaseToolbox (4492)] = 44;
			firstOptions[GroupTable.IncreaseToolbox (4495)] = 45;
			firstOptions[GroupTable.IncreaseToolbox (4498)] = 46;
			firstOptions[GroupTable.IncreaseToolbox (4501)] = 47;
			firstOptions[GroupTable.IncreaseToolbox (4504)] = 48;
			firstOptions[GroupTable.IncreaseToolbox (4507)] = 49;
			firstOptions[GroupTable.IncreaseToolbox (4510)] = 50;
			firstOptions[GroupTable.IncreaseToolbox (4513)] = 51;
			firstOptions[GroupTable.IncreaseToolbox (4516)] = 52;
			firstOptions[GroupTable.IncreaseToolbox (4519)] = 53;
			// Another small argument in the rising run, 163, also keeps its place in the list, so
			// its value is 54.
			firstOptions[GroupTable.IncreaseToolbox (163)] = 54;
			firstOptions[GroupTable.IncreaseToolbox (4522)] = 55;
			firstOptions[GroupTable.IncreaseToolbox (4525)] = 56;
			firstOptions[GroupTable.IncreaseToolbox (4528)] = 57;
			firstOptions[GroupTable.IncreaseToolbox (4531)] = 58;
			firstOptions[GroupTable.IncreaseToolbox (4534)] = 59;
			firstOptions[GroupTable.IncreaseToolbox (4557)] = 60;
			firstOptions[GroupTable.IncreaseToolbox (4576)] = 61;
			firstOptions[GroupTable.IncreaseToolbox (4601)] = 62;
			firstOptions[GroupTable.IncreaseToolbox (4624)] = 63;
			firstOptions[GroupTable.IncreaseToolbox (5348)] = 64;
			firstOptions[GroupTable.IncreaseToolbox (4664)] = 65;
			firstOptions[GroupTable.IncreaseToolbox (4667)] = 66;
			firstOptions[GroupTable.IncreaseToolbox (4670)] = 67;
			firstOptions[GroupTable.IncreaseToolbox (4673)] = 68;
			firstOptions[GroupTable.IncreaseToolbox (4676)] = 69;
			firstOptions[GroupTable.IncreaseToolbox (4679)] = 70;
			firstOptions[GroupTable.IncreaseToolbox (4682)] = 71;
			firstOptions[GroupTable.IncreaseToolbox (4685)] = 72;
			firstOptions[GroupTable.IncreaseToolbox (4688)] = 73;
			firstOptions[GroupTable.IncreaseToolbox (4691)] = 74;
			firstOptions[GroupTable.IncreaseToolbox (4694)] = 75;
			firstOptions[GroupTable.IncreaseToolbox (4697)] = 76;
			firstOptions[GroupTable.IncreaseToolbox (4700)] = 77;
			firstOptions[GroupTable.IncreaseToolbox (4703)] = 78;
			firstOptions[GroupTable.IncreaseToolbox (4706)] = 79;
			firstOptions[GroupTable.IncreaseToolbox (4709)] = 80;
			firstOptions[GroupTable.IncreaseToolbox (4712)] = 81;
			firstOptions[GroupTable.IncreaseToolbox (4715)] = 82;
			firstOptions[GroupTable.IncreaseToolbox (4718)] = 83;
			firstOptions[GroupTable.IncreaseToolbox (4721)] = 84;
			firstOptions[GroupTable.IncreaseToolbox (4724)] = 85;
			firstOptions[GroupTable.IncreaseToolbox (4727)] = 86;
			firstOptions[GroupTable.IncreaseToolbox (4730)] = 87;
			firstOptions[GroupTable.IncreaseToolbox (4733)] = 88;
			firstOptions[GroupTable.IncreaseToolbox (4736)] = 89;
			firstOptions[GroupTable.IncreaseToolbox (4739)] = 90;
			firstOptions[GroupTable.IncreaseToolbox (4742)] = 91;
			firstOptions[GroupTable.IncreaseToolbox (4761)] = 92;
			firstOptions[GroupTable.IncreaseToolbox (4768)] = 93;
			firstOptions[GroupTable.IncreaseToolbox (4789)] = 94;
			// 5160 is passed seven times in this method, with values 95, 97, 109, 111, 112, 117
			// and 125. When the call returns the same string each time, the key's final value is
			// 125. The earlier values are then never stored for good.
			firstOptions[GroupTable.IncreaseToolbox (5160)] = 95;
			firstOptions[GroupTable.IncreaseToolbox (11149)] = 96;
			// This is the second use of 5160, with value 97. It overwrites the 95 set two
			// assignments earlier.
			firstOptions[GroupTable.IncreaseToolbox (5160)] = 97;
			firstOptions[GroupTable.IncreaseToolbox (5173)] = 98;
			firstOptions[GroupTable.IncreaseToolbox (4881)] = 99;
			firstOptions[GroupTable.IncreaseToolbox (5202)] = 100;
			firstOptions[GroupTable.IncreaseToolbox (5283)] = 101;
			firstOptions[GroupTable.IncreaseToolbox (5080)] = 102;
			firstOptions[GroupTable.IncreaseToolbox (5093)] = 103;
			firstOptions[GroupTable.IncreaseToolbox (5370)] = 104;
			firstOptions[GroupTable.IncreaseToolbox (5300)] = 105;
			firstOptions[GroupTable.IncreaseToolbox (6394)] = 106;
			firstOptions[GroupTable.IncreaseToolbox (5001)] = 107;
			firstOptions[GroupTable.IncreaseToolbox (5602)] = 108;
			// This use of 5160 writes 109. The next assignment with 6507 gets 110, so 110 belongs
			// to a different key.
			firstOptions[GroupTable.IncreaseToolbox (5160)] = 109;
			firstOptions[GroupTable.IncreaseToolbox (6507)] = 110;
			firstOptions[GroupTable.IncreaseToolbox (5160)] = 111;
			// Two uses of 5160 in a row write 111 and then 112. After this line the key holds 112
			// until the next use of 5160.
			firstOptions[GroupTable.IncreaseToolbox (5160)] = 112;
			firstOptions[GroupTable.IncreaseToolbox (4645)] = 113;
			firstOptions[GroupTable.IncreaseToolbox (4150)] = 114;
			firstOptions[GroupTable.IncreaseToolbox (4949)] = 115;
			firstOptions[GroupTable.IncreaseToolbox (5227)] = 116;
			// 5160 is set to 117 here, and the final use of 5160 later in the method replaces it.
			firstOptions[GroupTable.IncreaseToolbox (5160)] = 117;
			firstOptions[GroupTable.IncreaseToolbox (5067)] = 118;
			firstOptions[GroupTable.IncreaseToolbox (5535)] = 119;
			firstOptions[GroupTable.IncreaseToolbox (5391)] = 120;
			firstOptions[GroupTable.IncreaseToolbox (5755)] = 121;
			firstOptions[GroupTable.IncreaseToolbox (6859)] = 122;
			firstOptions[GroupTable.IncreaseToolbox (5028)] = 123;
			firstOptions[GroupTable.IncreaseToolbox (5680)] = 124;
			// This is the last use of 5160, so 125 is what the key keeps once the method returns.
			// Entries added after this line cannot change it, because 5160 is not passed again.
			firstOptions[GroupTable.IncreaseToolbox (5160)] = 125;
			firstOptions[GroupTable.IncreaseToolbox (6972)] = 126;
			firstOptions[GroupTable.IncreaseToolbox (6488)] = 127;
			firstOptions[GroupTable.IncreaseToolbox (4810)] = 128;
			firstOptions[GroupTable.IncreaseToolbox (4831)] = 129;
			firstOptions[GroupTable.IncreaseToolbox (4840)] = 130;
			firstOptions[GroupTable.IncreaseToolbox (4909)] = 131;
			firstOptions[GroupTable.IncreaseToolbox (4874)] = 132;
			firstOptions[GroupTable.IncreaseToolbox (5860)] = 133;
			firstOptions[GroupTable.IncreaseToolbox (4894)] = 134;
			firstOptions[GroupTable.IncreaseToolbox (5445)] = 135;
			firstOptions[GroupTable.IncreaseToolbox (6036)] = 136;
			firstOptions[GroupTable.IncreaseToolbox (5553)] = 137;
			firstOptions[GroupTable.IncreaseToolbox (4974)] = 138;
			firstOptions[GroupTable.IncreaseToolbox (5729)] = 139;
			// This is the second use of 4248. It overwrites the 13 from near the top of the list,
			// leaving 140 as the key's code.
			firstOptions[GroupTable.IncreaseToolbox (4248)] = 140;
			firstOptions[GroupTable.IncreaseToolbox (5953)] = 141;
			firstOptions[GroupTable.IncreaseToolbox (5402)] = 142;
			firstOptions[GroupTable.IncreaseToolbox (5879)] = 143;
			firstOptions[GroupTable.IncreaseToolbox (5796)] = 144;
			firstOptions[GroupTable.IncreaseToolbox (5930)] = 145;
			firstOptions[GroupTable.IncreaseToolbox (6009)] = 146;
			firstOptions[GroupTable.IncreaseToolbox (5359)] = 147;
			firstOptions[GroupTable.IncreaseToolbox (5750)] = 148;
			firstOptions[GroupTable.IncreaseToolbox (5141)] = 149;
			firstOptions[GroupTable.IncreaseToolbox (5112)] = 150;
			firstOptions[GroupTable.IncreaseToolbox (5471)] = 151;
			firstOptions[GroupTable.IncreaseToolbox (5706)] = 152;
			firstOptions[GroupTable.IncreaseToolbox (5607)] = 153;
			firstOptions[GroupTable.IncreaseToolbox (5254)] = 154;
			firstOptions[GroupTable.IncreaseToolbox (5826)] = 155;
			firstOptions[GroupTable.IncreaseToolbox (5781)] = 156;
			firstOptions[GroupTable.IncreaseToolbox (5903)] = 157;
			firstOptions[GroupTable.IncreaseToolbox (5323)] = 158;
			firstOptions[GroupTable.IncreaseToolbox (6110)] = 159;
			firstOptions[GroupTable.IncreaseToolbox (6055)] = 160;
			firstOptions[GroupTable.IncreaseToolbox (6068)] = 161;
			firstOptions[GroupTable.IncreaseToolbox (6134)] = 162;
			firstOptions[GroupTable.IncreaseToolbox (6091)] = 163;
			firstOptions[GroupTable.IncreaseToolbox (6123)] = 164;
			firstOptions[GroupTable.IncreaseToolbox (5548)] = 165;
			firstOptions[GroupTable.IncreaseToolbox (6147)] = 166;
			firstOptions[GroupTable.IncreaseToolbox (6219)] = 167;
			firstOptions[GroupTable.IncreaseToolbox (6164)] = 168;
			firstOptions[GroupTable.IncreaseToolbox (6177)] = 169;
			firstOptions[GroupTable.IncreaseToolbox (6200)] = 170;
			firstOptions[GroupTable.IncreaseToolbox (6287)] = 171;
			firstOptions[GroupTable.IncreaseToolbox (6232)] = 172;
			firstOptions[GroupTable.IncreaseToolbox (6245)] = 173;
			firstOptions[GroupTable.IncreaseToolbox (6268)] = 174;
			firstOptions[GroupTable.IncreaseToolbox (5774)] = 175;
			firstOptions[GroupTable.IncreaseToolbox (6300)] = 176;
			firstOptions[GroupTable.IncreaseToolbox (6368)] = 177;
			firstOptions[GroupTable.IncreaseToolbox (6313)] = 178;
			firstOptions[GroupTable.IncreaseToolbox (6326)] = 179;
			firstOptions[GroupTable.IncreaseToolbox (6381)] = 180;
			firstOptions[GroupTable.IncreaseToolbox (6349)] = 181;
			firstOptions[GroupTable.IncreaseToolbox (5992)] = 182;
			// The values keep rising by one per line with no gaps, even where the same argument
			// repeats. The count of stored keys can therefore be less than the highest value plus
			// one.
			firstOptions[GroupTable.IncreaseToolbox (5589)] = 183;
			firstOptions[GroupTable.IncreaseToolbox (6462)] = 184;
			firstOptions[GroupTable.IncreaseToolbox (6407)] = 185;
			firstOptions[GroupTable.IncreaseToolbox (6420)] = 186;
			firstOptions[GroupTable.IncreaseToolbox (6443)] = 187;
			firstOptions[GroupTable.IncreaseToolbox (6475)] = 188;
			firstOptions[GroupTable.IncreaseToolbox (5815)] = 189;
			firstOptions[GroupTable.IncreaseToolbox (5685)] = 190;
			firstOptions[GroupTable.IncreaseToolbox (6575)] = 191;
			firstOptions[GroupTable.IncreaseToolbox (6520)] = 192;
			firstOptions[GroupTable.IncreaseToolbox (6533)] = 193;
			firstOptions[GroupTable.IncreaseToolbox (6599)] = 194;
			firstOptions[GroupTable.IncreaseToolbox (6556)] = 195;
			firstOptions[GroupTable.IncreaseToolbox (6588)] = 196;
			firstOptions[GroupTable.IncreaseToolbox (5632)] = 197;
			firstOptions[GroupTable.IncreaseToolbox (6612)] = 198;
			firstOptions[GroupTable.IncreaseToolbox (6684)] = 199;
			firstOptions[GroupTable.IncreaseToolbox (6629)] = 200;
			firstOptions[GroupTable.IncreaseToolbox (6642)] = 201;
			firstOptions[GroupTable.IncreaseToolbox (6665)] = 202;
			firstOptions[GroupTable.IncreaseToolbox (6752)] = 203;
			firstOptions[GroupTable.IncreaseToolbox (6697)] = 204;
			firstOptions[GroupTable.IncreaseToolbox (6710)] = 205;
			firstOptions[GroupTable.IncreaseToolbox (6733)] = 206;
			firstOptions[GroupTable.IncreaseToolbox (5985)] = 207;
			firstOptions[GroupTable.IncreaseToolbox (6765)] = 208;
			firstOptions[GroupTable.IncreaseToolbox (6833)] = 209;
			firstOptions[GroupTable.IncreaseToolbox (6778)] = 210;
			firstOptions[GroupTable.IncreaseToolbox (6791)] = 211;
			firstOptions[GroupTable.IncreaseToolbox (6846)] = 212;
			firstOptions[GroupTable.IncreaseToolbox (6814)] = 213;
			firstOptions[GroupTable.IncreaseToolbox (5847)] = 214;
			firstOptions[GroupTable.IncreaseToolbox (5667)] = 215;
			firstOptions[GroupTable.IncreaseToolbox (6927)] = 216;
			firstOptions[GroupTable.IncreaseToolbox (6872)] = 217;
			firstOptions[GroupTable.IncreaseToolbox (6885)] = 218;
			firstOptions[GroupTable.IncreaseToolbox (6908)] = 219;
			firstOptions[GroupTable.IncreaseToolbox (6940)] = 220;
			firstOptions[GroupTable.IncreaseToolbox (5892)] = 221;
			firstOptions[GroupTable.IncreaseToolbox (6953)] = 222;
			// This is the final assignment, so 223 is the highest code. Because 5160 and 4248
			// repeat, the dictionary holds fewer than 224 keys whenever equal arguments give equal
			// strings. Any code that counts entries must not assume one key per value.
			firstOptions[GroupTable.IncreaseToolbox (5974)] = 223;
		}
	}
}
