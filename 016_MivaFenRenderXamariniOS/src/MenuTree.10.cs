/*
 * Builds a lookup table from strings to small integer codes, storing it in the static field
 * idHandle. Keys come from ServerFactory.QuoteComponent, and values count up from 0 to 222 in the
 * order the lines are written. Each run replaces the whole dictionary, so entries added to an
 * earlier instance are dropped and later readers of idHandle see only this table. Keys are written
 * through the indexer rather than Add, so a repeated key overwrites its earlier value instead of
 * throwing. Within this file idHandle is assigned only here, so code that reads it depends on this
 * method having run first.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class MenuTree : ImageProvider
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its whole effect is the new value of idHandle.
		/// Being private and static, it can only be called from inside MenuTree and uses no
		/// instance state.
		/// </summary>
		private static void DisposeDockingPane()
		{
			// A fresh dictionary with the default comparer, so keys match by ordinal,
			// case-sensitive string equality. The field is assigned before it is filled, so while
			// the following lines run, idHandle already points at the new, partly filled object.
			idHandle = new Dictionary<string, int>();
			// Each line pairs the string returned for one numeric argument with the next code in
			// sequence. The code is the line's position in the list and is not derived from the
			// argument. For example, this first key gets 0 and the key from 30933 gets 1.
			idHandle[ServerFactory.QuoteComponent(30922)] = 0;
			idHandle[ServerFactory.QuoteComponent(30933)] = 1;
			idHandle[ServerFactory.QuoteComponent(30946)] = 2;
			idHandle[ServerFactory.QuoteComponent(30963)] = 3;
			idHandle[ServerFactory.QuoteComponent(30984)] = 4;
			idHandle[ServerFactory.QuoteComponent(30997)] = 5;
			idHandle[ServerFactory.QuoteComponent(31012)] = 6;
			// Most arguments rise in order, but this one and several below do not. Only the
			// written order decides which code a key gets. Every value is a literal, so inserting
			// or moving a line does not renumber the ones after it; they must be kept in step by
			// hand.
			idHandle[ServerFactory.QuoteComponent(31807)] = 7;
			idHandle[ServerFactory.QuoteComponent(31052)] = 8;
			idHandle[ServerFactory.QuoteComponent(31071)] = 9;
			idHandle[ServerFactory.QuoteComponent(31092)] = 10;
			idHandle[ServerFactory.QuoteComponent(31109)] = 11;
			idHandle[ServerFactory.QuoteComponent(31118)] = 12;
			idHandle[ServerFactory.QuoteComponent(31129)] = 13;
			idHandle[ServerFactory.QuoteComponent(31142)] = 14;
			idHandle[ServerFactory.QuoteComponent(31155)] = 15;
			idHandle[ServerFactory.QuoteComponent(31166)] = 16;
			idHandle[ServerFactory.QuoteComponent(31175)] = 17;
			idHandle[ServerFactory.QuoteComponent(31182)] = 18;
			idHandle[ServerFactory.QuoteComponent(31189)] = 19;
			idHandle[ServerFactory.QuoteComponent(31200)] = 20;
			idHandle[ServerFactory.QuoteComponent(31209)] = 21;
			idHandle[ServerFactory.QuoteComponent(31218)] = 22;
			idHandle[ServerFactory.QuoteComponent(31225)] = 23;
			idHandle[ServerFactory.QuoteComponent(31236)] = 24;
			idHandle[ServerFactory.QuoteComponent(31247)] = 25;
			idHandle[ServerFactory.QuoteComponent(31256)] = 26;
			idHandle[ServerFactory.QuoteComponent(31267)] = 27;
			idHandle[ServerFactory.QuoteComponent(31286)] = 28;
			idHandle[ServerFactory.QuoteComponent(31295)] = 29;
			idHandle[ServerFactory.QuoteComponent(31306)] = 30;
			idHandle[ServerFactory.QuoteComponent(31321)] = 31;
			idHandle[ServerFactory.QuoteComponent(31338)] = 32;
			idHandle[ServerFactory.QuoteComponent(31343)] = 33;
			idHandle[ServerFactory.QuoteComponent(31346)] = 34;
			idHandle[ServerFactory.QuoteComponent(31349)] = 35;
			idHandle[ServerFactory.QuoteComponent(31352)] = 36;
			idHandle[ServerFactory.QuoteComponent(31355)] = 37;
			idHandle[ServerFactory.QuoteComponent(31358)] = 38;
			idHandle[ServerFactory.QuoteComponent(31361)] = 39;
			// Small arguments such as 166 here, and 163 further down, sit among the five-digit
			// ones and are handled exactly like the rest.
			idHandle[ServerFactory.QuoteComponent(166)] = 40;
			idHandle[ServerFactory.QuoteComponent(31364)] = 41;
			idHandle[ServerFactory.QuoteComponent(31367)] = 42;
			idHandle[ServerFactory.QuoteComponent(31370)] = 43;
			idHandle[ServerFactory.QuoteComponent(31373)] = 44;
			idHandle[ServerFactory.QuoteComponent(31376)] = 45;
			idHandle[ServerFactory.QuoteComponent(31379)] = 46;
			idHandle[ServerFactory.QuoteComponent(31382)] = 47;
			idHandle[ServerFactory.QuoteComponent(31385)] = 48;
			idHandle[ServerFactory.QuoteComponent(31388)] = 49;
			idHandle[ServerFactory.QuoteComponent(31391)] = 50;
			idHandle[ServerFactory.QuoteComponent(31394)] = 51;
			idHandle[ServerFactory.QuoteComponent(31397)] = 52;
			idHandle[ServerFactory.QuoteComponent(31400)] = 53;
			idHandle[ServerFactory.QuoteComponent(163)] = 54;
			idHandle[ServerFactory.QuoteComponent(31403)] = 55;
			idHandle[ServerFactory.QuoteComponent(31406)] = 56;
			idHandle[ServerFactory.QuoteComponent(31409)] = 57;
			idHandle[ServerFactory.QuoteComponent(31412)] = 58;
			idHandle[ServerFactory.QuoteComponent(31415)] = 59;
			idHandle[ServerFactory.QuoteComponent(31438)] = 60;
			idHandle[ServerFactory.QuoteComponent(31457)] = 61;
			idHandle[ServerFactory.QuoteComponent(31482)] = 62;
			idHandle[ServerFactory.QuoteComponent(31505)] = 63;
			idHandle[ServerFactory.QuoteComponent(32229)] = 64;
			idHandle[ServerFactory.QuoteComponent(31545)] = 65;
			idHandle[ServerFactory.QuoteComponent(31548)] = 66;
			idHandle[ServerFactory.QuoteComponent(31551)] = 67;
			idHandle[ServerFactory.QuoteComponent(31554)] = 68;
			idHandle[ServerFactory.QuoteComponent(31557)] = 69;
			idHandle[ServerFactory.QuoteComponent(31560)] = 70;
			idHandle[ServerFactory.QuoteComponent(31563)] = 71;
			idHandle[ServerFactory.QuoteComponent(31566)] = 72;
			idHandle[ServerFactory.QuoteComponent(31569)] = 73;
			idHandle[ServerFactory.QuoteComponent(31572)] = 74;
			idHandle[ServerFactory.QuoteComponent(31575)] = 75;
			idHandle[ServerFactory.QuoteComponent(31578)] = 76;
			idHandle[ServerFactory.QuoteComponent(31581)] = 77;
			idHandle[ServerFactory.QuoteComponent(31584)] = 78;
			idHandle[ServerFactory.QuoteComponent(31587)] = 79;
			idHandle[ServerFactory.QuoteComponent(31590)] = 80;
			idHandle[ServerFactory.QuoteComponent(31593)] = 81;
			idHandle[ServerFactory.QuoteComponent(31596)] = 82;
			idHandle[ServerFactory.QuoteComponent(31599)] = 83;
			idHandle[ServerFactory.QuoteComponent(31602)] = 84;
			idHandle[ServerFactory.QuoteComponent(31605)] = 85;
			idHandle[ServerFactory.QuoteComponent(31608)] = 86;
			idHandle[ServerFactory.QuoteComponent(31611)] = 87;
			idHandle[ServerFactory.QuoteComponent(31614)] = 88;
			idHandle[ServerFactory.QuoteComponent(31617)] = 89;
			idHandle[ServerFactory.QuoteComponent(31620)] = 90;
			idHandle[ServerFactory.QuoteComponent(31623)] = 91;
			idHandle[ServerFactory.QuoteComponent(31642)] = 92;
			idHandle[ServerFactory.QuoteComponent(31649)] = 93;
			idHandle[ServerFactory.QuoteComponent(31670)] = 94;
			// This is the first of several lines that pass 32041. Because the indexer is used,
			// each later line that yields the same string replaces this 95 rather than adding a
			// new entry.
			idHandle[ServerFactory.QuoteComponent(32041)] = 95;
			idHandle[ServerFactory.QuoteComponent(38015)] = 96;
			// Same argument as two lines up. If QuoteComponent returns equal strings for equal
			// arguments, the entry now holds 97, and 95 can no longer be reached through that key.
			idHandle[ServerFactory.QuoteComponent(32041)] = 97;
			idHandle[ServerFactory.QuoteComponent(32054)] = 98;
			idHandle[ServerFactory.QuoteComponent(31762)] = 99;
			idHandle[ServerFactory.QuoteComponent(32083)] = 100;
			idHandle[ServerFactory.QuoteComponent(32164)] = 101;
			idHandle[ServerFactory.QuoteComponent(31961)] = 102;
			idHandle[ServerFactory.QuoteComponent(31974)] = 103;
			idHandle[ServerFactory.QuoteComponent(32251)] = 104;
			idHandle[ServerFactory.QuoteComponent(32181)] = 105;
			idHandle[ServerFactory.QuoteComponent(33275)] = 106;
			idHandle[ServerFactory.QuoteComponent(31882)] = 107;
			idHandle[ServerFactory.QuoteComponent(32483)] = 108;
			idHandle[ServerFactory.QuoteComponent(32041)] = 109;
			idHandle[ServerFactory.QuoteComponent(33388)] = 110;
			idHandle[ServerFactory.QuoteComponent(32041)] = 111;
			// Two repeats in a row: after this line the shared key holds 112, and the 111 written
			// just above is already gone.
			idHandle[ServerFactory.QuoteComponent(32041)] = 112;
			idHandle[ServerFactory.QuoteComponent(31526)] = 113;
			idHandle[ServerFactory.QuoteComponent(31031)] = 114;
			idHandle[ServerFactory.QuoteComponent(31830)] = 115;
			idHandle[ServerFactory.QuoteComponent(32108)] = 116;
			idHandle[ServerFactory.QuoteComponent(32041)] = 117;
			idHandle[ServerFactory.QuoteComponent(31948)] = 118;
			idHandle[ServerFactory.QuoteComponent(32416)] = 119;
			idHandle[ServerFactory.QuoteComponent(32272)] = 120;
			idHandle[ServerFactory.QuoteComponent(32636)] = 121;
			idHandle[ServerFactory.QuoteComponent(33740)] = 122;
			idHandle[ServerFactory.QuoteComponent(31909)] = 123;
			idHandle[ServerFactory.QuoteComponent(32561)] = 124;
			// This is the last write for 32041, so when the repeated arguments yield the same
			// string, the key ends at 125. The earlier 95, 97, 109, 111, 112 and 117 then appear
			// nowhere in the table. Counting those six overwrites, the finished dictionary holds
			// at most 217 entries for 223 assignments.
			idHandle[ServerFactory.QuoteComponent(32041)] = 125;
			// After this point 32041 is not passed again, and each line adds one key. A value such
			// as 126 reflects the line's position, not how many entries the dictionary holds.
			idHandle[ServerFactory.QuoteComponent(33853)] = 126;
			idHandle[ServerFactory.QuoteComponent(33369)] = 127;
			idHandle[ServerFactory.QuoteComponent(31691)] = 128;
			idHandle[ServerFactory.QuoteComponent(31712)] = 129;
			idHandle[ServerFactory.QuoteComponent(31721)] = 130;
			idHandle[ServerFactory.QuoteComponent(31790)] = 131;
			idHandle[ServerFactory.QuoteComponent(31755)] = 132;
			idHandle[ServerFactory.QuoteComponent(32741)] = 133;
			idHandle[ServerFactory.QuoteComponent(31775)] = 134;
			idHandle[ServerFactory.QuoteComponent(32326)] = 135;
			idHandle[ServerFactory.QuoteComponent(32917)] = 136;
			idHandle[ServerFactory.QuoteComponent(32434)] = 137;
			idHandle[ServerFactory.QuoteComponent(31855)] = 138;
			idHandle[ServerFactory.QuoteComponent(32610)] = 139;
			idHandle[ServerFactory.QuoteComponent(32855)] = 140;
			idHandle[ServerFactory.QuoteComponent(32834)] = 141;
			idHandle[ServerFactory.QuoteComponent(32283)] = 142;
			idHandle[ServerFactory.QuoteComponent(32760)] = 143;
			idHandle[ServerFactory.QuoteComponent(32677)] = 144;
			idHandle[ServerFactory.QuoteComponent(32811)] = 145;
			idHandle[ServerFactory.QuoteComponent(32890)] = 146;
			idHandle[ServerFactory.QuoteComponent(32240)] = 147;
			idHandle[ServerFactory.QuoteComponent(32631)] = 148;
			idHandle[ServerFactory.QuoteComponent(32022)] = 149;
			idHandle[ServerFactory.QuoteComponent(31993)] = 150;
			idHandle[ServerFactory.QuoteComponent(32352)] = 151;
			idHandle[ServerFactory.QuoteComponent(32587)] = 152;
			idHandle[ServerFactory.QuoteComponent(32488)] = 153;
			idHandle[ServerFactory.QuoteComponent(32135)] = 154;
			idHandle[ServerFactory.QuoteComponent(32707)] = 155;
			idHandle[ServerFactory.QuoteComponent(32662)] = 156;
			idHandle[ServerFactory.QuoteComponent(32784)] = 157;
			idHandle[ServerFactory.QuoteComponent(32204)] = 158;
			// Arguments in this stretch jump back and forth, for example 32991 and then 32936. A
			// lookup result depends only on which string is found, and nothing here tests the
			// range or order of keys or values.
			idHandle[ServerFactory.QuoteComponent(32991)] = 159;
			idHandle[ServerFactory.QuoteComponent(32936)] = 160;
			idHandle[ServerFactory.QuoteComponent(32949)] = 161;
			idHandle[ServerFactory.QuoteComponent(33015)] = 162;
			idHandle[ServerFactory.QuoteComponent(32972)] = 163;
			idHandle[ServerFactory.QuoteComponent(33004)] = 164;
			idHandle[ServerFactory.QuoteComponent(32429)] = 165;
			idHandle[ServerFactory.QuoteComponent(33028)] = 166;
			idHandle[ServerFactory.QuoteComponent(33100)] = 167;
			idHandle[ServerFactory.QuoteComponent(33045)] = 168;
			idHandle[ServerFactory.QuoteComponent(33058)] = 169;
			idHandle[ServerFactory.QuoteComponent(33081)] = 170;
			idHandle[ServerFactory.QuoteComponent(33168)] = 171;
			idHandle[ServerFactory.QuoteComponent(33113)] = 172;
			idHandle[ServerFactory.QuoteComponent(33126)] = 173;
			idHandle[ServerFactory.QuoteComponent(33149)] = 174;
			idHandle[ServerFactory.QuoteComponent(32655)] = 175;
			idHandle[ServerFactory.QuoteComponent(33181)] = 176;
			idHandle[ServerFactory.QuoteComponent(33249)] = 177;
			idHandle[ServerFactory.QuoteComponent(33194)] = 178;
			idHandle[ServerFactory.QuoteComponent(33207)] = 179;
			idHandle[ServerFactory.QuoteComponent(33262)] = 180;
			idHandle[ServerFactory.QuoteComponent(33230)] = 181;
			idHandle[ServerFactory.QuoteComponent(32873)] = 182;
			idHandle[ServerFactory.QuoteComponent(32470)] = 183;
			idHandle[ServerFactory.QuoteComponent(33343)] = 184;
			idHandle[ServerFactory.QuoteComponent(33288)] = 185;
			idHandle[ServerFactory.QuoteComponent(33301)] = 186;
			idHandle[ServerFactory.QuoteComponent(33324)] = 187;
			idHandle[ServerFactory.QuoteComponent(33356)] = 188;
			idHandle[ServerFactory.QuoteComponent(32696)] = 189;
			idHandle[ServerFactory.QuoteComponent(32566)] = 190;
			idHandle[ServerFactory.QuoteComponent(33456)] = 191;
			idHandle[ServerFactory.QuoteComponent(33401)] = 192;
			idHandle[ServerFactory.QuoteComponent(33414)] = 193;
			idHandle[ServerFactory.QuoteComponent(33480)] = 194;
			idHandle[ServerFactory.QuoteComponent(33437)] = 195;
			idHandle[ServerFactory.QuoteComponent(33469)] = 196;
			idHandle[ServerFactory.QuoteComponent(32513)] = 197;
			idHandle[ServerFactory.QuoteComponent(33493)] = 198;
			idHandle[ServerFactory.QuoteComponent(33565)] = 199;
			idHandle[ServerFactory.QuoteComponent(33510)] = 200;
			idHandle[ServerFactory.QuoteComponent(33523)] = 201;
			idHandle[ServerFactory.QuoteComponent(33546)] = 202;
			idHandle[ServerFactory.QuoteComponent(33633)] = 203;
			idHandle[ServerFactory.QuoteComponent(33578)] = 204;
			idHandle[ServerFactory.QuoteComponent(33591)] = 205;
			idHandle[ServerFactory.QuoteComponent(33614)] = 206;
			idHandle[ServerFactory.QuoteComponent(32866)] = 207;
			idHandle[ServerFactory.QuoteComponent(33646)] = 208;
			idHandle[ServerFactory.QuoteComponent(33714)] = 209;
			idHandle[ServerFactory.QuoteComponent(33659)] = 210;
			idHandle[ServerFactory.QuoteComponent(33672)] = 211;
			idHandle[ServerFactory.QuoteComponent(33727)] = 212;
			idHandle[ServerFactory.QuoteComponent(33695)] = 213;
			idHandle[ServerFactory.QuoteComponent(32728)] = 214;
			idHandle[ServerFactory.QuoteComponent(32548)] = 215;
			idHandle[ServerFactory.QuoteComponent(33808)] = 216;
			idHandle[ServerFactory.QuoteComponent(33753)] = 217;
			idHandle[ServerFactory.QuoteComponent(33766)] = 218;
			idHandle[ServerFactory.QuoteComponent(33789)] = 219;
			idHandle[ServerFactory.QuoteComponent(33821)] = 220;
			idHandle[ServerFactory.QuoteComponent(32773)] = 221;
			// The final entry gives the largest code, 222, so every value stored lies between 0
			// and 222. A string not produced by any of these lines has no entry at all, and the
			// table supplies no default value for it.
			idHandle[ServerFactory.QuoteComponent(33834)] = 222;
		}
	}
}
