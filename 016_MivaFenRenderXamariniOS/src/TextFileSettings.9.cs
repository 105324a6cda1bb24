/*
 * Builds a static table that maps strings to small integer codes. CleanActivity replaces whatever
 * childPropStore held with a fresh Dictionary<string, int> and fills it with 342 indexer
 * assignments. Each key is the string ToolbarType.UnregisterClient returns for a fixed integer
 * argument, and each value is a literal, so the keys depend entirely on that method. Of the 189
 * codes, 153 get two assignments and 36 get one; the codes run without gaps from 0 to 94 and from
 * 129 to 222, and nothing maps to 95 through 128. Entries go in through the indexer, not Add, so a
 * key produced twice keeps the later code, and the order of the lines decides the result.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class TextFileSettings: BitmapConverter
	{
		/// <summary>
		/// Takes no arguments, returns nothing and works only through the static childPropStore
		/// field. Each call builds a new table from scratch, so anything put into the previous
		/// dictionary does not survive a second call.
		/// </summary>
		static void CleanActivity ()
		{
			// The field points at the new, empty dictionary before any entry is added, so code
			// that reads childPropStore while this method is still running sees only the entries
			// set so far. The default string comparer compares keys ordinally and
			// case-sensitively, so two strings that differ only in case are separate keys.
			childPropStore = new Dictionary<string, int> ();
			// Each line stores a literal code under the string UnregisterClient returns for its
			// argument; afterwards, a lookup of the string produced for 30922 yields 0. The
			// indexer adds a missing key and overwrites an existing one. A null key would make it
			// throw ArgumentNullException, which would end the method early and leave the field
			// holding the partly filled dictionary.
			childPropStore [ToolbarType.UnregisterClient (30922)] = 0;
			childPropStore [ToolbarType.UnregisterClient (30933)] = 1;
			// Codes 2, 4, 7 and 10 each come from two neighbouring lines with the same value, so
			// either string gives the same code: the strings for 38024 and 30946 both look up to
			// 2.
			childPropStore [ToolbarType.UnregisterClient (38024)] = 2;
			childPropStore [ToolbarType.UnregisterClient (30946)] = 2;
			childPropStore [ToolbarType.UnregisterClient (30963)] = 3;
			childPropStore [ToolbarType.UnregisterClient (38043)] = 4;
			childPropStore [ToolbarType.UnregisterClient (30984)] = 4;
			childPropStore [ToolbarType.UnregisterClient (30997)] = 5;
			childPropStore [ToolbarType.UnregisterClient (31012)] = 6;
			childPropStore [ToolbarType.UnregisterClient (38066)] = 7;
			childPropStore [ToolbarType.UnregisterClient (31807)] = 7;
			childPropStore [ToolbarType.UnregisterClient (31052)] = 8;
			childPropStore [ToolbarType.UnregisterClient (31071)] = 9;
			childPropStore [ToolbarType.UnregisterClient (38083)] = 10;
			childPropStore [ToolbarType.UnregisterClient (31092)] = 10;
			childPropStore [ToolbarType.UnregisterClient (31109)] = 11;
			childPropStore [ToolbarType.UnregisterClient (31118)] = 12;
			childPropStore [ToolbarType.UnregisterClient (32855)] = 13;
			// The key from 31129 first gets 13 here, but a later line assigns it 141, and that
			// value stays. Code 13 is still reachable after the method ends through the key from
			// 32855 on the line above, provided UnregisterClient returns the same string for the
			// same argument.
			childPropStore [ToolbarType.UnregisterClient (31129)] = 13;
			// Codes 14 through 31 each come from a single argument, one code per line in ascending
			// order. Their keys appear nowhere else in the method, so each keeps the value set
			// here.
			childPropStore [ToolbarType.UnregisterClient (31142)] = 14;
			childPropStore [ToolbarType.UnregisterClient (31155)] = 15;
			childPropStore [ToolbarType.UnregisterClient (31166)] = 16;
			childPropStore [ToolbarType.UnregisterClient (31175)] = 17;
			childPropStore [ToolbarType.UnregisterClient (31182)] = 18;
			childPropStore [ToolbarType.UnregisterClient (31189)] = 19;
			childPropStore [ToolbarType.UnregisterClient (31200)] = 20;
			childPropStore [ToolbarType.UnregisterClient (31209)] = 21;
			childPropStore [ToolbarType.UnregisterClient (31218)] = 22;
			childPropStore [ToolbarType.UnregisterClient (31225)] = 23;
			childPropStore [ToolbarType.UnregisterClient (31236)] = 24;
			childPropStore [ToolbarType.UnregisterClient (31247)] = 25;
			childPropStore [ToolbarType.UnregisterClient (31256)] = 26;
			childPropStore [ToolbarType.UnregisterClient (31267)] = 27;
			childPropStore [ToolbarType.UnregisterClient (31286)] = 28;
			childPropStore [ToolbarType.UnregisterClient (31295)] = 29;
			childPropStore [ToolbarType.UnregisterClient (31306)] = 30;
			childPropStore [ToolbarType.UnregisterClient (31321)] = 31;
			// From code 32 to 58, every code comes from a pair of consecutive lines with the same
			// value. A key that no later line repeats keeps the code given to it here.
			childPropStore [ToolbarType.UnregisterClient (38108)] = 32;
			childPropStore [ToolbarType.UnregisterClient (31338)] = 32;
			childPropStore [ToolbarType.UnregisterClient (38127)] = 33;
			childPropStore [ToolbarType.UnregisterClient (31343)] = 33;
			childPropStore [ToolbarType.UnregisterClient (38138)] = 34;
			childPropStore [ToolbarType.UnregisterClient (31346)] = 34;
			childPropStore [ToolbarType.UnregisterClient (38147)] = 35;
			childPropStore [ToolbarType.UnregisterClient (31349)] = 35;
			childPropStore [ToolbarType.UnregisterClient (37788)] = 36;
			childPropStore [ToolbarType.UnregisterClient (31352)] = 36;
			childPropStore [ToolbarType.UnregisterClient (38154)] = 37;
			childPropStore [ToolbarType.UnregisterClient (31355)] = 37;
			childPropStore [ToolbarType.UnregisterClient (38169)] = 38;
			childPropStore [ToolbarType.UnregisterClient (31358)] = 38;
			childPropStore [ToolbarType.UnregisterClient (38176)] = 39;
			childPropStore [ToolbarType.UnregisterClient (31361)] = 39;
			childPropStore [ToolbarType.UnregisterClient (38187)] = 40;
			childPropStore [ToolbarType.UnregisterClient (166)] = 40;
			childPropStore [ToolbarType.UnregisterClient (38194)] = 41;
			childPropStore [ToolbarType.UnregisterClient (31364)] = 41;
			childPropStore [ToolbarType.UnregisterClient (38203)] = 42;
			childPropStore [ToolbarType.UnregisterClient (31367)] = 42;
			childPropStore [ToolbarType.UnregisterClient (38216)] = 43;
			childPropStore [ToolbarType.UnregisterClient (31370)] = 43;
			childPropStore [ToolbarType.UnregisterClient (38227)] = 44;
			childPropStore [ToolbarType.UnregisterClient (31373)] = 44;
			childPropStore [ToolbarType.UnregisterClient (38240)] = 45;
			childPropStore [ToolbarType.UnregisterClient (31376)] = 45;
			childPropStore [ToolbarType.UnregisterClient (38245)] = 46;
			childPropStore [ToolbarType.UnregisterClient (31379)] = 46;
			childPropStore [ToolbarType.UnregisterClient (38250)] = 47;
			childPropStore [ToolbarType.UnregisterClient (31382)] = 47;
			childPropStore [ToolbarType.UnregisterClient (38265)] = 48;
			childPropStore [ToolbarType.UnregisterClient (31385)] = 48;
			childPropStore [ToolbarType.UnregisterClient (38270)] = 49;
			childPropStore [ToolbarType.UnregisterClient (31388)] = 49;
			childPropStore [ToolbarType.UnregisterClient (38281)] = 50;
			childPropStore [ToolbarType.UnregisterClient (31391)] = 50;
			childPropStore [ToolbarType.UnregisterClient (38288)] = 51;
			childPropStore [ToolbarType.UnregisterClient (31394)] = 51;
			childPropStore [ToolbarType.UnregisterClient (38299)] = 52;
			childPropStore [ToolbarType.UnregisterClient (31397)] = 52;
			childPropStore [ToolbarType.UnregisterClient (38306)] = 53;
			childPropStore [ToolbarType.UnregisterClient (31400)] = 53;
			childPropStore [ToolbarType.UnregisterClient (38321)] = 54;
			childPropStore [ToolbarType.UnregisterClient (163)] = 54;
			childPropStore [ToolbarType.UnregisterClient (37739)] = 55;
			childPropStore [ToolbarType.UnregisterClient (31403)] = 55;
			childPropStore [ToolbarType.UnregisterClient (38334)] = 56;
			childPropStore [ToolbarType.UnregisterClient (31406)] = 56;
			childPropStore [ToolbarType.UnregisterClient (38339)] = 57;
			childPropStore [ToolbarType.UnregisterClient (31409)] = 57;
			childPropStore [ToolbarType.UnregisterClient (38346)] = 58;
			childPropStore [ToolbarType.UnregisterClient (31412)] = 58;
			// Codes 59, 61 and 63 each have one key, between neighbours that have two. A lookup of
			// the string for 31415 therefore returns 59 and nothing else shares that code.
			childPropStore [ToolbarType.UnregisterClient (31415)] = 59;
			childPropStore [ToolbarType.UnregisterClient (38355)] = 60;
			childPropStore [ToolbarType.UnregisterClient (31438)] = 60;
			childPropStore [ToolbarType.UnregisterClient (31457)] = 61;
			childPropStore [ToolbarType.UnregisterClient (38374)] = 62;
			childPropStore [ToolbarType.UnregisterClient (31482)] = 62;
			childPropStore [ToolbarType.UnregisterClient (31505)] = 63;
			childPropStore [ToolbarType.UnregisterClient (38401)] = 64;
			childPropStore [ToolbarType.UnregisterClient (32229)] = 64;
			childPropStore [ToolbarType.UnregisterClient (38420)] = 65;
			childPropStore [ToolbarType.UnregisterClient (31545)] = 65;
			childPropStore [ToolbarType.UnregisterClient (38431)] = 66;
			childPropStore [ToolbarType.UnregisterClient (31548)] = 66;
			childPropStore [ToolbarType.UnregisterClient (38440)] = 67;
			childPropStore [ToolbarType.UnregisterClient (31551)] = 67;
			childPropStore [ToolbarType.UnregisterClient (38447)] = 68;
			childPropStore [ToolbarType.UnregisterClient (31554)] = 68;
			childPropStore [ToolbarType.UnregisterClient (38458)] = 69;
			childPropStore [ToolbarType.UnregisterClient (31557)] = 69;
			childPropStore [ToolbarType.UnregisterClient (38473)] = 70;
			childPropStore [ToolbarType.UnregisterClient (31560)] = 70;
			childPropStore [ToolbarType.UnregisterClient (38480)] = 71;
			childPropStore [ToolbarType.UnregisterClient (31563)] = 71;
			childPropStore [ToolbarType.UnregisterClient (38491)] = 72;
			childPropStore [ToolbarType.UnregisterClient (31566)] = 72;
			childPropStore [ToolbarType.UnregisterClient (38498)] = 73;
			childPropStore [ToolbarType.UnregisterClient (31569)] = 73;
			childPropStore [ToolbarType.UnregisterClient (38507)] = 74;
			childPropStore [ToolbarType.UnregisterClient (31572)] = 74;
			childPropStore [ToolbarType.UnregisterClient (38516)] = 75;
			childPropStore [ToolbarType.UnregisterClient (31575)] = 75;
			childPropStore [ToolbarType.UnregisterClient (38527)] = 76;
			childPropStore [ToolbarType.UnregisterClient (31578)] = 76;
			// The key from 32631 gets 77 here and 149 further down, so it ends at 149. Code 77 is
			// still reached through the key from 31581 on the next line.
			childPropStore [ToolbarType.UnregisterClient (32631)] = 77;
			childPropStore [ToolbarType.UnregisterClient (31581)] = 77;
			childPropStore [ToolbarType.UnregisterClient (38540)] = 78;
			childPropStore [ToolbarType.UnregisterClient (31584)] = 78;
			childPropStore [ToolbarType.UnregisterClient (38545)] = 79;
			childPropStore [ToolbarType.UnregisterClient (31587)] = 79;
			childPropStore [ToolbarType.UnregisterClient (37717)] = 80;
			childPropStore [ToolbarType.UnregisterClient (31590)] = 80;
			childPropStore [ToolbarType.UnregisterClient (38560)] = 81;
			childPropStore [ToolbarType.UnregisterClient (31593)] = 81;
			childPropStore [ToolbarType.UnregisterClient (38571)] = 82;
			childPropStore [ToolbarType.UnregisterClient (31596)] = 82;
			childPropStore [ToolbarType.UnregisterClient (38578)] = 83;
			childPropStore [ToolbarType.UnregisterClient (31599)] = 83;
			childPropStore [ToolbarType.UnregisterClient (38589)] = 84;
			childPropStore [ToolbarType.UnregisterClient (31602)] = 84;
			childPropStore [ToolbarType.UnregisterClient (38596)] = 85;
			childPropStore [ToolbarType.UnregisterClient (31605)] = 85;
			childPropStore [ToolbarType.UnregisterClient (38611)] = 86;
			childPropStore [ToolbarType.UnregisterClient (31608)] = 86;
			childPropStore [ToolbarType.UnregisterClient (38624)] = 87;
			childPropStore [ToolbarType.UnregisterClient (31611)] = 87;
			childPropStore [ToolbarType.UnregisterClient (38635)] = 88;
			childPropStore [ToolbarType.UnregisterClient (31614)] = 88;
			childPropStore [ToolbarType.UnregisterClient (38640)] = 89;
			childPropStore [ToolbarType.UnregisterClient (31617)] = 89;
			childPropStore [ToolbarType.UnregisterClient (38647)] = 90;
			childPropStore [ToolbarType.UnregisterClient (31620)] = 90;
			// Codes 91, 92 and 93 each have one key. Code 94, on the next pair of lines, is the
			// highest value before the jump.
			childPropStore [ToolbarType.UnregisterClient (31623)] = 91;
			childPropStore [ToolbarType.UnregisterClient (31642)] = 92;
			childPropStore [ToolbarType.UnregisterClient (31649)] = 93;
			childPropStore [ToolbarType.UnregisterClient (38656)] = 94;
			childPropStore [ToolbarType.UnregisterClient (31670)] = 94;
			// After 94 the codes resume at 129, so a lookup in this table never returns a value
			// from 95 to 128. From here on, the assignments keep coming in pairs that share a
			// value, apart from a few single-key codes.
			childPropStore [ToolbarType.UnregisterClient (38671)] = 129;
			childPropStore [ToolbarType.UnregisterClient (31691)] = 129;
			childPropStore [ToolbarType.UnregisterClient (38688)] = 130;
			childPropStore [ToolbarType.UnregisterClient (31712)] = 130;
			childPropStore [ToolbarType.UnregisterClient (37616)] = 131;
			childPropStore [ToolbarType.UnregisterClient (31721)] = 131;
			childPropStore [ToolbarType.UnregisterClient (31738)] = 132;
			childPropStore [ToolbarType.UnregisterClient (31790)] = 132;
			childPropStore [ToolbarType.UnregisterClient (37599)] = 133;
			childPropStore [ToolbarType.UnregisterClient (31755)] = 133;
			childPropStore [ToolbarType.UnregisterClient (31762)] = 134;
			childPropStore [ToolbarType.UnregisterClient (32741)] = 134;
			childPropStore [ToolbarType.UnregisterClient (38701)] = 135;
			childPropStore [ToolbarType.UnregisterClient (31775)] = 135;
			childPropStore [ToolbarType.UnregisterClient (38710)] = 136;
			childPropStore [ToolbarType.UnregisterClient (32326)] = 136;
			childPropStore [ToolbarType.UnregisterClient (38725)] = 137;
			childPropStore [ToolbarType.UnregisterClient (32917)] = 137;
			childPropStore [ToolbarType.UnregisterClient (38736)] = 138;
			childPropStore [ToolbarType.UnregisterClient (32434)] = 138;
			childPropStore [ToolbarType.UnregisterClient (38747)] = 139;
			childPropStore [ToolbarType.UnregisterClient (31855)] = 139;
			childPropStore [ToolbarType.UnregisterClient (38766)] = 140;
			// The key from 32610 gets 140 here and is overwritten with 184 further down. Code 140
			// stays reachable through the key from 38766 on the line above.
			childPropStore [ToolbarType.UnregisterClient (32610)] = 140;
			childPropStore [ToolbarType.UnregisterClient (38785)] = 141;
			// This is the second assignment for the argument 31129, which got 13 near the top.
			// Because it comes later, 141 is the value that remains, and this key shares 141 with
			// the key from 38785.
			childPropStore [ToolbarType.UnregisterClient (31129)] = 141;
			childPropStore [ToolbarType.UnregisterClient (38800)] = 142;
			childPropStore [ToolbarType.UnregisterClient (32834)] = 142;
			childPropStore [ToolbarType.UnregisterClient (38821)] = 143;
			childPropStore [ToolbarType.UnregisterClient (32283)] = 143;
			// Codes 144 and 145 each come from a single argument, the only single-key codes
			// between 129 and 207.
			childPropStore [ToolbarType.UnregisterClient (32760)] = 144;
			childPropStore [ToolbarType.UnregisterClient (32677)] = 145;
			childPropStore [ToolbarType.UnregisterClient (38840)] = 146;
			childPropStore [ToolbarType.UnregisterClient (32811)] = 146;
			childPropStore [ToolbarType.UnregisterClient (37635)] = 147;
			childPropStore [ToolbarType.UnregisterClient (32890)] = 147;
			// The key from 32873 gets 148 here and is replaced by 183 later in the method. Code
			// 148 stays reachable only through the key from 32240 on the next line.
			childPropStore [ToolbarType.UnregisterClient (32873)] = 148;
			childPropStore [ToolbarType.UnregisterClient (32240)] = 148;
			childPropStore [ToolbarType.UnregisterClient (38853)] = 149;
			// This is the second assignment for 32631, which replaces the 77 set earlier, so that
			// key ends at 149, alongside the key from 38853.
			childPropStore [ToolbarType.UnregisterClient (32631)] = 149;
			childPropStore [ToolbarType.UnregisterClient (37660)] = 150;
			childPropStore [ToolbarType.UnregisterClient (32022)] = 150;
			childPropStore [ToolbarType.UnregisterClient (32041)] = 151;
			childPropStore [ToolbarType.UnregisterClient (31993)] = 151;
			// The key from 32728 gets 152 here but 215 later, so after the method returns, 152
			// belongs only to the key from 32352 on the next line.
			childPropStore [ToolbarType.UnregisterClient (32728)] = 152;
			childPropStore [ToolbarType.UnregisterClient (32352)] = 152;
			childPropStore [ToolbarType.UnregisterClient (37582)] = 153;
			childPropStore [ToolbarType.UnregisterClient (32587)] = 153;
			childPropStore [ToolbarType.UnregisterClient (38878)] = 154;
			childPropStore [ToolbarType.UnregisterClient (32488)] = 154;
			childPropStore [ToolbarType.UnregisterClient (37765)] = 155;
			childPropStore [ToolbarType.UnregisterClient (32135)] = 155;
			childPropStore [ToolbarType.UnregisterClient (32164)] = 156;
			childPropStore [ToolbarType.UnregisterClient (32707)] = 156;
			childPropStore [ToolbarType.UnregisterClient (38901)] = 157;
			childPropStore [ToolbarType.UnregisterClient (32662)] = 157;
			childPropStore [ToolbarType.UnregisterClient (38924)] = 158;
			childPropStore [ToolbarType.UnregisterClient (32784)] = 158;
			childPropStore [ToolbarType.UnregisterClient (38949)] = 159;
			childPropStore [ToolbarType.UnregisterClient (32204)] = 159;
			childPropStore [ToolbarType.UnregisterClient (38978)] = 160;
			childPropStore [ToolbarType.UnregisterClient (32991)] = 160;
			childPropStore [ToolbarType.UnregisterClient (38989)] = 161;
			childPropStore [ToolbarType.UnregisterClient (32936)] = 161;
			childPropStore [ToolbarType.UnregisterClient (39006)] = 162;
			childPropStore [ToolbarType.UnregisterClient (32949)] = 162;
			childPropStore [ToolbarType.UnregisterClient (39023)] = 163;
			childPropStore [ToolbarType.UnregisterClient (33015)] = 163;
			childPropStore [ToolbarType.UnregisterClient (39046)] = 164;
			childPropStore [ToolbarType.UnregisterClient (32972)] = 164;
			childPropStore [ToolbarType.UnregisterClient (39075)] = 165;
			childPropStore [ToolbarType.UnregisterClient (33004)] = 165;
			childPropStore [ToolbarType.UnregisterClient (39096)] = 166;
			childPropStore [ToolbarType.UnregisterClient (32429)] = 166;
			childPropStore [ToolbarType.UnregisterClient (39113)] = 167;
			childPropStore [ToolbarType.UnregisterClient (33028)] = 167;
			childPropStore [ToolbarType.UnregisterClient (39138)] = 168;
			childPropStore [ToolbarType.UnregisterClient (33100)] = 168;
			childPropStore [ToolbarType.UnregisterClient (39149)] = 169;
			childPropStore [ToolbarType.UnregisterClient (33045)] = 169;
			childPropStore [ToolbarType.UnregisterClient (39178)] = 170;
			childPropStore [ToolbarType.UnregisterClient (33058)] = 170;
			childPropStore [ToolbarType.UnregisterClient (39207)] = 171;
			childPropStore [ToolbarType.UnregisterClient (33081)] = 171;
			childPropStore [ToolbarType.UnregisterClient (39226)] = 172;
			childPropStore [ToolbarType.UnregisterClient (33168)] = 172;
			childPropStore [ToolbarType.UnregisterClient (39251)] = 173;
			childPropStore [ToolbarType.UnregisterClient (33113)] = 173;
			childPropStore [ToolbarType.UnregisterClient (39276)] = 174;
			childPropStore [ToolbarType.UnregisterClient (33126)] = 174;
			childPropStore [ToolbarType.UnregisterClient (39291)] = 175;
			childPropStore [ToolbarType.UnregisterClient (33149)] = 175;
			childPropStore [ToolbarType.UnregisterClient (39312)] = 176;
			childPropStore [ToolbarType.UnregisterClient (32655)] = 176;
			childPropStore [ToolbarType.UnregisterClient (39323)] = 177;
			childPropStore [ToolbarType.UnregisterClient (33181)] = 177;
			childPropStore [ToolbarType.UnregisterClient (39340)] = 178;
			childPropStore [ToolbarType.UnregisterClient (33249)] = 178;
			childPropStore [ToolbarType.UnregisterClient (39367)] = 179;
			childPropStore [ToolbarType.UnregisterClient (33194)] = 179;
			childPropStore [ToolbarType.UnregisterClient (39396)] = 180;
			childPropStore [ToolbarType.UnregisterClient (33207)] = 180;
			childPropStore [ToolbarType.UnregisterClient (37702)] = 181;
			childPropStore [ToolbarType.UnregisterClient (33262)] = 181;
			childPropStore [ToolbarType.UnregisterClient (37750)] = 182;
			childPropStore [ToolbarType.UnregisterClient (33230)] = 182;
			childPropStore [ToolbarType.UnregisterClient (39425)] = 183;
			// This is the second assignment for 32873, which took 148 earlier. This line and the
			// one above both give 183, so after the overwrite the strings from 32873 and 39425
			// share that code.
			childPropStore [ToolbarType.UnregisterClient (32873)] = 183;
			// This is the second assignment for 32610, which replaces the 140 it got earlier. Both
			// keys in this pair, from 32610 and 32470, end at 184.
			childPropStore [ToolbarType.UnregisterClient (32610)] = 184;
			childPropStore [ToolbarType.UnregisterClient (32470)] = 184;
			childPropStore [ToolbarType.UnregisterClient (39440)] = 185;
			childPropStore [ToolbarType.UnregisterClient (33343)] = 185;
			childPropStore [ToolbarType.UnregisterClient (39461)] = 186;
			childPropStore [ToolbarType.UnregisterClient (33288)] = 186;
			childPropStore [ToolbarType.UnregisterClient (39480)] = 187;
			childPropStore [ToolbarType.UnregisterClient (33301)] = 187;
			childPropStore [ToolbarType.UnregisterClient (39505)] = 188;
			childPropStore [ToolbarType.UnregisterClient (33324)] = 188;
			childPropStore [ToolbarType.UnregisterClient (39530)] = 189;
			childPropStore [ToolbarType.UnregisterClient (33356)] = 189;
			childPropStore [ToolbarType.UnregisterClient (39551)] = 190;
			childPropStore [ToolbarType.UnregisterClient (32696)] = 190;
			childPropStore [ToolbarType.UnregisterClient (39578)] = 191;
			childPropStore [ToolbarType.UnregisterClient (32566)] = 191;
			childPropStore [ToolbarType.UnregisterClient (37832)] = 192;
			childPropStore [ToolbarType.UnregisterClient (33456)] = 192;
			childPropStore [ToolbarType.UnregisterClient (39603)] = 193;
			childPropStore [ToolbarType.UnregisterClient (33401)] = 193;
			childPropStore [ToolbarType.UnregisterClient (39622)] = 194;
			childPropStore [ToolbarType.UnregisterClient (33414)] = 194;
			childPropStore [ToolbarType.UnregisterClient (39647)] = 195;
			childPropStore [ToolbarType.UnregisterClient (33480)] = 195;
			childPropStore [ToolbarType.UnregisterClient (39674)] = 196;
			childPropStore [ToolbarType.UnregisterClient (33437)] = 196;
			childPropStore [ToolbarType.UnregisterClient (37683)] = 197;
			childPropStore [ToolbarType.UnregisterClient (33469)] = 197;
			childPropStore [ToolbarType.UnregisterClient (39701)] = 198;
			childPropStore [ToolbarType.UnregisterClient (32513)] = 198;
			childPropStore [ToolbarType.UnregisterClient (39724)] = 199;
			childPropStore [ToolbarType.UnregisterClient (33493)] = 199;
			childPropStore [ToolbarType.UnregisterClient (39747)] = 200;
			childPropStore [ToolbarType.UnregisterClient (33565)] = 200;
			childPropStore [ToolbarType.UnregisterClient (39770)] = 201;
			childPropStore [ToolbarType.UnregisterClient (33510)] = 201;
			childPropStore [ToolbarType.UnregisterClient (39797)] = 202;
			childPropStore [ToolbarType.UnregisterClient (33523)] = 202;
			childPropStore [ToolbarType.UnregisterClient (39824)] = 203;
			childPropStore [ToolbarType.UnregisterClient (33546)] = 203;
			childPropStore [ToolbarType.UnregisterClient (39851)] = 204;
			childPropStore [ToolbarType.UnregisterClient (33633)] = 204;
			childPropStore [ToolbarType.UnregisterClient (39874)] = 205;
			childPropStore [ToolbarType.UnregisterClient (33578)] = 205;
			childPropStore [ToolbarType.UnregisterClient (39899)] = 206;
			childPropStore [ToolbarType.UnregisterClient (33591)] = 206;
			childPropStore [ToolbarType.UnregisterClient (39922)] = 207;
			childPropStore [ToolbarType.UnregisterClient (33614)] = 207;
			// Code 208 has a single key, the last code in the table with only one. The pairs
			// around it, 207 and 209, each take two keys as usual.
			childPropStore [ToolbarType.UnregisterClient (32866)] = 208;
			childPropStore [ToolbarType.UnregisterClient (39937)] = 209;
			childPropStore [ToolbarType.UnregisterClient (33646)] = 209;
			childPropStore [ToolbarType.UnregisterClient (37722)] = 210;
			childPropStore [ToolbarType.UnregisterClient (33714)] = 210;
			childPropStore [ToolbarType.UnregisterClient (39958)] = 211;
			childPropStore [ToolbarType.UnregisterClient (33659)] = 211;
			childPropStore [ToolbarType.UnregisterClient (39979)] = 212;
			childPropStore [ToolbarType.UnregisterClient (33672)] = 212;
			childPropStore [ToolbarType.UnregisterClient (40000)] = 213;
			childPropStore [ToolbarType.UnregisterClient (33727)] = 213;
			childPropStore [ToolbarType.UnregisterClient (40021)] = 214;
			childPropStore [ToolbarType.UnregisterClient (33695)] = 214;
			childPropStore [ToolbarType.UnregisterClient (40046)] = 215;
			// This is the second assignment for 32728, which replaces 152. The key ends at 215,
			// the same code as the key from 40046 on the line above.
			childPropStore [ToolbarType.UnregisterClient (32728)] = 215;
			childPropStore [ToolbarType.UnregisterClient (40071)] = 216;
			childPropStore [ToolbarType.UnregisterClient (32548)] = 216;
			childPropStore [ToolbarType.UnregisterClient (40096)] = 217;
			childPropStore [ToolbarType.UnregisterClient (33808)] = 217;
			childPropStore [ToolbarType.UnregisterClient (40125)] = 218;
			childPropStore [ToolbarType.UnregisterClient (33753)] = 218;
			childPropStore [ToolbarType.UnregisterClient (40154)] = 219;
			childPropStore [ToolbarType.UnregisterClient (33766)] = 219;
			childPropStore [ToolbarType.UnregisterClient (40183)] = 220;
			childPropStore [ToolbarType.UnregisterClient (33789)] = 220;
			childPropStore [ToolbarType.UnregisterClient (40208)] = 221;
			childPropStore [ToolbarType.UnregisterClient (33821)] = 221;
			childPropStore [ToolbarType.UnregisterClient (40235)] = 222;
			// The last of the 342 assignments stores 222, the largest code in the table. The
			// number of entries left when the method returns is 342 less one for each key produced
			// more than once, such as those from 31129, 32631, 32873, 32610 and 32728.
			childPropStore [ToolbarType.UnregisterClient (32773)] = 222;
		}
	}
}
