/*
 * Builds a lookup table that maps symbol strings to integer codes from 0 to 223 and stores it in
 * the static field reasonHandle, which the rest of the partial class shares. Each key comes from
 * passing a numeric id to StoreLoader.SelectSymbol, so the text of the keys lives in that loader
 * and not in literals here. Attach has to run before anything reads reasonHandle, because until
 * then the field does not hold this table. Entries are written through the indexer and not with
 * Add, so a repeated key replaces the earlier code without throwing, and the last code written for
 * a key is the one a lookup returns.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class AssistantInfo : Menu
	{
		/// <summary>
		/// Attach is private and static, so only code inside AssistantInfo can call it. Each call
		/// replaces reasonHandle with a new dictionary, so a reference taken before a second call
		/// keeps pointing at the old table and does not see the new one.
		/// </summary>
		private static void Attach()
		{
			// The field is assigned before it is filled, so code that reads it during filling sees
			// a partial table. The default string comparer makes matching ordinal and
			// case-sensitive, so a lookup with differently cased text misses. If SelectSymbol
			// returned null for any id, the indexer would throw ArgumentNullException and leave
			// the table holding only the entries written before that line.
			reasonHandle = new Dictionary<string, int>();
			// Codes come from the order of these statements and not from the ids. The ids mostly
			// rise in the early rows but jump later, for example 31807 for code 7 between 31012
			// and 31052. Moving a line therefore changes which code its symbol gets, and any
			// stored or compared code would then mean a different symbol.
			reasonHandle[StoreLoader.SelectSymbol(30922)] = 0;
			reasonHandle[StoreLoader.SelectSymbol(30933)] = 1;
			reasonHandle[StoreLoader.SelectSymbol(30946)] = 2;
			reasonHandle[StoreLoader.SelectSymbol(30963)] = 3;
			reasonHandle[StoreLoader.SelectSymbol(30984)] = 4;
			reasonHandle[StoreLoader.SelectSymbol(30997)] = 5;
			reasonHandle[StoreLoader.SelectSymbol(31012)] = 6;
			reasonHandle[StoreLoader.SelectSymbol(31807)] = 7;
			reasonHandle[StoreLoader.SelectSymbol(31052)] = 8;
			reasonHandle[StoreLoader.SelectSymbol(31071)] = 9;
			reasonHandle[StoreLoader.SelectSymbol(31092)] = 10;
			reasonHandle[StoreLoader.SelectSymbol(31109)] = 11;
			reasonHandle[StoreLoader.SelectSymbol(31118)] = 12;
			// Id 31129 is written again with code 140 further down. If equal ids yield equal
			// strings, that later write replaces this one, so a lookup for this key returns 140
			// and no key holds 13.
			reasonHandle[StoreLoader.SelectSymbol(31129)] = 13;
			reasonHandle[StoreLoader.SelectSymbol(31142)] = 14;
			reasonHandle[StoreLoader.SelectSymbol(31155)] = 15;
			reasonHandle[StoreLoader.SelectSymbol(31166)] = 16;
			reasonHandle[StoreLoader.SelectSymbol(31175)] = 17;
			reasonHandle[StoreLoader.SelectSymbol(31182)] = 18;
			reasonHandle[StoreLoader.SelectSymbol(31189)] = 19;
			reasonHandle[StoreLoader.SelectSymbol(31200)] = 20;
			reasonHandle[StoreLoader.SelectSymbol(31209)] = 21;
			reasonHandle[StoreLoader.SelectSymbol(31218)] = 22;
			reasonHandle[StoreLoader.SelectSymbol(31225)] = 23;
			reasonHandle[StoreLoader.SelectSymbol(31236)] = 24;
			reasonHandle[StoreLoader.SelectSymbol(31247)] = 25;
			reasonHandle[StoreLoader.SelectSymbol(31256)] = 26;
			reasonHandle[StoreLoader.SelectSymbol(31267)] = 27;
			reasonHandle[StoreLoader.SelectSymbol(31286)] = 28;
			reasonHandle[StoreLoader.SelectSymbol(31295)] = 29;
			reasonHandle[StoreLoader.SelectSymbol(31306)] = 30;
			reasonHandle[StoreLoader.SelectSymbol(31321)] = 31;
			reasonHandle[StoreLoader.SelectSymbol(31338)] = 32;
			reasonHandle[StoreLoader.SelectSymbol(31343)] = 33;
			reasonHandle[StoreLoader.SelectSymbol(31346)] = 34;
			reasonHandle[StoreLoader.SelectSymbol(31349)] = 35;
			reasonHandle[StoreLoader.SelectSymbol(31352)] = 36;
			reasonHandle[StoreLoader.SelectSymbol(31355)] = 37;
			reasonHandle[StoreLoader.SelectSymbol(31358)] = 38;
			reasonHandle[StoreLoader.SelectSymbol(31361)] = 39;
			// The low ids 166 here and 163 for code 54 still get their codes from their position
			// in the sequence, like every other row.
			reasonHandle[StoreLoader.SelectSymbol(166)] = 40;
			reasonHandle[StoreLoader.SelectSymbol(31364)] = 41;
			reasonHandle[StoreLoader.SelectSymbol(31367)] = 42;
			reasonHandle[StoreLoader.SelectSymbol(31370)] = 43;
			reasonHandle[StoreLoader.SelectSymbol(31373)] = 44;
			reasonHandle[StoreLoader.SelectSymbol(31376)] = 45;
			reasonHandle[StoreLoader.SelectSymbol(31379)] = 46;
			reasonHandle[StoreLoader.SelectSymbol(31382)] = 47;
			reasonHandle[StoreLoader.SelectSymbol(31385)] = 48;
			reasonHandle[StoreLoader.SelectSymbol(31388)] = 49;
			reasonHandle[StoreLoader.SelectSymbol(31391)] = 50;
			reasonHandle[StoreLoader.SelectSymbol(31394)] = 51;
			reasonHandle[StoreLoader.SelectSymbol(31397)] = 52;
			reasonHandle[StoreLoader.SelectSymbol(31400)] = 53;
			reasonHandle[StoreLoader.SelectSymbol(163)] = 54;
			reasonHandle[StoreLoader.SelectSymbol(31403)] = 55;
			reasonHandle[StoreLoader.SelectSymbol(31406)] = 56;
			reasonHandle[StoreLoader.SelectSymbol(31409)] = 57;
			reasonHandle[StoreLoader.SelectSymbol(31412)] = 58;
			reasonHandle[StoreLoader.SelectSymbol(31415)] = 59;
			reasonHandle[StoreLoader.SelectSymbol(31438)] = 60;
			reasonHandle[StoreLoader.SelectSymbol(31457)] = 61;
			reasonHandle[StoreLoader.SelectSymbol(31482)] = 62;
			reasonHandle[StoreLoader.SelectSymbol(31505)] = 63;
			reasonHandle[StoreLoader.SelectSymbol(32229)] = 64;
			reasonHandle[StoreLoader.SelectSymbol(31545)] = 65;
			reasonHandle[StoreLoader.SelectSymbol(31548)] = 66;
			reasonHandle[StoreLoader.SelectSymbol(31551)] = 67;
			reasonHandle[StoreLoader.SelectSymbol(31554)] = 68;
			reasonHandle[StoreLoader.SelectSymbol(31557)] = 69;
			reasonHandle[StoreLoader.SelectSymbol(31560)] = 70;
			reasonHandle[StoreLoader.SelectSymbol(31563)] = 71;
			reasonHandle[StoreLoader.SelectSymbol(31566)] = 72;
			reasonHandle[StoreLoader.SelectSymbol(31569)] = 73;
			reasonHandle[StoreLoader.SelectSymbol(31572)] = 74;
			reasonHandle[StoreLoader.SelectSymbol(31575)] = 75;
			reasonHandle[StoreLoader.SelectSymbol(31578)] = 76;
			reasonHandle[StoreLoader.SelectSymbol(31581)] = 77;
			reasonHandle[StoreLoader.SelectSymbol(31584)] = 78;
			reasonHandle[StoreLoader.SelectSymbol(31587)] = 79;
			reasonHandle[StoreLoader.SelectSymbol(31590)] = 80;
			reasonHandle[StoreLoader.SelectSymbol(31593)] = 81;
			reasonHandle[StoreLoader.SelectSymbol(31596)] = 82;
			reasonHandle[StoreLoader.SelectSymbol(31599)] = 83;
			reasonHandle[StoreLoader.SelectSymbol(31602)] = 84;
			reasonHandle[StoreLoader.SelectSymbol(31605)] = 85;
			reasonHandle[StoreLoader.SelectSymbol(31608)] = 86;
			reasonHandle[StoreLoader.SelectSymbol(31611)] = 87;
			reasonHandle[StoreLoader.SelectSymbol(31614)] = 88;
			reasonHandle[StoreLoader.SelectSymbol(31617)] = 89;
			reasonHandle[StoreLoader.SelectSymbol(31620)] = 90;
			reasonHandle[StoreLoader.SelectSymbol(31623)] = 91;
			reasonHandle[StoreLoader.SelectSymbol(31642)] = 92;
			reasonHandle[StoreLoader.SelectSymbol(31649)] = 93;
			reasonHandle[StoreLoader.SelectSymbol(31670)] = 94;
			// Id 32041 is written here for 95 and again for 97, 109, 111, 112, 117 and 125. If
			// SelectSymbol returns the same string for the same id, each write replaces the one
			// before it. The key then ends up holding 125, and codes 95, 97, 109, 111, 112 and 117
			// appear as no value in the table.
			reasonHandle[StoreLoader.SelectSymbol(32041)] = 95;
			// Keys from different ids can still collide if SelectSymbol returns equal text for
			// them. In that case the later row wins in the same way, and the earlier code becomes
			// unreachable through the key.
			reasonHandle[StoreLoader.SelectSymbol(38015)] = 96;
			reasonHandle[StoreLoader.SelectSymbol(32041)] = 97;
			reasonHandle[StoreLoader.SelectSymbol(32054)] = 98;
			reasonHandle[StoreLoader.SelectSymbol(31762)] = 99;
			reasonHandle[StoreLoader.SelectSymbol(32083)] = 100;
			reasonHandle[StoreLoader.SelectSymbol(32164)] = 101;
			reasonHandle[StoreLoader.SelectSymbol(31961)] = 102;
			reasonHandle[StoreLoader.SelectSymbol(31974)] = 103;
			reasonHandle[StoreLoader.SelectSymbol(32251)] = 104;
			reasonHandle[StoreLoader.SelectSymbol(32181)] = 105;
			reasonHandle[StoreLoader.SelectSymbol(33275)] = 106;
			reasonHandle[StoreLoader.SelectSymbol(31882)] = 107;
			reasonHandle[StoreLoader.SelectSymbol(32483)] = 108;
			// This is the third write of the 32041 key. Its code 109 survives only until the write
			// for 111 two rows down.
			reasonHandle[StoreLoader.SelectSymbol(32041)] = 109;
			reasonHandle[StoreLoader.SelectSymbol(33388)] = 110;
			reasonHandle[StoreLoader.SelectSymbol(32041)] = 111;
			reasonHandle[StoreLoader.SelectSymbol(32041)] = 112;
			reasonHandle[StoreLoader.SelectSymbol(31526)] = 113;
			reasonHandle[StoreLoader.SelectSymbol(31031)] = 114;
			reasonHandle[StoreLoader.SelectSymbol(31830)] = 115;
			reasonHandle[StoreLoader.SelectSymbol(32108)] = 116;
			reasonHandle[StoreLoader.SelectSymbol(32041)] = 117;
			reasonHandle[StoreLoader.SelectSymbol(31948)] = 118;
			reasonHandle[StoreLoader.SelectSymbol(32416)] = 119;
			reasonHandle[StoreLoader.SelectSymbol(32272)] = 120;
			reasonHandle[StoreLoader.SelectSymbol(32636)] = 121;
			reasonHandle[StoreLoader.SelectSymbol(33740)] = 122;
			reasonHandle[StoreLoader.SelectSymbol(31909)] = 123;
			reasonHandle[StoreLoader.SelectSymbol(32561)] = 124;
			// This is the last write of the 32041 key, so under equal strings for equal ids, 125
			// is the code a lookup for that key returns.
			reasonHandle[StoreLoader.SelectSymbol(32041)] = 125;
			reasonHandle[StoreLoader.SelectSymbol(33853)] = 126;
			reasonHandle[StoreLoader.SelectSymbol(33369)] = 127;
			reasonHandle[StoreLoader.SelectSymbol(31691)] = 128;
			reasonHandle[StoreLoader.SelectSymbol(31712)] = 129;
			reasonHandle[StoreLoader.SelectSymbol(31721)] = 130;
			reasonHandle[StoreLoader.SelectSymbol(31790)] = 131;
			reasonHandle[StoreLoader.SelectSymbol(31755)] = 132;
			reasonHandle[StoreLoader.SelectSymbol(32741)] = 133;
			reasonHandle[StoreLoader.SelectSymbol(31775)] = 134;
			reasonHandle[StoreLoader.SelectSymbol(32326)] = 135;
			reasonHandle[StoreLoader.SelectSymbol(32917)] = 136;
			reasonHandle[StoreLoader.SelectSymbol(32434)] = 137;
			reasonHandle[StoreLoader.SelectSymbol(31855)] = 138;
			reasonHandle[StoreLoader.SelectSymbol(32610)] = 139;
			// This second write of the 31129 key sets its final code to 140, assuming equal ids
			// give equal strings.
			reasonHandle[StoreLoader.SelectSymbol(31129)] = 140;
			reasonHandle[StoreLoader.SelectSymbol(32834)] = 141;
			reasonHandle[StoreLoader.SelectSymbol(32283)] = 142;
			reasonHandle[StoreLoader.SelectSymbol(32760)] = 143;
			reasonHandle[StoreLoader.SelectSymbol(32677)] = 144;
			reasonHandle[StoreLoader.SelectSymbol(32811)] = 145;
			reasonHandle[StoreLoader.SelectSymbol(32890)] = 146;
			reasonHandle[StoreLoader.SelectSymbol(32240)] = 147;
			reasonHandle[StoreLoader.SelectSymbol(32631)] = 148;
			reasonHandle[StoreLoader.SelectSymbol(32022)] = 149;
			reasonHandle[StoreLoader.SelectSymbol(31993)] = 150;
			reasonHandle[StoreLoader.SelectSymbol(32352)] = 151;
			reasonHandle[StoreLoader.SelectSymbol(32587)] = 152;
			reasonHandle[StoreLoader.SelectSymbol(32488)] = 153;
			reasonHandle[StoreLoader.SelectSymbol(32135)] = 154;
			reasonHandle[StoreLoader.SelectSymbol(32707)] = 155;
			reasonHandle[StoreLoader.SelectSymbol(32662)] = 156;
			reasonHandle[StoreLoader.SelectSymbol(32784)] = 157;
			reasonHandle[StoreLoader.SelectSymbol(32204)] = 158;
			reasonHandle[StoreLoader.SelectSymbol(32991)] = 159;
			reasonHandle[StoreLoader.SelectSymbol(32936)] = 160;
			reasonHandle[StoreLoader.SelectSymbol(32949)] = 161;
			reasonHandle[StoreLoader.SelectSymbol(33015)] = 162;
			reasonHandle[StoreLoader.SelectSymbol(32972)] = 163;
			reasonHandle[StoreLoader.SelectSymbol(33004)] = 164;
			reasonHandle[StoreLoader.SelectSymbol(32429)] = 165;
			reasonHandle[StoreLoader.SelectSymbol(33028)] = 166;
			reasonHandle[StoreLoader.SelectSymbol(33100)] = 167;
			reasonHandle[StoreLoader.SelectSymbol(33045)] = 168;
			reasonHandle[StoreLoader.SelectSymbol(33058)] = 169;
			reasonHandle[StoreLoader.SelectSymbol(33081)] = 170;
			reasonHandle[StoreLoader.SelectSymbol(33168)] = 171;
			reasonHandle[StoreLoader.SelectSymbol(33113)] = 172;
			reasonHandle[StoreLoader.SelectSymbol(33126)] = 173;
			reasonHandle[StoreLoader.SelectSymbol(33149)] = 174;
			reasonHandle[StoreLoader.SelectSymbol(32655)] = 175;
			reasonHandle[StoreLoader.SelectSymbol(33181)] = 176;
			reasonHandle[StoreLoader.SelectSymbol(33249)] = 177;
			reasonHandle[StoreLoader.SelectSymbol(33194)] = 178;
			reasonHandle[StoreLoader.SelectSymbol(33207)] = 179;
			reasonHandle[StoreLoader.SelectSymbol(33262)] = 180;
			reasonHandle[StoreLoader.SelectSymbol(33230)] = 181;
			reasonHandle[StoreLoader.SelectSymbol(32873)] = 182;
			reasonHandle[StoreLoader.SelectSymbol(32470)] = 183;
			reasonHandle[StoreLoader.SelectSymbol(33343)] = 184;
			reasonHandle[StoreLoader.SelectSymbol(33288)] = 185;
			reasonHandle[StoreLoader.SelectSymbol(33301)] = 186;
			reasonHandle[StoreLoader.SelectSymbol(33324)] = 187;
			reasonHandle[StoreLoader.SelectSymbol(33356)] = 188;
			reasonHandle[StoreLoader.SelectSymbol(32696)] = 189;
			reasonHandle[StoreLoader.SelectSymbol(32566)] = 190;
			reasonHandle[StoreLoader.SelectSymbol(33456)] = 191;
			reasonHandle[StoreLoader.SelectSymbol(33401)] = 192;
			reasonHandle[StoreLoader.SelectSymbol(33414)] = 193;
			reasonHandle[StoreLoader.SelectSymbol(33480)] = 194;
			reasonHandle[StoreLoader.SelectSymbol(33437)] = 195;
			reasonHandle[StoreLoader.SelectSymbol(33469)] = 196;
			reasonHandle[StoreLoader.SelectSymbol(32513)] = 197;
			reasonHandle[StoreLoader.SelectSymbol(33493)] = 198;
			reasonHandle[StoreLoader.SelectSymbol(33565)] = 199;
			reasonHandle[StoreLoader.SelectSymbol(33510)] = 200;
			reasonHandle[StoreLoader.SelectSymbol(33523)] = 201;
			reasonHandle[StoreLoader.SelectSymbol(33546)] = 202;
			reasonHandle[StoreLoader.SelectSymbol(33633)] = 203;
			reasonHandle[StoreLoader.SelectSymbol(33578)] = 204;
			reasonHandle[StoreLoader.SelectSymbol(33591)] = 205;
			reasonHandle[StoreLoader.SelectSymbol(33614)] = 206;
			reasonHandle[StoreLoader.SelectSymbol(32866)] = 207;
			reasonHandle[StoreLoader.SelectSymbol(33646)] = 208;
			reasonHandle[StoreLoader.SelectSymbol(33714)] = 209;
			reasonHandle[StoreLoader.SelectSymbol(33659)] = 210;
			reasonHandle[StoreLoader.SelectSymbol(33672)] = 211;
			reasonHandle[StoreLoader.SelectSymbol(33727)] = 212;
			reasonHandle[StoreLoader.SelectSymbol(33695)] = 213;
			reasonHandle[StoreLoader.SelectSymbol(32728)] = 214;
			reasonHandle[StoreLoader.SelectSymbol(32548)] = 215;
			reasonHandle[StoreLoader.SelectSymbol(33808)] = 216;
			reasonHandle[StoreLoader.SelectSymbol(33753)] = 217;
			reasonHandle[StoreLoader.SelectSymbol(33766)] = 218;
			reasonHandle[StoreLoader.SelectSymbol(33789)] = 219;
			reasonHandle[StoreLoader.SelectSymbol(33821)] = 220;
			reasonHandle[StoreLoader.SelectSymbol(32773)] = 221;
			reasonHandle[StoreLoader.SelectSymbol(33834)] = 222;
			// Codes stop at 223, so every value read from the table lies between 0 and 223.
			// Because of the overwrites above, the table holds fewer than 224 entries, and some
			// numbers in that range have no key. Code that scans values or expects one key per
			// code has to allow for these gaps.
			reasonHandle[StoreLoader.SelectSymbol(32855)] = 223;
		}
	}
}
