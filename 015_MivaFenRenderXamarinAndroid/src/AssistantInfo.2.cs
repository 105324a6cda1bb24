/*
 * Fills in part of the partial class AssistantInfo, a subclass of Menu, with an internal
 * constructor and a static routine that builds the string-to-number table pathHandle. The
 * constructor gives two instance fields fixed starting values and takes no input. DetachLine asks
 * StoreLoader.SelectSymbol for one string per numeric argument and pairs each string with an
 * index, counting up from 0 to 222 in the order written. The only state the two members touch here
 * is fields, and pathHandle is static and shared by every instance. DetachLine must therefore run
 * before any lookup in pathHandle, and calling it again replaces the whole table.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	partial class AssistantInfo : Menu
	{
		/// <summary>
		/// Internal, so only code in the same assembly can create an AssistantInfo. Each new
		/// instance starts with the same two field values.
		/// </summary>
		internal AssistantInfo()
		{
			// These assignments run in the constructor body, after field initializers and the Menu
			// base constructor. They replace whatever those steps left in the two fields.
			queryAvailable = 2048;
			ExtractTextFile = 256;
		}

		/// <summary>
		/// Static and, with no access modifier, private to AssistantInfo. It takes no arguments and
		/// returns nothing, so its whole result is the new dictionary it leaves in pathHandle.
		/// </summary>
		static void DetachLine()
		{
			// A fresh dictionary is assigned before any entry is written, so keys from an earlier
			// call never carry over into the new table. Code still holding the old reference keeps
			// seeing the old contents.
			pathHandle = new Dictionary<string, int>();
			// The key is the string SelectSymbol returns for the argument, and the value is the
			// index written on the right. Because the indexer is used instead of Add, a key that
			// is already present is overwritten rather than raising an exception. The number kept
			// for a string is the last one written for it.
			pathHandle[StoreLoader.SelectSymbol(30922)] = 0;
			pathHandle[StoreLoader.SelectSymbol(30933)] = 1;
			pathHandle[StoreLoader.SelectSymbol(30946)] = 2;
			pathHandle[StoreLoader.SelectSymbol(30963)] = 3;
			pathHandle[StoreLoader.SelectSymbol(30984)] = 4;
			pathHandle[StoreLoader.SelectSymbol(30997)] = 5;
			pathHandle[StoreLoader.SelectSymbol(31012)] = 6;
			// The arguments do not rise in step with the indexes, so the pairing on each line is
			// all that ties a string to its number. Moving an argument to another line changes
			// which number that string maps to.
			pathHandle[StoreLoader.SelectSymbol(31807)] = 7;
			pathHandle[StoreLoader.SelectSymbol(31052)] = 8;
			pathHandle[StoreLoader.SelectSymbol(31071)] = 9;
			pathHandle[StoreLoader.SelectSymbol(31092)] = 10;
			pathHandle[StoreLoader.SelectSymbol(31109)] = 11;
			pathHandle[StoreLoader.SelectSymbol(31118)] = 12;
			pathHandle[StoreLoader.SelectSymbol(31129)] = 13;
			pathHandle[StoreLoader.SelectSymbol(31142)] = 14;
			pathHandle[StoreLoader.SelectSymbol(31155)] = 15;
			pathHandle[StoreLoader.SelectSymbol(31166)] = 16;
			pathHandle[StoreLoader.SelectSymbol(31175)] = 17;
			pathHandle[StoreLoader.SelectSymbol(31182)] = 18;
			pathHandle[StoreLoader.SelectSymbol(31189)] = 19;
			pathHandle[StoreLoader.SelectSymbol(31200)] = 20;
			pathHandle[StoreLoader.SelectSymbol(31209)] = 21;
			pathHandle[StoreLoader.SelectSymbol(31218)] = 22;
			pathHandle[StoreLoader.SelectSymbol(31225)] = 23;
			pathHandle[StoreLoader.SelectSymbol(31236)] = 24;
			pathHandle[StoreLoader.SelectSymbol(31247)] = 25;
			pathHandle[StoreLoader.SelectSymbol(31256)] = 26;
			pathHandle[StoreLoader.SelectSymbol(31267)] = 27;
			pathHandle[StoreLoader.SelectSymbol(31286)] = 28;
			pathHandle[StoreLoader.SelectSymbol(31295)] = 29;
			pathHandle[StoreLoader.SelectSymbol(31306)] = 30;
			pathHandle[StoreLoader.SelectSymbol(31321)] = 31;
			pathHandle[StoreLoader.SelectSymbol(31338)] = 32;
			pathHandle[StoreLoader.SelectSymbol(31343)] = 33;
			pathHandle[StoreLoader.SelectSymbol(31346)] = 34;
			pathHandle[StoreLoader.SelectSymbol(31349)] = 35;
			pathHandle[StoreLoader.SelectSymbol(31352)] = 36;
			pathHandle[StoreLoader.SelectSymbol(31355)] = 37;
			pathHandle[StoreLoader.SelectSymbol(31358)] = 38;
			pathHandle[StoreLoader.SelectSymbol(31361)] = 39;
			// This argument sits far outside the neighbouring run. Only the string it returns
			// matters for the key, and the index still continues the sequence at 40.
			pathHandle[StoreLoader.SelectSymbol(166)] = 40;
			pathHandle[StoreLoader.SelectSymbol(31364)] = 41;
			pathHandle[StoreLoader.SelectSymbol(31367)] = 42;
			pathHandle[StoreLoader.SelectSymbol(31370)] = 43;
			pathHandle[StoreLoader.SelectSymbol(31373)] = 44;
			pathHandle[StoreLoader.SelectSymbol(31376)] = 45;
			pathHandle[StoreLoader.SelectSymbol(31379)] = 46;
			pathHandle[StoreLoader.SelectSymbol(31382)] = 47;
			pathHandle[StoreLoader.SelectSymbol(31385)] = 48;
			pathHandle[StoreLoader.SelectSymbol(31388)] = 49;
			pathHandle[StoreLoader.SelectSymbol(31391)] = 50;
			pathHandle[StoreLoader.SelectSymbol(31394)] = 51;
			pathHandle[StoreLoader.SelectSymbol(31397)] = 52;
			pathHandle[StoreLoader.SelectSymbol(31400)] = 53;
			pathHandle[StoreLoader.SelectSymbol(163)] = 54;
			pathHandle[StoreLoader.SelectSymbol(31403)] = 55;
			pathHandle[StoreLoader.SelectSymbol(31406)] = 56;
			pathHandle[StoreLoader.SelectSymbol(31409)] = 57;
			pathHandle[StoreLoader.SelectSymbol(31412)] = 58;
			pathHandle[StoreLoader.SelectSymbol(31415)] = 59;
			pathHandle[StoreLoader.SelectSymbol(31438)] = 60;
			pathHandle[StoreLoader.SelectSymbol(31457)] = 61;
			pathHandle[StoreLoader.SelectSymbol(31482)] = 62;
			pathHandle[StoreLoader.SelectSymbol(31505)] = 63;
			pathHandle[StoreLoader.SelectSymbol(32229)] = 64;
			pathHandle[StoreLoader.SelectSymbol(31545)] = 65;
			pathHandle[StoreLoader.SelectSymbol(31548)] = 66;
			pathHandle[StoreLoader.SelectSymbol(31551)] = 67;
			pathHandle[StoreLoader.SelectSymbol(31554)] = 68;
			pathHandle[StoreLoader.SelectSymbol(31557)] = 69;
			pathHandle[StoreLoader.SelectSymbol(31560)] = 70;
			pathHandle[StoreLoader.SelectSymbol(31563)] = 71;
			pathHandle[StoreLoader.SelectSymbol(31566)] = 72;
			pathHandle[StoreLoader.SelectSymbol(31569)] = 73;
			pathHandle[StoreLoader.SelectSymbol(31572)] = 74;
			pathHandle[StoreLoader.SelectSymbol(31575)] = 75;
			pathHandle[StoreLoader.SelectSymbol(31578)] = 76;
			pathHandle[StoreLoader.SelectSymbol(31581)] = 77;
			pathHandle[StoreLoader.SelectSymbol(31584)] = 78;
			pathHandle[StoreLoader.SelectSymbol(31587)] = 79;
			pathHandle[StoreLoader.SelectSymbol(31590)] = 80;
			pathHandle[StoreLoader.SelectSymbol(31593)] = 81;
			pathHandle[StoreLoader.SelectSymbol(31596)] = 82;
			pathHandle[StoreLoader.SelectSymbol(31599)] = 83;
			pathHandle[StoreLoader.SelectSymbol(31602)] = 84;
			pathHandle[StoreLoader.SelectSymbol(31605)] = 85;
			pathHandle[StoreLoader.SelectSymbol(31608)] = 86;
			pathHandle[StoreLoader.SelectSymbol(31611)] = 87;
			pathHandle[StoreLoader.SelectSymbol(31614)] = 88;
			pathHandle[StoreLoader.SelectSymbol(31617)] = 89;
			pathHandle[StoreLoader.SelectSymbol(31620)] = 90;
			pathHandle[StoreLoader.SelectSymbol(31623)] = 91;
			pathHandle[StoreLoader.SelectSymbol(31642)] = 92;
			pathHandle[StoreLoader.SelectSymbol(31649)] = 93;
			pathHandle[StoreLoader.SelectSymbol(31670)] = 94;
			// Argument 32041 appears here for the first time and again at indexes 97, 109, 111,
			// 112, 117 and 125. If SelectSymbol returns the same string for the same argument,
			// each later line overwrites this one. The entry then ends with 125, and 95, 97, 109,
			// 111, 112 and 117 do not appear as values.
			pathHandle[StoreLoader.SelectSymbol(32041)] = 95;
			pathHandle[StoreLoader.SelectSymbol(38015)] = 96;
			pathHandle[StoreLoader.SelectSymbol(32041)] = 97;
			pathHandle[StoreLoader.SelectSymbol(32054)] = 98;
			pathHandle[StoreLoader.SelectSymbol(31762)] = 99;
			pathHandle[StoreLoader.SelectSymbol(32083)] = 100;
			pathHandle[StoreLoader.SelectSymbol(32164)] = 101;
			pathHandle[StoreLoader.SelectSymbol(31961)] = 102;
			pathHandle[StoreLoader.SelectSymbol(31974)] = 103;
			pathHandle[StoreLoader.SelectSymbol(32251)] = 104;
			pathHandle[StoreLoader.SelectSymbol(32181)] = 105;
			pathHandle[StoreLoader.SelectSymbol(33275)] = 106;
			pathHandle[StoreLoader.SelectSymbol(31882)] = 107;
			pathHandle[StoreLoader.SelectSymbol(32483)] = 108;
			pathHandle[StoreLoader.SelectSymbol(32041)] = 109;
			pathHandle[StoreLoader.SelectSymbol(33388)] = 110;
			pathHandle[StoreLoader.SelectSymbol(32041)] = 111;
			pathHandle[StoreLoader.SelectSymbol(32041)] = 112;
			pathHandle[StoreLoader.SelectSymbol(31526)] = 113;
			pathHandle[StoreLoader.SelectSymbol(31031)] = 114;
			pathHandle[StoreLoader.SelectSymbol(31830)] = 115;
			pathHandle[StoreLoader.SelectSymbol(32108)] = 116;
			pathHandle[StoreLoader.SelectSymbol(32041)] = 117;
			pathHandle[StoreLoader.SelectSymbol(31948)] = 118;
			pathHandle[StoreLoader.SelectSymbol(32416)] = 119;
			pathHandle[StoreLoader.SelectSymbol(32272)] = 120;
			pathHandle[StoreLoader.SelectSymbol(32636)] = 121;
			pathHandle[StoreLoader.SelectSymbol(33740)] = 122;
			pathHandle[StoreLoader.SelectSymbol(31909)] = 123;
			pathHandle[StoreLoader.SelectSymbol(32561)] = 124;
			pathHandle[StoreLoader.SelectSymbol(32041)] = 125;
			pathHandle[StoreLoader.SelectSymbol(33853)] = 126;
			pathHandle[StoreLoader.SelectSymbol(33369)] = 127;
			pathHandle[StoreLoader.SelectSymbol(31691)] = 128;
			pathHandle[StoreLoader.SelectSymbol(31712)] = 129;
			pathHandle[StoreLoader.SelectSymbol(31721)] = 130;
			pathHandle[StoreLoader.SelectSymbol(31790)] = 131;
			pathHandle[StoreLoader.SelectSymbol(31755)] = 132;
			pathHandle[StoreLoader.SelectSymbol(32741)] = 133;
			pathHandle[StoreLoader.SelectSymbol(31775)] = 134;
			pathHandle[StoreLoader.SelectSymbol(32326)] = 135;
			pathHandle[StoreLoader.SelectSymbol(32917)] = 136;
			pathHandle[StoreLoader.SelectSymbol(32434)] = 137;
			pathHandle[StoreLoader.SelectSymbol(31855)] = 138;
			pathHandle[StoreLoader.SelectSymbol(32610)] = 139;
			// Argument 31129 was already paired with 13. With a repeatable SelectSymbol, this line
			// replaces 13 with 140 for that string, so 13 is left with no key.
			pathHandle[StoreLoader.SelectSymbol(31129)] = 140;
			pathHandle[StoreLoader.SelectSymbol(32834)] = 141;
			pathHandle[StoreLoader.SelectSymbol(32283)] = 142;
			pathHandle[StoreLoader.SelectSymbol(32760)] = 143;
			pathHandle[StoreLoader.SelectSymbol(32677)] = 144;
			pathHandle[StoreLoader.SelectSymbol(32811)] = 145;
			pathHandle[StoreLoader.SelectSymbol(32890)] = 146;
			pathHandle[StoreLoader.SelectSymbol(32240)] = 147;
			pathHandle[StoreLoader.SelectSymbol(32631)] = 148;
			pathHandle[StoreLoader.SelectSymbol(32022)] = 149;
			pathHandle[StoreLoader.SelectSymbol(31993)] = 150;
			pathHandle[StoreLoader.SelectSymbol(32352)] = 151;
			pathHandle[StoreLoader.SelectSymbol(32587)] = 152;
			pathHandle[StoreLoader.SelectSymbol(32488)] = 153;
			pathHandle[StoreLoader.SelectSymbol(32135)] = 154;
			pathHandle[StoreLoader.SelectSymbol(32707)] = 155;
			pathHandle[StoreLoader.SelectSymbol(32662)] = 156;
			pathHandle[StoreLoader.SelectSymbol(32784)] = 157;
			pathHandle[StoreLoader.SelectSymbol(32204)] = 158;
			pathHandle[StoreLoader.SelectSymbol(32991)] = 159;
			pathHandle[StoreLoader.SelectSymbol(32936)] = 160;
			pathHandle[StoreLoader.SelectSymbol(32949)] = 161;
			pathHandle[StoreLoader.SelectSymbol(33015)] = 162;
			pathHandle[StoreLoader.SelectSymbol(32972)] = 163;
			pathHandle[StoreLoader.SelectSymbol(33004)] = 164;
			pathHandle[StoreLoader.SelectSymbol(32429)] = 165;
			pathHandle[StoreLoader.SelectSymbol(33028)] = 166;
			pathHandle[StoreLoader.SelectSymbol(33100)] = 167;
			pathHandle[StoreLoader.SelectSymbol(33045)] = 168;
			pathHandle[StoreLoader.SelectSymbol(33058)] = 169;
			pathHandle[StoreLoader.SelectSymbol(33081)] = 170;
			pathHandle[StoreLoader.SelectSymbol(33168)] = 171;
			pathHandle[StoreLoader.SelectSymbol(33113)] = 172;
			pathHandle[StoreLoader.SelectSymbol(33126)] = 173;
			pathHandle[StoreLoader.SelectSymbol(33149)] = 174;
			pathHandle[StoreLoader.SelectSymbol(32655)] = 175;
			pathHandle[StoreLoader.SelectSymbol(33181)] = 176;
			pathHandle[StoreLoader.SelectSymbol(33249)] = 177;
			pathHandle[StoreLoader.SelectSymbol(33194)] = 178;
			pathHandle[StoreLoader.SelectSymbol(33207)] = 179;
			pathHandle[StoreLoader.SelectSymbol(33262)] = 180;
			pathHandle[StoreLoader.SelectSymbol(33230)] = 181;
			pathHandle[StoreLoader.SelectSymbol(32873)] = 182;
			pathHandle[StoreLoader.SelectSymbol(32470)] = 183;
			pathHandle[StoreLoader.SelectSymbol(33343)] = 184;
			pathHandle[StoreLoader.SelectSymbol(33288)] = 185;
			pathHandle[StoreLoader.SelectSymbol(33301)] = 186;
			pathHandle[StoreLoader.SelectSymbol(33324)] = 187;
			pathHandle[StoreLoader.SelectSymbol(33356)] = 188;
			pathHandle[StoreLoader.SelectSymbol(32696)] = 189;
			pathHandle[StoreLoader.SelectSymbol(32566)] = 190;
			pathHandle[StoreLoader.SelectSymbol(33456)] = 191;
			pathHandle[StoreLoader.SelectSymbol(33401)] = 192;
			pathHandle[StoreLoader.SelectSymbol(33414)] = 193;
			pathHandle[StoreLoader.SelectSymbol(33480)] = 194;
			pathHandle[StoreLoader.SelectSymbol(33437)] = 195;
			pathHandle[StoreLoader.SelectSymbol(33469)] = 196;
			pathHandle[StoreLoader.SelectSymbol(32513)] = 197;
			pathHandle[StoreLoader.SelectSymbol(33493)] = 198;
			pathHandle[StoreLoader.SelectSymbol(33565)] = 199;
			pathHandle[StoreLoader.SelectSymbol(33510)] = 200;
			pathHandle[StoreLoader.SelectSymbol(33523)] = 201;
			pathHandle[StoreLoader.SelectSymbol(33546)] = 202;
			pathHandle[StoreLoader.SelectSymbol(33633)] = 203;
			pathHandle[StoreLoader.SelectSymbol(33578)] = 204;
			pathHandle[StoreLoader.SelectSymbol(33591)] = 205;
			pathHandle[StoreLoader.SelectSymbol(33614)] = 206;
			pathHandle[StoreLoader.SelectSymbol(32866)] = 207;
			pathHandle[StoreLoader.SelectSymbol(33646)] = 208;
			pathHandle[StoreLoader.SelectSymbol(33714)] = 209;
			pathHandle[StoreLoader.SelectSymbol(33659)] = 210;
			pathHandle[StoreLoader.SelectSymbol(33672)] = 211;
			pathHandle[StoreLoader.SelectSymbol(33727)] = 212;
			pathHandle[StoreLoader.SelectSymbol(33695)] = 213;
			pathHandle[StoreLoader.SelectSymbol(32728)] = 214;
			pathHandle[StoreLoader.SelectSymbol(32548)] = 215;
			pathHandle[StoreLoader.SelectSymbol(33808)] = 216;
			pathHandle[StoreLoader.SelectSymbol(33753)] = 217;
			pathHandle[StoreLoader.SelectSymbol(33766)] = 218;
			pathHandle[StoreLoader.SelectSymbol(33789)] = 219;
			pathHandle[StoreLoader.SelectSymbol(33821)] = 220;
			pathHandle[StoreLoader.SelectSymbol(32773)] = 221;
			// Last entry, so the indexes written run from 0 to 222, one per line. A line added
			// after it would continue at 223. If its string is already a key, it would instead
			// overwrite that key's earlier number.
			pathHandle[StoreLoader.SelectSymbol(33834)] = 222;
		}
	}
}
