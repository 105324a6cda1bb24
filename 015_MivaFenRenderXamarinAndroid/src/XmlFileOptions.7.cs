/*
 * Builds a static lookup table that maps strings, each returned by MenuItemOptions.ShowDomain for
 * an integer argument, to integer indices from 0 to 222 in source order. LoadDevice is the only
 * code here that writes propStoreList. It allocates a fresh Dictionary and fills it with indexer
 * assignments, so the table exists only after LoadDevice has run, and each call discards the
 * previous table. Because the indexer overwrites instead of throwing, a key set more than once
 * keeps the highest index assigned to it. The field is static, so one table is shared across the
 * whole class rather than held per instance.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class XmlFileOptions : PathSite
	{
		/// <summary>
		/// Key-to-index table filled by LoadDevice, and null until that method runs. Keys use the
		/// default string comparer for Dictionary, which is ordinal and case-sensitive, so two
		/// strings that differ only in case are separate keys.
		/// </summary>
		static Dictionary<string, int> propStoreList;

		/// <summary>
		/// Takes no input and returns nothing; its only effect is replacing propStoreList with a
		/// newly built table.
		/// </summary>
		static void LoadDevice ()
		{
			// The new Dictionary is assigned to the field before any entry is added, so from here
			// on the field refers to the table being filled line by line below. Entries from an
			// earlier call are dropped, not merged.
			propStoreList = new Dictionary<string, int> ();
			// Each value is the zero-based position of its assignment in this list, so indices run
			// from 0 here to 222 on the last line, 223 assignments in all. The indexer adds a
			// missing key or replaces the value of an existing one. It throws
			// ArgumentNullException if ShowDomain returns null, which leaves the table partly
			// filled.
			propStoreList [MenuItemOptions.ShowDomain(30922)] = 0;
			propStoreList [MenuItemOptions.ShowDomain(30933)] = 1;
			propStoreList [MenuItemOptions.ShowDomain(30946)] = 2;
			propStoreList [MenuItemOptions.ShowDomain(30963)] = 3;
			propStoreList [MenuItemOptions.ShowDomain(30984)] = 4;
			propStoreList [MenuItemOptions.ShowDomain(30997)] = 5;
			propStoreList [MenuItemOptions.ShowDomain(31012)] = 6;
			propStoreList [MenuItemOptions.ShowDomain(31807)] = 7;
			propStoreList [MenuItemOptions.ShowDomain(31052)] = 8;
			propStoreList [MenuItemOptions.ShowDomain(31071)] = 9;
			propStoreList [MenuItemOptions.ShowDomain(31092)] = 10;
			propStoreList [MenuItemOptions.ShowDomain(31109)] = 11;
			propStoreList [MenuItemOptions.ShowDomain(31118)] = 12;
			propStoreList [MenuItemOptions.ShowDomain(31129)] = 13;
			propStoreList [MenuItemOptions.ShowDomain(31142)] = 14;
			propStoreList [MenuItemOptions.ShowDomain(31155)] = 15;
			propStoreList [MenuItemOptions.ShowDomain(31166)] = 16;
			propStoreList [MenuItemOptions.ShowDomain(31175)] = 17;
			propStoreList [MenuItemOptions.ShowDomain(31182)] = 18;
			propStoreList [MenuItemOptions.ShowDomain(31189)] = 19;
			propStoreList [MenuItemOptions.ShowDomain(31200)] = 20;
			propStoreList [MenuItemOptions.ShowDomain(31209)] = 21;
			propStoreList [MenuItemOptions.ShowDomain(31218)] = 22;
			propStoreList [MenuItemOptions.ShowDomain(31225)] = 23;
			propStoreList [MenuItemOptions.ShowDomain(31236)] = 24;
			propStoreList [MenuItemOptions.ShowDomain(31247)] = 25;
			propStoreList [MenuItemOptions.ShowDomain(31256)] = 26;
			propStoreList [MenuItemOptions.ShowDomain(31267)] = 27;
			propStoreList [MenuItemOptions.ShowDomain(31286)] = 28;
			propStoreList [MenuItemOptions.ShowDomain(31295)] = 29;
			propStoreList [MenuItemOptions.ShowDomain(31306)] = 30;
			propStoreList [MenuItemOptions.ShowDomain(31321)] = 31;
			propStoreList [MenuItemOptions.ShowDomain(31338)] = 32;
			propStoreList [MenuItemOptions.ShowDomain(31343)] = 33;
			propStoreList [MenuItemOptions.ShowDomain(31346)] = 34;
			propStoreList [MenuItemOptions.ShowDomain(31349)] = 35;
			propStoreList [MenuItemOptions.ShowDomain(31352)] = 36;
			propStoreList [MenuItemOptions.ShowDomain(31355)] = 37;
			propStoreList [MenuItemOptions.ShowDomain(31358)] = 38;
			propStoreList [MenuItemOptions.ShowDomain(31361)] = 39;
			// Like 163 at index 54, the argument 166 lies far below the range the other calls use.
			// The table depends only on the strings ShowDomain returns and the index each line
			// assigns, not on the argument order.
			propStoreList [MenuItemOptions.ShowDomain(166)] = 40;
			propStoreList [MenuItemOptions.ShowDomain(31364)] = 41;
			propStoreList [MenuItemOptions.ShowDomain(31367)] = 42;
			propStoreList [MenuItemOptions.ShowDomain(31370)] = 43;
			propStoreList [MenuItemOptions.ShowDomain(31373)] = 44;
			propStoreList [MenuItemOptions.ShowDomain(31376)] = 45;
			propStoreList [MenuItemOptions.ShowDomain(31379)] = 46;
			propStoreList [MenuItemOptions.ShowDomain(31382)] = 47;
			propStoreList [MenuItemOptions.ShowDomain(31385)] = 48;
			propStoreList [MenuItemOptions.ShowDomain(31388)] = 49;
			propStoreList [MenuItemOptions.ShowDomain(31391)] = 50;
			propStoreList [MenuItemOptions.ShowDomain(31394)] = 51;
			propStoreList [MenuItemOptions.ShowDomain(31397)] = 52;
			propStoreList [MenuItemOptions.ShowDomain(31400)] = 53;
			propStoreList [MenuItemOptions.ShowDomain(163)] = 54;
			propStoreList [MenuItemOptions.ShowDomain(31403)] = 55;
			propStoreList [MenuItemOptions.ShowDomain(31406)] = 56;
			propStoreList [MenuItemOptions.ShowDomain(31409)] = 57;
			propStoreList [MenuItemOptions.ShowDomain(31412)] = 58;
			propStoreList [MenuItemOptions.ShowDomain(31415)] = 59;
			propStoreList [MenuItemOptions.ShowDomain(31438)] = 60;
			propStoreList [MenuItemOptions.ShowDomain(31457)] = 61;
			propStoreList [MenuItemOptions.ShowDomain(31482)] = 62;
			propStoreList [MenuItemOptions.ShowDomain(31505)] = 63;
			propStoreList [MenuItemOptions.ShowDomain(32229)] = 64;
			propStoreList [MenuItemOptions.ShowDomain(31545)] = 65;
			propStoreList [MenuItemOptions.ShowDomain(31548)] = 66;
			propStoreList [MenuItemOptions.ShowDomain(31551)] = 67;
			propStoreList [MenuItemOptions.ShowDomain(31554)] = 68;
			propStoreList [MenuItemOptions.ShowDomain(31557)] = 69;
			propStoreList [MenuItemOptions.ShowDomain(31560)] = 70;
			propStoreList [MenuItemOptions.ShowDomain(31563)] = 71;
			propStoreList [MenuItemOptions.ShowDomain(31566)] = 72;
			propStoreList [MenuItemOptions.ShowDomain(31569)] = 73;
			propStoreList [MenuItemOptions.ShowDomain(31572)] = 74;
			propStoreList [MenuItemOptions.ShowDomain(31575)] = 75;
			propStoreList [MenuItemOptions.ShowDomain(31578)] = 76;
			propStoreList [MenuItemOptions.ShowDomain(31581)] = 77;
			propStoreList [MenuItemOptions.ShowDomain(31584)] = 78;
			propStoreList [MenuItemOptions.ShowDomain(31587)] = 79;
			propStoreList [MenuItemOptions.ShowDomain(31590)] = 80;
			propStoreList [MenuItemOptions.ShowDomain(31593)] = 81;
			propStoreList [MenuItemOptions.ShowDomain(31596)] = 82;
			propStoreList [MenuItemOptions.ShowDomain(31599)] = 83;
			propStoreList [MenuItemOptions.ShowDomain(31602)] = 84;
			propStoreList [MenuItemOptions.ShowDomain(31605)] = 85;
			propStoreList [MenuItemOptions.ShowDomain(31608)] = 86;
			propStoreList [MenuItemOptions.ShowDomain(31611)] = 87;
			propStoreList [MenuItemOptions.ShowDomain(31614)] = 88;
			propStoreList [MenuItemOptions.ShowDomain(31617)] = 89;
			propStoreList [MenuItemOptions.ShowDomain(31620)] = 90;
			propStoreList [MenuItemOptions.ShowDomain(31623)] = 91;
			propStoreList [MenuItemOptions.ShowDomain(31642)] = 92;
			propStoreList [MenuItemOptions.ShowDomain(31649)] = 93;
			propStoreList [MenuItemOptions.ShowDomain(31670)] = 94;
			// ShowDomain(32041) first appears here with index 95, and the same argument recurs at
			// indices 97, 109, 111, 112, 117 and 125. If ShowDomain returns the same string each
			// time, each later line replaces the value. That key then ends at 125, and 95, 97,
			// 109, 111, 112 and 117 are not kept under it.
			propStoreList [MenuItemOptions.ShowDomain(32041)] = 95;
			// Argument 38015 sits between two 32041 lines and gets index 96. It is a separate key
			// unless ShowDomain returns the same string for it.
			propStoreList [MenuItemOptions.ShowDomain(38015)] = 96;
			// Second use of 32041. For a repeated string the key stays in the dictionary and only
			// its value changes, here from 95 to 97.
			propStoreList [MenuItemOptions.ShowDomain(32041)] = 97;
			propStoreList [MenuItemOptions.ShowDomain(32054)] = 98;
			propStoreList [MenuItemOptions.ShowDomain(31762)] = 99;
			propStoreList [MenuItemOptions.ShowDomain(32083)] = 100;
			propStoreList [MenuItemOptions.ShowDomain(32164)] = 101;
			propStoreList [MenuItemOptions.ShowDomain(31961)] = 102;
			propStoreList [MenuItemOptions.ShowDomain(31974)] = 103;
			propStoreList [MenuItemOptions.ShowDomain(32251)] = 104;
			propStoreList [MenuItemOptions.ShowDomain(32181)] = 105;
			propStoreList [MenuItemOptions.ShowDomain(33275)] = 106;
			propStoreList [MenuItemOptions.ShowDomain(31882)] = 107;
			propStoreList [MenuItemOptions.ShowDomain(32483)] = 108;
			// Again 32041: the value for that key becomes 109, to be replaced again two lines on.
			propStoreList [MenuItemOptions.ShowDomain(32041)] = 109;
			propStoreList [MenuItemOptions.ShowDomain(33388)] = 110;
			// Two assignments to the same key follow, 111 then 112, and only the later one stays.
			propStoreList [MenuItemOptions.ShowDomain(32041)] = 111;
			propStoreList [MenuItemOptions.ShowDomain(32041)] = 112;
			propStoreList [MenuItemOptions.ShowDomain(31526)] = 113;
			propStoreList [MenuItemOptions.ShowDomain(31031)] = 114;
			propStoreList [MenuItemOptions.ShowDomain(31830)] = 115;
			propStoreList [MenuItemOptions.ShowDomain(32108)] = 116;
			propStoreList [MenuItemOptions.ShowDomain(32041)] = 117;
			propStoreList [MenuItemOptions.ShowDomain(31948)] = 118;
			propStoreList [MenuItemOptions.ShowDomain(32416)] = 119;
			propStoreList [MenuItemOptions.ShowDomain(32272)] = 120;
			propStoreList [MenuItemOptions.ShowDomain(32636)] = 121;
			propStoreList [MenuItemOptions.ShowDomain(33740)] = 122;
			propStoreList [MenuItemOptions.ShowDomain(31909)] = 123;
			propStoreList [MenuItemOptions.ShowDomain(32561)] = 124;
			// Last assignment with argument 32041, so 125 is the value left for that key once
			// LoadDevice returns. Changing the index on any earlier 32041 line has no effect on
			// the final table unless this line changes too.
			propStoreList [MenuItemOptions.ShowDomain(32041)] = 125;
			propStoreList [MenuItemOptions.ShowDomain(33853)] = 126;
			propStoreList [MenuItemOptions.ShowDomain(33369)] = 127;
			propStoreList [MenuItemOptions.ShowDomain(31691)] = 128;
			propStoreList [MenuItemOptions.ShowDomain(31712)] = 129;
			propStoreList [MenuItemOptions.ShowDomain(31721)] = 130;
			propStoreList [MenuItemOptions.ShowDomain(31790)] = 131;
			propStoreList [MenuItemOptions.ShowDomain(31755)] = 132;
			propStoreList [MenuItemOptions.ShowDomain(32741)] = 133;
			propStoreList [MenuItemOptions.ShowDomain(31775)] = 134;
			propStoreList [MenuItemOptions.ShowDomain(32326)] = 135;
			propStoreList [MenuItemOptions.ShowDomain(32917)] = 136;
			propStoreList [MenuItemOptions.ShowDomain(32434)] = 137;
			propStoreList [MenuItemOptions.ShowDomain(31855)] = 138;
			propStoreList [MenuItemOptions.ShowDomain(32610)] = 139;
			// The argument 31129 also set index 13 near the top. This later line replaces it, so a
			// lookup of that string yields 140, and 13 is not left as a value under that key.
			propStoreList [MenuItemOptions.ShowDomain(31129)] = 140;
			propStoreList [MenuItemOptions.ShowDomain(32834)] = 141;
			propStoreList [MenuItemOptions.ShowDomain(32283)] = 142;
			propStoreList [MenuItemOptions.ShowDomain(32760)] = 143;
			propStoreList [MenuItemOptions.ShowDomain(32677)] = 144;
			propStoreList [MenuItemOptions.ShowDomain(32811)] = 145;
			propStoreList [MenuItemOptions.ShowDomain(32890)] = 146;
			propStoreList [MenuItemOptions.ShowDomain(32240)] = 147;
			propStoreList [MenuItemOptions.ShowDomain(32631)] = 148;
			propStoreList [MenuItemOptions.ShowDomain(32022)] = 149;
			propStoreList [MenuItemOptions.ShowDomain(31993)] = 150;
			propStoreList [MenuItemOptions.ShowDomain(32352)] = 151;
			propStoreList [MenuItemOptions.ShowDomain(32587)] = 152;
			propStoreList [MenuItemOptions.ShowDomain(32488)] = 153;
			propStoreList [MenuItemOptions.ShowDomain(32135)] = 154;
			propStoreList [MenuItemOptions.ShowDomain(32707)] = 155;
			propStoreList [MenuItemOptions.ShowDomain(32662)] = 156;
			propStoreList [MenuItemOptions.ShowDomain(32784)] = 157;
			propStoreList [MenuItemOptions.ShowDomain(32204)] = 158;
			propStoreList [MenuItemOptions.ShowDomain(32991)] = 159;
			propStoreList [MenuItemOptions.ShowDomain(32936)] = 160;
			propStoreList [MenuItemOptions.ShowDomain(32949)] = 161;
			propStoreList [MenuItemOptions.ShowDomain(33015)] = 162;
			propStoreList [MenuItemOptions.ShowDomain(32972)] = 163;
			propStoreList [MenuItemOptions.ShowDomain(33004)] = 164;
			propStoreList [MenuItemOptions.ShowDomain(32429)] = 165;
			propStoreList [MenuItemOptions.ShowDomain(33028)] = 166;
			propStoreList [MenuItemOptions.ShowDomain(33100)] = 167;
			propStoreList [MenuItemOptions.ShowDomain(33045)] = 168;
			propStoreList [MenuItemOptions.ShowDomain(33058)] = 169;
			propStoreList [MenuItemOptions.ShowDomain(33081)] = 170;
			propStoreList [MenuItemOptions.ShowDomain(33168)] = 171;
			propStoreList [MenuItemOptions.ShowDomain(33113)] = 172;
			propStoreList [MenuItemOptions.ShowDomain(33126)] = 173;
			propStoreList [MenuItemOptions.ShowDomain(33149)] = 174;
			propStoreList [MenuItemOptions.ShowDomain(32655)] = 175;
			propStoreList [MenuItemOptions.ShowDomain(33181)] = 176;
			propStoreList [MenuItemOptions.ShowDomain(33249)] = 177;
			propStoreList [MenuItemOptions.ShowDomain(33194)] = 178;
			propStoreList [MenuItemOptions.ShowDomain(33207)] = 179;
			propStoreList [MenuItemOptions.ShowDomain(33262)] = 180;
			propStoreList [MenuItemOptions.ShowDomain(33230)] = 181;
			propStoreList [MenuItemOptions.ShowDomain(32873)] = 182;
			propStoreList [MenuItemOptions.ShowDomain(32470)] = 183;
			propStoreList [MenuItemOptions.ShowDomain(33343)] = 184;
			propStoreList [MenuItemOptions.ShowDomain(33288)] = 185;
			propStoreList [MenuItemOptions.ShowDomain(33301)] = 186;
			propStoreList [MenuItemOptions.ShowDomain(33324)] = 187;
			propStoreList [MenuItemOptions.ShowDomain(33356)] = 188;
			propStoreList [MenuItemOptions.ShowDomain(32696)] = 189;
			propStoreList [MenuItemOptions.ShowDomain(32566)] = 190;
			propStoreList [MenuItemOptions.ShowDomain(33456)] = 191;
			propStoreList [MenuItemOptions.ShowDomain(33401)] = 192;
			propStoreList [MenuItemOptions.ShowDomain(33414)] = 193;
			propStoreList [MenuItemOptions.ShowDomain(33480)] = 194;
			propStoreList [MenuItemOptions.ShowDomain(33437)] = 195;
			propStoreList [MenuItemOptions.ShowDomain(33469)] = 196;
			propStoreList [MenuItemOptions.ShowDomain(32513)] = 197;
			propStoreList [MenuItemOptions.ShowDomain(33493)] = 198;
			propStoreList [MenuItemOptions.ShowDomain(33565)] = 199;
			propStoreList [MenuItemOptions.ShowDomain(33510)] = 200;
			propStoreList [MenuItemOptions.ShowDomain(33523)] = 201;
			propStoreList [MenuItemOptions.ShowDomain(33546)] = 202;
			propStoreList [MenuItemOptions.ShowDomain(33633)] = 203;
			propStoreList [MenuItemOptions.ShowDomain(33578)] = 204;
			propStoreList [MenuItemOptions.ShowDomain(33591)] = 205;
			propStoreList [MenuItemOptions.ShowDomain(33614)] = 206;
			propStoreList [MenuItemOptions.ShowDomain(32866)] = 207;
			propStoreList [MenuItemOptions.ShowDomain(33646)] = 208;
			propStoreList [MenuItemOptions.ShowDomain(33714)] = 209;
			propStoreList [MenuItemOptions.ShowDomain(33659)] = 210;
			propStoreList [MenuItemOptions.ShowDomain(33672)] = 211;
			propStoreList [MenuItemOptions.ShowDomain(33727)] = 212;
			propStoreList [MenuItemOptions.ShowDomain(33695)] = 213;
			propStoreList [MenuItemOptions.ShowDomain(32728)] = 214;
			propStoreList [MenuItemOptions.ShowDomain(32548)] = 215;
			propStoreList [MenuItemOptions.ShowDomain(33808)] = 216;
			propStoreList [MenuItemOptions.ShowDomain(33753)] = 217;
			propStoreList [MenuItemOptions.ShowDomain(33766)] = 218;
			propStoreList [MenuItemOptions.ShowDomain(33789)] = 219;
			propStoreList [MenuItemOptions.ShowDomain(33821)] = 220;
			propStoreList [MenuItemOptions.ShowDomain(32773)] = 221;
			// Final entry, index 222. Repeated arguments account for seven extra assignments: six
			// for 32041 and one for 31129. The table therefore ends with at most 216 keys, or
			// fewer if ShowDomain returns equal strings for different arguments. An entry appended
			// after this line would take 223 to keep the indices in source order.
			propStoreList [MenuItemOptions.ShowDomain(33834)] = 222;
		}
	}
}
