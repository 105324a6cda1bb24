/*
 * Builds a lookup table from strings to small integers and stores it in the static field
 * activeVersion. ReplacePane creates a fresh Dictionary<string, int>, asks
 * TreeNodeList.DisposeToolbox for a string key from each integer argument, and stores the number
 * written beside that call as the key's value. Values rise by one from 0 to 222 in the order the
 * assignments appear, so each key's value comes from its position, not from the argument passed.
 * When an argument is repeated and yields the same string again, the later assignment replaces the
 * earlier value, because the indexer overwrites an existing key rather than rejecting it.
 */
namespace MivaFen.Render.Mono
{
    internal partial class FunctionOptions : FileSite
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is on activeVersion. Each call drops
        /// the reference to whatever dictionary the field held and builds the whole table again.
        /// Any entries that other code added to the previous dictionary are not carried over. Being
        /// private and static, it can only be called from inside FunctionOptions, and it needs no
        /// instance.
        /// </summary>
        private static void ReplacePane()
        {
            // The field points at the new, empty dictionary before any entry is added, so the
            // table grows one key at a time as the assignments below run. A lookup on
            // activeVersion made before this method returns finds only the keys stored so far. The
            // default string comparer is used, so keys match by exact, case-sensitive ordinal
            // comparison: a string that differs from a stored key only in letter case is not
            // found.
            FunctionOptions.activeVersion = new System.Collections.Generic.Dictionary<string, int>();
            // Every assignment uses the indexer setter rather than Add. A new key is inserted, and
            // an existing key has its value replaced without an exception. A null key from
            // DisposeToolbox would make the setter throw ArgumentNullException and end the fill,
            // leaving activeVersion with only the entries stored before that point. Example: once
            // the method has finished, reading activeVersion with the string from
            // DisposeToolbox(29100) gives 0, unless a later assignment stores that same string
            // with another number.
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29100)] = 0;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29111)] = 1;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29124)] = 2;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29141)] = 3;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29162)] = 4;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29175)] = 5;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29190)] = 6;
            // Arguments do not rise in step with the values. Here 29991 sits between 29190 and
            // 29230, and 29209 appears much further down, paired with 114. Because a value is
            // taken from its place in the sequence, moving an assignment up or down changes which
            // string maps to which number, even though no argument changes.
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29991)] = 7;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29230)] = 8;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29249)] = 9;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29270)] = 10;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29287)] = 11;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29296)] = 12;
            // The argument 29307 is used here for value 13 and again further down for value 140.
            // If both calls return the same string, the later assignment replaces this one. The
            // finished table then maps that string to 140, and no key holds 13.
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29307)] = 13;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29320)] = 14;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29333)] = 15;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29344)] = 16;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29353)] = 17;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29360)] = 18;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29367)] = 19;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29378)] = 20;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29387)] = 21;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29396)] = 22;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29403)] = 23;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29414)] = 24;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29425)] = 25;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29434)] = 26;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29445)] = 27;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29464)] = 28;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29473)] = 29;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29484)] = 30;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29499)] = 31;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29516)] = 32;
            // From here to the entry for value 59, the arguments climb by three each step (29521,
            // 29524 … 29599) while the values climb by one from 33. Any entry placed inside this
            // run shifts every value after it.
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29521)] = 33;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29524)] = 34;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29527)] = 35;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29530)] = 36;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29533)] = 37;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29536)] = 38;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29539)] = 39;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29542)] = 40;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29545)] = 41;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29548)] = 42;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29551)] = 43;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29554)] = 44;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29557)] = 45;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29560)] = 46;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29563)] = 47;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29566)] = 48;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29569)] = 49;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29572)] = 50;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29575)] = 51;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29578)] = 52;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29581)] = 53;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29584)] = 54;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29587)] = 55;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29590)] = 56;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29593)] = 57;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29596)] = 58;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29599)] = 59;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29622)] = 60;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29641)] = 61;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29666)] = 62;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29689)] = 63;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30413)] = 64;
            // A second run of the same shape starts here: arguments go from 29729 to 29807 in
            // steps of three, paired with values 65 to 91. The value still depends only on the
            // entry's position in the sequence.
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29729)] = 65;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29732)] = 66;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29735)] = 67;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29738)] = 68;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29741)] = 69;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29744)] = 70;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29747)] = 71;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29750)] = 72;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29753)] = 73;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29756)] = 74;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29759)] = 75;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29762)] = 76;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29765)] = 77;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29768)] = 78;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29771)] = 79;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29774)] = 80;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29777)] = 81;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29780)] = 82;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29783)] = 83;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29786)] = 84;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29789)] = 85;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29792)] = 86;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29795)] = 87;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29798)] = 88;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29801)] = 89;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29804)] = 90;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29807)] = 91;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29826)] = 92;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29833)] = 93;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29854)] = 94;
            // The argument 30225 first appears here with value 95, and it returns for values 97,
            // 109, 111, 112, 117 and 125. If equal arguments give equal strings, each later store
            // overwrites the one before it, so a lookup after the method returns gives 125. Each
            // of 95, 97, 109, 111, 112 and 117 is written only with 30225, so none of those
            // numbers is held by any key in the finished table.
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30225)] = 95;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(36199)] = 96;
            // This is the second store under the 30225 argument. It replaces the 95 written just
            // above with 97, and that value is itself replaced by the store for 109.
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30225)] = 97;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30238)] = 98;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29946)] = 99;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30267)] = 100;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30348)] = 101;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30145)] = 102;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30158)] = 103;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30435)] = 104;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30365)] = 105;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31459)] = 106;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30066)] = 107;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30667)] = 108;
            // This is the third store for 30225. Here 109 replaces 97 and lasts only until the
            // store for 111 a little further down.
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30225)] = 109;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31572)] = 110;
            // Here 111 replaces 109. The very next assignment overwrites it again with 112, so no
            // lookup made after the method returns can give 111.
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30225)] = 111;
            // Here 112 replaces 111, and it stays in place only until the assignment for 117.
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30225)] = 112;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29710)] = 113;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29209)] = 114;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30014)] = 115;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30292)] = 116;
            // Here 117 replaces 112. One more store with 30225 follows, for value 125.
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30225)] = 117;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30132)] = 118;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30600)] = 119;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30456)] = 120;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30820)] = 121;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31924)] = 122;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30093)] = 123;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30745)] = 124;
            // This is the final store for the 30225 argument, so 125 is the value a lookup of that
            // string returns once the method has finished. The intermediate values 95 to 117 exist
            // in the table only while the assignments between the first and last 30225 store are
            // running.
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30225)] = 125;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(32037)] = 126;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31553)] = 127;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29875)] = 128;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29896)] = 129;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29905)] = 130;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29974)] = 131;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29939)] = 132;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30925)] = 133;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29959)] = 134;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30510)] = 135;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31101)] = 136;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30618)] = 137;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30039)] = 138;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30794)] = 139;
            // This is the second use of 29307. If it returns the same string as the earlier call
            // for value 13, then 140 replaces 13 here. It stays, because no later assignment
            // passes 29307.
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(29307)] = 140;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31018)] = 141;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30467)] = 142;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30944)] = 143;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30861)] = 144;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30995)] = 145;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31074)] = 146;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30424)] = 147;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30815)] = 148;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30206)] = 149;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30177)] = 150;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30536)] = 151;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30771)] = 152;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30672)] = 153;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30319)] = 154;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30891)] = 155;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30846)] = 156;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30968)] = 157;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30388)] = 158;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31175)] = 159;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31120)] = 160;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31133)] = 161;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31199)] = 162;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31156)] = 163;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31188)] = 164;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30613)] = 165;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31212)] = 166;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31284)] = 167;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31229)] = 168;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31242)] = 169;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31265)] = 170;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31352)] = 171;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31297)] = 172;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31310)] = 173;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31333)] = 174;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30839)] = 175;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31365)] = 176;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31433)] = 177;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31378)] = 178;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31391)] = 179;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31446)] = 180;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31414)] = 181;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31057)] = 182;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30654)] = 183;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31527)] = 184;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31472)] = 185;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31485)] = 186;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31508)] = 187;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31540)] = 188;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30880)] = 189;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30750)] = 190;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31640)] = 191;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31585)] = 192;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31598)] = 193;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31664)] = 194;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31621)] = 195;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31653)] = 196;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30697)] = 197;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31677)] = 198;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31749)] = 199;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31694)] = 200;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31707)] = 201;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31730)] = 202;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31817)] = 203;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31762)] = 204;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31775)] = 205;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31798)] = 206;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31050)] = 207;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31830)] = 208;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31898)] = 209;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31843)] = 210;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31856)] = 211;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31911)] = 212;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31879)] = 213;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30912)] = 214;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30732)] = 215;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31992)] = 216;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31937)] = 217;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31950)] = 218;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(31973)] = 219;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(32005)] = 220;
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(30957)] = 221;
            // This is the last entry, with value 222, so the values written run from 0 to 222 with
            // none skipped. If the repeated arguments produce repeated strings, the finished table
            // holds fewer keys than there are assignments, and it lacks the values that were
            // overwritten. Nothing after this point checks the number of keys or their contents
            // before the method returns.
            FunctionOptions.activeVersion[TreeNodeList.DisposeToolbox(32018)] = 222;
        }
    }
}
