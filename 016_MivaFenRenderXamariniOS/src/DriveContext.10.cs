/*
 * Builds two static lookup tables that map strings returned by XmlFileSet.ShowForm to integer
 * codes from 0 to 222. UncheckForm fills handler and HideMemory fills childFont. Each creates a
 * new Dictionary<string, int> and then makes 223 indexer assignments, using the same ShowForm
 * arguments, the same values and the same order in both methods. Neither method reads the other's
 * field, so they can run in either order. Both assign through the indexer, so a string that comes
 * up more than once keeps the value from its last assignment, and the order of the lines decides
 * the result for repeated keys.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class DriveContext : RegistryCollection
    {
        /// <summary>
        /// Rebuilds the handler table from scratch. After it returns, looking up a ShowForm string
        /// gives the code paired with that string's last assignment below. The code range is 0 to
        /// 222, but not every code in that range can come back from a lookup. A repeated key hides
        /// the earlier values it was given; 95 and 13 are two of these.
        /// </summary>
        private static void UncheckForm() {
            // A fresh instance is created on every call, so entries from an earlier call never
            // carry over. Any code still holding the previous dictionary keeps seeing the old
            // contents. With no comparer passed, string keys are matched by the default equality
            // comparer, which is ordinal and case-sensitive. Two strings that differ only in
            // letter case therefore become separate entries.
            handler = new Dictionary<string, int>();
            // Indexer assignment adds a missing key and replaces an existing one, and it never
            // throws on a duplicate. Add would throw in that case, so switching to Add would fail
            // at the first repeated string. A null result from ShowForm would throw
            // ArgumentNullException here and leave the table partly filled.
            handler[XmlFileSet.ShowForm(0x78ca)] = 0;
            handler[XmlFileSet.ShowForm(0x78d5)] = 1;
            handler[XmlFileSet.ShowForm(0x78e2)] = 2;
            handler[XmlFileSet.ShowForm(0x78f3)] = 3;
            handler[XmlFileSet.ShowForm(0x7908)] = 4;
            handler[XmlFileSet.ShowForm(0x7915)] = 5;
            handler[XmlFileSet.ShowForm(0x7924)] = 6;
            // The ShowForm arguments are not in ascending order against the codes. Here code 7
            // takes an argument that lies outside the run around it. Lookups depend only on the
            // key string, never on insertion order, so this causes no trouble as long as each code
            // stays paired with its own argument.
            handler[XmlFileSet.ShowForm(0x7c3f)] = 7;
            handler[XmlFileSet.ShowForm(0x794c)] = 8;
            handler[XmlFileSet.ShowForm(0x795f)] = 9;
            handler[XmlFileSet.ShowForm(0x7974)] = 10;
            handler[XmlFileSet.ShowForm(0x7985)] = 11;
            handler[XmlFileSet.ShowForm(0x798e)] = 12;
            handler[XmlFileSet.ShowForm(0x7999)] = 13;
            handler[XmlFileSet.ShowForm(0x79a6)] = 14;
            handler[XmlFileSet.ShowForm(0x79b3)] = 15;
            handler[XmlFileSet.ShowForm(0x79be)] = 16;
            handler[XmlFileSet.ShowForm(0x79c7)] = 17;
            handler[XmlFileSet.ShowForm(0x79ce)] = 18;
            handler[XmlFileSet.ShowForm(0x79d5)] = 19;
            handler[XmlFileSet.ShowForm(0x79e0)] = 20;
            handler[XmlFileSet.ShowForm(0x79e9)] = 21;
            handler[XmlFileSet.ShowForm(0x79f2)] = 22;
            handler[XmlFileSet.ShowForm(0x79f9)] = 23;
            handler[XmlFileSet.ShowForm(0x7a04)] = 24;
            handler[XmlFileSet.ShowForm(0x7a0f)] = 25;
            handler[XmlFileSet.ShowForm(0x7a18)] = 26;
            handler[XmlFileSet.ShowForm(0x7a23)] = 27;
            handler[XmlFileSet.ShowForm(0x7a36)] = 28;
            handler[XmlFileSet.ShowForm(0x7a3f)] = 29;
            handler[XmlFileSet.ShowForm(0x7a4a)] = 30;
            handler[XmlFileSet.ShowForm(0x7a59)] = 31;
            handler[XmlFileSet.ShowForm(0x7a6a)] = 32;
            handler[XmlFileSet.ShowForm(0x7a6f)] = 33;
            handler[XmlFileSet.ShowForm(0x7a72)] = 34;
            handler[XmlFileSet.ShowForm(0x7a75)] = 35;
            handler[XmlFileSet.ShowForm(0x7a78)] = 36;
            handler[XmlFileSet.ShowForm(0x7a7b)] = 37;
            handler[XmlFileSet.ShowForm(0x7a7e)] = 38;
            handler[XmlFileSet.ShowForm(0x7a81)] = 39;
            // The argument here is far smaller than its neighbours, but the codes stay
            // consecutive: 39, 40, 41. Only the pairing of argument and code matters for lookups.
            // Moving this line elsewhere changes nothing unless its string also appears on another
            // line.
            handler[XmlFileSet.ShowForm(0xa6)] = 40;
            handler[XmlFileSet.ShowForm(0x7a84)] = 41;
            handler[XmlFileSet.ShowForm(0x7a87)] = 42;
            handler[XmlFileSet.ShowForm(0x7a8a)] = 43;
            handler[XmlFileSet.ShowForm(0x7a8d)] = 44;
            handler[XmlFileSet.ShowForm(0x7a90)] = 45;
            handler[XmlFileSet.ShowForm(0x7a93)] = 46;
            handler[XmlFileSet.ShowForm(0x7a96)] = 47;
            handler[XmlFileSet.ShowForm(0x7a99)] = 48;
            handler[XmlFileSet.ShowForm(0x7a9c)] = 49;
            handler[XmlFileSet.ShowForm(0x7a9f)] = 50;
            handler[XmlFileSet.ShowForm(0x7aa2)] = 51;
            handler[XmlFileSet.ShowForm(0x7aa5)] = 52;
            handler[XmlFileSet.ShowForm(0x7aa8)] = 53;
            handler[XmlFileSet.ShowForm(0xa3)] = 54;
            handler[XmlFileSet.ShowForm(0x7aab)] = 55;
            handler[XmlFileSet.ShowForm(0x7aae)] = 56;
            handler[XmlFileSet.ShowForm(0x7ab1)] = 57;
            handler[XmlFileSet.ShowForm(0x7ab4)] = 58;
            handler[XmlFileSet.ShowForm(0x7ab7)] = 59;
            handler[XmlFileSet.ShowForm(0x7ace)] = 60;
            handler[XmlFileSet.ShowForm(0x7ae1)] = 61;
            handler[XmlFileSet.ShowForm(0x7afa)] = 62;
            handler[XmlFileSet.ShowForm(0x7b11)] = 63;
            handler[XmlFileSet.ShowForm(0x7de5)] = 64;
            handler[XmlFileSet.ShowForm(0x7b39)] = 65;
            handler[XmlFileSet.ShowForm(0x7b3c)] = 66;
            handler[XmlFileSet.ShowForm(0x7b3f)] = 67;
            handler[XmlFileSet.ShowForm(0x7b42)] = 68;
            handler[XmlFileSet.ShowForm(0x7b45)] = 69;
            handler[XmlFileSet.ShowForm(0x7b48)] = 70;
            handler[XmlFileSet.ShowForm(0x7b4b)] = 71;
            handler[XmlFileSet.ShowForm(0x7b4e)] = 72;
            handler[XmlFileSet.ShowForm(0x7b51)] = 73;
            handler[XmlFileSet.ShowForm(0x7b54)] = 74;
            handler[XmlFileSet.ShowForm(0x7b57)] = 75;
            handler[XmlFileSet.ShowForm(0x7b5a)] = 76;
            handler[XmlFileSet.ShowForm(0x7b5d)] = 77;
            handler[XmlFileSet.ShowForm(0x7b60)] = 78;
            handler[XmlFileSet.ShowForm(0x7b63)] = 79;
            handler[XmlFileSet.ShowForm(0x7b66)] = 80;
            handler[XmlFileSet.ShowForm(0x7b69)] = 81;
            handler[XmlFileSet.ShowForm(0x7b6c)] = 82;
            handler[XmlFileSet.ShowForm(0x7b6f)] = 83;
            handler[XmlFileSet.ShowForm(0x7b72)] = 84;
            handler[XmlFileSet.ShowForm(0x7b75)] = 85;
            handler[XmlFileSet.ShowForm(0x7b78)] = 86;
            handler[XmlFileSet.ShowForm(0x7b7b)] = 87;
            handler[XmlFileSet.ShowForm(0x7b7e)] = 88;
            handler[XmlFileSet.ShowForm(0x7b81)] = 89;
            handler[XmlFileSet.ShowForm(0x7b84)] = 90;
            handler[XmlFileSet.ShowForm(0x7b87)] = 91;
            handler[XmlFileSet.ShowForm(0x7b9a)] = 92;
            handler[XmlFileSet.ShowForm(0x7ba1)] = 93;
            handler[XmlFileSet.ShowForm(0x7bb6)] = 94;
            // This argument, 0x7d29, is passed seven times in this method, for codes 95, 97, 109,
            // 111, 112, 117 and 125. If ShowForm returns equal strings for equal arguments, each
            // later line overwrites this one. Tracing in order: 95, then 97, then 109, 111, 112,
            // 117, and finally 125. A lookup of that string therefore returns 125.
            handler[XmlFileSet.ShowForm(0x7d29)] = 95;
            handler[XmlFileSet.ShowForm(0x947f)] = 96;
            // Second use of 0x7d29. It replaces 95 with 97 for that key and adds no new entry, so
            // the dictionary's Count does not grow here.
            handler[XmlFileSet.ShowForm(0x7d29)] = 97;
            handler[XmlFileSet.ShowForm(0x7d36)] = 98;
            handler[XmlFileSet.ShowForm(0x7c12)] = 99;
            handler[XmlFileSet.ShowForm(0x7d53)] = 100;
            handler[XmlFileSet.ShowForm(0x7da4)] = 101;
            handler[XmlFileSet.ShowForm(0x7cd9)] = 102;
            handler[XmlFileSet.ShowForm(0x7ce6)] = 103;
            handler[XmlFileSet.ShowForm(0x7dfb)] = 104;
            handler[XmlFileSet.ShowForm(0x7db5)] = 105;
            handler[XmlFileSet.ShowForm(0x81fb)] = 106;
            handler[XmlFileSet.ShowForm(0x7c8a)] = 107;
            handler[XmlFileSet.ShowForm(0x7ee3)] = 108;
            handler[XmlFileSet.ShowForm(0x7d29)] = 109;
            handler[XmlFileSet.ShowForm(0x826c)] = 110;
            handler[XmlFileSet.ShowForm(0x7d29)] = 111;
            handler[XmlFileSet.ShowForm(0x7d29)] = 112;
            handler[XmlFileSet.ShowForm(0x7b26)] = 113;
            // The argument paired with code 114 falls between arguments used much earlier in the
            // table. It is still a distinct argument, so it adds its own entry and does not
            // overwrite code 6 or code 8.
            handler[XmlFileSet.ShowForm(0x7937)] = 114;
            handler[XmlFileSet.ShowForm(0x7c56)] = 115;
            handler[XmlFileSet.ShowForm(0x7d6c)] = 116;
            handler[XmlFileSet.ShowForm(0x7d29)] = 117;
            handler[XmlFileSet.ShowForm(0x7ccc)] = 118;
            handler[XmlFileSet.ShowForm(0x7ea0)] = 119;
            handler[XmlFileSet.ShowForm(0x7e10)] = 120;
            handler[XmlFileSet.ShowForm(0x7f7c)] = 121;
            handler[XmlFileSet.ShowForm(0x83cc)] = 122;
            handler[XmlFileSet.ShowForm(0x7ca5)] = 123;
            handler[XmlFileSet.ShowForm(0x7f31)] = 124;
            // Last use of 0x7d29 in this method, so 125 is the value that key keeps. Moving any of
            // the earlier six lines below this one would change what lookups return for that
            // string.
            handler[XmlFileSet.ShowForm(0x7d29)] = 125;
            handler[XmlFileSet.ShowForm(0x843d)] = 126;
            handler[XmlFileSet.ShowForm(0x8259)] = 127;
            handler[XmlFileSet.ShowForm(0x7bcb)] = 128;
            handler[XmlFileSet.ShowForm(0x7be0)] = 129;
            handler[XmlFileSet.ShowForm(0x7be9)] = 130;
            handler[XmlFileSet.ShowForm(0x7c2e)] = 131;
            handler[XmlFileSet.ShowForm(0x7c0b)] = 132;
            handler[XmlFileSet.ShowForm(0x7fe5)] = 133;
            handler[XmlFileSet.ShowForm(0x7c1f)] = 134;
            handler[XmlFileSet.ShowForm(0x7e46)] = 135;
            handler[XmlFileSet.ShowForm(0x8095)] = 136;
            handler[XmlFileSet.ShowForm(0x7eb2)] = 137;
            handler[XmlFileSet.ShowForm(0x7c6f)] = 138;
            handler[XmlFileSet.ShowForm(0x7f62)] = 139;
            // 0x7999 was already used for code 13. If ShowForm returns the same string both times,
            // this line replaces 13 with 140, and code 13 can no longer come back from this table.
            handler[XmlFileSet.ShowForm(0x7999)] = 140;
            handler[XmlFileSet.ShowForm(0x8042)] = 141;
            handler[XmlFileSet.ShowForm(0x7e1b)] = 142;
            handler[XmlFileSet.ShowForm(0x7ff8)] = 143;
            handler[XmlFileSet.ShowForm(0x7fa5)] = 144;
            handler[XmlFileSet.ShowForm(0x802b)] = 145;
            handler[XmlFileSet.ShowForm(0x807a)] = 146;
            handler[XmlFileSet.ShowForm(0x7df0)] = 147;
            handler[XmlFileSet.ShowForm(0x7f77)] = 148;
            handler[XmlFileSet.ShowForm(0x7d16)] = 149;
            handler[XmlFileSet.ShowForm(0x7cf9)] = 150;
            handler[XmlFileSet.ShowForm(0x7e60)] = 151;
            handler[XmlFileSet.ShowForm(0x7f4b)] = 152;
            handler[XmlFileSet.ShowForm(0x7ee8)] = 153;
            handler[XmlFileSet.ShowForm(0x7d87)] = 154;
            handler[XmlFileSet.ShowForm(0x7fc3)] = 155;
            handler[XmlFileSet.ShowForm(0x7f96)] = 156;
            handler[XmlFileSet.ShowForm(0x8010)] = 157;
            handler[XmlFileSet.ShowForm(0x7dcc)] = 158;
            handler[XmlFileSet.ShowForm(0x80df)] = 159;
            handler[XmlFileSet.ShowForm(0x80a8)] = 160;
            handler[XmlFileSet.ShowForm(0x80b5)] = 161;
            handler[XmlFileSet.ShowForm(0x80f7)] = 162;
            handler[XmlFileSet.ShowForm(0x80cc)] = 163;
            handler[XmlFileSet.ShowForm(0x80ec)] = 164;
            handler[XmlFileSet.ShowForm(0x7ead)] = 165;
            handler[XmlFileSet.ShowForm(0x8104)] = 166;
            handler[XmlFileSet.ShowForm(0x814c)] = 167;
            handler[XmlFileSet.ShowForm(0x8115)] = 168;
            handler[XmlFileSet.ShowForm(0x8122)] = 169;
            handler[XmlFileSet.ShowForm(0x8139)] = 170;
            handler[XmlFileSet.ShowForm(0x8190)] = 171;
            handler[XmlFileSet.ShowForm(0x8159)] = 172;
            handler[XmlFileSet.ShowForm(0x8166)] = 173;
            handler[XmlFileSet.ShowForm(0x817d)] = 174;
            handler[XmlFileSet.ShowForm(0x7f8f)] = 175;
            handler[XmlFileSet.ShowForm(0x819d)] = 176;
            handler[XmlFileSet.ShowForm(0x81e1)] = 177;
            handler[XmlFileSet.ShowForm(0x81aa)] = 178;
            handler[XmlFileSet.ShowForm(0x81b7)] = 179;
            handler[XmlFileSet.ShowForm(0x81ee)] = 180;
            handler[XmlFileSet.ShowForm(0x81ce)] = 181;
            handler[XmlFileSet.ShowForm(0x8069)] = 182;
            handler[XmlFileSet.ShowForm(0x7ed6)] = 183;
            handler[XmlFileSet.ShowForm(0x823f)] = 184;
            handler[XmlFileSet.ShowForm(0x8208)] = 185;
            handler[XmlFileSet.ShowForm(0x8215)] = 186;
            handler[XmlFileSet.ShowForm(0x822c)] = 187;
            handler[XmlFileSet.ShowForm(0x824c)] = 188;
            handler[XmlFileSet.ShowForm(0x7fb8)] = 189;
            handler[XmlFileSet.ShowForm(0x7f36)] = 190;
            handler[XmlFileSet.ShowForm(0x82b0)] = 191;
            handler[XmlFileSet.ShowForm(0x8279)] = 192;
            handler[XmlFileSet.ShowForm(0x8286)] = 193;
            handler[XmlFileSet.ShowForm(0x82c8)] = 194;
            handler[XmlFileSet.ShowForm(0x829d)] = 195;
            handler[XmlFileSet.ShowForm(0x82bd)] = 196;
            handler[XmlFileSet.ShowForm(0x7f01)] = 197;
            handler[XmlFileSet.ShowForm(0x82d5)] = 198;
            handler[XmlFileSet.ShowForm(0x831d)] = 199;
            handler[XmlFileSet.ShowForm(0x82e6)] = 200;
            handler[XmlFileSet.ShowForm(0x82f3)] = 201;
            handler[XmlFileSet.ShowForm(0x830a)] = 202;
            handler[XmlFileSet.ShowForm(0x8361)] = 203;
            handler[XmlFileSet.ShowForm(0x832a)] = 204;
            handler[XmlFileSet.ShowForm(0x8337)] = 205;
            handler[XmlFileSet.ShowForm(0x834e)] = 206;
            handler[XmlFileSet.ShowForm(0x8062)] = 207;
            handler[XmlFileSet.ShowForm(0x836e)] = 208;
            handler[XmlFileSet.ShowForm(0x83b2)] = 209;
            handler[XmlFileSet.ShowForm(0x837b)] = 210;
            handler[XmlFileSet.ShowForm(0x8388)] = 211;
            handler[XmlFileSet.ShowForm(0x83bf)] = 212;
            handler[XmlFileSet.ShowForm(0x839f)] = 213;
            handler[XmlFileSet.ShowForm(0x7fd8)] = 214;
            handler[XmlFileSet.ShowForm(0x7f24)] = 215;
            handler[XmlFileSet.ShowForm(0x8410)] = 216;
            handler[XmlFileSet.ShowForm(0x83d9)] = 217;
            handler[XmlFileSet.ShowForm(0x83e6)] = 218;
            handler[XmlFileSet.ShowForm(0x83fd)] = 219;
            handler[XmlFileSet.ShowForm(0x841d)] = 220;
            handler[XmlFileSet.ShowForm(0x8005)] = 221;
            // Last assignment, giving the highest code, 222. There are 223 assignments in all. The
            // seven uses of 0x7d29 and the two uses of 0x7999 repeat keys. If equal arguments
            // produce equal strings, the finished table has at most 223 − 6 − 1 = 216 entries. It
            // has fewer if different arguments happen to produce equal strings.
            handler[XmlFileSet.ShowForm(0x842a)] = 222;

        }

        /// <summary>
        /// Rebuilds the childFont table. It uses the same ShowForm arguments and codes as
        /// UncheckForm, in the same order, so a given string gets the same code from either table.
        /// Adding or changing a pair here without making the same change in UncheckForm makes the
        /// two tables disagree.
        /// </summary>
        private static void HideMemory() {
            // This is a separate dictionary instance from handler, even though the contents match.
            // A change made through one field is never visible through the other. Each call
            // replaces the previous childFont instance, just as UncheckForm does for handler.
            childFont = new Dictionary<string, int>();
            // As in UncheckForm, the indexer allows repeated keys without throwing, with the last
            // write winning. A null string from ShowForm would throw ArgumentNullException and
            // stop the rebuild partway through.
            childFont[XmlFileSet.ShowForm(0x78ca)] = 0;
            childFont[XmlFileSet.ShowForm(0x78d5)] = 1;
            childFont[XmlFileSet.ShowForm(0x78e2)] = 2;
            childFont[XmlFileSet.ShowForm(0x78f3)] = 3;
            childFont[XmlFileSet.ShowForm(0x7908)] = 4;
            childFont[XmlFileSet.ShowForm(0x7915)] = 5;
            childFont[XmlFileSet.ShowForm(0x7924)] = 6;
            childFont[XmlFileSet.ShowForm(0x7c3f)] = 7;
            childFont[XmlFileSet.ShowForm(0x794c)] = 8;
            childFont[XmlFileSet.ShowForm(0x795f)] = 9;
            childFont[XmlFileSet.ShowForm(0x7974)] = 10;
            childFont[XmlFileSet.ShowForm(0x7985)] = 11;
            childFont[XmlFileSet.ShowForm(0x798e)] = 12;
            childFont[XmlFileSet.ShowForm(0x7999)] = 13;
            childFont[XmlFileSet.ShowForm(0x79a6)] = 14;
            childFont[XmlFileSet.ShowForm(0x79b3)] = 15;
            childFont[XmlFileSet.ShowForm(0x79be)] = 16;
            childFont[XmlFileSet.ShowForm(0x79c7)] = 17;
            childFont[XmlFileSet.ShowForm(0x79ce)] = 18;
            childFont[XmlFileSet.ShowForm(0x79d5)] = 19;
            childFont[XmlFileSet.ShowForm(0x79e0)] = 20;
            childFont[XmlFileSet.ShowForm(0x79e9)] = 21;
            childFont[XmlFileSet.ShowForm(0x79f2)] = 22;
            childFont[XmlFileSet.ShowForm(0x79f9)] = 23;
            childFont[XmlFileSet.ShowForm(0x7a04)] = 24;
            childFont[XmlFileSet.ShowForm(0x7a0f)] = 25;
            childFont[XmlFileSet.ShowForm(0x7a18)] = 26;
            childFont[XmlFileSet.ShowForm(0x7a23)] = 27;
            childFont[XmlFileSet.ShowForm(0x7a36)] = 28;
            childFont[XmlFileSet.ShowForm(0x7a3f)] = 29;
            childFont[XmlFileSet.ShowForm(0x7a4a)] = 30;
            childFont[XmlFileSet.ShowForm(0x7a59)] = 31;
            childFont[XmlFileSet.ShowForm(0x7a6a)] = 32;
            childFont[XmlFileSet.ShowForm(0x7a6f)] = 33;
            childFont[XmlFileSet.ShowForm(0x7a72)] = 34;
            childFont[XmlFileSet.ShowForm(0x7a75)] = 35;
            childFont[XmlFileSet.ShowForm(0x7a78)] = 36;
            childFont[XmlFileSet.ShowForm(0x7a7b)] = 37;
            childFont[XmlFileSet.ShowForm(0x7a7e)] = 38;
            childFont[XmlFileSet.ShowForm(0x7a81)] = 39;
            childFont[XmlFileSet.ShowForm(0xa6)] = 40;
            childFont[XmlFileSet.ShowForm(0x7a84)] = 41;
            childFont[XmlFileSet.ShowForm(0x7a87)] = 42;
            childFont[XmlFileSet.ShowForm(0x7a8a)] = 43;
            childFont[XmlFileSet.ShowForm(0x7a8d)] = 44;
            childFont[XmlFileSet.ShowForm(0x7a90)] = 45;
            childFont[XmlFileSet.ShowForm(0x7a93)] = 46;
            childFont[XmlFileSet.ShowForm(0x7a96)] = 47;
            childFont[XmlFileSet.ShowForm(0x7a99)] = 48;
            childFont[XmlFileSet.ShowForm(0x7a9c)] = 49;
            childFont[XmlFileSet.ShowForm(0x7a9f)] = 50;
            childFont[XmlFileSet.ShowForm(0x7aa2)] = 51;
            childFont[XmlFileSet.ShowForm(0x7aa5)] = 52;
            childFont[XmlFileSet.ShowForm(0x7aa8)] = 53;
            childFont[XmlFileSet.ShowForm(0xa3)] = 54;
            childFont[XmlFileSet.ShowForm(0x7aab)] = 55;
            childFont[XmlFileSet.ShowForm(0x7aae)] = 56;
            childFont[XmlFileSet.ShowForm(0x7ab1)] = 57;
            childFont[XmlFileSet.ShowForm(0x7ab4)] = 58;
            childFont[XmlFileSet.ShowForm(0x7ab7)] = 59;
            childFont[XmlFileSet.ShowForm(0x7ace)] = 60;
            childFont[XmlFileSet.ShowForm(0x7ae1)] = 61;
            childFont[XmlFileSet.ShowForm(0x7afa)] = 62;
            childFont[XmlFileSet.ShowForm(0x7b11)] = 63;
            childFont[XmlFileSet.ShowForm(0x7de5)] = 64;
            childFont[XmlFileSet.ShowForm(0x7b39)] = 65;
            childFont[XmlFileSet.ShowForm(0x7b3c)] = 66;
            childFont[XmlFileSet.ShowForm(0x7b3f)] = 67;
            childFont[XmlFileSet.ShowForm(0x7b42)] = 68;
            childFont[XmlFileSet.ShowForm(0x7b45)] = 69;
            childFont[XmlFileSet.ShowForm(0x7b48)] = 70;
            childFont[XmlFileSet.ShowForm(0x7b4b)] = 71;
            childFont[XmlFileSet.ShowForm(0x7b4e)] = 72;
            childFont[XmlFileSet.ShowForm(0x7b51)] = 73;
            childFont[XmlFileSet.ShowForm(0x7b54)] = 74;
            childFont[XmlFileSet.ShowForm(0x7b57)] = 75;
            childFont[XmlFileSet.ShowForm(0x7b5a)] = 76;
            childFont[XmlFileSet.ShowForm(0x7b5d)] = 77;
            childFont[XmlFileSet.ShowForm(0x7b60)] = 78;
            childFont[XmlFileSet.ShowForm(0x7b63)] = 79;
            childFont[XmlFileSet.ShowForm(0x7b66)] = 80;
            childFont[XmlFileSet.ShowForm(0x7b69)] = 81;
            childFont[XmlFileSet.ShowForm(0x7b6c)] = 82;
            childFont[XmlFileSet.ShowForm(0x7b6f)] = 83;
            childFont[XmlFileSet.ShowForm(0x7b72)] = 84;
            childFont[XmlFileSet.ShowForm(0x7b75)] = 85;
            childFont[XmlFileSet.ShowForm(0x7b78)] = 86;
            childFont[XmlFileSet.ShowForm(0x7b7b)] = 87;
            childFont[XmlFileSet.ShowForm(0x7b7e)] = 88;
            childFont[XmlFileSet.ShowForm(0x7b81)] = 89;
            childFont[XmlFileSet.ShowForm(0x7b84)] = 90;
            childFont[XmlFileSet.ShowForm(0x7b87)] = 91;
            childFont[XmlFileSet.ShowForm(0x7b9a)] = 92;
            childFont[XmlFileSet.ShowForm(0x7ba1)] = 93;
            childFont[XmlFileSet.ShowForm(0x7bb6)] = 94;
            // First of the seven uses of 0x7d29 in this method, for codes 95, 97, 109, 111, 112,
            // 117 and 125. Each one overwrites the last, so the key ends with 125, the same result
            // as in handler.
            childFont[XmlFileSet.ShowForm(0x7d29)] = 95;
            childFont[XmlFileSet.ShowForm(0x947f)] = 96;
            childFont[XmlFileSet.ShowForm(0x7d29)] = 97;
            childFont[XmlFileSet.ShowForm(0x7d36)] = 98;
            childFont[XmlFileSet.ShowForm(0x7c12)] = 99;
            childFont[XmlFileSet.ShowForm(0x7d53)] = 100;
            childFont[XmlFileSet.ShowForm(0x7da4)] = 101;
            childFont[XmlFileSet.ShowForm(0x7cd9)] = 102;
            childFont[XmlFileSet.ShowForm(0x7ce6)] = 103;
            childFont[XmlFileSet.ShowForm(0x7dfb)] = 104;
            childFont[XmlFileSet.ShowForm(0x7db5)] = 105;
            childFont[XmlFileSet.ShowForm(0x81fb)] = 106;
            childFont[XmlFileSet.ShowForm(0x7c8a)] = 107;
            childFont[XmlFileSet.ShowForm(0x7ee3)] = 108;
            childFont[XmlFileSet.ShowForm(0x7d29)] = 109;
            childFont[XmlFileSet.ShowForm(0x826c)] = 110;
            childFont[XmlFileSet.ShowForm(0x7d29)] = 111;
            childFont[XmlFileSet.ShowForm(0x7d29)] = 112;
            childFont[XmlFileSet.ShowForm(0x7b26)] = 113;
            childFont[XmlFileSet.ShowForm(0x7937)] = 114;
            childFont[XmlFileSet.ShowForm(0x7c56)] = 115;
            childFont[XmlFileSet.ShowForm(0x7d6c)] = 116;
            childFont[XmlFileSet.ShowForm(0x7d29)] = 117;
            childFont[XmlFileSet.ShowForm(0x7ccc)] = 118;
            childFont[XmlFileSet.ShowForm(0x7ea0)] = 119;
            childFont[XmlFileSet.ShowForm(0x7e10)] = 120;
            childFont[XmlFileSet.ShowForm(0x7f7c)] = 121;
            childFont[XmlFileSet.ShowForm(0x83cc)] = 122;
            childFont[XmlFileSet.ShowForm(0x7ca5)] = 123;
            childFont[XmlFileSet.ShowForm(0x7f31)] = 124;
            // The final use of 0x7d29 here. After this line that key holds 125, and the earlier
            // codes given to it are no longer reachable through childFont.
            childFont[XmlFileSet.ShowForm(0x7d29)] = 125;
            childFont[XmlFileSet.ShowForm(0x843d)] = 126;
            childFont[XmlFileSet.ShowForm(0x8259)] = 127;
            childFont[XmlFileSet.ShowForm(0x7bcb)] = 128;
            childFont[XmlFileSet.ShowForm(0x7be0)] = 129;
            childFont[XmlFileSet.ShowForm(0x7be9)] = 130;
            childFont[XmlFileSet.ShowForm(0x7c2e)] = 131;
            childFont[XmlFileSet.ShowForm(0x7c0b)] = 132;
            childFont[XmlFileSet.ShowForm(0x7fe5)] = 133;
            childFont[XmlFileSet.ShowForm(0x7c1f)] = 134;
            childFont[XmlFileSet.ShowForm(0x7e46)] = 135;
            childFont[XmlFileSet.ShowForm(0x8095)] = 136;
            childFont[XmlFileSet.ShowForm(0x7eb2)] = 137;
            childFont[XmlFileSet.ShowForm(0x7c6f)] = 138;
            childFont[XmlFileSet.ShowForm(0x7f62)] = 139;
            // Second use of 0x7999 in this method. Its code 140 replaces the 13 set earlier, so
            // lookups of that string return 140.
            childFont[XmlFileSet.ShowForm(0x7999)] = 140;
            childFont[XmlFileSet.ShowForm(0x8042)] = 141;
            childFont[XmlFileSet.ShowForm(0x7e1b)] = 142;
            childFont[XmlFileSet.ShowForm(0x7ff8)] = 143;
            childFont[XmlFileSet.ShowForm(0x7fa5)] = 144;
            childFont[XmlFileSet.ShowForm(0x802b)] = 145;
            childFont[XmlFileSet.ShowForm(0x807a)] = 146;
            childFont[XmlFileSet.ShowForm(0x7df0)] = 147;
            childFont[XmlFileSet.ShowForm(0x7f77)] = 148;
            childFont[XmlFileSet.ShowForm(0x7d16)] = 149;
            childFont[XmlFileSet.ShowForm(0x7cf9)] = 150;
            childFont[XmlFileSet.ShowForm(0x7e60)] = 151;
            childFont[XmlFileSet.ShowForm(0x7f4b)] = 152;
            childFont[XmlFileSet.ShowForm(0x7ee8)] = 153;
            childFont[XmlFileSet.ShowForm(0x7d87)] = 154;
            childFont[XmlFileSet.ShowForm(0x7fc3)] = 155;
            childFont[XmlFileSet.ShowForm(0x7f96)] = 156;
            childFont[XmlFileSet.ShowForm(0x8010)] = 157;
            childFont[XmlFileSet.ShowForm(0x7dcc)] = 158;
            childFont[XmlFileSet.ShowForm(0x80df)] = 159;
            childFont[XmlFileSet.ShowForm(0x80a8)] = 160;
            childFont[XmlFileSet.ShowForm(0x80b5)] = 161;
            childFont[XmlFileSet.ShowForm(0x80f7)] = 162;
            childFont[XmlFileSet.ShowForm(0x80cc)] = 163;
            childFont[XmlFileSet.ShowForm(0x80ec)] = 164;
            childFont[XmlFileSet.ShowForm(0x7ead)] = 165;
            childFont[XmlFileSet.ShowForm(0x8104)] = 166;
            childFont[XmlFileSet.ShowForm(0x814c)] = 167;
            childFont[XmlFileSet.ShowForm(0x8115)] = 168;
            childFont[XmlFileSet.ShowForm(0x8122)] = 169;
            childFont[XmlFileSet.ShowForm(0x8139)] = 170;
            childFont[XmlFileSet.ShowForm(0x8190)] = 171;
            childFont[XmlFileSet.ShowForm(0x8159)] = 172;
            childFont[XmlFileSet.ShowForm(0x8166)] = 173;
            childFont[XmlFileSet.ShowForm(0x817d)] = 174;
            childFont[XmlFileSet.ShowForm(0x7f8f)] = 175;
            childFont[XmlFileSet.ShowForm(0x819d)] = 176;
            childFont[XmlFileSet.ShowForm(0x81e1)] = 177;
            childFont[XmlFileSet.ShowForm(0x81aa)] = 178;
            childFont[XmlFileSet.ShowForm(0x81b7)] = 179;
            childFont[XmlFileSet.ShowForm(0x81ee)] = 180;
            childFont[XmlFileSet.ShowForm(0x81ce)] = 181;
            childFont[XmlFileSet.ShowForm(0x8069)] = 182;
            childFont[XmlFileSet.ShowForm(0x7ed6)] = 183;
            childFont[XmlFileSet.ShowForm(0x823f)] = 184;
            childFont[XmlFileSet.ShowForm(0x8208)] = 185;
            childFont[XmlFileSet.ShowForm(0x8215)] = 186;
            childFont[XmlFileSet.ShowForm(0x822c)] = 187;
            childFont[XmlFileSet.ShowForm(0x824c)] = 188;
            childFont[XmlFileSet.ShowForm(0x7fb8)] = 189;
            childFont[XmlFileSet.ShowForm(0x7f36)] = 190;
            childFont[XmlFileSet.ShowForm(0x82b0)] = 191;
            childFont[XmlFileSet.ShowForm(0x8279)] = 192;
            childFont[XmlFileSet.ShowForm(0x8286)] = 193;
            childFont[XmlFileSet.ShowForm(0x82c8)] = 194;
            childFont[XmlFileSet.ShowForm(0x829d)] = 195;
            childFont[XmlFileSet.ShowForm(0x82bd)] = 196;
            childFont[XmlFileSet.ShowForm(0x7f01)] = 197;
            childFont[XmlFileSet.ShowForm(0x82d5)] = 198;
            childFont[XmlFileSet.ShowForm(0x831d)] = 199;
            childFont[XmlFileSet.ShowForm(0x82e6)] = 200;
            childFont[XmlFileSet.ShowForm(0x82f3)] = 201;
            childFont[XmlFileSet.ShowForm(0x830a)] = 202;
            childFont[XmlFileSet.ShowForm(0x8361)] = 203;
            childFont[XmlFileSet.ShowForm(0x832a)] = 204;
            childFont[XmlFileSet.ShowForm(0x8337)] = 205;
            childFont[XmlFileSet.ShowForm(0x834e)] = 206;
            childFont[XmlFileSet.ShowForm(0x8062)] = 207;
            childFont[XmlFileSet.ShowForm(0x836e)] = 208;
            childFont[XmlFileSet.ShowForm(0x83b2)] = 209;
            childFont[XmlFileSet.ShowForm(0x837b)] = 210;
            childFont[XmlFileSet.ShowForm(0x8388)] = 211;
            childFont[XmlFileSet.ShowForm(0x83bf)] = 212;
            childFont[XmlFileSet.ShowForm(0x839f)] = 213;
            childFont[XmlFileSet.ShowForm(0x7fd8)] = 214;
            childFont[XmlFileSet.ShowForm(0x7f24)] = 215;
            childFont[XmlFileSet.ShowForm(0x8410)] = 216;
            childFont[XmlFileSet.ShowForm(0x83d9)] = 217;
            childFont[XmlFileSet.ShowForm(0x83e6)] = 218;
            childFont[XmlFileSet.ShowForm(0x83fd)] = 219;
            childFont[XmlFileSet.ShowForm(0x841d)] = 220;
            childFont[XmlFileSet.ShowForm(0x8005)] = 221;
            // Closes the table with code 222. The entry-count limit traced for handler applies
            // here too: 223 assignments give at most 216 distinct keys when equal arguments
            // produce equal strings.
            childFont[XmlFileSet.ShowForm(0x842a)] = 222;

        }
    }
}
