/*
 * Builds a lookup table that turns strings into small integers. GenerateBuilder replaces the
 * static field activeUri with a new Dictionary<string, int> and fills it with 223 assignments.
 * Each key is the string PageSerializer.UpdateCommand returns for a fixed integer argument, and
 * each value is that assignment's position, from 0 to 222. With the table built, one of those
 * strings can be turned into its integer by a single hash lookup, such as TryGetValue. Because the
 * method is static and private, only members of BookmarkToken can call it to rebuild the table.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using MivaFen;
using MivaFen.Graphics;


namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class BookmarkToken : PluginInvoker
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the new dictionary left in
		/// activeUri. Calling it again throws away the earlier table, and any entries added to it,
		/// in favour of a freshly built one with the same assignments.
		/// </summary>
		static void GenerateBuilder()
		{
	// The field is replaced before any entry is added, so the new table is visible while it is
	// still being filled. If UpdateCommand throws, or returns null (a null key makes the
	// Dictionary indexer throw ArgumentNullException), the method stops part way and activeUri
	// keeps only the entries added up to that point.
	activeUri = new System.Collections.Generic.Dictionary<string, int>();
			// Entries use indexer assignment rather than Add, so a key that is already present is
			// overwritten instead of raising an exception. The default string comparer is ordinal
			// and case-sensitive, so two keys that differ only in letter case are separate
			// entries.
			activeUri[PageSerializer.UpdateCommand(30922)] = 0;
			activeUri[PageSerializer.UpdateCommand(30933)] = 1;
			activeUri[PageSerializer.UpdateCommand(30946)] = 2;
			activeUri[PageSerializer.UpdateCommand(30963)] = 3;
			activeUri[PageSerializer.UpdateCommand(30984)] = 4;
			activeUri[PageSerializer.UpdateCommand(30997)] = 5;
			activeUri[PageSerializer.UpdateCommand(31012)] = 6;
			activeUri[PageSerializer.UpdateCommand(31807)] = 7;
			activeUri[PageSerializer.UpdateCommand(31052)] = 8;
			activeUri[PageSerializer.UpdateCommand(31071)] = 9;
			activeUri[PageSerializer.UpdateCommand(31092)] = 10;
			activeUri[PageSerializer.UpdateCommand(31109)] = 11;
			activeUri[PageSerializer.UpdateCommand(31118)] = 12;
			activeUri[PageSerializer.UpdateCommand(31129)] = 13;
			activeUri[PageSerializer.UpdateCommand(31142)] = 14;
			activeUri[PageSerializer.UpdateCommand(31155)] = 15;
			activeUri[PageSerializer.UpdateCommand(31166)] = 16;
			activeUri[PageSerializer.UpdateCommand(31175)] = 17;
			activeUri[PageSerializer.UpdateCommand(31182)] = 18;
			activeUri[PageSerializer.UpdateCommand(31189)] = 19;
			activeUri[PageSerializer.UpdateCommand(31200)] = 20;
			activeUri[PageSerializer.UpdateCommand(31209)] = 21;
			activeUri[PageSerializer.UpdateCommand(31218)] = 22;
			activeUri[PageSerializer.UpdateCommand(31225)] = 23;
			activeUri[PageSerializer.UpdateCommand(31236)] = 24;
			activeUri[PageSerializer.UpdateCommand(31247)] = 25;
			activeUri[PageSerializer.UpdateCommand(31256)] = 26;
			activeUri[PageSerializer.UpdateCommand(31267)] = 27;
			activeUri[PageSerializer.UpdateCommand(31286)] = 28;
			activeUri[PageSerializer.UpdateCommand(31295)] = 29;
			activeUri[PageSerializer.UpdateCommand(31306)] = 30;
			activeUri[PageSerializer.UpdateCommand(31321)] = 31;
			activeUri[PageSerializer.UpdateCommand(31338)] = 32;
			activeUri[PageSerializer.UpdateCommand(31343)] = 33;
			activeUri[PageSerializer.UpdateCommand(31346)] = 34;
			activeUri[PageSerializer.UpdateCommand(31349)] = 35;
			activeUri[PageSerializer.UpdateCommand(31352)] = 36;
			activeUri[PageSerializer.UpdateCommand(31355)] = 37;
			activeUri[PageSerializer.UpdateCommand(31358)] = 38;
			activeUri[PageSerializer.UpdateCommand(31361)] = 39;
			// The argument here is far outside the run of neighbouring arguments, but the value is
			// still 40, the next position. Values follow the order of the assignments, not the
			// size of the argument, so moving or inserting a line renumbers every entry after it.
			activeUri[PageSerializer.UpdateCommand(166)] = 40;
			activeUri[PageSerializer.UpdateCommand(31364)] = 41;
			activeUri[PageSerializer.UpdateCommand(31367)] = 42;
			activeUri[PageSerializer.UpdateCommand(31370)] = 43;
			activeUri[PageSerializer.UpdateCommand(31373)] = 44;
			activeUri[PageSerializer.UpdateCommand(31376)] = 45;
			activeUri[PageSerializer.UpdateCommand(31379)] = 46;
			activeUri[PageSerializer.UpdateCommand(31382)] = 47;
			activeUri[PageSerializer.UpdateCommand(31385)] = 48;
			activeUri[PageSerializer.UpdateCommand(31388)] = 49;
			activeUri[PageSerializer.UpdateCommand(31391)] = 50;
			activeUri[PageSerializer.UpdateCommand(31394)] = 51;
			activeUri[PageSerializer.UpdateCommand(31397)] = 52;
			activeUri[PageSerializer.UpdateCommand(31400)] = 53;
			// This is a second small, out-of-run argument, and again only its position decides the
			// value, here 54.
			activeUri[PageSerializer.UpdateCommand(163)] = 54;
			activeUri[PageSerializer.UpdateCommand(31403)] = 55;
			activeUri[PageSerializer.UpdateCommand(31406)] = 56;
			activeUri[PageSerializer.UpdateCommand(31409)] = 57;
			activeUri[PageSerializer.UpdateCommand(31412)] = 58;
			activeUri[PageSerializer.UpdateCommand(31415)] = 59;
			activeUri[PageSerializer.UpdateCommand(31438)] = 60;
			activeUri[PageSerializer.UpdateCommand(31457)] = 61;
			activeUri[PageSerializer.UpdateCommand(31482)] = 62;
			activeUri[PageSerializer.UpdateCommand(31505)] = 63;
			activeUri[PageSerializer.UpdateCommand(32229)] = 64;
			activeUri[PageSerializer.UpdateCommand(31545)] = 65;
			activeUri[PageSerializer.UpdateCommand(31548)] = 66;
			activeUri[PageSerializer.UpdateCommand(31551)] = 67;
			activeUri[PageSerializer.UpdateCommand(31554)] = 68;
			activeUri[PageSerializer.UpdateCommand(31557)] = 69;
			activeUri[PageSerializer.UpdateCommand(31560)] = 70;
			activeUri[PageSerializer.UpdateCommand(31563)] = 71;
			activeUri[PageSerializer.UpdateCommand(31566)] = 72;
			activeUri[PageSerializer.UpdateCommand(31569)] = 73;
			activeUri[PageSerializer.UpdateCommand(31572)] = 74;
			activeUri[PageSerializer.UpdateCommand(31575)] = 75;
			activeUri[PageSerializer.UpdateCommand(31578)] = 76;
			activeUri[PageSerializer.UpdateCommand(31581)] = 77;
			activeUri[PageSerializer.UpdateCommand(31584)] = 78;
			activeUri[PageSerializer.UpdateCommand(31587)] = 79;
			activeUri[PageSerializer.UpdateCommand(31590)] = 80;
			activeUri[PageSerializer.UpdateCommand(31593)] = 81;
			activeUri[PageSerializer.UpdateCommand(31596)] = 82;
			activeUri[PageSerializer.UpdateCommand(31599)] = 83;
			activeUri[PageSerializer.UpdateCommand(31602)] = 84;
			activeUri[PageSerializer.UpdateCommand(31605)] = 85;
			activeUri[PageSerializer.UpdateCommand(31608)] = 86;
			activeUri[PageSerializer.UpdateCommand(31611)] = 87;
			activeUri[PageSerializer.UpdateCommand(31614)] = 88;
			activeUri[PageSerializer.UpdateCommand(31617)] = 89;
			activeUri[PageSerializer.UpdateCommand(31620)] = 90;
			activeUri[PageSerializer.UpdateCommand(31623)] = 91;
			activeUri[PageSerializer.UpdateCommand(31642)] = 92;
			activeUri[PageSerializer.UpdateCommand(31649)] = 93;
			activeUri[PageSerializer.UpdateCommand(31670)] = 94;
			// The argument 32041 is used seven times, for values 95, 97, 109, 111, 112, 117 and
			// 125. If UpdateCommand returns the same string for the same argument, each later
			// assignment overwrites the earlier one, and only the last survives.
			activeUri[PageSerializer.UpdateCommand(32041)] = 95;
			activeUri[PageSerializer.UpdateCommand(38015)] = 96;
			// This second use of 32041 replaces the value 95 stored two lines earlier with 97. A
			// lookup of that string never yields 95 after this method finishes.
			activeUri[PageSerializer.UpdateCommand(32041)] = 97;
			activeUri[PageSerializer.UpdateCommand(32054)] = 98;
			activeUri[PageSerializer.UpdateCommand(31762)] = 99;
			activeUri[PageSerializer.UpdateCommand(32083)] = 100;
			activeUri[PageSerializer.UpdateCommand(32164)] = 101;
			activeUri[PageSerializer.UpdateCommand(31961)] = 102;
			activeUri[PageSerializer.UpdateCommand(31974)] = 103;
			activeUri[PageSerializer.UpdateCommand(32251)] = 104;
			activeUri[PageSerializer.UpdateCommand(32181)] = 105;
			activeUri[PageSerializer.UpdateCommand(33275)] = 106;
			activeUri[PageSerializer.UpdateCommand(31882)] = 107;
			activeUri[PageSerializer.UpdateCommand(32483)] = 108;
			// Worked trace for the repeated key: after the assignments for 95, 97 and now 109, the
			// entry holds 109. It will be overwritten three more times below.
			activeUri[PageSerializer.UpdateCommand(32041)] = 109;
			activeUri[PageSerializer.UpdateCommand(33388)] = 110;
			activeUri[PageSerializer.UpdateCommand(32041)] = 111;
			// Two consecutive assignments with the same argument leave 112 in the entry, and 111
			// from the line above disappears at once.
			activeUri[PageSerializer.UpdateCommand(32041)] = 112;
			activeUri[PageSerializer.UpdateCommand(31526)] = 113;
			// This argument is smaller than nearly all the others, yet it sits here and gets 114.
			// Sorting these lines by argument would change most of the values that lookups return.
			activeUri[PageSerializer.UpdateCommand(31031)] = 114;
			activeUri[PageSerializer.UpdateCommand(31830)] = 115;
			activeUri[PageSerializer.UpdateCommand(32108)] = 116;
			activeUri[PageSerializer.UpdateCommand(32041)] = 117;
			activeUri[PageSerializer.UpdateCommand(31948)] = 118;
			activeUri[PageSerializer.UpdateCommand(32416)] = 119;
			activeUri[PageSerializer.UpdateCommand(32272)] = 120;
			activeUri[PageSerializer.UpdateCommand(32636)] = 121;
			activeUri[PageSerializer.UpdateCommand(33740)] = 122;
			activeUri[PageSerializer.UpdateCommand(31909)] = 123;
			activeUri[PageSerializer.UpdateCommand(32561)] = 124;
			// This is the last use of 32041, so 125 is the value that key finally keeps. If all
			// seven calls return equal strings, the values 95, 97, 109, 111, 112 and 117 end up
			// with no key. The dictionary's Count is then six less than the number of assignments.
			activeUri[PageSerializer.UpdateCommand(32041)] = 125;
			activeUri[PageSerializer.UpdateCommand(33853)] = 126;
			activeUri[PageSerializer.UpdateCommand(33369)] = 127;
			activeUri[PageSerializer.UpdateCommand(31691)] = 128;
			activeUri[PageSerializer.UpdateCommand(31712)] = 129;
			activeUri[PageSerializer.UpdateCommand(31721)] = 130;
			activeUri[PageSerializer.UpdateCommand(31790)] = 131;
			activeUri[PageSerializer.UpdateCommand(31755)] = 132;
			activeUri[PageSerializer.UpdateCommand(32741)] = 133;
			activeUri[PageSerializer.UpdateCommand(31775)] = 134;
			activeUri[PageSerializer.UpdateCommand(32326)] = 135;
			activeUri[PageSerializer.UpdateCommand(32917)] = 136;
			activeUri[PageSerializer.UpdateCommand(32434)] = 137;
			activeUri[PageSerializer.UpdateCommand(31855)] = 138;
			activeUri[PageSerializer.UpdateCommand(32610)] = 139;
			activeUri[PageSerializer.UpdateCommand(32855)] = 140;
			activeUri[PageSerializer.UpdateCommand(32834)] = 141;
			activeUri[PageSerializer.UpdateCommand(32283)] = 142;
			activeUri[PageSerializer.UpdateCommand(32760)] = 143;
			activeUri[PageSerializer.UpdateCommand(32677)] = 144;
			activeUri[PageSerializer.UpdateCommand(32811)] = 145;
			activeUri[PageSerializer.UpdateCommand(32890)] = 146;
			activeUri[PageSerializer.UpdateCommand(32240)] = 147;
			activeUri[PageSerializer.UpdateCommand(32631)] = 148;
			activeUri[PageSerializer.UpdateCommand(32022)] = 149;
			activeUri[PageSerializer.UpdateCommand(31993)] = 150;
			activeUri[PageSerializer.UpdateCommand(32352)] = 151;
			activeUri[PageSerializer.UpdateCommand(32587)] = 152;
			activeUri[PageSerializer.UpdateCommand(32488)] = 153;
			activeUri[PageSerializer.UpdateCommand(32135)] = 154;
			activeUri[PageSerializer.UpdateCommand(32707)] = 155;
			activeUri[PageSerializer.UpdateCommand(32662)] = 156;
			activeUri[PageSerializer.UpdateCommand(32784)] = 157;
			activeUri[PageSerializer.UpdateCommand(32204)] = 158;
			activeUri[PageSerializer.UpdateCommand(32991)] = 159;
			activeUri[PageSerializer.UpdateCommand(32936)] = 160;
			activeUri[PageSerializer.UpdateCommand(32949)] = 161;
			activeUri[PageSerializer.UpdateCommand(33015)] = 162;
			activeUri[PageSerializer.UpdateCommand(32972)] = 163;
			activeUri[PageSerializer.UpdateCommand(33004)] = 164;
			activeUri[PageSerializer.UpdateCommand(32429)] = 165;
			activeUri[PageSerializer.UpdateCommand(33028)] = 166;
			activeUri[PageSerializer.UpdateCommand(33100)] = 167;
			activeUri[PageSerializer.UpdateCommand(33045)] = 168;
			activeUri[PageSerializer.UpdateCommand(33058)] = 169;
			activeUri[PageSerializer.UpdateCommand(33081)] = 170;
			activeUri[PageSerializer.UpdateCommand(33168)] = 171;
			activeUri[PageSerializer.UpdateCommand(33113)] = 172;
			activeUri[PageSerializer.UpdateCommand(33126)] = 173;
			activeUri[PageSerializer.UpdateCommand(33149)] = 174;
			activeUri[PageSerializer.UpdateCommand(32655)] = 175;
			activeUri[PageSerializer.UpdateCommand(33181)] = 176;
			activeUri[PageSerializer.UpdateCommand(33249)] = 177;
			activeUri[PageSerializer.UpdateCommand(33194)] = 178;
			activeUri[PageSerializer.UpdateCommand(33207)] = 179;
			activeUri[PageSerializer.UpdateCommand(33262)] = 180;
			activeUri[PageSerializer.UpdateCommand(33230)] = 181;
			activeUri[PageSerializer.UpdateCommand(32873)] = 182;
			activeUri[PageSerializer.UpdateCommand(32470)] = 183;
			// Values keep rising by one per line through this last stretch, so an entry's value
			// still equals the number of assignments that come before it.
			activeUri[PageSerializer.UpdateCommand(33343)] = 184;
			activeUri[PageSerializer.UpdateCommand(33288)] = 185;
			activeUri[PageSerializer.UpdateCommand(33301)] = 186;
			activeUri[PageSerializer.UpdateCommand(33324)] = 187;
			activeUri[PageSerializer.UpdateCommand(33356)] = 188;
			activeUri[PageSerializer.UpdateCommand(32696)] = 189;
			activeUri[PageSerializer.UpdateCommand(32566)] = 190;
			activeUri[PageSerializer.UpdateCommand(33456)] = 191;
			activeUri[PageSerializer.UpdateCommand(33401)] = 192;
			activeUri[PageSerializer.UpdateCommand(33414)] = 193;
			activeUri[PageSerializer.UpdateCommand(33480)] = 194;
			activeUri[PageSerializer.UpdateCommand(33437)] = 195;
			activeUri[PageSerializer.UpdateCommand(33469)] = 196;
			activeUri[PageSerializer.UpdateCommand(32513)] = 197;
			activeUri[PageSerializer.UpdateCommand(33493)] = 198;
			activeUri[PageSerializer.UpdateCommand(33565)] = 199;
			activeUri[PageSerializer.UpdateCommand(33510)] = 200;
			activeUri[PageSerializer.UpdateCommand(33523)] = 201;
			activeUri[PageSerializer.UpdateCommand(33546)] = 202;
			activeUri[PageSerializer.UpdateCommand(33633)] = 203;
			activeUri[PageSerializer.UpdateCommand(33578)] = 204;
			activeUri[PageSerializer.UpdateCommand(33591)] = 205;
			activeUri[PageSerializer.UpdateCommand(33614)] = 206;
			activeUri[PageSerializer.UpdateCommand(32866)] = 207;
			activeUri[PageSerializer.UpdateCommand(33646)] = 208;
			activeUri[PageSerializer.UpdateCommand(33714)] = 209;
			activeUri[PageSerializer.UpdateCommand(33659)] = 210;
			activeUri[PageSerializer.UpdateCommand(33672)] = 211;
			activeUri[PageSerializer.UpdateCommand(33727)] = 212;
			activeUri[PageSerializer.UpdateCommand(33695)] = 213;
			activeUri[PageSerializer.UpdateCommand(32728)] = 214;
			activeUri[PageSerializer.UpdateCommand(32548)] = 215;
			activeUri[PageSerializer.UpdateCommand(33808)] = 216;
			activeUri[PageSerializer.UpdateCommand(33753)] = 217;
			activeUri[PageSerializer.UpdateCommand(33766)] = 218;
			activeUri[PageSerializer.UpdateCommand(33789)] = 219;
			activeUri[PageSerializer.UpdateCommand(33821)] = 220;
			activeUri[PageSerializer.UpdateCommand(32773)] = 221;
			// This is the final assignment and gives the highest value, 222. With 223 assignments
			// and six of them reusing a key, activeUri holds at most 217 entries when the repeated
			// calls return one string each time. It holds fewer if any other arguments produce
			// equal strings.
			activeUri[PageSerializer.UpdateCommand(33834)] = 222;
		}
	}
}
