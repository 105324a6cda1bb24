/*
 * Builds a lookup table that maps strings to small integer codes. CloneNode creates a new
 * Dictionary<string, int>, stores it in the static field queryAvailable, and then writes 342
 * entries, each keyed by the string ConfigStream.SplitClient returns for an integer argument. Most
 * codes are reached through two different keys, and some through only one. Entries are written
 * with the indexer rather than Add, so a key that comes up twice keeps the value from the later
 * line instead of throwing. The codes run from 0 to 94 and then from 129 to 222; nothing here
 * assigns 95 through 128.
 */
using System.Collections.Generic;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class LineTree : ControlEditor
	{
		/// <summary>
		/// Takes no parameters and returns nothing; its only effect is to replace queryAvailable.
		/// Each call builds a fresh dictionary, so any entries other code added to the previous one
		/// are dropped. Code that still holds a reference to the old dictionary keeps seeing the
		/// old contents, not the new table.
		/// </summary>
		static void CloneNode ()
		{
			// The field points at the new, empty dictionary before any entry is written. Until the
			// method returns, anything that reads queryAvailable finds only the keys written so
			// far. The dictionary uses the default string comparer, which is ordinal and
			// case-sensitive, so a lookup matches only when every character is identical.
			queryAvailable = new Dictionary<string, int> ();
			// Each key is the string that ConfigStream.SplitClient returns for the given argument;
			// only that string is stored, never the argument. If SplitClient returned null, the
			// indexer would throw ArgumentNullException and the method would stop with the table
			// partly filled. Because every line uses the indexer, the final Count is at most 342,
			// and it is lower by one for every key string that is produced more than once.
			queryAvailable [ConfigStream.SplitClient (30922)] = 0;
			queryAvailable [ConfigStream.SplitClient (30933)] = 1;
			// This entry and the next both map to 2. Example: after the method runs, the key built
			// from 38024 and the key built from 30946 both look up to 2. A reader of
			// queryAvailable cannot tell from the value alone which of the two strings it was
			// given.
			queryAvailable [ConfigStream.SplitClient (38024)] = 2;
			queryAvailable [ConfigStream.SplitClient (30946)] = 2;
			// Code 3 has only this one key, unlike its neighbours 2 and 4, which each have two.
			// Removing this line would leave no string that maps to 3.
			queryAvailable [ConfigStream.SplitClient (30963)] = 3;
			queryAvailable [ConfigStream.SplitClient (38043)] = 4;
			queryAvailable [ConfigStream.SplitClient (30984)] = 4;
			queryAvailable [ConfigStream.SplitClient (30997)] = 5;
			queryAvailable [ConfigStream.SplitClient (31012)] = 6;
			queryAvailable [ConfigStream.SplitClient (38066)] = 7;
			queryAvailable [ConfigStream.SplitClient (31807)] = 7;
			queryAvailable [ConfigStream.SplitClient (31052)] = 8;
			queryAvailable [ConfigStream.SplitClient (31071)] = 9;
			queryAvailable [ConfigStream.SplitClient (38083)] = 10;
			queryAvailable [ConfigStream.SplitClient (31092)] = 10;
			queryAvailable [ConfigStream.SplitClient (31109)] = 11;
			queryAvailable [ConfigStream.SplitClient (31118)] = 12;
			// The argument on the next line, 31129, is passed again much further down with code
			// 141. If SplitClient returns the same string both times, that later write replaces
			// this one, and the key ends up at 141. In that case code 13 stays reachable only
			// through the key built from 32855 on this line.
			queryAvailable [ConfigStream.SplitClient (32855)] = 13;
			queryAvailable [ConfigStream.SplitClient (31129)] = 13;
			queryAvailable [ConfigStream.SplitClient (31142)] = 14;
			queryAvailable [ConfigStream.SplitClient (31155)] = 15;
			queryAvailable [ConfigStream.SplitClient (31166)] = 16;
			queryAvailable [ConfigStream.SplitClient (31175)] = 17;
			queryAvailable [ConfigStream.SplitClient (31182)] = 18;
			queryAvailable [ConfigStream.SplitClient (31189)] = 19;
			queryAvailable [ConfigStream.SplitClient (31200)] = 20;
			queryAvailable [ConfigStream.SplitClient (31209)] = 21;
			queryAvailable [ConfigStream.SplitClient (31218)] = 22;
			queryAvailable [ConfigStream.SplitClient (31225)] = 23;
			queryAvailable [ConfigStream.SplitClient (31236)] = 24;
			queryAvailable [ConfigStream.SplitClient (31247)] = 25;
			queryAvailable [ConfigStream.SplitClient (31256)] = 26;
			queryAvailable [ConfigStream.SplitClient (31267)] = 27;
			queryAvailable [ConfigStream.SplitClient (31286)] = 28;
			queryAvailable [ConfigStream.SplitClient (31295)] = 29;
			queryAvailable [ConfigStream.SplitClient (31306)] = 30;
			queryAvailable [ConfigStream.SplitClient (31321)] = 31;
			// From code 32 onward, the codes mostly come in pairs of consecutive lines that share
			// one value. Adding or removing a key for a code only requires a line with that code's
			// number; the order of lines matters only when the same key string is written twice.
			queryAvailable [ConfigStream.SplitClient (38108)] = 32;
			queryAvailable [ConfigStream.SplitClient (31338)] = 32;
			queryAvailable [ConfigStream.SplitClient (38127)] = 33;
			queryAvailable [ConfigStream.SplitClient (31343)] = 33;
			queryAvailable [ConfigStream.SplitClient (38138)] = 34;
			queryAvailable [ConfigStream.SplitClient (31346)] = 34;
			queryAvailable [ConfigStream.SplitClient (38147)] = 35;
			queryAvailable [ConfigStream.SplitClient (31349)] = 35;
			queryAvailable [ConfigStream.SplitClient (37788)] = 36;
			queryAvailable [ConfigStream.SplitClient (31352)] = 36;
			queryAvailable [ConfigStream.SplitClient (38154)] = 37;
			queryAvailable [ConfigStream.SplitClient (31355)] = 37;
			queryAvailable [ConfigStream.SplitClient (38169)] = 38;
			queryAvailable [ConfigStream.SplitClient (31358)] = 38;
			queryAvailable [ConfigStream.SplitClient (38176)] = 39;
			queryAvailable [ConfigStream.SplitClient (31361)] = 39;
			queryAvailable [ConfigStream.SplitClient (38187)] = 40;
			// The argument 166 is far smaller than the others around it, but it is handled the
			// same way: the string it yields becomes a second key for code 40.
			queryAvailable [ConfigStream.SplitClient (166)] = 40;
			queryAvailable [ConfigStream.SplitClient (38194)] = 41;
			queryAvailable [ConfigStream.SplitClient (31364)] = 41;
			queryAvailable [ConfigStream.SplitClient (38203)] = 42;
			queryAvailable [ConfigStream.SplitClient (31367)] = 42;
			queryAvailable [ConfigStream.SplitClient (38216)] = 43;
			queryAvailable [ConfigStream.SplitClient (31370)] = 43;
			queryAvailable [ConfigStream.SplitClient (38227)] = 44;
			queryAvailable [ConfigStream.SplitClient (31373)] = 44;
			queryAvailable [ConfigStream.SplitClient (38240)] = 45;
			queryAvailable [ConfigStream.SplitClient (31376)] = 45;
			queryAvailable [ConfigStream.SplitClient (38245)] = 46;
			queryAvailable [ConfigStream.SplitClient (31379)] = 46;
			queryAvailable [ConfigStream.SplitClient (38250)] = 47;
			queryAvailable [ConfigStream.SplitClient (31382)] = 47;
			queryAvailable [ConfigStream.SplitClient (38265)] = 48;
			queryAvailable [ConfigStream.SplitClient (31385)] = 48;
			queryAvailable [ConfigStream.SplitClient (38270)] = 49;
			queryAvailable [ConfigStream.SplitClient (31388)] = 49;
			queryAvailable [ConfigStream.SplitClient (38281)] = 50;
			queryAvailable [ConfigStream.SplitClient (31391)] = 50;
			queryAvailable [ConfigStream.SplitClient (38288)] = 51;
			queryAvailable [ConfigStream.SplitClient (31394)] = 51;
			queryAvailable [ConfigStream.SplitClient (38299)] = 52;
			queryAvailable [ConfigStream.SplitClient (31397)] = 52;
			queryAvailable [ConfigStream.SplitClient (38306)] = 53;
			queryAvailable [ConfigStream.SplitClient (31400)] = 53;
			queryAvailable [ConfigStream.SplitClient (38321)] = 54;
			// The argument here is also a small number (163), and its string becomes the second
			// key for code 54. Its value is independent of the small code numbers in this table.
			queryAvailable [ConfigStream.SplitClient (163)] = 54;
			queryAvailable [ConfigStream.SplitClient (37739)] = 55;
			queryAvailable [ConfigStream.SplitClient (31403)] = 55;
			queryAvailable [ConfigStream.SplitClient (38334)] = 56;
			queryAvailable [ConfigStream.SplitClient (31406)] = 56;
			queryAvailable [ConfigStream.SplitClient (38339)] = 57;
			queryAvailable [ConfigStream.SplitClient (31409)] = 57;
			queryAvailable [ConfigStream.SplitClient (38346)] = 58;
			queryAvailable [ConfigStream.SplitClient (31412)] = 58;
			// Code 59 has a single key, so the pairing pattern around it is broken here. Code 61
			// and code 63 further down are written the same way.
			queryAvailable [ConfigStream.SplitClient (31415)] = 59;
			queryAvailable [ConfigStream.SplitClient (38355)] = 60;
			queryAvailable [ConfigStream.SplitClient (31438)] = 60;
			queryAvailable [ConfigStream.SplitClient (31457)] = 61;
			queryAvailable [ConfigStream.SplitClient (38374)] = 62;
			queryAvailable [ConfigStream.SplitClient (31482)] = 62;
			queryAvailable [ConfigStream.SplitClient (31505)] = 63;
			queryAvailable [ConfigStream.SplitClient (38401)] = 64;
			queryAvailable [ConfigStream.SplitClient (32229)] = 64;
			queryAvailable [ConfigStream.SplitClient (38420)] = 65;
			queryAvailable [ConfigStream.SplitClient (31545)] = 65;
			queryAvailable [ConfigStream.SplitClient (38431)] = 66;
			queryAvailable [ConfigStream.SplitClient (31548)] = 66;
			queryAvailable [ConfigStream.SplitClient (38440)] = 67;
			queryAvailable [ConfigStream.SplitClient (31551)] = 67;
			queryAvailable [ConfigStream.SplitClient (38447)] = 68;
			queryAvailable [ConfigStream.SplitClient (31554)] = 68;
			queryAvailable [ConfigStream.SplitClient (38458)] = 69;
			queryAvailable [ConfigStream.SplitClient (31557)] = 69;
			queryAvailable [ConfigStream.SplitClient (38473)] = 70;
			queryAvailable [ConfigStream.SplitClient (31560)] = 70;
			queryAvailable [ConfigStream.SplitClient (38480)] = 71;
			queryAvailable [ConfigStream.SplitClient (31563)] = 71;
			queryAvailable [ConfigStream.SplitClient (38491)] = 72;
			queryAvailable [ConfigStream.SplitClient (31566)] = 72;
			queryAvailable [ConfigStream.SplitClient (38498)] = 73;
			queryAvailable [ConfigStream.SplitClient (31569)] = 73;
			queryAvailable [ConfigStream.SplitClient (38507)] = 74;
			queryAvailable [ConfigStream.SplitClient (31572)] = 74;
			queryAvailable [ConfigStream.SplitClient (38516)] = 75;
			queryAvailable [ConfigStream.SplitClient (31575)] = 75;
			queryAvailable [ConfigStream.SplitClient (38527)] = 76;
			queryAvailable [ConfigStream.SplitClient (31578)] = 76;
			// The argument 32631 is reused later with code 149. If both calls return the same
			// string, the later write wins and this key maps to 149. Code 77 then remains
			// reachable only through the key built from 32631's partner on this line, 31581, on
			// the next line.
			queryAvailable [ConfigStream.SplitClient (32631)] = 77;
			queryAvailable [ConfigStream.SplitClient (31581)] = 77;
			queryAvailable [ConfigStream.SplitClient (38540)] = 78;
			queryAvailable [ConfigStream.SplitClient (31584)] = 78;
			queryAvailable [ConfigStream.SplitClient (38545)] = 79;
			queryAvailable [ConfigStream.SplitClient (31587)] = 79;
			queryAvailable [ConfigStream.SplitClient (37717)] = 80;
			queryAvailable [ConfigStream.SplitClient (31590)] = 80;
			queryAvailable [ConfigStream.SplitClient (38560)] = 81;
			queryAvailable [ConfigStream.SplitClient (31593)] = 81;
			queryAvailable [ConfigStream.SplitClient (38571)] = 82;
			queryAvailable [ConfigStream.SplitClient (31596)] = 82;
			queryAvailable [ConfigStream.SplitClient (38578)] = 83;
			queryAvailable [ConfigStream.SplitClient (31599)] = 83;
			queryAvailable [ConfigStream.SplitClient (38589)] = 84;
			queryAvailable [ConfigStream.SplitClient (31602)] = 84;
			queryAvailable [ConfigStream.SplitClient (38596)] = 85;
			queryAvailable [ConfigStream.SplitClient (31605)] = 85;
			queryAvailable [ConfigStream.SplitClient (38611)] = 86;
			queryAvailable [ConfigStream.SplitClient (31608)] = 86;
			queryAvailable [ConfigStream.SplitClient (38624)] = 87;
			queryAvailable [ConfigStream.SplitClient (31611)] = 87;
			queryAvailable [ConfigStream.SplitClient (38635)] = 88;
			queryAvailable [ConfigStream.SplitClient (31614)] = 88;
			queryAvailable [ConfigStream.SplitClient (38640)] = 89;
			queryAvailable [ConfigStream.SplitClient (31617)] = 89;
			queryAvailable [ConfigStream.SplitClient (38647)] = 90;
			queryAvailable [ConfigStream.SplitClient (31620)] = 90;
			// Codes 91, 92 and 93 each get exactly one key, written on this line and the two after
			// it.
			queryAvailable [ConfigStream.SplitClient (31623)] = 91;
			queryAvailable [ConfigStream.SplitClient (31642)] = 92;
			queryAvailable [ConfigStream.SplitClient (31649)] = 93;
			queryAvailable [ConfigStream.SplitClient (38656)] = 94;
			queryAvailable [ConfigStream.SplitClient (31670)] = 94;
			// The codes jump from 94 straight to 129 here. No line in this method assigns 95
			// through 128, so a lookup can never return those values from this table.
			queryAvailable [ConfigStream.SplitClient (38671)] = 129;
			queryAvailable [ConfigStream.SplitClient (31691)] = 129;
			queryAvailable [ConfigStream.SplitClient (38688)] = 130;
			queryAvailable [ConfigStream.SplitClient (31712)] = 130;
			queryAvailable [ConfigStream.SplitClient (37616)] = 131;
			queryAvailable [ConfigStream.SplitClient (31721)] = 131;
			queryAvailable [ConfigStream.SplitClient (31738)] = 132;
			queryAvailable [ConfigStream.SplitClient (31790)] = 132;
			queryAvailable [ConfigStream.SplitClient (37599)] = 133;
			queryAvailable [ConfigStream.SplitClient (31755)] = 133;
			queryAvailable [ConfigStream.SplitClient (31762)] = 134;
			queryAvailable [ConfigStream.SplitClient (32741)] = 134;
			queryAvailable [ConfigStream.SplitClient (38701)] = 135;
			queryAvailable [ConfigStream.SplitClient (31775)] = 135;
			queryAvailable [ConfigStream.SplitClient (38710)] = 136;
			queryAvailable [ConfigStream.SplitClient (32326)] = 136;
			queryAvailable [ConfigStream.SplitClient (38725)] = 137;
			queryAvailable [ConfigStream.SplitClient (32917)] = 137;
			queryAvailable [ConfigStream.SplitClient (38736)] = 138;
			queryAvailable [ConfigStream.SplitClient (32434)] = 138;
			queryAvailable [ConfigStream.SplitClient (38747)] = 139;
			queryAvailable [ConfigStream.SplitClient (31855)] = 139;
			queryAvailable [ConfigStream.SplitClient (38766)] = 140;
			// The argument 32610 appears again later with code 184. If it produces the same string
			// there, this key's final value is 184 rather than 140. Code 140 then keeps only the
			// key built from 38766 on the line above.
			queryAvailable [ConfigStream.SplitClient (32610)] = 140;
			queryAvailable [ConfigStream.SplitClient (38785)] = 141;
			// This reuses the argument 31129, which was paired with code 13 near the top. Since
			// this line runs later, a repeated key string ends up mapped to 141, and the earlier
			// value 13 for that string is overwritten.
			queryAvailable [ConfigStream.SplitClient (31129)] = 141;
			queryAvailable [ConfigStream.SplitClient (38800)] = 142;
			queryAvailable [ConfigStream.SplitClient (32834)] = 142;
			queryAvailable [ConfigStream.SplitClient (38821)] = 143;
			queryAvailable [ConfigStream.SplitClient (32283)] = 143;
			// Codes 144 and 145, here and on the next line, each have one key instead of the usual
			// two.
			queryAvailable [ConfigStream.SplitClient (32760)] = 144;
			queryAvailable [ConfigStream.SplitClient (32677)] = 145;
			queryAvailable [ConfigStream.SplitClient (38840)] = 146;
			queryAvailable [ConfigStream.SplitClient (32811)] = 146;
			queryAvailable [ConfigStream.SplitClient (37635)] = 147;
			queryAvailable [ConfigStream.SplitClient (32890)] = 147;
			// The argument 32873 is written again later with code 183. If the strings match, that
			// later line decides the key's final value, and 148 keeps only the key built from
			// 32240 on the next line.
			queryAvailable [ConfigStream.SplitClient (32873)] = 148;
			queryAvailable [ConfigStream.SplitClient (32240)] = 148;
			queryAvailable [ConfigStream.SplitClient (38853)] = 149;
			// The argument 32631 was used earlier for code 77. Because this write comes later, a
			// repeated key string ends up at 149; moving this line above the earlier one would
			// reverse which code survives.
			queryAvailable [ConfigStream.SplitClient (32631)] = 149;
			queryAvailable [ConfigStream.SplitClient (37660)] = 150;
			queryAvailable [ConfigStream.SplitClient (32022)] = 150;
			queryAvailable [ConfigStream.SplitClient (32041)] = 151;
			queryAvailable [ConfigStream.SplitClient (31993)] = 151;
			// The argument 32728 is paired here with code 152 and again later with code 215. If
			// both produce the same string, the later value replaces 152 for that key. Code 152
			// keeps the key built from 32352 on the next line.
			queryAvailable [ConfigStream.SplitClient (32728)] = 152;
			queryAvailable [ConfigStream.SplitClient (32352)] = 152;
			queryAvailable [ConfigStream.SplitClient (37582)] = 153;
			queryAvailable [ConfigStream.SplitClient (32587)] = 153;
			queryAvailable [ConfigStream.SplitClient (38878)] = 154;
			queryAvailable [ConfigStream.SplitClient (32488)] = 154;
			queryAvailable [ConfigStream.SplitClient (37765)] = 155;
			queryAvailable [ConfigStream.SplitClient (32135)] = 155;
			queryAvailable [ConfigStream.SplitClient (32164)] = 156;
			queryAvailable [ConfigStream.SplitClient (32707)] = 156;
			queryAvailable [ConfigStream.SplitClient (38901)] = 157;
			queryAvailable [ConfigStream.SplitClient (32662)] = 157;
			queryAvailable [ConfigStream.SplitClient (38924)] = 158;
			queryAvailable [ConfigStream.SplitClient (32784)] = 158;
			queryAvailable [ConfigStream.SplitClient (38949)] = 159;
			queryAvailable [ConfigStream.SplitClient (32204)] = 159;
			queryAvailable [ConfigStream.SplitClient (38978)] = 160;
			queryAvailable [ConfigStream.SplitClient (32991)] = 160;
			queryAvailable [ConfigStream.SplitClient (38989)] = 161;
			queryAvailable [ConfigStream.SplitClient (32936)] = 161;
			queryAvailable [ConfigStream.SplitClient (39006)] = 162;
			queryAvailable [ConfigStream.SplitClient (32949)] = 162;
			queryAvailable [ConfigStream.SplitClient (39023)] = 163;
			queryAvailable [ConfigStream.SplitClient (33015)] = 163;
			queryAvailable [ConfigStream.SplitClient (39046)] = 164;
			queryAvailable [ConfigStream.SplitClient (32972)] = 164;
			queryAvailable [ConfigStream.SplitClient (39075)] = 165;
			queryAvailable [ConfigStream.SplitClient (33004)] = 165;
			queryAvailable [ConfigStream.SplitClient (39096)] = 166;
			queryAvailable [ConfigStream.SplitClient (32429)] = 166;
			queryAvailable [ConfigStream.SplitClient (39113)] = 167;
			queryAvailable [ConfigStream.SplitClient (33028)] = 167;
			queryAvailable [ConfigStream.SplitClient (39138)] = 168;
			queryAvailable [ConfigStream.SplitClient (33100)] = 168;
			queryAvailable [ConfigStream.SplitClient (39149)] = 169;
			queryAvailable [ConfigStream.SplitClient (33045)] = 169;
			queryAvailable [ConfigStream.SplitClient (39178)] = 170;
			queryAvailable [ConfigStream.SplitClient (33058)] = 170;
			queryAvailable [ConfigStream.SplitClient (39207)] = 171;
			queryAvailable [ConfigStream.SplitClient (33081)] = 171;
			queryAvailable [ConfigStream.SplitClient (39226)] = 172;
			queryAvailable [ConfigStream.SplitClient (33168)] = 172;
			queryAvailable [ConfigStream.SplitClient (39251)] = 173;
			queryAvailable [ConfigStream.SplitClient (33113)] = 173;
			queryAvailable [ConfigStream.SplitClient (39276)] = 174;
			queryAvailable [ConfigStream.SplitClient (33126)] = 174;
			queryAvailable [ConfigStream.SplitClient (39291)] = 175;
			queryAvailable [ConfigStream.SplitClient (33149)] = 175;
			queryAvailable [ConfigStream.SplitClient (39312)] = 176;
			queryAvailable [ConfigStream.SplitClient (32655)] = 176;
			queryAvailable [ConfigStream.SplitClient (39323)] = 177;
			queryAvailable [ConfigStream.SplitClient (33181)] = 177;
			queryAvailable [ConfigStream.SplitClient (39340)] = 178;
			queryAvailable [ConfigStream.SplitClient (33249)] = 178;
			queryAvailable [ConfigStream.SplitClient (39367)] = 179;
			queryAvailable [ConfigStream.SplitClient (33194)] = 179;
			queryAvailable [ConfigStream.SplitClient (39396)] = 180;
			queryAvailable [ConfigStream.SplitClient (33207)] = 180;
			queryAvailable [ConfigStream.SplitClient (37702)] = 181;
			queryAvailable [ConfigStream.SplitClient (33262)] = 181;
			queryAvailable [ConfigStream.SplitClient (37750)] = 182;
			queryAvailable [ConfigStream.SplitClient (33230)] = 182;
			queryAvailable [ConfigStream.SplitClient (39425)] = 183;
			// A second write for the argument 32873, previously paired with 148. If the string
			// repeats, it now resolves to 183 rather than 148.
			queryAvailable [ConfigStream.SplitClient (32873)] = 183;
			// A second write for the argument 32610, previously paired with 140. If the string
			// repeats, it now resolves to 184, together with the key built from 32470 on the next
			// line.
			queryAvailable [ConfigStream.SplitClient (32610)] = 184;
			queryAvailable [ConfigStream.SplitClient (32470)] = 184;
			queryAvailable [ConfigStream.SplitClient (39440)] = 185;
			queryAvailable [ConfigStream.SplitClient (33343)] = 185;
			queryAvailable [ConfigStream.SplitClient (39461)] = 186;
			queryAvailable [ConfigStream.SplitClient (33288)] = 186;
			queryAvailable [ConfigStream.SplitClient (39480)] = 187;
			queryAvailable [ConfigStream.SplitClient (33301)] = 187;
			queryAvailable [ConfigStream.SplitClient (39505)] = 188;
			queryAvailable [ConfigStream.SplitClient (33324)] = 188;
			queryAvailable [ConfigStream.SplitClient (39530)] = 189;
			queryAvailable [ConfigStream.SplitClient (33356)] = 189;
			queryAvailable [ConfigStream.SplitClient (39551)] = 190;
			queryAvailable [ConfigStream.SplitClient (32696)] = 190;
			queryAvailable [ConfigStream.SplitClient (39578)] = 191;
			queryAvailable [ConfigStream.SplitClient (32566)] = 191;
			queryAvailable [ConfigStream.SplitClient (37832)] = 192;
			queryAvailable [ConfigStream.SplitClient (33456)] = 192;
			queryAvailable [ConfigStream.SplitClient (39603)] = 193;
			queryAvailable [ConfigStream.SplitClient (33401)] = 193;
			queryAvailable [ConfigStream.SplitClient (39622)] = 194;
			queryAvailable [ConfigStream.SplitClient (33414)] = 194;
			queryAvailable [ConfigStream.SplitClient (39647)] = 195;
			queryAvailable [ConfigStream.SplitClient (33480)] = 195;
			queryAvailable [ConfigStream.SplitClient (39674)] = 196;
			queryAvailable [ConfigStream.SplitClient (33437)] = 196;
			queryAvailable [ConfigStream.SplitClient (37683)] = 197;
			queryAvailable [ConfigStream.SplitClient (33469)] = 197;
			queryAvailable [ConfigStream.SplitClient (39701)] = 198;
			queryAvailable [ConfigStream.SplitClient (32513)] = 198;
			queryAvailable [ConfigStream.SplitClient (39724)] = 199;
			queryAvailable [ConfigStream.SplitClient (33493)] = 199;
			queryAvailable [ConfigStream.SplitClient (39747)] = 200;
			queryAvailable [ConfigStream.SplitClient (33565)] = 200;
			queryAvailable [ConfigStream.SplitClient (39770)] = 201;
			queryAvailable [ConfigStream.SplitClient (33510)] = 201;
			queryAvailable [ConfigStream.SplitClient (39797)] = 202;
			queryAvailable [ConfigStream.SplitClient (33523)] = 202;
			queryAvailable [ConfigStream.SplitClient (39824)] = 203;
			queryAvailable [ConfigStream.SplitClient (33546)] = 203;
			queryAvailable [ConfigStream.SplitClient (39851)] = 204;
			queryAvailable [ConfigStream.SplitClient (33633)] = 204;
			queryAvailable [ConfigStream.SplitClient (39874)] = 205;
			queryAvailable [ConfigStream.SplitClient (33578)] = 205;
			queryAvailable [ConfigStream.SplitClient (39899)] = 206;
			queryAvailable [ConfigStream.SplitClient (33591)] = 206;
			queryAvailable [ConfigStream.SplitClient (39922)] = 207;
			queryAvailable [ConfigStream.SplitClient (33614)] = 207;
			// Code 208 has just one key, so the pairing pattern breaks here again.
			queryAvailable [ConfigStream.SplitClient (32866)] = 208;
			queryAvailable [ConfigStream.SplitClient (39937)] = 209;
			queryAvailable [ConfigStream.SplitClient (33646)] = 209;
			queryAvailable [ConfigStream.SplitClient (37722)] = 210;
			queryAvailable [ConfigStream.SplitClient (33714)] = 210;
			queryAvailable [ConfigStream.SplitClient (39958)] = 211;
			queryAvailable [ConfigStream.SplitClient (33659)] = 211;
			queryAvailable [ConfigStream.SplitClient (39979)] = 212;
			queryAvailable [ConfigStream.SplitClient (33672)] = 212;
			queryAvailable [ConfigStream.SplitClient (40000)] = 213;
			queryAvailable [ConfigStream.SplitClient (33727)] = 213;
			queryAvailable [ConfigStream.SplitClient (40021)] = 214;
			queryAvailable [ConfigStream.SplitClient (33695)] = 214;
			queryAvailable [ConfigStream.SplitClient (40046)] = 215;
			// A second write for the argument 32728, previously paired with 152. If the string
			// repeats, its final value is 215.
			queryAvailable [ConfigStream.SplitClient (32728)] = 215;
			queryAvailable [ConfigStream.SplitClient (40071)] = 216;
			queryAvailable [ConfigStream.SplitClient (32548)] = 216;
			queryAvailable [ConfigStream.SplitClient (40096)] = 217;
			queryAvailable [ConfigStream.SplitClient (33808)] = 217;
			queryAvailable [ConfigStream.SplitClient (40125)] = 218;
			queryAvailable [ConfigStream.SplitClient (33753)] = 218;
			queryAvailable [ConfigStream.SplitClient (40154)] = 219;
			queryAvailable [ConfigStream.SplitClient (33766)] = 219;
			queryAvailable [ConfigStream.SplitClient (40183)] = 220;
			queryAvailable [ConfigStream.SplitClient (33789)] = 220;
			queryAvailable [ConfigStream.SplitClient (40208)] = 221;
			queryAvailable [ConfigStream.SplitClient (33821)] = 221;
			// These last two entries set code 222, the largest value the table holds. Any code
			// that expects a value above 222 from this table would never receive one.
			queryAvailable [ConfigStream.SplitClient (40235)] = 222;
			queryAvailable [ConfigStream.SplitClient (32773)] = 222;
		}
	}
}
