/*
 * Builds the static lookup table lastCancel, mapping the strings that ServerEventArgs.ShowConfig
 * returns for fixed integer arguments to integer codes from 0 to 222. TestDisk points the field at
 * a fresh Dictionary and then fills it one indexer assignment per line, so when a key comes up
 * again the later assignment wins. Most codes get two keys: one built from an argument between
 * 38444 and 40030, and one mostly from 29100 to 32037. Some codes get a single key, and no line
 * assigns 128. The table exists only after TestDisk has run, and each run repeats every ShowConfig
 * call and drops the previous dictionary.
 */
namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;

    internal partial class MenuEditor : ToolbarProvider
    {
        /// <summary>
        /// TestDisk takes no arguments and returns nothing. Its whole result is the new contents of
        /// the static field lastCancel, so any lookup in that field depends on this method having
        /// run first. Because the method and field are static, every MenuEditor instance shares one
        /// table rather than each keeping its own. Calling it again is allowed: it rebuilds the
        /// table from scratch, making one ShowConfig call and one insertion per line below each
        /// time.
        /// </summary>
        static void TestDisk()
        {
            // The field points at the new, empty dictionary before any entry is added, so while
            // the statements below run it holds only the entries made so far. A read of lastCancel
            // during that window would miss later keys. Code that kept a reference to the
            // dictionary from an earlier run keeps that older object, since only the field is
            // reassigned. The default string comparer is ordinal and case-sensitive, so keys match
            // only when ShowConfig yields exactly the same characters.
            lastCancel = new Dictionary<string, int>();

            #region ChecksumPreview

            // Code 0 gets a single key here. From code 1 onward the usual layout is two
            // consecutive lines per code: first the key from the higher argument, then the key
            // from the lower one. Every line uses the indexer setter rather than Add, so a
            // repeated key replaces its value instead of throwing ArgumentException. If ShowConfig
            // returned null for any argument, the setter would throw ArgumentNullException and
            // leave the table partly filled.
            lastCancel[ServerEventArgs.ShowConfig(29100)] = 0;
            // The pairing starts here: the strings from 38444 and from 29111 both map to 1, so a
            // lookup with either gives the same code. In this first stretch the higher arguments
            // rise mostly by 5 per code (38444, 38449, 38454), with some steps of 9, such as 38454
            // to 38463.
            lastCancel[ServerEventArgs.ShowConfig(38444)] = 1;
            lastCancel[ServerEventArgs.ShowConfig(29111)] = 1;
            lastCancel[ServerEventArgs.ShowConfig(38449)] = 2;
            lastCancel[ServerEventArgs.ShowConfig(29124)] = 2;
            lastCancel[ServerEventArgs.ShowConfig(38454)] = 3;
            lastCancel[ServerEventArgs.ShowConfig(29141)] = 3;
            lastCancel[ServerEventArgs.ShowConfig(38463)] = 4;
            lastCancel[ServerEventArgs.ShowConfig(29162)] = 4;
            lastCancel[ServerEventArgs.ShowConfig(38468)] = 5;
            lastCancel[ServerEventArgs.ShowConfig(29175)] = 5;
            lastCancel[ServerEventArgs.ShowConfig(38473)] = 6;
            lastCancel[ServerEventArgs.ShowConfig(29190)] = 6;
            lastCancel[ServerEventArgs.ShowConfig(38478)] = 7;
            // Among the lower arguments, 29991 is out of ascending order, sitting between 29190
            // and 29230. Line order has no effect on what a lookup returns, except where two lines
            // write the same key; then the later line decides.
            lastCancel[ServerEventArgs.ShowConfig(29991)] = 7;
            lastCancel[ServerEventArgs.ShowConfig(38487)] = 8;
            lastCancel[ServerEventArgs.ShowConfig(29230)] = 8;
            lastCancel[ServerEventArgs.ShowConfig(38496)] = 9;
            lastCancel[ServerEventArgs.ShowConfig(29249)] = 9;
            // From 38505 the higher arguments rise mostly by 7 per code (38505, 38512, 38519). A
            // few steps differ, for example 38547 to 38556 and 38640 to 38645.
            lastCancel[ServerEventArgs.ShowConfig(38505)] = 10;
            lastCancel[ServerEventArgs.ShowConfig(29270)] = 10;
            lastCancel[ServerEventArgs.ShowConfig(38512)] = 11;
            lastCancel[ServerEventArgs.ShowConfig(29287)] = 11;
            lastCancel[ServerEventArgs.ShowConfig(38519)] = 12;
            lastCancel[ServerEventArgs.ShowConfig(29296)] = 12;
            lastCancel[ServerEventArgs.ShowConfig(38526)] = 13;
            // Worked case of a repeated argument: 29307 is assigned 13 here and assigned again
            // with 141 further down. Once the method finishes, a lookup of the string from
            // ShowConfig(29307) returns 141, not 13, as long as ShowConfig gives equal strings for
            // equal arguments. Code 13 then stays reachable only through the key from 38526.
            lastCancel[ServerEventArgs.ShowConfig(29307)] = 13;
            lastCancel[ServerEventArgs.ShowConfig(38533)] = 14;
            lastCancel[ServerEventArgs.ShowConfig(29320)] = 14;
            lastCancel[ServerEventArgs.ShowConfig(38540)] = 15;
            lastCancel[ServerEventArgs.ShowConfig(29333)] = 15;
            lastCancel[ServerEventArgs.ShowConfig(38547)] = 16;
            lastCancel[ServerEventArgs.ShowConfig(29344)] = 16;
            lastCancel[ServerEventArgs.ShowConfig(38556)] = 17;
            lastCancel[ServerEventArgs.ShowConfig(29353)] = 17;
            lastCancel[ServerEventArgs.ShowConfig(38563)] = 18;
            lastCancel[ServerEventArgs.ShowConfig(29360)] = 18;
            lastCancel[ServerEventArgs.ShowConfig(38570)] = 19;
            lastCancel[ServerEventArgs.ShowConfig(29367)] = 19;
            lastCancel[ServerEventArgs.ShowConfig(38577)] = 20;
            lastCancel[ServerEventArgs.ShowConfig(29378)] = 20;
            lastCancel[ServerEventArgs.ShowConfig(38584)] = 21;
            lastCancel[ServerEventArgs.ShowConfig(29387)] = 21;
            lastCancel[ServerEventArgs.ShowConfig(38591)] = 22;
            lastCancel[ServerEventArgs.ShowConfig(29396)] = 22;
            lastCancel[ServerEventArgs.ShowConfig(38598)] = 23;
            lastCancel[ServerEventArgs.ShowConfig(29403)] = 23;
            lastCancel[ServerEventArgs.ShowConfig(38605)] = 24;
            lastCancel[ServerEventArgs.ShowConfig(29414)] = 24;
            lastCancel[ServerEventArgs.ShowConfig(38612)] = 25;
            lastCancel[ServerEventArgs.ShowConfig(29425)] = 25;
            lastCancel[ServerEventArgs.ShowConfig(38619)] = 26;
            lastCancel[ServerEventArgs.ShowConfig(29434)] = 26;
            lastCancel[ServerEventArgs.ShowConfig(38626)] = 27;
            lastCancel[ServerEventArgs.ShowConfig(29445)] = 27;
            lastCancel[ServerEventArgs.ShowConfig(38633)] = 28;
            lastCancel[ServerEventArgs.ShowConfig(29464)] = 28;
            lastCancel[ServerEventArgs.ShowConfig(38640)] = 29;
            lastCancel[ServerEventArgs.ShowConfig(29473)] = 29;
            lastCancel[ServerEventArgs.ShowConfig(38645)] = 30;
            lastCancel[ServerEventArgs.ShowConfig(29484)] = 30;
            lastCancel[ServerEventArgs.ShowConfig(38650)] = 31;
            lastCancel[ServerEventArgs.ShowConfig(29499)] = 31;
            lastCancel[ServerEventArgs.ShowConfig(38655)] = 32;
            lastCancel[ServerEventArgs.ShowConfig(29516)] = 32;
            lastCancel[ServerEventArgs.ShowConfig(38660)] = 33;
            // From 29521 the lower arguments rise by exactly 3 per code up to 29599, while the
            // higher ones keep stepping mostly by 7. Worked check: (29599 − 29521) / 3 = 26 steps,
            // so this regular stretch covers codes 33 to 59.
            lastCancel[ServerEventArgs.ShowConfig(29521)] = 33;
            lastCancel[ServerEventArgs.ShowConfig(38667)] = 34;
            lastCancel[ServerEventArgs.ShowConfig(29524)] = 34;
            lastCancel[ServerEventArgs.ShowConfig(38674)] = 35;
            lastCancel[ServerEventArgs.ShowConfig(29527)] = 35;
            lastCancel[ServerEventArgs.ShowConfig(38681)] = 36;
            lastCancel[ServerEventArgs.ShowConfig(29530)] = 36;
            lastCancel[ServerEventArgs.ShowConfig(38688)] = 37;
            lastCancel[ServerEventArgs.ShowConfig(29533)] = 37;
            lastCancel[ServerEventArgs.ShowConfig(38695)] = 38;
            lastCancel[ServerEventArgs.ShowConfig(29536)] = 38;
            lastCancel[ServerEventArgs.ShowConfig(38702)] = 39;
            lastCancel[ServerEventArgs.ShowConfig(29539)] = 39;
            lastCancel[ServerEventArgs.ShowConfig(38709)] = 40;
            lastCancel[ServerEventArgs.ShowConfig(29542)] = 40;
            lastCancel[ServerEventArgs.ShowConfig(38716)] = 41;
            lastCancel[ServerEventArgs.ShowConfig(29545)] = 41;
            lastCancel[ServerEventArgs.ShowConfig(38723)] = 42;
            lastCancel[ServerEventArgs.ShowConfig(29548)] = 42;
            lastCancel[ServerEventArgs.ShowConfig(38730)] = 43;
            lastCancel[ServerEventArgs.ShowConfig(29551)] = 43;
            lastCancel[ServerEventArgs.ShowConfig(38737)] = 44;
            lastCancel[ServerEventArgs.ShowConfig(29554)] = 44;
            lastCancel[ServerEventArgs.ShowConfig(38744)] = 45;
            lastCancel[ServerEventArgs.ShowConfig(29557)] = 45;
            lastCancel[ServerEventArgs.ShowConfig(38751)] = 46;
            lastCancel[ServerEventArgs.ShowConfig(29560)] = 46;
            lastCancel[ServerEventArgs.ShowConfig(38758)] = 47;
            lastCancel[ServerEventArgs.ShowConfig(29563)] = 47;
            lastCancel[ServerEventArgs.ShowConfig(38765)] = 48;
            lastCancel[ServerEventArgs.ShowConfig(29566)] = 48;
            lastCancel[ServerEventArgs.ShowConfig(38772)] = 49;
            lastCancel[ServerEventArgs.ShowConfig(29569)] = 49;
            lastCancel[ServerEventArgs.ShowConfig(38779)] = 50;
            lastCancel[ServerEventArgs.ShowConfig(29572)] = 50;
            lastCancel[ServerEventArgs.ShowConfig(38786)] = 51;
            lastCancel[ServerEventArgs.ShowConfig(29575)] = 51;
            lastCancel[ServerEventArgs.ShowConfig(38793)] = 52;
            lastCancel[ServerEventArgs.ShowConfig(29578)] = 52;
            lastCancel[ServerEventArgs.ShowConfig(38800)] = 53;
            lastCancel[ServerEventArgs.ShowConfig(29581)] = 53;
            lastCancel[ServerEventArgs.ShowConfig(38807)] = 54;
            lastCancel[ServerEventArgs.ShowConfig(29584)] = 54;
            lastCancel[ServerEventArgs.ShowConfig(38814)] = 55;
            lastCancel[ServerEventArgs.ShowConfig(29587)] = 55;
            lastCancel[ServerEventArgs.ShowConfig(38821)] = 56;
            lastCancel[ServerEventArgs.ShowConfig(29590)] = 56;
            lastCancel[ServerEventArgs.ShowConfig(38828)] = 57;
            lastCancel[ServerEventArgs.ShowConfig(29593)] = 57;
            lastCancel[ServerEventArgs.ShowConfig(38835)] = 58;
            lastCancel[ServerEventArgs.ShowConfig(29596)] = 58;
            lastCancel[ServerEventArgs.ShowConfig(38842)] = 59;
            lastCancel[ServerEventArgs.ShowConfig(29599)] = 59;
            lastCancel[ServerEventArgs.ShowConfig(38849)] = 60;
            // 29622 ends the step-3 run. Codes 60 to 63 take irregular lower arguments (29622,
            // 29641, 29666, 29689), and code 64 uses 30413. From code 65 the step of 3 returns
            // with 29729 and reaches 29807 at code 91, since (29807 − 29729) / 3 = 26.
            lastCancel[ServerEventArgs.ShowConfig(29622)] = 60;
            lastCancel[ServerEventArgs.ShowConfig(38856)] = 61;
            lastCancel[ServerEventArgs.ShowConfig(29641)] = 61;
            lastCancel[ServerEventArgs.ShowConfig(38863)] = 62;
            lastCancel[ServerEventArgs.ShowConfig(29666)] = 62;
            lastCancel[ServerEventArgs.ShowConfig(38870)] = 63;
            lastCancel[ServerEventArgs.ShowConfig(29689)] = 63;
            lastCancel[ServerEventArgs.ShowConfig(38877)] = 64;
            lastCancel[ServerEventArgs.ShowConfig(30413)] = 64;
            lastCancel[ServerEventArgs.ShowConfig(38884)] = 65;
            lastCancel[ServerEventArgs.ShowConfig(29729)] = 65;
            lastCancel[ServerEventArgs.ShowConfig(38891)] = 66;
            lastCancel[ServerEventArgs.ShowConfig(29732)] = 66;
            lastCancel[ServerEventArgs.ShowConfig(38898)] = 67;
            lastCancel[ServerEventArgs.ShowConfig(29735)] = 67;
            lastCancel[ServerEventArgs.ShowConfig(38905)] = 68;
            lastCancel[ServerEventArgs.ShowConfig(29738)] = 68;
            lastCancel[ServerEventArgs.ShowConfig(38912)] = 69;
            lastCancel[ServerEventArgs.ShowConfig(29741)] = 69;
            lastCancel[ServerEventArgs.ShowConfig(38919)] = 70;
            lastCancel[ServerEventArgs.ShowConfig(29744)] = 70;
            lastCancel[ServerEventArgs.ShowConfig(38926)] = 71;
            lastCancel[ServerEventArgs.ShowConfig(29747)] = 71;
            lastCancel[ServerEventArgs.ShowConfig(38933)] = 72;
            lastCancel[ServerEventArgs.ShowConfig(29750)] = 72;
            lastCancel[ServerEventArgs.ShowConfig(38940)] = 73;
            lastCancel[ServerEventArgs.ShowConfig(29753)] = 73;
            lastCancel[ServerEventArgs.ShowConfig(38947)] = 74;
            lastCancel[ServerEventArgs.ShowConfig(29756)] = 74;
            lastCancel[ServerEventArgs.ShowConfig(38954)] = 75;
            lastCancel[ServerEventArgs.ShowConfig(29759)] = 75;
            lastCancel[ServerEventArgs.ShowConfig(38961)] = 76;
            lastCancel[ServerEventArgs.ShowConfig(29762)] = 76;
            lastCancel[ServerEventArgs.ShowConfig(38968)] = 77;
            lastCancel[ServerEventArgs.ShowConfig(29765)] = 77;
            lastCancel[ServerEventArgs.ShowConfig(38975)] = 78;
            lastCancel[ServerEventArgs.ShowConfig(29768)] = 78;
            lastCancel[ServerEventArgs.ShowConfig(38982)] = 79;
            lastCancel[ServerEventArgs.ShowConfig(29771)] = 79;
            lastCancel[ServerEventArgs.ShowConfig(38989)] = 80;
            lastCancel[ServerEventArgs.ShowConfig(29774)] = 80;
            lastCancel[ServerEventArgs.ShowConfig(38998)] = 81;
            lastCancel[ServerEventArgs.ShowConfig(29777)] = 81;
            lastCancel[ServerEventArgs.ShowConfig(39005)] = 82;
            lastCancel[ServerEventArgs.ShowConfig(29780)] = 82;
            lastCancel[ServerEventArgs.ShowConfig(39014)] = 83;
            lastCancel[ServerEventArgs.ShowConfig(29783)] = 83;
            lastCancel[ServerEventArgs.ShowConfig(39021)] = 84;
            lastCancel[ServerEventArgs.ShowConfig(29786)] = 84;
            lastCancel[ServerEventArgs.ShowConfig(39028)] = 85;
            lastCancel[ServerEventArgs.ShowConfig(29789)] = 85;
            lastCancel[ServerEventArgs.ShowConfig(39035)] = 86;
            lastCancel[ServerEventArgs.ShowConfig(29792)] = 86;
            lastCancel[ServerEventArgs.ShowConfig(39042)] = 87;
            lastCancel[ServerEventArgs.ShowConfig(29795)] = 87;
            lastCancel[ServerEventArgs.ShowConfig(39049)] = 88;
            lastCancel[ServerEventArgs.ShowConfig(29798)] = 88;
            lastCancel[ServerEventArgs.ShowConfig(39056)] = 89;
            lastCancel[ServerEventArgs.ShowConfig(29801)] = 89;
            lastCancel[ServerEventArgs.ShowConfig(39063)] = 90;
            lastCancel[ServerEventArgs.ShowConfig(29804)] = 90;
            lastCancel[ServerEventArgs.ShowConfig(39070)] = 91;
            lastCancel[ServerEventArgs.ShowConfig(29807)] = 91;
            lastCancel[ServerEventArgs.ShowConfig(39077)] = 92;
            // Codes 92 to 94 again take irregular lower arguments (29826, 29833, 29854). After
            // them comes the block around code 95, where the regular two-keys-per-code layout
            // breaks.
            lastCancel[ServerEventArgs.ShowConfig(29826)] = 92;
            lastCancel[ServerEventArgs.ShowConfig(39084)] = 93;
            lastCancel[ServerEventArgs.ShowConfig(29833)] = 93;
            lastCancel[ServerEventArgs.ShowConfig(39091)] = 94;
            lastCancel[ServerEventArgs.ShowConfig(29854)] = 94;
            // Code 95 gets only this key, with no higher-argument partner. The same argument,
            // 30225, is written again for 97, 109, 111, 112, 117 and finally 125, so its entry
            // ends at 125. With the same assumption about ShowConfig, codes 95, 111, 112 and 117
            // have no key left in the finished table.
            lastCancel[ServerEventArgs.ShowConfig(30225)] = 95;
            lastCancel[ServerEventArgs.ShowConfig(39100)] = 96;
            // 36199 lies outside the 29100 to 32037 span used by the other lower arguments. The
            // pair still maps both its string and the one from 39100 to 96.
            lastCancel[ServerEventArgs.ShowConfig(36199)] = 96;
            lastCancel[ServerEventArgs.ShowConfig(39107)] = 97;
            // Second write to the 30225 key: its value goes from 95 to 97. The key from 39107 on
            // the line above also gives 97, so code 97 keeps a key of its own after later lines
            // overwrite this one.
            lastCancel[ServerEventArgs.ShowConfig(30225)] = 97;
            lastCancel[ServerEventArgs.ShowConfig(39114)] = 98;
            lastCancel[ServerEventArgs.ShowConfig(30238)] = 98;
            lastCancel[ServerEventArgs.ShowConfig(39121)] = 99;
            lastCancel[ServerEventArgs.ShowConfig(29946)] = 99;
            lastCancel[ServerEventArgs.ShowConfig(39128)] = 100;
            lastCancel[ServerEventArgs.ShowConfig(30267)] = 100;
            lastCancel[ServerEventArgs.ShowConfig(39135)] = 101;
            lastCancel[ServerEventArgs.ShowConfig(30348)] = 101;
            lastCancel[ServerEventArgs.ShowConfig(39142)] = 102;
            lastCancel[ServerEventArgs.ShowConfig(30145)] = 102;
            lastCancel[ServerEventArgs.ShowConfig(39151)] = 103;
            lastCancel[ServerEventArgs.ShowConfig(30158)] = 103;
            lastCancel[ServerEventArgs.ShowConfig(39158)] = 104;
            lastCancel[ServerEventArgs.ShowConfig(30435)] = 104;
            lastCancel[ServerEventArgs.ShowConfig(39167)] = 105;
            lastCancel[ServerEventArgs.ShowConfig(30365)] = 105;
            lastCancel[ServerEventArgs.ShowConfig(39174)] = 106;
            lastCancel[ServerEventArgs.ShowConfig(31459)] = 106;
            lastCancel[ServerEventArgs.ShowConfig(39181)] = 107;
            lastCancel[ServerEventArgs.ShowConfig(30066)] = 107;
            lastCancel[ServerEventArgs.ShowConfig(39188)] = 108;
            lastCancel[ServerEventArgs.ShowConfig(30667)] = 108;
            lastCancel[ServerEventArgs.ShowConfig(39195)] = 109;
            // Third write to the 30225 key, now 109. The key from 39195 just above keeps 109
            // reachable after the overwrites that follow.
            lastCancel[ServerEventArgs.ShowConfig(30225)] = 109;
            // From here to code 127 each code has a single key from the lower range, with no
            // higher-argument partner. The higher run stops at 39195 for code 109 and resumes at
            // 39202 for code 129.
            lastCancel[ServerEventArgs.ShowConfig(31572)] = 110;
            lastCancel[ServerEventArgs.ShowConfig(30225)] = 111;
            lastCancel[ServerEventArgs.ShowConfig(30225)] = 112;
            lastCancel[ServerEventArgs.ShowConfig(29710)] = 113;
            lastCancel[ServerEventArgs.ShowConfig(29209)] = 114;
            lastCancel[ServerEventArgs.ShowConfig(30014)] = 115;
            lastCancel[ServerEventArgs.ShowConfig(30292)] = 116;
            // Sixth write to the 30225 key: 117 replaces 112. Code 117 has no other key, so it
            // survives only until the final write below.
            lastCancel[ServerEventArgs.ShowConfig(30225)] = 117;
            lastCancel[ServerEventArgs.ShowConfig(30132)] = 118;
            lastCancel[ServerEventArgs.ShowConfig(30600)] = 119;
            lastCancel[ServerEventArgs.ShowConfig(30456)] = 120;
            lastCancel[ServerEventArgs.ShowConfig(30820)] = 121;
            lastCancel[ServerEventArgs.ShowConfig(31924)] = 122;
            lastCancel[ServerEventArgs.ShowConfig(30093)] = 123;
            lastCancel[ServerEventArgs.ShowConfig(30745)] = 124;
            // Last write to the 30225 key. Its seven assignments go 95, 97, 109, 111, 112, 117,
            // 125, so the finished table maps the string from 30225 to 125.
            lastCancel[ServerEventArgs.ShowConfig(30225)] = 125;
            lastCancel[ServerEventArgs.ShowConfig(32037)] = 126;
            // 127 closes the single-key run. No line assigns 128, so no key in the table yields
            // 128, and the next code written is 129.
            lastCancel[ServerEventArgs.ShowConfig(31553)] = 127;
            // Pairs resume here. After 39202 the higher arguments switch to a step of 9 (39211,
            // 39220, 39229), while their lower partners have no regular step from here on.
            lastCancel[ServerEventArgs.ShowConfig(39202)] = 129;
            lastCancel[ServerEventArgs.ShowConfig(29875)] = 129;
            lastCancel[ServerEventArgs.ShowConfig(39211)] = 130;
            lastCancel[ServerEventArgs.ShowConfig(29896)] = 130;
            lastCancel[ServerEventArgs.ShowConfig(39220)] = 131;
            lastCancel[ServerEventArgs.ShowConfig(29905)] = 131;
            lastCancel[ServerEventArgs.ShowConfig(39229)] = 132;
            lastCancel[ServerEventArgs.ShowConfig(29974)] = 132;
            lastCancel[ServerEventArgs.ShowConfig(39238)] = 133;
            lastCancel[ServerEventArgs.ShowConfig(29939)] = 133;
            lastCancel[ServerEventArgs.ShowConfig(39247)] = 134;
            lastCancel[ServerEventArgs.ShowConfig(30925)] = 134;
            lastCancel[ServerEventArgs.ShowConfig(39256)] = 135;
            lastCancel[ServerEventArgs.ShowConfig(29959)] = 135;
            lastCancel[ServerEventArgs.ShowConfig(39265)] = 136;
            lastCancel[ServerEventArgs.ShowConfig(30510)] = 136;
            lastCancel[ServerEventArgs.ShowConfig(39274)] = 137;
            lastCancel[ServerEventArgs.ShowConfig(31101)] = 137;
            lastCancel[ServerEventArgs.ShowConfig(39283)] = 138;
            lastCancel[ServerEventArgs.ShowConfig(30618)] = 138;
            lastCancel[ServerEventArgs.ShowConfig(39292)] = 139;
            lastCancel[ServerEventArgs.ShowConfig(30039)] = 139;
            lastCancel[ServerEventArgs.ShowConfig(39301)] = 140;
            lastCancel[ServerEventArgs.ShowConfig(30794)] = 140;
            lastCancel[ServerEventArgs.ShowConfig(39310)] = 141;
            // Second write to 29307: the 13 set earlier is replaced with 141. Code 141 is
            // reachable through both this key and the one from 39310, while code 13 keeps only its
            // 38526 key.
            lastCancel[ServerEventArgs.ShowConfig(29307)] = 141;
            lastCancel[ServerEventArgs.ShowConfig(39319)] = 142;
            lastCancel[ServerEventArgs.ShowConfig(31018)] = 142;
            lastCancel[ServerEventArgs.ShowConfig(39328)] = 143;
            lastCancel[ServerEventArgs.ShowConfig(30467)] = 143;
            lastCancel[ServerEventArgs.ShowConfig(39337)] = 144;
            lastCancel[ServerEventArgs.ShowConfig(30944)] = 144;
            lastCancel[ServerEventArgs.ShowConfig(39346)] = 145;
            lastCancel[ServerEventArgs.ShowConfig(30861)] = 145;
            lastCancel[ServerEventArgs.ShowConfig(39355)] = 146;
            lastCancel[ServerEventArgs.ShowConfig(30995)] = 146;
            lastCancel[ServerEventArgs.ShowConfig(39364)] = 147;
            lastCancel[ServerEventArgs.ShowConfig(31074)] = 147;
            lastCancel[ServerEventArgs.ShowConfig(39373)] = 148;
            lastCancel[ServerEventArgs.ShowConfig(30424)] = 148;
            lastCancel[ServerEventArgs.ShowConfig(39382)] = 149;
            lastCancel[ServerEventArgs.ShowConfig(30815)] = 149;
            lastCancel[ServerEventArgs.ShowConfig(39391)] = 150;
            lastCancel[ServerEventArgs.ShowConfig(30206)] = 150;
            lastCancel[ServerEventArgs.ShowConfig(39400)] = 151;
            lastCancel[ServerEventArgs.ShowConfig(30177)] = 151;
            lastCancel[ServerEventArgs.ShowConfig(39409)] = 152;
            lastCancel[ServerEventArgs.ShowConfig(30536)] = 152;
            lastCancel[ServerEventArgs.ShowConfig(39418)] = 153;
            lastCancel[ServerEventArgs.ShowConfig(30771)] = 153;
            lastCancel[ServerEventArgs.ShowConfig(39427)] = 154;
            lastCancel[ServerEventArgs.ShowConfig(30672)] = 154;
            lastCancel[ServerEventArgs.ShowConfig(39436)] = 155;
            lastCancel[ServerEventArgs.ShowConfig(30319)] = 155;
            lastCancel[ServerEventArgs.ShowConfig(39445)] = 156;
            lastCancel[ServerEventArgs.ShowConfig(30891)] = 156;
            lastCancel[ServerEventArgs.ShowConfig(39454)] = 157;
            lastCancel[ServerEventArgs.ShowConfig(30846)] = 157;
            lastCancel[ServerEventArgs.ShowConfig(39463)] = 158;
            lastCancel[ServerEventArgs.ShowConfig(30968)] = 158;
            lastCancel[ServerEventArgs.ShowConfig(39472)] = 159;
            lastCancel[ServerEventArgs.ShowConfig(30388)] = 159;
            lastCancel[ServerEventArgs.ShowConfig(39481)] = 160;
            lastCancel[ServerEventArgs.ShowConfig(31175)] = 160;
            // Between codes 160 and 161 the higher argument goes from 39481 to 39499, a step of 18
            // rather than 9. After that the step of 9 continues.
            lastCancel[ServerEventArgs.ShowConfig(39499)] = 161;
            lastCancel[ServerEventArgs.ShowConfig(31133)] = 161;
            lastCancel[ServerEventArgs.ShowConfig(39508)] = 162;
            lastCancel[ServerEventArgs.ShowConfig(31199)] = 162;
            lastCancel[ServerEventArgs.ShowConfig(39517)] = 163;
            lastCancel[ServerEventArgs.ShowConfig(31156)] = 163;
            lastCancel[ServerEventArgs.ShowConfig(39526)] = 164;
            lastCancel[ServerEventArgs.ShowConfig(31188)] = 164;
            lastCancel[ServerEventArgs.ShowConfig(39535)] = 165;
            lastCancel[ServerEventArgs.ShowConfig(30613)] = 165;
            lastCancel[ServerEventArgs.ShowConfig(39544)] = 166;
            lastCancel[ServerEventArgs.ShowConfig(31212)] = 166;
            lastCancel[ServerEventArgs.ShowConfig(39553)] = 167;
            lastCancel[ServerEventArgs.ShowConfig(31284)] = 167;
            lastCancel[ServerEventArgs.ShowConfig(39562)] = 168;
            lastCancel[ServerEventArgs.ShowConfig(31229)] = 168;
            lastCancel[ServerEventArgs.ShowConfig(39571)] = 169;
            lastCancel[ServerEventArgs.ShowConfig(31242)] = 169;
            lastCancel[ServerEventArgs.ShowConfig(39580)] = 170;
            lastCancel[ServerEventArgs.ShowConfig(31265)] = 170;
            lastCancel[ServerEventArgs.ShowConfig(39589)] = 171;
            lastCancel[ServerEventArgs.ShowConfig(31352)] = 171;
            lastCancel[ServerEventArgs.ShowConfig(39598)] = 172;
            lastCancel[ServerEventArgs.ShowConfig(31297)] = 172;
            lastCancel[ServerEventArgs.ShowConfig(39607)] = 173;
            lastCancel[ServerEventArgs.ShowConfig(31310)] = 173;
            lastCancel[ServerEventArgs.ShowConfig(39616)] = 174;
            lastCancel[ServerEventArgs.ShowConfig(31333)] = 174;
            lastCancel[ServerEventArgs.ShowConfig(39625)] = 175;
            lastCancel[ServerEventArgs.ShowConfig(30839)] = 175;
            lastCancel[ServerEventArgs.ShowConfig(39634)] = 176;
            lastCancel[ServerEventArgs.ShowConfig(31365)] = 176;
            lastCancel[ServerEventArgs.ShowConfig(39643)] = 177;
            lastCancel[ServerEventArgs.ShowConfig(31433)] = 177;
            lastCancel[ServerEventArgs.ShowConfig(39652)] = 178;
            lastCancel[ServerEventArgs.ShowConfig(31378)] = 178;
            lastCancel[ServerEventArgs.ShowConfig(39661)] = 179;
            lastCancel[ServerEventArgs.ShowConfig(31391)] = 179;
            lastCancel[ServerEventArgs.ShowConfig(39670)] = 180;
            lastCancel[ServerEventArgs.ShowConfig(31446)] = 180;
            lastCancel[ServerEventArgs.ShowConfig(39679)] = 181;
            lastCancel[ServerEventArgs.ShowConfig(31414)] = 181;
            lastCancel[ServerEventArgs.ShowConfig(39688)] = 182;
            lastCancel[ServerEventArgs.ShowConfig(31057)] = 182;
            lastCancel[ServerEventArgs.ShowConfig(39697)] = 183;
            lastCancel[ServerEventArgs.ShowConfig(30654)] = 183;
            lastCancel[ServerEventArgs.ShowConfig(39706)] = 184;
            lastCancel[ServerEventArgs.ShowConfig(31527)] = 184;
            lastCancel[ServerEventArgs.ShowConfig(39715)] = 185;
            lastCancel[ServerEventArgs.ShowConfig(31472)] = 185;
            lastCancel[ServerEventArgs.ShowConfig(39724)] = 186;
            lastCancel[ServerEventArgs.ShowConfig(31485)] = 186;
            lastCancel[ServerEventArgs.ShowConfig(39733)] = 187;
            lastCancel[ServerEventArgs.ShowConfig(31508)] = 187;
            lastCancel[ServerEventArgs.ShowConfig(39742)] = 188;
            lastCancel[ServerEventArgs.ShowConfig(31540)] = 188;
            lastCancel[ServerEventArgs.ShowConfig(39751)] = 189;
            lastCancel[ServerEventArgs.ShowConfig(30880)] = 189;
            lastCancel[ServerEventArgs.ShowConfig(39760)] = 190;
            lastCancel[ServerEventArgs.ShowConfig(30750)] = 190;
            lastCancel[ServerEventArgs.ShowConfig(39769)] = 191;
            lastCancel[ServerEventArgs.ShowConfig(31640)] = 191;
            lastCancel[ServerEventArgs.ShowConfig(39778)] = 192;
            lastCancel[ServerEventArgs.ShowConfig(31585)] = 192;
            lastCancel[ServerEventArgs.ShowConfig(39787)] = 193;
            lastCancel[ServerEventArgs.ShowConfig(31598)] = 193;
            lastCancel[ServerEventArgs.ShowConfig(39796)] = 194;
            lastCancel[ServerEventArgs.ShowConfig(31664)] = 194;
            lastCancel[ServerEventArgs.ShowConfig(39805)] = 195;
            lastCancel[ServerEventArgs.ShowConfig(31621)] = 195;
            lastCancel[ServerEventArgs.ShowConfig(39814)] = 196;
            lastCancel[ServerEventArgs.ShowConfig(31653)] = 196;
            lastCancel[ServerEventArgs.ShowConfig(39823)] = 197;
            lastCancel[ServerEventArgs.ShowConfig(30697)] = 197;
            lastCancel[ServerEventArgs.ShowConfig(39832)] = 198;
            lastCancel[ServerEventArgs.ShowConfig(31677)] = 198;
            lastCancel[ServerEventArgs.ShowConfig(39841)] = 199;
            lastCancel[ServerEventArgs.ShowConfig(31749)] = 199;
            lastCancel[ServerEventArgs.ShowConfig(39850)] = 200;
            lastCancel[ServerEventArgs.ShowConfig(31694)] = 200;
            lastCancel[ServerEventArgs.ShowConfig(39859)] = 201;
            lastCancel[ServerEventArgs.ShowConfig(31707)] = 201;
            lastCancel[ServerEventArgs.ShowConfig(39868)] = 202;
            lastCancel[ServerEventArgs.ShowConfig(31730)] = 202;
            lastCancel[ServerEventArgs.ShowConfig(39877)] = 203;
            lastCancel[ServerEventArgs.ShowConfig(31817)] = 203;
            lastCancel[ServerEventArgs.ShowConfig(39886)] = 204;
            lastCancel[ServerEventArgs.ShowConfig(31762)] = 204;
            lastCancel[ServerEventArgs.ShowConfig(39895)] = 205;
            lastCancel[ServerEventArgs.ShowConfig(31775)] = 205;
            lastCancel[ServerEventArgs.ShowConfig(39904)] = 206;
            lastCancel[ServerEventArgs.ShowConfig(31798)] = 206;
            // Code 207 has only this lower-argument key. The higher run goes straight from 39904
            // for code 206 to 39913 for code 208, so only the string from 31050 yields 207.
            lastCancel[ServerEventArgs.ShowConfig(31050)] = 207;
            lastCancel[ServerEventArgs.ShowConfig(39913)] = 208;
            lastCancel[ServerEventArgs.ShowConfig(31830)] = 208;
            lastCancel[ServerEventArgs.ShowConfig(39922)] = 209;
            lastCancel[ServerEventArgs.ShowConfig(31898)] = 209;
            lastCancel[ServerEventArgs.ShowConfig(39931)] = 210;
            lastCancel[ServerEventArgs.ShowConfig(31843)] = 210;
            lastCancel[ServerEventArgs.ShowConfig(39940)] = 211;
            lastCancel[ServerEventArgs.ShowConfig(31856)] = 211;
            lastCancel[ServerEventArgs.ShowConfig(39949)] = 212;
            lastCancel[ServerEventArgs.ShowConfig(31911)] = 212;
            lastCancel[ServerEventArgs.ShowConfig(39958)] = 213;
            lastCancel[ServerEventArgs.ShowConfig(31879)] = 213;
            lastCancel[ServerEventArgs.ShowConfig(39967)] = 214;
            lastCancel[ServerEventArgs.ShowConfig(30912)] = 214;
            lastCancel[ServerEventArgs.ShowConfig(39976)] = 215;
            lastCancel[ServerEventArgs.ShowConfig(30732)] = 215;
            lastCancel[ServerEventArgs.ShowConfig(39985)] = 216;
            lastCancel[ServerEventArgs.ShowConfig(31992)] = 216;
            lastCancel[ServerEventArgs.ShowConfig(39994)] = 217;
            lastCancel[ServerEventArgs.ShowConfig(31937)] = 217;
            lastCancel[ServerEventArgs.ShowConfig(40003)] = 218;
            lastCancel[ServerEventArgs.ShowConfig(31950)] = 218;
            lastCancel[ServerEventArgs.ShowConfig(40012)] = 219;
            lastCancel[ServerEventArgs.ShowConfig(31973)] = 219;
            lastCancel[ServerEventArgs.ShowConfig(40021)] = 220;
            lastCancel[ServerEventArgs.ShowConfig(32005)] = 220;
            lastCancel[ServerEventArgs.ShowConfig(40030)] = 221;
            lastCancel[ServerEventArgs.ShowConfig(30957)] = 221;
            // The last and highest code, 222, also has a single key. Only after this line has run
            // and the method returns does lastCancel hold every entry, with codes from 0 to 222
            // and 128 never assigned.
            lastCancel[ServerEventArgs.ShowConfig(32018)] = 222;

            #endregion
        }
    }
}
