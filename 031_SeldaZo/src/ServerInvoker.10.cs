/*
 * Builds a lookup table from strings to integer codes. AddPackage replaces the static field
 * windowInitialized with a new Dictionary<string, int> and fills it with one indexer write per
 * statement. Each key is the string that ReferenceAttribute.CopyFunction returns for a fixed
 * integer argument, so the argument never enters the table. Most codes are reached from two keys
 * and a few from one. The codes run from 0 to 94 and then from 129 to 222, with nothing in
 * between, and statement order decides the result whenever two calls return equal strings.
 */
namespace SeldaZo
{
    using System.Collections.Generic;

    internal partial class ServerInvoker : ConditionSerializer
    {
        /// <summary>
        /// The method takes no input, returns nothing and works only through its effect on
        /// windowInitialized. Lookups through that field see these entries only after this method
        /// has finished. Calling it again discards the earlier dictionary, together with anything
        /// added to it since, and rebuilds the same writes from scratch. After that, the field
        /// points at a table holding exactly the entries written below.
        /// </summary>
        static void AddPackage()
        {
            // A fresh instance is created rather than clearing an existing one. Any reference to
            // the previous dictionary held elsewhere keeps the old contents, while lookups through
            // the field see only this new table. The parameterless constructor uses the default
            // string comparer, which is ordinal and case-sensitive, so two strings that differ
            // only in letter case would become separate entries.
            windowInitialized = new Dictionary<string, int>();
            // Every statement stores its key through the indexer rather than Add. A key not yet
            // present is inserted, and a key already present has its value overwritten without any
            // exception, so the table never rejects a repeated key. Code 0 is reached from this
            // single key only.
            windowInitialized[ReferenceAttribute.CopyFunction(31891)] = 0;
            // Code 1 also has one key. A lookup for it succeeds only for the exact string this
            // call returns.
            windowInitialized[ReferenceAttribute.CopyFunction(31902)] = 1;
            windowInitialized[ReferenceAttribute.CopyFunction(38987)] = 2;
            // Codes can be shared: 2 is written under two different arguments, so a lookup of
            // either resulting string returns 2. Mapping back from a code to its key is therefore
            // not unique.
            windowInitialized[ReferenceAttribute.CopyFunction(31915)] = 2;
            windowInitialized[ReferenceAttribute.CopyFunction(31932)] = 3;
            windowInitialized[ReferenceAttribute.CopyFunction(39006)] = 4;
            windowInitialized[ReferenceAttribute.CopyFunction(31953)] = 4;
            // Codes 5 through 31 mostly get one key each. In that stretch, only 7, 10 and 13
            // receive a second statement.
            windowInitialized[ReferenceAttribute.CopyFunction(31966)] = 5;
            windowInitialized[ReferenceAttribute.CopyFunction(31981)] = 6;
            // Worked example: after AddPackage, looking up the string from CopyFunction(39029)
            // gives 7, and the string from CopyFunction(32770) also gives 7. That holds unless
            // either string is written again by a later statement, which would replace the 7.
            windowInitialized[ReferenceAttribute.CopyFunction(39029)] = 7;
            windowInitialized[ReferenceAttribute.CopyFunction(32770)] = 7;
            windowInitialized[ReferenceAttribute.CopyFunction(32021)] = 8;
            windowInitialized[ReferenceAttribute.CopyFunction(32040)] = 9;
            windowInitialized[ReferenceAttribute.CopyFunction(39046)] = 10;
            windowInitialized[ReferenceAttribute.CopyFunction(32061)] = 10;
            windowInitialized[ReferenceAttribute.CopyFunction(32078)] = 11;
            windowInitialized[ReferenceAttribute.CopyFunction(32087)] = 12;
            windowInitialized[ReferenceAttribute.CopyFunction(33818)] = 13;
            // The argument 32098 is used again further down, for code 141. If CopyFunction gives
            // the same string for the same argument, that later write replaces this entry, so the
            // string ends up mapped to 141. Code 13 would then be reachable only through the key
            // written just before this one.
            windowInitialized[ReferenceAttribute.CopyFunction(32098)] = 13;
            // Codes 14 through 31 each appear exactly once, one key per code, in ascending order.
            windowInitialized[ReferenceAttribute.CopyFunction(32111)] = 14;
            windowInitialized[ReferenceAttribute.CopyFunction(32124)] = 15;
            windowInitialized[ReferenceAttribute.CopyFunction(32135)] = 16;
            windowInitialized[ReferenceAttribute.CopyFunction(32144)] = 17;
            windowInitialized[ReferenceAttribute.CopyFunction(32151)] = 18;
            windowInitialized[ReferenceAttribute.CopyFunction(32158)] = 19;
            windowInitialized[ReferenceAttribute.CopyFunction(32169)] = 20;
            windowInitialized[ReferenceAttribute.CopyFunction(32178)] = 21;
            windowInitialized[ReferenceAttribute.CopyFunction(32187)] = 22;
            windowInitialized[ReferenceAttribute.CopyFunction(32194)] = 23;
            windowInitialized[ReferenceAttribute.CopyFunction(32205)] = 24;
            windowInitialized[ReferenceAttribute.CopyFunction(32216)] = 25;
            windowInitialized[ReferenceAttribute.CopyFunction(32225)] = 26;
            windowInitialized[ReferenceAttribute.CopyFunction(32236)] = 27;
            windowInitialized[ReferenceAttribute.CopyFunction(32255)] = 28;
            windowInitialized[ReferenceAttribute.CopyFunction(32264)] = 29;
            windowInitialized[ReferenceAttribute.CopyFunction(32275)] = 30;
            windowInitialized[ReferenceAttribute.CopyFunction(32290)] = 31;
            // From code 32 onward, codes come in two consecutive statements with the same value, a
            // first key and then a second key. Either string looks up the same code, so callers
            // can use both spellings interchangeably.
            windowInitialized[ReferenceAttribute.CopyFunction(39071)] = 32;
            windowInitialized[ReferenceAttribute.CopyFunction(32307)] = 32;
            windowInitialized[ReferenceAttribute.CopyFunction(39090)] = 33;
            windowInitialized[ReferenceAttribute.CopyFunction(32312)] = 33;
            windowInitialized[ReferenceAttribute.CopyFunction(39101)] = 34;
            windowInitialized[ReferenceAttribute.CopyFunction(32315)] = 34;
            windowInitialized[ReferenceAttribute.CopyFunction(39110)] = 35;
            windowInitialized[ReferenceAttribute.CopyFunction(32318)] = 35;
            windowInitialized[ReferenceAttribute.CopyFunction(38751)] = 36;
            windowInitialized[ReferenceAttribute.CopyFunction(32321)] = 36;
            windowInitialized[ReferenceAttribute.CopyFunction(39117)] = 37;
            windowInitialized[ReferenceAttribute.CopyFunction(32324)] = 37;
            windowInitialized[ReferenceAttribute.CopyFunction(39132)] = 38;
            windowInitialized[ReferenceAttribute.CopyFunction(32327)] = 38;
            windowInitialized[ReferenceAttribute.CopyFunction(39139)] = 39;
            windowInitialized[ReferenceAttribute.CopyFunction(32330)] = 39;
            windowInitialized[ReferenceAttribute.CopyFunction(39150)] = 40;
            // The second key for 40 comes from the argument 166, which is far below the
            // surrounding arguments. Only the resulting string matters to the table, not the size
            // or order of the argument.
            windowInitialized[ReferenceAttribute.CopyFunction(166)] = 40;
            windowInitialized[ReferenceAttribute.CopyFunction(39157)] = 41;
            windowInitialized[ReferenceAttribute.CopyFunction(32333)] = 41;
            windowInitialized[ReferenceAttribute.CopyFunction(39166)] = 42;
            windowInitialized[ReferenceAttribute.CopyFunction(32336)] = 42;
            windowInitialized[ReferenceAttribute.CopyFunction(39179)] = 43;
            windowInitialized[ReferenceAttribute.CopyFunction(32339)] = 43;
            windowInitialized[ReferenceAttribute.CopyFunction(39190)] = 44;
            windowInitialized[ReferenceAttribute.CopyFunction(32342)] = 44;
            windowInitialized[ReferenceAttribute.CopyFunction(39203)] = 45;
            windowInitialized[ReferenceAttribute.CopyFunction(32345)] = 45;
            windowInitialized[ReferenceAttribute.CopyFunction(39208)] = 46;
            windowInitialized[ReferenceAttribute.CopyFunction(32348)] = 46;
            windowInitialized[ReferenceAttribute.CopyFunction(39213)] = 47;
            windowInitialized[ReferenceAttribute.CopyFunction(32351)] = 47;
            windowInitialized[ReferenceAttribute.CopyFunction(39228)] = 48;
            windowInitialized[ReferenceAttribute.CopyFunction(32354)] = 48;
            windowInitialized[ReferenceAttribute.CopyFunction(39233)] = 49;
            windowInitialized[ReferenceAttribute.CopyFunction(32357)] = 49;
            windowInitialized[ReferenceAttribute.CopyFunction(39244)] = 50;
            windowInitialized[ReferenceAttribute.CopyFunction(32360)] = 50;
            windowInitialized[ReferenceAttribute.CopyFunction(39251)] = 51;
            windowInitialized[ReferenceAttribute.CopyFunction(32363)] = 51;
            windowInitialized[ReferenceAttribute.CopyFunction(39262)] = 52;
            windowInitialized[ReferenceAttribute.CopyFunction(32366)] = 52;
            windowInitialized[ReferenceAttribute.CopyFunction(39269)] = 53;
            windowInitialized[ReferenceAttribute.CopyFunction(32369)] = 53;
            windowInitialized[ReferenceAttribute.CopyFunction(39284)] = 54;
            // Code 54 likewise takes its second key from the small argument 163; the pairing works
            // the same as for its neighbours.
            windowInitialized[ReferenceAttribute.CopyFunction(163)] = 54;
            windowInitialized[ReferenceAttribute.CopyFunction(38702)] = 55;
            windowInitialized[ReferenceAttribute.CopyFunction(32372)] = 55;
            windowInitialized[ReferenceAttribute.CopyFunction(39297)] = 56;
            windowInitialized[ReferenceAttribute.CopyFunction(32375)] = 56;
            windowInitialized[ReferenceAttribute.CopyFunction(39302)] = 57;
            windowInitialized[ReferenceAttribute.CopyFunction(32378)] = 57;
            windowInitialized[ReferenceAttribute.CopyFunction(39309)] = 58;
            windowInitialized[ReferenceAttribute.CopyFunction(32381)] = 58;
            // Code 59 has a single key and breaks the run of pairs. In this stretch, 61 and 63
            // also have one key each, while 60 and 62 keep the two-key pattern.
            windowInitialized[ReferenceAttribute.CopyFunction(32384)] = 59;
            windowInitialized[ReferenceAttribute.CopyFunction(39318)] = 60;
            windowInitialized[ReferenceAttribute.CopyFunction(32407)] = 60;
            windowInitialized[ReferenceAttribute.CopyFunction(32426)] = 61;
            windowInitialized[ReferenceAttribute.CopyFunction(39337)] = 62;
            windowInitialized[ReferenceAttribute.CopyFunction(32451)] = 62;
            windowInitialized[ReferenceAttribute.CopyFunction(32474)] = 63;
            // From 64 through 90, every code again gets exactly two statements, first key then
            // second key.
            windowInitialized[ReferenceAttribute.CopyFunction(39364)] = 64;
            windowInitialized[ReferenceAttribute.CopyFunction(33192)] = 64;
            windowInitialized[ReferenceAttribute.CopyFunction(39383)] = 65;
            windowInitialized[ReferenceAttribute.CopyFunction(32514)] = 65;
            windowInitialized[ReferenceAttribute.CopyFunction(39394)] = 66;
            windowInitialized[ReferenceAttribute.CopyFunction(32517)] = 66;
            windowInitialized[ReferenceAttribute.CopyFunction(39403)] = 67;
            windowInitialized[ReferenceAttribute.CopyFunction(32520)] = 67;
            windowInitialized[ReferenceAttribute.CopyFunction(39410)] = 68;
            windowInitialized[ReferenceAttribute.CopyFunction(30634)] = 68;
            windowInitialized[ReferenceAttribute.CopyFunction(39421)] = 69;
            windowInitialized[ReferenceAttribute.CopyFunction(32523)] = 69;
            windowInitialized[ReferenceAttribute.CopyFunction(39436)] = 70;
            windowInitialized[ReferenceAttribute.CopyFunction(32526)] = 70;
            windowInitialized[ReferenceAttribute.CopyFunction(39443)] = 71;
            windowInitialized[ReferenceAttribute.CopyFunction(31032)] = 71;
            windowInitialized[ReferenceAttribute.CopyFunction(39454)] = 72;
            windowInitialized[ReferenceAttribute.CopyFunction(32529)] = 72;
            windowInitialized[ReferenceAttribute.CopyFunction(39461)] = 73;
            windowInitialized[ReferenceAttribute.CopyFunction(32532)] = 73;
            windowInitialized[ReferenceAttribute.CopyFunction(39470)] = 74;
            windowInitialized[ReferenceAttribute.CopyFunction(32535)] = 74;
            windowInitialized[ReferenceAttribute.CopyFunction(39479)] = 75;
            windowInitialized[ReferenceAttribute.CopyFunction(32538)] = 75;
            windowInitialized[ReferenceAttribute.CopyFunction(39490)] = 76;
            windowInitialized[ReferenceAttribute.CopyFunction(32541)] = 76;
            // The argument 33594 is used here for 77 and again later for 149. If both calls return
            // the same string, the later write decides, leaving 77 reachable only through the key
            // in the next statement.
            windowInitialized[ReferenceAttribute.CopyFunction(33594)] = 77;
            windowInitialized[ReferenceAttribute.CopyFunction(32544)] = 77;
            windowInitialized[ReferenceAttribute.CopyFunction(39503)] = 78;
            windowInitialized[ReferenceAttribute.CopyFunction(32547)] = 78;
            windowInitialized[ReferenceAttribute.CopyFunction(39508)] = 79;
            windowInitialized[ReferenceAttribute.CopyFunction(32550)] = 79;
            windowInitialized[ReferenceAttribute.CopyFunction(38680)] = 80;
            windowInitialized[ReferenceAttribute.CopyFunction(32553)] = 80;
            windowInitialized[ReferenceAttribute.CopyFunction(39523)] = 81;
            windowInitialized[ReferenceAttribute.CopyFunction(32556)] = 81;
            windowInitialized[ReferenceAttribute.CopyFunction(39534)] = 82;
            windowInitialized[ReferenceAttribute.CopyFunction(32559)] = 82;
            windowInitialized[ReferenceAttribute.CopyFunction(39541)] = 83;
            windowInitialized[ReferenceAttribute.CopyFunction(32562)] = 83;
            windowInitialized[ReferenceAttribute.CopyFunction(39552)] = 84;
            windowInitialized[ReferenceAttribute.CopyFunction(32565)] = 84;
            windowInitialized[ReferenceAttribute.CopyFunction(39559)] = 85;
            windowInitialized[ReferenceAttribute.CopyFunction(32568)] = 85;
            windowInitialized[ReferenceAttribute.CopyFunction(39574)] = 86;
            windowInitialized[ReferenceAttribute.CopyFunction(32571)] = 86;
            windowInitialized[ReferenceAttribute.CopyFunction(39587)] = 87;
            windowInitialized[ReferenceAttribute.CopyFunction(32574)] = 87;
            windowInitialized[ReferenceAttribute.CopyFunction(39598)] = 88;
            windowInitialized[ReferenceAttribute.CopyFunction(32577)] = 88;
            windowInitialized[ReferenceAttribute.CopyFunction(39603)] = 89;
            windowInitialized[ReferenceAttribute.CopyFunction(32580)] = 89;
            windowInitialized[ReferenceAttribute.CopyFunction(39610)] = 90;
            windowInitialized[ReferenceAttribute.CopyFunction(32583)] = 90;
            // Codes 91, 92 and 93 each have one key. Code 94, written next, is the last code
            // before the gap.
            windowInitialized[ReferenceAttribute.CopyFunction(32586)] = 91;
            windowInitialized[ReferenceAttribute.CopyFunction(32605)] = 92;
            windowInitialized[ReferenceAttribute.CopyFunction(32612)] = 93;
            windowInitialized[ReferenceAttribute.CopyFunction(39619)] = 94;
            windowInitialized[ReferenceAttribute.CopyFunction(32633)] = 94;
            // Codes jump from 94 to 129 here. No statement writes any value from 95 through 128,
            // so no key yields those codes, and callers cannot treat the codes as a contiguous
            // range or size an array by counting entries.
            windowInitialized[ReferenceAttribute.CopyFunction(39634)] = 129;
            windowInitialized[ReferenceAttribute.CopyFunction(32654)] = 129;
            windowInitialized[ReferenceAttribute.CopyFunction(39651)] = 130;
            windowInitialized[ReferenceAttribute.CopyFunction(32675)] = 130;
            windowInitialized[ReferenceAttribute.CopyFunction(38579)] = 131;
            windowInitialized[ReferenceAttribute.CopyFunction(32684)] = 131;
            // Code 132 is given two keys like its neighbours. Both arguments come from the range
            // otherwise used for second keys, but that has no effect on lookup.
            windowInitialized[ReferenceAttribute.CopyFunction(32701)] = 132;
            windowInitialized[ReferenceAttribute.CopyFunction(32753)] = 132;
            windowInitialized[ReferenceAttribute.CopyFunction(38562)] = 133;
            windowInitialized[ReferenceAttribute.CopyFunction(32718)] = 133;
            windowInitialized[ReferenceAttribute.CopyFunction(32725)] = 134;
            windowInitialized[ReferenceAttribute.CopyFunction(33704)] = 134;
            windowInitialized[ReferenceAttribute.CopyFunction(39664)] = 135;
            windowInitialized[ReferenceAttribute.CopyFunction(32738)] = 135;
            windowInitialized[ReferenceAttribute.CopyFunction(39673)] = 136;
            windowInitialized[ReferenceAttribute.CopyFunction(33289)] = 136;
            windowInitialized[ReferenceAttribute.CopyFunction(39688)] = 137;
            windowInitialized[ReferenceAttribute.CopyFunction(33880)] = 137;
            windowInitialized[ReferenceAttribute.CopyFunction(39699)] = 138;
            windowInitialized[ReferenceAttribute.CopyFunction(33397)] = 138;
            windowInitialized[ReferenceAttribute.CopyFunction(39710)] = 139;
            windowInitialized[ReferenceAttribute.CopyFunction(32818)] = 139;
            windowInitialized[ReferenceAttribute.CopyFunction(39729)] = 140;
            // The argument 33573 is used here for 140 and again later for 184. With equal strings
            // from equal arguments, the later write stands, and 140 keeps only its first key.
            windowInitialized[ReferenceAttribute.CopyFunction(33573)] = 140;
            windowInitialized[ReferenceAttribute.CopyFunction(39748)] = 141;
            // This is the second use of argument 32098, first seen for code 13. Because this write
            // comes later, its value 141 is the one that remains if both calls return the same
            // string.
            windowInitialized[ReferenceAttribute.CopyFunction(32098)] = 141;
            windowInitialized[ReferenceAttribute.CopyFunction(39763)] = 142;
            windowInitialized[ReferenceAttribute.CopyFunction(33797)] = 142;
            windowInitialized[ReferenceAttribute.CopyFunction(39784)] = 143;
            windowInitialized[ReferenceAttribute.CopyFunction(33246)] = 143;
            // Codes 144 and 145 have one key each. The two-key pattern resumes at 146.
            windowInitialized[ReferenceAttribute.CopyFunction(33723)] = 144;
            windowInitialized[ReferenceAttribute.CopyFunction(33640)] = 145;
            windowInitialized[ReferenceAttribute.CopyFunction(39803)] = 146;
            windowInitialized[ReferenceAttribute.CopyFunction(33774)] = 146;
            windowInitialized[ReferenceAttribute.CopyFunction(38598)] = 147;
            windowInitialized[ReferenceAttribute.CopyFunction(33853)] = 147;
            // The argument 33836 is written here for 148 and again later for 183. If the strings
            // match, the later write decides, and 148 would keep only the key from the next
            // statement.
            windowInitialized[ReferenceAttribute.CopyFunction(33836)] = 148;
            windowInitialized[ReferenceAttribute.CopyFunction(33203)] = 148;
            windowInitialized[ReferenceAttribute.CopyFunction(39816)] = 149;
            // Argument 33594 returns here as the second key for 149. If its string equals the one
            // written for 77, this write replaces that value with 149.
            windowInitialized[ReferenceAttribute.CopyFunction(33594)] = 149;
            windowInitialized[ReferenceAttribute.CopyFunction(38623)] = 150;
            windowInitialized[ReferenceAttribute.CopyFunction(32985)] = 150;
            windowInitialized[ReferenceAttribute.CopyFunction(33004)] = 151;
            windowInitialized[ReferenceAttribute.CopyFunction(32956)] = 151;
            // The argument 33691 is used again later for code 215. If the strings match, that
            // later write leaves 152 with only the key from the next statement.
            windowInitialized[ReferenceAttribute.CopyFunction(33691)] = 152;
            windowInitialized[ReferenceAttribute.CopyFunction(33315)] = 152;
            windowInitialized[ReferenceAttribute.CopyFunction(38545)] = 153;
            windowInitialized[ReferenceAttribute.CopyFunction(33550)] = 153;
            windowInitialized[ReferenceAttribute.CopyFunction(39841)] = 154;
            windowInitialized[ReferenceAttribute.CopyFunction(33451)] = 154;
            windowInitialized[ReferenceAttribute.CopyFunction(38728)] = 155;
            windowInitialized[ReferenceAttribute.CopyFunction(33098)] = 155;
            windowInitialized[ReferenceAttribute.CopyFunction(33127)] = 156;
            windowInitialized[ReferenceAttribute.CopyFunction(33670)] = 156;
            windowInitialized[ReferenceAttribute.CopyFunction(39864)] = 157;
            windowInitialized[ReferenceAttribute.CopyFunction(33625)] = 157;
            windowInitialized[ReferenceAttribute.CopyFunction(39887)] = 158;
            windowInitialized[ReferenceAttribute.CopyFunction(33747)] = 158;
            windowInitialized[ReferenceAttribute.CopyFunction(39912)] = 159;
            windowInitialized[ReferenceAttribute.CopyFunction(33167)] = 159;
            windowInitialized[ReferenceAttribute.CopyFunction(39941)] = 160;
            windowInitialized[ReferenceAttribute.CopyFunction(33954)] = 160;
            windowInitialized[ReferenceAttribute.CopyFunction(39952)] = 161;
            windowInitialized[ReferenceAttribute.CopyFunction(33899)] = 161;
            windowInitialized[ReferenceAttribute.CopyFunction(39969)] = 162;
            windowInitialized[ReferenceAttribute.CopyFunction(33912)] = 162;
            windowInitialized[ReferenceAttribute.CopyFunction(39986)] = 163;
            windowInitialized[ReferenceAttribute.CopyFunction(33978)] = 163;
            windowInitialized[ReferenceAttribute.CopyFunction(40009)] = 164;
            windowInitialized[ReferenceAttribute.CopyFunction(33935)] = 164;
            windowInitialized[ReferenceAttribute.CopyFunction(40038)] = 165;
            windowInitialized[ReferenceAttribute.CopyFunction(33967)] = 165;
            windowInitialized[ReferenceAttribute.CopyFunction(40059)] = 166;
            windowInitialized[ReferenceAttribute.CopyFunction(33392)] = 166;
            windowInitialized[ReferenceAttribute.CopyFunction(40076)] = 167;
            windowInitialized[ReferenceAttribute.CopyFunction(33991)] = 167;
            windowInitialized[ReferenceAttribute.CopyFunction(40101)] = 168;
            windowInitialized[ReferenceAttribute.CopyFunction(34063)] = 168;
            windowInitialized[ReferenceAttribute.CopyFunction(40112)] = 169;
            windowInitialized[ReferenceAttribute.CopyFunction(34008)] = 169;
            windowInitialized[ReferenceAttribute.CopyFunction(40141)] = 170;
            windowInitialized[ReferenceAttribute.CopyFunction(34021)] = 170;
            windowInitialized[ReferenceAttribute.CopyFunction(40170)] = 171;
            windowInitialized[ReferenceAttribute.CopyFunction(34044)] = 171;
            windowInitialized[ReferenceAttribute.CopyFunction(40189)] = 172;
            windowInitialized[ReferenceAttribute.CopyFunction(34131)] = 172;
            windowInitialized[ReferenceAttribute.CopyFunction(40214)] = 173;
            windowInitialized[ReferenceAttribute.CopyFunction(34076)] = 173;
            windowInitialized[ReferenceAttribute.CopyFunction(40239)] = 174;
            windowInitialized[ReferenceAttribute.CopyFunction(34089)] = 174;
            windowInitialized[ReferenceAttribute.CopyFunction(40254)] = 175;
            windowInitialized[ReferenceAttribute.CopyFunction(34112)] = 175;
            windowInitialized[ReferenceAttribute.CopyFunction(40275)] = 176;
            windowInitialized[ReferenceAttribute.CopyFunction(33618)] = 176;
            windowInitialized[ReferenceAttribute.CopyFunction(40286)] = 177;
            windowInitialized[ReferenceAttribute.CopyFunction(34144)] = 177;
            windowInitialized[ReferenceAttribute.CopyFunction(40303)] = 178;
            windowInitialized[ReferenceAttribute.CopyFunction(34212)] = 178;
            windowInitialized[ReferenceAttribute.CopyFunction(40330)] = 179;
            windowInitialized[ReferenceAttribute.CopyFunction(34157)] = 179;
            windowInitialized[ReferenceAttribute.CopyFunction(40359)] = 180;
            windowInitialized[ReferenceAttribute.CopyFunction(34170)] = 180;
            windowInitialized[ReferenceAttribute.CopyFunction(38665)] = 181;
            windowInitialized[ReferenceAttribute.CopyFunction(34225)] = 181;
            windowInitialized[ReferenceAttribute.CopyFunction(38713)] = 182;
            windowInitialized[ReferenceAttribute.CopyFunction(34193)] = 182;
            windowInitialized[ReferenceAttribute.CopyFunction(40388)] = 183;
            // This key reuses the argument already written for 148. Being the later write, it
            // makes the string map to 183 whenever the two calls return the same string.
            windowInitialized[ReferenceAttribute.CopyFunction(33836)] = 183;
            // This key reuses the argument already written for 140, and the same rule applies: if
            // the strings match, the value 184 replaces 140. Codes 183 and 184 still end up with
            // two keys each either way.
            windowInitialized[ReferenceAttribute.CopyFunction(33573)] = 184;
            windowInitialized[ReferenceAttribute.CopyFunction(33433)] = 184;
            windowInitialized[ReferenceAttribute.CopyFunction(40403)] = 185;
            windowInitialized[ReferenceAttribute.CopyFunction(34306)] = 185;
            windowInitialized[ReferenceAttribute.CopyFunction(40424)] = 186;
            windowInitialized[ReferenceAttribute.CopyFunction(34251)] = 186;
            windowInitialized[ReferenceAttribute.CopyFunction(40443)] = 187;
            windowInitialized[ReferenceAttribute.CopyFunction(34264)] = 187;
            windowInitialized[ReferenceAttribute.CopyFunction(40468)] = 188;
            windowInitialized[ReferenceAttribute.CopyFunction(34287)] = 188;
            windowInitialized[ReferenceAttribute.CopyFunction(40493)] = 189;
            windowInitialized[ReferenceAttribute.CopyFunction(34319)] = 189;
            windowInitialized[ReferenceAttribute.CopyFunction(40514)] = 190;
            windowInitialized[ReferenceAttribute.CopyFunction(33659)] = 190;
            windowInitialized[ReferenceAttribute.CopyFunction(40541)] = 191;
            windowInitialized[ReferenceAttribute.CopyFunction(33529)] = 191;
            windowInitialized[ReferenceAttribute.CopyFunction(38795)] = 192;
            windowInitialized[ReferenceAttribute.CopyFunction(34419)] = 192;
            windowInitialized[ReferenceAttribute.CopyFunction(40566)] = 193;
            windowInitialized[ReferenceAttribute.CopyFunction(34364)] = 193;
            windowInitialized[ReferenceAttribute.CopyFunction(40585)] = 194;
            windowInitialized[ReferenceAttribute.CopyFunction(34377)] = 194;
            windowInitialized[ReferenceAttribute.CopyFunction(40610)] = 195;
            windowInitialized[ReferenceAttribute.CopyFunction(34443)] = 195;
            windowInitialized[ReferenceAttribute.CopyFunction(40637)] = 196;
            windowInitialized[ReferenceAttribute.CopyFunction(34400)] = 196;
            windowInitialized[ReferenceAttribute.CopyFunction(38646)] = 197;
            windowInitialized[ReferenceAttribute.CopyFunction(34432)] = 197;
            windowInitialized[ReferenceAttribute.CopyFunction(40664)] = 198;
            windowInitialized[ReferenceAttribute.CopyFunction(33476)] = 198;
            windowInitialized[ReferenceAttribute.CopyFunction(40687)] = 199;
            windowInitialized[ReferenceAttribute.CopyFunction(34456)] = 199;
            windowInitialized[ReferenceAttribute.CopyFunction(40710)] = 200;
            windowInitialized[ReferenceAttribute.CopyFunction(34528)] = 200;
            windowInitialized[ReferenceAttribute.CopyFunction(40733)] = 201;
            windowInitialized[ReferenceAttribute.CopyFunction(34473)] = 201;
            windowInitialized[ReferenceAttribute.CopyFunction(40760)] = 202;
            windowInitialized[ReferenceAttribute.CopyFunction(34486)] = 202;
            windowInitialized[ReferenceAttribute.CopyFunction(40787)] = 203;
            windowInitialized[ReferenceAttribute.CopyFunction(34509)] = 203;
            windowInitialized[ReferenceAttribute.CopyFunction(40814)] = 204;
            windowInitialized[ReferenceAttribute.CopyFunction(34596)] = 204;
            windowInitialized[ReferenceAttribute.CopyFunction(40837)] = 205;
            windowInitialized[ReferenceAttribute.CopyFunction(34541)] = 205;
            windowInitialized[ReferenceAttribute.CopyFunction(40862)] = 206;
            windowInitialized[ReferenceAttribute.CopyFunction(34554)] = 206;
            windowInitialized[ReferenceAttribute.CopyFunction(40885)] = 207;
            windowInitialized[ReferenceAttribute.CopyFunction(34577)] = 207;
            // Code 208 is the only single-key code in the upper block apart from 144 and 145.
            windowInitialized[ReferenceAttribute.CopyFunction(33829)] = 208;
            windowInitialized[ReferenceAttribute.CopyFunction(40900)] = 209;
            windowInitialized[ReferenceAttribute.CopyFunction(34609)] = 209;
            windowInitialized[ReferenceAttribute.CopyFunction(38685)] = 210;
            windowInitialized[ReferenceAttribute.CopyFunction(34677)] = 210;
            windowInitialized[ReferenceAttribute.CopyFunction(40921)] = 211;
            windowInitialized[ReferenceAttribute.CopyFunction(34622)] = 211;
            windowInitialized[ReferenceAttribute.CopyFunction(40942)] = 212;
            windowInitialized[ReferenceAttribute.CopyFunction(34635)] = 212;
            windowInitialized[ReferenceAttribute.CopyFunction(40963)] = 213;
            windowInitialized[ReferenceAttribute.CopyFunction(34690)] = 213;
            windowInitialized[ReferenceAttribute.CopyFunction(40984)] = 214;
            windowInitialized[ReferenceAttribute.CopyFunction(34658)] = 214;
            windowInitialized[ReferenceAttribute.CopyFunction(41009)] = 215;
            // The argument 33691 was used earlier for code 152. This later write is the one that
            // holds when both calls give equal strings, so the string would map to 215.
            windowInitialized[ReferenceAttribute.CopyFunction(33691)] = 215;
            windowInitialized[ReferenceAttribute.CopyFunction(41034)] = 216;
            windowInitialized[ReferenceAttribute.CopyFunction(33511)] = 216;
            windowInitialized[ReferenceAttribute.CopyFunction(41059)] = 217;
            windowInitialized[ReferenceAttribute.CopyFunction(34771)] = 217;
            windowInitialized[ReferenceAttribute.CopyFunction(41088)] = 218;
            windowInitialized[ReferenceAttribute.CopyFunction(34716)] = 218;
            windowInitialized[ReferenceAttribute.CopyFunction(41117)] = 219;
            windowInitialized[ReferenceAttribute.CopyFunction(34729)] = 219;
            windowInitialized[ReferenceAttribute.CopyFunction(41146)] = 220;
            windowInitialized[ReferenceAttribute.CopyFunction(34752)] = 220;
            windowInitialized[ReferenceAttribute.CopyFunction(41171)] = 221;
            windowInitialized[ReferenceAttribute.CopyFunction(34784)] = 221;
            windowInitialized[ReferenceAttribute.CopyFunction(41198)] = 222;
            // This last write sets 222, the highest code in the table, and the method then
            // returns. The final entry count equals the number of distinct strings produced, which
            // is lower than the number of statements whenever two calls return the same string.
            windowInitialized[ReferenceAttribute.CopyFunction(33736)] = 222;
        }
    }
}
