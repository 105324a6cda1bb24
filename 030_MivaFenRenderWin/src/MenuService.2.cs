using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class MenuService : WindowTree
    {
        /// <summary>
        /// Every new instance starts with these two values; later code may change them after
        /// construction.
        /// </summary>
        internal MenuService()
        {
            // 2048 is kept as a literal here and is not derived from any other value in this
            // class.
            this.colorHandle = 2048;
            this.FormatOptions = 256;
        }
        /// <summary>
        /// Rebuilds the static lookup from decoded names to index numbers 0 through 222, in the
        /// order they are assigned below. Each call creates a fresh dictionary, so any entries
        /// added to the old one elsewhere are dropped. The indexer is used rather than Add, so a
        /// name that decodes equal to an earlier one overwrites it instead of throwing; the later
        /// index always wins.
        /// </summary>
        private static void CopyPlugin()
        {
            // The default comparer for string keys is ordinal and case-sensitive, so a lookup must
            // match the decoded text exactly, including case. The field points to this new, empty
            // dictionary before any entries are added.
            timerCollection = new Dictionary<string, int>();
            // Index values run in one unbroken sequence, one per line. If several names decode to
            // the same string, the table holds fewer than 223 entries, and some numbers become
            // unreachable by lookup.
            timerCollection[BuilderDesigner.RebuildEmulator(30069)] = 0;
            timerCollection[BuilderDesigner.RebuildEmulator(30080)] = 1;
            timerCollection[BuilderDesigner.RebuildEmulator(30093)] = 2;
            timerCollection[BuilderDesigner.RebuildEmulator(30110)] = 3;
            timerCollection[BuilderDesigner.RebuildEmulator(30131)] = 4;
            timerCollection[BuilderDesigner.RebuildEmulator(30144)] = 5;
            timerCollection[BuilderDesigner.RebuildEmulator(30159)] = 6;
            timerCollection[BuilderDesigner.RebuildEmulator(30954)] = 7;
            timerCollection[BuilderDesigner.RebuildEmulator(30199)] = 8;
            timerCollection[BuilderDesigner.RebuildEmulator(30218)] = 9;
            timerCollection[BuilderDesigner.RebuildEmulator(30239)] = 10;
            timerCollection[BuilderDesigner.RebuildEmulator(30256)] = 11;
            timerCollection[BuilderDesigner.RebuildEmulator(30265)] = 12;
            // The argument 30276 appears again at index 140. If both calls return the same string,
            // this entry is replaced there, and a lookup yields 140 rather than 13.
            timerCollection[BuilderDesigner.RebuildEmulator(30276)] = 13;
            timerCollection[BuilderDesigner.RebuildEmulator(30289)] = 14;
            timerCollection[BuilderDesigner.RebuildEmulator(30302)] = 15;
            timerCollection[BuilderDesigner.RebuildEmulator(30313)] = 16;
            timerCollection[BuilderDesigner.RebuildEmulator(30322)] = 17;
            timerCollection[BuilderDesigner.RebuildEmulator(30329)] = 18;
            timerCollection[BuilderDesigner.RebuildEmulator(30336)] = 19;
            timerCollection[BuilderDesigner.RebuildEmulator(30347)] = 20;
            timerCollection[BuilderDesigner.RebuildEmulator(30356)] = 21;
            timerCollection[BuilderDesigner.RebuildEmulator(30365)] = 22;
            timerCollection[BuilderDesigner.RebuildEmulator(30372)] = 23;
            timerCollection[BuilderDesigner.RebuildEmulator(30383)] = 24;
            timerCollection[BuilderDesigner.RebuildEmulator(30394)] = 25;
            timerCollection[BuilderDesigner.RebuildEmulator(30403)] = 26;
            timerCollection[BuilderDesigner.RebuildEmulator(30414)] = 27;
            timerCollection[BuilderDesigner.RebuildEmulator(30433)] = 28;
            timerCollection[BuilderDesigner.RebuildEmulator(30442)] = 29;
            timerCollection[BuilderDesigner.RebuildEmulator(30453)] = 30;
            timerCollection[BuilderDesigner.RebuildEmulator(30468)] = 31;
            timerCollection[BuilderDesigner.RebuildEmulator(30485)] = 32;
            timerCollection[BuilderDesigner.RebuildEmulator(30490)] = 33;
            timerCollection[BuilderDesigner.RebuildEmulator(30493)] = 34;
            timerCollection[BuilderDesigner.RebuildEmulator(30496)] = 35;
            timerCollection[BuilderDesigner.RebuildEmulator(30499)] = 36;
            timerCollection[BuilderDesigner.RebuildEmulator(30502)] = 37;
            timerCollection[BuilderDesigner.RebuildEmulator(30505)] = 38;
            timerCollection[BuilderDesigner.RebuildEmulator(30508)] = 39;
            timerCollection[BuilderDesigner.RebuildEmulator(30511)] = 40;
            timerCollection[BuilderDesigner.RebuildEmulator(30514)] = 41;
            timerCollection[BuilderDesigner.RebuildEmulator(30517)] = 42;
            timerCollection[BuilderDesigner.RebuildEmulator(30520)] = 43;
            timerCollection[BuilderDesigner.RebuildEmulator(30523)] = 44;
            timerCollection[BuilderDesigner.RebuildEmulator(30526)] = 45;
            timerCollection[BuilderDesigner.RebuildEmulator(30529)] = 46;
            timerCollection[BuilderDesigner.RebuildEmulator(30532)] = 47;
            timerCollection[BuilderDesigner.RebuildEmulator(30535)] = 48;
            timerCollection[BuilderDesigner.RebuildEmulator(30538)] = 49;
            timerCollection[BuilderDesigner.RebuildEmulator(30541)] = 50;
            timerCollection[BuilderDesigner.RebuildEmulator(30544)] = 51;
            timerCollection[BuilderDesigner.RebuildEmulator(30547)] = 52;
            timerCollection[BuilderDesigner.RebuildEmulator(30550)] = 53;
            timerCollection[BuilderDesigner.RebuildEmulator(30553)] = 54;
            timerCollection[BuilderDesigner.RebuildEmulator(30556)] = 55;
            timerCollection[BuilderDesigner.RebuildEmulator(30559)] = 56;
            timerCollection[BuilderDesigner.RebuildEmulator(30562)] = 57;
            timerCollection[BuilderDesigner.RebuildEmulator(30565)] = 58;
            timerCollection[BuilderDesigner.RebuildEmulator(30568)] = 59;
            timerCollection[BuilderDesigner.RebuildEmulator(30591)] = 60;
            timerCollection[BuilderDesigner.RebuildEmulator(30610)] = 61;
            timerCollection[BuilderDesigner.RebuildEmulator(30635)] = 62;
            timerCollection[BuilderDesigner.RebuildEmulator(30658)] = 63;
            // The arguments around here are not in ascending order, and some are far outside the
            // neighbouring range. Each pairing stands on its own, so edit one line at a time
            // rather than renumbering a block.
            timerCollection[BuilderDesigner.RebuildEmulator(31376)] = 64;
            timerCollection[BuilderDesigner.RebuildEmulator(30698)] = 65;
            timerCollection[BuilderDesigner.RebuildEmulator(30701)] = 66;
            timerCollection[BuilderDesigner.RebuildEmulator(30704)] = 67;
            timerCollection[BuilderDesigner.RebuildEmulator(28812)] = 68;
            timerCollection[BuilderDesigner.RebuildEmulator(30707)] = 69;
            timerCollection[BuilderDesigner.RebuildEmulator(30710)] = 70;
            timerCollection[BuilderDesigner.RebuildEmulator(29210)] = 71;
            timerCollection[BuilderDesigner.RebuildEmulator(30713)] = 72;
            timerCollection[BuilderDesigner.RebuildEmulator(30716)] = 73;
            timerCollection[BuilderDesigner.RebuildEmulator(30719)] = 74;
            timerCollection[BuilderDesigner.RebuildEmulator(30722)] = 75;
            timerCollection[BuilderDesigner.RebuildEmulator(30725)] = 76;
            timerCollection[BuilderDesigner.RebuildEmulator(30728)] = 77;
            timerCollection[BuilderDesigner.RebuildEmulator(30731)] = 78;
            timerCollection[BuilderDesigner.RebuildEmulator(30734)] = 79;
            timerCollection[BuilderDesigner.RebuildEmulator(30737)] = 80;
            timerCollection[BuilderDesigner.RebuildEmulator(30740)] = 81;
            timerCollection[BuilderDesigner.RebuildEmulator(30743)] = 82;
            timerCollection[BuilderDesigner.RebuildEmulator(30746)] = 83;
            timerCollection[BuilderDesigner.RebuildEmulator(30749)] = 84;
            timerCollection[BuilderDesigner.RebuildEmulator(30752)] = 85;
            timerCollection[BuilderDesigner.RebuildEmulator(30755)] = 86;
            timerCollection[BuilderDesigner.RebuildEmulator(30758)] = 87;
            timerCollection[BuilderDesigner.RebuildEmulator(30761)] = 88;
            timerCollection[BuilderDesigner.RebuildEmulator(30764)] = 89;
            timerCollection[BuilderDesigner.RebuildEmulator(30767)] = 90;
            timerCollection[BuilderDesigner.RebuildEmulator(30770)] = 91;
            timerCollection[BuilderDesigner.RebuildEmulator(30789)] = 92;
            timerCollection[BuilderDesigner.RebuildEmulator(30796)] = 93;
            timerCollection[BuilderDesigner.RebuildEmulator(30817)] = 94;
            // The argument 31188 is used again for indices 97, 109, 111, 112, 117 and 125. With
            // equal decoded strings, each assignment replaces the one before it. The key ends up
            // mapped to 125, and 95, 97, 109, 111, 112 and 117 are never returned for it.
            timerCollection[BuilderDesigner.RebuildEmulator(31188)] = 95;
            timerCollection[BuilderDesigner.RebuildEmulator(37162)] = 96;
            // This line overwrites the value set for index 95 when the decoded names are equal. It
            // is in turn overwritten by the later uses of 31188.
            timerCollection[BuilderDesigner.RebuildEmulator(31188)] = 97;
            timerCollection[BuilderDesigner.RebuildEmulator(31201)] = 98;
            timerCollection[BuilderDesigner.RebuildEmulator(30909)] = 99;
            timerCollection[BuilderDesigner.RebuildEmulator(31230)] = 100;
            timerCollection[BuilderDesigner.RebuildEmulator(31311)] = 101;
            timerCollection[BuilderDesigner.RebuildEmulator(31108)] = 102;
            timerCollection[BuilderDesigner.RebuildEmulator(31121)] = 103;
            timerCollection[BuilderDesigner.RebuildEmulator(31398)] = 104;
            timerCollection[BuilderDesigner.RebuildEmulator(31328)] = 105;
            // The argument 32422 is paired with index 106 here, while nearby lines pair arguments
            // near 31000 with indices near 100. Order of arguments does not follow order of
            // indices anywhere in the second half of the table.
            timerCollection[BuilderDesigner.RebuildEmulator(32422)] = 106;
            timerCollection[BuilderDesigner.RebuildEmulator(31029)] = 107;
            timerCollection[BuilderDesigner.RebuildEmulator(31630)] = 108;
            timerCollection[BuilderDesigner.RebuildEmulator(31188)] = 109;
            timerCollection[BuilderDesigner.RebuildEmulator(32535)] = 110;
            timerCollection[BuilderDesigner.RebuildEmulator(31188)] = 111;
            timerCollection[BuilderDesigner.RebuildEmulator(31188)] = 112;
            timerCollection[BuilderDesigner.RebuildEmulator(30679)] = 113;
            timerCollection[BuilderDesigner.RebuildEmulator(30178)] = 114;
            timerCollection[BuilderDesigner.RebuildEmulator(30977)] = 115;
            timerCollection[BuilderDesigner.RebuildEmulator(31255)] = 116;
            // This is the last of several repeats of 31188 before index 125. Removing the entry
            // for 125 would leave this key mapped to 117 instead.
            timerCollection[BuilderDesigner.RebuildEmulator(31188)] = 117;
            timerCollection[BuilderDesigner.RebuildEmulator(31095)] = 118;
            timerCollection[BuilderDesigner.RebuildEmulator(31563)] = 119;
            timerCollection[BuilderDesigner.RebuildEmulator(31419)] = 120;
            timerCollection[BuilderDesigner.RebuildEmulator(31783)] = 121;
            timerCollection[BuilderDesigner.RebuildEmulator(32887)] = 122;
            timerCollection[BuilderDesigner.RebuildEmulator(31056)] = 123;
            timerCollection[BuilderDesigner.RebuildEmulator(31708)] = 124;
            // This is the final use of 31188, so this is the value a lookup for that decoded name
            // returns. Any entry for the same key placed after it would change the result.
            timerCollection[BuilderDesigner.RebuildEmulator(31188)] = 125;
            timerCollection[BuilderDesigner.RebuildEmulator(33000)] = 126;
            timerCollection[BuilderDesigner.RebuildEmulator(32516)] = 127;
            timerCollection[BuilderDesigner.RebuildEmulator(30838)] = 128;
            timerCollection[BuilderDesigner.RebuildEmulator(30859)] = 129;
            timerCollection[BuilderDesigner.RebuildEmulator(30868)] = 130;
            timerCollection[BuilderDesigner.RebuildEmulator(30937)] = 131;
            timerCollection[BuilderDesigner.RebuildEmulator(30902)] = 132;
            timerCollection[BuilderDesigner.RebuildEmulator(31888)] = 133;
            timerCollection[BuilderDesigner.RebuildEmulator(30922)] = 134;
            timerCollection[BuilderDesigner.RebuildEmulator(31473)] = 135;
            timerCollection[BuilderDesigner.RebuildEmulator(32064)] = 136;
            timerCollection[BuilderDesigner.RebuildEmulator(31581)] = 137;
            timerCollection[BuilderDesigner.RebuildEmulator(31002)] = 138;
            timerCollection[BuilderDesigner.RebuildEmulator(31757)] = 139;
            // This is the later use of 30276, so when the decoded strings match, lookups return
            // 140 and the assignment for index 13 has no lasting effect.
            timerCollection[BuilderDesigner.RebuildEmulator(30276)] = 140;
            timerCollection[BuilderDesigner.RebuildEmulator(31981)] = 141;
            timerCollection[BuilderDesigner.RebuildEmulator(31430)] = 142;
            timerCollection[BuilderDesigner.RebuildEmulator(31907)] = 143;
            timerCollection[BuilderDesigner.RebuildEmulator(31824)] = 144;
            timerCollection[BuilderDesigner.RebuildEmulator(31958)] = 145;
            timerCollection[BuilderDesigner.RebuildEmulator(32037)] = 146;
            timerCollection[BuilderDesigner.RebuildEmulator(31387)] = 147;
            timerCollection[BuilderDesigner.RebuildEmulator(31778)] = 148;
            timerCollection[BuilderDesigner.RebuildEmulator(31169)] = 149;
            timerCollection[BuilderDesigner.RebuildEmulator(31140)] = 150;
            timerCollection[BuilderDesigner.RebuildEmulator(31499)] = 151;
            timerCollection[BuilderDesigner.RebuildEmulator(31734)] = 152;
            timerCollection[BuilderDesigner.RebuildEmulator(31635)] = 153;
            timerCollection[BuilderDesigner.RebuildEmulator(31282)] = 154;
            timerCollection[BuilderDesigner.RebuildEmulator(31854)] = 155;
            timerCollection[BuilderDesigner.RebuildEmulator(31809)] = 156;
            timerCollection[BuilderDesigner.RebuildEmulator(31931)] = 157;
            timerCollection[BuilderDesigner.RebuildEmulator(31351)] = 158;
            timerCollection[BuilderDesigner.RebuildEmulator(32138)] = 159;
            timerCollection[BuilderDesigner.RebuildEmulator(32083)] = 160;
            timerCollection[BuilderDesigner.RebuildEmulator(32096)] = 161;
            timerCollection[BuilderDesigner.RebuildEmulator(32162)] = 162;
            timerCollection[BuilderDesigner.RebuildEmulator(32119)] = 163;
            timerCollection[BuilderDesigner.RebuildEmulator(32151)] = 164;
            timerCollection[BuilderDesigner.RebuildEmulator(31576)] = 165;
            timerCollection[BuilderDesigner.RebuildEmulator(32175)] = 166;
            timerCollection[BuilderDesigner.RebuildEmulator(32247)] = 167;
            timerCollection[BuilderDesigner.RebuildEmulator(32192)] = 168;
            timerCollection[BuilderDesigner.RebuildEmulator(32205)] = 169;
            timerCollection[BuilderDesigner.RebuildEmulator(32228)] = 170;
            timerCollection[BuilderDesigner.RebuildEmulator(32315)] = 171;
            timerCollection[BuilderDesigner.RebuildEmulator(32260)] = 172;
            timerCollection[BuilderDesigner.RebuildEmulator(32273)] = 173;
            timerCollection[BuilderDesigner.RebuildEmulator(32296)] = 174;
            timerCollection[BuilderDesigner.RebuildEmulator(31802)] = 175;
            timerCollection[BuilderDesigner.RebuildEmulator(32328)] = 176;
            timerCollection[BuilderDesigner.RebuildEmulator(32396)] = 177;
            timerCollection[BuilderDesigner.RebuildEmulator(32341)] = 178;
            timerCollection[BuilderDesigner.RebuildEmulator(32354)] = 179;
            timerCollection[BuilderDesigner.RebuildEmulator(32409)] = 180;
            timerCollection[BuilderDesigner.RebuildEmulator(32377)] = 181;
            timerCollection[BuilderDesigner.RebuildEmulator(32020)] = 182;
            timerCollection[BuilderDesigner.RebuildEmulator(31617)] = 183;
            timerCollection[BuilderDesigner.RebuildEmulator(32490)] = 184;
            timerCollection[BuilderDesigner.RebuildEmulator(32435)] = 185;
            timerCollection[BuilderDesigner.RebuildEmulator(32448)] = 186;
            timerCollection[BuilderDesigner.RebuildEmulator(32471)] = 187;
            timerCollection[BuilderDesigner.RebuildEmulator(32503)] = 188;
            timerCollection[BuilderDesigner.RebuildEmulator(31843)] = 189;
            timerCollection[BuilderDesigner.RebuildEmulator(31713)] = 190;
            timerCollection[BuilderDesigner.RebuildEmulator(32603)] = 191;
            timerCollection[BuilderDesigner.RebuildEmulator(32548)] = 192;
            timerCollection[BuilderDesigner.RebuildEmulator(32561)] = 193;
            timerCollection[BuilderDesigner.RebuildEmulator(32627)] = 194;
            timerCollection[BuilderDesigner.RebuildEmulator(32584)] = 195;
            timerCollection[BuilderDesigner.RebuildEmulator(32616)] = 196;
            timerCollection[BuilderDesigner.RebuildEmulator(31660)] = 197;
            timerCollection[BuilderDesigner.RebuildEmulator(32640)] = 198;
            timerCollection[BuilderDesigner.RebuildEmulator(32712)] = 199;
            timerCollection[BuilderDesigner.RebuildEmulator(32657)] = 200;
            timerCollection[BuilderDesigner.RebuildEmulator(32670)] = 201;
            timerCollection[BuilderDesigner.RebuildEmulator(32693)] = 202;
            timerCollection[BuilderDesigner.RebuildEmulator(32780)] = 203;
            timerCollection[BuilderDesigner.RebuildEmulator(32725)] = 204;
            timerCollection[BuilderDesigner.RebuildEmulator(32738)] = 205;
            timerCollection[BuilderDesigner.RebuildEmulator(32761)] = 206;
            timerCollection[BuilderDesigner.RebuildEmulator(32013)] = 207;
            timerCollection[BuilderDesigner.RebuildEmulator(32793)] = 208;
            timerCollection[BuilderDesigner.RebuildEmulator(32861)] = 209;
            timerCollection[BuilderDesigner.RebuildEmulator(32806)] = 210;
            timerCollection[BuilderDesigner.RebuildEmulator(32819)] = 211;
            timerCollection[BuilderDesigner.RebuildEmulator(32874)] = 212;
            timerCollection[BuilderDesigner.RebuildEmulator(32842)] = 213;
            timerCollection[BuilderDesigner.RebuildEmulator(31875)] = 214;
            timerCollection[BuilderDesigner.RebuildEmulator(31695)] = 215;
            timerCollection[BuilderDesigner.RebuildEmulator(32955)] = 216;
            timerCollection[BuilderDesigner.RebuildEmulator(32900)] = 217;
            timerCollection[BuilderDesigner.RebuildEmulator(32913)] = 218;
            timerCollection[BuilderDesigner.RebuildEmulator(32936)] = 219;
            timerCollection[BuilderDesigner.RebuildEmulator(32968)] = 220;
            timerCollection[BuilderDesigner.RebuildEmulator(31920)] = 221;
            // 222 is the highest index assigned. Code that sizes an array from this table should
            // use 223 slots, not the dictionary's Count, because repeated keys make Count smaller
            // than 223.
            timerCollection[BuilderDesigner.RebuildEmulator(32981)] = 222;
        }
    }
}
