/*
 * Builds a lookup table that maps each string returned by AspectEventArgs.AddConnection for a
 * fixed integer argument to a small integer index. Code that holds one of these strings can then
 * get a position with one dictionary lookup. FreeGroup replaces the optionsEnabled field with a
 * fresh Dictionary<string, int> and fills it with 223 indexer assignments. Their values run from 0
 * to 222 in statement order. The table is shared state of the partial class, so a lookup sees the
 * full table only once FreeGroup has returned, and calling FreeGroup again discards the old table
 * and builds a new one.
 */
namespace MivaFen.Render.Xamarin.iOS {
    using System.Collections.Generic;

    internal partial class EmulatorOptions : ControlList {
        /// <summary>
        /// FreeGroup takes no input and returns nothing; its whole effect is the new contents of
        /// optionsEnabled. Each step below calls AddConnection once to get its key, so a run makes
        /// 223 such calls in order. If any of those calls throws, the method stops there and the
        /// field keeps a dictionary holding only the entries written before the failing step.
        /// </summary>
        static void FreeGroup() {
            // A new instance is created rather than the old one being cleared. Any reference to
            // the previous dictionary taken before this call keeps its old entries, while the
            // field points to the empty dictionary from this line on. Because the field is
            // assigned before it is filled, code that reads it before FreeGroup ends finds a
            // partial table. Looking up a string that none of the steps produced throws
            // KeyNotFoundException through the indexer, or returns false through TryGetValue.
            optionsEnabled = new Dictionary<string, int>();
            // Entries are written with the indexer setter, not Add. A key that is already present
            // is therefore overwritten instead of raising ArgumentException, but a null key still
            // throws ArgumentNullException. The default string comparer is ordinal and
            // case-sensitive, so two keys that differ only in case are separate entries. Each
            // value equals the number of assignments before it: this first step has none before it
            // and stores 0.
            optionsEnabled[AspectEventArgs.AddConnection(30922)] = 0;
            optionsEnabled[AspectEventArgs.AddConnection(30933)] = 1;
            optionsEnabled[AspectEventArgs.AddConnection(30946)] = 2;
            optionsEnabled[AspectEventArgs.AddConnection(30963)] = 3;
            optionsEnabled[AspectEventArgs.AddConnection(30984)] = 4;
            optionsEnabled[AspectEventArgs.AddConnection(30997)] = 5;
            optionsEnabled[AspectEventArgs.AddConnection(31012)] = 6;
            optionsEnabled[AspectEventArgs.AddConnection(31807)] = 7;
            optionsEnabled[AspectEventArgs.AddConnection(31052)] = 8;
            optionsEnabled[AspectEventArgs.AddConnection(31071)] = 9;
            optionsEnabled[AspectEventArgs.AddConnection(31092)] = 10;
            optionsEnabled[AspectEventArgs.AddConnection(31109)] = 11;
            optionsEnabled[AspectEventArgs.AddConnection(31118)] = 12;
            optionsEnabled[AspectEventArgs.AddConnection(31129)] = 13;
            optionsEnabled[AspectEventArgs.AddConnection(31142)] = 14;
            optionsEnabled[AspectEventArgs.AddConnection(31155)] = 15;
            optionsEnabled[AspectEventArgs.AddConnection(31166)] = 16;
            optionsEnabled[AspectEventArgs.AddConnection(31175)] = 17;
            optionsEnabled[AspectEventArgs.AddConnection(31182)] = 18;
            optionsEnabled[AspectEventArgs.AddConnection(31189)] = 19;
            optionsEnabled[AspectEventArgs.AddConnection(31200)] = 20;
            optionsEnabled[AspectEventArgs.AddConnection(31209)] = 21;
            optionsEnabled[AspectEventArgs.AddConnection(31218)] = 22;
            optionsEnabled[AspectEventArgs.AddConnection(31225)] = 23;
            optionsEnabled[AspectEventArgs.AddConnection(31236)] = 24;
            optionsEnabled[AspectEventArgs.AddConnection(31247)] = 25;
            optionsEnabled[AspectEventArgs.AddConnection(31256)] = 26;
            optionsEnabled[AspectEventArgs.AddConnection(31267)] = 27;
            optionsEnabled[AspectEventArgs.AddConnection(31286)] = 28;
            optionsEnabled[AspectEventArgs.AddConnection(31295)] = 29;
            optionsEnabled[AspectEventArgs.AddConnection(31306)] = 30;
            optionsEnabled[AspectEventArgs.AddConnection(31321)] = 31;
            optionsEnabled[AspectEventArgs.AddConnection(31338)] = 32;
            optionsEnabled[AspectEventArgs.AddConnection(31343)] = 33;
            optionsEnabled[AspectEventArgs.AddConnection(31346)] = 34;
            optionsEnabled[AspectEventArgs.AddConnection(31349)] = 35;
            optionsEnabled[AspectEventArgs.AddConnection(31352)] = 36;
            optionsEnabled[AspectEventArgs.AddConnection(31355)] = 37;
            optionsEnabled[AspectEventArgs.AddConnection(31358)] = 38;
            optionsEnabled[AspectEventArgs.AddConnection(31361)] = 39;
            // Worked example of the position rule: 40 assignments come before this one, so it
            // stores 40. Its argument, 166, is far below the arguments around it, which shows that
            // the stored value depends only on where the step sits, not on the argument passed to
            // AddConnection.
            optionsEnabled[AspectEventArgs.AddConnection(166)] = 40;
            optionsEnabled[AspectEventArgs.AddConnection(31364)] = 41;
            optionsEnabled[AspectEventArgs.AddConnection(31367)] = 42;
            optionsEnabled[AspectEventArgs.AddConnection(31370)] = 43;
            optionsEnabled[AspectEventArgs.AddConnection(31373)] = 44;
            optionsEnabled[AspectEventArgs.AddConnection(31376)] = 45;
            optionsEnabled[AspectEventArgs.AddConnection(31379)] = 46;
            optionsEnabled[AspectEventArgs.AddConnection(31382)] = 47;
            optionsEnabled[AspectEventArgs.AddConnection(31385)] = 48;
            optionsEnabled[AspectEventArgs.AddConnection(31388)] = 49;
            optionsEnabled[AspectEventArgs.AddConnection(31391)] = 50;
            optionsEnabled[AspectEventArgs.AddConnection(31394)] = 51;
            optionsEnabled[AspectEventArgs.AddConnection(31397)] = 52;
            optionsEnabled[AspectEventArgs.AddConnection(31400)] = 53;
            // The same rule applies here with the small argument 163. There are 54 earlier
            // assignments, so the value written is 54, continuing the unbroken count from the step
            // before.
            optionsEnabled[AspectEventArgs.AddConnection(163)] = 54;
            optionsEnabled[AspectEventArgs.AddConnection(31403)] = 55;
            optionsEnabled[AspectEventArgs.AddConnection(31406)] = 56;
            optionsEnabled[AspectEventArgs.AddConnection(31409)] = 57;
            optionsEnabled[AspectEventArgs.AddConnection(31412)] = 58;
            optionsEnabled[AspectEventArgs.AddConnection(31415)] = 59;
            optionsEnabled[AspectEventArgs.AddConnection(31438)] = 60;
            optionsEnabled[AspectEventArgs.AddConnection(31457)] = 61;
            optionsEnabled[AspectEventArgs.AddConnection(31482)] = 62;
            optionsEnabled[AspectEventArgs.AddConnection(31505)] = 63;
            // From about this point the arguments stop rising steadily and jump around, for
            // example 32229 here between 31505 and 31545. The values still increase by one per
            // statement, so the index order is the statement order, never the numeric order of the
            // arguments.
            optionsEnabled[AspectEventArgs.AddConnection(32229)] = 64;
            optionsEnabled[AspectEventArgs.AddConnection(31545)] = 65;
            optionsEnabled[AspectEventArgs.AddConnection(31548)] = 66;
            optionsEnabled[AspectEventArgs.AddConnection(31551)] = 67;
            optionsEnabled[AspectEventArgs.AddConnection(31554)] = 68;
            optionsEnabled[AspectEventArgs.AddConnection(31557)] = 69;
            optionsEnabled[AspectEventArgs.AddConnection(31560)] = 70;
            optionsEnabled[AspectEventArgs.AddConnection(31563)] = 71;
            optionsEnabled[AspectEventArgs.AddConnection(31566)] = 72;
            optionsEnabled[AspectEventArgs.AddConnection(31569)] = 73;
            optionsEnabled[AspectEventArgs.AddConnection(31572)] = 74;
            optionsEnabled[AspectEventArgs.AddConnection(31575)] = 75;
            optionsEnabled[AspectEventArgs.AddConnection(31578)] = 76;
            optionsEnabled[AspectEventArgs.AddConnection(31581)] = 77;
            optionsEnabled[AspectEventArgs.AddConnection(31584)] = 78;
            optionsEnabled[AspectEventArgs.AddConnection(31587)] = 79;
            optionsEnabled[AspectEventArgs.AddConnection(31590)] = 80;
            optionsEnabled[AspectEventArgs.AddConnection(31593)] = 81;
            optionsEnabled[AspectEventArgs.AddConnection(31596)] = 82;
            optionsEnabled[AspectEventArgs.AddConnection(31599)] = 83;
            optionsEnabled[AspectEventArgs.AddConnection(31602)] = 84;
            optionsEnabled[AspectEventArgs.AddConnection(31605)] = 85;
            optionsEnabled[AspectEventArgs.AddConnection(31608)] = 86;
            optionsEnabled[AspectEventArgs.AddConnection(31611)] = 87;
            optionsEnabled[AspectEventArgs.AddConnection(31614)] = 88;
            optionsEnabled[AspectEventArgs.AddConnection(31617)] = 89;
            optionsEnabled[AspectEventArgs.AddConnection(31620)] = 90;
            optionsEnabled[AspectEventArgs.AddConnection(31623)] = 91;
            optionsEnabled[AspectEventArgs.AddConnection(31642)] = 92;
            optionsEnabled[AspectEventArgs.AddConnection(31649)] = 93;
            optionsEnabled[AspectEventArgs.AddConnection(31670)] = 94;
            // This is the first of seven steps that pass 32041. The others store 97, 109, 111,
            // 112, 117 and 125. If AddConnection returns the same string for the same argument,
            // each later step overwrites the one before it under the indexer rule. Under that
            // condition a lookup of this key never yields 95, and the dictionary ends with fewer
            // than 223 entries.
            optionsEnabled[AspectEventArgs.AddConnection(32041)] = 95;
            // 38015 is the largest argument in the table and sits between two 32041 steps. The
            // value 96 is still just this statement's position, one more than the 95 written
            // before it.
            optionsEnabled[AspectEventArgs.AddConnection(38015)] = 96;
            // This is the second 32041 step; it replaces 95 with 97 under the same-string
            // condition. That value lasts only until the step that stores 109 writes the same key
            // again.
            optionsEnabled[AspectEventArgs.AddConnection(32041)] = 97;
            optionsEnabled[AspectEventArgs.AddConnection(32054)] = 98;
            optionsEnabled[AspectEventArgs.AddConnection(31762)] = 99;
            optionsEnabled[AspectEventArgs.AddConnection(32083)] = 100;
            optionsEnabled[AspectEventArgs.AddConnection(32164)] = 101;
            optionsEnabled[AspectEventArgs.AddConnection(31961)] = 102;
            optionsEnabled[AspectEventArgs.AddConnection(31974)] = 103;
            optionsEnabled[AspectEventArgs.AddConnection(32251)] = 104;
            optionsEnabled[AspectEventArgs.AddConnection(32181)] = 105;
            optionsEnabled[AspectEventArgs.AddConnection(33275)] = 106;
            optionsEnabled[AspectEventArgs.AddConnection(31882)] = 107;
            optionsEnabled[AspectEventArgs.AddConnection(32483)] = 108;
            // 32041 appears again. If its string matches the earlier ones, 109 replaces 97, and no
            // other key gets 109, so that number is no longer a result of any lookup.
            optionsEnabled[AspectEventArgs.AddConnection(32041)] = 109;
            optionsEnabled[AspectEventArgs.AddConnection(33388)] = 110;
            // This step and the next write the 32041 key back to back with 111 and then 112. Under
            // the same-string condition, 111 is replaced one statement later and is never readable
            // once FreeGroup returns.
            optionsEnabled[AspectEventArgs.AddConnection(32041)] = 111;
            optionsEnabled[AspectEventArgs.AddConnection(32041)] = 112;
            optionsEnabled[AspectEventArgs.AddConnection(31526)] = 113;
            optionsEnabled[AspectEventArgs.AddConnection(31031)] = 114;
            optionsEnabled[AspectEventArgs.AddConnection(31830)] = 115;
            optionsEnabled[AspectEventArgs.AddConnection(32108)] = 116;
            // This is the sixth 32041 step, storing 117. The seventh step later in the list
            // overwrites it as well.
            optionsEnabled[AspectEventArgs.AddConnection(32041)] = 117;
            optionsEnabled[AspectEventArgs.AddConnection(31948)] = 118;
            optionsEnabled[AspectEventArgs.AddConnection(32416)] = 119;
            optionsEnabled[AspectEventArgs.AddConnection(32272)] = 120;
            optionsEnabled[AspectEventArgs.AddConnection(32636)] = 121;
            optionsEnabled[AspectEventArgs.AddConnection(33740)] = 122;
            optionsEnabled[AspectEventArgs.AddConnection(31909)] = 123;
            optionsEnabled[AspectEventArgs.AddConnection(32561)] = 124;
            // This is the last step that passes 32041, and no later statement writes it again.
            // With the last-write rule, 125 is the value this key keeps after FreeGroup returns,
            // and the gaps it leaves are 95, 97, 109, 111, 112 and 117.
            optionsEnabled[AspectEventArgs.AddConnection(32041)] = 125;
            // From here to the end, every argument differs from 32041. The remaining values, 126
            // to 222, each belong to one step, unless a different argument happens to yield a
            // string already used as a key.
            optionsEnabled[AspectEventArgs.AddConnection(33853)] = 126;
            optionsEnabled[AspectEventArgs.AddConnection(33369)] = 127;
            optionsEnabled[AspectEventArgs.AddConnection(31691)] = 128;
            optionsEnabled[AspectEventArgs.AddConnection(31712)] = 129;
            optionsEnabled[AspectEventArgs.AddConnection(31721)] = 130;
            optionsEnabled[AspectEventArgs.AddConnection(31790)] = 131;
            optionsEnabled[AspectEventArgs.AddConnection(31755)] = 132;
            optionsEnabled[AspectEventArgs.AddConnection(32741)] = 133;
            optionsEnabled[AspectEventArgs.AddConnection(31775)] = 134;
            optionsEnabled[AspectEventArgs.AddConnection(32326)] = 135;
            optionsEnabled[AspectEventArgs.AddConnection(32917)] = 136;
            optionsEnabled[AspectEventArgs.AddConnection(32434)] = 137;
            optionsEnabled[AspectEventArgs.AddConnection(31855)] = 138;
            optionsEnabled[AspectEventArgs.AddConnection(32610)] = 139;
            optionsEnabled[AspectEventArgs.AddConnection(32855)] = 140;
            optionsEnabled[AspectEventArgs.AddConnection(32834)] = 141;
            optionsEnabled[AspectEventArgs.AddConnection(32283)] = 142;
            optionsEnabled[AspectEventArgs.AddConnection(32760)] = 143;
            optionsEnabled[AspectEventArgs.AddConnection(32677)] = 144;
            optionsEnabled[AspectEventArgs.AddConnection(32811)] = 145;
            optionsEnabled[AspectEventArgs.AddConnection(32890)] = 146;
            optionsEnabled[AspectEventArgs.AddConnection(32240)] = 147;
            optionsEnabled[AspectEventArgs.AddConnection(32631)] = 148;
            optionsEnabled[AspectEventArgs.AddConnection(32022)] = 149;
            optionsEnabled[AspectEventArgs.AddConnection(31993)] = 150;
            optionsEnabled[AspectEventArgs.AddConnection(32352)] = 151;
            optionsEnabled[AspectEventArgs.AddConnection(32587)] = 152;
            optionsEnabled[AspectEventArgs.AddConnection(32488)] = 153;
            optionsEnabled[AspectEventArgs.AddConnection(32135)] = 154;
            optionsEnabled[AspectEventArgs.AddConnection(32707)] = 155;
            optionsEnabled[AspectEventArgs.AddConnection(32662)] = 156;
            optionsEnabled[AspectEventArgs.AddConnection(32784)] = 157;
            optionsEnabled[AspectEventArgs.AddConnection(32204)] = 158;
            optionsEnabled[AspectEventArgs.AddConnection(32991)] = 159;
            optionsEnabled[AspectEventArgs.AddConnection(32936)] = 160;
            optionsEnabled[AspectEventArgs.AddConnection(32949)] = 161;
            optionsEnabled[AspectEventArgs.AddConnection(33015)] = 162;
            optionsEnabled[AspectEventArgs.AddConnection(32972)] = 163;
            optionsEnabled[AspectEventArgs.AddConnection(33004)] = 164;
            optionsEnabled[AspectEventArgs.AddConnection(32429)] = 165;
            optionsEnabled[AspectEventArgs.AddConnection(33028)] = 166;
            optionsEnabled[AspectEventArgs.AddConnection(33100)] = 167;
            optionsEnabled[AspectEventArgs.AddConnection(33045)] = 168;
            optionsEnabled[AspectEventArgs.AddConnection(33058)] = 169;
            optionsEnabled[AspectEventArgs.AddConnection(33081)] = 170;
            optionsEnabled[AspectEventArgs.AddConnection(33168)] = 171;
            optionsEnabled[AspectEventArgs.AddConnection(33113)] = 172;
            optionsEnabled[AspectEventArgs.AddConnection(33126)] = 173;
            optionsEnabled[AspectEventArgs.AddConnection(33149)] = 174;
            optionsEnabled[AspectEventArgs.AddConnection(32655)] = 175;
            optionsEnabled[AspectEventArgs.AddConnection(33181)] = 176;
            optionsEnabled[AspectEventArgs.AddConnection(33249)] = 177;
            optionsEnabled[AspectEventArgs.AddConnection(33194)] = 178;
            optionsEnabled[AspectEventArgs.AddConnection(33207)] = 179;
            optionsEnabled[AspectEventArgs.AddConnection(33262)] = 180;
            optionsEnabled[AspectEventArgs.AddConnection(33230)] = 181;
            optionsEnabled[AspectEventArgs.AddConnection(32873)] = 182;
            optionsEnabled[AspectEventArgs.AddConnection(32470)] = 183;
            optionsEnabled[AspectEventArgs.AddConnection(33343)] = 184;
            optionsEnabled[AspectEventArgs.AddConnection(33288)] = 185;
            optionsEnabled[AspectEventArgs.AddConnection(33301)] = 186;
            optionsEnabled[AspectEventArgs.AddConnection(33324)] = 187;
            optionsEnabled[AspectEventArgs.AddConnection(33356)] = 188;
            optionsEnabled[AspectEventArgs.AddConnection(32696)] = 189;
            optionsEnabled[AspectEventArgs.AddConnection(32566)] = 190;
            optionsEnabled[AspectEventArgs.AddConnection(33456)] = 191;
            optionsEnabled[AspectEventArgs.AddConnection(33401)] = 192;
            optionsEnabled[AspectEventArgs.AddConnection(33414)] = 193;
            optionsEnabled[AspectEventArgs.AddConnection(33480)] = 194;
            optionsEnabled[AspectEventArgs.AddConnection(33437)] = 195;
            optionsEnabled[AspectEventArgs.AddConnection(33469)] = 196;
            optionsEnabled[AspectEventArgs.AddConnection(32513)] = 197;
            optionsEnabled[AspectEventArgs.AddConnection(33493)] = 198;
            optionsEnabled[AspectEventArgs.AddConnection(33565)] = 199;
            optionsEnabled[AspectEventArgs.AddConnection(33510)] = 200;
            optionsEnabled[AspectEventArgs.AddConnection(33523)] = 201;
            optionsEnabled[AspectEventArgs.AddConnection(33546)] = 202;
            optionsEnabled[AspectEventArgs.AddConnection(33633)] = 203;
            optionsEnabled[AspectEventArgs.AddConnection(33578)] = 204;
            optionsEnabled[AspectEventArgs.AddConnection(33591)] = 205;
            optionsEnabled[AspectEventArgs.AddConnection(33614)] = 206;
            optionsEnabled[AspectEventArgs.AddConnection(32866)] = 207;
            optionsEnabled[AspectEventArgs.AddConnection(33646)] = 208;
            optionsEnabled[AspectEventArgs.AddConnection(33714)] = 209;
            optionsEnabled[AspectEventArgs.AddConnection(33659)] = 210;
            optionsEnabled[AspectEventArgs.AddConnection(33672)] = 211;
            optionsEnabled[AspectEventArgs.AddConnection(33727)] = 212;
            optionsEnabled[AspectEventArgs.AddConnection(33695)] = 213;
            // This is the final assignment. Its value, 222, is one less than the 223 statements,
            // so every written value lies between 0 and 222. An array indexed by a value read from
            // this table needs at least 223 elements to cover that range. Keys overwritten earlier
            // keep only their last value.
            optionsEnabled[AspectEventArgs.AddConnection(32728)] = 214;
            optionsEnabled[AspectEventArgs.AddConnection(32548)] = 215;
            optionsEnabled[AspectEventArgs.AddConnection(33808)] = 216;
            optionsEnabled[AspectEventArgs.AddConnection(33753)] = 217;
            optionsEnabled[AspectEventArgs.AddConnection(33766)] = 218;
            optionsEnabled[AspectEventArgs.AddConnection(33789)] = 219;
            optionsEnabled[AspectEventArgs.AddConnection(33821)] = 220;
            optionsEnabled[AspectEventArgs.AddConnection(32773)] = 221;
            optionsEnabled[AspectEventArgs.AddConnection(33834)] = 222;
        }
    }
}
