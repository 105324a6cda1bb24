/*
 * Fills the static childVariable field of the partial EmulatorOptions class with a new table that
 * maps strings to small integer codes. Each key is the string that AspectEventArgs.AddConnection
 * returns for a fixed numeric argument. Each value is a code from 0 to 94 or from 129 to 222, and
 * most codes are reached through two different keys. Assigning a new dictionary replaces the field
 * rather than editing it, so any reader of childVariable sees these entries only once
 * IncreaseServer has run. Until then the field keeps whatever value it held before.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class EmulatorOptions : ControlList
	{

		/// <summary>
		/// Builds the lookup table in one pass of indexer writes and returns nothing. Its only
		/// effect is the new dictionary left in childVariable. A repeat call builds a fresh table
		/// with the same contents. Code that kept the previous reference goes on holding the
		/// previous dictionary, not the new one.
		/// </summary>
		private static void IncreaseServer()
		{
			// The table is built with the default string comparer, so keys compare by exact,
			// case-sensitive content. Two returned strings that differ only in letter case become
			// separate entries. The dictionary is stored in the field before any entry is written,
			// so a reader on another thread could see it partly filled.
			childVariable = new Dictionary<string, int>();
			{
				// Each write uses the indexer, not Add. A key that is already present has its
				// value replaced instead of raising an exception, so when two calls yield the same
				// string, the write lower in this block decides the stored code. Moving a line up
				// or down can therefore change what a lookup returns. The arguments passed to
				// AddConnection are fixed here and chosen per entry, and this block never computes
				// them.
				childVariable[AspectEventArgs.AddConnection(30922)] = 0;
				childVariable[AspectEventArgs.AddConnection(30933)] = 1;
				// Codes can be shared. AddConnection(38024) here and AddConnection(30946) on the
				// next line both store 2, so a lookup with either returned string yields 2. Codes
				// 0 and 1 above each have a single key.
				childVariable[AspectEventArgs.AddConnection(38024)] = 2;
				childVariable[AspectEventArgs.AddConnection(30946)] = 2;
				childVariable[AspectEventArgs.AddConnection(30963)] = 3;
				childVariable[AspectEventArgs.AddConnection(38043)] = 4;
				childVariable[AspectEventArgs.AddConnection(30984)] = 4;
				// Codes 5 and 6 have one key each. Sharing a code is a per-entry choice, not a
				// rule the table enforces.
				childVariable[AspectEventArgs.AddConnection(30997)] = 5;
				childVariable[AspectEventArgs.AddConnection(31012)] = 6;
				childVariable[AspectEventArgs.AddConnection(38066)] = 7;
				childVariable[AspectEventArgs.AddConnection(31807)] = 7;
				childVariable[AspectEventArgs.AddConnection(31052)] = 8;
				childVariable[AspectEventArgs.AddConnection(31071)] = 9;
				childVariable[AspectEventArgs.AddConnection(38083)] = 10;
				childVariable[AspectEventArgs.AddConnection(31092)] = 10;
				childVariable[AspectEventArgs.AddConnection(31109)] = 11;
				childVariable[AspectEventArgs.AddConnection(31118)] = 12;
				// Code 13 is first given two keys, here and on the next line. Argument 31129 on
				// the following line appears again far below with code 141. If AddConnection
				// returns equal strings for equal arguments, that later write replaces 13 for that
				// key, leaving 13 reachable only through AddConnection(32855).
				childVariable[AspectEventArgs.AddConnection(32855)] = 13;
				childVariable[AspectEventArgs.AddConnection(31129)] = 13;
				// The codes from 14 to 31 each get a single key.
				childVariable[AspectEventArgs.AddConnection(31142)] = 14;
				childVariable[AspectEventArgs.AddConnection(31155)] = 15;
				childVariable[AspectEventArgs.AddConnection(31166)] = 16;
				childVariable[AspectEventArgs.AddConnection(31175)] = 17;
				childVariable[AspectEventArgs.AddConnection(31182)] = 18;
				childVariable[AspectEventArgs.AddConnection(31189)] = 19;
				childVariable[AspectEventArgs.AddConnection(31200)] = 20;
				childVariable[AspectEventArgs.AddConnection(31209)] = 21;
				childVariable[AspectEventArgs.AddConnection(31218)] = 22;
				childVariable[AspectEventArgs.AddConnection(31225)] = 23;
				childVariable[AspectEventArgs.AddConnection(31236)] = 24;
				childVariable[AspectEventArgs.AddConnection(31247)] = 25;
				childVariable[AspectEventArgs.AddConnection(31256)] = 26;
				childVariable[AspectEventArgs.AddConnection(31267)] = 27;
				childVariable[AspectEventArgs.AddConnection(31286)] = 28;
				childVariable[AspectEventArgs.AddConnection(31295)] = 29;
				childVariable[AspectEventArgs.AddConnection(31306)] = 30;
				childVariable[AspectEventArgs.AddConnection(31321)] = 31;
				// From here to 58 the codes come in pairs, each reached by one argument in the
				// 37000 to 38000 range and one in the 31000 range. For example, both
				// AddConnection(38108) and AddConnection(31338) store 32.
				childVariable[AspectEventArgs.AddConnection(38108)] = 32;
				childVariable[AspectEventArgs.AddConnection(31338)] = 32;
				childVariable[AspectEventArgs.AddConnection(38127)] = 33;
				childVariable[AspectEventArgs.AddConnection(31343)] = 33;
				childVariable[AspectEventArgs.AddConnection(38138)] = 34;
				childVariable[AspectEventArgs.AddConnection(31346)] = 34;
				childVariable[AspectEventArgs.AddConnection(38147)] = 35;
				childVariable[AspectEventArgs.AddConnection(31349)] = 35;
				childVariable[AspectEventArgs.AddConnection(37788)] = 36;
				childVariable[AspectEventArgs.AddConnection(31352)] = 36;
				childVariable[AspectEventArgs.AddConnection(38154)] = 37;
				childVariable[AspectEventArgs.AddConnection(31355)] = 37;
				childVariable[AspectEventArgs.AddConnection(38169)] = 38;
				childVariable[AspectEventArgs.AddConnection(31358)] = 38;
				childVariable[AspectEventArgs.AddConnection(38176)] = 39;
				childVariable[AspectEventArgs.AddConnection(31361)] = 39;
				childVariable[AspectEventArgs.AddConnection(38187)] = 40;
				// Argument 166 is far smaller than its neighbours but is handled the same way. Its
				// returned string maps to 40, the same code as AddConnection(38187).
				childVariable[AspectEventArgs.AddConnection(166)] = 40;
				childVariable[AspectEventArgs.AddConnection(38194)] = 41;
				childVariable[AspectEventArgs.AddConnection(31364)] = 41;
				childVariable[AspectEventArgs.AddConnection(38203)] = 42;
				childVariable[AspectEventArgs.AddConnection(31367)] = 42;
				childVariable[AspectEventArgs.AddConnection(38216)] = 43;
				childVariable[AspectEventArgs.AddConnection(31370)] = 43;
				childVariable[AspectEventArgs.AddConnection(38227)] = 44;
				childVariable[AspectEventArgs.AddConnection(31373)] = 44;
				childVariable[AspectEventArgs.AddConnection(38240)] = 45;
				childVariable[AspectEventArgs.AddConnection(31376)] = 45;
				childVariable[AspectEventArgs.AddConnection(38245)] = 46;
				childVariable[AspectEventArgs.AddConnection(31379)] = 46;
				childVariable[AspectEventArgs.AddConnection(38250)] = 47;
				childVariable[AspectEventArgs.AddConnection(31382)] = 47;
				childVariable[AspectEventArgs.AddConnection(38265)] = 48;
				childVariable[AspectEventArgs.AddConnection(31385)] = 48;
				childVariable[AspectEventArgs.AddConnection(38270)] = 49;
				childVariable[AspectEventArgs.AddConnection(31388)] = 49;
				childVariable[AspectEventArgs.AddConnection(38281)] = 50;
				childVariable[AspectEventArgs.AddConnection(31391)] = 50;
				childVariable[AspectEventArgs.AddConnection(38288)] = 51;
				childVariable[AspectEventArgs.AddConnection(31394)] = 51;
				childVariable[AspectEventArgs.AddConnection(38299)] = 52;
				childVariable[AspectEventArgs.AddConnection(31397)] = 52;
				childVariable[AspectEventArgs.AddConnection(38306)] = 53;
				childVariable[AspectEventArgs.AddConnection(31400)] = 53;
				childVariable[AspectEventArgs.AddConnection(38321)] = 54;
				// As with 166 above, argument 163 stores 54, sharing that code with
				// AddConnection(38321).
				childVariable[AspectEventArgs.AddConnection(163)] = 54;
				childVariable[AspectEventArgs.AddConnection(37739)] = 55;
				childVariable[AspectEventArgs.AddConnection(31403)] = 55;
				childVariable[AspectEventArgs.AddConnection(38334)] = 56;
				childVariable[AspectEventArgs.AddConnection(31406)] = 56;
				childVariable[AspectEventArgs.AddConnection(38339)] = 57;
				childVariable[AspectEventArgs.AddConnection(31409)] = 57;
				childVariable[AspectEventArgs.AddConnection(38346)] = 58;
				childVariable[AspectEventArgs.AddConnection(31412)] = 58;
				// Code 59 has only this one key. The pairing resumes at 60, and 61 and 63 are
				// again single.
				childVariable[AspectEventArgs.AddConnection(31415)] = 59;
				childVariable[AspectEventArgs.AddConnection(38355)] = 60;
				childVariable[AspectEventArgs.AddConnection(31438)] = 60;
				childVariable[AspectEventArgs.AddConnection(31457)] = 61;
				childVariable[AspectEventArgs.AddConnection(38374)] = 62;
				childVariable[AspectEventArgs.AddConnection(31482)] = 62;
				childVariable[AspectEventArgs.AddConnection(31505)] = 63;
				childVariable[AspectEventArgs.AddConnection(38401)] = 64;
				childVariable[AspectEventArgs.AddConnection(32229)] = 64;
				childVariable[AspectEventArgs.AddConnection(38420)] = 65;
				childVariable[AspectEventArgs.AddConnection(31545)] = 65;
				childVariable[AspectEventArgs.AddConnection(38431)] = 66;
				childVariable[AspectEventArgs.AddConnection(31548)] = 66;
				childVariable[AspectEventArgs.AddConnection(38440)] = 67;
				childVariable[AspectEventArgs.AddConnection(31551)] = 67;
				childVariable[AspectEventArgs.AddConnection(38447)] = 68;
				childVariable[AspectEventArgs.AddConnection(31554)] = 68;
				childVariable[AspectEventArgs.AddConnection(38458)] = 69;
				childVariable[AspectEventArgs.AddConnection(31557)] = 69;
				childVariable[AspectEventArgs.AddConnection(38473)] = 70;
				childVariable[AspectEventArgs.AddConnection(31560)] = 70;
				childVariable[AspectEventArgs.AddConnection(38480)] = 71;
				childVariable[AspectEventArgs.AddConnection(31563)] = 71;
				childVariable[AspectEventArgs.AddConnection(38491)] = 72;
				childVariable[AspectEventArgs.AddConnection(31566)] = 72;
				childVariable[AspectEventArgs.AddConnection(38498)] = 73;
				childVariable[AspectEventArgs.AddConnection(31569)] = 73;
				childVariable[AspectEventArgs.AddConnection(38507)] = 74;
				childVariable[AspectEventArgs.AddConnection(31572)] = 74;
				childVariable[AspectEventArgs.AddConnection(38516)] = 75;
				childVariable[AspectEventArgs.AddConnection(31575)] = 75;
				childVariable[AspectEventArgs.AddConnection(38527)] = 76;
				childVariable[AspectEventArgs.AddConnection(31578)] = 76;
				// AddConnection(32631) first stores 77 here. The same argument is written again
				// further down with 149. If the two calls return the same string, 149 is the value
				// that remains, and 77 stays reachable through AddConnection(31581).
				childVariable[AspectEventArgs.AddConnection(32631)] = 77;
				childVariable[AspectEventArgs.AddConnection(31581)] = 77;
				childVariable[AspectEventArgs.AddConnection(38540)] = 78;
				childVariable[AspectEventArgs.AddConnection(31584)] = 78;
				childVariable[AspectEventArgs.AddConnection(38545)] = 79;
				childVariable[AspectEventArgs.AddConnection(31587)] = 79;
				childVariable[AspectEventArgs.AddConnection(37717)] = 80;
				childVariable[AspectEventArgs.AddConnection(31590)] = 80;
				childVariable[AspectEventArgs.AddConnection(38560)] = 81;
				childVariable[AspectEventArgs.AddConnection(31593)] = 81;
				childVariable[AspectEventArgs.AddConnection(38571)] = 82;
				childVariable[AspectEventArgs.AddConnection(31596)] = 82;
				childVariable[AspectEventArgs.AddConnection(38578)] = 83;
				childVariable[AspectEventArgs.AddConnection(31599)] = 83;
				childVariable[AspectEventArgs.AddConnection(38589)] = 84;
				childVariable[AspectEventArgs.AddConnection(31602)] = 84;
				childVariable[AspectEventArgs.AddConnection(38596)] = 85;
				childVariable[AspectEventArgs.AddConnection(31605)] = 85;
				childVariable[AspectEventArgs.AddConnection(38611)] = 86;
				childVariable[AspectEventArgs.AddConnection(31608)] = 86;
				childVariable[AspectEventArgs.AddConnection(38624)] = 87;
				childVariable[AspectEventArgs.AddConnection(31611)] = 87;
				childVariable[AspectEventArgs.AddConnection(38635)] = 88;
				childVariable[AspectEventArgs.AddConnection(31614)] = 88;
				childVariable[AspectEventArgs.AddConnection(38640)] = 89;
				childVariable[AspectEventArgs.AddConnection(31617)] = 89;
				childVariable[AspectEventArgs.AddConnection(38647)] = 90;
				childVariable[AspectEventArgs.AddConnection(31620)] = 90;
				// Codes 91, 92 and 93 each have one key.
				childVariable[AspectEventArgs.AddConnection(31623)] = 91;
				childVariable[AspectEventArgs.AddConnection(31642)] = 92;
				childVariable[AspectEventArgs.AddConnection(31649)] = 93;
				childVariable[AspectEventArgs.AddConnection(38656)] = 94;
				childVariable[AspectEventArgs.AddConnection(31670)] = 94;
				// The codes jump from 94 to 129, and no entry in this block stores any value from
				// 95 through 128. A caller mapping codes back to keys will find nothing in that
				// range.
				childVariable[AspectEventArgs.AddConnection(38671)] = 129;
				childVariable[AspectEventArgs.AddConnection(31691)] = 129;
				childVariable[AspectEventArgs.AddConnection(38688)] = 130;
				childVariable[AspectEventArgs.AddConnection(31712)] = 130;
				childVariable[AspectEventArgs.AddConnection(37616)] = 131;
				childVariable[AspectEventArgs.AddConnection(31721)] = 131;
				childVariable[AspectEventArgs.AddConnection(31738)] = 132;
				childVariable[AspectEventArgs.AddConnection(31790)] = 132;
				childVariable[AspectEventArgs.AddConnection(37599)] = 133;
				childVariable[AspectEventArgs.AddConnection(31755)] = 133;
				childVariable[AspectEventArgs.AddConnection(31762)] = 134;
				childVariable[AspectEventArgs.AddConnection(32741)] = 134;
				childVariable[AspectEventArgs.AddConnection(38701)] = 135;
				childVariable[AspectEventArgs.AddConnection(31775)] = 135;
				childVariable[AspectEventArgs.AddConnection(38710)] = 136;
				childVariable[AspectEventArgs.AddConnection(32326)] = 136;
				childVariable[AspectEventArgs.AddConnection(38725)] = 137;
				childVariable[AspectEventArgs.AddConnection(32917)] = 137;
				childVariable[AspectEventArgs.AddConnection(38736)] = 138;
				childVariable[AspectEventArgs.AddConnection(32434)] = 138;
				childVariable[AspectEventArgs.AddConnection(38747)] = 139;
				childVariable[AspectEventArgs.AddConnection(31855)] = 139;
				childVariable[AspectEventArgs.AddConnection(38766)] = 140;
				// AddConnection(32610) stores 140 here and is written again with 184 further down.
				// With equal strings for equal arguments, the later 184 replaces 140 and leaves
				// 140 reachable through AddConnection(38766).
				childVariable[AspectEventArgs.AddConnection(32610)] = 140;
				childVariable[AspectEventArgs.AddConnection(38785)] = 141;
				// This is the second write for argument 31129, which first stored 13. With equal
				// returned strings, the key now maps to 141, the same code as
				// AddConnection(38785).
				childVariable[AspectEventArgs.AddConnection(31129)] = 141;
				childVariable[AspectEventArgs.AddConnection(38800)] = 142;
				childVariable[AspectEventArgs.AddConnection(32834)] = 142;
				childVariable[AspectEventArgs.AddConnection(38821)] = 143;
				childVariable[AspectEventArgs.AddConnection(32283)] = 143;
				// Codes 144 and 145 each have one key, which breaks the paired pattern around
				// them.
				childVariable[AspectEventArgs.AddConnection(32760)] = 144;
				childVariable[AspectEventArgs.AddConnection(32677)] = 145;
				childVariable[AspectEventArgs.AddConnection(38840)] = 146;
				childVariable[AspectEventArgs.AddConnection(32811)] = 146;
				childVariable[AspectEventArgs.AddConnection(37635)] = 147;
				childVariable[AspectEventArgs.AddConnection(32890)] = 147;
				// AddConnection(32873) stores 148 here and is written again with 183 further down.
				// If both calls return the same string, the lookup ends at 183, and 148 stays
				// reachable through AddConnection(32240).
				childVariable[AspectEventArgs.AddConnection(32873)] = 148;
				childVariable[AspectEventArgs.AddConnection(32240)] = 148;
				childVariable[AspectEventArgs.AddConnection(38853)] = 149;
				// This repeats argument 32631, which first stored 77. With equal returned strings,
				// the key now yields 149, shared with AddConnection(38853).
				childVariable[AspectEventArgs.AddConnection(32631)] = 149;
				childVariable[AspectEventArgs.AddConnection(37660)] = 150;
				childVariable[AspectEventArgs.AddConnection(32022)] = 150;
				childVariable[AspectEventArgs.AddConnection(32041)] = 151;
				childVariable[AspectEventArgs.AddConnection(31993)] = 151;
				// AddConnection(32728) stores 152 here and is repeated with 215 further down. With
				// equal returned strings, the final value is 215, and 152 remains reachable
				// through AddConnection(32352).
				childVariable[AspectEventArgs.AddConnection(32728)] = 152;
				childVariable[AspectEventArgs.AddConnection(32352)] = 152;
				childVariable[AspectEventArgs.AddConnection(37582)] = 153;
				childVariable[AspectEventArgs.AddConnection(32587)] = 153;
				childVariable[AspectEventArgs.AddConnection(38878)] = 154;
				childVariable[AspectEventArgs.AddConnection(32488)] = 154;
				childVariable[AspectEventArgs.AddConnection(37765)] = 155;
				childVariable[AspectEventArgs.AddConnection(32135)] = 155;
				childVariable[AspectEventArgs.AddConnection(32164)] = 156;
				childVariable[AspectEventArgs.AddConnection(32707)] = 156;
				childVariable[AspectEventArgs.AddConnection(38901)] = 157;
				childVariable[AspectEventArgs.AddConnection(32662)] = 157;
				childVariable[AspectEventArgs.AddConnection(38924)] = 158;
				childVariable[AspectEventArgs.AddConnection(32784)] = 158;
				childVariable[AspectEventArgs.AddConnection(38949)] = 159;
				childVariable[AspectEventArgs.AddConnection(32204)] = 159;
				childVariable[AspectEventArgs.AddConnection(38978)] = 160;
				childVariable[AspectEventArgs.AddConnection(32991)] = 160;
				childVariable[AspectEventArgs.AddConnection(38989)] = 161;
				childVariable[AspectEventArgs.AddConnection(32936)] = 161;
				childVariable[AspectEventArgs.AddConnection(39006)] = 162;
				childVariable[AspectEventArgs.AddConnection(32949)] = 162;
				childVariable[AspectEventArgs.AddConnection(39023)] = 163;
				childVariable[AspectEventArgs.AddConnection(33015)] = 163;
				childVariable[AspectEventArgs.AddConnection(39046)] = 164;
				childVariable[AspectEventArgs.AddConnection(32972)] = 164;
				childVariable[AspectEventArgs.AddConnection(39075)] = 165;
				childVariable[AspectEventArgs.AddConnection(33004)] = 165;
				childVariable[AspectEventArgs.AddConnection(39096)] = 166;
				childVariable[AspectEventArgs.AddConnection(32429)] = 166;
				childVariable[AspectEventArgs.AddConnection(39113)] = 167;
				childVariable[AspectEventArgs.AddConnection(33028)] = 167;
				childVariable[AspectEventArgs.AddConnection(39138)] = 168;
				childVariable[AspectEventArgs.AddConnection(33100)] = 168;
				childVariable[AspectEventArgs.AddConnection(39149)] = 169;
				childVariable[AspectEventArgs.AddConnection(33045)] = 169;
				childVariable[AspectEventArgs.AddConnection(39178)] = 170;
				childVariable[AspectEventArgs.AddConnection(33058)] = 170;
				childVariable[AspectEventArgs.AddConnection(39207)] = 171;
				childVariable[AspectEventArgs.AddConnection(33081)] = 171;
				childVariable[AspectEventArgs.AddConnection(39226)] = 172;
				childVariable[AspectEventArgs.AddConnection(33168)] = 172;
				childVariable[AspectEventArgs.AddConnection(39251)] = 173;
				childVariable[AspectEventArgs.AddConnection(33113)] = 173;
				childVariable[AspectEventArgs.AddConnection(39276)] = 174;
				childVariable[AspectEventArgs.AddConnection(33126)] = 174;
				childVariable[AspectEventArgs.AddConnection(39291)] = 175;
				childVariable[AspectEventArgs.AddConnection(33149)] = 175;
				childVariable[AspectEventArgs.AddConnection(39312)] = 176;
				childVariable[AspectEventArgs.AddConnection(32655)] = 176;
				childVariable[AspectEventArgs.AddConnection(39323)] = 177;
				childVariable[AspectEventArgs.AddConnection(33181)] = 177;
				childVariable[AspectEventArgs.AddConnection(39340)] = 178;
				childVariable[AspectEventArgs.AddConnection(33249)] = 178;
				childVariable[AspectEventArgs.AddConnection(39367)] = 179;
				childVariable[AspectEventArgs.AddConnection(33194)] = 179;
				childVariable[AspectEventArgs.AddConnection(39396)] = 180;
				childVariable[AspectEventArgs.AddConnection(33207)] = 180;
				childVariable[AspectEventArgs.AddConnection(37702)] = 181;
				childVariable[AspectEventArgs.AddConnection(33262)] = 181;
				childVariable[AspectEventArgs.AddConnection(37750)] = 182;
				childVariable[AspectEventArgs.AddConnection(33230)] = 182;
				childVariable[AspectEventArgs.AddConnection(39425)] = 183;
				// This is the second write for argument 32873, which stored 148 earlier. The key
				// now yields 183, shared with AddConnection(39425).
				childVariable[AspectEventArgs.AddConnection(32873)] = 183;
				// This repeats argument 32610, which first stored 140. With equal returned
				// strings, the key now yields 184, the same as AddConnection(32470) on the next
				// line.
				childVariable[AspectEventArgs.AddConnection(32610)] = 184;
				childVariable[AspectEventArgs.AddConnection(32470)] = 184;
				childVariable[AspectEventArgs.AddConnection(39440)] = 185;
				childVariable[AspectEventArgs.AddConnection(33343)] = 185;
				childVariable[AspectEventArgs.AddConnection(39461)] = 186;
				childVariable[AspectEventArgs.AddConnection(33288)] = 186;
				childVariable[AspectEventArgs.AddConnection(39480)] = 187;
				childVariable[AspectEventArgs.AddConnection(33301)] = 187;
				childVariable[AspectEventArgs.AddConnection(39505)] = 188;
				childVariable[AspectEventArgs.AddConnection(33324)] = 188;
				childVariable[AspectEventArgs.AddConnection(39530)] = 189;
				childVariable[AspectEventArgs.AddConnection(33356)] = 189;
				childVariable[AspectEventArgs.AddConnection(39551)] = 190;
				childVariable[AspectEventArgs.AddConnection(32696)] = 190;
				childVariable[AspectEventArgs.AddConnection(39578)] = 191;
				childVariable[AspectEventArgs.AddConnection(32566)] = 191;
				childVariable[AspectEventArgs.AddConnection(37832)] = 192;
				childVariable[AspectEventArgs.AddConnection(33456)] = 192;
				childVariable[AspectEventArgs.AddConnection(39603)] = 193;
				childVariable[AspectEventArgs.AddConnection(33401)] = 193;
				childVariable[AspectEventArgs.AddConnection(39622)] = 194;
				childVariable[AspectEventArgs.AddConnection(33414)] = 194;
				childVariable[AspectEventArgs.AddConnection(39647)] = 195;
				childVariable[AspectEventArgs.AddConnection(33480)] = 195;
				childVariable[AspectEventArgs.AddConnection(39674)] = 196;
				childVariable[AspectEventArgs.AddConnection(33437)] = 196;
				childVariable[AspectEventArgs.AddConnection(37683)] = 197;
				childVariable[AspectEventArgs.AddConnection(33469)] = 197;
				childVariable[AspectEventArgs.AddConnection(39701)] = 198;
				childVariable[AspectEventArgs.AddConnection(32513)] = 198;
				childVariable[AspectEventArgs.AddConnection(39724)] = 199;
				childVariable[AspectEventArgs.AddConnection(33493)] = 199;
				childVariable[AspectEventArgs.AddConnection(39747)] = 200;
				childVariable[AspectEventArgs.AddConnection(33565)] = 200;
				childVariable[AspectEventArgs.AddConnection(39770)] = 201;
				childVariable[AspectEventArgs.AddConnection(33510)] = 201;
				childVariable[AspectEventArgs.AddConnection(39797)] = 202;
				childVariable[AspectEventArgs.AddConnection(33523)] = 202;
				childVariable[AspectEventArgs.AddConnection(39824)] = 203;
				childVariable[AspectEventArgs.AddConnection(33546)] = 203;
				childVariable[AspectEventArgs.AddConnection(39851)] = 204;
				childVariable[AspectEventArgs.AddConnection(33633)] = 204;
				childVariable[AspectEventArgs.AddConnection(39874)] = 205;
				childVariable[AspectEventArgs.AddConnection(33578)] = 205;
				childVariable[AspectEventArgs.AddConnection(39899)] = 206;
				childVariable[AspectEventArgs.AddConnection(33591)] = 206;
				childVariable[AspectEventArgs.AddConnection(39922)] = 207;
				childVariable[AspectEventArgs.AddConnection(33614)] = 207;
				// Code 208 has a single key. The codes stay contiguous here, and 209 follows with
				// two keys.
				childVariable[AspectEventArgs.AddConnection(32866)] = 208;
				childVariable[AspectEventArgs.AddConnection(39937)] = 209;
				childVariable[AspectEventArgs.AddConnection(33646)] = 209;
				childVariable[AspectEventArgs.AddConnection(37722)] = 210;
				childVariable[AspectEventArgs.AddConnection(33714)] = 210;
				childVariable[AspectEventArgs.AddConnection(39958)] = 211;
				childVariable[AspectEventArgs.AddConnection(33659)] = 211;
				childVariable[AspectEventArgs.AddConnection(39979)] = 212;
				childVariable[AspectEventArgs.AddConnection(33672)] = 212;
				childVariable[AspectEventArgs.AddConnection(40000)] = 213;
				childVariable[AspectEventArgs.AddConnection(33727)] = 213;
				childVariable[AspectEventArgs.AddConnection(40021)] = 214;
				childVariable[AspectEventArgs.AddConnection(33695)] = 214;
				childVariable[AspectEventArgs.AddConnection(40046)] = 215;
				// This repeats argument 32728, which first stored 152. With equal returned
				// strings, this key ends up with 215, shared with AddConnection(40046).
				childVariable[AspectEventArgs.AddConnection(32728)] = 215;
				childVariable[AspectEventArgs.AddConnection(40071)] = 216;
				childVariable[AspectEventArgs.AddConnection(32548)] = 216;
				childVariable[AspectEventArgs.AddConnection(40096)] = 217;
				childVariable[AspectEventArgs.AddConnection(33808)] = 217;
				childVariable[AspectEventArgs.AddConnection(40125)] = 218;
				childVariable[AspectEventArgs.AddConnection(33753)] = 218;
				childVariable[AspectEventArgs.AddConnection(40154)] = 219;
				childVariable[AspectEventArgs.AddConnection(33766)] = 219;
				childVariable[AspectEventArgs.AddConnection(40183)] = 220;
				childVariable[AspectEventArgs.AddConnection(33789)] = 220;
				childVariable[AspectEventArgs.AddConnection(40208)] = 221;
				childVariable[AspectEventArgs.AddConnection(33821)] = 221;
				childVariable[AspectEventArgs.AddConnection(40235)] = 222;
				// This is the last write and holds the highest code, 222. Because writes only add
				// or replace and nothing is removed, the finished table holds exactly the distinct
				// strings returned by the calls in this block.
				childVariable[AspectEventArgs.AddConnection(32773)] = 222;
			}			
		}
	}
}
