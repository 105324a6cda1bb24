/*
 * Builds a static lookup table that maps strings returned by PageSerializer.UpdateCommand to the
 * integers 0 through 222. TestDockingPane creates a new Dictionary<string, int>, stores it in the
 * static fontHeader field of the BookmarkToken class, and fills it with one indexer assignment per
 * entry, in the order written. Each key is whatever UpdateCommand returns for an integer argument,
 * so the table's contents depend on that method. Lookups against fontHeader only find these
 * entries after this method has run to completion.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    partial class BookmarkToken:PluginInvoker
    {
        /// <summary>
        /// Takes no arguments and returns nothing; its only effect is to replace fontHeader.
        /// Calling it again throws away the previous dictionary and builds a new one, so entries
        /// added to fontHeader elsewhere in between are lost. A caller that kept a reference to the
        /// old dictionary still holds that old object, not the new one.
        /// </summary>
        static void TestDockingPane()
        {
            // A fresh dictionary is assigned before any entry is written, so no entries from an
            // earlier call survive. It uses the default string comparer, which is ordinal and
            // case-sensitive, so a lookup key must match the returned string exactly, character
            // for character.
            fontHeader = new Dictionary<string, int>();
            // Entries are written with the indexer rather than Add. If a key is already present,
            // its value is replaced instead of an exception being thrown, so a key ends up with
            // the value from the last assignment made for it. If UpdateCommand returned null, the
            // indexer would throw ArgumentNullException and stop the fill part-way, leaving
            // fontHeader with only the entries written before that point.
            fontHeader[PageSerializer.UpdateCommand(30922)] = 0;
            fontHeader[PageSerializer.UpdateCommand(30933)] = 1;
            fontHeader[PageSerializer.UpdateCommand(30946)] = 2;
            fontHeader[PageSerializer.UpdateCommand(30963)] = 3;
            fontHeader[PageSerializer.UpdateCommand(30984)] = 4;
            fontHeader[PageSerializer.UpdateCommand(30997)] = 5;
            fontHeader[PageSerializer.UpdateCommand(31012)] = 6;
            fontHeader[PageSerializer.UpdateCommand(31807)] = 7;
            fontHeader[PageSerializer.UpdateCommand(31052)] = 8;
            fontHeader[PageSerializer.UpdateCommand(31071)] = 9;
            fontHeader[PageSerializer.UpdateCommand(31092)] = 10;
            fontHeader[PageSerializer.UpdateCommand(31109)] = 11;
            fontHeader[PageSerializer.UpdateCommand(31118)] = 12;
            fontHeader[PageSerializer.UpdateCommand(31129)] = 13;
            fontHeader[PageSerializer.UpdateCommand(31142)] = 14;
            fontHeader[PageSerializer.UpdateCommand(31155)] = 15;
            fontHeader[PageSerializer.UpdateCommand(31166)] = 16;
            fontHeader[PageSerializer.UpdateCommand(31175)] = 17;
            fontHeader[PageSerializer.UpdateCommand(31182)] = 18;
            fontHeader[PageSerializer.UpdateCommand(31189)] = 19;
            fontHeader[PageSerializer.UpdateCommand(31200)] = 20;
            fontHeader[PageSerializer.UpdateCommand(31209)] = 21;
            fontHeader[PageSerializer.UpdateCommand(31218)] = 22;
            fontHeader[PageSerializer.UpdateCommand(31225)] = 23;
            fontHeader[PageSerializer.UpdateCommand(31236)] = 24;
            fontHeader[PageSerializer.UpdateCommand(31247)] = 25;
            fontHeader[PageSerializer.UpdateCommand(31256)] = 26;
            fontHeader[PageSerializer.UpdateCommand(31267)] = 27;
            fontHeader[PageSerializer.UpdateCommand(31286)] = 28;
            fontHeader[PageSerializer.UpdateCommand(31295)] = 29;
            fontHeader[PageSerializer.UpdateCommand(31306)] = 30;
            fontHeader[PageSerializer.UpdateCommand(31321)] = 31;
            fontHeader[PageSerializer.UpdateCommand(31338)] = 32;
            // Each line stands alone. The integer on the right is written out literally rather
            // than counted, so inserting, removing or moving a line renumbers nothing. Anything
            // that relies on the indices being consecutive must be kept in step by hand.
            fontHeader[PageSerializer.UpdateCommand(31343)] = 33;
            fontHeader[PageSerializer.UpdateCommand(31346)] = 34;
            fontHeader[PageSerializer.UpdateCommand(31349)] = 35;
            fontHeader[PageSerializer.UpdateCommand(31352)] = 36;
            fontHeader[PageSerializer.UpdateCommand(31355)] = 37;
            fontHeader[PageSerializer.UpdateCommand(31358)] = 38;
            fontHeader[PageSerializer.UpdateCommand(31361)] = 39;
            // This argument is far smaller than its neighbours. The arguments do not rise in step
            // with the indices, so the value an entry receives comes from the literal on its own
            // line, not from the argument passed to UpdateCommand.
            fontHeader[PageSerializer.UpdateCommand(166)] = 40;
            fontHeader[PageSerializer.UpdateCommand(31364)] = 41;
            fontHeader[PageSerializer.UpdateCommand(31367)] = 42;
            fontHeader[PageSerializer.UpdateCommand(31370)] = 43;
            fontHeader[PageSerializer.UpdateCommand(31373)] = 44;
            fontHeader[PageSerializer.UpdateCommand(31376)] = 45;
            fontHeader[PageSerializer.UpdateCommand(31379)] = 46;
            fontHeader[PageSerializer.UpdateCommand(31382)] = 47;
            fontHeader[PageSerializer.UpdateCommand(31385)] = 48;
            fontHeader[PageSerializer.UpdateCommand(31388)] = 49;
            fontHeader[PageSerializer.UpdateCommand(31391)] = 50;
            fontHeader[PageSerializer.UpdateCommand(31394)] = 51;
            fontHeader[PageSerializer.UpdateCommand(31397)] = 52;
            fontHeader[PageSerializer.UpdateCommand(31400)] = 53;
            // Another small argument placed between larger ones. Because order only matters when
            // two lines produce the same key, where such an entry sits in the list has no effect
            // on the value it gets.
            fontHeader[PageSerializer.UpdateCommand(163)] = 54;
            fontHeader[PageSerializer.UpdateCommand(31403)] = 55;
            fontHeader[PageSerializer.UpdateCommand(31406)] = 56;
            fontHeader[PageSerializer.UpdateCommand(31409)] = 57;
            fontHeader[PageSerializer.UpdateCommand(31412)] = 58;
            fontHeader[PageSerializer.UpdateCommand(31415)] = 59;
            fontHeader[PageSerializer.UpdateCommand(31438)] = 60;
            fontHeader[PageSerializer.UpdateCommand(31457)] = 61;
            fontHeader[PageSerializer.UpdateCommand(31482)] = 62;
            fontHeader[PageSerializer.UpdateCommand(31505)] = 63;
            fontHeader[PageSerializer.UpdateCommand(32229)] = 64;
            fontHeader[PageSerializer.UpdateCommand(31545)] = 65;
            fontHeader[PageSerializer.UpdateCommand(31548)] = 66;
            fontHeader[PageSerializer.UpdateCommand(31551)] = 67;
            fontHeader[PageSerializer.UpdateCommand(31554)] = 68;
            fontHeader[PageSerializer.UpdateCommand(31557)] = 69;
            fontHeader[PageSerializer.UpdateCommand(31560)] = 70;
            fontHeader[PageSerializer.UpdateCommand(31563)] = 71;
            fontHeader[PageSerializer.UpdateCommand(31566)] = 72;
            fontHeader[PageSerializer.UpdateCommand(31569)] = 73;
            fontHeader[PageSerializer.UpdateCommand(31572)] = 74;
            fontHeader[PageSerializer.UpdateCommand(31575)] = 75;
            fontHeader[PageSerializer.UpdateCommand(31578)] = 76;
            fontHeader[PageSerializer.UpdateCommand(31581)] = 77;
            fontHeader[PageSerializer.UpdateCommand(31584)] = 78;
            fontHeader[PageSerializer.UpdateCommand(31587)] = 79;
            fontHeader[PageSerializer.UpdateCommand(31590)] = 80;
            fontHeader[PageSerializer.UpdateCommand(31593)] = 81;
            fontHeader[PageSerializer.UpdateCommand(31596)] = 82;
            fontHeader[PageSerializer.UpdateCommand(31599)] = 83;
            fontHeader[PageSerializer.UpdateCommand(31602)] = 84;
            fontHeader[PageSerializer.UpdateCommand(31605)] = 85;
            fontHeader[PageSerializer.UpdateCommand(31608)] = 86;
            fontHeader[PageSerializer.UpdateCommand(31611)] = 87;
            fontHeader[PageSerializer.UpdateCommand(31614)] = 88;
            fontHeader[PageSerializer.UpdateCommand(31617)] = 89;
            fontHeader[PageSerializer.UpdateCommand(31620)] = 90;
            fontHeader[PageSerializer.UpdateCommand(31623)] = 91;
            fontHeader[PageSerializer.UpdateCommand(31642)] = 92;
            fontHeader[PageSerializer.UpdateCommand(31649)] = 93;
            fontHeader[PageSerializer.UpdateCommand(31670)] = 94;
            // The argument used here appears again for indices 97, 109, 111, 112, 117 and 125.
            // Assume UpdateCommand returns equal strings for equal arguments. Then the key is set
            // to 95, then 97, and so on through 117, and ends at 125. No other line assigns 95,
            // 97, 109, 111, 112 or 117, so after the fill no entry holds any of those six values.
            fontHeader[PageSerializer.UpdateCommand(32041)] = 95;
            fontHeader[PageSerializer.UpdateCommand(38015)] = 96;
            fontHeader[PageSerializer.UpdateCommand(32041)] = 97;
            fontHeader[PageSerializer.UpdateCommand(32054)] = 98;
            fontHeader[PageSerializer.UpdateCommand(31762)] = 99;
            fontHeader[PageSerializer.UpdateCommand(32083)] = 100;
            fontHeader[PageSerializer.UpdateCommand(32164)] = 101;
            fontHeader[PageSerializer.UpdateCommand(31961)] = 102;
            fontHeader[PageSerializer.UpdateCommand(31974)] = 103;
            fontHeader[PageSerializer.UpdateCommand(32251)] = 104;
            fontHeader[PageSerializer.UpdateCommand(32181)] = 105;
            fontHeader[PageSerializer.UpdateCommand(33275)] = 106;
            fontHeader[PageSerializer.UpdateCommand(31882)] = 107;
            fontHeader[PageSerializer.UpdateCommand(32483)] = 108;
            fontHeader[PageSerializer.UpdateCommand(32041)] = 109;
            fontHeader[PageSerializer.UpdateCommand(33388)] = 110;
            fontHeader[PageSerializer.UpdateCommand(32041)] = 111;
            fontHeader[PageSerializer.UpdateCommand(32041)] = 112;
            fontHeader[PageSerializer.UpdateCommand(31526)] = 113;
            fontHeader[PageSerializer.UpdateCommand(31031)] = 114;
            fontHeader[PageSerializer.UpdateCommand(31830)] = 115;
            fontHeader[PageSerializer.UpdateCommand(32108)] = 116;
            fontHeader[PageSerializer.UpdateCommand(32041)] = 117;
            fontHeader[PageSerializer.UpdateCommand(31948)] = 118;
            fontHeader[PageSerializer.UpdateCommand(32416)] = 119;
            fontHeader[PageSerializer.UpdateCommand(32272)] = 120;
            fontHeader[PageSerializer.UpdateCommand(32636)] = 121;
            fontHeader[PageSerializer.UpdateCommand(33740)] = 122;
            fontHeader[PageSerializer.UpdateCommand(31909)] = 123;
            fontHeader[PageSerializer.UpdateCommand(32561)] = 124;
            // This is the last line that uses the repeated argument, so the value it writes, 125,
            // is the one that key keeps once the method returns.
            fontHeader[PageSerializer.UpdateCommand(32041)] = 125;
            fontHeader[PageSerializer.UpdateCommand(33853)] = 126;
            fontHeader[PageSerializer.UpdateCommand(33369)] = 127;
            fontHeader[PageSerializer.UpdateCommand(31691)] = 128;
            fontHeader[PageSerializer.UpdateCommand(31712)] = 129;
            fontHeader[PageSerializer.UpdateCommand(31721)] = 130;
            fontHeader[PageSerializer.UpdateCommand(31790)] = 131;
            fontHeader[PageSerializer.UpdateCommand(31755)] = 132;
            fontHeader[PageSerializer.UpdateCommand(32741)] = 133;
            fontHeader[PageSerializer.UpdateCommand(31775)] = 134;
            fontHeader[PageSerializer.UpdateCommand(32326)] = 135;
            fontHeader[PageSerializer.UpdateCommand(32917)] = 136;
            fontHeader[PageSerializer.UpdateCommand(32434)] = 137;
            fontHeader[PageSerializer.UpdateCommand(31855)] = 138;
            fontHeader[PageSerializer.UpdateCommand(32610)] = 139;
            // This argument was already used for index 13 near the top of the list. This
            // assignment comes later, so, given equal strings for equal arguments, it replaces
            // that value and the key maps to 140. Index 13 is then left with no entry. Swapping
            // the two lines would reverse the outcome.
            fontHeader[PageSerializer.UpdateCommand(31129)] = 140;
            fontHeader[PageSerializer.UpdateCommand(32834)] = 141;
            fontHeader[PageSerializer.UpdateCommand(32283)] = 142;
            fontHeader[PageSerializer.UpdateCommand(32760)] = 143;
            fontHeader[PageSerializer.UpdateCommand(32677)] = 144;
            fontHeader[PageSerializer.UpdateCommand(32811)] = 145;
            fontHeader[PageSerializer.UpdateCommand(32890)] = 146;
            fontHeader[PageSerializer.UpdateCommand(32240)] = 147;
            fontHeader[PageSerializer.UpdateCommand(32631)] = 148;
            fontHeader[PageSerializer.UpdateCommand(32022)] = 149;
            fontHeader[PageSerializer.UpdateCommand(31993)] = 150;
            fontHeader[PageSerializer.UpdateCommand(32352)] = 151;
            fontHeader[PageSerializer.UpdateCommand(32587)] = 152;
            fontHeader[PageSerializer.UpdateCommand(32488)] = 153;
            fontHeader[PageSerializer.UpdateCommand(32135)] = 154;
            fontHeader[PageSerializer.UpdateCommand(32707)] = 155;
            fontHeader[PageSerializer.UpdateCommand(32662)] = 156;
            fontHeader[PageSerializer.UpdateCommand(32784)] = 157;
            fontHeader[PageSerializer.UpdateCommand(32204)] = 158;
            fontHeader[PageSerializer.UpdateCommand(32991)] = 159;
            fontHeader[PageSerializer.UpdateCommand(32936)] = 160;
            fontHeader[PageSerializer.UpdateCommand(32949)] = 161;
            fontHeader[PageSerializer.UpdateCommand(33015)] = 162;
            fontHeader[PageSerializer.UpdateCommand(32972)] = 163;
            fontHeader[PageSerializer.UpdateCommand(33004)] = 164;
            fontHeader[PageSerializer.UpdateCommand(32429)] = 165;
            fontHeader[PageSerializer.UpdateCommand(33028)] = 166;
            fontHeader[PageSerializer.UpdateCommand(33100)] = 167;
            fontHeader[PageSerializer.UpdateCommand(33045)] = 168;
            fontHeader[PageSerializer.UpdateCommand(33058)] = 169;
            fontHeader[PageSerializer.UpdateCommand(33081)] = 170;
            fontHeader[PageSerializer.UpdateCommand(33168)] = 171;
            fontHeader[PageSerializer.UpdateCommand(33113)] = 172;
            fontHeader[PageSerializer.UpdateCommand(33126)] = 173;
            fontHeader[PageSerializer.UpdateCommand(33149)] = 174;
            fontHeader[PageSerializer.UpdateCommand(32655)] = 175;
            fontHeader[PageSerializer.UpdateCommand(33181)] = 176;
            fontHeader[PageSerializer.UpdateCommand(33249)] = 177;
            fontHeader[PageSerializer.UpdateCommand(33194)] = 178;
            fontHeader[PageSerializer.UpdateCommand(33207)] = 179;
            fontHeader[PageSerializer.UpdateCommand(33262)] = 180;
            fontHeader[PageSerializer.UpdateCommand(33230)] = 181;
            fontHeader[PageSerializer.UpdateCommand(32873)] = 182;
            fontHeader[PageSerializer.UpdateCommand(32470)] = 183;
            fontHeader[PageSerializer.UpdateCommand(33343)] = 184;
            fontHeader[PageSerializer.UpdateCommand(33288)] = 185;
            fontHeader[PageSerializer.UpdateCommand(33301)] = 186;
            fontHeader[PageSerializer.UpdateCommand(33324)] = 187;
            fontHeader[PageSerializer.UpdateCommand(33356)] = 188;
            fontHeader[PageSerializer.UpdateCommand(32696)] = 189;
            fontHeader[PageSerializer.UpdateCommand(32566)] = 190;
            fontHeader[PageSerializer.UpdateCommand(33456)] = 191;
            fontHeader[PageSerializer.UpdateCommand(33401)] = 192;
            fontHeader[PageSerializer.UpdateCommand(33414)] = 193;
            fontHeader[PageSerializer.UpdateCommand(33480)] = 194;
            fontHeader[PageSerializer.UpdateCommand(33437)] = 195;
            fontHeader[PageSerializer.UpdateCommand(33469)] = 196;
            fontHeader[PageSerializer.UpdateCommand(32513)] = 197;
            fontHeader[PageSerializer.UpdateCommand(33493)] = 198;
            fontHeader[PageSerializer.UpdateCommand(33565)] = 199;
            fontHeader[PageSerializer.UpdateCommand(33510)] = 200;
            fontHeader[PageSerializer.UpdateCommand(33523)] = 201;
            fontHeader[PageSerializer.UpdateCommand(33546)] = 202;
            fontHeader[PageSerializer.UpdateCommand(33633)] = 203;
            fontHeader[PageSerializer.UpdateCommand(33578)] = 204;
            fontHeader[PageSerializer.UpdateCommand(33591)] = 205;
            fontHeader[PageSerializer.UpdateCommand(33614)] = 206;
            fontHeader[PageSerializer.UpdateCommand(32866)] = 207;
            fontHeader[PageSerializer.UpdateCommand(33646)] = 208;
            fontHeader[PageSerializer.UpdateCommand(33714)] = 209;
            fontHeader[PageSerializer.UpdateCommand(33659)] = 210;
            fontHeader[PageSerializer.UpdateCommand(33672)] = 211;
            fontHeader[PageSerializer.UpdateCommand(33727)] = 212;
            fontHeader[PageSerializer.UpdateCommand(33695)] = 213;
            fontHeader[PageSerializer.UpdateCommand(32728)] = 214;
            fontHeader[PageSerializer.UpdateCommand(32548)] = 215;
            fontHeader[PageSerializer.UpdateCommand(33808)] = 216;
            fontHeader[PageSerializer.UpdateCommand(33753)] = 217;
            fontHeader[PageSerializer.UpdateCommand(33766)] = 218;
            fontHeader[PageSerializer.UpdateCommand(33789)] = 219;
            fontHeader[PageSerializer.UpdateCommand(33821)] = 220;
            fontHeader[PageSerializer.UpdateCommand(32773)] = 221;
            // This is the last of 223 assignments, covering indices 0 through 222. Some keys
            // repeat: one argument has six extra uses and another has one, which makes seven
            // overwrites. That leaves 216 entries, provided UpdateCommand returns equal strings
            // for equal arguments and distinct strings for distinct ones. Code that expects
            // fontHeader.Count to be 223, or expects every index to map back to a key, has to
            // allow for this.
            fontHeader[PageSerializer.UpdateCommand(33834)] = 222;
        }
    }
}
