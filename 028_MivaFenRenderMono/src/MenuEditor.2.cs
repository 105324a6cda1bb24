/*
 * Holds a static table mapping strings from ServerEventArgs.ShowConfig to integer codes, and a
 * constructor that sets two inherited values after the ToolbarProvider base constructor runs.
 * ChangeStream fills the table. It discards any earlier table, creates a new dictionary and makes
 * 223 assignments that give codes 0 through 222 in order of assignment. Because the field is
 * static, every MenuEditor shares the table, and it stays null until ChangeStream has run, so any
 * lookup has to come after that call. When a key is assigned again, the later code replaces the
 * earlier one.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Its instances only set two inherited values in the constructor. The static side owns the
    /// string-to-code table built by ChangeStream, which uses no instance state.
    /// </summary>
    class MenuEditor : ToolbarProvider
    {
        /// <summary>
        /// Uses the default string comparer, so a lookup matches only the exact, case-sensitive
        /// string ShowConfig returned. Reading it with the indexer throws KeyNotFoundException for
        /// a missing string, so code that may meet unknown strings needs TryGetValue or
        /// ContainsKey.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> fontInstance;
        /// <summary>
        /// Internal, so only code in the same assembly can create one. The base constructor runs
        /// first, so the two assignments below replace whatever it set.
        /// </summary>
        internal MenuEditor() : base()
        {
            // 0x0800 is 2048 in decimal, and every instance gets this same value.
            this.childNames = 0x0800;
            // 0x0100 is 256 in decimal, one eighth of the value above, and it is also fixed for
            // every instance.
            this.FormatAspect = 0x0100;
        }

        /// <summary>
        /// Rebuilds the table instead of adding to it, so a second call leaves a fresh dictionary
        /// with the same assignments and drops entries that other code put into the old one. Each
        /// code is the position of its assignment, from 0 to 222, but a key keeps the code from its
        /// last assignment. Every key comes from ShowConfig, and if that returns null, the indexer
        /// throws ArgumentNullException.
        /// </summary>
        static void ChangeStream()
        {
            // The field points at the new, empty dictionary from here on. The old table is
            // therefore gone before the first entry is added, and an exception further down leaves
            // only the entries added so far.
            fontInstance = new System.Collections.Generic.Dictionary<string, int>();
            // Unlike Add, the indexer setter adds a new key or replaces the value of an existing
            // one and does not throw on a repeat. That is what lets an id appear more than once
            // below.
            fontInstance[ServerEventArgs.ShowConfig(0x71AC)] = 0;
            // Codes rise by one per line and are written out, not computed. Inserting a line in
            // the middle therefore means renumbering every line after it, and any code compared
            // against these numbers would then refer to a different string.
            fontInstance[ServerEventArgs.ShowConfig(0x71B7)] = 1;
            fontInstance[ServerEventArgs.ShowConfig(0x71C4)] = 2;
            fontInstance[ServerEventArgs.ShowConfig(0x71D5)] = 3;
            fontInstance[ServerEventArgs.ShowConfig(0x71EA)] = 4;
            fontInstance[ServerEventArgs.ShowConfig(0x71F7)] = 5;
            fontInstance[ServerEventArgs.ShowConfig(0x7206)] = 6;
            fontInstance[ServerEventArgs.ShowConfig(0x7527)] = 7;
            fontInstance[ServerEventArgs.ShowConfig(0x722E)] = 8;
            fontInstance[ServerEventArgs.ShowConfig(0x7241)] = 9;
            fontInstance[ServerEventArgs.ShowConfig(0x7256)] = 10;
            fontInstance[ServerEventArgs.ShowConfig(0x7267)] = 11;
            fontInstance[ServerEventArgs.ShowConfig(0x7270)] = 12;
            fontInstance[ServerEventArgs.ShowConfig(0x727B)] = 13;
            fontInstance[ServerEventArgs.ShowConfig(0x7288)] = 14;
            fontInstance[ServerEventArgs.ShowConfig(0x7295)] = 15;
            fontInstance[ServerEventArgs.ShowConfig(0x72A0)] = 16;
            fontInstance[ServerEventArgs.ShowConfig(0x72A9)] = 17;
            fontInstance[ServerEventArgs.ShowConfig(0x72B0)] = 18;
            fontInstance[ServerEventArgs.ShowConfig(0x72B7)] = 19;
            fontInstance[ServerEventArgs.ShowConfig(0x72C2)] = 20;
            fontInstance[ServerEventArgs.ShowConfig(0x72CB)] = 21;
            fontInstance[ServerEventArgs.ShowConfig(0x72D4)] = 22;
            fontInstance[ServerEventArgs.ShowConfig(0x72DB)] = 23;
            fontInstance[ServerEventArgs.ShowConfig(0x72E6)] = 24;
            fontInstance[ServerEventArgs.ShowConfig(0x72F1)] = 25;
            fontInstance[ServerEventArgs.ShowConfig(0x72FA)] = 26;
            fontInstance[ServerEventArgs.ShowConfig(0x7305)] = 27;
            fontInstance[ServerEventArgs.ShowConfig(0x7318)] = 28;
            fontInstance[ServerEventArgs.ShowConfig(0x7321)] = 29;
            fontInstance[ServerEventArgs.ShowConfig(0x732C)] = 30;
            fontInstance[ServerEventArgs.ShowConfig(0x733B)] = 31;
            fontInstance[ServerEventArgs.ShowConfig(0x734C)] = 32;
            fontInstance[ServerEventArgs.ShowConfig(0x7351)] = 33;
            fontInstance[ServerEventArgs.ShowConfig(0x7354)] = 34;
            fontInstance[ServerEventArgs.ShowConfig(0x7357)] = 35;
            fontInstance[ServerEventArgs.ShowConfig(0x735A)] = 36;
            fontInstance[ServerEventArgs.ShowConfig(0x735D)] = 37;
            fontInstance[ServerEventArgs.ShowConfig(0x7360)] = 38;
            fontInstance[ServerEventArgs.ShowConfig(0x7363)] = 39;
            fontInstance[ServerEventArgs.ShowConfig(0x7366)] = 40;
            fontInstance[ServerEventArgs.ShowConfig(0x7369)] = 41;
            fontInstance[ServerEventArgs.ShowConfig(0x736C)] = 42;
            fontInstance[ServerEventArgs.ShowConfig(0x736F)] = 43;
            fontInstance[ServerEventArgs.ShowConfig(0x7372)] = 44;
            fontInstance[ServerEventArgs.ShowConfig(0x7375)] = 45;
            fontInstance[ServerEventArgs.ShowConfig(0x7378)] = 46;
            fontInstance[ServerEventArgs.ShowConfig(0x737B)] = 47;
            fontInstance[ServerEventArgs.ShowConfig(0x737E)] = 48;
            fontInstance[ServerEventArgs.ShowConfig(0x7381)] = 49;
            fontInstance[ServerEventArgs.ShowConfig(0x7384)] = 50;
            fontInstance[ServerEventArgs.ShowConfig(0x7387)] = 51;
            fontInstance[ServerEventArgs.ShowConfig(0x738A)] = 52;
            fontInstance[ServerEventArgs.ShowConfig(0x738D)] = 53;
            fontInstance[ServerEventArgs.ShowConfig(0x7390)] = 54;
            fontInstance[ServerEventArgs.ShowConfig(0x7393)] = 55;
            fontInstance[ServerEventArgs.ShowConfig(0x7396)] = 56;
            fontInstance[ServerEventArgs.ShowConfig(0x7399)] = 57;
            fontInstance[ServerEventArgs.ShowConfig(0x739C)] = 58;
            fontInstance[ServerEventArgs.ShowConfig(0x739F)] = 59;
            fontInstance[ServerEventArgs.ShowConfig(0x73B6)] = 60;
            fontInstance[ServerEventArgs.ShowConfig(0x73C9)] = 61;
            fontInstance[ServerEventArgs.ShowConfig(0x73E2)] = 62;
            fontInstance[ServerEventArgs.ShowConfig(0x73F9)] = 63;
            fontInstance[ServerEventArgs.ShowConfig(0x76CD)] = 64;
            fontInstance[ServerEventArgs.ShowConfig(0x7421)] = 65;
            fontInstance[ServerEventArgs.ShowConfig(0x7424)] = 66;
            fontInstance[ServerEventArgs.ShowConfig(0x7427)] = 67;
            fontInstance[ServerEventArgs.ShowConfig(0x742A)] = 68;
            fontInstance[ServerEventArgs.ShowConfig(0x742D)] = 69;
            fontInstance[ServerEventArgs.ShowConfig(0x7430)] = 70;
            fontInstance[ServerEventArgs.ShowConfig(0x7433)] = 71;
            fontInstance[ServerEventArgs.ShowConfig(0x7436)] = 72;
            fontInstance[ServerEventArgs.ShowConfig(0x7439)] = 73;
            fontInstance[ServerEventArgs.ShowConfig(0x743C)] = 74;
            fontInstance[ServerEventArgs.ShowConfig(0x743F)] = 75;
            fontInstance[ServerEventArgs.ShowConfig(0x7442)] = 76;
            fontInstance[ServerEventArgs.ShowConfig(0x7445)] = 77;
            fontInstance[ServerEventArgs.ShowConfig(0x7448)] = 78;
            fontInstance[ServerEventArgs.ShowConfig(0x744B)] = 79;
            fontInstance[ServerEventArgs.ShowConfig(0x744E)] = 80;
            fontInstance[ServerEventArgs.ShowConfig(0x7451)] = 81;
            fontInstance[ServerEventArgs.ShowConfig(0x7454)] = 82;
            fontInstance[ServerEventArgs.ShowConfig(0x7457)] = 83;
            fontInstance[ServerEventArgs.ShowConfig(0x745A)] = 84;
            fontInstance[ServerEventArgs.ShowConfig(0x745D)] = 85;
            fontInstance[ServerEventArgs.ShowConfig(0x7460)] = 86;
            fontInstance[ServerEventArgs.ShowConfig(0x7463)] = 87;
            fontInstance[ServerEventArgs.ShowConfig(0x7466)] = 88;
            fontInstance[ServerEventArgs.ShowConfig(0x7469)] = 89;
            fontInstance[ServerEventArgs.ShowConfig(0x746C)] = 90;
            fontInstance[ServerEventArgs.ShowConfig(0x746F)] = 91;
            fontInstance[ServerEventArgs.ShowConfig(0x7482)] = 92;
            fontInstance[ServerEventArgs.ShowConfig(0x7489)] = 93;
            fontInstance[ServerEventArgs.ShowConfig(0x749E)] = 94;
            // First assignment for id 0x7611, giving code 95. If ShowConfig returns the same
            // string each time it gets this id, the later assignments at codes 97, 109, 111, 112,
            // 117 and 125 each replace the previous one. The key then ends at 125, and no entry
            // keeps 95, 97, 109, 111, 112 or 117, because each of those codes is given only here.
            fontInstance[ServerEventArgs.ShowConfig(0x7611)] = 95;
            fontInstance[ServerEventArgs.ShowConfig(0x8D67)] = 96;
            // Same id as code 95, so under that condition 97 replaces 95 and no new entry is
            // added.
            fontInstance[ServerEventArgs.ShowConfig(0x7611)] = 97;
            fontInstance[ServerEventArgs.ShowConfig(0x761E)] = 98;
            fontInstance[ServerEventArgs.ShowConfig(0x74FA)] = 99;
            fontInstance[ServerEventArgs.ShowConfig(0x763B)] = 100;
            fontInstance[ServerEventArgs.ShowConfig(0x768C)] = 101;
            fontInstance[ServerEventArgs.ShowConfig(0x75C1)] = 102;
            fontInstance[ServerEventArgs.ShowConfig(0x75CE)] = 103;
            fontInstance[ServerEventArgs.ShowConfig(0x76E3)] = 104;
            fontInstance[ServerEventArgs.ShowConfig(0x769D)] = 105;
            fontInstance[ServerEventArgs.ShowConfig(0x7AE3)] = 106;
            fontInstance[ServerEventArgs.ShowConfig(0x7572)] = 107;
            fontInstance[ServerEventArgs.ShowConfig(0x77CB)] = 108;
            fontInstance[ServerEventArgs.ShowConfig(0x7611)] = 109;
            fontInstance[ServerEventArgs.ShowConfig(0x7B54)] = 110;
            fontInstance[ServerEventArgs.ShowConfig(0x7611)] = 111;
            // Two assignments in a row for id 0x7611. Code 111 is replaced by 112 before any other
            // key is touched.
            fontInstance[ServerEventArgs.ShowConfig(0x7611)] = 112;
            fontInstance[ServerEventArgs.ShowConfig(0x740E)] = 113;
            fontInstance[ServerEventArgs.ShowConfig(0x7219)] = 114;
            fontInstance[ServerEventArgs.ShowConfig(0x753E)] = 115;
            fontInstance[ServerEventArgs.ShowConfig(0x7654)] = 116;
            fontInstance[ServerEventArgs.ShowConfig(0x7611)] = 117;
            fontInstance[ServerEventArgs.ShowConfig(0x75B4)] = 118;
            fontInstance[ServerEventArgs.ShowConfig(0x7788)] = 119;
            fontInstance[ServerEventArgs.ShowConfig(0x76F8)] = 120;
            fontInstance[ServerEventArgs.ShowConfig(0x7864)] = 121;
            fontInstance[ServerEventArgs.ShowConfig(0x7CB4)] = 122;
            fontInstance[ServerEventArgs.ShowConfig(0x758D)] = 123;
            fontInstance[ServerEventArgs.ShowConfig(0x7819)] = 124;
            // Seventh and last assignment for id 0x7611, so 125 is the code that key keeps when
            // the method returns.
            fontInstance[ServerEventArgs.ShowConfig(0x7611)] = 125;
            fontInstance[ServerEventArgs.ShowConfig(0x7D25)] = 126;
            fontInstance[ServerEventArgs.ShowConfig(0x7B41)] = 127;
            fontInstance[ServerEventArgs.ShowConfig(0x74B3)] = 128;
            fontInstance[ServerEventArgs.ShowConfig(0x74C8)] = 129;
            fontInstance[ServerEventArgs.ShowConfig(0x74D1)] = 130;
            fontInstance[ServerEventArgs.ShowConfig(0x7516)] = 131;
            fontInstance[ServerEventArgs.ShowConfig(0x74F3)] = 132;
            fontInstance[ServerEventArgs.ShowConfig(0x78CD)] = 133;
            fontInstance[ServerEventArgs.ShowConfig(0x7507)] = 134;
            fontInstance[ServerEventArgs.ShowConfig(0x772E)] = 135;
            fontInstance[ServerEventArgs.ShowConfig(0x797D)] = 136;
            fontInstance[ServerEventArgs.ShowConfig(0x779A)] = 137;
            fontInstance[ServerEventArgs.ShowConfig(0x7557)] = 138;
            fontInstance[ServerEventArgs.ShowConfig(0x784A)] = 139;
            // Id 0x727B was already assigned code 13. If ShowConfig gives the same string again,
            // 140 replaces 13 and no entry holds 13 afterwards.
            fontInstance[ServerEventArgs.ShowConfig(0x727B)] = 140;
            fontInstance[ServerEventArgs.ShowConfig(0x792A)] = 141;
            fontInstance[ServerEventArgs.ShowConfig(0x7703)] = 142;
            fontInstance[ServerEventArgs.ShowConfig(0x78E0)] = 143;
            fontInstance[ServerEventArgs.ShowConfig(0x788D)] = 144;
            fontInstance[ServerEventArgs.ShowConfig(0x7913)] = 145;
            fontInstance[ServerEventArgs.ShowConfig(0x7962)] = 146;
            fontInstance[ServerEventArgs.ShowConfig(0x76D8)] = 147;
            fontInstance[ServerEventArgs.ShowConfig(0x785F)] = 148;
            fontInstance[ServerEventArgs.ShowConfig(0x75FE)] = 149;
            fontInstance[ServerEventArgs.ShowConfig(0x75E1)] = 150;
            fontInstance[ServerEventArgs.ShowConfig(0x7748)] = 151;
            fontInstance[ServerEventArgs.ShowConfig(0x7833)] = 152;
            fontInstance[ServerEventArgs.ShowConfig(0x77D0)] = 153;
            fontInstance[ServerEventArgs.ShowConfig(0x766F)] = 154;
            fontInstance[ServerEventArgs.ShowConfig(0x78AB)] = 155;
            fontInstance[ServerEventArgs.ShowConfig(0x787E)] = 156;
            fontInstance[ServerEventArgs.ShowConfig(0x78F8)] = 157;
            fontInstance[ServerEventArgs.ShowConfig(0x76B4)] = 158;
            fontInstance[ServerEventArgs.ShowConfig(0x79C7)] = 159;
            fontInstance[ServerEventArgs.ShowConfig(0x7990)] = 160;
            fontInstance[ServerEventArgs.ShowConfig(0x799D)] = 161;
            fontInstance[ServerEventArgs.ShowConfig(0x79DF)] = 162;
            fontInstance[ServerEventArgs.ShowConfig(0x79B4)] = 163;
            fontInstance[ServerEventArgs.ShowConfig(0x79D4)] = 164;
            fontInstance[ServerEventArgs.ShowConfig(0x7795)] = 165;
            fontInstance[ServerEventArgs.ShowConfig(0x79EC)] = 166;
            fontInstance[ServerEventArgs.ShowConfig(0x7A34)] = 167;
            fontInstance[ServerEventArgs.ShowConfig(0x79FD)] = 168;
            fontInstance[ServerEventArgs.ShowConfig(0x7A0A)] = 169;
            fontInstance[ServerEventArgs.ShowConfig(0x7A21)] = 170;
            fontInstance[ServerEventArgs.ShowConfig(0x7A78)] = 171;
            fontInstance[ServerEventArgs.ShowConfig(0x7A41)] = 172;
            fontInstance[ServerEventArgs.ShowConfig(0x7A4E)] = 173;
            fontInstance[ServerEventArgs.ShowConfig(0x7A65)] = 174;
            fontInstance[ServerEventArgs.ShowConfig(0x7877)] = 175;
            fontInstance[ServerEventArgs.ShowConfig(0x7A85)] = 176;
            fontInstance[ServerEventArgs.ShowConfig(0x7AC9)] = 177;
            fontInstance[ServerEventArgs.ShowConfig(0x7A92)] = 178;
            fontInstance[ServerEventArgs.ShowConfig(0x7A9F)] = 179;
            fontInstance[ServerEventArgs.ShowConfig(0x7AD6)] = 180;
            fontInstance[ServerEventArgs.ShowConfig(0x7AB6)] = 181;
            fontInstance[ServerEventArgs.ShowConfig(0x7951)] = 182;
            fontInstance[ServerEventArgs.ShowConfig(0x77BE)] = 183;
            fontInstance[ServerEventArgs.ShowConfig(0x7B27)] = 184;
            fontInstance[ServerEventArgs.ShowConfig(0x7AF0)] = 185;
            fontInstance[ServerEventArgs.ShowConfig(0x7AFD)] = 186;
            fontInstance[ServerEventArgs.ShowConfig(0x7B14)] = 187;
            fontInstance[ServerEventArgs.ShowConfig(0x7B34)] = 188;
            fontInstance[ServerEventArgs.ShowConfig(0x78A0)] = 189;
            fontInstance[ServerEventArgs.ShowConfig(0x781E)] = 190;
            fontInstance[ServerEventArgs.ShowConfig(0x7B98)] = 191;
            fontInstance[ServerEventArgs.ShowConfig(0x7B61)] = 192;
            fontInstance[ServerEventArgs.ShowConfig(0x7B6E)] = 193;
            fontInstance[ServerEventArgs.ShowConfig(0x7BB0)] = 194;
            fontInstance[ServerEventArgs.ShowConfig(0x7B85)] = 195;
            fontInstance[ServerEventArgs.ShowConfig(0x7BA5)] = 196;
            fontInstance[ServerEventArgs.ShowConfig(0x77E9)] = 197;
            fontInstance[ServerEventArgs.ShowConfig(0x7BBD)] = 198;
            fontInstance[ServerEventArgs.ShowConfig(0x7C05)] = 199;
            fontInstance[ServerEventArgs.ShowConfig(0x7BCE)] = 200;
            fontInstance[ServerEventArgs.ShowConfig(0x7BDB)] = 201;
            fontInstance[ServerEventArgs.ShowConfig(0x7BF2)] = 202;
            fontInstance[ServerEventArgs.ShowConfig(0x7C49)] = 203;
            fontInstance[ServerEventArgs.ShowConfig(0x7C12)] = 204;
            fontInstance[ServerEventArgs.ShowConfig(0x7C1F)] = 205;
            fontInstance[ServerEventArgs.ShowConfig(0x7C36)] = 206;
            fontInstance[ServerEventArgs.ShowConfig(0x794A)] = 207;
            fontInstance[ServerEventArgs.ShowConfig(0x7C56)] = 208;
            fontInstance[ServerEventArgs.ShowConfig(0x7C9A)] = 209;
            fontInstance[ServerEventArgs.ShowConfig(0x7C63)] = 210;
            fontInstance[ServerEventArgs.ShowConfig(0x7C70)] = 211;
            fontInstance[ServerEventArgs.ShowConfig(0x7CA7)] = 212;
            fontInstance[ServerEventArgs.ShowConfig(0x7C87)] = 213;
            fontInstance[ServerEventArgs.ShowConfig(0x78C0)] = 214;
            fontInstance[ServerEventArgs.ShowConfig(0x780C)] = 215;
            fontInstance[ServerEventArgs.ShowConfig(0x7CF8)] = 216;
            fontInstance[ServerEventArgs.ShowConfig(0x7CC1)] = 217;
            fontInstance[ServerEventArgs.ShowConfig(0x7CCE)] = 218;
            fontInstance[ServerEventArgs.ShowConfig(0x7CE5)] = 219;
            fontInstance[ServerEventArgs.ShowConfig(0x7D05)] = 220;
            fontInstance[ServerEventArgs.ShowConfig(0x78ED)] = 221;
            // Last assignment, code 222. Of the 223 assignments, seven reuse an id seen earlier,
            // six for 0x7611 and one for 0x727B. The table therefore holds at most 216 entries,
            // and fewer if ShowConfig returns equal strings for different ids.
            fontInstance[ServerEventArgs.ShowConfig(0x7D12)] = 222;
        }
    }
}
