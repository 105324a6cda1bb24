/*
 * Fills the static field outputMap with a fixed table from strings to integers. ChangeServer, the
 * only method shown, replaces the field with a new Dictionary<string, int>. It then writes 223
 * entries in a fixed order. Each key is the string AssistantSerializer.CopyClient returns for an
 * integer argument, and each value is a literal that counts up from 0 to 222. Every write goes
 * through the indexer, so a key produced more than once keeps the value of its last write, and the
 * order of writes decides the result for repeated keys.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class TeltanexEditor : OptionsScope
    {
        /// <summary>
        /// Builds the whole table on each call and takes no parameters and returns nothing, so its
        /// only effect is the new contents of outputMap. Code that looks up these keys in outputMap
        /// depends on this method having run first, because nothing here fills the table on demand.
        /// </summary>
        private static void ChangeServer()
        {
            // The new dictionary replaces the old one before any entry is written, so entries from
            // a previous call are dropped rather than merged. No comparer is passed, so the
            // default string comparison applies: keys match ordinally and case-sensitively, and
            // strings that differ only in letter case are separate keys.
            outputMap = new Dictionary<string, int>();
            // Writes use the indexer, not Add, so a repeated key overwrites the earlier value
            // instead of throwing ArgumentException. A null key from CopyClient would throw
            // ArgumentNullException. outputMap would then keep pointing at the partly filled
            // dictionary, because the assignment above has already happened.
            outputMap[AssistantSerializer.CopyClient(30922)] = 0;
            outputMap[AssistantSerializer.CopyClient(30933)] = 1;
            outputMap[AssistantSerializer.CopyClient(30946)] = 2;
            outputMap[AssistantSerializer.CopyClient(30963)] = 3;
            outputMap[AssistantSerializer.CopyClient(30984)] = 4;
            outputMap[AssistantSerializer.CopyClient(30997)] = 5;
            outputMap[AssistantSerializer.CopyClient(31012)] = 6;
            // The argument 31807 breaks the rising run of its neighbours, but the value 7 comes
            // from this write's place in the sequence, not from the size of the argument. An
            // argument's magnitude therefore says nothing about the integer its key receives.
            outputMap[AssistantSerializer.CopyClient(31807)] = 7;
            outputMap[AssistantSerializer.CopyClient(31052)] = 8;
            outputMap[AssistantSerializer.CopyClient(31071)] = 9;
            outputMap[AssistantSerializer.CopyClient(31092)] = 10;
            outputMap[AssistantSerializer.CopyClient(31109)] = 11;
            outputMap[AssistantSerializer.CopyClient(31118)] = 12;
            // The argument 31129 is passed again later with value 140. If CopyClient returns equal
            // strings for equal arguments, that later write replaces this 13, and a lookup of the
            // key gives 140.
            outputMap[AssistantSerializer.CopyClient(31129)] = 13;
            outputMap[AssistantSerializer.CopyClient(31142)] = 14;
            outputMap[AssistantSerializer.CopyClient(31155)] = 15;
            outputMap[AssistantSerializer.CopyClient(31166)] = 16;
            outputMap[AssistantSerializer.CopyClient(31175)] = 17;
            outputMap[AssistantSerializer.CopyClient(31182)] = 18;
            outputMap[AssistantSerializer.CopyClient(31189)] = 19;
            outputMap[AssistantSerializer.CopyClient(31200)] = 20;
            outputMap[AssistantSerializer.CopyClient(31209)] = 21;
            outputMap[AssistantSerializer.CopyClient(31218)] = 22;
            outputMap[AssistantSerializer.CopyClient(31225)] = 23;
            outputMap[AssistantSerializer.CopyClient(31236)] = 24;
            outputMap[AssistantSerializer.CopyClient(31247)] = 25;
            outputMap[AssistantSerializer.CopyClient(31256)] = 26;
            outputMap[AssistantSerializer.CopyClient(31267)] = 27;
            outputMap[AssistantSerializer.CopyClient(31286)] = 28;
            outputMap[AssistantSerializer.CopyClient(31295)] = 29;
            outputMap[AssistantSerializer.CopyClient(31306)] = 30;
            outputMap[AssistantSerializer.CopyClient(31321)] = 31;
            outputMap[AssistantSerializer.CopyClient(31338)] = 32;
            // From value 33 onward the arguments mostly rise in steps of 3 while the values rise
            // by 1. The two sequences are independent, so editing one argument changes only that
            // entry's key and leaves every value untouched.
            outputMap[AssistantSerializer.CopyClient(31343)] = 33;
            outputMap[AssistantSerializer.CopyClient(31346)] = 34;
            outputMap[AssistantSerializer.CopyClient(31349)] = 35;
            outputMap[AssistantSerializer.CopyClient(31352)] = 36;
            outputMap[AssistantSerializer.CopyClient(31355)] = 37;
            outputMap[AssistantSerializer.CopyClient(31358)] = 38;
            outputMap[AssistantSerializer.CopyClient(31361)] = 39;
            // The argument 166 lies far below the surrounding arguments, yet it gets no special
            // handling: its string becomes a key with value 40 like any other entry.
            outputMap[AssistantSerializer.CopyClient(166)] = 40;
            outputMap[AssistantSerializer.CopyClient(31364)] = 41;
            outputMap[AssistantSerializer.CopyClient(31367)] = 42;
            outputMap[AssistantSerializer.CopyClient(31370)] = 43;
            outputMap[AssistantSerializer.CopyClient(31373)] = 44;
            outputMap[AssistantSerializer.CopyClient(31376)] = 45;
            outputMap[AssistantSerializer.CopyClient(31379)] = 46;
            outputMap[AssistantSerializer.CopyClient(31382)] = 47;
            outputMap[AssistantSerializer.CopyClient(31385)] = 48;
            outputMap[AssistantSerializer.CopyClient(31388)] = 49;
            outputMap[AssistantSerializer.CopyClient(31391)] = 50;
            outputMap[AssistantSerializer.CopyClient(31394)] = 51;
            outputMap[AssistantSerializer.CopyClient(31397)] = 52;
            outputMap[AssistantSerializer.CopyClient(31400)] = 53;
            // As with 166 above, the small argument 163 is an ordinary entry, here given value 54.
            outputMap[AssistantSerializer.CopyClient(163)] = 54;
            outputMap[AssistantSerializer.CopyClient(31403)] = 55;
            outputMap[AssistantSerializer.CopyClient(31406)] = 56;
            outputMap[AssistantSerializer.CopyClient(31409)] = 57;
            outputMap[AssistantSerializer.CopyClient(31412)] = 58;
            outputMap[AssistantSerializer.CopyClient(31415)] = 59;
            outputMap[AssistantSerializer.CopyClient(31438)] = 60;
            outputMap[AssistantSerializer.CopyClient(31457)] = 61;
            outputMap[AssistantSerializer.CopyClient(31482)] = 62;
            outputMap[AssistantSerializer.CopyClient(31505)] = 63;
            // From about here the arguments stop following a regular step and jump around, for
            // example 32229 for 64 and then 31545 for 65. The values still follow write order.
            outputMap[AssistantSerializer.CopyClient(32229)] = 64;
            outputMap[AssistantSerializer.CopyClient(31545)] = 65;
            outputMap[AssistantSerializer.CopyClient(31548)] = 66;
            outputMap[AssistantSerializer.CopyClient(31551)] = 67;
            outputMap[AssistantSerializer.CopyClient(31554)] = 68;
            outputMap[AssistantSerializer.CopyClient(31557)] = 69;
            outputMap[AssistantSerializer.CopyClient(31560)] = 70;
            outputMap[AssistantSerializer.CopyClient(31563)] = 71;
            outputMap[AssistantSerializer.CopyClient(31566)] = 72;
            outputMap[AssistantSerializer.CopyClient(31569)] = 73;
            outputMap[AssistantSerializer.CopyClient(31572)] = 74;
            outputMap[AssistantSerializer.CopyClient(31575)] = 75;
            outputMap[AssistantSerializer.CopyClient(31578)] = 76;
            outputMap[AssistantSerializer.CopyClient(31581)] = 77;
            outputMap[AssistantSerializer.CopyClient(31584)] = 78;
            outputMap[AssistantSerializer.CopyClient(31587)] = 79;
            outputMap[AssistantSerializer.CopyClient(31590)] = 80;
            outputMap[AssistantSerializer.CopyClient(31593)] = 81;
            outputMap[AssistantSerializer.CopyClient(31596)] = 82;
            outputMap[AssistantSerializer.CopyClient(31599)] = 83;
            outputMap[AssistantSerializer.CopyClient(31602)] = 84;
            outputMap[AssistantSerializer.CopyClient(31605)] = 85;
            outputMap[AssistantSerializer.CopyClient(31608)] = 86;
            outputMap[AssistantSerializer.CopyClient(31611)] = 87;
            outputMap[AssistantSerializer.CopyClient(31614)] = 88;
            outputMap[AssistantSerializer.CopyClient(31617)] = 89;
            outputMap[AssistantSerializer.CopyClient(31620)] = 90;
            outputMap[AssistantSerializer.CopyClient(31623)] = 91;
            outputMap[AssistantSerializer.CopyClient(31642)] = 92;
            outputMap[AssistantSerializer.CopyClient(31649)] = 93;
            outputMap[AssistantSerializer.CopyClient(31670)] = 94;
            // The argument 32041 is passed seven times, with values 95, 97, 109, 111, 112, 117 and
            // 125. If equal arguments give equal strings, each write replaces the previous one, so
            // the key ends with 125. The values 95, 97, 109, 111, 112 and 117 then cannot be
            // reached through that key.
            outputMap[AssistantSerializer.CopyClient(32041)] = 95;
            // 38015 is the largest argument in the list. Like the rest it is an ordinary key, and
            // its value is 96 only because of where the write sits.
            outputMap[AssistantSerializer.CopyClient(38015)] = 96;
            outputMap[AssistantSerializer.CopyClient(32041)] = 97;
            outputMap[AssistantSerializer.CopyClient(32054)] = 98;
            outputMap[AssistantSerializer.CopyClient(31762)] = 99;
            outputMap[AssistantSerializer.CopyClient(32083)] = 100;
            outputMap[AssistantSerializer.CopyClient(32164)] = 101;
            outputMap[AssistantSerializer.CopyClient(31961)] = 102;
            outputMap[AssistantSerializer.CopyClient(31974)] = 103;
            outputMap[AssistantSerializer.CopyClient(32251)] = 104;
            outputMap[AssistantSerializer.CopyClient(32181)] = 105;
            outputMap[AssistantSerializer.CopyClient(33275)] = 106;
            outputMap[AssistantSerializer.CopyClient(31882)] = 107;
            outputMap[AssistantSerializer.CopyClient(32483)] = 108;
            outputMap[AssistantSerializer.CopyClient(32041)] = 109;
            outputMap[AssistantSerializer.CopyClient(33388)] = 110;
            outputMap[AssistantSerializer.CopyClient(32041)] = 111;
            outputMap[AssistantSerializer.CopyClient(32041)] = 112;
            outputMap[AssistantSerializer.CopyClient(31526)] = 113;
            outputMap[AssistantSerializer.CopyClient(31031)] = 114;
            outputMap[AssistantSerializer.CopyClient(31830)] = 115;
            outputMap[AssistantSerializer.CopyClient(32108)] = 116;
            outputMap[AssistantSerializer.CopyClient(32041)] = 117;
            outputMap[AssistantSerializer.CopyClient(31948)] = 118;
            outputMap[AssistantSerializer.CopyClient(32416)] = 119;
            outputMap[AssistantSerializer.CopyClient(32272)] = 120;
            outputMap[AssistantSerializer.CopyClient(32636)] = 121;
            outputMap[AssistantSerializer.CopyClient(33740)] = 122;
            outputMap[AssistantSerializer.CopyClient(31909)] = 123;
            outputMap[AssistantSerializer.CopyClient(32561)] = 124;
            // This is the last write for 32041, so the 125 it stores is the value that key keeps
            // when the method returns.
            outputMap[AssistantSerializer.CopyClient(32041)] = 125;
            outputMap[AssistantSerializer.CopyClient(33853)] = 126;
            outputMap[AssistantSerializer.CopyClient(33369)] = 127;
            outputMap[AssistantSerializer.CopyClient(31691)] = 128;
            outputMap[AssistantSerializer.CopyClient(31712)] = 129;
            outputMap[AssistantSerializer.CopyClient(31721)] = 130;
            outputMap[AssistantSerializer.CopyClient(31790)] = 131;
            outputMap[AssistantSerializer.CopyClient(31755)] = 132;
            outputMap[AssistantSerializer.CopyClient(32741)] = 133;
            outputMap[AssistantSerializer.CopyClient(31775)] = 134;
            outputMap[AssistantSerializer.CopyClient(32326)] = 135;
            outputMap[AssistantSerializer.CopyClient(32917)] = 136;
            outputMap[AssistantSerializer.CopyClient(32434)] = 137;
            outputMap[AssistantSerializer.CopyClient(31855)] = 138;
            outputMap[AssistantSerializer.CopyClient(32610)] = 139;
            // This is the second write for 31129. It comes after the earlier write of 13, so 140
            // is the value kept for that key.
            outputMap[AssistantSerializer.CopyClient(31129)] = 140;
            outputMap[AssistantSerializer.CopyClient(32834)] = 141;
            outputMap[AssistantSerializer.CopyClient(32283)] = 142;
            outputMap[AssistantSerializer.CopyClient(32760)] = 143;
            outputMap[AssistantSerializer.CopyClient(32677)] = 144;
            outputMap[AssistantSerializer.CopyClient(32811)] = 145;
            outputMap[AssistantSerializer.CopyClient(32890)] = 146;
            outputMap[AssistantSerializer.CopyClient(32240)] = 147;
            outputMap[AssistantSerializer.CopyClient(32631)] = 148;
            // Arguments in this block are unsorted, and every write stands alone. Reordering
            // writes changes the result only where two writes produce the same key, and then the
            // later one wins.
            outputMap[AssistantSerializer.CopyClient(32022)] = 149;
            outputMap[AssistantSerializer.CopyClient(31993)] = 150;
            outputMap[AssistantSerializer.CopyClient(32352)] = 151;
            outputMap[AssistantSerializer.CopyClient(32587)] = 152;
            outputMap[AssistantSerializer.CopyClient(32488)] = 153;
            outputMap[AssistantSerializer.CopyClient(32135)] = 154;
            outputMap[AssistantSerializer.CopyClient(32707)] = 155;
            outputMap[AssistantSerializer.CopyClient(32662)] = 156;
            outputMap[AssistantSerializer.CopyClient(32784)] = 157;
            outputMap[AssistantSerializer.CopyClient(32204)] = 158;
            outputMap[AssistantSerializer.CopyClient(32991)] = 159;
            outputMap[AssistantSerializer.CopyClient(32936)] = 160;
            outputMap[AssistantSerializer.CopyClient(32949)] = 161;
            outputMap[AssistantSerializer.CopyClient(33015)] = 162;
            outputMap[AssistantSerializer.CopyClient(32972)] = 163;
            outputMap[AssistantSerializer.CopyClient(33004)] = 164;
            outputMap[AssistantSerializer.CopyClient(32429)] = 165;
            outputMap[AssistantSerializer.CopyClient(33028)] = 166;
            outputMap[AssistantSerializer.CopyClient(33100)] = 167;
            outputMap[AssistantSerializer.CopyClient(33045)] = 168;
            outputMap[AssistantSerializer.CopyClient(33058)] = 169;
            outputMap[AssistantSerializer.CopyClient(33081)] = 170;
            outputMap[AssistantSerializer.CopyClient(33168)] = 171;
            outputMap[AssistantSerializer.CopyClient(33113)] = 172;
            outputMap[AssistantSerializer.CopyClient(33126)] = 173;
            outputMap[AssistantSerializer.CopyClient(33149)] = 174;
            outputMap[AssistantSerializer.CopyClient(32655)] = 175;
            outputMap[AssistantSerializer.CopyClient(33181)] = 176;
            outputMap[AssistantSerializer.CopyClient(33249)] = 177;
            outputMap[AssistantSerializer.CopyClient(33194)] = 178;
            outputMap[AssistantSerializer.CopyClient(33207)] = 179;
            outputMap[AssistantSerializer.CopyClient(33262)] = 180;
            outputMap[AssistantSerializer.CopyClient(33230)] = 181;
            outputMap[AssistantSerializer.CopyClient(32873)] = 182;
            outputMap[AssistantSerializer.CopyClient(32470)] = 183;
            outputMap[AssistantSerializer.CopyClient(33343)] = 184;
            outputMap[AssistantSerializer.CopyClient(33288)] = 185;
            outputMap[AssistantSerializer.CopyClient(33301)] = 186;
            outputMap[AssistantSerializer.CopyClient(33324)] = 187;
            outputMap[AssistantSerializer.CopyClient(33356)] = 188;
            // Each value from 0 to 222 is written exactly once. Two different keys never receive
            // the same integer here, although the dictionary itself would allow that.
            outputMap[AssistantSerializer.CopyClient(32696)] = 189;
            outputMap[AssistantSerializer.CopyClient(32566)] = 190;
            outputMap[AssistantSerializer.CopyClient(33456)] = 191;
            outputMap[AssistantSerializer.CopyClient(33401)] = 192;
            outputMap[AssistantSerializer.CopyClient(33414)] = 193;
            outputMap[AssistantSerializer.CopyClient(33480)] = 194;
            outputMap[AssistantSerializer.CopyClient(33437)] = 195;
            outputMap[AssistantSerializer.CopyClient(33469)] = 196;
            outputMap[AssistantSerializer.CopyClient(32513)] = 197;
            outputMap[AssistantSerializer.CopyClient(33493)] = 198;
            outputMap[AssistantSerializer.CopyClient(33565)] = 199;
            outputMap[AssistantSerializer.CopyClient(33510)] = 200;
            outputMap[AssistantSerializer.CopyClient(33523)] = 201;
            outputMap[AssistantSerializer.CopyClient(33546)] = 202;
            outputMap[AssistantSerializer.CopyClient(33633)] = 203;
            outputMap[AssistantSerializer.CopyClient(33578)] = 204;
            outputMap[AssistantSerializer.CopyClient(33591)] = 205;
            outputMap[AssistantSerializer.CopyClient(33614)] = 206;
            outputMap[AssistantSerializer.CopyClient(32866)] = 207;
            outputMap[AssistantSerializer.CopyClient(33646)] = 208;
            outputMap[AssistantSerializer.CopyClient(33714)] = 209;
            outputMap[AssistantSerializer.CopyClient(33659)] = 210;
            outputMap[AssistantSerializer.CopyClient(33672)] = 211;
            outputMap[AssistantSerializer.CopyClient(33727)] = 212;
            outputMap[AssistantSerializer.CopyClient(33695)] = 213;
            outputMap[AssistantSerializer.CopyClient(32728)] = 214;
            outputMap[AssistantSerializer.CopyClient(32548)] = 215;
            outputMap[AssistantSerializer.CopyClient(33808)] = 216;
            outputMap[AssistantSerializer.CopyClient(33753)] = 217;
            outputMap[AssistantSerializer.CopyClient(33766)] = 218;
            outputMap[AssistantSerializer.CopyClient(33789)] = 219;
            outputMap[AssistantSerializer.CopyClient(33821)] = 220;
            outputMap[AssistantSerializer.CopyClient(32773)] = 221;
            // This final entry makes 223 writes in all. The dictionary's Count can be smaller,
            // because repeated keys share one entry. Counting the six extra writes for 32041 and
            // the one extra for 31129, Count is at most 223 − 7 = 216, and it is lower still if
            // CopyClient returns equal strings for any other pair of arguments. A new entry
            // appended here with the next value, 223, would extend the run without disturbing
            // existing values.
            outputMap[AssistantSerializer.CopyClient(33834)] = 222;
        }
    }
}
