/*
 * Builds a lookup from strings to small integer indices for ReferenceSettings. CheckOutline
 * creates a new Dictionary<string, int>, stores it in the static field fontToken, and fills it
 * with keys produced by ToolbarService.NavigateProcess from integer arguments. Each key is paired
 * with a running number from 0 to 222. The dictionary uses the default string comparer, so lookups
 * match keys ordinally and case-sensitively. Each run of CheckOutline throws the previous map away
 * rather than adding to it, and because entries are written through the indexer, a key that comes
 * back a second time overwrites its earlier value instead of failing.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class ReferenceSettings : ResourceStack
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the new contents of fontToken,
		/// built from 223 indexer assignments in a fixed order. Because later assignments win for a
		/// repeated key, the order of these lines is part of the result: moving a line can change
		/// which number a key ends up with.
		/// </summary>
		private static void CheckOutline()
		{
			// The new dictionary is stored in the field first and filled afterwards, so until the
			// method returns the field holds a partly filled map. Any reference to the old
			// dictionary taken before this call keeps the old entries, since the old object is
			// replaced here, not cleared.
			fontToken = new Dictionary<string, int>();
			// Values start at 0 and rise by one per line, so a value equals its line's position in
			// the list. The key is whatever string NavigateProcess returns for the argument; a
			// null return would make the indexer throw ArgumentNullException and stop the fill
			// midway, leaving the entries set so far in place.
			fontToken[ToolbarService.NavigateProcess(30922)] = 0;
			fontToken[ToolbarService.NavigateProcess(30933)] = 1;
			fontToken[ToolbarService.NavigateProcess(30946)] = 2;
			fontToken[ToolbarService.NavigateProcess(30963)] = 3;
			fontToken[ToolbarService.NavigateProcess(30984)] = 4;
			fontToken[ToolbarService.NavigateProcess(30997)] = 5;
			fontToken[ToolbarService.NavigateProcess(31012)] = 6;
			fontToken[ToolbarService.NavigateProcess(31807)] = 7;
			fontToken[ToolbarService.NavigateProcess(31052)] = 8;
			fontToken[ToolbarService.NavigateProcess(31071)] = 9;
			fontToken[ToolbarService.NavigateProcess(31092)] = 10;
			fontToken[ToolbarService.NavigateProcess(31109)] = 11;
			fontToken[ToolbarService.NavigateProcess(31118)] = 12;
			// Argument 31129 is used again further down for value 140; when both calls give the
			// same string, that later assignment replaces this 13, so the key finally maps to 140.
			fontToken[ToolbarService.NavigateProcess(31129)] = 13;
			fontToken[ToolbarService.NavigateProcess(31142)] = 14;
			fontToken[ToolbarService.NavigateProcess(31155)] = 15;
			fontToken[ToolbarService.NavigateProcess(31166)] = 16;
			fontToken[ToolbarService.NavigateProcess(31175)] = 17;
			fontToken[ToolbarService.NavigateProcess(31182)] = 18;
			fontToken[ToolbarService.NavigateProcess(31189)] = 19;
			fontToken[ToolbarService.NavigateProcess(31200)] = 20;
			fontToken[ToolbarService.NavigateProcess(31209)] = 21;
			fontToken[ToolbarService.NavigateProcess(31218)] = 22;
			fontToken[ToolbarService.NavigateProcess(31225)] = 23;
			fontToken[ToolbarService.NavigateProcess(31236)] = 24;
			fontToken[ToolbarService.NavigateProcess(31247)] = 25;
			fontToken[ToolbarService.NavigateProcess(31256)] = 26;
			fontToken[ToolbarService.NavigateProcess(31267)] = 27;
			fontToken[ToolbarService.NavigateProcess(31286)] = 28;
			fontToken[ToolbarService.NavigateProcess(31295)] = 29;
			fontToken[ToolbarService.NavigateProcess(31306)] = 30;
			fontToken[ToolbarService.NavigateProcess(31321)] = 31;
			fontToken[ToolbarService.NavigateProcess(31338)] = 32;
			fontToken[ToolbarService.NavigateProcess(31343)] = 33;
			fontToken[ToolbarService.NavigateProcess(31346)] = 34;
			fontToken[ToolbarService.NavigateProcess(31349)] = 35;
			fontToken[ToolbarService.NavigateProcess(31352)] = 36;
			fontToken[ToolbarService.NavigateProcess(31355)] = 37;
			fontToken[ToolbarService.NavigateProcess(31358)] = 38;
			fontToken[ToolbarService.NavigateProcess(31361)] = 39;
			// Arguments are neither ascending nor tied to the value they receive: 166 sits between
			// 31361 and 31364 yet gets 40, so the number assigned comes purely from the line's
			// position in the list, not from the argument.
			fontToken[ToolbarService.NavigateProcess(166)] = 40;
			fontToken[ToolbarService.NavigateProcess(31364)] = 41;
			fontToken[ToolbarService.NavigateProcess(31367)] = 42;
			fontToken[ToolbarService.NavigateProcess(31370)] = 43;
			fontToken[ToolbarService.NavigateProcess(31373)] = 44;
			fontToken[ToolbarService.NavigateProcess(31376)] = 45;
			fontToken[ToolbarService.NavigateProcess(31379)] = 46;
			fontToken[ToolbarService.NavigateProcess(31382)] = 47;
			fontToken[ToolbarService.NavigateProcess(31385)] = 48;
			fontToken[ToolbarService.NavigateProcess(31388)] = 49;
			fontToken[ToolbarService.NavigateProcess(31391)] = 50;
			fontToken[ToolbarService.NavigateProcess(31394)] = 51;
			fontToken[ToolbarService.NavigateProcess(31397)] = 52;
			fontToken[ToolbarService.NavigateProcess(31400)] = 53;
			fontToken[ToolbarService.NavigateProcess(163)] = 54;
			fontToken[ToolbarService.NavigateProcess(31403)] = 55;
			fontToken[ToolbarService.NavigateProcess(31406)] = 56;
			fontToken[ToolbarService.NavigateProcess(31409)] = 57;
			fontToken[ToolbarService.NavigateProcess(31412)] = 58;
			fontToken[ToolbarService.NavigateProcess(31415)] = 59;
			fontToken[ToolbarService.NavigateProcess(31438)] = 60;
			fontToken[ToolbarService.NavigateProcess(31457)] = 61;
			fontToken[ToolbarService.NavigateProcess(31482)] = 62;
			fontToken[ToolbarService.NavigateProcess(31505)] = 63;
			// NavigateProcess is called again for every line on every run of CheckOutline; this
			// method keeps none of the returned strings between runs, so the whole map is rebuilt
			// from scratch each time.
			fontToken[ToolbarService.NavigateProcess(32229)] = 64;
			fontToken[ToolbarService.NavigateProcess(31545)] = 65;
			fontToken[ToolbarService.NavigateProcess(31548)] = 66;
			fontToken[ToolbarService.NavigateProcess(31551)] = 67;
			fontToken[ToolbarService.NavigateProcess(31554)] = 68;
			fontToken[ToolbarService.NavigateProcess(31557)] = 69;
			fontToken[ToolbarService.NavigateProcess(31560)] = 70;
			fontToken[ToolbarService.NavigateProcess(31563)] = 71;
			fontToken[ToolbarService.NavigateProcess(31566)] = 72;
			fontToken[ToolbarService.NavigateProcess(31569)] = 73;
			fontToken[ToolbarService.NavigateProcess(31572)] = 74;
			fontToken[ToolbarService.NavigateProcess(31575)] = 75;
			fontToken[ToolbarService.NavigateProcess(31578)] = 76;
			fontToken[ToolbarService.NavigateProcess(31581)] = 77;
			fontToken[ToolbarService.NavigateProcess(31584)] = 78;
			fontToken[ToolbarService.NavigateProcess(31587)] = 79;
			fontToken[ToolbarService.NavigateProcess(31590)] = 80;
			fontToken[ToolbarService.NavigateProcess(31593)] = 81;
			fontToken[ToolbarService.NavigateProcess(31596)] = 82;
			fontToken[ToolbarService.NavigateProcess(31599)] = 83;
			fontToken[ToolbarService.NavigateProcess(31602)] = 84;
			fontToken[ToolbarService.NavigateProcess(31605)] = 85;
			fontToken[ToolbarService.NavigateProcess(31608)] = 86;
			fontToken[ToolbarService.NavigateProcess(31611)] = 87;
			fontToken[ToolbarService.NavigateProcess(31614)] = 88;
			fontToken[ToolbarService.NavigateProcess(31617)] = 89;
			fontToken[ToolbarService.NavigateProcess(31620)] = 90;
			fontToken[ToolbarService.NavigateProcess(31623)] = 91;
			fontToken[ToolbarService.NavigateProcess(31642)] = 92;
			fontToken[ToolbarService.NavigateProcess(31649)] = 93;
			fontToken[ToolbarService.NavigateProcess(31670)] = 94;
			// Argument 32041 appears seven times in this list, with values 95, 97, 109, 111, 112,
			// 117 and 125. Given equal strings for equal arguments, each assignment replaces the
			// previous one, so after the last of them the key maps to 125 and the earlier values
			// end up with no key from this argument.
			fontToken[ToolbarService.NavigateProcess(32041)] = 95;
			fontToken[ToolbarService.NavigateProcess(38015)] = 96;
			fontToken[ToolbarService.NavigateProcess(32041)] = 97;
			fontToken[ToolbarService.NavigateProcess(32054)] = 98;
			fontToken[ToolbarService.NavigateProcess(31762)] = 99;
			fontToken[ToolbarService.NavigateProcess(32083)] = 100;
			fontToken[ToolbarService.NavigateProcess(32164)] = 101;
			fontToken[ToolbarService.NavigateProcess(31961)] = 102;
			fontToken[ToolbarService.NavigateProcess(31974)] = 103;
			fontToken[ToolbarService.NavigateProcess(32251)] = 104;
			fontToken[ToolbarService.NavigateProcess(32181)] = 105;
			fontToken[ToolbarService.NavigateProcess(33275)] = 106;
			fontToken[ToolbarService.NavigateProcess(31882)] = 107;
			fontToken[ToolbarService.NavigateProcess(32483)] = 108;
			fontToken[ToolbarService.NavigateProcess(32041)] = 109;
			fontToken[ToolbarService.NavigateProcess(33388)] = 110;
			fontToken[ToolbarService.NavigateProcess(32041)] = 111;
			fontToken[ToolbarService.NavigateProcess(32041)] = 112;
			fontToken[ToolbarService.NavigateProcess(31526)] = 113;
			fontToken[ToolbarService.NavigateProcess(31031)] = 114;
			fontToken[ToolbarService.NavigateProcess(31830)] = 115;
			fontToken[ToolbarService.NavigateProcess(32108)] = 116;
			fontToken[ToolbarService.NavigateProcess(32041)] = 117;
			fontToken[ToolbarService.NavigateProcess(31948)] = 118;
			fontToken[ToolbarService.NavigateProcess(32416)] = 119;
			fontToken[ToolbarService.NavigateProcess(32272)] = 120;
			fontToken[ToolbarService.NavigateProcess(32636)] = 121;
			fontToken[ToolbarService.NavigateProcess(33740)] = 122;
			fontToken[ToolbarService.NavigateProcess(31909)] = 123;
			fontToken[ToolbarService.NavigateProcess(32561)] = 124;
			// Last use of argument 32041 in the list, so from here on its key keeps 125 unless
			// another line produces an equal string.
			fontToken[ToolbarService.NavigateProcess(32041)] = 125;
			fontToken[ToolbarService.NavigateProcess(33853)] = 126;
			fontToken[ToolbarService.NavigateProcess(33369)] = 127;
			fontToken[ToolbarService.NavigateProcess(31691)] = 128;
			fontToken[ToolbarService.NavigateProcess(31712)] = 129;
			fontToken[ToolbarService.NavigateProcess(31721)] = 130;
			fontToken[ToolbarService.NavigateProcess(31790)] = 131;
			fontToken[ToolbarService.NavigateProcess(31755)] = 132;
			fontToken[ToolbarService.NavigateProcess(32741)] = 133;
			fontToken[ToolbarService.NavigateProcess(31775)] = 134;
			fontToken[ToolbarService.NavigateProcess(32326)] = 135;
			fontToken[ToolbarService.NavigateProcess(32917)] = 136;
			fontToken[ToolbarService.NavigateProcess(32434)] = 137;
			fontToken[ToolbarService.NavigateProcess(31855)] = 138;
			fontToken[ToolbarService.NavigateProcess(32610)] = 139;
			// Second use of argument 31129; it replaces the 13 given earlier, so a lookup of that
			// key after the method returns yields 140.
			fontToken[ToolbarService.NavigateProcess(31129)] = 140;
			fontToken[ToolbarService.NavigateProcess(32834)] = 141;
			fontToken[ToolbarService.NavigateProcess(32283)] = 142;
			fontToken[ToolbarService.NavigateProcess(32760)] = 143;
			fontToken[ToolbarService.NavigateProcess(32677)] = 144;
			fontToken[ToolbarService.NavigateProcess(32811)] = 145;
			fontToken[ToolbarService.NavigateProcess(32890)] = 146;
			fontToken[ToolbarService.NavigateProcess(32240)] = 147;
			fontToken[ToolbarService.NavigateProcess(32631)] = 148;
			fontToken[ToolbarService.NavigateProcess(32022)] = 149;
			fontToken[ToolbarService.NavigateProcess(31993)] = 150;
			fontToken[ToolbarService.NavigateProcess(32352)] = 151;
			fontToken[ToolbarService.NavigateProcess(32587)] = 152;
			fontToken[ToolbarService.NavigateProcess(32488)] = 153;
			fontToken[ToolbarService.NavigateProcess(32135)] = 154;
			fontToken[ToolbarService.NavigateProcess(32707)] = 155;
			fontToken[ToolbarService.NavigateProcess(32662)] = 156;
			fontToken[ToolbarService.NavigateProcess(32784)] = 157;
			fontToken[ToolbarService.NavigateProcess(32204)] = 158;
			// Distinct arguments can still return equal strings, and the indexer would then
			// silently keep the later value. So the number of entries in fontToken can be lower
			// than 223, and a caller must not assume Count equals the highest value plus one.
			fontToken[ToolbarService.NavigateProcess(32991)] = 159;
			fontToken[ToolbarService.NavigateProcess(32936)] = 160;
			fontToken[ToolbarService.NavigateProcess(32949)] = 161;
			fontToken[ToolbarService.NavigateProcess(33015)] = 162;
			fontToken[ToolbarService.NavigateProcess(32972)] = 163;
			fontToken[ToolbarService.NavigateProcess(33004)] = 164;
			fontToken[ToolbarService.NavigateProcess(32429)] = 165;
			fontToken[ToolbarService.NavigateProcess(33028)] = 166;
			fontToken[ToolbarService.NavigateProcess(33100)] = 167;
			fontToken[ToolbarService.NavigateProcess(33045)] = 168;
			fontToken[ToolbarService.NavigateProcess(33058)] = 169;
			fontToken[ToolbarService.NavigateProcess(33081)] = 170;
			fontToken[ToolbarService.NavigateProcess(33168)] = 171;
			fontToken[ToolbarService.NavigateProcess(33113)] = 172;
			fontToken[ToolbarService.NavigateProcess(33126)] = 173;
			fontToken[ToolbarService.NavigateProcess(33149)] = 174;
			fontToken[ToolbarService.NavigateProcess(32655)] = 175;
			fontToken[ToolbarService.NavigateProcess(33181)] = 176;
			fontToken[ToolbarService.NavigateProcess(33249)] = 177;
			fontToken[ToolbarService.NavigateProcess(33194)] = 178;
			fontToken[ToolbarService.NavigateProcess(33207)] = 179;
			fontToken[ToolbarService.NavigateProcess(33262)] = 180;
			fontToken[ToolbarService.NavigateProcess(33230)] = 181;
			fontToken[ToolbarService.NavigateProcess(32873)] = 182;
			fontToken[ToolbarService.NavigateProcess(32470)] = 183;
			fontToken[ToolbarService.NavigateProcess(33343)] = 184;
			fontToken[ToolbarService.NavigateProcess(33288)] = 185;
			fontToken[ToolbarService.NavigateProcess(33301)] = 186;
			fontToken[ToolbarService.NavigateProcess(33324)] = 187;
			fontToken[ToolbarService.NavigateProcess(33356)] = 188;
			// The assignment does not check for an existing key first, so no exception is raised
			// for repeats; switching these lines to Add would throw ArgumentException on the first
			// repeated key.
			fontToken[ToolbarService.NavigateProcess(32696)] = 189;
			fontToken[ToolbarService.NavigateProcess(32566)] = 190;
			fontToken[ToolbarService.NavigateProcess(33456)] = 191;
			fontToken[ToolbarService.NavigateProcess(33401)] = 192;
			fontToken[ToolbarService.NavigateProcess(33414)] = 193;
			fontToken[ToolbarService.NavigateProcess(33480)] = 194;
			fontToken[ToolbarService.NavigateProcess(33437)] = 195;
			fontToken[ToolbarService.NavigateProcess(33469)] = 196;
			fontToken[ToolbarService.NavigateProcess(32513)] = 197;
			fontToken[ToolbarService.NavigateProcess(33493)] = 198;
			fontToken[ToolbarService.NavigateProcess(33565)] = 199;
			fontToken[ToolbarService.NavigateProcess(33510)] = 200;
			fontToken[ToolbarService.NavigateProcess(33523)] = 201;
			fontToken[ToolbarService.NavigateProcess(33546)] = 202;
			fontToken[ToolbarService.NavigateProcess(33633)] = 203;
			fontToken[ToolbarService.NavigateProcess(33578)] = 204;
			fontToken[ToolbarService.NavigateProcess(33591)] = 205;
			fontToken[ToolbarService.NavigateProcess(33614)] = 206;
			fontToken[ToolbarService.NavigateProcess(32866)] = 207;
			fontToken[ToolbarService.NavigateProcess(33646)] = 208;
			fontToken[ToolbarService.NavigateProcess(33714)] = 209;
			fontToken[ToolbarService.NavigateProcess(33659)] = 210;
			fontToken[ToolbarService.NavigateProcess(33672)] = 211;
			fontToken[ToolbarService.NavigateProcess(33727)] = 212;
			fontToken[ToolbarService.NavigateProcess(33695)] = 213;
			fontToken[ToolbarService.NavigateProcess(32728)] = 214;
			fontToken[ToolbarService.NavigateProcess(32548)] = 215;
			fontToken[ToolbarService.NavigateProcess(33808)] = 216;
			fontToken[ToolbarService.NavigateProcess(33753)] = 217;
			fontToken[ToolbarService.NavigateProcess(33766)] = 218;
			fontToken[ToolbarService.NavigateProcess(33789)] = 219;
			fontToken[ToolbarService.NavigateProcess(33821)] = 220;
			fontToken[ToolbarService.NavigateProcess(32773)] = 221;
			// Last entry, value 222. A new entry appended after it would take 223 to keep the
			// running sequence. Inserting one in the middle shifts nothing automatically, since
			// every value is written out literally on its own line.
			fontToken[ToolbarService.NavigateProcess(33834)] = 222;
		}
	}
}
