/*
 * Builds a static lookup table, held in urlHeader, that maps the strings returned by
 * PackageProvider.CheckConnection for a fixed list of integer arguments to small integer codes.
 * ShowEmulator is the only member here: it creates a fresh Dictionary and fills it with one
 * indexer assignment per line, top to bottom. Most codes get two keys, so either string looks up
 * the same number. The codes run from 0 to 94 and then from 129 to 222, and no entry uses 95 to
 * 128. Because indexer assignment overwrites, the order of the assignments decides the final value
 * of any key that is written twice.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS {
	internal partial class XmlFileService : MenuScope {
		/// <summary>
		/// Rebuilds urlHeader from scratch and returns nothing. It takes no input, so every call
		/// should yield the same table as long as CheckConnection returns the same strings for the
		/// same arguments. It uses the indexer instead of Add, so a repeated key never throws; the
		/// later value silently replaces the earlier one. A null key from CheckConnection would
		/// make the indexer throw ArgumentNullException, and the table would be left partly filled.
		/// </summary>
		static void ShowEmulator () {
			// A new dictionary is assigned before any entry is written, so stale entries from an
			// earlier call never survive. Code that kept a reference to the previous dictionary
			// still sees the old contents. No comparer is passed, so keys use the default string
			// comparer, which is ordinal and case-sensitive: two strings that differ only in
			// letter case are separate keys.
			urlHeader = new Dictionary <string, int> ();
			// Each entry turns one integer argument into a key string and stores a code against
			// it. For example, after this method runs, reading urlHeader with the string from
			// CheckConnection(30922) gives 0. A lookup of any string not written here throws
			// KeyNotFoundException through the indexer, while TryGetValue returns false instead.
			urlHeader[PackageProvider.CheckConnection (30922)] = 0;
			// Code 1 has only this one key.
			urlHeader[PackageProvider.CheckConnection (30933)] = 1;
			// Codes 2, 4, 7 and 10 each get two keys from different arguments. A lookup with
			// either key gives the same code, for example 2 for the strings from both 38024 and
			// 30946.
			urlHeader[PackageProvider.CheckConnection (38024)] = 2;
			urlHeader[PackageProvider.CheckConnection (30946)] = 2;
			// Code 3 has a single key, as do 5, 6, 8, 9, 11 and 12. Single-key and two-key codes
			// are mixed in this first stretch, so do not assume each code has a pair.
			urlHeader[PackageProvider.CheckConnection (30963)] = 3;
			urlHeader[PackageProvider.CheckConnection (38043)] = 4;
			urlHeader[PackageProvider.CheckConnection (30984)] = 4;
			urlHeader[PackageProvider.CheckConnection (30997)] = 5;
			urlHeader[PackageProvider.CheckConnection (31012)] = 6;
			urlHeader[PackageProvider.CheckConnection (38066)] = 7;
			urlHeader[PackageProvider.CheckConnection (31807)] = 7;
			urlHeader[PackageProvider.CheckConnection (31052)] = 8;
			urlHeader[PackageProvider.CheckConnection (31071)] = 9;
			urlHeader[PackageProvider.CheckConnection (38083)] = 10;
			urlHeader[PackageProvider.CheckConnection (31092)] = 10;
			urlHeader[PackageProvider.CheckConnection (31109)] = 11;
			urlHeader[PackageProvider.CheckConnection (31118)] = 12;
			// Code 13 gets two keys here. The key from argument 31129 on the next line is assigned
			// again much further down with 141. Since the later write wins, a lookup of that
			// string after the method finishes gives 141, not 13, and only the key from 32855
			// still maps to 13.
			urlHeader[PackageProvider.CheckConnection (32855)] = 13;
			urlHeader[PackageProvider.CheckConnection (31129)] = 13;
			// Codes 14 through 31 each have exactly one key, in ascending order, one per line.
			urlHeader[PackageProvider.CheckConnection (31142)] = 14;
			urlHeader[PackageProvider.CheckConnection (31155)] = 15;
			urlHeader[PackageProvider.CheckConnection (31166)] = 16;
			urlHeader[PackageProvider.CheckConnection (31175)] = 17;
			urlHeader[PackageProvider.CheckConnection (31182)] = 18;
			urlHeader[PackageProvider.CheckConnection (31189)] = 19;
			urlHeader[PackageProvider.CheckConnection (31200)] = 20;
			urlHeader[PackageProvider.CheckConnection (31209)] = 21;
			urlHeader[PackageProvider.CheckConnection (31218)] = 22;
			urlHeader[PackageProvider.CheckConnection (31225)] = 23;
			urlHeader[PackageProvider.CheckConnection (31236)] = 24;
			urlHeader[PackageProvider.CheckConnection (31247)] = 25;
			urlHeader[PackageProvider.CheckConnection (31256)] = 26;
			urlHeader[PackageProvider.CheckConnection (31267)] = 27;
			urlHeader[PackageProvider.CheckConnection (31286)] = 28;
			urlHeader[PackageProvider.CheckConnection (31295)] = 29;
			urlHeader[PackageProvider.CheckConnection (31306)] = 30;
			urlHeader[PackageProvider.CheckConnection (31321)] = 31;
			// From code 32 on, nearly every code gets two keys: first a key from an argument in
			// the 37000 to 40000 range, then one from a lower argument. Code 59 and a few others
			// below have only one key.
			urlHeader[PackageProvider.CheckConnection (38108)] = 32;
			urlHeader[PackageProvider.CheckConnection (31338)] = 32;
			urlHeader[PackageProvider.CheckConnection (38127)] = 33;
			urlHeader[PackageProvider.CheckConnection (31343)] = 33;
			urlHeader[PackageProvider.CheckConnection (38138)] = 34;
			urlHeader[PackageProvider.CheckConnection (31346)] = 34;
			urlHeader[PackageProvider.CheckConnection (38147)] = 35;
			urlHeader[PackageProvider.CheckConnection (31349)] = 35;
			urlHeader[PackageProvider.CheckConnection (37788)] = 36;
			urlHeader[PackageProvider.CheckConnection (31352)] = 36;
			urlHeader[PackageProvider.CheckConnection (38154)] = 37;
			urlHeader[PackageProvider.CheckConnection (31355)] = 37;
			urlHeader[PackageProvider.CheckConnection (38169)] = 38;
			urlHeader[PackageProvider.CheckConnection (31358)] = 38;
			urlHeader[PackageProvider.CheckConnection (38176)] = 39;
			urlHeader[PackageProvider.CheckConnection (31361)] = 39;
			// The second key for code 40 comes from the small argument 166. It is still just an
			// integer passed to CheckConnection, handled in the same way as the larger arguments.
			urlHeader[PackageProvider.CheckConnection (38187)] = 40;
			urlHeader[PackageProvider.CheckConnection (166)] = 40;
			urlHeader[PackageProvider.CheckConnection (38194)] = 41;
			urlHeader[PackageProvider.CheckConnection (31364)] = 41;
			urlHeader[PackageProvider.CheckConnection (38203)] = 42;
			urlHeader[PackageProvider.CheckConnection (31367)] = 42;
			urlHeader[PackageProvider.CheckConnection (38216)] = 43;
			urlHeader[PackageProvider.CheckConnection (31370)] = 43;
			urlHeader[PackageProvider.CheckConnection (38227)] = 44;
			urlHeader[PackageProvider.CheckConnection (31373)] = 44;
			urlHeader[PackageProvider.CheckConnection (38240)] = 45;
			urlHeader[PackageProvider.CheckConnection (31376)] = 45;
			urlHeader[PackageProvider.CheckConnection (38245)] = 46;
			urlHeader[PackageProvider.CheckConnection (31379)] = 46;
			urlHeader[PackageProvider.CheckConnection (38250)] = 47;
			urlHeader[PackageProvider.CheckConnection (31382)] = 47;
			urlHeader[PackageProvider.CheckConnection (38265)] = 48;
			urlHeader[PackageProvider.CheckConnection (31385)] = 48;
			urlHeader[PackageProvider.CheckConnection (38270)] = 49;
			urlHeader[PackageProvider.CheckConnection (31388)] = 49;
			urlHeader[PackageProvider.CheckConnection (38281)] = 50;
			urlHeader[PackageProvider.CheckConnection (31391)] = 50;
			urlHeader[PackageProvider.CheckConnection (38288)] = 51;
			urlHeader[PackageProvider.CheckConnection (31394)] = 51;
			urlHeader[PackageProvider.CheckConnection (38299)] = 52;
			urlHeader[PackageProvider.CheckConnection (31397)] = 52;
			urlHeader[PackageProvider.CheckConnection (38306)] = 53;
			urlHeader[PackageProvider.CheckConnection (31400)] = 53;
			// Code 54 likewise takes its second key from a small argument, 163.
			urlHeader[PackageProvider.CheckConnection (38321)] = 54;
			urlHeader[PackageProvider.CheckConnection (163)] = 54;
			urlHeader[PackageProvider.CheckConnection (37739)] = 55;
			urlHeader[PackageProvider.CheckConnection (31403)] = 55;
			urlHeader[PackageProvider.CheckConnection (38334)] = 56;
			urlHeader[PackageProvider.CheckConnection (31406)] = 56;
			urlHeader[PackageProvider.CheckConnection (38339)] = 57;
			urlHeader[PackageProvider.CheckConnection (31409)] = 57;
			urlHeader[PackageProvider.CheckConnection (38346)] = 58;
			urlHeader[PackageProvider.CheckConnection (31412)] = 58;
			// Code 59 has a single key; the codes on each side of it have two.
			urlHeader[PackageProvider.CheckConnection (31415)] = 59;
			urlHeader[PackageProvider.CheckConnection (38355)] = 60;
			urlHeader[PackageProvider.CheckConnection (31438)] = 60;
			// Codes 61 and 63 each have a single key, between two-key codes 60, 62 and 64.
			urlHeader[PackageProvider.CheckConnection (31457)] = 61;
			urlHeader[PackageProvider.CheckConnection (38374)] = 62;
			urlHeader[PackageProvider.CheckConnection (31482)] = 62;
			urlHeader[PackageProvider.CheckConnection (31505)] = 63;
			urlHeader[PackageProvider.CheckConnection (38401)] = 64;
			urlHeader[PackageProvider.CheckConnection (32229)] = 64;
			urlHeader[PackageProvider.CheckConnection (38420)] = 65;
			urlHeader[PackageProvider.CheckConnection (31545)] = 65;
			urlHeader[PackageProvider.CheckConnection (38431)] = 66;
			urlHeader[PackageProvider.CheckConnection (31548)] = 66;
			urlHeader[PackageProvider.CheckConnection (38440)] = 67;
			urlHeader[PackageProvider.CheckConnection (31551)] = 67;
			urlHeader[PackageProvider.CheckConnection (38447)] = 68;
			urlHeader[PackageProvider.CheckConnection (31554)] = 68;
			urlHeader[PackageProvider.CheckConnection (38458)] = 69;
			urlHeader[PackageProvider.CheckConnection (31557)] = 69;
			urlHeader[PackageProvider.CheckConnection (38473)] = 70;
			urlHeader[PackageProvider.CheckConnection (31560)] = 70;
			urlHeader[PackageProvider.CheckConnection (38480)] = 71;
			urlHeader[PackageProvider.CheckConnection (31563)] = 71;
			urlHeader[PackageProvider.CheckConnection (38491)] = 72;
			urlHeader[PackageProvider.CheckConnection (31566)] = 72;
			urlHeader[PackageProvider.CheckConnection (38498)] = 73;
			urlHeader[PackageProvider.CheckConnection (31569)] = 73;
			urlHeader[PackageProvider.CheckConnection (38507)] = 74;
			urlHeader[PackageProvider.CheckConnection (31572)] = 74;
			urlHeader[PackageProvider.CheckConnection (38516)] = 75;
			urlHeader[PackageProvider.CheckConnection (31575)] = 75;
			urlHeader[PackageProvider.CheckConnection (38527)] = 76;
			urlHeader[PackageProvider.CheckConnection (31578)] = 76;
			// The key from argument 32631 is stored with 77 here but written again further down
			// with 149. After the method ends that string gives 149, so code 77 can only be
			// reached through the key from 31581.
			urlHeader[PackageProvider.CheckConnection (32631)] = 77;
			urlHeader[PackageProvider.CheckConnection (31581)] = 77;
			urlHeader[PackageProvider.CheckConnection (38540)] = 78;
			urlHeader[PackageProvider.CheckConnection (31584)] = 78;
			urlHeader[PackageProvider.CheckConnection (38545)] = 79;
			urlHeader[PackageProvider.CheckConnection (31587)] = 79;
			urlHeader[PackageProvider.CheckConnection (37717)] = 80;
			urlHeader[PackageProvider.CheckConnection (31590)] = 80;
			urlHeader[PackageProvider.CheckConnection (38560)] = 81;
			urlHeader[PackageProvider.CheckConnection (31593)] = 81;
			urlHeader[PackageProvider.CheckConnection (38571)] = 82;
			urlHeader[PackageProvider.CheckConnection (31596)] = 82;
			urlHeader[PackageProvider.CheckConnection (38578)] = 83;
			urlHeader[PackageProvider.CheckConnection (31599)] = 83;
			urlHeader[PackageProvider.CheckConnection (38589)] = 84;
			urlHeader[PackageProvider.CheckConnection (31602)] = 84;
			urlHeader[PackageProvider.CheckConnection (38596)] = 85;
			urlHeader[PackageProvider.CheckConnection (31605)] = 85;
			urlHeader[PackageProvider.CheckConnection (38611)] = 86;
			urlHeader[PackageProvider.CheckConnection (31608)] = 86;
			urlHeader[PackageProvider.CheckConnection (38624)] = 87;
			urlHeader[PackageProvider.CheckConnection (31611)] = 87;
			urlHeader[PackageProvider.CheckConnection (38635)] = 88;
			urlHeader[PackageProvider.CheckConnection (31614)] = 88;
			urlHeader[PackageProvider.CheckConnection (38640)] = 89;
			urlHeader[PackageProvider.CheckConnection (31617)] = 89;
			urlHeader[PackageProvider.CheckConnection (38647)] = 90;
			urlHeader[PackageProvider.CheckConnection (31620)] = 90;
			// Codes 91, 92 and 93 each have a single key.
			urlHeader[PackageProvider.CheckConnection (31623)] = 91;
			urlHeader[PackageProvider.CheckConnection (31642)] = 92;
			urlHeader[PackageProvider.CheckConnection (31649)] = 93;
			// Code 94 is the last code of the lower range. The next code written is 129, so no key
			// maps to any of 95 through 128.
			urlHeader[PackageProvider.CheckConnection (38656)] = 94;
			urlHeader[PackageProvider.CheckConnection (31670)] = 94;
			// From here the codes run upward from 129. Almost all of them again have a pair of
			// keys, with the higher argument usually first.
			urlHeader[PackageProvider.CheckConnection (38671)] = 129;
			urlHeader[PackageProvider.CheckConnection (31691)] = 129;
			urlHeader[PackageProvider.CheckConnection (38688)] = 130;
			urlHeader[PackageProvider.CheckConnection (31712)] = 130;
			urlHeader[PackageProvider.CheckConnection (37616)] = 131;
			urlHeader[PackageProvider.CheckConnection (31721)] = 131;
			urlHeader[PackageProvider.CheckConnection (31738)] = 132;
			urlHeader[PackageProvider.CheckConnection (31790)] = 132;
			urlHeader[PackageProvider.CheckConnection (37599)] = 133;
			urlHeader[PackageProvider.CheckConnection (31755)] = 133;
			urlHeader[PackageProvider.CheckConnection (31762)] = 134;
			urlHeader[PackageProvider.CheckConnection (32741)] = 134;
			urlHeader[PackageProvider.CheckConnection (38701)] = 135;
			urlHeader[PackageProvider.CheckConnection (31775)] = 135;
			urlHeader[PackageProvider.CheckConnection (38710)] = 136;
			urlHeader[PackageProvider.CheckConnection (32326)] = 136;
			urlHeader[PackageProvider.CheckConnection (38725)] = 137;
			urlHeader[PackageProvider.CheckConnection (32917)] = 137;
			urlHeader[PackageProvider.CheckConnection (38736)] = 138;
			urlHeader[PackageProvider.CheckConnection (32434)] = 138;
			urlHeader[PackageProvider.CheckConnection (38747)] = 139;
			urlHeader[PackageProvider.CheckConnection (31855)] = 139;
			// The key from argument 32610 is stored with 140 here, but a later assignment with 184
			// replaces it. After the method ends only the key from 38766 still gives 140.
			urlHeader[PackageProvider.CheckConnection (38766)] = 140;
			urlHeader[PackageProvider.CheckConnection (32610)] = 140;
			// This assignment to the key from argument 31129 replaces the 13 stored for the same
			// string near the top. From now on that string gives 141. If this line were moved
			// above the earlier one, the final value would become 13 instead.
			urlHeader[PackageProvider.CheckConnection (38785)] = 141;
			urlHeader[PackageProvider.CheckConnection (31129)] = 141;
			urlHeader[PackageProvider.CheckConnection (38800)] = 142;
			urlHeader[PackageProvider.CheckConnection (32834)] = 142;
			urlHeader[PackageProvider.CheckConnection (38821)] = 143;
			urlHeader[PackageProvider.CheckConnection (32283)] = 143;
			// Codes 144 and 145 each have a single key, from arguments 32760 and 32677.
			urlHeader[PackageProvider.CheckConnection (32760)] = 144;
			urlHeader[PackageProvider.CheckConnection (32677)] = 145;
			urlHeader[PackageProvider.CheckConnection (38840)] = 146;
			urlHeader[PackageProvider.CheckConnection (32811)] = 146;
			urlHeader[PackageProvider.CheckConnection (37635)] = 147;
			urlHeader[PackageProvider.CheckConnection (32890)] = 147;
			// The key from argument 32873 is stored with 148 here and later replaced with 183.
			// After the method ends, code 148 is reached only through the key from 32240.
			urlHeader[PackageProvider.CheckConnection (32873)] = 148;
			urlHeader[PackageProvider.CheckConnection (32240)] = 148;
			urlHeader[PackageProvider.CheckConnection (38853)] = 149;
			// The key from argument 32631 was first stored with 77; this assignment replaces that
			// value, so the string now gives 149.
			urlHeader[PackageProvider.CheckConnection (32631)] = 149;
			urlHeader[PackageProvider.CheckConnection (37660)] = 150;
			urlHeader[PackageProvider.CheckConnection (32022)] = 150;
			urlHeader[PackageProvider.CheckConnection (32041)] = 151;
			urlHeader[PackageProvider.CheckConnection (31993)] = 151;
			// The key from argument 32728 is stored with 152 here and later replaced with 215.
			// Code 152 then stays reachable only through the key from 32352.
			urlHeader[PackageProvider.CheckConnection (32728)] = 152;
			urlHeader[PackageProvider.CheckConnection (32352)] = 152;
			urlHeader[PackageProvider.CheckConnection (37582)] = 153;
			urlHeader[PackageProvider.CheckConnection (32587)] = 153;
			urlHeader[PackageProvider.CheckConnection (38878)] = 154;
			urlHeader[PackageProvider.CheckConnection (32488)] = 154;
			urlHeader[PackageProvider.CheckConnection (37765)] = 155;
			urlHeader[PackageProvider.CheckConnection (32135)] = 155;
			urlHeader[PackageProvider.CheckConnection (32164)] = 156;
			urlHeader[PackageProvider.CheckConnection (32707)] = 156;
			urlHeader[PackageProvider.CheckConnection (38901)] = 157;
			urlHeader[PackageProvider.CheckConnection (32662)] = 157;
			urlHeader[PackageProvider.CheckConnection (38924)] = 158;
			urlHeader[PackageProvider.CheckConnection (32784)] = 158;
			urlHeader[PackageProvider.CheckConnection (38949)] = 159;
			urlHeader[PackageProvider.CheckConnection (32204)] = 159;
			urlHeader[PackageProvider.CheckConnection (38978)] = 160;
			urlHeader[PackageProvider.CheckConnection (32991)] = 160;
			urlHeader[PackageProvider.CheckConnection (38989)] = 161;
			urlHeader[PackageProvider.CheckConnection (32936)] = 161;
			urlHeader[PackageProvider.CheckConnection (39006)] = 162;
			urlHeader[PackageProvider.CheckConnection (32949)] = 162;
			urlHeader[PackageProvider.CheckConnection (39023)] = 163;
			urlHeader[PackageProvider.CheckConnection (33015)] = 163;
			urlHeader[PackageProvider.CheckConnection (39046)] = 164;
			urlHeader[PackageProvider.CheckConnection (32972)] = 164;
			urlHeader[PackageProvider.CheckConnection (39075)] = 165;
			urlHeader[PackageProvider.CheckConnection (33004)] = 165;
			urlHeader[PackageProvider.CheckConnection (39096)] = 166;
			urlHeader[PackageProvider.CheckConnection (32429)] = 166;
			urlHeader[PackageProvider.CheckConnection (39113)] = 167;
			urlHeader[PackageProvider.CheckConnection (33028)] = 167;
			urlHeader[PackageProvider.CheckConnection (39138)] = 168;
			urlHeader[PackageProvider.CheckConnection (33100)] = 168;
			urlHeader[PackageProvider.CheckConnection (39149)] = 169;
			urlHeader[PackageProvider.CheckConnection (33045)] = 169;
			urlHeader[PackageProvider.CheckConnection (39178)] = 170;
			urlHeader[PackageProvider.CheckConnection (33058)] = 170;
			urlHeader[PackageProvider.CheckConnection (39207)] = 171;
			urlHeader[PackageProvider.CheckConnection (33081)] = 171;
			urlHeader[PackageProvider.CheckConnection (39226)] = 172;
			urlHeader[PackageProvider.CheckConnection (33168)] = 172;
			urlHeader[PackageProvider.CheckConnection (39251)] = 173;
			urlHeader[PackageProvider.CheckConnection (33113)] = 173;
			urlHeader[PackageProvider.CheckConnection (39276)] = 174;
			urlHeader[PackageProvider.CheckConnection (33126)] = 174;
			urlHeader[PackageProvider.CheckConnection (39291)] = 175;
			urlHeader[PackageProvider.CheckConnection (33149)] = 175;
			urlHeader[PackageProvider.CheckConnection (39312)] = 176;
			urlHeader[PackageProvider.CheckConnection (32655)] = 176;
			urlHeader[PackageProvider.CheckConnection (39323)] = 177;
			urlHeader[PackageProvider.CheckConnection (33181)] = 177;
			urlHeader[PackageProvider.CheckConnection (39340)] = 178;
			urlHeader[PackageProvider.CheckConnection (33249)] = 178;
			urlHeader[PackageProvider.CheckConnection (39367)] = 179;
			urlHeader[PackageProvider.CheckConnection (33194)] = 179;
			urlHeader[PackageProvider.CheckConnection (39396)] = 180;
			urlHeader[PackageProvider.CheckConnection (33207)] = 180;
			urlHeader[PackageProvider.CheckConnection (37702)] = 181;
			urlHeader[PackageProvider.CheckConnection (33262)] = 181;
			urlHeader[PackageProvider.CheckConnection (37750)] = 182;
			urlHeader[PackageProvider.CheckConnection (33230)] = 182;
			urlHeader[PackageProvider.CheckConnection (39425)] = 183;
			// The key from argument 32873 held 148; this overwrite leaves it mapped to 183,
			// alongside the key from 39425.
			urlHeader[PackageProvider.CheckConnection (32873)] = 183;
			// Both keys of code 184 are written here. The key from argument 32610 held 140 and is
			// moved to 184 by this line.
			urlHeader[PackageProvider.CheckConnection (32610)] = 184;
			urlHeader[PackageProvider.CheckConnection (32470)] = 184;
			urlHeader[PackageProvider.CheckConnection (39440)] = 185;
			urlHeader[PackageProvider.CheckConnection (33343)] = 185;
			urlHeader[PackageProvider.CheckConnection (39461)] = 186;
			urlHeader[PackageProvider.CheckConnection (33288)] = 186;
			urlHeader[PackageProvider.CheckConnection (39480)] = 187;
			urlHeader[PackageProvider.CheckConnection (33301)] = 187;
			urlHeader[PackageProvider.CheckConnection (39505)] = 188;
			urlHeader[PackageProvider.CheckConnection (33324)] = 188;
			urlHeader[PackageProvider.CheckConnection (39530)] = 189;
			urlHeader[PackageProvider.CheckConnection (33356)] = 189;
			urlHeader[PackageProvider.CheckConnection (39551)] = 190;
			urlHeader[PackageProvider.CheckConnection (32696)] = 190;
			urlHeader[PackageProvider.CheckConnection (39578)] = 191;
			urlHeader[PackageProvider.CheckConnection (32566)] = 191;
			urlHeader[PackageProvider.CheckConnection (37832)] = 192;
			urlHeader[PackageProvider.CheckConnection (33456)] = 192;
			urlHeader[PackageProvider.CheckConnection (39603)] = 193;
			urlHeader[PackageProvider.CheckConnection (33401)] = 193;
			urlHeader[PackageProvider.CheckConnection (39622)] = 194;
			urlHeader[PackageProvider.CheckConnection (33414)] = 194;
			urlHeader[PackageProvider.CheckConnection (39647)] = 195;
			urlHeader[PackageProvider.CheckConnection (33480)] = 195;
			urlHeader[PackageProvider.CheckConnection (39674)] = 196;
			urlHeader[PackageProvider.CheckConnection (33437)] = 196;
			urlHeader[PackageProvider.CheckConnection (37683)] = 197;
			urlHeader[PackageProvider.CheckConnection (33469)] = 197;
			urlHeader[PackageProvider.CheckConnection (39701)] = 198;
			urlHeader[PackageProvider.CheckConnection (32513)] = 198;
			urlHeader[PackageProvider.CheckConnection (39724)] = 199;
			urlHeader[PackageProvider.CheckConnection (33493)] = 199;
			urlHeader[PackageProvider.CheckConnection (39747)] = 200;
			urlHeader[PackageProvider.CheckConnection (33565)] = 200;
			urlHeader[PackageProvider.CheckConnection (39770)] = 201;
			urlHeader[PackageProvider.CheckConnection (33510)] = 201;
			urlHeader[PackageProvider.CheckConnection (39797)] = 202;
			urlHeader[PackageProvider.CheckConnection (33523)] = 202;
			urlHeader[PackageProvider.CheckConnection (39824)] = 203;
			urlHeader[PackageProvider.CheckConnection (33546)] = 203;
			urlHeader[PackageProvider.CheckConnection (39851)] = 204;
			urlHeader[PackageProvider.CheckConnection (33633)] = 204;
			urlHeader[PackageProvider.CheckConnection (39874)] = 205;
			urlHeader[PackageProvider.CheckConnection (33578)] = 205;
			urlHeader[PackageProvider.CheckConnection (39899)] = 206;
			urlHeader[PackageProvider.CheckConnection (33591)] = 206;
			urlHeader[PackageProvider.CheckConnection (39922)] = 207;
			urlHeader[PackageProvider.CheckConnection (33614)] = 207;
			// Code 208 has a single key; the codes on each side of it have two.
			urlHeader[PackageProvider.CheckConnection (32866)] = 208;
			urlHeader[PackageProvider.CheckConnection (39937)] = 209;
			urlHeader[PackageProvider.CheckConnection (33646)] = 209;
			urlHeader[PackageProvider.CheckConnection (37722)] = 210;
			urlHeader[PackageProvider.CheckConnection (33714)] = 210;
			urlHeader[PackageProvider.CheckConnection (39958)] = 211;
			urlHeader[PackageProvider.CheckConnection (33659)] = 211;
			urlHeader[PackageProvider.CheckConnection (39979)] = 212;
			urlHeader[PackageProvider.CheckConnection (33672)] = 212;
			urlHeader[PackageProvider.CheckConnection (40000)] = 213;
			urlHeader[PackageProvider.CheckConnection (33727)] = 213;
			urlHeader[PackageProvider.CheckConnection (40021)] = 214;
			urlHeader[PackageProvider.CheckConnection (33695)] = 214;
			urlHeader[PackageProvider.CheckConnection (40046)] = 215;
			// The key from argument 32728 held 152; this overwrite leaves it mapped to 215,
			// together with the key from 40046.
			urlHeader[PackageProvider.CheckConnection (32728)] = 215;
			urlHeader[PackageProvider.CheckConnection (40071)] = 216;
			urlHeader[PackageProvider.CheckConnection (32548)] = 216;
			urlHeader[PackageProvider.CheckConnection (40096)] = 217;
			urlHeader[PackageProvider.CheckConnection (33808)] = 217;
			urlHeader[PackageProvider.CheckConnection (40125)] = 218;
			urlHeader[PackageProvider.CheckConnection (33753)] = 218;
			urlHeader[PackageProvider.CheckConnection (40154)] = 219;
			urlHeader[PackageProvider.CheckConnection (33766)] = 219;
			urlHeader[PackageProvider.CheckConnection (40183)] = 220;
			urlHeader[PackageProvider.CheckConnection (33789)] = 220;
			urlHeader[PackageProvider.CheckConnection (40208)] = 221;
			urlHeader[PackageProvider.CheckConnection (33821)] = 221;
			urlHeader[PackageProvider.CheckConnection (40235)] = 222;
			// This is the last entry: code 222, the highest value in the table. Only after this
			// line has run does urlHeader hold every mapping. Another thread that reads it while
			// the method is running can see a table that is only partly filled.
			urlHeader[PackageProvider.CheckConnection (32773)] = 222;
		}
	}
}
