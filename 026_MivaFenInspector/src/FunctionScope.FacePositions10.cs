/*
 * Builds a static lookup from string keys to integer values. The lookup is made in one private
 * method, PrintLine, which replaces the nodePosition field with a fresh Dictionary<string, int>
 * and fills it with 223 indexer assignments. Each key comes from
 * ImageOptionsAspectDesigner.BuildDomain and each value from PaneScopeAspectDesigner.HideSolution,
 * both called with integer literals, so the table's contents depend entirely on those two helpers.
 * Entries are written with the indexer rather than Add, so a repeated key silently keeps the value
 * of its last assignment. The field is shared static state, and the map can be reached through it
 * from the moment it is created, before any entry has been added.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector {
    internal partial class FunctionScope : ReferenceCollection {
        /// <summary>
        /// Rebuilds nodePosition from scratch each time it runs. It takes no input and returns
        /// nothing, so its only effects are the field assignment and whatever the helper calls do.
        /// Because it is private and static, any part of the partial FunctionScope class can call
        /// it without an instance. A second call creates a new dictionary and drops the field's
        /// reference to the first one. Any code that kept the earlier reference still sees the old
        /// map.
        /// </summary>
        private static void PrintLine() {
            // The new dictionary goes into the field before any entry is written, so during the
            // assignments below the field points at a partly filled map. If any helper call
            // throws, the method stops and that partial map stays in place. No comparer is passed,
            // so the default string comparer applies, and it matches keys ordinally and
            // case-sensitively.
            nodePosition = new Dictionary<string, int>();
            // Every statement follows one pattern. In C# the indexer's key expression is evaluated
            // before the right-hand side, so BuildDomain runs first, then HideSolution, and then
            // the pair is stored. The indexer adds the key when it is absent and overwrites the
            // value when it is present. A null key would throw ArgumentNullException. The doubled
            // parentheses around the literals change nothing. The value arguments start here at
            // 100745 and grow by exactly 4 per statement, all the way to the end.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34333))] = (PaneScopeAspectDesigner.HideSolution((100745)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34344))] = (PaneScopeAspectDesigner.HideSolution((100749)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34357))] = (PaneScopeAspectDesigner.HideSolution((100753)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34374))] = (PaneScopeAspectDesigner.HideSolution((100757)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34395))] = (PaneScopeAspectDesigner.HideSolution((100761)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34408))] = (PaneScopeAspectDesigner.HideSolution((100765)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34423))] = (PaneScopeAspectDesigner.HideSolution((100769)));
            // Key arguments are not in sorted order: 35197 here sits between 34423 and 34463. This
            // does not matter, because a Dictionary finds keys by hash and promises no enumeration
            // order. Nothing that reads nodePosition should depend on the order of this listing.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35197))] = (PaneScopeAspectDesigner.HideSolution((100773)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34463))] = (PaneScopeAspectDesigner.HideSolution((100777)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34482))] = (PaneScopeAspectDesigner.HideSolution((100781)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34503))] = (PaneScopeAspectDesigner.HideSolution((100785)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34520))] = (PaneScopeAspectDesigner.HideSolution((100789)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34529))] = (PaneScopeAspectDesigner.HideSolution((100793)));
            // BuildDomain(34540) is used again much further down. If it yields the same string
            // both times, the value stored here, HideSolution(100797), is replaced at that later
            // statement by HideSolution(101305). So this assignment only matters until then.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34540))] = (PaneScopeAspectDesigner.HideSolution((100797)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34553))] = (PaneScopeAspectDesigner.HideSolution((100801)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34566))] = (PaneScopeAspectDesigner.HideSolution((100805)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34577))] = (PaneScopeAspectDesigner.HideSolution((100809)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34586))] = (PaneScopeAspectDesigner.HideSolution((100813)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34593))] = (PaneScopeAspectDesigner.HideSolution((100817)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34600))] = (PaneScopeAspectDesigner.HideSolution((100821)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34611))] = (PaneScopeAspectDesigner.HideSolution((100825)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34620))] = (PaneScopeAspectDesigner.HideSolution((100829)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34629))] = (PaneScopeAspectDesigner.HideSolution((100833)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34636))] = (PaneScopeAspectDesigner.HideSolution((100837)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34647))] = (PaneScopeAspectDesigner.HideSolution((100841)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34658))] = (PaneScopeAspectDesigner.HideSolution((100845)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34667))] = (PaneScopeAspectDesigner.HideSolution((100849)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34678))] = (PaneScopeAspectDesigner.HideSolution((100853)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34697))] = (PaneScopeAspectDesigner.HideSolution((100857)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34706))] = (PaneScopeAspectDesigner.HideSolution((100861)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34717))] = (PaneScopeAspectDesigner.HideSolution((100865)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34732))] = (PaneScopeAspectDesigner.HideSolution((100869)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34749))] = (PaneScopeAspectDesigner.HideSolution((100873)));
            // Small literals such as 1308 start to appear among the 34xxx key arguments from here.
            // The value arguments keep their fixed step of 4 regardless, so the statement at
            // position n, counting from zero, uses 100745 + 4n. This one is n = 33, which gives
            // 100745 + 132 = 100877.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((1308))] = (PaneScopeAspectDesigner.HideSolution((100877)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((13887))] = (PaneScopeAspectDesigner.HideSolution((100881)));
            // The key arguments now advance by 3 (34754, 34757, 34760 and on), with outlying
            // literals such as 19541, 21645 and 33076 mixed in. The step describes only the
            // inputs; nothing about the resulting strings or their ordering follows from it.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34754))] = (PaneScopeAspectDesigner.HideSolution((100885)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34757))] = (PaneScopeAspectDesigner.HideSolution((100889)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34760))] = (PaneScopeAspectDesigner.HideSolution((100893)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((19541))] = (PaneScopeAspectDesigner.HideSolution((100897)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34763))] = (PaneScopeAspectDesigner.HideSolution((100901)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34766))] = (PaneScopeAspectDesigner.HideSolution((100905)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34769))] = (PaneScopeAspectDesigner.HideSolution((100909)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34772))] = (PaneScopeAspectDesigner.HideSolution((100913)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34775))] = (PaneScopeAspectDesigner.HideSolution((100917)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34778))] = (PaneScopeAspectDesigner.HideSolution((100921)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34781))] = (PaneScopeAspectDesigner.HideSolution((100925)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34784))] = (PaneScopeAspectDesigner.HideSolution((100929)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34787))] = (PaneScopeAspectDesigner.HideSolution((100933)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34790))] = (PaneScopeAspectDesigner.HideSolution((100937)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34793))] = (PaneScopeAspectDesigner.HideSolution((100941)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34796))] = (PaneScopeAspectDesigner.HideSolution((100945)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34799))] = (PaneScopeAspectDesigner.HideSolution((100949)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34802))] = (PaneScopeAspectDesigner.HideSolution((100953)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((21645))] = (PaneScopeAspectDesigner.HideSolution((100957)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34805))] = (PaneScopeAspectDesigner.HideSolution((100961)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34808))] = (PaneScopeAspectDesigner.HideSolution((100965)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((1311))] = (PaneScopeAspectDesigner.HideSolution((100969)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34811))] = (PaneScopeAspectDesigner.HideSolution((100973)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34814))] = (PaneScopeAspectDesigner.HideSolution((100977)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34817))] = (PaneScopeAspectDesigner.HideSolution((100981)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34840))] = (PaneScopeAspectDesigner.HideSolution((100985)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34859))] = (PaneScopeAspectDesigner.HideSolution((100989)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34884))] = (PaneScopeAspectDesigner.HideSolution((100993)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34907))] = (PaneScopeAspectDesigner.HideSolution((100997)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35619))] = (PaneScopeAspectDesigner.HideSolution((101001)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34947))] = (PaneScopeAspectDesigner.HideSolution((101005)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34950))] = (PaneScopeAspectDesigner.HideSolution((101009)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34953))] = (PaneScopeAspectDesigner.HideSolution((101013)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((33076))] = (PaneScopeAspectDesigner.HideSolution((101017)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34956))] = (PaneScopeAspectDesigner.HideSolution((101021)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((21469))] = (PaneScopeAspectDesigner.HideSolution((101025)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((33474))] = (PaneScopeAspectDesigner.HideSolution((101029)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34959))] = (PaneScopeAspectDesigner.HideSolution((101033)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34962))] = (PaneScopeAspectDesigner.HideSolution((101037)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34965))] = (PaneScopeAspectDesigner.HideSolution((101041)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34968))] = (PaneScopeAspectDesigner.HideSolution((101045)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34971))] = (PaneScopeAspectDesigner.HideSolution((101049)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34974))] = (PaneScopeAspectDesigner.HideSolution((101053)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34977))] = (PaneScopeAspectDesigner.HideSolution((101057)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34980))] = (PaneScopeAspectDesigner.HideSolution((101061)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34983))] = (PaneScopeAspectDesigner.HideSolution((101065)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34986))] = (PaneScopeAspectDesigner.HideSolution((101069)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34989))] = (PaneScopeAspectDesigner.HideSolution((101073)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34992))] = (PaneScopeAspectDesigner.HideSolution((101077)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34995))] = (PaneScopeAspectDesigner.HideSolution((101081)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34998))] = (PaneScopeAspectDesigner.HideSolution((101085)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35001))] = (PaneScopeAspectDesigner.HideSolution((101089)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35004))] = (PaneScopeAspectDesigner.HideSolution((101093)));
            // The small literals 1308, 1311 and 1314 also step by 3. Each is a separate argument,
            // so they clash with other keys only if BuildDomain maps different inputs to the same
            // string. In that case the later assignment wins without any error.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((1314))] = (PaneScopeAspectDesigner.HideSolution((101097)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35007))] = (PaneScopeAspectDesigner.HideSolution((101101)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35010))] = (PaneScopeAspectDesigner.HideSolution((101105)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35013))] = (PaneScopeAspectDesigner.HideSolution((101109)));
            // No capacity is given to the constructor, so the dictionary starts small and resizes
            // itself several times as these 223 assignments arrive. Each resize rehashes the
            // entries already stored.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35032))] = (PaneScopeAspectDesigner.HideSolution((101113)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35039))] = (PaneScopeAspectDesigner.HideSolution((101117)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35060))] = (PaneScopeAspectDesigner.HideSolution((101121)));
            // This is the first of seven statements that use BuildDomain(35431). If equal
            // arguments give equal strings, the value stored here, HideSolution(101125), lasts
            // only until the next of those statements. The repeats follow with 101133, 101181,
            // 101189, 101193 and 101213, and end with 101245, which is what the key holds once the
            // method returns.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35431))] = (PaneScopeAspectDesigner.HideSolution((101125)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((41391))] = (PaneScopeAspectDesigner.HideSolution((101129)));
            // This is the second use of 35431, two statements after the first. It overwrites that
            // entry and adds nothing to the number of keys.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35431))] = (PaneScopeAspectDesigner.HideSolution((101133)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35444))] = (PaneScopeAspectDesigner.HideSolution((101137)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35152))] = (PaneScopeAspectDesigner.HideSolution((101141)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35473))] = (PaneScopeAspectDesigner.HideSolution((101145)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35554))] = (PaneScopeAspectDesigner.HideSolution((101149)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35351))] = (PaneScopeAspectDesigner.HideSolution((101153)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35364))] = (PaneScopeAspectDesigner.HideSolution((101157)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35641))] = (PaneScopeAspectDesigner.HideSolution((101161)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35571))] = (PaneScopeAspectDesigner.HideSolution((101165)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36665))] = (PaneScopeAspectDesigner.HideSolution((101169)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35272))] = (PaneScopeAspectDesigner.HideSolution((101173)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35873))] = (PaneScopeAspectDesigner.HideSolution((101177)));
            // This is the third use of 35431. Reordering, deleting or inserting any of these seven
            // statements changes which HideSolution value the key ends with, because only the last
            // one in source order counts.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35431))] = (PaneScopeAspectDesigner.HideSolution((101181)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36778))] = (PaneScopeAspectDesigner.HideSolution((101185)));
            // The fourth and fifth uses of 35431 come back to back. The value written here,
            // HideSolution(101189), is overwritten at once by the next statement and cannot be
            // seen after the method returns. HideSolution is still called for it.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35431))] = (PaneScopeAspectDesigner.HideSolution((101189)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35431))] = (PaneScopeAspectDesigner.HideSolution((101193)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34928))] = (PaneScopeAspectDesigner.HideSolution((101197)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34442))] = (PaneScopeAspectDesigner.HideSolution((101201)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35220))] = (PaneScopeAspectDesigner.HideSolution((101205)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35498))] = (PaneScopeAspectDesigner.HideSolution((101209)));
            // This is the sixth use of 35431. Its HideSolution(101213) is again only temporary,
            // because one more statement with the same key argument follows a little further down.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35431))] = (PaneScopeAspectDesigner.HideSolution((101213)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35338))] = (PaneScopeAspectDesigner.HideSolution((101217)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35806))] = (PaneScopeAspectDesigner.HideSolution((101221)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35662))] = (PaneScopeAspectDesigner.HideSolution((101225)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36026))] = (PaneScopeAspectDesigner.HideSolution((101229)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37130))] = (PaneScopeAspectDesigner.HideSolution((101233)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35299))] = (PaneScopeAspectDesigner.HideSolution((101237)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35951))] = (PaneScopeAspectDesigner.HideSolution((101241)));
            // This is the last use of 35431, so the key ends with HideSolution(101245), since n =
            // 125 gives 100745 + 4 × 125 = 101245. Suppose equal arguments give equal strings.
            // Then the six earlier 35431 statements and the earlier 34540 statement only overwrite
            // existing keys, and the 223 assignments leave at most 223 − 6 − 1 = 216 entries.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35431))] = (PaneScopeAspectDesigner.HideSolution((101245)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37243))] = (PaneScopeAspectDesigner.HideSolution((101249)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36759))] = (PaneScopeAspectDesigner.HideSolution((101253)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35081))] = (PaneScopeAspectDesigner.HideSolution((101257)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35102))] = (PaneScopeAspectDesigner.HideSolution((101261)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35111))] = (PaneScopeAspectDesigner.HideSolution((101265)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35180))] = (PaneScopeAspectDesigner.HideSolution((101269)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35145))] = (PaneScopeAspectDesigner.HideSolution((101273)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36131))] = (PaneScopeAspectDesigner.HideSolution((101277)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35165))] = (PaneScopeAspectDesigner.HideSolution((101281)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35716))] = (PaneScopeAspectDesigner.HideSolution((101285)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36307))] = (PaneScopeAspectDesigner.HideSolution((101289)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35824))] = (PaneScopeAspectDesigner.HideSolution((101293)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35245))] = (PaneScopeAspectDesigner.HideSolution((101297)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36000))] = (PaneScopeAspectDesigner.HideSolution((101301)));
            // This is the second use of BuildDomain(34540). Here n = 140, so the value is
            // HideSolution(100745 + 560) = HideSolution(101305). It replaces the value stored for
            // that key near the top of the method.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((34540))] = (PaneScopeAspectDesigner.HideSolution((101305)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36224))] = (PaneScopeAspectDesigner.HideSolution((101309)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35673))] = (PaneScopeAspectDesigner.HideSolution((101313)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36150))] = (PaneScopeAspectDesigner.HideSolution((101317)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36067))] = (PaneScopeAspectDesigner.HideSolution((101321)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36201))] = (PaneScopeAspectDesigner.HideSolution((101325)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36280))] = (PaneScopeAspectDesigner.HideSolution((101329)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35630))] = (PaneScopeAspectDesigner.HideSolution((101333)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36021))] = (PaneScopeAspectDesigner.HideSolution((101337)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35412))] = (PaneScopeAspectDesigner.HideSolution((101341)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35383))] = (PaneScopeAspectDesigner.HideSolution((101345)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35742))] = (PaneScopeAspectDesigner.HideSolution((101349)));
            // Switching these statements to Dictionary.Add would change behaviour. Add throws
            // ArgumentException on an existing key, so the repeated 35431 and 34540 statements
            // would end the method early and leave the partly filled map in the field.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35977))] = (PaneScopeAspectDesigner.HideSolution((101353)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35878))] = (PaneScopeAspectDesigner.HideSolution((101357)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35525))] = (PaneScopeAspectDesigner.HideSolution((101361)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36097))] = (PaneScopeAspectDesigner.HideSolution((101365)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36052))] = (PaneScopeAspectDesigner.HideSolution((101369)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36174))] = (PaneScopeAspectDesigner.HideSolution((101373)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35594))] = (PaneScopeAspectDesigner.HideSolution((101377)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36381))] = (PaneScopeAspectDesigner.HideSolution((101381)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36326))] = (PaneScopeAspectDesigner.HideSolution((101385)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36339))] = (PaneScopeAspectDesigner.HideSolution((101389)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36405))] = (PaneScopeAspectDesigner.HideSolution((101393)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36362))] = (PaneScopeAspectDesigner.HideSolution((101397)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36394))] = (PaneScopeAspectDesigner.HideSolution((101401)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35819))] = (PaneScopeAspectDesigner.HideSolution((101405)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36418))] = (PaneScopeAspectDesigner.HideSolution((101409)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36490))] = (PaneScopeAspectDesigner.HideSolution((101413)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36435))] = (PaneScopeAspectDesigner.HideSolution((101417)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36448))] = (PaneScopeAspectDesigner.HideSolution((101421)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36471))] = (PaneScopeAspectDesigner.HideSolution((101425)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36558))] = (PaneScopeAspectDesigner.HideSolution((101429)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36503))] = (PaneScopeAspectDesigner.HideSolution((101433)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36516))] = (PaneScopeAspectDesigner.HideSolution((101437)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36539))] = (PaneScopeAspectDesigner.HideSolution((101441)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36045))] = (PaneScopeAspectDesigner.HideSolution((101445)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36571))] = (PaneScopeAspectDesigner.HideSolution((101449)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36639))] = (PaneScopeAspectDesigner.HideSolution((101453)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36584))] = (PaneScopeAspectDesigner.HideSolution((101457)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36597))] = (PaneScopeAspectDesigner.HideSolution((101461)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36652))] = (PaneScopeAspectDesigner.HideSolution((101465)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36620))] = (PaneScopeAspectDesigner.HideSolution((101469)));
            // HideSolution is called for every statement, including those whose result is later
            // overwritten. So BuildDomain and HideSolution each run 223 times on every call to
            // PrintLine, and any side effects they have happen that many times.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36263))] = (PaneScopeAspectDesigner.HideSolution((101473)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35860))] = (PaneScopeAspectDesigner.HideSolution((101477)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36733))] = (PaneScopeAspectDesigner.HideSolution((101481)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36678))] = (PaneScopeAspectDesigner.HideSolution((101485)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36691))] = (PaneScopeAspectDesigner.HideSolution((101489)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36714))] = (PaneScopeAspectDesigner.HideSolution((101493)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36746))] = (PaneScopeAspectDesigner.HideSolution((101497)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36086))] = (PaneScopeAspectDesigner.HideSolution((101501)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35956))] = (PaneScopeAspectDesigner.HideSolution((101505)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36846))] = (PaneScopeAspectDesigner.HideSolution((101509)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36791))] = (PaneScopeAspectDesigner.HideSolution((101513)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36804))] = (PaneScopeAspectDesigner.HideSolution((101517)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36870))] = (PaneScopeAspectDesigner.HideSolution((101521)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36827))] = (PaneScopeAspectDesigner.HideSolution((101525)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36859))] = (PaneScopeAspectDesigner.HideSolution((101529)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35903))] = (PaneScopeAspectDesigner.HideSolution((101533)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36883))] = (PaneScopeAspectDesigner.HideSolution((101537)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36955))] = (PaneScopeAspectDesigner.HideSolution((101541)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36900))] = (PaneScopeAspectDesigner.HideSolution((101545)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36913))] = (PaneScopeAspectDesigner.HideSolution((101549)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36936))] = (PaneScopeAspectDesigner.HideSolution((101553)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37023))] = (PaneScopeAspectDesigner.HideSolution((101557)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36968))] = (PaneScopeAspectDesigner.HideSolution((101561)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36981))] = (PaneScopeAspectDesigner.HideSolution((101565)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37004))] = (PaneScopeAspectDesigner.HideSolution((101569)));
            // Lookups against the finished map need exactly the string BuildDomain produced. With
            // the ordinal comparer, a string that differs only in letter case will not match.
            // Reading a missing key through the indexer throws KeyNotFoundException, while
            // TryGetValue returns false.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36256))] = (PaneScopeAspectDesigner.HideSolution((101573)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37036))] = (PaneScopeAspectDesigner.HideSolution((101577)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37104))] = (PaneScopeAspectDesigner.HideSolution((101581)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37049))] = (PaneScopeAspectDesigner.HideSolution((101585)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37062))] = (PaneScopeAspectDesigner.HideSolution((101589)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37117))] = (PaneScopeAspectDesigner.HideSolution((101593)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37085))] = (PaneScopeAspectDesigner.HideSolution((101597)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36118))] = (PaneScopeAspectDesigner.HideSolution((101601)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((35938))] = (PaneScopeAspectDesigner.HideSolution((101605)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37198))] = (PaneScopeAspectDesigner.HideSolution((101609)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37143))] = (PaneScopeAspectDesigner.HideSolution((101613)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37156))] = (PaneScopeAspectDesigner.HideSolution((101617)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37179))] = (PaneScopeAspectDesigner.HideSolution((101621)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37211))] = (PaneScopeAspectDesigner.HideSolution((101625)));
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((36163))] = (PaneScopeAspectDesigner.HideSolution((101629)));
            // This is the final statement: n = 222, so its value argument is 100745 + 4 × 222 =
            // 101633. Once it completes, nodePosition holds the finished map. The method does no
            // further check, sort or conversion to a read-only collection, so the dictionary stays
            // mutable through the field afterwards.
            nodePosition[ImageOptionsAspectDesigner.BuildDomain((37224))] = (PaneScopeAspectDesigner.HideSolution((101633)));
        }
    }
}
