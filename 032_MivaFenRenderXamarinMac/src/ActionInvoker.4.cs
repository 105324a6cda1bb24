/*
 * Builds a shared lookup from strings to small integers, where each string comes from passing an
 * integer literal to MethodInvoker.ExtractTreeNode and each integer is the line's position in this
 * list, counted from 0 to 222 in source order. SaveWindow is the only code here and it only
 * writes: it swaps a fresh Dictionary<string, int> into the static timerDisposed field and then
 * fills it one assignment at a time. The text of every key is decided entirely by ExtractTreeNode;
 * this code only fixes which string is paired with which index and in what order later pairs
 * override earlier ones.
 */
using ObjCRuntime;
using MivaFen.Render.Xamarin.Mac;
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ActionInvoker: ReferenceHelper
	{
		/// <summary>
		/// Takes no input and returns nothing, so its whole effect is the new contents of
		/// timerDisposed. timerDisposed is assigned inside a static method without qualification,
		/// so it is static state shared by the type rather than per instance. Calling SaveWindow
		/// again discards the previous map and builds another from scratch instead of merging into
		/// it.
		/// </summary>
		private static void SaveWindow ()
		{
			// The field is replaced before any entry is added, so until the last line below runs,
			// timerDisposed holds a dictionary with only some of its pairs. The default comparer
			// for string keys is ordinal and case-sensitive, so a later lookup matches only when
			// its text is identical, character for character, to what ExtractTreeNode returned
			// here.
			timerDisposed = new Dictionary<string, int> ();
			// The indexer setter is used rather than Add, so a key that is already present has its
			// value replaced and no ArgumentException is thrown. A null key would make the setter
			// throw ArgumentNullException, stopping the method with the map only partly filled.
			timerDisposed[MethodInvoker.ExtractTreeNode (30922)] = 0;
			timerDisposed[MethodInvoker.ExtractTreeNode (30933)] = 1;
			timerDisposed[MethodInvoker.ExtractTreeNode (30946)] = 2;
			timerDisposed[MethodInvoker.ExtractTreeNode (30963)] = 3;
			timerDisposed[MethodInvoker.ExtractTreeNode (30984)] = 4;
			timerDisposed[MethodInvoker.ExtractTreeNode (30997)] = 5;
			timerDisposed[MethodInvoker.ExtractTreeNode (31012)] = 6;
			timerDisposed[MethodInvoker.ExtractTreeNode (31807)] = 7;
			timerDisposed[MethodInvoker.ExtractTreeNode (31052)] = 8;
			timerDisposed[MethodInvoker.ExtractTreeNode (31071)] = 9;
			timerDisposed[MethodInvoker.ExtractTreeNode (31092)] = 10;
			timerDisposed[MethodInvoker.ExtractTreeNode (31109)] = 11;
			timerDisposed[MethodInvoker.ExtractTreeNode (31118)] = 12;
			timerDisposed[MethodInvoker.ExtractTreeNode (31129)] = 13;
			timerDisposed[MethodInvoker.ExtractTreeNode (31142)] = 14;
			timerDisposed[MethodInvoker.ExtractTreeNode (31155)] = 15;
			timerDisposed[MethodInvoker.ExtractTreeNode (31166)] = 16;
			timerDisposed[MethodInvoker.ExtractTreeNode (31175)] = 17;
			timerDisposed[MethodInvoker.ExtractTreeNode (31182)] = 18;
			timerDisposed[MethodInvoker.ExtractTreeNode (31189)] = 19;
			timerDisposed[MethodInvoker.ExtractTreeNode (31200)] = 20;
			timerDisposed[MethodInvoker.ExtractTreeNode (31209)] = 21;
			timerDisposed[MethodInvoker.ExtractTreeNode (31218)] = 22;
			timerDisposed[MethodInvoker.ExtractTreeNode (31225)] = 23;
			timerDisposed[MethodInvoker.ExtractTreeNode (31236)] = 24;
			timerDisposed[MethodInvoker.ExtractTreeNode (31247)] = 25;
			timerDisposed[MethodInvoker.ExtractTreeNode (31256)] = 26;
			timerDisposed[MethodInvoker.ExtractTreeNode (31267)] = 27;
			timerDisposed[MethodInvoker.ExtractTreeNode (31286)] = 28;
			timerDisposed[MethodInvoker.ExtractTreeNode (31295)] = 29;
			timerDisposed[MethodInvoker.ExtractTreeNode (31306)] = 30;
			timerDisposed[MethodInvoker.ExtractTreeNode (31321)] = 31;
			timerDisposed[MethodInvoker.ExtractTreeNode (31338)] = 32;
			timerDisposed[MethodInvoker.ExtractTreeNode (31343)] = 33;
			timerDisposed[MethodInvoker.ExtractTreeNode (31346)] = 34;
			timerDisposed[MethodInvoker.ExtractTreeNode (31349)] = 35;
			timerDisposed[MethodInvoker.ExtractTreeNode (31352)] = 36;
			timerDisposed[MethodInvoker.ExtractTreeNode (31355)] = 37;
			timerDisposed[MethodInvoker.ExtractTreeNode (31358)] = 38;
			timerDisposed[MethodInvoker.ExtractTreeNode (31361)] = 39;
			// Source order matters only where two lines produce the same key, because then the
			// later line decides the stored value. Elsewhere, moving a line changes only which
			// index it receives, and that shifts the indices of every line that follows it.
			timerDisposed[MethodInvoker.ExtractTreeNode (166)] = 40;
			timerDisposed[MethodInvoker.ExtractTreeNode (31364)] = 41;
			timerDisposed[MethodInvoker.ExtractTreeNode (31367)] = 42;
			timerDisposed[MethodInvoker.ExtractTreeNode (31370)] = 43;
			timerDisposed[MethodInvoker.ExtractTreeNode (31373)] = 44;
			timerDisposed[MethodInvoker.ExtractTreeNode (31376)] = 45;
			timerDisposed[MethodInvoker.ExtractTreeNode (31379)] = 46;
			timerDisposed[MethodInvoker.ExtractTreeNode (31382)] = 47;
			timerDisposed[MethodInvoker.ExtractTreeNode (31385)] = 48;
			timerDisposed[MethodInvoker.ExtractTreeNode (31388)] = 49;
			timerDisposed[MethodInvoker.ExtractTreeNode (31391)] = 50;
			timerDisposed[MethodInvoker.ExtractTreeNode (31394)] = 51;
			timerDisposed[MethodInvoker.ExtractTreeNode (31397)] = 52;
			timerDisposed[MethodInvoker.ExtractTreeNode (31400)] = 53;
			timerDisposed[MethodInvoker.ExtractTreeNode (163)] = 54;
			timerDisposed[MethodInvoker.ExtractTreeNode (31403)] = 55;
			timerDisposed[MethodInvoker.ExtractTreeNode (31406)] = 56;
			timerDisposed[MethodInvoker.ExtractTreeNode (31409)] = 57;
			timerDisposed[MethodInvoker.ExtractTreeNode (31412)] = 58;
			timerDisposed[MethodInvoker.ExtractTreeNode (31415)] = 59;
			timerDisposed[MethodInvoker.ExtractTreeNode (31438)] = 60;
			timerDisposed[MethodInvoker.ExtractTreeNode (31457)] = 61;
			timerDisposed[MethodInvoker.ExtractTreeNode (31482)] = 62;
			timerDisposed[MethodInvoker.ExtractTreeNode (31505)] = 63;
			timerDisposed[MethodInvoker.ExtractTreeNode (32229)] = 64;
			timerDisposed[MethodInvoker.ExtractTreeNode (31545)] = 65;
			timerDisposed[MethodInvoker.ExtractTreeNode (31548)] = 66;
			timerDisposed[MethodInvoker.ExtractTreeNode (31551)] = 67;
			timerDisposed[MethodInvoker.ExtractTreeNode (31554)] = 68;
			timerDisposed[MethodInvoker.ExtractTreeNode (31557)] = 69;
			timerDisposed[MethodInvoker.ExtractTreeNode (31560)] = 70;
			timerDisposed[MethodInvoker.ExtractTreeNode (31563)] = 71;
			timerDisposed[MethodInvoker.ExtractTreeNode (31566)] = 72;
			timerDisposed[MethodInvoker.ExtractTreeNode (31569)] = 73;
			timerDisposed[MethodInvoker.ExtractTreeNode (31572)] = 74;
			timerDisposed[MethodInvoker.ExtractTreeNode (31575)] = 75;
			timerDisposed[MethodInvoker.ExtractTreeNode (31578)] = 76;
			timerDisposed[MethodInvoker.ExtractTreeNode (31581)] = 77;
			timerDisposed[MethodInvoker.ExtractTreeNode (31584)] = 78;
			timerDisposed[MethodInvoker.ExtractTreeNode (31587)] = 79;
			timerDisposed[MethodInvoker.ExtractTreeNode (31590)] = 80;
			timerDisposed[MethodInvoker.ExtractTreeNode (31593)] = 81;
			timerDisposed[MethodInvoker.ExtractTreeNode (31596)] = 82;
			timerDisposed[MethodInvoker.ExtractTreeNode (31599)] = 83;
			timerDisposed[MethodInvoker.ExtractTreeNode (31602)] = 84;
			timerDisposed[MethodInvoker.ExtractTreeNode (31605)] = 85;
			timerDisposed[MethodInvoker.ExtractTreeNode (31608)] = 86;
			timerDisposed[MethodInvoker.ExtractTreeNode (31611)] = 87;
			timerDisposed[MethodInvoker.ExtractTreeNode (31614)] = 88;
			timerDisposed[MethodInvoker.ExtractTreeNode (31617)] = 89;
			timerDisposed[MethodInvoker.ExtractTreeNode (31620)] = 90;
			timerDisposed[MethodInvoker.ExtractTreeNode (31623)] = 91;
			timerDisposed[MethodInvoker.ExtractTreeNode (31642)] = 92;
			timerDisposed[MethodInvoker.ExtractTreeNode (31649)] = 93;
			timerDisposed[MethodInvoker.ExtractTreeNode (31670)] = 94;
			// The argument 32041 is passed here for index 95 and again for 97, 109, 111, 112, 117
			// and 125. If ExtractTreeNode returns the same string for the same argument, each
			// repeat overwrites the previous value, so that key ends up mapped to 125. Indices 95,
			// 97, 109, 111, 112 and 117 would then not be stored as values at all.
			timerDisposed[MethodInvoker.ExtractTreeNode (32041)] = 95;
			timerDisposed[MethodInvoker.ExtractTreeNode (38015)] = 96;
			// Second of the seven lines that pass 32041. Under the same condition as at index 95,
			// its value 97 survives only until the line for index 109 replaces it.
			timerDisposed[MethodInvoker.ExtractTreeNode (32041)] = 97;
			timerDisposed[MethodInvoker.ExtractTreeNode (32054)] = 98;
			timerDisposed[MethodInvoker.ExtractTreeNode (31762)] = 99;
			timerDisposed[MethodInvoker.ExtractTreeNode (32083)] = 100;
			timerDisposed[MethodInvoker.ExtractTreeNode (32164)] = 101;
			timerDisposed[MethodInvoker.ExtractTreeNode (31961)] = 102;
			timerDisposed[MethodInvoker.ExtractTreeNode (31974)] = 103;
			timerDisposed[MethodInvoker.ExtractTreeNode (32251)] = 104;
			timerDisposed[MethodInvoker.ExtractTreeNode (32181)] = 105;
			timerDisposed[MethodInvoker.ExtractTreeNode (33275)] = 106;
			timerDisposed[MethodInvoker.ExtractTreeNode (31882)] = 107;
			timerDisposed[MethodInvoker.ExtractTreeNode (32483)] = 108;
			// A further repeat of 32041, in this case for index 109. Inserting a new line anywhere
			// between here and index 125 renumbers the lines after it, and it also changes which
			// index this repeated key finally holds.
			timerDisposed[MethodInvoker.ExtractTreeNode (32041)] = 109;
			timerDisposed[MethodInvoker.ExtractTreeNode (33388)] = 110;
			timerDisposed[MethodInvoker.ExtractTreeNode (32041)] = 111;
			timerDisposed[MethodInvoker.ExtractTreeNode (32041)] = 112;
			timerDisposed[MethodInvoker.ExtractTreeNode (31526)] = 113;
			timerDisposed[MethodInvoker.ExtractTreeNode (31031)] = 114;
			timerDisposed[MethodInvoker.ExtractTreeNode (31830)] = 115;
			timerDisposed[MethodInvoker.ExtractTreeNode (32108)] = 116;
			timerDisposed[MethodInvoker.ExtractTreeNode (32041)] = 117;
			timerDisposed[MethodInvoker.ExtractTreeNode (31948)] = 118;
			timerDisposed[MethodInvoker.ExtractTreeNode (32416)] = 119;
			timerDisposed[MethodInvoker.ExtractTreeNode (32272)] = 120;
			timerDisposed[MethodInvoker.ExtractTreeNode (32636)] = 121;
			timerDisposed[MethodInvoker.ExtractTreeNode (33740)] = 122;
			timerDisposed[MethodInvoker.ExtractTreeNode (31909)] = 123;
			timerDisposed[MethodInvoker.ExtractTreeNode (32561)] = 124;
			// Last line that passes 32041, and no later line repeats it, so the value 125 written
			// here is the one that key keeps once the method finishes.
			timerDisposed[MethodInvoker.ExtractTreeNode (32041)] = 125;
			timerDisposed[MethodInvoker.ExtractTreeNode (33853)] = 126;
			timerDisposed[MethodInvoker.ExtractTreeNode (33369)] = 127;
			timerDisposed[MethodInvoker.ExtractTreeNode (31691)] = 128;
			timerDisposed[MethodInvoker.ExtractTreeNode (31712)] = 129;
			timerDisposed[MethodInvoker.ExtractTreeNode (31721)] = 130;
			timerDisposed[MethodInvoker.ExtractTreeNode (31790)] = 131;
			timerDisposed[MethodInvoker.ExtractTreeNode (31755)] = 132;
			timerDisposed[MethodInvoker.ExtractTreeNode (32741)] = 133;
			timerDisposed[MethodInvoker.ExtractTreeNode (31775)] = 134;
			timerDisposed[MethodInvoker.ExtractTreeNode (32326)] = 135;
			timerDisposed[MethodInvoker.ExtractTreeNode (32917)] = 136;
			timerDisposed[MethodInvoker.ExtractTreeNode (32434)] = 137;
			timerDisposed[MethodInvoker.ExtractTreeNode (31855)] = 138;
			timerDisposed[MethodInvoker.ExtractTreeNode (32610)] = 139;
			// The argument 31129 was first passed for index 13. If the call gives the same string
			// both times, this line moves that key from 13 to 140, leaving no entry whose value is
			// 13. Counting only the seven uses of 32041 and these two uses of 31129, at least
			// seven of the 223 lines reuse an earlier argument. On that same condition the
			// dictionary ends with fewer than 223 entries.
			timerDisposed[MethodInvoker.ExtractTreeNode (31129)] = 140;
			timerDisposed[MethodInvoker.ExtractTreeNode (32834)] = 141;
			timerDisposed[MethodInvoker.ExtractTreeNode (32283)] = 142;
			timerDisposed[MethodInvoker.ExtractTreeNode (32760)] = 143;
			timerDisposed[MethodInvoker.ExtractTreeNode (32677)] = 144;
			timerDisposed[MethodInvoker.ExtractTreeNode (32811)] = 145;
			timerDisposed[MethodInvoker.ExtractTreeNode (32890)] = 146;
			timerDisposed[MethodInvoker.ExtractTreeNode (32240)] = 147;
			timerDisposed[MethodInvoker.ExtractTreeNode (32631)] = 148;
			timerDisposed[MethodInvoker.ExtractTreeNode (32022)] = 149;
			timerDisposed[MethodInvoker.ExtractTreeNode (31993)] = 150;
			timerDisposed[MethodInvoker.ExtractTreeNode (32352)] = 151;
			timerDisposed[MethodInvoker.ExtractTreeNode (32587)] = 152;
			timerDisposed[MethodInvoker.ExtractTreeNode (32488)] = 153;
			timerDisposed[MethodInvoker.ExtractTreeNode (32135)] = 154;
			timerDisposed[MethodInvoker.ExtractTreeNode (32707)] = 155;
			timerDisposed[MethodInvoker.ExtractTreeNode (32662)] = 156;
			timerDisposed[MethodInvoker.ExtractTreeNode (32784)] = 157;
			timerDisposed[MethodInvoker.ExtractTreeNode (32204)] = 158;
			timerDisposed[MethodInvoker.ExtractTreeNode (32991)] = 159;
			timerDisposed[MethodInvoker.ExtractTreeNode (32936)] = 160;
			timerDisposed[MethodInvoker.ExtractTreeNode (32949)] = 161;
			timerDisposed[MethodInvoker.ExtractTreeNode (33015)] = 162;
			timerDisposed[MethodInvoker.ExtractTreeNode (32972)] = 163;
			// Values keep rising by one per line, whatever the arguments are. The integers stored
			// therefore follow line position only, not the size or order of the literals passed to
			// ExtractTreeNode.
			timerDisposed[MethodInvoker.ExtractTreeNode (33004)] = 164;
			timerDisposed[MethodInvoker.ExtractTreeNode (32429)] = 165;
			timerDisposed[MethodInvoker.ExtractTreeNode (33028)] = 166;
			timerDisposed[MethodInvoker.ExtractTreeNode (33100)] = 167;
			timerDisposed[MethodInvoker.ExtractTreeNode (33045)] = 168;
			timerDisposed[MethodInvoker.ExtractTreeNode (33058)] = 169;
			timerDisposed[MethodInvoker.ExtractTreeNode (33081)] = 170;
			timerDisposed[MethodInvoker.ExtractTreeNode (33168)] = 171;
			timerDisposed[MethodInvoker.ExtractTreeNode (33113)] = 172;
			timerDisposed[MethodInvoker.ExtractTreeNode (33126)] = 173;
			timerDisposed[MethodInvoker.ExtractTreeNode (33149)] = 174;
			timerDisposed[MethodInvoker.ExtractTreeNode (32655)] = 175;
			timerDisposed[MethodInvoker.ExtractTreeNode (33181)] = 176;
			timerDisposed[MethodInvoker.ExtractTreeNode (33249)] = 177;
			timerDisposed[MethodInvoker.ExtractTreeNode (33194)] = 178;
			timerDisposed[MethodInvoker.ExtractTreeNode (33207)] = 179;
			timerDisposed[MethodInvoker.ExtractTreeNode (33262)] = 180;
			timerDisposed[MethodInvoker.ExtractTreeNode (33230)] = 181;
			timerDisposed[MethodInvoker.ExtractTreeNode (32873)] = 182;
			timerDisposed[MethodInvoker.ExtractTreeNode (32470)] = 183;
			timerDisposed[MethodInvoker.ExtractTreeNode (33343)] = 184;
			timerDisposed[MethodInvoker.ExtractTreeNode (33288)] = 185;
			timerDisposed[MethodInvoker.ExtractTreeNode (33301)] = 186;
			timerDisposed[MethodInvoker.ExtractTreeNode (33324)] = 187;
			timerDisposed[MethodInvoker.ExtractTreeNode (33356)] = 188;
			timerDisposed[MethodInvoker.ExtractTreeNode (32696)] = 189;
			timerDisposed[MethodInvoker.ExtractTreeNode (32566)] = 190;
			timerDisposed[MethodInvoker.ExtractTreeNode (33456)] = 191;
			timerDisposed[MethodInvoker.ExtractTreeNode (33401)] = 192;
			timerDisposed[MethodInvoker.ExtractTreeNode (33414)] = 193;
			timerDisposed[MethodInvoker.ExtractTreeNode (33480)] = 194;
			timerDisposed[MethodInvoker.ExtractTreeNode (33437)] = 195;
			timerDisposed[MethodInvoker.ExtractTreeNode (33469)] = 196;
			timerDisposed[MethodInvoker.ExtractTreeNode (32513)] = 197;
			timerDisposed[MethodInvoker.ExtractTreeNode (33493)] = 198;
			timerDisposed[MethodInvoker.ExtractTreeNode (33565)] = 199;
			timerDisposed[MethodInvoker.ExtractTreeNode (33510)] = 200;
			timerDisposed[MethodInvoker.ExtractTreeNode (33523)] = 201;
			timerDisposed[MethodInvoker.ExtractTreeNode (33546)] = 202;
			timerDisposed[MethodInvoker.ExtractTreeNode (33633)] = 203;
			timerDisposed[MethodInvoker.ExtractTreeNode (33578)] = 204;
			timerDisposed[MethodInvoker.ExtractTreeNode (33591)] = 205;
			timerDisposed[MethodInvoker.ExtractTreeNode (33614)] = 206;
			timerDisposed[MethodInvoker.ExtractTreeNode (32866)] = 207;
			timerDisposed[MethodInvoker.ExtractTreeNode (33646)] = 208;
			timerDisposed[MethodInvoker.ExtractTreeNode (33714)] = 209;
			timerDisposed[MethodInvoker.ExtractTreeNode (33659)] = 210;
			timerDisposed[MethodInvoker.ExtractTreeNode (33672)] = 211;
			timerDisposed[MethodInvoker.ExtractTreeNode (33727)] = 212;
			timerDisposed[MethodInvoker.ExtractTreeNode (33695)] = 213;
			timerDisposed[MethodInvoker.ExtractTreeNode (32728)] = 214;
			timerDisposed[MethodInvoker.ExtractTreeNode (32548)] = 215;
			timerDisposed[MethodInvoker.ExtractTreeNode (33808)] = 216;
			timerDisposed[MethodInvoker.ExtractTreeNode (33753)] = 217;
			timerDisposed[MethodInvoker.ExtractTreeNode (33766)] = 218;
			timerDisposed[MethodInvoker.ExtractTreeNode (33789)] = 219;
			timerDisposed[MethodInvoker.ExtractTreeNode (33821)] = 220;
			timerDisposed[MethodInvoker.ExtractTreeNode (32773)] = 221;
			// Final pair, index 222. Once it is written the map is complete, and 222 is the
			// largest value it can hold. A reader that treats the values as positions should
			// expect the range 0 to 222, with no value for any index whose key a later line
			// overwrote.
			timerDisposed[MethodInvoker.ExtractTreeNode (33834)] = 222;
		}
	}
}
