/*
 * Builds a static lookup from strings to small integer codes: ExtractStore replaces the urlToken
 * field with a new Dictionary<string, int> and fills it with one indexer assignment per line. Each
 * key is the string returned by SymbolLoader.DisableDevice for an integer argument. The values run
 * from 0 to 94 and then from 129 to 222, with nothing assigned for 95 through 128. Most codes are
 * written under two different arguments, so two strings can lead to the same code, while some
 * codes get only one. The indexer overwrites instead of throwing, so line order decides the result
 * whenever two calls yield equal strings.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS {
	internal partial class QueueService : PaneService {
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the new contents of urlToken, so
		/// code reading the field sees these entries only after this method has run. Calling it
		/// again discards the previous dictionary and builds an equivalent one, as long as
		/// SymbolLoader.DisableDevice returns the same strings for the same arguments.
		/// </summary>
		static void ExtractStore() {
			// The field points at the empty dictionary before any entry is added, so until the
			// last assignment below finishes, the field refers to a partly filled table. The
			// default string comparer is used, which is ordinal and case-sensitive, so keys that
			// differ only in letter case are separate entries.
			urlToken = new Dictionary<string, int>();
			// Every line computes its key by calling SymbolLoader.DisableDevice, so building the
			// table costs one such call per assignment each time the method runs. A null key would
			// make the indexer throw ArgumentNullException and stop filling at that line, leaving
			// all later codes absent.
			urlToken[SymbolLoader.DisableDevice(30922)] = 0;
			urlToken[SymbolLoader.DisableDevice(30933)] = 1;
			urlToken[SymbolLoader.DisableDevice(38024)] = 2;
			// From here on, a code often appears on two neighbouring lines with different
			// arguments, as 38024 and 30946 both map to 2 here; a lookup with either resulting
			// string gives 2. Removing one line of such a pair leaves the code reachable through
			// the other string only.
			urlToken[SymbolLoader.DisableDevice(30946)] = 2;
			// Code 3 is given one key only, as are 0, 1, 5, 6, 8, 9, 11, 12 and every code from 14
			// through 31; for these, changing the argument changes the only string that leads to
			// the code.
			urlToken[SymbolLoader.DisableDevice(30963)] = 3;
			urlToken[SymbolLoader.DisableDevice(38043)] = 4;
			urlToken[SymbolLoader.DisableDevice(30984)] = 4;
			urlToken[SymbolLoader.DisableDevice(30997)] = 5;
			urlToken[SymbolLoader.DisableDevice(31012)] = 6;
			urlToken[SymbolLoader.DisableDevice(38066)] = 7;
			urlToken[SymbolLoader.DisableDevice(31807)] = 7;
			urlToken[SymbolLoader.DisableDevice(31052)] = 8;
			urlToken[SymbolLoader.DisableDevice(31071)] = 9;
			urlToken[SymbolLoader.DisableDevice(38083)] = 10;
			urlToken[SymbolLoader.DisableDevice(31092)] = 10;
			urlToken[SymbolLoader.DisableDevice(31109)] = 11;
			urlToken[SymbolLoader.DisableDevice(31118)] = 12;
			urlToken[SymbolLoader.DisableDevice(32855)] = 13;
			// Argument 31129 is passed again further down with code 141. If both calls return
			// equal strings, the later assignment replaces this one, so when the method ends that
			// string maps to 141, not 13. Code 13 is then reachable only through the key from
			// 32855 on the line above.
			urlToken[SymbolLoader.DisableDevice(31129)] = 13;
			urlToken[SymbolLoader.DisableDevice(31142)] = 14;
			urlToken[SymbolLoader.DisableDevice(31155)] = 15;
			urlToken[SymbolLoader.DisableDevice(31166)] = 16;
			urlToken[SymbolLoader.DisableDevice(31175)] = 17;
			urlToken[SymbolLoader.DisableDevice(31182)] = 18;
			urlToken[SymbolLoader.DisableDevice(31189)] = 19;
			urlToken[SymbolLoader.DisableDevice(31200)] = 20;
			urlToken[SymbolLoader.DisableDevice(31209)] = 21;
			urlToken[SymbolLoader.DisableDevice(31218)] = 22;
			urlToken[SymbolLoader.DisableDevice(31225)] = 23;
			urlToken[SymbolLoader.DisableDevice(31236)] = 24;
			urlToken[SymbolLoader.DisableDevice(31247)] = 25;
			urlToken[SymbolLoader.DisableDevice(31256)] = 26;
			urlToken[SymbolLoader.DisableDevice(31267)] = 27;
			urlToken[SymbolLoader.DisableDevice(31286)] = 28;
			urlToken[SymbolLoader.DisableDevice(31295)] = 29;
			urlToken[SymbolLoader.DisableDevice(31306)] = 30;
			urlToken[SymbolLoader.DisableDevice(31321)] = 31;
			// Codes 32 through 58 are each written twice in a row, and in each pair the first
			// argument is the higher number and the second the lower.
			urlToken[SymbolLoader.DisableDevice(38108)] = 32;
			urlToken[SymbolLoader.DisableDevice(31338)] = 32;
			urlToken[SymbolLoader.DisableDevice(38127)] = 33;
			urlToken[SymbolLoader.DisableDevice(31343)] = 33;
			urlToken[SymbolLoader.DisableDevice(38138)] = 34;
			urlToken[SymbolLoader.DisableDevice(31346)] = 34;
			urlToken[SymbolLoader.DisableDevice(38147)] = 35;
			urlToken[SymbolLoader.DisableDevice(31349)] = 35;
			urlToken[SymbolLoader.DisableDevice(37788)] = 36;
			urlToken[SymbolLoader.DisableDevice(31352)] = 36;
			urlToken[SymbolLoader.DisableDevice(38154)] = 37;
			urlToken[SymbolLoader.DisableDevice(31355)] = 37;
			urlToken[SymbolLoader.DisableDevice(38169)] = 38;
			urlToken[SymbolLoader.DisableDevice(31358)] = 38;
			urlToken[SymbolLoader.DisableDevice(38176)] = 39;
			urlToken[SymbolLoader.DisableDevice(31361)] = 39;
			urlToken[SymbolLoader.DisableDevice(38187)] = 40;
			urlToken[SymbolLoader.DisableDevice(166)] = 40;
			urlToken[SymbolLoader.DisableDevice(38194)] = 41;
			urlToken[SymbolLoader.DisableDevice(31364)] = 41;
			urlToken[SymbolLoader.DisableDevice(38203)] = 42;
			urlToken[SymbolLoader.DisableDevice(31367)] = 42;
			urlToken[SymbolLoader.DisableDevice(38216)] = 43;
			urlToken[SymbolLoader.DisableDevice(31370)] = 43;
			urlToken[SymbolLoader.DisableDevice(38227)] = 44;
			urlToken[SymbolLoader.DisableDevice(31373)] = 44;
			urlToken[SymbolLoader.DisableDevice(38240)] = 45;
			urlToken[SymbolLoader.DisableDevice(31376)] = 45;
			urlToken[SymbolLoader.DisableDevice(38245)] = 46;
			urlToken[SymbolLoader.DisableDevice(31379)] = 46;
			urlToken[SymbolLoader.DisableDevice(38250)] = 47;
			urlToken[SymbolLoader.DisableDevice(31382)] = 47;
			urlToken[SymbolLoader.DisableDevice(38265)] = 48;
			urlToken[SymbolLoader.DisableDevice(31385)] = 48;
			urlToken[SymbolLoader.DisableDevice(38270)] = 49;
			urlToken[SymbolLoader.DisableDevice(31388)] = 49;
			urlToken[SymbolLoader.DisableDevice(38281)] = 50;
			urlToken[SymbolLoader.DisableDevice(31391)] = 50;
			urlToken[SymbolLoader.DisableDevice(38288)] = 51;
			urlToken[SymbolLoader.DisableDevice(31394)] = 51;
			urlToken[SymbolLoader.DisableDevice(38299)] = 52;
			urlToken[SymbolLoader.DisableDevice(31397)] = 52;
			urlToken[SymbolLoader.DisableDevice(38306)] = 53;
			urlToken[SymbolLoader.DisableDevice(31400)] = 53;
			urlToken[SymbolLoader.DisableDevice(38321)] = 54;
			urlToken[SymbolLoader.DisableDevice(163)] = 54;
			urlToken[SymbolLoader.DisableDevice(37739)] = 55;
			urlToken[SymbolLoader.DisableDevice(31403)] = 55;
			urlToken[SymbolLoader.DisableDevice(38334)] = 56;
			urlToken[SymbolLoader.DisableDevice(31406)] = 56;
			urlToken[SymbolLoader.DisableDevice(38339)] = 57;
			urlToken[SymbolLoader.DisableDevice(31409)] = 57;
			urlToken[SymbolLoader.DisableDevice(38346)] = 58;
			urlToken[SymbolLoader.DisableDevice(31412)] = 58;
			// Codes 59, 61 and 63 get a single key each, alternating with the paired codes 60 and
			// 62.
			urlToken[SymbolLoader.DisableDevice(31415)] = 59;
			urlToken[SymbolLoader.DisableDevice(38355)] = 60;
			urlToken[SymbolLoader.DisableDevice(31438)] = 60;
			urlToken[SymbolLoader.DisableDevice(31457)] = 61;
			urlToken[SymbolLoader.DisableDevice(38374)] = 62;
			urlToken[SymbolLoader.DisableDevice(31482)] = 62;
			urlToken[SymbolLoader.DisableDevice(31505)] = 63;
			// Codes 64 through 90 return to the paired pattern, with two assignments per code.
			urlToken[SymbolLoader.DisableDevice(38401)] = 64;
			urlToken[SymbolLoader.DisableDevice(32229)] = 64;
			urlToken[SymbolLoader.DisableDevice(38420)] = 65;
			urlToken[SymbolLoader.DisableDevice(31545)] = 65;
			urlToken[SymbolLoader.DisableDevice(38431)] = 66;
			urlToken[SymbolLoader.DisableDevice(31548)] = 66;
			urlToken[SymbolLoader.DisableDevice(38440)] = 67;
			urlToken[SymbolLoader.DisableDevice(31551)] = 67;
			urlToken[SymbolLoader.DisableDevice(38447)] = 68;
			urlToken[SymbolLoader.DisableDevice(31554)] = 68;
			urlToken[SymbolLoader.DisableDevice(38458)] = 69;
			urlToken[SymbolLoader.DisableDevice(31557)] = 69;
			urlToken[SymbolLoader.DisableDevice(38473)] = 70;
			urlToken[SymbolLoader.DisableDevice(31560)] = 70;
			urlToken[SymbolLoader.DisableDevice(38480)] = 71;
			urlToken[SymbolLoader.DisableDevice(31563)] = 71;
			urlToken[SymbolLoader.DisableDevice(38491)] = 72;
			urlToken[SymbolLoader.DisableDevice(31566)] = 72;
			urlToken[SymbolLoader.DisableDevice(38498)] = 73;
			urlToken[SymbolLoader.DisableDevice(31569)] = 73;
			urlToken[SymbolLoader.DisableDevice(38507)] = 74;
			urlToken[SymbolLoader.DisableDevice(31572)] = 74;
			urlToken[SymbolLoader.DisableDevice(38516)] = 75;
			urlToken[SymbolLoader.DisableDevice(31575)] = 75;
			urlToken[SymbolLoader.DisableDevice(38527)] = 76;
			urlToken[SymbolLoader.DisableDevice(31578)] = 76;
			// Argument 32631 recurs below with code 149. When the two calls give equal strings,
			// that key ends at 149, and code 77 remains reachable only through the key from 31581
			// on the next line.
			urlToken[SymbolLoader.DisableDevice(32631)] = 77;
			urlToken[SymbolLoader.DisableDevice(31581)] = 77;
			urlToken[SymbolLoader.DisableDevice(38540)] = 78;
			urlToken[SymbolLoader.DisableDevice(31584)] = 78;
			urlToken[SymbolLoader.DisableDevice(38545)] = 79;
			urlToken[SymbolLoader.DisableDevice(31587)] = 79;
			urlToken[SymbolLoader.DisableDevice(37717)] = 80;
			urlToken[SymbolLoader.DisableDevice(31590)] = 80;
			urlToken[SymbolLoader.DisableDevice(38560)] = 81;
			urlToken[SymbolLoader.DisableDevice(31593)] = 81;
			urlToken[SymbolLoader.DisableDevice(38571)] = 82;
			urlToken[SymbolLoader.DisableDevice(31596)] = 82;
			urlToken[SymbolLoader.DisableDevice(38578)] = 83;
			urlToken[SymbolLoader.DisableDevice(31599)] = 83;
			urlToken[SymbolLoader.DisableDevice(38589)] = 84;
			urlToken[SymbolLoader.DisableDevice(31602)] = 84;
			urlToken[SymbolLoader.DisableDevice(38596)] = 85;
			urlToken[SymbolLoader.DisableDevice(31605)] = 85;
			urlToken[SymbolLoader.DisableDevice(38611)] = 86;
			urlToken[SymbolLoader.DisableDevice(31608)] = 86;
			urlToken[SymbolLoader.DisableDevice(38624)] = 87;
			urlToken[SymbolLoader.DisableDevice(31611)] = 87;
			urlToken[SymbolLoader.DisableDevice(38635)] = 88;
			urlToken[SymbolLoader.DisableDevice(31614)] = 88;
			urlToken[SymbolLoader.DisableDevice(38640)] = 89;
			urlToken[SymbolLoader.DisableDevice(31617)] = 89;
			urlToken[SymbolLoader.DisableDevice(38647)] = 90;
			urlToken[SymbolLoader.DisableDevice(31620)] = 90;
			// Codes 91, 92 and 93 have one key each, and 94 closes the first block with a pair.
			urlToken[SymbolLoader.DisableDevice(31623)] = 91;
			urlToken[SymbolLoader.DisableDevice(31642)] = 92;
			urlToken[SymbolLoader.DisableDevice(31649)] = 93;
			urlToken[SymbolLoader.DisableDevice(38656)] = 94;
			urlToken[SymbolLoader.DisableDevice(31670)] = 94;
			// Numbering resumes at 129: codes 95 through 128 are never assigned, so no key in this
			// table leads to any of them.
			urlToken[SymbolLoader.DisableDevice(38671)] = 129;
			urlToken[SymbolLoader.DisableDevice(31691)] = 129;
			urlToken[SymbolLoader.DisableDevice(38688)] = 130;
			urlToken[SymbolLoader.DisableDevice(31712)] = 130;
			urlToken[SymbolLoader.DisableDevice(37616)] = 131;
			urlToken[SymbolLoader.DisableDevice(31721)] = 131;
			urlToken[SymbolLoader.DisableDevice(31738)] = 132;
			urlToken[SymbolLoader.DisableDevice(31790)] = 132;
			urlToken[SymbolLoader.DisableDevice(37599)] = 133;
			urlToken[SymbolLoader.DisableDevice(31755)] = 133;
			urlToken[SymbolLoader.DisableDevice(31762)] = 134;
			urlToken[SymbolLoader.DisableDevice(32741)] = 134;
			urlToken[SymbolLoader.DisableDevice(38701)] = 135;
			urlToken[SymbolLoader.DisableDevice(31775)] = 135;
			urlToken[SymbolLoader.DisableDevice(38710)] = 136;
			urlToken[SymbolLoader.DisableDevice(32326)] = 136;
			urlToken[SymbolLoader.DisableDevice(38725)] = 137;
			urlToken[SymbolLoader.DisableDevice(32917)] = 137;
			urlToken[SymbolLoader.DisableDevice(38736)] = 138;
			urlToken[SymbolLoader.DisableDevice(32434)] = 138;
			urlToken[SymbolLoader.DisableDevice(38747)] = 139;
			urlToken[SymbolLoader.DisableDevice(31855)] = 139;
			urlToken[SymbolLoader.DisableDevice(38766)] = 140;
			// Argument 32610 appears again with code 184 near the end. With equal strings the
			// later line wins, leaving this key at 184 and code 140 reachable only through the key
			// from 38766.
			urlToken[SymbolLoader.DisableDevice(32610)] = 140;
			urlToken[SymbolLoader.DisableDevice(38785)] = 141;
			// Second use of 31129, the one that replaces the earlier code 13 when both calls
			// return the same string. Moving this line above the first use would reverse the
			// outcome, leaving that key at 13 instead of 141.
			urlToken[SymbolLoader.DisableDevice(31129)] = 141;
			urlToken[SymbolLoader.DisableDevice(38800)] = 142;
			urlToken[SymbolLoader.DisableDevice(32834)] = 142;
			urlToken[SymbolLoader.DisableDevice(38821)] = 143;
			urlToken[SymbolLoader.DisableDevice(32283)] = 143;
			// Codes 144 and 145 get one key each, between paired codes on either side.
			urlToken[SymbolLoader.DisableDevice(32760)] = 144;
			urlToken[SymbolLoader.DisableDevice(32677)] = 145;
			urlToken[SymbolLoader.DisableDevice(38840)] = 146;
			urlToken[SymbolLoader.DisableDevice(32811)] = 146;
			urlToken[SymbolLoader.DisableDevice(37635)] = 147;
			urlToken[SymbolLoader.DisableDevice(32890)] = 147;
			// Argument 32873 is reused with code 183 further down. Under equal strings this key
			// ends at 183, and code 148 keeps only the key from 32240.
			urlToken[SymbolLoader.DisableDevice(32873)] = 148;
			urlToken[SymbolLoader.DisableDevice(32240)] = 148;
			urlToken[SymbolLoader.DisableDevice(38853)] = 149;
			// Second use of 32631. With an equal string, this is the assignment that remains, so
			// that key maps to 149, and code 149 also keeps the key from 38853.
			urlToken[SymbolLoader.DisableDevice(32631)] = 149;
			urlToken[SymbolLoader.DisableDevice(37660)] = 150;
			urlToken[SymbolLoader.DisableDevice(32022)] = 150;
			urlToken[SymbolLoader.DisableDevice(32041)] = 151;
			urlToken[SymbolLoader.DisableDevice(31993)] = 151;
			// Argument 32728 is reused with code 215 later on. Under equal strings this key ends
			// at 215, and code 152 is left with the key from 32352 only.
			urlToken[SymbolLoader.DisableDevice(32728)] = 152;
			urlToken[SymbolLoader.DisableDevice(32352)] = 152;
			urlToken[SymbolLoader.DisableDevice(37582)] = 153;
			urlToken[SymbolLoader.DisableDevice(32587)] = 153;
			urlToken[SymbolLoader.DisableDevice(38878)] = 154;
			urlToken[SymbolLoader.DisableDevice(32488)] = 154;
			urlToken[SymbolLoader.DisableDevice(37765)] = 155;
			urlToken[SymbolLoader.DisableDevice(32135)] = 155;
			urlToken[SymbolLoader.DisableDevice(32164)] = 156;
			urlToken[SymbolLoader.DisableDevice(32707)] = 156;
			urlToken[SymbolLoader.DisableDevice(38901)] = 157;
			urlToken[SymbolLoader.DisableDevice(32662)] = 157;
			urlToken[SymbolLoader.DisableDevice(38924)] = 158;
			urlToken[SymbolLoader.DisableDevice(32784)] = 158;
			urlToken[SymbolLoader.DisableDevice(38949)] = 159;
			urlToken[SymbolLoader.DisableDevice(32204)] = 159;
			urlToken[SymbolLoader.DisableDevice(38978)] = 160;
			urlToken[SymbolLoader.DisableDevice(32991)] = 160;
			urlToken[SymbolLoader.DisableDevice(38989)] = 161;
			urlToken[SymbolLoader.DisableDevice(32936)] = 161;
			urlToken[SymbolLoader.DisableDevice(39006)] = 162;
			urlToken[SymbolLoader.DisableDevice(32949)] = 162;
			urlToken[SymbolLoader.DisableDevice(39023)] = 163;
			urlToken[SymbolLoader.DisableDevice(33015)] = 163;
			urlToken[SymbolLoader.DisableDevice(39046)] = 164;
			urlToken[SymbolLoader.DisableDevice(32972)] = 164;
			urlToken[SymbolLoader.DisableDevice(39075)] = 165;
			urlToken[SymbolLoader.DisableDevice(33004)] = 165;
			urlToken[SymbolLoader.DisableDevice(39096)] = 166;
			urlToken[SymbolLoader.DisableDevice(32429)] = 166;
			urlToken[SymbolLoader.DisableDevice(39113)] = 167;
			urlToken[SymbolLoader.DisableDevice(33028)] = 167;
			urlToken[SymbolLoader.DisableDevice(39138)] = 168;
			urlToken[SymbolLoader.DisableDevice(33100)] = 168;
			urlToken[SymbolLoader.DisableDevice(39149)] = 169;
			urlToken[SymbolLoader.DisableDevice(33045)] = 169;
			urlToken[SymbolLoader.DisableDevice(39178)] = 170;
			urlToken[SymbolLoader.DisableDevice(33058)] = 170;
			urlToken[SymbolLoader.DisableDevice(39207)] = 171;
			urlToken[SymbolLoader.DisableDevice(33081)] = 171;
			urlToken[SymbolLoader.DisableDevice(39226)] = 172;
			urlToken[SymbolLoader.DisableDevice(33168)] = 172;
			urlToken[SymbolLoader.DisableDevice(39251)] = 173;
			urlToken[SymbolLoader.DisableDevice(33113)] = 173;
			urlToken[SymbolLoader.DisableDevice(39276)] = 174;
			urlToken[SymbolLoader.DisableDevice(33126)] = 174;
			urlToken[SymbolLoader.DisableDevice(39291)] = 175;
			urlToken[SymbolLoader.DisableDevice(33149)] = 175;
			urlToken[SymbolLoader.DisableDevice(39312)] = 176;
			urlToken[SymbolLoader.DisableDevice(32655)] = 176;
			urlToken[SymbolLoader.DisableDevice(39323)] = 177;
			urlToken[SymbolLoader.DisableDevice(33181)] = 177;
			urlToken[SymbolLoader.DisableDevice(39340)] = 178;
			urlToken[SymbolLoader.DisableDevice(33249)] = 178;
			urlToken[SymbolLoader.DisableDevice(39367)] = 179;
			urlToken[SymbolLoader.DisableDevice(33194)] = 179;
			urlToken[SymbolLoader.DisableDevice(39396)] = 180;
			urlToken[SymbolLoader.DisableDevice(33207)] = 180;
			urlToken[SymbolLoader.DisableDevice(37702)] = 181;
			urlToken[SymbolLoader.DisableDevice(33262)] = 181;
			urlToken[SymbolLoader.DisableDevice(37750)] = 182;
			urlToken[SymbolLoader.DisableDevice(33230)] = 182;
			urlToken[SymbolLoader.DisableDevice(39425)] = 183;
			// Second use of 32873, which replaces code 148 for that key whenever both calls
			// produce the same string.
			urlToken[SymbolLoader.DisableDevice(32873)] = 183;
			// Second use of 32610, which under equal strings moves that key from code 140 to 184.
			// Code 184 also keeps the key from 32470 on the next line.
			urlToken[SymbolLoader.DisableDevice(32610)] = 184;
			urlToken[SymbolLoader.DisableDevice(32470)] = 184;
			urlToken[SymbolLoader.DisableDevice(39440)] = 185;
			urlToken[SymbolLoader.DisableDevice(33343)] = 185;
			urlToken[SymbolLoader.DisableDevice(39461)] = 186;
			urlToken[SymbolLoader.DisableDevice(33288)] = 186;
			urlToken[SymbolLoader.DisableDevice(39480)] = 187;
			urlToken[SymbolLoader.DisableDevice(33301)] = 187;
			urlToken[SymbolLoader.DisableDevice(39505)] = 188;
			urlToken[SymbolLoader.DisableDevice(33324)] = 188;
			urlToken[SymbolLoader.DisableDevice(39530)] = 189;
			urlToken[SymbolLoader.DisableDevice(33356)] = 189;
			urlToken[SymbolLoader.DisableDevice(39551)] = 190;
			urlToken[SymbolLoader.DisableDevice(32696)] = 190;
			urlToken[SymbolLoader.DisableDevice(39578)] = 191;
			urlToken[SymbolLoader.DisableDevice(32566)] = 191;
			urlToken[SymbolLoader.DisableDevice(37832)] = 192;
			urlToken[SymbolLoader.DisableDevice(33456)] = 192;
			urlToken[SymbolLoader.DisableDevice(39603)] = 193;
			urlToken[SymbolLoader.DisableDevice(33401)] = 193;
			urlToken[SymbolLoader.DisableDevice(39622)] = 194;
			urlToken[SymbolLoader.DisableDevice(33414)] = 194;
			urlToken[SymbolLoader.DisableDevice(39647)] = 195;
			urlToken[SymbolLoader.DisableDevice(33480)] = 195;
			urlToken[SymbolLoader.DisableDevice(39674)] = 196;
			urlToken[SymbolLoader.DisableDevice(33437)] = 196;
			urlToken[SymbolLoader.DisableDevice(37683)] = 197;
			urlToken[SymbolLoader.DisableDevice(33469)] = 197;
			urlToken[SymbolLoader.DisableDevice(39701)] = 198;
			urlToken[SymbolLoader.DisableDevice(32513)] = 198;
			urlToken[SymbolLoader.DisableDevice(39724)] = 199;
			urlToken[SymbolLoader.DisableDevice(33493)] = 199;
			urlToken[SymbolLoader.DisableDevice(39747)] = 200;
			urlToken[SymbolLoader.DisableDevice(33565)] = 200;
			urlToken[SymbolLoader.DisableDevice(39770)] = 201;
			urlToken[SymbolLoader.DisableDevice(33510)] = 201;
			urlToken[SymbolLoader.DisableDevice(39797)] = 202;
			urlToken[SymbolLoader.DisableDevice(33523)] = 202;
			urlToken[SymbolLoader.DisableDevice(39824)] = 203;
			urlToken[SymbolLoader.DisableDevice(33546)] = 203;
			urlToken[SymbolLoader.DisableDevice(39851)] = 204;
			urlToken[SymbolLoader.DisableDevice(33633)] = 204;
			urlToken[SymbolLoader.DisableDevice(39874)] = 205;
			urlToken[SymbolLoader.DisableDevice(33578)] = 205;
			urlToken[SymbolLoader.DisableDevice(39899)] = 206;
			urlToken[SymbolLoader.DisableDevice(33591)] = 206;
			urlToken[SymbolLoader.DisableDevice(39922)] = 207;
			urlToken[SymbolLoader.DisableDevice(33614)] = 207;
			// Code 208 is the last code given a single key; there is no second line for it, so
			// this argument's string is its only route.
			urlToken[SymbolLoader.DisableDevice(32866)] = 208;
			urlToken[SymbolLoader.DisableDevice(39937)] = 209;
			urlToken[SymbolLoader.DisableDevice(33646)] = 209;
			urlToken[SymbolLoader.DisableDevice(37722)] = 210;
			urlToken[SymbolLoader.DisableDevice(33714)] = 210;
			urlToken[SymbolLoader.DisableDevice(39958)] = 211;
			urlToken[SymbolLoader.DisableDevice(33659)] = 211;
			urlToken[SymbolLoader.DisableDevice(39979)] = 212;
			urlToken[SymbolLoader.DisableDevice(33672)] = 212;
			urlToken[SymbolLoader.DisableDevice(40000)] = 213;
			urlToken[SymbolLoader.DisableDevice(33727)] = 213;
			urlToken[SymbolLoader.DisableDevice(40021)] = 214;
			urlToken[SymbolLoader.DisableDevice(33695)] = 214;
			urlToken[SymbolLoader.DisableDevice(40046)] = 215;
			// Second use of 32728. Whenever both calls give equal strings, this line sets that key
			// to 215 in place of the earlier 152.
			urlToken[SymbolLoader.DisableDevice(32728)] = 215;
			urlToken[SymbolLoader.DisableDevice(40071)] = 216;
			urlToken[SymbolLoader.DisableDevice(32548)] = 216;
			urlToken[SymbolLoader.DisableDevice(40096)] = 217;
			urlToken[SymbolLoader.DisableDevice(33808)] = 217;
			urlToken[SymbolLoader.DisableDevice(40125)] = 218;
			urlToken[SymbolLoader.DisableDevice(33753)] = 218;
			urlToken[SymbolLoader.DisableDevice(40154)] = 219;
			urlToken[SymbolLoader.DisableDevice(33766)] = 219;
			urlToken[SymbolLoader.DisableDevice(40183)] = 220;
			urlToken[SymbolLoader.DisableDevice(33789)] = 220;
			urlToken[SymbolLoader.DisableDevice(40208)] = 221;
			urlToken[SymbolLoader.DisableDevice(33821)] = 221;
			// Code 222 is the highest value written, so nothing in the table maps above it. The
			// method ends after this last pair without any check of the finished table.
			urlToken[SymbolLoader.DisableDevice(40235)] = 222;
			urlToken[SymbolLoader.DisableDevice(32773)] = 222;
		}
	}
}
