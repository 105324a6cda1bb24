/*
 * Builds a static lookup table that maps strings returned by PageTable.ListMemory to small integer
 * codes. EnableClient replaces the lastNode field with a new Dictionary<string, int> and fills it
 * with assignments in which most codes receive two different keys, so either string resolves to
 * the same number. Codes run from 0 to 94 and then from 129 to 222. Entries are written through
 * the indexer rather than Add, so a key assigned twice keeps its last value instead of throwing.
 */
using System.Collections.Generic;
using Android.Runtime;

namespace MivaFen.Render.Xamarin.Android {
	internal partial class DiskLayout : WindowCollection {
		/// <summary>
		/// Its only effect is on the static field lastNode. Each call discards the previous table,
		/// along with anything else added to it, and rebuilds the same set of entries. Code that
		/// reads lastNode therefore sees this mapping only after the call has finished.
		/// </summary>
		static void EnableClient ()
		{
			// A fresh dictionary is created before any insertion so no entry from an earlier table
			// survives. The default string comparer is ordinal and case-sensitive, so a lookup
			// must match a key character for character.
			lastNode = new Dictionary<string, int> ();
			// Every key comes from calling ListMemory at this point, so the table holds whatever
			// strings that method returns during this run. A null return would make the indexer
			// throw ArgumentNullException and leave the table partly filled. Worked example: once
			// the method finishes, looking up the string from ListMemory(30922) yields 0.
			lastNode[PageTable.ListMemory(30922)] = 0;
			lastNode[PageTable.ListMemory(30933)] = 1;
			// This and the next assignment both store 2, so looking up either string yields 2.
			// Their order matters only if the two calls return equal strings; in that case the
			// single entry still ends up holding 2.
			lastNode[PageTable.ListMemory(38024)] = 2;
			lastNode[PageTable.ListMemory(30946)] = 2;
			lastNode[PageTable.ListMemory(30963)] = 3;
			lastNode[PageTable.ListMemory(38043)] = 4;
			lastNode[PageTable.ListMemory(30984)] = 4;
			lastNode[PageTable.ListMemory(30997)] = 5;
			lastNode[PageTable.ListMemory(31012)] = 6;
			lastNode[PageTable.ListMemory(38066)] = 7;
			lastNode[PageTable.ListMemory(31807)] = 7;
			lastNode[PageTable.ListMemory(31052)] = 8;
			lastNode[PageTable.ListMemory(31071)] = 9;
			lastNode[PageTable.ListMemory(38083)] = 10;
			lastNode[PageTable.ListMemory(31092)] = 10;
			// Codes 11 and 12, and then 14 through 31, each receive one key. A lookup can reach
			// these codes through one string only.
			lastNode[PageTable.ListMemory(31109)] = 11;
			lastNode[PageTable.ListMemory(31118)] = 12;
			// ListMemory(31129) is assigned 13 here and assigned 141 further down. If the same
			// argument yields the same string both times, the later write replaces this one. That
			// key then reads 141, and 13 stays reachable only through the string from
			// ListMemory(32855).
			lastNode[PageTable.ListMemory(32855)] = 13;
			lastNode[PageTable.ListMemory(31129)] = 13;
			lastNode[PageTable.ListMemory(31142)] = 14;
			lastNode[PageTable.ListMemory(31155)] = 15;
			lastNode[PageTable.ListMemory(31166)] = 16;
			lastNode[PageTable.ListMemory(31175)] = 17;
			lastNode[PageTable.ListMemory(31182)] = 18;
			lastNode[PageTable.ListMemory(31189)] = 19;
			lastNode[PageTable.ListMemory(31200)] = 20;
			lastNode[PageTable.ListMemory(31209)] = 21;
			lastNode[PageTable.ListMemory(31218)] = 22;
			lastNode[PageTable.ListMemory(31225)] = 23;
			lastNode[PageTable.ListMemory(31236)] = 24;
			lastNode[PageTable.ListMemory(31247)] = 25;
			lastNode[PageTable.ListMemory(31256)] = 26;
			lastNode[PageTable.ListMemory(31267)] = 27;
			lastNode[PageTable.ListMemory(31286)] = 28;
			lastNode[PageTable.ListMemory(31295)] = 29;
			lastNode[PageTable.ListMemory(31306)] = 30;
			lastNode[PageTable.ListMemory(31321)] = 31;
			// From code 32 through 58 the pairing resumes. Each code is written twice with two
			// different arguments, and the codes rise by one per pair.
			lastNode[PageTable.ListMemory(38108)] = 32;
			lastNode[PageTable.ListMemory(31338)] = 32;
			lastNode[PageTable.ListMemory(38127)] = 33;
			lastNode[PageTable.ListMemory(31343)] = 33;
			lastNode[PageTable.ListMemory(38138)] = 34;
			lastNode[PageTable.ListMemory(31346)] = 34;
			lastNode[PageTable.ListMemory(38147)] = 35;
			lastNode[PageTable.ListMemory(31349)] = 35;
			lastNode[PageTable.ListMemory(37788)] = 36;
			lastNode[PageTable.ListMemory(31352)] = 36;
			lastNode[PageTable.ListMemory(38154)] = 37;
			lastNode[PageTable.ListMemory(31355)] = 37;
			lastNode[PageTable.ListMemory(38169)] = 38;
			lastNode[PageTable.ListMemory(31358)] = 38;
			lastNode[PageTable.ListMemory(38176)] = 39;
			lastNode[PageTable.ListMemory(31361)] = 39;
			lastNode[PageTable.ListMemory(38187)] = 40;
			lastNode[PageTable.ListMemory(166)] = 40;
			lastNode[PageTable.ListMemory(38194)] = 41;
			lastNode[PageTable.ListMemory(31364)] = 41;
			lastNode[PageTable.ListMemory(38203)] = 42;
			lastNode[PageTable.ListMemory(31367)] = 42;
			lastNode[PageTable.ListMemory(38216)] = 43;
			lastNode[PageTable.ListMemory(31370)] = 43;
			lastNode[PageTable.ListMemory(38227)] = 44;
			lastNode[PageTable.ListMemory(31373)] = 44;
			lastNode[PageTable.ListMemory(38240)] = 45;
			lastNode[PageTable.ListMemory(31376)] = 45;
			lastNode[PageTable.ListMemory(38245)] = 46;
			lastNode[PageTable.ListMemory(31379)] = 46;
			lastNode[PageTable.ListMemory(38250)] = 47;
			lastNode[PageTable.ListMemory(31382)] = 47;
			lastNode[PageTable.ListMemory(38265)] = 48;
			lastNode[PageTable.ListMemory(31385)] = 48;
			lastNode[PageTable.ListMemory(38270)] = 49;
			lastNode[PageTable.ListMemory(31388)] = 49;
			lastNode[PageTable.ListMemory(38281)] = 50;
			lastNode[PageTable.ListMemory(31391)] = 50;
			lastNode[PageTable.ListMemory(38288)] = 51;
			lastNode[PageTable.ListMemory(31394)] = 51;
			lastNode[PageTable.ListMemory(38299)] = 52;
			lastNode[PageTable.ListMemory(31397)] = 52;
			lastNode[PageTable.ListMemory(38306)] = 53;
			lastNode[PageTable.ListMemory(31400)] = 53;
			lastNode[PageTable.ListMemory(38321)] = 54;
			lastNode[PageTable.ListMemory(163)] = 54;
			lastNode[PageTable.ListMemory(37739)] = 55;
			lastNode[PageTable.ListMemory(31403)] = 55;
			lastNode[PageTable.ListMemory(38334)] = 56;
			lastNode[PageTable.ListMemory(31406)] = 56;
			lastNode[PageTable.ListMemory(38339)] = 57;
			lastNode[PageTable.ListMemory(31409)] = 57;
			lastNode[PageTable.ListMemory(38346)] = 58;
			lastNode[PageTable.ListMemory(31412)] = 58;
			// Code 59 has a single key, as do codes 61 and 63 just below. Their neighbours 60, 62
			// and 64 each have two keys.
			lastNode[PageTable.ListMemory(31415)] = 59;
			lastNode[PageTable.ListMemory(38355)] = 60;
			lastNode[PageTable.ListMemory(31438)] = 60;
			lastNode[PageTable.ListMemory(31457)] = 61;
			lastNode[PageTable.ListMemory(38374)] = 62;
			lastNode[PageTable.ListMemory(31482)] = 62;
			lastNode[PageTable.ListMemory(31505)] = 63;
			lastNode[PageTable.ListMemory(38401)] = 64;
			lastNode[PageTable.ListMemory(32229)] = 64;
			lastNode[PageTable.ListMemory(38420)] = 65;
			lastNode[PageTable.ListMemory(31545)] = 65;
			lastNode[PageTable.ListMemory(38431)] = 66;
			lastNode[PageTable.ListMemory(31548)] = 66;
			lastNode[PageTable.ListMemory(38440)] = 67;
			lastNode[PageTable.ListMemory(31551)] = 67;
			lastNode[PageTable.ListMemory(38447)] = 68;
			lastNode[PageTable.ListMemory(31554)] = 68;
			lastNode[PageTable.ListMemory(38458)] = 69;
			lastNode[PageTable.ListMemory(31557)] = 69;
			lastNode[PageTable.ListMemory(38473)] = 70;
			lastNode[PageTable.ListMemory(31560)] = 70;
			lastNode[PageTable.ListMemory(38480)] = 71;
			lastNode[PageTable.ListMemory(31563)] = 71;
			lastNode[PageTable.ListMemory(38491)] = 72;
			lastNode[PageTable.ListMemory(31566)] = 72;
			lastNode[PageTable.ListMemory(38498)] = 73;
			lastNode[PageTable.ListMemory(31569)] = 73;
			lastNode[PageTable.ListMemory(38507)] = 74;
			lastNode[PageTable.ListMemory(31572)] = 74;
			lastNode[PageTable.ListMemory(38516)] = 75;
			lastNode[PageTable.ListMemory(31575)] = 75;
			lastNode[PageTable.ListMemory(38527)] = 76;
			lastNode[PageTable.ListMemory(31578)] = 76;
			// ListMemory(32631) is assigned 77 here and assigned 149 later in the method. If both
			// calls return the same string, the entry ends at 149, and 77 stays reachable only
			// through ListMemory(31581).
			lastNode[PageTable.ListMemory(32631)] = 77;
			lastNode[PageTable.ListMemory(31581)] = 77;
			lastNode[PageTable.ListMemory(38540)] = 78;
			lastNode[PageTable.ListMemory(31584)] = 78;
			lastNode[PageTable.ListMemory(38545)] = 79;
			lastNode[PageTable.ListMemory(31587)] = 79;
			lastNode[PageTable.ListMemory(37717)] = 80;
			lastNode[PageTable.ListMemory(31590)] = 80;
			lastNode[PageTable.ListMemory(38560)] = 81;
			lastNode[PageTable.ListMemory(31593)] = 81;
			lastNode[PageTable.ListMemory(38571)] = 82;
			lastNode[PageTable.ListMemory(31596)] = 82;
			lastNode[PageTable.ListMemory(38578)] = 83;
			lastNode[PageTable.ListMemory(31599)] = 83;
			lastNode[PageTable.ListMemory(38589)] = 84;
			lastNode[PageTable.ListMemory(31602)] = 84;
			lastNode[PageTable.ListMemory(38596)] = 85;
			lastNode[PageTable.ListMemory(31605)] = 85;
			lastNode[PageTable.ListMemory(38611)] = 86;
			lastNode[PageTable.ListMemory(31608)] = 86;
			lastNode[PageTable.ListMemory(38624)] = 87;
			lastNode[PageTable.ListMemory(31611)] = 87;
			lastNode[PageTable.ListMemory(38635)] = 88;
			lastNode[PageTable.ListMemory(31614)] = 88;
			lastNode[PageTable.ListMemory(38640)] = 89;
			lastNode[PageTable.ListMemory(31617)] = 89;
			lastNode[PageTable.ListMemory(38647)] = 90;
			lastNode[PageTable.ListMemory(31620)] = 90;
			// Codes 91, 92 and 93 each receive a single key, unlike the paired codes on either
			// side.
			lastNode[PageTable.ListMemory(31623)] = 91;
			lastNode[PageTable.ListMemory(31642)] = 92;
			lastNode[PageTable.ListMemory(31649)] = 93;
			lastNode[PageTable.ListMemory(38656)] = 94;
			lastNode[PageTable.ListMemory(31670)] = 94;
			// The codes jump from 94 to 129, so no key in this table yields a value from 95 to
			// 128. From here the codes rise again by one, up to 222.
			lastNode[PageTable.ListMemory(38671)] = 129;
			lastNode[PageTable.ListMemory(31691)] = 129;
			lastNode[PageTable.ListMemory(38688)] = 130;
			lastNode[PageTable.ListMemory(31712)] = 130;
			lastNode[PageTable.ListMemory(37616)] = 131;
			lastNode[PageTable.ListMemory(31721)] = 131;
			lastNode[PageTable.ListMemory(31738)] = 132;
			lastNode[PageTable.ListMemory(31790)] = 132;
			lastNode[PageTable.ListMemory(37599)] = 133;
			lastNode[PageTable.ListMemory(31755)] = 133;
			lastNode[PageTable.ListMemory(31762)] = 134;
			lastNode[PageTable.ListMemory(32741)] = 134;
			lastNode[PageTable.ListMemory(38701)] = 135;
			lastNode[PageTable.ListMemory(31775)] = 135;
			lastNode[PageTable.ListMemory(38710)] = 136;
			lastNode[PageTable.ListMemory(32326)] = 136;
			lastNode[PageTable.ListMemory(38725)] = 137;
			lastNode[PageTable.ListMemory(32917)] = 137;
			lastNode[PageTable.ListMemory(38736)] = 138;
			lastNode[PageTable.ListMemory(32434)] = 138;
			lastNode[PageTable.ListMemory(38747)] = 139;
			lastNode[PageTable.ListMemory(31855)] = 139;
			// ListMemory(32610) is assigned 140 here and assigned 184 further down. With equal
			// strings the later value wins, and 140 stays reachable only through
			// ListMemory(38766).
			lastNode[PageTable.ListMemory(38766)] = 140;
			lastNode[PageTable.ListMemory(32610)] = 140;
			lastNode[PageTable.ListMemory(38785)] = 141;
			// This second write for ListMemory(31129) comes after the earlier one that stored 13.
			// With equal strings, the entry therefore ends at 141.
			lastNode[PageTable.ListMemory(31129)] = 141;
			lastNode[PageTable.ListMemory(38800)] = 142;
			lastNode[PageTable.ListMemory(32834)] = 142;
			lastNode[PageTable.ListMemory(38821)] = 143;
			lastNode[PageTable.ListMemory(32283)] = 143;
			// Codes 144 and 145 each get one key. Pairing resumes with 146.
			lastNode[PageTable.ListMemory(32760)] = 144;
			lastNode[PageTable.ListMemory(32677)] = 145;
			lastNode[PageTable.ListMemory(38840)] = 146;
			lastNode[PageTable.ListMemory(32811)] = 146;
			lastNode[PageTable.ListMemory(37635)] = 147;
			lastNode[PageTable.ListMemory(32890)] = 147;
			// ListMemory(32873) is written here with 148 and again later with 183. With equal
			// strings it ends at 183, and 148 stays reachable only through ListMemory(32240).
			lastNode[PageTable.ListMemory(32873)] = 148;
			lastNode[PageTable.ListMemory(32240)] = 148;
			lastNode[PageTable.ListMemory(38853)] = 149;
			// This repeats the argument used earlier for code 77. With equal strings this
			// assignment runs later, so 149 overwrites 77.
			lastNode[PageTable.ListMemory(32631)] = 149;
			lastNode[PageTable.ListMemory(37660)] = 150;
			lastNode[PageTable.ListMemory(32022)] = 150;
			lastNode[PageTable.ListMemory(32041)] = 151;
			lastNode[PageTable.ListMemory(31993)] = 151;
			// ListMemory(32728) is assigned 152 here and 215 further on. With equal strings it
			// ends at 215, and 152 stays reachable only through ListMemory(32352).
			lastNode[PageTable.ListMemory(32728)] = 152;
			lastNode[PageTable.ListMemory(32352)] = 152;
			lastNode[PageTable.ListMemory(37582)] = 153;
			lastNode[PageTable.ListMemory(32587)] = 153;
			lastNode[PageTable.ListMemory(38878)] = 154;
			lastNode[PageTable.ListMemory(32488)] = 154;
			lastNode[PageTable.ListMemory(37765)] = 155;
			lastNode[PageTable.ListMemory(32135)] = 155;
			lastNode[PageTable.ListMemory(32164)] = 156;
			lastNode[PageTable.ListMemory(32707)] = 156;
			lastNode[PageTable.ListMemory(38901)] = 157;
			lastNode[PageTable.ListMemory(32662)] = 157;
			lastNode[PageTable.ListMemory(38924)] = 158;
			lastNode[PageTable.ListMemory(32784)] = 158;
			lastNode[PageTable.ListMemory(38949)] = 159;
			lastNode[PageTable.ListMemory(32204)] = 159;
			lastNode[PageTable.ListMemory(38978)] = 160;
			lastNode[PageTable.ListMemory(32991)] = 160;
			lastNode[PageTable.ListMemory(38989)] = 161;
			lastNode[PageTable.ListMemory(32936)] = 161;
			lastNode[PageTable.ListMemory(39006)] = 162;
			lastNode[PageTable.ListMemory(32949)] = 162;
			lastNode[PageTable.ListMemory(39023)] = 163;
			lastNode[PageTable.ListMemory(33015)] = 163;
			lastNode[PageTable.ListMemory(39046)] = 164;
			lastNode[PageTable.ListMemory(32972)] = 164;
			lastNode[PageTable.ListMemory(39075)] = 165;
			lastNode[PageTable.ListMemory(33004)] = 165;
			lastNode[PageTable.ListMemory(39096)] = 166;
			lastNode[PageTable.ListMemory(32429)] = 166;
			lastNode[PageTable.ListMemory(39113)] = 167;
			lastNode[PageTable.ListMemory(33028)] = 167;
			lastNode[PageTable.ListMemory(39138)] = 168;
			lastNode[PageTable.ListMemory(33100)] = 168;
			lastNode[PageTable.ListMemory(39149)] = 169;
			lastNode[PageTable.ListMemory(33045)] = 169;
			lastNode[PageTable.ListMemory(39178)] = 170;
			lastNode[PageTable.ListMemory(33058)] = 170;
			lastNode[PageTable.ListMemory(39207)] = 171;
			lastNode[PageTable.ListMemory(33081)] = 171;
			lastNode[PageTable.ListMemory(39226)] = 172;
			lastNode[PageTable.ListMemory(33168)] = 172;
			lastNode[PageTable.ListMemory(39251)] = 173;
			lastNode[PageTable.ListMemory(33113)] = 173;
			lastNode[PageTable.ListMemory(39276)] = 174;
			lastNode[PageTable.ListMemory(33126)] = 174;
			lastNode[PageTable.ListMemory(39291)] = 175;
			lastNode[PageTable.ListMemory(33149)] = 175;
			lastNode[PageTable.ListMemory(39312)] = 176;
			lastNode[PageTable.ListMemory(32655)] = 176;
			lastNode[PageTable.ListMemory(39323)] = 177;
			lastNode[PageTable.ListMemory(33181)] = 177;
			lastNode[PageTable.ListMemory(39340)] = 178;
			lastNode[PageTable.ListMemory(33249)] = 178;
			lastNode[PageTable.ListMemory(39367)] = 179;
			lastNode[PageTable.ListMemory(33194)] = 179;
			lastNode[PageTable.ListMemory(39396)] = 180;
			lastNode[PageTable.ListMemory(33207)] = 180;
			lastNode[PageTable.ListMemory(37702)] = 181;
			lastNode[PageTable.ListMemory(33262)] = 181;
			lastNode[PageTable.ListMemory(37750)] = 182;
			lastNode[PageTable.ListMemory(33230)] = 182;
			lastNode[PageTable.ListMemory(39425)] = 183;
			// This is the later write for ListMemory(32873). With equal strings, 183 replaces the
			// 148 stored earlier.
			lastNode[PageTable.ListMemory(32873)] = 183;
			// This is the later write for ListMemory(32610). With equal strings, 184 replaces the
			// 140 stored earlier.
			lastNode[PageTable.ListMemory(32610)] = 184;
			lastNode[PageTable.ListMemory(32470)] = 184;
			lastNode[PageTable.ListMemory(39440)] = 185;
			lastNode[PageTable.ListMemory(33343)] = 185;
			lastNode[PageTable.ListMemory(39461)] = 186;
			lastNode[PageTable.ListMemory(33288)] = 186;
			lastNode[PageTable.ListMemory(39480)] = 187;
			lastNode[PageTable.ListMemory(33301)] = 187;
			lastNode[PageTable.ListMemory(39505)] = 188;
			lastNode[PageTable.ListMemory(33324)] = 188;
			lastNode[PageTable.ListMemory(39530)] = 189;
			lastNode[PageTable.ListMemory(33356)] = 189;
			lastNode[PageTable.ListMemory(39551)] = 190;
			lastNode[PageTable.ListMemory(32696)] = 190;
			lastNode[PageTable.ListMemory(39578)] = 191;
			lastNode[PageTable.ListMemory(32566)] = 191;
			lastNode[PageTable.ListMemory(37832)] = 192;
			lastNode[PageTable.ListMemory(33456)] = 192;
			lastNode[PageTable.ListMemory(39603)] = 193;
			lastNode[PageTable.ListMemory(33401)] = 193;
			lastNode[PageTable.ListMemory(39622)] = 194;
			lastNode[PageTable.ListMemory(33414)] = 194;
			lastNode[PageTable.ListMemory(39647)] = 195;
			lastNode[PageTable.ListMemory(33480)] = 195;
			lastNode[PageTable.ListMemory(39674)] = 196;
			lastNode[PageTable.ListMemory(33437)] = 196;
			lastNode[PageTable.ListMemory(37683)] = 197;
			lastNode[PageTable.ListMemory(33469)] = 197;
			lastNode[PageTable.ListMemory(39701)] = 198;
			lastNode[PageTable.ListMemory(32513)] = 198;
			lastNode[PageTable.ListMemory(39724)] = 199;
			lastNode[PageTable.ListMemory(33493)] = 199;
			lastNode[PageTable.ListMemory(39747)] = 200;
			lastNode[PageTable.ListMemory(33565)] = 200;
			lastNode[PageTable.ListMemory(39770)] = 201;
			lastNode[PageTable.ListMemory(33510)] = 201;
			lastNode[PageTable.ListMemory(39797)] = 202;
			lastNode[PageTable.ListMemory(33523)] = 202;
			lastNode[PageTable.ListMemory(39824)] = 203;
			lastNode[PageTable.ListMemory(33546)] = 203;
			lastNode[PageTable.ListMemory(39851)] = 204;
			lastNode[PageTable.ListMemory(33633)] = 204;
			lastNode[PageTable.ListMemory(39874)] = 205;
			lastNode[PageTable.ListMemory(33578)] = 205;
			lastNode[PageTable.ListMemory(39899)] = 206;
			lastNode[PageTable.ListMemory(33591)] = 206;
			lastNode[PageTable.ListMemory(39922)] = 207;
			lastNode[PageTable.ListMemory(33614)] = 207;
			// Code 208 receives a single key. It is the last single-key code before the table
			// ends.
			lastNode[PageTable.ListMemory(32866)] = 208;
			lastNode[PageTable.ListMemory(39937)] = 209;
			lastNode[PageTable.ListMemory(33646)] = 209;
			lastNode[PageTable.ListMemory(37722)] = 210;
			lastNode[PageTable.ListMemory(33714)] = 210;
			lastNode[PageTable.ListMemory(39958)] = 211;
			lastNode[PageTable.ListMemory(33659)] = 211;
			lastNode[PageTable.ListMemory(39979)] = 212;
			lastNode[PageTable.ListMemory(33672)] = 212;
			lastNode[PageTable.ListMemory(40000)] = 213;
			lastNode[PageTable.ListMemory(33727)] = 213;
			lastNode[PageTable.ListMemory(40021)] = 214;
			lastNode[PageTable.ListMemory(33695)] = 214;
			lastNode[PageTable.ListMemory(40046)] = 215;
			// This is the later write for ListMemory(32728). With equal strings, 215 replaces the
			// 152 stored earlier.
			lastNode[PageTable.ListMemory(32728)] = 215;
			lastNode[PageTable.ListMemory(40071)] = 216;
			lastNode[PageTable.ListMemory(32548)] = 216;
			lastNode[PageTable.ListMemory(40096)] = 217;
			lastNode[PageTable.ListMemory(33808)] = 217;
			lastNode[PageTable.ListMemory(40125)] = 218;
			lastNode[PageTable.ListMemory(33753)] = 218;
			lastNode[PageTable.ListMemory(40154)] = 219;
			lastNode[PageTable.ListMemory(33766)] = 219;
			lastNode[PageTable.ListMemory(40183)] = 220;
			lastNode[PageTable.ListMemory(33789)] = 220;
			lastNode[PageTable.ListMemory(40208)] = 221;
			lastNode[PageTable.ListMemory(33821)] = 221;
			lastNode[PageTable.ListMemory(40235)] = 222;
			// This final assignment gives the highest code, 222. A string not inserted by this
			// method is absent from the table: reading it through the indexer throws
			// KeyNotFoundException, while TryGetValue returns false.
			lastNode[PageTable.ListMemory(32773)] = 222;
		}
	}
}
