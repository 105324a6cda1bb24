/*
 * Builds a static lookup table that maps strings to small integer positions. TestFile puts a new
 * Dictionary<string, int> in currentSyncObject and makes 223 assignments to it. Each assignment
 * takes the string that AspectEventArgs.AddConnection returns for an integer argument and pairs it
 * with the next position, counting from 0 to 222. Code that reads currentSyncObject later can turn
 * one of those strings back into its position with the indexer or TryGetValue. Every entry is
 * written through the indexer, so a string produced more than once keeps only the position from
 * its last assignment.
 */
using System.Drawing;
using CoreGraphics;
using Foundation;
using RectangleF = CoreGraphics.CGRect;
using SizeF = CoreGraphics.CGSize;
using PointF = CoreGraphics.CGPoint;

namespace MivaFen.Render.Xamarin.iOS {
    partial class EmulatorOptions : ControlList {
		/// <summary>
		/// Each call replaces the whole table instead of merging into it. Entries that other code
		/// put into currentSyncObject before the call are not in the new table, and every position
		/// is assigned again from the AddConnection results of this run.
		/// </summary>
		private static void TestFile() {
			// Creates a fresh dictionary with the default string comparer, so keys match only by
			// exact, case-sensitive ordinal comparison. Code that still holds a reference to the
			// previous instance keeps seeing the old contents, because only the field is
			// reassigned.
			currentSyncObject = new System.Collections.Generic.Dictionary<string, int>();
			// Position 0 is keyed by the string returned for 30922. The indexer adds a new entry
			// or overwrites an existing one, so a repeated key never throws here. A null key would
			// make it throw ArgumentNullException, and the rest of the table would then stay
			// unfilled.
			currentSyncObject[AspectEventArgs.AddConnection(30922)] = 0;
			currentSyncObject[AspectEventArgs.AddConnection(30933)] = 1;
			currentSyncObject[AspectEventArgs.AddConnection(30946)] = 2;
			currentSyncObject[AspectEventArgs.AddConnection(30963)] = 3;
			currentSyncObject[AspectEventArgs.AddConnection(30984)] = 4;
			currentSyncObject[AspectEventArgs.AddConnection(30997)] = 5;
			currentSyncObject[AspectEventArgs.AddConnection(31012)] = 6;
			currentSyncObject[AspectEventArgs.AddConnection(31807)] = 7;
			currentSyncObject[AspectEventArgs.AddConnection(31052)] = 8;
			currentSyncObject[AspectEventArgs.AddConnection(31071)] = 9;
			currentSyncObject[AspectEventArgs.AddConnection(31092)] = 10;
			currentSyncObject[AspectEventArgs.AddConnection(31109)] = 11;
			currentSyncObject[AspectEventArgs.AddConnection(31118)] = 12;
			currentSyncObject[AspectEventArgs.AddConnection(31129)] = 13;
			currentSyncObject[AspectEventArgs.AddConnection(31142)] = 14;
			currentSyncObject[AspectEventArgs.AddConnection(31155)] = 15;
			currentSyncObject[AspectEventArgs.AddConnection(31166)] = 16;
			currentSyncObject[AspectEventArgs.AddConnection(31175)] = 17;
			currentSyncObject[AspectEventArgs.AddConnection(31182)] = 18;
			currentSyncObject[AspectEventArgs.AddConnection(31189)] = 19;
			currentSyncObject[AspectEventArgs.AddConnection(31200)] = 20;
			currentSyncObject[AspectEventArgs.AddConnection(31209)] = 21;
			currentSyncObject[AspectEventArgs.AddConnection(31218)] = 22;
			currentSyncObject[AspectEventArgs.AddConnection(31225)] = 23;
			currentSyncObject[AspectEventArgs.AddConnection(31236)] = 24;
			currentSyncObject[AspectEventArgs.AddConnection(31247)] = 25;
			currentSyncObject[AspectEventArgs.AddConnection(31256)] = 26;
			currentSyncObject[AspectEventArgs.AddConnection(31267)] = 27;
			currentSyncObject[AspectEventArgs.AddConnection(31286)] = 28;
			currentSyncObject[AspectEventArgs.AddConnection(31295)] = 29;
			currentSyncObject[AspectEventArgs.AddConnection(31306)] = 30;
			currentSyncObject[AspectEventArgs.AddConnection(31321)] = 31;
			currentSyncObject[AspectEventArgs.AddConnection(31338)] = 32;
			// From here the arguments mostly step by 3, from 31343 up to 31415 at position 59. The
			// exceptions are 166 at position 40 and 163 at position 54. The stored value depends
			// only on the order of the lines: for example, 31364 sits right after 166 and gets 41,
			// one more than 40.
			currentSyncObject[AspectEventArgs.AddConnection(31343)] = 33;
			currentSyncObject[AspectEventArgs.AddConnection(31346)] = 34;
			currentSyncObject[AspectEventArgs.AddConnection(31349)] = 35;
			currentSyncObject[AspectEventArgs.AddConnection(31352)] = 36;
			currentSyncObject[AspectEventArgs.AddConnection(31355)] = 37;
			currentSyncObject[AspectEventArgs.AddConnection(31358)] = 38;
			currentSyncObject[AspectEventArgs.AddConnection(31361)] = 39;
			currentSyncObject[AspectEventArgs.AddConnection(166)] = 40;
			currentSyncObject[AspectEventArgs.AddConnection(31364)] = 41;
			currentSyncObject[AspectEventArgs.AddConnection(31367)] = 42;
			currentSyncObject[AspectEventArgs.AddConnection(31370)] = 43;
			currentSyncObject[AspectEventArgs.AddConnection(31373)] = 44;
			currentSyncObject[AspectEventArgs.AddConnection(31376)] = 45;
			currentSyncObject[AspectEventArgs.AddConnection(31379)] = 46;
			currentSyncObject[AspectEventArgs.AddConnection(31382)] = 47;
			currentSyncObject[AspectEventArgs.AddConnection(31385)] = 48;
			currentSyncObject[AspectEventArgs.AddConnection(31388)] = 49;
			currentSyncObject[AspectEventArgs.AddConnection(31391)] = 50;
			currentSyncObject[AspectEventArgs.AddConnection(31394)] = 51;
			currentSyncObject[AspectEventArgs.AddConnection(31397)] = 52;
			currentSyncObject[AspectEventArgs.AddConnection(31400)] = 53;
			currentSyncObject[AspectEventArgs.AddConnection(163)] = 54;
			currentSyncObject[AspectEventArgs.AddConnection(31403)] = 55;
			currentSyncObject[AspectEventArgs.AddConnection(31406)] = 56;
			currentSyncObject[AspectEventArgs.AddConnection(31409)] = 57;
			currentSyncObject[AspectEventArgs.AddConnection(31412)] = 58;
			currentSyncObject[AspectEventArgs.AddConnection(31415)] = 59;
			// After 31415 the step between arguments changes, but the positions still rise by
			// exactly one per line. For example, 31438 gets 60 and 31457 gets 61.
			currentSyncObject[AspectEventArgs.AddConnection(31438)] = 60;
			currentSyncObject[AspectEventArgs.AddConnection(31457)] = 61;
			currentSyncObject[AspectEventArgs.AddConnection(31482)] = 62;
			currentSyncObject[AspectEventArgs.AddConnection(31505)] = 63;
			// 32229 at position 64 breaks the pattern for a single line. From 31545 at 65 the
			// arguments again step by 3 up to 31623 at 91. As a check, (31623 - 31545) / 3 = 26,
			// and 65 + 26 = 91.
			currentSyncObject[AspectEventArgs.AddConnection(32229)] = 64;
			currentSyncObject[AspectEventArgs.AddConnection(31545)] = 65;
			currentSyncObject[AspectEventArgs.AddConnection(31548)] = 66;
			currentSyncObject[AspectEventArgs.AddConnection(31551)] = 67;
			currentSyncObject[AspectEventArgs.AddConnection(31554)] = 68;
			currentSyncObject[AspectEventArgs.AddConnection(31557)] = 69;
			currentSyncObject[AspectEventArgs.AddConnection(31560)] = 70;
			currentSyncObject[AspectEventArgs.AddConnection(31563)] = 71;
			currentSyncObject[AspectEventArgs.AddConnection(31566)] = 72;
			currentSyncObject[AspectEventArgs.AddConnection(31569)] = 73;
			currentSyncObject[AspectEventArgs.AddConnection(31572)] = 74;
			currentSyncObject[AspectEventArgs.AddConnection(31575)] = 75;
			currentSyncObject[AspectEventArgs.AddConnection(31578)] = 76;
			currentSyncObject[AspectEventArgs.AddConnection(31581)] = 77;
			currentSyncObject[AspectEventArgs.AddConnection(31584)] = 78;
			currentSyncObject[AspectEventArgs.AddConnection(31587)] = 79;
			currentSyncObject[AspectEventArgs.AddConnection(31590)] = 80;
			currentSyncObject[AspectEventArgs.AddConnection(31593)] = 81;
			currentSyncObject[AspectEventArgs.AddConnection(31596)] = 82;
			currentSyncObject[AspectEventArgs.AddConnection(31599)] = 83;
			currentSyncObject[AspectEventArgs.AddConnection(31602)] = 84;
			currentSyncObject[AspectEventArgs.AddConnection(31605)] = 85;
			currentSyncObject[AspectEventArgs.AddConnection(31608)] = 86;
			currentSyncObject[AspectEventArgs.AddConnection(31611)] = 87;
			currentSyncObject[AspectEventArgs.AddConnection(31614)] = 88;
			currentSyncObject[AspectEventArgs.AddConnection(31617)] = 89;
			currentSyncObject[AspectEventArgs.AddConnection(31620)] = 90;
			currentSyncObject[AspectEventArgs.AddConnection(31623)] = 91;
			// From position 92 onward the arguments jump around in no rising order, so they give
			// no guide to a key's position. To find a position, look up the line on which its
			// argument appears.
			currentSyncObject[AspectEventArgs.AddConnection(31642)] = 92;
			currentSyncObject[AspectEventArgs.AddConnection(31649)] = 93;
			currentSyncObject[AspectEventArgs.AddConnection(31670)] = 94;
			// The argument 32041 is passed here for position 95, and again for 97, 109, 111, 112,
			// 117 and 125. If AddConnection returns the same string each time, each later
			// assignment overwrites the earlier one. A lookup of that string after the method then
			// returns 125, and 95, 97, 109, 111, 112 and 117 have no key of their own.
			currentSyncObject[AspectEventArgs.AddConnection(32041)] = 95;
			// 38015 is the largest argument in the table, but it still only gets the next position
			// in line order, 96.
			currentSyncObject[AspectEventArgs.AddConnection(38015)] = 96;
			currentSyncObject[AspectEventArgs.AddConnection(32041)] = 97;
			currentSyncObject[AspectEventArgs.AddConnection(32054)] = 98;
			currentSyncObject[AspectEventArgs.AddConnection(31762)] = 99;
			currentSyncObject[AspectEventArgs.AddConnection(32083)] = 100;
			currentSyncObject[AspectEventArgs.AddConnection(32164)] = 101;
			currentSyncObject[AspectEventArgs.AddConnection(31961)] = 102;
			currentSyncObject[AspectEventArgs.AddConnection(31974)] = 103;
			currentSyncObject[AspectEventArgs.AddConnection(32251)] = 104;
			currentSyncObject[AspectEventArgs.AddConnection(32181)] = 105;
			currentSyncObject[AspectEventArgs.AddConnection(33275)] = 106;
			currentSyncObject[AspectEventArgs.AddConnection(31882)] = 107;
			currentSyncObject[AspectEventArgs.AddConnection(32483)] = 108;
			currentSyncObject[AspectEventArgs.AddConnection(32041)] = 109;
			currentSyncObject[AspectEventArgs.AddConnection(33388)] = 110;
			currentSyncObject[AspectEventArgs.AddConnection(32041)] = 111;
			currentSyncObject[AspectEventArgs.AddConnection(32041)] = 112;
			currentSyncObject[AspectEventArgs.AddConnection(31526)] = 113;
			currentSyncObject[AspectEventArgs.AddConnection(31031)] = 114;
			currentSyncObject[AspectEventArgs.AddConnection(31830)] = 115;
			currentSyncObject[AspectEventArgs.AddConnection(32108)] = 116;
			currentSyncObject[AspectEventArgs.AddConnection(32041)] = 117;
			currentSyncObject[AspectEventArgs.AddConnection(31948)] = 118;
			currentSyncObject[AspectEventArgs.AddConnection(32416)] = 119;
			currentSyncObject[AspectEventArgs.AddConnection(32272)] = 120;
			currentSyncObject[AspectEventArgs.AddConnection(32636)] = 121;
			currentSyncObject[AspectEventArgs.AddConnection(33740)] = 122;
			currentSyncObject[AspectEventArgs.AddConnection(31909)] = 123;
			currentSyncObject[AspectEventArgs.AddConnection(32561)] = 124;
			// This is the last use of 32041, so 125 is the position that remains for that string
			// when the calls return equal strings.
			currentSyncObject[AspectEventArgs.AddConnection(32041)] = 125;
			currentSyncObject[AspectEventArgs.AddConnection(33853)] = 126;
			currentSyncObject[AspectEventArgs.AddConnection(33369)] = 127;
			currentSyncObject[AspectEventArgs.AddConnection(31691)] = 128;
			currentSyncObject[AspectEventArgs.AddConnection(31712)] = 129;
			currentSyncObject[AspectEventArgs.AddConnection(31721)] = 130;
			currentSyncObject[AspectEventArgs.AddConnection(31790)] = 131;
			currentSyncObject[AspectEventArgs.AddConnection(31755)] = 132;
			currentSyncObject[AspectEventArgs.AddConnection(32741)] = 133;
			currentSyncObject[AspectEventArgs.AddConnection(31775)] = 134;
			currentSyncObject[AspectEventArgs.AddConnection(32326)] = 135;
			currentSyncObject[AspectEventArgs.AddConnection(32917)] = 136;
			currentSyncObject[AspectEventArgs.AddConnection(32434)] = 137;
			currentSyncObject[AspectEventArgs.AddConnection(31855)] = 138;
			currentSyncObject[AspectEventArgs.AddConnection(32610)] = 139;
			// 31129 was already used for position 13. If both calls return the same string, the
			// entry now becomes 140, and position 13 can no longer be reached by key.
			currentSyncObject[AspectEventArgs.AddConnection(31129)] = 140;
			currentSyncObject[AspectEventArgs.AddConnection(32834)] = 141;
			currentSyncObject[AspectEventArgs.AddConnection(32283)] = 142;
			currentSyncObject[AspectEventArgs.AddConnection(32760)] = 143;
			currentSyncObject[AspectEventArgs.AddConnection(32677)] = 144;
			currentSyncObject[AspectEventArgs.AddConnection(32811)] = 145;
			currentSyncObject[AspectEventArgs.AddConnection(32890)] = 146;
			currentSyncObject[AspectEventArgs.AddConnection(32240)] = 147;
			currentSyncObject[AspectEventArgs.AddConnection(32631)] = 148;
			currentSyncObject[AspectEventArgs.AddConnection(32022)] = 149;
			currentSyncObject[AspectEventArgs.AddConnection(31993)] = 150;
			currentSyncObject[AspectEventArgs.AddConnection(32352)] = 151;
			currentSyncObject[AspectEventArgs.AddConnection(32587)] = 152;
			currentSyncObject[AspectEventArgs.AddConnection(32488)] = 153;
			currentSyncObject[AspectEventArgs.AddConnection(32135)] = 154;
			currentSyncObject[AspectEventArgs.AddConnection(32707)] = 155;
			currentSyncObject[AspectEventArgs.AddConnection(32662)] = 156;
			currentSyncObject[AspectEventArgs.AddConnection(32784)] = 157;
			currentSyncObject[AspectEventArgs.AddConnection(32204)] = 158;
			currentSyncObject[AspectEventArgs.AddConnection(32991)] = 159;
			currentSyncObject[AspectEventArgs.AddConnection(32936)] = 160;
			currentSyncObject[AspectEventArgs.AddConnection(32949)] = 161;
			// Positions keep rising by one through the rest of the method, whatever the argument.
			// For example, 33015 gets 162 here even though the next line's smaller 32972 gets 163.
			currentSyncObject[AspectEventArgs.AddConnection(33015)] = 162;
			currentSyncObject[AspectEventArgs.AddConnection(32972)] = 163;
			currentSyncObject[AspectEventArgs.AddConnection(33004)] = 164;
			currentSyncObject[AspectEventArgs.AddConnection(32429)] = 165;
			currentSyncObject[AspectEventArgs.AddConnection(33028)] = 166;
			currentSyncObject[AspectEventArgs.AddConnection(33100)] = 167;
			currentSyncObject[AspectEventArgs.AddConnection(33045)] = 168;
			currentSyncObject[AspectEventArgs.AddConnection(33058)] = 169;
			currentSyncObject[AspectEventArgs.AddConnection(33081)] = 170;
			currentSyncObject[AspectEventArgs.AddConnection(33168)] = 171;
			currentSyncObject[AspectEventArgs.AddConnection(33113)] = 172;
			currentSyncObject[AspectEventArgs.AddConnection(33126)] = 173;
			currentSyncObject[AspectEventArgs.AddConnection(33149)] = 174;
			currentSyncObject[AspectEventArgs.AddConnection(32655)] = 175;
			currentSyncObject[AspectEventArgs.AddConnection(33181)] = 176;
			currentSyncObject[AspectEventArgs.AddConnection(33249)] = 177;
			currentSyncObject[AspectEventArgs.AddConnection(33194)] = 178;
			currentSyncObject[AspectEventArgs.AddConnection(33207)] = 179;
			currentSyncObject[AspectEventArgs.AddConnection(33262)] = 180;
			currentSyncObject[AspectEventArgs.AddConnection(33230)] = 181;
			currentSyncObject[AspectEventArgs.AddConnection(32873)] = 182;
			currentSyncObject[AspectEventArgs.AddConnection(32470)] = 183;
			currentSyncObject[AspectEventArgs.AddConnection(33343)] = 184;
			currentSyncObject[AspectEventArgs.AddConnection(33288)] = 185;
			currentSyncObject[AspectEventArgs.AddConnection(33301)] = 186;
			// Lookups never depend on the size of the arguments, only on the string each call
			// returns. Changing the argument on one line changes which key maps to that line's
			// position and leaves every other entry as it was.
			currentSyncObject[AspectEventArgs.AddConnection(33324)] = 187;
			currentSyncObject[AspectEventArgs.AddConnection(33356)] = 188;
			currentSyncObject[AspectEventArgs.AddConnection(32696)] = 189;
			currentSyncObject[AspectEventArgs.AddConnection(32566)] = 190;
			currentSyncObject[AspectEventArgs.AddConnection(33456)] = 191;
			currentSyncObject[AspectEventArgs.AddConnection(33401)] = 192;
			currentSyncObject[AspectEventArgs.AddConnection(33414)] = 193;
			currentSyncObject[AspectEventArgs.AddConnection(33480)] = 194;
			currentSyncObject[AspectEventArgs.AddConnection(33437)] = 195;
			currentSyncObject[AspectEventArgs.AddConnection(33469)] = 196;
			currentSyncObject[AspectEventArgs.AddConnection(32513)] = 197;
			currentSyncObject[AspectEventArgs.AddConnection(33493)] = 198;
			currentSyncObject[AspectEventArgs.AddConnection(33565)] = 199;
			currentSyncObject[AspectEventArgs.AddConnection(33510)] = 200;
			currentSyncObject[AspectEventArgs.AddConnection(33523)] = 201;
			currentSyncObject[AspectEventArgs.AddConnection(33546)] = 202;
			currentSyncObject[AspectEventArgs.AddConnection(33633)] = 203;
			currentSyncObject[AspectEventArgs.AddConnection(33578)] = 204;
			currentSyncObject[AspectEventArgs.AddConnection(33591)] = 205;
			currentSyncObject[AspectEventArgs.AddConnection(33614)] = 206;
			currentSyncObject[AspectEventArgs.AddConnection(32866)] = 207;
			currentSyncObject[AspectEventArgs.AddConnection(33646)] = 208;
			currentSyncObject[AspectEventArgs.AddConnection(33714)] = 209;
			currentSyncObject[AspectEventArgs.AddConnection(33659)] = 210;
			currentSyncObject[AspectEventArgs.AddConnection(33672)] = 211;
			currentSyncObject[AspectEventArgs.AddConnection(33727)] = 212;
			currentSyncObject[AspectEventArgs.AddConnection(33695)] = 213;
			currentSyncObject[AspectEventArgs.AddConnection(32728)] = 214;
			currentSyncObject[AspectEventArgs.AddConnection(32548)] = 215;
			currentSyncObject[AspectEventArgs.AddConnection(33808)] = 216;
			currentSyncObject[AspectEventArgs.AddConnection(33753)] = 217;
			currentSyncObject[AspectEventArgs.AddConnection(33766)] = 218;
			currentSyncObject[AspectEventArgs.AddConnection(33789)] = 219;
			currentSyncObject[AspectEventArgs.AddConnection(33821)] = 220;
			currentSyncObject[AspectEventArgs.AddConnection(32773)] = 221;
			// This is the last assignment, so 222 is the highest value any key maps to. The table
			// is complete only once this line has run. If AddConnection or the indexer throws
			// part-way, currentSyncObject still points to the new dictionary, holding only the
			// positions assigned before the exception.
			currentSyncObject[AspectEventArgs.AddConnection(33834)] = 222;
		}
    }
}
