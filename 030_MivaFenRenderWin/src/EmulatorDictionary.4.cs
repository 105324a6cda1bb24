/*
 * Builds a static lookup from the strings that ToolboxTable.ConnectConfig returns to small integer
 * indices. BatchBuildPath creates a fresh Dictionary<string, int> and stores it in the shared
 * static field rootWindow. It then fills the dictionary with 223 indexer assignments whose values
 * rise from 0 to 222 in source order. Each key is whatever ConnectConfig returns for the integer
 * argument on that line, so a line's position, not its argument, fixes the index it maps to.
 * Because the indexer overwrites instead of throwing, a key written again later keeps the later
 * index.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Win
{
    internal partial class EmulatorDictionary : StubResolver
    {
        /// <summary>
        /// Rebuilds the table from scratch on each call. The dictionary previously held in
        /// rootWindow is replaced rather than merged, so anything added to it elsewhere is gone
        /// once this runs again. The method takes no input and returns nothing; its only effect is
        /// the new contents of rootWindow. A lookup in rootWindow sees these mappings only after
        /// this method has run.
        /// </summary>
        private static void BatchBuildPath()
        {
            // The field is assigned before any entry is added, so from here until the method
            // returns, rootWindow refers to a dictionary that is still being filled. No comparer
            // is passed, so string keys use the default equality, which is ordinal and
            // case-sensitive. A lookup string must therefore match the returned key exactly.
            EmulatorDictionary.rootWindow = new Dictionary<string, int>();
            // Each line calls ConnectConfig with a fixed integer and uses the returned string as
            // the key. The indexer setter adds the key if it is absent and replaces its value if
            // it is present. A null key would throw ArgumentNullException, stop the build part way
            // and leave rootWindow holding only the entries added before it. For example, this
            // first line maps the string for 30069 to 0.
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30069)] = 0;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30080)] = 1;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30093)] = 2;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30110)] = 3;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30131)] = 4;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30144)] = 5;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30159)] = 6;
            // The arguments are not in ascending order: 30954 sits between 30159 and 30199.
            // Indices come from line position, so inserting, removing or reordering a line shifts
            // every following index. A lookup that expects 7 for this string would then get a
            // different number.
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30954)] = 7;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30199)] = 8;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30218)] = 9;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30239)] = 10;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30256)] = 11;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30265)] = 12;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30276)] = 13;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30289)] = 14;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30302)] = 15;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30313)] = 16;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30322)] = 17;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30329)] = 18;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30336)] = 19;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30347)] = 20;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30356)] = 21;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30365)] = 22;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30372)] = 23;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30383)] = 24;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30394)] = 25;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30403)] = 26;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30414)] = 27;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30433)] = 28;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30442)] = 29;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30453)] = 30;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30468)] = 31;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30485)] = 32;
            // From 30490 to 30568 the arguments step by three while the indices step by one.
            // Within this run only, index = 33 + (argument - 30490) / 3. For example, 30520 gives
            // 33 + 30 / 3 = 43, and 30568 gives 33 + 78 / 3 = 59.
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30490)] = 33;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30493)] = 34;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30496)] = 35;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30499)] = 36;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30502)] = 37;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30505)] = 38;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30508)] = 39;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30511)] = 40;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30514)] = 41;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30517)] = 42;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30520)] = 43;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30523)] = 44;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30526)] = 45;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30529)] = 46;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30532)] = 47;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30535)] = 48;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30538)] = 49;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30541)] = 50;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30544)] = 51;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30547)] = 52;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30550)] = 53;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30553)] = 54;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30556)] = 55;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30559)] = 56;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30562)] = 57;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30565)] = 58;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30568)] = 59;
            // After index 59 the steps become irregular again (30568, then 30591, then 30610), so
            // the formula from the run above no longer holds.
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30591)] = 60;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30610)] = 61;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30635)] = 62;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30658)] = 63;
            // 31376 breaks the otherwise rising arguments around it, yet it still takes the next
            // index in sequence, 64.
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31376)] = 64;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30698)] = 65;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30701)] = 66;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30704)] = 67;
            // The step-by-three run resumed at 30698 is broken here by 28812 and again at index 71
            // by 29210. Those lines still use up an index, so 30707 maps to 69 and 30713 to 72
            // rather than to consecutive values.
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(28812)] = 68;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30707)] = 69;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30710)] = 70;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(29210)] = 71;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30713)] = 72;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30716)] = 73;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30719)] = 74;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30722)] = 75;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30725)] = 76;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30728)] = 77;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30731)] = 78;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30734)] = 79;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30737)] = 80;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30740)] = 81;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30743)] = 82;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30746)] = 83;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30749)] = 84;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30752)] = 85;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30755)] = 86;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30758)] = 87;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30761)] = 88;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30764)] = 89;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30767)] = 90;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30770)] = 91;
            // From here on the arguments jump without a pattern, so an index can only be found by
            // reading its own line.
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30789)] = 92;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30796)] = 93;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30817)] = 94;
            // The argument 31188 first appears here with 95 and is passed again at indices 97,
            // 109, 111, 112, 117 and 125. If ConnectConfig returns the same string each time, each
            // of those lines overwrites the value before it, and the key ends up mapped to 125.
            // Indices 95, 97, 109, 111, 112 and 117 are then held by no key, so the dictionary has
            // fewer entries than there are lines.
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31188)] = 95;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(37162)] = 96;
            // Second use of 31188; under the condition above, this replaces 95 with 97 for the
            // same key rather than adding an entry.
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31188)] = 97;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31201)] = 98;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30909)] = 99;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31230)] = 100;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31311)] = 101;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31108)] = 102;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31121)] = 103;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31398)] = 104;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31328)] = 105;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32422)] = 106;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31029)] = 107;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31630)] = 108;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31188)] = 109;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32535)] = 110;
            // Two consecutive lines pass 31188. Under the same condition, 111 is replaced at once
            // by 112, and neither value survives past index 125.
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31188)] = 111;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31188)] = 112;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30679)] = 113;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30178)] = 114;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30977)] = 115;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31255)] = 116;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31188)] = 117;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31095)] = 118;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31563)] = 119;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31419)] = 120;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31783)] = 121;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32887)] = 122;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31056)] = 123;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31708)] = 124;
            // Last line that passes 31188. If the returned string never changes, 125 is the value
            // that key keeps after the method returns.
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31188)] = 125;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(33000)] = 126;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32516)] = 127;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30838)] = 128;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30859)] = 129;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30868)] = 130;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30937)] = 131;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30902)] = 132;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31888)] = 133;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30922)] = 134;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31473)] = 135;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32064)] = 136;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31581)] = 137;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31002)] = 138;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31757)] = 139;
            // 30276 was already passed at index 13. If ConnectConfig returns the same string
            // again, this line replaces 13 with 140 for that key, so a lookup of that string
            // yields 140 and no key maps to 13.
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(30276)] = 140;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31981)] = 141;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31430)] = 142;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31907)] = 143;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31824)] = 144;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31958)] = 145;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32037)] = 146;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31387)] = 147;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31778)] = 148;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31169)] = 149;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31140)] = 150;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31499)] = 151;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31734)] = 152;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31635)] = 153;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31282)] = 154;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31854)] = 155;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31809)] = 156;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31931)] = 157;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31351)] = 158;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32138)] = 159;
            // As in the rest of this stretch, neighbouring indices come from arguments that are
            // not neighbours (32083, 32096, 32162, 32119). Keeping the lines in this order is what
            // keeps indices 160 to 163 stable.
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32083)] = 160;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32096)] = 161;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32162)] = 162;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32119)] = 163;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32151)] = 164;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31576)] = 165;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32175)] = 166;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32247)] = 167;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32192)] = 168;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32205)] = 169;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32228)] = 170;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32315)] = 171;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32260)] = 172;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32273)] = 173;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32296)] = 174;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31802)] = 175;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32328)] = 176;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32396)] = 177;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32341)] = 178;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32354)] = 179;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32409)] = 180;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32377)] = 181;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32020)] = 182;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31617)] = 183;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32490)] = 184;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32435)] = 185;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32448)] = 186;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32471)] = 187;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32503)] = 188;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31843)] = 189;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31713)] = 190;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32603)] = 191;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32548)] = 192;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32561)] = 193;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32627)] = 194;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32584)] = 195;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32616)] = 196;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31660)] = 197;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32640)] = 198;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32712)] = 199;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32657)] = 200;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32670)] = 201;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32693)] = 202;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32780)] = 203;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32725)] = 204;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32738)] = 205;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32761)] = 206;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32013)] = 207;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32793)] = 208;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32861)] = 209;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32806)] = 210;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32819)] = 211;
            // Last assignment; 222 is the highest index set, and the table is complete only once
            // this line has run. Repeated keys replace values instead of adding entries, so after
            // this method Count can be lower than 223. Count therefore cannot be taken as the
            // highest index plus one.
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32874)] = 212;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32842)] = 213;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31875)] = 214;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31695)] = 215;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32955)] = 216;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32900)] = 217;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32913)] = 218;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32936)] = 219;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32968)] = 220;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(31920)] = 221;
            EmulatorDictionary.rootWindow[ToolboxTable.ConnectConfig(32981)] = 222;
        }
    }
}
