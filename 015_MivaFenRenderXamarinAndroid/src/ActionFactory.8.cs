/*
 * Builds a table that maps strings to small integer codes and stores it in the static field
 * queryLength of ActionFactory, a partial class derived from LineDesigner. DeleteConnection
 * creates a new Dictionary<string, int> and then fills it with one indexer assignment per line.
 * Each key is the string that StreamSettings.UpdateDisk returns for an integer argument. Most
 * codes get two keys, so different strings look up the same code, while a few codes get only one.
 * Lines run top to bottom, so where an argument is used twice, the later assignment decides what
 * that string finally maps to.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    partial class ActionFactory : LineDesigner
    {
        /// <summary>
        /// Rebuilds queryLength from nothing on every call, so any entries the field held before
        /// are dropped with the old dictionary rather than merged. The field is rebound to the new,
        /// empty instance before any entry is written. A lookup made through the field while this
        /// method is still running can therefore miss keys that have not been written yet. The
        /// method takes no input and returns nothing; its only effects are the field assignment and
        /// the entries written below.
        /// </summary>
        private static void DeleteConnection()
        {
            // No comparer is passed, so string keys use the default equality, which is ordinal and
            // case-sensitive: two strings that differ only in letter case become separate entries.
            // No capacity is given either, so the dictionary grows as entries are added.
            queryLength = new Dictionary<string, int>();
            // Each line calls UpdateDisk once and stores the code through the indexer setter
            // rather than Add. A key that is already present is replaced instead of raising an
            // exception, so if two calls return equal strings, the line that runs later decides
            // the stored code. A null key from UpdateDisk would still throw ArgumentNullException
            // here and leave every later line unwritten. Worked example: this line makes the
            // string for argument 30922 map to code 0.
            queryLength[StreamSettings.UpdateDisk(30922)] = (0);
            // Codes 0 and 1 each come from a single key; code 2, on the next two lines, is the
            // first code shared by two keys.
            queryLength[StreamSettings.UpdateDisk(30933)] = (1);
            // Code 2 is stored under the strings for both 38024 and 30946, so a lookup of either
            // string yields 2. Mapping from a code back to its string is therefore not unique and
            // cannot be rebuilt from this table alone.
            queryLength[StreamSettings.UpdateDisk(38024)] = (2);
            queryLength[StreamSettings.UpdateDisk(30946)] = (2);
            queryLength[StreamSettings.UpdateDisk(30963)] = (3);
            // The pattern of one or two keys per code continues here; code 4 is reached from the
            // strings for arguments 38043 and 30984.
            queryLength[StreamSettings.UpdateDisk(38043)] = (4);
            queryLength[StreamSettings.UpdateDisk(30984)] = (4);
            queryLength[StreamSettings.UpdateDisk(30997)] = (5);
            queryLength[StreamSettings.UpdateDisk(31012)] = (6);
            queryLength[StreamSettings.UpdateDisk(38066)] = (7);
            queryLength[StreamSettings.UpdateDisk(31807)] = (7);
            queryLength[StreamSettings.UpdateDisk(31052)] = (8);
            queryLength[StreamSettings.UpdateDisk(31071)] = (9);
            queryLength[StreamSettings.UpdateDisk(38083)] = (10);
            queryLength[StreamSettings.UpdateDisk(31092)] = (10);
            queryLength[StreamSettings.UpdateDisk(31109)] = (11);
            queryLength[StreamSettings.UpdateDisk(31118)] = (12);
            // Code 13 is stored under the string for 32855 here and under the string for 31129 on
            // the next line, though the second of those does not last.
            queryLength[StreamSettings.UpdateDisk(32855)] = (13);
            // Argument 31129 is used again further down with code 141. Because that line runs
            // later and the setter replaces values, the string for 31129 ends up mapped to 141
            // whenever UpdateDisk returns the same string both times. That leaves code 13
            // reachable only through the string for 32855.
            queryLength[StreamSettings.UpdateDisk(31129)] = (13);
            // Codes 14 through 31 each have a single key, so each of those strings maps to a code
            // that no other key in the table shares.
            queryLength[StreamSettings.UpdateDisk(31142)] = (14);
            queryLength[StreamSettings.UpdateDisk(31155)] = (15);
            queryLength[StreamSettings.UpdateDisk(31166)] = (16);
            queryLength[StreamSettings.UpdateDisk(31175)] = (17);
            queryLength[StreamSettings.UpdateDisk(31182)] = (18);
            queryLength[StreamSettings.UpdateDisk(31189)] = (19);
            queryLength[StreamSettings.UpdateDisk(31200)] = (20);
            queryLength[StreamSettings.UpdateDisk(31209)] = (21);
            queryLength[StreamSettings.UpdateDisk(31218)] = (22);
            queryLength[StreamSettings.UpdateDisk(31225)] = (23);
            queryLength[StreamSettings.UpdateDisk(31236)] = (24);
            queryLength[StreamSettings.UpdateDisk(31247)] = (25);
            queryLength[StreamSettings.UpdateDisk(31256)] = (26);
            queryLength[StreamSettings.UpdateDisk(31267)] = (27);
            queryLength[StreamSettings.UpdateDisk(31286)] = (28);
            queryLength[StreamSettings.UpdateDisk(31295)] = (29);
            queryLength[StreamSettings.UpdateDisk(31306)] = (30);
            queryLength[StreamSettings.UpdateDisk(31321)] = (31);
            // From code 32 through 58, every code has two keys, written as a pair on consecutive
            // lines. The first argument of each pair is 37000 or above; the second is below it.
            queryLength[StreamSettings.UpdateDisk(38108)] = (32);
            queryLength[StreamSettings.UpdateDisk(31338)] = (32);
            queryLength[StreamSettings.UpdateDisk(38127)] = (33);
            queryLength[StreamSettings.UpdateDisk(31343)] = (33);
            queryLength[StreamSettings.UpdateDisk(38138)] = (34);
            queryLength[StreamSettings.UpdateDisk(31346)] = (34);
            queryLength[StreamSettings.UpdateDisk(38147)] = (35);
            queryLength[StreamSettings.UpdateDisk(31349)] = (35);
            queryLength[StreamSettings.UpdateDisk(37788)] = (36);
            queryLength[StreamSettings.UpdateDisk(31352)] = (36);
            queryLength[StreamSettings.UpdateDisk(38154)] = (37);
            queryLength[StreamSettings.UpdateDisk(31355)] = (37);
            queryLength[StreamSettings.UpdateDisk(38169)] = (38);
            queryLength[StreamSettings.UpdateDisk(31358)] = (38);
            queryLength[StreamSettings.UpdateDisk(38176)] = (39);
            queryLength[StreamSettings.UpdateDisk(31361)] = (39);
            queryLength[StreamSettings.UpdateDisk(38187)] = (40);
            // Argument 166 is far below the arguments around it, but it is handled in the same
            // way: whatever string it yields becomes the second key for code 40.
            queryLength[StreamSettings.UpdateDisk(166)] = (40);
            queryLength[StreamSettings.UpdateDisk(38194)] = (41);
            queryLength[StreamSettings.UpdateDisk(31364)] = (41);
            queryLength[StreamSettings.UpdateDisk(38203)] = (42);
            queryLength[StreamSettings.UpdateDisk(31367)] = (42);
            queryLength[StreamSettings.UpdateDisk(38216)] = (43);
            queryLength[StreamSettings.UpdateDisk(31370)] = (43);
            queryLength[StreamSettings.UpdateDisk(38227)] = (44);
            queryLength[StreamSettings.UpdateDisk(31373)] = (44);
            queryLength[StreamSettings.UpdateDisk(38240)] = (45);
            queryLength[StreamSettings.UpdateDisk(31376)] = (45);
            queryLength[StreamSettings.UpdateDisk(38245)] = (46);
            queryLength[StreamSettings.UpdateDisk(31379)] = (46);
            queryLength[StreamSettings.UpdateDisk(38250)] = (47);
            queryLength[StreamSettings.UpdateDisk(31382)] = (47);
            queryLength[StreamSettings.UpdateDisk(38265)] = (48);
            queryLength[StreamSettings.UpdateDisk(31385)] = (48);
            queryLength[StreamSettings.UpdateDisk(38270)] = (49);
            queryLength[StreamSettings.UpdateDisk(31388)] = (49);
            queryLength[StreamSettings.UpdateDisk(38281)] = (50);
            queryLength[StreamSettings.UpdateDisk(31391)] = (50);
            queryLength[StreamSettings.UpdateDisk(38288)] = (51);
            queryLength[StreamSettings.UpdateDisk(31394)] = (51);
            queryLength[StreamSettings.UpdateDisk(38299)] = (52);
            queryLength[StreamSettings.UpdateDisk(31397)] = (52);
            queryLength[StreamSettings.UpdateDisk(38306)] = (53);
            queryLength[StreamSettings.UpdateDisk(31400)] = (53);
            queryLength[StreamSettings.UpdateDisk(38321)] = (54);
            // As with 166 above, the small argument 163 simply supplies the second key for code
            // 54.
            queryLength[StreamSettings.UpdateDisk(163)] = (54);
            queryLength[StreamSettings.UpdateDisk(37739)] = (55);
            queryLength[StreamSettings.UpdateDisk(31403)] = (55);
            queryLength[StreamSettings.UpdateDisk(38334)] = (56);
            queryLength[StreamSettings.UpdateDisk(31406)] = (56);
            queryLength[StreamSettings.UpdateDisk(38339)] = (57);
            queryLength[StreamSettings.UpdateDisk(31409)] = (57);
            queryLength[StreamSettings.UpdateDisk(38346)] = (58);
            queryLength[StreamSettings.UpdateDisk(31412)] = (58);
            // Code 59 has a single key, as do codes 61 and 63 below. These three break the run of
            // two-key codes between 58 and 64.
            queryLength[StreamSettings.UpdateDisk(31415)] = (59);
            queryLength[StreamSettings.UpdateDisk(38355)] = (60);
            queryLength[StreamSettings.UpdateDisk(31438)] = (60);
            queryLength[StreamSettings.UpdateDisk(31457)] = (61);
            queryLength[StreamSettings.UpdateDisk(38374)] = (62);
            queryLength[StreamSettings.UpdateDisk(31482)] = (62);
            queryLength[StreamSettings.UpdateDisk(31505)] = (63);
            queryLength[StreamSettings.UpdateDisk(38401)] = (64);
            // Code 64 is stored under the strings for 38401 and 32229; from here through code 90
            // the codes again come in pairs of keys.
            queryLength[StreamSettings.UpdateDisk(32229)] = (64);
            queryLength[StreamSettings.UpdateDisk(38420)] = (65);
            queryLength[StreamSettings.UpdateDisk(31545)] = (65);
            queryLength[StreamSettings.UpdateDisk(38431)] = (66);
            queryLength[StreamSettings.UpdateDisk(31548)] = (66);
            queryLength[StreamSettings.UpdateDisk(38440)] = (67);
            queryLength[StreamSettings.UpdateDisk(31551)] = (67);
            queryLength[StreamSettings.UpdateDisk(38447)] = (68);
            queryLength[StreamSettings.UpdateDisk(31554)] = (68);
            queryLength[StreamSettings.UpdateDisk(38458)] = (69);
            queryLength[StreamSettings.UpdateDisk(31557)] = (69);
            queryLength[StreamSettings.UpdateDisk(38473)] = (70);
            queryLength[StreamSettings.UpdateDisk(31560)] = (70);
            queryLength[StreamSettings.UpdateDisk(38480)] = (71);
            queryLength[StreamSettings.UpdateDisk(31563)] = (71);
            queryLength[StreamSettings.UpdateDisk(38491)] = (72);
            queryLength[StreamSettings.UpdateDisk(31566)] = (72);
            queryLength[StreamSettings.UpdateDisk(38498)] = (73);
            queryLength[StreamSettings.UpdateDisk(31569)] = (73);
            queryLength[StreamSettings.UpdateDisk(38507)] = (74);
            queryLength[StreamSettings.UpdateDisk(31572)] = (74);
            queryLength[StreamSettings.UpdateDisk(38516)] = (75);
            queryLength[StreamSettings.UpdateDisk(31575)] = (75);
            queryLength[StreamSettings.UpdateDisk(38527)] = (76);
            queryLength[StreamSettings.UpdateDisk(31578)] = (76);
            // The string for 32631 is given code 77 here and code 149 further down. The later line
            // runs last, so if both calls yield equal strings a lookup returns 149, and code 77
            // keeps only the key from 31581.
            queryLength[StreamSettings.UpdateDisk(32631)] = (77);
            queryLength[StreamSettings.UpdateDisk(31581)] = (77);
            queryLength[StreamSettings.UpdateDisk(38540)] = (78);
            queryLength[StreamSettings.UpdateDisk(31584)] = (78);
            queryLength[StreamSettings.UpdateDisk(38545)] = (79);
            queryLength[StreamSettings.UpdateDisk(31587)] = (79);
            queryLength[StreamSettings.UpdateDisk(37717)] = (80);
            queryLength[StreamSettings.UpdateDisk(31590)] = (80);
            queryLength[StreamSettings.UpdateDisk(38560)] = (81);
            queryLength[StreamSettings.UpdateDisk(31593)] = (81);
            queryLength[StreamSettings.UpdateDisk(38571)] = (82);
            queryLength[StreamSettings.UpdateDisk(31596)] = (82);
            queryLength[StreamSettings.UpdateDisk(38578)] = (83);
            queryLength[StreamSettings.UpdateDisk(31599)] = (83);
            queryLength[StreamSettings.UpdateDisk(38589)] = (84);
            queryLength[StreamSettings.UpdateDisk(31602)] = (84);
            queryLength[StreamSettings.UpdateDisk(38596)] = (85);
            queryLength[StreamSettings.UpdateDisk(31605)] = (85);
            queryLength[StreamSettings.UpdateDisk(38611)] = (86);
            queryLength[StreamSettings.UpdateDisk(31608)] = (86);
            queryLength[StreamSettings.UpdateDisk(38624)] = (87);
            queryLength[StreamSettings.UpdateDisk(31611)] = (87);
            queryLength[StreamSettings.UpdateDisk(38635)] = (88);
            queryLength[StreamSettings.UpdateDisk(31614)] = (88);
            queryLength[StreamSettings.UpdateDisk(38640)] = (89);
            queryLength[StreamSettings.UpdateDisk(31617)] = (89);
            queryLength[StreamSettings.UpdateDisk(38647)] = (90);
            queryLength[StreamSettings.UpdateDisk(31620)] = (90);
            // Codes 91, 92 and 93 each have a single key, taken from arguments 31623, 31642 and
            // 31649.
            queryLength[StreamSettings.UpdateDisk(31623)] = (91);
            queryLength[StreamSettings.UpdateDisk(31642)] = (92);
            queryLength[StreamSettings.UpdateDisk(31649)] = (93);
            // Code 94 is the highest code before a gap: no line in the method assigns any value
            // from 95 through 128.
            queryLength[StreamSettings.UpdateDisk(38656)] = (94);
            queryLength[StreamSettings.UpdateDisk(31670)] = (94);
            // Codes resume at 129, so the finished table returns only values from 0 through 94 or
            // from 129 through 222. A lookup never yields a code between them.
            queryLength[StreamSettings.UpdateDisk(38671)] = (129);
            queryLength[StreamSettings.UpdateDisk(31691)] = (129);
            queryLength[StreamSettings.UpdateDisk(38688)] = (130);
            queryLength[StreamSettings.UpdateDisk(31712)] = (130);
            queryLength[StreamSettings.UpdateDisk(37616)] = (131);
            queryLength[StreamSettings.UpdateDisk(31721)] = (131);
            // Code 132 has two keys like the codes around it, but both of its arguments, 31738 and
            // 31790, are below 37000.
            queryLength[StreamSettings.UpdateDisk(31738)] = (132);
            queryLength[StreamSettings.UpdateDisk(31790)] = (132);
            queryLength[StreamSettings.UpdateDisk(37599)] = (133);
            queryLength[StreamSettings.UpdateDisk(31755)] = (133);
            queryLength[StreamSettings.UpdateDisk(31762)] = (134);
            queryLength[StreamSettings.UpdateDisk(32741)] = (134);
            queryLength[StreamSettings.UpdateDisk(38701)] = (135);
            queryLength[StreamSettings.UpdateDisk(31775)] = (135);
            queryLength[StreamSettings.UpdateDisk(38710)] = (136);
            queryLength[StreamSettings.UpdateDisk(32326)] = (136);
            queryLength[StreamSettings.UpdateDisk(38725)] = (137);
            queryLength[StreamSettings.UpdateDisk(32917)] = (137);
            queryLength[StreamSettings.UpdateDisk(38736)] = (138);
            queryLength[StreamSettings.UpdateDisk(32434)] = (138);
            queryLength[StreamSettings.UpdateDisk(38747)] = (139);
            queryLength[StreamSettings.UpdateDisk(31855)] = (139);
            queryLength[StreamSettings.UpdateDisk(38766)] = (140);
            // The string for 32610 gets code 140 here and code 184 further down. Once both lines
            // have run, code 140 is reachable only through the string for 38766, as long as both
            // UpdateDisk calls return equal strings.
            queryLength[StreamSettings.UpdateDisk(32610)] = (140);
            queryLength[StreamSettings.UpdateDisk(38785)] = (141);
            // This is the second use of argument 31129. The assignment replaces the code 13 stored
            // earlier for the same string, leaving 141 as its final value.
            queryLength[StreamSettings.UpdateDisk(31129)] = (141);
            queryLength[StreamSettings.UpdateDisk(38800)] = (142);
            queryLength[StreamSettings.UpdateDisk(32834)] = (142);
            queryLength[StreamSettings.UpdateDisk(38821)] = (143);
            queryLength[StreamSettings.UpdateDisk(32283)] = (143);
            // Codes 144 and 145 each have one key, from arguments 32760 and 32677, so neither gets
            // a second string.
            queryLength[StreamSettings.UpdateDisk(32760)] = (144);
            queryLength[StreamSettings.UpdateDisk(32677)] = (145);
            queryLength[StreamSettings.UpdateDisk(38840)] = (146);
            queryLength[StreamSettings.UpdateDisk(32811)] = (146);
            queryLength[StreamSettings.UpdateDisk(37635)] = (147);
            queryLength[StreamSettings.UpdateDisk(32890)] = (147);
            // The string for 32873 is mapped to 148 here and to 183 further down. Under the same
            // condition as above, code 148 ends with only the key from 32240 on the next line.
            queryLength[StreamSettings.UpdateDisk(32873)] = (148);
            queryLength[StreamSettings.UpdateDisk(32240)] = (148);
            queryLength[StreamSettings.UpdateDisk(38853)] = (149);
            // This line runs after the one that gave 32631's string code 77, so it replaces that
            // value with 149.
            queryLength[StreamSettings.UpdateDisk(32631)] = (149);
            queryLength[StreamSettings.UpdateDisk(37660)] = (150);
            queryLength[StreamSettings.UpdateDisk(32022)] = (150);
            queryLength[StreamSettings.UpdateDisk(32041)] = (151);
            queryLength[StreamSettings.UpdateDisk(31993)] = (151);
            // The string for 32728 receives 152 here and 215 further down, so code 152 ends with
            // only the key from 32352.
            queryLength[StreamSettings.UpdateDisk(32728)] = (152);
            queryLength[StreamSettings.UpdateDisk(32352)] = (152);
            queryLength[StreamSettings.UpdateDisk(37582)] = (153);
            queryLength[StreamSettings.UpdateDisk(32587)] = (153);
            queryLength[StreamSettings.UpdateDisk(38878)] = (154);
            queryLength[StreamSettings.UpdateDisk(32488)] = (154);
            queryLength[StreamSettings.UpdateDisk(37765)] = (155);
            queryLength[StreamSettings.UpdateDisk(32135)] = (155);
            queryLength[StreamSettings.UpdateDisk(32164)] = (156);
            queryLength[StreamSettings.UpdateDisk(32707)] = (156);
            queryLength[StreamSettings.UpdateDisk(38901)] = (157);
            queryLength[StreamSettings.UpdateDisk(32662)] = (157);
            queryLength[StreamSettings.UpdateDisk(38924)] = (158);
            queryLength[StreamSettings.UpdateDisk(32784)] = (158);
            queryLength[StreamSettings.UpdateDisk(38949)] = (159);
            queryLength[StreamSettings.UpdateDisk(32204)] = (159);
            queryLength[StreamSettings.UpdateDisk(38978)] = (160);
            queryLength[StreamSettings.UpdateDisk(32991)] = (160);
            queryLength[StreamSettings.UpdateDisk(38989)] = (161);
            queryLength[StreamSettings.UpdateDisk(32936)] = (161);
            queryLength[StreamSettings.UpdateDisk(39006)] = (162);
            queryLength[StreamSettings.UpdateDisk(32949)] = (162);
            queryLength[StreamSettings.UpdateDisk(39023)] = (163);
            queryLength[StreamSettings.UpdateDisk(33015)] = (163);
            queryLength[StreamSettings.UpdateDisk(39046)] = (164);
            queryLength[StreamSettings.UpdateDisk(32972)] = (164);
            queryLength[StreamSettings.UpdateDisk(39075)] = (165);
            queryLength[StreamSettings.UpdateDisk(33004)] = (165);
            queryLength[StreamSettings.UpdateDisk(39096)] = (166);
            queryLength[StreamSettings.UpdateDisk(32429)] = (166);
            queryLength[StreamSettings.UpdateDisk(39113)] = (167);
            queryLength[StreamSettings.UpdateDisk(33028)] = (167);
            queryLength[StreamSettings.UpdateDisk(39138)] = (168);
            queryLength[StreamSettings.UpdateDisk(33100)] = (168);
            queryLength[StreamSettings.UpdateDisk(39149)] = (169);
            queryLength[StreamSettings.UpdateDisk(33045)] = (169);
            queryLength[StreamSettings.UpdateDisk(39178)] = (170);
            queryLength[StreamSettings.UpdateDisk(33058)] = (170);
            queryLength[StreamSettings.UpdateDisk(39207)] = (171);
            queryLength[StreamSettings.UpdateDisk(33081)] = (171);
            queryLength[StreamSettings.UpdateDisk(39226)] = (172);
            queryLength[StreamSettings.UpdateDisk(33168)] = (172);
            queryLength[StreamSettings.UpdateDisk(39251)] = (173);
            queryLength[StreamSettings.UpdateDisk(33113)] = (173);
            queryLength[StreamSettings.UpdateDisk(39276)] = (174);
            queryLength[StreamSettings.UpdateDisk(33126)] = (174);
            queryLength[StreamSettings.UpdateDisk(39291)] = (175);
            queryLength[StreamSettings.UpdateDisk(33149)] = (175);
            queryLength[StreamSettings.UpdateDisk(39312)] = (176);
            queryLength[StreamSettings.UpdateDisk(32655)] = (176);
            queryLength[StreamSettings.UpdateDisk(39323)] = (177);
            queryLength[StreamSettings.UpdateDisk(33181)] = (177);
            queryLength[StreamSettings.UpdateDisk(39340)] = (178);
            queryLength[StreamSettings.UpdateDisk(33249)] = (178);
            queryLength[StreamSettings.UpdateDisk(39367)] = (179);
            queryLength[StreamSettings.UpdateDisk(33194)] = (179);
            queryLength[StreamSettings.UpdateDisk(39396)] = (180);
            queryLength[StreamSettings.UpdateDisk(33207)] = (180);
            queryLength[StreamSettings.UpdateDisk(37702)] = (181);
            queryLength[StreamSettings.UpdateDisk(33262)] = (181);
            queryLength[StreamSettings.UpdateDisk(37750)] = (182);
            queryLength[StreamSettings.UpdateDisk(33230)] = (182);
            queryLength[StreamSettings.UpdateDisk(39425)] = (183);
            // This replaces the 148 stored earlier for the string of 32873 with 183, making that
            // string one of the two keys for code 183.
            queryLength[StreamSettings.UpdateDisk(32873)] = (183);
            // This replaces the 140 stored earlier for the string of 32610 with 184; the other key
            // for code 184 comes from 32470 on the next line.
            queryLength[StreamSettings.UpdateDisk(32610)] = (184);
            queryLength[StreamSettings.UpdateDisk(32470)] = (184);
            queryLength[StreamSettings.UpdateDisk(39440)] = (185);
            queryLength[StreamSettings.UpdateDisk(33343)] = (185);
            queryLength[StreamSettings.UpdateDisk(39461)] = (186);
            queryLength[StreamSettings.UpdateDisk(33288)] = (186);
            queryLength[StreamSettings.UpdateDisk(39480)] = (187);
            queryLength[StreamSettings.UpdateDisk(33301)] = (187);
            queryLength[StreamSettings.UpdateDisk(39505)] = (188);
            queryLength[StreamSettings.UpdateDisk(33324)] = (188);
            queryLength[StreamSettings.UpdateDisk(39530)] = (189);
            queryLength[StreamSettings.UpdateDisk(33356)] = (189);
            queryLength[StreamSettings.UpdateDisk(39551)] = (190);
            queryLength[StreamSettings.UpdateDisk(32696)] = (190);
            queryLength[StreamSettings.UpdateDisk(39578)] = (191);
            queryLength[StreamSettings.UpdateDisk(32566)] = (191);
            queryLength[StreamSettings.UpdateDisk(37832)] = (192);
            queryLength[StreamSettings.UpdateDisk(33456)] = (192);
            queryLength[StreamSettings.UpdateDisk(39603)] = (193);
            queryLength[StreamSettings.UpdateDisk(33401)] = (193);
            queryLength[StreamSettings.UpdateDisk(39622)] = (194);
            queryLength[StreamSettings.UpdateDisk(33414)] = (194);
            queryLength[StreamSettings.UpdateDisk(39647)] = (195);
            queryLength[StreamSettings.UpdateDisk(33480)] = (195);
            queryLength[StreamSettings.UpdateDisk(39674)] = (196);
            queryLength[StreamSettings.UpdateDisk(33437)] = (196);
            queryLength[StreamSettings.UpdateDisk(37683)] = (197);
            queryLength[StreamSettings.UpdateDisk(33469)] = (197);
            queryLength[StreamSettings.UpdateDisk(39701)] = (198);
            queryLength[StreamSettings.UpdateDisk(32513)] = (198);
            queryLength[StreamSettings.UpdateDisk(39724)] = (199);
            queryLength[StreamSettings.UpdateDisk(33493)] = (199);
            queryLength[StreamSettings.UpdateDisk(39747)] = (200);
            queryLength[StreamSettings.UpdateDisk(33565)] = (200);
            queryLength[StreamSettings.UpdateDisk(39770)] = (201);
            queryLength[StreamSettings.UpdateDisk(33510)] = (201);
            queryLength[StreamSettings.UpdateDisk(39797)] = (202);
            queryLength[StreamSettings.UpdateDisk(33523)] = (202);
            queryLength[StreamSettings.UpdateDisk(39824)] = (203);
            queryLength[StreamSettings.UpdateDisk(33546)] = (203);
            queryLength[StreamSettings.UpdateDisk(39851)] = (204);
            queryLength[StreamSettings.UpdateDisk(33633)] = (204);
            queryLength[StreamSettings.UpdateDisk(39874)] = (205);
            queryLength[StreamSettings.UpdateDisk(33578)] = (205);
            queryLength[StreamSettings.UpdateDisk(39899)] = (206);
            queryLength[StreamSettings.UpdateDisk(33591)] = (206);
            queryLength[StreamSettings.UpdateDisk(39922)] = (207);
            queryLength[StreamSettings.UpdateDisk(33614)] = (207);
            // Code 208 has a single key, from 32866; the two-key pattern resumes with code 209.
            queryLength[StreamSettings.UpdateDisk(32866)] = (208);
            queryLength[StreamSettings.UpdateDisk(39937)] = (209);
            queryLength[StreamSettings.UpdateDisk(33646)] = (209);
            queryLength[StreamSettings.UpdateDisk(37722)] = (210);
            queryLength[StreamSettings.UpdateDisk(33714)] = (210);
            queryLength[StreamSettings.UpdateDisk(39958)] = (211);
            queryLength[StreamSettings.UpdateDisk(33659)] = (211);
            queryLength[StreamSettings.UpdateDisk(39979)] = (212);
            queryLength[StreamSettings.UpdateDisk(33672)] = (212);
            queryLength[StreamSettings.UpdateDisk(40000)] = (213);
            queryLength[StreamSettings.UpdateDisk(33727)] = (213);
            queryLength[StreamSettings.UpdateDisk(40021)] = (214);
            queryLength[StreamSettings.UpdateDisk(33695)] = (214);
            queryLength[StreamSettings.UpdateDisk(40046)] = (215);
            // This replaces the 152 stored earlier for the string of 32728 with 215; the other key
            // for code 215 comes from 40046.
            queryLength[StreamSettings.UpdateDisk(32728)] = (215);
            queryLength[StreamSettings.UpdateDisk(40071)] = (216);
            queryLength[StreamSettings.UpdateDisk(32548)] = (216);
            queryLength[StreamSettings.UpdateDisk(40096)] = (217);
            queryLength[StreamSettings.UpdateDisk(33808)] = (217);
            queryLength[StreamSettings.UpdateDisk(40125)] = (218);
            queryLength[StreamSettings.UpdateDisk(33753)] = (218);
            queryLength[StreamSettings.UpdateDisk(40154)] = (219);
            queryLength[StreamSettings.UpdateDisk(33766)] = (219);
            queryLength[StreamSettings.UpdateDisk(40183)] = (220);
            queryLength[StreamSettings.UpdateDisk(33789)] = (220);
            queryLength[StreamSettings.UpdateDisk(40208)] = (221);
            queryLength[StreamSettings.UpdateDisk(33821)] = (221);
            queryLength[StreamSettings.UpdateDisk(40235)] = (222);
            // This is the last entry: code 222, the highest value in the table, is reached from
            // the strings for 40235 and 32773. When the method returns, queryLength holds every
            // key written above, and each repeated key carries the code from the last line that
            // wrote it.
            queryLength[StreamSettings.UpdateDisk(32773)] = (222);
        }
    }
}
