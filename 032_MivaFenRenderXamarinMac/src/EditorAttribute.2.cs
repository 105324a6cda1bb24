/*
 * Builds a lookup from strings to consecutive integers for EditorAttribute, a TemplateTree
 * subclass. The static ShowNode method fills the static dictionary namesDisposed with 223
 * assignments, each pairing the string FunctionLayout.RegisterOutline returns for a numeric
 * argument with a value from 0 to 222 in line order. The constructor only sets idCount and
 * EditMenu and never touches the dictionary, so creating an instance does not build the lookup;
 * anything reading namesDisposed needs ShowNode to have run first. Some arguments repeat, and for
 * a repeated key the value from the latest line wins.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class EditorAttribute : TemplateTree
	{
		/// <summary>
		/// Internal parameterless constructor that sets only the two starting values below. It does
		/// not call ShowNode, so namesDisposed is neither created nor refreshed when an instance is
		/// made.
		/// </summary>
		internal EditorAttribute()
		{
			// Each new instance starts with idCount at 2048. Nothing here depends on earlier
			// instances or on ShowNode.
			idCount = 2048;
			// 0x100 equals 256 in decimal, a value with only bit 8 set.
			EditMenu = 0x100;
		}

		/// <summary>
		/// Static and private, so it needs no instance and can only be called from within this
		/// class. It takes no input and returns nothing. Its whole effect is the dictionary it
		/// leaves in namesDisposed, and each call rebuilds that table from scratch.
		/// </summary>
		static void ShowNode()
		{
			// A new dictionary replaces the old one before any entry is written, so a second call
			// discards the first call's entries rather than merging with them. Code that kept a
			// reference to the previous dictionary keeps seeing its old contents. The default
			// comparer for String keys is ordinal and case-sensitive, so keys that differ only in
			// case stay distinct.
			namesDisposed = new Dictionary<String, int>();

			// Every line uses the indexer rather than Add, so writing a key that already exists
			// replaces its value instead of throwing. A null string from RegisterOutline would
			// still throw ArgumentNullException. Values rise by one per line starting at 0, so
			// each value records its line's position in this sequence, not anything about the
			// argument.
			namesDisposed[FunctionLayout.RegisterOutline(30922)] = 0;
			namesDisposed[FunctionLayout.RegisterOutline(30933)] = 1;
			namesDisposed[FunctionLayout.RegisterOutline(30946)] = 2;
			namesDisposed[FunctionLayout.RegisterOutline(30963)] = 3;
			namesDisposed[FunctionLayout.RegisterOutline(30984)] = 4;
			namesDisposed[FunctionLayout.RegisterOutline(30997)] = 5;
			namesDisposed[FunctionLayout.RegisterOutline(31012)] = 6;
			namesDisposed[FunctionLayout.RegisterOutline(31807)] = 7;
			namesDisposed[FunctionLayout.RegisterOutline(31052)] = 8;
			namesDisposed[FunctionLayout.RegisterOutline(31071)] = 9;
			namesDisposed[FunctionLayout.RegisterOutline(31092)] = 10;
			namesDisposed[FunctionLayout.RegisterOutline(31109)] = 11;
			namesDisposed[FunctionLayout.RegisterOutline(31118)] = 12;
			// Argument 31129 reappears with value 140 further down. If RegisterOutline returns the
			// same string both times, this value 13 is overwritten and cannot be read back after
			// the method ends.
			namesDisposed[FunctionLayout.RegisterOutline(31129)] = 13;
			namesDisposed[FunctionLayout.RegisterOutline(31142)] = 14;
			namesDisposed[FunctionLayout.RegisterOutline(31155)] = 15;
			namesDisposed[FunctionLayout.RegisterOutline(31166)] = 16;
			namesDisposed[FunctionLayout.RegisterOutline(31175)] = 17;
			namesDisposed[FunctionLayout.RegisterOutline(31182)] = 18;
			namesDisposed[FunctionLayout.RegisterOutline(31189)] = 19;
			namesDisposed[FunctionLayout.RegisterOutline(31200)] = 20;
			namesDisposed[FunctionLayout.RegisterOutline(31209)] = 21;
			namesDisposed[FunctionLayout.RegisterOutline(31218)] = 22;
			namesDisposed[FunctionLayout.RegisterOutline(31225)] = 23;
			namesDisposed[FunctionLayout.RegisterOutline(31236)] = 24;
			namesDisposed[FunctionLayout.RegisterOutline(31247)] = 25;
			namesDisposed[FunctionLayout.RegisterOutline(31256)] = 26;
			namesDisposed[FunctionLayout.RegisterOutline(31267)] = 27;
			namesDisposed[FunctionLayout.RegisterOutline(31286)] = 28;
			namesDisposed[FunctionLayout.RegisterOutline(31295)] = 29;
			namesDisposed[FunctionLayout.RegisterOutline(31306)] = 30;
			namesDisposed[FunctionLayout.RegisterOutline(31321)] = 31;
			namesDisposed[FunctionLayout.RegisterOutline(31338)] = 32;
			namesDisposed[FunctionLayout.RegisterOutline(31343)] = 33;
			namesDisposed[FunctionLayout.RegisterOutline(31346)] = 34;
			namesDisposed[FunctionLayout.RegisterOutline(31349)] = 35;
			namesDisposed[FunctionLayout.RegisterOutline(31352)] = 36;
			namesDisposed[FunctionLayout.RegisterOutline(31355)] = 37;
			namesDisposed[FunctionLayout.RegisterOutline(31358)] = 38;
			namesDisposed[FunctionLayout.RegisterOutline(31361)] = 39;
			// Arguments do not rise steadily. This one (166), and 163 at value 54, sit far below
			// their neighbours, which confirms that the value depends only on line position.
			namesDisposed[FunctionLayout.RegisterOutline(166)] = 40;
			namesDisposed[FunctionLayout.RegisterOutline(31364)] = 41;
			namesDisposed[FunctionLayout.RegisterOutline(31367)] = 42;
			namesDisposed[FunctionLayout.RegisterOutline(31370)] = 43;
			namesDisposed[FunctionLayout.RegisterOutline(31373)] = 44;
			namesDisposed[FunctionLayout.RegisterOutline(31376)] = 45;
			namesDisposed[FunctionLayout.RegisterOutline(31379)] = 46;
			namesDisposed[FunctionLayout.RegisterOutline(31382)] = 47;
			namesDisposed[FunctionLayout.RegisterOutline(31385)] = 48;
			namesDisposed[FunctionLayout.RegisterOutline(31388)] = 49;
			namesDisposed[FunctionLayout.RegisterOutline(31391)] = 50;
			namesDisposed[FunctionLayout.RegisterOutline(31394)] = 51;
			namesDisposed[FunctionLayout.RegisterOutline(31397)] = 52;
			namesDisposed[FunctionLayout.RegisterOutline(31400)] = 53;
			namesDisposed[FunctionLayout.RegisterOutline(163)] = 54;
			namesDisposed[FunctionLayout.RegisterOutline(31403)] = 55;
			namesDisposed[FunctionLayout.RegisterOutline(31406)] = 56;
			namesDisposed[FunctionLayout.RegisterOutline(31409)] = 57;
			namesDisposed[FunctionLayout.RegisterOutline(31412)] = 58;
			namesDisposed[FunctionLayout.RegisterOutline(31415)] = 59;
			namesDisposed[FunctionLayout.RegisterOutline(31438)] = 60;
			namesDisposed[FunctionLayout.RegisterOutline(31457)] = 61;
			namesDisposed[FunctionLayout.RegisterOutline(31482)] = 62;
			namesDisposed[FunctionLayout.RegisterOutline(31505)] = 63;
			// Another out-of-sequence argument (32229) among ascending ones. Reordering lines
			// would renumber the values, because values follow position.
			namesDisposed[FunctionLayout.RegisterOutline(32229)] = 64;
			namesDisposed[FunctionLayout.RegisterOutline(31545)] = 65;
			namesDisposed[FunctionLayout.RegisterOutline(31548)] = 66;
			namesDisposed[FunctionLayout.RegisterOutline(31551)] = 67;
			namesDisposed[FunctionLayout.RegisterOutline(31554)] = 68;
			namesDisposed[FunctionLayout.RegisterOutline(31557)] = 69;
			namesDisposed[FunctionLayout.RegisterOutline(31560)] = 70;
			namesDisposed[FunctionLayout.RegisterOutline(31563)] = 71;
			namesDisposed[FunctionLayout.RegisterOutline(31566)] = 72;
			namesDisposed[FunctionLayout.RegisterOutline(31569)] = 73;
			namesDisposed[FunctionLayout.RegisterOutline(31572)] = 74;
			namesDisposed[FunctionLayout.RegisterOutline(31575)] = 75;
			namesDisposed[FunctionLayout.RegisterOutline(31578)] = 76;
			namesDisposed[FunctionLayout.RegisterOutline(31581)] = 77;
			namesDisposed[FunctionLayout.RegisterOutline(31584)] = 78;
			namesDisposed[FunctionLayout.RegisterOutline(31587)] = 79;
			namesDisposed[FunctionLayout.RegisterOutline(31590)] = 80;
			namesDisposed[FunctionLayout.RegisterOutline(31593)] = 81;
			namesDisposed[FunctionLayout.RegisterOutline(31596)] = 82;
			namesDisposed[FunctionLayout.RegisterOutline(31599)] = 83;
			namesDisposed[FunctionLayout.RegisterOutline(31602)] = 84;
			namesDisposed[FunctionLayout.RegisterOutline(31605)] = 85;
			namesDisposed[FunctionLayout.RegisterOutline(31608)] = 86;
			namesDisposed[FunctionLayout.RegisterOutline(31611)] = 87;
			namesDisposed[FunctionLayout.RegisterOutline(31614)] = 88;
			namesDisposed[FunctionLayout.RegisterOutline(31617)] = 89;
			namesDisposed[FunctionLayout.RegisterOutline(31620)] = 90;
			namesDisposed[FunctionLayout.RegisterOutline(31623)] = 91;
			namesDisposed[FunctionLayout.RegisterOutline(31642)] = 92;
			namesDisposed[FunctionLayout.RegisterOutline(31649)] = 93;
			namesDisposed[FunctionLayout.RegisterOutline(31670)] = 94;
			// Argument 32041 first appears here with value 95. It recurs for values 97, 109, 111,
			// 112, 117 and 125. If RegisterOutline gives the same string each time, each later
			// line overwrites the one before it, so the key ends mapped to 125. Values 95, 97,
			// 109, 111, 112 and 117 then cannot be reached by lookup.
			namesDisposed[FunctionLayout.RegisterOutline(32041)] = 95;
			namesDisposed[FunctionLayout.RegisterOutline(38015)] = 96;
			// Second use of 32041, only two lines after the first. Under the equal-string case, 97
			// replaces 95 and is itself replaced later.
			namesDisposed[FunctionLayout.RegisterOutline(32041)] = 97;
			namesDisposed[FunctionLayout.RegisterOutline(32054)] = 98;
			namesDisposed[FunctionLayout.RegisterOutline(31762)] = 99;
			namesDisposed[FunctionLayout.RegisterOutline(32083)] = 100;
			namesDisposed[FunctionLayout.RegisterOutline(32164)] = 101;
			namesDisposed[FunctionLayout.RegisterOutline(31961)] = 102;
			namesDisposed[FunctionLayout.RegisterOutline(31974)] = 103;
			namesDisposed[FunctionLayout.RegisterOutline(32251)] = 104;
			namesDisposed[FunctionLayout.RegisterOutline(32181)] = 105;
			namesDisposed[FunctionLayout.RegisterOutline(33275)] = 106;
			namesDisposed[FunctionLayout.RegisterOutline(31882)] = 107;
			namesDisposed[FunctionLayout.RegisterOutline(32483)] = 108;
			namesDisposed[FunctionLayout.RegisterOutline(32041)] = 109;
			namesDisposed[FunctionLayout.RegisterOutline(33388)] = 110;
			namesDisposed[FunctionLayout.RegisterOutline(32041)] = 111;
			// Lines for values 111 and 112 both use 32041 back to back. When the strings match,
			// 111 survives for no time at all before 112 replaces it.
			namesDisposed[FunctionLayout.RegisterOutline(32041)] = 112;
			namesDisposed[FunctionLayout.RegisterOutline(31526)] = 113;
			namesDisposed[FunctionLayout.RegisterOutline(31031)] = 114;
			namesDisposed[FunctionLayout.RegisterOutline(31830)] = 115;
			namesDisposed[FunctionLayout.RegisterOutline(32108)] = 116;
			namesDisposed[FunctionLayout.RegisterOutline(32041)] = 117;
			namesDisposed[FunctionLayout.RegisterOutline(31948)] = 118;
			namesDisposed[FunctionLayout.RegisterOutline(32416)] = 119;
			namesDisposed[FunctionLayout.RegisterOutline(32272)] = 120;
			namesDisposed[FunctionLayout.RegisterOutline(32636)] = 121;
			namesDisposed[FunctionLayout.RegisterOutline(33740)] = 122;
			namesDisposed[FunctionLayout.RegisterOutline(31909)] = 123;
			namesDisposed[FunctionLayout.RegisterOutline(32561)] = 124;
			// Last use of 32041, so under equal strings its key finishes at 125. Deleting or
			// moving this line would leave 117 as the surviving value instead.
			namesDisposed[FunctionLayout.RegisterOutline(32041)] = 125;
			namesDisposed[FunctionLayout.RegisterOutline(33853)] = 126;
			namesDisposed[FunctionLayout.RegisterOutline(33369)] = 127;
			namesDisposed[FunctionLayout.RegisterOutline(31691)] = 128;
			namesDisposed[FunctionLayout.RegisterOutline(31712)] = 129;
			namesDisposed[FunctionLayout.RegisterOutline(31721)] = 130;
			namesDisposed[FunctionLayout.RegisterOutline(31790)] = 131;
			namesDisposed[FunctionLayout.RegisterOutline(31755)] = 132;
			namesDisposed[FunctionLayout.RegisterOutline(32741)] = 133;
			namesDisposed[FunctionLayout.RegisterOutline(31775)] = 134;
			namesDisposed[FunctionLayout.RegisterOutline(32326)] = 135;
			namesDisposed[FunctionLayout.RegisterOutline(32917)] = 136;
			namesDisposed[FunctionLayout.RegisterOutline(32434)] = 137;
			namesDisposed[FunctionLayout.RegisterOutline(31855)] = 138;
			namesDisposed[FunctionLayout.RegisterOutline(32610)] = 139;
			// Second use of 31129, following value 13 earlier. By the same last-write rule its key
			// ends at 140 when the two strings are equal.
			namesDisposed[FunctionLayout.RegisterOutline(31129)] = 140;
			namesDisposed[FunctionLayout.RegisterOutline(32834)] = 141;
			namesDisposed[FunctionLayout.RegisterOutline(32283)] = 142;
			namesDisposed[FunctionLayout.RegisterOutline(32760)] = 143;
			namesDisposed[FunctionLayout.RegisterOutline(32677)] = 144;
			namesDisposed[FunctionLayout.RegisterOutline(32811)] = 145;
			namesDisposed[FunctionLayout.RegisterOutline(32890)] = 146;
			namesDisposed[FunctionLayout.RegisterOutline(32240)] = 147;
			namesDisposed[FunctionLayout.RegisterOutline(32631)] = 148;
			namesDisposed[FunctionLayout.RegisterOutline(32022)] = 149;
			namesDisposed[FunctionLayout.RegisterOutline(31993)] = 150;
			namesDisposed[FunctionLayout.RegisterOutline(32352)] = 151;
			namesDisposed[FunctionLayout.RegisterOutline(32587)] = 152;
			namesDisposed[FunctionLayout.RegisterOutline(32488)] = 153;
			namesDisposed[FunctionLayout.RegisterOutline(32135)] = 154;
			namesDisposed[FunctionLayout.RegisterOutline(32707)] = 155;
			namesDisposed[FunctionLayout.RegisterOutline(32662)] = 156;
			namesDisposed[FunctionLayout.RegisterOutline(32784)] = 157;
			namesDisposed[FunctionLayout.RegisterOutline(32204)] = 158;
			namesDisposed[FunctionLayout.RegisterOutline(32991)] = 159;
			namesDisposed[FunctionLayout.RegisterOutline(32936)] = 160;
			namesDisposed[FunctionLayout.RegisterOutline(32949)] = 161;
			namesDisposed[FunctionLayout.RegisterOutline(33015)] = 162;
			namesDisposed[FunctionLayout.RegisterOutline(32972)] = 163;
			namesDisposed[FunctionLayout.RegisterOutline(33004)] = 164;
			namesDisposed[FunctionLayout.RegisterOutline(32429)] = 165;
			namesDisposed[FunctionLayout.RegisterOutline(33028)] = 166;
			namesDisposed[FunctionLayout.RegisterOutline(33100)] = 167;
			namesDisposed[FunctionLayout.RegisterOutline(33045)] = 168;
			namesDisposed[FunctionLayout.RegisterOutline(33058)] = 169;
			namesDisposed[FunctionLayout.RegisterOutline(33081)] = 170;
			namesDisposed[FunctionLayout.RegisterOutline(33168)] = 171;
			namesDisposed[FunctionLayout.RegisterOutline(33113)] = 172;
			namesDisposed[FunctionLayout.RegisterOutline(33126)] = 173;
			namesDisposed[FunctionLayout.RegisterOutline(33149)] = 174;
			namesDisposed[FunctionLayout.RegisterOutline(32655)] = 175;
			namesDisposed[FunctionLayout.RegisterOutline(33181)] = 176;
			namesDisposed[FunctionLayout.RegisterOutline(33249)] = 177;
			namesDisposed[FunctionLayout.RegisterOutline(33194)] = 178;
			namesDisposed[FunctionLayout.RegisterOutline(33207)] = 179;
			namesDisposed[FunctionLayout.RegisterOutline(33262)] = 180;
			namesDisposed[FunctionLayout.RegisterOutline(33230)] = 181;
			namesDisposed[FunctionLayout.RegisterOutline(32873)] = 182;
			namesDisposed[FunctionLayout.RegisterOutline(32470)] = 183;
			namesDisposed[FunctionLayout.RegisterOutline(33343)] = 184;
			namesDisposed[FunctionLayout.RegisterOutline(33288)] = 185;
			namesDisposed[FunctionLayout.RegisterOutline(33301)] = 186;
			namesDisposed[FunctionLayout.RegisterOutline(33324)] = 187;
			namesDisposed[FunctionLayout.RegisterOutline(33356)] = 188;
			namesDisposed[FunctionLayout.RegisterOutline(32696)] = 189;
			namesDisposed[FunctionLayout.RegisterOutline(32566)] = 190;
			namesDisposed[FunctionLayout.RegisterOutline(33456)] = 191;
			namesDisposed[FunctionLayout.RegisterOutline(33401)] = 192;
			namesDisposed[FunctionLayout.RegisterOutline(33414)] = 193;
			namesDisposed[FunctionLayout.RegisterOutline(33480)] = 194;
			namesDisposed[FunctionLayout.RegisterOutline(33437)] = 195;
			namesDisposed[FunctionLayout.RegisterOutline(33469)] = 196;
			namesDisposed[FunctionLayout.RegisterOutline(32513)] = 197;
			namesDisposed[FunctionLayout.RegisterOutline(33493)] = 198;
			namesDisposed[FunctionLayout.RegisterOutline(33565)] = 199;
			namesDisposed[FunctionLayout.RegisterOutline(33510)] = 200;
			namesDisposed[FunctionLayout.RegisterOutline(33523)] = 201;
			namesDisposed[FunctionLayout.RegisterOutline(33546)] = 202;
			namesDisposed[FunctionLayout.RegisterOutline(33633)] = 203;
			namesDisposed[FunctionLayout.RegisterOutline(33578)] = 204;
			namesDisposed[FunctionLayout.RegisterOutline(33591)] = 205;
			namesDisposed[FunctionLayout.RegisterOutline(33614)] = 206;
			namesDisposed[FunctionLayout.RegisterOutline(32866)] = 207;
			namesDisposed[FunctionLayout.RegisterOutline(33646)] = 208;
			namesDisposed[FunctionLayout.RegisterOutline(33714)] = 209;
			namesDisposed[FunctionLayout.RegisterOutline(33659)] = 210;
			namesDisposed[FunctionLayout.RegisterOutline(33672)] = 211;
			namesDisposed[FunctionLayout.RegisterOutline(33727)] = 212;
			namesDisposed[FunctionLayout.RegisterOutline(33695)] = 213;
			namesDisposed[FunctionLayout.RegisterOutline(32728)] = 214;
			namesDisposed[FunctionLayout.RegisterOutline(32548)] = 215;
			namesDisposed[FunctionLayout.RegisterOutline(33808)] = 216;
			namesDisposed[FunctionLayout.RegisterOutline(33753)] = 217;
			namesDisposed[FunctionLayout.RegisterOutline(33766)] = 218;
			namesDisposed[FunctionLayout.RegisterOutline(33789)] = 219;
			namesDisposed[FunctionLayout.RegisterOutline(33821)] = 220;
			namesDisposed[FunctionLayout.RegisterOutline(32773)] = 221;
			// Final assignment, value 222, completing 223 writes. The arguments include seven
			// repeats: six extra uses of 32041 and one of 31129. If equal arguments give equal
			// strings and distinct arguments distinct strings, the dictionary holds 216 keys and
			// the seven overwritten values cannot be looked up. Adding a line here with value 223
			// keeps the sequence unbroken. Reusing an earlier argument instead would silently
			// replace that key's value.
			namesDisposed[FunctionLayout.RegisterOutline(33834)] = 222;
		}
	}
}
