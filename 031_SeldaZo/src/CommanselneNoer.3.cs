/*
 * Builds two static string-to-integer lookup tables, rootWrapper and handlerMap, from the same 223
 * assignments. Each key is the string EditorTable.CloneMenu returns for an integer argument, and
 * each value is that assignment's position, counting 0 through 222. Each method first replaces its
 * field with a new Dictionary and then fills it through the indexer, so the field refers to the
 * new table before it is full and holds the complete table only once the method returns. The two
 * methods share no state, and calling one again discards the table its field held before. Because
 * indexer assignment overwrites, a key that comes up more than once keeps the last index written
 * to it.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class CommanselneNoer : SolutionEditor
    {
        #region API
        /// <summary>
        /// Rebuilds the static rootWrapper table from scratch. It takes no parameters and returns
        /// nothing, so its result is visible only through the field. The values run from 0 to 222
        /// in the order of the assignments below, so the integer stored for a string records where
        /// its CloneMenu call stands in this list rather than anything taken from the argument.
        /// </summary>
        private static void UncheckServer()
        {
            // A new Dictionary with the default string comparer is created instead of clearing the
            // old one. Any reference to the previous table taken before this call therefore keeps
            // its old contents, while the field points at the empty table at once and is filled
            // step by step below.
            rootWrapper = new Dictionary<string, int>();
            // Each step calls CloneMenu and then the indexer setter. For a key not yet present the
            // setter adds the pair; for a key already present it replaces the value instead of
            // throwing as Add would. If CloneMenu returned null, the setter would throw
            // ArgumentNullException and leave the table partly filled.
            rootWrapper[EditorTable.CloneMenu(31891)] = 0;
            rootWrapper[EditorTable.CloneMenu(31902)] = 1;
            rootWrapper[EditorTable.CloneMenu(31915)] = 2;
            rootWrapper[EditorTable.CloneMenu(31932)] = 3;
            rootWrapper[EditorTable.CloneMenu(31953)] = 4;
            rootWrapper[EditorTable.CloneMenu(31966)] = 5;
            rootWrapper[EditorTable.CloneMenu(31981)] = 6;
            rootWrapper[EditorTable.CloneMenu(32770)] = 7;
            rootWrapper[EditorTable.CloneMenu(32021)] = 8;
            rootWrapper[EditorTable.CloneMenu(32040)] = 9;
            rootWrapper[EditorTable.CloneMenu(32061)] = 10;
            rootWrapper[EditorTable.CloneMenu(32078)] = 11;
            rootWrapper[EditorTable.CloneMenu(32087)] = 12;
            rootWrapper[EditorTable.CloneMenu(32098)] = 13;
            rootWrapper[EditorTable.CloneMenu(32111)] = 14;
            rootWrapper[EditorTable.CloneMenu(32124)] = 15;
            rootWrapper[EditorTable.CloneMenu(32135)] = 16;
            rootWrapper[EditorTable.CloneMenu(32144)] = 17;
            rootWrapper[EditorTable.CloneMenu(32151)] = 18;
            rootWrapper[EditorTable.CloneMenu(32158)] = 19;
            rootWrapper[EditorTable.CloneMenu(32169)] = 20;
            rootWrapper[EditorTable.CloneMenu(32178)] = 21;
            rootWrapper[EditorTable.CloneMenu(32187)] = 22;
            rootWrapper[EditorTable.CloneMenu(32194)] = 23;
            rootWrapper[EditorTable.CloneMenu(32205)] = 24;
            rootWrapper[EditorTable.CloneMenu(32216)] = 25;
            rootWrapper[EditorTable.CloneMenu(32225)] = 26;
            rootWrapper[EditorTable.CloneMenu(32236)] = 27;
            rootWrapper[EditorTable.CloneMenu(32255)] = 28;
            rootWrapper[EditorTable.CloneMenu(32264)] = 29;
            rootWrapper[EditorTable.CloneMenu(32275)] = 30;
            rootWrapper[EditorTable.CloneMenu(32290)] = 31;
            rootWrapper[EditorTable.CloneMenu(32307)] = 32;
            rootWrapper[EditorTable.CloneMenu(32312)] = 33;
            rootWrapper[EditorTable.CloneMenu(32315)] = 34;
            rootWrapper[EditorTable.CloneMenu(32318)] = 35;
            rootWrapper[EditorTable.CloneMenu(32321)] = 36;
            rootWrapper[EditorTable.CloneMenu(32324)] = 37;
            rootWrapper[EditorTable.CloneMenu(32327)] = 38;
            rootWrapper[EditorTable.CloneMenu(32330)] = 39;
            // The arguments are not in ascending order and the code does not require them to be;
            // here 166 sits between 32330 and 32333. Only the values follow a strict sequence, so
            // inserting or removing a line shifts every later index by one and changes what each
            // later string maps to.
            rootWrapper[EditorTable.CloneMenu(166)] = 40;
            rootWrapper[EditorTable.CloneMenu(32333)] = 41;
            rootWrapper[EditorTable.CloneMenu(32336)] = 42;
            rootWrapper[EditorTable.CloneMenu(32339)] = 43;
            rootWrapper[EditorTable.CloneMenu(32342)] = 44;
            rootWrapper[EditorTable.CloneMenu(32345)] = 45;
            rootWrapper[EditorTable.CloneMenu(32348)] = 46;
            rootWrapper[EditorTable.CloneMenu(32351)] = 47;
            rootWrapper[EditorTable.CloneMenu(32354)] = 48;
            rootWrapper[EditorTable.CloneMenu(32357)] = 49;
            rootWrapper[EditorTable.CloneMenu(32360)] = 50;
            rootWrapper[EditorTable.CloneMenu(32363)] = 51;
            rootWrapper[EditorTable.CloneMenu(32366)] = 52;
            rootWrapper[EditorTable.CloneMenu(32369)] = 53;
            // As with 166 above, 163 stands apart from the arguments around it. The value still
            // continues the count at 54, so the position of the line decides the index, not the
            // size of the argument.
            rootWrapper[EditorTable.CloneMenu(163)] = 54;
            rootWrapper[EditorTable.CloneMenu(32372)] = 55;
            rootWrapper[EditorTable.CloneMenu(32375)] = 56;
            rootWrapper[EditorTable.CloneMenu(32378)] = 57;
            rootWrapper[EditorTable.CloneMenu(32381)] = 58;
            rootWrapper[EditorTable.CloneMenu(32384)] = 59;
            rootWrapper[EditorTable.CloneMenu(32407)] = 60;
            rootWrapper[EditorTable.CloneMenu(32426)] = 61;
            rootWrapper[EditorTable.CloneMenu(32451)] = 62;
            rootWrapper[EditorTable.CloneMenu(32474)] = 63;
            rootWrapper[EditorTable.CloneMenu(33192)] = 64;
            rootWrapper[EditorTable.CloneMenu(32514)] = 65;
            rootWrapper[EditorTable.CloneMenu(32517)] = 66;
            rootWrapper[EditorTable.CloneMenu(32520)] = 67;
            rootWrapper[EditorTable.CloneMenu(30634)] = 68;
            rootWrapper[EditorTable.CloneMenu(32523)] = 69;
            rootWrapper[EditorTable.CloneMenu(32526)] = 70;
            rootWrapper[EditorTable.CloneMenu(31032)] = 71;
            rootWrapper[EditorTable.CloneMenu(32529)] = 72;
            rootWrapper[EditorTable.CloneMenu(32532)] = 73;
            rootWrapper[EditorTable.CloneMenu(32535)] = 74;
            rootWrapper[EditorTable.CloneMenu(32538)] = 75;
            rootWrapper[EditorTable.CloneMenu(32541)] = 76;
            rootWrapper[EditorTable.CloneMenu(32544)] = 77;
            rootWrapper[EditorTable.CloneMenu(32547)] = 78;
            rootWrapper[EditorTable.CloneMenu(32550)] = 79;
            rootWrapper[EditorTable.CloneMenu(32553)] = 80;
            rootWrapper[EditorTable.CloneMenu(32556)] = 81;
            rootWrapper[EditorTable.CloneMenu(32559)] = 82;
            rootWrapper[EditorTable.CloneMenu(32562)] = 83;
            rootWrapper[EditorTable.CloneMenu(32565)] = 84;
            rootWrapper[EditorTable.CloneMenu(32568)] = 85;
            rootWrapper[EditorTable.CloneMenu(32571)] = 86;
            rootWrapper[EditorTable.CloneMenu(32574)] = 87;
            rootWrapper[EditorTable.CloneMenu(32577)] = 88;
            rootWrapper[EditorTable.CloneMenu(32580)] = 89;
            rootWrapper[EditorTable.CloneMenu(32583)] = 90;
            rootWrapper[EditorTable.CloneMenu(32586)] = 91;
            rootWrapper[EditorTable.CloneMenu(32605)] = 92;
            rootWrapper[EditorTable.CloneMenu(32612)] = 93;
            rootWrapper[EditorTable.CloneMenu(32633)] = 94;
            // The argument 33004 is passed here for index 95 and again for 97, 109, 111, 112, 117
            // and 125. If CloneMenu returns equal strings for equal arguments, each later write
            // replaces the earlier one, so that key ends up mapped to 125.
            rootWrapper[EditorTable.CloneMenu(33004)] = 95;
            rootWrapper[EditorTable.CloneMenu(38978)] = 96;
            // This is the second use of 33004. Under the same condition it changes that key's
            // value from 95 to 97, and the number of distinct keys falls one below the number of
            // assignments so far.
            rootWrapper[EditorTable.CloneMenu(33004)] = 97;
            rootWrapper[EditorTable.CloneMenu(33017)] = 98;
            rootWrapper[EditorTable.CloneMenu(32725)] = 99;
            rootWrapper[EditorTable.CloneMenu(33046)] = 100;
            rootWrapper[EditorTable.CloneMenu(33127)] = 101;
            rootWrapper[EditorTable.CloneMenu(32924)] = 102;
            rootWrapper[EditorTable.CloneMenu(32937)] = 103;
            rootWrapper[EditorTable.CloneMenu(33214)] = 104;
            rootWrapper[EditorTable.CloneMenu(33144)] = 105;
            rootWrapper[EditorTable.CloneMenu(34238)] = 106;
            rootWrapper[EditorTable.CloneMenu(32845)] = 107;
            rootWrapper[EditorTable.CloneMenu(33446)] = 108;
            // This is the fourth use of 33004. With equal strings for equal arguments, the key's
            // value goes from 108's predecessor 97 to 109, because the indexer keeps only the most
            // recent value per key.
            rootWrapper[EditorTable.CloneMenu(33004)] = 109;
            rootWrapper[EditorTable.CloneMenu(34351)] = 110;
            // Two consecutive writes with 33004 follow, for 111 and then 112. Under the same
            // condition the first value is replaced on the very next step, so a lookup after this
            // pair returns 112 until a later write replaces it again.
            rootWrapper[EditorTable.CloneMenu(33004)] = 111;
            rootWrapper[EditorTable.CloneMenu(33004)] = 112;
            rootWrapper[EditorTable.CloneMenu(32495)] = 113;
            rootWrapper[EditorTable.CloneMenu(32000)] = 114;
            rootWrapper[EditorTable.CloneMenu(32793)] = 115;
            rootWrapper[EditorTable.CloneMenu(33071)] = 116;
            // 33004 is used again, here for 117. Under the same condition the key moves from 112
            // to 117, and one write remains after this.
            rootWrapper[EditorTable.CloneMenu(33004)] = 117;
            rootWrapper[EditorTable.CloneMenu(32911)] = 118;
            rootWrapper[EditorTable.CloneMenu(33379)] = 119;
            rootWrapper[EditorTable.CloneMenu(33235)] = 120;
            rootWrapper[EditorTable.CloneMenu(33599)] = 121;
            rootWrapper[EditorTable.CloneMenu(34703)] = 122;
            rootWrapper[EditorTable.CloneMenu(32872)] = 123;
            rootWrapper[EditorTable.CloneMenu(33524)] = 124;
            // This is the last write with argument 33004. Given equal strings for equal arguments,
            // 125 is the value a lookup of that string returns once the method has finished.
            rootWrapper[EditorTable.CloneMenu(33004)] = 125;
            rootWrapper[EditorTable.CloneMenu(34816)] = 126;
            rootWrapper[EditorTable.CloneMenu(34332)] = 127;
            rootWrapper[EditorTable.CloneMenu(32654)] = 128;
            rootWrapper[EditorTable.CloneMenu(32675)] = 129;
            rootWrapper[EditorTable.CloneMenu(32684)] = 130;
            rootWrapper[EditorTable.CloneMenu(32753)] = 131;
            rootWrapper[EditorTable.CloneMenu(32718)] = 132;
            rootWrapper[EditorTable.CloneMenu(33704)] = 133;
            rootWrapper[EditorTable.CloneMenu(32738)] = 134;
            rootWrapper[EditorTable.CloneMenu(33289)] = 135;
            rootWrapper[EditorTable.CloneMenu(33880)] = 136;
            rootWrapper[EditorTable.CloneMenu(33397)] = 137;
            rootWrapper[EditorTable.CloneMenu(32818)] = 138;
            rootWrapper[EditorTable.CloneMenu(33573)] = 139;
            // The argument 32098 was already used for index 13. With equal strings for equal
            // arguments, this write replaces 13 with 140 for that key, so 13 no longer appears
            // among the stored values.
            rootWrapper[EditorTable.CloneMenu(32098)] = 140;
            rootWrapper[EditorTable.CloneMenu(33797)] = 141;
            rootWrapper[EditorTable.CloneMenu(33246)] = 142;
            rootWrapper[EditorTable.CloneMenu(33723)] = 143;
            rootWrapper[EditorTable.CloneMenu(33640)] = 144;
            rootWrapper[EditorTable.CloneMenu(33774)] = 145;
            rootWrapper[EditorTable.CloneMenu(33853)] = 146;
            rootWrapper[EditorTable.CloneMenu(33203)] = 147;
            rootWrapper[EditorTable.CloneMenu(33594)] = 148;
            rootWrapper[EditorTable.CloneMenu(32985)] = 149;
            rootWrapper[EditorTable.CloneMenu(32956)] = 150;
            rootWrapper[EditorTable.CloneMenu(33315)] = 151;
            rootWrapper[EditorTable.CloneMenu(33550)] = 152;
            rootWrapper[EditorTable.CloneMenu(33451)] = 153;
            rootWrapper[EditorTable.CloneMenu(33098)] = 154;
            rootWrapper[EditorTable.CloneMenu(33670)] = 155;
            rootWrapper[EditorTable.CloneMenu(33625)] = 156;
            rootWrapper[EditorTable.CloneMenu(33747)] = 157;
            rootWrapper[EditorTable.CloneMenu(33167)] = 158;
            rootWrapper[EditorTable.CloneMenu(33954)] = 159;
            rootWrapper[EditorTable.CloneMenu(33899)] = 160;
            rootWrapper[EditorTable.CloneMenu(33912)] = 161;
            rootWrapper[EditorTable.CloneMenu(33978)] = 162;
            rootWrapper[EditorTable.CloneMenu(33935)] = 163;
            rootWrapper[EditorTable.CloneMenu(33967)] = 164;
            rootWrapper[EditorTable.CloneMenu(33392)] = 165;
            rootWrapper[EditorTable.CloneMenu(33991)] = 166;
            rootWrapper[EditorTable.CloneMenu(34063)] = 167;
            rootWrapper[EditorTable.CloneMenu(34008)] = 168;
            rootWrapper[EditorTable.CloneMenu(34021)] = 169;
            rootWrapper[EditorTable.CloneMenu(34044)] = 170;
            rootWrapper[EditorTable.CloneMenu(34131)] = 171;
            rootWrapper[EditorTable.CloneMenu(34076)] = 172;
            rootWrapper[EditorTable.CloneMenu(34089)] = 173;
            rootWrapper[EditorTable.CloneMenu(34112)] = 174;
            rootWrapper[EditorTable.CloneMenu(33618)] = 175;
            rootWrapper[EditorTable.CloneMenu(34144)] = 176;
            rootWrapper[EditorTable.CloneMenu(34212)] = 177;
            rootWrapper[EditorTable.CloneMenu(34157)] = 178;
            rootWrapper[EditorTable.CloneMenu(34170)] = 179;
            rootWrapper[EditorTable.CloneMenu(34225)] = 180;
            rootWrapper[EditorTable.CloneMenu(34193)] = 181;
            rootWrapper[EditorTable.CloneMenu(33836)] = 182;
            rootWrapper[EditorTable.CloneMenu(33433)] = 183;
            rootWrapper[EditorTable.CloneMenu(34306)] = 184;
            rootWrapper[EditorTable.CloneMenu(34251)] = 185;
            rootWrapper[EditorTable.CloneMenu(34264)] = 186;
            rootWrapper[EditorTable.CloneMenu(34287)] = 187;
            rootWrapper[EditorTable.CloneMenu(34319)] = 188;
            rootWrapper[EditorTable.CloneMenu(33659)] = 189;
            rootWrapper[EditorTable.CloneMenu(33529)] = 190;
            rootWrapper[EditorTable.CloneMenu(34419)] = 191;
            rootWrapper[EditorTable.CloneMenu(34364)] = 192;
            rootWrapper[EditorTable.CloneMenu(34377)] = 193;
            rootWrapper[EditorTable.CloneMenu(34443)] = 194;
            rootWrapper[EditorTable.CloneMenu(34400)] = 195;
            rootWrapper[EditorTable.CloneMenu(34432)] = 196;
            rootWrapper[EditorTable.CloneMenu(33476)] = 197;
            rootWrapper[EditorTable.CloneMenu(34456)] = 198;
            rootWrapper[EditorTable.CloneMenu(34528)] = 199;
            rootWrapper[EditorTable.CloneMenu(34473)] = 200;
            rootWrapper[EditorTable.CloneMenu(34486)] = 201;
            rootWrapper[EditorTable.CloneMenu(34509)] = 202;
            rootWrapper[EditorTable.CloneMenu(34596)] = 203;
            rootWrapper[EditorTable.CloneMenu(34541)] = 204;
            rootWrapper[EditorTable.CloneMenu(34554)] = 205;
            rootWrapper[EditorTable.CloneMenu(34577)] = 206;
            rootWrapper[EditorTable.CloneMenu(33829)] = 207;
            rootWrapper[EditorTable.CloneMenu(34609)] = 208;
            rootWrapper[EditorTable.CloneMenu(34677)] = 209;
            rootWrapper[EditorTable.CloneMenu(34622)] = 210;
            rootWrapper[EditorTable.CloneMenu(34635)] = 211;
            rootWrapper[EditorTable.CloneMenu(34690)] = 212;
            rootWrapper[EditorTable.CloneMenu(34658)] = 213;
            rootWrapper[EditorTable.CloneMenu(33691)] = 214;
            rootWrapper[EditorTable.CloneMenu(33511)] = 215;
            rootWrapper[EditorTable.CloneMenu(34771)] = 216;
            rootWrapper[EditorTable.CloneMenu(34716)] = 217;
            rootWrapper[EditorTable.CloneMenu(34729)] = 218;
            rootWrapper[EditorTable.CloneMenu(34752)] = 219;
            rootWrapper[EditorTable.CloneMenu(34784)] = 220;
            rootWrapper[EditorTable.CloneMenu(33736)] = 221;
            // This is the final entry, so the highest stored value is 222. The number of entries
            // is 223 minus the repeated writes. If the seven uses of 33004 and the two uses of
            // 32098 each give one string, and no other strings coincide, that is 223 − 6 − 1 = 216
            // entries.
            rootWrapper[EditorTable.CloneMenu(34797)] = 222;
        }

        /// <summary>
        /// Builds handlerMap from the same arguments and the same indices that UncheckServer uses
        /// for rootWrapper, assignment for assignment. If CloneMenu returns equal strings for equal
        /// arguments, the two tables hold equal contents while staying separate objects. A change
        /// to one list keeps them equal only if the other list gets the same change at the same
        /// position.
        /// </summary>
        private static void DeployContext()
        {
            // As in UncheckServer, a fresh dictionary replaces the field before any entry is
            // added. A reader of handlerMap while this method runs sees only the entries written
            // so far, and a reference to the old table keeps the old contents.
            handlerMap = new Dictionary<string, int>();
            // Values start at 0 and rise by one per line. A caller that turns a string into a
            // number through this table gets the position of that string's CloneMenu call in this
            // list. The indexer setter adds new keys and overwrites existing ones without
            // throwing.
            handlerMap[EditorTable.CloneMenu(31891)] = 0;
            handlerMap[EditorTable.CloneMenu(31902)] = 1;
            handlerMap[EditorTable.CloneMenu(31915)] = 2;
            handlerMap[EditorTable.CloneMenu(31932)] = 3;
            handlerMap[EditorTable.CloneMenu(31953)] = 4;
            handlerMap[EditorTable.CloneMenu(31966)] = 5;
            handlerMap[EditorTable.CloneMenu(31981)] = 6;
            handlerMap[EditorTable.CloneMenu(32770)] = 7;
            handlerMap[EditorTable.CloneMenu(32021)] = 8;
            handlerMap[EditorTable.CloneMenu(32040)] = 9;
            handlerMap[EditorTable.CloneMenu(32061)] = 10;
            handlerMap[EditorTable.CloneMenu(32078)] = 11;
            handlerMap[EditorTable.CloneMenu(32087)] = 12;
            handlerMap[EditorTable.CloneMenu(32098)] = 13;
            handlerMap[EditorTable.CloneMenu(32111)] = 14;
            handlerMap[EditorTable.CloneMenu(32124)] = 15;
            handlerMap[EditorTable.CloneMenu(32135)] = 16;
            handlerMap[EditorTable.CloneMenu(32144)] = 17;
            handlerMap[EditorTable.CloneMenu(32151)] = 18;
            handlerMap[EditorTable.CloneMenu(32158)] = 19;
            handlerMap[EditorTable.CloneMenu(32169)] = 20;
            handlerMap[EditorTable.CloneMenu(32178)] = 21;
            handlerMap[EditorTable.CloneMenu(32187)] = 22;
            handlerMap[EditorTable.CloneMenu(32194)] = 23;
            handlerMap[EditorTable.CloneMenu(32205)] = 24;
            handlerMap[EditorTable.CloneMenu(32216)] = 25;
            handlerMap[EditorTable.CloneMenu(32225)] = 26;
            handlerMap[EditorTable.CloneMenu(32236)] = 27;
            handlerMap[EditorTable.CloneMenu(32255)] = 28;
            handlerMap[EditorTable.CloneMenu(32264)] = 29;
            handlerMap[EditorTable.CloneMenu(32275)] = 30;
            handlerMap[EditorTable.CloneMenu(32290)] = 31;
            handlerMap[EditorTable.CloneMenu(32307)] = 32;
            handlerMap[EditorTable.CloneMenu(32312)] = 33;
            handlerMap[EditorTable.CloneMenu(32315)] = 34;
            handlerMap[EditorTable.CloneMenu(32318)] = 35;
            handlerMap[EditorTable.CloneMenu(32321)] = 36;
            handlerMap[EditorTable.CloneMenu(32324)] = 37;
            handlerMap[EditorTable.CloneMenu(32327)] = 38;
            handlerMap[EditorTable.CloneMenu(32330)] = 39;
            // Here 166 is placed between 32330 and 32333, exactly as in the other table. The
            // arguments follow no ascending rule; only the values must stay in step with
            // rootWrapper for the two tables to match.
            handlerMap[EditorTable.CloneMenu(166)] = 40;
            handlerMap[EditorTable.CloneMenu(32333)] = 41;
            handlerMap[EditorTable.CloneMenu(32336)] = 42;
            handlerMap[EditorTable.CloneMenu(32339)] = 43;
            handlerMap[EditorTable.CloneMenu(32342)] = 44;
            handlerMap[EditorTable.CloneMenu(32345)] = 45;
            handlerMap[EditorTable.CloneMenu(32348)] = 46;
            handlerMap[EditorTable.CloneMenu(32351)] = 47;
            handlerMap[EditorTable.CloneMenu(32354)] = 48;
            handlerMap[EditorTable.CloneMenu(32357)] = 49;
            handlerMap[EditorTable.CloneMenu(32360)] = 50;
            handlerMap[EditorTable.CloneMenu(32363)] = 51;
            handlerMap[EditorTable.CloneMenu(32366)] = 52;
            handlerMap[EditorTable.CloneMenu(32369)] = 53;
            // 163 stands apart from its neighbours in the same way as in rootWrapper. The value 54
            // comes from the line's position in the list, not from the argument.
            handlerMap[EditorTable.CloneMenu(163)] = 54;
            handlerMap[EditorTable.CloneMenu(32372)] = 55;
            handlerMap[EditorTable.CloneMenu(32375)] = 56;
            handlerMap[EditorTable.CloneMenu(32378)] = 57;
            handlerMap[EditorTable.CloneMenu(32381)] = 58;
            handlerMap[EditorTable.CloneMenu(32384)] = 59;
            handlerMap[EditorTable.CloneMenu(32407)] = 60;
            handlerMap[EditorTable.CloneMenu(32426)] = 61;
            handlerMap[EditorTable.CloneMenu(32451)] = 62;
            handlerMap[EditorTable.CloneMenu(32474)] = 63;
            handlerMap[EditorTable.CloneMenu(33192)] = 64;
            handlerMap[EditorTable.CloneMenu(32514)] = 65;
            handlerMap[EditorTable.CloneMenu(32517)] = 66;
            handlerMap[EditorTable.CloneMenu(32520)] = 67;
            handlerMap[EditorTable.CloneMenu(30634)] = 68;
            handlerMap[EditorTable.CloneMenu(32523)] = 69;
            handlerMap[EditorTable.CloneMenu(32526)] = 70;
            handlerMap[EditorTable.CloneMenu(31032)] = 71;
            handlerMap[EditorTable.CloneMenu(32529)] = 72;
            handlerMap[EditorTable.CloneMenu(32532)] = 73;
            handlerMap[EditorTable.CloneMenu(32535)] = 74;
            handlerMap[EditorTable.CloneMenu(32538)] = 75;
            handlerMap[EditorTable.CloneMenu(32541)] = 76;
            handlerMap[EditorTable.CloneMenu(32544)] = 77;
            handlerMap[EditorTable.CloneMenu(32547)] = 78;
            handlerMap[EditorTable.CloneMenu(32550)] = 79;
            handlerMap[EditorTable.CloneMenu(32553)] = 80;
            handlerMap[EditorTable.CloneMenu(32556)] = 81;
            handlerMap[EditorTable.CloneMenu(32559)] = 82;
            handlerMap[EditorTable.CloneMenu(32562)] = 83;
            handlerMap[EditorTable.CloneMenu(32565)] = 84;
            handlerMap[EditorTable.CloneMenu(32568)] = 85;
            handlerMap[EditorTable.CloneMenu(32571)] = 86;
            handlerMap[EditorTable.CloneMenu(32574)] = 87;
            handlerMap[EditorTable.CloneMenu(32577)] = 88;
            handlerMap[EditorTable.CloneMenu(32580)] = 89;
            handlerMap[EditorTable.CloneMenu(32583)] = 90;
            handlerMap[EditorTable.CloneMenu(32586)] = 91;
            handlerMap[EditorTable.CloneMenu(32605)] = 92;
            handlerMap[EditorTable.CloneMenu(32612)] = 93;
            handlerMap[EditorTable.CloneMenu(32633)] = 94;
            // This is the first of seven writes with argument 33004, for 95, 97, 109, 111, 112,
            // 117 and 125. With equal strings for equal arguments, only the last of them survives,
            // so that key maps to 125 when the method ends.
            handlerMap[EditorTable.CloneMenu(33004)] = 95;
            handlerMap[EditorTable.CloneMenu(38978)] = 96;
            // This is the second write with 33004. Under the same condition it replaces 95 with 97
            // for the same key, so 95 cannot be obtained from this table by lookup.
            handlerMap[EditorTable.CloneMenu(33004)] = 97;
            handlerMap[EditorTable.CloneMenu(33017)] = 98;
            handlerMap[EditorTable.CloneMenu(32725)] = 99;
            handlerMap[EditorTable.CloneMenu(33046)] = 100;
            handlerMap[EditorTable.CloneMenu(33127)] = 101;
            handlerMap[EditorTable.CloneMenu(32924)] = 102;
            handlerMap[EditorTable.CloneMenu(32937)] = 103;
            handlerMap[EditorTable.CloneMenu(33214)] = 104;
            handlerMap[EditorTable.CloneMenu(33144)] = 105;
            handlerMap[EditorTable.CloneMenu(34238)] = 106;
            handlerMap[EditorTable.CloneMenu(32845)] = 107;
            handlerMap[EditorTable.CloneMenu(33446)] = 108;
            handlerMap[EditorTable.CloneMenu(33004)] = 109;
            handlerMap[EditorTable.CloneMenu(34351)] = 110;
            // Two writes with 33004 in a row, for 111 and then 112. Under the same condition the
            // first is replaced on the next step and never holds for longer than that.
            handlerMap[EditorTable.CloneMenu(33004)] = 111;
            handlerMap[EditorTable.CloneMenu(33004)] = 112;
            handlerMap[EditorTable.CloneMenu(32495)] = 113;
            handlerMap[EditorTable.CloneMenu(32000)] = 114;
            handlerMap[EditorTable.CloneMenu(32793)] = 115;
            handlerMap[EditorTable.CloneMenu(33071)] = 116;
            handlerMap[EditorTable.CloneMenu(33004)] = 117;
            handlerMap[EditorTable.CloneMenu(32911)] = 118;
            handlerMap[EditorTable.CloneMenu(33379)] = 119;
            handlerMap[EditorTable.CloneMenu(33235)] = 120;
            handlerMap[EditorTable.CloneMenu(33599)] = 121;
            handlerMap[EditorTable.CloneMenu(34703)] = 122;
            handlerMap[EditorTable.CloneMenu(32872)] = 123;
            handlerMap[EditorTable.CloneMenu(33524)] = 124;
            // This is the last write with 33004. Given equal strings for equal arguments, a
            // finished handlerMap returns 125 for that key, matching rootWrapper.
            handlerMap[EditorTable.CloneMenu(33004)] = 125;
            handlerMap[EditorTable.CloneMenu(34816)] = 126;
            handlerMap[EditorTable.CloneMenu(34332)] = 127;
            handlerMap[EditorTable.CloneMenu(32654)] = 128;
            handlerMap[EditorTable.CloneMenu(32675)] = 129;
            handlerMap[EditorTable.CloneMenu(32684)] = 130;
            handlerMap[EditorTable.CloneMenu(32753)] = 131;
            handlerMap[EditorTable.CloneMenu(32718)] = 132;
            handlerMap[EditorTable.CloneMenu(33704)] = 133;
            handlerMap[EditorTable.CloneMenu(32738)] = 134;
            handlerMap[EditorTable.CloneMenu(33289)] = 135;
            handlerMap[EditorTable.CloneMenu(33880)] = 136;
            handlerMap[EditorTable.CloneMenu(33397)] = 137;
            handlerMap[EditorTable.CloneMenu(32818)] = 138;
            handlerMap[EditorTable.CloneMenu(33573)] = 139;
            // 32098 was already written with value 13. With equal strings for equal arguments,
            // this step replaces it with 140, the same outcome as in rootWrapper.
            handlerMap[EditorTable.CloneMenu(32098)] = 140;
            handlerMap[EditorTable.CloneMenu(33797)] = 141;
            handlerMap[EditorTable.CloneMenu(33246)] = 142;
            handlerMap[EditorTable.CloneMenu(33723)] = 143;
            handlerMap[EditorTable.CloneMenu(33640)] = 144;
            handlerMap[EditorTable.CloneMenu(33774)] = 145;
            handlerMap[EditorTable.CloneMenu(33853)] = 146;
            handlerMap[EditorTable.CloneMenu(33203)] = 147;
            handlerMap[EditorTable.CloneMenu(33594)] = 148;
            handlerMap[EditorTable.CloneMenu(32985)] = 149;
            handlerMap[EditorTable.CloneMenu(32956)] = 150;
            handlerMap[EditorTable.CloneMenu(33315)] = 151;
            handlerMap[EditorTable.CloneMenu(33550)] = 152;
            handlerMap[EditorTable.CloneMenu(33451)] = 153;
            handlerMap[EditorTable.CloneMenu(33098)] = 154;
            handlerMap[EditorTable.CloneMenu(33670)] = 155;
            handlerMap[EditorTable.CloneMenu(33625)] = 156;
            handlerMap[EditorTable.CloneMenu(33747)] = 157;
            handlerMap[EditorTable.CloneMenu(33167)] = 158;
            handlerMap[EditorTable.CloneMenu(33954)] = 159;
            handlerMap[EditorTable.CloneMenu(33899)] = 160;
            handlerMap[EditorTable.CloneMenu(33912)] = 161;
            handlerMap[EditorTable.CloneMenu(33978)] = 162;
            handlerMap[EditorTable.CloneMenu(33935)] = 163;
            handlerMap[EditorTable.CloneMenu(33967)] = 164;
            handlerMap[EditorTable.CloneMenu(33392)] = 165;
            handlerMap[EditorTable.CloneMenu(33991)] = 166;
            handlerMap[EditorTable.CloneMenu(34063)] = 167;
            handlerMap[EditorTable.CloneMenu(34008)] = 168;
            handlerMap[EditorTable.CloneMenu(34021)] = 169;
            handlerMap[EditorTable.CloneMenu(34044)] = 170;
            handlerMap[EditorTable.CloneMenu(34131)] = 171;
            handlerMap[EditorTable.CloneMenu(34076)] = 172;
            handlerMap[EditorTable.CloneMenu(34089)] = 173;
            handlerMap[EditorTable.CloneMenu(34112)] = 174;
            handlerMap[EditorTable.CloneMenu(33618)] = 175;
            handlerMap[EditorTable.CloneMenu(34144)] = 176;
            handlerMap[EditorTable.CloneMenu(34212)] = 177;
            handlerMap[EditorTable.CloneMenu(34157)] = 178;
            handlerMap[EditorTable.CloneMenu(34170)] = 179;
            handlerMap[EditorTable.CloneMenu(34225)] = 180;
            handlerMap[EditorTable.CloneMenu(34193)] = 181;
            handlerMap[EditorTable.CloneMenu(33836)] = 182;
            handlerMap[EditorTable.CloneMenu(33433)] = 183;
            handlerMap[EditorTable.CloneMenu(34306)] = 184;
            handlerMap[EditorTable.CloneMenu(34251)] = 185;
            handlerMap[EditorTable.CloneMenu(34264)] = 186;
            handlerMap[EditorTable.CloneMenu(34287)] = 187;
            handlerMap[EditorTable.CloneMenu(34319)] = 188;
            handlerMap[EditorTable.CloneMenu(33659)] = 189;
            handlerMap[EditorTable.CloneMenu(33529)] = 190;
            handlerMap[EditorTable.CloneMenu(34419)] = 191;
            handlerMap[EditorTable.CloneMenu(34364)] = 192;
            handlerMap[EditorTable.CloneMenu(34377)] = 193;
            handlerMap[EditorTable.CloneMenu(34443)] = 194;
            handlerMap[EditorTable.CloneMenu(34400)] = 195;
            handlerMap[EditorTable.CloneMenu(34432)] = 196;
            handlerMap[EditorTable.CloneMenu(33476)] = 197;
            handlerMap[EditorTable.CloneMenu(34456)] = 198;
            handlerMap[EditorTable.CloneMenu(34528)] = 199;
            handlerMap[EditorTable.CloneMenu(34473)] = 200;
            handlerMap[EditorTable.CloneMenu(34486)] = 201;
            handlerMap[EditorTable.CloneMenu(34509)] = 202;
            handlerMap[EditorTable.CloneMenu(34596)] = 203;
            handlerMap[EditorTable.CloneMenu(34541)] = 204;
            handlerMap[EditorTable.CloneMenu(34554)] = 205;
            handlerMap[EditorTable.CloneMenu(34577)] = 206;
            handlerMap[EditorTable.CloneMenu(33829)] = 207;
            handlerMap[EditorTable.CloneMenu(34609)] = 208;
            handlerMap[EditorTable.CloneMenu(34677)] = 209;
            handlerMap[EditorTable.CloneMenu(34622)] = 210;
            handlerMap[EditorTable.CloneMenu(34635)] = 211;
            handlerMap[EditorTable.CloneMenu(34690)] = 212;
            handlerMap[EditorTable.CloneMenu(34658)] = 213;
            handlerMap[EditorTable.CloneMenu(33691)] = 214;
            handlerMap[EditorTable.CloneMenu(33511)] = 215;
            handlerMap[EditorTable.CloneMenu(34771)] = 216;
            handlerMap[EditorTable.CloneMenu(34716)] = 217;
            handlerMap[EditorTable.CloneMenu(34729)] = 218;
            handlerMap[EditorTable.CloneMenu(34752)] = 219;
            handlerMap[EditorTable.CloneMenu(34784)] = 220;
            handlerMap[EditorTable.CloneMenu(33736)] = 221;
            // This is the final entry, so the stored values lie between 0 and 222. Counting the
            // same repeats as in rootWrapper, the table holds 216 entries if no other strings from
            // CloneMenu coincide.
            handlerMap[EditorTable.CloneMenu(34797)] = 222;
        }
        #endregion
    }
}
