/*
 * Builds a lookup from strings to integers and publishes it through the static member
 * currentManager of FunctionScope. DeployAction replaces whatever currentManager held with a new,
 * empty Dictionary<string, int> and then runs 223 indexer assignments in a fixed order. Each key
 * comes from ImageOptionsAspectDesigner.BuildDomain and each value from
 * PaneScopeAspectDesigner.HideSolution, both called with integer literals, so the table's content
 * depends entirely on those two helpers. The indexer overwrites instead of throwing, so a repeated
 * key keeps only its last value and the order of the statements is part of the result. Code that
 * reads currentManager should run after DeployAction returns.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal partial class FunctionScope : ReferenceCollection
    {
        #region Methods
/// <summary>
/// DeployAction takes no input and returns nothing; its whole effect is the dictionary it leaves in
/// currentManager. Every statement makes two helper calls and one indexer set, all with literal
/// arguments, so each run asks the helpers for the same arguments in the same order. Calling it
/// again rebuilds the table from scratch instead of merging, so anything added to the old
/// dictionary in the meantime is no longer reachable through currentManager.
/// </summary>
private static void DeployAction()
{
    // The field points at the fresh, empty dictionary before any entry is written. Anyone still
    // holding the previous dictionary keeps that object unchanged, while reads through
    // currentManager see this one fill up one statement at a time. The dictionary uses default
    // string equality, which is ordinal and case-sensitive, so keys that differ only in letter
    // case stay separate entries.
    currentManager = new System.Collections.Generic.Dictionary<string, int>();
    // In each statement C# evaluates the key call, then the value call, then performs the set, so
    // BuildDomain runs before HideSolution on every line. A null key makes the indexer throw
    // ArgumentNullException. That exception, or one from either helper, stops the fill, and
    // currentManager keeps exactly the entries from the statements that completed before it.
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34333))] = PaneScopeAspectDesigner.HideSolution((99853));
    // The HideSolution arguments rise by 4 from one statement to the next, from 99853 at the start
    // to 100741 at the end. Since 99853 + 4 × 222 = 100741, there are 223 statements and no gap in
    // that sequence. The key arguments follow no such step, so the two numbers on a line are
    // paired only by their position.
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34344))] = PaneScopeAspectDesigner.HideSolution((99857));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34357))] = PaneScopeAspectDesigner.HideSolution((99861));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34374))] = PaneScopeAspectDesigner.HideSolution((99865));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34395))] = PaneScopeAspectDesigner.HideSolution((99869));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34408))] = PaneScopeAspectDesigner.HideSolution((99873));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34423))] = PaneScopeAspectDesigner.HideSolution((99877));
    // 35197 sits out of order between 34423 and 34463. Placement matters only when two statements
    // yield the same key. Otherwise each pair lands in the dictionary wherever its line is, and
    // lookups by key do not depend on the order of the statements.
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35197))] = PaneScopeAspectDesigner.HideSolution((99881));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34463))] = PaneScopeAspectDesigner.HideSolution((99885));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34482))] = PaneScopeAspectDesigner.HideSolution((99889));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34503))] = PaneScopeAspectDesigner.HideSolution((99893));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34520))] = PaneScopeAspectDesigner.HideSolution((99897));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34529))] = PaneScopeAspectDesigner.HideSolution((99901));
    // The key argument 34540 is used again further down, paired with HideSolution(100413). If
    // BuildDomain returns the same string for the same argument, the value stored here from
    // HideSolution(99905) lasts only until that later statement replaces it. The indexer
    // overwrites, whereas Add would throw on the duplicate.
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34540))] = PaneScopeAspectDesigner.HideSolution((99905));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34553))] = PaneScopeAspectDesigner.HideSolution((99909));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34566))] = PaneScopeAspectDesigner.HideSolution((99913));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34577))] = PaneScopeAspectDesigner.HideSolution((99917));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34586))] = PaneScopeAspectDesigner.HideSolution((99921));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34593))] = PaneScopeAspectDesigner.HideSolution((99925));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34600))] = PaneScopeAspectDesigner.HideSolution((99929));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34611))] = PaneScopeAspectDesigner.HideSolution((99933));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34620))] = PaneScopeAspectDesigner.HideSolution((99937));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34629))] = PaneScopeAspectDesigner.HideSolution((99941));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34636))] = PaneScopeAspectDesigner.HideSolution((99945));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34647))] = PaneScopeAspectDesigner.HideSolution((99949));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34658))] = PaneScopeAspectDesigner.HideSolution((99953));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34667))] = PaneScopeAspectDesigner.HideSolution((99957));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34678))] = PaneScopeAspectDesigner.HideSolution((99961));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34697))] = PaneScopeAspectDesigner.HideSolution((99965));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34706))] = PaneScopeAspectDesigner.HideSolution((99969));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34717))] = PaneScopeAspectDesigner.HideSolution((99973));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34732))] = PaneScopeAspectDesigner.HideSolution((99977));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34749))] = PaneScopeAspectDesigner.HideSolution((99981));
    // 1308 and 13887 are far below the surrounding key arguments, as are 1311, 1314, 19541, 21645,
    // 21469, 33076 and 33474 further on. To the dictionary they are ordinary keys. The only thing
    // that matters for the result is whether the strings they yield collide with other keys.
    currentManager[ImageOptionsAspectDesigner.BuildDomain((1308))] = PaneScopeAspectDesigner.HideSolution((99985));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((13887))] = PaneScopeAspectDesigner.HideSolution((99989));
    // From 34754 up to about 35013 the key arguments mostly rise by 3 per statement. The low
    // values noted above break the run, as do a few larger jumps such as 34817 to 34840. The value
    // arguments keep their step of 4 throughout, so assume no arithmetic link between a key
    // argument and its value argument.
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34754))] = PaneScopeAspectDesigner.HideSolution((99993));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34757))] = PaneScopeAspectDesigner.HideSolution((99997));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34760))] = PaneScopeAspectDesigner.HideSolution((100001));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((19541))] = PaneScopeAspectDesigner.HideSolution((100005));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34763))] = PaneScopeAspectDesigner.HideSolution((100009));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34766))] = PaneScopeAspectDesigner.HideSolution((100013));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34769))] = PaneScopeAspectDesigner.HideSolution((100017));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34772))] = PaneScopeAspectDesigner.HideSolution((100021));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34775))] = PaneScopeAspectDesigner.HideSolution((100025));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34778))] = PaneScopeAspectDesigner.HideSolution((100029));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34781))] = PaneScopeAspectDesigner.HideSolution((100033));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34784))] = PaneScopeAspectDesigner.HideSolution((100037));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34787))] = PaneScopeAspectDesigner.HideSolution((100041));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34790))] = PaneScopeAspectDesigner.HideSolution((100045));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34793))] = PaneScopeAspectDesigner.HideSolution((100049));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34796))] = PaneScopeAspectDesigner.HideSolution((100053));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34799))] = PaneScopeAspectDesigner.HideSolution((100057));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34802))] = PaneScopeAspectDesigner.HideSolution((100061));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((21645))] = PaneScopeAspectDesigner.HideSolution((100065));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34805))] = PaneScopeAspectDesigner.HideSolution((100069));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34808))] = PaneScopeAspectDesigner.HideSolution((100073));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((1311))] = PaneScopeAspectDesigner.HideSolution((100077));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34811))] = PaneScopeAspectDesigner.HideSolution((100081));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34814))] = PaneScopeAspectDesigner.HideSolution((100085));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34817))] = PaneScopeAspectDesigner.HideSolution((100089));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34840))] = PaneScopeAspectDesigner.HideSolution((100093));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34859))] = PaneScopeAspectDesigner.HideSolution((100097));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34884))] = PaneScopeAspectDesigner.HideSolution((100101));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34907))] = PaneScopeAspectDesigner.HideSolution((100105));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35619))] = PaneScopeAspectDesigner.HideSolution((100109));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34947))] = PaneScopeAspectDesigner.HideSolution((100113));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34950))] = PaneScopeAspectDesigner.HideSolution((100117));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34953))] = PaneScopeAspectDesigner.HideSolution((100121));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((33076))] = PaneScopeAspectDesigner.HideSolution((100125));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34956))] = PaneScopeAspectDesigner.HideSolution((100129));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((21469))] = PaneScopeAspectDesigner.HideSolution((100133));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((33474))] = PaneScopeAspectDesigner.HideSolution((100137));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34959))] = PaneScopeAspectDesigner.HideSolution((100141));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34962))] = PaneScopeAspectDesigner.HideSolution((100145));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34965))] = PaneScopeAspectDesigner.HideSolution((100149));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34968))] = PaneScopeAspectDesigner.HideSolution((100153));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34971))] = PaneScopeAspectDesigner.HideSolution((100157));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34974))] = PaneScopeAspectDesigner.HideSolution((100161));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34977))] = PaneScopeAspectDesigner.HideSolution((100165));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34980))] = PaneScopeAspectDesigner.HideSolution((100169));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34983))] = PaneScopeAspectDesigner.HideSolution((100173));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34986))] = PaneScopeAspectDesigner.HideSolution((100177));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34989))] = PaneScopeAspectDesigner.HideSolution((100181));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34992))] = PaneScopeAspectDesigner.HideSolution((100185));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34995))] = PaneScopeAspectDesigner.HideSolution((100189));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34998))] = PaneScopeAspectDesigner.HideSolution((100193));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35001))] = PaneScopeAspectDesigner.HideSolution((100197));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35004))] = PaneScopeAspectDesigner.HideSolution((100201));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((1314))] = PaneScopeAspectDesigner.HideSolution((100205));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35007))] = PaneScopeAspectDesigner.HideSolution((100209));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35010))] = PaneScopeAspectDesigner.HideSolution((100213));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35013))] = PaneScopeAspectDesigner.HideSolution((100217));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35032))] = PaneScopeAspectDesigner.HideSolution((100221));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35039))] = PaneScopeAspectDesigner.HideSolution((100225));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35060))] = PaneScopeAspectDesigner.HideSolution((100229));
    // 35431 appears here for the first time, paired with HideSolution(100233). The same key
    // argument returns six more times below, and each time the indexer replaces the stored value
    // instead of adding a new entry.
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35431))] = PaneScopeAspectDesigner.HideSolution((100233));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((41391))] = PaneScopeAspectDesigner.HideSolution((100237));
    // Second use of 35431: HideSolution(100241) replaces the value from HideSolution(100233) set
    // two statements earlier. Nothing reads the dictionary in between, so the earlier value is
    // never visible through this method.
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35431))] = PaneScopeAspectDesigner.HideSolution((100241));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35444))] = PaneScopeAspectDesigner.HideSolution((100245));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35152))] = PaneScopeAspectDesigner.HideSolution((100249));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35473))] = PaneScopeAspectDesigner.HideSolution((100253));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35554))] = PaneScopeAspectDesigner.HideSolution((100257));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35351))] = PaneScopeAspectDesigner.HideSolution((100261));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35364))] = PaneScopeAspectDesigner.HideSolution((100265));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35641))] = PaneScopeAspectDesigner.HideSolution((100269));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35571))] = PaneScopeAspectDesigner.HideSolution((100273));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36665))] = PaneScopeAspectDesigner.HideSolution((100277));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35272))] = PaneScopeAspectDesigner.HideSolution((100281));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35873))] = PaneScopeAspectDesigner.HideSolution((100285));
    // Third use of 35431, now with HideSolution(100289). The next statements but one repeat it
    // with 100297 and then 100301, each overwriting the one before.
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35431))] = PaneScopeAspectDesigner.HideSolution((100289));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36778))] = PaneScopeAspectDesigner.HideSolution((100293));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35431))] = PaneScopeAspectDesigner.HideSolution((100297));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35431))] = PaneScopeAspectDesigner.HideSolution((100301));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34928))] = PaneScopeAspectDesigner.HideSolution((100305));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34442))] = PaneScopeAspectDesigner.HideSolution((100309));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35220))] = PaneScopeAspectDesigner.HideSolution((100313));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35498))] = PaneScopeAspectDesigner.HideSolution((100317));
    // Sixth use of 35431, with HideSolution(100321), again overwriting the value set a few
    // statements above.
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35431))] = PaneScopeAspectDesigner.HideSolution((100321));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35338))] = PaneScopeAspectDesigner.HideSolution((100325));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35806))] = PaneScopeAspectDesigner.HideSolution((100329));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35662))] = PaneScopeAspectDesigner.HideSolution((100333));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36026))] = PaneScopeAspectDesigner.HideSolution((100337));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37130))] = PaneScopeAspectDesigner.HideSolution((100341));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35299))] = PaneScopeAspectDesigner.HideSolution((100345));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35951))] = PaneScopeAspectDesigner.HideSolution((100349));
    // Last use of 35431. In order, the key from BuildDomain(35431) takes the results of
    // HideSolution for 100233, 100241, 100289, 100297, 100301, 100321 and finally 100353. Only the
    // result for 100353 remains once the method returns. Moving this statement above the others,
    // or removing it, changes which value lookups for that key see.
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35431))] = PaneScopeAspectDesigner.HideSolution((100353));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37243))] = PaneScopeAspectDesigner.HideSolution((100357));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36759))] = PaneScopeAspectDesigner.HideSolution((100361));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35081))] = PaneScopeAspectDesigner.HideSolution((100365));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35102))] = PaneScopeAspectDesigner.HideSolution((100369));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35111))] = PaneScopeAspectDesigner.HideSolution((100373));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35180))] = PaneScopeAspectDesigner.HideSolution((100377));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35145))] = PaneScopeAspectDesigner.HideSolution((100381));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36131))] = PaneScopeAspectDesigner.HideSolution((100385));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35165))] = PaneScopeAspectDesigner.HideSolution((100389));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35716))] = PaneScopeAspectDesigner.HideSolution((100393));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36307))] = PaneScopeAspectDesigner.HideSolution((100397));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35824))] = PaneScopeAspectDesigner.HideSolution((100401));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35245))] = PaneScopeAspectDesigner.HideSolution((100405));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36000))] = PaneScopeAspectDesigner.HideSolution((100409));
    // Second use of 34540: HideSolution(100413) replaces the value from HideSolution(99905) set
    // near the top. With seven uses of 35431 and two of 34540, the 223 statements leave at most
    // 216 entries, assuming equal arguments give equal strings. If distinct arguments ever gave
    // equal strings, the count would drop further and the later statement would win.
    currentManager[ImageOptionsAspectDesigner.BuildDomain((34540))] = PaneScopeAspectDesigner.HideSolution((100413));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36224))] = PaneScopeAspectDesigner.HideSolution((100417));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35673))] = PaneScopeAspectDesigner.HideSolution((100421));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36150))] = PaneScopeAspectDesigner.HideSolution((100425));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36067))] = PaneScopeAspectDesigner.HideSolution((100429));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36201))] = PaneScopeAspectDesigner.HideSolution((100433));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36280))] = PaneScopeAspectDesigner.HideSolution((100437));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35630))] = PaneScopeAspectDesigner.HideSolution((100441));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36021))] = PaneScopeAspectDesigner.HideSolution((100445));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35412))] = PaneScopeAspectDesigner.HideSolution((100449));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35383))] = PaneScopeAspectDesigner.HideSolution((100453));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35742))] = PaneScopeAspectDesigner.HideSolution((100457));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35977))] = PaneScopeAspectDesigner.HideSolution((100461));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35878))] = PaneScopeAspectDesigner.HideSolution((100465));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35525))] = PaneScopeAspectDesigner.HideSolution((100469));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36097))] = PaneScopeAspectDesigner.HideSolution((100473));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36052))] = PaneScopeAspectDesigner.HideSolution((100477));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36174))] = PaneScopeAspectDesigner.HideSolution((100481));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35594))] = PaneScopeAspectDesigner.HideSolution((100485));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36381))] = PaneScopeAspectDesigner.HideSolution((100489));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36326))] = PaneScopeAspectDesigner.HideSolution((100493));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36339))] = PaneScopeAspectDesigner.HideSolution((100497));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36405))] = PaneScopeAspectDesigner.HideSolution((100501));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36362))] = PaneScopeAspectDesigner.HideSolution((100505));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36394))] = PaneScopeAspectDesigner.HideSolution((100509));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35819))] = PaneScopeAspectDesigner.HideSolution((100513));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36418))] = PaneScopeAspectDesigner.HideSolution((100517));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36490))] = PaneScopeAspectDesigner.HideSolution((100521));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36435))] = PaneScopeAspectDesigner.HideSolution((100525));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36448))] = PaneScopeAspectDesigner.HideSolution((100529));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36471))] = PaneScopeAspectDesigner.HideSolution((100533));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36558))] = PaneScopeAspectDesigner.HideSolution((100537));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36503))] = PaneScopeAspectDesigner.HideSolution((100541));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36516))] = PaneScopeAspectDesigner.HideSolution((100545));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36539))] = PaneScopeAspectDesigner.HideSolution((100549));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36045))] = PaneScopeAspectDesigner.HideSolution((100553));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36571))] = PaneScopeAspectDesigner.HideSolution((100557));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36639))] = PaneScopeAspectDesigner.HideSolution((100561));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36584))] = PaneScopeAspectDesigner.HideSolution((100565));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36597))] = PaneScopeAspectDesigner.HideSolution((100569));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36652))] = PaneScopeAspectDesigner.HideSolution((100573));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36620))] = PaneScopeAspectDesigner.HideSolution((100577));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36263))] = PaneScopeAspectDesigner.HideSolution((100581));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35860))] = PaneScopeAspectDesigner.HideSolution((100585));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36733))] = PaneScopeAspectDesigner.HideSolution((100589));
    // Every run of DeployAction calls BuildDomain and HideSolution 223 times each, in this fixed
    // sequence. Any cost or side effect in those helpers repeats on every rebuild. Their results
    // are stored as computed at that moment and are not looked up again later.
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36678))] = PaneScopeAspectDesigner.HideSolution((100593));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36691))] = PaneScopeAspectDesigner.HideSolution((100597));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36714))] = PaneScopeAspectDesigner.HideSolution((100601));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36746))] = PaneScopeAspectDesigner.HideSolution((100605));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36086))] = PaneScopeAspectDesigner.HideSolution((100609));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35956))] = PaneScopeAspectDesigner.HideSolution((100613));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36846))] = PaneScopeAspectDesigner.HideSolution((100617));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36791))] = PaneScopeAspectDesigner.HideSolution((100621));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36804))] = PaneScopeAspectDesigner.HideSolution((100625));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36870))] = PaneScopeAspectDesigner.HideSolution((100629));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36827))] = PaneScopeAspectDesigner.HideSolution((100633));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36859))] = PaneScopeAspectDesigner.HideSolution((100637));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35903))] = PaneScopeAspectDesigner.HideSolution((100641));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36883))] = PaneScopeAspectDesigner.HideSolution((100645));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36955))] = PaneScopeAspectDesigner.HideSolution((100649));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36900))] = PaneScopeAspectDesigner.HideSolution((100653));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36913))] = PaneScopeAspectDesigner.HideSolution((100657));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36936))] = PaneScopeAspectDesigner.HideSolution((100661));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37023))] = PaneScopeAspectDesigner.HideSolution((100665));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36968))] = PaneScopeAspectDesigner.HideSolution((100669));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36981))] = PaneScopeAspectDesigner.HideSolution((100673));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37004))] = PaneScopeAspectDesigner.HideSolution((100677));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36256))] = PaneScopeAspectDesigner.HideSolution((100681));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37036))] = PaneScopeAspectDesigner.HideSolution((100685));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37104))] = PaneScopeAspectDesigner.HideSolution((100689));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37049))] = PaneScopeAspectDesigner.HideSolution((100693));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37062))] = PaneScopeAspectDesigner.HideSolution((100697));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37117))] = PaneScopeAspectDesigner.HideSolution((100701));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37085))] = PaneScopeAspectDesigner.HideSolution((100705));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36118))] = PaneScopeAspectDesigner.HideSolution((100709));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((35938))] = PaneScopeAspectDesigner.HideSolution((100713));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37198))] = PaneScopeAspectDesigner.HideSolution((100717));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37143))] = PaneScopeAspectDesigner.HideSolution((100721));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37156))] = PaneScopeAspectDesigner.HideSolution((100725));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37179))] = PaneScopeAspectDesigner.HideSolution((100729));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37211))] = PaneScopeAspectDesigner.HideSolution((100733));
    currentManager[ImageOptionsAspectDesigner.BuildDomain((36163))] = PaneScopeAspectDesigner.HideSolution((100737));
    // Final statement, with HideSolution(100741) closing the step-of-4 sequence. The method then
    // returns without checking the count or any key. A later lookup through the indexer for a key
    // not produced here throws KeyNotFoundException, while TryGetValue returns false for it.
    currentManager[ImageOptionsAspectDesigner.BuildDomain((37224))] = PaneScopeAspectDesigner.HideSolution((100741));
}
#endregion
    }
}
