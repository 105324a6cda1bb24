/*
 * Fills a static lookup table that maps strings to small integers. Each key is the string
 * SymbolLoader.DisableDevice returns for a fixed integer argument, and each value is the entry's
 * position, from 0 to 222. FormatAddin replaces versionHeader with a new Dictionary on every call,
 * so entries from an earlier call are dropped rather than merged. Entries are written through the
 * indexer, not Add, so a key produced more than once keeps the value of its last write instead of
 * throwing. When repeated arguments return equal strings, later positions overwrite earlier ones,
 * and a few values in the 0 to 222 range end up with no key.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	partial class QueueService : PaneService
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is to rebuild versionHeader. Calling
		/// it again gives the same table only if DisableDevice returns the same strings for the
		/// same arguments. Each assignment below depends on the call before it only when two calls
		/// produce an equal key, because then the later one wins.
		/// </summary>
		private static void FormatAddin()
		{
			// The new dictionary uses the default string comparer, so keys match by exact,
			// case-sensitive ordinal equality. The field points to this empty instance from here
			// on, and the entries appear in it one at a time as the lines below run. If
			// DisableDevice ever returned null, the indexer would throw ArgumentNullException and
			// leave the table partly filled.
			versionHeader = new Dictionary<String, int>();
			// Each value is the entry's running position, not a value derived from the argument.
			// For example, the string from argument 30922 maps to 0 and the string from 30933 maps
			// to 1. Inserting an entry anywhere but the end would shift every later value by one,
			// so new keys belong at the end.
			versionHeader[SymbolLoader.DisableDevice(30922)] = 0;
			versionHeader[SymbolLoader.DisableDevice(30933)] = 1;
			versionHeader[SymbolLoader.DisableDevice(30946)] = 2;
			versionHeader[SymbolLoader.DisableDevice(30963)] = 3;
			versionHeader[SymbolLoader.DisableDevice(30984)] = 4;
			versionHeader[SymbolLoader.DisableDevice(30997)] = 5;
			versionHeader[SymbolLoader.DisableDevice(31012)] = 6;
			// The arguments mostly rise with the values in this run, but not always: 31807 sits
			// between 31012 and 31052. The value is still taken from position, so this key maps to
			// 7 whatever its argument.
			versionHeader[SymbolLoader.DisableDevice(31807)] = 7;
			versionHeader[SymbolLoader.DisableDevice(31052)] = 8;
			versionHeader[SymbolLoader.DisableDevice(31071)] = 9;
			versionHeader[SymbolLoader.DisableDevice(31092)] = 10;
			versionHeader[SymbolLoader.DisableDevice(31109)] = 11;
			versionHeader[SymbolLoader.DisableDevice(31118)] = 12;
			versionHeader[SymbolLoader.DisableDevice(31129)] = 13;
			versionHeader[SymbolLoader.DisableDevice(31142)] = 14;
			versionHeader[SymbolLoader.DisableDevice(31155)] = 15;
			versionHeader[SymbolLoader.DisableDevice(31166)] = 16;
			versionHeader[SymbolLoader.DisableDevice(31175)] = 17;
			versionHeader[SymbolLoader.DisableDevice(31182)] = 18;
			versionHeader[SymbolLoader.DisableDevice(31189)] = 19;
			versionHeader[SymbolLoader.DisableDevice(31200)] = 20;
			versionHeader[SymbolLoader.DisableDevice(31209)] = 21;
			versionHeader[SymbolLoader.DisableDevice(31218)] = 22;
			versionHeader[SymbolLoader.DisableDevice(31225)] = 23;
			versionHeader[SymbolLoader.DisableDevice(31236)] = 24;
			versionHeader[SymbolLoader.DisableDevice(31247)] = 25;
			versionHeader[SymbolLoader.DisableDevice(31256)] = 26;
			versionHeader[SymbolLoader.DisableDevice(31267)] = 27;
			versionHeader[SymbolLoader.DisableDevice(31286)] = 28;
			versionHeader[SymbolLoader.DisableDevice(31295)] = 29;
			versionHeader[SymbolLoader.DisableDevice(31306)] = 30;
			versionHeader[SymbolLoader.DisableDevice(31321)] = 31;
			versionHeader[SymbolLoader.DisableDevice(31338)] = 32;
			versionHeader[SymbolLoader.DisableDevice(31343)] = 33;
			versionHeader[SymbolLoader.DisableDevice(31346)] = 34;
			versionHeader[SymbolLoader.DisableDevice(31349)] = 35;
			versionHeader[SymbolLoader.DisableDevice(31352)] = 36;
			versionHeader[SymbolLoader.DisableDevice(31355)] = 37;
			versionHeader[SymbolLoader.DisableDevice(31358)] = 38;
			versionHeader[SymbolLoader.DisableDevice(31361)] = 39;
			// A small argument such as 166 here, or 163 at value 54, does not change how values
			// are assigned. The key still gets its positional value, 40 in this case.
			versionHeader[SymbolLoader.DisableDevice(166)] = 40;
			versionHeader[SymbolLoader.DisableDevice(31364)] = 41;
			versionHeader[SymbolLoader.DisableDevice(31367)] = 42;
			versionHeader[SymbolLoader.DisableDevice(31370)] = 43;
			versionHeader[SymbolLoader.DisableDevice(31373)] = 44;
			versionHeader[SymbolLoader.DisableDevice(31376)] = 45;
			versionHeader[SymbolLoader.DisableDevice(31379)] = 46;
			versionHeader[SymbolLoader.DisableDevice(31382)] = 47;
			versionHeader[SymbolLoader.DisableDevice(31385)] = 48;
			versionHeader[SymbolLoader.DisableDevice(31388)] = 49;
			versionHeader[SymbolLoader.DisableDevice(31391)] = 50;
			versionHeader[SymbolLoader.DisableDevice(31394)] = 51;
			versionHeader[SymbolLoader.DisableDevice(31397)] = 52;
			versionHeader[SymbolLoader.DisableDevice(31400)] = 53;
			versionHeader[SymbolLoader.DisableDevice(163)] = 54;
			versionHeader[SymbolLoader.DisableDevice(31403)] = 55;
			versionHeader[SymbolLoader.DisableDevice(31406)] = 56;
			versionHeader[SymbolLoader.DisableDevice(31409)] = 57;
			versionHeader[SymbolLoader.DisableDevice(31412)] = 58;
			versionHeader[SymbolLoader.DisableDevice(31415)] = 59;
			versionHeader[SymbolLoader.DisableDevice(31438)] = 60;
			versionHeader[SymbolLoader.DisableDevice(31457)] = 61;
			versionHeader[SymbolLoader.DisableDevice(31482)] = 62;
			versionHeader[SymbolLoader.DisableDevice(31505)] = 63;
			// The value written here is 64. It comes only from the order of assignments, not from
			// the argument 32229.
			versionHeader[SymbolLoader.DisableDevice(32229)] = 64;
			versionHeader[SymbolLoader.DisableDevice(31545)] = 65;
			versionHeader[SymbolLoader.DisableDevice(31548)] = 66;
			versionHeader[SymbolLoader.DisableDevice(31551)] = 67;
			versionHeader[SymbolLoader.DisableDevice(31554)] = 68;
			versionHeader[SymbolLoader.DisableDevice(31557)] = 69;
			versionHeader[SymbolLoader.DisableDevice(31560)] = 70;
			versionHeader[SymbolLoader.DisableDevice(31563)] = 71;
			versionHeader[SymbolLoader.DisableDevice(31566)] = 72;
			versionHeader[SymbolLoader.DisableDevice(31569)] = 73;
			versionHeader[SymbolLoader.DisableDevice(31572)] = 74;
			versionHeader[SymbolLoader.DisableDevice(31575)] = 75;
			versionHeader[SymbolLoader.DisableDevice(31578)] = 76;
			versionHeader[SymbolLoader.DisableDevice(31581)] = 77;
			versionHeader[SymbolLoader.DisableDevice(31584)] = 78;
			versionHeader[SymbolLoader.DisableDevice(31587)] = 79;
			versionHeader[SymbolLoader.DisableDevice(31590)] = 80;
			versionHeader[SymbolLoader.DisableDevice(31593)] = 81;
			versionHeader[SymbolLoader.DisableDevice(31596)] = 82;
			versionHeader[SymbolLoader.DisableDevice(31599)] = 83;
			versionHeader[SymbolLoader.DisableDevice(31602)] = 84;
			versionHeader[SymbolLoader.DisableDevice(31605)] = 85;
			versionHeader[SymbolLoader.DisableDevice(31608)] = 86;
			versionHeader[SymbolLoader.DisableDevice(31611)] = 87;
			versionHeader[SymbolLoader.DisableDevice(31614)] = 88;
			versionHeader[SymbolLoader.DisableDevice(31617)] = 89;
			versionHeader[SymbolLoader.DisableDevice(31620)] = 90;
			versionHeader[SymbolLoader.DisableDevice(31623)] = 91;
			versionHeader[SymbolLoader.DisableDevice(31642)] = 92;
			versionHeader[SymbolLoader.DisableDevice(31649)] = 93;
			versionHeader[SymbolLoader.DisableDevice(31670)] = 94;
			// Argument 32041 first appears here with value 95. It is passed again for values 97,
			// 109, 111, 112, 117 and 125. If each call returns the same string, each write
			// replaces the last, and a lookup of that key gives 125. Values 95, 97, 109, 111, 112
			// and 117 are then held by no key.
			versionHeader[SymbolLoader.DisableDevice(32041)] = 95;
			versionHeader[SymbolLoader.DisableDevice(38015)] = 96;
			// This is the second write with argument 32041. With an equal string it replaces 95
			// with 97, because the dictionary indexer overwrites an existing key.
			versionHeader[SymbolLoader.DisableDevice(32041)] = 97;
			versionHeader[SymbolLoader.DisableDevice(32054)] = 98;
			versionHeader[SymbolLoader.DisableDevice(31762)] = 99;
			versionHeader[SymbolLoader.DisableDevice(32083)] = 100;
			versionHeader[SymbolLoader.DisableDevice(32164)] = 101;
			versionHeader[SymbolLoader.DisableDevice(31961)] = 102;
			versionHeader[SymbolLoader.DisableDevice(31974)] = 103;
			versionHeader[SymbolLoader.DisableDevice(32251)] = 104;
			versionHeader[SymbolLoader.DisableDevice(32181)] = 105;
			versionHeader[SymbolLoader.DisableDevice(33275)] = 106;
			versionHeader[SymbolLoader.DisableDevice(31882)] = 107;
			versionHeader[SymbolLoader.DisableDevice(32483)] = 108;
			// This is another repeat of 32041. Its 109 is overwritten again by the writes for 111,
			// 112, 117 and finally 125.
			versionHeader[SymbolLoader.DisableDevice(32041)] = 109;
			versionHeader[SymbolLoader.DisableDevice(33388)] = 110;
			versionHeader[SymbolLoader.DisableDevice(32041)] = 111;
			versionHeader[SymbolLoader.DisableDevice(32041)] = 112;
			versionHeader[SymbolLoader.DisableDevice(31526)] = 113;
			versionHeader[SymbolLoader.DisableDevice(31031)] = 114;
			versionHeader[SymbolLoader.DisableDevice(31830)] = 115;
			versionHeader[SymbolLoader.DisableDevice(32108)] = 116;
			versionHeader[SymbolLoader.DisableDevice(32041)] = 117;
			versionHeader[SymbolLoader.DisableDevice(31948)] = 118;
			versionHeader[SymbolLoader.DisableDevice(32416)] = 119;
			versionHeader[SymbolLoader.DisableDevice(32272)] = 120;
			versionHeader[SymbolLoader.DisableDevice(32636)] = 121;
			versionHeader[SymbolLoader.DisableDevice(33740)] = 122;
			versionHeader[SymbolLoader.DisableDevice(31909)] = 123;
			versionHeader[SymbolLoader.DisableDevice(32561)] = 124;
			// This is the last use of argument 32041 in the method. If the strings are equal, 125
			// is the value that key keeps when the method returns.
			versionHeader[SymbolLoader.DisableDevice(32041)] = 125;
			versionHeader[SymbolLoader.DisableDevice(33853)] = 126;
			versionHeader[SymbolLoader.DisableDevice(33369)] = 127;
			versionHeader[SymbolLoader.DisableDevice(31691)] = 128;
			versionHeader[SymbolLoader.DisableDevice(31712)] = 129;
			versionHeader[SymbolLoader.DisableDevice(31721)] = 130;
			versionHeader[SymbolLoader.DisableDevice(31790)] = 131;
			versionHeader[SymbolLoader.DisableDevice(31755)] = 132;
			versionHeader[SymbolLoader.DisableDevice(32741)] = 133;
			versionHeader[SymbolLoader.DisableDevice(31775)] = 134;
			versionHeader[SymbolLoader.DisableDevice(32326)] = 135;
			versionHeader[SymbolLoader.DisableDevice(32917)] = 136;
			versionHeader[SymbolLoader.DisableDevice(32434)] = 137;
			versionHeader[SymbolLoader.DisableDevice(31855)] = 138;
			versionHeader[SymbolLoader.DisableDevice(32610)] = 139;
			// Argument 31129 was already used for value 13. With an equal string, this write
			// replaces 13 with 140, and no key keeps 13.
			versionHeader[SymbolLoader.DisableDevice(31129)] = 140;
			versionHeader[SymbolLoader.DisableDevice(32834)] = 141;
			versionHeader[SymbolLoader.DisableDevice(32283)] = 142;
			versionHeader[SymbolLoader.DisableDevice(32760)] = 143;
			versionHeader[SymbolLoader.DisableDevice(32677)] = 144;
			versionHeader[SymbolLoader.DisableDevice(32811)] = 145;
			versionHeader[SymbolLoader.DisableDevice(32890)] = 146;
			versionHeader[SymbolLoader.DisableDevice(32240)] = 147;
			versionHeader[SymbolLoader.DisableDevice(32631)] = 148;
			versionHeader[SymbolLoader.DisableDevice(32022)] = 149;
			versionHeader[SymbolLoader.DisableDevice(31993)] = 150;
			versionHeader[SymbolLoader.DisableDevice(32352)] = 151;
			versionHeader[SymbolLoader.DisableDevice(32587)] = 152;
			versionHeader[SymbolLoader.DisableDevice(32488)] = 153;
			versionHeader[SymbolLoader.DisableDevice(32135)] = 154;
			versionHeader[SymbolLoader.DisableDevice(32707)] = 155;
			versionHeader[SymbolLoader.DisableDevice(32662)] = 156;
			versionHeader[SymbolLoader.DisableDevice(32784)] = 157;
			// From value 96 onward the arguments jump around rather than rising. Only the order of
			// these lines sets each value, so reordering the lines would change which string maps
			// to which number.
			versionHeader[SymbolLoader.DisableDevice(32204)] = 158;
			versionHeader[SymbolLoader.DisableDevice(32991)] = 159;
			versionHeader[SymbolLoader.DisableDevice(32936)] = 160;
			versionHeader[SymbolLoader.DisableDevice(32949)] = 161;
			versionHeader[SymbolLoader.DisableDevice(33015)] = 162;
			versionHeader[SymbolLoader.DisableDevice(32972)] = 163;
			versionHeader[SymbolLoader.DisableDevice(33004)] = 164;
			versionHeader[SymbolLoader.DisableDevice(32429)] = 165;
			versionHeader[SymbolLoader.DisableDevice(33028)] = 166;
			versionHeader[SymbolLoader.DisableDevice(33100)] = 167;
			versionHeader[SymbolLoader.DisableDevice(33045)] = 168;
			versionHeader[SymbolLoader.DisableDevice(33058)] = 169;
			versionHeader[SymbolLoader.DisableDevice(33081)] = 170;
			versionHeader[SymbolLoader.DisableDevice(33168)] = 171;
			versionHeader[SymbolLoader.DisableDevice(33113)] = 172;
			versionHeader[SymbolLoader.DisableDevice(33126)] = 173;
			versionHeader[SymbolLoader.DisableDevice(33149)] = 174;
			versionHeader[SymbolLoader.DisableDevice(32655)] = 175;
			versionHeader[SymbolLoader.DisableDevice(33181)] = 176;
			versionHeader[SymbolLoader.DisableDevice(33249)] = 177;
			versionHeader[SymbolLoader.DisableDevice(33194)] = 178;
			versionHeader[SymbolLoader.DisableDevice(33207)] = 179;
			versionHeader[SymbolLoader.DisableDevice(33262)] = 180;
			versionHeader[SymbolLoader.DisableDevice(33230)] = 181;
			versionHeader[SymbolLoader.DisableDevice(32873)] = 182;
			versionHeader[SymbolLoader.DisableDevice(32470)] = 183;
			versionHeader[SymbolLoader.DisableDevice(33343)] = 184;
			versionHeader[SymbolLoader.DisableDevice(33288)] = 185;
			versionHeader[SymbolLoader.DisableDevice(33301)] = 186;
			versionHeader[SymbolLoader.DisableDevice(33324)] = 187;
			versionHeader[SymbolLoader.DisableDevice(33356)] = 188;
			versionHeader[SymbolLoader.DisableDevice(32696)] = 189;
			versionHeader[SymbolLoader.DisableDevice(32566)] = 190;
			versionHeader[SymbolLoader.DisableDevice(33456)] = 191;
			versionHeader[SymbolLoader.DisableDevice(33401)] = 192;
			versionHeader[SymbolLoader.DisableDevice(33414)] = 193;
			versionHeader[SymbolLoader.DisableDevice(33480)] = 194;
			versionHeader[SymbolLoader.DisableDevice(33437)] = 195;
			versionHeader[SymbolLoader.DisableDevice(33469)] = 196;
			versionHeader[SymbolLoader.DisableDevice(32513)] = 197;
			versionHeader[SymbolLoader.DisableDevice(33493)] = 198;
			versionHeader[SymbolLoader.DisableDevice(33565)] = 199;
			versionHeader[SymbolLoader.DisableDevice(33510)] = 200;
			versionHeader[SymbolLoader.DisableDevice(33523)] = 201;
			versionHeader[SymbolLoader.DisableDevice(33546)] = 202;
			versionHeader[SymbolLoader.DisableDevice(33633)] = 203;
			versionHeader[SymbolLoader.DisableDevice(33578)] = 204;
			versionHeader[SymbolLoader.DisableDevice(33591)] = 205;
			versionHeader[SymbolLoader.DisableDevice(33614)] = 206;
			versionHeader[SymbolLoader.DisableDevice(32866)] = 207;
			versionHeader[SymbolLoader.DisableDevice(33646)] = 208;
			versionHeader[SymbolLoader.DisableDevice(33714)] = 209;
			versionHeader[SymbolLoader.DisableDevice(33659)] = 210;
			versionHeader[SymbolLoader.DisableDevice(33672)] = 211;
			versionHeader[SymbolLoader.DisableDevice(33727)] = 212;
			versionHeader[SymbolLoader.DisableDevice(33695)] = 213;
			versionHeader[SymbolLoader.DisableDevice(32728)] = 214;
			versionHeader[SymbolLoader.DisableDevice(32548)] = 215;
			versionHeader[SymbolLoader.DisableDevice(33808)] = 216;
			versionHeader[SymbolLoader.DisableDevice(33753)] = 217;
			versionHeader[SymbolLoader.DisableDevice(33766)] = 218;
			versionHeader[SymbolLoader.DisableDevice(33789)] = 219;
			versionHeader[SymbolLoader.DisableDevice(33821)] = 220;
			versionHeader[SymbolLoader.DisableDevice(32773)] = 221;
			// This is the final and highest value, 222. The method writes 223 times, so the table
			// holds at most 223 keys. It holds 216 if the repeated arguments 32041 and 31129 each
			// return one string and all other arguments return distinct strings.
			versionHeader[SymbolLoader.DisableDevice(33834)] = 222;
		}
	}
}
