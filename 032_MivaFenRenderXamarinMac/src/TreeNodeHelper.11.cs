/*
 * Rebuilds the static handlerMap lookup, which turns a string key into a small integer index. Each
 * key comes from ComponentLoader.AttachToolbar called with an integer argument. The indices run
 * from 0 to 222 in the order the assignments appear. The method keeps no other state and returns
 * nothing, so code that reads handlerMap afterwards sees the new table. Entries are set through
 * the indexer, so a key produced more than once keeps only the index from its last assignment.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class TreeNodeHelper : ControlConverter
    {
		/// <summary>
		/// Because the method is static and takes no arguments, it rebuilds the one map that every
		/// TreeNodeHelper shares, not one map per instance. Calling it again throws away the
		/// previous table and builds a new one from the same calls. That table is identical only if
		/// AttachToolbar returns the same strings each time.
		/// </summary>
		static void DeleteSolution() {
			// A new dictionary replaces whatever handlerMap held before, so no old entries carry
			// over. It is stored in the field before any entry is added, so code that reads
			// handlerMap while this method runs sees only the entries set so far. The default
			// string comparer is used, so keys match ordinally and case-sensitively.
			handlerMap = new Dictionary<string, int>();
			// Each line uses the indexer setter rather than Add, so a repeated key overwrites its
			// earlier index instead of throwing ArgumentException. A null key returned by
			// AttachToolbar would still throw ArgumentNullException here, and the map would be
			// left partly filled. As an example, looking up the string produced for argument 30922
			// gives 0.
			handlerMap[ComponentLoader.AttachToolbar(30922)] = 0;
			handlerMap[ComponentLoader.AttachToolbar(30933)] = 1;
			handlerMap[ComponentLoader.AttachToolbar(30946)] = 2;
			handlerMap[ComponentLoader.AttachToolbar(30963)] = 3;
			handlerMap[ComponentLoader.AttachToolbar(30984)] = 4;
			handlerMap[ComponentLoader.AttachToolbar(30997)] = 5;
			handlerMap[ComponentLoader.AttachToolbar(31012)] = 6;
			handlerMap[ComponentLoader.AttachToolbar(31807)] = 7;
			handlerMap[ComponentLoader.AttachToolbar(31052)] = 8;
			handlerMap[ComponentLoader.AttachToolbar(31071)] = 9;
			handlerMap[ComponentLoader.AttachToolbar(31092)] = 10;
			handlerMap[ComponentLoader.AttachToolbar(31109)] = 11;
			handlerMap[ComponentLoader.AttachToolbar(31118)] = 12;
			handlerMap[ComponentLoader.AttachToolbar(31129)] = 13;
			handlerMap[ComponentLoader.AttachToolbar(31142)] = 14;
			handlerMap[ComponentLoader.AttachToolbar(31155)] = 15;
			handlerMap[ComponentLoader.AttachToolbar(31166)] = 16;
			handlerMap[ComponentLoader.AttachToolbar(31175)] = 17;
			handlerMap[ComponentLoader.AttachToolbar(31182)] = 18;
			handlerMap[ComponentLoader.AttachToolbar(31189)] = 19;
			handlerMap[ComponentLoader.AttachToolbar(31200)] = 20;
			handlerMap[ComponentLoader.AttachToolbar(31209)] = 21;
			handlerMap[ComponentLoader.AttachToolbar(31218)] = 22;
			handlerMap[ComponentLoader.AttachToolbar(31225)] = 23;
			handlerMap[ComponentLoader.AttachToolbar(31236)] = 24;
			handlerMap[ComponentLoader.AttachToolbar(31247)] = 25;
			handlerMap[ComponentLoader.AttachToolbar(31256)] = 26;
			handlerMap[ComponentLoader.AttachToolbar(31267)] = 27;
			handlerMap[ComponentLoader.AttachToolbar(31286)] = 28;
			handlerMap[ComponentLoader.AttachToolbar(31295)] = 29;
			handlerMap[ComponentLoader.AttachToolbar(31306)] = 30;
			handlerMap[ComponentLoader.AttachToolbar(31321)] = 31;
			handlerMap[ComponentLoader.AttachToolbar(31338)] = 32;
			handlerMap[ComponentLoader.AttachToolbar(31343)] = 33;
			handlerMap[ComponentLoader.AttachToolbar(31346)] = 34;
			handlerMap[ComponentLoader.AttachToolbar(31349)] = 35;
			handlerMap[ComponentLoader.AttachToolbar(31352)] = 36;
			handlerMap[ComponentLoader.AttachToolbar(31355)] = 37;
			handlerMap[ComponentLoader.AttachToolbar(31358)] = 38;
			handlerMap[ComponentLoader.AttachToolbar(31361)] = 39;
			// Argument 166 is far below the values around it, but its index still follows line
			// order and is 40 here. The index comes from where a line sits in this list, not from
			// its argument. Inserting, removing or moving a line shifts the meaning of every index
			// a consumer relies on.
			handlerMap[ComponentLoader.AttachToolbar(166)] = 40;
			handlerMap[ComponentLoader.AttachToolbar(31364)] = 41;
			handlerMap[ComponentLoader.AttachToolbar(31367)] = 42;
			handlerMap[ComponentLoader.AttachToolbar(31370)] = 43;
			handlerMap[ComponentLoader.AttachToolbar(31373)] = 44;
			handlerMap[ComponentLoader.AttachToolbar(31376)] = 45;
			handlerMap[ComponentLoader.AttachToolbar(31379)] = 46;
			handlerMap[ComponentLoader.AttachToolbar(31382)] = 47;
			handlerMap[ComponentLoader.AttachToolbar(31385)] = 48;
			handlerMap[ComponentLoader.AttachToolbar(31388)] = 49;
			handlerMap[ComponentLoader.AttachToolbar(31391)] = 50;
			handlerMap[ComponentLoader.AttachToolbar(31394)] = 51;
			handlerMap[ComponentLoader.AttachToolbar(31397)] = 52;
			handlerMap[ComponentLoader.AttachToolbar(31400)] = 53;
			// Indices 0 through 222 are each assigned exactly once, which makes 223 assignments.
			// The finished map holds one entry per distinct key, so it has fewer than 223 entries
			// whenever two calls return the same string.
			handlerMap[ComponentLoader.AttachToolbar(163)] = 54;
			handlerMap[ComponentLoader.AttachToolbar(31403)] = 55;
			handlerMap[ComponentLoader.AttachToolbar(31406)] = 56;
			handlerMap[ComponentLoader.AttachToolbar(31409)] = 57;
			handlerMap[ComponentLoader.AttachToolbar(31412)] = 58;
			handlerMap[ComponentLoader.AttachToolbar(31415)] = 59;
			handlerMap[ComponentLoader.AttachToolbar(31438)] = 60;
			handlerMap[ComponentLoader.AttachToolbar(31457)] = 61;
			handlerMap[ComponentLoader.AttachToolbar(31482)] = 62;
			handlerMap[ComponentLoader.AttachToolbar(31505)] = 63;
			handlerMap[ComponentLoader.AttachToolbar(32229)] = 64;
			handlerMap[ComponentLoader.AttachToolbar(31545)] = 65;
			handlerMap[ComponentLoader.AttachToolbar(31548)] = 66;
			handlerMap[ComponentLoader.AttachToolbar(31551)] = 67;
			handlerMap[ComponentLoader.AttachToolbar(31554)] = 68;
			handlerMap[ComponentLoader.AttachToolbar(31557)] = 69;
			handlerMap[ComponentLoader.AttachToolbar(31560)] = 70;
			handlerMap[ComponentLoader.AttachToolbar(31563)] = 71;
			handlerMap[ComponentLoader.AttachToolbar(31566)] = 72;
			handlerMap[ComponentLoader.AttachToolbar(31569)] = 73;
			handlerMap[ComponentLoader.AttachToolbar(31572)] = 74;
			handlerMap[ComponentLoader.AttachToolbar(31575)] = 75;
			handlerMap[ComponentLoader.AttachToolbar(31578)] = 76;
			handlerMap[ComponentLoader.AttachToolbar(31581)] = 77;
			handlerMap[ComponentLoader.AttachToolbar(31584)] = 78;
			handlerMap[ComponentLoader.AttachToolbar(31587)] = 79;
			handlerMap[ComponentLoader.AttachToolbar(31590)] = 80;
			handlerMap[ComponentLoader.AttachToolbar(31593)] = 81;
			handlerMap[ComponentLoader.AttachToolbar(31596)] = 82;
			handlerMap[ComponentLoader.AttachToolbar(31599)] = 83;
			handlerMap[ComponentLoader.AttachToolbar(31602)] = 84;
			handlerMap[ComponentLoader.AttachToolbar(31605)] = 85;
			handlerMap[ComponentLoader.AttachToolbar(31608)] = 86;
			handlerMap[ComponentLoader.AttachToolbar(31611)] = 87;
			handlerMap[ComponentLoader.AttachToolbar(31614)] = 88;
			handlerMap[ComponentLoader.AttachToolbar(31617)] = 89;
			handlerMap[ComponentLoader.AttachToolbar(31620)] = 90;
			handlerMap[ComponentLoader.AttachToolbar(31623)] = 91;
			handlerMap[ComponentLoader.AttachToolbar(31642)] = 92;
			handlerMap[ComponentLoader.AttachToolbar(31649)] = 93;
			handlerMap[ComponentLoader.AttachToolbar(31670)] = 94;
			// Argument 32041 is passed here and again for indices 97, 109, 111, 112, 117 and 125.
			// If those calls return the same string, each assignment overwrites the one before.
			// The key then ends up mapped to 125, and indices 95, 97, 109, 111, 112 and 117 cannot
			// be reached through a lookup.
			handlerMap[ComponentLoader.AttachToolbar(32041)] = 95;
			handlerMap[ComponentLoader.AttachToolbar(38015)] = 96;
			// This is the second of the repeated 32041 calls. Under equal strings it overwrites
			// index 95 with 97, and a later line overwrites it again, so the value written here
			// does not survive.
			handlerMap[ComponentLoader.AttachToolbar(32041)] = 97;
			handlerMap[ComponentLoader.AttachToolbar(32054)] = 98;
			handlerMap[ComponentLoader.AttachToolbar(31762)] = 99;
			handlerMap[ComponentLoader.AttachToolbar(32083)] = 100;
			handlerMap[ComponentLoader.AttachToolbar(32164)] = 101;
			handlerMap[ComponentLoader.AttachToolbar(31961)] = 102;
			handlerMap[ComponentLoader.AttachToolbar(31974)] = 103;
			handlerMap[ComponentLoader.AttachToolbar(32251)] = 104;
			handlerMap[ComponentLoader.AttachToolbar(32181)] = 105;
			handlerMap[ComponentLoader.AttachToolbar(33275)] = 106;
			handlerMap[ComponentLoader.AttachToolbar(31882)] = 107;
			handlerMap[ComponentLoader.AttachToolbar(32483)] = 108;
			// This is another repeat of argument 32041. It only matters if AttachToolbar gives a
			// different string for the same argument on different calls; otherwise the value 109
			// is overwritten further down.
			handlerMap[ComponentLoader.AttachToolbar(32041)] = 109;
			handlerMap[ComponentLoader.AttachToolbar(33388)] = 110;
			handlerMap[ComponentLoader.AttachToolbar(32041)] = 111;
			handlerMap[ComponentLoader.AttachToolbar(32041)] = 112;
			handlerMap[ComponentLoader.AttachToolbar(31526)] = 113;
			handlerMap[ComponentLoader.AttachToolbar(31031)] = 114;
			handlerMap[ComponentLoader.AttachToolbar(31830)] = 115;
			handlerMap[ComponentLoader.AttachToolbar(32108)] = 116;
			handlerMap[ComponentLoader.AttachToolbar(32041)] = 117;
			handlerMap[ComponentLoader.AttachToolbar(31948)] = 118;
			handlerMap[ComponentLoader.AttachToolbar(32416)] = 119;
			handlerMap[ComponentLoader.AttachToolbar(32272)] = 120;
			handlerMap[ComponentLoader.AttachToolbar(32636)] = 121;
			handlerMap[ComponentLoader.AttachToolbar(33740)] = 122;
			handlerMap[ComponentLoader.AttachToolbar(31909)] = 123;
			handlerMap[ComponentLoader.AttachToolbar(32561)] = 124;
			// This is the last assignment that uses argument 32041, so 125 is the index that key
			// keeps after the method returns. Adding a line with that argument further down would
			// silently change the value seen by every lookup of the key.
			handlerMap[ComponentLoader.AttachToolbar(32041)] = 125;
			handlerMap[ComponentLoader.AttachToolbar(33853)] = 126;
			handlerMap[ComponentLoader.AttachToolbar(33369)] = 127;
			handlerMap[ComponentLoader.AttachToolbar(31691)] = 128;
			handlerMap[ComponentLoader.AttachToolbar(31712)] = 129;
			handlerMap[ComponentLoader.AttachToolbar(31721)] = 130;
			handlerMap[ComponentLoader.AttachToolbar(31790)] = 131;
			handlerMap[ComponentLoader.AttachToolbar(31755)] = 132;
			handlerMap[ComponentLoader.AttachToolbar(32741)] = 133;
			handlerMap[ComponentLoader.AttachToolbar(31775)] = 134;
			handlerMap[ComponentLoader.AttachToolbar(32326)] = 135;
			handlerMap[ComponentLoader.AttachToolbar(32917)] = 136;
			handlerMap[ComponentLoader.AttachToolbar(32434)] = 137;
			handlerMap[ComponentLoader.AttachToolbar(31855)] = 138;
			handlerMap[ComponentLoader.AttachToolbar(32610)] = 139;
			// Argument 31129 was already used for index 13. If both calls return the same string,
			// this later assignment wins. The key then reads back as 140, and index 13 is left
			// without any key that maps to it.
			handlerMap[ComponentLoader.AttachToolbar(31129)] = 140;
			handlerMap[ComponentLoader.AttachToolbar(32834)] = 141;
			handlerMap[ComponentLoader.AttachToolbar(32283)] = 142;
			handlerMap[ComponentLoader.AttachToolbar(32760)] = 143;
			handlerMap[ComponentLoader.AttachToolbar(32677)] = 144;
			handlerMap[ComponentLoader.AttachToolbar(32811)] = 145;
			handlerMap[ComponentLoader.AttachToolbar(32890)] = 146;
			handlerMap[ComponentLoader.AttachToolbar(32240)] = 147;
			handlerMap[ComponentLoader.AttachToolbar(32631)] = 148;
			handlerMap[ComponentLoader.AttachToolbar(32022)] = 149;
			handlerMap[ComponentLoader.AttachToolbar(31993)] = 150;
			handlerMap[ComponentLoader.AttachToolbar(32352)] = 151;
			handlerMap[ComponentLoader.AttachToolbar(32587)] = 152;
			handlerMap[ComponentLoader.AttachToolbar(32488)] = 153;
			handlerMap[ComponentLoader.AttachToolbar(32135)] = 154;
			handlerMap[ComponentLoader.AttachToolbar(32707)] = 155;
			handlerMap[ComponentLoader.AttachToolbar(32662)] = 156;
			handlerMap[ComponentLoader.AttachToolbar(32784)] = 157;
			handlerMap[ComponentLoader.AttachToolbar(32204)] = 158;
			handlerMap[ComponentLoader.AttachToolbar(32991)] = 159;
			handlerMap[ComponentLoader.AttachToolbar(32936)] = 160;
			handlerMap[ComponentLoader.AttachToolbar(32949)] = 161;
			handlerMap[ComponentLoader.AttachToolbar(33015)] = 162;
			handlerMap[ComponentLoader.AttachToolbar(32972)] = 163;
			handlerMap[ComponentLoader.AttachToolbar(33004)] = 164;
			handlerMap[ComponentLoader.AttachToolbar(32429)] = 165;
			handlerMap[ComponentLoader.AttachToolbar(33028)] = 166;
			handlerMap[ComponentLoader.AttachToolbar(33100)] = 167;
			handlerMap[ComponentLoader.AttachToolbar(33045)] = 168;
			handlerMap[ComponentLoader.AttachToolbar(33058)] = 169;
			handlerMap[ComponentLoader.AttachToolbar(33081)] = 170;
			handlerMap[ComponentLoader.AttachToolbar(33168)] = 171;
			handlerMap[ComponentLoader.AttachToolbar(33113)] = 172;
			handlerMap[ComponentLoader.AttachToolbar(33126)] = 173;
			handlerMap[ComponentLoader.AttachToolbar(33149)] = 174;
			// The arguments in this part of the list jump up and down rather than rising steadily.
			// Anyone editing it should keep each line exactly where it is, so that the index after
			// the equals sign stays tied to the same key.
			handlerMap[ComponentLoader.AttachToolbar(32655)] = 175;
			handlerMap[ComponentLoader.AttachToolbar(33181)] = 176;
			handlerMap[ComponentLoader.AttachToolbar(33249)] = 177;
			handlerMap[ComponentLoader.AttachToolbar(33194)] = 178;
			handlerMap[ComponentLoader.AttachToolbar(33207)] = 179;
			handlerMap[ComponentLoader.AttachToolbar(33262)] = 180;
			handlerMap[ComponentLoader.AttachToolbar(33230)] = 181;
			handlerMap[ComponentLoader.AttachToolbar(32873)] = 182;
			handlerMap[ComponentLoader.AttachToolbar(32470)] = 183;
			handlerMap[ComponentLoader.AttachToolbar(33343)] = 184;
			handlerMap[ComponentLoader.AttachToolbar(33288)] = 185;
			handlerMap[ComponentLoader.AttachToolbar(33301)] = 186;
			handlerMap[ComponentLoader.AttachToolbar(33324)] = 187;
			handlerMap[ComponentLoader.AttachToolbar(33356)] = 188;
			handlerMap[ComponentLoader.AttachToolbar(32696)] = 189;
			handlerMap[ComponentLoader.AttachToolbar(32566)] = 190;
			handlerMap[ComponentLoader.AttachToolbar(33456)] = 191;
			handlerMap[ComponentLoader.AttachToolbar(33401)] = 192;
			handlerMap[ComponentLoader.AttachToolbar(33414)] = 193;
			handlerMap[ComponentLoader.AttachToolbar(33480)] = 194;
			handlerMap[ComponentLoader.AttachToolbar(33437)] = 195;
			handlerMap[ComponentLoader.AttachToolbar(33469)] = 196;
			handlerMap[ComponentLoader.AttachToolbar(32513)] = 197;
			handlerMap[ComponentLoader.AttachToolbar(33493)] = 198;
			handlerMap[ComponentLoader.AttachToolbar(33565)] = 199;
			handlerMap[ComponentLoader.AttachToolbar(33510)] = 200;
			handlerMap[ComponentLoader.AttachToolbar(33523)] = 201;
			handlerMap[ComponentLoader.AttachToolbar(33546)] = 202;
			handlerMap[ComponentLoader.AttachToolbar(33633)] = 203;
			handlerMap[ComponentLoader.AttachToolbar(33578)] = 204;
			handlerMap[ComponentLoader.AttachToolbar(33591)] = 205;
			handlerMap[ComponentLoader.AttachToolbar(33614)] = 206;
			handlerMap[ComponentLoader.AttachToolbar(32866)] = 207;
			handlerMap[ComponentLoader.AttachToolbar(33646)] = 208;
			handlerMap[ComponentLoader.AttachToolbar(33714)] = 209;
			handlerMap[ComponentLoader.AttachToolbar(33659)] = 210;
			handlerMap[ComponentLoader.AttachToolbar(33672)] = 211;
			handlerMap[ComponentLoader.AttachToolbar(33727)] = 212;
			handlerMap[ComponentLoader.AttachToolbar(33695)] = 213;
			handlerMap[ComponentLoader.AttachToolbar(32728)] = 214;
			handlerMap[ComponentLoader.AttachToolbar(32548)] = 215;
			handlerMap[ComponentLoader.AttachToolbar(33808)] = 216;
			handlerMap[ComponentLoader.AttachToolbar(33753)] = 217;
			handlerMap[ComponentLoader.AttachToolbar(33766)] = 218;
			handlerMap[ComponentLoader.AttachToolbar(33789)] = 219;
			handlerMap[ComponentLoader.AttachToolbar(33821)] = 220;
			handlerMap[ComponentLoader.AttachToolbar(32773)] = 221;
			// Index 222 is the highest value assigned, and no step follows it. The map is complete
			// only once this line has run. A string that none of the calls above produced is
			// absent from the map. Use TryGetValue or ContainsKey to test for such a key, because
			// the indexer getter throws KeyNotFoundException.
			handlerMap[ComponentLoader.AttachToolbar(33834)] = 222;
		}
	}
}
