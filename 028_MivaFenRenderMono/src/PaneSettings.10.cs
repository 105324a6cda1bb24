/*
 * Builds a table that maps strings to small integer indexes and stores it in the static filterSet
 * field. Each key is the string VectorProvider.FreeRegistry returns for a fixed integer argument.
 * Each value is that line's position in the list, counting up from 0 to 222. Every run starts from
 * a new, empty dictionary, so entries from an earlier run never survive.
 */
using System.Collections.Generic;
using MivaFen.Helpers;
namespace MivaFen.Render.Mono
{
	internal partial class PaneSettings : BitmapInfo
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the reassignment of filterSet.
		/// Because both the method and the field are static, one table is shared by every
		/// PaneSettings instance rather than built per pane.
		/// </summary>
		private static void QuoteProcess ()
		{
			// The field is pointed at the empty dictionary before any entry is added. Code that
			// reads filterSet while this method runs therefore sees only the entries written so
			// far. If a FreeRegistry call throws, the field keeps that partial table. The default
			// string comparer is used, so keys match by exact ordinal content, and letter case
			// counts.
			filterSet = new Dictionary<string, int> ();
			// On each line FreeRegistry runs first, then the indexer stores the value. Unlike Add,
			// the indexer does not throw on a key that is already present; it overwrites the old
			// value. A null string would throw ArgumentNullException. For example, this line gives
			// the string for 29100 the value 0.
			filterSet [VectorProvider.FreeRegistry ( 29100 )] = 0;
			filterSet [VectorProvider.FreeRegistry ( 29111 )] = 1;
			filterSet [VectorProvider.FreeRegistry ( 29124 )] = 2;
			filterSet [VectorProvider.FreeRegistry ( 29141 )] = 3;
			filterSet [VectorProvider.FreeRegistry ( 29162 )] = 4;
			filterSet [VectorProvider.FreeRegistry ( 29175 )] = 5;
			filterSet [VectorProvider.FreeRegistry ( 29190 )] = 6;
			// The argument 29991 breaks the rising run between 29190 and 29230, but the value
			// still comes only from the line's position, so this key gets 7. Values follow line
			// order, never argument order.
			filterSet [VectorProvider.FreeRegistry ( 29991 )] = 7;
			filterSet [VectorProvider.FreeRegistry ( 29230 )] = 8;
			filterSet [VectorProvider.FreeRegistry ( 29249 )] = 9;
			filterSet [VectorProvider.FreeRegistry ( 29270 )] = 10;
			filterSet [VectorProvider.FreeRegistry ( 29287 )] = 11;
			filterSet [VectorProvider.FreeRegistry ( 29296 )] = 12;
			// 29307 is passed again further down, where 140 is stored. If both calls return the
			// same string, the later assignment wins, and this key ends up mapped to 140 instead
			// of 13.
			filterSet [VectorProvider.FreeRegistry ( 29307 )] = 13;
			filterSet [VectorProvider.FreeRegistry ( 29320 )] = 14;
			filterSet [VectorProvider.FreeRegistry ( 29333 )] = 15;
			filterSet [VectorProvider.FreeRegistry ( 29344 )] = 16;
			filterSet [VectorProvider.FreeRegistry ( 29353 )] = 17;
			filterSet [VectorProvider.FreeRegistry ( 29360 )] = 18;
			filterSet [VectorProvider.FreeRegistry ( 29367 )] = 19;
			filterSet [VectorProvider.FreeRegistry ( 29378 )] = 20;
			filterSet [VectorProvider.FreeRegistry ( 29387 )] = 21;
			filterSet [VectorProvider.FreeRegistry ( 29396 )] = 22;
			filterSet [VectorProvider.FreeRegistry ( 29403 )] = 23;
			filterSet [VectorProvider.FreeRegistry ( 29414 )] = 24;
			filterSet [VectorProvider.FreeRegistry ( 29425 )] = 25;
			filterSet [VectorProvider.FreeRegistry ( 29434 )] = 26;
			filterSet [VectorProvider.FreeRegistry ( 29445 )] = 27;
			filterSet [VectorProvider.FreeRegistry ( 29464 )] = 28;
			filterSet [VectorProvider.FreeRegistry ( 29473 )] = 29;
			filterSet [VectorProvider.FreeRegistry ( 29484 )] = 30;
			filterSet [VectorProvider.FreeRegistry ( 29499 )] = 31;
			filterSet [VectorProvider.FreeRegistry ( 29516 )] = 32;
			// From here through index 59 the arguments rise in steps of three while the values
			// rise by one per line. An index therefore cannot be computed from its argument: 29521
			// maps to 33, 29524 to 34, and 29599 to 59.
			filterSet [VectorProvider.FreeRegistry ( 29521 )] = 33;
			filterSet [VectorProvider.FreeRegistry ( 29524 )] = 34;
			filterSet [VectorProvider.FreeRegistry ( 29527 )] = 35;
			filterSet [VectorProvider.FreeRegistry ( 29530 )] = 36;
			filterSet [VectorProvider.FreeRegistry ( 29533 )] = 37;
			filterSet [VectorProvider.FreeRegistry ( 29536 )] = 38;
			filterSet [VectorProvider.FreeRegistry ( 29539 )] = 39;
			filterSet [VectorProvider.FreeRegistry ( 29542 )] = 40;
			filterSet [VectorProvider.FreeRegistry ( 29545 )] = 41;
			filterSet [VectorProvider.FreeRegistry ( 29548 )] = 42;
			filterSet [VectorProvider.FreeRegistry ( 29551 )] = 43;
			filterSet [VectorProvider.FreeRegistry ( 29554 )] = 44;
			filterSet [VectorProvider.FreeRegistry ( 29557 )] = 45;
			filterSet [VectorProvider.FreeRegistry ( 29560 )] = 46;
			filterSet [VectorProvider.FreeRegistry ( 29563 )] = 47;
			filterSet [VectorProvider.FreeRegistry ( 29566 )] = 48;
			filterSet [VectorProvider.FreeRegistry ( 29569 )] = 49;
			filterSet [VectorProvider.FreeRegistry ( 29572 )] = 50;
			filterSet [VectorProvider.FreeRegistry ( 29575 )] = 51;
			filterSet [VectorProvider.FreeRegistry ( 29578 )] = 52;
			filterSet [VectorProvider.FreeRegistry ( 29581 )] = 53;
			filterSet [VectorProvider.FreeRegistry ( 29584 )] = 54;
			filterSet [VectorProvider.FreeRegistry ( 29587 )] = 55;
			filterSet [VectorProvider.FreeRegistry ( 29590 )] = 56;
			filterSet [VectorProvider.FreeRegistry ( 29593 )] = 57;
			filterSet [VectorProvider.FreeRegistry ( 29596 )] = 58;
			filterSet [VectorProvider.FreeRegistry ( 29599 )] = 59;
			filterSet [VectorProvider.FreeRegistry ( 29622 )] = 60;
			filterSet [VectorProvider.FreeRegistry ( 29641 )] = 61;
			filterSet [VectorProvider.FreeRegistry ( 29666 )] = 62;
			filterSet [VectorProvider.FreeRegistry ( 29689 )] = 63;
			// 30413 sits out of numeric order among neighbours just below 29730. As everywhere
			// else, its value 64 comes purely from its place in the sequence.
			filterSet [VectorProvider.FreeRegistry ( 30413 )] = 64;
			// A second run rising in steps of three begins here and lasts through 29807 at index
			// 91. The same rule holds: one more line, one more index.
			filterSet [VectorProvider.FreeRegistry ( 29729 )] = 65;
			filterSet [VectorProvider.FreeRegistry ( 29732 )] = 66;
			filterSet [VectorProvider.FreeRegistry ( 29735 )] = 67;
			filterSet [VectorProvider.FreeRegistry ( 29738 )] = 68;
			filterSet [VectorProvider.FreeRegistry ( 29741 )] = 69;
			filterSet [VectorProvider.FreeRegistry ( 29744 )] = 70;
			filterSet [VectorProvider.FreeRegistry ( 29747 )] = 71;
			filterSet [VectorProvider.FreeRegistry ( 29750 )] = 72;
			filterSet [VectorProvider.FreeRegistry ( 29753 )] = 73;
			filterSet [VectorProvider.FreeRegistry ( 29756 )] = 74;
			filterSet [VectorProvider.FreeRegistry ( 29759 )] = 75;
			filterSet [VectorProvider.FreeRegistry ( 29762 )] = 76;
			filterSet [VectorProvider.FreeRegistry ( 29765 )] = 77;
			filterSet [VectorProvider.FreeRegistry ( 29768 )] = 78;
			filterSet [VectorProvider.FreeRegistry ( 29771 )] = 79;
			filterSet [VectorProvider.FreeRegistry ( 29774 )] = 80;
			filterSet [VectorProvider.FreeRegistry ( 29777 )] = 81;
			filterSet [VectorProvider.FreeRegistry ( 29780 )] = 82;
			filterSet [VectorProvider.FreeRegistry ( 29783 )] = 83;
			filterSet [VectorProvider.FreeRegistry ( 29786 )] = 84;
			filterSet [VectorProvider.FreeRegistry ( 29789 )] = 85;
			filterSet [VectorProvider.FreeRegistry ( 29792 )] = 86;
			filterSet [VectorProvider.FreeRegistry ( 29795 )] = 87;
			filterSet [VectorProvider.FreeRegistry ( 29798 )] = 88;
			filterSet [VectorProvider.FreeRegistry ( 29801 )] = 89;
			filterSet [VectorProvider.FreeRegistry ( 29804 )] = 90;
			filterSet [VectorProvider.FreeRegistry ( 29807 )] = 91;
			filterSet [VectorProvider.FreeRegistry ( 29826 )] = 92;
			filterSet [VectorProvider.FreeRegistry ( 29833 )] = 93;
			filterSet [VectorProvider.FreeRegistry ( 29854 )] = 94;
			// The argument 30225 is used for indexes 95, 97, 109, 111, 112, 117 and 125. When
			// these calls return equal strings, each assignment replaces the previous one. The key
			// then ends up with 125, no key keeps 95, 97, 109, 111, 112 or 117, and the dictionary
			// holds fewer than 223 entries.
			filterSet [VectorProvider.FreeRegistry ( 30225 )] = 95;
			// Between the two uses of 30225, this line maps the string for 36199 to 96. A later
			// duplicate of 30225 does not disturb this entry.
			filterSet [VectorProvider.FreeRegistry ( 36199 )] = 96;
			filterSet [VectorProvider.FreeRegistry ( 30225 )] = 97;
			filterSet [VectorProvider.FreeRegistry ( 30238 )] = 98;
			filterSet [VectorProvider.FreeRegistry ( 29946 )] = 99;
			filterSet [VectorProvider.FreeRegistry ( 30267 )] = 100;
			filterSet [VectorProvider.FreeRegistry ( 30348 )] = 101;
			filterSet [VectorProvider.FreeRegistry ( 30145 )] = 102;
			filterSet [VectorProvider.FreeRegistry ( 30158 )] = 103;
			filterSet [VectorProvider.FreeRegistry ( 30435 )] = 104;
			filterSet [VectorProvider.FreeRegistry ( 30365 )] = 105;
			// A lookup for the string from 31459 yields 106. The arguments in this stretch jump
			// around freely, so the lines must be read one by one to find an argument's index.
			filterSet [VectorProvider.FreeRegistry ( 31459 )] = 106;
			filterSet [VectorProvider.FreeRegistry ( 30066 )] = 107;
			filterSet [VectorProvider.FreeRegistry ( 30667 )] = 108;
			filterSet [VectorProvider.FreeRegistry ( 30225 )] = 109;
			filterSet [VectorProvider.FreeRegistry ( 31572 )] = 110;
			filterSet [VectorProvider.FreeRegistry ( 30225 )] = 111;
			filterSet [VectorProvider.FreeRegistry ( 30225 )] = 112;
			filterSet [VectorProvider.FreeRegistry ( 29710 )] = 113;
			// 29209 lies numerically between the early arguments 29190 and 29230, yet it is stored
			// here as 114. This is further proof that value order and argument order are
			// unrelated.
			filterSet [VectorProvider.FreeRegistry ( 29209 )] = 114;
			filterSet [VectorProvider.FreeRegistry ( 30014 )] = 115;
			filterSet [VectorProvider.FreeRegistry ( 30292 )] = 116;
			filterSet [VectorProvider.FreeRegistry ( 30225 )] = 117;
			filterSet [VectorProvider.FreeRegistry ( 30132 )] = 118;
			filterSet [VectorProvider.FreeRegistry ( 30600 )] = 119;
			filterSet [VectorProvider.FreeRegistry ( 30456 )] = 120;
			filterSet [VectorProvider.FreeRegistry ( 30820 )] = 121;
			filterSet [VectorProvider.FreeRegistry ( 31924 )] = 122;
			filterSet [VectorProvider.FreeRegistry ( 30093 )] = 123;
			filterSet [VectorProvider.FreeRegistry ( 30745 )] = 124;
			filterSet [VectorProvider.FreeRegistry ( 30225 )] = 125;
			filterSet [VectorProvider.FreeRegistry ( 32037 )] = 126;
			filterSet [VectorProvider.FreeRegistry ( 31553 )] = 127;
			// From index 128 onward the arguments follow no rising order at all. Finding the index
			// for a given argument means searching these lines; there is no arithmetic that
			// recovers it.
			filterSet [VectorProvider.FreeRegistry ( 29875 )] = 128;
			filterSet [VectorProvider.FreeRegistry ( 29896 )] = 129;
			filterSet [VectorProvider.FreeRegistry ( 29905 )] = 130;
			filterSet [VectorProvider.FreeRegistry ( 29974 )] = 131;
			filterSet [VectorProvider.FreeRegistry ( 29939 )] = 132;
			filterSet [VectorProvider.FreeRegistry ( 30925 )] = 133;
			filterSet [VectorProvider.FreeRegistry ( 29959 )] = 134;
			filterSet [VectorProvider.FreeRegistry ( 30510 )] = 135;
			filterSet [VectorProvider.FreeRegistry ( 31101 )] = 136;
			filterSet [VectorProvider.FreeRegistry ( 30618 )] = 137;
			filterSet [VectorProvider.FreeRegistry ( 30039 )] = 138;
			filterSet [VectorProvider.FreeRegistry ( 30794 )] = 139;
			// This is the second use of 29307. When it returns the same string as the call at
			// index 13, this line overwrites that value with 140, and 13 is left unused.
			filterSet [VectorProvider.FreeRegistry ( 29307 )] = 140;
			filterSet [VectorProvider.FreeRegistry ( 31018 )] = 141;
			filterSet [VectorProvider.FreeRegistry ( 30467 )] = 142;
			filterSet [VectorProvider.FreeRegistry ( 30944 )] = 143;
			filterSet [VectorProvider.FreeRegistry ( 30861 )] = 144;
			filterSet [VectorProvider.FreeRegistry ( 30995 )] = 145;
			filterSet [VectorProvider.FreeRegistry ( 31074 )] = 146;
			filterSet [VectorProvider.FreeRegistry ( 30424 )] = 147;
			filterSet [VectorProvider.FreeRegistry ( 30815 )] = 148;
			filterSet [VectorProvider.FreeRegistry ( 30206 )] = 149;
			filterSet [VectorProvider.FreeRegistry ( 30177 )] = 150;
			filterSet [VectorProvider.FreeRegistry ( 30536 )] = 151;
			filterSet [VectorProvider.FreeRegistry ( 30771 )] = 152;
			filterSet [VectorProvider.FreeRegistry ( 30672 )] = 153;
			filterSet [VectorProvider.FreeRegistry ( 30319 )] = 154;
			filterSet [VectorProvider.FreeRegistry ( 30891 )] = 155;
			filterSet [VectorProvider.FreeRegistry ( 30846 )] = 156;
			filterSet [VectorProvider.FreeRegistry ( 30968 )] = 157;
			filterSet [VectorProvider.FreeRegistry ( 30388 )] = 158;
			// The values keep climbing by exactly one per line through this block even though the
			// arguments swing between roughly 30600 and 31400. A key's value is the count of lines
			// above it in the method.
			filterSet [VectorProvider.FreeRegistry ( 31175 )] = 159;
			filterSet [VectorProvider.FreeRegistry ( 31120 )] = 160;
			filterSet [VectorProvider.FreeRegistry ( 31133 )] = 161;
			filterSet [VectorProvider.FreeRegistry ( 31199 )] = 162;
			filterSet [VectorProvider.FreeRegistry ( 31156 )] = 163;
			filterSet [VectorProvider.FreeRegistry ( 31188 )] = 164;
			filterSet [VectorProvider.FreeRegistry ( 30613 )] = 165;
			filterSet [VectorProvider.FreeRegistry ( 31212 )] = 166;
			filterSet [VectorProvider.FreeRegistry ( 31284 )] = 167;
			filterSet [VectorProvider.FreeRegistry ( 31229 )] = 168;
			filterSet [VectorProvider.FreeRegistry ( 31242 )] = 169;
			filterSet [VectorProvider.FreeRegistry ( 31265 )] = 170;
			filterSet [VectorProvider.FreeRegistry ( 31352 )] = 171;
			filterSet [VectorProvider.FreeRegistry ( 31297 )] = 172;
			filterSet [VectorProvider.FreeRegistry ( 31310 )] = 173;
			filterSet [VectorProvider.FreeRegistry ( 31333 )] = 174;
			filterSet [VectorProvider.FreeRegistry ( 30839 )] = 175;
			filterSet [VectorProvider.FreeRegistry ( 31365 )] = 176;
			filterSet [VectorProvider.FreeRegistry ( 31433 )] = 177;
			filterSet [VectorProvider.FreeRegistry ( 31378 )] = 178;
			filterSet [VectorProvider.FreeRegistry ( 31391 )] = 179;
			filterSet [VectorProvider.FreeRegistry ( 31446 )] = 180;
			filterSet [VectorProvider.FreeRegistry ( 31414 )] = 181;
			filterSet [VectorProvider.FreeRegistry ( 31057 )] = 182;
			filterSet [VectorProvider.FreeRegistry ( 30654 )] = 183;
			filterSet [VectorProvider.FreeRegistry ( 31527 )] = 184;
			filterSet [VectorProvider.FreeRegistry ( 31472 )] = 185;
			filterSet [VectorProvider.FreeRegistry ( 31485 )] = 186;
			filterSet [VectorProvider.FreeRegistry ( 31508 )] = 187;
			filterSet [VectorProvider.FreeRegistry ( 31540 )] = 188;
			// Each remaining line adds or overwrites exactly one key. A string that appears for
			// the first time grows the dictionary by one, while a repeat only changes the value
			// stored for it.
			filterSet [VectorProvider.FreeRegistry ( 30880 )] = 189;
			filterSet [VectorProvider.FreeRegistry ( 30750 )] = 190;
			filterSet [VectorProvider.FreeRegistry ( 31640 )] = 191;
			filterSet [VectorProvider.FreeRegistry ( 31585 )] = 192;
			filterSet [VectorProvider.FreeRegistry ( 31598 )] = 193;
			filterSet [VectorProvider.FreeRegistry ( 31664 )] = 194;
			filterSet [VectorProvider.FreeRegistry ( 31621 )] = 195;
			filterSet [VectorProvider.FreeRegistry ( 31653 )] = 196;
			filterSet [VectorProvider.FreeRegistry ( 30697 )] = 197;
			filterSet [VectorProvider.FreeRegistry ( 31677 )] = 198;
			filterSet [VectorProvider.FreeRegistry ( 31749 )] = 199;
			filterSet [VectorProvider.FreeRegistry ( 31694 )] = 200;
			filterSet [VectorProvider.FreeRegistry ( 31707 )] = 201;
			filterSet [VectorProvider.FreeRegistry ( 31730 )] = 202;
			filterSet [VectorProvider.FreeRegistry ( 31817 )] = 203;
			filterSet [VectorProvider.FreeRegistry ( 31762 )] = 204;
			filterSet [VectorProvider.FreeRegistry ( 31775 )] = 205;
			filterSet [VectorProvider.FreeRegistry ( 31798 )] = 206;
			filterSet [VectorProvider.FreeRegistry ( 31050 )] = 207;
			filterSet [VectorProvider.FreeRegistry ( 31830 )] = 208;
			filterSet [VectorProvider.FreeRegistry ( 31898 )] = 209;
			filterSet [VectorProvider.FreeRegistry ( 31843 )] = 210;
			filterSet [VectorProvider.FreeRegistry ( 31856 )] = 211;
			filterSet [VectorProvider.FreeRegistry ( 31911 )] = 212;
			filterSet [VectorProvider.FreeRegistry ( 31879 )] = 213;
			filterSet [VectorProvider.FreeRegistry ( 30912 )] = 214;
			filterSet [VectorProvider.FreeRegistry ( 30732 )] = 215;
			filterSet [VectorProvider.FreeRegistry ( 31992 )] = 216;
			filterSet [VectorProvider.FreeRegistry ( 31937 )] = 217;
			filterSet [VectorProvider.FreeRegistry ( 31950 )] = 218;
			filterSet [VectorProvider.FreeRegistry ( 31973 )] = 219;
			filterSet [VectorProvider.FreeRegistry ( 32005 )] = 220;
			filterSet [VectorProvider.FreeRegistry ( 30957 )] = 221;
			// This line stores 222, the highest value any key can hold. Without duplicate keys the
			// values run from 0 through 222 inclusive, 223 entries in all. Each duplicate lowers
			// that count by one, and the earlier value it replaced is no longer stored anywhere.
			filterSet [VectorProvider.FreeRegistry ( 32018 )] = 222;
		}
	}
}
