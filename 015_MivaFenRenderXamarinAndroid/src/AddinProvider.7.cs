/*
 * Builds a lookup table that turns strings into small integer indices and stores it in the shared
 * static field lastMessage. Each key is the string returned by TemplateDesigner.OpenNode for a
 * fixed integer argument, and each value is that line's position in the sequence, running from 0
 * up to 222. The whole table is rebuilt on every call, and code elsewhere reads lastMessage
 * afterwards, so it must not be read before this method has run at least once.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	partial class AddinProvider : ToolbarSettings
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its only effect is on lastMessage. It makes 223
		/// calls to TemplateDesigner.OpenNode, one per entry, so each run costs as many calls as
		/// there are entries, and an exception thrown by any of them stops the build with the table
		/// only partly filled.
		/// </summary>
		static void UnregisterFunction()
		{
			// Assigns a brand-new dictionary, so entries from an earlier run are dropped rather
			// than merged. Code that kept a reference to the old instance still sees the old
			// contents. With no comparer given, keys use the default string comparison, which is
			// ordinal and case-sensitive, so two strings that differ only in letter case are
			// separate keys.
			lastMessage = new Dictionary<string,int>();
			// The indexer setter adds the key if it is new and overwrites the value if the key
			// already exists; unlike Add, it never throws on a repeat. A null key, however, throws
			// ArgumentNullException. The index kept for any given string is therefore the one from
			// the last line that produced it, so the order of these lines decides the final
			// values.
			lastMessage[TemplateDesigner.OpenNode(30922)] = 0;
			lastMessage[TemplateDesigner.OpenNode(30933)] = 1;
			lastMessage[TemplateDesigner.OpenNode(30946)] = 2;
			lastMessage[TemplateDesigner.OpenNode(30963)] = 3;
			lastMessage[TemplateDesigner.OpenNode(30984)] = 4;
			lastMessage[TemplateDesigner.OpenNode(30997)] = 5;
			lastMessage[TemplateDesigner.OpenNode(31012)] = 6;
			lastMessage[TemplateDesigner.OpenNode(31807)] = 7;
			lastMessage[TemplateDesigner.OpenNode(31052)] = 8;
			lastMessage[TemplateDesigner.OpenNode(31071)] = 9;
			lastMessage[TemplateDesigner.OpenNode(31092)] = 10;
			lastMessage[TemplateDesigner.OpenNode(31109)] = 11;
			lastMessage[TemplateDesigner.OpenNode(31118)] = 12;
			lastMessage[TemplateDesigner.OpenNode(31129)] = 13;
			lastMessage[TemplateDesigner.OpenNode(31142)] = 14;
			lastMessage[TemplateDesigner.OpenNode(31155)] = 15;
			lastMessage[TemplateDesigner.OpenNode(31166)] = 16;
			lastMessage[TemplateDesigner.OpenNode(31175)] = 17;
			lastMessage[TemplateDesigner.OpenNode(31182)] = 18;
			lastMessage[TemplateDesigner.OpenNode(31189)] = 19;
			lastMessage[TemplateDesigner.OpenNode(31200)] = 20;
			lastMessage[TemplateDesigner.OpenNode(31209)] = 21;
			lastMessage[TemplateDesigner.OpenNode(31218)] = 22;
			lastMessage[TemplateDesigner.OpenNode(31225)] = 23;
			lastMessage[TemplateDesigner.OpenNode(31236)] = 24;
			lastMessage[TemplateDesigner.OpenNode(31247)] = 25;
			lastMessage[TemplateDesigner.OpenNode(31256)] = 26;
			lastMessage[TemplateDesigner.OpenNode(31267)] = 27;
			lastMessage[TemplateDesigner.OpenNode(31286)] = 28;
			lastMessage[TemplateDesigner.OpenNode(31295)] = 29;
			lastMessage[TemplateDesigner.OpenNode(31306)] = 30;
			lastMessage[TemplateDesigner.OpenNode(31321)] = 31;
			lastMessage[TemplateDesigner.OpenNode(31338)] = 32;
			lastMessage[TemplateDesigner.OpenNode(31343)] = 33;
			lastMessage[TemplateDesigner.OpenNode(31346)] = 34;
			lastMessage[TemplateDesigner.OpenNode(31349)] = 35;
			lastMessage[TemplateDesigner.OpenNode(31352)] = 36;
			lastMessage[TemplateDesigner.OpenNode(31355)] = 37;
			lastMessage[TemplateDesigner.OpenNode(31358)] = 38;
			lastMessage[TemplateDesigner.OpenNode(31361)] = 39;
			lastMessage[TemplateDesigner.OpenNode(166)] = 40;
			lastMessage[TemplateDesigner.OpenNode(31364)] = 41;
			lastMessage[TemplateDesigner.OpenNode(31367)] = 42;
			lastMessage[TemplateDesigner.OpenNode(31370)] = 43;
			lastMessage[TemplateDesigner.OpenNode(31373)] = 44;
			lastMessage[TemplateDesigner.OpenNode(31376)] = 45;
			lastMessage[TemplateDesigner.OpenNode(31379)] = 46;
			lastMessage[TemplateDesigner.OpenNode(31382)] = 47;
			lastMessage[TemplateDesigner.OpenNode(31385)] = 48;
			lastMessage[TemplateDesigner.OpenNode(31388)] = 49;
			lastMessage[TemplateDesigner.OpenNode(31391)] = 50;
			lastMessage[TemplateDesigner.OpenNode(31394)] = 51;
			lastMessage[TemplateDesigner.OpenNode(31397)] = 52;
			lastMessage[TemplateDesigner.OpenNode(31400)] = 53;
			lastMessage[TemplateDesigner.OpenNode(163)] = 54;
			lastMessage[TemplateDesigner.OpenNode(31403)] = 55;
			lastMessage[TemplateDesigner.OpenNode(31406)] = 56;
			lastMessage[TemplateDesigner.OpenNode(31409)] = 57;
			lastMessage[TemplateDesigner.OpenNode(31412)] = 58;
			lastMessage[TemplateDesigner.OpenNode(31415)] = 59;
			// Values keep counting up by one per line, so the index assigned to each line equals
			// how many assignments come before it. If an entry is inserted or removed in the
			// middle, every later index shifts by one, and any reader that compares against fixed
			// numbers would then see different values for the same strings.
			lastMessage[TemplateDesigner.OpenNode(31438)] = 60;
			lastMessage[TemplateDesigner.OpenNode(31457)] = 61;
			lastMessage[TemplateDesigner.OpenNode(31482)] = 62;
			lastMessage[TemplateDesigner.OpenNode(31505)] = 63;
			lastMessage[TemplateDesigner.OpenNode(32229)] = 64;
			lastMessage[TemplateDesigner.OpenNode(31545)] = 65;
			lastMessage[TemplateDesigner.OpenNode(31548)] = 66;
			lastMessage[TemplateDesigner.OpenNode(31551)] = 67;
			lastMessage[TemplateDesigner.OpenNode(31554)] = 68;
			lastMessage[TemplateDesigner.OpenNode(31557)] = 69;
			lastMessage[TemplateDesigner.OpenNode(31560)] = 70;
			lastMessage[TemplateDesigner.OpenNode(31563)] = 71;
			lastMessage[TemplateDesigner.OpenNode(31566)] = 72;
			lastMessage[TemplateDesigner.OpenNode(31569)] = 73;
			lastMessage[TemplateDesigner.OpenNode(31572)] = 74;
			lastMessage[TemplateDesigner.OpenNode(31575)] = 75;
			lastMessage[TemplateDesigner.OpenNode(31578)] = 76;
			lastMessage[TemplateDesigner.OpenNode(31581)] = 77;
			lastMessage[TemplateDesigner.OpenNode(31584)] = 78;
			lastMessage[TemplateDesigner.OpenNode(31587)] = 79;
			lastMessage[TemplateDesigner.OpenNode(31590)] = 80;
			lastMessage[TemplateDesigner.OpenNode(31593)] = 81;
			lastMessage[TemplateDesigner.OpenNode(31596)] = 82;
			lastMessage[TemplateDesigner.OpenNode(31599)] = 83;
			lastMessage[TemplateDesigner.OpenNode(31602)] = 84;
			lastMessage[TemplateDesigner.OpenNode(31605)] = 85;
			lastMessage[TemplateDesigner.OpenNode(31608)] = 86;
			lastMessage[TemplateDesigner.OpenNode(31611)] = 87;
			lastMessage[TemplateDesigner.OpenNode(31614)] = 88;
			lastMessage[TemplateDesigner.OpenNode(31617)] = 89;
			lastMessage[TemplateDesigner.OpenNode(31620)] = 90;
			lastMessage[TemplateDesigner.OpenNode(31623)] = 91;
			lastMessage[TemplateDesigner.OpenNode(31642)] = 92;
			lastMessage[TemplateDesigner.OpenNode(31649)] = 93;
			lastMessage[TemplateDesigner.OpenNode(31670)] = 94;
			// The argument 32041 appears again on the lines assigning 97, 109, 111, 112, 117 and
			// 125. If OpenNode returns the same string for the same argument each time, that key
			// is written seven times, and a lookup returns 125, the last value written, rather
			// than 95.
			lastMessage[TemplateDesigner.OpenNode(32041)] = 95;
			lastMessage[TemplateDesigner.OpenNode(38015)] = 96;
			lastMessage[TemplateDesigner.OpenNode(32041)] = 97;
			lastMessage[TemplateDesigner.OpenNode(32054)] = 98;
			lastMessage[TemplateDesigner.OpenNode(31762)] = 99;
			lastMessage[TemplateDesigner.OpenNode(32083)] = 100;
			lastMessage[TemplateDesigner.OpenNode(32164)] = 101;
			lastMessage[TemplateDesigner.OpenNode(31961)] = 102;
			lastMessage[TemplateDesigner.OpenNode(31974)] = 103;
			lastMessage[TemplateDesigner.OpenNode(32251)] = 104;
			lastMessage[TemplateDesigner.OpenNode(32181)] = 105;
			lastMessage[TemplateDesigner.OpenNode(33275)] = 106;
			lastMessage[TemplateDesigner.OpenNode(31882)] = 107;
			lastMessage[TemplateDesigner.OpenNode(32483)] = 108;
			lastMessage[TemplateDesigner.OpenNode(32041)] = 109;
			lastMessage[TemplateDesigner.OpenNode(33388)] = 110;
			lastMessage[TemplateDesigner.OpenNode(32041)] = 111;
			lastMessage[TemplateDesigner.OpenNode(32041)] = 112;
			lastMessage[TemplateDesigner.OpenNode(31526)] = 113;
			lastMessage[TemplateDesigner.OpenNode(31031)] = 114;
			lastMessage[TemplateDesigner.OpenNode(31830)] = 115;
			lastMessage[TemplateDesigner.OpenNode(32108)] = 116;
			lastMessage[TemplateDesigner.OpenNode(32041)] = 117;
			lastMessage[TemplateDesigner.OpenNode(31948)] = 118;
			lastMessage[TemplateDesigner.OpenNode(32416)] = 119;
			lastMessage[TemplateDesigner.OpenNode(32272)] = 120;
			lastMessage[TemplateDesigner.OpenNode(32636)] = 121;
			lastMessage[TemplateDesigner.OpenNode(33740)] = 122;
			lastMessage[TemplateDesigner.OpenNode(31909)] = 123;
			lastMessage[TemplateDesigner.OpenNode(32561)] = 124;
			lastMessage[TemplateDesigner.OpenNode(32041)] = 125;
			lastMessage[TemplateDesigner.OpenNode(33853)] = 126;
			lastMessage[TemplateDesigner.OpenNode(33369)] = 127;
			lastMessage[TemplateDesigner.OpenNode(31691)] = 128;
			lastMessage[TemplateDesigner.OpenNode(31712)] = 129;
			lastMessage[TemplateDesigner.OpenNode(31721)] = 130;
			lastMessage[TemplateDesigner.OpenNode(31790)] = 131;
			lastMessage[TemplateDesigner.OpenNode(31755)] = 132;
			lastMessage[TemplateDesigner.OpenNode(32741)] = 133;
			lastMessage[TemplateDesigner.OpenNode(31775)] = 134;
			lastMessage[TemplateDesigner.OpenNode(32326)] = 135;
			lastMessage[TemplateDesigner.OpenNode(32917)] = 136;
			lastMessage[TemplateDesigner.OpenNode(32434)] = 137;
			lastMessage[TemplateDesigner.OpenNode(31855)] = 138;
			lastMessage[TemplateDesigner.OpenNode(32610)] = 139;
			// The argument 31129 was already used on the line that assigned 13. Under the same
			// condition, this line replaces that value, so the key ends up mapped to 140 and no
			// key is left holding 13.
			lastMessage[TemplateDesigner.OpenNode(31129)] = 140;
			lastMessage[TemplateDesigner.OpenNode(32834)] = 141;
			lastMessage[TemplateDesigner.OpenNode(32283)] = 142;
			lastMessage[TemplateDesigner.OpenNode(32760)] = 143;
			lastMessage[TemplateDesigner.OpenNode(32677)] = 144;
			lastMessage[TemplateDesigner.OpenNode(32811)] = 145;
			lastMessage[TemplateDesigner.OpenNode(32890)] = 146;
			lastMessage[TemplateDesigner.OpenNode(32240)] = 147;
			lastMessage[TemplateDesigner.OpenNode(32631)] = 148;
			lastMessage[TemplateDesigner.OpenNode(32022)] = 149;
			lastMessage[TemplateDesigner.OpenNode(31993)] = 150;
			lastMessage[TemplateDesigner.OpenNode(32352)] = 151;
			lastMessage[TemplateDesigner.OpenNode(32587)] = 152;
			lastMessage[TemplateDesigner.OpenNode(32488)] = 153;
			lastMessage[TemplateDesigner.OpenNode(32135)] = 154;
			lastMessage[TemplateDesigner.OpenNode(32707)] = 155;
			lastMessage[TemplateDesigner.OpenNode(32662)] = 156;
			lastMessage[TemplateDesigner.OpenNode(32784)] = 157;
			lastMessage[TemplateDesigner.OpenNode(32204)] = 158;
			lastMessage[TemplateDesigner.OpenNode(32991)] = 159;
			lastMessage[TemplateDesigner.OpenNode(32936)] = 160;
			lastMessage[TemplateDesigner.OpenNode(32949)] = 161;
			lastMessage[TemplateDesigner.OpenNode(33015)] = 162;
			lastMessage[TemplateDesigner.OpenNode(32972)] = 163;
			lastMessage[TemplateDesigner.OpenNode(33004)] = 164;
			lastMessage[TemplateDesigner.OpenNode(32429)] = 165;
			lastMessage[TemplateDesigner.OpenNode(33028)] = 166;
			lastMessage[TemplateDesigner.OpenNode(33100)] = 167;
			lastMessage[TemplateDesigner.OpenNode(33045)] = 168;
			lastMessage[TemplateDesigner.OpenNode(33058)] = 169;
			lastMessage[TemplateDesigner.OpenNode(33081)] = 170;
			lastMessage[TemplateDesigner.OpenNode(33168)] = 171;
			lastMessage[TemplateDesigner.OpenNode(33113)] = 172;
			lastMessage[TemplateDesigner.OpenNode(33126)] = 173;
			lastMessage[TemplateDesigner.OpenNode(33149)] = 174;
			lastMessage[TemplateDesigner.OpenNode(32655)] = 175;
			lastMessage[TemplateDesigner.OpenNode(33181)] = 176;
			lastMessage[TemplateDesigner.OpenNode(33249)] = 177;
			lastMessage[TemplateDesigner.OpenNode(33194)] = 178;
			lastMessage[TemplateDesigner.OpenNode(33207)] = 179;
			lastMessage[TemplateDesigner.OpenNode(33262)] = 180;
			lastMessage[TemplateDesigner.OpenNode(33230)] = 181;
			lastMessage[TemplateDesigner.OpenNode(32873)] = 182;
			lastMessage[TemplateDesigner.OpenNode(32470)] = 183;
			lastMessage[TemplateDesigner.OpenNode(33343)] = 184;
			lastMessage[TemplateDesigner.OpenNode(33288)] = 185;
			lastMessage[TemplateDesigner.OpenNode(33301)] = 186;
			lastMessage[TemplateDesigner.OpenNode(33324)] = 187;
			lastMessage[TemplateDesigner.OpenNode(33356)] = 188;
			lastMessage[TemplateDesigner.OpenNode(32696)] = 189;
			lastMessage[TemplateDesigner.OpenNode(32566)] = 190;
			lastMessage[TemplateDesigner.OpenNode(33456)] = 191;
			lastMessage[TemplateDesigner.OpenNode(33401)] = 192;
			lastMessage[TemplateDesigner.OpenNode(33414)] = 193;
			lastMessage[TemplateDesigner.OpenNode(33480)] = 194;
			lastMessage[TemplateDesigner.OpenNode(33437)] = 195;
			lastMessage[TemplateDesigner.OpenNode(33469)] = 196;
			lastMessage[TemplateDesigner.OpenNode(32513)] = 197;
			lastMessage[TemplateDesigner.OpenNode(33493)] = 198;
			lastMessage[TemplateDesigner.OpenNode(33565)] = 199;
			lastMessage[TemplateDesigner.OpenNode(33510)] = 200;
			lastMessage[TemplateDesigner.OpenNode(33523)] = 201;
			lastMessage[TemplateDesigner.OpenNode(33546)] = 202;
			lastMessage[TemplateDesigner.OpenNode(33633)] = 203;
			lastMessage[TemplateDesigner.OpenNode(33578)] = 204;
			lastMessage[TemplateDesigner.OpenNode(33591)] = 205;
			lastMessage[TemplateDesigner.OpenNode(33614)] = 206;
			lastMessage[TemplateDesigner.OpenNode(32866)] = 207;
			lastMessage[TemplateDesigner.OpenNode(33646)] = 208;
			lastMessage[TemplateDesigner.OpenNode(33714)] = 209;
			lastMessage[TemplateDesigner.OpenNode(33659)] = 210;
			lastMessage[TemplateDesigner.OpenNode(33672)] = 211;
			lastMessage[TemplateDesigner.OpenNode(33727)] = 212;
			lastMessage[TemplateDesigner.OpenNode(33695)] = 213;
			lastMessage[TemplateDesigner.OpenNode(32728)] = 214;
			lastMessage[TemplateDesigner.OpenNode(32548)] = 215;
			lastMessage[TemplateDesigner.OpenNode(33808)] = 216;
			lastMessage[TemplateDesigner.OpenNode(33753)] = 217;
			lastMessage[TemplateDesigner.OpenNode(33766)] = 218;
			lastMessage[TemplateDesigner.OpenNode(33789)] = 219;
			lastMessage[TemplateDesigner.OpenNode(33821)] = 220;
			lastMessage[TemplateDesigner.OpenNode(32773)] = 221;
			// This is the final and highest index, 222, written after 223 assignments in total.
			// The dictionary's Count equals 223 minus the number of assignments that repeated a
			// key already present, so it can be lower than 223 while the largest value stored is
			// still 222. Because of the overwrites, some values in the range 0 to 222 may have no
			// key in the final table.
			lastMessage[TemplateDesigner.OpenNode(33834)] = 222;
		}
	}
}
