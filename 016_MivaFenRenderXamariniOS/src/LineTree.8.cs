/*
 * Builds two string-to-integer lookup tables. Each of the two static methods creates a fresh
 * Dictionary<string, int>, stores it in a static field (childOptions or manager), and fills it
 * with 223 assignments. The keys come from ConfigStream.SplitClient, and the values run 0 through
 * 222 in listing order. Both methods pass the same arguments in the same order with the same
 * values, so after both run the two fields hold equal contents in separate dictionaries. Neither
 * method depends on the other or on prior state, and calling one again replaces its table.
 * Repeated keys keep only the last value written to them.
 */
using System.Resources;
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class LineTree : ControlEditor
    {
        /// <summary>
        /// Fills childOptions with one entry per SplitClient argument listed below. The integer for
        /// each key is the literal on the right of its assignment; it is not computed from the
        /// argument. Reordering lines therefore changes no mapping, except among lines whose keys
        /// are equal, where the later line wins. The body is assignments only, with no branching,
        /// so an exception thrown by SplitClient or by the dictionary stops the fill partway and
        /// leaves childOptions holding the entries written so far.
        /// </summary>
        private static void AllocateDockingPane()
        {
            // The new dictionary is stored in the field before any entry is added, so the field
            // never holds the previous table's entries after this line. A dictionary built with
            // the parameterless constructor compares string keys ordinally, so lookups are
            // case-sensitive and culture-insensitive. Each call allocates a new instance; code
            // that kept a reference to an earlier table keeps seeing that earlier table.
            childOptions = new Dictionary<string, int>();
            // The indexer setter is used rather than Add, so a key that is already present is
            // overwritten instead of raising ArgumentException. This lets the repeated arguments
            // further down succeed. A null key from SplitClient would still make the setter throw
            // ArgumentNullException.
            childOptions[ConfigStream.SplitClient(30922)] = 0;
            childOptions[ConfigStream.SplitClient(30933)] = 1;
            childOptions[ConfigStream.SplitClient(30946)] = 2;
            childOptions[ConfigStream.SplitClient(30963)] = 3;
            childOptions[ConfigStream.SplitClient(30984)] = 4;
            childOptions[ConfigStream.SplitClient(30997)] = 5;
            childOptions[ConfigStream.SplitClient(31012)] = 6;
            // The argument here is not in ascending order with its neighbours. This has no effect
            // on the result, because each value is the literal on the right and the order of lines
            // only matters when two keys are equal.
            childOptions[ConfigStream.SplitClient(31807)] = 7;
            childOptions[ConfigStream.SplitClient(31052)] = 8;
            childOptions[ConfigStream.SplitClient(31071)] = 9;
            childOptions[ConfigStream.SplitClient(31092)] = 10;
            childOptions[ConfigStream.SplitClient(31109)] = 11;
            childOptions[ConfigStream.SplitClient(31118)] = 12;
            // SplitClient(31129) is used again further down with value 140. Given equal strings
            // for equal arguments, that later write replaces this one, so the key ends at 140 and
            // value 13 is never returned for it.
            childOptions[ConfigStream.SplitClient(31129)] = 13;
            childOptions[ConfigStream.SplitClient(31142)] = 14;
            childOptions[ConfigStream.SplitClient(31155)] = 15;
            childOptions[ConfigStream.SplitClient(31166)] = 16;
            childOptions[ConfigStream.SplitClient(31175)] = 17;
            childOptions[ConfigStream.SplitClient(31182)] = 18;
            childOptions[ConfigStream.SplitClient(31189)] = 19;
            childOptions[ConfigStream.SplitClient(31200)] = 20;
            childOptions[ConfigStream.SplitClient(31209)] = 21;
            childOptions[ConfigStream.SplitClient(31218)] = 22;
            childOptions[ConfigStream.SplitClient(31225)] = 23;
            childOptions[ConfigStream.SplitClient(31236)] = 24;
            childOptions[ConfigStream.SplitClient(31247)] = 25;
            childOptions[ConfigStream.SplitClient(31256)] = 26;
            childOptions[ConfigStream.SplitClient(31267)] = 27;
            childOptions[ConfigStream.SplitClient(31286)] = 28;
            childOptions[ConfigStream.SplitClient(31295)] = 29;
            childOptions[ConfigStream.SplitClient(31306)] = 30;
            childOptions[ConfigStream.SplitClient(31321)] = 31;
            childOptions[ConfigStream.SplitClient(31338)] = 32;
            childOptions[ConfigStream.SplitClient(31343)] = 33;
            childOptions[ConfigStream.SplitClient(31346)] = 34;
            childOptions[ConfigStream.SplitClient(31349)] = 35;
            childOptions[ConfigStream.SplitClient(31352)] = 36;
            childOptions[ConfigStream.SplitClient(31355)] = 37;
            childOptions[ConfigStream.SplitClient(31358)] = 38;
            childOptions[ConfigStream.SplitClient(31361)] = 39;
            // The argument 166 is far below its neighbours, yet the value still follows the
            // running count (40). Values here track position in the list, not the argument.
            childOptions[ConfigStream.SplitClient(166)] = 40;
            childOptions[ConfigStream.SplitClient(31364)] = 41;
            childOptions[ConfigStream.SplitClient(31367)] = 42;
            childOptions[ConfigStream.SplitClient(31370)] = 43;
            childOptions[ConfigStream.SplitClient(31373)] = 44;
            childOptions[ConfigStream.SplitClient(31376)] = 45;
            childOptions[ConfigStream.SplitClient(31379)] = 46;
            childOptions[ConfigStream.SplitClient(31382)] = 47;
            childOptions[ConfigStream.SplitClient(31385)] = 48;
            childOptions[ConfigStream.SplitClient(31388)] = 49;
            childOptions[ConfigStream.SplitClient(31391)] = 50;
            childOptions[ConfigStream.SplitClient(31394)] = 51;
            childOptions[ConfigStream.SplitClient(31397)] = 52;
            childOptions[ConfigStream.SplitClient(31400)] = 53;
            // Value 54 continues the running count even though the argument (163) is out of step
            // with the surrounding arguments. A maintainer looking up the index for a key should
            // read the literal on the right rather than infer it from the argument.
            childOptions[ConfigStream.SplitClient(163)] = 54;
            childOptions[ConfigStream.SplitClient(31403)] = 55;
            childOptions[ConfigStream.SplitClient(31406)] = 56;
            childOptions[ConfigStream.SplitClient(31409)] = 57;
            childOptions[ConfigStream.SplitClient(31412)] = 58;
            childOptions[ConfigStream.SplitClient(31415)] = 59;
            childOptions[ConfigStream.SplitClient(31438)] = 60;
            childOptions[ConfigStream.SplitClient(31457)] = 61;
            childOptions[ConfigStream.SplitClient(31482)] = 62;
            childOptions[ConfigStream.SplitClient(31505)] = 63;
            childOptions[ConfigStream.SplitClient(32229)] = 64;
            childOptions[ConfigStream.SplitClient(31545)] = 65;
            childOptions[ConfigStream.SplitClient(31548)] = 66;
            childOptions[ConfigStream.SplitClient(31551)] = 67;
            childOptions[ConfigStream.SplitClient(31554)] = 68;
            childOptions[ConfigStream.SplitClient(31557)] = 69;
            childOptions[ConfigStream.SplitClient(31560)] = 70;
            childOptions[ConfigStream.SplitClient(31563)] = 71;
            childOptions[ConfigStream.SplitClient(31566)] = 72;
            childOptions[ConfigStream.SplitClient(31569)] = 73;
            childOptions[ConfigStream.SplitClient(31572)] = 74;
            childOptions[ConfigStream.SplitClient(31575)] = 75;
            childOptions[ConfigStream.SplitClient(31578)] = 76;
            childOptions[ConfigStream.SplitClient(31581)] = 77;
            childOptions[ConfigStream.SplitClient(31584)] = 78;
            childOptions[ConfigStream.SplitClient(31587)] = 79;
            childOptions[ConfigStream.SplitClient(31590)] = 80;
            childOptions[ConfigStream.SplitClient(31593)] = 81;
            childOptions[ConfigStream.SplitClient(31596)] = 82;
            childOptions[ConfigStream.SplitClient(31599)] = 83;
            childOptions[ConfigStream.SplitClient(31602)] = 84;
            childOptions[ConfigStream.SplitClient(31605)] = 85;
            childOptions[ConfigStream.SplitClient(31608)] = 86;
            childOptions[ConfigStream.SplitClient(31611)] = 87;
            childOptions[ConfigStream.SplitClient(31614)] = 88;
            childOptions[ConfigStream.SplitClient(31617)] = 89;
            childOptions[ConfigStream.SplitClient(31620)] = 90;
            childOptions[ConfigStream.SplitClient(31623)] = 91;
            childOptions[ConfigStream.SplitClient(31642)] = 92;
            childOptions[ConfigStream.SplitClient(31649)] = 93;
            childOptions[ConfigStream.SplitClient(31670)] = 94;
            // First of seven assignments in this method that use SplitClient(32041): here with 95,
            // then 97, 109, 111, 112, 117 and finally 125. Given equal strings for equal
            // arguments, each later write overwrites the previous one, so only 125 remains for
            // this key once the method finishes.
            childOptions[ConfigStream.SplitClient(32041)] = 95;
            // This argument appears only once in the list, so its key keeps value 96 unless
            // another argument happens to produce an equal string.
            childOptions[ConfigStream.SplitClient(38015)] = 96;
            // Second write to the SplitClient(32041) key. It replaces 95 with 97, which is itself
            // replaced further down.
            childOptions[ConfigStream.SplitClient(32041)] = 97;
            childOptions[ConfigStream.SplitClient(32054)] = 98;
            childOptions[ConfigStream.SplitClient(31762)] = 99;
            childOptions[ConfigStream.SplitClient(32083)] = 100;
            childOptions[ConfigStream.SplitClient(32164)] = 101;
            childOptions[ConfigStream.SplitClient(31961)] = 102;
            childOptions[ConfigStream.SplitClient(31974)] = 103;
            childOptions[ConfigStream.SplitClient(32251)] = 104;
            childOptions[ConfigStream.SplitClient(32181)] = 105;
            childOptions[ConfigStream.SplitClient(33275)] = 106;
            childOptions[ConfigStream.SplitClient(31882)] = 107;
            childOptions[ConfigStream.SplitClient(32483)] = 108;
            // Third write to the SplitClient(32041) key, replacing 97 with 109.
            childOptions[ConfigStream.SplitClient(32041)] = 109;
            childOptions[ConfigStream.SplitClient(33388)] = 110;
            // Fourth write to the SplitClient(32041) key. Together with the next line, it moves
            // the stored value to 111 and then to 112.
            childOptions[ConfigStream.SplitClient(32041)] = 111;
            // Fifth write to the SplitClient(32041) key, straight after the fourth. The 111
            // written just above is overwritten at once.
            childOptions[ConfigStream.SplitClient(32041)] = 112;
            childOptions[ConfigStream.SplitClient(31526)] = 113;
            childOptions[ConfigStream.SplitClient(31031)] = 114;
            childOptions[ConfigStream.SplitClient(31830)] = 115;
            childOptions[ConfigStream.SplitClient(32108)] = 116;
            // Sixth write to the SplitClient(32041) key, replacing 112 with 117.
            childOptions[ConfigStream.SplitClient(32041)] = 117;
            childOptions[ConfigStream.SplitClient(31948)] = 118;
            childOptions[ConfigStream.SplitClient(32416)] = 119;
            childOptions[ConfigStream.SplitClient(32272)] = 120;
            childOptions[ConfigStream.SplitClient(32636)] = 121;
            childOptions[ConfigStream.SplitClient(33740)] = 122;
            childOptions[ConfigStream.SplitClient(31909)] = 123;
            childOptions[ConfigStream.SplitClient(32561)] = 124;
            // Seventh and last write to the SplitClient(32041) key, so 125 is the value it keeps.
            // Worked count: 223 assignments minus 6 repeats of this argument and 1 repeat of 31129
            // leaves 216 distinct arguments. The finished table therefore holds at most 216
            // entries, and fewer if different arguments yield equal strings.
            childOptions[ConfigStream.SplitClient(32041)] = 125;
            childOptions[ConfigStream.SplitClient(33853)] = 126;
            childOptions[ConfigStream.SplitClient(33369)] = 127;
            childOptions[ConfigStream.SplitClient(31691)] = 128;
            childOptions[ConfigStream.SplitClient(31712)] = 129;
            childOptions[ConfigStream.SplitClient(31721)] = 130;
            childOptions[ConfigStream.SplitClient(31790)] = 131;
            childOptions[ConfigStream.SplitClient(31755)] = 132;
            childOptions[ConfigStream.SplitClient(32741)] = 133;
            childOptions[ConfigStream.SplitClient(31775)] = 134;
            childOptions[ConfigStream.SplitClient(32326)] = 135;
            childOptions[ConfigStream.SplitClient(32917)] = 136;
            childOptions[ConfigStream.SplitClient(32434)] = 137;
            childOptions[ConfigStream.SplitClient(31855)] = 138;
            childOptions[ConfigStream.SplitClient(32610)] = 139;
            // Second use of SplitClient(31129); the first stored 13. This write replaces it, so
            // the key ends with 140.
            childOptions[ConfigStream.SplitClient(31129)] = 140;
            childOptions[ConfigStream.SplitClient(32834)] = 141;
            childOptions[ConfigStream.SplitClient(32283)] = 142;
            childOptions[ConfigStream.SplitClient(32760)] = 143;
            childOptions[ConfigStream.SplitClient(32677)] = 144;
            childOptions[ConfigStream.SplitClient(32811)] = 145;
            childOptions[ConfigStream.SplitClient(32890)] = 146;
            childOptions[ConfigStream.SplitClient(32240)] = 147;
            childOptions[ConfigStream.SplitClient(32631)] = 148;
            childOptions[ConfigStream.SplitClient(32022)] = 149;
            childOptions[ConfigStream.SplitClient(31993)] = 150;
            childOptions[ConfigStream.SplitClient(32352)] = 151;
            childOptions[ConfigStream.SplitClient(32587)] = 152;
            childOptions[ConfigStream.SplitClient(32488)] = 153;
            childOptions[ConfigStream.SplitClient(32135)] = 154;
            childOptions[ConfigStream.SplitClient(32707)] = 155;
            childOptions[ConfigStream.SplitClient(32662)] = 156;
            childOptions[ConfigStream.SplitClient(32784)] = 157;
            childOptions[ConfigStream.SplitClient(32204)] = 158;
            childOptions[ConfigStream.SplitClient(32991)] = 159;
            childOptions[ConfigStream.SplitClient(32936)] = 160;
            childOptions[ConfigStream.SplitClient(32949)] = 161;
            childOptions[ConfigStream.SplitClient(33015)] = 162;
            childOptions[ConfigStream.SplitClient(32972)] = 163;
            childOptions[ConfigStream.SplitClient(33004)] = 164;
            childOptions[ConfigStream.SplitClient(32429)] = 165;
            childOptions[ConfigStream.SplitClient(33028)] = 166;
            childOptions[ConfigStream.SplitClient(33100)] = 167;
            childOptions[ConfigStream.SplitClient(33045)] = 168;
            childOptions[ConfigStream.SplitClient(33058)] = 169;
            childOptions[ConfigStream.SplitClient(33081)] = 170;
            childOptions[ConfigStream.SplitClient(33168)] = 171;
            childOptions[ConfigStream.SplitClient(33113)] = 172;
            childOptions[ConfigStream.SplitClient(33126)] = 173;
            childOptions[ConfigStream.SplitClient(33149)] = 174;
            childOptions[ConfigStream.SplitClient(32655)] = 175;
            childOptions[ConfigStream.SplitClient(33181)] = 176;
            childOptions[ConfigStream.SplitClient(33249)] = 177;
            childOptions[ConfigStream.SplitClient(33194)] = 178;
            childOptions[ConfigStream.SplitClient(33207)] = 179;
            childOptions[ConfigStream.SplitClient(33262)] = 180;
            childOptions[ConfigStream.SplitClient(33230)] = 181;
            childOptions[ConfigStream.SplitClient(32873)] = 182;
            childOptions[ConfigStream.SplitClient(32470)] = 183;
            childOptions[ConfigStream.SplitClient(33343)] = 184;
            childOptions[ConfigStream.SplitClient(33288)] = 185;
            childOptions[ConfigStream.SplitClient(33301)] = 186;
            childOptions[ConfigStream.SplitClient(33324)] = 187;
            childOptions[ConfigStream.SplitClient(33356)] = 188;
            childOptions[ConfigStream.SplitClient(32696)] = 189;
            childOptions[ConfigStream.SplitClient(32566)] = 190;
            childOptions[ConfigStream.SplitClient(33456)] = 191;
            childOptions[ConfigStream.SplitClient(33401)] = 192;
            childOptions[ConfigStream.SplitClient(33414)] = 193;
            childOptions[ConfigStream.SplitClient(33480)] = 194;
            childOptions[ConfigStream.SplitClient(33437)] = 195;
            childOptions[ConfigStream.SplitClient(33469)] = 196;
            childOptions[ConfigStream.SplitClient(32513)] = 197;
            childOptions[ConfigStream.SplitClient(33493)] = 198;
            childOptions[ConfigStream.SplitClient(33565)] = 199;
            childOptions[ConfigStream.SplitClient(33510)] = 200;
            childOptions[ConfigStream.SplitClient(33523)] = 201;
            childOptions[ConfigStream.SplitClient(33546)] = 202;
            childOptions[ConfigStream.SplitClient(33633)] = 203;
            childOptions[ConfigStream.SplitClient(33578)] = 204;
            childOptions[ConfigStream.SplitClient(33591)] = 205;
            childOptions[ConfigStream.SplitClient(33614)] = 206;
            childOptions[ConfigStream.SplitClient(32866)] = 207;
            childOptions[ConfigStream.SplitClient(33646)] = 208;
            childOptions[ConfigStream.SplitClient(33714)] = 209;
            childOptions[ConfigStream.SplitClient(33659)] = 210;
            childOptions[ConfigStream.SplitClient(33672)] = 211;
            childOptions[ConfigStream.SplitClient(33727)] = 212;
            childOptions[ConfigStream.SplitClient(33695)] = 213;
            childOptions[ConfigStream.SplitClient(32728)] = 214;
            childOptions[ConfigStream.SplitClient(32548)] = 215;
            childOptions[ConfigStream.SplitClient(33808)] = 216;
            childOptions[ConfigStream.SplitClient(33753)] = 217;
            childOptions[ConfigStream.SplitClient(33766)] = 218;
            childOptions[ConfigStream.SplitClient(33789)] = 219;
            childOptions[ConfigStream.SplitClient(33821)] = 220;
            childOptions[ConfigStream.SplitClient(32773)] = 221;
            // Last assignment, with the highest value (222). The values form an unbroken run from
            // 0 to here, so an entry appended after this line with value 223 would leave every
            // existing number unchanged.
            childOptions[ConfigStream.SplitClient(33834)] = 222;
        }

        /// <summary>
        /// Fills manager with exactly the same arguments and values, in the same order, as
        /// AllocateDockingPane uses for childOptions. It therefore produces a table with the same
        /// contents, held in a separate dictionary. Changing an entry here does not change
        /// childOptions; an edit meant for both tables must be made in both methods.
        /// </summary>
        private static void BuildImage()
        {
            // As in the other method, the field receives a fresh, empty dictionary before filling
            // starts. Any earlier manager table is dropped from the field rather than merged.
            manager = new Dictionary<string, int>();
            // Indexer assignment again, so repeated keys overwrite silently instead of throwing. A
            // null key from SplitClient would raise ArgumentNullException and leave manager partly
            // filled.
            manager[ConfigStream.SplitClient(30922)] = 0;
            manager[ConfigStream.SplitClient(30933)] = 1;
            manager[ConfigStream.SplitClient(30946)] = 2;
            manager[ConfigStream.SplitClient(30963)] = 3;
            manager[ConfigStream.SplitClient(30984)] = 4;
            manager[ConfigStream.SplitClient(30997)] = 5;
            manager[ConfigStream.SplitClient(31012)] = 6;
            manager[ConfigStream.SplitClient(31807)] = 7;
            manager[ConfigStream.SplitClient(31052)] = 8;
            manager[ConfigStream.SplitClient(31071)] = 9;
            manager[ConfigStream.SplitClient(31092)] = 10;
            manager[ConfigStream.SplitClient(31109)] = 11;
            manager[ConfigStream.SplitClient(31118)] = 12;
            // First use of SplitClient(31129) in this method. As in childOptions, the later write
            // of 140 replaces this 13.
            manager[ConfigStream.SplitClient(31129)] = 13;
            manager[ConfigStream.SplitClient(31142)] = 14;
            manager[ConfigStream.SplitClient(31155)] = 15;
            manager[ConfigStream.SplitClient(31166)] = 16;
            manager[ConfigStream.SplitClient(31175)] = 17;
            manager[ConfigStream.SplitClient(31182)] = 18;
            manager[ConfigStream.SplitClient(31189)] = 19;
            manager[ConfigStream.SplitClient(31200)] = 20;
            manager[ConfigStream.SplitClient(31209)] = 21;
            manager[ConfigStream.SplitClient(31218)] = 22;
            manager[ConfigStream.SplitClient(31225)] = 23;
            manager[ConfigStream.SplitClient(31236)] = 24;
            manager[ConfigStream.SplitClient(31247)] = 25;
            manager[ConfigStream.SplitClient(31256)] = 26;
            manager[ConfigStream.SplitClient(31267)] = 27;
            manager[ConfigStream.SplitClient(31286)] = 28;
            manager[ConfigStream.SplitClient(31295)] = 29;
            manager[ConfigStream.SplitClient(31306)] = 30;
            manager[ConfigStream.SplitClient(31321)] = 31;
            manager[ConfigStream.SplitClient(31338)] = 32;
            manager[ConfigStream.SplitClient(31343)] = 33;
            manager[ConfigStream.SplitClient(31346)] = 34;
            manager[ConfigStream.SplitClient(31349)] = 35;
            manager[ConfigStream.SplitClient(31352)] = 36;
            manager[ConfigStream.SplitClient(31355)] = 37;
            manager[ConfigStream.SplitClient(31358)] = 38;
            manager[ConfigStream.SplitClient(31361)] = 39;
            // Argument 166 is out of step with its neighbours, yet the value follows the running
            // count (40), matching the same line in the other method.
            manager[ConfigStream.SplitClient(166)] = 40;
            manager[ConfigStream.SplitClient(31364)] = 41;
            manager[ConfigStream.SplitClient(31367)] = 42;
            manager[ConfigStream.SplitClient(31370)] = 43;
            manager[ConfigStream.SplitClient(31373)] = 44;
            manager[ConfigStream.SplitClient(31376)] = 45;
            manager[ConfigStream.SplitClient(31379)] = 46;
            manager[ConfigStream.SplitClient(31382)] = 47;
            manager[ConfigStream.SplitClient(31385)] = 48;
            manager[ConfigStream.SplitClient(31388)] = 49;
            manager[ConfigStream.SplitClient(31391)] = 50;
            manager[ConfigStream.SplitClient(31394)] = 51;
            manager[ConfigStream.SplitClient(31397)] = 52;
            manager[ConfigStream.SplitClient(31400)] = 53;
            manager[ConfigStream.SplitClient(163)] = 54;
            manager[ConfigStream.SplitClient(31403)] = 55;
            manager[ConfigStream.SplitClient(31406)] = 56;
            manager[ConfigStream.SplitClient(31409)] = 57;
            manager[ConfigStream.SplitClient(31412)] = 58;
            manager[ConfigStream.SplitClient(31415)] = 59;
            manager[ConfigStream.SplitClient(31438)] = 60;
            manager[ConfigStream.SplitClient(31457)] = 61;
            manager[ConfigStream.SplitClient(31482)] = 62;
            manager[ConfigStream.SplitClient(31505)] = 63;
            manager[ConfigStream.SplitClient(32229)] = 64;
            manager[ConfigStream.SplitClient(31545)] = 65;
            manager[ConfigStream.SplitClient(31548)] = 66;
            manager[ConfigStream.SplitClient(31551)] = 67;
            manager[ConfigStream.SplitClient(31554)] = 68;
            manager[ConfigStream.SplitClient(31557)] = 69;
            manager[ConfigStream.SplitClient(31560)] = 70;
            manager[ConfigStream.SplitClient(31563)] = 71;
            manager[ConfigStream.SplitClient(31566)] = 72;
            manager[ConfigStream.SplitClient(31569)] = 73;
            manager[ConfigStream.SplitClient(31572)] = 74;
            manager[ConfigStream.SplitClient(31575)] = 75;
            manager[ConfigStream.SplitClient(31578)] = 76;
            manager[ConfigStream.SplitClient(31581)] = 77;
            manager[ConfigStream.SplitClient(31584)] = 78;
            manager[ConfigStream.SplitClient(31587)] = 79;
            manager[ConfigStream.SplitClient(31590)] = 80;
            manager[ConfigStream.SplitClient(31593)] = 81;
            manager[ConfigStream.SplitClient(31596)] = 82;
            manager[ConfigStream.SplitClient(31599)] = 83;
            manager[ConfigStream.SplitClient(31602)] = 84;
            manager[ConfigStream.SplitClient(31605)] = 85;
            manager[ConfigStream.SplitClient(31608)] = 86;
            manager[ConfigStream.SplitClient(31611)] = 87;
            manager[ConfigStream.SplitClient(31614)] = 88;
            manager[ConfigStream.SplitClient(31617)] = 89;
            manager[ConfigStream.SplitClient(31620)] = 90;
            manager[ConfigStream.SplitClient(31623)] = 91;
            manager[ConfigStream.SplitClient(31642)] = 92;
            manager[ConfigStream.SplitClient(31649)] = 93;
            manager[ConfigStream.SplitClient(31670)] = 94;
            // First of seven writes to the SplitClient(32041) key in this method: 95, 97, 109,
            // 111, 112, 117, then 125. Only the final 125 survives, as in childOptions.
            manager[ConfigStream.SplitClient(32041)] = 95;
            manager[ConfigStream.SplitClient(38015)] = 96;
            // Replaces the 95 written two lines above for the SplitClient(32041) key.
            manager[ConfigStream.SplitClient(32041)] = 97;
            manager[ConfigStream.SplitClient(32054)] = 98;
            manager[ConfigStream.SplitClient(31762)] = 99;
            manager[ConfigStream.SplitClient(32083)] = 100;
            manager[ConfigStream.SplitClient(32164)] = 101;
            manager[ConfigStream.SplitClient(31961)] = 102;
            manager[ConfigStream.SplitClient(31974)] = 103;
            manager[ConfigStream.SplitClient(32251)] = 104;
            manager[ConfigStream.SplitClient(32181)] = 105;
            manager[ConfigStream.SplitClient(33275)] = 106;
            manager[ConfigStream.SplitClient(31882)] = 107;
            manager[ConfigStream.SplitClient(32483)] = 108;
            // Another write to the SplitClient(32041) key, now 109.
            manager[ConfigStream.SplitClient(32041)] = 109;
            manager[ConfigStream.SplitClient(33388)] = 110;
            // Writes 111 to the SplitClient(32041) key. The next line replaces it immediately with
            // 112.
            manager[ConfigStream.SplitClient(32041)] = 111;
            manager[ConfigStream.SplitClient(32041)] = 112;
            manager[ConfigStream.SplitClient(31526)] = 113;
            manager[ConfigStream.SplitClient(31031)] = 114;
            manager[ConfigStream.SplitClient(31830)] = 115;
            manager[ConfigStream.SplitClient(32108)] = 116;
            // Writes 117 to the SplitClient(32041) key, still not the final value.
            manager[ConfigStream.SplitClient(32041)] = 117;
            manager[ConfigStream.SplitClient(31948)] = 118;
            manager[ConfigStream.SplitClient(32416)] = 119;
            manager[ConfigStream.SplitClient(32272)] = 120;
            manager[ConfigStream.SplitClient(32636)] = 121;
            manager[ConfigStream.SplitClient(33740)] = 122;
            manager[ConfigStream.SplitClient(31909)] = 123;
            manager[ConfigStream.SplitClient(32561)] = 124;
            // Final write to the SplitClient(32041) key, leaving 125 in manager just as in
            // childOptions.
            manager[ConfigStream.SplitClient(32041)] = 125;
            manager[ConfigStream.SplitClient(33853)] = 126;
            manager[ConfigStream.SplitClient(33369)] = 127;
            manager[ConfigStream.SplitClient(31691)] = 128;
            manager[ConfigStream.SplitClient(31712)] = 129;
            manager[ConfigStream.SplitClient(31721)] = 130;
            manager[ConfigStream.SplitClient(31790)] = 131;
            manager[ConfigStream.SplitClient(31755)] = 132;
            manager[ConfigStream.SplitClient(32741)] = 133;
            manager[ConfigStream.SplitClient(31775)] = 134;
            manager[ConfigStream.SplitClient(32326)] = 135;
            manager[ConfigStream.SplitClient(32917)] = 136;
            manager[ConfigStream.SplitClient(32434)] = 137;
            manager[ConfigStream.SplitClient(31855)] = 138;
            manager[ConfigStream.SplitClient(32610)] = 139;
            // Second use of SplitClient(31129), replacing 13 with 140, mirroring childOptions.
            manager[ConfigStream.SplitClient(31129)] = 140;
            manager[ConfigStream.SplitClient(32834)] = 141;
            manager[ConfigStream.SplitClient(32283)] = 142;
            manager[ConfigStream.SplitClient(32760)] = 143;
            manager[ConfigStream.SplitClient(32677)] = 144;
            manager[ConfigStream.SplitClient(32811)] = 145;
            manager[ConfigStream.SplitClient(32890)] = 146;
            manager[ConfigStream.SplitClient(32240)] = 147;
            manager[ConfigStream.SplitClient(32631)] = 148;
            manager[ConfigStream.SplitClient(32022)] = 149;
            manager[ConfigStream.SplitClient(31993)] = 150;
            manager[ConfigStream.SplitClient(32352)] = 151;
            manager[ConfigStream.SplitClient(32587)] = 152;
            manager[ConfigStream.SplitClient(32488)] = 153;
            manager[ConfigStream.SplitClient(32135)] = 154;
            manager[ConfigStream.SplitClient(32707)] = 155;
            manager[ConfigStream.SplitClient(32662)] = 156;
            manager[ConfigStream.SplitClient(32784)] = 157;
            manager[ConfigStream.SplitClient(32204)] = 158;
            manager[ConfigStream.SplitClient(32991)] = 159;
            manager[ConfigStream.SplitClient(32936)] = 160;
            manager[ConfigStream.SplitClient(32949)] = 161;
            manager[ConfigStream.SplitClient(33015)] = 162;
            manager[ConfigStream.SplitClient(32972)] = 163;
            manager[ConfigStream.SplitClient(33004)] = 164;
            manager[ConfigStream.SplitClient(32429)] = 165;
            manager[ConfigStream.SplitClient(33028)] = 166;
            manager[ConfigStream.SplitClient(33100)] = 167;
            manager[ConfigStream.SplitClient(33045)] = 168;
            manager[ConfigStream.SplitClient(33058)] = 169;
            manager[ConfigStream.SplitClient(33081)] = 170;
            manager[ConfigStream.SplitClient(33168)] = 171;
            manager[ConfigStream.SplitClient(33113)] = 172;
            manager[ConfigStream.SplitClient(33126)] = 173;
            manager[ConfigStream.SplitClient(33149)] = 174;
            manager[ConfigStream.SplitClient(32655)] = 175;
            manager[ConfigStream.SplitClient(33181)] = 176;
            manager[ConfigStream.SplitClient(33249)] = 177;
            manager[ConfigStream.SplitClient(33194)] = 178;
            manager[ConfigStream.SplitClient(33207)] = 179;
            manager[ConfigStream.SplitClient(33262)] = 180;
            manager[ConfigStream.SplitClient(33230)] = 181;
            manager[ConfigStream.SplitClient(32873)] = 182;
            manager[ConfigStream.SplitClient(32470)] = 183;
            manager[ConfigStream.SplitClient(33343)] = 184;
            manager[ConfigStream.SplitClient(33288)] = 185;
            manager[ConfigStream.SplitClient(33301)] = 186;
            manager[ConfigStream.SplitClient(33324)] = 187;
            manager[ConfigStream.SplitClient(33356)] = 188;
            manager[ConfigStream.SplitClient(32696)] = 189;
            manager[ConfigStream.SplitClient(32566)] = 190;
            manager[ConfigStream.SplitClient(33456)] = 191;
            manager[ConfigStream.SplitClient(33401)] = 192;
            manager[ConfigStream.SplitClient(33414)] = 193;
            manager[ConfigStream.SplitClient(33480)] = 194;
            manager[ConfigStream.SplitClient(33437)] = 195;
            manager[ConfigStream.SplitClient(33469)] = 196;
            manager[ConfigStream.SplitClient(32513)] = 197;
            manager[ConfigStream.SplitClient(33493)] = 198;
            manager[ConfigStream.SplitClient(33565)] = 199;
            manager[ConfigStream.SplitClient(33510)] = 200;
            manager[ConfigStream.SplitClient(33523)] = 201;
            manager[ConfigStream.SplitClient(33546)] = 202;
            manager[ConfigStream.SplitClient(33633)] = 203;
            manager[ConfigStream.SplitClient(33578)] = 204;
            manager[ConfigStream.SplitClient(33591)] = 205;
            manager[ConfigStream.SplitClient(33614)] = 206;
            manager[ConfigStream.SplitClient(32866)] = 207;
            manager[ConfigStream.SplitClient(33646)] = 208;
            manager[ConfigStream.SplitClient(33714)] = 209;
            manager[ConfigStream.SplitClient(33659)] = 210;
            manager[ConfigStream.SplitClient(33672)] = 211;
            manager[ConfigStream.SplitClient(33727)] = 212;
            manager[ConfigStream.SplitClient(33695)] = 213;
            manager[ConfigStream.SplitClient(32728)] = 214;
            manager[ConfigStream.SplitClient(32548)] = 215;
            manager[ConfigStream.SplitClient(33808)] = 216;
            manager[ConfigStream.SplitClient(33753)] = 217;
            manager[ConfigStream.SplitClient(33766)] = 218;
            manager[ConfigStream.SplitClient(33789)] = 219;
            manager[ConfigStream.SplitClient(33821)] = 220;
            manager[ConfigStream.SplitClient(32773)] = 221;
            // Last assignment (222), matching the end of the other method. Both tables end with
            // the same highest value and the same at-most-216 distinct keys.
            manager[ConfigStream.SplitClient(33834)] = 222;
        }
    }
}
