/*
 * Fills a static table that maps strings produced by ServerLayout.CleanContext to small integer
 * codes. PrintDialog creates a new Dictionary<string, int>, stores it in the static field
 * firstWindow, and then writes 223 entries in sequence. The values run from 0 to 222 in statement
 * order. Each key is whatever CleanContext returns for a fixed integer argument, so the table's
 * contents depend entirely on that method. The method takes no input and returns nothing; its
 * effect is the dictionary left in firstWindow, plus anything CleanContext does itself.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac {
    partial class EmulatorService : EmulatorEventArgs{
        /// <summary>
        /// Rebuilds firstWindow from scratch on every call. Entries are written through the indexer
        /// rather than Add, so a key that is written twice never throws. The later write silently
        /// replaces the earlier value, and that rule decides several entries further down. Because
        /// the method and the field are static, the table is shared by the whole class rather than
        /// held per instance.
        /// </summary>
        private static void PrintDialog() {
            // Assigning a new dictionary replaces the old one rather than clearing it, so code
            // that kept a reference to a previous table still sees its old contents. The default
            // string comparer is ordinal and case-sensitive, so two keys that differ only in
            // letter case stay separate entries. The field is assigned before any entry is added,
            // so if a write below throws, firstWindow is left holding a partly filled table.
            firstWindow = new Dictionary<string, int> ();
            // Each value is the statement's position in the sequence, starting at 0 and rising by
            // one per line. The value has nothing to do with the argument: 30922 gives 0 and 30933
            // gives 1. A null key from CleanContext would make the indexer throw
            // ArgumentNullException at that point.
            firstWindow [ServerLayout.CleanContext (30922)] = 0;
            firstWindow [ServerLayout.CleanContext (30933)] = 1;
            firstWindow [ServerLayout.CleanContext (30946)] = 2;
            firstWindow [ServerLayout.CleanContext (30963)] = 3;
            firstWindow [ServerLayout.CleanContext (30984)] = 4;
            firstWindow [ServerLayout.CleanContext (30997)] = 5;
            firstWindow [ServerLayout.CleanContext (31012)] = 6;
            firstWindow [ServerLayout.CleanContext (31807)] = 7;
            firstWindow [ServerLayout.CleanContext (31052)] = 8;
            firstWindow [ServerLayout.CleanContext (31071)] = 9;
            firstWindow [ServerLayout.CleanContext (31092)] = 10;
            firstWindow [ServerLayout.CleanContext (31109)] = 11;
            firstWindow [ServerLayout.CleanContext (31118)] = 12;
            // The argument 31129 is passed to CleanContext again further down, with value 140. If
            // CleanContext returns the same string both times, that later write replaces this 13.
            // In that case no key ends up mapped to 13.
            firstWindow [ServerLayout.CleanContext (31129)] = 13;
            firstWindow [ServerLayout.CleanContext (31142)] = 14;
            firstWindow [ServerLayout.CleanContext (31155)] = 15;
            firstWindow [ServerLayout.CleanContext (31166)] = 16;
            firstWindow [ServerLayout.CleanContext (31175)] = 17;
            firstWindow [ServerLayout.CleanContext (31182)] = 18;
            firstWindow [ServerLayout.CleanContext (31189)] = 19;
            firstWindow [ServerLayout.CleanContext (31200)] = 20;
            firstWindow [ServerLayout.CleanContext (31209)] = 21;
            firstWindow [ServerLayout.CleanContext (31218)] = 22;
            firstWindow [ServerLayout.CleanContext (31225)] = 23;
            firstWindow [ServerLayout.CleanContext (31236)] = 24;
            firstWindow [ServerLayout.CleanContext (31247)] = 25;
            firstWindow [ServerLayout.CleanContext (31256)] = 26;
            firstWindow [ServerLayout.CleanContext (31267)] = 27;
            firstWindow [ServerLayout.CleanContext (31286)] = 28;
            firstWindow [ServerLayout.CleanContext (31295)] = 29;
            firstWindow [ServerLayout.CleanContext (31306)] = 30;
            firstWindow [ServerLayout.CleanContext (31321)] = 31;
            firstWindow [ServerLayout.CleanContext (31338)] = 32;
            firstWindow [ServerLayout.CleanContext (31343)] = 33;
            firstWindow [ServerLayout.CleanContext (31346)] = 34;
            firstWindow [ServerLayout.CleanContext (31349)] = 35;
            firstWindow [ServerLayout.CleanContext (31352)] = 36;
            firstWindow [ServerLayout.CleanContext (31355)] = 37;
            firstWindow [ServerLayout.CleanContext (31358)] = 38;
            firstWindow [ServerLayout.CleanContext (31361)] = 39;
            // The arguments are not sorted, and the values ignore their order. Here the argument
            // 166 receives 40, between 31361 at 39 and 31364 at 41. Reordering these statements
            // would renumber every entry after the moved one.
            firstWindow [ServerLayout.CleanContext (166)] = 40;
            firstWindow [ServerLayout.CleanContext (31364)] = 41;
            firstWindow [ServerLayout.CleanContext (31367)] = 42;
            firstWindow [ServerLayout.CleanContext (31370)] = 43;
            firstWindow [ServerLayout.CleanContext (31373)] = 44;
            firstWindow [ServerLayout.CleanContext (31376)] = 45;
            firstWindow [ServerLayout.CleanContext (31379)] = 46;
            firstWindow [ServerLayout.CleanContext (31382)] = 47;
            firstWindow [ServerLayout.CleanContext (31385)] = 48;
            firstWindow [ServerLayout.CleanContext (31388)] = 49;
            firstWindow [ServerLayout.CleanContext (31391)] = 50;
            firstWindow [ServerLayout.CleanContext (31394)] = 51;
            firstWindow [ServerLayout.CleanContext (31397)] = 52;
            firstWindow [ServerLayout.CleanContext (31400)] = 53;
            // This is another argument outside the surrounding run: 163 takes 54, the value of its
            // position. Any lookup that expects the number 54 relies on this line staying exactly
            // here.
            firstWindow [ServerLayout.CleanContext (163)] = 54;
            firstWindow [ServerLayout.CleanContext (31403)] = 55;
            firstWindow [ServerLayout.CleanContext (31406)] = 56;
            firstWindow [ServerLayout.CleanContext (31409)] = 57;
            firstWindow [ServerLayout.CleanContext (31412)] = 58;
            firstWindow [ServerLayout.CleanContext (31415)] = 59;
            firstWindow [ServerLayout.CleanContext (31438)] = 60;
            firstWindow [ServerLayout.CleanContext (31457)] = 61;
            firstWindow [ServerLayout.CleanContext (31482)] = 62;
            firstWindow [ServerLayout.CleanContext (31505)] = 63;
            firstWindow [ServerLayout.CleanContext (32229)] = 64;
            firstWindow [ServerLayout.CleanContext (31545)] = 65;
            firstWindow [ServerLayout.CleanContext (31548)] = 66;
            firstWindow [ServerLayout.CleanContext (31551)] = 67;
            firstWindow [ServerLayout.CleanContext (31554)] = 68;
            firstWindow [ServerLayout.CleanContext (31557)] = 69;
            firstWindow [ServerLayout.CleanContext (31560)] = 70;
            firstWindow [ServerLayout.CleanContext (31563)] = 71;
            firstWindow [ServerLayout.CleanContext (31566)] = 72;
            firstWindow [ServerLayout.CleanContext (31569)] = 73;
            firstWindow [ServerLayout.CleanContext (31572)] = 74;
            firstWindow [ServerLayout.CleanContext (31575)] = 75;
            firstWindow [ServerLayout.CleanContext (31578)] = 76;
            firstWindow [ServerLayout.CleanContext (31581)] = 77;
            firstWindow [ServerLayout.CleanContext (31584)] = 78;
            firstWindow [ServerLayout.CleanContext (31587)] = 79;
            firstWindow [ServerLayout.CleanContext (31590)] = 80;
            firstWindow [ServerLayout.CleanContext (31593)] = 81;
            firstWindow [ServerLayout.CleanContext (31596)] = 82;
            firstWindow [ServerLayout.CleanContext (31599)] = 83;
            firstWindow [ServerLayout.CleanContext (31602)] = 84;
            firstWindow [ServerLayout.CleanContext (31605)] = 85;
            firstWindow [ServerLayout.CleanContext (31608)] = 86;
            firstWindow [ServerLayout.CleanContext (31611)] = 87;
            firstWindow [ServerLayout.CleanContext (31614)] = 88;
            firstWindow [ServerLayout.CleanContext (31617)] = 89;
            firstWindow [ServerLayout.CleanContext (31620)] = 90;
            firstWindow [ServerLayout.CleanContext (31623)] = 91;
            firstWindow [ServerLayout.CleanContext (31642)] = 92;
            firstWindow [ServerLayout.CleanContext (31649)] = 93;
            firstWindow [ServerLayout.CleanContext (31670)] = 94;
            // The argument 32041 is used in seven statements, with values 95, 97, 109, 111, 112,
            // 117 and 125. With the indexer, each write overwrites the one before it, so 95
            // survives only until the next write of the same key.
            firstWindow [ServerLayout.CleanContext (32041)] = 95;
            firstWindow [ServerLayout.CleanContext (38015)] = 96;
            // This is the second write for the argument 32041, and it replaces the 95 set two
            // statements earlier with 97. The 96 written between them goes to a different argument
            // and is not affected.
            firstWindow [ServerLayout.CleanContext (32041)] = 97;
            firstWindow [ServerLayout.CleanContext (32054)] = 98;
            firstWindow [ServerLayout.CleanContext (31762)] = 99;
            firstWindow [ServerLayout.CleanContext (32083)] = 100;
            firstWindow [ServerLayout.CleanContext (32164)] = 101;
            firstWindow [ServerLayout.CleanContext (31961)] = 102;
            firstWindow [ServerLayout.CleanContext (31974)] = 103;
            firstWindow [ServerLayout.CleanContext (32251)] = 104;
            firstWindow [ServerLayout.CleanContext (32181)] = 105;
            firstWindow [ServerLayout.CleanContext (33275)] = 106;
            firstWindow [ServerLayout.CleanContext (31882)] = 107;
            firstWindow [ServerLayout.CleanContext (32483)] = 108;
            // This is the third write for the argument 32041, and 109 now replaces 97.
            // Intermediate values like this never reach a reader unless CleanContext maps the same
            // argument to different strings on different calls.
            firstWindow [ServerLayout.CleanContext (32041)] = 109;
            firstWindow [ServerLayout.CleanContext (33388)] = 110;
            firstWindow [ServerLayout.CleanContext (32041)] = 111;
            // These are two back-to-back writes for the argument 32041. The 111 from the previous
            // statement is replaced at once by 112, so 111 cannot be found as a stored value if
            // the keys match.
            firstWindow [ServerLayout.CleanContext (32041)] = 112;
            firstWindow [ServerLayout.CleanContext (31526)] = 113;
            firstWindow [ServerLayout.CleanContext (31031)] = 114;
            firstWindow [ServerLayout.CleanContext (31830)] = 115;
            firstWindow [ServerLayout.CleanContext (32108)] = 116;
            // This is the sixth write for the argument 32041, setting 117. That value lasts only
            // until the final write for the same argument, a few statements below.
            firstWindow [ServerLayout.CleanContext (32041)] = 117;
            firstWindow [ServerLayout.CleanContext (31948)] = 118;
            firstWindow [ServerLayout.CleanContext (32416)] = 119;
            firstWindow [ServerLayout.CleanContext (32272)] = 120;
            firstWindow [ServerLayout.CleanContext (32636)] = 121;
            firstWindow [ServerLayout.CleanContext (33740)] = 122;
            firstWindow [ServerLayout.CleanContext (31909)] = 123;
            firstWindow [ServerLayout.CleanContext (32561)] = 124;
            // This is the last write for the argument 32041. When CleanContext is deterministic,
            // 125 is the value any lookup of that key returns. Removing this statement would leave
            // 117 instead, and moving it earlier would let a later write win.
            firstWindow [ServerLayout.CleanContext (32041)] = 125;
            firstWindow [ServerLayout.CleanContext (33853)] = 126;
            firstWindow [ServerLayout.CleanContext (33369)] = 127;
            firstWindow [ServerLayout.CleanContext (31691)] = 128;
            firstWindow [ServerLayout.CleanContext (31712)] = 129;
            firstWindow [ServerLayout.CleanContext (31721)] = 130;
            firstWindow [ServerLayout.CleanContext (31790)] = 131;
            firstWindow [ServerLayout.CleanContext (31755)] = 132;
            firstWindow [ServerLayout.CleanContext (32741)] = 133;
            firstWindow [ServerLayout.CleanContext (31775)] = 134;
            firstWindow [ServerLayout.CleanContext (32326)] = 135;
            firstWindow [ServerLayout.CleanContext (32917)] = 136;
            firstWindow [ServerLayout.CleanContext (32434)] = 137;
            firstWindow [ServerLayout.CleanContext (31855)] = 138;
            firstWindow [ServerLayout.CleanContext (32610)] = 139;
            // This is the second write for the argument 31129. The value 140 overwrites the 13 set
            // near the start, so for this key the later position decides the result.
            firstWindow [ServerLayout.CleanContext (31129)] = 140;
            firstWindow [ServerLayout.CleanContext (32834)] = 141;
            firstWindow [ServerLayout.CleanContext (32283)] = 142;
            firstWindow [ServerLayout.CleanContext (32760)] = 143;
            firstWindow [ServerLayout.CleanContext (32677)] = 144;
            firstWindow [ServerLayout.CleanContext (32811)] = 145;
            firstWindow [ServerLayout.CleanContext (32890)] = 146;
            firstWindow [ServerLayout.CleanContext (32240)] = 147;
            firstWindow [ServerLayout.CleanContext (32631)] = 148;
            firstWindow [ServerLayout.CleanContext (32022)] = 149;
            firstWindow [ServerLayout.CleanContext (31993)] = 150;
            firstWindow [ServerLayout.CleanContext (32352)] = 151;
            firstWindow [ServerLayout.CleanContext (32587)] = 152;
            firstWindow [ServerLayout.CleanContext (32488)] = 153;
            firstWindow [ServerLayout.CleanContext (32135)] = 154;
            firstWindow [ServerLayout.CleanContext (32707)] = 155;
            firstWindow [ServerLayout.CleanContext (32662)] = 156;
            firstWindow [ServerLayout.CleanContext (32784)] = 157;
            firstWindow [ServerLayout.CleanContext (32204)] = 158;
            firstWindow [ServerLayout.CleanContext (32991)] = 159;
            firstWindow [ServerLayout.CleanContext (32936)] = 160;
            firstWindow [ServerLayout.CleanContext (32949)] = 161;
            firstWindow [ServerLayout.CleanContext (33015)] = 162;
            firstWindow [ServerLayout.CleanContext (32972)] = 163;
            firstWindow [ServerLayout.CleanContext (33004)] = 164;
            firstWindow [ServerLayout.CleanContext (32429)] = 165;
            firstWindow [ServerLayout.CleanContext (33028)] = 166;
            // Values keep following statement order even where the arguments jump around. For
            // example, 33100 gets 167 here, ahead of the smaller 33045 at 168. Inserting a
            // statement anywhere above would shift all of these codes by one.
            firstWindow [ServerLayout.CleanContext (33100)] = 167;
            firstWindow [ServerLayout.CleanContext (33045)] = 168;
            firstWindow [ServerLayout.CleanContext (33058)] = 169;
            firstWindow [ServerLayout.CleanContext (33081)] = 170;
            firstWindow [ServerLayout.CleanContext (33168)] = 171;
            firstWindow [ServerLayout.CleanContext (33113)] = 172;
            firstWindow [ServerLayout.CleanContext (33126)] = 173;
            firstWindow [ServerLayout.CleanContext (33149)] = 174;
            firstWindow [ServerLayout.CleanContext (32655)] = 175;
            firstWindow [ServerLayout.CleanContext (33181)] = 176;
            firstWindow [ServerLayout.CleanContext (33249)] = 177;
            firstWindow [ServerLayout.CleanContext (33194)] = 178;
            firstWindow [ServerLayout.CleanContext (33207)] = 179;
            firstWindow [ServerLayout.CleanContext (33262)] = 180;
            firstWindow [ServerLayout.CleanContext (33230)] = 181;
            firstWindow [ServerLayout.CleanContext (32873)] = 182;
            firstWindow [ServerLayout.CleanContext (32470)] = 183;
            firstWindow [ServerLayout.CleanContext (33343)] = 184;
            firstWindow [ServerLayout.CleanContext (33288)] = 185;
            firstWindow [ServerLayout.CleanContext (33301)] = 186;
            firstWindow [ServerLayout.CleanContext (33324)] = 187;
            firstWindow [ServerLayout.CleanContext (33356)] = 188;
            firstWindow [ServerLayout.CleanContext (32696)] = 189;
            firstWindow [ServerLayout.CleanContext (32566)] = 190;
            firstWindow [ServerLayout.CleanContext (33456)] = 191;
            firstWindow [ServerLayout.CleanContext (33401)] = 192;
            firstWindow [ServerLayout.CleanContext (33414)] = 193;
            firstWindow [ServerLayout.CleanContext (33480)] = 194;
            firstWindow [ServerLayout.CleanContext (33437)] = 195;
            firstWindow [ServerLayout.CleanContext (33469)] = 196;
            firstWindow [ServerLayout.CleanContext (32513)] = 197;
            firstWindow [ServerLayout.CleanContext (33493)] = 198;
            firstWindow [ServerLayout.CleanContext (33565)] = 199;
            firstWindow [ServerLayout.CleanContext (33510)] = 200;
            firstWindow [ServerLayout.CleanContext (33523)] = 201;
            firstWindow [ServerLayout.CleanContext (33546)] = 202;
            firstWindow [ServerLayout.CleanContext (33633)] = 203;
            firstWindow [ServerLayout.CleanContext (33578)] = 204;
            firstWindow [ServerLayout.CleanContext (33591)] = 205;
            firstWindow [ServerLayout.CleanContext (33614)] = 206;
            firstWindow [ServerLayout.CleanContext (32866)] = 207;
            firstWindow [ServerLayout.CleanContext (33646)] = 208;
            firstWindow [ServerLayout.CleanContext (33714)] = 209;
            firstWindow [ServerLayout.CleanContext (33659)] = 210;
            firstWindow [ServerLayout.CleanContext (33672)] = 211;
            firstWindow [ServerLayout.CleanContext (33727)] = 212;
            firstWindow [ServerLayout.CleanContext (33695)] = 213;
            firstWindow [ServerLayout.CleanContext (32728)] = 214;
            firstWindow [ServerLayout.CleanContext (32548)] = 215;
            firstWindow [ServerLayout.CleanContext (33808)] = 216;
            firstWindow [ServerLayout.CleanContext (33753)] = 217;
            firstWindow [ServerLayout.CleanContext (33766)] = 218;
            firstWindow [ServerLayout.CleanContext (33789)] = 219;
            firstWindow [ServerLayout.CleanContext (33821)] = 220;
            firstWindow [ServerLayout.CleanContext (32773)] = 221;
            // This final write gives the highest value, 222. Because of the repeated arguments
            // above, firstWindow.Count ends below 223 whenever CleanContext returns equal strings
            // for equal arguments. Two different arguments that happen to yield the same string
            // would also merge, with the later value kept.
            firstWindow [ServerLayout.CleanContext (33834)] = 222;
        }
    }
}
