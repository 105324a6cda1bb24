/*
 * Builds a static table that maps strings to integer codes from 0 to 222. Each key is the string
 * that WindowQueue.ExitOptions returns for an integer argument, and each value is an integer
 * literal written on that line. SplitServer must run before anything reads messageDisposed,
 * because the field stays null until then, and every call replaces the whole table. The
 * assignments use the indexer, so a key produced twice overwrites the earlier value instead of
 * throwing. The finished table can therefore hold fewer than 223 entries.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
/// <summary>
/// PageTree is internal and derives from AddinLoader. The members shown here are static, so the
/// table is shared by every PageTree and does not depend on any instance state.
/// </summary>
internal class PageTree : AddinLoader
{
/// <summary>
/// One table is shared across the class. It is null until SplitServer assigns it, so any lookup
/// must come after that call. It uses the default string comparer, which is ordinal and
/// case-sensitive, so a lookup key must match the stored string character for character.
/// </summary>
static Dictionary<string, int> messageDisposed;

/// <summary>
/// Private, static and parameterless, with no return value. Its only effect is to replace
/// messageDisposed. Calling it a second time builds a new table and discards the first one, along
/// with anything other code may have added to it.
/// </summary>
static void SplitServer( )
{
// A fresh dictionary is created before any assignment. This means no entry from an earlier run
// survives, and the table afterwards holds only what the lines below store.
messageDisposed = new Dictionary<string, int>();
// Each line stores one code, starting with 0 here and ending with 222 on the last line. Indexer
// assignment adds a new key or replaces the value of a key already present. If ExitOptions ever
// returned null, the indexer would throw ArgumentNullException and leave the table partly filled,
// with only the entries stored before that line.
messageDisposed[WindowQueue.ExitOptions( 30922 )] = 0;
messageDisposed[WindowQueue.ExitOptions( 30933 )] = 1;
messageDisposed[WindowQueue.ExitOptions( 30946 )] = 2;
messageDisposed[WindowQueue.ExitOptions( 30963 )] = 3;
messageDisposed[WindowQueue.ExitOptions( 30984 )] = 4;
messageDisposed[WindowQueue.ExitOptions( 30997 )] = 5;
messageDisposed[WindowQueue.ExitOptions( 31012 )] = 6;
// The argument here breaks the ascending order of its neighbours, but the stored value 7 still
// follows the running count. Each code comes only from the literal on its own line, not from the
// argument passed to ExitOptions.
messageDisposed[WindowQueue.ExitOptions( 31807 )] = 7;
messageDisposed[WindowQueue.ExitOptions( 31052 )] = 8;
messageDisposed[WindowQueue.ExitOptions( 31071 )] = 9;
messageDisposed[WindowQueue.ExitOptions( 31092 )] = 10;
messageDisposed[WindowQueue.ExitOptions( 31109 )] = 11;
messageDisposed[WindowQueue.ExitOptions( 31118 )] = 12;
messageDisposed[WindowQueue.ExitOptions( 31129 )] = 13;
messageDisposed[WindowQueue.ExitOptions( 31142 )] = 14;
messageDisposed[WindowQueue.ExitOptions( 31155 )] = 15;
messageDisposed[WindowQueue.ExitOptions( 31166 )] = 16;
messageDisposed[WindowQueue.ExitOptions( 31175 )] = 17;
messageDisposed[WindowQueue.ExitOptions( 31182 )] = 18;
messageDisposed[WindowQueue.ExitOptions( 31189 )] = 19;
messageDisposed[WindowQueue.ExitOptions( 31200 )] = 20;
messageDisposed[WindowQueue.ExitOptions( 31209 )] = 21;
messageDisposed[WindowQueue.ExitOptions( 31218 )] = 22;
messageDisposed[WindowQueue.ExitOptions( 31225 )] = 23;
messageDisposed[WindowQueue.ExitOptions( 31236 )] = 24;
messageDisposed[WindowQueue.ExitOptions( 31247 )] = 25;
messageDisposed[WindowQueue.ExitOptions( 31256 )] = 26;
messageDisposed[WindowQueue.ExitOptions( 31267 )] = 27;
messageDisposed[WindowQueue.ExitOptions( 31286 )] = 28;
messageDisposed[WindowQueue.ExitOptions( 31295 )] = 29;
messageDisposed[WindowQueue.ExitOptions( 31306 )] = 30;
messageDisposed[WindowQueue.ExitOptions( 31321 )] = 31;
messageDisposed[WindowQueue.ExitOptions( 31338 )] = 32;
messageDisposed[WindowQueue.ExitOptions( 31343 )] = 33;
messageDisposed[WindowQueue.ExitOptions( 31346 )] = 34;
messageDisposed[WindowQueue.ExitOptions( 31349 )] = 35;
messageDisposed[WindowQueue.ExitOptions( 31352 )] = 36;
messageDisposed[WindowQueue.ExitOptions( 31355 )] = 37;
messageDisposed[WindowQueue.ExitOptions( 31358 )] = 38;
messageDisposed[WindowQueue.ExitOptions( 31361 )] = 39;
// This argument is much smaller than those around it, yet the value 40 continues the count
// unchanged. The size of the argument plays no part in which code the resulting key receives.
messageDisposed[WindowQueue.ExitOptions( 166 )] = 40;
messageDisposed[WindowQueue.ExitOptions( 31364 )] = 41;
messageDisposed[WindowQueue.ExitOptions( 31367 )] = 42;
messageDisposed[WindowQueue.ExitOptions( 31370 )] = 43;
messageDisposed[WindowQueue.ExitOptions( 31373 )] = 44;
messageDisposed[WindowQueue.ExitOptions( 31376 )] = 45;
messageDisposed[WindowQueue.ExitOptions( 31379 )] = 46;
messageDisposed[WindowQueue.ExitOptions( 31382 )] = 47;
messageDisposed[WindowQueue.ExitOptions( 31385 )] = 48;
messageDisposed[WindowQueue.ExitOptions( 31388 )] = 49;
messageDisposed[WindowQueue.ExitOptions( 31391 )] = 50;
messageDisposed[WindowQueue.ExitOptions( 31394 )] = 51;
messageDisposed[WindowQueue.ExitOptions( 31397 )] = 52;
messageDisposed[WindowQueue.ExitOptions( 31400 )] = 53;
messageDisposed[WindowQueue.ExitOptions( 163 )] = 54;
messageDisposed[WindowQueue.ExitOptions( 31403 )] = 55;
messageDisposed[WindowQueue.ExitOptions( 31406 )] = 56;
messageDisposed[WindowQueue.ExitOptions( 31409 )] = 57;
messageDisposed[WindowQueue.ExitOptions( 31412 )] = 58;
messageDisposed[WindowQueue.ExitOptions( 31415 )] = 59;
messageDisposed[WindowQueue.ExitOptions( 31438 )] = 60;
messageDisposed[WindowQueue.ExitOptions( 31457 )] = 61;
messageDisposed[WindowQueue.ExitOptions( 31482 )] = 62;
messageDisposed[WindowQueue.ExitOptions( 31505 )] = 63;
messageDisposed[WindowQueue.ExitOptions( 32229 )] = 64;
messageDisposed[WindowQueue.ExitOptions( 31545 )] = 65;
messageDisposed[WindowQueue.ExitOptions( 31548 )] = 66;
messageDisposed[WindowQueue.ExitOptions( 31551 )] = 67;
messageDisposed[WindowQueue.ExitOptions( 31554 )] = 68;
messageDisposed[WindowQueue.ExitOptions( 31557 )] = 69;
messageDisposed[WindowQueue.ExitOptions( 31560 )] = 70;
messageDisposed[WindowQueue.ExitOptions( 31563 )] = 71;
messageDisposed[WindowQueue.ExitOptions( 31566 )] = 72;
messageDisposed[WindowQueue.ExitOptions( 31569 )] = 73;
messageDisposed[WindowQueue.ExitOptions( 31572 )] = 74;
messageDisposed[WindowQueue.ExitOptions( 31575 )] = 75;
messageDisposed[WindowQueue.ExitOptions( 31578 )] = 76;
messageDisposed[WindowQueue.ExitOptions( 31581 )] = 77;
messageDisposed[WindowQueue.ExitOptions( 31584 )] = 78;
messageDisposed[WindowQueue.ExitOptions( 31587 )] = 79;
messageDisposed[WindowQueue.ExitOptions( 31590 )] = 80;
messageDisposed[WindowQueue.ExitOptions( 31593 )] = 81;
messageDisposed[WindowQueue.ExitOptions( 31596 )] = 82;
messageDisposed[WindowQueue.ExitOptions( 31599 )] = 83;
messageDisposed[WindowQueue.ExitOptions( 31602 )] = 84;
messageDisposed[WindowQueue.ExitOptions( 31605 )] = 85;
messageDisposed[WindowQueue.ExitOptions( 31608 )] = 86;
messageDisposed[WindowQueue.ExitOptions( 31611 )] = 87;
messageDisposed[WindowQueue.ExitOptions( 31614 )] = 88;
messageDisposed[WindowQueue.ExitOptions( 31617 )] = 89;
messageDisposed[WindowQueue.ExitOptions( 31620 )] = 90;
messageDisposed[WindowQueue.ExitOptions( 31623 )] = 91;
messageDisposed[WindowQueue.ExitOptions( 31642 )] = 92;
messageDisposed[WindowQueue.ExitOptions( 31649 )] = 93;
messageDisposed[WindowQueue.ExitOptions( 31670 )] = 94;
// The argument 32041 is used again for values 97, 109, 111, 112, 117 and 125. If ExitOptions
// returns the same string for the same argument, that key ends with 125, the last of these
// assignments. The intermediate values 95, 97, 109, 111, 112 and 117 would then not be reachable
// from any key.
messageDisposed[WindowQueue.ExitOptions( 32041 )] = 95;
messageDisposed[WindowQueue.ExitOptions( 38015 )] = 96;
messageDisposed[WindowQueue.ExitOptions( 32041 )] = 97;
messageDisposed[WindowQueue.ExitOptions( 32054 )] = 98;
messageDisposed[WindowQueue.ExitOptions( 31762 )] = 99;
messageDisposed[WindowQueue.ExitOptions( 32083 )] = 100;
messageDisposed[WindowQueue.ExitOptions( 32164 )] = 101;
messageDisposed[WindowQueue.ExitOptions( 31961 )] = 102;
messageDisposed[WindowQueue.ExitOptions( 31974 )] = 103;
messageDisposed[WindowQueue.ExitOptions( 32251 )] = 104;
messageDisposed[WindowQueue.ExitOptions( 32181 )] = 105;
messageDisposed[WindowQueue.ExitOptions( 33275 )] = 106;
messageDisposed[WindowQueue.ExitOptions( 31882 )] = 107;
messageDisposed[WindowQueue.ExitOptions( 32483 )] = 108;
messageDisposed[WindowQueue.ExitOptions( 32041 )] = 109;
messageDisposed[WindowQueue.ExitOptions( 33388 )] = 110;
messageDisposed[WindowQueue.ExitOptions( 32041 )] = 111;
messageDisposed[WindowQueue.ExitOptions( 32041 )] = 112;
messageDisposed[WindowQueue.ExitOptions( 31526 )] = 113;
messageDisposed[WindowQueue.ExitOptions( 31031 )] = 114;
messageDisposed[WindowQueue.ExitOptions( 31830 )] = 115;
messageDisposed[WindowQueue.ExitOptions( 32108 )] = 116;
messageDisposed[WindowQueue.ExitOptions( 32041 )] = 117;
messageDisposed[WindowQueue.ExitOptions( 31948 )] = 118;
messageDisposed[WindowQueue.ExitOptions( 32416 )] = 119;
messageDisposed[WindowQueue.ExitOptions( 32272 )] = 120;
messageDisposed[WindowQueue.ExitOptions( 32636 )] = 121;
messageDisposed[WindowQueue.ExitOptions( 33740 )] = 122;
messageDisposed[WindowQueue.ExitOptions( 31909 )] = 123;
messageDisposed[WindowQueue.ExitOptions( 32561 )] = 124;
messageDisposed[WindowQueue.ExitOptions( 32041 )] = 125;
messageDisposed[WindowQueue.ExitOptions( 33853 )] = 126;
messageDisposed[WindowQueue.ExitOptions( 33369 )] = 127;
messageDisposed[WindowQueue.ExitOptions( 31691 )] = 128;
messageDisposed[WindowQueue.ExitOptions( 31712 )] = 129;
messageDisposed[WindowQueue.ExitOptions( 31721 )] = 130;
messageDisposed[WindowQueue.ExitOptions( 31790 )] = 131;
messageDisposed[WindowQueue.ExitOptions( 31755 )] = 132;
messageDisposed[WindowQueue.ExitOptions( 32741 )] = 133;
messageDisposed[WindowQueue.ExitOptions( 31775 )] = 134;
messageDisposed[WindowQueue.ExitOptions( 32326 )] = 135;
messageDisposed[WindowQueue.ExitOptions( 32917 )] = 136;
messageDisposed[WindowQueue.ExitOptions( 32434 )] = 137;
messageDisposed[WindowQueue.ExitOptions( 31855 )] = 138;
messageDisposed[WindowQueue.ExitOptions( 32610 )] = 139;
// The argument 31129 was first used for value 13. If it produces the same key again, that key is
// reassigned to 140 here, and a lookup on it returns 140 rather than 13.
messageDisposed[WindowQueue.ExitOptions( 31129 )] = 140;
messageDisposed[WindowQueue.ExitOptions( 32834 )] = 141;
messageDisposed[WindowQueue.ExitOptions( 32283 )] = 142;
messageDisposed[WindowQueue.ExitOptions( 32760 )] = 143;
messageDisposed[WindowQueue.ExitOptions( 32677 )] = 144;
messageDisposed[WindowQueue.ExitOptions( 32811 )] = 145;
messageDisposed[WindowQueue.ExitOptions( 32890 )] = 146;
messageDisposed[WindowQueue.ExitOptions( 32240 )] = 147;
messageDisposed[WindowQueue.ExitOptions( 32631 )] = 148;
messageDisposed[WindowQueue.ExitOptions( 32022 )] = 149;
messageDisposed[WindowQueue.ExitOptions( 31993 )] = 150;
messageDisposed[WindowQueue.ExitOptions( 32352 )] = 151;
messageDisposed[WindowQueue.ExitOptions( 32587 )] = 152;
messageDisposed[WindowQueue.ExitOptions( 32488 )] = 153;
messageDisposed[WindowQueue.ExitOptions( 32135 )] = 154;
messageDisposed[WindowQueue.ExitOptions( 32707 )] = 155;
messageDisposed[WindowQueue.ExitOptions( 32662 )] = 156;
messageDisposed[WindowQueue.ExitOptions( 32784 )] = 157;
messageDisposed[WindowQueue.ExitOptions( 32204 )] = 158;
messageDisposed[WindowQueue.ExitOptions( 32991 )] = 159;
messageDisposed[WindowQueue.ExitOptions( 32936 )] = 160;
messageDisposed[WindowQueue.ExitOptions( 32949 )] = 161;
messageDisposed[WindowQueue.ExitOptions( 33015 )] = 162;
messageDisposed[WindowQueue.ExitOptions( 32972 )] = 163;
messageDisposed[WindowQueue.ExitOptions( 33004 )] = 164;
messageDisposed[WindowQueue.ExitOptions( 32429 )] = 165;
messageDisposed[WindowQueue.ExitOptions( 33028 )] = 166;
// The values are literals rather than a counter, so inserting or deleting a line does not renumber
// the others. A new entry needs a value chosen by hand, and removing an entry leaves a gap in the
// sequence. Moving a line only changes which assignment wins if its key is also produced by
// another line.
messageDisposed[WindowQueue.ExitOptions( 33100 )] = 167;
messageDisposed[WindowQueue.ExitOptions( 33045 )] = 168;
messageDisposed[WindowQueue.ExitOptions( 33058 )] = 169;
messageDisposed[WindowQueue.ExitOptions( 33081 )] = 170;
messageDisposed[WindowQueue.ExitOptions( 33168 )] = 171;
messageDisposed[WindowQueue.ExitOptions( 33113 )] = 172;
messageDisposed[WindowQueue.ExitOptions( 33126 )] = 173;
messageDisposed[WindowQueue.ExitOptions( 33149 )] = 174;
messageDisposed[WindowQueue.ExitOptions( 32655 )] = 175;
messageDisposed[WindowQueue.ExitOptions( 33181 )] = 176;
messageDisposed[WindowQueue.ExitOptions( 33249 )] = 177;
messageDisposed[WindowQueue.ExitOptions( 33194 )] = 178;
messageDisposed[WindowQueue.ExitOptions( 33207 )] = 179;
messageDisposed[WindowQueue.ExitOptions( 33262 )] = 180;
messageDisposed[WindowQueue.ExitOptions( 33230 )] = 181;
messageDisposed[WindowQueue.ExitOptions( 32873 )] = 182;
messageDisposed[WindowQueue.ExitOptions( 32470 )] = 183;
messageDisposed[WindowQueue.ExitOptions( 33343 )] = 184;
messageDisposed[WindowQueue.ExitOptions( 33288 )] = 185;
messageDisposed[WindowQueue.ExitOptions( 33301 )] = 186;
messageDisposed[WindowQueue.ExitOptions( 33324 )] = 187;
messageDisposed[WindowQueue.ExitOptions( 33356 )] = 188;
messageDisposed[WindowQueue.ExitOptions( 32696 )] = 189;
messageDisposed[WindowQueue.ExitOptions( 32566 )] = 190;
messageDisposed[WindowQueue.ExitOptions( 33456 )] = 191;
messageDisposed[WindowQueue.ExitOptions( 33401 )] = 192;
messageDisposed[WindowQueue.ExitOptions( 33414 )] = 193;
messageDisposed[WindowQueue.ExitOptions( 33480 )] = 194;
messageDisposed[WindowQueue.ExitOptions( 33437 )] = 195;
messageDisposed[WindowQueue.ExitOptions( 33469 )] = 196;
messageDisposed[WindowQueue.ExitOptions( 32513 )] = 197;
messageDisposed[WindowQueue.ExitOptions( 33493 )] = 198;
messageDisposed[WindowQueue.ExitOptions( 33565 )] = 199;
messageDisposed[WindowQueue.ExitOptions( 33510 )] = 200;
messageDisposed[WindowQueue.ExitOptions( 33523 )] = 201;
messageDisposed[WindowQueue.ExitOptions( 33546 )] = 202;
messageDisposed[WindowQueue.ExitOptions( 33633 )] = 203;
messageDisposed[WindowQueue.ExitOptions( 33578 )] = 204;
messageDisposed[WindowQueue.ExitOptions( 33591 )] = 205;
messageDisposed[WindowQueue.ExitOptions( 33614 )] = 206;
messageDisposed[WindowQueue.ExitOptions( 32866 )] = 207;
messageDisposed[WindowQueue.ExitOptions( 33646 )] = 208;
messageDisposed[WindowQueue.ExitOptions( 33714 )] = 209;
messageDisposed[WindowQueue.ExitOptions( 33659 )] = 210;
messageDisposed[WindowQueue.ExitOptions( 33672 )] = 211;
messageDisposed[WindowQueue.ExitOptions( 33727 )] = 212;
messageDisposed[WindowQueue.ExitOptions( 33695 )] = 213;
messageDisposed[WindowQueue.ExitOptions( 32728 )] = 214;
messageDisposed[WindowQueue.ExitOptions( 32548 )] = 215;
messageDisposed[WindowQueue.ExitOptions( 33808 )] = 216;
messageDisposed[WindowQueue.ExitOptions( 33753 )] = 217;
messageDisposed[WindowQueue.ExitOptions( 33766 )] = 218;
messageDisposed[WindowQueue.ExitOptions( 33789 )] = 219;
messageDisposed[WindowQueue.ExitOptions( 33821 )] = 220;
messageDisposed[WindowQueue.ExitOptions( 32773 )] = 221;
// Last assignment, value 222. There are 223 assignments in all, so the table's Count after the
// method is 223 minus however many produced keys already present. Code that reads these values
// should not assume every number from 0 to 222 can be looked up from some key.
messageDisposed[WindowQueue.ExitOptions( 33834 )] = 222;
}

}
}
