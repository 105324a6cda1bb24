/*
 * Fills the static activeVariable table with a fixed mapping from strings to consecutive integer
 * indices from 0 through 222. Each string comes from PageSerializer.UpdateCommand called with an
 * integer argument. The method replaces the whole table each time it runs, so it has to run before
 * any code that reads activeVariable expects entries. Keys are written through the indexer in a
 * fixed order, so when two calls yield the same string, the later index is the one kept.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class BookmarkToken : PluginInvoker
	{
		/// <summary>
		/// OrderActivator takes no input and returns nothing; its only effect is the new contents
		/// of activeVariable. It performs 223 indexer assignments in a fixed sequence, with values
		/// rising by one from 0. Each value is therefore set by the line's position in the body,
		/// not by the size of the argument passed to UpdateCommand. A second call builds a fresh
		/// dictionary from the same assignments rather than adding to the old one.
		/// </summary>
		static void OrderActivator()
		{
			// A new Dictionary replaces the field instead of clearing it, so entries stored
			// earlier are dropped, while code still holding the previous dictionary object keeps
			// seeing its old contents. The parameterless constructor uses the default string
			// comparer, which is ordinal and case-sensitive, so a lookup must use exactly the
			// string UpdateCommand produced.
			activeVariable = new Dictionary<string, int>();
			// Each line stores through the indexer rather than Add, so a key that is already
			// present is overwritten instead of throwing. A null string from UpdateCommand would
			// make the indexer throw ArgumentNullException and stop the method partway, leaving
			// activeVariable holding only the entries written before that point.
			activeVariable[PageSerializer.UpdateCommand(30922)] = 0;
			activeVariable[PageSerializer.UpdateCommand(30933)] = 1;
			activeVariable[PageSerializer.UpdateCommand(30946)] = 2;
			activeVariable[PageSerializer.UpdateCommand(30963)] = 3;
			activeVariable[PageSerializer.UpdateCommand(30984)] = 4;
			activeVariable[PageSerializer.UpdateCommand(30997)] = 5;
			activeVariable[PageSerializer.UpdateCommand(31012)] = 6;
			activeVariable[PageSerializer.UpdateCommand(31807)] = 7;
			activeVariable[PageSerializer.UpdateCommand(31052)] = 8;
			activeVariable[PageSerializer.UpdateCommand(31071)] = 9;
			activeVariable[PageSerializer.UpdateCommand(31092)] = 10;
			activeVariable[PageSerializer.UpdateCommand(31109)] = 11;
			activeVariable[PageSerializer.UpdateCommand(31118)] = 12;
			// The argument 31129 passed here is passed again for index 140. If UpdateCommand
			// returns the same string both times, this entry ends up holding 140, and no key maps
			// to 13 once the method finishes.
			activeVariable[PageSerializer.UpdateCommand(31129)] = 13;
			activeVariable[PageSerializer.UpdateCommand(31142)] = 14;
			activeVariable[PageSerializer.UpdateCommand(31155)] = 15;
			activeVariable[PageSerializer.UpdateCommand(31166)] = 16;
			activeVariable[PageSerializer.UpdateCommand(31175)] = 17;
			activeVariable[PageSerializer.UpdateCommand(31182)] = 18;
			activeVariable[PageSerializer.UpdateCommand(31189)] = 19;
			activeVariable[PageSerializer.UpdateCommand(31200)] = 20;
			activeVariable[PageSerializer.UpdateCommand(31209)] = 21;
			activeVariable[PageSerializer.UpdateCommand(31218)] = 22;
			activeVariable[PageSerializer.UpdateCommand(31225)] = 23;
			activeVariable[PageSerializer.UpdateCommand(31236)] = 24;
			activeVariable[PageSerializer.UpdateCommand(31247)] = 25;
			activeVariable[PageSerializer.UpdateCommand(31256)] = 26;
			activeVariable[PageSerializer.UpdateCommand(31267)] = 27;
			activeVariable[PageSerializer.UpdateCommand(31286)] = 28;
			activeVariable[PageSerializer.UpdateCommand(31295)] = 29;
			activeVariable[PageSerializer.UpdateCommand(31306)] = 30;
			activeVariable[PageSerializer.UpdateCommand(31321)] = 31;
			activeVariable[PageSerializer.UpdateCommand(31338)] = 32;
			// From here to index 39 the arguments climb by three (31343, 31346, … 31361) while the
			// indices climb by one. This run is a short example of the pattern that repeats in a
			// longer block further down.
			activeVariable[PageSerializer.UpdateCommand(31343)] = 33;
			activeVariable[PageSerializer.UpdateCommand(31346)] = 34;
			activeVariable[PageSerializer.UpdateCommand(31349)] = 35;
			activeVariable[PageSerializer.UpdateCommand(31352)] = 36;
			activeVariable[PageSerializer.UpdateCommand(31355)] = 37;
			activeVariable[PageSerializer.UpdateCommand(31358)] = 38;
			activeVariable[PageSerializer.UpdateCommand(31361)] = 39;
			// Arguments need not lie near their neighbours. The 166 here, and the 163 at index 54,
			// sit far below the 30922 to 38015 range used on every other line, yet each still
			// takes the next index in sequence like any other line.
			activeVariable[PageSerializer.UpdateCommand(166)] = 40;
			activeVariable[PageSerializer.UpdateCommand(31364)] = 41;
			activeVariable[PageSerializer.UpdateCommand(31367)] = 42;
			activeVariable[PageSerializer.UpdateCommand(31370)] = 43;
			activeVariable[PageSerializer.UpdateCommand(31373)] = 44;
			activeVariable[PageSerializer.UpdateCommand(31376)] = 45;
			activeVariable[PageSerializer.UpdateCommand(31379)] = 46;
			activeVariable[PageSerializer.UpdateCommand(31382)] = 47;
			activeVariable[PageSerializer.UpdateCommand(31385)] = 48;
			activeVariable[PageSerializer.UpdateCommand(31388)] = 49;
			activeVariable[PageSerializer.UpdateCommand(31391)] = 50;
			activeVariable[PageSerializer.UpdateCommand(31394)] = 51;
			activeVariable[PageSerializer.UpdateCommand(31397)] = 52;
			activeVariable[PageSerializer.UpdateCommand(31400)] = 53;
			activeVariable[PageSerializer.UpdateCommand(163)] = 54;
			activeVariable[PageSerializer.UpdateCommand(31403)] = 55;
			activeVariable[PageSerializer.UpdateCommand(31406)] = 56;
			activeVariable[PageSerializer.UpdateCommand(31409)] = 57;
			activeVariable[PageSerializer.UpdateCommand(31412)] = 58;
			activeVariable[PageSerializer.UpdateCommand(31415)] = 59;
			activeVariable[PageSerializer.UpdateCommand(31438)] = 60;
			activeVariable[PageSerializer.UpdateCommand(31457)] = 61;
			activeVariable[PageSerializer.UpdateCommand(31482)] = 62;
			activeVariable[PageSerializer.UpdateCommand(31505)] = 63;
			activeVariable[PageSerializer.UpdateCommand(32229)] = 64;
			// From here through index 91 the arguments rise by three from 31545 to 31623, so
			// inside this run index = 65 + (argument − 31545) / 3. For example, 31590 gives 65 +
			// 45 / 3 = 80, matching the line that stores 80. The formula holds only within this
			// block.
			activeVariable[PageSerializer.UpdateCommand(31545)] = 65;
			activeVariable[PageSerializer.UpdateCommand(31548)] = 66;
			activeVariable[PageSerializer.UpdateCommand(31551)] = 67;
			activeVariable[PageSerializer.UpdateCommand(31554)] = 68;
			activeVariable[PageSerializer.UpdateCommand(31557)] = 69;
			activeVariable[PageSerializer.UpdateCommand(31560)] = 70;
			activeVariable[PageSerializer.UpdateCommand(31563)] = 71;
			activeVariable[PageSerializer.UpdateCommand(31566)] = 72;
			activeVariable[PageSerializer.UpdateCommand(31569)] = 73;
			activeVariable[PageSerializer.UpdateCommand(31572)] = 74;
			activeVariable[PageSerializer.UpdateCommand(31575)] = 75;
			activeVariable[PageSerializer.UpdateCommand(31578)] = 76;
			activeVariable[PageSerializer.UpdateCommand(31581)] = 77;
			activeVariable[PageSerializer.UpdateCommand(31584)] = 78;
			activeVariable[PageSerializer.UpdateCommand(31587)] = 79;
			activeVariable[PageSerializer.UpdateCommand(31590)] = 80;
			activeVariable[PageSerializer.UpdateCommand(31593)] = 81;
			activeVariable[PageSerializer.UpdateCommand(31596)] = 82;
			activeVariable[PageSerializer.UpdateCommand(31599)] = 83;
			activeVariable[PageSerializer.UpdateCommand(31602)] = 84;
			activeVariable[PageSerializer.UpdateCommand(31605)] = 85;
			activeVariable[PageSerializer.UpdateCommand(31608)] = 86;
			activeVariable[PageSerializer.UpdateCommand(31611)] = 87;
			activeVariable[PageSerializer.UpdateCommand(31614)] = 88;
			activeVariable[PageSerializer.UpdateCommand(31617)] = 89;
			activeVariable[PageSerializer.UpdateCommand(31620)] = 90;
			activeVariable[PageSerializer.UpdateCommand(31623)] = 91;
			activeVariable[PageSerializer.UpdateCommand(31642)] = 92;
			activeVariable[PageSerializer.UpdateCommand(31649)] = 93;
			activeVariable[PageSerializer.UpdateCommand(31670)] = 94;
			// The argument 32041 first appears here for index 95 and is passed again for 97, 109,
			// 111, 112, 117 and 125. If UpdateCommand gives the same string for the same argument,
			// each later line overwrites this value, and a lookup by that key returns 125.
			activeVariable[PageSerializer.UpdateCommand(32041)] = 95;
			activeVariable[PageSerializer.UpdateCommand(38015)] = 96;
			activeVariable[PageSerializer.UpdateCommand(32041)] = 97;
			activeVariable[PageSerializer.UpdateCommand(32054)] = 98;
			activeVariable[PageSerializer.UpdateCommand(31762)] = 99;
			activeVariable[PageSerializer.UpdateCommand(32083)] = 100;
			activeVariable[PageSerializer.UpdateCommand(32164)] = 101;
			activeVariable[PageSerializer.UpdateCommand(31961)] = 102;
			activeVariable[PageSerializer.UpdateCommand(31974)] = 103;
			activeVariable[PageSerializer.UpdateCommand(32251)] = 104;
			activeVariable[PageSerializer.UpdateCommand(32181)] = 105;
			activeVariable[PageSerializer.UpdateCommand(33275)] = 106;
			activeVariable[PageSerializer.UpdateCommand(31882)] = 107;
			activeVariable[PageSerializer.UpdateCommand(32483)] = 108;
			activeVariable[PageSerializer.UpdateCommand(32041)] = 109;
			activeVariable[PageSerializer.UpdateCommand(33388)] = 110;
			activeVariable[PageSerializer.UpdateCommand(32041)] = 111;
			activeVariable[PageSerializer.UpdateCommand(32041)] = 112;
			activeVariable[PageSerializer.UpdateCommand(31526)] = 113;
			activeVariable[PageSerializer.UpdateCommand(31031)] = 114;
			activeVariable[PageSerializer.UpdateCommand(31830)] = 115;
			activeVariable[PageSerializer.UpdateCommand(32108)] = 116;
			activeVariable[PageSerializer.UpdateCommand(32041)] = 117;
			activeVariable[PageSerializer.UpdateCommand(31948)] = 118;
			activeVariable[PageSerializer.UpdateCommand(32416)] = 119;
			activeVariable[PageSerializer.UpdateCommand(32272)] = 120;
			activeVariable[PageSerializer.UpdateCommand(32636)] = 121;
			activeVariable[PageSerializer.UpdateCommand(33740)] = 122;
			activeVariable[PageSerializer.UpdateCommand(31909)] = 123;
			activeVariable[PageSerializer.UpdateCommand(32561)] = 124;
			// This is the last assignment that passes 32041. Under the same-string condition, it
			// fixes that key's final value at 125, replacing the earlier writes for 95, 97, 109,
			// 111, 112 and 117.
			activeVariable[PageSerializer.UpdateCommand(32041)] = 125;
			activeVariable[PageSerializer.UpdateCommand(33853)] = 126;
			activeVariable[PageSerializer.UpdateCommand(33369)] = 127;
			activeVariable[PageSerializer.UpdateCommand(31691)] = 128;
			activeVariable[PageSerializer.UpdateCommand(31712)] = 129;
			activeVariable[PageSerializer.UpdateCommand(31721)] = 130;
			activeVariable[PageSerializer.UpdateCommand(31790)] = 131;
			activeVariable[PageSerializer.UpdateCommand(31755)] = 132;
			activeVariable[PageSerializer.UpdateCommand(32741)] = 133;
			activeVariable[PageSerializer.UpdateCommand(31775)] = 134;
			activeVariable[PageSerializer.UpdateCommand(32326)] = 135;
			activeVariable[PageSerializer.UpdateCommand(32917)] = 136;
			activeVariable[PageSerializer.UpdateCommand(32434)] = 137;
			activeVariable[PageSerializer.UpdateCommand(31855)] = 138;
			activeVariable[PageSerializer.UpdateCommand(32610)] = 139;
			// Second use of argument 31129. Because the indexer overwrites, this 140 replaces the
			// 13 stored near the top whenever both calls return the same string.
			activeVariable[PageSerializer.UpdateCommand(31129)] = 140;
			activeVariable[PageSerializer.UpdateCommand(32834)] = 141;
			activeVariable[PageSerializer.UpdateCommand(32283)] = 142;
			activeVariable[PageSerializer.UpdateCommand(32760)] = 143;
			activeVariable[PageSerializer.UpdateCommand(32677)] = 144;
			activeVariable[PageSerializer.UpdateCommand(32811)] = 145;
			activeVariable[PageSerializer.UpdateCommand(32890)] = 146;
			activeVariable[PageSerializer.UpdateCommand(32240)] = 147;
			activeVariable[PageSerializer.UpdateCommand(32631)] = 148;
			activeVariable[PageSerializer.UpdateCommand(32022)] = 149;
			activeVariable[PageSerializer.UpdateCommand(31993)] = 150;
			activeVariable[PageSerializer.UpdateCommand(32352)] = 151;
			activeVariable[PageSerializer.UpdateCommand(32587)] = 152;
			activeVariable[PageSerializer.UpdateCommand(32488)] = 153;
			activeVariable[PageSerializer.UpdateCommand(32135)] = 154;
			activeVariable[PageSerializer.UpdateCommand(32707)] = 155;
			activeVariable[PageSerializer.UpdateCommand(32662)] = 156;
			activeVariable[PageSerializer.UpdateCommand(32784)] = 157;
			activeVariable[PageSerializer.UpdateCommand(32204)] = 158;
			// Arguments in this region, roughly 32900 to 33300, are interleaved out of numeric
			// order, and each value is just the running position. Moving, inserting or deleting
			// any line therefore shifts the value of every line after it. Sorting these lines by
			// argument would change most indices from that point on.
			activeVariable[PageSerializer.UpdateCommand(32991)] = 159;
			activeVariable[PageSerializer.UpdateCommand(32936)] = 160;
			activeVariable[PageSerializer.UpdateCommand(32949)] = 161;
			activeVariable[PageSerializer.UpdateCommand(33015)] = 162;
			activeVariable[PageSerializer.UpdateCommand(32972)] = 163;
			activeVariable[PageSerializer.UpdateCommand(33004)] = 164;
			activeVariable[PageSerializer.UpdateCommand(32429)] = 165;
			activeVariable[PageSerializer.UpdateCommand(33028)] = 166;
			activeVariable[PageSerializer.UpdateCommand(33100)] = 167;
			activeVariable[PageSerializer.UpdateCommand(33045)] = 168;
			activeVariable[PageSerializer.UpdateCommand(33058)] = 169;
			activeVariable[PageSerializer.UpdateCommand(33081)] = 170;
			activeVariable[PageSerializer.UpdateCommand(33168)] = 171;
			activeVariable[PageSerializer.UpdateCommand(33113)] = 172;
			activeVariable[PageSerializer.UpdateCommand(33126)] = 173;
			activeVariable[PageSerializer.UpdateCommand(33149)] = 174;
			activeVariable[PageSerializer.UpdateCommand(32655)] = 175;
			activeVariable[PageSerializer.UpdateCommand(33181)] = 176;
			activeVariable[PageSerializer.UpdateCommand(33249)] = 177;
			activeVariable[PageSerializer.UpdateCommand(33194)] = 178;
			activeVariable[PageSerializer.UpdateCommand(33207)] = 179;
			activeVariable[PageSerializer.UpdateCommand(33262)] = 180;
			activeVariable[PageSerializer.UpdateCommand(33230)] = 181;
			activeVariable[PageSerializer.UpdateCommand(32873)] = 182;
			activeVariable[PageSerializer.UpdateCommand(32470)] = 183;
			activeVariable[PageSerializer.UpdateCommand(33343)] = 184;
			activeVariable[PageSerializer.UpdateCommand(33288)] = 185;
			activeVariable[PageSerializer.UpdateCommand(33301)] = 186;
			activeVariable[PageSerializer.UpdateCommand(33324)] = 187;
			activeVariable[PageSerializer.UpdateCommand(33356)] = 188;
			// The same position rule applies here. The value stored is one more than the line
			// above, whatever argument is passed, so the value a key receives can only be read
			// from this sequence, not worked out from its argument.
			activeVariable[PageSerializer.UpdateCommand(32696)] = 189;
			activeVariable[PageSerializer.UpdateCommand(32566)] = 190;
			activeVariable[PageSerializer.UpdateCommand(33456)] = 191;
			activeVariable[PageSerializer.UpdateCommand(33401)] = 192;
			activeVariable[PageSerializer.UpdateCommand(33414)] = 193;
			activeVariable[PageSerializer.UpdateCommand(33480)] = 194;
			activeVariable[PageSerializer.UpdateCommand(33437)] = 195;
			activeVariable[PageSerializer.UpdateCommand(33469)] = 196;
			activeVariable[PageSerializer.UpdateCommand(32513)] = 197;
			activeVariable[PageSerializer.UpdateCommand(33493)] = 198;
			activeVariable[PageSerializer.UpdateCommand(33565)] = 199;
			activeVariable[PageSerializer.UpdateCommand(33510)] = 200;
			activeVariable[PageSerializer.UpdateCommand(33523)] = 201;
			activeVariable[PageSerializer.UpdateCommand(33546)] = 202;
			activeVariable[PageSerializer.UpdateCommand(33633)] = 203;
			activeVariable[PageSerializer.UpdateCommand(33578)] = 204;
			activeVariable[PageSerializer.UpdateCommand(33591)] = 205;
			activeVariable[PageSerializer.UpdateCommand(33614)] = 206;
			activeVariable[PageSerializer.UpdateCommand(32866)] = 207;
			activeVariable[PageSerializer.UpdateCommand(33646)] = 208;
			activeVariable[PageSerializer.UpdateCommand(33714)] = 209;
			activeVariable[PageSerializer.UpdateCommand(33659)] = 210;
			activeVariable[PageSerializer.UpdateCommand(33672)] = 211;
			activeVariable[PageSerializer.UpdateCommand(33727)] = 212;
			activeVariable[PageSerializer.UpdateCommand(33695)] = 213;
			activeVariable[PageSerializer.UpdateCommand(32728)] = 214;
			activeVariable[PageSerializer.UpdateCommand(32548)] = 215;
			activeVariable[PageSerializer.UpdateCommand(33808)] = 216;
			activeVariable[PageSerializer.UpdateCommand(33753)] = 217;
			activeVariable[PageSerializer.UpdateCommand(33766)] = 218;
			activeVariable[PageSerializer.UpdateCommand(33789)] = 219;
			activeVariable[PageSerializer.UpdateCommand(33821)] = 220;
			activeVariable[PageSerializer.UpdateCommand(32773)] = 221;
			// This last assignment stores 222, the highest value, so every value in the table lies
			// between 0 and 222. Indices whose key is overwritten later are never returned by a
			// lookup, for example 13 and 95 under the same-string condition.
			activeVariable[PageSerializer.UpdateCommand(33834)] = 222;
		}
	}
}
