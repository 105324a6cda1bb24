using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	//##############################################################################################
	
	internal partial class ActionFactory : LineDesigner
	{
		/// <summary>
		/// Builds the table that maps each string returned by StreamSettings.UpdateDisk to a token
		/// id from 0 to 222. Ids follow source order, but the table does not hold 223 entries,
		/// because several keys repeat. Entries are set with the indexer, not Add, so a repeated
		/// key never throws; the later assignment replaces the earlier id. Any code that looks up a
		/// string gets the last id written for it. Earlier ids that share that key cannot be
		/// reached through this table.
		/// </summary>
		static void CheckRegistry()
		{
			// A new dictionary is assigned on each call rather than clearing the old one. Code
			// that kept a reference to the earlier table goes on seeing the earlier contents. The
			// default comparer is used, so lookups are ordinal and case-sensitive. If UpdateDisk
			// returns null for any argument, the indexer throws ArgumentNullException and the
			// table is left partly filled.
			idToken = new Dictionary<string, int>();
			idToken[StreamSettings.UpdateDisk(30922)] = 0;
			idToken[StreamSettings.UpdateDisk(30933)] = 1;
			idToken[StreamSettings.UpdateDisk(30946)] = 2;
			idToken[StreamSettings.UpdateDisk(30963)] = 3;
			idToken[StreamSettings.UpdateDisk(30984)] = 4;
			idToken[StreamSettings.UpdateDisk(30997)] = 5;
			idToken[StreamSettings.UpdateDisk(31012)] = 6;
			// The argument here is out of ascending order with its neighbours. Only the returned
			// string matters for the key; the argument's position has no effect on the id.
			idToken[StreamSettings.UpdateDisk(31807)] = 7;
			idToken[StreamSettings.UpdateDisk(31052)] = 8;
			idToken[StreamSettings.UpdateDisk(31071)] = 9;
			idToken[StreamSettings.UpdateDisk(31092)] = 10;
			idToken[StreamSettings.UpdateDisk(31109)] = 11;
			idToken[StreamSettings.UpdateDisk(31118)] = 12;
			// The key written here is written again at id 140 with the same argument. Lookups of
			// this string therefore yield 140, not 13.
			idToken[StreamSettings.UpdateDisk(31129)] = 13;
			idToken[StreamSettings.UpdateDisk(31142)] = 14;
			idToken[StreamSettings.UpdateDisk(31155)] = 15;
			idToken[StreamSettings.UpdateDisk(31166)] = 16;
			idToken[StreamSettings.UpdateDisk(31175)] = 17;
			idToken[StreamSettings.UpdateDisk(31182)] = 18;
			idToken[StreamSettings.UpdateDisk(31189)] = 19;
			idToken[StreamSettings.UpdateDisk(31200)] = 20;
			idToken[StreamSettings.UpdateDisk(31209)] = 21;
			idToken[StreamSettings.UpdateDisk(31218)] = 22;
			idToken[StreamSettings.UpdateDisk(31225)] = 23;
			idToken[StreamSettings.UpdateDisk(31236)] = 24;
			idToken[StreamSettings.UpdateDisk(31247)] = 25;
			idToken[StreamSettings.UpdateDisk(31256)] = 26;
			idToken[StreamSettings.UpdateDisk(31267)] = 27;
			idToken[StreamSettings.UpdateDisk(31286)] = 28;
			idToken[StreamSettings.UpdateDisk(31295)] = 29;
			idToken[StreamSettings.UpdateDisk(31306)] = 30;
			idToken[StreamSettings.UpdateDisk(31321)] = 31;
			idToken[StreamSettings.UpdateDisk(31338)] = 32;
			idToken[StreamSettings.UpdateDisk(31343)] = 33;
			idToken[StreamSettings.UpdateDisk(31346)] = 34;
			idToken[StreamSettings.UpdateDisk(31349)] = 35;
			idToken[StreamSettings.UpdateDisk(31352)] = 36;
			idToken[StreamSettings.UpdateDisk(31355)] = 37;
			idToken[StreamSettings.UpdateDisk(31358)] = 38;
			idToken[StreamSettings.UpdateDisk(31361)] = 39;
			// Small arguments such as this one and the one at id 54 sit among much larger ones.
			// The id still comes only from the position in this list.
			idToken[StreamSettings.UpdateDisk(166)] = 40;
			idToken[StreamSettings.UpdateDisk(31364)] = 41;
			idToken[StreamSettings.UpdateDisk(31367)] = 42;
			idToken[StreamSettings.UpdateDisk(31370)] = 43;
			idToken[StreamSettings.UpdateDisk(31373)] = 44;
			idToken[StreamSettings.UpdateDisk(31376)] = 45;
			idToken[StreamSettings.UpdateDisk(31379)] = 46;
			idToken[StreamSettings.UpdateDisk(31382)] = 47;
			idToken[StreamSettings.UpdateDisk(31385)] = 48;
			idToken[StreamSettings.UpdateDisk(31388)] = 49;
			idToken[StreamSettings.UpdateDisk(31391)] = 50;
			idToken[StreamSettings.UpdateDisk(31394)] = 51;
			idToken[StreamSettings.UpdateDisk(31397)] = 52;
			idToken[StreamSettings.UpdateDisk(31400)] = 53;
			idToken[StreamSettings.UpdateDisk(163)] = 54;
			idToken[StreamSettings.UpdateDisk(31403)] = 55;
			idToken[StreamSettings.UpdateDisk(31406)] = 56;
			idToken[StreamSettings.UpdateDisk(31409)] = 57;
			idToken[StreamSettings.UpdateDisk(31412)] = 58;
			idToken[StreamSettings.UpdateDisk(31415)] = 59;
			idToken[StreamSettings.UpdateDisk(31438)] = 60;
			idToken[StreamSettings.UpdateDisk(31457)] = 61;
			idToken[StreamSettings.UpdateDisk(31482)] = 62;
			idToken[StreamSettings.UpdateDisk(31505)] = 63;
			idToken[StreamSettings.UpdateDisk(32229)] = 64;
			idToken[StreamSettings.UpdateDisk(31545)] = 65;
			idToken[StreamSettings.UpdateDisk(31548)] = 66;
			idToken[StreamSettings.UpdateDisk(31551)] = 67;
			idToken[StreamSettings.UpdateDisk(31554)] = 68;
			idToken[StreamSettings.UpdateDisk(31557)] = 69;
			idToken[StreamSettings.UpdateDisk(31560)] = 70;
			idToken[StreamSettings.UpdateDisk(31563)] = 71;
			idToken[StreamSettings.UpdateDisk(31566)] = 72;
			idToken[StreamSettings.UpdateDisk(31569)] = 73;
			idToken[StreamSettings.UpdateDisk(31572)] = 74;
			idToken[StreamSettings.UpdateDisk(31575)] = 75;
			idToken[StreamSettings.UpdateDisk(31578)] = 76;
			idToken[StreamSettings.UpdateDisk(31581)] = 77;
			idToken[StreamSettings.UpdateDisk(31584)] = 78;
			idToken[StreamSettings.UpdateDisk(31587)] = 79;
			idToken[StreamSettings.UpdateDisk(31590)] = 80;
			idToken[StreamSettings.UpdateDisk(31593)] = 81;
			idToken[StreamSettings.UpdateDisk(31596)] = 82;
			idToken[StreamSettings.UpdateDisk(31599)] = 83;
			idToken[StreamSettings.UpdateDisk(31602)] = 84;
			idToken[StreamSettings.UpdateDisk(31605)] = 85;
			idToken[StreamSettings.UpdateDisk(31608)] = 86;
			idToken[StreamSettings.UpdateDisk(31611)] = 87;
			idToken[StreamSettings.UpdateDisk(31614)] = 88;
			idToken[StreamSettings.UpdateDisk(31617)] = 89;
			idToken[StreamSettings.UpdateDisk(31620)] = 90;
			idToken[StreamSettings.UpdateDisk(31623)] = 91;
			idToken[StreamSettings.UpdateDisk(31642)] = 92;
			idToken[StreamSettings.UpdateDisk(31649)] = 93;
			idToken[StreamSettings.UpdateDisk(31670)] = 94;
			// This argument first appears here and recurs at ids 97, 109, 111, 112, 117 and 125.
			// Each write replaces the last, so after the method returns this string maps to 125.
			idToken[StreamSettings.UpdateDisk(32041)] = 95;
			idToken[StreamSettings.UpdateDisk(38015)] = 96;
			// This is a repeat of the key from id 95. It overwrites 95 with 97 and is overwritten
			// again later.
			idToken[StreamSettings.UpdateDisk(32041)] = 97;
			idToken[StreamSettings.UpdateDisk(32054)] = 98;
			idToken[StreamSettings.UpdateDisk(31762)] = 99;
			idToken[StreamSettings.UpdateDisk(32083)] = 100;
			idToken[StreamSettings.UpdateDisk(32164)] = 101;
			idToken[StreamSettings.UpdateDisk(31961)] = 102;
			idToken[StreamSettings.UpdateDisk(31974)] = 103;
			idToken[StreamSettings.UpdateDisk(32251)] = 104;
			idToken[StreamSettings.UpdateDisk(32181)] = 105;
			idToken[StreamSettings.UpdateDisk(33275)] = 106;
			idToken[StreamSettings.UpdateDisk(31882)] = 107;
			idToken[StreamSettings.UpdateDisk(32483)] = 108;
			// This is another write of the repeated key. It replaces 108's neighbour value of 97
			// with 109, and is not the final value.
			idToken[StreamSettings.UpdateDisk(32041)] = 109;
			idToken[StreamSettings.UpdateDisk(33388)] = 110;
			// Ids 111 and 112 write the same key back to back. After the second line the key holds
			// 112, until id 117 and then id 125 overwrite it.
			idToken[StreamSettings.UpdateDisk(32041)] = 111;
			idToken[StreamSettings.UpdateDisk(32041)] = 112;
			idToken[StreamSettings.UpdateDisk(31526)] = 113;
			idToken[StreamSettings.UpdateDisk(31031)] = 114;
			idToken[StreamSettings.UpdateDisk(31830)] = 115;
			idToken[StreamSettings.UpdateDisk(32108)] = 116;
			idToken[StreamSettings.UpdateDisk(32041)] = 117;
			idToken[StreamSettings.UpdateDisk(31948)] = 118;
			idToken[StreamSettings.UpdateDisk(32416)] = 119;
			idToken[StreamSettings.UpdateDisk(32272)] = 120;
			idToken[StreamSettings.UpdateDisk(32636)] = 121;
			idToken[StreamSettings.UpdateDisk(33740)] = 122;
			idToken[StreamSettings.UpdateDisk(31909)] = 123;
			idToken[StreamSettings.UpdateDisk(32561)] = 124;
			// This is the last write of the repeated key from id 95, so this is the id any lookup
			// of that string returns.
			idToken[StreamSettings.UpdateDisk(32041)] = 125;
			idToken[StreamSettings.UpdateDisk(33853)] = 126;
			idToken[StreamSettings.UpdateDisk(33369)] = 127;
			idToken[StreamSettings.UpdateDisk(31691)] = 128;
			idToken[StreamSettings.UpdateDisk(31712)] = 129;
			idToken[StreamSettings.UpdateDisk(31721)] = 130;
			idToken[StreamSettings.UpdateDisk(31790)] = 131;
			idToken[StreamSettings.UpdateDisk(31755)] = 132;
			idToken[StreamSettings.UpdateDisk(32741)] = 133;
			idToken[StreamSettings.UpdateDisk(31775)] = 134;
			idToken[StreamSettings.UpdateDisk(32326)] = 135;
			idToken[StreamSettings.UpdateDisk(32917)] = 136;
			idToken[StreamSettings.UpdateDisk(32434)] = 137;
			idToken[StreamSettings.UpdateDisk(31855)] = 138;
			idToken[StreamSettings.UpdateDisk(32610)] = 139;
			// This argument already appeared at id 13. This later write wins, so the string
			// resolves to 140.
			idToken[StreamSettings.UpdateDisk(31129)] = 140;
			idToken[StreamSettings.UpdateDisk(32834)] = 141;
			idToken[StreamSettings.UpdateDisk(32283)] = 142;
			idToken[StreamSettings.UpdateDisk(32760)] = 143;
			idToken[StreamSettings.UpdateDisk(32677)] = 144;
			idToken[StreamSettings.UpdateDisk(32811)] = 145;
			idToken[StreamSettings.UpdateDisk(32890)] = 146;
			idToken[StreamSettings.UpdateDisk(32240)] = 147;
			idToken[StreamSettings.UpdateDisk(32631)] = 148;
			idToken[StreamSettings.UpdateDisk(32022)] = 149;
			idToken[StreamSettings.UpdateDisk(31993)] = 150;
			idToken[StreamSettings.UpdateDisk(32352)] = 151;
			idToken[StreamSettings.UpdateDisk(32587)] = 152;
			idToken[StreamSettings.UpdateDisk(32488)] = 153;
			idToken[StreamSettings.UpdateDisk(32135)] = 154;
			idToken[StreamSettings.UpdateDisk(32707)] = 155;
			idToken[StreamSettings.UpdateDisk(32662)] = 156;
			idToken[StreamSettings.UpdateDisk(32784)] = 157;
			idToken[StreamSettings.UpdateDisk(32204)] = 158;
			idToken[StreamSettings.UpdateDisk(32991)] = 159;
			idToken[StreamSettings.UpdateDisk(32936)] = 160;
			idToken[StreamSettings.UpdateDisk(32949)] = 161;
			idToken[StreamSettings.UpdateDisk(33015)] = 162;
			idToken[StreamSettings.UpdateDisk(32972)] = 163;
			idToken[StreamSettings.UpdateDisk(33004)] = 164;
			idToken[StreamSettings.UpdateDisk(32429)] = 165;
			idToken[StreamSettings.UpdateDisk(33028)] = 166;
			idToken[StreamSettings.UpdateDisk(33100)] = 167;
			idToken[StreamSettings.UpdateDisk(33045)] = 168;
			idToken[StreamSettings.UpdateDisk(33058)] = 169;
			idToken[StreamSettings.UpdateDisk(33081)] = 170;
			idToken[StreamSettings.UpdateDisk(33168)] = 171;
			idToken[StreamSettings.UpdateDisk(33113)] = 172;
			idToken[StreamSettings.UpdateDisk(33126)] = 173;
			idToken[StreamSettings.UpdateDisk(33149)] = 174;
			idToken[StreamSettings.UpdateDisk(32655)] = 175;
			idToken[StreamSettings.UpdateDisk(33181)] = 176;
			idToken[StreamSettings.UpdateDisk(33249)] = 177;
			idToken[StreamSettings.UpdateDisk(33194)] = 178;
			idToken[StreamSettings.UpdateDisk(33207)] = 179;
			idToken[StreamSettings.UpdateDisk(33262)] = 180;
			idToken[StreamSettings.UpdateDisk(33230)] = 181;
			idToken[StreamSettings.UpdateDisk(32873)] = 182;
			idToken[StreamSettings.UpdateDisk(32470)] = 183;
			idToken[StreamSettings.UpdateDisk(33343)] = 184;
			idToken[StreamSettings.UpdateDisk(33288)] = 185;
			idToken[StreamSettings.UpdateDisk(33301)] = 186;
			idToken[StreamSettings.UpdateDisk(33324)] = 187;
			idToken[StreamSettings.UpdateDisk(33356)] = 188;
			idToken[StreamSettings.UpdateDisk(32696)] = 189;
			idToken[StreamSettings.UpdateDisk(32566)] = 190;
			idToken[StreamSettings.UpdateDisk(33456)] = 191;
			idToken[StreamSettings.UpdateDisk(33401)] = 192;
			idToken[StreamSettings.UpdateDisk(33414)] = 193;
			idToken[StreamSettings.UpdateDisk(33480)] = 194;
			idToken[StreamSettings.UpdateDisk(33437)] = 195;
			idToken[StreamSettings.UpdateDisk(33469)] = 196;
			idToken[StreamSettings.UpdateDisk(32513)] = 197;
			idToken[StreamSettings.UpdateDisk(33493)] = 198;
			idToken[StreamSettings.UpdateDisk(33565)] = 199;
			idToken[StreamSettings.UpdateDisk(33510)] = 200;
			idToken[StreamSettings.UpdateDisk(33523)] = 201;
			idToken[StreamSettings.UpdateDisk(33546)] = 202;
			idToken[StreamSettings.UpdateDisk(33633)] = 203;
			idToken[StreamSettings.UpdateDisk(33578)] = 204;
			idToken[StreamSettings.UpdateDisk(33591)] = 205;
			idToken[StreamSettings.UpdateDisk(33614)] = 206;
			idToken[StreamSettings.UpdateDisk(32866)] = 207;
			idToken[StreamSettings.UpdateDisk(33646)] = 208;
			idToken[StreamSettings.UpdateDisk(33714)] = 209;
			idToken[StreamSettings.UpdateDisk(33659)] = 210;
			idToken[StreamSettings.UpdateDisk(33672)] = 211;
			idToken[StreamSettings.UpdateDisk(33727)] = 212;
			idToken[StreamSettings.UpdateDisk(33695)] = 213;
			idToken[StreamSettings.UpdateDisk(32728)] = 214;
			idToken[StreamSettings.UpdateDisk(32548)] = 215;
			idToken[StreamSettings.UpdateDisk(33808)] = 216;
			idToken[StreamSettings.UpdateDisk(33753)] = 217;
			idToken[StreamSettings.UpdateDisk(33766)] = 218;
			idToken[StreamSettings.UpdateDisk(33789)] = 219;
			idToken[StreamSettings.UpdateDisk(33821)] = 220;
			idToken[StreamSettings.UpdateDisk(32773)] = 221;
			// Ids run up to 222. Code that sizes arrays or switches on these ids by count must
			// allow values up to 222, even though fewer distinct keys exist.
			idToken[StreamSettings.UpdateDisk(33834)] = 222;
		}
	}
	//##############################################################################################
}
