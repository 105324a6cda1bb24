/*
 * Builds a lookup from the strings that SymbolLoader.DisableDevice returns to small integer codes,
 * and publishes it through the static reasonID field of the partial QueueService class.
 * UnregisterStream replaces reasonID with a new Dictionary<string, int> and fills it with 224
 * indexer assignments carrying the codes 0 through 223 in order. The indexer overwrites an
 * existing key instead of rejecting it, so for a key that is set more than once the last
 * assignment decides its value, and the order of the lines is part of the result. Code that reads
 * reasonID sees these entries only after this method has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class QueueService : PaneService
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new contents of reasonID.
        /// Each call makes 224 calls to SymbolLoader.DisableDevice and drops the previous
        /// dictionary. Calling it again rebuilds an equal map only if DisableDevice returns the
        /// same strings for the same arguments.
        /// </summary>
        static void UnregisterStream()
        {
            // The field points at the new, empty dictionary before any entry is added, so anything
            // that reads reasonID while the assignments below run finds a partly filled map. A
            // reference to the old dictionary held elsewhere keeps its old contents. The default
            // comparer matches string keys by ordinal, case-sensitive equality.
            reasonID = new Dictionary<string, int>();
            // Each line stores the string that DisableDevice returns for its argument, paired with
            // the next code in the sequence. The indexer adds a missing key or replaces the value
            // of an existing one, so a repeated key never throws. A null key would throw
            // ArgumentNullException and stop the filling at that line.
            reasonID[SymbolLoader.DisableDevice(30922)] = 0;
            reasonID[SymbolLoader.DisableDevice(30933)] = 1;
            reasonID[SymbolLoader.DisableDevice(30946)] = 2;
            reasonID[SymbolLoader.DisableDevice(30963)] = 3;
            reasonID[SymbolLoader.DisableDevice(30984)] = 4;
            reasonID[SymbolLoader.DisableDevice(30997)] = 5;
            reasonID[SymbolLoader.DisableDevice(31012)] = 6;
            reasonID[SymbolLoader.DisableDevice(31807)] = 7;
            reasonID[SymbolLoader.DisableDevice(31052)] = 8;
            reasonID[SymbolLoader.DisableDevice(31071)] = 9;
            reasonID[SymbolLoader.DisableDevice(31092)] = 10;
            reasonID[SymbolLoader.DisableDevice(31109)] = 11;
            reasonID[SymbolLoader.DisableDevice(31118)] = 12;
            // Argument 31129 is passed again further down with code 140, so the 13 stored here is
            // overwritten and this key ends up mapping to 140.
            reasonID[SymbolLoader.DisableDevice(31129)] = 13;
            reasonID[SymbolLoader.DisableDevice(31142)] = 14;
            reasonID[SymbolLoader.DisableDevice(31155)] = 15;
            reasonID[SymbolLoader.DisableDevice(31166)] = 16;
            reasonID[SymbolLoader.DisableDevice(31175)] = 17;
            reasonID[SymbolLoader.DisableDevice(31182)] = 18;
            reasonID[SymbolLoader.DisableDevice(31189)] = 19;
            reasonID[SymbolLoader.DisableDevice(31200)] = 20;
            reasonID[SymbolLoader.DisableDevice(31209)] = 21;
            reasonID[SymbolLoader.DisableDevice(31218)] = 22;
            reasonID[SymbolLoader.DisableDevice(31225)] = 23;
            reasonID[SymbolLoader.DisableDevice(31236)] = 24;
            reasonID[SymbolLoader.DisableDevice(31247)] = 25;
            reasonID[SymbolLoader.DisableDevice(31256)] = 26;
            reasonID[SymbolLoader.DisableDevice(31267)] = 27;
            reasonID[SymbolLoader.DisableDevice(31286)] = 28;
            reasonID[SymbolLoader.DisableDevice(31295)] = 29;
            reasonID[SymbolLoader.DisableDevice(31306)] = 30;
            reasonID[SymbolLoader.DisableDevice(31321)] = 31;
            reasonID[SymbolLoader.DisableDevice(31338)] = 32;
            reasonID[SymbolLoader.DisableDevice(31343)] = 33;
            reasonID[SymbolLoader.DisableDevice(31346)] = 34;
            reasonID[SymbolLoader.DisableDevice(31349)] = 35;
            reasonID[SymbolLoader.DisableDevice(31352)] = 36;
            reasonID[SymbolLoader.DisableDevice(31355)] = 37;
            reasonID[SymbolLoader.DisableDevice(31358)] = 38;
            reasonID[SymbolLoader.DisableDevice(31361)] = 39;
            reasonID[SymbolLoader.DisableDevice(166)] = 40;
            reasonID[SymbolLoader.DisableDevice(31364)] = 41;
            reasonID[SymbolLoader.DisableDevice(31367)] = 42;
            reasonID[SymbolLoader.DisableDevice(31370)] = 43;
            reasonID[SymbolLoader.DisableDevice(31373)] = 44;
            reasonID[SymbolLoader.DisableDevice(31376)] = 45;
            reasonID[SymbolLoader.DisableDevice(31379)] = 46;
            reasonID[SymbolLoader.DisableDevice(31382)] = 47;
            reasonID[SymbolLoader.DisableDevice(31385)] = 48;
            reasonID[SymbolLoader.DisableDevice(31388)] = 49;
            reasonID[SymbolLoader.DisableDevice(31391)] = 50;
            reasonID[SymbolLoader.DisableDevice(31394)] = 51;
            reasonID[SymbolLoader.DisableDevice(31397)] = 52;
            reasonID[SymbolLoader.DisableDevice(31400)] = 53;
            reasonID[SymbolLoader.DisableDevice(163)] = 54;
            reasonID[SymbolLoader.DisableDevice(31403)] = 55;
            reasonID[SymbolLoader.DisableDevice(31406)] = 56;
            reasonID[SymbolLoader.DisableDevice(31409)] = 57;
            reasonID[SymbolLoader.DisableDevice(31412)] = 58;
            reasonID[SymbolLoader.DisableDevice(31415)] = 59;
            reasonID[SymbolLoader.DisableDevice(31438)] = 60;
            reasonID[SymbolLoader.DisableDevice(31457)] = 61;
            reasonID[SymbolLoader.DisableDevice(31482)] = 62;
            reasonID[SymbolLoader.DisableDevice(31505)] = 63;
            reasonID[SymbolLoader.DisableDevice(32229)] = 64;
            reasonID[SymbolLoader.DisableDevice(31545)] = 65;
            reasonID[SymbolLoader.DisableDevice(31548)] = 66;
            reasonID[SymbolLoader.DisableDevice(31551)] = 67;
            reasonID[SymbolLoader.DisableDevice(31554)] = 68;
            reasonID[SymbolLoader.DisableDevice(31557)] = 69;
            reasonID[SymbolLoader.DisableDevice(31560)] = 70;
            reasonID[SymbolLoader.DisableDevice(31563)] = 71;
            reasonID[SymbolLoader.DisableDevice(31566)] = 72;
            reasonID[SymbolLoader.DisableDevice(31569)] = 73;
            reasonID[SymbolLoader.DisableDevice(31572)] = 74;
            reasonID[SymbolLoader.DisableDevice(31575)] = 75;
            reasonID[SymbolLoader.DisableDevice(31578)] = 76;
            reasonID[SymbolLoader.DisableDevice(31581)] = 77;
            reasonID[SymbolLoader.DisableDevice(31584)] = 78;
            reasonID[SymbolLoader.DisableDevice(31587)] = 79;
            reasonID[SymbolLoader.DisableDevice(31590)] = 80;
            reasonID[SymbolLoader.DisableDevice(31593)] = 81;
            reasonID[SymbolLoader.DisableDevice(31596)] = 82;
            reasonID[SymbolLoader.DisableDevice(31599)] = 83;
            reasonID[SymbolLoader.DisableDevice(31602)] = 84;
            reasonID[SymbolLoader.DisableDevice(31605)] = 85;
            reasonID[SymbolLoader.DisableDevice(31608)] = 86;
            reasonID[SymbolLoader.DisableDevice(31611)] = 87;
            reasonID[SymbolLoader.DisableDevice(31614)] = 88;
            reasonID[SymbolLoader.DisableDevice(31617)] = 89;
            reasonID[SymbolLoader.DisableDevice(31620)] = 90;
            reasonID[SymbolLoader.DisableDevice(31623)] = 91;
            reasonID[SymbolLoader.DisableDevice(31642)] = 92;
            reasonID[SymbolLoader.DisableDevice(31649)] = 93;
            reasonID[SymbolLoader.DisableDevice(31670)] = 94;
            // Argument 32041 is passed here and six more times below, with codes 97, 109, 111,
            // 112, 117 and 125. Only the final assignment survives, so after the method ends this
            // key maps to 125. Every other line carries a distinct code, so 95, 97, 109, 111, 112
            // and 117 end up as the value of no entry.
            reasonID[SymbolLoader.DisableDevice(32041)] = 95;
            reasonID[SymbolLoader.DisableDevice(38015)] = 96;
            // Overwrites the 95 set two lines above with 97 for the same key. Reordering or
            // deleting any of the 32041 lines changes which code that key keeps.
            reasonID[SymbolLoader.DisableDevice(32041)] = 97;
            reasonID[SymbolLoader.DisableDevice(32054)] = 98;
            // From here the arguments no longer rise along with the codes. Each code is a literal
            // on its own line, so adding or removing a line changes no other entry's value. The
            // one exception is removing the last assignment for a repeated key, which makes an
            // earlier assignment's code the surviving one.
            reasonID[SymbolLoader.DisableDevice(31762)] = 99;
            reasonID[SymbolLoader.DisableDevice(32083)] = 100;
            reasonID[SymbolLoader.DisableDevice(32164)] = 101;
            reasonID[SymbolLoader.DisableDevice(31961)] = 102;
            reasonID[SymbolLoader.DisableDevice(31974)] = 103;
            reasonID[SymbolLoader.DisableDevice(32251)] = 104;
            reasonID[SymbolLoader.DisableDevice(32181)] = 105;
            reasonID[SymbolLoader.DisableDevice(33275)] = 106;
            reasonID[SymbolLoader.DisableDevice(31882)] = 107;
            reasonID[SymbolLoader.DisableDevice(32483)] = 108;
            // Another 32041 assignment. Its 109 is replaced in turn by the 32041 lines that
            // follow.
            reasonID[SymbolLoader.DisableDevice(32041)] = 109;
            reasonID[SymbolLoader.DisableDevice(33388)] = 110;
            reasonID[SymbolLoader.DisableDevice(32041)] = 111;
            reasonID[SymbolLoader.DisableDevice(32041)] = 112;
            reasonID[SymbolLoader.DisableDevice(31526)] = 113;
            reasonID[SymbolLoader.DisableDevice(31031)] = 114;
            reasonID[SymbolLoader.DisableDevice(31830)] = 115;
            reasonID[SymbolLoader.DisableDevice(32108)] = 116;
            reasonID[SymbolLoader.DisableDevice(32041)] = 117;
            reasonID[SymbolLoader.DisableDevice(31948)] = 118;
            reasonID[SymbolLoader.DisableDevice(32416)] = 119;
            reasonID[SymbolLoader.DisableDevice(32272)] = 120;
            reasonID[SymbolLoader.DisableDevice(32636)] = 121;
            reasonID[SymbolLoader.DisableDevice(33740)] = 122;
            reasonID[SymbolLoader.DisableDevice(31909)] = 123;
            reasonID[SymbolLoader.DisableDevice(32561)] = 124;
            // This is the last 32041 assignment, so 125 is the value that key keeps. Moving a
            // 32041 line below this one would change the result.
            reasonID[SymbolLoader.DisableDevice(32041)] = 125;
            reasonID[SymbolLoader.DisableDevice(33853)] = 126;
            reasonID[SymbolLoader.DisableDevice(33369)] = 127;
            reasonID[SymbolLoader.DisableDevice(31691)] = 128;
            reasonID[SymbolLoader.DisableDevice(31712)] = 129;
            reasonID[SymbolLoader.DisableDevice(31721)] = 130;
            reasonID[SymbolLoader.DisableDevice(31790)] = 131;
            reasonID[SymbolLoader.DisableDevice(31755)] = 132;
            reasonID[SymbolLoader.DisableDevice(32741)] = 133;
            reasonID[SymbolLoader.DisableDevice(31775)] = 134;
            reasonID[SymbolLoader.DisableDevice(32326)] = 135;
            reasonID[SymbolLoader.DisableDevice(32917)] = 136;
            reasonID[SymbolLoader.DisableDevice(32434)] = 137;
            reasonID[SymbolLoader.DisableDevice(31855)] = 138;
            reasonID[SymbolLoader.DisableDevice(32610)] = 139;
            // Second use of 31129. It replaces the 13 stored earlier, so this key ends with 140,
            // and 13 is left as a code that no entry carries.
            reasonID[SymbolLoader.DisableDevice(31129)] = 140;
            reasonID[SymbolLoader.DisableDevice(32834)] = 141;
            reasonID[SymbolLoader.DisableDevice(32283)] = 142;
            reasonID[SymbolLoader.DisableDevice(32760)] = 143;
            reasonID[SymbolLoader.DisableDevice(32677)] = 144;
            reasonID[SymbolLoader.DisableDevice(32811)] = 145;
            reasonID[SymbolLoader.DisableDevice(32890)] = 146;
            reasonID[SymbolLoader.DisableDevice(32240)] = 147;
            reasonID[SymbolLoader.DisableDevice(32631)] = 148;
            reasonID[SymbolLoader.DisableDevice(32022)] = 149;
            reasonID[SymbolLoader.DisableDevice(31993)] = 150;
            reasonID[SymbolLoader.DisableDevice(32352)] = 151;
            reasonID[SymbolLoader.DisableDevice(32587)] = 152;
            reasonID[SymbolLoader.DisableDevice(32488)] = 153;
            reasonID[SymbolLoader.DisableDevice(32135)] = 154;
            reasonID[SymbolLoader.DisableDevice(32707)] = 155;
            reasonID[SymbolLoader.DisableDevice(32662)] = 156;
            reasonID[SymbolLoader.DisableDevice(32784)] = 157;
            reasonID[SymbolLoader.DisableDevice(32204)] = 158;
            reasonID[SymbolLoader.DisableDevice(32991)] = 159;
            reasonID[SymbolLoader.DisableDevice(32936)] = 160;
            reasonID[SymbolLoader.DisableDevice(32949)] = 161;
            reasonID[SymbolLoader.DisableDevice(33015)] = 162;
            reasonID[SymbolLoader.DisableDevice(32972)] = 163;
            reasonID[SymbolLoader.DisableDevice(33004)] = 164;
            reasonID[SymbolLoader.DisableDevice(32429)] = 165;
            reasonID[SymbolLoader.DisableDevice(33028)] = 166;
            reasonID[SymbolLoader.DisableDevice(33100)] = 167;
            reasonID[SymbolLoader.DisableDevice(33045)] = 168;
            reasonID[SymbolLoader.DisableDevice(33058)] = 169;
            reasonID[SymbolLoader.DisableDevice(33081)] = 170;
            reasonID[SymbolLoader.DisableDevice(33168)] = 171;
            reasonID[SymbolLoader.DisableDevice(33113)] = 172;
            reasonID[SymbolLoader.DisableDevice(33126)] = 173;
            reasonID[SymbolLoader.DisableDevice(33149)] = 174;
            reasonID[SymbolLoader.DisableDevice(32655)] = 175;
            reasonID[SymbolLoader.DisableDevice(33181)] = 176;
            reasonID[SymbolLoader.DisableDevice(33249)] = 177;
            reasonID[SymbolLoader.DisableDevice(33194)] = 178;
            reasonID[SymbolLoader.DisableDevice(33207)] = 179;
            reasonID[SymbolLoader.DisableDevice(33262)] = 180;
            reasonID[SymbolLoader.DisableDevice(33230)] = 181;
            reasonID[SymbolLoader.DisableDevice(32873)] = 182;
            reasonID[SymbolLoader.DisableDevice(32470)] = 183;
            reasonID[SymbolLoader.DisableDevice(33343)] = 184;
            reasonID[SymbolLoader.DisableDevice(33288)] = 185;
            reasonID[SymbolLoader.DisableDevice(33301)] = 186;
            reasonID[SymbolLoader.DisableDevice(33324)] = 187;
            reasonID[SymbolLoader.DisableDevice(33356)] = 188;
            reasonID[SymbolLoader.DisableDevice(32696)] = 189;
            reasonID[SymbolLoader.DisableDevice(32566)] = 190;
            reasonID[SymbolLoader.DisableDevice(33456)] = 191;
            reasonID[SymbolLoader.DisableDevice(33401)] = 192;
            reasonID[SymbolLoader.DisableDevice(33414)] = 193;
            reasonID[SymbolLoader.DisableDevice(33480)] = 194;
            reasonID[SymbolLoader.DisableDevice(33437)] = 195;
            reasonID[SymbolLoader.DisableDevice(33469)] = 196;
            reasonID[SymbolLoader.DisableDevice(32513)] = 197;
            reasonID[SymbolLoader.DisableDevice(33493)] = 198;
            reasonID[SymbolLoader.DisableDevice(33565)] = 199;
            reasonID[SymbolLoader.DisableDevice(33510)] = 200;
            reasonID[SymbolLoader.DisableDevice(33523)] = 201;
            reasonID[SymbolLoader.DisableDevice(33546)] = 202;
            reasonID[SymbolLoader.DisableDevice(33633)] = 203;
            reasonID[SymbolLoader.DisableDevice(33578)] = 204;
            reasonID[SymbolLoader.DisableDevice(33591)] = 205;
            reasonID[SymbolLoader.DisableDevice(33614)] = 206;
            reasonID[SymbolLoader.DisableDevice(32866)] = 207;
            reasonID[SymbolLoader.DisableDevice(33646)] = 208;
            reasonID[SymbolLoader.DisableDevice(33714)] = 209;
            reasonID[SymbolLoader.DisableDevice(33659)] = 210;
            reasonID[SymbolLoader.DisableDevice(33672)] = 211;
            reasonID[SymbolLoader.DisableDevice(33727)] = 212;
            reasonID[SymbolLoader.DisableDevice(33695)] = 213;
            reasonID[SymbolLoader.DisableDevice(32728)] = 214;
            reasonID[SymbolLoader.DisableDevice(32548)] = 215;
            reasonID[SymbolLoader.DisableDevice(33808)] = 216;
            reasonID[SymbolLoader.DisableDevice(33753)] = 217;
            reasonID[SymbolLoader.DisableDevice(33766)] = 218;
            reasonID[SymbolLoader.DisableDevice(33789)] = 219;
            reasonID[SymbolLoader.DisableDevice(33821)] = 220;
            reasonID[SymbolLoader.DisableDevice(32773)] = 221;
            reasonID[SymbolLoader.DisableDevice(33834)] = 222;
            // Last assignment. There are 224 assignments, and seven of them reuse an argument
            // already seen, so the map holds at most 217 entries. It holds fewer if DisableDevice
            // gives the same string for two different arguments. Any value read from the finished
            // map lies between 0 and 223 and is never 13, 95, 97, 109, 111, 112 or 117.
            reasonID[SymbolLoader.DisableDevice(32855)] = 223;
        }
    }
}
