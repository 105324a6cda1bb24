/*
 * Builds a lookup table from strings to small integer indices. The one static method replaces the
 * shared dataMap field with a fresh Dictionary and fills it with 223 assignments. Each key is the
 * string ConfigSerializer.FormatMethod returns for an integer argument, and each value is a
 * literal from 0 to 222 in line order. Other code in the partial class that reads dataMap sees the
 * table only after this method has run, and each call rebuilds it from scratch. Entries are
 * written through the indexer, so a repeated key keeps the value of its last assignment.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class FunctionCollection : XmlFileSerializer
	{
		/// <summary>
		/// Takes no input and returns nothing. Its only effects are the new dataMap and the 223
		/// FormatMethod calls made to fill it, so calling it again repeats all that work and builds
		/// the table the same way.
		/// </summary>
		static void DisconnectBookmark()
		{
			// Assigning a new instance instead of clearing the old one means a reference to the
			// previous dictionary held elsewhere keeps its old contents, while dataMap points to
			// the new table. The default string comparer is used, so lookups match keys by exact,
			// case-sensitive ordinal comparison.
			dataMap = new Dictionary<string, int>();
			// Values follow line order, not the argument. The first entry gets 0 and each
			// following line adds one, so a value gives the entry's position among these
			// assignments. The numbers are literals, so inserting or removing a line does not
			// renumber the others; a new line needs its own value.
			dataMap[ConfigSerializer.FormatMethod( 30788 )] = 0;
			// Distinct arguments are not proven here to yield distinct strings. If two did, the
			// indexer would merge them into one key holding the later value, just as it does for a
			// repeated argument.
			dataMap[ConfigSerializer.FormatMethod( 30799 )] = 1;
			dataMap[ConfigSerializer.FormatMethod( 30812 )] = 2;
			dataMap[ConfigSerializer.FormatMethod( 30829 )] = 3;
			dataMap[ConfigSerializer.FormatMethod( 30850 )] = 4;
			dataMap[ConfigSerializer.FormatMethod( 30863 )] = 5;
			dataMap[ConfigSerializer.FormatMethod( 30878 )] = 6;
			// The arguments need not rise along with the values. Here 31673 sits between 30878 and
			// 30918, and the returned string is simply paired with 7.
			dataMap[ConfigSerializer.FormatMethod( 31673 )] = 7;
			dataMap[ConfigSerializer.FormatMethod( 30918 )] = 8;
			dataMap[ConfigSerializer.FormatMethod( 30937 )] = 9;
			dataMap[ConfigSerializer.FormatMethod( 30958 )] = 10;
			dataMap[ConfigSerializer.FormatMethod( 30975 )] = 11;
			dataMap[ConfigSerializer.FormatMethod( 30984 )] = 12;
			// Argument 30995 is used again further down with value 140. When both calls return the
			// same string, the 13 stored here lasts only until that later line runs.
			dataMap[ConfigSerializer.FormatMethod( 30995 )] = 13;
			dataMap[ConfigSerializer.FormatMethod( 31008 )] = 14;
			dataMap[ConfigSerializer.FormatMethod( 31021 )] = 15;
			dataMap[ConfigSerializer.FormatMethod( 31032 )] = 16;
			dataMap[ConfigSerializer.FormatMethod( 31041 )] = 17;
			dataMap[ConfigSerializer.FormatMethod( 31048 )] = 18;
			dataMap[ConfigSerializer.FormatMethod( 31055 )] = 19;
			dataMap[ConfigSerializer.FormatMethod( 31066 )] = 20;
			dataMap[ConfigSerializer.FormatMethod( 31075 )] = 21;
			dataMap[ConfigSerializer.FormatMethod( 31084 )] = 22;
			dataMap[ConfigSerializer.FormatMethod( 31091 )] = 23;
			dataMap[ConfigSerializer.FormatMethod( 31102 )] = 24;
			dataMap[ConfigSerializer.FormatMethod( 31113 )] = 25;
			dataMap[ConfigSerializer.FormatMethod( 31122 )] = 26;
			dataMap[ConfigSerializer.FormatMethod( 31133 )] = 27;
			dataMap[ConfigSerializer.FormatMethod( 31152 )] = 28;
			dataMap[ConfigSerializer.FormatMethod( 31161 )] = 29;
			dataMap[ConfigSerializer.FormatMethod( 31172 )] = 30;
			dataMap[ConfigSerializer.FormatMethod( 31187 )] = 31;
			dataMap[ConfigSerializer.FormatMethod( 31204 )] = 32;
			dataMap[ConfigSerializer.FormatMethod( 31209 )] = 33;
			dataMap[ConfigSerializer.FormatMethod( 31212 )] = 34;
			dataMap[ConfigSerializer.FormatMethod( 31215 )] = 35;
			dataMap[ConfigSerializer.FormatMethod( 31218 )] = 36;
			dataMap[ConfigSerializer.FormatMethod( 31221 )] = 37;
			dataMap[ConfigSerializer.FormatMethod( 31224 )] = 38;
			dataMap[ConfigSerializer.FormatMethod( 31227 )] = 39;
			// A small argument such as 166 is treated like any other. Only the returned string
			// matters as a key, and it is stored with 40.
			dataMap[ConfigSerializer.FormatMethod( 166 )] = 40;
			dataMap[ConfigSerializer.FormatMethod( 31230 )] = 41;
			dataMap[ConfigSerializer.FormatMethod( 31233 )] = 42;
			dataMap[ConfigSerializer.FormatMethod( 31236 )] = 43;
			dataMap[ConfigSerializer.FormatMethod( 31239 )] = 44;
			dataMap[ConfigSerializer.FormatMethod( 31242 )] = 45;
			dataMap[ConfigSerializer.FormatMethod( 31245 )] = 46;
			dataMap[ConfigSerializer.FormatMethod( 31248 )] = 47;
			dataMap[ConfigSerializer.FormatMethod( 31251 )] = 48;
			dataMap[ConfigSerializer.FormatMethod( 31254 )] = 49;
			dataMap[ConfigSerializer.FormatMethod( 31257 )] = 50;
			dataMap[ConfigSerializer.FormatMethod( 31260 )] = 51;
			dataMap[ConfigSerializer.FormatMethod( 31263 )] = 52;
			dataMap[ConfigSerializer.FormatMethod( 31266 )] = 53;
			dataMap[ConfigSerializer.FormatMethod( 163 )] = 54;
			dataMap[ConfigSerializer.FormatMethod( 31269 )] = 55;
			dataMap[ConfigSerializer.FormatMethod( 31272 )] = 56;
			dataMap[ConfigSerializer.FormatMethod( 31275 )] = 57;
			dataMap[ConfigSerializer.FormatMethod( 31278 )] = 58;
			dataMap[ConfigSerializer.FormatMethod( 31281 )] = 59;
			dataMap[ConfigSerializer.FormatMethod( 31304 )] = 60;
			dataMap[ConfigSerializer.FormatMethod( 31323 )] = 61;
			dataMap[ConfigSerializer.FormatMethod( 31348 )] = 62;
			dataMap[ConfigSerializer.FormatMethod( 31371 )] = 63;
			dataMap[ConfigSerializer.FormatMethod( 32095 )] = 64;
			dataMap[ConfigSerializer.FormatMethod( 31411 )] = 65;
			dataMap[ConfigSerializer.FormatMethod( 31414 )] = 66;
			dataMap[ConfigSerializer.FormatMethod( 31417 )] = 67;
			dataMap[ConfigSerializer.FormatMethod( 31420 )] = 68;
			dataMap[ConfigSerializer.FormatMethod( 31423 )] = 69;
			dataMap[ConfigSerializer.FormatMethod( 31426 )] = 70;
			dataMap[ConfigSerializer.FormatMethod( 31429 )] = 71;
			dataMap[ConfigSerializer.FormatMethod( 31432 )] = 72;
			dataMap[ConfigSerializer.FormatMethod( 31435 )] = 73;
			dataMap[ConfigSerializer.FormatMethod( 31438 )] = 74;
			dataMap[ConfigSerializer.FormatMethod( 31441 )] = 75;
			dataMap[ConfigSerializer.FormatMethod( 31444 )] = 76;
			dataMap[ConfigSerializer.FormatMethod( 31447 )] = 77;
			dataMap[ConfigSerializer.FormatMethod( 31450 )] = 78;
			dataMap[ConfigSerializer.FormatMethod( 31453 )] = 79;
			dataMap[ConfigSerializer.FormatMethod( 31456 )] = 80;
			dataMap[ConfigSerializer.FormatMethod( 31459 )] = 81;
			dataMap[ConfigSerializer.FormatMethod( 31462 )] = 82;
			dataMap[ConfigSerializer.FormatMethod( 31465 )] = 83;
			dataMap[ConfigSerializer.FormatMethod( 31468 )] = 84;
			dataMap[ConfigSerializer.FormatMethod( 31471 )] = 85;
			dataMap[ConfigSerializer.FormatMethod( 31474 )] = 86;
			dataMap[ConfigSerializer.FormatMethod( 31477 )] = 87;
			dataMap[ConfigSerializer.FormatMethod( 31480 )] = 88;
			dataMap[ConfigSerializer.FormatMethod( 31483 )] = 89;
			dataMap[ConfigSerializer.FormatMethod( 31486 )] = 90;
			dataMap[ConfigSerializer.FormatMethod( 31489 )] = 91;
			dataMap[ConfigSerializer.FormatMethod( 31508 )] = 92;
			dataMap[ConfigSerializer.FormatMethod( 31515 )] = 93;
			dataMap[ConfigSerializer.FormatMethod( 31536 )] = 94;
			// FormatMethod(31907) appears here and again for 97, 109, 111, 112, 117 and 125. If it
			// returns the same string each time, every later line overwrites the earlier value,
			// and the table ends up holding 125 for that key.
			dataMap[ConfigSerializer.FormatMethod( 31907 )] = 95;
			dataMap[ConfigSerializer.FormatMethod( 37881 )] = 96;
			// This is the second use of 31907. The indexer replaces the 95 stored two lines above
			// with 97 instead of throwing, as Add would for an existing key.
			dataMap[ConfigSerializer.FormatMethod( 31907 )] = 97;
			dataMap[ConfigSerializer.FormatMethod( 31920 )] = 98;
			// From about here on, the arguments no longer follow the rough ascending order of the
			// earlier lines. Only the pairing of each returned string with its literal value
			// matters, so the argument order has no effect on the result.
			dataMap[ConfigSerializer.FormatMethod( 31628 )] = 99;
			dataMap[ConfigSerializer.FormatMethod( 31949 )] = 100;
			dataMap[ConfigSerializer.FormatMethod( 32030 )] = 101;
			dataMap[ConfigSerializer.FormatMethod( 31827 )] = 102;
			dataMap[ConfigSerializer.FormatMethod( 31840 )] = 103;
			dataMap[ConfigSerializer.FormatMethod( 32117 )] = 104;
			dataMap[ConfigSerializer.FormatMethod( 32047 )] = 105;
			dataMap[ConfigSerializer.FormatMethod( 33141 )] = 106;
			dataMap[ConfigSerializer.FormatMethod( 31748 )] = 107;
			dataMap[ConfigSerializer.FormatMethod( 32349 )] = 108;
			dataMap[ConfigSerializer.FormatMethod( 31907 )] = 109;
			dataMap[ConfigSerializer.FormatMethod( 33254 )] = 110;
			dataMap[ConfigSerializer.FormatMethod( 31907 )] = 111;
			dataMap[ConfigSerializer.FormatMethod( 31907 )] = 112;
			dataMap[ConfigSerializer.FormatMethod( 31392 )] = 113;
			dataMap[ConfigSerializer.FormatMethod( 30897 )] = 114;
			dataMap[ConfigSerializer.FormatMethod( 31696 )] = 115;
			dataMap[ConfigSerializer.FormatMethod( 31974 )] = 116;
			dataMap[ConfigSerializer.FormatMethod( 31907 )] = 117;
			dataMap[ConfigSerializer.FormatMethod( 31814 )] = 118;
			dataMap[ConfigSerializer.FormatMethod( 32282 )] = 119;
			dataMap[ConfigSerializer.FormatMethod( 32138 )] = 120;
			dataMap[ConfigSerializer.FormatMethod( 32502 )] = 121;
			dataMap[ConfigSerializer.FormatMethod( 33606 )] = 122;
			dataMap[ConfigSerializer.FormatMethod( 31775 )] = 123;
			dataMap[ConfigSerializer.FormatMethod( 32427 )] = 124;
			// This is the last use of 31907. With a repeatable FormatMethod result, 125 is the
			// value the key keeps, and moving any of its earlier lines below this one would change
			// which value survives.
			dataMap[ConfigSerializer.FormatMethod( 31907 )] = 125;
			dataMap[ConfigSerializer.FormatMethod( 33719 )] = 126;
			dataMap[ConfigSerializer.FormatMethod( 33235 )] = 127;
			dataMap[ConfigSerializer.FormatMethod( 31557 )] = 128;
			dataMap[ConfigSerializer.FormatMethod( 31578 )] = 129;
			dataMap[ConfigSerializer.FormatMethod( 31587 )] = 130;
			dataMap[ConfigSerializer.FormatMethod( 31656 )] = 131;
			dataMap[ConfigSerializer.FormatMethod( 31621 )] = 132;
			dataMap[ConfigSerializer.FormatMethod( 32607 )] = 133;
			dataMap[ConfigSerializer.FormatMethod( 31641 )] = 134;
			dataMap[ConfigSerializer.FormatMethod( 32192 )] = 135;
			dataMap[ConfigSerializer.FormatMethod( 32783 )] = 136;
			dataMap[ConfigSerializer.FormatMethod( 32300 )] = 137;
			dataMap[ConfigSerializer.FormatMethod( 31721 )] = 138;
			dataMap[ConfigSerializer.FormatMethod( 32476 )] = 139;
			// Argument 30995 was already used for value 13. With the same returned string, this
			// line replaces 13 with 140, so lookups of that key give 140.
			dataMap[ConfigSerializer.FormatMethod( 30995 )] = 140;
			dataMap[ConfigSerializer.FormatMethod( 32700 )] = 141;
			dataMap[ConfigSerializer.FormatMethod( 32149 )] = 142;
			dataMap[ConfigSerializer.FormatMethod( 32626 )] = 143;
			dataMap[ConfigSerializer.FormatMethod( 32543 )] = 144;
			dataMap[ConfigSerializer.FormatMethod( 32677 )] = 145;
			dataMap[ConfigSerializer.FormatMethod( 32756 )] = 146;
			dataMap[ConfigSerializer.FormatMethod( 32106 )] = 147;
			dataMap[ConfigSerializer.FormatMethod( 32497 )] = 148;
			dataMap[ConfigSerializer.FormatMethod( 31888 )] = 149;
			dataMap[ConfigSerializer.FormatMethod( 31859 )] = 150;
			dataMap[ConfigSerializer.FormatMethod( 32218 )] = 151;
			dataMap[ConfigSerializer.FormatMethod( 32453 )] = 152;
			dataMap[ConfigSerializer.FormatMethod( 32354 )] = 153;
			dataMap[ConfigSerializer.FormatMethod( 32001 )] = 154;
			dataMap[ConfigSerializer.FormatMethod( 32573 )] = 155;
			dataMap[ConfigSerializer.FormatMethod( 32528 )] = 156;
			dataMap[ConfigSerializer.FormatMethod( 32650 )] = 157;
			dataMap[ConfigSerializer.FormatMethod( 32070 )] = 158;
			dataMap[ConfigSerializer.FormatMethod( 32857 )] = 159;
			dataMap[ConfigSerializer.FormatMethod( 32802 )] = 160;
			dataMap[ConfigSerializer.FormatMethod( 32815 )] = 161;
			dataMap[ConfigSerializer.FormatMethod( 32881 )] = 162;
			dataMap[ConfigSerializer.FormatMethod( 32838 )] = 163;
			dataMap[ConfigSerializer.FormatMethod( 32870 )] = 164;
			dataMap[ConfigSerializer.FormatMethod( 32295 )] = 165;
			dataMap[ConfigSerializer.FormatMethod( 32894 )] = 166;
			dataMap[ConfigSerializer.FormatMethod( 32966 )] = 167;
			dataMap[ConfigSerializer.FormatMethod( 32911 )] = 168;
			dataMap[ConfigSerializer.FormatMethod( 32924 )] = 169;
			dataMap[ConfigSerializer.FormatMethod( 32947 )] = 170;
			dataMap[ConfigSerializer.FormatMethod( 33034 )] = 171;
			dataMap[ConfigSerializer.FormatMethod( 32979 )] = 172;
			dataMap[ConfigSerializer.FormatMethod( 32992 )] = 173;
			dataMap[ConfigSerializer.FormatMethod( 33015 )] = 174;
			dataMap[ConfigSerializer.FormatMethod( 32521 )] = 175;
			dataMap[ConfigSerializer.FormatMethod( 33047 )] = 176;
			dataMap[ConfigSerializer.FormatMethod( 33115 )] = 177;
			dataMap[ConfigSerializer.FormatMethod( 33060 )] = 178;
			dataMap[ConfigSerializer.FormatMethod( 33073 )] = 179;
			dataMap[ConfigSerializer.FormatMethod( 33128 )] = 180;
			dataMap[ConfigSerializer.FormatMethod( 33096 )] = 181;
			dataMap[ConfigSerializer.FormatMethod( 32739 )] = 182;
			dataMap[ConfigSerializer.FormatMethod( 32336 )] = 183;
			dataMap[ConfigSerializer.FormatMethod( 33209 )] = 184;
			dataMap[ConfigSerializer.FormatMethod( 33154 )] = 185;
			dataMap[ConfigSerializer.FormatMethod( 33167 )] = 186;
			dataMap[ConfigSerializer.FormatMethod( 33190 )] = 187;
			dataMap[ConfigSerializer.FormatMethod( 33222 )] = 188;
			dataMap[ConfigSerializer.FormatMethod( 32562 )] = 189;
			dataMap[ConfigSerializer.FormatMethod( 32432 )] = 190;
			dataMap[ConfigSerializer.FormatMethod( 33322 )] = 191;
			dataMap[ConfigSerializer.FormatMethod( 33267 )] = 192;
			dataMap[ConfigSerializer.FormatMethod( 33280 )] = 193;
			dataMap[ConfigSerializer.FormatMethod( 33346 )] = 194;
			dataMap[ConfigSerializer.FormatMethod( 33303 )] = 195;
			dataMap[ConfigSerializer.FormatMethod( 33335 )] = 196;
			dataMap[ConfigSerializer.FormatMethod( 32379 )] = 197;
			dataMap[ConfigSerializer.FormatMethod( 33359 )] = 198;
			dataMap[ConfigSerializer.FormatMethod( 33431 )] = 199;
			dataMap[ConfigSerializer.FormatMethod( 33376 )] = 200;
			dataMap[ConfigSerializer.FormatMethod( 33389 )] = 201;
			dataMap[ConfigSerializer.FormatMethod( 33412 )] = 202;
			dataMap[ConfigSerializer.FormatMethod( 33499 )] = 203;
			dataMap[ConfigSerializer.FormatMethod( 33444 )] = 204;
			dataMap[ConfigSerializer.FormatMethod( 33457 )] = 205;
			dataMap[ConfigSerializer.FormatMethod( 33480 )] = 206;
			dataMap[ConfigSerializer.FormatMethod( 32732 )] = 207;
			dataMap[ConfigSerializer.FormatMethod( 33512 )] = 208;
			dataMap[ConfigSerializer.FormatMethod( 33580 )] = 209;
			dataMap[ConfigSerializer.FormatMethod( 33525 )] = 210;
			dataMap[ConfigSerializer.FormatMethod( 33538 )] = 211;
			dataMap[ConfigSerializer.FormatMethod( 33593 )] = 212;
			dataMap[ConfigSerializer.FormatMethod( 33561 )] = 213;
			dataMap[ConfigSerializer.FormatMethod( 32594 )] = 214;
			dataMap[ConfigSerializer.FormatMethod( 32414 )] = 215;
			dataMap[ConfigSerializer.FormatMethod( 33674 )] = 216;
			dataMap[ConfigSerializer.FormatMethod( 33619 )] = 217;
			dataMap[ConfigSerializer.FormatMethod( 33632 )] = 218;
			dataMap[ConfigSerializer.FormatMethod( 33655 )] = 219;
			dataMap[ConfigSerializer.FormatMethod( 33687 )] = 220;
			dataMap[ConfigSerializer.FormatMethod( 32639 )] = 221;
			// This is the last entry, value 222. The dictionary then holds one entry per distinct
			// returned string. That is fewer than 223 whenever strings repeat, as they do for
			// 31907, so code should not assume Count equals the largest value plus one.
			dataMap[ConfigSerializer.FormatMethod( 33700 )] = 222;
		}
	}
}
