/*
 * Builds a table from strings to small integer ids. One static method creates a new string-keyed
 * dictionary and stores it in the idList field. It then fills the table with keys returned by
 * PathSite.ClearVector for a fixed series of numeric arguments, each paired with the next id
 * counting up from 0 to 222. Code that reads idList sees these entries only after the method has
 * run. Any string produced more than once keeps only the last id assigned to it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	partial class ServerInvoker : AddinCollection
	{
		/// <summary>
		/// Takes no input, and each call rebuilds the whole table from scratch. A second call
		/// discards the previous dictionary rather than adding to it, so ids already handed out
		/// stay the same as long as ClearVector returns the same strings for the same arguments.
		/// </summary>
		static void GenerateDockingPane ()
		{
			// The new dictionary goes into the field before any entry is added. Anything that
			// reads idList while this method is still running would see a partly filled table. The
			// default comparer for string keys is used, so lookups are ordinal and case-sensitive.
			idList = new Dictionary<string, int>();
			// Every line follows the same pattern: call ClearVector with a number and use the
			// returned string as the key. The indexer set adds a new entry or silently replaces an
			// existing one; unlike Add, it never throws on a duplicate key. A null key would throw
			// ArgumentNullException, leaving only the entries assigned before that point.
			idList[PathSite.ClearVector(30922)] = 0;
			idList[PathSite.ClearVector(30933)] = 1;
			idList[PathSite.ClearVector(30946)] = 2;
			idList[PathSite.ClearVector(30963)] = 3;
			idList[PathSite.ClearVector(30984)] = 4;
			idList[PathSite.ClearVector(30997)] = 5;
			idList[PathSite.ClearVector(31012)] = 6;
			idList[PathSite.ClearVector(31807)] = 7;
			idList[PathSite.ClearVector(31052)] = 8;
			idList[PathSite.ClearVector(31071)] = 9;
			idList[PathSite.ClearVector(31092)] = 10;
			idList[PathSite.ClearVector(31109)] = 11;
			idList[PathSite.ClearVector(31118)] = 12;
			idList[PathSite.ClearVector(31129)] = 13;
			idList[PathSite.ClearVector(31142)] = 14;
			idList[PathSite.ClearVector(31155)] = 15;
			idList[PathSite.ClearVector(31166)] = 16;
			idList[PathSite.ClearVector(31175)] = 17;
			idList[PathSite.ClearVector(31182)] = 18;
			idList[PathSite.ClearVector(31189)] = 19;
			idList[PathSite.ClearVector(31200)] = 20;
			idList[PathSite.ClearVector(31209)] = 21;
			idList[PathSite.ClearVector(31218)] = 22;
			idList[PathSite.ClearVector(31225)] = 23;
			idList[PathSite.ClearVector(31236)] = 24;
			idList[PathSite.ClearVector(31247)] = 25;
			idList[PathSite.ClearVector(31256)] = 26;
			idList[PathSite.ClearVector(31267)] = 27;
			idList[PathSite.ClearVector(31286)] = 28;
			idList[PathSite.ClearVector(31295)] = 29;
			idList[PathSite.ClearVector(31306)] = 30;
			idList[PathSite.ClearVector(31321)] = 31;
			idList[PathSite.ClearVector(31338)] = 32;
			idList[PathSite.ClearVector(31343)] = 33;
			idList[PathSite.ClearVector(31346)] = 34;
			idList[PathSite.ClearVector(31349)] = 35;
			idList[PathSite.ClearVector(31352)] = 36;
			idList[PathSite.ClearVector(31355)] = 37;
			idList[PathSite.ClearVector(31358)] = 38;
			idList[PathSite.ClearVector(31361)] = 39;
			// The argument here is far smaller than its neighbours, but that does not change the
			// id. Ids come from position in this sequence, not from the argument, so this key gets
			// 40 because it is the forty-first assignment.
			idList[PathSite.ClearVector(166)] = 40;
			idList[PathSite.ClearVector(31364)] = 41;
			idList[PathSite.ClearVector(31367)] = 42;
			idList[PathSite.ClearVector(31370)] = 43;
			idList[PathSite.ClearVector(31373)] = 44;
			idList[PathSite.ClearVector(31376)] = 45;
			idList[PathSite.ClearVector(31379)] = 46;
			idList[PathSite.ClearVector(31382)] = 47;
			idList[PathSite.ClearVector(31385)] = 48;
			idList[PathSite.ClearVector(31388)] = 49;
			idList[PathSite.ClearVector(31391)] = 50;
			idList[PathSite.ClearVector(31394)] = 51;
			idList[PathSite.ClearVector(31397)] = 52;
			idList[PathSite.ClearVector(31400)] = 53;
			// This is another small argument among much larger ones, and the same positional rule
			// applies: the key receives 54 simply because of where this line sits in the sequence.
			idList[PathSite.ClearVector(163)] = 54;
			idList[PathSite.ClearVector(31403)] = 55;
			idList[PathSite.ClearVector(31406)] = 56;
			idList[PathSite.ClearVector(31409)] = 57;
			idList[PathSite.ClearVector(31412)] = 58;
			idList[PathSite.ClearVector(31415)] = 59;
			idList[PathSite.ClearVector(31438)] = 60;
			idList[PathSite.ClearVector(31457)] = 61;
			idList[PathSite.ClearVector(31482)] = 62;
			idList[PathSite.ClearVector(31505)] = 63;
			idList[PathSite.ClearVector(32229)] = 64;
			idList[PathSite.ClearVector(31545)] = 65;
			idList[PathSite.ClearVector(31548)] = 66;
			idList[PathSite.ClearVector(31551)] = 67;
			idList[PathSite.ClearVector(31554)] = 68;
			idList[PathSite.ClearVector(31557)] = 69;
			idList[PathSite.ClearVector(31560)] = 70;
			idList[PathSite.ClearVector(31563)] = 71;
			idList[PathSite.ClearVector(31566)] = 72;
			idList[PathSite.ClearVector(31569)] = 73;
			idList[PathSite.ClearVector(31572)] = 74;
			idList[PathSite.ClearVector(31575)] = 75;
			idList[PathSite.ClearVector(31578)] = 76;
			idList[PathSite.ClearVector(31581)] = 77;
			idList[PathSite.ClearVector(31584)] = 78;
			idList[PathSite.ClearVector(31587)] = 79;
			idList[PathSite.ClearVector(31590)] = 80;
			idList[PathSite.ClearVector(31593)] = 81;
			idList[PathSite.ClearVector(31596)] = 82;
			idList[PathSite.ClearVector(31599)] = 83;
			idList[PathSite.ClearVector(31602)] = 84;
			idList[PathSite.ClearVector(31605)] = 85;
			idList[PathSite.ClearVector(31608)] = 86;
			idList[PathSite.ClearVector(31611)] = 87;
			idList[PathSite.ClearVector(31614)] = 88;
			idList[PathSite.ClearVector(31617)] = 89;
			idList[PathSite.ClearVector(31620)] = 90;
			idList[PathSite.ClearVector(31623)] = 91;
			idList[PathSite.ClearVector(31642)] = 92;
			idList[PathSite.ClearVector(31649)] = 93;
			idList[PathSite.ClearVector(31670)] = 94;
			// The argument 32041 is used again for ids 97, 109, 111, 112, 117 and 125. If
			// ClearVector returns the same string each time, each later line overwrites this
			// value, and a lookup of that string yields 125 rather than 95.
			idList[PathSite.ClearVector(32041)] = 95;
			idList[PathSite.ClearVector(38015)] = 96;
			// This is the same argument as for id 95. Under the overwrite rule, the 97 stored here
			// is replaced by 109 a few lines further down.
			idList[PathSite.ClearVector(32041)] = 97;
			idList[PathSite.ClearVector(32054)] = 98;
			idList[PathSite.ClearVector(31762)] = 99;
			idList[PathSite.ClearVector(32083)] = 100;
			idList[PathSite.ClearVector(32164)] = 101;
			idList[PathSite.ClearVector(31961)] = 102;
			idList[PathSite.ClearVector(31974)] = 103;
			idList[PathSite.ClearVector(32251)] = 104;
			idList[PathSite.ClearVector(32181)] = 105;
			// The argument here is close to the one used for id 109 but different. Only exactly
			// equal key strings collide, so nearby numbers are no reason to expect a shared entry.
			idList[PathSite.ClearVector(33275)] = 106;
			idList[PathSite.ClearVector(31882)] = 107;
			idList[PathSite.ClearVector(32483)] = 108;
			idList[PathSite.ClearVector(32041)] = 109;
			idList[PathSite.ClearVector(33388)] = 110;
			idList[PathSite.ClearVector(32041)] = 111;
			idList[PathSite.ClearVector(32041)] = 112;
			idList[PathSite.ClearVector(31526)] = 113;
			idList[PathSite.ClearVector(31031)] = 114;
			idList[PathSite.ClearVector(31830)] = 115;
			idList[PathSite.ClearVector(32108)] = 116;
			idList[PathSite.ClearVector(32041)] = 117;
			idList[PathSite.ClearVector(31948)] = 118;
			idList[PathSite.ClearVector(32416)] = 119;
			idList[PathSite.ClearVector(32272)] = 120;
			idList[PathSite.ClearVector(32636)] = 121;
			idList[PathSite.ClearVector(33740)] = 122;
			idList[PathSite.ClearVector(31909)] = 123;
			idList[PathSite.ClearVector(32561)] = 124;
			// This is the last use of 32041 in the sequence. If that argument always yields the
			// same string, the value 125 set here is the one that remains in the table for it.
			idList[PathSite.ClearVector(32041)] = 125;
			idList[PathSite.ClearVector(33853)] = 126;
			idList[PathSite.ClearVector(33369)] = 127;
			idList[PathSite.ClearVector(31691)] = 128;
			idList[PathSite.ClearVector(31712)] = 129;
			idList[PathSite.ClearVector(31721)] = 130;
			idList[PathSite.ClearVector(31790)] = 131;
			idList[PathSite.ClearVector(31755)] = 132;
			idList[PathSite.ClearVector(32741)] = 133;
			idList[PathSite.ClearVector(31775)] = 134;
			idList[PathSite.ClearVector(32326)] = 135;
			idList[PathSite.ClearVector(32917)] = 136;
			idList[PathSite.ClearVector(32434)] = 137;
			idList[PathSite.ClearVector(31855)] = 138;
			idList[PathSite.ClearVector(32610)] = 139;
			// The argument 31129 was already used for id 13. With the same string returned, this
			// assignment replaces 13 with 140, and no key in the finished table maps to 13.
			idList[PathSite.ClearVector(31129)] = 140;
			idList[PathSite.ClearVector(32834)] = 141;
			idList[PathSite.ClearVector(32283)] = 142;
			idList[PathSite.ClearVector(32760)] = 143;
			idList[PathSite.ClearVector(32677)] = 144;
			idList[PathSite.ClearVector(32811)] = 145;
			idList[PathSite.ClearVector(32890)] = 146;
			idList[PathSite.ClearVector(32240)] = 147;
			idList[PathSite.ClearVector(32631)] = 148;
			idList[PathSite.ClearVector(32022)] = 149;
			idList[PathSite.ClearVector(31993)] = 150;
			idList[PathSite.ClearVector(32352)] = 151;
			idList[PathSite.ClearVector(32587)] = 152;
			idList[PathSite.ClearVector(32488)] = 153;
			idList[PathSite.ClearVector(32135)] = 154;
			idList[PathSite.ClearVector(32707)] = 155;
			idList[PathSite.ClearVector(32662)] = 156;
			idList[PathSite.ClearVector(32784)] = 157;
			idList[PathSite.ClearVector(32204)] = 158;
			idList[PathSite.ClearVector(32991)] = 159;
			idList[PathSite.ClearVector(32936)] = 160;
			idList[PathSite.ClearVector(32949)] = 161;
			idList[PathSite.ClearVector(33015)] = 162;
			idList[PathSite.ClearVector(32972)] = 163;
			idList[PathSite.ClearVector(33004)] = 164;
			// Arguments in this stretch are out of numeric order, for example 32429 between 33004
			// and 33028. Only the order of the lines decides which id each key receives.
			idList[PathSite.ClearVector(32429)] = 165;
			idList[PathSite.ClearVector(33028)] = 166;
			idList[PathSite.ClearVector(33100)] = 167;
			idList[PathSite.ClearVector(33045)] = 168;
			idList[PathSite.ClearVector(33058)] = 169;
			idList[PathSite.ClearVector(33081)] = 170;
			idList[PathSite.ClearVector(33168)] = 171;
			idList[PathSite.ClearVector(33113)] = 172;
			idList[PathSite.ClearVector(33126)] = 173;
			idList[PathSite.ClearVector(33149)] = 174;
			idList[PathSite.ClearVector(32655)] = 175;
			idList[PathSite.ClearVector(33181)] = 176;
			idList[PathSite.ClearVector(33249)] = 177;
			idList[PathSite.ClearVector(33194)] = 178;
			idList[PathSite.ClearVector(33207)] = 179;
			idList[PathSite.ClearVector(33262)] = 180;
			idList[PathSite.ClearVector(33230)] = 181;
			idList[PathSite.ClearVector(32873)] = 182;
			idList[PathSite.ClearVector(32470)] = 183;
			idList[PathSite.ClearVector(33343)] = 184;
			idList[PathSite.ClearVector(33288)] = 185;
			idList[PathSite.ClearVector(33301)] = 186;
			idList[PathSite.ClearVector(33324)] = 187;
			idList[PathSite.ClearVector(33356)] = 188;
			idList[PathSite.ClearVector(32696)] = 189;
			idList[PathSite.ClearVector(32566)] = 190;
			idList[PathSite.ClearVector(33456)] = 191;
			idList[PathSite.ClearVector(33401)] = 192;
			idList[PathSite.ClearVector(33414)] = 193;
			idList[PathSite.ClearVector(33480)] = 194;
			idList[PathSite.ClearVector(33437)] = 195;
			idList[PathSite.ClearVector(33469)] = 196;
			idList[PathSite.ClearVector(32513)] = 197;
			idList[PathSite.ClearVector(33493)] = 198;
			idList[PathSite.ClearVector(33565)] = 199;
			idList[PathSite.ClearVector(33510)] = 200;
			idList[PathSite.ClearVector(33523)] = 201;
			idList[PathSite.ClearVector(33546)] = 202;
			idList[PathSite.ClearVector(33633)] = 203;
			idList[PathSite.ClearVector(33578)] = 204;
			idList[PathSite.ClearVector(33591)] = 205;
			idList[PathSite.ClearVector(33614)] = 206;
			idList[PathSite.ClearVector(32866)] = 207;
			idList[PathSite.ClearVector(33646)] = 208;
			idList[PathSite.ClearVector(33714)] = 209;
			idList[PathSite.ClearVector(33659)] = 210;
			idList[PathSite.ClearVector(33672)] = 211;
			idList[PathSite.ClearVector(33727)] = 212;
			idList[PathSite.ClearVector(33695)] = 213;
			idList[PathSite.ClearVector(32728)] = 214;
			idList[PathSite.ClearVector(32548)] = 215;
			idList[PathSite.ClearVector(33808)] = 216;
			idList[PathSite.ClearVector(33753)] = 217;
			idList[PathSite.ClearVector(33766)] = 218;
			idList[PathSite.ClearVector(33789)] = 219;
			idList[PathSite.ClearVector(33821)] = 220;
			idList[PathSite.ClearVector(32773)] = 221;
			// The final assignment gives id 222. The table therefore holds at most 223 entries,
			// and fewer wherever keys repeat. A reader can rely on each value being unique among
			// the entries that survive, because each id is assigned exactly once.
			idList[PathSite.ClearVector(33834)] = 222;
		}
	}
}
