/*
 * Builds a static lookup table that maps strings to small integer codes, rebuilding it from
 * scratch each time the method runs. Each key is the string returned by
 * AspectEventArgs.AddConnection for a fixed integer argument, and each value is the position of
 * that line in the fill sequence, from 0 up to 222. The table is stored in the shared static field
 * keywordsHandle, so every reader in the class sees whichever dictionary the latest call assigned.
 * Keys are compared with the default string comparer for Dictionary, which is ordinal and
 * case-sensitive.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class EmulatorOptions : ControlList
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is replacing keywordsHandle with a
		/// newly filled dictionary. Running it a second time discards the earlier table and fills a
		/// new one from the same arguments, so repeated calls give equal contents as long as
		/// AddConnection returns the same strings for the same arguments. Code that copied the old
		/// reference keeps the old dictionary, because the field is reassigned and the old object
		/// is not cleared.
		/// </summary>
		private static void IncreasePartition()
		{
			// A new dictionary is created instead of clearing the existing one, so no entries from
			// an earlier call carry over. The field points at this dictionary from this line on,
			// while the entries below are still being added one by one.
			keywordsHandle = new Dictionary<string, int>();
			// Every entry uses indexer assignment rather than Add. If a key already exists, the
			// indexer overwrites its value instead of throwing ArgumentException. The value is the
			// running code for this line: the first key gets 0 and each following line adds one.
			// Reading a key through the indexer that no line here produced throws
			// KeyNotFoundException, so lookups of strings that may be absent need TryGetValue or
			// ContainsKey.
			keywordsHandle[AspectEventArgs.AddConnection(30922)] = 0;
			keywordsHandle[AspectEventArgs.AddConnection(30933)] = 1;
			// Argument 31129 gets code 13 here and appears again further down with code 140. If
			// both calls return equal strings, the later write replaces this one, and looking up
			// that string gives 140, not 13.
			keywordsHandle[AspectEventArgs.AddConnection(30946)] = 2;
			keywordsHandle[AspectEventArgs.AddConnection(30963)] = 3;
			keywordsHandle[AspectEventArgs.AddConnection(30984)] = 4;
			keywordsHandle[AspectEventArgs.AddConnection(30997)] = 5;
			keywordsHandle[AspectEventArgs.AddConnection(31012)] = 6;
			// The arguments do not rise steadily with the codes; this line uses 31807 between
			// 31012 and 31052. A dictionary lookup does not depend on insertion order, so only the
			// pairing of each argument with its code matters.
			keywordsHandle[AspectEventArgs.AddConnection(31807)] = 7;
			keywordsHandle[AspectEventArgs.AddConnection(31052)] = 8;
			keywordsHandle[AspectEventArgs.AddConnection(31071)] = 9;
			keywordsHandle[AspectEventArgs.AddConnection(31092)] = 10;
			keywordsHandle[AspectEventArgs.AddConnection(31109)] = 11;
			keywordsHandle[AspectEventArgs.AddConnection(31118)] = 12;
			keywordsHandle[AspectEventArgs.AddConnection(31129)] = 13;
			keywordsHandle[AspectEventArgs.AddConnection(31142)] = 14;
			keywordsHandle[AspectEventArgs.AddConnection(31155)] = 15;
			keywordsHandle[AspectEventArgs.AddConnection(31166)] = 16;
			keywordsHandle[AspectEventArgs.AddConnection(31175)] = 17;
			keywordsHandle[AspectEventArgs.AddConnection(31182)] = 18;
			keywordsHandle[AspectEventArgs.AddConnection(31189)] = 19;
			keywordsHandle[AspectEventArgs.AddConnection(31200)] = 20;
			keywordsHandle[AspectEventArgs.AddConnection(31209)] = 21;
			keywordsHandle[AspectEventArgs.AddConnection(31218)] = 22;
			keywordsHandle[AspectEventArgs.AddConnection(31225)] = 23;
			keywordsHandle[AspectEventArgs.AddConnection(31236)] = 24;
			keywordsHandle[AspectEventArgs.AddConnection(31247)] = 25;
			keywordsHandle[AspectEventArgs.AddConnection(31256)] = 26;
			keywordsHandle[AspectEventArgs.AddConnection(31267)] = 27;
			keywordsHandle[AspectEventArgs.AddConnection(31286)] = 28;
			keywordsHandle[AspectEventArgs.AddConnection(31295)] = 29;
			keywordsHandle[AspectEventArgs.AddConnection(31306)] = 30;
			keywordsHandle[AspectEventArgs.AddConnection(31321)] = 31;
			keywordsHandle[AspectEventArgs.AddConnection(31338)] = 32;
			keywordsHandle[AspectEventArgs.AddConnection(31343)] = 33;
			keywordsHandle[AspectEventArgs.AddConnection(31346)] = 34;
			keywordsHandle[AspectEventArgs.AddConnection(31349)] = 35;
			keywordsHandle[AspectEventArgs.AddConnection(31352)] = 36;
			keywordsHandle[AspectEventArgs.AddConnection(31355)] = 37;
			keywordsHandle[AspectEventArgs.AddConnection(31358)] = 38;
			keywordsHandle[AspectEventArgs.AddConnection(31361)] = 39;
			// The argument here is far smaller than its neighbours but is handled like any other
			// line. Whatever string it yields gets code 40, and the codes on either side (39 and
			// 41) are unaffected.
			keywordsHandle[AspectEventArgs.AddConnection(166)] = 40;
			keywordsHandle[AspectEventArgs.AddConnection(31364)] = 41;
			keywordsHandle[AspectEventArgs.AddConnection(31367)] = 42;
			keywordsHandle[AspectEventArgs.AddConnection(31370)] = 43;
			keywordsHandle[AspectEventArgs.AddConnection(31373)] = 44;
			keywordsHandle[AspectEventArgs.AddConnection(31376)] = 45;
			keywordsHandle[AspectEventArgs.AddConnection(31379)] = 46;
			keywordsHandle[AspectEventArgs.AddConnection(31382)] = 47;
			keywordsHandle[AspectEventArgs.AddConnection(31385)] = 48;
			keywordsHandle[AspectEventArgs.AddConnection(31388)] = 49;
			keywordsHandle[AspectEventArgs.AddConnection(31391)] = 50;
			keywordsHandle[AspectEventArgs.AddConnection(31394)] = 51;
			keywordsHandle[AspectEventArgs.AddConnection(31397)] = 52;
			keywordsHandle[AspectEventArgs.AddConnection(31400)] = 53;
			// Like the line for code 40, this small argument only fixes the key for code 54.
			// Changing it changes which string maps to 54 and nothing else.
			keywordsHandle[AspectEventArgs.AddConnection(163)] = 54;
			keywordsHandle[AspectEventArgs.AddConnection(31403)] = 55;
			keywordsHandle[AspectEventArgs.AddConnection(31406)] = 56;
			keywordsHandle[AspectEventArgs.AddConnection(31409)] = 57;
			keywordsHandle[AspectEventArgs.AddConnection(31412)] = 58;
			keywordsHandle[AspectEventArgs.AddConnection(31415)] = 59;
			keywordsHandle[AspectEventArgs.AddConnection(31438)] = 60;
			keywordsHandle[AspectEventArgs.AddConnection(31457)] = 61;
			keywordsHandle[AspectEventArgs.AddConnection(31482)] = 62;
			keywordsHandle[AspectEventArgs.AddConnection(31505)] = 63;
			// A later argument placed among the earlier ones gets code 64. Codes follow line
			// order, not argument size, so moving this line would renumber the codes of every line
			// between its old and new positions.
			keywordsHandle[AspectEventArgs.AddConnection(32229)] = 64;
			keywordsHandle[AspectEventArgs.AddConnection(31545)] = 65;
			keywordsHandle[AspectEventArgs.AddConnection(31548)] = 66;
			keywordsHandle[AspectEventArgs.AddConnection(31551)] = 67;
			keywordsHandle[AspectEventArgs.AddConnection(31554)] = 68;
			keywordsHandle[AspectEventArgs.AddConnection(31557)] = 69;
			keywordsHandle[AspectEventArgs.AddConnection(31560)] = 70;
			keywordsHandle[AspectEventArgs.AddConnection(31563)] = 71;
			keywordsHandle[AspectEventArgs.AddConnection(31566)] = 72;
			keywordsHandle[AspectEventArgs.AddConnection(31569)] = 73;
			keywordsHandle[AspectEventArgs.AddConnection(31572)] = 74;
			keywordsHandle[AspectEventArgs.AddConnection(31575)] = 75;
			keywordsHandle[AspectEventArgs.AddConnection(31578)] = 76;
			keywordsHandle[AspectEventArgs.AddConnection(31581)] = 77;
			keywordsHandle[AspectEventArgs.AddConnection(31584)] = 78;
			keywordsHandle[AspectEventArgs.AddConnection(31587)] = 79;
			keywordsHandle[AspectEventArgs.AddConnection(31590)] = 80;
			keywordsHandle[AspectEventArgs.AddConnection(31593)] = 81;
			keywordsHandle[AspectEventArgs.AddConnection(31596)] = 82;
			keywordsHandle[AspectEventArgs.AddConnection(31599)] = 83;
			keywordsHandle[AspectEventArgs.AddConnection(31602)] = 84;
			keywordsHandle[AspectEventArgs.AddConnection(31605)] = 85;
			keywordsHandle[AspectEventArgs.AddConnection(31608)] = 86;
			keywordsHandle[AspectEventArgs.AddConnection(31611)] = 87;
			keywordsHandle[AspectEventArgs.AddConnection(31614)] = 88;
			keywordsHandle[AspectEventArgs.AddConnection(31617)] = 89;
			keywordsHandle[AspectEventArgs.AddConnection(31620)] = 90;
			keywordsHandle[AspectEventArgs.AddConnection(31623)] = 91;
			keywordsHandle[AspectEventArgs.AddConnection(31642)] = 92;
			keywordsHandle[AspectEventArgs.AddConnection(31649)] = 93;
			keywordsHandle[AspectEventArgs.AddConnection(31670)] = 94;
			// Argument 32041 first appears here with code 95. The same argument is passed again
			// for codes 97, 109, 111, 112, 117 and 125. If each call returns the same string, each
			// write replaces the one before, and the key's final value is 125.
			keywordsHandle[AspectEventArgs.AddConnection(32041)] = 95;
			// Code 96 sits between two uses of 32041. Its entry is unaffected by the overwrites on
			// either side as long as its string differs from theirs.
			keywordsHandle[AspectEventArgs.AddConnection(38015)] = 96;
			// Second use of 32041. With equal strings this changes the existing key from 95 to 97
			// and adds no new entry, so Count grows by one less than the number of lines run so
			// far.
			keywordsHandle[AspectEventArgs.AddConnection(32041)] = 97;
			keywordsHandle[AspectEventArgs.AddConnection(32054)] = 98;
			keywordsHandle[AspectEventArgs.AddConnection(31762)] = 99;
			keywordsHandle[AspectEventArgs.AddConnection(32083)] = 100;
			keywordsHandle[AspectEventArgs.AddConnection(32164)] = 101;
			keywordsHandle[AspectEventArgs.AddConnection(31961)] = 102;
			keywordsHandle[AspectEventArgs.AddConnection(31974)] = 103;
			keywordsHandle[AspectEventArgs.AddConnection(32251)] = 104;
			keywordsHandle[AspectEventArgs.AddConnection(32181)] = 105;
			keywordsHandle[AspectEventArgs.AddConnection(33275)] = 106;
			keywordsHandle[AspectEventArgs.AddConnection(31882)] = 107;
			keywordsHandle[AspectEventArgs.AddConnection(32483)] = 108;
			// Later repeat of 32041, code 109. With equal strings the key moves from 97 to 109,
			// and then to 111 and 112 on the next two lines.
			keywordsHandle[AspectEventArgs.AddConnection(32041)] = 109;
			keywordsHandle[AspectEventArgs.AddConnection(33388)] = 110;
			keywordsHandle[AspectEventArgs.AddConnection(32041)] = 111;
			keywordsHandle[AspectEventArgs.AddConnection(32041)] = 112;
			keywordsHandle[AspectEventArgs.AddConnection(31526)] = 113;
			keywordsHandle[AspectEventArgs.AddConnection(31031)] = 114;
			keywordsHandle[AspectEventArgs.AddConnection(31830)] = 115;
			keywordsHandle[AspectEventArgs.AddConnection(32108)] = 116;
			// Code 117 is another write of argument 32041. Any code given to that key before the
			// last write, such as 95 or 97, cannot be found by looking up its string.
			keywordsHandle[AspectEventArgs.AddConnection(32041)] = 117;
			keywordsHandle[AspectEventArgs.AddConnection(31948)] = 118;
			keywordsHandle[AspectEventArgs.AddConnection(32416)] = 119;
			keywordsHandle[AspectEventArgs.AddConnection(32272)] = 120;
			keywordsHandle[AspectEventArgs.AddConnection(32636)] = 121;
			keywordsHandle[AspectEventArgs.AddConnection(33740)] = 122;
			keywordsHandle[AspectEventArgs.AddConnection(31909)] = 123;
			keywordsHandle[AspectEventArgs.AddConnection(32561)] = 124;
			// Last write of 32041, code 125. Removing or reordering this line would change the
			// code that string finally resolves to, because whichever write comes last sets it.
			keywordsHandle[AspectEventArgs.AddConnection(32041)] = 125;
			keywordsHandle[AspectEventArgs.AddConnection(33853)] = 126;
			keywordsHandle[AspectEventArgs.AddConnection(33369)] = 127;
			keywordsHandle[AspectEventArgs.AddConnection(31691)] = 128;
			keywordsHandle[AspectEventArgs.AddConnection(31712)] = 129;
			keywordsHandle[AspectEventArgs.AddConnection(31721)] = 130;
			keywordsHandle[AspectEventArgs.AddConnection(31790)] = 131;
			keywordsHandle[AspectEventArgs.AddConnection(31755)] = 132;
			keywordsHandle[AspectEventArgs.AddConnection(32741)] = 133;
			keywordsHandle[AspectEventArgs.AddConnection(31775)] = 134;
			keywordsHandle[AspectEventArgs.AddConnection(32326)] = 135;
			keywordsHandle[AspectEventArgs.AddConnection(32917)] = 136;
			keywordsHandle[AspectEventArgs.AddConnection(32434)] = 137;
			keywordsHandle[AspectEventArgs.AddConnection(31855)] = 138;
			keywordsHandle[AspectEventArgs.AddConnection(32610)] = 139;
			// Second use of 31129. With equal strings, the entry made at code 13 now holds 140.
			keywordsHandle[AspectEventArgs.AddConnection(31129)] = 140;
			keywordsHandle[AspectEventArgs.AddConnection(32834)] = 141;
			keywordsHandle[AspectEventArgs.AddConnection(32283)] = 142;
			keywordsHandle[AspectEventArgs.AddConnection(32760)] = 143;
			keywordsHandle[AspectEventArgs.AddConnection(32677)] = 144;
			keywordsHandle[AspectEventArgs.AddConnection(32811)] = 145;
			keywordsHandle[AspectEventArgs.AddConnection(32890)] = 146;
			keywordsHandle[AspectEventArgs.AddConnection(32240)] = 147;
			keywordsHandle[AspectEventArgs.AddConnection(32631)] = 148;
			keywordsHandle[AspectEventArgs.AddConnection(32022)] = 149;
			keywordsHandle[AspectEventArgs.AddConnection(31993)] = 150;
			keywordsHandle[AspectEventArgs.AddConnection(32352)] = 151;
			keywordsHandle[AspectEventArgs.AddConnection(32587)] = 152;
			keywordsHandle[AspectEventArgs.AddConnection(32488)] = 153;
			keywordsHandle[AspectEventArgs.AddConnection(32135)] = 154;
			keywordsHandle[AspectEventArgs.AddConnection(32707)] = 155;
			keywordsHandle[AspectEventArgs.AddConnection(32662)] = 156;
			keywordsHandle[AspectEventArgs.AddConnection(32784)] = 157;
			keywordsHandle[AspectEventArgs.AddConnection(32204)] = 158;
			keywordsHandle[AspectEventArgs.AddConnection(32991)] = 159;
			keywordsHandle[AspectEventArgs.AddConnection(32936)] = 160;
			keywordsHandle[AspectEventArgs.AddConnection(32949)] = 161;
			keywordsHandle[AspectEventArgs.AddConnection(33015)] = 162;
			keywordsHandle[AspectEventArgs.AddConnection(32972)] = 163;
			keywordsHandle[AspectEventArgs.AddConnection(33004)] = 164;
			keywordsHandle[AspectEventArgs.AddConnection(32429)] = 165;
			keywordsHandle[AspectEventArgs.AddConnection(33028)] = 166;
			keywordsHandle[AspectEventArgs.AddConnection(33100)] = 167;
			keywordsHandle[AspectEventArgs.AddConnection(33045)] = 168;
			keywordsHandle[AspectEventArgs.AddConnection(33058)] = 169;
			keywordsHandle[AspectEventArgs.AddConnection(33081)] = 170;
			keywordsHandle[AspectEventArgs.AddConnection(33168)] = 171;
			keywordsHandle[AspectEventArgs.AddConnection(33113)] = 172;
			keywordsHandle[AspectEventArgs.AddConnection(33126)] = 173;
			keywordsHandle[AspectEventArgs.AddConnection(33149)] = 174;
			keywordsHandle[AspectEventArgs.AddConnection(32655)] = 175;
			keywordsHandle[AspectEventArgs.AddConnection(33181)] = 176;
			keywordsHandle[AspectEventArgs.AddConnection(33249)] = 177;
			keywordsHandle[AspectEventArgs.AddConnection(33194)] = 178;
			keywordsHandle[AspectEventArgs.AddConnection(33207)] = 179;
			keywordsHandle[AspectEventArgs.AddConnection(33262)] = 180;
			keywordsHandle[AspectEventArgs.AddConnection(33230)] = 181;
			keywordsHandle[AspectEventArgs.AddConnection(32873)] = 182;
			keywordsHandle[AspectEventArgs.AddConnection(32470)] = 183;
			keywordsHandle[AspectEventArgs.AddConnection(33343)] = 184;
			keywordsHandle[AspectEventArgs.AddConnection(33288)] = 185;
			keywordsHandle[AspectEventArgs.AddConnection(33301)] = 186;
			keywordsHandle[AspectEventArgs.AddConnection(33324)] = 187;
			keywordsHandle[AspectEventArgs.AddConnection(33356)] = 188;
			keywordsHandle[AspectEventArgs.AddConnection(32696)] = 189;
			keywordsHandle[AspectEventArgs.AddConnection(32566)] = 190;
			keywordsHandle[AspectEventArgs.AddConnection(33456)] = 191;
			keywordsHandle[AspectEventArgs.AddConnection(33401)] = 192;
			keywordsHandle[AspectEventArgs.AddConnection(33414)] = 193;
			keywordsHandle[AspectEventArgs.AddConnection(33480)] = 194;
			keywordsHandle[AspectEventArgs.AddConnection(33437)] = 195;
			keywordsHandle[AspectEventArgs.AddConnection(33469)] = 196;
			keywordsHandle[AspectEventArgs.AddConnection(32513)] = 197;
			keywordsHandle[AspectEventArgs.AddConnection(33493)] = 198;
			keywordsHandle[AspectEventArgs.AddConnection(33565)] = 199;
			keywordsHandle[AspectEventArgs.AddConnection(33510)] = 200;
			keywordsHandle[AspectEventArgs.AddConnection(33523)] = 201;
			keywordsHandle[AspectEventArgs.AddConnection(33546)] = 202;
			keywordsHandle[AspectEventArgs.AddConnection(33633)] = 203;
			keywordsHandle[AspectEventArgs.AddConnection(33578)] = 204;
			keywordsHandle[AspectEventArgs.AddConnection(33591)] = 205;
			keywordsHandle[AspectEventArgs.AddConnection(33614)] = 206;
			keywordsHandle[AspectEventArgs.AddConnection(32866)] = 207;
			keywordsHandle[AspectEventArgs.AddConnection(33646)] = 208;
			keywordsHandle[AspectEventArgs.AddConnection(33714)] = 209;
			keywordsHandle[AspectEventArgs.AddConnection(33659)] = 210;
			keywordsHandle[AspectEventArgs.AddConnection(33672)] = 211;
			keywordsHandle[AspectEventArgs.AddConnection(33727)] = 212;
			keywordsHandle[AspectEventArgs.AddConnection(33695)] = 213;
			keywordsHandle[AspectEventArgs.AddConnection(32728)] = 214;
			keywordsHandle[AspectEventArgs.AddConnection(32548)] = 215;
			keywordsHandle[AspectEventArgs.AddConnection(33808)] = 216;
			keywordsHandle[AspectEventArgs.AddConnection(33753)] = 217;
			keywordsHandle[AspectEventArgs.AddConnection(33766)] = 218;
			keywordsHandle[AspectEventArgs.AddConnection(33789)] = 219;
			keywordsHandle[AspectEventArgs.AddConnection(33821)] = 220;
			keywordsHandle[AspectEventArgs.AddConnection(32773)] = 221;
			// Final entry, code 222. With distinct strings the dictionary holds 223 entries. Each
			// key that comes back equal to an earlier one lowers that count by one, and the key
			// keeps the code of its last line.
			keywordsHandle[AspectEventArgs.AddConnection(33834)] = 222;
		}
	}
}
