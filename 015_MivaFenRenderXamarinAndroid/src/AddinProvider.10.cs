/*
 * Builds the lookup table rootLock, which maps strings returned by TemplateDesigner.OpenNode to
 * small integer codes. FormatToolbox, the file's only method, replaces the dictionary and then
 * writes 342 entries in source order through the indexer. A write with a key already present
 * replaces the earlier value instead of throwing, so the order of the statements decides the final
 * contents. Most codes receive two keys and some receive one. The codes run from 0 to 94 and then
 * from 129 to 222, and no key maps to a code in between.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    #region AddinProvider

    internal partial class AddinProvider : ToolbarSettings
    {
        #region Static Methods

        #region FormatToolbox()

        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new contents of rootLock.
        /// Because it is static, it acts on state shared by the class rather than on an instance.
        /// Calling it again rebuilds the table from scratch and drops anything other code added to
        /// the previous dictionary. Each call also repeats every OpenNode call, so its cost grows
        /// with the number of statements below.
        /// </summary>
        private static void FormatToolbox()
        {

            // The field points at the new, empty dictionary before any entry is written, so code
            // reading rootLock during the writes below would see a partly filled table; read it
            // only after this method returns. The parameterless constructor uses the default
            // string comparer, which compares ordinally and case-sensitively, so keys that differ
            // only in case stay separate entries.
            rootLock = new Dictionary<string, int>();
            // Each statement passes an integer to OpenNode and uses the returned string as the
            // key. The indexer setter adds the key when it is absent and overwrites the value when
            // it is present, whereas Add would throw on a repeat. A null key would throw
            // ArgumentNullException, stop the fill partway and leave only the entries written so
            // far.
            rootLock[TemplateDesigner.OpenNode(30922)] = 0;
            rootLock[TemplateDesigner.OpenNode(30933)] = 1;
            // Two different arguments, 38024 here and 30946 next, both map to code 2, so a lookup
            // with either string yields 2. Codes 0 and 1 above and code 3 below have one key each,
            // so the number of keys per code is set entry by entry and not by a rule.
            rootLock[TemplateDesigner.OpenNode(38024)] = 2;
            rootLock[TemplateDesigner.OpenNode(30946)] = 2;
            rootLock[TemplateDesigner.OpenNode(30963)] = 3;
            rootLock[TemplateDesigner.OpenNode(38043)] = 4;
            rootLock[TemplateDesigner.OpenNode(30984)] = 4;
            rootLock[TemplateDesigner.OpenNode(30997)] = 5;
            rootLock[TemplateDesigner.OpenNode(31012)] = 6;
            rootLock[TemplateDesigner.OpenNode(38066)] = 7;
            rootLock[TemplateDesigner.OpenNode(31807)] = 7;
            rootLock[TemplateDesigner.OpenNode(31052)] = 8;
            rootLock[TemplateDesigner.OpenNode(31071)] = 9;
            rootLock[TemplateDesigner.OpenNode(38083)] = 10;
            rootLock[TemplateDesigner.OpenNode(31092)] = 10;
            rootLock[TemplateDesigner.OpenNode(31109)] = 11;
            rootLock[TemplateDesigner.OpenNode(31118)] = 12;
            // Code 13 gets keys from 32855 and 31129. The 31129 entry is not final: the same
            // argument is passed again further down with code 141. If OpenNode returns an equal
            // string both times, that later write replaces the 13 set here, and code 13 is then
            // reachable only through the key from 32855.
            rootLock[TemplateDesigner.OpenNode(32855)] = 13;
            rootLock[TemplateDesigner.OpenNode(31129)] = 13;
            // Codes 14 through 31 have a single key each, so the value of a code does not tell how
            // many strings lead to it.
            rootLock[TemplateDesigner.OpenNode(31142)] = 14;
            rootLock[TemplateDesigner.OpenNode(31155)] = 15;
            rootLock[TemplateDesigner.OpenNode(31166)] = 16;
            rootLock[TemplateDesigner.OpenNode(31175)] = 17;
            rootLock[TemplateDesigner.OpenNode(31182)] = 18;
            rootLock[TemplateDesigner.OpenNode(31189)] = 19;
            rootLock[TemplateDesigner.OpenNode(31200)] = 20;
            rootLock[TemplateDesigner.OpenNode(31209)] = 21;
            rootLock[TemplateDesigner.OpenNode(31218)] = 22;
            rootLock[TemplateDesigner.OpenNode(31225)] = 23;
            rootLock[TemplateDesigner.OpenNode(31236)] = 24;
            rootLock[TemplateDesigner.OpenNode(31247)] = 25;
            rootLock[TemplateDesigner.OpenNode(31256)] = 26;
            rootLock[TemplateDesigner.OpenNode(31267)] = 27;
            rootLock[TemplateDesigner.OpenNode(31286)] = 28;
            rootLock[TemplateDesigner.OpenNode(31295)] = 29;
            rootLock[TemplateDesigner.OpenNode(31306)] = 30;
            rootLock[TemplateDesigner.OpenNode(31321)] = 31;
            // From code 32 on, most codes again receive two keys, one from an argument in the
            // 37000–38000s and one from the 31000s.
            rootLock[TemplateDesigner.OpenNode(38108)] = 32;
            rootLock[TemplateDesigner.OpenNode(31338)] = 32;
            rootLock[TemplateDesigner.OpenNode(38127)] = 33;
            rootLock[TemplateDesigner.OpenNode(31343)] = 33;
            rootLock[TemplateDesigner.OpenNode(38138)] = 34;
            rootLock[TemplateDesigner.OpenNode(31346)] = 34;
            rootLock[TemplateDesigner.OpenNode(38147)] = 35;
            rootLock[TemplateDesigner.OpenNode(31349)] = 35;
            rootLock[TemplateDesigner.OpenNode(37788)] = 36;
            rootLock[TemplateDesigner.OpenNode(31352)] = 36;
            rootLock[TemplateDesigner.OpenNode(38154)] = 37;
            rootLock[TemplateDesigner.OpenNode(31355)] = 37;
            rootLock[TemplateDesigner.OpenNode(38169)] = 38;
            rootLock[TemplateDesigner.OpenNode(31358)] = 38;
            rootLock[TemplateDesigner.OpenNode(38176)] = 39;
            rootLock[TemplateDesigner.OpenNode(31361)] = 39;
            rootLock[TemplateDesigner.OpenNode(38187)] = 40;
            // The argument 166 here, and 163 further down, are far below the other arguments but
            // are handled in the same way; only the string that OpenNode returns matters to the
            // table.
            rootLock[TemplateDesigner.OpenNode(166)] = 40;
            rootLock[TemplateDesigner.OpenNode(38194)] = 41;
            rootLock[TemplateDesigner.OpenNode(31364)] = 41;
            rootLock[TemplateDesigner.OpenNode(38203)] = 42;
            rootLock[TemplateDesigner.OpenNode(31367)] = 42;
            rootLock[TemplateDesigner.OpenNode(38216)] = 43;
            rootLock[TemplateDesigner.OpenNode(31370)] = 43;
            rootLock[TemplateDesigner.OpenNode(38227)] = 44;
            rootLock[TemplateDesigner.OpenNode(31373)] = 44;
            rootLock[TemplateDesigner.OpenNode(38240)] = 45;
            rootLock[TemplateDesigner.OpenNode(31376)] = 45;
            rootLock[TemplateDesigner.OpenNode(38245)] = 46;
            rootLock[TemplateDesigner.OpenNode(31379)] = 46;
            rootLock[TemplateDesigner.OpenNode(38250)] = 47;
            rootLock[TemplateDesigner.OpenNode(31382)] = 47;
            rootLock[TemplateDesigner.OpenNode(38265)] = 48;
            rootLock[TemplateDesigner.OpenNode(31385)] = 48;
            rootLock[TemplateDesigner.OpenNode(38270)] = 49;
            rootLock[TemplateDesigner.OpenNode(31388)] = 49;
            rootLock[TemplateDesigner.OpenNode(38281)] = 50;
            rootLock[TemplateDesigner.OpenNode(31391)] = 50;
            rootLock[TemplateDesigner.OpenNode(38288)] = 51;
            rootLock[TemplateDesigner.OpenNode(31394)] = 51;
            rootLock[TemplateDesigner.OpenNode(38299)] = 52;
            rootLock[TemplateDesigner.OpenNode(31397)] = 52;
            rootLock[TemplateDesigner.OpenNode(38306)] = 53;
            rootLock[TemplateDesigner.OpenNode(31400)] = 53;
            rootLock[TemplateDesigner.OpenNode(38321)] = 54;
            rootLock[TemplateDesigner.OpenNode(163)] = 54;
            rootLock[TemplateDesigner.OpenNode(37739)] = 55;
            rootLock[TemplateDesigner.OpenNode(31403)] = 55;
            rootLock[TemplateDesigner.OpenNode(38334)] = 56;
            rootLock[TemplateDesigner.OpenNode(31406)] = 56;
            rootLock[TemplateDesigner.OpenNode(38339)] = 57;
            rootLock[TemplateDesigner.OpenNode(31409)] = 57;
            rootLock[TemplateDesigner.OpenNode(38346)] = 58;
            rootLock[TemplateDesigner.OpenNode(31412)] = 58;
            // Code 59 has one key, as do 61 and 63 just below, set between codes that have two.
            rootLock[TemplateDesigner.OpenNode(31415)] = 59;
            rootLock[TemplateDesigner.OpenNode(38355)] = 60;
            rootLock[TemplateDesigner.OpenNode(31438)] = 60;
            rootLock[TemplateDesigner.OpenNode(31457)] = 61;
            rootLock[TemplateDesigner.OpenNode(38374)] = 62;
            rootLock[TemplateDesigner.OpenNode(31482)] = 62;
            rootLock[TemplateDesigner.OpenNode(31505)] = 63;
            rootLock[TemplateDesigner.OpenNode(38401)] = 64;
            rootLock[TemplateDesigner.OpenNode(32229)] = 64;
            rootLock[TemplateDesigner.OpenNode(38420)] = 65;
            rootLock[TemplateDesigner.OpenNode(31545)] = 65;
            rootLock[TemplateDesigner.OpenNode(38431)] = 66;
            rootLock[TemplateDesigner.OpenNode(31548)] = 66;
            rootLock[TemplateDesigner.OpenNode(38440)] = 67;
            rootLock[TemplateDesigner.OpenNode(31551)] = 67;
            rootLock[TemplateDesigner.OpenNode(38447)] = 68;
            rootLock[TemplateDesigner.OpenNode(31554)] = 68;
            rootLock[TemplateDesigner.OpenNode(38458)] = 69;
            rootLock[TemplateDesigner.OpenNode(31557)] = 69;
            rootLock[TemplateDesigner.OpenNode(38473)] = 70;
            rootLock[TemplateDesigner.OpenNode(31560)] = 70;
            rootLock[TemplateDesigner.OpenNode(38480)] = 71;
            rootLock[TemplateDesigner.OpenNode(31563)] = 71;
            rootLock[TemplateDesigner.OpenNode(38491)] = 72;
            rootLock[TemplateDesigner.OpenNode(31566)] = 72;
            rootLock[TemplateDesigner.OpenNode(38498)] = 73;
            rootLock[TemplateDesigner.OpenNode(31569)] = 73;
            rootLock[TemplateDesigner.OpenNode(38507)] = 74;
            rootLock[TemplateDesigner.OpenNode(31572)] = 74;
            rootLock[TemplateDesigner.OpenNode(38516)] = 75;
            rootLock[TemplateDesigner.OpenNode(31575)] = 75;
            rootLock[TemplateDesigner.OpenNode(38527)] = 76;
            rootLock[TemplateDesigner.OpenNode(31578)] = 76;
            rootLock[TemplateDesigner.OpenNode(32631)] = 77;
            rootLock[TemplateDesigner.OpenNode(31581)] = 77;
            rootLock[TemplateDesigner.OpenNode(38540)] = 78;
            rootLock[TemplateDesigner.OpenNode(31584)] = 78;
            rootLock[TemplateDesigner.OpenNode(38545)] = 79;
            rootLock[TemplateDesigner.OpenNode(31587)] = 79;
            rootLock[TemplateDesigner.OpenNode(37717)] = 80;
            rootLock[TemplateDesigner.OpenNode(31590)] = 80;
            rootLock[TemplateDesigner.OpenNode(38560)] = 81;
            rootLock[TemplateDesigner.OpenNode(31593)] = 81;
            rootLock[TemplateDesigner.OpenNode(38571)] = 82;
            rootLock[TemplateDesigner.OpenNode(31596)] = 82;
            rootLock[TemplateDesigner.OpenNode(38578)] = 83;
            rootLock[TemplateDesigner.OpenNode(31599)] = 83;
            rootLock[TemplateDesigner.OpenNode(38589)] = 84;
            rootLock[TemplateDesigner.OpenNode(31602)] = 84;
            rootLock[TemplateDesigner.OpenNode(38596)] = 85;
            rootLock[TemplateDesigner.OpenNode(31605)] = 85;
            rootLock[TemplateDesigner.OpenNode(38611)] = 86;
            rootLock[TemplateDesigner.OpenNode(31608)] = 86;
            rootLock[TemplateDesigner.OpenNode(38624)] = 87;
            rootLock[TemplateDesigner.OpenNode(31611)] = 87;
            rootLock[TemplateDesigner.OpenNode(38635)] = 88;
            rootLock[TemplateDesigner.OpenNode(31614)] = 88;
            rootLock[TemplateDesigner.OpenNode(38640)] = 89;
            rootLock[TemplateDesigner.OpenNode(31617)] = 89;
            rootLock[TemplateDesigner.OpenNode(38647)] = 90;
            rootLock[TemplateDesigner.OpenNode(31620)] = 90;
            // Codes 91, 92 and 93 have one key each, and code 94 is the last code before the
            // numbering jumps.
            rootLock[TemplateDesigner.OpenNode(31623)] = 91;
            rootLock[TemplateDesigner.OpenNode(31642)] = 92;
            rootLock[TemplateDesigner.OpenNode(31649)] = 93;
            rootLock[TemplateDesigner.OpenNode(38656)] = 94;
            rootLock[TemplateDesigner.OpenNode(31670)] = 94;
            // The codes jump from 94 straight to 129, so no string in the table maps to a code
            // from 95 to 128. For example, a lookup with the string from OpenNode(38671) yields
            // 129, and any code read back lies in either 0–94 or 129–222.
            rootLock[TemplateDesigner.OpenNode(38671)] = 129;
            rootLock[TemplateDesigner.OpenNode(31691)] = 129;
            rootLock[TemplateDesigner.OpenNode(38688)] = 130;
            rootLock[TemplateDesigner.OpenNode(31712)] = 130;
            rootLock[TemplateDesigner.OpenNode(37616)] = 131;
            rootLock[TemplateDesigner.OpenNode(31721)] = 131;
            rootLock[TemplateDesigner.OpenNode(31738)] = 132;
            rootLock[TemplateDesigner.OpenNode(31790)] = 132;
            rootLock[TemplateDesigner.OpenNode(37599)] = 133;
            rootLock[TemplateDesigner.OpenNode(31755)] = 133;
            rootLock[TemplateDesigner.OpenNode(31762)] = 134;
            rootLock[TemplateDesigner.OpenNode(32741)] = 134;
            rootLock[TemplateDesigner.OpenNode(38701)] = 135;
            rootLock[TemplateDesigner.OpenNode(31775)] = 135;
            rootLock[TemplateDesigner.OpenNode(38710)] = 136;
            rootLock[TemplateDesigner.OpenNode(32326)] = 136;
            rootLock[TemplateDesigner.OpenNode(38725)] = 137;
            rootLock[TemplateDesigner.OpenNode(32917)] = 137;
            rootLock[TemplateDesigner.OpenNode(38736)] = 138;
            rootLock[TemplateDesigner.OpenNode(32434)] = 138;
            rootLock[TemplateDesigner.OpenNode(38747)] = 139;
            rootLock[TemplateDesigner.OpenNode(31855)] = 139;
            rootLock[TemplateDesigner.OpenNode(38766)] = 140;
            rootLock[TemplateDesigner.OpenNode(32610)] = 140;
            rootLock[TemplateDesigner.OpenNode(38785)] = 141;
            // Argument 31129 was already written with code 13. If OpenNode yields the same string
            // again, this write replaces 13 with 141, a lookup returns 141, and the dictionary
            // holds one key fewer than the number of statements.
            rootLock[TemplateDesigner.OpenNode(31129)] = 141;
            rootLock[TemplateDesigner.OpenNode(38800)] = 142;
            rootLock[TemplateDesigner.OpenNode(32834)] = 142;
            rootLock[TemplateDesigner.OpenNode(38821)] = 143;
            rootLock[TemplateDesigner.OpenNode(32283)] = 143;
            // Codes 144 and 145 have one key each, from 32760 and 32677, in a range where codes
            // otherwise receive two.
            rootLock[TemplateDesigner.OpenNode(32760)] = 144;
            rootLock[TemplateDesigner.OpenNode(32677)] = 145;
            rootLock[TemplateDesigner.OpenNode(38840)] = 146;
            rootLock[TemplateDesigner.OpenNode(32811)] = 146;
            rootLock[TemplateDesigner.OpenNode(37635)] = 147;
            rootLock[TemplateDesigner.OpenNode(32890)] = 147;
            rootLock[TemplateDesigner.OpenNode(32873)] = 148;
            rootLock[TemplateDesigner.OpenNode(32240)] = 148;
            rootLock[TemplateDesigner.OpenNode(38853)] = 149;
            // Argument 32631 was first written with code 77. An equal string here changes its
            // value to 149, which shows that reordering these statements can change what a lookup
            // returns: the last write for a key decides its value.
            rootLock[TemplateDesigner.OpenNode(32631)] = 149;
            rootLock[TemplateDesigner.OpenNode(37660)] = 150;
            rootLock[TemplateDesigner.OpenNode(32022)] = 150;
            rootLock[TemplateDesigner.OpenNode(32041)] = 151;
            rootLock[TemplateDesigner.OpenNode(31993)] = 151;
            rootLock[TemplateDesigner.OpenNode(32728)] = 152;
            rootLock[TemplateDesigner.OpenNode(32352)] = 152;
            rootLock[TemplateDesigner.OpenNode(37582)] = 153;
            rootLock[TemplateDesigner.OpenNode(32587)] = 153;
            rootLock[TemplateDesigner.OpenNode(38878)] = 154;
            rootLock[TemplateDesigner.OpenNode(32488)] = 154;
            rootLock[TemplateDesigner.OpenNode(37765)] = 155;
            rootLock[TemplateDesigner.OpenNode(32135)] = 155;
            rootLock[TemplateDesigner.OpenNode(32164)] = 156;
            rootLock[TemplateDesigner.OpenNode(32707)] = 156;
            rootLock[TemplateDesigner.OpenNode(38901)] = 157;
            rootLock[TemplateDesigner.OpenNode(32662)] = 157;
            rootLock[TemplateDesigner.OpenNode(38924)] = 158;
            rootLock[TemplateDesigner.OpenNode(32784)] = 158;
            rootLock[TemplateDesigner.OpenNode(38949)] = 159;
            rootLock[TemplateDesigner.OpenNode(32204)] = 159;
            rootLock[TemplateDesigner.OpenNode(38978)] = 160;
            rootLock[TemplateDesigner.OpenNode(32991)] = 160;
            rootLock[TemplateDesigner.OpenNode(38989)] = 161;
            rootLock[TemplateDesigner.OpenNode(32936)] = 161;
            rootLock[TemplateDesigner.OpenNode(39006)] = 162;
            rootLock[TemplateDesigner.OpenNode(32949)] = 162;
            rootLock[TemplateDesigner.OpenNode(39023)] = 163;
            rootLock[TemplateDesigner.OpenNode(33015)] = 163;
            rootLock[TemplateDesigner.OpenNode(39046)] = 164;
            rootLock[TemplateDesigner.OpenNode(32972)] = 164;
            rootLock[TemplateDesigner.OpenNode(39075)] = 165;
            rootLock[TemplateDesigner.OpenNode(33004)] = 165;
            rootLock[TemplateDesigner.OpenNode(39096)] = 166;
            rootLock[TemplateDesigner.OpenNode(32429)] = 166;
            rootLock[TemplateDesigner.OpenNode(39113)] = 167;
            rootLock[TemplateDesigner.OpenNode(33028)] = 167;
            rootLock[TemplateDesigner.OpenNode(39138)] = 168;
            rootLock[TemplateDesigner.OpenNode(33100)] = 168;
            rootLock[TemplateDesigner.OpenNode(39149)] = 169;
            rootLock[TemplateDesigner.OpenNode(33045)] = 169;
            rootLock[TemplateDesigner.OpenNode(39178)] = 170;
            rootLock[TemplateDesigner.OpenNode(33058)] = 170;
            rootLock[TemplateDesigner.OpenNode(39207)] = 171;
            rootLock[TemplateDesigner.OpenNode(33081)] = 171;
            rootLock[TemplateDesigner.OpenNode(39226)] = 172;
            rootLock[TemplateDesigner.OpenNode(33168)] = 172;
            rootLock[TemplateDesigner.OpenNode(39251)] = 173;
            rootLock[TemplateDesigner.OpenNode(33113)] = 173;
            rootLock[TemplateDesigner.OpenNode(39276)] = 174;
            rootLock[TemplateDesigner.OpenNode(33126)] = 174;
            rootLock[TemplateDesigner.OpenNode(39291)] = 175;
            rootLock[TemplateDesigner.OpenNode(33149)] = 175;
            rootLock[TemplateDesigner.OpenNode(39312)] = 176;
            rootLock[TemplateDesigner.OpenNode(32655)] = 176;
            rootLock[TemplateDesigner.OpenNode(39323)] = 177;
            rootLock[TemplateDesigner.OpenNode(33181)] = 177;
            rootLock[TemplateDesigner.OpenNode(39340)] = 178;
            rootLock[TemplateDesigner.OpenNode(33249)] = 178;
            rootLock[TemplateDesigner.OpenNode(39367)] = 179;
            rootLock[TemplateDesigner.OpenNode(33194)] = 179;
            rootLock[TemplateDesigner.OpenNode(39396)] = 180;
            rootLock[TemplateDesigner.OpenNode(33207)] = 180;
            rootLock[TemplateDesigner.OpenNode(37702)] = 181;
            rootLock[TemplateDesigner.OpenNode(33262)] = 181;
            rootLock[TemplateDesigner.OpenNode(37750)] = 182;
            rootLock[TemplateDesigner.OpenNode(33230)] = 182;
            rootLock[TemplateDesigner.OpenNode(39425)] = 183;
            // Argument 32873 was paired with 148 earlier; an equal key here changes its value to
            // 183. The next statement does the same for 32610, changing its value from 140 to 184.
            rootLock[TemplateDesigner.OpenNode(32873)] = 183;
            rootLock[TemplateDesigner.OpenNode(32610)] = 184;
            rootLock[TemplateDesigner.OpenNode(32470)] = 184;
            rootLock[TemplateDesigner.OpenNode(39440)] = 185;
            rootLock[TemplateDesigner.OpenNode(33343)] = 185;
            rootLock[TemplateDesigner.OpenNode(39461)] = 186;
            rootLock[TemplateDesigner.OpenNode(33288)] = 186;
            rootLock[TemplateDesigner.OpenNode(39480)] = 187;
            rootLock[TemplateDesigner.OpenNode(33301)] = 187;
            rootLock[TemplateDesigner.OpenNode(39505)] = 188;
            rootLock[TemplateDesigner.OpenNode(33324)] = 188;
            rootLock[TemplateDesigner.OpenNode(39530)] = 189;
            rootLock[TemplateDesigner.OpenNode(33356)] = 189;
            rootLock[TemplateDesigner.OpenNode(39551)] = 190;
            rootLock[TemplateDesigner.OpenNode(32696)] = 190;
            rootLock[TemplateDesigner.OpenNode(39578)] = 191;
            rootLock[TemplateDesigner.OpenNode(32566)] = 191;
            rootLock[TemplateDesigner.OpenNode(37832)] = 192;
            rootLock[TemplateDesigner.OpenNode(33456)] = 192;
            rootLock[TemplateDesigner.OpenNode(39603)] = 193;
            rootLock[TemplateDesigner.OpenNode(33401)] = 193;
            rootLock[TemplateDesigner.OpenNode(39622)] = 194;
            rootLock[TemplateDesigner.OpenNode(33414)] = 194;
            rootLock[TemplateDesigner.OpenNode(39647)] = 195;
            rootLock[TemplateDesigner.OpenNode(33480)] = 195;
            rootLock[TemplateDesigner.OpenNode(39674)] = 196;
            rootLock[TemplateDesigner.OpenNode(33437)] = 196;
            rootLock[TemplateDesigner.OpenNode(37683)] = 197;
            rootLock[TemplateDesigner.OpenNode(33469)] = 197;
            rootLock[TemplateDesigner.OpenNode(39701)] = 198;
            rootLock[TemplateDesigner.OpenNode(32513)] = 198;
            rootLock[TemplateDesigner.OpenNode(39724)] = 199;
            rootLock[TemplateDesigner.OpenNode(33493)] = 199;
            rootLock[TemplateDesigner.OpenNode(39747)] = 200;
            rootLock[TemplateDesigner.OpenNode(33565)] = 200;
            rootLock[TemplateDesigner.OpenNode(39770)] = 201;
            rootLock[TemplateDesigner.OpenNode(33510)] = 201;
            rootLock[TemplateDesigner.OpenNode(39797)] = 202;
            rootLock[TemplateDesigner.OpenNode(33523)] = 202;
            rootLock[TemplateDesigner.OpenNode(39824)] = 203;
            rootLock[TemplateDesigner.OpenNode(33546)] = 203;
            rootLock[TemplateDesigner.OpenNode(39851)] = 204;
            rootLock[TemplateDesigner.OpenNode(33633)] = 204;
            rootLock[TemplateDesigner.OpenNode(39874)] = 205;
            rootLock[TemplateDesigner.OpenNode(33578)] = 205;
            rootLock[TemplateDesigner.OpenNode(39899)] = 206;
            rootLock[TemplateDesigner.OpenNode(33591)] = 206;
            rootLock[TemplateDesigner.OpenNode(39922)] = 207;
            rootLock[TemplateDesigner.OpenNode(33614)] = 207;
            // Code 208 has one key; in the range from 129 up, only 144, 145 and 208 have a single
            // key.
            rootLock[TemplateDesigner.OpenNode(32866)] = 208;
            rootLock[TemplateDesigner.OpenNode(39937)] = 209;
            rootLock[TemplateDesigner.OpenNode(33646)] = 209;
            rootLock[TemplateDesigner.OpenNode(37722)] = 210;
            rootLock[TemplateDesigner.OpenNode(33714)] = 210;
            rootLock[TemplateDesigner.OpenNode(39958)] = 211;
            rootLock[TemplateDesigner.OpenNode(33659)] = 211;
            rootLock[TemplateDesigner.OpenNode(39979)] = 212;
            rootLock[TemplateDesigner.OpenNode(33672)] = 212;
            rootLock[TemplateDesigner.OpenNode(40000)] = 213;
            rootLock[TemplateDesigner.OpenNode(33727)] = 213;
            rootLock[TemplateDesigner.OpenNode(40021)] = 214;
            rootLock[TemplateDesigner.OpenNode(33695)] = 214;
            rootLock[TemplateDesigner.OpenNode(40046)] = 215;
            // Argument 32728 was earlier paired with 152 and is written again here with 215. After
            // an equal-key overwrite, code 152 keeps only the key from 32352, and code 215 keeps
            // keys from both 40046 and 32728.
            rootLock[TemplateDesigner.OpenNode(32728)] = 215;
            rootLock[TemplateDesigner.OpenNode(40071)] = 216;
            rootLock[TemplateDesigner.OpenNode(32548)] = 216;
            rootLock[TemplateDesigner.OpenNode(40096)] = 217;
            rootLock[TemplateDesigner.OpenNode(33808)] = 217;
            rootLock[TemplateDesigner.OpenNode(40125)] = 218;
            rootLock[TemplateDesigner.OpenNode(33753)] = 218;
            rootLock[TemplateDesigner.OpenNode(40154)] = 219;
            rootLock[TemplateDesigner.OpenNode(33766)] = 219;
            rootLock[TemplateDesigner.OpenNode(40183)] = 220;
            rootLock[TemplateDesigner.OpenNode(33789)] = 220;
            rootLock[TemplateDesigner.OpenNode(40208)] = 221;
            rootLock[TemplateDesigner.OpenNode(33821)] = 221;
            rootLock[TemplateDesigner.OpenNode(40235)] = 222;
            // The last write sets code 222, the highest value in the table, and the method returns
            // without checking counts or ranges. A lookup with a string not in the table throws
            // KeyNotFoundException through the indexer, or returns false through TryGetValue.
            rootLock[TemplateDesigner.OpenNode(32773)] = 222;
        }

        #endregion

        #endregion
    }

    #endregion
}
