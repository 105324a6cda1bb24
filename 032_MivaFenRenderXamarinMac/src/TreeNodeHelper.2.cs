/*
 * Sets up a converter that derives from ControlConverter, plus a static lookup table that turns
 * strings from ComponentLoader.AttachToolbar into small integer indices. The constructor gives
 * each new instance two fixed numeric settings. ListFunction builds the table by calling
 * AttachToolbar once per entry and writing the result into cancelID with a hard-coded index from 0
 * to 222. Because the writes go through the dictionary indexer, a repeated key keeps the index of
 * its last write. Anything that reads cancelID has to run after ListFunction, since the table does
 * not exist until that method assigns it.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using System.Collections.Generic;

	internal partial class TreeNodeHelper : ControlConverter
	{
		/// <summary>
		/// Sets the two values this converter works with. Both are assigned here, and nothing else
		/// in this part of the class changes them. The base constructor of ControlConverter runs
		/// before these assignments, so any value that base code gives these members is replaced
		/// here.
		/// </summary>
		internal TreeNodeHelper()
		{
			// The literal is stored exactly as written, with no scaling or check applied to it.
			pathID = 2048;
			// Set after pathID, but neither assignment reads the other, so their order does not
			// matter.
			ExtractConnection = 256;
		}

		/// <summary>
		/// Builds the lookup in one pass. Each step passes one number to
		/// ComponentLoader.AttachToolbar and uses the returned string as a key, with that step's
		/// running index (0 to 222) as its value. The method is static and private and takes no
		/// input, so something else in the class has to call it before cancelID is used. It throws
		/// nothing of its own. An exception from AttachToolbar, or a null key, stops the build part
		/// way and leaves the entries made so far in the new dictionary.
		/// </summary>
		static void ListFunction()
		{
			// Creates a new dictionary on every call and replaces the previous one, so a second
			// call rebuilds the whole table rather than adding to it. cancelID must be static,
			// because it is assigned from a static method. The dictionary uses the default ordinal
			// string comparer, so keys that differ only in case stay separate.
			cancelID = new Dictionary<string, int>();
			// The indexer is used instead of Add, so a key that is already present is overwritten
			// rather than throwing ArgumentException. A null string from AttachToolbar would still
			// throw ArgumentNullException here.
			cancelID[ComponentLoader.AttachToolbar(30922)] = 0;
			cancelID[ComponentLoader.AttachToolbar(30933)] = 1;
			cancelID[ComponentLoader.AttachToolbar(30946)] = 2;
			cancelID[ComponentLoader.AttachToolbar(30963)] = 3;
			cancelID[ComponentLoader.AttachToolbar(30984)] = 4;
			cancelID[ComponentLoader.AttachToolbar(30997)] = 5;
			cancelID[ComponentLoader.AttachToolbar(31012)] = 6;
			cancelID[ComponentLoader.AttachToolbar(31807)] = 7;
			cancelID[ComponentLoader.AttachToolbar(31052)] = 8;
			cancelID[ComponentLoader.AttachToolbar(31071)] = 9;
			cancelID[ComponentLoader.AttachToolbar(31092)] = 10;
			cancelID[ComponentLoader.AttachToolbar(31109)] = 11;
			cancelID[ComponentLoader.AttachToolbar(31118)] = 12;
			// The argument 31129 appears again later for index 140. If AttachToolbar gives the
			// same string both times, that later write replaces this one and the key maps to 140,
			// not 13.
			cancelID[ComponentLoader.AttachToolbar(31129)] = 13;
			cancelID[ComponentLoader.AttachToolbar(31142)] = 14;
			cancelID[ComponentLoader.AttachToolbar(31155)] = 15;
			cancelID[ComponentLoader.AttachToolbar(31166)] = 16;
			cancelID[ComponentLoader.AttachToolbar(31175)] = 17;
			cancelID[ComponentLoader.AttachToolbar(31182)] = 18;
			cancelID[ComponentLoader.AttachToolbar(31189)] = 19;
			cancelID[ComponentLoader.AttachToolbar(31200)] = 20;
			cancelID[ComponentLoader.AttachToolbar(31209)] = 21;
			cancelID[ComponentLoader.AttachToolbar(31218)] = 22;
			cancelID[ComponentLoader.AttachToolbar(31225)] = 23;
			cancelID[ComponentLoader.AttachToolbar(31236)] = 24;
			cancelID[ComponentLoader.AttachToolbar(31247)] = 25;
			cancelID[ComponentLoader.AttachToolbar(31256)] = 26;
			cancelID[ComponentLoader.AttachToolbar(31267)] = 27;
			cancelID[ComponentLoader.AttachToolbar(31286)] = 28;
			cancelID[ComponentLoader.AttachToolbar(31295)] = 29;
			cancelID[ComponentLoader.AttachToolbar(31306)] = 30;
			cancelID[ComponentLoader.AttachToolbar(31321)] = 31;
			cancelID[ComponentLoader.AttachToolbar(31338)] = 32;
			cancelID[ComponentLoader.AttachToolbar(31343)] = 33;
			cancelID[ComponentLoader.AttachToolbar(31346)] = 34;
			cancelID[ComponentLoader.AttachToolbar(31349)] = 35;
			cancelID[ComponentLoader.AttachToolbar(31352)] = 36;
			cancelID[ComponentLoader.AttachToolbar(31355)] = 37;
			cancelID[ComponentLoader.AttachToolbar(31358)] = 38;
			cancelID[ComponentLoader.AttachToolbar(31361)] = 39;
			// The arguments passed to AttachToolbar do not rise steadily. This one, and 163 at
			// index 54, sit far below the others, so the index comes from the position of the line
			// and not from the argument.
			cancelID[ComponentLoader.AttachToolbar(166)] = 40;
			cancelID[ComponentLoader.AttachToolbar(31364)] = 41;
			cancelID[ComponentLoader.AttachToolbar(31367)] = 42;
			cancelID[ComponentLoader.AttachToolbar(31370)] = 43;
			cancelID[ComponentLoader.AttachToolbar(31373)] = 44;
			cancelID[ComponentLoader.AttachToolbar(31376)] = 45;
			cancelID[ComponentLoader.AttachToolbar(31379)] = 46;
			cancelID[ComponentLoader.AttachToolbar(31382)] = 47;
			cancelID[ComponentLoader.AttachToolbar(31385)] = 48;
			cancelID[ComponentLoader.AttachToolbar(31388)] = 49;
			cancelID[ComponentLoader.AttachToolbar(31391)] = 50;
			cancelID[ComponentLoader.AttachToolbar(31394)] = 51;
			cancelID[ComponentLoader.AttachToolbar(31397)] = 52;
			cancelID[ComponentLoader.AttachToolbar(31400)] = 53;
			cancelID[ComponentLoader.AttachToolbar(163)] = 54;
			cancelID[ComponentLoader.AttachToolbar(31403)] = 55;
			cancelID[ComponentLoader.AttachToolbar(31406)] = 56;
			cancelID[ComponentLoader.AttachToolbar(31409)] = 57;
			cancelID[ComponentLoader.AttachToolbar(31412)] = 58;
			cancelID[ComponentLoader.AttachToolbar(31415)] = 59;
			cancelID[ComponentLoader.AttachToolbar(31438)] = 60;
			cancelID[ComponentLoader.AttachToolbar(31457)] = 61;
			cancelID[ComponentLoader.AttachToolbar(31482)] = 62;
			cancelID[ComponentLoader.AttachToolbar(31505)] = 63;
			cancelID[ComponentLoader.AttachToolbar(32229)] = 64;
			cancelID[ComponentLoader.AttachToolbar(31545)] = 65;
			cancelID[ComponentLoader.AttachToolbar(31548)] = 66;
			cancelID[ComponentLoader.AttachToolbar(31551)] = 67;
			cancelID[ComponentLoader.AttachToolbar(31554)] = 68;
			cancelID[ComponentLoader.AttachToolbar(31557)] = 69;
			cancelID[ComponentLoader.AttachToolbar(31560)] = 70;
			cancelID[ComponentLoader.AttachToolbar(31563)] = 71;
			cancelID[ComponentLoader.AttachToolbar(31566)] = 72;
			cancelID[ComponentLoader.AttachToolbar(31569)] = 73;
			cancelID[ComponentLoader.AttachToolbar(31572)] = 74;
			cancelID[ComponentLoader.AttachToolbar(31575)] = 75;
			cancelID[ComponentLoader.AttachToolbar(31578)] = 76;
			cancelID[ComponentLoader.AttachToolbar(31581)] = 77;
			cancelID[ComponentLoader.AttachToolbar(31584)] = 78;
			cancelID[ComponentLoader.AttachToolbar(31587)] = 79;
			cancelID[ComponentLoader.AttachToolbar(31590)] = 80;
			cancelID[ComponentLoader.AttachToolbar(31593)] = 81;
			cancelID[ComponentLoader.AttachToolbar(31596)] = 82;
			cancelID[ComponentLoader.AttachToolbar(31599)] = 83;
			cancelID[ComponentLoader.AttachToolbar(31602)] = 84;
			cancelID[ComponentLoader.AttachToolbar(31605)] = 85;
			cancelID[ComponentLoader.AttachToolbar(31608)] = 86;
			cancelID[ComponentLoader.AttachToolbar(31611)] = 87;
			cancelID[ComponentLoader.AttachToolbar(31614)] = 88;
			cancelID[ComponentLoader.AttachToolbar(31617)] = 89;
			cancelID[ComponentLoader.AttachToolbar(31620)] = 90;
			cancelID[ComponentLoader.AttachToolbar(31623)] = 91;
			cancelID[ComponentLoader.AttachToolbar(31642)] = 92;
			cancelID[ComponentLoader.AttachToolbar(31649)] = 93;
			cancelID[ComponentLoader.AttachToolbar(31670)] = 94;
			// The argument 32041 is passed seven times, for indices 95, 97, 109, 111, 112, 117 and
			// 125. With the same key each time, every write replaces the one before it.
			cancelID[ComponentLoader.AttachToolbar(32041)] = 95;
			cancelID[ComponentLoader.AttachToolbar(38015)] = 96;
			// Overwrites the entry just written for index 95. For example, a lookup made after the
			// method finishes returns 125, not 95 or 97.
			cancelID[ComponentLoader.AttachToolbar(32041)] = 97;
			cancelID[ComponentLoader.AttachToolbar(32054)] = 98;
			cancelID[ComponentLoader.AttachToolbar(31762)] = 99;
			cancelID[ComponentLoader.AttachToolbar(32083)] = 100;
			cancelID[ComponentLoader.AttachToolbar(32164)] = 101;
			cancelID[ComponentLoader.AttachToolbar(31961)] = 102;
			cancelID[ComponentLoader.AttachToolbar(31974)] = 103;
			cancelID[ComponentLoader.AttachToolbar(32251)] = 104;
			cancelID[ComponentLoader.AttachToolbar(32181)] = 105;
			cancelID[ComponentLoader.AttachToolbar(33275)] = 106;
			cancelID[ComponentLoader.AttachToolbar(31882)] = 107;
			cancelID[ComponentLoader.AttachToolbar(32483)] = 108;
			cancelID[ComponentLoader.AttachToolbar(32041)] = 109;
			cancelID[ComponentLoader.AttachToolbar(33388)] = 110;
			cancelID[ComponentLoader.AttachToolbar(32041)] = 111;
			cancelID[ComponentLoader.AttachToolbar(32041)] = 112;
			cancelID[ComponentLoader.AttachToolbar(31526)] = 113;
			cancelID[ComponentLoader.AttachToolbar(31031)] = 114;
			cancelID[ComponentLoader.AttachToolbar(31830)] = 115;
			cancelID[ComponentLoader.AttachToolbar(32108)] = 116;
			cancelID[ComponentLoader.AttachToolbar(32041)] = 117;
			cancelID[ComponentLoader.AttachToolbar(31948)] = 118;
			cancelID[ComponentLoader.AttachToolbar(32416)] = 119;
			cancelID[ComponentLoader.AttachToolbar(32272)] = 120;
			cancelID[ComponentLoader.AttachToolbar(32636)] = 121;
			cancelID[ComponentLoader.AttachToolbar(33740)] = 122;
			cancelID[ComponentLoader.AttachToolbar(31909)] = 123;
			cancelID[ComponentLoader.AttachToolbar(32561)] = 124;
			// This is the last write for argument 32041, so with the same key each time, its final
			// value is 125. Together with the repeat of 31129, at least seven of the 223 writes
			// replace an earlier entry. That leaves at most 216 distinct keys, and fewer if
			// AttachToolbar returns equal strings for different arguments.
			cancelID[ComponentLoader.AttachToolbar(32041)] = 125;
			cancelID[ComponentLoader.AttachToolbar(33853)] = 126;
			cancelID[ComponentLoader.AttachToolbar(33369)] = 127;
			cancelID[ComponentLoader.AttachToolbar(31691)] = 128;
			cancelID[ComponentLoader.AttachToolbar(31712)] = 129;
			cancelID[ComponentLoader.AttachToolbar(31721)] = 130;
			cancelID[ComponentLoader.AttachToolbar(31790)] = 131;
			cancelID[ComponentLoader.AttachToolbar(31755)] = 132;
			cancelID[ComponentLoader.AttachToolbar(32741)] = 133;
			cancelID[ComponentLoader.AttachToolbar(31775)] = 134;
			cancelID[ComponentLoader.AttachToolbar(32326)] = 135;
			cancelID[ComponentLoader.AttachToolbar(32917)] = 136;
			cancelID[ComponentLoader.AttachToolbar(32434)] = 137;
			cancelID[ComponentLoader.AttachToolbar(31855)] = 138;
			cancelID[ComponentLoader.AttachToolbar(32610)] = 139;
			// Second use of argument 31129. It is written after index 13, so with the same string
			// both times the key ends at 140.
			cancelID[ComponentLoader.AttachToolbar(31129)] = 140;
			cancelID[ComponentLoader.AttachToolbar(32834)] = 141;
			cancelID[ComponentLoader.AttachToolbar(32283)] = 142;
			cancelID[ComponentLoader.AttachToolbar(32760)] = 143;
			cancelID[ComponentLoader.AttachToolbar(32677)] = 144;
			cancelID[ComponentLoader.AttachToolbar(32811)] = 145;
			cancelID[ComponentLoader.AttachToolbar(32890)] = 146;
			cancelID[ComponentLoader.AttachToolbar(32240)] = 147;
			cancelID[ComponentLoader.AttachToolbar(32631)] = 148;
			cancelID[ComponentLoader.AttachToolbar(32022)] = 149;
			cancelID[ComponentLoader.AttachToolbar(31993)] = 150;
			cancelID[ComponentLoader.AttachToolbar(32352)] = 151;
			cancelID[ComponentLoader.AttachToolbar(32587)] = 152;
			cancelID[ComponentLoader.AttachToolbar(32488)] = 153;
			cancelID[ComponentLoader.AttachToolbar(32135)] = 154;
			cancelID[ComponentLoader.AttachToolbar(32707)] = 155;
			cancelID[ComponentLoader.AttachToolbar(32662)] = 156;
			cancelID[ComponentLoader.AttachToolbar(32784)] = 157;
			cancelID[ComponentLoader.AttachToolbar(32204)] = 158;
			cancelID[ComponentLoader.AttachToolbar(32991)] = 159;
			cancelID[ComponentLoader.AttachToolbar(32936)] = 160;
			cancelID[ComponentLoader.AttachToolbar(32949)] = 161;
			cancelID[ComponentLoader.AttachToolbar(33015)] = 162;
			cancelID[ComponentLoader.AttachToolbar(32972)] = 163;
			cancelID[ComponentLoader.AttachToolbar(33004)] = 164;
			cancelID[ComponentLoader.AttachToolbar(32429)] = 165;
			cancelID[ComponentLoader.AttachToolbar(33028)] = 166;
			cancelID[ComponentLoader.AttachToolbar(33100)] = 167;
			cancelID[ComponentLoader.AttachToolbar(33045)] = 168;
			cancelID[ComponentLoader.AttachToolbar(33058)] = 169;
			cancelID[ComponentLoader.AttachToolbar(33081)] = 170;
			cancelID[ComponentLoader.AttachToolbar(33168)] = 171;
			cancelID[ComponentLoader.AttachToolbar(33113)] = 172;
			cancelID[ComponentLoader.AttachToolbar(33126)] = 173;
			cancelID[ComponentLoader.AttachToolbar(33149)] = 174;
			cancelID[ComponentLoader.AttachToolbar(32655)] = 175;
			cancelID[ComponentLoader.AttachToolbar(33181)] = 176;
			cancelID[ComponentLoader.AttachToolbar(33249)] = 177;
			cancelID[ComponentLoader.AttachToolbar(33194)] = 178;
			cancelID[ComponentLoader.AttachToolbar(33207)] = 179;
			cancelID[ComponentLoader.AttachToolbar(33262)] = 180;
			cancelID[ComponentLoader.AttachToolbar(33230)] = 181;
			cancelID[ComponentLoader.AttachToolbar(32873)] = 182;
			cancelID[ComponentLoader.AttachToolbar(32470)] = 183;
			cancelID[ComponentLoader.AttachToolbar(33343)] = 184;
			cancelID[ComponentLoader.AttachToolbar(33288)] = 185;
			cancelID[ComponentLoader.AttachToolbar(33301)] = 186;
			cancelID[ComponentLoader.AttachToolbar(33324)] = 187;
			cancelID[ComponentLoader.AttachToolbar(33356)] = 188;
			cancelID[ComponentLoader.AttachToolbar(32696)] = 189;
			cancelID[ComponentLoader.AttachToolbar(32566)] = 190;
			cancelID[ComponentLoader.AttachToolbar(33456)] = 191;
			cancelID[ComponentLoader.AttachToolbar(33401)] = 192;
			cancelID[ComponentLoader.AttachToolbar(33414)] = 193;
			cancelID[ComponentLoader.AttachToolbar(33480)] = 194;
			cancelID[ComponentLoader.AttachToolbar(33437)] = 195;
			cancelID[ComponentLoader.AttachToolbar(33469)] = 196;
			cancelID[ComponentLoader.AttachToolbar(32513)] = 197;
			cancelID[ComponentLoader.AttachToolbar(33493)] = 198;
			cancelID[ComponentLoader.AttachToolbar(33565)] = 199;
			cancelID[ComponentLoader.AttachToolbar(33510)] = 200;
			cancelID[ComponentLoader.AttachToolbar(33523)] = 201;
			cancelID[ComponentLoader.AttachToolbar(33546)] = 202;
			cancelID[ComponentLoader.AttachToolbar(33633)] = 203;
			cancelID[ComponentLoader.AttachToolbar(33578)] = 204;
			cancelID[ComponentLoader.AttachToolbar(33591)] = 205;
			cancelID[ComponentLoader.AttachToolbar(33614)] = 206;
			cancelID[ComponentLoader.AttachToolbar(32866)] = 207;
			cancelID[ComponentLoader.AttachToolbar(33646)] = 208;
			cancelID[ComponentLoader.AttachToolbar(33714)] = 209;
			cancelID[ComponentLoader.AttachToolbar(33659)] = 210;
			cancelID[ComponentLoader.AttachToolbar(33672)] = 211;
			cancelID[ComponentLoader.AttachToolbar(33727)] = 212;
			cancelID[ComponentLoader.AttachToolbar(33695)] = 213;
			cancelID[ComponentLoader.AttachToolbar(32728)] = 214;
			cancelID[ComponentLoader.AttachToolbar(32548)] = 215;
			cancelID[ComponentLoader.AttachToolbar(33808)] = 216;
			cancelID[ComponentLoader.AttachToolbar(33753)] = 217;
			cancelID[ComponentLoader.AttachToolbar(33766)] = 218;
			cancelID[ComponentLoader.AttachToolbar(33789)] = 219;
			cancelID[ComponentLoader.AttachToolbar(33821)] = 220;
			cancelID[ComponentLoader.AttachToolbar(32773)] = 221;
			// Final entry, so 222 is the highest index stored. Indices 0 to 222 are all assigned
			// once, but a value whose key is overwritten later cannot be read back, so a reader
			// looking for 13, 95, 97, 109, 111, 112 or 117 will not find it when those keys
			// repeat.
			cancelID[ComponentLoader.AttachToolbar(33834)] = 222;
		}
	}
}
