/*
 * Builds a shared lookup table that maps strings returned by OutlineStack.UpdateCondition to small
 * integer positions. LoadResource throws away any earlier table, then adds one entry per line in a
 * fixed order, with values 0 through 222 in sequence, so looking up a string returns the position
 * at which it was registered. Entries are written through the dictionary indexer, so a string
 * produced twice keeps only its last value instead of raising an error. The table lives in the
 * static field childLock, and any code reading it sees only what the latest LoadResource call
 * built.
 */
namespace MivaFen.Render.Xamarin.Android
{
  using System.Collections.Generic;

  internal partial class NetworkFactory : ControlSettings
  {
    /// <summary>
    /// Takes no input and returns nothing; its only effect is to replace childLock. It creates a
    /// fresh dictionary on every call, so calling it again rebuilds the same table from scratch
    /// rather than adding to the old one. A caller that still holds the previous dictionary
    /// reference keeps the old contents.
    /// </summary>
    static void LoadResource()
    {
      // The dictionary uses the default string comparer, which matches keys by exact,
      // case-sensitive text, so two strings that differ only in case would be separate entries.
      childLock = new Dictionary<string, int>();
      // Each line gets its key by calling UpdateCondition with an integer argument and stores the
      // next integer in sequence. The stored value follows the order of the lines, not the
      // argument: this first line stores 0, and each later line stores its own position among the
      // insertions. If UpdateCondition returned null, the indexer would throw
      // ArgumentNullException and none of the remaining entries would be added.
      childLock[OutlineStack.UpdateCondition( 30922 )] = 0;
      childLock[OutlineStack.UpdateCondition( 30933 )] = 1;
      childLock[OutlineStack.UpdateCondition( 30946 )] = 2;
      childLock[OutlineStack.UpdateCondition( 30963 )] = 3;
      childLock[OutlineStack.UpdateCondition( 30984 )] = 4;
      childLock[OutlineStack.UpdateCondition( 30997 )] = 5;
      childLock[OutlineStack.UpdateCondition( 31012 )] = 6;
      childLock[OutlineStack.UpdateCondition( 31807 )] = 7;
      childLock[OutlineStack.UpdateCondition( 31052 )] = 8;
      childLock[OutlineStack.UpdateCondition( 31071 )] = 9;
      childLock[OutlineStack.UpdateCondition( 31092 )] = 10;
      childLock[OutlineStack.UpdateCondition( 31109 )] = 11;
      childLock[OutlineStack.UpdateCondition( 31118 )] = 12;
      childLock[OutlineStack.UpdateCondition( 31129 )] = 13;
      childLock[OutlineStack.UpdateCondition( 31142 )] = 14;
      childLock[OutlineStack.UpdateCondition( 31155 )] = 15;
      childLock[OutlineStack.UpdateCondition( 31166 )] = 16;
      childLock[OutlineStack.UpdateCondition( 31175 )] = 17;
      childLock[OutlineStack.UpdateCondition( 31182 )] = 18;
      childLock[OutlineStack.UpdateCondition( 31189 )] = 19;
      childLock[OutlineStack.UpdateCondition( 31200 )] = 20;
      childLock[OutlineStack.UpdateCondition( 31209 )] = 21;
      childLock[OutlineStack.UpdateCondition( 31218 )] = 22;
      childLock[OutlineStack.UpdateCondition( 31225 )] = 23;
      childLock[OutlineStack.UpdateCondition( 31236 )] = 24;
      childLock[OutlineStack.UpdateCondition( 31247 )] = 25;
      childLock[OutlineStack.UpdateCondition( 31256 )] = 26;
      childLock[OutlineStack.UpdateCondition( 31267 )] = 27;
      childLock[OutlineStack.UpdateCondition( 31286 )] = 28;
      childLock[OutlineStack.UpdateCondition( 31295 )] = 29;
      childLock[OutlineStack.UpdateCondition( 31306 )] = 30;
      childLock[OutlineStack.UpdateCondition( 31321 )] = 31;
      childLock[OutlineStack.UpdateCondition( 31338 )] = 32;
      childLock[OutlineStack.UpdateCondition( 31343 )] = 33;
      childLock[OutlineStack.UpdateCondition( 31346 )] = 34;
      childLock[OutlineStack.UpdateCondition( 31349 )] = 35;
      childLock[OutlineStack.UpdateCondition( 31352 )] = 36;
      childLock[OutlineStack.UpdateCondition( 31355 )] = 37;
      childLock[OutlineStack.UpdateCondition( 31358 )] = 38;
      childLock[OutlineStack.UpdateCondition( 31361 )] = 39;
      // Arguments need not rise along with the values: this argument is much smaller than those
      // around it, yet the entry still takes the next value in sequence, 40.
      childLock[OutlineStack.UpdateCondition( 166 )] = 40;
      childLock[OutlineStack.UpdateCondition( 31364 )] = 41;
      childLock[OutlineStack.UpdateCondition( 31367 )] = 42;
      childLock[OutlineStack.UpdateCondition( 31370 )] = 43;
      childLock[OutlineStack.UpdateCondition( 31373 )] = 44;
      childLock[OutlineStack.UpdateCondition( 31376 )] = 45;
      childLock[OutlineStack.UpdateCondition( 31379 )] = 46;
      childLock[OutlineStack.UpdateCondition( 31382 )] = 47;
      childLock[OutlineStack.UpdateCondition( 31385 )] = 48;
      childLock[OutlineStack.UpdateCondition( 31388 )] = 49;
      childLock[OutlineStack.UpdateCondition( 31391 )] = 50;
      childLock[OutlineStack.UpdateCondition( 31394 )] = 51;
      childLock[OutlineStack.UpdateCondition( 31397 )] = 52;
      childLock[OutlineStack.UpdateCondition( 31400 )] = 53;
      // Values are written as literals, not counted, so a line inserted in the middle must be
      // given an unused value by hand. Reusing a value would make two different keys return the
      // same position.
      childLock[OutlineStack.UpdateCondition( 163 )] = 54;
      childLock[OutlineStack.UpdateCondition( 31403 )] = 55;
      childLock[OutlineStack.UpdateCondition( 31406 )] = 56;
      childLock[OutlineStack.UpdateCondition( 31409 )] = 57;
      childLock[OutlineStack.UpdateCondition( 31412 )] = 58;
      childLock[OutlineStack.UpdateCondition( 31415 )] = 59;
      childLock[OutlineStack.UpdateCondition( 31438 )] = 60;
      childLock[OutlineStack.UpdateCondition( 31457 )] = 61;
      childLock[OutlineStack.UpdateCondition( 31482 )] = 62;
      childLock[OutlineStack.UpdateCondition( 31505 )] = 63;
      childLock[OutlineStack.UpdateCondition( 32229 )] = 64;
      childLock[OutlineStack.UpdateCondition( 31545 )] = 65;
      childLock[OutlineStack.UpdateCondition( 31548 )] = 66;
      childLock[OutlineStack.UpdateCondition( 31551 )] = 67;
      childLock[OutlineStack.UpdateCondition( 31554 )] = 68;
      childLock[OutlineStack.UpdateCondition( 31557 )] = 69;
      childLock[OutlineStack.UpdateCondition( 31560 )] = 70;
      childLock[OutlineStack.UpdateCondition( 31563 )] = 71;
      childLock[OutlineStack.UpdateCondition( 31566 )] = 72;
      childLock[OutlineStack.UpdateCondition( 31569 )] = 73;
      childLock[OutlineStack.UpdateCondition( 31572 )] = 74;
      childLock[OutlineStack.UpdateCondition( 31575 )] = 75;
      childLock[OutlineStack.UpdateCondition( 31578 )] = 76;
      childLock[OutlineStack.UpdateCondition( 31581 )] = 77;
      childLock[OutlineStack.UpdateCondition( 31584 )] = 78;
      childLock[OutlineStack.UpdateCondition( 31587 )] = 79;
      childLock[OutlineStack.UpdateCondition( 31590 )] = 80;
      childLock[OutlineStack.UpdateCondition( 31593 )] = 81;
      childLock[OutlineStack.UpdateCondition( 31596 )] = 82;
      childLock[OutlineStack.UpdateCondition( 31599 )] = 83;
      childLock[OutlineStack.UpdateCondition( 31602 )] = 84;
      childLock[OutlineStack.UpdateCondition( 31605 )] = 85;
      childLock[OutlineStack.UpdateCondition( 31608 )] = 86;
      childLock[OutlineStack.UpdateCondition( 31611 )] = 87;
      childLock[OutlineStack.UpdateCondition( 31614 )] = 88;
      childLock[OutlineStack.UpdateCondition( 31617 )] = 89;
      childLock[OutlineStack.UpdateCondition( 31620 )] = 90;
      childLock[OutlineStack.UpdateCondition( 31623 )] = 91;
      childLock[OutlineStack.UpdateCondition( 31642 )] = 92;
      childLock[OutlineStack.UpdateCondition( 31649 )] = 93;
      childLock[OutlineStack.UpdateCondition( 31670 )] = 94;
      // First use of argument 32041, stored as 95. The same argument appears seven times in this
      // method, with values 95, 97, 109, 111, 112, 117 and 125. If UpdateCondition returns the
      // same string each time, every later assignment overwrites the earlier one. After the method
      // finishes, that key then maps to 125, and the values 95, 97, 109, 111, 112 and 117 appear
      // nowhere in the table, because each value is written by exactly one line.
      childLock[OutlineStack.UpdateCondition( 32041 )] = 95;
      childLock[OutlineStack.UpdateCondition( 38015 )] = 96;
      // Second write with argument 32041. If the string matches, this replaces 95 with 97 instead
      // of adding an entry, because the indexer, unlike Dictionary.Add, does not throw when the
      // key already exists.
      childLock[OutlineStack.UpdateCondition( 32041 )] = 97;
      childLock[OutlineStack.UpdateCondition( 32054 )] = 98;
      childLock[OutlineStack.UpdateCondition( 31762 )] = 99;
      childLock[OutlineStack.UpdateCondition( 32083 )] = 100;
      childLock[OutlineStack.UpdateCondition( 32164 )] = 101;
      childLock[OutlineStack.UpdateCondition( 31961 )] = 102;
      childLock[OutlineStack.UpdateCondition( 31974 )] = 103;
      childLock[OutlineStack.UpdateCondition( 32251 )] = 104;
      childLock[OutlineStack.UpdateCondition( 32181 )] = 105;
      childLock[OutlineStack.UpdateCondition( 33275 )] = 106;
      childLock[OutlineStack.UpdateCondition( 31882 )] = 107;
      childLock[OutlineStack.UpdateCondition( 32483 )] = 108;
      childLock[OutlineStack.UpdateCondition( 32041 )] = 109;
      childLock[OutlineStack.UpdateCondition( 33388 )] = 110;
      childLock[OutlineStack.UpdateCondition( 32041 )] = 111;
      childLock[OutlineStack.UpdateCondition( 32041 )] = 112;
      childLock[OutlineStack.UpdateCondition( 31526 )] = 113;
      childLock[OutlineStack.UpdateCondition( 31031 )] = 114;
      childLock[OutlineStack.UpdateCondition( 31830 )] = 115;
      childLock[OutlineStack.UpdateCondition( 32108 )] = 116;
      childLock[OutlineStack.UpdateCondition( 32041 )] = 117;
      childLock[OutlineStack.UpdateCondition( 31948 )] = 118;
      childLock[OutlineStack.UpdateCondition( 32416 )] = 119;
      childLock[OutlineStack.UpdateCondition( 32272 )] = 120;
      childLock[OutlineStack.UpdateCondition( 32636 )] = 121;
      childLock[OutlineStack.UpdateCondition( 33740 )] = 122;
      childLock[OutlineStack.UpdateCondition( 31909 )] = 123;
      childLock[OutlineStack.UpdateCondition( 32561 )] = 124;
      // Last write with argument 32041, so 125 is the value that remains for its key when the
      // strings match. Moving or removing this line would change the value that lookups return for
      // that key.
      childLock[OutlineStack.UpdateCondition( 32041 )] = 125;
      childLock[OutlineStack.UpdateCondition( 33853 )] = 126;
      childLock[OutlineStack.UpdateCondition( 33369 )] = 127;
      childLock[OutlineStack.UpdateCondition( 31691 )] = 128;
      childLock[OutlineStack.UpdateCondition( 31712 )] = 129;
      childLock[OutlineStack.UpdateCondition( 31721 )] = 130;
      childLock[OutlineStack.UpdateCondition( 31790 )] = 131;
      childLock[OutlineStack.UpdateCondition( 31755 )] = 132;
      childLock[OutlineStack.UpdateCondition( 32741 )] = 133;
      childLock[OutlineStack.UpdateCondition( 31775 )] = 134;
      childLock[OutlineStack.UpdateCondition( 32326 )] = 135;
      childLock[OutlineStack.UpdateCondition( 32917 )] = 136;
      childLock[OutlineStack.UpdateCondition( 32434 )] = 137;
      childLock[OutlineStack.UpdateCondition( 31855 )] = 138;
      childLock[OutlineStack.UpdateCondition( 32610 )] = 139;
      // Argument 31129 was already used near the top with value 13. If both calls return the same
      // string, this line overwrites the entry with 140, so value 13 is lost and the table ends
      // with one entry fewer than the number of insertions.
      childLock[OutlineStack.UpdateCondition( 31129 )] = 140;
      childLock[OutlineStack.UpdateCondition( 32834 )] = 141;
      childLock[OutlineStack.UpdateCondition( 32283 )] = 142;
      childLock[OutlineStack.UpdateCondition( 32760 )] = 143;
      childLock[OutlineStack.UpdateCondition( 32677 )] = 144;
      childLock[OutlineStack.UpdateCondition( 32811 )] = 145;
      childLock[OutlineStack.UpdateCondition( 32890 )] = 146;
      childLock[OutlineStack.UpdateCondition( 32240 )] = 147;
      childLock[OutlineStack.UpdateCondition( 32631 )] = 148;
      childLock[OutlineStack.UpdateCondition( 32022 )] = 149;
      childLock[OutlineStack.UpdateCondition( 31993 )] = 150;
      childLock[OutlineStack.UpdateCondition( 32352 )] = 151;
      childLock[OutlineStack.UpdateCondition( 32587 )] = 152;
      childLock[OutlineStack.UpdateCondition( 32488 )] = 153;
      childLock[OutlineStack.UpdateCondition( 32135 )] = 154;
      childLock[OutlineStack.UpdateCondition( 32707 )] = 155;
      childLock[OutlineStack.UpdateCondition( 32662 )] = 156;
      childLock[OutlineStack.UpdateCondition( 32784 )] = 157;
      childLock[OutlineStack.UpdateCondition( 32204 )] = 158;
      childLock[OutlineStack.UpdateCondition( 32991 )] = 159;
      childLock[OutlineStack.UpdateCondition( 32936 )] = 160;
      childLock[OutlineStack.UpdateCondition( 32949 )] = 161;
      childLock[OutlineStack.UpdateCondition( 33015 )] = 162;
      childLock[OutlineStack.UpdateCondition( 32972 )] = 163;
      childLock[OutlineStack.UpdateCondition( 33004 )] = 164;
      childLock[OutlineStack.UpdateCondition( 32429 )] = 165;
      childLock[OutlineStack.UpdateCondition( 33028 )] = 166;
      childLock[OutlineStack.UpdateCondition( 33100 )] = 167;
      childLock[OutlineStack.UpdateCondition( 33045 )] = 168;
      childLock[OutlineStack.UpdateCondition( 33058 )] = 169;
      childLock[OutlineStack.UpdateCondition( 33081 )] = 170;
      childLock[OutlineStack.UpdateCondition( 33168 )] = 171;
      childLock[OutlineStack.UpdateCondition( 33113 )] = 172;
      childLock[OutlineStack.UpdateCondition( 33126 )] = 173;
      childLock[OutlineStack.UpdateCondition( 33149 )] = 174;
      childLock[OutlineStack.UpdateCondition( 32655 )] = 175;
      childLock[OutlineStack.UpdateCondition( 33181 )] = 176;
      childLock[OutlineStack.UpdateCondition( 33249 )] = 177;
      childLock[OutlineStack.UpdateCondition( 33194 )] = 178;
      childLock[OutlineStack.UpdateCondition( 33207 )] = 179;
      childLock[OutlineStack.UpdateCondition( 33262 )] = 180;
      childLock[OutlineStack.UpdateCondition( 33230 )] = 181;
      childLock[OutlineStack.UpdateCondition( 32873 )] = 182;
      childLock[OutlineStack.UpdateCondition( 32470 )] = 183;
      childLock[OutlineStack.UpdateCondition( 33343 )] = 184;
      childLock[OutlineStack.UpdateCondition( 33288 )] = 185;
      childLock[OutlineStack.UpdateCondition( 33301 )] = 186;
      childLock[OutlineStack.UpdateCondition( 33324 )] = 187;
      childLock[OutlineStack.UpdateCondition( 33356 )] = 188;
      childLock[OutlineStack.UpdateCondition( 32696 )] = 189;
      childLock[OutlineStack.UpdateCondition( 32566 )] = 190;
      childLock[OutlineStack.UpdateCondition( 33456 )] = 191;
      childLock[OutlineStack.UpdateCondition( 33401 )] = 192;
      childLock[OutlineStack.UpdateCondition( 33414 )] = 193;
      childLock[OutlineStack.UpdateCondition( 33480 )] = 194;
      childLock[OutlineStack.UpdateCondition( 33437 )] = 195;
      childLock[OutlineStack.UpdateCondition( 33469 )] = 196;
      childLock[OutlineStack.UpdateCondition( 32513 )] = 197;
      childLock[OutlineStack.UpdateCondition( 33493 )] = 198;
      childLock[OutlineStack.UpdateCondition( 33565 )] = 199;
      childLock[OutlineStack.UpdateCondition( 33510 )] = 200;
      childLock[OutlineStack.UpdateCondition( 33523 )] = 201;
      childLock[OutlineStack.UpdateCondition( 33546 )] = 202;
      childLock[OutlineStack.UpdateCondition( 33633 )] = 203;
      childLock[OutlineStack.UpdateCondition( 33578 )] = 204;
      childLock[OutlineStack.UpdateCondition( 33591 )] = 205;
      childLock[OutlineStack.UpdateCondition( 33614 )] = 206;
      childLock[OutlineStack.UpdateCondition( 32866 )] = 207;
      childLock[OutlineStack.UpdateCondition( 33646 )] = 208;
      childLock[OutlineStack.UpdateCondition( 33714 )] = 209;
      childLock[OutlineStack.UpdateCondition( 33659 )] = 210;
      childLock[OutlineStack.UpdateCondition( 33672 )] = 211;
      childLock[OutlineStack.UpdateCondition( 33727 )] = 212;
      childLock[OutlineStack.UpdateCondition( 33695 )] = 213;
      childLock[OutlineStack.UpdateCondition( 32728 )] = 214;
      childLock[OutlineStack.UpdateCondition( 32548 )] = 215;
      childLock[OutlineStack.UpdateCondition( 33808 )] = 216;
      childLock[OutlineStack.UpdateCondition( 33753 )] = 217;
      childLock[OutlineStack.UpdateCondition( 33766 )] = 218;
      childLock[OutlineStack.UpdateCondition( 33789 )] = 219;
      childLock[OutlineStack.UpdateCondition( 33821 )] = 220;
      childLock[OutlineStack.UpdateCondition( 32773 )] = 221;
      // Final insertion, value 222. The method inserts 223 times, so the table holds at most 223
      // keys, and fewer when the repeated arguments above produce equal strings. The largest value
      // present is 222 in either case. A new entry added after this line would continue the
      // sequence with 223.
      childLock[OutlineStack.UpdateCondition( 33834 )] = 222;
    }
  }
}
