/*
 * Builds a static lookup table that turns strings into small integer codes. EditAction creates a
 * fresh Dictionary<string, int>, gets each key by passing an integer to
 * ToolbarType.UnregisterClient, and stores a literal code from 0 through 222, one per statement.
 * The table lives in the static field dataDisposed, so code that reads it sees an empty or earlier
 * map until EditAction has run. Each entry is written with the indexer, so when a key is produced
 * more than once, it keeps only the value from its last assignment.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	partial class TextFileSettings : BitmapConverter
	{
		/// <summary>
		/// Rebuilds the map from scratch on every call rather than adding to the existing one, so
		/// repeated calls never grow the table and give the same contents as long as
		/// UnregisterClient returns the same strings. It takes no input and returns nothing. Its
		/// only effects are the new dictionary stored in dataDisposed and whatever UnregisterClient
		/// itself does on each of its 223 calls.
		/// </summary>
		static void EditAction()
		{
			// Creating a new instance before filling it drops all entries from any earlier map,
			// and code still holding the old reference keeps reading the old contents. The
			// dictionary uses the default string comparer, so key matching is ordinal and
			// case-sensitive.
			dataDisposed = new Dictionary<string, int>();
			// Each statement pairs the string UnregisterClient returns for an integer with a code
			// written as a literal; the code is not derived from the integer argument. The indexer
			// setter adds a new key or silently overwrites an existing one, so duplicates never
			// throw. A null key would throw ArgumentNullException and stop the build partway,
			// leaving dataDisposed with only the entries written before it.
			dataDisposed[ToolbarType.UnregisterClient(30922)] = 0;
			dataDisposed[ToolbarType.UnregisterClient(30933)] = 1;
			// The argument 31129 is passed again later, with code 140. If UnregisterClient maps
			// equal arguments to equal strings, that later write replaces this one, so a lookup of
			// that string yields 140 and no key ends up mapped to 13.
			dataDisposed[ToolbarType.UnregisterClient(30946)] = 2;
			dataDisposed[ToolbarType.UnregisterClient(30963)] = 3;
			dataDisposed[ToolbarType.UnregisterClient(30984)] = 4;
			dataDisposed[ToolbarType.UnregisterClient(30997)] = 5;
			dataDisposed[ToolbarType.UnregisterClient(31012)] = 6;
			dataDisposed[ToolbarType.UnregisterClient(31807)] = 7;
			dataDisposed[ToolbarType.UnregisterClient(31052)] = 8;
			dataDisposed[ToolbarType.UnregisterClient(31071)] = 9;
			dataDisposed[ToolbarType.UnregisterClient(31092)] = 10;
			dataDisposed[ToolbarType.UnregisterClient(31109)] = 11;
			dataDisposed[ToolbarType.UnregisterClient(31118)] = 12;
			dataDisposed[ToolbarType.UnregisterClient(31129)] = 13;
			dataDisposed[ToolbarType.UnregisterClient(31142)] = 14;
			dataDisposed[ToolbarType.UnregisterClient(31155)] = 15;
			dataDisposed[ToolbarType.UnregisterClient(31166)] = 16;
			dataDisposed[ToolbarType.UnregisterClient(31175)] = 17;
			dataDisposed[ToolbarType.UnregisterClient(31182)] = 18;
			dataDisposed[ToolbarType.UnregisterClient(31189)] = 19;
			dataDisposed[ToolbarType.UnregisterClient(31200)] = 20;
			dataDisposed[ToolbarType.UnregisterClient(31209)] = 21;
			dataDisposed[ToolbarType.UnregisterClient(31218)] = 22;
			dataDisposed[ToolbarType.UnregisterClient(31225)] = 23;
			dataDisposed[ToolbarType.UnregisterClient(31236)] = 24;
			dataDisposed[ToolbarType.UnregisterClient(31247)] = 25;
			dataDisposed[ToolbarType.UnregisterClient(31256)] = 26;
			dataDisposed[ToolbarType.UnregisterClient(31267)] = 27;
			dataDisposed[ToolbarType.UnregisterClient(31286)] = 28;
			dataDisposed[ToolbarType.UnregisterClient(31295)] = 29;
			dataDisposed[ToolbarType.UnregisterClient(31306)] = 30;
			dataDisposed[ToolbarType.UnregisterClient(31321)] = 31;
			dataDisposed[ToolbarType.UnregisterClient(31338)] = 32;
			dataDisposed[ToolbarType.UnregisterClient(31343)] = 33;
			dataDisposed[ToolbarType.UnregisterClient(31346)] = 34;
			dataDisposed[ToolbarType.UnregisterClient(31349)] = 35;
			dataDisposed[ToolbarType.UnregisterClient(31352)] = 36;
			dataDisposed[ToolbarType.UnregisterClient(31355)] = 37;
			dataDisposed[ToolbarType.UnregisterClient(31358)] = 38;
			dataDisposed[ToolbarType.UnregisterClient(31361)] = 39;
			// The arguments are not in ascending order; here 166 sits among values above 31000.
			// Codes therefore follow the order of these statements, not the numeric order of the
			// arguments. Changing a literal code changes what every lookup of that string returns.
			dataDisposed[ToolbarType.UnregisterClient(166)] = 40;
			dataDisposed[ToolbarType.UnregisterClient(31364)] = 41;
			dataDisposed[ToolbarType.UnregisterClient(31367)] = 42;
			dataDisposed[ToolbarType.UnregisterClient(31370)] = 43;
			dataDisposed[ToolbarType.UnregisterClient(31373)] = 44;
			dataDisposed[ToolbarType.UnregisterClient(31376)] = 45;
			dataDisposed[ToolbarType.UnregisterClient(31379)] = 46;
			dataDisposed[ToolbarType.UnregisterClient(31382)] = 47;
			dataDisposed[ToolbarType.UnregisterClient(31385)] = 48;
			dataDisposed[ToolbarType.UnregisterClient(31388)] = 49;
			dataDisposed[ToolbarType.UnregisterClient(31391)] = 50;
			dataDisposed[ToolbarType.UnregisterClient(31394)] = 51;
			dataDisposed[ToolbarType.UnregisterClient(31397)] = 52;
			dataDisposed[ToolbarType.UnregisterClient(31400)] = 53;
			// Another small argument (163) amid the larger ones; like the others, its entry gets
			// the code written on this line.
			dataDisposed[ToolbarType.UnregisterClient(163)] = 54;
			dataDisposed[ToolbarType.UnregisterClient(31403)] = 55;
			dataDisposed[ToolbarType.UnregisterClient(31406)] = 56;
			dataDisposed[ToolbarType.UnregisterClient(31409)] = 57;
			dataDisposed[ToolbarType.UnregisterClient(31412)] = 58;
			dataDisposed[ToolbarType.UnregisterClient(31415)] = 59;
			dataDisposed[ToolbarType.UnregisterClient(31438)] = 60;
			dataDisposed[ToolbarType.UnregisterClient(31457)] = 61;
			dataDisposed[ToolbarType.UnregisterClient(31482)] = 62;
			dataDisposed[ToolbarType.UnregisterClient(31505)] = 63;
			dataDisposed[ToolbarType.UnregisterClient(32229)] = 64;
			dataDisposed[ToolbarType.UnregisterClient(31545)] = 65;
			dataDisposed[ToolbarType.UnregisterClient(31548)] = 66;
			dataDisposed[ToolbarType.UnregisterClient(31551)] = 67;
			dataDisposed[ToolbarType.UnregisterClient(31554)] = 68;
			dataDisposed[ToolbarType.UnregisterClient(31557)] = 69;
			dataDisposed[ToolbarType.UnregisterClient(31560)] = 70;
			dataDisposed[ToolbarType.UnregisterClient(31563)] = 71;
			dataDisposed[ToolbarType.UnregisterClient(31566)] = 72;
			dataDisposed[ToolbarType.UnregisterClient(31569)] = 73;
			dataDisposed[ToolbarType.UnregisterClient(31572)] = 74;
			dataDisposed[ToolbarType.UnregisterClient(31575)] = 75;
			dataDisposed[ToolbarType.UnregisterClient(31578)] = 76;
			dataDisposed[ToolbarType.UnregisterClient(31581)] = 77;
			dataDisposed[ToolbarType.UnregisterClient(31584)] = 78;
			dataDisposed[ToolbarType.UnregisterClient(31587)] = 79;
			dataDisposed[ToolbarType.UnregisterClient(31590)] = 80;
			dataDisposed[ToolbarType.UnregisterClient(31593)] = 81;
			dataDisposed[ToolbarType.UnregisterClient(31596)] = 82;
			dataDisposed[ToolbarType.UnregisterClient(31599)] = 83;
			dataDisposed[ToolbarType.UnregisterClient(31602)] = 84;
			dataDisposed[ToolbarType.UnregisterClient(31605)] = 85;
			dataDisposed[ToolbarType.UnregisterClient(31608)] = 86;
			dataDisposed[ToolbarType.UnregisterClient(31611)] = 87;
			dataDisposed[ToolbarType.UnregisterClient(31614)] = 88;
			dataDisposed[ToolbarType.UnregisterClient(31617)] = 89;
			dataDisposed[ToolbarType.UnregisterClient(31620)] = 90;
			dataDisposed[ToolbarType.UnregisterClient(31623)] = 91;
			dataDisposed[ToolbarType.UnregisterClient(31642)] = 92;
			dataDisposed[ToolbarType.UnregisterClient(31649)] = 93;
			dataDisposed[ToolbarType.UnregisterClient(31670)] = 94;
			// 32041 is passed here with code 95 and again with 97, 109, 111, 112, 117 and 125.
			// With repeatable results from UnregisterClient, each of those writes overwrites the
			// previous one, so the single key ends with 125. Codes 95, 97, 109, 111, 112 and 117
			// are then held by no key at all.
			dataDisposed[ToolbarType.UnregisterClient(32041)] = 95;
			dataDisposed[ToolbarType.UnregisterClient(38015)] = 96;
			dataDisposed[ToolbarType.UnregisterClient(32041)] = 97;
			dataDisposed[ToolbarType.UnregisterClient(32054)] = 98;
			dataDisposed[ToolbarType.UnregisterClient(31762)] = 99;
			dataDisposed[ToolbarType.UnregisterClient(32083)] = 100;
			dataDisposed[ToolbarType.UnregisterClient(32164)] = 101;
			dataDisposed[ToolbarType.UnregisterClient(31961)] = 102;
			dataDisposed[ToolbarType.UnregisterClient(31974)] = 103;
			dataDisposed[ToolbarType.UnregisterClient(32251)] = 104;
			dataDisposed[ToolbarType.UnregisterClient(32181)] = 105;
			dataDisposed[ToolbarType.UnregisterClient(33275)] = 106;
			dataDisposed[ToolbarType.UnregisterClient(31882)] = 107;
			dataDisposed[ToolbarType.UnregisterClient(32483)] = 108;
			dataDisposed[ToolbarType.UnregisterClient(32041)] = 109;
			dataDisposed[ToolbarType.UnregisterClient(33388)] = 110;
			dataDisposed[ToolbarType.UnregisterClient(32041)] = 111;
			dataDisposed[ToolbarType.UnregisterClient(32041)] = 112;
			dataDisposed[ToolbarType.UnregisterClient(31526)] = 113;
			dataDisposed[ToolbarType.UnregisterClient(31031)] = 114;
			dataDisposed[ToolbarType.UnregisterClient(31830)] = 115;
			dataDisposed[ToolbarType.UnregisterClient(32108)] = 116;
			dataDisposed[ToolbarType.UnregisterClient(32041)] = 117;
			dataDisposed[ToolbarType.UnregisterClient(31948)] = 118;
			dataDisposed[ToolbarType.UnregisterClient(32416)] = 119;
			dataDisposed[ToolbarType.UnregisterClient(32272)] = 120;
			dataDisposed[ToolbarType.UnregisterClient(32636)] = 121;
			dataDisposed[ToolbarType.UnregisterClient(33740)] = 122;
			dataDisposed[ToolbarType.UnregisterClient(31909)] = 123;
			dataDisposed[ToolbarType.UnregisterClient(32561)] = 124;
			// This is the last write that uses 32041, so 125 is the code that survives for that
			// key. Adding another 32041 line below this one would move the surviving code again.
			dataDisposed[ToolbarType.UnregisterClient(32041)] = 125;
			dataDisposed[ToolbarType.UnregisterClient(33853)] = 126;
			dataDisposed[ToolbarType.UnregisterClient(33369)] = 127;
			dataDisposed[ToolbarType.UnregisterClient(31691)] = 128;
			dataDisposed[ToolbarType.UnregisterClient(31712)] = 129;
			dataDisposed[ToolbarType.UnregisterClient(31721)] = 130;
			dataDisposed[ToolbarType.UnregisterClient(31790)] = 131;
			dataDisposed[ToolbarType.UnregisterClient(31755)] = 132;
			dataDisposed[ToolbarType.UnregisterClient(32741)] = 133;
			dataDisposed[ToolbarType.UnregisterClient(31775)] = 134;
			dataDisposed[ToolbarType.UnregisterClient(32326)] = 135;
			dataDisposed[ToolbarType.UnregisterClient(32917)] = 136;
			dataDisposed[ToolbarType.UnregisterClient(32434)] = 137;
			dataDisposed[ToolbarType.UnregisterClient(31855)] = 138;
			dataDisposed[ToolbarType.UnregisterClient(32610)] = 139;
			// This is the second use of 31129; the first one wrote 13. As the later assignment,
			// code 140 is the one that lookups of that string return.
			dataDisposed[ToolbarType.UnregisterClient(31129)] = 140;
			dataDisposed[ToolbarType.UnregisterClient(32834)] = 141;
			dataDisposed[ToolbarType.UnregisterClient(32283)] = 142;
			dataDisposed[ToolbarType.UnregisterClient(32760)] = 143;
			dataDisposed[ToolbarType.UnregisterClient(32677)] = 144;
			dataDisposed[ToolbarType.UnregisterClient(32811)] = 145;
			dataDisposed[ToolbarType.UnregisterClient(32890)] = 146;
			dataDisposed[ToolbarType.UnregisterClient(32240)] = 147;
			dataDisposed[ToolbarType.UnregisterClient(32631)] = 148;
			dataDisposed[ToolbarType.UnregisterClient(32022)] = 149;
			dataDisposed[ToolbarType.UnregisterClient(31993)] = 150;
			dataDisposed[ToolbarType.UnregisterClient(32352)] = 151;
			dataDisposed[ToolbarType.UnregisterClient(32587)] = 152;
			dataDisposed[ToolbarType.UnregisterClient(32488)] = 153;
			dataDisposed[ToolbarType.UnregisterClient(32135)] = 154;
			dataDisposed[ToolbarType.UnregisterClient(32707)] = 155;
			dataDisposed[ToolbarType.UnregisterClient(32662)] = 156;
			dataDisposed[ToolbarType.UnregisterClient(32784)] = 157;
			dataDisposed[ToolbarType.UnregisterClient(32204)] = 158;
			dataDisposed[ToolbarType.UnregisterClient(32991)] = 159;
			dataDisposed[ToolbarType.UnregisterClient(32936)] = 160;
			dataDisposed[ToolbarType.UnregisterClient(32949)] = 161;
			dataDisposed[ToolbarType.UnregisterClient(33015)] = 162;
			dataDisposed[ToolbarType.UnregisterClient(32972)] = 163;
			dataDisposed[ToolbarType.UnregisterClient(33004)] = 164;
			dataDisposed[ToolbarType.UnregisterClient(32429)] = 165;
			dataDisposed[ToolbarType.UnregisterClient(33028)] = 166;
			dataDisposed[ToolbarType.UnregisterClient(33100)] = 167;
			dataDisposed[ToolbarType.UnregisterClient(33045)] = 168;
			dataDisposed[ToolbarType.UnregisterClient(33058)] = 169;
			dataDisposed[ToolbarType.UnregisterClient(33081)] = 170;
			dataDisposed[ToolbarType.UnregisterClient(33168)] = 171;
			dataDisposed[ToolbarType.UnregisterClient(33113)] = 172;
			dataDisposed[ToolbarType.UnregisterClient(33126)] = 173;
			dataDisposed[ToolbarType.UnregisterClient(33149)] = 174;
			dataDisposed[ToolbarType.UnregisterClient(32655)] = 175;
			dataDisposed[ToolbarType.UnregisterClient(33181)] = 176;
			dataDisposed[ToolbarType.UnregisterClient(33249)] = 177;
			dataDisposed[ToolbarType.UnregisterClient(33194)] = 178;
			dataDisposed[ToolbarType.UnregisterClient(33207)] = 179;
			dataDisposed[ToolbarType.UnregisterClient(33262)] = 180;
			dataDisposed[ToolbarType.UnregisterClient(33230)] = 181;
			dataDisposed[ToolbarType.UnregisterClient(32873)] = 182;
			dataDisposed[ToolbarType.UnregisterClient(32470)] = 183;
			dataDisposed[ToolbarType.UnregisterClient(33343)] = 184;
			dataDisposed[ToolbarType.UnregisterClient(33288)] = 185;
			dataDisposed[ToolbarType.UnregisterClient(33301)] = 186;
			dataDisposed[ToolbarType.UnregisterClient(33324)] = 187;
			dataDisposed[ToolbarType.UnregisterClient(33356)] = 188;
			dataDisposed[ToolbarType.UnregisterClient(32696)] = 189;
			dataDisposed[ToolbarType.UnregisterClient(32566)] = 190;
			dataDisposed[ToolbarType.UnregisterClient(33456)] = 191;
			dataDisposed[ToolbarType.UnregisterClient(33401)] = 192;
			dataDisposed[ToolbarType.UnregisterClient(33414)] = 193;
			dataDisposed[ToolbarType.UnregisterClient(33480)] = 194;
			dataDisposed[ToolbarType.UnregisterClient(33437)] = 195;
			dataDisposed[ToolbarType.UnregisterClient(33469)] = 196;
			dataDisposed[ToolbarType.UnregisterClient(32513)] = 197;
			dataDisposed[ToolbarType.UnregisterClient(33493)] = 198;
			dataDisposed[ToolbarType.UnregisterClient(33565)] = 199;
			dataDisposed[ToolbarType.UnregisterClient(33510)] = 200;
			dataDisposed[ToolbarType.UnregisterClient(33523)] = 201;
			dataDisposed[ToolbarType.UnregisterClient(33546)] = 202;
			dataDisposed[ToolbarType.UnregisterClient(33633)] = 203;
			dataDisposed[ToolbarType.UnregisterClient(33578)] = 204;
			dataDisposed[ToolbarType.UnregisterClient(33591)] = 205;
			dataDisposed[ToolbarType.UnregisterClient(33614)] = 206;
			dataDisposed[ToolbarType.UnregisterClient(32866)] = 207;
			dataDisposed[ToolbarType.UnregisterClient(33646)] = 208;
			dataDisposed[ToolbarType.UnregisterClient(33714)] = 209;
			dataDisposed[ToolbarType.UnregisterClient(33659)] = 210;
			dataDisposed[ToolbarType.UnregisterClient(33672)] = 211;
			dataDisposed[ToolbarType.UnregisterClient(33727)] = 212;
			dataDisposed[ToolbarType.UnregisterClient(33695)] = 213;
			dataDisposed[ToolbarType.UnregisterClient(32728)] = 214;
			dataDisposed[ToolbarType.UnregisterClient(32548)] = 215;
			dataDisposed[ToolbarType.UnregisterClient(33808)] = 216;
			dataDisposed[ToolbarType.UnregisterClient(33753)] = 217;
			dataDisposed[ToolbarType.UnregisterClient(33766)] = 218;
			dataDisposed[ToolbarType.UnregisterClient(33789)] = 219;
			dataDisposed[ToolbarType.UnregisterClient(33821)] = 220;
			dataDisposed[ToolbarType.UnregisterClient(32773)] = 221;
			// This is the last entry and the highest code, 222. Assuming repeatable results from
			// UnregisterClient, the seven overwritten assignments traced above leave at most 216
			// keys, with values from 0 to 222 and gaps where codes were overwritten. The codes are
			// literals, not counters, so a new line placed anywhere leaves the other codes
			// unchanged. It must still use an unused code, or two strings will share one value.
			dataDisposed[ToolbarType.UnregisterClient(33834)] = 222;
		}
	}
}
