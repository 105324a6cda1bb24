/*
 * Builds a lookup table from strings to small integer positions. CheckDialog creates a new
 * Dictionary<string, int> in the shared wrapperInstance field and fills it with 223 assignments.
 * Each key is the string ProjectList.DeployAspect returns for a numeric argument, and each value
 * is the next index from 0 to 222. Keys use the default string comparer, so a lookup must match
 * the returned text exactly, including case. Entries are written through the indexer, which
 * replaces rather than throws on a repeated key, so when two calls yield the same string the later
 * index is kept.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class LineInvoker : DatabaseSerializer
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is replacing and repopulating
        /// wrapperInstance. The method is static and writes that field without an instance, so the
        /// table is shared across the type rather than held per object, and each call rebuilds it
        /// from scratch.
        /// </summary>
        private static void CheckDialog()
        {
            // The field points to the new, empty dictionary before any entry is added, so code
            // reading wrapperInstance while this method runs sees only the entries written so far.
            // The previous dictionary object is not changed and stays usable by anything still
            // holding it. No capacity is given, so the dictionary grows by resizing as entries
            // arrive.
            wrapperInstance = new Dictionary<string, int>();
            // Each line calls DeployAspect once, stores the returned string as the key and stores
            // a literal index as the value, starting here at 0. If a call returned null, the
            // indexer would throw ArgumentNullException, and the table would stay partly filled
            // because none of the later lines would run.
            wrapperInstance[ProjectList.DeployAspect(30069)] = 0;
            wrapperInstance[ProjectList.DeployAspect(30080)] = 1;
            wrapperInstance[ProjectList.DeployAspect(30093)] = 2;
            wrapperInstance[ProjectList.DeployAspect(30110)] = 3;
            wrapperInstance[ProjectList.DeployAspect(30131)] = 4;
            wrapperInstance[ProjectList.DeployAspect(30144)] = 5;
            wrapperInstance[ProjectList.DeployAspect(30159)] = 6;
            wrapperInstance[ProjectList.DeployAspect(30954)] = 7;
            wrapperInstance[ProjectList.DeployAspect(30199)] = 8;
            wrapperInstance[ProjectList.DeployAspect(30218)] = 9;
            wrapperInstance[ProjectList.DeployAspect(30239)] = 10;
            wrapperInstance[ProjectList.DeployAspect(30256)] = 11;
            wrapperInstance[ProjectList.DeployAspect(30265)] = 12;
            // The argument 30276 used here for index 13 is used again further down for index 140.
            // If DeployAspect returns the same string both times, the later write wins, so that
            // key ends up mapped to 140 and no key is left mapped to 13.
            wrapperInstance[ProjectList.DeployAspect(30276)] = 13;
            wrapperInstance[ProjectList.DeployAspect(30289)] = 14;
            wrapperInstance[ProjectList.DeployAspect(30302)] = 15;
            wrapperInstance[ProjectList.DeployAspect(30313)] = 16;
            wrapperInstance[ProjectList.DeployAspect(30322)] = 17;
            wrapperInstance[ProjectList.DeployAspect(30329)] = 18;
            wrapperInstance[ProjectList.DeployAspect(30336)] = 19;
            wrapperInstance[ProjectList.DeployAspect(30347)] = 20;
            wrapperInstance[ProjectList.DeployAspect(30356)] = 21;
            wrapperInstance[ProjectList.DeployAspect(30365)] = 22;
            wrapperInstance[ProjectList.DeployAspect(30372)] = 23;
            wrapperInstance[ProjectList.DeployAspect(30383)] = 24;
            wrapperInstance[ProjectList.DeployAspect(30394)] = 25;
            wrapperInstance[ProjectList.DeployAspect(30403)] = 26;
            wrapperInstance[ProjectList.DeployAspect(30414)] = 27;
            wrapperInstance[ProjectList.DeployAspect(30433)] = 28;
            wrapperInstance[ProjectList.DeployAspect(30442)] = 29;
            wrapperInstance[ProjectList.DeployAspect(30453)] = 30;
            wrapperInstance[ProjectList.DeployAspect(30468)] = 31;
            wrapperInstance[ProjectList.DeployAspect(30485)] = 32;
            // From index 33 to 59 the arguments rise by exactly 3 per line, from 30490 to 30568,
            // while the values rise by 1. The spacing of the arguments plays no part in the index
            // stored.
            wrapperInstance[ProjectList.DeployAspect(30490)] = 33;
            wrapperInstance[ProjectList.DeployAspect(30493)] = 34;
            wrapperInstance[ProjectList.DeployAspect(30496)] = 35;
            wrapperInstance[ProjectList.DeployAspect(30499)] = 36;
            wrapperInstance[ProjectList.DeployAspect(30502)] = 37;
            wrapperInstance[ProjectList.DeployAspect(30505)] = 38;
            wrapperInstance[ProjectList.DeployAspect(30508)] = 39;
            wrapperInstance[ProjectList.DeployAspect(30511)] = 40;
            wrapperInstance[ProjectList.DeployAspect(30514)] = 41;
            wrapperInstance[ProjectList.DeployAspect(30517)] = 42;
            wrapperInstance[ProjectList.DeployAspect(30520)] = 43;
            wrapperInstance[ProjectList.DeployAspect(30523)] = 44;
            wrapperInstance[ProjectList.DeployAspect(30526)] = 45;
            wrapperInstance[ProjectList.DeployAspect(30529)] = 46;
            wrapperInstance[ProjectList.DeployAspect(30532)] = 47;
            wrapperInstance[ProjectList.DeployAspect(30535)] = 48;
            wrapperInstance[ProjectList.DeployAspect(30538)] = 49;
            wrapperInstance[ProjectList.DeployAspect(30541)] = 50;
            wrapperInstance[ProjectList.DeployAspect(30544)] = 51;
            wrapperInstance[ProjectList.DeployAspect(30547)] = 52;
            wrapperInstance[ProjectList.DeployAspect(30550)] = 53;
            wrapperInstance[ProjectList.DeployAspect(30553)] = 54;
            wrapperInstance[ProjectList.DeployAspect(30556)] = 55;
            wrapperInstance[ProjectList.DeployAspect(30559)] = 56;
            wrapperInstance[ProjectList.DeployAspect(30562)] = 57;
            wrapperInstance[ProjectList.DeployAspect(30565)] = 58;
            wrapperInstance[ProjectList.DeployAspect(30568)] = 59;
            wrapperInstance[ProjectList.DeployAspect(30591)] = 60;
            wrapperInstance[ProjectList.DeployAspect(30610)] = 61;
            wrapperInstance[ProjectList.DeployAspect(30635)] = 62;
            wrapperInstance[ProjectList.DeployAspect(30658)] = 63;
            wrapperInstance[ProjectList.DeployAspect(31376)] = 64;
            wrapperInstance[ProjectList.DeployAspect(30698)] = 65;
            wrapperInstance[ProjectList.DeployAspect(30701)] = 66;
            wrapperInstance[ProjectList.DeployAspect(30704)] = 67;
            // Arguments need not be in order: 28812 here still gets 68, because every value is a
            // literal written on its line and is not derived from the argument. Inserting a line
            // therefore renumbers nothing else. A new entry needs its own literal, and reusing an
            // existing literal would map two keys to the same index.
            wrapperInstance[ProjectList.DeployAspect(28812)] = 68;
            wrapperInstance[ProjectList.DeployAspect(30707)] = 69;
            wrapperInstance[ProjectList.DeployAspect(30710)] = 70;
            wrapperInstance[ProjectList.DeployAspect(29210)] = 71;
            wrapperInstance[ProjectList.DeployAspect(30713)] = 72;
            wrapperInstance[ProjectList.DeployAspect(30716)] = 73;
            wrapperInstance[ProjectList.DeployAspect(30719)] = 74;
            wrapperInstance[ProjectList.DeployAspect(30722)] = 75;
            wrapperInstance[ProjectList.DeployAspect(30725)] = 76;
            wrapperInstance[ProjectList.DeployAspect(30728)] = 77;
            wrapperInstance[ProjectList.DeployAspect(30731)] = 78;
            wrapperInstance[ProjectList.DeployAspect(30734)] = 79;
            wrapperInstance[ProjectList.DeployAspect(30737)] = 80;
            wrapperInstance[ProjectList.DeployAspect(30740)] = 81;
            wrapperInstance[ProjectList.DeployAspect(30743)] = 82;
            wrapperInstance[ProjectList.DeployAspect(30746)] = 83;
            wrapperInstance[ProjectList.DeployAspect(30749)] = 84;
            wrapperInstance[ProjectList.DeployAspect(30752)] = 85;
            wrapperInstance[ProjectList.DeployAspect(30755)] = 86;
            wrapperInstance[ProjectList.DeployAspect(30758)] = 87;
            wrapperInstance[ProjectList.DeployAspect(30761)] = 88;
            wrapperInstance[ProjectList.DeployAspect(30764)] = 89;
            wrapperInstance[ProjectList.DeployAspect(30767)] = 90;
            wrapperInstance[ProjectList.DeployAspect(30770)] = 91;
            wrapperInstance[ProjectList.DeployAspect(30789)] = 92;
            wrapperInstance[ProjectList.DeployAspect(30796)] = 93;
            wrapperInstance[ProjectList.DeployAspect(30817)] = 94;
            // 31188 is the most repeated argument, passed for indexes 95, 97, 109, 111, 112, 117
            // and 125. If these calls return equal strings, each later assignment overwrites the
            // one before. The key then finally holds 125, and the six earlier indexes appear
            // nowhere as values.
            wrapperInstance[ProjectList.DeployAspect(31188)] = 95;
            wrapperInstance[ProjectList.DeployAspect(37162)] = 96;
            // This is the second use of 31188, and it replaces the 95 stored two lines up with 97
            // when both calls return the same string.
            wrapperInstance[ProjectList.DeployAspect(31188)] = 97;
            wrapperInstance[ProjectList.DeployAspect(31201)] = 98;
            wrapperInstance[ProjectList.DeployAspect(30909)] = 99;
            wrapperInstance[ProjectList.DeployAspect(31230)] = 100;
            wrapperInstance[ProjectList.DeployAspect(31311)] = 101;
            wrapperInstance[ProjectList.DeployAspect(31108)] = 102;
            wrapperInstance[ProjectList.DeployAspect(31121)] = 103;
            wrapperInstance[ProjectList.DeployAspect(31398)] = 104;
            wrapperInstance[ProjectList.DeployAspect(31328)] = 105;
            wrapperInstance[ProjectList.DeployAspect(32422)] = 106;
            wrapperInstance[ProjectList.DeployAspect(31029)] = 107;
            wrapperInstance[ProjectList.DeployAspect(31630)] = 108;
            // This is the third use of 31188, which moves that key from 97 to 109.
            wrapperInstance[ProjectList.DeployAspect(31188)] = 109;
            wrapperInstance[ProjectList.DeployAspect(32535)] = 110;
            // This line and the next both write through 31188 again, so after them that key holds
            // 112.
            wrapperInstance[ProjectList.DeployAspect(31188)] = 111;
            wrapperInstance[ProjectList.DeployAspect(31188)] = 112;
            wrapperInstance[ProjectList.DeployAspect(30679)] = 113;
            wrapperInstance[ProjectList.DeployAspect(30178)] = 114;
            wrapperInstance[ProjectList.DeployAspect(30977)] = 115;
            wrapperInstance[ProjectList.DeployAspect(31255)] = 116;
            // Another write with 31188 moves that key to 117.
            wrapperInstance[ProjectList.DeployAspect(31188)] = 117;
            wrapperInstance[ProjectList.DeployAspect(31095)] = 118;
            wrapperInstance[ProjectList.DeployAspect(31563)] = 119;
            wrapperInstance[ProjectList.DeployAspect(31419)] = 120;
            wrapperInstance[ProjectList.DeployAspect(31783)] = 121;
            wrapperInstance[ProjectList.DeployAspect(32887)] = 122;
            wrapperInstance[ProjectList.DeployAspect(31056)] = 123;
            wrapperInstance[ProjectList.DeployAspect(31708)] = 124;
            // This is the last write with 31188, so from here on its key keeps 125, the value any
            // lookup for it will return.
            wrapperInstance[ProjectList.DeployAspect(31188)] = 125;
            wrapperInstance[ProjectList.DeployAspect(33000)] = 126;
            wrapperInstance[ProjectList.DeployAspect(32516)] = 127;
            wrapperInstance[ProjectList.DeployAspect(30838)] = 128;
            wrapperInstance[ProjectList.DeployAspect(30859)] = 129;
            wrapperInstance[ProjectList.DeployAspect(30868)] = 130;
            wrapperInstance[ProjectList.DeployAspect(30937)] = 131;
            wrapperInstance[ProjectList.DeployAspect(30902)] = 132;
            wrapperInstance[ProjectList.DeployAspect(31888)] = 133;
            wrapperInstance[ProjectList.DeployAspect(30922)] = 134;
            wrapperInstance[ProjectList.DeployAspect(31473)] = 135;
            wrapperInstance[ProjectList.DeployAspect(32064)] = 136;
            wrapperInstance[ProjectList.DeployAspect(31581)] = 137;
            wrapperInstance[ProjectList.DeployAspect(31002)] = 138;
            wrapperInstance[ProjectList.DeployAspect(31757)] = 139;
            // This is the second use of 30276, the argument first seen at index 13. It replaces 13
            // with 140 when the two calls return equal strings.
            wrapperInstance[ProjectList.DeployAspect(30276)] = 140;
            wrapperInstance[ProjectList.DeployAspect(31981)] = 141;
            wrapperInstance[ProjectList.DeployAspect(31430)] = 142;
            wrapperInstance[ProjectList.DeployAspect(31907)] = 143;
            wrapperInstance[ProjectList.DeployAspect(31824)] = 144;
            wrapperInstance[ProjectList.DeployAspect(31958)] = 145;
            wrapperInstance[ProjectList.DeployAspect(32037)] = 146;
            wrapperInstance[ProjectList.DeployAspect(31387)] = 147;
            wrapperInstance[ProjectList.DeployAspect(31778)] = 148;
            wrapperInstance[ProjectList.DeployAspect(31169)] = 149;
            wrapperInstance[ProjectList.DeployAspect(31140)] = 150;
            wrapperInstance[ProjectList.DeployAspect(31499)] = 151;
            wrapperInstance[ProjectList.DeployAspect(31734)] = 152;
            wrapperInstance[ProjectList.DeployAspect(31635)] = 153;
            wrapperInstance[ProjectList.DeployAspect(31282)] = 154;
            wrapperInstance[ProjectList.DeployAspect(31854)] = 155;
            wrapperInstance[ProjectList.DeployAspect(31809)] = 156;
            wrapperInstance[ProjectList.DeployAspect(31931)] = 157;
            wrapperInstance[ProjectList.DeployAspect(31351)] = 158;
            wrapperInstance[ProjectList.DeployAspect(32138)] = 159;
            wrapperInstance[ProjectList.DeployAspect(32083)] = 160;
            wrapperInstance[ProjectList.DeployAspect(32096)] = 161;
            wrapperInstance[ProjectList.DeployAspect(32162)] = 162;
            wrapperInstance[ProjectList.DeployAspect(32119)] = 163;
            wrapperInstance[ProjectList.DeployAspect(32151)] = 164;
            wrapperInstance[ProjectList.DeployAspect(31576)] = 165;
            wrapperInstance[ProjectList.DeployAspect(32175)] = 166;
            wrapperInstance[ProjectList.DeployAspect(32247)] = 167;
            wrapperInstance[ProjectList.DeployAspect(32192)] = 168;
            wrapperInstance[ProjectList.DeployAspect(32205)] = 169;
            wrapperInstance[ProjectList.DeployAspect(32228)] = 170;
            wrapperInstance[ProjectList.DeployAspect(32315)] = 171;
            wrapperInstance[ProjectList.DeployAspect(32260)] = 172;
            wrapperInstance[ProjectList.DeployAspect(32273)] = 173;
            wrapperInstance[ProjectList.DeployAspect(32296)] = 174;
            wrapperInstance[ProjectList.DeployAspect(31802)] = 175;
            wrapperInstance[ProjectList.DeployAspect(32328)] = 176;
            wrapperInstance[ProjectList.DeployAspect(32396)] = 177;
            wrapperInstance[ProjectList.DeployAspect(32341)] = 178;
            wrapperInstance[ProjectList.DeployAspect(32354)] = 179;
            wrapperInstance[ProjectList.DeployAspect(32409)] = 180;
            wrapperInstance[ProjectList.DeployAspect(32377)] = 181;
            wrapperInstance[ProjectList.DeployAspect(32020)] = 182;
            wrapperInstance[ProjectList.DeployAspect(31617)] = 183;
            wrapperInstance[ProjectList.DeployAspect(32490)] = 184;
            wrapperInstance[ProjectList.DeployAspect(32435)] = 185;
            wrapperInstance[ProjectList.DeployAspect(32448)] = 186;
            wrapperInstance[ProjectList.DeployAspect(32471)] = 187;
            wrapperInstance[ProjectList.DeployAspect(32503)] = 188;
            wrapperInstance[ProjectList.DeployAspect(31843)] = 189;
            wrapperInstance[ProjectList.DeployAspect(31713)] = 190;
            wrapperInstance[ProjectList.DeployAspect(32603)] = 191;
            wrapperInstance[ProjectList.DeployAspect(32548)] = 192;
            wrapperInstance[ProjectList.DeployAspect(32561)] = 193;
            wrapperInstance[ProjectList.DeployAspect(32627)] = 194;
            wrapperInstance[ProjectList.DeployAspect(32584)] = 195;
            wrapperInstance[ProjectList.DeployAspect(32616)] = 196;
            wrapperInstance[ProjectList.DeployAspect(31660)] = 197;
            wrapperInstance[ProjectList.DeployAspect(32640)] = 198;
            wrapperInstance[ProjectList.DeployAspect(32712)] = 199;
            wrapperInstance[ProjectList.DeployAspect(32657)] = 200;
            wrapperInstance[ProjectList.DeployAspect(32670)] = 201;
            wrapperInstance[ProjectList.DeployAspect(32693)] = 202;
            wrapperInstance[ProjectList.DeployAspect(32780)] = 203;
            wrapperInstance[ProjectList.DeployAspect(32725)] = 204;
            wrapperInstance[ProjectList.DeployAspect(32738)] = 205;
            wrapperInstance[ProjectList.DeployAspect(32761)] = 206;
            wrapperInstance[ProjectList.DeployAspect(32013)] = 207;
            wrapperInstance[ProjectList.DeployAspect(32793)] = 208;
            wrapperInstance[ProjectList.DeployAspect(32861)] = 209;
            wrapperInstance[ProjectList.DeployAspect(32806)] = 210;
            wrapperInstance[ProjectList.DeployAspect(32819)] = 211;
            wrapperInstance[ProjectList.DeployAspect(32874)] = 212;
            wrapperInstance[ProjectList.DeployAspect(32842)] = 213;
            wrapperInstance[ProjectList.DeployAspect(31875)] = 214;
            wrapperInstance[ProjectList.DeployAspect(31695)] = 215;
            wrapperInstance[ProjectList.DeployAspect(32955)] = 216;
            wrapperInstance[ProjectList.DeployAspect(32900)] = 217;
            wrapperInstance[ProjectList.DeployAspect(32913)] = 218;
            wrapperInstance[ProjectList.DeployAspect(32936)] = 219;
            wrapperInstance[ProjectList.DeployAspect(32968)] = 220;
            wrapperInstance[ProjectList.DeployAspect(31920)] = 221;
            // Index 222 is the highest value written. With 223 calls, the dictionary holds at most
            // 223 entries. If the seven 31188 calls share one key and the two 30276 calls share
            // another, Count drops to 216, and it is lower still if any other arguments also
            // return equal strings.
            wrapperInstance[ProjectList.DeployAspect(32981)] = 222;
		}
	}
}
