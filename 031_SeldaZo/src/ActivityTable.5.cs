/*
 * Builds two static lookup tables that turn strings returned by AspectStack.SelectPage into
 * integer positions. ViewSymbol fills uriPosition and DisconnectMenu fills previousCancel. Both
 * methods pass the same sequence of SelectPage arguments and assign the same values, 0 through
 * 222. As long as SelectPage returns the same string for the same argument, the two tables end up
 * holding the same key/value pairs. Each method replaces its field with a fresh Dictionary before
 * filling it, and neither method reads the other's table. A key keeps the value from its last
 * assignment, which matters where an argument repeats.
 */
using System.Collections.Generic;
using MivaFen.Wpf;

namespace SeldaZo
{
    partial class ActivityTable : RegistryHelper
    {
        /// <summary>
        /// Rebuilds uriPosition from scratch. It takes no input, returns nothing and works only
        /// through the static field and repeated calls to AspectStack.SelectPage. Values run 0, 1,
        /// 2 … 222 in source order, so each value equals that assignment's place in the sequence.
        /// The exception is where a later assignment with an equal key overwrites an earlier one.
        /// Each call creates a new dictionary object. Any reference to the previous table held
        /// elsewhere keeps its old contents, and the field no longer points to it.
        /// </summary>
        static void ViewSymbol()
        {
            // The field is given the new, empty dictionary before any entry is added, and entries
            // then arrive one assignment at a time. Code that reads uriPosition before this method
            // returns sees only the keys set so far. The dictionary uses the default string
            // comparer, which is ordinal and case-sensitive, so strings that differ only in case
            // become separate keys.
            uriPosition = new Dictionary<string, int>();
            // Every entry uses the indexer rather than Add, so an equal key never throws: the
            // later value simply replaces the earlier one. A null key would still throw
            // ArgumentNullException from the dictionary. SelectPage must therefore return a
            // non-null string for each argument listed, or filling stops at that line and the
            // table is left partly built.
            uriPosition[AspectStack.SelectPage(31891)] = (0);
            uriPosition[AspectStack.SelectPage(31902)] = (1);
            uriPosition[AspectStack.SelectPage(31915)] = (2);
            uriPosition[AspectStack.SelectPage(31932)] = (3);
            uriPosition[AspectStack.SelectPage(31953)] = (4);
            uriPosition[AspectStack.SelectPage(31966)] = (5);
            uriPosition[AspectStack.SelectPage(31981)] = (6);
            // This argument breaks the otherwise rising run of arguments around it. Position 7
            // still comes from this line's place in the sequence, not from the argument's size.
            // Inserting, removing or reordering lines shifts the value of every entry after them.
            uriPosition[AspectStack.SelectPage(32770)] = (7);
            uriPosition[AspectStack.SelectPage(32021)] = (8);
            uriPosition[AspectStack.SelectPage(32040)] = (9);
            uriPosition[AspectStack.SelectPage(32061)] = (10);
            uriPosition[AspectStack.SelectPage(32078)] = (11);
            uriPosition[AspectStack.SelectPage(32087)] = (12);
            // This is the first of two assignments for SelectPage(32098); the second sets 140
            // further down. If equal arguments yield equal strings, this 13 does not survive the
            // method, and no key holds 13 afterwards.
            uriPosition[AspectStack.SelectPage(32098)] = (13);
            uriPosition[AspectStack.SelectPage(32111)] = (14);
            uriPosition[AspectStack.SelectPage(32124)] = (15);
            uriPosition[AspectStack.SelectPage(32135)] = (16);
            uriPosition[AspectStack.SelectPage(32144)] = (17);
            uriPosition[AspectStack.SelectPage(32151)] = (18);
            uriPosition[AspectStack.SelectPage(32158)] = (19);
            uriPosition[AspectStack.SelectPage(32169)] = (20);
            uriPosition[AspectStack.SelectPage(32178)] = (21);
            uriPosition[AspectStack.SelectPage(32187)] = (22);
            uriPosition[AspectStack.SelectPage(32194)] = (23);
            uriPosition[AspectStack.SelectPage(32205)] = (24);
            uriPosition[AspectStack.SelectPage(32216)] = (25);
            uriPosition[AspectStack.SelectPage(32225)] = (26);
            uriPosition[AspectStack.SelectPage(32236)] = (27);
            uriPosition[AspectStack.SelectPage(32255)] = (28);
            uriPosition[AspectStack.SelectPage(32264)] = (29);
            uriPosition[AspectStack.SelectPage(32275)] = (30);
            uriPosition[AspectStack.SelectPage(32290)] = (31);
            uriPosition[AspectStack.SelectPage(32307)] = (32);
            uriPosition[AspectStack.SelectPage(32312)] = (33);
            uriPosition[AspectStack.SelectPage(32315)] = (34);
            uriPosition[AspectStack.SelectPage(32318)] = (35);
            uriPosition[AspectStack.SelectPage(32321)] = (36);
            uriPosition[AspectStack.SelectPage(32324)] = (37);
            uriPosition[AspectStack.SelectPage(32327)] = (38);
            uriPosition[AspectStack.SelectPage(32330)] = (39);
            // Arguments far outside the surrounding range, like this one and the one at position
            // 54, still get ordinary consecutive values. Only source order decides a value, and
            // the spacing of arguments plays no part.
            uriPosition[AspectStack.SelectPage(166)] = (40);
            uriPosition[AspectStack.SelectPage(32333)] = (41);
            uriPosition[AspectStack.SelectPage(32336)] = (42);
            uriPosition[AspectStack.SelectPage(32339)] = (43);
            uriPosition[AspectStack.SelectPage(32342)] = (44);
            uriPosition[AspectStack.SelectPage(32345)] = (45);
            uriPosition[AspectStack.SelectPage(32348)] = (46);
            uriPosition[AspectStack.SelectPage(32351)] = (47);
            uriPosition[AspectStack.SelectPage(32354)] = (48);
            uriPosition[AspectStack.SelectPage(32357)] = (49);
            uriPosition[AspectStack.SelectPage(32360)] = (50);
            uriPosition[AspectStack.SelectPage(32363)] = (51);
            uriPosition[AspectStack.SelectPage(32366)] = (52);
            uriPosition[AspectStack.SelectPage(32369)] = (53);
            // Like the argument at position 40, this low argument is just another key; its value
            // 54 follows from its order alone.
            uriPosition[AspectStack.SelectPage(163)] = (54);
            uriPosition[AspectStack.SelectPage(32372)] = (55);
            uriPosition[AspectStack.SelectPage(32375)] = (56);
            uriPosition[AspectStack.SelectPage(32378)] = (57);
            uriPosition[AspectStack.SelectPage(32381)] = (58);
            uriPosition[AspectStack.SelectPage(32384)] = (59);
            uriPosition[AspectStack.SelectPage(32407)] = (60);
            uriPosition[AspectStack.SelectPage(32426)] = (61);
            uriPosition[AspectStack.SelectPage(32451)] = (62);
            uriPosition[AspectStack.SelectPage(32474)] = (63);
            uriPosition[AspectStack.SelectPage(33192)] = (64);
            uriPosition[AspectStack.SelectPage(32514)] = (65);
            uriPosition[AspectStack.SelectPage(32517)] = (66);
            uriPosition[AspectStack.SelectPage(32520)] = (67);
            uriPosition[AspectStack.SelectPage(30634)] = (68);
            uriPosition[AspectStack.SelectPage(32523)] = (69);
            uriPosition[AspectStack.SelectPage(32526)] = (70);
            uriPosition[AspectStack.SelectPage(31032)] = (71);
            uriPosition[AspectStack.SelectPage(32529)] = (72);
            uriPosition[AspectStack.SelectPage(32532)] = (73);
            uriPosition[AspectStack.SelectPage(32535)] = (74);
            uriPosition[AspectStack.SelectPage(32538)] = (75);
            uriPosition[AspectStack.SelectPage(32541)] = (76);
            uriPosition[AspectStack.SelectPage(32544)] = (77);
            uriPosition[AspectStack.SelectPage(32547)] = (78);
            uriPosition[AspectStack.SelectPage(32550)] = (79);
            uriPosition[AspectStack.SelectPage(32553)] = (80);
            uriPosition[AspectStack.SelectPage(32556)] = (81);
            uriPosition[AspectStack.SelectPage(32559)] = (82);
            uriPosition[AspectStack.SelectPage(32562)] = (83);
            uriPosition[AspectStack.SelectPage(32565)] = (84);
            uriPosition[AspectStack.SelectPage(32568)] = (85);
            uriPosition[AspectStack.SelectPage(32571)] = (86);
            uriPosition[AspectStack.SelectPage(32574)] = (87);
            uriPosition[AspectStack.SelectPage(32577)] = (88);
            uriPosition[AspectStack.SelectPage(32580)] = (89);
            uriPosition[AspectStack.SelectPage(32583)] = (90);
            uriPosition[AspectStack.SelectPage(32586)] = (91);
            uriPosition[AspectStack.SelectPage(32605)] = (92);
            uriPosition[AspectStack.SelectPage(32612)] = (93);
            uriPosition[AspectStack.SelectPage(32633)] = (94);
            // This is the first of seven assignments with SelectPage(33004); the later ones set
            // 97, 109, 111, 112, 117 and finally 125. If SelectPage returns equal strings for
            // equal arguments, each assignment overwrites the last, and the key maps to 125 when
            // the method ends. None of 95, 97, 109, 111, 112 or 117 stays stored under any key.
            // The set of stored values therefore has gaps, even though the assignments count
            // straight through.
            uriPosition[AspectStack.SelectPage(33004)] = (95);
            uriPosition[AspectStack.SelectPage(38978)] = (96);
            // Worked trace for the repeated argument: after position 95 the table holds K → 95.
            // This line makes it K → 97, and later lines move it to 109, 111, 112, 117 and 125.
            // Count does not grow at any of those steps because K is already present.
            uriPosition[AspectStack.SelectPage(33004)] = (97);
            uriPosition[AspectStack.SelectPage(33017)] = (98);
            uriPosition[AspectStack.SelectPage(32725)] = (99);
            uriPosition[AspectStack.SelectPage(33046)] = (100);
            uriPosition[AspectStack.SelectPage(33127)] = (101);
            uriPosition[AspectStack.SelectPage(32924)] = (102);
            uriPosition[AspectStack.SelectPage(32937)] = (103);
            uriPosition[AspectStack.SelectPage(33214)] = (104);
            uriPosition[AspectStack.SelectPage(33144)] = (105);
            uriPosition[AspectStack.SelectPage(34238)] = (106);
            uriPosition[AspectStack.SelectPage(32845)] = (107);
            uriPosition[AspectStack.SelectPage(33446)] = (108);
            uriPosition[AspectStack.SelectPage(33004)] = (109);
            uriPosition[AspectStack.SelectPage(34351)] = (110);
            // Positions 111 and 112 repeat the same argument back to back. The 111 written here is
            // replaced on the very next line and cannot be seen after the method returns.
            uriPosition[AspectStack.SelectPage(33004)] = (111);
            uriPosition[AspectStack.SelectPage(33004)] = (112);
            uriPosition[AspectStack.SelectPage(32495)] = (113);
            uriPosition[AspectStack.SelectPage(32000)] = (114);
            uriPosition[AspectStack.SelectPage(32793)] = (115);
            uriPosition[AspectStack.SelectPage(33071)] = (116);
            uriPosition[AspectStack.SelectPage(33004)] = (117);
            uriPosition[AspectStack.SelectPage(32911)] = (118);
            uriPosition[AspectStack.SelectPage(33379)] = (119);
            uriPosition[AspectStack.SelectPage(33235)] = (120);
            uriPosition[AspectStack.SelectPage(33599)] = (121);
            uriPosition[AspectStack.SelectPage(34703)] = (122);
            uriPosition[AspectStack.SelectPage(32872)] = (123);
            uriPosition[AspectStack.SelectPage(33524)] = (124);
            // This is the last SelectPage(33004) assignment, so its value 125 is what that key
            // holds when the method returns. Moving any earlier 33004 line below this one would
            // change which value survives.
            uriPosition[AspectStack.SelectPage(33004)] = (125);
            uriPosition[AspectStack.SelectPage(34816)] = (126);
            uriPosition[AspectStack.SelectPage(34332)] = (127);
            uriPosition[AspectStack.SelectPage(32654)] = (128);
            uriPosition[AspectStack.SelectPage(32675)] = (129);
            uriPosition[AspectStack.SelectPage(32684)] = (130);
            uriPosition[AspectStack.SelectPage(32753)] = (131);
            uriPosition[AspectStack.SelectPage(32718)] = (132);
            uriPosition[AspectStack.SelectPage(33704)] = (133);
            uriPosition[AspectStack.SelectPage(32738)] = (134);
            uriPosition[AspectStack.SelectPage(33289)] = (135);
            uriPosition[AspectStack.SelectPage(33880)] = (136);
            uriPosition[AspectStack.SelectPage(33397)] = (137);
            uriPosition[AspectStack.SelectPage(32818)] = (138);
            uriPosition[AspectStack.SelectPage(33573)] = (139);
            // This line repeats the argument first given 13 near the top. Under the equal-string
            // condition it replaces that value, so a lookup afterwards yields 140.
            uriPosition[AspectStack.SelectPage(32098)] = (140);
            uriPosition[AspectStack.SelectPage(33797)] = (141);
            uriPosition[AspectStack.SelectPage(33246)] = (142);
            uriPosition[AspectStack.SelectPage(33723)] = (143);
            uriPosition[AspectStack.SelectPage(33640)] = (144);
            uriPosition[AspectStack.SelectPage(33774)] = (145);
            uriPosition[AspectStack.SelectPage(33853)] = (146);
            uriPosition[AspectStack.SelectPage(33203)] = (147);
            uriPosition[AspectStack.SelectPage(33594)] = (148);
            uriPosition[AspectStack.SelectPage(32985)] = (149);
            uriPosition[AspectStack.SelectPage(32956)] = (150);
            uriPosition[AspectStack.SelectPage(33315)] = (151);
            uriPosition[AspectStack.SelectPage(33550)] = (152);
            uriPosition[AspectStack.SelectPage(33451)] = (153);
            uriPosition[AspectStack.SelectPage(33098)] = (154);
            uriPosition[AspectStack.SelectPage(33670)] = (155);
            uriPosition[AspectStack.SelectPage(33625)] = (156);
            uriPosition[AspectStack.SelectPage(33747)] = (157);
            uriPosition[AspectStack.SelectPage(33167)] = (158);
            uriPosition[AspectStack.SelectPage(33954)] = (159);
            uriPosition[AspectStack.SelectPage(33899)] = (160);
            uriPosition[AspectStack.SelectPage(33912)] = (161);
            uriPosition[AspectStack.SelectPage(33978)] = (162);
            uriPosition[AspectStack.SelectPage(33935)] = (163);
            uriPosition[AspectStack.SelectPage(33967)] = (164);
            uriPosition[AspectStack.SelectPage(33392)] = (165);
            uriPosition[AspectStack.SelectPage(33991)] = (166);
            // From here on, arguments no longer appear in rising order; for example, this one
            // precedes a smaller one on the next line. Dictionary lookups do not depend on
            // insertion order, so only the assigned integer records a key's position.
            uriPosition[AspectStack.SelectPage(34063)] = (167);
            uriPosition[AspectStack.SelectPage(34008)] = (168);
            uriPosition[AspectStack.SelectPage(34021)] = (169);
            uriPosition[AspectStack.SelectPage(34044)] = (170);
            uriPosition[AspectStack.SelectPage(34131)] = (171);
            uriPosition[AspectStack.SelectPage(34076)] = (172);
            uriPosition[AspectStack.SelectPage(34089)] = (173);
            uriPosition[AspectStack.SelectPage(34112)] = (174);
            uriPosition[AspectStack.SelectPage(33618)] = (175);
            uriPosition[AspectStack.SelectPage(34144)] = (176);
            uriPosition[AspectStack.SelectPage(34212)] = (177);
            uriPosition[AspectStack.SelectPage(34157)] = (178);
            uriPosition[AspectStack.SelectPage(34170)] = (179);
            uriPosition[AspectStack.SelectPage(34225)] = (180);
            uriPosition[AspectStack.SelectPage(34193)] = (181);
            uriPosition[AspectStack.SelectPage(33836)] = (182);
            uriPosition[AspectStack.SelectPage(33433)] = (183);
            uriPosition[AspectStack.SelectPage(34306)] = (184);
            uriPosition[AspectStack.SelectPage(34251)] = (185);
            uriPosition[AspectStack.SelectPage(34264)] = (186);
            uriPosition[AspectStack.SelectPage(34287)] = (187);
            uriPosition[AspectStack.SelectPage(34319)] = (188);
            uriPosition[AspectStack.SelectPage(33659)] = (189);
            uriPosition[AspectStack.SelectPage(33529)] = (190);
            uriPosition[AspectStack.SelectPage(34419)] = (191);
            uriPosition[AspectStack.SelectPage(34364)] = (192);
            uriPosition[AspectStack.SelectPage(34377)] = (193);
            uriPosition[AspectStack.SelectPage(34443)] = (194);
            uriPosition[AspectStack.SelectPage(34400)] = (195);
            uriPosition[AspectStack.SelectPage(34432)] = (196);
            uriPosition[AspectStack.SelectPage(33476)] = (197);
            uriPosition[AspectStack.SelectPage(34456)] = (198);
            uriPosition[AspectStack.SelectPage(34528)] = (199);
            uriPosition[AspectStack.SelectPage(34473)] = (200);
            uriPosition[AspectStack.SelectPage(34486)] = (201);
            uriPosition[AspectStack.SelectPage(34509)] = (202);
            uriPosition[AspectStack.SelectPage(34596)] = (203);
            uriPosition[AspectStack.SelectPage(34541)] = (204);
            uriPosition[AspectStack.SelectPage(34554)] = (205);
            uriPosition[AspectStack.SelectPage(34577)] = (206);
            uriPosition[AspectStack.SelectPage(33829)] = (207);
            uriPosition[AspectStack.SelectPage(34609)] = (208);
            uriPosition[AspectStack.SelectPage(34677)] = (209);
            uriPosition[AspectStack.SelectPage(34622)] = (210);
            uriPosition[AspectStack.SelectPage(34635)] = (211);
            uriPosition[AspectStack.SelectPage(34690)] = (212);
            uriPosition[AspectStack.SelectPage(34658)] = (213);
            uriPosition[AspectStack.SelectPage(33691)] = (214);
            uriPosition[AspectStack.SelectPage(33511)] = (215);
            uriPosition[AspectStack.SelectPage(34771)] = (216);
            uriPosition[AspectStack.SelectPage(34716)] = (217);
            uriPosition[AspectStack.SelectPage(34729)] = (218);
            uriPosition[AspectStack.SelectPage(34752)] = (219);
            uriPosition[AspectStack.SelectPage(34784)] = (220);
            uriPosition[AspectStack.SelectPage(33736)] = (221);
            // The last entry gets 222, the highest value either method assigns; every value in the
            // table lies between 0 and 222 inclusive. There are 223 assignments in all. Six repeat
            // the 33004 argument and one repeats 32098, so with deterministic SelectPage results
            // the table holds at most 216 keys. It holds fewer if different arguments happen to
            // yield equal strings. Reading a key that was never added through the dictionary
            // indexer throws KeyNotFoundException.
            uriPosition[AspectStack.SelectPage(34797)] = (222);
        }

        /// <summary>
        /// Fills previousCancel with the same argument/value sequence that ViewSymbol uses for
        /// uriPosition, entry for entry. The same overwrites happen at the same positions, so the
        /// two tables agree whenever SelectPage returns equal strings for equal arguments. They are
        /// separate Dictionary objects, so a change to one never appears in the other. Editing one
        /// method's list without the other makes the tables disagree.
        /// </summary>
        static void DisconnectMenu()
        {
            // As in ViewSymbol, the field is replaced before filling. Earlier contents of
            // previousCancel are dropped, and a reader during the call sees a partly built table.
            previousCancel = new Dictionary<string, int>();
            // Indexer assignment again, so repeated keys overwrite instead of throwing. A null key
            // from SelectPage would raise ArgumentNullException partway through and leave the
            // remaining entries unset.
            previousCancel[AspectStack.SelectPage(31891)] = (0);
            previousCancel[AspectStack.SelectPage(31902)] = (1);
            previousCancel[AspectStack.SelectPage(31915)] = (2);
            previousCancel[AspectStack.SelectPage(31932)] = (3);
            previousCancel[AspectStack.SelectPage(31953)] = (4);
            previousCancel[AspectStack.SelectPage(31966)] = (5);
            previousCancel[AspectStack.SelectPage(31981)] = (6);
            previousCancel[AspectStack.SelectPage(32770)] = (7);
            previousCancel[AspectStack.SelectPage(32021)] = (8);
            previousCancel[AspectStack.SelectPage(32040)] = (9);
            previousCancel[AspectStack.SelectPage(32061)] = (10);
            previousCancel[AspectStack.SelectPage(32078)] = (11);
            previousCancel[AspectStack.SelectPage(32087)] = (12);
            // This is the first of two assignments for SelectPage(32098); the one at position 140
            // replaces this 13 under the same equal-string condition.
            previousCancel[AspectStack.SelectPage(32098)] = (13);
            previousCancel[AspectStack.SelectPage(32111)] = (14);
            previousCancel[AspectStack.SelectPage(32124)] = (15);
            previousCancel[AspectStack.SelectPage(32135)] = (16);
            previousCancel[AspectStack.SelectPage(32144)] = (17);
            previousCancel[AspectStack.SelectPage(32151)] = (18);
            previousCancel[AspectStack.SelectPage(32158)] = (19);
            previousCancel[AspectStack.SelectPage(32169)] = (20);
            previousCancel[AspectStack.SelectPage(32178)] = (21);
            previousCancel[AspectStack.SelectPage(32187)] = (22);
            previousCancel[AspectStack.SelectPage(32194)] = (23);
            previousCancel[AspectStack.SelectPage(32205)] = (24);
            previousCancel[AspectStack.SelectPage(32216)] = (25);
            previousCancel[AspectStack.SelectPage(32225)] = (26);
            previousCancel[AspectStack.SelectPage(32236)] = (27);
            previousCancel[AspectStack.SelectPage(32255)] = (28);
            previousCancel[AspectStack.SelectPage(32264)] = (29);
            previousCancel[AspectStack.SelectPage(32275)] = (30);
            previousCancel[AspectStack.SelectPage(32290)] = (31);
            previousCancel[AspectStack.SelectPage(32307)] = (32);
            previousCancel[AspectStack.SelectPage(32312)] = (33);
            previousCancel[AspectStack.SelectPage(32315)] = (34);
            previousCancel[AspectStack.SelectPage(32318)] = (35);
            previousCancel[AspectStack.SelectPage(32321)] = (36);
            previousCancel[AspectStack.SelectPage(32324)] = (37);
            previousCancel[AspectStack.SelectPage(32327)] = (38);
            previousCancel[AspectStack.SelectPage(32330)] = (39);
            previousCancel[AspectStack.SelectPage(166)] = (40);
            previousCancel[AspectStack.SelectPage(32333)] = (41);
            previousCancel[AspectStack.SelectPage(32336)] = (42);
            previousCancel[AspectStack.SelectPage(32339)] = (43);
            previousCancel[AspectStack.SelectPage(32342)] = (44);
            previousCancel[AspectStack.SelectPage(32345)] = (45);
            previousCancel[AspectStack.SelectPage(32348)] = (46);
            previousCancel[AspectStack.SelectPage(32351)] = (47);
            previousCancel[AspectStack.SelectPage(32354)] = (48);
            previousCancel[AspectStack.SelectPage(32357)] = (49);
            previousCancel[AspectStack.SelectPage(32360)] = (50);
            previousCancel[AspectStack.SelectPage(32363)] = (51);
            previousCancel[AspectStack.SelectPage(32366)] = (52);
            previousCancel[AspectStack.SelectPage(32369)] = (53);
            previousCancel[AspectStack.SelectPage(163)] = (54);
            previousCancel[AspectStack.SelectPage(32372)] = (55);
            previousCancel[AspectStack.SelectPage(32375)] = (56);
            previousCancel[AspectStack.SelectPage(32378)] = (57);
            previousCancel[AspectStack.SelectPage(32381)] = (58);
            previousCancel[AspectStack.SelectPage(32384)] = (59);
            previousCancel[AspectStack.SelectPage(32407)] = (60);
            previousCancel[AspectStack.SelectPage(32426)] = (61);
            previousCancel[AspectStack.SelectPage(32451)] = (62);
            previousCancel[AspectStack.SelectPage(32474)] = (63);
            previousCancel[AspectStack.SelectPage(33192)] = (64);
            previousCancel[AspectStack.SelectPage(32514)] = (65);
            previousCancel[AspectStack.SelectPage(32517)] = (66);
            previousCancel[AspectStack.SelectPage(32520)] = (67);
            previousCancel[AspectStack.SelectPage(30634)] = (68);
            previousCancel[AspectStack.SelectPage(32523)] = (69);
            previousCancel[AspectStack.SelectPage(32526)] = (70);
            previousCancel[AspectStack.SelectPage(31032)] = (71);
            previousCancel[AspectStack.SelectPage(32529)] = (72);
            previousCancel[AspectStack.SelectPage(32532)] = (73);
            previousCancel[AspectStack.SelectPage(32535)] = (74);
            previousCancel[AspectStack.SelectPage(32538)] = (75);
            previousCancel[AspectStack.SelectPage(32541)] = (76);
            previousCancel[AspectStack.SelectPage(32544)] = (77);
            previousCancel[AspectStack.SelectPage(32547)] = (78);
            previousCancel[AspectStack.SelectPage(32550)] = (79);
            previousCancel[AspectStack.SelectPage(32553)] = (80);
            previousCancel[AspectStack.SelectPage(32556)] = (81);
            previousCancel[AspectStack.SelectPage(32559)] = (82);
            previousCancel[AspectStack.SelectPage(32562)] = (83);
            previousCancel[AspectStack.SelectPage(32565)] = (84);
            previousCancel[AspectStack.SelectPage(32568)] = (85);
            previousCancel[AspectStack.SelectPage(32571)] = (86);
            previousCancel[AspectStack.SelectPage(32574)] = (87);
            previousCancel[AspectStack.SelectPage(32577)] = (88);
            previousCancel[AspectStack.SelectPage(32580)] = (89);
            previousCancel[AspectStack.SelectPage(32583)] = (90);
            previousCancel[AspectStack.SelectPage(32586)] = (91);
            previousCancel[AspectStack.SelectPage(32605)] = (92);
            previousCancel[AspectStack.SelectPage(32612)] = (93);
            previousCancel[AspectStack.SelectPage(32633)] = (94);
            // This is the first of seven SelectPage(33004) assignments here as well. Later lines
            // set 97, 109, 111, 112, 117 and 125 in turn, and Count stays unchanged at each of
            // those steps.
            previousCancel[AspectStack.SelectPage(33004)] = (95);
            previousCancel[AspectStack.SelectPage(38978)] = (96);
            previousCancel[AspectStack.SelectPage(33004)] = (97);
            previousCancel[AspectStack.SelectPage(33017)] = (98);
            previousCancel[AspectStack.SelectPage(32725)] = (99);
            previousCancel[AspectStack.SelectPage(33046)] = (100);
            previousCancel[AspectStack.SelectPage(33127)] = (101);
            previousCancel[AspectStack.SelectPage(32924)] = (102);
            previousCancel[AspectStack.SelectPage(32937)] = (103);
            previousCancel[AspectStack.SelectPage(33214)] = (104);
            previousCancel[AspectStack.SelectPage(33144)] = (105);
            previousCancel[AspectStack.SelectPage(34238)] = (106);
            previousCancel[AspectStack.SelectPage(32845)] = (107);
            previousCancel[AspectStack.SelectPage(33446)] = (108);
            previousCancel[AspectStack.SelectPage(33004)] = (109);
            previousCancel[AspectStack.SelectPage(34351)] = (110);
            previousCancel[AspectStack.SelectPage(33004)] = (111);
            previousCancel[AspectStack.SelectPage(33004)] = (112);
            previousCancel[AspectStack.SelectPage(32495)] = (113);
            previousCancel[AspectStack.SelectPage(32000)] = (114);
            previousCancel[AspectStack.SelectPage(32793)] = (115);
            previousCancel[AspectStack.SelectPage(33071)] = (116);
            previousCancel[AspectStack.SelectPage(33004)] = (117);
            previousCancel[AspectStack.SelectPage(32911)] = (118);
            previousCancel[AspectStack.SelectPage(33379)] = (119);
            previousCancel[AspectStack.SelectPage(33235)] = (120);
            previousCancel[AspectStack.SelectPage(33599)] = (121);
            previousCancel[AspectStack.SelectPage(34703)] = (122);
            previousCancel[AspectStack.SelectPage(32872)] = (123);
            previousCancel[AspectStack.SelectPage(33524)] = (124);
            // This is the final SelectPage(33004) assignment, so that key ends at 125, matching
            // uriPosition.
            previousCancel[AspectStack.SelectPage(33004)] = (125);
            previousCancel[AspectStack.SelectPage(34816)] = (126);
            previousCancel[AspectStack.SelectPage(34332)] = (127);
            previousCancel[AspectStack.SelectPage(32654)] = (128);
            previousCancel[AspectStack.SelectPage(32675)] = (129);
            previousCancel[AspectStack.SelectPage(32684)] = (130);
            previousCancel[AspectStack.SelectPage(32753)] = (131);
            previousCancel[AspectStack.SelectPage(32718)] = (132);
            previousCancel[AspectStack.SelectPage(33704)] = (133);
            previousCancel[AspectStack.SelectPage(32738)] = (134);
            previousCancel[AspectStack.SelectPage(33289)] = (135);
            previousCancel[AspectStack.SelectPage(33880)] = (136);
            previousCancel[AspectStack.SelectPage(33397)] = (137);
            previousCancel[AspectStack.SelectPage(32818)] = (138);
            previousCancel[AspectStack.SelectPage(33573)] = (139);
            // This line overwrites the 13 given to the same argument near the start, leaving that
            // key at 140, just as in ViewSymbol.
            previousCancel[AspectStack.SelectPage(32098)] = (140);
            previousCancel[AspectStack.SelectPage(33797)] = (141);
            previousCancel[AspectStack.SelectPage(33246)] = (142);
            previousCancel[AspectStack.SelectPage(33723)] = (143);
            previousCancel[AspectStack.SelectPage(33640)] = (144);
            previousCancel[AspectStack.SelectPage(33774)] = (145);
            previousCancel[AspectStack.SelectPage(33853)] = (146);
            previousCancel[AspectStack.SelectPage(33203)] = (147);
            previousCancel[AspectStack.SelectPage(33594)] = (148);
            previousCancel[AspectStack.SelectPage(32985)] = (149);
            previousCancel[AspectStack.SelectPage(32956)] = (150);
            previousCancel[AspectStack.SelectPage(33315)] = (151);
            previousCancel[AspectStack.SelectPage(33550)] = (152);
            previousCancel[AspectStack.SelectPage(33451)] = (153);
            previousCancel[AspectStack.SelectPage(33098)] = (154);
            previousCancel[AspectStack.SelectPage(33670)] = (155);
            previousCancel[AspectStack.SelectPage(33625)] = (156);
            previousCancel[AspectStack.SelectPage(33747)] = (157);
            previousCancel[AspectStack.SelectPage(33167)] = (158);
            previousCancel[AspectStack.SelectPage(33954)] = (159);
            previousCancel[AspectStack.SelectPage(33899)] = (160);
            previousCancel[AspectStack.SelectPage(33912)] = (161);
            previousCancel[AspectStack.SelectPage(33978)] = (162);
            previousCancel[AspectStack.SelectPage(33935)] = (163);
            previousCancel[AspectStack.SelectPage(33967)] = (164);
            previousCancel[AspectStack.SelectPage(33392)] = (165);
            previousCancel[AspectStack.SelectPage(33991)] = (166);
            previousCancel[AspectStack.SelectPage(34063)] = (167);
            previousCancel[AspectStack.SelectPage(34008)] = (168);
            previousCancel[AspectStack.SelectPage(34021)] = (169);
            previousCancel[AspectStack.SelectPage(34044)] = (170);
            previousCancel[AspectStack.SelectPage(34131)] = (171);
            previousCancel[AspectStack.SelectPage(34076)] = (172);
            previousCancel[AspectStack.SelectPage(34089)] = (173);
            previousCancel[AspectStack.SelectPage(34112)] = (174);
            previousCancel[AspectStack.SelectPage(33618)] = (175);
            previousCancel[AspectStack.SelectPage(34144)] = (176);
            previousCancel[AspectStack.SelectPage(34212)] = (177);
            previousCancel[AspectStack.SelectPage(34157)] = (178);
            previousCancel[AspectStack.SelectPage(34170)] = (179);
            previousCancel[AspectStack.SelectPage(34225)] = (180);
            previousCancel[AspectStack.SelectPage(34193)] = (181);
            previousCancel[AspectStack.SelectPage(33836)] = (182);
            previousCancel[AspectStack.SelectPage(33433)] = (183);
            previousCancel[AspectStack.SelectPage(34306)] = (184);
            previousCancel[AspectStack.SelectPage(34251)] = (185);
            previousCancel[AspectStack.SelectPage(34264)] = (186);
            previousCancel[AspectStack.SelectPage(34287)] = (187);
            previousCancel[AspectStack.SelectPage(34319)] = (188);
            previousCancel[AspectStack.SelectPage(33659)] = (189);
            previousCancel[AspectStack.SelectPage(33529)] = (190);
            previousCancel[AspectStack.SelectPage(34419)] = (191);
            previousCancel[AspectStack.SelectPage(34364)] = (192);
            previousCancel[AspectStack.SelectPage(34377)] = (193);
            previousCancel[AspectStack.SelectPage(34443)] = (194);
            previousCancel[AspectStack.SelectPage(34400)] = (195);
            previousCancel[AspectStack.SelectPage(34432)] = (196);
            previousCancel[AspectStack.SelectPage(33476)] = (197);
            previousCancel[AspectStack.SelectPage(34456)] = (198);
            previousCancel[AspectStack.SelectPage(34528)] = (199);
            previousCancel[AspectStack.SelectPage(34473)] = (200);
            previousCancel[AspectStack.SelectPage(34486)] = (201);
            previousCancel[AspectStack.SelectPage(34509)] = (202);
            previousCancel[AspectStack.SelectPage(34596)] = (203);
            previousCancel[AspectStack.SelectPage(34541)] = (204);
            previousCancel[AspectStack.SelectPage(34554)] = (205);
            previousCancel[AspectStack.SelectPage(34577)] = (206);
            previousCancel[AspectStack.SelectPage(33829)] = (207);
            previousCancel[AspectStack.SelectPage(34609)] = (208);
            previousCancel[AspectStack.SelectPage(34677)] = (209);
            previousCancel[AspectStack.SelectPage(34622)] = (210);
            previousCancel[AspectStack.SelectPage(34635)] = (211);
            previousCancel[AspectStack.SelectPage(34690)] = (212);
            previousCancel[AspectStack.SelectPage(34658)] = (213);
            previousCancel[AspectStack.SelectPage(33691)] = (214);
            previousCancel[AspectStack.SelectPage(33511)] = (215);
            previousCancel[AspectStack.SelectPage(34771)] = (216);
            previousCancel[AspectStack.SelectPage(34716)] = (217);
            previousCancel[AspectStack.SelectPage(34729)] = (218);
            previousCancel[AspectStack.SelectPage(34752)] = (219);
            previousCancel[AspectStack.SelectPage(34784)] = (220);
            previousCancel[AspectStack.SelectPage(33736)] = (221);
            // This is the final assignment, value 222. Values in this table stay within 0 to 222,
            // and with the repeated arguments collapsed it holds at most 216 keys, the same bound
            // as uriPosition.
            previousCancel[AspectStack.SelectPage(34797)] = (222);
        }
    }
}
