/*
 * Builds a class-wide lookup from strings produced by PageSerializer.UpdateCommand to small
 * integer indices, and gives each BookmarkToken instance two starting numbers. The constructor
 * only assigns instance state. ResolveReference is static and fills the shared nextUrl dictionary,
 * replacing whatever dictionary it held before. Each entry pairs the string for one argument with
 * that line's position in the list, counting from 0, so a key's index depends on where it is
 * written, not on the argument's value. When the same key is written twice, the later line's index
 * is the one kept.
 */
using System.Collections.Generic;
using CoreGraphics;
namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class BookmarkToken : PluginInvoker
	{
		/// <summary>
		/// Sets only the two instance values assigned below. As with any derived C# class, the base
		/// PluginInvoker constructor runs before this body.
		/// </summary>
		internal BookmarkToken ()
		{
			// 2048 is eight times the 256 assigned next, but each is set independently, so
			// changing one does not adjust the other.
			generatorCollection = 2048;
			// Neither assignment reads the other, so their order here does not affect the result.
			OpenPage = 256;
		}
		/// <summary>
		/// Private and static, so it is called from inside the class and works on the shared
		/// nextUrl rather than on per-instance data. Calling it again gives the same mapping,
		/// provided UpdateCommand returns the same string for the same argument, because it always
		/// starts from a new dictionary.
		/// </summary>
		private static void ResolveReference()
		{
			// Each call creates a new dictionary instead of clearing the old one, so code still
			// holding the previous dictionary keeps seeing its old contents. The default string
			// comparer is ordinal and case-sensitive, so keys that differ only in letter case are
			// separate entries.
			nextUrl = new Dictionary<string, int>();
			// Each entry is written through the indexer rather than Add, so a repeated key
			// overwrites the earlier index instead of throwing ArgumentException. A null key
			// returned by UpdateCommand would throw ArgumentNullException here and leave nextUrl
			// partly filled.
			nextUrl[PageSerializer.UpdateCommand(30922)] = 0;
			nextUrl[PageSerializer.UpdateCommand(30933)] = 1;
			nextUrl[PageSerializer.UpdateCommand(30946)] = 2;
			nextUrl[PageSerializer.UpdateCommand(30963)] = 3;
			nextUrl[PageSerializer.UpdateCommand(30984)] = 4;
			nextUrl[PageSerializer.UpdateCommand(30997)] = 5;
			nextUrl[PageSerializer.UpdateCommand(31012)] = 6;
			nextUrl[PageSerializer.UpdateCommand(31807)] = 7;
			nextUrl[PageSerializer.UpdateCommand(31052)] = 8;
			nextUrl[PageSerializer.UpdateCommand(31071)] = 9;
			nextUrl[PageSerializer.UpdateCommand(31092)] = 10;
			nextUrl[PageSerializer.UpdateCommand(31109)] = 11;
			nextUrl[PageSerializer.UpdateCommand(31118)] = 12;
			nextUrl[PageSerializer.UpdateCommand(31129)] = 13;
			nextUrl[PageSerializer.UpdateCommand(31142)] = 14;
			nextUrl[PageSerializer.UpdateCommand(31155)] = 15;
			nextUrl[PageSerializer.UpdateCommand(31166)] = 16;
			nextUrl[PageSerializer.UpdateCommand(31175)] = 17;
			nextUrl[PageSerializer.UpdateCommand(31182)] = 18;
			nextUrl[PageSerializer.UpdateCommand(31189)] = 19;
			nextUrl[PageSerializer.UpdateCommand(31200)] = 20;
			nextUrl[PageSerializer.UpdateCommand(31209)] = 21;
			nextUrl[PageSerializer.UpdateCommand(31218)] = 22;
			nextUrl[PageSerializer.UpdateCommand(31225)] = 23;
			nextUrl[PageSerializer.UpdateCommand(31236)] = 24;
			nextUrl[PageSerializer.UpdateCommand(31247)] = 25;
			nextUrl[PageSerializer.UpdateCommand(31256)] = 26;
			nextUrl[PageSerializer.UpdateCommand(31267)] = 27;
			nextUrl[PageSerializer.UpdateCommand(31286)] = 28;
			nextUrl[PageSerializer.UpdateCommand(31295)] = 29;
			nextUrl[PageSerializer.UpdateCommand(31306)] = 30;
			nextUrl[PageSerializer.UpdateCommand(31321)] = 31;
			nextUrl[PageSerializer.UpdateCommand(31338)] = 32;
			nextUrl[PageSerializer.UpdateCommand(31343)] = 33;
			nextUrl[PageSerializer.UpdateCommand(31346)] = 34;
			nextUrl[PageSerializer.UpdateCommand(31349)] = 35;
			nextUrl[PageSerializer.UpdateCommand(31352)] = 36;
			nextUrl[PageSerializer.UpdateCommand(31355)] = 37;
			nextUrl[PageSerializer.UpdateCommand(31358)] = 38;
			nextUrl[PageSerializer.UpdateCommand(31361)] = 39;
			// The index follows the line's position, not the argument. Here argument 166 is far
			// below its neighbours, yet it still receives 40, the next value in sequence.
			nextUrl[PageSerializer.UpdateCommand(166)] = 40;
			nextUrl[PageSerializer.UpdateCommand(31364)] = 41;
			nextUrl[PageSerializer.UpdateCommand(31367)] = 42;
			nextUrl[PageSerializer.UpdateCommand(31370)] = 43;
			nextUrl[PageSerializer.UpdateCommand(31373)] = 44;
			nextUrl[PageSerializer.UpdateCommand(31376)] = 45;
			nextUrl[PageSerializer.UpdateCommand(31379)] = 46;
			nextUrl[PageSerializer.UpdateCommand(31382)] = 47;
			nextUrl[PageSerializer.UpdateCommand(31385)] = 48;
			nextUrl[PageSerializer.UpdateCommand(31388)] = 49;
			nextUrl[PageSerializer.UpdateCommand(31391)] = 50;
			nextUrl[PageSerializer.UpdateCommand(31394)] = 51;
			nextUrl[PageSerializer.UpdateCommand(31397)] = 52;
			nextUrl[PageSerializer.UpdateCommand(31400)] = 53;
			nextUrl[PageSerializer.UpdateCommand(163)] = 54;
			nextUrl[PageSerializer.UpdateCommand(31403)] = 55;
			nextUrl[PageSerializer.UpdateCommand(31406)] = 56;
			nextUrl[PageSerializer.UpdateCommand(31409)] = 57;
			nextUrl[PageSerializer.UpdateCommand(31412)] = 58;
			nextUrl[PageSerializer.UpdateCommand(31415)] = 59;
			nextUrl[PageSerializer.UpdateCommand(31438)] = 60;
			nextUrl[PageSerializer.UpdateCommand(31457)] = 61;
			nextUrl[PageSerializer.UpdateCommand(31482)] = 62;
			nextUrl[PageSerializer.UpdateCommand(31505)] = 63;
			nextUrl[PageSerializer.UpdateCommand(32229)] = 64;
			nextUrl[PageSerializer.UpdateCommand(31545)] = 65;
			nextUrl[PageSerializer.UpdateCommand(31548)] = 66;
			nextUrl[PageSerializer.UpdateCommand(31551)] = 67;
			nextUrl[PageSerializer.UpdateCommand(31554)] = 68;
			nextUrl[PageSerializer.UpdateCommand(31557)] = 69;
			nextUrl[PageSerializer.UpdateCommand(31560)] = 70;
			nextUrl[PageSerializer.UpdateCommand(31563)] = 71;
			nextUrl[PageSerializer.UpdateCommand(31566)] = 72;
			nextUrl[PageSerializer.UpdateCommand(31569)] = 73;
			nextUrl[PageSerializer.UpdateCommand(31572)] = 74;
			nextUrl[PageSerializer.UpdateCommand(31575)] = 75;
			nextUrl[PageSerializer.UpdateCommand(31578)] = 76;
			nextUrl[PageSerializer.UpdateCommand(31581)] = 77;
			nextUrl[PageSerializer.UpdateCommand(31584)] = 78;
			nextUrl[PageSerializer.UpdateCommand(31587)] = 79;
			nextUrl[PageSerializer.UpdateCommand(31590)] = 80;
			nextUrl[PageSerializer.UpdateCommand(31593)] = 81;
			nextUrl[PageSerializer.UpdateCommand(31596)] = 82;
			nextUrl[PageSerializer.UpdateCommand(31599)] = 83;
			nextUrl[PageSerializer.UpdateCommand(31602)] = 84;
			nextUrl[PageSerializer.UpdateCommand(31605)] = 85;
			nextUrl[PageSerializer.UpdateCommand(31608)] = 86;
			nextUrl[PageSerializer.UpdateCommand(31611)] = 87;
			nextUrl[PageSerializer.UpdateCommand(31614)] = 88;
			nextUrl[PageSerializer.UpdateCommand(31617)] = 89;
			nextUrl[PageSerializer.UpdateCommand(31620)] = 90;
			nextUrl[PageSerializer.UpdateCommand(31623)] = 91;
			nextUrl[PageSerializer.UpdateCommand(31642)] = 92;
			nextUrl[PageSerializer.UpdateCommand(31649)] = 93;
			nextUrl[PageSerializer.UpdateCommand(31670)] = 94;
			// Argument 32041 is written here with 95 and again with 97, 109, 111, 112, 117 and
			// 125. If each call yields the same string, every write replaces the one before it.
			// After the method finishes, the key maps to 125, and 95, 97, 109, 111, 112 and 117
			// are not the value of any entry.
			nextUrl[PageSerializer.UpdateCommand(32041)] = 95;
			// From about this point the arguments no longer rise with the index. A new entry
			// therefore needs its index chosen by hand, and renumbering any existing line changes
			// what lookups of that key return.
			nextUrl[PageSerializer.UpdateCommand(38015)] = 96;
			nextUrl[PageSerializer.UpdateCommand(32041)] = 97;
			nextUrl[PageSerializer.UpdateCommand(32054)] = 98;
			nextUrl[PageSerializer.UpdateCommand(31762)] = 99;
			nextUrl[PageSerializer.UpdateCommand(32083)] = 100;
			nextUrl[PageSerializer.UpdateCommand(32164)] = 101;
			nextUrl[PageSerializer.UpdateCommand(31961)] = 102;
			nextUrl[PageSerializer.UpdateCommand(31974)] = 103;
			nextUrl[PageSerializer.UpdateCommand(32251)] = 104;
			nextUrl[PageSerializer.UpdateCommand(32181)] = 105;
			nextUrl[PageSerializer.UpdateCommand(33275)] = 106;
			nextUrl[PageSerializer.UpdateCommand(31882)] = 107;
			nextUrl[PageSerializer.UpdateCommand(32483)] = 108;
			nextUrl[PageSerializer.UpdateCommand(32041)] = 109;
			nextUrl[PageSerializer.UpdateCommand(33388)] = 110;
			nextUrl[PageSerializer.UpdateCommand(32041)] = 111;
			nextUrl[PageSerializer.UpdateCommand(32041)] = 112;
			nextUrl[PageSerializer.UpdateCommand(31526)] = 113;
			nextUrl[PageSerializer.UpdateCommand(31031)] = 114;
			nextUrl[PageSerializer.UpdateCommand(31830)] = 115;
			nextUrl[PageSerializer.UpdateCommand(32108)] = 116;
			nextUrl[PageSerializer.UpdateCommand(32041)] = 117;
			nextUrl[PageSerializer.UpdateCommand(31948)] = 118;
			nextUrl[PageSerializer.UpdateCommand(32416)] = 119;
			nextUrl[PageSerializer.UpdateCommand(32272)] = 120;
			nextUrl[PageSerializer.UpdateCommand(32636)] = 121;
			nextUrl[PageSerializer.UpdateCommand(33740)] = 122;
			nextUrl[PageSerializer.UpdateCommand(31909)] = 123;
			nextUrl[PageSerializer.UpdateCommand(32561)] = 124;
			nextUrl[PageSerializer.UpdateCommand(32041)] = 125;
			nextUrl[PageSerializer.UpdateCommand(33853)] = 126;
			nextUrl[PageSerializer.UpdateCommand(33369)] = 127;
			nextUrl[PageSerializer.UpdateCommand(31691)] = 128;
			nextUrl[PageSerializer.UpdateCommand(31712)] = 129;
			nextUrl[PageSerializer.UpdateCommand(31721)] = 130;
			nextUrl[PageSerializer.UpdateCommand(31790)] = 131;
			nextUrl[PageSerializer.UpdateCommand(31755)] = 132;
			nextUrl[PageSerializer.UpdateCommand(32741)] = 133;
			nextUrl[PageSerializer.UpdateCommand(31775)] = 134;
			nextUrl[PageSerializer.UpdateCommand(32326)] = 135;
			nextUrl[PageSerializer.UpdateCommand(32917)] = 136;
			nextUrl[PageSerializer.UpdateCommand(32434)] = 137;
			nextUrl[PageSerializer.UpdateCommand(31855)] = 138;
			nextUrl[PageSerializer.UpdateCommand(32610)] = 139;
			// Argument 31129 was already mapped to 13 further up. This later write changes it to
			// 140, which leaves 13 with no key when both calls return the same string.
			nextUrl[PageSerializer.UpdateCommand(31129)] = 140;
			nextUrl[PageSerializer.UpdateCommand(32834)] = 141;
			nextUrl[PageSerializer.UpdateCommand(32283)] = 142;
			nextUrl[PageSerializer.UpdateCommand(32760)] = 143;
			nextUrl[PageSerializer.UpdateCommand(32677)] = 144;
			nextUrl[PageSerializer.UpdateCommand(32811)] = 145;
			nextUrl[PageSerializer.UpdateCommand(32890)] = 146;
			nextUrl[PageSerializer.UpdateCommand(32240)] = 147;
			nextUrl[PageSerializer.UpdateCommand(32631)] = 148;
			nextUrl[PageSerializer.UpdateCommand(32022)] = 149;
			nextUrl[PageSerializer.UpdateCommand(31993)] = 150;
			nextUrl[PageSerializer.UpdateCommand(32352)] = 151;
			nextUrl[PageSerializer.UpdateCommand(32587)] = 152;
			nextUrl[PageSerializer.UpdateCommand(32488)] = 153;
			nextUrl[PageSerializer.UpdateCommand(32135)] = 154;
			nextUrl[PageSerializer.UpdateCommand(32707)] = 155;
			nextUrl[PageSerializer.UpdateCommand(32662)] = 156;
			nextUrl[PageSerializer.UpdateCommand(32784)] = 157;
			nextUrl[PageSerializer.UpdateCommand(32204)] = 158;
			nextUrl[PageSerializer.UpdateCommand(32991)] = 159;
			nextUrl[PageSerializer.UpdateCommand(32936)] = 160;
			nextUrl[PageSerializer.UpdateCommand(32949)] = 161;
			nextUrl[PageSerializer.UpdateCommand(33015)] = 162;
			nextUrl[PageSerializer.UpdateCommand(32972)] = 163;
			nextUrl[PageSerializer.UpdateCommand(33004)] = 164;
			nextUrl[PageSerializer.UpdateCommand(32429)] = 165;
			nextUrl[PageSerializer.UpdateCommand(33028)] = 166;
			nextUrl[PageSerializer.UpdateCommand(33100)] = 167;
			nextUrl[PageSerializer.UpdateCommand(33045)] = 168;
			nextUrl[PageSerializer.UpdateCommand(33058)] = 169;
			nextUrl[PageSerializer.UpdateCommand(33081)] = 170;
			nextUrl[PageSerializer.UpdateCommand(33168)] = 171;
			nextUrl[PageSerializer.UpdateCommand(33113)] = 172;
			nextUrl[PageSerializer.UpdateCommand(33126)] = 173;
			nextUrl[PageSerializer.UpdateCommand(33149)] = 174;
			nextUrl[PageSerializer.UpdateCommand(32655)] = 175;
			nextUrl[PageSerializer.UpdateCommand(33181)] = 176;
			nextUrl[PageSerializer.UpdateCommand(33249)] = 177;
			nextUrl[PageSerializer.UpdateCommand(33194)] = 178;
			nextUrl[PageSerializer.UpdateCommand(33207)] = 179;
			nextUrl[PageSerializer.UpdateCommand(33262)] = 180;
			nextUrl[PageSerializer.UpdateCommand(33230)] = 181;
			nextUrl[PageSerializer.UpdateCommand(32873)] = 182;
			nextUrl[PageSerializer.UpdateCommand(32470)] = 183;
			nextUrl[PageSerializer.UpdateCommand(33343)] = 184;
			nextUrl[PageSerializer.UpdateCommand(33288)] = 185;
			nextUrl[PageSerializer.UpdateCommand(33301)] = 186;
			nextUrl[PageSerializer.UpdateCommand(33324)] = 187;
			nextUrl[PageSerializer.UpdateCommand(33356)] = 188;
			nextUrl[PageSerializer.UpdateCommand(32696)] = 189;
			nextUrl[PageSerializer.UpdateCommand(32566)] = 190;
			nextUrl[PageSerializer.UpdateCommand(33456)] = 191;
			nextUrl[PageSerializer.UpdateCommand(33401)] = 192;
			nextUrl[PageSerializer.UpdateCommand(33414)] = 193;
			nextUrl[PageSerializer.UpdateCommand(33480)] = 194;
			nextUrl[PageSerializer.UpdateCommand(33437)] = 195;
			nextUrl[PageSerializer.UpdateCommand(33469)] = 196;
			nextUrl[PageSerializer.UpdateCommand(32513)] = 197;
			nextUrl[PageSerializer.UpdateCommand(33493)] = 198;
			nextUrl[PageSerializer.UpdateCommand(33565)] = 199;
			nextUrl[PageSerializer.UpdateCommand(33510)] = 200;
			nextUrl[PageSerializer.UpdateCommand(33523)] = 201;
			nextUrl[PageSerializer.UpdateCommand(33546)] = 202;
			nextUrl[PageSerializer.UpdateCommand(33633)] = 203;
			nextUrl[PageSerializer.UpdateCommand(33578)] = 204;
			nextUrl[PageSerializer.UpdateCommand(33591)] = 205;
			nextUrl[PageSerializer.UpdateCommand(33614)] = 206;
			nextUrl[PageSerializer.UpdateCommand(32866)] = 207;
			nextUrl[PageSerializer.UpdateCommand(33646)] = 208;
			nextUrl[PageSerializer.UpdateCommand(33714)] = 209;
			nextUrl[PageSerializer.UpdateCommand(33659)] = 210;
			nextUrl[PageSerializer.UpdateCommand(33672)] = 211;
			nextUrl[PageSerializer.UpdateCommand(33727)] = 212;
			nextUrl[PageSerializer.UpdateCommand(33695)] = 213;
			nextUrl[PageSerializer.UpdateCommand(32728)] = 214;
			nextUrl[PageSerializer.UpdateCommand(32548)] = 215;
			nextUrl[PageSerializer.UpdateCommand(33808)] = 216;
			nextUrl[PageSerializer.UpdateCommand(33753)] = 217;
			nextUrl[PageSerializer.UpdateCommand(33766)] = 218;
			nextUrl[PageSerializer.UpdateCommand(33789)] = 219;
			nextUrl[PageSerializer.UpdateCommand(33821)] = 220;
			nextUrl[PageSerializer.UpdateCommand(32773)] = 221;
			// The last index is 222, so indices run from 0 through 222 in the order they are
			// written. The dictionary's Count can be lower than 223, because repeated keys
			// collapse into one entry.
			nextUrl[PageSerializer.UpdateCommand(33834)] = 222;
		}
	}
}
