/*
 * Builds a static lookup table that maps strings to small integer codes from 0 to 222.
 * ProcessAssistant replaces the shared reasonHeader field with a new Dictionary<string, int>. It
 * then writes one entry per line, with each key being the string that
 * PackageProvider.CheckConnection returns for an integer argument. Later writes to a key replace
 * earlier ones, so the order of the lines matters. Code in this class that reads reasonHeader only
 * sees these entries after this method has run at least once.
 */
using System.Collections.Generic;

using Foundation;
using UIKit;
using ObjCRuntime;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class XmlFileService : MenuScope
	{
		/// <summary>
		/// Has no parameters and no return value; its only effect is the fresh dictionary it stores
		/// in reasonHeader. Each call builds a new table from scratch rather than adding to the
		/// previous one. Any code still holding the old dictionary keeps the old instance, while
		/// reads of the field see the new one.
		/// </summary>
		static void ProcessAssistant ()
		{
			// A new instance is created before any entry is written, so a second call cannot mix
			// stale keys with new ones. It uses the default string comparer, which is ordinal and
			// case-sensitive. A lookup must therefore use exactly the same characters that
			// CheckConnection produced.
			reasonHeader = new Dictionary<string, int> ();
			// Every line uses the indexer setter, not Add, so a key that is already present is
			// overwritten instead of throwing ArgumentException. If CheckConnection returns null
			// for any argument, the setter throws ArgumentNullException and the table is left
			// partly filled in reasonHeader. The codes are assigned in rising order, 0 first, so a
			// line's position in this list gives its value.
			reasonHeader[PackageProvider.CheckConnection (30922)] = 0;
			reasonHeader[PackageProvider.CheckConnection (30933)] = 1;
			reasonHeader[PackageProvider.CheckConnection (30946)] = 2;
			reasonHeader[PackageProvider.CheckConnection (30963)] = 3;
			reasonHeader[PackageProvider.CheckConnection (30984)] = 4;
			reasonHeader[PackageProvider.CheckConnection (30997)] = 5;
			reasonHeader[PackageProvider.CheckConnection (31012)] = 6;
			// The arguments do not rise steadily down the list; for example, 31807 sits between
			// 31012 and 31052 here. Only the argument on each line decides its key, not its place
			// among the others.
			reasonHeader[PackageProvider.CheckConnection (31807)] = 7;
			reasonHeader[PackageProvider.CheckConnection (31052)] = 8;
			reasonHeader[PackageProvider.CheckConnection (31071)] = 9;
			reasonHeader[PackageProvider.CheckConnection (31092)] = 10;
			reasonHeader[PackageProvider.CheckConnection (31109)] = 11;
			reasonHeader[PackageProvider.CheckConnection (31118)] = 12;
			reasonHeader[PackageProvider.CheckConnection (31129)] = 13;
			reasonHeader[PackageProvider.CheckConnection (31142)] = 14;
			reasonHeader[PackageProvider.CheckConnection (31155)] = 15;
			reasonHeader[PackageProvider.CheckConnection (31166)] = 16;
			reasonHeader[PackageProvider.CheckConnection (31175)] = 17;
			reasonHeader[PackageProvider.CheckConnection (31182)] = 18;
			reasonHeader[PackageProvider.CheckConnection (31189)] = 19;
			reasonHeader[PackageProvider.CheckConnection (31200)] = 20;
			reasonHeader[PackageProvider.CheckConnection (31209)] = 21;
			reasonHeader[PackageProvider.CheckConnection (31218)] = 22;
			reasonHeader[PackageProvider.CheckConnection (31225)] = 23;
			reasonHeader[PackageProvider.CheckConnection (31236)] = 24;
			reasonHeader[PackageProvider.CheckConnection (31247)] = 25;
			reasonHeader[PackageProvider.CheckConnection (31256)] = 26;
			reasonHeader[PackageProvider.CheckConnection (31267)] = 27;
			reasonHeader[PackageProvider.CheckConnection (31286)] = 28;
			reasonHeader[PackageProvider.CheckConnection (31295)] = 29;
			reasonHeader[PackageProvider.CheckConnection (31306)] = 30;
			reasonHeader[PackageProvider.CheckConnection (31321)] = 31;
			reasonHeader[PackageProvider.CheckConnection (31338)] = 32;
			reasonHeader[PackageProvider.CheckConnection (31343)] = 33;
			reasonHeader[PackageProvider.CheckConnection (31346)] = 34;
			reasonHeader[PackageProvider.CheckConnection (31349)] = 35;
			reasonHeader[PackageProvider.CheckConnection (31352)] = 36;
			reasonHeader[PackageProvider.CheckConnection (31355)] = 37;
			reasonHeader[PackageProvider.CheckConnection (31358)] = 38;
			reasonHeader[PackageProvider.CheckConnection (31361)] = 39;
			// Arguments as small as 166 and 163 (the line for 54) sit among values above 30000.
			// They go through the same CheckConnection call and the same indexer write as every
			// other line, so no special case applies to them.
			reasonHeader[PackageProvider.CheckConnection (166)] = 40;
			reasonHeader[PackageProvider.CheckConnection (31364)] = 41;
			reasonHeader[PackageProvider.CheckConnection (31367)] = 42;
			reasonHeader[PackageProvider.CheckConnection (31370)] = 43;
			reasonHeader[PackageProvider.CheckConnection (31373)] = 44;
			reasonHeader[PackageProvider.CheckConnection (31376)] = 45;
			reasonHeader[PackageProvider.CheckConnection (31379)] = 46;
			reasonHeader[PackageProvider.CheckConnection (31382)] = 47;
			reasonHeader[PackageProvider.CheckConnection (31385)] = 48;
			reasonHeader[PackageProvider.CheckConnection (31388)] = 49;
			reasonHeader[PackageProvider.CheckConnection (31391)] = 50;
			reasonHeader[PackageProvider.CheckConnection (31394)] = 51;
			reasonHeader[PackageProvider.CheckConnection (31397)] = 52;
			reasonHeader[PackageProvider.CheckConnection (31400)] = 53;
			reasonHeader[PackageProvider.CheckConnection (163)] = 54;
			reasonHeader[PackageProvider.CheckConnection (31403)] = 55;
			reasonHeader[PackageProvider.CheckConnection (31406)] = 56;
			reasonHeader[PackageProvider.CheckConnection (31409)] = 57;
			reasonHeader[PackageProvider.CheckConnection (31412)] = 58;
			reasonHeader[PackageProvider.CheckConnection (31415)] = 59;
			reasonHeader[PackageProvider.CheckConnection (31438)] = 60;
			reasonHeader[PackageProvider.CheckConnection (31457)] = 61;
			reasonHeader[PackageProvider.CheckConnection (31482)] = 62;
			reasonHeader[PackageProvider.CheckConnection (31505)] = 63;
			// From this line on, codes 64 to 222 continue in order, but their arguments come in no
			// sorted order. A maintainer adding an entry should append it with the next free code,
			// 223. Inserting a line in the middle does not shift the codes of the lines around it.
			reasonHeader[PackageProvider.CheckConnection (32229)] = 64;
			reasonHeader[PackageProvider.CheckConnection (31545)] = 65;
			reasonHeader[PackageProvider.CheckConnection (31548)] = 66;
			reasonHeader[PackageProvider.CheckConnection (31551)] = 67;
			reasonHeader[PackageProvider.CheckConnection (31554)] = 68;
			reasonHeader[PackageProvider.CheckConnection (31557)] = 69;
			reasonHeader[PackageProvider.CheckConnection (31560)] = 70;
			reasonHeader[PackageProvider.CheckConnection (31563)] = 71;
			reasonHeader[PackageProvider.CheckConnection (31566)] = 72;
			reasonHeader[PackageProvider.CheckConnection (31569)] = 73;
			reasonHeader[PackageProvider.CheckConnection (31572)] = 74;
			reasonHeader[PackageProvider.CheckConnection (31575)] = 75;
			reasonHeader[PackageProvider.CheckConnection (31578)] = 76;
			reasonHeader[PackageProvider.CheckConnection (31581)] = 77;
			reasonHeader[PackageProvider.CheckConnection (31584)] = 78;
			reasonHeader[PackageProvider.CheckConnection (31587)] = 79;
			reasonHeader[PackageProvider.CheckConnection (31590)] = 80;
			reasonHeader[PackageProvider.CheckConnection (31593)] = 81;
			reasonHeader[PackageProvider.CheckConnection (31596)] = 82;
			reasonHeader[PackageProvider.CheckConnection (31599)] = 83;
			reasonHeader[PackageProvider.CheckConnection (31602)] = 84;
			reasonHeader[PackageProvider.CheckConnection (31605)] = 85;
			reasonHeader[PackageProvider.CheckConnection (31608)] = 86;
			reasonHeader[PackageProvider.CheckConnection (31611)] = 87;
			reasonHeader[PackageProvider.CheckConnection (31614)] = 88;
			reasonHeader[PackageProvider.CheckConnection (31617)] = 89;
			reasonHeader[PackageProvider.CheckConnection (31620)] = 90;
			reasonHeader[PackageProvider.CheckConnection (31623)] = 91;
			reasonHeader[PackageProvider.CheckConnection (31642)] = 92;
			reasonHeader[PackageProvider.CheckConnection (31649)] = 93;
			reasonHeader[PackageProvider.CheckConnection (31670)] = 94;
			// The argument 32041 first appears here with code 95. It is written again with codes
			// 97, 109, 111, 112, 117 and 125. If CheckConnection returns the same string each time
			// for 32041, that key ends up mapped to 125.
			reasonHeader[PackageProvider.CheckConnection (32041)] = 95;
			reasonHeader[PackageProvider.CheckConnection (38015)] = 96;
			// Second write for 32041; at this point the entry holds 97, replacing the 95 set two
			// lines earlier.
			reasonHeader[PackageProvider.CheckConnection (32041)] = 97;
			reasonHeader[PackageProvider.CheckConnection (32054)] = 98;
			reasonHeader[PackageProvider.CheckConnection (31762)] = 99;
			reasonHeader[PackageProvider.CheckConnection (32083)] = 100;
			reasonHeader[PackageProvider.CheckConnection (32164)] = 101;
			reasonHeader[PackageProvider.CheckConnection (31961)] = 102;
			reasonHeader[PackageProvider.CheckConnection (31974)] = 103;
			reasonHeader[PackageProvider.CheckConnection (32251)] = 104;
			reasonHeader[PackageProvider.CheckConnection (32181)] = 105;
			reasonHeader[PackageProvider.CheckConnection (33275)] = 106;
			reasonHeader[PackageProvider.CheckConnection (31882)] = 107;
			reasonHeader[PackageProvider.CheckConnection (32483)] = 108;
			// Third write for 32041 gives 109. It is still not final, because the lines for 111,
			// 112, 117 and 125 overwrite it again.
			reasonHeader[PackageProvider.CheckConnection (32041)] = 109;
			reasonHeader[PackageProvider.CheckConnection (33388)] = 110;
			reasonHeader[PackageProvider.CheckConnection (32041)] = 111;
			reasonHeader[PackageProvider.CheckConnection (32041)] = 112;
			reasonHeader[PackageProvider.CheckConnection (31526)] = 113;
			reasonHeader[PackageProvider.CheckConnection (31031)] = 114;
			reasonHeader[PackageProvider.CheckConnection (31830)] = 115;
			reasonHeader[PackageProvider.CheckConnection (32108)] = 116;
			reasonHeader[PackageProvider.CheckConnection (32041)] = 117;
			reasonHeader[PackageProvider.CheckConnection (31948)] = 118;
			reasonHeader[PackageProvider.CheckConnection (32416)] = 119;
			reasonHeader[PackageProvider.CheckConnection (32272)] = 120;
			reasonHeader[PackageProvider.CheckConnection (32636)] = 121;
			reasonHeader[PackageProvider.CheckConnection (33740)] = 122;
			reasonHeader[PackageProvider.CheckConnection (31909)] = 123;
			reasonHeader[PackageProvider.CheckConnection (32561)] = 124;
			// Last write for 32041, so that string finally reads back as 125. Codes 95, 97, 109,
			// 111, 112 and 117 are therefore not the stored value of any key produced from 32041.
			reasonHeader[PackageProvider.CheckConnection (32041)] = 125;
			reasonHeader[PackageProvider.CheckConnection (33853)] = 126;
			reasonHeader[PackageProvider.CheckConnection (33369)] = 127;
			reasonHeader[PackageProvider.CheckConnection (31691)] = 128;
			reasonHeader[PackageProvider.CheckConnection (31712)] = 129;
			reasonHeader[PackageProvider.CheckConnection (31721)] = 130;
			reasonHeader[PackageProvider.CheckConnection (31790)] = 131;
			reasonHeader[PackageProvider.CheckConnection (31755)] = 132;
			reasonHeader[PackageProvider.CheckConnection (32741)] = 133;
			reasonHeader[PackageProvider.CheckConnection (31775)] = 134;
			reasonHeader[PackageProvider.CheckConnection (32326)] = 135;
			reasonHeader[PackageProvider.CheckConnection (32917)] = 136;
			reasonHeader[PackageProvider.CheckConnection (32434)] = 137;
			reasonHeader[PackageProvider.CheckConnection (31855)] = 138;
			reasonHeader[PackageProvider.CheckConnection (32610)] = 139;
			// The argument 31129 was already used on the line for code 13. This later write makes
			// that key read back as 140, so 13 is no longer reachable through it. It assumes
			// CheckConnection returns the same string for the same argument.
			reasonHeader[PackageProvider.CheckConnection (31129)] = 140;
			reasonHeader[PackageProvider.CheckConnection (32834)] = 141;
			reasonHeader[PackageProvider.CheckConnection (32283)] = 142;
			reasonHeader[PackageProvider.CheckConnection (32760)] = 143;
			reasonHeader[PackageProvider.CheckConnection (32677)] = 144;
			reasonHeader[PackageProvider.CheckConnection (32811)] = 145;
			reasonHeader[PackageProvider.CheckConnection (32890)] = 146;
			reasonHeader[PackageProvider.CheckConnection (32240)] = 147;
			reasonHeader[PackageProvider.CheckConnection (32631)] = 148;
			reasonHeader[PackageProvider.CheckConnection (32022)] = 149;
			reasonHeader[PackageProvider.CheckConnection (31993)] = 150;
			reasonHeader[PackageProvider.CheckConnection (32352)] = 151;
			reasonHeader[PackageProvider.CheckConnection (32587)] = 152;
			reasonHeader[PackageProvider.CheckConnection (32488)] = 153;
			reasonHeader[PackageProvider.CheckConnection (32135)] = 154;
			reasonHeader[PackageProvider.CheckConnection (32707)] = 155;
			reasonHeader[PackageProvider.CheckConnection (32662)] = 156;
			reasonHeader[PackageProvider.CheckConnection (32784)] = 157;
			reasonHeader[PackageProvider.CheckConnection (32204)] = 158;
			reasonHeader[PackageProvider.CheckConnection (32991)] = 159;
			reasonHeader[PackageProvider.CheckConnection (32936)] = 160;
			reasonHeader[PackageProvider.CheckConnection (32949)] = 161;
			reasonHeader[PackageProvider.CheckConnection (33015)] = 162;
			reasonHeader[PackageProvider.CheckConnection (32972)] = 163;
			reasonHeader[PackageProvider.CheckConnection (33004)] = 164;
			reasonHeader[PackageProvider.CheckConnection (32429)] = 165;
			reasonHeader[PackageProvider.CheckConnection (33028)] = 166;
			reasonHeader[PackageProvider.CheckConnection (33100)] = 167;
			reasonHeader[PackageProvider.CheckConnection (33045)] = 168;
			reasonHeader[PackageProvider.CheckConnection (33058)] = 169;
			reasonHeader[PackageProvider.CheckConnection (33081)] = 170;
			reasonHeader[PackageProvider.CheckConnection (33168)] = 171;
			reasonHeader[PackageProvider.CheckConnection (33113)] = 172;
			reasonHeader[PackageProvider.CheckConnection (33126)] = 173;
			reasonHeader[PackageProvider.CheckConnection (33149)] = 174;
			reasonHeader[PackageProvider.CheckConnection (32655)] = 175;
			reasonHeader[PackageProvider.CheckConnection (33181)] = 176;
			reasonHeader[PackageProvider.CheckConnection (33249)] = 177;
			reasonHeader[PackageProvider.CheckConnection (33194)] = 178;
			reasonHeader[PackageProvider.CheckConnection (33207)] = 179;
			reasonHeader[PackageProvider.CheckConnection (33262)] = 180;
			reasonHeader[PackageProvider.CheckConnection (33230)] = 181;
			reasonHeader[PackageProvider.CheckConnection (32873)] = 182;
			reasonHeader[PackageProvider.CheckConnection (32470)] = 183;
			reasonHeader[PackageProvider.CheckConnection (33343)] = 184;
			reasonHeader[PackageProvider.CheckConnection (33288)] = 185;
			reasonHeader[PackageProvider.CheckConnection (33301)] = 186;
			reasonHeader[PackageProvider.CheckConnection (33324)] = 187;
			reasonHeader[PackageProvider.CheckConnection (33356)] = 188;
			reasonHeader[PackageProvider.CheckConnection (32696)] = 189;
			reasonHeader[PackageProvider.CheckConnection (32566)] = 190;
			reasonHeader[PackageProvider.CheckConnection (33456)] = 191;
			reasonHeader[PackageProvider.CheckConnection (33401)] = 192;
			reasonHeader[PackageProvider.CheckConnection (33414)] = 193;
			reasonHeader[PackageProvider.CheckConnection (33480)] = 194;
			reasonHeader[PackageProvider.CheckConnection (33437)] = 195;
			reasonHeader[PackageProvider.CheckConnection (33469)] = 196;
			reasonHeader[PackageProvider.CheckConnection (32513)] = 197;
			reasonHeader[PackageProvider.CheckConnection (33493)] = 198;
			reasonHeader[PackageProvider.CheckConnection (33565)] = 199;
			reasonHeader[PackageProvider.CheckConnection (33510)] = 200;
			reasonHeader[PackageProvider.CheckConnection (33523)] = 201;
			reasonHeader[PackageProvider.CheckConnection (33546)] = 202;
			reasonHeader[PackageProvider.CheckConnection (33633)] = 203;
			reasonHeader[PackageProvider.CheckConnection (33578)] = 204;
			reasonHeader[PackageProvider.CheckConnection (33591)] = 205;
			reasonHeader[PackageProvider.CheckConnection (33614)] = 206;
			reasonHeader[PackageProvider.CheckConnection (32866)] = 207;
			reasonHeader[PackageProvider.CheckConnection (33646)] = 208;
			reasonHeader[PackageProvider.CheckConnection (33714)] = 209;
			reasonHeader[PackageProvider.CheckConnection (33659)] = 210;
			reasonHeader[PackageProvider.CheckConnection (33672)] = 211;
			reasonHeader[PackageProvider.CheckConnection (33727)] = 212;
			reasonHeader[PackageProvider.CheckConnection (33695)] = 213;
			reasonHeader[PackageProvider.CheckConnection (32728)] = 214;
			reasonHeader[PackageProvider.CheckConnection (32548)] = 215;
			reasonHeader[PackageProvider.CheckConnection (33808)] = 216;
			reasonHeader[PackageProvider.CheckConnection (33753)] = 217;
			reasonHeader[PackageProvider.CheckConnection (33766)] = 218;
			reasonHeader[PackageProvider.CheckConnection (33789)] = 219;
			reasonHeader[PackageProvider.CheckConnection (33821)] = 220;
			reasonHeader[PackageProvider.CheckConnection (32773)] = 221;
			// Last entry, with code 222. The method makes 223 writes in all. Because 32041 appears
			// seven times and 31129 twice, the table holds at most 216 keys when equal arguments
			// yield equal strings. If two different arguments happen to yield the same string, the
			// table holds fewer, with the later code winning.
			reasonHeader[PackageProvider.CheckConnection (33834)] = 222;
		}
	}
}
