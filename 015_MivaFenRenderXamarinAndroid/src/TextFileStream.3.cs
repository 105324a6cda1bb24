/*
 * Builds a lookup table from strings to small integers and stores it in the static field
 * reasonDisposed. JoinDockingPane creates a fresh Dictionary<string, int>. It gets each key by
 * passing an integer argument to LineSite.AllocateOptions and pairs that key with the next number
 * in a running count from 0 to 222. Code that reads reasonDisposed sees whichever table the most
 * recent call installed. A lookup made before the first call finds whatever the field held before.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class TextFileStream : ProjectManager
    {

        /// <summary>
        /// The method is static and takes no parameters, so it uses no instance state of
        /// TextFileStream. Its visible effects are replacing reasonDisposed and the 223 calls to
        /// LineSite.AllocateOptions. Calling it again repeats every call and rebuilds the table
        /// from scratch rather than adding to the old one.
        /// </summary>
        private static void JoinDockingPane()
        {
            // The new dictionary is assigned before any entry is written, so nothing from an
            // earlier table carries over. It uses the default string comparer, which matches keys
            // ordinally and by case, so two strings that differ only in letter case become
            // separate entries. A reader that kept a reference to the old table goes on seeing the
            // old contents.
            reasonDisposed = new Dictionary<string, int>();
            // Every line below uses the indexer setter, not Add. The setter inserts a new key or
            // replaces the value of an existing one, so a repeated key never throws and the later
            // assignment wins. A null key from AllocateOptions would make the setter throw
            // ArgumentNullException, leaving the remaining entries unwritten. The values match
            // each line's position in the run, starting at 0 here.
            reasonDisposed[LineSite.AllocateOptions(30922)] = 0;
            reasonDisposed[LineSite.AllocateOptions(30933)] = 1;
            reasonDisposed[LineSite.AllocateOptions(30946)] = 2;
            reasonDisposed[LineSite.AllocateOptions(30963)] = 3;
            reasonDisposed[LineSite.AllocateOptions(30984)] = 4;
            reasonDisposed[LineSite.AllocateOptions(30997)] = 5;
            reasonDisposed[LineSite.AllocateOptions(31012)] = 6;
            reasonDisposed[LineSite.AllocateOptions(31807)] = 7;
            reasonDisposed[LineSite.AllocateOptions(31052)] = 8;
            reasonDisposed[LineSite.AllocateOptions(31071)] = 9;
            reasonDisposed[LineSite.AllocateOptions(31092)] = 10;
            reasonDisposed[LineSite.AllocateOptions(31109)] = 11;
            reasonDisposed[LineSite.AllocateOptions(31118)] = 12;
            // Argument 31129 appears here with value 13 and again further down with value 140. If
            // AllocateOptions returns equal strings for equal arguments, the later write replaces
            // this one. A lookup of that string then yields 140, and value 13 cannot be reached
            // through this key.
            reasonDisposed[LineSite.AllocateOptions(31129)] = 13;
            reasonDisposed[LineSite.AllocateOptions(31142)] = 14;
            reasonDisposed[LineSite.AllocateOptions(31155)] = 15;
            reasonDisposed[LineSite.AllocateOptions(31166)] = 16;
            reasonDisposed[LineSite.AllocateOptions(31175)] = 17;
            reasonDisposed[LineSite.AllocateOptions(31182)] = 18;
            reasonDisposed[LineSite.AllocateOptions(31189)] = 19;
            reasonDisposed[LineSite.AllocateOptions(31200)] = 20;
            reasonDisposed[LineSite.AllocateOptions(31209)] = 21;
            reasonDisposed[LineSite.AllocateOptions(31218)] = 22;
            reasonDisposed[LineSite.AllocateOptions(31225)] = 23;
            reasonDisposed[LineSite.AllocateOptions(31236)] = 24;
            reasonDisposed[LineSite.AllocateOptions(31247)] = 25;
            reasonDisposed[LineSite.AllocateOptions(31256)] = 26;
            reasonDisposed[LineSite.AllocateOptions(31267)] = 27;
            reasonDisposed[LineSite.AllocateOptions(31286)] = 28;
            reasonDisposed[LineSite.AllocateOptions(31295)] = 29;
            reasonDisposed[LineSite.AllocateOptions(31306)] = 30;
            reasonDisposed[LineSite.AllocateOptions(31321)] = 31;
            reasonDisposed[LineSite.AllocateOptions(31338)] = 32;
            reasonDisposed[LineSite.AllocateOptions(31343)] = 33;
            reasonDisposed[LineSite.AllocateOptions(31346)] = 34;
            reasonDisposed[LineSite.AllocateOptions(31349)] = 35;
            reasonDisposed[LineSite.AllocateOptions(31352)] = 36;
            reasonDisposed[LineSite.AllocateOptions(31355)] = 37;
            reasonDisposed[LineSite.AllocateOptions(31358)] = 38;
            reasonDisposed[LineSite.AllocateOptions(31361)] = 39;
            // The count goes on in line order whatever the argument is. Here the key from argument
            // 166 gets 40 and the next line's key gets 41. The value depends only on position, not
            // on the size of the argument.
            reasonDisposed[LineSite.AllocateOptions(166)] = 40;
            reasonDisposed[LineSite.AllocateOptions(31364)] = 41;
            reasonDisposed[LineSite.AllocateOptions(31367)] = 42;
            reasonDisposed[LineSite.AllocateOptions(31370)] = 43;
            reasonDisposed[LineSite.AllocateOptions(31373)] = 44;
            reasonDisposed[LineSite.AllocateOptions(31376)] = 45;
            reasonDisposed[LineSite.AllocateOptions(31379)] = 46;
            reasonDisposed[LineSite.AllocateOptions(31382)] = 47;
            reasonDisposed[LineSite.AllocateOptions(31385)] = 48;
            reasonDisposed[LineSite.AllocateOptions(31388)] = 49;
            reasonDisposed[LineSite.AllocateOptions(31391)] = 50;
            reasonDisposed[LineSite.AllocateOptions(31394)] = 51;
            reasonDisposed[LineSite.AllocateOptions(31397)] = 52;
            reasonDisposed[LineSite.AllocateOptions(31400)] = 53;
            // As with 166 above, the small argument 163 gets the next number in sequence, 54. The
            // following line goes on with 55.
            reasonDisposed[LineSite.AllocateOptions(163)] = 54;
            reasonDisposed[LineSite.AllocateOptions(31403)] = 55;
            reasonDisposed[LineSite.AllocateOptions(31406)] = 56;
            reasonDisposed[LineSite.AllocateOptions(31409)] = 57;
            reasonDisposed[LineSite.AllocateOptions(31412)] = 58;
            reasonDisposed[LineSite.AllocateOptions(31415)] = 59;
            reasonDisposed[LineSite.AllocateOptions(31438)] = 60;
            reasonDisposed[LineSite.AllocateOptions(31457)] = 61;
            reasonDisposed[LineSite.AllocateOptions(31482)] = 62;
            reasonDisposed[LineSite.AllocateOptions(31505)] = 63;
            reasonDisposed[LineSite.AllocateOptions(32229)] = 64;
            reasonDisposed[LineSite.AllocateOptions(31545)] = 65;
            reasonDisposed[LineSite.AllocateOptions(31548)] = 66;
            reasonDisposed[LineSite.AllocateOptions(31551)] = 67;
            reasonDisposed[LineSite.AllocateOptions(31554)] = 68;
            reasonDisposed[LineSite.AllocateOptions(31557)] = 69;
            reasonDisposed[LineSite.AllocateOptions(31560)] = 70;
            reasonDisposed[LineSite.AllocateOptions(31563)] = 71;
            reasonDisposed[LineSite.AllocateOptions(31566)] = 72;
            reasonDisposed[LineSite.AllocateOptions(31569)] = 73;
            reasonDisposed[LineSite.AllocateOptions(31572)] = 74;
            reasonDisposed[LineSite.AllocateOptions(31575)] = 75;
            reasonDisposed[LineSite.AllocateOptions(31578)] = 76;
            reasonDisposed[LineSite.AllocateOptions(31581)] = 77;
            reasonDisposed[LineSite.AllocateOptions(31584)] = 78;
            reasonDisposed[LineSite.AllocateOptions(31587)] = 79;
            reasonDisposed[LineSite.AllocateOptions(31590)] = 80;
            reasonDisposed[LineSite.AllocateOptions(31593)] = 81;
            reasonDisposed[LineSite.AllocateOptions(31596)] = 82;
            reasonDisposed[LineSite.AllocateOptions(31599)] = 83;
            reasonDisposed[LineSite.AllocateOptions(31602)] = 84;
            reasonDisposed[LineSite.AllocateOptions(31605)] = 85;
            reasonDisposed[LineSite.AllocateOptions(31608)] = 86;
            reasonDisposed[LineSite.AllocateOptions(31611)] = 87;
            reasonDisposed[LineSite.AllocateOptions(31614)] = 88;
            reasonDisposed[LineSite.AllocateOptions(31617)] = 89;
            reasonDisposed[LineSite.AllocateOptions(31620)] = 90;
            reasonDisposed[LineSite.AllocateOptions(31623)] = 91;
            reasonDisposed[LineSite.AllocateOptions(31642)] = 92;
            reasonDisposed[LineSite.AllocateOptions(31649)] = 93;
            reasonDisposed[LineSite.AllocateOptions(31670)] = 94;
            // Argument 32041 is passed here and again for values 97, 109, 111, 112, 117 and 125.
            // If equal arguments give equal strings, each write overwrites the one before it.
            // After the method returns, that key maps to 125, the last of the seven. The values
            // 95, 97, 109, 111, 112 and 117 cannot be retrieved by that key.
            reasonDisposed[LineSite.AllocateOptions(32041)] = 95;
            // Value 96 goes to the key from argument 38015, which sits between two 32041 writes.
            // The dictionary is keyed on the string, so this entry is untouched by the later
            // overwrites of the 32041 key.
            reasonDisposed[LineSite.AllocateOptions(38015)] = 96;
            reasonDisposed[LineSite.AllocateOptions(32041)] = 97;
            reasonDisposed[LineSite.AllocateOptions(32054)] = 98;
            reasonDisposed[LineSite.AllocateOptions(31762)] = 99;
            reasonDisposed[LineSite.AllocateOptions(32083)] = 100;
            reasonDisposed[LineSite.AllocateOptions(32164)] = 101;
            reasonDisposed[LineSite.AllocateOptions(31961)] = 102;
            reasonDisposed[LineSite.AllocateOptions(31974)] = 103;
            reasonDisposed[LineSite.AllocateOptions(32251)] = 104;
            reasonDisposed[LineSite.AllocateOptions(32181)] = 105;
            reasonDisposed[LineSite.AllocateOptions(33275)] = 106;
            reasonDisposed[LineSite.AllocateOptions(31882)] = 107;
            reasonDisposed[LineSite.AllocateOptions(32483)] = 108;
            reasonDisposed[LineSite.AllocateOptions(32041)] = 109;
            reasonDisposed[LineSite.AllocateOptions(33388)] = 110;
            reasonDisposed[LineSite.AllocateOptions(32041)] = 111;
            reasonDisposed[LineSite.AllocateOptions(32041)] = 112;
            reasonDisposed[LineSite.AllocateOptions(31526)] = 113;
            reasonDisposed[LineSite.AllocateOptions(31031)] = 114;
            reasonDisposed[LineSite.AllocateOptions(31830)] = 115;
            reasonDisposed[LineSite.AllocateOptions(32108)] = 116;
            reasonDisposed[LineSite.AllocateOptions(32041)] = 117;
            reasonDisposed[LineSite.AllocateOptions(31948)] = 118;
            reasonDisposed[LineSite.AllocateOptions(32416)] = 119;
            reasonDisposed[LineSite.AllocateOptions(32272)] = 120;
            reasonDisposed[LineSite.AllocateOptions(32636)] = 121;
            reasonDisposed[LineSite.AllocateOptions(33740)] = 122;
            reasonDisposed[LineSite.AllocateOptions(31909)] = 123;
            reasonDisposed[LineSite.AllocateOptions(32561)] = 124;
            // This is the last write for argument 32041, so 125 is the value that key keeps when
            // the method returns. Moving this line above any of the other six would change which
            // number the key ends up with.
            reasonDisposed[LineSite.AllocateOptions(32041)] = 125;
            reasonDisposed[LineSite.AllocateOptions(33853)] = 126;
            reasonDisposed[LineSite.AllocateOptions(33369)] = 127;
            reasonDisposed[LineSite.AllocateOptions(31691)] = 128;
            reasonDisposed[LineSite.AllocateOptions(31712)] = 129;
            reasonDisposed[LineSite.AllocateOptions(31721)] = 130;
            reasonDisposed[LineSite.AllocateOptions(31790)] = 131;
            reasonDisposed[LineSite.AllocateOptions(31755)] = 132;
            reasonDisposed[LineSite.AllocateOptions(32741)] = 133;
            reasonDisposed[LineSite.AllocateOptions(31775)] = 134;
            reasonDisposed[LineSite.AllocateOptions(32326)] = 135;
            reasonDisposed[LineSite.AllocateOptions(32917)] = 136;
            reasonDisposed[LineSite.AllocateOptions(32434)] = 137;
            reasonDisposed[LineSite.AllocateOptions(31855)] = 138;
            reasonDisposed[LineSite.AllocateOptions(32610)] = 139;
            // This is the second use of argument 31129. Value 140 replaces the 13 written near the
            // top, under the same equal-strings assumption.
            reasonDisposed[LineSite.AllocateOptions(31129)] = 140;
            reasonDisposed[LineSite.AllocateOptions(32834)] = 141;
            reasonDisposed[LineSite.AllocateOptions(32283)] = 142;
            reasonDisposed[LineSite.AllocateOptions(32760)] = 143;
            reasonDisposed[LineSite.AllocateOptions(32677)] = 144;
            reasonDisposed[LineSite.AllocateOptions(32811)] = 145;
            reasonDisposed[LineSite.AllocateOptions(32890)] = 146;
            reasonDisposed[LineSite.AllocateOptions(32240)] = 147;
            reasonDisposed[LineSite.AllocateOptions(32631)] = 148;
            reasonDisposed[LineSite.AllocateOptions(32022)] = 149;
            reasonDisposed[LineSite.AllocateOptions(31993)] = 150;
            reasonDisposed[LineSite.AllocateOptions(32352)] = 151;
            reasonDisposed[LineSite.AllocateOptions(32587)] = 152;
            reasonDisposed[LineSite.AllocateOptions(32488)] = 153;
            reasonDisposed[LineSite.AllocateOptions(32135)] = 154;
            reasonDisposed[LineSite.AllocateOptions(32707)] = 155;
            reasonDisposed[LineSite.AllocateOptions(32662)] = 156;
            reasonDisposed[LineSite.AllocateOptions(32784)] = 157;
            // Values rise by one per line however the arguments jump, so a key's number depends
            // only on where its line sits. Inserting, deleting or reordering a line shifts every
            // value after it. This matters to any code that compares looked-up numbers with fixed
            // constants. It also changes the outcome of the repeated keys, where the last write
            // wins.
            reasonDisposed[LineSite.AllocateOptions(32204)] = 158;
            reasonDisposed[LineSite.AllocateOptions(32991)] = 159;
            reasonDisposed[LineSite.AllocateOptions(32936)] = 160;
            reasonDisposed[LineSite.AllocateOptions(32949)] = 161;
            reasonDisposed[LineSite.AllocateOptions(33015)] = 162;
            reasonDisposed[LineSite.AllocateOptions(32972)] = 163;
            reasonDisposed[LineSite.AllocateOptions(33004)] = 164;
            reasonDisposed[LineSite.AllocateOptions(32429)] = 165;
            reasonDisposed[LineSite.AllocateOptions(33028)] = 166;
            reasonDisposed[LineSite.AllocateOptions(33100)] = 167;
            reasonDisposed[LineSite.AllocateOptions(33045)] = 168;
            reasonDisposed[LineSite.AllocateOptions(33058)] = 169;
            reasonDisposed[LineSite.AllocateOptions(33081)] = 170;
            reasonDisposed[LineSite.AllocateOptions(33168)] = 171;
            reasonDisposed[LineSite.AllocateOptions(33113)] = 172;
            reasonDisposed[LineSite.AllocateOptions(33126)] = 173;
            reasonDisposed[LineSite.AllocateOptions(33149)] = 174;
            reasonDisposed[LineSite.AllocateOptions(32655)] = 175;
            reasonDisposed[LineSite.AllocateOptions(33181)] = 176;
            reasonDisposed[LineSite.AllocateOptions(33249)] = 177;
            reasonDisposed[LineSite.AllocateOptions(33194)] = 178;
            reasonDisposed[LineSite.AllocateOptions(33207)] = 179;
            reasonDisposed[LineSite.AllocateOptions(33262)] = 180;
            reasonDisposed[LineSite.AllocateOptions(33230)] = 181;
            reasonDisposed[LineSite.AllocateOptions(32873)] = 182;
            reasonDisposed[LineSite.AllocateOptions(32470)] = 183;
            reasonDisposed[LineSite.AllocateOptions(33343)] = 184;
            reasonDisposed[LineSite.AllocateOptions(33288)] = 185;
            reasonDisposed[LineSite.AllocateOptions(33301)] = 186;
            reasonDisposed[LineSite.AllocateOptions(33324)] = 187;
            reasonDisposed[LineSite.AllocateOptions(33356)] = 188;
            reasonDisposed[LineSite.AllocateOptions(32696)] = 189;
            reasonDisposed[LineSite.AllocateOptions(32566)] = 190;
            reasonDisposed[LineSite.AllocateOptions(33456)] = 191;
            reasonDisposed[LineSite.AllocateOptions(33401)] = 192;
            reasonDisposed[LineSite.AllocateOptions(33414)] = 193;
            reasonDisposed[LineSite.AllocateOptions(33480)] = 194;
            reasonDisposed[LineSite.AllocateOptions(33437)] = 195;
            reasonDisposed[LineSite.AllocateOptions(33469)] = 196;
            reasonDisposed[LineSite.AllocateOptions(32513)] = 197;
            reasonDisposed[LineSite.AllocateOptions(33493)] = 198;
            reasonDisposed[LineSite.AllocateOptions(33565)] = 199;
            reasonDisposed[LineSite.AllocateOptions(33510)] = 200;
            reasonDisposed[LineSite.AllocateOptions(33523)] = 201;
            reasonDisposed[LineSite.AllocateOptions(33546)] = 202;
            reasonDisposed[LineSite.AllocateOptions(33633)] = 203;
            reasonDisposed[LineSite.AllocateOptions(33578)] = 204;
            reasonDisposed[LineSite.AllocateOptions(33591)] = 205;
            reasonDisposed[LineSite.AllocateOptions(33614)] = 206;
            reasonDisposed[LineSite.AllocateOptions(32866)] = 207;
            reasonDisposed[LineSite.AllocateOptions(33646)] = 208;
            reasonDisposed[LineSite.AllocateOptions(33714)] = 209;
            reasonDisposed[LineSite.AllocateOptions(33659)] = 210;
            reasonDisposed[LineSite.AllocateOptions(33672)] = 211;
            reasonDisposed[LineSite.AllocateOptions(33727)] = 212;
            reasonDisposed[LineSite.AllocateOptions(33695)] = 213;
            reasonDisposed[LineSite.AllocateOptions(32728)] = 214;
            reasonDisposed[LineSite.AllocateOptions(32548)] = 215;
            reasonDisposed[LineSite.AllocateOptions(33808)] = 216;
            reasonDisposed[LineSite.AllocateOptions(33753)] = 217;
            reasonDisposed[LineSite.AllocateOptions(33766)] = 218;
            reasonDisposed[LineSite.AllocateOptions(33789)] = 219;
            reasonDisposed[LineSite.AllocateOptions(33821)] = 220;
            reasonDisposed[LineSite.AllocateOptions(32773)] = 221;
            // This is the final entry, value 222. There are 223 assignments in all. If equal
            // arguments give equal strings, seven of them land on keys already present, so the
            // finished table holds at most 216 entries. Its values are not a gap-free range,
            // because at least 13, 95, 97, 109, 111, 112 and 117 end up absent from it.
            reasonDisposed[LineSite.AllocateOptions(33834)] = 222;
        }
    }
}
