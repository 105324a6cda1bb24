/*
 * Fills the shared static parentCaption map that lets other members of EmulatorDictionary turn a
 * string into a small integer. Each key is the string ToolboxTable.ConnectConfig returns for a
 * numeric argument, and each value is that entry's position in the fill sequence, running from 0
 * up to 222. Each call to UncheckPackage throws away the previous map and builds a new one, so it
 * must run before any lookup against parentCaption. Code that kept a reference to the old map
 * still sees the old contents.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class EmulatorDictionary : StubResolver
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is replacing the static
        /// parentCaption field. Entries are stored with the indexer rather than Add. A key that is
        /// already present has its value replaced instead of raising an exception, so the entry
        /// produced later in the sequence decides what a lookup returns. The finished map can
        /// therefore hold fewer than 223 keys.
        /// </summary>
        private static void UncheckPackage()
            {
                // The new map is put in the field before any entry is added. If a ConnectConfig
                // call throws, or returns null (which the indexer rejects with
                // ArgumentNullException), the method stops there and parentCaption is left holding
                // only the entries added so far. The default string comparer is ordinal and
                // case-sensitive, so keys that differ only in letter case stay separate.
                parentCaption = new Dictionary<string, int>();
                // The value is simply the order of the assignment. The string from argument 30069
                // maps to 0, the next line's maps to 1, and so on, one step per line. A reader
                // that takes a string and gets back an int gets this position, not the argument
                // that produced the key.
                parentCaption[ToolboxTable.ConnectConfig(30069)] = 0;
                parentCaption[ToolboxTable.ConnectConfig(30080)] = 1;
                // Argument 30276 appears again further down with value 140. Assuming ConnectConfig
                // returns equal strings for equal arguments, the later write replaces this one,
                // and a lookup of that key yields 140, not 12.
                parentCaption[ToolboxTable.ConnectConfig(30093)] = 2;
                parentCaption[ToolboxTable.ConnectConfig(30110)] = 3;
                parentCaption[ToolboxTable.ConnectConfig(30131)] = 4;
                parentCaption[ToolboxTable.ConnectConfig(30144)] = 5;
                parentCaption[ToolboxTable.ConnectConfig(30159)] = 6;
                parentCaption[ToolboxTable.ConnectConfig(30954)] = 7;
                parentCaption[ToolboxTable.ConnectConfig(30199)] = 8;
                parentCaption[ToolboxTable.ConnectConfig(30218)] = 9;
                parentCaption[ToolboxTable.ConnectConfig(30239)] = 10;
                parentCaption[ToolboxTable.ConnectConfig(30256)] = 11;
                parentCaption[ToolboxTable.ConnectConfig(30265)] = 12;
                parentCaption[ToolboxTable.ConnectConfig(30276)] = 13;
                parentCaption[ToolboxTable.ConnectConfig(30289)] = 14;
                parentCaption[ToolboxTable.ConnectConfig(30302)] = 15;
                parentCaption[ToolboxTable.ConnectConfig(30313)] = 16;
                parentCaption[ToolboxTable.ConnectConfig(30322)] = 17;
                parentCaption[ToolboxTable.ConnectConfig(30329)] = 18;
                parentCaption[ToolboxTable.ConnectConfig(30336)] = 19;
                parentCaption[ToolboxTable.ConnectConfig(30347)] = 20;
                parentCaption[ToolboxTable.ConnectConfig(30356)] = 21;
                parentCaption[ToolboxTable.ConnectConfig(30365)] = 22;
                parentCaption[ToolboxTable.ConnectConfig(30372)] = 23;
                parentCaption[ToolboxTable.ConnectConfig(30383)] = 24;
                parentCaption[ToolboxTable.ConnectConfig(30394)] = 25;
                parentCaption[ToolboxTable.ConnectConfig(30403)] = 26;
                parentCaption[ToolboxTable.ConnectConfig(30414)] = 27;
                parentCaption[ToolboxTable.ConnectConfig(30433)] = 28;
                parentCaption[ToolboxTable.ConnectConfig(30442)] = 29;
                parentCaption[ToolboxTable.ConnectConfig(30453)] = 30;
                parentCaption[ToolboxTable.ConnectConfig(30468)] = 31;
                parentCaption[ToolboxTable.ConnectConfig(30485)] = 32;
                parentCaption[ToolboxTable.ConnectConfig(30490)] = 33;
                parentCaption[ToolboxTable.ConnectConfig(30493)] = 34;
                parentCaption[ToolboxTable.ConnectConfig(30496)] = 35;
                parentCaption[ToolboxTable.ConnectConfig(30499)] = 36;
                parentCaption[ToolboxTable.ConnectConfig(30502)] = 37;
                parentCaption[ToolboxTable.ConnectConfig(30505)] = 38;
                parentCaption[ToolboxTable.ConnectConfig(30508)] = 39;
                parentCaption[ToolboxTable.ConnectConfig(30511)] = 40;
                parentCaption[ToolboxTable.ConnectConfig(30514)] = 41;
                parentCaption[ToolboxTable.ConnectConfig(30517)] = 42;
                parentCaption[ToolboxTable.ConnectConfig(30520)] = 43;
                parentCaption[ToolboxTable.ConnectConfig(30523)] = 44;
                parentCaption[ToolboxTable.ConnectConfig(30526)] = 45;
                parentCaption[ToolboxTable.ConnectConfig(30529)] = 46;
                parentCaption[ToolboxTable.ConnectConfig(30532)] = 47;
                parentCaption[ToolboxTable.ConnectConfig(30535)] = 48;
                parentCaption[ToolboxTable.ConnectConfig(30538)] = 49;
                parentCaption[ToolboxTable.ConnectConfig(30541)] = 50;
                parentCaption[ToolboxTable.ConnectConfig(30544)] = 51;
                parentCaption[ToolboxTable.ConnectConfig(30547)] = 52;
                parentCaption[ToolboxTable.ConnectConfig(30550)] = 53;
                parentCaption[ToolboxTable.ConnectConfig(30553)] = 54;
                parentCaption[ToolboxTable.ConnectConfig(30556)] = 55;
                parentCaption[ToolboxTable.ConnectConfig(30559)] = 56;
                parentCaption[ToolboxTable.ConnectConfig(30562)] = 57;
                parentCaption[ToolboxTable.ConnectConfig(30565)] = 58;
                parentCaption[ToolboxTable.ConnectConfig(30568)] = 59;
                parentCaption[ToolboxTable.ConnectConfig(30591)] = 60;
                parentCaption[ToolboxTable.ConnectConfig(30610)] = 61;
                parentCaption[ToolboxTable.ConnectConfig(30635)] = 62;
                parentCaption[ToolboxTable.ConnectConfig(30658)] = 63;
                // The arguments are mostly increasing, but not in step with the values. Here 31376
                // sits between 30658 and 30698. Values still rise by one per line whatever the
                // argument, so reordering lines changes the numbers that lookups return.
                parentCaption[ToolboxTable.ConnectConfig(31376)] = 64;
                parentCaption[ToolboxTable.ConnectConfig(30698)] = 65;
                parentCaption[ToolboxTable.ConnectConfig(30701)] = 66;
                parentCaption[ToolboxTable.ConnectConfig(30704)] = 67;
                parentCaption[ToolboxTable.ConnectConfig(28812)] = 68;
                parentCaption[ToolboxTable.ConnectConfig(30707)] = 69;
                parentCaption[ToolboxTable.ConnectConfig(30710)] = 70;
                parentCaption[ToolboxTable.ConnectConfig(29210)] = 71;
                parentCaption[ToolboxTable.ConnectConfig(30713)] = 72;
                parentCaption[ToolboxTable.ConnectConfig(30716)] = 73;
                parentCaption[ToolboxTable.ConnectConfig(30719)] = 74;
                parentCaption[ToolboxTable.ConnectConfig(30722)] = 75;
                parentCaption[ToolboxTable.ConnectConfig(30725)] = 76;
                parentCaption[ToolboxTable.ConnectConfig(30728)] = 77;
                parentCaption[ToolboxTable.ConnectConfig(30731)] = 78;
                parentCaption[ToolboxTable.ConnectConfig(30734)] = 79;
                parentCaption[ToolboxTable.ConnectConfig(30737)] = 80;
                parentCaption[ToolboxTable.ConnectConfig(30740)] = 81;
                parentCaption[ToolboxTable.ConnectConfig(30743)] = 82;
                parentCaption[ToolboxTable.ConnectConfig(30746)] = 83;
                parentCaption[ToolboxTable.ConnectConfig(30749)] = 84;
                parentCaption[ToolboxTable.ConnectConfig(30752)] = 85;
                parentCaption[ToolboxTable.ConnectConfig(30755)] = 86;
                parentCaption[ToolboxTable.ConnectConfig(30758)] = 87;
                parentCaption[ToolboxTable.ConnectConfig(30761)] = 88;
                parentCaption[ToolboxTable.ConnectConfig(30764)] = 89;
                parentCaption[ToolboxTable.ConnectConfig(30767)] = 90;
                parentCaption[ToolboxTable.ConnectConfig(30770)] = 91;
                parentCaption[ToolboxTable.ConnectConfig(30789)] = 92;
                parentCaption[ToolboxTable.ConnectConfig(30796)] = 93;
                parentCaption[ToolboxTable.ConnectConfig(30817)] = 94;
                // Argument 31188 is written here with 95 and again for 97, 109, 111, 112, 117 and
                // 125. With equal strings for equal arguments, each of those writes replaces the
                // one before. The key therefore ends up holding 125, and the intermediate values
                // 95, 97, 109, 111, 112 and 117 are not returned for it.
                parentCaption[ToolboxTable.ConnectConfig(31188)] = 95;
                // The integer positions stay continuous even where keys repeat. Value 96 is
                // assigned between the two 31188 writes, so no number in the 0 to 222 range is
                // skipped in the sequence of assignments, even though some numbers are not held by
                // any final key.
                parentCaption[ToolboxTable.ConnectConfig(37162)] = 96;
                parentCaption[ToolboxTable.ConnectConfig(31188)] = 97;
                parentCaption[ToolboxTable.ConnectConfig(31201)] = 98;
                parentCaption[ToolboxTable.ConnectConfig(30909)] = 99;
                parentCaption[ToolboxTable.ConnectConfig(31230)] = 100;
                parentCaption[ToolboxTable.ConnectConfig(31311)] = 101;
                parentCaption[ToolboxTable.ConnectConfig(31108)] = 102;
                parentCaption[ToolboxTable.ConnectConfig(31121)] = 103;
                parentCaption[ToolboxTable.ConnectConfig(31398)] = 104;
                parentCaption[ToolboxTable.ConnectConfig(31328)] = 105;
                parentCaption[ToolboxTable.ConnectConfig(32422)] = 106;
                parentCaption[ToolboxTable.ConnectConfig(31029)] = 107;
                parentCaption[ToolboxTable.ConnectConfig(31630)] = 108;
                parentCaption[ToolboxTable.ConnectConfig(31188)] = 109;
                parentCaption[ToolboxTable.ConnectConfig(32535)] = 110;
                parentCaption[ToolboxTable.ConnectConfig(31188)] = 111;
                parentCaption[ToolboxTable.ConnectConfig(31188)] = 112;
                parentCaption[ToolboxTable.ConnectConfig(30679)] = 113;
                parentCaption[ToolboxTable.ConnectConfig(30178)] = 114;
                parentCaption[ToolboxTable.ConnectConfig(30977)] = 115;
                parentCaption[ToolboxTable.ConnectConfig(31255)] = 116;
                parentCaption[ToolboxTable.ConnectConfig(31188)] = 117;
                parentCaption[ToolboxTable.ConnectConfig(31095)] = 118;
                parentCaption[ToolboxTable.ConnectConfig(31563)] = 119;
                parentCaption[ToolboxTable.ConnectConfig(31419)] = 120;
                parentCaption[ToolboxTable.ConnectConfig(31783)] = 121;
                parentCaption[ToolboxTable.ConnectConfig(32887)] = 122;
                parentCaption[ToolboxTable.ConnectConfig(31056)] = 123;
                parentCaption[ToolboxTable.ConnectConfig(31708)] = 124;
                parentCaption[ToolboxTable.ConnectConfig(31188)] = 125;
                parentCaption[ToolboxTable.ConnectConfig(33000)] = 126;
                parentCaption[ToolboxTable.ConnectConfig(32516)] = 127;
                parentCaption[ToolboxTable.ConnectConfig(30838)] = 128;
                parentCaption[ToolboxTable.ConnectConfig(30859)] = 129;
                parentCaption[ToolboxTable.ConnectConfig(30868)] = 130;
                parentCaption[ToolboxTable.ConnectConfig(30937)] = 131;
                parentCaption[ToolboxTable.ConnectConfig(30902)] = 132;
                parentCaption[ToolboxTable.ConnectConfig(31888)] = 133;
                parentCaption[ToolboxTable.ConnectConfig(30922)] = 134;
                parentCaption[ToolboxTable.ConnectConfig(31473)] = 135;
                parentCaption[ToolboxTable.ConnectConfig(32064)] = 136;
                parentCaption[ToolboxTable.ConnectConfig(31581)] = 137;
                parentCaption[ToolboxTable.ConnectConfig(31002)] = 138;
                parentCaption[ToolboxTable.ConnectConfig(31757)] = 139;
                // This reuses argument 30276, first given value 12 near the top. Being the later
                // write, it sets that key to 140.
                parentCaption[ToolboxTable.ConnectConfig(30276)] = 140;
                parentCaption[ToolboxTable.ConnectConfig(31981)] = 141;
                parentCaption[ToolboxTable.ConnectConfig(31430)] = 142;
                parentCaption[ToolboxTable.ConnectConfig(31907)] = 143;
                parentCaption[ToolboxTable.ConnectConfig(31824)] = 144;
                parentCaption[ToolboxTable.ConnectConfig(31958)] = 145;
                parentCaption[ToolboxTable.ConnectConfig(32037)] = 146;
                parentCaption[ToolboxTable.ConnectConfig(31387)] = 147;
                parentCaption[ToolboxTable.ConnectConfig(31778)] = 148;
                parentCaption[ToolboxTable.ConnectConfig(31169)] = 149;
                parentCaption[ToolboxTable.ConnectConfig(31140)] = 150;
                parentCaption[ToolboxTable.ConnectConfig(31499)] = 151;
                parentCaption[ToolboxTable.ConnectConfig(31734)] = 152;
                parentCaption[ToolboxTable.ConnectConfig(31635)] = 153;
                parentCaption[ToolboxTable.ConnectConfig(31282)] = 154;
                parentCaption[ToolboxTable.ConnectConfig(31854)] = 155;
                parentCaption[ToolboxTable.ConnectConfig(31809)] = 156;
                parentCaption[ToolboxTable.ConnectConfig(31931)] = 157;
                parentCaption[ToolboxTable.ConnectConfig(31351)] = 158;
                parentCaption[ToolboxTable.ConnectConfig(32138)] = 159;
                parentCaption[ToolboxTable.ConnectConfig(32083)] = 160;
                parentCaption[ToolboxTable.ConnectConfig(32096)] = 161;
                parentCaption[ToolboxTable.ConnectConfig(32162)] = 162;
                parentCaption[ToolboxTable.ConnectConfig(32119)] = 163;
                parentCaption[ToolboxTable.ConnectConfig(32151)] = 164;
                parentCaption[ToolboxTable.ConnectConfig(31576)] = 165;
                parentCaption[ToolboxTable.ConnectConfig(32175)] = 166;
                parentCaption[ToolboxTable.ConnectConfig(32247)] = 167;
                parentCaption[ToolboxTable.ConnectConfig(32192)] = 168;
                parentCaption[ToolboxTable.ConnectConfig(32205)] = 169;
                parentCaption[ToolboxTable.ConnectConfig(32228)] = 170;
                parentCaption[ToolboxTable.ConnectConfig(32315)] = 171;
                parentCaption[ToolboxTable.ConnectConfig(32260)] = 172;
                // Entries from here on follow the same one-per-line rule. A key built from 31617
                // maps to 183 and one built from 32490 maps to 184, unless one of these strings is
                // written again further down.
                parentCaption[ToolboxTable.ConnectConfig(32273)] = 173;
                parentCaption[ToolboxTable.ConnectConfig(32296)] = 174;
                parentCaption[ToolboxTable.ConnectConfig(31802)] = 175;
                parentCaption[ToolboxTable.ConnectConfig(32328)] = 176;
                parentCaption[ToolboxTable.ConnectConfig(32396)] = 177;
                parentCaption[ToolboxTable.ConnectConfig(32341)] = 178;
                parentCaption[ToolboxTable.ConnectConfig(32354)] = 179;
                parentCaption[ToolboxTable.ConnectConfig(32409)] = 180;
                parentCaption[ToolboxTable.ConnectConfig(32377)] = 181;
                parentCaption[ToolboxTable.ConnectConfig(32020)] = 182;
                parentCaption[ToolboxTable.ConnectConfig(31617)] = 183;
                parentCaption[ToolboxTable.ConnectConfig(32490)] = 184;
                parentCaption[ToolboxTable.ConnectConfig(32435)] = 185;
                parentCaption[ToolboxTable.ConnectConfig(32448)] = 186;
                parentCaption[ToolboxTable.ConnectConfig(32471)] = 187;
                parentCaption[ToolboxTable.ConnectConfig(32503)] = 188;
                parentCaption[ToolboxTable.ConnectConfig(31843)] = 189;
                parentCaption[ToolboxTable.ConnectConfig(31713)] = 190;
                parentCaption[ToolboxTable.ConnectConfig(32603)] = 191;
                parentCaption[ToolboxTable.ConnectConfig(32548)] = 192;
                parentCaption[ToolboxTable.ConnectConfig(32561)] = 193;
                parentCaption[ToolboxTable.ConnectConfig(32627)] = 194;
                parentCaption[ToolboxTable.ConnectConfig(32584)] = 195;
                parentCaption[ToolboxTable.ConnectConfig(32616)] = 196;
                parentCaption[ToolboxTable.ConnectConfig(31660)] = 197;
                parentCaption[ToolboxTable.ConnectConfig(32640)] = 198;
                parentCaption[ToolboxTable.ConnectConfig(32712)] = 199;
                parentCaption[ToolboxTable.ConnectConfig(32657)] = 200;
                parentCaption[ToolboxTable.ConnectConfig(32670)] = 201;
                parentCaption[ToolboxTable.ConnectConfig(32693)] = 202;
                parentCaption[ToolboxTable.ConnectConfig(32780)] = 203;
                parentCaption[ToolboxTable.ConnectConfig(32725)] = 204;
                parentCaption[ToolboxTable.ConnectConfig(32738)] = 205;
                parentCaption[ToolboxTable.ConnectConfig(32761)] = 206;
                parentCaption[ToolboxTable.ConnectConfig(32013)] = 207;
                parentCaption[ToolboxTable.ConnectConfig(32793)] = 208;
                parentCaption[ToolboxTable.ConnectConfig(32861)] = 209;
                parentCaption[ToolboxTable.ConnectConfig(32806)] = 210;
                parentCaption[ToolboxTable.ConnectConfig(32819)] = 211;
                parentCaption[ToolboxTable.ConnectConfig(32874)] = 212;
                parentCaption[ToolboxTable.ConnectConfig(32842)] = 213;
                parentCaption[ToolboxTable.ConnectConfig(31875)] = 214;
                parentCaption[ToolboxTable.ConnectConfig(31695)] = 215;
                parentCaption[ToolboxTable.ConnectConfig(32955)] = 216;
                parentCaption[ToolboxTable.ConnectConfig(32900)] = 217;
                parentCaption[ToolboxTable.ConnectConfig(32913)] = 218;
                parentCaption[ToolboxTable.ConnectConfig(32936)] = 219;
                parentCaption[ToolboxTable.ConnectConfig(32968)] = 220;
                parentCaption[ToolboxTable.ConnectConfig(31920)] = 221;
                // Last entry, giving the highest value, 222, to the string from argument 32981.
                // When the method returns normally, every value a lookup can return lies between 0
                // and 222. The exceptions are values whose keys were overwritten, such as 95 and
                // 12, which no key holds at the end.
                parentCaption[ToolboxTable.ConnectConfig(32981)] = 222;
            }
    }
}
