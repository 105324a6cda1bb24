/*
 * Fills the static syncObjectMap field with a fixed lookup from strings to small integer codes.
 * The single method builds a new Dictionary<string, int> and adds entries whose keys are the
 * strings GroupDictionary.PrintGroup returns for fixed integer arguments. Most codes from 1 to 221
 * get two keys on consecutive lines, so either string looks up the same number. Entries go through
 * the indexer, so when a key is produced again later it takes the later number and nothing is
 * thrown. The final map therefore depends on line order.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class FileSerializer : BitmapDictionary
    {
        /// <summary>
        /// Rebuilds the map from scratch on every call instead of adding to an existing one, so the
        /// result never depends on what the field held before. It takes no input and returns
        /// nothing; its only effect is the new dictionary stored in syncObjectMap. It makes one
        /// PrintGroup call per entry line, 422 in all, in source order, so the key strings are
        /// computed again on each run rather than kept between calls.
        /// </summary>
        private static void CloseOptions()
        {
            // The field points at the new, empty dictionary before any entry is written. Code that
            // reads syncObjectMap while this method runs sees only the entries added so far, and a
            // reference taken to the previous dictionary keeps its old contents. No capacity or
            // comparer is passed: the dictionary grows as entries arrive and compares keys with
            // the default ordinal, case-sensitive string comparer. If PrintGroup returned null,
            // the indexer would throw ArgumentNullException and leave the field holding a partly
            // filled dictionary.
            syncObjectMap = new Dictionary<string, int>();
            // Code 0 gets a single key. From code 1 onward each number is normally written on two
            // lines in a row, each with its own PrintGroup argument, so two different strings lead
            // to the same code.
            syncObjectMap[GroupDictionary.PrintGroup(29100)] = 0;
            // Entries are written through the indexer rather than Add. Assigning to a key that
            // already exists replaces its number instead of throwing, so a repeated key never
            // stops the method, and the key keeps the number from the last line that produced it.
            // Reordering lines can therefore change the finished map whenever two lines yield
            // equal strings.
            syncObjectMap[GroupDictionary.PrintGroup(38444)] = 1;
            // Second key for code 1. A lookup with the string from this line or from the line
            // above returns 1. The same two-keys-per-code shape holds for the pairs below unless a
            // comment says otherwise.
            syncObjectMap[GroupDictionary.PrintGroup(29111)] = 1;
            syncObjectMap[GroupDictionary.PrintGroup(38449)] = 2;
            syncObjectMap[GroupDictionary.PrintGroup(29124)] = 2;
            syncObjectMap[GroupDictionary.PrintGroup(38454)] = 3;
            syncObjectMap[GroupDictionary.PrintGroup(29141)] = 3;
            syncObjectMap[GroupDictionary.PrintGroup(38463)] = 4;
            syncObjectMap[GroupDictionary.PrintGroup(29162)] = 4;
            syncObjectMap[GroupDictionary.PrintGroup(38468)] = 5;
            syncObjectMap[GroupDictionary.PrintGroup(29175)] = 5;
            syncObjectMap[GroupDictionary.PrintGroup(38473)] = 6;
            syncObjectMap[GroupDictionary.PrintGroup(29190)] = 6;
            syncObjectMap[GroupDictionary.PrintGroup(38478)] = 7;
            syncObjectMap[GroupDictionary.PrintGroup(29991)] = 7;
            syncObjectMap[GroupDictionary.PrintGroup(38487)] = 8;
            syncObjectMap[GroupDictionary.PrintGroup(29230)] = 8;
            syncObjectMap[GroupDictionary.PrintGroup(38496)] = 9;
            syncObjectMap[GroupDictionary.PrintGroup(29249)] = 9;
            syncObjectMap[GroupDictionary.PrintGroup(38505)] = 10;
            syncObjectMap[GroupDictionary.PrintGroup(29270)] = 10;
            syncObjectMap[GroupDictionary.PrintGroup(38512)] = 11;
            syncObjectMap[GroupDictionary.PrintGroup(29287)] = 11;
            syncObjectMap[GroupDictionary.PrintGroup(38519)] = 12;
            syncObjectMap[GroupDictionary.PrintGroup(29296)] = 12;
            syncObjectMap[GroupDictionary.PrintGroup(38526)] = 13;
            // Argument 29307 appears again later with code 141. If PrintGroup returns equal
            // strings for equal arguments, that later line overwrites this entry and the key ends
            // at 141. Code 13 then stays reachable through the string from 38526 on the line
            // above.
            syncObjectMap[GroupDictionary.PrintGroup(29307)] = 13;
            syncObjectMap[GroupDictionary.PrintGroup(38533)] = 14;
            syncObjectMap[GroupDictionary.PrintGroup(29320)] = 14;
            syncObjectMap[GroupDictionary.PrintGroup(38540)] = 15;
            syncObjectMap[GroupDictionary.PrintGroup(29333)] = 15;
            syncObjectMap[GroupDictionary.PrintGroup(38547)] = 16;
            syncObjectMap[GroupDictionary.PrintGroup(29344)] = 16;
            syncObjectMap[GroupDictionary.PrintGroup(38556)] = 17;
            syncObjectMap[GroupDictionary.PrintGroup(29353)] = 17;
            syncObjectMap[GroupDictionary.PrintGroup(38563)] = 18;
            syncObjectMap[GroupDictionary.PrintGroup(29360)] = 18;
            syncObjectMap[GroupDictionary.PrintGroup(38570)] = 19;
            syncObjectMap[GroupDictionary.PrintGroup(29367)] = 19;
            syncObjectMap[GroupDictionary.PrintGroup(38577)] = 20;
            syncObjectMap[GroupDictionary.PrintGroup(29378)] = 20;
            syncObjectMap[GroupDictionary.PrintGroup(38584)] = 21;
            syncObjectMap[GroupDictionary.PrintGroup(29387)] = 21;
            syncObjectMap[GroupDictionary.PrintGroup(38591)] = 22;
            syncObjectMap[GroupDictionary.PrintGroup(29396)] = 22;
            syncObjectMap[GroupDictionary.PrintGroup(38598)] = 23;
            syncObjectMap[GroupDictionary.PrintGroup(29403)] = 23;
            syncObjectMap[GroupDictionary.PrintGroup(38605)] = 24;
            syncObjectMap[GroupDictionary.PrintGroup(29414)] = 24;
            syncObjectMap[GroupDictionary.PrintGroup(38612)] = 25;
            syncObjectMap[GroupDictionary.PrintGroup(29425)] = 25;
            syncObjectMap[GroupDictionary.PrintGroup(38619)] = 26;
            syncObjectMap[GroupDictionary.PrintGroup(29434)] = 26;
            // Worked lookup: once the method has finished,
            // syncObjectMap[GroupDictionary.PrintGroup(38626)] and
            // syncObjectMap[GroupDictionary.PrintGroup(29445)] both return 27. This holds as long
            // as no later line produces either string again.
            syncObjectMap[GroupDictionary.PrintGroup(38626)] = 27;
            syncObjectMap[GroupDictionary.PrintGroup(29445)] = 27;
            syncObjectMap[GroupDictionary.PrintGroup(38633)] = 28;
            syncObjectMap[GroupDictionary.PrintGroup(29464)] = 28;
            syncObjectMap[GroupDictionary.PrintGroup(38640)] = 29;
            syncObjectMap[GroupDictionary.PrintGroup(29473)] = 29;
            syncObjectMap[GroupDictionary.PrintGroup(38645)] = 30;
            syncObjectMap[GroupDictionary.PrintGroup(29484)] = 30;
            syncObjectMap[GroupDictionary.PrintGroup(38650)] = 31;
            syncObjectMap[GroupDictionary.PrintGroup(29499)] = 31;
            syncObjectMap[GroupDictionary.PrintGroup(38655)] = 32;
            syncObjectMap[GroupDictionary.PrintGroup(29516)] = 32;
            syncObjectMap[GroupDictionary.PrintGroup(38660)] = 33;
            syncObjectMap[GroupDictionary.PrintGroup(29521)] = 33;
            syncObjectMap[GroupDictionary.PrintGroup(38667)] = 34;
            syncObjectMap[GroupDictionary.PrintGroup(29524)] = 34;
            syncObjectMap[GroupDictionary.PrintGroup(38674)] = 35;
            syncObjectMap[GroupDictionary.PrintGroup(29527)] = 35;
            syncObjectMap[GroupDictionary.PrintGroup(38681)] = 36;
            syncObjectMap[GroupDictionary.PrintGroup(29530)] = 36;
            syncObjectMap[GroupDictionary.PrintGroup(38688)] = 37;
            syncObjectMap[GroupDictionary.PrintGroup(29533)] = 37;
            syncObjectMap[GroupDictionary.PrintGroup(38695)] = 38;
            syncObjectMap[GroupDictionary.PrintGroup(29536)] = 38;
            syncObjectMap[GroupDictionary.PrintGroup(38702)] = 39;
            syncObjectMap[GroupDictionary.PrintGroup(29539)] = 39;
            syncObjectMap[GroupDictionary.PrintGroup(38709)] = 40;
            syncObjectMap[GroupDictionary.PrintGroup(29542)] = 40;
            syncObjectMap[GroupDictionary.PrintGroup(38716)] = 41;
            syncObjectMap[GroupDictionary.PrintGroup(29545)] = 41;
            syncObjectMap[GroupDictionary.PrintGroup(38723)] = 42;
            // Codes 1 through 94 form one unbroken run of pairs, and the run ends here. The next
            // line stores the first code after 0 that has only one key.
            syncObjectMap[GroupDictionary.PrintGroup(29548)] = 42;
            syncObjectMap[GroupDictionary.PrintGroup(38730)] = 43;
            syncObjectMap[GroupDictionary.PrintGroup(29551)] = 43;
            syncObjectMap[GroupDictionary.PrintGroup(38737)] = 44;
            syncObjectMap[GroupDictionary.PrintGroup(29554)] = 44;
            syncObjectMap[GroupDictionary.PrintGroup(38744)] = 45;
            syncObjectMap[GroupDictionary.PrintGroup(29557)] = 45;
            syncObjectMap[GroupDictionary.PrintGroup(38751)] = 46;
            syncObjectMap[GroupDictionary.PrintGroup(29560)] = 46;
            syncObjectMap[GroupDictionary.PrintGroup(38758)] = 47;
            syncObjectMap[GroupDictionary.PrintGroup(29563)] = 47;
            syncObjectMap[GroupDictionary.PrintGroup(38765)] = 48;
            syncObjectMap[GroupDictionary.PrintGroup(29566)] = 48;
            syncObjectMap[GroupDictionary.PrintGroup(38772)] = 49;
            syncObjectMap[GroupDictionary.PrintGroup(29569)] = 49;
            syncObjectMap[GroupDictionary.PrintGroup(38779)] = 50;
            syncObjectMap[GroupDictionary.PrintGroup(29572)] = 50;
            syncObjectMap[GroupDictionary.PrintGroup(38786)] = 51;
            syncObjectMap[GroupDictionary.PrintGroup(29575)] = 51;
            syncObjectMap[GroupDictionary.PrintGroup(38793)] = 52;
            syncObjectMap[GroupDictionary.PrintGroup(29578)] = 52;
            syncObjectMap[GroupDictionary.PrintGroup(38800)] = 53;
            syncObjectMap[GroupDictionary.PrintGroup(29581)] = 53;
            syncObjectMap[GroupDictionary.PrintGroup(38807)] = 54;
            syncObjectMap[GroupDictionary.PrintGroup(29584)] = 54;
            syncObjectMap[GroupDictionary.PrintGroup(38814)] = 55;
            syncObjectMap[GroupDictionary.PrintGroup(29587)] = 55;
            syncObjectMap[GroupDictionary.PrintGroup(38821)] = 56;
            syncObjectMap[GroupDictionary.PrintGroup(29590)] = 56;
            syncObjectMap[GroupDictionary.PrintGroup(38828)] = 57;
            syncObjectMap[GroupDictionary.PrintGroup(29593)] = 57;
            syncObjectMap[GroupDictionary.PrintGroup(38835)] = 58;
            syncObjectMap[GroupDictionary.PrintGroup(29596)] = 58;
            syncObjectMap[GroupDictionary.PrintGroup(38842)] = 59;
            syncObjectMap[GroupDictionary.PrintGroup(29599)] = 59;
            syncObjectMap[GroupDictionary.PrintGroup(38849)] = 60;
            syncObjectMap[GroupDictionary.PrintGroup(29622)] = 60;
            syncObjectMap[GroupDictionary.PrintGroup(38856)] = 61;
            syncObjectMap[GroupDictionary.PrintGroup(29641)] = 61;
            syncObjectMap[GroupDictionary.PrintGroup(38863)] = 62;
            syncObjectMap[GroupDictionary.PrintGroup(29666)] = 62;
            syncObjectMap[GroupDictionary.PrintGroup(38870)] = 63;
            syncObjectMap[GroupDictionary.PrintGroup(29689)] = 63;
            syncObjectMap[GroupDictionary.PrintGroup(38877)] = 64;
            syncObjectMap[GroupDictionary.PrintGroup(30413)] = 64;
            syncObjectMap[GroupDictionary.PrintGroup(38884)] = 65;
            syncObjectMap[GroupDictionary.PrintGroup(29729)] = 65;
            syncObjectMap[GroupDictionary.PrintGroup(38891)] = 66;
            syncObjectMap[GroupDictionary.PrintGroup(29732)] = 66;
            syncObjectMap[GroupDictionary.PrintGroup(38898)] = 67;
            syncObjectMap[GroupDictionary.PrintGroup(29735)] = 67;
            syncObjectMap[GroupDictionary.PrintGroup(38905)] = 68;
            syncObjectMap[GroupDictionary.PrintGroup(29738)] = 68;
            syncObjectMap[GroupDictionary.PrintGroup(38912)] = 69;
            syncObjectMap[GroupDictionary.PrintGroup(29741)] = 69;
            syncObjectMap[GroupDictionary.PrintGroup(38919)] = 70;
            syncObjectMap[GroupDictionary.PrintGroup(29744)] = 70;
            syncObjectMap[GroupDictionary.PrintGroup(38926)] = 71;
            syncObjectMap[GroupDictionary.PrintGroup(29747)] = 71;
            syncObjectMap[GroupDictionary.PrintGroup(38933)] = 72;
            syncObjectMap[GroupDictionary.PrintGroup(29750)] = 72;
            syncObjectMap[GroupDictionary.PrintGroup(38940)] = 73;
            syncObjectMap[GroupDictionary.PrintGroup(29753)] = 73;
            syncObjectMap[GroupDictionary.PrintGroup(38947)] = 74;
            syncObjectMap[GroupDictionary.PrintGroup(29756)] = 74;
            syncObjectMap[GroupDictionary.PrintGroup(38954)] = 75;
            syncObjectMap[GroupDictionary.PrintGroup(29759)] = 75;
            syncObjectMap[GroupDictionary.PrintGroup(38961)] = 76;
            syncObjectMap[GroupDictionary.PrintGroup(29762)] = 76;
            syncObjectMap[GroupDictionary.PrintGroup(38968)] = 77;
            syncObjectMap[GroupDictionary.PrintGroup(29765)] = 77;
            syncObjectMap[GroupDictionary.PrintGroup(38975)] = 78;
            syncObjectMap[GroupDictionary.PrintGroup(29768)] = 78;
            syncObjectMap[GroupDictionary.PrintGroup(38982)] = 79;
            syncObjectMap[GroupDictionary.PrintGroup(29771)] = 79;
            syncObjectMap[GroupDictionary.PrintGroup(38989)] = 80;
            syncObjectMap[GroupDictionary.PrintGroup(29774)] = 80;
            syncObjectMap[GroupDictionary.PrintGroup(38998)] = 81;
            syncObjectMap[GroupDictionary.PrintGroup(29777)] = 81;
            syncObjectMap[GroupDictionary.PrintGroup(39005)] = 82;
            syncObjectMap[GroupDictionary.PrintGroup(29780)] = 82;
            syncObjectMap[GroupDictionary.PrintGroup(39014)] = 83;
            syncObjectMap[GroupDictionary.PrintGroup(29783)] = 83;
            syncObjectMap[GroupDictionary.PrintGroup(39021)] = 84;
            syncObjectMap[GroupDictionary.PrintGroup(29786)] = 84;
            syncObjectMap[GroupDictionary.PrintGroup(39028)] = 85;
            syncObjectMap[GroupDictionary.PrintGroup(29789)] = 85;
            syncObjectMap[GroupDictionary.PrintGroup(39035)] = 86;
            syncObjectMap[GroupDictionary.PrintGroup(29792)] = 86;
            syncObjectMap[GroupDictionary.PrintGroup(39042)] = 87;
            syncObjectMap[GroupDictionary.PrintGroup(29795)] = 87;
            syncObjectMap[GroupDictionary.PrintGroup(39049)] = 88;
            syncObjectMap[GroupDictionary.PrintGroup(29798)] = 88;
            syncObjectMap[GroupDictionary.PrintGroup(39056)] = 89;
            syncObjectMap[GroupDictionary.PrintGroup(29801)] = 89;
            syncObjectMap[GroupDictionary.PrintGroup(39063)] = 90;
            syncObjectMap[GroupDictionary.PrintGroup(29804)] = 90;
            syncObjectMap[GroupDictionary.PrintGroup(39070)] = 91;
            syncObjectMap[GroupDictionary.PrintGroup(29807)] = 91;
            syncObjectMap[GroupDictionary.PrintGroup(39077)] = 92;
            syncObjectMap[GroupDictionary.PrintGroup(29826)] = 92;
            syncObjectMap[GroupDictionary.PrintGroup(39084)] = 93;
            syncObjectMap[GroupDictionary.PrintGroup(29833)] = 93;
            syncObjectMap[GroupDictionary.PrintGroup(39091)] = 94;
            syncObjectMap[GroupDictionary.PrintGroup(29854)] = 94;
            // Code 95 gets one key only. Argument 30225 is used again for codes 97, 109, 111, 112,
            // 117 and 125. If those calls return equal strings, each later line replaces the
            // number stored by the earlier ones, so the final entry for that key holds 125 and the
            // 95 written here does not remain.
            syncObjectMap[GroupDictionary.PrintGroup(30225)] = 95;
            // Code 96 resumes the paired pattern: two consecutive lines, each with its own
            // argument, map their strings to the same number.
            syncObjectMap[GroupDictionary.PrintGroup(39100)] = 96;
            syncObjectMap[GroupDictionary.PrintGroup(36199)] = 96;
            syncObjectMap[GroupDictionary.PrintGroup(39107)] = 97;
            // Second use of argument 30225. If equal arguments give equal strings, this assignment
            // replaces the 95 stored above with 97. That value is replaced again at code 109 and
            // in the single-key block that follows.
            syncObjectMap[GroupDictionary.PrintGroup(30225)] = 97;
            syncObjectMap[GroupDictionary.PrintGroup(39114)] = 98;
            syncObjectMap[GroupDictionary.PrintGroup(30238)] = 98;
            syncObjectMap[GroupDictionary.PrintGroup(39121)] = 99;
            syncObjectMap[GroupDictionary.PrintGroup(29946)] = 99;
            syncObjectMap[GroupDictionary.PrintGroup(39128)] = 100;
            syncObjectMap[GroupDictionary.PrintGroup(30267)] = 100;
            syncObjectMap[GroupDictionary.PrintGroup(39135)] = 101;
            syncObjectMap[GroupDictionary.PrintGroup(30348)] = 101;
            syncObjectMap[GroupDictionary.PrintGroup(39142)] = 102;
            syncObjectMap[GroupDictionary.PrintGroup(30145)] = 102;
            syncObjectMap[GroupDictionary.PrintGroup(39151)] = 103;
            syncObjectMap[GroupDictionary.PrintGroup(30158)] = 103;
            syncObjectMap[GroupDictionary.PrintGroup(39158)] = 104;
            syncObjectMap[GroupDictionary.PrintGroup(30435)] = 104;
            syncObjectMap[GroupDictionary.PrintGroup(39167)] = 105;
            syncObjectMap[GroupDictionary.PrintGroup(30365)] = 105;
            syncObjectMap[GroupDictionary.PrintGroup(39174)] = 106;
            syncObjectMap[GroupDictionary.PrintGroup(31459)] = 106;
            syncObjectMap[GroupDictionary.PrintGroup(39181)] = 107;
            syncObjectMap[GroupDictionary.PrintGroup(30066)] = 107;
            syncObjectMap[GroupDictionary.PrintGroup(39188)] = 108;
            syncObjectMap[GroupDictionary.PrintGroup(30667)] = 108;
            syncObjectMap[GroupDictionary.PrintGroup(39195)] = 109;
            // The second key for code 109 again calls PrintGroup(30225). Under equal strings it
            // replaces the 97 stored at code 97. The next three single-key writes with the same
            // argument replace it again.
            syncObjectMap[GroupDictionary.PrintGroup(30225)] = 109;
            // From code 110 through code 127 each code gets exactly one key and the pairs stop.
            // The numbers still rise by one per line, so a lookup with any of these strings
            // returns its own line's number, unless a later line produces the same string.
            syncObjectMap[GroupDictionary.PrintGroup(31572)] = 110;
            syncObjectMap[GroupDictionary.PrintGroup(30225)] = 111;
            // This line and the one above both call PrintGroup(30225). If equal arguments give
            // equal strings, 111 is stored and at once replaced by 112. The key is written twice
            // more below, at codes 117 and 125.
            syncObjectMap[GroupDictionary.PrintGroup(30225)] = 112;
            syncObjectMap[GroupDictionary.PrintGroup(29710)] = 113;
            syncObjectMap[GroupDictionary.PrintGroup(29209)] = 114;
            syncObjectMap[GroupDictionary.PrintGroup(30014)] = 115;
            syncObjectMap[GroupDictionary.PrintGroup(30292)] = 116;
            // Another single-key line using argument 30225. Under equal strings it replaces 112
            // with 117 for that key. The single-key codes on each side, 116 and 118, keep their
            // own strings and numbers.
            syncObjectMap[GroupDictionary.PrintGroup(30225)] = 117;
            syncObjectMap[GroupDictionary.PrintGroup(30132)] = 118;
            syncObjectMap[GroupDictionary.PrintGroup(30600)] = 119;
            syncObjectMap[GroupDictionary.PrintGroup(30456)] = 120;
            syncObjectMap[GroupDictionary.PrintGroup(30820)] = 121;
            syncObjectMap[GroupDictionary.PrintGroup(31924)] = 122;
            syncObjectMap[GroupDictionary.PrintGroup(30093)] = 123;
            syncObjectMap[GroupDictionary.PrintGroup(30745)] = 124;
            // Last use of argument 30225 in the method. Later indexer writes win, so this line
            // fixes that key's final number at 125, provided the earlier calls with the same
            // argument return the same string.
            syncObjectMap[GroupDictionary.PrintGroup(30225)] = 125;
            syncObjectMap[GroupDictionary.PrintGroup(32037)] = 126;
            // Code 127 is the last single-key code of this block. The next line jumps to 129; no
            // line in the method stores 128, so no key maps to it. Code that walks the numbers in
            // sequence will not find 128.
            syncObjectMap[GroupDictionary.PrintGroup(31553)] = 127;
            // Code 129 restarts the paired layout, which runs through code 221 with one single-key
            // exception.
            syncObjectMap[GroupDictionary.PrintGroup(39202)] = 129;
            syncObjectMap[GroupDictionary.PrintGroup(29875)] = 129;
            syncObjectMap[GroupDictionary.PrintGroup(39211)] = 130;
            syncObjectMap[GroupDictionary.PrintGroup(29896)] = 130;
            syncObjectMap[GroupDictionary.PrintGroup(39220)] = 131;
            syncObjectMap[GroupDictionary.PrintGroup(29905)] = 131;
            syncObjectMap[GroupDictionary.PrintGroup(39229)] = 132;
            syncObjectMap[GroupDictionary.PrintGroup(29974)] = 132;
            syncObjectMap[GroupDictionary.PrintGroup(39238)] = 133;
            syncObjectMap[GroupDictionary.PrintGroup(29939)] = 133;
            syncObjectMap[GroupDictionary.PrintGroup(39247)] = 134;
            syncObjectMap[GroupDictionary.PrintGroup(30925)] = 134;
            syncObjectMap[GroupDictionary.PrintGroup(39256)] = 135;
            syncObjectMap[GroupDictionary.PrintGroup(29959)] = 135;
            syncObjectMap[GroupDictionary.PrintGroup(39265)] = 136;
            syncObjectMap[GroupDictionary.PrintGroup(30510)] = 136;
            syncObjectMap[GroupDictionary.PrintGroup(39274)] = 137;
            syncObjectMap[GroupDictionary.PrintGroup(31101)] = 137;
            syncObjectMap[GroupDictionary.PrintGroup(39283)] = 138;
            syncObjectMap[GroupDictionary.PrintGroup(30618)] = 138;
            syncObjectMap[GroupDictionary.PrintGroup(39292)] = 139;
            syncObjectMap[GroupDictionary.PrintGroup(30039)] = 139;
            syncObjectMap[GroupDictionary.PrintGroup(39301)] = 140;
            syncObjectMap[GroupDictionary.PrintGroup(30794)] = 140;
            syncObjectMap[GroupDictionary.PrintGroup(39310)] = 141;
            // Argument 29307 was used earlier for code 13. If both calls return the same string,
            // this later assignment wins and that key reads 141. The first key of this pair, from
            // 39310, maps to 141 as well.
            syncObjectMap[GroupDictionary.PrintGroup(29307)] = 141;
            syncObjectMap[GroupDictionary.PrintGroup(39319)] = 142;
            syncObjectMap[GroupDictionary.PrintGroup(31018)] = 142;
            syncObjectMap[GroupDictionary.PrintGroup(39328)] = 143;
            syncObjectMap[GroupDictionary.PrintGroup(30467)] = 143;
            syncObjectMap[GroupDictionary.PrintGroup(39337)] = 144;
            syncObjectMap[GroupDictionary.PrintGroup(30944)] = 144;
            syncObjectMap[GroupDictionary.PrintGroup(39346)] = 145;
            syncObjectMap[GroupDictionary.PrintGroup(30861)] = 145;
            syncObjectMap[GroupDictionary.PrintGroup(39355)] = 146;
            syncObjectMap[GroupDictionary.PrintGroup(30995)] = 146;
            syncObjectMap[GroupDictionary.PrintGroup(39364)] = 147;
            syncObjectMap[GroupDictionary.PrintGroup(31074)] = 147;
            syncObjectMap[GroupDictionary.PrintGroup(39373)] = 148;
            syncObjectMap[GroupDictionary.PrintGroup(30424)] = 148;
            syncObjectMap[GroupDictionary.PrintGroup(39382)] = 149;
            syncObjectMap[GroupDictionary.PrintGroup(30815)] = 149;
            syncObjectMap[GroupDictionary.PrintGroup(39391)] = 150;
            syncObjectMap[GroupDictionary.PrintGroup(30206)] = 150;
            syncObjectMap[GroupDictionary.PrintGroup(39400)] = 151;
            syncObjectMap[GroupDictionary.PrintGroup(30177)] = 151;
            syncObjectMap[GroupDictionary.PrintGroup(39409)] = 152;
            syncObjectMap[GroupDictionary.PrintGroup(30536)] = 152;
            syncObjectMap[GroupDictionary.PrintGroup(39418)] = 153;
            syncObjectMap[GroupDictionary.PrintGroup(30771)] = 153;
            syncObjectMap[GroupDictionary.PrintGroup(39427)] = 154;
            syncObjectMap[GroupDictionary.PrintGroup(30672)] = 154;
            syncObjectMap[GroupDictionary.PrintGroup(39436)] = 155;
            syncObjectMap[GroupDictionary.PrintGroup(30319)] = 155;
            syncObjectMap[GroupDictionary.PrintGroup(39445)] = 156;
            syncObjectMap[GroupDictionary.PrintGroup(30891)] = 156;
            syncObjectMap[GroupDictionary.PrintGroup(39454)] = 157;
            syncObjectMap[GroupDictionary.PrintGroup(30846)] = 157;
            syncObjectMap[GroupDictionary.PrintGroup(39463)] = 158;
            syncObjectMap[GroupDictionary.PrintGroup(30968)] = 158;
            syncObjectMap[GroupDictionary.PrintGroup(39472)] = 159;
            syncObjectMap[GroupDictionary.PrintGroup(30388)] = 159;
            syncObjectMap[GroupDictionary.PrintGroup(39481)] = 160;
            syncObjectMap[GroupDictionary.PrintGroup(31175)] = 160;
            syncObjectMap[GroupDictionary.PrintGroup(39499)] = 161;
            syncObjectMap[GroupDictionary.PrintGroup(31133)] = 161;
            syncObjectMap[GroupDictionary.PrintGroup(39508)] = 162;
            syncObjectMap[GroupDictionary.PrintGroup(31199)] = 162;
            syncObjectMap[GroupDictionary.PrintGroup(39517)] = 163;
            syncObjectMap[GroupDictionary.PrintGroup(31156)] = 163;
            syncObjectMap[GroupDictionary.PrintGroup(39526)] = 164;
            syncObjectMap[GroupDictionary.PrintGroup(31188)] = 164;
            syncObjectMap[GroupDictionary.PrintGroup(39535)] = 165;
            syncObjectMap[GroupDictionary.PrintGroup(30613)] = 165;
            syncObjectMap[GroupDictionary.PrintGroup(39544)] = 166;
            syncObjectMap[GroupDictionary.PrintGroup(31212)] = 166;
            syncObjectMap[GroupDictionary.PrintGroup(39553)] = 167;
            syncObjectMap[GroupDictionary.PrintGroup(31284)] = 167;
            syncObjectMap[GroupDictionary.PrintGroup(39562)] = 168;
            syncObjectMap[GroupDictionary.PrintGroup(31229)] = 168;
            syncObjectMap[GroupDictionary.PrintGroup(39571)] = 169;
            syncObjectMap[GroupDictionary.PrintGroup(31242)] = 169;
            syncObjectMap[GroupDictionary.PrintGroup(39580)] = 170;
            syncObjectMap[GroupDictionary.PrintGroup(31265)] = 170;
            syncObjectMap[GroupDictionary.PrintGroup(39589)] = 171;
            syncObjectMap[GroupDictionary.PrintGroup(31352)] = 171;
            syncObjectMap[GroupDictionary.PrintGroup(39598)] = 172;
            syncObjectMap[GroupDictionary.PrintGroup(31297)] = 172;
            syncObjectMap[GroupDictionary.PrintGroup(39607)] = 173;
            syncObjectMap[GroupDictionary.PrintGroup(31310)] = 173;
            syncObjectMap[GroupDictionary.PrintGroup(39616)] = 174;
            syncObjectMap[GroupDictionary.PrintGroup(31333)] = 174;
            syncObjectMap[GroupDictionary.PrintGroup(39625)] = 175;
            syncObjectMap[GroupDictionary.PrintGroup(30839)] = 175;
            syncObjectMap[GroupDictionary.PrintGroup(39634)] = 176;
            syncObjectMap[GroupDictionary.PrintGroup(31365)] = 176;
            syncObjectMap[GroupDictionary.PrintGroup(39643)] = 177;
            syncObjectMap[GroupDictionary.PrintGroup(31433)] = 177;
            syncObjectMap[GroupDictionary.PrintGroup(39652)] = 178;
            syncObjectMap[GroupDictionary.PrintGroup(31378)] = 178;
            syncObjectMap[GroupDictionary.PrintGroup(39661)] = 179;
            syncObjectMap[GroupDictionary.PrintGroup(31391)] = 179;
            syncObjectMap[GroupDictionary.PrintGroup(39670)] = 180;
            syncObjectMap[GroupDictionary.PrintGroup(31446)] = 180;
            syncObjectMap[GroupDictionary.PrintGroup(39679)] = 181;
            syncObjectMap[GroupDictionary.PrintGroup(31414)] = 181;
            syncObjectMap[GroupDictionary.PrintGroup(39688)] = 182;
            syncObjectMap[GroupDictionary.PrintGroup(31057)] = 182;
            syncObjectMap[GroupDictionary.PrintGroup(39697)] = 183;
            syncObjectMap[GroupDictionary.PrintGroup(30654)] = 183;
            syncObjectMap[GroupDictionary.PrintGroup(39706)] = 184;
            syncObjectMap[GroupDictionary.PrintGroup(31527)] = 184;
            syncObjectMap[GroupDictionary.PrintGroup(39715)] = 185;
            syncObjectMap[GroupDictionary.PrintGroup(31472)] = 185;
            syncObjectMap[GroupDictionary.PrintGroup(39724)] = 186;
            syncObjectMap[GroupDictionary.PrintGroup(31485)] = 186;
            syncObjectMap[GroupDictionary.PrintGroup(39733)] = 187;
            syncObjectMap[GroupDictionary.PrintGroup(31508)] = 187;
            syncObjectMap[GroupDictionary.PrintGroup(39742)] = 188;
            syncObjectMap[GroupDictionary.PrintGroup(31540)] = 188;
            syncObjectMap[GroupDictionary.PrintGroup(39751)] = 189;
            syncObjectMap[GroupDictionary.PrintGroup(30880)] = 189;
            syncObjectMap[GroupDictionary.PrintGroup(39760)] = 190;
            syncObjectMap[GroupDictionary.PrintGroup(30750)] = 190;
            syncObjectMap[GroupDictionary.PrintGroup(39769)] = 191;
            syncObjectMap[GroupDictionary.PrintGroup(31640)] = 191;
            syncObjectMap[GroupDictionary.PrintGroup(39778)] = 192;
            syncObjectMap[GroupDictionary.PrintGroup(31585)] = 192;
            syncObjectMap[GroupDictionary.PrintGroup(39787)] = 193;
            syncObjectMap[GroupDictionary.PrintGroup(31598)] = 193;
            syncObjectMap[GroupDictionary.PrintGroup(39796)] = 194;
            syncObjectMap[GroupDictionary.PrintGroup(31664)] = 194;
            syncObjectMap[GroupDictionary.PrintGroup(39805)] = 195;
            syncObjectMap[GroupDictionary.PrintGroup(31621)] = 195;
            syncObjectMap[GroupDictionary.PrintGroup(39814)] = 196;
            syncObjectMap[GroupDictionary.PrintGroup(31653)] = 196;
            syncObjectMap[GroupDictionary.PrintGroup(39823)] = 197;
            syncObjectMap[GroupDictionary.PrintGroup(30697)] = 197;
            syncObjectMap[GroupDictionary.PrintGroup(39832)] = 198;
            syncObjectMap[GroupDictionary.PrintGroup(31677)] = 198;
            syncObjectMap[GroupDictionary.PrintGroup(39841)] = 199;
            syncObjectMap[GroupDictionary.PrintGroup(31749)] = 199;
            syncObjectMap[GroupDictionary.PrintGroup(39850)] = 200;
            syncObjectMap[GroupDictionary.PrintGroup(31694)] = 200;
            syncObjectMap[GroupDictionary.PrintGroup(39859)] = 201;
            syncObjectMap[GroupDictionary.PrintGroup(31707)] = 201;
            syncObjectMap[GroupDictionary.PrintGroup(39868)] = 202;
            syncObjectMap[GroupDictionary.PrintGroup(31730)] = 202;
            syncObjectMap[GroupDictionary.PrintGroup(39877)] = 203;
            syncObjectMap[GroupDictionary.PrintGroup(31817)] = 203;
            syncObjectMap[GroupDictionary.PrintGroup(39886)] = 204;
            syncObjectMap[GroupDictionary.PrintGroup(31762)] = 204;
            syncObjectMap[GroupDictionary.PrintGroup(39895)] = 205;
            syncObjectMap[GroupDictionary.PrintGroup(31775)] = 205;
            syncObjectMap[GroupDictionary.PrintGroup(39904)] = 206;
            syncObjectMap[GroupDictionary.PrintGroup(31798)] = 206;
            // Code 207 has a single key, while the lines around it are pairs. Only one string
            // looks up 207.
            syncObjectMap[GroupDictionary.PrintGroup(31050)] = 207;
            // Code 208 resumes the paired layout, which continues through code 221.
            syncObjectMap[GroupDictionary.PrintGroup(39913)] = 208;
            syncObjectMap[GroupDictionary.PrintGroup(31830)] = 208;
            syncObjectMap[GroupDictionary.PrintGroup(39922)] = 209;
            syncObjectMap[GroupDictionary.PrintGroup(31898)] = 209;
            syncObjectMap[GroupDictionary.PrintGroup(39931)] = 210;
            syncObjectMap[GroupDictionary.PrintGroup(31843)] = 210;
            syncObjectMap[GroupDictionary.PrintGroup(39940)] = 211;
            syncObjectMap[GroupDictionary.PrintGroup(31856)] = 211;
            syncObjectMap[GroupDictionary.PrintGroup(39949)] = 212;
            syncObjectMap[GroupDictionary.PrintGroup(31911)] = 212;
            syncObjectMap[GroupDictionary.PrintGroup(39958)] = 213;
            syncObjectMap[GroupDictionary.PrintGroup(31879)] = 213;
            syncObjectMap[GroupDictionary.PrintGroup(39967)] = 214;
            syncObjectMap[GroupDictionary.PrintGroup(30912)] = 214;
            syncObjectMap[GroupDictionary.PrintGroup(39976)] = 215;
            syncObjectMap[GroupDictionary.PrintGroup(30732)] = 215;
            syncObjectMap[GroupDictionary.PrintGroup(39985)] = 216;
            syncObjectMap[GroupDictionary.PrintGroup(31992)] = 216;
            syncObjectMap[GroupDictionary.PrintGroup(39994)] = 217;
            syncObjectMap[GroupDictionary.PrintGroup(31937)] = 217;
            syncObjectMap[GroupDictionary.PrintGroup(40003)] = 218;
            syncObjectMap[GroupDictionary.PrintGroup(31950)] = 218;
            syncObjectMap[GroupDictionary.PrintGroup(40012)] = 219;
            syncObjectMap[GroupDictionary.PrintGroup(31973)] = 219;
            syncObjectMap[GroupDictionary.PrintGroup(40021)] = 220;
            syncObjectMap[GroupDictionary.PrintGroup(32005)] = 220;
            syncObjectMap[GroupDictionary.PrintGroup(40030)] = 221;
            // Second key for code 221, closing the last run of pairs. From 129 to 221 every code
            // has two keys except 207.
            syncObjectMap[GroupDictionary.PrintGroup(30957)] = 221;
            // Code 222 is the highest number stored and has only one key. Nothing is removed from
            // the map after this line, so each key written above keeps the number from its last
            // assignment.
            syncObjectMap[GroupDictionary.PrintGroup(32018)] = 222;
        }
    }
}
