/*
 * Builds a lookup table from strings to small integer codes and stores it in the static field
 * userDataCollection. DeletePlugin first puts a fresh Dictionary<string,int> in that field, then
 * fills it with one indexer write per statement. Each key is the string
 * ServerFactory.QuoteComponent returns for an integer argument, and each value is a literal from 0
 * to 222. Most codes are written twice in a row, so two different keys lead to the same code. A
 * few arguments recur further down, and the later write then replaces the earlier value.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	partial class MenuTree : ImageProvider
	{
		/// <summary>
		/// Static, with no parameters and no return value; its only effect is the replacement and
		/// filling of userDataCollection. Each call starts from a new dictionary, so calling it
		/// again does not pile entries onto the old table.
		/// </summary>
		static void DeletePlugin()
		{
			// The dictionary uses the default string comparer, which is ordinal and
			// case-sensitive, so keys that differ only in letter case are separate entries. The
			// field is assigned before the writes below, so every indexer write goes into this new
			// instance. The previous dictionary is only dropped from this field, and any other
			// reference to it still sees its old contents.
			userDataCollection = new Dictionary<string, int>();
			// Code 0 gets only this one key. Every write here uses the indexer setter, not Add, so
			// a new key adds an entry and a key already present has its value replaced without an
			// exception, whereas Add would throw ArgumentException on a repeat. A null key throws
			// ArgumentNullException, which ends the method and leaves only the entries written
			// before it.
			userDataCollection[ServerFactory.QuoteComponent(30922)] = 0;
			// From here through code 94, each code gets two consecutive writes. The first argument
			// of a pair comes from a rising run that starts at 40260, and the second from a lower
			// run near 31000. For example, code 1 is reached from both QuoteComponent(40260) and
			// QuoteComponent(30933).
			userDataCollection[ServerFactory.QuoteComponent(40260)] = 1;
			userDataCollection[ServerFactory.QuoteComponent(30933)] = 1;
			userDataCollection[ServerFactory.QuoteComponent(40265)] = 2;
			userDataCollection[ServerFactory.QuoteComponent(30946)] = 2;
			userDataCollection[ServerFactory.QuoteComponent(40270)] = 3;
			userDataCollection[ServerFactory.QuoteComponent(30963)] = 3;
			userDataCollection[ServerFactory.QuoteComponent(40279)] = 4;
			userDataCollection[ServerFactory.QuoteComponent(30984)] = 4;
			userDataCollection[ServerFactory.QuoteComponent(40284)] = 5;
			userDataCollection[ServerFactory.QuoteComponent(30997)] = 5;
			userDataCollection[ServerFactory.QuoteComponent(40289)] = 6;
			userDataCollection[ServerFactory.QuoteComponent(31012)] = 6;
			userDataCollection[ServerFactory.QuoteComponent(40294)] = 7;
			userDataCollection[ServerFactory.QuoteComponent(31807)] = 7;
			userDataCollection[ServerFactory.QuoteComponent(40303)] = 8;
			userDataCollection[ServerFactory.QuoteComponent(31052)] = 8;
			userDataCollection[ServerFactory.QuoteComponent(40312)] = 9;
			userDataCollection[ServerFactory.QuoteComponent(31071)] = 9;
			userDataCollection[ServerFactory.QuoteComponent(40321)] = 10;
			userDataCollection[ServerFactory.QuoteComponent(31092)] = 10;
			userDataCollection[ServerFactory.QuoteComponent(40328)] = 11;
			userDataCollection[ServerFactory.QuoteComponent(31109)] = 11;
			userDataCollection[ServerFactory.QuoteComponent(40335)] = 12;
			userDataCollection[ServerFactory.QuoteComponent(31118)] = 12;
			userDataCollection[ServerFactory.QuoteComponent(40342)] = 13;
			// Argument 31129 is used again further down for code 141. If both calls give the same
			// string, the later write wins: the key holds 13 after this statement and 141 once the
			// method ends, so looking it up afterwards returns 141, never 13.
			userDataCollection[ServerFactory.QuoteComponent(31129)] = 13;
			userDataCollection[ServerFactory.QuoteComponent(40349)] = 14;
			userDataCollection[ServerFactory.QuoteComponent(31142)] = 14;
			userDataCollection[ServerFactory.QuoteComponent(40356)] = 15;
			userDataCollection[ServerFactory.QuoteComponent(31155)] = 15;
			userDataCollection[ServerFactory.QuoteComponent(40363)] = 16;
			userDataCollection[ServerFactory.QuoteComponent(31166)] = 16;
			userDataCollection[ServerFactory.QuoteComponent(40372)] = 17;
			userDataCollection[ServerFactory.QuoteComponent(31175)] = 17;
			userDataCollection[ServerFactory.QuoteComponent(40379)] = 18;
			userDataCollection[ServerFactory.QuoteComponent(31182)] = 18;
			userDataCollection[ServerFactory.QuoteComponent(40386)] = 19;
			userDataCollection[ServerFactory.QuoteComponent(31189)] = 19;
			userDataCollection[ServerFactory.QuoteComponent(40393)] = 20;
			userDataCollection[ServerFactory.QuoteComponent(31200)] = 20;
			userDataCollection[ServerFactory.QuoteComponent(40400)] = 21;
			userDataCollection[ServerFactory.QuoteComponent(31209)] = 21;
			userDataCollection[ServerFactory.QuoteComponent(40407)] = 22;
			userDataCollection[ServerFactory.QuoteComponent(31218)] = 22;
			userDataCollection[ServerFactory.QuoteComponent(40414)] = 23;
			userDataCollection[ServerFactory.QuoteComponent(31225)] = 23;
			userDataCollection[ServerFactory.QuoteComponent(40421)] = 24;
			userDataCollection[ServerFactory.QuoteComponent(31236)] = 24;
			userDataCollection[ServerFactory.QuoteComponent(40428)] = 25;
			userDataCollection[ServerFactory.QuoteComponent(31247)] = 25;
			userDataCollection[ServerFactory.QuoteComponent(40435)] = 26;
			userDataCollection[ServerFactory.QuoteComponent(31256)] = 26;
			userDataCollection[ServerFactory.QuoteComponent(40442)] = 27;
			userDataCollection[ServerFactory.QuoteComponent(31267)] = 27;
			userDataCollection[ServerFactory.QuoteComponent(40449)] = 28;
			userDataCollection[ServerFactory.QuoteComponent(31286)] = 28;
			userDataCollection[ServerFactory.QuoteComponent(40456)] = 29;
			userDataCollection[ServerFactory.QuoteComponent(31295)] = 29;
			userDataCollection[ServerFactory.QuoteComponent(40461)] = 30;
			userDataCollection[ServerFactory.QuoteComponent(31306)] = 30;
			userDataCollection[ServerFactory.QuoteComponent(40466)] = 31;
			userDataCollection[ServerFactory.QuoteComponent(31321)] = 31;
			userDataCollection[ServerFactory.QuoteComponent(40471)] = 32;
			userDataCollection[ServerFactory.QuoteComponent(31338)] = 32;
			userDataCollection[ServerFactory.QuoteComponent(40476)] = 33;
			userDataCollection[ServerFactory.QuoteComponent(31343)] = 33;
			userDataCollection[ServerFactory.QuoteComponent(40483)] = 34;
			userDataCollection[ServerFactory.QuoteComponent(31346)] = 34;
			userDataCollection[ServerFactory.QuoteComponent(40490)] = 35;
			userDataCollection[ServerFactory.QuoteComponent(31349)] = 35;
			userDataCollection[ServerFactory.QuoteComponent(40497)] = 36;
			userDataCollection[ServerFactory.QuoteComponent(31352)] = 36;
			userDataCollection[ServerFactory.QuoteComponent(40504)] = 37;
			userDataCollection[ServerFactory.QuoteComponent(31355)] = 37;
			userDataCollection[ServerFactory.QuoteComponent(40511)] = 38;
			userDataCollection[ServerFactory.QuoteComponent(31358)] = 38;
			userDataCollection[ServerFactory.QuoteComponent(40518)] = 39;
			userDataCollection[ServerFactory.QuoteComponent(31361)] = 39;
			userDataCollection[ServerFactory.QuoteComponent(40525)] = 40;
			// Argument 166 sits far below the others in its column, but code 40 is still written
			// under two keys like its neighbours. Whether the two strings differ depends only on
			// what QuoteComponent returns.
			userDataCollection[ServerFactory.QuoteComponent(166)] = 40;
			userDataCollection[ServerFactory.QuoteComponent(40532)] = 41;
			userDataCollection[ServerFactory.QuoteComponent(31364)] = 41;
			userDataCollection[ServerFactory.QuoteComponent(40539)] = 42;
			userDataCollection[ServerFactory.QuoteComponent(31367)] = 42;
			userDataCollection[ServerFactory.QuoteComponent(40546)] = 43;
			userDataCollection[ServerFactory.QuoteComponent(31370)] = 43;
			userDataCollection[ServerFactory.QuoteComponent(40553)] = 44;
			userDataCollection[ServerFactory.QuoteComponent(31373)] = 44;
			userDataCollection[ServerFactory.QuoteComponent(40560)] = 45;
			userDataCollection[ServerFactory.QuoteComponent(31376)] = 45;
			userDataCollection[ServerFactory.QuoteComponent(40567)] = 46;
			userDataCollection[ServerFactory.QuoteComponent(31379)] = 46;
			userDataCollection[ServerFactory.QuoteComponent(40574)] = 47;
			userDataCollection[ServerFactory.QuoteComponent(31382)] = 47;
			userDataCollection[ServerFactory.QuoteComponent(40581)] = 48;
			userDataCollection[ServerFactory.QuoteComponent(31385)] = 48;
			userDataCollection[ServerFactory.QuoteComponent(40588)] = 49;
			userDataCollection[ServerFactory.QuoteComponent(31388)] = 49;
			userDataCollection[ServerFactory.QuoteComponent(40595)] = 50;
			userDataCollection[ServerFactory.QuoteComponent(31391)] = 50;
			userDataCollection[ServerFactory.QuoteComponent(40602)] = 51;
			userDataCollection[ServerFactory.QuoteComponent(31394)] = 51;
			userDataCollection[ServerFactory.QuoteComponent(40609)] = 52;
			userDataCollection[ServerFactory.QuoteComponent(31397)] = 52;
			userDataCollection[ServerFactory.QuoteComponent(40616)] = 53;
			userDataCollection[ServerFactory.QuoteComponent(31400)] = 53;
			userDataCollection[ServerFactory.QuoteComponent(40623)] = 54;
			userDataCollection[ServerFactory.QuoteComponent(163)] = 54;
			userDataCollection[ServerFactory.QuoteComponent(40630)] = 55;
			userDataCollection[ServerFactory.QuoteComponent(31403)] = 55;
			userDataCollection[ServerFactory.QuoteComponent(40637)] = 56;
			userDataCollection[ServerFactory.QuoteComponent(31406)] = 56;
			userDataCollection[ServerFactory.QuoteComponent(40644)] = 57;
			userDataCollection[ServerFactory.QuoteComponent(31409)] = 57;
			userDataCollection[ServerFactory.QuoteComponent(40651)] = 58;
			userDataCollection[ServerFactory.QuoteComponent(31412)] = 58;
			userDataCollection[ServerFactory.QuoteComponent(40658)] = 59;
			userDataCollection[ServerFactory.QuoteComponent(31415)] = 59;
			userDataCollection[ServerFactory.QuoteComponent(40665)] = 60;
			userDataCollection[ServerFactory.QuoteComponent(31438)] = 60;
			userDataCollection[ServerFactory.QuoteComponent(40672)] = 61;
			userDataCollection[ServerFactory.QuoteComponent(31457)] = 61;
			userDataCollection[ServerFactory.QuoteComponent(40679)] = 62;
			userDataCollection[ServerFactory.QuoteComponent(31482)] = 62;
			userDataCollection[ServerFactory.QuoteComponent(40686)] = 63;
			userDataCollection[ServerFactory.QuoteComponent(31505)] = 63;
			userDataCollection[ServerFactory.QuoteComponent(40693)] = 64;
			userDataCollection[ServerFactory.QuoteComponent(32229)] = 64;
			userDataCollection[ServerFactory.QuoteComponent(40700)] = 65;
			userDataCollection[ServerFactory.QuoteComponent(31545)] = 65;
			userDataCollection[ServerFactory.QuoteComponent(40707)] = 66;
			userDataCollection[ServerFactory.QuoteComponent(31548)] = 66;
			userDataCollection[ServerFactory.QuoteComponent(40714)] = 67;
			userDataCollection[ServerFactory.QuoteComponent(31551)] = 67;
			userDataCollection[ServerFactory.QuoteComponent(40721)] = 68;
			userDataCollection[ServerFactory.QuoteComponent(31554)] = 68;
			userDataCollection[ServerFactory.QuoteComponent(40728)] = 69;
			userDataCollection[ServerFactory.QuoteComponent(31557)] = 69;
			userDataCollection[ServerFactory.QuoteComponent(40735)] = 70;
			userDataCollection[ServerFactory.QuoteComponent(31560)] = 70;
			userDataCollection[ServerFactory.QuoteComponent(40742)] = 71;
			userDataCollection[ServerFactory.QuoteComponent(31563)] = 71;
			userDataCollection[ServerFactory.QuoteComponent(40749)] = 72;
			userDataCollection[ServerFactory.QuoteComponent(31566)] = 72;
			userDataCollection[ServerFactory.QuoteComponent(40756)] = 73;
			userDataCollection[ServerFactory.QuoteComponent(31569)] = 73;
			userDataCollection[ServerFactory.QuoteComponent(40763)] = 74;
			userDataCollection[ServerFactory.QuoteComponent(31572)] = 74;
			userDataCollection[ServerFactory.QuoteComponent(40770)] = 75;
			userDataCollection[ServerFactory.QuoteComponent(31575)] = 75;
			userDataCollection[ServerFactory.QuoteComponent(40777)] = 76;
			userDataCollection[ServerFactory.QuoteComponent(31578)] = 76;
			userDataCollection[ServerFactory.QuoteComponent(40784)] = 77;
			userDataCollection[ServerFactory.QuoteComponent(31581)] = 77;
			userDataCollection[ServerFactory.QuoteComponent(40791)] = 78;
			userDataCollection[ServerFactory.QuoteComponent(31584)] = 78;
			userDataCollection[ServerFactory.QuoteComponent(40798)] = 79;
			userDataCollection[ServerFactory.QuoteComponent(31587)] = 79;
			userDataCollection[ServerFactory.QuoteComponent(40805)] = 80;
			userDataCollection[ServerFactory.QuoteComponent(31590)] = 80;
			userDataCollection[ServerFactory.QuoteComponent(40814)] = 81;
			userDataCollection[ServerFactory.QuoteComponent(31593)] = 81;
			userDataCollection[ServerFactory.QuoteComponent(40821)] = 82;
			userDataCollection[ServerFactory.QuoteComponent(31596)] = 82;
			userDataCollection[ServerFactory.QuoteComponent(40830)] = 83;
			userDataCollection[ServerFactory.QuoteComponent(31599)] = 83;
			userDataCollection[ServerFactory.QuoteComponent(40837)] = 84;
			userDataCollection[ServerFactory.QuoteComponent(31602)] = 84;
			userDataCollection[ServerFactory.QuoteComponent(40844)] = 85;
			userDataCollection[ServerFactory.QuoteComponent(31605)] = 85;
			userDataCollection[ServerFactory.QuoteComponent(40851)] = 86;
			userDataCollection[ServerFactory.QuoteComponent(31608)] = 86;
			userDataCollection[ServerFactory.QuoteComponent(40858)] = 87;
			userDataCollection[ServerFactory.QuoteComponent(31611)] = 87;
			userDataCollection[ServerFactory.QuoteComponent(40865)] = 88;
			userDataCollection[ServerFactory.QuoteComponent(31614)] = 88;
			userDataCollection[ServerFactory.QuoteComponent(40872)] = 89;
			userDataCollection[ServerFactory.QuoteComponent(31617)] = 89;
			userDataCollection[ServerFactory.QuoteComponent(40879)] = 90;
			userDataCollection[ServerFactory.QuoteComponent(31620)] = 90;
			userDataCollection[ServerFactory.QuoteComponent(40886)] = 91;
			userDataCollection[ServerFactory.QuoteComponent(31623)] = 91;
			userDataCollection[ServerFactory.QuoteComponent(40893)] = 92;
			userDataCollection[ServerFactory.QuoteComponent(31642)] = 92;
			userDataCollection[ServerFactory.QuoteComponent(40900)] = 93;
			userDataCollection[ServerFactory.QuoteComponent(31649)] = 93;
			userDataCollection[ServerFactory.QuoteComponent(40907)] = 94;
			userDataCollection[ServerFactory.QuoteComponent(31670)] = 94;
			// Code 95 gets a single key. Its argument, 32041, is used seven times in total here,
			// for codes 95, 97, 109, 111, 112, 117 and 125. Because each indexer write replaces
			// the value, a string that comes out equal each time ends up holding 125, the last of
			// those writes.
			userDataCollection[ServerFactory.QuoteComponent(32041)] = 95;
			// The two-writes-per-code pattern resumes for codes 96 through 109.
			userDataCollection[ServerFactory.QuoteComponent(40916)] = 96;
			userDataCollection[ServerFactory.QuoteComponent(38015)] = 96;
			userDataCollection[ServerFactory.QuoteComponent(40923)] = 97;
			// Second write with argument 32041. If its string matches the one written for code 95,
			// the value 95 is replaced by 97 here, so the lookup no longer gives 95 through that
			// key.
			userDataCollection[ServerFactory.QuoteComponent(32041)] = 97;
			userDataCollection[ServerFactory.QuoteComponent(40930)] = 98;
			userDataCollection[ServerFactory.QuoteComponent(32054)] = 98;
			userDataCollection[ServerFactory.QuoteComponent(40937)] = 99;
			userDataCollection[ServerFactory.QuoteComponent(31762)] = 99;
			userDataCollection[ServerFactory.QuoteComponent(40944)] = 100;
			userDataCollection[ServerFactory.QuoteComponent(32083)] = 100;
			userDataCollection[ServerFactory.QuoteComponent(40951)] = 101;
			userDataCollection[ServerFactory.QuoteComponent(32164)] = 101;
			userDataCollection[ServerFactory.QuoteComponent(40958)] = 102;
			userDataCollection[ServerFactory.QuoteComponent(31961)] = 102;
			userDataCollection[ServerFactory.QuoteComponent(40967)] = 103;
			userDataCollection[ServerFactory.QuoteComponent(31974)] = 103;
			userDataCollection[ServerFactory.QuoteComponent(40974)] = 104;
			userDataCollection[ServerFactory.QuoteComponent(32251)] = 104;
			userDataCollection[ServerFactory.QuoteComponent(40983)] = 105;
			userDataCollection[ServerFactory.QuoteComponent(32181)] = 105;
			userDataCollection[ServerFactory.QuoteComponent(40990)] = 106;
			userDataCollection[ServerFactory.QuoteComponent(33275)] = 106;
			userDataCollection[ServerFactory.QuoteComponent(40997)] = 107;
			userDataCollection[ServerFactory.QuoteComponent(31882)] = 107;
			userDataCollection[ServerFactory.QuoteComponent(41004)] = 108;
			userDataCollection[ServerFactory.QuoteComponent(32483)] = 108;
			userDataCollection[ServerFactory.QuoteComponent(41011)] = 109;
			// Third use of argument 32041, now with code 109, which replaces 97 under the same
			// equal-string condition.
			userDataCollection[ServerFactory.QuoteComponent(32041)] = 109;
			// Codes 110 through 127 each get exactly one key, with no paired write from the rising
			// run.
			userDataCollection[ServerFactory.QuoteComponent(33388)] = 110;
			// Argument 32041 is written for code 111 and, in the very next statement, for code
			// 112. With an equal string, 111 holds for just one statement before it is replaced.
			userDataCollection[ServerFactory.QuoteComponent(32041)] = 111;
			userDataCollection[ServerFactory.QuoteComponent(32041)] = 112;
			// Another single-key code, 113. Its argument does not come up anywhere else in this
			// method, so nothing later replaces this write.
			userDataCollection[ServerFactory.QuoteComponent(31526)] = 113;
			userDataCollection[ServerFactory.QuoteComponent(31031)] = 114;
			userDataCollection[ServerFactory.QuoteComponent(31830)] = 115;
			userDataCollection[ServerFactory.QuoteComponent(32108)] = 116;
			// Sixth use of argument 32041, with code 117. Only the 125 write further on comes
			// later.
			userDataCollection[ServerFactory.QuoteComponent(32041)] = 117;
			userDataCollection[ServerFactory.QuoteComponent(31948)] = 118;
			userDataCollection[ServerFactory.QuoteComponent(32416)] = 119;
			userDataCollection[ServerFactory.QuoteComponent(32272)] = 120;
			userDataCollection[ServerFactory.QuoteComponent(32636)] = 121;
			userDataCollection[ServerFactory.QuoteComponent(33740)] = 122;
			userDataCollection[ServerFactory.QuoteComponent(31909)] = 123;
			userDataCollection[ServerFactory.QuoteComponent(32561)] = 124;
			// Last write with argument 32041. If all seven calls gave the same string, that key's
			// final value is 125, and codes 95, 97, 109, 111, 112 and 117 cannot be reached
			// through it.
			userDataCollection[ServerFactory.QuoteComponent(32041)] = 125;
			userDataCollection[ServerFactory.QuoteComponent(33853)] = 126;
			// Code 127 is the last single-key entry. The next statement jumps to 129, and no
			// statement writes 128, so searching the values for 128 finds nothing.
			userDataCollection[ServerFactory.QuoteComponent(33369)] = 127;
			// The paired writes resume for codes 129 through 206. The first argument of each pair
			// now rises mostly in steps of 9, starting from 41018.
			userDataCollection[ServerFactory.QuoteComponent(41018)] = 129;
			userDataCollection[ServerFactory.QuoteComponent(31691)] = 129;
			userDataCollection[ServerFactory.QuoteComponent(41027)] = 130;
			userDataCollection[ServerFactory.QuoteComponent(31712)] = 130;
			userDataCollection[ServerFactory.QuoteComponent(41036)] = 131;
			userDataCollection[ServerFactory.QuoteComponent(31721)] = 131;
			userDataCollection[ServerFactory.QuoteComponent(41045)] = 132;
			userDataCollection[ServerFactory.QuoteComponent(31790)] = 132;
			userDataCollection[ServerFactory.QuoteComponent(41054)] = 133;
			userDataCollection[ServerFactory.QuoteComponent(31755)] = 133;
			userDataCollection[ServerFactory.QuoteComponent(41063)] = 134;
			userDataCollection[ServerFactory.QuoteComponent(32741)] = 134;
			userDataCollection[ServerFactory.QuoteComponent(41072)] = 135;
			userDataCollection[ServerFactory.QuoteComponent(31775)] = 135;
			userDataCollection[ServerFactory.QuoteComponent(41081)] = 136;
			userDataCollection[ServerFactory.QuoteComponent(32326)] = 136;
			userDataCollection[ServerFactory.QuoteComponent(41090)] = 137;
			userDataCollection[ServerFactory.QuoteComponent(32917)] = 137;
			userDataCollection[ServerFactory.QuoteComponent(41099)] = 138;
			userDataCollection[ServerFactory.QuoteComponent(32434)] = 138;
			userDataCollection[ServerFactory.QuoteComponent(41108)] = 139;
			userDataCollection[ServerFactory.QuoteComponent(31855)] = 139;
			userDataCollection[ServerFactory.QuoteComponent(41117)] = 140;
			userDataCollection[ServerFactory.QuoteComponent(32610)] = 140;
			userDataCollection[ServerFactory.QuoteComponent(41126)] = 141;
			// Second use of argument 31129, earlier given code 13. With an equal string this write
			// replaces 13 with 141. Example: a lookup with QuoteComponent(31129) after the method
			// ends yields 141.
			userDataCollection[ServerFactory.QuoteComponent(31129)] = 141;
			userDataCollection[ServerFactory.QuoteComponent(41135)] = 142;
			userDataCollection[ServerFactory.QuoteComponent(32834)] = 142;
			userDataCollection[ServerFactory.QuoteComponent(41144)] = 143;
			userDataCollection[ServerFactory.QuoteComponent(32283)] = 143;
			userDataCollection[ServerFactory.QuoteComponent(41153)] = 144;
			userDataCollection[ServerFactory.QuoteComponent(32760)] = 144;
			userDataCollection[ServerFactory.QuoteComponent(41162)] = 145;
			userDataCollection[ServerFactory.QuoteComponent(32677)] = 145;
			userDataCollection[ServerFactory.QuoteComponent(41171)] = 146;
			userDataCollection[ServerFactory.QuoteComponent(32811)] = 146;
			userDataCollection[ServerFactory.QuoteComponent(41180)] = 147;
			userDataCollection[ServerFactory.QuoteComponent(32890)] = 147;
			userDataCollection[ServerFactory.QuoteComponent(41189)] = 148;
			userDataCollection[ServerFactory.QuoteComponent(32240)] = 148;
			userDataCollection[ServerFactory.QuoteComponent(41198)] = 149;
			userDataCollection[ServerFactory.QuoteComponent(32631)] = 149;
			userDataCollection[ServerFactory.QuoteComponent(41207)] = 150;
			userDataCollection[ServerFactory.QuoteComponent(32022)] = 150;
			userDataCollection[ServerFactory.QuoteComponent(41216)] = 151;
			userDataCollection[ServerFactory.QuoteComponent(31993)] = 151;
			userDataCollection[ServerFactory.QuoteComponent(41225)] = 152;
			userDataCollection[ServerFactory.QuoteComponent(32352)] = 152;
			userDataCollection[ServerFactory.QuoteComponent(41234)] = 153;
			userDataCollection[ServerFactory.QuoteComponent(32587)] = 153;
			userDataCollection[ServerFactory.QuoteComponent(41243)] = 154;
			userDataCollection[ServerFactory.QuoteComponent(32488)] = 154;
			userDataCollection[ServerFactory.QuoteComponent(41252)] = 155;
			userDataCollection[ServerFactory.QuoteComponent(32135)] = 155;
			userDataCollection[ServerFactory.QuoteComponent(41261)] = 156;
			userDataCollection[ServerFactory.QuoteComponent(32707)] = 156;
			userDataCollection[ServerFactory.QuoteComponent(41270)] = 157;
			userDataCollection[ServerFactory.QuoteComponent(32662)] = 157;
			userDataCollection[ServerFactory.QuoteComponent(41279)] = 158;
			userDataCollection[ServerFactory.QuoteComponent(32784)] = 158;
			userDataCollection[ServerFactory.QuoteComponent(41288)] = 159;
			userDataCollection[ServerFactory.QuoteComponent(32204)] = 159;
			userDataCollection[ServerFactory.QuoteComponent(41297)] = 160;
			userDataCollection[ServerFactory.QuoteComponent(32991)] = 160;
			// The first-column argument jumps from 41297 to 41315, a step of 18 where most
			// neighbours step by 9, but the code still rises by exactly one, from 160 to 161. The
			// codes follow statement order, not the size of the argument gaps.
			userDataCollection[ServerFactory.QuoteComponent(41315)] = 161;
			userDataCollection[ServerFactory.QuoteComponent(32949)] = 161;
			userDataCollection[ServerFactory.QuoteComponent(41324)] = 162;
			userDataCollection[ServerFactory.QuoteComponent(33015)] = 162;
			userDataCollection[ServerFactory.QuoteComponent(41333)] = 163;
			userDataCollection[ServerFactory.QuoteComponent(32972)] = 163;
			userDataCollection[ServerFactory.QuoteComponent(41342)] = 164;
			userDataCollection[ServerFactory.QuoteComponent(33004)] = 164;
			userDataCollection[ServerFactory.QuoteComponent(41351)] = 165;
			userDataCollection[ServerFactory.QuoteComponent(32429)] = 165;
			userDataCollection[ServerFactory.QuoteComponent(41360)] = 166;
			userDataCollection[ServerFactory.QuoteComponent(33028)] = 166;
			userDataCollection[ServerFactory.QuoteComponent(41369)] = 167;
			userDataCollection[ServerFactory.QuoteComponent(33100)] = 167;
			userDataCollection[ServerFactory.QuoteComponent(41378)] = 168;
			userDataCollection[ServerFactory.QuoteComponent(33045)] = 168;
			userDataCollection[ServerFactory.QuoteComponent(41387)] = 169;
			userDataCollection[ServerFactory.QuoteComponent(33058)] = 169;
			userDataCollection[ServerFactory.QuoteComponent(41396)] = 170;
			userDataCollection[ServerFactory.QuoteComponent(33081)] = 170;
			userDataCollection[ServerFactory.QuoteComponent(41405)] = 171;
			userDataCollection[ServerFactory.QuoteComponent(33168)] = 171;
			userDataCollection[ServerFactory.QuoteComponent(41414)] = 172;
			userDataCollection[ServerFactory.QuoteComponent(33113)] = 172;
			userDataCollection[ServerFactory.QuoteComponent(41423)] = 173;
			userDataCollection[ServerFactory.QuoteComponent(33126)] = 173;
			userDataCollection[ServerFactory.QuoteComponent(41432)] = 174;
			userDataCollection[ServerFactory.QuoteComponent(33149)] = 174;
			userDataCollection[ServerFactory.QuoteComponent(41441)] = 175;
			userDataCollection[ServerFactory.QuoteComponent(32655)] = 175;
			userDataCollection[ServerFactory.QuoteComponent(41450)] = 176;
			userDataCollection[ServerFactory.QuoteComponent(33181)] = 176;
			userDataCollection[ServerFactory.QuoteComponent(41459)] = 177;
			userDataCollection[ServerFactory.QuoteComponent(33249)] = 177;
			userDataCollection[ServerFactory.QuoteComponent(41468)] = 178;
			userDataCollection[ServerFactory.QuoteComponent(33194)] = 178;
			userDataCollection[ServerFactory.QuoteComponent(41477)] = 179;
			userDataCollection[ServerFactory.QuoteComponent(33207)] = 179;
			userDataCollection[ServerFactory.QuoteComponent(41486)] = 180;
			userDataCollection[ServerFactory.QuoteComponent(33262)] = 180;
			userDataCollection[ServerFactory.QuoteComponent(41495)] = 181;
			userDataCollection[ServerFactory.QuoteComponent(33230)] = 181;
			userDataCollection[ServerFactory.QuoteComponent(41504)] = 182;
			userDataCollection[ServerFactory.QuoteComponent(32873)] = 182;
			userDataCollection[ServerFactory.QuoteComponent(41513)] = 183;
			userDataCollection[ServerFactory.QuoteComponent(32470)] = 183;
			userDataCollection[ServerFactory.QuoteComponent(41522)] = 184;
			userDataCollection[ServerFactory.QuoteComponent(33343)] = 184;
			userDataCollection[ServerFactory.QuoteComponent(41531)] = 185;
			userDataCollection[ServerFactory.QuoteComponent(33288)] = 185;
			userDataCollection[ServerFactory.QuoteComponent(41540)] = 186;
			userDataCollection[ServerFactory.QuoteComponent(33301)] = 186;
			userDataCollection[ServerFactory.QuoteComponent(41549)] = 187;
			userDataCollection[ServerFactory.QuoteComponent(33324)] = 187;
			userDataCollection[ServerFactory.QuoteComponent(41558)] = 188;
			userDataCollection[ServerFactory.QuoteComponent(33356)] = 188;
			userDataCollection[ServerFactory.QuoteComponent(41567)] = 189;
			userDataCollection[ServerFactory.QuoteComponent(32696)] = 189;
			userDataCollection[ServerFactory.QuoteComponent(41576)] = 190;
			userDataCollection[ServerFactory.QuoteComponent(32566)] = 190;
			userDataCollection[ServerFactory.QuoteComponent(41585)] = 191;
			userDataCollection[ServerFactory.QuoteComponent(33456)] = 191;
			userDataCollection[ServerFactory.QuoteComponent(41594)] = 192;
			userDataCollection[ServerFactory.QuoteComponent(33401)] = 192;
			userDataCollection[ServerFactory.QuoteComponent(41603)] = 193;
			userDataCollection[ServerFactory.QuoteComponent(33414)] = 193;
			userDataCollection[ServerFactory.QuoteComponent(41612)] = 194;
			userDataCollection[ServerFactory.QuoteComponent(33480)] = 194;
			userDataCollection[ServerFactory.QuoteComponent(41621)] = 195;
			userDataCollection[ServerFactory.QuoteComponent(33437)] = 195;
			userDataCollection[ServerFactory.QuoteComponent(41630)] = 196;
			userDataCollection[ServerFactory.QuoteComponent(33469)] = 196;
			userDataCollection[ServerFactory.QuoteComponent(41639)] = 197;
			userDataCollection[ServerFactory.QuoteComponent(32513)] = 197;
			userDataCollection[ServerFactory.QuoteComponent(41648)] = 198;
			userDataCollection[ServerFactory.QuoteComponent(33493)] = 198;
			userDataCollection[ServerFactory.QuoteComponent(41657)] = 199;
			userDataCollection[ServerFactory.QuoteComponent(33565)] = 199;
			userDataCollection[ServerFactory.QuoteComponent(41666)] = 200;
			userDataCollection[ServerFactory.QuoteComponent(33510)] = 200;
			userDataCollection[ServerFactory.QuoteComponent(41675)] = 201;
			userDataCollection[ServerFactory.QuoteComponent(33523)] = 201;
			userDataCollection[ServerFactory.QuoteComponent(41684)] = 202;
			userDataCollection[ServerFactory.QuoteComponent(33546)] = 202;
			userDataCollection[ServerFactory.QuoteComponent(41693)] = 203;
			userDataCollection[ServerFactory.QuoteComponent(33633)] = 203;
			userDataCollection[ServerFactory.QuoteComponent(41702)] = 204;
			userDataCollection[ServerFactory.QuoteComponent(33578)] = 204;
			userDataCollection[ServerFactory.QuoteComponent(41711)] = 205;
			userDataCollection[ServerFactory.QuoteComponent(33591)] = 205;
			userDataCollection[ServerFactory.QuoteComponent(41720)] = 206;
			userDataCollection[ServerFactory.QuoteComponent(33614)] = 206;
			// Code 207 gets a single key, breaking the paired run that runs from 129 to 206.
			userDataCollection[ServerFactory.QuoteComponent(32866)] = 207;
			// Pairs resume for codes 208 through 221, again with the first argument rising by 9 at
			// each step.
			userDataCollection[ServerFactory.QuoteComponent(41729)] = 208;
			userDataCollection[ServerFactory.QuoteComponent(33646)] = 208;
			userDataCollection[ServerFactory.QuoteComponent(41738)] = 209;
			userDataCollection[ServerFactory.QuoteComponent(33714)] = 209;
			userDataCollection[ServerFactory.QuoteComponent(41747)] = 210;
			userDataCollection[ServerFactory.QuoteComponent(33659)] = 210;
			userDataCollection[ServerFactory.QuoteComponent(41756)] = 211;
			userDataCollection[ServerFactory.QuoteComponent(33672)] = 211;
			userDataCollection[ServerFactory.QuoteComponent(41765)] = 212;
			userDataCollection[ServerFactory.QuoteComponent(33727)] = 212;
			userDataCollection[ServerFactory.QuoteComponent(41774)] = 213;
			userDataCollection[ServerFactory.QuoteComponent(33695)] = 213;
			userDataCollection[ServerFactory.QuoteComponent(41783)] = 214;
			userDataCollection[ServerFactory.QuoteComponent(32728)] = 214;
			userDataCollection[ServerFactory.QuoteComponent(41792)] = 215;
			userDataCollection[ServerFactory.QuoteComponent(32548)] = 215;
			userDataCollection[ServerFactory.QuoteComponent(41801)] = 216;
			userDataCollection[ServerFactory.QuoteComponent(33808)] = 216;
			userDataCollection[ServerFactory.QuoteComponent(41810)] = 217;
			userDataCollection[ServerFactory.QuoteComponent(33753)] = 217;
			userDataCollection[ServerFactory.QuoteComponent(41819)] = 218;
			userDataCollection[ServerFactory.QuoteComponent(33766)] = 218;
			userDataCollection[ServerFactory.QuoteComponent(41828)] = 219;
			userDataCollection[ServerFactory.QuoteComponent(33789)] = 219;
			userDataCollection[ServerFactory.QuoteComponent(41837)] = 220;
			userDataCollection[ServerFactory.QuoteComponent(33821)] = 220;
			userDataCollection[ServerFactory.QuoteComponent(41846)] = 221;
			userDataCollection[ServerFactory.QuoteComponent(32773)] = 221;
			// Last write: code 222, the highest value here, with a single key. The method makes
			// 422 writes, so the table holds at most 422 entries. If the seven 32041 calls give
			// one string and the two 31129 calls give one string, it holds at most 415.
			userDataCollection[ServerFactory.QuoteComponent(33834)] = 222;
		}
	}
}
