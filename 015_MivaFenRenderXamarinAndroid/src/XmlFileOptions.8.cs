/*
 * Builds a static lookup table that maps strings to small integer codes. Each key is the string
 * returned by MenuItemOptions.ShowDomain for a numeric argument, and the codes count up from 0 to
 * 222 in the order they are written. The table sits in one static field, shared by the class and
 * every instance. That field is null until CleanOutline runs, and each run replaces it with a
 * fresh dictionary rather than clearing the old one. Entries are stored with the indexer instead
 * of Add, so a key that comes up twice does not throw; the later write replaces the earlier code.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Derives from PathSite. The members declared here are all static, so the table they hold does
    /// not depend on any instance of the class.
    /// </summary>
    internal class XmlFileOptions : PathSite {
        /// <summary>
        /// Has no access modifier, so it is private to this class. It stays null until CleanOutline
        /// assigns it, and reading it before then gives null, not an empty map. Lookups with its
        /// indexer throw KeyNotFoundException for an absent key, so callers that may meet unknown
        /// strings need TryGetValue or ContainsKey. The default string comparer is used, so keys
        /// match by exact, case-sensitive ordinal comparison.
        /// </summary>
        static Dictionary<string, int> categoryDisposed;
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the new dictionary left in the
        /// static field. It makes 223 indexer writes, one ShowDomain call each, so the work is the
        /// same on every call. Calling it again discards the previous table, but any reference
        /// already read from the field keeps pointing at the old dictionary and its old entries.
        /// </summary>
        private static void CleanOutline() {
            // The new dictionary is stored in the field before any entry is added, so for the
            // length of this method the field holds a partly filled map. Any code that reads the
            // field during the build sees only the keys written so far. The dictionary starts with
            // default capacity and grows as entries are added.
            categoryDisposed = new Dictionary<string, int>();
            // Each following line writes the next code, so a key's code equals its position in
            // this sequence, counting from zero. For example, the string from ShowDomain(30922)
            // gets 0 and the one from ShowDomain(30933) gets 1. That holds until a later line
            // writes the same key again, which moves the key to the later position.
            categoryDisposed[MenuItemOptions.ShowDomain(30922)] = 0;
            categoryDisposed[MenuItemOptions.ShowDomain(30933)] = 1;
            categoryDisposed[MenuItemOptions.ShowDomain(30946)] = 2;
            categoryDisposed[MenuItemOptions.ShowDomain(30963)] = 3;
            categoryDisposed[MenuItemOptions.ShowDomain(30984)] = 4;
            categoryDisposed[MenuItemOptions.ShowDomain(30997)] = 5;
            categoryDisposed[MenuItemOptions.ShowDomain(31012)] = 6;
            // The arguments passed to ShowDomain do not rise in step with the codes. Here 31807
            // falls between 31012 and 31052, yet its code is simply the next one in the count, 7.
            // Only the order of the lines decides each code; the size of the argument plays no
            // part.
            categoryDisposed[MenuItemOptions.ShowDomain(31807)] = 7;
            categoryDisposed[MenuItemOptions.ShowDomain(31052)] = 8;
            categoryDisposed[MenuItemOptions.ShowDomain(31071)] = 9;
            categoryDisposed[MenuItemOptions.ShowDomain(31092)] = 10;
            categoryDisposed[MenuItemOptions.ShowDomain(31109)] = 11;
            categoryDisposed[MenuItemOptions.ShowDomain(31118)] = 12;
            categoryDisposed[MenuItemOptions.ShowDomain(31129)] = 13;
            categoryDisposed[MenuItemOptions.ShowDomain(31142)] = 14;
            categoryDisposed[MenuItemOptions.ShowDomain(31155)] = 15;
            categoryDisposed[MenuItemOptions.ShowDomain(31166)] = 16;
            categoryDisposed[MenuItemOptions.ShowDomain(31175)] = 17;
            categoryDisposed[MenuItemOptions.ShowDomain(31182)] = 18;
            categoryDisposed[MenuItemOptions.ShowDomain(31189)] = 19;
            categoryDisposed[MenuItemOptions.ShowDomain(31200)] = 20;
            categoryDisposed[MenuItemOptions.ShowDomain(31209)] = 21;
            categoryDisposed[MenuItemOptions.ShowDomain(31218)] = 22;
            categoryDisposed[MenuItemOptions.ShowDomain(31225)] = 23;
            categoryDisposed[MenuItemOptions.ShowDomain(31236)] = 24;
            categoryDisposed[MenuItemOptions.ShowDomain(31247)] = 25;
            categoryDisposed[MenuItemOptions.ShowDomain(31256)] = 26;
            categoryDisposed[MenuItemOptions.ShowDomain(31267)] = 27;
            categoryDisposed[MenuItemOptions.ShowDomain(31286)] = 28;
            categoryDisposed[MenuItemOptions.ShowDomain(31295)] = 29;
            categoryDisposed[MenuItemOptions.ShowDomain(31306)] = 30;
            categoryDisposed[MenuItemOptions.ShowDomain(31321)] = 31;
            categoryDisposed[MenuItemOptions.ShowDomain(31338)] = 32;
            categoryDisposed[MenuItemOptions.ShowDomain(31343)] = 33;
            categoryDisposed[MenuItemOptions.ShowDomain(31346)] = 34;
            categoryDisposed[MenuItemOptions.ShowDomain(31349)] = 35;
            categoryDisposed[MenuItemOptions.ShowDomain(31352)] = 36;
            categoryDisposed[MenuItemOptions.ShowDomain(31355)] = 37;
            categoryDisposed[MenuItemOptions.ShowDomain(31358)] = 38;
            categoryDisposed[MenuItemOptions.ShowDomain(31361)] = 39;
            // An argument far outside the range of its neighbours still takes the next code in
            // line. Here 166 sits between 31361 and 31364 and gets 40. The same happens further
            // down with 163, which gets 54.
            categoryDisposed[MenuItemOptions.ShowDomain(166)] = 40;
            categoryDisposed[MenuItemOptions.ShowDomain(31364)] = 41;
            categoryDisposed[MenuItemOptions.ShowDomain(31367)] = 42;
            categoryDisposed[MenuItemOptions.ShowDomain(31370)] = 43;
            categoryDisposed[MenuItemOptions.ShowDomain(31373)] = 44;
            categoryDisposed[MenuItemOptions.ShowDomain(31376)] = 45;
            categoryDisposed[MenuItemOptions.ShowDomain(31379)] = 46;
            categoryDisposed[MenuItemOptions.ShowDomain(31382)] = 47;
            categoryDisposed[MenuItemOptions.ShowDomain(31385)] = 48;
            categoryDisposed[MenuItemOptions.ShowDomain(31388)] = 49;
            categoryDisposed[MenuItemOptions.ShowDomain(31391)] = 50;
            categoryDisposed[MenuItemOptions.ShowDomain(31394)] = 51;
            categoryDisposed[MenuItemOptions.ShowDomain(31397)] = 52;
            categoryDisposed[MenuItemOptions.ShowDomain(31400)] = 53;
            categoryDisposed[MenuItemOptions.ShowDomain(163)] = 54;
            categoryDisposed[MenuItemOptions.ShowDomain(31403)] = 55;
            categoryDisposed[MenuItemOptions.ShowDomain(31406)] = 56;
            categoryDisposed[MenuItemOptions.ShowDomain(31409)] = 57;
            categoryDisposed[MenuItemOptions.ShowDomain(31412)] = 58;
            categoryDisposed[MenuItemOptions.ShowDomain(31415)] = 59;
            categoryDisposed[MenuItemOptions.ShowDomain(31438)] = 60;
            categoryDisposed[MenuItemOptions.ShowDomain(31457)] = 61;
            categoryDisposed[MenuItemOptions.ShowDomain(31482)] = 62;
            categoryDisposed[MenuItemOptions.ShowDomain(31505)] = 63;
            categoryDisposed[MenuItemOptions.ShowDomain(32229)] = 64;
            categoryDisposed[MenuItemOptions.ShowDomain(31545)] = 65;
            categoryDisposed[MenuItemOptions.ShowDomain(31548)] = 66;
            categoryDisposed[MenuItemOptions.ShowDomain(31551)] = 67;
            categoryDisposed[MenuItemOptions.ShowDomain(31554)] = 68;
            categoryDisposed[MenuItemOptions.ShowDomain(31557)] = 69;
            categoryDisposed[MenuItemOptions.ShowDomain(31560)] = 70;
            categoryDisposed[MenuItemOptions.ShowDomain(31563)] = 71;
            categoryDisposed[MenuItemOptions.ShowDomain(31566)] = 72;
            categoryDisposed[MenuItemOptions.ShowDomain(31569)] = 73;
            categoryDisposed[MenuItemOptions.ShowDomain(31572)] = 74;
            categoryDisposed[MenuItemOptions.ShowDomain(31575)] = 75;
            categoryDisposed[MenuItemOptions.ShowDomain(31578)] = 76;
            categoryDisposed[MenuItemOptions.ShowDomain(31581)] = 77;
            categoryDisposed[MenuItemOptions.ShowDomain(31584)] = 78;
            categoryDisposed[MenuItemOptions.ShowDomain(31587)] = 79;
            categoryDisposed[MenuItemOptions.ShowDomain(31590)] = 80;
            categoryDisposed[MenuItemOptions.ShowDomain(31593)] = 81;
            categoryDisposed[MenuItemOptions.ShowDomain(31596)] = 82;
            categoryDisposed[MenuItemOptions.ShowDomain(31599)] = 83;
            categoryDisposed[MenuItemOptions.ShowDomain(31602)] = 84;
            categoryDisposed[MenuItemOptions.ShowDomain(31605)] = 85;
            categoryDisposed[MenuItemOptions.ShowDomain(31608)] = 86;
            categoryDisposed[MenuItemOptions.ShowDomain(31611)] = 87;
            categoryDisposed[MenuItemOptions.ShowDomain(31614)] = 88;
            categoryDisposed[MenuItemOptions.ShowDomain(31617)] = 89;
            categoryDisposed[MenuItemOptions.ShowDomain(31620)] = 90;
            categoryDisposed[MenuItemOptions.ShowDomain(31623)] = 91;
            categoryDisposed[MenuItemOptions.ShowDomain(31642)] = 92;
            categoryDisposed[MenuItemOptions.ShowDomain(31649)] = 93;
            categoryDisposed[MenuItemOptions.ShowDomain(31670)] = 94;
            // This is the first write for the string from ShowDomain(32041), which gets 95 for
            // now. The same argument comes back at codes 97, 109, 111, 112, 117 and 125. If
            // ShowDomain returns equal strings for equal arguments, each of those writes replaces
            // the one before it. The key then ends with 125, and 95 is left with no key.
            categoryDisposed[MenuItemOptions.ShowDomain(32041)] = 95;
            categoryDisposed[MenuItemOptions.ShowDomain(38015)] = 96;
            // This repeats the key written two lines above, so it raises that key's code from 95
            // to 97 instead of adding an entry. The code 96, written just before for
            // ShowDomain(38015), is not touched.
            categoryDisposed[MenuItemOptions.ShowDomain(32041)] = 97;
            categoryDisposed[MenuItemOptions.ShowDomain(32054)] = 98;
            categoryDisposed[MenuItemOptions.ShowDomain(31762)] = 99;
            categoryDisposed[MenuItemOptions.ShowDomain(32083)] = 100;
            categoryDisposed[MenuItemOptions.ShowDomain(32164)] = 101;
            categoryDisposed[MenuItemOptions.ShowDomain(31961)] = 102;
            categoryDisposed[MenuItemOptions.ShowDomain(31974)] = 103;
            categoryDisposed[MenuItemOptions.ShowDomain(32251)] = 104;
            categoryDisposed[MenuItemOptions.ShowDomain(32181)] = 105;
            categoryDisposed[MenuItemOptions.ShowDomain(33275)] = 106;
            categoryDisposed[MenuItemOptions.ShowDomain(31882)] = 107;
            categoryDisposed[MenuItemOptions.ShowDomain(32483)] = 108;
            // Another write to the key from ShowDomain(32041), moving its code from 97 to 109. The
            // dictionary's count stays the same.
            categoryDisposed[MenuItemOptions.ShowDomain(32041)] = 109;
            categoryDisposed[MenuItemOptions.ShowDomain(33388)] = 110;
            // These two consecutive writes for ShowDomain(32041) move that key's code from 109 to
            // 111 and then to 112. Only the second value survives.
            categoryDisposed[MenuItemOptions.ShowDomain(32041)] = 111;
            categoryDisposed[MenuItemOptions.ShowDomain(32041)] = 112;
            categoryDisposed[MenuItemOptions.ShowDomain(31526)] = 113;
            categoryDisposed[MenuItemOptions.ShowDomain(31031)] = 114;
            categoryDisposed[MenuItemOptions.ShowDomain(31830)] = 115;
            categoryDisposed[MenuItemOptions.ShowDomain(32108)] = 116;
            // The key from ShowDomain(32041) moves on to 117 here. It moves once more before the
            // end of the method.
            categoryDisposed[MenuItemOptions.ShowDomain(32041)] = 117;
            categoryDisposed[MenuItemOptions.ShowDomain(31948)] = 118;
            categoryDisposed[MenuItemOptions.ShowDomain(32416)] = 119;
            categoryDisposed[MenuItemOptions.ShowDomain(32272)] = 120;
            categoryDisposed[MenuItemOptions.ShowDomain(32636)] = 121;
            categoryDisposed[MenuItemOptions.ShowDomain(33740)] = 122;
            categoryDisposed[MenuItemOptions.ShowDomain(31909)] = 123;
            categoryDisposed[MenuItemOptions.ShowDomain(32561)] = 124;
            // This is the last write for the key from ShowDomain(32041), so its final code is 125.
            // Codes 95, 97, 109, 111, 112 and 117 are each overwritten and end up unmapped, while
            // 125 remains.
            categoryDisposed[MenuItemOptions.ShowDomain(32041)] = 125;
            categoryDisposed[MenuItemOptions.ShowDomain(33853)] = 126;
            categoryDisposed[MenuItemOptions.ShowDomain(33369)] = 127;
            categoryDisposed[MenuItemOptions.ShowDomain(31691)] = 128;
            categoryDisposed[MenuItemOptions.ShowDomain(31712)] = 129;
            categoryDisposed[MenuItemOptions.ShowDomain(31721)] = 130;
            categoryDisposed[MenuItemOptions.ShowDomain(31790)] = 131;
            categoryDisposed[MenuItemOptions.ShowDomain(31755)] = 132;
            categoryDisposed[MenuItemOptions.ShowDomain(32741)] = 133;
            categoryDisposed[MenuItemOptions.ShowDomain(31775)] = 134;
            categoryDisposed[MenuItemOptions.ShowDomain(32326)] = 135;
            categoryDisposed[MenuItemOptions.ShowDomain(32917)] = 136;
            categoryDisposed[MenuItemOptions.ShowDomain(32434)] = 137;
            categoryDisposed[MenuItemOptions.ShowDomain(31855)] = 138;
            categoryDisposed[MenuItemOptions.ShowDomain(32610)] = 139;
            // ShowDomain(31129) was first written with code 13, so this line moves that key to
            // 140. If equal arguments give equal strings, no key is left with code 13. A reverse
            // lookup from code to key would then find nothing for 13 or for the six overwritten
            // codes above.
            categoryDisposed[MenuItemOptions.ShowDomain(31129)] = 140;
            categoryDisposed[MenuItemOptions.ShowDomain(32834)] = 141;
            categoryDisposed[MenuItemOptions.ShowDomain(32283)] = 142;
            categoryDisposed[MenuItemOptions.ShowDomain(32760)] = 143;
            categoryDisposed[MenuItemOptions.ShowDomain(32677)] = 144;
            categoryDisposed[MenuItemOptions.ShowDomain(32811)] = 145;
            categoryDisposed[MenuItemOptions.ShowDomain(32890)] = 146;
            categoryDisposed[MenuItemOptions.ShowDomain(32240)] = 147;
            categoryDisposed[MenuItemOptions.ShowDomain(32631)] = 148;
            categoryDisposed[MenuItemOptions.ShowDomain(32022)] = 149;
            categoryDisposed[MenuItemOptions.ShowDomain(31993)] = 150;
            categoryDisposed[MenuItemOptions.ShowDomain(32352)] = 151;
            categoryDisposed[MenuItemOptions.ShowDomain(32587)] = 152;
            categoryDisposed[MenuItemOptions.ShowDomain(32488)] = 153;
            categoryDisposed[MenuItemOptions.ShowDomain(32135)] = 154;
            categoryDisposed[MenuItemOptions.ShowDomain(32707)] = 155;
            categoryDisposed[MenuItemOptions.ShowDomain(32662)] = 156;
            categoryDisposed[MenuItemOptions.ShowDomain(32784)] = 157;
            categoryDisposed[MenuItemOptions.ShowDomain(32204)] = 158;
            categoryDisposed[MenuItemOptions.ShowDomain(32991)] = 159;
            categoryDisposed[MenuItemOptions.ShowDomain(32936)] = 160;
            categoryDisposed[MenuItemOptions.ShowDomain(32949)] = 161;
            categoryDisposed[MenuItemOptions.ShowDomain(33015)] = 162;
            categoryDisposed[MenuItemOptions.ShowDomain(32972)] = 163;
            categoryDisposed[MenuItemOptions.ShowDomain(33004)] = 164;
            categoryDisposed[MenuItemOptions.ShowDomain(32429)] = 165;
            categoryDisposed[MenuItemOptions.ShowDomain(33028)] = 166;
            categoryDisposed[MenuItemOptions.ShowDomain(33100)] = 167;
            categoryDisposed[MenuItemOptions.ShowDomain(33045)] = 168;
            categoryDisposed[MenuItemOptions.ShowDomain(33058)] = 169;
            categoryDisposed[MenuItemOptions.ShowDomain(33081)] = 170;
            categoryDisposed[MenuItemOptions.ShowDomain(33168)] = 171;
            categoryDisposed[MenuItemOptions.ShowDomain(33113)] = 172;
            categoryDisposed[MenuItemOptions.ShowDomain(33126)] = 173;
            categoryDisposed[MenuItemOptions.ShowDomain(33149)] = 174;
            categoryDisposed[MenuItemOptions.ShowDomain(32655)] = 175;
            categoryDisposed[MenuItemOptions.ShowDomain(33181)] = 176;
            categoryDisposed[MenuItemOptions.ShowDomain(33249)] = 177;
            categoryDisposed[MenuItemOptions.ShowDomain(33194)] = 178;
            categoryDisposed[MenuItemOptions.ShowDomain(33207)] = 179;
            categoryDisposed[MenuItemOptions.ShowDomain(33262)] = 180;
            categoryDisposed[MenuItemOptions.ShowDomain(33230)] = 181;
            categoryDisposed[MenuItemOptions.ShowDomain(32873)] = 182;
            categoryDisposed[MenuItemOptions.ShowDomain(32470)] = 183;
            categoryDisposed[MenuItemOptions.ShowDomain(33343)] = 184;
            categoryDisposed[MenuItemOptions.ShowDomain(33288)] = 185;
            categoryDisposed[MenuItemOptions.ShowDomain(33301)] = 186;
            categoryDisposed[MenuItemOptions.ShowDomain(33324)] = 187;
            categoryDisposed[MenuItemOptions.ShowDomain(33356)] = 188;
            categoryDisposed[MenuItemOptions.ShowDomain(32696)] = 189;
            categoryDisposed[MenuItemOptions.ShowDomain(32566)] = 190;
            categoryDisposed[MenuItemOptions.ShowDomain(33456)] = 191;
            categoryDisposed[MenuItemOptions.ShowDomain(33401)] = 192;
            categoryDisposed[MenuItemOptions.ShowDomain(33414)] = 193;
            categoryDisposed[MenuItemOptions.ShowDomain(33480)] = 194;
            categoryDisposed[MenuItemOptions.ShowDomain(33437)] = 195;
            categoryDisposed[MenuItemOptions.ShowDomain(33469)] = 196;
            categoryDisposed[MenuItemOptions.ShowDomain(32513)] = 197;
            categoryDisposed[MenuItemOptions.ShowDomain(33493)] = 198;
            categoryDisposed[MenuItemOptions.ShowDomain(33565)] = 199;
            categoryDisposed[MenuItemOptions.ShowDomain(33510)] = 200;
            categoryDisposed[MenuItemOptions.ShowDomain(33523)] = 201;
            categoryDisposed[MenuItemOptions.ShowDomain(33546)] = 202;
            categoryDisposed[MenuItemOptions.ShowDomain(33633)] = 203;
            categoryDisposed[MenuItemOptions.ShowDomain(33578)] = 204;
            categoryDisposed[MenuItemOptions.ShowDomain(33591)] = 205;
            categoryDisposed[MenuItemOptions.ShowDomain(33614)] = 206;
            categoryDisposed[MenuItemOptions.ShowDomain(32866)] = 207;
            categoryDisposed[MenuItemOptions.ShowDomain(33646)] = 208;
            categoryDisposed[MenuItemOptions.ShowDomain(33714)] = 209;
            categoryDisposed[MenuItemOptions.ShowDomain(33659)] = 210;
            categoryDisposed[MenuItemOptions.ShowDomain(33672)] = 211;
            categoryDisposed[MenuItemOptions.ShowDomain(33727)] = 212;
            categoryDisposed[MenuItemOptions.ShowDomain(33695)] = 213;
            categoryDisposed[MenuItemOptions.ShowDomain(32728)] = 214;
            categoryDisposed[MenuItemOptions.ShowDomain(32548)] = 215;
            categoryDisposed[MenuItemOptions.ShowDomain(33808)] = 216;
            categoryDisposed[MenuItemOptions.ShowDomain(33753)] = 217;
            categoryDisposed[MenuItemOptions.ShowDomain(33766)] = 218;
            categoryDisposed[MenuItemOptions.ShowDomain(33789)] = 219;
            categoryDisposed[MenuItemOptions.ShowDomain(33821)] = 220;
            categoryDisposed[MenuItemOptions.ShowDomain(32773)] = 221;
            // This is the final write, so 222 is the highest code the table can hold, after 223
            // writes in all. If each distinct argument gives its own string, the repeats of 32041
            // and 31129 collapse seven writes into existing keys. The finished table would then
            // hold 216 entries, with codes 13, 95, 97, 109, 111, 112 and 117 missing from its
            // values.
            categoryDisposed[MenuItemOptions.ShowDomain(33834)] = 222;
        }
    }
}
