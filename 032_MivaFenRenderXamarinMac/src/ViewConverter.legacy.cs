/*
 * Builds a static lookup table, stored in the field firstCancel, that maps strings to small
 * integer indices. Each string comes from TemplateDesigner.AllocateStore called with an integer
 * argument, and each is paired with a running count from 0 to 222 in the order written. The table
 * is built by 223 indexer writes into a new Dictionary<string, int>. A key that is written more
 * than once keeps only its last value. Code that reads firstCancel gets a usable table only after
 * LoadActivator has run, and it finds an index by looking up the string.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ViewConverter : PluginOptions
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to replace firstCancel. It
        /// discards whatever table the field held before, so calling it again rebuilds the table
        /// from scratch rather than adding to it. Each call also makes 223 calls to AllocateStore,
        /// so any cost or side effect of that call is paid on every rebuild.
        /// </summary>
        private static void LoadActivator()
        {
            // The field points at the new, empty dictionary before any entry is written, so code
            // that reads firstCancel while this method is still running sees only the entries
            // added so far. The default string comparer matches keys by exact, case-sensitive
            // character equality, so two keys that differ only in letter case are separate
            // entries.
            firstCancel = new Dictionary<string, int>();
            // The indexer setter adds a missing key and overwrites an existing one, where Add
            // would throw on a repeat. A repeated key therefore ends with the value of its last
            // write. A null key from AllocateStore would make this setter throw
            // ArgumentNullException and stop the method with the table half built.
            firstCancel[TemplateDesigner.AllocateStore(30922)] = 0;
            firstCancel[TemplateDesigner.AllocateStore(30933)] = 1;
            firstCancel[TemplateDesigner.AllocateStore(30946)] = 2;
            firstCancel[TemplateDesigner.AllocateStore(30963)] = 3;
            firstCancel[TemplateDesigner.AllocateStore(30984)] = 4;
            firstCancel[TemplateDesigner.AllocateStore(30997)] = 5;
            firstCancel[TemplateDesigner.AllocateStore(31012)] = 6;
            // The argument breaks the rising run of its neighbours, but the stored value still
            // follows the running count, so the index depends only on the order of the writes.
            firstCancel[TemplateDesigner.AllocateStore(31807)] = 7;
            firstCancel[TemplateDesigner.AllocateStore(31052)] = 8;
            firstCancel[TemplateDesigner.AllocateStore(31071)] = 9;
            firstCancel[TemplateDesigner.AllocateStore(31092)] = 10;
            firstCancel[TemplateDesigner.AllocateStore(31109)] = 11;
            firstCancel[TemplateDesigner.AllocateStore(31118)] = 12;
            // The same argument, 31129, is written again near the end with value 140. If
            // AllocateStore returns the same string for the same argument, the later write
            // replaces this one: a lookup of that key yields 140, and no key keeps the value 13.
            firstCancel[TemplateDesigner.AllocateStore(31129)] = 13;
            firstCancel[TemplateDesigner.AllocateStore(31142)] = 14;
            firstCancel[TemplateDesigner.AllocateStore(31155)] = 15;
            firstCancel[TemplateDesigner.AllocateStore(31166)] = 16;
            firstCancel[TemplateDesigner.AllocateStore(31175)] = 17;
            firstCancel[TemplateDesigner.AllocateStore(31182)] = 18;
            firstCancel[TemplateDesigner.AllocateStore(31189)] = 19;
            firstCancel[TemplateDesigner.AllocateStore(31200)] = 20;
            firstCancel[TemplateDesigner.AllocateStore(31209)] = 21;
            firstCancel[TemplateDesigner.AllocateStore(31218)] = 22;
            firstCancel[TemplateDesigner.AllocateStore(31225)] = 23;
            firstCancel[TemplateDesigner.AllocateStore(31236)] = 24;
            firstCancel[TemplateDesigner.AllocateStore(31247)] = 25;
            firstCancel[TemplateDesigner.AllocateStore(31256)] = 26;
            firstCancel[TemplateDesigner.AllocateStore(31267)] = 27;
            firstCancel[TemplateDesigner.AllocateStore(31286)] = 28;
            firstCancel[TemplateDesigner.AllocateStore(31295)] = 29;
            firstCancel[TemplateDesigner.AllocateStore(31306)] = 30;
            firstCancel[TemplateDesigner.AllocateStore(31321)] = 31;
            firstCancel[TemplateDesigner.AllocateStore(31338)] = 32;
            firstCancel[TemplateDesigner.AllocateStore(31343)] = 33;
            firstCancel[TemplateDesigner.AllocateStore(31346)] = 34;
            firstCancel[TemplateDesigner.AllocateStore(31349)] = 35;
            firstCancel[TemplateDesigner.AllocateStore(31352)] = 36;
            firstCancel[TemplateDesigner.AllocateStore(31355)] = 37;
            firstCancel[TemplateDesigner.AllocateStore(31358)] = 38;
            firstCancel[TemplateDesigner.AllocateStore(31361)] = 39;
            // The argument is much smaller than those around it, yet the value continues the
            // sequence at 40. The index is taken from position alone, not derived from the
            // argument.
            firstCancel[TemplateDesigner.AllocateStore(166)] = 40;
            firstCancel[TemplateDesigner.AllocateStore(31364)] = 41;
            firstCancel[TemplateDesigner.AllocateStore(31367)] = 42;
            firstCancel[TemplateDesigner.AllocateStore(31370)] = 43;
            firstCancel[TemplateDesigner.AllocateStore(31373)] = 44;
            firstCancel[TemplateDesigner.AllocateStore(31376)] = 45;
            firstCancel[TemplateDesigner.AllocateStore(31379)] = 46;
            firstCancel[TemplateDesigner.AllocateStore(31382)] = 47;
            firstCancel[TemplateDesigner.AllocateStore(31385)] = 48;
            firstCancel[TemplateDesigner.AllocateStore(31388)] = 49;
            firstCancel[TemplateDesigner.AllocateStore(31391)] = 50;
            firstCancel[TemplateDesigner.AllocateStore(31394)] = 51;
            firstCancel[TemplateDesigner.AllocateStore(31397)] = 52;
            firstCancel[TemplateDesigner.AllocateStore(31400)] = 53;
            // As with the entry for 40, a small argument still receives the next index in
            // sequence, here 54.
            firstCancel[TemplateDesigner.AllocateStore(163)] = 54;
            firstCancel[TemplateDesigner.AllocateStore(31403)] = 55;
            firstCancel[TemplateDesigner.AllocateStore(31406)] = 56;
            firstCancel[TemplateDesigner.AllocateStore(31409)] = 57;
            firstCancel[TemplateDesigner.AllocateStore(31412)] = 58;
            firstCancel[TemplateDesigner.AllocateStore(31415)] = 59;
            firstCancel[TemplateDesigner.AllocateStore(31438)] = 60;
            firstCancel[TemplateDesigner.AllocateStore(31457)] = 61;
            firstCancel[TemplateDesigner.AllocateStore(31482)] = 62;
            firstCancel[TemplateDesigner.AllocateStore(31505)] = 63;
            // From this point the arguments no longer rise steadily. Only the values keep strict
            // order, so the order of these lines determines which index each key receives.
            firstCancel[TemplateDesigner.AllocateStore(32229)] = 64;
            firstCancel[TemplateDesigner.AllocateStore(31545)] = 65;
            firstCancel[TemplateDesigner.AllocateStore(31548)] = 66;
            firstCancel[TemplateDesigner.AllocateStore(31551)] = 67;
            firstCancel[TemplateDesigner.AllocateStore(31554)] = 68;
            firstCancel[TemplateDesigner.AllocateStore(31557)] = 69;
            firstCancel[TemplateDesigner.AllocateStore(31560)] = 70;
            firstCancel[TemplateDesigner.AllocateStore(31563)] = 71;
            firstCancel[TemplateDesigner.AllocateStore(31566)] = 72;
            firstCancel[TemplateDesigner.AllocateStore(31569)] = 73;
            firstCancel[TemplateDesigner.AllocateStore(31572)] = 74;
            firstCancel[TemplateDesigner.AllocateStore(31575)] = 75;
            firstCancel[TemplateDesigner.AllocateStore(31578)] = 76;
            firstCancel[TemplateDesigner.AllocateStore(31581)] = 77;
            firstCancel[TemplateDesigner.AllocateStore(31584)] = 78;
            firstCancel[TemplateDesigner.AllocateStore(31587)] = 79;
            firstCancel[TemplateDesigner.AllocateStore(31590)] = 80;
            firstCancel[TemplateDesigner.AllocateStore(31593)] = 81;
            firstCancel[TemplateDesigner.AllocateStore(31596)] = 82;
            firstCancel[TemplateDesigner.AllocateStore(31599)] = 83;
            firstCancel[TemplateDesigner.AllocateStore(31602)] = 84;
            firstCancel[TemplateDesigner.AllocateStore(31605)] = 85;
            firstCancel[TemplateDesigner.AllocateStore(31608)] = 86;
            firstCancel[TemplateDesigner.AllocateStore(31611)] = 87;
            firstCancel[TemplateDesigner.AllocateStore(31614)] = 88;
            firstCancel[TemplateDesigner.AllocateStore(31617)] = 89;
            firstCancel[TemplateDesigner.AllocateStore(31620)] = 90;
            firstCancel[TemplateDesigner.AllocateStore(31623)] = 91;
            firstCancel[TemplateDesigner.AllocateStore(31642)] = 92;
            firstCancel[TemplateDesigner.AllocateStore(31649)] = 93;
            firstCancel[TemplateDesigner.AllocateStore(31670)] = 94;
            // The argument 32041 appears seven times in this method, with values 95, 97, 109, 111,
            // 112, 117 and 125. Traced through the overwriting setter, assuming a repeated
            // argument yields the same string, the key holds 95, then 97, and so on, and finally
            // 125. Lookups of that key return 125.
            firstCancel[TemplateDesigner.AllocateStore(32041)] = 95;
            firstCancel[TemplateDesigner.AllocateStore(38015)] = 96;
            // Overwrites the entry written two lines above, so the value 95 is no longer stored
            // under this key, assuming the same string comes back for the same argument.
            firstCancel[TemplateDesigner.AllocateStore(32041)] = 97;
            firstCancel[TemplateDesigner.AllocateStore(32054)] = 98;
            firstCancel[TemplateDesigner.AllocateStore(31762)] = 99;
            firstCancel[TemplateDesigner.AllocateStore(32083)] = 100;
            firstCancel[TemplateDesigner.AllocateStore(32164)] = 101;
            firstCancel[TemplateDesigner.AllocateStore(31961)] = 102;
            firstCancel[TemplateDesigner.AllocateStore(31974)] = 103;
            firstCancel[TemplateDesigner.AllocateStore(32251)] = 104;
            firstCancel[TemplateDesigner.AllocateStore(32181)] = 105;
            firstCancel[TemplateDesigner.AllocateStore(33275)] = 106;
            firstCancel[TemplateDesigner.AllocateStore(31882)] = 107;
            firstCancel[TemplateDesigner.AllocateStore(32483)] = 108;
            // This third write of 32041 moves its value to 109. The table's size does not grow,
            // because the key already exists.
            firstCancel[TemplateDesigner.AllocateStore(32041)] = 109;
            firstCancel[TemplateDesigner.AllocateStore(33388)] = 110;
            // Fourth and fifth writes of 32041, here and on the next line. They move the value to
            // 111 and then to 112 with no new entry.
            firstCancel[TemplateDesigner.AllocateStore(32041)] = 111;
            firstCancel[TemplateDesigner.AllocateStore(32041)] = 112;
            firstCancel[TemplateDesigner.AllocateStore(31526)] = 113;
            firstCancel[TemplateDesigner.AllocateStore(31031)] = 114;
            firstCancel[TemplateDesigner.AllocateStore(31830)] = 115;
            firstCancel[TemplateDesigner.AllocateStore(32108)] = 116;
            // The sixth write of 32041 sets its value to 117. One more write, further down with
            // value 125, still follows.
            firstCancel[TemplateDesigner.AllocateStore(32041)] = 117;
            firstCancel[TemplateDesigner.AllocateStore(31948)] = 118;
            firstCancel[TemplateDesigner.AllocateStore(32416)] = 119;
            firstCancel[TemplateDesigner.AllocateStore(32272)] = 120;
            firstCancel[TemplateDesigner.AllocateStore(32636)] = 121;
            firstCancel[TemplateDesigner.AllocateStore(33740)] = 122;
            firstCancel[TemplateDesigner.AllocateStore(31909)] = 123;
            firstCancel[TemplateDesigner.AllocateStore(32561)] = 124;
            // This is the last write of 32041, so its final value is 125. Under the same-string
            // assumption, the seven writes of this argument and the two of 31129 leave at most 216
            // distinct keys, even though 223 values are assigned.
            firstCancel[TemplateDesigner.AllocateStore(32041)] = 125;
            firstCancel[TemplateDesigner.AllocateStore(33853)] = 126;
            firstCancel[TemplateDesigner.AllocateStore(33369)] = 127;
            firstCancel[TemplateDesigner.AllocateStore(31691)] = 128;
            firstCancel[TemplateDesigner.AllocateStore(31712)] = 129;
            firstCancel[TemplateDesigner.AllocateStore(31721)] = 130;
            firstCancel[TemplateDesigner.AllocateStore(31790)] = 131;
            firstCancel[TemplateDesigner.AllocateStore(31755)] = 132;
            firstCancel[TemplateDesigner.AllocateStore(32741)] = 133;
            firstCancel[TemplateDesigner.AllocateStore(31775)] = 134;
            firstCancel[TemplateDesigner.AllocateStore(32326)] = 135;
            firstCancel[TemplateDesigner.AllocateStore(32917)] = 136;
            firstCancel[TemplateDesigner.AllocateStore(32434)] = 137;
            firstCancel[TemplateDesigner.AllocateStore(31855)] = 138;
            firstCancel[TemplateDesigner.AllocateStore(32610)] = 139;
            // The second write of 31129 replaces the 13 set near the top, so this key ends at 140.
            // A value is lost only when a key repeats, so a caller cannot assume every index from
            // 0 to 222 can be found in the table.
            firstCancel[TemplateDesigner.AllocateStore(31129)] = 140;
            firstCancel[TemplateDesigner.AllocateStore(32834)] = 141;
            firstCancel[TemplateDesigner.AllocateStore(32283)] = 142;
            firstCancel[TemplateDesigner.AllocateStore(32760)] = 143;
            firstCancel[TemplateDesigner.AllocateStore(32677)] = 144;
            firstCancel[TemplateDesigner.AllocateStore(32811)] = 145;
            firstCancel[TemplateDesigner.AllocateStore(32890)] = 146;
            firstCancel[TemplateDesigner.AllocateStore(32240)] = 147;
            firstCancel[TemplateDesigner.AllocateStore(32631)] = 148;
            // The values keep rising by one per line even where the arguments jump around, so
            // inserting or removing a line here would shift every later index by one.
            firstCancel[TemplateDesigner.AllocateStore(32022)] = 149;
            firstCancel[TemplateDesigner.AllocateStore(31993)] = 150;
            firstCancel[TemplateDesigner.AllocateStore(32352)] = 151;
            firstCancel[TemplateDesigner.AllocateStore(32587)] = 152;
            firstCancel[TemplateDesigner.AllocateStore(32488)] = 153;
            firstCancel[TemplateDesigner.AllocateStore(32135)] = 154;
            firstCancel[TemplateDesigner.AllocateStore(32707)] = 155;
            firstCancel[TemplateDesigner.AllocateStore(32662)] = 156;
            firstCancel[TemplateDesigner.AllocateStore(32784)] = 157;
            firstCancel[TemplateDesigner.AllocateStore(32204)] = 158;
            firstCancel[TemplateDesigner.AllocateStore(32991)] = 159;
            firstCancel[TemplateDesigner.AllocateStore(32936)] = 160;
            firstCancel[TemplateDesigner.AllocateStore(32949)] = 161;
            firstCancel[TemplateDesigner.AllocateStore(33015)] = 162;
            firstCancel[TemplateDesigner.AllocateStore(32972)] = 163;
            firstCancel[TemplateDesigner.AllocateStore(33004)] = 164;
            firstCancel[TemplateDesigner.AllocateStore(32429)] = 165;
            firstCancel[TemplateDesigner.AllocateStore(33028)] = 166;
            firstCancel[TemplateDesigner.AllocateStore(33100)] = 167;
            firstCancel[TemplateDesigner.AllocateStore(33045)] = 168;
            firstCancel[TemplateDesigner.AllocateStore(33058)] = 169;
            firstCancel[TemplateDesigner.AllocateStore(33081)] = 170;
            firstCancel[TemplateDesigner.AllocateStore(33168)] = 171;
            firstCancel[TemplateDesigner.AllocateStore(33113)] = 172;
            firstCancel[TemplateDesigner.AllocateStore(33126)] = 173;
            firstCancel[TemplateDesigner.AllocateStore(33149)] = 174;
            firstCancel[TemplateDesigner.AllocateStore(32655)] = 175;
            firstCancel[TemplateDesigner.AllocateStore(33181)] = 176;
            firstCancel[TemplateDesigner.AllocateStore(33249)] = 177;
            firstCancel[TemplateDesigner.AllocateStore(33194)] = 178;
            firstCancel[TemplateDesigner.AllocateStore(33207)] = 179;
            firstCancel[TemplateDesigner.AllocateStore(33262)] = 180;
            firstCancel[TemplateDesigner.AllocateStore(33230)] = 181;
            firstCancel[TemplateDesigner.AllocateStore(32873)] = 182;
            firstCancel[TemplateDesigner.AllocateStore(32470)] = 183;
            // Dictionary enumeration order is not guaranteed to follow these writes. Code that
            // needs the index must look it up by key rather than rely on iteration position.
            firstCancel[TemplateDesigner.AllocateStore(33343)] = 184;
            firstCancel[TemplateDesigner.AllocateStore(33288)] = 185;
            firstCancel[TemplateDesigner.AllocateStore(33301)] = 186;
            firstCancel[TemplateDesigner.AllocateStore(33324)] = 187;
            firstCancel[TemplateDesigner.AllocateStore(33356)] = 188;
            firstCancel[TemplateDesigner.AllocateStore(32696)] = 189;
            firstCancel[TemplateDesigner.AllocateStore(32566)] = 190;
            firstCancel[TemplateDesigner.AllocateStore(33456)] = 191;
            firstCancel[TemplateDesigner.AllocateStore(33401)] = 192;
            firstCancel[TemplateDesigner.AllocateStore(33414)] = 193;
            firstCancel[TemplateDesigner.AllocateStore(33480)] = 194;
            firstCancel[TemplateDesigner.AllocateStore(33437)] = 195;
            firstCancel[TemplateDesigner.AllocateStore(33469)] = 196;
            firstCancel[TemplateDesigner.AllocateStore(32513)] = 197;
            firstCancel[TemplateDesigner.AllocateStore(33493)] = 198;
            firstCancel[TemplateDesigner.AllocateStore(33565)] = 199;
            firstCancel[TemplateDesigner.AllocateStore(33510)] = 200;
            firstCancel[TemplateDesigner.AllocateStore(33523)] = 201;
            firstCancel[TemplateDesigner.AllocateStore(33546)] = 202;
            firstCancel[TemplateDesigner.AllocateStore(33633)] = 203;
            firstCancel[TemplateDesigner.AllocateStore(33578)] = 204;
            firstCancel[TemplateDesigner.AllocateStore(33591)] = 205;
            firstCancel[TemplateDesigner.AllocateStore(33614)] = 206;
            // Each line in this run still adds exactly one to the previous value. Any key whose
            // string equals an earlier one would silently take this later number instead.
            firstCancel[TemplateDesigner.AllocateStore(32866)] = 207;
            firstCancel[TemplateDesigner.AllocateStore(33646)] = 208;
            firstCancel[TemplateDesigner.AllocateStore(33714)] = 209;
            firstCancel[TemplateDesigner.AllocateStore(33659)] = 210;
            firstCancel[TemplateDesigner.AllocateStore(33672)] = 211;
            firstCancel[TemplateDesigner.AllocateStore(33727)] = 212;
            firstCancel[TemplateDesigner.AllocateStore(33695)] = 213;
            firstCancel[TemplateDesigner.AllocateStore(32728)] = 214;
            firstCancel[TemplateDesigner.AllocateStore(32548)] = 215;
            firstCancel[TemplateDesigner.AllocateStore(33808)] = 216;
            firstCancel[TemplateDesigner.AllocateStore(33753)] = 217;
            firstCancel[TemplateDesigner.AllocateStore(33766)] = 218;
            firstCancel[TemplateDesigner.AllocateStore(33789)] = 219;
            firstCancel[TemplateDesigner.AllocateStore(33821)] = 220;
            firstCancel[TemplateDesigner.AllocateStore(32773)] = 221;
            // This is the highest index written, 222, and once it is stored the table is complete.
            // A lookup of any string not produced by these calls finds no entry, so the indexer
            // getter would throw KeyNotFoundException, while TryGetValue would return false.
            firstCancel[TemplateDesigner.AllocateStore(33834)] = 222;
        }
    }
}
