/*
 * Builds a lookup from strings to small integer positions and stores it in the shared static
 * outputPosition field of QueueService. Each key is the string SymbolLoader.DisableDevice returns
 * for a fixed integer argument, and each value is that statement's place in the sequence, counting
 * up from 0 to 222. Code that reads outputPosition afterwards sees only what the most recent call
 * left there, because each call starts from a new dictionary rather than editing the old one.
 * Every assignment goes through the indexer, so a key produced more than once keeps only the value
 * from its last statement.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS {
    partial class QueueService : PaneService {

        /// <summary>
        /// Takes no input and returns nothing; its whole result is the new dictionary it leaves in
        /// outputPosition. It does not leave an empty map: after a normal return the field holds up
        /// to 223 entries. Calling it again discards the previous map and repeats every
        /// DisableDevice call, so any code still holding a reference to the old dictionary keeps
        /// the old contents.
        /// </summary>
        static void ClearOptions()
        {
            // The field is pointed at the new, empty dictionary before any entry is added, so
            // until the method returns the shared map is only partly filled. If a DisableDevice
            // call throws, or returns null, which the string-keyed indexer rejects with
            // ArgumentNullException, the field keeps whatever entries were added up to that point.
            // With no comparer given, string keys compare ordinally and case-sensitively, so keys
            // that differ only in letter case stay separate entries.
            outputPosition = new Dictionary<string, int>();
            // Writing through the indexer adds a new key or replaces an existing value and never
            // throws on a key that is already present, unlike Add. Worked example: after this
            // statement, looking up the string returned by DisableDevice(30922) gives 0.
            outputPosition[SymbolLoader.DisableDevice(30922)] = 0;
            // Values follow statement order, one higher per statement, with nothing computing
            // them. Inserting or removing a statement in the middle therefore leaves later
            // positions off by one unless every following number is edited by hand.
            outputPosition[SymbolLoader.DisableDevice(30933)] = 1;
            outputPosition[SymbolLoader.DisableDevice(30946)] = 2;
            outputPosition[SymbolLoader.DisableDevice(30963)] = 3;
            outputPosition[SymbolLoader.DisableDevice(30984)] = 4;
            outputPosition[SymbolLoader.DisableDevice(30997)] = 5;
            outputPosition[SymbolLoader.DisableDevice(31012)] = 6;
            outputPosition[SymbolLoader.DisableDevice(31807)] = 7;
            outputPosition[SymbolLoader.DisableDevice(31052)] = 8;
            outputPosition[SymbolLoader.DisableDevice(31071)] = 9;
            outputPosition[SymbolLoader.DisableDevice(31092)] = 10;
            outputPosition[SymbolLoader.DisableDevice(31109)] = 11;
            outputPosition[SymbolLoader.DisableDevice(31118)] = 12;
            // The argument 31129 is passed again for position 140 further down. If DisableDevice
            // returns the same string for the same argument, that later assignment replaces this
            // 13, and a lookup of the key then returns 140.
            outputPosition[SymbolLoader.DisableDevice(31129)] = 13;
            outputPosition[SymbolLoader.DisableDevice(31142)] = 14;
            outputPosition[SymbolLoader.DisableDevice(31155)] = 15;
            outputPosition[SymbolLoader.DisableDevice(31166)] = 16;
            outputPosition[SymbolLoader.DisableDevice(31175)] = 17;
            outputPosition[SymbolLoader.DisableDevice(31182)] = 18;
            outputPosition[SymbolLoader.DisableDevice(31189)] = 19;
            outputPosition[SymbolLoader.DisableDevice(31200)] = 20;
            outputPosition[SymbolLoader.DisableDevice(31209)] = 21;
            outputPosition[SymbolLoader.DisableDevice(31218)] = 22;
            outputPosition[SymbolLoader.DisableDevice(31225)] = 23;
            outputPosition[SymbolLoader.DisableDevice(31236)] = 24;
            outputPosition[SymbolLoader.DisableDevice(31247)] = 25;
            outputPosition[SymbolLoader.DisableDevice(31256)] = 26;
            outputPosition[SymbolLoader.DisableDevice(31267)] = 27;
            outputPosition[SymbolLoader.DisableDevice(31286)] = 28;
            outputPosition[SymbolLoader.DisableDevice(31295)] = 29;
            outputPosition[SymbolLoader.DisableDevice(31306)] = 30;
            outputPosition[SymbolLoader.DisableDevice(31321)] = 31;
            outputPosition[SymbolLoader.DisableDevice(31338)] = 32;
            outputPosition[SymbolLoader.DisableDevice(31343)] = 33;
            outputPosition[SymbolLoader.DisableDevice(31346)] = 34;
            outputPosition[SymbolLoader.DisableDevice(31349)] = 35;
            outputPosition[SymbolLoader.DisableDevice(31352)] = 36;
            outputPosition[SymbolLoader.DisableDevice(31355)] = 37;
            outputPosition[SymbolLoader.DisableDevice(31358)] = 38;
            outputPosition[SymbolLoader.DisableDevice(31361)] = 39;
            // From here on the arguments no longer rise steadily. A key's position comes only from
            // where its statement sits in the sequence, not from the size of the argument passed
            // to DisableDevice.
            outputPosition[SymbolLoader.DisableDevice(166)] = 40;
            outputPosition[SymbolLoader.DisableDevice(31364)] = 41;
            outputPosition[SymbolLoader.DisableDevice(31367)] = 42;
            outputPosition[SymbolLoader.DisableDevice(31370)] = 43;
            outputPosition[SymbolLoader.DisableDevice(31373)] = 44;
            outputPosition[SymbolLoader.DisableDevice(31376)] = 45;
            outputPosition[SymbolLoader.DisableDevice(31379)] = 46;
            outputPosition[SymbolLoader.DisableDevice(31382)] = 47;
            outputPosition[SymbolLoader.DisableDevice(31385)] = 48;
            outputPosition[SymbolLoader.DisableDevice(31388)] = 49;
            outputPosition[SymbolLoader.DisableDevice(31391)] = 50;
            outputPosition[SymbolLoader.DisableDevice(31394)] = 51;
            outputPosition[SymbolLoader.DisableDevice(31397)] = 52;
            outputPosition[SymbolLoader.DisableDevice(31400)] = 53;
            outputPosition[SymbolLoader.DisableDevice(163)] = 54;
            outputPosition[SymbolLoader.DisableDevice(31403)] = 55;
            outputPosition[SymbolLoader.DisableDevice(31406)] = 56;
            outputPosition[SymbolLoader.DisableDevice(31409)] = 57;
            outputPosition[SymbolLoader.DisableDevice(31412)] = 58;
            outputPosition[SymbolLoader.DisableDevice(31415)] = 59;
            outputPosition[SymbolLoader.DisableDevice(31438)] = 60;
            outputPosition[SymbolLoader.DisableDevice(31457)] = 61;
            outputPosition[SymbolLoader.DisableDevice(31482)] = 62;
            outputPosition[SymbolLoader.DisableDevice(31505)] = 63;
            outputPosition[SymbolLoader.DisableDevice(32229)] = 64;
            outputPosition[SymbolLoader.DisableDevice(31545)] = 65;
            outputPosition[SymbolLoader.DisableDevice(31548)] = 66;
            outputPosition[SymbolLoader.DisableDevice(31551)] = 67;
            outputPosition[SymbolLoader.DisableDevice(31554)] = 68;
            outputPosition[SymbolLoader.DisableDevice(31557)] = 69;
            outputPosition[SymbolLoader.DisableDevice(31560)] = 70;
            outputPosition[SymbolLoader.DisableDevice(31563)] = 71;
            outputPosition[SymbolLoader.DisableDevice(31566)] = 72;
            outputPosition[SymbolLoader.DisableDevice(31569)] = 73;
            outputPosition[SymbolLoader.DisableDevice(31572)] = 74;
            outputPosition[SymbolLoader.DisableDevice(31575)] = 75;
            outputPosition[SymbolLoader.DisableDevice(31578)] = 76;
            outputPosition[SymbolLoader.DisableDevice(31581)] = 77;
            outputPosition[SymbolLoader.DisableDevice(31584)] = 78;
            outputPosition[SymbolLoader.DisableDevice(31587)] = 79;
            outputPosition[SymbolLoader.DisableDevice(31590)] = 80;
            outputPosition[SymbolLoader.DisableDevice(31593)] = 81;
            outputPosition[SymbolLoader.DisableDevice(31596)] = 82;
            outputPosition[SymbolLoader.DisableDevice(31599)] = 83;
            outputPosition[SymbolLoader.DisableDevice(31602)] = 84;
            outputPosition[SymbolLoader.DisableDevice(31605)] = 85;
            outputPosition[SymbolLoader.DisableDevice(31608)] = 86;
            outputPosition[SymbolLoader.DisableDevice(31611)] = 87;
            outputPosition[SymbolLoader.DisableDevice(31614)] = 88;
            outputPosition[SymbolLoader.DisableDevice(31617)] = 89;
            outputPosition[SymbolLoader.DisableDevice(31620)] = 90;
            outputPosition[SymbolLoader.DisableDevice(31623)] = 91;
            outputPosition[SymbolLoader.DisableDevice(31642)] = 92;
            outputPosition[SymbolLoader.DisableDevice(31649)] = 93;
            outputPosition[SymbolLoader.DisableDevice(31670)] = 94;
            // The argument 32041 is used for positions 95, 97, 109, 111, 112, 117 and 125. If
            // equal arguments give equal strings, this key holds 95 after this statement, 97 two
            // statements later, and so on, ending at 125. Positions 95, 97, 109, 111, 112 and 117
            // are then not returned by any key.
            outputPosition[SymbolLoader.DisableDevice(32041)] = 95;
            outputPosition[SymbolLoader.DisableDevice(38015)] = 96;
            // Second use of 32041; under the same condition this 97 replaces the 95 written two
            // statements earlier.
            outputPosition[SymbolLoader.DisableDevice(32041)] = 97;
            outputPosition[SymbolLoader.DisableDevice(32054)] = 98;
            outputPosition[SymbolLoader.DisableDevice(31762)] = 99;
            outputPosition[SymbolLoader.DisableDevice(32083)] = 100;
            outputPosition[SymbolLoader.DisableDevice(32164)] = 101;
            outputPosition[SymbolLoader.DisableDevice(31961)] = 102;
            outputPosition[SymbolLoader.DisableDevice(31974)] = 103;
            outputPosition[SymbolLoader.DisableDevice(32251)] = 104;
            outputPosition[SymbolLoader.DisableDevice(32181)] = 105;
            outputPosition[SymbolLoader.DisableDevice(33275)] = 106;
            outputPosition[SymbolLoader.DisableDevice(31882)] = 107;
            outputPosition[SymbolLoader.DisableDevice(32483)] = 108;
            outputPosition[SymbolLoader.DisableDevice(32041)] = 109;
            outputPosition[SymbolLoader.DisableDevice(33388)] = 110;
            outputPosition[SymbolLoader.DisableDevice(32041)] = 111;
            outputPosition[SymbolLoader.DisableDevice(32041)] = 112;
            outputPosition[SymbolLoader.DisableDevice(31526)] = 113;
            outputPosition[SymbolLoader.DisableDevice(31031)] = 114;
            outputPosition[SymbolLoader.DisableDevice(31830)] = 115;
            outputPosition[SymbolLoader.DisableDevice(32108)] = 116;
            outputPosition[SymbolLoader.DisableDevice(32041)] = 117;
            outputPosition[SymbolLoader.DisableDevice(31948)] = 118;
            outputPosition[SymbolLoader.DisableDevice(32416)] = 119;
            outputPosition[SymbolLoader.DisableDevice(32272)] = 120;
            outputPosition[SymbolLoader.DisableDevice(32636)] = 121;
            outputPosition[SymbolLoader.DisableDevice(33740)] = 122;
            outputPosition[SymbolLoader.DisableDevice(31909)] = 123;
            outputPosition[SymbolLoader.DisableDevice(32561)] = 124;
            // Last use of 32041. If equal arguments give equal strings, 125 is the value that
            // remains for this key once the method returns.
            outputPosition[SymbolLoader.DisableDevice(32041)] = 125;
            outputPosition[SymbolLoader.DisableDevice(33853)] = 126;
            outputPosition[SymbolLoader.DisableDevice(33369)] = 127;
            outputPosition[SymbolLoader.DisableDevice(31691)] = 128;
            outputPosition[SymbolLoader.DisableDevice(31712)] = 129;
            outputPosition[SymbolLoader.DisableDevice(31721)] = 130;
            outputPosition[SymbolLoader.DisableDevice(31790)] = 131;
            outputPosition[SymbolLoader.DisableDevice(31755)] = 132;
            outputPosition[SymbolLoader.DisableDevice(32741)] = 133;
            outputPosition[SymbolLoader.DisableDevice(31775)] = 134;
            outputPosition[SymbolLoader.DisableDevice(32326)] = 135;
            outputPosition[SymbolLoader.DisableDevice(32917)] = 136;
            outputPosition[SymbolLoader.DisableDevice(32434)] = 137;
            outputPosition[SymbolLoader.DisableDevice(31855)] = 138;
            outputPosition[SymbolLoader.DisableDevice(32610)] = 139;
            // Second use of 31129, first used for position 13. Under the same condition this
            // overwrites 13 with 140, so a lookup of that key never returns 13 after the method
            // finishes.
            outputPosition[SymbolLoader.DisableDevice(31129)] = 140;
            outputPosition[SymbolLoader.DisableDevice(32834)] = 141;
            outputPosition[SymbolLoader.DisableDevice(32283)] = 142;
            outputPosition[SymbolLoader.DisableDevice(32760)] = 143;
            outputPosition[SymbolLoader.DisableDevice(32677)] = 144;
            outputPosition[SymbolLoader.DisableDevice(32811)] = 145;
            outputPosition[SymbolLoader.DisableDevice(32890)] = 146;
            outputPosition[SymbolLoader.DisableDevice(32240)] = 147;
            outputPosition[SymbolLoader.DisableDevice(32631)] = 148;
            outputPosition[SymbolLoader.DisableDevice(32022)] = 149;
            outputPosition[SymbolLoader.DisableDevice(31993)] = 150;
            outputPosition[SymbolLoader.DisableDevice(32352)] = 151;
            outputPosition[SymbolLoader.DisableDevice(32587)] = 152;
            outputPosition[SymbolLoader.DisableDevice(32488)] = 153;
            outputPosition[SymbolLoader.DisableDevice(32135)] = 154;
            outputPosition[SymbolLoader.DisableDevice(32707)] = 155;
            outputPosition[SymbolLoader.DisableDevice(32662)] = 156;
            outputPosition[SymbolLoader.DisableDevice(32784)] = 157;
            outputPosition[SymbolLoader.DisableDevice(32204)] = 158;
            outputPosition[SymbolLoader.DisableDevice(32991)] = 159;
            outputPosition[SymbolLoader.DisableDevice(32936)] = 160;
            outputPosition[SymbolLoader.DisableDevice(32949)] = 161;
            outputPosition[SymbolLoader.DisableDevice(33015)] = 162;
            outputPosition[SymbolLoader.DisableDevice(32972)] = 163;
            outputPosition[SymbolLoader.DisableDevice(33004)] = 164;
            outputPosition[SymbolLoader.DisableDevice(32429)] = 165;
            outputPosition[SymbolLoader.DisableDevice(33028)] = 166;
            outputPosition[SymbolLoader.DisableDevice(33100)] = 167;
            outputPosition[SymbolLoader.DisableDevice(33045)] = 168;
            outputPosition[SymbolLoader.DisableDevice(33058)] = 169;
            outputPosition[SymbolLoader.DisableDevice(33081)] = 170;
            outputPosition[SymbolLoader.DisableDevice(33168)] = 171;
            outputPosition[SymbolLoader.DisableDevice(33113)] = 172;
            outputPosition[SymbolLoader.DisableDevice(33126)] = 173;
            outputPosition[SymbolLoader.DisableDevice(33149)] = 174;
            outputPosition[SymbolLoader.DisableDevice(32655)] = 175;
            outputPosition[SymbolLoader.DisableDevice(33181)] = 176;
            outputPosition[SymbolLoader.DisableDevice(33249)] = 177;
            outputPosition[SymbolLoader.DisableDevice(33194)] = 178;
            outputPosition[SymbolLoader.DisableDevice(33207)] = 179;
            outputPosition[SymbolLoader.DisableDevice(33262)] = 180;
            outputPosition[SymbolLoader.DisableDevice(33230)] = 181;
            outputPosition[SymbolLoader.DisableDevice(32873)] = 182;
            outputPosition[SymbolLoader.DisableDevice(32470)] = 183;
            outputPosition[SymbolLoader.DisableDevice(33343)] = 184;
            outputPosition[SymbolLoader.DisableDevice(33288)] = 185;
            outputPosition[SymbolLoader.DisableDevice(33301)] = 186;
            outputPosition[SymbolLoader.DisableDevice(33324)] = 187;
            outputPosition[SymbolLoader.DisableDevice(33356)] = 188;
            outputPosition[SymbolLoader.DisableDevice(32696)] = 189;
            outputPosition[SymbolLoader.DisableDevice(32566)] = 190;
            outputPosition[SymbolLoader.DisableDevice(33456)] = 191;
            outputPosition[SymbolLoader.DisableDevice(33401)] = 192;
            outputPosition[SymbolLoader.DisableDevice(33414)] = 193;
            outputPosition[SymbolLoader.DisableDevice(33480)] = 194;
            outputPosition[SymbolLoader.DisableDevice(33437)] = 195;
            outputPosition[SymbolLoader.DisableDevice(33469)] = 196;
            outputPosition[SymbolLoader.DisableDevice(32513)] = 197;
            outputPosition[SymbolLoader.DisableDevice(33493)] = 198;
            outputPosition[SymbolLoader.DisableDevice(33565)] = 199;
            outputPosition[SymbolLoader.DisableDevice(33510)] = 200;
            outputPosition[SymbolLoader.DisableDevice(33523)] = 201;
            outputPosition[SymbolLoader.DisableDevice(33546)] = 202;
            outputPosition[SymbolLoader.DisableDevice(33633)] = 203;
            outputPosition[SymbolLoader.DisableDevice(33578)] = 204;
            outputPosition[SymbolLoader.DisableDevice(33591)] = 205;
            outputPosition[SymbolLoader.DisableDevice(33614)] = 206;
            outputPosition[SymbolLoader.DisableDevice(32866)] = 207;
            outputPosition[SymbolLoader.DisableDevice(33646)] = 208;
            outputPosition[SymbolLoader.DisableDevice(33714)] = 209;
            outputPosition[SymbolLoader.DisableDevice(33659)] = 210;
            outputPosition[SymbolLoader.DisableDevice(33672)] = 211;
            // Final entry, the highest position assigned. There are 223 assignments. If the
            // repeated arguments give repeated keys, six extra for 32041 and one for 31129, the
            // finished dictionary holds at most 223 − 7 = 216 entries. Readers should therefore
            // not assume that Count equals 223 or that every value from 0 to 222 can be found
            // under some key.
            outputPosition[SymbolLoader.DisableDevice(33727)] = 212;
            outputPosition[SymbolLoader.DisableDevice(33695)] = 213;
            outputPosition[SymbolLoader.DisableDevice(32728)] = 214;
            outputPosition[SymbolLoader.DisableDevice(32548)] = 215;
            outputPosition[SymbolLoader.DisableDevice(33808)] = 216;
            outputPosition[SymbolLoader.DisableDevice(33753)] = 217;
            outputPosition[SymbolLoader.DisableDevice(33766)] = 218;
            outputPosition[SymbolLoader.DisableDevice(33789)] = 219;
            outputPosition[SymbolLoader.DisableDevice(33821)] = 220;
            outputPosition[SymbolLoader.DisableDevice(32773)] = 221;
            outputPosition[SymbolLoader.DisableDevice(33834)] = 222;
        }
    }
}
