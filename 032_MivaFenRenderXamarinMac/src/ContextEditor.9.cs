/*
 * Builds a lookup table that maps strings, each produced by AssemblyDesigner.QuoteXmlFile from a
 * fixed integer argument, to integer indices numbered 0 through 222 in the order the assignments
 * appear. GenerateTeltanex creates a new Dictionary, stores it in the static field managerLength,
 * then fills it with one indexer assignment per entry. Because the indexer replaces existing
 * entries instead of throwing, a key assigned more than once ends with its last value. The field
 * is static, so there is one table for the whole type, shared by every instance and every part of
 * the partial class.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using System.Collections.Generic;
	
	internal partial class ContextEditor : DockingPaneAttribute
	{
		/// <summary>
		/// Takes no input and returns nothing; its whole effect is the table left in managerLength.
		/// Calling it again throws away the previous table and builds a new one, which holds the
		/// same mapping only as long as QuoteXmlFile keeps returning the same strings for the same
		/// arguments.
		/// </summary>
		private static void GenerateTeltanex()
		{
			// The new instance is stored in the field before any entry is added, so the table is
			// complete only once the method returns. A string key with the default comparer is
			// matched by ordinal, case-sensitive equality, so keys that differ only in letter case
			// stay separate entries.
			managerLength = new Dictionary<string, int>();
			// Each value is a literal written by hand rather than computed from a counter or from
			// the argument: 30922 maps to 0 and 30933 to 1. Inserting an entry in the middle
			// therefore means renumbering every later literal by hand. If QuoteXmlFile returned
			// null here or below, the indexer would throw ArgumentNullException and leave the
			// table holding only the entries added before that point.
			managerLength[AssemblyDesigner.QuoteXmlFile(30922)] = 0;
			managerLength[AssemblyDesigner.QuoteXmlFile(30933)] = 1;
			managerLength[AssemblyDesigner.QuoteXmlFile(30946)] = 2;
			managerLength[AssemblyDesigner.QuoteXmlFile(30963)] = 3;
			managerLength[AssemblyDesigner.QuoteXmlFile(30984)] = 4;
			managerLength[AssemblyDesigner.QuoteXmlFile(30997)] = 5;
			managerLength[AssemblyDesigner.QuoteXmlFile(31012)] = 6;
			// The argument here breaks the ascending run around it, but the value is still the
			// next step, 7. Values follow line order, not the size of the argument.
			managerLength[AssemblyDesigner.QuoteXmlFile(31807)] = 7;
			managerLength[AssemblyDesigner.QuoteXmlFile(31052)] = 8;
			managerLength[AssemblyDesigner.QuoteXmlFile(31071)] = 9;
			managerLength[AssemblyDesigner.QuoteXmlFile(31092)] = 10;
			managerLength[AssemblyDesigner.QuoteXmlFile(31109)] = 11;
			managerLength[AssemblyDesigner.QuoteXmlFile(31118)] = 12;
			// Argument 31129 is assigned again further down with 140. If QuoteXmlFile returns
			// equal strings for equal arguments, that later write replaces this 13, and the
			// finished table then holds no key with the value 13.
			managerLength[AssemblyDesigner.QuoteXmlFile(31129)] = 13;
			managerLength[AssemblyDesigner.QuoteXmlFile(31142)] = 14;
			managerLength[AssemblyDesigner.QuoteXmlFile(31155)] = 15;
			managerLength[AssemblyDesigner.QuoteXmlFile(31166)] = 16;
			managerLength[AssemblyDesigner.QuoteXmlFile(31175)] = 17;
			managerLength[AssemblyDesigner.QuoteXmlFile(31182)] = 18;
			managerLength[AssemblyDesigner.QuoteXmlFile(31189)] = 19;
			managerLength[AssemblyDesigner.QuoteXmlFile(31200)] = 20;
			managerLength[AssemblyDesigner.QuoteXmlFile(31209)] = 21;
			managerLength[AssemblyDesigner.QuoteXmlFile(31218)] = 22;
			managerLength[AssemblyDesigner.QuoteXmlFile(31225)] = 23;
			managerLength[AssemblyDesigner.QuoteXmlFile(31236)] = 24;
			managerLength[AssemblyDesigner.QuoteXmlFile(31247)] = 25;
			managerLength[AssemblyDesigner.QuoteXmlFile(31256)] = 26;
			managerLength[AssemblyDesigner.QuoteXmlFile(31267)] = 27;
			managerLength[AssemblyDesigner.QuoteXmlFile(31286)] = 28;
			managerLength[AssemblyDesigner.QuoteXmlFile(31295)] = 29;
			managerLength[AssemblyDesigner.QuoteXmlFile(31306)] = 30;
			managerLength[AssemblyDesigner.QuoteXmlFile(31321)] = 31;
			managerLength[AssemblyDesigner.QuoteXmlFile(31338)] = 32;
			// From 31343 onward the arguments mostly rise in steps of 3 while the values keep
			// rising by 1, so the two sequences advance at different rates and neither can be
			// derived from the other.
			managerLength[AssemblyDesigner.QuoteXmlFile(31343)] = 33;
			managerLength[AssemblyDesigner.QuoteXmlFile(31346)] = 34;
			managerLength[AssemblyDesigner.QuoteXmlFile(31349)] = 35;
			managerLength[AssemblyDesigner.QuoteXmlFile(31352)] = 36;
			managerLength[AssemblyDesigner.QuoteXmlFile(31355)] = 37;
			managerLength[AssemblyDesigner.QuoteXmlFile(31358)] = 38;
			managerLength[AssemblyDesigner.QuoteXmlFile(31361)] = 39;
			// A small argument such as 166 sits among much larger ones with no effect on
			// numbering: it still receives the next value in sequence, 40.
			managerLength[AssemblyDesigner.QuoteXmlFile(166)] = 40;
			managerLength[AssemblyDesigner.QuoteXmlFile(31364)] = 41;
			managerLength[AssemblyDesigner.QuoteXmlFile(31367)] = 42;
			managerLength[AssemblyDesigner.QuoteXmlFile(31370)] = 43;
			managerLength[AssemblyDesigner.QuoteXmlFile(31373)] = 44;
			managerLength[AssemblyDesigner.QuoteXmlFile(31376)] = 45;
			managerLength[AssemblyDesigner.QuoteXmlFile(31379)] = 46;
			managerLength[AssemblyDesigner.QuoteXmlFile(31382)] = 47;
			managerLength[AssemblyDesigner.QuoteXmlFile(31385)] = 48;
			managerLength[AssemblyDesigner.QuoteXmlFile(31388)] = 49;
			managerLength[AssemblyDesigner.QuoteXmlFile(31391)] = 50;
			managerLength[AssemblyDesigner.QuoteXmlFile(31394)] = 51;
			managerLength[AssemblyDesigner.QuoteXmlFile(31397)] = 52;
			managerLength[AssemblyDesigner.QuoteXmlFile(31400)] = 53;
			managerLength[AssemblyDesigner.QuoteXmlFile(163)] = 54;
			managerLength[AssemblyDesigner.QuoteXmlFile(31403)] = 55;
			managerLength[AssemblyDesigner.QuoteXmlFile(31406)] = 56;
			managerLength[AssemblyDesigner.QuoteXmlFile(31409)] = 57;
			managerLength[AssemblyDesigner.QuoteXmlFile(31412)] = 58;
			managerLength[AssemblyDesigner.QuoteXmlFile(31415)] = 59;
			managerLength[AssemblyDesigner.QuoteXmlFile(31438)] = 60;
			managerLength[AssemblyDesigner.QuoteXmlFile(31457)] = 61;
			managerLength[AssemblyDesigner.QuoteXmlFile(31482)] = 62;
			managerLength[AssemblyDesigner.QuoteXmlFile(31505)] = 63;
			managerLength[AssemblyDesigner.QuoteXmlFile(32229)] = 64;
			managerLength[AssemblyDesigner.QuoteXmlFile(31545)] = 65;
			managerLength[AssemblyDesigner.QuoteXmlFile(31548)] = 66;
			managerLength[AssemblyDesigner.QuoteXmlFile(31551)] = 67;
			managerLength[AssemblyDesigner.QuoteXmlFile(31554)] = 68;
			managerLength[AssemblyDesigner.QuoteXmlFile(31557)] = 69;
			managerLength[AssemblyDesigner.QuoteXmlFile(31560)] = 70;
			managerLength[AssemblyDesigner.QuoteXmlFile(31563)] = 71;
			managerLength[AssemblyDesigner.QuoteXmlFile(31566)] = 72;
			managerLength[AssemblyDesigner.QuoteXmlFile(31569)] = 73;
			managerLength[AssemblyDesigner.QuoteXmlFile(31572)] = 74;
			managerLength[AssemblyDesigner.QuoteXmlFile(31575)] = 75;
			managerLength[AssemblyDesigner.QuoteXmlFile(31578)] = 76;
			managerLength[AssemblyDesigner.QuoteXmlFile(31581)] = 77;
			managerLength[AssemblyDesigner.QuoteXmlFile(31584)] = 78;
			managerLength[AssemblyDesigner.QuoteXmlFile(31587)] = 79;
			managerLength[AssemblyDesigner.QuoteXmlFile(31590)] = 80;
			managerLength[AssemblyDesigner.QuoteXmlFile(31593)] = 81;
			managerLength[AssemblyDesigner.QuoteXmlFile(31596)] = 82;
			managerLength[AssemblyDesigner.QuoteXmlFile(31599)] = 83;
			managerLength[AssemblyDesigner.QuoteXmlFile(31602)] = 84;
			managerLength[AssemblyDesigner.QuoteXmlFile(31605)] = 85;
			managerLength[AssemblyDesigner.QuoteXmlFile(31608)] = 86;
			managerLength[AssemblyDesigner.QuoteXmlFile(31611)] = 87;
			managerLength[AssemblyDesigner.QuoteXmlFile(31614)] = 88;
			managerLength[AssemblyDesigner.QuoteXmlFile(31617)] = 89;
			managerLength[AssemblyDesigner.QuoteXmlFile(31620)] = 90;
			managerLength[AssemblyDesigner.QuoteXmlFile(31623)] = 91;
			managerLength[AssemblyDesigner.QuoteXmlFile(31642)] = 92;
			managerLength[AssemblyDesigner.QuoteXmlFile(31649)] = 93;
			managerLength[AssemblyDesigner.QuoteXmlFile(31670)] = 94;
			// This is the first of several assignments with argument 32041. Traced through the
			// code, that key takes the values 95, 97, 109, 111, 112 and 117 in turn and ends at
			// 125, because each later indexer write replaces the one before.
			managerLength[AssemblyDesigner.QuoteXmlFile(32041)] = 95;
			managerLength[AssemblyDesigner.QuoteXmlFile(38015)] = 96;
			managerLength[AssemblyDesigner.QuoteXmlFile(32041)] = 97;
			managerLength[AssemblyDesigner.QuoteXmlFile(32054)] = 98;
			// Beyond this point the arguments no longer follow any ascending pattern, while the
			// values still climb by exactly one per line. Checking a key's final value here means
			// reading its line directly, not reasoning from neighbouring arguments.
			managerLength[AssemblyDesigner.QuoteXmlFile(31762)] = 99;
			managerLength[AssemblyDesigner.QuoteXmlFile(32083)] = 100;
			managerLength[AssemblyDesigner.QuoteXmlFile(32164)] = 101;
			managerLength[AssemblyDesigner.QuoteXmlFile(31961)] = 102;
			managerLength[AssemblyDesigner.QuoteXmlFile(31974)] = 103;
			managerLength[AssemblyDesigner.QuoteXmlFile(32251)] = 104;
			managerLength[AssemblyDesigner.QuoteXmlFile(32181)] = 105;
			managerLength[AssemblyDesigner.QuoteXmlFile(33275)] = 106;
			managerLength[AssemblyDesigner.QuoteXmlFile(31882)] = 107;
			managerLength[AssemblyDesigner.QuoteXmlFile(32483)] = 108;
			managerLength[AssemblyDesigner.QuoteXmlFile(32041)] = 109;
			managerLength[AssemblyDesigner.QuoteXmlFile(33388)] = 110;
			managerLength[AssemblyDesigner.QuoteXmlFile(32041)] = 111;
			managerLength[AssemblyDesigner.QuoteXmlFile(32041)] = 112;
			managerLength[AssemblyDesigner.QuoteXmlFile(31526)] = 113;
			managerLength[AssemblyDesigner.QuoteXmlFile(31031)] = 114;
			managerLength[AssemblyDesigner.QuoteXmlFile(31830)] = 115;
			managerLength[AssemblyDesigner.QuoteXmlFile(32108)] = 116;
			managerLength[AssemblyDesigner.QuoteXmlFile(32041)] = 117;
			managerLength[AssemblyDesigner.QuoteXmlFile(31948)] = 118;
			managerLength[AssemblyDesigner.QuoteXmlFile(32416)] = 119;
			managerLength[AssemblyDesigner.QuoteXmlFile(32272)] = 120;
			managerLength[AssemblyDesigner.QuoteXmlFile(32636)] = 121;
			managerLength[AssemblyDesigner.QuoteXmlFile(33740)] = 122;
			managerLength[AssemblyDesigner.QuoteXmlFile(31909)] = 123;
			managerLength[AssemblyDesigner.QuoteXmlFile(32561)] = 124;
			// This is the last write for argument 32041, so 125 is the value that key keeps. After
			// this line, none of 95, 97, 109, 111, 112 or 117 is held by the key built from that
			// argument.
			managerLength[AssemblyDesigner.QuoteXmlFile(32041)] = 125;
			managerLength[AssemblyDesigner.QuoteXmlFile(33853)] = 126;
			managerLength[AssemblyDesigner.QuoteXmlFile(33369)] = 127;
			managerLength[AssemblyDesigner.QuoteXmlFile(31691)] = 128;
			managerLength[AssemblyDesigner.QuoteXmlFile(31712)] = 129;
			managerLength[AssemblyDesigner.QuoteXmlFile(31721)] = 130;
			managerLength[AssemblyDesigner.QuoteXmlFile(31790)] = 131;
			managerLength[AssemblyDesigner.QuoteXmlFile(31755)] = 132;
			managerLength[AssemblyDesigner.QuoteXmlFile(32741)] = 133;
			managerLength[AssemblyDesigner.QuoteXmlFile(31775)] = 134;
			managerLength[AssemblyDesigner.QuoteXmlFile(32326)] = 135;
			managerLength[AssemblyDesigner.QuoteXmlFile(32917)] = 136;
			managerLength[AssemblyDesigner.QuoteXmlFile(32434)] = 137;
			managerLength[AssemblyDesigner.QuoteXmlFile(31855)] = 138;
			managerLength[AssemblyDesigner.QuoteXmlFile(32610)] = 139;
			// Argument 31129 appears here for the second time. With repeatable keys, this write
			// replaces the earlier 13, so that key ends at 140.
			managerLength[AssemblyDesigner.QuoteXmlFile(31129)] = 140;
			managerLength[AssemblyDesigner.QuoteXmlFile(32834)] = 141;
			managerLength[AssemblyDesigner.QuoteXmlFile(32283)] = 142;
			managerLength[AssemblyDesigner.QuoteXmlFile(32760)] = 143;
			managerLength[AssemblyDesigner.QuoteXmlFile(32677)] = 144;
			managerLength[AssemblyDesigner.QuoteXmlFile(32811)] = 145;
			managerLength[AssemblyDesigner.QuoteXmlFile(32890)] = 146;
			managerLength[AssemblyDesigner.QuoteXmlFile(32240)] = 147;
			managerLength[AssemblyDesigner.QuoteXmlFile(32631)] = 148;
			managerLength[AssemblyDesigner.QuoteXmlFile(32022)] = 149;
			managerLength[AssemblyDesigner.QuoteXmlFile(31993)] = 150;
			managerLength[AssemblyDesigner.QuoteXmlFile(32352)] = 151;
			managerLength[AssemblyDesigner.QuoteXmlFile(32587)] = 152;
			managerLength[AssemblyDesigner.QuoteXmlFile(32488)] = 153;
			managerLength[AssemblyDesigner.QuoteXmlFile(32135)] = 154;
			managerLength[AssemblyDesigner.QuoteXmlFile(32707)] = 155;
			managerLength[AssemblyDesigner.QuoteXmlFile(32662)] = 156;
			managerLength[AssemblyDesigner.QuoteXmlFile(32784)] = 157;
			managerLength[AssemblyDesigner.QuoteXmlFile(32204)] = 158;
			managerLength[AssemblyDesigner.QuoteXmlFile(32991)] = 159;
			managerLength[AssemblyDesigner.QuoteXmlFile(32936)] = 160;
			managerLength[AssemblyDesigner.QuoteXmlFile(32949)] = 161;
			managerLength[AssemblyDesigner.QuoteXmlFile(33015)] = 162;
			managerLength[AssemblyDesigner.QuoteXmlFile(32972)] = 163;
			managerLength[AssemblyDesigner.QuoteXmlFile(33004)] = 164;
			managerLength[AssemblyDesigner.QuoteXmlFile(32429)] = 165;
			managerLength[AssemblyDesigner.QuoteXmlFile(33028)] = 166;
			managerLength[AssemblyDesigner.QuoteXmlFile(33100)] = 167;
			managerLength[AssemblyDesigner.QuoteXmlFile(33045)] = 168;
			managerLength[AssemblyDesigner.QuoteXmlFile(33058)] = 169;
			managerLength[AssemblyDesigner.QuoteXmlFile(33081)] = 170;
			managerLength[AssemblyDesigner.QuoteXmlFile(33168)] = 171;
			managerLength[AssemblyDesigner.QuoteXmlFile(33113)] = 172;
			managerLength[AssemblyDesigner.QuoteXmlFile(33126)] = 173;
			managerLength[AssemblyDesigner.QuoteXmlFile(33149)] = 174;
			managerLength[AssemblyDesigner.QuoteXmlFile(32655)] = 175;
			managerLength[AssemblyDesigner.QuoteXmlFile(33181)] = 176;
			managerLength[AssemblyDesigner.QuoteXmlFile(33249)] = 177;
			managerLength[AssemblyDesigner.QuoteXmlFile(33194)] = 178;
			managerLength[AssemblyDesigner.QuoteXmlFile(33207)] = 179;
			managerLength[AssemblyDesigner.QuoteXmlFile(33262)] = 180;
			managerLength[AssemblyDesigner.QuoteXmlFile(33230)] = 181;
			// Each line adds one key with the next value. Moving a line changes nothing unless its
			// literal changes too, because the value lives on the line and not in the position.
			managerLength[AssemblyDesigner.QuoteXmlFile(32873)] = 182;
			managerLength[AssemblyDesigner.QuoteXmlFile(32470)] = 183;
			managerLength[AssemblyDesigner.QuoteXmlFile(33343)] = 184;
			managerLength[AssemblyDesigner.QuoteXmlFile(33288)] = 185;
			managerLength[AssemblyDesigner.QuoteXmlFile(33301)] = 186;
			managerLength[AssemblyDesigner.QuoteXmlFile(33324)] = 187;
			managerLength[AssemblyDesigner.QuoteXmlFile(33356)] = 188;
			managerLength[AssemblyDesigner.QuoteXmlFile(32696)] = 189;
			managerLength[AssemblyDesigner.QuoteXmlFile(32566)] = 190;
			managerLength[AssemblyDesigner.QuoteXmlFile(33456)] = 191;
			managerLength[AssemblyDesigner.QuoteXmlFile(33401)] = 192;
			managerLength[AssemblyDesigner.QuoteXmlFile(33414)] = 193;
			managerLength[AssemblyDesigner.QuoteXmlFile(33480)] = 194;
			managerLength[AssemblyDesigner.QuoteXmlFile(33437)] = 195;
			managerLength[AssemblyDesigner.QuoteXmlFile(33469)] = 196;
			managerLength[AssemblyDesigner.QuoteXmlFile(32513)] = 197;
			managerLength[AssemblyDesigner.QuoteXmlFile(33493)] = 198;
			managerLength[AssemblyDesigner.QuoteXmlFile(33565)] = 199;
			managerLength[AssemblyDesigner.QuoteXmlFile(33510)] = 200;
			managerLength[AssemblyDesigner.QuoteXmlFile(33523)] = 201;
			managerLength[AssemblyDesigner.QuoteXmlFile(33546)] = 202;
			managerLength[AssemblyDesigner.QuoteXmlFile(33633)] = 203;
			managerLength[AssemblyDesigner.QuoteXmlFile(33578)] = 204;
			managerLength[AssemblyDesigner.QuoteXmlFile(33591)] = 205;
			managerLength[AssemblyDesigner.QuoteXmlFile(33614)] = 206;
			managerLength[AssemblyDesigner.QuoteXmlFile(32866)] = 207;
			managerLength[AssemblyDesigner.QuoteXmlFile(33646)] = 208;
			managerLength[AssemblyDesigner.QuoteXmlFile(33714)] = 209;
			managerLength[AssemblyDesigner.QuoteXmlFile(33659)] = 210;
			managerLength[AssemblyDesigner.QuoteXmlFile(33672)] = 211;
			managerLength[AssemblyDesigner.QuoteXmlFile(33727)] = 212;
			managerLength[AssemblyDesigner.QuoteXmlFile(33695)] = 213;
			managerLength[AssemblyDesigner.QuoteXmlFile(32728)] = 214;
			managerLength[AssemblyDesigner.QuoteXmlFile(32548)] = 215;
			managerLength[AssemblyDesigner.QuoteXmlFile(33808)] = 216;
			managerLength[AssemblyDesigner.QuoteXmlFile(33753)] = 217;
			managerLength[AssemblyDesigner.QuoteXmlFile(33766)] = 218;
			managerLength[AssemblyDesigner.QuoteXmlFile(33789)] = 219;
			managerLength[AssemblyDesigner.QuoteXmlFile(33821)] = 220;
			managerLength[AssemblyDesigner.QuoteXmlFile(32773)] = 221;
			// The last assignment sets the highest value, 222, so every value in the table falls
			// within 0 to 222. Because repeated keys are overwritten, some numbers in that range
			// are held by no key once the method finishes.
			managerLength[AssemblyDesigner.QuoteXmlFile(33834)] = 222;
		}
	}
}
