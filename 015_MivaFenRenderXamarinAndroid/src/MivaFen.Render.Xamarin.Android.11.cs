/*
 * Builds a table that maps strings to consecutive integer indices from 0 to 222, using
 * LineSite.AllocateOptions to get each string from an integer argument. NavigateTreeNode puts a
 * fresh Dictionary into the static firstNames field. It then fills it with one indexer assignment
 * per index, in ascending index order. The indexer overwrites instead of throwing, so a string
 * produced more than once keeps only the last index written for it. The finished table can
 * therefore hold fewer than 223 entries.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class TextFileStream : ProjectManager
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new contents of firstNames.
        /// It is static and assigns firstNames without an instance, so firstNames must be a static
        /// field reachable from this class. Calling it again discards the previous dictionary and
        /// builds a new one. That one is equal only if AllocateOptions returns the same strings
        /// each time.
        /// </summary>
        private static void NavigateTreeNode()
        {
            // A Dictionary built with the default comparer compares string keys ordinally and
            // case-sensitively, so two strings that differ only in letter case become separate
            // entries. A null string from AllocateOptions would make the indexer throw
            // ArgumentNullException and stop partway. firstNames would then hold only the entries
            // written before that point.
            firstNames = new Dictionary<string, int>();
            // Each line turns one integer argument into a key through LineSite.AllocateOptions and
            // stores the line's position in the sequence as the value; here argument 30922 gives
            // the key for index 0. A lookup with the indexer or TryGetValue turns that string back
            // into its index in constant average time.
            firstNames[LineSite.AllocateOptions(30922)] = 0;
            firstNames[LineSite.AllocateOptions(30933)] = 1;
            firstNames[LineSite.AllocateOptions(30946)] = 2;
            firstNames[LineSite.AllocateOptions(30963)] = 3;
            firstNames[LineSite.AllocateOptions(30984)] = 4;
            firstNames[LineSite.AllocateOptions(30997)] = 5;
            firstNames[LineSite.AllocateOptions(31012)] = 6;
            // The arguments mostly rise with the index, but not always: index 7 uses 31807, well
            // above the arguments around it. The argument cannot be computed from the index, so
            // each pair must be kept exactly as written when entries are edited.
            firstNames[LineSite.AllocateOptions(31807)] = 7;
            firstNames[LineSite.AllocateOptions(31052)] = 8;
            firstNames[LineSite.AllocateOptions(31071)] = 9;
            firstNames[LineSite.AllocateOptions(31092)] = 10;
            firstNames[LineSite.AllocateOptions(31109)] = 11;
            firstNames[LineSite.AllocateOptions(31118)] = 12;
            firstNames[LineSite.AllocateOptions(31129)] = 13;
            firstNames[LineSite.AllocateOptions(31142)] = 14;
            firstNames[LineSite.AllocateOptions(31155)] = 15;
            firstNames[LineSite.AllocateOptions(31166)] = 16;
            firstNames[LineSite.AllocateOptions(31175)] = 17;
            firstNames[LineSite.AllocateOptions(31182)] = 18;
            firstNames[LineSite.AllocateOptions(31189)] = 19;
            firstNames[LineSite.AllocateOptions(31200)] = 20;
            firstNames[LineSite.AllocateOptions(31209)] = 21;
            firstNames[LineSite.AllocateOptions(31218)] = 22;
            firstNames[LineSite.AllocateOptions(31225)] = 23;
            firstNames[LineSite.AllocateOptions(31236)] = 24;
            firstNames[LineSite.AllocateOptions(31247)] = 25;
            firstNames[LineSite.AllocateOptions(31256)] = 26;
            firstNames[LineSite.AllocateOptions(31267)] = 27;
            firstNames[LineSite.AllocateOptions(31286)] = 28;
            firstNames[LineSite.AllocateOptions(31295)] = 29;
            firstNames[LineSite.AllocateOptions(31306)] = 30;
            firstNames[LineSite.AllocateOptions(31321)] = 31;
            firstNames[LineSite.AllocateOptions(31338)] = 32;
            // Indices 33 through 59 use arguments that step by 3, from 31343 up to 31415. The only
            // exceptions are the small arguments at indices 40 and 54, and the sequence resumes
            // after each of them with the next step (31361 then 31364, 31400 then 31403).
            firstNames[LineSite.AllocateOptions(31343)] = 33;
            firstNames[LineSite.AllocateOptions(31346)] = 34;
            firstNames[LineSite.AllocateOptions(31349)] = 35;
            firstNames[LineSite.AllocateOptions(31352)] = 36;
            firstNames[LineSite.AllocateOptions(31355)] = 37;
            firstNames[LineSite.AllocateOptions(31358)] = 38;
            firstNames[LineSite.AllocateOptions(31361)] = 39;
            // Index 40 uses the small argument 166, and index 54 later uses 163. The value stored
            // comes from the line's position in this list, not from the size of its argument.
            firstNames[LineSite.AllocateOptions(166)] = 40;
            firstNames[LineSite.AllocateOptions(31364)] = 41;
            firstNames[LineSite.AllocateOptions(31367)] = 42;
            firstNames[LineSite.AllocateOptions(31370)] = 43;
            firstNames[LineSite.AllocateOptions(31373)] = 44;
            firstNames[LineSite.AllocateOptions(31376)] = 45;
            firstNames[LineSite.AllocateOptions(31379)] = 46;
            firstNames[LineSite.AllocateOptions(31382)] = 47;
            firstNames[LineSite.AllocateOptions(31385)] = 48;
            firstNames[LineSite.AllocateOptions(31388)] = 49;
            firstNames[LineSite.AllocateOptions(31391)] = 50;
            firstNames[LineSite.AllocateOptions(31394)] = 51;
            firstNames[LineSite.AllocateOptions(31397)] = 52;
            firstNames[LineSite.AllocateOptions(31400)] = 53;
            firstNames[LineSite.AllocateOptions(163)] = 54;
            firstNames[LineSite.AllocateOptions(31403)] = 55;
            firstNames[LineSite.AllocateOptions(31406)] = 56;
            firstNames[LineSite.AllocateOptions(31409)] = 57;
            firstNames[LineSite.AllocateOptions(31412)] = 58;
            firstNames[LineSite.AllocateOptions(31415)] = 59;
            firstNames[LineSite.AllocateOptions(31438)] = 60;
            firstNames[LineSite.AllocateOptions(31457)] = 61;
            firstNames[LineSite.AllocateOptions(31482)] = 62;
            firstNames[LineSite.AllocateOptions(31505)] = 63;
            firstNames[LineSite.AllocateOptions(32229)] = 64;
            // Indices 65 through 91 again step the argument by 3: 31545 plus 3 times 26 gives
            // 31623 at index 91.
            firstNames[LineSite.AllocateOptions(31545)] = 65;
            firstNames[LineSite.AllocateOptions(31548)] = 66;
            firstNames[LineSite.AllocateOptions(31551)] = 67;
            firstNames[LineSite.AllocateOptions(31554)] = 68;
            firstNames[LineSite.AllocateOptions(31557)] = 69;
            firstNames[LineSite.AllocateOptions(31560)] = 70;
            firstNames[LineSite.AllocateOptions(31563)] = 71;
            firstNames[LineSite.AllocateOptions(31566)] = 72;
            firstNames[LineSite.AllocateOptions(31569)] = 73;
            firstNames[LineSite.AllocateOptions(31572)] = 74;
            firstNames[LineSite.AllocateOptions(31575)] = 75;
            firstNames[LineSite.AllocateOptions(31578)] = 76;
            firstNames[LineSite.AllocateOptions(31581)] = 77;
            firstNames[LineSite.AllocateOptions(31584)] = 78;
            firstNames[LineSite.AllocateOptions(31587)] = 79;
            firstNames[LineSite.AllocateOptions(31590)] = 80;
            firstNames[LineSite.AllocateOptions(31593)] = 81;
            firstNames[LineSite.AllocateOptions(31596)] = 82;
            firstNames[LineSite.AllocateOptions(31599)] = 83;
            firstNames[LineSite.AllocateOptions(31602)] = 84;
            firstNames[LineSite.AllocateOptions(31605)] = 85;
            firstNames[LineSite.AllocateOptions(31608)] = 86;
            firstNames[LineSite.AllocateOptions(31611)] = 87;
            firstNames[LineSite.AllocateOptions(31614)] = 88;
            firstNames[LineSite.AllocateOptions(31617)] = 89;
            firstNames[LineSite.AllocateOptions(31620)] = 90;
            firstNames[LineSite.AllocateOptions(31623)] = 91;
            firstNames[LineSite.AllocateOptions(31642)] = 92;
            firstNames[LineSite.AllocateOptions(31649)] = 93;
            firstNames[LineSite.AllocateOptions(31670)] = 94;
            // Argument 32041 first appears here for index 95 and is passed again for indices 97,
            // 109, 111, 112, 117 and 125. If AllocateOptions yields the same string for the same
            // argument, each later assignment replaces the stored value. After the method
            // finishes, that key maps to 125, and a lookup never returns 95, 97, 109, 111, 112 or
            // 117 for it.
            firstNames[LineSite.AllocateOptions(32041)] = 95;
            firstNames[LineSite.AllocateOptions(38015)] = 96;
            // Because of the repeated argument, this line updates the key stored for index 95 to
            // 97 rather than adding an entry. The indexer setter replaces an existing key's value,
            // whereas Add would throw ArgumentException here.
            firstNames[LineSite.AllocateOptions(32041)] = 97;
            firstNames[LineSite.AllocateOptions(32054)] = 98;
            firstNames[LineSite.AllocateOptions(31762)] = 99;
            firstNames[LineSite.AllocateOptions(32083)] = 100;
            firstNames[LineSite.AllocateOptions(32164)] = 101;
            firstNames[LineSite.AllocateOptions(31961)] = 102;
            firstNames[LineSite.AllocateOptions(31974)] = 103;
            firstNames[LineSite.AllocateOptions(32251)] = 104;
            firstNames[LineSite.AllocateOptions(32181)] = 105;
            firstNames[LineSite.AllocateOptions(33275)] = 106;
            firstNames[LineSite.AllocateOptions(31882)] = 107;
            firstNames[LineSite.AllocateOptions(32483)] = 108;
            firstNames[LineSite.AllocateOptions(32041)] = 109;
            firstNames[LineSite.AllocateOptions(33388)] = 110;
            firstNames[LineSite.AllocateOptions(32041)] = 111;
            firstNames[LineSite.AllocateOptions(32041)] = 112;
            firstNames[LineSite.AllocateOptions(31526)] = 113;
            firstNames[LineSite.AllocateOptions(31031)] = 114;
            firstNames[LineSite.AllocateOptions(31830)] = 115;
            firstNames[LineSite.AllocateOptions(32108)] = 116;
            firstNames[LineSite.AllocateOptions(32041)] = 117;
            firstNames[LineSite.AllocateOptions(31948)] = 118;
            firstNames[LineSite.AllocateOptions(32416)] = 119;
            firstNames[LineSite.AllocateOptions(32272)] = 120;
            firstNames[LineSite.AllocateOptions(32636)] = 121;
            firstNames[LineSite.AllocateOptions(33740)] = 122;
            firstNames[LineSite.AllocateOptions(31909)] = 123;
            firstNames[LineSite.AllocateOptions(32561)] = 124;
            // This is the last use of argument 32041. Under the same assumption, its key keeps the
            // value 125 from here to the end.
            firstNames[LineSite.AllocateOptions(32041)] = 125;
            firstNames[LineSite.AllocateOptions(33853)] = 126;
            firstNames[LineSite.AllocateOptions(33369)] = 127;
            firstNames[LineSite.AllocateOptions(31691)] = 128;
            firstNames[LineSite.AllocateOptions(31712)] = 129;
            firstNames[LineSite.AllocateOptions(31721)] = 130;
            firstNames[LineSite.AllocateOptions(31790)] = 131;
            firstNames[LineSite.AllocateOptions(31755)] = 132;
            firstNames[LineSite.AllocateOptions(32741)] = 133;
            firstNames[LineSite.AllocateOptions(31775)] = 134;
            firstNames[LineSite.AllocateOptions(32326)] = 135;
            firstNames[LineSite.AllocateOptions(32917)] = 136;
            firstNames[LineSite.AllocateOptions(32434)] = 137;
            firstNames[LineSite.AllocateOptions(31855)] = 138;
            firstNames[LineSite.AllocateOptions(32610)] = 139;
            // Argument 31129 was already used for index 13. If it yields the same string, this
            // line changes that key's value from 13 to 140. A lookup of that string gives 140, and
            // 13 no longer appears as a value unless another argument produces a string mapped to
            // it.
            firstNames[LineSite.AllocateOptions(31129)] = 140;
            firstNames[LineSite.AllocateOptions(32834)] = 141;
            firstNames[LineSite.AllocateOptions(32283)] = 142;
            firstNames[LineSite.AllocateOptions(32760)] = 143;
            firstNames[LineSite.AllocateOptions(32677)] = 144;
            firstNames[LineSite.AllocateOptions(32811)] = 145;
            firstNames[LineSite.AllocateOptions(32890)] = 146;
            firstNames[LineSite.AllocateOptions(32240)] = 147;
            firstNames[LineSite.AllocateOptions(32631)] = 148;
            firstNames[LineSite.AllocateOptions(32022)] = 149;
            firstNames[LineSite.AllocateOptions(31993)] = 150;
            firstNames[LineSite.AllocateOptions(32352)] = 151;
            firstNames[LineSite.AllocateOptions(32587)] = 152;
            firstNames[LineSite.AllocateOptions(32488)] = 153;
            firstNames[LineSite.AllocateOptions(32135)] = 154;
            firstNames[LineSite.AllocateOptions(32707)] = 155;
            firstNames[LineSite.AllocateOptions(32662)] = 156;
            firstNames[LineSite.AllocateOptions(32784)] = 157;
            firstNames[LineSite.AllocateOptions(32204)] = 158;
            firstNames[LineSite.AllocateOptions(32991)] = 159;
            firstNames[LineSite.AllocateOptions(32936)] = 160;
            firstNames[LineSite.AllocateOptions(32949)] = 161;
            firstNames[LineSite.AllocateOptions(33015)] = 162;
            firstNames[LineSite.AllocateOptions(32972)] = 163;
            firstNames[LineSite.AllocateOptions(33004)] = 164;
            firstNames[LineSite.AllocateOptions(32429)] = 165;
            firstNames[LineSite.AllocateOptions(33028)] = 166;
            firstNames[LineSite.AllocateOptions(33100)] = 167;
            firstNames[LineSite.AllocateOptions(33045)] = 168;
            firstNames[LineSite.AllocateOptions(33058)] = 169;
            firstNames[LineSite.AllocateOptions(33081)] = 170;
            firstNames[LineSite.AllocateOptions(33168)] = 171;
            firstNames[LineSite.AllocateOptions(33113)] = 172;
            firstNames[LineSite.AllocateOptions(33126)] = 173;
            firstNames[LineSite.AllocateOptions(33149)] = 174;
            firstNames[LineSite.AllocateOptions(32655)] = 175;
            firstNames[LineSite.AllocateOptions(33181)] = 176;
            firstNames[LineSite.AllocateOptions(33249)] = 177;
            firstNames[LineSite.AllocateOptions(33194)] = 178;
            firstNames[LineSite.AllocateOptions(33207)] = 179;
            firstNames[LineSite.AllocateOptions(33262)] = 180;
            firstNames[LineSite.AllocateOptions(33230)] = 181;
            firstNames[LineSite.AllocateOptions(32873)] = 182;
            firstNames[LineSite.AllocateOptions(32470)] = 183;
            firstNames[LineSite.AllocateOptions(33343)] = 184;
            firstNames[LineSite.AllocateOptions(33288)] = 185;
            firstNames[LineSite.AllocateOptions(33301)] = 186;
            firstNames[LineSite.AllocateOptions(33324)] = 187;
            firstNames[LineSite.AllocateOptions(33356)] = 188;
            firstNames[LineSite.AllocateOptions(32696)] = 189;
            firstNames[LineSite.AllocateOptions(32566)] = 190;
            firstNames[LineSite.AllocateOptions(33456)] = 191;
            firstNames[LineSite.AllocateOptions(33401)] = 192;
            firstNames[LineSite.AllocateOptions(33414)] = 193;
            firstNames[LineSite.AllocateOptions(33480)] = 194;
            firstNames[LineSite.AllocateOptions(33437)] = 195;
            firstNames[LineSite.AllocateOptions(33469)] = 196;
            firstNames[LineSite.AllocateOptions(32513)] = 197;
            firstNames[LineSite.AllocateOptions(33493)] = 198;
            firstNames[LineSite.AllocateOptions(33565)] = 199;
            firstNames[LineSite.AllocateOptions(33510)] = 200;
            firstNames[LineSite.AllocateOptions(33523)] = 201;
            firstNames[LineSite.AllocateOptions(33546)] = 202;
            firstNames[LineSite.AllocateOptions(33633)] = 203;
            // Suppose each repeated argument gives one string and every other argument gives a
            // distinct one. The seven uses of 32041 then collapse to one entry and the two uses of
            // 31129 to one, so the dictionary ends with 223 minus 7, that is 216 entries.
            firstNames[LineSite.AllocateOptions(33578)] = 204;
            firstNames[LineSite.AllocateOptions(33591)] = 205;
            firstNames[LineSite.AllocateOptions(33614)] = 206;
            firstNames[LineSite.AllocateOptions(32866)] = 207;
            firstNames[LineSite.AllocateOptions(33646)] = 208;
            firstNames[LineSite.AllocateOptions(33714)] = 209;
            firstNames[LineSite.AllocateOptions(33659)] = 210;
            // This is the last assignment, and 222 is the highest value stored, so every value
            // read from firstNames lies between 0 and 222. Not every number in that range is sure
            // to be present, because overwritten indices such as 13 and 95 drop out.
            firstNames[LineSite.AllocateOptions(33672)] = 211;
            firstNames[LineSite.AllocateOptions(33727)] = 212;
            firstNames[LineSite.AllocateOptions(33695)] = 213;
            firstNames[LineSite.AllocateOptions(32728)] = 214;
            firstNames[LineSite.AllocateOptions(32548)] = 215;
            firstNames[LineSite.AllocateOptions(33808)] = 216;
            firstNames[LineSite.AllocateOptions(33753)] = 217;
            firstNames[LineSite.AllocateOptions(33766)] = 218;
            firstNames[LineSite.AllocateOptions(33789)] = 219;
            firstNames[LineSite.AllocateOptions(33821)] = 220;
            firstNames[LineSite.AllocateOptions(32773)] = 221;
            firstNames[LineSite.AllocateOptions(33834)] = 222;
        }
    }
}
