/*
 * Builds a static lookup table, shared by every EmulatorOptions instance, that maps strings
 * produced by AspectEventArgs.AddConnection to integer codes. SaveTextFile is the only code here
 * that writes the table. Each call discards the previous dictionary and fills a new one through
 * 223 assignments, whose values run from 0 to 222 in the order the lines appear. The keys are
 * whatever strings AddConnection returns for the integer arguments, so AddConnection must be
 * usable by the time SaveTextFile runs. Any code that reads the field needs SaveTextFile to have
 * run first, because the field starts out null.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class EmulatorOptions : ControlList
    {
        /// <summary>
        /// Holds the string-to-code table. It is null until SaveTextFile runs, and each later call
        /// replaces it with a new dictionary instead of clearing it, so a reference taken earlier
        /// still points at the old dictionary. It uses the default string comparer, so keys match
        /// ordinally and case-sensitively.
        /// </summary>
        static Dictionary<string, int> wrapperInitialized;

        /// <summary>
        /// Takes no input and returns nothing; its only effect is the new table in
        /// wrapperInitialized. Each line passes one integer to AddConnection and stores the next
        /// sequential code under the returned string. Because the indexer is used instead of Add, a
        /// key produced twice does not throw; the later line overwrites the earlier value. If
        /// AddConnection returned null, the indexer would throw ArgumentNullException and stop the
        /// fill partway, leaving the field set to a partly filled dictionary.
        /// </summary>
        static void SaveTextFile()
        {
            // The field is assigned before any entry is added, so while the fill runs it already
            // refers to the dictionary being built. Readers should wait until this method returns.
            wrapperInitialized = new Dictionary<string, int>();
            // The values follow line order starting at 0, while the arguments to AddConnection are
            // not sorted. A key's code is its line's position, not anything computed from the
            // argument. For example, 0x78ca on this line gets code 0 and 0x7924 six lines down
            // gets code 6.
            wrapperInitialized[AspectEventArgs.AddConnection(0x78ca)] = 0;
            wrapperInitialized[AspectEventArgs.AddConnection(0x78d5)] = 1;
            wrapperInitialized[AspectEventArgs.AddConnection(0x78e2)] = 2;
            wrapperInitialized[AspectEventArgs.AddConnection(0x78f3)] = 3;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7908)] = 4;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7915)] = 5;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7924)] = 6;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7c3f)] = 7;
            wrapperInitialized[AspectEventArgs.AddConnection(0x794c)] = 8;
            wrapperInitialized[AspectEventArgs.AddConnection(0x795f)] = 9;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7974)] = 10;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7985)] = 11;
            wrapperInitialized[AspectEventArgs.AddConnection(0x798e)] = 12;
            // The argument 0x7999 appears again later with code 140. If AddConnection gives equal
            // strings for equal arguments, that later line overwrites this entry, so the key ends
            // with 140 and code 13 is left under no key.
            wrapperInitialized[AspectEventArgs.AddConnection(0x7999)] = 13;
            wrapperInitialized[AspectEventArgs.AddConnection(0x79a6)] = 14;
            wrapperInitialized[AspectEventArgs.AddConnection(0x79b3)] = 15;
            wrapperInitialized[AspectEventArgs.AddConnection(0x79be)] = 16;
            wrapperInitialized[AspectEventArgs.AddConnection(0x79c7)] = 17;
            wrapperInitialized[AspectEventArgs.AddConnection(0x79ce)] = 18;
            wrapperInitialized[AspectEventArgs.AddConnection(0x79d5)] = 19;
            wrapperInitialized[AspectEventArgs.AddConnection(0x79e0)] = 20;
            wrapperInitialized[AspectEventArgs.AddConnection(0x79e9)] = 21;
            wrapperInitialized[AspectEventArgs.AddConnection(0x79f2)] = 22;
            wrapperInitialized[AspectEventArgs.AddConnection(0x79f9)] = 23;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a04)] = 24;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a0f)] = 25;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a18)] = 26;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a23)] = 27;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a36)] = 28;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a3f)] = 29;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a4a)] = 30;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a59)] = 31;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a6a)] = 32;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a6f)] = 33;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a72)] = 34;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a75)] = 35;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a78)] = 36;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a7b)] = 37;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a7e)] = 38;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a81)] = 39;
            // This argument and the one for code 54 lie well outside the range most arguments
            // share. The table handles them like every other line, and their codes still come only
            // from line position.
            wrapperInitialized[AspectEventArgs.AddConnection(0xa6)] = 40;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a84)] = 41;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a87)] = 42;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a8a)] = 43;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a8d)] = 44;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a90)] = 45;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a93)] = 46;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a96)] = 47;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a99)] = 48;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a9c)] = 49;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7a9f)] = 50;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7aa2)] = 51;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7aa5)] = 52;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7aa8)] = 53;
            wrapperInitialized[AspectEventArgs.AddConnection(0xa3)] = 54;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7aab)] = 55;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7aae)] = 56;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ab1)] = 57;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ab4)] = 58;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ab7)] = 59;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ace)] = 60;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ae1)] = 61;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7afa)] = 62;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b11)] = 63;
            // Codes stay exactly one apart across the whole method, even where the arguments jump,
            // as they do here. Lookups by key return these codes, but nothing in this method maps
            // a code back to its key.
            wrapperInitialized[AspectEventArgs.AddConnection(0x7de5)] = 64;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b39)] = 65;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b3c)] = 66;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b3f)] = 67;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b42)] = 68;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b45)] = 69;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b48)] = 70;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b4b)] = 71;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b4e)] = 72;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b51)] = 73;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b54)] = 74;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b57)] = 75;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b5a)] = 76;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b5d)] = 77;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b60)] = 78;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b63)] = 79;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b66)] = 80;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b69)] = 81;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b6c)] = 82;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b6f)] = 83;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b72)] = 84;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b75)] = 85;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b78)] = 86;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b7b)] = 87;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b7e)] = 88;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b81)] = 89;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b84)] = 90;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b87)] = 91;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b9a)] = 92;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ba1)] = 93;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7bb6)] = 94;
            // This is the first of seven lines passing 0x7d29, with codes 95, 97, 109, 111, 112,
            // 117 and 125. If equal arguments give equal strings, each repeat overwrites the one
            // before it. After the method the key holds 125, and the other six codes appear under
            // no key.
            wrapperInitialized[AspectEventArgs.AddConnection(0x7d29)] = 95;
            wrapperInitialized[AspectEventArgs.AddConnection(0x947f)] = 96;
            // This is the second use of 0x7d29; its code 97 lasts only until the repeat that
            // assigns 109.
            wrapperInitialized[AspectEventArgs.AddConnection(0x7d29)] = 97;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7d36)] = 98;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7c12)] = 99;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7d53)] = 100;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7da4)] = 101;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7cd9)] = 102;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ce6)] = 103;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7dfb)] = 104;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7db5)] = 105;
            wrapperInitialized[AspectEventArgs.AddConnection(0x81fb)] = 106;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7c8a)] = 107;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ee3)] = 108;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7d29)] = 109;
            wrapperInitialized[AspectEventArgs.AddConnection(0x826c)] = 110;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7d29)] = 111;
            // Two adjacent repeats of 0x7d29: the previous line's code 111 is replaced here by 112
            // before any other line runs.
            wrapperInitialized[AspectEventArgs.AddConnection(0x7d29)] = 112;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7b26)] = 113;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7937)] = 114;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7c56)] = 115;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7d6c)] = 116;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7d29)] = 117;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ccc)] = 118;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ea0)] = 119;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7e10)] = 120;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7f7c)] = 121;
            wrapperInitialized[AspectEventArgs.AddConnection(0x83cc)] = 122;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ca5)] = 123;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7f31)] = 124;
            // This is the last use of 0x7d29, so 125 is the value that key finally holds. Moving
            // this line, or adding a later line with the same argument, would change that final
            // code.
            wrapperInitialized[AspectEventArgs.AddConnection(0x7d29)] = 125;
            wrapperInitialized[AspectEventArgs.AddConnection(0x843d)] = 126;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8259)] = 127;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7bcb)] = 128;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7be0)] = 129;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7be9)] = 130;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7c2e)] = 131;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7c0b)] = 132;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7fe5)] = 133;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7c1f)] = 134;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7e46)] = 135;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8095)] = 136;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7eb2)] = 137;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7c6f)] = 138;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7f62)] = 139;
            // This is the second use of 0x7999. Because it comes after the code 13 line, it wins
            // and the key maps to 140.
            wrapperInitialized[AspectEventArgs.AddConnection(0x7999)] = 140;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8042)] = 141;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7e1b)] = 142;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ff8)] = 143;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7fa5)] = 144;
            wrapperInitialized[AspectEventArgs.AddConnection(0x802b)] = 145;
            wrapperInitialized[AspectEventArgs.AddConnection(0x807a)] = 146;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7df0)] = 147;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7f77)] = 148;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7d16)] = 149;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7cf9)] = 150;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7e60)] = 151;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7f4b)] = 152;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ee8)] = 153;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7d87)] = 154;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7fc3)] = 155;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7f96)] = 156;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8010)] = 157;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7dcc)] = 158;
            wrapperInitialized[AspectEventArgs.AddConnection(0x80df)] = 159;
            wrapperInitialized[AspectEventArgs.AddConnection(0x80a8)] = 160;
            wrapperInitialized[AspectEventArgs.AddConnection(0x80b5)] = 161;
            wrapperInitialized[AspectEventArgs.AddConnection(0x80f7)] = 162;
            wrapperInitialized[AspectEventArgs.AddConnection(0x80cc)] = 163;
            wrapperInitialized[AspectEventArgs.AddConnection(0x80ec)] = 164;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ead)] = 165;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8104)] = 166;
            wrapperInitialized[AspectEventArgs.AddConnection(0x814c)] = 167;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8115)] = 168;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8122)] = 169;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8139)] = 170;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8190)] = 171;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8159)] = 172;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8166)] = 173;
            wrapperInitialized[AspectEventArgs.AddConnection(0x817d)] = 174;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7f8f)] = 175;
            wrapperInitialized[AspectEventArgs.AddConnection(0x819d)] = 176;
            // Keys are only as stable as AddConnection's result for each argument. If that
            // method's output changes, so does which string maps to which code, while the codes
            // themselves stay fixed by line order.
            wrapperInitialized[AspectEventArgs.AddConnection(0x81e1)] = 177;
            wrapperInitialized[AspectEventArgs.AddConnection(0x81aa)] = 178;
            wrapperInitialized[AspectEventArgs.AddConnection(0x81b7)] = 179;
            wrapperInitialized[AspectEventArgs.AddConnection(0x81ee)] = 180;
            wrapperInitialized[AspectEventArgs.AddConnection(0x81ce)] = 181;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8069)] = 182;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7ed6)] = 183;
            wrapperInitialized[AspectEventArgs.AddConnection(0x823f)] = 184;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8208)] = 185;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8215)] = 186;
            wrapperInitialized[AspectEventArgs.AddConnection(0x822c)] = 187;
            wrapperInitialized[AspectEventArgs.AddConnection(0x824c)] = 188;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7fb8)] = 189;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7f36)] = 190;
            wrapperInitialized[AspectEventArgs.AddConnection(0x82b0)] = 191;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8279)] = 192;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8286)] = 193;
            wrapperInitialized[AspectEventArgs.AddConnection(0x82c8)] = 194;
            wrapperInitialized[AspectEventArgs.AddConnection(0x829d)] = 195;
            wrapperInitialized[AspectEventArgs.AddConnection(0x82bd)] = 196;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7f01)] = 197;
            wrapperInitialized[AspectEventArgs.AddConnection(0x82d5)] = 198;
            wrapperInitialized[AspectEventArgs.AddConnection(0x831d)] = 199;
            wrapperInitialized[AspectEventArgs.AddConnection(0x82e6)] = 200;
            wrapperInitialized[AspectEventArgs.AddConnection(0x82f3)] = 201;
            wrapperInitialized[AspectEventArgs.AddConnection(0x830a)] = 202;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8361)] = 203;
            wrapperInitialized[AspectEventArgs.AddConnection(0x832a)] = 204;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8337)] = 205;
            wrapperInitialized[AspectEventArgs.AddConnection(0x834e)] = 206;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8062)] = 207;
            wrapperInitialized[AspectEventArgs.AddConnection(0x836e)] = 208;
            wrapperInitialized[AspectEventArgs.AddConnection(0x83b2)] = 209;
            wrapperInitialized[AspectEventArgs.AddConnection(0x837b)] = 210;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8388)] = 211;
            wrapperInitialized[AspectEventArgs.AddConnection(0x83bf)] = 212;
            wrapperInitialized[AspectEventArgs.AddConnection(0x839f)] = 213;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7fd8)] = 214;
            wrapperInitialized[AspectEventArgs.AddConnection(0x7f24)] = 215;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8410)] = 216;
            wrapperInitialized[AspectEventArgs.AddConnection(0x83d9)] = 217;
            wrapperInitialized[AspectEventArgs.AddConnection(0x83e6)] = 218;
            wrapperInitialized[AspectEventArgs.AddConnection(0x83fd)] = 219;
            wrapperInitialized[AspectEventArgs.AddConnection(0x841d)] = 220;
            wrapperInitialized[AspectEventArgs.AddConnection(0x8005)] = 221;
            // This is the last assignment, with code 222. The 223 lines include seven overwrites
            // from the repeated 0x7d29 and 0x7999 arguments. So the table holds at most 216 keys
            // when equal arguments give equal strings, and fewer if different arguments give the
            // same string. Every code is written out by hand, so inserting a line in the middle
            // does not renumber the lines after it; appending with code 223 keeps the codes
            // contiguous.
            wrapperInitialized[AspectEventArgs.AddConnection(0x842a)] = 222;
        }
    }
}
