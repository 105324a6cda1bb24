/*
 * Builds a static lookup table from strings to small integer codes. ToggleLine creates a fresh
 * Dictionary<string, int>, stores it in the shared static field pathToken, and fills it with keys
 * returned by StreamSet.ExitXmlFile for fixed integer arguments. Most codes get two keys, so two
 * different strings resolve to the same number, while a few codes get one. Entries are written
 * with the indexer, so a later write for an equal key replaces the earlier value instead of
 * throwing, and the table's final content depends on the order of the statements. Code that reads
 * pathToken must run after ToggleLine, because until then the field is null.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// MenuConverter declares one static field and one static method on top of what it inherits
    /// from DiskStack. Because both are static, the table is shared by the whole type and not held
    /// per instance.
    /// </summary>
    internal class MenuConverter : DiskStack
    {
        # region words
        /// <summary>
        /// Maps each key string to an integer code. It is null until ToggleLine runs, and each
        /// later call replaces it entirely. Lookups use the dictionary's default string comparer,
        /// which is ordinal and case-sensitive, so a key that differs only in letter case does not
        /// match. Several keys can map to one code, but each key holds one code, so the mapping
        /// cannot be inverted directly: going from a code back to a string needs a search over the
        /// entries.
        /// </summary>
        private static Dictionary<string, int> pathToken;
        # endregion
        /// <summary>
        /// Fills pathToken from scratch. It takes no arguments, returns nothing and works only
        /// through the static field. Each call allocates a new dictionary before inserting
        /// anything, so entries from an earlier call never carry over and the key set is exactly
        /// what the statements below produce. The cost is one ExitXmlFile call plus one hash insert
        /// per statement.
        /// </summary>
        private static void ToggleLine()
        {
            # region token's Initialization
            // The dictionary must exist before the indexer writes below, because writing into a
            // null field would throw NullReferenceException. No initial capacity is passed, so the
            // dictionary resizes several times as entries arrive; that affects speed only, not
            // content.
            pathToken = new Dictionary<string, int>();
            // Code 0 gets a single key, unlike the codes right after it, which come in pairs. If
            // ExitXmlFile returned null here or below, the dictionary indexer would throw
            // ArgumentNullException and end the build partway, leaving pathToken holding only the
            // entries written up to that point.
            pathToken[StreamSet.ExitXmlFile(29100)] = 0;
            // From here each code gets two statements. The first uses an argument from an
            // ascending series starting at 38444, and the second uses an argument roughly between
            // 29000 and 31000. For example, code 1 is stored under the keys from 38444 and 29111,
            // so looking up either string returns 1. The code rises by one per pair, which makes
            // the pairs easy to check when a code is added or removed.
            pathToken[StreamSet.ExitXmlFile(38444)] = 1;
            pathToken[StreamSet.ExitXmlFile(29111)] = 1;
            pathToken[StreamSet.ExitXmlFile(38449)] = 2;
            pathToken[StreamSet.ExitXmlFile(29124)] = 2;
            pathToken[StreamSet.ExitXmlFile(38454)] = 3;
            pathToken[StreamSet.ExitXmlFile(29141)] = 3;
            pathToken[StreamSet.ExitXmlFile(38463)] = 4;
            pathToken[StreamSet.ExitXmlFile(29162)] = 4;
            pathToken[StreamSet.ExitXmlFile(38468)] = 5;
            pathToken[StreamSet.ExitXmlFile(29175)] = 5;
            pathToken[StreamSet.ExitXmlFile(38473)] = 6;
            pathToken[StreamSet.ExitXmlFile(29190)] = 6;
            pathToken[StreamSet.ExitXmlFile(38478)] = 7;
            pathToken[StreamSet.ExitXmlFile(29991)] = 7;
            pathToken[StreamSet.ExitXmlFile(38487)] = 8;
            pathToken[StreamSet.ExitXmlFile(29230)] = 8;
            pathToken[StreamSet.ExitXmlFile(38496)] = 9;
            pathToken[StreamSet.ExitXmlFile(29249)] = 9;
            pathToken[StreamSet.ExitXmlFile(38505)] = 10;
            pathToken[StreamSet.ExitXmlFile(29270)] = 10;
            pathToken[StreamSet.ExitXmlFile(38512)] = 11;
            pathToken[StreamSet.ExitXmlFile(29287)] = 11;
            pathToken[StreamSet.ExitXmlFile(38519)] = 12;
            pathToken[StreamSet.ExitXmlFile(29296)] = 12;
            pathToken[StreamSet.ExitXmlFile(38526)] = 13;
            // The argument 29307 is written again further down with code 141, and that later write
            // replaces this one. After ToggleLine finishes, the string from 29307 resolves to 141,
            // not 13. Code 13 then stays reachable only through the key from 38526, provided those
            // two arguments yield different strings.
            pathToken[StreamSet.ExitXmlFile(29307)] = 13;
            pathToken[StreamSet.ExitXmlFile(38533)] = 14;
            pathToken[StreamSet.ExitXmlFile(29320)] = 14;
            pathToken[StreamSet.ExitXmlFile(38540)] = 15;
            pathToken[StreamSet.ExitXmlFile(29333)] = 15;
            pathToken[StreamSet.ExitXmlFile(38547)] = 16;
            pathToken[StreamSet.ExitXmlFile(29344)] = 16;
            pathToken[StreamSet.ExitXmlFile(38556)] = 17;
            pathToken[StreamSet.ExitXmlFile(29353)] = 17;
            pathToken[StreamSet.ExitXmlFile(38563)] = 18;
            pathToken[StreamSet.ExitXmlFile(29360)] = 18;
            pathToken[StreamSet.ExitXmlFile(38570)] = 19;
            pathToken[StreamSet.ExitXmlFile(29367)] = 19;
            pathToken[StreamSet.ExitXmlFile(38577)] = 20;
            pathToken[StreamSet.ExitXmlFile(29378)] = 20;
            pathToken[StreamSet.ExitXmlFile(38584)] = 21;
            pathToken[StreamSet.ExitXmlFile(29387)] = 21;
            pathToken[StreamSet.ExitXmlFile(38591)] = 22;
            pathToken[StreamSet.ExitXmlFile(29396)] = 22;
            pathToken[StreamSet.ExitXmlFile(38598)] = 23;
            pathToken[StreamSet.ExitXmlFile(29403)] = 23;
            pathToken[StreamSet.ExitXmlFile(38605)] = 24;
            pathToken[StreamSet.ExitXmlFile(29414)] = 24;
            pathToken[StreamSet.ExitXmlFile(38612)] = 25;
            pathToken[StreamSet.ExitXmlFile(29425)] = 25;
            pathToken[StreamSet.ExitXmlFile(38619)] = 26;
            pathToken[StreamSet.ExitXmlFile(29434)] = 26;
            pathToken[StreamSet.ExitXmlFile(38626)] = 27;
            pathToken[StreamSet.ExitXmlFile(29445)] = 27;
            pathToken[StreamSet.ExitXmlFile(38633)] = 28;
            pathToken[StreamSet.ExitXmlFile(29464)] = 28;
            pathToken[StreamSet.ExitXmlFile(38640)] = 29;
            pathToken[StreamSet.ExitXmlFile(29473)] = 29;
            pathToken[StreamSet.ExitXmlFile(38645)] = 30;
            pathToken[StreamSet.ExitXmlFile(29484)] = 30;
            pathToken[StreamSet.ExitXmlFile(38650)] = 31;
            pathToken[StreamSet.ExitXmlFile(29499)] = 31;
            pathToken[StreamSet.ExitXmlFile(38655)] = 32;
            pathToken[StreamSet.ExitXmlFile(29516)] = 32;
            pathToken[StreamSet.ExitXmlFile(38660)] = 33;
            // For codes 33 to 59 the second argument rises by exactly three per code, from 29521
            // to 29599. For example, code 40 pairs with 29521 + 3 × 7 = 29542.
            pathToken[StreamSet.ExitXmlFile(29521)] = 33;
            pathToken[StreamSet.ExitXmlFile(38667)] = 34;
            pathToken[StreamSet.ExitXmlFile(29524)] = 34;
            pathToken[StreamSet.ExitXmlFile(38674)] = 35;
            pathToken[StreamSet.ExitXmlFile(29527)] = 35;
            pathToken[StreamSet.ExitXmlFile(38681)] = 36;
            pathToken[StreamSet.ExitXmlFile(29530)] = 36;
            pathToken[StreamSet.ExitXmlFile(38688)] = 37;
            pathToken[StreamSet.ExitXmlFile(29533)] = 37;
            pathToken[StreamSet.ExitXmlFile(38695)] = 38;
            pathToken[StreamSet.ExitXmlFile(29536)] = 38;
            pathToken[StreamSet.ExitXmlFile(38702)] = 39;
            pathToken[StreamSet.ExitXmlFile(29539)] = 39;
            pathToken[StreamSet.ExitXmlFile(38709)] = 40;
            pathToken[StreamSet.ExitXmlFile(29542)] = 40;
            pathToken[StreamSet.ExitXmlFile(38716)] = 41;
            pathToken[StreamSet.ExitXmlFile(29545)] = 41;
            pathToken[StreamSet.ExitXmlFile(38723)] = 42;
            pathToken[StreamSet.ExitXmlFile(29548)] = 42;
            pathToken[StreamSet.ExitXmlFile(38730)] = 43;
            pathToken[StreamSet.ExitXmlFile(29551)] = 43;
            pathToken[StreamSet.ExitXmlFile(38737)] = 44;
            pathToken[StreamSet.ExitXmlFile(29554)] = 44;
            pathToken[StreamSet.ExitXmlFile(38744)] = 45;
            pathToken[StreamSet.ExitXmlFile(29557)] = 45;
            pathToken[StreamSet.ExitXmlFile(38751)] = 46;
            pathToken[StreamSet.ExitXmlFile(29560)] = 46;
            pathToken[StreamSet.ExitXmlFile(38758)] = 47;
            pathToken[StreamSet.ExitXmlFile(29563)] = 47;
            pathToken[StreamSet.ExitXmlFile(38765)] = 48;
            pathToken[StreamSet.ExitXmlFile(29566)] = 48;
            pathToken[StreamSet.ExitXmlFile(38772)] = 49;
            pathToken[StreamSet.ExitXmlFile(29569)] = 49;
            pathToken[StreamSet.ExitXmlFile(38779)] = 50;
            pathToken[StreamSet.ExitXmlFile(29572)] = 50;
            pathToken[StreamSet.ExitXmlFile(38786)] = 51;
            pathToken[StreamSet.ExitXmlFile(29575)] = 51;
            pathToken[StreamSet.ExitXmlFile(38793)] = 52;
            pathToken[StreamSet.ExitXmlFile(29578)] = 52;
            pathToken[StreamSet.ExitXmlFile(38800)] = 53;
            pathToken[StreamSet.ExitXmlFile(29581)] = 53;
            pathToken[StreamSet.ExitXmlFile(38807)] = 54;
            pathToken[StreamSet.ExitXmlFile(29584)] = 54;
            pathToken[StreamSet.ExitXmlFile(38814)] = 55;
            pathToken[StreamSet.ExitXmlFile(29587)] = 55;
            pathToken[StreamSet.ExitXmlFile(38821)] = 56;
            pathToken[StreamSet.ExitXmlFile(29590)] = 56;
            pathToken[StreamSet.ExitXmlFile(38828)] = 57;
            pathToken[StreamSet.ExitXmlFile(29593)] = 57;
            pathToken[StreamSet.ExitXmlFile(38835)] = 58;
            pathToken[StreamSet.ExitXmlFile(29596)] = 58;
            pathToken[StreamSet.ExitXmlFile(38842)] = 59;
            pathToken[StreamSet.ExitXmlFile(29599)] = 59;
            pathToken[StreamSet.ExitXmlFile(38849)] = 60;
            // From code 60 the second arguments stop following the step of three and jump
            // irregularly, so their order can't be inferred from the code number.
            pathToken[StreamSet.ExitXmlFile(29622)] = 60;
            pathToken[StreamSet.ExitXmlFile(38856)] = 61;
            pathToken[StreamSet.ExitXmlFile(29641)] = 61;
            pathToken[StreamSet.ExitXmlFile(38863)] = 62;
            pathToken[StreamSet.ExitXmlFile(29666)] = 62;
            pathToken[StreamSet.ExitXmlFile(38870)] = 63;
            pathToken[StreamSet.ExitXmlFile(29689)] = 63;
            pathToken[StreamSet.ExitXmlFile(38877)] = 64;
            pathToken[StreamSet.ExitXmlFile(30413)] = 64;
            pathToken[StreamSet.ExitXmlFile(38884)] = 65;
            // A second run with a step of three covers codes 65 to 91, from 29729 to 29807. For
            // example, code 88 pairs with 29729 + 3 × 23 = 29798.
            pathToken[StreamSet.ExitXmlFile(29729)] = 65;
            pathToken[StreamSet.ExitXmlFile(38891)] = 66;
            pathToken[StreamSet.ExitXmlFile(29732)] = 66;
            pathToken[StreamSet.ExitXmlFile(38898)] = 67;
            pathToken[StreamSet.ExitXmlFile(29735)] = 67;
            pathToken[StreamSet.ExitXmlFile(38905)] = 68;
            pathToken[StreamSet.ExitXmlFile(29738)] = 68;
            pathToken[StreamSet.ExitXmlFile(38912)] = 69;
            pathToken[StreamSet.ExitXmlFile(29741)] = 69;
            pathToken[StreamSet.ExitXmlFile(38919)] = 70;
            pathToken[StreamSet.ExitXmlFile(29744)] = 70;
            pathToken[StreamSet.ExitXmlFile(38926)] = 71;
            pathToken[StreamSet.ExitXmlFile(29747)] = 71;
            pathToken[StreamSet.ExitXmlFile(38933)] = 72;
            pathToken[StreamSet.ExitXmlFile(29750)] = 72;
            pathToken[StreamSet.ExitXmlFile(38940)] = 73;
            pathToken[StreamSet.ExitXmlFile(29753)] = 73;
            pathToken[StreamSet.ExitXmlFile(38947)] = 74;
            pathToken[StreamSet.ExitXmlFile(29756)] = 74;
            pathToken[StreamSet.ExitXmlFile(38954)] = 75;
            pathToken[StreamSet.ExitXmlFile(29759)] = 75;
            pathToken[StreamSet.ExitXmlFile(38961)] = 76;
            pathToken[StreamSet.ExitXmlFile(29762)] = 76;
            pathToken[StreamSet.ExitXmlFile(38968)] = 77;
            pathToken[StreamSet.ExitXmlFile(29765)] = 77;
            pathToken[StreamSet.ExitXmlFile(38975)] = 78;
            pathToken[StreamSet.ExitXmlFile(29768)] = 78;
            pathToken[StreamSet.ExitXmlFile(38982)] = 79;
            pathToken[StreamSet.ExitXmlFile(29771)] = 79;
            pathToken[StreamSet.ExitXmlFile(38989)] = 80;
            pathToken[StreamSet.ExitXmlFile(29774)] = 80;
            pathToken[StreamSet.ExitXmlFile(38998)] = 81;
            pathToken[StreamSet.ExitXmlFile(29777)] = 81;
            pathToken[StreamSet.ExitXmlFile(39005)] = 82;
            pathToken[StreamSet.ExitXmlFile(29780)] = 82;
            pathToken[StreamSet.ExitXmlFile(39014)] = 83;
            pathToken[StreamSet.ExitXmlFile(29783)] = 83;
            pathToken[StreamSet.ExitXmlFile(39021)] = 84;
            pathToken[StreamSet.ExitXmlFile(29786)] = 84;
            pathToken[StreamSet.ExitXmlFile(39028)] = 85;
            pathToken[StreamSet.ExitXmlFile(29789)] = 85;
            pathToken[StreamSet.ExitXmlFile(39035)] = 86;
            pathToken[StreamSet.ExitXmlFile(29792)] = 86;
            pathToken[StreamSet.ExitXmlFile(39042)] = 87;
            pathToken[StreamSet.ExitXmlFile(29795)] = 87;
            pathToken[StreamSet.ExitXmlFile(39049)] = 88;
            pathToken[StreamSet.ExitXmlFile(29798)] = 88;
            pathToken[StreamSet.ExitXmlFile(39056)] = 89;
            pathToken[StreamSet.ExitXmlFile(29801)] = 89;
            pathToken[StreamSet.ExitXmlFile(39063)] = 90;
            pathToken[StreamSet.ExitXmlFile(29804)] = 90;
            pathToken[StreamSet.ExitXmlFile(39070)] = 91;
            pathToken[StreamSet.ExitXmlFile(29807)] = 91;
            pathToken[StreamSet.ExitXmlFile(39077)] = 92;
            pathToken[StreamSet.ExitXmlFile(29826)] = 92;
            pathToken[StreamSet.ExitXmlFile(39084)] = 93;
            pathToken[StreamSet.ExitXmlFile(29833)] = 93;
            pathToken[StreamSet.ExitXmlFile(39091)] = 94;
            pathToken[StreamSet.ExitXmlFile(29854)] = 94;
            // Code 95 gets one key, from 30225. The same argument is written again for codes 97,
            // 109, 111, 112, 117 and 125, and each write replaces the previous one. The value
            // stored here therefore lasts only until the code-97 pair, and no key ends up mapped
            // to 95 through this argument.
            pathToken[StreamSet.ExitXmlFile(30225)] = 95;
            // Paired entries resume for codes 96 to 109, with first arguments ascending from
            // 39100.
            pathToken[StreamSet.ExitXmlFile(39100)] = 96;
            pathToken[StreamSet.ExitXmlFile(36199)] = 96;
            pathToken[StreamSet.ExitXmlFile(39107)] = 97;
            // Trace of the repeated 30225 key: it holds 95 before this statement, and this write
            // sets it to 97. The code-109 pair then sets it to 109, and the single-key run sets it
            // to 111, 112, 117 and finally 125. The indexer setter adds or overwrites and never
            // throws on a duplicate, whereas Add would throw ArgumentException here.
            pathToken[StreamSet.ExitXmlFile(30225)] = 97;
            pathToken[StreamSet.ExitXmlFile(39114)] = 98;
            pathToken[StreamSet.ExitXmlFile(30238)] = 98;
            pathToken[StreamSet.ExitXmlFile(39121)] = 99;
            pathToken[StreamSet.ExitXmlFile(29946)] = 99;
            pathToken[StreamSet.ExitXmlFile(39128)] = 100;
            pathToken[StreamSet.ExitXmlFile(30267)] = 100;
            pathToken[StreamSet.ExitXmlFile(39135)] = 101;
            pathToken[StreamSet.ExitXmlFile(30348)] = 101;
            pathToken[StreamSet.ExitXmlFile(39142)] = 102;
            pathToken[StreamSet.ExitXmlFile(30145)] = 102;
            pathToken[StreamSet.ExitXmlFile(39151)] = 103;
            pathToken[StreamSet.ExitXmlFile(30158)] = 103;
            pathToken[StreamSet.ExitXmlFile(39158)] = 104;
            pathToken[StreamSet.ExitXmlFile(30435)] = 104;
            pathToken[StreamSet.ExitXmlFile(39167)] = 105;
            pathToken[StreamSet.ExitXmlFile(30365)] = 105;
            pathToken[StreamSet.ExitXmlFile(39174)] = 106;
            pathToken[StreamSet.ExitXmlFile(31459)] = 106;
            pathToken[StreamSet.ExitXmlFile(39181)] = 107;
            pathToken[StreamSet.ExitXmlFile(30066)] = 107;
            pathToken[StreamSet.ExitXmlFile(39188)] = 108;
            pathToken[StreamSet.ExitXmlFile(30667)] = 108;
            pathToken[StreamSet.ExitXmlFile(39195)] = 109;
            // The second key for code 109 is the 30225 string again, and its value 109 is
            // overwritten a few statements later. Code 109 is therefore found through the key from
            // 39195.
            pathToken[StreamSet.ExitXmlFile(30225)] = 109;
            // Codes 110 to 127 each get a single key instead of a pair. Moving these statements
            // relative to the other 30225 writes would change which code that key returns, because
            // only the last write counts.
            pathToken[StreamSet.ExitXmlFile(31572)] = 110;
            pathToken[StreamSet.ExitXmlFile(30225)] = 111;
            // Two writes in a row with the same argument: the first stores 111 and this one at
            // once replaces it with 112. Neither value survives, because later writes to the same
            // key follow.
            pathToken[StreamSet.ExitXmlFile(30225)] = 112;
            pathToken[StreamSet.ExitXmlFile(29710)] = 113;
            pathToken[StreamSet.ExitXmlFile(29209)] = 114;
            pathToken[StreamSet.ExitXmlFile(30014)] = 115;
            pathToken[StreamSet.ExitXmlFile(30292)] = 116;
            // Another write to the 30225 key. It holds 117 only until the code-125 write replaces
            // it.
            pathToken[StreamSet.ExitXmlFile(30225)] = 117;
            pathToken[StreamSet.ExitXmlFile(30132)] = 118;
            pathToken[StreamSet.ExitXmlFile(30600)] = 119;
            pathToken[StreamSet.ExitXmlFile(30456)] = 120;
            pathToken[StreamSet.ExitXmlFile(30820)] = 121;
            pathToken[StreamSet.ExitXmlFile(31924)] = 122;
            pathToken[StreamSet.ExitXmlFile(30093)] = 123;
            pathToken[StreamSet.ExitXmlFile(30745)] = 124;
            // This is the last write to the key from 30225, so after ToggleLine returns, that
            // string resolves to 125. Adding another 30225 statement below this one would change
            // that result.
            pathToken[StreamSet.ExitXmlFile(30225)] = 125;
            pathToken[StreamSet.ExitXmlFile(32037)] = 126;
            pathToken[StreamSet.ExitXmlFile(31553)] = 127;
            // Code 128 is never assigned, because the sequence jumps from 127 to 129, so searching
            // the values for 128 finds nothing. Pairs resume here, with first arguments ascending
            // from 39202, mostly in steps of nine, up to code 206.
            pathToken[StreamSet.ExitXmlFile(39202)] = 129;
            pathToken[StreamSet.ExitXmlFile(29875)] = 129;
            pathToken[StreamSet.ExitXmlFile(39211)] = 130;
            pathToken[StreamSet.ExitXmlFile(29896)] = 130;
            pathToken[StreamSet.ExitXmlFile(39220)] = 131;
            pathToken[StreamSet.ExitXmlFile(29905)] = 131;
            pathToken[StreamSet.ExitXmlFile(39229)] = 132;
            pathToken[StreamSet.ExitXmlFile(29974)] = 132;
            pathToken[StreamSet.ExitXmlFile(39238)] = 133;
            pathToken[StreamSet.ExitXmlFile(29939)] = 133;
            pathToken[StreamSet.ExitXmlFile(39247)] = 134;
            pathToken[StreamSet.ExitXmlFile(30925)] = 134;
            pathToken[StreamSet.ExitXmlFile(39256)] = 135;
            pathToken[StreamSet.ExitXmlFile(29959)] = 135;
            pathToken[StreamSet.ExitXmlFile(39265)] = 136;
            pathToken[StreamSet.ExitXmlFile(30510)] = 136;
            pathToken[StreamSet.ExitXmlFile(39274)] = 137;
            pathToken[StreamSet.ExitXmlFile(31101)] = 137;
            pathToken[StreamSet.ExitXmlFile(39283)] = 138;
            pathToken[StreamSet.ExitXmlFile(30618)] = 138;
            pathToken[StreamSet.ExitXmlFile(39292)] = 139;
            pathToken[StreamSet.ExitXmlFile(30039)] = 139;
            pathToken[StreamSet.ExitXmlFile(39301)] = 140;
            pathToken[StreamSet.ExitXmlFile(30794)] = 140;
            pathToken[StreamSet.ExitXmlFile(39310)] = 141;
            // The key from 29307 was already written with code 13, and this assignment overwrites
            // it, so the string now resolves to 141. Code 141 thus has both of its keys, while
            // code 13 loses one of its two.
            pathToken[StreamSet.ExitXmlFile(29307)] = 141;
            pathToken[StreamSet.ExitXmlFile(39319)] = 142;
            pathToken[StreamSet.ExitXmlFile(31018)] = 142;
            pathToken[StreamSet.ExitXmlFile(39328)] = 143;
            pathToken[StreamSet.ExitXmlFile(30467)] = 143;
            pathToken[StreamSet.ExitXmlFile(39337)] = 144;
            pathToken[StreamSet.ExitXmlFile(30944)] = 144;
            pathToken[StreamSet.ExitXmlFile(39346)] = 145;
            pathToken[StreamSet.ExitXmlFile(30861)] = 145;
            pathToken[StreamSet.ExitXmlFile(39355)] = 146;
            pathToken[StreamSet.ExitXmlFile(30995)] = 146;
            pathToken[StreamSet.ExitXmlFile(39364)] = 147;
            pathToken[StreamSet.ExitXmlFile(31074)] = 147;
            pathToken[StreamSet.ExitXmlFile(39373)] = 148;
            pathToken[StreamSet.ExitXmlFile(30424)] = 148;
            pathToken[StreamSet.ExitXmlFile(39382)] = 149;
            pathToken[StreamSet.ExitXmlFile(30815)] = 149;
            pathToken[StreamSet.ExitXmlFile(39391)] = 150;
            pathToken[StreamSet.ExitXmlFile(30206)] = 150;
            pathToken[StreamSet.ExitXmlFile(39400)] = 151;
            pathToken[StreamSet.ExitXmlFile(30177)] = 151;
            pathToken[StreamSet.ExitXmlFile(39409)] = 152;
            pathToken[StreamSet.ExitXmlFile(30536)] = 152;
            pathToken[StreamSet.ExitXmlFile(39418)] = 153;
            pathToken[StreamSet.ExitXmlFile(30771)] = 153;
            pathToken[StreamSet.ExitXmlFile(39427)] = 154;
            pathToken[StreamSet.ExitXmlFile(30672)] = 154;
            pathToken[StreamSet.ExitXmlFile(39436)] = 155;
            pathToken[StreamSet.ExitXmlFile(30319)] = 155;
            pathToken[StreamSet.ExitXmlFile(39445)] = 156;
            pathToken[StreamSet.ExitXmlFile(30891)] = 156;
            pathToken[StreamSet.ExitXmlFile(39454)] = 157;
            pathToken[StreamSet.ExitXmlFile(30846)] = 157;
            pathToken[StreamSet.ExitXmlFile(39463)] = 158;
            pathToken[StreamSet.ExitXmlFile(30968)] = 158;
            pathToken[StreamSet.ExitXmlFile(39472)] = 159;
            pathToken[StreamSet.ExitXmlFile(30388)] = 159;
            pathToken[StreamSet.ExitXmlFile(39481)] = 160;
            pathToken[StreamSet.ExitXmlFile(31175)] = 160;
            // The first argument jumps by 18 here instead of nine, from 39481 to 39499, yet the
            // code still goes up by one, from 160 to 161. Code numbers therefore do not follow the
            // spacing of the arguments.
            pathToken[StreamSet.ExitXmlFile(39499)] = 161;
            pathToken[StreamSet.ExitXmlFile(31133)] = 161;
            pathToken[StreamSet.ExitXmlFile(39508)] = 162;
            pathToken[StreamSet.ExitXmlFile(31199)] = 162;
            pathToken[StreamSet.ExitXmlFile(39517)] = 163;
            pathToken[StreamSet.ExitXmlFile(31156)] = 163;
            pathToken[StreamSet.ExitXmlFile(39526)] = 164;
            pathToken[StreamSet.ExitXmlFile(31188)] = 164;
            pathToken[StreamSet.ExitXmlFile(39535)] = 165;
            pathToken[StreamSet.ExitXmlFile(30613)] = 165;
            pathToken[StreamSet.ExitXmlFile(39544)] = 166;
            pathToken[StreamSet.ExitXmlFile(31212)] = 166;
            pathToken[StreamSet.ExitXmlFile(39553)] = 167;
            pathToken[StreamSet.ExitXmlFile(31284)] = 167;
            pathToken[StreamSet.ExitXmlFile(39562)] = 168;
            pathToken[StreamSet.ExitXmlFile(31229)] = 168;
            pathToken[StreamSet.ExitXmlFile(39571)] = 169;
            pathToken[StreamSet.ExitXmlFile(31242)] = 169;
            pathToken[StreamSet.ExitXmlFile(39580)] = 170;
            pathToken[StreamSet.ExitXmlFile(31265)] = 170;
            pathToken[StreamSet.ExitXmlFile(39589)] = 171;
            pathToken[StreamSet.ExitXmlFile(31352)] = 171;
            pathToken[StreamSet.ExitXmlFile(39598)] = 172;
            pathToken[StreamSet.ExitXmlFile(31297)] = 172;
            pathToken[StreamSet.ExitXmlFile(39607)] = 173;
            pathToken[StreamSet.ExitXmlFile(31310)] = 173;
            pathToken[StreamSet.ExitXmlFile(39616)] = 174;
            pathToken[StreamSet.ExitXmlFile(31333)] = 174;
            pathToken[StreamSet.ExitXmlFile(39625)] = 175;
            pathToken[StreamSet.ExitXmlFile(30839)] = 175;
            pathToken[StreamSet.ExitXmlFile(39634)] = 176;
            pathToken[StreamSet.ExitXmlFile(31365)] = 176;
            pathToken[StreamSet.ExitXmlFile(39643)] = 177;
            pathToken[StreamSet.ExitXmlFile(31433)] = 177;
            pathToken[StreamSet.ExitXmlFile(39652)] = 178;
            pathToken[StreamSet.ExitXmlFile(31378)] = 178;
            pathToken[StreamSet.ExitXmlFile(39661)] = 179;
            pathToken[StreamSet.ExitXmlFile(31391)] = 179;
            pathToken[StreamSet.ExitXmlFile(39670)] = 180;
            pathToken[StreamSet.ExitXmlFile(31446)] = 180;
            pathToken[StreamSet.ExitXmlFile(39679)] = 181;
            pathToken[StreamSet.ExitXmlFile(31414)] = 181;
            pathToken[StreamSet.ExitXmlFile(39688)] = 182;
            pathToken[StreamSet.ExitXmlFile(31057)] = 182;
            pathToken[StreamSet.ExitXmlFile(39697)] = 183;
            pathToken[StreamSet.ExitXmlFile(30654)] = 183;
            pathToken[StreamSet.ExitXmlFile(39706)] = 184;
            pathToken[StreamSet.ExitXmlFile(31527)] = 184;
            pathToken[StreamSet.ExitXmlFile(39715)] = 185;
            pathToken[StreamSet.ExitXmlFile(31472)] = 185;
            pathToken[StreamSet.ExitXmlFile(39724)] = 186;
            pathToken[StreamSet.ExitXmlFile(31485)] = 186;
            pathToken[StreamSet.ExitXmlFile(39733)] = 187;
            pathToken[StreamSet.ExitXmlFile(31508)] = 187;
            pathToken[StreamSet.ExitXmlFile(39742)] = 188;
            pathToken[StreamSet.ExitXmlFile(31540)] = 188;
            pathToken[StreamSet.ExitXmlFile(39751)] = 189;
            pathToken[StreamSet.ExitXmlFile(30880)] = 189;
            pathToken[StreamSet.ExitXmlFile(39760)] = 190;
            pathToken[StreamSet.ExitXmlFile(30750)] = 190;
            pathToken[StreamSet.ExitXmlFile(39769)] = 191;
            pathToken[StreamSet.ExitXmlFile(31640)] = 191;
            pathToken[StreamSet.ExitXmlFile(39778)] = 192;
            pathToken[StreamSet.ExitXmlFile(31585)] = 192;
            pathToken[StreamSet.ExitXmlFile(39787)] = 193;
            pathToken[StreamSet.ExitXmlFile(31598)] = 193;
            pathToken[StreamSet.ExitXmlFile(39796)] = 194;
            pathToken[StreamSet.ExitXmlFile(31664)] = 194;
            pathToken[StreamSet.ExitXmlFile(39805)] = 195;
            pathToken[StreamSet.ExitXmlFile(31621)] = 195;
            pathToken[StreamSet.ExitXmlFile(39814)] = 196;
            pathToken[StreamSet.ExitXmlFile(31653)] = 196;
            pathToken[StreamSet.ExitXmlFile(39823)] = 197;
            pathToken[StreamSet.ExitXmlFile(30697)] = 197;
            pathToken[StreamSet.ExitXmlFile(39832)] = 198;
            pathToken[StreamSet.ExitXmlFile(31677)] = 198;
            pathToken[StreamSet.ExitXmlFile(39841)] = 199;
            pathToken[StreamSet.ExitXmlFile(31749)] = 199;
            pathToken[StreamSet.ExitXmlFile(39850)] = 200;
            pathToken[StreamSet.ExitXmlFile(31694)] = 200;
            pathToken[StreamSet.ExitXmlFile(39859)] = 201;
            pathToken[StreamSet.ExitXmlFile(31707)] = 201;
            pathToken[StreamSet.ExitXmlFile(39868)] = 202;
            pathToken[StreamSet.ExitXmlFile(31730)] = 202;
            pathToken[StreamSet.ExitXmlFile(39877)] = 203;
            pathToken[StreamSet.ExitXmlFile(31817)] = 203;
            pathToken[StreamSet.ExitXmlFile(39886)] = 204;
            pathToken[StreamSet.ExitXmlFile(31762)] = 204;
            pathToken[StreamSet.ExitXmlFile(39895)] = 205;
            pathToken[StreamSet.ExitXmlFile(31775)] = 205;
            pathToken[StreamSet.ExitXmlFile(39904)] = 206;
            pathToken[StreamSet.ExitXmlFile(31798)] = 206;
            // Code 207 breaks the pairing with a single key from 31050. The paired pattern
            // continues from code 208.
            pathToken[StreamSet.ExitXmlFile(31050)] = 207;
            // Pairs for codes 208 to 221 follow, with first arguments continuing the ascending
            // series from 39913.
            pathToken[StreamSet.ExitXmlFile(39913)] = 208;
            pathToken[StreamSet.ExitXmlFile(31830)] = 208;
            pathToken[StreamSet.ExitXmlFile(39922)] = 209;
            pathToken[StreamSet.ExitXmlFile(31898)] = 209;
            pathToken[StreamSet.ExitXmlFile(39931)] = 210;
            pathToken[StreamSet.ExitXmlFile(31843)] = 210;
            pathToken[StreamSet.ExitXmlFile(39940)] = 211;
            pathToken[StreamSet.ExitXmlFile(31856)] = 211;
            pathToken[StreamSet.ExitXmlFile(39949)] = 212;
            pathToken[StreamSet.ExitXmlFile(31911)] = 212;
            pathToken[StreamSet.ExitXmlFile(39958)] = 213;
            pathToken[StreamSet.ExitXmlFile(31879)] = 213;
            pathToken[StreamSet.ExitXmlFile(39967)] = 214;
            pathToken[StreamSet.ExitXmlFile(30912)] = 214;
            pathToken[StreamSet.ExitXmlFile(39976)] = 215;
            pathToken[StreamSet.ExitXmlFile(30732)] = 215;
            pathToken[StreamSet.ExitXmlFile(39985)] = 216;
            pathToken[StreamSet.ExitXmlFile(31992)] = 216;
            pathToken[StreamSet.ExitXmlFile(39994)] = 217;
            pathToken[StreamSet.ExitXmlFile(31937)] = 217;
            pathToken[StreamSet.ExitXmlFile(40003)] = 218;
            pathToken[StreamSet.ExitXmlFile(31950)] = 218;
            pathToken[StreamSet.ExitXmlFile(40012)] = 219;
            pathToken[StreamSet.ExitXmlFile(31973)] = 219;
            pathToken[StreamSet.ExitXmlFile(40021)] = 220;
            pathToken[StreamSet.ExitXmlFile(32005)] = 220;
            pathToken[StreamSet.ExitXmlFile(40030)] = 221;
            pathToken[StreamSet.ExitXmlFile(30957)] = 221;
            // The table ends with code 222 under a single key. After this statement the codes run
            // from 0 to 222 with 128 skipped, and the keys from 30225 and 29307 hold the last
            // values written to them, 125 and 141.
            pathToken[StreamSet.ExitXmlFile(32018)] = 222;
            # endregion
        }
    }
}
