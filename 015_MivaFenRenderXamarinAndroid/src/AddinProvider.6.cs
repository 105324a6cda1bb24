/*
 * Builds a lookup table from strings to small integer codes. A single static method replaces the
 * shared static field logAvailable with a new Dictionary<string, int>. It then fills the table
 * with 224 assignments whose values run from 0 through 223 in statement order. Each key is the
 * string returned by TemplateDesigner.OpenNode for a numeric argument, so the keys depend entirely
 * on that method's output. Because entries are written through the indexer, a repeated key keeps
 * the value of its last assignment instead of raising an error.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{

    internal partial class AddinProvider : ToolbarSettings
    {
        /// <summary>
        /// Rebuilds logAvailable from scratch on each call and has no other effect, since it takes
        /// no arguments and returns nothing. The field is static, so every instance of the class
        /// shares the rebuilt table. Calling the method again yields an identical table only if
        /// OpenNode returns the same strings as on the earlier call. Code that looks up strings in
        /// logAvailable finds entries only once this method has filled it.
        /// </summary>
        private static void UpdateBookmark()
        {
            // A fresh dictionary is assigned rather than clearing the old one. Earlier entries are
            // discarded, while code that kept a reference to the previous dictionary still sees
            // its old contents. The default string comparer is used, so keys match only by exact,
            // case-sensitive ordinal equality.
            logAvailable = new Dictionary<string, int>();
            // Each line stores one key-to-code pair through the indexer. The indexer adds the key
            // if it is absent and overwrites its value if it is present, whereas Add would throw
            // on a duplicate. A null key from OpenNode would make the indexer throw
            // ArgumentNullException, stopping the fill partway with only the earlier entries
            // present.
            logAvailable[TemplateDesigner.OpenNode(30922)] = 0;
            logAvailable[TemplateDesigner.OpenNode(30933)] = 1;
            logAvailable[TemplateDesigner.OpenNode(30946)] = 2;
            logAvailable[TemplateDesigner.OpenNode(30963)] = 3;
            logAvailable[TemplateDesigner.OpenNode(30984)] = 4;
            logAvailable[TemplateDesigner.OpenNode(30997)] = 5;
            logAvailable[TemplateDesigner.OpenNode(31012)] = 6;
            logAvailable[TemplateDesigner.OpenNode(31807)] = 7;
            logAvailable[TemplateDesigner.OpenNode(31052)] = 8;
            logAvailable[TemplateDesigner.OpenNode(31071)] = 9;
            logAvailable[TemplateDesigner.OpenNode(31092)] = 10;
            logAvailable[TemplateDesigner.OpenNode(31109)] = 11;
            logAvailable[TemplateDesigner.OpenNode(31118)] = 12;
            // OpenNode(31129) is passed again further down, there with the value 140. If both
            // calls return equal strings, the later write replaces this 13, so a lookup of that
            // string yields 140 and the code 13 is left with no key.
            logAvailable[TemplateDesigner.OpenNode(31129)] = 13;
            logAvailable[TemplateDesigner.OpenNode(31142)] = 14;
            logAvailable[TemplateDesigner.OpenNode(31155)] = 15;
            logAvailable[TemplateDesigner.OpenNode(31166)] = 16;
            logAvailable[TemplateDesigner.OpenNode(31175)] = 17;
            logAvailable[TemplateDesigner.OpenNode(31182)] = 18;
            logAvailable[TemplateDesigner.OpenNode(31189)] = 19;
            logAvailable[TemplateDesigner.OpenNode(31200)] = 20;
            logAvailable[TemplateDesigner.OpenNode(31209)] = 21;
            logAvailable[TemplateDesigner.OpenNode(31218)] = 22;
            logAvailable[TemplateDesigner.OpenNode(31225)] = 23;
            logAvailable[TemplateDesigner.OpenNode(31236)] = 24;
            logAvailable[TemplateDesigner.OpenNode(31247)] = 25;
            logAvailable[TemplateDesigner.OpenNode(31256)] = 26;
            logAvailable[TemplateDesigner.OpenNode(31267)] = 27;
            logAvailable[TemplateDesigner.OpenNode(31286)] = 28;
            logAvailable[TemplateDesigner.OpenNode(31295)] = 29;
            logAvailable[TemplateDesigner.OpenNode(31306)] = 30;
            logAvailable[TemplateDesigner.OpenNode(31321)] = 31;
            logAvailable[TemplateDesigner.OpenNode(31338)] = 32;
            logAvailable[TemplateDesigner.OpenNode(31343)] = 33;
            logAvailable[TemplateDesigner.OpenNode(31346)] = 34;
            logAvailable[TemplateDesigner.OpenNode(31349)] = 35;
            logAvailable[TemplateDesigner.OpenNode(31352)] = 36;
            logAvailable[TemplateDesigner.OpenNode(31355)] = 37;
            logAvailable[TemplateDesigner.OpenNode(31358)] = 38;
            logAvailable[TemplateDesigner.OpenNode(31361)] = 39;
            // The arguments are not in sorted order, and a few lie far from their neighbours. The
            // codes still rise by one per statement, so a code reflects the position of its
            // assignment in this method, not anything about the argument passed to OpenNode.
            logAvailable[TemplateDesigner.OpenNode(166)] = 40;
            logAvailable[TemplateDesigner.OpenNode(31364)] = 41;
            logAvailable[TemplateDesigner.OpenNode(31367)] = 42;
            logAvailable[TemplateDesigner.OpenNode(31370)] = 43;
            logAvailable[TemplateDesigner.OpenNode(31373)] = 44;
            logAvailable[TemplateDesigner.OpenNode(31376)] = 45;
            logAvailable[TemplateDesigner.OpenNode(31379)] = 46;
            logAvailable[TemplateDesigner.OpenNode(31382)] = 47;
            logAvailable[TemplateDesigner.OpenNode(31385)] = 48;
            logAvailable[TemplateDesigner.OpenNode(31388)] = 49;
            logAvailable[TemplateDesigner.OpenNode(31391)] = 50;
            logAvailable[TemplateDesigner.OpenNode(31394)] = 51;
            logAvailable[TemplateDesigner.OpenNode(31397)] = 52;
            logAvailable[TemplateDesigner.OpenNode(31400)] = 53;
            // Dictionary<string, int> does not guarantee that enumeration follows insertion order.
            // Code that needs the entries in code sequence must sort by value rather than rely on
            // the order of these lines.
            logAvailable[TemplateDesigner.OpenNode(163)] = 54;
            logAvailable[TemplateDesigner.OpenNode(31403)] = 55;
            logAvailable[TemplateDesigner.OpenNode(31406)] = 56;
            logAvailable[TemplateDesigner.OpenNode(31409)] = 57;
            logAvailable[TemplateDesigner.OpenNode(31412)] = 58;
            logAvailable[TemplateDesigner.OpenNode(31415)] = 59;
            logAvailable[TemplateDesigner.OpenNode(31438)] = 60;
            logAvailable[TemplateDesigner.OpenNode(31457)] = 61;
            logAvailable[TemplateDesigner.OpenNode(31482)] = 62;
            logAvailable[TemplateDesigner.OpenNode(31505)] = 63;
            logAvailable[TemplateDesigner.OpenNode(32229)] = 64;
            logAvailable[TemplateDesigner.OpenNode(31545)] = 65;
            logAvailable[TemplateDesigner.OpenNode(31548)] = 66;
            logAvailable[TemplateDesigner.OpenNode(31551)] = 67;
            logAvailable[TemplateDesigner.OpenNode(31554)] = 68;
            logAvailable[TemplateDesigner.OpenNode(31557)] = 69;
            logAvailable[TemplateDesigner.OpenNode(31560)] = 70;
            logAvailable[TemplateDesigner.OpenNode(31563)] = 71;
            logAvailable[TemplateDesigner.OpenNode(31566)] = 72;
            logAvailable[TemplateDesigner.OpenNode(31569)] = 73;
            logAvailable[TemplateDesigner.OpenNode(31572)] = 74;
            logAvailable[TemplateDesigner.OpenNode(31575)] = 75;
            logAvailable[TemplateDesigner.OpenNode(31578)] = 76;
            logAvailable[TemplateDesigner.OpenNode(31581)] = 77;
            logAvailable[TemplateDesigner.OpenNode(31584)] = 78;
            logAvailable[TemplateDesigner.OpenNode(31587)] = 79;
            logAvailable[TemplateDesigner.OpenNode(31590)] = 80;
            logAvailable[TemplateDesigner.OpenNode(31593)] = 81;
            logAvailable[TemplateDesigner.OpenNode(31596)] = 82;
            logAvailable[TemplateDesigner.OpenNode(31599)] = 83;
            logAvailable[TemplateDesigner.OpenNode(31602)] = 84;
            logAvailable[TemplateDesigner.OpenNode(31605)] = 85;
            logAvailable[TemplateDesigner.OpenNode(31608)] = 86;
            logAvailable[TemplateDesigner.OpenNode(31611)] = 87;
            logAvailable[TemplateDesigner.OpenNode(31614)] = 88;
            logAvailable[TemplateDesigner.OpenNode(31617)] = 89;
            logAvailable[TemplateDesigner.OpenNode(31620)] = 90;
            logAvailable[TemplateDesigner.OpenNode(31623)] = 91;
            logAvailable[TemplateDesigner.OpenNode(31642)] = 92;
            logAvailable[TemplateDesigner.OpenNode(31649)] = 93;
            logAvailable[TemplateDesigner.OpenNode(31670)] = 94;
            // OpenNode(32041) is the argument passed most often in this method, receiving codes
            // 95, 97, 109, 111, 112, 117 and 125 in turn. If each call yields the same string,
            // only the final write survives. That key then maps to 125, and the six earlier codes
            // cannot be reached by lookup.
            logAvailable[TemplateDesigner.OpenNode(32041)] = 95;
            // Readers of logAvailable should not assume every integer from 0 to 223 appears as a
            // stored value. Repeated keys overwrite earlier codes, so the set of values can have
            // gaps, for example at 95 and 13 when the repeated calls return equal strings.
            logAvailable[TemplateDesigner.OpenNode(38015)] = 96;
            logAvailable[TemplateDesigner.OpenNode(32041)] = 97;
            logAvailable[TemplateDesigner.OpenNode(32054)] = 98;
            logAvailable[TemplateDesigner.OpenNode(31762)] = 99;
            logAvailable[TemplateDesigner.OpenNode(32083)] = 100;
            logAvailable[TemplateDesigner.OpenNode(32164)] = 101;
            logAvailable[TemplateDesigner.OpenNode(31961)] = 102;
            logAvailable[TemplateDesigner.OpenNode(31974)] = 103;
            logAvailable[TemplateDesigner.OpenNode(32251)] = 104;
            logAvailable[TemplateDesigner.OpenNode(32181)] = 105;
            logAvailable[TemplateDesigner.OpenNode(33275)] = 106;
            logAvailable[TemplateDesigner.OpenNode(31882)] = 107;
            logAvailable[TemplateDesigner.OpenNode(32483)] = 108;
            logAvailable[TemplateDesigner.OpenNode(32041)] = 109;
            logAvailable[TemplateDesigner.OpenNode(33388)] = 110;
            logAvailable[TemplateDesigner.OpenNode(32041)] = 111;
            logAvailable[TemplateDesigner.OpenNode(32041)] = 112;
            logAvailable[TemplateDesigner.OpenNode(31526)] = 113;
            logAvailable[TemplateDesigner.OpenNode(31031)] = 114;
            logAvailable[TemplateDesigner.OpenNode(31830)] = 115;
            logAvailable[TemplateDesigner.OpenNode(32108)] = 116;
            logAvailable[TemplateDesigner.OpenNode(32041)] = 117;
            logAvailable[TemplateDesigner.OpenNode(31948)] = 118;
            logAvailable[TemplateDesigner.OpenNode(32416)] = 119;
            logAvailable[TemplateDesigner.OpenNode(32272)] = 120;
            logAvailable[TemplateDesigner.OpenNode(32636)] = 121;
            logAvailable[TemplateDesigner.OpenNode(33740)] = 122;
            logAvailable[TemplateDesigner.OpenNode(31909)] = 123;
            logAvailable[TemplateDesigner.OpenNode(32561)] = 124;
            // This is the last assignment made with OpenNode(32041). If the calls return equal
            // strings, a lookup of that key returns 125, not 95 or any of the intermediate codes
            // assigned to it above.
            logAvailable[TemplateDesigner.OpenNode(32041)] = 125;
            logAvailable[TemplateDesigner.OpenNode(33853)] = 126;
            logAvailable[TemplateDesigner.OpenNode(33369)] = 127;
            logAvailable[TemplateDesigner.OpenNode(31691)] = 128;
            logAvailable[TemplateDesigner.OpenNode(31712)] = 129;
            logAvailable[TemplateDesigner.OpenNode(31721)] = 130;
            logAvailable[TemplateDesigner.OpenNode(31790)] = 131;
            logAvailable[TemplateDesigner.OpenNode(31755)] = 132;
            logAvailable[TemplateDesigner.OpenNode(32741)] = 133;
            logAvailable[TemplateDesigner.OpenNode(31775)] = 134;
            logAvailable[TemplateDesigner.OpenNode(32326)] = 135;
            logAvailable[TemplateDesigner.OpenNode(32917)] = 136;
            logAvailable[TemplateDesigner.OpenNode(32434)] = 137;
            logAvailable[TemplateDesigner.OpenNode(31855)] = 138;
            logAvailable[TemplateDesigner.OpenNode(32610)] = 139;
            // This is the second use of OpenNode(31129). If it returns the same string as the
            // earlier call, it overwrites the code 13 set near the top, and the key ends up mapped
            // to 140.
            logAvailable[TemplateDesigner.OpenNode(31129)] = 140;
            logAvailable[TemplateDesigner.OpenNode(32834)] = 141;
            logAvailable[TemplateDesigner.OpenNode(32283)] = 142;
            logAvailable[TemplateDesigner.OpenNode(32760)] = 143;
            logAvailable[TemplateDesigner.OpenNode(32677)] = 144;
            logAvailable[TemplateDesigner.OpenNode(32811)] = 145;
            logAvailable[TemplateDesigner.OpenNode(32890)] = 146;
            logAvailable[TemplateDesigner.OpenNode(32240)] = 147;
            logAvailable[TemplateDesigner.OpenNode(32631)] = 148;
            logAvailable[TemplateDesigner.OpenNode(32022)] = 149;
            logAvailable[TemplateDesigner.OpenNode(31993)] = 150;
            logAvailable[TemplateDesigner.OpenNode(32352)] = 151;
            logAvailable[TemplateDesigner.OpenNode(32587)] = 152;
            logAvailable[TemplateDesigner.OpenNode(32488)] = 153;
            logAvailable[TemplateDesigner.OpenNode(32135)] = 154;
            logAvailable[TemplateDesigner.OpenNode(32707)] = 155;
            logAvailable[TemplateDesigner.OpenNode(32662)] = 156;
            logAvailable[TemplateDesigner.OpenNode(32784)] = 157;
            logAvailable[TemplateDesigner.OpenNode(32204)] = 158;
            logAvailable[TemplateDesigner.OpenNode(32991)] = 159;
            logAvailable[TemplateDesigner.OpenNode(32936)] = 160;
            logAvailable[TemplateDesigner.OpenNode(32949)] = 161;
            logAvailable[TemplateDesigner.OpenNode(33015)] = 162;
            logAvailable[TemplateDesigner.OpenNode(32972)] = 163;
            logAvailable[TemplateDesigner.OpenNode(33004)] = 164;
            logAvailable[TemplateDesigner.OpenNode(32429)] = 165;
            logAvailable[TemplateDesigner.OpenNode(33028)] = 166;
            logAvailable[TemplateDesigner.OpenNode(33100)] = 167;
            logAvailable[TemplateDesigner.OpenNode(33045)] = 168;
            logAvailable[TemplateDesigner.OpenNode(33058)] = 169;
            logAvailable[TemplateDesigner.OpenNode(33081)] = 170;
            logAvailable[TemplateDesigner.OpenNode(33168)] = 171;
            logAvailable[TemplateDesigner.OpenNode(33113)] = 172;
            logAvailable[TemplateDesigner.OpenNode(33126)] = 173;
            logAvailable[TemplateDesigner.OpenNode(33149)] = 174;
            logAvailable[TemplateDesigner.OpenNode(32655)] = 175;
            logAvailable[TemplateDesigner.OpenNode(33181)] = 176;
            logAvailable[TemplateDesigner.OpenNode(33249)] = 177;
            logAvailable[TemplateDesigner.OpenNode(33194)] = 178;
            logAvailable[TemplateDesigner.OpenNode(33207)] = 179;
            logAvailable[TemplateDesigner.OpenNode(33262)] = 180;
            logAvailable[TemplateDesigner.OpenNode(33230)] = 181;
            logAvailable[TemplateDesigner.OpenNode(32873)] = 182;
            logAvailable[TemplateDesigner.OpenNode(32470)] = 183;
            logAvailable[TemplateDesigner.OpenNode(33343)] = 184;
            logAvailable[TemplateDesigner.OpenNode(33288)] = 185;
            logAvailable[TemplateDesigner.OpenNode(33301)] = 186;
            logAvailable[TemplateDesigner.OpenNode(33324)] = 187;
            // Codes are literal constants rather than a running counter. Inserting or removing a
            // line therefore leaves every other code unchanged. A new entry needs its own value,
            // and reusing an existing value would give two keys the same code.
            logAvailable[TemplateDesigner.OpenNode(33356)] = 188;
            logAvailable[TemplateDesigner.OpenNode(32696)] = 189;
            logAvailable[TemplateDesigner.OpenNode(32566)] = 190;
            logAvailable[TemplateDesigner.OpenNode(33456)] = 191;
            logAvailable[TemplateDesigner.OpenNode(33401)] = 192;
            logAvailable[TemplateDesigner.OpenNode(33414)] = 193;
            logAvailable[TemplateDesigner.OpenNode(33480)] = 194;
            logAvailable[TemplateDesigner.OpenNode(33437)] = 195;
            logAvailable[TemplateDesigner.OpenNode(33469)] = 196;
            logAvailable[TemplateDesigner.OpenNode(32513)] = 197;
            logAvailable[TemplateDesigner.OpenNode(33493)] = 198;
            logAvailable[TemplateDesigner.OpenNode(33565)] = 199;
            logAvailable[TemplateDesigner.OpenNode(33510)] = 200;
            logAvailable[TemplateDesigner.OpenNode(33523)] = 201;
            logAvailable[TemplateDesigner.OpenNode(33546)] = 202;
            logAvailable[TemplateDesigner.OpenNode(33633)] = 203;
            logAvailable[TemplateDesigner.OpenNode(33578)] = 204;
            logAvailable[TemplateDesigner.OpenNode(33591)] = 205;
            logAvailable[TemplateDesigner.OpenNode(33614)] = 206;
            logAvailable[TemplateDesigner.OpenNode(32866)] = 207;
            logAvailable[TemplateDesigner.OpenNode(33646)] = 208;
            logAvailable[TemplateDesigner.OpenNode(33714)] = 209;
            logAvailable[TemplateDesigner.OpenNode(33659)] = 210;
            logAvailable[TemplateDesigner.OpenNode(33672)] = 211;
            logAvailable[TemplateDesigner.OpenNode(33727)] = 212;
            logAvailable[TemplateDesigner.OpenNode(33695)] = 213;
            logAvailable[TemplateDesigner.OpenNode(32728)] = 214;
            logAvailable[TemplateDesigner.OpenNode(32548)] = 215;
            logAvailable[TemplateDesigner.OpenNode(33808)] = 216;
            logAvailable[TemplateDesigner.OpenNode(33753)] = 217;
            logAvailable[TemplateDesigner.OpenNode(33766)] = 218;
            logAvailable[TemplateDesigner.OpenNode(33789)] = 219;
            logAvailable[TemplateDesigner.OpenNode(33821)] = 220;
            logAvailable[TemplateDesigner.OpenNode(32773)] = 221;
            logAvailable[TemplateDesigner.OpenNode(33834)] = 222;
            // The final assignment sets the highest code, 223. The dictionary holds at most 224
            // entries, and fewer when keys repeat, as happens with the repeated OpenNode(32041)
            // and OpenNode(31129) calls if they return equal strings.
            logAvailable[TemplateDesigner.OpenNode(32855)] = 223;
        }
    }
}
