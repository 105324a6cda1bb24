/*
 * Builds a lookup from string keys to the consecutive integers 0 through 222 and stores it in the
 * static field uriAvailable. Each key is produced at run time by TemplateDesigner.OpenNode from a
 * numeric argument, so the key text never appears here. ConnectEmulator creates a new dictionary,
 * assigns it to the field at once, and then fills it one indexer write at a time, with values
 * rising by one per line. Code reading uriAvailable afterwards gets the number a given string was
 * last assigned here. A lookup with a string that was never added finds no entry.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class AddinProvider : ToolbarSettings
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is replacing uriAvailable and
        /// whatever OpenNode does when called. Every call builds a fresh dictionary, so a second
        /// call drops the earlier map, including any entries other code put into it, and calls
        /// OpenNode again for every argument. Nothing here locks or checks whether the field is
        /// already set, so callers must decide when this runs relative to code that reads the
        /// field.
        /// </summary>
        private static void ConnectEmulator()
        {
            // The field gets the new dictionary before any entry is added. While this method runs,
            // or if a later line throws, readers of uriAvailable therefore see a partly filled
            // map. No comparer is passed, so the default string comparer applies and keys match by
            // exact, case-sensitive content. For example, if OpenNode returned null for some
            // argument, the indexer would throw ArgumentNullException, and the entries for that
            // line and all lines after it would be absent.
            uriAvailable = new Dictionary<string, int>();
            // Entries are written with the indexer rather than Add. A new key is inserted, and a
            // key already present has its stored number replaced instead of causing an exception.
            // Values follow line order: 0 here, 1 on the next line, and so on up to 222. A key's
            // final value is therefore the position of the last line that writes it.
            uriAvailable[TemplateDesigner.OpenNode(30922)] = 0;
            uriAvailable[TemplateDesigner.OpenNode(30933)] = 1;
            uriAvailable[TemplateDesigner.OpenNode(30946)] = 2;
            uriAvailable[TemplateDesigner.OpenNode(30963)] = 3;
            uriAvailable[TemplateDesigner.OpenNode(30984)] = 4;
            uriAvailable[TemplateDesigner.OpenNode(30997)] = 5;
            uriAvailable[TemplateDesigner.OpenNode(31012)] = 6;
            uriAvailable[TemplateDesigner.OpenNode(31807)] = 7;
            uriAvailable[TemplateDesigner.OpenNode(31052)] = 8;
            uriAvailable[TemplateDesigner.OpenNode(31071)] = 9;
            uriAvailable[TemplateDesigner.OpenNode(31092)] = 10;
            uriAvailable[TemplateDesigner.OpenNode(31109)] = 11;
            uriAvailable[TemplateDesigner.OpenNode(31118)] = 12;
            // The argument 31129 is passed again on the line for value 140. If OpenNode returns
            // equal strings for equal arguments, this key holds 13 only until that later line
            // runs, and 140 once the method finishes.
            uriAvailable[TemplateDesigner.OpenNode(31129)] = 13;
            uriAvailable[TemplateDesigner.OpenNode(31142)] = 14;
            uriAvailable[TemplateDesigner.OpenNode(31155)] = 15;
            uriAvailable[TemplateDesigner.OpenNode(31166)] = 16;
            uriAvailable[TemplateDesigner.OpenNode(31175)] = 17;
            uriAvailable[TemplateDesigner.OpenNode(31182)] = 18;
            uriAvailable[TemplateDesigner.OpenNode(31189)] = 19;
            uriAvailable[TemplateDesigner.OpenNode(31200)] = 20;
            uriAvailable[TemplateDesigner.OpenNode(31209)] = 21;
            uriAvailable[TemplateDesigner.OpenNode(31218)] = 22;
            uriAvailable[TemplateDesigner.OpenNode(31225)] = 23;
            uriAvailable[TemplateDesigner.OpenNode(31236)] = 24;
            uriAvailable[TemplateDesigner.OpenNode(31247)] = 25;
            uriAvailable[TemplateDesigner.OpenNode(31256)] = 26;
            uriAvailable[TemplateDesigner.OpenNode(31267)] = 27;
            uriAvailable[TemplateDesigner.OpenNode(31286)] = 28;
            uriAvailable[TemplateDesigner.OpenNode(31295)] = 29;
            uriAvailable[TemplateDesigner.OpenNode(31306)] = 30;
            uriAvailable[TemplateDesigner.OpenNode(31321)] = 31;
            uriAvailable[TemplateDesigner.OpenNode(31338)] = 32;
            uriAvailable[TemplateDesigner.OpenNode(31343)] = 33;
            uriAvailable[TemplateDesigner.OpenNode(31346)] = 34;
            uriAvailable[TemplateDesigner.OpenNode(31349)] = 35;
            uriAvailable[TemplateDesigner.OpenNode(31352)] = 36;
            uriAvailable[TemplateDesigner.OpenNode(31355)] = 37;
            uriAvailable[TemplateDesigner.OpenNode(31358)] = 38;
            uriAvailable[TemplateDesigner.OpenNode(31361)] = 39;
            // Values keep rising by exactly one even where the argument jumps far out of its
            // neighbours' range, as with 166 here and 163 for value 54. The stored number depends
            // only on line position, never on the argument passed to OpenNode.
            uriAvailable[TemplateDesigner.OpenNode(166)] = 40;
            uriAvailable[TemplateDesigner.OpenNode(31364)] = 41;
            uriAvailable[TemplateDesigner.OpenNode(31367)] = 42;
            uriAvailable[TemplateDesigner.OpenNode(31370)] = 43;
            uriAvailable[TemplateDesigner.OpenNode(31373)] = 44;
            uriAvailable[TemplateDesigner.OpenNode(31376)] = 45;
            uriAvailable[TemplateDesigner.OpenNode(31379)] = 46;
            uriAvailable[TemplateDesigner.OpenNode(31382)] = 47;
            uriAvailable[TemplateDesigner.OpenNode(31385)] = 48;
            uriAvailable[TemplateDesigner.OpenNode(31388)] = 49;
            uriAvailable[TemplateDesigner.OpenNode(31391)] = 50;
            uriAvailable[TemplateDesigner.OpenNode(31394)] = 51;
            uriAvailable[TemplateDesigner.OpenNode(31397)] = 52;
            uriAvailable[TemplateDesigner.OpenNode(31400)] = 53;
            uriAvailable[TemplateDesigner.OpenNode(163)] = 54;
            uriAvailable[TemplateDesigner.OpenNode(31403)] = 55;
            uriAvailable[TemplateDesigner.OpenNode(31406)] = 56;
            uriAvailable[TemplateDesigner.OpenNode(31409)] = 57;
            uriAvailable[TemplateDesigner.OpenNode(31412)] = 58;
            uriAvailable[TemplateDesigner.OpenNode(31415)] = 59;
            uriAvailable[TemplateDesigner.OpenNode(31438)] = 60;
            uriAvailable[TemplateDesigner.OpenNode(31457)] = 61;
            uriAvailable[TemplateDesigner.OpenNode(31482)] = 62;
            uriAvailable[TemplateDesigner.OpenNode(31505)] = 63;
            uriAvailable[TemplateDesigner.OpenNode(32229)] = 64;
            uriAvailable[TemplateDesigner.OpenNode(31545)] = 65;
            uriAvailable[TemplateDesigner.OpenNode(31548)] = 66;
            uriAvailable[TemplateDesigner.OpenNode(31551)] = 67;
            uriAvailable[TemplateDesigner.OpenNode(31554)] = 68;
            uriAvailable[TemplateDesigner.OpenNode(31557)] = 69;
            uriAvailable[TemplateDesigner.OpenNode(31560)] = 70;
            uriAvailable[TemplateDesigner.OpenNode(31563)] = 71;
            uriAvailable[TemplateDesigner.OpenNode(31566)] = 72;
            uriAvailable[TemplateDesigner.OpenNode(31569)] = 73;
            uriAvailable[TemplateDesigner.OpenNode(31572)] = 74;
            uriAvailable[TemplateDesigner.OpenNode(31575)] = 75;
            uriAvailable[TemplateDesigner.OpenNode(31578)] = 76;
            uriAvailable[TemplateDesigner.OpenNode(31581)] = 77;
            uriAvailable[TemplateDesigner.OpenNode(31584)] = 78;
            uriAvailable[TemplateDesigner.OpenNode(31587)] = 79;
            uriAvailable[TemplateDesigner.OpenNode(31590)] = 80;
            uriAvailable[TemplateDesigner.OpenNode(31593)] = 81;
            uriAvailable[TemplateDesigner.OpenNode(31596)] = 82;
            uriAvailable[TemplateDesigner.OpenNode(31599)] = 83;
            uriAvailable[TemplateDesigner.OpenNode(31602)] = 84;
            uriAvailable[TemplateDesigner.OpenNode(31605)] = 85;
            uriAvailable[TemplateDesigner.OpenNode(31608)] = 86;
            uriAvailable[TemplateDesigner.OpenNode(31611)] = 87;
            uriAvailable[TemplateDesigner.OpenNode(31614)] = 88;
            uriAvailable[TemplateDesigner.OpenNode(31617)] = 89;
            uriAvailable[TemplateDesigner.OpenNode(31620)] = 90;
            uriAvailable[TemplateDesigner.OpenNode(31623)] = 91;
            uriAvailable[TemplateDesigner.OpenNode(31642)] = 92;
            uriAvailable[TemplateDesigner.OpenNode(31649)] = 93;
            uriAvailable[TemplateDesigner.OpenNode(31670)] = 94;
            // The argument 32041 recurs on the lines for values 95, 97, 109, 111, 112, 117 and
            // 125. If equal arguments give equal strings, each of these writes overwrites the one
            // before. The key then ends at 125, and the intermediate numbers are not returned by
            // any lookup once the method completes.
            uriAvailable[TemplateDesigner.OpenNode(32041)] = 95;
            uriAvailable[TemplateDesigner.OpenNode(38015)] = 96;
            uriAvailable[TemplateDesigner.OpenNode(32041)] = 97;
            uriAvailable[TemplateDesigner.OpenNode(32054)] = 98;
            uriAvailable[TemplateDesigner.OpenNode(31762)] = 99;
            uriAvailable[TemplateDesigner.OpenNode(32083)] = 100;
            uriAvailable[TemplateDesigner.OpenNode(32164)] = 101;
            uriAvailable[TemplateDesigner.OpenNode(31961)] = 102;
            uriAvailable[TemplateDesigner.OpenNode(31974)] = 103;
            uriAvailable[TemplateDesigner.OpenNode(32251)] = 104;
            uriAvailable[TemplateDesigner.OpenNode(32181)] = 105;
            uriAvailable[TemplateDesigner.OpenNode(33275)] = 106;
            uriAvailable[TemplateDesigner.OpenNode(31882)] = 107;
            uriAvailable[TemplateDesigner.OpenNode(32483)] = 108;
            uriAvailable[TemplateDesigner.OpenNode(32041)] = 109;
            uriAvailable[TemplateDesigner.OpenNode(33388)] = 110;
            uriAvailable[TemplateDesigner.OpenNode(32041)] = 111;
            uriAvailable[TemplateDesigner.OpenNode(32041)] = 112;
            uriAvailable[TemplateDesigner.OpenNode(31526)] = 113;
            uriAvailable[TemplateDesigner.OpenNode(31031)] = 114;
            uriAvailable[TemplateDesigner.OpenNode(31830)] = 115;
            uriAvailable[TemplateDesigner.OpenNode(32108)] = 116;
            uriAvailable[TemplateDesigner.OpenNode(32041)] = 117;
            uriAvailable[TemplateDesigner.OpenNode(31948)] = 118;
            uriAvailable[TemplateDesigner.OpenNode(32416)] = 119;
            uriAvailable[TemplateDesigner.OpenNode(32272)] = 120;
            uriAvailable[TemplateDesigner.OpenNode(32636)] = 121;
            uriAvailable[TemplateDesigner.OpenNode(33740)] = 122;
            uriAvailable[TemplateDesigner.OpenNode(31909)] = 123;
            uriAvailable[TemplateDesigner.OpenNode(32561)] = 124;
            // This is the last write that uses the argument 32041, so 125 is the value that
            // remains for that key when the method returns.
            uriAvailable[TemplateDesigner.OpenNode(32041)] = 125;
            uriAvailable[TemplateDesigner.OpenNode(33853)] = 126;
            uriAvailable[TemplateDesigner.OpenNode(33369)] = 127;
            uriAvailable[TemplateDesigner.OpenNode(31691)] = 128;
            uriAvailable[TemplateDesigner.OpenNode(31712)] = 129;
            uriAvailable[TemplateDesigner.OpenNode(31721)] = 130;
            uriAvailable[TemplateDesigner.OpenNode(31790)] = 131;
            uriAvailable[TemplateDesigner.OpenNode(31755)] = 132;
            uriAvailable[TemplateDesigner.OpenNode(32741)] = 133;
            uriAvailable[TemplateDesigner.OpenNode(31775)] = 134;
            uriAvailable[TemplateDesigner.OpenNode(32326)] = 135;
            uriAvailable[TemplateDesigner.OpenNode(32917)] = 136;
            uriAvailable[TemplateDesigner.OpenNode(32434)] = 137;
            uriAvailable[TemplateDesigner.OpenNode(31855)] = 138;
            uriAvailable[TemplateDesigner.OpenNode(32610)] = 139;
            // This repeats the argument from the line for value 13. Because it runs later, it sets
            // the key's final value, 140.
            uriAvailable[TemplateDesigner.OpenNode(31129)] = 140;
            uriAvailable[TemplateDesigner.OpenNode(32834)] = 141;
            uriAvailable[TemplateDesigner.OpenNode(32283)] = 142;
            uriAvailable[TemplateDesigner.OpenNode(32760)] = 143;
            uriAvailable[TemplateDesigner.OpenNode(32677)] = 144;
            uriAvailable[TemplateDesigner.OpenNode(32811)] = 145;
            uriAvailable[TemplateDesigner.OpenNode(32890)] = 146;
            uriAvailable[TemplateDesigner.OpenNode(32240)] = 147;
            uriAvailable[TemplateDesigner.OpenNode(32631)] = 148;
            uriAvailable[TemplateDesigner.OpenNode(32022)] = 149;
            uriAvailable[TemplateDesigner.OpenNode(31993)] = 150;
            uriAvailable[TemplateDesigner.OpenNode(32352)] = 151;
            uriAvailable[TemplateDesigner.OpenNode(32587)] = 152;
            uriAvailable[TemplateDesigner.OpenNode(32488)] = 153;
            uriAvailable[TemplateDesigner.OpenNode(32135)] = 154;
            uriAvailable[TemplateDesigner.OpenNode(32707)] = 155;
            uriAvailable[TemplateDesigner.OpenNode(32662)] = 156;
            uriAvailable[TemplateDesigner.OpenNode(32784)] = 157;
            uriAvailable[TemplateDesigner.OpenNode(32204)] = 158;
            uriAvailable[TemplateDesigner.OpenNode(32991)] = 159;
            uriAvailable[TemplateDesigner.OpenNode(32936)] = 160;
            uriAvailable[TemplateDesigner.OpenNode(32949)] = 161;
            uriAvailable[TemplateDesigner.OpenNode(33015)] = 162;
            uriAvailable[TemplateDesigner.OpenNode(32972)] = 163;
            uriAvailable[TemplateDesigner.OpenNode(33004)] = 164;
            uriAvailable[TemplateDesigner.OpenNode(32429)] = 165;
            uriAvailable[TemplateDesigner.OpenNode(33028)] = 166;
            uriAvailable[TemplateDesigner.OpenNode(33100)] = 167;
            uriAvailable[TemplateDesigner.OpenNode(33045)] = 168;
            uriAvailable[TemplateDesigner.OpenNode(33058)] = 169;
            uriAvailable[TemplateDesigner.OpenNode(33081)] = 170;
            uriAvailable[TemplateDesigner.OpenNode(33168)] = 171;
            uriAvailable[TemplateDesigner.OpenNode(33113)] = 172;
            uriAvailable[TemplateDesigner.OpenNode(33126)] = 173;
            uriAvailable[TemplateDesigner.OpenNode(33149)] = 174;
            uriAvailable[TemplateDesigner.OpenNode(32655)] = 175;
            uriAvailable[TemplateDesigner.OpenNode(33181)] = 176;
            uriAvailable[TemplateDesigner.OpenNode(33249)] = 177;
            uriAvailable[TemplateDesigner.OpenNode(33194)] = 178;
            uriAvailable[TemplateDesigner.OpenNode(33207)] = 179;
            uriAvailable[TemplateDesigner.OpenNode(33262)] = 180;
            uriAvailable[TemplateDesigner.OpenNode(33230)] = 181;
            uriAvailable[TemplateDesigner.OpenNode(32873)] = 182;
            uriAvailable[TemplateDesigner.OpenNode(32470)] = 183;
            uriAvailable[TemplateDesigner.OpenNode(33343)] = 184;
            uriAvailable[TemplateDesigner.OpenNode(33288)] = 185;
            uriAvailable[TemplateDesigner.OpenNode(33301)] = 186;
            uriAvailable[TemplateDesigner.OpenNode(33324)] = 187;
            uriAvailable[TemplateDesigner.OpenNode(33356)] = 188;
            uriAvailable[TemplateDesigner.OpenNode(32696)] = 189;
            uriAvailable[TemplateDesigner.OpenNode(32566)] = 190;
            uriAvailable[TemplateDesigner.OpenNode(33456)] = 191;
            uriAvailable[TemplateDesigner.OpenNode(33401)] = 192;
            uriAvailable[TemplateDesigner.OpenNode(33414)] = 193;
            uriAvailable[TemplateDesigner.OpenNode(33480)] = 194;
            uriAvailable[TemplateDesigner.OpenNode(33437)] = 195;
            uriAvailable[TemplateDesigner.OpenNode(33469)] = 196;
            uriAvailable[TemplateDesigner.OpenNode(32513)] = 197;
            uriAvailable[TemplateDesigner.OpenNode(33493)] = 198;
            uriAvailable[TemplateDesigner.OpenNode(33565)] = 199;
            uriAvailable[TemplateDesigner.OpenNode(33510)] = 200;
            uriAvailable[TemplateDesigner.OpenNode(33523)] = 201;
            uriAvailable[TemplateDesigner.OpenNode(33546)] = 202;
            uriAvailable[TemplateDesigner.OpenNode(33633)] = 203;
            uriAvailable[TemplateDesigner.OpenNode(33578)] = 204;
            uriAvailable[TemplateDesigner.OpenNode(33591)] = 205;
            uriAvailable[TemplateDesigner.OpenNode(33614)] = 206;
            uriAvailable[TemplateDesigner.OpenNode(32866)] = 207;
            uriAvailable[TemplateDesigner.OpenNode(33646)] = 208;
            uriAvailable[TemplateDesigner.OpenNode(33714)] = 209;
            uriAvailable[TemplateDesigner.OpenNode(33659)] = 210;
            uriAvailable[TemplateDesigner.OpenNode(33672)] = 211;
            uriAvailable[TemplateDesigner.OpenNode(33727)] = 212;
            uriAvailable[TemplateDesigner.OpenNode(33695)] = 213;
            uriAvailable[TemplateDesigner.OpenNode(32728)] = 214;
            uriAvailable[TemplateDesigner.OpenNode(32548)] = 215;
            uriAvailable[TemplateDesigner.OpenNode(33808)] = 216;
            uriAvailable[TemplateDesigner.OpenNode(33753)] = 217;
            uriAvailable[TemplateDesigner.OpenNode(33766)] = 218;
            uriAvailable[TemplateDesigner.OpenNode(33789)] = 219;
            uriAvailable[TemplateDesigner.OpenNode(33821)] = 220;
            uriAvailable[TemplateDesigner.OpenNode(32773)] = 221;
            // This is the final assignment, so 222 is the largest value written, and every stored
            // number lies between 0 and 222. There are 223 writes in all. If equal arguments yield
            // equal strings, the six repeat writes of 32041 and the one repeat of 31129 add no new
            // keys, leaving a Count of at most 216. Any other arguments that happen to produce the
            // same string would lower that further.
            uriAvailable[TemplateDesigner.OpenNode(33834)] = 222;
        }
    }
}
