/*
 * Builds a string-to-integer lookup table and stores it in the static field keywordsCollection,
 * which the whole class shares rather than any one instance. Each key comes from
 * IconConverterContextEditor.NavigateXmlFile called with a fixed number, and each value comes from
 * PaneManagerContextEditor.SaveLine called with a number that rises by 4 on every line. Entries
 * are written through the dictionary indexer, so when the same key string is produced twice, the
 * later assignment replaces the earlier value and no error is raised. Until SaveActivity runs, the
 * field holds whatever it held before; once it finishes, readers see the complete table.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal partial class PageTable : IconToken
    {
        /// <summary>
        /// Takes no input and returns nothing, so its only results are the new table left in
        /// keywordsCollection and whatever the 446 helper calls (two on each of 223 lines) do
        /// themselves. Each run builds the table from scratch and replaces the old one, so entries
        /// added to the previous instance by other code are lost after a second call.
        /// </summary>
        private static void SaveActivity()
        {
            // The new dictionary goes into the field before any entry is added, so code that reads
            // keywordsCollection while this method runs sees only the entries written so far. A
            // reference to the old dictionary taken before this line still points at the old
            // contents. The default string comparer is used, so lookups are ordinal and
            // case-sensitive, and keys that differ only in letter case are separate entries.
            keywordsCollection = new Dictionary<string, int>();
            // In each statement, C# evaluates the receiver and the index argument before the
            // right-hand side, so NavigateXmlFile runs before SaveLine, and the statements run
            // strictly top to bottom. The SaveLine argument starts at 94726 and goes up by exactly
            // 4 per line, so the n-th assignment, counting from 0, passes 94726 + 4n; for example,
            // the 14th line (n = 13) passes 94778. This gives a quick check after inserting or
            // removing a line.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34646)] = PaneManagerContextEditor.SaveLine(94726);
            // If NavigateXmlFile returned null here or on any later line, the indexer would throw
            // ArgumentNullException. The method would then stop with keywordsCollection already
            // pointing at a partly filled dictionary that holds only the earlier entries. An
            // exception from either helper call leaves the table in the same partial state.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34657)] = PaneManagerContextEditor.SaveLine(94730);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34670)] = PaneManagerContextEditor.SaveLine(94734);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34687)] = PaneManagerContextEditor.SaveLine(94738);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34708)] = PaneManagerContextEditor.SaveLine(94742);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34721)] = PaneManagerContextEditor.SaveLine(94746);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34736)] = PaneManagerContextEditor.SaveLine(94750);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35507)] = PaneManagerContextEditor.SaveLine(94754);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34776)] = PaneManagerContextEditor.SaveLine(94758);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34795)] = PaneManagerContextEditor.SaveLine(94762);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34816)] = PaneManagerContextEditor.SaveLine(94766);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34833)] = PaneManagerContextEditor.SaveLine(94770);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34842)] = PaneManagerContextEditor.SaveLine(94774);
            // The key argument 34853 is passed again further down. If NavigateXmlFile returns
            // equal strings for equal arguments, the later line overwrites the value this line
            // stores, which is SaveLine(94778).
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(94778);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34866)] = PaneManagerContextEditor.SaveLine(94782);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34879)] = PaneManagerContextEditor.SaveLine(94786);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34890)] = PaneManagerContextEditor.SaveLine(94790);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34899)] = PaneManagerContextEditor.SaveLine(94794);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34906)] = PaneManagerContextEditor.SaveLine(94798);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34913)] = PaneManagerContextEditor.SaveLine(94802);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34924)] = PaneManagerContextEditor.SaveLine(94806);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34933)] = PaneManagerContextEditor.SaveLine(94810);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34942)] = PaneManagerContextEditor.SaveLine(94814);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34949)] = PaneManagerContextEditor.SaveLine(94818);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34960)] = PaneManagerContextEditor.SaveLine(94822);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34971)] = PaneManagerContextEditor.SaveLine(94826);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34980)] = PaneManagerContextEditor.SaveLine(94830);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34991)] = PaneManagerContextEditor.SaveLine(94834);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35010)] = PaneManagerContextEditor.SaveLine(94838);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35019)] = PaneManagerContextEditor.SaveLine(94842);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35030)] = PaneManagerContextEditor.SaveLine(94846);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35045)] = PaneManagerContextEditor.SaveLine(94850);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35062)] = PaneManagerContextEditor.SaveLine(94854);
            // The key arguments do not move in step with the value arguments, so a line's position
            // says nothing about its key. Lookups depend only on the key string, and a Dictionary
            // does not guarantee that enumeration follows insertion order, so callers should not
            // rely on the order of entries.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(1308)] = PaneManagerContextEditor.SaveLine(94858);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(13887)] = PaneManagerContextEditor.SaveLine(94862);
            // The key strings are computed at run time from these numbers and never appear in the
            // source. To learn which key a line produces, or to check that a new line does not
            // collide with an existing one, call NavigateXmlFile with that argument.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35067)] = PaneManagerContextEditor.SaveLine(94866);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35070)] = PaneManagerContextEditor.SaveLine(94870);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35073)] = PaneManagerContextEditor.SaveLine(94874);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(19568)] = PaneManagerContextEditor.SaveLine(94878);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35076)] = PaneManagerContextEditor.SaveLine(94882);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35079)] = PaneManagerContextEditor.SaveLine(94886);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35082)] = PaneManagerContextEditor.SaveLine(94890);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35085)] = PaneManagerContextEditor.SaveLine(94894);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35088)] = PaneManagerContextEditor.SaveLine(94898);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35091)] = PaneManagerContextEditor.SaveLine(94902);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35094)] = PaneManagerContextEditor.SaveLine(94906);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35097)] = PaneManagerContextEditor.SaveLine(94910);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35100)] = PaneManagerContextEditor.SaveLine(94914);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35103)] = PaneManagerContextEditor.SaveLine(94918);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35106)] = PaneManagerContextEditor.SaveLine(94922);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35109)] = PaneManagerContextEditor.SaveLine(94926);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35112)] = PaneManagerContextEditor.SaveLine(94930);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35115)] = PaneManagerContextEditor.SaveLine(94934);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(21961)] = PaneManagerContextEditor.SaveLine(94938);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35118)] = PaneManagerContextEditor.SaveLine(94942);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35121)] = PaneManagerContextEditor.SaveLine(94946);
            // When adding an entry, give it a key different from every key already produced.
            // Otherwise the indexer silently replaces an earlier value instead of failing, and the
            // lookup for that key changes without any warning.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(1311)] = PaneManagerContextEditor.SaveLine(94950);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35124)] = PaneManagerContextEditor.SaveLine(94954);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35127)] = PaneManagerContextEditor.SaveLine(94958);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35130)] = PaneManagerContextEditor.SaveLine(94962);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35153)] = PaneManagerContextEditor.SaveLine(94966);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35172)] = PaneManagerContextEditor.SaveLine(94970);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35197)] = PaneManagerContextEditor.SaveLine(94974);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35220)] = PaneManagerContextEditor.SaveLine(94978);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35929)] = PaneManagerContextEditor.SaveLine(94982);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35260)] = PaneManagerContextEditor.SaveLine(94986);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35263)] = PaneManagerContextEditor.SaveLine(94990);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35266)] = PaneManagerContextEditor.SaveLine(94994);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(33389)] = PaneManagerContextEditor.SaveLine(94998);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35269)] = PaneManagerContextEditor.SaveLine(95002);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(21785)] = PaneManagerContextEditor.SaveLine(95006);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(33787)] = PaneManagerContextEditor.SaveLine(95010);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35272)] = PaneManagerContextEditor.SaveLine(95014);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35275)] = PaneManagerContextEditor.SaveLine(95018);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35278)] = PaneManagerContextEditor.SaveLine(95022);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35281)] = PaneManagerContextEditor.SaveLine(95026);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35284)] = PaneManagerContextEditor.SaveLine(95030);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35287)] = PaneManagerContextEditor.SaveLine(95034);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35290)] = PaneManagerContextEditor.SaveLine(95038);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(21320)] = PaneManagerContextEditor.SaveLine(95042);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35293)] = PaneManagerContextEditor.SaveLine(95046);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35296)] = PaneManagerContextEditor.SaveLine(95050);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35299)] = PaneManagerContextEditor.SaveLine(95054);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35302)] = PaneManagerContextEditor.SaveLine(95058);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35305)] = PaneManagerContextEditor.SaveLine(95062);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35308)] = PaneManagerContextEditor.SaveLine(95066);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35311)] = PaneManagerContextEditor.SaveLine(95070);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35314)] = PaneManagerContextEditor.SaveLine(95074);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(1314)] = PaneManagerContextEditor.SaveLine(95078);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35317)] = PaneManagerContextEditor.SaveLine(95082);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35320)] = PaneManagerContextEditor.SaveLine(95086);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35323)] = PaneManagerContextEditor.SaveLine(95090);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35342)] = PaneManagerContextEditor.SaveLine(95094);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35349)] = PaneManagerContextEditor.SaveLine(95098);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35370)] = PaneManagerContextEditor.SaveLine(95102);
            // The argument 35741 first appears here and is passed six more times below. If it
            // yields the same string each time, every later use replaces this value of
            // SaveLine(95106), and only the last of the seven assignments stays in the table.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(95106);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(41701)] = PaneManagerContextEditor.SaveLine(95110);
            // The second use of 35741, on the line just after the first one. With equal strings it
            // replaces the SaveLine(95106) result with SaveLine(95114). Both SaveLine calls still
            // run, so any side effects they have happen even though the first result is thrown
            // away.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(95114);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35754)] = PaneManagerContextEditor.SaveLine(95118);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35462)] = PaneManagerContextEditor.SaveLine(95122);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35783)] = PaneManagerContextEditor.SaveLine(95126);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35864)] = PaneManagerContextEditor.SaveLine(95130);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35661)] = PaneManagerContextEditor.SaveLine(95134);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35674)] = PaneManagerContextEditor.SaveLine(95138);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35951)] = PaneManagerContextEditor.SaveLine(95142);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35881)] = PaneManagerContextEditor.SaveLine(95146);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36975)] = PaneManagerContextEditor.SaveLine(95150);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35582)] = PaneManagerContextEditor.SaveLine(95154);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36183)] = PaneManagerContextEditor.SaveLine(95158);
            // A third assignment for key argument 35741. At this point the stored value becomes
            // SaveLine(95162), replacing the one stored two lines after the first use.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(95162);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37088)] = PaneManagerContextEditor.SaveLine(95166);
            // Together with the next line, this writes key argument 35741 twice in a row. With
            // equal strings, the SaveLine(95170) value lasts only until the next statement
            // replaces it.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(95170);
            // Replaces the value from the line above with SaveLine(95174) when the keys match.
            // This is still not final, because 35741 is assigned twice more below.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(95174);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35241)] = PaneManagerContextEditor.SaveLine(95178);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34755)] = PaneManagerContextEditor.SaveLine(95182);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35530)] = PaneManagerContextEditor.SaveLine(95186);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35808)] = PaneManagerContextEditor.SaveLine(95190);
            // The sixth of seven uses of 35741. With equal strings, the stored value becomes
            // SaveLine(95194) and is replaced once more before the method ends.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(95194);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35648)] = PaneManagerContextEditor.SaveLine(95198);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36116)] = PaneManagerContextEditor.SaveLine(95202);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35972)] = PaneManagerContextEditor.SaveLine(95206);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36336)] = PaneManagerContextEditor.SaveLine(95210);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37440)] = PaneManagerContextEditor.SaveLine(95214);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35609)] = PaneManagerContextEditor.SaveLine(95218);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36261)] = PaneManagerContextEditor.SaveLine(95222);
            // The last assignment that passes 35741. With equal strings, its SaveLine(95226)
            // result is what lookups return, and the six earlier values for that key are gone.
            // Moving this line above another 35741 line, or deleting it, changes which value wins.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(95226);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37553)] = PaneManagerContextEditor.SaveLine(95230);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37069)] = PaneManagerContextEditor.SaveLine(95234);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35391)] = PaneManagerContextEditor.SaveLine(95238);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35412)] = PaneManagerContextEditor.SaveLine(95242);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35421)] = PaneManagerContextEditor.SaveLine(95246);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35490)] = PaneManagerContextEditor.SaveLine(95250);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35455)] = PaneManagerContextEditor.SaveLine(95254);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36441)] = PaneManagerContextEditor.SaveLine(95258);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35475)] = PaneManagerContextEditor.SaveLine(95262);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36026)] = PaneManagerContextEditor.SaveLine(95266);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36617)] = PaneManagerContextEditor.SaveLine(95270);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36134)] = PaneManagerContextEditor.SaveLine(95274);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35555)] = PaneManagerContextEditor.SaveLine(95278);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36310)] = PaneManagerContextEditor.SaveLine(95282);
            // The second use of key argument 34853. This line is the 141st assignment (n = 140),
            // so it passes 94726 + 4 × 140 = 95286. With equal strings, that value replaces the
            // SaveLine(94778) result stored by the earlier line.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(95286);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36534)] = PaneManagerContextEditor.SaveLine(95290);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35983)] = PaneManagerContextEditor.SaveLine(95294);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36460)] = PaneManagerContextEditor.SaveLine(95298);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36377)] = PaneManagerContextEditor.SaveLine(95302);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36511)] = PaneManagerContextEditor.SaveLine(95306);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36590)] = PaneManagerContextEditor.SaveLine(95310);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35940)] = PaneManagerContextEditor.SaveLine(95314);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36331)] = PaneManagerContextEditor.SaveLine(95318);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35722)] = PaneManagerContextEditor.SaveLine(95322);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35693)] = PaneManagerContextEditor.SaveLine(95326);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36052)] = PaneManagerContextEditor.SaveLine(95330);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36287)] = PaneManagerContextEditor.SaveLine(95334);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36188)] = PaneManagerContextEditor.SaveLine(95338);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35835)] = PaneManagerContextEditor.SaveLine(95342);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36407)] = PaneManagerContextEditor.SaveLine(95346);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36362)] = PaneManagerContextEditor.SaveLine(95350);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36484)] = PaneManagerContextEditor.SaveLine(95354);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(35904)] = PaneManagerContextEditor.SaveLine(95358);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36691)] = PaneManagerContextEditor.SaveLine(95362);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36636)] = PaneManagerContextEditor.SaveLine(95366);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36649)] = PaneManagerContextEditor.SaveLine(95370);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36715)] = PaneManagerContextEditor.SaveLine(95374);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36672)] = PaneManagerContextEditor.SaveLine(95378);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36704)] = PaneManagerContextEditor.SaveLine(95382);
            // The key arguments here and on the next few lines are close in value to arguments
            // used elsewhere (for example 36129 here and 36134 earlier). They are still distinct
            // arguments, so they become distinct keys only if NavigateXmlFile returns different
            // strings for them.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36129)] = PaneManagerContextEditor.SaveLine(95386);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36728)] = PaneManagerContextEditor.SaveLine(95390);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36800)] = PaneManagerContextEditor.SaveLine(95394);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36745)] = PaneManagerContextEditor.SaveLine(95398);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36758)] = PaneManagerContextEditor.SaveLine(95402);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36781)] = PaneManagerContextEditor.SaveLine(95406);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36868)] = PaneManagerContextEditor.SaveLine(95410);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36813)] = PaneManagerContextEditor.SaveLine(95414);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36826)] = PaneManagerContextEditor.SaveLine(95418);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36849)] = PaneManagerContextEditor.SaveLine(95422);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36355)] = PaneManagerContextEditor.SaveLine(95426);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36881)] = PaneManagerContextEditor.SaveLine(95430);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36949)] = PaneManagerContextEditor.SaveLine(95434);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36894)] = PaneManagerContextEditor.SaveLine(95438);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36907)] = PaneManagerContextEditor.SaveLine(95442);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36962)] = PaneManagerContextEditor.SaveLine(95446);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36930)] = PaneManagerContextEditor.SaveLine(95450);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36573)] = PaneManagerContextEditor.SaveLine(95454);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36170)] = PaneManagerContextEditor.SaveLine(95458);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37043)] = PaneManagerContextEditor.SaveLine(95462);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36988)] = PaneManagerContextEditor.SaveLine(95466);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37001)] = PaneManagerContextEditor.SaveLine(95470);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37024)] = PaneManagerContextEditor.SaveLine(95474);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37056)] = PaneManagerContextEditor.SaveLine(95478);
            // Entries near the end follow the same rule as the rest: a key produced here overrides
            // any equal key stored earlier in the method. When tracing which value a key ends up
            // with, search the whole method for the last line that produces it.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36396)] = PaneManagerContextEditor.SaveLine(95482);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36266)] = PaneManagerContextEditor.SaveLine(95486);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37156)] = PaneManagerContextEditor.SaveLine(95490);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37101)] = PaneManagerContextEditor.SaveLine(95494);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37114)] = PaneManagerContextEditor.SaveLine(95498);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37180)] = PaneManagerContextEditor.SaveLine(95502);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37137)] = PaneManagerContextEditor.SaveLine(95506);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37169)] = PaneManagerContextEditor.SaveLine(95510);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36213)] = PaneManagerContextEditor.SaveLine(95514);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37193)] = PaneManagerContextEditor.SaveLine(95518);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37265)] = PaneManagerContextEditor.SaveLine(95522);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37210)] = PaneManagerContextEditor.SaveLine(95526);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37223)] = PaneManagerContextEditor.SaveLine(95530);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37246)] = PaneManagerContextEditor.SaveLine(95534);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37333)] = PaneManagerContextEditor.SaveLine(95538);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37278)] = PaneManagerContextEditor.SaveLine(95542);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37291)] = PaneManagerContextEditor.SaveLine(95546);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37314)] = PaneManagerContextEditor.SaveLine(95550);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36566)] = PaneManagerContextEditor.SaveLine(95554);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37346)] = PaneManagerContextEditor.SaveLine(95558);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37414)] = PaneManagerContextEditor.SaveLine(95562);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37359)] = PaneManagerContextEditor.SaveLine(95566);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37372)] = PaneManagerContextEditor.SaveLine(95570);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37427)] = PaneManagerContextEditor.SaveLine(95574);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37395)] = PaneManagerContextEditor.SaveLine(95578);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36428)] = PaneManagerContextEditor.SaveLine(95582);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36248)] = PaneManagerContextEditor.SaveLine(95586);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37508)] = PaneManagerContextEditor.SaveLine(95590);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37453)] = PaneManagerContextEditor.SaveLine(95594);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37466)] = PaneManagerContextEditor.SaveLine(95598);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37489)] = PaneManagerContextEditor.SaveLine(95602);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37521)] = PaneManagerContextEditor.SaveLine(95606);
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(36473)] = PaneManagerContextEditor.SaveLine(95610);
            // The final, 223rd assignment (n = 222) passes 94726 + 4 × 222 = 95614, which matches
            // the rule stated at the first entry. Because repeated keys collapse into one entry,
            // the dictionary's Count after this line can be below 223. If the seven uses of 35741
            // and the two uses of 34853 each give equal strings, those repeats alone cut it to at
            // most 216, and any other keys that happen to be equal reduce it further.
            keywordsCollection[IconConverterContextEditor.NavigateXmlFile(37534)] = PaneManagerContextEditor.SaveLine(95614);
        }
    }
}
