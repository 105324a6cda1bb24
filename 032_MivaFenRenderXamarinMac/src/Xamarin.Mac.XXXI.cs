/*
 * Builds a static lookup from strings to small integers. UncheckNode replaces the childVersion
 * field with a new Dictionary<string, int> and fills it with 342 indexer assignments, one per
 * line. Each key is whatever FunctionLayout.RegisterOutline returns for an integer argument, so
 * the table's strings depend entirely on that method. The stored values run from 0 to 94 and then
 * from 129 to 222. Most values are shared by two consecutive lines, and some have a single line.
 * Because entries are written through the indexer, the order of the lines decides the final
 * contents whenever two calls yield the same string.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class EditorAttribute : TemplateTree
	{
		/// <summary>
		/// Rebuilds the whole table on every call. It takes no input and returns nothing, so its
		/// only effects are the new dictionary left in childVersion and whatever each of the 342
		/// RegisterOutline calls does when it runs.
		/// </summary>
		private static void UncheckNode()
		{
			// The field gets a new instance rather than having the old one cleared. Code that
			// captured the previous dictionary keeps its old entries, while later reads of the
			// field see only what this method adds. The default string comparer is used, so keys
			// match by exact, case-sensitive ordinal comparison.
			childVersion = new Dictionary<string, int>();
			// On each line the RegisterOutline call runs first, and then the integer is stored
			// under the returned string. A null return would make the indexer throw
			// ArgumentNullException. Since the field already points at the new dictionary, the
			// method would then stop with the table only partly filled.
			childVersion[FunctionLayout.RegisterOutline(30922)] = 0;
			childVersion[FunctionLayout.RegisterOutline(30933)] = 1;
			// Two lines store 2, so a lookup with either returned string gives the same number.
			// From here on most values are written by such a pair, so a value does not identify a
			// single key.
			childVersion[FunctionLayout.RegisterOutline(38024)] = 2;
			childVersion[FunctionLayout.RegisterOutline(30946)] = 2;
			childVersion[FunctionLayout.RegisterOutline(30963)] = 3;
			childVersion[FunctionLayout.RegisterOutline(38043)] = 4;
			childVersion[FunctionLayout.RegisterOutline(30984)] = 4;
			childVersion[FunctionLayout.RegisterOutline(30997)] = 5;
			childVersion[FunctionLayout.RegisterOutline(31012)] = 6;
			childVersion[FunctionLayout.RegisterOutline(38066)] = 7;
			childVersion[FunctionLayout.RegisterOutline(31807)] = 7;
			childVersion[FunctionLayout.RegisterOutline(31052)] = 8;
			childVersion[FunctionLayout.RegisterOutline(31071)] = 9;
			childVersion[FunctionLayout.RegisterOutline(38083)] = 10;
			childVersion[FunctionLayout.RegisterOutline(31092)] = 10;
			// From 11 through 31 each value comes from a single line. Code reading the table
			// therefore cannot assume a fixed number of keys per value.
			childVersion[FunctionLayout.RegisterOutline(31109)] = 11;
			childVersion[FunctionLayout.RegisterOutline(31118)] = 12;
			childVersion[FunctionLayout.RegisterOutline(32855)] = 13;
			// The argument 31129 is passed again further down with 141. If RegisterOutline returns
			// the same string for the same argument, that later line replaces this 13, and the
			// previous line becomes the only key left for 13.
			childVersion[FunctionLayout.RegisterOutline(31129)] = 13;
			childVersion[FunctionLayout.RegisterOutline(31142)] = 14;
			childVersion[FunctionLayout.RegisterOutline(31155)] = 15;
			childVersion[FunctionLayout.RegisterOutline(31166)] = 16;
			childVersion[FunctionLayout.RegisterOutline(31175)] = 17;
			childVersion[FunctionLayout.RegisterOutline(31182)] = 18;
			childVersion[FunctionLayout.RegisterOutline(31189)] = 19;
			childVersion[FunctionLayout.RegisterOutline(31200)] = 20;
			childVersion[FunctionLayout.RegisterOutline(31209)] = 21;
			childVersion[FunctionLayout.RegisterOutline(31218)] = 22;
			childVersion[FunctionLayout.RegisterOutline(31225)] = 23;
			childVersion[FunctionLayout.RegisterOutline(31236)] = 24;
			childVersion[FunctionLayout.RegisterOutline(31247)] = 25;
			childVersion[FunctionLayout.RegisterOutline(31256)] = 26;
			childVersion[FunctionLayout.RegisterOutline(31267)] = 27;
			childVersion[FunctionLayout.RegisterOutline(31286)] = 28;
			childVersion[FunctionLayout.RegisterOutline(31295)] = 29;
			childVersion[FunctionLayout.RegisterOutline(31306)] = 30;
			childVersion[FunctionLayout.RegisterOutline(31321)] = 31;
			childVersion[FunctionLayout.RegisterOutline(38108)] = 32;
			childVersion[FunctionLayout.RegisterOutline(31338)] = 32;
			childVersion[FunctionLayout.RegisterOutline(38127)] = 33;
			childVersion[FunctionLayout.RegisterOutline(31343)] = 33;
			childVersion[FunctionLayout.RegisterOutline(38138)] = 34;
			childVersion[FunctionLayout.RegisterOutline(31346)] = 34;
			childVersion[FunctionLayout.RegisterOutline(38147)] = 35;
			childVersion[FunctionLayout.RegisterOutline(31349)] = 35;
			childVersion[FunctionLayout.RegisterOutline(37788)] = 36;
			childVersion[FunctionLayout.RegisterOutline(31352)] = 36;
			childVersion[FunctionLayout.RegisterOutline(38154)] = 37;
			childVersion[FunctionLayout.RegisterOutline(31355)] = 37;
			childVersion[FunctionLayout.RegisterOutline(38169)] = 38;
			childVersion[FunctionLayout.RegisterOutline(31358)] = 38;
			childVersion[FunctionLayout.RegisterOutline(38176)] = 39;
			childVersion[FunctionLayout.RegisterOutline(31361)] = 39;
			childVersion[FunctionLayout.RegisterOutline(38187)] = 40;
			childVersion[FunctionLayout.RegisterOutline(166)] = 40;
			childVersion[FunctionLayout.RegisterOutline(38194)] = 41;
			childVersion[FunctionLayout.RegisterOutline(31364)] = 41;
			childVersion[FunctionLayout.RegisterOutline(38203)] = 42;
			childVersion[FunctionLayout.RegisterOutline(31367)] = 42;
			childVersion[FunctionLayout.RegisterOutline(38216)] = 43;
			childVersion[FunctionLayout.RegisterOutline(31370)] = 43;
			childVersion[FunctionLayout.RegisterOutline(38227)] = 44;
			childVersion[FunctionLayout.RegisterOutline(31373)] = 44;
			childVersion[FunctionLayout.RegisterOutline(38240)] = 45;
			childVersion[FunctionLayout.RegisterOutline(31376)] = 45;
			childVersion[FunctionLayout.RegisterOutline(38245)] = 46;
			childVersion[FunctionLayout.RegisterOutline(31379)] = 46;
			childVersion[FunctionLayout.RegisterOutline(38250)] = 47;
			childVersion[FunctionLayout.RegisterOutline(31382)] = 47;
			childVersion[FunctionLayout.RegisterOutline(38265)] = 48;
			childVersion[FunctionLayout.RegisterOutline(31385)] = 48;
			childVersion[FunctionLayout.RegisterOutline(38270)] = 49;
			childVersion[FunctionLayout.RegisterOutline(31388)] = 49;
			childVersion[FunctionLayout.RegisterOutline(38281)] = 50;
			childVersion[FunctionLayout.RegisterOutline(31391)] = 50;
			childVersion[FunctionLayout.RegisterOutline(38288)] = 51;
			childVersion[FunctionLayout.RegisterOutline(31394)] = 51;
			childVersion[FunctionLayout.RegisterOutline(38299)] = 52;
			childVersion[FunctionLayout.RegisterOutline(31397)] = 52;
			childVersion[FunctionLayout.RegisterOutline(38306)] = 53;
			childVersion[FunctionLayout.RegisterOutline(31400)] = 53;
			childVersion[FunctionLayout.RegisterOutline(38321)] = 54;
			childVersion[FunctionLayout.RegisterOutline(163)] = 54;
			childVersion[FunctionLayout.RegisterOutline(37739)] = 55;
			childVersion[FunctionLayout.RegisterOutline(31403)] = 55;
			childVersion[FunctionLayout.RegisterOutline(38334)] = 56;
			childVersion[FunctionLayout.RegisterOutline(31406)] = 56;
			childVersion[FunctionLayout.RegisterOutline(38339)] = 57;
			childVersion[FunctionLayout.RegisterOutline(31409)] = 57;
			childVersion[FunctionLayout.RegisterOutline(38346)] = 58;
			childVersion[FunctionLayout.RegisterOutline(31412)] = 58;
			// Values 59, 61 and 63 each have one line, set between the pairs for 58, 60, 62 and
			// 64.
			childVersion[FunctionLayout.RegisterOutline(31415)] = 59;
			childVersion[FunctionLayout.RegisterOutline(38355)] = 60;
			childVersion[FunctionLayout.RegisterOutline(31438)] = 60;
			childVersion[FunctionLayout.RegisterOutline(31457)] = 61;
			childVersion[FunctionLayout.RegisterOutline(38374)] = 62;
			childVersion[FunctionLayout.RegisterOutline(31482)] = 62;
			childVersion[FunctionLayout.RegisterOutline(31505)] = 63;
			childVersion[FunctionLayout.RegisterOutline(38401)] = 64;
			childVersion[FunctionLayout.RegisterOutline(32229)] = 64;
			childVersion[FunctionLayout.RegisterOutline(38420)] = 65;
			childVersion[FunctionLayout.RegisterOutline(31545)] = 65;
			childVersion[FunctionLayout.RegisterOutline(38431)] = 66;
			childVersion[FunctionLayout.RegisterOutline(31548)] = 66;
			childVersion[FunctionLayout.RegisterOutline(38440)] = 67;
			childVersion[FunctionLayout.RegisterOutline(31551)] = 67;
			childVersion[FunctionLayout.RegisterOutline(38447)] = 68;
			childVersion[FunctionLayout.RegisterOutline(31554)] = 68;
			childVersion[FunctionLayout.RegisterOutline(38458)] = 69;
			childVersion[FunctionLayout.RegisterOutline(31557)] = 69;
			childVersion[FunctionLayout.RegisterOutline(38473)] = 70;
			childVersion[FunctionLayout.RegisterOutline(31560)] = 70;
			childVersion[FunctionLayout.RegisterOutline(38480)] = 71;
			childVersion[FunctionLayout.RegisterOutline(31563)] = 71;
			childVersion[FunctionLayout.RegisterOutline(38491)] = 72;
			childVersion[FunctionLayout.RegisterOutline(31566)] = 72;
			childVersion[FunctionLayout.RegisterOutline(38498)] = 73;
			childVersion[FunctionLayout.RegisterOutline(31569)] = 73;
			childVersion[FunctionLayout.RegisterOutline(38507)] = 74;
			childVersion[FunctionLayout.RegisterOutline(31572)] = 74;
			childVersion[FunctionLayout.RegisterOutline(38516)] = 75;
			childVersion[FunctionLayout.RegisterOutline(31575)] = 75;
			childVersion[FunctionLayout.RegisterOutline(38527)] = 76;
			childVersion[FunctionLayout.RegisterOutline(31578)] = 76;
			// The argument 32631 appears again further down with 149. If it yields the same string
			// both times, 149 is what remains, and the next line becomes the only source of 77.
			childVersion[FunctionLayout.RegisterOutline(32631)] = 77;
			childVersion[FunctionLayout.RegisterOutline(31581)] = 77;
			childVersion[FunctionLayout.RegisterOutline(38540)] = 78;
			childVersion[FunctionLayout.RegisterOutline(31584)] = 78;
			childVersion[FunctionLayout.RegisterOutline(38545)] = 79;
			childVersion[FunctionLayout.RegisterOutline(31587)] = 79;
			childVersion[FunctionLayout.RegisterOutline(37717)] = 80;
			childVersion[FunctionLayout.RegisterOutline(31590)] = 80;
			childVersion[FunctionLayout.RegisterOutline(38560)] = 81;
			childVersion[FunctionLayout.RegisterOutline(31593)] = 81;
			childVersion[FunctionLayout.RegisterOutline(38571)] = 82;
			childVersion[FunctionLayout.RegisterOutline(31596)] = 82;
			childVersion[FunctionLayout.RegisterOutline(38578)] = 83;
			childVersion[FunctionLayout.RegisterOutline(31599)] = 83;
			childVersion[FunctionLayout.RegisterOutline(38589)] = 84;
			childVersion[FunctionLayout.RegisterOutline(31602)] = 84;
			childVersion[FunctionLayout.RegisterOutline(38596)] = 85;
			childVersion[FunctionLayout.RegisterOutline(31605)] = 85;
			childVersion[FunctionLayout.RegisterOutline(38611)] = 86;
			childVersion[FunctionLayout.RegisterOutline(31608)] = 86;
			childVersion[FunctionLayout.RegisterOutline(38624)] = 87;
			childVersion[FunctionLayout.RegisterOutline(31611)] = 87;
			childVersion[FunctionLayout.RegisterOutline(38635)] = 88;
			childVersion[FunctionLayout.RegisterOutline(31614)] = 88;
			childVersion[FunctionLayout.RegisterOutline(38640)] = 89;
			childVersion[FunctionLayout.RegisterOutline(31617)] = 89;
			childVersion[FunctionLayout.RegisterOutline(38647)] = 90;
			childVersion[FunctionLayout.RegisterOutline(31620)] = 90;
			// Values 91, 92 and 93 each come from one line. The pair for 94 after them is the last
			// entry below 129.
			childVersion[FunctionLayout.RegisterOutline(31623)] = 91;
			childVersion[FunctionLayout.RegisterOutline(31642)] = 92;
			childVersion[FunctionLayout.RegisterOutline(31649)] = 93;
			childVersion[FunctionLayout.RegisterOutline(38656)] = 94;
			childVersion[FunctionLayout.RegisterOutline(31670)] = 94;
			// The values jump from 94 straight to 129. No line stores anything from 95 through
			// 128, so the values do not form a contiguous range even though each block counts up
			// by one.
			childVersion[FunctionLayout.RegisterOutline(38671)] = 129;
			childVersion[FunctionLayout.RegisterOutline(31691)] = 129;
			childVersion[FunctionLayout.RegisterOutline(38688)] = 130;
			childVersion[FunctionLayout.RegisterOutline(31712)] = 130;
			childVersion[FunctionLayout.RegisterOutline(37616)] = 131;
			childVersion[FunctionLayout.RegisterOutline(31721)] = 131;
			childVersion[FunctionLayout.RegisterOutline(31738)] = 132;
			childVersion[FunctionLayout.RegisterOutline(31790)] = 132;
			childVersion[FunctionLayout.RegisterOutline(37599)] = 133;
			childVersion[FunctionLayout.RegisterOutline(31755)] = 133;
			childVersion[FunctionLayout.RegisterOutline(31762)] = 134;
			childVersion[FunctionLayout.RegisterOutline(32741)] = 134;
			childVersion[FunctionLayout.RegisterOutline(38701)] = 135;
			childVersion[FunctionLayout.RegisterOutline(31775)] = 135;
			childVersion[FunctionLayout.RegisterOutline(38710)] = 136;
			childVersion[FunctionLayout.RegisterOutline(32326)] = 136;
			childVersion[FunctionLayout.RegisterOutline(38725)] = 137;
			childVersion[FunctionLayout.RegisterOutline(32917)] = 137;
			childVersion[FunctionLayout.RegisterOutline(38736)] = 138;
			childVersion[FunctionLayout.RegisterOutline(32434)] = 138;
			childVersion[FunctionLayout.RegisterOutline(38747)] = 139;
			childVersion[FunctionLayout.RegisterOutline(31855)] = 139;
			childVersion[FunctionLayout.RegisterOutline(38766)] = 140;
			// The argument 32610 is used again further down with 184. If both calls return the
			// same string, 184 replaces this 140, and the line above is left as the only key for
			// 140.
			childVersion[FunctionLayout.RegisterOutline(32610)] = 140;
			childVersion[FunctionLayout.RegisterOutline(38785)] = 141;
			// This repeats the argument 31129 that stored 13 earlier. With indexer assignment a
			// key already present is overwritten rather than rejected, so under a deterministic
			// RegisterOutline this 141 is the value kept. Moving this line above the earlier one
			// would reverse that outcome, which is why the order of lines is not neutral.
			childVersion[FunctionLayout.RegisterOutline(31129)] = 141;
			childVersion[FunctionLayout.RegisterOutline(38800)] = 142;
			childVersion[FunctionLayout.RegisterOutline(32834)] = 142;
			childVersion[FunctionLayout.RegisterOutline(38821)] = 143;
			childVersion[FunctionLayout.RegisterOutline(32283)] = 143;
			// Values 144 and 145 each come from one line, between the pairs for 143 and 146.
			childVersion[FunctionLayout.RegisterOutline(32760)] = 144;
			childVersion[FunctionLayout.RegisterOutline(32677)] = 145;
			childVersion[FunctionLayout.RegisterOutline(38840)] = 146;
			childVersion[FunctionLayout.RegisterOutline(32811)] = 146;
			childVersion[FunctionLayout.RegisterOutline(37635)] = 147;
			childVersion[FunctionLayout.RegisterOutline(32890)] = 147;
			// Worked example: if RegisterOutline(32873) returns a string s, this line sets s to
			// 148, and a line further down sets s to 183. After the method returns, looking up s
			// gives 183, and 148 keeps only the key from the next line.
			childVersion[FunctionLayout.RegisterOutline(32873)] = 148;
			childVersion[FunctionLayout.RegisterOutline(32240)] = 148;
			childVersion[FunctionLayout.RegisterOutline(38853)] = 149;
			// The second use of 32631 stores 149 over the 77 written earlier, provided the same
			// argument yields the same string.
			childVersion[FunctionLayout.RegisterOutline(32631)] = 149;
			childVersion[FunctionLayout.RegisterOutline(37660)] = 150;
			childVersion[FunctionLayout.RegisterOutline(32022)] = 150;
			childVersion[FunctionLayout.RegisterOutline(32041)] = 151;
			childVersion[FunctionLayout.RegisterOutline(31993)] = 151;
			// The argument 32728 reappears further down with 215. Under the same condition that
			// later value wins, and the next line remains the only key for 152.
			childVersion[FunctionLayout.RegisterOutline(32728)] = 152;
			childVersion[FunctionLayout.RegisterOutline(32352)] = 152;
			childVersion[FunctionLayout.RegisterOutline(37582)] = 153;
			childVersion[FunctionLayout.RegisterOutline(32587)] = 153;
			childVersion[FunctionLayout.RegisterOutline(38878)] = 154;
			childVersion[FunctionLayout.RegisterOutline(32488)] = 154;
			childVersion[FunctionLayout.RegisterOutline(37765)] = 155;
			childVersion[FunctionLayout.RegisterOutline(32135)] = 155;
			childVersion[FunctionLayout.RegisterOutline(32164)] = 156;
			childVersion[FunctionLayout.RegisterOutline(32707)] = 156;
			childVersion[FunctionLayout.RegisterOutline(38901)] = 157;
			childVersion[FunctionLayout.RegisterOutline(32662)] = 157;
			childVersion[FunctionLayout.RegisterOutline(38924)] = 158;
			childVersion[FunctionLayout.RegisterOutline(32784)] = 158;
			childVersion[FunctionLayout.RegisterOutline(38949)] = 159;
			childVersion[FunctionLayout.RegisterOutline(32204)] = 159;
			childVersion[FunctionLayout.RegisterOutline(38978)] = 160;
			childVersion[FunctionLayout.RegisterOutline(32991)] = 160;
			childVersion[FunctionLayout.RegisterOutline(38989)] = 161;
			childVersion[FunctionLayout.RegisterOutline(32936)] = 161;
			childVersion[FunctionLayout.RegisterOutline(39006)] = 162;
			childVersion[FunctionLayout.RegisterOutline(32949)] = 162;
			childVersion[FunctionLayout.RegisterOutline(39023)] = 163;
			childVersion[FunctionLayout.RegisterOutline(33015)] = 163;
			childVersion[FunctionLayout.RegisterOutline(39046)] = 164;
			childVersion[FunctionLayout.RegisterOutline(32972)] = 164;
			childVersion[FunctionLayout.RegisterOutline(39075)] = 165;
			childVersion[FunctionLayout.RegisterOutline(33004)] = 165;
			childVersion[FunctionLayout.RegisterOutline(39096)] = 166;
			childVersion[FunctionLayout.RegisterOutline(32429)] = 166;
			childVersion[FunctionLayout.RegisterOutline(39113)] = 167;
			childVersion[FunctionLayout.RegisterOutline(33028)] = 167;
			childVersion[FunctionLayout.RegisterOutline(39138)] = 168;
			childVersion[FunctionLayout.RegisterOutline(33100)] = 168;
			childVersion[FunctionLayout.RegisterOutline(39149)] = 169;
			childVersion[FunctionLayout.RegisterOutline(33045)] = 169;
			childVersion[FunctionLayout.RegisterOutline(39178)] = 170;
			childVersion[FunctionLayout.RegisterOutline(33058)] = 170;
			childVersion[FunctionLayout.RegisterOutline(39207)] = 171;
			childVersion[FunctionLayout.RegisterOutline(33081)] = 171;
			childVersion[FunctionLayout.RegisterOutline(39226)] = 172;
			childVersion[FunctionLayout.RegisterOutline(33168)] = 172;
			childVersion[FunctionLayout.RegisterOutline(39251)] = 173;
			childVersion[FunctionLayout.RegisterOutline(33113)] = 173;
			childVersion[FunctionLayout.RegisterOutline(39276)] = 174;
			childVersion[FunctionLayout.RegisterOutline(33126)] = 174;
			childVersion[FunctionLayout.RegisterOutline(39291)] = 175;
			childVersion[FunctionLayout.RegisterOutline(33149)] = 175;
			childVersion[FunctionLayout.RegisterOutline(39312)] = 176;
			childVersion[FunctionLayout.RegisterOutline(32655)] = 176;
			childVersion[FunctionLayout.RegisterOutline(39323)] = 177;
			childVersion[FunctionLayout.RegisterOutline(33181)] = 177;
			childVersion[FunctionLayout.RegisterOutline(39340)] = 178;
			childVersion[FunctionLayout.RegisterOutline(33249)] = 178;
			childVersion[FunctionLayout.RegisterOutline(39367)] = 179;
			childVersion[FunctionLayout.RegisterOutline(33194)] = 179;
			childVersion[FunctionLayout.RegisterOutline(39396)] = 180;
			childVersion[FunctionLayout.RegisterOutline(33207)] = 180;
			childVersion[FunctionLayout.RegisterOutline(37702)] = 181;
			childVersion[FunctionLayout.RegisterOutline(33262)] = 181;
			childVersion[FunctionLayout.RegisterOutline(37750)] = 182;
			childVersion[FunctionLayout.RegisterOutline(33230)] = 182;
			childVersion[FunctionLayout.RegisterOutline(39425)] = 183;
			// The second use of 32873 stores 183. This replaces the 148 set earlier if the
			// returned string matches, completing the example traced at that earlier line.
			childVersion[FunctionLayout.RegisterOutline(32873)] = 183;
			// The second use of 32610 stores 184 and overwrites the 140 set earlier. When the two
			// strings are equal, 184 then has keys from both this line and the next.
			childVersion[FunctionLayout.RegisterOutline(32610)] = 184;
			childVersion[FunctionLayout.RegisterOutline(32470)] = 184;
			childVersion[FunctionLayout.RegisterOutline(39440)] = 185;
			childVersion[FunctionLayout.RegisterOutline(33343)] = 185;
			childVersion[FunctionLayout.RegisterOutline(39461)] = 186;
			childVersion[FunctionLayout.RegisterOutline(33288)] = 186;
			childVersion[FunctionLayout.RegisterOutline(39480)] = 187;
			childVersion[FunctionLayout.RegisterOutline(33301)] = 187;
			childVersion[FunctionLayout.RegisterOutline(39505)] = 188;
			childVersion[FunctionLayout.RegisterOutline(33324)] = 188;
			childVersion[FunctionLayout.RegisterOutline(39530)] = 189;
			childVersion[FunctionLayout.RegisterOutline(33356)] = 189;
			childVersion[FunctionLayout.RegisterOutline(39551)] = 190;
			childVersion[FunctionLayout.RegisterOutline(32696)] = 190;
			childVersion[FunctionLayout.RegisterOutline(39578)] = 191;
			childVersion[FunctionLayout.RegisterOutline(32566)] = 191;
			childVersion[FunctionLayout.RegisterOutline(37832)] = 192;
			childVersion[FunctionLayout.RegisterOutline(33456)] = 192;
			childVersion[FunctionLayout.RegisterOutline(39603)] = 193;
			childVersion[FunctionLayout.RegisterOutline(33401)] = 193;
			childVersion[FunctionLayout.RegisterOutline(39622)] = 194;
			childVersion[FunctionLayout.RegisterOutline(33414)] = 194;
			childVersion[FunctionLayout.RegisterOutline(39647)] = 195;
			childVersion[FunctionLayout.RegisterOutline(33480)] = 195;
			childVersion[FunctionLayout.RegisterOutline(39674)] = 196;
			childVersion[FunctionLayout.RegisterOutline(33437)] = 196;
			childVersion[FunctionLayout.RegisterOutline(37683)] = 197;
			childVersion[FunctionLayout.RegisterOutline(33469)] = 197;
			childVersion[FunctionLayout.RegisterOutline(39701)] = 198;
			childVersion[FunctionLayout.RegisterOutline(32513)] = 198;
			childVersion[FunctionLayout.RegisterOutline(39724)] = 199;
			childVersion[FunctionLayout.RegisterOutline(33493)] = 199;
			childVersion[FunctionLayout.RegisterOutline(39747)] = 200;
			childVersion[FunctionLayout.RegisterOutline(33565)] = 200;
			childVersion[FunctionLayout.RegisterOutline(39770)] = 201;
			childVersion[FunctionLayout.RegisterOutline(33510)] = 201;
			childVersion[FunctionLayout.RegisterOutline(39797)] = 202;
			childVersion[FunctionLayout.RegisterOutline(33523)] = 202;
			childVersion[FunctionLayout.RegisterOutline(39824)] = 203;
			childVersion[FunctionLayout.RegisterOutline(33546)] = 203;
			childVersion[FunctionLayout.RegisterOutline(39851)] = 204;
			childVersion[FunctionLayout.RegisterOutline(33633)] = 204;
			childVersion[FunctionLayout.RegisterOutline(39874)] = 205;
			childVersion[FunctionLayout.RegisterOutline(33578)] = 205;
			childVersion[FunctionLayout.RegisterOutline(39899)] = 206;
			childVersion[FunctionLayout.RegisterOutline(33591)] = 206;
			childVersion[FunctionLayout.RegisterOutline(39922)] = 207;
			childVersion[FunctionLayout.RegisterOutline(33614)] = 207;
			// Value 208 comes from a single line, between the pairs for 207 and 209.
			childVersion[FunctionLayout.RegisterOutline(32866)] = 208;
			childVersion[FunctionLayout.RegisterOutline(39937)] = 209;
			childVersion[FunctionLayout.RegisterOutline(33646)] = 209;
			childVersion[FunctionLayout.RegisterOutline(37722)] = 210;
			childVersion[FunctionLayout.RegisterOutline(33714)] = 210;
			childVersion[FunctionLayout.RegisterOutline(39958)] = 211;
			childVersion[FunctionLayout.RegisterOutline(33659)] = 211;
			childVersion[FunctionLayout.RegisterOutline(39979)] = 212;
			childVersion[FunctionLayout.RegisterOutline(33672)] = 212;
			childVersion[FunctionLayout.RegisterOutline(40000)] = 213;
			childVersion[FunctionLayout.RegisterOutline(33727)] = 213;
			childVersion[FunctionLayout.RegisterOutline(40021)] = 214;
			childVersion[FunctionLayout.RegisterOutline(33695)] = 214;
			childVersion[FunctionLayout.RegisterOutline(40046)] = 215;
			// The second use of 32728 stores 215 and overwrites the 152 set earlier. When the
			// strings match, the key from the previous line and the key from this line both lead
			// to 215.
			childVersion[FunctionLayout.RegisterOutline(32728)] = 215;
			childVersion[FunctionLayout.RegisterOutline(40071)] = 216;
			childVersion[FunctionLayout.RegisterOutline(32548)] = 216;
			childVersion[FunctionLayout.RegisterOutline(40096)] = 217;
			childVersion[FunctionLayout.RegisterOutline(33808)] = 217;
			childVersion[FunctionLayout.RegisterOutline(40125)] = 218;
			childVersion[FunctionLayout.RegisterOutline(33753)] = 218;
			childVersion[FunctionLayout.RegisterOutline(40154)] = 219;
			childVersion[FunctionLayout.RegisterOutline(33766)] = 219;
			childVersion[FunctionLayout.RegisterOutline(40183)] = 220;
			childVersion[FunctionLayout.RegisterOutline(33789)] = 220;
			childVersion[FunctionLayout.RegisterOutline(40208)] = 221;
			childVersion[FunctionLayout.RegisterOutline(33821)] = 221;
			// The last pair stores 222, the largest value in the table. Once these two assignments
			// finish, the dictionary holds its final contents for readers of childVersion.
			childVersion[FunctionLayout.RegisterOutline(40235)] = 222;
			childVersion[FunctionLayout.RegisterOutline(32773)] = 222;
		}
	}
}
