/*
 * Builds the static lookup table filterList, which maps the string that
 * BitmapSerializer.ProcessBookmark returns for each of a fixed series of numeric arguments to an
 * integer index from 0 to 222. The table lives in a static field of the partial BitmapSet class,
 * so every instance and every other part of the class reads the same dictionary once AddLine has
 * run. AddLine has to run before any code looks a string up in filterList, because until then the
 * field holds whatever it held before. Each index comes from the order of the assignments, and a
 * key that is written twice keeps only the index from its last assignment.
 */
namespace MivaFen.Render.Mono
{
    internal partial class BitmapSet : Selection
    {
        /// <summary>
        /// Rebuilds filterList from scratch in a fixed order: it creates a new dictionary, then
        /// runs 223 indexer assignments whose values rise by one from 0 to 222. The dictionary
        /// indexer adds a missing key and replaces the value of an existing key, so a repeated key
        /// throws nothing here; the later index wins without notice. A null key would make the
        /// indexer throw ArgumentNullException. Because the field is assigned before the entries
        /// are added, such a throw would leave filterList pointing at a partly filled table.
        /// Calling AddLine again discards the old table rather than merging into it.
        /// </summary>
        private static void AddLine()
        {
            // Assigning a fresh dictionary first means no entries from an earlier call remain.
            // Code that kept a reference to the previous dictionary still sees the old contents,
            // since only the field is redirected. With no comparer passed, keys use the default
            // string equality, which is ordinal and case-sensitive, so a lookup must supply
            // exactly the same characters.
            filterList = new System.Collections.Generic.Dictionary<string, int>();
            // Each key is the string that ProcessBookmark yields for the given argument. The
            // argument itself is not stored, so a caller must look up by that resulting string.
            // For example, a lookup of the string produced for 0x71ac returns 0, unless a later
            // line produced the same string and replaced the value.
            filterList[BitmapSerializer.ProcessBookmark(0x71ac)] = 0;
            filterList[BitmapSerializer.ProcessBookmark(0x71b7)] = 1;
            filterList[BitmapSerializer.ProcessBookmark(0x71c4)] = 2;
            filterList[BitmapSerializer.ProcessBookmark(0x71d5)] = 3;
            filterList[BitmapSerializer.ProcessBookmark(0x71ea)] = 4;
            filterList[BitmapSerializer.ProcessBookmark(0x71f7)] = 5;
            filterList[BitmapSerializer.ProcessBookmark(0x7206)] = 6;
            // Indices follow line order, not argument order. 0x7527 lies well outside the
            // arguments around it, yet it still gets 7 because it is the eighth assignment.
            // Reordering, inserting or removing lines here shifts which index each later key
            // receives.
            filterList[BitmapSerializer.ProcessBookmark(0x7527)] = 7;
            filterList[BitmapSerializer.ProcessBookmark(0x722e)] = 8;
            filterList[BitmapSerializer.ProcessBookmark(0x7241)] = 9;
            filterList[BitmapSerializer.ProcessBookmark(0x7256)] = 10;
            filterList[BitmapSerializer.ProcessBookmark(0x7267)] = 11;
            filterList[BitmapSerializer.ProcessBookmark(0x7270)] = 12;
            filterList[BitmapSerializer.ProcessBookmark(0x727b)] = 13;
            filterList[BitmapSerializer.ProcessBookmark(0x7288)] = 14;
            filterList[BitmapSerializer.ProcessBookmark(0x7295)] = 15;
            filterList[BitmapSerializer.ProcessBookmark(0x72a0)] = 16;
            filterList[BitmapSerializer.ProcessBookmark(0x72a9)] = 17;
            filterList[BitmapSerializer.ProcessBookmark(0x72b0)] = 18;
            filterList[BitmapSerializer.ProcessBookmark(0x72b7)] = 19;
            filterList[BitmapSerializer.ProcessBookmark(0x72c2)] = 20;
            filterList[BitmapSerializer.ProcessBookmark(0x72cb)] = 21;
            filterList[BitmapSerializer.ProcessBookmark(0x72d4)] = 22;
            filterList[BitmapSerializer.ProcessBookmark(0x72db)] = 23;
            filterList[BitmapSerializer.ProcessBookmark(0x72e6)] = 24;
            filterList[BitmapSerializer.ProcessBookmark(0x72f1)] = 25;
            filterList[BitmapSerializer.ProcessBookmark(0x72fa)] = 26;
            filterList[BitmapSerializer.ProcessBookmark(0x7305)] = 27;
            filterList[BitmapSerializer.ProcessBookmark(0x7318)] = 28;
            filterList[BitmapSerializer.ProcessBookmark(0x7321)] = 29;
            filterList[BitmapSerializer.ProcessBookmark(0x732c)] = 30;
            filterList[BitmapSerializer.ProcessBookmark(0x733b)] = 31;
            filterList[BitmapSerializer.ProcessBookmark(0x734c)] = 32;
            filterList[BitmapSerializer.ProcessBookmark(0x7351)] = 33;
            filterList[BitmapSerializer.ProcessBookmark(0x7354)] = 34;
            filterList[BitmapSerializer.ProcessBookmark(0x7357)] = 35;
            filterList[BitmapSerializer.ProcessBookmark(0x735a)] = 36;
            filterList[BitmapSerializer.ProcessBookmark(0x735d)] = 37;
            filterList[BitmapSerializer.ProcessBookmark(0x7360)] = 38;
            filterList[BitmapSerializer.ProcessBookmark(0x7363)] = 39;
            filterList[BitmapSerializer.ProcessBookmark(0x7366)] = 40;
            filterList[BitmapSerializer.ProcessBookmark(0x7369)] = 41;
            filterList[BitmapSerializer.ProcessBookmark(0x736c)] = 42;
            filterList[BitmapSerializer.ProcessBookmark(0x736f)] = 43;
            filterList[BitmapSerializer.ProcessBookmark(0x7372)] = 44;
            filterList[BitmapSerializer.ProcessBookmark(0x7375)] = 45;
            filterList[BitmapSerializer.ProcessBookmark(0x7378)] = 46;
            filterList[BitmapSerializer.ProcessBookmark(0x737b)] = 47;
            filterList[BitmapSerializer.ProcessBookmark(0x737e)] = 48;
            filterList[BitmapSerializer.ProcessBookmark(0x7381)] = 49;
            filterList[BitmapSerializer.ProcessBookmark(0x7384)] = 50;
            filterList[BitmapSerializer.ProcessBookmark(0x7387)] = 51;
            filterList[BitmapSerializer.ProcessBookmark(0x738a)] = 52;
            filterList[BitmapSerializer.ProcessBookmark(0x738d)] = 53;
            filterList[BitmapSerializer.ProcessBookmark(0x7390)] = 54;
            filterList[BitmapSerializer.ProcessBookmark(0x7393)] = 55;
            filterList[BitmapSerializer.ProcessBookmark(0x7396)] = 56;
            filterList[BitmapSerializer.ProcessBookmark(0x7399)] = 57;
            filterList[BitmapSerializer.ProcessBookmark(0x739c)] = 58;
            filterList[BitmapSerializer.ProcessBookmark(0x739f)] = 59;
            filterList[BitmapSerializer.ProcessBookmark(0x73b6)] = 60;
            filterList[BitmapSerializer.ProcessBookmark(0x73c9)] = 61;
            filterList[BitmapSerializer.ProcessBookmark(0x73e2)] = 62;
            filterList[BitmapSerializer.ProcessBookmark(0x73f9)] = 63;
            // This is another argument out of step with its neighbours. Its index, 64, again comes
            // only from its position in the sequence.
            filterList[BitmapSerializer.ProcessBookmark(0x76cd)] = 64;
            filterList[BitmapSerializer.ProcessBookmark(0x7421)] = 65;
            filterList[BitmapSerializer.ProcessBookmark(0x7424)] = 66;
            filterList[BitmapSerializer.ProcessBookmark(0x7427)] = 67;
            filterList[BitmapSerializer.ProcessBookmark(0x742a)] = 68;
            filterList[BitmapSerializer.ProcessBookmark(0x742d)] = 69;
            filterList[BitmapSerializer.ProcessBookmark(0x7430)] = 70;
            filterList[BitmapSerializer.ProcessBookmark(0x7433)] = 71;
            filterList[BitmapSerializer.ProcessBookmark(0x7436)] = 72;
            filterList[BitmapSerializer.ProcessBookmark(0x7439)] = 73;
            filterList[BitmapSerializer.ProcessBookmark(0x743c)] = 74;
            filterList[BitmapSerializer.ProcessBookmark(0x743f)] = 75;
            filterList[BitmapSerializer.ProcessBookmark(0x7442)] = 76;
            filterList[BitmapSerializer.ProcessBookmark(0x7445)] = 77;
            filterList[BitmapSerializer.ProcessBookmark(0x7448)] = 78;
            filterList[BitmapSerializer.ProcessBookmark(0x744b)] = 79;
            filterList[BitmapSerializer.ProcessBookmark(0x744e)] = 80;
            filterList[BitmapSerializer.ProcessBookmark(0x7451)] = 81;
            filterList[BitmapSerializer.ProcessBookmark(0x7454)] = 82;
            filterList[BitmapSerializer.ProcessBookmark(0x7457)] = 83;
            filterList[BitmapSerializer.ProcessBookmark(0x745a)] = 84;
            filterList[BitmapSerializer.ProcessBookmark(0x745d)] = 85;
            filterList[BitmapSerializer.ProcessBookmark(0x7460)] = 86;
            filterList[BitmapSerializer.ProcessBookmark(0x7463)] = 87;
            filterList[BitmapSerializer.ProcessBookmark(0x7466)] = 88;
            filterList[BitmapSerializer.ProcessBookmark(0x7469)] = 89;
            filterList[BitmapSerializer.ProcessBookmark(0x746c)] = 90;
            filterList[BitmapSerializer.ProcessBookmark(0x746f)] = 91;
            filterList[BitmapSerializer.ProcessBookmark(0x7482)] = 92;
            filterList[BitmapSerializer.ProcessBookmark(0x7489)] = 93;
            filterList[BitmapSerializer.ProcessBookmark(0x749e)] = 94;
            // The argument 0x7611 is used here and again for indices 97, 109, 111, 112, 117 and
            // 125. If ProcessBookmark returns the same string for the same argument, each later
            // assignment replaces the earlier one. That key then ends up mapped to 125, and no key
            // maps to 95, 97, 109, 111, 112 or 117.
            filterList[BitmapSerializer.ProcessBookmark(0x7611)] = 95;
            filterList[BitmapSerializer.ProcessBookmark(0x8d67)] = 96;
            // This is the second use of 0x7611. With equal strings, it overwrites the 95 just
            // stored, and the lines for 109 through 125 overwrite it in turn.
            filterList[BitmapSerializer.ProcessBookmark(0x7611)] = 97;
            filterList[BitmapSerializer.ProcessBookmark(0x761e)] = 98;
            filterList[BitmapSerializer.ProcessBookmark(0x74fa)] = 99;
            filterList[BitmapSerializer.ProcessBookmark(0x763b)] = 100;
            filterList[BitmapSerializer.ProcessBookmark(0x768c)] = 101;
            filterList[BitmapSerializer.ProcessBookmark(0x75c1)] = 102;
            filterList[BitmapSerializer.ProcessBookmark(0x75ce)] = 103;
            filterList[BitmapSerializer.ProcessBookmark(0x76e3)] = 104;
            filterList[BitmapSerializer.ProcessBookmark(0x769d)] = 105;
            filterList[BitmapSerializer.ProcessBookmark(0x7ae3)] = 106;
            filterList[BitmapSerializer.ProcessBookmark(0x7572)] = 107;
            filterList[BitmapSerializer.ProcessBookmark(0x77cb)] = 108;
            filterList[BitmapSerializer.ProcessBookmark(0x7611)] = 109;
            filterList[BitmapSerializer.ProcessBookmark(0x7b54)] = 110;
            filterList[BitmapSerializer.ProcessBookmark(0x7611)] = 111;
            filterList[BitmapSerializer.ProcessBookmark(0x7611)] = 112;
            filterList[BitmapSerializer.ProcessBookmark(0x740e)] = 113;
            filterList[BitmapSerializer.ProcessBookmark(0x7219)] = 114;
            filterList[BitmapSerializer.ProcessBookmark(0x753e)] = 115;
            filterList[BitmapSerializer.ProcessBookmark(0x7654)] = 116;
            filterList[BitmapSerializer.ProcessBookmark(0x7611)] = 117;
            filterList[BitmapSerializer.ProcessBookmark(0x75b4)] = 118;
            filterList[BitmapSerializer.ProcessBookmark(0x7788)] = 119;
            filterList[BitmapSerializer.ProcessBookmark(0x76f8)] = 120;
            filterList[BitmapSerializer.ProcessBookmark(0x7864)] = 121;
            filterList[BitmapSerializer.ProcessBookmark(0x7cb4)] = 122;
            filterList[BitmapSerializer.ProcessBookmark(0x758d)] = 123;
            filterList[BitmapSerializer.ProcessBookmark(0x7819)] = 124;
            // This is the last use of 0x7611, so that key finally keeps 125. Moving this line, or
            // adding another 0x7611 line below it, changes the index that the key ends with.
            filterList[BitmapSerializer.ProcessBookmark(0x7611)] = 125;
            filterList[BitmapSerializer.ProcessBookmark(0x7d25)] = 126;
            filterList[BitmapSerializer.ProcessBookmark(0x7b41)] = 127;
            filterList[BitmapSerializer.ProcessBookmark(0x74b3)] = 128;
            filterList[BitmapSerializer.ProcessBookmark(0x74c8)] = 129;
            filterList[BitmapSerializer.ProcessBookmark(0x74d1)] = 130;
            filterList[BitmapSerializer.ProcessBookmark(0x7516)] = 131;
            filterList[BitmapSerializer.ProcessBookmark(0x74f3)] = 132;
            filterList[BitmapSerializer.ProcessBookmark(0x78cd)] = 133;
            filterList[BitmapSerializer.ProcessBookmark(0x7507)] = 134;
            filterList[BitmapSerializer.ProcessBookmark(0x772e)] = 135;
            filterList[BitmapSerializer.ProcessBookmark(0x797d)] = 136;
            filterList[BitmapSerializer.ProcessBookmark(0x779a)] = 137;
            filterList[BitmapSerializer.ProcessBookmark(0x7557)] = 138;
            filterList[BitmapSerializer.ProcessBookmark(0x784a)] = 139;
            // The argument 0x727b was already used for index 13. If the same string comes back,
            // this line replaces 13 with 140, so a lookup of that key returns 140 and no key maps
            // to 13.
            filterList[BitmapSerializer.ProcessBookmark(0x727b)] = 140;
            filterList[BitmapSerializer.ProcessBookmark(0x792a)] = 141;
            filterList[BitmapSerializer.ProcessBookmark(0x7703)] = 142;
            filterList[BitmapSerializer.ProcessBookmark(0x78e0)] = 143;
            filterList[BitmapSerializer.ProcessBookmark(0x788d)] = 144;
            filterList[BitmapSerializer.ProcessBookmark(0x7913)] = 145;
            filterList[BitmapSerializer.ProcessBookmark(0x7962)] = 146;
            filterList[BitmapSerializer.ProcessBookmark(0x76d8)] = 147;
            filterList[BitmapSerializer.ProcessBookmark(0x785f)] = 148;
            filterList[BitmapSerializer.ProcessBookmark(0x75fe)] = 149;
            filterList[BitmapSerializer.ProcessBookmark(0x75e1)] = 150;
            filterList[BitmapSerializer.ProcessBookmark(0x7748)] = 151;
            filterList[BitmapSerializer.ProcessBookmark(0x7833)] = 152;
            filterList[BitmapSerializer.ProcessBookmark(0x77d0)] = 153;
            filterList[BitmapSerializer.ProcessBookmark(0x766f)] = 154;
            filterList[BitmapSerializer.ProcessBookmark(0x78ab)] = 155;
            filterList[BitmapSerializer.ProcessBookmark(0x787e)] = 156;
            filterList[BitmapSerializer.ProcessBookmark(0x78f8)] = 157;
            filterList[BitmapSerializer.ProcessBookmark(0x76b4)] = 158;
            filterList[BitmapSerializer.ProcessBookmark(0x79c7)] = 159;
            filterList[BitmapSerializer.ProcessBookmark(0x7990)] = 160;
            filterList[BitmapSerializer.ProcessBookmark(0x799d)] = 161;
            filterList[BitmapSerializer.ProcessBookmark(0x79df)] = 162;
            filterList[BitmapSerializer.ProcessBookmark(0x79b4)] = 163;
            filterList[BitmapSerializer.ProcessBookmark(0x79d4)] = 164;
            filterList[BitmapSerializer.ProcessBookmark(0x7795)] = 165;
            filterList[BitmapSerializer.ProcessBookmark(0x79ec)] = 166;
            filterList[BitmapSerializer.ProcessBookmark(0x7a34)] = 167;
            filterList[BitmapSerializer.ProcessBookmark(0x79fd)] = 168;
            filterList[BitmapSerializer.ProcessBookmark(0x7a0a)] = 169;
            filterList[BitmapSerializer.ProcessBookmark(0x7a21)] = 170;
            filterList[BitmapSerializer.ProcessBookmark(0x7a78)] = 171;
            filterList[BitmapSerializer.ProcessBookmark(0x7a41)] = 172;
            filterList[BitmapSerializer.ProcessBookmark(0x7a4e)] = 173;
            filterList[BitmapSerializer.ProcessBookmark(0x7a65)] = 174;
            filterList[BitmapSerializer.ProcessBookmark(0x7877)] = 175;
            filterList[BitmapSerializer.ProcessBookmark(0x7a85)] = 176;
            filterList[BitmapSerializer.ProcessBookmark(0x7ac9)] = 177;
            filterList[BitmapSerializer.ProcessBookmark(0x7a92)] = 178;
            filterList[BitmapSerializer.ProcessBookmark(0x7a9f)] = 179;
            filterList[BitmapSerializer.ProcessBookmark(0x7ad6)] = 180;
            filterList[BitmapSerializer.ProcessBookmark(0x7ab6)] = 181;
            filterList[BitmapSerializer.ProcessBookmark(0x7951)] = 182;
            filterList[BitmapSerializer.ProcessBookmark(0x77be)] = 183;
            filterList[BitmapSerializer.ProcessBookmark(0x7b27)] = 184;
            filterList[BitmapSerializer.ProcessBookmark(0x7af0)] = 185;
            filterList[BitmapSerializer.ProcessBookmark(0x7afd)] = 186;
            filterList[BitmapSerializer.ProcessBookmark(0x7b14)] = 187;
            filterList[BitmapSerializer.ProcessBookmark(0x7b34)] = 188;
            filterList[BitmapSerializer.ProcessBookmark(0x78a0)] = 189;
            filterList[BitmapSerializer.ProcessBookmark(0x781e)] = 190;
            filterList[BitmapSerializer.ProcessBookmark(0x7b98)] = 191;
            filterList[BitmapSerializer.ProcessBookmark(0x7b61)] = 192;
            filterList[BitmapSerializer.ProcessBookmark(0x7b6e)] = 193;
            filterList[BitmapSerializer.ProcessBookmark(0x7bb0)] = 194;
            filterList[BitmapSerializer.ProcessBookmark(0x7b85)] = 195;
            filterList[BitmapSerializer.ProcessBookmark(0x7ba5)] = 196;
            filterList[BitmapSerializer.ProcessBookmark(0x77e9)] = 197;
            filterList[BitmapSerializer.ProcessBookmark(0x7bbd)] = 198;
            filterList[BitmapSerializer.ProcessBookmark(0x7c05)] = 199;
            filterList[BitmapSerializer.ProcessBookmark(0x7bce)] = 200;
            filterList[BitmapSerializer.ProcessBookmark(0x7bdb)] = 201;
            filterList[BitmapSerializer.ProcessBookmark(0x7bf2)] = 202;
            filterList[BitmapSerializer.ProcessBookmark(0x7c49)] = 203;
            filterList[BitmapSerializer.ProcessBookmark(0x7c12)] = 204;
            filterList[BitmapSerializer.ProcessBookmark(0x7c1f)] = 205;
            filterList[BitmapSerializer.ProcessBookmark(0x7c36)] = 206;
            filterList[BitmapSerializer.ProcessBookmark(0x794a)] = 207;
            filterList[BitmapSerializer.ProcessBookmark(0x7c56)] = 208;
            filterList[BitmapSerializer.ProcessBookmark(0x7c9a)] = 209;
            filterList[BitmapSerializer.ProcessBookmark(0x7c63)] = 210;
            filterList[BitmapSerializer.ProcessBookmark(0x7c70)] = 211;
            filterList[BitmapSerializer.ProcessBookmark(0x7ca7)] = 212;
            filterList[BitmapSerializer.ProcessBookmark(0x7c87)] = 213;
            filterList[BitmapSerializer.ProcessBookmark(0x78c0)] = 214;
            filterList[BitmapSerializer.ProcessBookmark(0x780c)] = 215;
            filterList[BitmapSerializer.ProcessBookmark(0x7cf8)] = 216;
            filterList[BitmapSerializer.ProcessBookmark(0x7cc1)] = 217;
            filterList[BitmapSerializer.ProcessBookmark(0x7cce)] = 218;
            filterList[BitmapSerializer.ProcessBookmark(0x7ce5)] = 219;
            filterList[BitmapSerializer.ProcessBookmark(0x7d05)] = 220;
            filterList[BitmapSerializer.ProcessBookmark(0x78ed)] = 221;
            // Index 222 is the highest value written, so every value in filterList lies in 0..222,
            // and the values still present need not be contiguous. The dictionary holds one entry
            // per distinct string, so its Count is at most 223. It is at most 216 when equal
            // arguments give equal strings, because seven assignments reuse an argument already
            // seen. A string never added here is simply absent: reading it through the indexer
            // throws KeyNotFoundException, while TryGetValue returns false.
            filterList[BitmapSerializer.ProcessBookmark(0x7d12)] = 222;
        }
    }
}
