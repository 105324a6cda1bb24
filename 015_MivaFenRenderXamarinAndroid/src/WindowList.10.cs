/*
 * Builds a new map from strings to small integers and stores it in the static member
 * outputPosition, replacing whatever map it held before. Every key is the string that
 * PackageDesigner.EditDockingPane returns for an integer argument, and every value is an integer
 * written in the code, so the map is only as exact as the strings that call returns. Most values
 * are shared by two keys and a few by one. The values climb from 0 to 94, then jump to 129 and
 * climb to 222. Entries are written with the dictionary indexer, so their order decides the result
 * wherever two calls return the same string.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class WindowList : StoreOptions
    {
        /// <summary>
        /// Takes no input and returns nothing; its only result is the filled map left in
        /// outputPosition, plus whatever effects the EditDockingPane calls have. The map is rebuilt
        /// from scratch on every call, so entries that other code added to the earlier map are
        /// dropped. A second call gives the same contents only if EditDockingPane returns the same
        /// strings for the same arguments. Code that looks values up in outputPosition gets these
        /// entries only after this method has run.
        /// </summary>
        static void PrintPane()
      {
          // The new dictionary uses the default string comparer, which compares ordinally and
          // case-sensitively, so a key returned with different casing or spacing counts as a
          // different key. The member points at the new map before any entry is written. If an
          // EditDockingPane call throws partway through, outputPosition is left holding a partly
          // filled map, not the previous one.
          outputPosition = new Dictionary<string, int>();
            // The indexer setter adds the key when it is absent and overwrites the value when it
            // is present; unlike Add, it never throws on a duplicate. A null key makes the setter
            // throw ArgumentNullException, so each EditDockingPane call here must return a
            // non-null string. Values 0 and 1 each get exactly one key.
            outputPosition[PackageDesigner.EditDockingPane(30922)] = 0;
            outputPosition[PackageDesigner.EditDockingPane(30933)] = 1;
            // This and the next statement both store 2, so two keys lead to the same value. A
            // lookup with either string returns 2, and the value alone cannot tell which key was
            // used.
            outputPosition[PackageDesigner.EditDockingPane(38024)] = 2;
            outputPosition[PackageDesigner.EditDockingPane(30946)] = 2;
            outputPosition[PackageDesigner.EditDockingPane(30963)] = 3;
            outputPosition[PackageDesigner.EditDockingPane(38043)] = 4;
            outputPosition[PackageDesigner.EditDockingPane(30984)] = 4;
            outputPosition[PackageDesigner.EditDockingPane(30997)] = 5;
            outputPosition[PackageDesigner.EditDockingPane(31012)] = 6;
            outputPosition[PackageDesigner.EditDockingPane(38066)] = 7;
            outputPosition[PackageDesigner.EditDockingPane(31807)] = 7;
            outputPosition[PackageDesigner.EditDockingPane(31052)] = 8;
            outputPosition[PackageDesigner.EditDockingPane(31071)] = 9;
            outputPosition[PackageDesigner.EditDockingPane(38083)] = 10;
            outputPosition[PackageDesigner.EditDockingPane(31092)] = 10;
            outputPosition[PackageDesigner.EditDockingPane(31109)] = 11;
            outputPosition[PackageDesigner.EditDockingPane(31118)] = 12;
            outputPosition[PackageDesigner.EditDockingPane(32855)] = 13;
            // The argument 31129 stores 13 here, but the same argument appears again further down
            // with the value 141. If EditDockingPane returns the same string both times, that
            // later statement overwrites this one and the key ends at 141. Value 13 is then
            // reachable only through the key on the previous line.
            outputPosition[PackageDesigner.EditDockingPane(31129)] = 13;
            // From here through the value 31, each statement assigns the next value to a single
            // key: 14, 15, 16 and so on up to 31, with no shared values in this run.
            outputPosition[PackageDesigner.EditDockingPane(31142)] = 14;
            outputPosition[PackageDesigner.EditDockingPane(31155)] = 15;
            outputPosition[PackageDesigner.EditDockingPane(31166)] = 16;
            outputPosition[PackageDesigner.EditDockingPane(31175)] = 17;
            outputPosition[PackageDesigner.EditDockingPane(31182)] = 18;
            outputPosition[PackageDesigner.EditDockingPane(31189)] = 19;
            outputPosition[PackageDesigner.EditDockingPane(31200)] = 20;
            outputPosition[PackageDesigner.EditDockingPane(31209)] = 21;
            outputPosition[PackageDesigner.EditDockingPane(31218)] = 22;
            outputPosition[PackageDesigner.EditDockingPane(31225)] = 23;
            outputPosition[PackageDesigner.EditDockingPane(31236)] = 24;
            outputPosition[PackageDesigner.EditDockingPane(31247)] = 25;
            outputPosition[PackageDesigner.EditDockingPane(31256)] = 26;
            outputPosition[PackageDesigner.EditDockingPane(31267)] = 27;
            outputPosition[PackageDesigner.EditDockingPane(31286)] = 28;
            outputPosition[PackageDesigner.EditDockingPane(31295)] = 29;
            outputPosition[PackageDesigner.EditDockingPane(31306)] = 30;
            outputPosition[PackageDesigner.EditDockingPane(31321)] = 31;
            // From the value 32 the entries return to pairs, two consecutive statements per value,
            // and stay paired through 58. Removing one statement of a pair still leaves that value
            // reachable through the other key.
            outputPosition[PackageDesigner.EditDockingPane(38108)] = 32;
            outputPosition[PackageDesigner.EditDockingPane(31338)] = 32;
            outputPosition[PackageDesigner.EditDockingPane(38127)] = 33;
            outputPosition[PackageDesigner.EditDockingPane(31343)] = 33;
            outputPosition[PackageDesigner.EditDockingPane(38138)] = 34;
            outputPosition[PackageDesigner.EditDockingPane(31346)] = 34;
            outputPosition[PackageDesigner.EditDockingPane(38147)] = 35;
            outputPosition[PackageDesigner.EditDockingPane(31349)] = 35;
            outputPosition[PackageDesigner.EditDockingPane(37788)] = 36;
            outputPosition[PackageDesigner.EditDockingPane(31352)] = 36;
            outputPosition[PackageDesigner.EditDockingPane(38154)] = 37;
            outputPosition[PackageDesigner.EditDockingPane(31355)] = 37;
            outputPosition[PackageDesigner.EditDockingPane(38169)] = 38;
            outputPosition[PackageDesigner.EditDockingPane(31358)] = 38;
            outputPosition[PackageDesigner.EditDockingPane(38176)] = 39;
            outputPosition[PackageDesigner.EditDockingPane(31361)] = 39;
            outputPosition[PackageDesigner.EditDockingPane(38187)] = 40;
            // The argument 166 is far from its neighbours, but only the returned string matters as
            // a key. Here it is paired with 38187, and both statements store 40.
            outputPosition[PackageDesigner.EditDockingPane(166)] = 40;
            outputPosition[PackageDesigner.EditDockingPane(38194)] = 41;
            outputPosition[PackageDesigner.EditDockingPane(31364)] = 41;
            outputPosition[PackageDesigner.EditDockingPane(38203)] = 42;
            outputPosition[PackageDesigner.EditDockingPane(31367)] = 42;
            outputPosition[PackageDesigner.EditDockingPane(38216)] = 43;
            outputPosition[PackageDesigner.EditDockingPane(31370)] = 43;
            outputPosition[PackageDesigner.EditDockingPane(38227)] = 44;
            outputPosition[PackageDesigner.EditDockingPane(31373)] = 44;
            outputPosition[PackageDesigner.EditDockingPane(38240)] = 45;
            outputPosition[PackageDesigner.EditDockingPane(31376)] = 45;
            outputPosition[PackageDesigner.EditDockingPane(38245)] = 46;
            outputPosition[PackageDesigner.EditDockingPane(31379)] = 46;
            outputPosition[PackageDesigner.EditDockingPane(38250)] = 47;
            outputPosition[PackageDesigner.EditDockingPane(31382)] = 47;
            outputPosition[PackageDesigner.EditDockingPane(38265)] = 48;
            outputPosition[PackageDesigner.EditDockingPane(31385)] = 48;
            outputPosition[PackageDesigner.EditDockingPane(38270)] = 49;
            outputPosition[PackageDesigner.EditDockingPane(31388)] = 49;
            outputPosition[PackageDesigner.EditDockingPane(38281)] = 50;
            outputPosition[PackageDesigner.EditDockingPane(31391)] = 50;
            outputPosition[PackageDesigner.EditDockingPane(38288)] = 51;
            outputPosition[PackageDesigner.EditDockingPane(31394)] = 51;
            outputPosition[PackageDesigner.EditDockingPane(38299)] = 52;
            outputPosition[PackageDesigner.EditDockingPane(31397)] = 52;
            outputPosition[PackageDesigner.EditDockingPane(38306)] = 53;
            outputPosition[PackageDesigner.EditDockingPane(31400)] = 53;
            outputPosition[PackageDesigner.EditDockingPane(38321)] = 54;
            // Like the argument 166 above, the small argument 163 sits in a pair with a much
            // larger one, 38321. Both statements store 54.
            outputPosition[PackageDesigner.EditDockingPane(163)] = 54;
            outputPosition[PackageDesigner.EditDockingPane(37739)] = 55;
            outputPosition[PackageDesigner.EditDockingPane(31403)] = 55;
            outputPosition[PackageDesigner.EditDockingPane(38334)] = 56;
            outputPosition[PackageDesigner.EditDockingPane(31406)] = 56;
            outputPosition[PackageDesigner.EditDockingPane(38339)] = 57;
            outputPosition[PackageDesigner.EditDockingPane(31409)] = 57;
            outputPosition[PackageDesigner.EditDockingPane(38346)] = 58;
            outputPosition[PackageDesigner.EditDockingPane(31412)] = 58;
            // Values 59, 61 and 63 each get a single key, while 60, 62 and 64 onward come in
            // pairs. A lookup for any other string returns nothing from this map.
            outputPosition[PackageDesigner.EditDockingPane(31415)] = 59;
            outputPosition[PackageDesigner.EditDockingPane(38355)] = 60;
            outputPosition[PackageDesigner.EditDockingPane(31438)] = 60;
            outputPosition[PackageDesigner.EditDockingPane(31457)] = 61;
            outputPosition[PackageDesigner.EditDockingPane(38374)] = 62;
            outputPosition[PackageDesigner.EditDockingPane(31482)] = 62;
            outputPosition[PackageDesigner.EditDockingPane(31505)] = 63;
            outputPosition[PackageDesigner.EditDockingPane(38401)] = 64;
            outputPosition[PackageDesigner.EditDockingPane(32229)] = 64;
            outputPosition[PackageDesigner.EditDockingPane(38420)] = 65;
            outputPosition[PackageDesigner.EditDockingPane(31545)] = 65;
            outputPosition[PackageDesigner.EditDockingPane(38431)] = 66;
            outputPosition[PackageDesigner.EditDockingPane(31548)] = 66;
            outputPosition[PackageDesigner.EditDockingPane(38440)] = 67;
            outputPosition[PackageDesigner.EditDockingPane(31551)] = 67;
            outputPosition[PackageDesigner.EditDockingPane(38447)] = 68;
            outputPosition[PackageDesigner.EditDockingPane(31554)] = 68;
            outputPosition[PackageDesigner.EditDockingPane(38458)] = 69;
            outputPosition[PackageDesigner.EditDockingPane(31557)] = 69;
            outputPosition[PackageDesigner.EditDockingPane(38473)] = 70;
            outputPosition[PackageDesigner.EditDockingPane(31560)] = 70;
            outputPosition[PackageDesigner.EditDockingPane(38480)] = 71;
            outputPosition[PackageDesigner.EditDockingPane(31563)] = 71;
            outputPosition[PackageDesigner.EditDockingPane(38491)] = 72;
            outputPosition[PackageDesigner.EditDockingPane(31566)] = 72;
            outputPosition[PackageDesigner.EditDockingPane(38498)] = 73;
            outputPosition[PackageDesigner.EditDockingPane(31569)] = 73;
            outputPosition[PackageDesigner.EditDockingPane(38507)] = 74;
            outputPosition[PackageDesigner.EditDockingPane(31572)] = 74;
            outputPosition[PackageDesigner.EditDockingPane(38516)] = 75;
            outputPosition[PackageDesigner.EditDockingPane(31575)] = 75;
            outputPosition[PackageDesigner.EditDockingPane(38527)] = 76;
            outputPosition[PackageDesigner.EditDockingPane(31578)] = 76;
            // The argument 32631 stores 77 here and appears again later with 149. If the returned
            // strings are equal, the later statement wins and this key ends at 149. Value 77 then
            // stays reachable only through the key on the next line, from argument 31581.
            outputPosition[PackageDesigner.EditDockingPane(32631)] = 77;
            outputPosition[PackageDesigner.EditDockingPane(31581)] = 77;
            outputPosition[PackageDesigner.EditDockingPane(38540)] = 78;
            outputPosition[PackageDesigner.EditDockingPane(31584)] = 78;
            outputPosition[PackageDesigner.EditDockingPane(38545)] = 79;
            outputPosition[PackageDesigner.EditDockingPane(31587)] = 79;
            outputPosition[PackageDesigner.EditDockingPane(37717)] = 80;
            outputPosition[PackageDesigner.EditDockingPane(31590)] = 80;
            outputPosition[PackageDesigner.EditDockingPane(38560)] = 81;
            outputPosition[PackageDesigner.EditDockingPane(31593)] = 81;
            outputPosition[PackageDesigner.EditDockingPane(38571)] = 82;
            outputPosition[PackageDesigner.EditDockingPane(31596)] = 82;
            outputPosition[PackageDesigner.EditDockingPane(38578)] = 83;
            outputPosition[PackageDesigner.EditDockingPane(31599)] = 83;
            outputPosition[PackageDesigner.EditDockingPane(38589)] = 84;
            outputPosition[PackageDesigner.EditDockingPane(31602)] = 84;
            outputPosition[PackageDesigner.EditDockingPane(38596)] = 85;
            outputPosition[PackageDesigner.EditDockingPane(31605)] = 85;
            outputPosition[PackageDesigner.EditDockingPane(38611)] = 86;
            outputPosition[PackageDesigner.EditDockingPane(31608)] = 86;
            outputPosition[PackageDesigner.EditDockingPane(38624)] = 87;
            outputPosition[PackageDesigner.EditDockingPane(31611)] = 87;
            outputPosition[PackageDesigner.EditDockingPane(38635)] = 88;
            outputPosition[PackageDesigner.EditDockingPane(31614)] = 88;
            outputPosition[PackageDesigner.EditDockingPane(38640)] = 89;
            outputPosition[PackageDesigner.EditDockingPane(31617)] = 89;
            outputPosition[PackageDesigner.EditDockingPane(38647)] = 90;
            outputPosition[PackageDesigner.EditDockingPane(31620)] = 90;
            // Values 91, 92 and 93 each get exactly one key, on this statement and the two that
            // follow. 94 then returns to the paired pattern.
            outputPosition[PackageDesigner.EditDockingPane(31623)] = 91;
            outputPosition[PackageDesigner.EditDockingPane(31642)] = 92;
            outputPosition[PackageDesigner.EditDockingPane(31649)] = 93;
            outputPosition[PackageDesigner.EditDockingPane(38656)] = 94;
            outputPosition[PackageDesigner.EditDockingPane(31670)] = 94;
            // The values jump here from 94 to 129. No statement stores any value from 95 through
            // 128, so a lookup never returns a number in that range. Code that walks consecutive
            // values or sizes an array from them must allow for the gap.
            outputPosition[PackageDesigner.EditDockingPane(38671)] = 129;
            outputPosition[PackageDesigner.EditDockingPane(31691)] = 129;
            outputPosition[PackageDesigner.EditDockingPane(38688)] = 130;
            outputPosition[PackageDesigner.EditDockingPane(31712)] = 130;
            outputPosition[PackageDesigner.EditDockingPane(37616)] = 131;
            outputPosition[PackageDesigner.EditDockingPane(31721)] = 131;
            outputPosition[PackageDesigner.EditDockingPane(31738)] = 132;
            outputPosition[PackageDesigner.EditDockingPane(31790)] = 132;
            outputPosition[PackageDesigner.EditDockingPane(37599)] = 133;
            outputPosition[PackageDesigner.EditDockingPane(31755)] = 133;
            outputPosition[PackageDesigner.EditDockingPane(31762)] = 134;
            outputPosition[PackageDesigner.EditDockingPane(32741)] = 134;
            outputPosition[PackageDesigner.EditDockingPane(38701)] = 135;
            outputPosition[PackageDesigner.EditDockingPane(31775)] = 135;
            outputPosition[PackageDesigner.EditDockingPane(38710)] = 136;
            outputPosition[PackageDesigner.EditDockingPane(32326)] = 136;
            outputPosition[PackageDesigner.EditDockingPane(38725)] = 137;
            outputPosition[PackageDesigner.EditDockingPane(32917)] = 137;
            outputPosition[PackageDesigner.EditDockingPane(38736)] = 138;
            outputPosition[PackageDesigner.EditDockingPane(32434)] = 138;
            outputPosition[PackageDesigner.EditDockingPane(38747)] = 139;
            outputPosition[PackageDesigner.EditDockingPane(31855)] = 139;
            outputPosition[PackageDesigner.EditDockingPane(38766)] = 140;
            // The argument 32610 stores 140 here and appears again later with 184. If the strings
            // are equal, the later statement leaves this key at 184, and 140 keeps only the key
            // from argument 38766 on the previous line.
            outputPosition[PackageDesigner.EditDockingPane(32610)] = 140;
            outputPosition[PackageDesigner.EditDockingPane(38785)] = 141;
            // This is the second use of the argument 31129; the first stored 13 much earlier.
            // Traced with equal returned strings, the key first holds 13, then this statement
            // overwrites it to 141. That is its final value, because the argument does not appear
            // again below.
            outputPosition[PackageDesigner.EditDockingPane(31129)] = 141;
            outputPosition[PackageDesigner.EditDockingPane(38800)] = 142;
            outputPosition[PackageDesigner.EditDockingPane(32834)] = 142;
            outputPosition[PackageDesigner.EditDockingPane(38821)] = 143;
            outputPosition[PackageDesigner.EditDockingPane(32283)] = 143;
            // Values 144 and 145 each get a single key, on this statement and the next. Pairs
            // resume at 146.
            outputPosition[PackageDesigner.EditDockingPane(32760)] = 144;
            outputPosition[PackageDesigner.EditDockingPane(32677)] = 145;
            outputPosition[PackageDesigner.EditDockingPane(38840)] = 146;
            outputPosition[PackageDesigner.EditDockingPane(32811)] = 146;
            outputPosition[PackageDesigner.EditDockingPane(37635)] = 147;
            outputPosition[PackageDesigner.EditDockingPane(32890)] = 147;
            // The argument 32873 stores 148 here and appears again later with 183. If the strings
            // are equal, the key ends at 183, and 148 is left with only the key from argument
            // 32240 on the next line.
            outputPosition[PackageDesigner.EditDockingPane(32873)] = 148;
            outputPosition[PackageDesigner.EditDockingPane(32240)] = 148;
            outputPosition[PackageDesigner.EditDockingPane(38853)] = 149;
            // This is the second use of the argument 32631, which stored 77 earlier. Traced with
            // equal strings, the key moves from 77 to 149 here, and 149 is its final value.
            outputPosition[PackageDesigner.EditDockingPane(32631)] = 149;
            outputPosition[PackageDesigner.EditDockingPane(37660)] = 150;
            outputPosition[PackageDesigner.EditDockingPane(32022)] = 150;
            outputPosition[PackageDesigner.EditDockingPane(32041)] = 151;
            outputPosition[PackageDesigner.EditDockingPane(31993)] = 151;
            // The argument 32728 stores 152 here and appears again later with 215. If the strings
            // are equal, this entry is overwritten, and 152 keeps only the key from argument 32352
            // on the next line.
            outputPosition[PackageDesigner.EditDockingPane(32728)] = 152;
            outputPosition[PackageDesigner.EditDockingPane(32352)] = 152;
            outputPosition[PackageDesigner.EditDockingPane(37582)] = 153;
            outputPosition[PackageDesigner.EditDockingPane(32587)] = 153;
            outputPosition[PackageDesigner.EditDockingPane(38878)] = 154;
            outputPosition[PackageDesigner.EditDockingPane(32488)] = 154;
            outputPosition[PackageDesigner.EditDockingPane(37765)] = 155;
            outputPosition[PackageDesigner.EditDockingPane(32135)] = 155;
            outputPosition[PackageDesigner.EditDockingPane(32164)] = 156;
            outputPosition[PackageDesigner.EditDockingPane(32707)] = 156;
            outputPosition[PackageDesigner.EditDockingPane(38901)] = 157;
            outputPosition[PackageDesigner.EditDockingPane(32662)] = 157;
            outputPosition[PackageDesigner.EditDockingPane(38924)] = 158;
            outputPosition[PackageDesigner.EditDockingPane(32784)] = 158;
            outputPosition[PackageDesigner.EditDockingPane(38949)] = 159;
            outputPosition[PackageDesigner.EditDockingPane(32204)] = 159;
            outputPosition[PackageDesigner.EditDockingPane(38978)] = 160;
            outputPosition[PackageDesigner.EditDockingPane(32991)] = 160;
            outputPosition[PackageDesigner.EditDockingPane(38989)] = 161;
            outputPosition[PackageDesigner.EditDockingPane(32936)] = 161;
            outputPosition[PackageDesigner.EditDockingPane(39006)] = 162;
            outputPosition[PackageDesigner.EditDockingPane(32949)] = 162;
            outputPosition[PackageDesigner.EditDockingPane(39023)] = 163;
            outputPosition[PackageDesigner.EditDockingPane(33015)] = 163;
            outputPosition[PackageDesigner.EditDockingPane(39046)] = 164;
            outputPosition[PackageDesigner.EditDockingPane(32972)] = 164;
            outputPosition[PackageDesigner.EditDockingPane(39075)] = 165;
            outputPosition[PackageDesigner.EditDockingPane(33004)] = 165;
            outputPosition[PackageDesigner.EditDockingPane(39096)] = 166;
            outputPosition[PackageDesigner.EditDockingPane(32429)] = 166;
            outputPosition[PackageDesigner.EditDockingPane(39113)] = 167;
            outputPosition[PackageDesigner.EditDockingPane(33028)] = 167;
            outputPosition[PackageDesigner.EditDockingPane(39138)] = 168;
            outputPosition[PackageDesigner.EditDockingPane(33100)] = 168;
            outputPosition[PackageDesigner.EditDockingPane(39149)] = 169;
            outputPosition[PackageDesigner.EditDockingPane(33045)] = 169;
            outputPosition[PackageDesigner.EditDockingPane(39178)] = 170;
            outputPosition[PackageDesigner.EditDockingPane(33058)] = 170;
            outputPosition[PackageDesigner.EditDockingPane(39207)] = 171;
            outputPosition[PackageDesigner.EditDockingPane(33081)] = 171;
            outputPosition[PackageDesigner.EditDockingPane(39226)] = 172;
            outputPosition[PackageDesigner.EditDockingPane(33168)] = 172;
            outputPosition[PackageDesigner.EditDockingPane(39251)] = 173;
            outputPosition[PackageDesigner.EditDockingPane(33113)] = 173;
            outputPosition[PackageDesigner.EditDockingPane(39276)] = 174;
            outputPosition[PackageDesigner.EditDockingPane(33126)] = 174;
            outputPosition[PackageDesigner.EditDockingPane(39291)] = 175;
            outputPosition[PackageDesigner.EditDockingPane(33149)] = 175;
            outputPosition[PackageDesigner.EditDockingPane(39312)] = 176;
            outputPosition[PackageDesigner.EditDockingPane(32655)] = 176;
            outputPosition[PackageDesigner.EditDockingPane(39323)] = 177;
            outputPosition[PackageDesigner.EditDockingPane(33181)] = 177;
            outputPosition[PackageDesigner.EditDockingPane(39340)] = 178;
            outputPosition[PackageDesigner.EditDockingPane(33249)] = 178;
            outputPosition[PackageDesigner.EditDockingPane(39367)] = 179;
            outputPosition[PackageDesigner.EditDockingPane(33194)] = 179;
            outputPosition[PackageDesigner.EditDockingPane(39396)] = 180;
            outputPosition[PackageDesigner.EditDockingPane(33207)] = 180;
            outputPosition[PackageDesigner.EditDockingPane(37702)] = 181;
            outputPosition[PackageDesigner.EditDockingPane(33262)] = 181;
            outputPosition[PackageDesigner.EditDockingPane(37750)] = 182;
            outputPosition[PackageDesigner.EditDockingPane(33230)] = 182;
            outputPosition[PackageDesigner.EditDockingPane(39425)] = 183;
            // This is the second use of the argument 32873, which stored 148 earlier. Traced with
            // equal strings, the key moves from 148 to 183 and stays there.
            outputPosition[PackageDesigner.EditDockingPane(32873)] = 183;
            // This is the second use of the argument 32610, which stored 140 earlier. Traced with
            // equal strings, the key moves from 140 to 184 and stays there, and 184 is then shared
            // with the key from argument 32470 on the next line.
            outputPosition[PackageDesigner.EditDockingPane(32610)] = 184;
            outputPosition[PackageDesigner.EditDockingPane(32470)] = 184;
            outputPosition[PackageDesigner.EditDockingPane(39440)] = 185;
            outputPosition[PackageDesigner.EditDockingPane(33343)] = 185;
            outputPosition[PackageDesigner.EditDockingPane(39461)] = 186;
            outputPosition[PackageDesigner.EditDockingPane(33288)] = 186;
            outputPosition[PackageDesigner.EditDockingPane(39480)] = 187;
            outputPosition[PackageDesigner.EditDockingPane(33301)] = 187;
            outputPosition[PackageDesigner.EditDockingPane(39505)] = 188;
            outputPosition[PackageDesigner.EditDockingPane(33324)] = 188;
            outputPosition[PackageDesigner.EditDockingPane(39530)] = 189;
            outputPosition[PackageDesigner.EditDockingPane(33356)] = 189;
            outputPosition[PackageDesigner.EditDockingPane(39551)] = 190;
            outputPosition[PackageDesigner.EditDockingPane(32696)] = 190;
            outputPosition[PackageDesigner.EditDockingPane(39578)] = 191;
            outputPosition[PackageDesigner.EditDockingPane(32566)] = 191;
            outputPosition[PackageDesigner.EditDockingPane(37832)] = 192;
            outputPosition[PackageDesigner.EditDockingPane(33456)] = 192;
            outputPosition[PackageDesigner.EditDockingPane(39603)] = 193;
            outputPosition[PackageDesigner.EditDockingPane(33401)] = 193;
            outputPosition[PackageDesigner.EditDockingPane(39622)] = 194;
            outputPosition[PackageDesigner.EditDockingPane(33414)] = 194;
            outputPosition[PackageDesigner.EditDockingPane(39647)] = 195;
            outputPosition[PackageDesigner.EditDockingPane(33480)] = 195;
            outputPosition[PackageDesigner.EditDockingPane(39674)] = 196;
            outputPosition[PackageDesigner.EditDockingPane(33437)] = 196;
            outputPosition[PackageDesigner.EditDockingPane(37683)] = 197;
            outputPosition[PackageDesigner.EditDockingPane(33469)] = 197;
            outputPosition[PackageDesigner.EditDockingPane(39701)] = 198;
            outputPosition[PackageDesigner.EditDockingPane(32513)] = 198;
            outputPosition[PackageDesigner.EditDockingPane(39724)] = 199;
            outputPosition[PackageDesigner.EditDockingPane(33493)] = 199;
            outputPosition[PackageDesigner.EditDockingPane(39747)] = 200;
            outputPosition[PackageDesigner.EditDockingPane(33565)] = 200;
            outputPosition[PackageDesigner.EditDockingPane(39770)] = 201;
            outputPosition[PackageDesigner.EditDockingPane(33510)] = 201;
            outputPosition[PackageDesigner.EditDockingPane(39797)] = 202;
            outputPosition[PackageDesigner.EditDockingPane(33523)] = 202;
            outputPosition[PackageDesigner.EditDockingPane(39824)] = 203;
            outputPosition[PackageDesigner.EditDockingPane(33546)] = 203;
            outputPosition[PackageDesigner.EditDockingPane(39851)] = 204;
            outputPosition[PackageDesigner.EditDockingPane(33633)] = 204;
            outputPosition[PackageDesigner.EditDockingPane(39874)] = 205;
            outputPosition[PackageDesigner.EditDockingPane(33578)] = 205;
            outputPosition[PackageDesigner.EditDockingPane(39899)] = 206;
            outputPosition[PackageDesigner.EditDockingPane(33591)] = 206;
            outputPosition[PackageDesigner.EditDockingPane(39922)] = 207;
            outputPosition[PackageDesigner.EditDockingPane(33614)] = 207;
            // Value 208 gets a single key, the only unpaired value between 146 and 222.
            outputPosition[PackageDesigner.EditDockingPane(32866)] = 208;
            outputPosition[PackageDesigner.EditDockingPane(39937)] = 209;
            outputPosition[PackageDesigner.EditDockingPane(33646)] = 209;
            outputPosition[PackageDesigner.EditDockingPane(37722)] = 210;
            outputPosition[PackageDesigner.EditDockingPane(33714)] = 210;
            outputPosition[PackageDesigner.EditDockingPane(39958)] = 211;
            outputPosition[PackageDesigner.EditDockingPane(33659)] = 211;
            outputPosition[PackageDesigner.EditDockingPane(39979)] = 212;
            outputPosition[PackageDesigner.EditDockingPane(33672)] = 212;
            outputPosition[PackageDesigner.EditDockingPane(40000)] = 213;
            outputPosition[PackageDesigner.EditDockingPane(33727)] = 213;
            outputPosition[PackageDesigner.EditDockingPane(40021)] = 214;
            outputPosition[PackageDesigner.EditDockingPane(33695)] = 214;
            outputPosition[PackageDesigner.EditDockingPane(40046)] = 215;
            // This is the second use of the argument 32728, which stored 152 earlier. Traced with
            // equal strings, the key moves from 152 to 215, and 215 is then shared with the key
            // from argument 40046 on the previous line.
            outputPosition[PackageDesigner.EditDockingPane(32728)] = 215;
            outputPosition[PackageDesigner.EditDockingPane(40071)] = 216;
            outputPosition[PackageDesigner.EditDockingPane(32548)] = 216;
            outputPosition[PackageDesigner.EditDockingPane(40096)] = 217;
            outputPosition[PackageDesigner.EditDockingPane(33808)] = 217;
            outputPosition[PackageDesigner.EditDockingPane(40125)] = 218;
            outputPosition[PackageDesigner.EditDockingPane(33753)] = 218;
            outputPosition[PackageDesigner.EditDockingPane(40154)] = 219;
            outputPosition[PackageDesigner.EditDockingPane(33766)] = 219;
            outputPosition[PackageDesigner.EditDockingPane(40183)] = 220;
            outputPosition[PackageDesigner.EditDockingPane(33789)] = 220;
            outputPosition[PackageDesigner.EditDockingPane(40208)] = 221;
            outputPosition[PackageDesigner.EditDockingPane(33821)] = 221;
            outputPosition[PackageDesigner.EditDockingPane(40235)] = 222;
            // This is the last entry and the highest value, 222. The method returns straight after
            // it without sorting, checking or wrapping the map. outputPosition therefore remains
            // an ordinary mutable Dictionary that other code can still add to or change.
            outputPosition[PackageDesigner.EditDockingPane(32773)] = 222;
        }
    }
}
