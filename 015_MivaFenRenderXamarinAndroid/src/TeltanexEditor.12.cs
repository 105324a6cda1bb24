/*
 * Builds a lookup table from strings to small integers and stores it in the shared static field
 * sessionEnabled. Each key comes from AssistantSerializer.CopyClient given an integer argument,
 * and each value is an integer literal that counts up from 0 to 222 in source order. The method
 * points the field at a new empty dictionary before filling it, so the table is complete only
 * after the method has run to its end. Code that looks values up in sessionEnabled therefore
 * depends on IncreaseWindow having been called first.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android {
    partial class TeltanexEditor : OptionsScope {
        /// <summary>
        /// Rebuilds the whole table on every call. It makes 223 indexer writes, one per statement.
        /// Each value is written as a literal, so a value is set by its own statement and not by
        /// the key or by how many entries come before it. Inserting a new statement does not change
        /// the numbers of the others. A new entry needs its own literal, and reusing a key that is
        /// already present replaces that key's value. A second call swaps in a fresh dictionary,
        /// and references taken from the field earlier still point to the old one.
        /// </summary>
        private static void IncreaseWindow() {
            // The field is assigned before any entry is added, so anything that reads
            // sessionEnabled before this method returns sees a partly filled table. If a later
            // statement throws, the field is left pointing at the entries added up to that point.
            sessionEnabled = new Dictionary<string, int>();
            // The indexer setter inserts a missing key or overwrites an existing one, and unlike
            // Dictionary.Add it does not throw on a repeated key. A null key from CopyClient would
            // throw ArgumentNullException and stop filling at that statement. A lookup of this key
            // later returns 0, and reading a key that was never written through the indexer throws
            // KeyNotFoundException.
            sessionEnabled[AssistantSerializer.CopyClient(30922)] = 0;
            sessionEnabled[AssistantSerializer.CopyClient(30933)] = 1;
            sessionEnabled[AssistantSerializer.CopyClient(30946)] = 2;
            sessionEnabled[AssistantSerializer.CopyClient(30963)] = 3;
            sessionEnabled[AssistantSerializer.CopyClient(30984)] = 4;
            sessionEnabled[AssistantSerializer.CopyClient(30997)] = 5;
            sessionEnabled[AssistantSerializer.CopyClient(31012)] = 6;
            sessionEnabled[AssistantSerializer.CopyClient(31807)] = 7;
            sessionEnabled[AssistantSerializer.CopyClient(31052)] = 8;
            sessionEnabled[AssistantSerializer.CopyClient(31071)] = 9;
            sessionEnabled[AssistantSerializer.CopyClient(31092)] = 10;
            sessionEnabled[AssistantSerializer.CopyClient(31109)] = 11;
            sessionEnabled[AssistantSerializer.CopyClient(31118)] = 12;
            // Argument 31129 is written again further down with value 140. If CopyClient returns
            // the same string for the same argument, that later write replaces this 13, and
            // lookups with this key end up returning 140.
            sessionEnabled[AssistantSerializer.CopyClient(31129)] = 13;
            sessionEnabled[AssistantSerializer.CopyClient(31142)] = 14;
            sessionEnabled[AssistantSerializer.CopyClient(31155)] = 15;
            sessionEnabled[AssistantSerializer.CopyClient(31166)] = 16;
            sessionEnabled[AssistantSerializer.CopyClient(31175)] = 17;
            sessionEnabled[AssistantSerializer.CopyClient(31182)] = 18;
            sessionEnabled[AssistantSerializer.CopyClient(31189)] = 19;
            sessionEnabled[AssistantSerializer.CopyClient(31200)] = 20;
            sessionEnabled[AssistantSerializer.CopyClient(31209)] = 21;
            sessionEnabled[AssistantSerializer.CopyClient(31218)] = 22;
            sessionEnabled[AssistantSerializer.CopyClient(31225)] = 23;
            sessionEnabled[AssistantSerializer.CopyClient(31236)] = 24;
            sessionEnabled[AssistantSerializer.CopyClient(31247)] = 25;
            sessionEnabled[AssistantSerializer.CopyClient(31256)] = 26;
            sessionEnabled[AssistantSerializer.CopyClient(31267)] = 27;
            sessionEnabled[AssistantSerializer.CopyClient(31286)] = 28;
            sessionEnabled[AssistantSerializer.CopyClient(31295)] = 29;
            sessionEnabled[AssistantSerializer.CopyClient(31306)] = 30;
            sessionEnabled[AssistantSerializer.CopyClient(31321)] = 31;
            sessionEnabled[AssistantSerializer.CopyClient(31338)] = 32;
            sessionEnabled[AssistantSerializer.CopyClient(31343)] = 33;
            sessionEnabled[AssistantSerializer.CopyClient(31346)] = 34;
            sessionEnabled[AssistantSerializer.CopyClient(31349)] = 35;
            sessionEnabled[AssistantSerializer.CopyClient(31352)] = 36;
            sessionEnabled[AssistantSerializer.CopyClient(31355)] = 37;
            sessionEnabled[AssistantSerializer.CopyClient(31358)] = 38;
            sessionEnabled[AssistantSerializer.CopyClient(31361)] = 39;
            // The argument 166 falls outside the ascending run of arguments around it. It has no
            // effect on the value, which is 40 simply because this statement writes 40.
            sessionEnabled[AssistantSerializer.CopyClient(166)] = 40;
            sessionEnabled[AssistantSerializer.CopyClient(31364)] = 41;
            sessionEnabled[AssistantSerializer.CopyClient(31367)] = 42;
            sessionEnabled[AssistantSerializer.CopyClient(31370)] = 43;
            sessionEnabled[AssistantSerializer.CopyClient(31373)] = 44;
            sessionEnabled[AssistantSerializer.CopyClient(31376)] = 45;
            sessionEnabled[AssistantSerializer.CopyClient(31379)] = 46;
            sessionEnabled[AssistantSerializer.CopyClient(31382)] = 47;
            sessionEnabled[AssistantSerializer.CopyClient(31385)] = 48;
            sessionEnabled[AssistantSerializer.CopyClient(31388)] = 49;
            sessionEnabled[AssistantSerializer.CopyClient(31391)] = 50;
            sessionEnabled[AssistantSerializer.CopyClient(31394)] = 51;
            sessionEnabled[AssistantSerializer.CopyClient(31397)] = 52;
            sessionEnabled[AssistantSerializer.CopyClient(31400)] = 53;
            // As with argument 166 above, the small argument 163 does not affect the value. The
            // entry gets 54 from the literal written here.
            sessionEnabled[AssistantSerializer.CopyClient(163)] = 54;
            sessionEnabled[AssistantSerializer.CopyClient(31403)] = 55;
            sessionEnabled[AssistantSerializer.CopyClient(31406)] = 56;
            sessionEnabled[AssistantSerializer.CopyClient(31409)] = 57;
            sessionEnabled[AssistantSerializer.CopyClient(31412)] = 58;
            sessionEnabled[AssistantSerializer.CopyClient(31415)] = 59;
            sessionEnabled[AssistantSerializer.CopyClient(31438)] = 60;
            sessionEnabled[AssistantSerializer.CopyClient(31457)] = 61;
            sessionEnabled[AssistantSerializer.CopyClient(31482)] = 62;
            sessionEnabled[AssistantSerializer.CopyClient(31505)] = 63;
            sessionEnabled[AssistantSerializer.CopyClient(32229)] = 64;
            sessionEnabled[AssistantSerializer.CopyClient(31545)] = 65;
            sessionEnabled[AssistantSerializer.CopyClient(31548)] = 66;
            sessionEnabled[AssistantSerializer.CopyClient(31551)] = 67;
            sessionEnabled[AssistantSerializer.CopyClient(31554)] = 68;
            sessionEnabled[AssistantSerializer.CopyClient(31557)] = 69;
            sessionEnabled[AssistantSerializer.CopyClient(31560)] = 70;
            sessionEnabled[AssistantSerializer.CopyClient(31563)] = 71;
            sessionEnabled[AssistantSerializer.CopyClient(31566)] = 72;
            sessionEnabled[AssistantSerializer.CopyClient(31569)] = 73;
            sessionEnabled[AssistantSerializer.CopyClient(31572)] = 74;
            sessionEnabled[AssistantSerializer.CopyClient(31575)] = 75;
            sessionEnabled[AssistantSerializer.CopyClient(31578)] = 76;
            sessionEnabled[AssistantSerializer.CopyClient(31581)] = 77;
            sessionEnabled[AssistantSerializer.CopyClient(31584)] = 78;
            sessionEnabled[AssistantSerializer.CopyClient(31587)] = 79;
            sessionEnabled[AssistantSerializer.CopyClient(31590)] = 80;
            sessionEnabled[AssistantSerializer.CopyClient(31593)] = 81;
            sessionEnabled[AssistantSerializer.CopyClient(31596)] = 82;
            sessionEnabled[AssistantSerializer.CopyClient(31599)] = 83;
            sessionEnabled[AssistantSerializer.CopyClient(31602)] = 84;
            sessionEnabled[AssistantSerializer.CopyClient(31605)] = 85;
            sessionEnabled[AssistantSerializer.CopyClient(31608)] = 86;
            sessionEnabled[AssistantSerializer.CopyClient(31611)] = 87;
            sessionEnabled[AssistantSerializer.CopyClient(31614)] = 88;
            sessionEnabled[AssistantSerializer.CopyClient(31617)] = 89;
            sessionEnabled[AssistantSerializer.CopyClient(31620)] = 90;
            sessionEnabled[AssistantSerializer.CopyClient(31623)] = 91;
            sessionEnabled[AssistantSerializer.CopyClient(31642)] = 92;
            sessionEnabled[AssistantSerializer.CopyClient(31649)] = 93;
            sessionEnabled[AssistantSerializer.CopyClient(31670)] = 94;
            // This is the first of seven writes that use argument 32041, with values 95, 97, 109,
            // 111, 112, 117 and 125 in that order. With a repeatable CopyClient, each write
            // replaces the one before it on the same key. Only the last value, 125, can be read
            // back through that key.
            sessionEnabled[AssistantSerializer.CopyClient(32041)] = 95;
            sessionEnabled[AssistantSerializer.CopyClient(38015)] = 96;
            // Second write with argument 32041. Traced in order, the key's value goes from 95 to
            // 97 here and is replaced again further down.
            sessionEnabled[AssistantSerializer.CopyClient(32041)] = 97;
            sessionEnabled[AssistantSerializer.CopyClient(32054)] = 98;
            sessionEnabled[AssistantSerializer.CopyClient(31762)] = 99;
            sessionEnabled[AssistantSerializer.CopyClient(32083)] = 100;
            sessionEnabled[AssistantSerializer.CopyClient(32164)] = 101;
            sessionEnabled[AssistantSerializer.CopyClient(31961)] = 102;
            sessionEnabled[AssistantSerializer.CopyClient(31974)] = 103;
            sessionEnabled[AssistantSerializer.CopyClient(32251)] = 104;
            sessionEnabled[AssistantSerializer.CopyClient(32181)] = 105;
            sessionEnabled[AssistantSerializer.CopyClient(33275)] = 106;
            sessionEnabled[AssistantSerializer.CopyClient(31882)] = 107;
            sessionEnabled[AssistantSerializer.CopyClient(32483)] = 108;
            // Third write with argument 32041. It holds 109 until the next write on the same
            // argument overwrites it.
            sessionEnabled[AssistantSerializer.CopyClient(32041)] = 109;
            sessionEnabled[AssistantSerializer.CopyClient(33388)] = 110;
            // Fourth write with argument 32041. This 111 is replaced immediately by 112 on the
            // following statement.
            sessionEnabled[AssistantSerializer.CopyClient(32041)] = 111;
            // Fifth write with argument 32041. Because it directly follows the previous one, the
            // value 111 is never visible between the two writes once the method is running
            // normally.
            sessionEnabled[AssistantSerializer.CopyClient(32041)] = 112;
            sessionEnabled[AssistantSerializer.CopyClient(31526)] = 113;
            sessionEnabled[AssistantSerializer.CopyClient(31031)] = 114;
            sessionEnabled[AssistantSerializer.CopyClient(31830)] = 115;
            sessionEnabled[AssistantSerializer.CopyClient(32108)] = 116;
            // Sixth write with argument 32041. The value 117 lasts only until the final write on
            // that argument sets 125.
            sessionEnabled[AssistantSerializer.CopyClient(32041)] = 117;
            sessionEnabled[AssistantSerializer.CopyClient(31948)] = 118;
            sessionEnabled[AssistantSerializer.CopyClient(32416)] = 119;
            sessionEnabled[AssistantSerializer.CopyClient(32272)] = 120;
            sessionEnabled[AssistantSerializer.CopyClient(32636)] = 121;
            sessionEnabled[AssistantSerializer.CopyClient(33740)] = 122;
            sessionEnabled[AssistantSerializer.CopyClient(31909)] = 123;
            sessionEnabled[AssistantSerializer.CopyClient(32561)] = 124;
            // Last write with argument 32041, so 125 is the value left for that key when the
            // method finishes. Moving any of the earlier 32041 statements below this one would
            // change which value survives.
            sessionEnabled[AssistantSerializer.CopyClient(32041)] = 125;
            sessionEnabled[AssistantSerializer.CopyClient(33853)] = 126;
            sessionEnabled[AssistantSerializer.CopyClient(33369)] = 127;
            sessionEnabled[AssistantSerializer.CopyClient(31691)] = 128;
            sessionEnabled[AssistantSerializer.CopyClient(31712)] = 129;
            sessionEnabled[AssistantSerializer.CopyClient(31721)] = 130;
            sessionEnabled[AssistantSerializer.CopyClient(31790)] = 131;
            sessionEnabled[AssistantSerializer.CopyClient(31755)] = 132;
            sessionEnabled[AssistantSerializer.CopyClient(32741)] = 133;
            sessionEnabled[AssistantSerializer.CopyClient(31775)] = 134;
            sessionEnabled[AssistantSerializer.CopyClient(32326)] = 135;
            sessionEnabled[AssistantSerializer.CopyClient(32917)] = 136;
            sessionEnabled[AssistantSerializer.CopyClient(32434)] = 137;
            sessionEnabled[AssistantSerializer.CopyClient(31855)] = 138;
            sessionEnabled[AssistantSerializer.CopyClient(32610)] = 139;
            // Second write with argument 31129. With a repeatable CopyClient, this 140 replaces
            // the 13 set near the top of the method. No key is then left with the value 13.
            sessionEnabled[AssistantSerializer.CopyClient(31129)] = 140;
            sessionEnabled[AssistantSerializer.CopyClient(32834)] = 141;
            sessionEnabled[AssistantSerializer.CopyClient(32283)] = 142;
            sessionEnabled[AssistantSerializer.CopyClient(32760)] = 143;
            sessionEnabled[AssistantSerializer.CopyClient(32677)] = 144;
            sessionEnabled[AssistantSerializer.CopyClient(32811)] = 145;
            sessionEnabled[AssistantSerializer.CopyClient(32890)] = 146;
            sessionEnabled[AssistantSerializer.CopyClient(32240)] = 147;
            sessionEnabled[AssistantSerializer.CopyClient(32631)] = 148;
            sessionEnabled[AssistantSerializer.CopyClient(32022)] = 149;
            sessionEnabled[AssistantSerializer.CopyClient(31993)] = 150;
            sessionEnabled[AssistantSerializer.CopyClient(32352)] = 151;
            sessionEnabled[AssistantSerializer.CopyClient(32587)] = 152;
            sessionEnabled[AssistantSerializer.CopyClient(32488)] = 153;
            sessionEnabled[AssistantSerializer.CopyClient(32135)] = 154;
            sessionEnabled[AssistantSerializer.CopyClient(32707)] = 155;
            sessionEnabled[AssistantSerializer.CopyClient(32662)] = 156;
            sessionEnabled[AssistantSerializer.CopyClient(32784)] = 157;
            sessionEnabled[AssistantSerializer.CopyClient(32204)] = 158;
            sessionEnabled[AssistantSerializer.CopyClient(32991)] = 159;
            sessionEnabled[AssistantSerializer.CopyClient(32936)] = 160;
            sessionEnabled[AssistantSerializer.CopyClient(32949)] = 161;
            sessionEnabled[AssistantSerializer.CopyClient(33015)] = 162;
            sessionEnabled[AssistantSerializer.CopyClient(32972)] = 163;
            sessionEnabled[AssistantSerializer.CopyClient(33004)] = 164;
            sessionEnabled[AssistantSerializer.CopyClient(32429)] = 165;
            sessionEnabled[AssistantSerializer.CopyClient(33028)] = 166;
            sessionEnabled[AssistantSerializer.CopyClient(33100)] = 167;
            sessionEnabled[AssistantSerializer.CopyClient(33045)] = 168;
            sessionEnabled[AssistantSerializer.CopyClient(33058)] = 169;
            sessionEnabled[AssistantSerializer.CopyClient(33081)] = 170;
            sessionEnabled[AssistantSerializer.CopyClient(33168)] = 171;
            sessionEnabled[AssistantSerializer.CopyClient(33113)] = 172;
            sessionEnabled[AssistantSerializer.CopyClient(33126)] = 173;
            sessionEnabled[AssistantSerializer.CopyClient(33149)] = 174;
            sessionEnabled[AssistantSerializer.CopyClient(32655)] = 175;
            sessionEnabled[AssistantSerializer.CopyClient(33181)] = 176;
            sessionEnabled[AssistantSerializer.CopyClient(33249)] = 177;
            sessionEnabled[AssistantSerializer.CopyClient(33194)] = 178;
            sessionEnabled[AssistantSerializer.CopyClient(33207)] = 179;
            sessionEnabled[AssistantSerializer.CopyClient(33262)] = 180;
            sessionEnabled[AssistantSerializer.CopyClient(33230)] = 181;
            sessionEnabled[AssistantSerializer.CopyClient(32873)] = 182;
            sessionEnabled[AssistantSerializer.CopyClient(32470)] = 183;
            sessionEnabled[AssistantSerializer.CopyClient(33343)] = 184;
            sessionEnabled[AssistantSerializer.CopyClient(33288)] = 185;
            sessionEnabled[AssistantSerializer.CopyClient(33301)] = 186;
            sessionEnabled[AssistantSerializer.CopyClient(33324)] = 187;
            sessionEnabled[AssistantSerializer.CopyClient(33356)] = 188;
            sessionEnabled[AssistantSerializer.CopyClient(32696)] = 189;
            sessionEnabled[AssistantSerializer.CopyClient(32566)] = 190;
            sessionEnabled[AssistantSerializer.CopyClient(33456)] = 191;
            sessionEnabled[AssistantSerializer.CopyClient(33401)] = 192;
            sessionEnabled[AssistantSerializer.CopyClient(33414)] = 193;
            sessionEnabled[AssistantSerializer.CopyClient(33480)] = 194;
            sessionEnabled[AssistantSerializer.CopyClient(33437)] = 195;
            sessionEnabled[AssistantSerializer.CopyClient(33469)] = 196;
            sessionEnabled[AssistantSerializer.CopyClient(32513)] = 197;
            sessionEnabled[AssistantSerializer.CopyClient(33493)] = 198;
            sessionEnabled[AssistantSerializer.CopyClient(33565)] = 199;
            sessionEnabled[AssistantSerializer.CopyClient(33510)] = 200;
            sessionEnabled[AssistantSerializer.CopyClient(33523)] = 201;
            sessionEnabled[AssistantSerializer.CopyClient(33546)] = 202;
            sessionEnabled[AssistantSerializer.CopyClient(33633)] = 203;
            sessionEnabled[AssistantSerializer.CopyClient(33578)] = 204;
            sessionEnabled[AssistantSerializer.CopyClient(33591)] = 205;
            sessionEnabled[AssistantSerializer.CopyClient(33614)] = 206;
            sessionEnabled[AssistantSerializer.CopyClient(32866)] = 207;
            sessionEnabled[AssistantSerializer.CopyClient(33646)] = 208;
            sessionEnabled[AssistantSerializer.CopyClient(33714)] = 209;
            sessionEnabled[AssistantSerializer.CopyClient(33659)] = 210;
            sessionEnabled[AssistantSerializer.CopyClient(33672)] = 211;
            sessionEnabled[AssistantSerializer.CopyClient(33727)] = 212;
            sessionEnabled[AssistantSerializer.CopyClient(33695)] = 213;
            sessionEnabled[AssistantSerializer.CopyClient(32728)] = 214;
            sessionEnabled[AssistantSerializer.CopyClient(32548)] = 215;
            sessionEnabled[AssistantSerializer.CopyClient(33808)] = 216;
            sessionEnabled[AssistantSerializer.CopyClient(33753)] = 217;
            sessionEnabled[AssistantSerializer.CopyClient(33766)] = 218;
            sessionEnabled[AssistantSerializer.CopyClient(33789)] = 219;
            sessionEnabled[AssistantSerializer.CopyClient(33821)] = 220;
            sessionEnabled[AssistantSerializer.CopyClient(32773)] = 221;
            // Last entry: the literals run from 0 to 222 with no gaps across 223 statements. The
            // dictionary holds one entry for each distinct key, carrying the value of the last
            // write to that key. The field has referenced this same dictionary since the start of
            // the method.
            sessionEnabled[AssistantSerializer.CopyClient(33834)] = 222;
        }
    }
}
