/*
 * Fills the static uriList dictionary with a fixed table that maps string keys to integer codes
 * from 0 up to 222. Each key is the string ServerLayout.CleanContext returns for an integer
 * argument; only that string is stored, never the argument. CloseDrive first swaps in an empty
 * dictionary and then adds entries one by one, mostly two keys per code. Entries go in through the
 * indexer, so a key that turns up a second time replaces its earlier code and the later line
 * decides the result. Code that reads uriList sees this table only after CloseDrive has run.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class EmulatorService : EmulatorEventArgs
	{
		/// <summary>
		/// Takes no arguments and works only on the shared static uriList field. Each call rebuilds
		/// the whole table from nothing instead of adding to what is there, and nothing in the
		/// method reads the table back.
		/// </summary>
		static void CloseDrive ()
		{
			// The fresh dictionary comes first, so entries from an earlier call never carry over.
			// With no comparer passed, string keys are matched ordinally and case-sensitively, so
			// a lookup has to supply exactly the string CleanContext produced.
			uriList = new Dictionary<string, int>();
			// Code 0 gets just this one key. For every line, the dictionary key is whatever
			// CleanContext returns for the literal argument, so the table depends on that method
			// returning the same strings each time it runs.
			uriList[ServerLayout.CleanContext(30922)] = 0;
			// From here on, codes mostly come in pairs. One key comes from an argument in the
			// upper range and one from the lower range, and both give the same code. For example,
			// the keys from CleanContext(40260) and CleanContext(30933) both look up as 1.
			uriList[ServerLayout.CleanContext(40260)] = 1;
			uriList[ServerLayout.CleanContext(30933)] = 1;
			uriList[ServerLayout.CleanContext(40265)] = 2;
			uriList[ServerLayout.CleanContext(30946)] = 2;
			uriList[ServerLayout.CleanContext(40270)] = 3;
			uriList[ServerLayout.CleanContext(30963)] = 3;
			uriList[ServerLayout.CleanContext(40279)] = 4;
			uriList[ServerLayout.CleanContext(30984)] = 4;
			uriList[ServerLayout.CleanContext(40284)] = 5;
			uriList[ServerLayout.CleanContext(30997)] = 5;
			uriList[ServerLayout.CleanContext(40289)] = 6;
			uriList[ServerLayout.CleanContext(31012)] = 6;
			uriList[ServerLayout.CleanContext(40294)] = 7;
			uriList[ServerLayout.CleanContext(31807)] = 7;
			uriList[ServerLayout.CleanContext(40303)] = 8;
			uriList[ServerLayout.CleanContext(31052)] = 8;
			uriList[ServerLayout.CleanContext(40312)] = 9;
			uriList[ServerLayout.CleanContext(31071)] = 9;
			uriList[ServerLayout.CleanContext(40321)] = 10;
			uriList[ServerLayout.CleanContext(31092)] = 10;
			uriList[ServerLayout.CleanContext(40328)] = 11;
			uriList[ServerLayout.CleanContext(31109)] = 11;
			uriList[ServerLayout.CleanContext(40335)] = 12;
			uriList[ServerLayout.CleanContext(31118)] = 12;
			uriList[ServerLayout.CleanContext(40342)] = 13;
			// The argument 31129 is used again later with code 141. If CleanContext returns the
			// same string both times, that later indexer assignment replaces this 13, so the key
			// looks up as 141. Code 13 then keeps only the key from 40342.
			uriList[ServerLayout.CleanContext(31129)] = 13;
			uriList[ServerLayout.CleanContext(40349)] = 14;
			uriList[ServerLayout.CleanContext(31142)] = 14;
			uriList[ServerLayout.CleanContext(40356)] = 15;
			uriList[ServerLayout.CleanContext(31155)] = 15;
			uriList[ServerLayout.CleanContext(40363)] = 16;
			uriList[ServerLayout.CleanContext(31166)] = 16;
			uriList[ServerLayout.CleanContext(40372)] = 17;
			uriList[ServerLayout.CleanContext(31175)] = 17;
			uriList[ServerLayout.CleanContext(40379)] = 18;
			uriList[ServerLayout.CleanContext(31182)] = 18;
			uriList[ServerLayout.CleanContext(40386)] = 19;
			uriList[ServerLayout.CleanContext(31189)] = 19;
			// The pairs continue one code at a time. For example, the keys from 40393 and 31200
			// both resolve to 20. The upper-range arguments here mostly go up by 7 from one code
			// to the next, but the dictionary does not depend on that spacing.
			uriList[ServerLayout.CleanContext(40393)] = 20;
			uriList[ServerLayout.CleanContext(31200)] = 20;
			uriList[ServerLayout.CleanContext(40400)] = 21;
			uriList[ServerLayout.CleanContext(31209)] = 21;
			uriList[ServerLayout.CleanContext(40407)] = 22;
			uriList[ServerLayout.CleanContext(31218)] = 22;
			uriList[ServerLayout.CleanContext(40414)] = 23;
			uriList[ServerLayout.CleanContext(31225)] = 23;
			uriList[ServerLayout.CleanContext(40421)] = 24;
			uriList[ServerLayout.CleanContext(31236)] = 24;
			uriList[ServerLayout.CleanContext(40428)] = 25;
			uriList[ServerLayout.CleanContext(31247)] = 25;
			uriList[ServerLayout.CleanContext(40435)] = 26;
			uriList[ServerLayout.CleanContext(31256)] = 26;
			uriList[ServerLayout.CleanContext(40442)] = 27;
			uriList[ServerLayout.CleanContext(31267)] = 27;
			uriList[ServerLayout.CleanContext(40449)] = 28;
			uriList[ServerLayout.CleanContext(31286)] = 28;
			uriList[ServerLayout.CleanContext(40456)] = 29;
			uriList[ServerLayout.CleanContext(31295)] = 29;
			uriList[ServerLayout.CleanContext(40461)] = 30;
			uriList[ServerLayout.CleanContext(31306)] = 30;
			uriList[ServerLayout.CleanContext(40466)] = 31;
			uriList[ServerLayout.CleanContext(31321)] = 31;
			uriList[ServerLayout.CleanContext(40471)] = 32;
			uriList[ServerLayout.CleanContext(31338)] = 32;
			uriList[ServerLayout.CleanContext(40476)] = 33;
			uriList[ServerLayout.CleanContext(31343)] = 33;
			uriList[ServerLayout.CleanContext(40483)] = 34;
			uriList[ServerLayout.CleanContext(31346)] = 34;
			uriList[ServerLayout.CleanContext(40490)] = 35;
			uriList[ServerLayout.CleanContext(31349)] = 35;
			uriList[ServerLayout.CleanContext(40497)] = 36;
			uriList[ServerLayout.CleanContext(31352)] = 36;
			uriList[ServerLayout.CleanContext(40504)] = 37;
			uriList[ServerLayout.CleanContext(31355)] = 37;
			uriList[ServerLayout.CleanContext(40511)] = 38;
			uriList[ServerLayout.CleanContext(31358)] = 38;
			uriList[ServerLayout.CleanContext(40518)] = 39;
			uriList[ServerLayout.CleanContext(31361)] = 39;
			uriList[ServerLayout.CleanContext(40525)] = 40;
			// The argument 166 is far from its neighbours, but it is handled the same way. Its
			// string becomes the second key for code 40, next to the key from 40525.
			uriList[ServerLayout.CleanContext(166)] = 40;
			uriList[ServerLayout.CleanContext(40532)] = 41;
			uriList[ServerLayout.CleanContext(31364)] = 41;
			uriList[ServerLayout.CleanContext(40539)] = 42;
			uriList[ServerLayout.CleanContext(31367)] = 42;
			uriList[ServerLayout.CleanContext(40546)] = 43;
			uriList[ServerLayout.CleanContext(31370)] = 43;
			uriList[ServerLayout.CleanContext(40553)] = 44;
			uriList[ServerLayout.CleanContext(31373)] = 44;
			uriList[ServerLayout.CleanContext(40560)] = 45;
			uriList[ServerLayout.CleanContext(31376)] = 45;
			uriList[ServerLayout.CleanContext(40567)] = 46;
			uriList[ServerLayout.CleanContext(31379)] = 46;
			uriList[ServerLayout.CleanContext(40574)] = 47;
			uriList[ServerLayout.CleanContext(31382)] = 47;
			uriList[ServerLayout.CleanContext(40581)] = 48;
			uriList[ServerLayout.CleanContext(31385)] = 48;
			uriList[ServerLayout.CleanContext(40588)] = 49;
			uriList[ServerLayout.CleanContext(31388)] = 49;
			uriList[ServerLayout.CleanContext(40595)] = 50;
			uriList[ServerLayout.CleanContext(31391)] = 50;
			uriList[ServerLayout.CleanContext(40602)] = 51;
			uriList[ServerLayout.CleanContext(31394)] = 51;
			uriList[ServerLayout.CleanContext(40609)] = 52;
			uriList[ServerLayout.CleanContext(31397)] = 52;
			uriList[ServerLayout.CleanContext(40616)] = 53;
			uriList[ServerLayout.CleanContext(31400)] = 53;
			uriList[ServerLayout.CleanContext(40623)] = 54;
			// Here too a small argument, 163, supplies the second key, this time for code 54, next
			// to the key from 40623.
			uriList[ServerLayout.CleanContext(163)] = 54;
			uriList[ServerLayout.CleanContext(40630)] = 55;
			uriList[ServerLayout.CleanContext(31403)] = 55;
			uriList[ServerLayout.CleanContext(40637)] = 56;
			uriList[ServerLayout.CleanContext(31406)] = 56;
			uriList[ServerLayout.CleanContext(40644)] = 57;
			uriList[ServerLayout.CleanContext(31409)] = 57;
			uriList[ServerLayout.CleanContext(40651)] = 58;
			uriList[ServerLayout.CleanContext(31412)] = 58;
			uriList[ServerLayout.CleanContext(40658)] = 59;
			uriList[ServerLayout.CleanContext(31415)] = 59;
			uriList[ServerLayout.CleanContext(40665)] = 60;
			uriList[ServerLayout.CleanContext(31438)] = 60;
			uriList[ServerLayout.CleanContext(40672)] = 61;
			uriList[ServerLayout.CleanContext(31457)] = 61;
			uriList[ServerLayout.CleanContext(40679)] = 62;
			uriList[ServerLayout.CleanContext(31482)] = 62;
			uriList[ServerLayout.CleanContext(40686)] = 63;
			uriList[ServerLayout.CleanContext(31505)] = 63;
			uriList[ServerLayout.CleanContext(40693)] = 64;
			uriList[ServerLayout.CleanContext(32229)] = 64;
			uriList[ServerLayout.CleanContext(40700)] = 65;
			uriList[ServerLayout.CleanContext(31545)] = 65;
			uriList[ServerLayout.CleanContext(40707)] = 66;
			uriList[ServerLayout.CleanContext(31548)] = 66;
			uriList[ServerLayout.CleanContext(40714)] = 67;
			uriList[ServerLayout.CleanContext(31551)] = 67;
			uriList[ServerLayout.CleanContext(40721)] = 68;
			uriList[ServerLayout.CleanContext(31554)] = 68;
			uriList[ServerLayout.CleanContext(40728)] = 69;
			uriList[ServerLayout.CleanContext(31557)] = 69;
			uriList[ServerLayout.CleanContext(40735)] = 70;
			uriList[ServerLayout.CleanContext(31560)] = 70;
			uriList[ServerLayout.CleanContext(40742)] = 71;
			uriList[ServerLayout.CleanContext(31563)] = 71;
			uriList[ServerLayout.CleanContext(40749)] = 72;
			uriList[ServerLayout.CleanContext(31566)] = 72;
			uriList[ServerLayout.CleanContext(40756)] = 73;
			uriList[ServerLayout.CleanContext(31569)] = 73;
			uriList[ServerLayout.CleanContext(40763)] = 74;
			uriList[ServerLayout.CleanContext(31572)] = 74;
			uriList[ServerLayout.CleanContext(40770)] = 75;
			uriList[ServerLayout.CleanContext(31575)] = 75;
			uriList[ServerLayout.CleanContext(40777)] = 76;
			uriList[ServerLayout.CleanContext(31578)] = 76;
			uriList[ServerLayout.CleanContext(40784)] = 77;
			uriList[ServerLayout.CleanContext(31581)] = 77;
			uriList[ServerLayout.CleanContext(40791)] = 78;
			uriList[ServerLayout.CleanContext(31584)] = 78;
			uriList[ServerLayout.CleanContext(40798)] = 79;
			uriList[ServerLayout.CleanContext(31587)] = 79;
			uriList[ServerLayout.CleanContext(40805)] = 80;
			uriList[ServerLayout.CleanContext(31590)] = 80;
			uriList[ServerLayout.CleanContext(40814)] = 81;
			uriList[ServerLayout.CleanContext(31593)] = 81;
			uriList[ServerLayout.CleanContext(40821)] = 82;
			uriList[ServerLayout.CleanContext(31596)] = 82;
			uriList[ServerLayout.CleanContext(40830)] = 83;
			uriList[ServerLayout.CleanContext(31599)] = 83;
			uriList[ServerLayout.CleanContext(40837)] = 84;
			uriList[ServerLayout.CleanContext(31602)] = 84;
			uriList[ServerLayout.CleanContext(40844)] = 85;
			uriList[ServerLayout.CleanContext(31605)] = 85;
			uriList[ServerLayout.CleanContext(40851)] = 86;
			uriList[ServerLayout.CleanContext(31608)] = 86;
			uriList[ServerLayout.CleanContext(40858)] = 87;
			uriList[ServerLayout.CleanContext(31611)] = 87;
			uriList[ServerLayout.CleanContext(40865)] = 88;
			uriList[ServerLayout.CleanContext(31614)] = 88;
			uriList[ServerLayout.CleanContext(40872)] = 89;
			uriList[ServerLayout.CleanContext(31617)] = 89;
			uriList[ServerLayout.CleanContext(40879)] = 90;
			uriList[ServerLayout.CleanContext(31620)] = 90;
			uriList[ServerLayout.CleanContext(40886)] = 91;
			uriList[ServerLayout.CleanContext(31623)] = 91;
			uriList[ServerLayout.CleanContext(40893)] = 92;
			uriList[ServerLayout.CleanContext(31642)] = 92;
			uriList[ServerLayout.CleanContext(40900)] = 93;
			uriList[ServerLayout.CleanContext(31649)] = 93;
			uriList[ServerLayout.CleanContext(40907)] = 94;
			uriList[ServerLayout.CleanContext(31670)] = 94;
			// Code 95 gets a single key from argument 32041. The same argument comes back with
			// codes 97, 109, 111, 112, 117 and 125. If it yields the same string each time, each
			// assignment overwrites the last and that key ends up as 125. Codes 95, 111, 112 and
			// 117 have no other key here, so in that case none of them is left in the final table.
			uriList[ServerLayout.CleanContext(32041)] = 95;
			uriList[ServerLayout.CleanContext(40916)] = 96;
			uriList[ServerLayout.CleanContext(38015)] = 96;
			uriList[ServerLayout.CleanContext(40923)] = 97;
			// The second use of 32041 gives code 97. Code 97 is still reachable through the key
			// from 40923, whichever value the repeated key holds at the end.
			uriList[ServerLayout.CleanContext(32041)] = 97;
			uriList[ServerLayout.CleanContext(40930)] = 98;
			uriList[ServerLayout.CleanContext(32054)] = 98;
			uriList[ServerLayout.CleanContext(40937)] = 99;
			uriList[ServerLayout.CleanContext(31762)] = 99;
			uriList[ServerLayout.CleanContext(40944)] = 100;
			uriList[ServerLayout.CleanContext(32083)] = 100;
			uriList[ServerLayout.CleanContext(40951)] = 101;
			uriList[ServerLayout.CleanContext(32164)] = 101;
			uriList[ServerLayout.CleanContext(40958)] = 102;
			uriList[ServerLayout.CleanContext(31961)] = 102;
			uriList[ServerLayout.CleanContext(40967)] = 103;
			uriList[ServerLayout.CleanContext(31974)] = 103;
			uriList[ServerLayout.CleanContext(40974)] = 104;
			uriList[ServerLayout.CleanContext(32251)] = 104;
			uriList[ServerLayout.CleanContext(40983)] = 105;
			uriList[ServerLayout.CleanContext(32181)] = 105;
			uriList[ServerLayout.CleanContext(40990)] = 106;
			uriList[ServerLayout.CleanContext(33275)] = 106;
			uriList[ServerLayout.CleanContext(40997)] = 107;
			uriList[ServerLayout.CleanContext(31882)] = 107;
			uriList[ServerLayout.CleanContext(41004)] = 108;
			uriList[ServerLayout.CleanContext(32483)] = 108;
			uriList[ServerLayout.CleanContext(41011)] = 109;
			// As with code 97, code 109 keeps its key from 41011 even if the repeated 32041 key is
			// later moved to another code.
			uriList[ServerLayout.CleanContext(32041)] = 109;
			// Codes 110 through 127 each get exactly one line, with no upper-range partner. A code
			// in this stretch can be reached only through that one key, unless a later line takes
			// the key away.
			uriList[ServerLayout.CleanContext(33388)] = 110;
			uriList[ServerLayout.CleanContext(32041)] = 111;
			uriList[ServerLayout.CleanContext(32041)] = 112;
			uriList[ServerLayout.CleanContext(31526)] = 113;
			uriList[ServerLayout.CleanContext(31031)] = 114;
			uriList[ServerLayout.CleanContext(31830)] = 115;
			uriList[ServerLayout.CleanContext(32108)] = 116;
			// This is another reuse of argument 32041, now for code 117, after it was already used
			// for 111 and 112 just above.
			uriList[ServerLayout.CleanContext(32041)] = 117;
			uriList[ServerLayout.CleanContext(31948)] = 118;
			uriList[ServerLayout.CleanContext(32416)] = 119;
			uriList[ServerLayout.CleanContext(32272)] = 120;
			uriList[ServerLayout.CleanContext(32636)] = 121;
			uriList[ServerLayout.CleanContext(33740)] = 122;
			uriList[ServerLayout.CleanContext(31909)] = 123;
			uriList[ServerLayout.CleanContext(32561)] = 124;
			// This is the last line that uses argument 32041. If its string is stable, this is the
			// code that key holds once the method returns: 125.
			uriList[ServerLayout.CleanContext(32041)] = 125;
			uriList[ServerLayout.CleanContext(33853)] = 126;
			uriList[ServerLayout.CleanContext(33369)] = 127;
			// No line gives code 128, so the codes jump from 127 to 129. The pairing starts again
			// here, with upper-range arguments that mostly go up by 9, such as 41018, 41027 and
			// 41036, each matched with a lower-range key for the same code.
			uriList[ServerLayout.CleanContext(41018)] = 129;
			uriList[ServerLayout.CleanContext(31691)] = 129;
			uriList[ServerLayout.CleanContext(41027)] = 130;
			uriList[ServerLayout.CleanContext(31712)] = 130;
			uriList[ServerLayout.CleanContext(41036)] = 131;
			uriList[ServerLayout.CleanContext(31721)] = 131;
			uriList[ServerLayout.CleanContext(41045)] = 132;
			uriList[ServerLayout.CleanContext(31790)] = 132;
			uriList[ServerLayout.CleanContext(41054)] = 133;
			uriList[ServerLayout.CleanContext(31755)] = 133;
			uriList[ServerLayout.CleanContext(41063)] = 134;
			uriList[ServerLayout.CleanContext(32741)] = 134;
			uriList[ServerLayout.CleanContext(41072)] = 135;
			uriList[ServerLayout.CleanContext(31775)] = 135;
			uriList[ServerLayout.CleanContext(41081)] = 136;
			uriList[ServerLayout.CleanContext(32326)] = 136;
			uriList[ServerLayout.CleanContext(41090)] = 137;
			uriList[ServerLayout.CleanContext(32917)] = 137;
			uriList[ServerLayout.CleanContext(41099)] = 138;
			uriList[ServerLayout.CleanContext(32434)] = 138;
			uriList[ServerLayout.CleanContext(41108)] = 139;
			uriList[ServerLayout.CleanContext(31855)] = 139;
			uriList[ServerLayout.CleanContext(41117)] = 140;
			uriList[ServerLayout.CleanContext(32610)] = 140;
			uriList[ServerLayout.CleanContext(41126)] = 141;
			// This is the second use of argument 31129, the one that replaces its earlier code 13
			// with 141 when the returned string is the same. Code 141 keeps the key from 41126
			// either way.
			uriList[ServerLayout.CleanContext(31129)] = 141;
			uriList[ServerLayout.CleanContext(41135)] = 142;
			uriList[ServerLayout.CleanContext(32834)] = 142;
			uriList[ServerLayout.CleanContext(41144)] = 143;
			uriList[ServerLayout.CleanContext(32283)] = 143;
			uriList[ServerLayout.CleanContext(41153)] = 144;
			uriList[ServerLayout.CleanContext(32760)] = 144;
			uriList[ServerLayout.CleanContext(41162)] = 145;
			uriList[ServerLayout.CleanContext(32677)] = 145;
			uriList[ServerLayout.CleanContext(41171)] = 146;
			uriList[ServerLayout.CleanContext(32811)] = 146;
			uriList[ServerLayout.CleanContext(41180)] = 147;
			uriList[ServerLayout.CleanContext(32890)] = 147;
			uriList[ServerLayout.CleanContext(41189)] = 148;
			uriList[ServerLayout.CleanContext(32240)] = 148;
			uriList[ServerLayout.CleanContext(41198)] = 149;
			uriList[ServerLayout.CleanContext(32631)] = 149;
			uriList[ServerLayout.CleanContext(41207)] = 150;
			uriList[ServerLayout.CleanContext(32022)] = 150;
			uriList[ServerLayout.CleanContext(41216)] = 151;
			uriList[ServerLayout.CleanContext(31993)] = 151;
			uriList[ServerLayout.CleanContext(41225)] = 152;
			uriList[ServerLayout.CleanContext(32352)] = 152;
			uriList[ServerLayout.CleanContext(41234)] = 153;
			uriList[ServerLayout.CleanContext(32587)] = 153;
			uriList[ServerLayout.CleanContext(41243)] = 154;
			uriList[ServerLayout.CleanContext(32488)] = 154;
			uriList[ServerLayout.CleanContext(41252)] = 155;
			uriList[ServerLayout.CleanContext(32135)] = 155;
			uriList[ServerLayout.CleanContext(41261)] = 156;
			uriList[ServerLayout.CleanContext(32707)] = 156;
			uriList[ServerLayout.CleanContext(41270)] = 157;
			uriList[ServerLayout.CleanContext(32662)] = 157;
			uriList[ServerLayout.CleanContext(41279)] = 158;
			uriList[ServerLayout.CleanContext(32784)] = 158;
			uriList[ServerLayout.CleanContext(41288)] = 159;
			uriList[ServerLayout.CleanContext(32204)] = 159;
			uriList[ServerLayout.CleanContext(41297)] = 160;
			uriList[ServerLayout.CleanContext(32991)] = 160;
			// The upper-range argument goes from 41297 to 41315, a larger step than its
			// neighbours. Each line is still a separate indexer assignment, so code 161 gets its
			// two keys like the others.
			uriList[ServerLayout.CleanContext(41315)] = 161;
			uriList[ServerLayout.CleanContext(32949)] = 161;
			uriList[ServerLayout.CleanContext(41324)] = 162;
			uriList[ServerLayout.CleanContext(33015)] = 162;
			uriList[ServerLayout.CleanContext(41333)] = 163;
			uriList[ServerLayout.CleanContext(32972)] = 163;
			uriList[ServerLayout.CleanContext(41342)] = 164;
			uriList[ServerLayout.CleanContext(33004)] = 164;
			uriList[ServerLayout.CleanContext(41351)] = 165;
			uriList[ServerLayout.CleanContext(32429)] = 165;
			uriList[ServerLayout.CleanContext(41360)] = 166;
			uriList[ServerLayout.CleanContext(33028)] = 166;
			uriList[ServerLayout.CleanContext(41369)] = 167;
			uriList[ServerLayout.CleanContext(33100)] = 167;
			uriList[ServerLayout.CleanContext(41378)] = 168;
			uriList[ServerLayout.CleanContext(33045)] = 168;
			uriList[ServerLayout.CleanContext(41387)] = 169;
			uriList[ServerLayout.CleanContext(33058)] = 169;
			uriList[ServerLayout.CleanContext(41396)] = 170;
			uriList[ServerLayout.CleanContext(33081)] = 170;
			uriList[ServerLayout.CleanContext(41405)] = 171;
			uriList[ServerLayout.CleanContext(33168)] = 171;
			uriList[ServerLayout.CleanContext(41414)] = 172;
			uriList[ServerLayout.CleanContext(33113)] = 172;
			uriList[ServerLayout.CleanContext(41423)] = 173;
			uriList[ServerLayout.CleanContext(33126)] = 173;
			uriList[ServerLayout.CleanContext(41432)] = 174;
			uriList[ServerLayout.CleanContext(33149)] = 174;
			uriList[ServerLayout.CleanContext(41441)] = 175;
			// The pattern holds through this stretch. For example, the keys from 41441 and 32655
			// both resolve to 175, and no argument in this part repeats one used earlier.
			uriList[ServerLayout.CleanContext(32655)] = 175;
			uriList[ServerLayout.CleanContext(41450)] = 176;
			uriList[ServerLayout.CleanContext(33181)] = 176;
			uriList[ServerLayout.CleanContext(41459)] = 177;
			uriList[ServerLayout.CleanContext(33249)] = 177;
			uriList[ServerLayout.CleanContext(41468)] = 178;
			uriList[ServerLayout.CleanContext(33194)] = 178;
			uriList[ServerLayout.CleanContext(41477)] = 179;
			uriList[ServerLayout.CleanContext(33207)] = 179;
			uriList[ServerLayout.CleanContext(41486)] = 180;
			uriList[ServerLayout.CleanContext(33262)] = 180;
			uriList[ServerLayout.CleanContext(41495)] = 181;
			uriList[ServerLayout.CleanContext(33230)] = 181;
			uriList[ServerLayout.CleanContext(41504)] = 182;
			uriList[ServerLayout.CleanContext(32873)] = 182;
			uriList[ServerLayout.CleanContext(41513)] = 183;
			uriList[ServerLayout.CleanContext(32470)] = 183;
			uriList[ServerLayout.CleanContext(41522)] = 184;
			uriList[ServerLayout.CleanContext(33343)] = 184;
			uriList[ServerLayout.CleanContext(41531)] = 185;
			uriList[ServerLayout.CleanContext(33288)] = 185;
			uriList[ServerLayout.CleanContext(41540)] = 186;
			uriList[ServerLayout.CleanContext(33301)] = 186;
			uriList[ServerLayout.CleanContext(41549)] = 187;
			uriList[ServerLayout.CleanContext(33324)] = 187;
			uriList[ServerLayout.CleanContext(41558)] = 188;
			uriList[ServerLayout.CleanContext(33356)] = 188;
			uriList[ServerLayout.CleanContext(41567)] = 189;
			uriList[ServerLayout.CleanContext(32696)] = 189;
			uriList[ServerLayout.CleanContext(41576)] = 190;
			uriList[ServerLayout.CleanContext(32566)] = 190;
			uriList[ServerLayout.CleanContext(41585)] = 191;
			uriList[ServerLayout.CleanContext(33456)] = 191;
			uriList[ServerLayout.CleanContext(41594)] = 192;
			uriList[ServerLayout.CleanContext(33401)] = 192;
			uriList[ServerLayout.CleanContext(41603)] = 193;
			uriList[ServerLayout.CleanContext(33414)] = 193;
			uriList[ServerLayout.CleanContext(41612)] = 194;
			uriList[ServerLayout.CleanContext(33480)] = 194;
			uriList[ServerLayout.CleanContext(41621)] = 195;
			uriList[ServerLayout.CleanContext(33437)] = 195;
			uriList[ServerLayout.CleanContext(41630)] = 196;
			uriList[ServerLayout.CleanContext(33469)] = 196;
			uriList[ServerLayout.CleanContext(41639)] = 197;
			uriList[ServerLayout.CleanContext(32513)] = 197;
			uriList[ServerLayout.CleanContext(41648)] = 198;
			uriList[ServerLayout.CleanContext(33493)] = 198;
			uriList[ServerLayout.CleanContext(41657)] = 199;
			uriList[ServerLayout.CleanContext(33565)] = 199;
			uriList[ServerLayout.CleanContext(41666)] = 200;
			uriList[ServerLayout.CleanContext(33510)] = 200;
			uriList[ServerLayout.CleanContext(41675)] = 201;
			uriList[ServerLayout.CleanContext(33523)] = 201;
			uriList[ServerLayout.CleanContext(41684)] = 202;
			uriList[ServerLayout.CleanContext(33546)] = 202;
			uriList[ServerLayout.CleanContext(41693)] = 203;
			uriList[ServerLayout.CleanContext(33633)] = 203;
			uriList[ServerLayout.CleanContext(41702)] = 204;
			uriList[ServerLayout.CleanContext(33578)] = 204;
			uriList[ServerLayout.CleanContext(41711)] = 205;
			uriList[ServerLayout.CleanContext(33591)] = 205;
			uriList[ServerLayout.CleanContext(41720)] = 206;
			uriList[ServerLayout.CleanContext(33614)] = 206;
			// Code 207 gets a single key from 32866 with no upper-range partner. The pairs pick up
			// again at code 208.
			uriList[ServerLayout.CleanContext(32866)] = 207;
			uriList[ServerLayout.CleanContext(41729)] = 208;
			uriList[ServerLayout.CleanContext(33646)] = 208;
			uriList[ServerLayout.CleanContext(41738)] = 209;
			uriList[ServerLayout.CleanContext(33714)] = 209;
			uriList[ServerLayout.CleanContext(41747)] = 210;
			uriList[ServerLayout.CleanContext(33659)] = 210;
			uriList[ServerLayout.CleanContext(41756)] = 211;
			uriList[ServerLayout.CleanContext(33672)] = 211;
			uriList[ServerLayout.CleanContext(41765)] = 212;
			uriList[ServerLayout.CleanContext(33727)] = 212;
			uriList[ServerLayout.CleanContext(41774)] = 213;
			uriList[ServerLayout.CleanContext(33695)] = 213;
			uriList[ServerLayout.CleanContext(41783)] = 214;
			uriList[ServerLayout.CleanContext(32728)] = 214;
			uriList[ServerLayout.CleanContext(41792)] = 215;
			uriList[ServerLayout.CleanContext(32548)] = 215;
			// For example, both the key from 41801 and the key from 33808 resolve to 216. Adding a
			// new pair means two lines with the same code, and the key from each new argument must
			// not already be in use, or it will take over that key.
			uriList[ServerLayout.CleanContext(41801)] = 216;
			uriList[ServerLayout.CleanContext(33808)] = 216;
			uriList[ServerLayout.CleanContext(41810)] = 217;
			uriList[ServerLayout.CleanContext(33753)] = 217;
			uriList[ServerLayout.CleanContext(41819)] = 218;
			uriList[ServerLayout.CleanContext(33766)] = 218;
			uriList[ServerLayout.CleanContext(41828)] = 219;
			uriList[ServerLayout.CleanContext(33789)] = 219;
			uriList[ServerLayout.CleanContext(41837)] = 220;
			uriList[ServerLayout.CleanContext(33821)] = 220;
			uriList[ServerLayout.CleanContext(41846)] = 221;
			uriList[ServerLayout.CleanContext(32773)] = 221;
			// The last entry gives code 222, the highest value in the table, through a single key
			// from 33834. After this line the method returns and uriList holds the finished table.
			uriList[ServerLayout.CleanContext(33834)] = 222;
		}
	}
}
