/*
 * Builds a static table that turns strings into small integer positions for NetworkQueue. A single
 * private static method, ReduceConnection, creates a new dictionary and fills it with one indexer
 * assignment per line. Each key comes from TeltanexLayout.SplitClient called with an integer id,
 * and each value is the next number in sequence. The table lives in one static field shared by
 * every instance, so all readers see whatever the most recent run of ReduceConnection stored.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// This object represents an NetworkQueue.
    /// </summary>
    internal class NetworkQueue : DirectorySite
    {
        /// <summary>
        /// Maps each string returned by TeltanexLayout.SplitClient to an index from 0 to 222. It
        /// stays null until ReduceConnection has run, so a lookup before then fails on a null
        /// dictionary rather than missing a key. There are 223 assignments, but repeated ids mean
        /// the table holds at most 216 keys.
        /// </summary>
        private static Dictionary<string, int> firstFont;

        /// <summary>
        /// Fills firstFont from scratch. The value given to each key comes from the assignment's
        /// position in the list, not from the id passed to SplitClient, so inserting a line in the
        /// middle shifts the index of every key below it. Running the method again discards the
        /// earlier dictionary instead of merging into it, so any entry added to firstFont between
        /// runs does not survive.
        /// </summary>
        private static void ReduceConnection()
        {
            // The new dictionary is published before any entry is written. If a SplitClient call
            // throws partway through, firstFont is left holding only the entries stored so far,
            // not the previous full table. The default string comparer is used, so keys match by
            // exact, case-sensitive content.
            firstFont = new Dictionary<string, int>();

            // The indexer setter is used rather than Add, so a key that is already stored is
            // overwritten instead of raising an exception, and the last assignment for a key
            // decides its value. A null string from SplitClient would still make the setter throw
            // ArgumentNullException.
            firstFont[TeltanexLayout.SplitClient(30031)] = 0;
            firstFont[TeltanexLayout.SplitClient(30042)] = 1;
            firstFont[TeltanexLayout.SplitClient(30055)] = 2;
            firstFont[TeltanexLayout.SplitClient(30072)] = 3;
            firstFont[TeltanexLayout.SplitClient(30093)] = 4;
            firstFont[TeltanexLayout.SplitClient(30106)] = 5;
            firstFont[TeltanexLayout.SplitClient(30121)] = 6;
            // The ids are not in ascending order throughout. Here 30895 sits between 30121 and
            // 30161 and receives 7. Only line order sets the index, so sorting these lines by id
            // would change what most keys map to.
            firstFont[TeltanexLayout.SplitClient(30895)] = 7;
            firstFont[TeltanexLayout.SplitClient(30161)] = 8;
            firstFont[TeltanexLayout.SplitClient(30180)] = 9;
            firstFont[TeltanexLayout.SplitClient(30201)] = 10;
            firstFont[TeltanexLayout.SplitClient(30218)] = 11;
            firstFont[TeltanexLayout.SplitClient(30227)] = 12;
            // Id 30238 is passed again later, with 140. If SplitClient gives the same string for
            // the same id, that later line overwrites this one, so the finished table maps the
            // string to 140 and no key ends up with 13.
            firstFont[TeltanexLayout.SplitClient(30238)] = 13;
            firstFont[TeltanexLayout.SplitClient(30251)] = 14;
            firstFont[TeltanexLayout.SplitClient(30264)] = 15;
            firstFont[TeltanexLayout.SplitClient(30275)] = 16;
            firstFont[TeltanexLayout.SplitClient(30284)] = 17;
            firstFont[TeltanexLayout.SplitClient(30291)] = 18;
            firstFont[TeltanexLayout.SplitClient(30298)] = 19;
            firstFont[TeltanexLayout.SplitClient(30309)] = 20;
            firstFont[TeltanexLayout.SplitClient(30318)] = 21;
            firstFont[TeltanexLayout.SplitClient(30327)] = 22;
            firstFont[TeltanexLayout.SplitClient(30334)] = 23;
            firstFont[TeltanexLayout.SplitClient(30345)] = 24;
            firstFont[TeltanexLayout.SplitClient(30356)] = 25;
            firstFont[TeltanexLayout.SplitClient(30365)] = 26;
            firstFont[TeltanexLayout.SplitClient(30376)] = 27;
            firstFont[TeltanexLayout.SplitClient(30395)] = 28;
            firstFont[TeltanexLayout.SplitClient(30404)] = 29;
            firstFont[TeltanexLayout.SplitClient(30415)] = 30;
            firstFont[TeltanexLayout.SplitClient(30430)] = 31;
            firstFont[TeltanexLayout.SplitClient(30447)] = 32;
            // From here to 30518, the ids rise in steps of three while the index rises by one. The
            // run ends when 29961 takes index 56, so ids cannot be computed from the index or the
            // other way round.
            firstFont[TeltanexLayout.SplitClient(30452)] = 33;
            firstFont[TeltanexLayout.SplitClient(30455)] = 34;
            firstFont[TeltanexLayout.SplitClient(30458)] = 35;
            firstFont[TeltanexLayout.SplitClient(30461)] = 36;
            firstFont[TeltanexLayout.SplitClient(30464)] = 37;
            firstFont[TeltanexLayout.SplitClient(30467)] = 38;
            firstFont[TeltanexLayout.SplitClient(30470)] = 39;
            firstFont[TeltanexLayout.SplitClient(30473)] = 40;
            firstFont[TeltanexLayout.SplitClient(30476)] = 41;
            firstFont[TeltanexLayout.SplitClient(30479)] = 42;
            firstFont[TeltanexLayout.SplitClient(30482)] = 43;
            firstFont[TeltanexLayout.SplitClient(30485)] = 44;
            firstFont[TeltanexLayout.SplitClient(30488)] = 45;
            firstFont[TeltanexLayout.SplitClient(30491)] = 46;
            firstFont[TeltanexLayout.SplitClient(30494)] = 47;
            firstFont[TeltanexLayout.SplitClient(30497)] = 48;
            firstFont[TeltanexLayout.SplitClient(30500)] = 49;
            firstFont[TeltanexLayout.SplitClient(30503)] = 50;
            firstFont[TeltanexLayout.SplitClient(30506)] = 51;
            firstFont[TeltanexLayout.SplitClient(30509)] = 52;
            firstFont[TeltanexLayout.SplitClient(30512)] = 53;
            firstFont[TeltanexLayout.SplitClient(30515)] = 54;
            firstFont[TeltanexLayout.SplitClient(30518)] = 55;
            firstFont[TeltanexLayout.SplitClient(29961)] = 56;
            firstFont[TeltanexLayout.SplitClient(30521)] = 57;
            firstFont[TeltanexLayout.SplitClient(30524)] = 58;
            firstFont[TeltanexLayout.SplitClient(30527)] = 59;
            firstFont[TeltanexLayout.SplitClient(30550)] = 60;
            firstFont[TeltanexLayout.SplitClient(30569)] = 61;
            firstFont[TeltanexLayout.SplitClient(30594)] = 62;
            firstFont[TeltanexLayout.SplitClient(30617)] = 63;
            firstFont[TeltanexLayout.SplitClient(31317)] = 64;
            firstFont[TeltanexLayout.SplitClient(30657)] = 65;
            firstFont[TeltanexLayout.SplitClient(30660)] = 66;
            firstFont[TeltanexLayout.SplitClient(29970)] = 67;
            firstFont[TeltanexLayout.SplitClient(28759)] = 68;
            firstFont[TeltanexLayout.SplitClient(30663)] = 69;
            firstFont[TeltanexLayout.SplitClient(30666)] = 70;
            firstFont[TeltanexLayout.SplitClient(29157)] = 71;
            firstFont[TeltanexLayout.SplitClient(29979)] = 72;
            firstFont[TeltanexLayout.SplitClient(30669)] = 73;
            firstFont[TeltanexLayout.SplitClient(30672)] = 74;
            firstFont[TeltanexLayout.SplitClient(30675)] = 75;
            firstFont[TeltanexLayout.SplitClient(29967)] = 76;
            firstFont[TeltanexLayout.SplitClient(29964)] = 77;
            firstFont[TeltanexLayout.SplitClient(30678)] = 78;
            firstFont[TeltanexLayout.SplitClient(30681)] = 79;
            firstFont[TeltanexLayout.SplitClient(30684)] = 80;
            firstFont[TeltanexLayout.SplitClient(30687)] = 81;
            firstFont[TeltanexLayout.SplitClient(30690)] = 82;
            firstFont[TeltanexLayout.SplitClient(30693)] = 83;
            firstFont[TeltanexLayout.SplitClient(30696)] = 84;
            firstFont[TeltanexLayout.SplitClient(30699)] = 85;
            firstFont[TeltanexLayout.SplitClient(29973)] = 86;
            firstFont[TeltanexLayout.SplitClient(30702)] = 87;
            firstFont[TeltanexLayout.SplitClient(30705)] = 88;
            firstFont[TeltanexLayout.SplitClient(29976)] = 89;
            firstFont[TeltanexLayout.SplitClient(30708)] = 90;
            firstFont[TeltanexLayout.SplitClient(30711)] = 91;
            firstFont[TeltanexLayout.SplitClient(30730)] = 92;
            firstFont[TeltanexLayout.SplitClient(30737)] = 93;
            firstFont[TeltanexLayout.SplitClient(30758)] = 94;
            // Id 31129 is used seven times, for 95, 97, 109, 111, 112, 117 and 125. When each call
            // yields the same string, every later line overwrites the earlier one. Only 125
            // remains, and none of the other six numbers is a value in the finished table.
            firstFont[TeltanexLayout.SplitClient(31129)] = 95;
            firstFont[TeltanexLayout.SplitClient(37103)] = 96;
            firstFont[TeltanexLayout.SplitClient(31129)] = 97;
            firstFont[TeltanexLayout.SplitClient(31142)] = 98;
            firstFont[TeltanexLayout.SplitClient(30850)] = 99;
            firstFont[TeltanexLayout.SplitClient(31171)] = 100;
            firstFont[TeltanexLayout.SplitClient(31252)] = 101;
            firstFont[TeltanexLayout.SplitClient(31049)] = 102;
            firstFont[TeltanexLayout.SplitClient(31062)] = 103;
            firstFont[TeltanexLayout.SplitClient(31339)] = 104;
            firstFont[TeltanexLayout.SplitClient(31269)] = 105;
            firstFont[TeltanexLayout.SplitClient(32363)] = 106;
            firstFont[TeltanexLayout.SplitClient(30970)] = 107;
            firstFont[TeltanexLayout.SplitClient(31571)] = 108;
            firstFont[TeltanexLayout.SplitClient(31129)] = 109;
            firstFont[TeltanexLayout.SplitClient(32476)] = 110;
            firstFont[TeltanexLayout.SplitClient(31129)] = 111;
            firstFont[TeltanexLayout.SplitClient(31129)] = 112;
            firstFont[TeltanexLayout.SplitClient(30638)] = 113;
            firstFont[TeltanexLayout.SplitClient(30140)] = 114;
            firstFont[TeltanexLayout.SplitClient(30918)] = 115;
            firstFont[TeltanexLayout.SplitClient(31196)] = 116;
            firstFont[TeltanexLayout.SplitClient(31129)] = 117;
            firstFont[TeltanexLayout.SplitClient(31036)] = 118;
            firstFont[TeltanexLayout.SplitClient(31504)] = 119;
            firstFont[TeltanexLayout.SplitClient(31360)] = 120;
            firstFont[TeltanexLayout.SplitClient(31724)] = 121;
            firstFont[TeltanexLayout.SplitClient(32828)] = 122;
            firstFont[TeltanexLayout.SplitClient(30997)] = 123;
            firstFont[TeltanexLayout.SplitClient(31649)] = 124;
            // This is the final assignment for id 31129. If SplitClient returns identical strings,
            // 125 is what a lookup of that string returns, and the six earlier positions for the
            // same id are gone.
            firstFont[TeltanexLayout.SplitClient(31129)] = 125;
            firstFont[TeltanexLayout.SplitClient(32941)] = 126;
            firstFont[TeltanexLayout.SplitClient(32457)] = 127;
            firstFont[TeltanexLayout.SplitClient(30779)] = 128;
            firstFont[TeltanexLayout.SplitClient(30800)] = 129;
            firstFont[TeltanexLayout.SplitClient(30809)] = 130;
            firstFont[TeltanexLayout.SplitClient(30878)] = 131;
            firstFont[TeltanexLayout.SplitClient(30843)] = 132;
            firstFont[TeltanexLayout.SplitClient(31829)] = 133;
            firstFont[TeltanexLayout.SplitClient(30863)] = 134;
            firstFont[TeltanexLayout.SplitClient(31414)] = 135;
            firstFont[TeltanexLayout.SplitClient(32005)] = 136;
            firstFont[TeltanexLayout.SplitClient(31522)] = 137;
            firstFont[TeltanexLayout.SplitClient(30943)] = 138;
            firstFont[TeltanexLayout.SplitClient(31698)] = 139;
            // This second use of id 30238 overwrites the 13 set near the top when the string
            // repeats. Code that searches the table by value should not expect every number from 0
            // to 222 to be present: 13 and the six lost 31129 positions have no key.
            firstFont[TeltanexLayout.SplitClient(30238)] = 140;
            firstFont[TeltanexLayout.SplitClient(31922)] = 141;
            firstFont[TeltanexLayout.SplitClient(31371)] = 142;
            firstFont[TeltanexLayout.SplitClient(31848)] = 143;
            firstFont[TeltanexLayout.SplitClient(31765)] = 144;
            firstFont[TeltanexLayout.SplitClient(31899)] = 145;
            firstFont[TeltanexLayout.SplitClient(31978)] = 146;
            firstFont[TeltanexLayout.SplitClient(31328)] = 147;
            firstFont[TeltanexLayout.SplitClient(31719)] = 148;
            firstFont[TeltanexLayout.SplitClient(31110)] = 149;
            firstFont[TeltanexLayout.SplitClient(31081)] = 150;
            firstFont[TeltanexLayout.SplitClient(31440)] = 151;
            firstFont[TeltanexLayout.SplitClient(31675)] = 152;
            firstFont[TeltanexLayout.SplitClient(31576)] = 153;
            firstFont[TeltanexLayout.SplitClient(31223)] = 154;
            firstFont[TeltanexLayout.SplitClient(31795)] = 155;
            firstFont[TeltanexLayout.SplitClient(31750)] = 156;
            firstFont[TeltanexLayout.SplitClient(31872)] = 157;
            firstFont[TeltanexLayout.SplitClient(31292)] = 158;
            firstFont[TeltanexLayout.SplitClient(32079)] = 159;
            firstFont[TeltanexLayout.SplitClient(32024)] = 160;
            firstFont[TeltanexLayout.SplitClient(32037)] = 161;
            firstFont[TeltanexLayout.SplitClient(32103)] = 162;
            firstFont[TeltanexLayout.SplitClient(32060)] = 163;
            firstFont[TeltanexLayout.SplitClient(32092)] = 164;
            firstFont[TeltanexLayout.SplitClient(31517)] = 165;
            firstFont[TeltanexLayout.SplitClient(32116)] = 166;
            firstFont[TeltanexLayout.SplitClient(32188)] = 167;
            firstFont[TeltanexLayout.SplitClient(32133)] = 168;
            firstFont[TeltanexLayout.SplitClient(32146)] = 169;
            firstFont[TeltanexLayout.SplitClient(32169)] = 170;
            firstFont[TeltanexLayout.SplitClient(32256)] = 171;
            firstFont[TeltanexLayout.SplitClient(32201)] = 172;
            firstFont[TeltanexLayout.SplitClient(32214)] = 173;
            firstFont[TeltanexLayout.SplitClient(32237)] = 174;
            firstFont[TeltanexLayout.SplitClient(31743)] = 175;
            firstFont[TeltanexLayout.SplitClient(32269)] = 176;
            firstFont[TeltanexLayout.SplitClient(32337)] = 177;
            firstFont[TeltanexLayout.SplitClient(32282)] = 178;
            firstFont[TeltanexLayout.SplitClient(32295)] = 179;
            firstFont[TeltanexLayout.SplitClient(32350)] = 180;
            firstFont[TeltanexLayout.SplitClient(32318)] = 181;
            firstFont[TeltanexLayout.SplitClient(31961)] = 182;
            firstFont[TeltanexLayout.SplitClient(31558)] = 183;
            firstFont[TeltanexLayout.SplitClient(32431)] = 184;
            firstFont[TeltanexLayout.SplitClient(32376)] = 185;
            firstFont[TeltanexLayout.SplitClient(32389)] = 186;
            firstFont[TeltanexLayout.SplitClient(32412)] = 187;
            firstFont[TeltanexLayout.SplitClient(32444)] = 188;
            firstFont[TeltanexLayout.SplitClient(31784)] = 189;
            firstFont[TeltanexLayout.SplitClient(31654)] = 190;
            firstFont[TeltanexLayout.SplitClient(32544)] = 191;
            firstFont[TeltanexLayout.SplitClient(32489)] = 192;
            firstFont[TeltanexLayout.SplitClient(32502)] = 193;
            firstFont[TeltanexLayout.SplitClient(32568)] = 194;
            firstFont[TeltanexLayout.SplitClient(32525)] = 195;
            firstFont[TeltanexLayout.SplitClient(32557)] = 196;
            firstFont[TeltanexLayout.SplitClient(31601)] = 197;
            firstFont[TeltanexLayout.SplitClient(32581)] = 198;
            firstFont[TeltanexLayout.SplitClient(32653)] = 199;
            firstFont[TeltanexLayout.SplitClient(32598)] = 200;
            firstFont[TeltanexLayout.SplitClient(32611)] = 201;
            firstFont[TeltanexLayout.SplitClient(32634)] = 202;
            firstFont[TeltanexLayout.SplitClient(32721)] = 203;
            firstFont[TeltanexLayout.SplitClient(32666)] = 204;
            firstFont[TeltanexLayout.SplitClient(32679)] = 205;
            firstFont[TeltanexLayout.SplitClient(32702)] = 206;
            firstFont[TeltanexLayout.SplitClient(31954)] = 207;
            firstFont[TeltanexLayout.SplitClient(32734)] = 208;
            firstFont[TeltanexLayout.SplitClient(32802)] = 209;
            firstFont[TeltanexLayout.SplitClient(32747)] = 210;
            firstFont[TeltanexLayout.SplitClient(32760)] = 211;
            firstFont[TeltanexLayout.SplitClient(32815)] = 212;
            firstFont[TeltanexLayout.SplitClient(32783)] = 213;
            firstFont[TeltanexLayout.SplitClient(31816)] = 214;
            firstFont[TeltanexLayout.SplitClient(31636)] = 215;
            firstFont[TeltanexLayout.SplitClient(32896)] = 216;
            firstFont[TeltanexLayout.SplitClient(32841)] = 217;
            firstFont[TeltanexLayout.SplitClient(32854)] = 218;
            firstFont[TeltanexLayout.SplitClient(32877)] = 219;
            firstFont[TeltanexLayout.SplitClient(32909)] = 220;
            firstFont[TeltanexLayout.SplitClient(31861)] = 221;
            // This is the last and highest index. With the seven repeated ids, the values still
            // present are 0 to 222 except 13, 95, 97, 109, 111, 112 and 117. The largest value is
            // therefore 222 while the key count is lower, so an array indexed by these values
            // needs 223 slots, not firstFont.Count.
            firstFont[TeltanexLayout.SplitClient(32922)] = 222;
        }
    }
}
