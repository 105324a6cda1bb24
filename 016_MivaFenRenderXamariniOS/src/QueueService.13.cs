/*
 * Builds a static lookup table that maps strings to small integers. SortBuilder replaces the
 * shared valuesCount field with a new dictionary and fills it with 223 assignments. Each key is
 * the string SymbolLoader.DisableDevice returns for an integer argument. Each value is an index
 * from 0 to 222 that follows the order of the lines, not the size of the argument. Some arguments
 * repeat, and later assignments replace earlier ones, so the table can end up with fewer entries
 * than assignments and some indices may not appear as values.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using System.Collections.Generic;
	using MivaFen;
	using MivaFen.Content;
	using MivaFen.Content.Fonts;
	using UIKit;
	using CoreGraphics;
	internal partial class QueueService : PaneService
	{
		/// <summary>
		/// Fills valuesCount from scratch on every call. It writes entries through the indexer,
		/// never through Add, so a key that repeats overwrites the earlier entry instead of
		/// throwing. Each value is fixed by the position of its line. For example, the first
		/// assignment passes 30922 and stores 0, and the last passes 33834 and stores 222.
		/// </summary>
		static void SortBuilder ()
		{
			// The field gets a new instance rather than being cleared. Code that still holds the
			// previous dictionary keeps its old contents. The table uses the default string
			// comparer, so keys match case-sensitively and ordinally. Entries go straight into the
			// field one at a time, so anything that reads valuesCount while this method runs sees
			// a partly filled table.
			valuesCount = new Dictionary<string, int>();
			// Each key comes from a DisableDevice call. The Dictionary indexer throws
			// ArgumentNullException for a null key, so a null return from any of these calls stops
			// the build and leaves the later entries unset.
			valuesCount[SymbolLoader.DisableDevice(30922)] = 0;
			valuesCount[SymbolLoader.DisableDevice(30933)] = 1;
			valuesCount[SymbolLoader.DisableDevice(30946)] = 2;
			valuesCount[SymbolLoader.DisableDevice(30963)] = 3;
			valuesCount[SymbolLoader.DisableDevice(30984)] = 4;
			valuesCount[SymbolLoader.DisableDevice(30997)] = 5;
			valuesCount[SymbolLoader.DisableDevice(31012)] = 6;
			valuesCount[SymbolLoader.DisableDevice(31807)] = 7;
			valuesCount[SymbolLoader.DisableDevice(31052)] = 8;
			valuesCount[SymbolLoader.DisableDevice(31071)] = 9;
			valuesCount[SymbolLoader.DisableDevice(31092)] = 10;
			valuesCount[SymbolLoader.DisableDevice(31109)] = 11;
			valuesCount[SymbolLoader.DisableDevice(31118)] = 12;
			valuesCount[SymbolLoader.DisableDevice(31129)] = 13;
			valuesCount[SymbolLoader.DisableDevice(31142)] = 14;
			valuesCount[SymbolLoader.DisableDevice(31155)] = 15;
			// Arguments mostly climb from line to line, but values come from line order alone.
			// Moving or deleting a line changes every index that follows it, so a line's position
			// here is part of the table's meaning.
			valuesCount[SymbolLoader.DisableDevice(31166)] = 16;
			valuesCount[SymbolLoader.DisableDevice(31175)] = 17;
			valuesCount[SymbolLoader.DisableDevice(31182)] = 18;
			valuesCount[SymbolLoader.DisableDevice(31189)] = 19;
			valuesCount[SymbolLoader.DisableDevice(31200)] = 20;
			valuesCount[SymbolLoader.DisableDevice(31209)] = 21;
			valuesCount[SymbolLoader.DisableDevice(31218)] = 22;
			valuesCount[SymbolLoader.DisableDevice(31225)] = 23;
			valuesCount[SymbolLoader.DisableDevice(31236)] = 24;
			valuesCount[SymbolLoader.DisableDevice(31247)] = 25;
			valuesCount[SymbolLoader.DisableDevice(31256)] = 26;
			valuesCount[SymbolLoader.DisableDevice(31267)] = 27;
			valuesCount[SymbolLoader.DisableDevice(31286)] = 28;
			valuesCount[SymbolLoader.DisableDevice(31295)] = 29;
			valuesCount[SymbolLoader.DisableDevice(31306)] = 30;
			valuesCount[SymbolLoader.DisableDevice(31321)] = 31;
			valuesCount[SymbolLoader.DisableDevice(31338)] = 32;
			valuesCount[SymbolLoader.DisableDevice(31343)] = 33;
			valuesCount[SymbolLoader.DisableDevice(31346)] = 34;
			valuesCount[SymbolLoader.DisableDevice(31349)] = 35;
			valuesCount[SymbolLoader.DisableDevice(31352)] = 36;
			valuesCount[SymbolLoader.DisableDevice(31355)] = 37;
			valuesCount[SymbolLoader.DisableDevice(31358)] = 38;
			valuesCount[SymbolLoader.DisableDevice(31361)] = 39;
			// The arguments here and at 54 are far smaller than their neighbours. Even so, the
			// values stay in sequence, 40 here and 54 below, because only position decides the
			// number.
			valuesCount[SymbolLoader.DisableDevice(166)] = 40;
			valuesCount[SymbolLoader.DisableDevice(31364)] = 41;
			valuesCount[SymbolLoader.DisableDevice(31367)] = 42;
			valuesCount[SymbolLoader.DisableDevice(31370)] = 43;
			valuesCount[SymbolLoader.DisableDevice(31373)] = 44;
			valuesCount[SymbolLoader.DisableDevice(31376)] = 45;
			valuesCount[SymbolLoader.DisableDevice(31379)] = 46;
			valuesCount[SymbolLoader.DisableDevice(31382)] = 47;
			valuesCount[SymbolLoader.DisableDevice(31385)] = 48;
			valuesCount[SymbolLoader.DisableDevice(31388)] = 49;
			valuesCount[SymbolLoader.DisableDevice(31391)] = 50;
			valuesCount[SymbolLoader.DisableDevice(31394)] = 51;
			valuesCount[SymbolLoader.DisableDevice(31397)] = 52;
			valuesCount[SymbolLoader.DisableDevice(31400)] = 53;
			valuesCount[SymbolLoader.DisableDevice(163)] = 54;
			valuesCount[SymbolLoader.DisableDevice(31403)] = 55;
			valuesCount[SymbolLoader.DisableDevice(31406)] = 56;
			valuesCount[SymbolLoader.DisableDevice(31409)] = 57;
			valuesCount[SymbolLoader.DisableDevice(31412)] = 58;
			valuesCount[SymbolLoader.DisableDevice(31415)] = 59;
			valuesCount[SymbolLoader.DisableDevice(31438)] = 60;
			valuesCount[SymbolLoader.DisableDevice(31457)] = 61;
			valuesCount[SymbolLoader.DisableDevice(31482)] = 62;
			valuesCount[SymbolLoader.DisableDevice(31505)] = 63;
			valuesCount[SymbolLoader.DisableDevice(32229)] = 64;
			valuesCount[SymbolLoader.DisableDevice(31545)] = 65;
			valuesCount[SymbolLoader.DisableDevice(31548)] = 66;
			valuesCount[SymbolLoader.DisableDevice(31551)] = 67;
			valuesCount[SymbolLoader.DisableDevice(31554)] = 68;
			valuesCount[SymbolLoader.DisableDevice(31557)] = 69;
			valuesCount[SymbolLoader.DisableDevice(31560)] = 70;
			valuesCount[SymbolLoader.DisableDevice(31563)] = 71;
			valuesCount[SymbolLoader.DisableDevice(31566)] = 72;
			valuesCount[SymbolLoader.DisableDevice(31569)] = 73;
			valuesCount[SymbolLoader.DisableDevice(31572)] = 74;
			valuesCount[SymbolLoader.DisableDevice(31575)] = 75;
			valuesCount[SymbolLoader.DisableDevice(31578)] = 76;
			valuesCount[SymbolLoader.DisableDevice(31581)] = 77;
			valuesCount[SymbolLoader.DisableDevice(31584)] = 78;
			valuesCount[SymbolLoader.DisableDevice(31587)] = 79;
			valuesCount[SymbolLoader.DisableDevice(31590)] = 80;
			valuesCount[SymbolLoader.DisableDevice(31593)] = 81;
			valuesCount[SymbolLoader.DisableDevice(31596)] = 82;
			valuesCount[SymbolLoader.DisableDevice(31599)] = 83;
			valuesCount[SymbolLoader.DisableDevice(31602)] = 84;
			valuesCount[SymbolLoader.DisableDevice(31605)] = 85;
			valuesCount[SymbolLoader.DisableDevice(31608)] = 86;
			valuesCount[SymbolLoader.DisableDevice(31611)] = 87;
			valuesCount[SymbolLoader.DisableDevice(31614)] = 88;
			valuesCount[SymbolLoader.DisableDevice(31617)] = 89;
			valuesCount[SymbolLoader.DisableDevice(31620)] = 90;
			valuesCount[SymbolLoader.DisableDevice(31623)] = 91;
			valuesCount[SymbolLoader.DisableDevice(31642)] = 92;
			valuesCount[SymbolLoader.DisableDevice(31649)] = 93;
			valuesCount[SymbolLoader.DisableDevice(31670)] = 94;
			// The argument 32041 is first used here, with value 95. It comes back at 97, 109, 111,
			// 112, 117 and 125. If DisableDevice returns the same string for the same argument,
			// each repeat overwrites this entry, and the key ends up mapped to 125.
			valuesCount[SymbolLoader.DisableDevice(32041)] = 95;
			valuesCount[SymbolLoader.DisableDevice(38015)] = 96;
			// This overwrites the entry made two lines above under the same argument, so 95 no
			// longer survives as a value unless some other key maps to it.
			valuesCount[SymbolLoader.DisableDevice(32041)] = 97;
			valuesCount[SymbolLoader.DisableDevice(32054)] = 98;
			valuesCount[SymbolLoader.DisableDevice(31762)] = 99;
			valuesCount[SymbolLoader.DisableDevice(32083)] = 100;
			valuesCount[SymbolLoader.DisableDevice(32164)] = 101;
			valuesCount[SymbolLoader.DisableDevice(31961)] = 102;
			valuesCount[SymbolLoader.DisableDevice(31974)] = 103;
			valuesCount[SymbolLoader.DisableDevice(32251)] = 104;
			valuesCount[SymbolLoader.DisableDevice(32181)] = 105;
			valuesCount[SymbolLoader.DisableDevice(33275)] = 106;
			valuesCount[SymbolLoader.DisableDevice(31882)] = 107;
			valuesCount[SymbolLoader.DisableDevice(32483)] = 108;
			// This is another 32041 assignment. Only the last one, at 125, decides the final value
			// for that key. Values 95, 97, 109, 111, 112 and 117 are left with no key from this
			// argument, so a reverse lookup for them finds nothing from it.
			valuesCount[SymbolLoader.DisableDevice(32041)] = 109;
			valuesCount[SymbolLoader.DisableDevice(33388)] = 110;
			valuesCount[SymbolLoader.DisableDevice(32041)] = 111;
			valuesCount[SymbolLoader.DisableDevice(32041)] = 112;
			valuesCount[SymbolLoader.DisableDevice(31526)] = 113;
			valuesCount[SymbolLoader.DisableDevice(31031)] = 114;
			valuesCount[SymbolLoader.DisableDevice(31830)] = 115;
			valuesCount[SymbolLoader.DisableDevice(32108)] = 116;
			valuesCount[SymbolLoader.DisableDevice(32041)] = 117;
			valuesCount[SymbolLoader.DisableDevice(31948)] = 118;
			valuesCount[SymbolLoader.DisableDevice(32416)] = 119;
			valuesCount[SymbolLoader.DisableDevice(32272)] = 120;
			valuesCount[SymbolLoader.DisableDevice(32636)] = 121;
			valuesCount[SymbolLoader.DisableDevice(33740)] = 122;
			valuesCount[SymbolLoader.DisableDevice(31909)] = 123;
			valuesCount[SymbolLoader.DisableDevice(32561)] = 124;
			// The last reuse of 32041. Because the indexer replaces rather than adds, this line
			// sets the key's final value to 125.
			valuesCount[SymbolLoader.DisableDevice(32041)] = 125;
			valuesCount[SymbolLoader.DisableDevice(33853)] = 126;
			valuesCount[SymbolLoader.DisableDevice(33369)] = 127;
			valuesCount[SymbolLoader.DisableDevice(31691)] = 128;
			valuesCount[SymbolLoader.DisableDevice(31712)] = 129;
			valuesCount[SymbolLoader.DisableDevice(31721)] = 130;
			valuesCount[SymbolLoader.DisableDevice(31790)] = 131;
			valuesCount[SymbolLoader.DisableDevice(31755)] = 132;
			valuesCount[SymbolLoader.DisableDevice(32741)] = 133;
			valuesCount[SymbolLoader.DisableDevice(31775)] = 134;
			valuesCount[SymbolLoader.DisableDevice(32326)] = 135;
			valuesCount[SymbolLoader.DisableDevice(32917)] = 136;
			valuesCount[SymbolLoader.DisableDevice(32434)] = 137;
			valuesCount[SymbolLoader.DisableDevice(31855)] = 138;
			valuesCount[SymbolLoader.DisableDevice(32610)] = 139;
			// The argument 31129 was used before, at value 13, so this line replaces that entry
			// with 140. After the method returns, that key gives 140, not 13, if the returned
			// string is the same both times.
			valuesCount[SymbolLoader.DisableDevice(31129)] = 140;
			valuesCount[SymbolLoader.DisableDevice(32834)] = 141;
			valuesCount[SymbolLoader.DisableDevice(32283)] = 142;
			valuesCount[SymbolLoader.DisableDevice(32760)] = 143;
			valuesCount[SymbolLoader.DisableDevice(32677)] = 144;
			valuesCount[SymbolLoader.DisableDevice(32811)] = 145;
			valuesCount[SymbolLoader.DisableDevice(32890)] = 146;
			valuesCount[SymbolLoader.DisableDevice(32240)] = 147;
			valuesCount[SymbolLoader.DisableDevice(32631)] = 148;
			valuesCount[SymbolLoader.DisableDevice(32022)] = 149;
			valuesCount[SymbolLoader.DisableDevice(31993)] = 150;
			valuesCount[SymbolLoader.DisableDevice(32352)] = 151;
			valuesCount[SymbolLoader.DisableDevice(32587)] = 152;
			valuesCount[SymbolLoader.DisableDevice(32488)] = 153;
			valuesCount[SymbolLoader.DisableDevice(32135)] = 154;
			valuesCount[SymbolLoader.DisableDevice(32707)] = 155;
			valuesCount[SymbolLoader.DisableDevice(32662)] = 156;
			valuesCount[SymbolLoader.DisableDevice(32784)] = 157;
			valuesCount[SymbolLoader.DisableDevice(32204)] = 158;
			valuesCount[SymbolLoader.DisableDevice(32991)] = 159;
			valuesCount[SymbolLoader.DisableDevice(32936)] = 160;
			valuesCount[SymbolLoader.DisableDevice(32949)] = 161;
			valuesCount[SymbolLoader.DisableDevice(33015)] = 162;
			valuesCount[SymbolLoader.DisableDevice(32972)] = 163;
			valuesCount[SymbolLoader.DisableDevice(33004)] = 164;
			valuesCount[SymbolLoader.DisableDevice(32429)] = 165;
			valuesCount[SymbolLoader.DisableDevice(33028)] = 166;
			valuesCount[SymbolLoader.DisableDevice(33100)] = 167;
			valuesCount[SymbolLoader.DisableDevice(33045)] = 168;
			valuesCount[SymbolLoader.DisableDevice(33058)] = 169;
			valuesCount[SymbolLoader.DisableDevice(33081)] = 170;
			// From here the arguments jump around without any order. Only the assigned value,
			// which still rises by one per line, ties a key to its index.
			valuesCount[SymbolLoader.DisableDevice(33168)] = 171;
			valuesCount[SymbolLoader.DisableDevice(33113)] = 172;
			valuesCount[SymbolLoader.DisableDevice(33126)] = 173;
			valuesCount[SymbolLoader.DisableDevice(33149)] = 174;
			valuesCount[SymbolLoader.DisableDevice(32655)] = 175;
			valuesCount[SymbolLoader.DisableDevice(33181)] = 176;
			valuesCount[SymbolLoader.DisableDevice(33249)] = 177;
			valuesCount[SymbolLoader.DisableDevice(33194)] = 178;
			valuesCount[SymbolLoader.DisableDevice(33207)] = 179;
			valuesCount[SymbolLoader.DisableDevice(33262)] = 180;
			valuesCount[SymbolLoader.DisableDevice(33230)] = 181;
			valuesCount[SymbolLoader.DisableDevice(32873)] = 182;
			valuesCount[SymbolLoader.DisableDevice(32470)] = 183;
			valuesCount[SymbolLoader.DisableDevice(33343)] = 184;
			valuesCount[SymbolLoader.DisableDevice(33288)] = 185;
			valuesCount[SymbolLoader.DisableDevice(33301)] = 186;
			valuesCount[SymbolLoader.DisableDevice(33324)] = 187;
			valuesCount[SymbolLoader.DisableDevice(33356)] = 188;
			valuesCount[SymbolLoader.DisableDevice(32696)] = 189;
			valuesCount[SymbolLoader.DisableDevice(32566)] = 190;
			valuesCount[SymbolLoader.DisableDevice(33456)] = 191;
			valuesCount[SymbolLoader.DisableDevice(33401)] = 192;
			valuesCount[SymbolLoader.DisableDevice(33414)] = 193;
			valuesCount[SymbolLoader.DisableDevice(33480)] = 194;
			valuesCount[SymbolLoader.DisableDevice(33437)] = 195;
			valuesCount[SymbolLoader.DisableDevice(33469)] = 196;
			valuesCount[SymbolLoader.DisableDevice(32513)] = 197;
			valuesCount[SymbolLoader.DisableDevice(33493)] = 198;
			valuesCount[SymbolLoader.DisableDevice(33565)] = 199;
			valuesCount[SymbolLoader.DisableDevice(33510)] = 200;
			valuesCount[SymbolLoader.DisableDevice(33523)] = 201;
			valuesCount[SymbolLoader.DisableDevice(33546)] = 202;
			valuesCount[SymbolLoader.DisableDevice(33633)] = 203;
			valuesCount[SymbolLoader.DisableDevice(33578)] = 204;
			valuesCount[SymbolLoader.DisableDevice(33591)] = 205;
			valuesCount[SymbolLoader.DisableDevice(33614)] = 206;
			valuesCount[SymbolLoader.DisableDevice(32866)] = 207;
			valuesCount[SymbolLoader.DisableDevice(33646)] = 208;
			valuesCount[SymbolLoader.DisableDevice(33714)] = 209;
			valuesCount[SymbolLoader.DisableDevice(33659)] = 210;
			valuesCount[SymbolLoader.DisableDevice(33672)] = 211;
			valuesCount[SymbolLoader.DisableDevice(33727)] = 212;
			valuesCount[SymbolLoader.DisableDevice(33695)] = 213;
			valuesCount[SymbolLoader.DisableDevice(32728)] = 214;
			valuesCount[SymbolLoader.DisableDevice(32548)] = 215;
			valuesCount[SymbolLoader.DisableDevice(33808)] = 216;
			valuesCount[SymbolLoader.DisableDevice(33753)] = 217;
			valuesCount[SymbolLoader.DisableDevice(33766)] = 218;
			valuesCount[SymbolLoader.DisableDevice(33789)] = 219;
			valuesCount[SymbolLoader.DisableDevice(33821)] = 220;
			valuesCount[SymbolLoader.DisableDevice(32773)] = 221;
			// This last assignment gives the highest index, 222. Counting repeats, the 223
			// assignments leave at most 216 distinct keys, assuming equal arguments give equal
			// strings. Different arguments that happen to return the same string would shrink the
			// table further.
			valuesCount[SymbolLoader.DisableDevice(33834)] = 222;
		}
	}
}
