/*
 * Builds a static lookup table that maps strings to small integer codes, filling it in one method
 * with a long run of indexer assignments. Every key is a string returned by
 * StreamSettings.UpdateDisk for an integer argument, and every value is the int literal written
 * beside it. Most codes are reached through two keys, so two different strings resolve to the same
 * number, while a few codes get a single key. The table lives in a static field shared by every
 * ActionFactory, and that field stays null until DetachCommand has run, so that call must come
 * before any read of the table.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Internal to the assembly and derived from LineDesigner. Both members here are static, so
	/// they work without an instance and their state is shared by all instances of the class.
	/// </summary>
	internal class ActionFactory
		: LineDesigner
	{
		/// <summary>
		/// Maps each string produced by StreamSettings.UpdateDisk to its integer code. One table
		/// serves the whole type, and each call of DetachCommand replaces it rather than merging
		/// into it. Keys compare with the default string comparer, which is ordinal and
		/// case-sensitive, so a lookup string must match a stored key character for character.
		/// </summary>
		private static Dictionary<string, int> childVariable;

		/// <summary>
		/// Rebuilds childVariable from scratch. Each statement asks StreamSettings.UpdateDisk for a
		/// string and stores the integer on its right under that string. The indexer setter is used
		/// rather than Add, so a key that is already present has its value replaced instead of
		/// raising an ArgumentException. When two statements produce the same key, the later
		/// statement decides the stored value, so reordering the lines can change the finished
		/// table.
		/// </summary>
		private static void DetachCommand()
		{
			// A fresh, empty dictionary is created on each call, so entries from an earlier call
			// do not carry over. Any code that kept a reference to the previous table keeps seeing
			// that table's old contents.
			childVariable = new Dictionary<string, int>();
			// Code 0 gets one key here, while each code from 1 to 94 gets two. For example, after
			// this statement childVariable[StreamSettings.UpdateDisk(30922)] reads back 0,
			// provided UpdateDisk returns an equal string for the same argument each time.
			childVariable[StreamSettings.UpdateDisk(30922)] = 0;
			// This statement and the next give code 1 two keys: one from an argument in the 40000s
			// and one from a lower argument. A lookup with either string returns 1. The same
			// two-keys-per-code pattern repeats up to code 94, and each pair is written with the
			// 40000s argument first.
			childVariable[StreamSettings.UpdateDisk(40260)] = 1;
			childVariable[StreamSettings.UpdateDisk(30933)] = 1;
			childVariable[StreamSettings.UpdateDisk(40265)] = 2;
			childVariable[StreamSettings.UpdateDisk(30946)] = 2;
			childVariable[StreamSettings.UpdateDisk(40270)] = 3;
			childVariable[StreamSettings.UpdateDisk(30963)] = 3;
			childVariable[StreamSettings.UpdateDisk(40279)] = 4;
			childVariable[StreamSettings.UpdateDisk(30984)] = 4;
			childVariable[StreamSettings.UpdateDisk(40284)] = 5;
			childVariable[StreamSettings.UpdateDisk(30997)] = 5;
			childVariable[StreamSettings.UpdateDisk(40289)] = 6;
			childVariable[StreamSettings.UpdateDisk(31012)] = 6;
			childVariable[StreamSettings.UpdateDisk(40294)] = 7;
			// The lower arguments do not climb steadily, as 31807 here after 31012 shows. The
			// finished table does not depend on argument order. Only equal resulting keys make the
			// order of statements matter.
			childVariable[StreamSettings.UpdateDisk(31807)] = 7;
			childVariable[StreamSettings.UpdateDisk(40303)] = 8;
			childVariable[StreamSettings.UpdateDisk(31052)] = 8;
			childVariable[StreamSettings.UpdateDisk(40312)] = 9;
			childVariable[StreamSettings.UpdateDisk(31071)] = 9;
			childVariable[StreamSettings.UpdateDisk(40321)] = 10;
			childVariable[StreamSettings.UpdateDisk(31092)] = 10;
			childVariable[StreamSettings.UpdateDisk(40328)] = 11;
			childVariable[StreamSettings.UpdateDisk(31109)] = 11;
			childVariable[StreamSettings.UpdateDisk(40335)] = 12;
			childVariable[StreamSettings.UpdateDisk(31118)] = 12;
			childVariable[StreamSettings.UpdateDisk(40342)] = 13;
			// The argument 31129 gives code 13 here, but the same argument is used again for code
			// 141 further down. If UpdateDisk returns equal strings for equal arguments, that
			// later assignment replaces this value. After the method, a lookup with this string
			// then yields 141, and code 13 stays reachable only through the key from 40342 just
			// above.
			childVariable[StreamSettings.UpdateDisk(31129)] = 13;
			childVariable[StreamSettings.UpdateDisk(40349)] = 14;
			childVariable[StreamSettings.UpdateDisk(31142)] = 14;
			childVariable[StreamSettings.UpdateDisk(40356)] = 15;
			childVariable[StreamSettings.UpdateDisk(31155)] = 15;
			childVariable[StreamSettings.UpdateDisk(40363)] = 16;
			childVariable[StreamSettings.UpdateDisk(31166)] = 16;
			childVariable[StreamSettings.UpdateDisk(40372)] = 17;
			childVariable[StreamSettings.UpdateDisk(31175)] = 17;
			childVariable[StreamSettings.UpdateDisk(40379)] = 18;
			childVariable[StreamSettings.UpdateDisk(31182)] = 18;
			childVariable[StreamSettings.UpdateDisk(40386)] = 19;
			childVariable[StreamSettings.UpdateDisk(31189)] = 19;
			childVariable[StreamSettings.UpdateDisk(40393)] = 20;
			childVariable[StreamSettings.UpdateDisk(31200)] = 20;
			childVariable[StreamSettings.UpdateDisk(40400)] = 21;
			childVariable[StreamSettings.UpdateDisk(31209)] = 21;
			childVariable[StreamSettings.UpdateDisk(40407)] = 22;
			childVariable[StreamSettings.UpdateDisk(31218)] = 22;
			childVariable[StreamSettings.UpdateDisk(40414)] = 23;
			childVariable[StreamSettings.UpdateDisk(31225)] = 23;
			childVariable[StreamSettings.UpdateDisk(40421)] = 24;
			childVariable[StreamSettings.UpdateDisk(31236)] = 24;
			childVariable[StreamSettings.UpdateDisk(40428)] = 25;
			childVariable[StreamSettings.UpdateDisk(31247)] = 25;
			childVariable[StreamSettings.UpdateDisk(40435)] = 26;
			childVariable[StreamSettings.UpdateDisk(31256)] = 26;
			childVariable[StreamSettings.UpdateDisk(40442)] = 27;
			childVariable[StreamSettings.UpdateDisk(31267)] = 27;
			childVariable[StreamSettings.UpdateDisk(40449)] = 28;
			childVariable[StreamSettings.UpdateDisk(31286)] = 28;
			childVariable[StreamSettings.UpdateDisk(40456)] = 29;
			childVariable[StreamSettings.UpdateDisk(31295)] = 29;
			childVariable[StreamSettings.UpdateDisk(40461)] = 30;
			childVariable[StreamSettings.UpdateDisk(31306)] = 30;
			childVariable[StreamSettings.UpdateDisk(40466)] = 31;
			childVariable[StreamSettings.UpdateDisk(31321)] = 31;
			childVariable[StreamSettings.UpdateDisk(40471)] = 32;
			childVariable[StreamSettings.UpdateDisk(31338)] = 32;
			childVariable[StreamSettings.UpdateDisk(40476)] = 33;
			childVariable[StreamSettings.UpdateDisk(31343)] = 33;
			childVariable[StreamSettings.UpdateDisk(40483)] = 34;
			childVariable[StreamSettings.UpdateDisk(31346)] = 34;
			childVariable[StreamSettings.UpdateDisk(40490)] = 35;
			childVariable[StreamSettings.UpdateDisk(31349)] = 35;
			childVariable[StreamSettings.UpdateDisk(40497)] = 36;
			childVariable[StreamSettings.UpdateDisk(31352)] = 36;
			childVariable[StreamSettings.UpdateDisk(40504)] = 37;
			childVariable[StreamSettings.UpdateDisk(31355)] = 37;
			childVariable[StreamSettings.UpdateDisk(40511)] = 38;
			childVariable[StreamSettings.UpdateDisk(31358)] = 38;
			childVariable[StreamSettings.UpdateDisk(40518)] = 39;
			childVariable[StreamSettings.UpdateDisk(31361)] = 39;
			childVariable[StreamSettings.UpdateDisk(40525)] = 40;
			// The argument 166 sits far below the others in its column, but the method treats it
			// like any other. Only the string UpdateDisk returns for it decides where code 40 is
			// stored.
			childVariable[StreamSettings.UpdateDisk(166)] = 40;
			childVariable[StreamSettings.UpdateDisk(40532)] = 41;
			childVariable[StreamSettings.UpdateDisk(31364)] = 41;
			childVariable[StreamSettings.UpdateDisk(40539)] = 42;
			childVariable[StreamSettings.UpdateDisk(31367)] = 42;
			childVariable[StreamSettings.UpdateDisk(40546)] = 43;
			childVariable[StreamSettings.UpdateDisk(31370)] = 43;
			childVariable[StreamSettings.UpdateDisk(40553)] = 44;
			childVariable[StreamSettings.UpdateDisk(31373)] = 44;
			childVariable[StreamSettings.UpdateDisk(40560)] = 45;
			childVariable[StreamSettings.UpdateDisk(31376)] = 45;
			childVariable[StreamSettings.UpdateDisk(40567)] = 46;
			childVariable[StreamSettings.UpdateDisk(31379)] = 46;
			childVariable[StreamSettings.UpdateDisk(40574)] = 47;
			childVariable[StreamSettings.UpdateDisk(31382)] = 47;
			childVariable[StreamSettings.UpdateDisk(40581)] = 48;
			childVariable[StreamSettings.UpdateDisk(31385)] = 48;
			childVariable[StreamSettings.UpdateDisk(40588)] = 49;
			childVariable[StreamSettings.UpdateDisk(31388)] = 49;
			childVariable[StreamSettings.UpdateDisk(40595)] = 50;
			childVariable[StreamSettings.UpdateDisk(31391)] = 50;
			childVariable[StreamSettings.UpdateDisk(40602)] = 51;
			childVariable[StreamSettings.UpdateDisk(31394)] = 51;
			childVariable[StreamSettings.UpdateDisk(40609)] = 52;
			childVariable[StreamSettings.UpdateDisk(31397)] = 52;
			childVariable[StreamSettings.UpdateDisk(40616)] = 53;
			childVariable[StreamSettings.UpdateDisk(31400)] = 53;
			childVariable[StreamSettings.UpdateDisk(40623)] = 54;
			childVariable[StreamSettings.UpdateDisk(163)] = 54;
			childVariable[StreamSettings.UpdateDisk(40630)] = 55;
			childVariable[StreamSettings.UpdateDisk(31403)] = 55;
			childVariable[StreamSettings.UpdateDisk(40637)] = 56;
			childVariable[StreamSettings.UpdateDisk(31406)] = 56;
			childVariable[StreamSettings.UpdateDisk(40644)] = 57;
			childVariable[StreamSettings.UpdateDisk(31409)] = 57;
			childVariable[StreamSettings.UpdateDisk(40651)] = 58;
			childVariable[StreamSettings.UpdateDisk(31412)] = 58;
			childVariable[StreamSettings.UpdateDisk(40658)] = 59;
			childVariable[StreamSettings.UpdateDisk(31415)] = 59;
			childVariable[StreamSettings.UpdateDisk(40665)] = 60;
			childVariable[StreamSettings.UpdateDisk(31438)] = 60;
			childVariable[StreamSettings.UpdateDisk(40672)] = 61;
			childVariable[StreamSettings.UpdateDisk(31457)] = 61;
			childVariable[StreamSettings.UpdateDisk(40679)] = 62;
			childVariable[StreamSettings.UpdateDisk(31482)] = 62;
			childVariable[StreamSettings.UpdateDisk(40686)] = 63;
			childVariable[StreamSettings.UpdateDisk(31505)] = 63;
			childVariable[StreamSettings.UpdateDisk(40693)] = 64;
			childVariable[StreamSettings.UpdateDisk(32229)] = 64;
			childVariable[StreamSettings.UpdateDisk(40700)] = 65;
			childVariable[StreamSettings.UpdateDisk(31545)] = 65;
			childVariable[StreamSettings.UpdateDisk(40707)] = 66;
			childVariable[StreamSettings.UpdateDisk(31548)] = 66;
			childVariable[StreamSettings.UpdateDisk(40714)] = 67;
			childVariable[StreamSettings.UpdateDisk(31551)] = 67;
			childVariable[StreamSettings.UpdateDisk(40721)] = 68;
			childVariable[StreamSettings.UpdateDisk(31554)] = 68;
			childVariable[StreamSettings.UpdateDisk(40728)] = 69;
			childVariable[StreamSettings.UpdateDisk(31557)] = 69;
			childVariable[StreamSettings.UpdateDisk(40735)] = 70;
			childVariable[StreamSettings.UpdateDisk(31560)] = 70;
			childVariable[StreamSettings.UpdateDisk(40742)] = 71;
			childVariable[StreamSettings.UpdateDisk(31563)] = 71;
			childVariable[StreamSettings.UpdateDisk(40749)] = 72;
			childVariable[StreamSettings.UpdateDisk(31566)] = 72;
			childVariable[StreamSettings.UpdateDisk(40756)] = 73;
			childVariable[StreamSettings.UpdateDisk(31569)] = 73;
			childVariable[StreamSettings.UpdateDisk(40763)] = 74;
			childVariable[StreamSettings.UpdateDisk(31572)] = 74;
			childVariable[StreamSettings.UpdateDisk(40770)] = 75;
			childVariable[StreamSettings.UpdateDisk(31575)] = 75;
			childVariable[StreamSettings.UpdateDisk(40777)] = 76;
			childVariable[StreamSettings.UpdateDisk(31578)] = 76;
			childVariable[StreamSettings.UpdateDisk(40784)] = 77;
			childVariable[StreamSettings.UpdateDisk(31581)] = 77;
			childVariable[StreamSettings.UpdateDisk(40791)] = 78;
			childVariable[StreamSettings.UpdateDisk(31584)] = 78;
			childVariable[StreamSettings.UpdateDisk(40798)] = 79;
			childVariable[StreamSettings.UpdateDisk(31587)] = 79;
			childVariable[StreamSettings.UpdateDisk(40805)] = 80;
			childVariable[StreamSettings.UpdateDisk(31590)] = 80;
			childVariable[StreamSettings.UpdateDisk(40814)] = 81;
			childVariable[StreamSettings.UpdateDisk(31593)] = 81;
			childVariable[StreamSettings.UpdateDisk(40821)] = 82;
			childVariable[StreamSettings.UpdateDisk(31596)] = 82;
			childVariable[StreamSettings.UpdateDisk(40830)] = 83;
			childVariable[StreamSettings.UpdateDisk(31599)] = 83;
			childVariable[StreamSettings.UpdateDisk(40837)] = 84;
			childVariable[StreamSettings.UpdateDisk(31602)] = 84;
			childVariable[StreamSettings.UpdateDisk(40844)] = 85;
			childVariable[StreamSettings.UpdateDisk(31605)] = 85;
			childVariable[StreamSettings.UpdateDisk(40851)] = 86;
			childVariable[StreamSettings.UpdateDisk(31608)] = 86;
			childVariable[StreamSettings.UpdateDisk(40858)] = 87;
			childVariable[StreamSettings.UpdateDisk(31611)] = 87;
			childVariable[StreamSettings.UpdateDisk(40865)] = 88;
			childVariable[StreamSettings.UpdateDisk(31614)] = 88;
			childVariable[StreamSettings.UpdateDisk(40872)] = 89;
			childVariable[StreamSettings.UpdateDisk(31617)] = 89;
			childVariable[StreamSettings.UpdateDisk(40879)] = 90;
			childVariable[StreamSettings.UpdateDisk(31620)] = 90;
			childVariable[StreamSettings.UpdateDisk(40886)] = 91;
			childVariable[StreamSettings.UpdateDisk(31623)] = 91;
			childVariable[StreamSettings.UpdateDisk(40893)] = 92;
			childVariable[StreamSettings.UpdateDisk(31642)] = 92;
			childVariable[StreamSettings.UpdateDisk(40900)] = 93;
			childVariable[StreamSettings.UpdateDisk(31649)] = 93;
			childVariable[StreamSettings.UpdateDisk(40907)] = 94;
			childVariable[StreamSettings.UpdateDisk(31670)] = 94;
			// Code 95 gets a single key, from argument 32041, with no 40000s partner. The same
			// argument is reused for codes 97, 109, 111, 112, 117 and 125. If equal arguments give
			// equal strings, this entry holds 95 only until the next of those statements runs.
			childVariable[StreamSettings.UpdateDisk(32041)] = 95;
			childVariable[StreamSettings.UpdateDisk(40916)] = 96;
			childVariable[StreamSettings.UpdateDisk(38015)] = 96;
			childVariable[StreamSettings.UpdateDisk(40923)] = 97;
			// Second use of 32041. Under the equal-strings condition, the value stored under that
			// key moves from 95 to 97. Code 97 is also reachable through the 40923 key on the line
			// above.
			childVariable[StreamSettings.UpdateDisk(32041)] = 97;
			childVariable[StreamSettings.UpdateDisk(40930)] = 98;
			childVariable[StreamSettings.UpdateDisk(32054)] = 98;
			childVariable[StreamSettings.UpdateDisk(40937)] = 99;
			childVariable[StreamSettings.UpdateDisk(31762)] = 99;
			childVariable[StreamSettings.UpdateDisk(40944)] = 100;
			childVariable[StreamSettings.UpdateDisk(32083)] = 100;
			childVariable[StreamSettings.UpdateDisk(40951)] = 101;
			childVariable[StreamSettings.UpdateDisk(32164)] = 101;
			childVariable[StreamSettings.UpdateDisk(40958)] = 102;
			childVariable[StreamSettings.UpdateDisk(31961)] = 102;
			childVariable[StreamSettings.UpdateDisk(40967)] = 103;
			childVariable[StreamSettings.UpdateDisk(31974)] = 103;
			childVariable[StreamSettings.UpdateDisk(40974)] = 104;
			childVariable[StreamSettings.UpdateDisk(32251)] = 104;
			childVariable[StreamSettings.UpdateDisk(40983)] = 105;
			childVariable[StreamSettings.UpdateDisk(32181)] = 105;
			childVariable[StreamSettings.UpdateDisk(40990)] = 106;
			childVariable[StreamSettings.UpdateDisk(33275)] = 106;
			childVariable[StreamSettings.UpdateDisk(40997)] = 107;
			childVariable[StreamSettings.UpdateDisk(31882)] = 107;
			childVariable[StreamSettings.UpdateDisk(41004)] = 108;
			childVariable[StreamSettings.UpdateDisk(32483)] = 108;
			childVariable[StreamSettings.UpdateDisk(41011)] = 109;
			// Third use of 32041, now storing 109 under that key. Code 109 keeps its own route
			// through the 41011 key on the line above, which later statements do not touch.
			childVariable[StreamSettings.UpdateDisk(32041)] = 109;
			// From here through code 127, each code is written with one key only and no 40000s
			// partner. Several of these statements reuse 32041 yet again.
			childVariable[StreamSettings.UpdateDisk(33388)] = 110;
			childVariable[StreamSettings.UpdateDisk(32041)] = 111;
			// The value under 32041's string has now gone 95, 97, 109, 111 and 112, each statement
			// replacing the one before it. Two more reuses of that argument follow.
			childVariable[StreamSettings.UpdateDisk(32041)] = 112;
			childVariable[StreamSettings.UpdateDisk(31526)] = 113;
			childVariable[StreamSettings.UpdateDisk(31031)] = 114;
			childVariable[StreamSettings.UpdateDisk(31830)] = 115;
			childVariable[StreamSettings.UpdateDisk(32108)] = 116;
			// Next-to-last reuse of 32041, setting the value under that key to 117.
			childVariable[StreamSettings.UpdateDisk(32041)] = 117;
			childVariable[StreamSettings.UpdateDisk(31948)] = 118;
			childVariable[StreamSettings.UpdateDisk(32416)] = 119;
			childVariable[StreamSettings.UpdateDisk(32272)] = 120;
			childVariable[StreamSettings.UpdateDisk(32636)] = 121;
			childVariable[StreamSettings.UpdateDisk(33740)] = 122;
			childVariable[StreamSettings.UpdateDisk(31909)] = 123;
			childVariable[StreamSettings.UpdateDisk(32561)] = 124;
			// Final use of 32041. After this statement the key holds 125, and that is what any
			// later lookup with the string returns, given equal strings for equal arguments.
			childVariable[StreamSettings.UpdateDisk(32041)] = 125;
			childVariable[StreamSettings.UpdateDisk(33853)] = 126;
			childVariable[StreamSettings.UpdateDisk(33369)] = 127;
			// Two keys per code resume here, again with a 40000s argument followed by a lower one.
			// This pairing holds through code 206.
			childVariable[StreamSettings.UpdateDisk(41018)] = 129;
			childVariable[StreamSettings.UpdateDisk(31691)] = 129;
			childVariable[StreamSettings.UpdateDisk(41027)] = 130;
			childVariable[StreamSettings.UpdateDisk(31712)] = 130;
			childVariable[StreamSettings.UpdateDisk(41036)] = 131;
			childVariable[StreamSettings.UpdateDisk(31721)] = 131;
			childVariable[StreamSettings.UpdateDisk(41045)] = 132;
			childVariable[StreamSettings.UpdateDisk(31790)] = 132;
			childVariable[StreamSettings.UpdateDisk(41054)] = 133;
			childVariable[StreamSettings.UpdateDisk(31755)] = 133;
			childVariable[StreamSettings.UpdateDisk(41063)] = 134;
			childVariable[StreamSettings.UpdateDisk(32741)] = 134;
			childVariable[StreamSettings.UpdateDisk(41072)] = 135;
			childVariable[StreamSettings.UpdateDisk(31775)] = 135;
			childVariable[StreamSettings.UpdateDisk(41081)] = 136;
			childVariable[StreamSettings.UpdateDisk(32326)] = 136;
			childVariable[StreamSettings.UpdateDisk(41090)] = 137;
			childVariable[StreamSettings.UpdateDisk(32917)] = 137;
			childVariable[StreamSettings.UpdateDisk(41099)] = 138;
			childVariable[StreamSettings.UpdateDisk(32434)] = 138;
			childVariable[StreamSettings.UpdateDisk(41108)] = 139;
			childVariable[StreamSettings.UpdateDisk(31855)] = 139;
			childVariable[StreamSettings.UpdateDisk(41117)] = 140;
			childVariable[StreamSettings.UpdateDisk(32610)] = 140;
			childVariable[StreamSettings.UpdateDisk(41126)] = 141;
			// Reuses 31129, which was first used for code 13. Under the equal-strings condition
			// this replaces that entry, so the key ends up mapping to 141. Code 141 is also
			// reachable through the 41126 key just above.
			childVariable[StreamSettings.UpdateDisk(31129)] = 141;
			childVariable[StreamSettings.UpdateDisk(41135)] = 142;
			childVariable[StreamSettings.UpdateDisk(32834)] = 142;
			childVariable[StreamSettings.UpdateDisk(41144)] = 143;
			childVariable[StreamSettings.UpdateDisk(32283)] = 143;
			childVariable[StreamSettings.UpdateDisk(41153)] = 144;
			childVariable[StreamSettings.UpdateDisk(32760)] = 144;
			childVariable[StreamSettings.UpdateDisk(41162)] = 145;
			childVariable[StreamSettings.UpdateDisk(32677)] = 145;
			childVariable[StreamSettings.UpdateDisk(41171)] = 146;
			childVariable[StreamSettings.UpdateDisk(32811)] = 146;
			childVariable[StreamSettings.UpdateDisk(41180)] = 147;
			childVariable[StreamSettings.UpdateDisk(32890)] = 147;
			childVariable[StreamSettings.UpdateDisk(41189)] = 148;
			childVariable[StreamSettings.UpdateDisk(32240)] = 148;
			childVariable[StreamSettings.UpdateDisk(41198)] = 149;
			childVariable[StreamSettings.UpdateDisk(32631)] = 149;
			childVariable[StreamSettings.UpdateDisk(41207)] = 150;
			childVariable[StreamSettings.UpdateDisk(32022)] = 150;
			childVariable[StreamSettings.UpdateDisk(41216)] = 151;
			childVariable[StreamSettings.UpdateDisk(31993)] = 151;
			childVariable[StreamSettings.UpdateDisk(41225)] = 152;
			childVariable[StreamSettings.UpdateDisk(32352)] = 152;
			childVariable[StreamSettings.UpdateDisk(41234)] = 153;
			childVariable[StreamSettings.UpdateDisk(32587)] = 153;
			childVariable[StreamSettings.UpdateDisk(41243)] = 154;
			childVariable[StreamSettings.UpdateDisk(32488)] = 154;
			childVariable[StreamSettings.UpdateDisk(41252)] = 155;
			childVariable[StreamSettings.UpdateDisk(32135)] = 155;
			childVariable[StreamSettings.UpdateDisk(41261)] = 156;
			childVariable[StreamSettings.UpdateDisk(32707)] = 156;
			childVariable[StreamSettings.UpdateDisk(41270)] = 157;
			childVariable[StreamSettings.UpdateDisk(32662)] = 157;
			childVariable[StreamSettings.UpdateDisk(41279)] = 158;
			childVariable[StreamSettings.UpdateDisk(32784)] = 158;
			childVariable[StreamSettings.UpdateDisk(41288)] = 159;
			childVariable[StreamSettings.UpdateDisk(32204)] = 159;
			childVariable[StreamSettings.UpdateDisk(41297)] = 160;
			childVariable[StreamSettings.UpdateDisk(32991)] = 160;
			childVariable[StreamSettings.UpdateDisk(41315)] = 161;
			childVariable[StreamSettings.UpdateDisk(32949)] = 161;
			childVariable[StreamSettings.UpdateDisk(41324)] = 162;
			childVariable[StreamSettings.UpdateDisk(33015)] = 162;
			childVariable[StreamSettings.UpdateDisk(41333)] = 163;
			childVariable[StreamSettings.UpdateDisk(32972)] = 163;
			childVariable[StreamSettings.UpdateDisk(41342)] = 164;
			childVariable[StreamSettings.UpdateDisk(33004)] = 164;
			childVariable[StreamSettings.UpdateDisk(41351)] = 165;
			childVariable[StreamSettings.UpdateDisk(32429)] = 165;
			childVariable[StreamSettings.UpdateDisk(41360)] = 166;
			childVariable[StreamSettings.UpdateDisk(33028)] = 166;
			childVariable[StreamSettings.UpdateDisk(41369)] = 167;
			childVariable[StreamSettings.UpdateDisk(33100)] = 167;
			childVariable[StreamSettings.UpdateDisk(41378)] = 168;
			childVariable[StreamSettings.UpdateDisk(33045)] = 168;
			childVariable[StreamSettings.UpdateDisk(41387)] = 169;
			childVariable[StreamSettings.UpdateDisk(33058)] = 169;
			childVariable[StreamSettings.UpdateDisk(41396)] = 170;
			childVariable[StreamSettings.UpdateDisk(33081)] = 170;
			childVariable[StreamSettings.UpdateDisk(41405)] = 171;
			childVariable[StreamSettings.UpdateDisk(33168)] = 171;
			childVariable[StreamSettings.UpdateDisk(41414)] = 172;
			childVariable[StreamSettings.UpdateDisk(33113)] = 172;
			childVariable[StreamSettings.UpdateDisk(41423)] = 173;
			childVariable[StreamSettings.UpdateDisk(33126)] = 173;
			childVariable[StreamSettings.UpdateDisk(41432)] = 174;
			childVariable[StreamSettings.UpdateDisk(33149)] = 174;
			childVariable[StreamSettings.UpdateDisk(41441)] = 175;
			childVariable[StreamSettings.UpdateDisk(32655)] = 175;
			childVariable[StreamSettings.UpdateDisk(41450)] = 176;
			childVariable[StreamSettings.UpdateDisk(33181)] = 176;
			childVariable[StreamSettings.UpdateDisk(41459)] = 177;
			childVariable[StreamSettings.UpdateDisk(33249)] = 177;
			childVariable[StreamSettings.UpdateDisk(41468)] = 178;
			childVariable[StreamSettings.UpdateDisk(33194)] = 178;
			childVariable[StreamSettings.UpdateDisk(41477)] = 179;
			childVariable[StreamSettings.UpdateDisk(33207)] = 179;
			childVariable[StreamSettings.UpdateDisk(41486)] = 180;
			childVariable[StreamSettings.UpdateDisk(33262)] = 180;
			childVariable[StreamSettings.UpdateDisk(41495)] = 181;
			childVariable[StreamSettings.UpdateDisk(33230)] = 181;
			childVariable[StreamSettings.UpdateDisk(41504)] = 182;
			childVariable[StreamSettings.UpdateDisk(32873)] = 182;
			childVariable[StreamSettings.UpdateDisk(41513)] = 183;
			childVariable[StreamSettings.UpdateDisk(32470)] = 183;
			childVariable[StreamSettings.UpdateDisk(41522)] = 184;
			childVariable[StreamSettings.UpdateDisk(33343)] = 184;
			childVariable[StreamSettings.UpdateDisk(41531)] = 185;
			childVariable[StreamSettings.UpdateDisk(33288)] = 185;
			childVariable[StreamSettings.UpdateDisk(41540)] = 186;
			childVariable[StreamSettings.UpdateDisk(33301)] = 186;
			childVariable[StreamSettings.UpdateDisk(41549)] = 187;
			childVariable[StreamSettings.UpdateDisk(33324)] = 187;
			childVariable[StreamSettings.UpdateDisk(41558)] = 188;
			childVariable[StreamSettings.UpdateDisk(33356)] = 188;
			childVariable[StreamSettings.UpdateDisk(41567)] = 189;
			childVariable[StreamSettings.UpdateDisk(32696)] = 189;
			childVariable[StreamSettings.UpdateDisk(41576)] = 190;
			childVariable[StreamSettings.UpdateDisk(32566)] = 190;
			childVariable[StreamSettings.UpdateDisk(41585)] = 191;
			childVariable[StreamSettings.UpdateDisk(33456)] = 191;
			childVariable[StreamSettings.UpdateDisk(41594)] = 192;
			childVariable[StreamSettings.UpdateDisk(33401)] = 192;
			childVariable[StreamSettings.UpdateDisk(41603)] = 193;
			childVariable[StreamSettings.UpdateDisk(33414)] = 193;
			childVariable[StreamSettings.UpdateDisk(41612)] = 194;
			childVariable[StreamSettings.UpdateDisk(33480)] = 194;
			childVariable[StreamSettings.UpdateDisk(41621)] = 195;
			childVariable[StreamSettings.UpdateDisk(33437)] = 195;
			childVariable[StreamSettings.UpdateDisk(41630)] = 196;
			childVariable[StreamSettings.UpdateDisk(33469)] = 196;
			childVariable[StreamSettings.UpdateDisk(41639)] = 197;
			childVariable[StreamSettings.UpdateDisk(32513)] = 197;
			childVariable[StreamSettings.UpdateDisk(41648)] = 198;
			childVariable[StreamSettings.UpdateDisk(33493)] = 198;
			childVariable[StreamSettings.UpdateDisk(41657)] = 199;
			childVariable[StreamSettings.UpdateDisk(33565)] = 199;
			childVariable[StreamSettings.UpdateDisk(41666)] = 200;
			childVariable[StreamSettings.UpdateDisk(33510)] = 200;
			childVariable[StreamSettings.UpdateDisk(41675)] = 201;
			childVariable[StreamSettings.UpdateDisk(33523)] = 201;
			childVariable[StreamSettings.UpdateDisk(41684)] = 202;
			childVariable[StreamSettings.UpdateDisk(33546)] = 202;
			childVariable[StreamSettings.UpdateDisk(41693)] = 203;
			childVariable[StreamSettings.UpdateDisk(33633)] = 203;
			childVariable[StreamSettings.UpdateDisk(41702)] = 204;
			childVariable[StreamSettings.UpdateDisk(33578)] = 204;
			childVariable[StreamSettings.UpdateDisk(41711)] = 205;
			childVariable[StreamSettings.UpdateDisk(33591)] = 205;
			childVariable[StreamSettings.UpdateDisk(41720)] = 206;
			childVariable[StreamSettings.UpdateDisk(33614)] = 206;
			// Code 207 gets a single key, from 32866, with no 40000s partner. Pairs resume with
			// code 208 on the next line and continue through code 221.
			childVariable[StreamSettings.UpdateDisk(32866)] = 207;
			childVariable[StreamSettings.UpdateDisk(41729)] = 208;
			childVariable[StreamSettings.UpdateDisk(33646)] = 208;
			childVariable[StreamSettings.UpdateDisk(41738)] = 209;
			childVariable[StreamSettings.UpdateDisk(33714)] = 209;
			childVariable[StreamSettings.UpdateDisk(41747)] = 210;
			childVariable[StreamSettings.UpdateDisk(33659)] = 210;
			childVariable[StreamSettings.UpdateDisk(41756)] = 211;
			childVariable[StreamSettings.UpdateDisk(33672)] = 211;
			childVariable[StreamSettings.UpdateDisk(41765)] = 212;
			childVariable[StreamSettings.UpdateDisk(33727)] = 212;
			childVariable[StreamSettings.UpdateDisk(41774)] = 213;
			childVariable[StreamSettings.UpdateDisk(33695)] = 213;
			childVariable[StreamSettings.UpdateDisk(41783)] = 214;
			childVariable[StreamSettings.UpdateDisk(32728)] = 214;
			childVariable[StreamSettings.UpdateDisk(41792)] = 215;
			childVariable[StreamSettings.UpdateDisk(32548)] = 215;
			childVariable[StreamSettings.UpdateDisk(41801)] = 216;
			childVariable[StreamSettings.UpdateDisk(33808)] = 216;
			childVariable[StreamSettings.UpdateDisk(41810)] = 217;
			childVariable[StreamSettings.UpdateDisk(33753)] = 217;
			childVariable[StreamSettings.UpdateDisk(41819)] = 218;
			childVariable[StreamSettings.UpdateDisk(33766)] = 218;
			childVariable[StreamSettings.UpdateDisk(41828)] = 219;
			childVariable[StreamSettings.UpdateDisk(33789)] = 219;
			childVariable[StreamSettings.UpdateDisk(41837)] = 220;
			childVariable[StreamSettings.UpdateDisk(33821)] = 220;
			childVariable[StreamSettings.UpdateDisk(41846)] = 221;
			childVariable[StreamSettings.UpdateDisk(32773)] = 221;
			// The last statement gives code 222 a single key, and 222 is the highest value stored
			// in the table. Once the method returns, reading through the indexer a string that was
			// never stored throws KeyNotFoundException. Callers that may meet unknown strings need
			// TryGetValue or ContainsKey instead.
			childVariable[StreamSettings.UpdateDisk(33834)] = 222;
		}
	}
}
