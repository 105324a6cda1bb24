/*
 * Builds two static lookup tables that turn a string into a small integer index. Each of the two
 * methods creates a new Dictionary<string, int>, stores it in its static field, and then adds, in
 * a fixed order, the strings returned by PathSite.ClearVector for a list of constant arguments.
 * The string for the first argument gets the value 0, the next gets 1, and so on up to 222. Both
 * methods pass the same arguments in the same order, so as written windowHeader and timerLength
 * end up holding the same pairs. Neither method returns anything; its whole effect is the replaced
 * field.
 */
using System.Collections.Generic;
using MivaFen;

namespace MivaFen.Render.Xamarin.Mac
{
  internal partial class ServerInvoker : AddinCollection
  {
    /// <summary>
    /// Rebuilds the windowHeader table from scratch. It gets each key by calling
    /// PathSite.ClearVector with a constant, and the value is the position of that line in the
    /// list, counting from 0. Calling it again throws the old dictionary away and builds a new one.
    /// Any code that kept a reference to the old instance still sees the old table, while reads
    /// through the field see the new one. The method takes no input, so every call produces the
    /// same table as long as ClearVector returns the same strings for the same arguments.
    /// </summary>
    private static void ChangeFunction( )
    {
      // The field is pointed at the empty dictionary before any entry is added. Until the last
      // line below has run, a read of windowHeader sees only the entries added so far. If
      // ClearVector throws partway through, the field is left holding that partial table. The
      // dictionary uses the default string comparer, so keys match by exact, case-sensitive
      // ordinal comparison.
      windowHeader = new Dictionary<string, int>( );
      // Each line assigns through the indexer rather than calling Add, so a key that is already
      // present is overwritten instead of causing an exception. A null key would still throw
      // ArgumentNullException. The value is simply the running position: this first string maps to
      // 0, the next to 1, and so on.
      windowHeader[( PathSite.ClearVector( 30922 ) )] = 0;
      windowHeader[( PathSite.ClearVector( 30933 ) )] = 1;
      windowHeader[( PathSite.ClearVector( 30946 ) )] = 2;
      windowHeader[( PathSite.ClearVector( 30963 ) )] = 3;
      windowHeader[( PathSite.ClearVector( 30984 ) )] = 4;
      windowHeader[( PathSite.ClearVector( 30997 ) )] = 5;
      windowHeader[( PathSite.ClearVector( 31012 ) )] = 6;
      windowHeader[( PathSite.ClearVector( 31807 ) )] = 7;
      windowHeader[( PathSite.ClearVector( 31052 ) )] = 8;
      windowHeader[( PathSite.ClearVector( 31071 ) )] = 9;
      windowHeader[( PathSite.ClearVector( 31092 ) )] = 10;
      windowHeader[( PathSite.ClearVector( 31109 ) )] = 11;
      windowHeader[( PathSite.ClearVector( 31118 ) )] = 12;
      windowHeader[( PathSite.ClearVector( 31129 ) )] = 13;
      windowHeader[( PathSite.ClearVector( 31142 ) )] = 14;
      windowHeader[( PathSite.ClearVector( 31155 ) )] = 15;
      windowHeader[( PathSite.ClearVector( 31166 ) )] = 16;
      windowHeader[( PathSite.ClearVector( 31175 ) )] = 17;
      windowHeader[( PathSite.ClearVector( 31182 ) )] = 18;
      windowHeader[( PathSite.ClearVector( 31189 ) )] = 19;
      windowHeader[( PathSite.ClearVector( 31200 ) )] = 20;
      windowHeader[( PathSite.ClearVector( 31209 ) )] = 21;
      windowHeader[( PathSite.ClearVector( 31218 ) )] = 22;
      windowHeader[( PathSite.ClearVector( 31225 ) )] = 23;
      windowHeader[( PathSite.ClearVector( 31236 ) )] = 24;
      windowHeader[( PathSite.ClearVector( 31247 ) )] = 25;
      windowHeader[( PathSite.ClearVector( 31256 ) )] = 26;
      windowHeader[( PathSite.ClearVector( 31267 ) )] = 27;
      windowHeader[( PathSite.ClearVector( 31286 ) )] = 28;
      windowHeader[( PathSite.ClearVector( 31295 ) )] = 29;
      windowHeader[( PathSite.ClearVector( 31306 ) )] = 30;
      windowHeader[( PathSite.ClearVector( 31321 ) )] = 31;
      windowHeader[( PathSite.ClearVector( 31338 ) )] = 32;
      windowHeader[( PathSite.ClearVector( 31343 ) )] = 33;
      windowHeader[( PathSite.ClearVector( 31346 ) )] = 34;
      windowHeader[( PathSite.ClearVector( 31349 ) )] = 35;
      windowHeader[( PathSite.ClearVector( 31352 ) )] = 36;
      windowHeader[( PathSite.ClearVector( 31355 ) )] = 37;
      windowHeader[( PathSite.ClearVector( 31358 ) )] = 38;
      windowHeader[( PathSite.ClearVector( 31361 ) )] = 39;
      // The value comes from the line's place in the list, not from the argument. Here the
      // argument is 166, but the value is 40, one more than the entry above. In the same way, the
      // argument 163 further down gets 54.
      windowHeader[( PathSite.ClearVector( 166 ) )] = 40;
      windowHeader[( PathSite.ClearVector( 31364 ) )] = 41;
      windowHeader[( PathSite.ClearVector( 31367 ) )] = 42;
      windowHeader[( PathSite.ClearVector( 31370 ) )] = 43;
      windowHeader[( PathSite.ClearVector( 31373 ) )] = 44;
      windowHeader[( PathSite.ClearVector( 31376 ) )] = 45;
      windowHeader[( PathSite.ClearVector( 31379 ) )] = 46;
      windowHeader[( PathSite.ClearVector( 31382 ) )] = 47;
      windowHeader[( PathSite.ClearVector( 31385 ) )] = 48;
      windowHeader[( PathSite.ClearVector( 31388 ) )] = 49;
      windowHeader[( PathSite.ClearVector( 31391 ) )] = 50;
      windowHeader[( PathSite.ClearVector( 31394 ) )] = 51;
      windowHeader[( PathSite.ClearVector( 31397 ) )] = 52;
      windowHeader[( PathSite.ClearVector( 31400 ) )] = 53;
      windowHeader[( PathSite.ClearVector( 163 ) )] = 54;
      windowHeader[( PathSite.ClearVector( 31403 ) )] = 55;
      windowHeader[( PathSite.ClearVector( 31406 ) )] = 56;
      windowHeader[( PathSite.ClearVector( 31409 ) )] = 57;
      windowHeader[( PathSite.ClearVector( 31412 ) )] = 58;
      windowHeader[( PathSite.ClearVector( 31415 ) )] = 59;
      windowHeader[( PathSite.ClearVector( 31438 ) )] = 60;
      windowHeader[( PathSite.ClearVector( 31457 ) )] = 61;
      windowHeader[( PathSite.ClearVector( 31482 ) )] = 62;
      windowHeader[( PathSite.ClearVector( 31505 ) )] = 63;
      windowHeader[( PathSite.ClearVector( 32229 ) )] = 64;
      windowHeader[( PathSite.ClearVector( 31545 ) )] = 65;
      windowHeader[( PathSite.ClearVector( 31548 ) )] = 66;
      windowHeader[( PathSite.ClearVector( 31551 ) )] = 67;
      windowHeader[( PathSite.ClearVector( 31554 ) )] = 68;
      windowHeader[( PathSite.ClearVector( 31557 ) )] = 69;
      windowHeader[( PathSite.ClearVector( 31560 ) )] = 70;
      windowHeader[( PathSite.ClearVector( 31563 ) )] = 71;
      windowHeader[( PathSite.ClearVector( 31566 ) )] = 72;
      windowHeader[( PathSite.ClearVector( 31569 ) )] = 73;
      windowHeader[( PathSite.ClearVector( 31572 ) )] = 74;
      windowHeader[( PathSite.ClearVector( 31575 ) )] = 75;
      windowHeader[( PathSite.ClearVector( 31578 ) )] = 76;
      windowHeader[( PathSite.ClearVector( 31581 ) )] = 77;
      windowHeader[( PathSite.ClearVector( 31584 ) )] = 78;
      windowHeader[( PathSite.ClearVector( 31587 ) )] = 79;
      windowHeader[( PathSite.ClearVector( 31590 ) )] = 80;
      windowHeader[( PathSite.ClearVector( 31593 ) )] = 81;
      windowHeader[( PathSite.ClearVector( 31596 ) )] = 82;
      windowHeader[( PathSite.ClearVector( 31599 ) )] = 83;
      windowHeader[( PathSite.ClearVector( 31602 ) )] = 84;
      windowHeader[( PathSite.ClearVector( 31605 ) )] = 85;
      windowHeader[( PathSite.ClearVector( 31608 ) )] = 86;
      windowHeader[( PathSite.ClearVector( 31611 ) )] = 87;
      windowHeader[( PathSite.ClearVector( 31614 ) )] = 88;
      windowHeader[( PathSite.ClearVector( 31617 ) )] = 89;
      windowHeader[( PathSite.ClearVector( 31620 ) )] = 90;
      windowHeader[( PathSite.ClearVector( 31623 ) )] = 91;
      windowHeader[( PathSite.ClearVector( 31642 ) )] = 92;
      windowHeader[( PathSite.ClearVector( 31649 ) )] = 93;
      windowHeader[( PathSite.ClearVector( 31670 ) )] = 94;
      // The argument 32041 is first used here with the value 95. It is passed again further down
      // for 97, 109, 111, 112, 117 and 125. If it yields the same string each time, only the last
      // of these assignments remains in the table.
      windowHeader[( PathSite.ClearVector( 32041 ) )] = 95;
      windowHeader[( PathSite.ClearVector( 38015 ) )] = 96;
      // This is the second use of the argument 32041. If it produces the same string as before,
      // this line replaces the 95 stored above with 97, and the value 95 appears nowhere in the
      // finished table.
      windowHeader[( PathSite.ClearVector( 32041 ) )] = 97;
      windowHeader[( PathSite.ClearVector( 32054 ) )] = 98;
      windowHeader[( PathSite.ClearVector( 31762 ) )] = 99;
      windowHeader[( PathSite.ClearVector( 32083 ) )] = 100;
      windowHeader[( PathSite.ClearVector( 32164 ) )] = 101;
      windowHeader[( PathSite.ClearVector( 31961 ) )] = 102;
      windowHeader[( PathSite.ClearVector( 31974 ) )] = 103;
      windowHeader[( PathSite.ClearVector( 32251 ) )] = 104;
      windowHeader[( PathSite.ClearVector( 32181 ) )] = 105;
      windowHeader[( PathSite.ClearVector( 33275 ) )] = 106;
      windowHeader[( PathSite.ClearVector( 31882 ) )] = 107;
      windowHeader[( PathSite.ClearVector( 32483 ) )] = 108;
      windowHeader[( PathSite.ClearVector( 32041 ) )] = 109;
      windowHeader[( PathSite.ClearVector( 33388 ) )] = 110;
      windowHeader[( PathSite.ClearVector( 32041 ) )] = 111;
      windowHeader[( PathSite.ClearVector( 32041 ) )] = 112;
      windowHeader[( PathSite.ClearVector( 31526 ) )] = 113;
      windowHeader[( PathSite.ClearVector( 31031 ) )] = 114;
      windowHeader[( PathSite.ClearVector( 31830 ) )] = 115;
      windowHeader[( PathSite.ClearVector( 32108 ) )] = 116;
      windowHeader[( PathSite.ClearVector( 32041 ) )] = 117;
      windowHeader[( PathSite.ClearVector( 31948 ) )] = 118;
      windowHeader[( PathSite.ClearVector( 32416 ) )] = 119;
      windowHeader[( PathSite.ClearVector( 32272 ) )] = 120;
      windowHeader[( PathSite.ClearVector( 32636 ) )] = 121;
      windowHeader[( PathSite.ClearVector( 33740 ) )] = 122;
      windowHeader[( PathSite.ClearVector( 31909 ) )] = 123;
      windowHeader[( PathSite.ClearVector( 32561 ) )] = 124;
      // This is the last use of the argument 32041. When every call with it returns one string,
      // that key ends up mapped to 125. Then 95, 97, 109, 111, 112 and 117 are left without any
      // key. Moving this line above the earlier ones would change which index the key keeps,
      // because the order of assignment decides the result.
      windowHeader[( PathSite.ClearVector( 32041 ) )] = 125;
      windowHeader[( PathSite.ClearVector( 33853 ) )] = 126;
      windowHeader[( PathSite.ClearVector( 33369 ) )] = 127;
      windowHeader[( PathSite.ClearVector( 31691 ) )] = 128;
      windowHeader[( PathSite.ClearVector( 31712 ) )] = 129;
      windowHeader[( PathSite.ClearVector( 31721 ) )] = 130;
      windowHeader[( PathSite.ClearVector( 31790 ) )] = 131;
      windowHeader[( PathSite.ClearVector( 31755 ) )] = 132;
      windowHeader[( PathSite.ClearVector( 32741 ) )] = 133;
      windowHeader[( PathSite.ClearVector( 31775 ) )] = 134;
      windowHeader[( PathSite.ClearVector( 32326 ) )] = 135;
      windowHeader[( PathSite.ClearVector( 32917 ) )] = 136;
      windowHeader[( PathSite.ClearVector( 32434 ) )] = 137;
      windowHeader[( PathSite.ClearVector( 31855 ) )] = 138;
      windowHeader[( PathSite.ClearVector( 32610 ) )] = 139;
      // The argument 31129 was already used for 13. If both calls return the same string, this
      // later line wins: the key maps to 140, and 13 has no key. The table then holds fewer than
      // 223 entries.
      windowHeader[( PathSite.ClearVector( 31129 ) )] = 140;
      windowHeader[( PathSite.ClearVector( 32834 ) )] = 141;
      windowHeader[( PathSite.ClearVector( 32283 ) )] = 142;
      windowHeader[( PathSite.ClearVector( 32760 ) )] = 143;
      windowHeader[( PathSite.ClearVector( 32677 ) )] = 144;
      windowHeader[( PathSite.ClearVector( 32811 ) )] = 145;
      windowHeader[( PathSite.ClearVector( 32890 ) )] = 146;
      windowHeader[( PathSite.ClearVector( 32240 ) )] = 147;
      windowHeader[( PathSite.ClearVector( 32631 ) )] = 148;
      windowHeader[( PathSite.ClearVector( 32022 ) )] = 149;
      windowHeader[( PathSite.ClearVector( 31993 ) )] = 150;
      windowHeader[( PathSite.ClearVector( 32352 ) )] = 151;
      windowHeader[( PathSite.ClearVector( 32587 ) )] = 152;
      windowHeader[( PathSite.ClearVector( 32488 ) )] = 153;
      windowHeader[( PathSite.ClearVector( 32135 ) )] = 154;
      windowHeader[( PathSite.ClearVector( 32707 ) )] = 155;
      windowHeader[( PathSite.ClearVector( 32662 ) )] = 156;
      windowHeader[( PathSite.ClearVector( 32784 ) )] = 157;
      windowHeader[( PathSite.ClearVector( 32204 ) )] = 158;
      windowHeader[( PathSite.ClearVector( 32991 ) )] = 159;
      windowHeader[( PathSite.ClearVector( 32936 ) )] = 160;
      windowHeader[( PathSite.ClearVector( 32949 ) )] = 161;
      windowHeader[( PathSite.ClearVector( 33015 ) )] = 162;
      windowHeader[( PathSite.ClearVector( 32972 ) )] = 163;
      windowHeader[( PathSite.ClearVector( 33004 ) )] = 164;
      windowHeader[( PathSite.ClearVector( 32429 ) )] = 165;
      windowHeader[( PathSite.ClearVector( 33028 ) )] = 166;
      windowHeader[( PathSite.ClearVector( 33100 ) )] = 167;
      windowHeader[( PathSite.ClearVector( 33045 ) )] = 168;
      windowHeader[( PathSite.ClearVector( 33058 ) )] = 169;
      windowHeader[( PathSite.ClearVector( 33081 ) )] = 170;
      windowHeader[( PathSite.ClearVector( 33168 ) )] = 171;
      windowHeader[( PathSite.ClearVector( 33113 ) )] = 172;
      windowHeader[( PathSite.ClearVector( 33126 ) )] = 173;
      windowHeader[( PathSite.ClearVector( 33149 ) )] = 174;
      windowHeader[( PathSite.ClearVector( 32655 ) )] = 175;
      windowHeader[( PathSite.ClearVector( 33181 ) )] = 176;
      windowHeader[( PathSite.ClearVector( 33249 ) )] = 177;
      windowHeader[( PathSite.ClearVector( 33194 ) )] = 178;
      windowHeader[( PathSite.ClearVector( 33207 ) )] = 179;
      windowHeader[( PathSite.ClearVector( 33262 ) )] = 180;
      windowHeader[( PathSite.ClearVector( 33230 ) )] = 181;
      windowHeader[( PathSite.ClearVector( 32873 ) )] = 182;
      windowHeader[( PathSite.ClearVector( 32470 ) )] = 183;
      windowHeader[( PathSite.ClearVector( 33343 ) )] = 184;
      windowHeader[( PathSite.ClearVector( 33288 ) )] = 185;
      windowHeader[( PathSite.ClearVector( 33301 ) )] = 186;
      windowHeader[( PathSite.ClearVector( 33324 ) )] = 187;
      windowHeader[( PathSite.ClearVector( 33356 ) )] = 188;
      windowHeader[( PathSite.ClearVector( 32696 ) )] = 189;
      windowHeader[( PathSite.ClearVector( 32566 ) )] = 190;
      windowHeader[( PathSite.ClearVector( 33456 ) )] = 191;
      windowHeader[( PathSite.ClearVector( 33401 ) )] = 192;
      windowHeader[( PathSite.ClearVector( 33414 ) )] = 193;
      windowHeader[( PathSite.ClearVector( 33480 ) )] = 194;
      windowHeader[( PathSite.ClearVector( 33437 ) )] = 195;
      windowHeader[( PathSite.ClearVector( 33469 ) )] = 196;
      windowHeader[( PathSite.ClearVector( 32513 ) )] = 197;
      windowHeader[( PathSite.ClearVector( 33493 ) )] = 198;
      windowHeader[( PathSite.ClearVector( 33565 ) )] = 199;
      windowHeader[( PathSite.ClearVector( 33510 ) )] = 200;
      windowHeader[( PathSite.ClearVector( 33523 ) )] = 201;
      windowHeader[( PathSite.ClearVector( 33546 ) )] = 202;
      windowHeader[( PathSite.ClearVector( 33633 ) )] = 203;
      windowHeader[( PathSite.ClearVector( 33578 ) )] = 204;
      windowHeader[( PathSite.ClearVector( 33591 ) )] = 205;
      windowHeader[( PathSite.ClearVector( 33614 ) )] = 206;
      windowHeader[( PathSite.ClearVector( 32866 ) )] = 207;
      windowHeader[( PathSite.ClearVector( 33646 ) )] = 208;
      windowHeader[( PathSite.ClearVector( 33714 ) )] = 209;
      windowHeader[( PathSite.ClearVector( 33659 ) )] = 210;
      windowHeader[( PathSite.ClearVector( 33672 ) )] = 211;
      windowHeader[( PathSite.ClearVector( 33727 ) )] = 212;
      windowHeader[( PathSite.ClearVector( 33695 ) )] = 213;
      windowHeader[( PathSite.ClearVector( 32728 ) )] = 214;
      windowHeader[( PathSite.ClearVector( 32548 ) )] = 215;
      windowHeader[( PathSite.ClearVector( 33808 ) )] = 216;
      windowHeader[( PathSite.ClearVector( 33753 ) )] = 217;
      windowHeader[( PathSite.ClearVector( 33766 ) )] = 218;
      windowHeader[( PathSite.ClearVector( 33789 ) )] = 219;
      windowHeader[( PathSite.ClearVector( 33821 ) )] = 220;
      windowHeader[( PathSite.ClearVector( 32773 ) )] = 221;
      // This is the last assignment, so values run from 0 to 222. That makes at most 223 distinct
      // entries, and fewer wherever two arguments produce the same string. Entries added later in
      // the list can overwrite earlier ones, but never the other way round.
      windowHeader[( PathSite.ClearVector( 33834 ) )] = 222;
    }
    /// <summary>
    /// Builds the timerLength table. It uses the same arguments, in the same order and with the
    /// same values, as the windowHeader table built above. The two dictionaries are separate
    /// objects, so replacing or changing one leaves the other untouched. Keeping them equal depends
    /// on both lists staying alike line by line: an entry added, removed or reordered in only one
    /// method makes the same key give different indices from the two fields.
    /// </summary>
    private static void RebuildDrive( )
    {
      // As with windowHeader, the new empty dictionary goes into the field first and is filled
      // afterwards. So a read of timerLength during this call sees only part of the table, and an
      // exception from ClearVector leaves that partial table in place.
      timerLength = new Dictionary<string, int>( );
      // The assignment adds the key, or replaces its value if it is already present. Values count
      // up from 0 in list order. For example, the seventh line gets 6 and the eighth gets 7,
      // whatever arguments they pass.
      timerLength[( PathSite.ClearVector( 30922 ) )] = 0;
      timerLength[( PathSite.ClearVector( 30933 ) )] = 1;
      timerLength[( PathSite.ClearVector( 30946 ) )] = 2;
      timerLength[( PathSite.ClearVector( 30963 ) )] = 3;
      timerLength[( PathSite.ClearVector( 30984 ) )] = 4;
      timerLength[( PathSite.ClearVector( 30997 ) )] = 5;
      timerLength[( PathSite.ClearVector( 31012 ) )] = 6;
      timerLength[( PathSite.ClearVector( 31807 ) )] = 7;
      timerLength[( PathSite.ClearVector( 31052 ) )] = 8;
      timerLength[( PathSite.ClearVector( 31071 ) )] = 9;
      timerLength[( PathSite.ClearVector( 31092 ) )] = 10;
      timerLength[( PathSite.ClearVector( 31109 ) )] = 11;
      timerLength[( PathSite.ClearVector( 31118 ) )] = 12;
      timerLength[( PathSite.ClearVector( 31129 ) )] = 13;
      timerLength[( PathSite.ClearVector( 31142 ) )] = 14;
      timerLength[( PathSite.ClearVector( 31155 ) )] = 15;
      timerLength[( PathSite.ClearVector( 31166 ) )] = 16;
      timerLength[( PathSite.ClearVector( 31175 ) )] = 17;
      timerLength[( PathSite.ClearVector( 31182 ) )] = 18;
      timerLength[( PathSite.ClearVector( 31189 ) )] = 19;
      timerLength[( PathSite.ClearVector( 31200 ) )] = 20;
      timerLength[( PathSite.ClearVector( 31209 ) )] = 21;
      timerLength[( PathSite.ClearVector( 31218 ) )] = 22;
      timerLength[( PathSite.ClearVector( 31225 ) )] = 23;
      timerLength[( PathSite.ClearVector( 31236 ) )] = 24;
      timerLength[( PathSite.ClearVector( 31247 ) )] = 25;
      timerLength[( PathSite.ClearVector( 31256 ) )] = 26;
      timerLength[( PathSite.ClearVector( 31267 ) )] = 27;
      timerLength[( PathSite.ClearVector( 31286 ) )] = 28;
      timerLength[( PathSite.ClearVector( 31295 ) )] = 29;
      timerLength[( PathSite.ClearVector( 31306 ) )] = 30;
      timerLength[( PathSite.ClearVector( 31321 ) )] = 31;
      timerLength[( PathSite.ClearVector( 31338 ) )] = 32;
      timerLength[( PathSite.ClearVector( 31343 ) )] = 33;
      timerLength[( PathSite.ClearVector( 31346 ) )] = 34;
      timerLength[( PathSite.ClearVector( 31349 ) )] = 35;
      timerLength[( PathSite.ClearVector( 31352 ) )] = 36;
      timerLength[( PathSite.ClearVector( 31355 ) )] = 37;
      timerLength[( PathSite.ClearVector( 31358 ) )] = 38;
      timerLength[( PathSite.ClearVector( 31361 ) )] = 39;
      // The argument 166 stands apart from its neighbours, but the value still follows the line
      // count, giving 40. The same holds for 163 a few lines below, which gets 54.
      timerLength[( PathSite.ClearVector( 166 ) )] = 40;
      timerLength[( PathSite.ClearVector( 31364 ) )] = 41;
      timerLength[( PathSite.ClearVector( 31367 ) )] = 42;
      timerLength[( PathSite.ClearVector( 31370 ) )] = 43;
      timerLength[( PathSite.ClearVector( 31373 ) )] = 44;
      timerLength[( PathSite.ClearVector( 31376 ) )] = 45;
      timerLength[( PathSite.ClearVector( 31379 ) )] = 46;
      timerLength[( PathSite.ClearVector( 31382 ) )] = 47;
      timerLength[( PathSite.ClearVector( 31385 ) )] = 48;
      timerLength[( PathSite.ClearVector( 31388 ) )] = 49;
      timerLength[( PathSite.ClearVector( 31391 ) )] = 50;
      timerLength[( PathSite.ClearVector( 31394 ) )] = 51;
      timerLength[( PathSite.ClearVector( 31397 ) )] = 52;
      timerLength[( PathSite.ClearVector( 31400 ) )] = 53;
      timerLength[( PathSite.ClearVector( 163 ) )] = 54;
      timerLength[( PathSite.ClearVector( 31403 ) )] = 55;
      timerLength[( PathSite.ClearVector( 31406 ) )] = 56;
      timerLength[( PathSite.ClearVector( 31409 ) )] = 57;
      timerLength[( PathSite.ClearVector( 31412 ) )] = 58;
      timerLength[( PathSite.ClearVector( 31415 ) )] = 59;
      timerLength[( PathSite.ClearVector( 31438 ) )] = 60;
      timerLength[( PathSite.ClearVector( 31457 ) )] = 61;
      timerLength[( PathSite.ClearVector( 31482 ) )] = 62;
      timerLength[( PathSite.ClearVector( 31505 ) )] = 63;
      timerLength[( PathSite.ClearVector( 32229 ) )] = 64;
      timerLength[( PathSite.ClearVector( 31545 ) )] = 65;
      timerLength[( PathSite.ClearVector( 31548 ) )] = 66;
      timerLength[( PathSite.ClearVector( 31551 ) )] = 67;
      timerLength[( PathSite.ClearVector( 31554 ) )] = 68;
      timerLength[( PathSite.ClearVector( 31557 ) )] = 69;
      timerLength[( PathSite.ClearVector( 31560 ) )] = 70;
      timerLength[( PathSite.ClearVector( 31563 ) )] = 71;
      timerLength[( PathSite.ClearVector( 31566 ) )] = 72;
      timerLength[( PathSite.ClearVector( 31569 ) )] = 73;
      timerLength[( PathSite.ClearVector( 31572 ) )] = 74;
      timerLength[( PathSite.ClearVector( 31575 ) )] = 75;
      timerLength[( PathSite.ClearVector( 31578 ) )] = 76;
      timerLength[( PathSite.ClearVector( 31581 ) )] = 77;
      timerLength[( PathSite.ClearVector( 31584 ) )] = 78;
      timerLength[( PathSite.ClearVector( 31587 ) )] = 79;
      timerLength[( PathSite.ClearVector( 31590 ) )] = 80;
      timerLength[( PathSite.ClearVector( 31593 ) )] = 81;
      timerLength[( PathSite.ClearVector( 31596 ) )] = 82;
      timerLength[( PathSite.ClearVector( 31599 ) )] = 83;
      timerLength[( PathSite.ClearVector( 31602 ) )] = 84;
      timerLength[( PathSite.ClearVector( 31605 ) )] = 85;
      timerLength[( PathSite.ClearVector( 31608 ) )] = 86;
      timerLength[( PathSite.ClearVector( 31611 ) )] = 87;
      timerLength[( PathSite.ClearVector( 31614 ) )] = 88;
      timerLength[( PathSite.ClearVector( 31617 ) )] = 89;
      timerLength[( PathSite.ClearVector( 31620 ) )] = 90;
      timerLength[( PathSite.ClearVector( 31623 ) )] = 91;
      timerLength[( PathSite.ClearVector( 31642 ) )] = 92;
      timerLength[( PathSite.ClearVector( 31649 ) )] = 93;
      timerLength[( PathSite.ClearVector( 31670 ) )] = 94;
      // This is the first of seven assignments in this method that pass the argument 32041, the
      // others being for 97, 109, 111, 112, 117 and 125. If each call returns the same string,
      // every later one replaces the value set here.
      timerLength[( PathSite.ClearVector( 32041 ) )] = 95;
      timerLength[( PathSite.ClearVector( 38015 ) )] = 96;
      // If the argument 32041 yields the same key again, this overwrites 95 with 97. The lookup
      // for that string then no longer returns 95.
      timerLength[( PathSite.ClearVector( 32041 ) )] = 97;
      timerLength[( PathSite.ClearVector( 32054 ) )] = 98;
      timerLength[( PathSite.ClearVector( 31762 ) )] = 99;
      timerLength[( PathSite.ClearVector( 32083 ) )] = 100;
      timerLength[( PathSite.ClearVector( 32164 ) )] = 101;
      timerLength[( PathSite.ClearVector( 31961 ) )] = 102;
      timerLength[( PathSite.ClearVector( 31974 ) )] = 103;
      timerLength[( PathSite.ClearVector( 32251 ) )] = 104;
      timerLength[( PathSite.ClearVector( 32181 ) )] = 105;
      timerLength[( PathSite.ClearVector( 33275 ) )] = 106;
      timerLength[( PathSite.ClearVector( 31882 ) )] = 107;
      timerLength[( PathSite.ClearVector( 32483 ) )] = 108;
      timerLength[( PathSite.ClearVector( 32041 ) )] = 109;
      timerLength[( PathSite.ClearVector( 33388 ) )] = 110;
      timerLength[( PathSite.ClearVector( 32041 ) )] = 111;
      timerLength[( PathSite.ClearVector( 32041 ) )] = 112;
      timerLength[( PathSite.ClearVector( 31526 ) )] = 113;
      timerLength[( PathSite.ClearVector( 31031 ) )] = 114;
      timerLength[( PathSite.ClearVector( 31830 ) )] = 115;
      timerLength[( PathSite.ClearVector( 32108 ) )] = 116;
      timerLength[( PathSite.ClearVector( 32041 ) )] = 117;
      timerLength[( PathSite.ClearVector( 31948 ) )] = 118;
      timerLength[( PathSite.ClearVector( 32416 ) )] = 119;
      timerLength[( PathSite.ClearVector( 32272 ) )] = 120;
      timerLength[( PathSite.ClearVector( 32636 ) )] = 121;
      timerLength[( PathSite.ClearVector( 33740 ) )] = 122;
      timerLength[( PathSite.ClearVector( 31909 ) )] = 123;
      timerLength[( PathSite.ClearVector( 32561 ) )] = 124;
      // This is the final use of the argument 32041. When that argument always gives one string,
      // the key keeps the value 125 once this method finishes, and the values 95, 97, 109, 111,
      // 112 and 117 map from no key.
      timerLength[( PathSite.ClearVector( 32041 ) )] = 125;
      timerLength[( PathSite.ClearVector( 33853 ) )] = 126;
      timerLength[( PathSite.ClearVector( 33369 ) )] = 127;
      timerLength[( PathSite.ClearVector( 31691 ) )] = 128;
      timerLength[( PathSite.ClearVector( 31712 ) )] = 129;
      timerLength[( PathSite.ClearVector( 31721 ) )] = 130;
      timerLength[( PathSite.ClearVector( 31790 ) )] = 131;
      timerLength[( PathSite.ClearVector( 31755 ) )] = 132;
      timerLength[( PathSite.ClearVector( 32741 ) )] = 133;
      timerLength[( PathSite.ClearVector( 31775 ) )] = 134;
      timerLength[( PathSite.ClearVector( 32326 ) )] = 135;
      timerLength[( PathSite.ClearVector( 32917 ) )] = 136;
      timerLength[( PathSite.ClearVector( 32434 ) )] = 137;
      timerLength[( PathSite.ClearVector( 31855 ) )] = 138;
      timerLength[( PathSite.ClearVector( 32610 ) )] = 139;
      // The argument 31129 repeats the one used for 13. If both calls give one string, this
      // assignment leaves that key at 140 and drops 13, just as in windowHeader.
      timerLength[( PathSite.ClearVector( 31129 ) )] = 140;
      timerLength[( PathSite.ClearVector( 32834 ) )] = 141;
      timerLength[( PathSite.ClearVector( 32283 ) )] = 142;
      timerLength[( PathSite.ClearVector( 32760 ) )] = 143;
      timerLength[( PathSite.ClearVector( 32677 ) )] = 144;
      timerLength[( PathSite.ClearVector( 32811 ) )] = 145;
      timerLength[( PathSite.ClearVector( 32890 ) )] = 146;
      timerLength[( PathSite.ClearVector( 32240 ) )] = 147;
      timerLength[( PathSite.ClearVector( 32631 ) )] = 148;
      timerLength[( PathSite.ClearVector( 32022 ) )] = 149;
      timerLength[( PathSite.ClearVector( 31993 ) )] = 150;
      timerLength[( PathSite.ClearVector( 32352 ) )] = 151;
      timerLength[( PathSite.ClearVector( 32587 ) )] = 152;
      timerLength[( PathSite.ClearVector( 32488 ) )] = 153;
      timerLength[( PathSite.ClearVector( 32135 ) )] = 154;
      timerLength[( PathSite.ClearVector( 32707 ) )] = 155;
      timerLength[( PathSite.ClearVector( 32662 ) )] = 156;
      timerLength[( PathSite.ClearVector( 32784 ) )] = 157;
      timerLength[( PathSite.ClearVector( 32204 ) )] = 158;
      timerLength[( PathSite.ClearVector( 32991 ) )] = 159;
      timerLength[( PathSite.ClearVector( 32936 ) )] = 160;
      timerLength[( PathSite.ClearVector( 32949 ) )] = 161;
      timerLength[( PathSite.ClearVector( 33015 ) )] = 162;
      timerLength[( PathSite.ClearVector( 32972 ) )] = 163;
      timerLength[( PathSite.ClearVector( 33004 ) )] = 164;
      timerLength[( PathSite.ClearVector( 32429 ) )] = 165;
      timerLength[( PathSite.ClearVector( 33028 ) )] = 166;
      timerLength[( PathSite.ClearVector( 33100 ) )] = 167;
      timerLength[( PathSite.ClearVector( 33045 ) )] = 168;
      timerLength[( PathSite.ClearVector( 33058 ) )] = 169;
      timerLength[( PathSite.ClearVector( 33081 ) )] = 170;
      timerLength[( PathSite.ClearVector( 33168 ) )] = 171;
      timerLength[( PathSite.ClearVector( 33113 ) )] = 172;
      timerLength[( PathSite.ClearVector( 33126 ) )] = 173;
      timerLength[( PathSite.ClearVector( 33149 ) )] = 174;
      timerLength[( PathSite.ClearVector( 32655 ) )] = 175;
      timerLength[( PathSite.ClearVector( 33181 ) )] = 176;
      timerLength[( PathSite.ClearVector( 33249 ) )] = 177;
      timerLength[( PathSite.ClearVector( 33194 ) )] = 178;
      timerLength[( PathSite.ClearVector( 33207 ) )] = 179;
      timerLength[( PathSite.ClearVector( 33262 ) )] = 180;
      timerLength[( PathSite.ClearVector( 33230 ) )] = 181;
      timerLength[( PathSite.ClearVector( 32873 ) )] = 182;
      timerLength[( PathSite.ClearVector( 32470 ) )] = 183;
      timerLength[( PathSite.ClearVector( 33343 ) )] = 184;
      timerLength[( PathSite.ClearVector( 33288 ) )] = 185;
      timerLength[( PathSite.ClearVector( 33301 ) )] = 186;
      timerLength[( PathSite.ClearVector( 33324 ) )] = 187;
      timerLength[( PathSite.ClearVector( 33356 ) )] = 188;
      timerLength[( PathSite.ClearVector( 32696 ) )] = 189;
      timerLength[( PathSite.ClearVector( 32566 ) )] = 190;
      timerLength[( PathSite.ClearVector( 33456 ) )] = 191;
      timerLength[( PathSite.ClearVector( 33401 ) )] = 192;
      timerLength[( PathSite.ClearVector( 33414 ) )] = 193;
      timerLength[( PathSite.ClearVector( 33480 ) )] = 194;
      timerLength[( PathSite.ClearVector( 33437 ) )] = 195;
      timerLength[( PathSite.ClearVector( 33469 ) )] = 196;
      timerLength[( PathSite.ClearVector( 32513 ) )] = 197;
      timerLength[( PathSite.ClearVector( 33493 ) )] = 198;
      timerLength[( PathSite.ClearVector( 33565 ) )] = 199;
      timerLength[( PathSite.ClearVector( 33510 ) )] = 200;
      timerLength[( PathSite.ClearVector( 33523 ) )] = 201;
      timerLength[( PathSite.ClearVector( 33546 ) )] = 202;
      timerLength[( PathSite.ClearVector( 33633 ) )] = 203;
      timerLength[( PathSite.ClearVector( 33578 ) )] = 204;
      timerLength[( PathSite.ClearVector( 33591 ) )] = 205;
      timerLength[( PathSite.ClearVector( 33614 ) )] = 206;
      timerLength[( PathSite.ClearVector( 32866 ) )] = 207;
      timerLength[( PathSite.ClearVector( 33646 ) )] = 208;
      timerLength[( PathSite.ClearVector( 33714 ) )] = 209;
      timerLength[( PathSite.ClearVector( 33659 ) )] = 210;
      timerLength[( PathSite.ClearVector( 33672 ) )] = 211;
      timerLength[( PathSite.ClearVector( 33727 ) )] = 212;
      timerLength[( PathSite.ClearVector( 33695 ) )] = 213;
      timerLength[( PathSite.ClearVector( 32728 ) )] = 214;
      timerLength[( PathSite.ClearVector( 32548 ) )] = 215;
      timerLength[( PathSite.ClearVector( 33808 ) )] = 216;
      timerLength[( PathSite.ClearVector( 33753 ) )] = 217;
      timerLength[( PathSite.ClearVector( 33766 ) )] = 218;
      timerLength[( PathSite.ClearVector( 33789 ) )] = 219;
      timerLength[( PathSite.ClearVector( 33821 ) )] = 220;
      timerLength[( PathSite.ClearVector( 32773 ) )] = 221;
      // The table ends at the value 222. Its count is 223 minus one for each assignment that
      // overwrote a key already present, and that number matches the windowHeader table because
      // both lists are the same.
      timerLength[( PathSite.ClearVector( 33834 ) )] = 222;
    }
  }
}
