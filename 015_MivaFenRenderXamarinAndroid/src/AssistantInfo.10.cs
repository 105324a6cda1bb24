/*
 * Builds a static lookup table from strings to small integer codes and stores it in the class's
 * nextNode field as a new Dictionary<string, int>. Each key is the string StoreLoader.SelectSymbol
 * returns for an integer argument. Each value is that assignment's position in the list, counting
 * up from 0 to 222. The dictionary indexer replaces a key that is already present instead of
 * rejecting it, so a later entry with the same key overwrites an earlier one, and the order of the
 * assignments decides which codes survive.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class AssistantInfo: Menu
    {
        /// <summary>
        /// ViewPage takes no input and returns nothing; its only effect is to replace nextNode.
        /// Each call allocates a fresh dictionary rather than clearing the old one, so a caller
        /// still holding the previous reference keeps the previous table. Calling it twice gives an
        /// equal but separate table, provided SelectSymbol returns the same strings each time.
        /// </summary>
        private static void ViewPage()
        {
            // The dictionary uses the default string comparer, so keys match by exact,
            // case-sensitive ordinal comparison, and two strings that differ only in case become
            // two separate entries. The field is assigned before any entries are added, so the
            // table is filled in place through the field.
            nextNode = new Dictionary<string, int>();
            // Each line stores the next code in sequence under the string looked up for its
            // argument. The indexer setter, unlike Add, does not throw when the key is already
            // present; it overwrites it. If SelectSymbol returned null, this setter would throw
            // ArgumentNullException and stop the fill partway, leaving nextNode holding only the
            // entries written so far.
            nextNode[StoreLoader.SelectSymbol(30922)] = 0;
            nextNode[StoreLoader.SelectSymbol(30933)] = 1;
            nextNode[StoreLoader.SelectSymbol(30946)] = 2;
            nextNode[StoreLoader.SelectSymbol(30963)] = 3;
            nextNode[StoreLoader.SelectSymbol(30984)] = 4;
            nextNode[StoreLoader.SelectSymbol(30997)] = 5;
            nextNode[StoreLoader.SelectSymbol(31012)] = 6;
            nextNode[StoreLoader.SelectSymbol(31807)] = 7;
            nextNode[StoreLoader.SelectSymbol(31052)] = 8;
            nextNode[StoreLoader.SelectSymbol(31071)] = 9;
            nextNode[StoreLoader.SelectSymbol(31092)] = 10;
            nextNode[StoreLoader.SelectSymbol(31109)] = 11;
            nextNode[StoreLoader.SelectSymbol(31118)] = 12;
            // Argument 31129 appears again further down, where it is given code 140. If
            // SelectSymbol yields the same string for the same argument, that later write wins and
            // no lookup can return code 13.
            nextNode[StoreLoader.SelectSymbol(31129)] = 13;
            nextNode[StoreLoader.SelectSymbol(31142)] = 14;
            nextNode[StoreLoader.SelectSymbol(31155)] = 15;
            nextNode[StoreLoader.SelectSymbol(31166)] = 16;
            nextNode[StoreLoader.SelectSymbol(31175)] = 17;
            nextNode[StoreLoader.SelectSymbol(31182)] = 18;
            nextNode[StoreLoader.SelectSymbol(31189)] = 19;
            nextNode[StoreLoader.SelectSymbol(31200)] = 20;
            nextNode[StoreLoader.SelectSymbol(31209)] = 21;
            nextNode[StoreLoader.SelectSymbol(31218)] = 22;
            nextNode[StoreLoader.SelectSymbol(31225)] = 23;
            nextNode[StoreLoader.SelectSymbol(31236)] = 24;
            nextNode[StoreLoader.SelectSymbol(31247)] = 25;
            nextNode[StoreLoader.SelectSymbol(31256)] = 26;
            nextNode[StoreLoader.SelectSymbol(31267)] = 27;
            nextNode[StoreLoader.SelectSymbol(31286)] = 28;
            nextNode[StoreLoader.SelectSymbol(31295)] = 29;
            nextNode[StoreLoader.SelectSymbol(31306)] = 30;
            nextNode[StoreLoader.SelectSymbol(31321)] = 31;
            nextNode[StoreLoader.SelectSymbol(31338)] = 32;
            nextNode[StoreLoader.SelectSymbol(31343)] = 33;
            nextNode[StoreLoader.SelectSymbol(31346)] = 34;
            nextNode[StoreLoader.SelectSymbol(31349)] = 35;
            nextNode[StoreLoader.SelectSymbol(31352)] = 36;
            nextNode[StoreLoader.SelectSymbol(31355)] = 37;
            nextNode[StoreLoader.SelectSymbol(31358)] = 38;
            nextNode[StoreLoader.SelectSymbol(31361)] = 39;
            // Most arguments rise in steady steps, but a few, such as 166 here and 163 further
            // down, lie far outside the surrounding run. The codes still rise by exactly one per
            // line whatever argument is passed, so a code reflects the line's position and not its
            // argument.
            nextNode[StoreLoader.SelectSymbol(166)] = 40;
            nextNode[StoreLoader.SelectSymbol(31364)] = 41;
            nextNode[StoreLoader.SelectSymbol(31367)] = 42;
            nextNode[StoreLoader.SelectSymbol(31370)] = 43;
            nextNode[StoreLoader.SelectSymbol(31373)] = 44;
            nextNode[StoreLoader.SelectSymbol(31376)] = 45;
            nextNode[StoreLoader.SelectSymbol(31379)] = 46;
            nextNode[StoreLoader.SelectSymbol(31382)] = 47;
            nextNode[StoreLoader.SelectSymbol(31385)] = 48;
            nextNode[StoreLoader.SelectSymbol(31388)] = 49;
            nextNode[StoreLoader.SelectSymbol(31391)] = 50;
            nextNode[StoreLoader.SelectSymbol(31394)] = 51;
            nextNode[StoreLoader.SelectSymbol(31397)] = 52;
            nextNode[StoreLoader.SelectSymbol(31400)] = 53;
            nextNode[StoreLoader.SelectSymbol(163)] = 54;
            nextNode[StoreLoader.SelectSymbol(31403)] = 55;
            nextNode[StoreLoader.SelectSymbol(31406)] = 56;
            nextNode[StoreLoader.SelectSymbol(31409)] = 57;
            nextNode[StoreLoader.SelectSymbol(31412)] = 58;
            nextNode[StoreLoader.SelectSymbol(31415)] = 59;
            nextNode[StoreLoader.SelectSymbol(31438)] = 60;
            nextNode[StoreLoader.SelectSymbol(31457)] = 61;
            nextNode[StoreLoader.SelectSymbol(31482)] = 62;
            nextNode[StoreLoader.SelectSymbol(31505)] = 63;
            nextNode[StoreLoader.SelectSymbol(32229)] = 64;
            nextNode[StoreLoader.SelectSymbol(31545)] = 65;
            nextNode[StoreLoader.SelectSymbol(31548)] = 66;
            nextNode[StoreLoader.SelectSymbol(31551)] = 67;
            nextNode[StoreLoader.SelectSymbol(31554)] = 68;
            nextNode[StoreLoader.SelectSymbol(31557)] = 69;
            nextNode[StoreLoader.SelectSymbol(31560)] = 70;
            nextNode[StoreLoader.SelectSymbol(31563)] = 71;
            nextNode[StoreLoader.SelectSymbol(31566)] = 72;
            nextNode[StoreLoader.SelectSymbol(31569)] = 73;
            nextNode[StoreLoader.SelectSymbol(31572)] = 74;
            nextNode[StoreLoader.SelectSymbol(31575)] = 75;
            nextNode[StoreLoader.SelectSymbol(31578)] = 76;
            nextNode[StoreLoader.SelectSymbol(31581)] = 77;
            nextNode[StoreLoader.SelectSymbol(31584)] = 78;
            nextNode[StoreLoader.SelectSymbol(31587)] = 79;
            nextNode[StoreLoader.SelectSymbol(31590)] = 80;
            nextNode[StoreLoader.SelectSymbol(31593)] = 81;
            nextNode[StoreLoader.SelectSymbol(31596)] = 82;
            nextNode[StoreLoader.SelectSymbol(31599)] = 83;
            nextNode[StoreLoader.SelectSymbol(31602)] = 84;
            nextNode[StoreLoader.SelectSymbol(31605)] = 85;
            nextNode[StoreLoader.SelectSymbol(31608)] = 86;
            nextNode[StoreLoader.SelectSymbol(31611)] = 87;
            nextNode[StoreLoader.SelectSymbol(31614)] = 88;
            nextNode[StoreLoader.SelectSymbol(31617)] = 89;
            nextNode[StoreLoader.SelectSymbol(31620)] = 90;
            nextNode[StoreLoader.SelectSymbol(31623)] = 91;
            nextNode[StoreLoader.SelectSymbol(31642)] = 92;
            nextNode[StoreLoader.SelectSymbol(31649)] = 93;
            nextNode[StoreLoader.SelectSymbol(31670)] = 94;
            // Argument 32041 is used seven times, for codes 95, 97, 109, 111, 112, 117 and 125.
            // Traced in order, each write replaces the one before, so once the method finishes
            // that key maps to 125 and the other six codes cannot be reached through it.
            nextNode[StoreLoader.SelectSymbol(32041)] = 95;
            // Code 96 sits between two writes to the same key, but its own key comes from a
            // different argument. It therefore survives unless SelectSymbol(38015) returns a
            // string equal to one produced for another argument.
            nextNode[StoreLoader.SelectSymbol(38015)] = 96;
            nextNode[StoreLoader.SelectSymbol(32041)] = 97;
            nextNode[StoreLoader.SelectSymbol(32054)] = 98;
            nextNode[StoreLoader.SelectSymbol(31762)] = 99;
            nextNode[StoreLoader.SelectSymbol(32083)] = 100;
            nextNode[StoreLoader.SelectSymbol(32164)] = 101;
            nextNode[StoreLoader.SelectSymbol(31961)] = 102;
            nextNode[StoreLoader.SelectSymbol(31974)] = 103;
            nextNode[StoreLoader.SelectSymbol(32251)] = 104;
            nextNode[StoreLoader.SelectSymbol(32181)] = 105;
            nextNode[StoreLoader.SelectSymbol(33275)] = 106;
            nextNode[StoreLoader.SelectSymbol(31882)] = 107;
            nextNode[StoreLoader.SelectSymbol(32483)] = 108;
            // Another write for argument 32041 sets that key to 109 for a moment before a later
            // line replaces it. Moving or deleting the final write for this argument would change
            // the code the key reports.
            nextNode[StoreLoader.SelectSymbol(32041)] = 109;
            nextNode[StoreLoader.SelectSymbol(33388)] = 110;
            nextNode[StoreLoader.SelectSymbol(32041)] = 111;
            nextNode[StoreLoader.SelectSymbol(32041)] = 112;
            nextNode[StoreLoader.SelectSymbol(31526)] = 113;
            nextNode[StoreLoader.SelectSymbol(31031)] = 114;
            nextNode[StoreLoader.SelectSymbol(31830)] = 115;
            nextNode[StoreLoader.SelectSymbol(32108)] = 116;
            nextNode[StoreLoader.SelectSymbol(32041)] = 117;
            nextNode[StoreLoader.SelectSymbol(31948)] = 118;
            nextNode[StoreLoader.SelectSymbol(32416)] = 119;
            nextNode[StoreLoader.SelectSymbol(32272)] = 120;
            nextNode[StoreLoader.SelectSymbol(32636)] = 121;
            nextNode[StoreLoader.SelectSymbol(33740)] = 122;
            nextNode[StoreLoader.SelectSymbol(31909)] = 123;
            nextNode[StoreLoader.SelectSymbol(32561)] = 124;
            // This is the last write for argument 32041, which is why that key ends at 125. Adding
            // a line for the same argument after this one would change the result again, because
            // the latest assignment always wins.
            nextNode[StoreLoader.SelectSymbol(32041)] = 125;
            nextNode[StoreLoader.SelectSymbol(33853)] = 126;
            nextNode[StoreLoader.SelectSymbol(33369)] = 127;
            nextNode[StoreLoader.SelectSymbol(31691)] = 128;
            nextNode[StoreLoader.SelectSymbol(31712)] = 129;
            nextNode[StoreLoader.SelectSymbol(31721)] = 130;
            nextNode[StoreLoader.SelectSymbol(31790)] = 131;
            nextNode[StoreLoader.SelectSymbol(31755)] = 132;
            nextNode[StoreLoader.SelectSymbol(32741)] = 133;
            nextNode[StoreLoader.SelectSymbol(31775)] = 134;
            nextNode[StoreLoader.SelectSymbol(32326)] = 135;
            nextNode[StoreLoader.SelectSymbol(32917)] = 136;
            nextNode[StoreLoader.SelectSymbol(32434)] = 137;
            nextNode[StoreLoader.SelectSymbol(31855)] = 138;
            nextNode[StoreLoader.SelectSymbol(32610)] = 139;
            // This second use of argument 31129 stores 140 and replaces the 13 written near the
            // top of the table. Code 140 is what a lookup of that string returns.
            nextNode[StoreLoader.SelectSymbol(31129)] = 140;
            nextNode[StoreLoader.SelectSymbol(32834)] = 141;
            nextNode[StoreLoader.SelectSymbol(32283)] = 142;
            nextNode[StoreLoader.SelectSymbol(32760)] = 143;
            nextNode[StoreLoader.SelectSymbol(32677)] = 144;
            nextNode[StoreLoader.SelectSymbol(32811)] = 145;
            nextNode[StoreLoader.SelectSymbol(32890)] = 146;
            nextNode[StoreLoader.SelectSymbol(32240)] = 147;
            nextNode[StoreLoader.SelectSymbol(32631)] = 148;
            nextNode[StoreLoader.SelectSymbol(32022)] = 149;
            nextNode[StoreLoader.SelectSymbol(31993)] = 150;
            nextNode[StoreLoader.SelectSymbol(32352)] = 151;
            nextNode[StoreLoader.SelectSymbol(32587)] = 152;
            nextNode[StoreLoader.SelectSymbol(32488)] = 153;
            nextNode[StoreLoader.SelectSymbol(32135)] = 154;
            nextNode[StoreLoader.SelectSymbol(32707)] = 155;
            nextNode[StoreLoader.SelectSymbol(32662)] = 156;
            nextNode[StoreLoader.SelectSymbol(32784)] = 157;
            nextNode[StoreLoader.SelectSymbol(32204)] = 158;
            nextNode[StoreLoader.SelectSymbol(32991)] = 159;
            nextNode[StoreLoader.SelectSymbol(32936)] = 160;
            nextNode[StoreLoader.SelectSymbol(32949)] = 161;
            nextNode[StoreLoader.SelectSymbol(33015)] = 162;
            nextNode[StoreLoader.SelectSymbol(32972)] = 163;
            nextNode[StoreLoader.SelectSymbol(33004)] = 164;
            nextNode[StoreLoader.SelectSymbol(32429)] = 165;
            nextNode[StoreLoader.SelectSymbol(33028)] = 166;
            nextNode[StoreLoader.SelectSymbol(33100)] = 167;
            nextNode[StoreLoader.SelectSymbol(33045)] = 168;
            nextNode[StoreLoader.SelectSymbol(33058)] = 169;
            nextNode[StoreLoader.SelectSymbol(33081)] = 170;
            nextNode[StoreLoader.SelectSymbol(33168)] = 171;
            nextNode[StoreLoader.SelectSymbol(33113)] = 172;
            nextNode[StoreLoader.SelectSymbol(33126)] = 173;
            nextNode[StoreLoader.SelectSymbol(33149)] = 174;
            nextNode[StoreLoader.SelectSymbol(32655)] = 175;
            nextNode[StoreLoader.SelectSymbol(33181)] = 176;
            nextNode[StoreLoader.SelectSymbol(33249)] = 177;
            nextNode[StoreLoader.SelectSymbol(33194)] = 178;
            nextNode[StoreLoader.SelectSymbol(33207)] = 179;
            nextNode[StoreLoader.SelectSymbol(33262)] = 180;
            nextNode[StoreLoader.SelectSymbol(33230)] = 181;
            nextNode[StoreLoader.SelectSymbol(32873)] = 182;
            nextNode[StoreLoader.SelectSymbol(32470)] = 183;
            nextNode[StoreLoader.SelectSymbol(33343)] = 184;
            nextNode[StoreLoader.SelectSymbol(33288)] = 185;
            nextNode[StoreLoader.SelectSymbol(33301)] = 186;
            nextNode[StoreLoader.SelectSymbol(33324)] = 187;
            nextNode[StoreLoader.SelectSymbol(33356)] = 188;
            nextNode[StoreLoader.SelectSymbol(32696)] = 189;
            nextNode[StoreLoader.SelectSymbol(32566)] = 190;
            nextNode[StoreLoader.SelectSymbol(33456)] = 191;
            nextNode[StoreLoader.SelectSymbol(33401)] = 192;
            nextNode[StoreLoader.SelectSymbol(33414)] = 193;
            nextNode[StoreLoader.SelectSymbol(33480)] = 194;
            nextNode[StoreLoader.SelectSymbol(33437)] = 195;
            nextNode[StoreLoader.SelectSymbol(33469)] = 196;
            nextNode[StoreLoader.SelectSymbol(32513)] = 197;
            nextNode[StoreLoader.SelectSymbol(33493)] = 198;
            nextNode[StoreLoader.SelectSymbol(33565)] = 199;
            nextNode[StoreLoader.SelectSymbol(33510)] = 200;
            nextNode[StoreLoader.SelectSymbol(33523)] = 201;
            nextNode[StoreLoader.SelectSymbol(33546)] = 202;
            nextNode[StoreLoader.SelectSymbol(33633)] = 203;
            nextNode[StoreLoader.SelectSymbol(33578)] = 204;
            nextNode[StoreLoader.SelectSymbol(33591)] = 205;
            nextNode[StoreLoader.SelectSymbol(33614)] = 206;
            nextNode[StoreLoader.SelectSymbol(32866)] = 207;
            nextNode[StoreLoader.SelectSymbol(33646)] = 208;
            nextNode[StoreLoader.SelectSymbol(33714)] = 209;
            nextNode[StoreLoader.SelectSymbol(33659)] = 210;
            // There are 223 assignments, and seven are overwritten by later writes of a repeated
            // argument: six for 32041 and one for 31129. The table therefore ends with at most 216
            // entries, or fewer if different arguments yield equal strings. The highest code
            // present is 222, from the final line that follows.
            nextNode[StoreLoader.SelectSymbol(33672)] = 211;
            nextNode[StoreLoader.SelectSymbol(33727)] = 212;
            nextNode[StoreLoader.SelectSymbol(33695)] = 213;
            nextNode[StoreLoader.SelectSymbol(32728)] = 214;
            nextNode[StoreLoader.SelectSymbol(32548)] = 215;
            nextNode[StoreLoader.SelectSymbol(33808)] = 216;
            nextNode[StoreLoader.SelectSymbol(33753)] = 217;
            nextNode[StoreLoader.SelectSymbol(33766)] = 218;
            nextNode[StoreLoader.SelectSymbol(33789)] = 219;
            nextNode[StoreLoader.SelectSymbol(33821)] = 220;
            nextNode[StoreLoader.SelectSymbol(32773)] = 221;
            nextNode[StoreLoader.SelectSymbol(33834)] = 222;
        }
    }
}
