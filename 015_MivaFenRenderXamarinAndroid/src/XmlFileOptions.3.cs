/*
 * Fills a static lookup table that maps strings to small integer codes. ReduceTreeNode creates a
 * new Dictionary<String, Int32> and stores it in the shared static field childId. It then makes
 * 223 assignments: each key is the result of MenuItemOptions.ShowDomain for an integer argument,
 * and the values are the positions 0 through 222 in the order of the assignments. Code that reads
 * childId after this method runs can turn one of those strings into its index with a single
 * dictionary lookup. Every assignment uses the indexer rather than Add, so a key that appears
 * twice keeps only the value given last and raises no exception.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.Android
{
    using System.Collections.Generic;

    internal partial class XmlFileOptions : PathSite
    {
        /// <summary>
        /// Being private and static, this method can be called only from inside XmlFileOptions, and
        /// it needs no instance. Each call throws away the previous table and rebuilds it from the
        /// same sequence of calls. The rebuilt table matches the old one only if ShowDomain returns
        /// the same strings for the same arguments every time.
        /// </summary>
        private static void ReduceTreeNode()
        {
            // The new dictionary uses the default comparer, which for String keys is ordinal and
            // case-sensitive, so a lookup key must match ShowDomain's output character for
            // character. Any reference to the previous dictionary held elsewhere still points to
            // the old object, not to this one.
            childId = new Dictionary<String, Int32>();
            // Each line calls ShowDomain once and stores the position through the indexer. If a
            // call returned null, the indexer would throw ArgumentNullException. childId would
            // then hold only the entries set before the failure, because the field was assigned
            // the new dictionary before filling began.
            childId[MenuItemOptions.ShowDomain(30922)] = 0;
            childId[MenuItemOptions.ShowDomain(30933)] = 1;
            childId[MenuItemOptions.ShowDomain(30946)] = 2;
            childId[MenuItemOptions.ShowDomain(30963)] = 3;
            childId[MenuItemOptions.ShowDomain(30984)] = 4;
            childId[MenuItemOptions.ShowDomain(30997)] = 5;
            childId[MenuItemOptions.ShowDomain(31012)] = 6;
            // The arguments do not rise with the indices: here 31807 sits between 31012 and 31052.
            // So the stored value reflects only where the assignment sits in this list, not how
            // the argument compares with the others.
            childId[MenuItemOptions.ShowDomain(31807)] = 7;
            childId[MenuItemOptions.ShowDomain(31052)] = 8;
            childId[MenuItemOptions.ShowDomain(31071)] = 9;
            childId[MenuItemOptions.ShowDomain(31092)] = 10;
            childId[MenuItemOptions.ShowDomain(31109)] = 11;
            childId[MenuItemOptions.ShowDomain(31118)] = 12;
            // The argument 31129 is passed again at index 140 further down. If both calls return
            // the same string, the later assignment wins, a lookup returns 140, and no key is left
            // mapped to 13.
            childId[MenuItemOptions.ShowDomain(31129)] = 13;
            childId[MenuItemOptions.ShowDomain(31142)] = 14;
            childId[MenuItemOptions.ShowDomain(31155)] = 15;
            childId[MenuItemOptions.ShowDomain(31166)] = 16;
            childId[MenuItemOptions.ShowDomain(31175)] = 17;
            childId[MenuItemOptions.ShowDomain(31182)] = 18;
            childId[MenuItemOptions.ShowDomain(31189)] = 19;
            childId[MenuItemOptions.ShowDomain(31200)] = 20;
            childId[MenuItemOptions.ShowDomain(31209)] = 21;
            childId[MenuItemOptions.ShowDomain(31218)] = 22;
            childId[MenuItemOptions.ShowDomain(31225)] = 23;
            childId[MenuItemOptions.ShowDomain(31236)] = 24;
            childId[MenuItemOptions.ShowDomain(31247)] = 25;
            childId[MenuItemOptions.ShowDomain(31256)] = 26;
            childId[MenuItemOptions.ShowDomain(31267)] = 27;
            childId[MenuItemOptions.ShowDomain(31286)] = 28;
            childId[MenuItemOptions.ShowDomain(31295)] = 29;
            childId[MenuItemOptions.ShowDomain(31306)] = 30;
            childId[MenuItemOptions.ShowDomain(31321)] = 31;
            childId[MenuItemOptions.ShowDomain(31338)] = 32;
            childId[MenuItemOptions.ShowDomain(31343)] = 33;
            childId[MenuItemOptions.ShowDomain(31346)] = 34;
            childId[MenuItemOptions.ShowDomain(31349)] = 35;
            childId[MenuItemOptions.ShowDomain(31352)] = 36;
            childId[MenuItemOptions.ShowDomain(31355)] = 37;
            childId[MenuItemOptions.ShowDomain(31358)] = 38;
            childId[MenuItemOptions.ShowDomain(31361)] = 39;
            // Small arguments such as 166 here, and 163 at index 54, are mixed in with the larger
            // ones. They are handled exactly like any other entry and receive the next position in
            // the sequence.
            childId[MenuItemOptions.ShowDomain(166)] = 40;
            childId[MenuItemOptions.ShowDomain(31364)] = 41;
            childId[MenuItemOptions.ShowDomain(31367)] = 42;
            childId[MenuItemOptions.ShowDomain(31370)] = 43;
            childId[MenuItemOptions.ShowDomain(31373)] = 44;
            childId[MenuItemOptions.ShowDomain(31376)] = 45;
            childId[MenuItemOptions.ShowDomain(31379)] = 46;
            childId[MenuItemOptions.ShowDomain(31382)] = 47;
            childId[MenuItemOptions.ShowDomain(31385)] = 48;
            childId[MenuItemOptions.ShowDomain(31388)] = 49;
            childId[MenuItemOptions.ShowDomain(31391)] = 50;
            childId[MenuItemOptions.ShowDomain(31394)] = 51;
            childId[MenuItemOptions.ShowDomain(31397)] = 52;
            childId[MenuItemOptions.ShowDomain(31400)] = 53;
            childId[MenuItemOptions.ShowDomain(163)] = 54;
            childId[MenuItemOptions.ShowDomain(31403)] = 55;
            childId[MenuItemOptions.ShowDomain(31406)] = 56;
            childId[MenuItemOptions.ShowDomain(31409)] = 57;
            childId[MenuItemOptions.ShowDomain(31412)] = 58;
            childId[MenuItemOptions.ShowDomain(31415)] = 59;
            childId[MenuItemOptions.ShowDomain(31438)] = 60;
            childId[MenuItemOptions.ShowDomain(31457)] = 61;
            childId[MenuItemOptions.ShowDomain(31482)] = 62;
            childId[MenuItemOptions.ShowDomain(31505)] = 63;
            childId[MenuItemOptions.ShowDomain(32229)] = 64;
            childId[MenuItemOptions.ShowDomain(31545)] = 65;
            childId[MenuItemOptions.ShowDomain(31548)] = 66;
            childId[MenuItemOptions.ShowDomain(31551)] = 67;
            childId[MenuItemOptions.ShowDomain(31554)] = 68;
            childId[MenuItemOptions.ShowDomain(31557)] = 69;
            childId[MenuItemOptions.ShowDomain(31560)] = 70;
            childId[MenuItemOptions.ShowDomain(31563)] = 71;
            childId[MenuItemOptions.ShowDomain(31566)] = 72;
            childId[MenuItemOptions.ShowDomain(31569)] = 73;
            childId[MenuItemOptions.ShowDomain(31572)] = 74;
            childId[MenuItemOptions.ShowDomain(31575)] = 75;
            childId[MenuItemOptions.ShowDomain(31578)] = 76;
            childId[MenuItemOptions.ShowDomain(31581)] = 77;
            childId[MenuItemOptions.ShowDomain(31584)] = 78;
            childId[MenuItemOptions.ShowDomain(31587)] = 79;
            childId[MenuItemOptions.ShowDomain(31590)] = 80;
            childId[MenuItemOptions.ShowDomain(31593)] = 81;
            childId[MenuItemOptions.ShowDomain(31596)] = 82;
            childId[MenuItemOptions.ShowDomain(31599)] = 83;
            childId[MenuItemOptions.ShowDomain(31602)] = 84;
            childId[MenuItemOptions.ShowDomain(31605)] = 85;
            childId[MenuItemOptions.ShowDomain(31608)] = 86;
            childId[MenuItemOptions.ShowDomain(31611)] = 87;
            childId[MenuItemOptions.ShowDomain(31614)] = 88;
            childId[MenuItemOptions.ShowDomain(31617)] = 89;
            childId[MenuItemOptions.ShowDomain(31620)] = 90;
            childId[MenuItemOptions.ShowDomain(31623)] = 91;
            childId[MenuItemOptions.ShowDomain(31642)] = 92;
            childId[MenuItemOptions.ShowDomain(31649)] = 93;
            childId[MenuItemOptions.ShowDomain(31670)] = 94;
            // The argument 32041 also appears at indices 97, 109, 111, 112, 117 and 125. If
            // ShowDomain gives the same string for the same argument, each later assignment
            // overwrites the one before. That key then ends up mapped to 125, and none of the
            // values 95, 97, 109, 111, 112 or 117 remains in the table.
            childId[MenuItemOptions.ShowDomain(32041)] = 95;
            // Index 96 falls between two 32041 assignments. It keeps its value only if
            // ShowDomain(38015) differs from every string assigned after it.
            childId[MenuItemOptions.ShowDomain(38015)] = 96;
            childId[MenuItemOptions.ShowDomain(32041)] = 97;
            childId[MenuItemOptions.ShowDomain(32054)] = 98;
            childId[MenuItemOptions.ShowDomain(31762)] = 99;
            childId[MenuItemOptions.ShowDomain(32083)] = 100;
            childId[MenuItemOptions.ShowDomain(32164)] = 101;
            childId[MenuItemOptions.ShowDomain(31961)] = 102;
            childId[MenuItemOptions.ShowDomain(31974)] = 103;
            childId[MenuItemOptions.ShowDomain(32251)] = 104;
            childId[MenuItemOptions.ShowDomain(32181)] = 105;
            childId[MenuItemOptions.ShowDomain(33275)] = 106;
            childId[MenuItemOptions.ShowDomain(31882)] = 107;
            childId[MenuItemOptions.ShowDomain(32483)] = 108;
            childId[MenuItemOptions.ShowDomain(32041)] = 109;
            childId[MenuItemOptions.ShowDomain(33388)] = 110;
            childId[MenuItemOptions.ShowDomain(32041)] = 111;
            childId[MenuItemOptions.ShowDomain(32041)] = 112;
            childId[MenuItemOptions.ShowDomain(31526)] = 113;
            childId[MenuItemOptions.ShowDomain(31031)] = 114;
            childId[MenuItemOptions.ShowDomain(31830)] = 115;
            childId[MenuItemOptions.ShowDomain(32108)] = 116;
            childId[MenuItemOptions.ShowDomain(32041)] = 117;
            childId[MenuItemOptions.ShowDomain(31948)] = 118;
            childId[MenuItemOptions.ShowDomain(32416)] = 119;
            childId[MenuItemOptions.ShowDomain(32272)] = 120;
            childId[MenuItemOptions.ShowDomain(32636)] = 121;
            childId[MenuItemOptions.ShowDomain(33740)] = 122;
            childId[MenuItemOptions.ShowDomain(31909)] = 123;
            childId[MenuItemOptions.ShowDomain(32561)] = 124;
            // This is the last of the seven 32041 assignments. When equal arguments yield equal
            // strings, 125 is the value a lookup of that key returns.
            childId[MenuItemOptions.ShowDomain(32041)] = 125;
            childId[MenuItemOptions.ShowDomain(33853)] = 126;
            childId[MenuItemOptions.ShowDomain(33369)] = 127;
            childId[MenuItemOptions.ShowDomain(31691)] = 128;
            childId[MenuItemOptions.ShowDomain(31712)] = 129;
            childId[MenuItemOptions.ShowDomain(31721)] = 130;
            childId[MenuItemOptions.ShowDomain(31790)] = 131;
            childId[MenuItemOptions.ShowDomain(31755)] = 132;
            childId[MenuItemOptions.ShowDomain(32741)] = 133;
            childId[MenuItemOptions.ShowDomain(31775)] = 134;
            childId[MenuItemOptions.ShowDomain(32326)] = 135;
            childId[MenuItemOptions.ShowDomain(32917)] = 136;
            childId[MenuItemOptions.ShowDomain(32434)] = 137;
            childId[MenuItemOptions.ShowDomain(31855)] = 138;
            childId[MenuItemOptions.ShowDomain(32610)] = 139;
            // This second use of 31129 replaces the earlier value 13 for that key whenever the two
            // calls return equal strings. In that case a lookup gives 140.
            childId[MenuItemOptions.ShowDomain(31129)] = 140;
            childId[MenuItemOptions.ShowDomain(32834)] = 141;
            childId[MenuItemOptions.ShowDomain(32283)] = 142;
            childId[MenuItemOptions.ShowDomain(32760)] = 143;
            childId[MenuItemOptions.ShowDomain(32677)] = 144;
            childId[MenuItemOptions.ShowDomain(32811)] = 145;
            childId[MenuItemOptions.ShowDomain(32890)] = 146;
            childId[MenuItemOptions.ShowDomain(32240)] = 147;
            childId[MenuItemOptions.ShowDomain(32631)] = 148;
            childId[MenuItemOptions.ShowDomain(32022)] = 149;
            childId[MenuItemOptions.ShowDomain(31993)] = 150;
            childId[MenuItemOptions.ShowDomain(32352)] = 151;
            childId[MenuItemOptions.ShowDomain(32587)] = 152;
            childId[MenuItemOptions.ShowDomain(32488)] = 153;
            childId[MenuItemOptions.ShowDomain(32135)] = 154;
            childId[MenuItemOptions.ShowDomain(32707)] = 155;
            childId[MenuItemOptions.ShowDomain(32662)] = 156;
            childId[MenuItemOptions.ShowDomain(32784)] = 157;
            childId[MenuItemOptions.ShowDomain(32204)] = 158;
            childId[MenuItemOptions.ShowDomain(32991)] = 159;
            childId[MenuItemOptions.ShowDomain(32936)] = 160;
            childId[MenuItemOptions.ShowDomain(32949)] = 161;
            childId[MenuItemOptions.ShowDomain(33015)] = 162;
            childId[MenuItemOptions.ShowDomain(32972)] = 163;
            childId[MenuItemOptions.ShowDomain(33004)] = 164;
            childId[MenuItemOptions.ShowDomain(32429)] = 165;
            childId[MenuItemOptions.ShowDomain(33028)] = 166;
            childId[MenuItemOptions.ShowDomain(33100)] = 167;
            childId[MenuItemOptions.ShowDomain(33045)] = 168;
            childId[MenuItemOptions.ShowDomain(33058)] = 169;
            childId[MenuItemOptions.ShowDomain(33081)] = 170;
            childId[MenuItemOptions.ShowDomain(33168)] = 171;
            childId[MenuItemOptions.ShowDomain(33113)] = 172;
            childId[MenuItemOptions.ShowDomain(33126)] = 173;
            childId[MenuItemOptions.ShowDomain(33149)] = 174;
            childId[MenuItemOptions.ShowDomain(32655)] = 175;
            childId[MenuItemOptions.ShowDomain(33181)] = 176;
            childId[MenuItemOptions.ShowDomain(33249)] = 177;
            childId[MenuItemOptions.ShowDomain(33194)] = 178;
            childId[MenuItemOptions.ShowDomain(33207)] = 179;
            childId[MenuItemOptions.ShowDomain(33262)] = 180;
            childId[MenuItemOptions.ShowDomain(33230)] = 181;
            childId[MenuItemOptions.ShowDomain(32873)] = 182;
            childId[MenuItemOptions.ShowDomain(32470)] = 183;
            childId[MenuItemOptions.ShowDomain(33343)] = 184;
            childId[MenuItemOptions.ShowDomain(33288)] = 185;
            // Reading a key that is not in the table behaves in the usual Dictionary way:
            // TryGetValue returns false and the indexer getter throws KeyNotFoundException.
            // Readers must therefore expect strings that ShowDomain produced for none of these
            // arguments.
            childId[MenuItemOptions.ShowDomain(33301)] = 186;
            childId[MenuItemOptions.ShowDomain(33324)] = 187;
            childId[MenuItemOptions.ShowDomain(33356)] = 188;
            childId[MenuItemOptions.ShowDomain(32696)] = 189;
            childId[MenuItemOptions.ShowDomain(32566)] = 190;
            childId[MenuItemOptions.ShowDomain(33456)] = 191;
            childId[MenuItemOptions.ShowDomain(33401)] = 192;
            childId[MenuItemOptions.ShowDomain(33414)] = 193;
            childId[MenuItemOptions.ShowDomain(33480)] = 194;
            childId[MenuItemOptions.ShowDomain(33437)] = 195;
            childId[MenuItemOptions.ShowDomain(33469)] = 196;
            childId[MenuItemOptions.ShowDomain(32513)] = 197;
            childId[MenuItemOptions.ShowDomain(33493)] = 198;
            childId[MenuItemOptions.ShowDomain(33565)] = 199;
            childId[MenuItemOptions.ShowDomain(33510)] = 200;
            childId[MenuItemOptions.ShowDomain(33523)] = 201;
            childId[MenuItemOptions.ShowDomain(33546)] = 202;
            childId[MenuItemOptions.ShowDomain(33633)] = 203;
            childId[MenuItemOptions.ShowDomain(33578)] = 204;
            childId[MenuItemOptions.ShowDomain(33591)] = 205;
            childId[MenuItemOptions.ShowDomain(33614)] = 206;
            childId[MenuItemOptions.ShowDomain(32866)] = 207;
            childId[MenuItemOptions.ShowDomain(33646)] = 208;
            childId[MenuItemOptions.ShowDomain(33714)] = 209;
            childId[MenuItemOptions.ShowDomain(33659)] = 210;
            childId[MenuItemOptions.ShowDomain(33672)] = 211;
            childId[MenuItemOptions.ShowDomain(33727)] = 212;
            childId[MenuItemOptions.ShowDomain(33695)] = 213;
            childId[MenuItemOptions.ShowDomain(32728)] = 214;
            childId[MenuItemOptions.ShowDomain(32548)] = 215;
            childId[MenuItemOptions.ShowDomain(33808)] = 216;
            childId[MenuItemOptions.ShowDomain(33753)] = 217;
            childId[MenuItemOptions.ShowDomain(33766)] = 218;
            childId[MenuItemOptions.ShowDomain(33789)] = 219;
            childId[MenuItemOptions.ShowDomain(33821)] = 220;
            childId[MenuItemOptions.ShowDomain(32773)] = 221;
            // This is the last entry, index 222. If equal arguments yield equal strings, the
            // finished table holds at most 216 distinct keys: 223 assignments less six overwrites
            // for 32041 and one for 31129. Different arguments that happen to produce equal
            // strings would merge further without any error. Because entries are only ever added
            // or overwritten, the highest value present is 222 as long as ShowDomain(33834)
            // appears nowhere earlier with a different position.
            childId[MenuItemOptions.ShowDomain(33834)] = 222;

        }

    }
}
