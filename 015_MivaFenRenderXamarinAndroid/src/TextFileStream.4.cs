/*
 * Builds a static lookup table that maps each string returned by LineSite.AllocateOptions, for a
 * fixed list of integer arguments, to a sequential index from 0 to 223. The single method,
 * ResolveSymbol, replaces the shared uriEnabled field with a fresh Dictionary<string, int> and
 * fills it in source order. Any code that reads uriEnabled must run after this method for the
 * mapping to exist. Entries are written through the indexer, so an argument whose string already
 * has an entry overwrites that entry, and the finished table holds at most 224 keys.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	#region Using directives.

	using System.Collections.Generic;

	#endregion

	internal partial class TextFileStream : ProjectManager
	{
		#region Methods


		/// <summary>
		/// Takes no input and returns nothing; its only effect is the new contents of uriEnabled.
		/// Each call rebuilds the whole table from scratch. Calling it twice therefore gives the
		/// same mapping as calling it once, as long as AllocateOptions returns the same strings for
		/// the same arguments. Because it is private and static, only code inside TextFileStream
		/// can call it.
		/// </summary>
		private static void ResolveSymbol()
		{
			// The field is assigned before any entry is added, so the previous dictionary and all
			// its entries are dropped at once. Code that kept a reference to the old instance
			// keeps seeing the old contents. The new dictionary uses the default string comparer,
			// which is ordinal and case-sensitive, so lookups must match the returned strings
			// exactly.
			uriEnabled = new Dictionary<string, int>();
			// Every line follows one pattern: the argument selects a string from
			// LineSite.AllocateOptions, and the right-hand side is that line's position, rising by
			// one per line. The indexer setter is used rather than Add, so a repeated key replaces
			// the stored value instead of throwing ArgumentException. A null key would still throw
			// ArgumentNullException and leave the table only partly filled.
			uriEnabled[LineSite.AllocateOptions(30922)] = 0;
			uriEnabled[LineSite.AllocateOptions(30933)] = 1;
			uriEnabled[LineSite.AllocateOptions(30946)] = 2;
			uriEnabled[LineSite.AllocateOptions(30963)] = 3;
			uriEnabled[LineSite.AllocateOptions(30984)] = 4;
			uriEnabled[LineSite.AllocateOptions(30997)] = 5;
			uriEnabled[LineSite.AllocateOptions(31012)] = 6;
			uriEnabled[LineSite.AllocateOptions(31807)] = 7;
			uriEnabled[LineSite.AllocateOptions(31052)] = 8;
			uriEnabled[LineSite.AllocateOptions(31071)] = 9;
			uriEnabled[LineSite.AllocateOptions(31092)] = 10;
			uriEnabled[LineSite.AllocateOptions(31109)] = 11;
			uriEnabled[LineSite.AllocateOptions(31118)] = 12;
			uriEnabled[LineSite.AllocateOptions(31129)] = 13;
			uriEnabled[LineSite.AllocateOptions(31142)] = 14;
			uriEnabled[LineSite.AllocateOptions(31155)] = 15;
			uriEnabled[LineSite.AllocateOptions(31166)] = 16;
			uriEnabled[LineSite.AllocateOptions(31175)] = 17;
			uriEnabled[LineSite.AllocateOptions(31182)] = 18;
			uriEnabled[LineSite.AllocateOptions(31189)] = 19;
			uriEnabled[LineSite.AllocateOptions(31200)] = 20;
			uriEnabled[LineSite.AllocateOptions(31209)] = 21;
			uriEnabled[LineSite.AllocateOptions(31218)] = 22;
			uriEnabled[LineSite.AllocateOptions(31225)] = 23;
			uriEnabled[LineSite.AllocateOptions(31236)] = 24;
			uriEnabled[LineSite.AllocateOptions(31247)] = 25;
			uriEnabled[LineSite.AllocateOptions(31256)] = 26;
			uriEnabled[LineSite.AllocateOptions(31267)] = 27;
			uriEnabled[LineSite.AllocateOptions(31286)] = 28;
			uriEnabled[LineSite.AllocateOptions(31295)] = 29;
			uriEnabled[LineSite.AllocateOptions(31306)] = 30;
			uriEnabled[LineSite.AllocateOptions(31321)] = 31;
			uriEnabled[LineSite.AllocateOptions(31338)] = 32;
			uriEnabled[LineSite.AllocateOptions(31343)] = 33;
			uriEnabled[LineSite.AllocateOptions(31346)] = 34;
			uriEnabled[LineSite.AllocateOptions(31349)] = 35;
			uriEnabled[LineSite.AllocateOptions(31352)] = 36;
			uriEnabled[LineSite.AllocateOptions(31355)] = 37;
			uriEnabled[LineSite.AllocateOptions(31358)] = 38;
			uriEnabled[LineSite.AllocateOptions(31361)] = 39;
			// The arguments are neither in numeric order nor all close together in range. Here 166
			// sits between 31361 and 31364, yet the stored value still follows line position and
			// is 40. What a lookup finds depends on the string produced for each argument, not on
			// the argument's size.
			uriEnabled[LineSite.AllocateOptions(166)] = 40;
			uriEnabled[LineSite.AllocateOptions(31364)] = 41;
			uriEnabled[LineSite.AllocateOptions(31367)] = 42;
			uriEnabled[LineSite.AllocateOptions(31370)] = 43;
			uriEnabled[LineSite.AllocateOptions(31373)] = 44;
			uriEnabled[LineSite.AllocateOptions(31376)] = 45;
			uriEnabled[LineSite.AllocateOptions(31379)] = 46;
			uriEnabled[LineSite.AllocateOptions(31382)] = 47;
			uriEnabled[LineSite.AllocateOptions(31385)] = 48;
			uriEnabled[LineSite.AllocateOptions(31388)] = 49;
			uriEnabled[LineSite.AllocateOptions(31391)] = 50;
			uriEnabled[LineSite.AllocateOptions(31394)] = 51;
			uriEnabled[LineSite.AllocateOptions(31397)] = 52;
			uriEnabled[LineSite.AllocateOptions(31400)] = 53;
			// Like 166 above, 163 breaks the run of arguments that mostly step by three, yet it
			// still takes the next index, 54. The values keep rising by one regardless of how the
			// arguments are spaced.
			uriEnabled[LineSite.AllocateOptions(163)] = 54;
			uriEnabled[LineSite.AllocateOptions(31403)] = 55;
			uriEnabled[LineSite.AllocateOptions(31406)] = 56;
			uriEnabled[LineSite.AllocateOptions(31409)] = 57;
			uriEnabled[LineSite.AllocateOptions(31412)] = 58;
			uriEnabled[LineSite.AllocateOptions(31415)] = 59;
			uriEnabled[LineSite.AllocateOptions(31438)] = 60;
			uriEnabled[LineSite.AllocateOptions(31457)] = 61;
			uriEnabled[LineSite.AllocateOptions(31482)] = 62;
			uriEnabled[LineSite.AllocateOptions(31505)] = 63;
			uriEnabled[LineSite.AllocateOptions(32229)] = 64;
			uriEnabled[LineSite.AllocateOptions(31545)] = 65;
			uriEnabled[LineSite.AllocateOptions(31548)] = 66;
			uriEnabled[LineSite.AllocateOptions(31551)] = 67;
			uriEnabled[LineSite.AllocateOptions(31554)] = 68;
			uriEnabled[LineSite.AllocateOptions(31557)] = 69;
			uriEnabled[LineSite.AllocateOptions(31560)] = 70;
			uriEnabled[LineSite.AllocateOptions(31563)] = 71;
			uriEnabled[LineSite.AllocateOptions(31566)] = 72;
			uriEnabled[LineSite.AllocateOptions(31569)] = 73;
			uriEnabled[LineSite.AllocateOptions(31572)] = 74;
			uriEnabled[LineSite.AllocateOptions(31575)] = 75;
			uriEnabled[LineSite.AllocateOptions(31578)] = 76;
			uriEnabled[LineSite.AllocateOptions(31581)] = 77;
			uriEnabled[LineSite.AllocateOptions(31584)] = 78;
			uriEnabled[LineSite.AllocateOptions(31587)] = 79;
			uriEnabled[LineSite.AllocateOptions(31590)] = 80;
			uriEnabled[LineSite.AllocateOptions(31593)] = 81;
			uriEnabled[LineSite.AllocateOptions(31596)] = 82;
			uriEnabled[LineSite.AllocateOptions(31599)] = 83;
			uriEnabled[LineSite.AllocateOptions(31602)] = 84;
			uriEnabled[LineSite.AllocateOptions(31605)] = 85;
			uriEnabled[LineSite.AllocateOptions(31608)] = 86;
			uriEnabled[LineSite.AllocateOptions(31611)] = 87;
			uriEnabled[LineSite.AllocateOptions(31614)] = 88;
			uriEnabled[LineSite.AllocateOptions(31617)] = 89;
			uriEnabled[LineSite.AllocateOptions(31620)] = 90;
			uriEnabled[LineSite.AllocateOptions(31623)] = 91;
			uriEnabled[LineSite.AllocateOptions(31642)] = 92;
			uriEnabled[LineSite.AllocateOptions(31649)] = 93;
			uriEnabled[LineSite.AllocateOptions(31670)] = 94;
			// First use of argument 32041, mapped to 95. The same argument appears again at
			// indexes 97, 109, 111, 112, 117 and 125. If AllocateOptions returns the same text
			// each time, each later line overwrites the value for that string. Once the method
			// finishes, the key maps to 125, and 95, 97, 109, 111, 112 and 117 cannot be reached
			// through it.
			uriEnabled[LineSite.AllocateOptions(32041)] = 95;
			uriEnabled[LineSite.AllocateOptions(38015)] = 96;
			uriEnabled[LineSite.AllocateOptions(32041)] = 97;
			uriEnabled[LineSite.AllocateOptions(32054)] = 98;
			uriEnabled[LineSite.AllocateOptions(31762)] = 99;
			uriEnabled[LineSite.AllocateOptions(32083)] = 100;
			uriEnabled[LineSite.AllocateOptions(32164)] = 101;
			uriEnabled[LineSite.AllocateOptions(31961)] = 102;
			uriEnabled[LineSite.AllocateOptions(31974)] = 103;
			uriEnabled[LineSite.AllocateOptions(32251)] = 104;
			// Last assignment for argument 32041, so 125 is the value a lookup of that string
			// returns after the method completes.
			uriEnabled[LineSite.AllocateOptions(32181)] = 105;
			uriEnabled[LineSite.AllocateOptions(33275)] = 106;
			uriEnabled[LineSite.AllocateOptions(31882)] = 107;
			uriEnabled[LineSite.AllocateOptions(32483)] = 108;
			uriEnabled[LineSite.AllocateOptions(32041)] = 109;
			uriEnabled[LineSite.AllocateOptions(33388)] = 110;
			uriEnabled[LineSite.AllocateOptions(32041)] = 111;
			uriEnabled[LineSite.AllocateOptions(32041)] = 112;
			uriEnabled[LineSite.AllocateOptions(31526)] = 113;
			uriEnabled[LineSite.AllocateOptions(31031)] = 114;
			uriEnabled[LineSite.AllocateOptions(31830)] = 115;
			uriEnabled[LineSite.AllocateOptions(32108)] = 116;
			uriEnabled[LineSite.AllocateOptions(32041)] = 117;
			uriEnabled[LineSite.AllocateOptions(31948)] = 118;
			uriEnabled[LineSite.AllocateOptions(32416)] = 119;
			uriEnabled[LineSite.AllocateOptions(32272)] = 120;
			uriEnabled[LineSite.AllocateOptions(32636)] = 121;
			uriEnabled[LineSite.AllocateOptions(33740)] = 122;
			uriEnabled[LineSite.AllocateOptions(31909)] = 123;
			uriEnabled[LineSite.AllocateOptions(32561)] = 124;
			uriEnabled[LineSite.AllocateOptions(32041)] = 125;
			uriEnabled[LineSite.AllocateOptions(33853)] = 126;
			uriEnabled[LineSite.AllocateOptions(33369)] = 127;
			uriEnabled[LineSite.AllocateOptions(31691)] = 128;
			uriEnabled[LineSite.AllocateOptions(31712)] = 129;
			uriEnabled[LineSite.AllocateOptions(31721)] = 130;
			uriEnabled[LineSite.AllocateOptions(31790)] = 131;
			uriEnabled[LineSite.AllocateOptions(31755)] = 132;
			uriEnabled[LineSite.AllocateOptions(32741)] = 133;
			uriEnabled[LineSite.AllocateOptions(31775)] = 134;
			uriEnabled[LineSite.AllocateOptions(32326)] = 135;
			uriEnabled[LineSite.AllocateOptions(32917)] = 136;
			uriEnabled[LineSite.AllocateOptions(32434)] = 137;
			uriEnabled[LineSite.AllocateOptions(31855)] = 138;
			uriEnabled[LineSite.AllocateOptions(32610)] = 139;
			// Argument 31129 was already used at index 13. Given the same string, this later write
			// changes that key's value to 140, so 13 is no longer returned for it.
			uriEnabled[LineSite.AllocateOptions(31129)] = 140;
			uriEnabled[LineSite.AllocateOptions(32834)] = 141;
			uriEnabled[LineSite.AllocateOptions(32283)] = 142;
			uriEnabled[LineSite.AllocateOptions(32760)] = 143;
			uriEnabled[LineSite.AllocateOptions(32677)] = 144;
			uriEnabled[LineSite.AllocateOptions(32811)] = 145;
			uriEnabled[LineSite.AllocateOptions(32890)] = 146;
			uriEnabled[LineSite.AllocateOptions(32240)] = 147;
			uriEnabled[LineSite.AllocateOptions(32631)] = 148;
			uriEnabled[LineSite.AllocateOptions(32022)] = 149;
			uriEnabled[LineSite.AllocateOptions(31993)] = 150;
			uriEnabled[LineSite.AllocateOptions(32352)] = 151;
			uriEnabled[LineSite.AllocateOptions(32587)] = 152;
			uriEnabled[LineSite.AllocateOptions(32488)] = 153;
			uriEnabled[LineSite.AllocateOptions(32135)] = 154;
			uriEnabled[LineSite.AllocateOptions(32707)] = 155;
			uriEnabled[LineSite.AllocateOptions(32662)] = 156;
			uriEnabled[LineSite.AllocateOptions(32784)] = 157;
			uriEnabled[LineSite.AllocateOptions(32204)] = 158;
			uriEnabled[LineSite.AllocateOptions(32991)] = 159;
			uriEnabled[LineSite.AllocateOptions(32936)] = 160;
			uriEnabled[LineSite.AllocateOptions(32949)] = 161;
			uriEnabled[LineSite.AllocateOptions(33015)] = 162;
			uriEnabled[LineSite.AllocateOptions(32972)] = 163;
			uriEnabled[LineSite.AllocateOptions(33004)] = 164;
			uriEnabled[LineSite.AllocateOptions(32429)] = 165;
			uriEnabled[LineSite.AllocateOptions(33028)] = 166;
			uriEnabled[LineSite.AllocateOptions(33100)] = 167;
			uriEnabled[LineSite.AllocateOptions(33045)] = 168;
			uriEnabled[LineSite.AllocateOptions(33058)] = 169;
			uriEnabled[LineSite.AllocateOptions(33081)] = 170;
			uriEnabled[LineSite.AllocateOptions(33168)] = 171;
			uriEnabled[LineSite.AllocateOptions(33113)] = 172;
			uriEnabled[LineSite.AllocateOptions(33126)] = 173;
			uriEnabled[LineSite.AllocateOptions(33149)] = 174;
			uriEnabled[LineSite.AllocateOptions(32655)] = 175;
			uriEnabled[LineSite.AllocateOptions(33181)] = 176;
			uriEnabled[LineSite.AllocateOptions(33249)] = 177;
			uriEnabled[LineSite.AllocateOptions(33194)] = 178;
			uriEnabled[LineSite.AllocateOptions(33207)] = 179;
			// In this stretch the arguments come in small groups, such as 33510, 33523 and 33546
			// for indexes 200 to 202, that climb by uneven steps. The indexes still climb by one,
			// so the grouping affects nothing but the order of the writes.
			uriEnabled[LineSite.AllocateOptions(33262)] = 180;
			uriEnabled[LineSite.AllocateOptions(33230)] = 181;
			uriEnabled[LineSite.AllocateOptions(32873)] = 182;
			uriEnabled[LineSite.AllocateOptions(32470)] = 183;
			uriEnabled[LineSite.AllocateOptions(33343)] = 184;
			uriEnabled[LineSite.AllocateOptions(33288)] = 185;
			uriEnabled[LineSite.AllocateOptions(33301)] = 186;
			uriEnabled[LineSite.AllocateOptions(33324)] = 187;
			uriEnabled[LineSite.AllocateOptions(33356)] = 188;
			uriEnabled[LineSite.AllocateOptions(32696)] = 189;
			uriEnabled[LineSite.AllocateOptions(32566)] = 190;
			uriEnabled[LineSite.AllocateOptions(33456)] = 191;
			uriEnabled[LineSite.AllocateOptions(33401)] = 192;
			uriEnabled[LineSite.AllocateOptions(33414)] = 193;
			uriEnabled[LineSite.AllocateOptions(33480)] = 194;
			uriEnabled[LineSite.AllocateOptions(33437)] = 195;
			uriEnabled[LineSite.AllocateOptions(33469)] = 196;
			uriEnabled[LineSite.AllocateOptions(32513)] = 197;
			uriEnabled[LineSite.AllocateOptions(33493)] = 198;
			uriEnabled[LineSite.AllocateOptions(33565)] = 199;
			uriEnabled[LineSite.AllocateOptions(33510)] = 200;
			uriEnabled[LineSite.AllocateOptions(33523)] = 201;
			uriEnabled[LineSite.AllocateOptions(33546)] = 202;
			uriEnabled[LineSite.AllocateOptions(33633)] = 203;
			uriEnabled[LineSite.AllocateOptions(33578)] = 204;
			uriEnabled[LineSite.AllocateOptions(33591)] = 205;
			uriEnabled[LineSite.AllocateOptions(33614)] = 206;
			uriEnabled[LineSite.AllocateOptions(32866)] = 207;
			uriEnabled[LineSite.AllocateOptions(33646)] = 208;
			uriEnabled[LineSite.AllocateOptions(33714)] = 209;
			uriEnabled[LineSite.AllocateOptions(33659)] = 210;
			uriEnabled[LineSite.AllocateOptions(33672)] = 211;
			uriEnabled[LineSite.AllocateOptions(33727)] = 212;
			uriEnabled[LineSite.AllocateOptions(33695)] = 213;
			uriEnabled[LineSite.AllocateOptions(32728)] = 214;
			uriEnabled[LineSite.AllocateOptions(32548)] = 215;
			uriEnabled[LineSite.AllocateOptions(33808)] = 216;
			uriEnabled[LineSite.AllocateOptions(33753)] = 217;
			uriEnabled[LineSite.AllocateOptions(33766)] = 218;
			uriEnabled[LineSite.AllocateOptions(33789)] = 219;
			uriEnabled[LineSite.AllocateOptions(33821)] = 220;
			uriEnabled[LineSite.AllocateOptions(32773)] = 221;
			uriEnabled[LineSite.AllocateOptions(33834)] = 222;
			// Final entry, so the written values run from 0 to 223 without a gap in the sequence.
			// Values replaced by a later duplicate, such as 13 or 95, end up with no key pointing
			// at them.
			uriEnabled[LineSite.AllocateOptions(32855)] = 223;
		}

		#endregion
	}
}
