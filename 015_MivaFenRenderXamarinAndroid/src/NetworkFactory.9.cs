/*
 * Builds a lookup table from strings to consecutive integer indices and stores it in the static
 * field previousUrl, replacing whatever dictionary the field held before. Each key is produced at
 * run time by passing a fixed integer argument to OutlineStack.UpdateCondition, and each value is
 * the position of that assignment in the sequence, counting from 0 to 222. Keys are written with
 * the dictionary indexer rather than Add, so a key that turns up again overwrites its earlier
 * index instead of throwing. This makes the order of the assignments part of the result. Code that
 * reads previousUrl after this method returns sees only the final, overwritten values.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class NetworkFactory : ControlSettings
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effects are the new dictionary left in
		/// previousUrl and whatever work UpdateCondition does on each of its 223 calls. Calling it
		/// a second time builds a fresh table from scratch rather than adding to the old one. Any
		/// reference already taken to the old dictionary keeps pointing at the old object, not the
		/// new one.
		/// </summary>
		private static void RegisterStore()
		{
			// The field is assigned before any entry is added, so code that reads previousUrl
			// while this method is still running, or after it stops on an exception, sees a partly
			// filled table. The dictionary is created without a comparer, so string keys match by
			// the default ordinal, case-sensitive equality.
			previousUrl = new Dictionary<string, int>();
			// Each line calls UpdateCondition with a fixed argument and maps the returned string
			// to the next index. If a call returned null, the indexer would throw
			// ArgumentNullException, and every later entry would stay unset.
			previousUrl[OutlineStack.UpdateCondition(30922)] = 0;
			previousUrl[OutlineStack.UpdateCondition(30933)] = 1;
			previousUrl[OutlineStack.UpdateCondition(30946)] = 2;
			previousUrl[OutlineStack.UpdateCondition(30963)] = 3;
			previousUrl[OutlineStack.UpdateCondition(30984)] = 4;
			previousUrl[OutlineStack.UpdateCondition(30997)] = 5;
			previousUrl[OutlineStack.UpdateCondition(31012)] = 6;
			previousUrl[OutlineStack.UpdateCondition(31807)] = 7;
			previousUrl[OutlineStack.UpdateCondition(31052)] = 8;
			previousUrl[OutlineStack.UpdateCondition(31071)] = 9;
			previousUrl[OutlineStack.UpdateCondition(31092)] = 10;
			previousUrl[OutlineStack.UpdateCondition(31109)] = 11;
			previousUrl[OutlineStack.UpdateCondition(31118)] = 12;
			// The argument 31129 is used again at index 140. If UpdateCondition returns the same
			// string for the same argument, that later write replaces 13, so the key ends up
			// mapped to 140 and no key is left holding 13.
			previousUrl[OutlineStack.UpdateCondition(31129)] = 13;
			previousUrl[OutlineStack.UpdateCondition(31142)] = 14;
			previousUrl[OutlineStack.UpdateCondition(31155)] = 15;
			previousUrl[OutlineStack.UpdateCondition(31166)] = 16;
			previousUrl[OutlineStack.UpdateCondition(31175)] = 17;
			previousUrl[OutlineStack.UpdateCondition(31182)] = 18;
			previousUrl[OutlineStack.UpdateCondition(31189)] = 19;
			previousUrl[OutlineStack.UpdateCondition(31200)] = 20;
			previousUrl[OutlineStack.UpdateCondition(31209)] = 21;
			previousUrl[OutlineStack.UpdateCondition(31218)] = 22;
			previousUrl[OutlineStack.UpdateCondition(31225)] = 23;
			previousUrl[OutlineStack.UpdateCondition(31236)] = 24;
			previousUrl[OutlineStack.UpdateCondition(31247)] = 25;
			previousUrl[OutlineStack.UpdateCondition(31256)] = 26;
			previousUrl[OutlineStack.UpdateCondition(31267)] = 27;
			previousUrl[OutlineStack.UpdateCondition(31286)] = 28;
			previousUrl[OutlineStack.UpdateCondition(31295)] = 29;
			previousUrl[OutlineStack.UpdateCondition(31306)] = 30;
			previousUrl[OutlineStack.UpdateCondition(31321)] = 31;
			previousUrl[OutlineStack.UpdateCondition(31338)] = 32;
			previousUrl[OutlineStack.UpdateCondition(31343)] = 33;
			previousUrl[OutlineStack.UpdateCondition(31346)] = 34;
			previousUrl[OutlineStack.UpdateCondition(31349)] = 35;
			previousUrl[OutlineStack.UpdateCondition(31352)] = 36;
			previousUrl[OutlineStack.UpdateCondition(31355)] = 37;
			previousUrl[OutlineStack.UpdateCondition(31358)] = 38;
			previousUrl[OutlineStack.UpdateCondition(31361)] = 39;
			// Small arguments such as 166 here and 163 at index 54 sit among much larger ones. The
			// value still follows the line's position, not its argument, so this key gets 40.
			previousUrl[OutlineStack.UpdateCondition(166)] = 40;
			previousUrl[OutlineStack.UpdateCondition(31364)] = 41;
			previousUrl[OutlineStack.UpdateCondition(31367)] = 42;
			previousUrl[OutlineStack.UpdateCondition(31370)] = 43;
			previousUrl[OutlineStack.UpdateCondition(31373)] = 44;
			previousUrl[OutlineStack.UpdateCondition(31376)] = 45;
			previousUrl[OutlineStack.UpdateCondition(31379)] = 46;
			previousUrl[OutlineStack.UpdateCondition(31382)] = 47;
			previousUrl[OutlineStack.UpdateCondition(31385)] = 48;
			previousUrl[OutlineStack.UpdateCondition(31388)] = 49;
			previousUrl[OutlineStack.UpdateCondition(31391)] = 50;
			previousUrl[OutlineStack.UpdateCondition(31394)] = 51;
			previousUrl[OutlineStack.UpdateCondition(31397)] = 52;
			previousUrl[OutlineStack.UpdateCondition(31400)] = 53;
			previousUrl[OutlineStack.UpdateCondition(163)] = 54;
			previousUrl[OutlineStack.UpdateCondition(31403)] = 55;
			previousUrl[OutlineStack.UpdateCondition(31406)] = 56;
			previousUrl[OutlineStack.UpdateCondition(31409)] = 57;
			previousUrl[OutlineStack.UpdateCondition(31412)] = 58;
			previousUrl[OutlineStack.UpdateCondition(31415)] = 59;
			previousUrl[OutlineStack.UpdateCondition(31438)] = 60;
			previousUrl[OutlineStack.UpdateCondition(31457)] = 61;
			previousUrl[OutlineStack.UpdateCondition(31482)] = 62;
			previousUrl[OutlineStack.UpdateCondition(31505)] = 63;
			previousUrl[OutlineStack.UpdateCondition(32229)] = 64;
			previousUrl[OutlineStack.UpdateCondition(31545)] = 65;
			previousUrl[OutlineStack.UpdateCondition(31548)] = 66;
			previousUrl[OutlineStack.UpdateCondition(31551)] = 67;
			previousUrl[OutlineStack.UpdateCondition(31554)] = 68;
			previousUrl[OutlineStack.UpdateCondition(31557)] = 69;
			previousUrl[OutlineStack.UpdateCondition(31560)] = 70;
			previousUrl[OutlineStack.UpdateCondition(31563)] = 71;
			previousUrl[OutlineStack.UpdateCondition(31566)] = 72;
			previousUrl[OutlineStack.UpdateCondition(31569)] = 73;
			previousUrl[OutlineStack.UpdateCondition(31572)] = 74;
			previousUrl[OutlineStack.UpdateCondition(31575)] = 75;
			previousUrl[OutlineStack.UpdateCondition(31578)] = 76;
			previousUrl[OutlineStack.UpdateCondition(31581)] = 77;
			previousUrl[OutlineStack.UpdateCondition(31584)] = 78;
			previousUrl[OutlineStack.UpdateCondition(31587)] = 79;
			previousUrl[OutlineStack.UpdateCondition(31590)] = 80;
			previousUrl[OutlineStack.UpdateCondition(31593)] = 81;
			previousUrl[OutlineStack.UpdateCondition(31596)] = 82;
			previousUrl[OutlineStack.UpdateCondition(31599)] = 83;
			previousUrl[OutlineStack.UpdateCondition(31602)] = 84;
			previousUrl[OutlineStack.UpdateCondition(31605)] = 85;
			previousUrl[OutlineStack.UpdateCondition(31608)] = 86;
			previousUrl[OutlineStack.UpdateCondition(31611)] = 87;
			previousUrl[OutlineStack.UpdateCondition(31614)] = 88;
			previousUrl[OutlineStack.UpdateCondition(31617)] = 89;
			previousUrl[OutlineStack.UpdateCondition(31620)] = 90;
			previousUrl[OutlineStack.UpdateCondition(31623)] = 91;
			previousUrl[OutlineStack.UpdateCondition(31642)] = 92;
			previousUrl[OutlineStack.UpdateCondition(31649)] = 93;
			previousUrl[OutlineStack.UpdateCondition(31670)] = 94;
			// The argument 32041 is used seven times, at indices 95, 97, 109, 111, 112, 117 and
			// 125. Each assignment overwrites the previous value for an equal key, so a
			// deterministic UpdateCondition leaves that key at 125, the last one written. Indices
			// 95, 97, 109, 111, 112 and 117 are then never returned by a lookup.
			previousUrl[OutlineStack.UpdateCondition(32041)] = 95;
			// Last-write-wins applies to any two equal strings, not only those built from the same
			// argument. If two different arguments produced the same string, the later index would
			// be kept and the earlier one would be lost.
			previousUrl[OutlineStack.UpdateCondition(38015)] = 96;
			previousUrl[OutlineStack.UpdateCondition(32041)] = 97;
			previousUrl[OutlineStack.UpdateCondition(32054)] = 98;
			// From about here on, the arguments no longer rise with the index, so the sequence
			// cannot be rebuilt by sorting the arguments. Moving a line to another position
			// changes the index its key receives and may change which of two equal keys wins.
			previousUrl[OutlineStack.UpdateCondition(31762)] = 99;
			previousUrl[OutlineStack.UpdateCondition(32083)] = 100;
			previousUrl[OutlineStack.UpdateCondition(32164)] = 101;
			previousUrl[OutlineStack.UpdateCondition(31961)] = 102;
			previousUrl[OutlineStack.UpdateCondition(31974)] = 103;
			previousUrl[OutlineStack.UpdateCondition(32251)] = 104;
			previousUrl[OutlineStack.UpdateCondition(32181)] = 105;
			previousUrl[OutlineStack.UpdateCondition(33275)] = 106;
			previousUrl[OutlineStack.UpdateCondition(31882)] = 107;
			previousUrl[OutlineStack.UpdateCondition(32483)] = 108;
			previousUrl[OutlineStack.UpdateCondition(32041)] = 109;
			previousUrl[OutlineStack.UpdateCondition(33388)] = 110;
			previousUrl[OutlineStack.UpdateCondition(32041)] = 111;
			previousUrl[OutlineStack.UpdateCondition(32041)] = 112;
			previousUrl[OutlineStack.UpdateCondition(31526)] = 113;
			previousUrl[OutlineStack.UpdateCondition(31031)] = 114;
			previousUrl[OutlineStack.UpdateCondition(31830)] = 115;
			previousUrl[OutlineStack.UpdateCondition(32108)] = 116;
			previousUrl[OutlineStack.UpdateCondition(32041)] = 117;
			previousUrl[OutlineStack.UpdateCondition(31948)] = 118;
			previousUrl[OutlineStack.UpdateCondition(32416)] = 119;
			previousUrl[OutlineStack.UpdateCondition(32272)] = 120;
			previousUrl[OutlineStack.UpdateCondition(32636)] = 121;
			previousUrl[OutlineStack.UpdateCondition(33740)] = 122;
			previousUrl[OutlineStack.UpdateCondition(31909)] = 123;
			previousUrl[OutlineStack.UpdateCondition(32561)] = 124;
			// This is the last use of 32041, so under a deterministic UpdateCondition it is the
			// index that key keeps. Inserting another 32041 assignment after this line would
			// replace 125.
			previousUrl[OutlineStack.UpdateCondition(32041)] = 125;
			previousUrl[OutlineStack.UpdateCondition(33853)] = 126;
			previousUrl[OutlineStack.UpdateCondition(33369)] = 127;
			previousUrl[OutlineStack.UpdateCondition(31691)] = 128;
			previousUrl[OutlineStack.UpdateCondition(31712)] = 129;
			previousUrl[OutlineStack.UpdateCondition(31721)] = 130;
			previousUrl[OutlineStack.UpdateCondition(31790)] = 131;
			previousUrl[OutlineStack.UpdateCondition(31755)] = 132;
			previousUrl[OutlineStack.UpdateCondition(32741)] = 133;
			previousUrl[OutlineStack.UpdateCondition(31775)] = 134;
			previousUrl[OutlineStack.UpdateCondition(32326)] = 135;
			previousUrl[OutlineStack.UpdateCondition(32917)] = 136;
			previousUrl[OutlineStack.UpdateCondition(32434)] = 137;
			previousUrl[OutlineStack.UpdateCondition(31855)] = 138;
			previousUrl[OutlineStack.UpdateCondition(32610)] = 139;
			// This is the second use of 31129; see index 13 above. Moving this line above that one
			// would flip the surviving index back to 13, and 140 would never be returned.
			previousUrl[OutlineStack.UpdateCondition(31129)] = 140;
			previousUrl[OutlineStack.UpdateCondition(32834)] = 141;
			previousUrl[OutlineStack.UpdateCondition(32283)] = 142;
			previousUrl[OutlineStack.UpdateCondition(32760)] = 143;
			previousUrl[OutlineStack.UpdateCondition(32677)] = 144;
			previousUrl[OutlineStack.UpdateCondition(32811)] = 145;
			previousUrl[OutlineStack.UpdateCondition(32890)] = 146;
			previousUrl[OutlineStack.UpdateCondition(32240)] = 147;
			previousUrl[OutlineStack.UpdateCondition(32631)] = 148;
			previousUrl[OutlineStack.UpdateCondition(32022)] = 149;
			previousUrl[OutlineStack.UpdateCondition(31993)] = 150;
			previousUrl[OutlineStack.UpdateCondition(32352)] = 151;
			previousUrl[OutlineStack.UpdateCondition(32587)] = 152;
			previousUrl[OutlineStack.UpdateCondition(32488)] = 153;
			previousUrl[OutlineStack.UpdateCondition(32135)] = 154;
			previousUrl[OutlineStack.UpdateCondition(32707)] = 155;
			previousUrl[OutlineStack.UpdateCondition(32662)] = 156;
			previousUrl[OutlineStack.UpdateCondition(32784)] = 157;
			previousUrl[OutlineStack.UpdateCondition(32204)] = 158;
			previousUrl[OutlineStack.UpdateCondition(32991)] = 159;
			previousUrl[OutlineStack.UpdateCondition(32936)] = 160;
			previousUrl[OutlineStack.UpdateCondition(32949)] = 161;
			previousUrl[OutlineStack.UpdateCondition(33015)] = 162;
			previousUrl[OutlineStack.UpdateCondition(32972)] = 163;
			previousUrl[OutlineStack.UpdateCondition(33004)] = 164;
			previousUrl[OutlineStack.UpdateCondition(32429)] = 165;
			previousUrl[OutlineStack.UpdateCondition(33028)] = 166;
			previousUrl[OutlineStack.UpdateCondition(33100)] = 167;
			previousUrl[OutlineStack.UpdateCondition(33045)] = 168;
			previousUrl[OutlineStack.UpdateCondition(33058)] = 169;
			previousUrl[OutlineStack.UpdateCondition(33081)] = 170;
			previousUrl[OutlineStack.UpdateCondition(33168)] = 171;
			previousUrl[OutlineStack.UpdateCondition(33113)] = 172;
			previousUrl[OutlineStack.UpdateCondition(33126)] = 173;
			previousUrl[OutlineStack.UpdateCondition(33149)] = 174;
			previousUrl[OutlineStack.UpdateCondition(32655)] = 175;
			previousUrl[OutlineStack.UpdateCondition(33181)] = 176;
			previousUrl[OutlineStack.UpdateCondition(33249)] = 177;
			previousUrl[OutlineStack.UpdateCondition(33194)] = 178;
			previousUrl[OutlineStack.UpdateCondition(33207)] = 179;
			previousUrl[OutlineStack.UpdateCondition(33262)] = 180;
			previousUrl[OutlineStack.UpdateCondition(33230)] = 181;
			previousUrl[OutlineStack.UpdateCondition(32873)] = 182;
			previousUrl[OutlineStack.UpdateCondition(32470)] = 183;
			previousUrl[OutlineStack.UpdateCondition(33343)] = 184;
			previousUrl[OutlineStack.UpdateCondition(33288)] = 185;
			previousUrl[OutlineStack.UpdateCondition(33301)] = 186;
			previousUrl[OutlineStack.UpdateCondition(33324)] = 187;
			previousUrl[OutlineStack.UpdateCondition(33356)] = 188;
			previousUrl[OutlineStack.UpdateCondition(32696)] = 189;
			previousUrl[OutlineStack.UpdateCondition(32566)] = 190;
			previousUrl[OutlineStack.UpdateCondition(33456)] = 191;
			previousUrl[OutlineStack.UpdateCondition(33401)] = 192;
			previousUrl[OutlineStack.UpdateCondition(33414)] = 193;
			previousUrl[OutlineStack.UpdateCondition(33480)] = 194;
			previousUrl[OutlineStack.UpdateCondition(33437)] = 195;
			previousUrl[OutlineStack.UpdateCondition(33469)] = 196;
			previousUrl[OutlineStack.UpdateCondition(32513)] = 197;
			previousUrl[OutlineStack.UpdateCondition(33493)] = 198;
			previousUrl[OutlineStack.UpdateCondition(33565)] = 199;
			previousUrl[OutlineStack.UpdateCondition(33510)] = 200;
			previousUrl[OutlineStack.UpdateCondition(33523)] = 201;
			previousUrl[OutlineStack.UpdateCondition(33546)] = 202;
			previousUrl[OutlineStack.UpdateCondition(33633)] = 203;
			previousUrl[OutlineStack.UpdateCondition(33578)] = 204;
			previousUrl[OutlineStack.UpdateCondition(33591)] = 205;
			previousUrl[OutlineStack.UpdateCondition(33614)] = 206;
			previousUrl[OutlineStack.UpdateCondition(32866)] = 207;
			previousUrl[OutlineStack.UpdateCondition(33646)] = 208;
			previousUrl[OutlineStack.UpdateCondition(33714)] = 209;
			previousUrl[OutlineStack.UpdateCondition(33659)] = 210;
			previousUrl[OutlineStack.UpdateCondition(33672)] = 211;
			previousUrl[OutlineStack.UpdateCondition(33727)] = 212;
			previousUrl[OutlineStack.UpdateCondition(33695)] = 213;
			previousUrl[OutlineStack.UpdateCondition(32728)] = 214;
			previousUrl[OutlineStack.UpdateCondition(32548)] = 215;
			previousUrl[OutlineStack.UpdateCondition(33808)] = 216;
			previousUrl[OutlineStack.UpdateCondition(33753)] = 217;
			previousUrl[OutlineStack.UpdateCondition(33766)] = 218;
			previousUrl[OutlineStack.UpdateCondition(33789)] = 219;
			previousUrl[OutlineStack.UpdateCondition(33821)] = 220;
			previousUrl[OutlineStack.UpdateCondition(32773)] = 221;
			// This is the final entry, and the values run without gaps from 0 to 222, so no lookup
			// can return more than 222. Because of the repeated keys, the table may hold fewer
			// than 223 distinct keys, and some indices in that range may never be returned.
			previousUrl[OutlineStack.UpdateCondition(33834)] = 222;
		}
	}
}
