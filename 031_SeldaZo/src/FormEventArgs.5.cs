/*
 * Builds a static lookup, optionsAvailable, that maps strings to small integers. Each key comes
 * from ProcessStream.ListVector applied to a fixed integer argument. Each value is that line's
 * position in the sequence, from 0 through 222, which makes 223 writes in all. CheckAction does
 * the whole job in one pass. It first swaps in an empty Dictionary, then writes every key through
 * the indexer, so a key that is produced more than once keeps the number from its last write. The
 * only shared state it touches is the static optionsAvailable field, and it replaces that field's
 * whole content.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class FormEventArgs : CommandTree
    {
        /// <summary>
        /// Rebuilds the lookup from scratch on every call. A second call drops whatever the
        /// previous dictionary held and writes the same fixed sequence again, and the result
        /// matches as long as ListVector keeps returning the same strings for the same arguments.
        /// It is static and takes no parameters, so it needs no FormEventArgs instance and depends
        /// only on ListVector and the optionsAvailable field.
        /// </summary>
        private static void CheckAction()
        {
            // The new, empty dictionary goes into the field before any key is written. Code that
            // reads optionsAvailable while this method is still running therefore sees a partly
            // filled map. For a key not yet written, the indexer getter throws
            // KeyNotFoundException and TryGetValue returns false. The map uses the default string
            // comparer, which is ordinal and case-sensitive, so keys that differ only in letter
            // case are separate entries.
            optionsAvailable = new Dictionary<string, int>();
            // Each line turns an integer argument into a string through ListVector and stores the
            // line's position as the value, starting at 0 here and rising by one per line. Writing
            // through the indexer rather than Add means a repeated key overwrites the earlier
            // value instead of throwing ArgumentException. A null key would still throw
            // ArgumentNullException and stop the fill partway, leaving only the entries written
            // before it.
            optionsAvailable[ProcessStream.ListVector(31719)] = 0;
            optionsAvailable[ProcessStream.ListVector(31730)] = 1;
            optionsAvailable[ProcessStream.ListVector(31743)] = 2;
            optionsAvailable[ProcessStream.ListVector(31760)] = 3;
            optionsAvailable[ProcessStream.ListVector(31781)] = 4;
            optionsAvailable[ProcessStream.ListVector(31794)] = 5;
            optionsAvailable[ProcessStream.ListVector(31809)] = 6;
            optionsAvailable[ProcessStream.ListVector(32577)] = 7;
            optionsAvailable[ProcessStream.ListVector(31849)] = 8;
            optionsAvailable[ProcessStream.ListVector(31868)] = 9;
            optionsAvailable[ProcessStream.ListVector(31889)] = 10;
            optionsAvailable[ProcessStream.ListVector(31906)] = 11;
            optionsAvailable[ProcessStream.ListVector(31915)] = 12;
            optionsAvailable[ProcessStream.ListVector(31926)] = 13;
            optionsAvailable[ProcessStream.ListVector(31939)] = 14;
            optionsAvailable[ProcessStream.ListVector(31952)] = 15;
            optionsAvailable[ProcessStream.ListVector(31963)] = 16;
            optionsAvailable[ProcessStream.ListVector(31972)] = 17;
            optionsAvailable[ProcessStream.ListVector(31979)] = 18;
            optionsAvailable[ProcessStream.ListVector(31986)] = 19;
            optionsAvailable[ProcessStream.ListVector(31997)] = 20;
            optionsAvailable[ProcessStream.ListVector(32006)] = 21;
            optionsAvailable[ProcessStream.ListVector(32015)] = 22;
            optionsAvailable[ProcessStream.ListVector(32022)] = 23;
            optionsAvailable[ProcessStream.ListVector(32033)] = 24;
            optionsAvailable[ProcessStream.ListVector(32044)] = 25;
            optionsAvailable[ProcessStream.ListVector(32053)] = 26;
            optionsAvailable[ProcessStream.ListVector(32064)] = 27;
            optionsAvailable[ProcessStream.ListVector(32083)] = 28;
            optionsAvailable[ProcessStream.ListVector(32092)] = 29;
            optionsAvailable[ProcessStream.ListVector(32103)] = 30;
            optionsAvailable[ProcessStream.ListVector(32118)] = 31;
            optionsAvailable[ProcessStream.ListVector(32135)] = 32;
            optionsAvailable[ProcessStream.ListVector(32140)] = 33;
            optionsAvailable[ProcessStream.ListVector(32143)] = 34;
            optionsAvailable[ProcessStream.ListVector(32146)] = 35;
            optionsAvailable[ProcessStream.ListVector(32149)] = 36;
            optionsAvailable[ProcessStream.ListVector(32152)] = 37;
            optionsAvailable[ProcessStream.ListVector(32155)] = 38;
            optionsAvailable[ProcessStream.ListVector(32158)] = 39;
            // The argument 166 is far below its neighbours, which rise in steps of three from
            // 32140 to 32197. The value stored is still the next number in line, 40, because
            // values follow line order and not argument order.
            optionsAvailable[ProcessStream.ListVector(166)] = 40;
            optionsAvailable[ProcessStream.ListVector(32161)] = 41;
            optionsAvailable[ProcessStream.ListVector(32164)] = 42;
            optionsAvailable[ProcessStream.ListVector(32167)] = 43;
            optionsAvailable[ProcessStream.ListVector(32170)] = 44;
            optionsAvailable[ProcessStream.ListVector(32173)] = 45;
            optionsAvailable[ProcessStream.ListVector(32176)] = 46;
            optionsAvailable[ProcessStream.ListVector(32179)] = 47;
            optionsAvailable[ProcessStream.ListVector(32182)] = 48;
            optionsAvailable[ProcessStream.ListVector(32185)] = 49;
            optionsAvailable[ProcessStream.ListVector(32188)] = 50;
            optionsAvailable[ProcessStream.ListVector(32191)] = 51;
            optionsAvailable[ProcessStream.ListVector(32194)] = 52;
            optionsAvailable[ProcessStream.ListVector(32197)] = 53;
            // As with 166 above, the small argument 163 still gets the next sequential value, 54,
            // while the surrounding arguments keep rising by three.
            optionsAvailable[ProcessStream.ListVector(163)] = 54;
            optionsAvailable[ProcessStream.ListVector(32200)] = 55;
            optionsAvailable[ProcessStream.ListVector(31649)] = 56;
            optionsAvailable[ProcessStream.ListVector(32203)] = 57;
            optionsAvailable[ProcessStream.ListVector(32206)] = 58;
            optionsAvailable[ProcessStream.ListVector(32209)] = 59;
            optionsAvailable[ProcessStream.ListVector(32232)] = 60;
            optionsAvailable[ProcessStream.ListVector(32251)] = 61;
            optionsAvailable[ProcessStream.ListVector(32276)] = 62;
            optionsAvailable[ProcessStream.ListVector(32299)] = 63;
            optionsAvailable[ProcessStream.ListVector(32999)] = 64;
            optionsAvailable[ProcessStream.ListVector(32339)] = 65;
            optionsAvailable[ProcessStream.ListVector(32342)] = 66;
            optionsAvailable[ProcessStream.ListVector(31658)] = 67;
            optionsAvailable[ProcessStream.ListVector(30447)] = 68;
            optionsAvailable[ProcessStream.ListVector(32345)] = 69;
            optionsAvailable[ProcessStream.ListVector(32348)] = 70;
            optionsAvailable[ProcessStream.ListVector(30845)] = 71;
            optionsAvailable[ProcessStream.ListVector(31667)] = 72;
            optionsAvailable[ProcessStream.ListVector(32351)] = 73;
            optionsAvailable[ProcessStream.ListVector(32354)] = 74;
            optionsAvailable[ProcessStream.ListVector(32357)] = 75;
            optionsAvailable[ProcessStream.ListVector(31655)] = 76;
            optionsAvailable[ProcessStream.ListVector(31652)] = 77;
            optionsAvailable[ProcessStream.ListVector(32360)] = 78;
            optionsAvailable[ProcessStream.ListVector(32363)] = 79;
            optionsAvailable[ProcessStream.ListVector(32366)] = 80;
            optionsAvailable[ProcessStream.ListVector(32369)] = 81;
            optionsAvailable[ProcessStream.ListVector(32372)] = 82;
            optionsAvailable[ProcessStream.ListVector(32375)] = 83;
            optionsAvailable[ProcessStream.ListVector(32378)] = 84;
            optionsAvailable[ProcessStream.ListVector(32381)] = 85;
            optionsAvailable[ProcessStream.ListVector(31661)] = 86;
            optionsAvailable[ProcessStream.ListVector(32384)] = 87;
            optionsAvailable[ProcessStream.ListVector(32387)] = 88;
            optionsAvailable[ProcessStream.ListVector(31664)] = 89;
            optionsAvailable[ProcessStream.ListVector(32390)] = 90;
            optionsAvailable[ProcessStream.ListVector(32393)] = 91;
            optionsAvailable[ProcessStream.ListVector(32412)] = 92;
            optionsAvailable[ProcessStream.ListVector(32419)] = 93;
            optionsAvailable[ProcessStream.ListVector(32440)] = 94;
            // The argument 32811 appears here for value 95 and again for 97, 109, 111, 112, 117
            // and 125. If ListVector returns equal strings for an equal argument, each later write
            // replaces the one before. After the method ends, that key then yields 125, and none
            // of 95, 97, 109, 111, 112 or 117 can be read back through the map.
            optionsAvailable[ProcessStream.ListVector(32811)] = 95;
            optionsAvailable[ProcessStream.ListVector(38785)] = 96;
            // Second write with argument 32811, which overwrites 95 with 97 under the equal-string
            // condition described above.
            optionsAvailable[ProcessStream.ListVector(32811)] = 97;
            optionsAvailable[ProcessStream.ListVector(32824)] = 98;
            optionsAvailable[ProcessStream.ListVector(32532)] = 99;
            optionsAvailable[ProcessStream.ListVector(32853)] = 100;
            optionsAvailable[ProcessStream.ListVector(32934)] = 101;
            optionsAvailable[ProcessStream.ListVector(32731)] = 102;
            optionsAvailable[ProcessStream.ListVector(32744)] = 103;
            optionsAvailable[ProcessStream.ListVector(33021)] = 104;
            optionsAvailable[ProcessStream.ListVector(32951)] = 105;
            optionsAvailable[ProcessStream.ListVector(34045)] = 106;
            optionsAvailable[ProcessStream.ListVector(32652)] = 107;
            optionsAvailable[ProcessStream.ListVector(33253)] = 108;
            // Under the same condition, this write with argument 32811 replaces 97 with 109. The
            // next two lines then replace it with 111 and then 112.
            optionsAvailable[ProcessStream.ListVector(32811)] = 109;
            optionsAvailable[ProcessStream.ListVector(34158)] = 110;
            optionsAvailable[ProcessStream.ListVector(32811)] = 111;
            optionsAvailable[ProcessStream.ListVector(32811)] = 112;
            optionsAvailable[ProcessStream.ListVector(32320)] = 113;
            optionsAvailable[ProcessStream.ListVector(31828)] = 114;
            optionsAvailable[ProcessStream.ListVector(32600)] = 115;
            optionsAvailable[ProcessStream.ListVector(32878)] = 116;
            // This write with argument 32811 moves that key's value on to 117. The entries between
            // the repeated writes, such as 113 through 116, use other arguments and keep their own
            // numbers.
            optionsAvailable[ProcessStream.ListVector(32811)] = 117;
            optionsAvailable[ProcessStream.ListVector(32718)] = 118;
            optionsAvailable[ProcessStream.ListVector(33186)] = 119;
            optionsAvailable[ProcessStream.ListVector(33042)] = 120;
            optionsAvailable[ProcessStream.ListVector(33406)] = 121;
            optionsAvailable[ProcessStream.ListVector(34510)] = 122;
            optionsAvailable[ProcessStream.ListVector(32679)] = 123;
            optionsAvailable[ProcessStream.ListVector(33331)] = 124;
            // This is the final write with argument 32811, so 125 is the value that key keeps when
            // its strings are equal. Code that depends on any earlier number for this argument
            // will instead find 125.
            optionsAvailable[ProcessStream.ListVector(32811)] = 125;
            optionsAvailable[ProcessStream.ListVector(34623)] = 126;
            optionsAvailable[ProcessStream.ListVector(34139)] = 127;
            optionsAvailable[ProcessStream.ListVector(32461)] = 128;
            optionsAvailable[ProcessStream.ListVector(32482)] = 129;
            optionsAvailable[ProcessStream.ListVector(32491)] = 130;
            optionsAvailable[ProcessStream.ListVector(32560)] = 131;
            optionsAvailable[ProcessStream.ListVector(32525)] = 132;
            optionsAvailable[ProcessStream.ListVector(33511)] = 133;
            optionsAvailable[ProcessStream.ListVector(32545)] = 134;
            optionsAvailable[ProcessStream.ListVector(33096)] = 135;
            optionsAvailable[ProcessStream.ListVector(33687)] = 136;
            optionsAvailable[ProcessStream.ListVector(33204)] = 137;
            optionsAvailable[ProcessStream.ListVector(32625)] = 138;
            optionsAvailable[ProcessStream.ListVector(33380)] = 139;
            // The argument 31926 was used earlier for value 13. If it produces the same string
            // again, the key now maps to 140 and 13 is no longer stored anywhere in the map.
            optionsAvailable[ProcessStream.ListVector(31926)] = 140;
            optionsAvailable[ProcessStream.ListVector(33604)] = 141;
            optionsAvailable[ProcessStream.ListVector(33053)] = 142;
            optionsAvailable[ProcessStream.ListVector(33530)] = 143;
            optionsAvailable[ProcessStream.ListVector(33447)] = 144;
            optionsAvailable[ProcessStream.ListVector(33581)] = 145;
            optionsAvailable[ProcessStream.ListVector(33660)] = 146;
            optionsAvailable[ProcessStream.ListVector(33010)] = 147;
            optionsAvailable[ProcessStream.ListVector(33401)] = 148;
            optionsAvailable[ProcessStream.ListVector(32792)] = 149;
            optionsAvailable[ProcessStream.ListVector(32763)] = 150;
            optionsAvailable[ProcessStream.ListVector(33122)] = 151;
            optionsAvailable[ProcessStream.ListVector(33357)] = 152;
            optionsAvailable[ProcessStream.ListVector(33258)] = 153;
            optionsAvailable[ProcessStream.ListVector(32905)] = 154;
            optionsAvailable[ProcessStream.ListVector(33477)] = 155;
            optionsAvailable[ProcessStream.ListVector(33432)] = 156;
            optionsAvailable[ProcessStream.ListVector(33554)] = 157;
            optionsAvailable[ProcessStream.ListVector(32974)] = 158;
            optionsAvailable[ProcessStream.ListVector(33761)] = 159;
            optionsAvailable[ProcessStream.ListVector(33706)] = 160;
            optionsAvailable[ProcessStream.ListVector(33719)] = 161;
            optionsAvailable[ProcessStream.ListVector(33785)] = 162;
            optionsAvailable[ProcessStream.ListVector(33742)] = 163;
            optionsAvailable[ProcessStream.ListVector(33774)] = 164;
            optionsAvailable[ProcessStream.ListVector(33199)] = 165;
            optionsAvailable[ProcessStream.ListVector(33798)] = 166;
            optionsAvailable[ProcessStream.ListVector(33870)] = 167;
            optionsAvailable[ProcessStream.ListVector(33815)] = 168;
            optionsAvailable[ProcessStream.ListVector(33828)] = 169;
            optionsAvailable[ProcessStream.ListVector(33851)] = 170;
            optionsAvailable[ProcessStream.ListVector(33938)] = 171;
            optionsAvailable[ProcessStream.ListVector(33883)] = 172;
            optionsAvailable[ProcessStream.ListVector(33896)] = 173;
            optionsAvailable[ProcessStream.ListVector(33919)] = 174;
            optionsAvailable[ProcessStream.ListVector(33425)] = 175;
            optionsAvailable[ProcessStream.ListVector(33951)] = 176;
            optionsAvailable[ProcessStream.ListVector(34019)] = 177;
            optionsAvailable[ProcessStream.ListVector(33964)] = 178;
            optionsAvailable[ProcessStream.ListVector(33977)] = 179;
            optionsAvailable[ProcessStream.ListVector(34032)] = 180;
            optionsAvailable[ProcessStream.ListVector(34000)] = 181;
            optionsAvailable[ProcessStream.ListVector(33643)] = 182;
            optionsAvailable[ProcessStream.ListVector(33240)] = 183;
            optionsAvailable[ProcessStream.ListVector(34113)] = 184;
            optionsAvailable[ProcessStream.ListVector(34058)] = 185;
            optionsAvailable[ProcessStream.ListVector(34071)] = 186;
            optionsAvailable[ProcessStream.ListVector(34094)] = 187;
            optionsAvailable[ProcessStream.ListVector(34126)] = 188;
            optionsAvailable[ProcessStream.ListVector(33466)] = 189;
            optionsAvailable[ProcessStream.ListVector(33336)] = 190;
            optionsAvailable[ProcessStream.ListVector(34226)] = 191;
            optionsAvailable[ProcessStream.ListVector(34171)] = 192;
            optionsAvailable[ProcessStream.ListVector(34184)] = 193;
            optionsAvailable[ProcessStream.ListVector(34250)] = 194;
            optionsAvailable[ProcessStream.ListVector(34207)] = 195;
            optionsAvailable[ProcessStream.ListVector(34239)] = 196;
            optionsAvailable[ProcessStream.ListVector(33283)] = 197;
            optionsAvailable[ProcessStream.ListVector(34263)] = 198;
            optionsAvailable[ProcessStream.ListVector(34335)] = 199;
            optionsAvailable[ProcessStream.ListVector(34280)] = 200;
            optionsAvailable[ProcessStream.ListVector(34293)] = 201;
            optionsAvailable[ProcessStream.ListVector(34316)] = 202;
            optionsAvailable[ProcessStream.ListVector(34403)] = 203;
            optionsAvailable[ProcessStream.ListVector(34348)] = 204;
            optionsAvailable[ProcessStream.ListVector(34361)] = 205;
            optionsAvailable[ProcessStream.ListVector(34384)] = 206;
            optionsAvailable[ProcessStream.ListVector(33636)] = 207;
            optionsAvailable[ProcessStream.ListVector(34416)] = 208;
            optionsAvailable[ProcessStream.ListVector(34484)] = 209;
            optionsAvailable[ProcessStream.ListVector(34429)] = 210;
            optionsAvailable[ProcessStream.ListVector(34442)] = 211;
            optionsAvailable[ProcessStream.ListVector(34497)] = 212;
            optionsAvailable[ProcessStream.ListVector(34465)] = 213;
            optionsAvailable[ProcessStream.ListVector(33498)] = 214;
            optionsAvailable[ProcessStream.ListVector(33318)] = 215;
            optionsAvailable[ProcessStream.ListVector(34578)] = 216;
            optionsAvailable[ProcessStream.ListVector(34523)] = 217;
            optionsAvailable[ProcessStream.ListVector(34536)] = 218;
            optionsAvailable[ProcessStream.ListVector(34559)] = 219;
            optionsAvailable[ProcessStream.ListVector(34591)] = 220;
            optionsAvailable[ProcessStream.ListVector(33543)] = 221;
            // This last write stores 222, so every value read back from the map lies between 0 and
            // 222 inclusive. When the repeated arguments above produce repeated strings, the map's
            // Count ends below 223 because those writes reuse existing keys instead of adding new
            // ones.
            optionsAvailable[ProcessStream.ListVector(34604)] = 222;
        }
    }
}
