/*
 * Builds a static string-to-integer table. CopyServer creates a new Dictionary, stores it in the
 * shared lineHandle field, and then fills it with keys from WindowQueue.ExitOptions, called on a
 * fixed series of integer arguments. Each key gets the next value, counting from 0 up to 222. The
 * arguments are not in ascending order, so a stored value gives the line's place in the sequence,
 * not the argument it came from. The field is static and stays null until CopyServer runs, so any
 * code that reads lineHandle depends on CopyServer being called first. Keys use the default string
 * comparer, which is ordinal and case-sensitive.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class PageTree: AddinLoader
	{
		/// <summary>
		/// Shared by every PageTree instance. It holds null until CopyServer assigns it. A later
		/// call to CopyServer replaces it with a newly built dictionary instead of adding to the
		/// old one, so entries from an earlier run are discarded, not merged.
		/// </summary>
		private static Dictionary<string, int> lineHandle;
		/// <summary>
		/// Takes no input and returns nothing; its only effect is to rebuild lineHandle. Each step
		/// passes a literal to WindowQueue.ExitOptions and stores the returned string with an index
		/// one higher than the step before. That makes 223 assignments in total, from 0 to 222. The
		/// final number of entries can be lower if any two calls return equal strings, because
		/// those share a single slot.
		/// </summary>
		private static void CopyServer()
		{
			// The new dictionary is stored in the field before any entry is added. If an
			// ExitOptions call throws, or returns null, lineHandle is left pointing at a partly
			// filled table that holds only the entries written up to that point. The Dictionary
			// indexer rejects a null key with ArgumentNullException.
			lineHandle = new Dictionary<string, int>();
			// Uses the indexer setter rather than Add, so a later write with an equal key
			// overwrites the earlier value instead of throwing. For any string, the last
			// assignment in this method decides what a lookup returns.
			lineHandle[ WindowQueue.ExitOptions( 30922 ) ] = 0;
			lineHandle[ WindowQueue.ExitOptions( 30933 ) ] = 1;
			lineHandle[ WindowQueue.ExitOptions( 30946 ) ] = 2;
			lineHandle[ WindowQueue.ExitOptions( 30963 ) ] = 3;
			lineHandle[ WindowQueue.ExitOptions( 30984 ) ] = 4;
			lineHandle[ WindowQueue.ExitOptions( 30997 ) ] = 5;
			lineHandle[ WindowQueue.ExitOptions( 31012 ) ] = 6;
			// The argument 31807 breaks the rising run of arguments used for values 0 to 17. The
			// stored value still follows position, so this key gets 7, between 6 and 8, whatever
			// number went in.
			lineHandle[ WindowQueue.ExitOptions( 31807 ) ] = 7;
			lineHandle[ WindowQueue.ExitOptions( 31052 ) ] = 8;
			lineHandle[ WindowQueue.ExitOptions( 31071 ) ] = 9;
			lineHandle[ WindowQueue.ExitOptions( 31092 ) ] = 10;
			lineHandle[ WindowQueue.ExitOptions( 31109 ) ] = 11;
			lineHandle[ WindowQueue.ExitOptions( 31118 ) ] = 12;
			lineHandle[ WindowQueue.ExitOptions( 31129 ) ] = 13;
			lineHandle[ WindowQueue.ExitOptions( 31142 ) ] = 14;
			lineHandle[ WindowQueue.ExitOptions( 31155 ) ] = 15;
			lineHandle[ WindowQueue.ExitOptions( 31166 ) ] = 16;
			lineHandle[ WindowQueue.ExitOptions( 31175 ) ] = 17;
			lineHandle[ WindowQueue.ExitOptions( 31182 ) ] = 18;
			lineHandle[ WindowQueue.ExitOptions( 31189 ) ] = 19;
			lineHandle[ WindowQueue.ExitOptions( 31200 ) ] = 20;
			lineHandle[ WindowQueue.ExitOptions( 31209 ) ] = 21;
			lineHandle[ WindowQueue.ExitOptions( 31218 ) ] = 22;
			lineHandle[ WindowQueue.ExitOptions( 31225 ) ] = 23;
			lineHandle[ WindowQueue.ExitOptions( 31236 ) ] = 24;
			lineHandle[ WindowQueue.ExitOptions( 31247 ) ] = 25;
			lineHandle[ WindowQueue.ExitOptions( 31256 ) ] = 26;
			lineHandle[ WindowQueue.ExitOptions( 31267 ) ] = 27;
			lineHandle[ WindowQueue.ExitOptions( 31286 ) ] = 28;
			lineHandle[ WindowQueue.ExitOptions( 31295 ) ] = 29;
			lineHandle[ WindowQueue.ExitOptions( 31306 ) ] = 30;
			lineHandle[ WindowQueue.ExitOptions( 31321 ) ] = 31;
			lineHandle[ WindowQueue.ExitOptions( 31338 ) ] = 32;
			lineHandle[ WindowQueue.ExitOptions( 31343 ) ] = 33;
			lineHandle[ WindowQueue.ExitOptions( 31346 ) ] = 34;
			lineHandle[ WindowQueue.ExitOptions( 31349 ) ] = 35;
			lineHandle[ WindowQueue.ExitOptions( 31352 ) ] = 36;
			lineHandle[ WindowQueue.ExitOptions( 31355 ) ] = 37;
			lineHandle[ WindowQueue.ExitOptions( 31358 ) ] = 38;
			lineHandle[ WindowQueue.ExitOptions( 31361 ) ] = 39;
			// This argument is far below the 31000-range series around it, yet its value still
			// follows the running count: this key gets 40, between 39 and 41. The call with
			// argument 163 further down likewise gets 54.
			lineHandle[ WindowQueue.ExitOptions( 166 ) ] = 40;
			lineHandle[ WindowQueue.ExitOptions( 31364 ) ] = 41;
			lineHandle[ WindowQueue.ExitOptions( 31367 ) ] = 42;
			lineHandle[ WindowQueue.ExitOptions( 31370 ) ] = 43;
			lineHandle[ WindowQueue.ExitOptions( 31373 ) ] = 44;
			lineHandle[ WindowQueue.ExitOptions( 31376 ) ] = 45;
			lineHandle[ WindowQueue.ExitOptions( 31379 ) ] = 46;
			lineHandle[ WindowQueue.ExitOptions( 31382 ) ] = 47;
			lineHandle[ WindowQueue.ExitOptions( 31385 ) ] = 48;
			lineHandle[ WindowQueue.ExitOptions( 31388 ) ] = 49;
			lineHandle[ WindowQueue.ExitOptions( 31391 ) ] = 50;
			lineHandle[ WindowQueue.ExitOptions( 31394 ) ] = 51;
			lineHandle[ WindowQueue.ExitOptions( 31397 ) ] = 52;
			lineHandle[ WindowQueue.ExitOptions( 31400 ) ] = 53;
			lineHandle[ WindowQueue.ExitOptions( 163 ) ] = 54;
			lineHandle[ WindowQueue.ExitOptions( 31403 ) ] = 55;
			lineHandle[ WindowQueue.ExitOptions( 31406 ) ] = 56;
			lineHandle[ WindowQueue.ExitOptions( 31409 ) ] = 57;
			lineHandle[ WindowQueue.ExitOptions( 31412 ) ] = 58;
			lineHandle[ WindowQueue.ExitOptions( 31415 ) ] = 59;
			lineHandle[ WindowQueue.ExitOptions( 31438 ) ] = 60;
			lineHandle[ WindowQueue.ExitOptions( 31457 ) ] = 61;
			lineHandle[ WindowQueue.ExitOptions( 31482 ) ] = 62;
			lineHandle[ WindowQueue.ExitOptions( 31505 ) ] = 63;
			lineHandle[ WindowQueue.ExitOptions( 32229 ) ] = 64;
			lineHandle[ WindowQueue.ExitOptions( 31545 ) ] = 65;
			lineHandle[ WindowQueue.ExitOptions( 31548 ) ] = 66;
			lineHandle[ WindowQueue.ExitOptions( 31551 ) ] = 67;
			lineHandle[ WindowQueue.ExitOptions( 31554 ) ] = 68;
			lineHandle[ WindowQueue.ExitOptions( 31557 ) ] = 69;
			lineHandle[ WindowQueue.ExitOptions( 31560 ) ] = 70;
			lineHandle[ WindowQueue.ExitOptions( 31563 ) ] = 71;
			lineHandle[ WindowQueue.ExitOptions( 31566 ) ] = 72;
			lineHandle[ WindowQueue.ExitOptions( 31569 ) ] = 73;
			lineHandle[ WindowQueue.ExitOptions( 31572 ) ] = 74;
			lineHandle[ WindowQueue.ExitOptions( 31575 ) ] = 75;
			lineHandle[ WindowQueue.ExitOptions( 31578 ) ] = 76;
			lineHandle[ WindowQueue.ExitOptions( 31581 ) ] = 77;
			lineHandle[ WindowQueue.ExitOptions( 31584 ) ] = 78;
			lineHandle[ WindowQueue.ExitOptions( 31587 ) ] = 79;
			lineHandle[ WindowQueue.ExitOptions( 31590 ) ] = 80;
			lineHandle[ WindowQueue.ExitOptions( 31593 ) ] = 81;
			lineHandle[ WindowQueue.ExitOptions( 31596 ) ] = 82;
			lineHandle[ WindowQueue.ExitOptions( 31599 ) ] = 83;
			lineHandle[ WindowQueue.ExitOptions( 31602 ) ] = 84;
			lineHandle[ WindowQueue.ExitOptions( 31605 ) ] = 85;
			lineHandle[ WindowQueue.ExitOptions( 31608 ) ] = 86;
			lineHandle[ WindowQueue.ExitOptions( 31611 ) ] = 87;
			lineHandle[ WindowQueue.ExitOptions( 31614 ) ] = 88;
			lineHandle[ WindowQueue.ExitOptions( 31617 ) ] = 89;
			lineHandle[ WindowQueue.ExitOptions( 31620 ) ] = 90;
			lineHandle[ WindowQueue.ExitOptions( 31623 ) ] = 91;
			lineHandle[ WindowQueue.ExitOptions( 31642 ) ] = 92;
			lineHandle[ WindowQueue.ExitOptions( 31649 ) ] = 93;
			lineHandle[ WindowQueue.ExitOptions( 31670 ) ] = 94;
			// The argument 32041 is passed again for values 97, 109, 111, 112, 117 and 125. If
			// ExitOptions returns equal strings for equal arguments, each of those writes replaces
			// the one before, and the key ends up mapped to 125. In that case no lookup returns
			// 95, 97, 109, 111, 112 or 117 for it.
			lineHandle[ WindowQueue.ExitOptions( 32041 ) ] = 95;
			lineHandle[ WindowQueue.ExitOptions( 38015 ) ] = 96;
			lineHandle[ WindowQueue.ExitOptions( 32041 ) ] = 97;
			lineHandle[ WindowQueue.ExitOptions( 32054 ) ] = 98;
			lineHandle[ WindowQueue.ExitOptions( 31762 ) ] = 99;
			lineHandle[ WindowQueue.ExitOptions( 32083 ) ] = 100;
			lineHandle[ WindowQueue.ExitOptions( 32164 ) ] = 101;
			lineHandle[ WindowQueue.ExitOptions( 31961 ) ] = 102;
			lineHandle[ WindowQueue.ExitOptions( 31974 ) ] = 103;
			lineHandle[ WindowQueue.ExitOptions( 32251 ) ] = 104;
			lineHandle[ WindowQueue.ExitOptions( 32181 ) ] = 105;
			lineHandle[ WindowQueue.ExitOptions( 33275 ) ] = 106;
			lineHandle[ WindowQueue.ExitOptions( 31882 ) ] = 107;
			lineHandle[ WindowQueue.ExitOptions( 32483 ) ] = 108;
			lineHandle[ WindowQueue.ExitOptions( 32041 ) ] = 109;
			lineHandle[ WindowQueue.ExitOptions( 33388 ) ] = 110;
			lineHandle[ WindowQueue.ExitOptions( 32041 ) ] = 111;
			lineHandle[ WindowQueue.ExitOptions( 32041 ) ] = 112;
			lineHandle[ WindowQueue.ExitOptions( 31526 ) ] = 113;
			lineHandle[ WindowQueue.ExitOptions( 31031 ) ] = 114;
			lineHandle[ WindowQueue.ExitOptions( 31830 ) ] = 115;
			lineHandle[ WindowQueue.ExitOptions( 32108 ) ] = 116;
			lineHandle[ WindowQueue.ExitOptions( 32041 ) ] = 117;
			lineHandle[ WindowQueue.ExitOptions( 31948 ) ] = 118;
			lineHandle[ WindowQueue.ExitOptions( 32416 ) ] = 119;
			lineHandle[ WindowQueue.ExitOptions( 32272 ) ] = 120;
			lineHandle[ WindowQueue.ExitOptions( 32636 ) ] = 121;
			lineHandle[ WindowQueue.ExitOptions( 33740 ) ] = 122;
			lineHandle[ WindowQueue.ExitOptions( 31909 ) ] = 123;
			lineHandle[ WindowQueue.ExitOptions( 32561 ) ] = 124;
			lineHandle[ WindowQueue.ExitOptions( 32041 ) ] = 125;
			lineHandle[ WindowQueue.ExitOptions( 33853 ) ] = 126;
			lineHandle[ WindowQueue.ExitOptions( 33369 ) ] = 127;
			lineHandle[ WindowQueue.ExitOptions( 31691 ) ] = 128;
			lineHandle[ WindowQueue.ExitOptions( 31712 ) ] = 129;
			lineHandle[ WindowQueue.ExitOptions( 31721 ) ] = 130;
			lineHandle[ WindowQueue.ExitOptions( 31790 ) ] = 131;
			lineHandle[ WindowQueue.ExitOptions( 31755 ) ] = 132;
			lineHandle[ WindowQueue.ExitOptions( 32741 ) ] = 133;
			lineHandle[ WindowQueue.ExitOptions( 31775 ) ] = 134;
			lineHandle[ WindowQueue.ExitOptions( 32326 ) ] = 135;
			lineHandle[ WindowQueue.ExitOptions( 32917 ) ] = 136;
			lineHandle[ WindowQueue.ExitOptions( 32434 ) ] = 137;
			lineHandle[ WindowQueue.ExitOptions( 31855 ) ] = 138;
			lineHandle[ WindowQueue.ExitOptions( 32610 ) ] = 139;
			// The argument 31129 was already used for value 13. If both calls return equal
			// strings, this write changes that key's value from 13 to 140.
			lineHandle[ WindowQueue.ExitOptions( 31129 ) ] = 140;
			lineHandle[ WindowQueue.ExitOptions( 32834 ) ] = 141;
			lineHandle[ WindowQueue.ExitOptions( 32283 ) ] = 142;
			lineHandle[ WindowQueue.ExitOptions( 32760 ) ] = 143;
			lineHandle[ WindowQueue.ExitOptions( 32677 ) ] = 144;
			lineHandle[ WindowQueue.ExitOptions( 32811 ) ] = 145;
			lineHandle[ WindowQueue.ExitOptions( 32890 ) ] = 146;
			lineHandle[ WindowQueue.ExitOptions( 32240 ) ] = 147;
			lineHandle[ WindowQueue.ExitOptions( 32631 ) ] = 148;
			lineHandle[ WindowQueue.ExitOptions( 32022 ) ] = 149;
			lineHandle[ WindowQueue.ExitOptions( 31993 ) ] = 150;
			lineHandle[ WindowQueue.ExitOptions( 32352 ) ] = 151;
			lineHandle[ WindowQueue.ExitOptions( 32587 ) ] = 152;
			lineHandle[ WindowQueue.ExitOptions( 32488 ) ] = 153;
			lineHandle[ WindowQueue.ExitOptions( 32135 ) ] = 154;
			lineHandle[ WindowQueue.ExitOptions( 32707 ) ] = 155;
			lineHandle[ WindowQueue.ExitOptions( 32662 ) ] = 156;
			lineHandle[ WindowQueue.ExitOptions( 32784 ) ] = 157;
			lineHandle[ WindowQueue.ExitOptions( 32204 ) ] = 158;
			lineHandle[ WindowQueue.ExitOptions( 32991 ) ] = 159;
			lineHandle[ WindowQueue.ExitOptions( 32936 ) ] = 160;
			lineHandle[ WindowQueue.ExitOptions( 32949 ) ] = 161;
			lineHandle[ WindowQueue.ExitOptions( 33015 ) ] = 162;
			lineHandle[ WindowQueue.ExitOptions( 32972 ) ] = 163;
			lineHandle[ WindowQueue.ExitOptions( 33004 ) ] = 164;
			lineHandle[ WindowQueue.ExitOptions( 32429 ) ] = 165;
			lineHandle[ WindowQueue.ExitOptions( 33028 ) ] = 166;
			lineHandle[ WindowQueue.ExitOptions( 33100 ) ] = 167;
			lineHandle[ WindowQueue.ExitOptions( 33045 ) ] = 168;
			lineHandle[ WindowQueue.ExitOptions( 33058 ) ] = 169;
			lineHandle[ WindowQueue.ExitOptions( 33081 ) ] = 170;
			lineHandle[ WindowQueue.ExitOptions( 33168 ) ] = 171;
			lineHandle[ WindowQueue.ExitOptions( 33113 ) ] = 172;
			lineHandle[ WindowQueue.ExitOptions( 33126 ) ] = 173;
			lineHandle[ WindowQueue.ExitOptions( 33149 ) ] = 174;
			lineHandle[ WindowQueue.ExitOptions( 32655 ) ] = 175;
			lineHandle[ WindowQueue.ExitOptions( 33181 ) ] = 176;
			lineHandle[ WindowQueue.ExitOptions( 33249 ) ] = 177;
			lineHandle[ WindowQueue.ExitOptions( 33194 ) ] = 178;
			lineHandle[ WindowQueue.ExitOptions( 33207 ) ] = 179;
			lineHandle[ WindowQueue.ExitOptions( 33262 ) ] = 180;
			lineHandle[ WindowQueue.ExitOptions( 33230 ) ] = 181;
			lineHandle[ WindowQueue.ExitOptions( 32873 ) ] = 182;
			lineHandle[ WindowQueue.ExitOptions( 32470 ) ] = 183;
			lineHandle[ WindowQueue.ExitOptions( 33343 ) ] = 184;
			lineHandle[ WindowQueue.ExitOptions( 33288 ) ] = 185;
			lineHandle[ WindowQueue.ExitOptions( 33301 ) ] = 186;
			lineHandle[ WindowQueue.ExitOptions( 33324 ) ] = 187;
			lineHandle[ WindowQueue.ExitOptions( 33356 ) ] = 188;
			lineHandle[ WindowQueue.ExitOptions( 32696 ) ] = 189;
			lineHandle[ WindowQueue.ExitOptions( 32566 ) ] = 190;
			lineHandle[ WindowQueue.ExitOptions( 33456 ) ] = 191;
			lineHandle[ WindowQueue.ExitOptions( 33401 ) ] = 192;
			lineHandle[ WindowQueue.ExitOptions( 33414 ) ] = 193;
			lineHandle[ WindowQueue.ExitOptions( 33480 ) ] = 194;
			lineHandle[ WindowQueue.ExitOptions( 33437 ) ] = 195;
			lineHandle[ WindowQueue.ExitOptions( 33469 ) ] = 196;
			lineHandle[ WindowQueue.ExitOptions( 32513 ) ] = 197;
			lineHandle[ WindowQueue.ExitOptions( 33493 ) ] = 198;
			lineHandle[ WindowQueue.ExitOptions( 33565 ) ] = 199;
			lineHandle[ WindowQueue.ExitOptions( 33510 ) ] = 200;
			lineHandle[ WindowQueue.ExitOptions( 33523 ) ] = 201;
			lineHandle[ WindowQueue.ExitOptions( 33546 ) ] = 202;
			lineHandle[ WindowQueue.ExitOptions( 33633 ) ] = 203;
			lineHandle[ WindowQueue.ExitOptions( 33578 ) ] = 204;
			lineHandle[ WindowQueue.ExitOptions( 33591 ) ] = 205;
			lineHandle[ WindowQueue.ExitOptions( 33614 ) ] = 206;
			lineHandle[ WindowQueue.ExitOptions( 32866 ) ] = 207;
			lineHandle[ WindowQueue.ExitOptions( 33646 ) ] = 208;
			lineHandle[ WindowQueue.ExitOptions( 33714 ) ] = 209;
			lineHandle[ WindowQueue.ExitOptions( 33659 ) ] = 210;
			lineHandle[ WindowQueue.ExitOptions( 33672 ) ] = 211;
			lineHandle[ WindowQueue.ExitOptions( 33727 ) ] = 212;
			lineHandle[ WindowQueue.ExitOptions( 33695 ) ] = 213;
			lineHandle[ WindowQueue.ExitOptions( 32728 ) ] = 214;
			lineHandle[ WindowQueue.ExitOptions( 32548 ) ] = 215;
			lineHandle[ WindowQueue.ExitOptions( 33808 ) ] = 216;
			lineHandle[ WindowQueue.ExitOptions( 33753 ) ] = 217;
			lineHandle[ WindowQueue.ExitOptions( 33766 ) ] = 218;
			lineHandle[ WindowQueue.ExitOptions( 33789 ) ] = 219;
			lineHandle[ WindowQueue.ExitOptions( 33821 ) ] = 220;
			lineHandle[ WindowQueue.ExitOptions( 32773 ) ] = 221;
			// The last write in the series. Afterwards the dictionary holds every distinct key
			// produced above, each mapped to the index of its latest assignment. The largest value
			// any lookup can return is 222.
			lineHandle[ WindowQueue.ExitOptions( 33834 ) ] = 222;
		}
	}
}
