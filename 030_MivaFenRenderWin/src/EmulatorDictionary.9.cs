/*
 * Builds a shared lookup from strings to small integer codes. It rebinds the class's static field
 * activeSyncObject to a new Dictionary<string, int>. Each statement then adds one entry, whose key
 * is whatever ToolboxTable.ConnectConfig returns for a fixed integer argument and whose value is
 * the statement's position, counting from 0 up to 222. Nothing is read back here; the filled map
 * is left in the field for other code of the class. Entries go in through the indexer, so a key
 * produced more than once keeps only the value from its last statement.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class EmulatorDictionary : StubResolver
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the rebuilt map in
        /// activeSyncObject. Each call starts again from an empty dictionary, so calling it twice
        /// gives the same contents as calling it once, provided ConnectConfig returns the same
        /// strings for the same arguments.
        /// </summary>
        private static void CloneBuilder()
        {
            // The field is replaced first, so every following statement writes into the new map. A
            // dictionary the field held before is no longer reachable through it, though code that
            // kept its own reference still sees the old one. No comparer is passed, so keys match
            // by ordinal, case-sensitive string equality, and strings that differ only in case
            // become separate entries.
            activeSyncObject = new Dictionary<string, int>();
            // Each value is the running index of its statement, starting here at 0. If
            // ConnectConfig returned null for an argument, this indexer would throw
            // ArgumentNullException. Any exception ends the method with the field holding only the
            // entries added so far.
            activeSyncObject[ToolboxTable.ConnectConfig(30069)] = 0;
            activeSyncObject[ToolboxTable.ConnectConfig(30080)] = 1;
            activeSyncObject[ToolboxTable.ConnectConfig(30093)] = 2;
            activeSyncObject[ToolboxTable.ConnectConfig(30110)] = 3;
            activeSyncObject[ToolboxTable.ConnectConfig(30131)] = 4;
            activeSyncObject[ToolboxTable.ConnectConfig(30144)] = 5;
            activeSyncObject[ToolboxTable.ConnectConfig(30159)] = 6;
            // Values follow statement order, not argument order. 30954 sits between 30159 and
            // 30199 yet takes 7 because it is the eighth statement, and 30199 then takes 8.
            activeSyncObject[ToolboxTable.ConnectConfig(30954)] = 7;
            activeSyncObject[ToolboxTable.ConnectConfig(30199)] = 8;
            activeSyncObject[ToolboxTable.ConnectConfig(30218)] = 9;
            activeSyncObject[ToolboxTable.ConnectConfig(30239)] = 10;
            activeSyncObject[ToolboxTable.ConnectConfig(30256)] = 11;
            activeSyncObject[ToolboxTable.ConnectConfig(30265)] = 12;
            activeSyncObject[ToolboxTable.ConnectConfig(30276)] = 13;
            activeSyncObject[ToolboxTable.ConnectConfig(30289)] = 14;
            activeSyncObject[ToolboxTable.ConnectConfig(30302)] = 15;
            activeSyncObject[ToolboxTable.ConnectConfig(30313)] = 16;
            activeSyncObject[ToolboxTable.ConnectConfig(30322)] = 17;
            activeSyncObject[ToolboxTable.ConnectConfig(30329)] = 18;
            activeSyncObject[ToolboxTable.ConnectConfig(30336)] = 19;
            activeSyncObject[ToolboxTable.ConnectConfig(30347)] = 20;
            activeSyncObject[ToolboxTable.ConnectConfig(30356)] = 21;
            activeSyncObject[ToolboxTable.ConnectConfig(30365)] = 22;
            activeSyncObject[ToolboxTable.ConnectConfig(30372)] = 23;
            activeSyncObject[ToolboxTable.ConnectConfig(30383)] = 24;
            activeSyncObject[ToolboxTable.ConnectConfig(30394)] = 25;
            activeSyncObject[ToolboxTable.ConnectConfig(30403)] = 26;
            activeSyncObject[ToolboxTable.ConnectConfig(30414)] = 27;
            activeSyncObject[ToolboxTable.ConnectConfig(30433)] = 28;
            activeSyncObject[ToolboxTable.ConnectConfig(30442)] = 29;
            activeSyncObject[ToolboxTable.ConnectConfig(30453)] = 30;
            activeSyncObject[ToolboxTable.ConnectConfig(30468)] = 31;
            activeSyncObject[ToolboxTable.ConnectConfig(30485)] = 32;
            // From here through 30568 the arguments rise in steps of 3 while the values rise by 1:
            // 30490 gives 33, 30493 gives 34 and 30496 gives 35. Nothing derives one number from
            // the other; each pair is written out literally.
            activeSyncObject[ToolboxTable.ConnectConfig(30490)] = 33;
            activeSyncObject[ToolboxTable.ConnectConfig(30493)] = 34;
            activeSyncObject[ToolboxTable.ConnectConfig(30496)] = 35;
            activeSyncObject[ToolboxTable.ConnectConfig(30499)] = 36;
            activeSyncObject[ToolboxTable.ConnectConfig(30502)] = 37;
            activeSyncObject[ToolboxTable.ConnectConfig(30505)] = 38;
            activeSyncObject[ToolboxTable.ConnectConfig(30508)] = 39;
            activeSyncObject[ToolboxTable.ConnectConfig(30511)] = 40;
            activeSyncObject[ToolboxTable.ConnectConfig(30514)] = 41;
            activeSyncObject[ToolboxTable.ConnectConfig(30517)] = 42;
            activeSyncObject[ToolboxTable.ConnectConfig(30520)] = 43;
            activeSyncObject[ToolboxTable.ConnectConfig(30523)] = 44;
            activeSyncObject[ToolboxTable.ConnectConfig(30526)] = 45;
            activeSyncObject[ToolboxTable.ConnectConfig(30529)] = 46;
            activeSyncObject[ToolboxTable.ConnectConfig(30532)] = 47;
            activeSyncObject[ToolboxTable.ConnectConfig(30535)] = 48;
            activeSyncObject[ToolboxTable.ConnectConfig(30538)] = 49;
            activeSyncObject[ToolboxTable.ConnectConfig(30541)] = 50;
            activeSyncObject[ToolboxTable.ConnectConfig(30544)] = 51;
            activeSyncObject[ToolboxTable.ConnectConfig(30547)] = 52;
            activeSyncObject[ToolboxTable.ConnectConfig(30550)] = 53;
            activeSyncObject[ToolboxTable.ConnectConfig(30553)] = 54;
            activeSyncObject[ToolboxTable.ConnectConfig(30556)] = 55;
            activeSyncObject[ToolboxTable.ConnectConfig(30559)] = 56;
            activeSyncObject[ToolboxTable.ConnectConfig(30562)] = 57;
            activeSyncObject[ToolboxTable.ConnectConfig(30565)] = 58;
            activeSyncObject[ToolboxTable.ConnectConfig(30568)] = 59;
            activeSyncObject[ToolboxTable.ConnectConfig(30591)] = 60;
            activeSyncObject[ToolboxTable.ConnectConfig(30610)] = 61;
            activeSyncObject[ToolboxTable.ConnectConfig(30635)] = 62;
            activeSyncObject[ToolboxTable.ConnectConfig(30658)] = 63;
            // 31376 breaks the ascending run around it and maps to 64. The same happens below for
            // 28812 at 68 and 29210 at 71, which are smaller than their neighbours but still take
            // the next index in line.
            activeSyncObject[ToolboxTable.ConnectConfig(31376)] = 64;
            activeSyncObject[ToolboxTable.ConnectConfig(30698)] = 65;
            activeSyncObject[ToolboxTable.ConnectConfig(30701)] = 66;
            activeSyncObject[ToolboxTable.ConnectConfig(30704)] = 67;
            activeSyncObject[ToolboxTable.ConnectConfig(28812)] = 68;
            activeSyncObject[ToolboxTable.ConnectConfig(30707)] = 69;
            activeSyncObject[ToolboxTable.ConnectConfig(30710)] = 70;
            activeSyncObject[ToolboxTable.ConnectConfig(29210)] = 71;
            activeSyncObject[ToolboxTable.ConnectConfig(30713)] = 72;
            activeSyncObject[ToolboxTable.ConnectConfig(30716)] = 73;
            activeSyncObject[ToolboxTable.ConnectConfig(30719)] = 74;
            activeSyncObject[ToolboxTable.ConnectConfig(30722)] = 75;
            activeSyncObject[ToolboxTable.ConnectConfig(30725)] = 76;
            activeSyncObject[ToolboxTable.ConnectConfig(30728)] = 77;
            activeSyncObject[ToolboxTable.ConnectConfig(30731)] = 78;
            activeSyncObject[ToolboxTable.ConnectConfig(30734)] = 79;
            activeSyncObject[ToolboxTable.ConnectConfig(30737)] = 80;
            activeSyncObject[ToolboxTable.ConnectConfig(30740)] = 81;
            activeSyncObject[ToolboxTable.ConnectConfig(30743)] = 82;
            activeSyncObject[ToolboxTable.ConnectConfig(30746)] = 83;
            activeSyncObject[ToolboxTable.ConnectConfig(30749)] = 84;
            activeSyncObject[ToolboxTable.ConnectConfig(30752)] = 85;
            activeSyncObject[ToolboxTable.ConnectConfig(30755)] = 86;
            activeSyncObject[ToolboxTable.ConnectConfig(30758)] = 87;
            activeSyncObject[ToolboxTable.ConnectConfig(30761)] = 88;
            activeSyncObject[ToolboxTable.ConnectConfig(30764)] = 89;
            activeSyncObject[ToolboxTable.ConnectConfig(30767)] = 90;
            activeSyncObject[ToolboxTable.ConnectConfig(30770)] = 91;
            activeSyncObject[ToolboxTable.ConnectConfig(30789)] = 92;
            activeSyncObject[ToolboxTable.ConnectConfig(30796)] = 93;
            activeSyncObject[ToolboxTable.ConnectConfig(30817)] = 94;
            // This is the first of several statements with argument 31188, and here its key is set
            // to 95. Assigning through the indexer replaces the value of an existing key instead
            // of throwing. The later statements with 31188, at values 97, 109, 111, 112, 117 and
            // 125, each overwrite the one before.
            activeSyncObject[ToolboxTable.ConnectConfig(31188)] = 95;
            activeSyncObject[ToolboxTable.ConnectConfig(37162)] = 96;
            // Reassigns the 31188 key from 95 to 97. The entry for 37162 added just before keeps
            // 96, since only keys that compare equal are affected.
            activeSyncObject[ToolboxTable.ConnectConfig(31188)] = 97;
            activeSyncObject[ToolboxTable.ConnectConfig(31201)] = 98;
            activeSyncObject[ToolboxTable.ConnectConfig(30909)] = 99;
            activeSyncObject[ToolboxTable.ConnectConfig(31230)] = 100;
            activeSyncObject[ToolboxTable.ConnectConfig(31311)] = 101;
            activeSyncObject[ToolboxTable.ConnectConfig(31108)] = 102;
            activeSyncObject[ToolboxTable.ConnectConfig(31121)] = 103;
            activeSyncObject[ToolboxTable.ConnectConfig(31398)] = 104;
            activeSyncObject[ToolboxTable.ConnectConfig(31328)] = 105;
            activeSyncObject[ToolboxTable.ConnectConfig(32422)] = 106;
            activeSyncObject[ToolboxTable.ConnectConfig(31029)] = 107;
            activeSyncObject[ToolboxTable.ConnectConfig(31630)] = 108;
            // Third write of the 31188 key, moving it to 109. The next statement but one sets it
            // to 111, and the one after that to 112, with nothing reading the value in between.
            activeSyncObject[ToolboxTable.ConnectConfig(31188)] = 109;
            activeSyncObject[ToolboxTable.ConnectConfig(32535)] = 110;
            activeSyncObject[ToolboxTable.ConnectConfig(31188)] = 111;
            activeSyncObject[ToolboxTable.ConnectConfig(31188)] = 112;
            activeSyncObject[ToolboxTable.ConnectConfig(30679)] = 113;
            activeSyncObject[ToolboxTable.ConnectConfig(30178)] = 114;
            activeSyncObject[ToolboxTable.ConnectConfig(30977)] = 115;
            activeSyncObject[ToolboxTable.ConnectConfig(31255)] = 116;
            activeSyncObject[ToolboxTable.ConnectConfig(31188)] = 117;
            activeSyncObject[ToolboxTable.ConnectConfig(31095)] = 118;
            activeSyncObject[ToolboxTable.ConnectConfig(31563)] = 119;
            activeSyncObject[ToolboxTable.ConnectConfig(31419)] = 120;
            activeSyncObject[ToolboxTable.ConnectConfig(31783)] = 121;
            activeSyncObject[ToolboxTable.ConnectConfig(32887)] = 122;
            activeSyncObject[ToolboxTable.ConnectConfig(31056)] = 123;
            activeSyncObject[ToolboxTable.ConnectConfig(31708)] = 124;
            // Last write of the 31188 key, so after the method ends that key maps to 125. The
            // values 95, 97, 109, 111, 112 and 117 were only ever bound to that key, so none of
            // them remains as a value in the finished map.
            activeSyncObject[ToolboxTable.ConnectConfig(31188)] = 125;
            activeSyncObject[ToolboxTable.ConnectConfig(33000)] = 126;
            activeSyncObject[ToolboxTable.ConnectConfig(32516)] = 127;
            // From here on the arguments follow no sorted order; for example, 30838 gives 128 and
            // 31888 gives 133. The values still climb by exactly one per statement. A new entry
            // needs a value not already used, and removing a statement leaves a gap in the 0 to
            // 222 range that nothing fills.
            activeSyncObject[ToolboxTable.ConnectConfig(30838)] = 128;
            activeSyncObject[ToolboxTable.ConnectConfig(30859)] = 129;
            activeSyncObject[ToolboxTable.ConnectConfig(30868)] = 130;
            activeSyncObject[ToolboxTable.ConnectConfig(30937)] = 131;
            activeSyncObject[ToolboxTable.ConnectConfig(30902)] = 132;
            activeSyncObject[ToolboxTable.ConnectConfig(31888)] = 133;
            activeSyncObject[ToolboxTable.ConnectConfig(30922)] = 134;
            activeSyncObject[ToolboxTable.ConnectConfig(31473)] = 135;
            activeSyncObject[ToolboxTable.ConnectConfig(32064)] = 136;
            activeSyncObject[ToolboxTable.ConnectConfig(31581)] = 137;
            activeSyncObject[ToolboxTable.ConnectConfig(31002)] = 138;
            activeSyncObject[ToolboxTable.ConnectConfig(31757)] = 139;
            activeSyncObject[ToolboxTable.ConnectConfig(32002)] = 140;
            activeSyncObject[ToolboxTable.ConnectConfig(31981)] = 141;
            activeSyncObject[ToolboxTable.ConnectConfig(31430)] = 142;
            activeSyncObject[ToolboxTable.ConnectConfig(31907)] = 143;
            activeSyncObject[ToolboxTable.ConnectConfig(31824)] = 144;
            activeSyncObject[ToolboxTable.ConnectConfig(31958)] = 145;
            activeSyncObject[ToolboxTable.ConnectConfig(32037)] = 146;
            activeSyncObject[ToolboxTable.ConnectConfig(31387)] = 147;
            activeSyncObject[ToolboxTable.ConnectConfig(31778)] = 148;
            // Statements with different arguments do not affect each other, so their order matters
            // only in two cases. One is an argument that repeats. The other is two distinct
            // arguments that ConnectConfig turns into equal strings. In both cases the later
            // statement's value is the one kept.
            activeSyncObject[ToolboxTable.ConnectConfig(31169)] = 149;
            activeSyncObject[ToolboxTable.ConnectConfig(31140)] = 150;
            activeSyncObject[ToolboxTable.ConnectConfig(31499)] = 151;
            activeSyncObject[ToolboxTable.ConnectConfig(31734)] = 152;
            activeSyncObject[ToolboxTable.ConnectConfig(31635)] = 153;
            activeSyncObject[ToolboxTable.ConnectConfig(31282)] = 154;
            activeSyncObject[ToolboxTable.ConnectConfig(31854)] = 155;
            activeSyncObject[ToolboxTable.ConnectConfig(31809)] = 156;
            activeSyncObject[ToolboxTable.ConnectConfig(31931)] = 157;
            activeSyncObject[ToolboxTable.ConnectConfig(31351)] = 158;
            activeSyncObject[ToolboxTable.ConnectConfig(32138)] = 159;
            activeSyncObject[ToolboxTable.ConnectConfig(32083)] = 160;
            activeSyncObject[ToolboxTable.ConnectConfig(32096)] = 161;
            activeSyncObject[ToolboxTable.ConnectConfig(32162)] = 162;
            activeSyncObject[ToolboxTable.ConnectConfig(32119)] = 163;
            activeSyncObject[ToolboxTable.ConnectConfig(32151)] = 164;
            activeSyncObject[ToolboxTable.ConnectConfig(31576)] = 165;
            activeSyncObject[ToolboxTable.ConnectConfig(32175)] = 166;
            activeSyncObject[ToolboxTable.ConnectConfig(32247)] = 167;
            activeSyncObject[ToolboxTable.ConnectConfig(32192)] = 168;
            activeSyncObject[ToolboxTable.ConnectConfig(32205)] = 169;
            activeSyncObject[ToolboxTable.ConnectConfig(32228)] = 170;
            activeSyncObject[ToolboxTable.ConnectConfig(32315)] = 171;
            activeSyncObject[ToolboxTable.ConnectConfig(32260)] = 172;
            activeSyncObject[ToolboxTable.ConnectConfig(32273)] = 173;
            activeSyncObject[ToolboxTable.ConnectConfig(32296)] = 174;
            activeSyncObject[ToolboxTable.ConnectConfig(31802)] = 175;
            activeSyncObject[ToolboxTable.ConnectConfig(32328)] = 176;
            activeSyncObject[ToolboxTable.ConnectConfig(32396)] = 177;
            activeSyncObject[ToolboxTable.ConnectConfig(32341)] = 178;
            activeSyncObject[ToolboxTable.ConnectConfig(32354)] = 179;
            activeSyncObject[ToolboxTable.ConnectConfig(32409)] = 180;
            activeSyncObject[ToolboxTable.ConnectConfig(32377)] = 181;
            activeSyncObject[ToolboxTable.ConnectConfig(32020)] = 182;
            activeSyncObject[ToolboxTable.ConnectConfig(31617)] = 183;
            activeSyncObject[ToolboxTable.ConnectConfig(32490)] = 184;
            activeSyncObject[ToolboxTable.ConnectConfig(32435)] = 185;
            activeSyncObject[ToolboxTable.ConnectConfig(32448)] = 186;
            activeSyncObject[ToolboxTable.ConnectConfig(32471)] = 187;
            activeSyncObject[ToolboxTable.ConnectConfig(32503)] = 188;
            activeSyncObject[ToolboxTable.ConnectConfig(31843)] = 189;
            activeSyncObject[ToolboxTable.ConnectConfig(31713)] = 190;
            activeSyncObject[ToolboxTable.ConnectConfig(32603)] = 191;
            activeSyncObject[ToolboxTable.ConnectConfig(32548)] = 192;
            activeSyncObject[ToolboxTable.ConnectConfig(32561)] = 193;
            activeSyncObject[ToolboxTable.ConnectConfig(32627)] = 194;
            activeSyncObject[ToolboxTable.ConnectConfig(32584)] = 195;
            activeSyncObject[ToolboxTable.ConnectConfig(32616)] = 196;
            activeSyncObject[ToolboxTable.ConnectConfig(31660)] = 197;
            activeSyncObject[ToolboxTable.ConnectConfig(32640)] = 198;
            activeSyncObject[ToolboxTable.ConnectConfig(32712)] = 199;
            activeSyncObject[ToolboxTable.ConnectConfig(32657)] = 200;
            activeSyncObject[ToolboxTable.ConnectConfig(32670)] = 201;
            activeSyncObject[ToolboxTable.ConnectConfig(32693)] = 202;
            activeSyncObject[ToolboxTable.ConnectConfig(32780)] = 203;
            activeSyncObject[ToolboxTable.ConnectConfig(32725)] = 204;
            activeSyncObject[ToolboxTable.ConnectConfig(32738)] = 205;
            activeSyncObject[ToolboxTable.ConnectConfig(32761)] = 206;
            activeSyncObject[ToolboxTable.ConnectConfig(32013)] = 207;
            activeSyncObject[ToolboxTable.ConnectConfig(32793)] = 208;
            activeSyncObject[ToolboxTable.ConnectConfig(32861)] = 209;
            activeSyncObject[ToolboxTable.ConnectConfig(32806)] = 210;
            activeSyncObject[ToolboxTable.ConnectConfig(32819)] = 211;
            activeSyncObject[ToolboxTable.ConnectConfig(32874)] = 212;
            activeSyncObject[ToolboxTable.ConnectConfig(32842)] = 213;
            activeSyncObject[ToolboxTable.ConnectConfig(31875)] = 214;
            activeSyncObject[ToolboxTable.ConnectConfig(31695)] = 215;
            activeSyncObject[ToolboxTable.ConnectConfig(32955)] = 216;
            activeSyncObject[ToolboxTable.ConnectConfig(32900)] = 217;
            activeSyncObject[ToolboxTable.ConnectConfig(32913)] = 218;
            activeSyncObject[ToolboxTable.ConnectConfig(32936)] = 219;
            activeSyncObject[ToolboxTable.ConnectConfig(32968)] = 220;
            activeSyncObject[ToolboxTable.ConnectConfig(31920)] = 221;
            // Final statement and largest value, 222; nothing is added after it. The 223
            // statements therefore leave at most 217 distinct keys, because six of the 31188
            // writes were overwritten. Values run from 0 to 222 with those six missing.
            activeSyncObject[ToolboxTable.ConnectConfig(32981)] = 222;
        }
    }
}
