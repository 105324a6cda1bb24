/*
 * Builds a static lookup table from strings to small integer codes. ProcessImage replaces the
 * shared fontToken field with a new dictionary and fills it with 224 indexer assignments. Each key
 * comes from ServerFactory.QuoteComponent, and the values run from 0 to 223 in source order. Code
 * that reads fontToken sees whatever the latest call stored, so this method must run before any
 * lookup against the table. Because entries are written through the indexer, a key produced more
 * than once keeps only the value from its last assignment.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class MenuTree : ImageProvider
    {
		/// <summary>
		/// Takes no input and returns nothing; its only effect is to replace the static fontToken
		/// field. A second call does not merge with the old table but starts again from an empty
		/// dictionary, so anything added to the previous table between calls is dropped. The field
		/// is assigned before the first entry is written, so an exception from QuoteComponent
		/// partway through leaves fontToken holding a partly filled dictionary.
		/// </summary>
		private static void ProcessImage()
		{
			// No comparer is passed, so keys match by the default string equality, which is
			// ordinal and case-sensitive. A lookup must therefore supply exactly the string that
			// QuoteComponent produced. Anyone still holding the previous dictionary keeps that old
			// instance, not this one.
			fontToken = new System.Collections.Generic.Dictionary<string, int>();
			// Each line turns one integer argument into a key string and maps it to the next code
			// in sequence. The indexer is used instead of Add, so a repeated key overwrites the
			// earlier value rather than throwing. A null key would still throw
			// ArgumentNullException.
			fontToken[ServerFactory.QuoteComponent(30922)] = 0;
			fontToken[ServerFactory.QuoteComponent(30933)] = 1;
			fontToken[ServerFactory.QuoteComponent(30946)] = 2;
			fontToken[ServerFactory.QuoteComponent(30963)] = 3;
			fontToken[ServerFactory.QuoteComponent(30984)] = 4;
			fontToken[ServerFactory.QuoteComponent(30997)] = 5;
			fontToken[ServerFactory.QuoteComponent(31012)] = 6;
			fontToken[ServerFactory.QuoteComponent(31807)] = 7;
			fontToken[ServerFactory.QuoteComponent(31052)] = 8;
			fontToken[ServerFactory.QuoteComponent(31071)] = 9;
			fontToken[ServerFactory.QuoteComponent(31092)] = 10;
			fontToken[ServerFactory.QuoteComponent(31109)] = 11;
			fontToken[ServerFactory.QuoteComponent(31118)] = 12;
			// The argument 31129 is used again further down for code 140. If QuoteComponent
			// returns the same string for the same argument, that later line replaces this entry,
			// and no key is left mapping to 13.
			fontToken[ServerFactory.QuoteComponent(31129)] = 13;
			fontToken[ServerFactory.QuoteComponent(31142)] = 14;
			fontToken[ServerFactory.QuoteComponent(31155)] = 15;
			fontToken[ServerFactory.QuoteComponent(31166)] = 16;
			fontToken[ServerFactory.QuoteComponent(31175)] = 17;
			fontToken[ServerFactory.QuoteComponent(31182)] = 18;
			fontToken[ServerFactory.QuoteComponent(31189)] = 19;
			fontToken[ServerFactory.QuoteComponent(31200)] = 20;
			fontToken[ServerFactory.QuoteComponent(31209)] = 21;
			fontToken[ServerFactory.QuoteComponent(31218)] = 22;
			fontToken[ServerFactory.QuoteComponent(31225)] = 23;
			fontToken[ServerFactory.QuoteComponent(31236)] = 24;
			fontToken[ServerFactory.QuoteComponent(31247)] = 25;
			fontToken[ServerFactory.QuoteComponent(31256)] = 26;
			fontToken[ServerFactory.QuoteComponent(31267)] = 27;
			fontToken[ServerFactory.QuoteComponent(31286)] = 28;
			fontToken[ServerFactory.QuoteComponent(31295)] = 29;
			fontToken[ServerFactory.QuoteComponent(31306)] = 30;
			fontToken[ServerFactory.QuoteComponent(31321)] = 31;
			// Codes follow line order, not argument order. Here the arguments rise by 3 per code
			// (31343 gives 33, 31346 gives 34), but 166 breaks the run at code 40 and 163 does so
			// at code 54. A code therefore cannot be computed from its argument; only this table
			// supplies it.
			fontToken[ServerFactory.QuoteComponent(31338)] = 32;
			fontToken[ServerFactory.QuoteComponent(31343)] = 33;
			fontToken[ServerFactory.QuoteComponent(31346)] = 34;
			fontToken[ServerFactory.QuoteComponent(31349)] = 35;
			fontToken[ServerFactory.QuoteComponent(31352)] = 36;
			fontToken[ServerFactory.QuoteComponent(31355)] = 37;
			fontToken[ServerFactory.QuoteComponent(31358)] = 38;
			fontToken[ServerFactory.QuoteComponent(31361)] = 39;
			fontToken[ServerFactory.QuoteComponent(166)] = 40;
			fontToken[ServerFactory.QuoteComponent(31364)] = 41;
			fontToken[ServerFactory.QuoteComponent(31367)] = 42;
			fontToken[ServerFactory.QuoteComponent(31370)] = 43;
			fontToken[ServerFactory.QuoteComponent(31373)] = 44;
			fontToken[ServerFactory.QuoteComponent(31376)] = 45;
			fontToken[ServerFactory.QuoteComponent(31379)] = 46;
			fontToken[ServerFactory.QuoteComponent(31382)] = 47;
			fontToken[ServerFactory.QuoteComponent(31385)] = 48;
			fontToken[ServerFactory.QuoteComponent(31388)] = 49;
			fontToken[ServerFactory.QuoteComponent(31391)] = 50;
			fontToken[ServerFactory.QuoteComponent(31394)] = 51;
			fontToken[ServerFactory.QuoteComponent(31397)] = 52;
			fontToken[ServerFactory.QuoteComponent(31400)] = 53;
			fontToken[ServerFactory.QuoteComponent(163)] = 54;
			fontToken[ServerFactory.QuoteComponent(31403)] = 55;
			fontToken[ServerFactory.QuoteComponent(31406)] = 56;
			fontToken[ServerFactory.QuoteComponent(31409)] = 57;
			fontToken[ServerFactory.QuoteComponent(31412)] = 58;
			fontToken[ServerFactory.QuoteComponent(31415)] = 59;
			fontToken[ServerFactory.QuoteComponent(31438)] = 60;
			fontToken[ServerFactory.QuoteComponent(31457)] = 61;
			fontToken[ServerFactory.QuoteComponent(31482)] = 62;
			fontToken[ServerFactory.QuoteComponent(31505)] = 63;
			fontToken[ServerFactory.QuoteComponent(32229)] = 64;
			fontToken[ServerFactory.QuoteComponent(31545)] = 65;
			fontToken[ServerFactory.QuoteComponent(31548)] = 66;
			fontToken[ServerFactory.QuoteComponent(31551)] = 67;
			fontToken[ServerFactory.QuoteComponent(31554)] = 68;
			fontToken[ServerFactory.QuoteComponent(31557)] = 69;
			fontToken[ServerFactory.QuoteComponent(31560)] = 70;
			fontToken[ServerFactory.QuoteComponent(31563)] = 71;
			fontToken[ServerFactory.QuoteComponent(31566)] = 72;
			fontToken[ServerFactory.QuoteComponent(31569)] = 73;
			fontToken[ServerFactory.QuoteComponent(31572)] = 74;
			fontToken[ServerFactory.QuoteComponent(31575)] = 75;
			fontToken[ServerFactory.QuoteComponent(31578)] = 76;
			fontToken[ServerFactory.QuoteComponent(31581)] = 77;
			fontToken[ServerFactory.QuoteComponent(31584)] = 78;
			fontToken[ServerFactory.QuoteComponent(31587)] = 79;
			fontToken[ServerFactory.QuoteComponent(31590)] = 80;
			fontToken[ServerFactory.QuoteComponent(31593)] = 81;
			fontToken[ServerFactory.QuoteComponent(31596)] = 82;
			fontToken[ServerFactory.QuoteComponent(31599)] = 83;
			fontToken[ServerFactory.QuoteComponent(31602)] = 84;
			fontToken[ServerFactory.QuoteComponent(31605)] = 85;
			fontToken[ServerFactory.QuoteComponent(31608)] = 86;
			fontToken[ServerFactory.QuoteComponent(31611)] = 87;
			fontToken[ServerFactory.QuoteComponent(31614)] = 88;
			fontToken[ServerFactory.QuoteComponent(31617)] = 89;
			fontToken[ServerFactory.QuoteComponent(31620)] = 90;
			fontToken[ServerFactory.QuoteComponent(31623)] = 91;
			fontToken[ServerFactory.QuoteComponent(31642)] = 92;
			fontToken[ServerFactory.QuoteComponent(31649)] = 93;
			fontToken[ServerFactory.QuoteComponent(31670)] = 94;
			// The argument 32041 first appears here with code 95 and is repeated for codes 97,
			// 109, 111, 112, 117 and 125. With a deterministic QuoteComponent, each repeat
			// overwrites the previous value, so after the method finishes this key maps to 125.
			fontToken[ServerFactory.QuoteComponent(32041)] = 95;
			fontToken[ServerFactory.QuoteComponent(38015)] = 96;
			fontToken[ServerFactory.QuoteComponent(32041)] = 97;
			fontToken[ServerFactory.QuoteComponent(32054)] = 98;
			fontToken[ServerFactory.QuoteComponent(31762)] = 99;
			fontToken[ServerFactory.QuoteComponent(32083)] = 100;
			fontToken[ServerFactory.QuoteComponent(32164)] = 101;
			// Values keep rising by one per line even where an earlier key has been overwritten,
			// so every code is tied to its line position. Inserting, removing or reordering a line
			// shifts each later code, and any code elsewhere that compares against these numbers
			// would see the change.
			fontToken[ServerFactory.QuoteComponent(31961)] = 102;
			fontToken[ServerFactory.QuoteComponent(31974)] = 103;
			fontToken[ServerFactory.QuoteComponent(32251)] = 104;
			fontToken[ServerFactory.QuoteComponent(32181)] = 105;
			fontToken[ServerFactory.QuoteComponent(33275)] = 106;
			fontToken[ServerFactory.QuoteComponent(31882)] = 107;
			fontToken[ServerFactory.QuoteComponent(32483)] = 108;
			fontToken[ServerFactory.QuoteComponent(32041)] = 109;
			fontToken[ServerFactory.QuoteComponent(33388)] = 110;
			fontToken[ServerFactory.QuoteComponent(32041)] = 111;
			fontToken[ServerFactory.QuoteComponent(32041)] = 112;
			fontToken[ServerFactory.QuoteComponent(31526)] = 113;
			fontToken[ServerFactory.QuoteComponent(31031)] = 114;
			fontToken[ServerFactory.QuoteComponent(31830)] = 115;
			fontToken[ServerFactory.QuoteComponent(32108)] = 116;
			fontToken[ServerFactory.QuoteComponent(32041)] = 117;
			fontToken[ServerFactory.QuoteComponent(31948)] = 118;
			fontToken[ServerFactory.QuoteComponent(32416)] = 119;
			fontToken[ServerFactory.QuoteComponent(32272)] = 120;
			fontToken[ServerFactory.QuoteComponent(32636)] = 121;
			fontToken[ServerFactory.QuoteComponent(33740)] = 122;
			fontToken[ServerFactory.QuoteComponent(31909)] = 123;
			fontToken[ServerFactory.QuoteComponent(32561)] = 124;
			// This is the last assignment for the argument 32041, so its value of 125 is what a
			// lookup of that key returns.
			fontToken[ServerFactory.QuoteComponent(32041)] = 125;
			fontToken[ServerFactory.QuoteComponent(33853)] = 126;
			fontToken[ServerFactory.QuoteComponent(33369)] = 127;
			fontToken[ServerFactory.QuoteComponent(31691)] = 128;
			fontToken[ServerFactory.QuoteComponent(31712)] = 129;
			fontToken[ServerFactory.QuoteComponent(31721)] = 130;
			fontToken[ServerFactory.QuoteComponent(31790)] = 131;
			fontToken[ServerFactory.QuoteComponent(31755)] = 132;
			fontToken[ServerFactory.QuoteComponent(32741)] = 133;
			fontToken[ServerFactory.QuoteComponent(31775)] = 134;
			fontToken[ServerFactory.QuoteComponent(32326)] = 135;
			fontToken[ServerFactory.QuoteComponent(32917)] = 136;
			fontToken[ServerFactory.QuoteComponent(32434)] = 137;
			fontToken[ServerFactory.QuoteComponent(31855)] = 138;
			fontToken[ServerFactory.QuoteComponent(32610)] = 139;
			// This second use of 31129 overwrites the value 13 set earlier, so lookups of that key
			// return 140.
			fontToken[ServerFactory.QuoteComponent(31129)] = 140;
			fontToken[ServerFactory.QuoteComponent(32834)] = 141;
			fontToken[ServerFactory.QuoteComponent(32283)] = 142;
			fontToken[ServerFactory.QuoteComponent(32760)] = 143;
			fontToken[ServerFactory.QuoteComponent(32677)] = 144;
			fontToken[ServerFactory.QuoteComponent(32811)] = 145;
			fontToken[ServerFactory.QuoteComponent(32890)] = 146;
			fontToken[ServerFactory.QuoteComponent(32240)] = 147;
			fontToken[ServerFactory.QuoteComponent(32631)] = 148;
			fontToken[ServerFactory.QuoteComponent(32022)] = 149;
			fontToken[ServerFactory.QuoteComponent(31993)] = 150;
			fontToken[ServerFactory.QuoteComponent(32352)] = 151;
			fontToken[ServerFactory.QuoteComponent(32587)] = 152;
			fontToken[ServerFactory.QuoteComponent(32488)] = 153;
			fontToken[ServerFactory.QuoteComponent(32135)] = 154;
			fontToken[ServerFactory.QuoteComponent(32707)] = 155;
			fontToken[ServerFactory.QuoteComponent(32662)] = 156;
			fontToken[ServerFactory.QuoteComponent(32784)] = 157;
			fontToken[ServerFactory.QuoteComponent(32204)] = 158;
			fontToken[ServerFactory.QuoteComponent(32991)] = 159;
			fontToken[ServerFactory.QuoteComponent(32936)] = 160;
			fontToken[ServerFactory.QuoteComponent(32949)] = 161;
			fontToken[ServerFactory.QuoteComponent(33015)] = 162;
			fontToken[ServerFactory.QuoteComponent(32972)] = 163;
			fontToken[ServerFactory.QuoteComponent(33004)] = 164;
			fontToken[ServerFactory.QuoteComponent(32429)] = 165;
			fontToken[ServerFactory.QuoteComponent(33028)] = 166;
			fontToken[ServerFactory.QuoteComponent(33100)] = 167;
			fontToken[ServerFactory.QuoteComponent(33045)] = 168;
			fontToken[ServerFactory.QuoteComponent(33058)] = 169;
			fontToken[ServerFactory.QuoteComponent(33081)] = 170;
			fontToken[ServerFactory.QuoteComponent(33168)] = 171;
			fontToken[ServerFactory.QuoteComponent(33113)] = 172;
			fontToken[ServerFactory.QuoteComponent(33126)] = 173;
			fontToken[ServerFactory.QuoteComponent(33149)] = 174;
			fontToken[ServerFactory.QuoteComponent(32655)] = 175;
			fontToken[ServerFactory.QuoteComponent(33181)] = 176;
			fontToken[ServerFactory.QuoteComponent(33249)] = 177;
			fontToken[ServerFactory.QuoteComponent(33194)] = 178;
			fontToken[ServerFactory.QuoteComponent(33207)] = 179;
			fontToken[ServerFactory.QuoteComponent(33262)] = 180;
			fontToken[ServerFactory.QuoteComponent(33230)] = 181;
			fontToken[ServerFactory.QuoteComponent(32873)] = 182;
			fontToken[ServerFactory.QuoteComponent(32470)] = 183;
			fontToken[ServerFactory.QuoteComponent(33343)] = 184;
			fontToken[ServerFactory.QuoteComponent(33288)] = 185;
			fontToken[ServerFactory.QuoteComponent(33301)] = 186;
			fontToken[ServerFactory.QuoteComponent(33324)] = 187;
			fontToken[ServerFactory.QuoteComponent(33356)] = 188;
			fontToken[ServerFactory.QuoteComponent(32696)] = 189;
			fontToken[ServerFactory.QuoteComponent(32566)] = 190;
			fontToken[ServerFactory.QuoteComponent(33456)] = 191;
			fontToken[ServerFactory.QuoteComponent(33401)] = 192;
			fontToken[ServerFactory.QuoteComponent(33414)] = 193;
			fontToken[ServerFactory.QuoteComponent(33480)] = 194;
			fontToken[ServerFactory.QuoteComponent(33437)] = 195;
			fontToken[ServerFactory.QuoteComponent(33469)] = 196;
			fontToken[ServerFactory.QuoteComponent(32513)] = 197;
			fontToken[ServerFactory.QuoteComponent(33493)] = 198;
			fontToken[ServerFactory.QuoteComponent(33565)] = 199;
			fontToken[ServerFactory.QuoteComponent(33510)] = 200;
			fontToken[ServerFactory.QuoteComponent(33523)] = 201;
			fontToken[ServerFactory.QuoteComponent(33546)] = 202;
			fontToken[ServerFactory.QuoteComponent(33633)] = 203;
			fontToken[ServerFactory.QuoteComponent(33578)] = 204;
			fontToken[ServerFactory.QuoteComponent(33591)] = 205;
			fontToken[ServerFactory.QuoteComponent(33614)] = 206;
			fontToken[ServerFactory.QuoteComponent(32866)] = 207;
			fontToken[ServerFactory.QuoteComponent(33646)] = 208;
			fontToken[ServerFactory.QuoteComponent(33714)] = 209;
			fontToken[ServerFactory.QuoteComponent(33659)] = 210;
			fontToken[ServerFactory.QuoteComponent(33672)] = 211;
			fontToken[ServerFactory.QuoteComponent(33727)] = 212;
			fontToken[ServerFactory.QuoteComponent(33695)] = 213;
			fontToken[ServerFactory.QuoteComponent(32728)] = 214;
			fontToken[ServerFactory.QuoteComponent(32548)] = 215;
			fontToken[ServerFactory.QuoteComponent(33808)] = 216;
			fontToken[ServerFactory.QuoteComponent(33753)] = 217;
			fontToken[ServerFactory.QuoteComponent(33766)] = 218;
			fontToken[ServerFactory.QuoteComponent(33789)] = 219;
			fontToken[ServerFactory.QuoteComponent(33821)] = 220;
			fontToken[ServerFactory.QuoteComponent(32773)] = 221;
			fontToken[ServerFactory.QuoteComponent(33834)] = 222;
			// Final entry, code 223. Given the repeated arguments above and a deterministic
			// QuoteComponent, codes 13, 95, 97, 109, 111, 112 and 117 end up with no key. The
			// table then holds at most 217 entries, and searching its values for one of those
			// codes finds nothing.
			fontToken[ServerFactory.QuoteComponent(32855)] = 223;
		}
	}
}
