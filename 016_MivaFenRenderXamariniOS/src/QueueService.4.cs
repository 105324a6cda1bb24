/*
 * Builds a static lookup table from strings to small integer positions. ExitWindow replaces the
 * nameEnabled field with a new Dictionary<string, int>. It fills the table by calling
 * SymbolLoader.DisableDevice with a fixed integer argument for each slot and storing the slot
 * numbers 0 through 222 in ascending order. Every entry is written through the indexer rather than
 * Add, so a key that comes back a second time replaces its earlier value instead of throwing. The
 * table can therefore hold fewer than 223 entries, and a repeated key maps to the last position
 * written for it.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System.Collections.Generic;

    using UIKit;

    internal partial class QueueService : PaneService
    {
        /// <summary>
        /// Static and parameterless, so each call rebuilds the same table from the same fixed
        /// arguments. A second call does not clear the previous dictionary. It swaps in a new
        /// object, so a reference taken to the old dictionary before the call keeps the old
        /// contents and does not see the rebuilt table.
        /// </summary>
        private static void ExitWindow()
        {
            // The field is assigned before any entry is added, so while the lines below run it
            // points at a partly filled table. The default string comparer compares keys ordinally
            // and case-sensitively, so two returned strings that differ only in letter case become
            // separate entries. A null returned string makes the indexer throw
            // ArgumentNullException, and the table stays filled only up to that line.
            nameEnabled = new Dictionary<string, int>();
            // Each line pairs one DisableDevice result with the next slot number. The values run
            // 0, 1, 2 and so on without gaps, so a key's value is its line's position in this
            // sequence and has no arithmetic tie to the argument passed. For example, argument
            // 30922 yields value 0 here, and 30933 yields 1.
            nameEnabled[SymbolLoader.DisableDevice(30922)] = 0;
            nameEnabled[SymbolLoader.DisableDevice(30933)] = 1;
            nameEnabled[SymbolLoader.DisableDevice(30946)] = 2;
            nameEnabled[SymbolLoader.DisableDevice(30963)] = 3;
            nameEnabled[SymbolLoader.DisableDevice(30984)] = 4;
            nameEnabled[SymbolLoader.DisableDevice(30997)] = 5;
            nameEnabled[SymbolLoader.DisableDevice(31012)] = 6;
            nameEnabled[SymbolLoader.DisableDevice(31807)] = 7;
            nameEnabled[SymbolLoader.DisableDevice(31052)] = 8;
            nameEnabled[SymbolLoader.DisableDevice(31071)] = 9;
            nameEnabled[SymbolLoader.DisableDevice(31092)] = 10;
            nameEnabled[SymbolLoader.DisableDevice(31109)] = 11;
            nameEnabled[SymbolLoader.DisableDevice(31118)] = 12;
            nameEnabled[SymbolLoader.DisableDevice(31129)] = 13;
            nameEnabled[SymbolLoader.DisableDevice(31142)] = 14;
            nameEnabled[SymbolLoader.DisableDevice(31155)] = 15;
            nameEnabled[SymbolLoader.DisableDevice(31166)] = 16;
            nameEnabled[SymbolLoader.DisableDevice(31175)] = 17;
            nameEnabled[SymbolLoader.DisableDevice(31182)] = 18;
            nameEnabled[SymbolLoader.DisableDevice(31189)] = 19;
            nameEnabled[SymbolLoader.DisableDevice(31200)] = 20;
            nameEnabled[SymbolLoader.DisableDevice(31209)] = 21;
            nameEnabled[SymbolLoader.DisableDevice(31218)] = 22;
            nameEnabled[SymbolLoader.DisableDevice(31225)] = 23;
            nameEnabled[SymbolLoader.DisableDevice(31236)] = 24;
            nameEnabled[SymbolLoader.DisableDevice(31247)] = 25;
            nameEnabled[SymbolLoader.DisableDevice(31256)] = 26;
            nameEnabled[SymbolLoader.DisableDevice(31267)] = 27;
            nameEnabled[SymbolLoader.DisableDevice(31286)] = 28;
            nameEnabled[SymbolLoader.DisableDevice(31295)] = 29;
            nameEnabled[SymbolLoader.DisableDevice(31306)] = 30;
            nameEnabled[SymbolLoader.DisableDevice(31321)] = 31;
            nameEnabled[SymbolLoader.DisableDevice(31338)] = 32;
            nameEnabled[SymbolLoader.DisableDevice(31343)] = 33;
            nameEnabled[SymbolLoader.DisableDevice(31346)] = 34;
            nameEnabled[SymbolLoader.DisableDevice(31349)] = 35;
            nameEnabled[SymbolLoader.DisableDevice(31352)] = 36;
            nameEnabled[SymbolLoader.DisableDevice(31355)] = 37;
            nameEnabled[SymbolLoader.DisableDevice(31358)] = 38;
            nameEnabled[SymbolLoader.DisableDevice(31361)] = 39;
            // Values are written as literals and are not computed from position, so moving a line
            // keeps its value. The argument alone decides which string receives that value,
            // whether it is one of the large arguments or a small one like this.
            nameEnabled[SymbolLoader.DisableDevice(166)] = 40;
            nameEnabled[SymbolLoader.DisableDevice(31364)] = 41;
            nameEnabled[SymbolLoader.DisableDevice(31367)] = 42;
            nameEnabled[SymbolLoader.DisableDevice(31370)] = 43;
            nameEnabled[SymbolLoader.DisableDevice(31373)] = 44;
            nameEnabled[SymbolLoader.DisableDevice(31376)] = 45;
            nameEnabled[SymbolLoader.DisableDevice(31379)] = 46;
            nameEnabled[SymbolLoader.DisableDevice(31382)] = 47;
            nameEnabled[SymbolLoader.DisableDevice(31385)] = 48;
            nameEnabled[SymbolLoader.DisableDevice(31388)] = 49;
            nameEnabled[SymbolLoader.DisableDevice(31391)] = 50;
            nameEnabled[SymbolLoader.DisableDevice(31394)] = 51;
            nameEnabled[SymbolLoader.DisableDevice(31397)] = 52;
            nameEnabled[SymbolLoader.DisableDevice(31400)] = 53;
            nameEnabled[SymbolLoader.DisableDevice(163)] = 54;
            nameEnabled[SymbolLoader.DisableDevice(31403)] = 55;
            nameEnabled[SymbolLoader.DisableDevice(31406)] = 56;
            nameEnabled[SymbolLoader.DisableDevice(31409)] = 57;
            nameEnabled[SymbolLoader.DisableDevice(31412)] = 58;
            nameEnabled[SymbolLoader.DisableDevice(31415)] = 59;
            nameEnabled[SymbolLoader.DisableDevice(31438)] = 60;
            nameEnabled[SymbolLoader.DisableDevice(31457)] = 61;
            nameEnabled[SymbolLoader.DisableDevice(31482)] = 62;
            nameEnabled[SymbolLoader.DisableDevice(31505)] = 63;
            nameEnabled[SymbolLoader.DisableDevice(32229)] = 64;
            nameEnabled[SymbolLoader.DisableDevice(31545)] = 65;
            nameEnabled[SymbolLoader.DisableDevice(31548)] = 66;
            nameEnabled[SymbolLoader.DisableDevice(31551)] = 67;
            nameEnabled[SymbolLoader.DisableDevice(31554)] = 68;
            nameEnabled[SymbolLoader.DisableDevice(31557)] = 69;
            nameEnabled[SymbolLoader.DisableDevice(31560)] = 70;
            nameEnabled[SymbolLoader.DisableDevice(31563)] = 71;
            nameEnabled[SymbolLoader.DisableDevice(31566)] = 72;
            nameEnabled[SymbolLoader.DisableDevice(31569)] = 73;
            nameEnabled[SymbolLoader.DisableDevice(31572)] = 74;
            nameEnabled[SymbolLoader.DisableDevice(31575)] = 75;
            nameEnabled[SymbolLoader.DisableDevice(31578)] = 76;
            nameEnabled[SymbolLoader.DisableDevice(31581)] = 77;
            nameEnabled[SymbolLoader.DisableDevice(31584)] = 78;
            nameEnabled[SymbolLoader.DisableDevice(31587)] = 79;
            nameEnabled[SymbolLoader.DisableDevice(31590)] = 80;
            nameEnabled[SymbolLoader.DisableDevice(31593)] = 81;
            nameEnabled[SymbolLoader.DisableDevice(31596)] = 82;
            nameEnabled[SymbolLoader.DisableDevice(31599)] = 83;
            nameEnabled[SymbolLoader.DisableDevice(31602)] = 84;
            nameEnabled[SymbolLoader.DisableDevice(31605)] = 85;
            nameEnabled[SymbolLoader.DisableDevice(31608)] = 86;
            nameEnabled[SymbolLoader.DisableDevice(31611)] = 87;
            nameEnabled[SymbolLoader.DisableDevice(31614)] = 88;
            nameEnabled[SymbolLoader.DisableDevice(31617)] = 89;
            nameEnabled[SymbolLoader.DisableDevice(31620)] = 90;
            nameEnabled[SymbolLoader.DisableDevice(31623)] = 91;
            nameEnabled[SymbolLoader.DisableDevice(31642)] = 92;
            nameEnabled[SymbolLoader.DisableDevice(31649)] = 93;
            // Up to here the arguments mostly rise with the values. From the next line on they
            // jump around, so the value order in this method follows the slots and not the size of
            // the arguments.
            nameEnabled[SymbolLoader.DisableDevice(31670)] = 94;
            // Argument 32041 recurs for values 95, 97, 109, 111, 112, 117 and 125. If
            // DisableDevice returns the same string for it each time, every later write overwrites
            // the one before. That key then ends at 125, and a lookup never yields 95, 97, 109,
            // 111, 112 or 117 for it.
            nameEnabled[SymbolLoader.DisableDevice(32041)] = 95;
            nameEnabled[SymbolLoader.DisableDevice(38015)] = 96;
            // Worked trace for a repeated key: if this string equals the one written two lines
            // earlier, its entry changes from 95 to 97 and the dictionary's Count does not grow.
            nameEnabled[SymbolLoader.DisableDevice(32041)] = 97;
            nameEnabled[SymbolLoader.DisableDevice(32054)] = 98;
            nameEnabled[SymbolLoader.DisableDevice(31762)] = 99;
            nameEnabled[SymbolLoader.DisableDevice(32083)] = 100;
            nameEnabled[SymbolLoader.DisableDevice(32164)] = 101;
            nameEnabled[SymbolLoader.DisableDevice(31961)] = 102;
            nameEnabled[SymbolLoader.DisableDevice(31974)] = 103;
            nameEnabled[SymbolLoader.DisableDevice(32251)] = 104;
            nameEnabled[SymbolLoader.DisableDevice(32181)] = 105;
            nameEnabled[SymbolLoader.DisableDevice(33275)] = 106;
            nameEnabled[SymbolLoader.DisableDevice(31882)] = 107;
            nameEnabled[SymbolLoader.DisableDevice(32483)] = 108;
            nameEnabled[SymbolLoader.DisableDevice(32041)] = 109;
            nameEnabled[SymbolLoader.DisableDevice(33388)] = 110;
            nameEnabled[SymbolLoader.DisableDevice(32041)] = 111;
            nameEnabled[SymbolLoader.DisableDevice(32041)] = 112;
            nameEnabled[SymbolLoader.DisableDevice(31526)] = 113;
            nameEnabled[SymbolLoader.DisableDevice(31031)] = 114;
            nameEnabled[SymbolLoader.DisableDevice(31830)] = 115;
            nameEnabled[SymbolLoader.DisableDevice(32108)] = 116;
            nameEnabled[SymbolLoader.DisableDevice(32041)] = 117;
            nameEnabled[SymbolLoader.DisableDevice(31948)] = 118;
            nameEnabled[SymbolLoader.DisableDevice(32416)] = 119;
            nameEnabled[SymbolLoader.DisableDevice(32272)] = 120;
            nameEnabled[SymbolLoader.DisableDevice(32636)] = 121;
            nameEnabled[SymbolLoader.DisableDevice(33740)] = 122;
            nameEnabled[SymbolLoader.DisableDevice(31909)] = 123;
            nameEnabled[SymbolLoader.DisableDevice(32561)] = 124;
            nameEnabled[SymbolLoader.DisableDevice(32041)] = 125;
            nameEnabled[SymbolLoader.DisableDevice(33853)] = 126;
            nameEnabled[SymbolLoader.DisableDevice(33369)] = 127;
            nameEnabled[SymbolLoader.DisableDevice(31691)] = 128;
            nameEnabled[SymbolLoader.DisableDevice(31712)] = 129;
            nameEnabled[SymbolLoader.DisableDevice(31721)] = 130;
            nameEnabled[SymbolLoader.DisableDevice(31790)] = 131;
            nameEnabled[SymbolLoader.DisableDevice(31755)] = 132;
            nameEnabled[SymbolLoader.DisableDevice(32741)] = 133;
            nameEnabled[SymbolLoader.DisableDevice(31775)] = 134;
            nameEnabled[SymbolLoader.DisableDevice(32326)] = 135;
            nameEnabled[SymbolLoader.DisableDevice(32917)] = 136;
            nameEnabled[SymbolLoader.DisableDevice(32434)] = 137;
            nameEnabled[SymbolLoader.DisableDevice(31855)] = 138;
            nameEnabled[SymbolLoader.DisableDevice(32610)] = 139;
            // Argument 31129 was already used for value 13. If the returned string is equal, this
            // write moves that key from 13 to 140, and no key is left mapping to 13.
            nameEnabled[SymbolLoader.DisableDevice(31129)] = 140;
            nameEnabled[SymbolLoader.DisableDevice(32834)] = 141;
            nameEnabled[SymbolLoader.DisableDevice(32283)] = 142;
            nameEnabled[SymbolLoader.DisableDevice(32760)] = 143;
            nameEnabled[SymbolLoader.DisableDevice(32677)] = 144;
            nameEnabled[SymbolLoader.DisableDevice(32811)] = 145;
            nameEnabled[SymbolLoader.DisableDevice(32890)] = 146;
            nameEnabled[SymbolLoader.DisableDevice(32240)] = 147;
            nameEnabled[SymbolLoader.DisableDevice(32631)] = 148;
            nameEnabled[SymbolLoader.DisableDevice(32022)] = 149;
            nameEnabled[SymbolLoader.DisableDevice(31993)] = 150;
            nameEnabled[SymbolLoader.DisableDevice(32352)] = 151;
            nameEnabled[SymbolLoader.DisableDevice(32587)] = 152;
            nameEnabled[SymbolLoader.DisableDevice(32488)] = 153;
            nameEnabled[SymbolLoader.DisableDevice(32135)] = 154;
            nameEnabled[SymbolLoader.DisableDevice(32707)] = 155;
            nameEnabled[SymbolLoader.DisableDevice(32662)] = 156;
            nameEnabled[SymbolLoader.DisableDevice(32784)] = 157;
            nameEnabled[SymbolLoader.DisableDevice(32204)] = 158;
            nameEnabled[SymbolLoader.DisableDevice(32991)] = 159;
            nameEnabled[SymbolLoader.DisableDevice(32936)] = 160;
            nameEnabled[SymbolLoader.DisableDevice(32949)] = 161;
            nameEnabled[SymbolLoader.DisableDevice(33015)] = 162;
            nameEnabled[SymbolLoader.DisableDevice(32972)] = 163;
            nameEnabled[SymbolLoader.DisableDevice(33004)] = 164;
            nameEnabled[SymbolLoader.DisableDevice(32429)] = 165;
            nameEnabled[SymbolLoader.DisableDevice(33028)] = 166;
            nameEnabled[SymbolLoader.DisableDevice(33100)] = 167;
            nameEnabled[SymbolLoader.DisableDevice(33045)] = 168;
            nameEnabled[SymbolLoader.DisableDevice(33058)] = 169;
            nameEnabled[SymbolLoader.DisableDevice(33081)] = 170;
            nameEnabled[SymbolLoader.DisableDevice(33168)] = 171;
            nameEnabled[SymbolLoader.DisableDevice(33113)] = 172;
            nameEnabled[SymbolLoader.DisableDevice(33126)] = 173;
            nameEnabled[SymbolLoader.DisableDevice(33149)] = 174;
            nameEnabled[SymbolLoader.DisableDevice(32655)] = 175;
            nameEnabled[SymbolLoader.DisableDevice(33181)] = 176;
            nameEnabled[SymbolLoader.DisableDevice(33249)] = 177;
            nameEnabled[SymbolLoader.DisableDevice(33194)] = 178;
            nameEnabled[SymbolLoader.DisableDevice(33207)] = 179;
            nameEnabled[SymbolLoader.DisableDevice(33262)] = 180;
            nameEnabled[SymbolLoader.DisableDevice(33230)] = 181;
            nameEnabled[SymbolLoader.DisableDevice(32873)] = 182;
            nameEnabled[SymbolLoader.DisableDevice(32470)] = 183;
            nameEnabled[SymbolLoader.DisableDevice(33343)] = 184;
            nameEnabled[SymbolLoader.DisableDevice(33288)] = 185;
            nameEnabled[SymbolLoader.DisableDevice(33301)] = 186;
            nameEnabled[SymbolLoader.DisableDevice(33324)] = 187;
            nameEnabled[SymbolLoader.DisableDevice(33356)] = 188;
            nameEnabled[SymbolLoader.DisableDevice(32696)] = 189;
            nameEnabled[SymbolLoader.DisableDevice(32566)] = 190;
            nameEnabled[SymbolLoader.DisableDevice(33456)] = 191;
            nameEnabled[SymbolLoader.DisableDevice(33401)] = 192;
            nameEnabled[SymbolLoader.DisableDevice(33414)] = 193;
            nameEnabled[SymbolLoader.DisableDevice(33480)] = 194;
            nameEnabled[SymbolLoader.DisableDevice(33437)] = 195;
            nameEnabled[SymbolLoader.DisableDevice(33469)] = 196;
            nameEnabled[SymbolLoader.DisableDevice(32513)] = 197;
            nameEnabled[SymbolLoader.DisableDevice(33493)] = 198;
            nameEnabled[SymbolLoader.DisableDevice(33565)] = 199;
            nameEnabled[SymbolLoader.DisableDevice(33510)] = 200;
            nameEnabled[SymbolLoader.DisableDevice(33523)] = 201;
            nameEnabled[SymbolLoader.DisableDevice(33546)] = 202;
            nameEnabled[SymbolLoader.DisableDevice(33633)] = 203;
            nameEnabled[SymbolLoader.DisableDevice(33578)] = 204;
            nameEnabled[SymbolLoader.DisableDevice(33591)] = 205;
            nameEnabled[SymbolLoader.DisableDevice(33614)] = 206;
            nameEnabled[SymbolLoader.DisableDevice(32866)] = 207;
            nameEnabled[SymbolLoader.DisableDevice(33646)] = 208;
            nameEnabled[SymbolLoader.DisableDevice(33714)] = 209;
            nameEnabled[SymbolLoader.DisableDevice(33659)] = 210;
            nameEnabled[SymbolLoader.DisableDevice(33672)] = 211;
            nameEnabled[SymbolLoader.DisableDevice(33727)] = 212;
            nameEnabled[SymbolLoader.DisableDevice(33695)] = 213;
            nameEnabled[SymbolLoader.DisableDevice(32728)] = 214;
            nameEnabled[SymbolLoader.DisableDevice(32548)] = 215;
            nameEnabled[SymbolLoader.DisableDevice(33808)] = 216;
            nameEnabled[SymbolLoader.DisableDevice(33753)] = 217;
            nameEnabled[SymbolLoader.DisableDevice(33766)] = 218;
            nameEnabled[SymbolLoader.DisableDevice(33789)] = 219;
            nameEnabled[SymbolLoader.DisableDevice(33821)] = 220;
            nameEnabled[SymbolLoader.DisableDevice(32773)] = 221;
            // Final write, value 222. With no repeated keys the dictionary would hold 223 entries.
            // Each argument repeat that returns an equal string lowers that count by one, and the
            // key keeps the highest value written for it.
            nameEnabled[SymbolLoader.DisableDevice(33834)] = 222;
        }
    }
}
