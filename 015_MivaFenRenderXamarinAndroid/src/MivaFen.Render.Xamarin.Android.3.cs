/*
 * Builds a static lookup table in the field lockCache that maps strings returned by
 * MenuItemOptions.ShowDomain for fixed integer arguments to integer codes from 0 to 222. The
 * single method DetachBitmap discards the previous table, allocates a new dictionary and fills it
 * with one indexer assignment per line. Because an assignment to an equal key replaces the earlier
 * value, the order of the lines decides the final result wherever two calls return equal strings.
 * Most codes get two keys: one argument from a run that rises steadily from 40260, and one from a
 * separate set of arguments, all below 40000. A few codes get a single key. Lookups through
 * lockCache find these entries only after the method has returned, because during the fill the
 * field already points at the new, partly filled dictionary.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class XmlFileOptions : PathSite
    {

        /// <summary>
        /// Private and static, so only code inside XmlFileOptions, across all its partial parts,
        /// can call it. It takes no input and returns nothing; its whole effect is the dictionary
        /// it leaves in lockCache. Calling it again builds a new table from the same literals. That
        /// table matches the old one only if ShowDomain returns the same strings each time, and any
        /// entries other code added to the old dictionary are not carried over.
        /// </summary>
        static void DetachBitmap()
        {
            // A fresh dictionary is assigned instead of clearing the old one. Any reference
            // already taken to the previous table keeps seeing its old contents, while lockCache
            // sees only the new entries. The default String comparer is ordinal and
            // case-sensitive, so two keys that differ only in letter case are separate entries. If
            // ShowDomain returns null, the indexer throws ArgumentNullException and the method
            // stops with lockCache holding a partly filled table.
            lockCache = new Dictionary<String, Int32>();
            // Code 0 is the lowest value and gets only one key; from the next line on, codes are
            // mostly assigned in pairs. The indexer is used rather than Add, so a key that is
            // written again later is overwritten instead of throwing ArgumentException.
            lockCache[MenuItemOptions.ShowDomain(30922)] = 0;
            // Each pair writes the same code twice, first with the next argument of the rising run
            // (40260, 40265, 40270 and so on), then with an argument from outside it. Example: the
            // strings from ShowDomain(40260) and ShowDomain(30933) both look up to 1, unless a
            // later line writes either string again.
            lockCache[MenuItemOptions.ShowDomain(40260)] = 1;
            lockCache[MenuItemOptions.ShowDomain(30933)] = 1;
            lockCache[MenuItemOptions.ShowDomain(40265)] = 2;
            lockCache[MenuItemOptions.ShowDomain(30946)] = 2;
            lockCache[MenuItemOptions.ShowDomain(40270)] = 3;
            lockCache[MenuItemOptions.ShowDomain(30963)] = 3;
            lockCache[MenuItemOptions.ShowDomain(40279)] = 4;
            lockCache[MenuItemOptions.ShowDomain(30984)] = 4;
            lockCache[MenuItemOptions.ShowDomain(40284)] = 5;
            lockCache[MenuItemOptions.ShowDomain(30997)] = 5;
            lockCache[MenuItemOptions.ShowDomain(40289)] = 6;
            lockCache[MenuItemOptions.ShowDomain(31012)] = 6;
            lockCache[MenuItemOptions.ShowDomain(40294)] = 7;
            // The second arguments are not in order: 31807 here comes after 31012 and before
            // 31052. A key's code therefore cannot be worked out from its argument; it is set only
            // by the line that writes it.
            lockCache[MenuItemOptions.ShowDomain(31807)] = 7;
            lockCache[MenuItemOptions.ShowDomain(40303)] = 8;
            lockCache[MenuItemOptions.ShowDomain(31052)] = 8;
            lockCache[MenuItemOptions.ShowDomain(40312)] = 9;
            lockCache[MenuItemOptions.ShowDomain(31071)] = 9;
            lockCache[MenuItemOptions.ShowDomain(40321)] = 10;
            lockCache[MenuItemOptions.ShowDomain(31092)] = 10;
            lockCache[MenuItemOptions.ShowDomain(40328)] = 11;
            lockCache[MenuItemOptions.ShowDomain(31109)] = 11;
            lockCache[MenuItemOptions.ShowDomain(40335)] = 12;
            lockCache[MenuItemOptions.ShowDomain(31118)] = 12;
            lockCache[MenuItemOptions.ShowDomain(40342)] = 13;
            // Argument 31129 appears again on the line that writes code 141. If ShowDomain gives
            // equal strings for equal arguments, that later write replaces this one, and a lookup
            // of this string ends at 141, not 13.
            lockCache[MenuItemOptions.ShowDomain(31129)] = 13;
            lockCache[MenuItemOptions.ShowDomain(40349)] = 14;
            lockCache[MenuItemOptions.ShowDomain(31142)] = 14;
            lockCache[MenuItemOptions.ShowDomain(40356)] = 15;
            lockCache[MenuItemOptions.ShowDomain(31155)] = 15;
            lockCache[MenuItemOptions.ShowDomain(40363)] = 16;
            lockCache[MenuItemOptions.ShowDomain(31166)] = 16;
            lockCache[MenuItemOptions.ShowDomain(40372)] = 17;
            lockCache[MenuItemOptions.ShowDomain(31175)] = 17;
            lockCache[MenuItemOptions.ShowDomain(40379)] = 18;
            lockCache[MenuItemOptions.ShowDomain(31182)] = 18;
            lockCache[MenuItemOptions.ShowDomain(40386)] = 19;
            lockCache[MenuItemOptions.ShowDomain(31189)] = 19;
            lockCache[MenuItemOptions.ShowDomain(40393)] = 20;
            lockCache[MenuItemOptions.ShowDomain(31200)] = 20;
            lockCache[MenuItemOptions.ShowDomain(40400)] = 21;
            lockCache[MenuItemOptions.ShowDomain(31209)] = 21;
            lockCache[MenuItemOptions.ShowDomain(40407)] = 22;
            lockCache[MenuItemOptions.ShowDomain(31218)] = 22;
            lockCache[MenuItemOptions.ShowDomain(40414)] = 23;
            lockCache[MenuItemOptions.ShowDomain(31225)] = 23;
            lockCache[MenuItemOptions.ShowDomain(40421)] = 24;
            lockCache[MenuItemOptions.ShowDomain(31236)] = 24;
            lockCache[MenuItemOptions.ShowDomain(40428)] = 25;
            lockCache[MenuItemOptions.ShowDomain(31247)] = 25;
            lockCache[MenuItemOptions.ShowDomain(40435)] = 26;
            lockCache[MenuItemOptions.ShowDomain(31256)] = 26;
            lockCache[MenuItemOptions.ShowDomain(40442)] = 27;
            lockCache[MenuItemOptions.ShowDomain(31267)] = 27;
            lockCache[MenuItemOptions.ShowDomain(40449)] = 28;
            lockCache[MenuItemOptions.ShowDomain(31286)] = 28;
            lockCache[MenuItemOptions.ShowDomain(40456)] = 29;
            lockCache[MenuItemOptions.ShowDomain(31295)] = 29;
            // Trace: ShowDomain(40461) and ShowDomain(31306) both map to 30. In this stretch the
            // rising run moves by 5 per code (40456, 40461, 40466), and each pair's two lines sit
            // next to each other with the same code.
            lockCache[MenuItemOptions.ShowDomain(40461)] = 30;
            lockCache[MenuItemOptions.ShowDomain(31306)] = 30;
            lockCache[MenuItemOptions.ShowDomain(40466)] = 31;
            lockCache[MenuItemOptions.ShowDomain(31321)] = 31;
            lockCache[MenuItemOptions.ShowDomain(40471)] = 32;
            lockCache[MenuItemOptions.ShowDomain(31338)] = 32;
            lockCache[MenuItemOptions.ShowDomain(40476)] = 33;
            lockCache[MenuItemOptions.ShowDomain(31343)] = 33;
            lockCache[MenuItemOptions.ShowDomain(40483)] = 34;
            lockCache[MenuItemOptions.ShowDomain(31346)] = 34;
            lockCache[MenuItemOptions.ShowDomain(40490)] = 35;
            lockCache[MenuItemOptions.ShowDomain(31349)] = 35;
            lockCache[MenuItemOptions.ShowDomain(40497)] = 36;
            lockCache[MenuItemOptions.ShowDomain(31352)] = 36;
            lockCache[MenuItemOptions.ShowDomain(40504)] = 37;
            lockCache[MenuItemOptions.ShowDomain(31355)] = 37;
            lockCache[MenuItemOptions.ShowDomain(40511)] = 38;
            lockCache[MenuItemOptions.ShowDomain(31358)] = 38;
            lockCache[MenuItemOptions.ShowDomain(40518)] = 39;
            lockCache[MenuItemOptions.ShowDomain(31361)] = 39;
            lockCache[MenuItemOptions.ShowDomain(40525)] = 40;
            // The second argument here, 166, lies far below the other second arguments, and so
            // does 163 for code 54. The table treats them like any other key, because only the
            // strings ShowDomain returns take part in lookups.
            lockCache[MenuItemOptions.ShowDomain(166)] = 40;
            lockCache[MenuItemOptions.ShowDomain(40532)] = 41;
            lockCache[MenuItemOptions.ShowDomain(31364)] = 41;
            lockCache[MenuItemOptions.ShowDomain(40539)] = 42;
            lockCache[MenuItemOptions.ShowDomain(31367)] = 42;
            lockCache[MenuItemOptions.ShowDomain(40546)] = 43;
            lockCache[MenuItemOptions.ShowDomain(31370)] = 43;
            lockCache[MenuItemOptions.ShowDomain(40553)] = 44;
            lockCache[MenuItemOptions.ShowDomain(31373)] = 44;
            lockCache[MenuItemOptions.ShowDomain(40560)] = 45;
            lockCache[MenuItemOptions.ShowDomain(31376)] = 45;
            lockCache[MenuItemOptions.ShowDomain(40567)] = 46;
            lockCache[MenuItemOptions.ShowDomain(31379)] = 46;
            lockCache[MenuItemOptions.ShowDomain(40574)] = 47;
            lockCache[MenuItemOptions.ShowDomain(31382)] = 47;
            lockCache[MenuItemOptions.ShowDomain(40581)] = 48;
            lockCache[MenuItemOptions.ShowDomain(31385)] = 48;
            lockCache[MenuItemOptions.ShowDomain(40588)] = 49;
            lockCache[MenuItemOptions.ShowDomain(31388)] = 49;
            lockCache[MenuItemOptions.ShowDomain(40595)] = 50;
            lockCache[MenuItemOptions.ShowDomain(31391)] = 50;
            lockCache[MenuItemOptions.ShowDomain(40602)] = 51;
            lockCache[MenuItemOptions.ShowDomain(31394)] = 51;
            lockCache[MenuItemOptions.ShowDomain(40609)] = 52;
            lockCache[MenuItemOptions.ShowDomain(31397)] = 52;
            lockCache[MenuItemOptions.ShowDomain(40616)] = 53;
            lockCache[MenuItemOptions.ShowDomain(31400)] = 53;
            lockCache[MenuItemOptions.ShowDomain(40623)] = 54;
            // Code 54 is paired with argument 163. Trace: a lookup of the string from
            // ShowDomain(40623) or of the string from ShowDomain(163) returns 54, as long as no
            // later line writes an equal string.
            lockCache[MenuItemOptions.ShowDomain(163)] = 54;
            lockCache[MenuItemOptions.ShowDomain(40630)] = 55;
            lockCache[MenuItemOptions.ShowDomain(31403)] = 55;
            lockCache[MenuItemOptions.ShowDomain(40637)] = 56;
            lockCache[MenuItemOptions.ShowDomain(31406)] = 56;
            lockCache[MenuItemOptions.ShowDomain(40644)] = 57;
            lockCache[MenuItemOptions.ShowDomain(31409)] = 57;
            lockCache[MenuItemOptions.ShowDomain(40651)] = 58;
            lockCache[MenuItemOptions.ShowDomain(31412)] = 58;
            lockCache[MenuItemOptions.ShowDomain(40658)] = 59;
            lockCache[MenuItemOptions.ShowDomain(31415)] = 59;
            lockCache[MenuItemOptions.ShowDomain(40665)] = 60;
            lockCache[MenuItemOptions.ShowDomain(31438)] = 60;
            lockCache[MenuItemOptions.ShowDomain(40672)] = 61;
            lockCache[MenuItemOptions.ShowDomain(31457)] = 61;
            lockCache[MenuItemOptions.ShowDomain(40679)] = 62;
            lockCache[MenuItemOptions.ShowDomain(31482)] = 62;
            lockCache[MenuItemOptions.ShowDomain(40686)] = 63;
            lockCache[MenuItemOptions.ShowDomain(31505)] = 63;
            lockCache[MenuItemOptions.ShowDomain(40693)] = 64;
            // ShowDomain(40693) and ShowDomain(32229) both map to 64. Codes are set by hand on
            // each line, not by position. Inserting a new pair here without renumbering the codes
            // below would give two groups of keys the same code.
            lockCache[MenuItemOptions.ShowDomain(32229)] = 64;
            lockCache[MenuItemOptions.ShowDomain(40700)] = 65;
            lockCache[MenuItemOptions.ShowDomain(31545)] = 65;
            lockCache[MenuItemOptions.ShowDomain(40707)] = 66;
            lockCache[MenuItemOptions.ShowDomain(31548)] = 66;
            lockCache[MenuItemOptions.ShowDomain(40714)] = 67;
            lockCache[MenuItemOptions.ShowDomain(31551)] = 67;
            lockCache[MenuItemOptions.ShowDomain(40721)] = 68;
            lockCache[MenuItemOptions.ShowDomain(31554)] = 68;
            lockCache[MenuItemOptions.ShowDomain(40728)] = 69;
            lockCache[MenuItemOptions.ShowDomain(31557)] = 69;
            lockCache[MenuItemOptions.ShowDomain(40735)] = 70;
            lockCache[MenuItemOptions.ShowDomain(31560)] = 70;
            lockCache[MenuItemOptions.ShowDomain(40742)] = 71;
            lockCache[MenuItemOptions.ShowDomain(31563)] = 71;
            lockCache[MenuItemOptions.ShowDomain(40749)] = 72;
            lockCache[MenuItemOptions.ShowDomain(31566)] = 72;
            lockCache[MenuItemOptions.ShowDomain(40756)] = 73;
            lockCache[MenuItemOptions.ShowDomain(31569)] = 73;
            // The rising run now moves by 7 per code (40756, 40763, 40770). The two-lines-per-code
            // layout continues without a break up to code 94.
            lockCache[MenuItemOptions.ShowDomain(40763)] = 74;
            lockCache[MenuItemOptions.ShowDomain(31572)] = 74;
            lockCache[MenuItemOptions.ShowDomain(40770)] = 75;
            lockCache[MenuItemOptions.ShowDomain(31575)] = 75;
            lockCache[MenuItemOptions.ShowDomain(40777)] = 76;
            lockCache[MenuItemOptions.ShowDomain(31578)] = 76;
            lockCache[MenuItemOptions.ShowDomain(40784)] = 77;
            lockCache[MenuItemOptions.ShowDomain(31581)] = 77;
            lockCache[MenuItemOptions.ShowDomain(40791)] = 78;
            lockCache[MenuItemOptions.ShowDomain(31584)] = 78;
            lockCache[MenuItemOptions.ShowDomain(40798)] = 79;
            lockCache[MenuItemOptions.ShowDomain(31587)] = 79;
            lockCache[MenuItemOptions.ShowDomain(40805)] = 80;
            lockCache[MenuItemOptions.ShowDomain(31590)] = 80;
            lockCache[MenuItemOptions.ShowDomain(40814)] = 81;
            lockCache[MenuItemOptions.ShowDomain(31593)] = 81;
            lockCache[MenuItemOptions.ShowDomain(40821)] = 82;
            lockCache[MenuItemOptions.ShowDomain(31596)] = 82;
            lockCache[MenuItemOptions.ShowDomain(40830)] = 83;
            lockCache[MenuItemOptions.ShowDomain(31599)] = 83;
            lockCache[MenuItemOptions.ShowDomain(40837)] = 84;
            lockCache[MenuItemOptions.ShowDomain(31602)] = 84;
            lockCache[MenuItemOptions.ShowDomain(40844)] = 85;
            lockCache[MenuItemOptions.ShowDomain(31605)] = 85;
            lockCache[MenuItemOptions.ShowDomain(40851)] = 86;
            lockCache[MenuItemOptions.ShowDomain(31608)] = 86;
            lockCache[MenuItemOptions.ShowDomain(40858)] = 87;
            lockCache[MenuItemOptions.ShowDomain(31611)] = 87;
            lockCache[MenuItemOptions.ShowDomain(40865)] = 88;
            lockCache[MenuItemOptions.ShowDomain(31614)] = 88;
            lockCache[MenuItemOptions.ShowDomain(40872)] = 89;
            lockCache[MenuItemOptions.ShowDomain(31617)] = 89;
            lockCache[MenuItemOptions.ShowDomain(40879)] = 90;
            lockCache[MenuItemOptions.ShowDomain(31620)] = 90;
            lockCache[MenuItemOptions.ShowDomain(40886)] = 91;
            lockCache[MenuItemOptions.ShowDomain(31623)] = 91;
            lockCache[MenuItemOptions.ShowDomain(40893)] = 92;
            lockCache[MenuItemOptions.ShowDomain(31642)] = 92;
            lockCache[MenuItemOptions.ShowDomain(40900)] = 93;
            lockCache[MenuItemOptions.ShowDomain(31649)] = 93;
            lockCache[MenuItemOptions.ShowDomain(40907)] = 94;
            lockCache[MenuItemOptions.ShowDomain(31670)] = 94;
            // Code 95 has only one key. Its argument, 32041, is also written with 97, 109, 111,
            // 112, 117 and finally 125 on later lines. If these calls return equal strings, the
            // value left under that string is the last one written, 125. Moving any of these lines
            // would change which value remains.
            lockCache[MenuItemOptions.ShowDomain(32041)] = 95;
            // The rising run continues at 40916 for code 96. Code 95 got no argument from the run,
            // so from here the run again lines up one-to-one with consecutive codes.
            lockCache[MenuItemOptions.ShowDomain(40916)] = 96;
            // The second argument, 38015, is the largest of the arguments outside the rising run
            // but still below its start. This keeps the two groups of arguments apart by value.
            lockCache[MenuItemOptions.ShowDomain(38015)] = 96;
            lockCache[MenuItemOptions.ShowDomain(40923)] = 97;
            lockCache[MenuItemOptions.ShowDomain(32041)] = 97;
            lockCache[MenuItemOptions.ShowDomain(40930)] = 98;
            lockCache[MenuItemOptions.ShowDomain(32054)] = 98;
            lockCache[MenuItemOptions.ShowDomain(40937)] = 99;
            lockCache[MenuItemOptions.ShowDomain(31762)] = 99;
            lockCache[MenuItemOptions.ShowDomain(40944)] = 100;
            lockCache[MenuItemOptions.ShowDomain(32083)] = 100;
            lockCache[MenuItemOptions.ShowDomain(40951)] = 101;
            lockCache[MenuItemOptions.ShowDomain(32164)] = 101;
            lockCache[MenuItemOptions.ShowDomain(40958)] = 102;
            lockCache[MenuItemOptions.ShowDomain(31961)] = 102;
            lockCache[MenuItemOptions.ShowDomain(40967)] = 103;
            lockCache[MenuItemOptions.ShowDomain(31974)] = 103;
            lockCache[MenuItemOptions.ShowDomain(40974)] = 104;
            lockCache[MenuItemOptions.ShowDomain(32251)] = 104;
            lockCache[MenuItemOptions.ShowDomain(40983)] = 105;
            lockCache[MenuItemOptions.ShowDomain(32181)] = 105;
            lockCache[MenuItemOptions.ShowDomain(40990)] = 106;
            // Code 106 pairs 40990 with 33275. The nearby second arguments jump around (33275,
            // 31882, 32483), so each key's code has to be read from its own line.
            lockCache[MenuItemOptions.ShowDomain(33275)] = 106;
            lockCache[MenuItemOptions.ShowDomain(40997)] = 107;
            lockCache[MenuItemOptions.ShowDomain(31882)] = 107;
            lockCache[MenuItemOptions.ShowDomain(41004)] = 108;
            lockCache[MenuItemOptions.ShowDomain(32483)] = 108;
            lockCache[MenuItemOptions.ShowDomain(41011)] = 109;
            // The rising run pauses after 41011 (code 109) and starts again at 41018 for code 129.
            // This is the third time argument 32041 is written here.
            lockCache[MenuItemOptions.ShowDomain(32041)] = 109;
            // From code 110 to 127, each code gets a single key, all from arguments outside the
            // rising run. Four of these (111, 112, 117 and 125) repeat argument 32041, so under
            // equal strings they replace one another in line order.
            lockCache[MenuItemOptions.ShowDomain(33388)] = 110;
            lockCache[MenuItemOptions.ShowDomain(32041)] = 111;
            lockCache[MenuItemOptions.ShowDomain(32041)] = 112;
            lockCache[MenuItemOptions.ShowDomain(31526)] = 113;
            lockCache[MenuItemOptions.ShowDomain(31031)] = 114;
            lockCache[MenuItemOptions.ShowDomain(31830)] = 115;
            lockCache[MenuItemOptions.ShowDomain(32108)] = 116;
            lockCache[MenuItemOptions.ShowDomain(32041)] = 117;
            lockCache[MenuItemOptions.ShowDomain(31948)] = 118;
            // Codes 118 to 124 each have one key. Removing one of these lines leaves that code
            // with no key in the table. The paired codes above would still keep their second key
            // in that case.
            lockCache[MenuItemOptions.ShowDomain(32416)] = 119;
            lockCache[MenuItemOptions.ShowDomain(32272)] = 120;
            lockCache[MenuItemOptions.ShowDomain(32636)] = 121;
            lockCache[MenuItemOptions.ShowDomain(33740)] = 122;
            lockCache[MenuItemOptions.ShowDomain(31909)] = 123;
            lockCache[MenuItemOptions.ShowDomain(32561)] = 124;
            lockCache[MenuItemOptions.ShowDomain(32041)] = 125;
            lockCache[MenuItemOptions.ShowDomain(33853)] = 126;
            lockCache[MenuItemOptions.ShowDomain(33369)] = 127;
            // No line in this method writes 128; the codes jump from 127 to 129. Pairing starts
            // again with 41018, and from here to code 206 the run moves by 9 per code (41018,
            // 41027, 41036).
            lockCache[MenuItemOptions.ShowDomain(41018)] = 129;
            lockCache[MenuItemOptions.ShowDomain(31691)] = 129;
            lockCache[MenuItemOptions.ShowDomain(41027)] = 130;
            lockCache[MenuItemOptions.ShowDomain(31712)] = 130;
            lockCache[MenuItemOptions.ShowDomain(41036)] = 131;
            lockCache[MenuItemOptions.ShowDomain(31721)] = 131;
            lockCache[MenuItemOptions.ShowDomain(41045)] = 132;
            lockCache[MenuItemOptions.ShowDomain(31790)] = 132;
            lockCache[MenuItemOptions.ShowDomain(41054)] = 133;
            lockCache[MenuItemOptions.ShowDomain(31755)] = 133;
            lockCache[MenuItemOptions.ShowDomain(41063)] = 134;
            lockCache[MenuItemOptions.ShowDomain(32741)] = 134;
            lockCache[MenuItemOptions.ShowDomain(41072)] = 135;
            lockCache[MenuItemOptions.ShowDomain(31775)] = 135;
            lockCache[MenuItemOptions.ShowDomain(41081)] = 136;
            lockCache[MenuItemOptions.ShowDomain(32326)] = 136;
            lockCache[MenuItemOptions.ShowDomain(41090)] = 137;
            lockCache[MenuItemOptions.ShowDomain(32917)] = 137;
            lockCache[MenuItemOptions.ShowDomain(41099)] = 138;
            lockCache[MenuItemOptions.ShowDomain(32434)] = 138;
            lockCache[MenuItemOptions.ShowDomain(41108)] = 139;
            lockCache[MenuItemOptions.ShowDomain(31855)] = 139;
            lockCache[MenuItemOptions.ShowDomain(41117)] = 140;
            lockCache[MenuItemOptions.ShowDomain(32610)] = 140;
            lockCache[MenuItemOptions.ShowDomain(41126)] = 141;
            // This is the second use of argument 31129. If it yields the same string as on the
            // code 13 line, this write is the one that remains, and that string maps to 141.
            lockCache[MenuItemOptions.ShowDomain(31129)] = 141;
            lockCache[MenuItemOptions.ShowDomain(41135)] = 142;
            lockCache[MenuItemOptions.ShowDomain(32834)] = 142;
            lockCache[MenuItemOptions.ShowDomain(41144)] = 143;
            lockCache[MenuItemOptions.ShowDomain(32283)] = 143;
            lockCache[MenuItemOptions.ShowDomain(41153)] = 144;
            lockCache[MenuItemOptions.ShowDomain(32760)] = 144;
            lockCache[MenuItemOptions.ShowDomain(41162)] = 145;
            lockCache[MenuItemOptions.ShowDomain(32677)] = 145;
            lockCache[MenuItemOptions.ShowDomain(41171)] = 146;
            lockCache[MenuItemOptions.ShowDomain(32811)] = 146;
            lockCache[MenuItemOptions.ShowDomain(41180)] = 147;
            lockCache[MenuItemOptions.ShowDomain(32890)] = 147;
            lockCache[MenuItemOptions.ShowDomain(41189)] = 148;
            lockCache[MenuItemOptions.ShowDomain(32240)] = 148;
            lockCache[MenuItemOptions.ShowDomain(41198)] = 149;
            lockCache[MenuItemOptions.ShowDomain(32631)] = 149;
            lockCache[MenuItemOptions.ShowDomain(41207)] = 150;
            lockCache[MenuItemOptions.ShowDomain(32022)] = 150;
            lockCache[MenuItemOptions.ShowDomain(41216)] = 151;
            lockCache[MenuItemOptions.ShowDomain(31993)] = 151;
            lockCache[MenuItemOptions.ShowDomain(41225)] = 152;
            lockCache[MenuItemOptions.ShowDomain(32352)] = 152;
            lockCache[MenuItemOptions.ShowDomain(41234)] = 153;
            lockCache[MenuItemOptions.ShowDomain(32587)] = 153;
            lockCache[MenuItemOptions.ShowDomain(41243)] = 154;
            lockCache[MenuItemOptions.ShowDomain(32488)] = 154;
            lockCache[MenuItemOptions.ShowDomain(41252)] = 155;
            lockCache[MenuItemOptions.ShowDomain(32135)] = 155;
            lockCache[MenuItemOptions.ShowDomain(41261)] = 156;
            lockCache[MenuItemOptions.ShowDomain(32707)] = 156;
            lockCache[MenuItemOptions.ShowDomain(41270)] = 157;
            lockCache[MenuItemOptions.ShowDomain(32662)] = 157;
            lockCache[MenuItemOptions.ShowDomain(41279)] = 158;
            lockCache[MenuItemOptions.ShowDomain(32784)] = 158;
            lockCache[MenuItemOptions.ShowDomain(41288)] = 159;
            lockCache[MenuItemOptions.ShowDomain(32204)] = 159;
            lockCache[MenuItemOptions.ShowDomain(41297)] = 160;
            lockCache[MenuItemOptions.ShowDomain(32991)] = 160;
            // The rising run jumps from 41297 to 41315, twice its usual step in this stretch. The
            // gap only changes which strings become keys; the codes stay consecutive, with 160
            // followed by 161.
            lockCache[MenuItemOptions.ShowDomain(41315)] = 161;
            lockCache[MenuItemOptions.ShowDomain(32949)] = 161;
            lockCache[MenuItemOptions.ShowDomain(41324)] = 162;
            lockCache[MenuItemOptions.ShowDomain(33015)] = 162;
            lockCache[MenuItemOptions.ShowDomain(41333)] = 163;
            lockCache[MenuItemOptions.ShowDomain(32972)] = 163;
            lockCache[MenuItemOptions.ShowDomain(41342)] = 164;
            lockCache[MenuItemOptions.ShowDomain(33004)] = 164;
            lockCache[MenuItemOptions.ShowDomain(41351)] = 165;
            lockCache[MenuItemOptions.ShowDomain(32429)] = 165;
            lockCache[MenuItemOptions.ShowDomain(41360)] = 166;
            lockCache[MenuItemOptions.ShowDomain(33028)] = 166;
            lockCache[MenuItemOptions.ShowDomain(41369)] = 167;
            lockCache[MenuItemOptions.ShowDomain(33100)] = 167;
            lockCache[MenuItemOptions.ShowDomain(41378)] = 168;
            lockCache[MenuItemOptions.ShowDomain(33045)] = 168;
            lockCache[MenuItemOptions.ShowDomain(41387)] = 169;
            lockCache[MenuItemOptions.ShowDomain(33058)] = 169;
            lockCache[MenuItemOptions.ShowDomain(41396)] = 170;
            lockCache[MenuItemOptions.ShowDomain(33081)] = 170;
            lockCache[MenuItemOptions.ShowDomain(41405)] = 171;
            lockCache[MenuItemOptions.ShowDomain(33168)] = 171;
            lockCache[MenuItemOptions.ShowDomain(41414)] = 172;
            lockCache[MenuItemOptions.ShowDomain(33113)] = 172;
            lockCache[MenuItemOptions.ShowDomain(41423)] = 173;
            lockCache[MenuItemOptions.ShowDomain(33126)] = 173;
            lockCache[MenuItemOptions.ShowDomain(41432)] = 174;
            lockCache[MenuItemOptions.ShowDomain(33149)] = 174;
            lockCache[MenuItemOptions.ShowDomain(41441)] = 175;
            lockCache[MenuItemOptions.ShowDomain(32655)] = 175;
            lockCache[MenuItemOptions.ShowDomain(41450)] = 176;
            lockCache[MenuItemOptions.ShowDomain(33181)] = 176;
            lockCache[MenuItemOptions.ShowDomain(41459)] = 177;
            lockCache[MenuItemOptions.ShowDomain(33249)] = 177;
            lockCache[MenuItemOptions.ShowDomain(41468)] = 178;
            lockCache[MenuItemOptions.ShowDomain(33194)] = 178;
            lockCache[MenuItemOptions.ShowDomain(41477)] = 179;
            // Trace: ShowDomain(41477) and ShowDomain(33207) both map to 179. Every pair in this
            // part has one argument from the 41xxx run and one from the 32xxx–33xxx range.
            lockCache[MenuItemOptions.ShowDomain(33207)] = 179;
            lockCache[MenuItemOptions.ShowDomain(41486)] = 180;
            lockCache[MenuItemOptions.ShowDomain(33262)] = 180;
            lockCache[MenuItemOptions.ShowDomain(41495)] = 181;
            lockCache[MenuItemOptions.ShowDomain(33230)] = 181;
            lockCache[MenuItemOptions.ShowDomain(41504)] = 182;
            lockCache[MenuItemOptions.ShowDomain(32873)] = 182;
            lockCache[MenuItemOptions.ShowDomain(41513)] = 183;
            lockCache[MenuItemOptions.ShowDomain(32470)] = 183;
            lockCache[MenuItemOptions.ShowDomain(41522)] = 184;
            lockCache[MenuItemOptions.ShowDomain(33343)] = 184;
            lockCache[MenuItemOptions.ShowDomain(41531)] = 185;
            lockCache[MenuItemOptions.ShowDomain(33288)] = 185;
            lockCache[MenuItemOptions.ShowDomain(41540)] = 186;
            lockCache[MenuItemOptions.ShowDomain(33301)] = 186;
            lockCache[MenuItemOptions.ShowDomain(41549)] = 187;
            lockCache[MenuItemOptions.ShowDomain(33324)] = 187;
            lockCache[MenuItemOptions.ShowDomain(41558)] = 188;
            lockCache[MenuItemOptions.ShowDomain(33356)] = 188;
            lockCache[MenuItemOptions.ShowDomain(41567)] = 189;
            lockCache[MenuItemOptions.ShowDomain(32696)] = 189;
            lockCache[MenuItemOptions.ShowDomain(41576)] = 190;
            lockCache[MenuItemOptions.ShowDomain(32566)] = 190;
            lockCache[MenuItemOptions.ShowDomain(41585)] = 191;
            lockCache[MenuItemOptions.ShowDomain(33456)] = 191;
            lockCache[MenuItemOptions.ShowDomain(41594)] = 192;
            lockCache[MenuItemOptions.ShowDomain(33401)] = 192;
            lockCache[MenuItemOptions.ShowDomain(41603)] = 193;
            lockCache[MenuItemOptions.ShowDomain(33414)] = 193;
            lockCache[MenuItemOptions.ShowDomain(41612)] = 194;
            lockCache[MenuItemOptions.ShowDomain(33480)] = 194;
            lockCache[MenuItemOptions.ShowDomain(41621)] = 195;
            lockCache[MenuItemOptions.ShowDomain(33437)] = 195;
            lockCache[MenuItemOptions.ShowDomain(41630)] = 196;
            lockCache[MenuItemOptions.ShowDomain(33469)] = 196;
            lockCache[MenuItemOptions.ShowDomain(41639)] = 197;
            lockCache[MenuItemOptions.ShowDomain(32513)] = 197;
            lockCache[MenuItemOptions.ShowDomain(41648)] = 198;
            lockCache[MenuItemOptions.ShowDomain(33493)] = 198;
            lockCache[MenuItemOptions.ShowDomain(41657)] = 199;
            lockCache[MenuItemOptions.ShowDomain(33565)] = 199;
            lockCache[MenuItemOptions.ShowDomain(41666)] = 200;
            lockCache[MenuItemOptions.ShowDomain(33510)] = 200;
            lockCache[MenuItemOptions.ShowDomain(41675)] = 201;
            lockCache[MenuItemOptions.ShowDomain(33523)] = 201;
            lockCache[MenuItemOptions.ShowDomain(41684)] = 202;
            lockCache[MenuItemOptions.ShowDomain(33546)] = 202;
            lockCache[MenuItemOptions.ShowDomain(41693)] = 203;
            lockCache[MenuItemOptions.ShowDomain(33633)] = 203;
            lockCache[MenuItemOptions.ShowDomain(41702)] = 204;
            lockCache[MenuItemOptions.ShowDomain(33578)] = 204;
            lockCache[MenuItemOptions.ShowDomain(41711)] = 205;
            lockCache[MenuItemOptions.ShowDomain(33591)] = 205;
            lockCache[MenuItemOptions.ShowDomain(41720)] = 206;
            lockCache[MenuItemOptions.ShowDomain(33614)] = 206;
            // Code 207 gets a single key. The run goes straight from 41720 (code 206) to 41729
            // (code 208), so the next first key belongs to 208, not 207.
            lockCache[MenuItemOptions.ShowDomain(32866)] = 207;
            lockCache[MenuItemOptions.ShowDomain(41729)] = 208;
            lockCache[MenuItemOptions.ShowDomain(33646)] = 208;
            lockCache[MenuItemOptions.ShowDomain(41738)] = 209;
            lockCache[MenuItemOptions.ShowDomain(33714)] = 209;
            lockCache[MenuItemOptions.ShowDomain(41747)] = 210;
            lockCache[MenuItemOptions.ShowDomain(33659)] = 210;
            lockCache[MenuItemOptions.ShowDomain(41756)] = 211;
            lockCache[MenuItemOptions.ShowDomain(33672)] = 211;
            lockCache[MenuItemOptions.ShowDomain(41765)] = 212;
            lockCache[MenuItemOptions.ShowDomain(33727)] = 212;
            lockCache[MenuItemOptions.ShowDomain(41774)] = 213;
            lockCache[MenuItemOptions.ShowDomain(33695)] = 213;
            lockCache[MenuItemOptions.ShowDomain(41783)] = 214;
            lockCache[MenuItemOptions.ShowDomain(32728)] = 214;
            // Code 215 pairs 41792 with 32548. From code 208 on, each run argument is 9 above the
            // previous one (41729, 41738, 41747 and so on), up to 41846.
            lockCache[MenuItemOptions.ShowDomain(41792)] = 215;
            lockCache[MenuItemOptions.ShowDomain(32548)] = 215;
            lockCache[MenuItemOptions.ShowDomain(41801)] = 216;
            lockCache[MenuItemOptions.ShowDomain(33808)] = 216;
            lockCache[MenuItemOptions.ShowDomain(41810)] = 217;
            lockCache[MenuItemOptions.ShowDomain(33753)] = 217;
            lockCache[MenuItemOptions.ShowDomain(41819)] = 218;
            lockCache[MenuItemOptions.ShowDomain(33766)] = 218;
            lockCache[MenuItemOptions.ShowDomain(41828)] = 219;
            lockCache[MenuItemOptions.ShowDomain(33789)] = 219;
            lockCache[MenuItemOptions.ShowDomain(41837)] = 220;
            lockCache[MenuItemOptions.ShowDomain(33821)] = 220;
            lockCache[MenuItemOptions.ShowDomain(41846)] = 221;
            // Code 221 is the last pair, and 41846 ends the rising run. The line after it adds one
            // more single key.
            lockCache[MenuItemOptions.ShowDomain(32773)] = 221;
            // The last write gives code 222, the highest value, a single key. When the method
            // returns, lockCache holds the complete table, in which every stored value is an
            // integer from 0 to 222, except 128.
            lockCache[MenuItemOptions.ShowDomain(33834)] = 222;
        }
    }
}
