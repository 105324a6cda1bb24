/*
 * Builds two static lookup tables that map strings to integer positions, both filled from the same
 * ordered list of ToolbarService.NavigateProcess calls. IncreaseXmlFile writes a fresh
 * Dictionary<String, Int32> into filterList, and LoadForm does the same into firstManager. The two
 * tables end up with equal content but are separate instances, so a change to one does not show in
 * the other. Each entry's value is the position of its assignment, counting 0 through 222, and a
 * later assignment overwrites an earlier one for an equal key. Either method must run before code
 * reads its field, and running it again swaps in a new table rather than adding to the old one.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class ReferenceSettings: ResourceStack
    {
        /// <summary>
        /// Fills filterList with 223 indexer assignments whose values count up from 0 to 222 in
        /// source order. Because the indexer is used rather than Add, an equal key that arrives
        /// later replaces the stored value instead of throwing. The last assignment for a key
        /// therefore decides what a lookup returns. The method takes no input and returns nothing;
        /// its effects are the new filterList instance and whatever NavigateProcess does on each of
        /// its 223 calls.
        /// </summary>
        static void IncreaseXmlFile()
        {
            // The field gets the empty dictionary before any entry is added, so code on another
            // thread that reads filterList while this method runs can see a table with only some
            // of its entries. Anything still holding the previous reference keeps the previous
            // dictionary, which is neither cleared nor updated. With the default comparer, keys
            // match by exact ordinal string equality, so strings that differ only in letter case
            // become separate entries.
            filterList = new Dictionary<String, Int32>();
            // Each key is the string NavigateProcess returns for the literal argument; the
            // argument itself is not stored. A null return would make the indexer throw
            // ArgumentNullException. The method would then stop with filterList holding only the
            // entries set before that call. An exception from NavigateProcess has the same result.
            filterList[ToolbarService.NavigateProcess(30922)] = 0;
            filterList[ToolbarService.NavigateProcess(30933)] = 1;
            filterList[ToolbarService.NavigateProcess(30946)] = 2;
            filterList[ToolbarService.NavigateProcess(30963)] = 3;
            filterList[ToolbarService.NavigateProcess(30984)] = 4;
            filterList[ToolbarService.NavigateProcess(30997)] = 5;
            filterList[ToolbarService.NavigateProcess(31012)] = 6;
            filterList[ToolbarService.NavigateProcess(31807)] = 7;
            // Values stay strictly sequential even where the arguments jump, as here where 31807
            // sits between 31012 and 31052. The value records the line's position in the list, not
            // anything derived from the argument, so reordering or inserting lines changes the
            // numbers that lookups return for every later key.
            filterList[ToolbarService.NavigateProcess(31052)] = 8;
            filterList[ToolbarService.NavigateProcess(31071)] = 9;
            filterList[ToolbarService.NavigateProcess(31092)] = 10;
            filterList[ToolbarService.NavigateProcess(31109)] = 11;
            filterList[ToolbarService.NavigateProcess(31118)] = 12;
            // The argument 31129 appears again at position 140 further down. If NavigateProcess
            // returns equal strings for equal arguments, that later line overwrites this one. A
            // lookup of this key then yields 140, and no key is left mapped to 13.
            filterList[ToolbarService.NavigateProcess(31129)] = 13;
            filterList[ToolbarService.NavigateProcess(31142)] = 14;
            filterList[ToolbarService.NavigateProcess(31155)] = 15;
            filterList[ToolbarService.NavigateProcess(31166)] = 16;
            filterList[ToolbarService.NavigateProcess(31175)] = 17;
            filterList[ToolbarService.NavigateProcess(31182)] = 18;
            filterList[ToolbarService.NavigateProcess(31189)] = 19;
            filterList[ToolbarService.NavigateProcess(31200)] = 20;
            filterList[ToolbarService.NavigateProcess(31209)] = 21;
            filterList[ToolbarService.NavigateProcess(31218)] = 22;
            filterList[ToolbarService.NavigateProcess(31225)] = 23;
            filterList[ToolbarService.NavigateProcess(31236)] = 24;
            filterList[ToolbarService.NavigateProcess(31247)] = 25;
            filterList[ToolbarService.NavigateProcess(31256)] = 26;
            filterList[ToolbarService.NavigateProcess(31267)] = 27;
            filterList[ToolbarService.NavigateProcess(31286)] = 28;
            filterList[ToolbarService.NavigateProcess(31295)] = 29;
            filterList[ToolbarService.NavigateProcess(31306)] = 30;
            filterList[ToolbarService.NavigateProcess(31321)] = 31;
            filterList[ToolbarService.NavigateProcess(31338)] = 32;
            filterList[ToolbarService.NavigateProcess(31343)] = 33;
            filterList[ToolbarService.NavigateProcess(31346)] = 34;
            filterList[ToolbarService.NavigateProcess(31349)] = 35;
            filterList[ToolbarService.NavigateProcess(31352)] = 36;
            filterList[ToolbarService.NavigateProcess(31355)] = 37;
            filterList[ToolbarService.NavigateProcess(31358)] = 38;
            filterList[ToolbarService.NavigateProcess(31361)] = 39;
            // The arguments 166 here and 163 at position 54 are far below their neighbours but are
            // handled like every other line: their returned strings become keys with values 40 and
            // 54.
            filterList[ToolbarService.NavigateProcess(166)] = 40;
            filterList[ToolbarService.NavigateProcess(31364)] = 41;
            filterList[ToolbarService.NavigateProcess(31367)] = 42;
            filterList[ToolbarService.NavigateProcess(31370)] = 43;
            filterList[ToolbarService.NavigateProcess(31373)] = 44;
            filterList[ToolbarService.NavigateProcess(31376)] = 45;
            filterList[ToolbarService.NavigateProcess(31379)] = 46;
            filterList[ToolbarService.NavigateProcess(31382)] = 47;
            filterList[ToolbarService.NavigateProcess(31385)] = 48;
            filterList[ToolbarService.NavigateProcess(31388)] = 49;
            filterList[ToolbarService.NavigateProcess(31391)] = 50;
            filterList[ToolbarService.NavigateProcess(31394)] = 51;
            filterList[ToolbarService.NavigateProcess(31397)] = 52;
            filterList[ToolbarService.NavigateProcess(31400)] = 53;
            filterList[ToolbarService.NavigateProcess(163)] = 54;
            filterList[ToolbarService.NavigateProcess(31403)] = 55;
            filterList[ToolbarService.NavigateProcess(31406)] = 56;
            filterList[ToolbarService.NavigateProcess(31409)] = 57;
            filterList[ToolbarService.NavigateProcess(31412)] = 58;
            filterList[ToolbarService.NavigateProcess(31415)] = 59;
            filterList[ToolbarService.NavigateProcess(31438)] = 60;
            filterList[ToolbarService.NavigateProcess(31457)] = 61;
            filterList[ToolbarService.NavigateProcess(31482)] = 62;
            filterList[ToolbarService.NavigateProcess(31505)] = 63;
            filterList[ToolbarService.NavigateProcess(32229)] = 64;
            filterList[ToolbarService.NavigateProcess(31545)] = 65;
            filterList[ToolbarService.NavigateProcess(31548)] = 66;
            filterList[ToolbarService.NavigateProcess(31551)] = 67;
            filterList[ToolbarService.NavigateProcess(31554)] = 68;
            filterList[ToolbarService.NavigateProcess(31557)] = 69;
            filterList[ToolbarService.NavigateProcess(31560)] = 70;
            filterList[ToolbarService.NavigateProcess(31563)] = 71;
            filterList[ToolbarService.NavigateProcess(31566)] = 72;
            filterList[ToolbarService.NavigateProcess(31569)] = 73;
            filterList[ToolbarService.NavigateProcess(31572)] = 74;
            filterList[ToolbarService.NavigateProcess(31575)] = 75;
            filterList[ToolbarService.NavigateProcess(31578)] = 76;
            filterList[ToolbarService.NavigateProcess(31581)] = 77;
            filterList[ToolbarService.NavigateProcess(31584)] = 78;
            filterList[ToolbarService.NavigateProcess(31587)] = 79;
            filterList[ToolbarService.NavigateProcess(31590)] = 80;
            filterList[ToolbarService.NavigateProcess(31593)] = 81;
            filterList[ToolbarService.NavigateProcess(31596)] = 82;
            filterList[ToolbarService.NavigateProcess(31599)] = 83;
            filterList[ToolbarService.NavigateProcess(31602)] = 84;
            filterList[ToolbarService.NavigateProcess(31605)] = 85;
            filterList[ToolbarService.NavigateProcess(31608)] = 86;
            filterList[ToolbarService.NavigateProcess(31611)] = 87;
            filterList[ToolbarService.NavigateProcess(31614)] = 88;
            filterList[ToolbarService.NavigateProcess(31617)] = 89;
            filterList[ToolbarService.NavigateProcess(31620)] = 90;
            filterList[ToolbarService.NavigateProcess(31623)] = 91;
            filterList[ToolbarService.NavigateProcess(31642)] = 92;
            filterList[ToolbarService.NavigateProcess(31649)] = 93;
            filterList[ToolbarService.NavigateProcess(31670)] = 94;
            // Argument 32041 is used seven times in this method, at positions 95, 97, 109, 111,
            // 112, 117 and 125. With equal strings for equal arguments, each repeat replaces the
            // value set here, and after the last one the key maps to 125. The values 95, 97, 109,
            // 111, 112 and 117 then belong to no key, so code that walks values 0 to 222 expecting
            // one key per value will find gaps.
            filterList[ToolbarService.NavigateProcess(32041)] = 95;
            // Value 96 comes from argument 38015, the largest in the list. This argument is not
            // repeated in the method, so its key keeps 96 unless NavigateProcess returns a string
            // equal to one produced elsewhere.
            filterList[ToolbarService.NavigateProcess(38015)] = 96;
            // Second use of 32041. With equal strings, it replaces 95 with 97, and position 109
            // replaces that in turn.
            filterList[ToolbarService.NavigateProcess(32041)] = 97;
            filterList[ToolbarService.NavigateProcess(32054)] = 98;
            filterList[ToolbarService.NavigateProcess(31762)] = 99;
            filterList[ToolbarService.NavigateProcess(32083)] = 100;
            filterList[ToolbarService.NavigateProcess(32164)] = 101;
            filterList[ToolbarService.NavigateProcess(31961)] = 102;
            filterList[ToolbarService.NavigateProcess(31974)] = 103;
            filterList[ToolbarService.NavigateProcess(32251)] = 104;
            filterList[ToolbarService.NavigateProcess(32181)] = 105;
            filterList[ToolbarService.NavigateProcess(33275)] = 106;
            filterList[ToolbarService.NavigateProcess(31882)] = 107;
            filterList[ToolbarService.NavigateProcess(32483)] = 108;
            // Third use of 32041. The key holds 109 only until positions 111, 112, 117 and 125
            // write it again.
            filterList[ToolbarService.NavigateProcess(32041)] = 109;
            filterList[ToolbarService.NavigateProcess(33388)] = 110;
            // Positions 111 and 112 both reuse 32041, so these two lines replace the value one
            // after the other. Neither value survives, because positions 117 and then 125 write
            // the same key again.
            filterList[ToolbarService.NavigateProcess(32041)] = 111;
            filterList[ToolbarService.NavigateProcess(32041)] = 112;
            filterList[ToolbarService.NavigateProcess(31526)] = 113;
            filterList[ToolbarService.NavigateProcess(31031)] = 114;
            filterList[ToolbarService.NavigateProcess(31830)] = 115;
            filterList[ToolbarService.NavigateProcess(32108)] = 116;
            // Sixth use of 32041. The key holds 117 only until position 125 overwrites it.
            filterList[ToolbarService.NavigateProcess(32041)] = 117;
            filterList[ToolbarService.NavigateProcess(31948)] = 118;
            filterList[ToolbarService.NavigateProcess(32416)] = 119;
            filterList[ToolbarService.NavigateProcess(32272)] = 120;
            filterList[ToolbarService.NavigateProcess(32636)] = 121;
            filterList[ToolbarService.NavigateProcess(33740)] = 122;
            filterList[ToolbarService.NavigateProcess(31909)] = 123;
            filterList[ToolbarService.NavigateProcess(32561)] = 124;
            // Last use of 32041 in this method, so given equal strings for equal arguments, 125 is
            // the value the key keeps. Deleting or moving this line would change that lookup
            // result to 117, or to the value of whichever repeat then came last.
            filterList[ToolbarService.NavigateProcess(32041)] = 125;
            filterList[ToolbarService.NavigateProcess(33853)] = 126;
            filterList[ToolbarService.NavigateProcess(33369)] = 127;
            filterList[ToolbarService.NavigateProcess(31691)] = 128;
            filterList[ToolbarService.NavigateProcess(31712)] = 129;
            filterList[ToolbarService.NavigateProcess(31721)] = 130;
            filterList[ToolbarService.NavigateProcess(31790)] = 131;
            filterList[ToolbarService.NavigateProcess(31755)] = 132;
            filterList[ToolbarService.NavigateProcess(32741)] = 133;
            filterList[ToolbarService.NavigateProcess(31775)] = 134;
            filterList[ToolbarService.NavigateProcess(32326)] = 135;
            filterList[ToolbarService.NavigateProcess(32917)] = 136;
            filterList[ToolbarService.NavigateProcess(32434)] = 137;
            filterList[ToolbarService.NavigateProcess(31855)] = 138;
            filterList[ToolbarService.NavigateProcess(32610)] = 139;
            // Second use of 31129, after position 13. This later value, 140, is the one a lookup
            // returns for that key.
            filterList[ToolbarService.NavigateProcess(31129)] = 140;
            filterList[ToolbarService.NavigateProcess(32834)] = 141;
            filterList[ToolbarService.NavigateProcess(32283)] = 142;
            filterList[ToolbarService.NavigateProcess(32760)] = 143;
            filterList[ToolbarService.NavigateProcess(32677)] = 144;
            filterList[ToolbarService.NavigateProcess(32811)] = 145;
            filterList[ToolbarService.NavigateProcess(32890)] = 146;
            filterList[ToolbarService.NavigateProcess(32240)] = 147;
            filterList[ToolbarService.NavigateProcess(32631)] = 148;
            filterList[ToolbarService.NavigateProcess(32022)] = 149;
            filterList[ToolbarService.NavigateProcess(31993)] = 150;
            filterList[ToolbarService.NavigateProcess(32352)] = 151;
            filterList[ToolbarService.NavigateProcess(32587)] = 152;
            filterList[ToolbarService.NavigateProcess(32488)] = 153;
            filterList[ToolbarService.NavigateProcess(32135)] = 154;
            filterList[ToolbarService.NavigateProcess(32707)] = 155;
            filterList[ToolbarService.NavigateProcess(32662)] = 156;
            filterList[ToolbarService.NavigateProcess(32784)] = 157;
            filterList[ToolbarService.NavigateProcess(32204)] = 158;
            filterList[ToolbarService.NavigateProcess(32991)] = 159;
            filterList[ToolbarService.NavigateProcess(32936)] = 160;
            filterList[ToolbarService.NavigateProcess(32949)] = 161;
            filterList[ToolbarService.NavigateProcess(33015)] = 162;
            filterList[ToolbarService.NavigateProcess(32972)] = 163;
            filterList[ToolbarService.NavigateProcess(33004)] = 164;
            filterList[ToolbarService.NavigateProcess(32429)] = 165;
            filterList[ToolbarService.NavigateProcess(33028)] = 166;
            filterList[ToolbarService.NavigateProcess(33100)] = 167;
            filterList[ToolbarService.NavigateProcess(33045)] = 168;
            filterList[ToolbarService.NavigateProcess(33058)] = 169;
            filterList[ToolbarService.NavigateProcess(33081)] = 170;
            filterList[ToolbarService.NavigateProcess(33168)] = 171;
            filterList[ToolbarService.NavigateProcess(33113)] = 172;
            filterList[ToolbarService.NavigateProcess(33126)] = 173;
            filterList[ToolbarService.NavigateProcess(33149)] = 174;
            filterList[ToolbarService.NavigateProcess(32655)] = 175;
            filterList[ToolbarService.NavigateProcess(33181)] = 176;
            filterList[ToolbarService.NavigateProcess(33249)] = 177;
            filterList[ToolbarService.NavigateProcess(33194)] = 178;
            filterList[ToolbarService.NavigateProcess(33207)] = 179;
            filterList[ToolbarService.NavigateProcess(33262)] = 180;
            filterList[ToolbarService.NavigateProcess(33230)] = 181;
            filterList[ToolbarService.NavigateProcess(32873)] = 182;
            filterList[ToolbarService.NavigateProcess(32470)] = 183;
            filterList[ToolbarService.NavigateProcess(33343)] = 184;
            filterList[ToolbarService.NavigateProcess(33288)] = 185;
            filterList[ToolbarService.NavigateProcess(33301)] = 186;
            filterList[ToolbarService.NavigateProcess(33324)] = 187;
            filterList[ToolbarService.NavigateProcess(33356)] = 188;
            filterList[ToolbarService.NavigateProcess(32696)] = 189;
            filterList[ToolbarService.NavigateProcess(32566)] = 190;
            filterList[ToolbarService.NavigateProcess(33456)] = 191;
            filterList[ToolbarService.NavigateProcess(33401)] = 192;
            filterList[ToolbarService.NavigateProcess(33414)] = 193;
            filterList[ToolbarService.NavigateProcess(33480)] = 194;
            filterList[ToolbarService.NavigateProcess(33437)] = 195;
            filterList[ToolbarService.NavigateProcess(33469)] = 196;
            filterList[ToolbarService.NavigateProcess(32513)] = 197;
            filterList[ToolbarService.NavigateProcess(33493)] = 198;
            filterList[ToolbarService.NavigateProcess(33565)] = 199;
            filterList[ToolbarService.NavigateProcess(33510)] = 200;
            filterList[ToolbarService.NavigateProcess(33523)] = 201;
            filterList[ToolbarService.NavigateProcess(33546)] = 202;
            filterList[ToolbarService.NavigateProcess(33633)] = 203;
            filterList[ToolbarService.NavigateProcess(33578)] = 204;
            filterList[ToolbarService.NavigateProcess(33591)] = 205;
            filterList[ToolbarService.NavigateProcess(33614)] = 206;
            filterList[ToolbarService.NavigateProcess(32866)] = 207;
            filterList[ToolbarService.NavigateProcess(33646)] = 208;
            filterList[ToolbarService.NavigateProcess(33714)] = 209;
            filterList[ToolbarService.NavigateProcess(33659)] = 210;
            filterList[ToolbarService.NavigateProcess(33672)] = 211;
            filterList[ToolbarService.NavigateProcess(33727)] = 212;
            filterList[ToolbarService.NavigateProcess(33695)] = 213;
            filterList[ToolbarService.NavigateProcess(32728)] = 214;
            filterList[ToolbarService.NavigateProcess(32548)] = 215;
            filterList[ToolbarService.NavigateProcess(33808)] = 216;
            filterList[ToolbarService.NavigateProcess(33753)] = 217;
            filterList[ToolbarService.NavigateProcess(33766)] = 218;
            filterList[ToolbarService.NavigateProcess(33789)] = 219;
            filterList[ToolbarService.NavigateProcess(33821)] = 220;
            filterList[ToolbarService.NavigateProcess(32773)] = 221;
            // Last of the 223 assignments, giving the largest value, 222. With equal strings for
            // equal arguments, the seven uses of 32041 and the two of 31129 collapse to one key
            // each, so the table ends with 223 − 6 − 1 = 216 entries. It could hold fewer if
            // different arguments return equal strings. Count is therefore smaller than the
            // largest value plus one and must not be used as the range of values.
            filterList[ToolbarService.NavigateProcess(33834)] = 222;
        }
        /// <summary>
        /// Rebuilds firstManager from the same 223 arguments in the same order. Given the same
        /// NavigateProcess results, it holds the same keys and values as filterList. It calls
        /// NavigateProcess again for every line instead of copying filterList, so neither table
        /// depends on which method ran first. An edit to one list of lines has to be repeated in
        /// the other for the two tables to keep matching.
        /// </summary>
        static void LoadForm()
        {
            // As with filterList, the empty dictionary is stored before it is filled, so a reader
            // of firstManager during this method can see a table with only some of its entries. A
            // second call replaces the previous instance rather than extending it, and references
            // taken earlier keep the old table.
            firstManager = new Dictionary<String, Int32>();
            // Position numbering starts again at 0 for this table. Its values line up one for one
            // with filterList's but are stored separately, so changing an entry here leaves
            // filterList unchanged.
            firstManager[ToolbarService.NavigateProcess(30922)] = 0;
            firstManager[ToolbarService.NavigateProcess(30933)] = 1;
            firstManager[ToolbarService.NavigateProcess(30946)] = 2;
            firstManager[ToolbarService.NavigateProcess(30963)] = 3;
            firstManager[ToolbarService.NavigateProcess(30984)] = 4;
            firstManager[ToolbarService.NavigateProcess(30997)] = 5;
            firstManager[ToolbarService.NavigateProcess(31012)] = 6;
            firstManager[ToolbarService.NavigateProcess(31807)] = 7;
            firstManager[ToolbarService.NavigateProcess(31052)] = 8;
            firstManager[ToolbarService.NavigateProcess(31071)] = 9;
            firstManager[ToolbarService.NavigateProcess(31092)] = 10;
            firstManager[ToolbarService.NavigateProcess(31109)] = 11;
            firstManager[ToolbarService.NavigateProcess(31118)] = 12;
            // As in filterList, 31129 is used again at position 140. Given equal strings, this key
            // ends with 140, and no key keeps the value 13.
            firstManager[ToolbarService.NavigateProcess(31129)] = 13;
            firstManager[ToolbarService.NavigateProcess(31142)] = 14;
            firstManager[ToolbarService.NavigateProcess(31155)] = 15;
            firstManager[ToolbarService.NavigateProcess(31166)] = 16;
            firstManager[ToolbarService.NavigateProcess(31175)] = 17;
            firstManager[ToolbarService.NavigateProcess(31182)] = 18;
            firstManager[ToolbarService.NavigateProcess(31189)] = 19;
            firstManager[ToolbarService.NavigateProcess(31200)] = 20;
            firstManager[ToolbarService.NavigateProcess(31209)] = 21;
            firstManager[ToolbarService.NavigateProcess(31218)] = 22;
            firstManager[ToolbarService.NavigateProcess(31225)] = 23;
            firstManager[ToolbarService.NavigateProcess(31236)] = 24;
            firstManager[ToolbarService.NavigateProcess(31247)] = 25;
            firstManager[ToolbarService.NavigateProcess(31256)] = 26;
            firstManager[ToolbarService.NavigateProcess(31267)] = 27;
            firstManager[ToolbarService.NavigateProcess(31286)] = 28;
            firstManager[ToolbarService.NavigateProcess(31295)] = 29;
            firstManager[ToolbarService.NavigateProcess(31306)] = 30;
            firstManager[ToolbarService.NavigateProcess(31321)] = 31;
            firstManager[ToolbarService.NavigateProcess(31338)] = 32;
            firstManager[ToolbarService.NavigateProcess(31343)] = 33;
            firstManager[ToolbarService.NavigateProcess(31346)] = 34;
            firstManager[ToolbarService.NavigateProcess(31349)] = 35;
            firstManager[ToolbarService.NavigateProcess(31352)] = 36;
            firstManager[ToolbarService.NavigateProcess(31355)] = 37;
            firstManager[ToolbarService.NavigateProcess(31358)] = 38;
            firstManager[ToolbarService.NavigateProcess(31361)] = 39;
            // The low arguments 166 here and 163 at position 54 give values 40 and 54, the same as
            // in filterList.
            firstManager[ToolbarService.NavigateProcess(166)] = 40;
            firstManager[ToolbarService.NavigateProcess(31364)] = 41;
            firstManager[ToolbarService.NavigateProcess(31367)] = 42;
            firstManager[ToolbarService.NavigateProcess(31370)] = 43;
            firstManager[ToolbarService.NavigateProcess(31373)] = 44;
            firstManager[ToolbarService.NavigateProcess(31376)] = 45;
            firstManager[ToolbarService.NavigateProcess(31379)] = 46;
            firstManager[ToolbarService.NavigateProcess(31382)] = 47;
            firstManager[ToolbarService.NavigateProcess(31385)] = 48;
            firstManager[ToolbarService.NavigateProcess(31388)] = 49;
            firstManager[ToolbarService.NavigateProcess(31391)] = 50;
            firstManager[ToolbarService.NavigateProcess(31394)] = 51;
            firstManager[ToolbarService.NavigateProcess(31397)] = 52;
            firstManager[ToolbarService.NavigateProcess(31400)] = 53;
            firstManager[ToolbarService.NavigateProcess(163)] = 54;
            firstManager[ToolbarService.NavigateProcess(31403)] = 55;
            firstManager[ToolbarService.NavigateProcess(31406)] = 56;
            firstManager[ToolbarService.NavigateProcess(31409)] = 57;
            firstManager[ToolbarService.NavigateProcess(31412)] = 58;
            firstManager[ToolbarService.NavigateProcess(31415)] = 59;
            firstManager[ToolbarService.NavigateProcess(31438)] = 60;
            firstManager[ToolbarService.NavigateProcess(31457)] = 61;
            firstManager[ToolbarService.NavigateProcess(31482)] = 62;
            firstManager[ToolbarService.NavigateProcess(31505)] = 63;
            firstManager[ToolbarService.NavigateProcess(32229)] = 64;
            firstManager[ToolbarService.NavigateProcess(31545)] = 65;
            firstManager[ToolbarService.NavigateProcess(31548)] = 66;
            firstManager[ToolbarService.NavigateProcess(31551)] = 67;
            firstManager[ToolbarService.NavigateProcess(31554)] = 68;
            firstManager[ToolbarService.NavigateProcess(31557)] = 69;
            firstManager[ToolbarService.NavigateProcess(31560)] = 70;
            firstManager[ToolbarService.NavigateProcess(31563)] = 71;
            firstManager[ToolbarService.NavigateProcess(31566)] = 72;
            firstManager[ToolbarService.NavigateProcess(31569)] = 73;
            firstManager[ToolbarService.NavigateProcess(31572)] = 74;
            firstManager[ToolbarService.NavigateProcess(31575)] = 75;
            firstManager[ToolbarService.NavigateProcess(31578)] = 76;
            firstManager[ToolbarService.NavigateProcess(31581)] = 77;
            firstManager[ToolbarService.NavigateProcess(31584)] = 78;
            firstManager[ToolbarService.NavigateProcess(31587)] = 79;
            firstManager[ToolbarService.NavigateProcess(31590)] = 80;
            firstManager[ToolbarService.NavigateProcess(31593)] = 81;
            firstManager[ToolbarService.NavigateProcess(31596)] = 82;
            firstManager[ToolbarService.NavigateProcess(31599)] = 83;
            firstManager[ToolbarService.NavigateProcess(31602)] = 84;
            firstManager[ToolbarService.NavigateProcess(31605)] = 85;
            firstManager[ToolbarService.NavigateProcess(31608)] = 86;
            firstManager[ToolbarService.NavigateProcess(31611)] = 87;
            firstManager[ToolbarService.NavigateProcess(31614)] = 88;
            firstManager[ToolbarService.NavigateProcess(31617)] = 89;
            firstManager[ToolbarService.NavigateProcess(31620)] = 90;
            firstManager[ToolbarService.NavigateProcess(31623)] = 91;
            firstManager[ToolbarService.NavigateProcess(31642)] = 92;
            firstManager[ToolbarService.NavigateProcess(31649)] = 93;
            firstManager[ToolbarService.NavigateProcess(31670)] = 94;
            // First of seven uses of 32041 in this method, at positions 95, 97, 109, 111, 112, 117
            // and 125. Given equal strings for equal arguments, only the last write, 125, remains
            // for this key.
            firstManager[ToolbarService.NavigateProcess(32041)] = 95;
            // Argument 38015, used once, so its key keeps 96 unless another argument returns an
            // equal string.
            firstManager[ToolbarService.NavigateProcess(38015)] = 96;
            // Second use of 32041. It replaces 95 with 97, and later repeats overwrite that in
            // turn.
            firstManager[ToolbarService.NavigateProcess(32041)] = 97;
            firstManager[ToolbarService.NavigateProcess(32054)] = 98;
            firstManager[ToolbarService.NavigateProcess(31762)] = 99;
            firstManager[ToolbarService.NavigateProcess(32083)] = 100;
            firstManager[ToolbarService.NavigateProcess(32164)] = 101;
            firstManager[ToolbarService.NavigateProcess(31961)] = 102;
            firstManager[ToolbarService.NavigateProcess(31974)] = 103;
            firstManager[ToolbarService.NavigateProcess(32251)] = 104;
            firstManager[ToolbarService.NavigateProcess(32181)] = 105;
            firstManager[ToolbarService.NavigateProcess(33275)] = 106;
            firstManager[ToolbarService.NavigateProcess(31882)] = 107;
            firstManager[ToolbarService.NavigateProcess(32483)] = 108;
            // Third use of 32041. Its 109 is overwritten by positions 111, 112, 117 and 125.
            firstManager[ToolbarService.NavigateProcess(32041)] = 109;
            firstManager[ToolbarService.NavigateProcess(33388)] = 110;
            // Positions 111 and 112 write the 32041 key back to back. The next line replaces this
            // value at once, and neither survives the later writes.
            firstManager[ToolbarService.NavigateProcess(32041)] = 111;
            firstManager[ToolbarService.NavigateProcess(32041)] = 112;
            firstManager[ToolbarService.NavigateProcess(31526)] = 113;
            firstManager[ToolbarService.NavigateProcess(31031)] = 114;
            firstManager[ToolbarService.NavigateProcess(31830)] = 115;
            firstManager[ToolbarService.NavigateProcess(32108)] = 116;
            // Sixth use of 32041. The key holds 117 only until position 125 writes it.
            firstManager[ToolbarService.NavigateProcess(32041)] = 117;
            firstManager[ToolbarService.NavigateProcess(31948)] = 118;
            firstManager[ToolbarService.NavigateProcess(32416)] = 119;
            firstManager[ToolbarService.NavigateProcess(32272)] = 120;
            firstManager[ToolbarService.NavigateProcess(32636)] = 121;
            firstManager[ToolbarService.NavigateProcess(33740)] = 122;
            firstManager[ToolbarService.NavigateProcess(31909)] = 123;
            firstManager[ToolbarService.NavigateProcess(32561)] = 124;
            // Final use of 32041. Given equal strings for equal arguments, 125 is what lookups of
            // that key return in firstManager, matching filterList.
            firstManager[ToolbarService.NavigateProcess(32041)] = 125;
            firstManager[ToolbarService.NavigateProcess(33853)] = 126;
            firstManager[ToolbarService.NavigateProcess(33369)] = 127;
            firstManager[ToolbarService.NavigateProcess(31691)] = 128;
            firstManager[ToolbarService.NavigateProcess(31712)] = 129;
            firstManager[ToolbarService.NavigateProcess(31721)] = 130;
            firstManager[ToolbarService.NavigateProcess(31790)] = 131;
            firstManager[ToolbarService.NavigateProcess(31755)] = 132;
            firstManager[ToolbarService.NavigateProcess(32741)] = 133;
            firstManager[ToolbarService.NavigateProcess(31775)] = 134;
            firstManager[ToolbarService.NavigateProcess(32326)] = 135;
            firstManager[ToolbarService.NavigateProcess(32917)] = 136;
            firstManager[ToolbarService.NavigateProcess(32434)] = 137;
            firstManager[ToolbarService.NavigateProcess(31855)] = 138;
            firstManager[ToolbarService.NavigateProcess(32610)] = 139;
            // Second use of 31129, so its key ends with 140 in this table too.
            firstManager[ToolbarService.NavigateProcess(31129)] = 140;
            firstManager[ToolbarService.NavigateProcess(32834)] = 141;
            firstManager[ToolbarService.NavigateProcess(32283)] = 142;
            firstManager[ToolbarService.NavigateProcess(32760)] = 143;
            firstManager[ToolbarService.NavigateProcess(32677)] = 144;
            firstManager[ToolbarService.NavigateProcess(32811)] = 145;
            firstManager[ToolbarService.NavigateProcess(32890)] = 146;
            firstManager[ToolbarService.NavigateProcess(32240)] = 147;
            firstManager[ToolbarService.NavigateProcess(32631)] = 148;
            firstManager[ToolbarService.NavigateProcess(32022)] = 149;
            firstManager[ToolbarService.NavigateProcess(31993)] = 150;
            firstManager[ToolbarService.NavigateProcess(32352)] = 151;
            firstManager[ToolbarService.NavigateProcess(32587)] = 152;
            firstManager[ToolbarService.NavigateProcess(32488)] = 153;
            firstManager[ToolbarService.NavigateProcess(32135)] = 154;
            firstManager[ToolbarService.NavigateProcess(32707)] = 155;
            firstManager[ToolbarService.NavigateProcess(32662)] = 156;
            firstManager[ToolbarService.NavigateProcess(32784)] = 157;
            firstManager[ToolbarService.NavigateProcess(32204)] = 158;
            firstManager[ToolbarService.NavigateProcess(32991)] = 159;
            firstManager[ToolbarService.NavigateProcess(32936)] = 160;
            firstManager[ToolbarService.NavigateProcess(32949)] = 161;
            firstManager[ToolbarService.NavigateProcess(33015)] = 162;
            firstManager[ToolbarService.NavigateProcess(32972)] = 163;
            firstManager[ToolbarService.NavigateProcess(33004)] = 164;
            firstManager[ToolbarService.NavigateProcess(32429)] = 165;
            firstManager[ToolbarService.NavigateProcess(33028)] = 166;
            firstManager[ToolbarService.NavigateProcess(33100)] = 167;
            firstManager[ToolbarService.NavigateProcess(33045)] = 168;
            firstManager[ToolbarService.NavigateProcess(33058)] = 169;
            firstManager[ToolbarService.NavigateProcess(33081)] = 170;
            firstManager[ToolbarService.NavigateProcess(33168)] = 171;
            firstManager[ToolbarService.NavigateProcess(33113)] = 172;
            firstManager[ToolbarService.NavigateProcess(33126)] = 173;
            firstManager[ToolbarService.NavigateProcess(33149)] = 174;
            firstManager[ToolbarService.NavigateProcess(32655)] = 175;
            firstManager[ToolbarService.NavigateProcess(33181)] = 176;
            firstManager[ToolbarService.NavigateProcess(33249)] = 177;
            firstManager[ToolbarService.NavigateProcess(33194)] = 178;
            firstManager[ToolbarService.NavigateProcess(33207)] = 179;
            firstManager[ToolbarService.NavigateProcess(33262)] = 180;
            firstManager[ToolbarService.NavigateProcess(33230)] = 181;
            firstManager[ToolbarService.NavigateProcess(32873)] = 182;
            firstManager[ToolbarService.NavigateProcess(32470)] = 183;
            firstManager[ToolbarService.NavigateProcess(33343)] = 184;
            firstManager[ToolbarService.NavigateProcess(33288)] = 185;
            firstManager[ToolbarService.NavigateProcess(33301)] = 186;
            firstManager[ToolbarService.NavigateProcess(33324)] = 187;
            firstManager[ToolbarService.NavigateProcess(33356)] = 188;
            firstManager[ToolbarService.NavigateProcess(32696)] = 189;
            firstManager[ToolbarService.NavigateProcess(32566)] = 190;
            firstManager[ToolbarService.NavigateProcess(33456)] = 191;
            firstManager[ToolbarService.NavigateProcess(33401)] = 192;
            firstManager[ToolbarService.NavigateProcess(33414)] = 193;
            firstManager[ToolbarService.NavigateProcess(33480)] = 194;
            firstManager[ToolbarService.NavigateProcess(33437)] = 195;
            firstManager[ToolbarService.NavigateProcess(33469)] = 196;
            firstManager[ToolbarService.NavigateProcess(32513)] = 197;
            firstManager[ToolbarService.NavigateProcess(33493)] = 198;
            firstManager[ToolbarService.NavigateProcess(33565)] = 199;
            firstManager[ToolbarService.NavigateProcess(33510)] = 200;
            firstManager[ToolbarService.NavigateProcess(33523)] = 201;
            firstManager[ToolbarService.NavigateProcess(33546)] = 202;
            firstManager[ToolbarService.NavigateProcess(33633)] = 203;
            firstManager[ToolbarService.NavigateProcess(33578)] = 204;
            firstManager[ToolbarService.NavigateProcess(33591)] = 205;
            firstManager[ToolbarService.NavigateProcess(33614)] = 206;
            firstManager[ToolbarService.NavigateProcess(32866)] = 207;
            firstManager[ToolbarService.NavigateProcess(33646)] = 208;
            firstManager[ToolbarService.NavigateProcess(33714)] = 209;
            firstManager[ToolbarService.NavigateProcess(33659)] = 210;
            firstManager[ToolbarService.NavigateProcess(33672)] = 211;
            firstManager[ToolbarService.NavigateProcess(33727)] = 212;
            firstManager[ToolbarService.NavigateProcess(33695)] = 213;
            firstManager[ToolbarService.NavigateProcess(32728)] = 214;
            firstManager[ToolbarService.NavigateProcess(32548)] = 215;
            firstManager[ToolbarService.NavigateProcess(33808)] = 216;
            firstManager[ToolbarService.NavigateProcess(33753)] = 217;
            firstManager[ToolbarService.NavigateProcess(33766)] = 218;
            firstManager[ToolbarService.NavigateProcess(33789)] = 219;
            firstManager[ToolbarService.NavigateProcess(33821)] = 220;
            firstManager[ToolbarService.NavigateProcess(32773)] = 221;
            // Last assignment, value 222. The same arithmetic as for filterList gives at most 216
            // distinct entries when equal arguments return equal strings. If any NavigateProcess
            // call or indexer write throws before this line, firstManager keeps only the entries
            // assigned up to that point.
            firstManager[ToolbarService.NavigateProcess(33834)] = 222;
        }
    }
}
