/*
 * Builds a lookup table that maps strings, each produced by WindowQueue.ExitOptions from an
 * integer argument, to integer positions numbered 0 to 222 in the order the lines are written. The
 * one method replaces the shared currentWrapper field with a new dictionary and then fills it
 * through indexer assignments, so code reading currentWrapper sees this table only after the
 * method has run. A second call throws away whatever the field held before and rebuilds the same
 * contents. Because the indexer overwrites an existing key instead of throwing, an argument that
 * is written more than once keeps only the number from its last line. The numbers from its earlier
 * lines are then held by no key.
 */
using System.Collections.Generic;
using MivaFen;

using CoreGraphics;
using UIKit;
using Foundation;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class PageTree : AddinLoader
	{
		/// <summary>
		/// Fills currentWrapper from scratch. Each entry pairs the string from ExitOptions with a
		/// literal number, not with a running counter, so moving, adding or deleting a line never
		/// renumbers the other entries. Any new entry needs an explicit number chosen by hand.
		/// Since assignment uses the indexer, a key that is already present is replaced quietly.
		/// Adding a repeated argument gives no error at run time. It only moves that key to the
		/// later number.
		/// </summary>
		static void BatchBuildBuilder()
		{
			// A new instance is created rather than clearing the old one, so a reference to the
			// earlier dictionary held elsewhere keeps its old contents. Keys are compared with the
			// default string comparer, which is ordinal and case-sensitive. Looking up a string
			// that matches none of these keys makes TryGetValue return false and makes the indexer
			// throw KeyNotFoundException.
			currentWrapper = new Dictionary<string, int>();
			// The first assignment gets position 0. Each later line adds one, up to 222, so the
			// literal numbers double as a count of the lines written, but not of the distinct
			// keys.
			currentWrapper[WindowQueue.ExitOptions(30922)] = 0;
			currentWrapper[WindowQueue.ExitOptions(30933)] = 1;
			currentWrapper[WindowQueue.ExitOptions(30946)] = 2;
			currentWrapper[WindowQueue.ExitOptions(30963)] = 3;
			currentWrapper[WindowQueue.ExitOptions(30984)] = 4;
			currentWrapper[WindowQueue.ExitOptions(30997)] = 5;
			currentWrapper[WindowQueue.ExitOptions(31012)] = 6;
			currentWrapper[WindowQueue.ExitOptions(31807)] = 7;
			currentWrapper[WindowQueue.ExitOptions(31052)] = 8;
			currentWrapper[WindowQueue.ExitOptions(31071)] = 9;
			currentWrapper[WindowQueue.ExitOptions(31092)] = 10;
			currentWrapper[WindowQueue.ExitOptions(31109)] = 11;
			currentWrapper[WindowQueue.ExitOptions(31118)] = 12;
			// This argument is written again later with the number 140. That later assignment
			// replaces this one, so the key ends at 140 and no key keeps the number 13.
			currentWrapper[WindowQueue.ExitOptions(31129)] = 13;
			currentWrapper[WindowQueue.ExitOptions(31142)] = 14;
			currentWrapper[WindowQueue.ExitOptions(31155)] = 15;
			currentWrapper[WindowQueue.ExitOptions(31166)] = 16;
			currentWrapper[WindowQueue.ExitOptions(31175)] = 17;
			currentWrapper[WindowQueue.ExitOptions(31182)] = 18;
			currentWrapper[WindowQueue.ExitOptions(31189)] = 19;
			currentWrapper[WindowQueue.ExitOptions(31200)] = 20;
			currentWrapper[WindowQueue.ExitOptions(31209)] = 21;
			currentWrapper[WindowQueue.ExitOptions(31218)] = 22;
			currentWrapper[WindowQueue.ExitOptions(31225)] = 23;
			currentWrapper[WindowQueue.ExitOptions(31236)] = 24;
			currentWrapper[WindowQueue.ExitOptions(31247)] = 25;
			currentWrapper[WindowQueue.ExitOptions(31256)] = 26;
			currentWrapper[WindowQueue.ExitOptions(31267)] = 27;
			currentWrapper[WindowQueue.ExitOptions(31286)] = 28;
			currentWrapper[WindowQueue.ExitOptions(31295)] = 29;
			currentWrapper[WindowQueue.ExitOptions(31306)] = 30;
			currentWrapper[WindowQueue.ExitOptions(31321)] = 31;
			currentWrapper[WindowQueue.ExitOptions(31338)] = 32;
			currentWrapper[WindowQueue.ExitOptions(31343)] = 33;
			currentWrapper[WindowQueue.ExitOptions(31346)] = 34;
			currentWrapper[WindowQueue.ExitOptions(31349)] = 35;
			currentWrapper[WindowQueue.ExitOptions(31352)] = 36;
			currentWrapper[WindowQueue.ExitOptions(31355)] = 37;
			currentWrapper[WindowQueue.ExitOptions(31358)] = 38;
			currentWrapper[WindowQueue.ExitOptions(31361)] = 39;
			// The numbers follow line order, not the size of the ExitOptions argument. Here a much
			// smaller argument still takes the next position, 40, and the same holds for the
			// smaller argument that takes position 54.
			currentWrapper[WindowQueue.ExitOptions(166)] = 40;
			currentWrapper[WindowQueue.ExitOptions(31364)] = 41;
			currentWrapper[WindowQueue.ExitOptions(31367)] = 42;
			currentWrapper[WindowQueue.ExitOptions(31370)] = 43;
			currentWrapper[WindowQueue.ExitOptions(31373)] = 44;
			currentWrapper[WindowQueue.ExitOptions(31376)] = 45;
			currentWrapper[WindowQueue.ExitOptions(31379)] = 46;
			currentWrapper[WindowQueue.ExitOptions(31382)] = 47;
			currentWrapper[WindowQueue.ExitOptions(31385)] = 48;
			currentWrapper[WindowQueue.ExitOptions(31388)] = 49;
			currentWrapper[WindowQueue.ExitOptions(31391)] = 50;
			currentWrapper[WindowQueue.ExitOptions(31394)] = 51;
			currentWrapper[WindowQueue.ExitOptions(31397)] = 52;
			currentWrapper[WindowQueue.ExitOptions(31400)] = 53;
			currentWrapper[WindowQueue.ExitOptions(163)] = 54;
			currentWrapper[WindowQueue.ExitOptions(31403)] = 55;
			currentWrapper[WindowQueue.ExitOptions(31406)] = 56;
			currentWrapper[WindowQueue.ExitOptions(31409)] = 57;
			currentWrapper[WindowQueue.ExitOptions(31412)] = 58;
			currentWrapper[WindowQueue.ExitOptions(31415)] = 59;
			currentWrapper[WindowQueue.ExitOptions(31438)] = 60;
			currentWrapper[WindowQueue.ExitOptions(31457)] = 61;
			currentWrapper[WindowQueue.ExitOptions(31482)] = 62;
			currentWrapper[WindowQueue.ExitOptions(31505)] = 63;
			currentWrapper[WindowQueue.ExitOptions(32229)] = 64;
			currentWrapper[WindowQueue.ExitOptions(31545)] = 65;
			currentWrapper[WindowQueue.ExitOptions(31548)] = 66;
			currentWrapper[WindowQueue.ExitOptions(31551)] = 67;
			currentWrapper[WindowQueue.ExitOptions(31554)] = 68;
			currentWrapper[WindowQueue.ExitOptions(31557)] = 69;
			currentWrapper[WindowQueue.ExitOptions(31560)] = 70;
			currentWrapper[WindowQueue.ExitOptions(31563)] = 71;
			currentWrapper[WindowQueue.ExitOptions(31566)] = 72;
			currentWrapper[WindowQueue.ExitOptions(31569)] = 73;
			currentWrapper[WindowQueue.ExitOptions(31572)] = 74;
			currentWrapper[WindowQueue.ExitOptions(31575)] = 75;
			currentWrapper[WindowQueue.ExitOptions(31578)] = 76;
			currentWrapper[WindowQueue.ExitOptions(31581)] = 77;
			currentWrapper[WindowQueue.ExitOptions(31584)] = 78;
			currentWrapper[WindowQueue.ExitOptions(31587)] = 79;
			currentWrapper[WindowQueue.ExitOptions(31590)] = 80;
			currentWrapper[WindowQueue.ExitOptions(31593)] = 81;
			currentWrapper[WindowQueue.ExitOptions(31596)] = 82;
			currentWrapper[WindowQueue.ExitOptions(31599)] = 83;
			currentWrapper[WindowQueue.ExitOptions(31602)] = 84;
			currentWrapper[WindowQueue.ExitOptions(31605)] = 85;
			currentWrapper[WindowQueue.ExitOptions(31608)] = 86;
			currentWrapper[WindowQueue.ExitOptions(31611)] = 87;
			currentWrapper[WindowQueue.ExitOptions(31614)] = 88;
			currentWrapper[WindowQueue.ExitOptions(31617)] = 89;
			currentWrapper[WindowQueue.ExitOptions(31620)] = 90;
			currentWrapper[WindowQueue.ExitOptions(31623)] = 91;
			currentWrapper[WindowQueue.ExitOptions(31642)] = 92;
			currentWrapper[WindowQueue.ExitOptions(31649)] = 93;
			currentWrapper[WindowQueue.ExitOptions(31670)] = 94;
			// This argument appears seven times, with the numbers 95, 97, 109, 111, 112, 117 and
			// 125. Each indexer assignment overwrites the one before it, so the key's final value
			// is 125. The numbers 95, 97, 109, 111, 112 and 117 end up belonging to no key, and a
			// reader that expects every number from 0 to 222 to be present will not find them.
			currentWrapper[WindowQueue.ExitOptions(32041)] = 95;
			currentWrapper[WindowQueue.ExitOptions(38015)] = 96;
			// This is the second of the repeated assignments for the argument first used for 95.
			// It replaces 95 with 97, and that value is itself overwritten further down.
			currentWrapper[WindowQueue.ExitOptions(32041)] = 97;
			currentWrapper[WindowQueue.ExitOptions(32054)] = 98;
			currentWrapper[WindowQueue.ExitOptions(31762)] = 99;
			currentWrapper[WindowQueue.ExitOptions(32083)] = 100;
			currentWrapper[WindowQueue.ExitOptions(32164)] = 101;
			currentWrapper[WindowQueue.ExitOptions(31961)] = 102;
			currentWrapper[WindowQueue.ExitOptions(31974)] = 103;
			currentWrapper[WindowQueue.ExitOptions(32251)] = 104;
			currentWrapper[WindowQueue.ExitOptions(32181)] = 105;
			currentWrapper[WindowQueue.ExitOptions(33275)] = 106;
			currentWrapper[WindowQueue.ExitOptions(31882)] = 107;
			currentWrapper[WindowQueue.ExitOptions(32483)] = 108;
			currentWrapper[WindowQueue.ExitOptions(32041)] = 109;
			currentWrapper[WindowQueue.ExitOptions(33388)] = 110;
			currentWrapper[WindowQueue.ExitOptions(32041)] = 111;
			// Two repeats of the same argument sit on consecutive lines here. The first sets 111
			// and the second replaces it with 112 at once, so 111 is never visible once the method
			// returns.
			currentWrapper[WindowQueue.ExitOptions(32041)] = 112;
			currentWrapper[WindowQueue.ExitOptions(31526)] = 113;
			currentWrapper[WindowQueue.ExitOptions(31031)] = 114;
			currentWrapper[WindowQueue.ExitOptions(31830)] = 115;
			currentWrapper[WindowQueue.ExitOptions(32108)] = 116;
			currentWrapper[WindowQueue.ExitOptions(32041)] = 117;
			currentWrapper[WindowQueue.ExitOptions(31948)] = 118;
			currentWrapper[WindowQueue.ExitOptions(32416)] = 119;
			currentWrapper[WindowQueue.ExitOptions(32272)] = 120;
			currentWrapper[WindowQueue.ExitOptions(32636)] = 121;
			currentWrapper[WindowQueue.ExitOptions(33740)] = 122;
			currentWrapper[WindowQueue.ExitOptions(31909)] = 123;
			currentWrapper[WindowQueue.ExitOptions(32561)] = 124;
			// This is the last assignment for the argument repeated since position 95. From here
			// on that key keeps 125, because the remaining lines use other arguments.
			currentWrapper[WindowQueue.ExitOptions(32041)] = 125;
			currentWrapper[WindowQueue.ExitOptions(33853)] = 126;
			currentWrapper[WindowQueue.ExitOptions(33369)] = 127;
			currentWrapper[WindowQueue.ExitOptions(31691)] = 128;
			currentWrapper[WindowQueue.ExitOptions(31712)] = 129;
			currentWrapper[WindowQueue.ExitOptions(31721)] = 130;
			currentWrapper[WindowQueue.ExitOptions(31790)] = 131;
			currentWrapper[WindowQueue.ExitOptions(31755)] = 132;
			currentWrapper[WindowQueue.ExitOptions(32741)] = 133;
			currentWrapper[WindowQueue.ExitOptions(31775)] = 134;
			currentWrapper[WindowQueue.ExitOptions(32326)] = 135;
			currentWrapper[WindowQueue.ExitOptions(32917)] = 136;
			currentWrapper[WindowQueue.ExitOptions(32434)] = 137;
			currentWrapper[WindowQueue.ExitOptions(31855)] = 138;
			currentWrapper[WindowQueue.ExitOptions(32610)] = 139;
			// This argument repeats the one given position 13. The later value wins, so after the
			// method finishes the key maps to 140.
			currentWrapper[WindowQueue.ExitOptions(31129)] = 140;
			currentWrapper[WindowQueue.ExitOptions(32834)] = 141;
			currentWrapper[WindowQueue.ExitOptions(32283)] = 142;
			currentWrapper[WindowQueue.ExitOptions(32760)] = 143;
			currentWrapper[WindowQueue.ExitOptions(32677)] = 144;
			currentWrapper[WindowQueue.ExitOptions(32811)] = 145;
			currentWrapper[WindowQueue.ExitOptions(32890)] = 146;
			currentWrapper[WindowQueue.ExitOptions(32240)] = 147;
			currentWrapper[WindowQueue.ExitOptions(32631)] = 148;
			currentWrapper[WindowQueue.ExitOptions(32022)] = 149;
			currentWrapper[WindowQueue.ExitOptions(31993)] = 150;
			currentWrapper[WindowQueue.ExitOptions(32352)] = 151;
			currentWrapper[WindowQueue.ExitOptions(32587)] = 152;
			currentWrapper[WindowQueue.ExitOptions(32488)] = 153;
			currentWrapper[WindowQueue.ExitOptions(32135)] = 154;
			currentWrapper[WindowQueue.ExitOptions(32707)] = 155;
			currentWrapper[WindowQueue.ExitOptions(32662)] = 156;
			currentWrapper[WindowQueue.ExitOptions(32784)] = 157;
			currentWrapper[WindowQueue.ExitOptions(32204)] = 158;
			currentWrapper[WindowQueue.ExitOptions(32991)] = 159;
			currentWrapper[WindowQueue.ExitOptions(32936)] = 160;
			currentWrapper[WindowQueue.ExitOptions(32949)] = 161;
			currentWrapper[WindowQueue.ExitOptions(33015)] = 162;
			currentWrapper[WindowQueue.ExitOptions(32972)] = 163;
			currentWrapper[WindowQueue.ExitOptions(33004)] = 164;
			currentWrapper[WindowQueue.ExitOptions(32429)] = 165;
			currentWrapper[WindowQueue.ExitOptions(33028)] = 166;
			currentWrapper[WindowQueue.ExitOptions(33100)] = 167;
			currentWrapper[WindowQueue.ExitOptions(33045)] = 168;
			currentWrapper[WindowQueue.ExitOptions(33058)] = 169;
			currentWrapper[WindowQueue.ExitOptions(33081)] = 170;
			currentWrapper[WindowQueue.ExitOptions(33168)] = 171;
			currentWrapper[WindowQueue.ExitOptions(33113)] = 172;
			currentWrapper[WindowQueue.ExitOptions(33126)] = 173;
			currentWrapper[WindowQueue.ExitOptions(33149)] = 174;
			currentWrapper[WindowQueue.ExitOptions(32655)] = 175;
			currentWrapper[WindowQueue.ExitOptions(33181)] = 176;
			currentWrapper[WindowQueue.ExitOptions(33249)] = 177;
			currentWrapper[WindowQueue.ExitOptions(33194)] = 178;
			currentWrapper[WindowQueue.ExitOptions(33207)] = 179;
			currentWrapper[WindowQueue.ExitOptions(33262)] = 180;
			currentWrapper[WindowQueue.ExitOptions(33230)] = 181;
			currentWrapper[WindowQueue.ExitOptions(32873)] = 182;
			currentWrapper[WindowQueue.ExitOptions(32470)] = 183;
			currentWrapper[WindowQueue.ExitOptions(33343)] = 184;
			currentWrapper[WindowQueue.ExitOptions(33288)] = 185;
			currentWrapper[WindowQueue.ExitOptions(33301)] = 186;
			currentWrapper[WindowQueue.ExitOptions(33324)] = 187;
			currentWrapper[WindowQueue.ExitOptions(33356)] = 188;
			currentWrapper[WindowQueue.ExitOptions(32696)] = 189;
			currentWrapper[WindowQueue.ExitOptions(32566)] = 190;
			currentWrapper[WindowQueue.ExitOptions(33456)] = 191;
			currentWrapper[WindowQueue.ExitOptions(33401)] = 192;
			currentWrapper[WindowQueue.ExitOptions(33414)] = 193;
			currentWrapper[WindowQueue.ExitOptions(33480)] = 194;
			currentWrapper[WindowQueue.ExitOptions(33437)] = 195;
			currentWrapper[WindowQueue.ExitOptions(33469)] = 196;
			currentWrapper[WindowQueue.ExitOptions(32513)] = 197;
			currentWrapper[WindowQueue.ExitOptions(33493)] = 198;
			currentWrapper[WindowQueue.ExitOptions(33565)] = 199;
			currentWrapper[WindowQueue.ExitOptions(33510)] = 200;
			currentWrapper[WindowQueue.ExitOptions(33523)] = 201;
			currentWrapper[WindowQueue.ExitOptions(33546)] = 202;
			currentWrapper[WindowQueue.ExitOptions(33633)] = 203;
			currentWrapper[WindowQueue.ExitOptions(33578)] = 204;
			currentWrapper[WindowQueue.ExitOptions(33591)] = 205;
			currentWrapper[WindowQueue.ExitOptions(33614)] = 206;
			currentWrapper[WindowQueue.ExitOptions(32866)] = 207;
			currentWrapper[WindowQueue.ExitOptions(33646)] = 208;
			currentWrapper[WindowQueue.ExitOptions(33714)] = 209;
			currentWrapper[WindowQueue.ExitOptions(33659)] = 210;
			currentWrapper[WindowQueue.ExitOptions(33672)] = 211;
			currentWrapper[WindowQueue.ExitOptions(33727)] = 212;
			currentWrapper[WindowQueue.ExitOptions(33695)] = 213;
			currentWrapper[WindowQueue.ExitOptions(32728)] = 214;
			currentWrapper[WindowQueue.ExitOptions(32548)] = 215;
			currentWrapper[WindowQueue.ExitOptions(33808)] = 216;
			currentWrapper[WindowQueue.ExitOptions(33753)] = 217;
			currentWrapper[WindowQueue.ExitOptions(33766)] = 218;
			currentWrapper[WindowQueue.ExitOptions(33789)] = 219;
			currentWrapper[WindowQueue.ExitOptions(33821)] = 220;
			currentWrapper[WindowQueue.ExitOptions(32773)] = 221;
			// The final assignment gives position 222. There are 223 assignments in all, but the
			// repeats above mean the table ends with at most 216 distinct keys: 223 minus six
			// extra writes for one argument and one for another. That count holds if equal
			// arguments give equal strings. It would be lower if different arguments ever gave the
			// same string, since those keys would also overwrite each other.
			currentWrapper[WindowQueue.ExitOptions(33834)] = 222;
		}
	}
}
