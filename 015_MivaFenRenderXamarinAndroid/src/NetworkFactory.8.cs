/*
 * Builds a lookup table from strings to small integers and stores it in the static pathDisposed
 * field. ConnectVector creates a new Dictionary. For each entry it passes an integer to
 * OutlineStack.UpdateCondition, uses the returned string as the key, and stores a literal value
 * from 0 to 222. Code that reads pathDisposed gets these entries only after ConnectVector has run.
 * Each later call swaps in a new table instead of adding to the old one. Entries are written with
 * the indexer, so a key produced more than once keeps only the value from its last assignment.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    partial class NetworkFactory : ControlSettings
    {
        /// <summary>
        /// Takes no input and returns nothing. Its only effects are the table it leaves in
        /// pathDisposed and whatever OutlineStack.UpdateCondition does on each of its 223 calls,
        /// which run in the order written.
        /// </summary>
        static void ConnectVector()
        {
            // A new instance replaces any earlier table rather than clearing it, so references to
            // the old dictionary held elsewhere keep the old contents. No comparer is given, so
            // keys use the default string comparer, which is ordinal and case-sensitive. A lookup
            // string must match the returned key character for character.
            pathDisposed = new Dictionary<string, int>();
            // Each line passes one integer to OutlineStack.UpdateCondition and uses its string
            // result as the key. The value on the right is a literal and does not depend on the
            // argument or on where the line sits. A null result would make the indexer throw
            // ArgumentNullException, leaving the table only partly filled. Worked case: after this
            // line, the string returned for 30922 maps to 0.
            pathDisposed[OutlineStack.UpdateCondition(30922)] = 0;
            pathDisposed[OutlineStack.UpdateCondition(30933)] = 1;
            pathDisposed[OutlineStack.UpdateCondition(30946)] = 2;
            pathDisposed[OutlineStack.UpdateCondition(30963)] = 3;
            pathDisposed[OutlineStack.UpdateCondition(30984)] = 4;
            pathDisposed[OutlineStack.UpdateCondition(30997)] = 5;
            pathDisposed[OutlineStack.UpdateCondition(31012)] = 6;
            // This argument breaks the rising run around it, but the table only sees the returned
            // string. The value still follows on at 7. Moving this line elsewhere would not change
            // its value, because each value is written out rather than counted.
            pathDisposed[OutlineStack.UpdateCondition(31807)] = 7;
            pathDisposed[OutlineStack.UpdateCondition(31052)] = 8;
            pathDisposed[OutlineStack.UpdateCondition(31071)] = 9;
            pathDisposed[OutlineStack.UpdateCondition(31092)] = 10;
            pathDisposed[OutlineStack.UpdateCondition(31109)] = 11;
            pathDisposed[OutlineStack.UpdateCondition(31118)] = 12;
            pathDisposed[OutlineStack.UpdateCondition(31129)] = 13;
            pathDisposed[OutlineStack.UpdateCondition(31142)] = 14;
            pathDisposed[OutlineStack.UpdateCondition(31155)] = 15;
            pathDisposed[OutlineStack.UpdateCondition(31166)] = 16;
            pathDisposed[OutlineStack.UpdateCondition(31175)] = 17;
            pathDisposed[OutlineStack.UpdateCondition(31182)] = 18;
            pathDisposed[OutlineStack.UpdateCondition(31189)] = 19;
            pathDisposed[OutlineStack.UpdateCondition(31200)] = 20;
            pathDisposed[OutlineStack.UpdateCondition(31209)] = 21;
            pathDisposed[OutlineStack.UpdateCondition(31218)] = 22;
            pathDisposed[OutlineStack.UpdateCondition(31225)] = 23;
            pathDisposed[OutlineStack.UpdateCondition(31236)] = 24;
            pathDisposed[OutlineStack.UpdateCondition(31247)] = 25;
            pathDisposed[OutlineStack.UpdateCondition(31256)] = 26;
            pathDisposed[OutlineStack.UpdateCondition(31267)] = 27;
            pathDisposed[OutlineStack.UpdateCondition(31286)] = 28;
            pathDisposed[OutlineStack.UpdateCondition(31295)] = 29;
            pathDisposed[OutlineStack.UpdateCondition(31306)] = 30;
            pathDisposed[OutlineStack.UpdateCondition(31321)] = 31;
            pathDisposed[OutlineStack.UpdateCondition(31338)] = 32;
            pathDisposed[OutlineStack.UpdateCondition(31343)] = 33;
            pathDisposed[OutlineStack.UpdateCondition(31346)] = 34;
            pathDisposed[OutlineStack.UpdateCondition(31349)] = 35;
            pathDisposed[OutlineStack.UpdateCondition(31352)] = 36;
            pathDisposed[OutlineStack.UpdateCondition(31355)] = 37;
            pathDisposed[OutlineStack.UpdateCondition(31358)] = 38;
            pathDisposed[OutlineStack.UpdateCondition(31361)] = 39;
            // This argument is far below its neighbours. The table treats it like any other entry
            // and stores 40 under whatever string comes back.
            pathDisposed[OutlineStack.UpdateCondition(166)] = 40;
            pathDisposed[OutlineStack.UpdateCondition(31364)] = 41;
            pathDisposed[OutlineStack.UpdateCondition(31367)] = 42;
            pathDisposed[OutlineStack.UpdateCondition(31370)] = 43;
            pathDisposed[OutlineStack.UpdateCondition(31373)] = 44;
            pathDisposed[OutlineStack.UpdateCondition(31376)] = 45;
            pathDisposed[OutlineStack.UpdateCondition(31379)] = 46;
            pathDisposed[OutlineStack.UpdateCondition(31382)] = 47;
            pathDisposed[OutlineStack.UpdateCondition(31385)] = 48;
            pathDisposed[OutlineStack.UpdateCondition(31388)] = 49;
            pathDisposed[OutlineStack.UpdateCondition(31391)] = 50;
            pathDisposed[OutlineStack.UpdateCondition(31394)] = 51;
            pathDisposed[OutlineStack.UpdateCondition(31397)] = 52;
            pathDisposed[OutlineStack.UpdateCondition(31400)] = 53;
            // Same as the entry for 40: the small argument makes no difference to how the entry is
            // stored, and the value continues at 54.
            pathDisposed[OutlineStack.UpdateCondition(163)] = 54;
            pathDisposed[OutlineStack.UpdateCondition(31403)] = 55;
            pathDisposed[OutlineStack.UpdateCondition(31406)] = 56;
            pathDisposed[OutlineStack.UpdateCondition(31409)] = 57;
            pathDisposed[OutlineStack.UpdateCondition(31412)] = 58;
            pathDisposed[OutlineStack.UpdateCondition(31415)] = 59;
            pathDisposed[OutlineStack.UpdateCondition(31438)] = 60;
            pathDisposed[OutlineStack.UpdateCondition(31457)] = 61;
            pathDisposed[OutlineStack.UpdateCondition(31482)] = 62;
            pathDisposed[OutlineStack.UpdateCondition(31505)] = 63;
            pathDisposed[OutlineStack.UpdateCondition(32229)] = 64;
            pathDisposed[OutlineStack.UpdateCondition(31545)] = 65;
            pathDisposed[OutlineStack.UpdateCondition(31548)] = 66;
            pathDisposed[OutlineStack.UpdateCondition(31551)] = 67;
            pathDisposed[OutlineStack.UpdateCondition(31554)] = 68;
            pathDisposed[OutlineStack.UpdateCondition(31557)] = 69;
            pathDisposed[OutlineStack.UpdateCondition(31560)] = 70;
            pathDisposed[OutlineStack.UpdateCondition(31563)] = 71;
            pathDisposed[OutlineStack.UpdateCondition(31566)] = 72;
            pathDisposed[OutlineStack.UpdateCondition(31569)] = 73;
            pathDisposed[OutlineStack.UpdateCondition(31572)] = 74;
            pathDisposed[OutlineStack.UpdateCondition(31575)] = 75;
            pathDisposed[OutlineStack.UpdateCondition(31578)] = 76;
            pathDisposed[OutlineStack.UpdateCondition(31581)] = 77;
            pathDisposed[OutlineStack.UpdateCondition(31584)] = 78;
            pathDisposed[OutlineStack.UpdateCondition(31587)] = 79;
            pathDisposed[OutlineStack.UpdateCondition(31590)] = 80;
            pathDisposed[OutlineStack.UpdateCondition(31593)] = 81;
            pathDisposed[OutlineStack.UpdateCondition(31596)] = 82;
            pathDisposed[OutlineStack.UpdateCondition(31599)] = 83;
            pathDisposed[OutlineStack.UpdateCondition(31602)] = 84;
            pathDisposed[OutlineStack.UpdateCondition(31605)] = 85;
            pathDisposed[OutlineStack.UpdateCondition(31608)] = 86;
            pathDisposed[OutlineStack.UpdateCondition(31611)] = 87;
            pathDisposed[OutlineStack.UpdateCondition(31614)] = 88;
            pathDisposed[OutlineStack.UpdateCondition(31617)] = 89;
            pathDisposed[OutlineStack.UpdateCondition(31620)] = 90;
            pathDisposed[OutlineStack.UpdateCondition(31623)] = 91;
            pathDisposed[OutlineStack.UpdateCondition(31642)] = 92;
            pathDisposed[OutlineStack.UpdateCondition(31649)] = 93;
            pathDisposed[OutlineStack.UpdateCondition(31670)] = 94;
            // The argument 32041 is used here for value 95 and again for 97, 109, 111, 112, 117
            // and 125. The Dictionary indexer overwrites an existing key instead of throwing. So
            // if equal arguments give equal strings, this key ends up mapped to 125, and none of
            // the earlier six values can be found through it.
            pathDisposed[OutlineStack.UpdateCondition(32041)] = 95;
            pathDisposed[OutlineStack.UpdateCondition(38015)] = 96;
            // Worked trace of the overwrite: after this line the key from 32041 reads 97,
            // replacing the 95 set two entries earlier. The final value is decided by whichever of
            // these lines runs last.
            pathDisposed[OutlineStack.UpdateCondition(32041)] = 97;
            pathDisposed[OutlineStack.UpdateCondition(32054)] = 98;
            pathDisposed[OutlineStack.UpdateCondition(31762)] = 99;
            pathDisposed[OutlineStack.UpdateCondition(32083)] = 100;
            pathDisposed[OutlineStack.UpdateCondition(32164)] = 101;
            pathDisposed[OutlineStack.UpdateCondition(31961)] = 102;
            pathDisposed[OutlineStack.UpdateCondition(31974)] = 103;
            pathDisposed[OutlineStack.UpdateCondition(32251)] = 104;
            pathDisposed[OutlineStack.UpdateCondition(32181)] = 105;
            pathDisposed[OutlineStack.UpdateCondition(33275)] = 106;
            pathDisposed[OutlineStack.UpdateCondition(31882)] = 107;
            pathDisposed[OutlineStack.UpdateCondition(32483)] = 108;
            // Another reuse of 32041. Any value stored under that key at this point is temporary,
            // because later lines with the same argument replace it.
            pathDisposed[OutlineStack.UpdateCondition(32041)] = 109;
            pathDisposed[OutlineStack.UpdateCondition(33388)] = 110;
            // The value side has no gaps: every line raises the value by exactly one from the line
            // before. Only the key side repeats.
            pathDisposed[OutlineStack.UpdateCondition(32041)] = 111;
            pathDisposed[OutlineStack.UpdateCondition(32041)] = 112;
            pathDisposed[OutlineStack.UpdateCondition(31526)] = 113;
            pathDisposed[OutlineStack.UpdateCondition(31031)] = 114;
            pathDisposed[OutlineStack.UpdateCondition(31830)] = 115;
            pathDisposed[OutlineStack.UpdateCondition(32108)] = 116;
            pathDisposed[OutlineStack.UpdateCondition(32041)] = 117;
            pathDisposed[OutlineStack.UpdateCondition(31948)] = 118;
            pathDisposed[OutlineStack.UpdateCondition(32416)] = 119;
            pathDisposed[OutlineStack.UpdateCondition(32272)] = 120;
            pathDisposed[OutlineStack.UpdateCondition(32636)] = 121;
            pathDisposed[OutlineStack.UpdateCondition(33740)] = 122;
            pathDisposed[OutlineStack.UpdateCondition(31909)] = 123;
            pathDisposed[OutlineStack.UpdateCondition(32561)] = 124;
            // This is the last line that passes 32041, so 125 is the value a lookup finds for that
            // key, given equal strings for equal arguments. Removing this line would leave 117 as
            // that key's final value.
            pathDisposed[OutlineStack.UpdateCondition(32041)] = 125;
            pathDisposed[OutlineStack.UpdateCondition(33853)] = 126;
            pathDisposed[OutlineStack.UpdateCondition(33369)] = 127;
            pathDisposed[OutlineStack.UpdateCondition(31691)] = 128;
            pathDisposed[OutlineStack.UpdateCondition(31712)] = 129;
            pathDisposed[OutlineStack.UpdateCondition(31721)] = 130;
            pathDisposed[OutlineStack.UpdateCondition(31790)] = 131;
            pathDisposed[OutlineStack.UpdateCondition(31755)] = 132;
            pathDisposed[OutlineStack.UpdateCondition(32741)] = 133;
            pathDisposed[OutlineStack.UpdateCondition(31775)] = 134;
            pathDisposed[OutlineStack.UpdateCondition(32326)] = 135;
            pathDisposed[OutlineStack.UpdateCondition(32917)] = 136;
            pathDisposed[OutlineStack.UpdateCondition(32434)] = 137;
            pathDisposed[OutlineStack.UpdateCondition(31855)] = 138;
            pathDisposed[OutlineStack.UpdateCondition(32610)] = 139;
            // The argument 31129 was already used for value 13. If it returns the same string
            // here, that key moves from 13 to 140, and no key in the table then leads to 13.
            pathDisposed[OutlineStack.UpdateCondition(31129)] = 140;
            pathDisposed[OutlineStack.UpdateCondition(32834)] = 141;
            pathDisposed[OutlineStack.UpdateCondition(32283)] = 142;
            pathDisposed[OutlineStack.UpdateCondition(32760)] = 143;
            pathDisposed[OutlineStack.UpdateCondition(32677)] = 144;
            pathDisposed[OutlineStack.UpdateCondition(32811)] = 145;
            pathDisposed[OutlineStack.UpdateCondition(32890)] = 146;
            pathDisposed[OutlineStack.UpdateCondition(32240)] = 147;
            pathDisposed[OutlineStack.UpdateCondition(32631)] = 148;
            pathDisposed[OutlineStack.UpdateCondition(32022)] = 149;
            pathDisposed[OutlineStack.UpdateCondition(31993)] = 150;
            pathDisposed[OutlineStack.UpdateCondition(32352)] = 151;
            pathDisposed[OutlineStack.UpdateCondition(32587)] = 152;
            pathDisposed[OutlineStack.UpdateCondition(32488)] = 153;
            pathDisposed[OutlineStack.UpdateCondition(32135)] = 154;
            pathDisposed[OutlineStack.UpdateCondition(32707)] = 155;
            pathDisposed[OutlineStack.UpdateCondition(32662)] = 156;
            pathDisposed[OutlineStack.UpdateCondition(32784)] = 157;
            pathDisposed[OutlineStack.UpdateCondition(32204)] = 158;
            // From here to the end, each argument is used only once in the table. These entries
            // add keys rather than overwrite them, unless two different arguments happen to return
            // equal strings.
            pathDisposed[OutlineStack.UpdateCondition(32991)] = 159;
            pathDisposed[OutlineStack.UpdateCondition(32936)] = 160;
            pathDisposed[OutlineStack.UpdateCondition(32949)] = 161;
            pathDisposed[OutlineStack.UpdateCondition(33015)] = 162;
            pathDisposed[OutlineStack.UpdateCondition(32972)] = 163;
            pathDisposed[OutlineStack.UpdateCondition(33004)] = 164;
            pathDisposed[OutlineStack.UpdateCondition(32429)] = 165;
            pathDisposed[OutlineStack.UpdateCondition(33028)] = 166;
            pathDisposed[OutlineStack.UpdateCondition(33100)] = 167;
            pathDisposed[OutlineStack.UpdateCondition(33045)] = 168;
            pathDisposed[OutlineStack.UpdateCondition(33058)] = 169;
            pathDisposed[OutlineStack.UpdateCondition(33081)] = 170;
            pathDisposed[OutlineStack.UpdateCondition(33168)] = 171;
            pathDisposed[OutlineStack.UpdateCondition(33113)] = 172;
            pathDisposed[OutlineStack.UpdateCondition(33126)] = 173;
            pathDisposed[OutlineStack.UpdateCondition(33149)] = 174;
            pathDisposed[OutlineStack.UpdateCondition(32655)] = 175;
            pathDisposed[OutlineStack.UpdateCondition(33181)] = 176;
            pathDisposed[OutlineStack.UpdateCondition(33249)] = 177;
            pathDisposed[OutlineStack.UpdateCondition(33194)] = 178;
            pathDisposed[OutlineStack.UpdateCondition(33207)] = 179;
            pathDisposed[OutlineStack.UpdateCondition(33262)] = 180;
            pathDisposed[OutlineStack.UpdateCondition(33230)] = 181;
            pathDisposed[OutlineStack.UpdateCondition(32873)] = 182;
            pathDisposed[OutlineStack.UpdateCondition(32470)] = 183;
            pathDisposed[OutlineStack.UpdateCondition(33343)] = 184;
            pathDisposed[OutlineStack.UpdateCondition(33288)] = 185;
            pathDisposed[OutlineStack.UpdateCondition(33301)] = 186;
            pathDisposed[OutlineStack.UpdateCondition(33324)] = 187;
            pathDisposed[OutlineStack.UpdateCondition(33356)] = 188;
            // Inserting a line anywhere in this list needs its own literal value. Values already
            // written will not shift to make room, so two lines can end up with the same value
            // unless they are renumbered by hand.
            pathDisposed[OutlineStack.UpdateCondition(32696)] = 189;
            pathDisposed[OutlineStack.UpdateCondition(32566)] = 190;
            pathDisposed[OutlineStack.UpdateCondition(33456)] = 191;
            pathDisposed[OutlineStack.UpdateCondition(33401)] = 192;
            pathDisposed[OutlineStack.UpdateCondition(33414)] = 193;
            pathDisposed[OutlineStack.UpdateCondition(33480)] = 194;
            pathDisposed[OutlineStack.UpdateCondition(33437)] = 195;
            pathDisposed[OutlineStack.UpdateCondition(33469)] = 196;
            pathDisposed[OutlineStack.UpdateCondition(32513)] = 197;
            pathDisposed[OutlineStack.UpdateCondition(33493)] = 198;
            pathDisposed[OutlineStack.UpdateCondition(33565)] = 199;
            pathDisposed[OutlineStack.UpdateCondition(33510)] = 200;
            pathDisposed[OutlineStack.UpdateCondition(33523)] = 201;
            pathDisposed[OutlineStack.UpdateCondition(33546)] = 202;
            pathDisposed[OutlineStack.UpdateCondition(33633)] = 203;
            pathDisposed[OutlineStack.UpdateCondition(33578)] = 204;
            pathDisposed[OutlineStack.UpdateCondition(33591)] = 205;
            pathDisposed[OutlineStack.UpdateCondition(33614)] = 206;
            pathDisposed[OutlineStack.UpdateCondition(32866)] = 207;
            pathDisposed[OutlineStack.UpdateCondition(33646)] = 208;
            pathDisposed[OutlineStack.UpdateCondition(33714)] = 209;
            pathDisposed[OutlineStack.UpdateCondition(33659)] = 210;
            pathDisposed[OutlineStack.UpdateCondition(33672)] = 211;
            pathDisposed[OutlineStack.UpdateCondition(33727)] = 212;
            pathDisposed[OutlineStack.UpdateCondition(33695)] = 213;
            pathDisposed[OutlineStack.UpdateCondition(32728)] = 214;
            pathDisposed[OutlineStack.UpdateCondition(32548)] = 215;
            pathDisposed[OutlineStack.UpdateCondition(33808)] = 216;
            pathDisposed[OutlineStack.UpdateCondition(33753)] = 217;
            pathDisposed[OutlineStack.UpdateCondition(33766)] = 218;
            pathDisposed[OutlineStack.UpdateCondition(33789)] = 219;
            pathDisposed[OutlineStack.UpdateCondition(33821)] = 220;
            pathDisposed[OutlineStack.UpdateCondition(32773)] = 221;
            // This is the last entry, and 222 is the highest value in the table. There are 223
            // assignments, but the repeated arguments remove up to seven keys. If equal arguments
            // give equal strings, Count is at most 216, and lower if different arguments collide.
            // Count and the largest value therefore give different numbers and cannot stand in for
            // each other.
            pathDisposed[OutlineStack.UpdateCondition(33834)] = 222;
        }
    }
}
