/*
 * Builds two static lookup tables that turn strings into small integer codes. ToggleClient fills
 * windowSet and ProcessStub fills rootName. Each creates a fresh Dictionary<string, int> and makes
 * 223 writes, with keys from Assistant.DetachQueue and values running from 0 to 222 in order of
 * writing. Both methods pass the same arguments in the same order except at value 140, where
 * ToggleClient uses 32855 and ProcessStub repeats 31129. Neither reads the other's table, so they
 * can run in either order, but each must run before its table is consulted. A key written more
 * than once keeps only the last value written to it.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class PathStack : TextFileEditor
	{
		/// <summary>
		/// Rebuilds windowSet from scratch; once it has run,
		/// windowSet[Assistant.DetachQueue(30963)] yields 3, taken from that call's position in the
		/// list. Calling it again puts a new dictionary in the field, so nothing from an earlier
		/// run carries over, while any code still holding the earlier instance keeps reading the
		/// old table. The method returns nothing, so its only effect is through the field.
		/// </summary>
		private static void ToggleClient()
		{
			// The dictionary is built without a comparer, so keys match by default string
			// equality, which is ordinal and case-sensitive. Strings that differ only in letter
			// case or in Unicode normalization form are separate keys, and a lookup must use
			// exactly the string DetachQueue returned.
			PathStack.windowSet = new Dictionary<string, int>();
			// Every entry uses the indexer setter rather than Add, so writing a key that is
			// already present does not throw; the new value replaces the old one. A null key would
			// still make the setter throw ArgumentNullException, which would stop the build
			// partway and leave windowSet holding only the entries written before that point.
			PathStack.windowSet[Assistant.DetachQueue(30922)] = 0;
			// Values go up by one per line and nothing computes or checks them, so each code is
			// fixed purely by where its line sits. Inserting, removing or reordering a line shifts
			// the code of every entry after it and breaks any code that relies on those numbers.
			PathStack.windowSet[Assistant.DetachQueue(30933)] = 1;
			PathStack.windowSet[Assistant.DetachQueue(30946)] = 2;
			PathStack.windowSet[Assistant.DetachQueue(30963)] = 3;
			PathStack.windowSet[Assistant.DetachQueue(30984)] = 4;
			PathStack.windowSet[Assistant.DetachQueue(30997)] = 5;
			PathStack.windowSet[Assistant.DetachQueue(31012)] = 6;
			PathStack.windowSet[Assistant.DetachQueue(31807)] = 7;
			PathStack.windowSet[Assistant.DetachQueue(31052)] = 8;
			PathStack.windowSet[Assistant.DetachQueue(31071)] = 9;
			PathStack.windowSet[Assistant.DetachQueue(31092)] = 10;
			PathStack.windowSet[Assistant.DetachQueue(31109)] = 11;
			PathStack.windowSet[Assistant.DetachQueue(31118)] = 12;
			PathStack.windowSet[Assistant.DetachQueue(31129)] = 13;
			PathStack.windowSet[Assistant.DetachQueue(31142)] = 14;
			PathStack.windowSet[Assistant.DetachQueue(31155)] = 15;
			PathStack.windowSet[Assistant.DetachQueue(31166)] = 16;
			PathStack.windowSet[Assistant.DetachQueue(31175)] = 17;
			PathStack.windowSet[Assistant.DetachQueue(31182)] = 18;
			PathStack.windowSet[Assistant.DetachQueue(31189)] = 19;
			PathStack.windowSet[Assistant.DetachQueue(31200)] = 20;
			PathStack.windowSet[Assistant.DetachQueue(31209)] = 21;
			PathStack.windowSet[Assistant.DetachQueue(31218)] = 22;
			PathStack.windowSet[Assistant.DetachQueue(31225)] = 23;
			PathStack.windowSet[Assistant.DetachQueue(31236)] = 24;
			PathStack.windowSet[Assistant.DetachQueue(31247)] = 25;
			PathStack.windowSet[Assistant.DetachQueue(31256)] = 26;
			PathStack.windowSet[Assistant.DetachQueue(31267)] = 27;
			PathStack.windowSet[Assistant.DetachQueue(31286)] = 28;
			PathStack.windowSet[Assistant.DetachQueue(31295)] = 29;
			PathStack.windowSet[Assistant.DetachQueue(31306)] = 30;
			PathStack.windowSet[Assistant.DetachQueue(31321)] = 31;
			PathStack.windowSet[Assistant.DetachQueue(31338)] = 32;
			PathStack.windowSet[Assistant.DetachQueue(31343)] = 33;
			PathStack.windowSet[Assistant.DetachQueue(31346)] = 34;
			PathStack.windowSet[Assistant.DetachQueue(31349)] = 35;
			PathStack.windowSet[Assistant.DetachQueue(31352)] = 36;
			PathStack.windowSet[Assistant.DetachQueue(31355)] = 37;
			PathStack.windowSet[Assistant.DetachQueue(31358)] = 38;
			PathStack.windowSet[Assistant.DetachQueue(31361)] = 39;
			// The argument 166 lies far outside the span of roughly 30922 to 33853 that most calls
			// here use. The value 40 still just continues the running sequence, because the code
			// attaches no meaning to the argument beyond passing it to DetachQueue.
			PathStack.windowSet[Assistant.DetachQueue(166)] = 40;
			PathStack.windowSet[Assistant.DetachQueue(31364)] = 41;
			PathStack.windowSet[Assistant.DetachQueue(31367)] = 42;
			PathStack.windowSet[Assistant.DetachQueue(31370)] = 43;
			PathStack.windowSet[Assistant.DetachQueue(31373)] = 44;
			PathStack.windowSet[Assistant.DetachQueue(31376)] = 45;
			PathStack.windowSet[Assistant.DetachQueue(31379)] = 46;
			PathStack.windowSet[Assistant.DetachQueue(31382)] = 47;
			PathStack.windowSet[Assistant.DetachQueue(31385)] = 48;
			PathStack.windowSet[Assistant.DetachQueue(31388)] = 49;
			PathStack.windowSet[Assistant.DetachQueue(31391)] = 50;
			PathStack.windowSet[Assistant.DetachQueue(31394)] = 51;
			PathStack.windowSet[Assistant.DetachQueue(31397)] = 52;
			PathStack.windowSet[Assistant.DetachQueue(31400)] = 53;
			// Like the entry for 40, this argument, 163, is well below the span of the surrounding
			// calls, and 54 simply follows 53.
			PathStack.windowSet[Assistant.DetachQueue(163)] = 54;
			PathStack.windowSet[Assistant.DetachQueue(31403)] = 55;
			PathStack.windowSet[Assistant.DetachQueue(31406)] = 56;
			PathStack.windowSet[Assistant.DetachQueue(31409)] = 57;
			PathStack.windowSet[Assistant.DetachQueue(31412)] = 58;
			PathStack.windowSet[Assistant.DetachQueue(31415)] = 59;
			PathStack.windowSet[Assistant.DetachQueue(31438)] = 60;
			PathStack.windowSet[Assistant.DetachQueue(31457)] = 61;
			PathStack.windowSet[Assistant.DetachQueue(31482)] = 62;
			PathStack.windowSet[Assistant.DetachQueue(31505)] = 63;
			PathStack.windowSet[Assistant.DetachQueue(32229)] = 64;
			PathStack.windowSet[Assistant.DetachQueue(31545)] = 65;
			PathStack.windowSet[Assistant.DetachQueue(31548)] = 66;
			PathStack.windowSet[Assistant.DetachQueue(31551)] = 67;
			PathStack.windowSet[Assistant.DetachQueue(31554)] = 68;
			PathStack.windowSet[Assistant.DetachQueue(31557)] = 69;
			PathStack.windowSet[Assistant.DetachQueue(31560)] = 70;
			PathStack.windowSet[Assistant.DetachQueue(31563)] = 71;
			PathStack.windowSet[Assistant.DetachQueue(31566)] = 72;
			PathStack.windowSet[Assistant.DetachQueue(31569)] = 73;
			PathStack.windowSet[Assistant.DetachQueue(31572)] = 74;
			PathStack.windowSet[Assistant.DetachQueue(31575)] = 75;
			PathStack.windowSet[Assistant.DetachQueue(31578)] = 76;
			PathStack.windowSet[Assistant.DetachQueue(31581)] = 77;
			PathStack.windowSet[Assistant.DetachQueue(31584)] = 78;
			PathStack.windowSet[Assistant.DetachQueue(31587)] = 79;
			PathStack.windowSet[Assistant.DetachQueue(31590)] = 80;
			PathStack.windowSet[Assistant.DetachQueue(31593)] = 81;
			PathStack.windowSet[Assistant.DetachQueue(31596)] = 82;
			PathStack.windowSet[Assistant.DetachQueue(31599)] = 83;
			PathStack.windowSet[Assistant.DetachQueue(31602)] = 84;
			PathStack.windowSet[Assistant.DetachQueue(31605)] = 85;
			PathStack.windowSet[Assistant.DetachQueue(31608)] = 86;
			PathStack.windowSet[Assistant.DetachQueue(31611)] = 87;
			PathStack.windowSet[Assistant.DetachQueue(31614)] = 88;
			PathStack.windowSet[Assistant.DetachQueue(31617)] = 89;
			PathStack.windowSet[Assistant.DetachQueue(31620)] = 90;
			PathStack.windowSet[Assistant.DetachQueue(31623)] = 91;
			PathStack.windowSet[Assistant.DetachQueue(31642)] = 92;
			PathStack.windowSet[Assistant.DetachQueue(31649)] = 93;
			PathStack.windowSet[Assistant.DetachQueue(31670)] = 94;
			// DetachQueue(32041) is written here with 95 and again for 97, 109, 111, 112, 117 and
			// 125. If it returns the same string each time, each later write replaces the earlier
			// one. The key then ends up mapped to 125, and no key in the finished table maps to
			// 95, 97, 109, 111, 112 or 117.
			PathStack.windowSet[Assistant.DetachQueue(32041)] = 95;
			// This argument, 38015, lies above the span the other calls use; as elsewhere, the
			// value 96 comes only from position.
			PathStack.windowSet[Assistant.DetachQueue(38015)] = 96;
			// This is the second write for DetachQueue(32041). With an equal string, it replaces
			// the 95 written two lines earlier.
			PathStack.windowSet[Assistant.DetachQueue(32041)] = 97;
			PathStack.windowSet[Assistant.DetachQueue(32054)] = 98;
			PathStack.windowSet[Assistant.DetachQueue(31762)] = 99;
			PathStack.windowSet[Assistant.DetachQueue(32083)] = 100;
			PathStack.windowSet[Assistant.DetachQueue(32164)] = 101;
			PathStack.windowSet[Assistant.DetachQueue(31961)] = 102;
			PathStack.windowSet[Assistant.DetachQueue(31974)] = 103;
			PathStack.windowSet[Assistant.DetachQueue(32251)] = 104;
			PathStack.windowSet[Assistant.DetachQueue(32181)] = 105;
			PathStack.windowSet[Assistant.DetachQueue(33275)] = 106;
			PathStack.windowSet[Assistant.DetachQueue(31882)] = 107;
			PathStack.windowSet[Assistant.DetachQueue(32483)] = 108;
			// Another write for DetachQueue(32041), replacing the previous value, 97, with 109.
			PathStack.windowSet[Assistant.DetachQueue(32041)] = 109;
			PathStack.windowSet[Assistant.DetachQueue(33388)] = 110;
			PathStack.windowSet[Assistant.DetachQueue(32041)] = 111;
			PathStack.windowSet[Assistant.DetachQueue(32041)] = 112;
			PathStack.windowSet[Assistant.DetachQueue(31526)] = 113;
			PathStack.windowSet[Assistant.DetachQueue(31031)] = 114;
			PathStack.windowSet[Assistant.DetachQueue(31830)] = 115;
			PathStack.windowSet[Assistant.DetachQueue(32108)] = 116;
			// Another write for DetachQueue(32041), replacing 112 with 117.
			PathStack.windowSet[Assistant.DetachQueue(32041)] = 117;
			PathStack.windowSet[Assistant.DetachQueue(31948)] = 118;
			PathStack.windowSet[Assistant.DetachQueue(32416)] = 119;
			PathStack.windowSet[Assistant.DetachQueue(32272)] = 120;
			PathStack.windowSet[Assistant.DetachQueue(32636)] = 121;
			PathStack.windowSet[Assistant.DetachQueue(33740)] = 122;
			PathStack.windowSet[Assistant.DetachQueue(31909)] = 123;
			PathStack.windowSet[Assistant.DetachQueue(32561)] = 124;
			// This is the last write for DetachQueue(32041), so if that argument always yields the
			// same string, a lookup with it returns 125.
			PathStack.windowSet[Assistant.DetachQueue(32041)] = 125;
			PathStack.windowSet[Assistant.DetachQueue(33853)] = 126;
			PathStack.windowSet[Assistant.DetachQueue(33369)] = 127;
			PathStack.windowSet[Assistant.DetachQueue(31691)] = 128;
			PathStack.windowSet[Assistant.DetachQueue(31712)] = 129;
			PathStack.windowSet[Assistant.DetachQueue(31721)] = 130;
			PathStack.windowSet[Assistant.DetachQueue(31790)] = 131;
			PathStack.windowSet[Assistant.DetachQueue(31755)] = 132;
			PathStack.windowSet[Assistant.DetachQueue(32741)] = 133;
			PathStack.windowSet[Assistant.DetachQueue(31775)] = 134;
			PathStack.windowSet[Assistant.DetachQueue(32326)] = 135;
			PathStack.windowSet[Assistant.DetachQueue(32917)] = 136;
			PathStack.windowSet[Assistant.DetachQueue(32434)] = 137;
			PathStack.windowSet[Assistant.DetachQueue(31855)] = 138;
			PathStack.windowSet[Assistant.DetachQueue(32610)] = 139;
			// The entry for 140 uses argument 32855 here. The matching write in ProcessStub uses
			// 31129 instead, and this is the only point where the two argument sequences differ.
			PathStack.windowSet[Assistant.DetachQueue(32855)] = 140;
			PathStack.windowSet[Assistant.DetachQueue(32834)] = 141;
			PathStack.windowSet[Assistant.DetachQueue(32283)] = 142;
			PathStack.windowSet[Assistant.DetachQueue(32760)] = 143;
			PathStack.windowSet[Assistant.DetachQueue(32677)] = 144;
			PathStack.windowSet[Assistant.DetachQueue(32811)] = 145;
			PathStack.windowSet[Assistant.DetachQueue(32890)] = 146;
			PathStack.windowSet[Assistant.DetachQueue(32240)] = 147;
			PathStack.windowSet[Assistant.DetachQueue(32631)] = 148;
			PathStack.windowSet[Assistant.DetachQueue(32022)] = 149;
			PathStack.windowSet[Assistant.DetachQueue(31993)] = 150;
			PathStack.windowSet[Assistant.DetachQueue(32352)] = 151;
			PathStack.windowSet[Assistant.DetachQueue(32587)] = 152;
			PathStack.windowSet[Assistant.DetachQueue(32488)] = 153;
			PathStack.windowSet[Assistant.DetachQueue(32135)] = 154;
			PathStack.windowSet[Assistant.DetachQueue(32707)] = 155;
			PathStack.windowSet[Assistant.DetachQueue(32662)] = 156;
			PathStack.windowSet[Assistant.DetachQueue(32784)] = 157;
			PathStack.windowSet[Assistant.DetachQueue(32204)] = 158;
			PathStack.windowSet[Assistant.DetachQueue(32991)] = 159;
			PathStack.windowSet[Assistant.DetachQueue(32936)] = 160;
			PathStack.windowSet[Assistant.DetachQueue(32949)] = 161;
			PathStack.windowSet[Assistant.DetachQueue(33015)] = 162;
			PathStack.windowSet[Assistant.DetachQueue(32972)] = 163;
			PathStack.windowSet[Assistant.DetachQueue(33004)] = 164;
			PathStack.windowSet[Assistant.DetachQueue(32429)] = 165;
			PathStack.windowSet[Assistant.DetachQueue(33028)] = 166;
			PathStack.windowSet[Assistant.DetachQueue(33100)] = 167;
			PathStack.windowSet[Assistant.DetachQueue(33045)] = 168;
			PathStack.windowSet[Assistant.DetachQueue(33058)] = 169;
			PathStack.windowSet[Assistant.DetachQueue(33081)] = 170;
			PathStack.windowSet[Assistant.DetachQueue(33168)] = 171;
			PathStack.windowSet[Assistant.DetachQueue(33113)] = 172;
			PathStack.windowSet[Assistant.DetachQueue(33126)] = 173;
			PathStack.windowSet[Assistant.DetachQueue(33149)] = 174;
			PathStack.windowSet[Assistant.DetachQueue(32655)] = 175;
			PathStack.windowSet[Assistant.DetachQueue(33181)] = 176;
			PathStack.windowSet[Assistant.DetachQueue(33249)] = 177;
			PathStack.windowSet[Assistant.DetachQueue(33194)] = 178;
			PathStack.windowSet[Assistant.DetachQueue(33207)] = 179;
			PathStack.windowSet[Assistant.DetachQueue(33262)] = 180;
			PathStack.windowSet[Assistant.DetachQueue(33230)] = 181;
			PathStack.windowSet[Assistant.DetachQueue(32873)] = 182;
			PathStack.windowSet[Assistant.DetachQueue(32470)] = 183;
			PathStack.windowSet[Assistant.DetachQueue(33343)] = 184;
			PathStack.windowSet[Assistant.DetachQueue(33288)] = 185;
			PathStack.windowSet[Assistant.DetachQueue(33301)] = 186;
			PathStack.windowSet[Assistant.DetachQueue(33324)] = 187;
			PathStack.windowSet[Assistant.DetachQueue(33356)] = 188;
			PathStack.windowSet[Assistant.DetachQueue(32696)] = 189;
			PathStack.windowSet[Assistant.DetachQueue(32566)] = 190;
			PathStack.windowSet[Assistant.DetachQueue(33456)] = 191;
			PathStack.windowSet[Assistant.DetachQueue(33401)] = 192;
			PathStack.windowSet[Assistant.DetachQueue(33414)] = 193;
			PathStack.windowSet[Assistant.DetachQueue(33480)] = 194;
			PathStack.windowSet[Assistant.DetachQueue(33437)] = 195;
			PathStack.windowSet[Assistant.DetachQueue(33469)] = 196;
			PathStack.windowSet[Assistant.DetachQueue(32513)] = 197;
			PathStack.windowSet[Assistant.DetachQueue(33493)] = 198;
			PathStack.windowSet[Assistant.DetachQueue(33565)] = 199;
			PathStack.windowSet[Assistant.DetachQueue(33510)] = 200;
			PathStack.windowSet[Assistant.DetachQueue(33523)] = 201;
			PathStack.windowSet[Assistant.DetachQueue(33546)] = 202;
			PathStack.windowSet[Assistant.DetachQueue(33633)] = 203;
			PathStack.windowSet[Assistant.DetachQueue(33578)] = 204;
			PathStack.windowSet[Assistant.DetachQueue(33591)] = 205;
			PathStack.windowSet[Assistant.DetachQueue(33614)] = 206;
			PathStack.windowSet[Assistant.DetachQueue(32866)] = 207;
			PathStack.windowSet[Assistant.DetachQueue(33646)] = 208;
			PathStack.windowSet[Assistant.DetachQueue(33714)] = 209;
			PathStack.windowSet[Assistant.DetachQueue(33659)] = 210;
			PathStack.windowSet[Assistant.DetachQueue(33672)] = 211;
			PathStack.windowSet[Assistant.DetachQueue(33727)] = 212;
			PathStack.windowSet[Assistant.DetachQueue(33695)] = 213;
			PathStack.windowSet[Assistant.DetachQueue(32728)] = 214;
			PathStack.windowSet[Assistant.DetachQueue(32548)] = 215;
			PathStack.windowSet[Assistant.DetachQueue(33808)] = 216;
			PathStack.windowSet[Assistant.DetachQueue(33753)] = 217;
			PathStack.windowSet[Assistant.DetachQueue(33766)] = 218;
			PathStack.windowSet[Assistant.DetachQueue(33789)] = 219;
			PathStack.windowSet[Assistant.DetachQueue(33821)] = 220;
			PathStack.windowSet[Assistant.DetachQueue(32773)] = 221;
			// Last entry, 222, the highest value. Values therefore span 0 to 222 inclusive over
			// 223 writes. An array indexed by these codes needs at least 223 slots, even though a
			// repeated key leaves some codes with no key pointing at them.
			PathStack.windowSet[Assistant.DetachQueue(33834)] = 222;
		}
		/// <summary>
		/// Rebuilds rootName with the same writes, in the same order, as ToggleClient, except at
		/// value 140. It behaves the same way when called again and neither reads nor changes
		/// windowSet.
		/// </summary>
		private static void ProcessStub()
		{
			// A new instance on each call, again using the default ordinal, case-sensitive string
			// comparison. Entries added to the previous rootName instance by other code between
			// calls are not carried into this one.
			PathStack.rootName = new Dictionary<string, int>();
			// This matches the first write in ToggleClient, so for the string from
			// DetachQueue(30922) both tables return 0. The tables agree like this for every
			// written key except the two involved in the difference at 140.
			PathStack.rootName[Assistant.DetachQueue(30922)] = 0;
			PathStack.rootName[Assistant.DetachQueue(30933)] = 1;
			PathStack.rootName[Assistant.DetachQueue(30946)] = 2;
			PathStack.rootName[Assistant.DetachQueue(30963)] = 3;
			PathStack.rootName[Assistant.DetachQueue(30984)] = 4;
			PathStack.rootName[Assistant.DetachQueue(30997)] = 5;
			PathStack.rootName[Assistant.DetachQueue(31012)] = 6;
			PathStack.rootName[Assistant.DetachQueue(31807)] = 7;
			PathStack.rootName[Assistant.DetachQueue(31052)] = 8;
			PathStack.rootName[Assistant.DetachQueue(31071)] = 9;
			PathStack.rootName[Assistant.DetachQueue(31092)] = 10;
			PathStack.rootName[Assistant.DetachQueue(31109)] = 11;
			PathStack.rootName[Assistant.DetachQueue(31118)] = 12;
			// The key from DetachQueue(31129) gets 13 here, but the write for 140 passes the same
			// argument again. With an equal string, that later write wins, so rootName maps the
			// key to 140 while windowSet keeps 13, and no key in rootName maps to 13.
			PathStack.rootName[Assistant.DetachQueue(31129)] = 13;
			PathStack.rootName[Assistant.DetachQueue(31142)] = 14;
			PathStack.rootName[Assistant.DetachQueue(31155)] = 15;
			PathStack.rootName[Assistant.DetachQueue(31166)] = 16;
			PathStack.rootName[Assistant.DetachQueue(31175)] = 17;
			PathStack.rootName[Assistant.DetachQueue(31182)] = 18;
			PathStack.rootName[Assistant.DetachQueue(31189)] = 19;
			PathStack.rootName[Assistant.DetachQueue(31200)] = 20;
			PathStack.rootName[Assistant.DetachQueue(31209)] = 21;
			PathStack.rootName[Assistant.DetachQueue(31218)] = 22;
			PathStack.rootName[Assistant.DetachQueue(31225)] = 23;
			PathStack.rootName[Assistant.DetachQueue(31236)] = 24;
			PathStack.rootName[Assistant.DetachQueue(31247)] = 25;
			PathStack.rootName[Assistant.DetachQueue(31256)] = 26;
			PathStack.rootName[Assistant.DetachQueue(31267)] = 27;
			PathStack.rootName[Assistant.DetachQueue(31286)] = 28;
			PathStack.rootName[Assistant.DetachQueue(31295)] = 29;
			PathStack.rootName[Assistant.DetachQueue(31306)] = 30;
			PathStack.rootName[Assistant.DetachQueue(31321)] = 31;
			PathStack.rootName[Assistant.DetachQueue(31338)] = 32;
			PathStack.rootName[Assistant.DetachQueue(31343)] = 33;
			PathStack.rootName[Assistant.DetachQueue(31346)] = 34;
			PathStack.rootName[Assistant.DetachQueue(31349)] = 35;
			PathStack.rootName[Assistant.DetachQueue(31352)] = 36;
			PathStack.rootName[Assistant.DetachQueue(31355)] = 37;
			PathStack.rootName[Assistant.DetachQueue(31358)] = 38;
			PathStack.rootName[Assistant.DetachQueue(31361)] = 39;
			// The same out-of-span argument, 166, as in ToggleClient, mapped to 40 in this table
			// too.
			PathStack.rootName[Assistant.DetachQueue(166)] = 40;
			PathStack.rootName[Assistant.DetachQueue(31364)] = 41;
			PathStack.rootName[Assistant.DetachQueue(31367)] = 42;
			PathStack.rootName[Assistant.DetachQueue(31370)] = 43;
			PathStack.rootName[Assistant.DetachQueue(31373)] = 44;
			PathStack.rootName[Assistant.DetachQueue(31376)] = 45;
			PathStack.rootName[Assistant.DetachQueue(31379)] = 46;
			PathStack.rootName[Assistant.DetachQueue(31382)] = 47;
			PathStack.rootName[Assistant.DetachQueue(31385)] = 48;
			PathStack.rootName[Assistant.DetachQueue(31388)] = 49;
			PathStack.rootName[Assistant.DetachQueue(31391)] = 50;
			PathStack.rootName[Assistant.DetachQueue(31394)] = 51;
			PathStack.rootName[Assistant.DetachQueue(31397)] = 52;
			PathStack.rootName[Assistant.DetachQueue(31400)] = 53;
			// The same out-of-span argument, 163, as in ToggleClient, mapped to 54 here as well.
			PathStack.rootName[Assistant.DetachQueue(163)] = 54;
			PathStack.rootName[Assistant.DetachQueue(31403)] = 55;
			PathStack.rootName[Assistant.DetachQueue(31406)] = 56;
			PathStack.rootName[Assistant.DetachQueue(31409)] = 57;
			PathStack.rootName[Assistant.DetachQueue(31412)] = 58;
			PathStack.rootName[Assistant.DetachQueue(31415)] = 59;
			PathStack.rootName[Assistant.DetachQueue(31438)] = 60;
			PathStack.rootName[Assistant.DetachQueue(31457)] = 61;
			PathStack.rootName[Assistant.DetachQueue(31482)] = 62;
			PathStack.rootName[Assistant.DetachQueue(31505)] = 63;
			PathStack.rootName[Assistant.DetachQueue(32229)] = 64;
			PathStack.rootName[Assistant.DetachQueue(31545)] = 65;
			PathStack.rootName[Assistant.DetachQueue(31548)] = 66;
			PathStack.rootName[Assistant.DetachQueue(31551)] = 67;
			PathStack.rootName[Assistant.DetachQueue(31554)] = 68;
			PathStack.rootName[Assistant.DetachQueue(31557)] = 69;
			PathStack.rootName[Assistant.DetachQueue(31560)] = 70;
			PathStack.rootName[Assistant.DetachQueue(31563)] = 71;
			PathStack.rootName[Assistant.DetachQueue(31566)] = 72;
			PathStack.rootName[Assistant.DetachQueue(31569)] = 73;
			PathStack.rootName[Assistant.DetachQueue(31572)] = 74;
			PathStack.rootName[Assistant.DetachQueue(31575)] = 75;
			PathStack.rootName[Assistant.DetachQueue(31578)] = 76;
			PathStack.rootName[Assistant.DetachQueue(31581)] = 77;
			PathStack.rootName[Assistant.DetachQueue(31584)] = 78;
			PathStack.rootName[Assistant.DetachQueue(31587)] = 79;
			PathStack.rootName[Assistant.DetachQueue(31590)] = 80;
			PathStack.rootName[Assistant.DetachQueue(31593)] = 81;
			PathStack.rootName[Assistant.DetachQueue(31596)] = 82;
			PathStack.rootName[Assistant.DetachQueue(31599)] = 83;
			PathStack.rootName[Assistant.DetachQueue(31602)] = 84;
			PathStack.rootName[Assistant.DetachQueue(31605)] = 85;
			PathStack.rootName[Assistant.DetachQueue(31608)] = 86;
			PathStack.rootName[Assistant.DetachQueue(31611)] = 87;
			PathStack.rootName[Assistant.DetachQueue(31614)] = 88;
			PathStack.rootName[Assistant.DetachQueue(31617)] = 89;
			PathStack.rootName[Assistant.DetachQueue(31620)] = 90;
			PathStack.rootName[Assistant.DetachQueue(31623)] = 91;
			PathStack.rootName[Assistant.DetachQueue(31642)] = 92;
			PathStack.rootName[Assistant.DetachQueue(31649)] = 93;
			PathStack.rootName[Assistant.DetachQueue(31670)] = 94;
			// As in windowSet, DetachQueue(32041) is written here with 95 and then with 97, 109,
			// 111, 112, 117 and 125. With an equal string each time, only the final 125 remains.
			PathStack.rootName[Assistant.DetachQueue(32041)] = 95;
			PathStack.rootName[Assistant.DetachQueue(38015)] = 96;
			// This rewrites the DetachQueue(32041) key with 97, replacing the 95 two lines above.
			PathStack.rootName[Assistant.DetachQueue(32041)] = 97;
			PathStack.rootName[Assistant.DetachQueue(32054)] = 98;
			PathStack.rootName[Assistant.DetachQueue(31762)] = 99;
			PathStack.rootName[Assistant.DetachQueue(32083)] = 100;
			PathStack.rootName[Assistant.DetachQueue(32164)] = 101;
			PathStack.rootName[Assistant.DetachQueue(31961)] = 102;
			PathStack.rootName[Assistant.DetachQueue(31974)] = 103;
			PathStack.rootName[Assistant.DetachQueue(32251)] = 104;
			PathStack.rootName[Assistant.DetachQueue(32181)] = 105;
			PathStack.rootName[Assistant.DetachQueue(33275)] = 106;
			PathStack.rootName[Assistant.DetachQueue(31882)] = 107;
			PathStack.rootName[Assistant.DetachQueue(32483)] = 108;
			PathStack.rootName[Assistant.DetachQueue(32041)] = 109;
			PathStack.rootName[Assistant.DetachQueue(33388)] = 110;
			PathStack.rootName[Assistant.DetachQueue(32041)] = 111;
			PathStack.rootName[Assistant.DetachQueue(32041)] = 112;
			PathStack.rootName[Assistant.DetachQueue(31526)] = 113;
			PathStack.rootName[Assistant.DetachQueue(31031)] = 114;
			PathStack.rootName[Assistant.DetachQueue(31830)] = 115;
			PathStack.rootName[Assistant.DetachQueue(32108)] = 116;
			PathStack.rootName[Assistant.DetachQueue(32041)] = 117;
			PathStack.rootName[Assistant.DetachQueue(31948)] = 118;
			PathStack.rootName[Assistant.DetachQueue(32416)] = 119;
			PathStack.rootName[Assistant.DetachQueue(32272)] = 120;
			PathStack.rootName[Assistant.DetachQueue(32636)] = 121;
			PathStack.rootName[Assistant.DetachQueue(33740)] = 122;
			PathStack.rootName[Assistant.DetachQueue(31909)] = 123;
			PathStack.rootName[Assistant.DetachQueue(32561)] = 124;
			// This is the last write for DetachQueue(32041) in this method, so with an equal
			// string each time rootName returns 125 for that key, the same as windowSet.
			PathStack.rootName[Assistant.DetachQueue(32041)] = 125;
			PathStack.rootName[Assistant.DetachQueue(33853)] = 126;
			PathStack.rootName[Assistant.DetachQueue(33369)] = 127;
			PathStack.rootName[Assistant.DetachQueue(31691)] = 128;
			PathStack.rootName[Assistant.DetachQueue(31712)] = 129;
			PathStack.rootName[Assistant.DetachQueue(31721)] = 130;
			PathStack.rootName[Assistant.DetachQueue(31790)] = 131;
			PathStack.rootName[Assistant.DetachQueue(31755)] = 132;
			PathStack.rootName[Assistant.DetachQueue(32741)] = 133;
			PathStack.rootName[Assistant.DetachQueue(31775)] = 134;
			PathStack.rootName[Assistant.DetachQueue(32326)] = 135;
			PathStack.rootName[Assistant.DetachQueue(32917)] = 136;
			PathStack.rootName[Assistant.DetachQueue(32434)] = 137;
			PathStack.rootName[Assistant.DetachQueue(31855)] = 138;
			PathStack.rootName[Assistant.DetachQueue(32610)] = 139;
			// ToggleClient writes DetachQueue(32855) for 140; this line reuses 31129 and, if the
			// strings are equal, replaces the 13 stored earlier. The string from
			// DetachQueue(32855) then has no entry in rootName unless another argument happens to
			// produce it. For such a string, TryGetValue returns false and the indexer getter
			// throws KeyNotFoundException.
			PathStack.rootName[Assistant.DetachQueue(31129)] = 140;
			// From here on the arguments again match ToggleClient line for line, so both tables
			// give the same codes for values 141 through 222.
			PathStack.rootName[Assistant.DetachQueue(32834)] = 141;
			PathStack.rootName[Assistant.DetachQueue(32283)] = 142;
			PathStack.rootName[Assistant.DetachQueue(32760)] = 143;
			PathStack.rootName[Assistant.DetachQueue(32677)] = 144;
			PathStack.rootName[Assistant.DetachQueue(32811)] = 145;
			PathStack.rootName[Assistant.DetachQueue(32890)] = 146;
			PathStack.rootName[Assistant.DetachQueue(32240)] = 147;
			PathStack.rootName[Assistant.DetachQueue(32631)] = 148;
			PathStack.rootName[Assistant.DetachQueue(32022)] = 149;
			PathStack.rootName[Assistant.DetachQueue(31993)] = 150;
			PathStack.rootName[Assistant.DetachQueue(32352)] = 151;
			PathStack.rootName[Assistant.DetachQueue(32587)] = 152;
			PathStack.rootName[Assistant.DetachQueue(32488)] = 153;
			PathStack.rootName[Assistant.DetachQueue(32135)] = 154;
			PathStack.rootName[Assistant.DetachQueue(32707)] = 155;
			PathStack.rootName[Assistant.DetachQueue(32662)] = 156;
			PathStack.rootName[Assistant.DetachQueue(32784)] = 157;
			PathStack.rootName[Assistant.DetachQueue(32204)] = 158;
			PathStack.rootName[Assistant.DetachQueue(32991)] = 159;
			PathStack.rootName[Assistant.DetachQueue(32936)] = 160;
			PathStack.rootName[Assistant.DetachQueue(32949)] = 161;
			PathStack.rootName[Assistant.DetachQueue(33015)] = 162;
			PathStack.rootName[Assistant.DetachQueue(32972)] = 163;
			PathStack.rootName[Assistant.DetachQueue(33004)] = 164;
			PathStack.rootName[Assistant.DetachQueue(32429)] = 165;
			PathStack.rootName[Assistant.DetachQueue(33028)] = 166;
			PathStack.rootName[Assistant.DetachQueue(33100)] = 167;
			PathStack.rootName[Assistant.DetachQueue(33045)] = 168;
			PathStack.rootName[Assistant.DetachQueue(33058)] = 169;
			PathStack.rootName[Assistant.DetachQueue(33081)] = 170;
			PathStack.rootName[Assistant.DetachQueue(33168)] = 171;
			PathStack.rootName[Assistant.DetachQueue(33113)] = 172;
			PathStack.rootName[Assistant.DetachQueue(33126)] = 173;
			PathStack.rootName[Assistant.DetachQueue(33149)] = 174;
			PathStack.rootName[Assistant.DetachQueue(32655)] = 175;
			PathStack.rootName[Assistant.DetachQueue(33181)] = 176;
			PathStack.rootName[Assistant.DetachQueue(33249)] = 177;
			PathStack.rootName[Assistant.DetachQueue(33194)] = 178;
			PathStack.rootName[Assistant.DetachQueue(33207)] = 179;
			PathStack.rootName[Assistant.DetachQueue(33262)] = 180;
			PathStack.rootName[Assistant.DetachQueue(33230)] = 181;
			PathStack.rootName[Assistant.DetachQueue(32873)] = 182;
			PathStack.rootName[Assistant.DetachQueue(32470)] = 183;
			PathStack.rootName[Assistant.DetachQueue(33343)] = 184;
			PathStack.rootName[Assistant.DetachQueue(33288)] = 185;
			PathStack.rootName[Assistant.DetachQueue(33301)] = 186;
			PathStack.rootName[Assistant.DetachQueue(33324)] = 187;
			PathStack.rootName[Assistant.DetachQueue(33356)] = 188;
			PathStack.rootName[Assistant.DetachQueue(32696)] = 189;
			PathStack.rootName[Assistant.DetachQueue(32566)] = 190;
			PathStack.rootName[Assistant.DetachQueue(33456)] = 191;
			PathStack.rootName[Assistant.DetachQueue(33401)] = 192;
			PathStack.rootName[Assistant.DetachQueue(33414)] = 193;
			PathStack.rootName[Assistant.DetachQueue(33480)] = 194;
			PathStack.rootName[Assistant.DetachQueue(33437)] = 195;
			PathStack.rootName[Assistant.DetachQueue(33469)] = 196;
			PathStack.rootName[Assistant.DetachQueue(32513)] = 197;
			PathStack.rootName[Assistant.DetachQueue(33493)] = 198;
			PathStack.rootName[Assistant.DetachQueue(33565)] = 199;
			PathStack.rootName[Assistant.DetachQueue(33510)] = 200;
			PathStack.rootName[Assistant.DetachQueue(33523)] = 201;
			PathStack.rootName[Assistant.DetachQueue(33546)] = 202;
			PathStack.rootName[Assistant.DetachQueue(33633)] = 203;
			PathStack.rootName[Assistant.DetachQueue(33578)] = 204;
			PathStack.rootName[Assistant.DetachQueue(33591)] = 205;
			PathStack.rootName[Assistant.DetachQueue(33614)] = 206;
			PathStack.rootName[Assistant.DetachQueue(32866)] = 207;
			PathStack.rootName[Assistant.DetachQueue(33646)] = 208;
			PathStack.rootName[Assistant.DetachQueue(33714)] = 209;
			PathStack.rootName[Assistant.DetachQueue(33659)] = 210;
			PathStack.rootName[Assistant.DetachQueue(33672)] = 211;
			PathStack.rootName[Assistant.DetachQueue(33727)] = 212;
			PathStack.rootName[Assistant.DetachQueue(33695)] = 213;
			PathStack.rootName[Assistant.DetachQueue(32728)] = 214;
			PathStack.rootName[Assistant.DetachQueue(32548)] = 215;
			PathStack.rootName[Assistant.DetachQueue(33808)] = 216;
			PathStack.rootName[Assistant.DetachQueue(33753)] = 217;
			PathStack.rootName[Assistant.DetachQueue(33766)] = 218;
			PathStack.rootName[Assistant.DetachQueue(33789)] = 219;
			PathStack.rootName[Assistant.DetachQueue(33821)] = 220;
			PathStack.rootName[Assistant.DetachQueue(32773)] = 221;
			// Last write, value 222. After it, rootName holds every key written above, each with
			// the final value it received. As in ToggleClient, the result is visible only through
			// the field.
			PathStack.rootName[Assistant.DetachQueue(33834)] = 222;
		}
	}
}
