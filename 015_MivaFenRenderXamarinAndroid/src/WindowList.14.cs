/*
 * Builds a lookup table from strings to positions 0 through 222 and stores it in the static
 * namePosition field of WindowList. The method allocates a new Dictionary, then fills it in a
 * fixed order. Each key is whatever PackageDesigner.EditDockingPane returns for an integer
 * argument, and each value is the position written beside it. Entries are written through the
 * indexer, so a key produced more than once keeps only its last position, and the table can end
 * with fewer than 223 entries. A holder of the previous dictionary keeps the old table, because
 * the field is replaced rather than cleared.
 */
namespace MivaFen.Render.Xamarin.Android {
    internal partial class WindowList : StoreOptions {
        
        /// <summary>
        /// Takes no input and returns nothing; its only effect is replacing namePosition. A repeat
        /// call throws away the earlier table and rebuilds it from the same arguments, so it gives
        /// the same keys only if EditDockingPane returns the same strings for the same arguments
        /// each time.
        /// </summary>
        private static void ExitFunction() {
            // The field is assigned before any entry is written, so every line below fills this
            // new instance in place. With no comparer passed, string keys are compared ordinally
            // and case-sensitively, so keys that differ only by case stay separate entries.
            namePosition = new System.Collections.Generic.Dictionary<string, int>();
            // Each line asks EditDockingPane for a string and maps it to a position. The value
            // comes from the line's place in this list, not from the argument, so argument 30922
            // yields position 0 only because it is written first. The indexer adds an absent key
            // or overwrites a present one, and a null string would make it throw
            // ArgumentNullException.
            namePosition[PackageDesigner.EditDockingPane(30922)] = 0;
            namePosition[PackageDesigner.EditDockingPane(30933)] = 1;
            namePosition[PackageDesigner.EditDockingPane(30946)] = 2;
            namePosition[PackageDesigner.EditDockingPane(30963)] = 3;
            namePosition[PackageDesigner.EditDockingPane(30984)] = 4;
            namePosition[PackageDesigner.EditDockingPane(30997)] = 5;
            namePosition[PackageDesigner.EditDockingPane(31012)] = 6;
            // Argument 31807 breaks the otherwise rising run of arguments, but the value is still
            // 7, since each position is written explicitly and does not depend on its neighbours.
            namePosition[PackageDesigner.EditDockingPane(31807)] = 7;
            namePosition[PackageDesigner.EditDockingPane(31052)] = 8;
            namePosition[PackageDesigner.EditDockingPane(31071)] = 9;
            namePosition[PackageDesigner.EditDockingPane(31092)] = 10;
            namePosition[PackageDesigner.EditDockingPane(31109)] = 11;
            namePosition[PackageDesigner.EditDockingPane(31118)] = 12;
            namePosition[PackageDesigner.EditDockingPane(31129)] = 13;
            namePosition[PackageDesigner.EditDockingPane(31142)] = 14;
            namePosition[PackageDesigner.EditDockingPane(31155)] = 15;
            namePosition[PackageDesigner.EditDockingPane(31166)] = 16;
            namePosition[PackageDesigner.EditDockingPane(31175)] = 17;
            namePosition[PackageDesigner.EditDockingPane(31182)] = 18;
            namePosition[PackageDesigner.EditDockingPane(31189)] = 19;
            namePosition[PackageDesigner.EditDockingPane(31200)] = 20;
            namePosition[PackageDesigner.EditDockingPane(31209)] = 21;
            namePosition[PackageDesigner.EditDockingPane(31218)] = 22;
            namePosition[PackageDesigner.EditDockingPane(31225)] = 23;
            namePosition[PackageDesigner.EditDockingPane(31236)] = 24;
            namePosition[PackageDesigner.EditDockingPane(31247)] = 25;
            namePosition[PackageDesigner.EditDockingPane(31256)] = 26;
            namePosition[PackageDesigner.EditDockingPane(31267)] = 27;
            namePosition[PackageDesigner.EditDockingPane(31286)] = 28;
            namePosition[PackageDesigner.EditDockingPane(31295)] = 29;
            namePosition[PackageDesigner.EditDockingPane(31306)] = 30;
            namePosition[PackageDesigner.EditDockingPane(31321)] = 31;
            namePosition[PackageDesigner.EditDockingPane(31338)] = 32;
            // From 31343 to 31415 the arguments mostly step by three while positions step by one,
            // so no formula links argument to position and each pair must be kept exactly as
            // written.
            namePosition[PackageDesigner.EditDockingPane(31343)] = 33;
            namePosition[PackageDesigner.EditDockingPane(31346)] = 34;
            namePosition[PackageDesigner.EditDockingPane(31349)] = 35;
            namePosition[PackageDesigner.EditDockingPane(31352)] = 36;
            namePosition[PackageDesigner.EditDockingPane(31355)] = 37;
            namePosition[PackageDesigner.EditDockingPane(31358)] = 38;
            namePosition[PackageDesigner.EditDockingPane(31361)] = 39;
            // Argument 166 sits far below its neighbours, yet it takes position 40 between 31361
            // and 31364. Removing this line would shift no other value, but position 40 would then
            // have no key.
            namePosition[PackageDesigner.EditDockingPane(166)] = 40;
            namePosition[PackageDesigner.EditDockingPane(31364)] = 41;
            namePosition[PackageDesigner.EditDockingPane(31367)] = 42;
            namePosition[PackageDesigner.EditDockingPane(31370)] = 43;
            namePosition[PackageDesigner.EditDockingPane(31373)] = 44;
            namePosition[PackageDesigner.EditDockingPane(31376)] = 45;
            namePosition[PackageDesigner.EditDockingPane(31379)] = 46;
            namePosition[PackageDesigner.EditDockingPane(31382)] = 47;
            namePosition[PackageDesigner.EditDockingPane(31385)] = 48;
            namePosition[PackageDesigner.EditDockingPane(31388)] = 49;
            namePosition[PackageDesigner.EditDockingPane(31391)] = 50;
            namePosition[PackageDesigner.EditDockingPane(31394)] = 51;
            namePosition[PackageDesigner.EditDockingPane(31397)] = 52;
            namePosition[PackageDesigner.EditDockingPane(31400)] = 53;
            // As with 166 above, the small argument 163 sits inside the run and simply takes the
            // next position, 54.
            namePosition[PackageDesigner.EditDockingPane(163)] = 54;
            namePosition[PackageDesigner.EditDockingPane(31403)] = 55;
            namePosition[PackageDesigner.EditDockingPane(31406)] = 56;
            namePosition[PackageDesigner.EditDockingPane(31409)] = 57;
            namePosition[PackageDesigner.EditDockingPane(31412)] = 58;
            namePosition[PackageDesigner.EditDockingPane(31415)] = 59;
            // After the step-by-three run the arguments widen their gaps again, while positions
            // continue unbroken from 59 to 60.
            namePosition[PackageDesigner.EditDockingPane(31438)] = 60;
            namePosition[PackageDesigner.EditDockingPane(31457)] = 61;
            namePosition[PackageDesigner.EditDockingPane(31482)] = 62;
            namePosition[PackageDesigner.EditDockingPane(31505)] = 63;
            namePosition[PackageDesigner.EditDockingPane(32229)] = 64;
            namePosition[PackageDesigner.EditDockingPane(31545)] = 65;
            namePosition[PackageDesigner.EditDockingPane(31548)] = 66;
            namePosition[PackageDesigner.EditDockingPane(31551)] = 67;
            namePosition[PackageDesigner.EditDockingPane(31554)] = 68;
            namePosition[PackageDesigner.EditDockingPane(31557)] = 69;
            namePosition[PackageDesigner.EditDockingPane(31560)] = 70;
            namePosition[PackageDesigner.EditDockingPane(31563)] = 71;
            namePosition[PackageDesigner.EditDockingPane(31566)] = 72;
            namePosition[PackageDesigner.EditDockingPane(31569)] = 73;
            namePosition[PackageDesigner.EditDockingPane(31572)] = 74;
            namePosition[PackageDesigner.EditDockingPane(31575)] = 75;
            namePosition[PackageDesigner.EditDockingPane(31578)] = 76;
            namePosition[PackageDesigner.EditDockingPane(31581)] = 77;
            namePosition[PackageDesigner.EditDockingPane(31584)] = 78;
            namePosition[PackageDesigner.EditDockingPane(31587)] = 79;
            namePosition[PackageDesigner.EditDockingPane(31590)] = 80;
            namePosition[PackageDesigner.EditDockingPane(31593)] = 81;
            namePosition[PackageDesigner.EditDockingPane(31596)] = 82;
            namePosition[PackageDesigner.EditDockingPane(31599)] = 83;
            namePosition[PackageDesigner.EditDockingPane(31602)] = 84;
            namePosition[PackageDesigner.EditDockingPane(31605)] = 85;
            namePosition[PackageDesigner.EditDockingPane(31608)] = 86;
            namePosition[PackageDesigner.EditDockingPane(31611)] = 87;
            namePosition[PackageDesigner.EditDockingPane(31614)] = 88;
            namePosition[PackageDesigner.EditDockingPane(31617)] = 89;
            namePosition[PackageDesigner.EditDockingPane(31620)] = 90;
            namePosition[PackageDesigner.EditDockingPane(31623)] = 91;
            namePosition[PackageDesigner.EditDockingPane(31642)] = 92;
            namePosition[PackageDesigner.EditDockingPane(31649)] = 93;
            namePosition[PackageDesigner.EditDockingPane(31670)] = 94;
            // Argument 32041 first appears here with position 95 and comes back at positions 97,
            // 109, 111, 112, 117 and 125. If it yields the same string each time, every later
            // write replaces the earlier one: the key maps to 95, then 97, and so on, and ends at
            // 125. Lookups then never return 95, 97, 109, 111, 112 or 117.
            namePosition[PackageDesigner.EditDockingPane(32041)] = 95;
            // Argument 38015 lies above every other argument in the list. It still only
            // contributes a key for position 96, which sits between the first two writes of 32041.
            namePosition[PackageDesigner.EditDockingPane(38015)] = 96;
            // Second write of argument 32041. If the string repeats, this moves its key from 95 to
            // 97 instead of adding an entry.
            namePosition[PackageDesigner.EditDockingPane(32041)] = 97;
            namePosition[PackageDesigner.EditDockingPane(32054)] = 98;
            namePosition[PackageDesigner.EditDockingPane(31762)] = 99;
            namePosition[PackageDesigner.EditDockingPane(32083)] = 100;
            namePosition[PackageDesigner.EditDockingPane(32164)] = 101;
            namePosition[PackageDesigner.EditDockingPane(31961)] = 102;
            namePosition[PackageDesigner.EditDockingPane(31974)] = 103;
            namePosition[PackageDesigner.EditDockingPane(32251)] = 104;
            namePosition[PackageDesigner.EditDockingPane(32181)] = 105;
            namePosition[PackageDesigner.EditDockingPane(33275)] = 106;
            namePosition[PackageDesigner.EditDockingPane(31882)] = 107;
            namePosition[PackageDesigner.EditDockingPane(32483)] = 108;
            // Another write of 32041. If the string repeats, the table ends with no key mapped to
            // 109, and the count of entries stays below the count of writes.
            namePosition[PackageDesigner.EditDockingPane(32041)] = 109;
            namePosition[PackageDesigner.EditDockingPane(33388)] = 110;
            // Positions 111 and 112 both use argument 32041 back to back. If the string repeats,
            // the write for 111 is replaced by the very next one.
            namePosition[PackageDesigner.EditDockingPane(32041)] = 111;
            namePosition[PackageDesigner.EditDockingPane(32041)] = 112;
            namePosition[PackageDesigner.EditDockingPane(31526)] = 113;
            namePosition[PackageDesigner.EditDockingPane(31031)] = 114;
            namePosition[PackageDesigner.EditDockingPane(31830)] = 115;
            namePosition[PackageDesigner.EditDockingPane(32108)] = 116;
            namePosition[PackageDesigner.EditDockingPane(32041)] = 117;
            namePosition[PackageDesigner.EditDockingPane(31948)] = 118;
            namePosition[PackageDesigner.EditDockingPane(32416)] = 119;
            namePosition[PackageDesigner.EditDockingPane(32272)] = 120;
            namePosition[PackageDesigner.EditDockingPane(32636)] = 121;
            namePosition[PackageDesigner.EditDockingPane(33740)] = 122;
            namePosition[PackageDesigner.EditDockingPane(31909)] = 123;
            namePosition[PackageDesigner.EditDockingPane(32561)] = 124;
            // This is the last write of 32041, so with a repeating string the key keeps 125. Of
            // the seven writes for that argument, six leave nothing in the finished table.
            namePosition[PackageDesigner.EditDockingPane(32041)] = 125;
            namePosition[PackageDesigner.EditDockingPane(33853)] = 126;
            namePosition[PackageDesigner.EditDockingPane(33369)] = 127;
            namePosition[PackageDesigner.EditDockingPane(31691)] = 128;
            namePosition[PackageDesigner.EditDockingPane(31712)] = 129;
            namePosition[PackageDesigner.EditDockingPane(31721)] = 130;
            namePosition[PackageDesigner.EditDockingPane(31790)] = 131;
            namePosition[PackageDesigner.EditDockingPane(31755)] = 132;
            namePosition[PackageDesigner.EditDockingPane(32741)] = 133;
            namePosition[PackageDesigner.EditDockingPane(31775)] = 134;
            namePosition[PackageDesigner.EditDockingPane(32326)] = 135;
            namePosition[PackageDesigner.EditDockingPane(32917)] = 136;
            namePosition[PackageDesigner.EditDockingPane(32434)] = 137;
            namePosition[PackageDesigner.EditDockingPane(31855)] = 138;
            namePosition[PackageDesigner.EditDockingPane(32610)] = 139;
            // Argument 31129 was already used for position 13. If both calls return the same
            // string, this write moves that key from 13 to 140, and a lookup that expected 13 gets
            // 140. Counting both repeated arguments, 223 writes then leave at most 223 - 6 - 1 =
            // 216 distinct entries.
            namePosition[PackageDesigner.EditDockingPane(31129)] = 140;
            namePosition[PackageDesigner.EditDockingPane(32834)] = 141;
            namePosition[PackageDesigner.EditDockingPane(32283)] = 142;
            namePosition[PackageDesigner.EditDockingPane(32760)] = 143;
            namePosition[PackageDesigner.EditDockingPane(32677)] = 144;
            namePosition[PackageDesigner.EditDockingPane(32811)] = 145;
            namePosition[PackageDesigner.EditDockingPane(32890)] = 146;
            namePosition[PackageDesigner.EditDockingPane(32240)] = 147;
            namePosition[PackageDesigner.EditDockingPane(32631)] = 148;
            namePosition[PackageDesigner.EditDockingPane(32022)] = 149;
            namePosition[PackageDesigner.EditDockingPane(31993)] = 150;
            namePosition[PackageDesigner.EditDockingPane(32352)] = 151;
            namePosition[PackageDesigner.EditDockingPane(32587)] = 152;
            namePosition[PackageDesigner.EditDockingPane(32488)] = 153;
            namePosition[PackageDesigner.EditDockingPane(32135)] = 154;
            namePosition[PackageDesigner.EditDockingPane(32707)] = 155;
            namePosition[PackageDesigner.EditDockingPane(32662)] = 156;
            namePosition[PackageDesigner.EditDockingPane(32784)] = 157;
            // From here the arguments no longer rise in order. Only the line order sets each
            // position, so reordering these lines would change which position every key gets.
            namePosition[PackageDesigner.EditDockingPane(32204)] = 158;
            namePosition[PackageDesigner.EditDockingPane(32991)] = 159;
            namePosition[PackageDesigner.EditDockingPane(32936)] = 160;
            namePosition[PackageDesigner.EditDockingPane(32949)] = 161;
            namePosition[PackageDesigner.EditDockingPane(33015)] = 162;
            namePosition[PackageDesigner.EditDockingPane(32972)] = 163;
            namePosition[PackageDesigner.EditDockingPane(33004)] = 164;
            namePosition[PackageDesigner.EditDockingPane(32429)] = 165;
            namePosition[PackageDesigner.EditDockingPane(33028)] = 166;
            namePosition[PackageDesigner.EditDockingPane(33100)] = 167;
            namePosition[PackageDesigner.EditDockingPane(33045)] = 168;
            namePosition[PackageDesigner.EditDockingPane(33058)] = 169;
            namePosition[PackageDesigner.EditDockingPane(33081)] = 170;
            namePosition[PackageDesigner.EditDockingPane(33168)] = 171;
            namePosition[PackageDesigner.EditDockingPane(33113)] = 172;
            namePosition[PackageDesigner.EditDockingPane(33126)] = 173;
            namePosition[PackageDesigner.EditDockingPane(33149)] = 174;
            namePosition[PackageDesigner.EditDockingPane(32655)] = 175;
            namePosition[PackageDesigner.EditDockingPane(33181)] = 176;
            namePosition[PackageDesigner.EditDockingPane(33249)] = 177;
            namePosition[PackageDesigner.EditDockingPane(33194)] = 178;
            namePosition[PackageDesigner.EditDockingPane(33207)] = 179;
            namePosition[PackageDesigner.EditDockingPane(33262)] = 180;
            namePosition[PackageDesigner.EditDockingPane(33230)] = 181;
            namePosition[PackageDesigner.EditDockingPane(32873)] = 182;
            namePosition[PackageDesigner.EditDockingPane(32470)] = 183;
            namePosition[PackageDesigner.EditDockingPane(33343)] = 184;
            namePosition[PackageDesigner.EditDockingPane(33288)] = 185;
            namePosition[PackageDesigner.EditDockingPane(33301)] = 186;
            namePosition[PackageDesigner.EditDockingPane(33324)] = 187;
            namePosition[PackageDesigner.EditDockingPane(33356)] = 188;
            namePosition[PackageDesigner.EditDockingPane(32696)] = 189;
            namePosition[PackageDesigner.EditDockingPane(32566)] = 190;
            namePosition[PackageDesigner.EditDockingPane(33456)] = 191;
            namePosition[PackageDesigner.EditDockingPane(33401)] = 192;
            namePosition[PackageDesigner.EditDockingPane(33414)] = 193;
            namePosition[PackageDesigner.EditDockingPane(33480)] = 194;
            namePosition[PackageDesigner.EditDockingPane(33437)] = 195;
            namePosition[PackageDesigner.EditDockingPane(33469)] = 196;
            namePosition[PackageDesigner.EditDockingPane(32513)] = 197;
            namePosition[PackageDesigner.EditDockingPane(33493)] = 198;
            namePosition[PackageDesigner.EditDockingPane(33565)] = 199;
            namePosition[PackageDesigner.EditDockingPane(33510)] = 200;
            namePosition[PackageDesigner.EditDockingPane(33523)] = 201;
            namePosition[PackageDesigner.EditDockingPane(33546)] = 202;
            namePosition[PackageDesigner.EditDockingPane(33633)] = 203;
            namePosition[PackageDesigner.EditDockingPane(33578)] = 204;
            namePosition[PackageDesigner.EditDockingPane(33591)] = 205;
            namePosition[PackageDesigner.EditDockingPane(33614)] = 206;
            // The dictionary keeps keys unique but not values. An added line reusing a position
            // already given would be accepted without error, so a new entry should take 223, the
            // first position not yet written.
            namePosition[PackageDesigner.EditDockingPane(32866)] = 207;
            namePosition[PackageDesigner.EditDockingPane(33646)] = 208;
            namePosition[PackageDesigner.EditDockingPane(33714)] = 209;
            namePosition[PackageDesigner.EditDockingPane(33659)] = 210;
            namePosition[PackageDesigner.EditDockingPane(33672)] = 211;
            namePosition[PackageDesigner.EditDockingPane(33727)] = 212;
            namePosition[PackageDesigner.EditDockingPane(33695)] = 213;
            namePosition[PackageDesigner.EditDockingPane(32728)] = 214;
            namePosition[PackageDesigner.EditDockingPane(32548)] = 215;
            namePosition[PackageDesigner.EditDockingPane(33808)] = 216;
            namePosition[PackageDesigner.EditDockingPane(33753)] = 217;
            namePosition[PackageDesigner.EditDockingPane(33766)] = 218;
            namePosition[PackageDesigner.EditDockingPane(33789)] = 219;
            namePosition[PackageDesigner.EditDockingPane(33821)] = 220;
            namePosition[PackageDesigner.EditDockingPane(32773)] = 221;
            // Position 222 is the highest written, so every value in the table falls between 0 and
            // 222. A string not produced by these calls has no entry: reading it through the
            // indexer throws KeyNotFoundException, while TryGetValue returns false.
            namePosition[PackageDesigner.EditDockingPane(33834)] = 222;
        }
    }
}
