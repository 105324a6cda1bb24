/*
 * Builds a static lookup from strings to small integers. NavigateMemory creates a fresh Dictionary
 * and fills it with strings returned by AssistantSerializer.CopyClient. It pairs each string with
 * a number that rises by one per line, from 0 to 222. The stored number does not follow from the
 * argument passed to CopyClient; it comes only from the line's position in the list. The shared
 * state is the static urlSet field of the partial TeltanexEditor class, which holds nothing until
 * NavigateMemory has run. Some CopyClient arguments repeat, so later lines can overwrite earlier
 * ones and the order of the assignments matters.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    partial class TeltanexEditor : OptionsScope
    {
        /// <summary>
        /// Shared by every TeltanexEditor instance because it is static. It stays null until
        /// NavigateMemory runs, so an indexer or TryGetValue call on it before then throws
        /// NullReferenceException. The dictionary uses the default string comparer, so keys match
        /// ordinally and case-sensitively.
        /// </summary>
        static Dictionary<string, int> urlSet;
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to replace urlSet. Each call
        /// rebuilds the whole table from the first entry and drops the earlier dictionary from the
        /// field. Two calls give the same content only if CopyClient returns the same strings both
        /// times.
        /// </summary>
        static void NavigateMemory()
        {
            // The field points at the new, empty dictionary before any entry is added. If a
            // CopyClient call throws partway, urlSet keeps the entries added up to that point
            // rather than the previous table. Code that reads urlSet while this method is filling
            // it sees only the entries added so far.
            urlSet = new Dictionary<string, int>();
            // Each line stores the string CopyClient returns for its argument as the key and the
            // line's sequence number as the value. The indexer setter is used instead of Add, so
            // an equal key that already exists has its value replaced rather than raising
            // ArgumentException. A null key still throws ArgumentNullException.
            urlSet[AssistantSerializer.CopyClient(30922)] = 0;
            urlSet[AssistantSerializer.CopyClient(30933)] = 1;
            urlSet[AssistantSerializer.CopyClient(30946)] = 2;
            urlSet[AssistantSerializer.CopyClient(30963)] = 3;
            urlSet[AssistantSerializer.CopyClient(30984)] = 4;
            urlSet[AssistantSerializer.CopyClient(30997)] = 5;
            urlSet[AssistantSerializer.CopyClient(31012)] = 6;
            // Arguments are not in ascending order here: 31807 sits between 31012 and 31052. The
            // stored value therefore cannot be computed from the argument; the list order alone
            // sets it.
            urlSet[AssistantSerializer.CopyClient(31807)] = 7;
            urlSet[AssistantSerializer.CopyClient(31052)] = 8;
            urlSet[AssistantSerializer.CopyClient(31071)] = 9;
            urlSet[AssistantSerializer.CopyClient(31092)] = 10;
            urlSet[AssistantSerializer.CopyClient(31109)] = 11;
            urlSet[AssistantSerializer.CopyClient(31118)] = 12;
            urlSet[AssistantSerializer.CopyClient(31129)] = 13;
            urlSet[AssistantSerializer.CopyClient(31142)] = 14;
            urlSet[AssistantSerializer.CopyClient(31155)] = 15;
            urlSet[AssistantSerializer.CopyClient(31166)] = 16;
            urlSet[AssistantSerializer.CopyClient(31175)] = 17;
            urlSet[AssistantSerializer.CopyClient(31182)] = 18;
            urlSet[AssistantSerializer.CopyClient(31189)] = 19;
            urlSet[AssistantSerializer.CopyClient(31200)] = 20;
            urlSet[AssistantSerializer.CopyClient(31209)] = 21;
            urlSet[AssistantSerializer.CopyClient(31218)] = 22;
            urlSet[AssistantSerializer.CopyClient(31225)] = 23;
            urlSet[AssistantSerializer.CopyClient(31236)] = 24;
            urlSet[AssistantSerializer.CopyClient(31247)] = 25;
            urlSet[AssistantSerializer.CopyClient(31256)] = 26;
            urlSet[AssistantSerializer.CopyClient(31267)] = 27;
            urlSet[AssistantSerializer.CopyClient(31286)] = 28;
            urlSet[AssistantSerializer.CopyClient(31295)] = 29;
            urlSet[AssistantSerializer.CopyClient(31306)] = 30;
            urlSet[AssistantSerializer.CopyClient(31321)] = 31;
            urlSet[AssistantSerializer.CopyClient(31338)] = 32;
            // From here up to value 59 the arguments rise by 3 each while the values still rise by
            // 1, so the value again follows position only.
            urlSet[AssistantSerializer.CopyClient(31343)] = 33;
            urlSet[AssistantSerializer.CopyClient(31346)] = 34;
            urlSet[AssistantSerializer.CopyClient(31349)] = 35;
            urlSet[AssistantSerializer.CopyClient(31352)] = 36;
            urlSet[AssistantSerializer.CopyClient(31355)] = 37;
            urlSet[AssistantSerializer.CopyClient(31358)] = 38;
            urlSet[AssistantSerializer.CopyClient(31361)] = 39;
            // Small arguments such as 166 here and 163 further down get the next number in
            // sequence like any other line. The value is 40 because this is the forty-first
            // assignment.
            urlSet[AssistantSerializer.CopyClient(166)] = 40;
            urlSet[AssistantSerializer.CopyClient(31364)] = 41;
            urlSet[AssistantSerializer.CopyClient(31367)] = 42;
            urlSet[AssistantSerializer.CopyClient(31370)] = 43;
            urlSet[AssistantSerializer.CopyClient(31373)] = 44;
            urlSet[AssistantSerializer.CopyClient(31376)] = 45;
            urlSet[AssistantSerializer.CopyClient(31379)] = 46;
            urlSet[AssistantSerializer.CopyClient(31382)] = 47;
            urlSet[AssistantSerializer.CopyClient(31385)] = 48;
            urlSet[AssistantSerializer.CopyClient(31388)] = 49;
            urlSet[AssistantSerializer.CopyClient(31391)] = 50;
            urlSet[AssistantSerializer.CopyClient(31394)] = 51;
            urlSet[AssistantSerializer.CopyClient(31397)] = 52;
            urlSet[AssistantSerializer.CopyClient(31400)] = 53;
            urlSet[AssistantSerializer.CopyClient(163)] = 54;
            urlSet[AssistantSerializer.CopyClient(31403)] = 55;
            urlSet[AssistantSerializer.CopyClient(31406)] = 56;
            urlSet[AssistantSerializer.CopyClient(31409)] = 57;
            urlSet[AssistantSerializer.CopyClient(31412)] = 58;
            urlSet[AssistantSerializer.CopyClient(31415)] = 59;
            urlSet[AssistantSerializer.CopyClient(31438)] = 60;
            urlSet[AssistantSerializer.CopyClient(31457)] = 61;
            urlSet[AssistantSerializer.CopyClient(31482)] = 62;
            urlSet[AssistantSerializer.CopyClient(31505)] = 63;
            urlSet[AssistantSerializer.CopyClient(32229)] = 64;
            urlSet[AssistantSerializer.CopyClient(31545)] = 65;
            urlSet[AssistantSerializer.CopyClient(31548)] = 66;
            urlSet[AssistantSerializer.CopyClient(31551)] = 67;
            urlSet[AssistantSerializer.CopyClient(31554)] = 68;
            urlSet[AssistantSerializer.CopyClient(31557)] = 69;
            urlSet[AssistantSerializer.CopyClient(31560)] = 70;
            urlSet[AssistantSerializer.CopyClient(31563)] = 71;
            urlSet[AssistantSerializer.CopyClient(31566)] = 72;
            urlSet[AssistantSerializer.CopyClient(31569)] = 73;
            urlSet[AssistantSerializer.CopyClient(31572)] = 74;
            urlSet[AssistantSerializer.CopyClient(31575)] = 75;
            urlSet[AssistantSerializer.CopyClient(31578)] = 76;
            urlSet[AssistantSerializer.CopyClient(31581)] = 77;
            urlSet[AssistantSerializer.CopyClient(31584)] = 78;
            urlSet[AssistantSerializer.CopyClient(31587)] = 79;
            urlSet[AssistantSerializer.CopyClient(31590)] = 80;
            urlSet[AssistantSerializer.CopyClient(31593)] = 81;
            urlSet[AssistantSerializer.CopyClient(31596)] = 82;
            urlSet[AssistantSerializer.CopyClient(31599)] = 83;
            urlSet[AssistantSerializer.CopyClient(31602)] = 84;
            urlSet[AssistantSerializer.CopyClient(31605)] = 85;
            urlSet[AssistantSerializer.CopyClient(31608)] = 86;
            urlSet[AssistantSerializer.CopyClient(31611)] = 87;
            urlSet[AssistantSerializer.CopyClient(31614)] = 88;
            urlSet[AssistantSerializer.CopyClient(31617)] = 89;
            urlSet[AssistantSerializer.CopyClient(31620)] = 90;
            urlSet[AssistantSerializer.CopyClient(31623)] = 91;
            urlSet[AssistantSerializer.CopyClient(31642)] = 92;
            urlSet[AssistantSerializer.CopyClient(31649)] = 93;
            urlSet[AssistantSerializer.CopyClient(31670)] = 94;
            // Argument 32041 recurs for values 95, 97, 109, 111, 112, 117 and 125. If CopyClient
            // gives the same string each time, each later line overwrites the earlier one. That
            // key then finally maps to 125, and 95, 97, 109, 111, 112 and 117 cannot be reached
            // through it.
            urlSet[AssistantSerializer.CopyClient(32041)] = 95;
            urlSet[AssistantSerializer.CopyClient(38015)] = 96;
            urlSet[AssistantSerializer.CopyClient(32041)] = 97;
            urlSet[AssistantSerializer.CopyClient(32054)] = 98;
            urlSet[AssistantSerializer.CopyClient(31762)] = 99;
            urlSet[AssistantSerializer.CopyClient(32083)] = 100;
            urlSet[AssistantSerializer.CopyClient(32164)] = 101;
            urlSet[AssistantSerializer.CopyClient(31961)] = 102;
            urlSet[AssistantSerializer.CopyClient(31974)] = 103;
            urlSet[AssistantSerializer.CopyClient(32251)] = 104;
            urlSet[AssistantSerializer.CopyClient(32181)] = 105;
            urlSet[AssistantSerializer.CopyClient(33275)] = 106;
            urlSet[AssistantSerializer.CopyClient(31882)] = 107;
            urlSet[AssistantSerializer.CopyClient(32483)] = 108;
            urlSet[AssistantSerializer.CopyClient(32041)] = 109;
            urlSet[AssistantSerializer.CopyClient(33388)] = 110;
            urlSet[AssistantSerializer.CopyClient(32041)] = 111;
            urlSet[AssistantSerializer.CopyClient(32041)] = 112;
            urlSet[AssistantSerializer.CopyClient(31526)] = 113;
            urlSet[AssistantSerializer.CopyClient(31031)] = 114;
            urlSet[AssistantSerializer.CopyClient(31830)] = 115;
            urlSet[AssistantSerializer.CopyClient(32108)] = 116;
            urlSet[AssistantSerializer.CopyClient(32041)] = 117;
            urlSet[AssistantSerializer.CopyClient(31948)] = 118;
            urlSet[AssistantSerializer.CopyClient(32416)] = 119;
            urlSet[AssistantSerializer.CopyClient(32272)] = 120;
            urlSet[AssistantSerializer.CopyClient(32636)] = 121;
            urlSet[AssistantSerializer.CopyClient(33740)] = 122;
            urlSet[AssistantSerializer.CopyClient(31909)] = 123;
            urlSet[AssistantSerializer.CopyClient(32561)] = 124;
            urlSet[AssistantSerializer.CopyClient(32041)] = 125;
            urlSet[AssistantSerializer.CopyClient(33853)] = 126;
            urlSet[AssistantSerializer.CopyClient(33369)] = 127;
            // Reordering lines changes results in two ways. Inserting or removing a line shifts
            // every later value. For a repeated key, the surviving number comes from whichever
            // assignment runs last.
            urlSet[AssistantSerializer.CopyClient(31691)] = 128;
            urlSet[AssistantSerializer.CopyClient(31712)] = 129;
            urlSet[AssistantSerializer.CopyClient(31721)] = 130;
            urlSet[AssistantSerializer.CopyClient(31790)] = 131;
            urlSet[AssistantSerializer.CopyClient(31755)] = 132;
            urlSet[AssistantSerializer.CopyClient(32741)] = 133;
            urlSet[AssistantSerializer.CopyClient(31775)] = 134;
            urlSet[AssistantSerializer.CopyClient(32326)] = 135;
            urlSet[AssistantSerializer.CopyClient(32917)] = 136;
            urlSet[AssistantSerializer.CopyClient(32434)] = 137;
            urlSet[AssistantSerializer.CopyClient(31855)] = 138;
            urlSet[AssistantSerializer.CopyClient(32610)] = 139;
            // Argument 31129 was also used for value 13 earlier. If it returns the same string,
            // this assignment replaces 13 with 140, so a lookup of that key yields 140 once the
            // method finishes.
            urlSet[AssistantSerializer.CopyClient(31129)] = 140;
            urlSet[AssistantSerializer.CopyClient(32834)] = 141;
            urlSet[AssistantSerializer.CopyClient(32283)] = 142;
            urlSet[AssistantSerializer.CopyClient(32760)] = 143;
            urlSet[AssistantSerializer.CopyClient(32677)] = 144;
            urlSet[AssistantSerializer.CopyClient(32811)] = 145;
            urlSet[AssistantSerializer.CopyClient(32890)] = 146;
            urlSet[AssistantSerializer.CopyClient(32240)] = 147;
            urlSet[AssistantSerializer.CopyClient(32631)] = 148;
            urlSet[AssistantSerializer.CopyClient(32022)] = 149;
            urlSet[AssistantSerializer.CopyClient(31993)] = 150;
            urlSet[AssistantSerializer.CopyClient(32352)] = 151;
            urlSet[AssistantSerializer.CopyClient(32587)] = 152;
            urlSet[AssistantSerializer.CopyClient(32488)] = 153;
            urlSet[AssistantSerializer.CopyClient(32135)] = 154;
            urlSet[AssistantSerializer.CopyClient(32707)] = 155;
            urlSet[AssistantSerializer.CopyClient(32662)] = 156;
            urlSet[AssistantSerializer.CopyClient(32784)] = 157;
            urlSet[AssistantSerializer.CopyClient(32204)] = 158;
            urlSet[AssistantSerializer.CopyClient(32991)] = 159;
            urlSet[AssistantSerializer.CopyClient(32936)] = 160;
            urlSet[AssistantSerializer.CopyClient(32949)] = 161;
            urlSet[AssistantSerializer.CopyClient(33015)] = 162;
            urlSet[AssistantSerializer.CopyClient(32972)] = 163;
            urlSet[AssistantSerializer.CopyClient(33004)] = 164;
            urlSet[AssistantSerializer.CopyClient(32429)] = 165;
            urlSet[AssistantSerializer.CopyClient(33028)] = 166;
            urlSet[AssistantSerializer.CopyClient(33100)] = 167;
            urlSet[AssistantSerializer.CopyClient(33045)] = 168;
            urlSet[AssistantSerializer.CopyClient(33058)] = 169;
            urlSet[AssistantSerializer.CopyClient(33081)] = 170;
            urlSet[AssistantSerializer.CopyClient(33168)] = 171;
            urlSet[AssistantSerializer.CopyClient(33113)] = 172;
            urlSet[AssistantSerializer.CopyClient(33126)] = 173;
            urlSet[AssistantSerializer.CopyClient(33149)] = 174;
            urlSet[AssistantSerializer.CopyClient(32655)] = 175;
            urlSet[AssistantSerializer.CopyClient(33181)] = 176;
            urlSet[AssistantSerializer.CopyClient(33249)] = 177;
            urlSet[AssistantSerializer.CopyClient(33194)] = 178;
            urlSet[AssistantSerializer.CopyClient(33207)] = 179;
            urlSet[AssistantSerializer.CopyClient(33262)] = 180;
            urlSet[AssistantSerializer.CopyClient(33230)] = 181;
            urlSet[AssistantSerializer.CopyClient(32873)] = 182;
            urlSet[AssistantSerializer.CopyClient(32470)] = 183;
            urlSet[AssistantSerializer.CopyClient(33343)] = 184;
            urlSet[AssistantSerializer.CopyClient(33288)] = 185;
            urlSet[AssistantSerializer.CopyClient(33301)] = 186;
            urlSet[AssistantSerializer.CopyClient(33324)] = 187;
            urlSet[AssistantSerializer.CopyClient(33356)] = 188;
            urlSet[AssistantSerializer.CopyClient(32696)] = 189;
            urlSet[AssistantSerializer.CopyClient(32566)] = 190;
            urlSet[AssistantSerializer.CopyClient(33456)] = 191;
            urlSet[AssistantSerializer.CopyClient(33401)] = 192;
            urlSet[AssistantSerializer.CopyClient(33414)] = 193;
            urlSet[AssistantSerializer.CopyClient(33480)] = 194;
            urlSet[AssistantSerializer.CopyClient(33437)] = 195;
            urlSet[AssistantSerializer.CopyClient(33469)] = 196;
            urlSet[AssistantSerializer.CopyClient(32513)] = 197;
            urlSet[AssistantSerializer.CopyClient(33493)] = 198;
            urlSet[AssistantSerializer.CopyClient(33565)] = 199;
            urlSet[AssistantSerializer.CopyClient(33510)] = 200;
            urlSet[AssistantSerializer.CopyClient(33523)] = 201;
            urlSet[AssistantSerializer.CopyClient(33546)] = 202;
            urlSet[AssistantSerializer.CopyClient(33633)] = 203;
            urlSet[AssistantSerializer.CopyClient(33578)] = 204;
            urlSet[AssistantSerializer.CopyClient(33591)] = 205;
            urlSet[AssistantSerializer.CopyClient(33614)] = 206;
            urlSet[AssistantSerializer.CopyClient(32866)] = 207;
            urlSet[AssistantSerializer.CopyClient(33646)] = 208;
            urlSet[AssistantSerializer.CopyClient(33714)] = 209;
            urlSet[AssistantSerializer.CopyClient(33659)] = 210;
            urlSet[AssistantSerializer.CopyClient(33672)] = 211;
            urlSet[AssistantSerializer.CopyClient(33727)] = 212;
            urlSet[AssistantSerializer.CopyClient(33695)] = 213;
            urlSet[AssistantSerializer.CopyClient(32728)] = 214;
            urlSet[AssistantSerializer.CopyClient(32548)] = 215;
            urlSet[AssistantSerializer.CopyClient(33808)] = 216;
            urlSet[AssistantSerializer.CopyClient(33753)] = 217;
            urlSet[AssistantSerializer.CopyClient(33766)] = 218;
            urlSet[AssistantSerializer.CopyClient(33789)] = 219;
            urlSet[AssistantSerializer.CopyClient(33821)] = 220;
            urlSet[AssistantSerializer.CopyClient(32773)] = 221;
            // Final assignment, giving the highest value, 222. The dictionary holds at most 223
            // entries, and fewer when keys repeat. If the two repeated arguments above return
            // stable strings, at most 216 entries remain: 223 minus six extra uses of 32041 and
            // one extra use of 31129.
            urlSet[AssistantSerializer.CopyClient(33834)] = 222;
        }
    }
}
