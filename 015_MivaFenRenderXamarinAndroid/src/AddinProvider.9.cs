using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class AddinProvider : ToolbarSettings
    {
        /// <summary>
        /// Builds the shared table from scratch each time it runs, mapping each key that
        /// TemplateDesigner.OpenNode returns to a fixed index from 0 to 222. Any caller that looks
        /// a name up in dataCache depends on these exact pairs.
        /// </summary>
        private static void SortEmulator()
        {
            // A new dictionary is assigned, so entries from an earlier run are dropped, not
            // merged. Code holding the old reference keeps seeing the old table. Code that reads
            // dataCache during the fills below can see a table that is only partly filled.
            dataCache = new Dictionary<string, int>();
            // The indexer is used here rather than Add. A key that comes up again overwrites its
            // earlier index instead of throwing, so the last assignment for a key decides its
            // final value. The table can therefore hold fewer than 223 entries.
            dataCache[TemplateDesigner.OpenNode(30922)] = 0;
            dataCache[TemplateDesigner.OpenNode(30933)] = 1;
            dataCache[TemplateDesigner.OpenNode(30946)] = 2;
            dataCache[TemplateDesigner.OpenNode(30963)] = 3;
            dataCache[TemplateDesigner.OpenNode(30984)] = 4;
            dataCache[TemplateDesigner.OpenNode(30997)] = 5;
            dataCache[TemplateDesigner.OpenNode(31012)] = 6;
            dataCache[TemplateDesigner.OpenNode(31807)] = 7;
            dataCache[TemplateDesigner.OpenNode(31052)] = 8;
            dataCache[TemplateDesigner.OpenNode(31071)] = 9;
            dataCache[TemplateDesigner.OpenNode(31092)] = 10;
            dataCache[TemplateDesigner.OpenNode(31109)] = 11;
            dataCache[TemplateDesigner.OpenNode(31118)] = 12;
            dataCache[TemplateDesigner.OpenNode(31129)] = 13;
            dataCache[TemplateDesigner.OpenNode(31142)] = 14;
            dataCache[TemplateDesigner.OpenNode(31155)] = 15;
            dataCache[TemplateDesigner.OpenNode(31166)] = 16;
            dataCache[TemplateDesigner.OpenNode(31175)] = 17;
            dataCache[TemplateDesigner.OpenNode(31182)] = 18;
            dataCache[TemplateDesigner.OpenNode(31189)] = 19;
            dataCache[TemplateDesigner.OpenNode(31200)] = 20;
            dataCache[TemplateDesigner.OpenNode(31209)] = 21;
            dataCache[TemplateDesigner.OpenNode(31218)] = 22;
            dataCache[TemplateDesigner.OpenNode(31225)] = 23;
            dataCache[TemplateDesigner.OpenNode(31236)] = 24;
            dataCache[TemplateDesigner.OpenNode(31247)] = 25;
            dataCache[TemplateDesigner.OpenNode(31256)] = 26;
            dataCache[TemplateDesigner.OpenNode(31267)] = 27;
            dataCache[TemplateDesigner.OpenNode(31286)] = 28;
            dataCache[TemplateDesigner.OpenNode(31295)] = 29;
            dataCache[TemplateDesigner.OpenNode(31306)] = 30;
            dataCache[TemplateDesigner.OpenNode(31321)] = 31;
            dataCache[TemplateDesigner.OpenNode(31338)] = 32;
            dataCache[TemplateDesigner.OpenNode(31343)] = 33;
            dataCache[TemplateDesigner.OpenNode(31346)] = 34;
            dataCache[TemplateDesigner.OpenNode(31349)] = 35;
            dataCache[TemplateDesigner.OpenNode(31352)] = 36;
            dataCache[TemplateDesigner.OpenNode(31355)] = 37;
            dataCache[TemplateDesigner.OpenNode(31358)] = 38;
            dataCache[TemplateDesigner.OpenNode(31361)] = 39;
            // This argument falls outside the ascending run of arguments around it, but the index
            // it maps to still follows the running order. Each index belongs to its position in
            // the sequence, not to the size of the argument.
            dataCache[TemplateDesigner.OpenNode(166)] = 40;
            dataCache[TemplateDesigner.OpenNode(31364)] = 41;
            dataCache[TemplateDesigner.OpenNode(31367)] = 42;
            dataCache[TemplateDesigner.OpenNode(31370)] = 43;
            dataCache[TemplateDesigner.OpenNode(31373)] = 44;
            dataCache[TemplateDesigner.OpenNode(31376)] = 45;
            dataCache[TemplateDesigner.OpenNode(31379)] = 46;
            dataCache[TemplateDesigner.OpenNode(31382)] = 47;
            dataCache[TemplateDesigner.OpenNode(31385)] = 48;
            dataCache[TemplateDesigner.OpenNode(31388)] = 49;
            dataCache[TemplateDesigner.OpenNode(31391)] = 50;
            dataCache[TemplateDesigner.OpenNode(31394)] = 51;
            dataCache[TemplateDesigner.OpenNode(31397)] = 52;
            dataCache[TemplateDesigner.OpenNode(31400)] = 53;
            dataCache[TemplateDesigner.OpenNode(163)] = 54;
            dataCache[TemplateDesigner.OpenNode(31403)] = 55;
            dataCache[TemplateDesigner.OpenNode(31406)] = 56;
            dataCache[TemplateDesigner.OpenNode(31409)] = 57;
            dataCache[TemplateDesigner.OpenNode(31412)] = 58;
            dataCache[TemplateDesigner.OpenNode(31415)] = 59;
            dataCache[TemplateDesigner.OpenNode(31438)] = 60;
            dataCache[TemplateDesigner.OpenNode(31457)] = 61;
            dataCache[TemplateDesigner.OpenNode(31482)] = 62;
            dataCache[TemplateDesigner.OpenNode(31505)] = 63;
            // The argument here is also out of step with its neighbours. Only the pairing of key
            // and index matters to the table, not the order in which the arguments appear.
            dataCache[TemplateDesigner.OpenNode(32229)] = 64;
            dataCache[TemplateDesigner.OpenNode(31545)] = 65;
            dataCache[TemplateDesigner.OpenNode(31548)] = 66;
            dataCache[TemplateDesigner.OpenNode(31551)] = 67;
            dataCache[TemplateDesigner.OpenNode(31554)] = 68;
            dataCache[TemplateDesigner.OpenNode(31557)] = 69;
            dataCache[TemplateDesigner.OpenNode(31560)] = 70;
            dataCache[TemplateDesigner.OpenNode(31563)] = 71;
            dataCache[TemplateDesigner.OpenNode(31566)] = 72;
            dataCache[TemplateDesigner.OpenNode(31569)] = 73;
            dataCache[TemplateDesigner.OpenNode(31572)] = 74;
            dataCache[TemplateDesigner.OpenNode(31575)] = 75;
            dataCache[TemplateDesigner.OpenNode(31578)] = 76;
            dataCache[TemplateDesigner.OpenNode(31581)] = 77;
            dataCache[TemplateDesigner.OpenNode(31584)] = 78;
            dataCache[TemplateDesigner.OpenNode(31587)] = 79;
            dataCache[TemplateDesigner.OpenNode(31590)] = 80;
            dataCache[TemplateDesigner.OpenNode(31593)] = 81;
            dataCache[TemplateDesigner.OpenNode(31596)] = 82;
            dataCache[TemplateDesigner.OpenNode(31599)] = 83;
            dataCache[TemplateDesigner.OpenNode(31602)] = 84;
            dataCache[TemplateDesigner.OpenNode(31605)] = 85;
            dataCache[TemplateDesigner.OpenNode(31608)] = 86;
            dataCache[TemplateDesigner.OpenNode(31611)] = 87;
            dataCache[TemplateDesigner.OpenNode(31614)] = 88;
            dataCache[TemplateDesigner.OpenNode(31617)] = 89;
            dataCache[TemplateDesigner.OpenNode(31620)] = 90;
            dataCache[TemplateDesigner.OpenNode(31623)] = 91;
            dataCache[TemplateDesigner.OpenNode(31642)] = 92;
            dataCache[TemplateDesigner.OpenNode(31649)] = 93;
            dataCache[TemplateDesigner.OpenNode(31670)] = 94;
            // OpenNode(32041) is assigned here and again further down, for indices 97, 109, 111,
            // 112, 117 and 125. If OpenNode returns the same string for the same argument, only
            // the last write remains. A lookup then gives 125, and indices 95, 97, 109, 111, 112
            // and 117 are not reachable through this key.
            dataCache[TemplateDesigner.OpenNode(32041)] = 95;
            dataCache[TemplateDesigner.OpenNode(38015)] = 96;
            // The same argument as the index 95 line. This value is overwritten later, so it is
            // not the final value.
            dataCache[TemplateDesigner.OpenNode(32041)] = 97;
            dataCache[TemplateDesigner.OpenNode(32054)] = 98;
            dataCache[TemplateDesigner.OpenNode(31762)] = 99;
            dataCache[TemplateDesigner.OpenNode(32083)] = 100;
            dataCache[TemplateDesigner.OpenNode(32164)] = 101;
            dataCache[TemplateDesigner.OpenNode(31961)] = 102;
            dataCache[TemplateDesigner.OpenNode(31974)] = 103;
            dataCache[TemplateDesigner.OpenNode(32251)] = 104;
            dataCache[TemplateDesigner.OpenNode(32181)] = 105;
            dataCache[TemplateDesigner.OpenNode(33275)] = 106;
            dataCache[TemplateDesigner.OpenNode(31882)] = 107;
            dataCache[TemplateDesigner.OpenNode(32483)] = 108;
            // The same argument as the index 95 line. This value is also overwritten later.
            dataCache[TemplateDesigner.OpenNode(32041)] = 109;
            dataCache[TemplateDesigner.OpenNode(33388)] = 110;
            dataCache[TemplateDesigner.OpenNode(32041)] = 111;
            dataCache[TemplateDesigner.OpenNode(32041)] = 112;
            dataCache[TemplateDesigner.OpenNode(31526)] = 113;
            dataCache[TemplateDesigner.OpenNode(31031)] = 114;
            dataCache[TemplateDesigner.OpenNode(31830)] = 115;
            dataCache[TemplateDesigner.OpenNode(32108)] = 116;
            dataCache[TemplateDesigner.OpenNode(32041)] = 117;
            dataCache[TemplateDesigner.OpenNode(31948)] = 118;
            dataCache[TemplateDesigner.OpenNode(32416)] = 119;
            dataCache[TemplateDesigner.OpenNode(32272)] = 120;
            dataCache[TemplateDesigner.OpenNode(32636)] = 121;
            dataCache[TemplateDesigner.OpenNode(33740)] = 122;
            dataCache[TemplateDesigner.OpenNode(31909)] = 123;
            dataCache[TemplateDesigner.OpenNode(32561)] = 124;
            // This is the last assignment for OpenNode(32041), so with a deterministic OpenNode
            // the key ends up mapped to 125. Reordering the lines that share this argument changes
            // the index that lookups get.
            dataCache[TemplateDesigner.OpenNode(32041)] = 125;
            dataCache[TemplateDesigner.OpenNode(33853)] = 126;
            dataCache[TemplateDesigner.OpenNode(33369)] = 127;
            dataCache[TemplateDesigner.OpenNode(31691)] = 128;
            dataCache[TemplateDesigner.OpenNode(31712)] = 129;
            dataCache[TemplateDesigner.OpenNode(31721)] = 130;
            dataCache[TemplateDesigner.OpenNode(31790)] = 131;
            dataCache[TemplateDesigner.OpenNode(31755)] = 132;
            dataCache[TemplateDesigner.OpenNode(32741)] = 133;
            dataCache[TemplateDesigner.OpenNode(31775)] = 134;
            dataCache[TemplateDesigner.OpenNode(32326)] = 135;
            dataCache[TemplateDesigner.OpenNode(32917)] = 136;
            dataCache[TemplateDesigner.OpenNode(32434)] = 137;
            dataCache[TemplateDesigner.OpenNode(31855)] = 138;
            dataCache[TemplateDesigner.OpenNode(32610)] = 139;
            // OpenNode(31129) was already assigned index 13 near the top. Because this later write
            // replaces it, the key maps to 140 rather than 13. Moving this line above the earlier
            // one would reverse which index wins.
            dataCache[TemplateDesigner.OpenNode(31129)] = 140;
            dataCache[TemplateDesigner.OpenNode(32834)] = 141;
            dataCache[TemplateDesigner.OpenNode(32283)] = 142;
            dataCache[TemplateDesigner.OpenNode(32760)] = 143;
            dataCache[TemplateDesigner.OpenNode(32677)] = 144;
            dataCache[TemplateDesigner.OpenNode(32811)] = 145;
            dataCache[TemplateDesigner.OpenNode(32890)] = 146;
            dataCache[TemplateDesigner.OpenNode(32240)] = 147;
            dataCache[TemplateDesigner.OpenNode(32631)] = 148;
            dataCache[TemplateDesigner.OpenNode(32022)] = 149;
            dataCache[TemplateDesigner.OpenNode(31993)] = 150;
            dataCache[TemplateDesigner.OpenNode(32352)] = 151;
            dataCache[TemplateDesigner.OpenNode(32587)] = 152;
            dataCache[TemplateDesigner.OpenNode(32488)] = 153;
            dataCache[TemplateDesigner.OpenNode(32135)] = 154;
            dataCache[TemplateDesigner.OpenNode(32707)] = 155;
            dataCache[TemplateDesigner.OpenNode(32662)] = 156;
            dataCache[TemplateDesigner.OpenNode(32784)] = 157;
            dataCache[TemplateDesigner.OpenNode(32204)] = 158;
            dataCache[TemplateDesigner.OpenNode(32991)] = 159;
            dataCache[TemplateDesigner.OpenNode(32936)] = 160;
            dataCache[TemplateDesigner.OpenNode(32949)] = 161;
            dataCache[TemplateDesigner.OpenNode(33015)] = 162;
            dataCache[TemplateDesigner.OpenNode(32972)] = 163;
            dataCache[TemplateDesigner.OpenNode(33004)] = 164;
            dataCache[TemplateDesigner.OpenNode(32429)] = 165;
            dataCache[TemplateDesigner.OpenNode(33028)] = 166;
            dataCache[TemplateDesigner.OpenNode(33100)] = 167;
            dataCache[TemplateDesigner.OpenNode(33045)] = 168;
            dataCache[TemplateDesigner.OpenNode(33058)] = 169;
            dataCache[TemplateDesigner.OpenNode(33081)] = 170;
            dataCache[TemplateDesigner.OpenNode(33168)] = 171;
            dataCache[TemplateDesigner.OpenNode(33113)] = 172;
            dataCache[TemplateDesigner.OpenNode(33126)] = 173;
            dataCache[TemplateDesigner.OpenNode(33149)] = 174;
            dataCache[TemplateDesigner.OpenNode(32655)] = 175;
            dataCache[TemplateDesigner.OpenNode(33181)] = 176;
            dataCache[TemplateDesigner.OpenNode(33249)] = 177;
            dataCache[TemplateDesigner.OpenNode(33194)] = 178;
            dataCache[TemplateDesigner.OpenNode(33207)] = 179;
            dataCache[TemplateDesigner.OpenNode(33262)] = 180;
            dataCache[TemplateDesigner.OpenNode(33230)] = 181;
            dataCache[TemplateDesigner.OpenNode(32873)] = 182;
            dataCache[TemplateDesigner.OpenNode(32470)] = 183;
            dataCache[TemplateDesigner.OpenNode(33343)] = 184;
            dataCache[TemplateDesigner.OpenNode(33288)] = 185;
            dataCache[TemplateDesigner.OpenNode(33301)] = 186;
            dataCache[TemplateDesigner.OpenNode(33324)] = 187;
            dataCache[TemplateDesigner.OpenNode(33356)] = 188;
            dataCache[TemplateDesigner.OpenNode(32696)] = 189;
            dataCache[TemplateDesigner.OpenNode(32566)] = 190;
            dataCache[TemplateDesigner.OpenNode(33456)] = 191;
            dataCache[TemplateDesigner.OpenNode(33401)] = 192;
            dataCache[TemplateDesigner.OpenNode(33414)] = 193;
            dataCache[TemplateDesigner.OpenNode(33480)] = 194;
            dataCache[TemplateDesigner.OpenNode(33437)] = 195;
            dataCache[TemplateDesigner.OpenNode(33469)] = 196;
            dataCache[TemplateDesigner.OpenNode(32513)] = 197;
            dataCache[TemplateDesigner.OpenNode(33493)] = 198;
            dataCache[TemplateDesigner.OpenNode(33565)] = 199;
            dataCache[TemplateDesigner.OpenNode(33510)] = 200;
            dataCache[TemplateDesigner.OpenNode(33523)] = 201;
            dataCache[TemplateDesigner.OpenNode(33546)] = 202;
            dataCache[TemplateDesigner.OpenNode(33633)] = 203;
            dataCache[TemplateDesigner.OpenNode(33578)] = 204;
            dataCache[TemplateDesigner.OpenNode(33591)] = 205;
            dataCache[TemplateDesigner.OpenNode(33614)] = 206;
            dataCache[TemplateDesigner.OpenNode(32866)] = 207;
            dataCache[TemplateDesigner.OpenNode(33646)] = 208;
            dataCache[TemplateDesigner.OpenNode(33714)] = 209;
            dataCache[TemplateDesigner.OpenNode(33659)] = 210;
            dataCache[TemplateDesigner.OpenNode(33672)] = 211;
            dataCache[TemplateDesigner.OpenNode(33727)] = 212;
            dataCache[TemplateDesigner.OpenNode(33695)] = 213;
            dataCache[TemplateDesigner.OpenNode(32728)] = 214;
            dataCache[TemplateDesigner.OpenNode(32548)] = 215;
            dataCache[TemplateDesigner.OpenNode(33808)] = 216;
            dataCache[TemplateDesigner.OpenNode(33753)] = 217;
            dataCache[TemplateDesigner.OpenNode(33766)] = 218;
            dataCache[TemplateDesigner.OpenNode(33789)] = 219;
            dataCache[TemplateDesigner.OpenNode(33821)] = 220;
            dataCache[TemplateDesigner.OpenNode(32773)] = 221;
            // This is the highest index assigned. Callers that size arrays or loop over indices
            // from this table need room for 0 through 222, which is 223 slots, even though
            // overwritten keys leave some indices with no key that maps to them.
            dataCache[TemplateDesigner.OpenNode(33834)] = 222;
        }
    }
}
