/*
 * Builds a static lookup table that turns strings returned by ToolbarService.NavigateProcess into
 * integer indices from 0 to 222, and keeps it in the class's cancelCache field. SelectMenuItem
 * creates a new Dictionary, then writes 223 entries in source order through the indexer, so a key
 * that comes up more than once ends with the last index written for it. The table holds these
 * entries only once this method has run.
 */
using Foundation;
using UIKit;
using System;
using System.Collections.Generic;
using CoreGraphics;

using MivaFen;
using MivaFen.Collections;
using MivaFen.Errors;
using MivaFen.Graphics;
using MivaFen.Security;
using MivaFen.Functions;
using MivaFen.Objects;
using MivaFen.Primitives;
using MivaFen.Text;
using MivaFen.IO;
using MivaFen.GraphicsStates;

using BrimeRio;

using MivaFen.Render.CS;


namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class ReferenceSettings : ResourceStack
	{
		/// <summary>
		/// Takes no input and returns nothing. Its only effect is to replace the shared static
		/// cancelCache, so calling it again rebuilds the same table from scratch rather than adding
		/// to the old one. Being private and static, it can be called only from code inside
		/// ReferenceSettings, and it needs no instance.
		/// </summary>
		private static void SelectMenuItem()
		{
			// The new instance is assigned before any entry is written, so entries from an earlier
			// call are never mixed in. The dictionary uses the default string comparer, so lookups
			// are ordinal and case-sensitive: a string that differs from a stored key only by
			// letter case finds nothing. A null key from NavigateProcess would make the indexer
			// throw ArgumentNullException, and the table would be left partly filled.
			cancelCache = new Dictionary<String, int>();
			// Each line passes an integer to NavigateProcess and stores the returned string as the
			// key, with a literal index as the value. Because the indexer is used rather than Add,
			// a repeated key overwrites the earlier value instead of throwing ArgumentException.
			// For example, this first line maps the string for 30922 to 0, so a later lookup of
			// that string yields 0.
			cancelCache[ToolbarService.NavigateProcess(30922)] = 0;
			cancelCache[ToolbarService.NavigateProcess(30933)] = 1;
			cancelCache[ToolbarService.NavigateProcess(30946)] = 2;
			cancelCache[ToolbarService.NavigateProcess(30963)] = 3;
			cancelCache[ToolbarService.NavigateProcess(30984)] = 4;
			cancelCache[ToolbarService.NavigateProcess(30997)] = 5;
			cancelCache[ToolbarService.NavigateProcess(31012)] = 6;
			cancelCache[ToolbarService.NavigateProcess(31807)] = 7;
			cancelCache[ToolbarService.NavigateProcess(31052)] = 8;
			cancelCache[ToolbarService.NavigateProcess(31071)] = 9;
			cancelCache[ToolbarService.NavigateProcess(31092)] = 10;
			cancelCache[ToolbarService.NavigateProcess(31109)] = 11;
			cancelCache[ToolbarService.NavigateProcess(31118)] = 12;
			cancelCache[ToolbarService.NavigateProcess(31129)] = 13;
			cancelCache[ToolbarService.NavigateProcess(31142)] = 14;
			cancelCache[ToolbarService.NavigateProcess(31155)] = 15;
			cancelCache[ToolbarService.NavigateProcess(31166)] = 16;
			cancelCache[ToolbarService.NavigateProcess(31175)] = 17;
			cancelCache[ToolbarService.NavigateProcess(31182)] = 18;
			cancelCache[ToolbarService.NavigateProcess(31189)] = 19;
			cancelCache[ToolbarService.NavigateProcess(31200)] = 20;
			cancelCache[ToolbarService.NavigateProcess(31209)] = 21;
			cancelCache[ToolbarService.NavigateProcess(31218)] = 22;
			cancelCache[ToolbarService.NavigateProcess(31225)] = 23;
			cancelCache[ToolbarService.NavigateProcess(31236)] = 24;
			cancelCache[ToolbarService.NavigateProcess(31247)] = 25;
			cancelCache[ToolbarService.NavigateProcess(31256)] = 26;
			cancelCache[ToolbarService.NavigateProcess(31267)] = 27;
			cancelCache[ToolbarService.NavigateProcess(31286)] = 28;
			cancelCache[ToolbarService.NavigateProcess(31295)] = 29;
			cancelCache[ToolbarService.NavigateProcess(31306)] = 30;
			cancelCache[ToolbarService.NavigateProcess(31321)] = 31;
			cancelCache[ToolbarService.NavigateProcess(31338)] = 32;
			cancelCache[ToolbarService.NavigateProcess(31343)] = 33;
			cancelCache[ToolbarService.NavigateProcess(31346)] = 34;
			cancelCache[ToolbarService.NavigateProcess(31349)] = 35;
			cancelCache[ToolbarService.NavigateProcess(31352)] = 36;
			cancelCache[ToolbarService.NavigateProcess(31355)] = 37;
			cancelCache[ToolbarService.NavigateProcess(31358)] = 38;
			cancelCache[ToolbarService.NavigateProcess(31361)] = 39;
			// The value is a literal, not computed from the argument. 166 sits far outside the
			// surrounding run of arguments, yet its string gets 40 only because that literal is
			// written here.
			cancelCache[ToolbarService.NavigateProcess(166)] = 40;
			cancelCache[ToolbarService.NavigateProcess(31364)] = 41;
			cancelCache[ToolbarService.NavigateProcess(31367)] = 42;
			cancelCache[ToolbarService.NavigateProcess(31370)] = 43;
			cancelCache[ToolbarService.NavigateProcess(31373)] = 44;
			cancelCache[ToolbarService.NavigateProcess(31376)] = 45;
			cancelCache[ToolbarService.NavigateProcess(31379)] = 46;
			cancelCache[ToolbarService.NavigateProcess(31382)] = 47;
			cancelCache[ToolbarService.NavigateProcess(31385)] = 48;
			cancelCache[ToolbarService.NavigateProcess(31388)] = 49;
			cancelCache[ToolbarService.NavigateProcess(31391)] = 50;
			cancelCache[ToolbarService.NavigateProcess(31394)] = 51;
			cancelCache[ToolbarService.NavigateProcess(31397)] = 52;
			cancelCache[ToolbarService.NavigateProcess(31400)] = 53;
			// Likewise, the string from 163 gets 54, placed between the strings from 31400 (53)
			// and 31403 (55).
			cancelCache[ToolbarService.NavigateProcess(163)] = 54;
			cancelCache[ToolbarService.NavigateProcess(31403)] = 55;
			cancelCache[ToolbarService.NavigateProcess(31406)] = 56;
			cancelCache[ToolbarService.NavigateProcess(31409)] = 57;
			cancelCache[ToolbarService.NavigateProcess(31412)] = 58;
			cancelCache[ToolbarService.NavigateProcess(31415)] = 59;
			cancelCache[ToolbarService.NavigateProcess(31438)] = 60;
			cancelCache[ToolbarService.NavigateProcess(31457)] = 61;
			cancelCache[ToolbarService.NavigateProcess(31482)] = 62;
			cancelCache[ToolbarService.NavigateProcess(31505)] = 63;
			cancelCache[ToolbarService.NavigateProcess(32229)] = 64;
			// From here the arguments rise by three on each line up to 31623, while the literal
			// values rise by one, from 65 to 91. The size of the gap between arguments plays no
			// part in the index.
			cancelCache[ToolbarService.NavigateProcess(31545)] = 65;
			cancelCache[ToolbarService.NavigateProcess(31548)] = 66;
			cancelCache[ToolbarService.NavigateProcess(31551)] = 67;
			cancelCache[ToolbarService.NavigateProcess(31554)] = 68;
			cancelCache[ToolbarService.NavigateProcess(31557)] = 69;
			cancelCache[ToolbarService.NavigateProcess(31560)] = 70;
			cancelCache[ToolbarService.NavigateProcess(31563)] = 71;
			cancelCache[ToolbarService.NavigateProcess(31566)] = 72;
			cancelCache[ToolbarService.NavigateProcess(31569)] = 73;
			cancelCache[ToolbarService.NavigateProcess(31572)] = 74;
			cancelCache[ToolbarService.NavigateProcess(31575)] = 75;
			cancelCache[ToolbarService.NavigateProcess(31578)] = 76;
			cancelCache[ToolbarService.NavigateProcess(31581)] = 77;
			cancelCache[ToolbarService.NavigateProcess(31584)] = 78;
			cancelCache[ToolbarService.NavigateProcess(31587)] = 79;
			cancelCache[ToolbarService.NavigateProcess(31590)] = 80;
			cancelCache[ToolbarService.NavigateProcess(31593)] = 81;
			cancelCache[ToolbarService.NavigateProcess(31596)] = 82;
			cancelCache[ToolbarService.NavigateProcess(31599)] = 83;
			cancelCache[ToolbarService.NavigateProcess(31602)] = 84;
			cancelCache[ToolbarService.NavigateProcess(31605)] = 85;
			cancelCache[ToolbarService.NavigateProcess(31608)] = 86;
			cancelCache[ToolbarService.NavigateProcess(31611)] = 87;
			cancelCache[ToolbarService.NavigateProcess(31614)] = 88;
			cancelCache[ToolbarService.NavigateProcess(31617)] = 89;
			cancelCache[ToolbarService.NavigateProcess(31620)] = 90;
			cancelCache[ToolbarService.NavigateProcess(31623)] = 91;
			cancelCache[ToolbarService.NavigateProcess(31642)] = 92;
			cancelCache[ToolbarService.NavigateProcess(31649)] = 93;
			cancelCache[ToolbarService.NavigateProcess(31670)] = 94;
			// 32041 is first written here with 95, and it is passed again for 97, 109, 111, 112,
			// 117 and 125. If NavigateProcess returns the same string for the same argument, each
			// later line overwrites the value. After the method finishes that key maps to 125, and
			// no entry holds 95, 97, 109, 111, 112 or 117, since those literals appear only with
			// this argument.
			cancelCache[ToolbarService.NavigateProcess(32041)] = 95;
			cancelCache[ToolbarService.NavigateProcess(38015)] = 96;
			// Second write for 32041; under the same condition, 97 replaces 95.
			cancelCache[ToolbarService.NavigateProcess(32041)] = 97;
			cancelCache[ToolbarService.NavigateProcess(32054)] = 98;
			cancelCache[ToolbarService.NavigateProcess(31762)] = 99;
			cancelCache[ToolbarService.NavigateProcess(32083)] = 100;
			cancelCache[ToolbarService.NavigateProcess(32164)] = 101;
			cancelCache[ToolbarService.NavigateProcess(31961)] = 102;
			cancelCache[ToolbarService.NavigateProcess(31974)] = 103;
			cancelCache[ToolbarService.NavigateProcess(32251)] = 104;
			cancelCache[ToolbarService.NavigateProcess(32181)] = 105;
			cancelCache[ToolbarService.NavigateProcess(33275)] = 106;
			cancelCache[ToolbarService.NavigateProcess(31882)] = 107;
			cancelCache[ToolbarService.NavigateProcess(32483)] = 108;
			// Third write for 32041, replacing the previous value with 109.
			cancelCache[ToolbarService.NavigateProcess(32041)] = 109;
			cancelCache[ToolbarService.NavigateProcess(33388)] = 110;
			// Fourth and fifth writes for 32041 follow back to back; the key holds 111 and then
			// 112.
			cancelCache[ToolbarService.NavigateProcess(32041)] = 111;
			cancelCache[ToolbarService.NavigateProcess(32041)] = 112;
			cancelCache[ToolbarService.NavigateProcess(31526)] = 113;
			cancelCache[ToolbarService.NavigateProcess(31031)] = 114;
			cancelCache[ToolbarService.NavigateProcess(31830)] = 115;
			cancelCache[ToolbarService.NavigateProcess(32108)] = 116;
			// Sixth write for 32041, which sets 117; only the write at 125 further down outlasts
			// it.
			cancelCache[ToolbarService.NavigateProcess(32041)] = 117;
			cancelCache[ToolbarService.NavigateProcess(31948)] = 118;
			cancelCache[ToolbarService.NavigateProcess(32416)] = 119;
			cancelCache[ToolbarService.NavigateProcess(32272)] = 120;
			cancelCache[ToolbarService.NavigateProcess(32636)] = 121;
			cancelCache[ToolbarService.NavigateProcess(33740)] = 122;
			cancelCache[ToolbarService.NavigateProcess(31909)] = 123;
			cancelCache[ToolbarService.NavigateProcess(32561)] = 124;
			// Last write for 32041, so 125 is the value a lookup of that string returns.
			cancelCache[ToolbarService.NavigateProcess(32041)] = 125;
			cancelCache[ToolbarService.NavigateProcess(33853)] = 126;
			cancelCache[ToolbarService.NavigateProcess(33369)] = 127;
			cancelCache[ToolbarService.NavigateProcess(31691)] = 128;
			cancelCache[ToolbarService.NavigateProcess(31712)] = 129;
			cancelCache[ToolbarService.NavigateProcess(31721)] = 130;
			cancelCache[ToolbarService.NavigateProcess(31790)] = 131;
			cancelCache[ToolbarService.NavigateProcess(31755)] = 132;
			cancelCache[ToolbarService.NavigateProcess(32741)] = 133;
			cancelCache[ToolbarService.NavigateProcess(31775)] = 134;
			cancelCache[ToolbarService.NavigateProcess(32326)] = 135;
			cancelCache[ToolbarService.NavigateProcess(32917)] = 136;
			cancelCache[ToolbarService.NavigateProcess(32434)] = 137;
			cancelCache[ToolbarService.NavigateProcess(31855)] = 138;
			cancelCache[ToolbarService.NavigateProcess(32610)] = 139;
			// 31129 was already written with 13. If it yields the same string again, the key now
			// maps to 140 and 13 is gone from the table. Counting this and the repeats of 32041,
			// the 223 writes leave at most 216 distinct keys when equal arguments give equal
			// strings, and fewer if different arguments happen to produce equal strings.
			cancelCache[ToolbarService.NavigateProcess(31129)] = 140;
			cancelCache[ToolbarService.NavigateProcess(32834)] = 141;
			cancelCache[ToolbarService.NavigateProcess(32283)] = 142;
			cancelCache[ToolbarService.NavigateProcess(32760)] = 143;
			cancelCache[ToolbarService.NavigateProcess(32677)] = 144;
			cancelCache[ToolbarService.NavigateProcess(32811)] = 145;
			cancelCache[ToolbarService.NavigateProcess(32890)] = 146;
			cancelCache[ToolbarService.NavigateProcess(32240)] = 147;
			cancelCache[ToolbarService.NavigateProcess(32631)] = 148;
			cancelCache[ToolbarService.NavigateProcess(32022)] = 149;
			cancelCache[ToolbarService.NavigateProcess(31993)] = 150;
			cancelCache[ToolbarService.NavigateProcess(32352)] = 151;
			cancelCache[ToolbarService.NavigateProcess(32587)] = 152;
			cancelCache[ToolbarService.NavigateProcess(32488)] = 153;
			cancelCache[ToolbarService.NavigateProcess(32135)] = 154;
			cancelCache[ToolbarService.NavigateProcess(32707)] = 155;
			cancelCache[ToolbarService.NavigateProcess(32662)] = 156;
			cancelCache[ToolbarService.NavigateProcess(32784)] = 157;
			cancelCache[ToolbarService.NavigateProcess(32204)] = 158;
			cancelCache[ToolbarService.NavigateProcess(32991)] = 159;
			cancelCache[ToolbarService.NavigateProcess(32936)] = 160;
			cancelCache[ToolbarService.NavigateProcess(32949)] = 161;
			cancelCache[ToolbarService.NavigateProcess(33015)] = 162;
			cancelCache[ToolbarService.NavigateProcess(32972)] = 163;
			cancelCache[ToolbarService.NavigateProcess(33004)] = 164;
			cancelCache[ToolbarService.NavigateProcess(32429)] = 165;
			cancelCache[ToolbarService.NavigateProcess(33028)] = 166;
			// Here 33100 takes 167 while the smaller 33045 takes 168 on the next line. Each line
			// carries its own literal, so moving a line does not change its value. Line order
			// matters only when two lines produce the same key, and then the later line wins.
			cancelCache[ToolbarService.NavigateProcess(33100)] = 167;
			cancelCache[ToolbarService.NavigateProcess(33045)] = 168;
			cancelCache[ToolbarService.NavigateProcess(33058)] = 169;
			cancelCache[ToolbarService.NavigateProcess(33081)] = 170;
			cancelCache[ToolbarService.NavigateProcess(33168)] = 171;
			cancelCache[ToolbarService.NavigateProcess(33113)] = 172;
			cancelCache[ToolbarService.NavigateProcess(33126)] = 173;
			cancelCache[ToolbarService.NavigateProcess(33149)] = 174;
			cancelCache[ToolbarService.NavigateProcess(32655)] = 175;
			cancelCache[ToolbarService.NavigateProcess(33181)] = 176;
			cancelCache[ToolbarService.NavigateProcess(33249)] = 177;
			cancelCache[ToolbarService.NavigateProcess(33194)] = 178;
			cancelCache[ToolbarService.NavigateProcess(33207)] = 179;
			cancelCache[ToolbarService.NavigateProcess(33262)] = 180;
			cancelCache[ToolbarService.NavigateProcess(33230)] = 181;
			cancelCache[ToolbarService.NavigateProcess(32873)] = 182;
			cancelCache[ToolbarService.NavigateProcess(32470)] = 183;
			cancelCache[ToolbarService.NavigateProcess(33343)] = 184;
			cancelCache[ToolbarService.NavigateProcess(33288)] = 185;
			cancelCache[ToolbarService.NavigateProcess(33301)] = 186;
			cancelCache[ToolbarService.NavigateProcess(33324)] = 187;
			cancelCache[ToolbarService.NavigateProcess(33356)] = 188;
			cancelCache[ToolbarService.NavigateProcess(32696)] = 189;
			// Arguments in this stretch jump between ranges, for example 32566 after 32696. Each
			// still maps only to the literal written beside it, so no value here can be predicted
			// from its argument.
			cancelCache[ToolbarService.NavigateProcess(32566)] = 190;
			cancelCache[ToolbarService.NavigateProcess(33456)] = 191;
			cancelCache[ToolbarService.NavigateProcess(33401)] = 192;
			cancelCache[ToolbarService.NavigateProcess(33414)] = 193;
			cancelCache[ToolbarService.NavigateProcess(33480)] = 194;
			cancelCache[ToolbarService.NavigateProcess(33437)] = 195;
			cancelCache[ToolbarService.NavigateProcess(33469)] = 196;
			cancelCache[ToolbarService.NavigateProcess(32513)] = 197;
			cancelCache[ToolbarService.NavigateProcess(33493)] = 198;
			cancelCache[ToolbarService.NavigateProcess(33565)] = 199;
			cancelCache[ToolbarService.NavigateProcess(33510)] = 200;
			cancelCache[ToolbarService.NavigateProcess(33523)] = 201;
			cancelCache[ToolbarService.NavigateProcess(33546)] = 202;
			cancelCache[ToolbarService.NavigateProcess(33633)] = 203;
			cancelCache[ToolbarService.NavigateProcess(33578)] = 204;
			cancelCache[ToolbarService.NavigateProcess(33591)] = 205;
			cancelCache[ToolbarService.NavigateProcess(33614)] = 206;
			cancelCache[ToolbarService.NavigateProcess(32866)] = 207;
			// Adding a new entry means choosing an unused literal. Reusing one of 0 to 222 would
			// leave two keys sharing an index, and nothing in this method checks for that.
			cancelCache[ToolbarService.NavigateProcess(33646)] = 208;
			cancelCache[ToolbarService.NavigateProcess(33714)] = 209;
			cancelCache[ToolbarService.NavigateProcess(33659)] = 210;
			cancelCache[ToolbarService.NavigateProcess(33672)] = 211;
			cancelCache[ToolbarService.NavigateProcess(33727)] = 212;
			cancelCache[ToolbarService.NavigateProcess(33695)] = 213;
			cancelCache[ToolbarService.NavigateProcess(32728)] = 214;
			cancelCache[ToolbarService.NavigateProcess(32548)] = 215;
			cancelCache[ToolbarService.NavigateProcess(33808)] = 216;
			cancelCache[ToolbarService.NavigateProcess(33753)] = 217;
			cancelCache[ToolbarService.NavigateProcess(33766)] = 218;
			cancelCache[ToolbarService.NavigateProcess(33789)] = 219;
			cancelCache[ToolbarService.NavigateProcess(33821)] = 220;
			cancelCache[ToolbarService.NavigateProcess(32773)] = 221;
			// The last write gives 222, so every value in the finished table lies between 0 and
			// 222. An array indexed by these values needs at least 223 elements to hold every one.
			cancelCache[ToolbarService.NavigateProcess(33834)] = 222;
		}
	}
}
