/*
 * Builds a lookup table from strings to integer codes and stores it in the static fontMap field.
 * SearchSelection does the whole job: it points fontMap at a new, empty dictionary and then makes
 * 422 indexer writes. Each write stores a string produced by ConfigSerializer.FormatMethod under a
 * code from 0 to 222. Most codes get two keys, and a few get one. Because an indexer write
 * replaces any existing entry, the order of the writes decides the final code whenever two writes
 * produce the same key.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class FunctionCollection : XmlFileSerializer
    {
        /// <summary>
        /// Takes no arguments and returns nothing; its only effect is the dictionary it leaves in
        /// fontMap. Each call discards the previous table and rebuilds every entry. Code that kept
        /// a reference to the earlier dictionary keeps reading the old contents, not the new one.
        /// </summary>
        private static void SearchSelection()
        {
            // The field is reassigned before any entry is written, so the table is only complete
            // once the method returns. No comparer is passed, so string keys are compared
            // ordinally and case-sensitively. Two keys that differ only in letter case become
            // separate entries.
            fontMap = new Dictionary<string, int>();
            // Code 0 gets a single key. Indexer assignment adds the key if it is new and
            // overwrites the value if the key exists, so repeated keys never throw here, as Add
            // would. If FormatMethod ever returned null, this assignment would throw
            // ArgumentNullException and leave fontMap partly filled.
            fontMap[ConfigSerializer.FormatMethod(30788)] = 0;
            // From here on, codes mostly come in pairs of consecutive writes that store the same
            // value under two different FormatMethod results. For example, after the method runs,
            // looking up FormatMethod(40126) or FormatMethod(30799) both give 1.
            fontMap[ConfigSerializer.FormatMethod(40126)] = 1;
            fontMap[ConfigSerializer.FormatMethod(30799)] = 1;
            fontMap[ConfigSerializer.FormatMethod(40131)] = 2;
            fontMap[ConfigSerializer.FormatMethod(30812)] = 2;
            fontMap[ConfigSerializer.FormatMethod(40136)] = 3;
            fontMap[ConfigSerializer.FormatMethod(30829)] = 3;
            fontMap[ConfigSerializer.FormatMethod(40145)] = 4;
            fontMap[ConfigSerializer.FormatMethod(30850)] = 4;
            fontMap[ConfigSerializer.FormatMethod(40150)] = 5;
            fontMap[ConfigSerializer.FormatMethod(30863)] = 5;
            fontMap[ConfigSerializer.FormatMethod(40155)] = 6;
            fontMap[ConfigSerializer.FormatMethod(30878)] = 6;
            fontMap[ConfigSerializer.FormatMethod(40160)] = 7;
            fontMap[ConfigSerializer.FormatMethod(31673)] = 7;
            fontMap[ConfigSerializer.FormatMethod(40169)] = 8;
            fontMap[ConfigSerializer.FormatMethod(30918)] = 8;
            fontMap[ConfigSerializer.FormatMethod(40178)] = 9;
            fontMap[ConfigSerializer.FormatMethod(30937)] = 9;
            fontMap[ConfigSerializer.FormatMethod(40187)] = 10;
            fontMap[ConfigSerializer.FormatMethod(30958)] = 10;
            fontMap[ConfigSerializer.FormatMethod(40194)] = 11;
            fontMap[ConfigSerializer.FormatMethod(30975)] = 11;
            fontMap[ConfigSerializer.FormatMethod(40201)] = 12;
            fontMap[ConfigSerializer.FormatMethod(30984)] = 12;
            fontMap[ConfigSerializer.FormatMethod(40208)] = 13;
            // The argument 30995 appears again further down, where it is written with code 141. If
            // FormatMethod returns equal strings for equal arguments, that later write replaces
            // this one. The key would then end the method at 141, and no key would be left mapping
            // to 13 through this argument.
            fontMap[ConfigSerializer.FormatMethod(30995)] = 13;
            fontMap[ConfigSerializer.FormatMethod(40215)] = 14;
            fontMap[ConfigSerializer.FormatMethod(31008)] = 14;
            fontMap[ConfigSerializer.FormatMethod(40222)] = 15;
            fontMap[ConfigSerializer.FormatMethod(31021)] = 15;
            fontMap[ConfigSerializer.FormatMethod(40229)] = 16;
            fontMap[ConfigSerializer.FormatMethod(31032)] = 16;
            fontMap[ConfigSerializer.FormatMethod(40238)] = 17;
            fontMap[ConfigSerializer.FormatMethod(31041)] = 17;
            fontMap[ConfigSerializer.FormatMethod(40245)] = 18;
            fontMap[ConfigSerializer.FormatMethod(31048)] = 18;
            fontMap[ConfigSerializer.FormatMethod(40252)] = 19;
            fontMap[ConfigSerializer.FormatMethod(31055)] = 19;
            // Inside each pair, the order of the two writes has no effect on the result unless
            // both produce the same string. In that case the second value wins, which here is the
            // same value anyway.
            fontMap[ConfigSerializer.FormatMethod(40259)] = 20;
            fontMap[ConfigSerializer.FormatMethod(31066)] = 20;
            fontMap[ConfigSerializer.FormatMethod(40266)] = 21;
            fontMap[ConfigSerializer.FormatMethod(31075)] = 21;
            fontMap[ConfigSerializer.FormatMethod(40273)] = 22;
            fontMap[ConfigSerializer.FormatMethod(31084)] = 22;
            fontMap[ConfigSerializer.FormatMethod(40280)] = 23;
            fontMap[ConfigSerializer.FormatMethod(31091)] = 23;
            fontMap[ConfigSerializer.FormatMethod(40287)] = 24;
            fontMap[ConfigSerializer.FormatMethod(31102)] = 24;
            fontMap[ConfigSerializer.FormatMethod(40294)] = 25;
            fontMap[ConfigSerializer.FormatMethod(31113)] = 25;
            fontMap[ConfigSerializer.FormatMethod(40301)] = 26;
            fontMap[ConfigSerializer.FormatMethod(31122)] = 26;
            fontMap[ConfigSerializer.FormatMethod(40308)] = 27;
            fontMap[ConfigSerializer.FormatMethod(31133)] = 27;
            fontMap[ConfigSerializer.FormatMethod(40315)] = 28;
            fontMap[ConfigSerializer.FormatMethod(31152)] = 28;
            fontMap[ConfigSerializer.FormatMethod(40322)] = 29;
            fontMap[ConfigSerializer.FormatMethod(31161)] = 29;
            fontMap[ConfigSerializer.FormatMethod(40327)] = 30;
            fontMap[ConfigSerializer.FormatMethod(31172)] = 30;
            fontMap[ConfigSerializer.FormatMethod(40332)] = 31;
            fontMap[ConfigSerializer.FormatMethod(31187)] = 31;
            fontMap[ConfigSerializer.FormatMethod(40337)] = 32;
            fontMap[ConfigSerializer.FormatMethod(31204)] = 32;
            fontMap[ConfigSerializer.FormatMethod(40342)] = 33;
            fontMap[ConfigSerializer.FormatMethod(31209)] = 33;
            fontMap[ConfigSerializer.FormatMethod(40349)] = 34;
            fontMap[ConfigSerializer.FormatMethod(31212)] = 34;
            fontMap[ConfigSerializer.FormatMethod(40356)] = 35;
            fontMap[ConfigSerializer.FormatMethod(31215)] = 35;
            fontMap[ConfigSerializer.FormatMethod(40363)] = 36;
            fontMap[ConfigSerializer.FormatMethod(31218)] = 36;
            fontMap[ConfigSerializer.FormatMethod(40370)] = 37;
            fontMap[ConfigSerializer.FormatMethod(31221)] = 37;
            fontMap[ConfigSerializer.FormatMethod(40377)] = 38;
            fontMap[ConfigSerializer.FormatMethod(31224)] = 38;
            fontMap[ConfigSerializer.FormatMethod(40384)] = 39;
            fontMap[ConfigSerializer.FormatMethod(31227)] = 39;
            fontMap[ConfigSerializer.FormatMethod(40391)] = 40;
            fontMap[ConfigSerializer.FormatMethod(166)] = 40;
            fontMap[ConfigSerializer.FormatMethod(40398)] = 41;
            fontMap[ConfigSerializer.FormatMethod(31230)] = 41;
            fontMap[ConfigSerializer.FormatMethod(40405)] = 42;
            fontMap[ConfigSerializer.FormatMethod(31233)] = 42;
            fontMap[ConfigSerializer.FormatMethod(40412)] = 43;
            fontMap[ConfigSerializer.FormatMethod(31236)] = 43;
            fontMap[ConfigSerializer.FormatMethod(40419)] = 44;
            fontMap[ConfigSerializer.FormatMethod(31239)] = 44;
            // Changing which code a pair maps to means editing both of its lines. If only one line
            // changes, the two strings map to different codes and the pair is split.
            fontMap[ConfigSerializer.FormatMethod(40426)] = 45;
            fontMap[ConfigSerializer.FormatMethod(31242)] = 45;
            fontMap[ConfigSerializer.FormatMethod(40433)] = 46;
            fontMap[ConfigSerializer.FormatMethod(31245)] = 46;
            fontMap[ConfigSerializer.FormatMethod(40440)] = 47;
            fontMap[ConfigSerializer.FormatMethod(31248)] = 47;
            fontMap[ConfigSerializer.FormatMethod(40447)] = 48;
            fontMap[ConfigSerializer.FormatMethod(31251)] = 48;
            fontMap[ConfigSerializer.FormatMethod(40454)] = 49;
            fontMap[ConfigSerializer.FormatMethod(31254)] = 49;
            fontMap[ConfigSerializer.FormatMethod(40461)] = 50;
            fontMap[ConfigSerializer.FormatMethod(31257)] = 50;
            fontMap[ConfigSerializer.FormatMethod(40468)] = 51;
            fontMap[ConfigSerializer.FormatMethod(31260)] = 51;
            fontMap[ConfigSerializer.FormatMethod(40475)] = 52;
            fontMap[ConfigSerializer.FormatMethod(31263)] = 52;
            fontMap[ConfigSerializer.FormatMethod(40482)] = 53;
            fontMap[ConfigSerializer.FormatMethod(31266)] = 53;
            fontMap[ConfigSerializer.FormatMethod(40489)] = 54;
            fontMap[ConfigSerializer.FormatMethod(163)] = 54;
            fontMap[ConfigSerializer.FormatMethod(40496)] = 55;
            fontMap[ConfigSerializer.FormatMethod(31269)] = 55;
            fontMap[ConfigSerializer.FormatMethod(40503)] = 56;
            fontMap[ConfigSerializer.FormatMethod(31272)] = 56;
            fontMap[ConfigSerializer.FormatMethod(40510)] = 57;
            fontMap[ConfigSerializer.FormatMethod(31275)] = 57;
            fontMap[ConfigSerializer.FormatMethod(40517)] = 58;
            fontMap[ConfigSerializer.FormatMethod(31278)] = 58;
            fontMap[ConfigSerializer.FormatMethod(40524)] = 59;
            fontMap[ConfigSerializer.FormatMethod(31281)] = 59;
            fontMap[ConfigSerializer.FormatMethod(40531)] = 60;
            fontMap[ConfigSerializer.FormatMethod(31304)] = 60;
            fontMap[ConfigSerializer.FormatMethod(40538)] = 61;
            fontMap[ConfigSerializer.FormatMethod(31323)] = 61;
            fontMap[ConfigSerializer.FormatMethod(40545)] = 62;
            fontMap[ConfigSerializer.FormatMethod(31348)] = 62;
            fontMap[ConfigSerializer.FormatMethod(40552)] = 63;
            fontMap[ConfigSerializer.FormatMethod(31371)] = 63;
            fontMap[ConfigSerializer.FormatMethod(40559)] = 64;
            fontMap[ConfigSerializer.FormatMethod(32095)] = 64;
            fontMap[ConfigSerializer.FormatMethod(40566)] = 65;
            fontMap[ConfigSerializer.FormatMethod(31411)] = 65;
            fontMap[ConfigSerializer.FormatMethod(40573)] = 66;
            fontMap[ConfigSerializer.FormatMethod(31414)] = 66;
            fontMap[ConfigSerializer.FormatMethod(40580)] = 67;
            fontMap[ConfigSerializer.FormatMethod(31417)] = 67;
            fontMap[ConfigSerializer.FormatMethod(40587)] = 68;
            fontMap[ConfigSerializer.FormatMethod(31420)] = 68;
            fontMap[ConfigSerializer.FormatMethod(40594)] = 69;
            fontMap[ConfigSerializer.FormatMethod(31423)] = 69;
            fontMap[ConfigSerializer.FormatMethod(40601)] = 70;
            fontMap[ConfigSerializer.FormatMethod(31426)] = 70;
            fontMap[ConfigSerializer.FormatMethod(40608)] = 71;
            fontMap[ConfigSerializer.FormatMethod(31429)] = 71;
            fontMap[ConfigSerializer.FormatMethod(40615)] = 72;
            fontMap[ConfigSerializer.FormatMethod(31432)] = 72;
            fontMap[ConfigSerializer.FormatMethod(40622)] = 73;
            fontMap[ConfigSerializer.FormatMethod(31435)] = 73;
            fontMap[ConfigSerializer.FormatMethod(40629)] = 74;
            fontMap[ConfigSerializer.FormatMethod(31438)] = 74;
            fontMap[ConfigSerializer.FormatMethod(40636)] = 75;
            fontMap[ConfigSerializer.FormatMethod(31441)] = 75;
            fontMap[ConfigSerializer.FormatMethod(40643)] = 76;
            fontMap[ConfigSerializer.FormatMethod(31444)] = 76;
            fontMap[ConfigSerializer.FormatMethod(40650)] = 77;
            fontMap[ConfigSerializer.FormatMethod(31447)] = 77;
            fontMap[ConfigSerializer.FormatMethod(40657)] = 78;
            fontMap[ConfigSerializer.FormatMethod(31450)] = 78;
            fontMap[ConfigSerializer.FormatMethod(40664)] = 79;
            fontMap[ConfigSerializer.FormatMethod(31453)] = 79;
            // Worked lookup: after the method, the indexer returns 80 for FormatMethod(40671) or
            // FormatMethod(31456). For a string that was never inserted, the indexer throws
            // KeyNotFoundException, while TryGetValue returns false and sets the out value to 0.
            fontMap[ConfigSerializer.FormatMethod(40671)] = 80;
            fontMap[ConfigSerializer.FormatMethod(31456)] = 80;
            fontMap[ConfigSerializer.FormatMethod(40680)] = 81;
            fontMap[ConfigSerializer.FormatMethod(31459)] = 81;
            fontMap[ConfigSerializer.FormatMethod(40687)] = 82;
            fontMap[ConfigSerializer.FormatMethod(31462)] = 82;
            fontMap[ConfigSerializer.FormatMethod(40696)] = 83;
            fontMap[ConfigSerializer.FormatMethod(31465)] = 83;
            fontMap[ConfigSerializer.FormatMethod(40703)] = 84;
            fontMap[ConfigSerializer.FormatMethod(31468)] = 84;
            fontMap[ConfigSerializer.FormatMethod(40710)] = 85;
            fontMap[ConfigSerializer.FormatMethod(31471)] = 85;
            fontMap[ConfigSerializer.FormatMethod(40717)] = 86;
            fontMap[ConfigSerializer.FormatMethod(31474)] = 86;
            fontMap[ConfigSerializer.FormatMethod(40724)] = 87;
            fontMap[ConfigSerializer.FormatMethod(31477)] = 87;
            fontMap[ConfigSerializer.FormatMethod(40731)] = 88;
            fontMap[ConfigSerializer.FormatMethod(31480)] = 88;
            fontMap[ConfigSerializer.FormatMethod(40738)] = 89;
            fontMap[ConfigSerializer.FormatMethod(31483)] = 89;
            fontMap[ConfigSerializer.FormatMethod(40745)] = 90;
            fontMap[ConfigSerializer.FormatMethod(31486)] = 90;
            fontMap[ConfigSerializer.FormatMethod(40752)] = 91;
            fontMap[ConfigSerializer.FormatMethod(31489)] = 91;
            fontMap[ConfigSerializer.FormatMethod(40759)] = 92;
            fontMap[ConfigSerializer.FormatMethod(31508)] = 92;
            fontMap[ConfigSerializer.FormatMethod(40766)] = 93;
            fontMap[ConfigSerializer.FormatMethod(31515)] = 93;
            fontMap[ConfigSerializer.FormatMethod(40773)] = 94;
            fontMap[ConfigSerializer.FormatMethod(31536)] = 94;
            // Code 95 gets one key, built from argument 31907. The same argument is written again
            // for 97, 109, 111, 112, 117 and 125. With equal arguments giving equal strings, each
            // of those writes replaces this value, and only the last one survives.
            fontMap[ConfigSerializer.FormatMethod(31907)] = 95;
            fontMap[ConfigSerializer.FormatMethod(40782)] = 96;
            // The 96 pair breaks the usual pattern: its second key comes from argument 37881.
            fontMap[ConfigSerializer.FormatMethod(37881)] = 96;
            fontMap[ConfigSerializer.FormatMethod(40789)] = 97;
            // Second write under argument 31907. Under the same assumption, it moves that key from
            // 95 to 97, so code 95 no longer has any key reaching it.
            fontMap[ConfigSerializer.FormatMethod(31907)] = 97;
            fontMap[ConfigSerializer.FormatMethod(40796)] = 98;
            fontMap[ConfigSerializer.FormatMethod(31920)] = 98;
            fontMap[ConfigSerializer.FormatMethod(40803)] = 99;
            fontMap[ConfigSerializer.FormatMethod(31628)] = 99;
            fontMap[ConfigSerializer.FormatMethod(40810)] = 100;
            fontMap[ConfigSerializer.FormatMethod(31949)] = 100;
            fontMap[ConfigSerializer.FormatMethod(40817)] = 101;
            fontMap[ConfigSerializer.FormatMethod(32030)] = 101;
            fontMap[ConfigSerializer.FormatMethod(40824)] = 102;
            fontMap[ConfigSerializer.FormatMethod(31827)] = 102;
            fontMap[ConfigSerializer.FormatMethod(40833)] = 103;
            fontMap[ConfigSerializer.FormatMethod(31840)] = 103;
            fontMap[ConfigSerializer.FormatMethod(40840)] = 104;
            fontMap[ConfigSerializer.FormatMethod(32117)] = 104;
            fontMap[ConfigSerializer.FormatMethod(40849)] = 105;
            fontMap[ConfigSerializer.FormatMethod(32047)] = 105;
            fontMap[ConfigSerializer.FormatMethod(40856)] = 106;
            fontMap[ConfigSerializer.FormatMethod(33141)] = 106;
            fontMap[ConfigSerializer.FormatMethod(40863)] = 107;
            fontMap[ConfigSerializer.FormatMethod(31748)] = 107;
            fontMap[ConfigSerializer.FormatMethod(40870)] = 108;
            fontMap[ConfigSerializer.FormatMethod(32349)] = 108;
            fontMap[ConfigSerializer.FormatMethod(40877)] = 109;
            // Third write under argument 31907, moving the entry to 109. Code 109 keeps its other
            // key from argument 40877 whatever happens to this one.
            fontMap[ConfigSerializer.FormatMethod(31907)] = 109;
            // Codes 110 through 127 are each written under a single key. No pairing happens in
            // this stretch.
            fontMap[ConfigSerializer.FormatMethod(33254)] = 110;
            // Argument 31907 is written here with 111 and on the very next write with 112. Any
            // value it held before the method returned is therefore never the final one.
            fontMap[ConfigSerializer.FormatMethod(31907)] = 111;
            fontMap[ConfigSerializer.FormatMethod(31907)] = 112;
            // The single-key codes from here up to 127 use arguments that do not form the rising
            // sequence used for the paired codes. Their order follows the code values, not the
            // arguments.
            fontMap[ConfigSerializer.FormatMethod(31392)] = 113;
            fontMap[ConfigSerializer.FormatMethod(30897)] = 114;
            fontMap[ConfigSerializer.FormatMethod(31696)] = 115;
            fontMap[ConfigSerializer.FormatMethod(31974)] = 116;
            // Argument 31907 is rewritten again, to 117. Later in this run it changes once more.
            fontMap[ConfigSerializer.FormatMethod(31907)] = 117;
            fontMap[ConfigSerializer.FormatMethod(31814)] = 118;
            fontMap[ConfigSerializer.FormatMethod(32282)] = 119;
            fontMap[ConfigSerializer.FormatMethod(32138)] = 120;
            fontMap[ConfigSerializer.FormatMethod(32502)] = 121;
            fontMap[ConfigSerializer.FormatMethod(33606)] = 122;
            fontMap[ConfigSerializer.FormatMethod(31775)] = 123;
            fontMap[ConfigSerializer.FormatMethod(32427)] = 124;
            // Last write under argument 31907. With equal strings for equal arguments, this sets
            // the entry's final value to 125. Moving any of the earlier 31907 writes below this
            // line would change the result.
            fontMap[ConfigSerializer.FormatMethod(31907)] = 125;
            fontMap[ConfigSerializer.FormatMethod(33719)] = 126;
            // Code 127 is followed directly by 129. No write in this method stores 128, so no key
            // returns 128, and a search of the values for 128 finds nothing.
            fontMap[ConfigSerializer.FormatMethod(33235)] = 127;
            // Pairs resume at code 129 and run without gaps up to 206. Each pair again has one key
            // from the rising sequence of arguments starting at 40884.
            fontMap[ConfigSerializer.FormatMethod(40884)] = 129;
            fontMap[ConfigSerializer.FormatMethod(31557)] = 129;
            fontMap[ConfigSerializer.FormatMethod(40893)] = 130;
            fontMap[ConfigSerializer.FormatMethod(31578)] = 130;
            fontMap[ConfigSerializer.FormatMethod(40902)] = 131;
            fontMap[ConfigSerializer.FormatMethod(31587)] = 131;
            fontMap[ConfigSerializer.FormatMethod(40911)] = 132;
            fontMap[ConfigSerializer.FormatMethod(31656)] = 132;
            fontMap[ConfigSerializer.FormatMethod(40920)] = 133;
            fontMap[ConfigSerializer.FormatMethod(31621)] = 133;
            fontMap[ConfigSerializer.FormatMethod(40929)] = 134;
            fontMap[ConfigSerializer.FormatMethod(32607)] = 134;
            fontMap[ConfigSerializer.FormatMethod(40938)] = 135;
            fontMap[ConfigSerializer.FormatMethod(31641)] = 135;
            fontMap[ConfigSerializer.FormatMethod(40947)] = 136;
            fontMap[ConfigSerializer.FormatMethod(32192)] = 136;
            fontMap[ConfigSerializer.FormatMethod(40956)] = 137;
            fontMap[ConfigSerializer.FormatMethod(32783)] = 137;
            fontMap[ConfigSerializer.FormatMethod(40965)] = 138;
            fontMap[ConfigSerializer.FormatMethod(32300)] = 138;
            fontMap[ConfigSerializer.FormatMethod(40974)] = 139;
            fontMap[ConfigSerializer.FormatMethod(31721)] = 139;
            fontMap[ConfigSerializer.FormatMethod(40983)] = 140;
            fontMap[ConfigSerializer.FormatMethod(32476)] = 140;
            fontMap[ConfigSerializer.FormatMethod(40992)] = 141;
            // Second write under argument 30995. Under the equal-strings assumption, it overwrites
            // the earlier entry for 13 and leaves that key at 141, because no later write uses
            // this argument.
            fontMap[ConfigSerializer.FormatMethod(30995)] = 141;
            fontMap[ConfigSerializer.FormatMethod(41001)] = 142;
            fontMap[ConfigSerializer.FormatMethod(32700)] = 142;
            fontMap[ConfigSerializer.FormatMethod(41010)] = 143;
            fontMap[ConfigSerializer.FormatMethod(32149)] = 143;
            fontMap[ConfigSerializer.FormatMethod(41019)] = 144;
            fontMap[ConfigSerializer.FormatMethod(32626)] = 144;
            fontMap[ConfigSerializer.FormatMethod(41028)] = 145;
            fontMap[ConfigSerializer.FormatMethod(32543)] = 145;
            fontMap[ConfigSerializer.FormatMethod(41037)] = 146;
            fontMap[ConfigSerializer.FormatMethod(32677)] = 146;
            fontMap[ConfigSerializer.FormatMethod(41046)] = 147;
            fontMap[ConfigSerializer.FormatMethod(32756)] = 147;
            fontMap[ConfigSerializer.FormatMethod(41055)] = 148;
            fontMap[ConfigSerializer.FormatMethod(32106)] = 148;
            fontMap[ConfigSerializer.FormatMethod(41064)] = 149;
            fontMap[ConfigSerializer.FormatMethod(32497)] = 149;
            fontMap[ConfigSerializer.FormatMethod(41073)] = 150;
            fontMap[ConfigSerializer.FormatMethod(31888)] = 150;
            fontMap[ConfigSerializer.FormatMethod(41082)] = 151;
            fontMap[ConfigSerializer.FormatMethod(31859)] = 151;
            fontMap[ConfigSerializer.FormatMethod(41091)] = 152;
            fontMap[ConfigSerializer.FormatMethod(32218)] = 152;
            fontMap[ConfigSerializer.FormatMethod(41100)] = 153;
            fontMap[ConfigSerializer.FormatMethod(32453)] = 153;
            fontMap[ConfigSerializer.FormatMethod(41109)] = 154;
            fontMap[ConfigSerializer.FormatMethod(32354)] = 154;
            fontMap[ConfigSerializer.FormatMethod(41118)] = 155;
            // When adding a new code, appending writes keeps all earlier results as they are.
            // Inserting a write that reuses an existing key changes that key's code depending on
            // where the write is placed.
            fontMap[ConfigSerializer.FormatMethod(32001)] = 155;
            fontMap[ConfigSerializer.FormatMethod(41127)] = 156;
            fontMap[ConfigSerializer.FormatMethod(32573)] = 156;
            fontMap[ConfigSerializer.FormatMethod(41136)] = 157;
            fontMap[ConfigSerializer.FormatMethod(32528)] = 157;
            fontMap[ConfigSerializer.FormatMethod(41145)] = 158;
            fontMap[ConfigSerializer.FormatMethod(32650)] = 158;
            fontMap[ConfigSerializer.FormatMethod(41154)] = 159;
            fontMap[ConfigSerializer.FormatMethod(32070)] = 159;
            fontMap[ConfigSerializer.FormatMethod(41163)] = 160;
            fontMap[ConfigSerializer.FormatMethod(32857)] = 160;
            fontMap[ConfigSerializer.FormatMethod(41181)] = 161;
            fontMap[ConfigSerializer.FormatMethod(32815)] = 161;
            fontMap[ConfigSerializer.FormatMethod(41190)] = 162;
            fontMap[ConfigSerializer.FormatMethod(32881)] = 162;
            fontMap[ConfigSerializer.FormatMethod(41199)] = 163;
            fontMap[ConfigSerializer.FormatMethod(32838)] = 163;
            fontMap[ConfigSerializer.FormatMethod(41208)] = 164;
            fontMap[ConfigSerializer.FormatMethod(32870)] = 164;
            fontMap[ConfigSerializer.FormatMethod(41217)] = 165;
            fontMap[ConfigSerializer.FormatMethod(32295)] = 165;
            fontMap[ConfigSerializer.FormatMethod(41226)] = 166;
            fontMap[ConfigSerializer.FormatMethod(32894)] = 166;
            fontMap[ConfigSerializer.FormatMethod(41235)] = 167;
            fontMap[ConfigSerializer.FormatMethod(32966)] = 167;
            fontMap[ConfigSerializer.FormatMethod(41244)] = 168;
            fontMap[ConfigSerializer.FormatMethod(32911)] = 168;
            fontMap[ConfigSerializer.FormatMethod(41253)] = 169;
            fontMap[ConfigSerializer.FormatMethod(32924)] = 169;
            fontMap[ConfigSerializer.FormatMethod(41262)] = 170;
            fontMap[ConfigSerializer.FormatMethod(32947)] = 170;
            fontMap[ConfigSerializer.FormatMethod(41271)] = 171;
            fontMap[ConfigSerializer.FormatMethod(33034)] = 171;
            fontMap[ConfigSerializer.FormatMethod(41280)] = 172;
            fontMap[ConfigSerializer.FormatMethod(32979)] = 172;
            fontMap[ConfigSerializer.FormatMethod(41289)] = 173;
            fontMap[ConfigSerializer.FormatMethod(32992)] = 173;
            fontMap[ConfigSerializer.FormatMethod(41298)] = 174;
            fontMap[ConfigSerializer.FormatMethod(33015)] = 174;
            fontMap[ConfigSerializer.FormatMethod(41307)] = 175;
            fontMap[ConfigSerializer.FormatMethod(32521)] = 175;
            fontMap[ConfigSerializer.FormatMethod(41316)] = 176;
            fontMap[ConfigSerializer.FormatMethod(33047)] = 176;
            fontMap[ConfigSerializer.FormatMethod(41325)] = 177;
            fontMap[ConfigSerializer.FormatMethod(33115)] = 177;
            fontMap[ConfigSerializer.FormatMethod(41334)] = 178;
            fontMap[ConfigSerializer.FormatMethod(33060)] = 178;
            fontMap[ConfigSerializer.FormatMethod(41343)] = 179;
            fontMap[ConfigSerializer.FormatMethod(33073)] = 179;
            fontMap[ConfigSerializer.FormatMethod(41352)] = 180;
            fontMap[ConfigSerializer.FormatMethod(33128)] = 180;
            fontMap[ConfigSerializer.FormatMethod(41361)] = 181;
            fontMap[ConfigSerializer.FormatMethod(33096)] = 181;
            fontMap[ConfigSerializer.FormatMethod(41370)] = 182;
            fontMap[ConfigSerializer.FormatMethod(32739)] = 182;
            fontMap[ConfigSerializer.FormatMethod(41379)] = 183;
            fontMap[ConfigSerializer.FormatMethod(32336)] = 183;
            fontMap[ConfigSerializer.FormatMethod(41388)] = 184;
            fontMap[ConfigSerializer.FormatMethod(33209)] = 184;
            fontMap[ConfigSerializer.FormatMethod(41397)] = 185;
            // The final dictionary does not depend on where keys that are written only once appear
            // in the method. Order matters only for keys written more than once, such as those
            // from arguments 31907 and 30995.
            fontMap[ConfigSerializer.FormatMethod(33154)] = 185;
            fontMap[ConfigSerializer.FormatMethod(41406)] = 186;
            fontMap[ConfigSerializer.FormatMethod(33167)] = 186;
            fontMap[ConfigSerializer.FormatMethod(41415)] = 187;
            fontMap[ConfigSerializer.FormatMethod(33190)] = 187;
            fontMap[ConfigSerializer.FormatMethod(41424)] = 188;
            fontMap[ConfigSerializer.FormatMethod(33222)] = 188;
            fontMap[ConfigSerializer.FormatMethod(41433)] = 189;
            fontMap[ConfigSerializer.FormatMethod(32562)] = 189;
            fontMap[ConfigSerializer.FormatMethod(41442)] = 190;
            fontMap[ConfigSerializer.FormatMethod(32432)] = 190;
            fontMap[ConfigSerializer.FormatMethod(41451)] = 191;
            fontMap[ConfigSerializer.FormatMethod(33322)] = 191;
            fontMap[ConfigSerializer.FormatMethod(41460)] = 192;
            fontMap[ConfigSerializer.FormatMethod(33267)] = 192;
            fontMap[ConfigSerializer.FormatMethod(41469)] = 193;
            fontMap[ConfigSerializer.FormatMethod(33280)] = 193;
            fontMap[ConfigSerializer.FormatMethod(41478)] = 194;
            fontMap[ConfigSerializer.FormatMethod(33346)] = 194;
            fontMap[ConfigSerializer.FormatMethod(41487)] = 195;
            fontMap[ConfigSerializer.FormatMethod(33303)] = 195;
            fontMap[ConfigSerializer.FormatMethod(41496)] = 196;
            fontMap[ConfigSerializer.FormatMethod(33335)] = 196;
            fontMap[ConfigSerializer.FormatMethod(41505)] = 197;
            fontMap[ConfigSerializer.FormatMethod(32379)] = 197;
            fontMap[ConfigSerializer.FormatMethod(41514)] = 198;
            fontMap[ConfigSerializer.FormatMethod(33359)] = 198;
            fontMap[ConfigSerializer.FormatMethod(41523)] = 199;
            fontMap[ConfigSerializer.FormatMethod(33431)] = 199;
            fontMap[ConfigSerializer.FormatMethod(41532)] = 200;
            fontMap[ConfigSerializer.FormatMethod(33376)] = 200;
            fontMap[ConfigSerializer.FormatMethod(41541)] = 201;
            fontMap[ConfigSerializer.FormatMethod(33389)] = 201;
            fontMap[ConfigSerializer.FormatMethod(41550)] = 202;
            fontMap[ConfigSerializer.FormatMethod(33412)] = 202;
            fontMap[ConfigSerializer.FormatMethod(41559)] = 203;
            fontMap[ConfigSerializer.FormatMethod(33499)] = 203;
            fontMap[ConfigSerializer.FormatMethod(41568)] = 204;
            fontMap[ConfigSerializer.FormatMethod(33444)] = 204;
            fontMap[ConfigSerializer.FormatMethod(41577)] = 205;
            fontMap[ConfigSerializer.FormatMethod(33457)] = 205;
            fontMap[ConfigSerializer.FormatMethod(41586)] = 206;
            fontMap[ConfigSerializer.FormatMethod(33480)] = 206;
            // Code 207 gets a single key, from argument 32732. Unlike its neighbours, it has no
            // second key from the rising argument sequence.
            fontMap[ConfigSerializer.FormatMethod(32732)] = 207;
            // Pairs continue from 208 to 221. The first key of each pair comes from arguments
            // rising in steps of 9 from 41595.
            fontMap[ConfigSerializer.FormatMethod(41595)] = 208;
            fontMap[ConfigSerializer.FormatMethod(33512)] = 208;
            fontMap[ConfigSerializer.FormatMethod(41604)] = 209;
            fontMap[ConfigSerializer.FormatMethod(33580)] = 209;
            fontMap[ConfigSerializer.FormatMethod(41613)] = 210;
            fontMap[ConfigSerializer.FormatMethod(33525)] = 210;
            fontMap[ConfigSerializer.FormatMethod(41622)] = 211;
            fontMap[ConfigSerializer.FormatMethod(33538)] = 211;
            fontMap[ConfigSerializer.FormatMethod(41631)] = 212;
            fontMap[ConfigSerializer.FormatMethod(33593)] = 212;
            fontMap[ConfigSerializer.FormatMethod(41640)] = 213;
            fontMap[ConfigSerializer.FormatMethod(33561)] = 213;
            fontMap[ConfigSerializer.FormatMethod(41649)] = 214;
            fontMap[ConfigSerializer.FormatMethod(32594)] = 214;
            fontMap[ConfigSerializer.FormatMethod(41658)] = 215;
            fontMap[ConfigSerializer.FormatMethod(32414)] = 215;
            fontMap[ConfigSerializer.FormatMethod(41667)] = 216;
            fontMap[ConfigSerializer.FormatMethod(33674)] = 216;
            fontMap[ConfigSerializer.FormatMethod(41676)] = 217;
            fontMap[ConfigSerializer.FormatMethod(33619)] = 217;
            fontMap[ConfigSerializer.FormatMethod(41685)] = 218;
            fontMap[ConfigSerializer.FormatMethod(33632)] = 218;
            fontMap[ConfigSerializer.FormatMethod(41694)] = 219;
            fontMap[ConfigSerializer.FormatMethod(33655)] = 219;
            fontMap[ConfigSerializer.FormatMethod(41703)] = 220;
            fontMap[ConfigSerializer.FormatMethod(33687)] = 220;
            // Code 221 is the last code with two keys. Its second key uses argument 32639.
            fontMap[ConfigSerializer.FormatMethod(41712)] = 221;
            fontMap[ConfigSerializer.FormatMethod(32639)] = 221;
            // Code 222 gets a single key and is the largest value in the table. The dictionary
            // ends with at most 422 entries, one fewer for each write that reuses an earlier key.
            // The repeated arguments 31907 and 30995 would remove seven of them if equal arguments
            // give equal strings.
            fontMap[ConfigSerializer.FormatMethod(33700)] = 222;
        }
    }
}
