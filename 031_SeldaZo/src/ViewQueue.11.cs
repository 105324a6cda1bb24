/*
 * Builds two static lookup tables that map each string returned by CommandResolver.OrderProcess to
 * a small integer position from 0 to 222. DisconnectComponent fills namesSet and LoadStub fills
 * currentMessage, each from the same 223 arguments in the same order, so the two fields end up as
 * separate Dictionary instances with matching contents. Each method puts a fresh dictionary into
 * its field before filling it, so calling it again drops earlier entries instead of merging with
 * them. Every write goes through the indexer, so a key that comes up twice keeps the position from
 * its last write and no exception is raised.
 */
namespace SeldaZo
{
    using System.Collections.Generic;

    internal partial class ViewQueue : DialogLayout
    {
        /// <summary>
        /// Rebuilds namesSet from scratch. The value stored with each key is simply the position of
        /// that statement in the list, counting from 0. It is not computed from the OrderProcess
        /// argument. Nothing here reads the table back; the method only creates and fills it, and
        /// it returns nothing.
        /// </summary>
        static void DisconnectComponent()
        {
            // The new dictionary goes into the field before any key is added. If an OrderProcess
            // call throws partway through, namesSet is left holding only the pairs added so far,
            // not the previous table. A null key makes the Dictionary indexer throw
            // ArgumentNullException, with the same partial result. Keys use the default string
            // comparer, so matching is ordinal and case-sensitive.
            namesSet = new Dictionary<string, int>();
            // The first pair gets position 0, and each later statement adds one. For example, the
            // eighth statement gets 7 even though its argument, 32770, is larger than several
            // arguments that come after it.
            namesSet[CommandResolver.OrderProcess(31891)] = 0;
            namesSet[CommandResolver.OrderProcess(31902)] = 1;
            namesSet[CommandResolver.OrderProcess(31915)] = 2;
            namesSet[CommandResolver.OrderProcess(31932)] = 3;
            namesSet[CommandResolver.OrderProcess(31953)] = 4;
            namesSet[CommandResolver.OrderProcess(31966)] = 5;
            namesSet[CommandResolver.OrderProcess(31981)] = 6;
            // The argument here, 32770, is out of step with its neighbours, while the stored
            // position still follows the statement order (7). The arguments and the stored numbers
            // are independent columns. Reordering these lines changes which string maps to which
            // number.
            namesSet[CommandResolver.OrderProcess(32770)] = 7;
            namesSet[CommandResolver.OrderProcess(32021)] = 8;
            namesSet[CommandResolver.OrderProcess(32040)] = 9;
            namesSet[CommandResolver.OrderProcess(32061)] = 10;
            namesSet[CommandResolver.OrderProcess(32078)] = 11;
            namesSet[CommandResolver.OrderProcess(32087)] = 12;
            // This is the first of two writes for OrderProcess(32098). If equal arguments yield
            // equal strings, the write at position 140 further down replaces this one. The key
            // would then read back as 140, and no key would map to 13.
            namesSet[CommandResolver.OrderProcess(32098)] = 13;
            namesSet[CommandResolver.OrderProcess(32111)] = 14;
            namesSet[CommandResolver.OrderProcess(32124)] = 15;
            namesSet[CommandResolver.OrderProcess(32135)] = 16;
            namesSet[CommandResolver.OrderProcess(32144)] = 17;
            namesSet[CommandResolver.OrderProcess(32151)] = 18;
            namesSet[CommandResolver.OrderProcess(32158)] = 19;
            namesSet[CommandResolver.OrderProcess(32169)] = 20;
            namesSet[CommandResolver.OrderProcess(32178)] = 21;
            namesSet[CommandResolver.OrderProcess(32187)] = 22;
            namesSet[CommandResolver.OrderProcess(32194)] = 23;
            namesSet[CommandResolver.OrderProcess(32205)] = 24;
            namesSet[CommandResolver.OrderProcess(32216)] = 25;
            namesSet[CommandResolver.OrderProcess(32225)] = 26;
            namesSet[CommandResolver.OrderProcess(32236)] = 27;
            namesSet[CommandResolver.OrderProcess(32255)] = 28;
            namesSet[CommandResolver.OrderProcess(32264)] = 29;
            namesSet[CommandResolver.OrderProcess(32275)] = 30;
            namesSet[CommandResolver.OrderProcess(32290)] = 31;
            namesSet[CommandResolver.OrderProcess(32307)] = 32;
            namesSet[CommandResolver.OrderProcess(32312)] = 33;
            namesSet[CommandResolver.OrderProcess(32315)] = 34;
            namesSet[CommandResolver.OrderProcess(32318)] = 35;
            namesSet[CommandResolver.OrderProcess(32321)] = 36;
            namesSet[CommandResolver.OrderProcess(32324)] = 37;
            namesSet[CommandResolver.OrderProcess(32327)] = 38;
            namesSet[CommandResolver.OrderProcess(32330)] = 39;
            // The argument drops to 166 in the middle of an ascending run, but the position just
            // continues the count at 40. Any argument value is accepted here; only the string
            // OrderProcess returns matters to the dictionary.
            namesSet[CommandResolver.OrderProcess(166)] = 40;
            namesSet[CommandResolver.OrderProcess(32333)] = 41;
            namesSet[CommandResolver.OrderProcess(32336)] = 42;
            namesSet[CommandResolver.OrderProcess(32339)] = 43;
            namesSet[CommandResolver.OrderProcess(32342)] = 44;
            namesSet[CommandResolver.OrderProcess(32345)] = 45;
            namesSet[CommandResolver.OrderProcess(32348)] = 46;
            namesSet[CommandResolver.OrderProcess(32351)] = 47;
            namesSet[CommandResolver.OrderProcess(32354)] = 48;
            namesSet[CommandResolver.OrderProcess(32357)] = 49;
            namesSet[CommandResolver.OrderProcess(32360)] = 50;
            namesSet[CommandResolver.OrderProcess(32363)] = 51;
            namesSet[CommandResolver.OrderProcess(32366)] = 52;
            namesSet[CommandResolver.OrderProcess(32369)] = 53;
            // Another small argument, 163, placed among much larger ones. It takes position 54
            // like any other entry. A different argument yielding the same string as an earlier
            // key would silently overwrite that key's earlier position.
            namesSet[CommandResolver.OrderProcess(163)] = 54;
            namesSet[CommandResolver.OrderProcess(32372)] = 55;
            namesSet[CommandResolver.OrderProcess(32375)] = 56;
            namesSet[CommandResolver.OrderProcess(32378)] = 57;
            namesSet[CommandResolver.OrderProcess(32381)] = 58;
            namesSet[CommandResolver.OrderProcess(32384)] = 59;
            namesSet[CommandResolver.OrderProcess(32407)] = 60;
            namesSet[CommandResolver.OrderProcess(32426)] = 61;
            namesSet[CommandResolver.OrderProcess(32451)] = 62;
            namesSet[CommandResolver.OrderProcess(32474)] = 63;
            namesSet[CommandResolver.OrderProcess(33192)] = 64;
            namesSet[CommandResolver.OrderProcess(32514)] = 65;
            namesSet[CommandResolver.OrderProcess(32517)] = 66;
            namesSet[CommandResolver.OrderProcess(32520)] = 67;
            // The argument 30634 sits below the surrounding range and still receives the next
            // position, 68. Positions stay consecutive no matter how the arguments jump.
            namesSet[CommandResolver.OrderProcess(30634)] = 68;
            namesSet[CommandResolver.OrderProcess(32523)] = 69;
            namesSet[CommandResolver.OrderProcess(32526)] = 70;
            // The argument 31032 is again below its neighbours. It receives position 71, and the
            // ascending run of arguments resumes on the next line.
            namesSet[CommandResolver.OrderProcess(31032)] = 71;
            namesSet[CommandResolver.OrderProcess(32529)] = 72;
            namesSet[CommandResolver.OrderProcess(32532)] = 73;
            namesSet[CommandResolver.OrderProcess(32535)] = 74;
            namesSet[CommandResolver.OrderProcess(32538)] = 75;
            namesSet[CommandResolver.OrderProcess(32541)] = 76;
            namesSet[CommandResolver.OrderProcess(32544)] = 77;
            namesSet[CommandResolver.OrderProcess(32547)] = 78;
            namesSet[CommandResolver.OrderProcess(32550)] = 79;
            namesSet[CommandResolver.OrderProcess(32553)] = 80;
            namesSet[CommandResolver.OrderProcess(32556)] = 81;
            namesSet[CommandResolver.OrderProcess(32559)] = 82;
            namesSet[CommandResolver.OrderProcess(32562)] = 83;
            namesSet[CommandResolver.OrderProcess(32565)] = 84;
            namesSet[CommandResolver.OrderProcess(32568)] = 85;
            namesSet[CommandResolver.OrderProcess(32571)] = 86;
            namesSet[CommandResolver.OrderProcess(32574)] = 87;
            namesSet[CommandResolver.OrderProcess(32577)] = 88;
            namesSet[CommandResolver.OrderProcess(32580)] = 89;
            namesSet[CommandResolver.OrderProcess(32583)] = 90;
            namesSet[CommandResolver.OrderProcess(32586)] = 91;
            namesSet[CommandResolver.OrderProcess(32605)] = 92;
            namesSet[CommandResolver.OrderProcess(32612)] = 93;
            namesSet[CommandResolver.OrderProcess(32633)] = 94;
            // First write for OrderProcess(33004), storing 95. The same argument is written again
            // for 97, 109, 111, 112, 117 and 125. If it returns the same string each time, the key
            // ends with 125, and none of those earlier positions remains reachable through any
            // key.
            namesSet[CommandResolver.OrderProcess(33004)] = 95;
            // The argument 38978 is well above the range around it. It takes position 96 as usual.
            namesSet[CommandResolver.OrderProcess(38978)] = 96;
            // The second write for OrderProcess(33004) replaces 95 with 97. Dictionary's indexer
            // setter overwrites an existing key and does not throw, unlike Add, which would fail
            // on this line.
            namesSet[CommandResolver.OrderProcess(33004)] = 97;
            namesSet[CommandResolver.OrderProcess(33017)] = 98;
            namesSet[CommandResolver.OrderProcess(32725)] = 99;
            namesSet[CommandResolver.OrderProcess(33046)] = 100;
            namesSet[CommandResolver.OrderProcess(33127)] = 101;
            namesSet[CommandResolver.OrderProcess(32924)] = 102;
            namesSet[CommandResolver.OrderProcess(32937)] = 103;
            namesSet[CommandResolver.OrderProcess(33214)] = 104;
            namesSet[CommandResolver.OrderProcess(33144)] = 105;
            namesSet[CommandResolver.OrderProcess(34238)] = 106;
            namesSet[CommandResolver.OrderProcess(32845)] = 107;
            namesSet[CommandResolver.OrderProcess(33446)] = 108;
            // Another repeat of OrderProcess(33004), which now holds 109. The dictionary size does
            // not grow on a repeated key, so the entry count ends up below 223.
            namesSet[CommandResolver.OrderProcess(33004)] = 109;
            namesSet[CommandResolver.OrderProcess(34351)] = 110;
            // Positions 111 and 112 on this and the next line both go to OrderProcess(33004). With
            // equal strings for equal arguments, 112 is stored after this statement, and 111 is
            // never left behind.
            namesSet[CommandResolver.OrderProcess(33004)] = 111;
            namesSet[CommandResolver.OrderProcess(33004)] = 112;
            namesSet[CommandResolver.OrderProcess(32495)] = 113;
            namesSet[CommandResolver.OrderProcess(32000)] = 114;
            namesSet[CommandResolver.OrderProcess(32793)] = 115;
            namesSet[CommandResolver.OrderProcess(33071)] = 116;
            // The OrderProcess(33004) key is overwritten once more, now with 117. Only its final
            // write, further down, survives.
            namesSet[CommandResolver.OrderProcess(33004)] = 117;
            namesSet[CommandResolver.OrderProcess(32911)] = 118;
            namesSet[CommandResolver.OrderProcess(33379)] = 119;
            namesSet[CommandResolver.OrderProcess(33235)] = 120;
            namesSet[CommandResolver.OrderProcess(33599)] = 121;
            namesSet[CommandResolver.OrderProcess(34703)] = 122;
            namesSet[CommandResolver.OrderProcess(32872)] = 123;
            namesSet[CommandResolver.OrderProcess(33524)] = 124;
            // This is the last write for OrderProcess(33004), so the key keeps 125 once the method
            // finishes. Counting its seven writes and the two for 32098, at most 216 distinct keys
            // remain out of 223 statements, assuming equal arguments give equal strings.
            namesSet[CommandResolver.OrderProcess(33004)] = 125;
            namesSet[CommandResolver.OrderProcess(34816)] = 126;
            namesSet[CommandResolver.OrderProcess(34332)] = 127;
            namesSet[CommandResolver.OrderProcess(32654)] = 128;
            namesSet[CommandResolver.OrderProcess(32675)] = 129;
            namesSet[CommandResolver.OrderProcess(32684)] = 130;
            namesSet[CommandResolver.OrderProcess(32753)] = 131;
            namesSet[CommandResolver.OrderProcess(32718)] = 132;
            namesSet[CommandResolver.OrderProcess(33704)] = 133;
            namesSet[CommandResolver.OrderProcess(32738)] = 134;
            namesSet[CommandResolver.OrderProcess(33289)] = 135;
            namesSet[CommandResolver.OrderProcess(33880)] = 136;
            namesSet[CommandResolver.OrderProcess(33397)] = 137;
            namesSet[CommandResolver.OrderProcess(32818)] = 138;
            namesSet[CommandResolver.OrderProcess(33573)] = 139;
            // The second write for OrderProcess(32098), storing 140 over the 13 written near the
            // top. A lookup of this key after the method runs returns 140.
            namesSet[CommandResolver.OrderProcess(32098)] = 140;
            namesSet[CommandResolver.OrderProcess(33797)] = 141;
            namesSet[CommandResolver.OrderProcess(33246)] = 142;
            namesSet[CommandResolver.OrderProcess(33723)] = 143;
            namesSet[CommandResolver.OrderProcess(33640)] = 144;
            namesSet[CommandResolver.OrderProcess(33774)] = 145;
            namesSet[CommandResolver.OrderProcess(33853)] = 146;
            namesSet[CommandResolver.OrderProcess(33203)] = 147;
            namesSet[CommandResolver.OrderProcess(33594)] = 148;
            namesSet[CommandResolver.OrderProcess(32985)] = 149;
            namesSet[CommandResolver.OrderProcess(32956)] = 150;
            namesSet[CommandResolver.OrderProcess(33315)] = 151;
            namesSet[CommandResolver.OrderProcess(33550)] = 152;
            namesSet[CommandResolver.OrderProcess(33451)] = 153;
            namesSet[CommandResolver.OrderProcess(33098)] = 154;
            namesSet[CommandResolver.OrderProcess(33670)] = 155;
            namesSet[CommandResolver.OrderProcess(33625)] = 156;
            namesSet[CommandResolver.OrderProcess(33747)] = 157;
            namesSet[CommandResolver.OrderProcess(33167)] = 158;
            namesSet[CommandResolver.OrderProcess(33954)] = 159;
            namesSet[CommandResolver.OrderProcess(33899)] = 160;
            namesSet[CommandResolver.OrderProcess(33912)] = 161;
            namesSet[CommandResolver.OrderProcess(33978)] = 162;
            namesSet[CommandResolver.OrderProcess(33935)] = 163;
            namesSet[CommandResolver.OrderProcess(33967)] = 164;
            // The argument 33392 drops back below the arguments around it and still takes position
            // 165. From here the arguments move in small, uneven steps while the positions keep
            // counting by one.
            namesSet[CommandResolver.OrderProcess(33392)] = 165;
            namesSet[CommandResolver.OrderProcess(33991)] = 166;
            namesSet[CommandResolver.OrderProcess(34063)] = 167;
            namesSet[CommandResolver.OrderProcess(34008)] = 168;
            namesSet[CommandResolver.OrderProcess(34021)] = 169;
            namesSet[CommandResolver.OrderProcess(34044)] = 170;
            namesSet[CommandResolver.OrderProcess(34131)] = 171;
            namesSet[CommandResolver.OrderProcess(34076)] = 172;
            namesSet[CommandResolver.OrderProcess(34089)] = 173;
            namesSet[CommandResolver.OrderProcess(34112)] = 174;
            namesSet[CommandResolver.OrderProcess(33618)] = 175;
            namesSet[CommandResolver.OrderProcess(34144)] = 176;
            namesSet[CommandResolver.OrderProcess(34212)] = 177;
            namesSet[CommandResolver.OrderProcess(34157)] = 178;
            namesSet[CommandResolver.OrderProcess(34170)] = 179;
            namesSet[CommandResolver.OrderProcess(34225)] = 180;
            namesSet[CommandResolver.OrderProcess(34193)] = 181;
            namesSet[CommandResolver.OrderProcess(33836)] = 182;
            namesSet[CommandResolver.OrderProcess(33433)] = 183;
            namesSet[CommandResolver.OrderProcess(34306)] = 184;
            namesSet[CommandResolver.OrderProcess(34251)] = 185;
            namesSet[CommandResolver.OrderProcess(34264)] = 186;
            namesSet[CommandResolver.OrderProcess(34287)] = 187;
            namesSet[CommandResolver.OrderProcess(34319)] = 188;
            namesSet[CommandResolver.OrderProcess(33659)] = 189;
            namesSet[CommandResolver.OrderProcess(33529)] = 190;
            namesSet[CommandResolver.OrderProcess(34419)] = 191;
            namesSet[CommandResolver.OrderProcess(34364)] = 192;
            namesSet[CommandResolver.OrderProcess(34377)] = 193;
            namesSet[CommandResolver.OrderProcess(34443)] = 194;
            namesSet[CommandResolver.OrderProcess(34400)] = 195;
            namesSet[CommandResolver.OrderProcess(34432)] = 196;
            namesSet[CommandResolver.OrderProcess(33476)] = 197;
            namesSet[CommandResolver.OrderProcess(34456)] = 198;
            namesSet[CommandResolver.OrderProcess(34528)] = 199;
            namesSet[CommandResolver.OrderProcess(34473)] = 200;
            namesSet[CommandResolver.OrderProcess(34486)] = 201;
            namesSet[CommandResolver.OrderProcess(34509)] = 202;
            namesSet[CommandResolver.OrderProcess(34596)] = 203;
            namesSet[CommandResolver.OrderProcess(34541)] = 204;
            namesSet[CommandResolver.OrderProcess(34554)] = 205;
            namesSet[CommandResolver.OrderProcess(34577)] = 206;
            namesSet[CommandResolver.OrderProcess(33829)] = 207;
            namesSet[CommandResolver.OrderProcess(34609)] = 208;
            namesSet[CommandResolver.OrderProcess(34677)] = 209;
            namesSet[CommandResolver.OrderProcess(34622)] = 210;
            namesSet[CommandResolver.OrderProcess(34635)] = 211;
            namesSet[CommandResolver.OrderProcess(34690)] = 212;
            namesSet[CommandResolver.OrderProcess(34658)] = 213;
            namesSet[CommandResolver.OrderProcess(33691)] = 214;
            namesSet[CommandResolver.OrderProcess(33511)] = 215;
            namesSet[CommandResolver.OrderProcess(34771)] = 216;
            namesSet[CommandResolver.OrderProcess(34716)] = 217;
            namesSet[CommandResolver.OrderProcess(34729)] = 218;
            namesSet[CommandResolver.OrderProcess(34752)] = 219;
            namesSet[CommandResolver.OrderProcess(34784)] = 220;
            namesSet[CommandResolver.OrderProcess(33736)] = 221;
            // This is the final pair, so 222 is the highest position in namesSet. The positions
            // run from 0 to 222 across 223 statements, but some of them are lost to overwrites and
            // appear in no entry.
            namesSet[CommandResolver.OrderProcess(34797)] = 222;
        }

        /// <summary>
        /// Fills currentMessage with the same argument list and the same positions as
        /// DisconnectComponent uses for namesSet, line for line. Because each method creates its
        /// own dictionary, changing or rebuilding one table leaves the other as it was. An edit to
        /// one list is not reflected in the other.
        /// </summary>
        static void LoadStub()
        {
            // As in the other method, the field is replaced before filling. A throw from
            // OrderProcess, or a null key, leaves currentMessage holding a partly built table
            // rather than its previous contents.
            currentMessage = new Dictionary<string, int>();
            // Position 0 again. The pairs here match those written to namesSet, so both tables
            // give the same number for the same key as long as OrderProcess returns the same
            // strings on both runs.
            currentMessage[CommandResolver.OrderProcess(31891)] = 0;
            currentMessage[CommandResolver.OrderProcess(31902)] = 1;
            currentMessage[CommandResolver.OrderProcess(31915)] = 2;
            currentMessage[CommandResolver.OrderProcess(31932)] = 3;
            currentMessage[CommandResolver.OrderProcess(31953)] = 4;
            currentMessage[CommandResolver.OrderProcess(31966)] = 5;
            currentMessage[CommandResolver.OrderProcess(31981)] = 6;
            currentMessage[CommandResolver.OrderProcess(32770)] = 7;
            currentMessage[CommandResolver.OrderProcess(32021)] = 8;
            currentMessage[CommandResolver.OrderProcess(32040)] = 9;
            currentMessage[CommandResolver.OrderProcess(32061)] = 10;
            currentMessage[CommandResolver.OrderProcess(32078)] = 11;
            currentMessage[CommandResolver.OrderProcess(32087)] = 12;
            // The first write for OrderProcess(32098) in this table. It is overwritten with 140
            // further down, just as in namesSet.
            currentMessage[CommandResolver.OrderProcess(32098)] = 13;
            currentMessage[CommandResolver.OrderProcess(32111)] = 14;
            currentMessage[CommandResolver.OrderProcess(32124)] = 15;
            currentMessage[CommandResolver.OrderProcess(32135)] = 16;
            currentMessage[CommandResolver.OrderProcess(32144)] = 17;
            currentMessage[CommandResolver.OrderProcess(32151)] = 18;
            currentMessage[CommandResolver.OrderProcess(32158)] = 19;
            currentMessage[CommandResolver.OrderProcess(32169)] = 20;
            currentMessage[CommandResolver.OrderProcess(32178)] = 21;
            currentMessage[CommandResolver.OrderProcess(32187)] = 22;
            currentMessage[CommandResolver.OrderProcess(32194)] = 23;
            currentMessage[CommandResolver.OrderProcess(32205)] = 24;
            currentMessage[CommandResolver.OrderProcess(32216)] = 25;
            currentMessage[CommandResolver.OrderProcess(32225)] = 26;
            currentMessage[CommandResolver.OrderProcess(32236)] = 27;
            currentMessage[CommandResolver.OrderProcess(32255)] = 28;
            currentMessage[CommandResolver.OrderProcess(32264)] = 29;
            currentMessage[CommandResolver.OrderProcess(32275)] = 30;
            currentMessage[CommandResolver.OrderProcess(32290)] = 31;
            currentMessage[CommandResolver.OrderProcess(32307)] = 32;
            currentMessage[CommandResolver.OrderProcess(32312)] = 33;
            currentMessage[CommandResolver.OrderProcess(32315)] = 34;
            currentMessage[CommandResolver.OrderProcess(32318)] = 35;
            currentMessage[CommandResolver.OrderProcess(32321)] = 36;
            currentMessage[CommandResolver.OrderProcess(32324)] = 37;
            currentMessage[CommandResolver.OrderProcess(32327)] = 38;
            currentMessage[CommandResolver.OrderProcess(32330)] = 39;
            // The argument 166 appears at the same place as in the other table and takes position
            // 40. Keeping the statement order identical keeps the two tables' numbers aligned.
            currentMessage[CommandResolver.OrderProcess(166)] = 40;
            currentMessage[CommandResolver.OrderProcess(32333)] = 41;
            currentMessage[CommandResolver.OrderProcess(32336)] = 42;
            currentMessage[CommandResolver.OrderProcess(32339)] = 43;
            currentMessage[CommandResolver.OrderProcess(32342)] = 44;
            currentMessage[CommandResolver.OrderProcess(32345)] = 45;
            currentMessage[CommandResolver.OrderProcess(32348)] = 46;
            currentMessage[CommandResolver.OrderProcess(32351)] = 47;
            currentMessage[CommandResolver.OrderProcess(32354)] = 48;
            currentMessage[CommandResolver.OrderProcess(32357)] = 49;
            currentMessage[CommandResolver.OrderProcess(32360)] = 50;
            currentMessage[CommandResolver.OrderProcess(32363)] = 51;
            currentMessage[CommandResolver.OrderProcess(32366)] = 52;
            currentMessage[CommandResolver.OrderProcess(32369)] = 53;
            currentMessage[CommandResolver.OrderProcess(163)] = 54;
            currentMessage[CommandResolver.OrderProcess(32372)] = 55;
            currentMessage[CommandResolver.OrderProcess(32375)] = 56;
            currentMessage[CommandResolver.OrderProcess(32378)] = 57;
            currentMessage[CommandResolver.OrderProcess(32381)] = 58;
            currentMessage[CommandResolver.OrderProcess(32384)] = 59;
            currentMessage[CommandResolver.OrderProcess(32407)] = 60;
            currentMessage[CommandResolver.OrderProcess(32426)] = 61;
            currentMessage[CommandResolver.OrderProcess(32451)] = 62;
            currentMessage[CommandResolver.OrderProcess(32474)] = 63;
            currentMessage[CommandResolver.OrderProcess(33192)] = 64;
            currentMessage[CommandResolver.OrderProcess(32514)] = 65;
            currentMessage[CommandResolver.OrderProcess(32517)] = 66;
            currentMessage[CommandResolver.OrderProcess(32520)] = 67;
            currentMessage[CommandResolver.OrderProcess(30634)] = 68;
            currentMessage[CommandResolver.OrderProcess(32523)] = 69;
            currentMessage[CommandResolver.OrderProcess(32526)] = 70;
            currentMessage[CommandResolver.OrderProcess(31032)] = 71;
            currentMessage[CommandResolver.OrderProcess(32529)] = 72;
            currentMessage[CommandResolver.OrderProcess(32532)] = 73;
            currentMessage[CommandResolver.OrderProcess(32535)] = 74;
            currentMessage[CommandResolver.OrderProcess(32538)] = 75;
            currentMessage[CommandResolver.OrderProcess(32541)] = 76;
            currentMessage[CommandResolver.OrderProcess(32544)] = 77;
            currentMessage[CommandResolver.OrderProcess(32547)] = 78;
            currentMessage[CommandResolver.OrderProcess(32550)] = 79;
            currentMessage[CommandResolver.OrderProcess(32553)] = 80;
            currentMessage[CommandResolver.OrderProcess(32556)] = 81;
            currentMessage[CommandResolver.OrderProcess(32559)] = 82;
            currentMessage[CommandResolver.OrderProcess(32562)] = 83;
            currentMessage[CommandResolver.OrderProcess(32565)] = 84;
            currentMessage[CommandResolver.OrderProcess(32568)] = 85;
            currentMessage[CommandResolver.OrderProcess(32571)] = 86;
            currentMessage[CommandResolver.OrderProcess(32574)] = 87;
            currentMessage[CommandResolver.OrderProcess(32577)] = 88;
            currentMessage[CommandResolver.OrderProcess(32580)] = 89;
            currentMessage[CommandResolver.OrderProcess(32583)] = 90;
            currentMessage[CommandResolver.OrderProcess(32586)] = 91;
            currentMessage[CommandResolver.OrderProcess(32605)] = 92;
            currentMessage[CommandResolver.OrderProcess(32612)] = 93;
            currentMessage[CommandResolver.OrderProcess(32633)] = 94;
            // OrderProcess(33004) starts here with 95. It is rewritten with 97, 109, 111, 112, 117
            // and finally 125, so lookups of that key in currentMessage return 125.
            currentMessage[CommandResolver.OrderProcess(33004)] = 95;
            currentMessage[CommandResolver.OrderProcess(38978)] = 96;
            // The overwrite with 97 is allowed because the indexer replaces an existing value.
            // Switching these statements to Add would make this line throw once the key is already
            // present.
            currentMessage[CommandResolver.OrderProcess(33004)] = 97;
            currentMessage[CommandResolver.OrderProcess(33017)] = 98;
            currentMessage[CommandResolver.OrderProcess(32725)] = 99;
            currentMessage[CommandResolver.OrderProcess(33046)] = 100;
            currentMessage[CommandResolver.OrderProcess(33127)] = 101;
            currentMessage[CommandResolver.OrderProcess(32924)] = 102;
            currentMessage[CommandResolver.OrderProcess(32937)] = 103;
            currentMessage[CommandResolver.OrderProcess(33214)] = 104;
            currentMessage[CommandResolver.OrderProcess(33144)] = 105;
            currentMessage[CommandResolver.OrderProcess(34238)] = 106;
            currentMessage[CommandResolver.OrderProcess(32845)] = 107;
            currentMessage[CommandResolver.OrderProcess(33446)] = 108;
            currentMessage[CommandResolver.OrderProcess(33004)] = 109;
            currentMessage[CommandResolver.OrderProcess(34351)] = 110;
            currentMessage[CommandResolver.OrderProcess(33004)] = 111;
            currentMessage[CommandResolver.OrderProcess(33004)] = 112;
            currentMessage[CommandResolver.OrderProcess(32495)] = 113;
            currentMessage[CommandResolver.OrderProcess(32000)] = 114;
            currentMessage[CommandResolver.OrderProcess(32793)] = 115;
            currentMessage[CommandResolver.OrderProcess(33071)] = 116;
            currentMessage[CommandResolver.OrderProcess(33004)] = 117;
            currentMessage[CommandResolver.OrderProcess(32911)] = 118;
            currentMessage[CommandResolver.OrderProcess(33379)] = 119;
            currentMessage[CommandResolver.OrderProcess(33235)] = 120;
            currentMessage[CommandResolver.OrderProcess(33599)] = 121;
            currentMessage[CommandResolver.OrderProcess(34703)] = 122;
            currentMessage[CommandResolver.OrderProcess(32872)] = 123;
            currentMessage[CommandResolver.OrderProcess(33524)] = 124;
            // The final write for OrderProcess(33004) in this table, leaving 125 as its value.
            // Positions 95, 97, 109, 111, 112 and 117 are not stored under any key.
            currentMessage[CommandResolver.OrderProcess(33004)] = 125;
            currentMessage[CommandResolver.OrderProcess(34816)] = 126;
            currentMessage[CommandResolver.OrderProcess(34332)] = 127;
            currentMessage[CommandResolver.OrderProcess(32654)] = 128;
            currentMessage[CommandResolver.OrderProcess(32675)] = 129;
            currentMessage[CommandResolver.OrderProcess(32684)] = 130;
            currentMessage[CommandResolver.OrderProcess(32753)] = 131;
            currentMessage[CommandResolver.OrderProcess(32718)] = 132;
            currentMessage[CommandResolver.OrderProcess(33704)] = 133;
            currentMessage[CommandResolver.OrderProcess(32738)] = 134;
            currentMessage[CommandResolver.OrderProcess(33289)] = 135;
            currentMessage[CommandResolver.OrderProcess(33880)] = 136;
            currentMessage[CommandResolver.OrderProcess(33397)] = 137;
            currentMessage[CommandResolver.OrderProcess(32818)] = 138;
            currentMessage[CommandResolver.OrderProcess(33573)] = 139;
            // OrderProcess(32098) is rewritten with 140, replacing 13. A reverse search of the
            // values for 13 would find nothing.
            currentMessage[CommandResolver.OrderProcess(32098)] = 140;
            currentMessage[CommandResolver.OrderProcess(33797)] = 141;
            currentMessage[CommandResolver.OrderProcess(33246)] = 142;
            currentMessage[CommandResolver.OrderProcess(33723)] = 143;
            currentMessage[CommandResolver.OrderProcess(33640)] = 144;
            currentMessage[CommandResolver.OrderProcess(33774)] = 145;
            currentMessage[CommandResolver.OrderProcess(33853)] = 146;
            currentMessage[CommandResolver.OrderProcess(33203)] = 147;
            currentMessage[CommandResolver.OrderProcess(33594)] = 148;
            currentMessage[CommandResolver.OrderProcess(32985)] = 149;
            currentMessage[CommandResolver.OrderProcess(32956)] = 150;
            currentMessage[CommandResolver.OrderProcess(33315)] = 151;
            currentMessage[CommandResolver.OrderProcess(33550)] = 152;
            currentMessage[CommandResolver.OrderProcess(33451)] = 153;
            currentMessage[CommandResolver.OrderProcess(33098)] = 154;
            currentMessage[CommandResolver.OrderProcess(33670)] = 155;
            currentMessage[CommandResolver.OrderProcess(33625)] = 156;
            currentMessage[CommandResolver.OrderProcess(33747)] = 157;
            currentMessage[CommandResolver.OrderProcess(33167)] = 158;
            currentMessage[CommandResolver.OrderProcess(33954)] = 159;
            currentMessage[CommandResolver.OrderProcess(33899)] = 160;
            currentMessage[CommandResolver.OrderProcess(33912)] = 161;
            currentMessage[CommandResolver.OrderProcess(33978)] = 162;
            currentMessage[CommandResolver.OrderProcess(33935)] = 163;
            currentMessage[CommandResolver.OrderProcess(33967)] = 164;
            // The argument 33392 breaks the local run here as well, matching namesSet. Its
            // position is 165 in both tables.
            currentMessage[CommandResolver.OrderProcess(33392)] = 165;
            currentMessage[CommandResolver.OrderProcess(33991)] = 166;
            currentMessage[CommandResolver.OrderProcess(34063)] = 167;
            currentMessage[CommandResolver.OrderProcess(34008)] = 168;
            currentMessage[CommandResolver.OrderProcess(34021)] = 169;
            currentMessage[CommandResolver.OrderProcess(34044)] = 170;
            currentMessage[CommandResolver.OrderProcess(34131)] = 171;
            currentMessage[CommandResolver.OrderProcess(34076)] = 172;
            currentMessage[CommandResolver.OrderProcess(34089)] = 173;
            currentMessage[CommandResolver.OrderProcess(34112)] = 174;
            currentMessage[CommandResolver.OrderProcess(33618)] = 175;
            currentMessage[CommandResolver.OrderProcess(34144)] = 176;
            currentMessage[CommandResolver.OrderProcess(34212)] = 177;
            currentMessage[CommandResolver.OrderProcess(34157)] = 178;
            currentMessage[CommandResolver.OrderProcess(34170)] = 179;
            currentMessage[CommandResolver.OrderProcess(34225)] = 180;
            currentMessage[CommandResolver.OrderProcess(34193)] = 181;
            currentMessage[CommandResolver.OrderProcess(33836)] = 182;
            currentMessage[CommandResolver.OrderProcess(33433)] = 183;
            currentMessage[CommandResolver.OrderProcess(34306)] = 184;
            currentMessage[CommandResolver.OrderProcess(34251)] = 185;
            currentMessage[CommandResolver.OrderProcess(34264)] = 186;
            currentMessage[CommandResolver.OrderProcess(34287)] = 187;
            currentMessage[CommandResolver.OrderProcess(34319)] = 188;
            currentMessage[CommandResolver.OrderProcess(33659)] = 189;
            currentMessage[CommandResolver.OrderProcess(33529)] = 190;
            currentMessage[CommandResolver.OrderProcess(34419)] = 191;
            currentMessage[CommandResolver.OrderProcess(34364)] = 192;
            currentMessage[CommandResolver.OrderProcess(34377)] = 193;
            currentMessage[CommandResolver.OrderProcess(34443)] = 194;
            currentMessage[CommandResolver.OrderProcess(34400)] = 195;
            currentMessage[CommandResolver.OrderProcess(34432)] = 196;
            currentMessage[CommandResolver.OrderProcess(33476)] = 197;
            currentMessage[CommandResolver.OrderProcess(34456)] = 198;
            currentMessage[CommandResolver.OrderProcess(34528)] = 199;
            currentMessage[CommandResolver.OrderProcess(34473)] = 200;
            currentMessage[CommandResolver.OrderProcess(34486)] = 201;
            currentMessage[CommandResolver.OrderProcess(34509)] = 202;
            currentMessage[CommandResolver.OrderProcess(34596)] = 203;
            currentMessage[CommandResolver.OrderProcess(34541)] = 204;
            currentMessage[CommandResolver.OrderProcess(34554)] = 205;
            currentMessage[CommandResolver.OrderProcess(34577)] = 206;
            currentMessage[CommandResolver.OrderProcess(33829)] = 207;
            currentMessage[CommandResolver.OrderProcess(34609)] = 208;
            currentMessage[CommandResolver.OrderProcess(34677)] = 209;
            currentMessage[CommandResolver.OrderProcess(34622)] = 210;
            currentMessage[CommandResolver.OrderProcess(34635)] = 211;
            currentMessage[CommandResolver.OrderProcess(34690)] = 212;
            currentMessage[CommandResolver.OrderProcess(34658)] = 213;
            currentMessage[CommandResolver.OrderProcess(33691)] = 214;
            currentMessage[CommandResolver.OrderProcess(33511)] = 215;
            currentMessage[CommandResolver.OrderProcess(34771)] = 216;
            currentMessage[CommandResolver.OrderProcess(34716)] = 217;
            currentMessage[CommandResolver.OrderProcess(34729)] = 218;
            currentMessage[CommandResolver.OrderProcess(34752)] = 219;
            currentMessage[CommandResolver.OrderProcess(34784)] = 220;
            currentMessage[CommandResolver.OrderProcess(33736)] = 221;
            // The last entry, giving currentMessage the same highest position, 222, as namesSet.
            // After this line the table is complete; no later statement in this method changes it.
            currentMessage[CommandResolver.OrderProcess(34797)] = 222;
        }
    }
}
