/*
 * Builds a static lookup table that maps strings, each returned by ServerLayout.CleanContext for
 * an integer argument, to the consecutive integers 0 through 222. UpdateBitmap creates a new
 * dictionary, stores it in the shared static field pathDisposed, and fills it one entry at a time
 * with indexer assignments. Because the indexer overwrites instead of throwing, an argument that
 * appears more than once keeps only the value from its last assignment. The field stays null until
 * UpdateBitmap has run at least once.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using System.Collections.Generic;

	/// <summary>
	/// Declares one static field and one private static method, so the class's own work here needs
	/// no instance. The base type EmulatorEventArgs adds nothing to the shown code.
	/// </summary>
	internal class EmulatorService : EmulatorEventArgs
	{
		/// <summary>
		/// Maps each string from CleanContext to an integer. It uses the default string comparer,
		/// which is ordinal and case-sensitive, so two strings that differ only in case are
		/// separate keys. Its contents are whatever the most recent UpdateBitmap call built.
		/// </summary>
		private static Dictionary<string, int> pathDisposed;

		/// <summary>
		/// Builds the whole table in one pass with no input and no return value. Running it again
		/// throws the old dictionary away and builds the same table from scratch instead of adding
		/// to the old one.
		/// </summary>
		private static void UpdateBitmap()
		{
			// Creates a new dictionary rather than clearing the existing one. Code that took a
			// reference to the old dictionary keeps that old object, and only later reads of the
			// field see the new table.
			pathDisposed = new Dictionary<string, int>();
			// Each line uses the indexer, which adds the key or overwrites it, so a repeated key
			// never throws the way Dictionary.Add would. If CleanContext returned null, the
			// indexer would throw ArgumentNullException and stop the build partway. The argument
			// 31129 is used again further down, so the 0 set here does not last when CleanContext
			// gives the same string both times.
			pathDisposed[ServerLayout.CleanContext(30922)] = 0;
			pathDisposed[ServerLayout.CleanContext(30933)] = 1;
			pathDisposed[ServerLayout.CleanContext(30946)] = 2;
			pathDisposed[ServerLayout.CleanContext(30963)] = 3;
			pathDisposed[ServerLayout.CleanContext(30984)] = 4;
			pathDisposed[ServerLayout.CleanContext(30997)] = 5;
			pathDisposed[ServerLayout.CleanContext(31012)] = 6;
			// Up to this line the arguments rise with the values, but this line and many after it
			// break that order. When adding or moving an entry, search the whole list for its
			// argument instead of relying on the sequence.
			pathDisposed[ServerLayout.CleanContext(31807)] = 7;
			pathDisposed[ServerLayout.CleanContext(31052)] = 8;
			pathDisposed[ServerLayout.CleanContext(31071)] = 9;
			pathDisposed[ServerLayout.CleanContext(31092)] = 10;
			pathDisposed[ServerLayout.CleanContext(31109)] = 11;
			pathDisposed[ServerLayout.CleanContext(31118)] = 12;
			pathDisposed[ServerLayout.CleanContext(31129)] = 13;
			pathDisposed[ServerLayout.CleanContext(31142)] = 14;
			pathDisposed[ServerLayout.CleanContext(31155)] = 15;
			pathDisposed[ServerLayout.CleanContext(31166)] = 16;
			pathDisposed[ServerLayout.CleanContext(31175)] = 17;
			pathDisposed[ServerLayout.CleanContext(31182)] = 18;
			pathDisposed[ServerLayout.CleanContext(31189)] = 19;
			pathDisposed[ServerLayout.CleanContext(31200)] = 20;
			pathDisposed[ServerLayout.CleanContext(31209)] = 21;
			pathDisposed[ServerLayout.CleanContext(31218)] = 22;
			pathDisposed[ServerLayout.CleanContext(31225)] = 23;
			pathDisposed[ServerLayout.CleanContext(31236)] = 24;
			pathDisposed[ServerLayout.CleanContext(31247)] = 25;
			pathDisposed[ServerLayout.CleanContext(31256)] = 26;
			pathDisposed[ServerLayout.CleanContext(31267)] = 27;
			pathDisposed[ServerLayout.CleanContext(31286)] = 28;
			pathDisposed[ServerLayout.CleanContext(31295)] = 29;
			pathDisposed[ServerLayout.CleanContext(31306)] = 30;
			pathDisposed[ServerLayout.CleanContext(31321)] = 31;
			pathDisposed[ServerLayout.CleanContext(31338)] = 32;
			pathDisposed[ServerLayout.CleanContext(31343)] = 33;
			pathDisposed[ServerLayout.CleanContext(31346)] = 34;
			pathDisposed[ServerLayout.CleanContext(31349)] = 35;
			pathDisposed[ServerLayout.CleanContext(31352)] = 36;
			pathDisposed[ServerLayout.CleanContext(31355)] = 37;
			pathDisposed[ServerLayout.CleanContext(31358)] = 38;
			pathDisposed[ServerLayout.CleanContext(31361)] = 39;
			// This line and the one that stores 54 pass small arguments to CleanContext. They
			// still produce ordinary keys in the same table, with values 40 and 54.
			pathDisposed[ServerLayout.CleanContext(166)] = 40;
			pathDisposed[ServerLayout.CleanContext(31364)] = 41;
			pathDisposed[ServerLayout.CleanContext(31367)] = 42;
			pathDisposed[ServerLayout.CleanContext(31370)] = 43;
			pathDisposed[ServerLayout.CleanContext(31373)] = 44;
			pathDisposed[ServerLayout.CleanContext(31376)] = 45;
			pathDisposed[ServerLayout.CleanContext(31379)] = 46;
			pathDisposed[ServerLayout.CleanContext(31382)] = 47;
			pathDisposed[ServerLayout.CleanContext(31385)] = 48;
			pathDisposed[ServerLayout.CleanContext(31388)] = 49;
			pathDisposed[ServerLayout.CleanContext(31391)] = 50;
			pathDisposed[ServerLayout.CleanContext(31394)] = 51;
			pathDisposed[ServerLayout.CleanContext(31397)] = 52;
			pathDisposed[ServerLayout.CleanContext(31400)] = 53;
			// Stores 54 between the runs that store 53 and 55, so the values stay consecutive even
			// though the argument stands apart from its neighbours.
			pathDisposed[ServerLayout.CleanContext(163)] = 54;
			pathDisposed[ServerLayout.CleanContext(31403)] = 55;
			pathDisposed[ServerLayout.CleanContext(31406)] = 56;
			pathDisposed[ServerLayout.CleanContext(31409)] = 57;
			pathDisposed[ServerLayout.CleanContext(31412)] = 58;
			pathDisposed[ServerLayout.CleanContext(31415)] = 59;
			pathDisposed[ServerLayout.CleanContext(31438)] = 60;
			pathDisposed[ServerLayout.CleanContext(31457)] = 61;
			pathDisposed[ServerLayout.CleanContext(31482)] = 62;
			pathDisposed[ServerLayout.CleanContext(31505)] = 63;
			// From here the values keep counting up by one per line while the arguments jump
			// around, so the line order, not the arguments, sets each value.
			pathDisposed[ServerLayout.CleanContext(32229)] = 64;
			pathDisposed[ServerLayout.CleanContext(31545)] = 65;
			pathDisposed[ServerLayout.CleanContext(31548)] = 66;
			pathDisposed[ServerLayout.CleanContext(31551)] = 67;
			pathDisposed[ServerLayout.CleanContext(31554)] = 68;
			pathDisposed[ServerLayout.CleanContext(31557)] = 69;
			pathDisposed[ServerLayout.CleanContext(31560)] = 70;
			pathDisposed[ServerLayout.CleanContext(31563)] = 71;
			pathDisposed[ServerLayout.CleanContext(31566)] = 72;
			pathDisposed[ServerLayout.CleanContext(31569)] = 73;
			pathDisposed[ServerLayout.CleanContext(31572)] = 74;
			pathDisposed[ServerLayout.CleanContext(31575)] = 75;
			pathDisposed[ServerLayout.CleanContext(31578)] = 76;
			pathDisposed[ServerLayout.CleanContext(31581)] = 77;
			pathDisposed[ServerLayout.CleanContext(31584)] = 78;
			pathDisposed[ServerLayout.CleanContext(31587)] = 79;
			pathDisposed[ServerLayout.CleanContext(31590)] = 80;
			pathDisposed[ServerLayout.CleanContext(31593)] = 81;
			pathDisposed[ServerLayout.CleanContext(31596)] = 82;
			pathDisposed[ServerLayout.CleanContext(31599)] = 83;
			pathDisposed[ServerLayout.CleanContext(31602)] = 84;
			pathDisposed[ServerLayout.CleanContext(31605)] = 85;
			pathDisposed[ServerLayout.CleanContext(31608)] = 86;
			pathDisposed[ServerLayout.CleanContext(31611)] = 87;
			pathDisposed[ServerLayout.CleanContext(31614)] = 88;
			pathDisposed[ServerLayout.CleanContext(31617)] = 89;
			pathDisposed[ServerLayout.CleanContext(31620)] = 90;
			pathDisposed[ServerLayout.CleanContext(31623)] = 91;
			pathDisposed[ServerLayout.CleanContext(31642)] = 92;
			pathDisposed[ServerLayout.CleanContext(31649)] = 93;
			pathDisposed[ServerLayout.CleanContext(31670)] = 94;
			pathDisposed[ServerLayout.CleanContext(32041)] = 95;
			// Stores 96 under a distinct argument between two uses of 32041, so this entry is not
			// affected by those overwrites.
			pathDisposed[ServerLayout.CleanContext(38015)] = 96;
			pathDisposed[ServerLayout.CleanContext(32041)] = 97;
			pathDisposed[ServerLayout.CleanContext(32054)] = 98;
			pathDisposed[ServerLayout.CleanContext(31762)] = 99;
			pathDisposed[ServerLayout.CleanContext(32083)] = 100;
			pathDisposed[ServerLayout.CleanContext(32164)] = 101;
			pathDisposed[ServerLayout.CleanContext(31961)] = 102;
			pathDisposed[ServerLayout.CleanContext(31974)] = 103;
			pathDisposed[ServerLayout.CleanContext(32251)] = 104;
			pathDisposed[ServerLayout.CleanContext(32181)] = 105;
			pathDisposed[ServerLayout.CleanContext(33275)] = 106;
			pathDisposed[ServerLayout.CleanContext(31882)] = 107;
			pathDisposed[ServerLayout.CleanContext(32483)] = 108;
			// This is another use of 32041, which replaces the 108 set on the line before under a
			// different key only if the two strings match. Otherwise it just replaces the earlier
			// value of the 32041 key.
			pathDisposed[ServerLayout.CleanContext(32041)] = 109;
			pathDisposed[ServerLayout.CleanContext(33388)] = 110;
			pathDisposed[ServerLayout.CleanContext(32041)] = 111;
			// This is one of two back-to-back uses of 32041, storing 111 and then 112, so the 111
			// is overwritten as soon as it is written.
			pathDisposed[ServerLayout.CleanContext(32041)] = 112;
			pathDisposed[ServerLayout.CleanContext(31526)] = 113;
			pathDisposed[ServerLayout.CleanContext(31031)] = 114;
			pathDisposed[ServerLayout.CleanContext(31830)] = 115;
			pathDisposed[ServerLayout.CleanContext(32108)] = 116;
			pathDisposed[ServerLayout.CleanContext(32041)] = 117;
			pathDisposed[ServerLayout.CleanContext(31948)] = 118;
			pathDisposed[ServerLayout.CleanContext(32416)] = 119;
			pathDisposed[ServerLayout.CleanContext(32272)] = 120;
			pathDisposed[ServerLayout.CleanContext(32636)] = 121;
			pathDisposed[ServerLayout.CleanContext(33740)] = 122;
			pathDisposed[ServerLayout.CleanContext(31909)] = 123;
			pathDisposed[ServerLayout.CleanContext(32561)] = 124;
			// This is the last assignment using 32041, so 125 is the value that key keeps after
			// the method ends.
			pathDisposed[ServerLayout.CleanContext(32041)] = 125;
			pathDisposed[ServerLayout.CleanContext(33853)] = 126;
			// Stores 127 under a new argument. The table now reaches values up to 127, but with
			// seven uses of 32041 and two of 31129 it holds at most 216 distinct keys in total,
			// not 223.
			pathDisposed[ServerLayout.CleanContext(33369)] = 127;
			pathDisposed[ServerLayout.CleanContext(31691)] = 128;
			pathDisposed[ServerLayout.CleanContext(31712)] = 129;
			pathDisposed[ServerLayout.CleanContext(31721)] = 130;
			pathDisposed[ServerLayout.CleanContext(31790)] = 131;
			pathDisposed[ServerLayout.CleanContext(31755)] = 132;
			pathDisposed[ServerLayout.CleanContext(32741)] = 133;
			pathDisposed[ServerLayout.CleanContext(31775)] = 134;
			pathDisposed[ServerLayout.CleanContext(32326)] = 135;
			pathDisposed[ServerLayout.CleanContext(32917)] = 136;
			pathDisposed[ServerLayout.CleanContext(32434)] = 137;
			pathDisposed[ServerLayout.CleanContext(31855)] = 138;
			pathDisposed[ServerLayout.CleanContext(32610)] = 139;
			// Uses 31129 again, the argument that stored 13 near the top. This later assignment
			// replaces that value, so the key ends up mapped to 140.
			pathDisposed[ServerLayout.CleanContext(31129)] = 140;
			pathDisposed[ServerLayout.CleanContext(32834)] = 141;
			pathDisposed[ServerLayout.CleanContext(32283)] = 142;
			pathDisposed[ServerLayout.CleanContext(32760)] = 143;
			pathDisposed[ServerLayout.CleanContext(32677)] = 144;
			pathDisposed[ServerLayout.CleanContext(32811)] = 145;
			pathDisposed[ServerLayout.CleanContext(32890)] = 146;
			pathDisposed[ServerLayout.CleanContext(32240)] = 147;
			pathDisposed[ServerLayout.CleanContext(32631)] = 148;
			pathDisposed[ServerLayout.CleanContext(32022)] = 149;
			pathDisposed[ServerLayout.CleanContext(31993)] = 150;
			pathDisposed[ServerLayout.CleanContext(32352)] = 151;
			pathDisposed[ServerLayout.CleanContext(32587)] = 152;
			pathDisposed[ServerLayout.CleanContext(32488)] = 153;
			pathDisposed[ServerLayout.CleanContext(32135)] = 154;
			pathDisposed[ServerLayout.CleanContext(32707)] = 155;
			pathDisposed[ServerLayout.CleanContext(32662)] = 156;
			pathDisposed[ServerLayout.CleanContext(32784)] = 157;
			pathDisposed[ServerLayout.CleanContext(32204)] = 158;
			pathDisposed[ServerLayout.CleanContext(32991)] = 159;
			pathDisposed[ServerLayout.CleanContext(32936)] = 160;
			pathDisposed[ServerLayout.CleanContext(32949)] = 161;
			pathDisposed[ServerLayout.CleanContext(33015)] = 162;
			pathDisposed[ServerLayout.CleanContext(32972)] = 163;
			pathDisposed[ServerLayout.CleanContext(33004)] = 164;
			pathDisposed[ServerLayout.CleanContext(32429)] = 165;
			pathDisposed[ServerLayout.CleanContext(33028)] = 166;
			pathDisposed[ServerLayout.CleanContext(33100)] = 167;
			pathDisposed[ServerLayout.CleanContext(33045)] = 168;
			pathDisposed[ServerLayout.CleanContext(33058)] = 169;
			pathDisposed[ServerLayout.CleanContext(33081)] = 170;
			pathDisposed[ServerLayout.CleanContext(33168)] = 171;
			pathDisposed[ServerLayout.CleanContext(33113)] = 172;
			pathDisposed[ServerLayout.CleanContext(33126)] = 173;
			pathDisposed[ServerLayout.CleanContext(33149)] = 174;
			pathDisposed[ServerLayout.CleanContext(32655)] = 175;
			pathDisposed[ServerLayout.CleanContext(33181)] = 176;
			pathDisposed[ServerLayout.CleanContext(33249)] = 177;
			pathDisposed[ServerLayout.CleanContext(33194)] = 178;
			pathDisposed[ServerLayout.CleanContext(33207)] = 179;
			pathDisposed[ServerLayout.CleanContext(33262)] = 180;
			pathDisposed[ServerLayout.CleanContext(33230)] = 181;
			pathDisposed[ServerLayout.CleanContext(32873)] = 182;
			pathDisposed[ServerLayout.CleanContext(32470)] = 183;
			pathDisposed[ServerLayout.CleanContext(33343)] = 184;
			pathDisposed[ServerLayout.CleanContext(33288)] = 185;
			pathDisposed[ServerLayout.CleanContext(33301)] = 186;
			// Value order and argument order stay unrelated through this stretch. Keep the
			// one-value-per-line pattern if you insert entries, or later values shift.
			pathDisposed[ServerLayout.CleanContext(33324)] = 187;
			pathDisposed[ServerLayout.CleanContext(33356)] = 188;
			pathDisposed[ServerLayout.CleanContext(32696)] = 189;
			pathDisposed[ServerLayout.CleanContext(32566)] = 190;
			pathDisposed[ServerLayout.CleanContext(33456)] = 191;
			pathDisposed[ServerLayout.CleanContext(33401)] = 192;
			pathDisposed[ServerLayout.CleanContext(33414)] = 193;
			pathDisposed[ServerLayout.CleanContext(33480)] = 194;
			pathDisposed[ServerLayout.CleanContext(33437)] = 195;
			pathDisposed[ServerLayout.CleanContext(33469)] = 196;
			pathDisposed[ServerLayout.CleanContext(32513)] = 197;
			pathDisposed[ServerLayout.CleanContext(33493)] = 198;
			pathDisposed[ServerLayout.CleanContext(33565)] = 199;
			pathDisposed[ServerLayout.CleanContext(33510)] = 200;
			pathDisposed[ServerLayout.CleanContext(33523)] = 201;
			pathDisposed[ServerLayout.CleanContext(33546)] = 202;
			pathDisposed[ServerLayout.CleanContext(33633)] = 203;
			pathDisposed[ServerLayout.CleanContext(33578)] = 204;
			pathDisposed[ServerLayout.CleanContext(33591)] = 205;
			pathDisposed[ServerLayout.CleanContext(33614)] = 206;
			pathDisposed[ServerLayout.CleanContext(32866)] = 207;
			pathDisposed[ServerLayout.CleanContext(33646)] = 208;
			pathDisposed[ServerLayout.CleanContext(33714)] = 209;
			pathDisposed[ServerLayout.CleanContext(33659)] = 210;
			pathDisposed[ServerLayout.CleanContext(33672)] = 211;
			pathDisposed[ServerLayout.CleanContext(33727)] = 212;
			pathDisposed[ServerLayout.CleanContext(33695)] = 213;
			pathDisposed[ServerLayout.CleanContext(32728)] = 214;
			pathDisposed[ServerLayout.CleanContext(32548)] = 215;
			pathDisposed[ServerLayout.CleanContext(33808)] = 216;
			pathDisposed[ServerLayout.CleanContext(33753)] = 217;
			pathDisposed[ServerLayout.CleanContext(33766)] = 218;
			pathDisposed[ServerLayout.CleanContext(33789)] = 219;
			pathDisposed[ServerLayout.CleanContext(33821)] = 220;
			pathDisposed[ServerLayout.CleanContext(32773)] = 221;
			// This last assignment stores 222, the highest value in the table. No key is removed
			// anywhere in the method, so every key set above stays in the table with its last
			// assigned value.
			pathDisposed[ServerLayout.CleanContext(33834)] = 222;
		}
	}
}
