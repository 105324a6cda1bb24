/*
 * Builds a lookup table from strings to small integer indexes and stores it in the static
 * containerCache field shared across the partial ControlDesigner class. RegisterPackage replaces
 * that field with a new Dictionary and then fills it with one assignment per index, from 0 through
 * 222. Each key is the string that GroupTable.IncreaseToolbox returns for a numeric argument. The
 * indexer overwrites an existing key instead of rejecting it, so a key produced more than once
 * keeps only the last index assigned to it. Code that reads containerCache sees this table only
 * after the method has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ControlDesigner : BitmapHelper
	{
		/// <summary>
		/// The method is private and static, so only ControlDesigner's own partial declarations can
		/// call it. It takes no input, returns nothing, and its only effect is the new
		/// containerCache. Calling it again discards the previous table and builds the mapping
		/// again from scratch. The result is the same each time as long as IncreaseToolbox returns
		/// the same strings for the same arguments.
		/// </summary>
		private static void RegisterPackage()
		{
			// A new Dictionary is assigned rather than clearing the old one, so any other
			// reference to the previous instance keeps its old entries. No comparer is passed, so
			// keys are matched by default string equality, which is ordinal and case-sensitive.
			containerCache = new Dictionary<string, int>();
			// Each line calls IncreaseToolbox once and stores the next index through the indexer.
			// The indexer inserts a new key or replaces the value of an existing one, whereas Add
			// would throw on a repeated key. If IncreaseToolbox returned null, the indexer would
			// throw ArgumentNullException and leave the table partly filled. Indexes 0 to 39 use
			// arguments that rise from 4041 to 4480, except for 4926 at index 7.
			containerCache[GroupTable.IncreaseToolbox(4041)] = 0;
			containerCache[GroupTable.IncreaseToolbox(4052)] = 1;
			containerCache[GroupTable.IncreaseToolbox(4065)] = 2;
			containerCache[GroupTable.IncreaseToolbox(4082)] = 3;
			containerCache[GroupTable.IncreaseToolbox(4103)] = 4;
			containerCache[GroupTable.IncreaseToolbox(4116)] = 5;
			containerCache[GroupTable.IncreaseToolbox(4131)] = 6;
			containerCache[GroupTable.IncreaseToolbox(4926)] = 7;
			containerCache[GroupTable.IncreaseToolbox(4171)] = 8;
			containerCache[GroupTable.IncreaseToolbox(4190)] = 9;
			containerCache[GroupTable.IncreaseToolbox(4211)] = 10;
			containerCache[GroupTable.IncreaseToolbox(4228)] = 11;
			containerCache[GroupTable.IncreaseToolbox(4237)] = 12;
			// Argument 4248 is used again at index 140. Unless the two calls return different
			// strings, this key ends up mapped to 140, and index 13 cannot be reached through it.
			containerCache[GroupTable.IncreaseToolbox(4248)] = 13;
			containerCache[GroupTable.IncreaseToolbox(4261)] = 14;
			containerCache[GroupTable.IncreaseToolbox(4274)] = 15;
			containerCache[GroupTable.IncreaseToolbox(4285)] = 16;
			containerCache[GroupTable.IncreaseToolbox(4294)] = 17;
			containerCache[GroupTable.IncreaseToolbox(4301)] = 18;
			containerCache[GroupTable.IncreaseToolbox(4308)] = 19;
			containerCache[GroupTable.IncreaseToolbox(4319)] = 20;
			containerCache[GroupTable.IncreaseToolbox(4328)] = 21;
			containerCache[GroupTable.IncreaseToolbox(4337)] = 22;
			containerCache[GroupTable.IncreaseToolbox(4344)] = 23;
			containerCache[GroupTable.IncreaseToolbox(4355)] = 24;
			containerCache[GroupTable.IncreaseToolbox(4366)] = 25;
			containerCache[GroupTable.IncreaseToolbox(4375)] = 26;
			containerCache[GroupTable.IncreaseToolbox(4386)] = 27;
			containerCache[GroupTable.IncreaseToolbox(4405)] = 28;
			containerCache[GroupTable.IncreaseToolbox(4414)] = 29;
			containerCache[GroupTable.IncreaseToolbox(4425)] = 30;
			containerCache[GroupTable.IncreaseToolbox(4440)] = 31;
			containerCache[GroupTable.IncreaseToolbox(4457)] = 32;
			// From here to index 91 the arguments mostly rise by 3, from 4462 to 4742. The
			// exceptions are 166, 163 and 5348 at indexes 40, 54 and 64.
			containerCache[GroupTable.IncreaseToolbox(4462)] = 33;
			containerCache[GroupTable.IncreaseToolbox(4465)] = 34;
			containerCache[GroupTable.IncreaseToolbox(4468)] = 35;
			containerCache[GroupTable.IncreaseToolbox(4471)] = 36;
			containerCache[GroupTable.IncreaseToolbox(4474)] = 37;
			containerCache[GroupTable.IncreaseToolbox(4477)] = 38;
			containerCache[GroupTable.IncreaseToolbox(4480)] = 39;
			containerCache[GroupTable.IncreaseToolbox(166)] = 40;
			containerCache[GroupTable.IncreaseToolbox(4483)] = 41;
			containerCache[GroupTable.IncreaseToolbox(4486)] = 42;
			containerCache[GroupTable.IncreaseToolbox(4489)] = 43;
			containerCache[GroupTable.IncreaseToolbox(4492)] = 44;
			containerCache[GroupTable.IncreaseToolbox(4495)] = 45;
			containerCache[GroupTable.IncreaseToolbox(4498)] = 46;
			containerCache[GroupTable.IncreaseToolbox(4501)] = 47;
			containerCache[GroupTable.IncreaseToolbox(4504)] = 48;
			containerCache[GroupTable.IncreaseToolbox(4507)] = 49;
			containerCache[GroupTable.IncreaseToolbox(4510)] = 50;
			containerCache[GroupTable.IncreaseToolbox(4513)] = 51;
			containerCache[GroupTable.IncreaseToolbox(4516)] = 52;
			containerCache[GroupTable.IncreaseToolbox(4519)] = 53;
			containerCache[GroupTable.IncreaseToolbox(163)] = 54;
			containerCache[GroupTable.IncreaseToolbox(4522)] = 55;
			containerCache[GroupTable.IncreaseToolbox(4525)] = 56;
			containerCache[GroupTable.IncreaseToolbox(4528)] = 57;
			containerCache[GroupTable.IncreaseToolbox(4531)] = 58;
			containerCache[GroupTable.IncreaseToolbox(4534)] = 59;
			containerCache[GroupTable.IncreaseToolbox(4557)] = 60;
			containerCache[GroupTable.IncreaseToolbox(4576)] = 61;
			containerCache[GroupTable.IncreaseToolbox(4601)] = 62;
			containerCache[GroupTable.IncreaseToolbox(4624)] = 63;
			containerCache[GroupTable.IncreaseToolbox(5348)] = 64;
			containerCache[GroupTable.IncreaseToolbox(4664)] = 65;
			containerCache[GroupTable.IncreaseToolbox(4667)] = 66;
			containerCache[GroupTable.IncreaseToolbox(4670)] = 67;
			containerCache[GroupTable.IncreaseToolbox(4673)] = 68;
			containerCache[GroupTable.IncreaseToolbox(4676)] = 69;
			containerCache[GroupTable.IncreaseToolbox(4679)] = 70;
			containerCache[GroupTable.IncreaseToolbox(4682)] = 71;
			containerCache[GroupTable.IncreaseToolbox(4685)] = 72;
			containerCache[GroupTable.IncreaseToolbox(4688)] = 73;
			containerCache[GroupTable.IncreaseToolbox(4691)] = 74;
			containerCache[GroupTable.IncreaseToolbox(4694)] = 75;
			containerCache[GroupTable.IncreaseToolbox(4697)] = 76;
			containerCache[GroupTable.IncreaseToolbox(4700)] = 77;
			containerCache[GroupTable.IncreaseToolbox(4703)] = 78;
			containerCache[GroupTable.IncreaseToolbox(4706)] = 79;
			containerCache[GroupTable.IncreaseToolbox(4709)] = 80;
			containerCache[GroupTable.IncreaseToolbox(4712)] = 81;
			containerCache[GroupTable.IncreaseToolbox(4715)] = 82;
			containerCache[GroupTable.IncreaseToolbox(4718)] = 83;
			containerCache[GroupTable.IncreaseToolbox(4721)] = 84;
			containerCache[GroupTable.IncreaseToolbox(4724)] = 85;
			containerCache[GroupTable.IncreaseToolbox(4727)] = 86;
			containerCache[GroupTable.IncreaseToolbox(4730)] = 87;
			containerCache[GroupTable.IncreaseToolbox(4733)] = 88;
			containerCache[GroupTable.IncreaseToolbox(4736)] = 89;
			containerCache[GroupTable.IncreaseToolbox(4739)] = 90;
			containerCache[GroupTable.IncreaseToolbox(4742)] = 91;
			// From index 92 onward the arguments no longer rise in a regular step. The index for
			// any key has to be read from its own line rather than worked out from its neighbours.
			containerCache[GroupTable.IncreaseToolbox(4761)] = 92;
			containerCache[GroupTable.IncreaseToolbox(4768)] = 93;
			containerCache[GroupTable.IncreaseToolbox(4789)] = 94;
			// Argument 5160 first appears here with index 95 and recurs for indexes 97, 109, 111,
			// 112, 117 and 125. Each later assignment replaces the value, so once the method
			// finishes, the key it yields maps to 125. Lookups through that key never return 95,
			// 97, 109, 111, 112 or 117.
			containerCache[GroupTable.IncreaseToolbox(5160)] = 95;
			containerCache[GroupTable.IncreaseToolbox(11149)] = 96;
			// This is the second assignment for argument 5160. It replaces the 95 set two lines
			// above with 97.
			containerCache[GroupTable.IncreaseToolbox(5160)] = 97;
			containerCache[GroupTable.IncreaseToolbox(5173)] = 98;
			containerCache[GroupTable.IncreaseToolbox(4881)] = 99;
			containerCache[GroupTable.IncreaseToolbox(5202)] = 100;
			containerCache[GroupTable.IncreaseToolbox(5283)] = 101;
			containerCache[GroupTable.IncreaseToolbox(5080)] = 102;
			containerCache[GroupTable.IncreaseToolbox(5093)] = 103;
			containerCache[GroupTable.IncreaseToolbox(5370)] = 104;
			containerCache[GroupTable.IncreaseToolbox(5300)] = 105;
			containerCache[GroupTable.IncreaseToolbox(6394)] = 106;
			containerCache[GroupTable.IncreaseToolbox(5001)] = 107;
			containerCache[GroupTable.IncreaseToolbox(5602)] = 108;
			// Under the key from argument 5160, 97 is replaced by 109 here, and 109 is replaced in
			// turn by the two assignments that follow shortly after.
			containerCache[GroupTable.IncreaseToolbox(5160)] = 109;
			containerCache[GroupTable.IncreaseToolbox(6507)] = 110;
			containerCache[GroupTable.IncreaseToolbox(5160)] = 111;
			containerCache[GroupTable.IncreaseToolbox(5160)] = 112;
			containerCache[GroupTable.IncreaseToolbox(4645)] = 113;
			containerCache[GroupTable.IncreaseToolbox(4150)] = 114;
			containerCache[GroupTable.IncreaseToolbox(4949)] = 115;
			containerCache[GroupTable.IncreaseToolbox(5227)] = 116;
			containerCache[GroupTable.IncreaseToolbox(5160)] = 117;
			containerCache[GroupTable.IncreaseToolbox(5067)] = 118;
			containerCache[GroupTable.IncreaseToolbox(5535)] = 119;
			containerCache[GroupTable.IncreaseToolbox(5391)] = 120;
			containerCache[GroupTable.IncreaseToolbox(5755)] = 121;
			containerCache[GroupTable.IncreaseToolbox(6859)] = 122;
			containerCache[GroupTable.IncreaseToolbox(5028)] = 123;
			containerCache[GroupTable.IncreaseToolbox(5680)] = 124;
			// This is the last assignment for argument 5160, so 125 is the value that key keeps.
			containerCache[GroupTable.IncreaseToolbox(5160)] = 125;
			containerCache[GroupTable.IncreaseToolbox(6972)] = 126;
			containerCache[GroupTable.IncreaseToolbox(6488)] = 127;
			containerCache[GroupTable.IncreaseToolbox(4810)] = 128;
			containerCache[GroupTable.IncreaseToolbox(4831)] = 129;
			containerCache[GroupTable.IncreaseToolbox(4840)] = 130;
			containerCache[GroupTable.IncreaseToolbox(4909)] = 131;
			containerCache[GroupTable.IncreaseToolbox(4874)] = 132;
			containerCache[GroupTable.IncreaseToolbox(5860)] = 133;
			containerCache[GroupTable.IncreaseToolbox(4894)] = 134;
			containerCache[GroupTable.IncreaseToolbox(5445)] = 135;
			containerCache[GroupTable.IncreaseToolbox(6036)] = 136;
			containerCache[GroupTable.IncreaseToolbox(5553)] = 137;
			containerCache[GroupTable.IncreaseToolbox(4974)] = 138;
			containerCache[GroupTable.IncreaseToolbox(5729)] = 139;
			// Argument 4248 repeats from index 13. This later assignment wins, leaving that key
			// mapped to 140.
			containerCache[GroupTable.IncreaseToolbox(4248)] = 140;
			containerCache[GroupTable.IncreaseToolbox(5953)] = 141;
			containerCache[GroupTable.IncreaseToolbox(5402)] = 142;
			containerCache[GroupTable.IncreaseToolbox(5879)] = 143;
			containerCache[GroupTable.IncreaseToolbox(5796)] = 144;
			containerCache[GroupTable.IncreaseToolbox(5930)] = 145;
			containerCache[GroupTable.IncreaseToolbox(6009)] = 146;
			containerCache[GroupTable.IncreaseToolbox(5359)] = 147;
			containerCache[GroupTable.IncreaseToolbox(5750)] = 148;
			containerCache[GroupTable.IncreaseToolbox(5141)] = 149;
			containerCache[GroupTable.IncreaseToolbox(5112)] = 150;
			containerCache[GroupTable.IncreaseToolbox(5471)] = 151;
			containerCache[GroupTable.IncreaseToolbox(5706)] = 152;
			containerCache[GroupTable.IncreaseToolbox(5607)] = 153;
			containerCache[GroupTable.IncreaseToolbox(5254)] = 154;
			containerCache[GroupTable.IncreaseToolbox(5826)] = 155;
			containerCache[GroupTable.IncreaseToolbox(5781)] = 156;
			containerCache[GroupTable.IncreaseToolbox(5903)] = 157;
			containerCache[GroupTable.IncreaseToolbox(5323)] = 158;
			containerCache[GroupTable.IncreaseToolbox(6110)] = 159;
			// Through this stretch the indexes still rise by one per line while the arguments jump
			// back and forth; for example, indexes 159 to 162 use 6110, 6055, 6068 and 6134. The
			// index a key receives comes only from its line's position in the sequence, so
			// reordering two lines would swap their indexes.
			containerCache[GroupTable.IncreaseToolbox(6055)] = 160;
			containerCache[GroupTable.IncreaseToolbox(6068)] = 161;
			containerCache[GroupTable.IncreaseToolbox(6134)] = 162;
			containerCache[GroupTable.IncreaseToolbox(6091)] = 163;
			containerCache[GroupTable.IncreaseToolbox(6123)] = 164;
			containerCache[GroupTable.IncreaseToolbox(5548)] = 165;
			containerCache[GroupTable.IncreaseToolbox(6147)] = 166;
			containerCache[GroupTable.IncreaseToolbox(6219)] = 167;
			containerCache[GroupTable.IncreaseToolbox(6164)] = 168;
			containerCache[GroupTable.IncreaseToolbox(6177)] = 169;
			containerCache[GroupTable.IncreaseToolbox(6200)] = 170;
			containerCache[GroupTable.IncreaseToolbox(6287)] = 171;
			containerCache[GroupTable.IncreaseToolbox(6232)] = 172;
			containerCache[GroupTable.IncreaseToolbox(6245)] = 173;
			containerCache[GroupTable.IncreaseToolbox(6268)] = 174;
			containerCache[GroupTable.IncreaseToolbox(5774)] = 175;
			containerCache[GroupTable.IncreaseToolbox(6300)] = 176;
			containerCache[GroupTable.IncreaseToolbox(6368)] = 177;
			containerCache[GroupTable.IncreaseToolbox(6313)] = 178;
			containerCache[GroupTable.IncreaseToolbox(6326)] = 179;
			containerCache[GroupTable.IncreaseToolbox(6381)] = 180;
			containerCache[GroupTable.IncreaseToolbox(6349)] = 181;
			containerCache[GroupTable.IncreaseToolbox(5992)] = 182;
			containerCache[GroupTable.IncreaseToolbox(5589)] = 183;
			containerCache[GroupTable.IncreaseToolbox(6462)] = 184;
			containerCache[GroupTable.IncreaseToolbox(6407)] = 185;
			containerCache[GroupTable.IncreaseToolbox(6420)] = 186;
			containerCache[GroupTable.IncreaseToolbox(6443)] = 187;
			containerCache[GroupTable.IncreaseToolbox(6475)] = 188;
			containerCache[GroupTable.IncreaseToolbox(5815)] = 189;
			containerCache[GroupTable.IncreaseToolbox(5685)] = 190;
			containerCache[GroupTable.IncreaseToolbox(6575)] = 191;
			containerCache[GroupTable.IncreaseToolbox(6520)] = 192;
			containerCache[GroupTable.IncreaseToolbox(6533)] = 193;
			containerCache[GroupTable.IncreaseToolbox(6599)] = 194;
			containerCache[GroupTable.IncreaseToolbox(6556)] = 195;
			containerCache[GroupTable.IncreaseToolbox(6588)] = 196;
			containerCache[GroupTable.IncreaseToolbox(5632)] = 197;
			containerCache[GroupTable.IncreaseToolbox(6612)] = 198;
			containerCache[GroupTable.IncreaseToolbox(6684)] = 199;
			containerCache[GroupTable.IncreaseToolbox(6629)] = 200;
			containerCache[GroupTable.IncreaseToolbox(6642)] = 201;
			containerCache[GroupTable.IncreaseToolbox(6665)] = 202;
			containerCache[GroupTable.IncreaseToolbox(6752)] = 203;
			containerCache[GroupTable.IncreaseToolbox(6697)] = 204;
			containerCache[GroupTable.IncreaseToolbox(6710)] = 205;
			containerCache[GroupTable.IncreaseToolbox(6733)] = 206;
			containerCache[GroupTable.IncreaseToolbox(5985)] = 207;
			containerCache[GroupTable.IncreaseToolbox(6765)] = 208;
			containerCache[GroupTable.IncreaseToolbox(6833)] = 209;
			containerCache[GroupTable.IncreaseToolbox(6778)] = 210;
			containerCache[GroupTable.IncreaseToolbox(6791)] = 211;
			containerCache[GroupTable.IncreaseToolbox(6846)] = 212;
			containerCache[GroupTable.IncreaseToolbox(6814)] = 213;
			containerCache[GroupTable.IncreaseToolbox(5847)] = 214;
			containerCache[GroupTable.IncreaseToolbox(5667)] = 215;
			containerCache[GroupTable.IncreaseToolbox(6927)] = 216;
			containerCache[GroupTable.IncreaseToolbox(6872)] = 217;
			containerCache[GroupTable.IncreaseToolbox(6885)] = 218;
			containerCache[GroupTable.IncreaseToolbox(6908)] = 219;
			containerCache[GroupTable.IncreaseToolbox(6940)] = 220;
			containerCache[GroupTable.IncreaseToolbox(5892)] = 221;
			// Index 222 is the highest value stored, so every value in the table lies between 0
			// and 222. The method makes 223 assignments, and seven of them repeat an argument
			// already used. The table therefore holds at most 216 keys, and several indexes in the
			// range are held by no key.
			containerCache[GroupTable.IncreaseToolbox(6953)] = 222;
		}
	}
}
