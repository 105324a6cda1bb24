/*
 * Fills a static string-to-integer lookup table for TreeNodeHelper. Each string that
 * ComponentLoader.AttachToolbar returns for a numeric argument is paired with a small integer
 * index. CleanGroup drops whatever table parentLock held and builds a new one, so any lookup in
 * parentLock needs this method to have run first, or it meets a null field or an old table.
 * Indices run from 0 to 222 in assignment order. Because the dictionary indexer overwrites, a key
 * produced more than once keeps only the last index written for it.
 */
using AppKit;
using Foundation;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class TreeNodeHelper : ControlConverter
	{
		/// <summary>
		/// Builds the table from a fixed run of assignments; it takes no input and returns nothing.
		/// Each call yields the same mapping as long as AttachToolbar returns the same string for
		/// the same argument every time.
		/// </summary>
		private static void CleanGroup()
		{
			// A new dictionary is assigned rather than the old one being cleared, so earlier
			// entries are gone, and a caller still holding the previous instance keeps seeing its
			// old contents. The default string comparer applies, so keys match ordinally and
			// case-sensitively.
			parentLock = new System.Collections.Generic.Dictionary<string, int>();
			// Every line uses the indexer rather than Add, so a repeated key replaces its earlier
			// value instead of throwing ArgumentException. That is why the repeats further down do
			// not stop the method.
			parentLock[ComponentLoader.AttachToolbar(30922)] = 0;
			parentLock[ComponentLoader.AttachToolbar(30933)] = 1;
			parentLock[ComponentLoader.AttachToolbar(30946)] = 2;
			parentLock[ComponentLoader.AttachToolbar(30963)] = 3;
			parentLock[ComponentLoader.AttachToolbar(30984)] = 4;
			parentLock[ComponentLoader.AttachToolbar(30997)] = 5;
			parentLock[ComponentLoader.AttachToolbar(31012)] = 6;
			parentLock[ComponentLoader.AttachToolbar(31807)] = 7;
			parentLock[ComponentLoader.AttachToolbar(31052)] = 8;
			parentLock[ComponentLoader.AttachToolbar(31071)] = 9;
			parentLock[ComponentLoader.AttachToolbar(31092)] = 10;
			parentLock[ComponentLoader.AttachToolbar(31109)] = 11;
			parentLock[ComponentLoader.AttachToolbar(31118)] = 12;
			// AttachToolbar(31129) is written again further down with index 140, so once the
			// method ends this key maps to 140 and the 13 stored here cannot be read back.
			parentLock[ComponentLoader.AttachToolbar(31129)] = 13;
			parentLock[ComponentLoader.AttachToolbar(31142)] = 14;
			parentLock[ComponentLoader.AttachToolbar(31155)] = 15;
			parentLock[ComponentLoader.AttachToolbar(31166)] = 16;
			parentLock[ComponentLoader.AttachToolbar(31175)] = 17;
			parentLock[ComponentLoader.AttachToolbar(31182)] = 18;
			parentLock[ComponentLoader.AttachToolbar(31189)] = 19;
			parentLock[ComponentLoader.AttachToolbar(31200)] = 20;
			parentLock[ComponentLoader.AttachToolbar(31209)] = 21;
			parentLock[ComponentLoader.AttachToolbar(31218)] = 22;
			parentLock[ComponentLoader.AttachToolbar(31225)] = 23;
			parentLock[ComponentLoader.AttachToolbar(31236)] = 24;
			parentLock[ComponentLoader.AttachToolbar(31247)] = 25;
			parentLock[ComponentLoader.AttachToolbar(31256)] = 26;
			parentLock[ComponentLoader.AttachToolbar(31267)] = 27;
			parentLock[ComponentLoader.AttachToolbar(31286)] = 28;
			parentLock[ComponentLoader.AttachToolbar(31295)] = 29;
			parentLock[ComponentLoader.AttachToolbar(31306)] = 30;
			parentLock[ComponentLoader.AttachToolbar(31321)] = 31;
			parentLock[ComponentLoader.AttachToolbar(31338)] = 32;
			parentLock[ComponentLoader.AttachToolbar(31343)] = 33;
			parentLock[ComponentLoader.AttachToolbar(31346)] = 34;
			parentLock[ComponentLoader.AttachToolbar(31349)] = 35;
			parentLock[ComponentLoader.AttachToolbar(31352)] = 36;
			parentLock[ComponentLoader.AttachToolbar(31355)] = 37;
			parentLock[ComponentLoader.AttachToolbar(31358)] = 38;
			parentLock[ComponentLoader.AttachToolbar(31361)] = 39;
			// The value stored is the position in the sequence, not the argument passed to
			// AttachToolbar. For example, AttachToolbar(166) is paired with 40, so anything
			// reading parentLock gets these indices, never the numbers used to produce the keys.
			parentLock[ComponentLoader.AttachToolbar(166)] = 40;
			parentLock[ComponentLoader.AttachToolbar(31364)] = 41;
			parentLock[ComponentLoader.AttachToolbar(31367)] = 42;
			parentLock[ComponentLoader.AttachToolbar(31370)] = 43;
			parentLock[ComponentLoader.AttachToolbar(31373)] = 44;
			parentLock[ComponentLoader.AttachToolbar(31376)] = 45;
			parentLock[ComponentLoader.AttachToolbar(31379)] = 46;
			parentLock[ComponentLoader.AttachToolbar(31382)] = 47;
			parentLock[ComponentLoader.AttachToolbar(31385)] = 48;
			parentLock[ComponentLoader.AttachToolbar(31388)] = 49;
			parentLock[ComponentLoader.AttachToolbar(31391)] = 50;
			parentLock[ComponentLoader.AttachToolbar(31394)] = 51;
			parentLock[ComponentLoader.AttachToolbar(31397)] = 52;
			parentLock[ComponentLoader.AttachToolbar(31400)] = 53;
			parentLock[ComponentLoader.AttachToolbar(163)] = 54;
			parentLock[ComponentLoader.AttachToolbar(31403)] = 55;
			parentLock[ComponentLoader.AttachToolbar(31406)] = 56;
			parentLock[ComponentLoader.AttachToolbar(31409)] = 57;
			parentLock[ComponentLoader.AttachToolbar(31412)] = 58;
			parentLock[ComponentLoader.AttachToolbar(31415)] = 59;
			// parentLock already points at this dictionary while it is being filled. If
			// AttachToolbar throws partway, the field is left holding only the entries written
			// before the failure.
			parentLock[ComponentLoader.AttachToolbar(31438)] = 60;
			parentLock[ComponentLoader.AttachToolbar(31457)] = 61;
			parentLock[ComponentLoader.AttachToolbar(31482)] = 62;
			parentLock[ComponentLoader.AttachToolbar(31505)] = 63;
			parentLock[ComponentLoader.AttachToolbar(32229)] = 64;
			parentLock[ComponentLoader.AttachToolbar(31545)] = 65;
			parentLock[ComponentLoader.AttachToolbar(31548)] = 66;
			parentLock[ComponentLoader.AttachToolbar(31551)] = 67;
			parentLock[ComponentLoader.AttachToolbar(31554)] = 68;
			parentLock[ComponentLoader.AttachToolbar(31557)] = 69;
			parentLock[ComponentLoader.AttachToolbar(31560)] = 70;
			parentLock[ComponentLoader.AttachToolbar(31563)] = 71;
			parentLock[ComponentLoader.AttachToolbar(31566)] = 72;
			parentLock[ComponentLoader.AttachToolbar(31569)] = 73;
			parentLock[ComponentLoader.AttachToolbar(31572)] = 74;
			parentLock[ComponentLoader.AttachToolbar(31575)] = 75;
			parentLock[ComponentLoader.AttachToolbar(31578)] = 76;
			parentLock[ComponentLoader.AttachToolbar(31581)] = 77;
			parentLock[ComponentLoader.AttachToolbar(31584)] = 78;
			parentLock[ComponentLoader.AttachToolbar(31587)] = 79;
			parentLock[ComponentLoader.AttachToolbar(31590)] = 80;
			parentLock[ComponentLoader.AttachToolbar(31593)] = 81;
			parentLock[ComponentLoader.AttachToolbar(31596)] = 82;
			parentLock[ComponentLoader.AttachToolbar(31599)] = 83;
			parentLock[ComponentLoader.AttachToolbar(31602)] = 84;
			parentLock[ComponentLoader.AttachToolbar(31605)] = 85;
			parentLock[ComponentLoader.AttachToolbar(31608)] = 86;
			parentLock[ComponentLoader.AttachToolbar(31611)] = 87;
			parentLock[ComponentLoader.AttachToolbar(31614)] = 88;
			parentLock[ComponentLoader.AttachToolbar(31617)] = 89;
			parentLock[ComponentLoader.AttachToolbar(31620)] = 90;
			parentLock[ComponentLoader.AttachToolbar(31623)] = 91;
			parentLock[ComponentLoader.AttachToolbar(31642)] = 92;
			parentLock[ComponentLoader.AttachToolbar(31649)] = 93;
			parentLock[ComponentLoader.AttachToolbar(31670)] = 94;
			// AttachToolbar(32041) is written seven times in this table, with indices 95, 97, 109,
			// 111, 112, 117 and 125. Only the last write survives, so a lookup of that key returns
			// 125, and none of the earlier six values can be read from it.
			parentLock[ComponentLoader.AttachToolbar(32041)] = 95;
			parentLock[ComponentLoader.AttachToolbar(38015)] = 96;
			// Second write of the 32041 key; 97 replaces the 95 set just above, and is itself
			// replaced later.
			parentLock[ComponentLoader.AttachToolbar(32041)] = 97;
			parentLock[ComponentLoader.AttachToolbar(32054)] = 98;
			parentLock[ComponentLoader.AttachToolbar(31762)] = 99;
			parentLock[ComponentLoader.AttachToolbar(32083)] = 100;
			parentLock[ComponentLoader.AttachToolbar(32164)] = 101;
			parentLock[ComponentLoader.AttachToolbar(31961)] = 102;
			parentLock[ComponentLoader.AttachToolbar(31974)] = 103;
			parentLock[ComponentLoader.AttachToolbar(32251)] = 104;
			parentLock[ComponentLoader.AttachToolbar(32181)] = 105;
			parentLock[ComponentLoader.AttachToolbar(33275)] = 106;
			// A null key makes the dictionary indexer throw ArgumentNullException. So if
			// AttachToolbar returned null for any argument, the rebuild would stop at that line,
			// with the partial table described above left in place.
			parentLock[ComponentLoader.AttachToolbar(31882)] = 107;
			parentLock[ComponentLoader.AttachToolbar(32483)] = 108;
			parentLock[ComponentLoader.AttachToolbar(32041)] = 109;
			parentLock[ComponentLoader.AttachToolbar(33388)] = 110;
			parentLock[ComponentLoader.AttachToolbar(32041)] = 111;
			parentLock[ComponentLoader.AttachToolbar(32041)] = 112;
			parentLock[ComponentLoader.AttachToolbar(31526)] = 113;
			parentLock[ComponentLoader.AttachToolbar(31031)] = 114;
			parentLock[ComponentLoader.AttachToolbar(31830)] = 115;
			parentLock[ComponentLoader.AttachToolbar(32108)] = 116;
			parentLock[ComponentLoader.AttachToolbar(32041)] = 117;
			parentLock[ComponentLoader.AttachToolbar(31948)] = 118;
			parentLock[ComponentLoader.AttachToolbar(32416)] = 119;
			parentLock[ComponentLoader.AttachToolbar(32272)] = 120;
			parentLock[ComponentLoader.AttachToolbar(32636)] = 121;
			parentLock[ComponentLoader.AttachToolbar(33740)] = 122;
			parentLock[ComponentLoader.AttachToolbar(31909)] = 123;
			parentLock[ComponentLoader.AttachToolbar(32561)] = 124;
			// Last of the seven writes for the 32041 key, so 125 is the value lookups of that key
			// return.
			parentLock[ComponentLoader.AttachToolbar(32041)] = 125;
			parentLock[ComponentLoader.AttachToolbar(33853)] = 126;
			parentLock[ComponentLoader.AttachToolbar(33369)] = 127;
			parentLock[ComponentLoader.AttachToolbar(31691)] = 128;
			parentLock[ComponentLoader.AttachToolbar(31712)] = 129;
			parentLock[ComponentLoader.AttachToolbar(31721)] = 130;
			parentLock[ComponentLoader.AttachToolbar(31790)] = 131;
			parentLock[ComponentLoader.AttachToolbar(31755)] = 132;
			parentLock[ComponentLoader.AttachToolbar(32741)] = 133;
			parentLock[ComponentLoader.AttachToolbar(31775)] = 134;
			parentLock[ComponentLoader.AttachToolbar(32326)] = 135;
			parentLock[ComponentLoader.AttachToolbar(32917)] = 136;
			parentLock[ComponentLoader.AttachToolbar(32434)] = 137;
			parentLock[ComponentLoader.AttachToolbar(31855)] = 138;
			parentLock[ComponentLoader.AttachToolbar(32610)] = 139;
			// Second write for AttachToolbar(31129), replacing the 13 set near the top with 140.
			parentLock[ComponentLoader.AttachToolbar(31129)] = 140;
			parentLock[ComponentLoader.AttachToolbar(32834)] = 141;
			parentLock[ComponentLoader.AttachToolbar(32283)] = 142;
			parentLock[ComponentLoader.AttachToolbar(32760)] = 143;
			parentLock[ComponentLoader.AttachToolbar(32677)] = 144;
			parentLock[ComponentLoader.AttachToolbar(32811)] = 145;
			parentLock[ComponentLoader.AttachToolbar(32890)] = 146;
			parentLock[ComponentLoader.AttachToolbar(32240)] = 147;
			parentLock[ComponentLoader.AttachToolbar(32631)] = 148;
			parentLock[ComponentLoader.AttachToolbar(32022)] = 149;
			parentLock[ComponentLoader.AttachToolbar(31993)] = 150;
			parentLock[ComponentLoader.AttachToolbar(32352)] = 151;
			parentLock[ComponentLoader.AttachToolbar(32587)] = 152;
			parentLock[ComponentLoader.AttachToolbar(32488)] = 153;
			parentLock[ComponentLoader.AttachToolbar(32135)] = 154;
			parentLock[ComponentLoader.AttachToolbar(32707)] = 155;
			parentLock[ComponentLoader.AttachToolbar(32662)] = 156;
			parentLock[ComponentLoader.AttachToolbar(32784)] = 157;
			parentLock[ComponentLoader.AttachToolbar(32204)] = 158;
			parentLock[ComponentLoader.AttachToolbar(32991)] = 159;
			parentLock[ComponentLoader.AttachToolbar(32936)] = 160;
			parentLock[ComponentLoader.AttachToolbar(32949)] = 161;
			parentLock[ComponentLoader.AttachToolbar(33015)] = 162;
			parentLock[ComponentLoader.AttachToolbar(32972)] = 163;
			parentLock[ComponentLoader.AttachToolbar(33004)] = 164;
			parentLock[ComponentLoader.AttachToolbar(32429)] = 165;
			parentLock[ComponentLoader.AttachToolbar(33028)] = 166;
			// Keys are not sorted or grouped by argument, and a Dictionary keeps no reliable
			// enumeration order. Code that needs the entries by index has to sort on the values
			// rather than rely on the order written here.
			parentLock[ComponentLoader.AttachToolbar(33100)] = 167;
			parentLock[ComponentLoader.AttachToolbar(33045)] = 168;
			parentLock[ComponentLoader.AttachToolbar(33058)] = 169;
			parentLock[ComponentLoader.AttachToolbar(33081)] = 170;
			parentLock[ComponentLoader.AttachToolbar(33168)] = 171;
			parentLock[ComponentLoader.AttachToolbar(33113)] = 172;
			parentLock[ComponentLoader.AttachToolbar(33126)] = 173;
			parentLock[ComponentLoader.AttachToolbar(33149)] = 174;
			parentLock[ComponentLoader.AttachToolbar(32655)] = 175;
			parentLock[ComponentLoader.AttachToolbar(33181)] = 176;
			parentLock[ComponentLoader.AttachToolbar(33249)] = 177;
			parentLock[ComponentLoader.AttachToolbar(33194)] = 178;
			parentLock[ComponentLoader.AttachToolbar(33207)] = 179;
			parentLock[ComponentLoader.AttachToolbar(33262)] = 180;
			parentLock[ComponentLoader.AttachToolbar(33230)] = 181;
			parentLock[ComponentLoader.AttachToolbar(32873)] = 182;
			parentLock[ComponentLoader.AttachToolbar(32470)] = 183;
			parentLock[ComponentLoader.AttachToolbar(33343)] = 184;
			parentLock[ComponentLoader.AttachToolbar(33288)] = 185;
			parentLock[ComponentLoader.AttachToolbar(33301)] = 186;
			// A string not produced by any of these calls is absent from the table. Reading it
			// through the dictionary indexer throws KeyNotFoundException, while TryGetValue
			// returns false and leaves the out value at 0. That 0 is also the real index of the
			// first key, so a caller cannot tell a miss from that entry by the value alone.
			parentLock[ComponentLoader.AttachToolbar(33324)] = 187;
			parentLock[ComponentLoader.AttachToolbar(33356)] = 188;
			parentLock[ComponentLoader.AttachToolbar(32696)] = 189;
			parentLock[ComponentLoader.AttachToolbar(32566)] = 190;
			parentLock[ComponentLoader.AttachToolbar(33456)] = 191;
			parentLock[ComponentLoader.AttachToolbar(33401)] = 192;
			parentLock[ComponentLoader.AttachToolbar(33414)] = 193;
			parentLock[ComponentLoader.AttachToolbar(33480)] = 194;
			parentLock[ComponentLoader.AttachToolbar(33437)] = 195;
			parentLock[ComponentLoader.AttachToolbar(33469)] = 196;
			parentLock[ComponentLoader.AttachToolbar(32513)] = 197;
			parentLock[ComponentLoader.AttachToolbar(33493)] = 198;
			parentLock[ComponentLoader.AttachToolbar(33565)] = 199;
			parentLock[ComponentLoader.AttachToolbar(33510)] = 200;
			parentLock[ComponentLoader.AttachToolbar(33523)] = 201;
			parentLock[ComponentLoader.AttachToolbar(33546)] = 202;
			parentLock[ComponentLoader.AttachToolbar(33633)] = 203;
			parentLock[ComponentLoader.AttachToolbar(33578)] = 204;
			parentLock[ComponentLoader.AttachToolbar(33591)] = 205;
			parentLock[ComponentLoader.AttachToolbar(33614)] = 206;
			parentLock[ComponentLoader.AttachToolbar(32866)] = 207;
			parentLock[ComponentLoader.AttachToolbar(33646)] = 208;
			// Indices stay one more than the line before all the way down, so adding an entry at
			// the end means using 223. Inserting one in the middle would shift nothing
			// automatically, and every later value would have to be renumbered by hand.
			parentLock[ComponentLoader.AttachToolbar(33714)] = 209;
			parentLock[ComponentLoader.AttachToolbar(33659)] = 210;
			parentLock[ComponentLoader.AttachToolbar(33672)] = 211;
			parentLock[ComponentLoader.AttachToolbar(33727)] = 212;
			parentLock[ComponentLoader.AttachToolbar(33695)] = 213;
			parentLock[ComponentLoader.AttachToolbar(32728)] = 214;
			parentLock[ComponentLoader.AttachToolbar(32548)] = 215;
			parentLock[ComponentLoader.AttachToolbar(33808)] = 216;
			parentLock[ComponentLoader.AttachToolbar(33753)] = 217;
			parentLock[ComponentLoader.AttachToolbar(33766)] = 218;
			parentLock[ComponentLoader.AttachToolbar(33789)] = 219;
			parentLock[ComponentLoader.AttachToolbar(33821)] = 220;
			parentLock[ComponentLoader.AttachToolbar(32773)] = 221;
			// Final assignment, index 222. There are 223 writes in all, but the 32041 key is
			// reused six extra times and the 31129 key once. The dictionary therefore holds at
			// most 216 entries, and fewer if AttachToolbar returns the same string for two
			// different arguments.
			parentLock[ComponentLoader.AttachToolbar(33834)] = 222;
		}
	}
}
