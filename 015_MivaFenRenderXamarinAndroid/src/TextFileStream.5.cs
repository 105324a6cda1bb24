/*
 * Fills the class-level generatorList with a string-to-integer map. Each key is whatever
 * LineSite.AllocateOptions returns for a fixed integer argument, and each value is that
 * statement's position in the sequence, from 0 to 222. The method takes no input, so the result
 * depends only on those arguments and on what AllocateOptions returns for them. Each call discards
 * the previous map and rebuilds it from scratch, so calling it again resets the table to the same
 * contents.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System.Collections.Generic;

	internal partial class TextFileStream : ProjectManager
	{
		/// <summary>
		/// Takes no arguments and returns nothing. Its effect is on generatorList, plus whatever
		/// AllocateOptions itself does for each argument. Being static, it runs without an instance
		/// and affects the one map shared by the whole class.
		/// </summary>
		private static void ResolvePage()
		{
			// A new instance replaces any earlier one, so entries from a previous call never
			// survive. The field points at the new dictionary before the first entry is added, so
			// code that reads generatorList while this method runs sees only the entries added so
			// far. The parameterless constructor uses the default string comparer, so keys match
			// by exact, case-sensitive character content.
			generatorList = new System.Collections.Generic.Dictionary<string, int>();
			// Each statement pairs one AllocateOptions result with the next integer in sequence,
			// so the value records where the statement sits in this list; here argument 30922
			// gives the key mapped to 0. The indexer is used rather than Add, so a key that
			// appears again replaces its earlier value instead of throwing. A null key would still
			// make the indexer throw ArgumentNullException.
			generatorList[LineSite.AllocateOptions(30922)] = 0;
			generatorList[LineSite.AllocateOptions(30933)] = 1;
			generatorList[LineSite.AllocateOptions(30946)] = 2;
			generatorList[LineSite.AllocateOptions(30963)] = 3;
			generatorList[LineSite.AllocateOptions(30984)] = 4;
			generatorList[LineSite.AllocateOptions(30997)] = 5;
			generatorList[LineSite.AllocateOptions(31012)] = 6;
			// Values follow statement order, not the size of the argument. 31807 sits between
			// 31012 and 31052, yet it maps to 7, the next slot after 6. Reordering or inserting
			// statements therefore renumbers every later key.
			generatorList[LineSite.AllocateOptions(31807)] = 7;
			generatorList[LineSite.AllocateOptions(31052)] = 8;
			generatorList[LineSite.AllocateOptions(31071)] = 9;
			generatorList[LineSite.AllocateOptions(31092)] = 10;
			generatorList[LineSite.AllocateOptions(31109)] = 11;
			generatorList[LineSite.AllocateOptions(31118)] = 12;
			generatorList[LineSite.AllocateOptions(31129)] = 13;
			generatorList[LineSite.AllocateOptions(31142)] = 14;
			generatorList[LineSite.AllocateOptions(31155)] = 15;
			generatorList[LineSite.AllocateOptions(31166)] = 16;
			generatorList[LineSite.AllocateOptions(31175)] = 17;
			generatorList[LineSite.AllocateOptions(31182)] = 18;
			generatorList[LineSite.AllocateOptions(31189)] = 19;
			generatorList[LineSite.AllocateOptions(31200)] = 20;
			generatorList[LineSite.AllocateOptions(31209)] = 21;
			generatorList[LineSite.AllocateOptions(31218)] = 22;
			generatorList[LineSite.AllocateOptions(31225)] = 23;
			generatorList[LineSite.AllocateOptions(31236)] = 24;
			generatorList[LineSite.AllocateOptions(31247)] = 25;
			generatorList[LineSite.AllocateOptions(31256)] = 26;
			generatorList[LineSite.AllocateOptions(31267)] = 27;
			generatorList[LineSite.AllocateOptions(31286)] = 28;
			generatorList[LineSite.AllocateOptions(31295)] = 29;
			generatorList[LineSite.AllocateOptions(31306)] = 30;
			generatorList[LineSite.AllocateOptions(31321)] = 31;
			generatorList[LineSite.AllocateOptions(31338)] = 32;
			generatorList[LineSite.AllocateOptions(31343)] = 33;
			generatorList[LineSite.AllocateOptions(31346)] = 34;
			generatorList[LineSite.AllocateOptions(31349)] = 35;
			generatorList[LineSite.AllocateOptions(31352)] = 36;
			generatorList[LineSite.AllocateOptions(31355)] = 37;
			generatorList[LineSite.AllocateOptions(31358)] = 38;
			generatorList[LineSite.AllocateOptions(31361)] = 39;
			// The argument 166 is far below its neighbours, but the value is still simply the next
			// index, 40. The argument only decides which string becomes the key.
			generatorList[LineSite.AllocateOptions(166)] = 40;
			generatorList[LineSite.AllocateOptions(31364)] = 41;
			generatorList[LineSite.AllocateOptions(31367)] = 42;
			generatorList[LineSite.AllocateOptions(31370)] = 43;
			generatorList[LineSite.AllocateOptions(31373)] = 44;
			generatorList[LineSite.AllocateOptions(31376)] = 45;
			generatorList[LineSite.AllocateOptions(31379)] = 46;
			generatorList[LineSite.AllocateOptions(31382)] = 47;
			generatorList[LineSite.AllocateOptions(31385)] = 48;
			generatorList[LineSite.AllocateOptions(31388)] = 49;
			generatorList[LineSite.AllocateOptions(31391)] = 50;
			generatorList[LineSite.AllocateOptions(31394)] = 51;
			generatorList[LineSite.AllocateOptions(31397)] = 52;
			generatorList[LineSite.AllocateOptions(31400)] = 53;
			generatorList[LineSite.AllocateOptions(163)] = 54;
			generatorList[LineSite.AllocateOptions(31403)] = 55;
			generatorList[LineSite.AllocateOptions(31406)] = 56;
			generatorList[LineSite.AllocateOptions(31409)] = 57;
			generatorList[LineSite.AllocateOptions(31412)] = 58;
			generatorList[LineSite.AllocateOptions(31415)] = 59;
			generatorList[LineSite.AllocateOptions(31438)] = 60;
			generatorList[LineSite.AllocateOptions(31457)] = 61;
			generatorList[LineSite.AllocateOptions(31482)] = 62;
			generatorList[LineSite.AllocateOptions(31505)] = 63;
			// The argument 32229 breaks the run of nearby values, yet the key it yields still
			// takes 64, the next position in order.
			generatorList[LineSite.AllocateOptions(32229)] = 64;
			generatorList[LineSite.AllocateOptions(31545)] = 65;
			generatorList[LineSite.AllocateOptions(31548)] = 66;
			generatorList[LineSite.AllocateOptions(31551)] = 67;
			generatorList[LineSite.AllocateOptions(31554)] = 68;
			generatorList[LineSite.AllocateOptions(31557)] = 69;
			generatorList[LineSite.AllocateOptions(31560)] = 70;
			generatorList[LineSite.AllocateOptions(31563)] = 71;
			generatorList[LineSite.AllocateOptions(31566)] = 72;
			generatorList[LineSite.AllocateOptions(31569)] = 73;
			generatorList[LineSite.AllocateOptions(31572)] = 74;
			generatorList[LineSite.AllocateOptions(31575)] = 75;
			generatorList[LineSite.AllocateOptions(31578)] = 76;
			generatorList[LineSite.AllocateOptions(31581)] = 77;
			generatorList[LineSite.AllocateOptions(31584)] = 78;
			generatorList[LineSite.AllocateOptions(31587)] = 79;
			generatorList[LineSite.AllocateOptions(31590)] = 80;
			generatorList[LineSite.AllocateOptions(31593)] = 81;
			generatorList[LineSite.AllocateOptions(31596)] = 82;
			generatorList[LineSite.AllocateOptions(31599)] = 83;
			generatorList[LineSite.AllocateOptions(31602)] = 84;
			generatorList[LineSite.AllocateOptions(31605)] = 85;
			generatorList[LineSite.AllocateOptions(31608)] = 86;
			generatorList[LineSite.AllocateOptions(31611)] = 87;
			generatorList[LineSite.AllocateOptions(31614)] = 88;
			generatorList[LineSite.AllocateOptions(31617)] = 89;
			generatorList[LineSite.AllocateOptions(31620)] = 90;
			generatorList[LineSite.AllocateOptions(31623)] = 91;
			generatorList[LineSite.AllocateOptions(31642)] = 92;
			generatorList[LineSite.AllocateOptions(31649)] = 93;
			generatorList[LineSite.AllocateOptions(31670)] = 94;
			// From here the arguments no longer ascend, and some repeat. Argument 32041 is passed
			// for indices 95, 97, 109, 111, 112, 117 and 125. If AllocateOptions returns equal
			// strings for equal arguments, each later assignment overwrites the earlier one, and
			// the key ends up mapped to 125, the last of them.
			generatorList[LineSite.AllocateOptions(32041)] = 95;
			generatorList[LineSite.AllocateOptions(38015)] = 96;
			generatorList[LineSite.AllocateOptions(32041)] = 97;
			generatorList[LineSite.AllocateOptions(32054)] = 98;
			generatorList[LineSite.AllocateOptions(31762)] = 99;
			generatorList[LineSite.AllocateOptions(32083)] = 100;
			generatorList[LineSite.AllocateOptions(32164)] = 101;
			generatorList[LineSite.AllocateOptions(31961)] = 102;
			generatorList[LineSite.AllocateOptions(31974)] = 103;
			generatorList[LineSite.AllocateOptions(32251)] = 104;
			generatorList[LineSite.AllocateOptions(32181)] = 105;
			generatorList[LineSite.AllocateOptions(33275)] = 106;
			generatorList[LineSite.AllocateOptions(31882)] = 107;
			generatorList[LineSite.AllocateOptions(32483)] = 108;
			generatorList[LineSite.AllocateOptions(32041)] = 109;
			generatorList[LineSite.AllocateOptions(33388)] = 110;
			generatorList[LineSite.AllocateOptions(32041)] = 111;
			generatorList[LineSite.AllocateOptions(32041)] = 112;
			generatorList[LineSite.AllocateOptions(31526)] = 113;
			generatorList[LineSite.AllocateOptions(31031)] = 114;
			generatorList[LineSite.AllocateOptions(31830)] = 115;
			generatorList[LineSite.AllocateOptions(32108)] = 116;
			generatorList[LineSite.AllocateOptions(32041)] = 117;
			generatorList[LineSite.AllocateOptions(31948)] = 118;
			generatorList[LineSite.AllocateOptions(32416)] = 119;
			generatorList[LineSite.AllocateOptions(32272)] = 120;
			generatorList[LineSite.AllocateOptions(32636)] = 121;
			generatorList[LineSite.AllocateOptions(33740)] = 122;
			generatorList[LineSite.AllocateOptions(31909)] = 123;
			generatorList[LineSite.AllocateOptions(32561)] = 124;
			// This is the last use of argument 32041 in the sequence. If those calls return equal
			// strings, that key keeps the value 125 when the method finishes.
			generatorList[LineSite.AllocateOptions(32041)] = 125;
			generatorList[LineSite.AllocateOptions(33853)] = 126;
			generatorList[LineSite.AllocateOptions(33369)] = 127;
			generatorList[LineSite.AllocateOptions(31691)] = 128;
			generatorList[LineSite.AllocateOptions(31712)] = 129;
			generatorList[LineSite.AllocateOptions(31721)] = 130;
			generatorList[LineSite.AllocateOptions(31790)] = 131;
			generatorList[LineSite.AllocateOptions(31755)] = 132;
			generatorList[LineSite.AllocateOptions(32741)] = 133;
			generatorList[LineSite.AllocateOptions(31775)] = 134;
			generatorList[LineSite.AllocateOptions(32326)] = 135;
			generatorList[LineSite.AllocateOptions(32917)] = 136;
			generatorList[LineSite.AllocateOptions(32434)] = 137;
			generatorList[LineSite.AllocateOptions(31855)] = 138;
			generatorList[LineSite.AllocateOptions(32610)] = 139;
			// Argument 31129 was already used for index 13 near the start of the list. If the same
			// string comes back, this assignment moves that key to 140, and no key is left with
			// the value 13.
			generatorList[LineSite.AllocateOptions(31129)] = 140;
			generatorList[LineSite.AllocateOptions(32834)] = 141;
			generatorList[LineSite.AllocateOptions(32283)] = 142;
			generatorList[LineSite.AllocateOptions(32760)] = 143;
			generatorList[LineSite.AllocateOptions(32677)] = 144;
			generatorList[LineSite.AllocateOptions(32811)] = 145;
			generatorList[LineSite.AllocateOptions(32890)] = 146;
			generatorList[LineSite.AllocateOptions(32240)] = 147;
			generatorList[LineSite.AllocateOptions(32631)] = 148;
			generatorList[LineSite.AllocateOptions(32022)] = 149;
			generatorList[LineSite.AllocateOptions(31993)] = 150;
			generatorList[LineSite.AllocateOptions(32352)] = 151;
			generatorList[LineSite.AllocateOptions(32587)] = 152;
			generatorList[LineSite.AllocateOptions(32488)] = 153;
			generatorList[LineSite.AllocateOptions(32135)] = 154;
			generatorList[LineSite.AllocateOptions(32707)] = 155;
			generatorList[LineSite.AllocateOptions(32662)] = 156;
			generatorList[LineSite.AllocateOptions(32784)] = 157;
			generatorList[LineSite.AllocateOptions(32204)] = 158;
			generatorList[LineSite.AllocateOptions(32991)] = 159;
			generatorList[LineSite.AllocateOptions(32936)] = 160;
			generatorList[LineSite.AllocateOptions(32949)] = 161;
			generatorList[LineSite.AllocateOptions(33015)] = 162;
			generatorList[LineSite.AllocateOptions(32972)] = 163;
			generatorList[LineSite.AllocateOptions(33004)] = 164;
			generatorList[LineSite.AllocateOptions(32429)] = 165;
			generatorList[LineSite.AllocateOptions(33028)] = 166;
			generatorList[LineSite.AllocateOptions(33100)] = 167;
			generatorList[LineSite.AllocateOptions(33045)] = 168;
			generatorList[LineSite.AllocateOptions(33058)] = 169;
			generatorList[LineSite.AllocateOptions(33081)] = 170;
			generatorList[LineSite.AllocateOptions(33168)] = 171;
			generatorList[LineSite.AllocateOptions(33113)] = 172;
			generatorList[LineSite.AllocateOptions(33126)] = 173;
			generatorList[LineSite.AllocateOptions(33149)] = 174;
			generatorList[LineSite.AllocateOptions(32655)] = 175;
			generatorList[LineSite.AllocateOptions(33181)] = 176;
			generatorList[LineSite.AllocateOptions(33249)] = 177;
			generatorList[LineSite.AllocateOptions(33194)] = 178;
			generatorList[LineSite.AllocateOptions(33207)] = 179;
			generatorList[LineSite.AllocateOptions(33262)] = 180;
			generatorList[LineSite.AllocateOptions(33230)] = 181;
			generatorList[LineSite.AllocateOptions(32873)] = 182;
			generatorList[LineSite.AllocateOptions(32470)] = 183;
			// A value read back for a key is the index of the last statement that produced that
			// key. For example, the string from 33343 maps to 184 unless a later statement in this
			// list returns the same string.
			generatorList[LineSite.AllocateOptions(33343)] = 184;
			generatorList[LineSite.AllocateOptions(33288)] = 185;
			generatorList[LineSite.AllocateOptions(33301)] = 186;
			generatorList[LineSite.AllocateOptions(33324)] = 187;
			generatorList[LineSite.AllocateOptions(33356)] = 188;
			generatorList[LineSite.AllocateOptions(32696)] = 189;
			generatorList[LineSite.AllocateOptions(32566)] = 190;
			generatorList[LineSite.AllocateOptions(33456)] = 191;
			generatorList[LineSite.AllocateOptions(33401)] = 192;
			generatorList[LineSite.AllocateOptions(33414)] = 193;
			generatorList[LineSite.AllocateOptions(33480)] = 194;
			generatorList[LineSite.AllocateOptions(33437)] = 195;
			generatorList[LineSite.AllocateOptions(33469)] = 196;
			generatorList[LineSite.AllocateOptions(32513)] = 197;
			generatorList[LineSite.AllocateOptions(33493)] = 198;
			generatorList[LineSite.AllocateOptions(33565)] = 199;
			generatorList[LineSite.AllocateOptions(33510)] = 200;
			generatorList[LineSite.AllocateOptions(33523)] = 201;
			generatorList[LineSite.AllocateOptions(33546)] = 202;
			generatorList[LineSite.AllocateOptions(33633)] = 203;
			generatorList[LineSite.AllocateOptions(33578)] = 204;
			generatorList[LineSite.AllocateOptions(33591)] = 205;
			generatorList[LineSite.AllocateOptions(33614)] = 206;
			generatorList[LineSite.AllocateOptions(32866)] = 207;
			generatorList[LineSite.AllocateOptions(33646)] = 208;
			generatorList[LineSite.AllocateOptions(33714)] = 209;
			generatorList[LineSite.AllocateOptions(33659)] = 210;
			generatorList[LineSite.AllocateOptions(33672)] = 211;
			generatorList[LineSite.AllocateOptions(33727)] = 212;
			generatorList[LineSite.AllocateOptions(33695)] = 213;
			generatorList[LineSite.AllocateOptions(32728)] = 214;
			generatorList[LineSite.AllocateOptions(32548)] = 215;
			generatorList[LineSite.AllocateOptions(33808)] = 216;
			generatorList[LineSite.AllocateOptions(33753)] = 217;
			generatorList[LineSite.AllocateOptions(33766)] = 218;
			generatorList[LineSite.AllocateOptions(33789)] = 219;
			generatorList[LineSite.AllocateOptions(33821)] = 220;
			generatorList[LineSite.AllocateOptions(32773)] = 221;
			// This is the final assignment, index 222. The map holds at most 223 entries, and
			// fewer whenever two arguments yield the same string, since a repeated key keeps only
			// its last value. In that case some integers between 0 and 222 have no key pointing to
			// them.
			generatorList[LineSite.AllocateOptions(33834)] = 222;
		}
	}
}
