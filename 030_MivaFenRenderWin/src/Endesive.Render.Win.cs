using System.Security.Cryptography;
using MivaFen;
using System.Collections.Generic;
namespace MivaFen.Render.Win
{
    partial class ConnectionStack : AddinToken
    {
        /// <summary>
        /// Builds the name-to-code table in valuesEnabled from scratch. Codes run from 0 to 222 in
        /// order of assignment. Because keys are set through the indexer rather than Add, a name
        /// that appears twice keeps only its last code, and no exception is raised.
        /// </summary>
        static void ToggleToolbar()
        {
            // A new dictionary is always created here, so calling this again discards every
            // earlier entry instead of merging with it. It uses the default ordinal string
            // comparer, so lookups are case-sensitive and match names exactly.
            valuesEnabled = new Dictionary<string, int>();
            // Each key is whatever string PathAttribute.UpdateGroup returns for the given number.
            // If that call returns null, the indexer throws ArgumentNullException and the table is
            // left partly filled.
            valuesEnabled[PathAttribute.UpdateGroup(30069)] = 0;
            valuesEnabled[PathAttribute.UpdateGroup(30080)] = 1;
            valuesEnabled[PathAttribute.UpdateGroup(30093)] = 2;
            valuesEnabled[PathAttribute.UpdateGroup(30110)] = 3;
            valuesEnabled[PathAttribute.UpdateGroup(30131)] = 4;
            valuesEnabled[PathAttribute.UpdateGroup(30144)] = 5;
            valuesEnabled[PathAttribute.UpdateGroup(30159)] = 6;
            valuesEnabled[PathAttribute.UpdateGroup(30954)] = 7;
            valuesEnabled[PathAttribute.UpdateGroup(30199)] = 8;
            valuesEnabled[PathAttribute.UpdateGroup(30218)] = 9;
            valuesEnabled[PathAttribute.UpdateGroup(30239)] = 10;
            valuesEnabled[PathAttribute.UpdateGroup(30256)] = 11;
            // The same UpdateGroup argument, 30276, is assigned again later with code 140. After
            // this method finishes, looking up that name yields 140, not 13.
            valuesEnabled[PathAttribute.UpdateGroup(30265)] = 12;
            valuesEnabled[PathAttribute.UpdateGroup(30276)] = 13;
            valuesEnabled[PathAttribute.UpdateGroup(30289)] = 14;
            valuesEnabled[PathAttribute.UpdateGroup(30302)] = 15;
            valuesEnabled[PathAttribute.UpdateGroup(30313)] = 16;
            valuesEnabled[PathAttribute.UpdateGroup(30322)] = 17;
            valuesEnabled[PathAttribute.UpdateGroup(30329)] = 18;
            valuesEnabled[PathAttribute.UpdateGroup(30336)] = 19;
            valuesEnabled[PathAttribute.UpdateGroup(30347)] = 20;
            valuesEnabled[PathAttribute.UpdateGroup(30356)] = 21;
            valuesEnabled[PathAttribute.UpdateGroup(30365)] = 22;
            valuesEnabled[PathAttribute.UpdateGroup(30372)] = 23;
            valuesEnabled[PathAttribute.UpdateGroup(30383)] = 24;
            valuesEnabled[PathAttribute.UpdateGroup(30394)] = 25;
            valuesEnabled[PathAttribute.UpdateGroup(30403)] = 26;
            valuesEnabled[PathAttribute.UpdateGroup(30414)] = 27;
            valuesEnabled[PathAttribute.UpdateGroup(30433)] = 28;
            valuesEnabled[PathAttribute.UpdateGroup(30442)] = 29;
            valuesEnabled[PathAttribute.UpdateGroup(30453)] = 30;
            valuesEnabled[PathAttribute.UpdateGroup(30468)] = 31;
            valuesEnabled[PathAttribute.UpdateGroup(30485)] = 32;
            valuesEnabled[PathAttribute.UpdateGroup(30490)] = 33;
            valuesEnabled[PathAttribute.UpdateGroup(30493)] = 34;
            valuesEnabled[PathAttribute.UpdateGroup(30496)] = 35;
            valuesEnabled[PathAttribute.UpdateGroup(30499)] = 36;
            valuesEnabled[PathAttribute.UpdateGroup(30502)] = 37;
            valuesEnabled[PathAttribute.UpdateGroup(30505)] = 38;
            valuesEnabled[PathAttribute.UpdateGroup(30508)] = 39;
            valuesEnabled[PathAttribute.UpdateGroup(30511)] = 40;
            valuesEnabled[PathAttribute.UpdateGroup(30514)] = 41;
            valuesEnabled[PathAttribute.UpdateGroup(30517)] = 42;
            valuesEnabled[PathAttribute.UpdateGroup(30520)] = 43;
            valuesEnabled[PathAttribute.UpdateGroup(30523)] = 44;
            valuesEnabled[PathAttribute.UpdateGroup(30526)] = 45;
            valuesEnabled[PathAttribute.UpdateGroup(30529)] = 46;
            valuesEnabled[PathAttribute.UpdateGroup(30532)] = 47;
            valuesEnabled[PathAttribute.UpdateGroup(30535)] = 48;
            valuesEnabled[PathAttribute.UpdateGroup(30538)] = 49;
            valuesEnabled[PathAttribute.UpdateGroup(30541)] = 50;
            valuesEnabled[PathAttribute.UpdateGroup(30544)] = 51;
            valuesEnabled[PathAttribute.UpdateGroup(30547)] = 52;
            valuesEnabled[PathAttribute.UpdateGroup(30550)] = 53;
            valuesEnabled[PathAttribute.UpdateGroup(30553)] = 54;
            valuesEnabled[PathAttribute.UpdateGroup(30556)] = 55;
            valuesEnabled[PathAttribute.UpdateGroup(30559)] = 56;
            valuesEnabled[PathAttribute.UpdateGroup(30562)] = 57;
            valuesEnabled[PathAttribute.UpdateGroup(30565)] = 58;
            valuesEnabled[PathAttribute.UpdateGroup(30568)] = 59;
            valuesEnabled[PathAttribute.UpdateGroup(30591)] = 60;
            valuesEnabled[PathAttribute.UpdateGroup(30610)] = 61;
            valuesEnabled[PathAttribute.UpdateGroup(30635)] = 62;
            valuesEnabled[PathAttribute.UpdateGroup(30658)] = 63;
            valuesEnabled[PathAttribute.UpdateGroup(31376)] = 64;
            valuesEnabled[PathAttribute.UpdateGroup(30698)] = 65;
            valuesEnabled[PathAttribute.UpdateGroup(30701)] = 66;
            valuesEnabled[PathAttribute.UpdateGroup(30704)] = 67;
            valuesEnabled[PathAttribute.UpdateGroup(28812)] = 68;
            valuesEnabled[PathAttribute.UpdateGroup(30707)] = 69;
            valuesEnabled[PathAttribute.UpdateGroup(30710)] = 70;
            valuesEnabled[PathAttribute.UpdateGroup(29210)] = 71;
            valuesEnabled[PathAttribute.UpdateGroup(30713)] = 72;
            valuesEnabled[PathAttribute.UpdateGroup(30716)] = 73;
            valuesEnabled[PathAttribute.UpdateGroup(30719)] = 74;
            valuesEnabled[PathAttribute.UpdateGroup(30722)] = 75;
            valuesEnabled[PathAttribute.UpdateGroup(30725)] = 76;
            valuesEnabled[PathAttribute.UpdateGroup(30728)] = 77;
            valuesEnabled[PathAttribute.UpdateGroup(30731)] = 78;
            valuesEnabled[PathAttribute.UpdateGroup(30734)] = 79;
            valuesEnabled[PathAttribute.UpdateGroup(30737)] = 80;
            valuesEnabled[PathAttribute.UpdateGroup(30740)] = 81;
            valuesEnabled[PathAttribute.UpdateGroup(30743)] = 82;
            valuesEnabled[PathAttribute.UpdateGroup(30746)] = 83;
            valuesEnabled[PathAttribute.UpdateGroup(30749)] = 84;
            valuesEnabled[PathAttribute.UpdateGroup(30752)] = 85;
            valuesEnabled[PathAttribute.UpdateGroup(30755)] = 86;
            valuesEnabled[PathAttribute.UpdateGroup(30758)] = 87;
            valuesEnabled[PathAttribute.UpdateGroup(30761)] = 88;
            valuesEnabled[PathAttribute.UpdateGroup(30764)] = 89;
            valuesEnabled[PathAttribute.UpdateGroup(30767)] = 90;
            valuesEnabled[PathAttribute.UpdateGroup(30770)] = 91;
            valuesEnabled[PathAttribute.UpdateGroup(30789)] = 92;
            valuesEnabled[PathAttribute.UpdateGroup(30796)] = 93;
            valuesEnabled[PathAttribute.UpdateGroup(30817)] = 94;
            // The argument 31188 is assigned at six more places below, with codes 97, 109, 111,
            // 112, 117 and 125. Only the last one, 125, survives in the table. No lookup by name
            // can return 95, 97, 109, 111, 112 or 117.
            valuesEnabled[PathAttribute.UpdateGroup(31188)] = 95;
            // The argument 37162 lies far outside the range of the others, which run roughly from
            // 28812 to 33000. It is still read through the same UpdateGroup call, so it follows
            // the same rules as every other key.
            valuesEnabled[PathAttribute.UpdateGroup(37162)] = 96;
            // This repeats the key from code 95 and overwrites it. Removing or reordering any of
            // these repeated lines changes which code the shared name resolves to.
            valuesEnabled[PathAttribute.UpdateGroup(31188)] = 97;
            valuesEnabled[PathAttribute.UpdateGroup(31201)] = 98;
            valuesEnabled[PathAttribute.UpdateGroup(30909)] = 99;
            valuesEnabled[PathAttribute.UpdateGroup(31230)] = 100;
            valuesEnabled[PathAttribute.UpdateGroup(31311)] = 101;
            valuesEnabled[PathAttribute.UpdateGroup(31108)] = 102;
            valuesEnabled[PathAttribute.UpdateGroup(31121)] = 103;
            valuesEnabled[PathAttribute.UpdateGroup(31398)] = 104;
            valuesEnabled[PathAttribute.UpdateGroup(31328)] = 105;
            valuesEnabled[PathAttribute.UpdateGroup(32422)] = 106;
            valuesEnabled[PathAttribute.UpdateGroup(31029)] = 107;
            valuesEnabled[PathAttribute.UpdateGroup(31630)] = 108;
            // Another overwrite of the shared key. Moving this line after the one for code 125
            // would make the name resolve to 109 instead.
            valuesEnabled[PathAttribute.UpdateGroup(31188)] = 109;
            valuesEnabled[PathAttribute.UpdateGroup(32535)] = 110;
            valuesEnabled[PathAttribute.UpdateGroup(31188)] = 111;
            valuesEnabled[PathAttribute.UpdateGroup(31188)] = 112;
            valuesEnabled[PathAttribute.UpdateGroup(30679)] = 113;
            valuesEnabled[PathAttribute.UpdateGroup(30178)] = 114;
            valuesEnabled[PathAttribute.UpdateGroup(30977)] = 115;
            valuesEnabled[PathAttribute.UpdateGroup(31255)] = 116;
            valuesEnabled[PathAttribute.UpdateGroup(31188)] = 117;
            valuesEnabled[PathAttribute.UpdateGroup(31095)] = 118;
            valuesEnabled[PathAttribute.UpdateGroup(31563)] = 119;
            valuesEnabled[PathAttribute.UpdateGroup(31419)] = 120;
            valuesEnabled[PathAttribute.UpdateGroup(31783)] = 121;
            valuesEnabled[PathAttribute.UpdateGroup(32887)] = 122;
            valuesEnabled[PathAttribute.UpdateGroup(31056)] = 123;
            valuesEnabled[PathAttribute.UpdateGroup(31708)] = 124;
            valuesEnabled[PathAttribute.UpdateGroup(31188)] = 125;
            // The argument 33000 is the highest of the adjacent sequence. Any codes added later
            // would continue after 222, keeping codes unique even though some names are not.
            valuesEnabled[PathAttribute.UpdateGroup(33000)] = 126;
            valuesEnabled[PathAttribute.UpdateGroup(32516)] = 127;
            valuesEnabled[PathAttribute.UpdateGroup(30838)] = 128;
            valuesEnabled[PathAttribute.UpdateGroup(30859)] = 129;
            valuesEnabled[PathAttribute.UpdateGroup(30868)] = 130;
            valuesEnabled[PathAttribute.UpdateGroup(30937)] = 131;
            valuesEnabled[PathAttribute.UpdateGroup(30902)] = 132;
            valuesEnabled[PathAttribute.UpdateGroup(31888)] = 133;
            valuesEnabled[PathAttribute.UpdateGroup(30922)] = 134;
            valuesEnabled[PathAttribute.UpdateGroup(31473)] = 135;
            valuesEnabled[PathAttribute.UpdateGroup(32064)] = 136;
            valuesEnabled[PathAttribute.UpdateGroup(31581)] = 137;
            valuesEnabled[PathAttribute.UpdateGroup(31002)] = 138;
            valuesEnabled[PathAttribute.UpdateGroup(31757)] = 139;
            // This overwrites the entry made earlier for code 13 because the argument is the same.
            // The table therefore ends with one fewer distinct name than there are assignment
            // lines.
            valuesEnabled[PathAttribute.UpdateGroup(30276)] = 140;
            valuesEnabled[PathAttribute.UpdateGroup(31981)] = 141;
            valuesEnabled[PathAttribute.UpdateGroup(31430)] = 142;
            valuesEnabled[PathAttribute.UpdateGroup(31907)] = 143;
            valuesEnabled[PathAttribute.UpdateGroup(31824)] = 144;
            valuesEnabled[PathAttribute.UpdateGroup(31958)] = 145;
            valuesEnabled[PathAttribute.UpdateGroup(32037)] = 146;
            valuesEnabled[PathAttribute.UpdateGroup(31387)] = 147;
            valuesEnabled[PathAttribute.UpdateGroup(31778)] = 148;
            valuesEnabled[PathAttribute.UpdateGroup(31169)] = 149;
            valuesEnabled[PathAttribute.UpdateGroup(31140)] = 150;
            valuesEnabled[PathAttribute.UpdateGroup(31499)] = 151;
            valuesEnabled[PathAttribute.UpdateGroup(31734)] = 152;
            valuesEnabled[PathAttribute.UpdateGroup(31635)] = 153;
            valuesEnabled[PathAttribute.UpdateGroup(31282)] = 154;
            valuesEnabled[PathAttribute.UpdateGroup(31854)] = 155;
            valuesEnabled[PathAttribute.UpdateGroup(31809)] = 156;
            valuesEnabled[PathAttribute.UpdateGroup(31931)] = 157;
            valuesEnabled[PathAttribute.UpdateGroup(31351)] = 158;
            valuesEnabled[PathAttribute.UpdateGroup(32138)] = 159;
            valuesEnabled[PathAttribute.UpdateGroup(32083)] = 160;
            valuesEnabled[PathAttribute.UpdateGroup(32096)] = 161;
            valuesEnabled[PathAttribute.UpdateGroup(32162)] = 162;
            valuesEnabled[PathAttribute.UpdateGroup(32119)] = 163;
            valuesEnabled[PathAttribute.UpdateGroup(32151)] = 164;
            valuesEnabled[PathAttribute.UpdateGroup(31576)] = 165;
            valuesEnabled[PathAttribute.UpdateGroup(32175)] = 166;
            valuesEnabled[PathAttribute.UpdateGroup(32247)] = 167;
            valuesEnabled[PathAttribute.UpdateGroup(32192)] = 168;
            valuesEnabled[PathAttribute.UpdateGroup(32205)] = 169;
            valuesEnabled[PathAttribute.UpdateGroup(32228)] = 170;
            valuesEnabled[PathAttribute.UpdateGroup(32315)] = 171;
            valuesEnabled[PathAttribute.UpdateGroup(32260)] = 172;
            valuesEnabled[PathAttribute.UpdateGroup(32273)] = 173;
            valuesEnabled[PathAttribute.UpdateGroup(32296)] = 174;
            valuesEnabled[PathAttribute.UpdateGroup(31802)] = 175;
            valuesEnabled[PathAttribute.UpdateGroup(32328)] = 176;
            valuesEnabled[PathAttribute.UpdateGroup(32396)] = 177;
            valuesEnabled[PathAttribute.UpdateGroup(32341)] = 178;
            valuesEnabled[PathAttribute.UpdateGroup(32354)] = 179;
            valuesEnabled[PathAttribute.UpdateGroup(32409)] = 180;
            valuesEnabled[PathAttribute.UpdateGroup(32377)] = 181;
            valuesEnabled[PathAttribute.UpdateGroup(32020)] = 182;
            valuesEnabled[PathAttribute.UpdateGroup(31617)] = 183;
            valuesEnabled[PathAttribute.UpdateGroup(32490)] = 184;
            valuesEnabled[PathAttribute.UpdateGroup(32435)] = 185;
            valuesEnabled[PathAttribute.UpdateGroup(32448)] = 186;
            valuesEnabled[PathAttribute.UpdateGroup(32471)] = 187;
            valuesEnabled[PathAttribute.UpdateGroup(32503)] = 188;
            valuesEnabled[PathAttribute.UpdateGroup(31843)] = 189;
            valuesEnabled[PathAttribute.UpdateGroup(31713)] = 190;
            valuesEnabled[PathAttribute.UpdateGroup(32603)] = 191;
            valuesEnabled[PathAttribute.UpdateGroup(32548)] = 192;
            valuesEnabled[PathAttribute.UpdateGroup(32561)] = 193;
            valuesEnabled[PathAttribute.UpdateGroup(32627)] = 194;
            valuesEnabled[PathAttribute.UpdateGroup(32584)] = 195;
            valuesEnabled[PathAttribute.UpdateGroup(32616)] = 196;
            valuesEnabled[PathAttribute.UpdateGroup(31660)] = 197;
            valuesEnabled[PathAttribute.UpdateGroup(32640)] = 198;
            valuesEnabled[PathAttribute.UpdateGroup(32712)] = 199;
            valuesEnabled[PathAttribute.UpdateGroup(32657)] = 200;
            valuesEnabled[PathAttribute.UpdateGroup(32670)] = 201;
            valuesEnabled[PathAttribute.UpdateGroup(32693)] = 202;
            valuesEnabled[PathAttribute.UpdateGroup(32780)] = 203;
            valuesEnabled[PathAttribute.UpdateGroup(32725)] = 204;
            valuesEnabled[PathAttribute.UpdateGroup(32738)] = 205;
            valuesEnabled[PathAttribute.UpdateGroup(32761)] = 206;
            valuesEnabled[PathAttribute.UpdateGroup(32013)] = 207;
            valuesEnabled[PathAttribute.UpdateGroup(32793)] = 208;
            valuesEnabled[PathAttribute.UpdateGroup(32861)] = 209;
            valuesEnabled[PathAttribute.UpdateGroup(32806)] = 210;
            valuesEnabled[PathAttribute.UpdateGroup(32819)] = 211;
            valuesEnabled[PathAttribute.UpdateGroup(32874)] = 212;
            valuesEnabled[PathAttribute.UpdateGroup(32842)] = 213;
            valuesEnabled[PathAttribute.UpdateGroup(31875)] = 214;
            valuesEnabled[PathAttribute.UpdateGroup(31695)] = 215;
            valuesEnabled[PathAttribute.UpdateGroup(32955)] = 216;
            valuesEnabled[PathAttribute.UpdateGroup(32900)] = 217;
            valuesEnabled[PathAttribute.UpdateGroup(32913)] = 218;
            valuesEnabled[PathAttribute.UpdateGroup(32936)] = 219;
            valuesEnabled[PathAttribute.UpdateGroup(32968)] = 220;
            valuesEnabled[PathAttribute.UpdateGroup(31920)] = 221;
            // This is the final assignment, so the highest code handed out is 222. With 223
            // assignment lines and seven of them reusing an existing key, the finished dictionary
            // holds 216 entries, assuming UpdateGroup returns distinct strings for distinct
            // arguments.
            valuesEnabled[PathAttribute.UpdateGroup(32981)] = 222;
        }
    }
}
