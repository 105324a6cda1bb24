/*
 * Builds a lookup table from strings to small integers. TestCondition creates a new
 * Dictionary<string, int>, stores it in the static field generatorInstance, and fills it with one
 * entry per call to MenuItemOptions.ShowDomain. Each returned string gets the next number from 0
 * to 222, in the order the assignments appear. The keys come only from ShowDomain, so the table's
 * contents depend on what that method returns for the fixed arguments listed here. Code that reads
 * generatorInstance must run after TestCondition. Each later call swaps in a new table rather than
 * adding to the old one.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using MivaFen;
using MivaFen.Functions;
using MivaFen.Graphics;



namespace MivaFen.Render.Xamarin.Android
{
	internal partial class XmlFileOptions : PathSite
	{
		/// <summary>
		/// Runs one straight sequence of indexer assignments with no branching or checks, so each
		/// call costs 223 ShowDomain calls and 223 dictionary writes. The assignments use the
		/// indexer and not Add, so a string produced twice does not throw: the later value replaces
		/// the earlier one, and each such repeat leaves the table one entry short of 223.
		/// </summary>
		static void TestCondition()
		{
			// The field points at the new, empty dictionary before any entry is added. If a
			// ShowDomain call throws, or returns null (which the indexer rejects with
			// ArgumentNullException), the field is left holding only the entries written up to
			// that point. The default string comparer is ordinal and case-sensitive, so strings
			// that differ only in case become separate keys.
			generatorInstance = new Dictionary<string, int>();
			// The number stored is the zero-based position of the assignment in this sequence: the
			// first string maps to 0, the second to 1, and so on. A line inserted in the middle
			// breaks that pairing of value and position unless every following value is shifted up
			// by one.
			generatorInstance[MenuItemOptions.ShowDomain(30922)] = 0;
			generatorInstance[MenuItemOptions.ShowDomain(30933)] = 1;
			generatorInstance[MenuItemOptions.ShowDomain(30946)] = 2;
			generatorInstance[MenuItemOptions.ShowDomain(30963)] = 3;
			generatorInstance[MenuItemOptions.ShowDomain(30984)] = 4;
			generatorInstance[MenuItemOptions.ShowDomain(30997)] = 5;
			generatorInstance[MenuItemOptions.ShowDomain(31012)] = 6;
			generatorInstance[MenuItemOptions.ShowDomain(31807)] = 7;
			generatorInstance[MenuItemOptions.ShowDomain(31052)] = 8;
			generatorInstance[MenuItemOptions.ShowDomain(31071)] = 9;
			generatorInstance[MenuItemOptions.ShowDomain(31092)] = 10;
			generatorInstance[MenuItemOptions.ShowDomain(31109)] = 11;
			generatorInstance[MenuItemOptions.ShowDomain(31118)] = 12;
			// ShowDomain(31129) is called again further down with value 140. If both calls return
			// the same string, that later assignment replaces this 13, and no key maps to 13
			// afterward.
			generatorInstance[MenuItemOptions.ShowDomain(31129)] = 13;
			generatorInstance[MenuItemOptions.ShowDomain(31142)] = 14;
			generatorInstance[MenuItemOptions.ShowDomain(31155)] = 15;
			generatorInstance[MenuItemOptions.ShowDomain(31166)] = 16;
			generatorInstance[MenuItemOptions.ShowDomain(31175)] = 17;
			generatorInstance[MenuItemOptions.ShowDomain(31182)] = 18;
			generatorInstance[MenuItemOptions.ShowDomain(31189)] = 19;
			generatorInstance[MenuItemOptions.ShowDomain(31200)] = 20;
			generatorInstance[MenuItemOptions.ShowDomain(31209)] = 21;
			generatorInstance[MenuItemOptions.ShowDomain(31218)] = 22;
			generatorInstance[MenuItemOptions.ShowDomain(31225)] = 23;
			generatorInstance[MenuItemOptions.ShowDomain(31236)] = 24;
			generatorInstance[MenuItemOptions.ShowDomain(31247)] = 25;
			generatorInstance[MenuItemOptions.ShowDomain(31256)] = 26;
			generatorInstance[MenuItemOptions.ShowDomain(31267)] = 27;
			generatorInstance[MenuItemOptions.ShowDomain(31286)] = 28;
			generatorInstance[MenuItemOptions.ShowDomain(31295)] = 29;
			generatorInstance[MenuItemOptions.ShowDomain(31306)] = 30;
			generatorInstance[MenuItemOptions.ShowDomain(31321)] = 31;
			generatorInstance[MenuItemOptions.ShowDomain(31338)] = 32;
			generatorInstance[MenuItemOptions.ShowDomain(31343)] = 33;
			generatorInstance[MenuItemOptions.ShowDomain(31346)] = 34;
			generatorInstance[MenuItemOptions.ShowDomain(31349)] = 35;
			generatorInstance[MenuItemOptions.ShowDomain(31352)] = 36;
			generatorInstance[MenuItemOptions.ShowDomain(31355)] = 37;
			generatorInstance[MenuItemOptions.ShowDomain(31358)] = 38;
			generatorInstance[MenuItemOptions.ShowDomain(31361)] = 39;
			// The argument here is far below its neighbours, yet the value is still 40, matching
			// its position. Values are chosen by order alone and are never derived from the
			// argument passed to ShowDomain; the same holds for ShowDomain(163), which gets 54.
			generatorInstance[MenuItemOptions.ShowDomain(166)] = 40;
			generatorInstance[MenuItemOptions.ShowDomain(31364)] = 41;
			generatorInstance[MenuItemOptions.ShowDomain(31367)] = 42;
			generatorInstance[MenuItemOptions.ShowDomain(31370)] = 43;
			generatorInstance[MenuItemOptions.ShowDomain(31373)] = 44;
			generatorInstance[MenuItemOptions.ShowDomain(31376)] = 45;
			generatorInstance[MenuItemOptions.ShowDomain(31379)] = 46;
			generatorInstance[MenuItemOptions.ShowDomain(31382)] = 47;
			generatorInstance[MenuItemOptions.ShowDomain(31385)] = 48;
			generatorInstance[MenuItemOptions.ShowDomain(31388)] = 49;
			generatorInstance[MenuItemOptions.ShowDomain(31391)] = 50;
			generatorInstance[MenuItemOptions.ShowDomain(31394)] = 51;
			generatorInstance[MenuItemOptions.ShowDomain(31397)] = 52;
			generatorInstance[MenuItemOptions.ShowDomain(31400)] = 53;
			generatorInstance[MenuItemOptions.ShowDomain(163)] = 54;
			generatorInstance[MenuItemOptions.ShowDomain(31403)] = 55;
			generatorInstance[MenuItemOptions.ShowDomain(31406)] = 56;
			generatorInstance[MenuItemOptions.ShowDomain(31409)] = 57;
			generatorInstance[MenuItemOptions.ShowDomain(31412)] = 58;
			generatorInstance[MenuItemOptions.ShowDomain(31415)] = 59;
			generatorInstance[MenuItemOptions.ShowDomain(31438)] = 60;
			generatorInstance[MenuItemOptions.ShowDomain(31457)] = 61;
			generatorInstance[MenuItemOptions.ShowDomain(31482)] = 62;
			generatorInstance[MenuItemOptions.ShowDomain(31505)] = 63;
			generatorInstance[MenuItemOptions.ShowDomain(32229)] = 64;
			generatorInstance[MenuItemOptions.ShowDomain(31545)] = 65;
			generatorInstance[MenuItemOptions.ShowDomain(31548)] = 66;
			generatorInstance[MenuItemOptions.ShowDomain(31551)] = 67;
			generatorInstance[MenuItemOptions.ShowDomain(31554)] = 68;
			generatorInstance[MenuItemOptions.ShowDomain(31557)] = 69;
			generatorInstance[MenuItemOptions.ShowDomain(31560)] = 70;
			generatorInstance[MenuItemOptions.ShowDomain(31563)] = 71;
			generatorInstance[MenuItemOptions.ShowDomain(31566)] = 72;
			generatorInstance[MenuItemOptions.ShowDomain(31569)] = 73;
			generatorInstance[MenuItemOptions.ShowDomain(31572)] = 74;
			generatorInstance[MenuItemOptions.ShowDomain(31575)] = 75;
			generatorInstance[MenuItemOptions.ShowDomain(31578)] = 76;
			generatorInstance[MenuItemOptions.ShowDomain(31581)] = 77;
			generatorInstance[MenuItemOptions.ShowDomain(31584)] = 78;
			generatorInstance[MenuItemOptions.ShowDomain(31587)] = 79;
			generatorInstance[MenuItemOptions.ShowDomain(31590)] = 80;
			generatorInstance[MenuItemOptions.ShowDomain(31593)] = 81;
			generatorInstance[MenuItemOptions.ShowDomain(31596)] = 82;
			generatorInstance[MenuItemOptions.ShowDomain(31599)] = 83;
			generatorInstance[MenuItemOptions.ShowDomain(31602)] = 84;
			generatorInstance[MenuItemOptions.ShowDomain(31605)] = 85;
			generatorInstance[MenuItemOptions.ShowDomain(31608)] = 86;
			generatorInstance[MenuItemOptions.ShowDomain(31611)] = 87;
			generatorInstance[MenuItemOptions.ShowDomain(31614)] = 88;
			generatorInstance[MenuItemOptions.ShowDomain(31617)] = 89;
			generatorInstance[MenuItemOptions.ShowDomain(31620)] = 90;
			generatorInstance[MenuItemOptions.ShowDomain(31623)] = 91;
			generatorInstance[MenuItemOptions.ShowDomain(31642)] = 92;
			generatorInstance[MenuItemOptions.ShowDomain(31649)] = 93;
			generatorInstance[MenuItemOptions.ShowDomain(31670)] = 94;
			// ShowDomain(32041) first appears here with 95 and is called again for 97, 109, 111,
			// 112, 117 and 125. If it returns the same string each time, the key holds 95 only
			// until the next of those assignments. Traced through, the value goes 95, 97, 109,
			// 111, 112, 117 and ends at 125, so 95 and every middle value are left with no key.
			generatorInstance[MenuItemOptions.ShowDomain(32041)] = 95;
			generatorInstance[MenuItemOptions.ShowDomain(38015)] = 96;
			// Second use of ShowDomain(32041). If it returns the same string as before, this
			// overwrites 95 with 97 and adds no new entry, so the count does not grow.
			generatorInstance[MenuItemOptions.ShowDomain(32041)] = 97;
			generatorInstance[MenuItemOptions.ShowDomain(32054)] = 98;
			generatorInstance[MenuItemOptions.ShowDomain(31762)] = 99;
			generatorInstance[MenuItemOptions.ShowDomain(32083)] = 100;
			generatorInstance[MenuItemOptions.ShowDomain(32164)] = 101;
			generatorInstance[MenuItemOptions.ShowDomain(31961)] = 102;
			generatorInstance[MenuItemOptions.ShowDomain(31974)] = 103;
			generatorInstance[MenuItemOptions.ShowDomain(32251)] = 104;
			generatorInstance[MenuItemOptions.ShowDomain(32181)] = 105;
			generatorInstance[MenuItemOptions.ShowDomain(33275)] = 106;
			generatorInstance[MenuItemOptions.ShowDomain(31882)] = 107;
			generatorInstance[MenuItemOptions.ShowDomain(32483)] = 108;
			generatorInstance[MenuItemOptions.ShowDomain(32041)] = 109;
			generatorInstance[MenuItemOptions.ShowDomain(33388)] = 110;
			// This assignment and the next use the same argument, giving 111 then 112. If the
			// results are equal, 111 is overwritten at once and only 112 remains until the next
			// repeat.
			generatorInstance[MenuItemOptions.ShowDomain(32041)] = 111;
			generatorInstance[MenuItemOptions.ShowDomain(32041)] = 112;
			generatorInstance[MenuItemOptions.ShowDomain(31526)] = 113;
			generatorInstance[MenuItemOptions.ShowDomain(31031)] = 114;
			generatorInstance[MenuItemOptions.ShowDomain(31830)] = 115;
			generatorInstance[MenuItemOptions.ShowDomain(32108)] = 116;
			generatorInstance[MenuItemOptions.ShowDomain(32041)] = 117;
			generatorInstance[MenuItemOptions.ShowDomain(31948)] = 118;
			generatorInstance[MenuItemOptions.ShowDomain(32416)] = 119;
			generatorInstance[MenuItemOptions.ShowDomain(32272)] = 120;
			generatorInstance[MenuItemOptions.ShowDomain(32636)] = 121;
			generatorInstance[MenuItemOptions.ShowDomain(33740)] = 122;
			generatorInstance[MenuItemOptions.ShowDomain(31909)] = 123;
			generatorInstance[MenuItemOptions.ShowDomain(32561)] = 124;
			// Last of the repeated ShowDomain(32041) calls. If all of them return one string, that
			// string maps to 125 once the method finishes.
			generatorInstance[MenuItemOptions.ShowDomain(32041)] = 125;
			generatorInstance[MenuItemOptions.ShowDomain(33853)] = 126;
			generatorInstance[MenuItemOptions.ShowDomain(33369)] = 127;
			generatorInstance[MenuItemOptions.ShowDomain(31691)] = 128;
			generatorInstance[MenuItemOptions.ShowDomain(31712)] = 129;
			generatorInstance[MenuItemOptions.ShowDomain(31721)] = 130;
			generatorInstance[MenuItemOptions.ShowDomain(31790)] = 131;
			generatorInstance[MenuItemOptions.ShowDomain(31755)] = 132;
			generatorInstance[MenuItemOptions.ShowDomain(32741)] = 133;
			generatorInstance[MenuItemOptions.ShowDomain(31775)] = 134;
			generatorInstance[MenuItemOptions.ShowDomain(32326)] = 135;
			generatorInstance[MenuItemOptions.ShowDomain(32917)] = 136;
			generatorInstance[MenuItemOptions.ShowDomain(32434)] = 137;
			generatorInstance[MenuItemOptions.ShowDomain(31855)] = 138;
			generatorInstance[MenuItemOptions.ShowDomain(32610)] = 139;
			// Repeats the argument used for 13 near the top. If the returned string is equal, this
			// 140 becomes the stored value for that key.
			generatorInstance[MenuItemOptions.ShowDomain(31129)] = 140;
			generatorInstance[MenuItemOptions.ShowDomain(32834)] = 141;
			generatorInstance[MenuItemOptions.ShowDomain(32283)] = 142;
			generatorInstance[MenuItemOptions.ShowDomain(32760)] = 143;
			generatorInstance[MenuItemOptions.ShowDomain(32677)] = 144;
			generatorInstance[MenuItemOptions.ShowDomain(32811)] = 145;
			generatorInstance[MenuItemOptions.ShowDomain(32890)] = 146;
			generatorInstance[MenuItemOptions.ShowDomain(32240)] = 147;
			generatorInstance[MenuItemOptions.ShowDomain(32631)] = 148;
			generatorInstance[MenuItemOptions.ShowDomain(32022)] = 149;
			generatorInstance[MenuItemOptions.ShowDomain(31993)] = 150;
			generatorInstance[MenuItemOptions.ShowDomain(32352)] = 151;
			generatorInstance[MenuItemOptions.ShowDomain(32587)] = 152;
			generatorInstance[MenuItemOptions.ShowDomain(32488)] = 153;
			generatorInstance[MenuItemOptions.ShowDomain(32135)] = 154;
			generatorInstance[MenuItemOptions.ShowDomain(32707)] = 155;
			generatorInstance[MenuItemOptions.ShowDomain(32662)] = 156;
			generatorInstance[MenuItemOptions.ShowDomain(32784)] = 157;
			generatorInstance[MenuItemOptions.ShowDomain(32204)] = 158;
			generatorInstance[MenuItemOptions.ShowDomain(32991)] = 159;
			generatorInstance[MenuItemOptions.ShowDomain(32936)] = 160;
			generatorInstance[MenuItemOptions.ShowDomain(32949)] = 161;
			generatorInstance[MenuItemOptions.ShowDomain(33015)] = 162;
			generatorInstance[MenuItemOptions.ShowDomain(32972)] = 163;
			generatorInstance[MenuItemOptions.ShowDomain(33004)] = 164;
			generatorInstance[MenuItemOptions.ShowDomain(32429)] = 165;
			generatorInstance[MenuItemOptions.ShowDomain(33028)] = 166;
			generatorInstance[MenuItemOptions.ShowDomain(33100)] = 167;
			generatorInstance[MenuItemOptions.ShowDomain(33045)] = 168;
			generatorInstance[MenuItemOptions.ShowDomain(33058)] = 169;
			generatorInstance[MenuItemOptions.ShowDomain(33081)] = 170;
			generatorInstance[MenuItemOptions.ShowDomain(33168)] = 171;
			generatorInstance[MenuItemOptions.ShowDomain(33113)] = 172;
			generatorInstance[MenuItemOptions.ShowDomain(33126)] = 173;
			generatorInstance[MenuItemOptions.ShowDomain(33149)] = 174;
			generatorInstance[MenuItemOptions.ShowDomain(32655)] = 175;
			generatorInstance[MenuItemOptions.ShowDomain(33181)] = 176;
			generatorInstance[MenuItemOptions.ShowDomain(33249)] = 177;
			generatorInstance[MenuItemOptions.ShowDomain(33194)] = 178;
			generatorInstance[MenuItemOptions.ShowDomain(33207)] = 179;
			generatorInstance[MenuItemOptions.ShowDomain(33262)] = 180;
			generatorInstance[MenuItemOptions.ShowDomain(33230)] = 181;
			generatorInstance[MenuItemOptions.ShowDomain(32873)] = 182;
			generatorInstance[MenuItemOptions.ShowDomain(32470)] = 183;
			generatorInstance[MenuItemOptions.ShowDomain(33343)] = 184;
			generatorInstance[MenuItemOptions.ShowDomain(33288)] = 185;
			generatorInstance[MenuItemOptions.ShowDomain(33301)] = 186;
			generatorInstance[MenuItemOptions.ShowDomain(33324)] = 187;
			generatorInstance[MenuItemOptions.ShowDomain(33356)] = 188;
			generatorInstance[MenuItemOptions.ShowDomain(32696)] = 189;
			generatorInstance[MenuItemOptions.ShowDomain(32566)] = 190;
			generatorInstance[MenuItemOptions.ShowDomain(33456)] = 191;
			generatorInstance[MenuItemOptions.ShowDomain(33401)] = 192;
			generatorInstance[MenuItemOptions.ShowDomain(33414)] = 193;
			generatorInstance[MenuItemOptions.ShowDomain(33480)] = 194;
			generatorInstance[MenuItemOptions.ShowDomain(33437)] = 195;
			generatorInstance[MenuItemOptions.ShowDomain(33469)] = 196;
			generatorInstance[MenuItemOptions.ShowDomain(32513)] = 197;
			generatorInstance[MenuItemOptions.ShowDomain(33493)] = 198;
			generatorInstance[MenuItemOptions.ShowDomain(33565)] = 199;
			generatorInstance[MenuItemOptions.ShowDomain(33510)] = 200;
			generatorInstance[MenuItemOptions.ShowDomain(33523)] = 201;
			generatorInstance[MenuItemOptions.ShowDomain(33546)] = 202;
			generatorInstance[MenuItemOptions.ShowDomain(33633)] = 203;
			generatorInstance[MenuItemOptions.ShowDomain(33578)] = 204;
			generatorInstance[MenuItemOptions.ShowDomain(33591)] = 205;
			generatorInstance[MenuItemOptions.ShowDomain(33614)] = 206;
			generatorInstance[MenuItemOptions.ShowDomain(32866)] = 207;
			generatorInstance[MenuItemOptions.ShowDomain(33646)] = 208;
			generatorInstance[MenuItemOptions.ShowDomain(33714)] = 209;
			generatorInstance[MenuItemOptions.ShowDomain(33659)] = 210;
			generatorInstance[MenuItemOptions.ShowDomain(33672)] = 211;
			generatorInstance[MenuItemOptions.ShowDomain(33727)] = 212;
			generatorInstance[MenuItemOptions.ShowDomain(33695)] = 213;
			generatorInstance[MenuItemOptions.ShowDomain(32728)] = 214;
			generatorInstance[MenuItemOptions.ShowDomain(32548)] = 215;
			generatorInstance[MenuItemOptions.ShowDomain(33808)] = 216;
			generatorInstance[MenuItemOptions.ShowDomain(33753)] = 217;
			generatorInstance[MenuItemOptions.ShowDomain(33766)] = 218;
			generatorInstance[MenuItemOptions.ShowDomain(33789)] = 219;
			generatorInstance[MenuItemOptions.ShowDomain(33821)] = 220;
			generatorInstance[MenuItemOptions.ShowDomain(32773)] = 221;
			// Final assignment, value 222, so 223 assignments are made in all and values cover 0
			// through 222. The dictionary's Count equals 223 only if every ShowDomain result is
			// distinct; each repeated string lowers it by one.
			generatorInstance[MenuItemOptions.ShowDomain(33834)] = 222;
		}
	}
}
