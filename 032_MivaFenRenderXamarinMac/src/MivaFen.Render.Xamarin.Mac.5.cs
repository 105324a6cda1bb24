/*
 * Fills a shared static string-to-int dictionary, mapping keys obtained from
 * MethodInvoker.ExtractTreeNode with numeric arguments to codes 0 through 222. The single private
 * static method swaps in a fresh Dictionary for valuesList and then writes one entry per line in
 * ascending code order. Code that reads valuesList only finds these entries after that method has
 * run. Entries are written through the indexer rather than Add, so a key produced more than once
 * is overwritten by its last assignment instead of raising an exception. As a result the
 * dictionary can hold fewer than 223 entries, and some codes can then have no key that leads to
 * them.
 */
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using MivaFen;
using AppKit;
using ObjCRuntime;
namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ActionInvoker : ReferenceHelper
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the new contents of valuesList.
		/// Each call rebuilds the table from scratch, so a repeat call gives the same mapping only
		/// if ExtractTreeNode returns the same strings for the same arguments.
		/// </summary>
		private static void BuildActivator ()
		{
			// Assigning a new instance, rather than clearing the old one, drops every earlier
			// entry; any caller still holding the previous dictionary keeps seeing its old
			// contents. The default string comparer is ordinal and case-sensitive, so keys
			// differing only in letter case are stored as separate entries.
			valuesList = new Dictionary<string, int>();
			// Codes come from line order, starting at 0 here and rising by one per line, not from
			// the argument passed to ExtractTreeNode. If ExtractTreeNode returned null for any
			// argument, the indexer would throw ArgumentNullException and leave the table partly
			// filled.
			valuesList[MethodInvoker.ExtractTreeNode(30922)] = 0;
			valuesList[MethodInvoker.ExtractTreeNode(30933)] = 1;
			valuesList[MethodInvoker.ExtractTreeNode(30946)] = 2;
			valuesList[MethodInvoker.ExtractTreeNode(30963)] = 3;
			valuesList[MethodInvoker.ExtractTreeNode(30984)] = 4;
			valuesList[MethodInvoker.ExtractTreeNode(30997)] = 5;
			valuesList[MethodInvoker.ExtractTreeNode(31012)] = 6;
			// Arguments have mostly risen with the code up to this line, but this one breaks the
			// run, as many later ones do, so no formula links an argument to its code; the code
			// must be read off this table.
			valuesList[MethodInvoker.ExtractTreeNode(31807)] = 7;
			valuesList[MethodInvoker.ExtractTreeNode(31052)] = 8;
			valuesList[MethodInvoker.ExtractTreeNode(31071)] = 9;
			valuesList[MethodInvoker.ExtractTreeNode(31092)] = 10;
			valuesList[MethodInvoker.ExtractTreeNode(31109)] = 11;
			valuesList[MethodInvoker.ExtractTreeNode(31118)] = 12;
			// Argument 31129 is passed again for code 140 further down. If both calls return the
			// same string, this entry is replaced there, the key maps to 140, and 13 is left with
			// no key pointing to it.
			valuesList[MethodInvoker.ExtractTreeNode(31129)] = 13;
			valuesList[MethodInvoker.ExtractTreeNode(31142)] = 14;
			valuesList[MethodInvoker.ExtractTreeNode(31155)] = 15;
			valuesList[MethodInvoker.ExtractTreeNode(31166)] = 16;
			valuesList[MethodInvoker.ExtractTreeNode(31175)] = 17;
			valuesList[MethodInvoker.ExtractTreeNode(31182)] = 18;
			valuesList[MethodInvoker.ExtractTreeNode(31189)] = 19;
			valuesList[MethodInvoker.ExtractTreeNode(31200)] = 20;
			valuesList[MethodInvoker.ExtractTreeNode(31209)] = 21;
			valuesList[MethodInvoker.ExtractTreeNode(31218)] = 22;
			valuesList[MethodInvoker.ExtractTreeNode(31225)] = 23;
			valuesList[MethodInvoker.ExtractTreeNode(31236)] = 24;
			valuesList[MethodInvoker.ExtractTreeNode(31247)] = 25;
			valuesList[MethodInvoker.ExtractTreeNode(31256)] = 26;
			valuesList[MethodInvoker.ExtractTreeNode(31267)] = 27;
			valuesList[MethodInvoker.ExtractTreeNode(31286)] = 28;
			valuesList[MethodInvoker.ExtractTreeNode(31295)] = 29;
			valuesList[MethodInvoker.ExtractTreeNode(31306)] = 30;
			valuesList[MethodInvoker.ExtractTreeNode(31321)] = 31;
			valuesList[MethodInvoker.ExtractTreeNode(31338)] = 32;
			valuesList[MethodInvoker.ExtractTreeNode(31343)] = 33;
			valuesList[MethodInvoker.ExtractTreeNode(31346)] = 34;
			valuesList[MethodInvoker.ExtractTreeNode(31349)] = 35;
			valuesList[MethodInvoker.ExtractTreeNode(31352)] = 36;
			valuesList[MethodInvoker.ExtractTreeNode(31355)] = 37;
			valuesList[MethodInvoker.ExtractTreeNode(31358)] = 38;
			valuesList[MethodInvoker.ExtractTreeNode(31361)] = 39;
			// Small arguments such as 166 here and 163 for code 54 go through the same call as the
			// larger ones; this method treats no argument specially.
			valuesList[MethodInvoker.ExtractTreeNode(166)] = 40;
			valuesList[MethodInvoker.ExtractTreeNode(31364)] = 41;
			valuesList[MethodInvoker.ExtractTreeNode(31367)] = 42;
			valuesList[MethodInvoker.ExtractTreeNode(31370)] = 43;
			valuesList[MethodInvoker.ExtractTreeNode(31373)] = 44;
			valuesList[MethodInvoker.ExtractTreeNode(31376)] = 45;
			valuesList[MethodInvoker.ExtractTreeNode(31379)] = 46;
			valuesList[MethodInvoker.ExtractTreeNode(31382)] = 47;
			valuesList[MethodInvoker.ExtractTreeNode(31385)] = 48;
			valuesList[MethodInvoker.ExtractTreeNode(31388)] = 49;
			valuesList[MethodInvoker.ExtractTreeNode(31391)] = 50;
			valuesList[MethodInvoker.ExtractTreeNode(31394)] = 51;
			valuesList[MethodInvoker.ExtractTreeNode(31397)] = 52;
			valuesList[MethodInvoker.ExtractTreeNode(31400)] = 53;
			valuesList[MethodInvoker.ExtractTreeNode(163)] = 54;
			valuesList[MethodInvoker.ExtractTreeNode(31403)] = 55;
			valuesList[MethodInvoker.ExtractTreeNode(31406)] = 56;
			valuesList[MethodInvoker.ExtractTreeNode(31409)] = 57;
			valuesList[MethodInvoker.ExtractTreeNode(31412)] = 58;
			valuesList[MethodInvoker.ExtractTreeNode(31415)] = 59;
			valuesList[MethodInvoker.ExtractTreeNode(31438)] = 60;
			valuesList[MethodInvoker.ExtractTreeNode(31457)] = 61;
			valuesList[MethodInvoker.ExtractTreeNode(31482)] = 62;
			valuesList[MethodInvoker.ExtractTreeNode(31505)] = 63;
			valuesList[MethodInvoker.ExtractTreeNode(32229)] = 64;
			valuesList[MethodInvoker.ExtractTreeNode(31545)] = 65;
			valuesList[MethodInvoker.ExtractTreeNode(31548)] = 66;
			valuesList[MethodInvoker.ExtractTreeNode(31551)] = 67;
			valuesList[MethodInvoker.ExtractTreeNode(31554)] = 68;
			valuesList[MethodInvoker.ExtractTreeNode(31557)] = 69;
			valuesList[MethodInvoker.ExtractTreeNode(31560)] = 70;
			valuesList[MethodInvoker.ExtractTreeNode(31563)] = 71;
			valuesList[MethodInvoker.ExtractTreeNode(31566)] = 72;
			valuesList[MethodInvoker.ExtractTreeNode(31569)] = 73;
			valuesList[MethodInvoker.ExtractTreeNode(31572)] = 74;
			valuesList[MethodInvoker.ExtractTreeNode(31575)] = 75;
			valuesList[MethodInvoker.ExtractTreeNode(31578)] = 76;
			valuesList[MethodInvoker.ExtractTreeNode(31581)] = 77;
			valuesList[MethodInvoker.ExtractTreeNode(31584)] = 78;
			valuesList[MethodInvoker.ExtractTreeNode(31587)] = 79;
			valuesList[MethodInvoker.ExtractTreeNode(31590)] = 80;
			valuesList[MethodInvoker.ExtractTreeNode(31593)] = 81;
			valuesList[MethodInvoker.ExtractTreeNode(31596)] = 82;
			valuesList[MethodInvoker.ExtractTreeNode(31599)] = 83;
			valuesList[MethodInvoker.ExtractTreeNode(31602)] = 84;
			valuesList[MethodInvoker.ExtractTreeNode(31605)] = 85;
			valuesList[MethodInvoker.ExtractTreeNode(31608)] = 86;
			valuesList[MethodInvoker.ExtractTreeNode(31611)] = 87;
			valuesList[MethodInvoker.ExtractTreeNode(31614)] = 88;
			valuesList[MethodInvoker.ExtractTreeNode(31617)] = 89;
			valuesList[MethodInvoker.ExtractTreeNode(31620)] = 90;
			valuesList[MethodInvoker.ExtractTreeNode(31623)] = 91;
			valuesList[MethodInvoker.ExtractTreeNode(31642)] = 92;
			valuesList[MethodInvoker.ExtractTreeNode(31649)] = 93;
			valuesList[MethodInvoker.ExtractTreeNode(31670)] = 94;
			// Argument 32041 first appears here with code 95 and recurs for codes 97, 109, 111,
			// 112, 117 and 125. Each repeat overwrites the previous value, so if the calls return
			// equal strings the key ends up mapped to 125, and codes 95, 97, 109, 111, 112 and 117
			// cannot be reached through it. The indexer is what lets these repeats pass, since Add
			// would throw ArgumentException on the second write.
			valuesList[MethodInvoker.ExtractTreeNode(32041)] = 95;
			valuesList[MethodInvoker.ExtractTreeNode(38015)] = 96;
			// Second use of 32041: trace 95 from the earlier line, then 97 here, so a lookup made
			// right after this line would already return 97 rather than 95.
			valuesList[MethodInvoker.ExtractTreeNode(32041)] = 97;
			valuesList[MethodInvoker.ExtractTreeNode(32054)] = 98;
			valuesList[MethodInvoker.ExtractTreeNode(31762)] = 99;
			valuesList[MethodInvoker.ExtractTreeNode(32083)] = 100;
			valuesList[MethodInvoker.ExtractTreeNode(32164)] = 101;
			valuesList[MethodInvoker.ExtractTreeNode(31961)] = 102;
			valuesList[MethodInvoker.ExtractTreeNode(31974)] = 103;
			valuesList[MethodInvoker.ExtractTreeNode(32251)] = 104;
			valuesList[MethodInvoker.ExtractTreeNode(32181)] = 105;
			valuesList[MethodInvoker.ExtractTreeNode(33275)] = 106;
			valuesList[MethodInvoker.ExtractTreeNode(31882)] = 107;
			valuesList[MethodInvoker.ExtractTreeNode(32483)] = 108;
			valuesList[MethodInvoker.ExtractTreeNode(32041)] = 109;
			valuesList[MethodInvoker.ExtractTreeNode(33388)] = 110;
			valuesList[MethodInvoker.ExtractTreeNode(32041)] = 111;
			valuesList[MethodInvoker.ExtractTreeNode(32041)] = 112;
			valuesList[MethodInvoker.ExtractTreeNode(31526)] = 113;
			valuesList[MethodInvoker.ExtractTreeNode(31031)] = 114;
			valuesList[MethodInvoker.ExtractTreeNode(31830)] = 115;
			valuesList[MethodInvoker.ExtractTreeNode(32108)] = 116;
			valuesList[MethodInvoker.ExtractTreeNode(32041)] = 117;
			valuesList[MethodInvoker.ExtractTreeNode(31948)] = 118;
			valuesList[MethodInvoker.ExtractTreeNode(32416)] = 119;
			valuesList[MethodInvoker.ExtractTreeNode(32272)] = 120;
			valuesList[MethodInvoker.ExtractTreeNode(32636)] = 121;
			valuesList[MethodInvoker.ExtractTreeNode(33740)] = 122;
			valuesList[MethodInvoker.ExtractTreeNode(31909)] = 123;
			valuesList[MethodInvoker.ExtractTreeNode(32561)] = 124;
			// Last use of 32041; its value settles at 125 once this line runs, regardless of the
			// six earlier assignments with the same argument.
			valuesList[MethodInvoker.ExtractTreeNode(32041)] = 125;
			valuesList[MethodInvoker.ExtractTreeNode(33853)] = 126;
			valuesList[MethodInvoker.ExtractTreeNode(33369)] = 127;
			valuesList[MethodInvoker.ExtractTreeNode(31691)] = 128;
			valuesList[MethodInvoker.ExtractTreeNode(31712)] = 129;
			valuesList[MethodInvoker.ExtractTreeNode(31721)] = 130;
			valuesList[MethodInvoker.ExtractTreeNode(31790)] = 131;
			valuesList[MethodInvoker.ExtractTreeNode(31755)] = 132;
			valuesList[MethodInvoker.ExtractTreeNode(32741)] = 133;
			valuesList[MethodInvoker.ExtractTreeNode(31775)] = 134;
			valuesList[MethodInvoker.ExtractTreeNode(32326)] = 135;
			valuesList[MethodInvoker.ExtractTreeNode(32917)] = 136;
			valuesList[MethodInvoker.ExtractTreeNode(32434)] = 137;
			valuesList[MethodInvoker.ExtractTreeNode(31855)] = 138;
			valuesList[MethodInvoker.ExtractTreeNode(32610)] = 139;
			// Second use of 31129: the key first got 13, and this line replaces it with 140, which
			// is what a lookup returns after the method finishes.
			valuesList[MethodInvoker.ExtractTreeNode(31129)] = 140;
			valuesList[MethodInvoker.ExtractTreeNode(32834)] = 141;
			valuesList[MethodInvoker.ExtractTreeNode(32283)] = 142;
			valuesList[MethodInvoker.ExtractTreeNode(32760)] = 143;
			valuesList[MethodInvoker.ExtractTreeNode(32677)] = 144;
			valuesList[MethodInvoker.ExtractTreeNode(32811)] = 145;
			valuesList[MethodInvoker.ExtractTreeNode(32890)] = 146;
			valuesList[MethodInvoker.ExtractTreeNode(32240)] = 147;
			valuesList[MethodInvoker.ExtractTreeNode(32631)] = 148;
			valuesList[MethodInvoker.ExtractTreeNode(32022)] = 149;
			valuesList[MethodInvoker.ExtractTreeNode(31993)] = 150;
			valuesList[MethodInvoker.ExtractTreeNode(32352)] = 151;
			valuesList[MethodInvoker.ExtractTreeNode(32587)] = 152;
			valuesList[MethodInvoker.ExtractTreeNode(32488)] = 153;
			valuesList[MethodInvoker.ExtractTreeNode(32135)] = 154;
			valuesList[MethodInvoker.ExtractTreeNode(32707)] = 155;
			valuesList[MethodInvoker.ExtractTreeNode(32662)] = 156;
			valuesList[MethodInvoker.ExtractTreeNode(32784)] = 157;
			valuesList[MethodInvoker.ExtractTreeNode(32204)] = 158;
			valuesList[MethodInvoker.ExtractTreeNode(32991)] = 159;
			valuesList[MethodInvoker.ExtractTreeNode(32936)] = 160;
			valuesList[MethodInvoker.ExtractTreeNode(32949)] = 161;
			valuesList[MethodInvoker.ExtractTreeNode(33015)] = 162;
			valuesList[MethodInvoker.ExtractTreeNode(32972)] = 163;
			valuesList[MethodInvoker.ExtractTreeNode(33004)] = 164;
			valuesList[MethodInvoker.ExtractTreeNode(32429)] = 165;
			valuesList[MethodInvoker.ExtractTreeNode(33028)] = 166;
			valuesList[MethodInvoker.ExtractTreeNode(33100)] = 167;
			valuesList[MethodInvoker.ExtractTreeNode(33045)] = 168;
			valuesList[MethodInvoker.ExtractTreeNode(33058)] = 169;
			valuesList[MethodInvoker.ExtractTreeNode(33081)] = 170;
			valuesList[MethodInvoker.ExtractTreeNode(33168)] = 171;
			valuesList[MethodInvoker.ExtractTreeNode(33113)] = 172;
			valuesList[MethodInvoker.ExtractTreeNode(33126)] = 173;
			valuesList[MethodInvoker.ExtractTreeNode(33149)] = 174;
			valuesList[MethodInvoker.ExtractTreeNode(32655)] = 175;
			valuesList[MethodInvoker.ExtractTreeNode(33181)] = 176;
			valuesList[MethodInvoker.ExtractTreeNode(33249)] = 177;
			valuesList[MethodInvoker.ExtractTreeNode(33194)] = 178;
			valuesList[MethodInvoker.ExtractTreeNode(33207)] = 179;
			valuesList[MethodInvoker.ExtractTreeNode(33262)] = 180;
			valuesList[MethodInvoker.ExtractTreeNode(33230)] = 181;
			valuesList[MethodInvoker.ExtractTreeNode(32873)] = 182;
			valuesList[MethodInvoker.ExtractTreeNode(32470)] = 183;
			valuesList[MethodInvoker.ExtractTreeNode(33343)] = 184;
			// The write order matters only where an argument repeats; for arguments used once,
			// like those here, moving a line changes nothing, but changing an argument changes
			// which key maps to that code, with no compile-time check.
			valuesList[MethodInvoker.ExtractTreeNode(33288)] = 185;
			valuesList[MethodInvoker.ExtractTreeNode(33301)] = 186;
			valuesList[MethodInvoker.ExtractTreeNode(33324)] = 187;
			valuesList[MethodInvoker.ExtractTreeNode(33356)] = 188;
			valuesList[MethodInvoker.ExtractTreeNode(32696)] = 189;
			valuesList[MethodInvoker.ExtractTreeNode(32566)] = 190;
			valuesList[MethodInvoker.ExtractTreeNode(33456)] = 191;
			valuesList[MethodInvoker.ExtractTreeNode(33401)] = 192;
			valuesList[MethodInvoker.ExtractTreeNode(33414)] = 193;
			valuesList[MethodInvoker.ExtractTreeNode(33480)] = 194;
			valuesList[MethodInvoker.ExtractTreeNode(33437)] = 195;
			valuesList[MethodInvoker.ExtractTreeNode(33469)] = 196;
			valuesList[MethodInvoker.ExtractTreeNode(32513)] = 197;
			valuesList[MethodInvoker.ExtractTreeNode(33493)] = 198;
			valuesList[MethodInvoker.ExtractTreeNode(33565)] = 199;
			valuesList[MethodInvoker.ExtractTreeNode(33510)] = 200;
			valuesList[MethodInvoker.ExtractTreeNode(33523)] = 201;
			valuesList[MethodInvoker.ExtractTreeNode(33546)] = 202;
			valuesList[MethodInvoker.ExtractTreeNode(33633)] = 203;
			valuesList[MethodInvoker.ExtractTreeNode(33578)] = 204;
			valuesList[MethodInvoker.ExtractTreeNode(33591)] = 205;
			valuesList[MethodInvoker.ExtractTreeNode(33614)] = 206;
			valuesList[MethodInvoker.ExtractTreeNode(32866)] = 207;
			valuesList[MethodInvoker.ExtractTreeNode(33646)] = 208;
			valuesList[MethodInvoker.ExtractTreeNode(33714)] = 209;
			valuesList[MethodInvoker.ExtractTreeNode(33659)] = 210;
			valuesList[MethodInvoker.ExtractTreeNode(33672)] = 211;
			valuesList[MethodInvoker.ExtractTreeNode(33727)] = 212;
			valuesList[MethodInvoker.ExtractTreeNode(33695)] = 213;
			valuesList[MethodInvoker.ExtractTreeNode(32728)] = 214;
			valuesList[MethodInvoker.ExtractTreeNode(32548)] = 215;
			valuesList[MethodInvoker.ExtractTreeNode(33808)] = 216;
			valuesList[MethodInvoker.ExtractTreeNode(33753)] = 217;
			valuesList[MethodInvoker.ExtractTreeNode(33766)] = 218;
			valuesList[MethodInvoker.ExtractTreeNode(33789)] = 219;
			valuesList[MethodInvoker.ExtractTreeNode(33821)] = 220;
			valuesList[MethodInvoker.ExtractTreeNode(32773)] = 221;
			// Final entry, code 222. There are 223 assignments for codes 0 through 222, but
			// because of the repeated arguments above, the number of keys left in valuesList can
			// be lower than 223.
			valuesList[MethodInvoker.ExtractTreeNode(33834)] = 222;
		}
	}
}
