/*
 * Builds a static lookup table that turns strings into small integer codes. LoadCommand creates a
 * fresh Dictionary<string, int> and stores it in the static outputID field. It then fills it with
 * one entry per statement: the key is the string that ConfigConverter.ProcessDrive returns for a
 * fixed integer argument, and the value is a number counting up from 0 to 222 in statement order.
 * Any code that looks up outputID sees only what the latest run of LoadCommand wrote. Entries are
 * written with the indexer, so a key that comes up twice keeps the value from its later statement.
 */
using System.Collections.Generic;
using MivaFen.Render.Mono;

namespace MivaFen.Render.Mono {
    internal partial class SymbolCollection : BitmapFactory {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to point outputID at a newly
        /// built map. Running it again swaps in a new dictionary object instead of clearing the old
        /// one, so a reference to the earlier map taken before the call still holds the earlier
        /// entries. If ProcessDrive throws, or returns null (the indexer rejects a null key with
        /// ArgumentNullException), the method stops at that statement. In that case outputID holds
        /// only the entries written before it.
        /// </summary>
        static void LoadCommand() {
            // The field is set to the empty dictionary before any entry is added, so code that
            // reads outputID while this method runs can see a partly filled map. No comparer is
            // passed, so keys match by exact, case-sensitive ordinal string equality.
            outputID = new Dictionary<string, int>();
            // Each statement pairs one ProcessDrive argument with the next code. The codes run 0,
            // 1, 2 and onward in the order the statements appear, not in the order of the
            // arguments. Each code is a literal, so inserting or removing a statement renumbers
            // nothing by itself.
            outputID[ConfigConverter.ProcessDrive(29062)] = 0;
            outputID[ConfigConverter.ProcessDrive(29073)] = 1;
            outputID[ConfigConverter.ProcessDrive(29086)] = 2;
            outputID[ConfigConverter.ProcessDrive(29103)] = 3;
            outputID[ConfigConverter.ProcessDrive(29124)] = 4;
            outputID[ConfigConverter.ProcessDrive(29137)] = 5;
            outputID[ConfigConverter.ProcessDrive(29152)] = 6;
            outputID[ConfigConverter.ProcessDrive(29932)] = 7;
            outputID[ConfigConverter.ProcessDrive(29192)] = 8;
            outputID[ConfigConverter.ProcessDrive(29211)] = 9;
            outputID[ConfigConverter.ProcessDrive(29232)] = 10;
            outputID[ConfigConverter.ProcessDrive(29249)] = 11;
            outputID[ConfigConverter.ProcessDrive(29258)] = 12;
            // Code 13 is keyed by ProcessDrive(29269), and the same argument appears again at code
            // 140 further down. If ProcessDrive yields the same string both times, that later
            // write replaces 13, and a lookup of that key returns 140.
            outputID[ConfigConverter.ProcessDrive(29269)] = 13;
            outputID[ConfigConverter.ProcessDrive(29282)] = 14;
            outputID[ConfigConverter.ProcessDrive(29295)] = 15;
            outputID[ConfigConverter.ProcessDrive(29306)] = 16;
            outputID[ConfigConverter.ProcessDrive(29315)] = 17;
            outputID[ConfigConverter.ProcessDrive(29322)] = 18;
            outputID[ConfigConverter.ProcessDrive(29329)] = 19;
            outputID[ConfigConverter.ProcessDrive(29340)] = 20;
            outputID[ConfigConverter.ProcessDrive(29349)] = 21;
            outputID[ConfigConverter.ProcessDrive(29358)] = 22;
            outputID[ConfigConverter.ProcessDrive(29365)] = 23;
            outputID[ConfigConverter.ProcessDrive(29376)] = 24;
            outputID[ConfigConverter.ProcessDrive(29387)] = 25;
            outputID[ConfigConverter.ProcessDrive(29396)] = 26;
            outputID[ConfigConverter.ProcessDrive(29407)] = 27;
            outputID[ConfigConverter.ProcessDrive(29426)] = 28;
            outputID[ConfigConverter.ProcessDrive(29435)] = 29;
            outputID[ConfigConverter.ProcessDrive(29446)] = 30;
            outputID[ConfigConverter.ProcessDrive(29461)] = 31;
            outputID[ConfigConverter.ProcessDrive(29478)] = 32;
            outputID[ConfigConverter.ProcessDrive(29483)] = 33;
            outputID[ConfigConverter.ProcessDrive(29486)] = 34;
            outputID[ConfigConverter.ProcessDrive(29489)] = 35;
            outputID[ConfigConverter.ProcessDrive(29492)] = 36;
            outputID[ConfigConverter.ProcessDrive(29495)] = 37;
            outputID[ConfigConverter.ProcessDrive(29498)] = 38;
            outputID[ConfigConverter.ProcessDrive(29501)] = 39;
            outputID[ConfigConverter.ProcessDrive(29504)] = 40;
            outputID[ConfigConverter.ProcessDrive(29507)] = 41;
            outputID[ConfigConverter.ProcessDrive(29510)] = 42;
            outputID[ConfigConverter.ProcessDrive(29513)] = 43;
            outputID[ConfigConverter.ProcessDrive(29516)] = 44;
            outputID[ConfigConverter.ProcessDrive(29519)] = 45;
            outputID[ConfigConverter.ProcessDrive(29522)] = 46;
            outputID[ConfigConverter.ProcessDrive(29525)] = 47;
            outputID[ConfigConverter.ProcessDrive(29528)] = 48;
            outputID[ConfigConverter.ProcessDrive(29531)] = 49;
            outputID[ConfigConverter.ProcessDrive(29534)] = 50;
            outputID[ConfigConverter.ProcessDrive(29537)] = 51;
            outputID[ConfigConverter.ProcessDrive(29540)] = 52;
            outputID[ConfigConverter.ProcessDrive(29543)] = 53;
            outputID[ConfigConverter.ProcessDrive(29546)] = 54;
            outputID[ConfigConverter.ProcessDrive(29549)] = 55;
            // Arguments are not in ascending order: 28992 here is lower than every argument used
            // above it. Only the pairing on each statement affects the map, since a lookup goes by
            // key alone.
            outputID[ConfigConverter.ProcessDrive(28992)] = 56;
            outputID[ConfigConverter.ProcessDrive(29552)] = 57;
            outputID[ConfigConverter.ProcessDrive(29555)] = 58;
            outputID[ConfigConverter.ProcessDrive(29558)] = 59;
            outputID[ConfigConverter.ProcessDrive(29581)] = 60;
            outputID[ConfigConverter.ProcessDrive(29600)] = 61;
            outputID[ConfigConverter.ProcessDrive(29625)] = 62;
            outputID[ConfigConverter.ProcessDrive(29648)] = 63;
            outputID[ConfigConverter.ProcessDrive(30354)] = 64;
            outputID[ConfigConverter.ProcessDrive(29688)] = 65;
            outputID[ConfigConverter.ProcessDrive(29691)] = 66;
            outputID[ConfigConverter.ProcessDrive(29001)] = 67;
            outputID[ConfigConverter.ProcessDrive(29694)] = 68;
            outputID[ConfigConverter.ProcessDrive(29697)] = 69;
            outputID[ConfigConverter.ProcessDrive(29700)] = 70;
            outputID[ConfigConverter.ProcessDrive(29703)] = 71;
            outputID[ConfigConverter.ProcessDrive(29010)] = 72;
            outputID[ConfigConverter.ProcessDrive(29706)] = 73;
            outputID[ConfigConverter.ProcessDrive(29709)] = 74;
            outputID[ConfigConverter.ProcessDrive(29712)] = 75;
            outputID[ConfigConverter.ProcessDrive(28998)] = 76;
            outputID[ConfigConverter.ProcessDrive(28995)] = 77;
            outputID[ConfigConverter.ProcessDrive(29715)] = 78;
            outputID[ConfigConverter.ProcessDrive(29718)] = 79;
            outputID[ConfigConverter.ProcessDrive(29721)] = 80;
            outputID[ConfigConverter.ProcessDrive(29724)] = 81;
            outputID[ConfigConverter.ProcessDrive(29727)] = 82;
            outputID[ConfigConverter.ProcessDrive(29730)] = 83;
            outputID[ConfigConverter.ProcessDrive(29733)] = 84;
            outputID[ConfigConverter.ProcessDrive(29736)] = 85;
            outputID[ConfigConverter.ProcessDrive(29004)] = 86;
            outputID[ConfigConverter.ProcessDrive(29739)] = 87;
            outputID[ConfigConverter.ProcessDrive(29742)] = 88;
            outputID[ConfigConverter.ProcessDrive(29007)] = 89;
            outputID[ConfigConverter.ProcessDrive(29745)] = 90;
            outputID[ConfigConverter.ProcessDrive(29748)] = 91;
            outputID[ConfigConverter.ProcessDrive(29767)] = 92;
            outputID[ConfigConverter.ProcessDrive(29774)] = 93;
            outputID[ConfigConverter.ProcessDrive(29795)] = 94;
            // ProcessDrive(30166) is written seven times in this method, with codes 95, 97, 109,
            // 111, 112, 117 and 125. Indexer assignment replaces an existing value instead of
            // throwing as Add would. If the argument yields the same string each time, the key
            // ends up mapped to 125, and none of the six earlier codes can be reached by lookup.
            outputID[ConfigConverter.ProcessDrive(30166)] = 95;
            outputID[ConfigConverter.ProcessDrive(36140)] = 96;
            // Second write for argument 30166: if the key matches, 97 replaces the 95 stored two
            // statements earlier.
            outputID[ConfigConverter.ProcessDrive(30166)] = 97;
            outputID[ConfigConverter.ProcessDrive(30179)] = 98;
            outputID[ConfigConverter.ProcessDrive(29887)] = 99;
            outputID[ConfigConverter.ProcessDrive(30208)] = 100;
            outputID[ConfigConverter.ProcessDrive(30289)] = 101;
            outputID[ConfigConverter.ProcessDrive(30086)] = 102;
            outputID[ConfigConverter.ProcessDrive(30099)] = 103;
            outputID[ConfigConverter.ProcessDrive(30376)] = 104;
            outputID[ConfigConverter.ProcessDrive(30306)] = 105;
            outputID[ConfigConverter.ProcessDrive(31400)] = 106;
            outputID[ConfigConverter.ProcessDrive(30007)] = 107;
            outputID[ConfigConverter.ProcessDrive(30608)] = 108;
            // Third write for argument 30166, this time with code 109, replacing 97 under the same
            // condition.
            outputID[ConfigConverter.ProcessDrive(30166)] = 109;
            outputID[ConfigConverter.ProcessDrive(31513)] = 110;
            outputID[ConfigConverter.ProcessDrive(30166)] = 111;
            // Together with the statement just above, these are the fourth and fifth writes for
            // argument 30166, storing 111 and then 112.
            outputID[ConfigConverter.ProcessDrive(30166)] = 112;
            outputID[ConfigConverter.ProcessDrive(29669)] = 113;
            outputID[ConfigConverter.ProcessDrive(29171)] = 114;
            outputID[ConfigConverter.ProcessDrive(29955)] = 115;
            outputID[ConfigConverter.ProcessDrive(30233)] = 116;
            // Sixth write for argument 30166, storing 117.
            outputID[ConfigConverter.ProcessDrive(30166)] = 117;
            outputID[ConfigConverter.ProcessDrive(30073)] = 118;
            outputID[ConfigConverter.ProcessDrive(30541)] = 119;
            outputID[ConfigConverter.ProcessDrive(30397)] = 120;
            outputID[ConfigConverter.ProcessDrive(30761)] = 121;
            outputID[ConfigConverter.ProcessDrive(31865)] = 122;
            outputID[ConfigConverter.ProcessDrive(30034)] = 123;
            outputID[ConfigConverter.ProcessDrive(30686)] = 124;
            // Last write for argument 30166. Code 125 is what this key holds once the method
            // returns, unless ProcessDrive gives different strings for the same argument.
            outputID[ConfigConverter.ProcessDrive(30166)] = 125;
            outputID[ConfigConverter.ProcessDrive(31978)] = 126;
            outputID[ConfigConverter.ProcessDrive(31494)] = 127;
            outputID[ConfigConverter.ProcessDrive(29816)] = 128;
            outputID[ConfigConverter.ProcessDrive(29837)] = 129;
            outputID[ConfigConverter.ProcessDrive(29846)] = 130;
            outputID[ConfigConverter.ProcessDrive(29915)] = 131;
            outputID[ConfigConverter.ProcessDrive(29880)] = 132;
            outputID[ConfigConverter.ProcessDrive(30866)] = 133;
            outputID[ConfigConverter.ProcessDrive(29900)] = 134;
            outputID[ConfigConverter.ProcessDrive(30451)] = 135;
            outputID[ConfigConverter.ProcessDrive(31042)] = 136;
            outputID[ConfigConverter.ProcessDrive(30559)] = 137;
            outputID[ConfigConverter.ProcessDrive(29980)] = 138;
            outputID[ConfigConverter.ProcessDrive(30735)] = 139;
            // Second use of argument 29269, which was first written with code 13. As the later
            // statement, its 140 is the value that remains when both calls yield the same key.
            outputID[ConfigConverter.ProcessDrive(29269)] = 140;
            outputID[ConfigConverter.ProcessDrive(30959)] = 141;
            outputID[ConfigConverter.ProcessDrive(30408)] = 142;
            outputID[ConfigConverter.ProcessDrive(30885)] = 143;
            outputID[ConfigConverter.ProcessDrive(30802)] = 144;
            outputID[ConfigConverter.ProcessDrive(30936)] = 145;
            outputID[ConfigConverter.ProcessDrive(31015)] = 146;
            outputID[ConfigConverter.ProcessDrive(30365)] = 147;
            outputID[ConfigConverter.ProcessDrive(30756)] = 148;
            outputID[ConfigConverter.ProcessDrive(30147)] = 149;
            outputID[ConfigConverter.ProcessDrive(30118)] = 150;
            outputID[ConfigConverter.ProcessDrive(30477)] = 151;
            outputID[ConfigConverter.ProcessDrive(30712)] = 152;
            outputID[ConfigConverter.ProcessDrive(30613)] = 153;
            outputID[ConfigConverter.ProcessDrive(30260)] = 154;
            outputID[ConfigConverter.ProcessDrive(30832)] = 155;
            outputID[ConfigConverter.ProcessDrive(30787)] = 156;
            outputID[ConfigConverter.ProcessDrive(30909)] = 157;
            outputID[ConfigConverter.ProcessDrive(30329)] = 158;
            outputID[ConfigConverter.ProcessDrive(31116)] = 159;
            outputID[ConfigConverter.ProcessDrive(31061)] = 160;
            outputID[ConfigConverter.ProcessDrive(31074)] = 161;
            outputID[ConfigConverter.ProcessDrive(31140)] = 162;
            outputID[ConfigConverter.ProcessDrive(31097)] = 163;
            outputID[ConfigConverter.ProcessDrive(31129)] = 164;
            outputID[ConfigConverter.ProcessDrive(30554)] = 165;
            outputID[ConfigConverter.ProcessDrive(31153)] = 166;
            outputID[ConfigConverter.ProcessDrive(31225)] = 167;
            outputID[ConfigConverter.ProcessDrive(31170)] = 168;
            outputID[ConfigConverter.ProcessDrive(31183)] = 169;
            outputID[ConfigConverter.ProcessDrive(31206)] = 170;
            outputID[ConfigConverter.ProcessDrive(31293)] = 171;
            outputID[ConfigConverter.ProcessDrive(31238)] = 172;
            outputID[ConfigConverter.ProcessDrive(31251)] = 173;
            outputID[ConfigConverter.ProcessDrive(31274)] = 174;
            outputID[ConfigConverter.ProcessDrive(30780)] = 175;
            outputID[ConfigConverter.ProcessDrive(31306)] = 176;
            outputID[ConfigConverter.ProcessDrive(31374)] = 177;
            outputID[ConfigConverter.ProcessDrive(31319)] = 178;
            outputID[ConfigConverter.ProcessDrive(31332)] = 179;
            outputID[ConfigConverter.ProcessDrive(31387)] = 180;
            outputID[ConfigConverter.ProcessDrive(31355)] = 181;
            outputID[ConfigConverter.ProcessDrive(30998)] = 182;
            outputID[ConfigConverter.ProcessDrive(30595)] = 183;
            outputID[ConfigConverter.ProcessDrive(31468)] = 184;
            outputID[ConfigConverter.ProcessDrive(31413)] = 185;
            outputID[ConfigConverter.ProcessDrive(31426)] = 186;
            outputID[ConfigConverter.ProcessDrive(31449)] = 187;
            outputID[ConfigConverter.ProcessDrive(31481)] = 188;
            outputID[ConfigConverter.ProcessDrive(30821)] = 189;
            outputID[ConfigConverter.ProcessDrive(30691)] = 190;
            outputID[ConfigConverter.ProcessDrive(31581)] = 191;
            outputID[ConfigConverter.ProcessDrive(31526)] = 192;
            outputID[ConfigConverter.ProcessDrive(31539)] = 193;
            outputID[ConfigConverter.ProcessDrive(31605)] = 194;
            outputID[ConfigConverter.ProcessDrive(31562)] = 195;
            outputID[ConfigConverter.ProcessDrive(31594)] = 196;
            outputID[ConfigConverter.ProcessDrive(30638)] = 197;
            outputID[ConfigConverter.ProcessDrive(31618)] = 198;
            outputID[ConfigConverter.ProcessDrive(31690)] = 199;
            outputID[ConfigConverter.ProcessDrive(31635)] = 200;
            outputID[ConfigConverter.ProcessDrive(31648)] = 201;
            outputID[ConfigConverter.ProcessDrive(31671)] = 202;
            outputID[ConfigConverter.ProcessDrive(31758)] = 203;
            outputID[ConfigConverter.ProcessDrive(31703)] = 204;
            outputID[ConfigConverter.ProcessDrive(31716)] = 205;
            outputID[ConfigConverter.ProcessDrive(31739)] = 206;
            outputID[ConfigConverter.ProcessDrive(30991)] = 207;
            outputID[ConfigConverter.ProcessDrive(31771)] = 208;
            outputID[ConfigConverter.ProcessDrive(31839)] = 209;
            outputID[ConfigConverter.ProcessDrive(31784)] = 210;
            outputID[ConfigConverter.ProcessDrive(31797)] = 211;
            outputID[ConfigConverter.ProcessDrive(31852)] = 212;
            // Final entry, code 222, the highest value in the map. There are 223 statements, and
            // arguments 29269 and 30166 repeat. So when ProcessDrive returns equal strings for
            // equal arguments, the finished map holds at most 216 keys, and outputID.Count does
            // not equal the highest code plus one.
            outputID[ConfigConverter.ProcessDrive(31820)] = 213;
            outputID[ConfigConverter.ProcessDrive(30853)] = 214;
            outputID[ConfigConverter.ProcessDrive(30673)] = 215;
            outputID[ConfigConverter.ProcessDrive(31933)] = 216;
            outputID[ConfigConverter.ProcessDrive(31878)] = 217;
            outputID[ConfigConverter.ProcessDrive(31891)] = 218;
            outputID[ConfigConverter.ProcessDrive(31914)] = 219;
            outputID[ConfigConverter.ProcessDrive(31946)] = 220;
            outputID[ConfigConverter.ProcessDrive(30898)] = 221;
            outputID[ConfigConverter.ProcessDrive(31959)] = 222;
        }
    }
}
