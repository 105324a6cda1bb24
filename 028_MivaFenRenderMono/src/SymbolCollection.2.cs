/*
 * Sets two numeric fields when a SymbolCollection is constructed, and separately fills a static
 * string-to-integer table. The table's keys are strings produced by ConfigConverter.ProcessDrive
 * from integer arguments, and its values are consecutive indices from 0 to 222, one per
 * assignment. The constructor and the table builder share no state here: the constructor writes
 * timerToken and ClearMenuItem, while PublishDeployment rebuilds queryCache, a static field shared
 * by every instance. Entries are written through the indexer, so a key produced twice keeps only
 * its last index, which makes the order of the assignments part of the result.
 */
namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;

    internal partial class SymbolCollection : BitmapFactory
    {
        /// <summary>
        /// Takes no arguments and does only the two assignments below after the parameterless
        /// BitmapFactory base constructor runs. It does not touch queryCache, so the lookup table
        /// stays as it was until PublishDeployment is called.
        /// </summary>
        internal SymbolCollection()
        {
            // 0x800 is 2048. timerToken is declared outside this file, so this only sets its value
            // at construction, and any later write replaces it.
            timerToken = 0x800;
            // 0x100 is 256, one eighth of the value given to timerToken. Neither assignment reads
            // the other field, so swapping the two lines gives the same state.
            ClearMenuItem = 0x100;
        }

        /// <summary>
        /// Being static, it needs no instance and writes only the shared table. Each call rebuilds
        /// the table from scratch, so repeated calls give the same mapping as long as ProcessDrive
        /// returns the same strings for the same arguments.
        /// </summary>
        private static void PublishDeployment()
        {
            // A fresh dictionary replaces whatever queryCache held, dropping earlier entries
            // instead of merging with them. No comparer is passed, so the default string equality
            // applies, and keys differing only in letter case count as different keys.
            queryCache = new Dictionary<string, int>();
            // Each line turns one integer argument into a string key through
            // ConfigConverter.ProcessDrive and stores the index for that line. The arguments are
            // not sorted, so the index comes from the line's position, not from the argument.
            // Indexer assignment adds a missing key and overwrites an existing one without
            // throwing, but a null key would throw ArgumentNullException.
            queryCache[ConfigConverter.ProcessDrive(29062)] = 0;
            queryCache[ConfigConverter.ProcessDrive(29073)] = 1;
            queryCache[ConfigConverter.ProcessDrive(29086)] = 2;
            queryCache[ConfigConverter.ProcessDrive(29103)] = 3;
            queryCache[ConfigConverter.ProcessDrive(29124)] = 4;
            queryCache[ConfigConverter.ProcessDrive(29137)] = 5;
            queryCache[ConfigConverter.ProcessDrive(29152)] = 6;
            queryCache[ConfigConverter.ProcessDrive(29932)] = 7;
            queryCache[ConfigConverter.ProcessDrive(29192)] = 8;
            queryCache[ConfigConverter.ProcessDrive(29211)] = 9;
            queryCache[ConfigConverter.ProcessDrive(29232)] = 10;
            queryCache[ConfigConverter.ProcessDrive(29249)] = 11;
            queryCache[ConfigConverter.ProcessDrive(29258)] = 12;
            // 29269 is passed again later, where index 140 is stored. If ProcessDrive gives the
            // same string both times, lookups of that key return 140, and index 13 cannot be
            // reached through it.
            queryCache[ConfigConverter.ProcessDrive(29269)] = 13;
            queryCache[ConfigConverter.ProcessDrive(29282)] = 14;
            queryCache[ConfigConverter.ProcessDrive(29295)] = 15;
            queryCache[ConfigConverter.ProcessDrive(29306)] = 16;
            queryCache[ConfigConverter.ProcessDrive(29315)] = 17;
            queryCache[ConfigConverter.ProcessDrive(29322)] = 18;
            queryCache[ConfigConverter.ProcessDrive(29329)] = 19;
            queryCache[ConfigConverter.ProcessDrive(29340)] = 20;
            queryCache[ConfigConverter.ProcessDrive(29349)] = 21;
            queryCache[ConfigConverter.ProcessDrive(29358)] = 22;
            queryCache[ConfigConverter.ProcessDrive(29365)] = 23;
            queryCache[ConfigConverter.ProcessDrive(29376)] = 24;
            queryCache[ConfigConverter.ProcessDrive(29387)] = 25;
            queryCache[ConfigConverter.ProcessDrive(29396)] = 26;
            queryCache[ConfigConverter.ProcessDrive(29407)] = 27;
            queryCache[ConfigConverter.ProcessDrive(29426)] = 28;
            queryCache[ConfigConverter.ProcessDrive(29435)] = 29;
            queryCache[ConfigConverter.ProcessDrive(29446)] = 30;
            // From here on, values are written in hex, while multiples of ten stay decimal. The
            // run still rises by one per line: 0x1f is 31 and follows the 30 above.
            queryCache[ConfigConverter.ProcessDrive(29461)] = 0x1f;
            queryCache[ConfigConverter.ProcessDrive(29478)] = 0x20;
            queryCache[ConfigConverter.ProcessDrive(29483)] = 0x21;
            queryCache[ConfigConverter.ProcessDrive(29486)] = 0x22;
            queryCache[ConfigConverter.ProcessDrive(29489)] = 0x23;
            queryCache[ConfigConverter.ProcessDrive(29492)] = 0x24;
            queryCache[ConfigConverter.ProcessDrive(29495)] = 0x25;
            queryCache[ConfigConverter.ProcessDrive(29498)] = 0x26;
            queryCache[ConfigConverter.ProcessDrive(29501)] = 0x27;
            // 40 equals 0x28 and sits between 0x27 (39) and 0x29 (41), so the mixed notation
            // leaves no gap or repeat in the index run.
            queryCache[ConfigConverter.ProcessDrive(29504)] = 40;
            queryCache[ConfigConverter.ProcessDrive(29507)] = 0x29;
            queryCache[ConfigConverter.ProcessDrive(29510)] = 0x2a;
            queryCache[ConfigConverter.ProcessDrive(29513)] = 0x2b;
            queryCache[ConfigConverter.ProcessDrive(29516)] = 0x2c;
            queryCache[ConfigConverter.ProcessDrive(29519)] = 0x2d;
            queryCache[ConfigConverter.ProcessDrive(29522)] = 0x2e;
            queryCache[ConfigConverter.ProcessDrive(29525)] = 0x2f;
            queryCache[ConfigConverter.ProcessDrive(29528)] = 0x30;
            queryCache[ConfigConverter.ProcessDrive(29531)] = 0x31;
            queryCache[ConfigConverter.ProcessDrive(29534)] = 50;
            queryCache[ConfigConverter.ProcessDrive(29537)] = 0x33;
            queryCache[ConfigConverter.ProcessDrive(29540)] = 0x34;
            queryCache[ConfigConverter.ProcessDrive(29543)] = 0x35;
            queryCache[ConfigConverter.ProcessDrive(29546)] = 0x36;
            queryCache[ConfigConverter.ProcessDrive(29549)] = 0x37;
            // 28992 breaks the mostly rising order of arguments around it, coming between 29549
            // and 29552. The resulting key still gets 0x38 (56) purely from where this line
            // stands.
            queryCache[ConfigConverter.ProcessDrive(28992)] = 0x38;
            queryCache[ConfigConverter.ProcessDrive(29552)] = 0x39;
            queryCache[ConfigConverter.ProcessDrive(29555)] = 0x3a;
            queryCache[ConfigConverter.ProcessDrive(29558)] = 0x3b;
            queryCache[ConfigConverter.ProcessDrive(29581)] = 60;
            queryCache[ConfigConverter.ProcessDrive(29600)] = 0x3d;
            queryCache[ConfigConverter.ProcessDrive(29625)] = 0x3e;
            queryCache[ConfigConverter.ProcessDrive(29648)] = 0x3f;
            queryCache[ConfigConverter.ProcessDrive(30354)] = 0x40;
            queryCache[ConfigConverter.ProcessDrive(29688)] = 0x41;
            queryCache[ConfigConverter.ProcessDrive(29691)] = 0x42;
            queryCache[ConfigConverter.ProcessDrive(29001)] = 0x43;
            queryCache[ConfigConverter.ProcessDrive(29694)] = 0x44;
            queryCache[ConfigConverter.ProcessDrive(29697)] = 0x45;
            queryCache[ConfigConverter.ProcessDrive(29700)] = 70;
            queryCache[ConfigConverter.ProcessDrive(29703)] = 0x47;
            queryCache[ConfigConverter.ProcessDrive(29010)] = 0x48;
            queryCache[ConfigConverter.ProcessDrive(29706)] = 0x49;
            queryCache[ConfigConverter.ProcessDrive(29709)] = 0x4a;
            queryCache[ConfigConverter.ProcessDrive(29712)] = 0x4b;
            queryCache[ConfigConverter.ProcessDrive(28998)] = 0x4c;
            queryCache[ConfigConverter.ProcessDrive(28995)] = 0x4d;
            queryCache[ConfigConverter.ProcessDrive(29715)] = 0x4e;
            queryCache[ConfigConverter.ProcessDrive(29718)] = 0x4f;
            queryCache[ConfigConverter.ProcessDrive(29721)] = 80;
            queryCache[ConfigConverter.ProcessDrive(29724)] = 0x51;
            queryCache[ConfigConverter.ProcessDrive(29727)] = 0x52;
            queryCache[ConfigConverter.ProcessDrive(29730)] = 0x53;
            queryCache[ConfigConverter.ProcessDrive(29733)] = 0x54;
            queryCache[ConfigConverter.ProcessDrive(29736)] = 0x55;
            queryCache[ConfigConverter.ProcessDrive(29004)] = 0x56;
            queryCache[ConfigConverter.ProcessDrive(29739)] = 0x57;
            queryCache[ConfigConverter.ProcessDrive(29742)] = 0x58;
            queryCache[ConfigConverter.ProcessDrive(29007)] = 0x59;
            queryCache[ConfigConverter.ProcessDrive(29745)] = 90;
            queryCache[ConfigConverter.ProcessDrive(29748)] = 0x5b;
            queryCache[ConfigConverter.ProcessDrive(29767)] = 0x5c;
            queryCache[ConfigConverter.ProcessDrive(29774)] = 0x5d;
            queryCache[ConfigConverter.ProcessDrive(29795)] = 0x5e;
            // 30166 first appears here with 0x5f (95) and recurs with 0x61, 0x6d, 0x6f, 0x70, 0x75
            // and 0x7d. Given the same string each time, the last write leaves the key at 0x7d
            // (125), and the earlier indices cannot be looked up through it.
            queryCache[ConfigConverter.ProcessDrive(30166)] = 0x5f;
            // 36140 is larger than every other argument in the method, yet it is handled like the
            // rest and stores 0x60 (96).
            queryCache[ConfigConverter.ProcessDrive(36140)] = 0x60;
            // When the key matches the one written two lines up, this overwrites that entry
            // instead of adding one. The dictionary can therefore end with fewer entries than the
            // 223 assignments here.
            queryCache[ConfigConverter.ProcessDrive(30166)] = 0x61;
            queryCache[ConfigConverter.ProcessDrive(30179)] = 0x62;
            queryCache[ConfigConverter.ProcessDrive(29887)] = 0x63;
            queryCache[ConfigConverter.ProcessDrive(30208)] = 100;
            queryCache[ConfigConverter.ProcessDrive(30289)] = 0x65;
            queryCache[ConfigConverter.ProcessDrive(30086)] = 0x66;
            queryCache[ConfigConverter.ProcessDrive(30099)] = 0x67;
            queryCache[ConfigConverter.ProcessDrive(30376)] = 0x68;
            queryCache[ConfigConverter.ProcessDrive(30306)] = 0x69;
            queryCache[ConfigConverter.ProcessDrive(31400)] = 0x6a;
            queryCache[ConfigConverter.ProcessDrive(30007)] = 0x6b;
            queryCache[ConfigConverter.ProcessDrive(30608)] = 0x6c;
            // Another repeat of 30166. Its 0x6d (109) lasts only until the next two lines write
            // 0x6f and then 0x70 to the same key.
            queryCache[ConfigConverter.ProcessDrive(30166)] = 0x6d;
            queryCache[ConfigConverter.ProcessDrive(31513)] = 110;
            queryCache[ConfigConverter.ProcessDrive(30166)] = 0x6f;
            queryCache[ConfigConverter.ProcessDrive(30166)] = 0x70;
            queryCache[ConfigConverter.ProcessDrive(29669)] = 0x71;
            queryCache[ConfigConverter.ProcessDrive(29171)] = 0x72;
            queryCache[ConfigConverter.ProcessDrive(29955)] = 0x73;
            queryCache[ConfigConverter.ProcessDrive(30233)] = 0x74;
            queryCache[ConfigConverter.ProcessDrive(30166)] = 0x75;
            queryCache[ConfigConverter.ProcessDrive(30073)] = 0x76;
            queryCache[ConfigConverter.ProcessDrive(30541)] = 0x77;
            queryCache[ConfigConverter.ProcessDrive(30397)] = 120;
            queryCache[ConfigConverter.ProcessDrive(30761)] = 0x79;
            queryCache[ConfigConverter.ProcessDrive(31865)] = 0x7a;
            queryCache[ConfigConverter.ProcessDrive(30034)] = 0x7b;
            queryCache[ConfigConverter.ProcessDrive(30686)] = 0x7c;
            // The final write for 30166, which fixes what a lookup of that key returns. Moving
            // this line above the 0x75 assignment, or deleting it, would leave 0x75 (117) as the
            // stored value instead.
            queryCache[ConfigConverter.ProcessDrive(30166)] = 0x7d;
            queryCache[ConfigConverter.ProcessDrive(31978)] = 0x7e;
            queryCache[ConfigConverter.ProcessDrive(31494)] = 0x7f;
            queryCache[ConfigConverter.ProcessDrive(29816)] = 0x80;
            queryCache[ConfigConverter.ProcessDrive(29837)] = 0x81;
            queryCache[ConfigConverter.ProcessDrive(29846)] = 130;
            queryCache[ConfigConverter.ProcessDrive(29915)] = 0x83;
            queryCache[ConfigConverter.ProcessDrive(29880)] = 0x84;
            queryCache[ConfigConverter.ProcessDrive(30866)] = 0x85;
            queryCache[ConfigConverter.ProcessDrive(29900)] = 0x86;
            queryCache[ConfigConverter.ProcessDrive(30451)] = 0x87;
            queryCache[ConfigConverter.ProcessDrive(31042)] = 0x88;
            queryCache[ConfigConverter.ProcessDrive(30559)] = 0x89;
            queryCache[ConfigConverter.ProcessDrive(29980)] = 0x8a;
            queryCache[ConfigConverter.ProcessDrive(30735)] = 0x8b;
            // The second use of 29269, which stored 13 earlier. Being later, 140 is the value that
            // remains, so swapping these two lines would leave 13 instead.
            queryCache[ConfigConverter.ProcessDrive(29269)] = 140;
            queryCache[ConfigConverter.ProcessDrive(30959)] = 0x8d;
            queryCache[ConfigConverter.ProcessDrive(30408)] = 0x8e;
            queryCache[ConfigConverter.ProcessDrive(30885)] = 0x8f;
            queryCache[ConfigConverter.ProcessDrive(30802)] = 0x90;
            queryCache[ConfigConverter.ProcessDrive(30936)] = 0x91;
            queryCache[ConfigConverter.ProcessDrive(31015)] = 0x92;
            queryCache[ConfigConverter.ProcessDrive(30365)] = 0x93;
            queryCache[ConfigConverter.ProcessDrive(30756)] = 0x94;
            queryCache[ConfigConverter.ProcessDrive(30147)] = 0x95;
            queryCache[ConfigConverter.ProcessDrive(30118)] = 150;
            queryCache[ConfigConverter.ProcessDrive(30477)] = 0x97;
            queryCache[ConfigConverter.ProcessDrive(30712)] = 0x98;
            queryCache[ConfigConverter.ProcessDrive(30613)] = 0x99;
            queryCache[ConfigConverter.ProcessDrive(30260)] = 0x9a;
            queryCache[ConfigConverter.ProcessDrive(30832)] = 0x9b;
            queryCache[ConfigConverter.ProcessDrive(30787)] = 0x9c;
            queryCache[ConfigConverter.ProcessDrive(30909)] = 0x9d;
            queryCache[ConfigConverter.ProcessDrive(30329)] = 0x9e;
            queryCache[ConfigConverter.ProcessDrive(31116)] = 0x9f;
            // 160 is 0xa0, continuing the unbroken run from 0x9f above. Values in this region
            // never skip, even though the arguments jump around, for example 31061 after 31116.
            queryCache[ConfigConverter.ProcessDrive(31061)] = 160;
            queryCache[ConfigConverter.ProcessDrive(31074)] = 0xa1;
            queryCache[ConfigConverter.ProcessDrive(31140)] = 0xa2;
            queryCache[ConfigConverter.ProcessDrive(31097)] = 0xa3;
            queryCache[ConfigConverter.ProcessDrive(31129)] = 0xa4;
            queryCache[ConfigConverter.ProcessDrive(30554)] = 0xa5;
            queryCache[ConfigConverter.ProcessDrive(31153)] = 0xa6;
            queryCache[ConfigConverter.ProcessDrive(31225)] = 0xa7;
            queryCache[ConfigConverter.ProcessDrive(31170)] = 0xa8;
            queryCache[ConfigConverter.ProcessDrive(31183)] = 0xa9;
            queryCache[ConfigConverter.ProcessDrive(31206)] = 170;
            queryCache[ConfigConverter.ProcessDrive(31293)] = 0xab;
            queryCache[ConfigConverter.ProcessDrive(31238)] = 0xac;
            queryCache[ConfigConverter.ProcessDrive(31251)] = 0xad;
            queryCache[ConfigConverter.ProcessDrive(31274)] = 0xae;
            queryCache[ConfigConverter.ProcessDrive(30780)] = 0xaf;
            queryCache[ConfigConverter.ProcessDrive(31306)] = 0xb0;
            queryCache[ConfigConverter.ProcessDrive(31374)] = 0xb1;
            queryCache[ConfigConverter.ProcessDrive(31319)] = 0xb2;
            queryCache[ConfigConverter.ProcessDrive(31332)] = 0xb3;
            queryCache[ConfigConverter.ProcessDrive(31387)] = 180;
            queryCache[ConfigConverter.ProcessDrive(31355)] = 0xb5;
            queryCache[ConfigConverter.ProcessDrive(30998)] = 0xb6;
            queryCache[ConfigConverter.ProcessDrive(30595)] = 0xb7;
            queryCache[ConfigConverter.ProcessDrive(31468)] = 0xb8;
            queryCache[ConfigConverter.ProcessDrive(31413)] = 0xb9;
            queryCache[ConfigConverter.ProcessDrive(31426)] = 0xba;
            queryCache[ConfigConverter.ProcessDrive(31449)] = 0xbb;
            queryCache[ConfigConverter.ProcessDrive(31481)] = 0xbc;
            queryCache[ConfigConverter.ProcessDrive(30821)] = 0xbd;
            // 190 equals 0xbe. The argument 30691 is lower than its neighbours 30821 and 31581,
            // which again shows that position, not argument size, decides the stored index.
            queryCache[ConfigConverter.ProcessDrive(30691)] = 190;
            queryCache[ConfigConverter.ProcessDrive(31581)] = 0xbf;
            queryCache[ConfigConverter.ProcessDrive(31526)] = 0xc0;
            queryCache[ConfigConverter.ProcessDrive(31539)] = 0xc1;
            queryCache[ConfigConverter.ProcessDrive(31605)] = 0xc2;
            queryCache[ConfigConverter.ProcessDrive(31562)] = 0xc3;
            queryCache[ConfigConverter.ProcessDrive(31594)] = 0xc4;
            queryCache[ConfigConverter.ProcessDrive(30638)] = 0xc5;
            queryCache[ConfigConverter.ProcessDrive(31618)] = 0xc6;
            queryCache[ConfigConverter.ProcessDrive(31690)] = 0xc7;
            queryCache[ConfigConverter.ProcessDrive(31635)] = 200;
            queryCache[ConfigConverter.ProcessDrive(31648)] = 0xc9;
            queryCache[ConfigConverter.ProcessDrive(31671)] = 0xca;
            queryCache[ConfigConverter.ProcessDrive(31758)] = 0xcb;
            queryCache[ConfigConverter.ProcessDrive(31703)] = 0xcc;
            queryCache[ConfigConverter.ProcessDrive(31716)] = 0xcd;
            queryCache[ConfigConverter.ProcessDrive(31739)] = 0xce;
            queryCache[ConfigConverter.ProcessDrive(30991)] = 0xcf;
            queryCache[ConfigConverter.ProcessDrive(31771)] = 0xd0;
            queryCache[ConfigConverter.ProcessDrive(31839)] = 0xd1;
            // 210 is 0xd2, following 0xd1 (209). Its argument, 31784, appears only once in the
            // method, so this index stays reachable through its key.
            queryCache[ConfigConverter.ProcessDrive(31784)] = 210;
            queryCache[ConfigConverter.ProcessDrive(31797)] = 0xd3;
            queryCache[ConfigConverter.ProcessDrive(31852)] = 0xd4;
            queryCache[ConfigConverter.ProcessDrive(31820)] = 0xd5;
            queryCache[ConfigConverter.ProcessDrive(30853)] = 0xd6;
            queryCache[ConfigConverter.ProcessDrive(30673)] = 0xd7;
            queryCache[ConfigConverter.ProcessDrive(31933)] = 0xd8;
            queryCache[ConfigConverter.ProcessDrive(31878)] = 0xd9;
            queryCache[ConfigConverter.ProcessDrive(31891)] = 0xda;
            queryCache[ConfigConverter.ProcessDrive(31914)] = 0xdb;
            queryCache[ConfigConverter.ProcessDrive(31946)] = 220;
            queryCache[ConfigConverter.ProcessDrive(30898)] = 0xdd;
            // The last assignment stores 0xde (222), so the values span 0 through 222, one per
            // line. A new entry appended after it would take 0xdf to keep the run unbroken. When
            // the method returns, queryCache holds every distinct key produced above.
            queryCache[ConfigConverter.ProcessDrive(31959)] = 0xde;
        }
    }
}
