/*
 * Builds a lookup from strings to integers and stores it in PageTable's static member nextVersion.
 * The one method, InsertReference, creates a new Dictionary<string, int> and fills it with 224
 * indexer assignments. Each assignment pairs the string that
 * IconConverterContextEditor.NavigateXmlFile returns for one number with the integer that
 * PaneManagerContextEditor.SaveLine returns for another. The value-side arguments rise by four on
 * each line, from 93830 to 94722, while the key-side arguments are not sorted. The indexer
 * replaces an existing entry rather than rejecting it, so a key produced more than once keeps the
 * value from its last line, and line order matters wherever keys repeat.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal partial class PageTable : IconToken
    {
        /// <summary>
        /// InsertReference has no access modifier, so it is private and can only be called from
        /// PageTable's own code, in any of its partial files. Being static, it touches no instance
        /// state. Each call drops the map nextVersion held before and rebuilds the whole table,
        /// calling NavigateXmlFile and SaveLine 224 times each. Code that kept a reference to the
        /// previous dictionary still holds that old object, and this method does not change it
        /// again.
        /// </summary>
        static void InsertReference()
        {
            // The new dictionary goes into nextVersion before any entry is added, so the field
            // already points at the map while it is being filled. If a later line throws,
            // nextVersion is left with only the entries added before that line. One such case: a
            // null key, which Dictionary rejects with ArgumentNullException. No comparer is
            // passed, so the default string equality applies, which is ordinal and case-sensitive,
            // and keys differing only in case are separate entries.
            nextVersion = new Dictionary<string, int>();
            // C# evaluates the receiver and index of an indexer assignment before the right-hand
            // side, so on every line NavigateXmlFile runs before SaveLine, and each line completes
            // before the next starts. This first entry uses value argument 93830. The line k
            // positions after it uses 93830 + 4 × k, so the value argument always follows
            // position, whatever key argument sits beside it.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34646)] = PaneManagerContextEditor.SaveLine(93830);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34657)] = PaneManagerContextEditor.SaveLine(93834);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34670)] = PaneManagerContextEditor.SaveLine(93838);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34687)] = PaneManagerContextEditor.SaveLine(93842);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34708)] = PaneManagerContextEditor.SaveLine(93846);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34721)] = PaneManagerContextEditor.SaveLine(93850);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34736)] = PaneManagerContextEditor.SaveLine(93854);
            // Key argument 35507 breaks the rising run of its neighbours, 34736 before it and
            // 34776 after. Nothing here relies on key order; what matters for any key is only
            // which line writes it last.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35507)] = PaneManagerContextEditor.SaveLine(93858);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34776)] = PaneManagerContextEditor.SaveLine(93862);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34795)] = PaneManagerContextEditor.SaveLine(93866);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34816)] = PaneManagerContextEditor.SaveLine(93870);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34833)] = PaneManagerContextEditor.SaveLine(93874);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34842)] = PaneManagerContextEditor.SaveLine(93878);
            // First of two uses of key argument 34853; here it is paired with SaveLine(93882),
            // which is k = 13, 93830 + 52. The second use comes later with SaveLine(94390). If
            // NavigateXmlFile returns the same string both times, the later value replaces this
            // one.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(93882);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34866)] = PaneManagerContextEditor.SaveLine(93886);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34879)] = PaneManagerContextEditor.SaveLine(93890);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34890)] = PaneManagerContextEditor.SaveLine(93894);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34899)] = PaneManagerContextEditor.SaveLine(93898);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34906)] = PaneManagerContextEditor.SaveLine(93902);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34913)] = PaneManagerContextEditor.SaveLine(93906);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34924)] = PaneManagerContextEditor.SaveLine(93910);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34933)] = PaneManagerContextEditor.SaveLine(93914);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34942)] = PaneManagerContextEditor.SaveLine(93918);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34949)] = PaneManagerContextEditor.SaveLine(93922);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34960)] = PaneManagerContextEditor.SaveLine(93926);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34971)] = PaneManagerContextEditor.SaveLine(93930);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34980)] = PaneManagerContextEditor.SaveLine(93934);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34991)] = PaneManagerContextEditor.SaveLine(93938);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35010)] = PaneManagerContextEditor.SaveLine(93942);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35019)] = PaneManagerContextEditor.SaveLine(93946);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35030)] = PaneManagerContextEditor.SaveLine(93950);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35045)] = PaneManagerContextEditor.SaveLine(93954);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35062)] = PaneManagerContextEditor.SaveLine(93958);
            // Checking the step rule: this is the thirty-fourth assignment, k = 33, so the value
            // argument is 93830 + 4 × 33 = 93962, as written. The key argument 1308 is far below
            // the 34646 to 37553 span that most key arguments fall in, but the dictionary handles
            // the resulting string like any other.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(1308)] = PaneManagerContextEditor.SaveLine(93962);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(13887)] = PaneManagerContextEditor.SaveLine(93966);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35067)] = PaneManagerContextEditor.SaveLine(93970);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35070)] = PaneManagerContextEditor.SaveLine(93974);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35073)] = PaneManagerContextEditor.SaveLine(93978);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(19568)] = PaneManagerContextEditor.SaveLine(93982);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35076)] = PaneManagerContextEditor.SaveLine(93986);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35079)] = PaneManagerContextEditor.SaveLine(93990);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35082)] = PaneManagerContextEditor.SaveLine(93994);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35085)] = PaneManagerContextEditor.SaveLine(93998);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35088)] = PaneManagerContextEditor.SaveLine(94002);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35091)] = PaneManagerContextEditor.SaveLine(94006);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35094)] = PaneManagerContextEditor.SaveLine(94010);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35097)] = PaneManagerContextEditor.SaveLine(94014);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35100)] = PaneManagerContextEditor.SaveLine(94018);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35103)] = PaneManagerContextEditor.SaveLine(94022);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35106)] = PaneManagerContextEditor.SaveLine(94026);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35109)] = PaneManagerContextEditor.SaveLine(94030);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35112)] = PaneManagerContextEditor.SaveLine(94034);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35115)] = PaneManagerContextEditor.SaveLine(94038);
            // The dictionary enforces uniqueness only on keys. If SaveLine returns equal integers
            // for different arguments, the entries simply hold equal values, and the map's size is
            // unchanged.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(21961)] = PaneManagerContextEditor.SaveLine(94042);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35118)] = PaneManagerContextEditor.SaveLine(94046);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35121)] = PaneManagerContextEditor.SaveLine(94050);
            // Key argument 1311 is three above the 1308 used earlier, and 1314 follows later in
            // the same pattern. Only the returned strings matter to the map. If two different
            // arguments produced equal strings, the later line would replace the earlier entry,
            // just as an exact repeat does.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(1311)] = PaneManagerContextEditor.SaveLine(94054);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35124)] = PaneManagerContextEditor.SaveLine(94058);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35127)] = PaneManagerContextEditor.SaveLine(94062);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35130)] = PaneManagerContextEditor.SaveLine(94066);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35153)] = PaneManagerContextEditor.SaveLine(94070);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35172)] = PaneManagerContextEditor.SaveLine(94074);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35197)] = PaneManagerContextEditor.SaveLine(94078);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35220)] = PaneManagerContextEditor.SaveLine(94082);
            // 35929 again sits out of sequence with its neighbours. As everywhere, position
            // decides only the value argument (k = 64, 93830 + 256 = 94086) and, for repeated
            // keys, which write survives.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35929)] = PaneManagerContextEditor.SaveLine(94086);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35260)] = PaneManagerContextEditor.SaveLine(94090);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35263)] = PaneManagerContextEditor.SaveLine(94094);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35266)] = PaneManagerContextEditor.SaveLine(94098);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(33389)] = PaneManagerContextEditor.SaveLine(94102);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35269)] = PaneManagerContextEditor.SaveLine(94106);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(21785)] = PaneManagerContextEditor.SaveLine(94110);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(33787)] = PaneManagerContextEditor.SaveLine(94114);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35272)] = PaneManagerContextEditor.SaveLine(94118);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35275)] = PaneManagerContextEditor.SaveLine(94122);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35278)] = PaneManagerContextEditor.SaveLine(94126);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35281)] = PaneManagerContextEditor.SaveLine(94130);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35284)] = PaneManagerContextEditor.SaveLine(94134);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35287)] = PaneManagerContextEditor.SaveLine(94138);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35290)] = PaneManagerContextEditor.SaveLine(94142);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(21320)] = PaneManagerContextEditor.SaveLine(94146);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35293)] = PaneManagerContextEditor.SaveLine(94150);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35296)] = PaneManagerContextEditor.SaveLine(94154);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35299)] = PaneManagerContextEditor.SaveLine(94158);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35302)] = PaneManagerContextEditor.SaveLine(94162);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35305)] = PaneManagerContextEditor.SaveLine(94166);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35308)] = PaneManagerContextEditor.SaveLine(94170);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35311)] = PaneManagerContextEditor.SaveLine(94174);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35314)] = PaneManagerContextEditor.SaveLine(94178);
            // 1314 completes the trio of small, evenly spaced key arguments. Each is used once, so
            // its entry keeps this line's SaveLine(94182) unless another argument yields the same
            // string.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(1314)] = PaneManagerContextEditor.SaveLine(94182);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35317)] = PaneManagerContextEditor.SaveLine(94186);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35320)] = PaneManagerContextEditor.SaveLine(94190);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35323)] = PaneManagerContextEditor.SaveLine(94194);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35342)] = PaneManagerContextEditor.SaveLine(94198);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35349)] = PaneManagerContextEditor.SaveLine(94202);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35370)] = PaneManagerContextEditor.SaveLine(94206);
            // First of seven lines using key argument 35741, here with value argument 94210.
            // Dictionary.Add would throw ArgumentException on a second insert of the same key, but
            // the indexer overwrites instead. So all seven lines run, and if NavigateXmlFile
            // returns the same string each time, only the last write counts.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(94210);
            // 41701 is the largest key argument in the method and appears once. Its entry
            // therefore keeps SaveLine(94214), unless some other argument maps to the same string.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(41701)] = PaneManagerContextEditor.SaveLine(94214);
            // Second use of 35741. If the key string repeats, SaveLine(94218) replaces the value
            // from SaveLine(94210), so the earlier SaveLine result stays in the map only briefly,
            // though the call still runs.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(94218);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35754)] = PaneManagerContextEditor.SaveLine(94222);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35462)] = PaneManagerContextEditor.SaveLine(94226);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35783)] = PaneManagerContextEditor.SaveLine(94230);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35864)] = PaneManagerContextEditor.SaveLine(94234);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35661)] = PaneManagerContextEditor.SaveLine(94238);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35674)] = PaneManagerContextEditor.SaveLine(94242);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35951)] = PaneManagerContextEditor.SaveLine(94246);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35881)] = PaneManagerContextEditor.SaveLine(94250);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36975)] = PaneManagerContextEditor.SaveLine(94254);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35582)] = PaneManagerContextEditor.SaveLine(94258);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36183)] = PaneManagerContextEditor.SaveLine(94262);
            // Third use of 35741: k = 109, giving 93830 + 436 = 94266 as the value argument, which
            // again replaces whatever the key held.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(94266);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37088)] = PaneManagerContextEditor.SaveLine(94270);
            // Fourth and fifth uses of 35741 run back to back. SaveLine(94274) is stored and at
            // once replaced by SaveLine(94278), so under a repeatable key only the second
            // survives, while both calls still happen in order.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(94274);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(94278);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35241)] = PaneManagerContextEditor.SaveLine(94282);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34755)] = PaneManagerContextEditor.SaveLine(94286);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35530)] = PaneManagerContextEditor.SaveLine(94290);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35808)] = PaneManagerContextEditor.SaveLine(94294);
            // Sixth use of 35741, with value argument 94298 (k = 117, 93830 + 468). It is
            // overwritten once more further down.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(94298);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35648)] = PaneManagerContextEditor.SaveLine(94302);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36116)] = PaneManagerContextEditor.SaveLine(94306);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35972)] = PaneManagerContextEditor.SaveLine(94310);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36336)] = PaneManagerContextEditor.SaveLine(94314);
            // 37440 is near the top of the main key span; like every other key it is placed only
            // by hashing its string, not by its position here.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37440)] = PaneManagerContextEditor.SaveLine(94318);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35609)] = PaneManagerContextEditor.SaveLine(94322);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36261)] = PaneManagerContextEditor.SaveLine(94326);
            // Seventh and last use of 35741. For that key the map keeps SaveLine(94330): k = 125,
            // 93830 + 500 = 94330. The earlier six lines write the same key, so moving this line
            // above them, or removing it, would change which value the key ends with.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(94330);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37553)] = PaneManagerContextEditor.SaveLine(94334);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37069)] = PaneManagerContextEditor.SaveLine(94338);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35391)] = PaneManagerContextEditor.SaveLine(94342);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35412)] = PaneManagerContextEditor.SaveLine(94346);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35421)] = PaneManagerContextEditor.SaveLine(94350);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35490)] = PaneManagerContextEditor.SaveLine(94354);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35455)] = PaneManagerContextEditor.SaveLine(94358);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36441)] = PaneManagerContextEditor.SaveLine(94362);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35475)] = PaneManagerContextEditor.SaveLine(94366);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36026)] = PaneManagerContextEditor.SaveLine(94370);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36617)] = PaneManagerContextEditor.SaveLine(94374);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36134)] = PaneManagerContextEditor.SaveLine(94378);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35555)] = PaneManagerContextEditor.SaveLine(94382);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36310)] = PaneManagerContextEditor.SaveLine(94386);
            // Second use of 34853: k = 140, value argument 93830 + 560 = 94390. If the key string
            // matches the earlier one, this replaces the value from SaveLine(93882).
            nextVersion[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(94390);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36534)] = PaneManagerContextEditor.SaveLine(94394);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35983)] = PaneManagerContextEditor.SaveLine(94398);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36460)] = PaneManagerContextEditor.SaveLine(94402);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36377)] = PaneManagerContextEditor.SaveLine(94406);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36511)] = PaneManagerContextEditor.SaveLine(94410);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36590)] = PaneManagerContextEditor.SaveLine(94414);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35940)] = PaneManagerContextEditor.SaveLine(94418);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36331)] = PaneManagerContextEditor.SaveLine(94422);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35722)] = PaneManagerContextEditor.SaveLine(94426);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35693)] = PaneManagerContextEditor.SaveLine(94430);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36052)] = PaneManagerContextEditor.SaveLine(94434);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36287)] = PaneManagerContextEditor.SaveLine(94438);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36188)] = PaneManagerContextEditor.SaveLine(94442);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35835)] = PaneManagerContextEditor.SaveLine(94446);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36407)] = PaneManagerContextEditor.SaveLine(94450);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36362)] = PaneManagerContextEditor.SaveLine(94454);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36484)] = PaneManagerContextEditor.SaveLine(94458);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(35904)] = PaneManagerContextEditor.SaveLine(94462);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36691)] = PaneManagerContextEditor.SaveLine(94466);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36636)] = PaneManagerContextEditor.SaveLine(94470);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36649)] = PaneManagerContextEditor.SaveLine(94474);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36715)] = PaneManagerContextEditor.SaveLine(94478);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36672)] = PaneManagerContextEditor.SaveLine(94482);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36704)] = PaneManagerContextEditor.SaveLine(94486);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36129)] = PaneManagerContextEditor.SaveLine(94490);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36728)] = PaneManagerContextEditor.SaveLine(94494);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36800)] = PaneManagerContextEditor.SaveLine(94498);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36745)] = PaneManagerContextEditor.SaveLine(94502);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36758)] = PaneManagerContextEditor.SaveLine(94506);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36781)] = PaneManagerContextEditor.SaveLine(94510);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36868)] = PaneManagerContextEditor.SaveLine(94514);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36813)] = PaneManagerContextEditor.SaveLine(94518);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36826)] = PaneManagerContextEditor.SaveLine(94522);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36849)] = PaneManagerContextEditor.SaveLine(94526);
            // Another check of the step rule further down: k = 175 gives 93830 + 700 = 94530,
            // matching the call. Inserting or removing a line anywhere above would break this
            // pattern for every later line, though the dictionary itself does not depend on it.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36355)] = PaneManagerContextEditor.SaveLine(94530);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36881)] = PaneManagerContextEditor.SaveLine(94534);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36949)] = PaneManagerContextEditor.SaveLine(94538);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36894)] = PaneManagerContextEditor.SaveLine(94542);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36907)] = PaneManagerContextEditor.SaveLine(94546);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36962)] = PaneManagerContextEditor.SaveLine(94550);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36930)] = PaneManagerContextEditor.SaveLine(94554);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36573)] = PaneManagerContextEditor.SaveLine(94558);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36170)] = PaneManagerContextEditor.SaveLine(94562);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37043)] = PaneManagerContextEditor.SaveLine(94566);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36988)] = PaneManagerContextEditor.SaveLine(94570);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37001)] = PaneManagerContextEditor.SaveLine(94574);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37024)] = PaneManagerContextEditor.SaveLine(94578);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37056)] = PaneManagerContextEditor.SaveLine(94582);
            // Here k = 189, so the value argument is 93830 + 756 = 94586. Like most key arguments
            // in this stretch, 36396 appears once, so unless another argument yields the same
            // string, this entry keeps its value.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36396)] = PaneManagerContextEditor.SaveLine(94586);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36266)] = PaneManagerContextEditor.SaveLine(94590);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37156)] = PaneManagerContextEditor.SaveLine(94594);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37101)] = PaneManagerContextEditor.SaveLine(94598);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37114)] = PaneManagerContextEditor.SaveLine(94602);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37180)] = PaneManagerContextEditor.SaveLine(94606);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37137)] = PaneManagerContextEditor.SaveLine(94610);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37169)] = PaneManagerContextEditor.SaveLine(94614);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36213)] = PaneManagerContextEditor.SaveLine(94618);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37193)] = PaneManagerContextEditor.SaveLine(94622);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37265)] = PaneManagerContextEditor.SaveLine(94626);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37210)] = PaneManagerContextEditor.SaveLine(94630);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37223)] = PaneManagerContextEditor.SaveLine(94634);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37246)] = PaneManagerContextEditor.SaveLine(94638);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37333)] = PaneManagerContextEditor.SaveLine(94642);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37278)] = PaneManagerContextEditor.SaveLine(94646);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37291)] = PaneManagerContextEditor.SaveLine(94650);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37314)] = PaneManagerContextEditor.SaveLine(94654);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36566)] = PaneManagerContextEditor.SaveLine(94658);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37346)] = PaneManagerContextEditor.SaveLine(94662);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37414)] = PaneManagerContextEditor.SaveLine(94666);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37359)] = PaneManagerContextEditor.SaveLine(94670);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37372)] = PaneManagerContextEditor.SaveLine(94674);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37427)] = PaneManagerContextEditor.SaveLine(94678);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37395)] = PaneManagerContextEditor.SaveLine(94682);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36428)] = PaneManagerContextEditor.SaveLine(94686);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36248)] = PaneManagerContextEditor.SaveLine(94690);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37508)] = PaneManagerContextEditor.SaveLine(94694);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37453)] = PaneManagerContextEditor.SaveLine(94698);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37466)] = PaneManagerContextEditor.SaveLine(94702);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37489)] = PaneManagerContextEditor.SaveLine(94706);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37521)] = PaneManagerContextEditor.SaveLine(94710);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36473)] = PaneManagerContextEditor.SaveLine(94714);
            nextVersion[IconConverterContextEditor.NavigateXmlFile(37534)] = PaneManagerContextEditor.SaveLine(94718);
            // Last assignment: k = 223, so the value argument is 93830 + 892 = 94722, and the
            // method has made 224 assignments in all. If equal arguments to NavigateXmlFile give
            // equal strings, the six extra uses of 35741 and the extra use of 34853 leave at most
            // 217 entries in nextVersion. A reader using the indexer with a string that was never
            // added gets KeyNotFoundException, while TryGetValue returns false.
            nextVersion[IconConverterContextEditor.NavigateXmlFile(36555)] = PaneManagerContextEditor.SaveLine(94722);
        }
    }
}
