/*
 * Builds a string-to-integer lookup table in the static childQuery member. Each key is a string
 * returned by ActivitySettings.TestLine for an integer argument. Most values are assigned under
 * two different keys, so a lookup by either string gives the same number. The values run from 0 to
 * 94 and then from 129 to 222, and nothing here assigns 95 through 128. The method builds a new
 * dictionary rather than clearing the old one, so each call discards the previous table and fills
 * the new one from scratch.
 */
namespace MivaFen.Render.Xamarin.iOS
{
		using System.Collections.Generic;

		internal partial class FunctionProvider : OptionsLoader
		{
				/// <summary>
				/// Takes no arguments and returns nothing; its only effect is the replacement of
				/// childQuery. Its contents depend only on what TestLine returns for the fixed
				/// arguments below. Assignment order matters only where an argument repeats. Moving
				/// a repeated line above its earlier twin would change which value survives.
				/// </summary>
				static void DeleteToolbox()
				{
						// The new table uses the default string comparer, so keys match only on
						// exact, case-sensitive ordinal equality. A string that differs from a key
						// only in case finds no entry.
						childQuery = new Dictionary<string, int>();
						// Every line from here to the end is an indexer assignment, 342 in all,
						// and each one calls TestLine once. The cost of TestLine is therefore paid
						// for each entry every time this method runs.
						childQuery[ActivitySettings.TestLine(30922)] = 0;
						childQuery[ActivitySettings.TestLine(30933)] = 1;
						// This is the first value with two keys: 38024 and 30946 both lead to 2. A
						// lookup by either key gives 2, but a value can't be turned back into a
						// single key, because several keys share it.
						childQuery[ActivitySettings.TestLine(38024)] = 2;
						childQuery[ActivitySettings.TestLine(30946)] = 2;
						childQuery[ActivitySettings.TestLine(30963)] = 3;
						childQuery[ActivitySettings.TestLine(38043)] = 4;
						childQuery[ActivitySettings.TestLine(30984)] = 4;
						childQuery[ActivitySettings.TestLine(30997)] = 5;
						childQuery[ActivitySettings.TestLine(31012)] = 6;
						childQuery[ActivitySettings.TestLine(38066)] = 7;
						childQuery[ActivitySettings.TestLine(31807)] = 7;
						childQuery[ActivitySettings.TestLine(31052)] = 8;
						childQuery[ActivitySettings.TestLine(31071)] = 9;
						childQuery[ActivitySettings.TestLine(38083)] = 10;
						childQuery[ActivitySettings.TestLine(31092)] = 10;
						childQuery[ActivitySettings.TestLine(31109)] = 11;
						childQuery[ActivitySettings.TestLine(31118)] = 12;
						// 32855 and 31129 both map to 13 here. Argument 31129 is assigned again
						// further down with 141. If TestLine returns the same string for the same
						// argument, that later write wins and only 32855 still leads to 13.
						childQuery[ActivitySettings.TestLine(32855)] = 13;
						childQuery[ActivitySettings.TestLine(31129)] = 13;
						// From 14 through 31 each value gets exactly one assignment. A lookup for
						// these values succeeds under a single key only.
						childQuery[ActivitySettings.TestLine(31142)] = 14;
						childQuery[ActivitySettings.TestLine(31155)] = 15;
						childQuery[ActivitySettings.TestLine(31166)] = 16;
						childQuery[ActivitySettings.TestLine(31175)] = 17;
						childQuery[ActivitySettings.TestLine(31182)] = 18;
						childQuery[ActivitySettings.TestLine(31189)] = 19;
						childQuery[ActivitySettings.TestLine(31200)] = 20;
						childQuery[ActivitySettings.TestLine(31209)] = 21;
						childQuery[ActivitySettings.TestLine(31218)] = 22;
						childQuery[ActivitySettings.TestLine(31225)] = 23;
						childQuery[ActivitySettings.TestLine(31236)] = 24;
						childQuery[ActivitySettings.TestLine(31247)] = 25;
						childQuery[ActivitySettings.TestLine(31256)] = 26;
						childQuery[ActivitySettings.TestLine(31267)] = 27;
						childQuery[ActivitySettings.TestLine(31286)] = 28;
						childQuery[ActivitySettings.TestLine(31295)] = 29;
						childQuery[ActivitySettings.TestLine(31306)] = 30;
						childQuery[ActivitySettings.TestLine(31321)] = 31;
						// From 32 onward most values are written twice in a row, first under the
						// key for a higher argument and then under a lower one. Both writes target
						// different keys, so neither replaces the other.
						childQuery[ActivitySettings.TestLine(38108)] = 32;
						childQuery[ActivitySettings.TestLine(31338)] = 32;
						childQuery[ActivitySettings.TestLine(38127)] = 33;
						childQuery[ActivitySettings.TestLine(31343)] = 33;
						childQuery[ActivitySettings.TestLine(38138)] = 34;
						childQuery[ActivitySettings.TestLine(31346)] = 34;
						childQuery[ActivitySettings.TestLine(38147)] = 35;
						childQuery[ActivitySettings.TestLine(31349)] = 35;
						childQuery[ActivitySettings.TestLine(37788)] = 36;
						childQuery[ActivitySettings.TestLine(31352)] = 36;
						childQuery[ActivitySettings.TestLine(38154)] = 37;
						childQuery[ActivitySettings.TestLine(31355)] = 37;
						childQuery[ActivitySettings.TestLine(38169)] = 38;
						childQuery[ActivitySettings.TestLine(31358)] = 38;
						childQuery[ActivitySettings.TestLine(38176)] = 39;
						childQuery[ActivitySettings.TestLine(31361)] = 39;
						childQuery[ActivitySettings.TestLine(38187)] = 40;
						// The small argument 166 is still an ordinary key. It shares value 40 with
						// the key for 38187, like any other pair.
						childQuery[ActivitySettings.TestLine(166)] = 40;
						childQuery[ActivitySettings.TestLine(38194)] = 41;
						childQuery[ActivitySettings.TestLine(31364)] = 41;
						childQuery[ActivitySettings.TestLine(38203)] = 42;
						childQuery[ActivitySettings.TestLine(31367)] = 42;
						childQuery[ActivitySettings.TestLine(38216)] = 43;
						childQuery[ActivitySettings.TestLine(31370)] = 43;
						childQuery[ActivitySettings.TestLine(38227)] = 44;
						childQuery[ActivitySettings.TestLine(31373)] = 44;
						childQuery[ActivitySettings.TestLine(38240)] = 45;
						childQuery[ActivitySettings.TestLine(31376)] = 45;
						childQuery[ActivitySettings.TestLine(38245)] = 46;
						childQuery[ActivitySettings.TestLine(31379)] = 46;
						childQuery[ActivitySettings.TestLine(38250)] = 47;
						childQuery[ActivitySettings.TestLine(31382)] = 47;
						childQuery[ActivitySettings.TestLine(38265)] = 48;
						childQuery[ActivitySettings.TestLine(31385)] = 48;
						childQuery[ActivitySettings.TestLine(38270)] = 49;
						childQuery[ActivitySettings.TestLine(31388)] = 49;
						childQuery[ActivitySettings.TestLine(38281)] = 50;
						childQuery[ActivitySettings.TestLine(31391)] = 50;
						childQuery[ActivitySettings.TestLine(38288)] = 51;
						childQuery[ActivitySettings.TestLine(31394)] = 51;
						childQuery[ActivitySettings.TestLine(38299)] = 52;
						childQuery[ActivitySettings.TestLine(31397)] = 52;
						childQuery[ActivitySettings.TestLine(38306)] = 53;
						childQuery[ActivitySettings.TestLine(31400)] = 53;
						childQuery[ActivitySettings.TestLine(38321)] = 54;
						// Argument 163 is another small argument in the sequence and maps to 54,
						// together with the key for 38321.
						childQuery[ActivitySettings.TestLine(163)] = 54;
						childQuery[ActivitySettings.TestLine(37739)] = 55;
						childQuery[ActivitySettings.TestLine(31403)] = 55;
						childQuery[ActivitySettings.TestLine(38334)] = 56;
						childQuery[ActivitySettings.TestLine(31406)] = 56;
						childQuery[ActivitySettings.TestLine(38339)] = 57;
						childQuery[ActivitySettings.TestLine(31409)] = 57;
						childQuery[ActivitySettings.TestLine(38346)] = 58;
						childQuery[ActivitySettings.TestLine(31412)] = 58;
						// Value 59 is assigned only once, under the key for 31415, so it has no
						// second spelling.
						childQuery[ActivitySettings.TestLine(31415)] = 59;
						childQuery[ActivitySettings.TestLine(38355)] = 60;
						childQuery[ActivitySettings.TestLine(31438)] = 60;
						// Values 61 and 63 (the next line but two) also get only a single key
						// each, between the paired values 60, 62 and 64.
						childQuery[ActivitySettings.TestLine(31457)] = 61;
						childQuery[ActivitySettings.TestLine(38374)] = 62;
						childQuery[ActivitySettings.TestLine(31482)] = 62;
						childQuery[ActivitySettings.TestLine(31505)] = 63;
						childQuery[ActivitySettings.TestLine(38401)] = 64;
						childQuery[ActivitySettings.TestLine(32229)] = 64;
						childQuery[ActivitySettings.TestLine(38420)] = 65;
						childQuery[ActivitySettings.TestLine(31545)] = 65;
						childQuery[ActivitySettings.TestLine(38431)] = 66;
						childQuery[ActivitySettings.TestLine(31548)] = 66;
						childQuery[ActivitySettings.TestLine(38440)] = 67;
						childQuery[ActivitySettings.TestLine(31551)] = 67;
						childQuery[ActivitySettings.TestLine(38447)] = 68;
						childQuery[ActivitySettings.TestLine(31554)] = 68;
						childQuery[ActivitySettings.TestLine(38458)] = 69;
						childQuery[ActivitySettings.TestLine(31557)] = 69;
						childQuery[ActivitySettings.TestLine(38473)] = 70;
						childQuery[ActivitySettings.TestLine(31560)] = 70;
						childQuery[ActivitySettings.TestLine(38480)] = 71;
						childQuery[ActivitySettings.TestLine(31563)] = 71;
						childQuery[ActivitySettings.TestLine(38491)] = 72;
						childQuery[ActivitySettings.TestLine(31566)] = 72;
						childQuery[ActivitySettings.TestLine(38498)] = 73;
						childQuery[ActivitySettings.TestLine(31569)] = 73;
						childQuery[ActivitySettings.TestLine(38507)] = 74;
						childQuery[ActivitySettings.TestLine(31572)] = 74;
						childQuery[ActivitySettings.TestLine(38516)] = 75;
						childQuery[ActivitySettings.TestLine(31575)] = 75;
						childQuery[ActivitySettings.TestLine(38527)] = 76;
						childQuery[ActivitySettings.TestLine(31578)] = 76;
						// Argument 32631 is written here with 77 and written again with 149
						// further down. Under the same-string assumption the later write wins, so
						// after the method ends 77 is reachable only through the key for 31581.
						childQuery[ActivitySettings.TestLine(32631)] = 77;
						childQuery[ActivitySettings.TestLine(31581)] = 77;
						childQuery[ActivitySettings.TestLine(38540)] = 78;
						childQuery[ActivitySettings.TestLine(31584)] = 78;
						childQuery[ActivitySettings.TestLine(38545)] = 79;
						childQuery[ActivitySettings.TestLine(31587)] = 79;
						childQuery[ActivitySettings.TestLine(37717)] = 80;
						childQuery[ActivitySettings.TestLine(31590)] = 80;
						childQuery[ActivitySettings.TestLine(38560)] = 81;
						childQuery[ActivitySettings.TestLine(31593)] = 81;
						childQuery[ActivitySettings.TestLine(38571)] = 82;
						childQuery[ActivitySettings.TestLine(31596)] = 82;
						childQuery[ActivitySettings.TestLine(38578)] = 83;
						childQuery[ActivitySettings.TestLine(31599)] = 83;
						childQuery[ActivitySettings.TestLine(38589)] = 84;
						childQuery[ActivitySettings.TestLine(31602)] = 84;
						childQuery[ActivitySettings.TestLine(38596)] = 85;
						childQuery[ActivitySettings.TestLine(31605)] = 85;
						childQuery[ActivitySettings.TestLine(38611)] = 86;
						childQuery[ActivitySettings.TestLine(31608)] = 86;
						childQuery[ActivitySettings.TestLine(38624)] = 87;
						childQuery[ActivitySettings.TestLine(31611)] = 87;
						childQuery[ActivitySettings.TestLine(38635)] = 88;
						childQuery[ActivitySettings.TestLine(31614)] = 88;
						childQuery[ActivitySettings.TestLine(38640)] = 89;
						childQuery[ActivitySettings.TestLine(31617)] = 89;
						childQuery[ActivitySettings.TestLine(38647)] = 90;
						childQuery[ActivitySettings.TestLine(31620)] = 90;
						// Values 91, 92 and 93 each get one key in consecutive lines, before the
						// pair for 94.
						childQuery[ActivitySettings.TestLine(31623)] = 91;
						childQuery[ActivitySettings.TestLine(31642)] = 92;
						childQuery[ActivitySettings.TestLine(31649)] = 93;
						childQuery[ActivitySettings.TestLine(38656)] = 94;
						childQuery[ActivitySettings.TestLine(31670)] = 94;
						// The values jump here from 94 to 129. A lookup in this table can't return
						// anything between 95 and 128, because no line writes those values.
						childQuery[ActivitySettings.TestLine(38671)] = 129;
						childQuery[ActivitySettings.TestLine(31691)] = 129;
						childQuery[ActivitySettings.TestLine(38688)] = 130;
						childQuery[ActivitySettings.TestLine(31712)] = 130;
						childQuery[ActivitySettings.TestLine(37616)] = 131;
						childQuery[ActivitySettings.TestLine(31721)] = 131;
						// Both keys for 132 come from arguments in the lower range. Which of a
						// pair is written first has no effect, because the two keys differ.
						childQuery[ActivitySettings.TestLine(31738)] = 132;
						childQuery[ActivitySettings.TestLine(31790)] = 132;
						childQuery[ActivitySettings.TestLine(37599)] = 133;
						childQuery[ActivitySettings.TestLine(31755)] = 133;
						childQuery[ActivitySettings.TestLine(31762)] = 134;
						childQuery[ActivitySettings.TestLine(32741)] = 134;
						childQuery[ActivitySettings.TestLine(38701)] = 135;
						childQuery[ActivitySettings.TestLine(31775)] = 135;
						childQuery[ActivitySettings.TestLine(38710)] = 136;
						childQuery[ActivitySettings.TestLine(32326)] = 136;
						childQuery[ActivitySettings.TestLine(38725)] = 137;
						childQuery[ActivitySettings.TestLine(32917)] = 137;
						childQuery[ActivitySettings.TestLine(38736)] = 138;
						childQuery[ActivitySettings.TestLine(32434)] = 138;
						childQuery[ActivitySettings.TestLine(38747)] = 139;
						childQuery[ActivitySettings.TestLine(31855)] = 139;
						childQuery[ActivitySettings.TestLine(38766)] = 140;
						// Argument 32610 maps to 140 here and is written again with 184 further
						// down. Under the same-string assumption only 38766 keeps value 140.
						childQuery[ActivitySettings.TestLine(32610)] = 140;
						childQuery[ActivitySettings.TestLine(38785)] = 141;
						// This is the second write for argument 31129, replacing the 13 stored
						// earlier with 141. The indexer overwrites an existing key without
						// complaint, while Add would throw an ArgumentException on the same key.
						// Changing these lines to Add calls would therefore fail at this point.
						childQuery[ActivitySettings.TestLine(31129)] = 141;
						childQuery[ActivitySettings.TestLine(38800)] = 142;
						childQuery[ActivitySettings.TestLine(32834)] = 142;
						childQuery[ActivitySettings.TestLine(38821)] = 143;
						childQuery[ActivitySettings.TestLine(32283)] = 143;
						// Values 144 and 145 each get a single assignment, breaking the run of
						// pairs around them.
						childQuery[ActivitySettings.TestLine(32760)] = 144;
						childQuery[ActivitySettings.TestLine(32677)] = 145;
						// From 146 through 207 every value gets exactly two assignments in
						// adjacent lines, although some of those keys are overwritten later by a
						// repeated argument.
						childQuery[ActivitySettings.TestLine(38840)] = 146;
						childQuery[ActivitySettings.TestLine(32811)] = 146;
						childQuery[ActivitySettings.TestLine(37635)] = 147;
						childQuery[ActivitySettings.TestLine(32890)] = 147;
						// Argument 32873 maps to 148 here and is reassigned to 183 further down.
						// After that later write, 148 stays reachable only through the key for
						// 32240.
						childQuery[ActivitySettings.TestLine(32873)] = 148;
						childQuery[ActivitySettings.TestLine(32240)] = 148;
						childQuery[ActivitySettings.TestLine(38853)] = 149;
						// This repeat of argument 32631 overwrites the 77 written earlier with
						// 149. From now on the same key leads to 149, alongside the key for 38853.
						childQuery[ActivitySettings.TestLine(32631)] = 149;
						childQuery[ActivitySettings.TestLine(37660)] = 150;
						childQuery[ActivitySettings.TestLine(32022)] = 150;
						childQuery[ActivitySettings.TestLine(32041)] = 151;
						childQuery[ActivitySettings.TestLine(31993)] = 151;
						// Argument 32728 maps to 152 here and is written again with 215 further
						// down. Under the same-string assumption the key for 32352 is the only one
						// left for 152.
						childQuery[ActivitySettings.TestLine(32728)] = 152;
						childQuery[ActivitySettings.TestLine(32352)] = 152;
						childQuery[ActivitySettings.TestLine(37582)] = 153;
						childQuery[ActivitySettings.TestLine(32587)] = 153;
						childQuery[ActivitySettings.TestLine(38878)] = 154;
						childQuery[ActivitySettings.TestLine(32488)] = 154;
						childQuery[ActivitySettings.TestLine(37765)] = 155;
						childQuery[ActivitySettings.TestLine(32135)] = 155;
						childQuery[ActivitySettings.TestLine(32164)] = 156;
						childQuery[ActivitySettings.TestLine(32707)] = 156;
						childQuery[ActivitySettings.TestLine(38901)] = 157;
						childQuery[ActivitySettings.TestLine(32662)] = 157;
						childQuery[ActivitySettings.TestLine(38924)] = 158;
						childQuery[ActivitySettings.TestLine(32784)] = 158;
						childQuery[ActivitySettings.TestLine(38949)] = 159;
						childQuery[ActivitySettings.TestLine(32204)] = 159;
						childQuery[ActivitySettings.TestLine(38978)] = 160;
						childQuery[ActivitySettings.TestLine(32991)] = 160;
						childQuery[ActivitySettings.TestLine(38989)] = 161;
						childQuery[ActivitySettings.TestLine(32936)] = 161;
						childQuery[ActivitySettings.TestLine(39006)] = 162;
						childQuery[ActivitySettings.TestLine(32949)] = 162;
						childQuery[ActivitySettings.TestLine(39023)] = 163;
						childQuery[ActivitySettings.TestLine(33015)] = 163;
						childQuery[ActivitySettings.TestLine(39046)] = 164;
						childQuery[ActivitySettings.TestLine(32972)] = 164;
						childQuery[ActivitySettings.TestLine(39075)] = 165;
						childQuery[ActivitySettings.TestLine(33004)] = 165;
						childQuery[ActivitySettings.TestLine(39096)] = 166;
						// Argument 32429 is close to, but not equal to, 32434, which is used for
						// 138. The two calls are different arguments, so they are separate writes,
						// and 166 here doesn't disturb 138.
						childQuery[ActivitySettings.TestLine(32429)] = 166;
						childQuery[ActivitySettings.TestLine(39113)] = 167;
						childQuery[ActivitySettings.TestLine(33028)] = 167;
						childQuery[ActivitySettings.TestLine(39138)] = 168;
						childQuery[ActivitySettings.TestLine(33100)] = 168;
						childQuery[ActivitySettings.TestLine(39149)] = 169;
						childQuery[ActivitySettings.TestLine(33045)] = 169;
						childQuery[ActivitySettings.TestLine(39178)] = 170;
						childQuery[ActivitySettings.TestLine(33058)] = 170;
						childQuery[ActivitySettings.TestLine(39207)] = 171;
						childQuery[ActivitySettings.TestLine(33081)] = 171;
						childQuery[ActivitySettings.TestLine(39226)] = 172;
						childQuery[ActivitySettings.TestLine(33168)] = 172;
						childQuery[ActivitySettings.TestLine(39251)] = 173;
						childQuery[ActivitySettings.TestLine(33113)] = 173;
						childQuery[ActivitySettings.TestLine(39276)] = 174;
						childQuery[ActivitySettings.TestLine(33126)] = 174;
						childQuery[ActivitySettings.TestLine(39291)] = 175;
						childQuery[ActivitySettings.TestLine(33149)] = 175;
						childQuery[ActivitySettings.TestLine(39312)] = 176;
						childQuery[ActivitySettings.TestLine(32655)] = 176;
						childQuery[ActivitySettings.TestLine(39323)] = 177;
						childQuery[ActivitySettings.TestLine(33181)] = 177;
						childQuery[ActivitySettings.TestLine(39340)] = 178;
						childQuery[ActivitySettings.TestLine(33249)] = 178;
						childQuery[ActivitySettings.TestLine(39367)] = 179;
						childQuery[ActivitySettings.TestLine(33194)] = 179;
						childQuery[ActivitySettings.TestLine(39396)] = 180;
						childQuery[ActivitySettings.TestLine(33207)] = 180;
						childQuery[ActivitySettings.TestLine(37702)] = 181;
						childQuery[ActivitySettings.TestLine(33262)] = 181;
						childQuery[ActivitySettings.TestLine(37750)] = 182;
						childQuery[ActivitySettings.TestLine(33230)] = 182;
						childQuery[ActivitySettings.TestLine(39425)] = 183;
						// This repeat of argument 32873 moves its key from 148 to 183. So 183 ends
						// with two keys, while 148 is left with one.
						childQuery[ActivitySettings.TestLine(32873)] = 183;
						// This repeat of argument 32610 moves its key from 140 to 184. Together
						// with the key for 32470, 184 ends with two keys.
						childQuery[ActivitySettings.TestLine(32610)] = 184;
						childQuery[ActivitySettings.TestLine(32470)] = 184;
						childQuery[ActivitySettings.TestLine(39440)] = 185;
						childQuery[ActivitySettings.TestLine(33343)] = 185;
						childQuery[ActivitySettings.TestLine(39461)] = 186;
						childQuery[ActivitySettings.TestLine(33288)] = 186;
						childQuery[ActivitySettings.TestLine(39480)] = 187;
						childQuery[ActivitySettings.TestLine(33301)] = 187;
						childQuery[ActivitySettings.TestLine(39505)] = 188;
						childQuery[ActivitySettings.TestLine(33324)] = 188;
						childQuery[ActivitySettings.TestLine(39530)] = 189;
						childQuery[ActivitySettings.TestLine(33356)] = 189;
						childQuery[ActivitySettings.TestLine(39551)] = 190;
						childQuery[ActivitySettings.TestLine(32696)] = 190;
						childQuery[ActivitySettings.TestLine(39578)] = 191;
						childQuery[ActivitySettings.TestLine(32566)] = 191;
						childQuery[ActivitySettings.TestLine(37832)] = 192;
						childQuery[ActivitySettings.TestLine(33456)] = 192;
						childQuery[ActivitySettings.TestLine(39603)] = 193;
						childQuery[ActivitySettings.TestLine(33401)] = 193;
						childQuery[ActivitySettings.TestLine(39622)] = 194;
						childQuery[ActivitySettings.TestLine(33414)] = 194;
						childQuery[ActivitySettings.TestLine(39647)] = 195;
						childQuery[ActivitySettings.TestLine(33480)] = 195;
						// Values in this stretch keep the two-write pattern: a key from the higher
						// argument range first, then one from the 33xxx range.
						childQuery[ActivitySettings.TestLine(39674)] = 196;
						childQuery[ActivitySettings.TestLine(33437)] = 196;
						childQuery[ActivitySettings.TestLine(37683)] = 197;
						childQuery[ActivitySettings.TestLine(33469)] = 197;
						childQuery[ActivitySettings.TestLine(39701)] = 198;
						childQuery[ActivitySettings.TestLine(32513)] = 198;
						childQuery[ActivitySettings.TestLine(39724)] = 199;
						childQuery[ActivitySettings.TestLine(33493)] = 199;
						childQuery[ActivitySettings.TestLine(39747)] = 200;
						childQuery[ActivitySettings.TestLine(33565)] = 200;
						childQuery[ActivitySettings.TestLine(39770)] = 201;
						childQuery[ActivitySettings.TestLine(33510)] = 201;
						childQuery[ActivitySettings.TestLine(39797)] = 202;
						childQuery[ActivitySettings.TestLine(33523)] = 202;
						childQuery[ActivitySettings.TestLine(39824)] = 203;
						childQuery[ActivitySettings.TestLine(33546)] = 203;
						childQuery[ActivitySettings.TestLine(39851)] = 204;
						childQuery[ActivitySettings.TestLine(33633)] = 204;
						childQuery[ActivitySettings.TestLine(39874)] = 205;
						childQuery[ActivitySettings.TestLine(33578)] = 205;
						childQuery[ActivitySettings.TestLine(39899)] = 206;
						childQuery[ActivitySettings.TestLine(33591)] = 206;
						childQuery[ActivitySettings.TestLine(39922)] = 207;
						childQuery[ActivitySettings.TestLine(33614)] = 207;
						// Value 208 gets one assignment, under the key for 32866. It is the last
						// value in the table with a single write.
						childQuery[ActivitySettings.TestLine(32866)] = 208;
						childQuery[ActivitySettings.TestLine(39937)] = 209;
						childQuery[ActivitySettings.TestLine(33646)] = 209;
						childQuery[ActivitySettings.TestLine(37722)] = 210;
						childQuery[ActivitySettings.TestLine(33714)] = 210;
						childQuery[ActivitySettings.TestLine(39958)] = 211;
						childQuery[ActivitySettings.TestLine(33659)] = 211;
						childQuery[ActivitySettings.TestLine(39979)] = 212;
						childQuery[ActivitySettings.TestLine(33672)] = 212;
						childQuery[ActivitySettings.TestLine(40000)] = 213;
						childQuery[ActivitySettings.TestLine(33727)] = 213;
						childQuery[ActivitySettings.TestLine(40021)] = 214;
						childQuery[ActivitySettings.TestLine(33695)] = 214;
						childQuery[ActivitySettings.TestLine(40046)] = 215;
						// This repeat of argument 32728 replaces 152 with 215 for that key. 215
						// ends with the key for 40046 and this one.
						childQuery[ActivitySettings.TestLine(32728)] = 215;
						childQuery[ActivitySettings.TestLine(40071)] = 216;
						childQuery[ActivitySettings.TestLine(32548)] = 216;
						childQuery[ActivitySettings.TestLine(40096)] = 217;
						childQuery[ActivitySettings.TestLine(33808)] = 217;
						childQuery[ActivitySettings.TestLine(40125)] = 218;
						childQuery[ActivitySettings.TestLine(33753)] = 218;
						childQuery[ActivitySettings.TestLine(40154)] = 219;
						childQuery[ActivitySettings.TestLine(33766)] = 219;
						childQuery[ActivitySettings.TestLine(40183)] = 220;
						childQuery[ActivitySettings.TestLine(33789)] = 220;
						childQuery[ActivitySettings.TestLine(40208)] = 221;
						childQuery[ActivitySettings.TestLine(33821)] = 221;
						// 222 is the largest value assigned. Its keys come from arguments 40235
						// and 32773, and this last pair is written after every repeated argument
						// has already been settled.
						childQuery[ActivitySettings.TestLine(40235)] = 222;
						childQuery[ActivitySettings.TestLine(32773)] = 222;
				}
		}
}
