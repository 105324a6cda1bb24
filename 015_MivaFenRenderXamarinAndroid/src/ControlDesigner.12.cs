/*
 * Builds a static lookup from strings to small integer indices. Each key is the string that
 * GroupTable.IncreaseToolbox returns for a fixed integer argument, and each value is that entry's
 * position in the sequence, from 0 to 222. ListDevice allocates a fresh Dictionary, stores it in
 * the shared childWrapper field, and fills it with 223 indexer assignments. Other code in
 * ControlDesigner can then turn one of these strings into its index in a single hash lookup.
 * ListDevice must run before any code reads childWrapper, or that code sees whatever the field
 * held before.
 */
using MivaFen;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ControlDesigner : BitmapHelper
    {
		/// <summary>
		/// Takes no input and returns nothing; its only effect is replacing the static childWrapper
		/// map. Calling it again discards the previous dictionary and rebuilds it from scratch.
		/// Code that still holds a reference to the old dictionary keeps the old instance, while
		/// later reads of the field see the new one.
		/// </summary>
		static void ListDevice()
		{
			// A new dictionary is created on each call rather than the existing one being cleared.
			// This guarantees no leftover keys survive a rebuild. The dictionary uses the default
			// string comparer, so lookups are case-sensitive and ordinal.
			childWrapper = new Dictionary<string, int>();
			// Entries are written with the indexer, not Add. A key that is already present is
			// overwritten instead of throwing. The value the map holds for a repeated key is
			// therefore the one from its last assignment in this list.
			childWrapper[GroupTable.IncreaseToolbox(4041)] = 0;
			// Each value equals the entry's position in the list. It is the order of these lines,
			// not the size of the IncreaseToolbox argument, that fixes which index a key receives.
			// Inserting a line in the middle shifts the meaning of every later index.
			childWrapper[GroupTable.IncreaseToolbox(4052)] = 1;
			childWrapper[GroupTable.IncreaseToolbox(4065)] = 2;
			childWrapper[GroupTable.IncreaseToolbox(4082)] = 3;
			childWrapper[GroupTable.IncreaseToolbox(4103)] = 4;
			childWrapper[GroupTable.IncreaseToolbox(4116)] = 5;
			childWrapper[GroupTable.IncreaseToolbox(4131)] = 6;
			// The arguments are not in ascending order here; 4926 sits between 4131 and 4171.
			// Index 7 belongs to whatever string 4926 yields, regardless of where that argument
			// falls numerically.
			childWrapper[GroupTable.IncreaseToolbox(4926)] = 7;
			childWrapper[GroupTable.IncreaseToolbox(4171)] = 8;
			childWrapper[GroupTable.IncreaseToolbox(4190)] = 9;
			childWrapper[GroupTable.IncreaseToolbox(4211)] = 10;
			childWrapper[GroupTable.IncreaseToolbox(4228)] = 11;
			childWrapper[GroupTable.IncreaseToolbox(4237)] = 12;
			// The argument 4248 appears again further down, where it is given index 140. If
			// IncreaseToolbox returns the same string for the same argument, the later assignment
			// replaces this one. A lookup of that key then returns 140, not 13.
			childWrapper[GroupTable.IncreaseToolbox(4248)] = 13;
			childWrapper[GroupTable.IncreaseToolbox(4261)] = 14;
			childWrapper[GroupTable.IncreaseToolbox(4274)] = 15;
			childWrapper[GroupTable.IncreaseToolbox(4285)] = 16;
			childWrapper[GroupTable.IncreaseToolbox(4294)] = 17;
			childWrapper[GroupTable.IncreaseToolbox(4301)] = 18;
			childWrapper[GroupTable.IncreaseToolbox(4308)] = 19;
			childWrapper[GroupTable.IncreaseToolbox(4319)] = 20;
			childWrapper[GroupTable.IncreaseToolbox(4328)] = 21;
			childWrapper[GroupTable.IncreaseToolbox(4337)] = 22;
			childWrapper[GroupTable.IncreaseToolbox(4344)] = 23;
			childWrapper[GroupTable.IncreaseToolbox(4355)] = 24;
			childWrapper[GroupTable.IncreaseToolbox(4366)] = 25;
			childWrapper[GroupTable.IncreaseToolbox(4375)] = 26;
			childWrapper[GroupTable.IncreaseToolbox(4386)] = 27;
			childWrapper[GroupTable.IncreaseToolbox(4405)] = 28;
			childWrapper[GroupTable.IncreaseToolbox(4414)] = 29;
			childWrapper[GroupTable.IncreaseToolbox(4425)] = 30;
			childWrapper[GroupTable.IncreaseToolbox(4440)] = 31;
			childWrapper[GroupTable.IncreaseToolbox(4457)] = 32;
			childWrapper[GroupTable.IncreaseToolbox(4462)] = 33;
			childWrapper[GroupTable.IncreaseToolbox(4465)] = 34;
			childWrapper[GroupTable.IncreaseToolbox(4468)] = 35;
			childWrapper[GroupTable.IncreaseToolbox(4471)] = 36;
			childWrapper[GroupTable.IncreaseToolbox(4474)] = 37;
			childWrapper[GroupTable.IncreaseToolbox(4477)] = 38;
			childWrapper[GroupTable.IncreaseToolbox(4480)] = 39;
			// Small arguments such as 166 sit among four-digit ones. Only the string
			// IncreaseToolbox produces matters as a key, not the magnitude of the argument.
			childWrapper[GroupTable.IncreaseToolbox(166)] = 40;
			childWrapper[GroupTable.IncreaseToolbox(4483)] = 41;
			childWrapper[GroupTable.IncreaseToolbox(4486)] = 42;
			childWrapper[GroupTable.IncreaseToolbox(4489)] = 43;
			childWrapper[GroupTable.IncreaseToolbox(4492)] = 44;
			childWrapper[GroupTable.IncreaseToolbox(4495)] = 45;
			childWrapper[GroupTable.IncreaseToolbox(4498)] = 46;
			childWrapper[GroupTable.IncreaseToolbox(4501)] = 47;
			childWrapper[GroupTable.IncreaseToolbox(4504)] = 48;
			childWrapper[GroupTable.IncreaseToolbox(4507)] = 49;
			childWrapper[GroupTable.IncreaseToolbox(4510)] = 50;
			childWrapper[GroupTable.IncreaseToolbox(4513)] = 51;
			childWrapper[GroupTable.IncreaseToolbox(4516)] = 52;
			childWrapper[GroupTable.IncreaseToolbox(4519)] = 53;
			// Another small argument. Index 54 is still tied purely to this line's position in the
			// sequence.
			childWrapper[GroupTable.IncreaseToolbox(163)] = 54;
			childWrapper[GroupTable.IncreaseToolbox(4522)] = 55;
			childWrapper[GroupTable.IncreaseToolbox(4525)] = 56;
			childWrapper[GroupTable.IncreaseToolbox(4528)] = 57;
			childWrapper[GroupTable.IncreaseToolbox(4531)] = 58;
			childWrapper[GroupTable.IncreaseToolbox(4534)] = 59;
			childWrapper[GroupTable.IncreaseToolbox(4557)] = 60;
			childWrapper[GroupTable.IncreaseToolbox(4576)] = 61;
			childWrapper[GroupTable.IncreaseToolbox(4601)] = 62;
			childWrapper[GroupTable.IncreaseToolbox(4624)] = 63;
			// From about this point the arguments again step by a constant 3 for a long run. The
			// indices still advance by exactly one per line, whatever the argument spacing.
			childWrapper[GroupTable.IncreaseToolbox(5348)] = 64;
			childWrapper[GroupTable.IncreaseToolbox(4664)] = 65;
			childWrapper[GroupTable.IncreaseToolbox(4667)] = 66;
			childWrapper[GroupTable.IncreaseToolbox(4670)] = 67;
			childWrapper[GroupTable.IncreaseToolbox(4673)] = 68;
			childWrapper[GroupTable.IncreaseToolbox(4676)] = 69;
			childWrapper[GroupTable.IncreaseToolbox(4679)] = 70;
			childWrapper[GroupTable.IncreaseToolbox(4682)] = 71;
			childWrapper[GroupTable.IncreaseToolbox(4685)] = 72;
			childWrapper[GroupTable.IncreaseToolbox(4688)] = 73;
			childWrapper[GroupTable.IncreaseToolbox(4691)] = 74;
			childWrapper[GroupTable.IncreaseToolbox(4694)] = 75;
			childWrapper[GroupTable.IncreaseToolbox(4697)] = 76;
			childWrapper[GroupTable.IncreaseToolbox(4700)] = 77;
			childWrapper[GroupTable.IncreaseToolbox(4703)] = 78;
			childWrapper[GroupTable.IncreaseToolbox(4706)] = 79;
			childWrapper[GroupTable.IncreaseToolbox(4709)] = 80;
			childWrapper[GroupTable.IncreaseToolbox(4712)] = 81;
			childWrapper[GroupTable.IncreaseToolbox(4715)] = 82;
			childWrapper[GroupTable.IncreaseToolbox(4718)] = 83;
			childWrapper[GroupTable.IncreaseToolbox(4721)] = 84;
			childWrapper[GroupTable.IncreaseToolbox(4724)] = 85;
			childWrapper[GroupTable.IncreaseToolbox(4727)] = 86;
			childWrapper[GroupTable.IncreaseToolbox(4730)] = 87;
			childWrapper[GroupTable.IncreaseToolbox(4733)] = 88;
			childWrapper[GroupTable.IncreaseToolbox(4736)] = 89;
			childWrapper[GroupTable.IncreaseToolbox(4739)] = 90;
			childWrapper[GroupTable.IncreaseToolbox(4742)] = 91;
			childWrapper[GroupTable.IncreaseToolbox(4761)] = 92;
			childWrapper[GroupTable.IncreaseToolbox(4768)] = 93;
			childWrapper[GroupTable.IncreaseToolbox(4789)] = 94;
			// The argument 5160 first appears here, with index 95. It recurs with indices 97, 109,
			// 111, 112, 117 and 125. Under repeatable output only the last of these survives, so
			// that key maps to 125.
			childWrapper[GroupTable.IncreaseToolbox(5160)] = 95;
			// 11149 is the largest argument in the list. It is handled exactly like the rest, with
			// no special case.
			childWrapper[GroupTable.IncreaseToolbox(11149)] = 96;
			// This second use of 5160 overwrites index 95 with 97 when the strings match. The
			// map's entry count is therefore smaller than 223 whenever keys collide.
			childWrapper[GroupTable.IncreaseToolbox(5160)] = 97;
			childWrapper[GroupTable.IncreaseToolbox(5173)] = 98;
			childWrapper[GroupTable.IncreaseToolbox(4881)] = 99;
			childWrapper[GroupTable.IncreaseToolbox(5202)] = 100;
			childWrapper[GroupTable.IncreaseToolbox(5283)] = 101;
			childWrapper[GroupTable.IncreaseToolbox(5080)] = 102;
			childWrapper[GroupTable.IncreaseToolbox(5093)] = 103;
			childWrapper[GroupTable.IncreaseToolbox(5370)] = 104;
			childWrapper[GroupTable.IncreaseToolbox(5300)] = 105;
			childWrapper[GroupTable.IncreaseToolbox(6394)] = 106;
			childWrapper[GroupTable.IncreaseToolbox(5001)] = 107;
			childWrapper[GroupTable.IncreaseToolbox(5602)] = 108;
			childWrapper[GroupTable.IncreaseToolbox(5160)] = 109;
			childWrapper[GroupTable.IncreaseToolbox(6507)] = 110;
			childWrapper[GroupTable.IncreaseToolbox(5160)] = 111;
			// The two further uses of 5160, on this line and the next, keep replacing that key's
			// value. The value only settles later in the list, at 125.
			childWrapper[GroupTable.IncreaseToolbox(5160)] = 112;
			childWrapper[GroupTable.IncreaseToolbox(4645)] = 113;
			childWrapper[GroupTable.IncreaseToolbox(4150)] = 114;
			childWrapper[GroupTable.IncreaseToolbox(4949)] = 115;
			childWrapper[GroupTable.IncreaseToolbox(5227)] = 116;
			childWrapper[GroupTable.IncreaseToolbox(5160)] = 117;
			childWrapper[GroupTable.IncreaseToolbox(5067)] = 118;
			childWrapper[GroupTable.IncreaseToolbox(5535)] = 119;
			childWrapper[GroupTable.IncreaseToolbox(5391)] = 120;
			childWrapper[GroupTable.IncreaseToolbox(5755)] = 121;
			childWrapper[GroupTable.IncreaseToolbox(6859)] = 122;
			childWrapper[GroupTable.IncreaseToolbox(5028)] = 123;
			childWrapper[GroupTable.IncreaseToolbox(5680)] = 124;
			// This is the last assignment for the 5160 key, so 125 is the value any reader of
			// childWrapper gets for it. Removing this line would make that key resolve to 117
			// instead.
			childWrapper[GroupTable.IncreaseToolbox(5160)] = 125;
			childWrapper[GroupTable.IncreaseToolbox(6972)] = 126;
			childWrapper[GroupTable.IncreaseToolbox(6488)] = 127;
			childWrapper[GroupTable.IncreaseToolbox(4810)] = 128;
			childWrapper[GroupTable.IncreaseToolbox(4831)] = 129;
			childWrapper[GroupTable.IncreaseToolbox(4840)] = 130;
			childWrapper[GroupTable.IncreaseToolbox(4909)] = 131;
			childWrapper[GroupTable.IncreaseToolbox(4874)] = 132;
			childWrapper[GroupTable.IncreaseToolbox(5860)] = 133;
			childWrapper[GroupTable.IncreaseToolbox(4894)] = 134;
			childWrapper[GroupTable.IncreaseToolbox(5445)] = 135;
			childWrapper[GroupTable.IncreaseToolbox(6036)] = 136;
			childWrapper[GroupTable.IncreaseToolbox(5553)] = 137;
			childWrapper[GroupTable.IncreaseToolbox(4974)] = 138;
			childWrapper[GroupTable.IncreaseToolbox(5729)] = 139;
			// Second use of 4248; this assignment replaces index 13 with 140. Any code relying on
			// that key yielding 13 would find 140 instead.
			childWrapper[GroupTable.IncreaseToolbox(4248)] = 140;
			childWrapper[GroupTable.IncreaseToolbox(5953)] = 141;
			childWrapper[GroupTable.IncreaseToolbox(5402)] = 142;
			childWrapper[GroupTable.IncreaseToolbox(5879)] = 143;
			childWrapper[GroupTable.IncreaseToolbox(5796)] = 144;
			childWrapper[GroupTable.IncreaseToolbox(5930)] = 145;
			childWrapper[GroupTable.IncreaseToolbox(6009)] = 146;
			childWrapper[GroupTable.IncreaseToolbox(5359)] = 147;
			childWrapper[GroupTable.IncreaseToolbox(5750)] = 148;
			childWrapper[GroupTable.IncreaseToolbox(5141)] = 149;
			childWrapper[GroupTable.IncreaseToolbox(5112)] = 150;
			childWrapper[GroupTable.IncreaseToolbox(5471)] = 151;
			childWrapper[GroupTable.IncreaseToolbox(5706)] = 152;
			childWrapper[GroupTable.IncreaseToolbox(5607)] = 153;
			childWrapper[GroupTable.IncreaseToolbox(5254)] = 154;
			childWrapper[GroupTable.IncreaseToolbox(5826)] = 155;
			childWrapper[GroupTable.IncreaseToolbox(5781)] = 156;
			childWrapper[GroupTable.IncreaseToolbox(5903)] = 157;
			childWrapper[GroupTable.IncreaseToolbox(5323)] = 158;
			// The indices continue to rise by one per line even though the arguments jump back and
			// forth. No sorting or deduplication happens anywhere in the method.
			childWrapper[GroupTable.IncreaseToolbox(6110)] = 159;
			childWrapper[GroupTable.IncreaseToolbox(6055)] = 160;
			childWrapper[GroupTable.IncreaseToolbox(6068)] = 161;
			childWrapper[GroupTable.IncreaseToolbox(6134)] = 162;
			childWrapper[GroupTable.IncreaseToolbox(6091)] = 163;
			childWrapper[GroupTable.IncreaseToolbox(6123)] = 164;
			childWrapper[GroupTable.IncreaseToolbox(5548)] = 165;
			childWrapper[GroupTable.IncreaseToolbox(6147)] = 166;
			childWrapper[GroupTable.IncreaseToolbox(6219)] = 167;
			childWrapper[GroupTable.IncreaseToolbox(6164)] = 168;
			childWrapper[GroupTable.IncreaseToolbox(6177)] = 169;
			childWrapper[GroupTable.IncreaseToolbox(6200)] = 170;
			childWrapper[GroupTable.IncreaseToolbox(6287)] = 171;
			childWrapper[GroupTable.IncreaseToolbox(6232)] = 172;
			childWrapper[GroupTable.IncreaseToolbox(6245)] = 173;
			childWrapper[GroupTable.IncreaseToolbox(6268)] = 174;
			childWrapper[GroupTable.IncreaseToolbox(5774)] = 175;
			childWrapper[GroupTable.IncreaseToolbox(6300)] = 176;
			childWrapper[GroupTable.IncreaseToolbox(6368)] = 177;
			childWrapper[GroupTable.IncreaseToolbox(6313)] = 178;
			childWrapper[GroupTable.IncreaseToolbox(6326)] = 179;
			childWrapper[GroupTable.IncreaseToolbox(6381)] = 180;
			childWrapper[GroupTable.IncreaseToolbox(6349)] = 181;
			childWrapper[GroupTable.IncreaseToolbox(5992)] = 182;
			childWrapper[GroupTable.IncreaseToolbox(5589)] = 183;
			childWrapper[GroupTable.IncreaseToolbox(6462)] = 184;
			childWrapper[GroupTable.IncreaseToolbox(6407)] = 185;
			childWrapper[GroupTable.IncreaseToolbox(6420)] = 186;
			childWrapper[GroupTable.IncreaseToolbox(6443)] = 187;
			childWrapper[GroupTable.IncreaseToolbox(6475)] = 188;
			childWrapper[GroupTable.IncreaseToolbox(5815)] = 189;
			childWrapper[GroupTable.IncreaseToolbox(5685)] = 190;
			childWrapper[GroupTable.IncreaseToolbox(6575)] = 191;
			childWrapper[GroupTable.IncreaseToolbox(6520)] = 192;
			childWrapper[GroupTable.IncreaseToolbox(6533)] = 193;
			childWrapper[GroupTable.IncreaseToolbox(6599)] = 194;
			childWrapper[GroupTable.IncreaseToolbox(6556)] = 195;
			childWrapper[GroupTable.IncreaseToolbox(6588)] = 196;
			childWrapper[GroupTable.IncreaseToolbox(5632)] = 197;
			childWrapper[GroupTable.IncreaseToolbox(6612)] = 198;
			childWrapper[GroupTable.IncreaseToolbox(6684)] = 199;
			childWrapper[GroupTable.IncreaseToolbox(6629)] = 200;
			childWrapper[GroupTable.IncreaseToolbox(6642)] = 201;
			childWrapper[GroupTable.IncreaseToolbox(6665)] = 202;
			childWrapper[GroupTable.IncreaseToolbox(6752)] = 203;
			childWrapper[GroupTable.IncreaseToolbox(6697)] = 204;
			childWrapper[GroupTable.IncreaseToolbox(6710)] = 205;
			childWrapper[GroupTable.IncreaseToolbox(6733)] = 206;
			childWrapper[GroupTable.IncreaseToolbox(5985)] = 207;
			childWrapper[GroupTable.IncreaseToolbox(6765)] = 208;
			childWrapper[GroupTable.IncreaseToolbox(6833)] = 209;
			childWrapper[GroupTable.IncreaseToolbox(6778)] = 210;
			childWrapper[GroupTable.IncreaseToolbox(6791)] = 211;
			childWrapper[GroupTable.IncreaseToolbox(6846)] = 212;
			childWrapper[GroupTable.IncreaseToolbox(6814)] = 213;
			childWrapper[GroupTable.IncreaseToolbox(5847)] = 214;
			childWrapper[GroupTable.IncreaseToolbox(5667)] = 215;
			childWrapper[GroupTable.IncreaseToolbox(6927)] = 216;
			childWrapper[GroupTable.IncreaseToolbox(6872)] = 217;
			childWrapper[GroupTable.IncreaseToolbox(6885)] = 218;
			childWrapper[GroupTable.IncreaseToolbox(6908)] = 219;
			childWrapper[GroupTable.IncreaseToolbox(6940)] = 220;
			childWrapper[GroupTable.IncreaseToolbox(5892)] = 221;
			// Final entry, with the highest index, 222. No index 223 or above is ever stored. If
			// IncreaseToolbox returns distinct strings for distinct arguments, each value from 0
			// to 222 is present in the map except the ones lost to overwrites: 95, 97, 109, 111,
			// 112 and 117 for the 5160 key, and 13 for the 4248 key.
			childWrapper[GroupTable.IncreaseToolbox(6953)] = 222;
		}
    }
}
