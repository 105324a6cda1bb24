/*
 * Builds a static lookup table that maps strings, each produced by CommandResolver.ShowVector from
 * an integer argument, to integer codes. JoinClient creates a new Dictionary<string, int>, stores
 * it in the shared static valuesHandle field, and then fills it with one indexer assignment per
 * key. Most codes are reached by two different keys, so many keys can lead to one code. The codes
 * run from 0 through 94 and then from 129 through 222. The indexer overwrites an existing entry
 * instead of throwing, so wherever ShowVector yields the same key twice, the order of the
 * assignments decides the final value.
 */
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class AssistantHelper : EmulatorDictionary
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is to replace valuesHandle with a
		/// freshly filled table. Each call rebuilds the whole table from scratch, with one
		/// ShowVector call and one dictionary write per line, so code that reads valuesHandle
		/// cannot count on any entry until a call has run to its end. Nothing here synchronizes
		/// access, so a reader on another thread during a call can see the new table while it is
		/// still only partly filled.
		/// </summary>
		private static void JoinClient()
		{
			// The new dictionary is stored in valuesHandle before any entry is added, so the field
			// already points at the new, empty table while the assignments below run. If one of
			// them throws, for example ArgumentNullException for a null key, the field keeps the
			// partial table and the previous one is lost. No comparer is passed, so keys match by
			// the default ordinal, case-sensitive string equality.
			valuesHandle = new Dictionary<string, int>();
			// Codes 0 and 1 each get a single key, so a lookup of the string returned by
			// ShowVector(30922) yields 0 and nothing else leads to 0.
			valuesHandle[CommandResolver.ShowVector(30922)] = 0;
			valuesHandle[CommandResolver.ShowVector(30933)] = 1;
			// Code 2 is the first code reached by two keys: the strings from ShowVector(38024) and
			// ShowVector(30946) both map to 2, so the table by itself cannot tell which of the two
			// strings produced a 2.
			valuesHandle[CommandResolver.ShowVector(38024)] = 2;
			valuesHandle[CommandResolver.ShowVector(30946)] = 2;
			valuesHandle[CommandResolver.ShowVector(30963)] = 3;
			// Codes 4, 7, 10 and 13 follow the same two-key pattern as 2, while the codes between
			// them keep one key each.
			valuesHandle[CommandResolver.ShowVector(38043)] = 4;
			valuesHandle[CommandResolver.ShowVector(30984)] = 4;
			valuesHandle[CommandResolver.ShowVector(30997)] = 5;
			valuesHandle[CommandResolver.ShowVector(31012)] = 6;
			valuesHandle[CommandResolver.ShowVector(38066)] = 7;
			valuesHandle[CommandResolver.ShowVector(31807)] = 7;
			valuesHandle[CommandResolver.ShowVector(31052)] = 8;
			valuesHandle[CommandResolver.ShowVector(31071)] = 9;
			valuesHandle[CommandResolver.ShowVector(38083)] = 10;
			valuesHandle[CommandResolver.ShowVector(31092)] = 10;
			valuesHandle[CommandResolver.ShowVector(31109)] = 11;
			valuesHandle[CommandResolver.ShowVector(31118)] = 12;
			// ShowVector(31129) is written here with 13 and written again further down with 141.
			// If ShowVector returns the same string for the same argument, the second write
			// replaces this one, and 13 is then reachable only through ShowVector(32855).
			valuesHandle[CommandResolver.ShowVector(32855)] = 13;
			valuesHandle[CommandResolver.ShowVector(31129)] = 13;
			// From 14 through 31 every code has exactly one key, assigned in ascending order of
			// code.
			valuesHandle[CommandResolver.ShowVector(31142)] = 14;
			valuesHandle[CommandResolver.ShowVector(31155)] = 15;
			valuesHandle[CommandResolver.ShowVector(31166)] = 16;
			valuesHandle[CommandResolver.ShowVector(31175)] = 17;
			valuesHandle[CommandResolver.ShowVector(31182)] = 18;
			valuesHandle[CommandResolver.ShowVector(31189)] = 19;
			valuesHandle[CommandResolver.ShowVector(31200)] = 20;
			valuesHandle[CommandResolver.ShowVector(31209)] = 21;
			valuesHandle[CommandResolver.ShowVector(31218)] = 22;
			valuesHandle[CommandResolver.ShowVector(31225)] = 23;
			valuesHandle[CommandResolver.ShowVector(31236)] = 24;
			valuesHandle[CommandResolver.ShowVector(31247)] = 25;
			valuesHandle[CommandResolver.ShowVector(31256)] = 26;
			valuesHandle[CommandResolver.ShowVector(31267)] = 27;
			valuesHandle[CommandResolver.ShowVector(31286)] = 28;
			valuesHandle[CommandResolver.ShowVector(31295)] = 29;
			valuesHandle[CommandResolver.ShowVector(31306)] = 30;
			valuesHandle[CommandResolver.ShowVector(31321)] = 31;
			// From 32 through 58 every code gets two keys, each pair written on consecutive lines
			// with the same value.
			valuesHandle[CommandResolver.ShowVector(38108)] = 32;
			valuesHandle[CommandResolver.ShowVector(31338)] = 32;
			valuesHandle[CommandResolver.ShowVector(38127)] = 33;
			valuesHandle[CommandResolver.ShowVector(31343)] = 33;
			valuesHandle[CommandResolver.ShowVector(38138)] = 34;
			valuesHandle[CommandResolver.ShowVector(31346)] = 34;
			valuesHandle[CommandResolver.ShowVector(38147)] = 35;
			valuesHandle[CommandResolver.ShowVector(31349)] = 35;
			valuesHandle[CommandResolver.ShowVector(37788)] = 36;
			valuesHandle[CommandResolver.ShowVector(31352)] = 36;
			valuesHandle[CommandResolver.ShowVector(38154)] = 37;
			valuesHandle[CommandResolver.ShowVector(31355)] = 37;
			valuesHandle[CommandResolver.ShowVector(38169)] = 38;
			valuesHandle[CommandResolver.ShowVector(31358)] = 38;
			valuesHandle[CommandResolver.ShowVector(38176)] = 39;
			valuesHandle[CommandResolver.ShowVector(31361)] = 39;
			valuesHandle[CommandResolver.ShowVector(38187)] = 40;
			// The argument 166 is far below its neighbours, but only the returned string becomes
			// the key, so the size of the argument has no effect on the mapping itself.
			valuesHandle[CommandResolver.ShowVector(166)] = 40;
			valuesHandle[CommandResolver.ShowVector(38194)] = 41;
			valuesHandle[CommandResolver.ShowVector(31364)] = 41;
			valuesHandle[CommandResolver.ShowVector(38203)] = 42;
			valuesHandle[CommandResolver.ShowVector(31367)] = 42;
			valuesHandle[CommandResolver.ShowVector(38216)] = 43;
			valuesHandle[CommandResolver.ShowVector(31370)] = 43;
			valuesHandle[CommandResolver.ShowVector(38227)] = 44;
			valuesHandle[CommandResolver.ShowVector(31373)] = 44;
			valuesHandle[CommandResolver.ShowVector(38240)] = 45;
			valuesHandle[CommandResolver.ShowVector(31376)] = 45;
			valuesHandle[CommandResolver.ShowVector(38245)] = 46;
			valuesHandle[CommandResolver.ShowVector(31379)] = 46;
			valuesHandle[CommandResolver.ShowVector(38250)] = 47;
			valuesHandle[CommandResolver.ShowVector(31382)] = 47;
			valuesHandle[CommandResolver.ShowVector(38265)] = 48;
			valuesHandle[CommandResolver.ShowVector(31385)] = 48;
			valuesHandle[CommandResolver.ShowVector(38270)] = 49;
			valuesHandle[CommandResolver.ShowVector(31388)] = 49;
			valuesHandle[CommandResolver.ShowVector(38281)] = 50;
			valuesHandle[CommandResolver.ShowVector(31391)] = 50;
			valuesHandle[CommandResolver.ShowVector(38288)] = 51;
			valuesHandle[CommandResolver.ShowVector(31394)] = 51;
			valuesHandle[CommandResolver.ShowVector(38299)] = 52;
			valuesHandle[CommandResolver.ShowVector(31397)] = 52;
			valuesHandle[CommandResolver.ShowVector(38306)] = 53;
			valuesHandle[CommandResolver.ShowVector(31400)] = 53;
			valuesHandle[CommandResolver.ShowVector(38321)] = 54;
			valuesHandle[CommandResolver.ShowVector(163)] = 54;
			valuesHandle[CommandResolver.ShowVector(37739)] = 55;
			valuesHandle[CommandResolver.ShowVector(31403)] = 55;
			valuesHandle[CommandResolver.ShowVector(38334)] = 56;
			valuesHandle[CommandResolver.ShowVector(31406)] = 56;
			valuesHandle[CommandResolver.ShowVector(38339)] = 57;
			valuesHandle[CommandResolver.ShowVector(31409)] = 57;
			valuesHandle[CommandResolver.ShowVector(38346)] = 58;
			valuesHandle[CommandResolver.ShowVector(31412)] = 58;
			// Code 59 has a single key and breaks the pairing; 61 and 63 below are likewise
			// single.
			valuesHandle[CommandResolver.ShowVector(31415)] = 59;
			valuesHandle[CommandResolver.ShowVector(38355)] = 60;
			valuesHandle[CommandResolver.ShowVector(31438)] = 60;
			valuesHandle[CommandResolver.ShowVector(31457)] = 61;
			valuesHandle[CommandResolver.ShowVector(38374)] = 62;
			valuesHandle[CommandResolver.ShowVector(31482)] = 62;
			valuesHandle[CommandResolver.ShowVector(31505)] = 63;
			// From 64 through 90 every code is paired again, two keys per code on consecutive
			// lines.
			valuesHandle[CommandResolver.ShowVector(38401)] = 64;
			valuesHandle[CommandResolver.ShowVector(32229)] = 64;
			valuesHandle[CommandResolver.ShowVector(38420)] = 65;
			valuesHandle[CommandResolver.ShowVector(31545)] = 65;
			valuesHandle[CommandResolver.ShowVector(38431)] = 66;
			valuesHandle[CommandResolver.ShowVector(31548)] = 66;
			valuesHandle[CommandResolver.ShowVector(38440)] = 67;
			valuesHandle[CommandResolver.ShowVector(31551)] = 67;
			valuesHandle[CommandResolver.ShowVector(38447)] = 68;
			valuesHandle[CommandResolver.ShowVector(31554)] = 68;
			valuesHandle[CommandResolver.ShowVector(38458)] = 69;
			valuesHandle[CommandResolver.ShowVector(31557)] = 69;
			valuesHandle[CommandResolver.ShowVector(38473)] = 70;
			valuesHandle[CommandResolver.ShowVector(31560)] = 70;
			valuesHandle[CommandResolver.ShowVector(38480)] = 71;
			valuesHandle[CommandResolver.ShowVector(31563)] = 71;
			valuesHandle[CommandResolver.ShowVector(38491)] = 72;
			valuesHandle[CommandResolver.ShowVector(31566)] = 72;
			valuesHandle[CommandResolver.ShowVector(38498)] = 73;
			valuesHandle[CommandResolver.ShowVector(31569)] = 73;
			valuesHandle[CommandResolver.ShowVector(38507)] = 74;
			valuesHandle[CommandResolver.ShowVector(31572)] = 74;
			valuesHandle[CommandResolver.ShowVector(38516)] = 75;
			valuesHandle[CommandResolver.ShowVector(31575)] = 75;
			valuesHandle[CommandResolver.ShowVector(38527)] = 76;
			valuesHandle[CommandResolver.ShowVector(31578)] = 76;
			// ShowVector(32631) maps to 77 here but is written again with 149 further down. If
			// both calls give the same string, the later value stands and 77 stays reachable only
			// through ShowVector(31581).
			valuesHandle[CommandResolver.ShowVector(32631)] = 77;
			valuesHandle[CommandResolver.ShowVector(31581)] = 77;
			valuesHandle[CommandResolver.ShowVector(38540)] = 78;
			valuesHandle[CommandResolver.ShowVector(31584)] = 78;
			valuesHandle[CommandResolver.ShowVector(38545)] = 79;
			valuesHandle[CommandResolver.ShowVector(31587)] = 79;
			valuesHandle[CommandResolver.ShowVector(37717)] = 80;
			valuesHandle[CommandResolver.ShowVector(31590)] = 80;
			valuesHandle[CommandResolver.ShowVector(38560)] = 81;
			valuesHandle[CommandResolver.ShowVector(31593)] = 81;
			valuesHandle[CommandResolver.ShowVector(38571)] = 82;
			valuesHandle[CommandResolver.ShowVector(31596)] = 82;
			valuesHandle[CommandResolver.ShowVector(38578)] = 83;
			valuesHandle[CommandResolver.ShowVector(31599)] = 83;
			valuesHandle[CommandResolver.ShowVector(38589)] = 84;
			valuesHandle[CommandResolver.ShowVector(31602)] = 84;
			valuesHandle[CommandResolver.ShowVector(38596)] = 85;
			valuesHandle[CommandResolver.ShowVector(31605)] = 85;
			valuesHandle[CommandResolver.ShowVector(38611)] = 86;
			valuesHandle[CommandResolver.ShowVector(31608)] = 86;
			valuesHandle[CommandResolver.ShowVector(38624)] = 87;
			valuesHandle[CommandResolver.ShowVector(31611)] = 87;
			valuesHandle[CommandResolver.ShowVector(38635)] = 88;
			valuesHandle[CommandResolver.ShowVector(31614)] = 88;
			valuesHandle[CommandResolver.ShowVector(38640)] = 89;
			valuesHandle[CommandResolver.ShowVector(31617)] = 89;
			valuesHandle[CommandResolver.ShowVector(38647)] = 90;
			valuesHandle[CommandResolver.ShowVector(31620)] = 90;
			// Codes 91, 92 and 93 each have a single key.
			valuesHandle[CommandResolver.ShowVector(31623)] = 91;
			valuesHandle[CommandResolver.ShowVector(31642)] = 92;
			valuesHandle[CommandResolver.ShowVector(31649)] = 93;
			valuesHandle[CommandResolver.ShowVector(38656)] = 94;
			valuesHandle[CommandResolver.ShowVector(31670)] = 94;
			// The codes jump from 94 to 129, so no key in this table maps to any value from 95
			// through 128, and a reverse search for one of those codes finds nothing here.
			valuesHandle[CommandResolver.ShowVector(38671)] = 129;
			valuesHandle[CommandResolver.ShowVector(31691)] = 129;
			valuesHandle[CommandResolver.ShowVector(38688)] = 130;
			valuesHandle[CommandResolver.ShowVector(31712)] = 130;
			valuesHandle[CommandResolver.ShowVector(37616)] = 131;
			valuesHandle[CommandResolver.ShowVector(31721)] = 131;
			valuesHandle[CommandResolver.ShowVector(31738)] = 132;
			valuesHandle[CommandResolver.ShowVector(31790)] = 132;
			valuesHandle[CommandResolver.ShowVector(37599)] = 133;
			valuesHandle[CommandResolver.ShowVector(31755)] = 133;
			valuesHandle[CommandResolver.ShowVector(31762)] = 134;
			valuesHandle[CommandResolver.ShowVector(32741)] = 134;
			valuesHandle[CommandResolver.ShowVector(38701)] = 135;
			valuesHandle[CommandResolver.ShowVector(31775)] = 135;
			valuesHandle[CommandResolver.ShowVector(38710)] = 136;
			valuesHandle[CommandResolver.ShowVector(32326)] = 136;
			valuesHandle[CommandResolver.ShowVector(38725)] = 137;
			valuesHandle[CommandResolver.ShowVector(32917)] = 137;
			valuesHandle[CommandResolver.ShowVector(38736)] = 138;
			valuesHandle[CommandResolver.ShowVector(32434)] = 138;
			valuesHandle[CommandResolver.ShowVector(38747)] = 139;
			valuesHandle[CommandResolver.ShowVector(31855)] = 139;
			valuesHandle[CommandResolver.ShowVector(38766)] = 140;
			valuesHandle[CommandResolver.ShowVector(32610)] = 140;
			valuesHandle[CommandResolver.ShowVector(38785)] = 141;
			// This is the second write for ShowVector(31129). With a deterministic ShowVector, the
			// key finally holds 141, replacing the 13 set earlier.
			valuesHandle[CommandResolver.ShowVector(31129)] = 141;
			valuesHandle[CommandResolver.ShowVector(38800)] = 142;
			valuesHandle[CommandResolver.ShowVector(32834)] = 142;
			valuesHandle[CommandResolver.ShowVector(38821)] = 143;
			valuesHandle[CommandResolver.ShowVector(32283)] = 143;
			// Codes 144 and 145 each have one key, and ShowVector(32760) and ShowVector(32677) are
			// not written anywhere else in the method.
			valuesHandle[CommandResolver.ShowVector(32760)] = 144;
			valuesHandle[CommandResolver.ShowVector(32677)] = 145;
			valuesHandle[CommandResolver.ShowVector(38840)] = 146;
			valuesHandle[CommandResolver.ShowVector(32811)] = 146;
			valuesHandle[CommandResolver.ShowVector(37635)] = 147;
			valuesHandle[CommandResolver.ShowVector(32890)] = 147;
			// ShowVector(32873) is given 148 here and 183 later. Under the same-string assumption
			// the later write wins, leaving 148 reachable only through ShowVector(32240).
			valuesHandle[CommandResolver.ShowVector(32873)] = 148;
			valuesHandle[CommandResolver.ShowVector(32240)] = 148;
			valuesHandle[CommandResolver.ShowVector(38853)] = 149;
			// This second write for ShowVector(32631) leaves 149 as its final value, replacing the
			// 77 set above.
			valuesHandle[CommandResolver.ShowVector(32631)] = 149;
			valuesHandle[CommandResolver.ShowVector(37660)] = 150;
			valuesHandle[CommandResolver.ShowVector(32022)] = 150;
			valuesHandle[CommandResolver.ShowVector(32041)] = 151;
			valuesHandle[CommandResolver.ShowVector(31993)] = 151;
			// ShowVector(32728) maps to 152 here and again to 215 near the end. With the later
			// value kept, 152 is reached only through ShowVector(32352).
			valuesHandle[CommandResolver.ShowVector(32728)] = 152;
			valuesHandle[CommandResolver.ShowVector(32352)] = 152;
			valuesHandle[CommandResolver.ShowVector(37582)] = 153;
			valuesHandle[CommandResolver.ShowVector(32587)] = 153;
			valuesHandle[CommandResolver.ShowVector(38878)] = 154;
			valuesHandle[CommandResolver.ShowVector(32488)] = 154;
			valuesHandle[CommandResolver.ShowVector(37765)] = 155;
			valuesHandle[CommandResolver.ShowVector(32135)] = 155;
			valuesHandle[CommandResolver.ShowVector(32164)] = 156;
			valuesHandle[CommandResolver.ShowVector(32707)] = 156;
			valuesHandle[CommandResolver.ShowVector(38901)] = 157;
			valuesHandle[CommandResolver.ShowVector(32662)] = 157;
			valuesHandle[CommandResolver.ShowVector(38924)] = 158;
			valuesHandle[CommandResolver.ShowVector(32784)] = 158;
			valuesHandle[CommandResolver.ShowVector(38949)] = 159;
			valuesHandle[CommandResolver.ShowVector(32204)] = 159;
			valuesHandle[CommandResolver.ShowVector(38978)] = 160;
			valuesHandle[CommandResolver.ShowVector(32991)] = 160;
			valuesHandle[CommandResolver.ShowVector(38989)] = 161;
			valuesHandle[CommandResolver.ShowVector(32936)] = 161;
			valuesHandle[CommandResolver.ShowVector(39006)] = 162;
			valuesHandle[CommandResolver.ShowVector(32949)] = 162;
			valuesHandle[CommandResolver.ShowVector(39023)] = 163;
			valuesHandle[CommandResolver.ShowVector(33015)] = 163;
			valuesHandle[CommandResolver.ShowVector(39046)] = 164;
			valuesHandle[CommandResolver.ShowVector(32972)] = 164;
			valuesHandle[CommandResolver.ShowVector(39075)] = 165;
			valuesHandle[CommandResolver.ShowVector(33004)] = 165;
			valuesHandle[CommandResolver.ShowVector(39096)] = 166;
			valuesHandle[CommandResolver.ShowVector(32429)] = 166;
			valuesHandle[CommandResolver.ShowVector(39113)] = 167;
			valuesHandle[CommandResolver.ShowVector(33028)] = 167;
			valuesHandle[CommandResolver.ShowVector(39138)] = 168;
			valuesHandle[CommandResolver.ShowVector(33100)] = 168;
			valuesHandle[CommandResolver.ShowVector(39149)] = 169;
			valuesHandle[CommandResolver.ShowVector(33045)] = 169;
			valuesHandle[CommandResolver.ShowVector(39178)] = 170;
			valuesHandle[CommandResolver.ShowVector(33058)] = 170;
			valuesHandle[CommandResolver.ShowVector(39207)] = 171;
			valuesHandle[CommandResolver.ShowVector(33081)] = 171;
			valuesHandle[CommandResolver.ShowVector(39226)] = 172;
			valuesHandle[CommandResolver.ShowVector(33168)] = 172;
			valuesHandle[CommandResolver.ShowVector(39251)] = 173;
			valuesHandle[CommandResolver.ShowVector(33113)] = 173;
			valuesHandle[CommandResolver.ShowVector(39276)] = 174;
			valuesHandle[CommandResolver.ShowVector(33126)] = 174;
			valuesHandle[CommandResolver.ShowVector(39291)] = 175;
			valuesHandle[CommandResolver.ShowVector(33149)] = 175;
			valuesHandle[CommandResolver.ShowVector(39312)] = 176;
			valuesHandle[CommandResolver.ShowVector(32655)] = 176;
			valuesHandle[CommandResolver.ShowVector(39323)] = 177;
			valuesHandle[CommandResolver.ShowVector(33181)] = 177;
			valuesHandle[CommandResolver.ShowVector(39340)] = 178;
			valuesHandle[CommandResolver.ShowVector(33249)] = 178;
			valuesHandle[CommandResolver.ShowVector(39367)] = 179;
			valuesHandle[CommandResolver.ShowVector(33194)] = 179;
			valuesHandle[CommandResolver.ShowVector(39396)] = 180;
			valuesHandle[CommandResolver.ShowVector(33207)] = 180;
			valuesHandle[CommandResolver.ShowVector(37702)] = 181;
			valuesHandle[CommandResolver.ShowVector(33262)] = 181;
			valuesHandle[CommandResolver.ShowVector(37750)] = 182;
			valuesHandle[CommandResolver.ShowVector(33230)] = 182;
			valuesHandle[CommandResolver.ShowVector(39425)] = 183;
			// This is the final write for ShowVector(32873), which from here on holds 183 instead
			// of 148.
			valuesHandle[CommandResolver.ShowVector(32873)] = 183;
			// ShowVector(32610) was given 140 above and is replaced here with 184, so 140 remains
			// reachable only through ShowVector(38766). Moving this line above that earlier one
			// would reverse the outcome.
			valuesHandle[CommandResolver.ShowVector(32610)] = 184;
			valuesHandle[CommandResolver.ShowVector(32470)] = 184;
			valuesHandle[CommandResolver.ShowVector(39440)] = 185;
			valuesHandle[CommandResolver.ShowVector(33343)] = 185;
			valuesHandle[CommandResolver.ShowVector(39461)] = 186;
			valuesHandle[CommandResolver.ShowVector(33288)] = 186;
			valuesHandle[CommandResolver.ShowVector(39480)] = 187;
			valuesHandle[CommandResolver.ShowVector(33301)] = 187;
			valuesHandle[CommandResolver.ShowVector(39505)] = 188;
			valuesHandle[CommandResolver.ShowVector(33324)] = 188;
			valuesHandle[CommandResolver.ShowVector(39530)] = 189;
			valuesHandle[CommandResolver.ShowVector(33356)] = 189;
			valuesHandle[CommandResolver.ShowVector(39551)] = 190;
			valuesHandle[CommandResolver.ShowVector(32696)] = 190;
			valuesHandle[CommandResolver.ShowVector(39578)] = 191;
			valuesHandle[CommandResolver.ShowVector(32566)] = 191;
			valuesHandle[CommandResolver.ShowVector(37832)] = 192;
			valuesHandle[CommandResolver.ShowVector(33456)] = 192;
			valuesHandle[CommandResolver.ShowVector(39603)] = 193;
			valuesHandle[CommandResolver.ShowVector(33401)] = 193;
			valuesHandle[CommandResolver.ShowVector(39622)] = 194;
			valuesHandle[CommandResolver.ShowVector(33414)] = 194;
			valuesHandle[CommandResolver.ShowVector(39647)] = 195;
			valuesHandle[CommandResolver.ShowVector(33480)] = 195;
			valuesHandle[CommandResolver.ShowVector(39674)] = 196;
			valuesHandle[CommandResolver.ShowVector(33437)] = 196;
			valuesHandle[CommandResolver.ShowVector(37683)] = 197;
			valuesHandle[CommandResolver.ShowVector(33469)] = 197;
			valuesHandle[CommandResolver.ShowVector(39701)] = 198;
			valuesHandle[CommandResolver.ShowVector(32513)] = 198;
			valuesHandle[CommandResolver.ShowVector(39724)] = 199;
			valuesHandle[CommandResolver.ShowVector(33493)] = 199;
			valuesHandle[CommandResolver.ShowVector(39747)] = 200;
			valuesHandle[CommandResolver.ShowVector(33565)] = 200;
			valuesHandle[CommandResolver.ShowVector(39770)] = 201;
			valuesHandle[CommandResolver.ShowVector(33510)] = 201;
			valuesHandle[CommandResolver.ShowVector(39797)] = 202;
			valuesHandle[CommandResolver.ShowVector(33523)] = 202;
			valuesHandle[CommandResolver.ShowVector(39824)] = 203;
			valuesHandle[CommandResolver.ShowVector(33546)] = 203;
			valuesHandle[CommandResolver.ShowVector(39851)] = 204;
			valuesHandle[CommandResolver.ShowVector(33633)] = 204;
			valuesHandle[CommandResolver.ShowVector(39874)] = 205;
			valuesHandle[CommandResolver.ShowVector(33578)] = 205;
			valuesHandle[CommandResolver.ShowVector(39899)] = 206;
			valuesHandle[CommandResolver.ShowVector(33591)] = 206;
			valuesHandle[CommandResolver.ShowVector(39922)] = 207;
			valuesHandle[CommandResolver.ShowVector(33614)] = 207;
			// Code 208 is the only value above 145 with a single key.
			valuesHandle[CommandResolver.ShowVector(32866)] = 208;
			valuesHandle[CommandResolver.ShowVector(39937)] = 209;
			valuesHandle[CommandResolver.ShowVector(33646)] = 209;
			valuesHandle[CommandResolver.ShowVector(37722)] = 210;
			valuesHandle[CommandResolver.ShowVector(33714)] = 210;
			valuesHandle[CommandResolver.ShowVector(39958)] = 211;
			valuesHandle[CommandResolver.ShowVector(33659)] = 211;
			valuesHandle[CommandResolver.ShowVector(39979)] = 212;
			valuesHandle[CommandResolver.ShowVector(33672)] = 212;
			valuesHandle[CommandResolver.ShowVector(40000)] = 213;
			valuesHandle[CommandResolver.ShowVector(33727)] = 213;
			valuesHandle[CommandResolver.ShowVector(40021)] = 214;
			valuesHandle[CommandResolver.ShowVector(33695)] = 214;
			valuesHandle[CommandResolver.ShowVector(40046)] = 215;
			// This is the final write for ShowVector(32728), giving it 215 and ending its earlier
			// mapping to 152.
			valuesHandle[CommandResolver.ShowVector(32728)] = 215;
			valuesHandle[CommandResolver.ShowVector(40071)] = 216;
			valuesHandle[CommandResolver.ShowVector(32548)] = 216;
			valuesHandle[CommandResolver.ShowVector(40096)] = 217;
			valuesHandle[CommandResolver.ShowVector(33808)] = 217;
			valuesHandle[CommandResolver.ShowVector(40125)] = 218;
			valuesHandle[CommandResolver.ShowVector(33753)] = 218;
			valuesHandle[CommandResolver.ShowVector(40154)] = 219;
			valuesHandle[CommandResolver.ShowVector(33766)] = 219;
			valuesHandle[CommandResolver.ShowVector(40183)] = 220;
			valuesHandle[CommandResolver.ShowVector(33789)] = 220;
			valuesHandle[CommandResolver.ShowVector(40208)] = 221;
			valuesHandle[CommandResolver.ShowVector(33821)] = 221;
			valuesHandle[CommandResolver.ShowVector(40235)] = 222;
			// This is the highest code in the table, and valuesHandle holds every entry only after
			// this line runs. The number of distinct keys is smaller than the number of
			// assignments wherever ShowVector returns a string that was already added, since such
			// writes replace values rather than add entries.
			valuesHandle[CommandResolver.ShowVector(32773)] = 222;
		}
	}
}
