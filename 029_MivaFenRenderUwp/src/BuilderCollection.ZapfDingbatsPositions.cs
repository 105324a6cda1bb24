/*
 * Builds a static lookup from glyph-name strings to integer positions, filled in one pass by a
 * private initializer. Most positions are reached by two names: an "a"-prefixed name such as "a10"
 * and a standard PostScript glyph name such as "A". Either spelling yields the same number, 33 in
 * that case. The field stays null until the initializer runs, and each call builds a new
 * dictionary and swaps the reference, dropping earlier contents. Entries go in through Add, which
 * rejects a repeated key, except for a few keys that are later reassigned through the indexer,
 * where the last write decides the value.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Keeps the name-to-position table as static state shared across the whole type. No instance
    /// member here reads or writes it, so every instance sees the same table once it is built.
    /// </summary>
    internal class BuilderCollection : ToolboxFactory
    {
        /// <summary>
        /// Null until DisableStub runs, so a lookup before that throws NullReferenceException. Keys
        /// use the default case-sensitive ordinal string comparer. That keeps "A" and "a", "OE" and
        /// "oe", and "Eth" and "eth" as distinct entries with different values. A lookup of a name
        /// not in the table throws KeyNotFoundException through the indexer, so callers that may
        /// pass unknown names need TryGetValue.
        /// </summary>
        static Dictionary<string, int> parentSyncObject = null;

        /// <summary>
        /// Fills the table in a fixed order, and the order matters for keys written more than once,
        /// where the last write wins. Add throws ArgumentException when its key is already present.
        /// Adding a name that already appears above would therefore stop the method partway and
        /// leave the field pointing at a half-filled dictionary. To change an existing name's
        /// value, use the indexer, as the later "bullet" and "hyphen" lines do.
        /// </summary>
        private static void DisableStub()
        {
            // The new dictionary is stored in the field before any entry is added, so other code
            // can see it while it is still being filled. A second call discards the previous table
            // rather than merging into it.
            parentSyncObject = new Dictionary<string, int>();
            // "space" stands alone at 0 with no "a" partner. From 1 onward the entries mostly come
            // in pairs, with the "a"-prefixed name first and the standard name second, both with
            // the same value.
            parentSyncObject.Add("space", 0);
            // The digits in the "a" names do not follow the value: "a1" maps to 1, but "a202" maps
            // to 3 and "a119" to 7. The value must always be looked up and can never be computed
            // from the name.
            parentSyncObject.Add("a1", 1);
            parentSyncObject.Add("exclam", 1);
            parentSyncObject.Add("a2", 2);
            parentSyncObject.Add("quotedbl", 2);
            parentSyncObject.Add("a202", 3);
            parentSyncObject.Add("numbersign", 3);
            parentSyncObject.Add("a3", 4);
            parentSyncObject.Add("dollar", 4);
            parentSyncObject.Add("a4", 5);
            parentSyncObject.Add("percent", 5);
            parentSyncObject.Add("a5", 6);
            parentSyncObject.Add("ampersand", 6);
            parentSyncObject.Add("a119", 7);
            parentSyncObject.Add("quotesingle", 7);
            parentSyncObject.Add("a118", 8);
            parentSyncObject.Add("parenleft", 8);
            parentSyncObject.Add("a117", 9);
            parentSyncObject.Add("parenright", 9);
            parentSyncObject.Add("a11", 10);
            parentSyncObject.Add("asterisk", 10);
            parentSyncObject.Add("a12", 11);
            parentSyncObject.Add("plus", 11);
            parentSyncObject.Add("a13", 12);
            parentSyncObject.Add("comma", 12);
            parentSyncObject.Add("a14", 13);
            // This value does not last: the indexer assignment further down sets "hyphen" to 141.
            // After initialization a lookup of "hyphen" returns 141, while "a14" still returns 13.
            parentSyncObject.Add("hyphen", 13);
            parentSyncObject.Add("a15", 14);
            parentSyncObject.Add("period", 14);
            parentSyncObject.Add("a16", 15);
            parentSyncObject.Add("slash", 15);
            parentSyncObject.Add("a105", 16);
            parentSyncObject.Add("zero", 16);
            parentSyncObject.Add("a17", 17);
            parentSyncObject.Add("one", 17);
            parentSyncObject.Add("a18", 18);
            parentSyncObject.Add("two", 18);
            parentSyncObject.Add("a19", 19);
            parentSyncObject.Add("three", 19);
            parentSyncObject.Add("a20", 20);
            parentSyncObject.Add("four", 20);
            parentSyncObject.Add("a21", 21);
            parentSyncObject.Add("five", 21);
            parentSyncObject.Add("a22", 22);
            parentSyncObject.Add("six", 22);
            parentSyncObject.Add("a23", 23);
            parentSyncObject.Add("seven", 23);
            parentSyncObject.Add("a24", 24);
            parentSyncObject.Add("eight", 24);
            parentSyncObject.Add("a25", 25);
            parentSyncObject.Add("nine", 25);
            parentSyncObject.Add("a26", 26);
            parentSyncObject.Add("colon", 26);
            parentSyncObject.Add("a27", 27);
            parentSyncObject.Add("semicolon", 27);
            parentSyncObject.Add("a28", 28);
            parentSyncObject.Add("less", 28);
            parentSyncObject.Add("a6", 29);
            parentSyncObject.Add("equal", 29);
            parentSyncObject.Add("a7", 30);
            parentSyncObject.Add("greater", 30);
            parentSyncObject.Add("a8", 31);
            parentSyncObject.Add("question", 31);
            parentSyncObject.Add("a9", 32);
            parentSyncObject.Add("at", 32);
            parentSyncObject.Add("a10", 33);
            // Uppercase single-letter names run from "A" at 33 to "Z" at 58. A lookup of "a10" and
            // a lookup of "A" both give 33, so the table cannot be reversed one-to-one: value 33
            // has two names.
            parentSyncObject.Add("A", 33);
            parentSyncObject.Add("a29", 34);
            parentSyncObject.Add("B", 34);
            parentSyncObject.Add("a30", 35);
            parentSyncObject.Add("C", 35);
            parentSyncObject.Add("a31", 36);
            parentSyncObject.Add("D", 36);
            parentSyncObject.Add("a32", 37);
            parentSyncObject.Add("E", 37);
            parentSyncObject.Add("a33", 38);
            parentSyncObject.Add("F", 38);
            parentSyncObject.Add("a34", 39);
            parentSyncObject.Add("G", 39);
            parentSyncObject.Add("a35", 40);
            parentSyncObject.Add("H", 40);
            parentSyncObject.Add("a36", 41);
            parentSyncObject.Add("I", 41);
            parentSyncObject.Add("a37", 42);
            parentSyncObject.Add("J", 42);
            parentSyncObject.Add("a38", 43);
            parentSyncObject.Add("K", 43);
            parentSyncObject.Add("a39", 44);
            parentSyncObject.Add("L", 44);
            parentSyncObject.Add("a40", 45);
            parentSyncObject.Add("M", 45);
            parentSyncObject.Add("a41", 46);
            parentSyncObject.Add("N", 46);
            parentSyncObject.Add("a42", 47);
            parentSyncObject.Add("O", 47);
            parentSyncObject.Add("a43", 48);
            parentSyncObject.Add("P", 48);
            parentSyncObject.Add("a44", 49);
            parentSyncObject.Add("Q", 49);
            parentSyncObject.Add("a45", 50);
            parentSyncObject.Add("R", 50);
            parentSyncObject.Add("a46", 51);
            parentSyncObject.Add("S", 51);
            parentSyncObject.Add("a47", 52);
            parentSyncObject.Add("T", 52);
            parentSyncObject.Add("a48", 53);
            parentSyncObject.Add("U", 53);
            parentSyncObject.Add("a49", 54);
            parentSyncObject.Add("V", 54);
            parentSyncObject.Add("a50", 55);
            parentSyncObject.Add("W", 55);
            parentSyncObject.Add("a51", 56);
            parentSyncObject.Add("X", 56);
            parentSyncObject.Add("a52", 57);
            parentSyncObject.Add("Y", 57);
            parentSyncObject.Add("a53", 58);
            parentSyncObject.Add("Z", 58);
            parentSyncObject.Add("a54", 59);
            parentSyncObject.Add("bracketleft", 59);
            parentSyncObject.Add("a55", 60);
            parentSyncObject.Add("backslash", 60);
            parentSyncObject.Add("a56", 61);
            parentSyncObject.Add("bracketright", 61);
            parentSyncObject.Add("a57", 62);
            parentSyncObject.Add("asciicircum", 62);
            parentSyncObject.Add("a58", 63);
            parentSyncObject.Add("underscore", 63);
            parentSyncObject.Add("a59", 64);
            parentSyncObject.Add("grave", 64);
            parentSyncObject.Add("a60", 65);
            // The single-letter key "a" at 65 is a separate string from every "a"-plus-digits name
            // such as "a60". The lowercase letters run from here to "z" at 90 with no collision.
            parentSyncObject.Add("a", 65);
            parentSyncObject.Add("a61", 66);
            parentSyncObject.Add("b", 66);
            parentSyncObject.Add("a62", 67);
            parentSyncObject.Add("c", 67);
            parentSyncObject.Add("a63", 68);
            parentSyncObject.Add("d", 68);
            parentSyncObject.Add("a64", 69);
            parentSyncObject.Add("e", 69);
            parentSyncObject.Add("a65", 70);
            parentSyncObject.Add("f", 70);
            parentSyncObject.Add("a66", 71);
            parentSyncObject.Add("g", 71);
            parentSyncObject.Add("a67", 72);
            parentSyncObject.Add("h", 72);
            parentSyncObject.Add("a68", 73);
            parentSyncObject.Add("i", 73);
            parentSyncObject.Add("a69", 74);
            parentSyncObject.Add("j", 74);
            parentSyncObject.Add("a70", 75);
            parentSyncObject.Add("k", 75);
            parentSyncObject.Add("a71", 76);
            parentSyncObject.Add("l", 76);
            parentSyncObject.Add("a72", 77);
            parentSyncObject.Add("m", 77);
            parentSyncObject.Add("a73", 78);
            parentSyncObject.Add("n", 78);
            parentSyncObject.Add("a74", 79);
            parentSyncObject.Add("o", 79);
            parentSyncObject.Add("a203", 80);
            parentSyncObject.Add("p", 80);
            parentSyncObject.Add("a75", 81);
            parentSyncObject.Add("q", 81);
            parentSyncObject.Add("a204", 82);
            parentSyncObject.Add("r", 82);
            parentSyncObject.Add("a76", 83);
            parentSyncObject.Add("s", 83);
            parentSyncObject.Add("a77", 84);
            parentSyncObject.Add("t", 84);
            parentSyncObject.Add("a78", 85);
            parentSyncObject.Add("u", 85);
            parentSyncObject.Add("a79", 86);
            parentSyncObject.Add("v", 86);
            parentSyncObject.Add("a81", 87);
            parentSyncObject.Add("w", 87);
            parentSyncObject.Add("a82", 88);
            parentSyncObject.Add("x", 88);
            parentSyncObject.Add("a83", 89);
            parentSyncObject.Add("y", 89);
            parentSyncObject.Add("a84", 90);
            parentSyncObject.Add("z", 90);
            parentSyncObject.Add("a97", 91);
            parentSyncObject.Add("braceleft", 91);
            parentSyncObject.Add("a98", 92);
            parentSyncObject.Add("bar", 92);
            parentSyncObject.Add("a99", 93);
            parentSyncObject.Add("braceright", 93);
            parentSyncObject.Add("a100", 94);
            parentSyncObject.Add("asciitilde", 94);
            // "bullet" enters with 95 and no "a" partner. The indexer writes below move it to 97,
            // 109, 111, 112, 117 and finally 125, and only 125 is kept. As a result, no key at all
            // maps to 95, 111, 112 or 117 once the method finishes.
            parentSyncObject.Add("bullet", 95);
            parentSyncObject.Add("a89", 96);
            parentSyncObject.Add("Euro", 96);
            parentSyncObject.Add("a90", 97);
            // Uses the indexer rather than Add because "bullet" is already present, and Add here
            // would throw ArgumentException. The 97 set now is overwritten again below, leaving 97
            // reachable only through "a90".
            parentSyncObject["bullet"] = 97;
            parentSyncObject.Add("a93", 98);
            parentSyncObject.Add("quotesinglbase", 98);
            parentSyncObject.Add("a94", 99);
            parentSyncObject.Add("florin", 99);
            parentSyncObject.Add("a91", 100);
            parentSyncObject.Add("quotedblbase", 100);
            parentSyncObject.Add("a92", 101);
            parentSyncObject.Add("ellipsis", 101);
            parentSyncObject.Add("a205", 102);
            parentSyncObject.Add("dagger", 102);
            parentSyncObject.Add("a85", 103);
            parentSyncObject.Add("daggerdbl", 103);
            parentSyncObject.Add("a206", 104);
            parentSyncObject.Add("circumflex", 104);
            parentSyncObject.Add("a86", 105);
            parentSyncObject.Add("perthousand", 105);
            parentSyncObject.Add("a87", 106);
            parentSyncObject.Add("Scaron", 106);
            parentSyncObject.Add("a88", 107);
            parentSyncObject.Add("guilsinglleft", 107);
            parentSyncObject.Add("a95", 108);
            parentSyncObject.Add("OE", 108);
            parentSyncObject.Add("a96", 109);
            // Another overwrite of "bullet". Value 109 stays reachable through "a96" alone once
            // "bullet" moves on.
            parentSyncObject["bullet"] = 109;
            // From here up to 127, entries are single standard names with no "a" partner, so each
            // of these values has exactly one key.
            parentSyncObject.Add("Zcaron", 110);
            // Two writes to the same key in a row: the first is replaced at once, so after these
            // two lines "bullet" holds 112. The values 111 and 112 end with no key.
            parentSyncObject["bullet"] = 111;
            parentSyncObject["bullet"] = 112;
            parentSyncObject.Add("quoteleft", 113);
            parentSyncObject.Add("quoteright", 114);
            parentSyncObject.Add("quotedblleft", 115);
            parentSyncObject.Add("quotedblright", 116);
            // "bullet" moves to 117, which is later abandoned as well, so 117 ends with no key.
            parentSyncObject["bullet"] = 117;
            parentSyncObject.Add("endash", 118);
            parentSyncObject.Add("emdash", 119);
            parentSyncObject.Add("tilde", 120);
            parentSyncObject.Add("trademark", 121);
            parentSyncObject.Add("scaron", 122);
            parentSyncObject.Add("guilsinglright", 123);
            parentSyncObject.Add("oe", 124);
            // Final write to "bullet". After initialization a lookup returns 125, a value no other
            // key shares.
            parentSyncObject["bullet"] = 125;
            parentSyncObject.Add("zcaron", 126);
            parentSyncObject.Add("Ydieresis", 127);
            // Value 128 is skipped: "Ydieresis" ends at 127 and the pairs resume here at 129, so
            // no key maps to 128. A reverse search for 128 finds nothing.
            parentSyncObject.Add("a101", 129);
            parentSyncObject.Add("exclamdown", 129);
            parentSyncObject.Add("a102", 130);
            parentSyncObject.Add("cent", 130);
            parentSyncObject.Add("a103", 131);
            parentSyncObject.Add("sterling", 131);
            parentSyncObject.Add("a104", 132);
            parentSyncObject.Add("currency", 132);
            parentSyncObject.Add("a106", 133);
            parentSyncObject.Add("yen", 133);
            parentSyncObject.Add("a107", 134);
            parentSyncObject.Add("brokenbar", 134);
            parentSyncObject.Add("a108", 135);
            parentSyncObject.Add("section", 135);
            parentSyncObject.Add("a112", 136);
            parentSyncObject.Add("dieresis", 136);
            parentSyncObject.Add("a111", 137);
            parentSyncObject.Add("copyright", 137);
            parentSyncObject.Add("a110", 138);
            parentSyncObject.Add("ordfeminine", 138);
            parentSyncObject.Add("a109", 139);
            parentSyncObject.Add("guillemotleft", 139);
            parentSyncObject.Add("a120", 140);
            parentSyncObject.Add("logicalnot", 140);
            parentSyncObject.Add("a121", 141);
            // Reassigns the existing "hyphen" key instead of adding a new name for 141. Its
            // earlier value 13 is lost, so 13 is now reached only through "a14", and 141 through
            // both "a121" and "hyphen".
            parentSyncObject["hyphen"] = 141;
            parentSyncObject.Add("a122", 142);
            parentSyncObject.Add("registered", 142);
            parentSyncObject.Add("a123", 143);
            parentSyncObject.Add("macron", 143);
            parentSyncObject.Add("a124", 144);
            parentSyncObject.Add("degree", 144);
            parentSyncObject.Add("a125", 145);
            parentSyncObject.Add("plusminus", 145);
            parentSyncObject.Add("a126", 146);
            parentSyncObject.Add("twosuperior", 146);
            parentSyncObject.Add("a127", 147);
            parentSyncObject.Add("threesuperior", 147);
            parentSyncObject.Add("a128", 148);
            parentSyncObject.Add("acute", 148);
            parentSyncObject.Add("a129", 149);
            parentSyncObject.Add("mu", 149);
            parentSyncObject.Add("a130", 150);
            parentSyncObject.Add("paragraph", 150);
            parentSyncObject.Add("a131", 151);
            parentSyncObject.Add("periodcentered", 151);
            parentSyncObject.Add("a132", 152);
            parentSyncObject.Add("cedilla", 152);
            parentSyncObject.Add("a133", 153);
            parentSyncObject.Add("onesuperior", 153);
            parentSyncObject.Add("a134", 154);
            parentSyncObject.Add("ordmasculine", 154);
            parentSyncObject.Add("a135", 155);
            parentSyncObject.Add("guillemotright", 155);
            parentSyncObject.Add("a136", 156);
            parentSyncObject.Add("onequarter", 156);
            parentSyncObject.Add("a137", 157);
            parentSyncObject.Add("onehalf", 157);
            parentSyncObject.Add("a138", 158);
            parentSyncObject.Add("threequarters", 158);
            parentSyncObject.Add("a139", 159);
            parentSyncObject.Add("questiondown", 159);
            // The pairs continue through the accented letters up to 221, each "a" name sharing its
            // value with one standard name.
            parentSyncObject.Add("a140", 160);
            parentSyncObject.Add("Agrave", 160);
            parentSyncObject.Add("a142", 161);
            parentSyncObject.Add("Acircumflex", 161);
            parentSyncObject.Add("a143", 162);
            parentSyncObject.Add("Atilde", 162);
            parentSyncObject.Add("a144", 163);
            parentSyncObject.Add("Adieresis", 163);
            parentSyncObject.Add("a145", 164);
            parentSyncObject.Add("Aring", 164);
            parentSyncObject.Add("a146", 165);
            parentSyncObject.Add("AE", 165);
            parentSyncObject.Add("a147", 166);
            parentSyncObject.Add("Ccedilla", 166);
            parentSyncObject.Add("a148", 167);
            parentSyncObject.Add("Egrave", 167);
            parentSyncObject.Add("a149", 168);
            parentSyncObject.Add("Eacute", 168);
            parentSyncObject.Add("a150", 169);
            parentSyncObject.Add("Ecircumflex", 169);
            parentSyncObject.Add("a151", 170);
            parentSyncObject.Add("Edieresis", 170);
            parentSyncObject.Add("a152", 171);
            parentSyncObject.Add("Igrave", 171);
            parentSyncObject.Add("a153", 172);
            parentSyncObject.Add("Iacute", 172);
            parentSyncObject.Add("a154", 173);
            parentSyncObject.Add("Icircumflex", 173);
            parentSyncObject.Add("a155", 174);
            parentSyncObject.Add("Idieresis", 174);
            parentSyncObject.Add("a156", 175);
            parentSyncObject.Add("Eth", 175);
            parentSyncObject.Add("a157", 176);
            parentSyncObject.Add("Ntilde", 176);
            parentSyncObject.Add("a158", 177);
            parentSyncObject.Add("Ograve", 177);
            parentSyncObject.Add("a159", 178);
            parentSyncObject.Add("Oacute", 178);
            parentSyncObject.Add("a160", 179);
            parentSyncObject.Add("Ocircumflex", 179);
            parentSyncObject.Add("a161", 180);
            parentSyncObject.Add("Otilde", 180);
            parentSyncObject.Add("a163", 181);
            parentSyncObject.Add("Odieresis", 181);
            parentSyncObject.Add("a164", 182);
            parentSyncObject.Add("multiply", 182);
            // The "a" numbers do not rise with the value here: "a196" sits at 183 between "a164"
            // at 182 and "a165" at 184. Rebuilding this table by sorting names would misplace
            // values.
            parentSyncObject.Add("a196", 183);
            parentSyncObject.Add("Oslash", 183);
            parentSyncObject.Add("a165", 184);
            parentSyncObject.Add("Ugrave", 184);
            parentSyncObject.Add("a192", 185);
            parentSyncObject.Add("Uacute", 185);
            parentSyncObject.Add("a166", 186);
            parentSyncObject.Add("Ucircumflex", 186);
            parentSyncObject.Add("a167", 187);
            parentSyncObject.Add("Udieresis", 187);
            parentSyncObject.Add("a168", 188);
            parentSyncObject.Add("Yacute", 188);
            parentSyncObject.Add("a169", 189);
            parentSyncObject.Add("Thorn", 189);
            parentSyncObject.Add("a170", 190);
            parentSyncObject.Add("germandbls", 190);
            parentSyncObject.Add("a171", 191);
            parentSyncObject.Add("agrave", 191);
            parentSyncObject.Add("a172", 192);
            parentSyncObject.Add("aacute", 192);
            parentSyncObject.Add("a173", 193);
            parentSyncObject.Add("acircumflex", 193);
            parentSyncObject.Add("a162", 194);
            parentSyncObject.Add("atilde", 194);
            parentSyncObject.Add("a174", 195);
            parentSyncObject.Add("adieresis", 195);
            parentSyncObject.Add("a175", 196);
            parentSyncObject.Add("aring", 196);
            parentSyncObject.Add("a176", 197);
            parentSyncObject.Add("ae", 197);
            parentSyncObject.Add("a177", 198);
            parentSyncObject.Add("ccedilla", 198);
            parentSyncObject.Add("a178", 199);
            parentSyncObject.Add("egrave", 199);
            parentSyncObject.Add("a179", 200);
            parentSyncObject.Add("eacute", 200);
            parentSyncObject.Add("a193", 201);
            parentSyncObject.Add("ecircumflex", 201);
            parentSyncObject.Add("a180", 202);
            parentSyncObject.Add("edieresis", 202);
            parentSyncObject.Add("a199", 203);
            parentSyncObject.Add("igrave", 203);
            parentSyncObject.Add("a181", 204);
            parentSyncObject.Add("iacute", 204);
            parentSyncObject.Add("a200", 205);
            parentSyncObject.Add("icircumflex", 205);
            parentSyncObject.Add("a182", 206);
            parentSyncObject.Add("idieresis", 206);
            // "eth" has no "a" partner and takes 207 alone. The uppercase "Eth" at 175 shares its
            // value with "a156", and the case-sensitive comparer keeps the two as separate keys.
            parentSyncObject.Add("eth", 207);
            parentSyncObject.Add("a201", 208);
            parentSyncObject.Add("ntilde", 208);
            parentSyncObject.Add("a183", 209);
            parentSyncObject.Add("ograve", 209);
            parentSyncObject.Add("a184", 210);
            parentSyncObject.Add("oacute", 210);
            parentSyncObject.Add("a197", 211);
            parentSyncObject.Add("ocircumflex", 211);
            parentSyncObject.Add("a185", 212);
            parentSyncObject.Add("otilde", 212);
            parentSyncObject.Add("a194", 213);
            parentSyncObject.Add("odieresis", 213);
            parentSyncObject.Add("a198", 214);
            parentSyncObject.Add("divide", 214);
            parentSyncObject.Add("a186", 215);
            parentSyncObject.Add("oslash", 215);
            parentSyncObject.Add("a195", 216);
            parentSyncObject.Add("ugrave", 216);
            parentSyncObject.Add("a187", 217);
            parentSyncObject.Add("uacute", 217);
            parentSyncObject.Add("a188", 218);
            parentSyncObject.Add("ucircumflex", 218);
            parentSyncObject.Add("a189", 219);
            parentSyncObject.Add("udieresis", 219);
            parentSyncObject.Add("a190", 220);
            parentSyncObject.Add("yacute", 220);
            parentSyncObject.Add("a191", 221);
            parentSyncObject.Add("thorn", 221);
            // "ydieresis" closes the table at 222 without an "a" partner. That makes 222 the
            // largest value any key maps to, with 0 from "space" the smallest.
            parentSyncObject.Add("ydieresis", 222);
        }
    }
}
