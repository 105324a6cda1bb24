/*
 * Builds a static lookup table that maps strings, each produced by AssistantSerializer.CopyClient
 * from an integer argument, to consecutive integer codes from 0 to 222. UpdateMemory does all the
 * work. It replaces containerInitialized with a new Dictionary<string, int> and then fills it with
 * one indexer assignment per code, in ascending code order. The key text only exists at run time,
 * so a code can be reached only by looking up the exact string that CopyClient returns. Repeated
 * arguments, and any arguments that yield equal strings, leave fewer entries than assignments, and
 * the later code wins.
 */
namespace MivaFen.Render.Xamarin.Android {
    using System.Collections.Generic;
    using System.Resources;

    internal partial class TeltanexEditor : OptionsScope {
        /// <summary>
        /// Takes no input and returns nothing, and its only effect is rebuilding the shared static
        /// map. Each call discards the previous dictionary and builds a fresh one, which has the
        /// same content as long as CopyClient returns the same strings for the same arguments. Code
        /// that kept a reference to the old dictionary still reads the old object, not the new one.
        /// The field is static, so there is one table for the type rather than one per
        /// TeltanexEditor instance.
        /// </summary>
        private static void UpdateMemory() {
            // The field is pointed at the new, empty dictionary before any entry is added, so
            // until the last line runs it holds a partly filled map, and a full lookup is only
            // possible after this method returns. No comparer is passed, so keys use default
            // string equality, which is ordinal and case-sensitive: two strings that differ only
            // in letter case become separate entries.
            containerInitialized = new Dictionary<string, int>();
            // Every line uses the indexer rather than Add, so a key that is already present is
            // overwritten instead of raising ArgumentException. A null key would still make the
            // indexer throw ArgumentNullException and stop the fill partway, leaving every later
            // code missing. Codes start at 0 here and rise by one per line. The CopyClient
            // argument only supplies the key text and has no arithmetic link to the code stored
            // with it.
            containerInitialized[AssistantSerializer.CopyClient(30922)] = 0;
            containerInitialized[AssistantSerializer.CopyClient(30933)] = 1;
            containerInitialized[AssistantSerializer.CopyClient(30946)] = 2;
            containerInitialized[AssistantSerializer.CopyClient(30963)] = 3;
            containerInitialized[AssistantSerializer.CopyClient(30984)] = 4;
            containerInitialized[AssistantSerializer.CopyClient(30997)] = 5;
            containerInitialized[AssistantSerializer.CopyClient(31012)] = 6;
            // The arguments mostly rise (30922, 30933, 30946 and so on) but not strictly: 31807
            // sits here between 31012 and 31052. Argument order has no effect on the result. Only
            // the pairing of each argument with the code on the same line matters, so moving lines
            // is harmless unless two of them produce the same key.
            containerInitialized[AssistantSerializer.CopyClient(31807)] = 7;
            containerInitialized[AssistantSerializer.CopyClient(31052)] = 8;
            containerInitialized[AssistantSerializer.CopyClient(31071)] = 9;
            containerInitialized[AssistantSerializer.CopyClient(31092)] = 10;
            containerInitialized[AssistantSerializer.CopyClient(31109)] = 11;
            containerInitialized[AssistantSerializer.CopyClient(31118)] = 12;
            containerInitialized[AssistantSerializer.CopyClient(31129)] = 13;
            containerInitialized[AssistantSerializer.CopyClient(31142)] = 14;
            containerInitialized[AssistantSerializer.CopyClient(31155)] = 15;
            containerInitialized[AssistantSerializer.CopyClient(31166)] = 16;
            containerInitialized[AssistantSerializer.CopyClient(31175)] = 17;
            containerInitialized[AssistantSerializer.CopyClient(31182)] = 18;
            containerInitialized[AssistantSerializer.CopyClient(31189)] = 19;
            containerInitialized[AssistantSerializer.CopyClient(31200)] = 20;
            containerInitialized[AssistantSerializer.CopyClient(31209)] = 21;
            containerInitialized[AssistantSerializer.CopyClient(31218)] = 22;
            containerInitialized[AssistantSerializer.CopyClient(31225)] = 23;
            containerInitialized[AssistantSerializer.CopyClient(31236)] = 24;
            containerInitialized[AssistantSerializer.CopyClient(31247)] = 25;
            containerInitialized[AssistantSerializer.CopyClient(31256)] = 26;
            containerInitialized[AssistantSerializer.CopyClient(31267)] = 27;
            containerInitialized[AssistantSerializer.CopyClient(31286)] = 28;
            containerInitialized[AssistantSerializer.CopyClient(31295)] = 29;
            containerInitialized[AssistantSerializer.CopyClient(31306)] = 30;
            containerInitialized[AssistantSerializer.CopyClient(31321)] = 31;
            containerInitialized[AssistantSerializer.CopyClient(31338)] = 32;
            containerInitialized[AssistantSerializer.CopyClient(31343)] = 33;
            containerInitialized[AssistantSerializer.CopyClient(31346)] = 34;
            containerInitialized[AssistantSerializer.CopyClient(31349)] = 35;
            containerInitialized[AssistantSerializer.CopyClient(31352)] = 36;
            containerInitialized[AssistantSerializer.CopyClient(31355)] = 37;
            containerInitialized[AssistantSerializer.CopyClient(31358)] = 38;
            containerInitialized[AssistantSerializer.CopyClient(31361)] = 39;
            // A much smaller argument, 166, appears among the 313xx ones. It still adds one more
            // key, mapped to the next code in sequence, 40.
            containerInitialized[AssistantSerializer.CopyClient(166)] = 40;
            containerInitialized[AssistantSerializer.CopyClient(31364)] = 41;
            containerInitialized[AssistantSerializer.CopyClient(31367)] = 42;
            containerInitialized[AssistantSerializer.CopyClient(31370)] = 43;
            containerInitialized[AssistantSerializer.CopyClient(31373)] = 44;
            containerInitialized[AssistantSerializer.CopyClient(31376)] = 45;
            containerInitialized[AssistantSerializer.CopyClient(31379)] = 46;
            containerInitialized[AssistantSerializer.CopyClient(31382)] = 47;
            containerInitialized[AssistantSerializer.CopyClient(31385)] = 48;
            containerInitialized[AssistantSerializer.CopyClient(31388)] = 49;
            containerInitialized[AssistantSerializer.CopyClient(31391)] = 50;
            containerInitialized[AssistantSerializer.CopyClient(31394)] = 51;
            containerInitialized[AssistantSerializer.CopyClient(31397)] = 52;
            containerInitialized[AssistantSerializer.CopyClient(31400)] = 53;
            // Likewise 163 breaks the run of arguments here, and its key gets code 54 with no
            // other effect on the sequence.
            containerInitialized[AssistantSerializer.CopyClient(163)] = 54;
            containerInitialized[AssistantSerializer.CopyClient(31403)] = 55;
            containerInitialized[AssistantSerializer.CopyClient(31406)] = 56;
            containerInitialized[AssistantSerializer.CopyClient(31409)] = 57;
            containerInitialized[AssistantSerializer.CopyClient(31412)] = 58;
            containerInitialized[AssistantSerializer.CopyClient(31415)] = 59;
            containerInitialized[AssistantSerializer.CopyClient(31438)] = 60;
            containerInitialized[AssistantSerializer.CopyClient(31457)] = 61;
            containerInitialized[AssistantSerializer.CopyClient(31482)] = 62;
            containerInitialized[AssistantSerializer.CopyClient(31505)] = 63;
            // The arguments jump from 31505 to 32229 and then drop back to 31545. Code 64 is
            // stored just as it would be for an argument that fitted the run.
            containerInitialized[AssistantSerializer.CopyClient(32229)] = 64;
            containerInitialized[AssistantSerializer.CopyClient(31545)] = 65;
            containerInitialized[AssistantSerializer.CopyClient(31548)] = 66;
            containerInitialized[AssistantSerializer.CopyClient(31551)] = 67;
            containerInitialized[AssistantSerializer.CopyClient(31554)] = 68;
            containerInitialized[AssistantSerializer.CopyClient(31557)] = 69;
            containerInitialized[AssistantSerializer.CopyClient(31560)] = 70;
            containerInitialized[AssistantSerializer.CopyClient(31563)] = 71;
            containerInitialized[AssistantSerializer.CopyClient(31566)] = 72;
            containerInitialized[AssistantSerializer.CopyClient(31569)] = 73;
            containerInitialized[AssistantSerializer.CopyClient(31572)] = 74;
            containerInitialized[AssistantSerializer.CopyClient(31575)] = 75;
            containerInitialized[AssistantSerializer.CopyClient(31578)] = 76;
            containerInitialized[AssistantSerializer.CopyClient(31581)] = 77;
            containerInitialized[AssistantSerializer.CopyClient(31584)] = 78;
            containerInitialized[AssistantSerializer.CopyClient(31587)] = 79;
            containerInitialized[AssistantSerializer.CopyClient(31590)] = 80;
            containerInitialized[AssistantSerializer.CopyClient(31593)] = 81;
            containerInitialized[AssistantSerializer.CopyClient(31596)] = 82;
            containerInitialized[AssistantSerializer.CopyClient(31599)] = 83;
            containerInitialized[AssistantSerializer.CopyClient(31602)] = 84;
            containerInitialized[AssistantSerializer.CopyClient(31605)] = 85;
            containerInitialized[AssistantSerializer.CopyClient(31608)] = 86;
            containerInitialized[AssistantSerializer.CopyClient(31611)] = 87;
            containerInitialized[AssistantSerializer.CopyClient(31614)] = 88;
            containerInitialized[AssistantSerializer.CopyClient(31617)] = 89;
            containerInitialized[AssistantSerializer.CopyClient(31620)] = 90;
            containerInitialized[AssistantSerializer.CopyClient(31623)] = 91;
            containerInitialized[AssistantSerializer.CopyClient(31642)] = 92;
            containerInitialized[AssistantSerializer.CopyClient(31649)] = 93;
            containerInitialized[AssistantSerializer.CopyClient(31670)] = 94;
            // CopyClient(32041) first appears here with code 95. It comes back for codes 97, 109,
            // 111, 112, 117 and 125. If equal arguments give equal strings, each repeat overwrites
            // the previous value, so after the method finishes a lookup of that string yields 125.
            // Codes 95, 97, 109, 111, 112 and 117 then cannot be reached through this key at all.
            containerInitialized[AssistantSerializer.CopyClient(32041)] = 95;
            // 38015 is the largest argument in the table and occurs only once. No later line
            // writes the same argument, so its key keeps code 96.
            containerInitialized[AssistantSerializer.CopyClient(38015)] = 96;
            // Second use of argument 32041. Code 97 replaces the 95 written two lines earlier, and
            // the number of entries does not grow.
            containerInitialized[AssistantSerializer.CopyClient(32041)] = 97;
            containerInitialized[AssistantSerializer.CopyClient(32054)] = 98;
            containerInitialized[AssistantSerializer.CopyClient(31762)] = 99;
            containerInitialized[AssistantSerializer.CopyClient(32083)] = 100;
            containerInitialized[AssistantSerializer.CopyClient(32164)] = 101;
            containerInitialized[AssistantSerializer.CopyClient(31961)] = 102;
            containerInitialized[AssistantSerializer.CopyClient(31974)] = 103;
            containerInitialized[AssistantSerializer.CopyClient(32251)] = 104;
            containerInitialized[AssistantSerializer.CopyClient(32181)] = 105;
            containerInitialized[AssistantSerializer.CopyClient(33275)] = 106;
            containerInitialized[AssistantSerializer.CopyClient(31882)] = 107;
            containerInitialized[AssistantSerializer.CopyClient(32483)] = 108;
            // Third use of 32041. The stored value moves from 97 to 109 and is replaced again
            // further down by 111, 112, 117 and finally 125.
            containerInitialized[AssistantSerializer.CopyClient(32041)] = 109;
            containerInitialized[AssistantSerializer.CopyClient(33388)] = 110;
            containerInitialized[AssistantSerializer.CopyClient(32041)] = 111;
            containerInitialized[AssistantSerializer.CopyClient(32041)] = 112;
            // From here the codes keep rising by one while the arguments jump around with no
            // order, for example 31526, then 31031, then 31830. The finished map depends only on
            // the pairs, not on this order.
            containerInitialized[AssistantSerializer.CopyClient(31526)] = 113;
            containerInitialized[AssistantSerializer.CopyClient(31031)] = 114;
            containerInitialized[AssistantSerializer.CopyClient(31830)] = 115;
            containerInitialized[AssistantSerializer.CopyClient(32108)] = 116;
            containerInitialized[AssistantSerializer.CopyClient(32041)] = 117;
            containerInitialized[AssistantSerializer.CopyClient(31948)] = 118;
            containerInitialized[AssistantSerializer.CopyClient(32416)] = 119;
            containerInitialized[AssistantSerializer.CopyClient(32272)] = 120;
            containerInitialized[AssistantSerializer.CopyClient(32636)] = 121;
            containerInitialized[AssistantSerializer.CopyClient(33740)] = 122;
            containerInitialized[AssistantSerializer.CopyClient(31909)] = 123;
            containerInitialized[AssistantSerializer.CopyClient(32561)] = 124;
            containerInitialized[AssistantSerializer.CopyClient(32041)] = 125;
            containerInitialized[AssistantSerializer.CopyClient(33853)] = 126;
            containerInitialized[AssistantSerializer.CopyClient(33369)] = 127;
            containerInitialized[AssistantSerializer.CopyClient(31691)] = 128;
            containerInitialized[AssistantSerializer.CopyClient(31712)] = 129;
            containerInitialized[AssistantSerializer.CopyClient(31721)] = 130;
            containerInitialized[AssistantSerializer.CopyClient(31790)] = 131;
            containerInitialized[AssistantSerializer.CopyClient(31755)] = 132;
            containerInitialized[AssistantSerializer.CopyClient(32741)] = 133;
            containerInitialized[AssistantSerializer.CopyClient(31775)] = 134;
            containerInitialized[AssistantSerializer.CopyClient(32326)] = 135;
            containerInitialized[AssistantSerializer.CopyClient(32917)] = 136;
            containerInitialized[AssistantSerializer.CopyClient(32434)] = 137;
            containerInitialized[AssistantSerializer.CopyClient(31855)] = 138;
            containerInitialized[AssistantSerializer.CopyClient(32610)] = 139;
            // Argument 31129 was already used for code 13. This line replaces that value with 140,
            // so the key ends up mapped to 140 and code 13 has no key of its own.
            containerInitialized[AssistantSerializer.CopyClient(31129)] = 140;
            containerInitialized[AssistantSerializer.CopyClient(32834)] = 141;
            containerInitialized[AssistantSerializer.CopyClient(32283)] = 142;
            containerInitialized[AssistantSerializer.CopyClient(32760)] = 143;
            containerInitialized[AssistantSerializer.CopyClient(32677)] = 144;
            containerInitialized[AssistantSerializer.CopyClient(32811)] = 145;
            containerInitialized[AssistantSerializer.CopyClient(32890)] = 146;
            containerInitialized[AssistantSerializer.CopyClient(32240)] = 147;
            containerInitialized[AssistantSerializer.CopyClient(32631)] = 148;
            containerInitialized[AssistantSerializer.CopyClient(32022)] = 149;
            containerInitialized[AssistantSerializer.CopyClient(31993)] = 150;
            containerInitialized[AssistantSerializer.CopyClient(32352)] = 151;
            containerInitialized[AssistantSerializer.CopyClient(32587)] = 152;
            containerInitialized[AssistantSerializer.CopyClient(32488)] = 153;
            containerInitialized[AssistantSerializer.CopyClient(32135)] = 154;
            containerInitialized[AssistantSerializer.CopyClient(32707)] = 155;
            containerInitialized[AssistantSerializer.CopyClient(32662)] = 156;
            containerInitialized[AssistantSerializer.CopyClient(32784)] = 157;
            containerInitialized[AssistantSerializer.CopyClient(32204)] = 158;
            containerInitialized[AssistantSerializer.CopyClient(32991)] = 159;
            containerInitialized[AssistantSerializer.CopyClient(32936)] = 160;
            containerInitialized[AssistantSerializer.CopyClient(32949)] = 161;
            containerInitialized[AssistantSerializer.CopyClient(33015)] = 162;
            containerInitialized[AssistantSerializer.CopyClient(32972)] = 163;
            containerInitialized[AssistantSerializer.CopyClient(33004)] = 164;
            containerInitialized[AssistantSerializer.CopyClient(32429)] = 165;
            containerInitialized[AssistantSerializer.CopyClient(33028)] = 166;
            containerInitialized[AssistantSerializer.CopyClient(33100)] = 167;
            containerInitialized[AssistantSerializer.CopyClient(33045)] = 168;
            containerInitialized[AssistantSerializer.CopyClient(33058)] = 169;
            containerInitialized[AssistantSerializer.CopyClient(33081)] = 170;
            containerInitialized[AssistantSerializer.CopyClient(33168)] = 171;
            containerInitialized[AssistantSerializer.CopyClient(33113)] = 172;
            containerInitialized[AssistantSerializer.CopyClient(33126)] = 173;
            containerInitialized[AssistantSerializer.CopyClient(33149)] = 174;
            containerInitialized[AssistantSerializer.CopyClient(32655)] = 175;
            containerInitialized[AssistantSerializer.CopyClient(33181)] = 176;
            containerInitialized[AssistantSerializer.CopyClient(33249)] = 177;
            containerInitialized[AssistantSerializer.CopyClient(33194)] = 178;
            containerInitialized[AssistantSerializer.CopyClient(33207)] = 179;
            containerInitialized[AssistantSerializer.CopyClient(33262)] = 180;
            containerInitialized[AssistantSerializer.CopyClient(33230)] = 181;
            containerInitialized[AssistantSerializer.CopyClient(32873)] = 182;
            containerInitialized[AssistantSerializer.CopyClient(32470)] = 183;
            containerInitialized[AssistantSerializer.CopyClient(33343)] = 184;
            containerInitialized[AssistantSerializer.CopyClient(33288)] = 185;
            containerInitialized[AssistantSerializer.CopyClient(33301)] = 186;
            containerInitialized[AssistantSerializer.CopyClient(33324)] = 187;
            containerInitialized[AssistantSerializer.CopyClient(33356)] = 188;
            containerInitialized[AssistantSerializer.CopyClient(32696)] = 189;
            containerInitialized[AssistantSerializer.CopyClient(32566)] = 190;
            containerInitialized[AssistantSerializer.CopyClient(33456)] = 191;
            containerInitialized[AssistantSerializer.CopyClient(33401)] = 192;
            containerInitialized[AssistantSerializer.CopyClient(33414)] = 193;
            containerInitialized[AssistantSerializer.CopyClient(33480)] = 194;
            containerInitialized[AssistantSerializer.CopyClient(33437)] = 195;
            containerInitialized[AssistantSerializer.CopyClient(33469)] = 196;
            containerInitialized[AssistantSerializer.CopyClient(32513)] = 197;
            containerInitialized[AssistantSerializer.CopyClient(33493)] = 198;
            containerInitialized[AssistantSerializer.CopyClient(33565)] = 199;
            containerInitialized[AssistantSerializer.CopyClient(33510)] = 200;
            containerInitialized[AssistantSerializer.CopyClient(33523)] = 201;
            containerInitialized[AssistantSerializer.CopyClient(33546)] = 202;
            containerInitialized[AssistantSerializer.CopyClient(33633)] = 203;
            containerInitialized[AssistantSerializer.CopyClient(33578)] = 204;
            containerInitialized[AssistantSerializer.CopyClient(33591)] = 205;
            containerInitialized[AssistantSerializer.CopyClient(33614)] = 206;
            containerInitialized[AssistantSerializer.CopyClient(32866)] = 207;
            containerInitialized[AssistantSerializer.CopyClient(33646)] = 208;
            containerInitialized[AssistantSerializer.CopyClient(33714)] = 209;
            containerInitialized[AssistantSerializer.CopyClient(33659)] = 210;
            containerInitialized[AssistantSerializer.CopyClient(33672)] = 211;
            containerInitialized[AssistantSerializer.CopyClient(33727)] = 212;
            containerInitialized[AssistantSerializer.CopyClient(33695)] = 213;
            containerInitialized[AssistantSerializer.CopyClient(32728)] = 214;
            containerInitialized[AssistantSerializer.CopyClient(32548)] = 215;
            containerInitialized[AssistantSerializer.CopyClient(33808)] = 216;
            containerInitialized[AssistantSerializer.CopyClient(33753)] = 217;
            containerInitialized[AssistantSerializer.CopyClient(33766)] = 218;
            containerInitialized[AssistantSerializer.CopyClient(33789)] = 219;
            containerInitialized[AssistantSerializer.CopyClient(33821)] = 220;
            containerInitialized[AssistantSerializer.CopyClient(32773)] = 221;
            // Last assignment. 222 is the highest code, so there are 223 assignments in all. The
            // repeats above add six extra uses of 32041 and one of 31129, so if equal arguments
            // give equal strings, at most 216 distinct keys remain, and fewer if other arguments
            // also give equal strings. A code lost to an overwrite is never returned by a lookup.
            // Reading a string that is not a key through the indexer throws KeyNotFoundException,
            // while TryGetValue returns false.
            containerInitialized[AssistantSerializer.CopyClient(33834)] = 222;
        }
    }
}
