/*
 * Builds a new string-to-integer dictionary and stores it in the static fontList field of
 * WindowList. Each key is the string that PackageDesigner.EditDockingPane returns for a fixed
 * integer argument. Each value is written out literally on its line, and the values run in line
 * order from 0 to 222. The field is replaced by a new object, not cleared, and entries are set
 * through the indexer. So when two lines produce the same key the later line wins, and nothing
 * throws on the repeat. Any code that reads fontList expects this method to have run first.
 */
using System.Collections.Generic;
using MivaFen.Common;

namespace MivaFen.Render.Xamarin.Android {
    internal partial class WindowList: StoreOptions {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the new fontList. Calling it
        /// again runs EditDockingPane once more for every line and makes a new dictionary object. A
        /// caller that kept a reference to the earlier dictionary still sees the earlier contents,
        /// not the rebuilt ones.
        /// </summary>
        private static void DisposeSelection () {
            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so two keys that differ only in letter case stay separate entries.
            // The field is assigned before any entry is added. So code that reads fontList while
            // this method is still running can see a partly filled table.
            fontList = new Dictionary<string, int> ();
            // Each line is dictionary[key] = value, not Add, so a key that is already present is
            // overwritten instead of raising ArgumentException. If EditDockingPane returned null
            // here, the indexer would throw ArgumentNullException. The lines after it would not
            // run, and fontList would keep only the entries added up to that point.
            fontList[PackageDesigner.EditDockingPane(30922)] = 0;
            fontList[PackageDesigner.EditDockingPane(30933)] = 1;
            fontList[PackageDesigner.EditDockingPane(30946)] = 2;
            fontList[PackageDesigner.EditDockingPane(30963)] = 3;
            // Argument 31129 is used again on the line that writes 140. If EditDockingPane gives
            // the same string for the same argument, that later write replaces this one. A lookup
            // of the resulting key then returns 140, and the value 13 written here is not left
            // anywhere in the finished table.
            fontList[PackageDesigner.EditDockingPane(30984)] = 4;
            fontList[PackageDesigner.EditDockingPane(30997)] = 5;
            fontList[PackageDesigner.EditDockingPane(31012)] = 6;
            // The arguments are not in ascending order; 31807 here sits between 31012 and 31052. A
            // key's value depends only on where its line stands in the sequence, not on how large
            // its argument is.
            fontList[PackageDesigner.EditDockingPane(31807)] = 7;
            fontList[PackageDesigner.EditDockingPane(31052)] = 8;
            fontList[PackageDesigner.EditDockingPane(31071)] = 9;
            fontList[PackageDesigner.EditDockingPane(31092)] = 10;
            fontList[PackageDesigner.EditDockingPane(31109)] = 11;
            fontList[PackageDesigner.EditDockingPane(31118)] = 12;
            fontList[PackageDesigner.EditDockingPane(31129)] = 13;
            fontList[PackageDesigner.EditDockingPane(31142)] = 14;
            fontList[PackageDesigner.EditDockingPane(31155)] = 15;
            fontList[PackageDesigner.EditDockingPane(31166)] = 16;
            fontList[PackageDesigner.EditDockingPane(31175)] = 17;
            fontList[PackageDesigner.EditDockingPane(31182)] = 18;
            fontList[PackageDesigner.EditDockingPane(31189)] = 19;
            // Values are literals, not a running counter. Inserting or removing a line does not
            // renumber anything after it, so every later value has to be edited by hand to keep
            // the run from 0 to 222 unbroken.
            fontList[PackageDesigner.EditDockingPane(31200)] = 20;
            fontList[PackageDesigner.EditDockingPane(31209)] = 21;
            fontList[PackageDesigner.EditDockingPane(31218)] = 22;
            fontList[PackageDesigner.EditDockingPane(31225)] = 23;
            fontList[PackageDesigner.EditDockingPane(31236)] = 24;
            fontList[PackageDesigner.EditDockingPane(31247)] = 25;
            fontList[PackageDesigner.EditDockingPane(31256)] = 26;
            fontList[PackageDesigner.EditDockingPane(31267)] = 27;
            fontList[PackageDesigner.EditDockingPane(31286)] = 28;
            fontList[PackageDesigner.EditDockingPane(31295)] = 29;
            fontList[PackageDesigner.EditDockingPane(31306)] = 30;
            fontList[PackageDesigner.EditDockingPane(31321)] = 31;
            fontList[PackageDesigner.EditDockingPane(31338)] = 32;
            fontList[PackageDesigner.EditDockingPane(31343)] = 33;
            fontList[PackageDesigner.EditDockingPane(31346)] = 34;
            fontList[PackageDesigner.EditDockingPane(31349)] = 35;
            fontList[PackageDesigner.EditDockingPane(31352)] = 36;
            fontList[PackageDesigner.EditDockingPane(31355)] = 37;
            fontList[PackageDesigner.EditDockingPane(31358)] = 38;
            fontList[PackageDesigner.EditDockingPane(31361)] = 39;
            // The argument on this line is far smaller than its neighbours, yet the value is still
            // 40, the next number in the sequence. The same holds for the small argument on the
            // line that writes 54.
            fontList[PackageDesigner.EditDockingPane(166)] = 40;
            fontList[PackageDesigner.EditDockingPane(31364)] = 41;
            fontList[PackageDesigner.EditDockingPane(31367)] = 42;
            fontList[PackageDesigner.EditDockingPane(31370)] = 43;
            fontList[PackageDesigner.EditDockingPane(31373)] = 44;
            fontList[PackageDesigner.EditDockingPane(31376)] = 45;
            fontList[PackageDesigner.EditDockingPane(31379)] = 46;
            fontList[PackageDesigner.EditDockingPane(31382)] = 47;
            fontList[PackageDesigner.EditDockingPane(31385)] = 48;
            fontList[PackageDesigner.EditDockingPane(31388)] = 49;
            fontList[PackageDesigner.EditDockingPane(31391)] = 50;
            fontList[PackageDesigner.EditDockingPane(31394)] = 51;
            fontList[PackageDesigner.EditDockingPane(31397)] = 52;
            fontList[PackageDesigner.EditDockingPane(31400)] = 53;
            fontList[PackageDesigner.EditDockingPane(163)] = 54;
            fontList[PackageDesigner.EditDockingPane(31403)] = 55;
            fontList[PackageDesigner.EditDockingPane(31406)] = 56;
            fontList[PackageDesigner.EditDockingPane(31409)] = 57;
            fontList[PackageDesigner.EditDockingPane(31412)] = 58;
            fontList[PackageDesigner.EditDockingPane(31415)] = 59;
            fontList[PackageDesigner.EditDockingPane(31438)] = 60;
            fontList[PackageDesigner.EditDockingPane(31457)] = 61;
            fontList[PackageDesigner.EditDockingPane(31482)] = 62;
            fontList[PackageDesigner.EditDockingPane(31505)] = 63;
            // 32229 again breaks the ascending pattern of its neighbours, and the value still
            // follows line order: 64 here, then 65 on the next line.
            fontList[PackageDesigner.EditDockingPane(32229)] = 64;
            fontList[PackageDesigner.EditDockingPane(31545)] = 65;
            fontList[PackageDesigner.EditDockingPane(31548)] = 66;
            fontList[PackageDesigner.EditDockingPane(31551)] = 67;
            fontList[PackageDesigner.EditDockingPane(31554)] = 68;
            fontList[PackageDesigner.EditDockingPane(31557)] = 69;
            fontList[PackageDesigner.EditDockingPane(31560)] = 70;
            fontList[PackageDesigner.EditDockingPane(31563)] = 71;
            fontList[PackageDesigner.EditDockingPane(31566)] = 72;
            fontList[PackageDesigner.EditDockingPane(31569)] = 73;
            fontList[PackageDesigner.EditDockingPane(31572)] = 74;
            fontList[PackageDesigner.EditDockingPane(31575)] = 75;
            fontList[PackageDesigner.EditDockingPane(31578)] = 76;
            fontList[PackageDesigner.EditDockingPane(31581)] = 77;
            fontList[PackageDesigner.EditDockingPane(31584)] = 78;
            fontList[PackageDesigner.EditDockingPane(31587)] = 79;
            fontList[PackageDesigner.EditDockingPane(31590)] = 80;
            fontList[PackageDesigner.EditDockingPane(31593)] = 81;
            fontList[PackageDesigner.EditDockingPane(31596)] = 82;
            fontList[PackageDesigner.EditDockingPane(31599)] = 83;
            fontList[PackageDesigner.EditDockingPane(31602)] = 84;
            fontList[PackageDesigner.EditDockingPane(31605)] = 85;
            fontList[PackageDesigner.EditDockingPane(31608)] = 86;
            fontList[PackageDesigner.EditDockingPane(31611)] = 87;
            fontList[PackageDesigner.EditDockingPane(31614)] = 88;
            fontList[PackageDesigner.EditDockingPane(31617)] = 89;
            fontList[PackageDesigner.EditDockingPane(31620)] = 90;
            fontList[PackageDesigner.EditDockingPane(31623)] = 91;
            fontList[PackageDesigner.EditDockingPane(31642)] = 92;
            fontList[PackageDesigner.EditDockingPane(31649)] = 93;
            fontList[PackageDesigner.EditDockingPane(31670)] = 94;
            // First of seven lines that pass 32041, writing 95, 97, 109, 111, 112, 117 and 125 in
            // turn. With one string per argument, each of these lines overwrites the entry left by
            // the one before. The shared key ends up mapped to 125, and the six earlier values for
            // it disappear.
            fontList[PackageDesigner.EditDockingPane(32041)] = 95;
            fontList[PackageDesigner.EditDockingPane(38015)] = 96;
            // Same argument as two lines above, so 97 replaces the 95 just written. That 97 is
            // itself replaced further down.
            fontList[PackageDesigner.EditDockingPane(32041)] = 97;
            fontList[PackageDesigner.EditDockingPane(32054)] = 98;
            fontList[PackageDesigner.EditDockingPane(31762)] = 99;
            fontList[PackageDesigner.EditDockingPane(32083)] = 100;
            fontList[PackageDesigner.EditDockingPane(32164)] = 101;
            fontList[PackageDesigner.EditDockingPane(31961)] = 102;
            fontList[PackageDesigner.EditDockingPane(31974)] = 103;
            fontList[PackageDesigner.EditDockingPane(32251)] = 104;
            fontList[PackageDesigner.EditDockingPane(32181)] = 105;
            fontList[PackageDesigner.EditDockingPane(33275)] = 106;
            fontList[PackageDesigner.EditDockingPane(31882)] = 107;
            fontList[PackageDesigner.EditDockingPane(32483)] = 108;
            // Third write to the 32041 key. It replaces 97 with 109, which the next two writes
            // replace in turn.
            fontList[PackageDesigner.EditDockingPane(32041)] = 109;
            fontList[PackageDesigner.EditDockingPane(33388)] = 110;
            // This line and the next pass the same argument back to back. The 111 set here lasts
            // only until the following line sets 112.
            fontList[PackageDesigner.EditDockingPane(32041)] = 111;
            fontList[PackageDesigner.EditDockingPane(32041)] = 112;
            fontList[PackageDesigner.EditDockingPane(31526)] = 113;
            fontList[PackageDesigner.EditDockingPane(31031)] = 114;
            fontList[PackageDesigner.EditDockingPane(31830)] = 115;
            fontList[PackageDesigner.EditDockingPane(32108)] = 116;
            // Sixth write to the 32041 key, replacing 112 with 117. Only the write that sets 125
            // comes after it.
            fontList[PackageDesigner.EditDockingPane(32041)] = 117;
            fontList[PackageDesigner.EditDockingPane(31948)] = 118;
            fontList[PackageDesigner.EditDockingPane(32416)] = 119;
            fontList[PackageDesigner.EditDockingPane(32272)] = 120;
            fontList[PackageDesigner.EditDockingPane(32636)] = 121;
            fontList[PackageDesigner.EditDockingPane(33740)] = 122;
            fontList[PackageDesigner.EditDockingPane(31909)] = 123;
            fontList[PackageDesigner.EditDockingPane(32561)] = 124;
            // Last of the 32041 lines. The 125 set here is the value that a lookup of that key
            // returns once the method has finished.
            fontList[PackageDesigner.EditDockingPane(32041)] = 125;
            fontList[PackageDesigner.EditDockingPane(33853)] = 126;
            fontList[PackageDesigner.EditDockingPane(33369)] = 127;
            fontList[PackageDesigner.EditDockingPane(31691)] = 128;
            fontList[PackageDesigner.EditDockingPane(31712)] = 129;
            fontList[PackageDesigner.EditDockingPane(31721)] = 130;
            fontList[PackageDesigner.EditDockingPane(31790)] = 131;
            fontList[PackageDesigner.EditDockingPane(31755)] = 132;
            fontList[PackageDesigner.EditDockingPane(32741)] = 133;
            fontList[PackageDesigner.EditDockingPane(31775)] = 134;
            fontList[PackageDesigner.EditDockingPane(32326)] = 135;
            fontList[PackageDesigner.EditDockingPane(32917)] = 136;
            fontList[PackageDesigner.EditDockingPane(32434)] = 137;
            fontList[PackageDesigner.EditDockingPane(31855)] = 138;
            fontList[PackageDesigner.EditDockingPane(32610)] = 139;
            // Second use of 31129. This overwrite leaves that key at 140 and drops the 13 written
            // near the top.
            fontList[PackageDesigner.EditDockingPane(31129)] = 140;
            fontList[PackageDesigner.EditDockingPane(32834)] = 141;
            fontList[PackageDesigner.EditDockingPane(32283)] = 142;
            fontList[PackageDesigner.EditDockingPane(32760)] = 143;
            fontList[PackageDesigner.EditDockingPane(32677)] = 144;
            fontList[PackageDesigner.EditDockingPane(32811)] = 145;
            fontList[PackageDesigner.EditDockingPane(32890)] = 146;
            fontList[PackageDesigner.EditDockingPane(32240)] = 147;
            fontList[PackageDesigner.EditDockingPane(32631)] = 148;
            fontList[PackageDesigner.EditDockingPane(32022)] = 149;
            fontList[PackageDesigner.EditDockingPane(31993)] = 150;
            // From here the arguments run mostly in the 32000–33900 band, still in no sorted
            // order. Checking for duplicates means comparing arguments across the whole table, not
            // just against the neighbouring lines.
            fontList[PackageDesigner.EditDockingPane(32352)] = 151;
            fontList[PackageDesigner.EditDockingPane(32587)] = 152;
            fontList[PackageDesigner.EditDockingPane(32488)] = 153;
            fontList[PackageDesigner.EditDockingPane(32135)] = 154;
            fontList[PackageDesigner.EditDockingPane(32707)] = 155;
            fontList[PackageDesigner.EditDockingPane(32662)] = 156;
            fontList[PackageDesigner.EditDockingPane(32784)] = 157;
            fontList[PackageDesigner.EditDockingPane(32204)] = 158;
            fontList[PackageDesigner.EditDockingPane(32991)] = 159;
            fontList[PackageDesigner.EditDockingPane(32936)] = 160;
            fontList[PackageDesigner.EditDockingPane(32949)] = 161;
            fontList[PackageDesigner.EditDockingPane(33015)] = 162;
            fontList[PackageDesigner.EditDockingPane(32972)] = 163;
            fontList[PackageDesigner.EditDockingPane(33004)] = 164;
            fontList[PackageDesigner.EditDockingPane(32429)] = 165;
            fontList[PackageDesigner.EditDockingPane(33028)] = 166;
            fontList[PackageDesigner.EditDockingPane(33100)] = 167;
            fontList[PackageDesigner.EditDockingPane(33045)] = 168;
            fontList[PackageDesigner.EditDockingPane(33058)] = 169;
            fontList[PackageDesigner.EditDockingPane(33081)] = 170;
            fontList[PackageDesigner.EditDockingPane(33168)] = 171;
            fontList[PackageDesigner.EditDockingPane(33113)] = 172;
            fontList[PackageDesigner.EditDockingPane(33126)] = 173;
            fontList[PackageDesigner.EditDockingPane(33149)] = 174;
            fontList[PackageDesigner.EditDockingPane(32655)] = 175;
            fontList[PackageDesigner.EditDockingPane(33181)] = 176;
            fontList[PackageDesigner.EditDockingPane(33249)] = 177;
            fontList[PackageDesigner.EditDockingPane(33194)] = 178;
            fontList[PackageDesigner.EditDockingPane(33207)] = 179;
            fontList[PackageDesigner.EditDockingPane(33262)] = 180;
            fontList[PackageDesigner.EditDockingPane(33230)] = 181;
            fontList[PackageDesigner.EditDockingPane(32873)] = 182;
            fontList[PackageDesigner.EditDockingPane(32470)] = 183;
            fontList[PackageDesigner.EditDockingPane(33343)] = 184;
            fontList[PackageDesigner.EditDockingPane(33288)] = 185;
            fontList[PackageDesigner.EditDockingPane(33301)] = 186;
            fontList[PackageDesigner.EditDockingPane(33324)] = 187;
            fontList[PackageDesigner.EditDockingPane(33356)] = 188;
            fontList[PackageDesigner.EditDockingPane(32696)] = 189;
            fontList[PackageDesigner.EditDockingPane(32566)] = 190;
            // Each line makes its own call to EditDockingPane, so the method makes one call per
            // line, 223 in all, every time it runs. Lines whose arguments repeat make that call
            // again and then overwrite the entry the earlier line wrote.
            fontList[PackageDesigner.EditDockingPane(33456)] = 191;
            fontList[PackageDesigner.EditDockingPane(33401)] = 192;
            fontList[PackageDesigner.EditDockingPane(33414)] = 193;
            fontList[PackageDesigner.EditDockingPane(33480)] = 194;
            fontList[PackageDesigner.EditDockingPane(33437)] = 195;
            fontList[PackageDesigner.EditDockingPane(33469)] = 196;
            fontList[PackageDesigner.EditDockingPane(32513)] = 197;
            fontList[PackageDesigner.EditDockingPane(33493)] = 198;
            fontList[PackageDesigner.EditDockingPane(33565)] = 199;
            fontList[PackageDesigner.EditDockingPane(33510)] = 200;
            fontList[PackageDesigner.EditDockingPane(33523)] = 201;
            fontList[PackageDesigner.EditDockingPane(33546)] = 202;
            fontList[PackageDesigner.EditDockingPane(33633)] = 203;
            fontList[PackageDesigner.EditDockingPane(33578)] = 204;
            fontList[PackageDesigner.EditDockingPane(33591)] = 205;
            fontList[PackageDesigner.EditDockingPane(33614)] = 206;
            fontList[PackageDesigner.EditDockingPane(32866)] = 207;
            fontList[PackageDesigner.EditDockingPane(33646)] = 208;
            fontList[PackageDesigner.EditDockingPane(33714)] = 209;
            fontList[PackageDesigner.EditDockingPane(33659)] = 210;
            fontList[PackageDesigner.EditDockingPane(33672)] = 211;
            fontList[PackageDesigner.EditDockingPane(33727)] = 212;
            fontList[PackageDesigner.EditDockingPane(33695)] = 213;
            fontList[PackageDesigner.EditDockingPane(32728)] = 214;
            fontList[PackageDesigner.EditDockingPane(32548)] = 215;
            fontList[PackageDesigner.EditDockingPane(33808)] = 216;
            fontList[PackageDesigner.EditDockingPane(33753)] = 217;
            fontList[PackageDesigner.EditDockingPane(33766)] = 218;
            fontList[PackageDesigner.EditDockingPane(33789)] = 219;
            fontList[PackageDesigner.EditDockingPane(33821)] = 220;
            fontList[PackageDesigner.EditDockingPane(32773)] = 221;
            // Final entry, value 222. The seven lines that pass 32041 and the two that pass 31129
            // share keys when EditDockingPane returns one string per argument. So the finished
            // dictionary holds fewer than 223 entries, and fewer still if different arguments
            // happen to give equal strings.
            fontList[PackageDesigner.EditDockingPane(33834)] = 222;
        }
    }
}
