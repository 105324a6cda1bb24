/*
 * Builds a static lookup table that maps strings to small integer codes from 0 to 222, where each
 * string is whatever VectorProvider.FreeRegistry returns for one integer argument. PrintPane
 * replaces outputInitialized with a new Dictionary on every run, so earlier contents are dropped
 * rather than merged. Most codes are written under two keys in a row, so the table is many-to-one:
 * a lookup with either string of a pair gives the same number. Entries are written through the
 * indexer, so a key produced twice keeps only the last value written. The order of the 422
 * assignments therefore decides the result for any repeated key.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Mono
{
    internal partial class PaneSettings: BitmapInfo
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to rebuild the shared static
        /// field outputInitialized. It calls VectorProvider.FreeRegistry once per entry, 422 calls
        /// in all, and uses each returned string as a key. Each key is paired with a literal code.
        /// Because the dictionary's key type is string, FreeRegistry has to return a string for
        /// this to compile. Code that reads outputInitialized sees these entries only after this
        /// method has run, since nothing else shown here fills the field.
        /// </summary>
        private static void PrintPane() 
        {
            // The new, empty dictionary is stored in the field before any entry is added. Other
            // code that reads the field while this method runs therefore sees a partly filled
            // table. If a FreeRegistry call throws, or returns null (a null key makes the indexer
            // throw ArgumentNullException), the field is left holding only the entries written up
            // to that point. No comparer is passed, so keys match by the default string equality,
            // which is ordinal and case-sensitive.
            outputInitialized = new Dictionary<string, int>();
            // Code 0 is written under a single key only. The two-keys-per-code pattern starts on
            // the next line. A lookup with a string that was never added, through the indexer,
            // throws KeyNotFoundException, so readers that may see unknown strings need
            // TryGetValue or ContainsKey.
            outputInitialized[VectorProvider.FreeRegistry( 29100 )]=0;
            // From here through code 94, each code gets exactly two consecutive entries. In every
            // pair the first FreeRegistry argument is the larger one, from the 38xxx–39xxx range,
            // and the second is from the 29xxx–30xxx range. For example, a lookup with the string
            // for 38444 or the one for 29111 yields 1.
            outputInitialized[VectorProvider.FreeRegistry( 38444 )]=1;
            outputInitialized[VectorProvider.FreeRegistry( 29111 )]=1;
            // Pairs follow one another in rising code order, one step per pair. Here the strings
            // for 38449 and 29124 both map to 2, and the pair after them maps to 3.
            outputInitialized[VectorProvider.FreeRegistry( 38449 )]=2;
            outputInitialized[VectorProvider.FreeRegistry( 29124 )]=2;
            outputInitialized[VectorProvider.FreeRegistry( 38454 )]=3;
            outputInitialized[VectorProvider.FreeRegistry( 29141 )]=3;
            outputInitialized[VectorProvider.FreeRegistry( 38463 )]=4;
            outputInitialized[VectorProvider.FreeRegistry( 29162 )]=4;
            outputInitialized[VectorProvider.FreeRegistry( 38468 )]=5;
            outputInitialized[VectorProvider.FreeRegistry( 29175 )]=5;
            outputInitialized[VectorProvider.FreeRegistry( 38473 )]=6;
            outputInitialized[VectorProvider.FreeRegistry( 29190 )]=6;
            outputInitialized[VectorProvider.FreeRegistry( 38478 )]=7;
            // The second argument in a pair need not rise with the code. 29991 here sits far above
            // its neighbours 29190 and 29230, yet it still maps to 7, because only the literal on
            // the right decides the value.
            outputInitialized[VectorProvider.FreeRegistry( 29991 )]=7;
            outputInitialized[VectorProvider.FreeRegistry( 38487 )]=8;
            outputInitialized[VectorProvider.FreeRegistry( 29230 )]=8;
            outputInitialized[VectorProvider.FreeRegistry( 38496 )]=9;
            outputInitialized[VectorProvider.FreeRegistry( 29249 )]=9;
            outputInitialized[VectorProvider.FreeRegistry( 38505 )]=10;
            outputInitialized[VectorProvider.FreeRegistry( 29270 )]=10;
            outputInitialized[VectorProvider.FreeRegistry( 38512 )]=11;
            outputInitialized[VectorProvider.FreeRegistry( 29287 )]=11;
            outputInitialized[VectorProvider.FreeRegistry( 38519 )]=12;
            outputInitialized[VectorProvider.FreeRegistry( 29296 )]=12;
            outputInitialized[VectorProvider.FreeRegistry( 38526 )]=13;
            // The argument 29307 is used again later for code 141. If FreeRegistry returns the
            // same string for the same argument, the later write replaces this one, and that
            // string ends up mapped to 141, not 13.
            outputInitialized[VectorProvider.FreeRegistry( 29307 )]=13;
            outputInitialized[VectorProvider.FreeRegistry( 38533 )]=14;
            outputInitialized[VectorProvider.FreeRegistry( 29320 )]=14;
            outputInitialized[VectorProvider.FreeRegistry( 38540 )]=15;
            outputInitialized[VectorProvider.FreeRegistry( 29333 )]=15;
            outputInitialized[VectorProvider.FreeRegistry( 38547 )]=16;
            outputInitialized[VectorProvider.FreeRegistry( 29344 )]=16;
            outputInitialized[VectorProvider.FreeRegistry( 38556 )]=17;
            outputInitialized[VectorProvider.FreeRegistry( 29353 )]=17;
            outputInitialized[VectorProvider.FreeRegistry( 38563 )]=18;
            outputInitialized[VectorProvider.FreeRegistry( 29360 )]=18;
            outputInitialized[VectorProvider.FreeRegistry( 38570 )]=19;
            outputInitialized[VectorProvider.FreeRegistry( 29367 )]=19;
            outputInitialized[VectorProvider.FreeRegistry( 38577 )]=20;
            outputInitialized[VectorProvider.FreeRegistry( 29378 )]=20;
            outputInitialized[VectorProvider.FreeRegistry( 38584 )]=21;
            outputInitialized[VectorProvider.FreeRegistry( 29387 )]=21;
            outputInitialized[VectorProvider.FreeRegistry( 38591 )]=22;
            outputInitialized[VectorProvider.FreeRegistry( 29396 )]=22;
            outputInitialized[VectorProvider.FreeRegistry( 38598 )]=23;
            outputInitialized[VectorProvider.FreeRegistry( 29403 )]=23;
            outputInitialized[VectorProvider.FreeRegistry( 38605 )]=24;
            outputInitialized[VectorProvider.FreeRegistry( 29414 )]=24;
            outputInitialized[VectorProvider.FreeRegistry( 38612 )]=25;
            outputInitialized[VectorProvider.FreeRegistry( 29425 )]=25;
            outputInitialized[VectorProvider.FreeRegistry( 38619 )]=26;
            outputInitialized[VectorProvider.FreeRegistry( 29434 )]=26;
            outputInitialized[VectorProvider.FreeRegistry( 38626 )]=27;
            outputInitialized[VectorProvider.FreeRegistry( 29445 )]=27;
            outputInitialized[VectorProvider.FreeRegistry( 38633 )]=28;
            // The pairs in this stretch work like those above. Adding or removing a line only
            // changes the code of the key on that line, because each value is a literal and
            // nothing is counted or numbered automatically.
            outputInitialized[VectorProvider.FreeRegistry( 29464 )]=28;
            outputInitialized[VectorProvider.FreeRegistry( 38640 )]=29;
            outputInitialized[VectorProvider.FreeRegistry( 29473 )]=29;
            outputInitialized[VectorProvider.FreeRegistry( 38645 )]=30;
            outputInitialized[VectorProvider.FreeRegistry( 29484 )]=30;
            outputInitialized[VectorProvider.FreeRegistry( 38650 )]=31;
            outputInitialized[VectorProvider.FreeRegistry( 29499 )]=31;
            outputInitialized[VectorProvider.FreeRegistry( 38655 )]=32;
            outputInitialized[VectorProvider.FreeRegistry( 29516 )]=32;
            outputInitialized[VectorProvider.FreeRegistry( 38660 )]=33;
            outputInitialized[VectorProvider.FreeRegistry( 29521 )]=33;
            outputInitialized[VectorProvider.FreeRegistry( 38667 )]=34;
            outputInitialized[VectorProvider.FreeRegistry( 29524 )]=34;
            outputInitialized[VectorProvider.FreeRegistry( 38674 )]=35;
            outputInitialized[VectorProvider.FreeRegistry( 29527 )]=35;
            outputInitialized[VectorProvider.FreeRegistry( 38681 )]=36;
            outputInitialized[VectorProvider.FreeRegistry( 29530 )]=36;
            outputInitialized[VectorProvider.FreeRegistry( 38688 )]=37;
            outputInitialized[VectorProvider.FreeRegistry( 29533 )]=37;
            outputInitialized[VectorProvider.FreeRegistry( 38695 )]=38;
            outputInitialized[VectorProvider.FreeRegistry( 29536 )]=38;
            outputInitialized[VectorProvider.FreeRegistry( 38702 )]=39;
            outputInitialized[VectorProvider.FreeRegistry( 29539 )]=39;
            outputInitialized[VectorProvider.FreeRegistry( 38709 )]=40;
            outputInitialized[VectorProvider.FreeRegistry( 29542 )]=40;
            outputInitialized[VectorProvider.FreeRegistry( 38716 )]=41;
            outputInitialized[VectorProvider.FreeRegistry( 29545 )]=41;
            outputInitialized[VectorProvider.FreeRegistry( 38723 )]=42;
            outputInitialized[VectorProvider.FreeRegistry( 29548 )]=42;
            outputInitialized[VectorProvider.FreeRegistry( 38730 )]=43;
            outputInitialized[VectorProvider.FreeRegistry( 29551 )]=43;
            outputInitialized[VectorProvider.FreeRegistry( 38737 )]=44;
            outputInitialized[VectorProvider.FreeRegistry( 29554 )]=44;
            outputInitialized[VectorProvider.FreeRegistry( 38744 )]=45;
            outputInitialized[VectorProvider.FreeRegistry( 29557 )]=45;
            outputInitialized[VectorProvider.FreeRegistry( 38751 )]=46;
            outputInitialized[VectorProvider.FreeRegistry( 29560 )]=46;
            outputInitialized[VectorProvider.FreeRegistry( 38758 )]=47;
            outputInitialized[VectorProvider.FreeRegistry( 29563 )]=47;
            outputInitialized[VectorProvider.FreeRegistry( 38765 )]=48;
            outputInitialized[VectorProvider.FreeRegistry( 29566 )]=48;
            outputInitialized[VectorProvider.FreeRegistry( 38772 )]=49;
            outputInitialized[VectorProvider.FreeRegistry( 29569 )]=49;
            outputInitialized[VectorProvider.FreeRegistry( 38779 )]=50;
            outputInitialized[VectorProvider.FreeRegistry( 29572 )]=50;
            outputInitialized[VectorProvider.FreeRegistry( 38786 )]=51;
            outputInitialized[VectorProvider.FreeRegistry( 29575 )]=51;
            outputInitialized[VectorProvider.FreeRegistry( 38793 )]=52;
            outputInitialized[VectorProvider.FreeRegistry( 29578 )]=52;
            outputInitialized[VectorProvider.FreeRegistry( 38800 )]=53;
            outputInitialized[VectorProvider.FreeRegistry( 29581 )]=53;
            outputInitialized[VectorProvider.FreeRegistry( 38807 )]=54;
            outputInitialized[VectorProvider.FreeRegistry( 29584 )]=54;
            outputInitialized[VectorProvider.FreeRegistry( 38814 )]=55;
            outputInitialized[VectorProvider.FreeRegistry( 29587 )]=55;
            outputInitialized[VectorProvider.FreeRegistry( 38821 )]=56;
            outputInitialized[VectorProvider.FreeRegistry( 29590 )]=56;
            outputInitialized[VectorProvider.FreeRegistry( 38828 )]=57;
            outputInitialized[VectorProvider.FreeRegistry( 29593 )]=57;
            outputInitialized[VectorProvider.FreeRegistry( 38835 )]=58;
            outputInitialized[VectorProvider.FreeRegistry( 29596 )]=58;
            outputInitialized[VectorProvider.FreeRegistry( 38842 )]=59;
            outputInitialized[VectorProvider.FreeRegistry( 29599 )]=59;
            outputInitialized[VectorProvider.FreeRegistry( 38849 )]=60;
            outputInitialized[VectorProvider.FreeRegistry( 29622 )]=60;
            outputInitialized[VectorProvider.FreeRegistry( 38856 )]=61;
            outputInitialized[VectorProvider.FreeRegistry( 29641 )]=61;
            outputInitialized[VectorProvider.FreeRegistry( 38863 )]=62;
            outputInitialized[VectorProvider.FreeRegistry( 29666 )]=62;
            outputInitialized[VectorProvider.FreeRegistry( 38870 )]=63;
            outputInitialized[VectorProvider.FreeRegistry( 29689 )]=63;
            outputInitialized[VectorProvider.FreeRegistry( 38877 )]=64;
            // 30413 breaks the otherwise rising run of second arguments near here, but that has no
            // effect on the table. Each line stands alone, and its code is the literal 64.
            outputInitialized[VectorProvider.FreeRegistry( 30413 )]=64;
            outputInitialized[VectorProvider.FreeRegistry( 38884 )]=65;
            outputInitialized[VectorProvider.FreeRegistry( 29729 )]=65;
            outputInitialized[VectorProvider.FreeRegistry( 38891 )]=66;
            outputInitialized[VectorProvider.FreeRegistry( 29732 )]=66;
            outputInitialized[VectorProvider.FreeRegistry( 38898 )]=67;
            outputInitialized[VectorProvider.FreeRegistry( 29735 )]=67;
            outputInitialized[VectorProvider.FreeRegistry( 38905 )]=68;
            outputInitialized[VectorProvider.FreeRegistry( 29738 )]=68;
            outputInitialized[VectorProvider.FreeRegistry( 38912 )]=69;
            outputInitialized[VectorProvider.FreeRegistry( 29741 )]=69;
            outputInitialized[VectorProvider.FreeRegistry( 38919 )]=70;
            outputInitialized[VectorProvider.FreeRegistry( 29744 )]=70;
            outputInitialized[VectorProvider.FreeRegistry( 38926 )]=71;
            outputInitialized[VectorProvider.FreeRegistry( 29747 )]=71;
            outputInitialized[VectorProvider.FreeRegistry( 38933 )]=72;
            outputInitialized[VectorProvider.FreeRegistry( 29750 )]=72;
            outputInitialized[VectorProvider.FreeRegistry( 38940 )]=73;
            outputInitialized[VectorProvider.FreeRegistry( 29753 )]=73;
            outputInitialized[VectorProvider.FreeRegistry( 38947 )]=74;
            outputInitialized[VectorProvider.FreeRegistry( 29756 )]=74;
            outputInitialized[VectorProvider.FreeRegistry( 38954 )]=75;
            outputInitialized[VectorProvider.FreeRegistry( 29759 )]=75;
            outputInitialized[VectorProvider.FreeRegistry( 38961 )]=76;
            outputInitialized[VectorProvider.FreeRegistry( 29762 )]=76;
            outputInitialized[VectorProvider.FreeRegistry( 38968 )]=77;
            outputInitialized[VectorProvider.FreeRegistry( 29765 )]=77;
            outputInitialized[VectorProvider.FreeRegistry( 38975 )]=78;
            outputInitialized[VectorProvider.FreeRegistry( 29768 )]=78;
            outputInitialized[VectorProvider.FreeRegistry( 38982 )]=79;
            outputInitialized[VectorProvider.FreeRegistry( 29771 )]=79;
            outputInitialized[VectorProvider.FreeRegistry( 38989 )]=80;
            outputInitialized[VectorProvider.FreeRegistry( 29774 )]=80;
            // The first argument steps by 9 here (38989 to 38998) where nearby steps are 7. Keys
            // are only the returned strings, so the gaps between arguments do not change how
            // lookups behave.
            outputInitialized[VectorProvider.FreeRegistry( 38998 )]=81;
            outputInitialized[VectorProvider.FreeRegistry( 29777 )]=81;
            outputInitialized[VectorProvider.FreeRegistry( 39005 )]=82;
            outputInitialized[VectorProvider.FreeRegistry( 29780 )]=82;
            outputInitialized[VectorProvider.FreeRegistry( 39014 )]=83;
            outputInitialized[VectorProvider.FreeRegistry( 29783 )]=83;
            outputInitialized[VectorProvider.FreeRegistry( 39021 )]=84;
            outputInitialized[VectorProvider.FreeRegistry( 29786 )]=84;
            outputInitialized[VectorProvider.FreeRegistry( 39028 )]=85;
            outputInitialized[VectorProvider.FreeRegistry( 29789 )]=85;
            outputInitialized[VectorProvider.FreeRegistry( 39035 )]=86;
            outputInitialized[VectorProvider.FreeRegistry( 29792 )]=86;
            outputInitialized[VectorProvider.FreeRegistry( 39042 )]=87;
            outputInitialized[VectorProvider.FreeRegistry( 29795 )]=87;
            outputInitialized[VectorProvider.FreeRegistry( 39049 )]=88;
            outputInitialized[VectorProvider.FreeRegistry( 29798 )]=88;
            outputInitialized[VectorProvider.FreeRegistry( 39056 )]=89;
            outputInitialized[VectorProvider.FreeRegistry( 29801 )]=89;
            outputInitialized[VectorProvider.FreeRegistry( 39063 )]=90;
            outputInitialized[VectorProvider.FreeRegistry( 29804 )]=90;
            outputInitialized[VectorProvider.FreeRegistry( 39070 )]=91;
            outputInitialized[VectorProvider.FreeRegistry( 29807 )]=91;
            outputInitialized[VectorProvider.FreeRegistry( 39077 )]=92;
            outputInitialized[VectorProvider.FreeRegistry( 29826 )]=92;
            outputInitialized[VectorProvider.FreeRegistry( 39084 )]=93;
            outputInitialized[VectorProvider.FreeRegistry( 29833 )]=93;
            outputInitialized[VectorProvider.FreeRegistry( 39091 )]=94;
            // This line closes the paired run for codes 1 through 94, which spans 188 lines, two
            // per code.
            outputInitialized[VectorProvider.FreeRegistry( 29854 )]=94;
            // Code 95 has a single key, from argument 30225. The same argument is passed again on
            // the lines for codes 97, 109, 111, 112, 117 and 125. If each call returns the same
            // string, the indexer overwrites the value each time: 95, then 97, 109, 111, 112, 117,
            // and finally 125. After the method ends, that string maps to 125 and no key is left
            // mapped to 95.
            outputInitialized[VectorProvider.FreeRegistry( 30225 )]=95;
            // Pairs resume here for codes 96 through 109, each written under a larger argument
            // followed by a smaller one, as in the first run.
            outputInitialized[VectorProvider.FreeRegistry( 39100 )]=96;
            outputInitialized[VectorProvider.FreeRegistry( 36199 )]=96;
            outputInitialized[VectorProvider.FreeRegistry( 39107 )]=97;
            // This is the second use of argument 30225. Under the overwrite rule, its string moves
            // from 95 to 97 at this point. It also shares code 97 with the string for 39107.
            outputInitialized[VectorProvider.FreeRegistry( 30225 )]=97;
            outputInitialized[VectorProvider.FreeRegistry( 39114 )]=98;
            outputInitialized[VectorProvider.FreeRegistry( 30238 )]=98;
            outputInitialized[VectorProvider.FreeRegistry( 39121 )]=99;
            outputInitialized[VectorProvider.FreeRegistry( 29946 )]=99;
            outputInitialized[VectorProvider.FreeRegistry( 39128 )]=100;
            outputInitialized[VectorProvider.FreeRegistry( 30267 )]=100;
            outputInitialized[VectorProvider.FreeRegistry( 39135 )]=101;
            outputInitialized[VectorProvider.FreeRegistry( 30348 )]=101;
            outputInitialized[VectorProvider.FreeRegistry( 39142 )]=102;
            outputInitialized[VectorProvider.FreeRegistry( 30145 )]=102;
            outputInitialized[VectorProvider.FreeRegistry( 39151 )]=103;
            outputInitialized[VectorProvider.FreeRegistry( 30158 )]=103;
            outputInitialized[VectorProvider.FreeRegistry( 39158 )]=104;
            outputInitialized[VectorProvider.FreeRegistry( 30435 )]=104;
            outputInitialized[VectorProvider.FreeRegistry( 39167 )]=105;
            outputInitialized[VectorProvider.FreeRegistry( 30365 )]=105;
            outputInitialized[VectorProvider.FreeRegistry( 39174 )]=106;
            outputInitialized[VectorProvider.FreeRegistry( 31459 )]=106;
            outputInitialized[VectorProvider.FreeRegistry( 39181 )]=107;
            outputInitialized[VectorProvider.FreeRegistry( 30066 )]=107;
            outputInitialized[VectorProvider.FreeRegistry( 39188 )]=108;
            outputInitialized[VectorProvider.FreeRegistry( 30667 )]=108;
            outputInitialized[VectorProvider.FreeRegistry( 39195 )]=109;
            // This is another write with argument 30225, which would move a shared string to 109.
            // The pair for code 109 still has the string for 39195 mapped to 109, whatever happens
            // to this key later.
            outputInitialized[VectorProvider.FreeRegistry( 30225 )]=109;
            // From here through code 127, each code is written under a single key, one line per
            // code, and there is no larger-argument partner.
            outputInitialized[VectorProvider.FreeRegistry( 31572 )]=110;
            // The next two lines both use argument 30225, for codes 111 and 112 in turn. If they
            // produce the same string, the write for 111 is replaced at once by 112. That leaves
            // only the string for 31572 mapped to 110, and no key at all for 111.
            outputInitialized[VectorProvider.FreeRegistry( 30225 )]=111;
            outputInitialized[VectorProvider.FreeRegistry( 30225 )]=112;
            outputInitialized[VectorProvider.FreeRegistry( 29710 )]=113;
            outputInitialized[VectorProvider.FreeRegistry( 29209 )]=114;
            outputInitialized[VectorProvider.FreeRegistry( 30014 )]=115;
            outputInitialized[VectorProvider.FreeRegistry( 30292 )]=116;
            // Argument 30225 is used again here for code 117. Any code it held from an earlier
            // line is replaced by this one.
            outputInitialized[VectorProvider.FreeRegistry( 30225 )]=117;
            outputInitialized[VectorProvider.FreeRegistry( 30132 )]=118;
            outputInitialized[VectorProvider.FreeRegistry( 30600 )]=119;
            outputInitialized[VectorProvider.FreeRegistry( 30456 )]=120;
            outputInitialized[VectorProvider.FreeRegistry( 30820 )]=121;
            outputInitialized[VectorProvider.FreeRegistry( 31924 )]=122;
            outputInitialized[VectorProvider.FreeRegistry( 30093 )]=123;
            outputInitialized[VectorProvider.FreeRegistry( 30745 )]=124;
            // This is the last write with argument 30225 in the method. So if each call returns
            // the same string, that key's final value is 125.
            outputInitialized[VectorProvider.FreeRegistry( 30225 )]=125;
            outputInitialized[VectorProvider.FreeRegistry( 32037 )]=126;
            // Code 127 ends the single-key run. The next line jumps to 129, so no line here writes
            // the value 128.
            outputInitialized[VectorProvider.FreeRegistry( 31553 )]=127;
            // Pairs resume for codes 129 through 206, again with the larger argument first in each
            // pair. For example, the strings for 39202 and 29875 both map to 129.
            outputInitialized[VectorProvider.FreeRegistry( 39202 )]=129;
            outputInitialized[VectorProvider.FreeRegistry( 29875 )]=129;
            outputInitialized[VectorProvider.FreeRegistry( 39211 )]=130;
            outputInitialized[VectorProvider.FreeRegistry( 29896 )]=130;
            outputInitialized[VectorProvider.FreeRegistry( 39220 )]=131;
            outputInitialized[VectorProvider.FreeRegistry( 29905 )]=131;
            outputInitialized[VectorProvider.FreeRegistry( 39229 )]=132;
            outputInitialized[VectorProvider.FreeRegistry( 29974 )]=132;
            outputInitialized[VectorProvider.FreeRegistry( 39238 )]=133;
            outputInitialized[VectorProvider.FreeRegistry( 29939 )]=133;
            outputInitialized[VectorProvider.FreeRegistry( 39247 )]=134;
            outputInitialized[VectorProvider.FreeRegistry( 30925 )]=134;
            outputInitialized[VectorProvider.FreeRegistry( 39256 )]=135;
            outputInitialized[VectorProvider.FreeRegistry( 29959 )]=135;
            outputInitialized[VectorProvider.FreeRegistry( 39265 )]=136;
            outputInitialized[VectorProvider.FreeRegistry( 30510 )]=136;
            outputInitialized[VectorProvider.FreeRegistry( 39274 )]=137;
            outputInitialized[VectorProvider.FreeRegistry( 31101 )]=137;
            outputInitialized[VectorProvider.FreeRegistry( 39283 )]=138;
            outputInitialized[VectorProvider.FreeRegistry( 30618 )]=138;
            outputInitialized[VectorProvider.FreeRegistry( 39292 )]=139;
            outputInitialized[VectorProvider.FreeRegistry( 30039 )]=139;
            outputInitialized[VectorProvider.FreeRegistry( 39301 )]=140;
            outputInitialized[VectorProvider.FreeRegistry( 30794 )]=140;
            outputInitialized[VectorProvider.FreeRegistry( 39310 )]=141;
            // Argument 29307 appeared earlier, for code 13. This write comes later in the method,
            // so if the two calls return the same string, that key ends at 141.
            outputInitialized[VectorProvider.FreeRegistry( 29307 )]=141;
            outputInitialized[VectorProvider.FreeRegistry( 39319 )]=142;
            outputInitialized[VectorProvider.FreeRegistry( 31018 )]=142;
            outputInitialized[VectorProvider.FreeRegistry( 39328 )]=143;
            outputInitialized[VectorProvider.FreeRegistry( 30467 )]=143;
            outputInitialized[VectorProvider.FreeRegistry( 39337 )]=144;
            outputInitialized[VectorProvider.FreeRegistry( 30944 )]=144;
            outputInitialized[VectorProvider.FreeRegistry( 39346 )]=145;
            outputInitialized[VectorProvider.FreeRegistry( 30861 )]=145;
            outputInitialized[VectorProvider.FreeRegistry( 39355 )]=146;
            outputInitialized[VectorProvider.FreeRegistry( 30995 )]=146;
            outputInitialized[VectorProvider.FreeRegistry( 39364 )]=147;
            outputInitialized[VectorProvider.FreeRegistry( 31074 )]=147;
            outputInitialized[VectorProvider.FreeRegistry( 39373 )]=148;
            outputInitialized[VectorProvider.FreeRegistry( 30424 )]=148;
            outputInitialized[VectorProvider.FreeRegistry( 39382 )]=149;
            outputInitialized[VectorProvider.FreeRegistry( 30815 )]=149;
            outputInitialized[VectorProvider.FreeRegistry( 39391 )]=150;
            outputInitialized[VectorProvider.FreeRegistry( 30206 )]=150;
            outputInitialized[VectorProvider.FreeRegistry( 39400 )]=151;
            outputInitialized[VectorProvider.FreeRegistry( 30177 )]=151;
            outputInitialized[VectorProvider.FreeRegistry( 39409 )]=152;
            outputInitialized[VectorProvider.FreeRegistry( 30536 )]=152;
            outputInitialized[VectorProvider.FreeRegistry( 39418 )]=153;
            outputInitialized[VectorProvider.FreeRegistry( 30771 )]=153;
            outputInitialized[VectorProvider.FreeRegistry( 39427 )]=154;
            outputInitialized[VectorProvider.FreeRegistry( 30672 )]=154;
            outputInitialized[VectorProvider.FreeRegistry( 39436 )]=155;
            outputInitialized[VectorProvider.FreeRegistry( 30319 )]=155;
            // This stretch follows the same pairing. For example, the strings for 39445 and 30891
            // both give 156, and the next pair gives 157.
            outputInitialized[VectorProvider.FreeRegistry( 39445 )]=156;
            outputInitialized[VectorProvider.FreeRegistry( 30891 )]=156;
            outputInitialized[VectorProvider.FreeRegistry( 39454 )]=157;
            outputInitialized[VectorProvider.FreeRegistry( 30846 )]=157;
            outputInitialized[VectorProvider.FreeRegistry( 39463 )]=158;
            outputInitialized[VectorProvider.FreeRegistry( 30968 )]=158;
            outputInitialized[VectorProvider.FreeRegistry( 39472 )]=159;
            outputInitialized[VectorProvider.FreeRegistry( 30388 )]=159;
            outputInitialized[VectorProvider.FreeRegistry( 39481 )]=160;
            // The first argument steps by 18 here (39481 to 39499), where the neighbouring steps
            // are 9. The codes on either side still go from 160 to 161 without a gap.
            outputInitialized[VectorProvider.FreeRegistry( 31175 )]=160;
            outputInitialized[VectorProvider.FreeRegistry( 39499 )]=161;
            outputInitialized[VectorProvider.FreeRegistry( 31133 )]=161;
            outputInitialized[VectorProvider.FreeRegistry( 39508 )]=162;
            outputInitialized[VectorProvider.FreeRegistry( 31199 )]=162;
            outputInitialized[VectorProvider.FreeRegistry( 39517 )]=163;
            outputInitialized[VectorProvider.FreeRegistry( 31156 )]=163;
            outputInitialized[VectorProvider.FreeRegistry( 39526 )]=164;
            outputInitialized[VectorProvider.FreeRegistry( 31188 )]=164;
            outputInitialized[VectorProvider.FreeRegistry( 39535 )]=165;
            outputInitialized[VectorProvider.FreeRegistry( 30613 )]=165;
            outputInitialized[VectorProvider.FreeRegistry( 39544 )]=166;
            outputInitialized[VectorProvider.FreeRegistry( 31212 )]=166;
            outputInitialized[VectorProvider.FreeRegistry( 39553 )]=167;
            outputInitialized[VectorProvider.FreeRegistry( 31284 )]=167;
            outputInitialized[VectorProvider.FreeRegistry( 39562 )]=168;
            outputInitialized[VectorProvider.FreeRegistry( 31229 )]=168;
            outputInitialized[VectorProvider.FreeRegistry( 39571 )]=169;
            outputInitialized[VectorProvider.FreeRegistry( 31242 )]=169;
            outputInitialized[VectorProvider.FreeRegistry( 39580 )]=170;
            outputInitialized[VectorProvider.FreeRegistry( 31265 )]=170;
            outputInitialized[VectorProvider.FreeRegistry( 39589 )]=171;
            outputInitialized[VectorProvider.FreeRegistry( 31352 )]=171;
            outputInitialized[VectorProvider.FreeRegistry( 39598 )]=172;
            outputInitialized[VectorProvider.FreeRegistry( 31297 )]=172;
            outputInitialized[VectorProvider.FreeRegistry( 39607 )]=173;
            outputInitialized[VectorProvider.FreeRegistry( 31310 )]=173;
            outputInitialized[VectorProvider.FreeRegistry( 39616 )]=174;
            outputInitialized[VectorProvider.FreeRegistry( 31333 )]=174;
            outputInitialized[VectorProvider.FreeRegistry( 39625 )]=175;
            outputInitialized[VectorProvider.FreeRegistry( 30839 )]=175;
            outputInitialized[VectorProvider.FreeRegistry( 39634 )]=176;
            outputInitialized[VectorProvider.FreeRegistry( 31365 )]=176;
            outputInitialized[VectorProvider.FreeRegistry( 39643 )]=177;
            outputInitialized[VectorProvider.FreeRegistry( 31433 )]=177;
            outputInitialized[VectorProvider.FreeRegistry( 39652 )]=178;
            outputInitialized[VectorProvider.FreeRegistry( 31378 )]=178;
            outputInitialized[VectorProvider.FreeRegistry( 39661 )]=179;
            outputInitialized[VectorProvider.FreeRegistry( 31391 )]=179;
            outputInitialized[VectorProvider.FreeRegistry( 39670 )]=180;
            outputInitialized[VectorProvider.FreeRegistry( 31446 )]=180;
            // The mapping is not sorted or checked in any way. The Dictionary holds entries by
            // hash, so these lines are kept in order only for reading and so that later duplicate
            // writes win.
            outputInitialized[VectorProvider.FreeRegistry( 39679 )]=181;
            outputInitialized[VectorProvider.FreeRegistry( 31414 )]=181;
            outputInitialized[VectorProvider.FreeRegistry( 39688 )]=182;
            outputInitialized[VectorProvider.FreeRegistry( 31057 )]=182;
            outputInitialized[VectorProvider.FreeRegistry( 39697 )]=183;
            outputInitialized[VectorProvider.FreeRegistry( 30654 )]=183;
            outputInitialized[VectorProvider.FreeRegistry( 39706 )]=184;
            outputInitialized[VectorProvider.FreeRegistry( 31527 )]=184;
            outputInitialized[VectorProvider.FreeRegistry( 39715 )]=185;
            outputInitialized[VectorProvider.FreeRegistry( 31472 )]=185;
            outputInitialized[VectorProvider.FreeRegistry( 39724 )]=186;
            outputInitialized[VectorProvider.FreeRegistry( 31485 )]=186;
            outputInitialized[VectorProvider.FreeRegistry( 39733 )]=187;
            outputInitialized[VectorProvider.FreeRegistry( 31508 )]=187;
            outputInitialized[VectorProvider.FreeRegistry( 39742 )]=188;
            outputInitialized[VectorProvider.FreeRegistry( 31540 )]=188;
            outputInitialized[VectorProvider.FreeRegistry( 39751 )]=189;
            outputInitialized[VectorProvider.FreeRegistry( 30880 )]=189;
            outputInitialized[VectorProvider.FreeRegistry( 39760 )]=190;
            outputInitialized[VectorProvider.FreeRegistry( 30750 )]=190;
            outputInitialized[VectorProvider.FreeRegistry( 39769 )]=191;
            outputInitialized[VectorProvider.FreeRegistry( 31640 )]=191;
            outputInitialized[VectorProvider.FreeRegistry( 39778 )]=192;
            outputInitialized[VectorProvider.FreeRegistry( 31585 )]=192;
            outputInitialized[VectorProvider.FreeRegistry( 39787 )]=193;
            outputInitialized[VectorProvider.FreeRegistry( 31598 )]=193;
            outputInitialized[VectorProvider.FreeRegistry( 39796 )]=194;
            outputInitialized[VectorProvider.FreeRegistry( 31664 )]=194;
            outputInitialized[VectorProvider.FreeRegistry( 39805 )]=195;
            outputInitialized[VectorProvider.FreeRegistry( 31621 )]=195;
            outputInitialized[VectorProvider.FreeRegistry( 39814 )]=196;
            outputInitialized[VectorProvider.FreeRegistry( 31653 )]=196;
            outputInitialized[VectorProvider.FreeRegistry( 39823 )]=197;
            outputInitialized[VectorProvider.FreeRegistry( 30697 )]=197;
            outputInitialized[VectorProvider.FreeRegistry( 39832 )]=198;
            outputInitialized[VectorProvider.FreeRegistry( 31677 )]=198;
            outputInitialized[VectorProvider.FreeRegistry( 39841 )]=199;
            outputInitialized[VectorProvider.FreeRegistry( 31749 )]=199;
            outputInitialized[VectorProvider.FreeRegistry( 39850 )]=200;
            outputInitialized[VectorProvider.FreeRegistry( 31694 )]=200;
            outputInitialized[VectorProvider.FreeRegistry( 39859 )]=201;
            outputInitialized[VectorProvider.FreeRegistry( 31707 )]=201;
            outputInitialized[VectorProvider.FreeRegistry( 39868 )]=202;
            outputInitialized[VectorProvider.FreeRegistry( 31730 )]=202;
            outputInitialized[VectorProvider.FreeRegistry( 39877 )]=203;
            outputInitialized[VectorProvider.FreeRegistry( 31817 )]=203;
            outputInitialized[VectorProvider.FreeRegistry( 39886 )]=204;
            outputInitialized[VectorProvider.FreeRegistry( 31762 )]=204;
            outputInitialized[VectorProvider.FreeRegistry( 39895 )]=205;
            outputInitialized[VectorProvider.FreeRegistry( 31775 )]=205;
            outputInitialized[VectorProvider.FreeRegistry( 39904 )]=206;
            // This line closes the paired run for codes 129 through 206, which spans 156 lines.
            outputInitialized[VectorProvider.FreeRegistry( 31798 )]=206;
            // Code 207 is written under a single key, from argument 31050. The pair for code 208
            // starts on the next line.
            outputInitialized[VectorProvider.FreeRegistry( 31050 )]=207;
            // Pairs resume for codes 208 through 221, with the larger argument first in each pair,
            // as before.
            outputInitialized[VectorProvider.FreeRegistry( 39913 )]=208;
            outputInitialized[VectorProvider.FreeRegistry( 31830 )]=208;
            outputInitialized[VectorProvider.FreeRegistry( 39922 )]=209;
            outputInitialized[VectorProvider.FreeRegistry( 31898 )]=209;
            outputInitialized[VectorProvider.FreeRegistry( 39931 )]=210;
            outputInitialized[VectorProvider.FreeRegistry( 31843 )]=210;
            outputInitialized[VectorProvider.FreeRegistry( 39940 )]=211;
            outputInitialized[VectorProvider.FreeRegistry( 31856 )]=211;
            outputInitialized[VectorProvider.FreeRegistry( 39949 )]=212;
            outputInitialized[VectorProvider.FreeRegistry( 31911 )]=212;
            outputInitialized[VectorProvider.FreeRegistry( 39958 )]=213;
            outputInitialized[VectorProvider.FreeRegistry( 31879 )]=213;
            outputInitialized[VectorProvider.FreeRegistry( 39967 )]=214;
            outputInitialized[VectorProvider.FreeRegistry( 30912 )]=214;
            outputInitialized[VectorProvider.FreeRegistry( 39976 )]=215;
            outputInitialized[VectorProvider.FreeRegistry( 30732 )]=215;
            outputInitialized[VectorProvider.FreeRegistry( 39985 )]=216;
            outputInitialized[VectorProvider.FreeRegistry( 31992 )]=216;
            outputInitialized[VectorProvider.FreeRegistry( 39994 )]=217;
            outputInitialized[VectorProvider.FreeRegistry( 31937 )]=217;
            outputInitialized[VectorProvider.FreeRegistry( 40003 )]=218;
            outputInitialized[VectorProvider.FreeRegistry( 31950 )]=218;
            outputInitialized[VectorProvider.FreeRegistry( 40012 )]=219;
            outputInitialized[VectorProvider.FreeRegistry( 31973 )]=219;
            outputInitialized[VectorProvider.FreeRegistry( 40021 )]=220;
            outputInitialized[VectorProvider.FreeRegistry( 32005 )]=220;
            outputInitialized[VectorProvider.FreeRegistry( 40030 )]=221;
            // This line closes the last pair, code 221, which is shared by the strings for 40030
            // and 30957.
            outputInitialized[VectorProvider.FreeRegistry( 30957 )]=221;
            // The last entry gives code 222 a single key. It is the largest code written, so every
            // value stored lies between 0 and 222. A key stays at 222 unless something outside
            // this method changes it later.
            outputInitialized[VectorProvider.FreeRegistry( 32018 )]=222;
        }
    }
}
