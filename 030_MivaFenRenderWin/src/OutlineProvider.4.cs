/*
 * Builds a static lookup from strings to small integer codes. DisposeActivity replaces the shared
 * filterAvailable field with a new Dictionary<string, int> and fills it with 223 assignments whose
 * values run from 0 to 222 in line order. Each key is the string that
 * ProjectOptions.HideConnection returns for a fixed integer argument, so the final keys depend on
 * that method's results. Entries are written with the indexer, so an argument that appears more
 * than once keeps the value of its last assignment and raises no error. Code that reads
 * filterAvailable sees the table built by the most recent call to DisposeActivity.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// OutlineProvider class.
    /// </summary>
    internal partial class OutlineProvider : DiskFactory
    {
        /// <summary>
        /// Takes no arguments and returns nothing. Its only effect is to reassign the static
        /// filterAvailable field, so the result is shared by every OutlineProvider rather than held
        /// per instance. Each call builds a fresh table from scratch and does not add to the old
        /// one, which means HideConnection runs 223 times on every call.
        /// </summary>
        private static void DisposeActivity()
        {
            // A new instance is created instead of clearing the old one, so code that kept a
            // reference to the previous dictionary still sees the old contents. With no comparer
            // given, string keys are compared ordinally and case-sensitively, so a lookup must
            // match the returned text exactly.
            filterAvailable = new System.Collections.Generic.Dictionary<string, int>();
            // Every following line has the same form. The HideConnection result for the argument
            // becomes the key, and the value is the line's position in the sequence, counting from
            // 0. The indexer is used rather than Add, so a key that is already present is
            // overwritten, not rejected. A null key would still make the indexer throw
            // ArgumentNullException.
            filterAvailable[ProjectOptions.HideConnection(30069)] = 0;
            filterAvailable[ProjectOptions.HideConnection(30080)] = 1;
            filterAvailable[ProjectOptions.HideConnection(30093)] = 2;
            filterAvailable[ProjectOptions.HideConnection(30110)] = 3;
            filterAvailable[ProjectOptions.HideConnection(30131)] = 4;
            filterAvailable[ProjectOptions.HideConnection(30144)] = 5;
            filterAvailable[ProjectOptions.HideConnection(30159)] = 6;
            // The arguments need not rise with the values. Here 30954 sits among much smaller
            // arguments and still gets 7, because the value comes only from the order of the
            // lines.
            filterAvailable[ProjectOptions.HideConnection(30954)] = 7;
            filterAvailable[ProjectOptions.HideConnection(30199)] = 8;
            filterAvailable[ProjectOptions.HideConnection(30218)] = 9;
            filterAvailable[ProjectOptions.HideConnection(30239)] = 10;
            filterAvailable[ProjectOptions.HideConnection(30256)] = 11;
            filterAvailable[ProjectOptions.HideConnection(30265)] = 12;
            filterAvailable[ProjectOptions.HideConnection(30276)] = 13;
            filterAvailable[ProjectOptions.HideConnection(30289)] = 14;
            filterAvailable[ProjectOptions.HideConnection(30302)] = 15;
            filterAvailable[ProjectOptions.HideConnection(30313)] = 16;
            filterAvailable[ProjectOptions.HideConnection(30322)] = 17;
            filterAvailable[ProjectOptions.HideConnection(30329)] = 18;
            filterAvailable[ProjectOptions.HideConnection(30336)] = 19;
            filterAvailable[ProjectOptions.HideConnection(30347)] = 20;
            filterAvailable[ProjectOptions.HideConnection(30356)] = 21;
            filterAvailable[ProjectOptions.HideConnection(30365)] = 22;
            filterAvailable[ProjectOptions.HideConnection(30372)] = 23;
            filterAvailable[ProjectOptions.HideConnection(30383)] = 24;
            filterAvailable[ProjectOptions.HideConnection(30394)] = 25;
            filterAvailable[ProjectOptions.HideConnection(30403)] = 26;
            filterAvailable[ProjectOptions.HideConnection(30414)] = 27;
            filterAvailable[ProjectOptions.HideConnection(30433)] = 28;
            filterAvailable[ProjectOptions.HideConnection(30442)] = 29;
            filterAvailable[ProjectOptions.HideConnection(30453)] = 30;
            filterAvailable[ProjectOptions.HideConnection(30468)] = 31;
            filterAvailable[ProjectOptions.HideConnection(30485)] = 32;
            // From value 33 through 59 the arguments step by exactly 3 (30490, 30493, and so on up
            // to 30568), while the values step by 1. The spacing of the arguments has no effect on
            // the stored codes.
            filterAvailable[ProjectOptions.HideConnection(30490)] = 33;
            filterAvailable[ProjectOptions.HideConnection(30493)] = 34;
            filterAvailable[ProjectOptions.HideConnection(30496)] = 35;
            filterAvailable[ProjectOptions.HideConnection(30499)] = 36;
            filterAvailable[ProjectOptions.HideConnection(30502)] = 37;
            filterAvailable[ProjectOptions.HideConnection(30505)] = 38;
            filterAvailable[ProjectOptions.HideConnection(30508)] = 39;
            filterAvailable[ProjectOptions.HideConnection(30511)] = 40;
            filterAvailable[ProjectOptions.HideConnection(30514)] = 41;
            filterAvailable[ProjectOptions.HideConnection(30517)] = 42;
            filterAvailable[ProjectOptions.HideConnection(30520)] = 43;
            filterAvailable[ProjectOptions.HideConnection(30523)] = 44;
            filterAvailable[ProjectOptions.HideConnection(30526)] = 45;
            filterAvailable[ProjectOptions.HideConnection(30529)] = 46;
            filterAvailable[ProjectOptions.HideConnection(30532)] = 47;
            filterAvailable[ProjectOptions.HideConnection(30535)] = 48;
            filterAvailable[ProjectOptions.HideConnection(30538)] = 49;
            filterAvailable[ProjectOptions.HideConnection(30541)] = 50;
            filterAvailable[ProjectOptions.HideConnection(30544)] = 51;
            filterAvailable[ProjectOptions.HideConnection(30547)] = 52;
            filterAvailable[ProjectOptions.HideConnection(30550)] = 53;
            filterAvailable[ProjectOptions.HideConnection(30553)] = 54;
            filterAvailable[ProjectOptions.HideConnection(30556)] = 55;
            filterAvailable[ProjectOptions.HideConnection(30559)] = 56;
            filterAvailable[ProjectOptions.HideConnection(30562)] = 57;
            filterAvailable[ProjectOptions.HideConnection(30565)] = 58;
            filterAvailable[ProjectOptions.HideConnection(30568)] = 59;
            filterAvailable[ProjectOptions.HideConnection(30591)] = 60;
            filterAvailable[ProjectOptions.HideConnection(30610)] = 61;
            filterAvailable[ProjectOptions.HideConnection(30635)] = 62;
            filterAvailable[ProjectOptions.HideConnection(30658)] = 63;
            filterAvailable[ProjectOptions.HideConnection(31376)] = 64;
            filterAvailable[ProjectOptions.HideConnection(30698)] = 65;
            filterAvailable[ProjectOptions.HideConnection(30701)] = 66;
            filterAvailable[ProjectOptions.HideConnection(30704)] = 67;
            // 28812 here and 29210 three lines below are far below their neighbours, yet they get
            // 68 and 71. As elsewhere, the value is fixed only by position.
            filterAvailable[ProjectOptions.HideConnection(28812)] = 68;
            filterAvailable[ProjectOptions.HideConnection(30707)] = 69;
            filterAvailable[ProjectOptions.HideConnection(30710)] = 70;
            filterAvailable[ProjectOptions.HideConnection(29210)] = 71;
            filterAvailable[ProjectOptions.HideConnection(30713)] = 72;
            filterAvailable[ProjectOptions.HideConnection(30716)] = 73;
            filterAvailable[ProjectOptions.HideConnection(30719)] = 74;
            filterAvailable[ProjectOptions.HideConnection(30722)] = 75;
            filterAvailable[ProjectOptions.HideConnection(30725)] = 76;
            filterAvailable[ProjectOptions.HideConnection(30728)] = 77;
            filterAvailable[ProjectOptions.HideConnection(30731)] = 78;
            filterAvailable[ProjectOptions.HideConnection(30734)] = 79;
            filterAvailable[ProjectOptions.HideConnection(30737)] = 80;
            filterAvailable[ProjectOptions.HideConnection(30740)] = 81;
            filterAvailable[ProjectOptions.HideConnection(30743)] = 82;
            filterAvailable[ProjectOptions.HideConnection(30746)] = 83;
            filterAvailable[ProjectOptions.HideConnection(30749)] = 84;
            filterAvailable[ProjectOptions.HideConnection(30752)] = 85;
            filterAvailable[ProjectOptions.HideConnection(30755)] = 86;
            filterAvailable[ProjectOptions.HideConnection(30758)] = 87;
            filterAvailable[ProjectOptions.HideConnection(30761)] = 88;
            filterAvailable[ProjectOptions.HideConnection(30764)] = 89;
            filterAvailable[ProjectOptions.HideConnection(30767)] = 90;
            filterAvailable[ProjectOptions.HideConnection(30770)] = 91;
            filterAvailable[ProjectOptions.HideConnection(30789)] = 92;
            filterAvailable[ProjectOptions.HideConnection(30796)] = 93;
            filterAvailable[ProjectOptions.HideConnection(30817)] = 94;
            // This is the first of seven assignments for argument 31188, with values 95, 97, 109,
            // 111, 112, 117 and 125. If HideConnection returns the same string for the same
            // argument, each later line replaces the previous value. After the method ends that
            // key maps to 125, and the earlier six values cannot be reached by lookup.
            filterAvailable[ProjectOptions.HideConnection(31188)] = 95;
            filterAvailable[ProjectOptions.HideConnection(37162)] = 96;
            // This is the second write for 31188. Value 97 replaces the 95 stored two lines above,
            // and is itself replaced later.
            filterAvailable[ProjectOptions.HideConnection(31188)] = 97;
            filterAvailable[ProjectOptions.HideConnection(31201)] = 98;
            filterAvailable[ProjectOptions.HideConnection(30909)] = 99;
            filterAvailable[ProjectOptions.HideConnection(31230)] = 100;
            filterAvailable[ProjectOptions.HideConnection(31311)] = 101;
            filterAvailable[ProjectOptions.HideConnection(31108)] = 102;
            filterAvailable[ProjectOptions.HideConnection(31121)] = 103;
            filterAvailable[ProjectOptions.HideConnection(31398)] = 104;
            filterAvailable[ProjectOptions.HideConnection(31328)] = 105;
            filterAvailable[ProjectOptions.HideConnection(32422)] = 106;
            filterAvailable[ProjectOptions.HideConnection(31029)] = 107;
            filterAvailable[ProjectOptions.HideConnection(31630)] = 108;
            // This is 31188 again, so 109 overwrites 97. The number of entries does not grow on
            // this line.
            filterAvailable[ProjectOptions.HideConnection(31188)] = 109;
            filterAvailable[ProjectOptions.HideConnection(32535)] = 110;
            // Here and on the next line the same key is written twice in a row. The 111 stored
            // here is replaced at once by 112.
            filterAvailable[ProjectOptions.HideConnection(31188)] = 111;
            filterAvailable[ProjectOptions.HideConnection(31188)] = 112;
            filterAvailable[ProjectOptions.HideConnection(30679)] = 113;
            filterAvailable[ProjectOptions.HideConnection(30178)] = 114;
            filterAvailable[ProjectOptions.HideConnection(30977)] = 115;
            filterAvailable[ProjectOptions.HideConnection(31255)] = 116;
            // 117 overwrites 112 for the 31188 key. One more assignment to that key follows.
            filterAvailable[ProjectOptions.HideConnection(31188)] = 117;
            filterAvailable[ProjectOptions.HideConnection(31095)] = 118;
            filterAvailable[ProjectOptions.HideConnection(31563)] = 119;
            filterAvailable[ProjectOptions.HideConnection(31419)] = 120;
            filterAvailable[ProjectOptions.HideConnection(31783)] = 121;
            filterAvailable[ProjectOptions.HideConnection(32887)] = 122;
            filterAvailable[ProjectOptions.HideConnection(31056)] = 123;
            filterAvailable[ProjectOptions.HideConnection(31708)] = 124;
            // This is the last assignment for 31188, so 125 is the value that key keeps once the
            // method returns.
            filterAvailable[ProjectOptions.HideConnection(31188)] = 125;
            filterAvailable[ProjectOptions.HideConnection(33000)] = 126;
            filterAvailable[ProjectOptions.HideConnection(32516)] = 127;
            filterAvailable[ProjectOptions.HideConnection(30838)] = 128;
            filterAvailable[ProjectOptions.HideConnection(30859)] = 129;
            filterAvailable[ProjectOptions.HideConnection(30868)] = 130;
            filterAvailable[ProjectOptions.HideConnection(30937)] = 131;
            filterAvailable[ProjectOptions.HideConnection(30902)] = 132;
            filterAvailable[ProjectOptions.HideConnection(31888)] = 133;
            filterAvailable[ProjectOptions.HideConnection(30922)] = 134;
            filterAvailable[ProjectOptions.HideConnection(31473)] = 135;
            filterAvailable[ProjectOptions.HideConnection(32064)] = 136;
            filterAvailable[ProjectOptions.HideConnection(31581)] = 137;
            filterAvailable[ProjectOptions.HideConnection(31002)] = 138;
            filterAvailable[ProjectOptions.HideConnection(31757)] = 139;
            // Argument 30276 was already used with value 13. This line replaces it with 140, so,
            // given the same returned string, no key ends up mapped to 13.
            filterAvailable[ProjectOptions.HideConnection(30276)] = 140;
            filterAvailable[ProjectOptions.HideConnection(31981)] = 141;
            filterAvailable[ProjectOptions.HideConnection(31430)] = 142;
            filterAvailable[ProjectOptions.HideConnection(31907)] = 143;
            filterAvailable[ProjectOptions.HideConnection(31824)] = 144;
            filterAvailable[ProjectOptions.HideConnection(31958)] = 145;
            filterAvailable[ProjectOptions.HideConnection(32037)] = 146;
            filterAvailable[ProjectOptions.HideConnection(31387)] = 147;
            filterAvailable[ProjectOptions.HideConnection(31778)] = 148;
            filterAvailable[ProjectOptions.HideConnection(31169)] = 149;
            filterAvailable[ProjectOptions.HideConnection(31140)] = 150;
            filterAvailable[ProjectOptions.HideConnection(31499)] = 151;
            filterAvailable[ProjectOptions.HideConnection(31734)] = 152;
            filterAvailable[ProjectOptions.HideConnection(31635)] = 153;
            filterAvailable[ProjectOptions.HideConnection(31282)] = 154;
            filterAvailable[ProjectOptions.HideConnection(31854)] = 155;
            filterAvailable[ProjectOptions.HideConnection(31809)] = 156;
            filterAvailable[ProjectOptions.HideConnection(31931)] = 157;
            filterAvailable[ProjectOptions.HideConnection(31351)] = 158;
            filterAvailable[ProjectOptions.HideConnection(32138)] = 159;
            filterAvailable[ProjectOptions.HideConnection(32083)] = 160;
            filterAvailable[ProjectOptions.HideConnection(32096)] = 161;
            filterAvailable[ProjectOptions.HideConnection(32162)] = 162;
            filterAvailable[ProjectOptions.HideConnection(32119)] = 163;
            filterAvailable[ProjectOptions.HideConnection(32151)] = 164;
            // Nearby arguments do not give nearby values. 31576 gets 165 here, while 31581 got 137
            // and 31563 got 119 earlier.
            filterAvailable[ProjectOptions.HideConnection(31576)] = 165;
            filterAvailable[ProjectOptions.HideConnection(32175)] = 166;
            filterAvailable[ProjectOptions.HideConnection(32247)] = 167;
            filterAvailable[ProjectOptions.HideConnection(32192)] = 168;
            filterAvailable[ProjectOptions.HideConnection(32205)] = 169;
            filterAvailable[ProjectOptions.HideConnection(32228)] = 170;
            filterAvailable[ProjectOptions.HideConnection(32315)] = 171;
            filterAvailable[ProjectOptions.HideConnection(32260)] = 172;
            filterAvailable[ProjectOptions.HideConnection(32273)] = 173;
            filterAvailable[ProjectOptions.HideConnection(32296)] = 174;
            filterAvailable[ProjectOptions.HideConnection(31802)] = 175;
            filterAvailable[ProjectOptions.HideConnection(32328)] = 176;
            filterAvailable[ProjectOptions.HideConnection(32396)] = 177;
            filterAvailable[ProjectOptions.HideConnection(32341)] = 178;
            filterAvailable[ProjectOptions.HideConnection(32354)] = 179;
            filterAvailable[ProjectOptions.HideConnection(32409)] = 180;
            filterAvailable[ProjectOptions.HideConnection(32377)] = 181;
            filterAvailable[ProjectOptions.HideConnection(32020)] = 182;
            filterAvailable[ProjectOptions.HideConnection(31617)] = 183;
            filterAvailable[ProjectOptions.HideConnection(32490)] = 184;
            filterAvailable[ProjectOptions.HideConnection(32435)] = 185;
            filterAvailable[ProjectOptions.HideConnection(32448)] = 186;
            filterAvailable[ProjectOptions.HideConnection(32471)] = 187;
            // Values keep rising by 1 per line to the end, even though the arguments from here on
            // jump up and down between about 31600 and 33000.
            filterAvailable[ProjectOptions.HideConnection(32503)] = 188;
            filterAvailable[ProjectOptions.HideConnection(31843)] = 189;
            filterAvailable[ProjectOptions.HideConnection(31713)] = 190;
            filterAvailable[ProjectOptions.HideConnection(32603)] = 191;
            filterAvailable[ProjectOptions.HideConnection(32548)] = 192;
            filterAvailable[ProjectOptions.HideConnection(32561)] = 193;
            filterAvailable[ProjectOptions.HideConnection(32627)] = 194;
            filterAvailable[ProjectOptions.HideConnection(32584)] = 195;
            filterAvailable[ProjectOptions.HideConnection(32616)] = 196;
            filterAvailable[ProjectOptions.HideConnection(31660)] = 197;
            filterAvailable[ProjectOptions.HideConnection(32640)] = 198;
            filterAvailable[ProjectOptions.HideConnection(32712)] = 199;
            filterAvailable[ProjectOptions.HideConnection(32657)] = 200;
            filterAvailable[ProjectOptions.HideConnection(32670)] = 201;
            filterAvailable[ProjectOptions.HideConnection(32693)] = 202;
            filterAvailable[ProjectOptions.HideConnection(32780)] = 203;
            filterAvailable[ProjectOptions.HideConnection(32725)] = 204;
            filterAvailable[ProjectOptions.HideConnection(32738)] = 205;
            filterAvailable[ProjectOptions.HideConnection(32761)] = 206;
            filterAvailable[ProjectOptions.HideConnection(32013)] = 207;
            filterAvailable[ProjectOptions.HideConnection(32793)] = 208;
            filterAvailable[ProjectOptions.HideConnection(32861)] = 209;
            filterAvailable[ProjectOptions.HideConnection(32806)] = 210;
            filterAvailable[ProjectOptions.HideConnection(32819)] = 211;
            filterAvailable[ProjectOptions.HideConnection(32874)] = 212;
            filterAvailable[ProjectOptions.HideConnection(32842)] = 213;
            filterAvailable[ProjectOptions.HideConnection(31875)] = 214;
            filterAvailable[ProjectOptions.HideConnection(31695)] = 215;
            filterAvailable[ProjectOptions.HideConnection(32955)] = 216;
            filterAvailable[ProjectOptions.HideConnection(32900)] = 217;
            filterAvailable[ProjectOptions.HideConnection(32913)] = 218;
            filterAvailable[ProjectOptions.HideConnection(32936)] = 219;
            filterAvailable[ProjectOptions.HideConnection(32968)] = 220;
            filterAvailable[ProjectOptions.HideConnection(31920)] = 221;
            // The last line stores 222, the largest value. Counting repeats, the 223 assignments
            // leave at most 216 distinct keys, because the seven writes to 31188 count once and
            // the two writes to 30276 count once. Fewer keys remain if HideConnection returns the
            // same string for two different arguments.
            filterAvailable[ProjectOptions.HideConnection(32981)] = 222;
        }
    }
}
