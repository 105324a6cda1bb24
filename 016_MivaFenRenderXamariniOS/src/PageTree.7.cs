/*
 * Fills a static map from string keys to small integer codes, where every key is whatever
 * WindowQueue.ExitOptions returns for an integer argument. The work is done by one static method,
 * ViewStub, which puts a fresh dictionary into the static field filterInitialized and then fills
 * it with one indexer assignment per line. Most codes are reached from two different keys. The
 * final contents depend on the order of the assignments, because a key that is written twice keeps
 * its last value. Code that reads filterInitialized sees these entries only after ViewStub has
 * run.
 */
using System.Collections.Generic;
using MivaFen.Render.Xamarin.iOS;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class PageTree : AddinLoader
	{
	   /// <summary>
	   /// Takes no arguments and returns nothing; its only effect is to replace the static
	   /// filterInitialized map. Each call builds a new dictionary, so anything other code added to
	   /// the previous instance is dropped, and a caller holding a reference to the old instance
	   /// keeps seeing the old contents. The map receives 342 assignments, so it holds at most 342
	   /// entries. It holds fewer wherever ExitOptions gives the same string more than once.
	   /// </summary>
	   static void ViewStub() {
// No comparer is passed, so keys use the default string equality, which is ordinal and
// case-sensitive: two strings that differ only in case are separate keys. The field points at the
// new, empty dictionary before any entry is added. Code that reads it during the fill, or after a
// call below throws, sees a partly filled map.
filterInitialized = new Dictionary<string, int>();
// An indexer assignment is used instead of Add, so writing an existing key overwrites its value
// and does not throw. If ExitOptions returned null here or on any later line, the indexer would
// throw ArgumentNullException and no further entries would be added.
filterInitialized[WindowQueue.ExitOptions(30922)] = 0;
filterInitialized[WindowQueue.ExitOptions(30933)] = 1;
// Values are not unique per key. The keys from 38024 and 30946 both map to 2, so inverting this
// map cannot recover a single key for 2.
filterInitialized[WindowQueue.ExitOptions(38024)] = 2;
filterInitialized[WindowQueue.ExitOptions(30946)] = 2;
// The number of keys per value varies. Here 3 gets exactly one key, while 2 and 4 get two each.
filterInitialized[WindowQueue.ExitOptions(30963)] = 3;
filterInitialized[WindowQueue.ExitOptions(38043)] = 4;
filterInitialized[WindowQueue.ExitOptions(30984)] = 4;
filterInitialized[WindowQueue.ExitOptions(30997)] = 5;
filterInitialized[WindowQueue.ExitOptions(31012)] = 6;
filterInitialized[WindowQueue.ExitOptions(38066)] = 7;
filterInitialized[WindowQueue.ExitOptions(31807)] = 7;
filterInitialized[WindowQueue.ExitOptions(31052)] = 8;
filterInitialized[WindowQueue.ExitOptions(31071)] = 9;
filterInitialized[WindowQueue.ExitOptions(38083)] = 10;
filterInitialized[WindowQueue.ExitOptions(31092)] = 10;
filterInitialized[WindowQueue.ExitOptions(31109)] = 11;
filterInitialized[WindowQueue.ExitOptions(31118)] = 12;
filterInitialized[WindowQueue.ExitOptions(32855)] = 13;
// The argument 31129 is passed again further down with value 141. If ExitOptions returns the same
// string both times, that later write replaces this 13. Value 13 then stays reachable only through
// the key from 32855 just above.
filterInitialized[WindowQueue.ExitOptions(31129)] = 13;
filterInitialized[WindowQueue.ExitOptions(31142)] = 14;
filterInitialized[WindowQueue.ExitOptions(31155)] = 15;
filterInitialized[WindowQueue.ExitOptions(31166)] = 16;
filterInitialized[WindowQueue.ExitOptions(31175)] = 17;
filterInitialized[WindowQueue.ExitOptions(31182)] = 18;
filterInitialized[WindowQueue.ExitOptions(31189)] = 19;
filterInitialized[WindowQueue.ExitOptions(31200)] = 20;
filterInitialized[WindowQueue.ExitOptions(31209)] = 21;
filterInitialized[WindowQueue.ExitOptions(31218)] = 22;
filterInitialized[WindowQueue.ExitOptions(31225)] = 23;
filterInitialized[WindowQueue.ExitOptions(31236)] = 24;
filterInitialized[WindowQueue.ExitOptions(31247)] = 25;
filterInitialized[WindowQueue.ExitOptions(31256)] = 26;
filterInitialized[WindowQueue.ExitOptions(31267)] = 27;
filterInitialized[WindowQueue.ExitOptions(31286)] = 28;
filterInitialized[WindowQueue.ExitOptions(31295)] = 29;
filterInitialized[WindowQueue.ExitOptions(31306)] = 30;
filterInitialized[WindowQueue.ExitOptions(31321)] = 31;
// From 32 upward the values mostly come in pairs. The first argument of a pair lies at or above
// 37,000 and the second below 34,000, so a value can be found through either key.
filterInitialized[WindowQueue.ExitOptions(38108)] = 32;
filterInitialized[WindowQueue.ExitOptions(31338)] = 32;
filterInitialized[WindowQueue.ExitOptions(38127)] = 33;
filterInitialized[WindowQueue.ExitOptions(31343)] = 33;
filterInitialized[WindowQueue.ExitOptions(38138)] = 34;
filterInitialized[WindowQueue.ExitOptions(31346)] = 34;
filterInitialized[WindowQueue.ExitOptions(38147)] = 35;
filterInitialized[WindowQueue.ExitOptions(31349)] = 35;
filterInitialized[WindowQueue.ExitOptions(37788)] = 36;
filterInitialized[WindowQueue.ExitOptions(31352)] = 36;
filterInitialized[WindowQueue.ExitOptions(38154)] = 37;
filterInitialized[WindowQueue.ExitOptions(31355)] = 37;
filterInitialized[WindowQueue.ExitOptions(38169)] = 38;
filterInitialized[WindowQueue.ExitOptions(31358)] = 38;
filterInitialized[WindowQueue.ExitOptions(38176)] = 39;
filterInitialized[WindowQueue.ExitOptions(31361)] = 39;
filterInitialized[WindowQueue.ExitOptions(38187)] = 40;
// The arguments are not ordered or banded in any way the values rely on. The small argument 166
// supplies a key for 40 exactly as the five-digit ones do, and 163 does the same for 54 further
// down.
filterInitialized[WindowQueue.ExitOptions(166)] = 40;
filterInitialized[WindowQueue.ExitOptions(38194)] = 41;
filterInitialized[WindowQueue.ExitOptions(31364)] = 41;
filterInitialized[WindowQueue.ExitOptions(38203)] = 42;
filterInitialized[WindowQueue.ExitOptions(31367)] = 42;
filterInitialized[WindowQueue.ExitOptions(38216)] = 43;
filterInitialized[WindowQueue.ExitOptions(31370)] = 43;
filterInitialized[WindowQueue.ExitOptions(38227)] = 44;
filterInitialized[WindowQueue.ExitOptions(31373)] = 44;
filterInitialized[WindowQueue.ExitOptions(38240)] = 45;
filterInitialized[WindowQueue.ExitOptions(31376)] = 45;
filterInitialized[WindowQueue.ExitOptions(38245)] = 46;
filterInitialized[WindowQueue.ExitOptions(31379)] = 46;
filterInitialized[WindowQueue.ExitOptions(38250)] = 47;
filterInitialized[WindowQueue.ExitOptions(31382)] = 47;
filterInitialized[WindowQueue.ExitOptions(38265)] = 48;
filterInitialized[WindowQueue.ExitOptions(31385)] = 48;
filterInitialized[WindowQueue.ExitOptions(38270)] = 49;
filterInitialized[WindowQueue.ExitOptions(31388)] = 49;
filterInitialized[WindowQueue.ExitOptions(38281)] = 50;
filterInitialized[WindowQueue.ExitOptions(31391)] = 50;
filterInitialized[WindowQueue.ExitOptions(38288)] = 51;
filterInitialized[WindowQueue.ExitOptions(31394)] = 51;
filterInitialized[WindowQueue.ExitOptions(38299)] = 52;
filterInitialized[WindowQueue.ExitOptions(31397)] = 52;
filterInitialized[WindowQueue.ExitOptions(38306)] = 53;
filterInitialized[WindowQueue.ExitOptions(31400)] = 53;
filterInitialized[WindowQueue.ExitOptions(38321)] = 54;
filterInitialized[WindowQueue.ExitOptions(163)] = 54;
filterInitialized[WindowQueue.ExitOptions(37739)] = 55;
filterInitialized[WindowQueue.ExitOptions(31403)] = 55;
filterInitialized[WindowQueue.ExitOptions(38334)] = 56;
filterInitialized[WindowQueue.ExitOptions(31406)] = 56;
filterInitialized[WindowQueue.ExitOptions(38339)] = 57;
filterInitialized[WindowQueue.ExitOptions(31409)] = 57;
filterInitialized[WindowQueue.ExitOptions(38346)] = 58;
filterInitialized[WindowQueue.ExitOptions(31412)] = 58;
// 59 gets a single key, unlike its neighbours 58 and 60, which have two each. Only one string
// leads to 59.
filterInitialized[WindowQueue.ExitOptions(31415)] = 59;
filterInitialized[WindowQueue.ExitOptions(38355)] = 60;
filterInitialized[WindowQueue.ExitOptions(31438)] = 60;
filterInitialized[WindowQueue.ExitOptions(31457)] = 61;
filterInitialized[WindowQueue.ExitOptions(38374)] = 62;
filterInitialized[WindowQueue.ExitOptions(31482)] = 62;
filterInitialized[WindowQueue.ExitOptions(31505)] = 63;
filterInitialized[WindowQueue.ExitOptions(38401)] = 64;
filterInitialized[WindowQueue.ExitOptions(32229)] = 64;
filterInitialized[WindowQueue.ExitOptions(38420)] = 65;
filterInitialized[WindowQueue.ExitOptions(31545)] = 65;
filterInitialized[WindowQueue.ExitOptions(38431)] = 66;
filterInitialized[WindowQueue.ExitOptions(31548)] = 66;
filterInitialized[WindowQueue.ExitOptions(38440)] = 67;
filterInitialized[WindowQueue.ExitOptions(31551)] = 67;
filterInitialized[WindowQueue.ExitOptions(38447)] = 68;
filterInitialized[WindowQueue.ExitOptions(31554)] = 68;
filterInitialized[WindowQueue.ExitOptions(38458)] = 69;
filterInitialized[WindowQueue.ExitOptions(31557)] = 69;
filterInitialized[WindowQueue.ExitOptions(38473)] = 70;
filterInitialized[WindowQueue.ExitOptions(31560)] = 70;
filterInitialized[WindowQueue.ExitOptions(38480)] = 71;
filterInitialized[WindowQueue.ExitOptions(31563)] = 71;
filterInitialized[WindowQueue.ExitOptions(38491)] = 72;
filterInitialized[WindowQueue.ExitOptions(31566)] = 72;
filterInitialized[WindowQueue.ExitOptions(38498)] = 73;
filterInitialized[WindowQueue.ExitOptions(31569)] = 73;
filterInitialized[WindowQueue.ExitOptions(38507)] = 74;
filterInitialized[WindowQueue.ExitOptions(31572)] = 74;
filterInitialized[WindowQueue.ExitOptions(38516)] = 75;
filterInitialized[WindowQueue.ExitOptions(31575)] = 75;
filterInitialized[WindowQueue.ExitOptions(38527)] = 76;
filterInitialized[WindowQueue.ExitOptions(31578)] = 76;
// 32631 is passed again later with 149. If the key is the same string, the final value for it is
// 149, not 77. Value 77 stays reachable through the key from 31581 on the next line.
filterInitialized[WindowQueue.ExitOptions(32631)] = 77;
filterInitialized[WindowQueue.ExitOptions(31581)] = 77;
filterInitialized[WindowQueue.ExitOptions(38540)] = 78;
filterInitialized[WindowQueue.ExitOptions(31584)] = 78;
filterInitialized[WindowQueue.ExitOptions(38545)] = 79;
filterInitialized[WindowQueue.ExitOptions(31587)] = 79;
filterInitialized[WindowQueue.ExitOptions(37717)] = 80;
filterInitialized[WindowQueue.ExitOptions(31590)] = 80;
filterInitialized[WindowQueue.ExitOptions(38560)] = 81;
filterInitialized[WindowQueue.ExitOptions(31593)] = 81;
filterInitialized[WindowQueue.ExitOptions(38571)] = 82;
filterInitialized[WindowQueue.ExitOptions(31596)] = 82;
filterInitialized[WindowQueue.ExitOptions(38578)] = 83;
filterInitialized[WindowQueue.ExitOptions(31599)] = 83;
filterInitialized[WindowQueue.ExitOptions(38589)] = 84;
filterInitialized[WindowQueue.ExitOptions(31602)] = 84;
filterInitialized[WindowQueue.ExitOptions(38596)] = 85;
filterInitialized[WindowQueue.ExitOptions(31605)] = 85;
filterInitialized[WindowQueue.ExitOptions(38611)] = 86;
filterInitialized[WindowQueue.ExitOptions(31608)] = 86;
filterInitialized[WindowQueue.ExitOptions(38624)] = 87;
filterInitialized[WindowQueue.ExitOptions(31611)] = 87;
filterInitialized[WindowQueue.ExitOptions(38635)] = 88;
filterInitialized[WindowQueue.ExitOptions(31614)] = 88;
filterInitialized[WindowQueue.ExitOptions(38640)] = 89;
filterInitialized[WindowQueue.ExitOptions(31617)] = 89;
filterInitialized[WindowQueue.ExitOptions(38647)] = 90;
filterInitialized[WindowQueue.ExitOptions(31620)] = 90;
// 91, 92 and 93 each have one key. After 94 the values jump straight to 129, so no key in this map
// yields any value from 95 through 128.
filterInitialized[WindowQueue.ExitOptions(31623)] = 91;
filterInitialized[WindowQueue.ExitOptions(31642)] = 92;
filterInitialized[WindowQueue.ExitOptions(31649)] = 93;
filterInitialized[WindowQueue.ExitOptions(38656)] = 94;
filterInitialized[WindowQueue.ExitOptions(31670)] = 94;
// The second block of codes starts here at 129 and runs, mostly in pairs, up to 222 at the end of
// the method.
filterInitialized[WindowQueue.ExitOptions(38671)] = 129;
filterInitialized[WindowQueue.ExitOptions(31691)] = 129;
filterInitialized[WindowQueue.ExitOptions(38688)] = 130;
filterInitialized[WindowQueue.ExitOptions(31712)] = 130;
filterInitialized[WindowQueue.ExitOptions(37616)] = 131;
filterInitialized[WindowQueue.ExitOptions(31721)] = 131;
filterInitialized[WindowQueue.ExitOptions(31738)] = 132;
// Both arguments for 132 are below 34,000, unlike most pairs in this block. The value is still
// reachable through either key.
filterInitialized[WindowQueue.ExitOptions(31790)] = 132;
filterInitialized[WindowQueue.ExitOptions(37599)] = 133;
filterInitialized[WindowQueue.ExitOptions(31755)] = 133;
filterInitialized[WindowQueue.ExitOptions(31762)] = 134;
filterInitialized[WindowQueue.ExitOptions(32741)] = 134;
filterInitialized[WindowQueue.ExitOptions(38701)] = 135;
filterInitialized[WindowQueue.ExitOptions(31775)] = 135;
filterInitialized[WindowQueue.ExitOptions(38710)] = 136;
filterInitialized[WindowQueue.ExitOptions(32326)] = 136;
filterInitialized[WindowQueue.ExitOptions(38725)] = 137;
filterInitialized[WindowQueue.ExitOptions(32917)] = 137;
filterInitialized[WindowQueue.ExitOptions(38736)] = 138;
filterInitialized[WindowQueue.ExitOptions(32434)] = 138;
filterInitialized[WindowQueue.ExitOptions(38747)] = 139;
filterInitialized[WindowQueue.ExitOptions(31855)] = 139;
filterInitialized[WindowQueue.ExitOptions(38766)] = 140;
// 32610 is written again later with 184. If the key repeats, that write wins, and 140 stays
// reachable through the key from 38766 on the line above.
filterInitialized[WindowQueue.ExitOptions(32610)] = 140;
filterInitialized[WindowQueue.ExitOptions(38785)] = 141;
// This is the second write for 31129. With a repeated key it turns the earlier 13 into 141, so a
// lookup of that string returns 141. The code 141 is also reachable through 38785.
filterInitialized[WindowQueue.ExitOptions(31129)] = 141;
filterInitialized[WindowQueue.ExitOptions(38800)] = 142;
filterInitialized[WindowQueue.ExitOptions(32834)] = 142;
filterInitialized[WindowQueue.ExitOptions(38821)] = 143;
filterInitialized[WindowQueue.ExitOptions(32283)] = 143;
// 144 and 145 each have a single key, so each of these codes comes from exactly one string.
filterInitialized[WindowQueue.ExitOptions(32760)] = 144;
filterInitialized[WindowQueue.ExitOptions(32677)] = 145;
filterInitialized[WindowQueue.ExitOptions(38840)] = 146;
filterInitialized[WindowQueue.ExitOptions(32811)] = 146;
filterInitialized[WindowQueue.ExitOptions(37635)] = 147;
filterInitialized[WindowQueue.ExitOptions(32890)] = 147;
// 32873 is written again later with 183. After that write, 148 stays reachable only through the
// key from 32240 below.
filterInitialized[WindowQueue.ExitOptions(32873)] = 148;
filterInitialized[WindowQueue.ExitOptions(32240)] = 148;
filterInitialized[WindowQueue.ExitOptions(38853)] = 149;
// This is the second write for 32631. It replaces the earlier 77 with 149, so this line must stay
// after that one for the key to end up with 149.
filterInitialized[WindowQueue.ExitOptions(32631)] = 149;
filterInitialized[WindowQueue.ExitOptions(37660)] = 150;
filterInitialized[WindowQueue.ExitOptions(32022)] = 150;
filterInitialized[WindowQueue.ExitOptions(32041)] = 151;
filterInitialized[WindowQueue.ExitOptions(31993)] = 151;
// 32728 is written again later with 215. After that write, 152 stays reachable only through the
// key from 32352.
filterInitialized[WindowQueue.ExitOptions(32728)] = 152;
filterInitialized[WindowQueue.ExitOptions(32352)] = 152;
filterInitialized[WindowQueue.ExitOptions(37582)] = 153;
filterInitialized[WindowQueue.ExitOptions(32587)] = 153;
filterInitialized[WindowQueue.ExitOptions(38878)] = 154;
filterInitialized[WindowQueue.ExitOptions(32488)] = 154;
filterInitialized[WindowQueue.ExitOptions(37765)] = 155;
filterInitialized[WindowQueue.ExitOptions(32135)] = 155;
filterInitialized[WindowQueue.ExitOptions(32164)] = 156;
filterInitialized[WindowQueue.ExitOptions(32707)] = 156;
filterInitialized[WindowQueue.ExitOptions(38901)] = 157;
filterInitialized[WindowQueue.ExitOptions(32662)] = 157;
filterInitialized[WindowQueue.ExitOptions(38924)] = 158;
filterInitialized[WindowQueue.ExitOptions(32784)] = 158;
filterInitialized[WindowQueue.ExitOptions(38949)] = 159;
filterInitialized[WindowQueue.ExitOptions(32204)] = 159;
filterInitialized[WindowQueue.ExitOptions(38978)] = 160;
filterInitialized[WindowQueue.ExitOptions(32991)] = 160;
filterInitialized[WindowQueue.ExitOptions(38989)] = 161;
filterInitialized[WindowQueue.ExitOptions(32936)] = 161;
filterInitialized[WindowQueue.ExitOptions(39006)] = 162;
filterInitialized[WindowQueue.ExitOptions(32949)] = 162;
filterInitialized[WindowQueue.ExitOptions(39023)] = 163;
filterInitialized[WindowQueue.ExitOptions(33015)] = 163;
filterInitialized[WindowQueue.ExitOptions(39046)] = 164;
filterInitialized[WindowQueue.ExitOptions(32972)] = 164;
filterInitialized[WindowQueue.ExitOptions(39075)] = 165;
filterInitialized[WindowQueue.ExitOptions(33004)] = 165;
filterInitialized[WindowQueue.ExitOptions(39096)] = 166;
filterInitialized[WindowQueue.ExitOptions(32429)] = 166;
filterInitialized[WindowQueue.ExitOptions(39113)] = 167;
filterInitialized[WindowQueue.ExitOptions(33028)] = 167;
filterInitialized[WindowQueue.ExitOptions(39138)] = 168;
filterInitialized[WindowQueue.ExitOptions(33100)] = 168;
filterInitialized[WindowQueue.ExitOptions(39149)] = 169;
filterInitialized[WindowQueue.ExitOptions(33045)] = 169;
filterInitialized[WindowQueue.ExitOptions(39178)] = 170;
filterInitialized[WindowQueue.ExitOptions(33058)] = 170;
filterInitialized[WindowQueue.ExitOptions(39207)] = 171;
filterInitialized[WindowQueue.ExitOptions(33081)] = 171;
filterInitialized[WindowQueue.ExitOptions(39226)] = 172;
filterInitialized[WindowQueue.ExitOptions(33168)] = 172;
filterInitialized[WindowQueue.ExitOptions(39251)] = 173;
filterInitialized[WindowQueue.ExitOptions(33113)] = 173;
filterInitialized[WindowQueue.ExitOptions(39276)] = 174;
filterInitialized[WindowQueue.ExitOptions(33126)] = 174;
filterInitialized[WindowQueue.ExitOptions(39291)] = 175;
filterInitialized[WindowQueue.ExitOptions(33149)] = 175;
filterInitialized[WindowQueue.ExitOptions(39312)] = 176;
filterInitialized[WindowQueue.ExitOptions(32655)] = 176;
filterInitialized[WindowQueue.ExitOptions(39323)] = 177;
filterInitialized[WindowQueue.ExitOptions(33181)] = 177;
filterInitialized[WindowQueue.ExitOptions(39340)] = 178;
filterInitialized[WindowQueue.ExitOptions(33249)] = 178;
filterInitialized[WindowQueue.ExitOptions(39367)] = 179;
filterInitialized[WindowQueue.ExitOptions(33194)] = 179;
filterInitialized[WindowQueue.ExitOptions(39396)] = 180;
filterInitialized[WindowQueue.ExitOptions(33207)] = 180;
filterInitialized[WindowQueue.ExitOptions(37702)] = 181;
filterInitialized[WindowQueue.ExitOptions(33262)] = 181;
filterInitialized[WindowQueue.ExitOptions(37750)] = 182;
filterInitialized[WindowQueue.ExitOptions(33230)] = 182;
filterInitialized[WindowQueue.ExitOptions(39425)] = 183;
// This is the second write for 32873, so that key ends up with 183, not 148. Moving this line
// above the earlier one would reverse the result.
filterInitialized[WindowQueue.ExitOptions(32873)] = 183;
// This is the second write for 32610: the key ends up with 184, overriding the 140 set earlier.
filterInitialized[WindowQueue.ExitOptions(32610)] = 184;
filterInitialized[WindowQueue.ExitOptions(32470)] = 184;
filterInitialized[WindowQueue.ExitOptions(39440)] = 185;
filterInitialized[WindowQueue.ExitOptions(33343)] = 185;
filterInitialized[WindowQueue.ExitOptions(39461)] = 186;
filterInitialized[WindowQueue.ExitOptions(33288)] = 186;
filterInitialized[WindowQueue.ExitOptions(39480)] = 187;
filterInitialized[WindowQueue.ExitOptions(33301)] = 187;
filterInitialized[WindowQueue.ExitOptions(39505)] = 188;
filterInitialized[WindowQueue.ExitOptions(33324)] = 188;
filterInitialized[WindowQueue.ExitOptions(39530)] = 189;
filterInitialized[WindowQueue.ExitOptions(33356)] = 189;
filterInitialized[WindowQueue.ExitOptions(39551)] = 190;
filterInitialized[WindowQueue.ExitOptions(32696)] = 190;
filterInitialized[WindowQueue.ExitOptions(39578)] = 191;
filterInitialized[WindowQueue.ExitOptions(32566)] = 191;
filterInitialized[WindowQueue.ExitOptions(37832)] = 192;
filterInitialized[WindowQueue.ExitOptions(33456)] = 192;
filterInitialized[WindowQueue.ExitOptions(39603)] = 193;
filterInitialized[WindowQueue.ExitOptions(33401)] = 193;
filterInitialized[WindowQueue.ExitOptions(39622)] = 194;
filterInitialized[WindowQueue.ExitOptions(33414)] = 194;
filterInitialized[WindowQueue.ExitOptions(39647)] = 195;
filterInitialized[WindowQueue.ExitOptions(33480)] = 195;
filterInitialized[WindowQueue.ExitOptions(39674)] = 196;
filterInitialized[WindowQueue.ExitOptions(33437)] = 196;
filterInitialized[WindowQueue.ExitOptions(37683)] = 197;
filterInitialized[WindowQueue.ExitOptions(33469)] = 197;
filterInitialized[WindowQueue.ExitOptions(39701)] = 198;
filterInitialized[WindowQueue.ExitOptions(32513)] = 198;
filterInitialized[WindowQueue.ExitOptions(39724)] = 199;
filterInitialized[WindowQueue.ExitOptions(33493)] = 199;
filterInitialized[WindowQueue.ExitOptions(39747)] = 200;
filterInitialized[WindowQueue.ExitOptions(33565)] = 200;
filterInitialized[WindowQueue.ExitOptions(39770)] = 201;
filterInitialized[WindowQueue.ExitOptions(33510)] = 201;
filterInitialized[WindowQueue.ExitOptions(39797)] = 202;
filterInitialized[WindowQueue.ExitOptions(33523)] = 202;
filterInitialized[WindowQueue.ExitOptions(39824)] = 203;
filterInitialized[WindowQueue.ExitOptions(33546)] = 203;
filterInitialized[WindowQueue.ExitOptions(39851)] = 204;
filterInitialized[WindowQueue.ExitOptions(33633)] = 204;
filterInitialized[WindowQueue.ExitOptions(39874)] = 205;
filterInitialized[WindowQueue.ExitOptions(33578)] = 205;
filterInitialized[WindowQueue.ExitOptions(39899)] = 206;
filterInitialized[WindowQueue.ExitOptions(33591)] = 206;
filterInitialized[WindowQueue.ExitOptions(39922)] = 207;
filterInitialized[WindowQueue.ExitOptions(33614)] = 207;
// 208 has a single key here. It is the only code in the upper block with just one argument apart
// from 144 and 145.
filterInitialized[WindowQueue.ExitOptions(32866)] = 208;
filterInitialized[WindowQueue.ExitOptions(39937)] = 209;
filterInitialized[WindowQueue.ExitOptions(33646)] = 209;
filterInitialized[WindowQueue.ExitOptions(37722)] = 210;
filterInitialized[WindowQueue.ExitOptions(33714)] = 210;
filterInitialized[WindowQueue.ExitOptions(39958)] = 211;
filterInitialized[WindowQueue.ExitOptions(33659)] = 211;
filterInitialized[WindowQueue.ExitOptions(39979)] = 212;
filterInitialized[WindowQueue.ExitOptions(33672)] = 212;
filterInitialized[WindowQueue.ExitOptions(40000)] = 213;
filterInitialized[WindowQueue.ExitOptions(33727)] = 213;
filterInitialized[WindowQueue.ExitOptions(40021)] = 214;
filterInitialized[WindowQueue.ExitOptions(33695)] = 214;
filterInitialized[WindowQueue.ExitOptions(40046)] = 215;
// This is the second write for 32728, leaving that key at 215 rather than 152. Value 215 is also
// reachable through the key from 40046.
filterInitialized[WindowQueue.ExitOptions(32728)] = 215;
filterInitialized[WindowQueue.ExitOptions(40071)] = 216;
filterInitialized[WindowQueue.ExitOptions(32548)] = 216;
filterInitialized[WindowQueue.ExitOptions(40096)] = 217;
filterInitialized[WindowQueue.ExitOptions(33808)] = 217;
filterInitialized[WindowQueue.ExitOptions(40125)] = 218;
filterInitialized[WindowQueue.ExitOptions(33753)] = 218;
filterInitialized[WindowQueue.ExitOptions(40154)] = 219;
filterInitialized[WindowQueue.ExitOptions(33766)] = 219;
filterInitialized[WindowQueue.ExitOptions(40183)] = 220;
filterInitialized[WindowQueue.ExitOptions(33789)] = 220;
filterInitialized[WindowQueue.ExitOptions(40208)] = 221;
filterInitialized[WindowQueue.ExitOptions(33821)] = 221;
filterInitialized[WindowQueue.ExitOptions(40235)] = 222;
// 222 is the highest code assigned. Once this line has run the map is complete, and lookups of any
// key outside it find no entry.
filterInitialized[WindowQueue.ExitOptions(32773)] = 222;
}
    }
}
