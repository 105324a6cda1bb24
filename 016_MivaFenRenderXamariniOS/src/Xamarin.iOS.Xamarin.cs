/*
 * Builds a static lookup table that turns strings into small integer indexes. ChangeFile allocates
 * a new Dictionary<string, int> and fills it by calling AspectEventArgs.AddConnection with a fixed
 * integer argument for each key. It assigns the index values 0 through 222 in statement order. The
 * table is kept in one static field shared by the partial EmulatorOptions class, and it stays null
 * until ChangeFile has run, so any lookup must come after that call. Entries are written through
 * the indexer, so a key produced twice keeps only its last assigned value.
 */
using System.Collections.Generic;
using UIKit;
using Foundation;
using CoreGraphics;
using CoreAnimation;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class EmulatorOptions : ControlList
    {
        /// <summary>
        /// Map from key string to index. It is null until ChangeFile assigns it, and each later
        /// call replaces it as a whole. Reading it through its indexer throws KeyNotFoundException
        /// for a string that no statement produced, so TryGetValue or ContainsKey is the way to
        /// probe an unknown key. The default comparer for string keys is ordinal and
        /// case-sensitive, so a key that differs only in letter case counts as a different key.
        /// </summary>
        private static Dictionary<string, int> outputCollection;

        /// <summary>
        /// Rebuilds the whole table from scratch with 223 assignments whose values run from 0 to
        /// 222 in the order written, and leaves the result in outputCollection. It takes no input
        /// and returns nothing. Its effects are the field assignment plus whatever the
        /// AddConnection calls themselves do. A second call discards the earlier dictionary instead
        /// of merging into it, so code that kept the old reference still sees the old contents.
        /// </summary>
        static void ChangeFile()
        {
            // The field is assigned before any entry is written, so while the assignments below
            // run it already points to the new, still-empty table rather than to the previous one.
            outputCollection = new Dictionary<string, int>();
            // Each statement asks AspectEventArgs.AddConnection for the key string that matches
            // its integer argument and stores the index on its right. The argument only selects
            // the key, and the stored value is the statement's position counted from 0. If a call
            // returned null, the indexer would throw ArgumentNullException, and the statements
            // after it would not run.
            outputCollection[AspectEventArgs.AddConnection(30922)] = 0;
            outputCollection[AspectEventArgs.AddConnection(30933)] = 1;
            outputCollection[AspectEventArgs.AddConnection(30946)] = 2;
            outputCollection[AspectEventArgs.AddConnection(30963)] = 3;
            outputCollection[AspectEventArgs.AddConnection(30984)] = 4;
            outputCollection[AspectEventArgs.AddConnection(30997)] = 5;
            outputCollection[AspectEventArgs.AddConnection(31012)] = 6;
            // The order of the arguments has no effect on lookups. Only the string each call
            // returns and the index beside it are stored, and the index follows statement order
            // whatever the argument is.
            outputCollection[AspectEventArgs.AddConnection(31807)] = 7;
            outputCollection[AspectEventArgs.AddConnection(31052)] = 8;
            outputCollection[AspectEventArgs.AddConnection(31071)] = 9;
            outputCollection[AspectEventArgs.AddConnection(31092)] = 10;
            outputCollection[AspectEventArgs.AddConnection(31109)] = 11;
            outputCollection[AspectEventArgs.AddConnection(31118)] = 12;
            // The same argument, 31129, is passed again later with index 140. If AddConnection
            // returns equal strings for equal arguments, that later write replaces this entry, so
            // a lookup of this key yields 140 and no key keeps index 13.
            outputCollection[AspectEventArgs.AddConnection(31129)] = 13;
            outputCollection[AspectEventArgs.AddConnection(31142)] = 14;
            outputCollection[AspectEventArgs.AddConnection(31155)] = 15;
            outputCollection[AspectEventArgs.AddConnection(31166)] = 16;
            outputCollection[AspectEventArgs.AddConnection(31175)] = 17;
            outputCollection[AspectEventArgs.AddConnection(31182)] = 18;
            outputCollection[AspectEventArgs.AddConnection(31189)] = 19;
            outputCollection[AspectEventArgs.AddConnection(31200)] = 20;
            outputCollection[AspectEventArgs.AddConnection(31209)] = 21;
            outputCollection[AspectEventArgs.AddConnection(31218)] = 22;
            outputCollection[AspectEventArgs.AddConnection(31225)] = 23;
            outputCollection[AspectEventArgs.AddConnection(31236)] = 24;
            outputCollection[AspectEventArgs.AddConnection(31247)] = 25;
            outputCollection[AspectEventArgs.AddConnection(31256)] = 26;
            outputCollection[AspectEventArgs.AddConnection(31267)] = 27;
            outputCollection[AspectEventArgs.AddConnection(31286)] = 28;
            outputCollection[AspectEventArgs.AddConnection(31295)] = 29;
            outputCollection[AspectEventArgs.AddConnection(31306)] = 30;
            outputCollection[AspectEventArgs.AddConnection(31321)] = 31;
            outputCollection[AspectEventArgs.AddConnection(31338)] = 32;
            outputCollection[AspectEventArgs.AddConnection(31343)] = 33;
            outputCollection[AspectEventArgs.AddConnection(31346)] = 34;
            outputCollection[AspectEventArgs.AddConnection(31349)] = 35;
            outputCollection[AspectEventArgs.AddConnection(31352)] = 36;
            outputCollection[AspectEventArgs.AddConnection(31355)] = 37;
            outputCollection[AspectEventArgs.AddConnection(31358)] = 38;
            outputCollection[AspectEventArgs.AddConnection(31361)] = 39;
            // The argument here is far below its neighbours. The key it yields is stored with
            // index 40 exactly like the others, since nothing in this method depends on the size
            // of the argument.
            outputCollection[AspectEventArgs.AddConnection(166)] = 40;
            outputCollection[AspectEventArgs.AddConnection(31364)] = 41;
            outputCollection[AspectEventArgs.AddConnection(31367)] = 42;
            outputCollection[AspectEventArgs.AddConnection(31370)] = 43;
            outputCollection[AspectEventArgs.AddConnection(31373)] = 44;
            outputCollection[AspectEventArgs.AddConnection(31376)] = 45;
            outputCollection[AspectEventArgs.AddConnection(31379)] = 46;
            outputCollection[AspectEventArgs.AddConnection(31382)] = 47;
            outputCollection[AspectEventArgs.AddConnection(31385)] = 48;
            outputCollection[AspectEventArgs.AddConnection(31388)] = 49;
            outputCollection[AspectEventArgs.AddConnection(31391)] = 50;
            outputCollection[AspectEventArgs.AddConnection(31394)] = 51;
            outputCollection[AspectEventArgs.AddConnection(31397)] = 52;
            outputCollection[AspectEventArgs.AddConnection(31400)] = 53;
            outputCollection[AspectEventArgs.AddConnection(163)] = 54;
            outputCollection[AspectEventArgs.AddConnection(31403)] = 55;
            outputCollection[AspectEventArgs.AddConnection(31406)] = 56;
            outputCollection[AspectEventArgs.AddConnection(31409)] = 57;
            outputCollection[AspectEventArgs.AddConnection(31412)] = 58;
            outputCollection[AspectEventArgs.AddConnection(31415)] = 59;
            outputCollection[AspectEventArgs.AddConnection(31438)] = 60;
            outputCollection[AspectEventArgs.AddConnection(31457)] = 61;
            outputCollection[AspectEventArgs.AddConnection(31482)] = 62;
            outputCollection[AspectEventArgs.AddConnection(31505)] = 63;
            outputCollection[AspectEventArgs.AddConnection(32229)] = 64;
            outputCollection[AspectEventArgs.AddConnection(31545)] = 65;
            outputCollection[AspectEventArgs.AddConnection(31548)] = 66;
            outputCollection[AspectEventArgs.AddConnection(31551)] = 67;
            outputCollection[AspectEventArgs.AddConnection(31554)] = 68;
            outputCollection[AspectEventArgs.AddConnection(31557)] = 69;
            outputCollection[AspectEventArgs.AddConnection(31560)] = 70;
            outputCollection[AspectEventArgs.AddConnection(31563)] = 71;
            outputCollection[AspectEventArgs.AddConnection(31566)] = 72;
            outputCollection[AspectEventArgs.AddConnection(31569)] = 73;
            outputCollection[AspectEventArgs.AddConnection(31572)] = 74;
            outputCollection[AspectEventArgs.AddConnection(31575)] = 75;
            outputCollection[AspectEventArgs.AddConnection(31578)] = 76;
            outputCollection[AspectEventArgs.AddConnection(31581)] = 77;
            outputCollection[AspectEventArgs.AddConnection(31584)] = 78;
            outputCollection[AspectEventArgs.AddConnection(31587)] = 79;
            outputCollection[AspectEventArgs.AddConnection(31590)] = 80;
            outputCollection[AspectEventArgs.AddConnection(31593)] = 81;
            outputCollection[AspectEventArgs.AddConnection(31596)] = 82;
            outputCollection[AspectEventArgs.AddConnection(31599)] = 83;
            outputCollection[AspectEventArgs.AddConnection(31602)] = 84;
            outputCollection[AspectEventArgs.AddConnection(31605)] = 85;
            outputCollection[AspectEventArgs.AddConnection(31608)] = 86;
            outputCollection[AspectEventArgs.AddConnection(31611)] = 87;
            outputCollection[AspectEventArgs.AddConnection(31614)] = 88;
            outputCollection[AspectEventArgs.AddConnection(31617)] = 89;
            outputCollection[AspectEventArgs.AddConnection(31620)] = 90;
            outputCollection[AspectEventArgs.AddConnection(31623)] = 91;
            outputCollection[AspectEventArgs.AddConnection(31642)] = 92;
            outputCollection[AspectEventArgs.AddConnection(31649)] = 93;
            outputCollection[AspectEventArgs.AddConnection(31670)] = 94;
            // This is the first of seven statements that pass 32041, with indexes 95, 97, 109,
            // 111, 112, 117 and 125. Each write through the indexer replaces the value the
            // previous one stored, where Dictionary.Add would throw on a second add. So if the
            // calls return the same string, the key ends up mapped to 125.
            outputCollection[AspectEventArgs.AddConnection(32041)] = 95;
            outputCollection[AspectEventArgs.AddConnection(38015)] = 96;
            // Second write for argument 32041. With an equal key it replaces 95 with 97, and the
            // later writes replace 97 in turn.
            outputCollection[AspectEventArgs.AddConnection(32041)] = 97;
            outputCollection[AspectEventArgs.AddConnection(32054)] = 98;
            outputCollection[AspectEventArgs.AddConnection(31762)] = 99;
            outputCollection[AspectEventArgs.AddConnection(32083)] = 100;
            outputCollection[AspectEventArgs.AddConnection(32164)] = 101;
            outputCollection[AspectEventArgs.AddConnection(31961)] = 102;
            outputCollection[AspectEventArgs.AddConnection(31974)] = 103;
            outputCollection[AspectEventArgs.AddConnection(32251)] = 104;
            outputCollection[AspectEventArgs.AddConnection(32181)] = 105;
            outputCollection[AspectEventArgs.AddConnection(33275)] = 106;
            outputCollection[AspectEventArgs.AddConnection(31882)] = 107;
            outputCollection[AspectEventArgs.AddConnection(32483)] = 108;
            // Third write for argument 32041. With an equal key it replaces 97 with 109.
            outputCollection[AspectEventArgs.AddConnection(32041)] = 109;
            outputCollection[AspectEventArgs.AddConnection(33388)] = 110;
            // Fourth write for argument 32041. It replaces 109 with 111 under the same condition.
            outputCollection[AspectEventArgs.AddConnection(32041)] = 111;
            // Fifth write for argument 32041, directly after the fourth. It replaces 111 with 112.
            outputCollection[AspectEventArgs.AddConnection(32041)] = 112;
            outputCollection[AspectEventArgs.AddConnection(31526)] = 113;
            outputCollection[AspectEventArgs.AddConnection(31031)] = 114;
            outputCollection[AspectEventArgs.AddConnection(31830)] = 115;
            outputCollection[AspectEventArgs.AddConnection(32108)] = 116;
            // Sixth write for argument 32041. It replaces 112 with 117.
            outputCollection[AspectEventArgs.AddConnection(32041)] = 117;
            outputCollection[AspectEventArgs.AddConnection(31948)] = 118;
            outputCollection[AspectEventArgs.AddConnection(32416)] = 119;
            outputCollection[AspectEventArgs.AddConnection(32272)] = 120;
            outputCollection[AspectEventArgs.AddConnection(32636)] = 121;
            outputCollection[AspectEventArgs.AddConnection(33740)] = 122;
            outputCollection[AspectEventArgs.AddConnection(31909)] = 123;
            outputCollection[AspectEventArgs.AddConnection(32561)] = 124;
            // Last write for argument 32041. Given equal strings for equal arguments, 125 is what
            // a lookup of that key returns once ChangeFile completes, and the indexes 95, 97, 109,
            // 111, 112 and 117 are held by no key.
            outputCollection[AspectEventArgs.AddConnection(32041)] = 125;
            outputCollection[AspectEventArgs.AddConnection(33853)] = 126;
            outputCollection[AspectEventArgs.AddConnection(33369)] = 127;
            outputCollection[AspectEventArgs.AddConnection(31691)] = 128;
            outputCollection[AspectEventArgs.AddConnection(31712)] = 129;
            outputCollection[AspectEventArgs.AddConnection(31721)] = 130;
            outputCollection[AspectEventArgs.AddConnection(31790)] = 131;
            outputCollection[AspectEventArgs.AddConnection(31755)] = 132;
            outputCollection[AspectEventArgs.AddConnection(32741)] = 133;
            outputCollection[AspectEventArgs.AddConnection(31775)] = 134;
            outputCollection[AspectEventArgs.AddConnection(32326)] = 135;
            outputCollection[AspectEventArgs.AddConnection(32917)] = 136;
            outputCollection[AspectEventArgs.AddConnection(32434)] = 137;
            outputCollection[AspectEventArgs.AddConnection(31855)] = 138;
            outputCollection[AspectEventArgs.AddConnection(32610)] = 139;
            // Second use of argument 31129. When both calls produce the same string, this
            // assignment replaces the index 13 stored earlier, leaving that key mapped to 140.
            outputCollection[AspectEventArgs.AddConnection(31129)] = 140;
            outputCollection[AspectEventArgs.AddConnection(32834)] = 141;
            outputCollection[AspectEventArgs.AddConnection(32283)] = 142;
            outputCollection[AspectEventArgs.AddConnection(32760)] = 143;
            outputCollection[AspectEventArgs.AddConnection(32677)] = 144;
            outputCollection[AspectEventArgs.AddConnection(32811)] = 145;
            outputCollection[AspectEventArgs.AddConnection(32890)] = 146;
            outputCollection[AspectEventArgs.AddConnection(32240)] = 147;
            outputCollection[AspectEventArgs.AddConnection(32631)] = 148;
            outputCollection[AspectEventArgs.AddConnection(32022)] = 149;
            outputCollection[AspectEventArgs.AddConnection(31993)] = 150;
            outputCollection[AspectEventArgs.AddConnection(32352)] = 151;
            outputCollection[AspectEventArgs.AddConnection(32587)] = 152;
            outputCollection[AspectEventArgs.AddConnection(32488)] = 153;
            outputCollection[AspectEventArgs.AddConnection(32135)] = 154;
            outputCollection[AspectEventArgs.AddConnection(32707)] = 155;
            outputCollection[AspectEventArgs.AddConnection(32662)] = 156;
            outputCollection[AspectEventArgs.AddConnection(32784)] = 157;
            outputCollection[AspectEventArgs.AddConnection(32204)] = 158;
            outputCollection[AspectEventArgs.AddConnection(32991)] = 159;
            outputCollection[AspectEventArgs.AddConnection(32936)] = 160;
            outputCollection[AspectEventArgs.AddConnection(32949)] = 161;
            outputCollection[AspectEventArgs.AddConnection(33015)] = 162;
            outputCollection[AspectEventArgs.AddConnection(32972)] = 163;
            outputCollection[AspectEventArgs.AddConnection(33004)] = 164;
            outputCollection[AspectEventArgs.AddConnection(32429)] = 165;
            outputCollection[AspectEventArgs.AddConnection(33028)] = 166;
            outputCollection[AspectEventArgs.AddConnection(33100)] = 167;
            outputCollection[AspectEventArgs.AddConnection(33045)] = 168;
            outputCollection[AspectEventArgs.AddConnection(33058)] = 169;
            outputCollection[AspectEventArgs.AddConnection(33081)] = 170;
            outputCollection[AspectEventArgs.AddConnection(33168)] = 171;
            outputCollection[AspectEventArgs.AddConnection(33113)] = 172;
            outputCollection[AspectEventArgs.AddConnection(33126)] = 173;
            outputCollection[AspectEventArgs.AddConnection(33149)] = 174;
            outputCollection[AspectEventArgs.AddConnection(32655)] = 175;
            outputCollection[AspectEventArgs.AddConnection(33181)] = 176;
            outputCollection[AspectEventArgs.AddConnection(33249)] = 177;
            outputCollection[AspectEventArgs.AddConnection(33194)] = 178;
            outputCollection[AspectEventArgs.AddConnection(33207)] = 179;
            outputCollection[AspectEventArgs.AddConnection(33262)] = 180;
            outputCollection[AspectEventArgs.AddConnection(33230)] = 181;
            outputCollection[AspectEventArgs.AddConnection(32873)] = 182;
            outputCollection[AspectEventArgs.AddConnection(32470)] = 183;
            outputCollection[AspectEventArgs.AddConnection(33343)] = 184;
            outputCollection[AspectEventArgs.AddConnection(33288)] = 185;
            outputCollection[AspectEventArgs.AddConnection(33301)] = 186;
            outputCollection[AspectEventArgs.AddConnection(33324)] = 187;
            outputCollection[AspectEventArgs.AddConnection(33356)] = 188;
            outputCollection[AspectEventArgs.AddConnection(32696)] = 189;
            outputCollection[AspectEventArgs.AddConnection(32566)] = 190;
            outputCollection[AspectEventArgs.AddConnection(33456)] = 191;
            outputCollection[AspectEventArgs.AddConnection(33401)] = 192;
            outputCollection[AspectEventArgs.AddConnection(33414)] = 193;
            outputCollection[AspectEventArgs.AddConnection(33480)] = 194;
            outputCollection[AspectEventArgs.AddConnection(33437)] = 195;
            outputCollection[AspectEventArgs.AddConnection(33469)] = 196;
            outputCollection[AspectEventArgs.AddConnection(32513)] = 197;
            outputCollection[AspectEventArgs.AddConnection(33493)] = 198;
            outputCollection[AspectEventArgs.AddConnection(33565)] = 199;
            outputCollection[AspectEventArgs.AddConnection(33510)] = 200;
            outputCollection[AspectEventArgs.AddConnection(33523)] = 201;
            outputCollection[AspectEventArgs.AddConnection(33546)] = 202;
            outputCollection[AspectEventArgs.AddConnection(33633)] = 203;
            outputCollection[AspectEventArgs.AddConnection(33578)] = 204;
            outputCollection[AspectEventArgs.AddConnection(33591)] = 205;
            outputCollection[AspectEventArgs.AddConnection(33614)] = 206;
            outputCollection[AspectEventArgs.AddConnection(32866)] = 207;
            outputCollection[AspectEventArgs.AddConnection(33646)] = 208;
            outputCollection[AspectEventArgs.AddConnection(33714)] = 209;
            outputCollection[AspectEventArgs.AddConnection(33659)] = 210;
            outputCollection[AspectEventArgs.AddConnection(33672)] = 211;
            outputCollection[AspectEventArgs.AddConnection(33727)] = 212;
            outputCollection[AspectEventArgs.AddConnection(33695)] = 213;
            outputCollection[AspectEventArgs.AddConnection(32728)] = 214;
            outputCollection[AspectEventArgs.AddConnection(32548)] = 215;
            outputCollection[AspectEventArgs.AddConnection(33808)] = 216;
            outputCollection[AspectEventArgs.AddConnection(33753)] = 217;
            outputCollection[AspectEventArgs.AddConnection(33766)] = 218;
            outputCollection[AspectEventArgs.AddConnection(33789)] = 219;
            outputCollection[AspectEventArgs.AddConnection(33821)] = 220;
            outputCollection[AspectEventArgs.AddConnection(32773)] = 221;
            // Final entry, index 222. There are 223 assignments, but if repeated arguments give
            // repeated keys the dictionary holds 216 entries: six of the seven 32041 writes and
            // one of the two 31129 writes add no new key. In that case Count differs from the
            // highest index plus one, while the highest stored index is still 222.
            outputCollection[AspectEventArgs.AddConnection(33834)] = 222;
        }
    }
}
