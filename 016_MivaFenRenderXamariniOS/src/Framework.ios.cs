/*
 * Builds a shared lookup table for EmulatorOptions that turns strings into whole numbers from 0 to
 * 222. AddMemory creates a new Dictionary<string,int>, stores it in the static field
 * valuesCollection, and then fills it one entry at a time. Each key is the string that
 * AspectEventArgs.AddConnection returns for an integer argument, and each value is a fixed
 * literal. Most values are reached from two different keys, so the table maps many keys to one
 * value and cannot be read backwards to recover a single key for a value. Because the field is
 * static, every EmulatorOptions instance reads the same dictionary that AddMemory filled.
 */
using System.Collections.Generic;


namespace MivaFen.Render.Xamarin.iOS
{
	partial class EmulatorOptions : ControlList
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its whole effect is the new contents of
		/// valuesCollection. It has no access modifier, so it is private and callable only from
		/// inside EmulatorOptions, including its other partial parts. Calling it again builds a
		/// second dictionary from scratch and assigns it to the field. Entries placed in the
		/// earlier dictionary by other code are not carried over, and a caller that still holds a
		/// reference to the old object keeps seeing that object.
		/// </summary>
		static void AddMemory ()
		{
			// The new instance is assigned before any entry is written, so the table always starts
			// empty and every later line adds to this same object. The dictionary uses the default
			// string comparer, which is ordinal and case-sensitive. A lookup therefore finds an
			// entry only when its string matches the one AddConnection returned, character for
			// character.
			valuesCollection = new Dictionary<string, int> ();
			
			// Entries are written through the indexer setter rather than Add. If a key is already
			// present, its value is replaced instead of an ArgumentException being thrown, so the
			// last assignment for a key is the one that remains. Value 0 has only this one key;
			// the values that follow come in pairs.
			valuesCollection [AspectEventArgs.AddConnection (30922)] = 0;
			// From here up to value 94, each value is set twice in a row. The first key comes from
			// an argument in a series that rises with every pair (40260, 40265, 40270 and so on),
			// and the second comes from a separate set of arguments. For example, the strings from
			// AddConnection(40260) and AddConnection(30933) both map to 1, so looking up either
			// one yields 1.
			valuesCollection [AspectEventArgs.AddConnection (40260)] = 1;
			valuesCollection [AspectEventArgs.AddConnection (30933)] = 1;
			valuesCollection [AspectEventArgs.AddConnection (40265)] = 2;
			valuesCollection [AspectEventArgs.AddConnection (30946)] = 2;
			valuesCollection [AspectEventArgs.AddConnection (40270)] = 3;
			valuesCollection [AspectEventArgs.AddConnection (30963)] = 3;
			valuesCollection [AspectEventArgs.AddConnection (40279)] = 4;
			valuesCollection [AspectEventArgs.AddConnection (30984)] = 4;
			valuesCollection [AspectEventArgs.AddConnection (40284)] = 5;
			valuesCollection [AspectEventArgs.AddConnection (30997)] = 5;
			valuesCollection [AspectEventArgs.AddConnection (40289)] = 6;
			valuesCollection [AspectEventArgs.AddConnection (31012)] = 6;
			valuesCollection [AspectEventArgs.AddConnection (40294)] = 7;
			valuesCollection [AspectEventArgs.AddConnection (31807)] = 7;
			valuesCollection [AspectEventArgs.AddConnection (40303)] = 8;
			valuesCollection [AspectEventArgs.AddConnection (31052)] = 8;
			valuesCollection [AspectEventArgs.AddConnection (40312)] = 9;
			valuesCollection [AspectEventArgs.AddConnection (31071)] = 9;
			valuesCollection [AspectEventArgs.AddConnection (40321)] = 10;
			valuesCollection [AspectEventArgs.AddConnection (31092)] = 10;
			valuesCollection [AspectEventArgs.AddConnection (40328)] = 11;
			valuesCollection [AspectEventArgs.AddConnection (31109)] = 11;
			valuesCollection [AspectEventArgs.AddConnection (40335)] = 12;
			valuesCollection [AspectEventArgs.AddConnection (31118)] = 12;
			valuesCollection [AspectEventArgs.AddConnection (40342)] = 13;
			// Argument 31129 is used again further down, there with value 141. If AddConnection
			// returns equal strings for equal arguments, that later assignment replaces this 13,
			// so once the method returns, a lookup of this string yields 141.
			valuesCollection [AspectEventArgs.AddConnection (31129)] = 13;
			valuesCollection [AspectEventArgs.AddConnection (40349)] = 14;
			valuesCollection [AspectEventArgs.AddConnection (31142)] = 14;
			valuesCollection [AspectEventArgs.AddConnection (40356)] = 15;
			valuesCollection [AspectEventArgs.AddConnection (31155)] = 15;
			valuesCollection [AspectEventArgs.AddConnection (40363)] = 16;
			valuesCollection [AspectEventArgs.AddConnection (31166)] = 16;
			valuesCollection [AspectEventArgs.AddConnection (40372)] = 17;
			valuesCollection [AspectEventArgs.AddConnection (31175)] = 17;
			valuesCollection [AspectEventArgs.AddConnection (40379)] = 18;
			valuesCollection [AspectEventArgs.AddConnection (31182)] = 18;
			valuesCollection [AspectEventArgs.AddConnection (40386)] = 19;
			valuesCollection [AspectEventArgs.AddConnection (31189)] = 19;
			valuesCollection [AspectEventArgs.AddConnection (40393)] = 20;
			valuesCollection [AspectEventArgs.AddConnection (31200)] = 20;
			valuesCollection [AspectEventArgs.AddConnection (40400)] = 21;
			valuesCollection [AspectEventArgs.AddConnection (31209)] = 21;
			valuesCollection [AspectEventArgs.AddConnection (40407)] = 22;
			valuesCollection [AspectEventArgs.AddConnection (31218)] = 22;
			valuesCollection [AspectEventArgs.AddConnection (40414)] = 23;
			valuesCollection [AspectEventArgs.AddConnection (31225)] = 23;
			valuesCollection [AspectEventArgs.AddConnection (40421)] = 24;
			valuesCollection [AspectEventArgs.AddConnection (31236)] = 24;
			valuesCollection [AspectEventArgs.AddConnection (40428)] = 25;
			valuesCollection [AspectEventArgs.AddConnection (31247)] = 25;
			valuesCollection [AspectEventArgs.AddConnection (40435)] = 26;
			valuesCollection [AspectEventArgs.AddConnection (31256)] = 26;
			valuesCollection [AspectEventArgs.AddConnection (40442)] = 27;
			valuesCollection [AspectEventArgs.AddConnection (31267)] = 27;
			valuesCollection [AspectEventArgs.AddConnection (40449)] = 28;
			valuesCollection [AspectEventArgs.AddConnection (31286)] = 28;
			valuesCollection [AspectEventArgs.AddConnection (40456)] = 29;
			valuesCollection [AspectEventArgs.AddConnection (31295)] = 29;
			valuesCollection [AspectEventArgs.AddConnection (40461)] = 30;
			valuesCollection [AspectEventArgs.AddConnection (31306)] = 30;
			valuesCollection [AspectEventArgs.AddConnection (40466)] = 31;
			valuesCollection [AspectEventArgs.AddConnection (31321)] = 31;
			valuesCollection [AspectEventArgs.AddConnection (40471)] = 32;
			valuesCollection [AspectEventArgs.AddConnection (31338)] = 32;
			valuesCollection [AspectEventArgs.AddConnection (40476)] = 33;
			valuesCollection [AspectEventArgs.AddConnection (31343)] = 33;
			valuesCollection [AspectEventArgs.AddConnection (40483)] = 34;
			valuesCollection [AspectEventArgs.AddConnection (31346)] = 34;
			valuesCollection [AspectEventArgs.AddConnection (40490)] = 35;
			valuesCollection [AspectEventArgs.AddConnection (31349)] = 35;
			valuesCollection [AspectEventArgs.AddConnection (40497)] = 36;
			valuesCollection [AspectEventArgs.AddConnection (31352)] = 36;
			valuesCollection [AspectEventArgs.AddConnection (40504)] = 37;
			valuesCollection [AspectEventArgs.AddConnection (31355)] = 37;
			valuesCollection [AspectEventArgs.AddConnection (40511)] = 38;
			valuesCollection [AspectEventArgs.AddConnection (31358)] = 38;
			valuesCollection [AspectEventArgs.AddConnection (40518)] = 39;
			valuesCollection [AspectEventArgs.AddConnection (31361)] = 39;
			valuesCollection [AspectEventArgs.AddConnection (40525)] = 40;
			// The second key of this pair comes from a small argument, 166, rather than one near
			// its neighbours. It still maps to 40, the same value as AddConnection(40525) on the
			// line before.
			valuesCollection [AspectEventArgs.AddConnection (166)] = 40;
			valuesCollection [AspectEventArgs.AddConnection (40532)] = 41;
			valuesCollection [AspectEventArgs.AddConnection (31364)] = 41;
			valuesCollection [AspectEventArgs.AddConnection (40539)] = 42;
			valuesCollection [AspectEventArgs.AddConnection (31367)] = 42;
			valuesCollection [AspectEventArgs.AddConnection (40546)] = 43;
			valuesCollection [AspectEventArgs.AddConnection (31370)] = 43;
			valuesCollection [AspectEventArgs.AddConnection (40553)] = 44;
			valuesCollection [AspectEventArgs.AddConnection (31373)] = 44;
			valuesCollection [AspectEventArgs.AddConnection (40560)] = 45;
			valuesCollection [AspectEventArgs.AddConnection (31376)] = 45;
			valuesCollection [AspectEventArgs.AddConnection (40567)] = 46;
			valuesCollection [AspectEventArgs.AddConnection (31379)] = 46;
			valuesCollection [AspectEventArgs.AddConnection (40574)] = 47;
			valuesCollection [AspectEventArgs.AddConnection (31382)] = 47;
			valuesCollection [AspectEventArgs.AddConnection (40581)] = 48;
			valuesCollection [AspectEventArgs.AddConnection (31385)] = 48;
			valuesCollection [AspectEventArgs.AddConnection (40588)] = 49;
			valuesCollection [AspectEventArgs.AddConnection (31388)] = 49;
			valuesCollection [AspectEventArgs.AddConnection (40595)] = 50;
			valuesCollection [AspectEventArgs.AddConnection (31391)] = 50;
			valuesCollection [AspectEventArgs.AddConnection (40602)] = 51;
			valuesCollection [AspectEventArgs.AddConnection (31394)] = 51;
			valuesCollection [AspectEventArgs.AddConnection (40609)] = 52;
			valuesCollection [AspectEventArgs.AddConnection (31397)] = 52;
			valuesCollection [AspectEventArgs.AddConnection (40616)] = 53;
			valuesCollection [AspectEventArgs.AddConnection (31400)] = 53;
			valuesCollection [AspectEventArgs.AddConnection (40623)] = 54;
			// As at value 40, the partner key here comes from a small argument, 163, and maps to
			// 54 together with AddConnection(40623).
			valuesCollection [AspectEventArgs.AddConnection (163)] = 54;
			valuesCollection [AspectEventArgs.AddConnection (40630)] = 55;
			valuesCollection [AspectEventArgs.AddConnection (31403)] = 55;
			valuesCollection [AspectEventArgs.AddConnection (40637)] = 56;
			valuesCollection [AspectEventArgs.AddConnection (31406)] = 56;
			valuesCollection [AspectEventArgs.AddConnection (40644)] = 57;
			valuesCollection [AspectEventArgs.AddConnection (31409)] = 57;
			valuesCollection [AspectEventArgs.AddConnection (40651)] = 58;
			valuesCollection [AspectEventArgs.AddConnection (31412)] = 58;
			valuesCollection [AspectEventArgs.AddConnection (40658)] = 59;
			valuesCollection [AspectEventArgs.AddConnection (31415)] = 59;
			valuesCollection [AspectEventArgs.AddConnection (40665)] = 60;
			valuesCollection [AspectEventArgs.AddConnection (31438)] = 60;
			valuesCollection [AspectEventArgs.AddConnection (40672)] = 61;
			valuesCollection [AspectEventArgs.AddConnection (31457)] = 61;
			valuesCollection [AspectEventArgs.AddConnection (40679)] = 62;
			valuesCollection [AspectEventArgs.AddConnection (31482)] = 62;
			valuesCollection [AspectEventArgs.AddConnection (40686)] = 63;
			valuesCollection [AspectEventArgs.AddConnection (31505)] = 63;
			valuesCollection [AspectEventArgs.AddConnection (40693)] = 64;
			valuesCollection [AspectEventArgs.AddConnection (32229)] = 64;
			valuesCollection [AspectEventArgs.AddConnection (40700)] = 65;
			valuesCollection [AspectEventArgs.AddConnection (31545)] = 65;
			valuesCollection [AspectEventArgs.AddConnection (40707)] = 66;
			valuesCollection [AspectEventArgs.AddConnection (31548)] = 66;
			valuesCollection [AspectEventArgs.AddConnection (40714)] = 67;
			valuesCollection [AspectEventArgs.AddConnection (31551)] = 67;
			valuesCollection [AspectEventArgs.AddConnection (40721)] = 68;
			valuesCollection [AspectEventArgs.AddConnection (31554)] = 68;
			// Each key in a pair is its own entry. Removing or changing one line leaves the other
			// key of that pair mapping to the old value, so both lines have to be edited together
			// to move a value.
			valuesCollection [AspectEventArgs.AddConnection (40728)] = 69;
			valuesCollection [AspectEventArgs.AddConnection (31557)] = 69;
			valuesCollection [AspectEventArgs.AddConnection (40735)] = 70;
			valuesCollection [AspectEventArgs.AddConnection (31560)] = 70;
			valuesCollection [AspectEventArgs.AddConnection (40742)] = 71;
			valuesCollection [AspectEventArgs.AddConnection (31563)] = 71;
			valuesCollection [AspectEventArgs.AddConnection (40749)] = 72;
			valuesCollection [AspectEventArgs.AddConnection (31566)] = 72;
			valuesCollection [AspectEventArgs.AddConnection (40756)] = 73;
			valuesCollection [AspectEventArgs.AddConnection (31569)] = 73;
			valuesCollection [AspectEventArgs.AddConnection (40763)] = 74;
			valuesCollection [AspectEventArgs.AddConnection (31572)] = 74;
			valuesCollection [AspectEventArgs.AddConnection (40770)] = 75;
			valuesCollection [AspectEventArgs.AddConnection (31575)] = 75;
			valuesCollection [AspectEventArgs.AddConnection (40777)] = 76;
			valuesCollection [AspectEventArgs.AddConnection (31578)] = 76;
			valuesCollection [AspectEventArgs.AddConnection (40784)] = 77;
			valuesCollection [AspectEventArgs.AddConnection (31581)] = 77;
			valuesCollection [AspectEventArgs.AddConnection (40791)] = 78;
			valuesCollection [AspectEventArgs.AddConnection (31584)] = 78;
			valuesCollection [AspectEventArgs.AddConnection (40798)] = 79;
			valuesCollection [AspectEventArgs.AddConnection (31587)] = 79;
			valuesCollection [AspectEventArgs.AddConnection (40805)] = 80;
			valuesCollection [AspectEventArgs.AddConnection (31590)] = 80;
			valuesCollection [AspectEventArgs.AddConnection (40814)] = 81;
			valuesCollection [AspectEventArgs.AddConnection (31593)] = 81;
			valuesCollection [AspectEventArgs.AddConnection (40821)] = 82;
			valuesCollection [AspectEventArgs.AddConnection (31596)] = 82;
			valuesCollection [AspectEventArgs.AddConnection (40830)] = 83;
			valuesCollection [AspectEventArgs.AddConnection (31599)] = 83;
			valuesCollection [AspectEventArgs.AddConnection (40837)] = 84;
			valuesCollection [AspectEventArgs.AddConnection (31602)] = 84;
			valuesCollection [AspectEventArgs.AddConnection (40844)] = 85;
			valuesCollection [AspectEventArgs.AddConnection (31605)] = 85;
			valuesCollection [AspectEventArgs.AddConnection (40851)] = 86;
			valuesCollection [AspectEventArgs.AddConnection (31608)] = 86;
			valuesCollection [AspectEventArgs.AddConnection (40858)] = 87;
			valuesCollection [AspectEventArgs.AddConnection (31611)] = 87;
			valuesCollection [AspectEventArgs.AddConnection (40865)] = 88;
			valuesCollection [AspectEventArgs.AddConnection (31614)] = 88;
			valuesCollection [AspectEventArgs.AddConnection (40872)] = 89;
			valuesCollection [AspectEventArgs.AddConnection (31617)] = 89;
			valuesCollection [AspectEventArgs.AddConnection (40879)] = 90;
			valuesCollection [AspectEventArgs.AddConnection (31620)] = 90;
			valuesCollection [AspectEventArgs.AddConnection (40886)] = 91;
			valuesCollection [AspectEventArgs.AddConnection (31623)] = 91;
			valuesCollection [AspectEventArgs.AddConnection (40893)] = 92;
			valuesCollection [AspectEventArgs.AddConnection (31642)] = 92;
			valuesCollection [AspectEventArgs.AddConnection (40900)] = 93;
			valuesCollection [AspectEventArgs.AddConnection (31649)] = 93;
			valuesCollection [AspectEventArgs.AddConnection (40907)] = 94;
			valuesCollection [AspectEventArgs.AddConnection (31670)] = 94;
			// Value 95 breaks the pairing. It is set only through AddConnection(32041), with no
			// partner from the rising series, which resumes on the next line with 40916 for value
			// 96.
			valuesCollection [AspectEventArgs.AddConnection (32041)] = 95;
			valuesCollection [AspectEventArgs.AddConnection (40916)] = 96;
			valuesCollection [AspectEventArgs.AddConnection (38015)] = 96;
			valuesCollection [AspectEventArgs.AddConnection (40923)] = 97;
			// This is the second use of argument 32041, now with value 97. The same argument is
			// assigned again further down with 109, 111, 112, 117 and finally 125. Provided equal
			// arguments give equal strings, each assignment overwrites the one before, and after
			// the method returns that string maps to 125, not to 95 or 97.
			valuesCollection [AspectEventArgs.AddConnection (32041)] = 97;
			valuesCollection [AspectEventArgs.AddConnection (40930)] = 98;
			valuesCollection [AspectEventArgs.AddConnection (32054)] = 98;
			valuesCollection [AspectEventArgs.AddConnection (40937)] = 99;
			valuesCollection [AspectEventArgs.AddConnection (31762)] = 99;
			valuesCollection [AspectEventArgs.AddConnection (40944)] = 100;
			valuesCollection [AspectEventArgs.AddConnection (32083)] = 100;
			valuesCollection [AspectEventArgs.AddConnection (40951)] = 101;
			valuesCollection [AspectEventArgs.AddConnection (32164)] = 101;
			valuesCollection [AspectEventArgs.AddConnection (40958)] = 102;
			valuesCollection [AspectEventArgs.AddConnection (31961)] = 102;
			valuesCollection [AspectEventArgs.AddConnection (40967)] = 103;
			valuesCollection [AspectEventArgs.AddConnection (31974)] = 103;
			valuesCollection [AspectEventArgs.AddConnection (40974)] = 104;
			valuesCollection [AspectEventArgs.AddConnection (32251)] = 104;
			valuesCollection [AspectEventArgs.AddConnection (40983)] = 105;
			valuesCollection [AspectEventArgs.AddConnection (32181)] = 105;
			valuesCollection [AspectEventArgs.AddConnection (40990)] = 106;
			valuesCollection [AspectEventArgs.AddConnection (33275)] = 106;
			valuesCollection [AspectEventArgs.AddConnection (40997)] = 107;
			valuesCollection [AspectEventArgs.AddConnection (31882)] = 107;
			valuesCollection [AspectEventArgs.AddConnection (41004)] = 108;
			valuesCollection [AspectEventArgs.AddConnection (32483)] = 108;
			valuesCollection [AspectEventArgs.AddConnection (41011)] = 109;
			// The rising series pauses after 41011 and picks up again with 41018 once the
			// single-key run below has ended.
			valuesCollection [AspectEventArgs.AddConnection (32041)] = 109;
			// From value 110 to value 127, each value has exactly one key and no partner from the
			// rising series, and the value goes up by one on each line.
			valuesCollection [AspectEventArgs.AddConnection (33388)] = 110;
			valuesCollection [AspectEventArgs.AddConnection (32041)] = 111;
			// This line repeats the argument from the line just above. Under equal strings, the
			// 111 written there is replaced at once by 112.
			valuesCollection [AspectEventArgs.AddConnection (32041)] = 112;
			valuesCollection [AspectEventArgs.AddConnection (31526)] = 113;
			valuesCollection [AspectEventArgs.AddConnection (31031)] = 114;
			valuesCollection [AspectEventArgs.AddConnection (31830)] = 115;
			valuesCollection [AspectEventArgs.AddConnection (32108)] = 116;
			valuesCollection [AspectEventArgs.AddConnection (32041)] = 117;
			valuesCollection [AspectEventArgs.AddConnection (31948)] = 118;
			valuesCollection [AspectEventArgs.AddConnection (32416)] = 119;
			valuesCollection [AspectEventArgs.AddConnection (32272)] = 120;
			valuesCollection [AspectEventArgs.AddConnection (32636)] = 121;
			valuesCollection [AspectEventArgs.AddConnection (33740)] = 122;
			valuesCollection [AspectEventArgs.AddConnection (31909)] = 123;
			valuesCollection [AspectEventArgs.AddConnection (32561)] = 124;
			valuesCollection [AspectEventArgs.AddConnection (32041)] = 125;
			valuesCollection [AspectEventArgs.AddConnection (33853)] = 126;
			valuesCollection [AspectEventArgs.AddConnection (33369)] = 127;
			// The paired layout resumes with 41018, the next step of the rising series after
			// 41011, but at value 129. No line in the method assigns 128, so no key in this table
			// maps to it and a value read from the table is never 128.
			valuesCollection [AspectEventArgs.AddConnection (41018)] = 129;
			valuesCollection [AspectEventArgs.AddConnection (31691)] = 129;
			valuesCollection [AspectEventArgs.AddConnection (41027)] = 130;
			valuesCollection [AspectEventArgs.AddConnection (31712)] = 130;
			valuesCollection [AspectEventArgs.AddConnection (41036)] = 131;
			valuesCollection [AspectEventArgs.AddConnection (31721)] = 131;
			valuesCollection [AspectEventArgs.AddConnection (41045)] = 132;
			valuesCollection [AspectEventArgs.AddConnection (31790)] = 132;
			valuesCollection [AspectEventArgs.AddConnection (41054)] = 133;
			valuesCollection [AspectEventArgs.AddConnection (31755)] = 133;
			valuesCollection [AspectEventArgs.AddConnection (41063)] = 134;
			valuesCollection [AspectEventArgs.AddConnection (32741)] = 134;
			valuesCollection [AspectEventArgs.AddConnection (41072)] = 135;
			valuesCollection [AspectEventArgs.AddConnection (31775)] = 135;
			valuesCollection [AspectEventArgs.AddConnection (41081)] = 136;
			valuesCollection [AspectEventArgs.AddConnection (32326)] = 136;
			valuesCollection [AspectEventArgs.AddConnection (41090)] = 137;
			valuesCollection [AspectEventArgs.AddConnection (32917)] = 137;
			valuesCollection [AspectEventArgs.AddConnection (41099)] = 138;
			valuesCollection [AspectEventArgs.AddConnection (32434)] = 138;
			valuesCollection [AspectEventArgs.AddConnection (41108)] = 139;
			valuesCollection [AspectEventArgs.AddConnection (31855)] = 139;
			valuesCollection [AspectEventArgs.AddConnection (41117)] = 140;
			valuesCollection [AspectEventArgs.AddConnection (32610)] = 140;
			valuesCollection [AspectEventArgs.AddConnection (41126)] = 141;
			valuesCollection [AspectEventArgs.AddConnection (31129)] = 141;
			valuesCollection [AspectEventArgs.AddConnection (41135)] = 142;
			valuesCollection [AspectEventArgs.AddConnection (32834)] = 142;
			valuesCollection [AspectEventArgs.AddConnection (41144)] = 143;
			valuesCollection [AspectEventArgs.AddConnection (32283)] = 143;
			valuesCollection [AspectEventArgs.AddConnection (41153)] = 144;
			valuesCollection [AspectEventArgs.AddConnection (32760)] = 144;
			valuesCollection [AspectEventArgs.AddConnection (41162)] = 145;
			valuesCollection [AspectEventArgs.AddConnection (32677)] = 145;
			valuesCollection [AspectEventArgs.AddConnection (41171)] = 146;
			valuesCollection [AspectEventArgs.AddConnection (32811)] = 146;
			valuesCollection [AspectEventArgs.AddConnection (41180)] = 147;
			valuesCollection [AspectEventArgs.AddConnection (32890)] = 147;
			valuesCollection [AspectEventArgs.AddConnection (41189)] = 148;
			valuesCollection [AspectEventArgs.AddConnection (32240)] = 148;
			valuesCollection [AspectEventArgs.AddConnection (41198)] = 149;
			valuesCollection [AspectEventArgs.AddConnection (32631)] = 149;
			valuesCollection [AspectEventArgs.AddConnection (41207)] = 150;
			valuesCollection [AspectEventArgs.AddConnection (32022)] = 150;
			valuesCollection [AspectEventArgs.AddConnection (41216)] = 151;
			valuesCollection [AspectEventArgs.AddConnection (31993)] = 151;
			valuesCollection [AspectEventArgs.AddConnection (41225)] = 152;
			valuesCollection [AspectEventArgs.AddConnection (32352)] = 152;
			valuesCollection [AspectEventArgs.AddConnection (41234)] = 153;
			valuesCollection [AspectEventArgs.AddConnection (32587)] = 153;
			valuesCollection [AspectEventArgs.AddConnection (41243)] = 154;
			valuesCollection [AspectEventArgs.AddConnection (32488)] = 154;
			valuesCollection [AspectEventArgs.AddConnection (41252)] = 155;
			valuesCollection [AspectEventArgs.AddConnection (32135)] = 155;
			valuesCollection [AspectEventArgs.AddConnection (41261)] = 156;
			valuesCollection [AspectEventArgs.AddConnection (32707)] = 156;
			valuesCollection [AspectEventArgs.AddConnection (41270)] = 157;
			valuesCollection [AspectEventArgs.AddConnection (32662)] = 157;
			valuesCollection [AspectEventArgs.AddConnection (41279)] = 158;
			valuesCollection [AspectEventArgs.AddConnection (32784)] = 158;
			valuesCollection [AspectEventArgs.AddConnection (41288)] = 159;
			valuesCollection [AspectEventArgs.AddConnection (32204)] = 159;
			valuesCollection [AspectEventArgs.AddConnection (41297)] = 160;
			valuesCollection [AspectEventArgs.AddConnection (32991)] = 160;
			// The rising argument jumps from 41297 to 41315 here, twice the step of 9 seen in this
			// stretch, yet the value still goes up by only one, to 161. Values are written as
			// literals and are not computed from the arguments, so a gap in one series does not
			// shift the other.
			valuesCollection [AspectEventArgs.AddConnection (41315)] = 161;
			valuesCollection [AspectEventArgs.AddConnection (32949)] = 161;
			valuesCollection [AspectEventArgs.AddConnection (41324)] = 162;
			valuesCollection [AspectEventArgs.AddConnection (33015)] = 162;
			valuesCollection [AspectEventArgs.AddConnection (41333)] = 163;
			valuesCollection [AspectEventArgs.AddConnection (32972)] = 163;
			valuesCollection [AspectEventArgs.AddConnection (41342)] = 164;
			valuesCollection [AspectEventArgs.AddConnection (33004)] = 164;
			valuesCollection [AspectEventArgs.AddConnection (41351)] = 165;
			valuesCollection [AspectEventArgs.AddConnection (32429)] = 165;
			valuesCollection [AspectEventArgs.AddConnection (41360)] = 166;
			valuesCollection [AspectEventArgs.AddConnection (33028)] = 166;
			valuesCollection [AspectEventArgs.AddConnection (41369)] = 167;
			valuesCollection [AspectEventArgs.AddConnection (33100)] = 167;
			valuesCollection [AspectEventArgs.AddConnection (41378)] = 168;
			valuesCollection [AspectEventArgs.AddConnection (33045)] = 168;
			valuesCollection [AspectEventArgs.AddConnection (41387)] = 169;
			valuesCollection [AspectEventArgs.AddConnection (33058)] = 169;
			valuesCollection [AspectEventArgs.AddConnection (41396)] = 170;
			valuesCollection [AspectEventArgs.AddConnection (33081)] = 170;
			valuesCollection [AspectEventArgs.AddConnection (41405)] = 171;
			valuesCollection [AspectEventArgs.AddConnection (33168)] = 171;
			valuesCollection [AspectEventArgs.AddConnection (41414)] = 172;
			valuesCollection [AspectEventArgs.AddConnection (33113)] = 172;
			valuesCollection [AspectEventArgs.AddConnection (41423)] = 173;
			valuesCollection [AspectEventArgs.AddConnection (33126)] = 173;
			valuesCollection [AspectEventArgs.AddConnection (41432)] = 174;
			valuesCollection [AspectEventArgs.AddConnection (33149)] = 174;
			valuesCollection [AspectEventArgs.AddConnection (41441)] = 175;
			valuesCollection [AspectEventArgs.AddConnection (32655)] = 175;
			valuesCollection [AspectEventArgs.AddConnection (41450)] = 176;
			valuesCollection [AspectEventArgs.AddConnection (33181)] = 176;
			valuesCollection [AspectEventArgs.AddConnection (41459)] = 177;
			valuesCollection [AspectEventArgs.AddConnection (33249)] = 177;
			valuesCollection [AspectEventArgs.AddConnection (41468)] = 178;
			valuesCollection [AspectEventArgs.AddConnection (33194)] = 178;
			valuesCollection [AspectEventArgs.AddConnection (41477)] = 179;
			valuesCollection [AspectEventArgs.AddConnection (33207)] = 179;
			valuesCollection [AspectEventArgs.AddConnection (41486)] = 180;
			valuesCollection [AspectEventArgs.AddConnection (33262)] = 180;
			valuesCollection [AspectEventArgs.AddConnection (41495)] = 181;
			valuesCollection [AspectEventArgs.AddConnection (33230)] = 181;
			valuesCollection [AspectEventArgs.AddConnection (41504)] = 182;
			valuesCollection [AspectEventArgs.AddConnection (32873)] = 182;
			valuesCollection [AspectEventArgs.AddConnection (41513)] = 183;
			valuesCollection [AspectEventArgs.AddConnection (32470)] = 183;
			valuesCollection [AspectEventArgs.AddConnection (41522)] = 184;
			valuesCollection [AspectEventArgs.AddConnection (33343)] = 184;
			valuesCollection [AspectEventArgs.AddConnection (41531)] = 185;
			valuesCollection [AspectEventArgs.AddConnection (33288)] = 185;
			valuesCollection [AspectEventArgs.AddConnection (41540)] = 186;
			valuesCollection [AspectEventArgs.AddConnection (33301)] = 186;
			valuesCollection [AspectEventArgs.AddConnection (41549)] = 187;
			valuesCollection [AspectEventArgs.AddConnection (33324)] = 187;
			valuesCollection [AspectEventArgs.AddConnection (41558)] = 188;
			valuesCollection [AspectEventArgs.AddConnection (33356)] = 188;
			valuesCollection [AspectEventArgs.AddConnection (41567)] = 189;
			valuesCollection [AspectEventArgs.AddConnection (32696)] = 189;
			valuesCollection [AspectEventArgs.AddConnection (41576)] = 190;
			valuesCollection [AspectEventArgs.AddConnection (32566)] = 190;
			valuesCollection [AspectEventArgs.AddConnection (41585)] = 191;
			valuesCollection [AspectEventArgs.AddConnection (33456)] = 191;
			valuesCollection [AspectEventArgs.AddConnection (41594)] = 192;
			valuesCollection [AspectEventArgs.AddConnection (33401)] = 192;
			valuesCollection [AspectEventArgs.AddConnection (41603)] = 193;
			valuesCollection [AspectEventArgs.AddConnection (33414)] = 193;
			valuesCollection [AspectEventArgs.AddConnection (41612)] = 194;
			valuesCollection [AspectEventArgs.AddConnection (33480)] = 194;
			valuesCollection [AspectEventArgs.AddConnection (41621)] = 195;
			valuesCollection [AspectEventArgs.AddConnection (33437)] = 195;
			valuesCollection [AspectEventArgs.AddConnection (41630)] = 196;
			valuesCollection [AspectEventArgs.AddConnection (33469)] = 196;
			valuesCollection [AspectEventArgs.AddConnection (41639)] = 197;
			valuesCollection [AspectEventArgs.AddConnection (32513)] = 197;
			valuesCollection [AspectEventArgs.AddConnection (41648)] = 198;
			valuesCollection [AspectEventArgs.AddConnection (33493)] = 198;
			valuesCollection [AspectEventArgs.AddConnection (41657)] = 199;
			valuesCollection [AspectEventArgs.AddConnection (33565)] = 199;
			valuesCollection [AspectEventArgs.AddConnection (41666)] = 200;
			valuesCollection [AspectEventArgs.AddConnection (33510)] = 200;
			valuesCollection [AspectEventArgs.AddConnection (41675)] = 201;
			valuesCollection [AspectEventArgs.AddConnection (33523)] = 201;
			valuesCollection [AspectEventArgs.AddConnection (41684)] = 202;
			valuesCollection [AspectEventArgs.AddConnection (33546)] = 202;
			valuesCollection [AspectEventArgs.AddConnection (41693)] = 203;
			valuesCollection [AspectEventArgs.AddConnection (33633)] = 203;
			valuesCollection [AspectEventArgs.AddConnection (41702)] = 204;
			valuesCollection [AspectEventArgs.AddConnection (33578)] = 204;
			valuesCollection [AspectEventArgs.AddConnection (41711)] = 205;
			valuesCollection [AspectEventArgs.AddConnection (33591)] = 205;
			valuesCollection [AspectEventArgs.AddConnection (41720)] = 206;
			valuesCollection [AspectEventArgs.AddConnection (33614)] = 206;
			// Value 207 is set through a single key, AddConnection(32866), with no partner. The
			// rising series continues on the next line with 41729 for 208, one step of 9 after
			// 41720.
			valuesCollection [AspectEventArgs.AddConnection (32866)] = 207;
			valuesCollection [AspectEventArgs.AddConnection (41729)] = 208;
			valuesCollection [AspectEventArgs.AddConnection (33646)] = 208;
			valuesCollection [AspectEventArgs.AddConnection (41738)] = 209;
			valuesCollection [AspectEventArgs.AddConnection (33714)] = 209;
			valuesCollection [AspectEventArgs.AddConnection (41747)] = 210;
			valuesCollection [AspectEventArgs.AddConnection (33659)] = 210;
			valuesCollection [AspectEventArgs.AddConnection (41756)] = 211;
			valuesCollection [AspectEventArgs.AddConnection (33672)] = 211;
			valuesCollection [AspectEventArgs.AddConnection (41765)] = 212;
			valuesCollection [AspectEventArgs.AddConnection (33727)] = 212;
			valuesCollection [AspectEventArgs.AddConnection (41774)] = 213;
			valuesCollection [AspectEventArgs.AddConnection (33695)] = 213;
			valuesCollection [AspectEventArgs.AddConnection (41783)] = 214;
			valuesCollection [AspectEventArgs.AddConnection (32728)] = 214;
			valuesCollection [AspectEventArgs.AddConnection (41792)] = 215;
			valuesCollection [AspectEventArgs.AddConnection (32548)] = 215;
			valuesCollection [AspectEventArgs.AddConnection (41801)] = 216;
			valuesCollection [AspectEventArgs.AddConnection (33808)] = 216;
			valuesCollection [AspectEventArgs.AddConnection (41810)] = 217;
			valuesCollection [AspectEventArgs.AddConnection (33753)] = 217;
			valuesCollection [AspectEventArgs.AddConnection (41819)] = 218;
			valuesCollection [AspectEventArgs.AddConnection (33766)] = 218;
			valuesCollection [AspectEventArgs.AddConnection (41828)] = 219;
			valuesCollection [AspectEventArgs.AddConnection (33789)] = 219;
			valuesCollection [AspectEventArgs.AddConnection (41837)] = 220;
			valuesCollection [AspectEventArgs.AddConnection (33821)] = 220;
			valuesCollection [AspectEventArgs.AddConnection (41846)] = 221;
			valuesCollection [AspectEventArgs.AddConnection (32773)] = 221;
			// The table ends with value 222 from a single key, AddConnection(33834). No larger
			// literal appears in the method, so every value the table holds lies between 0 and
			// 222. A new entry needs an argument that is not already used above; otherwise it
			// would overwrite an existing key rather than add one.
			valuesCollection [AspectEventArgs.AddConnection (33834)] = 222;
		}
	}
}
