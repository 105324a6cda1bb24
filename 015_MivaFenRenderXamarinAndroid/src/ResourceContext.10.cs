/*
 * Builds a static lookup table, previousKeywords, that maps the string returned by
 * ClientSettings.UnregisterIcon for each fixed integer argument to a position number from 0 to
 * 222. ViewWindow creates a fresh Dictionary<string, int> and fills it with 223 indexer
 * assignments in source order, so each entry's value equals its place in that sequence. The table
 * is static state of ResourceContext, so ViewWindow has to run before any code looks keys up in
 * previousKeywords. Running it again swaps in a new instance instead of editing the old one. Keys
 * that come back equal overwrite each other, and the later position is kept.
 */
using System.Collections.Generic;
using MivaFen;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ResourceContext : MivaFen.Render.Xamarin.Android.QueueCollection
    {
        /// <summary>
        /// Takes no arguments and returns nothing. Its only effect is to replace the static
        /// previousKeywords field. Every run repeats all 223 UnregisterIcon calls and rebuilds the
        /// whole table from scratch, so no entry carries over from an earlier run.
        /// </summary>
        private static void ViewWindow()
        {
            // The new dictionary is stored in the field before any entry is added. An exception
            // part way through therefore leaves the field pointing at a partly filled table, and a
            // reader on another thread can see it while it is still being filled. Code that kept a
            // reference to the previous instance goes on seeing that old table unchanged. The
            // default comparer for string keys is ordinal and case-sensitive, so a lookup must
            // match the returned text exactly.
            previousKeywords = new Dictionary<string, int>();

            // The indexer set is used instead of Add, so a key that is already present gets the
            // newer value instead of raising ArgumentException. A null key still throws
            // ArgumentNullException and stops the fill at that line. Worked example: this first
            // assignment stores position 0, the next stores 1, and so on by one per line up to 222
            // at the end of the method.
            previousKeywords[ClientSettings.UnregisterIcon(30922)] = 0;
            previousKeywords[ClientSettings.UnregisterIcon(30933)] = 1;
            previousKeywords[ClientSettings.UnregisterIcon(30946)] = 2;
            previousKeywords[ClientSettings.UnregisterIcon(30963)] = 3;
            previousKeywords[ClientSettings.UnregisterIcon(30984)] = 4;
            previousKeywords[ClientSettings.UnregisterIcon(30997)] = 5;
            previousKeywords[ClientSettings.UnregisterIcon(31012)] = 6;
            previousKeywords[ClientSettings.UnregisterIcon(31807)] = 7;
            previousKeywords[ClientSettings.UnregisterIcon(31052)] = 8;
            previousKeywords[ClientSettings.UnregisterIcon(31071)] = 9;
            previousKeywords[ClientSettings.UnregisterIcon(31092)] = 10;
            previousKeywords[ClientSettings.UnregisterIcon(31109)] = 11;
            previousKeywords[ClientSettings.UnregisterIcon(31118)] = 12;
            previousKeywords[ClientSettings.UnregisterIcon(31129)] = 13;
            previousKeywords[ClientSettings.UnregisterIcon(31142)] = 14;
            previousKeywords[ClientSettings.UnregisterIcon(31155)] = 15;
            previousKeywords[ClientSettings.UnregisterIcon(31166)] = 16;
            previousKeywords[ClientSettings.UnregisterIcon(31175)] = 17;
            previousKeywords[ClientSettings.UnregisterIcon(31182)] = 18;
            previousKeywords[ClientSettings.UnregisterIcon(31189)] = 19;
            previousKeywords[ClientSettings.UnregisterIcon(31200)] = 20;
            previousKeywords[ClientSettings.UnregisterIcon(31209)] = 21;
            previousKeywords[ClientSettings.UnregisterIcon(31218)] = 22;
            previousKeywords[ClientSettings.UnregisterIcon(31225)] = 23;
            previousKeywords[ClientSettings.UnregisterIcon(31236)] = 24;
            previousKeywords[ClientSettings.UnregisterIcon(31247)] = 25;
            previousKeywords[ClientSettings.UnregisterIcon(31256)] = 26;
            previousKeywords[ClientSettings.UnregisterIcon(31267)] = 27;
            previousKeywords[ClientSettings.UnregisterIcon(31286)] = 28;
            previousKeywords[ClientSettings.UnregisterIcon(31295)] = 29;
            previousKeywords[ClientSettings.UnregisterIcon(31306)] = 30;
            previousKeywords[ClientSettings.UnregisterIcon(31321)] = 31;
            previousKeywords[ClientSettings.UnregisterIcon(31338)] = 32;
            previousKeywords[ClientSettings.UnregisterIcon(31343)] = 33;
            previousKeywords[ClientSettings.UnregisterIcon(31346)] = 34;
            previousKeywords[ClientSettings.UnregisterIcon(31349)] = 35;
            previousKeywords[ClientSettings.UnregisterIcon(31352)] = 36;
            previousKeywords[ClientSettings.UnregisterIcon(31355)] = 37;
            previousKeywords[ClientSettings.UnregisterIcon(31358)] = 38;
            previousKeywords[ClientSettings.UnregisterIcon(31361)] = 39;
            // The stored value depends only on this line's place in the sequence, not on the
            // argument passed. Inserting or removing a line anywhere above would shift every later
            // position by one and change what callers get back for those keys.
            previousKeywords[ClientSettings.UnregisterIcon(166)] = 40;
            previousKeywords[ClientSettings.UnregisterIcon(31364)] = 41;
            previousKeywords[ClientSettings.UnregisterIcon(31367)] = 42;
            previousKeywords[ClientSettings.UnregisterIcon(31370)] = 43;
            previousKeywords[ClientSettings.UnregisterIcon(31373)] = 44;
            previousKeywords[ClientSettings.UnregisterIcon(31376)] = 45;
            previousKeywords[ClientSettings.UnregisterIcon(31379)] = 46;
            previousKeywords[ClientSettings.UnregisterIcon(31382)] = 47;
            previousKeywords[ClientSettings.UnregisterIcon(31385)] = 48;
            previousKeywords[ClientSettings.UnregisterIcon(31388)] = 49;
            previousKeywords[ClientSettings.UnregisterIcon(31391)] = 50;
            previousKeywords[ClientSettings.UnregisterIcon(31394)] = 51;
            previousKeywords[ClientSettings.UnregisterIcon(31397)] = 52;
            previousKeywords[ClientSettings.UnregisterIcon(31400)] = 53;
            previousKeywords[ClientSettings.UnregisterIcon(163)] = 54;
            previousKeywords[ClientSettings.UnregisterIcon(31403)] = 55;
            previousKeywords[ClientSettings.UnregisterIcon(31406)] = 56;
            previousKeywords[ClientSettings.UnregisterIcon(31409)] = 57;
            previousKeywords[ClientSettings.UnregisterIcon(31412)] = 58;
            previousKeywords[ClientSettings.UnregisterIcon(31415)] = 59;
            previousKeywords[ClientSettings.UnregisterIcon(31438)] = 60;
            previousKeywords[ClientSettings.UnregisterIcon(31457)] = 61;
            previousKeywords[ClientSettings.UnregisterIcon(31482)] = 62;
            previousKeywords[ClientSettings.UnregisterIcon(31505)] = 63;
            // The arguments are not in ascending order, here or elsewhere in the method. Only the
            // number on the right-hand side decides the value stored, so sorting or regrouping
            // these lines by argument would reassign positions.
            previousKeywords[ClientSettings.UnregisterIcon(32229)] = 64;
            previousKeywords[ClientSettings.UnregisterIcon(31545)] = 65;
            previousKeywords[ClientSettings.UnregisterIcon(31548)] = 66;
            previousKeywords[ClientSettings.UnregisterIcon(31551)] = 67;
            previousKeywords[ClientSettings.UnregisterIcon(31554)] = 68;
            previousKeywords[ClientSettings.UnregisterIcon(31557)] = 69;
            previousKeywords[ClientSettings.UnregisterIcon(31560)] = 70;
            previousKeywords[ClientSettings.UnregisterIcon(31563)] = 71;
            previousKeywords[ClientSettings.UnregisterIcon(31566)] = 72;
            previousKeywords[ClientSettings.UnregisterIcon(31569)] = 73;
            previousKeywords[ClientSettings.UnregisterIcon(31572)] = 74;
            previousKeywords[ClientSettings.UnregisterIcon(31575)] = 75;
            previousKeywords[ClientSettings.UnregisterIcon(31578)] = 76;
            previousKeywords[ClientSettings.UnregisterIcon(31581)] = 77;
            previousKeywords[ClientSettings.UnregisterIcon(31584)] = 78;
            previousKeywords[ClientSettings.UnregisterIcon(31587)] = 79;
            previousKeywords[ClientSettings.UnregisterIcon(31590)] = 80;
            previousKeywords[ClientSettings.UnregisterIcon(31593)] = 81;
            previousKeywords[ClientSettings.UnregisterIcon(31596)] = 82;
            previousKeywords[ClientSettings.UnregisterIcon(31599)] = 83;
            previousKeywords[ClientSettings.UnregisterIcon(31602)] = 84;
            previousKeywords[ClientSettings.UnregisterIcon(31605)] = 85;
            previousKeywords[ClientSettings.UnregisterIcon(31608)] = 86;
            previousKeywords[ClientSettings.UnregisterIcon(31611)] = 87;
            previousKeywords[ClientSettings.UnregisterIcon(31614)] = 88;
            previousKeywords[ClientSettings.UnregisterIcon(31617)] = 89;
            previousKeywords[ClientSettings.UnregisterIcon(31620)] = 90;
            previousKeywords[ClientSettings.UnregisterIcon(31623)] = 91;
            previousKeywords[ClientSettings.UnregisterIcon(31642)] = 92;
            previousKeywords[ClientSettings.UnregisterIcon(31649)] = 93;
            previousKeywords[ClientSettings.UnregisterIcon(31670)] = 94;
            // The argument 32041 is passed here for position 95 and again for positions 97, 109,
            // 111, 112, 117 and 125. If UnregisterIcon returns equal strings for equal arguments,
            // each of these assignments replaces the one before it, and the key ends up mapped to
            // 125. Positions 95, 97, 109, 111, 112 and 117 then cannot be reached through any key.
            previousKeywords[ClientSettings.UnregisterIcon(32041)] = 95;
            previousKeywords[ClientSettings.UnregisterIcon(38015)] = 96;
            // This is the second use of argument 32041. If the returned string equals the one from
            // position 95, this assignment replaces 95 with 97 for that key.
            previousKeywords[ClientSettings.UnregisterIcon(32041)] = 97;
            previousKeywords[ClientSettings.UnregisterIcon(32054)] = 98;
            previousKeywords[ClientSettings.UnregisterIcon(31762)] = 99;
            previousKeywords[ClientSettings.UnregisterIcon(32083)] = 100;
            previousKeywords[ClientSettings.UnregisterIcon(32164)] = 101;
            previousKeywords[ClientSettings.UnregisterIcon(31961)] = 102;
            previousKeywords[ClientSettings.UnregisterIcon(31974)] = 103;
            previousKeywords[ClientSettings.UnregisterIcon(32251)] = 104;
            previousKeywords[ClientSettings.UnregisterIcon(32181)] = 105;
            previousKeywords[ClientSettings.UnregisterIcon(33275)] = 106;
            previousKeywords[ClientSettings.UnregisterIcon(31882)] = 107;
            previousKeywords[ClientSettings.UnregisterIcon(32483)] = 108;
            // This is the third use of argument 32041. Under the same condition, the value for
            // that key moves from 97 to 109, and the count of distinct keys does not grow.
            previousKeywords[ClientSettings.UnregisterIcon(32041)] = 109;
            previousKeywords[ClientSettings.UnregisterIcon(33388)] = 110;
            // The argument 32041 is used on two consecutive lines here. With equal returned
            // strings, the key holds 111 only until the next line sets it to 112.
            previousKeywords[ClientSettings.UnregisterIcon(32041)] = 111;
            previousKeywords[ClientSettings.UnregisterIcon(32041)] = 112;
            previousKeywords[ClientSettings.UnregisterIcon(31526)] = 113;
            previousKeywords[ClientSettings.UnregisterIcon(31031)] = 114;
            previousKeywords[ClientSettings.UnregisterIcon(31830)] = 115;
            previousKeywords[ClientSettings.UnregisterIcon(32108)] = 116;
            // This is another use of argument 32041. With equal returned strings, position 117
            // replaces 112 for that key, and 112 becomes unreachable through it.
            previousKeywords[ClientSettings.UnregisterIcon(32041)] = 117;
            previousKeywords[ClientSettings.UnregisterIcon(31948)] = 118;
            previousKeywords[ClientSettings.UnregisterIcon(32416)] = 119;
            previousKeywords[ClientSettings.UnregisterIcon(32272)] = 120;
            previousKeywords[ClientSettings.UnregisterIcon(32636)] = 121;
            previousKeywords[ClientSettings.UnregisterIcon(33740)] = 122;
            previousKeywords[ClientSettings.UnregisterIcon(31909)] = 123;
            previousKeywords[ClientSettings.UnregisterIcon(32561)] = 124;
            // This is the last use of argument 32041. With equal returned strings, the value that
            // survives for that key is 125. Moving or deleting this line would change which
            // position the key resolves to.
            previousKeywords[ClientSettings.UnregisterIcon(32041)] = 125;
            previousKeywords[ClientSettings.UnregisterIcon(33853)] = 126;
            previousKeywords[ClientSettings.UnregisterIcon(33369)] = 127;
            previousKeywords[ClientSettings.UnregisterIcon(31691)] = 128;
            previousKeywords[ClientSettings.UnregisterIcon(31712)] = 129;
            previousKeywords[ClientSettings.UnregisterIcon(31721)] = 130;
            previousKeywords[ClientSettings.UnregisterIcon(31790)] = 131;
            previousKeywords[ClientSettings.UnregisterIcon(31755)] = 132;
            previousKeywords[ClientSettings.UnregisterIcon(32741)] = 133;
            previousKeywords[ClientSettings.UnregisterIcon(31775)] = 134;
            previousKeywords[ClientSettings.UnregisterIcon(32326)] = 135;
            previousKeywords[ClientSettings.UnregisterIcon(32917)] = 136;
            previousKeywords[ClientSettings.UnregisterIcon(32434)] = 137;
            previousKeywords[ClientSettings.UnregisterIcon(31855)] = 138;
            previousKeywords[ClientSettings.UnregisterIcon(32610)] = 139;
            previousKeywords[ClientSettings.UnregisterIcon(32855)] = 140;
            previousKeywords[ClientSettings.UnregisterIcon(32834)] = 141;
            previousKeywords[ClientSettings.UnregisterIcon(32283)] = 142;
            previousKeywords[ClientSettings.UnregisterIcon(32760)] = 143;
            previousKeywords[ClientSettings.UnregisterIcon(32677)] = 144;
            previousKeywords[ClientSettings.UnregisterIcon(32811)] = 145;
            previousKeywords[ClientSettings.UnregisterIcon(32890)] = 146;
            previousKeywords[ClientSettings.UnregisterIcon(32240)] = 147;
            previousKeywords[ClientSettings.UnregisterIcon(32631)] = 148;
            previousKeywords[ClientSettings.UnregisterIcon(32022)] = 149;
            previousKeywords[ClientSettings.UnregisterIcon(31993)] = 150;
            previousKeywords[ClientSettings.UnregisterIcon(32352)] = 151;
            previousKeywords[ClientSettings.UnregisterIcon(32587)] = 152;
            previousKeywords[ClientSettings.UnregisterIcon(32488)] = 153;
            previousKeywords[ClientSettings.UnregisterIcon(32135)] = 154;
            previousKeywords[ClientSettings.UnregisterIcon(32707)] = 155;
            previousKeywords[ClientSettings.UnregisterIcon(32662)] = 156;
            previousKeywords[ClientSettings.UnregisterIcon(32784)] = 157;
            previousKeywords[ClientSettings.UnregisterIcon(32204)] = 158;
            previousKeywords[ClientSettings.UnregisterIcon(32991)] = 159;
            previousKeywords[ClientSettings.UnregisterIcon(32936)] = 160;
            previousKeywords[ClientSettings.UnregisterIcon(32949)] = 161;
            previousKeywords[ClientSettings.UnregisterIcon(33015)] = 162;
            // Enumerating a Dictionary is not guaranteed to follow insertion order. Code that
            // needs the entries in position order should sort by value and not rely on how the
            // table iterates.
            previousKeywords[ClientSettings.UnregisterIcon(32972)] = 163;
            previousKeywords[ClientSettings.UnregisterIcon(33004)] = 164;
            previousKeywords[ClientSettings.UnregisterIcon(32429)] = 165;
            previousKeywords[ClientSettings.UnregisterIcon(33028)] = 166;
            previousKeywords[ClientSettings.UnregisterIcon(33100)] = 167;
            previousKeywords[ClientSettings.UnregisterIcon(33045)] = 168;
            previousKeywords[ClientSettings.UnregisterIcon(33058)] = 169;
            previousKeywords[ClientSettings.UnregisterIcon(33081)] = 170;
            previousKeywords[ClientSettings.UnregisterIcon(33168)] = 171;
            previousKeywords[ClientSettings.UnregisterIcon(33113)] = 172;
            previousKeywords[ClientSettings.UnregisterIcon(33126)] = 173;
            previousKeywords[ClientSettings.UnregisterIcon(33149)] = 174;
            previousKeywords[ClientSettings.UnregisterIcon(32655)] = 175;
            previousKeywords[ClientSettings.UnregisterIcon(33181)] = 176;
            previousKeywords[ClientSettings.UnregisterIcon(33249)] = 177;
            previousKeywords[ClientSettings.UnregisterIcon(33194)] = 178;
            previousKeywords[ClientSettings.UnregisterIcon(33207)] = 179;
            previousKeywords[ClientSettings.UnregisterIcon(33262)] = 180;
            previousKeywords[ClientSettings.UnregisterIcon(33230)] = 181;
            previousKeywords[ClientSettings.UnregisterIcon(32873)] = 182;
            previousKeywords[ClientSettings.UnregisterIcon(32470)] = 183;
            previousKeywords[ClientSettings.UnregisterIcon(33343)] = 184;
            previousKeywords[ClientSettings.UnregisterIcon(33288)] = 185;
            previousKeywords[ClientSettings.UnregisterIcon(33301)] = 186;
            previousKeywords[ClientSettings.UnregisterIcon(33324)] = 187;
            previousKeywords[ClientSettings.UnregisterIcon(33356)] = 188;
            previousKeywords[ClientSettings.UnregisterIcon(32696)] = 189;
            previousKeywords[ClientSettings.UnregisterIcon(32566)] = 190;
            previousKeywords[ClientSettings.UnregisterIcon(33456)] = 191;
            previousKeywords[ClientSettings.UnregisterIcon(33401)] = 192;
            previousKeywords[ClientSettings.UnregisterIcon(33414)] = 193;
            previousKeywords[ClientSettings.UnregisterIcon(33480)] = 194;
            previousKeywords[ClientSettings.UnregisterIcon(33437)] = 195;
            previousKeywords[ClientSettings.UnregisterIcon(33469)] = 196;
            previousKeywords[ClientSettings.UnregisterIcon(32513)] = 197;
            previousKeywords[ClientSettings.UnregisterIcon(33493)] = 198;
            previousKeywords[ClientSettings.UnregisterIcon(33565)] = 199;
            previousKeywords[ClientSettings.UnregisterIcon(33510)] = 200;
            previousKeywords[ClientSettings.UnregisterIcon(33523)] = 201;
            previousKeywords[ClientSettings.UnregisterIcon(33546)] = 202;
            previousKeywords[ClientSettings.UnregisterIcon(33633)] = 203;
            previousKeywords[ClientSettings.UnregisterIcon(33578)] = 204;
            previousKeywords[ClientSettings.UnregisterIcon(33591)] = 205;
            previousKeywords[ClientSettings.UnregisterIcon(33614)] = 206;
            previousKeywords[ClientSettings.UnregisterIcon(32866)] = 207;
            previousKeywords[ClientSettings.UnregisterIcon(33646)] = 208;
            previousKeywords[ClientSettings.UnregisterIcon(33714)] = 209;
            previousKeywords[ClientSettings.UnregisterIcon(33659)] = 210;
            previousKeywords[ClientSettings.UnregisterIcon(33672)] = 211;
            previousKeywords[ClientSettings.UnregisterIcon(33727)] = 212;
            previousKeywords[ClientSettings.UnregisterIcon(33695)] = 213;
            previousKeywords[ClientSettings.UnregisterIcon(32728)] = 214;
            previousKeywords[ClientSettings.UnregisterIcon(32548)] = 215;
            previousKeywords[ClientSettings.UnregisterIcon(33808)] = 216;
            previousKeywords[ClientSettings.UnregisterIcon(33753)] = 217;
            previousKeywords[ClientSettings.UnregisterIcon(33766)] = 218;
            previousKeywords[ClientSettings.UnregisterIcon(33789)] = 219;
            previousKeywords[ClientSettings.UnregisterIcon(33821)] = 220;
            previousKeywords[ClientSettings.UnregisterIcon(32773)] = 221;
            // This final assignment stores position 222. The dictionary then holds at most 223
            // keys, and fewer if returned strings repeat, so code that uses Count or iterates the
            // table should not assume one key per position. A string produced by none of these
            // calls has no entry. TryGetValue reports that as false, whereas the indexer get
            // throws KeyNotFoundException.
            previousKeywords[ClientSettings.UnregisterIcon(33834)] = 222;
        }
    }
}
