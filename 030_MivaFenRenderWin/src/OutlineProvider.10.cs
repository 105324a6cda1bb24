/*
 * Builds two static lookup tables that map strings to small integers. Each string comes from
 * ProjectOptions.HideConnection for an integer argument and is paired with the position at which
 * it is added, from 0 through 222. NavigateVector fills filterDisposed and ProcessSelection fills
 * pathID, and both walk the same argument list in the same order. So if HideConnection returns
 * equal strings for equal arguments, the two tables end with the same contents while remaining
 * separate objects. Every call allocates a fresh dictionary, replacing whatever the field held
 * rather than merging into it, and a string that recurs keeps only its last position.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    partial class OutlineProvider : DiskFactory
    {
        /// <summary>
        /// Runs 223 assignments top to bottom with no branching, so the table's contents depend
        /// only on what HideConnection returns for each argument. Callers that read filterDisposed
        /// need this to have returned first. The field is pointed at the new dictionary before any
        /// entry is written, so a reader after a failure partway through sees a partly filled
        /// table. A second call builds and installs another complete table instead of adding to the
        /// first.
        /// </summary>
        static void NavigateVector()
        {
            // The empty dictionary is stored in the field before anything is added. If a
            // HideConnection call below throws, or returns null so that the indexer throws
            // ArgumentNullException, the method stops and filterDisposed keeps only the entries
            // written so far. No comparer is passed, so keys match by ordinal, case-sensitive
            // string equality, and two strings differing only in case become two separate entries.
            filterDisposed = new Dictionary<string, int>();

            // Each entry's value is its own position in this list: the string for argument 30069
            // gets 0, and each following assignment gets one more. A lookup with the string from
            // 30093 returns 2. For a string not in the table, the indexer getter throws
            // KeyNotFoundException, while TryGetValue returns false instead.
            filterDisposed[ProjectOptions.HideConnection(30069)] = 0;
            filterDisposed[ProjectOptions.HideConnection(30080)] = 1;
            filterDisposed[ProjectOptions.HideConnection(30093)] = 2;
            filterDisposed[ProjectOptions.HideConnection(30110)] = 3;
            filterDisposed[ProjectOptions.HideConnection(30131)] = 4;
            filterDisposed[ProjectOptions.HideConnection(30144)] = 5;
            filterDisposed[ProjectOptions.HideConnection(30159)] = 6;
            filterDisposed[ProjectOptions.HideConnection(30954)] = 7;
            filterDisposed[ProjectOptions.HideConnection(30199)] = 8;
            filterDisposed[ProjectOptions.HideConnection(30218)] = 9;
            filterDisposed[ProjectOptions.HideConnection(30239)] = 10;
            filterDisposed[ProjectOptions.HideConnection(30256)] = 11;
            filterDisposed[ProjectOptions.HideConnection(30265)] = 12;
            // The string from argument 30276 is written here with 13 and written again further
            // down with 140. Assigning through the indexer replaces the value of an existing key
            // instead of throwing. So once the method finishes, this key reads 140 and no entry
            // carries 13, given equal strings from HideConnection for the same argument.
            filterDisposed[ProjectOptions.HideConnection(30276)] = 13;
            filterDisposed[ProjectOptions.HideConnection(30289)] = 14;
            filterDisposed[ProjectOptions.HideConnection(30302)] = 15;
            filterDisposed[ProjectOptions.HideConnection(30313)] = 16;
            filterDisposed[ProjectOptions.HideConnection(30322)] = 17;
            filterDisposed[ProjectOptions.HideConnection(30329)] = 18;
            filterDisposed[ProjectOptions.HideConnection(30336)] = 19;
            filterDisposed[ProjectOptions.HideConnection(30347)] = 20;
            filterDisposed[ProjectOptions.HideConnection(30356)] = 21;
            filterDisposed[ProjectOptions.HideConnection(30365)] = 22;
            filterDisposed[ProjectOptions.HideConnection(30372)] = 23;
            filterDisposed[ProjectOptions.HideConnection(30383)] = 24;
            filterDisposed[ProjectOptions.HideConnection(30394)] = 25;
            filterDisposed[ProjectOptions.HideConnection(30403)] = 26;
            filterDisposed[ProjectOptions.HideConnection(30414)] = 27;
            filterDisposed[ProjectOptions.HideConnection(30433)] = 28;
            filterDisposed[ProjectOptions.HideConnection(30442)] = 29;
            filterDisposed[ProjectOptions.HideConnection(30453)] = 30;
            filterDisposed[ProjectOptions.HideConnection(30468)] = 31;
            filterDisposed[ProjectOptions.HideConnection(30485)] = 32;
            filterDisposed[ProjectOptions.HideConnection(30490)] = 33;
            filterDisposed[ProjectOptions.HideConnection(30493)] = 34;
            filterDisposed[ProjectOptions.HideConnection(30496)] = 35;
            filterDisposed[ProjectOptions.HideConnection(30499)] = 36;
            filterDisposed[ProjectOptions.HideConnection(30502)] = 37;
            filterDisposed[ProjectOptions.HideConnection(30505)] = 38;
            filterDisposed[ProjectOptions.HideConnection(30508)] = 39;
            filterDisposed[ProjectOptions.HideConnection(30511)] = 40;
            filterDisposed[ProjectOptions.HideConnection(30514)] = 41;
            filterDisposed[ProjectOptions.HideConnection(30517)] = 42;
            filterDisposed[ProjectOptions.HideConnection(30520)] = 43;
            filterDisposed[ProjectOptions.HideConnection(30523)] = 44;
            filterDisposed[ProjectOptions.HideConnection(30526)] = 45;
            filterDisposed[ProjectOptions.HideConnection(30529)] = 46;
            filterDisposed[ProjectOptions.HideConnection(30532)] = 47;
            filterDisposed[ProjectOptions.HideConnection(30535)] = 48;
            filterDisposed[ProjectOptions.HideConnection(30538)] = 49;
            filterDisposed[ProjectOptions.HideConnection(30541)] = 50;
            filterDisposed[ProjectOptions.HideConnection(30544)] = 51;
            filterDisposed[ProjectOptions.HideConnection(30547)] = 52;
            filterDisposed[ProjectOptions.HideConnection(30550)] = 53;
            filterDisposed[ProjectOptions.HideConnection(30553)] = 54;
            filterDisposed[ProjectOptions.HideConnection(30556)] = 55;
            filterDisposed[ProjectOptions.HideConnection(30559)] = 56;
            filterDisposed[ProjectOptions.HideConnection(30562)] = 57;
            filterDisposed[ProjectOptions.HideConnection(30565)] = 58;
            filterDisposed[ProjectOptions.HideConnection(30568)] = 59;
            filterDisposed[ProjectOptions.HideConnection(30591)] = 60;
            filterDisposed[ProjectOptions.HideConnection(30610)] = 61;
            filterDisposed[ProjectOptions.HideConnection(30635)] = 62;
            filterDisposed[ProjectOptions.HideConnection(30658)] = 63;
            filterDisposed[ProjectOptions.HideConnection(31376)] = 64;
            filterDisposed[ProjectOptions.HideConnection(30698)] = 65;
            filterDisposed[ProjectOptions.HideConnection(30701)] = 66;
            filterDisposed[ProjectOptions.HideConnection(30704)] = 67;
            filterDisposed[ProjectOptions.HideConnection(28812)] = 68;
            filterDisposed[ProjectOptions.HideConnection(30707)] = 69;
            filterDisposed[ProjectOptions.HideConnection(30710)] = 70;
            filterDisposed[ProjectOptions.HideConnection(29210)] = 71;
            filterDisposed[ProjectOptions.HideConnection(30713)] = 72;
            filterDisposed[ProjectOptions.HideConnection(30716)] = 73;
            filterDisposed[ProjectOptions.HideConnection(30719)] = 74;
            filterDisposed[ProjectOptions.HideConnection(30722)] = 75;
            filterDisposed[ProjectOptions.HideConnection(30725)] = 76;
            filterDisposed[ProjectOptions.HideConnection(30728)] = 77;
            filterDisposed[ProjectOptions.HideConnection(30731)] = 78;
            filterDisposed[ProjectOptions.HideConnection(30734)] = 79;
            filterDisposed[ProjectOptions.HideConnection(30737)] = 80;
            filterDisposed[ProjectOptions.HideConnection(30740)] = 81;
            filterDisposed[ProjectOptions.HideConnection(30743)] = 82;
            filterDisposed[ProjectOptions.HideConnection(30746)] = 83;
            filterDisposed[ProjectOptions.HideConnection(30749)] = 84;
            filterDisposed[ProjectOptions.HideConnection(30752)] = 85;
            filterDisposed[ProjectOptions.HideConnection(30755)] = 86;
            filterDisposed[ProjectOptions.HideConnection(30758)] = 87;
            filterDisposed[ProjectOptions.HideConnection(30761)] = 88;
            filterDisposed[ProjectOptions.HideConnection(30764)] = 89;
            filterDisposed[ProjectOptions.HideConnection(30767)] = 90;
            filterDisposed[ProjectOptions.HideConnection(30770)] = 91;
            filterDisposed[ProjectOptions.HideConnection(30789)] = 92;
            filterDisposed[ProjectOptions.HideConnection(30796)] = 93;
            filterDisposed[ProjectOptions.HideConnection(30817)] = 94;
            // Argument 31188 is used here for 95 and again for 97, 109, 111, 112, 117 and 125.
            // Each repeat overwrites through the indexer, so the key ends at 125 and values 95,
            // 97, 109, 111, 112 and 117 end up with no entry of their own. The table therefore
            // holds fewer entries than the 223 assignments that fill it.
            filterDisposed[ProjectOptions.HideConnection(31188)] = 95;
            filterDisposed[ProjectOptions.HideConnection(37162)] = 96;
            // Second write with the 31188 string, moving its value from 95 to 97.
            filterDisposed[ProjectOptions.HideConnection(31188)] = 97;
            filterDisposed[ProjectOptions.HideConnection(31201)] = 98;
            filterDisposed[ProjectOptions.HideConnection(30909)] = 99;
            filterDisposed[ProjectOptions.HideConnection(31230)] = 100;
            filterDisposed[ProjectOptions.HideConnection(31311)] = 101;
            filterDisposed[ProjectOptions.HideConnection(31108)] = 102;
            filterDisposed[ProjectOptions.HideConnection(31121)] = 103;
            filterDisposed[ProjectOptions.HideConnection(31398)] = 104;
            filterDisposed[ProjectOptions.HideConnection(31328)] = 105;
            filterDisposed[ProjectOptions.HideConnection(32422)] = 106;
            filterDisposed[ProjectOptions.HideConnection(31029)] = 107;
            filterDisposed[ProjectOptions.HideConnection(31630)] = 108;
            // The 31188 string again. Its value becomes 109, replacing 97, and is replaced twice
            // more within the next three assignments.
            filterDisposed[ProjectOptions.HideConnection(31188)] = 109;
            filterDisposed[ProjectOptions.HideConnection(32535)] = 110;
            // Two consecutive writes with the 31188 string move its value to 111 and then straight
            // to 112, so 111 is never visible once the method ends.
            filterDisposed[ProjectOptions.HideConnection(31188)] = 111;
            filterDisposed[ProjectOptions.HideConnection(31188)] = 112;
            filterDisposed[ProjectOptions.HideConnection(30679)] = 113;
            filterDisposed[ProjectOptions.HideConnection(30178)] = 114;
            filterDisposed[ProjectOptions.HideConnection(30977)] = 115;
            filterDisposed[ProjectOptions.HideConnection(31255)] = 116;
            // Value 117 for the 31188 string, still not its final value.
            filterDisposed[ProjectOptions.HideConnection(31188)] = 117;
            filterDisposed[ProjectOptions.HideConnection(31095)] = 118;
            filterDisposed[ProjectOptions.HideConnection(31563)] = 119;
            filterDisposed[ProjectOptions.HideConnection(31419)] = 120;
            filterDisposed[ProjectOptions.HideConnection(31783)] = 121;
            filterDisposed[ProjectOptions.HideConnection(32887)] = 122;
            filterDisposed[ProjectOptions.HideConnection(31056)] = 123;
            filterDisposed[ProjectOptions.HideConnection(31708)] = 124;
            // Last write with the 31188 string, so its final value is 125. Moving, removing or
            // adding an assignment that uses 31188 changes the number this key ends with. Any
            // reader relying on that value has to be checked whenever this list is edited.
            filterDisposed[ProjectOptions.HideConnection(31188)] = 125;
            filterDisposed[ProjectOptions.HideConnection(33000)] = 126;
            filterDisposed[ProjectOptions.HideConnection(32516)] = 127;
            filterDisposed[ProjectOptions.HideConnection(30838)] = 128;
            filterDisposed[ProjectOptions.HideConnection(30859)] = 129;
            filterDisposed[ProjectOptions.HideConnection(30868)] = 130;
            filterDisposed[ProjectOptions.HideConnection(30937)] = 131;
            filterDisposed[ProjectOptions.HideConnection(30902)] = 132;
            filterDisposed[ProjectOptions.HideConnection(31888)] = 133;
            filterDisposed[ProjectOptions.HideConnection(30922)] = 134;
            filterDisposed[ProjectOptions.HideConnection(31473)] = 135;
            filterDisposed[ProjectOptions.HideConnection(32064)] = 136;
            filterDisposed[ProjectOptions.HideConnection(31581)] = 137;
            filterDisposed[ProjectOptions.HideConnection(31002)] = 138;
            filterDisposed[ProjectOptions.HideConnection(31757)] = 139;
            // Second write for the 30276 string, which got 13 near the top; this replaces it with
            // 140. Swapping the order of these two writes would leave the key at 13 instead.
            filterDisposed[ProjectOptions.HideConnection(30276)] = 140;
            filterDisposed[ProjectOptions.HideConnection(31981)] = 141;
            filterDisposed[ProjectOptions.HideConnection(31430)] = 142;
            filterDisposed[ProjectOptions.HideConnection(31907)] = 143;
            filterDisposed[ProjectOptions.HideConnection(31824)] = 144;
            filterDisposed[ProjectOptions.HideConnection(31958)] = 145;
            filterDisposed[ProjectOptions.HideConnection(32037)] = 146;
            filterDisposed[ProjectOptions.HideConnection(31387)] = 147;
            filterDisposed[ProjectOptions.HideConnection(31778)] = 148;
            filterDisposed[ProjectOptions.HideConnection(31169)] = 149;
            filterDisposed[ProjectOptions.HideConnection(31140)] = 150;
            filterDisposed[ProjectOptions.HideConnection(31499)] = 151;
            filterDisposed[ProjectOptions.HideConnection(31734)] = 152;
            filterDisposed[ProjectOptions.HideConnection(31635)] = 153;
            filterDisposed[ProjectOptions.HideConnection(31282)] = 154;
            filterDisposed[ProjectOptions.HideConnection(31854)] = 155;
            filterDisposed[ProjectOptions.HideConnection(31809)] = 156;
            filterDisposed[ProjectOptions.HideConnection(31931)] = 157;
            // Values rise by exactly one per assignment regardless of the argument. Inserting an
            // entry in the middle shifts every later value by one, and any code that stores or
            // compares these numbers would then see different results.
            filterDisposed[ProjectOptions.HideConnection(31351)] = 158;
            filterDisposed[ProjectOptions.HideConnection(32138)] = 159;
            filterDisposed[ProjectOptions.HideConnection(32083)] = 160;
            filterDisposed[ProjectOptions.HideConnection(32096)] = 161;
            filterDisposed[ProjectOptions.HideConnection(32162)] = 162;
            filterDisposed[ProjectOptions.HideConnection(32119)] = 163;
            filterDisposed[ProjectOptions.HideConnection(32151)] = 164;
            filterDisposed[ProjectOptions.HideConnection(31576)] = 165;
            filterDisposed[ProjectOptions.HideConnection(32175)] = 166;
            filterDisposed[ProjectOptions.HideConnection(32247)] = 167;
            filterDisposed[ProjectOptions.HideConnection(32192)] = 168;
            filterDisposed[ProjectOptions.HideConnection(32205)] = 169;
            filterDisposed[ProjectOptions.HideConnection(32228)] = 170;
            filterDisposed[ProjectOptions.HideConnection(32315)] = 171;
            filterDisposed[ProjectOptions.HideConnection(32260)] = 172;
            filterDisposed[ProjectOptions.HideConnection(32273)] = 173;
            filterDisposed[ProjectOptions.HideConnection(32296)] = 174;
            filterDisposed[ProjectOptions.HideConnection(31802)] = 175;
            filterDisposed[ProjectOptions.HideConnection(32328)] = 176;
            filterDisposed[ProjectOptions.HideConnection(32396)] = 177;
            filterDisposed[ProjectOptions.HideConnection(32341)] = 178;
            filterDisposed[ProjectOptions.HideConnection(32354)] = 179;
            filterDisposed[ProjectOptions.HideConnection(32409)] = 180;
            filterDisposed[ProjectOptions.HideConnection(32377)] = 181;
            filterDisposed[ProjectOptions.HideConnection(32020)] = 182;
            filterDisposed[ProjectOptions.HideConnection(31617)] = 183;
            filterDisposed[ProjectOptions.HideConnection(32490)] = 184;
            filterDisposed[ProjectOptions.HideConnection(32435)] = 185;
            filterDisposed[ProjectOptions.HideConnection(32448)] = 186;
            filterDisposed[ProjectOptions.HideConnection(32471)] = 187;
            filterDisposed[ProjectOptions.HideConnection(32503)] = 188;
            filterDisposed[ProjectOptions.HideConnection(31843)] = 189;
            filterDisposed[ProjectOptions.HideConnection(31713)] = 190;
            filterDisposed[ProjectOptions.HideConnection(32603)] = 191;
            filterDisposed[ProjectOptions.HideConnection(32548)] = 192;
            filterDisposed[ProjectOptions.HideConnection(32561)] = 193;
            filterDisposed[ProjectOptions.HideConnection(32627)] = 194;
            filterDisposed[ProjectOptions.HideConnection(32584)] = 195;
            filterDisposed[ProjectOptions.HideConnection(32616)] = 196;
            filterDisposed[ProjectOptions.HideConnection(31660)] = 197;
            filterDisposed[ProjectOptions.HideConnection(32640)] = 198;
            filterDisposed[ProjectOptions.HideConnection(32712)] = 199;
            filterDisposed[ProjectOptions.HideConnection(32657)] = 200;
            filterDisposed[ProjectOptions.HideConnection(32670)] = 201;
            filterDisposed[ProjectOptions.HideConnection(32693)] = 202;
            filterDisposed[ProjectOptions.HideConnection(32780)] = 203;
            filterDisposed[ProjectOptions.HideConnection(32725)] = 204;
            filterDisposed[ProjectOptions.HideConnection(32738)] = 205;
            filterDisposed[ProjectOptions.HideConnection(32761)] = 206;
            filterDisposed[ProjectOptions.HideConnection(32013)] = 207;
            filterDisposed[ProjectOptions.HideConnection(32793)] = 208;
            filterDisposed[ProjectOptions.HideConnection(32861)] = 209;
            filterDisposed[ProjectOptions.HideConnection(32806)] = 210;
            filterDisposed[ProjectOptions.HideConnection(32819)] = 211;
            filterDisposed[ProjectOptions.HideConnection(32874)] = 212;
            filterDisposed[ProjectOptions.HideConnection(32842)] = 213;
            filterDisposed[ProjectOptions.HideConnection(31875)] = 214;
            filterDisposed[ProjectOptions.HideConnection(31695)] = 215;
            filterDisposed[ProjectOptions.HideConnection(32955)] = 216;
            filterDisposed[ProjectOptions.HideConnection(32900)] = 217;
            filterDisposed[ProjectOptions.HideConnection(32913)] = 218;
            filterDisposed[ProjectOptions.HideConnection(32936)] = 219;
            filterDisposed[ProjectOptions.HideConnection(32968)] = 220;
            filterDisposed[ProjectOptions.HideConnection(31920)] = 221;
            // Final assignment, at position 222. No write follows, so whatever key this produces
            // is sure to read 222. The 31188 string alone absorbs seven assignments and the 30276
            // string two, so at most 216 distinct keys remain out of 223 writes.
            filterDisposed[ProjectOptions.HideConnection(32981)] = 222;

        }

        /// <summary>
        /// Builds pathID from the same argument list, with the same order and the same positions,
        /// that NavigateVector uses for filterDisposed. It calls HideConnection afresh for every
        /// entry rather than sharing strings or the dictionary. The two tables are independent
        /// objects, so an edit made to one list but not the other makes the two mappings disagree.
        /// </summary>
        static void ProcessSelection()
        {
            // The empty dictionary is installed in pathID before filling. If a HideConnection call
            // throws or yields null partway, pathID keeps only the entries added up to that point.
            // A repeat call replaces the whole table, and code still holding the previous
            // dictionary keeps reading that old instance.
            pathID = new Dictionary<string, int>();

            // As in the first table, each value is the entry's position: this string gets 0, and
            // the string from 30239 further down gets 10.
            pathID[ProjectOptions.HideConnection(30069)] = 0;
            pathID[ProjectOptions.HideConnection(30080)] = 1;
            pathID[ProjectOptions.HideConnection(30093)] = 2;
            pathID[ProjectOptions.HideConnection(30110)] = 3;
            pathID[ProjectOptions.HideConnection(30131)] = 4;
            pathID[ProjectOptions.HideConnection(30144)] = 5;
            pathID[ProjectOptions.HideConnection(30159)] = 6;
            pathID[ProjectOptions.HideConnection(30954)] = 7;
            pathID[ProjectOptions.HideConnection(30199)] = 8;
            pathID[ProjectOptions.HideConnection(30218)] = 9;
            pathID[ProjectOptions.HideConnection(30239)] = 10;
            pathID[ProjectOptions.HideConnection(30256)] = 11;
            pathID[ProjectOptions.HideConnection(30265)] = 12;
            // Same repeated key as in filterDisposed: the 30276 string takes 13 here and 140
            // further down, so it ends at 140.
            pathID[ProjectOptions.HideConnection(30276)] = 13;
            pathID[ProjectOptions.HideConnection(30289)] = 14;
            pathID[ProjectOptions.HideConnection(30302)] = 15;
            pathID[ProjectOptions.HideConnection(30313)] = 16;
            pathID[ProjectOptions.HideConnection(30322)] = 17;
            pathID[ProjectOptions.HideConnection(30329)] = 18;
            pathID[ProjectOptions.HideConnection(30336)] = 19;
            pathID[ProjectOptions.HideConnection(30347)] = 20;
            pathID[ProjectOptions.HideConnection(30356)] = 21;
            pathID[ProjectOptions.HideConnection(30365)] = 22;
            pathID[ProjectOptions.HideConnection(30372)] = 23;
            pathID[ProjectOptions.HideConnection(30383)] = 24;
            pathID[ProjectOptions.HideConnection(30394)] = 25;
            pathID[ProjectOptions.HideConnection(30403)] = 26;
            pathID[ProjectOptions.HideConnection(30414)] = 27;
            pathID[ProjectOptions.HideConnection(30433)] = 28;
            pathID[ProjectOptions.HideConnection(30442)] = 29;
            pathID[ProjectOptions.HideConnection(30453)] = 30;
            pathID[ProjectOptions.HideConnection(30468)] = 31;
            pathID[ProjectOptions.HideConnection(30485)] = 32;
            pathID[ProjectOptions.HideConnection(30490)] = 33;
            pathID[ProjectOptions.HideConnection(30493)] = 34;
            pathID[ProjectOptions.HideConnection(30496)] = 35;
            pathID[ProjectOptions.HideConnection(30499)] = 36;
            pathID[ProjectOptions.HideConnection(30502)] = 37;
            pathID[ProjectOptions.HideConnection(30505)] = 38;
            pathID[ProjectOptions.HideConnection(30508)] = 39;
            pathID[ProjectOptions.HideConnection(30511)] = 40;
            pathID[ProjectOptions.HideConnection(30514)] = 41;
            pathID[ProjectOptions.HideConnection(30517)] = 42;
            pathID[ProjectOptions.HideConnection(30520)] = 43;
            pathID[ProjectOptions.HideConnection(30523)] = 44;
            pathID[ProjectOptions.HideConnection(30526)] = 45;
            pathID[ProjectOptions.HideConnection(30529)] = 46;
            pathID[ProjectOptions.HideConnection(30532)] = 47;
            pathID[ProjectOptions.HideConnection(30535)] = 48;
            pathID[ProjectOptions.HideConnection(30538)] = 49;
            pathID[ProjectOptions.HideConnection(30541)] = 50;
            pathID[ProjectOptions.HideConnection(30544)] = 51;
            pathID[ProjectOptions.HideConnection(30547)] = 52;
            pathID[ProjectOptions.HideConnection(30550)] = 53;
            pathID[ProjectOptions.HideConnection(30553)] = 54;
            pathID[ProjectOptions.HideConnection(30556)] = 55;
            pathID[ProjectOptions.HideConnection(30559)] = 56;
            pathID[ProjectOptions.HideConnection(30562)] = 57;
            pathID[ProjectOptions.HideConnection(30565)] = 58;
            pathID[ProjectOptions.HideConnection(30568)] = 59;
            pathID[ProjectOptions.HideConnection(30591)] = 60;
            pathID[ProjectOptions.HideConnection(30610)] = 61;
            pathID[ProjectOptions.HideConnection(30635)] = 62;
            pathID[ProjectOptions.HideConnection(30658)] = 63;
            pathID[ProjectOptions.HideConnection(31376)] = 64;
            pathID[ProjectOptions.HideConnection(30698)] = 65;
            pathID[ProjectOptions.HideConnection(30701)] = 66;
            pathID[ProjectOptions.HideConnection(30704)] = 67;
            pathID[ProjectOptions.HideConnection(28812)] = 68;
            pathID[ProjectOptions.HideConnection(30707)] = 69;
            pathID[ProjectOptions.HideConnection(30710)] = 70;
            pathID[ProjectOptions.HideConnection(29210)] = 71;
            pathID[ProjectOptions.HideConnection(30713)] = 72;
            pathID[ProjectOptions.HideConnection(30716)] = 73;
            pathID[ProjectOptions.HideConnection(30719)] = 74;
            pathID[ProjectOptions.HideConnection(30722)] = 75;
            pathID[ProjectOptions.HideConnection(30725)] = 76;
            pathID[ProjectOptions.HideConnection(30728)] = 77;
            pathID[ProjectOptions.HideConnection(30731)] = 78;
            pathID[ProjectOptions.HideConnection(30734)] = 79;
            pathID[ProjectOptions.HideConnection(30737)] = 80;
            pathID[ProjectOptions.HideConnection(30740)] = 81;
            pathID[ProjectOptions.HideConnection(30743)] = 82;
            pathID[ProjectOptions.HideConnection(30746)] = 83;
            pathID[ProjectOptions.HideConnection(30749)] = 84;
            pathID[ProjectOptions.HideConnection(30752)] = 85;
            pathID[ProjectOptions.HideConnection(30755)] = 86;
            pathID[ProjectOptions.HideConnection(30758)] = 87;
            pathID[ProjectOptions.HideConnection(30761)] = 88;
            pathID[ProjectOptions.HideConnection(30764)] = 89;
            pathID[ProjectOptions.HideConnection(30767)] = 90;
            pathID[ProjectOptions.HideConnection(30770)] = 91;
            pathID[ProjectOptions.HideConnection(30789)] = 92;
            pathID[ProjectOptions.HideConnection(30796)] = 93;
            pathID[ProjectOptions.HideConnection(30817)] = 94;
            // The 31188 string first receives 95 here. Later writes carry it through 97, 109, 111,
            // 112 and 117 to a final 125, exactly as in filterDisposed.
            pathID[ProjectOptions.HideConnection(31188)] = 95;
            pathID[ProjectOptions.HideConnection(37162)] = 96;
            pathID[ProjectOptions.HideConnection(31188)] = 97;
            pathID[ProjectOptions.HideConnection(31201)] = 98;
            pathID[ProjectOptions.HideConnection(30909)] = 99;
            pathID[ProjectOptions.HideConnection(31230)] = 100;
            pathID[ProjectOptions.HideConnection(31311)] = 101;
            pathID[ProjectOptions.HideConnection(31108)] = 102;
            pathID[ProjectOptions.HideConnection(31121)] = 103;
            pathID[ProjectOptions.HideConnection(31398)] = 104;
            pathID[ProjectOptions.HideConnection(31328)] = 105;
            pathID[ProjectOptions.HideConnection(32422)] = 106;
            pathID[ProjectOptions.HideConnection(31029)] = 107;
            pathID[ProjectOptions.HideConnection(31630)] = 108;
            pathID[ProjectOptions.HideConnection(31188)] = 109;
            pathID[ProjectOptions.HideConnection(32535)] = 110;
            pathID[ProjectOptions.HideConnection(31188)] = 111;
            pathID[ProjectOptions.HideConnection(31188)] = 112;
            pathID[ProjectOptions.HideConnection(30679)] = 113;
            pathID[ProjectOptions.HideConnection(30178)] = 114;
            pathID[ProjectOptions.HideConnection(30977)] = 115;
            pathID[ProjectOptions.HideConnection(31255)] = 116;
            pathID[ProjectOptions.HideConnection(31188)] = 117;
            pathID[ProjectOptions.HideConnection(31095)] = 118;
            pathID[ProjectOptions.HideConnection(31563)] = 119;
            pathID[ProjectOptions.HideConnection(31419)] = 120;
            pathID[ProjectOptions.HideConnection(31783)] = 121;
            pathID[ProjectOptions.HideConnection(32887)] = 122;
            pathID[ProjectOptions.HideConnection(31056)] = 123;
            pathID[ProjectOptions.HideConnection(31708)] = 124;
            // Final write for the 31188 string, leaving 125 just as the matching write does in the
            // other table.
            pathID[ProjectOptions.HideConnection(31188)] = 125;
            pathID[ProjectOptions.HideConnection(33000)] = 126;
            pathID[ProjectOptions.HideConnection(32516)] = 127;
            pathID[ProjectOptions.HideConnection(30838)] = 128;
            pathID[ProjectOptions.HideConnection(30859)] = 129;
            pathID[ProjectOptions.HideConnection(30868)] = 130;
            pathID[ProjectOptions.HideConnection(30937)] = 131;
            pathID[ProjectOptions.HideConnection(30902)] = 132;
            pathID[ProjectOptions.HideConnection(31888)] = 133;
            pathID[ProjectOptions.HideConnection(30922)] = 134;
            pathID[ProjectOptions.HideConnection(31473)] = 135;
            pathID[ProjectOptions.HideConnection(32064)] = 136;
            pathID[ProjectOptions.HideConnection(31581)] = 137;
            pathID[ProjectOptions.HideConnection(31002)] = 138;
            pathID[ProjectOptions.HideConnection(31757)] = 139;
            pathID[ProjectOptions.HideConnection(30276)] = 140;
            pathID[ProjectOptions.HideConnection(31981)] = 141;
            pathID[ProjectOptions.HideConnection(31430)] = 142;
            pathID[ProjectOptions.HideConnection(31907)] = 143;
            pathID[ProjectOptions.HideConnection(31824)] = 144;
            pathID[ProjectOptions.HideConnection(31958)] = 145;
            pathID[ProjectOptions.HideConnection(32037)] = 146;
            pathID[ProjectOptions.HideConnection(31387)] = 147;
            pathID[ProjectOptions.HideConnection(31778)] = 148;
            pathID[ProjectOptions.HideConnection(31169)] = 149;
            pathID[ProjectOptions.HideConnection(31140)] = 150;
            pathID[ProjectOptions.HideConnection(31499)] = 151;
            pathID[ProjectOptions.HideConnection(31734)] = 152;
            pathID[ProjectOptions.HideConnection(31635)] = 153;
            pathID[ProjectOptions.HideConnection(31282)] = 154;
            pathID[ProjectOptions.HideConnection(31854)] = 155;
            pathID[ProjectOptions.HideConnection(31809)] = 156;
            pathID[ProjectOptions.HideConnection(31931)] = 157;
            // For the two tables to agree, each value must equal the one at the same position in
            // NavigateVector; here that is 158 in both.
            pathID[ProjectOptions.HideConnection(31351)] = 158;
            pathID[ProjectOptions.HideConnection(32138)] = 159;
            pathID[ProjectOptions.HideConnection(32083)] = 160;
            pathID[ProjectOptions.HideConnection(32096)] = 161;
            pathID[ProjectOptions.HideConnection(32162)] = 162;
            pathID[ProjectOptions.HideConnection(32119)] = 163;
            pathID[ProjectOptions.HideConnection(32151)] = 164;
            pathID[ProjectOptions.HideConnection(31576)] = 165;
            pathID[ProjectOptions.HideConnection(32175)] = 166;
            pathID[ProjectOptions.HideConnection(32247)] = 167;
            pathID[ProjectOptions.HideConnection(32192)] = 168;
            pathID[ProjectOptions.HideConnection(32205)] = 169;
            pathID[ProjectOptions.HideConnection(32228)] = 170;
            pathID[ProjectOptions.HideConnection(32315)] = 171;
            pathID[ProjectOptions.HideConnection(32260)] = 172;
            pathID[ProjectOptions.HideConnection(32273)] = 173;
            pathID[ProjectOptions.HideConnection(32296)] = 174;
            pathID[ProjectOptions.HideConnection(31802)] = 175;
            pathID[ProjectOptions.HideConnection(32328)] = 176;
            pathID[ProjectOptions.HideConnection(32396)] = 177;
            pathID[ProjectOptions.HideConnection(32341)] = 178;
            pathID[ProjectOptions.HideConnection(32354)] = 179;
            pathID[ProjectOptions.HideConnection(32409)] = 180;
            pathID[ProjectOptions.HideConnection(32377)] = 181;
            pathID[ProjectOptions.HideConnection(32020)] = 182;
            pathID[ProjectOptions.HideConnection(31617)] = 183;
            pathID[ProjectOptions.HideConnection(32490)] = 184;
            pathID[ProjectOptions.HideConnection(32435)] = 185;
            pathID[ProjectOptions.HideConnection(32448)] = 186;
            pathID[ProjectOptions.HideConnection(32471)] = 187;
            pathID[ProjectOptions.HideConnection(32503)] = 188;
            pathID[ProjectOptions.HideConnection(31843)] = 189;
            pathID[ProjectOptions.HideConnection(31713)] = 190;
            pathID[ProjectOptions.HideConnection(32603)] = 191;
            pathID[ProjectOptions.HideConnection(32548)] = 192;
            pathID[ProjectOptions.HideConnection(32561)] = 193;
            pathID[ProjectOptions.HideConnection(32627)] = 194;
            pathID[ProjectOptions.HideConnection(32584)] = 195;
            pathID[ProjectOptions.HideConnection(32616)] = 196;
            pathID[ProjectOptions.HideConnection(31660)] = 197;
            pathID[ProjectOptions.HideConnection(32640)] = 198;
            pathID[ProjectOptions.HideConnection(32712)] = 199;
            pathID[ProjectOptions.HideConnection(32657)] = 200;
            pathID[ProjectOptions.HideConnection(32670)] = 201;
            pathID[ProjectOptions.HideConnection(32693)] = 202;
            pathID[ProjectOptions.HideConnection(32780)] = 203;
            pathID[ProjectOptions.HideConnection(32725)] = 204;
            pathID[ProjectOptions.HideConnection(32738)] = 205;
            pathID[ProjectOptions.HideConnection(32761)] = 206;
            pathID[ProjectOptions.HideConnection(32013)] = 207;
            pathID[ProjectOptions.HideConnection(32793)] = 208;
            pathID[ProjectOptions.HideConnection(32861)] = 209;
            pathID[ProjectOptions.HideConnection(32806)] = 210;
            pathID[ProjectOptions.HideConnection(32819)] = 211;
            pathID[ProjectOptions.HideConnection(32874)] = 212;
            pathID[ProjectOptions.HideConnection(32842)] = 213;
            pathID[ProjectOptions.HideConnection(31875)] = 214;
            pathID[ProjectOptions.HideConnection(31695)] = 215;
            pathID[ProjectOptions.HideConnection(32955)] = 216;
            pathID[ProjectOptions.HideConnection(32900)] = 217;
            pathID[ProjectOptions.HideConnection(32913)] = 218;
            pathID[ProjectOptions.HideConnection(32936)] = 219;
            pathID[ProjectOptions.HideConnection(32968)] = 220;
            pathID[ProjectOptions.HideConnection(31920)] = 221;
            // Last entry, value 222, which no later write can replace. As with filterDisposed,
            // repeated strings leave the table with at most 216 entries.
            pathID[ProjectOptions.HideConnection(32981)] = 222;

        }
    }
}
