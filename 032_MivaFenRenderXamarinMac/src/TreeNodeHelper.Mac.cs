/*
 * Builds a static lookup table from strings to small integer indices. ViewAssistant discards any
 * table already held in rootMessage and fills a new Dictionary<string, int>. It makes 223 indexer
 * assignments, each pairing the string that ComponentLoader.AttachToolbar returns for an integer
 * argument with an index from 0 to 222, in the order written. Code that reads rootMessage
 * afterwards sees only the finished table, so ViewAssistant must have run before any lookup.
 */
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class TreeNodeHelper : ControlConverter
	{
		/// <summary>
		/// Fills rootMessage with one entry per assignment below, deriving each key by a call to
		/// ComponentLoader.AttachToolbar. Each index is fixed by the assignment's place in the
		/// sequence, not by the argument passed. Because the indexer is used rather than Add, a
		/// repeated key never throws; the later assignment replaces the earlier value. So the
		/// finished table holds at most 217 distinct keys: 223 assignments less the six repeats of
		/// 32041.
		/// </summary>
		static void ViewAssistant()
		{
			// A fresh dictionary is created on every call, so entries from an earlier run are
			// dropped rather than merged. Its default string comparer is ordinal and
			// case-sensitive, so keys must match the returned strings exactly. If AttachToolbar
			// returned null for any argument, the indexer would throw ArgumentNullException,
			// leaving rootMessage partly filled.
			rootMessage = new Dictionary<string, int>();

			// Indices start at 0 and rise by one per line, so an entry's value equals its position
			// in this sequence.
			rootMessage[ComponentLoader.AttachToolbar(30922)] = 0;
			rootMessage[ComponentLoader.AttachToolbar(30933)] = 1;
			rootMessage[ComponentLoader.AttachToolbar(30946)] = 2;
			rootMessage[ComponentLoader.AttachToolbar(30963)] = 3;
			rootMessage[ComponentLoader.AttachToolbar(30984)] = 4;
			rootMessage[ComponentLoader.AttachToolbar(30997)] = 5;
			rootMessage[ComponentLoader.AttachToolbar(31012)] = 6;
			// Arguments are not in ascending order, and the index follows line order only. For
			// example, 31807 maps to 7, while the smaller 31052 on the next line maps to 8.
			// Reordering these lines would renumber every entry after the moved one.
			rootMessage[ComponentLoader.AttachToolbar(31807)] = 7;
			rootMessage[ComponentLoader.AttachToolbar(31052)] = 8;
			rootMessage[ComponentLoader.AttachToolbar(31071)] = 9;
			rootMessage[ComponentLoader.AttachToolbar(31092)] = 10;
			rootMessage[ComponentLoader.AttachToolbar(31109)] = 11;
			rootMessage[ComponentLoader.AttachToolbar(31118)] = 12;
			rootMessage[ComponentLoader.AttachToolbar(31129)] = 13;
			rootMessage[ComponentLoader.AttachToolbar(31142)] = 14;
			rootMessage[ComponentLoader.AttachToolbar(31155)] = 15;
			rootMessage[ComponentLoader.AttachToolbar(31166)] = 16;
			rootMessage[ComponentLoader.AttachToolbar(31175)] = 17;
			rootMessage[ComponentLoader.AttachToolbar(31182)] = 18;
			rootMessage[ComponentLoader.AttachToolbar(31189)] = 19;
			rootMessage[ComponentLoader.AttachToolbar(31200)] = 20;
			rootMessage[ComponentLoader.AttachToolbar(31209)] = 21;
			rootMessage[ComponentLoader.AttachToolbar(31218)] = 22;
			rootMessage[ComponentLoader.AttachToolbar(31225)] = 23;
			rootMessage[ComponentLoader.AttachToolbar(31236)] = 24;
			rootMessage[ComponentLoader.AttachToolbar(31247)] = 25;
			rootMessage[ComponentLoader.AttachToolbar(31256)] = 26;
			rootMessage[ComponentLoader.AttachToolbar(31267)] = 27;
			rootMessage[ComponentLoader.AttachToolbar(31286)] = 28;
			rootMessage[ComponentLoader.AttachToolbar(31295)] = 29;
			rootMessage[ComponentLoader.AttachToolbar(31306)] = 30;
			rootMessage[ComponentLoader.AttachToolbar(31321)] = 31;
			rootMessage[ComponentLoader.AttachToolbar(31338)] = 32;
			rootMessage[ComponentLoader.AttachToolbar(31343)] = 33;
			rootMessage[ComponentLoader.AttachToolbar(31346)] = 34;
			rootMessage[ComponentLoader.AttachToolbar(31349)] = 35;
			rootMessage[ComponentLoader.AttachToolbar(31352)] = 36;
			rootMessage[ComponentLoader.AttachToolbar(31355)] = 37;
			rootMessage[ComponentLoader.AttachToolbar(31358)] = 38;
			rootMessage[ComponentLoader.AttachToolbar(31361)] = 39;
			// The arguments here and at index 54 (166 and 163) lie far below the 30922 to 33853
			// range used elsewhere. They still follow the same rule: the returned string becomes a
			// key and the line's position becomes its value.
			rootMessage[ComponentLoader.AttachToolbar(166)] = 40;
			rootMessage[ComponentLoader.AttachToolbar(31364)] = 41;
			rootMessage[ComponentLoader.AttachToolbar(31367)] = 42;
			rootMessage[ComponentLoader.AttachToolbar(31370)] = 43;
			rootMessage[ComponentLoader.AttachToolbar(31373)] = 44;
			rootMessage[ComponentLoader.AttachToolbar(31376)] = 45;
			rootMessage[ComponentLoader.AttachToolbar(31379)] = 46;
			rootMessage[ComponentLoader.AttachToolbar(31382)] = 47;
			rootMessage[ComponentLoader.AttachToolbar(31385)] = 48;
			rootMessage[ComponentLoader.AttachToolbar(31388)] = 49;
			rootMessage[ComponentLoader.AttachToolbar(31391)] = 50;
			rootMessage[ComponentLoader.AttachToolbar(31394)] = 51;
			rootMessage[ComponentLoader.AttachToolbar(31397)] = 52;
			rootMessage[ComponentLoader.AttachToolbar(31400)] = 53;
			rootMessage[ComponentLoader.AttachToolbar(163)] = 54;
			rootMessage[ComponentLoader.AttachToolbar(31403)] = 55;
			rootMessage[ComponentLoader.AttachToolbar(31406)] = 56;
			rootMessage[ComponentLoader.AttachToolbar(31409)] = 57;
			rootMessage[ComponentLoader.AttachToolbar(31412)] = 58;
			rootMessage[ComponentLoader.AttachToolbar(31415)] = 59;
			rootMessage[ComponentLoader.AttachToolbar(31438)] = 60;
			rootMessage[ComponentLoader.AttachToolbar(31457)] = 61;
			rootMessage[ComponentLoader.AttachToolbar(31482)] = 62;
			rootMessage[ComponentLoader.AttachToolbar(31505)] = 63;
			rootMessage[ComponentLoader.AttachToolbar(32229)] = 64;
			rootMessage[ComponentLoader.AttachToolbar(31545)] = 65;
			rootMessage[ComponentLoader.AttachToolbar(31548)] = 66;
			rootMessage[ComponentLoader.AttachToolbar(31551)] = 67;
			rootMessage[ComponentLoader.AttachToolbar(31554)] = 68;
			rootMessage[ComponentLoader.AttachToolbar(31557)] = 69;
			rootMessage[ComponentLoader.AttachToolbar(31560)] = 70;
			rootMessage[ComponentLoader.AttachToolbar(31563)] = 71;
			rootMessage[ComponentLoader.AttachToolbar(31566)] = 72;
			rootMessage[ComponentLoader.AttachToolbar(31569)] = 73;
			rootMessage[ComponentLoader.AttachToolbar(31572)] = 74;
			rootMessage[ComponentLoader.AttachToolbar(31575)] = 75;
			rootMessage[ComponentLoader.AttachToolbar(31578)] = 76;
			rootMessage[ComponentLoader.AttachToolbar(31581)] = 77;
			rootMessage[ComponentLoader.AttachToolbar(31584)] = 78;
			rootMessage[ComponentLoader.AttachToolbar(31587)] = 79;
			rootMessage[ComponentLoader.AttachToolbar(31590)] = 80;
			rootMessage[ComponentLoader.AttachToolbar(31593)] = 81;
			rootMessage[ComponentLoader.AttachToolbar(31596)] = 82;
			rootMessage[ComponentLoader.AttachToolbar(31599)] = 83;
			rootMessage[ComponentLoader.AttachToolbar(31602)] = 84;
			rootMessage[ComponentLoader.AttachToolbar(31605)] = 85;
			rootMessage[ComponentLoader.AttachToolbar(31608)] = 86;
			rootMessage[ComponentLoader.AttachToolbar(31611)] = 87;
			rootMessage[ComponentLoader.AttachToolbar(31614)] = 88;
			rootMessage[ComponentLoader.AttachToolbar(31617)] = 89;
			rootMessage[ComponentLoader.AttachToolbar(31620)] = 90;
			rootMessage[ComponentLoader.AttachToolbar(31623)] = 91;
			rootMessage[ComponentLoader.AttachToolbar(31642)] = 92;
			rootMessage[ComponentLoader.AttachToolbar(31649)] = 93;
			rootMessage[ComponentLoader.AttachToolbar(31670)] = 94;
			// The 32041 argument first appears here with index 95. It is assigned again at indices
			// 97, 109, 111, 112, 117 and 125.
			rootMessage[ComponentLoader.AttachToolbar(32041)] = 95;
			rootMessage[ComponentLoader.AttachToolbar(38015)] = 96;
			// The second assignment for 32041 overwrites the 95 just stored, so a lookup right
			// after this line would yield 97, not 95.
			rootMessage[ComponentLoader.AttachToolbar(32041)] = 97;
			rootMessage[ComponentLoader.AttachToolbar(32054)] = 98;
			rootMessage[ComponentLoader.AttachToolbar(31762)] = 99;
			rootMessage[ComponentLoader.AttachToolbar(32083)] = 100;
			rootMessage[ComponentLoader.AttachToolbar(32164)] = 101;
			rootMessage[ComponentLoader.AttachToolbar(31961)] = 102;
			rootMessage[ComponentLoader.AttachToolbar(31974)] = 103;
			rootMessage[ComponentLoader.AttachToolbar(32251)] = 104;
			rootMessage[ComponentLoader.AttachToolbar(32181)] = 105;
			rootMessage[ComponentLoader.AttachToolbar(33275)] = 106;
			rootMessage[ComponentLoader.AttachToolbar(31882)] = 107;
			rootMessage[ComponentLoader.AttachToolbar(32483)] = 108;
			// The third write for 32041 replaces 97 with 109. Between these writes the other keys
			// keep their own indices, so only this one entry keeps changing.
			rootMessage[ComponentLoader.AttachToolbar(32041)] = 109;
			rootMessage[ComponentLoader.AttachToolbar(33388)] = 110;
			rootMessage[ComponentLoader.AttachToolbar(32041)] = 111;
			rootMessage[ComponentLoader.AttachToolbar(32041)] = 112;
			rootMessage[ComponentLoader.AttachToolbar(31526)] = 113;
			rootMessage[ComponentLoader.AttachToolbar(31031)] = 114;
			rootMessage[ComponentLoader.AttachToolbar(31830)] = 115;
			rootMessage[ComponentLoader.AttachToolbar(32108)] = 116;
			rootMessage[ComponentLoader.AttachToolbar(32041)] = 117;
			rootMessage[ComponentLoader.AttachToolbar(31948)] = 118;
			rootMessage[ComponentLoader.AttachToolbar(32416)] = 119;
			rootMessage[ComponentLoader.AttachToolbar(32272)] = 120;
			rootMessage[ComponentLoader.AttachToolbar(32636)] = 121;
			rootMessage[ComponentLoader.AttachToolbar(33740)] = 122;
			rootMessage[ComponentLoader.AttachToolbar(31909)] = 123;
			rootMessage[ComponentLoader.AttachToolbar(32561)] = 124;
			// This is the last assignment with argument 32041, so after ViewAssistant finishes, a
			// lookup on that key yields 125. No key is left mapped to 95, 97, 109, 111, 112 or
			// 117. Any other pair of arguments that returned equal strings would resolve the same
			// way, keeping only the later index.
			rootMessage[ComponentLoader.AttachToolbar(32041)] = 125;
			rootMessage[ComponentLoader.AttachToolbar(33853)] = 126;
			rootMessage[ComponentLoader.AttachToolbar(33369)] = 127;
			rootMessage[ComponentLoader.AttachToolbar(31691)] = 128;
			rootMessage[ComponentLoader.AttachToolbar(31712)] = 129;
			rootMessage[ComponentLoader.AttachToolbar(31721)] = 130;
			rootMessage[ComponentLoader.AttachToolbar(31790)] = 131;
			rootMessage[ComponentLoader.AttachToolbar(31755)] = 132;
			rootMessage[ComponentLoader.AttachToolbar(32741)] = 133;
			rootMessage[ComponentLoader.AttachToolbar(31775)] = 134;
			rootMessage[ComponentLoader.AttachToolbar(32326)] = 135;
			rootMessage[ComponentLoader.AttachToolbar(32917)] = 136;
			rootMessage[ComponentLoader.AttachToolbar(32434)] = 137;
			rootMessage[ComponentLoader.AttachToolbar(31855)] = 138;
			rootMessage[ComponentLoader.AttachToolbar(32610)] = 139;
			rootMessage[ComponentLoader.AttachToolbar(32855)] = 140;
			rootMessage[ComponentLoader.AttachToolbar(32834)] = 141;
			rootMessage[ComponentLoader.AttachToolbar(32283)] = 142;
			rootMessage[ComponentLoader.AttachToolbar(32760)] = 143;
			rootMessage[ComponentLoader.AttachToolbar(32677)] = 144;
			rootMessage[ComponentLoader.AttachToolbar(32811)] = 145;
			rootMessage[ComponentLoader.AttachToolbar(32890)] = 146;
			rootMessage[ComponentLoader.AttachToolbar(32240)] = 147;
			rootMessage[ComponentLoader.AttachToolbar(32631)] = 148;
			rootMessage[ComponentLoader.AttachToolbar(32022)] = 149;
			rootMessage[ComponentLoader.AttachToolbar(31993)] = 150;
			rootMessage[ComponentLoader.AttachToolbar(32352)] = 151;
			rootMessage[ComponentLoader.AttachToolbar(32587)] = 152;
			rootMessage[ComponentLoader.AttachToolbar(32488)] = 153;
			rootMessage[ComponentLoader.AttachToolbar(32135)] = 154;
			rootMessage[ComponentLoader.AttachToolbar(32707)] = 155;
			rootMessage[ComponentLoader.AttachToolbar(32662)] = 156;
			rootMessage[ComponentLoader.AttachToolbar(32784)] = 157;
			rootMessage[ComponentLoader.AttachToolbar(32204)] = 158;
			rootMessage[ComponentLoader.AttachToolbar(32991)] = 159;
			rootMessage[ComponentLoader.AttachToolbar(32936)] = 160;
			rootMessage[ComponentLoader.AttachToolbar(32949)] = 161;
			rootMessage[ComponentLoader.AttachToolbar(33015)] = 162;
			rootMessage[ComponentLoader.AttachToolbar(32972)] = 163;
			rootMessage[ComponentLoader.AttachToolbar(33004)] = 164;
			rootMessage[ComponentLoader.AttachToolbar(32429)] = 165;
			rootMessage[ComponentLoader.AttachToolbar(33028)] = 166;
			rootMessage[ComponentLoader.AttachToolbar(33100)] = 167;
			rootMessage[ComponentLoader.AttachToolbar(33045)] = 168;
			rootMessage[ComponentLoader.AttachToolbar(33058)] = 169;
			rootMessage[ComponentLoader.AttachToolbar(33081)] = 170;
			rootMessage[ComponentLoader.AttachToolbar(33168)] = 171;
			rootMessage[ComponentLoader.AttachToolbar(33113)] = 172;
			rootMessage[ComponentLoader.AttachToolbar(33126)] = 173;
			rootMessage[ComponentLoader.AttachToolbar(33149)] = 174;
			rootMessage[ComponentLoader.AttachToolbar(32655)] = 175;
			rootMessage[ComponentLoader.AttachToolbar(33181)] = 176;
			rootMessage[ComponentLoader.AttachToolbar(33249)] = 177;
			rootMessage[ComponentLoader.AttachToolbar(33194)] = 178;
			rootMessage[ComponentLoader.AttachToolbar(33207)] = 179;
			rootMessage[ComponentLoader.AttachToolbar(33262)] = 180;
			rootMessage[ComponentLoader.AttachToolbar(33230)] = 181;
			rootMessage[ComponentLoader.AttachToolbar(32873)] = 182;
			rootMessage[ComponentLoader.AttachToolbar(32470)] = 183;
			rootMessage[ComponentLoader.AttachToolbar(33343)] = 184;
			rootMessage[ComponentLoader.AttachToolbar(33288)] = 185;
			rootMessage[ComponentLoader.AttachToolbar(33301)] = 186;
			rootMessage[ComponentLoader.AttachToolbar(33324)] = 187;
			rootMessage[ComponentLoader.AttachToolbar(33356)] = 188;
			rootMessage[ComponentLoader.AttachToolbar(32696)] = 189;
			rootMessage[ComponentLoader.AttachToolbar(32566)] = 190;
			rootMessage[ComponentLoader.AttachToolbar(33456)] = 191;
			rootMessage[ComponentLoader.AttachToolbar(33401)] = 192;
			rootMessage[ComponentLoader.AttachToolbar(33414)] = 193;
			rootMessage[ComponentLoader.AttachToolbar(33480)] = 194;
			rootMessage[ComponentLoader.AttachToolbar(33437)] = 195;
			rootMessage[ComponentLoader.AttachToolbar(33469)] = 196;
			rootMessage[ComponentLoader.AttachToolbar(32513)] = 197;
			rootMessage[ComponentLoader.AttachToolbar(33493)] = 198;
			rootMessage[ComponentLoader.AttachToolbar(33565)] = 199;
			rootMessage[ComponentLoader.AttachToolbar(33510)] = 200;
			rootMessage[ComponentLoader.AttachToolbar(33523)] = 201;
			rootMessage[ComponentLoader.AttachToolbar(33546)] = 202;
			rootMessage[ComponentLoader.AttachToolbar(33633)] = 203;
			rootMessage[ComponentLoader.AttachToolbar(33578)] = 204;
			rootMessage[ComponentLoader.AttachToolbar(33591)] = 205;
			rootMessage[ComponentLoader.AttachToolbar(33614)] = 206;
			rootMessage[ComponentLoader.AttachToolbar(32866)] = 207;
			rootMessage[ComponentLoader.AttachToolbar(33646)] = 208;
			rootMessage[ComponentLoader.AttachToolbar(33714)] = 209;
			rootMessage[ComponentLoader.AttachToolbar(33659)] = 210;
			rootMessage[ComponentLoader.AttachToolbar(33672)] = 211;
			rootMessage[ComponentLoader.AttachToolbar(33727)] = 212;
			rootMessage[ComponentLoader.AttachToolbar(33695)] = 213;
			rootMessage[ComponentLoader.AttachToolbar(32728)] = 214;
			rootMessage[ComponentLoader.AttachToolbar(32548)] = 215;
			rootMessage[ComponentLoader.AttachToolbar(33808)] = 216;
			rootMessage[ComponentLoader.AttachToolbar(33753)] = 217;
			rootMessage[ComponentLoader.AttachToolbar(33766)] = 218;
			rootMessage[ComponentLoader.AttachToolbar(33789)] = 219;
			rootMessage[ComponentLoader.AttachToolbar(33821)] = 220;
			rootMessage[ComponentLoader.AttachToolbar(32773)] = 221;
			// The final entry sets the highest index, 222, so every value in the finished table
			// lies between 0 and 222 inclusive. Adding an entry after this line with 223 keeps the
			// sequence contiguous without shifting existing indices.
			rootMessage[ComponentLoader.AttachToolbar(33834)] = 222;
		}
	}
}
