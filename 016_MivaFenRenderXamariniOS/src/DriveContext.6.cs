/*
 * Rebuilds the static colorHandle lookup from scratch, mapping each string returned by
 * XmlFileSet.ShowForm to an integer index from 0 to 222, in the order the lines are written.
 * CleanQueue takes no arguments and returns nothing. Its only output is the new dictionary left in
 * the static field. Entries go in through the indexer, so a key that shows up again replaces its
 * earlier index instead of raising an error. The order of the lines therefore decides which index
 * a repeated key ends up with.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    partial class DriveContext : RegistryCollection
    {
        /// <summary>
        /// Builds the whole table in one pass, with no branching and no input. Calling it again
        /// simply replaces the field with a freshly built table that has the same contents,
        /// provided ShowForm keeps returning the same strings for the same arguments.
        /// </summary>
        static void CleanQueue()
        {
            // A new instance is created instead of clearing the old one, so any reference taken
            // from the field earlier still points to the previous table. The field is assigned
            // before the inserts run, so code that reads it during the fill sees only the entries
            // added up to that point. The default comparer is used, so key matching is ordinal and
            // case-sensitive.
            colorHandle = new Dictionary<string, int>();
            // Each line passes an integer to ShowForm and uses the returned string as the key, and
            // the value is the line's position in the sequence. If ShowForm returned null for any
            // argument, this indexer assignment would throw ArgumentNullException and leave the
            // table partly filled.
            colorHandle[XmlFileSet.ShowForm(30922)] = 0;
            colorHandle[XmlFileSet.ShowForm(30933)] = 1;
            colorHandle[XmlFileSet.ShowForm(30946)] = 2;
            colorHandle[XmlFileSet.ShowForm(30963)] = 3;
            colorHandle[XmlFileSet.ShowForm(30984)] = 4;
            colorHandle[XmlFileSet.ShowForm(30997)] = 5;
            colorHandle[XmlFileSet.ShowForm(31012)] = 6;
            colorHandle[XmlFileSet.ShowForm(31807)] = 7;
            colorHandle[XmlFileSet.ShowForm(31052)] = 8;
            colorHandle[XmlFileSet.ShowForm(31071)] = 9;
            colorHandle[XmlFileSet.ShowForm(31092)] = 10;
            colorHandle[XmlFileSet.ShowForm(31109)] = 11;
            colorHandle[XmlFileSet.ShowForm(31118)] = 12;
            // The key made from 31129 is written again later with index 140. If ShowForm returns
            // equal strings for equal arguments, this index 13 is overwritten and a lookup of that
            // key yields 140.
            colorHandle[XmlFileSet.ShowForm(31129)] = 13;
            colorHandle[XmlFileSet.ShowForm(31142)] = 14;
            colorHandle[XmlFileSet.ShowForm(31155)] = 15;
            colorHandle[XmlFileSet.ShowForm(31166)] = 16;
            colorHandle[XmlFileSet.ShowForm(31175)] = 17;
            colorHandle[XmlFileSet.ShowForm(31182)] = 18;
            colorHandle[XmlFileSet.ShowForm(31189)] = 19;
            colorHandle[XmlFileSet.ShowForm(31200)] = 20;
            colorHandle[XmlFileSet.ShowForm(31209)] = 21;
            colorHandle[XmlFileSet.ShowForm(31218)] = 22;
            colorHandle[XmlFileSet.ShowForm(31225)] = 23;
            colorHandle[XmlFileSet.ShowForm(31236)] = 24;
            colorHandle[XmlFileSet.ShowForm(31247)] = 25;
            colorHandle[XmlFileSet.ShowForm(31256)] = 26;
            colorHandle[XmlFileSet.ShowForm(31267)] = 27;
            colorHandle[XmlFileSet.ShowForm(31286)] = 28;
            colorHandle[XmlFileSet.ShowForm(31295)] = 29;
            colorHandle[XmlFileSet.ShowForm(31306)] = 30;
            colorHandle[XmlFileSet.ShowForm(31321)] = 31;
            colorHandle[XmlFileSet.ShowForm(31338)] = 32;
            colorHandle[XmlFileSet.ShowForm(31343)] = 33;
            colorHandle[XmlFileSet.ShowForm(31346)] = 34;
            colorHandle[XmlFileSet.ShowForm(31349)] = 35;
            colorHandle[XmlFileSet.ShowForm(31352)] = 36;
            colorHandle[XmlFileSet.ShowForm(31355)] = 37;
            colorHandle[XmlFileSet.ShowForm(31358)] = 38;
            colorHandle[XmlFileSet.ShowForm(31361)] = 39;
            // The arguments need not be ascending or close together. This one is much smaller than
            // its neighbours, yet it still gets the next index in the sequence, 40. The index
            // depends only on position, never on the argument.
            colorHandle[XmlFileSet.ShowForm(166)] = 40;
            colorHandle[XmlFileSet.ShowForm(31364)] = 41;
            colorHandle[XmlFileSet.ShowForm(31367)] = 42;
            colorHandle[XmlFileSet.ShowForm(31370)] = 43;
            colorHandle[XmlFileSet.ShowForm(31373)] = 44;
            colorHandle[XmlFileSet.ShowForm(31376)] = 45;
            colorHandle[XmlFileSet.ShowForm(31379)] = 46;
            colorHandle[XmlFileSet.ShowForm(31382)] = 47;
            colorHandle[XmlFileSet.ShowForm(31385)] = 48;
            colorHandle[XmlFileSet.ShowForm(31388)] = 49;
            colorHandle[XmlFileSet.ShowForm(31391)] = 50;
            colorHandle[XmlFileSet.ShowForm(31394)] = 51;
            colorHandle[XmlFileSet.ShowForm(31397)] = 52;
            colorHandle[XmlFileSet.ShowForm(31400)] = 53;
            // Index 54 follows the same rule, taking the next position even though its argument is
            // far outside the surrounding range.
            colorHandle[XmlFileSet.ShowForm(163)] = 54;
            colorHandle[XmlFileSet.ShowForm(31403)] = 55;
            colorHandle[XmlFileSet.ShowForm(31406)] = 56;
            colorHandle[XmlFileSet.ShowForm(31409)] = 57;
            colorHandle[XmlFileSet.ShowForm(31412)] = 58;
            colorHandle[XmlFileSet.ShowForm(31415)] = 59;
            colorHandle[XmlFileSet.ShowForm(31438)] = 60;
            colorHandle[XmlFileSet.ShowForm(31457)] = 61;
            colorHandle[XmlFileSet.ShowForm(31482)] = 62;
            colorHandle[XmlFileSet.ShowForm(31505)] = 63;
            colorHandle[XmlFileSet.ShowForm(32229)] = 64;
            colorHandle[XmlFileSet.ShowForm(31545)] = 65;
            colorHandle[XmlFileSet.ShowForm(31548)] = 66;
            colorHandle[XmlFileSet.ShowForm(31551)] = 67;
            colorHandle[XmlFileSet.ShowForm(31554)] = 68;
            colorHandle[XmlFileSet.ShowForm(31557)] = 69;
            colorHandle[XmlFileSet.ShowForm(31560)] = 70;
            colorHandle[XmlFileSet.ShowForm(31563)] = 71;
            colorHandle[XmlFileSet.ShowForm(31566)] = 72;
            colorHandle[XmlFileSet.ShowForm(31569)] = 73;
            colorHandle[XmlFileSet.ShowForm(31572)] = 74;
            colorHandle[XmlFileSet.ShowForm(31575)] = 75;
            colorHandle[XmlFileSet.ShowForm(31578)] = 76;
            colorHandle[XmlFileSet.ShowForm(31581)] = 77;
            colorHandle[XmlFileSet.ShowForm(31584)] = 78;
            colorHandle[XmlFileSet.ShowForm(31587)] = 79;
            colorHandle[XmlFileSet.ShowForm(31590)] = 80;
            colorHandle[XmlFileSet.ShowForm(31593)] = 81;
            colorHandle[XmlFileSet.ShowForm(31596)] = 82;
            colorHandle[XmlFileSet.ShowForm(31599)] = 83;
            colorHandle[XmlFileSet.ShowForm(31602)] = 84;
            colorHandle[XmlFileSet.ShowForm(31605)] = 85;
            colorHandle[XmlFileSet.ShowForm(31608)] = 86;
            colorHandle[XmlFileSet.ShowForm(31611)] = 87;
            colorHandle[XmlFileSet.ShowForm(31614)] = 88;
            colorHandle[XmlFileSet.ShowForm(31617)] = 89;
            colorHandle[XmlFileSet.ShowForm(31620)] = 90;
            colorHandle[XmlFileSet.ShowForm(31623)] = 91;
            colorHandle[XmlFileSet.ShowForm(31642)] = 92;
            colorHandle[XmlFileSet.ShowForm(31649)] = 93;
            colorHandle[XmlFileSet.ShowForm(31670)] = 94;
            // The argument 32041 is used seven times, for indices 95, 97, 109, 111, 112, 117 and
            // 125. Because each write replaces the previous one, the key it produces ends up
            // mapped to 125, the last in that run, as long as ShowForm gives the same string for
            // the same argument.
            colorHandle[XmlFileSet.ShowForm(32041)] = 95;
            // Index 96 sits between two writes of the repeated key. It is unaffected by them,
            // because it is stored under a different key.
            colorHandle[XmlFileSet.ShowForm(38015)] = 96;
            // This is the second write for the 32041 key. It replaces 95 with 97 for now, and
            // later lines replace it again.
            colorHandle[XmlFileSet.ShowForm(32041)] = 97;
            colorHandle[XmlFileSet.ShowForm(32054)] = 98;
            colorHandle[XmlFileSet.ShowForm(31762)] = 99;
            colorHandle[XmlFileSet.ShowForm(32083)] = 100;
            colorHandle[XmlFileSet.ShowForm(32164)] = 101;
            colorHandle[XmlFileSet.ShowForm(31961)] = 102;
            colorHandle[XmlFileSet.ShowForm(31974)] = 103;
            colorHandle[XmlFileSet.ShowForm(32251)] = 104;
            colorHandle[XmlFileSet.ShowForm(32181)] = 105;
            colorHandle[XmlFileSet.ShowForm(33275)] = 106;
            colorHandle[XmlFileSet.ShowForm(31882)] = 107;
            colorHandle[XmlFileSet.ShowForm(32483)] = 108;
            // This is the third write for the 32041 key, with 109 replacing 97. Reordering these
            // lines would change which index survives.
            colorHandle[XmlFileSet.ShowForm(32041)] = 109;
            colorHandle[XmlFileSet.ShowForm(33388)] = 110;
            colorHandle[XmlFileSet.ShowForm(32041)] = 111;
            colorHandle[XmlFileSet.ShowForm(32041)] = 112;
            colorHandle[XmlFileSet.ShowForm(31526)] = 113;
            colorHandle[XmlFileSet.ShowForm(31031)] = 114;
            colorHandle[XmlFileSet.ShowForm(31830)] = 115;
            colorHandle[XmlFileSet.ShowForm(32108)] = 116;
            colorHandle[XmlFileSet.ShowForm(32041)] = 117;
            colorHandle[XmlFileSet.ShowForm(31948)] = 118;
            colorHandle[XmlFileSet.ShowForm(32416)] = 119;
            colorHandle[XmlFileSet.ShowForm(32272)] = 120;
            colorHandle[XmlFileSet.ShowForm(32636)] = 121;
            colorHandle[XmlFileSet.ShowForm(33740)] = 122;
            colorHandle[XmlFileSet.ShowForm(31909)] = 123;
            colorHandle[XmlFileSet.ShowForm(32561)] = 124;
            // This is the final write for the 32041 key, so 125 is the value a lookup returns.
            // Adding a later line with that argument would move the key to a new index.
            colorHandle[XmlFileSet.ShowForm(32041)] = 125;
            colorHandle[XmlFileSet.ShowForm(33853)] = 126;
            colorHandle[XmlFileSet.ShowForm(33369)] = 127;
            colorHandle[XmlFileSet.ShowForm(31691)] = 128;
            colorHandle[XmlFileSet.ShowForm(31712)] = 129;
            colorHandle[XmlFileSet.ShowForm(31721)] = 130;
            colorHandle[XmlFileSet.ShowForm(31790)] = 131;
            colorHandle[XmlFileSet.ShowForm(31755)] = 132;
            colorHandle[XmlFileSet.ShowForm(32741)] = 133;
            colorHandle[XmlFileSet.ShowForm(31775)] = 134;
            colorHandle[XmlFileSet.ShowForm(32326)] = 135;
            colorHandle[XmlFileSet.ShowForm(32917)] = 136;
            colorHandle[XmlFileSet.ShowForm(32434)] = 137;
            colorHandle[XmlFileSet.ShowForm(31855)] = 138;
            colorHandle[XmlFileSet.ShowForm(32610)] = 139;
            // This second use of 31129 replaces the 13 stored near the top, so the key keeps 140.
            // Moving either line changes which index survives.
            colorHandle[XmlFileSet.ShowForm(31129)] = 140;
            // From here to the end each index appears to use an argument not seen earlier in the
            // list. So, apart from the repeats noted above, every key from here on keeps the index
            // assigned on its own line.
            colorHandle[XmlFileSet.ShowForm(32834)] = 141;
            colorHandle[XmlFileSet.ShowForm(32283)] = 142;
            colorHandle[XmlFileSet.ShowForm(32760)] = 143;
            colorHandle[XmlFileSet.ShowForm(32677)] = 144;
            colorHandle[XmlFileSet.ShowForm(32811)] = 145;
            colorHandle[XmlFileSet.ShowForm(32890)] = 146;
            colorHandle[XmlFileSet.ShowForm(32240)] = 147;
            colorHandle[XmlFileSet.ShowForm(32631)] = 148;
            colorHandle[XmlFileSet.ShowForm(32022)] = 149;
            colorHandle[XmlFileSet.ShowForm(31993)] = 150;
            colorHandle[XmlFileSet.ShowForm(32352)] = 151;
            colorHandle[XmlFileSet.ShowForm(32587)] = 152;
            colorHandle[XmlFileSet.ShowForm(32488)] = 153;
            colorHandle[XmlFileSet.ShowForm(32135)] = 154;
            colorHandle[XmlFileSet.ShowForm(32707)] = 155;
            colorHandle[XmlFileSet.ShowForm(32662)] = 156;
            colorHandle[XmlFileSet.ShowForm(32784)] = 157;
            colorHandle[XmlFileSet.ShowForm(32204)] = 158;
            colorHandle[XmlFileSet.ShowForm(32991)] = 159;
            colorHandle[XmlFileSet.ShowForm(32936)] = 160;
            colorHandle[XmlFileSet.ShowForm(32949)] = 161;
            colorHandle[XmlFileSet.ShowForm(33015)] = 162;
            colorHandle[XmlFileSet.ShowForm(32972)] = 163;
            colorHandle[XmlFileSet.ShowForm(33004)] = 164;
            colorHandle[XmlFileSet.ShowForm(32429)] = 165;
            colorHandle[XmlFileSet.ShowForm(33028)] = 166;
            colorHandle[XmlFileSet.ShowForm(33100)] = 167;
            colorHandle[XmlFileSet.ShowForm(33045)] = 168;
            colorHandle[XmlFileSet.ShowForm(33058)] = 169;
            colorHandle[XmlFileSet.ShowForm(33081)] = 170;
            colorHandle[XmlFileSet.ShowForm(33168)] = 171;
            colorHandle[XmlFileSet.ShowForm(33113)] = 172;
            colorHandle[XmlFileSet.ShowForm(33126)] = 173;
            colorHandle[XmlFileSet.ShowForm(33149)] = 174;
            colorHandle[XmlFileSet.ShowForm(32655)] = 175;
            colorHandle[XmlFileSet.ShowForm(33181)] = 176;
            colorHandle[XmlFileSet.ShowForm(33249)] = 177;
            colorHandle[XmlFileSet.ShowForm(33194)] = 178;
            colorHandle[XmlFileSet.ShowForm(33207)] = 179;
            colorHandle[XmlFileSet.ShowForm(33262)] = 180;
            colorHandle[XmlFileSet.ShowForm(33230)] = 181;
            colorHandle[XmlFileSet.ShowForm(32873)] = 182;
            colorHandle[XmlFileSet.ShowForm(32470)] = 183;
            colorHandle[XmlFileSet.ShowForm(33343)] = 184;
            colorHandle[XmlFileSet.ShowForm(33288)] = 185;
            colorHandle[XmlFileSet.ShowForm(33301)] = 186;
            colorHandle[XmlFileSet.ShowForm(33324)] = 187;
            colorHandle[XmlFileSet.ShowForm(33356)] = 188;
            colorHandle[XmlFileSet.ShowForm(32696)] = 189;
            colorHandle[XmlFileSet.ShowForm(32566)] = 190;
            colorHandle[XmlFileSet.ShowForm(33456)] = 191;
            colorHandle[XmlFileSet.ShowForm(33401)] = 192;
            colorHandle[XmlFileSet.ShowForm(33414)] = 193;
            colorHandle[XmlFileSet.ShowForm(33480)] = 194;
            colorHandle[XmlFileSet.ShowForm(33437)] = 195;
            colorHandle[XmlFileSet.ShowForm(33469)] = 196;
            colorHandle[XmlFileSet.ShowForm(32513)] = 197;
            colorHandle[XmlFileSet.ShowForm(33493)] = 198;
            colorHandle[XmlFileSet.ShowForm(33565)] = 199;
            colorHandle[XmlFileSet.ShowForm(33510)] = 200;
            colorHandle[XmlFileSet.ShowForm(33523)] = 201;
            colorHandle[XmlFileSet.ShowForm(33546)] = 202;
            colorHandle[XmlFileSet.ShowForm(33633)] = 203;
            colorHandle[XmlFileSet.ShowForm(33578)] = 204;
            colorHandle[XmlFileSet.ShowForm(33591)] = 205;
            colorHandle[XmlFileSet.ShowForm(33614)] = 206;
            colorHandle[XmlFileSet.ShowForm(32866)] = 207;
            colorHandle[XmlFileSet.ShowForm(33646)] = 208;
            colorHandle[XmlFileSet.ShowForm(33714)] = 209;
            colorHandle[XmlFileSet.ShowForm(33659)] = 210;
            colorHandle[XmlFileSet.ShowForm(33672)] = 211;
            colorHandle[XmlFileSet.ShowForm(33727)] = 212;
            colorHandle[XmlFileSet.ShowForm(33695)] = 213;
            colorHandle[XmlFileSet.ShowForm(32728)] = 214;
            colorHandle[XmlFileSet.ShowForm(32548)] = 215;
            colorHandle[XmlFileSet.ShowForm(33808)] = 216;
            colorHandle[XmlFileSet.ShowForm(33753)] = 217;
            colorHandle[XmlFileSet.ShowForm(33766)] = 218;
            colorHandle[XmlFileSet.ShowForm(33789)] = 219;
            colorHandle[XmlFileSet.ShowForm(33821)] = 220;
            colorHandle[XmlFileSet.ShowForm(32773)] = 221;
            // This is the last entry, and 222 is the highest index. The two repeated arguments
            // account for seven overwriting writes, so there are at most 216 distinct keys out of
            // the 223 assignments. Several indices, such as 95, 97 and 13, are therefore not the
            // final value for any key.
            colorHandle[XmlFileSet.ShowForm(33834)] = 222;
        }

    }
}
