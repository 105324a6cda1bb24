/*
 * Builds a static lookup table that maps strings, each produced by SelectionService.CloneDialog
 * from an integer argument, to small integer codes, and stores it in the shared static field
 * IconTree.nextHandler. GenerateProcess creates a new Dictionary<string, int> and fills it with
 * indexer assignments, so every call throws away the previous table and rebuilds it from scratch.
 * Most codes can be reached through two different keys and a few through only one. The codes run
 * from 0 to 94 and then from 129 to 222, with nothing in between. Because the indexer overwrites,
 * the order of the assignments decides the final value of any key that is written twice.
 */
using System.Collections.Generic;
using Foundation;
namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class IconTree : NodeFactory
	{
		/// <summary>
		/// Fills IconTree.nextHandler with every key-to-code pair in one pass and returns nothing.
		/// The only output is the static field, so whatever reads nextHandler sees this method's
		/// result. Each key comes from SelectionService.CloneDialog and is used as it is returned.
		/// The method is static and takes no arguments, so running it again gives the same table
		/// only if CloneDialog returns the same strings each time.
		/// </summary>
		static void GenerateProcess()
		{
			// A new instance replaces the old one rather than clearing it, so a caller still
			// holding the previous dictionary keeps its old contents. The parameterless
			// constructor uses the default string comparer, which is ordinal and case-sensitive,
			// so a lookup must match a key exactly, letter case included. A null key from
			// CloneDialog would make the indexer throw ArgumentNullException and leave the table
			// only partly filled.
			IconTree.nextHandler = new System.Collections.Generic.Dictionary<string, int>();
			// Entries go in through the indexer, not Add, so a key that is already present is
			// overwritten without an exception. For example, looking up the string returned by
			// CloneDialog(30922) gives 0. Codes 0 and 1 each have a single key.
			IconTree.nextHandler[SelectionService.CloneDialog(30922)] = 0;
			IconTree.nextHandler[SelectionService.CloneDialog(30933)] = 1;
			// Code 2 is the first code that two keys share. Either string CloneDialog returns for
			// 38024 or for 30946 looks up to 2, so a reverse lookup from a code back to one key is
			// ambiguous.
			IconTree.nextHandler[SelectionService.CloneDialog(38024)] = 2;
			IconTree.nextHandler[SelectionService.CloneDialog(30946)] = 2;
			// Codes 3, 5, 6, 8, 9, 11 and 12 each get one key. Codes 4, 7 and 10 get two.
			IconTree.nextHandler[SelectionService.CloneDialog(30963)] = 3;
			IconTree.nextHandler[SelectionService.CloneDialog(38043)] = 4;
			IconTree.nextHandler[SelectionService.CloneDialog(30984)] = 4;
			IconTree.nextHandler[SelectionService.CloneDialog(30997)] = 5;
			IconTree.nextHandler[SelectionService.CloneDialog(31012)] = 6;
			IconTree.nextHandler[SelectionService.CloneDialog(38066)] = 7;
			IconTree.nextHandler[SelectionService.CloneDialog(31807)] = 7;
			IconTree.nextHandler[SelectionService.CloneDialog(31052)] = 8;
			IconTree.nextHandler[SelectionService.CloneDialog(31071)] = 9;
			IconTree.nextHandler[SelectionService.CloneDialog(38083)] = 10;
			IconTree.nextHandler[SelectionService.CloneDialog(31092)] = 10;
			IconTree.nextHandler[SelectionService.CloneDialog(31109)] = 11;
			IconTree.nextHandler[SelectionService.CloneDialog(31118)] = 12;
			// The key from 31129 is first set to 13 here. It is assigned again further down with
			// 141, so once the method finishes, that key maps to 141 and code 13 keeps only the
			// key from 32855.
			IconTree.nextHandler[SelectionService.CloneDialog(32855)] = 13;
			IconTree.nextHandler[SelectionService.CloneDialog(31129)] = 13;
			// From 14 through 31 every code has exactly one key, each built from a different
			// argument.
			IconTree.nextHandler[SelectionService.CloneDialog(31142)] = 14;
			IconTree.nextHandler[SelectionService.CloneDialog(31155)] = 15;
			IconTree.nextHandler[SelectionService.CloneDialog(31166)] = 16;
			IconTree.nextHandler[SelectionService.CloneDialog(31175)] = 17;
			IconTree.nextHandler[SelectionService.CloneDialog(31182)] = 18;
			IconTree.nextHandler[SelectionService.CloneDialog(31189)] = 19;
			IconTree.nextHandler[SelectionService.CloneDialog(31200)] = 20;
			IconTree.nextHandler[SelectionService.CloneDialog(31209)] = 21;
			IconTree.nextHandler[SelectionService.CloneDialog(31218)] = 22;
			IconTree.nextHandler[SelectionService.CloneDialog(31225)] = 23;
			IconTree.nextHandler[SelectionService.CloneDialog(31236)] = 24;
			IconTree.nextHandler[SelectionService.CloneDialog(31247)] = 25;
			IconTree.nextHandler[SelectionService.CloneDialog(31256)] = 26;
			IconTree.nextHandler[SelectionService.CloneDialog(31267)] = 27;
			IconTree.nextHandler[SelectionService.CloneDialog(31286)] = 28;
			IconTree.nextHandler[SelectionService.CloneDialog(31295)] = 29;
			IconTree.nextHandler[SelectionService.CloneDialog(31306)] = 30;
			IconTree.nextHandler[SelectionService.CloneDialog(31321)] = 31;
			// From 32 onward almost every code is written twice in a row, first from one argument
			// and then from another. A lookup with either string gives the same code.
			IconTree.nextHandler[SelectionService.CloneDialog(38108)] = 32;
			IconTree.nextHandler[SelectionService.CloneDialog(31338)] = 32;
			IconTree.nextHandler[SelectionService.CloneDialog(38127)] = 33;
			IconTree.nextHandler[SelectionService.CloneDialog(31343)] = 33;
			IconTree.nextHandler[SelectionService.CloneDialog(38138)] = 34;
			IconTree.nextHandler[SelectionService.CloneDialog(31346)] = 34;
			IconTree.nextHandler[SelectionService.CloneDialog(38147)] = 35;
			IconTree.nextHandler[SelectionService.CloneDialog(31349)] = 35;
			IconTree.nextHandler[SelectionService.CloneDialog(37788)] = 36;
			IconTree.nextHandler[SelectionService.CloneDialog(31352)] = 36;
			IconTree.nextHandler[SelectionService.CloneDialog(38154)] = 37;
			IconTree.nextHandler[SelectionService.CloneDialog(31355)] = 37;
			IconTree.nextHandler[SelectionService.CloneDialog(38169)] = 38;
			IconTree.nextHandler[SelectionService.CloneDialog(31358)] = 38;
			IconTree.nextHandler[SelectionService.CloneDialog(38176)] = 39;
			IconTree.nextHandler[SelectionService.CloneDialog(31361)] = 39;
			IconTree.nextHandler[SelectionService.CloneDialog(38187)] = 40;
			IconTree.nextHandler[SelectionService.CloneDialog(166)] = 40;
			IconTree.nextHandler[SelectionService.CloneDialog(38194)] = 41;
			IconTree.nextHandler[SelectionService.CloneDialog(31364)] = 41;
			IconTree.nextHandler[SelectionService.CloneDialog(38203)] = 42;
			IconTree.nextHandler[SelectionService.CloneDialog(31367)] = 42;
			IconTree.nextHandler[SelectionService.CloneDialog(38216)] = 43;
			IconTree.nextHandler[SelectionService.CloneDialog(31370)] = 43;
			IconTree.nextHandler[SelectionService.CloneDialog(38227)] = 44;
			IconTree.nextHandler[SelectionService.CloneDialog(31373)] = 44;
			IconTree.nextHandler[SelectionService.CloneDialog(38240)] = 45;
			IconTree.nextHandler[SelectionService.CloneDialog(31376)] = 45;
			IconTree.nextHandler[SelectionService.CloneDialog(38245)] = 46;
			IconTree.nextHandler[SelectionService.CloneDialog(31379)] = 46;
			IconTree.nextHandler[SelectionService.CloneDialog(38250)] = 47;
			IconTree.nextHandler[SelectionService.CloneDialog(31382)] = 47;
			IconTree.nextHandler[SelectionService.CloneDialog(38265)] = 48;
			IconTree.nextHandler[SelectionService.CloneDialog(31385)] = 48;
			IconTree.nextHandler[SelectionService.CloneDialog(38270)] = 49;
			IconTree.nextHandler[SelectionService.CloneDialog(31388)] = 49;
			IconTree.nextHandler[SelectionService.CloneDialog(38281)] = 50;
			IconTree.nextHandler[SelectionService.CloneDialog(31391)] = 50;
			IconTree.nextHandler[SelectionService.CloneDialog(38288)] = 51;
			IconTree.nextHandler[SelectionService.CloneDialog(31394)] = 51;
			IconTree.nextHandler[SelectionService.CloneDialog(38299)] = 52;
			IconTree.nextHandler[SelectionService.CloneDialog(31397)] = 52;
			IconTree.nextHandler[SelectionService.CloneDialog(38306)] = 53;
			IconTree.nextHandler[SelectionService.CloneDialog(31400)] = 53;
			IconTree.nextHandler[SelectionService.CloneDialog(38321)] = 54;
			IconTree.nextHandler[SelectionService.CloneDialog(163)] = 54;
			IconTree.nextHandler[SelectionService.CloneDialog(37739)] = 55;
			IconTree.nextHandler[SelectionService.CloneDialog(31403)] = 55;
			IconTree.nextHandler[SelectionService.CloneDialog(38334)] = 56;
			IconTree.nextHandler[SelectionService.CloneDialog(31406)] = 56;
			IconTree.nextHandler[SelectionService.CloneDialog(38339)] = 57;
			IconTree.nextHandler[SelectionService.CloneDialog(31409)] = 57;
			IconTree.nextHandler[SelectionService.CloneDialog(38346)] = 58;
			IconTree.nextHandler[SelectionService.CloneDialog(31412)] = 58;
			// Code 59 is paired with a single key, and code 61 and code 63 below likewise have one
			// key each. The codes around them have two.
			IconTree.nextHandler[SelectionService.CloneDialog(31415)] = 59;
			IconTree.nextHandler[SelectionService.CloneDialog(38355)] = 60;
			IconTree.nextHandler[SelectionService.CloneDialog(31438)] = 60;
			IconTree.nextHandler[SelectionService.CloneDialog(31457)] = 61;
			IconTree.nextHandler[SelectionService.CloneDialog(38374)] = 62;
			IconTree.nextHandler[SelectionService.CloneDialog(31482)] = 62;
			IconTree.nextHandler[SelectionService.CloneDialog(31505)] = 63;
			IconTree.nextHandler[SelectionService.CloneDialog(38401)] = 64;
			IconTree.nextHandler[SelectionService.CloneDialog(32229)] = 64;
			IconTree.nextHandler[SelectionService.CloneDialog(38420)] = 65;
			IconTree.nextHandler[SelectionService.CloneDialog(31545)] = 65;
			IconTree.nextHandler[SelectionService.CloneDialog(38431)] = 66;
			IconTree.nextHandler[SelectionService.CloneDialog(31548)] = 66;
			IconTree.nextHandler[SelectionService.CloneDialog(38440)] = 67;
			IconTree.nextHandler[SelectionService.CloneDialog(31551)] = 67;
			IconTree.nextHandler[SelectionService.CloneDialog(38447)] = 68;
			IconTree.nextHandler[SelectionService.CloneDialog(31554)] = 68;
			IconTree.nextHandler[SelectionService.CloneDialog(38458)] = 69;
			IconTree.nextHandler[SelectionService.CloneDialog(31557)] = 69;
			IconTree.nextHandler[SelectionService.CloneDialog(38473)] = 70;
			IconTree.nextHandler[SelectionService.CloneDialog(31560)] = 70;
			IconTree.nextHandler[SelectionService.CloneDialog(38480)] = 71;
			IconTree.nextHandler[SelectionService.CloneDialog(31563)] = 71;
			IconTree.nextHandler[SelectionService.CloneDialog(38491)] = 72;
			IconTree.nextHandler[SelectionService.CloneDialog(31566)] = 72;
			IconTree.nextHandler[SelectionService.CloneDialog(38498)] = 73;
			IconTree.nextHandler[SelectionService.CloneDialog(31569)] = 73;
			IconTree.nextHandler[SelectionService.CloneDialog(38507)] = 74;
			IconTree.nextHandler[SelectionService.CloneDialog(31572)] = 74;
			IconTree.nextHandler[SelectionService.CloneDialog(38516)] = 75;
			IconTree.nextHandler[SelectionService.CloneDialog(31575)] = 75;
			IconTree.nextHandler[SelectionService.CloneDialog(38527)] = 76;
			IconTree.nextHandler[SelectionService.CloneDialog(31578)] = 76;
			// The key from 32631 is set to 77 here but rewritten to 149 later. After the method
			// finishes, 77 is reached only through the key from 31581.
			IconTree.nextHandler[SelectionService.CloneDialog(32631)] = 77;
			IconTree.nextHandler[SelectionService.CloneDialog(31581)] = 77;
			IconTree.nextHandler[SelectionService.CloneDialog(38540)] = 78;
			IconTree.nextHandler[SelectionService.CloneDialog(31584)] = 78;
			IconTree.nextHandler[SelectionService.CloneDialog(38545)] = 79;
			IconTree.nextHandler[SelectionService.CloneDialog(31587)] = 79;
			IconTree.nextHandler[SelectionService.CloneDialog(37717)] = 80;
			IconTree.nextHandler[SelectionService.CloneDialog(31590)] = 80;
			IconTree.nextHandler[SelectionService.CloneDialog(38560)] = 81;
			IconTree.nextHandler[SelectionService.CloneDialog(31593)] = 81;
			IconTree.nextHandler[SelectionService.CloneDialog(38571)] = 82;
			IconTree.nextHandler[SelectionService.CloneDialog(31596)] = 82;
			IconTree.nextHandler[SelectionService.CloneDialog(38578)] = 83;
			IconTree.nextHandler[SelectionService.CloneDialog(31599)] = 83;
			IconTree.nextHandler[SelectionService.CloneDialog(38589)] = 84;
			IconTree.nextHandler[SelectionService.CloneDialog(31602)] = 84;
			IconTree.nextHandler[SelectionService.CloneDialog(38596)] = 85;
			IconTree.nextHandler[SelectionService.CloneDialog(31605)] = 85;
			IconTree.nextHandler[SelectionService.CloneDialog(38611)] = 86;
			IconTree.nextHandler[SelectionService.CloneDialog(31608)] = 86;
			IconTree.nextHandler[SelectionService.CloneDialog(38624)] = 87;
			IconTree.nextHandler[SelectionService.CloneDialog(31611)] = 87;
			IconTree.nextHandler[SelectionService.CloneDialog(38635)] = 88;
			IconTree.nextHandler[SelectionService.CloneDialog(31614)] = 88;
			IconTree.nextHandler[SelectionService.CloneDialog(38640)] = 89;
			IconTree.nextHandler[SelectionService.CloneDialog(31617)] = 89;
			IconTree.nextHandler[SelectionService.CloneDialog(38647)] = 90;
			IconTree.nextHandler[SelectionService.CloneDialog(31620)] = 90;
			// Codes 91, 92 and 93 each have a single key. Code 94, just below, is the last code
			// before the gap.
			IconTree.nextHandler[SelectionService.CloneDialog(31623)] = 91;
			IconTree.nextHandler[SelectionService.CloneDialog(31642)] = 92;
			IconTree.nextHandler[SelectionService.CloneDialog(31649)] = 93;
			IconTree.nextHandler[SelectionService.CloneDialog(38656)] = 94;
			IconTree.nextHandler[SelectionService.CloneDialog(31670)] = 94;
			// The codes jump from 94 to 129. No entry in this table produces any value from 95 to
			// 128, so code that expects one of those values will never get it from a lookup here.
			IconTree.nextHandler[SelectionService.CloneDialog(38671)] = 129;
			IconTree.nextHandler[SelectionService.CloneDialog(31691)] = 129;
			IconTree.nextHandler[SelectionService.CloneDialog(38688)] = 130;
			IconTree.nextHandler[SelectionService.CloneDialog(31712)] = 130;
			IconTree.nextHandler[SelectionService.CloneDialog(37616)] = 131;
			IconTree.nextHandler[SelectionService.CloneDialog(31721)] = 131;
			IconTree.nextHandler[SelectionService.CloneDialog(31738)] = 132;
			IconTree.nextHandler[SelectionService.CloneDialog(31790)] = 132;
			IconTree.nextHandler[SelectionService.CloneDialog(37599)] = 133;
			IconTree.nextHandler[SelectionService.CloneDialog(31755)] = 133;
			IconTree.nextHandler[SelectionService.CloneDialog(31762)] = 134;
			IconTree.nextHandler[SelectionService.CloneDialog(32741)] = 134;
			IconTree.nextHandler[SelectionService.CloneDialog(38701)] = 135;
			IconTree.nextHandler[SelectionService.CloneDialog(31775)] = 135;
			IconTree.nextHandler[SelectionService.CloneDialog(38710)] = 136;
			IconTree.nextHandler[SelectionService.CloneDialog(32326)] = 136;
			IconTree.nextHandler[SelectionService.CloneDialog(38725)] = 137;
			IconTree.nextHandler[SelectionService.CloneDialog(32917)] = 137;
			IconTree.nextHandler[SelectionService.CloneDialog(38736)] = 138;
			IconTree.nextHandler[SelectionService.CloneDialog(32434)] = 138;
			IconTree.nextHandler[SelectionService.CloneDialog(38747)] = 139;
			IconTree.nextHandler[SelectionService.CloneDialog(31855)] = 139;
			IconTree.nextHandler[SelectionService.CloneDialog(38766)] = 140;
			// The key from 32610 is first set to 140 here. A later assignment changes it to 184,
			// so after the method finishes, 140 is reached only through the key from 38766.
			IconTree.nextHandler[SelectionService.CloneDialog(32610)] = 140;
			IconTree.nextHandler[SelectionService.CloneDialog(38785)] = 141;
			// The key from 31129 already holds 13 from earlier. This overwrite leaves it at 141,
			// provided CloneDialog returns the same string for the same argument. Moving this line
			// above the earlier assignment would turn the final value back to 13.
			IconTree.nextHandler[SelectionService.CloneDialog(31129)] = 141;
			IconTree.nextHandler[SelectionService.CloneDialog(38800)] = 142;
			IconTree.nextHandler[SelectionService.CloneDialog(32834)] = 142;
			IconTree.nextHandler[SelectionService.CloneDialog(38821)] = 143;
			IconTree.nextHandler[SelectionService.CloneDialog(32283)] = 143;
			// Codes 144 and 145 each have one key, unlike the paired codes around them.
			IconTree.nextHandler[SelectionService.CloneDialog(32760)] = 144;
			IconTree.nextHandler[SelectionService.CloneDialog(32677)] = 145;
			IconTree.nextHandler[SelectionService.CloneDialog(38840)] = 146;
			IconTree.nextHandler[SelectionService.CloneDialog(32811)] = 146;
			IconTree.nextHandler[SelectionService.CloneDialog(37635)] = 147;
			IconTree.nextHandler[SelectionService.CloneDialog(32890)] = 147;
			// The key from 32873 gets 148 here and 183 further down. The later value wins, so 148
			// ends up reached only through the key from 32240.
			IconTree.nextHandler[SelectionService.CloneDialog(32873)] = 148;
			IconTree.nextHandler[SelectionService.CloneDialog(32240)] = 148;
			IconTree.nextHandler[SelectionService.CloneDialog(38853)] = 149;
			// This rewrites the key from 32631, which was set to 77 earlier, so that it maps to
			// 149. Both keys for 149 remain after the method finishes.
			IconTree.nextHandler[SelectionService.CloneDialog(32631)] = 149;
			IconTree.nextHandler[SelectionService.CloneDialog(37660)] = 150;
			IconTree.nextHandler[SelectionService.CloneDialog(32022)] = 150;
			IconTree.nextHandler[SelectionService.CloneDialog(32041)] = 151;
			IconTree.nextHandler[SelectionService.CloneDialog(31993)] = 151;
			// The key from 32728 is set to 152 now and to 215 later. After the method finishes, it
			// maps to 215, and 152 is reached only through the key from 32352.
			IconTree.nextHandler[SelectionService.CloneDialog(32728)] = 152;
			IconTree.nextHandler[SelectionService.CloneDialog(32352)] = 152;
			IconTree.nextHandler[SelectionService.CloneDialog(37582)] = 153;
			IconTree.nextHandler[SelectionService.CloneDialog(32587)] = 153;
			IconTree.nextHandler[SelectionService.CloneDialog(38878)] = 154;
			IconTree.nextHandler[SelectionService.CloneDialog(32488)] = 154;
			IconTree.nextHandler[SelectionService.CloneDialog(37765)] = 155;
			IconTree.nextHandler[SelectionService.CloneDialog(32135)] = 155;
			IconTree.nextHandler[SelectionService.CloneDialog(32164)] = 156;
			IconTree.nextHandler[SelectionService.CloneDialog(32707)] = 156;
			IconTree.nextHandler[SelectionService.CloneDialog(38901)] = 157;
			IconTree.nextHandler[SelectionService.CloneDialog(32662)] = 157;
			IconTree.nextHandler[SelectionService.CloneDialog(38924)] = 158;
			IconTree.nextHandler[SelectionService.CloneDialog(32784)] = 158;
			IconTree.nextHandler[SelectionService.CloneDialog(38949)] = 159;
			IconTree.nextHandler[SelectionService.CloneDialog(32204)] = 159;
			IconTree.nextHandler[SelectionService.CloneDialog(38978)] = 160;
			IconTree.nextHandler[SelectionService.CloneDialog(32991)] = 160;
			IconTree.nextHandler[SelectionService.CloneDialog(38989)] = 161;
			IconTree.nextHandler[SelectionService.CloneDialog(32936)] = 161;
			IconTree.nextHandler[SelectionService.CloneDialog(39006)] = 162;
			IconTree.nextHandler[SelectionService.CloneDialog(32949)] = 162;
			IconTree.nextHandler[SelectionService.CloneDialog(39023)] = 163;
			IconTree.nextHandler[SelectionService.CloneDialog(33015)] = 163;
			IconTree.nextHandler[SelectionService.CloneDialog(39046)] = 164;
			IconTree.nextHandler[SelectionService.CloneDialog(32972)] = 164;
			IconTree.nextHandler[SelectionService.CloneDialog(39075)] = 165;
			IconTree.nextHandler[SelectionService.CloneDialog(33004)] = 165;
			IconTree.nextHandler[SelectionService.CloneDialog(39096)] = 166;
			IconTree.nextHandler[SelectionService.CloneDialog(32429)] = 166;
			IconTree.nextHandler[SelectionService.CloneDialog(39113)] = 167;
			IconTree.nextHandler[SelectionService.CloneDialog(33028)] = 167;
			IconTree.nextHandler[SelectionService.CloneDialog(39138)] = 168;
			IconTree.nextHandler[SelectionService.CloneDialog(33100)] = 168;
			IconTree.nextHandler[SelectionService.CloneDialog(39149)] = 169;
			IconTree.nextHandler[SelectionService.CloneDialog(33045)] = 169;
			IconTree.nextHandler[SelectionService.CloneDialog(39178)] = 170;
			IconTree.nextHandler[SelectionService.CloneDialog(33058)] = 170;
			IconTree.nextHandler[SelectionService.CloneDialog(39207)] = 171;
			IconTree.nextHandler[SelectionService.CloneDialog(33081)] = 171;
			IconTree.nextHandler[SelectionService.CloneDialog(39226)] = 172;
			IconTree.nextHandler[SelectionService.CloneDialog(33168)] = 172;
			IconTree.nextHandler[SelectionService.CloneDialog(39251)] = 173;
			IconTree.nextHandler[SelectionService.CloneDialog(33113)] = 173;
			IconTree.nextHandler[SelectionService.CloneDialog(39276)] = 174;
			IconTree.nextHandler[SelectionService.CloneDialog(33126)] = 174;
			IconTree.nextHandler[SelectionService.CloneDialog(39291)] = 175;
			IconTree.nextHandler[SelectionService.CloneDialog(33149)] = 175;
			IconTree.nextHandler[SelectionService.CloneDialog(39312)] = 176;
			IconTree.nextHandler[SelectionService.CloneDialog(32655)] = 176;
			IconTree.nextHandler[SelectionService.CloneDialog(39323)] = 177;
			IconTree.nextHandler[SelectionService.CloneDialog(33181)] = 177;
			IconTree.nextHandler[SelectionService.CloneDialog(39340)] = 178;
			IconTree.nextHandler[SelectionService.CloneDialog(33249)] = 178;
			IconTree.nextHandler[SelectionService.CloneDialog(39367)] = 179;
			IconTree.nextHandler[SelectionService.CloneDialog(33194)] = 179;
			IconTree.nextHandler[SelectionService.CloneDialog(39396)] = 180;
			IconTree.nextHandler[SelectionService.CloneDialog(33207)] = 180;
			IconTree.nextHandler[SelectionService.CloneDialog(37702)] = 181;
			IconTree.nextHandler[SelectionService.CloneDialog(33262)] = 181;
			IconTree.nextHandler[SelectionService.CloneDialog(37750)] = 182;
			IconTree.nextHandler[SelectionService.CloneDialog(33230)] = 182;
			IconTree.nextHandler[SelectionService.CloneDialog(39425)] = 183;
			// This overwrites the earlier 148 for the key from 32873, so the key ends with 183.
			// Reordering these two assignments would swap which code the key lands on.
			IconTree.nextHandler[SelectionService.CloneDialog(32873)] = 183;
			// The key from 32610 held 140 and now ends with 184. The key from 32470 also maps to
			// 184.
			IconTree.nextHandler[SelectionService.CloneDialog(32610)] = 184;
			IconTree.nextHandler[SelectionService.CloneDialog(32470)] = 184;
			IconTree.nextHandler[SelectionService.CloneDialog(39440)] = 185;
			IconTree.nextHandler[SelectionService.CloneDialog(33343)] = 185;
			IconTree.nextHandler[SelectionService.CloneDialog(39461)] = 186;
			IconTree.nextHandler[SelectionService.CloneDialog(33288)] = 186;
			IconTree.nextHandler[SelectionService.CloneDialog(39480)] = 187;
			IconTree.nextHandler[SelectionService.CloneDialog(33301)] = 187;
			IconTree.nextHandler[SelectionService.CloneDialog(39505)] = 188;
			IconTree.nextHandler[SelectionService.CloneDialog(33324)] = 188;
			IconTree.nextHandler[SelectionService.CloneDialog(39530)] = 189;
			IconTree.nextHandler[SelectionService.CloneDialog(33356)] = 189;
			IconTree.nextHandler[SelectionService.CloneDialog(39551)] = 190;
			IconTree.nextHandler[SelectionService.CloneDialog(32696)] = 190;
			IconTree.nextHandler[SelectionService.CloneDialog(39578)] = 191;
			IconTree.nextHandler[SelectionService.CloneDialog(32566)] = 191;
			IconTree.nextHandler[SelectionService.CloneDialog(37832)] = 192;
			IconTree.nextHandler[SelectionService.CloneDialog(33456)] = 192;
			IconTree.nextHandler[SelectionService.CloneDialog(39603)] = 193;
			IconTree.nextHandler[SelectionService.CloneDialog(33401)] = 193;
			IconTree.nextHandler[SelectionService.CloneDialog(39622)] = 194;
			IconTree.nextHandler[SelectionService.CloneDialog(33414)] = 194;
			IconTree.nextHandler[SelectionService.CloneDialog(39647)] = 195;
			IconTree.nextHandler[SelectionService.CloneDialog(33480)] = 195;
			IconTree.nextHandler[SelectionService.CloneDialog(39674)] = 196;
			IconTree.nextHandler[SelectionService.CloneDialog(33437)] = 196;
			IconTree.nextHandler[SelectionService.CloneDialog(37683)] = 197;
			IconTree.nextHandler[SelectionService.CloneDialog(33469)] = 197;
			IconTree.nextHandler[SelectionService.CloneDialog(39701)] = 198;
			IconTree.nextHandler[SelectionService.CloneDialog(32513)] = 198;
			IconTree.nextHandler[SelectionService.CloneDialog(39724)] = 199;
			IconTree.nextHandler[SelectionService.CloneDialog(33493)] = 199;
			IconTree.nextHandler[SelectionService.CloneDialog(39747)] = 200;
			IconTree.nextHandler[SelectionService.CloneDialog(33565)] = 200;
			IconTree.nextHandler[SelectionService.CloneDialog(39770)] = 201;
			IconTree.nextHandler[SelectionService.CloneDialog(33510)] = 201;
			IconTree.nextHandler[SelectionService.CloneDialog(39797)] = 202;
			IconTree.nextHandler[SelectionService.CloneDialog(33523)] = 202;
			IconTree.nextHandler[SelectionService.CloneDialog(39824)] = 203;
			IconTree.nextHandler[SelectionService.CloneDialog(33546)] = 203;
			IconTree.nextHandler[SelectionService.CloneDialog(39851)] = 204;
			IconTree.nextHandler[SelectionService.CloneDialog(33633)] = 204;
			IconTree.nextHandler[SelectionService.CloneDialog(39874)] = 205;
			IconTree.nextHandler[SelectionService.CloneDialog(33578)] = 205;
			IconTree.nextHandler[SelectionService.CloneDialog(39899)] = 206;
			IconTree.nextHandler[SelectionService.CloneDialog(33591)] = 206;
			IconTree.nextHandler[SelectionService.CloneDialog(39922)] = 207;
			IconTree.nextHandler[SelectionService.CloneDialog(33614)] = 207;
			// Code 208 has only one key, while its neighbours 207 and 209 have two each.
			IconTree.nextHandler[SelectionService.CloneDialog(32866)] = 208;
			IconTree.nextHandler[SelectionService.CloneDialog(39937)] = 209;
			IconTree.nextHandler[SelectionService.CloneDialog(33646)] = 209;
			IconTree.nextHandler[SelectionService.CloneDialog(37722)] = 210;
			IconTree.nextHandler[SelectionService.CloneDialog(33714)] = 210;
			IconTree.nextHandler[SelectionService.CloneDialog(39958)] = 211;
			IconTree.nextHandler[SelectionService.CloneDialog(33659)] = 211;
			IconTree.nextHandler[SelectionService.CloneDialog(39979)] = 212;
			IconTree.nextHandler[SelectionService.CloneDialog(33672)] = 212;
			IconTree.nextHandler[SelectionService.CloneDialog(40000)] = 213;
			IconTree.nextHandler[SelectionService.CloneDialog(33727)] = 213;
			IconTree.nextHandler[SelectionService.CloneDialog(40021)] = 214;
			IconTree.nextHandler[SelectionService.CloneDialog(33695)] = 214;
			IconTree.nextHandler[SelectionService.CloneDialog(40046)] = 215;
			// This last overwrite moves the key from 32728 from 152 to 215. Code 215 is then
			// reached by both the key from 40046 and this one.
			IconTree.nextHandler[SelectionService.CloneDialog(32728)] = 215;
			IconTree.nextHandler[SelectionService.CloneDialog(40071)] = 216;
			IconTree.nextHandler[SelectionService.CloneDialog(32548)] = 216;
			IconTree.nextHandler[SelectionService.CloneDialog(40096)] = 217;
			IconTree.nextHandler[SelectionService.CloneDialog(33808)] = 217;
			IconTree.nextHandler[SelectionService.CloneDialog(40125)] = 218;
			IconTree.nextHandler[SelectionService.CloneDialog(33753)] = 218;
			IconTree.nextHandler[SelectionService.CloneDialog(40154)] = 219;
			IconTree.nextHandler[SelectionService.CloneDialog(33766)] = 219;
			IconTree.nextHandler[SelectionService.CloneDialog(40183)] = 220;
			IconTree.nextHandler[SelectionService.CloneDialog(33789)] = 220;
			IconTree.nextHandler[SelectionService.CloneDialog(40208)] = 221;
			IconTree.nextHandler[SelectionService.CloneDialog(33821)] = 221;
			IconTree.nextHandler[SelectionService.CloneDialog(40235)] = 222;
			// The last assignment gives code 222, the highest value in the table. No later entry
			// changes any key, so after this line the table is in its final state.
			IconTree.nextHandler[SelectionService.CloneDialog(32773)] = 222;
		}
	}
}
