using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ActionInvoker : ReferenceHelper
    {
        private static void AttachImage()
        {
            // The field is replaced before any entry is written, so a reader that runs while this
            // method is still filling the table would see a partial map. Calling the method again
            // starts over and drops all earlier entries.
            lockToken = new Dictionary<string, int>();
            // Entries use the indexer, not Add. A key that comes up twice overwrites the earlier
            // code instead of throwing, and the later line wins. If a lookup ever returns null,
            // the indexer throws ArgumentNullException and the table stays partly filled.
            lockToken[MethodInvoker.ExtractTreeNode(30922)] = 0;
            lockToken[MethodInvoker.ExtractTreeNode(30933)] = 1;
            lockToken[MethodInvoker.ExtractTreeNode(30946)] = 2;
            lockToken[MethodInvoker.ExtractTreeNode(30963)] = 3;
            lockToken[MethodInvoker.ExtractTreeNode(30984)] = 4;
            lockToken[MethodInvoker.ExtractTreeNode(30997)] = 5;
            lockToken[MethodInvoker.ExtractTreeNode(31012)] = 6;
            lockToken[MethodInvoker.ExtractTreeNode(31807)] = 7;
            lockToken[MethodInvoker.ExtractTreeNode(31052)] = 8;
            lockToken[MethodInvoker.ExtractTreeNode(31071)] = 9;
            lockToken[MethodInvoker.ExtractTreeNode(31092)] = 10;
            lockToken[MethodInvoker.ExtractTreeNode(31109)] = 11;
            lockToken[MethodInvoker.ExtractTreeNode(31118)] = 12;
            // This key comes back later with code 140. Because the later assignment wins, lookups
            // return 140, and code 13 is never stored under any key.
            lockToken[MethodInvoker.ExtractTreeNode(31129)] = 13;
            lockToken[MethodInvoker.ExtractTreeNode(31142)] = 14;
            lockToken[MethodInvoker.ExtractTreeNode(31155)] = 15;
            lockToken[MethodInvoker.ExtractTreeNode(31166)] = 16;
            lockToken[MethodInvoker.ExtractTreeNode(31175)] = 17;
            lockToken[MethodInvoker.ExtractTreeNode(31182)] = 18;
            lockToken[MethodInvoker.ExtractTreeNode(31189)] = 19;
            lockToken[MethodInvoker.ExtractTreeNode(31200)] = 20;
            lockToken[MethodInvoker.ExtractTreeNode(31209)] = 21;
            lockToken[MethodInvoker.ExtractTreeNode(31218)] = 22;
            lockToken[MethodInvoker.ExtractTreeNode(31225)] = 23;
            lockToken[MethodInvoker.ExtractTreeNode(31236)] = 24;
            lockToken[MethodInvoker.ExtractTreeNode(31247)] = 25;
            lockToken[MethodInvoker.ExtractTreeNode(31256)] = 26;
            lockToken[MethodInvoker.ExtractTreeNode(31267)] = 27;
            lockToken[MethodInvoker.ExtractTreeNode(31286)] = 28;
            lockToken[MethodInvoker.ExtractTreeNode(31295)] = 29;
            lockToken[MethodInvoker.ExtractTreeNode(31306)] = 30;
            lockToken[MethodInvoker.ExtractTreeNode(31321)] = 31;
            lockToken[MethodInvoker.ExtractTreeNode(31338)] = 32;
            lockToken[MethodInvoker.ExtractTreeNode(31343)] = 33;
            lockToken[MethodInvoker.ExtractTreeNode(31346)] = 34;
            lockToken[MethodInvoker.ExtractTreeNode(31349)] = 35;
            lockToken[MethodInvoker.ExtractTreeNode(31352)] = 36;
            lockToken[MethodInvoker.ExtractTreeNode(31355)] = 37;
            lockToken[MethodInvoker.ExtractTreeNode(31358)] = 38;
            lockToken[MethodInvoker.ExtractTreeNode(31361)] = 39;
            // The key indexes here are far below the rest of the sequence. That doesn't matter to
            // the map, since only the string each index yields is stored.
            lockToken[MethodInvoker.ExtractTreeNode(166)] = 40;
            lockToken[MethodInvoker.ExtractTreeNode(31364)] = 41;
            lockToken[MethodInvoker.ExtractTreeNode(31367)] = 42;
            lockToken[MethodInvoker.ExtractTreeNode(31370)] = 43;
            lockToken[MethodInvoker.ExtractTreeNode(31373)] = 44;
            lockToken[MethodInvoker.ExtractTreeNode(31376)] = 45;
            lockToken[MethodInvoker.ExtractTreeNode(31379)] = 46;
            lockToken[MethodInvoker.ExtractTreeNode(31382)] = 47;
            lockToken[MethodInvoker.ExtractTreeNode(31385)] = 48;
            lockToken[MethodInvoker.ExtractTreeNode(31388)] = 49;
            lockToken[MethodInvoker.ExtractTreeNode(31391)] = 50;
            lockToken[MethodInvoker.ExtractTreeNode(31394)] = 51;
            lockToken[MethodInvoker.ExtractTreeNode(31397)] = 52;
            lockToken[MethodInvoker.ExtractTreeNode(31400)] = 53;
            lockToken[MethodInvoker.ExtractTreeNode(163)] = 54;
            lockToken[MethodInvoker.ExtractTreeNode(31403)] = 55;
            lockToken[MethodInvoker.ExtractTreeNode(31406)] = 56;
            lockToken[MethodInvoker.ExtractTreeNode(31409)] = 57;
            lockToken[MethodInvoker.ExtractTreeNode(31412)] = 58;
            lockToken[MethodInvoker.ExtractTreeNode(31415)] = 59;
            lockToken[MethodInvoker.ExtractTreeNode(31438)] = 60;
            lockToken[MethodInvoker.ExtractTreeNode(31457)] = 61;
            lockToken[MethodInvoker.ExtractTreeNode(31482)] = 62;
            lockToken[MethodInvoker.ExtractTreeNode(31505)] = 63;
            lockToken[MethodInvoker.ExtractTreeNode(32229)] = 64;
            lockToken[MethodInvoker.ExtractTreeNode(31545)] = 65;
            lockToken[MethodInvoker.ExtractTreeNode(31548)] = 66;
            lockToken[MethodInvoker.ExtractTreeNode(31551)] = 67;
            lockToken[MethodInvoker.ExtractTreeNode(31554)] = 68;
            lockToken[MethodInvoker.ExtractTreeNode(31557)] = 69;
            lockToken[MethodInvoker.ExtractTreeNode(31560)] = 70;
            lockToken[MethodInvoker.ExtractTreeNode(31563)] = 71;
            lockToken[MethodInvoker.ExtractTreeNode(31566)] = 72;
            lockToken[MethodInvoker.ExtractTreeNode(31569)] = 73;
            lockToken[MethodInvoker.ExtractTreeNode(31572)] = 74;
            lockToken[MethodInvoker.ExtractTreeNode(31575)] = 75;
            lockToken[MethodInvoker.ExtractTreeNode(31578)] = 76;
            lockToken[MethodInvoker.ExtractTreeNode(31581)] = 77;
            lockToken[MethodInvoker.ExtractTreeNode(31584)] = 78;
            lockToken[MethodInvoker.ExtractTreeNode(31587)] = 79;
            lockToken[MethodInvoker.ExtractTreeNode(31590)] = 80;
            lockToken[MethodInvoker.ExtractTreeNode(31593)] = 81;
            lockToken[MethodInvoker.ExtractTreeNode(31596)] = 82;
            lockToken[MethodInvoker.ExtractTreeNode(31599)] = 83;
            lockToken[MethodInvoker.ExtractTreeNode(31602)] = 84;
            lockToken[MethodInvoker.ExtractTreeNode(31605)] = 85;
            lockToken[MethodInvoker.ExtractTreeNode(31608)] = 86;
            lockToken[MethodInvoker.ExtractTreeNode(31611)] = 87;
            lockToken[MethodInvoker.ExtractTreeNode(31614)] = 88;
            lockToken[MethodInvoker.ExtractTreeNode(31617)] = 89;
            lockToken[MethodInvoker.ExtractTreeNode(31620)] = 90;
            lockToken[MethodInvoker.ExtractTreeNode(31623)] = 91;
            lockToken[MethodInvoker.ExtractTreeNode(31642)] = 92;
            lockToken[MethodInvoker.ExtractTreeNode(31649)] = 93;
            lockToken[MethodInvoker.ExtractTreeNode(31670)] = 94;
            // Index 32041 is assigned seven times: to 95, 97, 109, 111, 112, 117 and 125. Only the
            // last, 125, remains. None of the other six codes can be reached through this table.
            lockToken[MethodInvoker.ExtractTreeNode(32041)] = 95;
            lockToken[MethodInvoker.ExtractTreeNode(38015)] = 96;
            // This overwrites the value 95 set two lines up for the same key.
            lockToken[MethodInvoker.ExtractTreeNode(32041)] = 97;
            lockToken[MethodInvoker.ExtractTreeNode(32054)] = 98;
            lockToken[MethodInvoker.ExtractTreeNode(31762)] = 99;
            lockToken[MethodInvoker.ExtractTreeNode(32083)] = 100;
            lockToken[MethodInvoker.ExtractTreeNode(32164)] = 101;
            lockToken[MethodInvoker.ExtractTreeNode(31961)] = 102;
            lockToken[MethodInvoker.ExtractTreeNode(31974)] = 103;
            lockToken[MethodInvoker.ExtractTreeNode(32251)] = 104;
            lockToken[MethodInvoker.ExtractTreeNode(32181)] = 105;
            lockToken[MethodInvoker.ExtractTreeNode(33275)] = 106;
            lockToken[MethodInvoker.ExtractTreeNode(31882)] = 107;
            lockToken[MethodInvoker.ExtractTreeNode(32483)] = 108;
            // This is the same key as lines 109 and 111, so it overwrites again.
            lockToken[MethodInvoker.ExtractTreeNode(32041)] = 109;
            lockToken[MethodInvoker.ExtractTreeNode(33388)] = 110;
            // This is the same key again. Codes 109 and 111 are lost here too.
            lockToken[MethodInvoker.ExtractTreeNode(32041)] = 111;
            // This is the same key again.
            lockToken[MethodInvoker.ExtractTreeNode(32041)] = 112;
            lockToken[MethodInvoker.ExtractTreeNode(31526)] = 113;
            lockToken[MethodInvoker.ExtractTreeNode(31031)] = 114;
            lockToken[MethodInvoker.ExtractTreeNode(31830)] = 115;
            lockToken[MethodInvoker.ExtractTreeNode(32108)] = 116;
            // This is the same key again. Its code 117 is replaced by the final assignment further
            // down.
            lockToken[MethodInvoker.ExtractTreeNode(32041)] = 117;
            lockToken[MethodInvoker.ExtractTreeNode(31948)] = 118;
            lockToken[MethodInvoker.ExtractTreeNode(32416)] = 119;
            lockToken[MethodInvoker.ExtractTreeNode(32272)] = 120;
            lockToken[MethodInvoker.ExtractTreeNode(32636)] = 121;
            lockToken[MethodInvoker.ExtractTreeNode(33740)] = 122;
            lockToken[MethodInvoker.ExtractTreeNode(31909)] = 123;
            lockToken[MethodInvoker.ExtractTreeNode(32561)] = 124;
            // This is the last assignment to key 32041, so this key maps to 125 once the method
            // has run.
            lockToken[MethodInvoker.ExtractTreeNode(32041)] = 125;
            lockToken[MethodInvoker.ExtractTreeNode(33853)] = 126;
            lockToken[MethodInvoker.ExtractTreeNode(33369)] = 127;
            lockToken[MethodInvoker.ExtractTreeNode(31691)] = 128;
            lockToken[MethodInvoker.ExtractTreeNode(31712)] = 129;
            lockToken[MethodInvoker.ExtractTreeNode(31721)] = 130;
            lockToken[MethodInvoker.ExtractTreeNode(31790)] = 131;
            lockToken[MethodInvoker.ExtractTreeNode(31755)] = 132;
            lockToken[MethodInvoker.ExtractTreeNode(32741)] = 133;
            lockToken[MethodInvoker.ExtractTreeNode(31775)] = 134;
            lockToken[MethodInvoker.ExtractTreeNode(32326)] = 135;
            lockToken[MethodInvoker.ExtractTreeNode(32917)] = 136;
            lockToken[MethodInvoker.ExtractTreeNode(32434)] = 137;
            lockToken[MethodInvoker.ExtractTreeNode(31855)] = 138;
            lockToken[MethodInvoker.ExtractTreeNode(32610)] = 139;
            // This repeats the key first set to 13. From here on, that name maps to 140.
            lockToken[MethodInvoker.ExtractTreeNode(31129)] = 140;
            lockToken[MethodInvoker.ExtractTreeNode(32834)] = 141;
            lockToken[MethodInvoker.ExtractTreeNode(32283)] = 142;
            lockToken[MethodInvoker.ExtractTreeNode(32760)] = 143;
            lockToken[MethodInvoker.ExtractTreeNode(32677)] = 144;
            lockToken[MethodInvoker.ExtractTreeNode(32811)] = 145;
            lockToken[MethodInvoker.ExtractTreeNode(32890)] = 146;
            lockToken[MethodInvoker.ExtractTreeNode(32240)] = 147;
            lockToken[MethodInvoker.ExtractTreeNode(32631)] = 148;
            lockToken[MethodInvoker.ExtractTreeNode(32022)] = 149;
            lockToken[MethodInvoker.ExtractTreeNode(31993)] = 150;
            lockToken[MethodInvoker.ExtractTreeNode(32352)] = 151;
            lockToken[MethodInvoker.ExtractTreeNode(32587)] = 152;
            lockToken[MethodInvoker.ExtractTreeNode(32488)] = 153;
            lockToken[MethodInvoker.ExtractTreeNode(32135)] = 154;
            lockToken[MethodInvoker.ExtractTreeNode(32707)] = 155;
            lockToken[MethodInvoker.ExtractTreeNode(32662)] = 156;
            lockToken[MethodInvoker.ExtractTreeNode(32784)] = 157;
            lockToken[MethodInvoker.ExtractTreeNode(32204)] = 158;
            lockToken[MethodInvoker.ExtractTreeNode(32991)] = 159;
            lockToken[MethodInvoker.ExtractTreeNode(32936)] = 160;
            lockToken[MethodInvoker.ExtractTreeNode(32949)] = 161;
            lockToken[MethodInvoker.ExtractTreeNode(33015)] = 162;
            lockToken[MethodInvoker.ExtractTreeNode(32972)] = 163;
            lockToken[MethodInvoker.ExtractTreeNode(33004)] = 164;
            lockToken[MethodInvoker.ExtractTreeNode(32429)] = 165;
            lockToken[MethodInvoker.ExtractTreeNode(33028)] = 166;
            lockToken[MethodInvoker.ExtractTreeNode(33100)] = 167;
            lockToken[MethodInvoker.ExtractTreeNode(33045)] = 168;
            lockToken[MethodInvoker.ExtractTreeNode(33058)] = 169;
            lockToken[MethodInvoker.ExtractTreeNode(33081)] = 170;
            lockToken[MethodInvoker.ExtractTreeNode(33168)] = 171;
            lockToken[MethodInvoker.ExtractTreeNode(33113)] = 172;
            lockToken[MethodInvoker.ExtractTreeNode(33126)] = 173;
            lockToken[MethodInvoker.ExtractTreeNode(33149)] = 174;
            lockToken[MethodInvoker.ExtractTreeNode(32655)] = 175;
            lockToken[MethodInvoker.ExtractTreeNode(33181)] = 176;
            lockToken[MethodInvoker.ExtractTreeNode(33249)] = 177;
            lockToken[MethodInvoker.ExtractTreeNode(33194)] = 178;
            lockToken[MethodInvoker.ExtractTreeNode(33207)] = 179;
            lockToken[MethodInvoker.ExtractTreeNode(33262)] = 180;
            lockToken[MethodInvoker.ExtractTreeNode(33230)] = 181;
            lockToken[MethodInvoker.ExtractTreeNode(32873)] = 182;
            lockToken[MethodInvoker.ExtractTreeNode(32470)] = 183;
            lockToken[MethodInvoker.ExtractTreeNode(33343)] = 184;
            lockToken[MethodInvoker.ExtractTreeNode(33288)] = 185;
            lockToken[MethodInvoker.ExtractTreeNode(33301)] = 186;
            lockToken[MethodInvoker.ExtractTreeNode(33324)] = 187;
            lockToken[MethodInvoker.ExtractTreeNode(33356)] = 188;
            lockToken[MethodInvoker.ExtractTreeNode(32696)] = 189;
            lockToken[MethodInvoker.ExtractTreeNode(32566)] = 190;
            lockToken[MethodInvoker.ExtractTreeNode(33456)] = 191;
            lockToken[MethodInvoker.ExtractTreeNode(33401)] = 192;
            lockToken[MethodInvoker.ExtractTreeNode(33414)] = 193;
            lockToken[MethodInvoker.ExtractTreeNode(33480)] = 194;
            lockToken[MethodInvoker.ExtractTreeNode(33437)] = 195;
            lockToken[MethodInvoker.ExtractTreeNode(33469)] = 196;
            lockToken[MethodInvoker.ExtractTreeNode(32513)] = 197;
            lockToken[MethodInvoker.ExtractTreeNode(33493)] = 198;
            lockToken[MethodInvoker.ExtractTreeNode(33565)] = 199;
            lockToken[MethodInvoker.ExtractTreeNode(33510)] = 200;
            lockToken[MethodInvoker.ExtractTreeNode(33523)] = 201;
            lockToken[MethodInvoker.ExtractTreeNode(33546)] = 202;
            lockToken[MethodInvoker.ExtractTreeNode(33633)] = 203;
            lockToken[MethodInvoker.ExtractTreeNode(33578)] = 204;
            lockToken[MethodInvoker.ExtractTreeNode(33591)] = 205;
            lockToken[MethodInvoker.ExtractTreeNode(33614)] = 206;
            lockToken[MethodInvoker.ExtractTreeNode(32866)] = 207;
            lockToken[MethodInvoker.ExtractTreeNode(33646)] = 208;
            lockToken[MethodInvoker.ExtractTreeNode(33714)] = 209;
            lockToken[MethodInvoker.ExtractTreeNode(33659)] = 210;
            lockToken[MethodInvoker.ExtractTreeNode(33672)] = 211;
            lockToken[MethodInvoker.ExtractTreeNode(33727)] = 212;
            lockToken[MethodInvoker.ExtractTreeNode(33695)] = 213;
            lockToken[MethodInvoker.ExtractTreeNode(32728)] = 214;
            lockToken[MethodInvoker.ExtractTreeNode(32548)] = 215;
            lockToken[MethodInvoker.ExtractTreeNode(33808)] = 216;
            lockToken[MethodInvoker.ExtractTreeNode(33753)] = 217;
            lockToken[MethodInvoker.ExtractTreeNode(33766)] = 218;
            lockToken[MethodInvoker.ExtractTreeNode(33789)] = 219;
            lockToken[MethodInvoker.ExtractTreeNode(33821)] = 220;
            lockToken[MethodInvoker.ExtractTreeNode(32773)] = 221;
            // After this line the map holds fewer than 223 entries, because repeated keys collapse
            // into one. The lines above give 215 distinct keys. The codes run from 0 to 222, but
            // 13, 95, 97, 109, 111, 112 and 117 have no entry. A caller that maps back from code
            // to name, or expects every code in that range, will find no match for those seven.
            lockToken[MethodInvoker.ExtractTreeNode(33834)] = 222;
        }
    }
}
