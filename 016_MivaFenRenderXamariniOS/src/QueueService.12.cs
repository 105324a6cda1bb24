/*
 * Builds a static lookup table that maps strings to integer codes. Each key is whatever
 * SymbolLoader.DisableDevice returns for a fixed integer argument, and each value is the position
 * of that call in the sequence, running from 0 to 222. JoinView throws away any earlier table and
 * fills a new one from scratch, so the field holds null until the method first runs. Because the
 * entries are written through the indexer, a key that comes up again quietly replaces its earlier
 * code instead of throwing.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    partial class QueueService : PaneService
    {
        /// <summary>
        /// Shared by every QueueService instance because it is static. It stays null until JoinView
        /// has run at least once. The default string comparer is used, so keys match only by exact,
        /// case-sensitive ordinal equality. A reader that uses the indexer gets
        /// KeyNotFoundException for a key that is not present, while TryGetValue returns false
        /// instead.
        /// </summary>
        private static Dictionary<string, int> addressCollection;
        /// <summary>
        /// Rebuilds addressCollection on every call and leaves no data from an earlier run behind.
        /// The assignments run in a fixed order, and that order matters: it decides the code each
        /// key gets and which of two equal keys wins. Nothing here locks the field, so two
        /// overlapping calls would each put their own new dictionary into it.
        /// </summary>
        private static  void JoinView()
        {
            // The new dictionary is stored in the static field before any entry goes in. If a
            // DisableDevice call throws, or returns null (the Dictionary indexer throws
            // ArgumentNullException for a null key), the field is left pointing at a partly filled
            // table.
            addressCollection = new Dictionary<string, int>();
            // The value is simply the index of this assignment in the sequence, not anything taken
            // from the argument. The first call gets 0, the next gets 1, and so on up to 222, so a
            // new entry added at the end would take 223 without renumbering any others.
            addressCollection[SymbolLoader.DisableDevice(30922)] = 0;
            addressCollection[SymbolLoader.DisableDevice(30933)] = 1;
            addressCollection[SymbolLoader.DisableDevice(30946)] = 2;
            addressCollection[SymbolLoader.DisableDevice(30963)] = 3;
            addressCollection[SymbolLoader.DisableDevice(30984)] = 4;
            addressCollection[SymbolLoader.DisableDevice(30997)] = 5;
            addressCollection[SymbolLoader.DisableDevice(31012)] = 6;
            // The arguments do not rise in step with the values; 31807 sits between 31012 and
            // 31052 here. A maintainer who reorders these lines by argument would change the code
            // stored for each key.
            addressCollection[SymbolLoader.DisableDevice(31807)] = 7;
            addressCollection[SymbolLoader.DisableDevice(31052)] = 8;
            addressCollection[SymbolLoader.DisableDevice(31071)] = 9;
            addressCollection[SymbolLoader.DisableDevice(31092)] = 10;
            addressCollection[SymbolLoader.DisableDevice(31109)] = 11;
            addressCollection[SymbolLoader.DisableDevice(31118)] = 12;
            // The argument 31129 is passed again later, for code 140. If both calls give back the
            // same string, that later write replaces this one, so the key ends up mapped to 140
            // and no key maps to 13.
            addressCollection[SymbolLoader.DisableDevice(31129)] = 13;
            addressCollection[SymbolLoader.DisableDevice(31142)] = 14;
            addressCollection[SymbolLoader.DisableDevice(31155)] = 15;
            addressCollection[SymbolLoader.DisableDevice(31166)] = 16;
            addressCollection[SymbolLoader.DisableDevice(31175)] = 17;
            addressCollection[SymbolLoader.DisableDevice(31182)] = 18;
            addressCollection[SymbolLoader.DisableDevice(31189)] = 19;
            addressCollection[SymbolLoader.DisableDevice(31200)] = 20;
            addressCollection[SymbolLoader.DisableDevice(31209)] = 21;
            addressCollection[SymbolLoader.DisableDevice(31218)] = 22;
            addressCollection[SymbolLoader.DisableDevice(31225)] = 23;
            addressCollection[SymbolLoader.DisableDevice(31236)] = 24;
            addressCollection[SymbolLoader.DisableDevice(31247)] = 25;
            addressCollection[SymbolLoader.DisableDevice(31256)] = 26;
            addressCollection[SymbolLoader.DisableDevice(31267)] = 27;
            addressCollection[SymbolLoader.DisableDevice(31286)] = 28;
            addressCollection[SymbolLoader.DisableDevice(31295)] = 29;
            addressCollection[SymbolLoader.DisableDevice(31306)] = 30;
            addressCollection[SymbolLoader.DisableDevice(31321)] = 31;
            addressCollection[SymbolLoader.DisableDevice(31338)] = 32;
            // From here on, most arguments rise in steps of three, while the codes still rise by
            // one per line.
            addressCollection[SymbolLoader.DisableDevice(31343)] = 33;
            addressCollection[SymbolLoader.DisableDevice(31346)] = 34;
            addressCollection[SymbolLoader.DisableDevice(31349)] = 35;
            addressCollection[SymbolLoader.DisableDevice(31352)] = 36;
            addressCollection[SymbolLoader.DisableDevice(31355)] = 37;
            addressCollection[SymbolLoader.DisableDevice(31358)] = 38;
            addressCollection[SymbolLoader.DisableDevice(31361)] = 39;
            // Some arguments are small numbers far outside the range of the nearby ones, as here
            // and for code 54. The code is still just this line's position in the sequence.
            addressCollection[SymbolLoader.DisableDevice(166)] = 40;
            addressCollection[SymbolLoader.DisableDevice(31364)] = 41;
            addressCollection[SymbolLoader.DisableDevice(31367)] = 42;
            addressCollection[SymbolLoader.DisableDevice(31370)] = 43;
            addressCollection[SymbolLoader.DisableDevice(31373)] = 44;
            addressCollection[SymbolLoader.DisableDevice(31376)] = 45;
            addressCollection[SymbolLoader.DisableDevice(31379)] = 46;
            addressCollection[SymbolLoader.DisableDevice(31382)] = 47;
            addressCollection[SymbolLoader.DisableDevice(31385)] = 48;
            addressCollection[SymbolLoader.DisableDevice(31388)] = 49;
            addressCollection[SymbolLoader.DisableDevice(31391)] = 50;
            addressCollection[SymbolLoader.DisableDevice(31394)] = 51;
            addressCollection[SymbolLoader.DisableDevice(31397)] = 52;
            addressCollection[SymbolLoader.DisableDevice(31400)] = 53;
            addressCollection[SymbolLoader.DisableDevice(163)] = 54;
            addressCollection[SymbolLoader.DisableDevice(31403)] = 55;
            addressCollection[SymbolLoader.DisableDevice(31406)] = 56;
            addressCollection[SymbolLoader.DisableDevice(31409)] = 57;
            addressCollection[SymbolLoader.DisableDevice(31412)] = 58;
            addressCollection[SymbolLoader.DisableDevice(31415)] = 59;
            addressCollection[SymbolLoader.DisableDevice(31438)] = 60;
            addressCollection[SymbolLoader.DisableDevice(31457)] = 61;
            addressCollection[SymbolLoader.DisableDevice(31482)] = 62;
            addressCollection[SymbolLoader.DisableDevice(31505)] = 63;
            // Again the argument breaks the running sequence. The code stays 64 whatever the
            // argument is, because codes come only from the order of the calls.
            addressCollection[SymbolLoader.DisableDevice(32229)] = 64;
            addressCollection[SymbolLoader.DisableDevice(31545)] = 65;
            addressCollection[SymbolLoader.DisableDevice(31548)] = 66;
            addressCollection[SymbolLoader.DisableDevice(31551)] = 67;
            addressCollection[SymbolLoader.DisableDevice(31554)] = 68;
            addressCollection[SymbolLoader.DisableDevice(31557)] = 69;
            addressCollection[SymbolLoader.DisableDevice(31560)] = 70;
            addressCollection[SymbolLoader.DisableDevice(31563)] = 71;
            addressCollection[SymbolLoader.DisableDevice(31566)] = 72;
            addressCollection[SymbolLoader.DisableDevice(31569)] = 73;
            addressCollection[SymbolLoader.DisableDevice(31572)] = 74;
            addressCollection[SymbolLoader.DisableDevice(31575)] = 75;
            addressCollection[SymbolLoader.DisableDevice(31578)] = 76;
            addressCollection[SymbolLoader.DisableDevice(31581)] = 77;
            addressCollection[SymbolLoader.DisableDevice(31584)] = 78;
            addressCollection[SymbolLoader.DisableDevice(31587)] = 79;
            addressCollection[SymbolLoader.DisableDevice(31590)] = 80;
            addressCollection[SymbolLoader.DisableDevice(31593)] = 81;
            addressCollection[SymbolLoader.DisableDevice(31596)] = 82;
            addressCollection[SymbolLoader.DisableDevice(31599)] = 83;
            addressCollection[SymbolLoader.DisableDevice(31602)] = 84;
            addressCollection[SymbolLoader.DisableDevice(31605)] = 85;
            addressCollection[SymbolLoader.DisableDevice(31608)] = 86;
            addressCollection[SymbolLoader.DisableDevice(31611)] = 87;
            addressCollection[SymbolLoader.DisableDevice(31614)] = 88;
            addressCollection[SymbolLoader.DisableDevice(31617)] = 89;
            addressCollection[SymbolLoader.DisableDevice(31620)] = 90;
            addressCollection[SymbolLoader.DisableDevice(31623)] = 91;
            addressCollection[SymbolLoader.DisableDevice(31642)] = 92;
            addressCollection[SymbolLoader.DisableDevice(31649)] = 93;
            addressCollection[SymbolLoader.DisableDevice(31670)] = 94;
            // 32041 is the argument that comes up most often: it is passed for codes 95, 97, 109,
            // 111, 112, 117 and 125. If every one of those calls returns the same string, each
            // write replaces the one before it, and only the last one, 125, is left in the table.
            addressCollection[SymbolLoader.DisableDevice(32041)] = 95;
            addressCollection[SymbolLoader.DisableDevice(38015)] = 96;
            // This is the second write with 32041. When the strings match, it replaces the 95
            // written two lines earlier.
            addressCollection[SymbolLoader.DisableDevice(32041)] = 97;
            addressCollection[SymbolLoader.DisableDevice(32054)] = 98;
            addressCollection[SymbolLoader.DisableDevice(31762)] = 99;
            addressCollection[SymbolLoader.DisableDevice(32083)] = 100;
            addressCollection[SymbolLoader.DisableDevice(32164)] = 101;
            addressCollection[SymbolLoader.DisableDevice(31961)] = 102;
            addressCollection[SymbolLoader.DisableDevice(31974)] = 103;
            addressCollection[SymbolLoader.DisableDevice(32251)] = 104;
            addressCollection[SymbolLoader.DisableDevice(32181)] = 105;
            addressCollection[SymbolLoader.DisableDevice(33275)] = 106;
            addressCollection[SymbolLoader.DisableDevice(31882)] = 107;
            addressCollection[SymbolLoader.DisableDevice(32483)] = 108;
            // This is another write with 32041. It overwrites 97 here, and is itself overwritten
            // by the writes for 111 and 112 just below.
            addressCollection[SymbolLoader.DisableDevice(32041)] = 109;
            addressCollection[SymbolLoader.DisableDevice(33388)] = 110;
            addressCollection[SymbolLoader.DisableDevice(32041)] = 111;
            addressCollection[SymbolLoader.DisableDevice(32041)] = 112;
            addressCollection[SymbolLoader.DisableDevice(31526)] = 113;
            addressCollection[SymbolLoader.DisableDevice(31031)] = 114;
            addressCollection[SymbolLoader.DisableDevice(31830)] = 115;
            addressCollection[SymbolLoader.DisableDevice(32108)] = 116;
            addressCollection[SymbolLoader.DisableDevice(32041)] = 117;
            addressCollection[SymbolLoader.DisableDevice(31948)] = 118;
            addressCollection[SymbolLoader.DisableDevice(32416)] = 119;
            addressCollection[SymbolLoader.DisableDevice(32272)] = 120;
            addressCollection[SymbolLoader.DisableDevice(32636)] = 121;
            addressCollection[SymbolLoader.DisableDevice(33740)] = 122;
            addressCollection[SymbolLoader.DisableDevice(31909)] = 123;
            addressCollection[SymbolLoader.DisableDevice(32561)] = 124;
            // This is the last use of 32041, so with matching strings the key keeps the value 125.
            // Then 95, 97, 109, 111, 112 and 117 are never returned for any key, and callers
            // should not expect every number from 0 to 222 to appear.
            addressCollection[SymbolLoader.DisableDevice(32041)] = 125;
            addressCollection[SymbolLoader.DisableDevice(33853)] = 126;
            addressCollection[SymbolLoader.DisableDevice(33369)] = 127;
            addressCollection[SymbolLoader.DisableDevice(31691)] = 128;
            addressCollection[SymbolLoader.DisableDevice(31712)] = 129;
            addressCollection[SymbolLoader.DisableDevice(31721)] = 130;
            addressCollection[SymbolLoader.DisableDevice(31790)] = 131;
            addressCollection[SymbolLoader.DisableDevice(31755)] = 132;
            addressCollection[SymbolLoader.DisableDevice(32741)] = 133;
            addressCollection[SymbolLoader.DisableDevice(31775)] = 134;
            addressCollection[SymbolLoader.DisableDevice(32326)] = 135;
            addressCollection[SymbolLoader.DisableDevice(32917)] = 136;
            addressCollection[SymbolLoader.DisableDevice(32434)] = 137;
            addressCollection[SymbolLoader.DisableDevice(31855)] = 138;
            addressCollection[SymbolLoader.DisableDevice(32610)] = 139;
            // This is the repeat of argument 31129 that was first used for code 13. Counting this
            // repeat and the six extra uses of 32041, the 223 writes leave 216 entries, as long as
            // no other calls return equal strings.
            addressCollection[SymbolLoader.DisableDevice(31129)] = 140;
            addressCollection[SymbolLoader.DisableDevice(32834)] = 141;
            addressCollection[SymbolLoader.DisableDevice(32283)] = 142;
            addressCollection[SymbolLoader.DisableDevice(32760)] = 143;
            addressCollection[SymbolLoader.DisableDevice(32677)] = 144;
            addressCollection[SymbolLoader.DisableDevice(32811)] = 145;
            addressCollection[SymbolLoader.DisableDevice(32890)] = 146;
            addressCollection[SymbolLoader.DisableDevice(32240)] = 147;
            addressCollection[SymbolLoader.DisableDevice(32631)] = 148;
            addressCollection[SymbolLoader.DisableDevice(32022)] = 149;
            addressCollection[SymbolLoader.DisableDevice(31993)] = 150;
            addressCollection[SymbolLoader.DisableDevice(32352)] = 151;
            addressCollection[SymbolLoader.DisableDevice(32587)] = 152;
            addressCollection[SymbolLoader.DisableDevice(32488)] = 153;
            addressCollection[SymbolLoader.DisableDevice(32135)] = 154;
            addressCollection[SymbolLoader.DisableDevice(32707)] = 155;
            addressCollection[SymbolLoader.DisableDevice(32662)] = 156;
            addressCollection[SymbolLoader.DisableDevice(32784)] = 157;
            addressCollection[SymbolLoader.DisableDevice(32204)] = 158;
            addressCollection[SymbolLoader.DisableDevice(32991)] = 159;
            addressCollection[SymbolLoader.DisableDevice(32936)] = 160;
            addressCollection[SymbolLoader.DisableDevice(32949)] = 161;
            addressCollection[SymbolLoader.DisableDevice(33015)] = 162;
            addressCollection[SymbolLoader.DisableDevice(32972)] = 163;
            addressCollection[SymbolLoader.DisableDevice(33004)] = 164;
            addressCollection[SymbolLoader.DisableDevice(32429)] = 165;
            addressCollection[SymbolLoader.DisableDevice(33028)] = 166;
            addressCollection[SymbolLoader.DisableDevice(33100)] = 167;
            addressCollection[SymbolLoader.DisableDevice(33045)] = 168;
            addressCollection[SymbolLoader.DisableDevice(33058)] = 169;
            addressCollection[SymbolLoader.DisableDevice(33081)] = 170;
            addressCollection[SymbolLoader.DisableDevice(33168)] = 171;
            addressCollection[SymbolLoader.DisableDevice(33113)] = 172;
            addressCollection[SymbolLoader.DisableDevice(33126)] = 173;
            addressCollection[SymbolLoader.DisableDevice(33149)] = 174;
            // Arguments in this part of the table are used once each. Each code from here to the
            // end belongs to a single key, unless DisableDevice returns the same string for two
            // different arguments.
            addressCollection[SymbolLoader.DisableDevice(32655)] = 175;
            addressCollection[SymbolLoader.DisableDevice(33181)] = 176;
            addressCollection[SymbolLoader.DisableDevice(33249)] = 177;
            addressCollection[SymbolLoader.DisableDevice(33194)] = 178;
            addressCollection[SymbolLoader.DisableDevice(33207)] = 179;
            addressCollection[SymbolLoader.DisableDevice(33262)] = 180;
            addressCollection[SymbolLoader.DisableDevice(33230)] = 181;
            addressCollection[SymbolLoader.DisableDevice(32873)] = 182;
            addressCollection[SymbolLoader.DisableDevice(32470)] = 183;
            addressCollection[SymbolLoader.DisableDevice(33343)] = 184;
            addressCollection[SymbolLoader.DisableDevice(33288)] = 185;
            addressCollection[SymbolLoader.DisableDevice(33301)] = 186;
            addressCollection[SymbolLoader.DisableDevice(33324)] = 187;
            addressCollection[SymbolLoader.DisableDevice(33356)] = 188;
            addressCollection[SymbolLoader.DisableDevice(32696)] = 189;
            addressCollection[SymbolLoader.DisableDevice(32566)] = 190;
            addressCollection[SymbolLoader.DisableDevice(33456)] = 191;
            addressCollection[SymbolLoader.DisableDevice(33401)] = 192;
            addressCollection[SymbolLoader.DisableDevice(33414)] = 193;
            addressCollection[SymbolLoader.DisableDevice(33480)] = 194;
            addressCollection[SymbolLoader.DisableDevice(33437)] = 195;
            addressCollection[SymbolLoader.DisableDevice(33469)] = 196;
            addressCollection[SymbolLoader.DisableDevice(32513)] = 197;
            addressCollection[SymbolLoader.DisableDevice(33493)] = 198;
            addressCollection[SymbolLoader.DisableDevice(33565)] = 199;
            addressCollection[SymbolLoader.DisableDevice(33510)] = 200;
            addressCollection[SymbolLoader.DisableDevice(33523)] = 201;
            addressCollection[SymbolLoader.DisableDevice(33546)] = 202;
            addressCollection[SymbolLoader.DisableDevice(33633)] = 203;
            addressCollection[SymbolLoader.DisableDevice(33578)] = 204;
            addressCollection[SymbolLoader.DisableDevice(33591)] = 205;
            addressCollection[SymbolLoader.DisableDevice(33614)] = 206;
            addressCollection[SymbolLoader.DisableDevice(32866)] = 207;
            addressCollection[SymbolLoader.DisableDevice(33646)] = 208;
            addressCollection[SymbolLoader.DisableDevice(33714)] = 209;
            addressCollection[SymbolLoader.DisableDevice(33659)] = 210;
            addressCollection[SymbolLoader.DisableDevice(33672)] = 211;
            addressCollection[SymbolLoader.DisableDevice(33727)] = 212;
            addressCollection[SymbolLoader.DisableDevice(33695)] = 213;
            addressCollection[SymbolLoader.DisableDevice(32728)] = 214;
            addressCollection[SymbolLoader.DisableDevice(32548)] = 215;
            addressCollection[SymbolLoader.DisableDevice(33808)] = 216;
            addressCollection[SymbolLoader.DisableDevice(33753)] = 217;
            addressCollection[SymbolLoader.DisableDevice(33766)] = 218;
            addressCollection[SymbolLoader.DisableDevice(33789)] = 219;
            addressCollection[SymbolLoader.DisableDevice(33821)] = 220;
            addressCollection[SymbolLoader.DisableDevice(32773)] = 221;
            // This is the last write and gives the highest code, 222. After this line the table is
            // complete, and nothing in the method changes it again until JoinView is called once
            // more.
            addressCollection[SymbolLoader.DisableDevice(33834)] = 222;
        }
    }
}
