/*
 * Fills a static lookup from strings to small integers. The one method builds a fresh
 * Dictionary<string, int> and stores it in the shared lastVersion field. It then adds one entry
 * per line: each key is the string StubSettings.RegisterTemplate returns for a hex argument, and
 * each value is an integer counting up from 0 to 222 in source order. Because the field is
 * replaced rather than cleared, code still holding the previous dictionary keeps its old contents.
 * Later lines can overwrite earlier ones, so the order of the lines is part of the result.
 */
using System.Collections.Generic;
using MivaFen.Render;
using MivaFen;

namespace SeldaZo
{
    partial class TextFileSerializer: AspectOptions
    {
        /// <summary>
        /// Takes no input and returns nothing. Its only effects are on the static lastVersion field
        /// and whatever StubSettings.RegisterTemplate does on each call. Calling it again rebuilds
        /// the whole table from scratch, with 223 RegisterTemplate calls, one per assignment, so
        /// that cost is paid on every call.
        /// </summary>
        private static void NavigateNode()
        {
            // A dictionary built with no comparer argument uses default string equality, which is
            // ordinal and case-sensitive, so a lookup matches only when RegisterTemplate yields
            // exactly the same characters. The field points at the new, empty table before any
            // entry below is added, so the entries go straight into the table readers of
            // lastVersion will use.
            lastVersion = new Dictionary<string, int>();
            // Entries use the indexer setter rather than Add, so a key that is already present is
            // replaced instead of throwing ArgumentException. A null key from RegisterTemplate
            // would still throw ArgumentNullException. Example: looking up the string for 0x7C93
            // yields 0 and the one for 0x7C9E yields 1, unless a later line maps the same string
            // again.
            lastVersion[StubSettings.RegisterTemplate(0x7C93)] = 0;
            lastVersion[StubSettings.RegisterTemplate(0x7C9E)] = 1;
            lastVersion[StubSettings.RegisterTemplate(0x7CAB)] = 2;
            lastVersion[StubSettings.RegisterTemplate(0x7CBC)] = 3;
            lastVersion[StubSettings.RegisterTemplate(0x7CD1)] = 4;
            lastVersion[StubSettings.RegisterTemplate(0x7CDE)] = 5;
            lastVersion[StubSettings.RegisterTemplate(0x7CED)] = 6;
            lastVersion[StubSettings.RegisterTemplate(0x8002)] = 7;
            lastVersion[StubSettings.RegisterTemplate(0x7D15)] = 8;
            lastVersion[StubSettings.RegisterTemplate(0x7D28)] = 9;
            lastVersion[StubSettings.RegisterTemplate(0x7D3D)] = 10;
            lastVersion[StubSettings.RegisterTemplate(0x7D4E)] = 11;
            lastVersion[StubSettings.RegisterTemplate(0x7D57)] = 12;
            lastVersion[StubSettings.RegisterTemplate(0x7D62)] = 13;
            lastVersion[StubSettings.RegisterTemplate(0x7D6F)] = 14;
            lastVersion[StubSettings.RegisterTemplate(0x7D7C)] = 15;
            lastVersion[StubSettings.RegisterTemplate(0x7D87)] = 16;
            lastVersion[StubSettings.RegisterTemplate(0x7D90)] = 17;
            lastVersion[StubSettings.RegisterTemplate(0x7D97)] = 18;
            lastVersion[StubSettings.RegisterTemplate(0x7D9E)] = 19;
            lastVersion[StubSettings.RegisterTemplate(0x7DA9)] = 20;
            lastVersion[StubSettings.RegisterTemplate(0x7DB2)] = 21;
            lastVersion[StubSettings.RegisterTemplate(0x7DBB)] = 22;
            lastVersion[StubSettings.RegisterTemplate(0x7DC2)] = 23;
            lastVersion[StubSettings.RegisterTemplate(0x7DCD)] = 24;
            lastVersion[StubSettings.RegisterTemplate(0x7DD8)] = 25;
            lastVersion[StubSettings.RegisterTemplate(0x7DE1)] = 26;
            lastVersion[StubSettings.RegisterTemplate(0x7DEC)] = 27;
            lastVersion[StubSettings.RegisterTemplate(0x7DFF)] = 28;
            lastVersion[StubSettings.RegisterTemplate(0x7E08)] = 29;
            lastVersion[StubSettings.RegisterTemplate(0x7E13)] = 30;
            lastVersion[StubSettings.RegisterTemplate(0x7E22)] = 31;
            lastVersion[StubSettings.RegisterTemplate(0x7E33)] = 32;
            lastVersion[StubSettings.RegisterTemplate(0x7E38)] = 33;
            lastVersion[StubSettings.RegisterTemplate(0x7E3B)] = 34;
            lastVersion[StubSettings.RegisterTemplate(0x7E3E)] = 35;
            lastVersion[StubSettings.RegisterTemplate(0x7E41)] = 36;
            lastVersion[StubSettings.RegisterTemplate(0x7E44)] = 37;
            lastVersion[StubSettings.RegisterTemplate(0x7E47)] = 38;
            lastVersion[StubSettings.RegisterTemplate(0x7E4A)] = 39;
            // This argument falls far below the surrounding run of arguments, which mostly rise in
            // steps of three, and another one does the same a few lines down. The value still
            // follows source order, so numeric order of the arguments has no effect on what is
            // stored.
            lastVersion[StubSettings.RegisterTemplate(0x00A6)] = 40;
            lastVersion[StubSettings.RegisterTemplate(0x7E4D)] = 41;
            lastVersion[StubSettings.RegisterTemplate(0x7E50)] = 42;
            lastVersion[StubSettings.RegisterTemplate(0x7E53)] = 43;
            lastVersion[StubSettings.RegisterTemplate(0x7E56)] = 44;
            lastVersion[StubSettings.RegisterTemplate(0x7E59)] = 45;
            lastVersion[StubSettings.RegisterTemplate(0x7E5C)] = 46;
            lastVersion[StubSettings.RegisterTemplate(0x7E5F)] = 47;
            lastVersion[StubSettings.RegisterTemplate(0x7E62)] = 48;
            lastVersion[StubSettings.RegisterTemplate(0x7E65)] = 49;
            lastVersion[StubSettings.RegisterTemplate(0x7E68)] = 50;
            lastVersion[StubSettings.RegisterTemplate(0x7E6B)] = 51;
            lastVersion[StubSettings.RegisterTemplate(0x7E6E)] = 52;
            lastVersion[StubSettings.RegisterTemplate(0x7E71)] = 53;
            lastVersion[StubSettings.RegisterTemplate(0x00A3)] = 54;
            lastVersion[StubSettings.RegisterTemplate(0x7E74)] = 55;
            lastVersion[StubSettings.RegisterTemplate(0x7E77)] = 56;
            lastVersion[StubSettings.RegisterTemplate(0x7E7A)] = 57;
            lastVersion[StubSettings.RegisterTemplate(0x7E7D)] = 58;
            lastVersion[StubSettings.RegisterTemplate(0x7E80)] = 59;
            lastVersion[StubSettings.RegisterTemplate(0x7E97)] = 60;
            lastVersion[StubSettings.RegisterTemplate(0x7EAA)] = 61;
            lastVersion[StubSettings.RegisterTemplate(0x7EC3)] = 62;
            lastVersion[StubSettings.RegisterTemplate(0x7EDA)] = 63;
            lastVersion[StubSettings.RegisterTemplate(0x81A8)] = 64;
            lastVersion[StubSettings.RegisterTemplate(0x7F02)] = 65;
            lastVersion[StubSettings.RegisterTemplate(0x7F05)] = 66;
            lastVersion[StubSettings.RegisterTemplate(0x7F08)] = 67;
            // 0x77AA, and 0x7938 a few lines further on, also sit outside the running sequence.
            // They do not change how values are assigned. Each integer is written out literally,
            // so adding or removing a line leaves every other line's integer as it is.
            lastVersion[StubSettings.RegisterTemplate(0x77AA)] = 68;
            lastVersion[StubSettings.RegisterTemplate(0x7F0B)] = 69;
            lastVersion[StubSettings.RegisterTemplate(0x7F0E)] = 70;
            lastVersion[StubSettings.RegisterTemplate(0x7938)] = 71;
            lastVersion[StubSettings.RegisterTemplate(0x7F11)] = 72;
            lastVersion[StubSettings.RegisterTemplate(0x7F14)] = 73;
            lastVersion[StubSettings.RegisterTemplate(0x7F17)] = 74;
            lastVersion[StubSettings.RegisterTemplate(0x7F1A)] = 75;
            lastVersion[StubSettings.RegisterTemplate(0x7F1D)] = 76;
            lastVersion[StubSettings.RegisterTemplate(0x7F20)] = 77;
            lastVersion[StubSettings.RegisterTemplate(0x7F23)] = 78;
            lastVersion[StubSettings.RegisterTemplate(0x7F26)] = 79;
            lastVersion[StubSettings.RegisterTemplate(0x7F29)] = 80;
            lastVersion[StubSettings.RegisterTemplate(0x7F2C)] = 81;
            lastVersion[StubSettings.RegisterTemplate(0x7F2F)] = 82;
            lastVersion[StubSettings.RegisterTemplate(0x7F32)] = 83;
            lastVersion[StubSettings.RegisterTemplate(0x7F35)] = 84;
            lastVersion[StubSettings.RegisterTemplate(0x7F38)] = 85;
            lastVersion[StubSettings.RegisterTemplate(0x7F3B)] = 86;
            lastVersion[StubSettings.RegisterTemplate(0x7F3E)] = 87;
            lastVersion[StubSettings.RegisterTemplate(0x7F41)] = 88;
            lastVersion[StubSettings.RegisterTemplate(0x7F44)] = 89;
            lastVersion[StubSettings.RegisterTemplate(0x7F47)] = 90;
            lastVersion[StubSettings.RegisterTemplate(0x7F4A)] = 91;
            lastVersion[StubSettings.RegisterTemplate(0x7F5D)] = 92;
            lastVersion[StubSettings.RegisterTemplate(0x7F64)] = 93;
            lastVersion[StubSettings.RegisterTemplate(0x7F79)] = 94;
            // 0x80EC first appears here with 95, and the same argument is mapped again with 97,
            // 109, 111, 112, 117 and 125. If RegisterTemplate returns the same string for the same
            // argument, each later line overwrites the earlier value. After the method finishes,
            // that key then holds 125, and 95, 97, 109, 111, 112 and 117 are not stored under any
            // key.
            lastVersion[StubSettings.RegisterTemplate(0x80EC)] = 95;
            lastVersion[StubSettings.RegisterTemplate(0x9842)] = 96;
            // Repeats the argument from two lines above. Under the same condition, the indexer
            // setter replaces 95 with 97 for that key rather than adding a second entry, so the
            // dictionary's Count does not grow here.
            lastVersion[StubSettings.RegisterTemplate(0x80EC)] = 97;
            lastVersion[StubSettings.RegisterTemplate(0x80F9)] = 98;
            lastVersion[StubSettings.RegisterTemplate(0x7FD5)] = 99;
            lastVersion[StubSettings.RegisterTemplate(0x8116)] = 100;
            lastVersion[StubSettings.RegisterTemplate(0x8167)] = 101;
            lastVersion[StubSettings.RegisterTemplate(0x809C)] = 102;
            lastVersion[StubSettings.RegisterTemplate(0x80A9)] = 103;
            lastVersion[StubSettings.RegisterTemplate(0x81BE)] = 104;
            lastVersion[StubSettings.RegisterTemplate(0x8178)] = 105;
            lastVersion[StubSettings.RegisterTemplate(0x85BE)] = 106;
            lastVersion[StubSettings.RegisterTemplate(0x804D)] = 107;
            lastVersion[StubSettings.RegisterTemplate(0x82A6)] = 108;
            lastVersion[StubSettings.RegisterTemplate(0x80EC)] = 109;
            lastVersion[StubSettings.RegisterTemplate(0x862F)] = 110;
            lastVersion[StubSettings.RegisterTemplate(0x80EC)] = 111;
            lastVersion[StubSettings.RegisterTemplate(0x80EC)] = 112;
            lastVersion[StubSettings.RegisterTemplate(0x7EEF)] = 113;
            lastVersion[StubSettings.RegisterTemplate(0x7D00)] = 114;
            lastVersion[StubSettings.RegisterTemplate(0x8019)] = 115;
            lastVersion[StubSettings.RegisterTemplate(0x812F)] = 116;
            lastVersion[StubSettings.RegisterTemplate(0x80EC)] = 117;
            lastVersion[StubSettings.RegisterTemplate(0x808F)] = 118;
            lastVersion[StubSettings.RegisterTemplate(0x8263)] = 119;
            lastVersion[StubSettings.RegisterTemplate(0x81D3)] = 120;
            lastVersion[StubSettings.RegisterTemplate(0x833F)] = 121;
            lastVersion[StubSettings.RegisterTemplate(0x878F)] = 122;
            lastVersion[StubSettings.RegisterTemplate(0x8068)] = 123;
            lastVersion[StubSettings.RegisterTemplate(0x82F4)] = 124;
            // Last assignment for the 0x80EC argument, so under the condition noted at its first
            // use, 125 is the value a lookup of that key returns. Moving this line above any other
            // 0x80EC line would change the stored value to whichever of those lines comes last.
            lastVersion[StubSettings.RegisterTemplate(0x80EC)] = 125;
            lastVersion[StubSettings.RegisterTemplate(0x8800)] = 126;
            lastVersion[StubSettings.RegisterTemplate(0x861C)] = 127;
            lastVersion[StubSettings.RegisterTemplate(0x7F8E)] = 128;
            lastVersion[StubSettings.RegisterTemplate(0x7FA3)] = 129;
            lastVersion[StubSettings.RegisterTemplate(0x7FAC)] = 130;
            lastVersion[StubSettings.RegisterTemplate(0x7FF1)] = 131;
            lastVersion[StubSettings.RegisterTemplate(0x7FCE)] = 132;
            lastVersion[StubSettings.RegisterTemplate(0x83A8)] = 133;
            lastVersion[StubSettings.RegisterTemplate(0x7FE2)] = 134;
            lastVersion[StubSettings.RegisterTemplate(0x8209)] = 135;
            lastVersion[StubSettings.RegisterTemplate(0x8458)] = 136;
            lastVersion[StubSettings.RegisterTemplate(0x8275)] = 137;
            lastVersion[StubSettings.RegisterTemplate(0x8032)] = 138;
            lastVersion[StubSettings.RegisterTemplate(0x8325)] = 139;
            // 0x7D62 was already mapped to 13 near the top. If RegisterTemplate returns the same
            // string again, this line replaces 13 with 140, so a lookup of that key returns 140
            // and 13 survives only in the source.
            lastVersion[StubSettings.RegisterTemplate(0x7D62)] = 140;
            lastVersion[StubSettings.RegisterTemplate(0x8405)] = 141;
            lastVersion[StubSettings.RegisterTemplate(0x81DE)] = 142;
            lastVersion[StubSettings.RegisterTemplate(0x83BB)] = 143;
            lastVersion[StubSettings.RegisterTemplate(0x8368)] = 144;
            lastVersion[StubSettings.RegisterTemplate(0x83EE)] = 145;
            lastVersion[StubSettings.RegisterTemplate(0x843D)] = 146;
            lastVersion[StubSettings.RegisterTemplate(0x81B3)] = 147;
            lastVersion[StubSettings.RegisterTemplate(0x833A)] = 148;
            lastVersion[StubSettings.RegisterTemplate(0x80D9)] = 149;
            lastVersion[StubSettings.RegisterTemplate(0x80BC)] = 150;
            lastVersion[StubSettings.RegisterTemplate(0x8223)] = 151;
            lastVersion[StubSettings.RegisterTemplate(0x830E)] = 152;
            lastVersion[StubSettings.RegisterTemplate(0x82AB)] = 153;
            lastVersion[StubSettings.RegisterTemplate(0x814A)] = 154;
            lastVersion[StubSettings.RegisterTemplate(0x8386)] = 155;
            lastVersion[StubSettings.RegisterTemplate(0x8359)] = 156;
            lastVersion[StubSettings.RegisterTemplate(0x83D3)] = 157;
            lastVersion[StubSettings.RegisterTemplate(0x818F)] = 158;
            lastVersion[StubSettings.RegisterTemplate(0x84A2)] = 159;
            lastVersion[StubSettings.RegisterTemplate(0x846B)] = 160;
            lastVersion[StubSettings.RegisterTemplate(0x8478)] = 161;
            lastVersion[StubSettings.RegisterTemplate(0x84BA)] = 162;
            lastVersion[StubSettings.RegisterTemplate(0x848F)] = 163;
            lastVersion[StubSettings.RegisterTemplate(0x84AF)] = 164;
            lastVersion[StubSettings.RegisterTemplate(0x8270)] = 165;
            lastVersion[StubSettings.RegisterTemplate(0x84C7)] = 166;
            lastVersion[StubSettings.RegisterTemplate(0x850F)] = 167;
            lastVersion[StubSettings.RegisterTemplate(0x84D8)] = 168;
            lastVersion[StubSettings.RegisterTemplate(0x84E5)] = 169;
            lastVersion[StubSettings.RegisterTemplate(0x84FC)] = 170;
            // Values keep counting in plain source order even where the arguments jump back and
            // forth, as with 0x8553 here followed by 0x851C. Code that compares these integers is
            // comparing the order of the lines, not the order of the arguments.
            lastVersion[StubSettings.RegisterTemplate(0x8553)] = 171;
            lastVersion[StubSettings.RegisterTemplate(0x851C)] = 172;
            lastVersion[StubSettings.RegisterTemplate(0x8529)] = 173;
            lastVersion[StubSettings.RegisterTemplate(0x8540)] = 174;
            lastVersion[StubSettings.RegisterTemplate(0x8352)] = 175;
            lastVersion[StubSettings.RegisterTemplate(0x8560)] = 176;
            lastVersion[StubSettings.RegisterTemplate(0x85A4)] = 177;
            lastVersion[StubSettings.RegisterTemplate(0x856D)] = 178;
            lastVersion[StubSettings.RegisterTemplate(0x857A)] = 179;
            lastVersion[StubSettings.RegisterTemplate(0x85B1)] = 180;
            lastVersion[StubSettings.RegisterTemplate(0x8591)] = 181;
            lastVersion[StubSettings.RegisterTemplate(0x842C)] = 182;
            lastVersion[StubSettings.RegisterTemplate(0x8299)] = 183;
            lastVersion[StubSettings.RegisterTemplate(0x8602)] = 184;
            lastVersion[StubSettings.RegisterTemplate(0x85CB)] = 185;
            lastVersion[StubSettings.RegisterTemplate(0x85D8)] = 186;
            lastVersion[StubSettings.RegisterTemplate(0x85EF)] = 187;
            lastVersion[StubSettings.RegisterTemplate(0x860F)] = 188;
            lastVersion[StubSettings.RegisterTemplate(0x837B)] = 189;
            lastVersion[StubSettings.RegisterTemplate(0x82F9)] = 190;
            lastVersion[StubSettings.RegisterTemplate(0x8673)] = 191;
            lastVersion[StubSettings.RegisterTemplate(0x863C)] = 192;
            lastVersion[StubSettings.RegisterTemplate(0x8649)] = 193;
            lastVersion[StubSettings.RegisterTemplate(0x868B)] = 194;
            lastVersion[StubSettings.RegisterTemplate(0x8660)] = 195;
            lastVersion[StubSettings.RegisterTemplate(0x8680)] = 196;
            lastVersion[StubSettings.RegisterTemplate(0x82C4)] = 197;
            lastVersion[StubSettings.RegisterTemplate(0x8698)] = 198;
            lastVersion[StubSettings.RegisterTemplate(0x86E0)] = 199;
            lastVersion[StubSettings.RegisterTemplate(0x86A9)] = 200;
            lastVersion[StubSettings.RegisterTemplate(0x86B6)] = 201;
            lastVersion[StubSettings.RegisterTemplate(0x86CD)] = 202;
            lastVersion[StubSettings.RegisterTemplate(0x8724)] = 203;
            lastVersion[StubSettings.RegisterTemplate(0x86ED)] = 204;
            lastVersion[StubSettings.RegisterTemplate(0x86FA)] = 205;
            lastVersion[StubSettings.RegisterTemplate(0x8711)] = 206;
            lastVersion[StubSettings.RegisterTemplate(0x8425)] = 207;
            lastVersion[StubSettings.RegisterTemplate(0x8731)] = 208;
            lastVersion[StubSettings.RegisterTemplate(0x8775)] = 209;
            lastVersion[StubSettings.RegisterTemplate(0x873E)] = 210;
            lastVersion[StubSettings.RegisterTemplate(0x874B)] = 211;
            lastVersion[StubSettings.RegisterTemplate(0x8782)] = 212;
            lastVersion[StubSettings.RegisterTemplate(0x8762)] = 213;
            lastVersion[StubSettings.RegisterTemplate(0x839B)] = 214;
            lastVersion[StubSettings.RegisterTemplate(0x82E7)] = 215;
            lastVersion[StubSettings.RegisterTemplate(0x87D3)] = 216;
            lastVersion[StubSettings.RegisterTemplate(0x879C)] = 217;
            lastVersion[StubSettings.RegisterTemplate(0x87A9)] = 218;
            lastVersion[StubSettings.RegisterTemplate(0x87C0)] = 219;
            lastVersion[StubSettings.RegisterTemplate(0x87E0)] = 220;
            lastVersion[StubSettings.RegisterTemplate(0x83C8)] = 221;
            // Final entry and highest value, 222. There are 223 assignments, with six repeats of
            // 0x80EC and one of 0x7D62. If RegisterTemplate returns equal strings for equal
            // arguments, the table therefore ends with at most 216 keys. Reading through the
            // indexer with any string not listed throws KeyNotFoundException, while TryGetValue
            // returns false instead.
            lastVersion[StubSettings.RegisterTemplate(0x87ED)] = 222;
        }
    }
}
