/*
 * Builds a static lookup table from strings to integer indices. Each key comes from
 * ClientSettings.UnregisterIcon called with a numeric argument, and each value is a position from
 * 0 to 222 assigned in line order. The table lives in one static field that stays null until
 * SelectSelection runs. A lookup only works after that call, and each call discards the previous
 * table and builds a new one. Entries are written with the indexer, so a key that turns up again
 * replaces its earlier value instead of raising an error.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Derives from QueueCollection but adds only a private static string-to-index table and the
	/// method that fills it. No instance state is declared here, so every instance of this class
	/// sees the same table.
	/// </summary>
	internal class ResourceContext : QueueCollection
	{
		/// <summary>
		/// Shared by the whole class rather than per instance. It holds null until SelectSelection
		/// assigns it, so reading it before that call gets null and any lookup on it throws a
		/// NullReferenceException. The dictionary uses the default string comparer, so matching is
		/// ordinal and case-sensitive: a key differing only in letter case from a stored one is not
		/// found.
		/// </summary>
		private static Dictionary<string, int> filterInstance;

		/// <summary>
		/// Rebuilds the table from scratch on each call. It resolves each key through
		/// ClientSettings.UnregisterIcon and stores it against the next index in sequence. The
		/// values run from 0 to 222, which is 223 assignments. There are at most that many distinct
		/// keys, and fewer whenever two calls produce equal strings. There is no locking, so two
		/// threads running this at once could each build a table, and the field keeps whichever
		/// assignment lands last.
		/// </summary>
		private static void SelectSelection()
		{
			// Creating a new dictionary here, rather than clearing the old one, means code still
			// holding the previous instance keeps its old contents. A second call therefore does
			// not merge with or add to earlier results.
			filterInstance = new Dictionary<string, int>();
			// Index 0 is the first entry. If UnregisterIcon returned null for any argument, the
			// Dictionary indexer would throw ArgumentNullException at that line and stop the rest
			// of the table from being filled. The field would then hold a partly built dictionary.
			filterInstance[ClientSettings.UnregisterIcon(30922)] = 0;
			filterInstance[ClientSettings.UnregisterIcon(30933)] = 1;
			filterInstance[ClientSettings.UnregisterIcon(30946)] = 2;
			filterInstance[ClientSettings.UnregisterIcon(30963)] = 3;
			filterInstance[ClientSettings.UnregisterIcon(30984)] = 4;
			filterInstance[ClientSettings.UnregisterIcon(30997)] = 5;
			filterInstance[ClientSettings.UnregisterIcon(31012)] = 6;
			filterInstance[ClientSettings.UnregisterIcon(31807)] = 7;
			filterInstance[ClientSettings.UnregisterIcon(31052)] = 8;
			filterInstance[ClientSettings.UnregisterIcon(31071)] = 9;
			filterInstance[ClientSettings.UnregisterIcon(31092)] = 10;
			filterInstance[ClientSettings.UnregisterIcon(31109)] = 11;
			filterInstance[ClientSettings.UnregisterIcon(31118)] = 12;
			filterInstance[ClientSettings.UnregisterIcon(31129)] = 13;
			filterInstance[ClientSettings.UnregisterIcon(31142)] = 14;
			filterInstance[ClientSettings.UnregisterIcon(31155)] = 15;
			filterInstance[ClientSettings.UnregisterIcon(31166)] = 16;
			filterInstance[ClientSettings.UnregisterIcon(31175)] = 17;
			filterInstance[ClientSettings.UnregisterIcon(31182)] = 18;
			filterInstance[ClientSettings.UnregisterIcon(31189)] = 19;
			filterInstance[ClientSettings.UnregisterIcon(31200)] = 20;
			filterInstance[ClientSettings.UnregisterIcon(31209)] = 21;
			filterInstance[ClientSettings.UnregisterIcon(31218)] = 22;
			filterInstance[ClientSettings.UnregisterIcon(31225)] = 23;
			filterInstance[ClientSettings.UnregisterIcon(31236)] = 24;
			filterInstance[ClientSettings.UnregisterIcon(31247)] = 25;
			filterInstance[ClientSettings.UnregisterIcon(31256)] = 26;
			filterInstance[ClientSettings.UnregisterIcon(31267)] = 27;
			filterInstance[ClientSettings.UnregisterIcon(31286)] = 28;
			filterInstance[ClientSettings.UnregisterIcon(31295)] = 29;
			filterInstance[ClientSettings.UnregisterIcon(31306)] = 30;
			filterInstance[ClientSettings.UnregisterIcon(31321)] = 31;
			filterInstance[ClientSettings.UnregisterIcon(31338)] = 32;
			filterInstance[ClientSettings.UnregisterIcon(31343)] = 33;
			filterInstance[ClientSettings.UnregisterIcon(31346)] = 34;
			filterInstance[ClientSettings.UnregisterIcon(31349)] = 35;
			filterInstance[ClientSettings.UnregisterIcon(31352)] = 36;
			filterInstance[ClientSettings.UnregisterIcon(31355)] = 37;
			filterInstance[ClientSettings.UnregisterIcon(31358)] = 38;
			filterInstance[ClientSettings.UnregisterIcon(31361)] = 39;
			// The values keep the same +1 sequence even where the argument breaks the pattern of
			// nearby lines. The index depends only on the line's position, not on the argument
			// passed in.
			filterInstance[ClientSettings.UnregisterIcon(166)] = 40;
			filterInstance[ClientSettings.UnregisterIcon(31364)] = 41;
			filterInstance[ClientSettings.UnregisterIcon(31367)] = 42;
			filterInstance[ClientSettings.UnregisterIcon(31370)] = 43;
			filterInstance[ClientSettings.UnregisterIcon(31373)] = 44;
			filterInstance[ClientSettings.UnregisterIcon(31376)] = 45;
			filterInstance[ClientSettings.UnregisterIcon(31379)] = 46;
			filterInstance[ClientSettings.UnregisterIcon(31382)] = 47;
			filterInstance[ClientSettings.UnregisterIcon(31385)] = 48;
			filterInstance[ClientSettings.UnregisterIcon(31388)] = 49;
			filterInstance[ClientSettings.UnregisterIcon(31391)] = 50;
			filterInstance[ClientSettings.UnregisterIcon(31394)] = 51;
			filterInstance[ClientSettings.UnregisterIcon(31397)] = 52;
			filterInstance[ClientSettings.UnregisterIcon(31400)] = 53;
			filterInstance[ClientSettings.UnregisterIcon(163)] = 54;
			filterInstance[ClientSettings.UnregisterIcon(31403)] = 55;
			filterInstance[ClientSettings.UnregisterIcon(31406)] = 56;
			filterInstance[ClientSettings.UnregisterIcon(31409)] = 57;
			filterInstance[ClientSettings.UnregisterIcon(31412)] = 58;
			filterInstance[ClientSettings.UnregisterIcon(31415)] = 59;
			filterInstance[ClientSettings.UnregisterIcon(31438)] = 60;
			filterInstance[ClientSettings.UnregisterIcon(31457)] = 61;
			filterInstance[ClientSettings.UnregisterIcon(31482)] = 62;
			filterInstance[ClientSettings.UnregisterIcon(31505)] = 63;
			filterInstance[ClientSettings.UnregisterIcon(32229)] = 64;
			filterInstance[ClientSettings.UnregisterIcon(31545)] = 65;
			filterInstance[ClientSettings.UnregisterIcon(31548)] = 66;
			filterInstance[ClientSettings.UnregisterIcon(31551)] = 67;
			filterInstance[ClientSettings.UnregisterIcon(31554)] = 68;
			filterInstance[ClientSettings.UnregisterIcon(31557)] = 69;
			filterInstance[ClientSettings.UnregisterIcon(31560)] = 70;
			filterInstance[ClientSettings.UnregisterIcon(31563)] = 71;
			filterInstance[ClientSettings.UnregisterIcon(31566)] = 72;
			filterInstance[ClientSettings.UnregisterIcon(31569)] = 73;
			filterInstance[ClientSettings.UnregisterIcon(31572)] = 74;
			filterInstance[ClientSettings.UnregisterIcon(31575)] = 75;
			filterInstance[ClientSettings.UnregisterIcon(31578)] = 76;
			filterInstance[ClientSettings.UnregisterIcon(31581)] = 77;
			filterInstance[ClientSettings.UnregisterIcon(31584)] = 78;
			filterInstance[ClientSettings.UnregisterIcon(31587)] = 79;
			filterInstance[ClientSettings.UnregisterIcon(31590)] = 80;
			filterInstance[ClientSettings.UnregisterIcon(31593)] = 81;
			filterInstance[ClientSettings.UnregisterIcon(31596)] = 82;
			filterInstance[ClientSettings.UnregisterIcon(31599)] = 83;
			filterInstance[ClientSettings.UnregisterIcon(31602)] = 84;
			filterInstance[ClientSettings.UnregisterIcon(31605)] = 85;
			filterInstance[ClientSettings.UnregisterIcon(31608)] = 86;
			filterInstance[ClientSettings.UnregisterIcon(31611)] = 87;
			filterInstance[ClientSettings.UnregisterIcon(31614)] = 88;
			filterInstance[ClientSettings.UnregisterIcon(31617)] = 89;
			filterInstance[ClientSettings.UnregisterIcon(31620)] = 90;
			filterInstance[ClientSettings.UnregisterIcon(31623)] = 91;
			filterInstance[ClientSettings.UnregisterIcon(31642)] = 92;
			filterInstance[ClientSettings.UnregisterIcon(31649)] = 93;
			filterInstance[ClientSettings.UnregisterIcon(31670)] = 94;
			// The argument 32041 first appears here with index 95 and appears again for 97, 109,
			// 111, 112, 117 and 125. If UnregisterIcon gives the same string for the same
			// argument, each repeat overwrites the stored value. Index 95 then becomes unreachable
			// by lookup.
			filterInstance[ClientSettings.UnregisterIcon(32041)] = 95;
			filterInstance[ClientSettings.UnregisterIcon(38015)] = 96;
			// Same argument as the line producing index 95, so under equal strings this assignment
			// overwrites it. The key then maps to 97 until the next repeat further down.
			filterInstance[ClientSettings.UnregisterIcon(32041)] = 97;
			filterInstance[ClientSettings.UnregisterIcon(32054)] = 98;
			filterInstance[ClientSettings.UnregisterIcon(31762)] = 99;
			filterInstance[ClientSettings.UnregisterIcon(32083)] = 100;
			filterInstance[ClientSettings.UnregisterIcon(32164)] = 101;
			filterInstance[ClientSettings.UnregisterIcon(31961)] = 102;
			filterInstance[ClientSettings.UnregisterIcon(31974)] = 103;
			filterInstance[ClientSettings.UnregisterIcon(32251)] = 104;
			filterInstance[ClientSettings.UnregisterIcon(32181)] = 105;
			filterInstance[ClientSettings.UnregisterIcon(33275)] = 106;
			filterInstance[ClientSettings.UnregisterIcon(31882)] = 107;
			filterInstance[ClientSettings.UnregisterIcon(32483)] = 108;
			// Another repeat of 32041. Traced under equal strings, the value for that key goes 95,
			// 97, 109, 111 and then 112 within a few lines.
			filterInstance[ClientSettings.UnregisterIcon(32041)] = 109;
			filterInstance[ClientSettings.UnregisterIcon(33388)] = 110;
			filterInstance[ClientSettings.UnregisterIcon(32041)] = 111;
			filterInstance[ClientSettings.UnregisterIcon(32041)] = 112;
			filterInstance[ClientSettings.UnregisterIcon(31526)] = 113;
			filterInstance[ClientSettings.UnregisterIcon(31031)] = 114;
			filterInstance[ClientSettings.UnregisterIcon(31830)] = 115;
			filterInstance[ClientSettings.UnregisterIcon(32108)] = 116;
			filterInstance[ClientSettings.UnregisterIcon(32041)] = 117;
			filterInstance[ClientSettings.UnregisterIcon(31948)] = 118;
			filterInstance[ClientSettings.UnregisterIcon(32416)] = 119;
			filterInstance[ClientSettings.UnregisterIcon(32272)] = 120;
			filterInstance[ClientSettings.UnregisterIcon(32636)] = 121;
			filterInstance[ClientSettings.UnregisterIcon(33740)] = 122;
			filterInstance[ClientSettings.UnregisterIcon(31909)] = 123;
			filterInstance[ClientSettings.UnregisterIcon(32561)] = 124;
			// Last assignment for argument 32041. If the strings are equal, a lookup of that key
			// after the method finishes returns 125. None of 95, 97, 109, 111, 112 or 117 can then
			// be obtained as a value.
			filterInstance[ClientSettings.UnregisterIcon(32041)] = 125;
			filterInstance[ClientSettings.UnregisterIcon(33853)] = 126;
			filterInstance[ClientSettings.UnregisterIcon(33369)] = 127;
			filterInstance[ClientSettings.UnregisterIcon(31691)] = 128;
			filterInstance[ClientSettings.UnregisterIcon(31712)] = 129;
			filterInstance[ClientSettings.UnregisterIcon(31721)] = 130;
			filterInstance[ClientSettings.UnregisterIcon(31790)] = 131;
			filterInstance[ClientSettings.UnregisterIcon(31755)] = 132;
			filterInstance[ClientSettings.UnregisterIcon(32741)] = 133;
			filterInstance[ClientSettings.UnregisterIcon(31775)] = 134;
			filterInstance[ClientSettings.UnregisterIcon(32326)] = 135;
			filterInstance[ClientSettings.UnregisterIcon(32917)] = 136;
			filterInstance[ClientSettings.UnregisterIcon(32434)] = 137;
			filterInstance[ClientSettings.UnregisterIcon(31855)] = 138;
			filterInstance[ClientSettings.UnregisterIcon(32610)] = 139;
			// Repeats argument 31129, which first set index 13 near the top. Under equal strings
			// the key ends at 140 and index 13 has no key that maps to it. Because of repeats like
			// this, the key count can be smaller than the highest value plus one, so the two
			// should not be treated as equal.
			filterInstance[ClientSettings.UnregisterIcon(31129)] = 140;
			filterInstance[ClientSettings.UnregisterIcon(32834)] = 141;
			filterInstance[ClientSettings.UnregisterIcon(32283)] = 142;
			filterInstance[ClientSettings.UnregisterIcon(32760)] = 143;
			filterInstance[ClientSettings.UnregisterIcon(32677)] = 144;
			filterInstance[ClientSettings.UnregisterIcon(32811)] = 145;
			filterInstance[ClientSettings.UnregisterIcon(32890)] = 146;
			filterInstance[ClientSettings.UnregisterIcon(32240)] = 147;
			filterInstance[ClientSettings.UnregisterIcon(32631)] = 148;
			filterInstance[ClientSettings.UnregisterIcon(32022)] = 149;
			filterInstance[ClientSettings.UnregisterIcon(31993)] = 150;
			filterInstance[ClientSettings.UnregisterIcon(32352)] = 151;
			filterInstance[ClientSettings.UnregisterIcon(32587)] = 152;
			filterInstance[ClientSettings.UnregisterIcon(32488)] = 153;
			filterInstance[ClientSettings.UnregisterIcon(32135)] = 154;
			filterInstance[ClientSettings.UnregisterIcon(32707)] = 155;
			filterInstance[ClientSettings.UnregisterIcon(32662)] = 156;
			filterInstance[ClientSettings.UnregisterIcon(32784)] = 157;
			filterInstance[ClientSettings.UnregisterIcon(32204)] = 158;
			filterInstance[ClientSettings.UnregisterIcon(32991)] = 159;
			filterInstance[ClientSettings.UnregisterIcon(32936)] = 160;
			filterInstance[ClientSettings.UnregisterIcon(32949)] = 161;
			filterInstance[ClientSettings.UnregisterIcon(33015)] = 162;
			filterInstance[ClientSettings.UnregisterIcon(32972)] = 163;
			filterInstance[ClientSettings.UnregisterIcon(33004)] = 164;
			filterInstance[ClientSettings.UnregisterIcon(32429)] = 165;
			filterInstance[ClientSettings.UnregisterIcon(33028)] = 166;
			filterInstance[ClientSettings.UnregisterIcon(33100)] = 167;
			filterInstance[ClientSettings.UnregisterIcon(33045)] = 168;
			filterInstance[ClientSettings.UnregisterIcon(33058)] = 169;
			filterInstance[ClientSettings.UnregisterIcon(33081)] = 170;
			filterInstance[ClientSettings.UnregisterIcon(33168)] = 171;
			filterInstance[ClientSettings.UnregisterIcon(33113)] = 172;
			filterInstance[ClientSettings.UnregisterIcon(33126)] = 173;
			filterInstance[ClientSettings.UnregisterIcon(33149)] = 174;
			filterInstance[ClientSettings.UnregisterIcon(32655)] = 175;
			filterInstance[ClientSettings.UnregisterIcon(33181)] = 176;
			filterInstance[ClientSettings.UnregisterIcon(33249)] = 177;
			filterInstance[ClientSettings.UnregisterIcon(33194)] = 178;
			filterInstance[ClientSettings.UnregisterIcon(33207)] = 179;
			filterInstance[ClientSettings.UnregisterIcon(33262)] = 180;
			filterInstance[ClientSettings.UnregisterIcon(33230)] = 181;
			filterInstance[ClientSettings.UnregisterIcon(32873)] = 182;
			filterInstance[ClientSettings.UnregisterIcon(32470)] = 183;
			filterInstance[ClientSettings.UnregisterIcon(33343)] = 184;
			filterInstance[ClientSettings.UnregisterIcon(33288)] = 185;
			filterInstance[ClientSettings.UnregisterIcon(33301)] = 186;
			filterInstance[ClientSettings.UnregisterIcon(33324)] = 187;
			filterInstance[ClientSettings.UnregisterIcon(33356)] = 188;
			filterInstance[ClientSettings.UnregisterIcon(32696)] = 189;
			filterInstance[ClientSettings.UnregisterIcon(32566)] = 190;
			filterInstance[ClientSettings.UnregisterIcon(33456)] = 191;
			filterInstance[ClientSettings.UnregisterIcon(33401)] = 192;
			filterInstance[ClientSettings.UnregisterIcon(33414)] = 193;
			filterInstance[ClientSettings.UnregisterIcon(33480)] = 194;
			filterInstance[ClientSettings.UnregisterIcon(33437)] = 195;
			filterInstance[ClientSettings.UnregisterIcon(33469)] = 196;
			filterInstance[ClientSettings.UnregisterIcon(32513)] = 197;
			filterInstance[ClientSettings.UnregisterIcon(33493)] = 198;
			filterInstance[ClientSettings.UnregisterIcon(33565)] = 199;
			filterInstance[ClientSettings.UnregisterIcon(33510)] = 200;
			filterInstance[ClientSettings.UnregisterIcon(33523)] = 201;
			filterInstance[ClientSettings.UnregisterIcon(33546)] = 202;
			filterInstance[ClientSettings.UnregisterIcon(33633)] = 203;
			filterInstance[ClientSettings.UnregisterIcon(33578)] = 204;
			filterInstance[ClientSettings.UnregisterIcon(33591)] = 205;
			filterInstance[ClientSettings.UnregisterIcon(33614)] = 206;
			filterInstance[ClientSettings.UnregisterIcon(32866)] = 207;
			filterInstance[ClientSettings.UnregisterIcon(33646)] = 208;
			filterInstance[ClientSettings.UnregisterIcon(33714)] = 209;
			filterInstance[ClientSettings.UnregisterIcon(33659)] = 210;
			filterInstance[ClientSettings.UnregisterIcon(33672)] = 211;
			filterInstance[ClientSettings.UnregisterIcon(33727)] = 212;
			filterInstance[ClientSettings.UnregisterIcon(33695)] = 213;
			filterInstance[ClientSettings.UnregisterIcon(32728)] = 214;
			filterInstance[ClientSettings.UnregisterIcon(32548)] = 215;
			filterInstance[ClientSettings.UnregisterIcon(33808)] = 216;
			filterInstance[ClientSettings.UnregisterIcon(33753)] = 217;
			filterInstance[ClientSettings.UnregisterIcon(33766)] = 218;
			filterInstance[ClientSettings.UnregisterIcon(33789)] = 219;
			filterInstance[ClientSettings.UnregisterIcon(33821)] = 220;
			filterInstance[ClientSettings.UnregisterIcon(32773)] = 221;
			// Final entry, giving the highest index, 222. Adding an entry means appending it here
			// with 223. Reordering earlier lines changes which value a key receives, and it
			// changes which of two equal keys wins, because the later line always takes effect.
			filterInstance[ClientSettings.UnregisterIcon(33834)] = 222;
		}
	}
}
