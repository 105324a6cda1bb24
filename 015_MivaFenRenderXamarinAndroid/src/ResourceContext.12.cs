/*
 * Builds a static lookup from strings to small integer indices, which code reading `previousNode`
 * can use to turn a string into a position number. `CheckAssembly` creates a new
 * `Dictionary<string, int>`, stores it in the shared static field `previousNode` at once, and then
 * fills it one assignment at a time. Each key is whatever `ClientSettings.UnregisterIcon` returns
 * for a fixed integer argument, and the values run from 0 to 222 in the order of the assignments.
 * Some arguments repeat, and a later assignment to an existing key replaces the earlier value, so
 * the finished map holds fewer entries than there are assignments.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	/// <exclude/>
	partial class ResourceContext : QueueCollection
	{
		/// <summary>
		/// Rebuilds the `previousNode` map from scratch on every call instead of adding to the old
		/// one, so running it twice yields the same contents as running it once. It takes no input
		/// and returns nothing; its only effect is the new dictionary left in the static field,
		/// plus whatever `UnregisterIcon` itself does for each of its 223 calls.
		/// </summary>
		private static void CheckAssembly()
		{
			// The field is replaced before any entry is added, so anything reading `previousNode`
			// while this method runs, or after a throw partway through, sees a partly filled map.
			// The dictionary uses the default string comparer, which is ordinal and
			// case-sensitive: two keys that differ only in letter case count as separate entries.
			ResourceContext.previousNode = new Dictionary<string, int>();
			// Each line uses the indexer rather than `Add`, so a key that has already been stored
			// does not throw; its value is overwritten instead. A null key would still throw
			// `ArgumentNullException` and end the fill at that line. Values follow source order,
			// so moving or inserting a line changes the index of every entry after it.
			previousNode[ClientSettings.UnregisterIcon(30922)] = 0;
			previousNode[ClientSettings.UnregisterIcon(30933)] = 1;
			previousNode[ClientSettings.UnregisterIcon(30946)] = 2;
			previousNode[ClientSettings.UnregisterIcon(30963)] = 3;
			previousNode[ClientSettings.UnregisterIcon(30984)] = 4;
			previousNode[ClientSettings.UnregisterIcon(30997)] = 5;
			previousNode[ClientSettings.UnregisterIcon(31012)] = 6;
			previousNode[ClientSettings.UnregisterIcon(31807)] = 7;
			previousNode[ClientSettings.UnregisterIcon(31052)] = 8;
			previousNode[ClientSettings.UnregisterIcon(31071)] = 9;
			previousNode[ClientSettings.UnregisterIcon(31092)] = 10;
			previousNode[ClientSettings.UnregisterIcon(31109)] = 11;
			previousNode[ClientSettings.UnregisterIcon(31118)] = 12;
			// The argument 31129 also appears later, at the assignment of 140. Because that later
			// assignment overwrites this one, a lookup of this string returns 140, not 13, and no
			// key keeps the value 13 unless another argument returns the same string.
			previousNode[ClientSettings.UnregisterIcon(31129)] = 13;
			previousNode[ClientSettings.UnregisterIcon(31142)] = 14;
			previousNode[ClientSettings.UnregisterIcon(31155)] = 15;
			previousNode[ClientSettings.UnregisterIcon(31166)] = 16;
			previousNode[ClientSettings.UnregisterIcon(31175)] = 17;
			previousNode[ClientSettings.UnregisterIcon(31182)] = 18;
			previousNode[ClientSettings.UnregisterIcon(31189)] = 19;
			previousNode[ClientSettings.UnregisterIcon(31200)] = 20;
			previousNode[ClientSettings.UnregisterIcon(31209)] = 21;
			previousNode[ClientSettings.UnregisterIcon(31218)] = 22;
			previousNode[ClientSettings.UnregisterIcon(31225)] = 23;
			previousNode[ClientSettings.UnregisterIcon(31236)] = 24;
			previousNode[ClientSettings.UnregisterIcon(31247)] = 25;
			previousNode[ClientSettings.UnregisterIcon(31256)] = 26;
			previousNode[ClientSettings.UnregisterIcon(31267)] = 27;
			previousNode[ClientSettings.UnregisterIcon(31286)] = 28;
			previousNode[ClientSettings.UnregisterIcon(31295)] = 29;
			previousNode[ClientSettings.UnregisterIcon(31306)] = 30;
			previousNode[ClientSettings.UnregisterIcon(31321)] = 31;
			previousNode[ClientSettings.UnregisterIcon(31338)] = 32;
			previousNode[ClientSettings.UnregisterIcon(31343)] = 33;
			previousNode[ClientSettings.UnregisterIcon(31346)] = 34;
			previousNode[ClientSettings.UnregisterIcon(31349)] = 35;
			previousNode[ClientSettings.UnregisterIcon(31352)] = 36;
			previousNode[ClientSettings.UnregisterIcon(31355)] = 37;
			previousNode[ClientSettings.UnregisterIcon(31358)] = 38;
			previousNode[ClientSettings.UnregisterIcon(31361)] = 39;
			// Arguments are not in numeric order and are not spaced evenly. Small values such as
			// 166 here, and 163 further down, sit among five-digit ones. The index an entry
			// receives depends only on where its line stands, not on the size of its argument.
			previousNode[ClientSettings.UnregisterIcon(166)] = 40;
			previousNode[ClientSettings.UnregisterIcon(31364)] = 41;
			previousNode[ClientSettings.UnregisterIcon(31367)] = 42;
			previousNode[ClientSettings.UnregisterIcon(31370)] = 43;
			previousNode[ClientSettings.UnregisterIcon(31373)] = 44;
			previousNode[ClientSettings.UnregisterIcon(31376)] = 45;
			previousNode[ClientSettings.UnregisterIcon(31379)] = 46;
			previousNode[ClientSettings.UnregisterIcon(31382)] = 47;
			previousNode[ClientSettings.UnregisterIcon(31385)] = 48;
			previousNode[ClientSettings.UnregisterIcon(31388)] = 49;
			previousNode[ClientSettings.UnregisterIcon(31391)] = 50;
			previousNode[ClientSettings.UnregisterIcon(31394)] = 51;
			previousNode[ClientSettings.UnregisterIcon(31397)] = 52;
			previousNode[ClientSettings.UnregisterIcon(31400)] = 53;
			previousNode[ClientSettings.UnregisterIcon(163)] = 54;
			previousNode[ClientSettings.UnregisterIcon(31403)] = 55;
			previousNode[ClientSettings.UnregisterIcon(31406)] = 56;
			previousNode[ClientSettings.UnregisterIcon(31409)] = 57;
			previousNode[ClientSettings.UnregisterIcon(31412)] = 58;
			previousNode[ClientSettings.UnregisterIcon(31415)] = 59;
			previousNode[ClientSettings.UnregisterIcon(31438)] = 60;
			previousNode[ClientSettings.UnregisterIcon(31457)] = 61;
			previousNode[ClientSettings.UnregisterIcon(31482)] = 62;
			previousNode[ClientSettings.UnregisterIcon(31505)] = 63;
			previousNode[ClientSettings.UnregisterIcon(32229)] = 64;
			previousNode[ClientSettings.UnregisterIcon(31545)] = 65;
			previousNode[ClientSettings.UnregisterIcon(31548)] = 66;
			previousNode[ClientSettings.UnregisterIcon(31551)] = 67;
			previousNode[ClientSettings.UnregisterIcon(31554)] = 68;
			previousNode[ClientSettings.UnregisterIcon(31557)] = 69;
			previousNode[ClientSettings.UnregisterIcon(31560)] = 70;
			previousNode[ClientSettings.UnregisterIcon(31563)] = 71;
			previousNode[ClientSettings.UnregisterIcon(31566)] = 72;
			previousNode[ClientSettings.UnregisterIcon(31569)] = 73;
			previousNode[ClientSettings.UnregisterIcon(31572)] = 74;
			previousNode[ClientSettings.UnregisterIcon(31575)] = 75;
			previousNode[ClientSettings.UnregisterIcon(31578)] = 76;
			previousNode[ClientSettings.UnregisterIcon(31581)] = 77;
			previousNode[ClientSettings.UnregisterIcon(31584)] = 78;
			previousNode[ClientSettings.UnregisterIcon(31587)] = 79;
			previousNode[ClientSettings.UnregisterIcon(31590)] = 80;
			previousNode[ClientSettings.UnregisterIcon(31593)] = 81;
			previousNode[ClientSettings.UnregisterIcon(31596)] = 82;
			previousNode[ClientSettings.UnregisterIcon(31599)] = 83;
			previousNode[ClientSettings.UnregisterIcon(31602)] = 84;
			previousNode[ClientSettings.UnregisterIcon(31605)] = 85;
			previousNode[ClientSettings.UnregisterIcon(31608)] = 86;
			previousNode[ClientSettings.UnregisterIcon(31611)] = 87;
			previousNode[ClientSettings.UnregisterIcon(31614)] = 88;
			previousNode[ClientSettings.UnregisterIcon(31617)] = 89;
			previousNode[ClientSettings.UnregisterIcon(31620)] = 90;
			previousNode[ClientSettings.UnregisterIcon(31623)] = 91;
			previousNode[ClientSettings.UnregisterIcon(31642)] = 92;
			previousNode[ClientSettings.UnregisterIcon(31649)] = 93;
			previousNode[ClientSettings.UnregisterIcon(31670)] = 94;
			// The argument 32041 is used seven times, for the values 95, 97, 109, 111, 112, 117
			// and 125. Each later assignment replaces the one before, so after the method finishes
			// this string maps to 125. The indices 95, 97, 109, 111, 112 and 117 are then held by
			// no key, unless other arguments happen to return this same string.
			previousNode[ClientSettings.UnregisterIcon(32041)] = 95;
			previousNode[ClientSettings.UnregisterIcon(38015)] = 96;
			// The second use of 32041 overwrites the value 95 stored two lines earlier with 97. In
			// between, 38015 received 96 as a separate key.
			previousNode[ClientSettings.UnregisterIcon(32041)] = 97;
			previousNode[ClientSettings.UnregisterIcon(32054)] = 98;
			previousNode[ClientSettings.UnregisterIcon(31762)] = 99;
			previousNode[ClientSettings.UnregisterIcon(32083)] = 100;
			previousNode[ClientSettings.UnregisterIcon(32164)] = 101;
			previousNode[ClientSettings.UnregisterIcon(31961)] = 102;
			previousNode[ClientSettings.UnregisterIcon(31974)] = 103;
			previousNode[ClientSettings.UnregisterIcon(32251)] = 104;
			previousNode[ClientSettings.UnregisterIcon(32181)] = 105;
			previousNode[ClientSettings.UnregisterIcon(33275)] = 106;
			previousNode[ClientSettings.UnregisterIcon(31882)] = 107;
			previousNode[ClientSettings.UnregisterIcon(32483)] = 108;
			// The third use of 32041 replaces 97 with 109. Two more follow at 111 and 112, and for
			// that key only the last assignment matters.
			previousNode[ClientSettings.UnregisterIcon(32041)] = 109;
			previousNode[ClientSettings.UnregisterIcon(33388)] = 110;
			previousNode[ClientSettings.UnregisterIcon(32041)] = 111;
			previousNode[ClientSettings.UnregisterIcon(32041)] = 112;
			previousNode[ClientSettings.UnregisterIcon(31526)] = 113;
			previousNode[ClientSettings.UnregisterIcon(31031)] = 114;
			previousNode[ClientSettings.UnregisterIcon(31830)] = 115;
			previousNode[ClientSettings.UnregisterIcon(32108)] = 116;
			previousNode[ClientSettings.UnregisterIcon(32041)] = 117;
			previousNode[ClientSettings.UnregisterIcon(31948)] = 118;
			previousNode[ClientSettings.UnregisterIcon(32416)] = 119;
			previousNode[ClientSettings.UnregisterIcon(32272)] = 120;
			previousNode[ClientSettings.UnregisterIcon(32636)] = 121;
			previousNode[ClientSettings.UnregisterIcon(33740)] = 122;
			previousNode[ClientSettings.UnregisterIcon(31909)] = 123;
			previousNode[ClientSettings.UnregisterIcon(32561)] = 124;
			// This is the last use of 32041, so 125 is the value that stays for its string.
			// Removing this line would leave that string mapped to 117, the value from the
			// previous use.
			previousNode[ClientSettings.UnregisterIcon(32041)] = 125;
			previousNode[ClientSettings.UnregisterIcon(33853)] = 126;
			previousNode[ClientSettings.UnregisterIcon(33369)] = 127;
			previousNode[ClientSettings.UnregisterIcon(31691)] = 128;
			previousNode[ClientSettings.UnregisterIcon(31712)] = 129;
			previousNode[ClientSettings.UnregisterIcon(31721)] = 130;
			previousNode[ClientSettings.UnregisterIcon(31790)] = 131;
			previousNode[ClientSettings.UnregisterIcon(31755)] = 132;
			previousNode[ClientSettings.UnregisterIcon(32741)] = 133;
			previousNode[ClientSettings.UnregisterIcon(31775)] = 134;
			previousNode[ClientSettings.UnregisterIcon(32326)] = 135;
			previousNode[ClientSettings.UnregisterIcon(32917)] = 136;
			previousNode[ClientSettings.UnregisterIcon(32434)] = 137;
			previousNode[ClientSettings.UnregisterIcon(31855)] = 138;
			previousNode[ClientSettings.UnregisterIcon(32610)] = 139;
			// The second use of 31129, which first appeared at 13. From here on its string
			// resolves to 140. If code matches on the number 13, it will not find this key.
			previousNode[ClientSettings.UnregisterIcon(31129)] = 140;
			previousNode[ClientSettings.UnregisterIcon(32834)] = 141;
			previousNode[ClientSettings.UnregisterIcon(32283)] = 142;
			previousNode[ClientSettings.UnregisterIcon(32760)] = 143;
			previousNode[ClientSettings.UnregisterIcon(32677)] = 144;
			previousNode[ClientSettings.UnregisterIcon(32811)] = 145;
			previousNode[ClientSettings.UnregisterIcon(32890)] = 146;
			previousNode[ClientSettings.UnregisterIcon(32240)] = 147;
			previousNode[ClientSettings.UnregisterIcon(32631)] = 148;
			previousNode[ClientSettings.UnregisterIcon(32022)] = 149;
			previousNode[ClientSettings.UnregisterIcon(31993)] = 150;
			previousNode[ClientSettings.UnregisterIcon(32352)] = 151;
			previousNode[ClientSettings.UnregisterIcon(32587)] = 152;
			previousNode[ClientSettings.UnregisterIcon(32488)] = 153;
			previousNode[ClientSettings.UnregisterIcon(32135)] = 154;
			previousNode[ClientSettings.UnregisterIcon(32707)] = 155;
			previousNode[ClientSettings.UnregisterIcon(32662)] = 156;
			previousNode[ClientSettings.UnregisterIcon(32784)] = 157;
			previousNode[ClientSettings.UnregisterIcon(32204)] = 158;
			previousNode[ClientSettings.UnregisterIcon(32991)] = 159;
			previousNode[ClientSettings.UnregisterIcon(32936)] = 160;
			previousNode[ClientSettings.UnregisterIcon(32949)] = 161;
			// Past the 32041 and 31129 repeats, the shown arguments do not repeat. The map can
			// therefore hold at most 216 distinct keys: 223 assignments, minus six repeats of
			// 32041 and one repeat of 31129. It holds fewer if `UnregisterIcon` returns the same
			// string for different numbers.
			previousNode[ClientSettings.UnregisterIcon(33015)] = 162;
			previousNode[ClientSettings.UnregisterIcon(32972)] = 163;
			previousNode[ClientSettings.UnregisterIcon(33004)] = 164;
			previousNode[ClientSettings.UnregisterIcon(32429)] = 165;
			previousNode[ClientSettings.UnregisterIcon(33028)] = 166;
			previousNode[ClientSettings.UnregisterIcon(33100)] = 167;
			previousNode[ClientSettings.UnregisterIcon(33045)] = 168;
			previousNode[ClientSettings.UnregisterIcon(33058)] = 169;
			previousNode[ClientSettings.UnregisterIcon(33081)] = 170;
			previousNode[ClientSettings.UnregisterIcon(33168)] = 171;
			previousNode[ClientSettings.UnregisterIcon(33113)] = 172;
			previousNode[ClientSettings.UnregisterIcon(33126)] = 173;
			previousNode[ClientSettings.UnregisterIcon(33149)] = 174;
			previousNode[ClientSettings.UnregisterIcon(32655)] = 175;
			previousNode[ClientSettings.UnregisterIcon(33181)] = 176;
			previousNode[ClientSettings.UnregisterIcon(33249)] = 177;
			previousNode[ClientSettings.UnregisterIcon(33194)] = 178;
			previousNode[ClientSettings.UnregisterIcon(33207)] = 179;
			previousNode[ClientSettings.UnregisterIcon(33262)] = 180;
			previousNode[ClientSettings.UnregisterIcon(33230)] = 181;
			previousNode[ClientSettings.UnregisterIcon(32873)] = 182;
			previousNode[ClientSettings.UnregisterIcon(32470)] = 183;
			previousNode[ClientSettings.UnregisterIcon(33343)] = 184;
			previousNode[ClientSettings.UnregisterIcon(33288)] = 185;
			previousNode[ClientSettings.UnregisterIcon(33301)] = 186;
			previousNode[ClientSettings.UnregisterIcon(33324)] = 187;
			previousNode[ClientSettings.UnregisterIcon(33356)] = 188;
			previousNode[ClientSettings.UnregisterIcon(32696)] = 189;
			previousNode[ClientSettings.UnregisterIcon(32566)] = 190;
			previousNode[ClientSettings.UnregisterIcon(33456)] = 191;
			previousNode[ClientSettings.UnregisterIcon(33401)] = 192;
			previousNode[ClientSettings.UnregisterIcon(33414)] = 193;
			previousNode[ClientSettings.UnregisterIcon(33480)] = 194;
			previousNode[ClientSettings.UnregisterIcon(33437)] = 195;
			previousNode[ClientSettings.UnregisterIcon(33469)] = 196;
			previousNode[ClientSettings.UnregisterIcon(32513)] = 197;
			previousNode[ClientSettings.UnregisterIcon(33493)] = 198;
			previousNode[ClientSettings.UnregisterIcon(33565)] = 199;
			previousNode[ClientSettings.UnregisterIcon(33510)] = 200;
			previousNode[ClientSettings.UnregisterIcon(33523)] = 201;
			previousNode[ClientSettings.UnregisterIcon(33546)] = 202;
			previousNode[ClientSettings.UnregisterIcon(33633)] = 203;
			previousNode[ClientSettings.UnregisterIcon(33578)] = 204;
			previousNode[ClientSettings.UnregisterIcon(33591)] = 205;
			previousNode[ClientSettings.UnregisterIcon(33614)] = 206;
			previousNode[ClientSettings.UnregisterIcon(32866)] = 207;
			previousNode[ClientSettings.UnregisterIcon(33646)] = 208;
			previousNode[ClientSettings.UnregisterIcon(33714)] = 209;
			previousNode[ClientSettings.UnregisterIcon(33659)] = 210;
			previousNode[ClientSettings.UnregisterIcon(33672)] = 211;
			previousNode[ClientSettings.UnregisterIcon(33727)] = 212;
			previousNode[ClientSettings.UnregisterIcon(33695)] = 213;
			previousNode[ClientSettings.UnregisterIcon(32728)] = 214;
			previousNode[ClientSettings.UnregisterIcon(32548)] = 215;
			previousNode[ClientSettings.UnregisterIcon(33808)] = 216;
			previousNode[ClientSettings.UnregisterIcon(33753)] = 217;
			previousNode[ClientSettings.UnregisterIcon(33766)] = 218;
			previousNode[ClientSettings.UnregisterIcon(33789)] = 219;
			previousNode[ClientSettings.UnregisterIcon(33821)] = 220;
			previousNode[ClientSettings.UnregisterIcon(32773)] = 221;
			// The highest index, 222, goes to the final assignment. A lookup of a string not added
			// above finds no entry, so code reading the map must handle a missing key. The indexer
			// throws `KeyNotFoundException` in that case, and `TryGetValue` returns false.
			previousNode[ClientSettings.UnregisterIcon(33834)] = 222;
		}
	}
}
