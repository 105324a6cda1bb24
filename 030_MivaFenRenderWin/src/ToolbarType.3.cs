/*
 * Builds two static lookup tables that map strings from Addin.NavigateActivity to small integer
 * positions, and exposes a stored OtfEncodingRecordTable array through an overridden property.
 * SaveToolbar fills categoryLength and EditEmulator fills managerEnabled. Each replaces its field
 * with a new Dictionary and then makes 223 assignments, with values 0 through 222 in line order.
 * Both use the same sequence of arguments, so the two tables end with the same contents. Neither
 * method reads the other's table, so they may run in either order, but a lookup into either table
 * only sees these entries after its builder has run. ReplacePane does no work of its own and only
 * hands back pathPosition.
 */
namespace MivaFen.Render.Win {
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen;
    using MivaFen.Render;
    using System.Collections.Generic;
    internal partial class ToolbarType : ProcessSet {

        /// <summary>
        /// Rebuilds categoryLength from scratch on every call, so anything added to the table
        /// earlier is dropped. Each value is the position of its assignment in this method, counted
        /// from 0, and not anything derived from the key. Each key is whatever string
        /// Addin.NavigateActivity returns for the literal argument. Because values are written as
        /// literals, inserting or removing a line leaves other values unchanged, but the run of
        /// positions then has a gap or a repeat. EditEmulator lists the same arguments and values,
        /// so an edit here leaves the two tables different unless it is repeated there.
        /// </summary>
        private static void SaveToolbar() {
            // A new dictionary is assigned before any entry is written. Code that kept a reference
            // to the previous table keeps the old contents, and later lookups through the field
            // see only this new one. No comparer is passed, so keys match with the default string
            // equality: ordinal and case-sensitive. Two keys that differ only in case are
            // therefore separate entries.
            categoryLength = new Dictionary<string, int>();
            // Entries are set through the indexer, not Add. A key already present has its value
            // overwritten instead of raising an exception, so the last assignment for a given
            // string decides its value. A null key would still throw from the indexer, which stops
            // the build part way and leaves the field holding a partly filled table.
            categoryLength[Addin.NavigateActivity(30069)] = 0;
            categoryLength[Addin.NavigateActivity(30080)] = 1;
            categoryLength[Addin.NavigateActivity(30093)] = 2;
            categoryLength[Addin.NavigateActivity(30110)] = 3;
            categoryLength[Addin.NavigateActivity(30131)] = 4;
            categoryLength[Addin.NavigateActivity(30144)] = 5;
            categoryLength[Addin.NavigateActivity(30159)] = 6;
            // The arguments mostly rise from line to line, but not strictly: this one is out of
            // sequence with its neighbours. The value stored still follows line position, giving
            // 7. Lookups depend only on the string returned and the literal value, not on how the
            // argument compares with the others.
            categoryLength[Addin.NavigateActivity(30954)] = 7;
            categoryLength[Addin.NavigateActivity(30199)] = 8;
            categoryLength[Addin.NavigateActivity(30218)] = 9;
            categoryLength[Addin.NavigateActivity(30239)] = 10;
            categoryLength[Addin.NavigateActivity(30256)] = 11;
            categoryLength[Addin.NavigateActivity(30265)] = 12;
            categoryLength[Addin.NavigateActivity(30276)] = 13;
            categoryLength[Addin.NavigateActivity(30289)] = 14;
            categoryLength[Addin.NavigateActivity(30302)] = 15;
            categoryLength[Addin.NavigateActivity(30313)] = 16;
            categoryLength[Addin.NavigateActivity(30322)] = 17;
            categoryLength[Addin.NavigateActivity(30329)] = 18;
            categoryLength[Addin.NavigateActivity(30336)] = 19;
            categoryLength[Addin.NavigateActivity(30347)] = 20;
            categoryLength[Addin.NavigateActivity(30356)] = 21;
            categoryLength[Addin.NavigateActivity(30365)] = 22;
            categoryLength[Addin.NavigateActivity(30372)] = 23;
            categoryLength[Addin.NavigateActivity(30383)] = 24;
            categoryLength[Addin.NavigateActivity(30394)] = 25;
            categoryLength[Addin.NavigateActivity(30403)] = 26;
            categoryLength[Addin.NavigateActivity(30414)] = 27;
            categoryLength[Addin.NavigateActivity(30433)] = 28;
            categoryLength[Addin.NavigateActivity(30442)] = 29;
            categoryLength[Addin.NavigateActivity(30453)] = 30;
            categoryLength[Addin.NavigateActivity(30468)] = 31;
            categoryLength[Addin.NavigateActivity(30485)] = 32;
            categoryLength[Addin.NavigateActivity(30490)] = 33;
            categoryLength[Addin.NavigateActivity(30493)] = 34;
            categoryLength[Addin.NavigateActivity(30496)] = 35;
            categoryLength[Addin.NavigateActivity(30499)] = 36;
            categoryLength[Addin.NavigateActivity(30502)] = 37;
            categoryLength[Addin.NavigateActivity(30505)] = 38;
            categoryLength[Addin.NavigateActivity(30508)] = 39;
            categoryLength[Addin.NavigateActivity(30511)] = 40;
            categoryLength[Addin.NavigateActivity(30514)] = 41;
            categoryLength[Addin.NavigateActivity(30517)] = 42;
            categoryLength[Addin.NavigateActivity(30520)] = 43;
            categoryLength[Addin.NavigateActivity(30523)] = 44;
            categoryLength[Addin.NavigateActivity(30526)] = 45;
            categoryLength[Addin.NavigateActivity(30529)] = 46;
            categoryLength[Addin.NavigateActivity(30532)] = 47;
            categoryLength[Addin.NavigateActivity(30535)] = 48;
            categoryLength[Addin.NavigateActivity(30538)] = 49;
            categoryLength[Addin.NavigateActivity(30541)] = 50;
            categoryLength[Addin.NavigateActivity(30544)] = 51;
            categoryLength[Addin.NavigateActivity(30547)] = 52;
            categoryLength[Addin.NavigateActivity(30550)] = 53;
            categoryLength[Addin.NavigateActivity(30553)] = 54;
            categoryLength[Addin.NavigateActivity(30556)] = 55;
            categoryLength[Addin.NavigateActivity(30559)] = 56;
            categoryLength[Addin.NavigateActivity(30562)] = 57;
            categoryLength[Addin.NavigateActivity(30565)] = 58;
            categoryLength[Addin.NavigateActivity(30568)] = 59;
            categoryLength[Addin.NavigateActivity(30591)] = 60;
            categoryLength[Addin.NavigateActivity(30610)] = 61;
            categoryLength[Addin.NavigateActivity(30635)] = 62;
            categoryLength[Addin.NavigateActivity(30658)] = 63;
            categoryLength[Addin.NavigateActivity(31376)] = 64;
            categoryLength[Addin.NavigateActivity(30698)] = 65;
            categoryLength[Addin.NavigateActivity(30701)] = 66;
            categoryLength[Addin.NavigateActivity(30704)] = 67;
            // This argument and the one three lines below fall well outside the surrounding range,
            // yet they take positions 68 and 71 like any other line. The numbering of values is
            // not tied to the size or order of the arguments, so the lines cannot be sorted by
            // argument without changing every value that follows.
            categoryLength[Addin.NavigateActivity(28812)] = 68;
            categoryLength[Addin.NavigateActivity(30707)] = 69;
            categoryLength[Addin.NavigateActivity(30710)] = 70;
            categoryLength[Addin.NavigateActivity(29210)] = 71;
            categoryLength[Addin.NavigateActivity(30713)] = 72;
            categoryLength[Addin.NavigateActivity(30716)] = 73;
            categoryLength[Addin.NavigateActivity(30719)] = 74;
            categoryLength[Addin.NavigateActivity(30722)] = 75;
            categoryLength[Addin.NavigateActivity(30725)] = 76;
            categoryLength[Addin.NavigateActivity(30728)] = 77;
            categoryLength[Addin.NavigateActivity(30731)] = 78;
            categoryLength[Addin.NavigateActivity(30734)] = 79;
            categoryLength[Addin.NavigateActivity(30737)] = 80;
            categoryLength[Addin.NavigateActivity(30740)] = 81;
            categoryLength[Addin.NavigateActivity(30743)] = 82;
            categoryLength[Addin.NavigateActivity(30746)] = 83;
            categoryLength[Addin.NavigateActivity(30749)] = 84;
            categoryLength[Addin.NavigateActivity(30752)] = 85;
            categoryLength[Addin.NavigateActivity(30755)] = 86;
            categoryLength[Addin.NavigateActivity(30758)] = 87;
            categoryLength[Addin.NavigateActivity(30761)] = 88;
            categoryLength[Addin.NavigateActivity(30764)] = 89;
            categoryLength[Addin.NavigateActivity(30767)] = 90;
            categoryLength[Addin.NavigateActivity(30770)] = 91;
            categoryLength[Addin.NavigateActivity(30789)] = 92;
            categoryLength[Addin.NavigateActivity(30796)] = 93;
            categoryLength[Addin.NavigateActivity(30817)] = 94;
            // The argument given here appears again at positions 97, 109, 111, 112, 117 and 125.
            // If equal arguments yield equal strings, every later assignment overwrites this one.
            // Worked through: the key is set to 95 here, then 97, 109, 111, 112 and 117, and
            // finally 125, so a lookup returns 125. Values 95, 97, 109, 111, 112 and 117 are then
            // held by no key in the table.
            categoryLength[Addin.NavigateActivity(31188)] = 95;
            categoryLength[Addin.NavigateActivity(37162)] = 96;
            // A repeat of the argument used two lines above. Under the indexer this reassigns the
            // same key from 95 to 97 and adds no new entry. That holds as long as equal arguments
            // give equal strings.
            categoryLength[Addin.NavigateActivity(31188)] = 97;
            categoryLength[Addin.NavigateActivity(31201)] = 98;
            categoryLength[Addin.NavigateActivity(30909)] = 99;
            categoryLength[Addin.NavigateActivity(31230)] = 100;
            categoryLength[Addin.NavigateActivity(31311)] = 101;
            categoryLength[Addin.NavigateActivity(31108)] = 102;
            categoryLength[Addin.NavigateActivity(31121)] = 103;
            categoryLength[Addin.NavigateActivity(31398)] = 104;
            categoryLength[Addin.NavigateActivity(31328)] = 105;
            categoryLength[Addin.NavigateActivity(32422)] = 106;
            categoryLength[Addin.NavigateActivity(31029)] = 107;
            categoryLength[Addin.NavigateActivity(31630)] = 108;
            // Another repeat of that argument. The entry moves to 109 for now and is overwritten
            // again at 111, 112, 117 and finally 125.
            categoryLength[Addin.NavigateActivity(31188)] = 109;
            categoryLength[Addin.NavigateActivity(32535)] = 110;
            categoryLength[Addin.NavigateActivity(31188)] = 111;
            categoryLength[Addin.NavigateActivity(31188)] = 112;
            categoryLength[Addin.NavigateActivity(30679)] = 113;
            categoryLength[Addin.NavigateActivity(30178)] = 114;
            categoryLength[Addin.NavigateActivity(30977)] = 115;
            categoryLength[Addin.NavigateActivity(31255)] = 116;
            categoryLength[Addin.NavigateActivity(31188)] = 117;
            categoryLength[Addin.NavigateActivity(31095)] = 118;
            categoryLength[Addin.NavigateActivity(31563)] = 119;
            categoryLength[Addin.NavigateActivity(31419)] = 120;
            categoryLength[Addin.NavigateActivity(31783)] = 121;
            categoryLength[Addin.NavigateActivity(32887)] = 122;
            categoryLength[Addin.NavigateActivity(31056)] = 123;
            categoryLength[Addin.NavigateActivity(31708)] = 124;
            categoryLength[Addin.NavigateActivity(31188)] = 125;
            categoryLength[Addin.NavigateActivity(33000)] = 126;
            categoryLength[Addin.NavigateActivity(32516)] = 127;
            categoryLength[Addin.NavigateActivity(30838)] = 128;
            categoryLength[Addin.NavigateActivity(30859)] = 129;
            categoryLength[Addin.NavigateActivity(30868)] = 130;
            categoryLength[Addin.NavigateActivity(30937)] = 131;
            categoryLength[Addin.NavigateActivity(30902)] = 132;
            categoryLength[Addin.NavigateActivity(31888)] = 133;
            categoryLength[Addin.NavigateActivity(30922)] = 134;
            categoryLength[Addin.NavigateActivity(31473)] = 135;
            categoryLength[Addin.NavigateActivity(32064)] = 136;
            categoryLength[Addin.NavigateActivity(31581)] = 137;
            categoryLength[Addin.NavigateActivity(31002)] = 138;
            categoryLength[Addin.NavigateActivity(31757)] = 139;
            // The same argument appeared at position 13. If it returns the same string again, this
            // line replaces 13 with 140, and a lookup for that string gives 140. Counting this
            // repeat and the six repeats of the other argument, a table built from deterministic
            // strings ends with at most 216 keys, not 223, even though the highest value stored is
            // 222.
            categoryLength[Addin.NavigateActivity(30276)] = 140;
            categoryLength[Addin.NavigateActivity(31981)] = 141;
            categoryLength[Addin.NavigateActivity(31430)] = 142;
            categoryLength[Addin.NavigateActivity(31907)] = 143;
            categoryLength[Addin.NavigateActivity(31824)] = 144;
            categoryLength[Addin.NavigateActivity(31958)] = 145;
            categoryLength[Addin.NavigateActivity(32037)] = 146;
            categoryLength[Addin.NavigateActivity(31387)] = 147;
            categoryLength[Addin.NavigateActivity(31778)] = 148;
            categoryLength[Addin.NavigateActivity(31169)] = 149;
            categoryLength[Addin.NavigateActivity(31140)] = 150;
            categoryLength[Addin.NavigateActivity(31499)] = 151;
            categoryLength[Addin.NavigateActivity(31734)] = 152;
            categoryLength[Addin.NavigateActivity(31635)] = 153;
            categoryLength[Addin.NavigateActivity(31282)] = 154;
            categoryLength[Addin.NavigateActivity(31854)] = 155;
            categoryLength[Addin.NavigateActivity(31809)] = 156;
            categoryLength[Addin.NavigateActivity(31931)] = 157;
            categoryLength[Addin.NavigateActivity(31351)] = 158;
            categoryLength[Addin.NavigateActivity(32138)] = 159;
            categoryLength[Addin.NavigateActivity(32083)] = 160;
            categoryLength[Addin.NavigateActivity(32096)] = 161;
            categoryLength[Addin.NavigateActivity(32162)] = 162;
            categoryLength[Addin.NavigateActivity(32119)] = 163;
            categoryLength[Addin.NavigateActivity(32151)] = 164;
            categoryLength[Addin.NavigateActivity(31576)] = 165;
            categoryLength[Addin.NavigateActivity(32175)] = 166;
            categoryLength[Addin.NavigateActivity(32247)] = 167;
            categoryLength[Addin.NavigateActivity(32192)] = 168;
            categoryLength[Addin.NavigateActivity(32205)] = 169;
            categoryLength[Addin.NavigateActivity(32228)] = 170;
            categoryLength[Addin.NavigateActivity(32315)] = 171;
            categoryLength[Addin.NavigateActivity(32260)] = 172;
            categoryLength[Addin.NavigateActivity(32273)] = 173;
            categoryLength[Addin.NavigateActivity(32296)] = 174;
            categoryLength[Addin.NavigateActivity(31802)] = 175;
            categoryLength[Addin.NavigateActivity(32328)] = 176;
            categoryLength[Addin.NavigateActivity(32396)] = 177;
            categoryLength[Addin.NavigateActivity(32341)] = 178;
            categoryLength[Addin.NavigateActivity(32354)] = 179;
            categoryLength[Addin.NavigateActivity(32409)] = 180;
            categoryLength[Addin.NavigateActivity(32377)] = 181;
            categoryLength[Addin.NavigateActivity(32020)] = 182;
            categoryLength[Addin.NavigateActivity(31617)] = 183;
            categoryLength[Addin.NavigateActivity(32490)] = 184;
            categoryLength[Addin.NavigateActivity(32435)] = 185;
            categoryLength[Addin.NavigateActivity(32448)] = 186;
            categoryLength[Addin.NavigateActivity(32471)] = 187;
            categoryLength[Addin.NavigateActivity(32503)] = 188;
            categoryLength[Addin.NavigateActivity(31843)] = 189;
            categoryLength[Addin.NavigateActivity(31713)] = 190;
            categoryLength[Addin.NavigateActivity(32603)] = 191;
            categoryLength[Addin.NavigateActivity(32548)] = 192;
            categoryLength[Addin.NavigateActivity(32561)] = 193;
            categoryLength[Addin.NavigateActivity(32627)] = 194;
            categoryLength[Addin.NavigateActivity(32584)] = 195;
            categoryLength[Addin.NavigateActivity(32616)] = 196;
            categoryLength[Addin.NavigateActivity(31660)] = 197;
            categoryLength[Addin.NavigateActivity(32640)] = 198;
            categoryLength[Addin.NavigateActivity(32712)] = 199;
            categoryLength[Addin.NavigateActivity(32657)] = 200;
            categoryLength[Addin.NavigateActivity(32670)] = 201;
            categoryLength[Addin.NavigateActivity(32693)] = 202;
            categoryLength[Addin.NavigateActivity(32780)] = 203;
            categoryLength[Addin.NavigateActivity(32725)] = 204;
            categoryLength[Addin.NavigateActivity(32738)] = 205;
            categoryLength[Addin.NavigateActivity(32761)] = 206;
            categoryLength[Addin.NavigateActivity(32013)] = 207;
            categoryLength[Addin.NavigateActivity(32793)] = 208;
            categoryLength[Addin.NavigateActivity(32861)] = 209;
            categoryLength[Addin.NavigateActivity(32806)] = 210;
            categoryLength[Addin.NavigateActivity(32819)] = 211;
            categoryLength[Addin.NavigateActivity(32874)] = 212;
            categoryLength[Addin.NavigateActivity(32842)] = 213;
            categoryLength[Addin.NavigateActivity(31875)] = 214;
            categoryLength[Addin.NavigateActivity(31695)] = 215;
            categoryLength[Addin.NavigateActivity(32955)] = 216;
            categoryLength[Addin.NavigateActivity(32900)] = 217;
            categoryLength[Addin.NavigateActivity(32913)] = 218;
            categoryLength[Addin.NavigateActivity(32936)] = 219;
            categoryLength[Addin.NavigateActivity(32968)] = 220;
            categoryLength[Addin.NavigateActivity(31920)] = 221;
            // The final assignment, position 222. The method returns nothing and reports no
            // failure. A caller learns of a problem only through an exception thrown by
            // Addin.NavigateActivity or by the indexer, which leaves categoryLength holding only
            // the entries written before that point.
            categoryLength[Addin.NavigateActivity(32981)] = 222;
        }

        /// <summary>
        /// Rebuilds managerEnabled with the same 223 assignments as SaveToolbar, in the same order
        /// and with the same values. As a result, a string looked up in both tables gives the same
        /// number in each, provided both builders have run and Addin.NavigateActivity is consistent
        /// between the two runs. The two methods share no data, so each table must be rebuilt by
        /// its own method. A change to one list must be copied line for line into the other to keep
        /// that agreement.
        /// </summary>
        private static void EditEmulator() {
            // A fresh dictionary with the default ordinal, case-sensitive string comparer. It
            // replaces whatever table the field held, so readers that cached the old reference do
            // not see these entries.
            managerEnabled = new Dictionary<string, int>();
            // The indexer is used here as well, so repeated keys overwrite earlier values instead
            // of throwing. A key with no entry at all makes a plain indexer read throw
            // KeyNotFoundException, while TryGetValue returns false.
            managerEnabled[Addin.NavigateActivity(30069)] = 0;
            managerEnabled[Addin.NavigateActivity(30080)] = 1;
            managerEnabled[Addin.NavigateActivity(30093)] = 2;
            managerEnabled[Addin.NavigateActivity(30110)] = 3;
            managerEnabled[Addin.NavigateActivity(30131)] = 4;
            managerEnabled[Addin.NavigateActivity(30144)] = 5;
            managerEnabled[Addin.NavigateActivity(30159)] = 6;
            managerEnabled[Addin.NavigateActivity(30954)] = 7;
            managerEnabled[Addin.NavigateActivity(30199)] = 8;
            managerEnabled[Addin.NavigateActivity(30218)] = 9;
            managerEnabled[Addin.NavigateActivity(30239)] = 10;
            managerEnabled[Addin.NavigateActivity(30256)] = 11;
            managerEnabled[Addin.NavigateActivity(30265)] = 12;
            managerEnabled[Addin.NavigateActivity(30276)] = 13;
            managerEnabled[Addin.NavigateActivity(30289)] = 14;
            managerEnabled[Addin.NavigateActivity(30302)] = 15;
            managerEnabled[Addin.NavigateActivity(30313)] = 16;
            managerEnabled[Addin.NavigateActivity(30322)] = 17;
            managerEnabled[Addin.NavigateActivity(30329)] = 18;
            managerEnabled[Addin.NavigateActivity(30336)] = 19;
            managerEnabled[Addin.NavigateActivity(30347)] = 20;
            managerEnabled[Addin.NavigateActivity(30356)] = 21;
            managerEnabled[Addin.NavigateActivity(30365)] = 22;
            managerEnabled[Addin.NavigateActivity(30372)] = 23;
            managerEnabled[Addin.NavigateActivity(30383)] = 24;
            managerEnabled[Addin.NavigateActivity(30394)] = 25;
            managerEnabled[Addin.NavigateActivity(30403)] = 26;
            managerEnabled[Addin.NavigateActivity(30414)] = 27;
            managerEnabled[Addin.NavigateActivity(30433)] = 28;
            managerEnabled[Addin.NavigateActivity(30442)] = 29;
            managerEnabled[Addin.NavigateActivity(30453)] = 30;
            managerEnabled[Addin.NavigateActivity(30468)] = 31;
            managerEnabled[Addin.NavigateActivity(30485)] = 32;
            managerEnabled[Addin.NavigateActivity(30490)] = 33;
            managerEnabled[Addin.NavigateActivity(30493)] = 34;
            managerEnabled[Addin.NavigateActivity(30496)] = 35;
            managerEnabled[Addin.NavigateActivity(30499)] = 36;
            managerEnabled[Addin.NavigateActivity(30502)] = 37;
            managerEnabled[Addin.NavigateActivity(30505)] = 38;
            managerEnabled[Addin.NavigateActivity(30508)] = 39;
            managerEnabled[Addin.NavigateActivity(30511)] = 40;
            managerEnabled[Addin.NavigateActivity(30514)] = 41;
            managerEnabled[Addin.NavigateActivity(30517)] = 42;
            managerEnabled[Addin.NavigateActivity(30520)] = 43;
            managerEnabled[Addin.NavigateActivity(30523)] = 44;
            managerEnabled[Addin.NavigateActivity(30526)] = 45;
            managerEnabled[Addin.NavigateActivity(30529)] = 46;
            managerEnabled[Addin.NavigateActivity(30532)] = 47;
            managerEnabled[Addin.NavigateActivity(30535)] = 48;
            managerEnabled[Addin.NavigateActivity(30538)] = 49;
            managerEnabled[Addin.NavigateActivity(30541)] = 50;
            managerEnabled[Addin.NavigateActivity(30544)] = 51;
            managerEnabled[Addin.NavigateActivity(30547)] = 52;
            managerEnabled[Addin.NavigateActivity(30550)] = 53;
            managerEnabled[Addin.NavigateActivity(30553)] = 54;
            managerEnabled[Addin.NavigateActivity(30556)] = 55;
            managerEnabled[Addin.NavigateActivity(30559)] = 56;
            managerEnabled[Addin.NavigateActivity(30562)] = 57;
            managerEnabled[Addin.NavigateActivity(30565)] = 58;
            managerEnabled[Addin.NavigateActivity(30568)] = 59;
            managerEnabled[Addin.NavigateActivity(30591)] = 60;
            managerEnabled[Addin.NavigateActivity(30610)] = 61;
            managerEnabled[Addin.NavigateActivity(30635)] = 62;
            managerEnabled[Addin.NavigateActivity(30658)] = 63;
            managerEnabled[Addin.NavigateActivity(31376)] = 64;
            managerEnabled[Addin.NavigateActivity(30698)] = 65;
            managerEnabled[Addin.NavigateActivity(30701)] = 66;
            managerEnabled[Addin.NavigateActivity(30704)] = 67;
            managerEnabled[Addin.NavigateActivity(28812)] = 68;
            managerEnabled[Addin.NavigateActivity(30707)] = 69;
            managerEnabled[Addin.NavigateActivity(30710)] = 70;
            managerEnabled[Addin.NavigateActivity(29210)] = 71;
            managerEnabled[Addin.NavigateActivity(30713)] = 72;
            managerEnabled[Addin.NavigateActivity(30716)] = 73;
            managerEnabled[Addin.NavigateActivity(30719)] = 74;
            managerEnabled[Addin.NavigateActivity(30722)] = 75;
            managerEnabled[Addin.NavigateActivity(30725)] = 76;
            managerEnabled[Addin.NavigateActivity(30728)] = 77;
            managerEnabled[Addin.NavigateActivity(30731)] = 78;
            managerEnabled[Addin.NavigateActivity(30734)] = 79;
            managerEnabled[Addin.NavigateActivity(30737)] = 80;
            managerEnabled[Addin.NavigateActivity(30740)] = 81;
            managerEnabled[Addin.NavigateActivity(30743)] = 82;
            managerEnabled[Addin.NavigateActivity(30746)] = 83;
            managerEnabled[Addin.NavigateActivity(30749)] = 84;
            managerEnabled[Addin.NavigateActivity(30752)] = 85;
            managerEnabled[Addin.NavigateActivity(30755)] = 86;
            managerEnabled[Addin.NavigateActivity(30758)] = 87;
            managerEnabled[Addin.NavigateActivity(30761)] = 88;
            managerEnabled[Addin.NavigateActivity(30764)] = 89;
            managerEnabled[Addin.NavigateActivity(30767)] = 90;
            managerEnabled[Addin.NavigateActivity(30770)] = 91;
            managerEnabled[Addin.NavigateActivity(30789)] = 92;
            managerEnabled[Addin.NavigateActivity(30796)] = 93;
            managerEnabled[Addin.NavigateActivity(30817)] = 94;
            // First use of the repeated argument in this table. As in categoryLength, later lines
            // reassign the key at 97, 109, 111, 112, 117 and 125, so a lookup ends at 125.
            managerEnabled[Addin.NavigateActivity(31188)] = 95;
            managerEnabled[Addin.NavigateActivity(37162)] = 96;
            managerEnabled[Addin.NavigateActivity(31188)] = 97;
            managerEnabled[Addin.NavigateActivity(31201)] = 98;
            managerEnabled[Addin.NavigateActivity(30909)] = 99;
            managerEnabled[Addin.NavigateActivity(31230)] = 100;
            managerEnabled[Addin.NavigateActivity(31311)] = 101;
            managerEnabled[Addin.NavigateActivity(31108)] = 102;
            managerEnabled[Addin.NavigateActivity(31121)] = 103;
            managerEnabled[Addin.NavigateActivity(31398)] = 104;
            managerEnabled[Addin.NavigateActivity(31328)] = 105;
            managerEnabled[Addin.NavigateActivity(32422)] = 106;
            managerEnabled[Addin.NavigateActivity(31029)] = 107;
            managerEnabled[Addin.NavigateActivity(31630)] = 108;
            managerEnabled[Addin.NavigateActivity(31188)] = 109;
            managerEnabled[Addin.NavigateActivity(32535)] = 110;
            managerEnabled[Addin.NavigateActivity(31188)] = 111;
            managerEnabled[Addin.NavigateActivity(31188)] = 112;
            managerEnabled[Addin.NavigateActivity(30679)] = 113;
            managerEnabled[Addin.NavigateActivity(30178)] = 114;
            managerEnabled[Addin.NavigateActivity(30977)] = 115;
            managerEnabled[Addin.NavigateActivity(31255)] = 116;
            managerEnabled[Addin.NavigateActivity(31188)] = 117;
            managerEnabled[Addin.NavigateActivity(31095)] = 118;
            managerEnabled[Addin.NavigateActivity(31563)] = 119;
            managerEnabled[Addin.NavigateActivity(31419)] = 120;
            managerEnabled[Addin.NavigateActivity(31783)] = 121;
            managerEnabled[Addin.NavigateActivity(32887)] = 122;
            managerEnabled[Addin.NavigateActivity(31056)] = 123;
            managerEnabled[Addin.NavigateActivity(31708)] = 124;
            managerEnabled[Addin.NavigateActivity(31188)] = 125;
            managerEnabled[Addin.NavigateActivity(33000)] = 126;
            managerEnabled[Addin.NavigateActivity(32516)] = 127;
            managerEnabled[Addin.NavigateActivity(30838)] = 128;
            managerEnabled[Addin.NavigateActivity(30859)] = 129;
            managerEnabled[Addin.NavigateActivity(30868)] = 130;
            managerEnabled[Addin.NavigateActivity(30937)] = 131;
            managerEnabled[Addin.NavigateActivity(30902)] = 132;
            managerEnabled[Addin.NavigateActivity(31888)] = 133;
            managerEnabled[Addin.NavigateActivity(30922)] = 134;
            managerEnabled[Addin.NavigateActivity(31473)] = 135;
            managerEnabled[Addin.NavigateActivity(32064)] = 136;
            managerEnabled[Addin.NavigateActivity(31581)] = 137;
            managerEnabled[Addin.NavigateActivity(31002)] = 138;
            managerEnabled[Addin.NavigateActivity(31757)] = 139;
            // Repeat of the argument at position 13. If the same string comes back, this
            // overwrites 13 with 140, matching categoryLength, where the same pair of lines gives
            // the same final value.
            managerEnabled[Addin.NavigateActivity(30276)] = 140;
            managerEnabled[Addin.NavigateActivity(31981)] = 141;
            managerEnabled[Addin.NavigateActivity(31430)] = 142;
            managerEnabled[Addin.NavigateActivity(31907)] = 143;
            managerEnabled[Addin.NavigateActivity(31824)] = 144;
            managerEnabled[Addin.NavigateActivity(31958)] = 145;
            managerEnabled[Addin.NavigateActivity(32037)] = 146;
            managerEnabled[Addin.NavigateActivity(31387)] = 147;
            managerEnabled[Addin.NavigateActivity(31778)] = 148;
            managerEnabled[Addin.NavigateActivity(31169)] = 149;
            managerEnabled[Addin.NavigateActivity(31140)] = 150;
            managerEnabled[Addin.NavigateActivity(31499)] = 151;
            managerEnabled[Addin.NavigateActivity(31734)] = 152;
            managerEnabled[Addin.NavigateActivity(31635)] = 153;
            managerEnabled[Addin.NavigateActivity(31282)] = 154;
            managerEnabled[Addin.NavigateActivity(31854)] = 155;
            managerEnabled[Addin.NavigateActivity(31809)] = 156;
            managerEnabled[Addin.NavigateActivity(31931)] = 157;
            managerEnabled[Addin.NavigateActivity(31351)] = 158;
            managerEnabled[Addin.NavigateActivity(32138)] = 159;
            managerEnabled[Addin.NavigateActivity(32083)] = 160;
            managerEnabled[Addin.NavigateActivity(32096)] = 161;
            managerEnabled[Addin.NavigateActivity(32162)] = 162;
            managerEnabled[Addin.NavigateActivity(32119)] = 163;
            managerEnabled[Addin.NavigateActivity(32151)] = 164;
            managerEnabled[Addin.NavigateActivity(31576)] = 165;
            managerEnabled[Addin.NavigateActivity(32175)] = 166;
            managerEnabled[Addin.NavigateActivity(32247)] = 167;
            managerEnabled[Addin.NavigateActivity(32192)] = 168;
            managerEnabled[Addin.NavigateActivity(32205)] = 169;
            managerEnabled[Addin.NavigateActivity(32228)] = 170;
            managerEnabled[Addin.NavigateActivity(32315)] = 171;
            managerEnabled[Addin.NavigateActivity(32260)] = 172;
            managerEnabled[Addin.NavigateActivity(32273)] = 173;
            managerEnabled[Addin.NavigateActivity(32296)] = 174;
            managerEnabled[Addin.NavigateActivity(31802)] = 175;
            managerEnabled[Addin.NavigateActivity(32328)] = 176;
            managerEnabled[Addin.NavigateActivity(32396)] = 177;
            managerEnabled[Addin.NavigateActivity(32341)] = 178;
            managerEnabled[Addin.NavigateActivity(32354)] = 179;
            managerEnabled[Addin.NavigateActivity(32409)] = 180;
            managerEnabled[Addin.NavigateActivity(32377)] = 181;
            managerEnabled[Addin.NavigateActivity(32020)] = 182;
            managerEnabled[Addin.NavigateActivity(31617)] = 183;
            managerEnabled[Addin.NavigateActivity(32490)] = 184;
            managerEnabled[Addin.NavigateActivity(32435)] = 185;
            managerEnabled[Addin.NavigateActivity(32448)] = 186;
            managerEnabled[Addin.NavigateActivity(32471)] = 187;
            managerEnabled[Addin.NavigateActivity(32503)] = 188;
            managerEnabled[Addin.NavigateActivity(31843)] = 189;
            managerEnabled[Addin.NavigateActivity(31713)] = 190;
            managerEnabled[Addin.NavigateActivity(32603)] = 191;
            managerEnabled[Addin.NavigateActivity(32548)] = 192;
            managerEnabled[Addin.NavigateActivity(32561)] = 193;
            managerEnabled[Addin.NavigateActivity(32627)] = 194;
            managerEnabled[Addin.NavigateActivity(32584)] = 195;
            managerEnabled[Addin.NavigateActivity(32616)] = 196;
            managerEnabled[Addin.NavigateActivity(31660)] = 197;
            managerEnabled[Addin.NavigateActivity(32640)] = 198;
            managerEnabled[Addin.NavigateActivity(32712)] = 199;
            managerEnabled[Addin.NavigateActivity(32657)] = 200;
            managerEnabled[Addin.NavigateActivity(32670)] = 201;
            managerEnabled[Addin.NavigateActivity(32693)] = 202;
            managerEnabled[Addin.NavigateActivity(32780)] = 203;
            managerEnabled[Addin.NavigateActivity(32725)] = 204;
            managerEnabled[Addin.NavigateActivity(32738)] = 205;
            managerEnabled[Addin.NavigateActivity(32761)] = 206;
            managerEnabled[Addin.NavigateActivity(32013)] = 207;
            managerEnabled[Addin.NavigateActivity(32793)] = 208;
            managerEnabled[Addin.NavigateActivity(32861)] = 209;
            managerEnabled[Addin.NavigateActivity(32806)] = 210;
            managerEnabled[Addin.NavigateActivity(32819)] = 211;
            managerEnabled[Addin.NavigateActivity(32874)] = 212;
            managerEnabled[Addin.NavigateActivity(32842)] = 213;
            managerEnabled[Addin.NavigateActivity(31875)] = 214;
            managerEnabled[Addin.NavigateActivity(31695)] = 215;
            managerEnabled[Addin.NavigateActivity(32955)] = 216;
            managerEnabled[Addin.NavigateActivity(32900)] = 217;
            managerEnabled[Addin.NavigateActivity(32913)] = 218;
            managerEnabled[Addin.NavigateActivity(32936)] = 219;
            managerEnabled[Addin.NavigateActivity(32968)] = 220;
            managerEnabled[Addin.NavigateActivity(31920)] = 221;
            // Last entry, value 222, which is also the highest value in this table. A null key
            // returned at any line would throw and leave managerEnabled partly filled.
            managerEnabled[Addin.NavigateActivity(32981)] = 222;
        }

        /// <summary>
        /// Overrides the base class member by returning the pathPosition field directly. No array
        /// is built or copied here, so every caller gets the same array instance. A change a caller
        /// makes to an element is seen by every other reader of the field.
        /// </summary>
        internal override OtfEncodingRecordTable[] ReplacePane {
            get {
                // Returns the field as it is when read. If pathPosition has not been assigned, the
                // result is null, and a later reassignment of the field is seen on the next read
                // but not through a reference already returned.
                return pathPosition;
            }
        }
    }
}
