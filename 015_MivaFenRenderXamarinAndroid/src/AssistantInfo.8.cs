/*
 * Builds the static table containerLength, which maps strings returned by StoreLoader.SelectSymbol
 * for fixed integer arguments to integer codes. ExitServer puts a brand-new dictionary in the
 * field and fills it one entry at a time, so afterwards the table holds only what this call wrote.
 * Most codes are written under two different arguments and some under one. The codes run from 0 to
 * 94 and then from 129 to 222, with nothing in between. Every write uses the indexer, so a key
 * produced twice keeps the value of its last write instead of throwing.
 */
#pragma warning disable 1591
namespace MivaFen.Render.Xamarin.Android
{
	internal partial class AssistantInfo : Menu
	{
		/// <summary>
		/// Takes nothing and returns nothing. Its effects are the new dictionary in containerLength
		/// and the SelectSymbol calls made to get the keys. Calling it again rebuilds the whole
		/// table, so repeated calls give the same contents as long as SelectSymbol returns the same
		/// string for the same argument.
		/// </summary>
		private static void ExitServer()
		{
			// The new Dictionary uses the default string comparer, which is ordinal and
			// case-sensitive, so keys that differ only in letter case are separate entries.
			// Assigning the field before filling replaces the old table outright. Any holder of a
			// reference to the previous dictionary keeps seeing the previous entries.
			containerLength = new global::System.Collections.Generic.Dictionary<string, int>();
			// Each entry pairs the string SelectSymbol returns for an integer argument with a
			// code. The argument only fetches the key and has no numeric link to the code; here
			// 30922 yields code 0. Indexer assignment adds a missing key or overwrites an existing
			// one, and a null key would make it throw ArgumentNullException.
			containerLength[StoreLoader.SelectSymbol(30922)] = 0;
			containerLength[StoreLoader.SelectSymbol(30933)] = 1;
			// Code 2 is written under two arguments in a row, so a lookup by either resulting
			// string yields 2. A reverse lookup from the value 2 would therefore find two keys,
			// not one.
			containerLength[StoreLoader.SelectSymbol(38024)] = 2;
			containerLength[StoreLoader.SelectSymbol(30946)] = 2;
			// Code 3 gets a single key, while 2 and 4 get two each. The number of keys per code
			// varies irregularly in this early range, so it can't be inferred from the value.
			containerLength[StoreLoader.SelectSymbol(30963)] = 3;
			containerLength[StoreLoader.SelectSymbol(38043)] = 4;
			containerLength[StoreLoader.SelectSymbol(30984)] = 4;
			containerLength[StoreLoader.SelectSymbol(30997)] = 5;
			containerLength[StoreLoader.SelectSymbol(31012)] = 6;
			containerLength[StoreLoader.SelectSymbol(38066)] = 7;
			containerLength[StoreLoader.SelectSymbol(31807)] = 7;
			containerLength[StoreLoader.SelectSymbol(31052)] = 8;
			containerLength[StoreLoader.SelectSymbol(31071)] = 9;
			containerLength[StoreLoader.SelectSymbol(38083)] = 10;
			containerLength[StoreLoader.SelectSymbol(31092)] = 10;
			containerLength[StoreLoader.SelectSymbol(31109)] = 11;
			containerLength[StoreLoader.SelectSymbol(31118)] = 12;
			containerLength[StoreLoader.SelectSymbol(32855)] = 13;
			// Argument 31129 is written again later with code 141. If SelectSymbol returns the
			// same string both times, that later write replaces this one, so the string resolves
			// to 141 and code 13 is left with only the key from 32855.
			containerLength[StoreLoader.SelectSymbol(31129)] = 13;
			// Each code from 14 through 31 gets exactly one key: eighteen consecutive single-key
			// entries.
			containerLength[StoreLoader.SelectSymbol(31142)] = 14;
			containerLength[StoreLoader.SelectSymbol(31155)] = 15;
			containerLength[StoreLoader.SelectSymbol(31166)] = 16;
			containerLength[StoreLoader.SelectSymbol(31175)] = 17;
			containerLength[StoreLoader.SelectSymbol(31182)] = 18;
			containerLength[StoreLoader.SelectSymbol(31189)] = 19;
			containerLength[StoreLoader.SelectSymbol(31200)] = 20;
			containerLength[StoreLoader.SelectSymbol(31209)] = 21;
			containerLength[StoreLoader.SelectSymbol(31218)] = 22;
			containerLength[StoreLoader.SelectSymbol(31225)] = 23;
			containerLength[StoreLoader.SelectSymbol(31236)] = 24;
			containerLength[StoreLoader.SelectSymbol(31247)] = 25;
			containerLength[StoreLoader.SelectSymbol(31256)] = 26;
			containerLength[StoreLoader.SelectSymbol(31267)] = 27;
			containerLength[StoreLoader.SelectSymbol(31286)] = 28;
			containerLength[StoreLoader.SelectSymbol(31295)] = 29;
			containerLength[StoreLoader.SelectSymbol(31306)] = 30;
			containerLength[StoreLoader.SelectSymbol(31321)] = 31;
			// From 32 onward the entries settle into pairs. Each code is first written under a
			// higher argument, mostly in the 37000–39000 range, and then under one nearer 31000.
			// Codes 40 and 54 use the small arguments 166 and 163 as their second key.
			containerLength[StoreLoader.SelectSymbol(38108)] = 32;
			containerLength[StoreLoader.SelectSymbol(31338)] = 32;
			containerLength[StoreLoader.SelectSymbol(38127)] = 33;
			containerLength[StoreLoader.SelectSymbol(31343)] = 33;
			containerLength[StoreLoader.SelectSymbol(38138)] = 34;
			containerLength[StoreLoader.SelectSymbol(31346)] = 34;
			containerLength[StoreLoader.SelectSymbol(38147)] = 35;
			containerLength[StoreLoader.SelectSymbol(31349)] = 35;
			containerLength[StoreLoader.SelectSymbol(37788)] = 36;
			containerLength[StoreLoader.SelectSymbol(31352)] = 36;
			containerLength[StoreLoader.SelectSymbol(38154)] = 37;
			containerLength[StoreLoader.SelectSymbol(31355)] = 37;
			containerLength[StoreLoader.SelectSymbol(38169)] = 38;
			containerLength[StoreLoader.SelectSymbol(31358)] = 38;
			containerLength[StoreLoader.SelectSymbol(38176)] = 39;
			containerLength[StoreLoader.SelectSymbol(31361)] = 39;
			containerLength[StoreLoader.SelectSymbol(38187)] = 40;
			containerLength[StoreLoader.SelectSymbol(166)] = 40;
			containerLength[StoreLoader.SelectSymbol(38194)] = 41;
			containerLength[StoreLoader.SelectSymbol(31364)] = 41;
			containerLength[StoreLoader.SelectSymbol(38203)] = 42;
			containerLength[StoreLoader.SelectSymbol(31367)] = 42;
			containerLength[StoreLoader.SelectSymbol(38216)] = 43;
			containerLength[StoreLoader.SelectSymbol(31370)] = 43;
			containerLength[StoreLoader.SelectSymbol(38227)] = 44;
			containerLength[StoreLoader.SelectSymbol(31373)] = 44;
			containerLength[StoreLoader.SelectSymbol(38240)] = 45;
			containerLength[StoreLoader.SelectSymbol(31376)] = 45;
			containerLength[StoreLoader.SelectSymbol(38245)] = 46;
			containerLength[StoreLoader.SelectSymbol(31379)] = 46;
			containerLength[StoreLoader.SelectSymbol(38250)] = 47;
			containerLength[StoreLoader.SelectSymbol(31382)] = 47;
			containerLength[StoreLoader.SelectSymbol(38265)] = 48;
			containerLength[StoreLoader.SelectSymbol(31385)] = 48;
			containerLength[StoreLoader.SelectSymbol(38270)] = 49;
			containerLength[StoreLoader.SelectSymbol(31388)] = 49;
			containerLength[StoreLoader.SelectSymbol(38281)] = 50;
			containerLength[StoreLoader.SelectSymbol(31391)] = 50;
			containerLength[StoreLoader.SelectSymbol(38288)] = 51;
			containerLength[StoreLoader.SelectSymbol(31394)] = 51;
			containerLength[StoreLoader.SelectSymbol(38299)] = 52;
			containerLength[StoreLoader.SelectSymbol(31397)] = 52;
			containerLength[StoreLoader.SelectSymbol(38306)] = 53;
			containerLength[StoreLoader.SelectSymbol(31400)] = 53;
			containerLength[StoreLoader.SelectSymbol(38321)] = 54;
			containerLength[StoreLoader.SelectSymbol(163)] = 54;
			containerLength[StoreLoader.SelectSymbol(37739)] = 55;
			containerLength[StoreLoader.SelectSymbol(31403)] = 55;
			containerLength[StoreLoader.SelectSymbol(38334)] = 56;
			containerLength[StoreLoader.SelectSymbol(31406)] = 56;
			containerLength[StoreLoader.SelectSymbol(38339)] = 57;
			containerLength[StoreLoader.SelectSymbol(31409)] = 57;
			containerLength[StoreLoader.SelectSymbol(38346)] = 58;
			containerLength[StoreLoader.SelectSymbol(31412)] = 58;
			// Code 59 breaks the pairing with a single key, as do 61 and 63 just below. Each still
			// appears exactly once as a value.
			containerLength[StoreLoader.SelectSymbol(31415)] = 59;
			containerLength[StoreLoader.SelectSymbol(38355)] = 60;
			containerLength[StoreLoader.SelectSymbol(31438)] = 60;
			containerLength[StoreLoader.SelectSymbol(31457)] = 61;
			containerLength[StoreLoader.SelectSymbol(38374)] = 62;
			containerLength[StoreLoader.SelectSymbol(31482)] = 62;
			containerLength[StoreLoader.SelectSymbol(31505)] = 63;
			containerLength[StoreLoader.SelectSymbol(38401)] = 64;
			containerLength[StoreLoader.SelectSymbol(32229)] = 64;
			containerLength[StoreLoader.SelectSymbol(38420)] = 65;
			containerLength[StoreLoader.SelectSymbol(31545)] = 65;
			containerLength[StoreLoader.SelectSymbol(38431)] = 66;
			containerLength[StoreLoader.SelectSymbol(31548)] = 66;
			containerLength[StoreLoader.SelectSymbol(38440)] = 67;
			containerLength[StoreLoader.SelectSymbol(31551)] = 67;
			containerLength[StoreLoader.SelectSymbol(38447)] = 68;
			containerLength[StoreLoader.SelectSymbol(31554)] = 68;
			containerLength[StoreLoader.SelectSymbol(38458)] = 69;
			containerLength[StoreLoader.SelectSymbol(31557)] = 69;
			containerLength[StoreLoader.SelectSymbol(38473)] = 70;
			containerLength[StoreLoader.SelectSymbol(31560)] = 70;
			containerLength[StoreLoader.SelectSymbol(38480)] = 71;
			containerLength[StoreLoader.SelectSymbol(31563)] = 71;
			containerLength[StoreLoader.SelectSymbol(38491)] = 72;
			containerLength[StoreLoader.SelectSymbol(31566)] = 72;
			containerLength[StoreLoader.SelectSymbol(38498)] = 73;
			containerLength[StoreLoader.SelectSymbol(31569)] = 73;
			containerLength[StoreLoader.SelectSymbol(38507)] = 74;
			containerLength[StoreLoader.SelectSymbol(31572)] = 74;
			containerLength[StoreLoader.SelectSymbol(38516)] = 75;
			containerLength[StoreLoader.SelectSymbol(31575)] = 75;
			containerLength[StoreLoader.SelectSymbol(38527)] = 76;
			containerLength[StoreLoader.SelectSymbol(31578)] = 76;
			// Argument 32631 is written again later with code 149. With the same string both
			// times, the later write wins, so code 77 keeps only the key from 31581.
			containerLength[StoreLoader.SelectSymbol(32631)] = 77;
			containerLength[StoreLoader.SelectSymbol(31581)] = 77;
			containerLength[StoreLoader.SelectSymbol(38540)] = 78;
			containerLength[StoreLoader.SelectSymbol(31584)] = 78;
			containerLength[StoreLoader.SelectSymbol(38545)] = 79;
			containerLength[StoreLoader.SelectSymbol(31587)] = 79;
			containerLength[StoreLoader.SelectSymbol(37717)] = 80;
			containerLength[StoreLoader.SelectSymbol(31590)] = 80;
			containerLength[StoreLoader.SelectSymbol(38560)] = 81;
			containerLength[StoreLoader.SelectSymbol(31593)] = 81;
			containerLength[StoreLoader.SelectSymbol(38571)] = 82;
			containerLength[StoreLoader.SelectSymbol(31596)] = 82;
			containerLength[StoreLoader.SelectSymbol(38578)] = 83;
			containerLength[StoreLoader.SelectSymbol(31599)] = 83;
			containerLength[StoreLoader.SelectSymbol(38589)] = 84;
			containerLength[StoreLoader.SelectSymbol(31602)] = 84;
			containerLength[StoreLoader.SelectSymbol(38596)] = 85;
			containerLength[StoreLoader.SelectSymbol(31605)] = 85;
			containerLength[StoreLoader.SelectSymbol(38611)] = 86;
			containerLength[StoreLoader.SelectSymbol(31608)] = 86;
			containerLength[StoreLoader.SelectSymbol(38624)] = 87;
			containerLength[StoreLoader.SelectSymbol(31611)] = 87;
			containerLength[StoreLoader.SelectSymbol(38635)] = 88;
			containerLength[StoreLoader.SelectSymbol(31614)] = 88;
			containerLength[StoreLoader.SelectSymbol(38640)] = 89;
			containerLength[StoreLoader.SelectSymbol(31617)] = 89;
			containerLength[StoreLoader.SelectSymbol(38647)] = 90;
			containerLength[StoreLoader.SelectSymbol(31620)] = 90;
			// Codes 91, 92 and 93 each have one key, and the pair for 94 then closes the first
			// block.
			containerLength[StoreLoader.SelectSymbol(31623)] = 91;
			containerLength[StoreLoader.SelectSymbol(31642)] = 92;
			containerLength[StoreLoader.SelectSymbol(31649)] = 93;
			containerLength[StoreLoader.SelectSymbol(38656)] = 94;
			containerLength[StoreLoader.SelectSymbol(31670)] = 94;
			// The codes jump from 94 straight to 129, and no entry yields any value from 95 to
			// 128. Looking up an absent string with the indexer throws KeyNotFoundException, while
			// TryGetValue returns false.
			containerLength[StoreLoader.SelectSymbol(38671)] = 129;
			containerLength[StoreLoader.SelectSymbol(31691)] = 129;
			containerLength[StoreLoader.SelectSymbol(38688)] = 130;
			containerLength[StoreLoader.SelectSymbol(31712)] = 130;
			containerLength[StoreLoader.SelectSymbol(37616)] = 131;
			containerLength[StoreLoader.SelectSymbol(31721)] = 131;
			containerLength[StoreLoader.SelectSymbol(31738)] = 132;
			containerLength[StoreLoader.SelectSymbol(31790)] = 132;
			containerLength[StoreLoader.SelectSymbol(37599)] = 133;
			containerLength[StoreLoader.SelectSymbol(31755)] = 133;
			containerLength[StoreLoader.SelectSymbol(31762)] = 134;
			containerLength[StoreLoader.SelectSymbol(32741)] = 134;
			containerLength[StoreLoader.SelectSymbol(38701)] = 135;
			containerLength[StoreLoader.SelectSymbol(31775)] = 135;
			containerLength[StoreLoader.SelectSymbol(38710)] = 136;
			containerLength[StoreLoader.SelectSymbol(32326)] = 136;
			containerLength[StoreLoader.SelectSymbol(38725)] = 137;
			containerLength[StoreLoader.SelectSymbol(32917)] = 137;
			containerLength[StoreLoader.SelectSymbol(38736)] = 138;
			containerLength[StoreLoader.SelectSymbol(32434)] = 138;
			containerLength[StoreLoader.SelectSymbol(38747)] = 139;
			containerLength[StoreLoader.SelectSymbol(31855)] = 139;
			containerLength[StoreLoader.SelectSymbol(38766)] = 140;
			// Argument 32610 is written again later with code 184. If the strings match, that
			// later value stands and code 140 is reachable only through 38766.
			containerLength[StoreLoader.SelectSymbol(32610)] = 140;
			containerLength[StoreLoader.SelectSymbol(38785)] = 141;
			// This is the second write for argument 31129, which earlier gave 13. Because it comes
			// later, 141 is the value a lookup sees whenever both calls return the same string.
			containerLength[StoreLoader.SelectSymbol(31129)] = 141;
			containerLength[StoreLoader.SelectSymbol(38800)] = 142;
			containerLength[StoreLoader.SelectSymbol(32834)] = 142;
			containerLength[StoreLoader.SelectSymbol(38821)] = 143;
			containerLength[StoreLoader.SelectSymbol(32283)] = 143;
			// Codes 144 and 145 each get a single key. Apart from 208, they are the only
			// single-key codes in the 129–222 block.
			containerLength[StoreLoader.SelectSymbol(32760)] = 144;
			containerLength[StoreLoader.SelectSymbol(32677)] = 145;
			containerLength[StoreLoader.SelectSymbol(38840)] = 146;
			containerLength[StoreLoader.SelectSymbol(32811)] = 146;
			containerLength[StoreLoader.SelectSymbol(37635)] = 147;
			containerLength[StoreLoader.SelectSymbol(32890)] = 147;
			// Argument 32873 is written again later with code 183. With matching strings that
			// write replaces this one, leaving 148 with only the key from 32240.
			containerLength[StoreLoader.SelectSymbol(32873)] = 148;
			containerLength[StoreLoader.SelectSymbol(32240)] = 148;
			containerLength[StoreLoader.SelectSymbol(38853)] = 149;
			// This is the second write for argument 32631, whose first write gave 77. As the later
			// write, 149 is what that string resolves to if SelectSymbol is consistent.
			containerLength[StoreLoader.SelectSymbol(32631)] = 149;
			containerLength[StoreLoader.SelectSymbol(37660)] = 150;
			containerLength[StoreLoader.SelectSymbol(32022)] = 150;
			containerLength[StoreLoader.SelectSymbol(32041)] = 151;
			containerLength[StoreLoader.SelectSymbol(31993)] = 151;
			// Argument 32728 is written again later with code 215. In that case code 152 keeps
			// only the key from 32352.
			containerLength[StoreLoader.SelectSymbol(32728)] = 152;
			containerLength[StoreLoader.SelectSymbol(32352)] = 152;
			containerLength[StoreLoader.SelectSymbol(37582)] = 153;
			containerLength[StoreLoader.SelectSymbol(32587)] = 153;
			containerLength[StoreLoader.SelectSymbol(38878)] = 154;
			containerLength[StoreLoader.SelectSymbol(32488)] = 154;
			containerLength[StoreLoader.SelectSymbol(37765)] = 155;
			containerLength[StoreLoader.SelectSymbol(32135)] = 155;
			containerLength[StoreLoader.SelectSymbol(32164)] = 156;
			containerLength[StoreLoader.SelectSymbol(32707)] = 156;
			containerLength[StoreLoader.SelectSymbol(38901)] = 157;
			containerLength[StoreLoader.SelectSymbol(32662)] = 157;
			containerLength[StoreLoader.SelectSymbol(38924)] = 158;
			containerLength[StoreLoader.SelectSymbol(32784)] = 158;
			containerLength[StoreLoader.SelectSymbol(38949)] = 159;
			containerLength[StoreLoader.SelectSymbol(32204)] = 159;
			containerLength[StoreLoader.SelectSymbol(38978)] = 160;
			containerLength[StoreLoader.SelectSymbol(32991)] = 160;
			containerLength[StoreLoader.SelectSymbol(38989)] = 161;
			containerLength[StoreLoader.SelectSymbol(32936)] = 161;
			containerLength[StoreLoader.SelectSymbol(39006)] = 162;
			containerLength[StoreLoader.SelectSymbol(32949)] = 162;
			containerLength[StoreLoader.SelectSymbol(39023)] = 163;
			containerLength[StoreLoader.SelectSymbol(33015)] = 163;
			containerLength[StoreLoader.SelectSymbol(39046)] = 164;
			containerLength[StoreLoader.SelectSymbol(32972)] = 164;
			containerLength[StoreLoader.SelectSymbol(39075)] = 165;
			containerLength[StoreLoader.SelectSymbol(33004)] = 165;
			containerLength[StoreLoader.SelectSymbol(39096)] = 166;
			containerLength[StoreLoader.SelectSymbol(32429)] = 166;
			containerLength[StoreLoader.SelectSymbol(39113)] = 167;
			containerLength[StoreLoader.SelectSymbol(33028)] = 167;
			containerLength[StoreLoader.SelectSymbol(39138)] = 168;
			containerLength[StoreLoader.SelectSymbol(33100)] = 168;
			containerLength[StoreLoader.SelectSymbol(39149)] = 169;
			containerLength[StoreLoader.SelectSymbol(33045)] = 169;
			containerLength[StoreLoader.SelectSymbol(39178)] = 170;
			containerLength[StoreLoader.SelectSymbol(33058)] = 170;
			containerLength[StoreLoader.SelectSymbol(39207)] = 171;
			containerLength[StoreLoader.SelectSymbol(33081)] = 171;
			containerLength[StoreLoader.SelectSymbol(39226)] = 172;
			containerLength[StoreLoader.SelectSymbol(33168)] = 172;
			containerLength[StoreLoader.SelectSymbol(39251)] = 173;
			containerLength[StoreLoader.SelectSymbol(33113)] = 173;
			containerLength[StoreLoader.SelectSymbol(39276)] = 174;
			containerLength[StoreLoader.SelectSymbol(33126)] = 174;
			containerLength[StoreLoader.SelectSymbol(39291)] = 175;
			containerLength[StoreLoader.SelectSymbol(33149)] = 175;
			containerLength[StoreLoader.SelectSymbol(39312)] = 176;
			containerLength[StoreLoader.SelectSymbol(32655)] = 176;
			containerLength[StoreLoader.SelectSymbol(39323)] = 177;
			containerLength[StoreLoader.SelectSymbol(33181)] = 177;
			containerLength[StoreLoader.SelectSymbol(39340)] = 178;
			containerLength[StoreLoader.SelectSymbol(33249)] = 178;
			containerLength[StoreLoader.SelectSymbol(39367)] = 179;
			containerLength[StoreLoader.SelectSymbol(33194)] = 179;
			containerLength[StoreLoader.SelectSymbol(39396)] = 180;
			containerLength[StoreLoader.SelectSymbol(33207)] = 180;
			containerLength[StoreLoader.SelectSymbol(37702)] = 181;
			containerLength[StoreLoader.SelectSymbol(33262)] = 181;
			containerLength[StoreLoader.SelectSymbol(37750)] = 182;
			containerLength[StoreLoader.SelectSymbol(33230)] = 182;
			containerLength[StoreLoader.SelectSymbol(39425)] = 183;
			// This is the second write for argument 32873, which earlier gave 148. Under matching
			// strings this later value, 183, is the one kept.
			containerLength[StoreLoader.SelectSymbol(32873)] = 183;
			// This is the second write for argument 32610, which earlier gave 140. Being later,
			// 184 is the value stored for that string when both calls agree.
			containerLength[StoreLoader.SelectSymbol(32610)] = 184;
			containerLength[StoreLoader.SelectSymbol(32470)] = 184;
			containerLength[StoreLoader.SelectSymbol(39440)] = 185;
			containerLength[StoreLoader.SelectSymbol(33343)] = 185;
			containerLength[StoreLoader.SelectSymbol(39461)] = 186;
			containerLength[StoreLoader.SelectSymbol(33288)] = 186;
			containerLength[StoreLoader.SelectSymbol(39480)] = 187;
			containerLength[StoreLoader.SelectSymbol(33301)] = 187;
			containerLength[StoreLoader.SelectSymbol(39505)] = 188;
			containerLength[StoreLoader.SelectSymbol(33324)] = 188;
			containerLength[StoreLoader.SelectSymbol(39530)] = 189;
			containerLength[StoreLoader.SelectSymbol(33356)] = 189;
			containerLength[StoreLoader.SelectSymbol(39551)] = 190;
			containerLength[StoreLoader.SelectSymbol(32696)] = 190;
			containerLength[StoreLoader.SelectSymbol(39578)] = 191;
			containerLength[StoreLoader.SelectSymbol(32566)] = 191;
			containerLength[StoreLoader.SelectSymbol(37832)] = 192;
			containerLength[StoreLoader.SelectSymbol(33456)] = 192;
			containerLength[StoreLoader.SelectSymbol(39603)] = 193;
			containerLength[StoreLoader.SelectSymbol(33401)] = 193;
			containerLength[StoreLoader.SelectSymbol(39622)] = 194;
			containerLength[StoreLoader.SelectSymbol(33414)] = 194;
			containerLength[StoreLoader.SelectSymbol(39647)] = 195;
			containerLength[StoreLoader.SelectSymbol(33480)] = 195;
			containerLength[StoreLoader.SelectSymbol(39674)] = 196;
			containerLength[StoreLoader.SelectSymbol(33437)] = 196;
			containerLength[StoreLoader.SelectSymbol(37683)] = 197;
			containerLength[StoreLoader.SelectSymbol(33469)] = 197;
			containerLength[StoreLoader.SelectSymbol(39701)] = 198;
			containerLength[StoreLoader.SelectSymbol(32513)] = 198;
			containerLength[StoreLoader.SelectSymbol(39724)] = 199;
			containerLength[StoreLoader.SelectSymbol(33493)] = 199;
			containerLength[StoreLoader.SelectSymbol(39747)] = 200;
			containerLength[StoreLoader.SelectSymbol(33565)] = 200;
			containerLength[StoreLoader.SelectSymbol(39770)] = 201;
			containerLength[StoreLoader.SelectSymbol(33510)] = 201;
			containerLength[StoreLoader.SelectSymbol(39797)] = 202;
			containerLength[StoreLoader.SelectSymbol(33523)] = 202;
			containerLength[StoreLoader.SelectSymbol(39824)] = 203;
			containerLength[StoreLoader.SelectSymbol(33546)] = 203;
			containerLength[StoreLoader.SelectSymbol(39851)] = 204;
			containerLength[StoreLoader.SelectSymbol(33633)] = 204;
			containerLength[StoreLoader.SelectSymbol(39874)] = 205;
			containerLength[StoreLoader.SelectSymbol(33578)] = 205;
			containerLength[StoreLoader.SelectSymbol(39899)] = 206;
			containerLength[StoreLoader.SelectSymbol(33591)] = 206;
			containerLength[StoreLoader.SelectSymbol(39922)] = 207;
			containerLength[StoreLoader.SelectSymbol(33614)] = 207;
			// Code 208 is written under a single argument, between the two-key codes 207 and 209.
			containerLength[StoreLoader.SelectSymbol(32866)] = 208;
			containerLength[StoreLoader.SelectSymbol(39937)] = 209;
			containerLength[StoreLoader.SelectSymbol(33646)] = 209;
			containerLength[StoreLoader.SelectSymbol(37722)] = 210;
			containerLength[StoreLoader.SelectSymbol(33714)] = 210;
			containerLength[StoreLoader.SelectSymbol(39958)] = 211;
			containerLength[StoreLoader.SelectSymbol(33659)] = 211;
			containerLength[StoreLoader.SelectSymbol(39979)] = 212;
			containerLength[StoreLoader.SelectSymbol(33672)] = 212;
			containerLength[StoreLoader.SelectSymbol(40000)] = 213;
			containerLength[StoreLoader.SelectSymbol(33727)] = 213;
			containerLength[StoreLoader.SelectSymbol(40021)] = 214;
			containerLength[StoreLoader.SelectSymbol(33695)] = 214;
			containerLength[StoreLoader.SelectSymbol(40046)] = 215;
			// This is the second write for argument 32728, which earlier gave 152, so its string
			// ends up mapped to 215 when both calls return the same value.
			containerLength[StoreLoader.SelectSymbol(32728)] = 215;
			containerLength[StoreLoader.SelectSymbol(40071)] = 216;
			containerLength[StoreLoader.SelectSymbol(32548)] = 216;
			containerLength[StoreLoader.SelectSymbol(40096)] = 217;
			containerLength[StoreLoader.SelectSymbol(33808)] = 217;
			containerLength[StoreLoader.SelectSymbol(40125)] = 218;
			containerLength[StoreLoader.SelectSymbol(33753)] = 218;
			containerLength[StoreLoader.SelectSymbol(40154)] = 219;
			containerLength[StoreLoader.SelectSymbol(33766)] = 219;
			containerLength[StoreLoader.SelectSymbol(40183)] = 220;
			containerLength[StoreLoader.SelectSymbol(33789)] = 220;
			containerLength[StoreLoader.SelectSymbol(40208)] = 221;
			containerLength[StoreLoader.SelectSymbol(33821)] = 221;
			containerLength[StoreLoader.SelectSymbol(40235)] = 222;
			// This is the last of 342 indexer writes, and 222 is the highest code. Five arguments
			// are each written twice. If those pairs return equal strings and all other strings
			// differ, Count ends at 337. The dictionary stays mutable, so later code can still add
			// or change entries.
			containerLength[StoreLoader.SelectSymbol(32773)] = 222;
		}
	}
}
