/*
 * Builds a static lookup table that maps string keys to integer values, shared by every part of
 * TextFileSerializer. ClearSolution throws away whatever dictionary the field held and fills a new
 * one. Each key comes from StubSettings.RegisterTemplate called with an integer argument, and each
 * value is written through the indexer. Most values get two different keys, and a few arguments
 * are used twice with different values, so the order of the assignments decides the final content.
 * The field stays null until ClearSolution has run, so any code that reads it needs that call
 * first.
 */
namespace SeldaZo
{
    internal partial class TextFileSerializer : AspectOptions
    {
    /// <summary>
    /// The field is static, so there is one table for the whole type, and a rebuild is seen by
    /// every instance. It is not readonly and starts as null. Lookups use the default string
    /// equality, which is ordinal and case-sensitive, so keys that differ only in letter case are
    /// separate entries.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, int> childSyncObject;
    /// <summary>
    /// Each call builds the whole table again from nothing. Because a new dictionary replaces the
    /// old one rather than the old one being cleared, code that kept a reference to the previous
    /// dictionary goes on seeing the previous entries. After the method returns, the field holds
    /// the value assigned to every key, but a key assigned twice ends up with whichever value was
    /// assigned last.
    /// </summary>
    private static void ClearSolution()
    {
    // The new, empty dictionary is stored in the field before any entry is added, so the field
    // points at the table while it is still being filled. If any RegisterTemplate call or key
    // insertion throws, the method stops there, the old table is already unreachable through the
    // field, and the field keeps a partly filled table holding only the entries made before the
    // failure.
    childSyncObject = new System.Collections.Generic.Dictionary<string, int>();
            // Every entry is written with the indexer, not Add. An existing key is therefore
            // overwritten silently, where Add would raise ArgumentException, and a null key still
            // makes the indexer throw ArgumentNullException. Example: this line stores value 0
            // under the string returned for argument 31891, and if a later line produced the same
            // string, the later value would replace 0.
            childSyncObject[StubSettings.RegisterTemplate(31891)] = 0;
            childSyncObject[StubSettings.RegisterTemplate(31902)] = 1;
            // This entry and the next both map to 2 with different arguments. From here on, most
            // values get a pair of keys, so looking up a key always yields one integer, but going
            // back from an integer to a single key is not unique. For example, value 2 has two
            // keys and value 4 has two.
            childSyncObject[StubSettings.RegisterTemplate(38987)] = 2;
            childSyncObject[StubSettings.RegisterTemplate(31915)] = 2;
            // Value 3 has a single key, and entries with one key and entries with a pair of keys
            // are mixed throughout. Values 5, 6, 8, 9, 11, 12 and 14 through 31 each get exactly
            // one key, which keeps the values contiguous while the number of keys per value
            // changes from one to two.
            childSyncObject[StubSettings.RegisterTemplate(31932)] = 3;
            childSyncObject[StubSettings.RegisterTemplate(39006)] = 4;
            childSyncObject[StubSettings.RegisterTemplate(31953)] = 4;
            childSyncObject[StubSettings.RegisterTemplate(31966)] = 5;
            childSyncObject[StubSettings.RegisterTemplate(31981)] = 6;
            childSyncObject[StubSettings.RegisterTemplate(39029)] = 7;
            childSyncObject[StubSettings.RegisterTemplate(32770)] = 7;
            childSyncObject[StubSettings.RegisterTemplate(32021)] = 8;
            childSyncObject[StubSettings.RegisterTemplate(32040)] = 9;
            childSyncObject[StubSettings.RegisterTemplate(39046)] = 10;
            childSyncObject[StubSettings.RegisterTemplate(32061)] = 10;
            childSyncObject[StubSettings.RegisterTemplate(32078)] = 11;
            childSyncObject[StubSettings.RegisterTemplate(32087)] = 12;
            childSyncObject[StubSettings.RegisterTemplate(33818)] = 13;
            // Argument 32098 appears again further down with value 141. If RegisterTemplate
            // returns equal strings for equal arguments, this key holds 13 only until that later
            // line runs, which then changes it to 141. In that case value 13 is left reachable
            // only through the key from argument 33818 above.
            childSyncObject[StubSettings.RegisterTemplate(32098)] = 13;
            childSyncObject[StubSettings.RegisterTemplate(32111)] = 14;
            childSyncObject[StubSettings.RegisterTemplate(32124)] = 15;
            childSyncObject[StubSettings.RegisterTemplate(32135)] = 16;
            childSyncObject[StubSettings.RegisterTemplate(32144)] = 17;
            childSyncObject[StubSettings.RegisterTemplate(32151)] = 18;
            childSyncObject[StubSettings.RegisterTemplate(32158)] = 19;
            childSyncObject[StubSettings.RegisterTemplate(32169)] = 20;
            childSyncObject[StubSettings.RegisterTemplate(32178)] = 21;
            childSyncObject[StubSettings.RegisterTemplate(32187)] = 22;
            childSyncObject[StubSettings.RegisterTemplate(32194)] = 23;
            childSyncObject[StubSettings.RegisterTemplate(32205)] = 24;
            childSyncObject[StubSettings.RegisterTemplate(32216)] = 25;
            childSyncObject[StubSettings.RegisterTemplate(32225)] = 26;
            childSyncObject[StubSettings.RegisterTemplate(32236)] = 27;
            childSyncObject[StubSettings.RegisterTemplate(32255)] = 28;
            childSyncObject[StubSettings.RegisterTemplate(32264)] = 29;
            childSyncObject[StubSettings.RegisterTemplate(32275)] = 30;
            childSyncObject[StubSettings.RegisterTemplate(32290)] = 31;
            // From value 32 onward, each value up to 58 gets a pair of keys. In each pair the
            // first argument is the larger one here, but the order inside a pair does not affect
            // the result unless the two keys turn out to be equal strings, in which case the
            // second assignment simply rewrites the same value.
            childSyncObject[StubSettings.RegisterTemplate(39071)] = 32;
            childSyncObject[StubSettings.RegisterTemplate(32307)] = 32;
            childSyncObject[StubSettings.RegisterTemplate(39090)] = 33;
            childSyncObject[StubSettings.RegisterTemplate(32312)] = 33;
            childSyncObject[StubSettings.RegisterTemplate(39101)] = 34;
            childSyncObject[StubSettings.RegisterTemplate(32315)] = 34;
            childSyncObject[StubSettings.RegisterTemplate(39110)] = 35;
            childSyncObject[StubSettings.RegisterTemplate(32318)] = 35;
            childSyncObject[StubSettings.RegisterTemplate(38751)] = 36;
            childSyncObject[StubSettings.RegisterTemplate(32321)] = 36;
            childSyncObject[StubSettings.RegisterTemplate(39117)] = 37;
            childSyncObject[StubSettings.RegisterTemplate(32324)] = 37;
            childSyncObject[StubSettings.RegisterTemplate(39132)] = 38;
            childSyncObject[StubSettings.RegisterTemplate(32327)] = 38;
            childSyncObject[StubSettings.RegisterTemplate(39139)] = 39;
            childSyncObject[StubSettings.RegisterTemplate(32330)] = 39;
            childSyncObject[StubSettings.RegisterTemplate(39150)] = 40;
            childSyncObject[StubSettings.RegisterTemplate(166)] = 40;
            childSyncObject[StubSettings.RegisterTemplate(39157)] = 41;
            childSyncObject[StubSettings.RegisterTemplate(32333)] = 41;
            childSyncObject[StubSettings.RegisterTemplate(39166)] = 42;
            childSyncObject[StubSettings.RegisterTemplate(32336)] = 42;
            childSyncObject[StubSettings.RegisterTemplate(39179)] = 43;
            childSyncObject[StubSettings.RegisterTemplate(32339)] = 43;
            childSyncObject[StubSettings.RegisterTemplate(39190)] = 44;
            childSyncObject[StubSettings.RegisterTemplate(32342)] = 44;
            childSyncObject[StubSettings.RegisterTemplate(39203)] = 45;
            childSyncObject[StubSettings.RegisterTemplate(32345)] = 45;
            childSyncObject[StubSettings.RegisterTemplate(39208)] = 46;
            childSyncObject[StubSettings.RegisterTemplate(32348)] = 46;
            childSyncObject[StubSettings.RegisterTemplate(39213)] = 47;
            childSyncObject[StubSettings.RegisterTemplate(32351)] = 47;
            childSyncObject[StubSettings.RegisterTemplate(39228)] = 48;
            childSyncObject[StubSettings.RegisterTemplate(32354)] = 48;
            childSyncObject[StubSettings.RegisterTemplate(39233)] = 49;
            childSyncObject[StubSettings.RegisterTemplate(32357)] = 49;
            childSyncObject[StubSettings.RegisterTemplate(39244)] = 50;
            childSyncObject[StubSettings.RegisterTemplate(32360)] = 50;
            childSyncObject[StubSettings.RegisterTemplate(39251)] = 51;
            childSyncObject[StubSettings.RegisterTemplate(32363)] = 51;
            childSyncObject[StubSettings.RegisterTemplate(39262)] = 52;
            childSyncObject[StubSettings.RegisterTemplate(32366)] = 52;
            childSyncObject[StubSettings.RegisterTemplate(39269)] = 53;
            childSyncObject[StubSettings.RegisterTemplate(32369)] = 53;
            childSyncObject[StubSettings.RegisterTemplate(39284)] = 54;
            childSyncObject[StubSettings.RegisterTemplate(163)] = 54;
            childSyncObject[StubSettings.RegisterTemplate(38702)] = 55;
            childSyncObject[StubSettings.RegisterTemplate(32372)] = 55;
            childSyncObject[StubSettings.RegisterTemplate(39297)] = 56;
            childSyncObject[StubSettings.RegisterTemplate(32375)] = 56;
            childSyncObject[StubSettings.RegisterTemplate(39302)] = 57;
            childSyncObject[StubSettings.RegisterTemplate(32378)] = 57;
            childSyncObject[StubSettings.RegisterTemplate(39309)] = 58;
            childSyncObject[StubSettings.RegisterTemplate(32381)] = 58;
            // Value 59 has one key, placed between the paired values 58 and 60. Values 61 and 63
            // follow the same pattern, so the number of keys per value in this stretch alternates
            // between two and one.
            childSyncObject[StubSettings.RegisterTemplate(32384)] = 59;
            childSyncObject[StubSettings.RegisterTemplate(39318)] = 60;
            childSyncObject[StubSettings.RegisterTemplate(32407)] = 60;
            childSyncObject[StubSettings.RegisterTemplate(32426)] = 61;
            childSyncObject[StubSettings.RegisterTemplate(39337)] = 62;
            childSyncObject[StubSettings.RegisterTemplate(32451)] = 62;
            childSyncObject[StubSettings.RegisterTemplate(32474)] = 63;
            childSyncObject[StubSettings.RegisterTemplate(39364)] = 64;
            childSyncObject[StubSettings.RegisterTemplate(33192)] = 64;
            childSyncObject[StubSettings.RegisterTemplate(39383)] = 65;
            childSyncObject[StubSettings.RegisterTemplate(32514)] = 65;
            childSyncObject[StubSettings.RegisterTemplate(39394)] = 66;
            childSyncObject[StubSettings.RegisterTemplate(32517)] = 66;
            childSyncObject[StubSettings.RegisterTemplate(39403)] = 67;
            childSyncObject[StubSettings.RegisterTemplate(32520)] = 67;
            childSyncObject[StubSettings.RegisterTemplate(39410)] = 68;
            childSyncObject[StubSettings.RegisterTemplate(30634)] = 68;
            childSyncObject[StubSettings.RegisterTemplate(39421)] = 69;
            childSyncObject[StubSettings.RegisterTemplate(32523)] = 69;
            childSyncObject[StubSettings.RegisterTemplate(39436)] = 70;
            childSyncObject[StubSettings.RegisterTemplate(32526)] = 70;
            childSyncObject[StubSettings.RegisterTemplate(39443)] = 71;
            childSyncObject[StubSettings.RegisterTemplate(31032)] = 71;
            childSyncObject[StubSettings.RegisterTemplate(39454)] = 72;
            childSyncObject[StubSettings.RegisterTemplate(32529)] = 72;
            childSyncObject[StubSettings.RegisterTemplate(39461)] = 73;
            childSyncObject[StubSettings.RegisterTemplate(32532)] = 73;
            childSyncObject[StubSettings.RegisterTemplate(39470)] = 74;
            childSyncObject[StubSettings.RegisterTemplate(32535)] = 74;
            childSyncObject[StubSettings.RegisterTemplate(39479)] = 75;
            childSyncObject[StubSettings.RegisterTemplate(32538)] = 75;
            childSyncObject[StubSettings.RegisterTemplate(39490)] = 76;
            childSyncObject[StubSettings.RegisterTemplate(32541)] = 76;
            // Argument 33594 is used again later for value 149. Under the same condition as for
            // 32098 above, that later line changes this key from 77 to 149. Value 77 would then
            // keep only the key from argument 32544 on the next line.
            childSyncObject[StubSettings.RegisterTemplate(33594)] = 77;
            childSyncObject[StubSettings.RegisterTemplate(32544)] = 77;
            childSyncObject[StubSettings.RegisterTemplate(39503)] = 78;
            childSyncObject[StubSettings.RegisterTemplate(32547)] = 78;
            childSyncObject[StubSettings.RegisterTemplate(39508)] = 79;
            childSyncObject[StubSettings.RegisterTemplate(32550)] = 79;
            childSyncObject[StubSettings.RegisterTemplate(38680)] = 80;
            childSyncObject[StubSettings.RegisterTemplate(32553)] = 80;
            childSyncObject[StubSettings.RegisterTemplate(39523)] = 81;
            childSyncObject[StubSettings.RegisterTemplate(32556)] = 81;
            childSyncObject[StubSettings.RegisterTemplate(39534)] = 82;
            childSyncObject[StubSettings.RegisterTemplate(32559)] = 82;
            childSyncObject[StubSettings.RegisterTemplate(39541)] = 83;
            childSyncObject[StubSettings.RegisterTemplate(32562)] = 83;
            childSyncObject[StubSettings.RegisterTemplate(39552)] = 84;
            childSyncObject[StubSettings.RegisterTemplate(32565)] = 84;
            childSyncObject[StubSettings.RegisterTemplate(39559)] = 85;
            childSyncObject[StubSettings.RegisterTemplate(32568)] = 85;
            childSyncObject[StubSettings.RegisterTemplate(39574)] = 86;
            childSyncObject[StubSettings.RegisterTemplate(32571)] = 86;
            childSyncObject[StubSettings.RegisterTemplate(39587)] = 87;
            childSyncObject[StubSettings.RegisterTemplate(32574)] = 87;
            childSyncObject[StubSettings.RegisterTemplate(39598)] = 88;
            childSyncObject[StubSettings.RegisterTemplate(32577)] = 88;
            childSyncObject[StubSettings.RegisterTemplate(39603)] = 89;
            childSyncObject[StubSettings.RegisterTemplate(32580)] = 89;
            childSyncObject[StubSettings.RegisterTemplate(39610)] = 90;
            childSyncObject[StubSettings.RegisterTemplate(32583)] = 90;
            // Values 91, 92 and 93 each get one key. Value 94 on the lines after them is the last
            // value of the first contiguous run, which covers each integer from 0 to 94.
            childSyncObject[StubSettings.RegisterTemplate(32586)] = 91;
            childSyncObject[StubSettings.RegisterTemplate(32605)] = 92;
            childSyncObject[StubSettings.RegisterTemplate(32612)] = 93;
            childSyncObject[StubSettings.RegisterTemplate(39619)] = 94;
            childSyncObject[StubSettings.RegisterTemplate(32633)] = 94;
            // No entry uses any value from 95 through 128. Values start again at 129 and rise
            // without gaps to 222, so a search of the table's values for a number between 95 and
            // 128 finds nothing.
            childSyncObject[StubSettings.RegisterTemplate(39634)] = 129;
            childSyncObject[StubSettings.RegisterTemplate(32654)] = 129;
            childSyncObject[StubSettings.RegisterTemplate(39651)] = 130;
            childSyncObject[StubSettings.RegisterTemplate(32675)] = 130;
            childSyncObject[StubSettings.RegisterTemplate(38579)] = 131;
            childSyncObject[StubSettings.RegisterTemplate(32684)] = 131;
            childSyncObject[StubSettings.RegisterTemplate(32701)] = 132;
            childSyncObject[StubSettings.RegisterTemplate(32753)] = 132;
            childSyncObject[StubSettings.RegisterTemplate(38562)] = 133;
            childSyncObject[StubSettings.RegisterTemplate(32718)] = 133;
            childSyncObject[StubSettings.RegisterTemplate(32725)] = 134;
            childSyncObject[StubSettings.RegisterTemplate(33704)] = 134;
            childSyncObject[StubSettings.RegisterTemplate(39664)] = 135;
            childSyncObject[StubSettings.RegisterTemplate(32738)] = 135;
            childSyncObject[StubSettings.RegisterTemplate(39673)] = 136;
            childSyncObject[StubSettings.RegisterTemplate(33289)] = 136;
            childSyncObject[StubSettings.RegisterTemplate(39688)] = 137;
            childSyncObject[StubSettings.RegisterTemplate(33880)] = 137;
            childSyncObject[StubSettings.RegisterTemplate(39699)] = 138;
            childSyncObject[StubSettings.RegisterTemplate(33397)] = 138;
            childSyncObject[StubSettings.RegisterTemplate(39710)] = 139;
            childSyncObject[StubSettings.RegisterTemplate(32818)] = 139;
            childSyncObject[StubSettings.RegisterTemplate(39729)] = 140;
            // Argument 33573 is assigned again further down with value 184. If the strings match,
            // this key's 140 is replaced when that later line runs, leaving value 140 with only
            // the key from argument 39729 above.
            childSyncObject[StubSettings.RegisterTemplate(33573)] = 140;
            childSyncObject[StubSettings.RegisterTemplate(39748)] = 141;
            // This argument was already used earlier for value 13. If both calls yield equal
            // strings, this line changes that key's value from 13 to 141. Moving this line above
            // the earlier one would reverse the outcome and leave 13, which shows that the order
            // of lines, not just their content, fixes the table.
            childSyncObject[StubSettings.RegisterTemplate(32098)] = 141;
            childSyncObject[StubSettings.RegisterTemplate(39763)] = 142;
            childSyncObject[StubSettings.RegisterTemplate(33797)] = 142;
            childSyncObject[StubSettings.RegisterTemplate(39784)] = 143;
            childSyncObject[StubSettings.RegisterTemplate(33246)] = 143;
            // Values 144 and 145 each get one key, unlike the paired values around them.
            childSyncObject[StubSettings.RegisterTemplate(33723)] = 144;
            childSyncObject[StubSettings.RegisterTemplate(33640)] = 145;
            childSyncObject[StubSettings.RegisterTemplate(39803)] = 146;
            childSyncObject[StubSettings.RegisterTemplate(33774)] = 146;
            childSyncObject[StubSettings.RegisterTemplate(38598)] = 147;
            childSyncObject[StubSettings.RegisterTemplate(33853)] = 147;
            // Argument 33836 comes back later with value 183. If the strings are equal, that later
            // line changes this key from 148 to 183, and value 148 keeps only the key from
            // argument 33203 on the next line.
            childSyncObject[StubSettings.RegisterTemplate(33836)] = 148;
            childSyncObject[StubSettings.RegisterTemplate(33203)] = 148;
            childSyncObject[StubSettings.RegisterTemplate(39816)] = 149;
            // This is the second use of argument 33594. If it gives the same string as the entry
            // for 77 earlier, this overwrites that entry's value, so the key maps to 149.
            childSyncObject[StubSettings.RegisterTemplate(33594)] = 149;
            childSyncObject[StubSettings.RegisterTemplate(38623)] = 150;
            childSyncObject[StubSettings.RegisterTemplate(32985)] = 150;
            childSyncObject[StubSettings.RegisterTemplate(33004)] = 151;
            childSyncObject[StubSettings.RegisterTemplate(32956)] = 151;
            // Argument 33691 is used again near the end with value 215. If the strings are equal,
            // the key set here to 152 ends as 215, and value 152 is left with only the key from
            // argument 33315 on the next line.
            childSyncObject[StubSettings.RegisterTemplate(33691)] = 152;
            childSyncObject[StubSettings.RegisterTemplate(33315)] = 152;
            childSyncObject[StubSettings.RegisterTemplate(38545)] = 153;
            childSyncObject[StubSettings.RegisterTemplate(33550)] = 153;
            childSyncObject[StubSettings.RegisterTemplate(39841)] = 154;
            childSyncObject[StubSettings.RegisterTemplate(33451)] = 154;
            childSyncObject[StubSettings.RegisterTemplate(38728)] = 155;
            childSyncObject[StubSettings.RegisterTemplate(33098)] = 155;
            childSyncObject[StubSettings.RegisterTemplate(33127)] = 156;
            childSyncObject[StubSettings.RegisterTemplate(33670)] = 156;
            childSyncObject[StubSettings.RegisterTemplate(39864)] = 157;
            childSyncObject[StubSettings.RegisterTemplate(33625)] = 157;
            childSyncObject[StubSettings.RegisterTemplate(39887)] = 158;
            childSyncObject[StubSettings.RegisterTemplate(33747)] = 158;
            childSyncObject[StubSettings.RegisterTemplate(39912)] = 159;
            childSyncObject[StubSettings.RegisterTemplate(33167)] = 159;
            childSyncObject[StubSettings.RegisterTemplate(39941)] = 160;
            childSyncObject[StubSettings.RegisterTemplate(33954)] = 160;
            childSyncObject[StubSettings.RegisterTemplate(39952)] = 161;
            childSyncObject[StubSettings.RegisterTemplate(33899)] = 161;
            childSyncObject[StubSettings.RegisterTemplate(39969)] = 162;
            childSyncObject[StubSettings.RegisterTemplate(33912)] = 162;
            childSyncObject[StubSettings.RegisterTemplate(39986)] = 163;
            childSyncObject[StubSettings.RegisterTemplate(33978)] = 163;
            childSyncObject[StubSettings.RegisterTemplate(40009)] = 164;
            childSyncObject[StubSettings.RegisterTemplate(33935)] = 164;
            childSyncObject[StubSettings.RegisterTemplate(40038)] = 165;
            childSyncObject[StubSettings.RegisterTemplate(33967)] = 165;
            childSyncObject[StubSettings.RegisterTemplate(40059)] = 166;
            childSyncObject[StubSettings.RegisterTemplate(33392)] = 166;
            childSyncObject[StubSettings.RegisterTemplate(40076)] = 167;
            childSyncObject[StubSettings.RegisterTemplate(33991)] = 167;
            childSyncObject[StubSettings.RegisterTemplate(40101)] = 168;
            childSyncObject[StubSettings.RegisterTemplate(34063)] = 168;
            childSyncObject[StubSettings.RegisterTemplate(40112)] = 169;
            childSyncObject[StubSettings.RegisterTemplate(34008)] = 169;
            childSyncObject[StubSettings.RegisterTemplate(40141)] = 170;
            childSyncObject[StubSettings.RegisterTemplate(34021)] = 170;
            childSyncObject[StubSettings.RegisterTemplate(40170)] = 171;
            childSyncObject[StubSettings.RegisterTemplate(34044)] = 171;
            childSyncObject[StubSettings.RegisterTemplate(40189)] = 172;
            childSyncObject[StubSettings.RegisterTemplate(34131)] = 172;
            childSyncObject[StubSettings.RegisterTemplate(40214)] = 173;
            childSyncObject[StubSettings.RegisterTemplate(34076)] = 173;
            childSyncObject[StubSettings.RegisterTemplate(40239)] = 174;
            childSyncObject[StubSettings.RegisterTemplate(34089)] = 174;
            childSyncObject[StubSettings.RegisterTemplate(40254)] = 175;
            childSyncObject[StubSettings.RegisterTemplate(34112)] = 175;
            childSyncObject[StubSettings.RegisterTemplate(40275)] = 176;
            childSyncObject[StubSettings.RegisterTemplate(33618)] = 176;
            childSyncObject[StubSettings.RegisterTemplate(40286)] = 177;
            childSyncObject[StubSettings.RegisterTemplate(34144)] = 177;
            childSyncObject[StubSettings.RegisterTemplate(40303)] = 178;
            childSyncObject[StubSettings.RegisterTemplate(34212)] = 178;
            childSyncObject[StubSettings.RegisterTemplate(40330)] = 179;
            childSyncObject[StubSettings.RegisterTemplate(34157)] = 179;
            childSyncObject[StubSettings.RegisterTemplate(40359)] = 180;
            childSyncObject[StubSettings.RegisterTemplate(34170)] = 180;
            childSyncObject[StubSettings.RegisterTemplate(38665)] = 181;
            childSyncObject[StubSettings.RegisterTemplate(34225)] = 181;
            childSyncObject[StubSettings.RegisterTemplate(38713)] = 182;
            childSyncObject[StubSettings.RegisterTemplate(34193)] = 182;
            childSyncObject[StubSettings.RegisterTemplate(40388)] = 183;
            // This is the second use of argument 33836. If the strings match, the key set to 148
            // earlier changes here to 183, so the last assignment decides the stored value.
            childSyncObject[StubSettings.RegisterTemplate(33836)] = 183;
            // This is the second use of argument 33573. If the strings match, the value 140 stored
            // earlier for this key is replaced by 184, and 184 also gets its own key from argument
            // 33433 on the next line.
            childSyncObject[StubSettings.RegisterTemplate(33573)] = 184;
            childSyncObject[StubSettings.RegisterTemplate(33433)] = 184;
            childSyncObject[StubSettings.RegisterTemplate(40403)] = 185;
            childSyncObject[StubSettings.RegisterTemplate(34306)] = 185;
            childSyncObject[StubSettings.RegisterTemplate(40424)] = 186;
            childSyncObject[StubSettings.RegisterTemplate(34251)] = 186;
            childSyncObject[StubSettings.RegisterTemplate(40443)] = 187;
            childSyncObject[StubSettings.RegisterTemplate(34264)] = 187;
            childSyncObject[StubSettings.RegisterTemplate(40468)] = 188;
            childSyncObject[StubSettings.RegisterTemplate(34287)] = 188;
            childSyncObject[StubSettings.RegisterTemplate(40493)] = 189;
            childSyncObject[StubSettings.RegisterTemplate(34319)] = 189;
            childSyncObject[StubSettings.RegisterTemplate(40514)] = 190;
            childSyncObject[StubSettings.RegisterTemplate(33659)] = 190;
            childSyncObject[StubSettings.RegisterTemplate(40541)] = 191;
            childSyncObject[StubSettings.RegisterTemplate(33529)] = 191;
            childSyncObject[StubSettings.RegisterTemplate(38795)] = 192;
            childSyncObject[StubSettings.RegisterTemplate(34419)] = 192;
            childSyncObject[StubSettings.RegisterTemplate(40566)] = 193;
            childSyncObject[StubSettings.RegisterTemplate(34364)] = 193;
            childSyncObject[StubSettings.RegisterTemplate(40585)] = 194;
            childSyncObject[StubSettings.RegisterTemplate(34377)] = 194;
            childSyncObject[StubSettings.RegisterTemplate(40610)] = 195;
            childSyncObject[StubSettings.RegisterTemplate(34443)] = 195;
            childSyncObject[StubSettings.RegisterTemplate(40637)] = 196;
            childSyncObject[StubSettings.RegisterTemplate(34400)] = 196;
            childSyncObject[StubSettings.RegisterTemplate(38646)] = 197;
            childSyncObject[StubSettings.RegisterTemplate(34432)] = 197;
            childSyncObject[StubSettings.RegisterTemplate(40664)] = 198;
            childSyncObject[StubSettings.RegisterTemplate(33476)] = 198;
            childSyncObject[StubSettings.RegisterTemplate(40687)] = 199;
            childSyncObject[StubSettings.RegisterTemplate(34456)] = 199;
            childSyncObject[StubSettings.RegisterTemplate(40710)] = 200;
            childSyncObject[StubSettings.RegisterTemplate(34528)] = 200;
            childSyncObject[StubSettings.RegisterTemplate(40733)] = 201;
            childSyncObject[StubSettings.RegisterTemplate(34473)] = 201;
            childSyncObject[StubSettings.RegisterTemplate(40760)] = 202;
            childSyncObject[StubSettings.RegisterTemplate(34486)] = 202;
            childSyncObject[StubSettings.RegisterTemplate(40787)] = 203;
            childSyncObject[StubSettings.RegisterTemplate(34509)] = 203;
            childSyncObject[StubSettings.RegisterTemplate(40814)] = 204;
            childSyncObject[StubSettings.RegisterTemplate(34596)] = 204;
            childSyncObject[StubSettings.RegisterTemplate(40837)] = 205;
            childSyncObject[StubSettings.RegisterTemplate(34541)] = 205;
            childSyncObject[StubSettings.RegisterTemplate(40862)] = 206;
            childSyncObject[StubSettings.RegisterTemplate(34554)] = 206;
            childSyncObject[StubSettings.RegisterTemplate(40885)] = 207;
            childSyncObject[StubSettings.RegisterTemplate(34577)] = 207;
            // Value 208 is the only value in the second run with a single key. Every other value
            // from 129 to 222 gets two keys, except 144 and 145.
            childSyncObject[StubSettings.RegisterTemplate(33829)] = 208;
            childSyncObject[StubSettings.RegisterTemplate(40900)] = 209;
            childSyncObject[StubSettings.RegisterTemplate(34609)] = 209;
            childSyncObject[StubSettings.RegisterTemplate(38685)] = 210;
            childSyncObject[StubSettings.RegisterTemplate(34677)] = 210;
            childSyncObject[StubSettings.RegisterTemplate(40921)] = 211;
            childSyncObject[StubSettings.RegisterTemplate(34622)] = 211;
            childSyncObject[StubSettings.RegisterTemplate(40942)] = 212;
            childSyncObject[StubSettings.RegisterTemplate(34635)] = 212;
            childSyncObject[StubSettings.RegisterTemplate(40963)] = 213;
            childSyncObject[StubSettings.RegisterTemplate(34690)] = 213;
            childSyncObject[StubSettings.RegisterTemplate(40984)] = 214;
            childSyncObject[StubSettings.RegisterTemplate(34658)] = 214;
            childSyncObject[StubSettings.RegisterTemplate(41009)] = 215;
            // This is the second use of argument 33691. If it yields the same string as before,
            // this key changes from 152 to 215 here, and this line runs after the earlier
            // assignment, so 215 is the value that stays.
            childSyncObject[StubSettings.RegisterTemplate(33691)] = 215;
            childSyncObject[StubSettings.RegisterTemplate(41034)] = 216;
            childSyncObject[StubSettings.RegisterTemplate(33511)] = 216;
            childSyncObject[StubSettings.RegisterTemplate(41059)] = 217;
            childSyncObject[StubSettings.RegisterTemplate(34771)] = 217;
            childSyncObject[StubSettings.RegisterTemplate(41088)] = 218;
            childSyncObject[StubSettings.RegisterTemplate(34716)] = 218;
            childSyncObject[StubSettings.RegisterTemplate(41117)] = 219;
            childSyncObject[StubSettings.RegisterTemplate(34729)] = 219;
            childSyncObject[StubSettings.RegisterTemplate(41146)] = 220;
            childSyncObject[StubSettings.RegisterTemplate(34752)] = 220;
            childSyncObject[StubSettings.RegisterTemplate(41171)] = 221;
            childSyncObject[StubSettings.RegisterTemplate(34784)] = 221;
            childSyncObject[StubSettings.RegisterTemplate(41198)] = 222;
            // This final entry stores 222, the largest value in the table. Once this line
            // completes, the field holds the fully filled dictionary until the next call to
            // ClearSolution replaces it with a new one.
            childSyncObject[StubSettings.RegisterTemplate(33736)] = 222;
    }
}
}
