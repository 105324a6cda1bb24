/*
 * Builds a static lookup table that maps strings made by ConfigSerializer.FormatMethod to int
 * codes from 0 to 222. EnablePane drops whatever table syncObjectID held and creates an empty
 * Dictionary<string, int>. It then adds one entry per line in a fixed sequence, and syncObjectID
 * is the only field it writes. Each key comes from a call that turns a numeric argument into a
 * string. Each value is written as a literal rather than counted, so a code does not depend on
 * where its line sits. When two calls yield the same string, the indexer keeps the value from the
 * later line.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class FunctionCollection : XmlFileSerializer
    {
        /// <summary>
        /// Private and static, so it needs no instance and touches only static state. Calling it
        /// again builds a fresh table and carries over no entries from an earlier call. Each call
        /// makes 223 FormatMethod calls plus one dictionary write for each, so calling it
        /// repeatedly repeats all of that work.
        /// </summary>
        private static void EnablePane()
        {
            // A new dictionary replaces the old reference instead of clearing it. Code that kept
            // the earlier reference still sees its old contents, while later reads of the field
            // see only the entries added below. With no comparer passed, string keys match by
            // exact, case-sensitive ordinal comparison, so strings that differ only in case become
            // separate entries.
            syncObjectID = new Dictionary<string, int>();

            // Each line assigns through the indexer rather than Add, so a string that is already a
            // key is overwritten instead of throwing ArgumentException; a null key would still
            // throw ArgumentNullException. Example: after this line, the string returned by
            // FormatMethod(30788) maps to 0 until a later line assigns that same string again.
            syncObjectID[ConfigSerializer.FormatMethod(30788)] = 0;
            syncObjectID[ConfigSerializer.FormatMethod(30799)] = 1;
            syncObjectID[ConfigSerializer.FormatMethod(30812)] = 2;
            syncObjectID[ConfigSerializer.FormatMethod(30829)] = 3;
            syncObjectID[ConfigSerializer.FormatMethod(30850)] = 4;
            syncObjectID[ConfigSerializer.FormatMethod(30863)] = 5;
            syncObjectID[ConfigSerializer.FormatMethod(30878)] = 6;
            // This argument breaks the rising order of the arguments around it, which has no
            // effect on the table. The code 7 is written out explicitly, so only the literal on
            // the right decides which code a key gets, never the position or size of the argument.
            syncObjectID[ConfigSerializer.FormatMethod(31673)] = 7;
            syncObjectID[ConfigSerializer.FormatMethod(30918)] = 8;
            syncObjectID[ConfigSerializer.FormatMethod(30937)] = 9;
            syncObjectID[ConfigSerializer.FormatMethod(30958)] = 10;
            syncObjectID[ConfigSerializer.FormatMethod(30975)] = 11;
            syncObjectID[ConfigSerializer.FormatMethod(30984)] = 12;
            syncObjectID[ConfigSerializer.FormatMethod(30995)] = 13;
            syncObjectID[ConfigSerializer.FormatMethod(31008)] = 14;
            syncObjectID[ConfigSerializer.FormatMethod(31021)] = 15;
            syncObjectID[ConfigSerializer.FormatMethod(31032)] = 16;
            syncObjectID[ConfigSerializer.FormatMethod(31041)] = 17;
            syncObjectID[ConfigSerializer.FormatMethod(31048)] = 18;
            syncObjectID[ConfigSerializer.FormatMethod(31055)] = 19;
            syncObjectID[ConfigSerializer.FormatMethod(31066)] = 20;
            syncObjectID[ConfigSerializer.FormatMethod(31075)] = 21;
            syncObjectID[ConfigSerializer.FormatMethod(31084)] = 22;
            syncObjectID[ConfigSerializer.FormatMethod(31091)] = 23;
            syncObjectID[ConfigSerializer.FormatMethod(31102)] = 24;
            syncObjectID[ConfigSerializer.FormatMethod(31113)] = 25;
            syncObjectID[ConfigSerializer.FormatMethod(31122)] = 26;
            syncObjectID[ConfigSerializer.FormatMethod(31133)] = 27;
            syncObjectID[ConfigSerializer.FormatMethod(31152)] = 28;
            syncObjectID[ConfigSerializer.FormatMethod(31161)] = 29;
            syncObjectID[ConfigSerializer.FormatMethod(31172)] = 30;
            syncObjectID[ConfigSerializer.FormatMethod(31187)] = 31;
            syncObjectID[ConfigSerializer.FormatMethod(31204)] = 32;
            syncObjectID[ConfigSerializer.FormatMethod(31209)] = 33;
            syncObjectID[ConfigSerializer.FormatMethod(31212)] = 34;
            syncObjectID[ConfigSerializer.FormatMethod(31215)] = 35;
            syncObjectID[ConfigSerializer.FormatMethod(31218)] = 36;
            syncObjectID[ConfigSerializer.FormatMethod(31221)] = 37;
            syncObjectID[ConfigSerializer.FormatMethod(31224)] = 38;
            syncObjectID[ConfigSerializer.FormatMethod(31227)] = 39;
            // Example of a lookup: reading syncObjectID with the string produced by
            // FormatMethod(166) yields 40, provided no later line produces the same string. Small
            // and large arguments are passed the same way, and nothing in this method checks their
            // range.
            syncObjectID[ConfigSerializer.FormatMethod(166)] = 40;
            syncObjectID[ConfigSerializer.FormatMethod(31230)] = 41;
            syncObjectID[ConfigSerializer.FormatMethod(31233)] = 42;
            syncObjectID[ConfigSerializer.FormatMethod(31236)] = 43;
            syncObjectID[ConfigSerializer.FormatMethod(31239)] = 44;
            syncObjectID[ConfigSerializer.FormatMethod(31242)] = 45;
            syncObjectID[ConfigSerializer.FormatMethod(31245)] = 46;
            syncObjectID[ConfigSerializer.FormatMethod(31248)] = 47;
            syncObjectID[ConfigSerializer.FormatMethod(31251)] = 48;
            syncObjectID[ConfigSerializer.FormatMethod(31254)] = 49;
            syncObjectID[ConfigSerializer.FormatMethod(31257)] = 50;
            syncObjectID[ConfigSerializer.FormatMethod(31260)] = 51;
            syncObjectID[ConfigSerializer.FormatMethod(31263)] = 52;
            syncObjectID[ConfigSerializer.FormatMethod(31266)] = 53;
            syncObjectID[ConfigSerializer.FormatMethod(163)] = 54;
            syncObjectID[ConfigSerializer.FormatMethod(31269)] = 55;
            syncObjectID[ConfigSerializer.FormatMethod(31272)] = 56;
            syncObjectID[ConfigSerializer.FormatMethod(31275)] = 57;
            syncObjectID[ConfigSerializer.FormatMethod(31278)] = 58;
            syncObjectID[ConfigSerializer.FormatMethod(31281)] = 59;
            syncObjectID[ConfigSerializer.FormatMethod(31304)] = 60;
            syncObjectID[ConfigSerializer.FormatMethod(31323)] = 61;
            syncObjectID[ConfigSerializer.FormatMethod(31348)] = 62;
            syncObjectID[ConfigSerializer.FormatMethod(31371)] = 63;
            syncObjectID[ConfigSerializer.FormatMethod(32095)] = 64;
            syncObjectID[ConfigSerializer.FormatMethod(31411)] = 65;
            syncObjectID[ConfigSerializer.FormatMethod(31414)] = 66;
            syncObjectID[ConfigSerializer.FormatMethod(31417)] = 67;
            syncObjectID[ConfigSerializer.FormatMethod(31420)] = 68;
            syncObjectID[ConfigSerializer.FormatMethod(31423)] = 69;
            syncObjectID[ConfigSerializer.FormatMethod(31426)] = 70;
            syncObjectID[ConfigSerializer.FormatMethod(31429)] = 71;
            syncObjectID[ConfigSerializer.FormatMethod(31432)] = 72;
            syncObjectID[ConfigSerializer.FormatMethod(31435)] = 73;
            syncObjectID[ConfigSerializer.FormatMethod(31438)] = 74;
            syncObjectID[ConfigSerializer.FormatMethod(31441)] = 75;
            syncObjectID[ConfigSerializer.FormatMethod(31444)] = 76;
            syncObjectID[ConfigSerializer.FormatMethod(31447)] = 77;
            syncObjectID[ConfigSerializer.FormatMethod(31450)] = 78;
            syncObjectID[ConfigSerializer.FormatMethod(31453)] = 79;
            syncObjectID[ConfigSerializer.FormatMethod(31456)] = 80;
            syncObjectID[ConfigSerializer.FormatMethod(31459)] = 81;
            syncObjectID[ConfigSerializer.FormatMethod(31462)] = 82;
            syncObjectID[ConfigSerializer.FormatMethod(31465)] = 83;
            syncObjectID[ConfigSerializer.FormatMethod(31468)] = 84;
            syncObjectID[ConfigSerializer.FormatMethod(31471)] = 85;
            syncObjectID[ConfigSerializer.FormatMethod(31474)] = 86;
            syncObjectID[ConfigSerializer.FormatMethod(31477)] = 87;
            syncObjectID[ConfigSerializer.FormatMethod(31480)] = 88;
            syncObjectID[ConfigSerializer.FormatMethod(31483)] = 89;
            syncObjectID[ConfigSerializer.FormatMethod(31486)] = 90;
            syncObjectID[ConfigSerializer.FormatMethod(31489)] = 91;
            syncObjectID[ConfigSerializer.FormatMethod(31508)] = 92;
            syncObjectID[ConfigSerializer.FormatMethod(31515)] = 93;
            syncObjectID[ConfigSerializer.FormatMethod(31536)] = 94;
            // The argument 31907 is passed again further down with the values 97, 109, 111, 112,
            // 117 and 125. If FormatMethod returns equal strings for equal arguments, each of
            // those lines replaces the previous value. Once the method ends, that key then returns
            // 125, the value from the last of those lines.
            syncObjectID[ConfigSerializer.FormatMethod(31907)] = 95;
            syncObjectID[ConfigSerializer.FormatMethod(37881)] = 96;
            syncObjectID[ConfigSerializer.FormatMethod(31907)] = 97;
            syncObjectID[ConfigSerializer.FormatMethod(31920)] = 98;
            syncObjectID[ConfigSerializer.FormatMethod(31628)] = 99;
            syncObjectID[ConfigSerializer.FormatMethod(31949)] = 100;
            syncObjectID[ConfigSerializer.FormatMethod(32030)] = 101;
            syncObjectID[ConfigSerializer.FormatMethod(31827)] = 102;
            syncObjectID[ConfigSerializer.FormatMethod(31840)] = 103;
            syncObjectID[ConfigSerializer.FormatMethod(32117)] = 104;
            syncObjectID[ConfigSerializer.FormatMethod(32047)] = 105;
            syncObjectID[ConfigSerializer.FormatMethod(33141)] = 106;
            syncObjectID[ConfigSerializer.FormatMethod(31748)] = 107;
            syncObjectID[ConfigSerializer.FormatMethod(32349)] = 108;
            syncObjectID[ConfigSerializer.FormatMethod(31907)] = 109;
            syncObjectID[ConfigSerializer.FormatMethod(33254)] = 110;
            syncObjectID[ConfigSerializer.FormatMethod(31907)] = 111;
            syncObjectID[ConfigSerializer.FormatMethod(31907)] = 112;
            syncObjectID[ConfigSerializer.FormatMethod(31392)] = 113;
            syncObjectID[ConfigSerializer.FormatMethod(30897)] = 114;
            syncObjectID[ConfigSerializer.FormatMethod(31696)] = 115;
            syncObjectID[ConfigSerializer.FormatMethod(31974)] = 116;
            syncObjectID[ConfigSerializer.FormatMethod(31907)] = 117;
            syncObjectID[ConfigSerializer.FormatMethod(31814)] = 118;
            syncObjectID[ConfigSerializer.FormatMethod(32282)] = 119;
            syncObjectID[ConfigSerializer.FormatMethod(32138)] = 120;
            syncObjectID[ConfigSerializer.FormatMethod(32502)] = 121;
            syncObjectID[ConfigSerializer.FormatMethod(33606)] = 122;
            syncObjectID[ConfigSerializer.FormatMethod(31775)] = 123;
            syncObjectID[ConfigSerializer.FormatMethod(32427)] = 124;
            // This is the last line that passes 31907, so it sets the value that key keeps,
            // assuming equal arguments give equal strings. Moving this line above an earlier 31907
            // line would change the final value to whichever of those lines then comes last. For
            // repeated strings, line order matters even though the codes are literals.
            syncObjectID[ConfigSerializer.FormatMethod(31907)] = 125;
            syncObjectID[ConfigSerializer.FormatMethod(33719)] = 126;
            syncObjectID[ConfigSerializer.FormatMethod(33235)] = 127;
            syncObjectID[ConfigSerializer.FormatMethod(31557)] = 128;
            syncObjectID[ConfigSerializer.FormatMethod(31578)] = 129;
            syncObjectID[ConfigSerializer.FormatMethod(31587)] = 130;
            syncObjectID[ConfigSerializer.FormatMethod(31656)] = 131;
            syncObjectID[ConfigSerializer.FormatMethod(31621)] = 132;
            syncObjectID[ConfigSerializer.FormatMethod(32607)] = 133;
            syncObjectID[ConfigSerializer.FormatMethod(31641)] = 134;
            syncObjectID[ConfigSerializer.FormatMethod(32192)] = 135;
            syncObjectID[ConfigSerializer.FormatMethod(32783)] = 136;
            syncObjectID[ConfigSerializer.FormatMethod(32300)] = 137;
            syncObjectID[ConfigSerializer.FormatMethod(31721)] = 138;
            syncObjectID[ConfigSerializer.FormatMethod(32476)] = 139;
            // The argument 30995 was passed earlier with the value 13. If both calls yield the
            // same string, this later write leaves that key at 140, and a lookup returns 140
            // rather than 13. Any check that expects each code from 0 to 222 to be reachable by
            // some key has to take these overwrites into account.
            syncObjectID[ConfigSerializer.FormatMethod(30995)] = 140;
            syncObjectID[ConfigSerializer.FormatMethod(32700)] = 141;
            syncObjectID[ConfigSerializer.FormatMethod(32149)] = 142;
            syncObjectID[ConfigSerializer.FormatMethod(32626)] = 143;
            syncObjectID[ConfigSerializer.FormatMethod(32543)] = 144;
            syncObjectID[ConfigSerializer.FormatMethod(32677)] = 145;
            syncObjectID[ConfigSerializer.FormatMethod(32756)] = 146;
            syncObjectID[ConfigSerializer.FormatMethod(32106)] = 147;
            syncObjectID[ConfigSerializer.FormatMethod(32497)] = 148;
            syncObjectID[ConfigSerializer.FormatMethod(31888)] = 149;
            syncObjectID[ConfigSerializer.FormatMethod(31859)] = 150;
            syncObjectID[ConfigSerializer.FormatMethod(32218)] = 151;
            syncObjectID[ConfigSerializer.FormatMethod(32453)] = 152;
            syncObjectID[ConfigSerializer.FormatMethod(32354)] = 153;
            syncObjectID[ConfigSerializer.FormatMethod(32001)] = 154;
            syncObjectID[ConfigSerializer.FormatMethod(32573)] = 155;
            syncObjectID[ConfigSerializer.FormatMethod(32528)] = 156;
            syncObjectID[ConfigSerializer.FormatMethod(32650)] = 157;
            syncObjectID[ConfigSerializer.FormatMethod(32070)] = 158;
            syncObjectID[ConfigSerializer.FormatMethod(32857)] = 159;
            syncObjectID[ConfigSerializer.FormatMethod(32802)] = 160;
            syncObjectID[ConfigSerializer.FormatMethod(32815)] = 161;
            syncObjectID[ConfigSerializer.FormatMethod(32881)] = 162;
            syncObjectID[ConfigSerializer.FormatMethod(32838)] = 163;
            syncObjectID[ConfigSerializer.FormatMethod(32870)] = 164;
            syncObjectID[ConfigSerializer.FormatMethod(32295)] = 165;
            syncObjectID[ConfigSerializer.FormatMethod(32894)] = 166;
            syncObjectID[ConfigSerializer.FormatMethod(32966)] = 167;
            // If any FormatMethod call throws, the method stops at that line. The field already
            // points to the new dictionary, so it is left holding only the entries added before
            // the failing call, and no earlier table is restored.
            syncObjectID[ConfigSerializer.FormatMethod(32911)] = 168;
            syncObjectID[ConfigSerializer.FormatMethod(32924)] = 169;
            syncObjectID[ConfigSerializer.FormatMethod(32947)] = 170;
            syncObjectID[ConfigSerializer.FormatMethod(33034)] = 171;
            syncObjectID[ConfigSerializer.FormatMethod(32979)] = 172;
            syncObjectID[ConfigSerializer.FormatMethod(32992)] = 173;
            syncObjectID[ConfigSerializer.FormatMethod(33015)] = 174;
            syncObjectID[ConfigSerializer.FormatMethod(32521)] = 175;
            syncObjectID[ConfigSerializer.FormatMethod(33047)] = 176;
            syncObjectID[ConfigSerializer.FormatMethod(33115)] = 177;
            syncObjectID[ConfigSerializer.FormatMethod(33060)] = 178;
            syncObjectID[ConfigSerializer.FormatMethod(33073)] = 179;
            syncObjectID[ConfigSerializer.FormatMethod(33128)] = 180;
            syncObjectID[ConfigSerializer.FormatMethod(33096)] = 181;
            syncObjectID[ConfigSerializer.FormatMethod(32739)] = 182;
            syncObjectID[ConfigSerializer.FormatMethod(32336)] = 183;
            syncObjectID[ConfigSerializer.FormatMethod(33209)] = 184;
            syncObjectID[ConfigSerializer.FormatMethod(33154)] = 185;
            syncObjectID[ConfigSerializer.FormatMethod(33167)] = 186;
            syncObjectID[ConfigSerializer.FormatMethod(33190)] = 187;
            syncObjectID[ConfigSerializer.FormatMethod(33222)] = 188;
            syncObjectID[ConfigSerializer.FormatMethod(32562)] = 189;
            syncObjectID[ConfigSerializer.FormatMethod(32432)] = 190;
            syncObjectID[ConfigSerializer.FormatMethod(33322)] = 191;
            syncObjectID[ConfigSerializer.FormatMethod(33267)] = 192;
            syncObjectID[ConfigSerializer.FormatMethod(33280)] = 193;
            syncObjectID[ConfigSerializer.FormatMethod(33346)] = 194;
            syncObjectID[ConfigSerializer.FormatMethod(33303)] = 195;
            syncObjectID[ConfigSerializer.FormatMethod(33335)] = 196;
            syncObjectID[ConfigSerializer.FormatMethod(32379)] = 197;
            syncObjectID[ConfigSerializer.FormatMethod(33359)] = 198;
            syncObjectID[ConfigSerializer.FormatMethod(33431)] = 199;
            syncObjectID[ConfigSerializer.FormatMethod(33376)] = 200;
            syncObjectID[ConfigSerializer.FormatMethod(33389)] = 201;
            syncObjectID[ConfigSerializer.FormatMethod(33412)] = 202;
            syncObjectID[ConfigSerializer.FormatMethod(33499)] = 203;
            syncObjectID[ConfigSerializer.FormatMethod(33444)] = 204;
            syncObjectID[ConfigSerializer.FormatMethod(33457)] = 205;
            syncObjectID[ConfigSerializer.FormatMethod(33480)] = 206;
            syncObjectID[ConfigSerializer.FormatMethod(32732)] = 207;
            syncObjectID[ConfigSerializer.FormatMethod(33512)] = 208;
            syncObjectID[ConfigSerializer.FormatMethod(33580)] = 209;
            syncObjectID[ConfigSerializer.FormatMethod(33525)] = 210;
            syncObjectID[ConfigSerializer.FormatMethod(33538)] = 211;
            syncObjectID[ConfigSerializer.FormatMethod(33593)] = 212;
            syncObjectID[ConfigSerializer.FormatMethod(33561)] = 213;
            syncObjectID[ConfigSerializer.FormatMethod(32594)] = 214;
            syncObjectID[ConfigSerializer.FormatMethod(32414)] = 215;
            syncObjectID[ConfigSerializer.FormatMethod(33674)] = 216;
            syncObjectID[ConfigSerializer.FormatMethod(33619)] = 217;
            syncObjectID[ConfigSerializer.FormatMethod(33632)] = 218;
            syncObjectID[ConfigSerializer.FormatMethod(33655)] = 219;
            syncObjectID[ConfigSerializer.FormatMethod(33687)] = 220;
            syncObjectID[ConfigSerializer.FormatMethod(32639)] = 221;
            // The final line writes the highest literal code, 222. The method makes 223
            // assignments in all, but the dictionary's Count can end lower than 223 when calls
            // yield repeated strings, so Count does not give the highest code. A new entry needs a
            // literal above 222 and a key string that no other line produces; reusing an existing
            // string replaces that entry's code instead of adding a new one.
            syncObjectID[ConfigSerializer.FormatMethod(33700)] = 222;

        }
    }
}
