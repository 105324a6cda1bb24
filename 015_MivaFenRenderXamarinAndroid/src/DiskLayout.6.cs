/*
 * Builds two static tables in DiskLayout that map strings to integer codes. Each table is filled
 * by its own private static method, which creates a new Dictionary and assigns the codes 0 through
 * 222 in line order to the keys PageTable.ListMemory returns for integer arguments. PrintCondition
 * fills nodeList and DeleteIcon fills variableAvailable, using the same arguments in the same
 * order except at code 140. Every entry is written through the indexer, so a key produced more
 * than once keeps the last code written to it instead of raising an exception. Each call replaces
 * the table with a fresh one rather than adding to the old one.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class DiskLayout: WindowCollection
    {
        /// <summary>
        /// Rebuilds nodeList from scratch and returns nothing; the table is the only result. Each
        /// key comes from PageTable.ListMemory, and each value is the literal code on the same
        /// line. Codes follow the order of the lines, not the order of the arguments: 31807 sits at
        /// code 7, between 31012 and 31052. Moving a line therefore leaves its code unchanged,
        /// unless its key is written more than once, where the last line decides the code.
        /// </summary>
        private static void PrintCondition()
        {
            // The new dictionary goes into the static field before any entry is added. If a later
            // line throws, nodeList is left holding the partly filled table rather than its
            // earlier contents. Dictionary's indexer throws on a null key, so a null result from
            // PageTable.ListMemory would stop the fill at that line.
            nodeList = new Dictionary<string, int>();
            // Each line has the form table[key] = code, and the indexer adds or overwrites rather
            // than rejecting an existing key as Add would. This keeps the method running when two
            // arguments yield equal strings, but the earlier code for that key is silently lost.
            nodeList[PageTable.ListMemory(30922)] = 0;
            nodeList[PageTable.ListMemory(30933)] = 1;
            nodeList[PageTable.ListMemory(30946)] = 2;
            nodeList[PageTable.ListMemory(30963)] = 3;
            nodeList[PageTable.ListMemory(30984)] = 4;
            nodeList[PageTable.ListMemory(30997)] = 5;
            nodeList[PageTable.ListMemory(31012)] = 6;
            nodeList[PageTable.ListMemory(31807)] = 7;
            nodeList[PageTable.ListMemory(31052)] = 8;
            nodeList[PageTable.ListMemory(31071)] = 9;
            nodeList[PageTable.ListMemory(31092)] = 10;
            nodeList[PageTable.ListMemory(31109)] = 11;
            nodeList[PageTable.ListMemory(31118)] = 12;
            nodeList[PageTable.ListMemory(31129)] = 13;
            nodeList[PageTable.ListMemory(31142)] = 14;
            nodeList[PageTable.ListMemory(31155)] = 15;
            nodeList[PageTable.ListMemory(31166)] = 16;
            nodeList[PageTable.ListMemory(31175)] = 17;
            nodeList[PageTable.ListMemory(31182)] = 18;
            nodeList[PageTable.ListMemory(31189)] = 19;
            nodeList[PageTable.ListMemory(31200)] = 20;
            nodeList[PageTable.ListMemory(31209)] = 21;
            nodeList[PageTable.ListMemory(31218)] = 22;
            nodeList[PageTable.ListMemory(31225)] = 23;
            nodeList[PageTable.ListMemory(31236)] = 24;
            nodeList[PageTable.ListMemory(31247)] = 25;
            nodeList[PageTable.ListMemory(31256)] = 26;
            nodeList[PageTable.ListMemory(31267)] = 27;
            nodeList[PageTable.ListMemory(31286)] = 28;
            nodeList[PageTable.ListMemory(31295)] = 29;
            nodeList[PageTable.ListMemory(31306)] = 30;
            nodeList[PageTable.ListMemory(31321)] = 31;
            nodeList[PageTable.ListMemory(31338)] = 32;
            nodeList[PageTable.ListMemory(31343)] = 33;
            nodeList[PageTable.ListMemory(31346)] = 34;
            nodeList[PageTable.ListMemory(31349)] = 35;
            nodeList[PageTable.ListMemory(31352)] = 36;
            nodeList[PageTable.ListMemory(31355)] = 37;
            nodeList[PageTable.ListMemory(31358)] = 38;
            nodeList[PageTable.ListMemory(31361)] = 39;
            // The arguments need not be large or close together. Here 166 gets code 40, and 163
            // gets code 54 further down, among five-digit arguments; each string is used exactly
            // as ListMemory returns it.
            nodeList[PageTable.ListMemory(166)] = 40;
            nodeList[PageTable.ListMemory(31364)] = 41;
            nodeList[PageTable.ListMemory(31367)] = 42;
            nodeList[PageTable.ListMemory(31370)] = 43;
            nodeList[PageTable.ListMemory(31373)] = 44;
            nodeList[PageTable.ListMemory(31376)] = 45;
            nodeList[PageTable.ListMemory(31379)] = 46;
            nodeList[PageTable.ListMemory(31382)] = 47;
            nodeList[PageTable.ListMemory(31385)] = 48;
            nodeList[PageTable.ListMemory(31388)] = 49;
            nodeList[PageTable.ListMemory(31391)] = 50;
            nodeList[PageTable.ListMemory(31394)] = 51;
            nodeList[PageTable.ListMemory(31397)] = 52;
            nodeList[PageTable.ListMemory(31400)] = 53;
            nodeList[PageTable.ListMemory(163)] = 54;
            nodeList[PageTable.ListMemory(31403)] = 55;
            nodeList[PageTable.ListMemory(31406)] = 56;
            nodeList[PageTable.ListMemory(31409)] = 57;
            nodeList[PageTable.ListMemory(31412)] = 58;
            nodeList[PageTable.ListMemory(31415)] = 59;
            nodeList[PageTable.ListMemory(31438)] = 60;
            nodeList[PageTable.ListMemory(31457)] = 61;
            nodeList[PageTable.ListMemory(31482)] = 62;
            nodeList[PageTable.ListMemory(31505)] = 63;
            nodeList[PageTable.ListMemory(32229)] = 64;
            nodeList[PageTable.ListMemory(31545)] = 65;
            nodeList[PageTable.ListMemory(31548)] = 66;
            nodeList[PageTable.ListMemory(31551)] = 67;
            nodeList[PageTable.ListMemory(31554)] = 68;
            nodeList[PageTable.ListMemory(31557)] = 69;
            nodeList[PageTable.ListMemory(31560)] = 70;
            nodeList[PageTable.ListMemory(31563)] = 71;
            nodeList[PageTable.ListMemory(31566)] = 72;
            nodeList[PageTable.ListMemory(31569)] = 73;
            nodeList[PageTable.ListMemory(31572)] = 74;
            nodeList[PageTable.ListMemory(31575)] = 75;
            nodeList[PageTable.ListMemory(31578)] = 76;
            nodeList[PageTable.ListMemory(31581)] = 77;
            nodeList[PageTable.ListMemory(31584)] = 78;
            nodeList[PageTable.ListMemory(31587)] = 79;
            nodeList[PageTable.ListMemory(31590)] = 80;
            nodeList[PageTable.ListMemory(31593)] = 81;
            nodeList[PageTable.ListMemory(31596)] = 82;
            nodeList[PageTable.ListMemory(31599)] = 83;
            nodeList[PageTable.ListMemory(31602)] = 84;
            nodeList[PageTable.ListMemory(31605)] = 85;
            nodeList[PageTable.ListMemory(31608)] = 86;
            nodeList[PageTable.ListMemory(31611)] = 87;
            nodeList[PageTable.ListMemory(31614)] = 88;
            nodeList[PageTable.ListMemory(31617)] = 89;
            nodeList[PageTable.ListMemory(31620)] = 90;
            nodeList[PageTable.ListMemory(31623)] = 91;
            nodeList[PageTable.ListMemory(31642)] = 92;
            nodeList[PageTable.ListMemory(31649)] = 93;
            nodeList[PageTable.ListMemory(31670)] = 94;
            // Argument 32041 first appears here with code 95 and returns at codes 97, 109, 111,
            // 112, 117 and 125. If ListMemory returns equal strings for equal arguments, each of
            // those writes replaces the one before. The key then ends at 125, and looking it up
            // can never give 95, 97, 109, 111, 112 or 117.
            nodeList[PageTable.ListMemory(32041)] = 95;
            // 38015 is the largest argument in either table, yet it sits at code 96 with no
            // ordering role. The code comes from the literal on this line, not from the argument's
            // size.
            nodeList[PageTable.ListMemory(38015)] = 96;
            // Second write for the 32041 key: the 95 stored two lines above is replaced by 97,
            // which lasts only until the next write at code 109.
            nodeList[PageTable.ListMemory(32041)] = 97;
            nodeList[PageTable.ListMemory(32054)] = 98;
            nodeList[PageTable.ListMemory(31762)] = 99;
            nodeList[PageTable.ListMemory(32083)] = 100;
            nodeList[PageTable.ListMemory(32164)] = 101;
            nodeList[PageTable.ListMemory(31961)] = 102;
            nodeList[PageTable.ListMemory(31974)] = 103;
            nodeList[PageTable.ListMemory(32251)] = 104;
            nodeList[PageTable.ListMemory(32181)] = 105;
            nodeList[PageTable.ListMemory(33275)] = 106;
            nodeList[PageTable.ListMemory(31882)] = 107;
            nodeList[PageTable.ListMemory(32483)] = 108;
            // Third write for 32041: the key now maps to 109. Codes 111 and 112 below overwrite it
            // again straight away.
            nodeList[PageTable.ListMemory(32041)] = 109;
            nodeList[PageTable.ListMemory(33388)] = 110;
            nodeList[PageTable.ListMemory(32041)] = 111;
            nodeList[PageTable.ListMemory(32041)] = 112;
            // The code for each line counts up by one from the line before, so adding an entry in
            // the middle means renumbering every later code. Appending after 222 keeps the
            // existing codes as they are.
            nodeList[PageTable.ListMemory(31526)] = 113;
            nodeList[PageTable.ListMemory(31031)] = 114;
            nodeList[PageTable.ListMemory(31830)] = 115;
            nodeList[PageTable.ListMemory(32108)] = 116;
            nodeList[PageTable.ListMemory(32041)] = 117;
            nodeList[PageTable.ListMemory(31948)] = 118;
            nodeList[PageTable.ListMemory(32416)] = 119;
            nodeList[PageTable.ListMemory(32272)] = 120;
            nodeList[PageTable.ListMemory(32636)] = 121;
            nodeList[PageTable.ListMemory(33740)] = 122;
            nodeList[PageTable.ListMemory(31909)] = 123;
            nodeList[PageTable.ListMemory(32561)] = 124;
            // Last write for 32041 in this table. If that argument always yields the same string,
            // lookups for that key give 125 from here on.
            nodeList[PageTable.ListMemory(32041)] = 125;
            nodeList[PageTable.ListMemory(33853)] = 126;
            nodeList[PageTable.ListMemory(33369)] = 127;
            nodeList[PageTable.ListMemory(31691)] = 128;
            nodeList[PageTable.ListMemory(31712)] = 129;
            nodeList[PageTable.ListMemory(31721)] = 130;
            nodeList[PageTable.ListMemory(31790)] = 131;
            nodeList[PageTable.ListMemory(31755)] = 132;
            nodeList[PageTable.ListMemory(32741)] = 133;
            nodeList[PageTable.ListMemory(31775)] = 134;
            nodeList[PageTable.ListMemory(32326)] = 135;
            nodeList[PageTable.ListMemory(32917)] = 136;
            nodeList[PageTable.ListMemory(32434)] = 137;
            nodeList[PageTable.ListMemory(31855)] = 138;
            nodeList[PageTable.ListMemory(32610)] = 139;
            // Argument 32855 gets code 140 here. In DeleteIcon the same code is given to argument
            // 31129 instead, so the two tables differ at this entry. Any code that reads both
            // tables for the same key may get different answers there.
            nodeList[PageTable.ListMemory(32855)] = 140;
            nodeList[PageTable.ListMemory(32834)] = 141;
            nodeList[PageTable.ListMemory(32283)] = 142;
            nodeList[PageTable.ListMemory(32760)] = 143;
            nodeList[PageTable.ListMemory(32677)] = 144;
            nodeList[PageTable.ListMemory(32811)] = 145;
            nodeList[PageTable.ListMemory(32890)] = 146;
            nodeList[PageTable.ListMemory(32240)] = 147;
            nodeList[PageTable.ListMemory(32631)] = 148;
            nodeList[PageTable.ListMemory(32022)] = 149;
            nodeList[PageTable.ListMemory(31993)] = 150;
            nodeList[PageTable.ListMemory(32352)] = 151;
            nodeList[PageTable.ListMemory(32587)] = 152;
            nodeList[PageTable.ListMemory(32488)] = 153;
            nodeList[PageTable.ListMemory(32135)] = 154;
            nodeList[PageTable.ListMemory(32707)] = 155;
            nodeList[PageTable.ListMemory(32662)] = 156;
            nodeList[PageTable.ListMemory(32784)] = 157;
            nodeList[PageTable.ListMemory(32204)] = 158;
            nodeList[PageTable.ListMemory(32991)] = 159;
            nodeList[PageTable.ListMemory(32936)] = 160;
            nodeList[PageTable.ListMemory(32949)] = 161;
            nodeList[PageTable.ListMemory(33015)] = 162;
            nodeList[PageTable.ListMemory(32972)] = 163;
            nodeList[PageTable.ListMemory(33004)] = 164;
            nodeList[PageTable.ListMemory(32429)] = 165;
            nodeList[PageTable.ListMemory(33028)] = 166;
            nodeList[PageTable.ListMemory(33100)] = 167;
            nodeList[PageTable.ListMemory(33045)] = 168;
            nodeList[PageTable.ListMemory(33058)] = 169;
            nodeList[PageTable.ListMemory(33081)] = 170;
            nodeList[PageTable.ListMemory(33168)] = 171;
            nodeList[PageTable.ListMemory(33113)] = 172;
            nodeList[PageTable.ListMemory(33126)] = 173;
            nodeList[PageTable.ListMemory(33149)] = 174;
            nodeList[PageTable.ListMemory(32655)] = 175;
            nodeList[PageTable.ListMemory(33181)] = 176;
            nodeList[PageTable.ListMemory(33249)] = 177;
            nodeList[PageTable.ListMemory(33194)] = 178;
            nodeList[PageTable.ListMemory(33207)] = 179;
            nodeList[PageTable.ListMemory(33262)] = 180;
            nodeList[PageTable.ListMemory(33230)] = 181;
            nodeList[PageTable.ListMemory(32873)] = 182;
            nodeList[PageTable.ListMemory(32470)] = 183;
            nodeList[PageTable.ListMemory(33343)] = 184;
            nodeList[PageTable.ListMemory(33288)] = 185;
            nodeList[PageTable.ListMemory(33301)] = 186;
            nodeList[PageTable.ListMemory(33324)] = 187;
            nodeList[PageTable.ListMemory(33356)] = 188;
            nodeList[PageTable.ListMemory(32696)] = 189;
            nodeList[PageTable.ListMemory(32566)] = 190;
            nodeList[PageTable.ListMemory(33456)] = 191;
            nodeList[PageTable.ListMemory(33401)] = 192;
            nodeList[PageTable.ListMemory(33414)] = 193;
            nodeList[PageTable.ListMemory(33480)] = 194;
            nodeList[PageTable.ListMemory(33437)] = 195;
            nodeList[PageTable.ListMemory(33469)] = 196;
            nodeList[PageTable.ListMemory(32513)] = 197;
            nodeList[PageTable.ListMemory(33493)] = 198;
            nodeList[PageTable.ListMemory(33565)] = 199;
            nodeList[PageTable.ListMemory(33510)] = 200;
            nodeList[PageTable.ListMemory(33523)] = 201;
            nodeList[PageTable.ListMemory(33546)] = 202;
            nodeList[PageTable.ListMemory(33633)] = 203;
            nodeList[PageTable.ListMemory(33578)] = 204;
            nodeList[PageTable.ListMemory(33591)] = 205;
            nodeList[PageTable.ListMemory(33614)] = 206;
            nodeList[PageTable.ListMemory(32866)] = 207;
            nodeList[PageTable.ListMemory(33646)] = 208;
            nodeList[PageTable.ListMemory(33714)] = 209;
            nodeList[PageTable.ListMemory(33659)] = 210;
            nodeList[PageTable.ListMemory(33672)] = 211;
            nodeList[PageTable.ListMemory(33727)] = 212;
            nodeList[PageTable.ListMemory(33695)] = 213;
            nodeList[PageTable.ListMemory(32728)] = 214;
            nodeList[PageTable.ListMemory(32548)] = 215;
            nodeList[PageTable.ListMemory(33808)] = 216;
            nodeList[PageTable.ListMemory(33753)] = 217;
            nodeList[PageTable.ListMemory(33766)] = 218;
            nodeList[PageTable.ListMemory(33789)] = 219;
            nodeList[PageTable.ListMemory(33821)] = 220;
            nodeList[PageTable.ListMemory(32773)] = 221;
            // Final entry, code 222. The table holds at most 223 entries, and fewer whenever keys
            // repeat; with the repeated 32041 alone it holds at most 217 distinct keys. Codes run
            // from 0 to 222 with no gaps in what is written, but not every code can be reached by
            // lookup.
            nodeList[PageTable.ListMemory(33834)] = 222;
        }
        /// <summary>
        /// Rebuilds variableAvailable in the same way PrintCondition rebuilds nodeList, using a
        /// separate dictionary object. Changing an entry in one table does not change the other.
        /// Keeping them in step means editing both methods.
        /// </summary>
        private static void DeleteIcon()
        {
            // As in PrintCondition, the empty dictionary is stored before it is filled. A throw
            // from the indexer or from PageTable.ListMemory partway through leaves
            // variableAvailable holding only the entries written so far.
            variableAvailable = new Dictionary<string, int>();
            // The first line of this table uses the same argument and code as the first line of
            // nodeList. The two sequences run the same way down to code 139.
            variableAvailable[PageTable.ListMemory(30922)] = 0;
            variableAvailable[PageTable.ListMemory(30933)] = 1;
            variableAvailable[PageTable.ListMemory(30946)] = 2;
            variableAvailable[PageTable.ListMemory(30963)] = 3;
            variableAvailable[PageTable.ListMemory(30984)] = 4;
            variableAvailable[PageTable.ListMemory(30997)] = 5;
            variableAvailable[PageTable.ListMemory(31012)] = 6;
            variableAvailable[PageTable.ListMemory(31807)] = 7;
            variableAvailable[PageTable.ListMemory(31052)] = 8;
            variableAvailable[PageTable.ListMemory(31071)] = 9;
            variableAvailable[PageTable.ListMemory(31092)] = 10;
            variableAvailable[PageTable.ListMemory(31109)] = 11;
            variableAvailable[PageTable.ListMemory(31118)] = 12;
            // Argument 31129 is written here with code 13, and again further down with code 140.
            // Under the indexer's overwrite rule, the later write wins, so in this table the key
            // ends at 140 rather than 13.
            variableAvailable[PageTable.ListMemory(31129)] = 13;
            variableAvailable[PageTable.ListMemory(31142)] = 14;
            variableAvailable[PageTable.ListMemory(31155)] = 15;
            variableAvailable[PageTable.ListMemory(31166)] = 16;
            variableAvailable[PageTable.ListMemory(31175)] = 17;
            variableAvailable[PageTable.ListMemory(31182)] = 18;
            variableAvailable[PageTable.ListMemory(31189)] = 19;
            variableAvailable[PageTable.ListMemory(31200)] = 20;
            variableAvailable[PageTable.ListMemory(31209)] = 21;
            variableAvailable[PageTable.ListMemory(31218)] = 22;
            variableAvailable[PageTable.ListMemory(31225)] = 23;
            variableAvailable[PageTable.ListMemory(31236)] = 24;
            variableAvailable[PageTable.ListMemory(31247)] = 25;
            variableAvailable[PageTable.ListMemory(31256)] = 26;
            variableAvailable[PageTable.ListMemory(31267)] = 27;
            variableAvailable[PageTable.ListMemory(31286)] = 28;
            variableAvailable[PageTable.ListMemory(31295)] = 29;
            variableAvailable[PageTable.ListMemory(31306)] = 30;
            variableAvailable[PageTable.ListMemory(31321)] = 31;
            variableAvailable[PageTable.ListMemory(31338)] = 32;
            variableAvailable[PageTable.ListMemory(31343)] = 33;
            variableAvailable[PageTable.ListMemory(31346)] = 34;
            variableAvailable[PageTable.ListMemory(31349)] = 35;
            variableAvailable[PageTable.ListMemory(31352)] = 36;
            variableAvailable[PageTable.ListMemory(31355)] = 37;
            variableAvailable[PageTable.ListMemory(31358)] = 38;
            variableAvailable[PageTable.ListMemory(31361)] = 39;
            // Same small argument as in nodeList, with the same code 40. The two tables agree
            // here.
            variableAvailable[PageTable.ListMemory(166)] = 40;
            variableAvailable[PageTable.ListMemory(31364)] = 41;
            variableAvailable[PageTable.ListMemory(31367)] = 42;
            variableAvailable[PageTable.ListMemory(31370)] = 43;
            variableAvailable[PageTable.ListMemory(31373)] = 44;
            variableAvailable[PageTable.ListMemory(31376)] = 45;
            variableAvailable[PageTable.ListMemory(31379)] = 46;
            variableAvailable[PageTable.ListMemory(31382)] = 47;
            variableAvailable[PageTable.ListMemory(31385)] = 48;
            variableAvailable[PageTable.ListMemory(31388)] = 49;
            variableAvailable[PageTable.ListMemory(31391)] = 50;
            variableAvailable[PageTable.ListMemory(31394)] = 51;
            variableAvailable[PageTable.ListMemory(31397)] = 52;
            variableAvailable[PageTable.ListMemory(31400)] = 53;
            variableAvailable[PageTable.ListMemory(163)] = 54;
            variableAvailable[PageTable.ListMemory(31403)] = 55;
            variableAvailable[PageTable.ListMemory(31406)] = 56;
            variableAvailable[PageTable.ListMemory(31409)] = 57;
            variableAvailable[PageTable.ListMemory(31412)] = 58;
            variableAvailable[PageTable.ListMemory(31415)] = 59;
            variableAvailable[PageTable.ListMemory(31438)] = 60;
            variableAvailable[PageTable.ListMemory(31457)] = 61;
            variableAvailable[PageTable.ListMemory(31482)] = 62;
            variableAvailable[PageTable.ListMemory(31505)] = 63;
            variableAvailable[PageTable.ListMemory(32229)] = 64;
            variableAvailable[PageTable.ListMemory(31545)] = 65;
            variableAvailable[PageTable.ListMemory(31548)] = 66;
            variableAvailable[PageTable.ListMemory(31551)] = 67;
            variableAvailable[PageTable.ListMemory(31554)] = 68;
            variableAvailable[PageTable.ListMemory(31557)] = 69;
            variableAvailable[PageTable.ListMemory(31560)] = 70;
            variableAvailable[PageTable.ListMemory(31563)] = 71;
            variableAvailable[PageTable.ListMemory(31566)] = 72;
            variableAvailable[PageTable.ListMemory(31569)] = 73;
            variableAvailable[PageTable.ListMemory(31572)] = 74;
            variableAvailable[PageTable.ListMemory(31575)] = 75;
            variableAvailable[PageTable.ListMemory(31578)] = 76;
            variableAvailable[PageTable.ListMemory(31581)] = 77;
            variableAvailable[PageTable.ListMemory(31584)] = 78;
            variableAvailable[PageTable.ListMemory(31587)] = 79;
            variableAvailable[PageTable.ListMemory(31590)] = 80;
            variableAvailable[PageTable.ListMemory(31593)] = 81;
            variableAvailable[PageTable.ListMemory(31596)] = 82;
            variableAvailable[PageTable.ListMemory(31599)] = 83;
            variableAvailable[PageTable.ListMemory(31602)] = 84;
            variableAvailable[PageTable.ListMemory(31605)] = 85;
            variableAvailable[PageTable.ListMemory(31608)] = 86;
            variableAvailable[PageTable.ListMemory(31611)] = 87;
            variableAvailable[PageTable.ListMemory(31614)] = 88;
            variableAvailable[PageTable.ListMemory(31617)] = 89;
            variableAvailable[PageTable.ListMemory(31620)] = 90;
            variableAvailable[PageTable.ListMemory(31623)] = 91;
            variableAvailable[PageTable.ListMemory(31642)] = 92;
            variableAvailable[PageTable.ListMemory(31649)] = 93;
            variableAvailable[PageTable.ListMemory(31670)] = 94;
            // Argument 32041 repeats through this table at the same codes as in nodeList: 95, 97,
            // 109, 111, 112, 117 and 125. Worked through in order, each write replaces the last,
            // leaving 125.
            variableAvailable[PageTable.ListMemory(32041)] = 95;
            variableAvailable[PageTable.ListMemory(38015)] = 96;
            variableAvailable[PageTable.ListMemory(32041)] = 97;
            variableAvailable[PageTable.ListMemory(32054)] = 98;
            variableAvailable[PageTable.ListMemory(31762)] = 99;
            variableAvailable[PageTable.ListMemory(32083)] = 100;
            variableAvailable[PageTable.ListMemory(32164)] = 101;
            variableAvailable[PageTable.ListMemory(31961)] = 102;
            variableAvailable[PageTable.ListMemory(31974)] = 103;
            variableAvailable[PageTable.ListMemory(32251)] = 104;
            variableAvailable[PageTable.ListMemory(32181)] = 105;
            variableAvailable[PageTable.ListMemory(33275)] = 106;
            variableAvailable[PageTable.ListMemory(31882)] = 107;
            variableAvailable[PageTable.ListMemory(32483)] = 108;
            variableAvailable[PageTable.ListMemory(32041)] = 109;
            variableAvailable[PageTable.ListMemory(33388)] = 110;
            variableAvailable[PageTable.ListMemory(32041)] = 111;
            variableAvailable[PageTable.ListMemory(32041)] = 112;
            variableAvailable[PageTable.ListMemory(31526)] = 113;
            variableAvailable[PageTable.ListMemory(31031)] = 114;
            variableAvailable[PageTable.ListMemory(31830)] = 115;
            variableAvailable[PageTable.ListMemory(32108)] = 116;
            variableAvailable[PageTable.ListMemory(32041)] = 117;
            variableAvailable[PageTable.ListMemory(31948)] = 118;
            variableAvailable[PageTable.ListMemory(32416)] = 119;
            variableAvailable[PageTable.ListMemory(32272)] = 120;
            variableAvailable[PageTable.ListMemory(32636)] = 121;
            variableAvailable[PageTable.ListMemory(33740)] = 122;
            variableAvailable[PageTable.ListMemory(31909)] = 123;
            variableAvailable[PageTable.ListMemory(32561)] = 124;
            // Last write for 32041 here, giving it code 125 in this table too. That matches
            // nodeList for that key.
            variableAvailable[PageTable.ListMemory(32041)] = 125;
            variableAvailable[PageTable.ListMemory(33853)] = 126;
            variableAvailable[PageTable.ListMemory(33369)] = 127;
            variableAvailable[PageTable.ListMemory(31691)] = 128;
            variableAvailable[PageTable.ListMemory(31712)] = 129;
            variableAvailable[PageTable.ListMemory(31721)] = 130;
            variableAvailable[PageTable.ListMemory(31790)] = 131;
            variableAvailable[PageTable.ListMemory(31755)] = 132;
            variableAvailable[PageTable.ListMemory(32741)] = 133;
            variableAvailable[PageTable.ListMemory(31775)] = 134;
            variableAvailable[PageTable.ListMemory(32326)] = 135;
            variableAvailable[PageTable.ListMemory(32917)] = 136;
            variableAvailable[PageTable.ListMemory(32434)] = 137;
            variableAvailable[PageTable.ListMemory(31855)] = 138;
            variableAvailable[PageTable.ListMemory(32610)] = 139;
            // This line differs from PrintCondition, which puts argument 32855 at code 140. Here
            // the argument is 31129, which already received code 13 above, so that key is
            // overwritten to 140. If ListMemory returns the same string for the same argument, no
            // key in this table keeps 13, and the string for 32855 does not appear unless another
            // argument yields it.
            variableAvailable[PageTable.ListMemory(31129)] = 140;
            // From here to the end, the arguments and codes again match PrintCondition line for
            // line.
            variableAvailable[PageTable.ListMemory(32834)] = 141;
            variableAvailable[PageTable.ListMemory(32283)] = 142;
            variableAvailable[PageTable.ListMemory(32760)] = 143;
            variableAvailable[PageTable.ListMemory(32677)] = 144;
            variableAvailable[PageTable.ListMemory(32811)] = 145;
            variableAvailable[PageTable.ListMemory(32890)] = 146;
            variableAvailable[PageTable.ListMemory(32240)] = 147;
            variableAvailable[PageTable.ListMemory(32631)] = 148;
            variableAvailable[PageTable.ListMemory(32022)] = 149;
            variableAvailable[PageTable.ListMemory(31993)] = 150;
            variableAvailable[PageTable.ListMemory(32352)] = 151;
            variableAvailable[PageTable.ListMemory(32587)] = 152;
            variableAvailable[PageTable.ListMemory(32488)] = 153;
            variableAvailable[PageTable.ListMemory(32135)] = 154;
            variableAvailable[PageTable.ListMemory(32707)] = 155;
            variableAvailable[PageTable.ListMemory(32662)] = 156;
            variableAvailable[PageTable.ListMemory(32784)] = 157;
            variableAvailable[PageTable.ListMemory(32204)] = 158;
            variableAvailable[PageTable.ListMemory(32991)] = 159;
            variableAvailable[PageTable.ListMemory(32936)] = 160;
            variableAvailable[PageTable.ListMemory(32949)] = 161;
            variableAvailable[PageTable.ListMemory(33015)] = 162;
            variableAvailable[PageTable.ListMemory(32972)] = 163;
            variableAvailable[PageTable.ListMemory(33004)] = 164;
            variableAvailable[PageTable.ListMemory(32429)] = 165;
            variableAvailable[PageTable.ListMemory(33028)] = 166;
            variableAvailable[PageTable.ListMemory(33100)] = 167;
            variableAvailable[PageTable.ListMemory(33045)] = 168;
            variableAvailable[PageTable.ListMemory(33058)] = 169;
            variableAvailable[PageTable.ListMemory(33081)] = 170;
            variableAvailable[PageTable.ListMemory(33168)] = 171;
            variableAvailable[PageTable.ListMemory(33113)] = 172;
            variableAvailable[PageTable.ListMemory(33126)] = 173;
            variableAvailable[PageTable.ListMemory(33149)] = 174;
            variableAvailable[PageTable.ListMemory(32655)] = 175;
            variableAvailable[PageTable.ListMemory(33181)] = 176;
            variableAvailable[PageTable.ListMemory(33249)] = 177;
            variableAvailable[PageTable.ListMemory(33194)] = 178;
            variableAvailable[PageTable.ListMemory(33207)] = 179;
            variableAvailable[PageTable.ListMemory(33262)] = 180;
            variableAvailable[PageTable.ListMemory(33230)] = 181;
            variableAvailable[PageTable.ListMemory(32873)] = 182;
            variableAvailable[PageTable.ListMemory(32470)] = 183;
            variableAvailable[PageTable.ListMemory(33343)] = 184;
            variableAvailable[PageTable.ListMemory(33288)] = 185;
            variableAvailable[PageTable.ListMemory(33301)] = 186;
            variableAvailable[PageTable.ListMemory(33324)] = 187;
            variableAvailable[PageTable.ListMemory(33356)] = 188;
            variableAvailable[PageTable.ListMemory(32696)] = 189;
            variableAvailable[PageTable.ListMemory(32566)] = 190;
            variableAvailable[PageTable.ListMemory(33456)] = 191;
            variableAvailable[PageTable.ListMemory(33401)] = 192;
            variableAvailable[PageTable.ListMemory(33414)] = 193;
            variableAvailable[PageTable.ListMemory(33480)] = 194;
            variableAvailable[PageTable.ListMemory(33437)] = 195;
            variableAvailable[PageTable.ListMemory(33469)] = 196;
            variableAvailable[PageTable.ListMemory(32513)] = 197;
            variableAvailable[PageTable.ListMemory(33493)] = 198;
            variableAvailable[PageTable.ListMemory(33565)] = 199;
            variableAvailable[PageTable.ListMemory(33510)] = 200;
            variableAvailable[PageTable.ListMemory(33523)] = 201;
            variableAvailable[PageTable.ListMemory(33546)] = 202;
            variableAvailable[PageTable.ListMemory(33633)] = 203;
            variableAvailable[PageTable.ListMemory(33578)] = 204;
            variableAvailable[PageTable.ListMemory(33591)] = 205;
            variableAvailable[PageTable.ListMemory(33614)] = 206;
            variableAvailable[PageTable.ListMemory(32866)] = 207;
            variableAvailable[PageTable.ListMemory(33646)] = 208;
            variableAvailable[PageTable.ListMemory(33714)] = 209;
            variableAvailable[PageTable.ListMemory(33659)] = 210;
            variableAvailable[PageTable.ListMemory(33672)] = 211;
            variableAvailable[PageTable.ListMemory(33727)] = 212;
            variableAvailable[PageTable.ListMemory(33695)] = 213;
            variableAvailable[PageTable.ListMemory(32728)] = 214;
            variableAvailable[PageTable.ListMemory(32548)] = 215;
            variableAvailable[PageTable.ListMemory(33808)] = 216;
            variableAvailable[PageTable.ListMemory(33753)] = 217;
            variableAvailable[PageTable.ListMemory(33766)] = 218;
            variableAvailable[PageTable.ListMemory(33789)] = 219;
            variableAvailable[PageTable.ListMemory(33821)] = 220;
            variableAvailable[PageTable.ListMemory(32773)] = 221;
            // Final entry, code 222, matching nodeList. Compared with nodeList, this table holds
            // one fewer distinct key when 31129 yields the same string both times, because its two
            // writes fall on a single key.
            variableAvailable[PageTable.ListMemory(33834)] = 222;
        }
    }
}
