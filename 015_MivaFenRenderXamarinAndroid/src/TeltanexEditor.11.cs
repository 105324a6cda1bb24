/*
 * Builds a static lookup table that turns strings into small integer codes. FindMemory puts a
 * fresh Dictionary<string, int> into the static field queryInstance. It then makes 223 indexer
 * assignments, in order. Each key is the string AssistantSerializer.CopyClient returns for an
 * integer argument, and each value is the next code from 0 to 222. The arguments are neither
 * sorted nor unique, so a code follows from its place in this list, not from the argument. Any
 * later assignment to an existing key replaces the earlier value rather than throwing.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class TeltanexEditor : OptionsScope
    {
        /// <summary>
        /// Takes no input and returns nothing; the whole result is the new dictionary left in
        /// queryInstance. Each call builds a new dictionary and assigns it. Code that kept a
        /// reference to the previous dictionary still sees the old object, while reads through
        /// queryInstance see the new one. Calling it twice is harmless apart from the rebuild cost,
        /// because the same assignments run again on a fresh, empty dictionary.
        /// </summary>
        private static void FindMemory()
        {
            // The field is assigned here, before any entry is added, so queryInstance is visible
            // and empty from this point. If CopyClient or the indexer throws partway through, the
            // field keeps a partly filled table holding only the codes assigned so far. No
            // capacity is passed, so the dictionary grows as entries arrive. Keys use the default
            // string comparer, which is ordinal and case-sensitive, so strings that differ only in
            // case are separate keys.
            queryInstance = new System.Collections.Generic.Dictionary<string, int>();
            // Every line uses the indexer setter rather than Add. The setter inserts a missing key
            // or overwrites an existing one, and never throws on a duplicate. A null key from
            // CopyClient would make the setter throw ArgumentNullException, leaving the partial
            // table described above. Values start at 0 and rise by exactly one per line.
            queryInstance[AssistantSerializer.CopyClient(30922)] = 0;
            queryInstance[AssistantSerializer.CopyClient(30933)] = 1;
            queryInstance[AssistantSerializer.CopyClient(30946)] = 2;
            queryInstance[AssistantSerializer.CopyClient(30963)] = 3;
            queryInstance[AssistantSerializer.CopyClient(30984)] = 4;
            queryInstance[AssistantSerializer.CopyClient(30997)] = 5;
            queryInstance[AssistantSerializer.CopyClient(31012)] = 6;
            // The argument here breaks the rising run of its neighbours, but the code still
            // follows line order. For example, 31012 maps to 6, 31807 maps to 7, and 31052 maps to
            // 8. So sorting or renumbering these lines changes which string gets which code.
            queryInstance[AssistantSerializer.CopyClient(31807)] = 7;
            queryInstance[AssistantSerializer.CopyClient(31052)] = 8;
            queryInstance[AssistantSerializer.CopyClient(31071)] = 9;
            queryInstance[AssistantSerializer.CopyClient(31092)] = 10;
            queryInstance[AssistantSerializer.CopyClient(31109)] = 11;
            queryInstance[AssistantSerializer.CopyClient(31118)] = 12;
            queryInstance[AssistantSerializer.CopyClient(31129)] = 13;
            queryInstance[AssistantSerializer.CopyClient(31142)] = 14;
            queryInstance[AssistantSerializer.CopyClient(31155)] = 15;
            queryInstance[AssistantSerializer.CopyClient(31166)] = 16;
            queryInstance[AssistantSerializer.CopyClient(31175)] = 17;
            queryInstance[AssistantSerializer.CopyClient(31182)] = 18;
            queryInstance[AssistantSerializer.CopyClient(31189)] = 19;
            queryInstance[AssistantSerializer.CopyClient(31200)] = 20;
            queryInstance[AssistantSerializer.CopyClient(31209)] = 21;
            queryInstance[AssistantSerializer.CopyClient(31218)] = 22;
            queryInstance[AssistantSerializer.CopyClient(31225)] = 23;
            queryInstance[AssistantSerializer.CopyClient(31236)] = 24;
            queryInstance[AssistantSerializer.CopyClient(31247)] = 25;
            queryInstance[AssistantSerializer.CopyClient(31256)] = 26;
            queryInstance[AssistantSerializer.CopyClient(31267)] = 27;
            queryInstance[AssistantSerializer.CopyClient(31286)] = 28;
            queryInstance[AssistantSerializer.CopyClient(31295)] = 29;
            queryInstance[AssistantSerializer.CopyClient(31306)] = 30;
            queryInstance[AssistantSerializer.CopyClient(31321)] = 31;
            queryInstance[AssistantSerializer.CopyClient(31338)] = 32;
            // From here the arguments step by 3 for a stretch, but the spacing changes elsewhere
            // in the list. There is no formula from argument to code, and a lookup has to go
            // through the built dictionary.
            queryInstance[AssistantSerializer.CopyClient(31343)] = 33;
            queryInstance[AssistantSerializer.CopyClient(31346)] = 34;
            queryInstance[AssistantSerializer.CopyClient(31349)] = 35;
            queryInstance[AssistantSerializer.CopyClient(31352)] = 36;
            queryInstance[AssistantSerializer.CopyClient(31355)] = 37;
            queryInstance[AssistantSerializer.CopyClient(31358)] = 38;
            queryInstance[AssistantSerializer.CopyClient(31361)] = 39;
            // An argument far below its neighbours is treated like any other. Its string simply
            // becomes the key for code 40.
            queryInstance[AssistantSerializer.CopyClient(166)] = 40;
            queryInstance[AssistantSerializer.CopyClient(31364)] = 41;
            queryInstance[AssistantSerializer.CopyClient(31367)] = 42;
            queryInstance[AssistantSerializer.CopyClient(31370)] = 43;
            queryInstance[AssistantSerializer.CopyClient(31373)] = 44;
            queryInstance[AssistantSerializer.CopyClient(31376)] = 45;
            queryInstance[AssistantSerializer.CopyClient(31379)] = 46;
            queryInstance[AssistantSerializer.CopyClient(31382)] = 47;
            queryInstance[AssistantSerializer.CopyClient(31385)] = 48;
            queryInstance[AssistantSerializer.CopyClient(31388)] = 49;
            queryInstance[AssistantSerializer.CopyClient(31391)] = 50;
            queryInstance[AssistantSerializer.CopyClient(31394)] = 51;
            queryInstance[AssistantSerializer.CopyClient(31397)] = 52;
            queryInstance[AssistantSerializer.CopyClient(31400)] = 53;
            // As with the earlier small argument, this key gets the next code in sequence, 54. Its
            // out-of-range argument has no effect on the numbering.
            queryInstance[AssistantSerializer.CopyClient(163)] = 54;
            queryInstance[AssistantSerializer.CopyClient(31403)] = 55;
            queryInstance[AssistantSerializer.CopyClient(31406)] = 56;
            queryInstance[AssistantSerializer.CopyClient(31409)] = 57;
            queryInstance[AssistantSerializer.CopyClient(31412)] = 58;
            queryInstance[AssistantSerializer.CopyClient(31415)] = 59;
            queryInstance[AssistantSerializer.CopyClient(31438)] = 60;
            queryInstance[AssistantSerializer.CopyClient(31457)] = 61;
            queryInstance[AssistantSerializer.CopyClient(31482)] = 62;
            queryInstance[AssistantSerializer.CopyClient(31505)] = 63;
            queryInstance[AssistantSerializer.CopyClient(32229)] = 64;
            queryInstance[AssistantSerializer.CopyClient(31545)] = 65;
            queryInstance[AssistantSerializer.CopyClient(31548)] = 66;
            queryInstance[AssistantSerializer.CopyClient(31551)] = 67;
            queryInstance[AssistantSerializer.CopyClient(31554)] = 68;
            queryInstance[AssistantSerializer.CopyClient(31557)] = 69;
            queryInstance[AssistantSerializer.CopyClient(31560)] = 70;
            queryInstance[AssistantSerializer.CopyClient(31563)] = 71;
            queryInstance[AssistantSerializer.CopyClient(31566)] = 72;
            queryInstance[AssistantSerializer.CopyClient(31569)] = 73;
            queryInstance[AssistantSerializer.CopyClient(31572)] = 74;
            queryInstance[AssistantSerializer.CopyClient(31575)] = 75;
            queryInstance[AssistantSerializer.CopyClient(31578)] = 76;
            queryInstance[AssistantSerializer.CopyClient(31581)] = 77;
            queryInstance[AssistantSerializer.CopyClient(31584)] = 78;
            queryInstance[AssistantSerializer.CopyClient(31587)] = 79;
            queryInstance[AssistantSerializer.CopyClient(31590)] = 80;
            queryInstance[AssistantSerializer.CopyClient(31593)] = 81;
            queryInstance[AssistantSerializer.CopyClient(31596)] = 82;
            queryInstance[AssistantSerializer.CopyClient(31599)] = 83;
            queryInstance[AssistantSerializer.CopyClient(31602)] = 84;
            queryInstance[AssistantSerializer.CopyClient(31605)] = 85;
            queryInstance[AssistantSerializer.CopyClient(31608)] = 86;
            queryInstance[AssistantSerializer.CopyClient(31611)] = 87;
            queryInstance[AssistantSerializer.CopyClient(31614)] = 88;
            queryInstance[AssistantSerializer.CopyClient(31617)] = 89;
            queryInstance[AssistantSerializer.CopyClient(31620)] = 90;
            queryInstance[AssistantSerializer.CopyClient(31623)] = 91;
            queryInstance[AssistantSerializer.CopyClient(31642)] = 92;
            queryInstance[AssistantSerializer.CopyClient(31649)] = 93;
            queryInstance[AssistantSerializer.CopyClient(31670)] = 94;
            // This is the first of seven assignments that pass 32041, here and at codes 97, 109,
            // 111, 112, 117 and 125. If CopyClient returns equal strings for equal arguments, each
            // later line overwrites this one. Tracing it through: the key holds 95, then 97, 109,
            // 111, 112, 117, and finally 125.
            queryInstance[AssistantSerializer.CopyClient(32041)] = 95;
            queryInstance[AssistantSerializer.CopyClient(38015)] = 96;
            // This is the second use of 32041. Under the same assumption, the value 95 just stored
            // for this key is replaced by 97. No key from these calls keeps code 95 once the
            // method ends.
            queryInstance[AssistantSerializer.CopyClient(32041)] = 97;
            queryInstance[AssistantSerializer.CopyClient(32054)] = 98;
            queryInstance[AssistantSerializer.CopyClient(31762)] = 99;
            queryInstance[AssistantSerializer.CopyClient(32083)] = 100;
            queryInstance[AssistantSerializer.CopyClient(32164)] = 101;
            queryInstance[AssistantSerializer.CopyClient(31961)] = 102;
            queryInstance[AssistantSerializer.CopyClient(31974)] = 103;
            queryInstance[AssistantSerializer.CopyClient(32251)] = 104;
            queryInstance[AssistantSerializer.CopyClient(32181)] = 105;
            queryInstance[AssistantSerializer.CopyClient(33275)] = 106;
            queryInstance[AssistantSerializer.CopyClient(31882)] = 107;
            queryInstance[AssistantSerializer.CopyClient(32483)] = 108;
            // This is another overwrite of the 32041 key, setting 109. The value is temporary,
            // because three more assignments to the same argument follow.
            queryInstance[AssistantSerializer.CopyClient(32041)] = 109;
            queryInstance[AssistantSerializer.CopyClient(33388)] = 110;
            // This sets the 32041 key to 111. Together with the next line, it is two writes in a
            // row to the same argument, so 111 is replaced at once.
            queryInstance[AssistantSerializer.CopyClient(32041)] = 111;
            // Here the 32041 key holds 112 until the assignment at code 117 replaces it.
            queryInstance[AssistantSerializer.CopyClient(32041)] = 112;
            queryInstance[AssistantSerializer.CopyClient(31526)] = 113;
            queryInstance[AssistantSerializer.CopyClient(31031)] = 114;
            queryInstance[AssistantSerializer.CopyClient(31830)] = 115;
            queryInstance[AssistantSerializer.CopyClient(32108)] = 116;
            // This is the sixth write with argument 32041, setting 117. Only the one at code 125
            // comes after it.
            queryInstance[AssistantSerializer.CopyClient(32041)] = 117;
            queryInstance[AssistantSerializer.CopyClient(31948)] = 118;
            queryInstance[AssistantSerializer.CopyClient(32416)] = 119;
            queryInstance[AssistantSerializer.CopyClient(32272)] = 120;
            queryInstance[AssistantSerializer.CopyClient(32636)] = 121;
            queryInstance[AssistantSerializer.CopyClient(33740)] = 122;
            queryInstance[AssistantSerializer.CopyClient(31909)] = 123;
            queryInstance[AssistantSerializer.CopyClient(32561)] = 124;
            // This is the last assignment with argument 32041, so 125 is the value that survives
            // for that key. Codes 95, 97, 109, 111, 112 and 117 are assigned but cannot be reached
            // through that key after the method returns. Lookups of the resulting string return
            // 125.
            queryInstance[AssistantSerializer.CopyClient(32041)] = 125;
            queryInstance[AssistantSerializer.CopyClient(33853)] = 126;
            queryInstance[AssistantSerializer.CopyClient(33369)] = 127;
            // From here to the end, each argument appears only once in this method. Codes 128
            // through 222 are therefore not overwritten by a later line, unless two different
            // arguments make CopyClient return equal strings.
            queryInstance[AssistantSerializer.CopyClient(31691)] = 128;
            queryInstance[AssistantSerializer.CopyClient(31712)] = 129;
            queryInstance[AssistantSerializer.CopyClient(31721)] = 130;
            queryInstance[AssistantSerializer.CopyClient(31790)] = 131;
            queryInstance[AssistantSerializer.CopyClient(31755)] = 132;
            queryInstance[AssistantSerializer.CopyClient(32741)] = 133;
            queryInstance[AssistantSerializer.CopyClient(31775)] = 134;
            queryInstance[AssistantSerializer.CopyClient(32326)] = 135;
            queryInstance[AssistantSerializer.CopyClient(32917)] = 136;
            queryInstance[AssistantSerializer.CopyClient(32434)] = 137;
            queryInstance[AssistantSerializer.CopyClient(31855)] = 138;
            // Arguments 32610 and 32631, used at codes 139 and 148, are close together but
            // distinct. They are separate keys as long as their strings differ.
            queryInstance[AssistantSerializer.CopyClient(32610)] = 139;
            queryInstance[AssistantSerializer.CopyClient(32855)] = 140;
            queryInstance[AssistantSerializer.CopyClient(32834)] = 141;
            queryInstance[AssistantSerializer.CopyClient(32283)] = 142;
            queryInstance[AssistantSerializer.CopyClient(32760)] = 143;
            queryInstance[AssistantSerializer.CopyClient(32677)] = 144;
            queryInstance[AssistantSerializer.CopyClient(32811)] = 145;
            queryInstance[AssistantSerializer.CopyClient(32890)] = 146;
            queryInstance[AssistantSerializer.CopyClient(32240)] = 147;
            queryInstance[AssistantSerializer.CopyClient(32631)] = 148;
            queryInstance[AssistantSerializer.CopyClient(32022)] = 149;
            queryInstance[AssistantSerializer.CopyClient(31993)] = 150;
            queryInstance[AssistantSerializer.CopyClient(32352)] = 151;
            queryInstance[AssistantSerializer.CopyClient(32587)] = 152;
            queryInstance[AssistantSerializer.CopyClient(32488)] = 153;
            queryInstance[AssistantSerializer.CopyClient(32135)] = 154;
            queryInstance[AssistantSerializer.CopyClient(32707)] = 155;
            queryInstance[AssistantSerializer.CopyClient(32662)] = 156;
            queryInstance[AssistantSerializer.CopyClient(32784)] = 157;
            queryInstance[AssistantSerializer.CopyClient(32204)] = 158;
            queryInstance[AssistantSerializer.CopyClient(32991)] = 159;
            queryInstance[AssistantSerializer.CopyClient(32936)] = 160;
            queryInstance[AssistantSerializer.CopyClient(32949)] = 161;
            queryInstance[AssistantSerializer.CopyClient(33015)] = 162;
            queryInstance[AssistantSerializer.CopyClient(32972)] = 163;
            queryInstance[AssistantSerializer.CopyClient(33004)] = 164;
            queryInstance[AssistantSerializer.CopyClient(32429)] = 165;
            queryInstance[AssistantSerializer.CopyClient(33028)] = 166;
            queryInstance[AssistantSerializer.CopyClient(33100)] = 167;
            queryInstance[AssistantSerializer.CopyClient(33045)] = 168;
            queryInstance[AssistantSerializer.CopyClient(33058)] = 169;
            queryInstance[AssistantSerializer.CopyClient(33081)] = 170;
            queryInstance[AssistantSerializer.CopyClient(33168)] = 171;
            queryInstance[AssistantSerializer.CopyClient(33113)] = 172;
            queryInstance[AssistantSerializer.CopyClient(33126)] = 173;
            queryInstance[AssistantSerializer.CopyClient(33149)] = 174;
            queryInstance[AssistantSerializer.CopyClient(32655)] = 175;
            queryInstance[AssistantSerializer.CopyClient(33181)] = 176;
            queryInstance[AssistantSerializer.CopyClient(33249)] = 177;
            queryInstance[AssistantSerializer.CopyClient(33194)] = 178;
            queryInstance[AssistantSerializer.CopyClient(33207)] = 179;
            queryInstance[AssistantSerializer.CopyClient(33262)] = 180;
            queryInstance[AssistantSerializer.CopyClient(33230)] = 181;
            queryInstance[AssistantSerializer.CopyClient(32873)] = 182;
            queryInstance[AssistantSerializer.CopyClient(32470)] = 183;
            queryInstance[AssistantSerializer.CopyClient(33343)] = 184;
            queryInstance[AssistantSerializer.CopyClient(33288)] = 185;
            queryInstance[AssistantSerializer.CopyClient(33301)] = 186;
            queryInstance[AssistantSerializer.CopyClient(33324)] = 187;
            queryInstance[AssistantSerializer.CopyClient(33356)] = 188;
            queryInstance[AssistantSerializer.CopyClient(32696)] = 189;
            queryInstance[AssistantSerializer.CopyClient(32566)] = 190;
            queryInstance[AssistantSerializer.CopyClient(33456)] = 191;
            queryInstance[AssistantSerializer.CopyClient(33401)] = 192;
            queryInstance[AssistantSerializer.CopyClient(33414)] = 193;
            queryInstance[AssistantSerializer.CopyClient(33480)] = 194;
            queryInstance[AssistantSerializer.CopyClient(33437)] = 195;
            queryInstance[AssistantSerializer.CopyClient(33469)] = 196;
            queryInstance[AssistantSerializer.CopyClient(32513)] = 197;
            queryInstance[AssistantSerializer.CopyClient(33493)] = 198;
            queryInstance[AssistantSerializer.CopyClient(33565)] = 199;
            queryInstance[AssistantSerializer.CopyClient(33510)] = 200;
            queryInstance[AssistantSerializer.CopyClient(33523)] = 201;
            queryInstance[AssistantSerializer.CopyClient(33546)] = 202;
            queryInstance[AssistantSerializer.CopyClient(33633)] = 203;
            queryInstance[AssistantSerializer.CopyClient(33578)] = 204;
            queryInstance[AssistantSerializer.CopyClient(33591)] = 205;
            queryInstance[AssistantSerializer.CopyClient(33614)] = 206;
            queryInstance[AssistantSerializer.CopyClient(32866)] = 207;
            queryInstance[AssistantSerializer.CopyClient(33646)] = 208;
            queryInstance[AssistantSerializer.CopyClient(33714)] = 209;
            queryInstance[AssistantSerializer.CopyClient(33659)] = 210;
            queryInstance[AssistantSerializer.CopyClient(33672)] = 211;
            queryInstance[AssistantSerializer.CopyClient(33727)] = 212;
            queryInstance[AssistantSerializer.CopyClient(33695)] = 213;
            queryInstance[AssistantSerializer.CopyClient(32728)] = 214;
            queryInstance[AssistantSerializer.CopyClient(32548)] = 215;
            queryInstance[AssistantSerializer.CopyClient(33808)] = 216;
            queryInstance[AssistantSerializer.CopyClient(33753)] = 217;
            queryInstance[AssistantSerializer.CopyClient(33766)] = 218;
            queryInstance[AssistantSerializer.CopyClient(33789)] = 219;
            queryInstance[AssistantSerializer.CopyClient(33821)] = 220;
            queryInstance[AssistantSerializer.CopyClient(32773)] = 221;
            // This is the final and highest code, 222. After this line the dictionary holds at
            // most 223 entries. If CopyClient is deterministic, the six repeats of 32041 reduce
            // that to at most 217, so Count is not a reliable way to find the highest code.
            // Callers that treat codes as indexes must allow values up to 222.
            queryInstance[AssistantSerializer.CopyClient(33834)] = 222;
        }
    }
}
