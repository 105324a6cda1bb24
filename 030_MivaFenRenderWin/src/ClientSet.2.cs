/*
 * Builds ClientSet objects and a shared string-to-integer lookup table. The constructor sets two
 * fields to fixed numbers, and FormatAssembly fills the static syncObjectHandle dictionary. Each
 * key comes from PartitionAttribute.ListMethod, called with an integer argument, and is paired
 * with its line's position in the sequence, from 0 to 222. Every call rebuilds the table from
 * scratch, replacing whatever the field held before. The dictionary indexer overwrites existing
 * keys, so a key produced twice keeps the value of its last line, and the order of the lines
 * therefore affects the result.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class ClientSet : DomainManager
    {
        /// <summary>
        /// Internal constructor with no parameters; its only work is assigning the two constants
        /// below. The DomainManager constructor runs implicitly before this body, so these
        /// assignments replace any values that constructor may have put in the same members.
        /// </summary>
        internal ClientSet()
        {
            // No input is involved, so each ClientSet built here assigns fontHandle 2048 and
            // SplitActivator 256, whatever state existed before.
            fontHandle = 2048;
            SplitActivator = 256;
        }

        /// <summary>
        /// Private and static, so it is called only from within ClientSet and works on static state
        /// rather than on an instance. It takes no arguments and returns nothing; its whole result
        /// is the dictionary left in syncObjectHandle.
        /// </summary>
        private static void FormatAssembly()
        {
            // A new, empty dictionary is created on every call and stored before any entry is
            // added. Entries from an earlier run are therefore dropped, while code holding the
            // previous instance keeps seeing the old contents. The default string comparer is
            // ordinal and case-sensitive, so keys that differ only in letter case are distinct.
            syncObjectHandle = new Dictionary<string, int>();
            // Each line asks PartitionAttribute.ListMethod for the string belonging to an integer
            // argument and uses it as the key. The value is the line's position, starting here at
            // 0 and rising by one per line. A null key would make the indexer throw
            // ArgumentNullException, ending the fill partway with syncObjectHandle already
            // pointing at the partly filled dictionary.
            syncObjectHandle[PartitionAttribute.ListMethod(30069)] = 0;
            syncObjectHandle[PartitionAttribute.ListMethod(30080)] = 1;
            syncObjectHandle[PartitionAttribute.ListMethod(30093)] = 2;
            syncObjectHandle[PartitionAttribute.ListMethod(30110)] = 3;
            syncObjectHandle[PartitionAttribute.ListMethod(30131)] = 4;
            syncObjectHandle[PartitionAttribute.ListMethod(30144)] = 5;
            syncObjectHandle[PartitionAttribute.ListMethod(30159)] = 6;
            // Arguments do not ascend everywhere: here 30954 sits between 30159 and 30199, and
            // later lines jump to 28812, 29210 or 37162. The value depends only on where the line
            // stands, not on the argument it passes.
            syncObjectHandle[PartitionAttribute.ListMethod(30954)] = 7;
            syncObjectHandle[PartitionAttribute.ListMethod(30199)] = 8;
            syncObjectHandle[PartitionAttribute.ListMethod(30218)] = 9;
            syncObjectHandle[PartitionAttribute.ListMethod(30239)] = 10;
            syncObjectHandle[PartitionAttribute.ListMethod(30256)] = 11;
            syncObjectHandle[PartitionAttribute.ListMethod(30265)] = 12;
            // 30276 is passed again further down, with value 140. Assuming ListMethod gives the
            // same string for the same argument, that later assignment replaces this one instead
            // of throwing, so the key ends up mapped to 140 and the value 13 is absent from the
            // finished table.
            syncObjectHandle[PartitionAttribute.ListMethod(30276)] = 13;
            syncObjectHandle[PartitionAttribute.ListMethod(30289)] = 14;
            syncObjectHandle[PartitionAttribute.ListMethod(30302)] = 15;
            syncObjectHandle[PartitionAttribute.ListMethod(30313)] = 16;
            syncObjectHandle[PartitionAttribute.ListMethod(30322)] = 17;
            syncObjectHandle[PartitionAttribute.ListMethod(30329)] = 18;
            syncObjectHandle[PartitionAttribute.ListMethod(30336)] = 19;
            syncObjectHandle[PartitionAttribute.ListMethod(30347)] = 20;
            syncObjectHandle[PartitionAttribute.ListMethod(30356)] = 21;
            syncObjectHandle[PartitionAttribute.ListMethod(30365)] = 22;
            syncObjectHandle[PartitionAttribute.ListMethod(30372)] = 23;
            syncObjectHandle[PartitionAttribute.ListMethod(30383)] = 24;
            syncObjectHandle[PartitionAttribute.ListMethod(30394)] = 25;
            syncObjectHandle[PartitionAttribute.ListMethod(30403)] = 26;
            syncObjectHandle[PartitionAttribute.ListMethod(30414)] = 27;
            syncObjectHandle[PartitionAttribute.ListMethod(30433)] = 28;
            syncObjectHandle[PartitionAttribute.ListMethod(30442)] = 29;
            syncObjectHandle[PartitionAttribute.ListMethod(30453)] = 30;
            syncObjectHandle[PartitionAttribute.ListMethod(30468)] = 31;
            syncObjectHandle[PartitionAttribute.ListMethod(30485)] = 32;
            // From this line through the one for 59, the arguments rise by exactly 3 each time,
            // from 30490 to 30568. Elsewhere the gaps are uneven, but the values still go up by
            // one per line either way.
            syncObjectHandle[PartitionAttribute.ListMethod(30490)] = 33;
            syncObjectHandle[PartitionAttribute.ListMethod(30493)] = 34;
            syncObjectHandle[PartitionAttribute.ListMethod(30496)] = 35;
            syncObjectHandle[PartitionAttribute.ListMethod(30499)] = 36;
            syncObjectHandle[PartitionAttribute.ListMethod(30502)] = 37;
            syncObjectHandle[PartitionAttribute.ListMethod(30505)] = 38;
            syncObjectHandle[PartitionAttribute.ListMethod(30508)] = 39;
            syncObjectHandle[PartitionAttribute.ListMethod(30511)] = 40;
            syncObjectHandle[PartitionAttribute.ListMethod(30514)] = 41;
            syncObjectHandle[PartitionAttribute.ListMethod(30517)] = 42;
            syncObjectHandle[PartitionAttribute.ListMethod(30520)] = 43;
            syncObjectHandle[PartitionAttribute.ListMethod(30523)] = 44;
            syncObjectHandle[PartitionAttribute.ListMethod(30526)] = 45;
            syncObjectHandle[PartitionAttribute.ListMethod(30529)] = 46;
            syncObjectHandle[PartitionAttribute.ListMethod(30532)] = 47;
            syncObjectHandle[PartitionAttribute.ListMethod(30535)] = 48;
            syncObjectHandle[PartitionAttribute.ListMethod(30538)] = 49;
            syncObjectHandle[PartitionAttribute.ListMethod(30541)] = 50;
            syncObjectHandle[PartitionAttribute.ListMethod(30544)] = 51;
            syncObjectHandle[PartitionAttribute.ListMethod(30547)] = 52;
            syncObjectHandle[PartitionAttribute.ListMethod(30550)] = 53;
            syncObjectHandle[PartitionAttribute.ListMethod(30553)] = 54;
            syncObjectHandle[PartitionAttribute.ListMethod(30556)] = 55;
            syncObjectHandle[PartitionAttribute.ListMethod(30559)] = 56;
            syncObjectHandle[PartitionAttribute.ListMethod(30562)] = 57;
            syncObjectHandle[PartitionAttribute.ListMethod(30565)] = 58;
            syncObjectHandle[PartitionAttribute.ListMethod(30568)] = 59;
            syncObjectHandle[PartitionAttribute.ListMethod(30591)] = 60;
            syncObjectHandle[PartitionAttribute.ListMethod(30610)] = 61;
            syncObjectHandle[PartitionAttribute.ListMethod(30635)] = 62;
            syncObjectHandle[PartitionAttribute.ListMethod(30658)] = 63;
            syncObjectHandle[PartitionAttribute.ListMethod(31376)] = 64;
            syncObjectHandle[PartitionAttribute.ListMethod(30698)] = 65;
            syncObjectHandle[PartitionAttribute.ListMethod(30701)] = 66;
            syncObjectHandle[PartitionAttribute.ListMethod(30704)] = 67;
            syncObjectHandle[PartitionAttribute.ListMethod(28812)] = 68;
            syncObjectHandle[PartitionAttribute.ListMethod(30707)] = 69;
            syncObjectHandle[PartitionAttribute.ListMethod(30710)] = 70;
            syncObjectHandle[PartitionAttribute.ListMethod(29210)] = 71;
            syncObjectHandle[PartitionAttribute.ListMethod(30713)] = 72;
            syncObjectHandle[PartitionAttribute.ListMethod(30716)] = 73;
            syncObjectHandle[PartitionAttribute.ListMethod(30719)] = 74;
            syncObjectHandle[PartitionAttribute.ListMethod(30722)] = 75;
            syncObjectHandle[PartitionAttribute.ListMethod(30725)] = 76;
            syncObjectHandle[PartitionAttribute.ListMethod(30728)] = 77;
            syncObjectHandle[PartitionAttribute.ListMethod(30731)] = 78;
            syncObjectHandle[PartitionAttribute.ListMethod(30734)] = 79;
            syncObjectHandle[PartitionAttribute.ListMethod(30737)] = 80;
            syncObjectHandle[PartitionAttribute.ListMethod(30740)] = 81;
            syncObjectHandle[PartitionAttribute.ListMethod(30743)] = 82;
            syncObjectHandle[PartitionAttribute.ListMethod(30746)] = 83;
            syncObjectHandle[PartitionAttribute.ListMethod(30749)] = 84;
            syncObjectHandle[PartitionAttribute.ListMethod(30752)] = 85;
            syncObjectHandle[PartitionAttribute.ListMethod(30755)] = 86;
            syncObjectHandle[PartitionAttribute.ListMethod(30758)] = 87;
            syncObjectHandle[PartitionAttribute.ListMethod(30761)] = 88;
            syncObjectHandle[PartitionAttribute.ListMethod(30764)] = 89;
            syncObjectHandle[PartitionAttribute.ListMethod(30767)] = 90;
            syncObjectHandle[PartitionAttribute.ListMethod(30770)] = 91;
            syncObjectHandle[PartitionAttribute.ListMethod(30789)] = 92;
            syncObjectHandle[PartitionAttribute.ListMethod(30796)] = 93;
            syncObjectHandle[PartitionAttribute.ListMethod(30817)] = 94;
            // 31188 is the most repeated argument; it appears on the lines for 95, 97, 109, 111,
            // 112, 117 and 125. Each later assignment replaces the one before, so only the final
            // line counts and the key maps to 125. Values 95, 97, 109, 111, 112 and 117 do not
            // survive in the table.
            syncObjectHandle[PartitionAttribute.ListMethod(31188)] = 95;
            syncObjectHandle[PartitionAttribute.ListMethod(37162)] = 96;
            syncObjectHandle[PartitionAttribute.ListMethod(31188)] = 97;
            syncObjectHandle[PartitionAttribute.ListMethod(31201)] = 98;
            syncObjectHandle[PartitionAttribute.ListMethod(30909)] = 99;
            syncObjectHandle[PartitionAttribute.ListMethod(31230)] = 100;
            syncObjectHandle[PartitionAttribute.ListMethod(31311)] = 101;
            syncObjectHandle[PartitionAttribute.ListMethod(31108)] = 102;
            syncObjectHandle[PartitionAttribute.ListMethod(31121)] = 103;
            syncObjectHandle[PartitionAttribute.ListMethod(31398)] = 104;
            syncObjectHandle[PartitionAttribute.ListMethod(31328)] = 105;
            syncObjectHandle[PartitionAttribute.ListMethod(32422)] = 106;
            syncObjectHandle[PartitionAttribute.ListMethod(31029)] = 107;
            syncObjectHandle[PartitionAttribute.ListMethod(31630)] = 108;
            syncObjectHandle[PartitionAttribute.ListMethod(31188)] = 109;
            syncObjectHandle[PartitionAttribute.ListMethod(32535)] = 110;
            syncObjectHandle[PartitionAttribute.ListMethod(31188)] = 111;
            syncObjectHandle[PartitionAttribute.ListMethod(31188)] = 112;
            syncObjectHandle[PartitionAttribute.ListMethod(30679)] = 113;
            syncObjectHandle[PartitionAttribute.ListMethod(30178)] = 114;
            syncObjectHandle[PartitionAttribute.ListMethod(30977)] = 115;
            syncObjectHandle[PartitionAttribute.ListMethod(31255)] = 116;
            syncObjectHandle[PartitionAttribute.ListMethod(31188)] = 117;
            syncObjectHandle[PartitionAttribute.ListMethod(31095)] = 118;
            syncObjectHandle[PartitionAttribute.ListMethod(31563)] = 119;
            syncObjectHandle[PartitionAttribute.ListMethod(31419)] = 120;
            syncObjectHandle[PartitionAttribute.ListMethod(31783)] = 121;
            syncObjectHandle[PartitionAttribute.ListMethod(32887)] = 122;
            syncObjectHandle[PartitionAttribute.ListMethod(31056)] = 123;
            syncObjectHandle[PartitionAttribute.ListMethod(31708)] = 124;
            // This is the last assignment for the 31188 key, so it sets that key's final value at
            // 125. Deleting this line would leave the key at 117, taken from the previous
            // occurrence. Moving it above that occurrence would make 117 the final value instead.
            syncObjectHandle[PartitionAttribute.ListMethod(31188)] = 125;
            syncObjectHandle[PartitionAttribute.ListMethod(33000)] = 126;
            syncObjectHandle[PartitionAttribute.ListMethod(32516)] = 127;
            syncObjectHandle[PartitionAttribute.ListMethod(30838)] = 128;
            syncObjectHandle[PartitionAttribute.ListMethod(30859)] = 129;
            syncObjectHandle[PartitionAttribute.ListMethod(30868)] = 130;
            syncObjectHandle[PartitionAttribute.ListMethod(30937)] = 131;
            syncObjectHandle[PartitionAttribute.ListMethod(30902)] = 132;
            syncObjectHandle[PartitionAttribute.ListMethod(31888)] = 133;
            syncObjectHandle[PartitionAttribute.ListMethod(30922)] = 134;
            syncObjectHandle[PartitionAttribute.ListMethod(31473)] = 135;
            syncObjectHandle[PartitionAttribute.ListMethod(32064)] = 136;
            syncObjectHandle[PartitionAttribute.ListMethod(31581)] = 137;
            syncObjectHandle[PartitionAttribute.ListMethod(31002)] = 138;
            syncObjectHandle[PartitionAttribute.ListMethod(31757)] = 139;
            // Second use of 30276, which overwrites the 13 set near the top. Removing this line
            // would restore 13, and moving it above that earlier line would leave 13 as the final
            // value.
            syncObjectHandle[PartitionAttribute.ListMethod(30276)] = 140;
            syncObjectHandle[PartitionAttribute.ListMethod(31981)] = 141;
            syncObjectHandle[PartitionAttribute.ListMethod(31430)] = 142;
            syncObjectHandle[PartitionAttribute.ListMethod(31907)] = 143;
            syncObjectHandle[PartitionAttribute.ListMethod(31824)] = 144;
            syncObjectHandle[PartitionAttribute.ListMethod(31958)] = 145;
            syncObjectHandle[PartitionAttribute.ListMethod(32037)] = 146;
            syncObjectHandle[PartitionAttribute.ListMethod(31387)] = 147;
            syncObjectHandle[PartitionAttribute.ListMethod(31778)] = 148;
            syncObjectHandle[PartitionAttribute.ListMethod(31169)] = 149;
            syncObjectHandle[PartitionAttribute.ListMethod(31140)] = 150;
            syncObjectHandle[PartitionAttribute.ListMethod(31499)] = 151;
            syncObjectHandle[PartitionAttribute.ListMethod(31734)] = 152;
            syncObjectHandle[PartitionAttribute.ListMethod(31635)] = 153;
            syncObjectHandle[PartitionAttribute.ListMethod(31282)] = 154;
            syncObjectHandle[PartitionAttribute.ListMethod(31854)] = 155;
            syncObjectHandle[PartitionAttribute.ListMethod(31809)] = 156;
            syncObjectHandle[PartitionAttribute.ListMethod(31931)] = 157;
            syncObjectHandle[PartitionAttribute.ListMethod(31351)] = 158;
            syncObjectHandle[PartitionAttribute.ListMethod(32138)] = 159;
            syncObjectHandle[PartitionAttribute.ListMethod(32083)] = 160;
            syncObjectHandle[PartitionAttribute.ListMethod(32096)] = 161;
            syncObjectHandle[PartitionAttribute.ListMethod(32162)] = 162;
            syncObjectHandle[PartitionAttribute.ListMethod(32119)] = 163;
            syncObjectHandle[PartitionAttribute.ListMethod(32151)] = 164;
            syncObjectHandle[PartitionAttribute.ListMethod(31576)] = 165;
            syncObjectHandle[PartitionAttribute.ListMethod(32175)] = 166;
            syncObjectHandle[PartitionAttribute.ListMethod(32247)] = 167;
            syncObjectHandle[PartitionAttribute.ListMethod(32192)] = 168;
            syncObjectHandle[PartitionAttribute.ListMethod(32205)] = 169;
            syncObjectHandle[PartitionAttribute.ListMethod(32228)] = 170;
            syncObjectHandle[PartitionAttribute.ListMethod(32315)] = 171;
            syncObjectHandle[PartitionAttribute.ListMethod(32260)] = 172;
            syncObjectHandle[PartitionAttribute.ListMethod(32273)] = 173;
            syncObjectHandle[PartitionAttribute.ListMethod(32296)] = 174;
            syncObjectHandle[PartitionAttribute.ListMethod(31802)] = 175;
            syncObjectHandle[PartitionAttribute.ListMethod(32328)] = 176;
            syncObjectHandle[PartitionAttribute.ListMethod(32396)] = 177;
            syncObjectHandle[PartitionAttribute.ListMethod(32341)] = 178;
            syncObjectHandle[PartitionAttribute.ListMethod(32354)] = 179;
            syncObjectHandle[PartitionAttribute.ListMethod(32409)] = 180;
            syncObjectHandle[PartitionAttribute.ListMethod(32377)] = 181;
            syncObjectHandle[PartitionAttribute.ListMethod(32020)] = 182;
            syncObjectHandle[PartitionAttribute.ListMethod(31617)] = 183;
            syncObjectHandle[PartitionAttribute.ListMethod(32490)] = 184;
            syncObjectHandle[PartitionAttribute.ListMethod(32435)] = 185;
            syncObjectHandle[PartitionAttribute.ListMethod(32448)] = 186;
            syncObjectHandle[PartitionAttribute.ListMethod(32471)] = 187;
            syncObjectHandle[PartitionAttribute.ListMethod(32503)] = 188;
            syncObjectHandle[PartitionAttribute.ListMethod(31843)] = 189;
            syncObjectHandle[PartitionAttribute.ListMethod(31713)] = 190;
            syncObjectHandle[PartitionAttribute.ListMethod(32603)] = 191;
            syncObjectHandle[PartitionAttribute.ListMethod(32548)] = 192;
            syncObjectHandle[PartitionAttribute.ListMethod(32561)] = 193;
            syncObjectHandle[PartitionAttribute.ListMethod(32627)] = 194;
            syncObjectHandle[PartitionAttribute.ListMethod(32584)] = 195;
            syncObjectHandle[PartitionAttribute.ListMethod(32616)] = 196;
            syncObjectHandle[PartitionAttribute.ListMethod(31660)] = 197;
            syncObjectHandle[PartitionAttribute.ListMethod(32640)] = 198;
            syncObjectHandle[PartitionAttribute.ListMethod(32712)] = 199;
            syncObjectHandle[PartitionAttribute.ListMethod(32657)] = 200;
            syncObjectHandle[PartitionAttribute.ListMethod(32670)] = 201;
            syncObjectHandle[PartitionAttribute.ListMethod(32693)] = 202;
            syncObjectHandle[PartitionAttribute.ListMethod(32780)] = 203;
            syncObjectHandle[PartitionAttribute.ListMethod(32725)] = 204;
            syncObjectHandle[PartitionAttribute.ListMethod(32738)] = 205;
            syncObjectHandle[PartitionAttribute.ListMethod(32761)] = 206;
            syncObjectHandle[PartitionAttribute.ListMethod(32013)] = 207;
            syncObjectHandle[PartitionAttribute.ListMethod(32793)] = 208;
            syncObjectHandle[PartitionAttribute.ListMethod(32861)] = 209;
            syncObjectHandle[PartitionAttribute.ListMethod(32806)] = 210;
            syncObjectHandle[PartitionAttribute.ListMethod(32819)] = 211;
            syncObjectHandle[PartitionAttribute.ListMethod(32874)] = 212;
            syncObjectHandle[PartitionAttribute.ListMethod(32842)] = 213;
            syncObjectHandle[PartitionAttribute.ListMethod(31875)] = 214;
            syncObjectHandle[PartitionAttribute.ListMethod(31695)] = 215;
            syncObjectHandle[PartitionAttribute.ListMethod(32955)] = 216;
            syncObjectHandle[PartitionAttribute.ListMethod(32900)] = 217;
            syncObjectHandle[PartitionAttribute.ListMethod(32913)] = 218;
            syncObjectHandle[PartitionAttribute.ListMethod(32936)] = 219;
            syncObjectHandle[PartitionAttribute.ListMethod(32968)] = 220;
            syncObjectHandle[PartitionAttribute.ListMethod(31920)] = 221;
            // Last entry, value 222; values follow line order, so a line appended after it would
            // be position 223. If an added line's argument repeats an earlier one, that key
            // silently takes the new value, as happens with 30276 and 31188. Counting those
            // overwrites, the 223 assignments leave at most 216 keys, given that ListMethod
            // returns equal strings for equal arguments.
            syncObjectHandle[PartitionAttribute.ListMethod(32981)] = 222;
        }
    }
}
