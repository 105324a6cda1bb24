/*
 * Builds a lookup table in the static previousContainer field that maps strings from
 * PaneStream.ListDevice to integer codes. AddMenuItem creates a new Dictionary<string, int>,
 * stores it in the field, and then writes each pair through the indexer in a fixed order. Most
 * codes are reached from two different ListDevice arguments, so several strings give the same
 * code. A few arguments appear twice with different codes, and for those the later write sets the
 * final value. Code that reads previousContainer sees this table only after this method has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
  #region Private Methods
  partial class ViewResolver : PaneEditor
  {
    #region Methods
    /// <summary>
    /// Takes no input and returns nothing; its only effect is to replace the static
    /// previousContainer field with a newly filled table. Each call builds the table from scratch,
    /// so calling it more than once does not add entries to an earlier table. The field then refers
    /// to the new dictionary, and the earlier table is no longer reachable through it. The table's
    /// contents depend only on the strings PaneStream.ListDevice returns for the fixed arguments
    /// below.
    /// </summary>
    private static void AddMenuItem()
    {
      // The dictionary uses the default string comparer, so key matching is ordinal and
      // case-sensitive. A lookup only succeeds with a string equal to what ListDevice returned.
      // The field is assigned before any pair is written.
      previousContainer = new Dictionary<string, int>();
      // Writing through the indexer instead of Add means a repeated key overwrites the earlier
      // value rather than throwing. A null key from ListDevice would throw ArgumentNullException,
      // and the field would keep the partly filled dictionary.
      previousContainer[PaneStream.ListDevice(30922)] = 0;
      previousContainer[PaneStream.ListDevice(30933)] = 1;
      // Codes are grouped in pairs from here on: the keys from ListDevice(38024) and
      // ListDevice(30946) both map to 2. The table is many-to-one, so a code cannot be turned back
      // into a single key.
      previousContainer[PaneStream.ListDevice(38024)] = 2;
      previousContainer[PaneStream.ListDevice(30946)] = 2;
      // Codes rise by one per group. A group holds either one key, as 3 does here, or two keys, as
      // 2 and 4 do.
      previousContainer[PaneStream.ListDevice(30963)] = 3;
      previousContainer[PaneStream.ListDevice(38043)] = 4;
      previousContainer[PaneStream.ListDevice(30984)] = 4;
      previousContainer[PaneStream.ListDevice(30997)] = 5;
      previousContainer[PaneStream.ListDevice(31012)] = 6;
      previousContainer[PaneStream.ListDevice(38066)] = 7;
      // Worked example of a two-key group: looking up either ListDevice(38066) or
      // ListDevice(31807) yields 7, so code that reads the table cannot tell which of the two
      // strings it was given.
      previousContainer[PaneStream.ListDevice(31807)] = 7;
      previousContainer[PaneStream.ListDevice(31052)] = 8;
      previousContainer[PaneStream.ListDevice(31071)] = 9;
      previousContainer[PaneStream.ListDevice(38083)] = 10;
      previousContainer[PaneStream.ListDevice(31092)] = 10;
      previousContainer[PaneStream.ListDevice(31109)] = 11;
      previousContainer[PaneStream.ListDevice(31118)] = 12;
      previousContainer[PaneStream.ListDevice(32855)] = 13;
      // This ListDevice(31129) key is set again later to 141. If ListDevice returns equal strings
      // for equal arguments, lookups for it give 141 after the method finishes, not the 13 written
      // here.
      previousContainer[PaneStream.ListDevice(31129)] = 13;
      previousContainer[PaneStream.ListDevice(31142)] = 14;
      previousContainer[PaneStream.ListDevice(31155)] = 15;
      previousContainer[PaneStream.ListDevice(31166)] = 16;
      previousContainer[PaneStream.ListDevice(31175)] = 17;
      previousContainer[PaneStream.ListDevice(31182)] = 18;
      previousContainer[PaneStream.ListDevice(31189)] = 19;
      previousContainer[PaneStream.ListDevice(31200)] = 20;
      previousContainer[PaneStream.ListDevice(31209)] = 21;
      previousContainer[PaneStream.ListDevice(31218)] = 22;
      previousContainer[PaneStream.ListDevice(31225)] = 23;
      previousContainer[PaneStream.ListDevice(31236)] = 24;
      previousContainer[PaneStream.ListDevice(31247)] = 25;
      previousContainer[PaneStream.ListDevice(31256)] = 26;
      previousContainer[PaneStream.ListDevice(31267)] = 27;
      previousContainer[PaneStream.ListDevice(31286)] = 28;
      previousContainer[PaneStream.ListDevice(31295)] = 29;
      previousContainer[PaneStream.ListDevice(31306)] = 30;
      previousContainer[PaneStream.ListDevice(31321)] = 31;
      // From code 32 through code 58, every code has two keys, one from an argument in the
      // 37000–38000s range and one from an argument in the 31000s range or below.
      previousContainer[PaneStream.ListDevice(38108)] = 32;
      previousContainer[PaneStream.ListDevice(31338)] = 32;
      previousContainer[PaneStream.ListDevice(38127)] = 33;
      previousContainer[PaneStream.ListDevice(31343)] = 33;
      previousContainer[PaneStream.ListDevice(38138)] = 34;
      previousContainer[PaneStream.ListDevice(31346)] = 34;
      previousContainer[PaneStream.ListDevice(38147)] = 35;
      previousContainer[PaneStream.ListDevice(31349)] = 35;
      previousContainer[PaneStream.ListDevice(37788)] = 36;
      previousContainer[PaneStream.ListDevice(31352)] = 36;
      previousContainer[PaneStream.ListDevice(38154)] = 37;
      previousContainer[PaneStream.ListDevice(31355)] = 37;
      previousContainer[PaneStream.ListDevice(38169)] = 38;
      previousContainer[PaneStream.ListDevice(31358)] = 38;
      previousContainer[PaneStream.ListDevice(38176)] = 39;
      previousContainer[PaneStream.ListDevice(31361)] = 39;
      previousContainer[PaneStream.ListDevice(38187)] = 40;
      // The small argument 166 is paired with ListDevice(38187) under code 40. A second small
      // argument, 163, is paired the same way under code 54.
      previousContainer[PaneStream.ListDevice(166)] = 40;
      previousContainer[PaneStream.ListDevice(38194)] = 41;
      previousContainer[PaneStream.ListDevice(31364)] = 41;
      previousContainer[PaneStream.ListDevice(38203)] = 42;
      previousContainer[PaneStream.ListDevice(31367)] = 42;
      previousContainer[PaneStream.ListDevice(38216)] = 43;
      previousContainer[PaneStream.ListDevice(31370)] = 43;
      previousContainer[PaneStream.ListDevice(38227)] = 44;
      previousContainer[PaneStream.ListDevice(31373)] = 44;
      previousContainer[PaneStream.ListDevice(38240)] = 45;
      previousContainer[PaneStream.ListDevice(31376)] = 45;
      previousContainer[PaneStream.ListDevice(38245)] = 46;
      previousContainer[PaneStream.ListDevice(31379)] = 46;
      previousContainer[PaneStream.ListDevice(38250)] = 47;
      previousContainer[PaneStream.ListDevice(31382)] = 47;
      previousContainer[PaneStream.ListDevice(38265)] = 48;
      previousContainer[PaneStream.ListDevice(31385)] = 48;
      previousContainer[PaneStream.ListDevice(38270)] = 49;
      previousContainer[PaneStream.ListDevice(31388)] = 49;
      previousContainer[PaneStream.ListDevice(38281)] = 50;
      previousContainer[PaneStream.ListDevice(31391)] = 50;
      previousContainer[PaneStream.ListDevice(38288)] = 51;
      previousContainer[PaneStream.ListDevice(31394)] = 51;
      previousContainer[PaneStream.ListDevice(38299)] = 52;
      previousContainer[PaneStream.ListDevice(31397)] = 52;
      previousContainer[PaneStream.ListDevice(38306)] = 53;
      previousContainer[PaneStream.ListDevice(31400)] = 53;
      previousContainer[PaneStream.ListDevice(38321)] = 54;
      previousContainer[PaneStream.ListDevice(163)] = 54;
      previousContainer[PaneStream.ListDevice(37739)] = 55;
      previousContainer[PaneStream.ListDevice(31403)] = 55;
      previousContainer[PaneStream.ListDevice(38334)] = 56;
      previousContainer[PaneStream.ListDevice(31406)] = 56;
      previousContainer[PaneStream.ListDevice(38339)] = 57;
      previousContainer[PaneStream.ListDevice(31409)] = 57;
      previousContainer[PaneStream.ListDevice(38346)] = 58;
      previousContainer[PaneStream.ListDevice(31412)] = 58;
      // Code 59 has one key only, and so do 61 and 63 just below. The table does not guarantee two
      // strings per code.
      previousContainer[PaneStream.ListDevice(31415)] = 59;
      previousContainer[PaneStream.ListDevice(38355)] = 60;
      previousContainer[PaneStream.ListDevice(31438)] = 60;
      previousContainer[PaneStream.ListDevice(31457)] = 61;
      previousContainer[PaneStream.ListDevice(38374)] = 62;
      previousContainer[PaneStream.ListDevice(31482)] = 62;
      previousContainer[PaneStream.ListDevice(31505)] = 63;
      // Code 64 pairs ListDevice(38401) with ListDevice(32229). The second argument lies outside
      // the nearby 31000s run, so this group does not follow the pattern of its neighbours.
      previousContainer[PaneStream.ListDevice(38401)] = 64;
      previousContainer[PaneStream.ListDevice(32229)] = 64;
      previousContainer[PaneStream.ListDevice(38420)] = 65;
      previousContainer[PaneStream.ListDevice(31545)] = 65;
      previousContainer[PaneStream.ListDevice(38431)] = 66;
      previousContainer[PaneStream.ListDevice(31548)] = 66;
      previousContainer[PaneStream.ListDevice(38440)] = 67;
      previousContainer[PaneStream.ListDevice(31551)] = 67;
      previousContainer[PaneStream.ListDevice(38447)] = 68;
      previousContainer[PaneStream.ListDevice(31554)] = 68;
      previousContainer[PaneStream.ListDevice(38458)] = 69;
      previousContainer[PaneStream.ListDevice(31557)] = 69;
      previousContainer[PaneStream.ListDevice(38473)] = 70;
      previousContainer[PaneStream.ListDevice(31560)] = 70;
      previousContainer[PaneStream.ListDevice(38480)] = 71;
      previousContainer[PaneStream.ListDevice(31563)] = 71;
      previousContainer[PaneStream.ListDevice(38491)] = 72;
      previousContainer[PaneStream.ListDevice(31566)] = 72;
      previousContainer[PaneStream.ListDevice(38498)] = 73;
      previousContainer[PaneStream.ListDevice(31569)] = 73;
      previousContainer[PaneStream.ListDevice(38507)] = 74;
      previousContainer[PaneStream.ListDevice(31572)] = 74;
      previousContainer[PaneStream.ListDevice(38516)] = 75;
      previousContainer[PaneStream.ListDevice(31575)] = 75;
      previousContainer[PaneStream.ListDevice(38527)] = 76;
      previousContainer[PaneStream.ListDevice(31578)] = 76;
      // This ListDevice(32631) key is written again later with 149. Under the same equal-strings
      // condition, the later write replaces this 77 as the value that survives.
      previousContainer[PaneStream.ListDevice(32631)] = 77;
      previousContainer[PaneStream.ListDevice(31581)] = 77;
      previousContainer[PaneStream.ListDevice(38540)] = 78;
      previousContainer[PaneStream.ListDevice(31584)] = 78;
      previousContainer[PaneStream.ListDevice(38545)] = 79;
      previousContainer[PaneStream.ListDevice(31587)] = 79;
      previousContainer[PaneStream.ListDevice(37717)] = 80;
      previousContainer[PaneStream.ListDevice(31590)] = 80;
      previousContainer[PaneStream.ListDevice(38560)] = 81;
      previousContainer[PaneStream.ListDevice(31593)] = 81;
      previousContainer[PaneStream.ListDevice(38571)] = 82;
      previousContainer[PaneStream.ListDevice(31596)] = 82;
      previousContainer[PaneStream.ListDevice(38578)] = 83;
      previousContainer[PaneStream.ListDevice(31599)] = 83;
      previousContainer[PaneStream.ListDevice(38589)] = 84;
      previousContainer[PaneStream.ListDevice(31602)] = 84;
      previousContainer[PaneStream.ListDevice(38596)] = 85;
      previousContainer[PaneStream.ListDevice(31605)] = 85;
      previousContainer[PaneStream.ListDevice(38611)] = 86;
      previousContainer[PaneStream.ListDevice(31608)] = 86;
      previousContainer[PaneStream.ListDevice(38624)] = 87;
      previousContainer[PaneStream.ListDevice(31611)] = 87;
      previousContainer[PaneStream.ListDevice(38635)] = 88;
      previousContainer[PaneStream.ListDevice(31614)] = 88;
      previousContainer[PaneStream.ListDevice(38640)] = 89;
      previousContainer[PaneStream.ListDevice(31617)] = 89;
      previousContainer[PaneStream.ListDevice(38647)] = 90;
      previousContainer[PaneStream.ListDevice(31620)] = 90;
      // Codes 91, 92 and 93 each have a single key, so only one string resolves to each of them.
      previousContainer[PaneStream.ListDevice(31623)] = 91;
      previousContainer[PaneStream.ListDevice(31642)] = 92;
      previousContainer[PaneStream.ListDevice(31649)] = 93;
      previousContainer[PaneStream.ListDevice(38656)] = 94;
      previousContainer[PaneStream.ListDevice(31670)] = 94;
      // The codes jump from 94 to 129 here. No key in the table maps to any value from 95 through
      // 128, so a code read from this table never falls in that range.
      previousContainer[PaneStream.ListDevice(38671)] = 129;
      previousContainer[PaneStream.ListDevice(31691)] = 129;
      previousContainer[PaneStream.ListDevice(38688)] = 130;
      previousContainer[PaneStream.ListDevice(31712)] = 130;
      previousContainer[PaneStream.ListDevice(37616)] = 131;
      previousContainer[PaneStream.ListDevice(31721)] = 131;
      previousContainer[PaneStream.ListDevice(31738)] = 132;
      previousContainer[PaneStream.ListDevice(31790)] = 132;
      previousContainer[PaneStream.ListDevice(37599)] = 133;
      previousContainer[PaneStream.ListDevice(31755)] = 133;
      previousContainer[PaneStream.ListDevice(31762)] = 134;
      previousContainer[PaneStream.ListDevice(32741)] = 134;
      previousContainer[PaneStream.ListDevice(38701)] = 135;
      previousContainer[PaneStream.ListDevice(31775)] = 135;
      previousContainer[PaneStream.ListDevice(38710)] = 136;
      previousContainer[PaneStream.ListDevice(32326)] = 136;
      previousContainer[PaneStream.ListDevice(38725)] = 137;
      previousContainer[PaneStream.ListDevice(32917)] = 137;
      previousContainer[PaneStream.ListDevice(38736)] = 138;
      previousContainer[PaneStream.ListDevice(32434)] = 138;
      previousContainer[PaneStream.ListDevice(38747)] = 139;
      previousContainer[PaneStream.ListDevice(31855)] = 139;
      previousContainer[PaneStream.ListDevice(38766)] = 140;
      // This ListDevice(32610) key is reassigned to 184 further down. After both writes, the 140
      // stored here is lost for that key if ListDevice returns the same string for both calls.
      previousContainer[PaneStream.ListDevice(32610)] = 140;
      previousContainer[PaneStream.ListDevice(38785)] = 141;
      // Second write for ListDevice(31129), which earlier received 13. Because the indexer
      // overwrites, the key ends at 141 when both calls give the same string, while
      // ListDevice(38785) keeps 141 as well.
      previousContainer[PaneStream.ListDevice(31129)] = 141;
      previousContainer[PaneStream.ListDevice(38800)] = 142;
      previousContainer[PaneStream.ListDevice(32834)] = 142;
      previousContainer[PaneStream.ListDevice(38821)] = 143;
      previousContainer[PaneStream.ListDevice(32283)] = 143;
      // Codes 144 and 145 each come from one key only, unlike the two-key groups around them.
      previousContainer[PaneStream.ListDevice(32760)] = 144;
      previousContainer[PaneStream.ListDevice(32677)] = 145;
      previousContainer[PaneStream.ListDevice(38840)] = 146;
      previousContainer[PaneStream.ListDevice(32811)] = 146;
      previousContainer[PaneStream.ListDevice(37635)] = 147;
      previousContainer[PaneStream.ListDevice(32890)] = 147;
      // The ListDevice(32873) key is written again below with 183. Here it is paired with
      // ListDevice(32240) under 148, and the second write can leave 148 with one key.
      previousContainer[PaneStream.ListDevice(32873)] = 148;
      previousContainer[PaneStream.ListDevice(32240)] = 148;
      previousContainer[PaneStream.ListDevice(38853)] = 149;
      // Repeat of ListDevice(32631), first stored as 77. Once both writes are done, that string
      // gives 149. Code 77 is then reached only through ListDevice(31581), provided the two calls
      // return equal strings.
      previousContainer[PaneStream.ListDevice(32631)] = 149;
      previousContainer[PaneStream.ListDevice(37660)] = 150;
      previousContainer[PaneStream.ListDevice(32022)] = 150;
      previousContainer[PaneStream.ListDevice(32041)] = 151;
      previousContainer[PaneStream.ListDevice(31993)] = 151;
      // ListDevice(32728) is written here with 152 and again near the end with 215. The later
      // write sets the value that lookups see.
      previousContainer[PaneStream.ListDevice(32728)] = 152;
      previousContainer[PaneStream.ListDevice(32352)] = 152;
      previousContainer[PaneStream.ListDevice(37582)] = 153;
      previousContainer[PaneStream.ListDevice(32587)] = 153;
      previousContainer[PaneStream.ListDevice(38878)] = 154;
      previousContainer[PaneStream.ListDevice(32488)] = 154;
      previousContainer[PaneStream.ListDevice(37765)] = 155;
      previousContainer[PaneStream.ListDevice(32135)] = 155;
      previousContainer[PaneStream.ListDevice(32164)] = 156;
      previousContainer[PaneStream.ListDevice(32707)] = 156;
      previousContainer[PaneStream.ListDevice(38901)] = 157;
      previousContainer[PaneStream.ListDevice(32662)] = 157;
      previousContainer[PaneStream.ListDevice(38924)] = 158;
      previousContainer[PaneStream.ListDevice(32784)] = 158;
      previousContainer[PaneStream.ListDevice(38949)] = 159;
      previousContainer[PaneStream.ListDevice(32204)] = 159;
      previousContainer[PaneStream.ListDevice(38978)] = 160;
      previousContainer[PaneStream.ListDevice(32991)] = 160;
      previousContainer[PaneStream.ListDevice(38989)] = 161;
      previousContainer[PaneStream.ListDevice(32936)] = 161;
      previousContainer[PaneStream.ListDevice(39006)] = 162;
      previousContainer[PaneStream.ListDevice(32949)] = 162;
      previousContainer[PaneStream.ListDevice(39023)] = 163;
      previousContainer[PaneStream.ListDevice(33015)] = 163;
      previousContainer[PaneStream.ListDevice(39046)] = 164;
      previousContainer[PaneStream.ListDevice(32972)] = 164;
      previousContainer[PaneStream.ListDevice(39075)] = 165;
      previousContainer[PaneStream.ListDevice(33004)] = 165;
      previousContainer[PaneStream.ListDevice(39096)] = 166;
      previousContainer[PaneStream.ListDevice(32429)] = 166;
      previousContainer[PaneStream.ListDevice(39113)] = 167;
      previousContainer[PaneStream.ListDevice(33028)] = 167;
      previousContainer[PaneStream.ListDevice(39138)] = 168;
      previousContainer[PaneStream.ListDevice(33100)] = 168;
      previousContainer[PaneStream.ListDevice(39149)] = 169;
      previousContainer[PaneStream.ListDevice(33045)] = 169;
      previousContainer[PaneStream.ListDevice(39178)] = 170;
      previousContainer[PaneStream.ListDevice(33058)] = 170;
      previousContainer[PaneStream.ListDevice(39207)] = 171;
      previousContainer[PaneStream.ListDevice(33081)] = 171;
      previousContainer[PaneStream.ListDevice(39226)] = 172;
      previousContainer[PaneStream.ListDevice(33168)] = 172;
      previousContainer[PaneStream.ListDevice(39251)] = 173;
      previousContainer[PaneStream.ListDevice(33113)] = 173;
      previousContainer[PaneStream.ListDevice(39276)] = 174;
      previousContainer[PaneStream.ListDevice(33126)] = 174;
      previousContainer[PaneStream.ListDevice(39291)] = 175;
      previousContainer[PaneStream.ListDevice(33149)] = 175;
      previousContainer[PaneStream.ListDevice(39312)] = 176;
      previousContainer[PaneStream.ListDevice(32655)] = 176;
      previousContainer[PaneStream.ListDevice(39323)] = 177;
      previousContainer[PaneStream.ListDevice(33181)] = 177;
      previousContainer[PaneStream.ListDevice(39340)] = 178;
      previousContainer[PaneStream.ListDevice(33249)] = 178;
      previousContainer[PaneStream.ListDevice(39367)] = 179;
      previousContainer[PaneStream.ListDevice(33194)] = 179;
      previousContainer[PaneStream.ListDevice(39396)] = 180;
      previousContainer[PaneStream.ListDevice(33207)] = 180;
      previousContainer[PaneStream.ListDevice(37702)] = 181;
      previousContainer[PaneStream.ListDevice(33262)] = 181;
      previousContainer[PaneStream.ListDevice(37750)] = 182;
      previousContainer[PaneStream.ListDevice(33230)] = 182;
      previousContainer[PaneStream.ListDevice(39425)] = 183;
      // Repeat of ListDevice(32873) with 183, replacing the 148 written earlier, so the last
      // assignment in source order decides the code.
      previousContainer[PaneStream.ListDevice(32873)] = 183;
      // Repeat of ListDevice(32610), replacing the 140 written earlier with 184. It shares 184
      // with ListDevice(32470).
      previousContainer[PaneStream.ListDevice(32610)] = 184;
      previousContainer[PaneStream.ListDevice(32470)] = 184;
      previousContainer[PaneStream.ListDevice(39440)] = 185;
      previousContainer[PaneStream.ListDevice(33343)] = 185;
      previousContainer[PaneStream.ListDevice(39461)] = 186;
      previousContainer[PaneStream.ListDevice(33288)] = 186;
      previousContainer[PaneStream.ListDevice(39480)] = 187;
      previousContainer[PaneStream.ListDevice(33301)] = 187;
      previousContainer[PaneStream.ListDevice(39505)] = 188;
      previousContainer[PaneStream.ListDevice(33324)] = 188;
      previousContainer[PaneStream.ListDevice(39530)] = 189;
      previousContainer[PaneStream.ListDevice(33356)] = 189;
      previousContainer[PaneStream.ListDevice(39551)] = 190;
      previousContainer[PaneStream.ListDevice(32696)] = 190;
      previousContainer[PaneStream.ListDevice(39578)] = 191;
      previousContainer[PaneStream.ListDevice(32566)] = 191;
      previousContainer[PaneStream.ListDevice(37832)] = 192;
      previousContainer[PaneStream.ListDevice(33456)] = 192;
      previousContainer[PaneStream.ListDevice(39603)] = 193;
      previousContainer[PaneStream.ListDevice(33401)] = 193;
      previousContainer[PaneStream.ListDevice(39622)] = 194;
      previousContainer[PaneStream.ListDevice(33414)] = 194;
      previousContainer[PaneStream.ListDevice(39647)] = 195;
      previousContainer[PaneStream.ListDevice(33480)] = 195;
      previousContainer[PaneStream.ListDevice(39674)] = 196;
      previousContainer[PaneStream.ListDevice(33437)] = 196;
      previousContainer[PaneStream.ListDevice(37683)] = 197;
      previousContainer[PaneStream.ListDevice(33469)] = 197;
      previousContainer[PaneStream.ListDevice(39701)] = 198;
      previousContainer[PaneStream.ListDevice(32513)] = 198;
      previousContainer[PaneStream.ListDevice(39724)] = 199;
      previousContainer[PaneStream.ListDevice(33493)] = 199;
      previousContainer[PaneStream.ListDevice(39747)] = 200;
      previousContainer[PaneStream.ListDevice(33565)] = 200;
      previousContainer[PaneStream.ListDevice(39770)] = 201;
      previousContainer[PaneStream.ListDevice(33510)] = 201;
      previousContainer[PaneStream.ListDevice(39797)] = 202;
      previousContainer[PaneStream.ListDevice(33523)] = 202;
      previousContainer[PaneStream.ListDevice(39824)] = 203;
      previousContainer[PaneStream.ListDevice(33546)] = 203;
      previousContainer[PaneStream.ListDevice(39851)] = 204;
      previousContainer[PaneStream.ListDevice(33633)] = 204;
      previousContainer[PaneStream.ListDevice(39874)] = 205;
      previousContainer[PaneStream.ListDevice(33578)] = 205;
      previousContainer[PaneStream.ListDevice(39899)] = 206;
      previousContainer[PaneStream.ListDevice(33591)] = 206;
      previousContainer[PaneStream.ListDevice(39922)] = 207;
      previousContainer[PaneStream.ListDevice(33614)] = 207;
      // Code 208 has a single key, ListDevice(32866), between two-key groups 207 and 209.
      previousContainer[PaneStream.ListDevice(32866)] = 208;
      previousContainer[PaneStream.ListDevice(39937)] = 209;
      previousContainer[PaneStream.ListDevice(33646)] = 209;
      previousContainer[PaneStream.ListDevice(37722)] = 210;
      previousContainer[PaneStream.ListDevice(33714)] = 210;
      previousContainer[PaneStream.ListDevice(39958)] = 211;
      previousContainer[PaneStream.ListDevice(33659)] = 211;
      previousContainer[PaneStream.ListDevice(39979)] = 212;
      previousContainer[PaneStream.ListDevice(33672)] = 212;
      previousContainer[PaneStream.ListDevice(40000)] = 213;
      previousContainer[PaneStream.ListDevice(33727)] = 213;
      previousContainer[PaneStream.ListDevice(40021)] = 214;
      previousContainer[PaneStream.ListDevice(33695)] = 214;
      previousContainer[PaneStream.ListDevice(40046)] = 215;
      // Last of the repeated arguments: ListDevice(32728) moves from 152 to 215. Code 152 is then
      // left with the ListDevice(32352) key alone.
      previousContainer[PaneStream.ListDevice(32728)] = 215;
      previousContainer[PaneStream.ListDevice(40071)] = 216;
      previousContainer[PaneStream.ListDevice(32548)] = 216;
      previousContainer[PaneStream.ListDevice(40096)] = 217;
      previousContainer[PaneStream.ListDevice(33808)] = 217;
      previousContainer[PaneStream.ListDevice(40125)] = 218;
      previousContainer[PaneStream.ListDevice(33753)] = 218;
      previousContainer[PaneStream.ListDevice(40154)] = 219;
      previousContainer[PaneStream.ListDevice(33766)] = 219;
      previousContainer[PaneStream.ListDevice(40183)] = 220;
      previousContainer[PaneStream.ListDevice(33789)] = 220;
      previousContainer[PaneStream.ListDevice(40208)] = 221;
      previousContainer[PaneStream.ListDevice(33821)] = 221;
      previousContainer[PaneStream.ListDevice(40235)] = 222;
      // The final write gives code 222, the highest value in the table. The method makes 342
      // assignments in all, and five arguments (31129, 32631, 32610, 32873, 32728) appear twice.
      // The finished dictionary holds 337 keys when ListDevice returns one distinct string for
      // each distinct argument.
      previousContainer[PaneStream.ListDevice(32773)] = 222;
    }
    #endregion
  }
  #endregion
}
