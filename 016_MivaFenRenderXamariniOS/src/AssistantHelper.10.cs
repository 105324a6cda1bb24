/*
 * Builds a lookup table from strings to consecutive integer codes from 0 through 222, where each
 * string comes from CommandResolver.ShowVector called with an integer argument. InsertDisk is the
 * only method here. It writes the table into the static nextVersion field, which the rest of the
 * partial AssistantHelper class shares, and it replaces whatever dictionary the field held before.
 * Every entry is written through the indexer, so a string that comes back more than once keeps
 * only the last code given to it, and the table can end with fewer than 223 keys. Any reader of
 * nextVersion finds these entries only once this method has run.
 */
using Foundation;
using UIKit;
using System.Collections.Generic;
using CoreImage;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class AssistantHelper : EmulatorDictionary
	{
		/// <summary>
		/// Takes no input and returns nothing; its whole effect is the new dictionary left in
		/// nextVersion. Each call builds a fresh dictionary rather than adding to the old one.
		/// Entries that other code put into the previous dictionary are dropped, and a caller that
		/// kept a reference to the previous instance keeps seeing that instance, not this one.
		/// </summary>
		private static void InsertDisk ( )
			{
				// The dictionary uses the default string comparer, so keys match by ordinal,
				// case-sensitive equality. Two strings that differ only in letter case get
				// separate entries with separate codes.
				nextVersion = new Dictionary<string, int>();
				// Each line asks ShowVector for a string by its argument and stores the line's
				// place in the sequence as the value, starting at 0 here and rising by one per
				// line. The arguments are not in step with the codes, so a string's code can only
				// be found by reading its line, not computed from the argument. The indexer
				// replaces an existing key's value instead of throwing as Add would. If ShowVector
				// ever returned null, the indexer would throw ArgumentNullException and the
				// remaining lines would not run.
				nextVersion[CommandResolver.ShowVector( 30922 )] = 0;
				nextVersion[CommandResolver.ShowVector( 30933 )] = 1;
				nextVersion[CommandResolver.ShowVector( 30946 )] = 2;
				nextVersion[CommandResolver.ShowVector( 30963 )] = 3;
				nextVersion[CommandResolver.ShowVector( 30984 )] = 4;
				nextVersion[CommandResolver.ShowVector( 30997 )] = 5;
				nextVersion[CommandResolver.ShowVector( 31012 )] = 6;
				// Here the argument, 31807, breaks the rising order of its neighbours. The code
				// still follows the line order and is 7, so the code never depends on the
				// argument's size.
				nextVersion[CommandResolver.ShowVector( 31807 )] = 7;
				nextVersion[CommandResolver.ShowVector( 31052 )] = 8;
				nextVersion[CommandResolver.ShowVector( 31071 )] = 9;
				nextVersion[CommandResolver.ShowVector( 31092 )] = 10;
				nextVersion[CommandResolver.ShowVector( 31109 )] = 11;
				nextVersion[CommandResolver.ShowVector( 31118 )] = 12;
				nextVersion[CommandResolver.ShowVector( 31129 )] = 13;
				nextVersion[CommandResolver.ShowVector( 31142 )] = 14;
				nextVersion[CommandResolver.ShowVector( 31155 )] = 15;
				nextVersion[CommandResolver.ShowVector( 31166 )] = 16;
				nextVersion[CommandResolver.ShowVector( 31175 )] = 17;
				nextVersion[CommandResolver.ShowVector( 31182 )] = 18;
				nextVersion[CommandResolver.ShowVector( 31189 )] = 19;
				nextVersion[CommandResolver.ShowVector( 31200 )] = 20;
				nextVersion[CommandResolver.ShowVector( 31209 )] = 21;
				nextVersion[CommandResolver.ShowVector( 31218 )] = 22;
				nextVersion[CommandResolver.ShowVector( 31225 )] = 23;
				nextVersion[CommandResolver.ShowVector( 31236 )] = 24;
				nextVersion[CommandResolver.ShowVector( 31247 )] = 25;
				nextVersion[CommandResolver.ShowVector( 31256 )] = 26;
				nextVersion[CommandResolver.ShowVector( 31267 )] = 27;
				nextVersion[CommandResolver.ShowVector( 31286 )] = 28;
				nextVersion[CommandResolver.ShowVector( 31295 )] = 29;
				nextVersion[CommandResolver.ShowVector( 31306 )] = 30;
				nextVersion[CommandResolver.ShowVector( 31321 )] = 31;
				nextVersion[CommandResolver.ShowVector( 31338 )] = 32;
				// From code 33 the arguments rise by three per line for a long run, e.g. 31343
				// gives code 33 and 31346 gives code 34. Two lines in this run pass far smaller
				// arguments instead.
				nextVersion[CommandResolver.ShowVector( 31343 )] = 33;
				nextVersion[CommandResolver.ShowVector( 31346 )] = 34;
				nextVersion[CommandResolver.ShowVector( 31349 )] = 35;
				nextVersion[CommandResolver.ShowVector( 31352 )] = 36;
				nextVersion[CommandResolver.ShowVector( 31355 )] = 37;
				nextVersion[CommandResolver.ShowVector( 31358 )] = 38;
				nextVersion[CommandResolver.ShowVector( 31361 )] = 39;
				// The argument 166, like 163 at code 54, lies far below the arguments around it.
				// The stored value still follows the sequence and is 40.
				nextVersion[CommandResolver.ShowVector( 166 )] = 40;
				nextVersion[CommandResolver.ShowVector( 31364 )] = 41;
				nextVersion[CommandResolver.ShowVector( 31367 )] = 42;
				nextVersion[CommandResolver.ShowVector( 31370 )] = 43;
				nextVersion[CommandResolver.ShowVector( 31373 )] = 44;
				nextVersion[CommandResolver.ShowVector( 31376 )] = 45;
				nextVersion[CommandResolver.ShowVector( 31379 )] = 46;
				nextVersion[CommandResolver.ShowVector( 31382 )] = 47;
				nextVersion[CommandResolver.ShowVector( 31385 )] = 48;
				nextVersion[CommandResolver.ShowVector( 31388 )] = 49;
				nextVersion[CommandResolver.ShowVector( 31391 )] = 50;
				nextVersion[CommandResolver.ShowVector( 31394 )] = 51;
				nextVersion[CommandResolver.ShowVector( 31397 )] = 52;
				nextVersion[CommandResolver.ShowVector( 31400 )] = 53;
				nextVersion[CommandResolver.ShowVector( 163 )] = 54;
				nextVersion[CommandResolver.ShowVector( 31403 )] = 55;
				nextVersion[CommandResolver.ShowVector( 31406 )] = 56;
				nextVersion[CommandResolver.ShowVector( 31409 )] = 57;
				nextVersion[CommandResolver.ShowVector( 31412 )] = 58;
				nextVersion[CommandResolver.ShowVector( 31415 )] = 59;
				nextVersion[CommandResolver.ShowVector( 31438 )] = 60;
				nextVersion[CommandResolver.ShowVector( 31457 )] = 61;
				nextVersion[CommandResolver.ShowVector( 31482 )] = 62;
				nextVersion[CommandResolver.ShowVector( 31505 )] = 63;
				nextVersion[CommandResolver.ShowVector( 32229 )] = 64;
				// A second run that rises by three starts here, 31545 for code 65 up to 31623 for
				// code 91. It is not a continuation of the earlier run, which ended at 31415 for
				// code 59.
				nextVersion[CommandResolver.ShowVector( 31545 )] = 65;
				nextVersion[CommandResolver.ShowVector( 31548 )] = 66;
				nextVersion[CommandResolver.ShowVector( 31551 )] = 67;
				nextVersion[CommandResolver.ShowVector( 31554 )] = 68;
				nextVersion[CommandResolver.ShowVector( 31557 )] = 69;
				nextVersion[CommandResolver.ShowVector( 31560 )] = 70;
				nextVersion[CommandResolver.ShowVector( 31563 )] = 71;
				nextVersion[CommandResolver.ShowVector( 31566 )] = 72;
				nextVersion[CommandResolver.ShowVector( 31569 )] = 73;
				nextVersion[CommandResolver.ShowVector( 31572 )] = 74;
				nextVersion[CommandResolver.ShowVector( 31575 )] = 75;
				nextVersion[CommandResolver.ShowVector( 31578 )] = 76;
				nextVersion[CommandResolver.ShowVector( 31581 )] = 77;
				nextVersion[CommandResolver.ShowVector( 31584 )] = 78;
				nextVersion[CommandResolver.ShowVector( 31587 )] = 79;
				nextVersion[CommandResolver.ShowVector( 31590 )] = 80;
				nextVersion[CommandResolver.ShowVector( 31593 )] = 81;
				nextVersion[CommandResolver.ShowVector( 31596 )] = 82;
				nextVersion[CommandResolver.ShowVector( 31599 )] = 83;
				nextVersion[CommandResolver.ShowVector( 31602 )] = 84;
				nextVersion[CommandResolver.ShowVector( 31605 )] = 85;
				nextVersion[CommandResolver.ShowVector( 31608 )] = 86;
				nextVersion[CommandResolver.ShowVector( 31611 )] = 87;
				nextVersion[CommandResolver.ShowVector( 31614 )] = 88;
				nextVersion[CommandResolver.ShowVector( 31617 )] = 89;
				nextVersion[CommandResolver.ShowVector( 31620 )] = 90;
				nextVersion[CommandResolver.ShowVector( 31623 )] = 91;
				nextVersion[CommandResolver.ShowVector( 31642 )] = 92;
				nextVersion[CommandResolver.ShowVector( 31649 )] = 93;
				nextVersion[CommandResolver.ShowVector( 31670 )] = 94;
				// 32041 is passed here for code 95, and again for codes 97, 109, 111, 112, 117 and
				// 125. If ShowVector returns the same string each time, each later line overwrites
				// the earlier value. That string then maps to 125, and codes 95, 97, 109, 111, 112
				// and 117 end up as the value of no key, since each code is written on only one
				// line.
				nextVersion[CommandResolver.ShowVector( 32041 )] = 95;
				// 38015 is the only argument above 34000. Like the small ones, its size has no
				// effect on the code stored, which is 96.
				nextVersion[CommandResolver.ShowVector( 38015 )] = 96;
				nextVersion[CommandResolver.ShowVector( 32041 )] = 97;
				nextVersion[CommandResolver.ShowVector( 32054 )] = 98;
				// From around code 99 the arguments no longer rise with the codes. For example,
				// 31762 gives code 99 while 32083 gives 100 and 31961 gives 102. A code's key
				// therefore cannot be located by sorting the arguments.
				nextVersion[CommandResolver.ShowVector( 31762 )] = 99;
				nextVersion[CommandResolver.ShowVector( 32083 )] = 100;
				nextVersion[CommandResolver.ShowVector( 32164 )] = 101;
				nextVersion[CommandResolver.ShowVector( 31961 )] = 102;
				nextVersion[CommandResolver.ShowVector( 31974 )] = 103;
				nextVersion[CommandResolver.ShowVector( 32251 )] = 104;
				nextVersion[CommandResolver.ShowVector( 32181 )] = 105;
				nextVersion[CommandResolver.ShowVector( 33275 )] = 106;
				nextVersion[CommandResolver.ShowVector( 31882 )] = 107;
				nextVersion[CommandResolver.ShowVector( 32483 )] = 108;
				nextVersion[CommandResolver.ShowVector( 32041 )] = 109;
				nextVersion[CommandResolver.ShowVector( 33388 )] = 110;
				nextVersion[CommandResolver.ShowVector( 32041 )] = 111;
				nextVersion[CommandResolver.ShowVector( 32041 )] = 112;
				nextVersion[CommandResolver.ShowVector( 31526 )] = 113;
				nextVersion[CommandResolver.ShowVector( 31031 )] = 114;
				nextVersion[CommandResolver.ShowVector( 31830 )] = 115;
				nextVersion[CommandResolver.ShowVector( 32108 )] = 116;
				nextVersion[CommandResolver.ShowVector( 32041 )] = 117;
				nextVersion[CommandResolver.ShowVector( 31948 )] = 118;
				nextVersion[CommandResolver.ShowVector( 32416 )] = 119;
				nextVersion[CommandResolver.ShowVector( 32272 )] = 120;
				nextVersion[CommandResolver.ShowVector( 32636 )] = 121;
				nextVersion[CommandResolver.ShowVector( 33740 )] = 122;
				nextVersion[CommandResolver.ShowVector( 31909 )] = 123;
				nextVersion[CommandResolver.ShowVector( 32561 )] = 124;
				nextVersion[CommandResolver.ShowVector( 32041 )] = 125;
				nextVersion[CommandResolver.ShowVector( 33853 )] = 126;
				nextVersion[CommandResolver.ShowVector( 33369 )] = 127;
				nextVersion[CommandResolver.ShowVector( 31691 )] = 128;
				nextVersion[CommandResolver.ShowVector( 31712 )] = 129;
				nextVersion[CommandResolver.ShowVector( 31721 )] = 130;
				nextVersion[CommandResolver.ShowVector( 31790 )] = 131;
				nextVersion[CommandResolver.ShowVector( 31755 )] = 132;
				nextVersion[CommandResolver.ShowVector( 32741 )] = 133;
				nextVersion[CommandResolver.ShowVector( 31775 )] = 134;
				nextVersion[CommandResolver.ShowVector( 32326 )] = 135;
				nextVersion[CommandResolver.ShowVector( 32917 )] = 136;
				nextVersion[CommandResolver.ShowVector( 32434 )] = 137;
				nextVersion[CommandResolver.ShowVector( 31855 )] = 138;
				nextVersion[CommandResolver.ShowVector( 32610 )] = 139;
				// 31129 was already used for code 13. If it yields the same string again, this
				// line moves that key from 13 to 140, and no key keeps 13 as its value. Together
				// with the repeats of 32041, this is how the table can end with fewer keys than
				// the 223 lines that write it.
				nextVersion[CommandResolver.ShowVector( 31129 )] = 140;
				nextVersion[CommandResolver.ShowVector( 32834 )] = 141;
				nextVersion[CommandResolver.ShowVector( 32283 )] = 142;
				nextVersion[CommandResolver.ShowVector( 32760 )] = 143;
				nextVersion[CommandResolver.ShowVector( 32677 )] = 144;
				nextVersion[CommandResolver.ShowVector( 32811 )] = 145;
				nextVersion[CommandResolver.ShowVector( 32890 )] = 146;
				nextVersion[CommandResolver.ShowVector( 32240 )] = 147;
				nextVersion[CommandResolver.ShowVector( 32631 )] = 148;
				nextVersion[CommandResolver.ShowVector( 32022 )] = 149;
				nextVersion[CommandResolver.ShowVector( 31993 )] = 150;
				nextVersion[CommandResolver.ShowVector( 32352 )] = 151;
				nextVersion[CommandResolver.ShowVector( 32587 )] = 152;
				nextVersion[CommandResolver.ShowVector( 32488 )] = 153;
				nextVersion[CommandResolver.ShowVector( 32135 )] = 154;
				nextVersion[CommandResolver.ShowVector( 32707 )] = 155;
				nextVersion[CommandResolver.ShowVector( 32662 )] = 156;
				nextVersion[CommandResolver.ShowVector( 32784 )] = 157;
				nextVersion[CommandResolver.ShowVector( 32204 )] = 158;
				nextVersion[CommandResolver.ShowVector( 32991 )] = 159;
				nextVersion[CommandResolver.ShowVector( 32936 )] = 160;
				nextVersion[CommandResolver.ShowVector( 32949 )] = 161;
				nextVersion[CommandResolver.ShowVector( 33015 )] = 162;
				nextVersion[CommandResolver.ShowVector( 32972 )] = 163;
				nextVersion[CommandResolver.ShowVector( 33004 )] = 164;
				nextVersion[CommandResolver.ShowVector( 32429 )] = 165;
				nextVersion[CommandResolver.ShowVector( 33028 )] = 166;
				nextVersion[CommandResolver.ShowVector( 33100 )] = 167;
				nextVersion[CommandResolver.ShowVector( 33045 )] = 168;
				nextVersion[CommandResolver.ShowVector( 33058 )] = 169;
				nextVersion[CommandResolver.ShowVector( 33081 )] = 170;
				nextVersion[CommandResolver.ShowVector( 33168 )] = 171;
				nextVersion[CommandResolver.ShowVector( 33113 )] = 172;
				nextVersion[CommandResolver.ShowVector( 33126 )] = 173;
				nextVersion[CommandResolver.ShowVector( 33149 )] = 174;
				// The argument here, 32655, is lower than most in this stretch, where arguments
				// are mostly above 33000. A similarly low argument appears about every fifth to
				// eighth line from here on. None of this affects the codes, which keep rising by
				// one per line.
				nextVersion[CommandResolver.ShowVector( 32655 )] = 175;
				nextVersion[CommandResolver.ShowVector( 33181 )] = 176;
				nextVersion[CommandResolver.ShowVector( 33249 )] = 177;
				nextVersion[CommandResolver.ShowVector( 33194 )] = 178;
				nextVersion[CommandResolver.ShowVector( 33207 )] = 179;
				nextVersion[CommandResolver.ShowVector( 33262 )] = 180;
				nextVersion[CommandResolver.ShowVector( 33230 )] = 181;
				nextVersion[CommandResolver.ShowVector( 32873 )] = 182;
				nextVersion[CommandResolver.ShowVector( 32470 )] = 183;
				nextVersion[CommandResolver.ShowVector( 33343 )] = 184;
				nextVersion[CommandResolver.ShowVector( 33288 )] = 185;
				nextVersion[CommandResolver.ShowVector( 33301 )] = 186;
				nextVersion[CommandResolver.ShowVector( 33324 )] = 187;
				nextVersion[CommandResolver.ShowVector( 33356 )] = 188;
				nextVersion[CommandResolver.ShowVector( 32696 )] = 189;
				nextVersion[CommandResolver.ShowVector( 32566 )] = 190;
				nextVersion[CommandResolver.ShowVector( 33456 )] = 191;
				nextVersion[CommandResolver.ShowVector( 33401 )] = 192;
				nextVersion[CommandResolver.ShowVector( 33414 )] = 193;
				nextVersion[CommandResolver.ShowVector( 33480 )] = 194;
				nextVersion[CommandResolver.ShowVector( 33437 )] = 195;
				nextVersion[CommandResolver.ShowVector( 33469 )] = 196;
				nextVersion[CommandResolver.ShowVector( 32513 )] = 197;
				nextVersion[CommandResolver.ShowVector( 33493 )] = 198;
				nextVersion[CommandResolver.ShowVector( 33565 )] = 199;
				nextVersion[CommandResolver.ShowVector( 33510 )] = 200;
				nextVersion[CommandResolver.ShowVector( 33523 )] = 201;
				nextVersion[CommandResolver.ShowVector( 33546 )] = 202;
				nextVersion[CommandResolver.ShowVector( 33633 )] = 203;
				nextVersion[CommandResolver.ShowVector( 33578 )] = 204;
				nextVersion[CommandResolver.ShowVector( 33591 )] = 205;
				nextVersion[CommandResolver.ShowVector( 33614 )] = 206;
				nextVersion[CommandResolver.ShowVector( 32866 )] = 207;
				nextVersion[CommandResolver.ShowVector( 33646 )] = 208;
				nextVersion[CommandResolver.ShowVector( 33714 )] = 209;
				nextVersion[CommandResolver.ShowVector( 33659 )] = 210;
				nextVersion[CommandResolver.ShowVector( 33672 )] = 211;
				nextVersion[CommandResolver.ShowVector( 33727 )] = 212;
				nextVersion[CommandResolver.ShowVector( 33695 )] = 213;
				nextVersion[CommandResolver.ShowVector( 32728 )] = 214;
				nextVersion[CommandResolver.ShowVector( 32548 )] = 215;
				nextVersion[CommandResolver.ShowVector( 33808 )] = 216;
				nextVersion[CommandResolver.ShowVector( 33753 )] = 217;
				nextVersion[CommandResolver.ShowVector( 33766 )] = 218;
				nextVersion[CommandResolver.ShowVector( 33789 )] = 219;
				nextVersion[CommandResolver.ShowVector( 33821 )] = 220;
				nextVersion[CommandResolver.ShowVector( 32773 )] = 221;
				// Last entry, with code 222, the highest value any line assigns. Every value in
				// the finished table lies between 0 and 222, with no negatives and no value held
				// by two keys from these lines.
				nextVersion[CommandResolver.ShowVector( 33834 )] = 222;
		}
	}
}
