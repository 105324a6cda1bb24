/*
 * Builds a lookup table that maps strings to small integer codes, and sets two values on each new
 * AssistantHelper. Each key is the string returned by CommandResolver.ShowVector for an integer
 * argument. The table lives in the static field propStoreAvailable, so one fill serves every
 * instance. DisconnectPath swaps in a fresh Dictionary and then stores entries in source order,
 * numbering them 0 through 222. Entries are written with the indexer, so a key produced more than
 * once keeps the code from its last assignment instead of raising an exception.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class AssistantHelper : EmulatorDictionary
	{
		/// <summary>
		/// Sets two starting values on each new instance. The implicit parameterless
		/// EmulatorDictionary constructor runs before this body, so these assignments replace
		/// anything the base type set for these two members. The body never touches the static
		/// table, so creating an instance neither builds nor refreshes it.
		/// </summary>
		internal AssistantHelper()
		{
			versionHandle = 2048;
			JoinAssembly = 256;
		}

		/// <summary>
		/// Rebuilds the shared string-to-code table from scratch. Each call discards the previous
		/// table, so keys only ever come from the list below, never from earlier fills. It is
		/// static and reads no instance state, so it gives the same table whichever instance, if
		/// any, exists.
		/// </summary>
		private static void DisconnectPath()
		{
			// The new dictionary uses the default string comparer, which is ordinal and
			// case-sensitive. A lookup must therefore match a ShowVector result character for
			// character. The field points at this dictionary before any entry is added, so code
			// reading propStoreAvailable during the fill sees a partly built table. Code that kept
			// the old reference keeps the old contents.
			propStoreAvailable = new Dictionary<string, int>();
			// ShowVector runs once per entry on every rebuild, 223 calls in all. Its results are
			// kept only as keys in this table. The number on the right is the entry's place in
			// this list, not something derived from the argument.
			propStoreAvailable[CommandResolver.ShowVector(30922)] = 0;
			propStoreAvailable[CommandResolver.ShowVector(30933)] = 1;
			propStoreAvailable[CommandResolver.ShowVector(30946)] = 2;
			propStoreAvailable[CommandResolver.ShowVector(30963)] = 3;
			propStoreAvailable[CommandResolver.ShowVector(30984)] = 4;
			propStoreAvailable[CommandResolver.ShowVector(30997)] = 5;
			propStoreAvailable[CommandResolver.ShowVector(31012)] = 6;
			propStoreAvailable[CommandResolver.ShowVector(31807)] = 7;
			propStoreAvailable[CommandResolver.ShowVector(31052)] = 8;
			propStoreAvailable[CommandResolver.ShowVector(31071)] = 9;
			propStoreAvailable[CommandResolver.ShowVector(31092)] = 10;
			propStoreAvailable[CommandResolver.ShowVector(31109)] = 11;
			propStoreAvailable[CommandResolver.ShowVector(31118)] = 12;
			propStoreAvailable[CommandResolver.ShowVector(31129)] = 13;
			propStoreAvailable[CommandResolver.ShowVector(31142)] = 14;
			propStoreAvailable[CommandResolver.ShowVector(31155)] = 15;
			propStoreAvailable[CommandResolver.ShowVector(31166)] = 16;
			propStoreAvailable[CommandResolver.ShowVector(31175)] = 17;
			propStoreAvailable[CommandResolver.ShowVector(31182)] = 18;
			propStoreAvailable[CommandResolver.ShowVector(31189)] = 19;
			propStoreAvailable[CommandResolver.ShowVector(31200)] = 20;
			propStoreAvailable[CommandResolver.ShowVector(31209)] = 21;
			propStoreAvailable[CommandResolver.ShowVector(31218)] = 22;
			propStoreAvailable[CommandResolver.ShowVector(31225)] = 23;
			propStoreAvailable[CommandResolver.ShowVector(31236)] = 24;
			propStoreAvailable[CommandResolver.ShowVector(31247)] = 25;
			propStoreAvailable[CommandResolver.ShowVector(31256)] = 26;
			propStoreAvailable[CommandResolver.ShowVector(31267)] = 27;
			propStoreAvailable[CommandResolver.ShowVector(31286)] = 28;
			propStoreAvailable[CommandResolver.ShowVector(31295)] = 29;
			propStoreAvailable[CommandResolver.ShowVector(31306)] = 30;
			propStoreAvailable[CommandResolver.ShowVector(31321)] = 31;
			propStoreAvailable[CommandResolver.ShowVector(31338)] = 32;
			propStoreAvailable[CommandResolver.ShowVector(31343)] = 33;
			propStoreAvailable[CommandResolver.ShowVector(31346)] = 34;
			propStoreAvailable[CommandResolver.ShowVector(31349)] = 35;
			propStoreAvailable[CommandResolver.ShowVector(31352)] = 36;
			propStoreAvailable[CommandResolver.ShowVector(31355)] = 37;
			propStoreAvailable[CommandResolver.ShowVector(31358)] = 38;
			propStoreAvailable[CommandResolver.ShowVector(31361)] = 39;
			// The code depends only on position in the list, not on the size of the argument.
			// Argument 166 receives 40, while 31361 just above receives 39. Likewise 163 further
			// down receives 54. Reordering lines therefore renumbers the codes of every entry that
			// moves.
			propStoreAvailable[CommandResolver.ShowVector(166)] = 40;
			propStoreAvailable[CommandResolver.ShowVector(31364)] = 41;
			propStoreAvailable[CommandResolver.ShowVector(31367)] = 42;
			propStoreAvailable[CommandResolver.ShowVector(31370)] = 43;
			propStoreAvailable[CommandResolver.ShowVector(31373)] = 44;
			propStoreAvailable[CommandResolver.ShowVector(31376)] = 45;
			propStoreAvailable[CommandResolver.ShowVector(31379)] = 46;
			propStoreAvailable[CommandResolver.ShowVector(31382)] = 47;
			propStoreAvailable[CommandResolver.ShowVector(31385)] = 48;
			propStoreAvailable[CommandResolver.ShowVector(31388)] = 49;
			propStoreAvailable[CommandResolver.ShowVector(31391)] = 50;
			propStoreAvailable[CommandResolver.ShowVector(31394)] = 51;
			propStoreAvailable[CommandResolver.ShowVector(31397)] = 52;
			propStoreAvailable[CommandResolver.ShowVector(31400)] = 53;
			propStoreAvailable[CommandResolver.ShowVector(163)] = 54;
			propStoreAvailable[CommandResolver.ShowVector(31403)] = 55;
			propStoreAvailable[CommandResolver.ShowVector(31406)] = 56;
			propStoreAvailable[CommandResolver.ShowVector(31409)] = 57;
			propStoreAvailable[CommandResolver.ShowVector(31412)] = 58;
			propStoreAvailable[CommandResolver.ShowVector(31415)] = 59;
			propStoreAvailable[CommandResolver.ShowVector(31438)] = 60;
			propStoreAvailable[CommandResolver.ShowVector(31457)] = 61;
			propStoreAvailable[CommandResolver.ShowVector(31482)] = 62;
			propStoreAvailable[CommandResolver.ShowVector(31505)] = 63;
			// Arguments here no longer follow the steady steps of three seen just above. This
			// changes nothing about the numbering, because codes keep counting up by one per line:
			// 32229 receives 64 and 31545 receives 65.
			propStoreAvailable[CommandResolver.ShowVector(32229)] = 64;
			propStoreAvailable[CommandResolver.ShowVector(31545)] = 65;
			propStoreAvailable[CommandResolver.ShowVector(31548)] = 66;
			propStoreAvailable[CommandResolver.ShowVector(31551)] = 67;
			propStoreAvailable[CommandResolver.ShowVector(31554)] = 68;
			propStoreAvailable[CommandResolver.ShowVector(31557)] = 69;
			propStoreAvailable[CommandResolver.ShowVector(31560)] = 70;
			propStoreAvailable[CommandResolver.ShowVector(31563)] = 71;
			propStoreAvailable[CommandResolver.ShowVector(31566)] = 72;
			propStoreAvailable[CommandResolver.ShowVector(31569)] = 73;
			propStoreAvailable[CommandResolver.ShowVector(31572)] = 74;
			propStoreAvailable[CommandResolver.ShowVector(31575)] = 75;
			propStoreAvailable[CommandResolver.ShowVector(31578)] = 76;
			propStoreAvailable[CommandResolver.ShowVector(31581)] = 77;
			propStoreAvailable[CommandResolver.ShowVector(31584)] = 78;
			propStoreAvailable[CommandResolver.ShowVector(31587)] = 79;
			propStoreAvailable[CommandResolver.ShowVector(31590)] = 80;
			propStoreAvailable[CommandResolver.ShowVector(31593)] = 81;
			propStoreAvailable[CommandResolver.ShowVector(31596)] = 82;
			propStoreAvailable[CommandResolver.ShowVector(31599)] = 83;
			propStoreAvailable[CommandResolver.ShowVector(31602)] = 84;
			propStoreAvailable[CommandResolver.ShowVector(31605)] = 85;
			propStoreAvailable[CommandResolver.ShowVector(31608)] = 86;
			propStoreAvailable[CommandResolver.ShowVector(31611)] = 87;
			propStoreAvailable[CommandResolver.ShowVector(31614)] = 88;
			propStoreAvailable[CommandResolver.ShowVector(31617)] = 89;
			propStoreAvailable[CommandResolver.ShowVector(31620)] = 90;
			propStoreAvailable[CommandResolver.ShowVector(31623)] = 91;
			propStoreAvailable[CommandResolver.ShowVector(31642)] = 92;
			propStoreAvailable[CommandResolver.ShowVector(31649)] = 93;
			propStoreAvailable[CommandResolver.ShowVector(31670)] = 94;
			// Argument 32041 is passed here for 95 and again for 97, 109, 111, 112, 117 and 125.
			// If ShowVector returns equal strings for equal arguments, each later line overwrites
			// this one. That key then ends up mapped to 125, and 95, 97, 109, 111, 112 and 117 are
			// never returned as codes.
			propStoreAvailable[CommandResolver.ShowVector(32041)] = 95;
			// An argument that appears only once, like 38015 here, keeps its code as long as no
			// later line yields an equal string. So 96 survives unless some other argument happens
			// to produce the same text.
			propStoreAvailable[CommandResolver.ShowVector(38015)] = 96;
			propStoreAvailable[CommandResolver.ShowVector(32041)] = 97;
			propStoreAvailable[CommandResolver.ShowVector(32054)] = 98;
			propStoreAvailable[CommandResolver.ShowVector(31762)] = 99;
			propStoreAvailable[CommandResolver.ShowVector(32083)] = 100;
			propStoreAvailable[CommandResolver.ShowVector(32164)] = 101;
			propStoreAvailable[CommandResolver.ShowVector(31961)] = 102;
			propStoreAvailable[CommandResolver.ShowVector(31974)] = 103;
			propStoreAvailable[CommandResolver.ShowVector(32251)] = 104;
			propStoreAvailable[CommandResolver.ShowVector(32181)] = 105;
			propStoreAvailable[CommandResolver.ShowVector(33275)] = 106;
			propStoreAvailable[CommandResolver.ShowVector(31882)] = 107;
			propStoreAvailable[CommandResolver.ShowVector(32483)] = 108;
			// This repeats the 32041 key again, so the value 108 stored by the line above for
			// 32483 is unaffected. Only the entry for the shared key moves, here from 98's
			// neighbour 97 to 109.
			propStoreAvailable[CommandResolver.ShowVector(32041)] = 109;
			propStoreAvailable[CommandResolver.ShowVector(33388)] = 110;
			propStoreAvailable[CommandResolver.ShowVector(32041)] = 111;
			propStoreAvailable[CommandResolver.ShowVector(32041)] = 112;
			propStoreAvailable[CommandResolver.ShowVector(31526)] = 113;
			propStoreAvailable[CommandResolver.ShowVector(31031)] = 114;
			propStoreAvailable[CommandResolver.ShowVector(31830)] = 115;
			propStoreAvailable[CommandResolver.ShowVector(32108)] = 116;
			propStoreAvailable[CommandResolver.ShowVector(32041)] = 117;
			propStoreAvailable[CommandResolver.ShowVector(31948)] = 118;
			propStoreAvailable[CommandResolver.ShowVector(32416)] = 119;
			propStoreAvailable[CommandResolver.ShowVector(32272)] = 120;
			propStoreAvailable[CommandResolver.ShowVector(32636)] = 121;
			propStoreAvailable[CommandResolver.ShowVector(33740)] = 122;
			propStoreAvailable[CommandResolver.ShowVector(31909)] = 123;
			propStoreAvailable[CommandResolver.ShowVector(32561)] = 124;
			propStoreAvailable[CommandResolver.ShowVector(32041)] = 125;
			propStoreAvailable[CommandResolver.ShowVector(33853)] = 126;
			propStoreAvailable[CommandResolver.ShowVector(33369)] = 127;
			propStoreAvailable[CommandResolver.ShowVector(31691)] = 128;
			propStoreAvailable[CommandResolver.ShowVector(31712)] = 129;
			propStoreAvailable[CommandResolver.ShowVector(31721)] = 130;
			propStoreAvailable[CommandResolver.ShowVector(31790)] = 131;
			propStoreAvailable[CommandResolver.ShowVector(31755)] = 132;
			propStoreAvailable[CommandResolver.ShowVector(32741)] = 133;
			propStoreAvailable[CommandResolver.ShowVector(31775)] = 134;
			propStoreAvailable[CommandResolver.ShowVector(32326)] = 135;
			propStoreAvailable[CommandResolver.ShowVector(32917)] = 136;
			propStoreAvailable[CommandResolver.ShowVector(32434)] = 137;
			propStoreAvailable[CommandResolver.ShowVector(31855)] = 138;
			propStoreAvailable[CommandResolver.ShowVector(32610)] = 139;
			// Argument 31129 was already used for code 13. With equal strings for equal arguments,
			// this line replaces that entry, so the key maps to 140 and 13 is no longer returned
			// by any lookup.
			propStoreAvailable[CommandResolver.ShowVector(31129)] = 140;
			propStoreAvailable[CommandResolver.ShowVector(32834)] = 141;
			propStoreAvailable[CommandResolver.ShowVector(32283)] = 142;
			propStoreAvailable[CommandResolver.ShowVector(32760)] = 143;
			propStoreAvailable[CommandResolver.ShowVector(32677)] = 144;
			propStoreAvailable[CommandResolver.ShowVector(32811)] = 145;
			propStoreAvailable[CommandResolver.ShowVector(32890)] = 146;
			propStoreAvailable[CommandResolver.ShowVector(32240)] = 147;
			propStoreAvailable[CommandResolver.ShowVector(32631)] = 148;
			propStoreAvailable[CommandResolver.ShowVector(32022)] = 149;
			propStoreAvailable[CommandResolver.ShowVector(31993)] = 150;
			propStoreAvailable[CommandResolver.ShowVector(32352)] = 151;
			propStoreAvailable[CommandResolver.ShowVector(32587)] = 152;
			propStoreAvailable[CommandResolver.ShowVector(32488)] = 153;
			propStoreAvailable[CommandResolver.ShowVector(32135)] = 154;
			propStoreAvailable[CommandResolver.ShowVector(32707)] = 155;
			propStoreAvailable[CommandResolver.ShowVector(32662)] = 156;
			propStoreAvailable[CommandResolver.ShowVector(32784)] = 157;
			// Codes keep tracking position even where arguments jump back and forth, for example
			// 32204 gets 158 and 32991 gets 159. Inserting a line in this block shifts every
			// following code by one.
			propStoreAvailable[CommandResolver.ShowVector(32204)] = 158;
			propStoreAvailable[CommandResolver.ShowVector(32991)] = 159;
			propStoreAvailable[CommandResolver.ShowVector(32936)] = 160;
			propStoreAvailable[CommandResolver.ShowVector(32949)] = 161;
			propStoreAvailable[CommandResolver.ShowVector(33015)] = 162;
			propStoreAvailable[CommandResolver.ShowVector(32972)] = 163;
			propStoreAvailable[CommandResolver.ShowVector(33004)] = 164;
			propStoreAvailable[CommandResolver.ShowVector(32429)] = 165;
			propStoreAvailable[CommandResolver.ShowVector(33028)] = 166;
			propStoreAvailable[CommandResolver.ShowVector(33100)] = 167;
			propStoreAvailable[CommandResolver.ShowVector(33045)] = 168;
			propStoreAvailable[CommandResolver.ShowVector(33058)] = 169;
			propStoreAvailable[CommandResolver.ShowVector(33081)] = 170;
			propStoreAvailable[CommandResolver.ShowVector(33168)] = 171;
			propStoreAvailable[CommandResolver.ShowVector(33113)] = 172;
			propStoreAvailable[CommandResolver.ShowVector(33126)] = 173;
			propStoreAvailable[CommandResolver.ShowVector(33149)] = 174;
			propStoreAvailable[CommandResolver.ShowVector(32655)] = 175;
			propStoreAvailable[CommandResolver.ShowVector(33181)] = 176;
			propStoreAvailable[CommandResolver.ShowVector(33249)] = 177;
			propStoreAvailable[CommandResolver.ShowVector(33194)] = 178;
			propStoreAvailable[CommandResolver.ShowVector(33207)] = 179;
			propStoreAvailable[CommandResolver.ShowVector(33262)] = 180;
			propStoreAvailable[CommandResolver.ShowVector(33230)] = 181;
			propStoreAvailable[CommandResolver.ShowVector(32873)] = 182;
			propStoreAvailable[CommandResolver.ShowVector(32470)] = 183;
			propStoreAvailable[CommandResolver.ShowVector(33343)] = 184;
			propStoreAvailable[CommandResolver.ShowVector(33288)] = 185;
			propStoreAvailable[CommandResolver.ShowVector(33301)] = 186;
			propStoreAvailable[CommandResolver.ShowVector(33324)] = 187;
			propStoreAvailable[CommandResolver.ShowVector(33356)] = 188;
			propStoreAvailable[CommandResolver.ShowVector(32696)] = 189;
			propStoreAvailable[CommandResolver.ShowVector(32566)] = 190;
			propStoreAvailable[CommandResolver.ShowVector(33456)] = 191;
			propStoreAvailable[CommandResolver.ShowVector(33401)] = 192;
			propStoreAvailable[CommandResolver.ShowVector(33414)] = 193;
			propStoreAvailable[CommandResolver.ShowVector(33480)] = 194;
			propStoreAvailable[CommandResolver.ShowVector(33437)] = 195;
			propStoreAvailable[CommandResolver.ShowVector(33469)] = 196;
			propStoreAvailable[CommandResolver.ShowVector(32513)] = 197;
			propStoreAvailable[CommandResolver.ShowVector(33493)] = 198;
			propStoreAvailable[CommandResolver.ShowVector(33565)] = 199;
			propStoreAvailable[CommandResolver.ShowVector(33510)] = 200;
			propStoreAvailable[CommandResolver.ShowVector(33523)] = 201;
			propStoreAvailable[CommandResolver.ShowVector(33546)] = 202;
			propStoreAvailable[CommandResolver.ShowVector(33633)] = 203;
			propStoreAvailable[CommandResolver.ShowVector(33578)] = 204;
			propStoreAvailable[CommandResolver.ShowVector(33591)] = 205;
			propStoreAvailable[CommandResolver.ShowVector(33614)] = 206;
			propStoreAvailable[CommandResolver.ShowVector(32866)] = 207;
			propStoreAvailable[CommandResolver.ShowVector(33646)] = 208;
			propStoreAvailable[CommandResolver.ShowVector(33714)] = 209;
			propStoreAvailable[CommandResolver.ShowVector(33659)] = 210;
			propStoreAvailable[CommandResolver.ShowVector(33672)] = 211;
			propStoreAvailable[CommandResolver.ShowVector(33727)] = 212;
			propStoreAvailable[CommandResolver.ShowVector(33695)] = 213;
			propStoreAvailable[CommandResolver.ShowVector(32728)] = 214;
			propStoreAvailable[CommandResolver.ShowVector(32548)] = 215;
			propStoreAvailable[CommandResolver.ShowVector(33808)] = 216;
			propStoreAvailable[CommandResolver.ShowVector(33753)] = 217;
			propStoreAvailable[CommandResolver.ShowVector(33766)] = 218;
			propStoreAvailable[CommandResolver.ShowVector(33789)] = 219;
			propStoreAvailable[CommandResolver.ShowVector(33821)] = 220;
			propStoreAvailable[CommandResolver.ShowVector(32773)] = 221;
			// This is the last entry and the highest code, 222. Counting the repeated arguments
			// 32041 (seven uses) and 31129 (two uses), and assuming equal arguments give equal
			// strings, the table holds at most 216 entries instead of 223. It holds fewer if any
			// different arguments produce the same string.
			propStoreAvailable[CommandResolver.ShowVector(33834)] = 222;
		}
	}
}
