/*
 * Builds a lookup table in the static field cancelToken that maps each string XmlFileSet.ShowForm
 * returns for a numeric argument to a small integer. The integers run from 0 to 222 in the order
 * the lines appear. SelectClient is the only method here. It replaces the field with a new
 * Dictionary<string, int> and fills it one indexer assignment at a time, so whoever reads
 * cancelToken afterwards sees only what the latest call built. When a key repeats, the later line
 * overwrites the earlier value, so the order of the lines decides which integer that key keeps.
 */
namespace MivaFen.Render.Xamarin.iOS {
    using System.Collections.Generic;

    partial class DriveContext : RegistryCollection {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new dictionary left in
        /// cancelToken. It has to run before any lookup in cancelToken that expects these keys,
        /// because until then the field still holds whatever was assigned to it before.
        /// </summary>
        private static void SelectClient() {
            // Creates a new instance instead of clearing the old one, so a caller that kept a
            // reference to the previous dictionary keeps its old contents. With no comparer
            // passed, string keys are compared ordinally and case-sensitively, so two keys that
            // differ only in letter case become separate entries.
            cancelToken = new Dictionary<string, int>();
            // Each line uses the indexer setter rather than Add, so a key that is already present
            // is replaced silently instead of throwing ArgumentException. If ShowForm returned
            // null, the setter would throw ArgumentNullException and leave the dictionary holding
            // only the entries added before it.
            cancelToken[XmlFileSet.ShowForm(30922)] = 0;
            cancelToken[XmlFileSet.ShowForm(30933)] = 1;
            cancelToken[XmlFileSet.ShowForm(30946)] = 2;
            cancelToken[XmlFileSet.ShowForm(30963)] = 3;
            cancelToken[XmlFileSet.ShowForm(30984)] = 4;
            cancelToken[XmlFileSet.ShowForm(30997)] = 5;
            cancelToken[XmlFileSet.ShowForm(31012)] = 6;
            cancelToken[XmlFileSet.ShowForm(31807)] = 7;
            cancelToken[XmlFileSet.ShowForm(31052)] = 8;
            cancelToken[XmlFileSet.ShowForm(31071)] = 9;
            cancelToken[XmlFileSet.ShowForm(31092)] = 10;
            cancelToken[XmlFileSet.ShowForm(31109)] = 11;
            cancelToken[XmlFileSet.ShowForm(31118)] = 12;
            cancelToken[XmlFileSet.ShowForm(31129)] = 13;
            cancelToken[XmlFileSet.ShowForm(31142)] = 14;
            cancelToken[XmlFileSet.ShowForm(31155)] = 15;
            cancelToken[XmlFileSet.ShowForm(31166)] = 16;
            cancelToken[XmlFileSet.ShowForm(31175)] = 17;
            cancelToken[XmlFileSet.ShowForm(31182)] = 18;
            cancelToken[XmlFileSet.ShowForm(31189)] = 19;
            cancelToken[XmlFileSet.ShowForm(31200)] = 20;
            cancelToken[XmlFileSet.ShowForm(31209)] = 21;
            cancelToken[XmlFileSet.ShowForm(31218)] = 22;
            cancelToken[XmlFileSet.ShowForm(31225)] = 23;
            cancelToken[XmlFileSet.ShowForm(31236)] = 24;
            cancelToken[XmlFileSet.ShowForm(31247)] = 25;
            cancelToken[XmlFileSet.ShowForm(31256)] = 26;
            cancelToken[XmlFileSet.ShowForm(31267)] = 27;
            cancelToken[XmlFileSet.ShowForm(31286)] = 28;
            cancelToken[XmlFileSet.ShowForm(31295)] = 29;
            cancelToken[XmlFileSet.ShowForm(31306)] = 30;
            cancelToken[XmlFileSet.ShowForm(31321)] = 31;
            cancelToken[XmlFileSet.ShowForm(31338)] = 32;
            cancelToken[XmlFileSet.ShowForm(31343)] = 33;
            cancelToken[XmlFileSet.ShowForm(31346)] = 34;
            cancelToken[XmlFileSet.ShowForm(31349)] = 35;
            cancelToken[XmlFileSet.ShowForm(31352)] = 36;
            cancelToken[XmlFileSet.ShowForm(31355)] = 37;
            cancelToken[XmlFileSet.ShowForm(31358)] = 38;
            cancelToken[XmlFileSet.ShowForm(31361)] = 39;
            // The value does not follow from the argument. Here 166 sits between 31361 and 31364
            // yet still gets 40, so the integer comes only from the line's position in the
            // sequence.
            cancelToken[XmlFileSet.ShowForm(166)] = 40;
            cancelToken[XmlFileSet.ShowForm(31364)] = 41;
            cancelToken[XmlFileSet.ShowForm(31367)] = 42;
            cancelToken[XmlFileSet.ShowForm(31370)] = 43;
            cancelToken[XmlFileSet.ShowForm(31373)] = 44;
            cancelToken[XmlFileSet.ShowForm(31376)] = 45;
            cancelToken[XmlFileSet.ShowForm(31379)] = 46;
            cancelToken[XmlFileSet.ShowForm(31382)] = 47;
            cancelToken[XmlFileSet.ShowForm(31385)] = 48;
            cancelToken[XmlFileSet.ShowForm(31388)] = 49;
            cancelToken[XmlFileSet.ShowForm(31391)] = 50;
            cancelToken[XmlFileSet.ShowForm(31394)] = 51;
            cancelToken[XmlFileSet.ShowForm(31397)] = 52;
            cancelToken[XmlFileSet.ShowForm(31400)] = 53;
            // Same pattern with 163 for 54. Changing an argument changes which key gets the
            // integer, not the integer itself.
            cancelToken[XmlFileSet.ShowForm(163)] = 54;
            cancelToken[XmlFileSet.ShowForm(31403)] = 55;
            cancelToken[XmlFileSet.ShowForm(31406)] = 56;
            cancelToken[XmlFileSet.ShowForm(31409)] = 57;
            cancelToken[XmlFileSet.ShowForm(31412)] = 58;
            cancelToken[XmlFileSet.ShowForm(31415)] = 59;
            cancelToken[XmlFileSet.ShowForm(31438)] = 60;
            cancelToken[XmlFileSet.ShowForm(31457)] = 61;
            cancelToken[XmlFileSet.ShowForm(31482)] = 62;
            cancelToken[XmlFileSet.ShowForm(31505)] = 63;
            cancelToken[XmlFileSet.ShowForm(32229)] = 64;
            cancelToken[XmlFileSet.ShowForm(31545)] = 65;
            cancelToken[XmlFileSet.ShowForm(31548)] = 66;
            cancelToken[XmlFileSet.ShowForm(31551)] = 67;
            cancelToken[XmlFileSet.ShowForm(31554)] = 68;
            cancelToken[XmlFileSet.ShowForm(31557)] = 69;
            cancelToken[XmlFileSet.ShowForm(31560)] = 70;
            cancelToken[XmlFileSet.ShowForm(31563)] = 71;
            cancelToken[XmlFileSet.ShowForm(31566)] = 72;
            cancelToken[XmlFileSet.ShowForm(31569)] = 73;
            cancelToken[XmlFileSet.ShowForm(31572)] = 74;
            cancelToken[XmlFileSet.ShowForm(31575)] = 75;
            cancelToken[XmlFileSet.ShowForm(31578)] = 76;
            cancelToken[XmlFileSet.ShowForm(31581)] = 77;
            cancelToken[XmlFileSet.ShowForm(31584)] = 78;
            cancelToken[XmlFileSet.ShowForm(31587)] = 79;
            cancelToken[XmlFileSet.ShowForm(31590)] = 80;
            cancelToken[XmlFileSet.ShowForm(31593)] = 81;
            cancelToken[XmlFileSet.ShowForm(31596)] = 82;
            cancelToken[XmlFileSet.ShowForm(31599)] = 83;
            cancelToken[XmlFileSet.ShowForm(31602)] = 84;
            cancelToken[XmlFileSet.ShowForm(31605)] = 85;
            cancelToken[XmlFileSet.ShowForm(31608)] = 86;
            cancelToken[XmlFileSet.ShowForm(31611)] = 87;
            cancelToken[XmlFileSet.ShowForm(31614)] = 88;
            cancelToken[XmlFileSet.ShowForm(31617)] = 89;
            cancelToken[XmlFileSet.ShowForm(31620)] = 90;
            cancelToken[XmlFileSet.ShowForm(31623)] = 91;
            cancelToken[XmlFileSet.ShowForm(31642)] = 92;
            cancelToken[XmlFileSet.ShowForm(31649)] = 93;
            cancelToken[XmlFileSet.ShowForm(31670)] = 94;
            // This argument, 32041, is passed again for 97, 109, 111, 112, 117 and 125. If
            // ShowForm returns an equal string for an equal argument, each later line replaces the
            // stored value.
            cancelToken[XmlFileSet.ShowForm(32041)] = 95;
            cancelToken[XmlFileSet.ShowForm(38015)] = 96;
            // Trace for the repeated key: after this line it maps to 97 instead of 95, and the
            // next repeat moves it to 109.
            cancelToken[XmlFileSet.ShowForm(32041)] = 97;
            cancelToken[XmlFileSet.ShowForm(32054)] = 98;
            cancelToken[XmlFileSet.ShowForm(31762)] = 99;
            cancelToken[XmlFileSet.ShowForm(32083)] = 100;
            cancelToken[XmlFileSet.ShowForm(32164)] = 101;
            cancelToken[XmlFileSet.ShowForm(31961)] = 102;
            cancelToken[XmlFileSet.ShowForm(31974)] = 103;
            cancelToken[XmlFileSet.ShowForm(32251)] = 104;
            cancelToken[XmlFileSet.ShowForm(32181)] = 105;
            cancelToken[XmlFileSet.ShowForm(33275)] = 106;
            cancelToken[XmlFileSet.ShowForm(31882)] = 107;
            cancelToken[XmlFileSet.ShowForm(32483)] = 108;
            // Third use of 32041; the key now holds 109, and the two repeats that follow set it to
            // 111 and then 112.
            cancelToken[XmlFileSet.ShowForm(32041)] = 109;
            cancelToken[XmlFileSet.ShowForm(33388)] = 110;
            cancelToken[XmlFileSet.ShowForm(32041)] = 111;
            cancelToken[XmlFileSet.ShowForm(32041)] = 112;
            cancelToken[XmlFileSet.ShowForm(31526)] = 113;
            cancelToken[XmlFileSet.ShowForm(31031)] = 114;
            cancelToken[XmlFileSet.ShowForm(31830)] = 115;
            cancelToken[XmlFileSet.ShowForm(32108)] = 116;
            // Sixth use of 32041; the key briefly holds 117 before the last repeat further down
            // replaces it.
            cancelToken[XmlFileSet.ShowForm(32041)] = 117;
            cancelToken[XmlFileSet.ShowForm(31948)] = 118;
            cancelToken[XmlFileSet.ShowForm(32416)] = 119;
            cancelToken[XmlFileSet.ShowForm(32272)] = 120;
            cancelToken[XmlFileSet.ShowForm(32636)] = 121;
            cancelToken[XmlFileSet.ShowForm(33740)] = 122;
            cancelToken[XmlFileSet.ShowForm(31909)] = 123;
            cancelToken[XmlFileSet.ShowForm(32561)] = 124;
            // Last use of 32041, so after the method returns a lookup of that key yields 125. None
            // of 95, 97, 109, 111, 112 or 117 remains as a value.
            cancelToken[XmlFileSet.ShowForm(32041)] = 125;
            cancelToken[XmlFileSet.ShowForm(33853)] = 126;
            cancelToken[XmlFileSet.ShowForm(33369)] = 127;
            cancelToken[XmlFileSet.ShowForm(31691)] = 128;
            cancelToken[XmlFileSet.ShowForm(31712)] = 129;
            cancelToken[XmlFileSet.ShowForm(31721)] = 130;
            cancelToken[XmlFileSet.ShowForm(31790)] = 131;
            cancelToken[XmlFileSet.ShowForm(31755)] = 132;
            cancelToken[XmlFileSet.ShowForm(32741)] = 133;
            cancelToken[XmlFileSet.ShowForm(31775)] = 134;
            cancelToken[XmlFileSet.ShowForm(32326)] = 135;
            cancelToken[XmlFileSet.ShowForm(32917)] = 136;
            cancelToken[XmlFileSet.ShowForm(32434)] = 137;
            cancelToken[XmlFileSet.ShowForm(31855)] = 138;
            cancelToken[XmlFileSet.ShowForm(32610)] = 139;
            // 31129 was also passed for 13 near the start. With an equal result from ShowForm,
            // this line moves that key from 13 to 140, and 13 no longer appears as a value.
            cancelToken[XmlFileSet.ShowForm(31129)] = 140;
            cancelToken[XmlFileSet.ShowForm(32834)] = 141;
            cancelToken[XmlFileSet.ShowForm(32283)] = 142;
            cancelToken[XmlFileSet.ShowForm(32760)] = 143;
            cancelToken[XmlFileSet.ShowForm(32677)] = 144;
            cancelToken[XmlFileSet.ShowForm(32811)] = 145;
            cancelToken[XmlFileSet.ShowForm(32890)] = 146;
            cancelToken[XmlFileSet.ShowForm(32240)] = 147;
            cancelToken[XmlFileSet.ShowForm(32631)] = 148;
            cancelToken[XmlFileSet.ShowForm(32022)] = 149;
            cancelToken[XmlFileSet.ShowForm(31993)] = 150;
            cancelToken[XmlFileSet.ShowForm(32352)] = 151;
            cancelToken[XmlFileSet.ShowForm(32587)] = 152;
            cancelToken[XmlFileSet.ShowForm(32488)] = 153;
            cancelToken[XmlFileSet.ShowForm(32135)] = 154;
            cancelToken[XmlFileSet.ShowForm(32707)] = 155;
            cancelToken[XmlFileSet.ShowForm(32662)] = 156;
            cancelToken[XmlFileSet.ShowForm(32784)] = 157;
            cancelToken[XmlFileSet.ShowForm(32204)] = 158;
            cancelToken[XmlFileSet.ShowForm(32991)] = 159;
            cancelToken[XmlFileSet.ShowForm(32936)] = 160;
            cancelToken[XmlFileSet.ShowForm(32949)] = 161;
            cancelToken[XmlFileSet.ShowForm(33015)] = 162;
            cancelToken[XmlFileSet.ShowForm(32972)] = 163;
            cancelToken[XmlFileSet.ShowForm(33004)] = 164;
            cancelToken[XmlFileSet.ShowForm(32429)] = 165;
            cancelToken[XmlFileSet.ShowForm(33028)] = 166;
            // Lookups only go from key to integer. Finding the key for a given integer means
            // scanning every entry, and a Dictionary's enumeration order is not guaranteed to
            // match the order of these assignments.
            cancelToken[XmlFileSet.ShowForm(33100)] = 167;
            cancelToken[XmlFileSet.ShowForm(33045)] = 168;
            cancelToken[XmlFileSet.ShowForm(33058)] = 169;
            cancelToken[XmlFileSet.ShowForm(33081)] = 170;
            cancelToken[XmlFileSet.ShowForm(33168)] = 171;
            cancelToken[XmlFileSet.ShowForm(33113)] = 172;
            cancelToken[XmlFileSet.ShowForm(33126)] = 173;
            cancelToken[XmlFileSet.ShowForm(33149)] = 174;
            cancelToken[XmlFileSet.ShowForm(32655)] = 175;
            cancelToken[XmlFileSet.ShowForm(33181)] = 176;
            cancelToken[XmlFileSet.ShowForm(33249)] = 177;
            cancelToken[XmlFileSet.ShowForm(33194)] = 178;
            cancelToken[XmlFileSet.ShowForm(33207)] = 179;
            cancelToken[XmlFileSet.ShowForm(33262)] = 180;
            cancelToken[XmlFileSet.ShowForm(33230)] = 181;
            cancelToken[XmlFileSet.ShowForm(32873)] = 182;
            cancelToken[XmlFileSet.ShowForm(32470)] = 183;
            cancelToken[XmlFileSet.ShowForm(33343)] = 184;
            cancelToken[XmlFileSet.ShowForm(33288)] = 185;
            cancelToken[XmlFileSet.ShowForm(33301)] = 186;
            cancelToken[XmlFileSet.ShowForm(33324)] = 187;
            cancelToken[XmlFileSet.ShowForm(33356)] = 188;
            cancelToken[XmlFileSet.ShowForm(32696)] = 189;
            cancelToken[XmlFileSet.ShowForm(32566)] = 190;
            cancelToken[XmlFileSet.ShowForm(33456)] = 191;
            cancelToken[XmlFileSet.ShowForm(33401)] = 192;
            cancelToken[XmlFileSet.ShowForm(33414)] = 193;
            cancelToken[XmlFileSet.ShowForm(33480)] = 194;
            cancelToken[XmlFileSet.ShowForm(33437)] = 195;
            cancelToken[XmlFileSet.ShowForm(33469)] = 196;
            cancelToken[XmlFileSet.ShowForm(32513)] = 197;
            cancelToken[XmlFileSet.ShowForm(33493)] = 198;
            cancelToken[XmlFileSet.ShowForm(33565)] = 199;
            cancelToken[XmlFileSet.ShowForm(33510)] = 200;
            cancelToken[XmlFileSet.ShowForm(33523)] = 201;
            cancelToken[XmlFileSet.ShowForm(33546)] = 202;
            cancelToken[XmlFileSet.ShowForm(33633)] = 203;
            cancelToken[XmlFileSet.ShowForm(33578)] = 204;
            cancelToken[XmlFileSet.ShowForm(33591)] = 205;
            cancelToken[XmlFileSet.ShowForm(33614)] = 206;
            cancelToken[XmlFileSet.ShowForm(32866)] = 207;
            cancelToken[XmlFileSet.ShowForm(33646)] = 208;
            cancelToken[XmlFileSet.ShowForm(33714)] = 209;
            cancelToken[XmlFileSet.ShowForm(33659)] = 210;
            cancelToken[XmlFileSet.ShowForm(33672)] = 211;
            cancelToken[XmlFileSet.ShowForm(33727)] = 212;
            cancelToken[XmlFileSet.ShowForm(33695)] = 213;
            cancelToken[XmlFileSet.ShowForm(32728)] = 214;
            cancelToken[XmlFileSet.ShowForm(32548)] = 215;
            cancelToken[XmlFileSet.ShowForm(33808)] = 216;
            cancelToken[XmlFileSet.ShowForm(33753)] = 217;
            cancelToken[XmlFileSet.ShowForm(33766)] = 218;
            cancelToken[XmlFileSet.ShowForm(33789)] = 219;
            cancelToken[XmlFileSet.ShowForm(33821)] = 220;
            cancelToken[XmlFileSet.ShowForm(32773)] = 221;
            // Last assignment, value 222. The method makes 223 assignments for the values 0
            // through 222, but only 216 distinct arguments are passed. If ShowForm maps equal
            // arguments to equal strings, the finished table holds at most 216 entries and lacks
            // the values 13, 95, 97, 109, 111, 112 and 117. Code that walks the integers 0 to 222
            // expecting each one to belong to some key will not find those seven.
            cancelToken[XmlFileSet.ShowForm(33834)] = 222;
        }
    }
}
