/*
 * Builds a static table that maps strings to small integers. BuildWindow replaces rootSession with
 * a new Dictionary and fills it with 223 writes. Each key comes from ConfigConverter.ProcessDrive,
 * and the values run from 0 to 222 in source order. The dictionary is shared class state, so any
 * code in SymbolCollection that reads rootSession depends on BuildWindow having run first, because
 * until then the field is null. Entries are written with the indexer rather than Add, so a key
 * produced twice keeps the value of its last write, no exception is raised, and the finished table
 * can hold fewer than 223 entries.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    partial class SymbolCollection : BitmapFactory
    {
        /// <summary>
        /// Shared by every instance and every part of this partial class. It is null until
        /// BuildWindow runs, and each later call swaps in a new dictionary instead of adding to the
        /// old one. It uses the default string comparer, so lookups are ordinal and case-sensitive.
        /// </summary>
        private static Dictionary<string, int> rootSession;
        /// <summary>
        /// Takes no input and returns nothing, and its only effect is to rebuild rootSession. The
        /// order of the statements matters: when two statements produce the same key, the one lower
        /// down decides the stored value.
        /// </summary>
        static void BuildWindow()
        {
            // The dictionary must exist before the writes, since an indexer write through a null
            // field would throw NullReferenceException. Creating it anew also means entries from a
            // previous call do not carry over.
            rootSession = new Dictionary<string, int>();

            // Each statement asks ProcessDrive for a key string and stores the integer beside it.
            // If ProcessDrive returned null, the indexer would throw ArgumentNullException and
            // stop the build partway, leaving rootSession with only the entries written so far.
            // The argument 29269 is passed again further down with 140, so if it yields the same
            // string, the 0 stored here is replaced.
            rootSession[ConfigConverter.ProcessDrive(29062)] = 0;
            rootSession[ConfigConverter.ProcessDrive(29073)] = 1;
            rootSession[ConfigConverter.ProcessDrive(29086)] = 2;
            rootSession[ConfigConverter.ProcessDrive(29103)] = 3;
            rootSession[ConfigConverter.ProcessDrive(29124)] = 4;
            rootSession[ConfigConverter.ProcessDrive(29137)] = 5;
            rootSession[ConfigConverter.ProcessDrive(29152)] = 6;
            rootSession[ConfigConverter.ProcessDrive(29932)] = 7;
            rootSession[ConfigConverter.ProcessDrive(29192)] = 8;
            rootSession[ConfigConverter.ProcessDrive(29211)] = 9;
            rootSession[ConfigConverter.ProcessDrive(29232)] = 10;
            rootSession[ConfigConverter.ProcessDrive(29249)] = 11;
            rootSession[ConfigConverter.ProcessDrive(29258)] = 12;
            rootSession[ConfigConverter.ProcessDrive(29269)] = 13;
            rootSession[ConfigConverter.ProcessDrive(29282)] = 14;
            rootSession[ConfigConverter.ProcessDrive(29295)] = 15;
            rootSession[ConfigConverter.ProcessDrive(29306)] = 16;
            rootSession[ConfigConverter.ProcessDrive(29315)] = 17;
            rootSession[ConfigConverter.ProcessDrive(29322)] = 18;
            rootSession[ConfigConverter.ProcessDrive(29329)] = 19;
            // Values are literals, not taken from a counter. Inserting or removing a statement
            // leaves the other values unchanged and can leave a gap or a repeated value.
            rootSession[ConfigConverter.ProcessDrive(29340)] = 20;
            rootSession[ConfigConverter.ProcessDrive(29349)] = 21;
            rootSession[ConfigConverter.ProcessDrive(29358)] = 22;
            rootSession[ConfigConverter.ProcessDrive(29365)] = 23;
            rootSession[ConfigConverter.ProcessDrive(29376)] = 24;
            rootSession[ConfigConverter.ProcessDrive(29387)] = 25;
            rootSession[ConfigConverter.ProcessDrive(29396)] = 26;
            rootSession[ConfigConverter.ProcessDrive(29407)] = 27;
            rootSession[ConfigConverter.ProcessDrive(29426)] = 28;
            rootSession[ConfigConverter.ProcessDrive(29435)] = 29;
            rootSession[ConfigConverter.ProcessDrive(29446)] = 30;
            rootSession[ConfigConverter.ProcessDrive(29461)] = 31;
            // Values increase by one per statement, so each value equals the position of its
            // statement in this list counted from zero. It is not derived from the argument passed
            // to ProcessDrive.
            rootSession[ConfigConverter.ProcessDrive(29478)] = 32;
            rootSession[ConfigConverter.ProcessDrive(29483)] = 33;
            rootSession[ConfigConverter.ProcessDrive(29486)] = 34;
            rootSession[ConfigConverter.ProcessDrive(29489)] = 35;
            rootSession[ConfigConverter.ProcessDrive(29492)] = 36;
            rootSession[ConfigConverter.ProcessDrive(29495)] = 37;
            rootSession[ConfigConverter.ProcessDrive(29498)] = 38;
            rootSession[ConfigConverter.ProcessDrive(29501)] = 39;
            rootSession[ConfigConverter.ProcessDrive(29504)] = 40;
            rootSession[ConfigConverter.ProcessDrive(29507)] = 41;
            rootSession[ConfigConverter.ProcessDrive(29510)] = 42;
            rootSession[ConfigConverter.ProcessDrive(29513)] = 43;
            rootSession[ConfigConverter.ProcessDrive(29516)] = 44;
            rootSession[ConfigConverter.ProcessDrive(29519)] = 45;
            rootSession[ConfigConverter.ProcessDrive(29522)] = 46;
            rootSession[ConfigConverter.ProcessDrive(29525)] = 47;
            rootSession[ConfigConverter.ProcessDrive(29528)] = 48;
            rootSession[ConfigConverter.ProcessDrive(29531)] = 49;
            rootSession[ConfigConverter.ProcessDrive(29534)] = 50;
            rootSession[ConfigConverter.ProcessDrive(29537)] = 51;
            rootSession[ConfigConverter.ProcessDrive(29540)] = 52;
            rootSession[ConfigConverter.ProcessDrive(29543)] = 53;
            rootSession[ConfigConverter.ProcessDrive(29546)] = 54;
            rootSession[ConfigConverter.ProcessDrive(29549)] = 55;
            // The arguments do not follow the order of the values; only the pairing on each line
            // counts. Reordering these lines would give the same table as long as no two of them
            // produce the same key.
            rootSession[ConfigConverter.ProcessDrive(28992)] = 56;
            rootSession[ConfigConverter.ProcessDrive(29552)] = 57;
            rootSession[ConfigConverter.ProcessDrive(29555)] = 58;
            rootSession[ConfigConverter.ProcessDrive(29558)] = 59;
            rootSession[ConfigConverter.ProcessDrive(29581)] = 60;
            rootSession[ConfigConverter.ProcessDrive(29600)] = 61;
            rootSession[ConfigConverter.ProcessDrive(29625)] = 62;
            rootSession[ConfigConverter.ProcessDrive(29648)] = 63;
            rootSession[ConfigConverter.ProcessDrive(30354)] = 64;
            rootSession[ConfigConverter.ProcessDrive(29688)] = 65;
            rootSession[ConfigConverter.ProcessDrive(29691)] = 66;
            rootSession[ConfigConverter.ProcessDrive(29001)] = 67;
            rootSession[ConfigConverter.ProcessDrive(29694)] = 68;
            rootSession[ConfigConverter.ProcessDrive(29697)] = 69;
            rootSession[ConfigConverter.ProcessDrive(29700)] = 70;
            rootSession[ConfigConverter.ProcessDrive(29703)] = 71;
            rootSession[ConfigConverter.ProcessDrive(29010)] = 72;
            rootSession[ConfigConverter.ProcessDrive(29706)] = 73;
            rootSession[ConfigConverter.ProcessDrive(29709)] = 74;
            rootSession[ConfigConverter.ProcessDrive(29712)] = 75;
            rootSession[ConfigConverter.ProcessDrive(28998)] = 76;
            rootSession[ConfigConverter.ProcessDrive(28995)] = 77;
            rootSession[ConfigConverter.ProcessDrive(29715)] = 78;
            rootSession[ConfigConverter.ProcessDrive(29718)] = 79;
            rootSession[ConfigConverter.ProcessDrive(29721)] = 80;
            rootSession[ConfigConverter.ProcessDrive(29724)] = 81;
            rootSession[ConfigConverter.ProcessDrive(29727)] = 82;
            rootSession[ConfigConverter.ProcessDrive(29730)] = 83;
            rootSession[ConfigConverter.ProcessDrive(29733)] = 84;
            rootSession[ConfigConverter.ProcessDrive(29736)] = 85;
            rootSession[ConfigConverter.ProcessDrive(29004)] = 86;
            rootSession[ConfigConverter.ProcessDrive(29739)] = 87;
            rootSession[ConfigConverter.ProcessDrive(29742)] = 88;
            rootSession[ConfigConverter.ProcessDrive(29007)] = 89;
            rootSession[ConfigConverter.ProcessDrive(29745)] = 90;
            rootSession[ConfigConverter.ProcessDrive(29748)] = 91;
            rootSession[ConfigConverter.ProcessDrive(29767)] = 92;
            rootSession[ConfigConverter.ProcessDrive(29774)] = 93;
            rootSession[ConfigConverter.ProcessDrive(29795)] = 94;
            // 30166 is passed here and on six later lines, with values 97, 109, 111, 112, 117 and
            // 125. If ProcessDrive returns the same string each time it gets 30166, that key ends
            // at 125, and a lookup with it never returns 95 or any of the values in between.
            rootSession[ConfigConverter.ProcessDrive(30166)] = 95;
            rootSession[ConfigConverter.ProcessDrive(36140)] = 96;
            // The key from 30166 is written again, so 95 is overwritten with 97 rather than a
            // second entry being added. Dictionary keys are unique, so only the latest write
            // counts.
            rootSession[ConfigConverter.ProcessDrive(30166)] = 97;
            rootSession[ConfigConverter.ProcessDrive(30179)] = 98;
            rootSession[ConfigConverter.ProcessDrive(29887)] = 99;
            rootSession[ConfigConverter.ProcessDrive(30208)] = 100;
            rootSession[ConfigConverter.ProcessDrive(30289)] = 101;
            rootSession[ConfigConverter.ProcessDrive(30086)] = 102;
            rootSession[ConfigConverter.ProcessDrive(30099)] = 103;
            rootSession[ConfigConverter.ProcessDrive(30376)] = 104;
            rootSession[ConfigConverter.ProcessDrive(30306)] = 105;
            rootSession[ConfigConverter.ProcessDrive(31400)] = 106;
            rootSession[ConfigConverter.ProcessDrive(30007)] = 107;
            rootSession[ConfigConverter.ProcessDrive(30608)] = 108;
            // Trace of the overwrite chain for the string from 30166: 95, then 97, then 109 here,
            // continuing with 111, 112, 117 and finally 125 on the later lines with that argument.
            rootSession[ConfigConverter.ProcessDrive(30166)] = 109;
            rootSession[ConfigConverter.ProcessDrive(31513)] = 110;
            rootSession[ConfigConverter.ProcessDrive(30166)] = 111;
            // Two writes in a row with the same argument: 111 is stored and immediately replaced
            // by 112, so 111 cannot be read back through that key.
            rootSession[ConfigConverter.ProcessDrive(30166)] = 112;
            rootSession[ConfigConverter.ProcessDrive(29669)] = 113;
            rootSession[ConfigConverter.ProcessDrive(29171)] = 114;
            rootSession[ConfigConverter.ProcessDrive(29955)] = 115;
            rootSession[ConfigConverter.ProcessDrive(30233)] = 116;
            rootSession[ConfigConverter.ProcessDrive(30166)] = 117;
            rootSession[ConfigConverter.ProcessDrive(30073)] = 118;
            rootSession[ConfigConverter.ProcessDrive(30541)] = 119;
            rootSession[ConfigConverter.ProcessDrive(30397)] = 120;
            rootSession[ConfigConverter.ProcessDrive(30761)] = 121;
            rootSession[ConfigConverter.ProcessDrive(31865)] = 122;
            rootSession[ConfigConverter.ProcessDrive(30034)] = 123;
            rootSession[ConfigConverter.ProcessDrive(30686)] = 124;
            // Last write for 30166, so 125 is what a lookup with that key returns once BuildWindow
            // has completed. Counting the six repeats of this argument and the one repeat of
            // 29269, at most 216 distinct keys remain out of 223 statements, provided equal
            // arguments give equal strings.
            rootSession[ConfigConverter.ProcessDrive(30166)] = 125;
            rootSession[ConfigConverter.ProcessDrive(31978)] = 126;
            rootSession[ConfigConverter.ProcessDrive(31494)] = 127;
            rootSession[ConfigConverter.ProcessDrive(29816)] = 128;
            rootSession[ConfigConverter.ProcessDrive(29837)] = 129;
            rootSession[ConfigConverter.ProcessDrive(29846)] = 130;
            rootSession[ConfigConverter.ProcessDrive(29915)] = 131;
            rootSession[ConfigConverter.ProcessDrive(29880)] = 132;
            rootSession[ConfigConverter.ProcessDrive(30866)] = 133;
            rootSession[ConfigConverter.ProcessDrive(29900)] = 134;
            rootSession[ConfigConverter.ProcessDrive(30451)] = 135;
            rootSession[ConfigConverter.ProcessDrive(31042)] = 136;
            rootSession[ConfigConverter.ProcessDrive(30559)] = 137;
            rootSession[ConfigConverter.ProcessDrive(29980)] = 138;
            rootSession[ConfigConverter.ProcessDrive(30735)] = 139;
            // Second use of 29269: if it yields the same string as before, the key first written
            // with 0 now maps to 140. A lookup then gets 140, and 0 is no longer reachable through
            // that key.
            rootSession[ConfigConverter.ProcessDrive(29269)] = 140;
            rootSession[ConfigConverter.ProcessDrive(30959)] = 141;
            rootSession[ConfigConverter.ProcessDrive(30408)] = 142;
            rootSession[ConfigConverter.ProcessDrive(30885)] = 143;
            rootSession[ConfigConverter.ProcessDrive(30802)] = 144;
            rootSession[ConfigConverter.ProcessDrive(30936)] = 145;
            rootSession[ConfigConverter.ProcessDrive(31015)] = 146;
            rootSession[ConfigConverter.ProcessDrive(30365)] = 147;
            rootSession[ConfigConverter.ProcessDrive(30756)] = 148;
            rootSession[ConfigConverter.ProcessDrive(30147)] = 149;
            rootSession[ConfigConverter.ProcessDrive(30118)] = 150;
            rootSession[ConfigConverter.ProcessDrive(30477)] = 151;
            rootSession[ConfigConverter.ProcessDrive(30712)] = 152;
            rootSession[ConfigConverter.ProcessDrive(30613)] = 153;
            rootSession[ConfigConverter.ProcessDrive(30260)] = 154;
            rootSession[ConfigConverter.ProcessDrive(30832)] = 155;
            rootSession[ConfigConverter.ProcessDrive(30787)] = 156;
            rootSession[ConfigConverter.ProcessDrive(30909)] = 157;
            rootSession[ConfigConverter.ProcessDrive(30329)] = 158;
            rootSession[ConfigConverter.ProcessDrive(31116)] = 159;
            rootSession[ConfigConverter.ProcessDrive(31061)] = 160;
            rootSession[ConfigConverter.ProcessDrive(31074)] = 161;
            rootSession[ConfigConverter.ProcessDrive(31140)] = 162;
            rootSession[ConfigConverter.ProcessDrive(31097)] = 163;
            rootSession[ConfigConverter.ProcessDrive(31129)] = 164;
            rootSession[ConfigConverter.ProcessDrive(30554)] = 165;
            rootSession[ConfigConverter.ProcessDrive(31153)] = 166;
            // From here to the end, none of the arguments appears elsewhere in the method. Each of
            // these values stays in the table unless two different arguments happen to yield the
            // same string.
            rootSession[ConfigConverter.ProcessDrive(31225)] = 167;
            rootSession[ConfigConverter.ProcessDrive(31170)] = 168;
            rootSession[ConfigConverter.ProcessDrive(31183)] = 169;
            rootSession[ConfigConverter.ProcessDrive(31206)] = 170;
            rootSession[ConfigConverter.ProcessDrive(31293)] = 171;
            rootSession[ConfigConverter.ProcessDrive(31238)] = 172;
            rootSession[ConfigConverter.ProcessDrive(31251)] = 173;
            rootSession[ConfigConverter.ProcessDrive(31274)] = 174;
            rootSession[ConfigConverter.ProcessDrive(30780)] = 175;
            rootSession[ConfigConverter.ProcessDrive(31306)] = 176;
            rootSession[ConfigConverter.ProcessDrive(31374)] = 177;
            rootSession[ConfigConverter.ProcessDrive(31319)] = 178;
            rootSession[ConfigConverter.ProcessDrive(31332)] = 179;
            rootSession[ConfigConverter.ProcessDrive(31387)] = 180;
            rootSession[ConfigConverter.ProcessDrive(31355)] = 181;
            rootSession[ConfigConverter.ProcessDrive(30998)] = 182;
            rootSession[ConfigConverter.ProcessDrive(30595)] = 183;
            rootSession[ConfigConverter.ProcessDrive(31468)] = 184;
            rootSession[ConfigConverter.ProcessDrive(31413)] = 185;
            rootSession[ConfigConverter.ProcessDrive(31426)] = 186;
            rootSession[ConfigConverter.ProcessDrive(31449)] = 187;
            rootSession[ConfigConverter.ProcessDrive(31481)] = 188;
            rootSession[ConfigConverter.ProcessDrive(30821)] = 189;
            rootSession[ConfigConverter.ProcessDrive(30691)] = 190;
            rootSession[ConfigConverter.ProcessDrive(31581)] = 191;
            rootSession[ConfigConverter.ProcessDrive(31526)] = 192;
            rootSession[ConfigConverter.ProcessDrive(31539)] = 193;
            rootSession[ConfigConverter.ProcessDrive(31605)] = 194;
            rootSession[ConfigConverter.ProcessDrive(31562)] = 195;
            rootSession[ConfigConverter.ProcessDrive(31594)] = 196;
            rootSession[ConfigConverter.ProcessDrive(30638)] = 197;
            rootSession[ConfigConverter.ProcessDrive(31618)] = 198;
            rootSession[ConfigConverter.ProcessDrive(31690)] = 199;
            rootSession[ConfigConverter.ProcessDrive(31635)] = 200;
            rootSession[ConfigConverter.ProcessDrive(31648)] = 201;
            rootSession[ConfigConverter.ProcessDrive(31671)] = 202;
            rootSession[ConfigConverter.ProcessDrive(31758)] = 203;
            rootSession[ConfigConverter.ProcessDrive(31703)] = 204;
            rootSession[ConfigConverter.ProcessDrive(31716)] = 205;
            rootSession[ConfigConverter.ProcessDrive(31739)] = 206;
            rootSession[ConfigConverter.ProcessDrive(30991)] = 207;
            rootSession[ConfigConverter.ProcessDrive(31771)] = 208;
            rootSession[ConfigConverter.ProcessDrive(31839)] = 209;
            rootSession[ConfigConverter.ProcessDrive(31784)] = 210;
            rootSession[ConfigConverter.ProcessDrive(31797)] = 211;
            rootSession[ConfigConverter.ProcessDrive(31852)] = 212;
            rootSession[ConfigConverter.ProcessDrive(31820)] = 213;
            rootSession[ConfigConverter.ProcessDrive(30853)] = 214;
            rootSession[ConfigConverter.ProcessDrive(30673)] = 215;
            rootSession[ConfigConverter.ProcessDrive(31933)] = 216;
            rootSession[ConfigConverter.ProcessDrive(31878)] = 217;
            rootSession[ConfigConverter.ProcessDrive(31891)] = 218;
            rootSession[ConfigConverter.ProcessDrive(31914)] = 219;
            rootSession[ConfigConverter.ProcessDrive(31946)] = 220;
            rootSession[ConfigConverter.ProcessDrive(30898)] = 221;
            // Last write and highest value, 222; when the method returns, the table is complete.
            // Reading a string that none of these calls produced throws KeyNotFoundException
            // through the indexer, while TryGetValue returns false instead.
            rootSession[ConfigConverter.ProcessDrive(31959)] = 222;
        }
    }
}
