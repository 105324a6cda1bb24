/*
 * Fills a shared string-to-integer lookup, the static fontPosition field, with 422 fixed entries.
 * FindBuilder creates a new Dictionary<string,int> and stores it in the field before adding
 * anything. It then writes each entry through the indexer, taking every key from
 * ComponentDictionary.IncreaseVector with an integer argument and pairing it with a literal value
 * between 0 and 222. Most values receive two keys, so either string resolves to the same code,
 * while a few receive one key and no statement writes 128. Because indexer writes replace an
 * existing entry, statement order decides the result whenever two calls produce equal strings, and
 * each call discards the field's previous map and rebuilds it from scratch.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ActivatorToken : TextFileQueue
    {
        /// <summary>
        /// Takes no arguments and returns nothing, so its whole effect is the new dictionary left
        /// in fontPosition. That field must be static and reachable from this class, because a
        /// static method assigns it without an instance. Running the method twice builds two
        /// separate maps. Any reference saved from the first run keeps pointing at the old map,
        /// which this method never modifies. Each run makes 422 calls to IncreaseVector, one per
        /// statement, so that cost is paid again on every call.
        /// </summary>
        private static void FindBuilder()
        {
            // The field is assigned before the first entry goes in, so anything reading
            // fontPosition while the statements below run sees a partly filled map. If a call
            // below throws, the field is left holding that partial map instead of the previous
            // complete one. No comparer is passed, so keys use the default string equality for
            // Dictionary, which is ordinal and case-sensitive: keys that differ only in letter
            // case are separate entries.
            fontPosition = new System.Collections.Generic.Dictionary<string, int>();
            // Value 0 gets a single key here, while each of values 1 through 94 below gets two
            // statements in a row. Every key is the string returned by IncreaseVector, and a null
            // result would make the indexer throw ArgumentNullException, stopping the fill at that
            // statement. Because the indexer is used instead of Add, an equal key never throws
            // here; it replaces the older value without notice.
            fontPosition[ComponentDictionary.IncreaseVector(1168)] = 0;
            // Worked example of the pairing: the string from argument 10282 and the string from
            // argument 1179 are both stored with value 1, so a lookup with either one returns 1.
            // In every pair in this method, the first statement takes its argument from the larger
            // run of numbers, here starting at 10282, and the second takes its argument from the
            // smaller run.
            fontPosition[ComponentDictionary.IncreaseVector(10282)] = 1;
            fontPosition[ComponentDictionary.IncreaseVector(1179)] = 1;
            fontPosition[ComponentDictionary.IncreaseVector(10287)] = 2;
            fontPosition[ComponentDictionary.IncreaseVector(1192)] = 2;
            fontPosition[ComponentDictionary.IncreaseVector(10292)] = 3;
            fontPosition[ComponentDictionary.IncreaseVector(1209)] = 3;
            fontPosition[ComponentDictionary.IncreaseVector(10301)] = 4;
            fontPosition[ComponentDictionary.IncreaseVector(1230)] = 4;
            fontPosition[ComponentDictionary.IncreaseVector(10306)] = 5;
            fontPosition[ComponentDictionary.IncreaseVector(1243)] = 5;
            fontPosition[ComponentDictionary.IncreaseVector(10311)] = 6;
            fontPosition[ComponentDictionary.IncreaseVector(1258)] = 6;
            fontPosition[ComponentDictionary.IncreaseVector(10316)] = 7;
            // Arguments within a run need not rise in step: value 7's second key comes from 2059,
            // while its neighbours use 1258 and 1298. Each statement stands alone, so reordering
            // statements changes nothing unless two of them produce equal strings. In that case,
            // whichever runs later decides the stored value.
            fontPosition[ComponentDictionary.IncreaseVector(2059)] = 7;
            fontPosition[ComponentDictionary.IncreaseVector(10325)] = 8;
            fontPosition[ComponentDictionary.IncreaseVector(1298)] = 8;
            fontPosition[ComponentDictionary.IncreaseVector(10334)] = 9;
            fontPosition[ComponentDictionary.IncreaseVector(1317)] = 9;
            fontPosition[ComponentDictionary.IncreaseVector(10343)] = 10;
            fontPosition[ComponentDictionary.IncreaseVector(1338)] = 10;
            fontPosition[ComponentDictionary.IncreaseVector(10350)] = 11;
            fontPosition[ComponentDictionary.IncreaseVector(1355)] = 11;
            fontPosition[ComponentDictionary.IncreaseVector(10357)] = 12;
            fontPosition[ComponentDictionary.IncreaseVector(1364)] = 12;
            fontPosition[ComponentDictionary.IncreaseVector(10364)] = 13;
            // Argument 1375 is used here for value 13 and again later for value 141. If
            // IncreaseVector returns equal strings for equal arguments, the later write replaces
            // this one: after this statement the key maps to 13, and after the value-141 statement
            // it maps to 141. A lookup in the finished map then returns 141, while value 13 stays
            // reachable through the string from 10364.
            fontPosition[ComponentDictionary.IncreaseVector(1375)] = 13;
            fontPosition[ComponentDictionary.IncreaseVector(10371)] = 14;
            fontPosition[ComponentDictionary.IncreaseVector(1388)] = 14;
            fontPosition[ComponentDictionary.IncreaseVector(10378)] = 15;
            fontPosition[ComponentDictionary.IncreaseVector(1401)] = 15;
            fontPosition[ComponentDictionary.IncreaseVector(10385)] = 16;
            fontPosition[ComponentDictionary.IncreaseVector(1412)] = 16;
            fontPosition[ComponentDictionary.IncreaseVector(10394)] = 17;
            fontPosition[ComponentDictionary.IncreaseVector(1421)] = 17;
            fontPosition[ComponentDictionary.IncreaseVector(10401)] = 18;
            fontPosition[ComponentDictionary.IncreaseVector(1428)] = 18;
            fontPosition[ComponentDictionary.IncreaseVector(10408)] = 19;
            fontPosition[ComponentDictionary.IncreaseVector(1435)] = 19;
            fontPosition[ComponentDictionary.IncreaseVector(10415)] = 20;
            fontPosition[ComponentDictionary.IncreaseVector(1446)] = 20;
            fontPosition[ComponentDictionary.IncreaseVector(10422)] = 21;
            fontPosition[ComponentDictionary.IncreaseVector(1455)] = 21;
            fontPosition[ComponentDictionary.IncreaseVector(10429)] = 22;
            fontPosition[ComponentDictionary.IncreaseVector(1464)] = 22;
            fontPosition[ComponentDictionary.IncreaseVector(10436)] = 23;
            fontPosition[ComponentDictionary.IncreaseVector(1471)] = 23;
            fontPosition[ComponentDictionary.IncreaseVector(10443)] = 24;
            fontPosition[ComponentDictionary.IncreaseVector(1482)] = 24;
            fontPosition[ComponentDictionary.IncreaseVector(10450)] = 25;
            fontPosition[ComponentDictionary.IncreaseVector(1493)] = 25;
            fontPosition[ComponentDictionary.IncreaseVector(10457)] = 26;
            fontPosition[ComponentDictionary.IncreaseVector(1502)] = 26;
            fontPosition[ComponentDictionary.IncreaseVector(10464)] = 27;
            fontPosition[ComponentDictionary.IncreaseVector(1513)] = 27;
            fontPosition[ComponentDictionary.IncreaseVector(10471)] = 28;
            fontPosition[ComponentDictionary.IncreaseVector(1532)] = 28;
            fontPosition[ComponentDictionary.IncreaseVector(10478)] = 29;
            fontPosition[ComponentDictionary.IncreaseVector(1541)] = 29;
            fontPosition[ComponentDictionary.IncreaseVector(10483)] = 30;
            fontPosition[ComponentDictionary.IncreaseVector(1552)] = 30;
            fontPosition[ComponentDictionary.IncreaseVector(10488)] = 31;
            fontPosition[ComponentDictionary.IncreaseVector(1567)] = 31;
            fontPosition[ComponentDictionary.IncreaseVector(10493)] = 32;
            fontPosition[ComponentDictionary.IncreaseVector(1584)] = 32;
            fontPosition[ComponentDictionary.IncreaseVector(10498)] = 33;
            fontPosition[ComponentDictionary.IncreaseVector(1589)] = 33;
            fontPosition[ComponentDictionary.IncreaseVector(10505)] = 34;
            fontPosition[ComponentDictionary.IncreaseVector(1592)] = 34;
            fontPosition[ComponentDictionary.IncreaseVector(10512)] = 35;
            fontPosition[ComponentDictionary.IncreaseVector(1595)] = 35;
            fontPosition[ComponentDictionary.IncreaseVector(10519)] = 36;
            fontPosition[ComponentDictionary.IncreaseVector(1598)] = 36;
            fontPosition[ComponentDictionary.IncreaseVector(10526)] = 37;
            fontPosition[ComponentDictionary.IncreaseVector(1601)] = 37;
            fontPosition[ComponentDictionary.IncreaseVector(10533)] = 38;
            fontPosition[ComponentDictionary.IncreaseVector(1604)] = 38;
            fontPosition[ComponentDictionary.IncreaseVector(10540)] = 39;
            fontPosition[ComponentDictionary.IncreaseVector(1607)] = 39;
            fontPosition[ComponentDictionary.IncreaseVector(10547)] = 40;
            fontPosition[ComponentDictionary.IncreaseVector(1610)] = 40;
            fontPosition[ComponentDictionary.IncreaseVector(10554)] = 41;
            fontPosition[ComponentDictionary.IncreaseVector(1613)] = 41;
            fontPosition[ComponentDictionary.IncreaseVector(10561)] = 42;
            fontPosition[ComponentDictionary.IncreaseVector(1616)] = 42;
            fontPosition[ComponentDictionary.IncreaseVector(10568)] = 43;
            fontPosition[ComponentDictionary.IncreaseVector(1619)] = 43;
            fontPosition[ComponentDictionary.IncreaseVector(10575)] = 44;
            fontPosition[ComponentDictionary.IncreaseVector(1622)] = 44;
            fontPosition[ComponentDictionary.IncreaseVector(10582)] = 45;
            fontPosition[ComponentDictionary.IncreaseVector(1625)] = 45;
            // Dictionary imposes no one-to-one rule between keys and values, so giving an existing
            // code another key only needs one more statement with that literal. Any number of keys
            // may share a code without affecting the others.
            fontPosition[ComponentDictionary.IncreaseVector(10589)] = 46;
            fontPosition[ComponentDictionary.IncreaseVector(1628)] = 46;
            fontPosition[ComponentDictionary.IncreaseVector(10596)] = 47;
            fontPosition[ComponentDictionary.IncreaseVector(1631)] = 47;
            fontPosition[ComponentDictionary.IncreaseVector(10603)] = 48;
            fontPosition[ComponentDictionary.IncreaseVector(1634)] = 48;
            fontPosition[ComponentDictionary.IncreaseVector(10610)] = 49;
            fontPosition[ComponentDictionary.IncreaseVector(1637)] = 49;
            fontPosition[ComponentDictionary.IncreaseVector(10617)] = 50;
            fontPosition[ComponentDictionary.IncreaseVector(1640)] = 50;
            fontPosition[ComponentDictionary.IncreaseVector(10624)] = 51;
            fontPosition[ComponentDictionary.IncreaseVector(1643)] = 51;
            fontPosition[ComponentDictionary.IncreaseVector(10631)] = 52;
            fontPosition[ComponentDictionary.IncreaseVector(1646)] = 52;
            fontPosition[ComponentDictionary.IncreaseVector(10638)] = 53;
            fontPosition[ComponentDictionary.IncreaseVector(1649)] = 53;
            fontPosition[ComponentDictionary.IncreaseVector(10645)] = 54;
            fontPosition[ComponentDictionary.IncreaseVector(1652)] = 54;
            fontPosition[ComponentDictionary.IncreaseVector(10652)] = 55;
            fontPosition[ComponentDictionary.IncreaseVector(1655)] = 55;
            fontPosition[ComponentDictionary.IncreaseVector(10659)] = 56;
            fontPosition[ComponentDictionary.IncreaseVector(1658)] = 56;
            fontPosition[ComponentDictionary.IncreaseVector(10666)] = 57;
            fontPosition[ComponentDictionary.IncreaseVector(1661)] = 57;
            fontPosition[ComponentDictionary.IncreaseVector(10673)] = 58;
            fontPosition[ComponentDictionary.IncreaseVector(1664)] = 58;
            fontPosition[ComponentDictionary.IncreaseVector(10680)] = 59;
            fontPosition[ComponentDictionary.IncreaseVector(1667)] = 59;
            fontPosition[ComponentDictionary.IncreaseVector(10687)] = 60;
            // Values are plain int literals, not positions computed from the statement count. For
            // example, value 60 appears at the 121st and 122nd statements, because each code up to
            // 94 takes two statements. Changing a literal moves only that key's code; nothing
            // below renumbers itself to match.
            fontPosition[ComponentDictionary.IncreaseVector(1690)] = 60;
            fontPosition[ComponentDictionary.IncreaseVector(10694)] = 61;
            fontPosition[ComponentDictionary.IncreaseVector(1709)] = 61;
            fontPosition[ComponentDictionary.IncreaseVector(10701)] = 62;
            fontPosition[ComponentDictionary.IncreaseVector(1734)] = 62;
            fontPosition[ComponentDictionary.IncreaseVector(10708)] = 63;
            fontPosition[ComponentDictionary.IncreaseVector(1757)] = 63;
            fontPosition[ComponentDictionary.IncreaseVector(10715)] = 64;
            fontPosition[ComponentDictionary.IncreaseVector(2481)] = 64;
            fontPosition[ComponentDictionary.IncreaseVector(10722)] = 65;
            fontPosition[ComponentDictionary.IncreaseVector(1797)] = 65;
            fontPosition[ComponentDictionary.IncreaseVector(10729)] = 66;
            fontPosition[ComponentDictionary.IncreaseVector(1800)] = 66;
            fontPosition[ComponentDictionary.IncreaseVector(10736)] = 67;
            fontPosition[ComponentDictionary.IncreaseVector(1803)] = 67;
            fontPosition[ComponentDictionary.IncreaseVector(10743)] = 68;
            fontPosition[ComponentDictionary.IncreaseVector(1806)] = 68;
            fontPosition[ComponentDictionary.IncreaseVector(10750)] = 69;
            fontPosition[ComponentDictionary.IncreaseVector(1809)] = 69;
            fontPosition[ComponentDictionary.IncreaseVector(10757)] = 70;
            fontPosition[ComponentDictionary.IncreaseVector(1812)] = 70;
            fontPosition[ComponentDictionary.IncreaseVector(10764)] = 71;
            fontPosition[ComponentDictionary.IncreaseVector(1815)] = 71;
            fontPosition[ComponentDictionary.IncreaseVector(10771)] = 72;
            fontPosition[ComponentDictionary.IncreaseVector(1818)] = 72;
            fontPosition[ComponentDictionary.IncreaseVector(10778)] = 73;
            fontPosition[ComponentDictionary.IncreaseVector(1821)] = 73;
            fontPosition[ComponentDictionary.IncreaseVector(10785)] = 74;
            fontPosition[ComponentDictionary.IncreaseVector(1824)] = 74;
            fontPosition[ComponentDictionary.IncreaseVector(10792)] = 75;
            fontPosition[ComponentDictionary.IncreaseVector(1827)] = 75;
            fontPosition[ComponentDictionary.IncreaseVector(10799)] = 76;
            fontPosition[ComponentDictionary.IncreaseVector(1830)] = 76;
            fontPosition[ComponentDictionary.IncreaseVector(10806)] = 77;
            fontPosition[ComponentDictionary.IncreaseVector(1833)] = 77;
            fontPosition[ComponentDictionary.IncreaseVector(10813)] = 78;
            fontPosition[ComponentDictionary.IncreaseVector(1836)] = 78;
            fontPosition[ComponentDictionary.IncreaseVector(10820)] = 79;
            fontPosition[ComponentDictionary.IncreaseVector(1839)] = 79;
            fontPosition[ComponentDictionary.IncreaseVector(10827)] = 80;
            fontPosition[ComponentDictionary.IncreaseVector(1842)] = 80;
            fontPosition[ComponentDictionary.IncreaseVector(10836)] = 81;
            fontPosition[ComponentDictionary.IncreaseVector(1845)] = 81;
            fontPosition[ComponentDictionary.IncreaseVector(10843)] = 82;
            fontPosition[ComponentDictionary.IncreaseVector(1848)] = 82;
            fontPosition[ComponentDictionary.IncreaseVector(10852)] = 83;
            fontPosition[ComponentDictionary.IncreaseVector(1851)] = 83;
            fontPosition[ComponentDictionary.IncreaseVector(10859)] = 84;
            fontPosition[ComponentDictionary.IncreaseVector(1854)] = 84;
            fontPosition[ComponentDictionary.IncreaseVector(10866)] = 85;
            fontPosition[ComponentDictionary.IncreaseVector(1857)] = 85;
            fontPosition[ComponentDictionary.IncreaseVector(10873)] = 86;
            fontPosition[ComponentDictionary.IncreaseVector(1860)] = 86;
            fontPosition[ComponentDictionary.IncreaseVector(10880)] = 87;
            fontPosition[ComponentDictionary.IncreaseVector(1863)] = 87;
            fontPosition[ComponentDictionary.IncreaseVector(10887)] = 88;
            fontPosition[ComponentDictionary.IncreaseVector(1866)] = 88;
            fontPosition[ComponentDictionary.IncreaseVector(10894)] = 89;
            fontPosition[ComponentDictionary.IncreaseVector(1869)] = 89;
            fontPosition[ComponentDictionary.IncreaseVector(10901)] = 90;
            fontPosition[ComponentDictionary.IncreaseVector(1872)] = 90;
            fontPosition[ComponentDictionary.IncreaseVector(10908)] = 91;
            fontPosition[ComponentDictionary.IncreaseVector(1875)] = 91;
            fontPosition[ComponentDictionary.IncreaseVector(10915)] = 92;
            fontPosition[ComponentDictionary.IncreaseVector(1894)] = 92;
            fontPosition[ComponentDictionary.IncreaseVector(10922)] = 93;
            fontPosition[ComponentDictionary.IncreaseVector(1901)] = 93;
            fontPosition[ComponentDictionary.IncreaseVector(10929)] = 94;
            fontPosition[ComponentDictionary.IncreaseVector(1922)] = 94;
            // Value 95 is written once, with argument 2293, and that argument is reused for values
            // 97, 109, 111, 112, 117 and 125 further down. Assuming equal arguments give equal
            // strings, the key's value moves through 95, 97, 109, 111, 112 and 117 and ends at
            // 125. Only the last of those writes survives in the finished map.
            fontPosition[ComponentDictionary.IncreaseVector(2293)] = 95;
            // Values 96 through 109 go back to two statements each, with the first key again drawn
            // from the larger run of arguments, here 10938.
            fontPosition[ComponentDictionary.IncreaseVector(10938)] = 96;
            // Argument 7805 lies outside both runs used elsewhere in the method, yet it is handled
            // like any other second key, and only the literal 96 decides its code.
            fontPosition[ComponentDictionary.IncreaseVector(7805)] = 96;
            fontPosition[ComponentDictionary.IncreaseVector(10945)] = 97;
            // This second key for value 97 repeats argument 2293, so when the strings are equal it
            // replaces the 95 written above instead of adding a new entry. Value 97 still keeps
            // its own entry through the string from 10945.
            fontPosition[ComponentDictionary.IncreaseVector(2293)] = 97;
            fontPosition[ComponentDictionary.IncreaseVector(10952)] = 98;
            fontPosition[ComponentDictionary.IncreaseVector(2306)] = 98;
            fontPosition[ComponentDictionary.IncreaseVector(10959)] = 99;
            fontPosition[ComponentDictionary.IncreaseVector(2014)] = 99;
            fontPosition[ComponentDictionary.IncreaseVector(10966)] = 100;
            fontPosition[ComponentDictionary.IncreaseVector(2335)] = 100;
            fontPosition[ComponentDictionary.IncreaseVector(10973)] = 101;
            fontPosition[ComponentDictionary.IncreaseVector(2416)] = 101;
            fontPosition[ComponentDictionary.IncreaseVector(10980)] = 102;
            fontPosition[ComponentDictionary.IncreaseVector(2213)] = 102;
            fontPosition[ComponentDictionary.IncreaseVector(10989)] = 103;
            fontPosition[ComponentDictionary.IncreaseVector(2226)] = 103;
            fontPosition[ComponentDictionary.IncreaseVector(10996)] = 104;
            fontPosition[ComponentDictionary.IncreaseVector(2503)] = 104;
            fontPosition[ComponentDictionary.IncreaseVector(11005)] = 105;
            fontPosition[ComponentDictionary.IncreaseVector(2433)] = 105;
            fontPosition[ComponentDictionary.IncreaseVector(11012)] = 106;
            fontPosition[ComponentDictionary.IncreaseVector(3527)] = 106;
            fontPosition[ComponentDictionary.IncreaseVector(11019)] = 107;
            fontPosition[ComponentDictionary.IncreaseVector(2134)] = 107;
            fontPosition[ComponentDictionary.IncreaseVector(11026)] = 108;
            fontPosition[ComponentDictionary.IncreaseVector(2735)] = 108;
            fontPosition[ComponentDictionary.IncreaseVector(11033)] = 109;
            // Argument 2293 again, now paired with 109. After this statement the shared key holds
            // 109, and value 109 also has the string from 11033, an argument used nowhere else in
            // the method.
            fontPosition[ComponentDictionary.IncreaseVector(2293)] = 109;
            // From value 110 through value 127, every code gets exactly one statement, and all of
            // their arguments come from the smaller run. The two-key pattern resumes at value 129.
            fontPosition[ComponentDictionary.IncreaseVector(3640)] = 110;
            // Two consecutive writes use argument 2293. If their strings match, the second
            // replaces the first at once, so the entry holds 112 after both have run.
            fontPosition[ComponentDictionary.IncreaseVector(2293)] = 111;
            fontPosition[ComponentDictionary.IncreaseVector(2293)] = 112;
            // Argument 1778 appears only here, so the string it produces maps to 113 whatever
            // happens to the shared 2293 key around it.
            fontPosition[ComponentDictionary.IncreaseVector(1778)] = 113;
            fontPosition[ComponentDictionary.IncreaseVector(1277)] = 114;
            fontPosition[ComponentDictionary.IncreaseVector(2082)] = 115;
            fontPosition[ComponentDictionary.IncreaseVector(2360)] = 116;
            fontPosition[ComponentDictionary.IncreaseVector(2293)] = 117;
            fontPosition[ComponentDictionary.IncreaseVector(2200)] = 118;
            fontPosition[ComponentDictionary.IncreaseVector(2668)] = 119;
            fontPosition[ComponentDictionary.IncreaseVector(2524)] = 120;
            fontPosition[ComponentDictionary.IncreaseVector(2888)] = 121;
            fontPosition[ComponentDictionary.IncreaseVector(3992)] = 122;
            fontPosition[ComponentDictionary.IncreaseVector(2161)] = 123;
            fontPosition[ComponentDictionary.IncreaseVector(2813)] = 124;
            // Last use of argument 2293. When equal arguments yield equal strings, this is the
            // write that lasts, so the finished map gives 125 for that key. Adding another
            // statement with 2293 after this one would change what every later lookup with that
            // string returns.
            fontPosition[ComponentDictionary.IncreaseVector(2293)] = 125;
            fontPosition[ComponentDictionary.IncreaseVector(4105)] = 126;
            // Value 127 is followed directly by 129. Because no statement writes 128, no key in
            // the map carries that code.
            fontPosition[ComponentDictionary.IncreaseVector(3621)] = 127;
            // Pairs resume here and continue up to value 206. A lookup with a string that no
            // statement wrote finds nothing: the Dictionary indexer throws KeyNotFoundException,
            // while TryGetValue returns false and sets its out value to 0. That 0 is also the code
            // stored for the very first key.
            fontPosition[ComponentDictionary.IncreaseVector(11040)] = 129;
            fontPosition[ComponentDictionary.IncreaseVector(1943)] = 129;
            fontPosition[ComponentDictionary.IncreaseVector(11049)] = 130;
            fontPosition[ComponentDictionary.IncreaseVector(1964)] = 130;
            fontPosition[ComponentDictionary.IncreaseVector(11058)] = 131;
            fontPosition[ComponentDictionary.IncreaseVector(1973)] = 131;
            fontPosition[ComponentDictionary.IncreaseVector(11067)] = 132;
            fontPosition[ComponentDictionary.IncreaseVector(2042)] = 132;
            fontPosition[ComponentDictionary.IncreaseVector(11076)] = 133;
            fontPosition[ComponentDictionary.IncreaseVector(2007)] = 133;
            fontPosition[ComponentDictionary.IncreaseVector(11085)] = 134;
            fontPosition[ComponentDictionary.IncreaseVector(2993)] = 134;
            fontPosition[ComponentDictionary.IncreaseVector(11094)] = 135;
            fontPosition[ComponentDictionary.IncreaseVector(2027)] = 135;
            fontPosition[ComponentDictionary.IncreaseVector(11103)] = 136;
            fontPosition[ComponentDictionary.IncreaseVector(2578)] = 136;
            fontPosition[ComponentDictionary.IncreaseVector(11112)] = 137;
            fontPosition[ComponentDictionary.IncreaseVector(3169)] = 137;
            fontPosition[ComponentDictionary.IncreaseVector(11121)] = 138;
            fontPosition[ComponentDictionary.IncreaseVector(2686)] = 138;
            fontPosition[ComponentDictionary.IncreaseVector(11130)] = 139;
            fontPosition[ComponentDictionary.IncreaseVector(2107)] = 139;
            fontPosition[ComponentDictionary.IncreaseVector(11139)] = 140;
            fontPosition[ComponentDictionary.IncreaseVector(2862)] = 140;
            fontPosition[ComponentDictionary.IncreaseVector(11148)] = 141;
            // This second use of argument 1375 is the one that decides its stored code. Moving
            // this statement above the value-13 statement would reverse the outcome and leave 13
            // in the map for that string.
            fontPosition[ComponentDictionary.IncreaseVector(1375)] = 141;
            fontPosition[ComponentDictionary.IncreaseVector(11157)] = 142;
            fontPosition[ComponentDictionary.IncreaseVector(3086)] = 142;
            fontPosition[ComponentDictionary.IncreaseVector(11166)] = 143;
            fontPosition[ComponentDictionary.IncreaseVector(2535)] = 143;
            fontPosition[ComponentDictionary.IncreaseVector(11175)] = 144;
            fontPosition[ComponentDictionary.IncreaseVector(3012)] = 144;
            fontPosition[ComponentDictionary.IncreaseVector(11184)] = 145;
            fontPosition[ComponentDictionary.IncreaseVector(2929)] = 145;
            fontPosition[ComponentDictionary.IncreaseVector(11193)] = 146;
            fontPosition[ComponentDictionary.IncreaseVector(3063)] = 146;
            fontPosition[ComponentDictionary.IncreaseVector(11202)] = 147;
            fontPosition[ComponentDictionary.IncreaseVector(3142)] = 147;
            fontPosition[ComponentDictionary.IncreaseVector(11211)] = 148;
            fontPosition[ComponentDictionary.IncreaseVector(2492)] = 148;
            fontPosition[ComponentDictionary.IncreaseVector(11220)] = 149;
            fontPosition[ComponentDictionary.IncreaseVector(2883)] = 149;
            fontPosition[ComponentDictionary.IncreaseVector(11229)] = 150;
            fontPosition[ComponentDictionary.IncreaseVector(2274)] = 150;
            fontPosition[ComponentDictionary.IncreaseVector(11238)] = 151;
            fontPosition[ComponentDictionary.IncreaseVector(2245)] = 151;
            fontPosition[ComponentDictionary.IncreaseVector(11247)] = 152;
            fontPosition[ComponentDictionary.IncreaseVector(2604)] = 152;
            fontPosition[ComponentDictionary.IncreaseVector(11256)] = 153;
            fontPosition[ComponentDictionary.IncreaseVector(2839)] = 153;
            fontPosition[ComponentDictionary.IncreaseVector(11265)] = 154;
            fontPosition[ComponentDictionary.IncreaseVector(2740)] = 154;
            fontPosition[ComponentDictionary.IncreaseVector(11274)] = 155;
            fontPosition[ComponentDictionary.IncreaseVector(2387)] = 155;
            fontPosition[ComponentDictionary.IncreaseVector(11283)] = 156;
            fontPosition[ComponentDictionary.IncreaseVector(2959)] = 156;
            fontPosition[ComponentDictionary.IncreaseVector(11292)] = 157;
            fontPosition[ComponentDictionary.IncreaseVector(2914)] = 157;
            fontPosition[ComponentDictionary.IncreaseVector(11301)] = 158;
            fontPosition[ComponentDictionary.IncreaseVector(3036)] = 158;
            fontPosition[ComponentDictionary.IncreaseVector(11310)] = 159;
            fontPosition[ComponentDictionary.IncreaseVector(2456)] = 159;
            fontPosition[ComponentDictionary.IncreaseVector(11319)] = 160;
            fontPosition[ComponentDictionary.IncreaseVector(3243)] = 160;
            // Values keep rising by one per pair because only the literal sets the code. The step
            // in the first argument, 11319 to 11337 here against 9 at most neighbouring pairs, has
            // no effect on which number the key receives.
            fontPosition[ComponentDictionary.IncreaseVector(11337)] = 161;
            fontPosition[ComponentDictionary.IncreaseVector(3201)] = 161;
            fontPosition[ComponentDictionary.IncreaseVector(11346)] = 162;
            fontPosition[ComponentDictionary.IncreaseVector(3267)] = 162;
            fontPosition[ComponentDictionary.IncreaseVector(11355)] = 163;
            fontPosition[ComponentDictionary.IncreaseVector(3224)] = 163;
            fontPosition[ComponentDictionary.IncreaseVector(11364)] = 164;
            fontPosition[ComponentDictionary.IncreaseVector(3256)] = 164;
            fontPosition[ComponentDictionary.IncreaseVector(11373)] = 165;
            fontPosition[ComponentDictionary.IncreaseVector(2681)] = 165;
            fontPosition[ComponentDictionary.IncreaseVector(11382)] = 166;
            fontPosition[ComponentDictionary.IncreaseVector(3280)] = 166;
            fontPosition[ComponentDictionary.IncreaseVector(11391)] = 167;
            fontPosition[ComponentDictionary.IncreaseVector(3352)] = 167;
            fontPosition[ComponentDictionary.IncreaseVector(11400)] = 168;
            fontPosition[ComponentDictionary.IncreaseVector(3297)] = 168;
            fontPosition[ComponentDictionary.IncreaseVector(11409)] = 169;
            fontPosition[ComponentDictionary.IncreaseVector(3310)] = 169;
            fontPosition[ComponentDictionary.IncreaseVector(11418)] = 170;
            fontPosition[ComponentDictionary.IncreaseVector(3333)] = 170;
            fontPosition[ComponentDictionary.IncreaseVector(11427)] = 171;
            fontPosition[ComponentDictionary.IncreaseVector(3420)] = 171;
            fontPosition[ComponentDictionary.IncreaseVector(11436)] = 172;
            fontPosition[ComponentDictionary.IncreaseVector(3365)] = 172;
            fontPosition[ComponentDictionary.IncreaseVector(11445)] = 173;
            fontPosition[ComponentDictionary.IncreaseVector(3378)] = 173;
            fontPosition[ComponentDictionary.IncreaseVector(11454)] = 174;
            fontPosition[ComponentDictionary.IncreaseVector(3401)] = 174;
            fontPosition[ComponentDictionary.IncreaseVector(11463)] = 175;
            fontPosition[ComponentDictionary.IncreaseVector(2907)] = 175;
            fontPosition[ComponentDictionary.IncreaseVector(11472)] = 176;
            fontPosition[ComponentDictionary.IncreaseVector(3433)] = 176;
            fontPosition[ComponentDictionary.IncreaseVector(11481)] = 177;
            fontPosition[ComponentDictionary.IncreaseVector(3501)] = 177;
            fontPosition[ComponentDictionary.IncreaseVector(11490)] = 178;
            fontPosition[ComponentDictionary.IncreaseVector(3446)] = 178;
            fontPosition[ComponentDictionary.IncreaseVector(11499)] = 179;
            fontPosition[ComponentDictionary.IncreaseVector(3459)] = 179;
            fontPosition[ComponentDictionary.IncreaseVector(11508)] = 180;
            fontPosition[ComponentDictionary.IncreaseVector(3514)] = 180;
            fontPosition[ComponentDictionary.IncreaseVector(11517)] = 181;
            fontPosition[ComponentDictionary.IncreaseVector(3482)] = 181;
            fontPosition[ComponentDictionary.IncreaseVector(11526)] = 182;
            fontPosition[ComponentDictionary.IncreaseVector(3125)] = 182;
            fontPosition[ComponentDictionary.IncreaseVector(11535)] = 183;
            fontPosition[ComponentDictionary.IncreaseVector(2722)] = 183;
            fontPosition[ComponentDictionary.IncreaseVector(11544)] = 184;
            fontPosition[ComponentDictionary.IncreaseVector(3595)] = 184;
            fontPosition[ComponentDictionary.IncreaseVector(11553)] = 185;
            fontPosition[ComponentDictionary.IncreaseVector(3540)] = 185;
            fontPosition[ComponentDictionary.IncreaseVector(11562)] = 186;
            fontPosition[ComponentDictionary.IncreaseVector(3553)] = 186;
            fontPosition[ComponentDictionary.IncreaseVector(11571)] = 187;
            fontPosition[ComponentDictionary.IncreaseVector(3576)] = 187;
            fontPosition[ComponentDictionary.IncreaseVector(11580)] = 188;
            fontPosition[ComponentDictionary.IncreaseVector(3608)] = 188;
            fontPosition[ComponentDictionary.IncreaseVector(11589)] = 189;
            fontPosition[ComponentDictionary.IncreaseVector(2948)] = 189;
            fontPosition[ComponentDictionary.IncreaseVector(11598)] = 190;
            fontPosition[ComponentDictionary.IncreaseVector(2818)] = 190;
            fontPosition[ComponentDictionary.IncreaseVector(11607)] = 191;
            fontPosition[ComponentDictionary.IncreaseVector(3708)] = 191;
            fontPosition[ComponentDictionary.IncreaseVector(11616)] = 192;
            fontPosition[ComponentDictionary.IncreaseVector(3653)] = 192;
            fontPosition[ComponentDictionary.IncreaseVector(11625)] = 193;
            fontPosition[ComponentDictionary.IncreaseVector(3666)] = 193;
            fontPosition[ComponentDictionary.IncreaseVector(11634)] = 194;
            fontPosition[ComponentDictionary.IncreaseVector(3732)] = 194;
            fontPosition[ComponentDictionary.IncreaseVector(11643)] = 195;
            fontPosition[ComponentDictionary.IncreaseVector(3689)] = 195;
            fontPosition[ComponentDictionary.IncreaseVector(11652)] = 196;
            fontPosition[ComponentDictionary.IncreaseVector(3721)] = 196;
            fontPosition[ComponentDictionary.IncreaseVector(11661)] = 197;
            fontPosition[ComponentDictionary.IncreaseVector(2765)] = 197;
            fontPosition[ComponentDictionary.IncreaseVector(11670)] = 198;
            fontPosition[ComponentDictionary.IncreaseVector(3745)] = 198;
            fontPosition[ComponentDictionary.IncreaseVector(11679)] = 199;
            fontPosition[ComponentDictionary.IncreaseVector(3817)] = 199;
            fontPosition[ComponentDictionary.IncreaseVector(11688)] = 200;
            fontPosition[ComponentDictionary.IncreaseVector(3762)] = 200;
            fontPosition[ComponentDictionary.IncreaseVector(11697)] = 201;
            fontPosition[ComponentDictionary.IncreaseVector(3775)] = 201;
            fontPosition[ComponentDictionary.IncreaseVector(11706)] = 202;
            fontPosition[ComponentDictionary.IncreaseVector(3798)] = 202;
            fontPosition[ComponentDictionary.IncreaseVector(11715)] = 203;
            fontPosition[ComponentDictionary.IncreaseVector(3885)] = 203;
            fontPosition[ComponentDictionary.IncreaseVector(11724)] = 204;
            fontPosition[ComponentDictionary.IncreaseVector(3830)] = 204;
            fontPosition[ComponentDictionary.IncreaseVector(11733)] = 205;
            fontPosition[ComponentDictionary.IncreaseVector(3843)] = 205;
            fontPosition[ComponentDictionary.IncreaseVector(11742)] = 206;
            fontPosition[ComponentDictionary.IncreaseVector(3866)] = 206;
            // Value 207 is written once, from argument 3118, between two paired runs, so its code
            // is reachable only through that one string.
            fontPosition[ComponentDictionary.IncreaseVector(3118)] = 207;
            // Values 208 through 221 return to two keys per code, with first keys continuing the
            // larger run from 11751.
            fontPosition[ComponentDictionary.IncreaseVector(11751)] = 208;
            fontPosition[ComponentDictionary.IncreaseVector(3898)] = 208;
            fontPosition[ComponentDictionary.IncreaseVector(11760)] = 209;
            fontPosition[ComponentDictionary.IncreaseVector(3966)] = 209;
            fontPosition[ComponentDictionary.IncreaseVector(11769)] = 210;
            fontPosition[ComponentDictionary.IncreaseVector(3911)] = 210;
            fontPosition[ComponentDictionary.IncreaseVector(11778)] = 211;
            fontPosition[ComponentDictionary.IncreaseVector(3924)] = 211;
            fontPosition[ComponentDictionary.IncreaseVector(11787)] = 212;
            fontPosition[ComponentDictionary.IncreaseVector(3979)] = 212;
            fontPosition[ComponentDictionary.IncreaseVector(11796)] = 213;
            fontPosition[ComponentDictionary.IncreaseVector(3947)] = 213;
            fontPosition[ComponentDictionary.IncreaseVector(11805)] = 214;
            fontPosition[ComponentDictionary.IncreaseVector(2980)] = 214;
            fontPosition[ComponentDictionary.IncreaseVector(11814)] = 215;
            fontPosition[ComponentDictionary.IncreaseVector(2800)] = 215;
            fontPosition[ComponentDictionary.IncreaseVector(11823)] = 216;
            fontPosition[ComponentDictionary.IncreaseVector(4060)] = 216;
            fontPosition[ComponentDictionary.IncreaseVector(11832)] = 217;
            fontPosition[ComponentDictionary.IncreaseVector(4005)] = 217;
            fontPosition[ComponentDictionary.IncreaseVector(11841)] = 218;
            fontPosition[ComponentDictionary.IncreaseVector(4018)] = 218;
            fontPosition[ComponentDictionary.IncreaseVector(11850)] = 219;
            fontPosition[ComponentDictionary.IncreaseVector(4041)] = 219;
            fontPosition[ComponentDictionary.IncreaseVector(11859)] = 220;
            fontPosition[ComponentDictionary.IncreaseVector(4073)] = 220;
            fontPosition[ComponentDictionary.IncreaseVector(11868)] = 221;
            // This is value 221's second key; its first key, from 11868, is the last and highest
            // argument used from the larger run.
            fontPosition[ComponentDictionary.IncreaseVector(3025)] = 221;
            // Value 222, written once from argument 4086, is the highest code. The map is complete
            // only after this final write. Of the 422 writes, the seven uses of 2293 and the two
            // uses of 1375 each collapse into a single key when equal arguments give equal
            // strings, leaving at most 415 entries.
            fontPosition[ComponentDictionary.IncreaseVector(4086)] = 222;
        }
    }
}
