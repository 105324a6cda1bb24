/*
 * Builds a lookup table from strings to consecutive integers. Each key is whatever
 * ConfigSerializer.FormatMethod returns for a fixed integer argument, and each value is that
 * assignment's position in the sequence, counting from 0 up to 222. The finished table lives in
 * the static field namesSet, and each call swaps in a whole new dictionary object. Entries are
 * written through the indexer, so a key produced more than once keeps only its last value, and the
 * table can end up with fewer entries than its 223 assignments. Lookups on namesSet depend on
 * EditControl having run first.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class FunctionCollection : XmlFileSerializer
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the dictionary it leaves in
        /// namesSet. The work and any exceptions are those of 223 FormatMethod calls plus the
        /// inserts. Because namesSet is assigned before the first insert, an exception part way
        /// through leaves the field pointing at a partly filled dictionary.
        /// </summary>
        static void EditControl()
        {
            // A fresh dictionary is allocated rather than an existing one cleared, so code still
            // holding the previous reference keeps the previous contents. The default string
            // comparer applies, so keys match by exact ordinal characters, case-sensitive. After
            // filling, reading an absent key through the indexer throws KeyNotFoundException,
            // while TryGetValue returns false.
            namesSet = new Dictionary<string, int>();
            // Entries go through the indexer rather than Add, so an already present key has its
            // value overwritten instead of throwing. A null string from FormatMethod would still
            // make the indexer throw ArgumentNullException and stop all later inserts. The stored
            // integer is this line's position in the sequence, never the argument passed to
            // FormatMethod.
            namesSet[ConfigSerializer.FormatMethod(30788)] = 0;
            namesSet[ConfigSerializer.FormatMethod(30799)] = 1;
            namesSet[ConfigSerializer.FormatMethod(30812)] = 2;
            namesSet[ConfigSerializer.FormatMethod(30829)] = 3;
            namesSet[ConfigSerializer.FormatMethod(30850)] = 4;
            namesSet[ConfigSerializer.FormatMethod(30863)] = 5;
            namesSet[ConfigSerializer.FormatMethod(30878)] = 6;
            // The arguments do not rise in order: 31673 falls between 30878 and 30918, yet the
            // value 7 comes purely from position. Inserting, deleting or reordering a line here
            // shifts the integer for every key after it.
            namesSet[ConfigSerializer.FormatMethod(31673)] = 7;
            namesSet[ConfigSerializer.FormatMethod(30918)] = 8;
            namesSet[ConfigSerializer.FormatMethod(30937)] = 9;
            namesSet[ConfigSerializer.FormatMethod(30958)] = 10;
            namesSet[ConfigSerializer.FormatMethod(30975)] = 11;
            namesSet[ConfigSerializer.FormatMethod(30984)] = 12;
            // The argument 30995 is passed again at position 140. When both calls return equal
            // strings, that later line replaces this value, so the key ends up mapped to 140
            // rather than 13.
            namesSet[ConfigSerializer.FormatMethod(30995)] = 13;
            namesSet[ConfigSerializer.FormatMethod(31008)] = 14;
            namesSet[ConfigSerializer.FormatMethod(31021)] = 15;
            namesSet[ConfigSerializer.FormatMethod(31032)] = 16;
            namesSet[ConfigSerializer.FormatMethod(31041)] = 17;
            namesSet[ConfigSerializer.FormatMethod(31048)] = 18;
            namesSet[ConfigSerializer.FormatMethod(31055)] = 19;
            namesSet[ConfigSerializer.FormatMethod(31066)] = 20;
            namesSet[ConfigSerializer.FormatMethod(31075)] = 21;
            namesSet[ConfigSerializer.FormatMethod(31084)] = 22;
            namesSet[ConfigSerializer.FormatMethod(31091)] = 23;
            namesSet[ConfigSerializer.FormatMethod(31102)] = 24;
            namesSet[ConfigSerializer.FormatMethod(31113)] = 25;
            namesSet[ConfigSerializer.FormatMethod(31122)] = 26;
            namesSet[ConfigSerializer.FormatMethod(31133)] = 27;
            namesSet[ConfigSerializer.FormatMethod(31152)] = 28;
            namesSet[ConfigSerializer.FormatMethod(31161)] = 29;
            namesSet[ConfigSerializer.FormatMethod(31172)] = 30;
            namesSet[ConfigSerializer.FormatMethod(31187)] = 31;
            namesSet[ConfigSerializer.FormatMethod(31204)] = 32;
            namesSet[ConfigSerializer.FormatMethod(31209)] = 33;
            namesSet[ConfigSerializer.FormatMethod(31212)] = 34;
            namesSet[ConfigSerializer.FormatMethod(31215)] = 35;
            namesSet[ConfigSerializer.FormatMethod(31218)] = 36;
            namesSet[ConfigSerializer.FormatMethod(31221)] = 37;
            namesSet[ConfigSerializer.FormatMethod(31224)] = 38;
            namesSet[ConfigSerializer.FormatMethod(31227)] = 39;
            // The argument 166 sits far below its neighbours, but the stored value still follows
            // the running count. Whatever string this call yields maps to 40, unless a later line
            // produces the same string.
            namesSet[ConfigSerializer.FormatMethod(166)] = 40;
            namesSet[ConfigSerializer.FormatMethod(31230)] = 41;
            namesSet[ConfigSerializer.FormatMethod(31233)] = 42;
            namesSet[ConfigSerializer.FormatMethod(31236)] = 43;
            namesSet[ConfigSerializer.FormatMethod(31239)] = 44;
            namesSet[ConfigSerializer.FormatMethod(31242)] = 45;
            namesSet[ConfigSerializer.FormatMethod(31245)] = 46;
            namesSet[ConfigSerializer.FormatMethod(31248)] = 47;
            namesSet[ConfigSerializer.FormatMethod(31251)] = 48;
            namesSet[ConfigSerializer.FormatMethod(31254)] = 49;
            namesSet[ConfigSerializer.FormatMethod(31257)] = 50;
            namesSet[ConfigSerializer.FormatMethod(31260)] = 51;
            namesSet[ConfigSerializer.FormatMethod(31263)] = 52;
            namesSet[ConfigSerializer.FormatMethod(31266)] = 53;
            // The same holds for the argument 163 here: its string maps to 54, by position alone.
            namesSet[ConfigSerializer.FormatMethod(163)] = 54;
            namesSet[ConfigSerializer.FormatMethod(31269)] = 55;
            namesSet[ConfigSerializer.FormatMethod(31272)] = 56;
            namesSet[ConfigSerializer.FormatMethod(31275)] = 57;
            namesSet[ConfigSerializer.FormatMethod(31278)] = 58;
            namesSet[ConfigSerializer.FormatMethod(31281)] = 59;
            namesSet[ConfigSerializer.FormatMethod(31304)] = 60;
            namesSet[ConfigSerializer.FormatMethod(31323)] = 61;
            namesSet[ConfigSerializer.FormatMethod(31348)] = 62;
            namesSet[ConfigSerializer.FormatMethod(31371)] = 63;
            // The argument 32095 is out of sequence with the 313xx and 314xx arguments around it,
            // while the value 64 keeps counting up by one.
            namesSet[ConfigSerializer.FormatMethod(32095)] = 64;
            namesSet[ConfigSerializer.FormatMethod(31411)] = 65;
            namesSet[ConfigSerializer.FormatMethod(31414)] = 66;
            namesSet[ConfigSerializer.FormatMethod(31417)] = 67;
            namesSet[ConfigSerializer.FormatMethod(31420)] = 68;
            namesSet[ConfigSerializer.FormatMethod(31423)] = 69;
            namesSet[ConfigSerializer.FormatMethod(31426)] = 70;
            namesSet[ConfigSerializer.FormatMethod(31429)] = 71;
            namesSet[ConfigSerializer.FormatMethod(31432)] = 72;
            namesSet[ConfigSerializer.FormatMethod(31435)] = 73;
            namesSet[ConfigSerializer.FormatMethod(31438)] = 74;
            namesSet[ConfigSerializer.FormatMethod(31441)] = 75;
            namesSet[ConfigSerializer.FormatMethod(31444)] = 76;
            namesSet[ConfigSerializer.FormatMethod(31447)] = 77;
            namesSet[ConfigSerializer.FormatMethod(31450)] = 78;
            namesSet[ConfigSerializer.FormatMethod(31453)] = 79;
            namesSet[ConfigSerializer.FormatMethod(31456)] = 80;
            namesSet[ConfigSerializer.FormatMethod(31459)] = 81;
            namesSet[ConfigSerializer.FormatMethod(31462)] = 82;
            namesSet[ConfigSerializer.FormatMethod(31465)] = 83;
            namesSet[ConfigSerializer.FormatMethod(31468)] = 84;
            namesSet[ConfigSerializer.FormatMethod(31471)] = 85;
            namesSet[ConfigSerializer.FormatMethod(31474)] = 86;
            namesSet[ConfigSerializer.FormatMethod(31477)] = 87;
            namesSet[ConfigSerializer.FormatMethod(31480)] = 88;
            namesSet[ConfigSerializer.FormatMethod(31483)] = 89;
            namesSet[ConfigSerializer.FormatMethod(31486)] = 90;
            namesSet[ConfigSerializer.FormatMethod(31489)] = 91;
            namesSet[ConfigSerializer.FormatMethod(31508)] = 92;
            namesSet[ConfigSerializer.FormatMethod(31515)] = 93;
            namesSet[ConfigSerializer.FormatMethod(31536)] = 94;
            // The argument 31907 appears seven times, at positions 95, 97, 109, 111, 112, 117 and
            // 125. Whenever repeated calls with one argument return equal strings, each later line
            // overwrites the earlier one. The key then ends mapped to 125, and none of the other
            // six positions is the value of any entry.
            namesSet[ConfigSerializer.FormatMethod(31907)] = 95;
            namesSet[ConfigSerializer.FormatMethod(37881)] = 96;
            // If this call yields the same string as at 95, the value 95 is replaced by 97, which
            // lasts only until the next 31907 line at 109.
            namesSet[ConfigSerializer.FormatMethod(31907)] = 97;
            namesSet[ConfigSerializer.FormatMethod(31920)] = 98;
            namesSet[ConfigSerializer.FormatMethod(31628)] = 99;
            namesSet[ConfigSerializer.FormatMethod(31949)] = 100;
            namesSet[ConfigSerializer.FormatMethod(32030)] = 101;
            namesSet[ConfigSerializer.FormatMethod(31827)] = 102;
            namesSet[ConfigSerializer.FormatMethod(31840)] = 103;
            namesSet[ConfigSerializer.FormatMethod(32117)] = 104;
            namesSet[ConfigSerializer.FormatMethod(32047)] = 105;
            namesSet[ConfigSerializer.FormatMethod(33141)] = 106;
            namesSet[ConfigSerializer.FormatMethod(31748)] = 107;
            namesSet[ConfigSerializer.FormatMethod(32349)] = 108;
            // Another 31907 assignment: under equal strings the value moves from 97 to 109, then
            // to 111 and 112 on the lines that follow.
            namesSet[ConfigSerializer.FormatMethod(31907)] = 109;
            namesSet[ConfigSerializer.FormatMethod(33254)] = 110;
            namesSet[ConfigSerializer.FormatMethod(31907)] = 111;
            namesSet[ConfigSerializer.FormatMethod(31907)] = 112;
            namesSet[ConfigSerializer.FormatMethod(31392)] = 113;
            namesSet[ConfigSerializer.FormatMethod(30897)] = 114;
            namesSet[ConfigSerializer.FormatMethod(31696)] = 115;
            namesSet[ConfigSerializer.FormatMethod(31974)] = 116;
            namesSet[ConfigSerializer.FormatMethod(31907)] = 117;
            namesSet[ConfigSerializer.FormatMethod(31814)] = 118;
            namesSet[ConfigSerializer.FormatMethod(32282)] = 119;
            namesSet[ConfigSerializer.FormatMethod(32138)] = 120;
            namesSet[ConfigSerializer.FormatMethod(32502)] = 121;
            namesSet[ConfigSerializer.FormatMethod(33606)] = 122;
            namesSet[ConfigSerializer.FormatMethod(31775)] = 123;
            namesSet[ConfigSerializer.FormatMethod(32427)] = 124;
            // This is the last line using 31907, so with equal strings this key's final value is
            // 125. Any code that maps integers back to keys will find no key for 95, 97, 109, 111,
            // 112 or 117.
            namesSet[ConfigSerializer.FormatMethod(31907)] = 125;
            namesSet[ConfigSerializer.FormatMethod(33719)] = 126;
            namesSet[ConfigSerializer.FormatMethod(33235)] = 127;
            namesSet[ConfigSerializer.FormatMethod(31557)] = 128;
            namesSet[ConfigSerializer.FormatMethod(31578)] = 129;
            namesSet[ConfigSerializer.FormatMethod(31587)] = 130;
            namesSet[ConfigSerializer.FormatMethod(31656)] = 131;
            namesSet[ConfigSerializer.FormatMethod(31621)] = 132;
            namesSet[ConfigSerializer.FormatMethod(32607)] = 133;
            namesSet[ConfigSerializer.FormatMethod(31641)] = 134;
            namesSet[ConfigSerializer.FormatMethod(32192)] = 135;
            namesSet[ConfigSerializer.FormatMethod(32783)] = 136;
            namesSet[ConfigSerializer.FormatMethod(32300)] = 137;
            namesSet[ConfigSerializer.FormatMethod(31721)] = 138;
            namesSet[ConfigSerializer.FormatMethod(32476)] = 139;
            // This second use of 30995 comes after the one at 13. When both calls give the same
            // string, the dictionary keeps 140 for it.
            namesSet[ConfigSerializer.FormatMethod(30995)] = 140;
            namesSet[ConfigSerializer.FormatMethod(32700)] = 141;
            namesSet[ConfigSerializer.FormatMethod(32149)] = 142;
            namesSet[ConfigSerializer.FormatMethod(32626)] = 143;
            namesSet[ConfigSerializer.FormatMethod(32543)] = 144;
            namesSet[ConfigSerializer.FormatMethod(32677)] = 145;
            namesSet[ConfigSerializer.FormatMethod(32756)] = 146;
            namesSet[ConfigSerializer.FormatMethod(32106)] = 147;
            namesSet[ConfigSerializer.FormatMethod(32497)] = 148;
            namesSet[ConfigSerializer.FormatMethod(31888)] = 149;
            namesSet[ConfigSerializer.FormatMethod(31859)] = 150;
            namesSet[ConfigSerializer.FormatMethod(32218)] = 151;
            namesSet[ConfigSerializer.FormatMethod(32453)] = 152;
            namesSet[ConfigSerializer.FormatMethod(32354)] = 153;
            namesSet[ConfigSerializer.FormatMethod(32001)] = 154;
            namesSet[ConfigSerializer.FormatMethod(32573)] = 155;
            namesSet[ConfigSerializer.FormatMethod(32528)] = 156;
            namesSet[ConfigSerializer.FormatMethod(32650)] = 157;
            namesSet[ConfigSerializer.FormatMethod(32070)] = 158;
            namesSet[ConfigSerializer.FormatMethod(32857)] = 159;
            namesSet[ConfigSerializer.FormatMethod(32802)] = 160;
            namesSet[ConfigSerializer.FormatMethod(32815)] = 161;
            namesSet[ConfigSerializer.FormatMethod(32881)] = 162;
            namesSet[ConfigSerializer.FormatMethod(32838)] = 163;
            namesSet[ConfigSerializer.FormatMethod(32870)] = 164;
            // The argument 32295 falls among the 328xx arguments, again without affecting the
            // value, which is simply the next count, 165.
            namesSet[ConfigSerializer.FormatMethod(32295)] = 165;
            namesSet[ConfigSerializer.FormatMethod(32894)] = 166;
            namesSet[ConfigSerializer.FormatMethod(32966)] = 167;
            namesSet[ConfigSerializer.FormatMethod(32911)] = 168;
            namesSet[ConfigSerializer.FormatMethod(32924)] = 169;
            namesSet[ConfigSerializer.FormatMethod(32947)] = 170;
            namesSet[ConfigSerializer.FormatMethod(33034)] = 171;
            namesSet[ConfigSerializer.FormatMethod(32979)] = 172;
            namesSet[ConfigSerializer.FormatMethod(32992)] = 173;
            namesSet[ConfigSerializer.FormatMethod(33015)] = 174;
            namesSet[ConfigSerializer.FormatMethod(32521)] = 175;
            namesSet[ConfigSerializer.FormatMethod(33047)] = 176;
            namesSet[ConfigSerializer.FormatMethod(33115)] = 177;
            namesSet[ConfigSerializer.FormatMethod(33060)] = 178;
            namesSet[ConfigSerializer.FormatMethod(33073)] = 179;
            namesSet[ConfigSerializer.FormatMethod(33128)] = 180;
            namesSet[ConfigSerializer.FormatMethod(33096)] = 181;
            namesSet[ConfigSerializer.FormatMethod(32739)] = 182;
            namesSet[ConfigSerializer.FormatMethod(32336)] = 183;
            namesSet[ConfigSerializer.FormatMethod(33209)] = 184;
            namesSet[ConfigSerializer.FormatMethod(33154)] = 185;
            namesSet[ConfigSerializer.FormatMethod(33167)] = 186;
            namesSet[ConfigSerializer.FormatMethod(33190)] = 187;
            namesSet[ConfigSerializer.FormatMethod(33222)] = 188;
            namesSet[ConfigSerializer.FormatMethod(32562)] = 189;
            namesSet[ConfigSerializer.FormatMethod(32432)] = 190;
            namesSet[ConfigSerializer.FormatMethod(33322)] = 191;
            namesSet[ConfigSerializer.FormatMethod(33267)] = 192;
            namesSet[ConfigSerializer.FormatMethod(33280)] = 193;
            namesSet[ConfigSerializer.FormatMethod(33346)] = 194;
            namesSet[ConfigSerializer.FormatMethod(33303)] = 195;
            namesSet[ConfigSerializer.FormatMethod(33335)] = 196;
            namesSet[ConfigSerializer.FormatMethod(32379)] = 197;
            namesSet[ConfigSerializer.FormatMethod(33359)] = 198;
            namesSet[ConfigSerializer.FormatMethod(33431)] = 199;
            namesSet[ConfigSerializer.FormatMethod(33376)] = 200;
            namesSet[ConfigSerializer.FormatMethod(33389)] = 201;
            namesSet[ConfigSerializer.FormatMethod(33412)] = 202;
            namesSet[ConfigSerializer.FormatMethod(33499)] = 203;
            namesSet[ConfigSerializer.FormatMethod(33444)] = 204;
            namesSet[ConfigSerializer.FormatMethod(33457)] = 205;
            namesSet[ConfigSerializer.FormatMethod(33480)] = 206;
            // The argument 32732 is close to 32739 at 182, but distinct arguments only create
            // separate entries if their strings differ too. This line maps its string to 207.
            namesSet[ConfigSerializer.FormatMethod(32732)] = 207;
            namesSet[ConfigSerializer.FormatMethod(33512)] = 208;
            namesSet[ConfigSerializer.FormatMethod(33580)] = 209;
            namesSet[ConfigSerializer.FormatMethod(33525)] = 210;
            namesSet[ConfigSerializer.FormatMethod(33538)] = 211;
            namesSet[ConfigSerializer.FormatMethod(33593)] = 212;
            namesSet[ConfigSerializer.FormatMethod(33561)] = 213;
            namesSet[ConfigSerializer.FormatMethod(32594)] = 214;
            namesSet[ConfigSerializer.FormatMethod(32414)] = 215;
            namesSet[ConfigSerializer.FormatMethod(33674)] = 216;
            namesSet[ConfigSerializer.FormatMethod(33619)] = 217;
            namesSet[ConfigSerializer.FormatMethod(33632)] = 218;
            namesSet[ConfigSerializer.FormatMethod(33655)] = 219;
            namesSet[ConfigSerializer.FormatMethod(33687)] = 220;
            namesSet[ConfigSerializer.FormatMethod(32639)] = 221;
            // This last assignment stores 222, so every value lies in the range 0 to 222. Worked
            // count: 223 assignments minus six repeats of 31907 and one repeat of 30995 leaves at
            // most 216 entries when equal arguments give equal strings. Any other colliding
            // strings would lower that number further.
            namesSet[ConfigSerializer.FormatMethod(33700)] = 222;
        }
    }
}
