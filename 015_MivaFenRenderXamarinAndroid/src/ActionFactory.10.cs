/*
 * Builds the string-to-integer lookup that ActionFactory keeps in the static field colorID. Each
 * key is the string that StreamSettings.UpdateDisk returns for a numeric argument, and each value
 * is a small integer from 0 to 222 that follows the order of the assignments. The method does no
 * lookups itself; other code reads colorID afterwards, so DetachBitmap has to run before any of
 * these keys are looked up. Every call replaces the whole table, so readers see only what the
 * latest call stored.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System ;
	using System.Collections.Generic ;

	internal partial class ActionFactory : LineDesigner
	{
		/// <summary>
		/// Fills colorID from scratch with 223 indexer assignments in a fixed sequence and returns
		/// nothing. Because the field is static and is replaced rather than updated, running this
		/// again discards every entry put there by other code since the last run. Any code that
		/// kept a reference to the previous dictionary still holds the old instance, not the new
		/// one.
		/// </summary>
		private static void DetachBitmap()
		{
			// A fresh Dictionary with the default string comparer, which compares keys by ordinal,
			// case-sensitive equality. Keys that differ only in case become separate entries. If
			// UpdateDisk ever returned null, the first indexer assignment with that key would
			// throw ArgumentNullException and leave colorID partly filled.
			colorID = new Dictionary<String, Int32> ( ) ;

			// Each line follows the same pattern: fetch a key string through UpdateDisk, then
			// store the next integer in sequence. The indexer setter is used rather than Add, so a
			// key seen before replaces its old value instead of throwing ArgumentException. For
			// example, 30922 gives the key for 0 and 30933 the key for 1.
			colorID [ StreamSettings.UpdateDisk ( 30922 ) ] = 0 ;
			colorID [ StreamSettings.UpdateDisk ( 30933 ) ] = 1 ;
			colorID [ StreamSettings.UpdateDisk ( 30946 ) ] = 2 ;
			colorID [ StreamSettings.UpdateDisk ( 30963 ) ] = 3 ;
			colorID [ StreamSettings.UpdateDisk ( 30984 ) ] = 4 ;
			colorID [ StreamSettings.UpdateDisk ( 30997 ) ] = 5 ;
			colorID [ StreamSettings.UpdateDisk ( 31012 ) ] = 6 ;
			// The arguments do not rise in step with the values. Here 31807 sits between 31012 and
			// 31052. Only the position of the line sets the stored integer; the size of the
			// argument plays no part.
			colorID [ StreamSettings.UpdateDisk ( 31807 ) ] = 7 ;
			colorID [ StreamSettings.UpdateDisk ( 31052 ) ] = 8 ;
			colorID [ StreamSettings.UpdateDisk ( 31071 ) ] = 9 ;
			colorID [ StreamSettings.UpdateDisk ( 31092 ) ] = 10 ;
			colorID [ StreamSettings.UpdateDisk ( 31109 ) ] = 11 ;
			colorID [ StreamSettings.UpdateDisk ( 31118 ) ] = 12 ;
			// The argument 31129 is passed again further down with the value 140. If UpdateDisk
			// returns the same string for the same argument, that later assignment replaces this
			// 13, so a lookup of this key yields 140.
			colorID [ StreamSettings.UpdateDisk ( 31129 ) ] = 13 ;
			colorID [ StreamSettings.UpdateDisk ( 31142 ) ] = 14 ;
			colorID [ StreamSettings.UpdateDisk ( 31155 ) ] = 15 ;
			colorID [ StreamSettings.UpdateDisk ( 31166 ) ] = 16 ;
			colorID [ StreamSettings.UpdateDisk ( 31175 ) ] = 17 ;
			colorID [ StreamSettings.UpdateDisk ( 31182 ) ] = 18 ;
			colorID [ StreamSettings.UpdateDisk ( 31189 ) ] = 19 ;
			colorID [ StreamSettings.UpdateDisk ( 31200 ) ] = 20 ;
			colorID [ StreamSettings.UpdateDisk ( 31209 ) ] = 21 ;
			colorID [ StreamSettings.UpdateDisk ( 31218 ) ] = 22 ;
			colorID [ StreamSettings.UpdateDisk ( 31225 ) ] = 23 ;
			colorID [ StreamSettings.UpdateDisk ( 31236 ) ] = 24 ;
			colorID [ StreamSettings.UpdateDisk ( 31247 ) ] = 25 ;
			colorID [ StreamSettings.UpdateDisk ( 31256 ) ] = 26 ;
			colorID [ StreamSettings.UpdateDisk ( 31267 ) ] = 27 ;
			colorID [ StreamSettings.UpdateDisk ( 31286 ) ] = 28 ;
			colorID [ StreamSettings.UpdateDisk ( 31295 ) ] = 29 ;
			colorID [ StreamSettings.UpdateDisk ( 31306 ) ] = 30 ;
			colorID [ StreamSettings.UpdateDisk ( 31321 ) ] = 31 ;
			colorID [ StreamSettings.UpdateDisk ( 31338 ) ] = 32 ;
			colorID [ StreamSettings.UpdateDisk ( 31343 ) ] = 33 ;
			colorID [ StreamSettings.UpdateDisk ( 31346 ) ] = 34 ;
			colorID [ StreamSettings.UpdateDisk ( 31349 ) ] = 35 ;
			colorID [ StreamSettings.UpdateDisk ( 31352 ) ] = 36 ;
			colorID [ StreamSettings.UpdateDisk ( 31355 ) ] = 37 ;
			colorID [ StreamSettings.UpdateDisk ( 31358 ) ] = 38 ;
			colorID [ StreamSettings.UpdateDisk ( 31361 ) ] = 39 ;
			// A much smaller argument sits in the middle of the run. The entry still gets the next
			// integer in sequence, 40, because the value depends only on where the line falls.
			colorID [ StreamSettings.UpdateDisk ( 166 ) ] = 40 ;
			colorID [ StreamSettings.UpdateDisk ( 31364 ) ] = 41 ;
			colorID [ StreamSettings.UpdateDisk ( 31367 ) ] = 42 ;
			colorID [ StreamSettings.UpdateDisk ( 31370 ) ] = 43 ;
			colorID [ StreamSettings.UpdateDisk ( 31373 ) ] = 44 ;
			colorID [ StreamSettings.UpdateDisk ( 31376 ) ] = 45 ;
			colorID [ StreamSettings.UpdateDisk ( 31379 ) ] = 46 ;
			colorID [ StreamSettings.UpdateDisk ( 31382 ) ] = 47 ;
			colorID [ StreamSettings.UpdateDisk ( 31385 ) ] = 48 ;
			colorID [ StreamSettings.UpdateDisk ( 31388 ) ] = 49 ;
			colorID [ StreamSettings.UpdateDisk ( 31391 ) ] = 50 ;
			colorID [ StreamSettings.UpdateDisk ( 31394 ) ] = 51 ;
			colorID [ StreamSettings.UpdateDisk ( 31397 ) ] = 52 ;
			colorID [ StreamSettings.UpdateDisk ( 31400 ) ] = 53 ;
			colorID [ StreamSettings.UpdateDisk ( 163 ) ] = 54 ;
			colorID [ StreamSettings.UpdateDisk ( 31403 ) ] = 55 ;
			colorID [ StreamSettings.UpdateDisk ( 31406 ) ] = 56 ;
			colorID [ StreamSettings.UpdateDisk ( 31409 ) ] = 57 ;
			colorID [ StreamSettings.UpdateDisk ( 31412 ) ] = 58 ;
			colorID [ StreamSettings.UpdateDisk ( 31415 ) ] = 59 ;
			colorID [ StreamSettings.UpdateDisk ( 31438 ) ] = 60 ;
			colorID [ StreamSettings.UpdateDisk ( 31457 ) ] = 61 ;
			colorID [ StreamSettings.UpdateDisk ( 31482 ) ] = 62 ;
			colorID [ StreamSettings.UpdateDisk ( 31505 ) ] = 63 ;
			colorID [ StreamSettings.UpdateDisk ( 32229 ) ] = 64 ;
			colorID [ StreamSettings.UpdateDisk ( 31545 ) ] = 65 ;
			colorID [ StreamSettings.UpdateDisk ( 31548 ) ] = 66 ;
			colorID [ StreamSettings.UpdateDisk ( 31551 ) ] = 67 ;
			colorID [ StreamSettings.UpdateDisk ( 31554 ) ] = 68 ;
			colorID [ StreamSettings.UpdateDisk ( 31557 ) ] = 69 ;
			colorID [ StreamSettings.UpdateDisk ( 31560 ) ] = 70 ;
			colorID [ StreamSettings.UpdateDisk ( 31563 ) ] = 71 ;
			colorID [ StreamSettings.UpdateDisk ( 31566 ) ] = 72 ;
			colorID [ StreamSettings.UpdateDisk ( 31569 ) ] = 73 ;
			colorID [ StreamSettings.UpdateDisk ( 31572 ) ] = 74 ;
			colorID [ StreamSettings.UpdateDisk ( 31575 ) ] = 75 ;
			colorID [ StreamSettings.UpdateDisk ( 31578 ) ] = 76 ;
			colorID [ StreamSettings.UpdateDisk ( 31581 ) ] = 77 ;
			colorID [ StreamSettings.UpdateDisk ( 31584 ) ] = 78 ;
			colorID [ StreamSettings.UpdateDisk ( 31587 ) ] = 79 ;
			colorID [ StreamSettings.UpdateDisk ( 31590 ) ] = 80 ;
			colorID [ StreamSettings.UpdateDisk ( 31593 ) ] = 81 ;
			colorID [ StreamSettings.UpdateDisk ( 31596 ) ] = 82 ;
			colorID [ StreamSettings.UpdateDisk ( 31599 ) ] = 83 ;
			colorID [ StreamSettings.UpdateDisk ( 31602 ) ] = 84 ;
			colorID [ StreamSettings.UpdateDisk ( 31605 ) ] = 85 ;
			colorID [ StreamSettings.UpdateDisk ( 31608 ) ] = 86 ;
			colorID [ StreamSettings.UpdateDisk ( 31611 ) ] = 87 ;
			colorID [ StreamSettings.UpdateDisk ( 31614 ) ] = 88 ;
			colorID [ StreamSettings.UpdateDisk ( 31617 ) ] = 89 ;
			colorID [ StreamSettings.UpdateDisk ( 31620 ) ] = 90 ;
			colorID [ StreamSettings.UpdateDisk ( 31623 ) ] = 91 ;
			colorID [ StreamSettings.UpdateDisk ( 31642 ) ] = 92 ;
			colorID [ StreamSettings.UpdateDisk ( 31649 ) ] = 93 ;
			colorID [ StreamSettings.UpdateDisk ( 31670 ) ] = 94 ;
			// This is the first of seven assignments that use the argument 32041. Those
			// assignments store 95, 97, 109, 111, 112, 117 and 125. Assuming equal arguments give
			// equal keys, each one overwrites the one before.
			colorID [ StreamSettings.UpdateDisk ( 32041 ) ] = 95 ;
			colorID [ StreamSettings.UpdateDisk ( 38015 ) ] = 96 ;
			// The repeated argument replaces the 95 stored two lines earlier with 97. The key
			// count stays the same, because the indexer updates the existing entry.
			colorID [ StreamSettings.UpdateDisk ( 32041 ) ] = 97 ;
			colorID [ StreamSettings.UpdateDisk ( 32054 ) ] = 98 ;
			colorID [ StreamSettings.UpdateDisk ( 31762 ) ] = 99 ;
			colorID [ StreamSettings.UpdateDisk ( 32083 ) ] = 100 ;
			colorID [ StreamSettings.UpdateDisk ( 32164 ) ] = 101 ;
			colorID [ StreamSettings.UpdateDisk ( 31961 ) ] = 102 ;
			colorID [ StreamSettings.UpdateDisk ( 31974 ) ] = 103 ;
			colorID [ StreamSettings.UpdateDisk ( 32251 ) ] = 104 ;
			colorID [ StreamSettings.UpdateDisk ( 32181 ) ] = 105 ;
			colorID [ StreamSettings.UpdateDisk ( 33275 ) ] = 106 ;
			colorID [ StreamSettings.UpdateDisk ( 31882 ) ] = 107 ;
			colorID [ StreamSettings.UpdateDisk ( 32483 ) ] = 108 ;
			// This repeats the argument 32041 again and overwrites the earlier value with 109.
			colorID [ StreamSettings.UpdateDisk ( 32041 ) ] = 109 ;
			colorID [ StreamSettings.UpdateDisk ( 33388 ) ] = 110 ;
			colorID [ StreamSettings.UpdateDisk ( 32041 ) ] = 111 ;
			// Two assignments in a row use the same argument. The 111 from the line above lasts
			// only until this statement stores 112.
			colorID [ StreamSettings.UpdateDisk ( 32041 ) ] = 112 ;
			colorID [ StreamSettings.UpdateDisk ( 31526 ) ] = 113 ;
			colorID [ StreamSettings.UpdateDisk ( 31031 ) ] = 114 ;
			colorID [ StreamSettings.UpdateDisk ( 31830 ) ] = 115 ;
			colorID [ StreamSettings.UpdateDisk ( 32108 ) ] = 116 ;
			// The argument 32041 appears once more, and its value becomes 117.
			colorID [ StreamSettings.UpdateDisk ( 32041 ) ] = 117 ;
			colorID [ StreamSettings.UpdateDisk ( 31948 ) ] = 118 ;
			colorID [ StreamSettings.UpdateDisk ( 32416 ) ] = 119 ;
			colorID [ StreamSettings.UpdateDisk ( 32272 ) ] = 120 ;
			colorID [ StreamSettings.UpdateDisk ( 32636 ) ] = 121 ;
			colorID [ StreamSettings.UpdateDisk ( 33740 ) ] = 122 ;
			colorID [ StreamSettings.UpdateDisk ( 31909 ) ] = 123 ;
			colorID [ StreamSettings.UpdateDisk ( 32561 ) ] = 124 ;
			// This is the last use of 32041, so after the method returns its key maps to 125. The
			// values 95, 97, 109, 111, 112 and 117 end up with no key that returns them.
			colorID [ StreamSettings.UpdateDisk ( 32041 ) ] = 125 ;
			colorID [ StreamSettings.UpdateDisk ( 33853 ) ] = 126 ;
			colorID [ StreamSettings.UpdateDisk ( 33369 ) ] = 127 ;
			colorID [ StreamSettings.UpdateDisk ( 31691 ) ] = 128 ;
			colorID [ StreamSettings.UpdateDisk ( 31712 ) ] = 129 ;
			colorID [ StreamSettings.UpdateDisk ( 31721 ) ] = 130 ;
			colorID [ StreamSettings.UpdateDisk ( 31790 ) ] = 131 ;
			colorID [ StreamSettings.UpdateDisk ( 31755 ) ] = 132 ;
			colorID [ StreamSettings.UpdateDisk ( 32741 ) ] = 133 ;
			colorID [ StreamSettings.UpdateDisk ( 31775 ) ] = 134 ;
			colorID [ StreamSettings.UpdateDisk ( 32326 ) ] = 135 ;
			colorID [ StreamSettings.UpdateDisk ( 32917 ) ] = 136 ;
			colorID [ StreamSettings.UpdateDisk ( 32434 ) ] = 137 ;
			colorID [ StreamSettings.UpdateDisk ( 31855 ) ] = 138 ;
			colorID [ StreamSettings.UpdateDisk ( 32610 ) ] = 139 ;
			// The second use of 31129 overwrites the 13 stored near the top with 140. If equal
			// arguments yield equal keys, these repeats leave at most 216 distinct keys from 223
			// assignments.
			colorID [ StreamSettings.UpdateDisk ( 31129 ) ] = 140 ;
			colorID [ StreamSettings.UpdateDisk ( 32834 ) ] = 141 ;
			colorID [ StreamSettings.UpdateDisk ( 32283 ) ] = 142 ;
			colorID [ StreamSettings.UpdateDisk ( 32760 ) ] = 143 ;
			colorID [ StreamSettings.UpdateDisk ( 32677 ) ] = 144 ;
			colorID [ StreamSettings.UpdateDisk ( 32811 ) ] = 145 ;
			colorID [ StreamSettings.UpdateDisk ( 32890 ) ] = 146 ;
			colorID [ StreamSettings.UpdateDisk ( 32240 ) ] = 147 ;
			colorID [ StreamSettings.UpdateDisk ( 32631 ) ] = 148 ;
			colorID [ StreamSettings.UpdateDisk ( 32022 ) ] = 149 ;
			colorID [ StreamSettings.UpdateDisk ( 31993 ) ] = 150 ;
			colorID [ StreamSettings.UpdateDisk ( 32352 ) ] = 151 ;
			colorID [ StreamSettings.UpdateDisk ( 32587 ) ] = 152 ;
			colorID [ StreamSettings.UpdateDisk ( 32488 ) ] = 153 ;
			colorID [ StreamSettings.UpdateDisk ( 32135 ) ] = 154 ;
			colorID [ StreamSettings.UpdateDisk ( 32707 ) ] = 155 ;
			colorID [ StreamSettings.UpdateDisk ( 32662 ) ] = 156 ;
			colorID [ StreamSettings.UpdateDisk ( 32784 ) ] = 157 ;
			colorID [ StreamSettings.UpdateDisk ( 32204 ) ] = 158 ;
			colorID [ StreamSettings.UpdateDisk ( 32991 ) ] = 159 ;
			colorID [ StreamSettings.UpdateDisk ( 32936 ) ] = 160 ;
			colorID [ StreamSettings.UpdateDisk ( 32949 ) ] = 161 ;
			colorID [ StreamSettings.UpdateDisk ( 33015 ) ] = 162 ;
			colorID [ StreamSettings.UpdateDisk ( 32972 ) ] = 163 ;
			colorID [ StreamSettings.UpdateDisk ( 33004 ) ] = 164 ;
			colorID [ StreamSettings.UpdateDisk ( 32429 ) ] = 165 ;
			colorID [ StreamSettings.UpdateDisk ( 33028 ) ] = 166 ;
			colorID [ StreamSettings.UpdateDisk ( 33100 ) ] = 167 ;
			colorID [ StreamSettings.UpdateDisk ( 33045 ) ] = 168 ;
			colorID [ StreamSettings.UpdateDisk ( 33058 ) ] = 169 ;
			colorID [ StreamSettings.UpdateDisk ( 33081 ) ] = 170 ;
			colorID [ StreamSettings.UpdateDisk ( 33168 ) ] = 171 ;
			colorID [ StreamSettings.UpdateDisk ( 33113 ) ] = 172 ;
			colorID [ StreamSettings.UpdateDisk ( 33126 ) ] = 173 ;
			colorID [ StreamSettings.UpdateDisk ( 33149 ) ] = 174 ;
			colorID [ StreamSettings.UpdateDisk ( 32655 ) ] = 175 ;
			colorID [ StreamSettings.UpdateDisk ( 33181 ) ] = 176 ;
			colorID [ StreamSettings.UpdateDisk ( 33249 ) ] = 177 ;
			colorID [ StreamSettings.UpdateDisk ( 33194 ) ] = 178 ;
			colorID [ StreamSettings.UpdateDisk ( 33207 ) ] = 179 ;
			colorID [ StreamSettings.UpdateDisk ( 33262 ) ] = 180 ;
			colorID [ StreamSettings.UpdateDisk ( 33230 ) ] = 181 ;
			colorID [ StreamSettings.UpdateDisk ( 32873 ) ] = 182 ;
			colorID [ StreamSettings.UpdateDisk ( 32470 ) ] = 183 ;
			colorID [ StreamSettings.UpdateDisk ( 33343 ) ] = 184 ;
			colorID [ StreamSettings.UpdateDisk ( 33288 ) ] = 185 ;
			colorID [ StreamSettings.UpdateDisk ( 33301 ) ] = 186 ;
			colorID [ StreamSettings.UpdateDisk ( 33324 ) ] = 187 ;
			colorID [ StreamSettings.UpdateDisk ( 33356 ) ] = 188 ;
			colorID [ StreamSettings.UpdateDisk ( 32696 ) ] = 189 ;
			colorID [ StreamSettings.UpdateDisk ( 32566 ) ] = 190 ;
			colorID [ StreamSettings.UpdateDisk ( 33456 ) ] = 191 ;
			colorID [ StreamSettings.UpdateDisk ( 33401 ) ] = 192 ;
			colorID [ StreamSettings.UpdateDisk ( 33414 ) ] = 193 ;
			colorID [ StreamSettings.UpdateDisk ( 33480 ) ] = 194 ;
			colorID [ StreamSettings.UpdateDisk ( 33437 ) ] = 195 ;
			colorID [ StreamSettings.UpdateDisk ( 33469 ) ] = 196 ;
			colorID [ StreamSettings.UpdateDisk ( 32513 ) ] = 197 ;
			colorID [ StreamSettings.UpdateDisk ( 33493 ) ] = 198 ;
			colorID [ StreamSettings.UpdateDisk ( 33565 ) ] = 199 ;
			colorID [ StreamSettings.UpdateDisk ( 33510 ) ] = 200 ;
			colorID [ StreamSettings.UpdateDisk ( 33523 ) ] = 201 ;
			colorID [ StreamSettings.UpdateDisk ( 33546 ) ] = 202 ;
			colorID [ StreamSettings.UpdateDisk ( 33633 ) ] = 203 ;
			colorID [ StreamSettings.UpdateDisk ( 33578 ) ] = 204 ;
			colorID [ StreamSettings.UpdateDisk ( 33591 ) ] = 205 ;
			colorID [ StreamSettings.UpdateDisk ( 33614 ) ] = 206 ;
			colorID [ StreamSettings.UpdateDisk ( 32866 ) ] = 207 ;
			colorID [ StreamSettings.UpdateDisk ( 33646 ) ] = 208 ;
			colorID [ StreamSettings.UpdateDisk ( 33714 ) ] = 209 ;
			colorID [ StreamSettings.UpdateDisk ( 33659 ) ] = 210 ;
			colorID [ StreamSettings.UpdateDisk ( 33672 ) ] = 211 ;
			colorID [ StreamSettings.UpdateDisk ( 33727 ) ] = 212 ;
			colorID [ StreamSettings.UpdateDisk ( 33695 ) ] = 213 ;
			colorID [ StreamSettings.UpdateDisk ( 32728 ) ] = 214 ;
			colorID [ StreamSettings.UpdateDisk ( 32548 ) ] = 215 ;
			colorID [ StreamSettings.UpdateDisk ( 33808 ) ] = 216 ;
			colorID [ StreamSettings.UpdateDisk ( 33753 ) ] = 217 ;
			colorID [ StreamSettings.UpdateDisk ( 33766 ) ] = 218 ;
			colorID [ StreamSettings.UpdateDisk ( 33789 ) ] = 219 ;
			colorID [ StreamSettings.UpdateDisk ( 33821 ) ] = 220 ;
			colorID [ StreamSettings.UpdateDisk ( 32773 ) ] = 221 ;
			// The final entry takes 222, so the stored values cover 0 to 222 apart from the ones
			// overwritten through repeated keys. A new entry placed after this one would take 223
			// to keep the values in sequence. Reusing an argument that is already listed would
			// silently replace an existing value rather than add a key.
			colorID [ StreamSettings.UpdateDisk ( 33834 ) ] = 222 ;
		}
	}
}
