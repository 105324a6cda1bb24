/*
 * Builds a string-to-integer lookup table in the shared static field lastTimer of
 * SymbolCollection. AttachMemory creates a new Dictionary and then fills it one entry per line.
 * Each key comes from ConfigConverter.ProcessDrive called with an integer argument, and each value
 * counts up from 0 to 222 in source order. Code that reads lastTimer sees this table only after
 * the method has run. Some arguments repeat, so the finished table can hold fewer keys than there
 * are assignment lines.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class SymbolCollection : BitmapFactory
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is to replace the object held in
        /// lastTimer. Being private, it can be called only from code inside SymbolCollection,
        /// including its other partial parts. A second call builds a separate map, so any reference
        /// taken to the earlier map keeps seeing the old object and not the new one.
        /// </summary>
        private static void AttachMemory()
        {
            // A new instance is created on every call instead of clearing the old one, so entries
            // from an earlier call never carry over. The field points at the new, still empty map
            // from this line on, so a lookup made before the method returns may miss keys that are
            // only added further down. No comparer is passed, so keys match by the default string
            // equality, which is ordinal and case-sensitive.
            lastTimer = new Dictionary<string, int>();
            // Each line uses the indexer setter rather than Add, so a key that is already stored
            // is overwritten without an exception; a null key would still throw
            // ArgumentNullException. The stored value is the entry's position in this list, so the
            // values run 0, 1, 2 and so on up to 222.
            lastTimer[ConfigConverter.ProcessDrive(29062)] = 0;
            lastTimer[ConfigConverter.ProcessDrive(29073)] = 1;
            lastTimer[ConfigConverter.ProcessDrive(29086)] = 2;
            lastTimer[ConfigConverter.ProcessDrive(29103)] = 3;
            lastTimer[ConfigConverter.ProcessDrive(29124)] = 4;
            lastTimer[ConfigConverter.ProcessDrive(29137)] = 5;
            lastTimer[ConfigConverter.ProcessDrive(29152)] = 6;
            // The arguments mostly rise in small steps through this stretch, but not always: here
            // 29932 sits between 29152 and 29192. Their order has no effect on the values, which
            // follow line order alone.
            lastTimer[ConfigConverter.ProcessDrive(29932)] = 7;
            lastTimer[ConfigConverter.ProcessDrive(29192)] = 8;
            lastTimer[ConfigConverter.ProcessDrive(29211)] = 9;
            lastTimer[ConfigConverter.ProcessDrive(29232)] = 10;
            lastTimer[ConfigConverter.ProcessDrive(29249)] = 11;
            lastTimer[ConfigConverter.ProcessDrive(29258)] = 12;
            lastTimer[ConfigConverter.ProcessDrive(29269)] = 13;
            lastTimer[ConfigConverter.ProcessDrive(29282)] = 14;
            lastTimer[ConfigConverter.ProcessDrive(29295)] = 15;
            lastTimer[ConfigConverter.ProcessDrive(29306)] = 16;
            lastTimer[ConfigConverter.ProcessDrive(29315)] = 17;
            lastTimer[ConfigConverter.ProcessDrive(29322)] = 18;
            lastTimer[ConfigConverter.ProcessDrive(29329)] = 19;
            lastTimer[ConfigConverter.ProcessDrive(29340)] = 20;
            lastTimer[ConfigConverter.ProcessDrive(29349)] = 21;
            lastTimer[ConfigConverter.ProcessDrive(29358)] = 22;
            lastTimer[ConfigConverter.ProcessDrive(29365)] = 23;
            lastTimer[ConfigConverter.ProcessDrive(29376)] = 24;
            lastTimer[ConfigConverter.ProcessDrive(29387)] = 25;
            lastTimer[ConfigConverter.ProcessDrive(29396)] = 26;
            lastTimer[ConfigConverter.ProcessDrive(29407)] = 27;
            lastTimer[ConfigConverter.ProcessDrive(29426)] = 28;
            lastTimer[ConfigConverter.ProcessDrive(29435)] = 29;
            lastTimer[ConfigConverter.ProcessDrive(29446)] = 30;
            lastTimer[ConfigConverter.ProcessDrive(29461)] = 31;
            lastTimer[ConfigConverter.ProcessDrive(29478)] = 32;
            lastTimer[ConfigConverter.ProcessDrive(29483)] = 33;
            lastTimer[ConfigConverter.ProcessDrive(29486)] = 34;
            lastTimer[ConfigConverter.ProcessDrive(29489)] = 35;
            lastTimer[ConfigConverter.ProcessDrive(29492)] = 36;
            lastTimer[ConfigConverter.ProcessDrive(29495)] = 37;
            lastTimer[ConfigConverter.ProcessDrive(29498)] = 38;
            lastTimer[ConfigConverter.ProcessDrive(29501)] = 39;
            lastTimer[ConfigConverter.ProcessDrive(29504)] = 40;
            lastTimer[ConfigConverter.ProcessDrive(29507)] = 41;
            lastTimer[ConfigConverter.ProcessDrive(29510)] = 42;
            lastTimer[ConfigConverter.ProcessDrive(29513)] = 43;
            lastTimer[ConfigConverter.ProcessDrive(29516)] = 44;
            lastTimer[ConfigConverter.ProcessDrive(29519)] = 45;
            lastTimer[ConfigConverter.ProcessDrive(29522)] = 46;
            lastTimer[ConfigConverter.ProcessDrive(29525)] = 47;
            lastTimer[ConfigConverter.ProcessDrive(29528)] = 48;
            lastTimer[ConfigConverter.ProcessDrive(29531)] = 49;
            lastTimer[ConfigConverter.ProcessDrive(29534)] = 50;
            lastTimer[ConfigConverter.ProcessDrive(29537)] = 51;
            lastTimer[ConfigConverter.ProcessDrive(29540)] = 52;
            lastTimer[ConfigConverter.ProcessDrive(29543)] = 53;
            lastTimer[ConfigConverter.ProcessDrive(29546)] = 54;
            lastTimer[ConfigConverter.ProcessDrive(29549)] = 55;
            // 28992 is lower than the surrounding arguments, as are 29001, 29010, 28998, 28995,
            // 29004 and 29007 further down. They are handled exactly like every other line, and
            // each gets the next value in sequence.
            lastTimer[ConfigConverter.ProcessDrive(28992)] = 56;
            lastTimer[ConfigConverter.ProcessDrive(29552)] = 57;
            lastTimer[ConfigConverter.ProcessDrive(29555)] = 58;
            lastTimer[ConfigConverter.ProcessDrive(29558)] = 59;
            lastTimer[ConfigConverter.ProcessDrive(29581)] = 60;
            lastTimer[ConfigConverter.ProcessDrive(29600)] = 61;
            lastTimer[ConfigConverter.ProcessDrive(29625)] = 62;
            lastTimer[ConfigConverter.ProcessDrive(29648)] = 63;
            lastTimer[ConfigConverter.ProcessDrive(30354)] = 64;
            lastTimer[ConfigConverter.ProcessDrive(29688)] = 65;
            lastTimer[ConfigConverter.ProcessDrive(29691)] = 66;
            lastTimer[ConfigConverter.ProcessDrive(29001)] = 67;
            lastTimer[ConfigConverter.ProcessDrive(29694)] = 68;
            lastTimer[ConfigConverter.ProcessDrive(29697)] = 69;
            lastTimer[ConfigConverter.ProcessDrive(29700)] = 70;
            lastTimer[ConfigConverter.ProcessDrive(29703)] = 71;
            lastTimer[ConfigConverter.ProcessDrive(29010)] = 72;
            lastTimer[ConfigConverter.ProcessDrive(29706)] = 73;
            lastTimer[ConfigConverter.ProcessDrive(29709)] = 74;
            lastTimer[ConfigConverter.ProcessDrive(29712)] = 75;
            lastTimer[ConfigConverter.ProcessDrive(28998)] = 76;
            lastTimer[ConfigConverter.ProcessDrive(28995)] = 77;
            lastTimer[ConfigConverter.ProcessDrive(29715)] = 78;
            lastTimer[ConfigConverter.ProcessDrive(29718)] = 79;
            lastTimer[ConfigConverter.ProcessDrive(29721)] = 80;
            lastTimer[ConfigConverter.ProcessDrive(29724)] = 81;
            lastTimer[ConfigConverter.ProcessDrive(29727)] = 82;
            lastTimer[ConfigConverter.ProcessDrive(29730)] = 83;
            lastTimer[ConfigConverter.ProcessDrive(29733)] = 84;
            lastTimer[ConfigConverter.ProcessDrive(29736)] = 85;
            lastTimer[ConfigConverter.ProcessDrive(29004)] = 86;
            lastTimer[ConfigConverter.ProcessDrive(29739)] = 87;
            lastTimer[ConfigConverter.ProcessDrive(29742)] = 88;
            lastTimer[ConfigConverter.ProcessDrive(29007)] = 89;
            lastTimer[ConfigConverter.ProcessDrive(29745)] = 90;
            lastTimer[ConfigConverter.ProcessDrive(29748)] = 91;
            lastTimer[ConfigConverter.ProcessDrive(29767)] = 92;
            lastTimer[ConfigConverter.ProcessDrive(29774)] = 93;
            lastTimer[ConfigConverter.ProcessDrive(29795)] = 94;
            // 30166 is passed here for value 95 and again for 97, 109, 111, 112, 117 and 125. If
            // ProcessDrive yields the same string each time, each later line replaces the earlier
            // value. After the method ends, that key then maps to 125, and 95, 97, 109, 111, 112
            // and 117 are not stored under any key.
            lastTimer[ConfigConverter.ProcessDrive(30166)] = 95;
            lastTimer[ConfigConverter.ProcessDrive(36140)] = 96;
            // This is the second use of 30166. If it gives the same key as before, this line
            // overwrites 95 with 97 and adds no entry, so the dictionary's Count stays one below
            // the number of assignment lines run so far.
            lastTimer[ConfigConverter.ProcessDrive(30166)] = 97;
            lastTimer[ConfigConverter.ProcessDrive(30179)] = 98;
            lastTimer[ConfigConverter.ProcessDrive(29887)] = 99;
            lastTimer[ConfigConverter.ProcessDrive(30208)] = 100;
            lastTimer[ConfigConverter.ProcessDrive(30289)] = 101;
            lastTimer[ConfigConverter.ProcessDrive(30086)] = 102;
            lastTimer[ConfigConverter.ProcessDrive(30099)] = 103;
            lastTimer[ConfigConverter.ProcessDrive(30376)] = 104;
            lastTimer[ConfigConverter.ProcessDrive(30306)] = 105;
            lastTimer[ConfigConverter.ProcessDrive(31400)] = 106;
            lastTimer[ConfigConverter.ProcessDrive(30007)] = 107;
            lastTimer[ConfigConverter.ProcessDrive(30608)] = 108;
            // The same argument is used again here. Under equal keys, 97 gives way to 109, and the
            // gap between Count and the number of assignment lines grows to two.
            lastTimer[ConfigConverter.ProcessDrive(30166)] = 109;
            lastTimer[ConfigConverter.ProcessDrive(31513)] = 110;
            lastTimer[ConfigConverter.ProcessDrive(30166)] = 111;
            lastTimer[ConfigConverter.ProcessDrive(30166)] = 112;
            lastTimer[ConfigConverter.ProcessDrive(29669)] = 113;
            lastTimer[ConfigConverter.ProcessDrive(29171)] = 114;
            lastTimer[ConfigConverter.ProcessDrive(29955)] = 115;
            lastTimer[ConfigConverter.ProcessDrive(30233)] = 116;
            lastTimer[ConfigConverter.ProcessDrive(30166)] = 117;
            lastTimer[ConfigConverter.ProcessDrive(30073)] = 118;
            lastTimer[ConfigConverter.ProcessDrive(30541)] = 119;
            lastTimer[ConfigConverter.ProcessDrive(30397)] = 120;
            lastTimer[ConfigConverter.ProcessDrive(30761)] = 121;
            lastTimer[ConfigConverter.ProcessDrive(31865)] = 122;
            lastTimer[ConfigConverter.ProcessDrive(30034)] = 123;
            lastTimer[ConfigConverter.ProcessDrive(30686)] = 124;
            // This is the last use of 30166, so if the keys are equal, 125 is the value that stays
            // for that key. Moving this line, or adding another 30166 line below it, would change
            // which value survives.
            lastTimer[ConfigConverter.ProcessDrive(30166)] = 125;
            lastTimer[ConfigConverter.ProcessDrive(31978)] = 126;
            lastTimer[ConfigConverter.ProcessDrive(31494)] = 127;
            // From here to the end, the arguments jump between 29816 and 31959 instead of rising
            // in order. The values still go up by exactly one per line.
            lastTimer[ConfigConverter.ProcessDrive(29816)] = 128;
            lastTimer[ConfigConverter.ProcessDrive(29837)] = 129;
            lastTimer[ConfigConverter.ProcessDrive(29846)] = 130;
            lastTimer[ConfigConverter.ProcessDrive(29915)] = 131;
            lastTimer[ConfigConverter.ProcessDrive(29880)] = 132;
            lastTimer[ConfigConverter.ProcessDrive(30866)] = 133;
            lastTimer[ConfigConverter.ProcessDrive(29900)] = 134;
            lastTimer[ConfigConverter.ProcessDrive(30451)] = 135;
            lastTimer[ConfigConverter.ProcessDrive(31042)] = 136;
            lastTimer[ConfigConverter.ProcessDrive(30559)] = 137;
            lastTimer[ConfigConverter.ProcessDrive(29980)] = 138;
            lastTimer[ConfigConverter.ProcessDrive(30735)] = 139;
            lastTimer[ConfigConverter.ProcessDrive(30980)] = 140;
            lastTimer[ConfigConverter.ProcessDrive(30959)] = 141;
            lastTimer[ConfigConverter.ProcessDrive(30408)] = 142;
            lastTimer[ConfigConverter.ProcessDrive(30885)] = 143;
            lastTimer[ConfigConverter.ProcessDrive(30802)] = 144;
            lastTimer[ConfigConverter.ProcessDrive(30936)] = 145;
            lastTimer[ConfigConverter.ProcessDrive(31015)] = 146;
            lastTimer[ConfigConverter.ProcessDrive(30365)] = 147;
            lastTimer[ConfigConverter.ProcessDrive(30756)] = 148;
            lastTimer[ConfigConverter.ProcessDrive(30147)] = 149;
            lastTimer[ConfigConverter.ProcessDrive(30118)] = 150;
            lastTimer[ConfigConverter.ProcessDrive(30477)] = 151;
            lastTimer[ConfigConverter.ProcessDrive(30712)] = 152;
            lastTimer[ConfigConverter.ProcessDrive(30613)] = 153;
            lastTimer[ConfigConverter.ProcessDrive(30260)] = 154;
            lastTimer[ConfigConverter.ProcessDrive(30832)] = 155;
            lastTimer[ConfigConverter.ProcessDrive(30787)] = 156;
            lastTimer[ConfigConverter.ProcessDrive(30909)] = 157;
            lastTimer[ConfigConverter.ProcessDrive(30329)] = 158;
            lastTimer[ConfigConverter.ProcessDrive(31116)] = 159;
            lastTimer[ConfigConverter.ProcessDrive(31061)] = 160;
            lastTimer[ConfigConverter.ProcessDrive(31074)] = 161;
            lastTimer[ConfigConverter.ProcessDrive(31140)] = 162;
            lastTimer[ConfigConverter.ProcessDrive(31097)] = 163;
            lastTimer[ConfigConverter.ProcessDrive(31129)] = 164;
            lastTimer[ConfigConverter.ProcessDrive(30554)] = 165;
            lastTimer[ConfigConverter.ProcessDrive(31153)] = 166;
            lastTimer[ConfigConverter.ProcessDrive(31225)] = 167;
            lastTimer[ConfigConverter.ProcessDrive(31170)] = 168;
            lastTimer[ConfigConverter.ProcessDrive(31183)] = 169;
            lastTimer[ConfigConverter.ProcessDrive(31206)] = 170;
            lastTimer[ConfigConverter.ProcessDrive(31293)] = 171;
            lastTimer[ConfigConverter.ProcessDrive(31238)] = 172;
            lastTimer[ConfigConverter.ProcessDrive(31251)] = 173;
            lastTimer[ConfigConverter.ProcessDrive(31274)] = 174;
            lastTimer[ConfigConverter.ProcessDrive(30780)] = 175;
            lastTimer[ConfigConverter.ProcessDrive(31306)] = 176;
            lastTimer[ConfigConverter.ProcessDrive(31374)] = 177;
            lastTimer[ConfigConverter.ProcessDrive(31319)] = 178;
            lastTimer[ConfigConverter.ProcessDrive(31332)] = 179;
            lastTimer[ConfigConverter.ProcessDrive(31387)] = 180;
            lastTimer[ConfigConverter.ProcessDrive(31355)] = 181;
            lastTimer[ConfigConverter.ProcessDrive(30998)] = 182;
            lastTimer[ConfigConverter.ProcessDrive(30595)] = 183;
            lastTimer[ConfigConverter.ProcessDrive(31468)] = 184;
            lastTimer[ConfigConverter.ProcessDrive(31413)] = 185;
            lastTimer[ConfigConverter.ProcessDrive(31426)] = 186;
            lastTimer[ConfigConverter.ProcessDrive(31449)] = 187;
            lastTimer[ConfigConverter.ProcessDrive(31481)] = 188;
            lastTimer[ConfigConverter.ProcessDrive(30821)] = 189;
            lastTimer[ConfigConverter.ProcessDrive(30691)] = 190;
            lastTimer[ConfigConverter.ProcessDrive(31581)] = 191;
            lastTimer[ConfigConverter.ProcessDrive(31526)] = 192;
            lastTimer[ConfigConverter.ProcessDrive(31539)] = 193;
            lastTimer[ConfigConverter.ProcessDrive(31605)] = 194;
            lastTimer[ConfigConverter.ProcessDrive(31562)] = 195;
            lastTimer[ConfigConverter.ProcessDrive(31594)] = 196;
            lastTimer[ConfigConverter.ProcessDrive(30638)] = 197;
            lastTimer[ConfigConverter.ProcessDrive(31618)] = 198;
            lastTimer[ConfigConverter.ProcessDrive(31690)] = 199;
            lastTimer[ConfigConverter.ProcessDrive(31635)] = 200;
            lastTimer[ConfigConverter.ProcessDrive(31648)] = 201;
            lastTimer[ConfigConverter.ProcessDrive(31671)] = 202;
            lastTimer[ConfigConverter.ProcessDrive(31758)] = 203;
            lastTimer[ConfigConverter.ProcessDrive(31703)] = 204;
            lastTimer[ConfigConverter.ProcessDrive(31716)] = 205;
            lastTimer[ConfigConverter.ProcessDrive(31739)] = 206;
            lastTimer[ConfigConverter.ProcessDrive(30991)] = 207;
            lastTimer[ConfigConverter.ProcessDrive(31771)] = 208;
            lastTimer[ConfigConverter.ProcessDrive(31839)] = 209;
            lastTimer[ConfigConverter.ProcessDrive(31784)] = 210;
            lastTimer[ConfigConverter.ProcessDrive(31797)] = 211;
            lastTimer[ConfigConverter.ProcessDrive(31852)] = 212;
            lastTimer[ConfigConverter.ProcessDrive(31820)] = 213;
            lastTimer[ConfigConverter.ProcessDrive(30853)] = 214;
            lastTimer[ConfigConverter.ProcessDrive(30673)] = 215;
            lastTimer[ConfigConverter.ProcessDrive(31933)] = 216;
            lastTimer[ConfigConverter.ProcessDrive(31878)] = 217;
            lastTimer[ConfigConverter.ProcessDrive(31891)] = 218;
            lastTimer[ConfigConverter.ProcessDrive(31914)] = 219;
            lastTimer[ConfigConverter.ProcessDrive(31946)] = 220;
            lastTimer[ConfigConverter.ProcessDrive(30898)] = 221;
            // This is the final entry, with value 222. Because the values form one unbroken run in
            // line order, the highest value is the number of assignment lines minus one, whatever
            // the number of distinct keys. Adding an entry means giving it value 223 to keep that
            // run intact, or renumbering every line that follows an insertion point. After this
            // line the method returns and lastTimer holds the finished table.
            lastTimer[ConfigConverter.ProcessDrive(31959)] = 222;
        }
    }
}
