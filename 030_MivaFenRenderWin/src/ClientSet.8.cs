/*
 * Builds a lookup from keyword strings to small integer positions and stores it in the class's
 * shared static field keywordsPosition. Each key is the string that PartitionAttribute.ListMethod
 * returns for a numeric argument, and each value is the literal written beside it, from 0 to 222
 * over 223 assignments. The map is filled through the dictionary indexer rather than Add, so a key
 * produced more than once keeps the value of its last assignment instead of throwing. Code that
 * later reads keywordsPosition sees the map as this method last left it.
 */
using MivaFen.Graphics;



using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    partial class ClientSet:DomainManager
    {
        /// <summary>
        /// Static and parameterless, so its only effect is on shared state: it builds a new map and
        /// points keywordsPosition at it. Calling it a second time repeats the same assignments
        /// into another fresh dictionary rather than adding to the old one.
        /// </summary>
        static void CopyAssistant()
        {
            // A new dictionary is created instead of clearing the old one, so code still holding a
            // reference to a previous instance keeps reading that instance unchanged. With no
            // comparer passed, string keys compare ordinally and case-sensitively, so a lookup
            // must match the returned text exactly, letter case included.
            keywordsPosition = new Dictionary<string, int>();
            // Each line calls ListMethod once and stores its result as a key. The indexer adds a
            // missing key or overwrites an existing one, so a repeated key never throws here; a
            // null string from ListMethod would still throw ArgumentNullException.
            keywordsPosition[PartitionAttribute.ListMethod(30069)] = 0;
            keywordsPosition[PartitionAttribute.ListMethod(30080)] = 1;
            keywordsPosition[PartitionAttribute.ListMethod(30093)] = 2;
            keywordsPosition[PartitionAttribute.ListMethod(30110)] = 3;
            keywordsPosition[PartitionAttribute.ListMethod(30131)] = 4;
            keywordsPosition[PartitionAttribute.ListMethod(30144)] = 5;
            keywordsPosition[PartitionAttribute.ListMethod(30159)] = 6;
            // Argument order does not follow position order: 30954 sits between 30159 and 30199
            // yet gets position 7. The position a lookup returns is the literal on the right, so
            // call order matters only when two lines produce the same key.
            keywordsPosition[PartitionAttribute.ListMethod(30954)] = 7;
            keywordsPosition[PartitionAttribute.ListMethod(30199)] = 8;
            keywordsPosition[PartitionAttribute.ListMethod(30218)] = 9;
            keywordsPosition[PartitionAttribute.ListMethod(30239)] = 10;
            keywordsPosition[PartitionAttribute.ListMethod(30256)] = 11;
            keywordsPosition[PartitionAttribute.ListMethod(30265)] = 12;
            keywordsPosition[PartitionAttribute.ListMethod(30276)] = 13;
            keywordsPosition[PartitionAttribute.ListMethod(30289)] = 14;
            keywordsPosition[PartitionAttribute.ListMethod(30302)] = 15;
            keywordsPosition[PartitionAttribute.ListMethod(30313)] = 16;
            keywordsPosition[PartitionAttribute.ListMethod(30322)] = 17;
            keywordsPosition[PartitionAttribute.ListMethod(30329)] = 18;
            keywordsPosition[PartitionAttribute.ListMethod(30336)] = 19;
            keywordsPosition[PartitionAttribute.ListMethod(30347)] = 20;
            keywordsPosition[PartitionAttribute.ListMethod(30356)] = 21;
            keywordsPosition[PartitionAttribute.ListMethod(30365)] = 22;
            keywordsPosition[PartitionAttribute.ListMethod(30372)] = 23;
            keywordsPosition[PartitionAttribute.ListMethod(30383)] = 24;
            keywordsPosition[PartitionAttribute.ListMethod(30394)] = 25;
            keywordsPosition[PartitionAttribute.ListMethod(30403)] = 26;
            keywordsPosition[PartitionAttribute.ListMethod(30414)] = 27;
            keywordsPosition[PartitionAttribute.ListMethod(30433)] = 28;
            keywordsPosition[PartitionAttribute.ListMethod(30442)] = 29;
            keywordsPosition[PartitionAttribute.ListMethod(30453)] = 30;
            keywordsPosition[PartitionAttribute.ListMethod(30468)] = 31;
            keywordsPosition[PartitionAttribute.ListMethod(30485)] = 32;
            // Positions keep rising by one per line. Moving a line elsewhere in the method keeps
            // its value, because the value is written out, while editing the literal changes what
            // lookups for that key return.
            keywordsPosition[PartitionAttribute.ListMethod(30490)] = 33;
            keywordsPosition[PartitionAttribute.ListMethod(30493)] = 34;
            keywordsPosition[PartitionAttribute.ListMethod(30496)] = 35;
            keywordsPosition[PartitionAttribute.ListMethod(30499)] = 36;
            keywordsPosition[PartitionAttribute.ListMethod(30502)] = 37;
            keywordsPosition[PartitionAttribute.ListMethod(30505)] = 38;
            keywordsPosition[PartitionAttribute.ListMethod(30508)] = 39;
            keywordsPosition[PartitionAttribute.ListMethod(30511)] = 40;
            keywordsPosition[PartitionAttribute.ListMethod(30514)] = 41;
            keywordsPosition[PartitionAttribute.ListMethod(30517)] = 42;
            keywordsPosition[PartitionAttribute.ListMethod(30520)] = 43;
            keywordsPosition[PartitionAttribute.ListMethod(30523)] = 44;
            keywordsPosition[PartitionAttribute.ListMethod(30526)] = 45;
            keywordsPosition[PartitionAttribute.ListMethod(30529)] = 46;
            keywordsPosition[PartitionAttribute.ListMethod(30532)] = 47;
            keywordsPosition[PartitionAttribute.ListMethod(30535)] = 48;
            keywordsPosition[PartitionAttribute.ListMethod(30538)] = 49;
            keywordsPosition[PartitionAttribute.ListMethod(30541)] = 50;
            keywordsPosition[PartitionAttribute.ListMethod(30544)] = 51;
            keywordsPosition[PartitionAttribute.ListMethod(30547)] = 52;
            keywordsPosition[PartitionAttribute.ListMethod(30550)] = 53;
            keywordsPosition[PartitionAttribute.ListMethod(30553)] = 54;
            keywordsPosition[PartitionAttribute.ListMethod(30556)] = 55;
            keywordsPosition[PartitionAttribute.ListMethod(30559)] = 56;
            keywordsPosition[PartitionAttribute.ListMethod(30562)] = 57;
            keywordsPosition[PartitionAttribute.ListMethod(30565)] = 58;
            keywordsPosition[PartitionAttribute.ListMethod(30568)] = 59;
            keywordsPosition[PartitionAttribute.ListMethod(30591)] = 60;
            keywordsPosition[PartitionAttribute.ListMethod(30610)] = 61;
            keywordsPosition[PartitionAttribute.ListMethod(30635)] = 62;
            keywordsPosition[PartitionAttribute.ListMethod(30658)] = 63;
            keywordsPosition[PartitionAttribute.ListMethod(31376)] = 64;
            keywordsPosition[PartitionAttribute.ListMethod(30698)] = 65;
            keywordsPosition[PartitionAttribute.ListMethod(30701)] = 66;
            keywordsPosition[PartitionAttribute.ListMethod(30704)] = 67;
            // The argument 28812 lies outside the range the neighbouring lines use, but it is
            // handled like any other: whatever string it yields is mapped to 68.
            keywordsPosition[PartitionAttribute.ListMethod(28812)] = 68;
            keywordsPosition[PartitionAttribute.ListMethod(30707)] = 69;
            keywordsPosition[PartitionAttribute.ListMethod(30710)] = 70;
            keywordsPosition[PartitionAttribute.ListMethod(29210)] = 71;
            keywordsPosition[PartitionAttribute.ListMethod(30713)] = 72;
            keywordsPosition[PartitionAttribute.ListMethod(30716)] = 73;
            keywordsPosition[PartitionAttribute.ListMethod(30719)] = 74;
            keywordsPosition[PartitionAttribute.ListMethod(30722)] = 75;
            keywordsPosition[PartitionAttribute.ListMethod(30725)] = 76;
            keywordsPosition[PartitionAttribute.ListMethod(30728)] = 77;
            keywordsPosition[PartitionAttribute.ListMethod(30731)] = 78;
            keywordsPosition[PartitionAttribute.ListMethod(30734)] = 79;
            keywordsPosition[PartitionAttribute.ListMethod(30737)] = 80;
            keywordsPosition[PartitionAttribute.ListMethod(30740)] = 81;
            keywordsPosition[PartitionAttribute.ListMethod(30743)] = 82;
            keywordsPosition[PartitionAttribute.ListMethod(30746)] = 83;
            keywordsPosition[PartitionAttribute.ListMethod(30749)] = 84;
            keywordsPosition[PartitionAttribute.ListMethod(30752)] = 85;
            keywordsPosition[PartitionAttribute.ListMethod(30755)] = 86;
            keywordsPosition[PartitionAttribute.ListMethod(30758)] = 87;
            keywordsPosition[PartitionAttribute.ListMethod(30761)] = 88;
            keywordsPosition[PartitionAttribute.ListMethod(30764)] = 89;
            keywordsPosition[PartitionAttribute.ListMethod(30767)] = 90;
            keywordsPosition[PartitionAttribute.ListMethod(30770)] = 91;
            keywordsPosition[PartitionAttribute.ListMethod(30789)] = 92;
            keywordsPosition[PartitionAttribute.ListMethod(30796)] = 93;
            keywordsPosition[PartitionAttribute.ListMethod(30817)] = 94;
            // The argument 31188 is passed here and again for positions 97, 109, 111, 112, 117 and
            // 125. If ListMethod returns the same string for the same argument, each later line
            // overwrites this one, and positions 95, 97, 109, 111, 112 and 117 end up held by no
            // key.
            keywordsPosition[PartitionAttribute.ListMethod(31188)] = 95;
            keywordsPosition[PartitionAttribute.ListMethod(37162)] = 96;
            // Second use of 31188. Under the same-string condition it replaces position 95 with 97
            // for that key, and it will itself be replaced further down.
            keywordsPosition[PartitionAttribute.ListMethod(31188)] = 97;
            keywordsPosition[PartitionAttribute.ListMethod(31201)] = 98;
            keywordsPosition[PartitionAttribute.ListMethod(30909)] = 99;
            keywordsPosition[PartitionAttribute.ListMethod(31230)] = 100;
            keywordsPosition[PartitionAttribute.ListMethod(31311)] = 101;
            keywordsPosition[PartitionAttribute.ListMethod(31108)] = 102;
            keywordsPosition[PartitionAttribute.ListMethod(31121)] = 103;
            keywordsPosition[PartitionAttribute.ListMethod(31398)] = 104;
            keywordsPosition[PartitionAttribute.ListMethod(31328)] = 105;
            keywordsPosition[PartitionAttribute.ListMethod(32422)] = 106;
            keywordsPosition[PartitionAttribute.ListMethod(31029)] = 107;
            keywordsPosition[PartitionAttribute.ListMethod(31630)] = 108;
            // Third use of 31188, which would set the shared key to 109 for now.
            keywordsPosition[PartitionAttribute.ListMethod(31188)] = 109;
            keywordsPosition[PartitionAttribute.ListMethod(32535)] = 110;
            keywordsPosition[PartitionAttribute.ListMethod(31188)] = 111;
            keywordsPosition[PartitionAttribute.ListMethod(31188)] = 112;
            keywordsPosition[PartitionAttribute.ListMethod(30679)] = 113;
            keywordsPosition[PartitionAttribute.ListMethod(30178)] = 114;
            keywordsPosition[PartitionAttribute.ListMethod(30977)] = 115;
            keywordsPosition[PartitionAttribute.ListMethod(31255)] = 116;
            keywordsPosition[PartitionAttribute.ListMethod(31188)] = 117;
            keywordsPosition[PartitionAttribute.ListMethod(31095)] = 118;
            keywordsPosition[PartitionAttribute.ListMethod(31563)] = 119;
            keywordsPosition[PartitionAttribute.ListMethod(31419)] = 120;
            keywordsPosition[PartitionAttribute.ListMethod(31783)] = 121;
            keywordsPosition[PartitionAttribute.ListMethod(32887)] = 122;
            keywordsPosition[PartitionAttribute.ListMethod(31056)] = 123;
            keywordsPosition[PartitionAttribute.ListMethod(31708)] = 124;
            // Last use of 31188. If equal arguments give equal strings, 125 is the position a
            // lookup of that key returns once the method finishes.
            keywordsPosition[PartitionAttribute.ListMethod(31188)] = 125;
            keywordsPosition[PartitionAttribute.ListMethod(33000)] = 126;
            keywordsPosition[PartitionAttribute.ListMethod(32516)] = 127;
            keywordsPosition[PartitionAttribute.ListMethod(30838)] = 128;
            keywordsPosition[PartitionAttribute.ListMethod(30859)] = 129;
            keywordsPosition[PartitionAttribute.ListMethod(30868)] = 130;
            keywordsPosition[PartitionAttribute.ListMethod(30937)] = 131;
            keywordsPosition[PartitionAttribute.ListMethod(30902)] = 132;
            keywordsPosition[PartitionAttribute.ListMethod(31888)] = 133;
            keywordsPosition[PartitionAttribute.ListMethod(30922)] = 134;
            keywordsPosition[PartitionAttribute.ListMethod(31473)] = 135;
            keywordsPosition[PartitionAttribute.ListMethod(32064)] = 136;
            keywordsPosition[PartitionAttribute.ListMethod(31581)] = 137;
            keywordsPosition[PartitionAttribute.ListMethod(31002)] = 138;
            keywordsPosition[PartitionAttribute.ListMethod(31757)] = 139;
            // The argument 30276 was already used for position 13. If it yields the same string
            // both times, this line overwrites that entry, the key ends at 140, and no key maps to
            // 13.
            keywordsPosition[PartitionAttribute.ListMethod(30276)] = 140;
            keywordsPosition[PartitionAttribute.ListMethod(31981)] = 141;
            keywordsPosition[PartitionAttribute.ListMethod(31430)] = 142;
            keywordsPosition[PartitionAttribute.ListMethod(31907)] = 143;
            keywordsPosition[PartitionAttribute.ListMethod(31824)] = 144;
            keywordsPosition[PartitionAttribute.ListMethod(31958)] = 145;
            keywordsPosition[PartitionAttribute.ListMethod(32037)] = 146;
            keywordsPosition[PartitionAttribute.ListMethod(31387)] = 147;
            keywordsPosition[PartitionAttribute.ListMethod(31778)] = 148;
            keywordsPosition[PartitionAttribute.ListMethod(31169)] = 149;
            keywordsPosition[PartitionAttribute.ListMethod(31140)] = 150;
            keywordsPosition[PartitionAttribute.ListMethod(31499)] = 151;
            keywordsPosition[PartitionAttribute.ListMethod(31734)] = 152;
            keywordsPosition[PartitionAttribute.ListMethod(31635)] = 153;
            keywordsPosition[PartitionAttribute.ListMethod(31282)] = 154;
            keywordsPosition[PartitionAttribute.ListMethod(31854)] = 155;
            keywordsPosition[PartitionAttribute.ListMethod(31809)] = 156;
            keywordsPosition[PartitionAttribute.ListMethod(31931)] = 157;
            keywordsPosition[PartitionAttribute.ListMethod(31351)] = 158;
            keywordsPosition[PartitionAttribute.ListMethod(32138)] = 159;
            keywordsPosition[PartitionAttribute.ListMethod(32083)] = 160;
            keywordsPosition[PartitionAttribute.ListMethod(32096)] = 161;
            keywordsPosition[PartitionAttribute.ListMethod(32162)] = 162;
            keywordsPosition[PartitionAttribute.ListMethod(32119)] = 163;
            keywordsPosition[PartitionAttribute.ListMethod(32151)] = 164;
            keywordsPosition[PartitionAttribute.ListMethod(31576)] = 165;
            keywordsPosition[PartitionAttribute.ListMethod(32175)] = 166;
            keywordsPosition[PartitionAttribute.ListMethod(32247)] = 167;
            keywordsPosition[PartitionAttribute.ListMethod(32192)] = 168;
            keywordsPosition[PartitionAttribute.ListMethod(32205)] = 169;
            keywordsPosition[PartitionAttribute.ListMethod(32228)] = 170;
            keywordsPosition[PartitionAttribute.ListMethod(32315)] = 171;
            keywordsPosition[PartitionAttribute.ListMethod(32260)] = 172;
            keywordsPosition[PartitionAttribute.ListMethod(32273)] = 173;
            keywordsPosition[PartitionAttribute.ListMethod(32296)] = 174;
            keywordsPosition[PartitionAttribute.ListMethod(31802)] = 175;
            keywordsPosition[PartitionAttribute.ListMethod(32328)] = 176;
            keywordsPosition[PartitionAttribute.ListMethod(32396)] = 177;
            keywordsPosition[PartitionAttribute.ListMethod(32341)] = 178;
            keywordsPosition[PartitionAttribute.ListMethod(32354)] = 179;
            keywordsPosition[PartitionAttribute.ListMethod(32409)] = 180;
            keywordsPosition[PartitionAttribute.ListMethod(32377)] = 181;
            keywordsPosition[PartitionAttribute.ListMethod(32020)] = 182;
            keywordsPosition[PartitionAttribute.ListMethod(31617)] = 183;
            keywordsPosition[PartitionAttribute.ListMethod(32490)] = 184;
            // Each position from here to the end is used once. Values need not be unique in a
            // dictionary, so if an edit gave two lines the same literal both keys would keep it
            // and a lookup could not tell them apart.
            keywordsPosition[PartitionAttribute.ListMethod(32435)] = 185;
            keywordsPosition[PartitionAttribute.ListMethod(32448)] = 186;
            keywordsPosition[PartitionAttribute.ListMethod(32471)] = 187;
            keywordsPosition[PartitionAttribute.ListMethod(32503)] = 188;
            keywordsPosition[PartitionAttribute.ListMethod(31843)] = 189;
            keywordsPosition[PartitionAttribute.ListMethod(31713)] = 190;
            keywordsPosition[PartitionAttribute.ListMethod(32603)] = 191;
            keywordsPosition[PartitionAttribute.ListMethod(32548)] = 192;
            keywordsPosition[PartitionAttribute.ListMethod(32561)] = 193;
            keywordsPosition[PartitionAttribute.ListMethod(32627)] = 194;
            keywordsPosition[PartitionAttribute.ListMethod(32584)] = 195;
            keywordsPosition[PartitionAttribute.ListMethod(32616)] = 196;
            keywordsPosition[PartitionAttribute.ListMethod(31660)] = 197;
            keywordsPosition[PartitionAttribute.ListMethod(32640)] = 198;
            keywordsPosition[PartitionAttribute.ListMethod(32712)] = 199;
            keywordsPosition[PartitionAttribute.ListMethod(32657)] = 200;
            keywordsPosition[PartitionAttribute.ListMethod(32670)] = 201;
            keywordsPosition[PartitionAttribute.ListMethod(32693)] = 202;
            keywordsPosition[PartitionAttribute.ListMethod(32780)] = 203;
            keywordsPosition[PartitionAttribute.ListMethod(32725)] = 204;
            keywordsPosition[PartitionAttribute.ListMethod(32738)] = 205;
            keywordsPosition[PartitionAttribute.ListMethod(32761)] = 206;
            keywordsPosition[PartitionAttribute.ListMethod(32013)] = 207;
            keywordsPosition[PartitionAttribute.ListMethod(32793)] = 208;
            keywordsPosition[PartitionAttribute.ListMethod(32861)] = 209;
            keywordsPosition[PartitionAttribute.ListMethod(32806)] = 210;
            keywordsPosition[PartitionAttribute.ListMethod(32819)] = 211;
            keywordsPosition[PartitionAttribute.ListMethod(32874)] = 212;
            keywordsPosition[PartitionAttribute.ListMethod(32842)] = 213;
            keywordsPosition[PartitionAttribute.ListMethod(31875)] = 214;
            // To extend the unbroken run of literals, a new keyword would take position 223.
            // Placing it anywhere in the method works the same way, as long as its string does not
            // match a key assigned later.
            keywordsPosition[PartitionAttribute.ListMethod(31695)] = 215;
            keywordsPosition[PartitionAttribute.ListMethod(32955)] = 216;
            keywordsPosition[PartitionAttribute.ListMethod(32900)] = 217;
            keywordsPosition[PartitionAttribute.ListMethod(32913)] = 218;
            keywordsPosition[PartitionAttribute.ListMethod(32936)] = 219;
            keywordsPosition[PartitionAttribute.ListMethod(32968)] = 220;
            keywordsPosition[PartitionAttribute.ListMethod(31920)] = 221;
            // Final entry, position 222. If equal arguments give equal strings, the seven repeated
            // calls (six more uses of 31188, one more of 30276) leave at most 216 entries from 223
            // assignments. Count therefore need not equal the highest position plus one.
            keywordsPosition[PartitionAttribute.ListMethod(32981)] = 222;
        }
    }
}
