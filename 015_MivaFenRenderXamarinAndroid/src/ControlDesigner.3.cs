/*
 * Builds a fresh lookup from strings to the consecutive integers 0 through 222 and stores it in
 * the static rootUri. Each key is the string that GroupTable.IncreaseToolbox returns for an
 * integer argument, and each value is simply that assignment's position in the sequence. The
 * arguments run in no particular order, but the values rise by one on every line. Keys are
 * assigned in order with the indexer, so when an argument is used more than once, the value from
 * its last assignment is the one that remains. The whole table is rebuilt on each call.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ControlDesigner : BitmapHelper
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is replacing rootUri. The new
		/// dictionary is published before any entry is added, so code that reads rootUri while this
		/// method runs can see a partly filled table. If IncreaseToolbox returns null for any
		/// argument, the Dictionary indexer throws ArgumentNullException. In that case rootUri
		/// keeps the entries added so far and none after them.
		/// </summary>
		private static void CloneStub()
		{
			// A Dictionary<string, int> built without a comparer uses the default string equality,
			// which is ordinal and case-sensitive. So keys that differ only in letter case count
			// as separate entries.
			rootUri = new System.Collections.Generic.Dictionary<string, int>();
			// The indexer setter adds a missing key or overwrites an existing one, and it never
			// throws on a repeat the way Add does. That is what lets the repeated arguments
			// further down replace earlier values instead of failing.
			rootUri[GroupTable.IncreaseToolbox(4041)] = 0;
			rootUri[GroupTable.IncreaseToolbox(4052)] = 1;
			rootUri[GroupTable.IncreaseToolbox(4065)] = 2;
			rootUri[GroupTable.IncreaseToolbox(4082)] = 3;
			rootUri[GroupTable.IncreaseToolbox(4103)] = 4;
			rootUri[GroupTable.IncreaseToolbox(4116)] = 5;
			rootUri[GroupTable.IncreaseToolbox(4131)] = 6;
			rootUri[GroupTable.IncreaseToolbox(4926)] = 7;
			rootUri[GroupTable.IncreaseToolbox(4171)] = 8;
			rootUri[GroupTable.IncreaseToolbox(4190)] = 9;
			rootUri[GroupTable.IncreaseToolbox(4211)] = 10;
			rootUri[GroupTable.IncreaseToolbox(4228)] = 11;
			rootUri[GroupTable.IncreaseToolbox(4237)] = 12;
			// Argument 4248 is passed again later with value 140. If both calls give the same
			// string, that later assignment replaces this one, so a lookup returns 140 and the
			// value 13 is held by no key.
			rootUri[GroupTable.IncreaseToolbox(4248)] = 13;
			rootUri[GroupTable.IncreaseToolbox(4261)] = 14;
			rootUri[GroupTable.IncreaseToolbox(4274)] = 15;
			rootUri[GroupTable.IncreaseToolbox(4285)] = 16;
			rootUri[GroupTable.IncreaseToolbox(4294)] = 17;
			rootUri[GroupTable.IncreaseToolbox(4301)] = 18;
			rootUri[GroupTable.IncreaseToolbox(4308)] = 19;
			rootUri[GroupTable.IncreaseToolbox(4319)] = 20;
			rootUri[GroupTable.IncreaseToolbox(4328)] = 21;
			rootUri[GroupTable.IncreaseToolbox(4337)] = 22;
			rootUri[GroupTable.IncreaseToolbox(4344)] = 23;
			rootUri[GroupTable.IncreaseToolbox(4355)] = 24;
			rootUri[GroupTable.IncreaseToolbox(4366)] = 25;
			rootUri[GroupTable.IncreaseToolbox(4375)] = 26;
			rootUri[GroupTable.IncreaseToolbox(4386)] = 27;
			rootUri[GroupTable.IncreaseToolbox(4405)] = 28;
			rootUri[GroupTable.IncreaseToolbox(4414)] = 29;
			rootUri[GroupTable.IncreaseToolbox(4425)] = 30;
			rootUri[GroupTable.IncreaseToolbox(4440)] = 31;
			rootUri[GroupTable.IncreaseToolbox(4457)] = 32;
			rootUri[GroupTable.IncreaseToolbox(4462)] = 33;
			rootUri[GroupTable.IncreaseToolbox(4465)] = 34;
			rootUri[GroupTable.IncreaseToolbox(4468)] = 35;
			rootUri[GroupTable.IncreaseToolbox(4471)] = 36;
			rootUri[GroupTable.IncreaseToolbox(4474)] = 37;
			rootUri[GroupTable.IncreaseToolbox(4477)] = 38;
			rootUri[GroupTable.IncreaseToolbox(4480)] = 39;
			// The argument jumps from 4480 down to 166 and then back to 4483, but the value still
			// just counts on, from 39 to 40 to 41. Values come from position in the sequence, not
			// from the size of the argument.
			rootUri[GroupTable.IncreaseToolbox(166)] = 40;
			rootUri[GroupTable.IncreaseToolbox(4483)] = 41;
			rootUri[GroupTable.IncreaseToolbox(4486)] = 42;
			rootUri[GroupTable.IncreaseToolbox(4489)] = 43;
			rootUri[GroupTable.IncreaseToolbox(4492)] = 44;
			rootUri[GroupTable.IncreaseToolbox(4495)] = 45;
			rootUri[GroupTable.IncreaseToolbox(4498)] = 46;
			rootUri[GroupTable.IncreaseToolbox(4501)] = 47;
			rootUri[GroupTable.IncreaseToolbox(4504)] = 48;
			rootUri[GroupTable.IncreaseToolbox(4507)] = 49;
			rootUri[GroupTable.IncreaseToolbox(4510)] = 50;
			rootUri[GroupTable.IncreaseToolbox(4513)] = 51;
			rootUri[GroupTable.IncreaseToolbox(4516)] = 52;
			rootUri[GroupTable.IncreaseToolbox(4519)] = 53;
			// A second small, out-of-sequence argument, 163, breaks the step-of-three run. Its
			// value is still the next one in the count, 54.
			rootUri[GroupTable.IncreaseToolbox(163)] = 54;
			rootUri[GroupTable.IncreaseToolbox(4522)] = 55;
			rootUri[GroupTable.IncreaseToolbox(4525)] = 56;
			rootUri[GroupTable.IncreaseToolbox(4528)] = 57;
			rootUri[GroupTable.IncreaseToolbox(4531)] = 58;
			rootUri[GroupTable.IncreaseToolbox(4534)] = 59;
			rootUri[GroupTable.IncreaseToolbox(4557)] = 60;
			rootUri[GroupTable.IncreaseToolbox(4576)] = 61;
			rootUri[GroupTable.IncreaseToolbox(4601)] = 62;
			rootUri[GroupTable.IncreaseToolbox(4624)] = 63;
			rootUri[GroupTable.IncreaseToolbox(5348)] = 64;
			rootUri[GroupTable.IncreaseToolbox(4664)] = 65;
			rootUri[GroupTable.IncreaseToolbox(4667)] = 66;
			rootUri[GroupTable.IncreaseToolbox(4670)] = 67;
			rootUri[GroupTable.IncreaseToolbox(4673)] = 68;
			rootUri[GroupTable.IncreaseToolbox(4676)] = 69;
			rootUri[GroupTable.IncreaseToolbox(4679)] = 70;
			rootUri[GroupTable.IncreaseToolbox(4682)] = 71;
			rootUri[GroupTable.IncreaseToolbox(4685)] = 72;
			rootUri[GroupTable.IncreaseToolbox(4688)] = 73;
			rootUri[GroupTable.IncreaseToolbox(4691)] = 74;
			rootUri[GroupTable.IncreaseToolbox(4694)] = 75;
			rootUri[GroupTable.IncreaseToolbox(4697)] = 76;
			rootUri[GroupTable.IncreaseToolbox(4700)] = 77;
			rootUri[GroupTable.IncreaseToolbox(4703)] = 78;
			rootUri[GroupTable.IncreaseToolbox(4706)] = 79;
			rootUri[GroupTable.IncreaseToolbox(4709)] = 80;
			rootUri[GroupTable.IncreaseToolbox(4712)] = 81;
			rootUri[GroupTable.IncreaseToolbox(4715)] = 82;
			rootUri[GroupTable.IncreaseToolbox(4718)] = 83;
			rootUri[GroupTable.IncreaseToolbox(4721)] = 84;
			rootUri[GroupTable.IncreaseToolbox(4724)] = 85;
			rootUri[GroupTable.IncreaseToolbox(4727)] = 86;
			rootUri[GroupTable.IncreaseToolbox(4730)] = 87;
			rootUri[GroupTable.IncreaseToolbox(4733)] = 88;
			rootUri[GroupTable.IncreaseToolbox(4736)] = 89;
			rootUri[GroupTable.IncreaseToolbox(4739)] = 90;
			rootUri[GroupTable.IncreaseToolbox(4742)] = 91;
			rootUri[GroupTable.IncreaseToolbox(4761)] = 92;
			rootUri[GroupTable.IncreaseToolbox(4768)] = 93;
			rootUri[GroupTable.IncreaseToolbox(4789)] = 94;
			// Argument 5160 is used seven times, with values 95, 97, 109, 111, 112, 117 and 125.
			// Tracing those assignments in order, each one overwrites the last, so the key ends at
			// 125. The other six values are held by no key unless IncreaseToolbox returns
			// different strings for equal arguments.
			rootUri[GroupTable.IncreaseToolbox(5160)] = 95;
			// The argument 11149 is far above its neighbours. Its value, 96, is still positional,
			// and this assignment has no effect on the 5160 entries on either side of it.
			rootUri[GroupTable.IncreaseToolbox(11149)] = 96;
			// This repeat of 5160 replaces 95 with 97, and the key keeps changing as further
			// repeats follow.
			rootUri[GroupTable.IncreaseToolbox(5160)] = 97;
			rootUri[GroupTable.IncreaseToolbox(5173)] = 98;
			rootUri[GroupTable.IncreaseToolbox(4881)] = 99;
			rootUri[GroupTable.IncreaseToolbox(5202)] = 100;
			rootUri[GroupTable.IncreaseToolbox(5283)] = 101;
			rootUri[GroupTable.IncreaseToolbox(5080)] = 102;
			rootUri[GroupTable.IncreaseToolbox(5093)] = 103;
			rootUri[GroupTable.IncreaseToolbox(5370)] = 104;
			rootUri[GroupTable.IncreaseToolbox(5300)] = 105;
			rootUri[GroupTable.IncreaseToolbox(6394)] = 106;
			rootUri[GroupTable.IncreaseToolbox(5001)] = 107;
			rootUri[GroupTable.IncreaseToolbox(5602)] = 108;
			// This repeat of 5160 sets the key to 109. The two repeats that follow set it to 111
			// and then 112.
			rootUri[GroupTable.IncreaseToolbox(5160)] = 109;
			rootUri[GroupTable.IncreaseToolbox(6507)] = 110;
			rootUri[GroupTable.IncreaseToolbox(5160)] = 111;
			rootUri[GroupTable.IncreaseToolbox(5160)] = 112;
			rootUri[GroupTable.IncreaseToolbox(4645)] = 113;
			rootUri[GroupTable.IncreaseToolbox(4150)] = 114;
			rootUri[GroupTable.IncreaseToolbox(4949)] = 115;
			rootUri[GroupTable.IncreaseToolbox(5227)] = 116;
			// This repeat of 5160 sets the key to 117. One more repeat remains before the final
			// value.
			rootUri[GroupTable.IncreaseToolbox(5160)] = 117;
			rootUri[GroupTable.IncreaseToolbox(5067)] = 118;
			rootUri[GroupTable.IncreaseToolbox(5535)] = 119;
			rootUri[GroupTable.IncreaseToolbox(5391)] = 120;
			rootUri[GroupTable.IncreaseToolbox(5755)] = 121;
			rootUri[GroupTable.IncreaseToolbox(6859)] = 122;
			rootUri[GroupTable.IncreaseToolbox(5028)] = 123;
			rootUri[GroupTable.IncreaseToolbox(5680)] = 124;
			// This is the last use of 5160, so the key it produces finally maps to 125.
			rootUri[GroupTable.IncreaseToolbox(5160)] = 125;
			rootUri[GroupTable.IncreaseToolbox(6972)] = 126;
			rootUri[GroupTable.IncreaseToolbox(6488)] = 127;
			rootUri[GroupTable.IncreaseToolbox(4810)] = 128;
			rootUri[GroupTable.IncreaseToolbox(4831)] = 129;
			rootUri[GroupTable.IncreaseToolbox(4840)] = 130;
			rootUri[GroupTable.IncreaseToolbox(4909)] = 131;
			rootUri[GroupTable.IncreaseToolbox(4874)] = 132;
			rootUri[GroupTable.IncreaseToolbox(5860)] = 133;
			rootUri[GroupTable.IncreaseToolbox(4894)] = 134;
			rootUri[GroupTable.IncreaseToolbox(5445)] = 135;
			rootUri[GroupTable.IncreaseToolbox(6036)] = 136;
			rootUri[GroupTable.IncreaseToolbox(5553)] = 137;
			rootUri[GroupTable.IncreaseToolbox(4974)] = 138;
			rootUri[GroupTable.IncreaseToolbox(5729)] = 139;
			// This is the repeat of 4248. Because it comes last, the key from 4248 ends with this
			// value and not 13.
			rootUri[GroupTable.IncreaseToolbox(4248)] = 140;
			rootUri[GroupTable.IncreaseToolbox(5953)] = 141;
			rootUri[GroupTable.IncreaseToolbox(5402)] = 142;
			rootUri[GroupTable.IncreaseToolbox(5879)] = 143;
			rootUri[GroupTable.IncreaseToolbox(5796)] = 144;
			rootUri[GroupTable.IncreaseToolbox(5930)] = 145;
			rootUri[GroupTable.IncreaseToolbox(6009)] = 146;
			rootUri[GroupTable.IncreaseToolbox(5359)] = 147;
			rootUri[GroupTable.IncreaseToolbox(5750)] = 148;
			rootUri[GroupTable.IncreaseToolbox(5141)] = 149;
			rootUri[GroupTable.IncreaseToolbox(5112)] = 150;
			rootUri[GroupTable.IncreaseToolbox(5471)] = 151;
			rootUri[GroupTable.IncreaseToolbox(5706)] = 152;
			rootUri[GroupTable.IncreaseToolbox(5607)] = 153;
			rootUri[GroupTable.IncreaseToolbox(5254)] = 154;
			rootUri[GroupTable.IncreaseToolbox(5826)] = 155;
			rootUri[GroupTable.IncreaseToolbox(5781)] = 156;
			rootUri[GroupTable.IncreaseToolbox(5903)] = 157;
			rootUri[GroupTable.IncreaseToolbox(5323)] = 158;
			// From this point on, the arguments come in small groups that are out of ascending
			// order, for example 6110 followed by 6055 and 6068. The values still rise by one on
			// every line.
			rootUri[GroupTable.IncreaseToolbox(6110)] = 159;
			rootUri[GroupTable.IncreaseToolbox(6055)] = 160;
			rootUri[GroupTable.IncreaseToolbox(6068)] = 161;
			rootUri[GroupTable.IncreaseToolbox(6134)] = 162;
			rootUri[GroupTable.IncreaseToolbox(6091)] = 163;
			rootUri[GroupTable.IncreaseToolbox(6123)] = 164;
			rootUri[GroupTable.IncreaseToolbox(5548)] = 165;
			rootUri[GroupTable.IncreaseToolbox(6147)] = 166;
			rootUri[GroupTable.IncreaseToolbox(6219)] = 167;
			rootUri[GroupTable.IncreaseToolbox(6164)] = 168;
			rootUri[GroupTable.IncreaseToolbox(6177)] = 169;
			rootUri[GroupTable.IncreaseToolbox(6200)] = 170;
			rootUri[GroupTable.IncreaseToolbox(6287)] = 171;
			rootUri[GroupTable.IncreaseToolbox(6232)] = 172;
			rootUri[GroupTable.IncreaseToolbox(6245)] = 173;
			rootUri[GroupTable.IncreaseToolbox(6268)] = 174;
			rootUri[GroupTable.IncreaseToolbox(5774)] = 175;
			rootUri[GroupTable.IncreaseToolbox(6300)] = 176;
			rootUri[GroupTable.IncreaseToolbox(6368)] = 177;
			rootUri[GroupTable.IncreaseToolbox(6313)] = 178;
			rootUri[GroupTable.IncreaseToolbox(6326)] = 179;
			rootUri[GroupTable.IncreaseToolbox(6381)] = 180;
			rootUri[GroupTable.IncreaseToolbox(6349)] = 181;
			rootUri[GroupTable.IncreaseToolbox(5992)] = 182;
			rootUri[GroupTable.IncreaseToolbox(5589)] = 183;
			rootUri[GroupTable.IncreaseToolbox(6462)] = 184;
			rootUri[GroupTable.IncreaseToolbox(6407)] = 185;
			rootUri[GroupTable.IncreaseToolbox(6420)] = 186;
			rootUri[GroupTable.IncreaseToolbox(6443)] = 187;
			rootUri[GroupTable.IncreaseToolbox(6475)] = 188;
			rootUri[GroupTable.IncreaseToolbox(5815)] = 189;
			rootUri[GroupTable.IncreaseToolbox(5685)] = 190;
			rootUri[GroupTable.IncreaseToolbox(6575)] = 191;
			rootUri[GroupTable.IncreaseToolbox(6520)] = 192;
			rootUri[GroupTable.IncreaseToolbox(6533)] = 193;
			rootUri[GroupTable.IncreaseToolbox(6599)] = 194;
			rootUri[GroupTable.IncreaseToolbox(6556)] = 195;
			rootUri[GroupTable.IncreaseToolbox(6588)] = 196;
			rootUri[GroupTable.IncreaseToolbox(5632)] = 197;
			rootUri[GroupTable.IncreaseToolbox(6612)] = 198;
			rootUri[GroupTable.IncreaseToolbox(6684)] = 199;
			rootUri[GroupTable.IncreaseToolbox(6629)] = 200;
			rootUri[GroupTable.IncreaseToolbox(6642)] = 201;
			rootUri[GroupTable.IncreaseToolbox(6665)] = 202;
			rootUri[GroupTable.IncreaseToolbox(6752)] = 203;
			rootUri[GroupTable.IncreaseToolbox(6697)] = 204;
			rootUri[GroupTable.IncreaseToolbox(6710)] = 205;
			rootUri[GroupTable.IncreaseToolbox(6733)] = 206;
			rootUri[GroupTable.IncreaseToolbox(5985)] = 207;
			rootUri[GroupTable.IncreaseToolbox(6765)] = 208;
			rootUri[GroupTable.IncreaseToolbox(6833)] = 209;
			rootUri[GroupTable.IncreaseToolbox(6778)] = 210;
			rootUri[GroupTable.IncreaseToolbox(6791)] = 211;
			rootUri[GroupTable.IncreaseToolbox(6846)] = 212;
			rootUri[GroupTable.IncreaseToolbox(6814)] = 213;
			rootUri[GroupTable.IncreaseToolbox(5847)] = 214;
			rootUri[GroupTable.IncreaseToolbox(5667)] = 215;
			rootUri[GroupTable.IncreaseToolbox(6927)] = 216;
			rootUri[GroupTable.IncreaseToolbox(6872)] = 217;
			rootUri[GroupTable.IncreaseToolbox(6885)] = 218;
			rootUri[GroupTable.IncreaseToolbox(6908)] = 219;
			rootUri[GroupTable.IncreaseToolbox(6940)] = 220;
			rootUri[GroupTable.IncreaseToolbox(5892)] = 221;
			// This is the final assignment, giving value 222, so the sequence makes 223
			// assignments in total. Among the arguments there are 216 distinct ones, because 5160
			// is used seven times and 4248 twice. When equal arguments yield equal strings, the
			// finished table therefore holds at most 216 entries, and fewer if different arguments
			// happen to yield the same string.
			rootUri[GroupTable.IncreaseToolbox(6953)] = 222;
		}
	}
}
